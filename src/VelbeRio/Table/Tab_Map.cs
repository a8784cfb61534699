/*
 * Loads the map table into a dictionary of Tab_Map objects whose values are exposed only through
 * getters. Each object is built from one row by SerializableTable, which LoadTable registers with
 * TableManager.ReaderPList together with the file path. Most columns are parsed as integers. The
 * two world-condition and two player-condition parameter columns are kept as raw strings in
 * two-element arrays that are read by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_Map
    {
        /// <summary>
        /// Column indices run 0 and 2 to 15, and column 1 is never read. MAX_RECORD is 16, the
        /// minimum row width. Each condition value is followed by its two parameter columns; for
        /// example, the world condition is at 7 and its parameters are at 8 and 9.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,

            ID_ID = 0,
			ID_MAPTEMPLETID = 2,
			ID_PVE_SAVEID = 3,
			ID_LORDLV = 4,
			ID_TRANSFERLV = 5,
			ID_TRANSFERFLAG = 6,
			ID_WORLDCONDITION = 7,
			ID_WORLDCONDITIONPRO_1 = 8,
			ID_WORLDCONDITIONPRO_2 = 9,
			ID_PLAYERCONDITION = 10,
			ID_PLAYERCONDITIONPRO_1 = 11,
			ID_PLAYERCONDITIONPRO_2 = 12,
			ID_WARTIME = 13,
			ID_JUDGECYCLE = 14,
			ID_EXPLORETIME = 15,

            MAX_RECORD
        };

        const string TAB_FILE_DATA = "Table/public/map/Map.txt";

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }
        
        public int ExploreTime { get { return m_ExploreTime; } }
        private int m_ExploreTime;
        public int ID { get { return m_ID; } }
        private int m_ID;
        public int JudgeCycle { get { return m_JudgeCycle; } }
        private int m_JudgeCycle;
        public int LordLv { get { return m_LordLv; } }
        private int m_LordLv;
        public int MapTempletID { get { return m_MapTempletID; } }
        private int m_MapTempletID;
        public int PVESaveID { get { return m_PVESaveID; } }
        private int m_PVESaveID;
        public int PlayerCondition { get { return m_PlayerCondition; } }
        private int m_PlayerCondition;


        /// <summary>
        /// Filled from columns 11 and 12. A non-string cell is stored as null, and the getter
        /// returns that null. string.Empty comes back only for an index other than 0 or 1.
        /// </summary>
        private string[] m_PlayerConditionPro = new string[2];
        public string GetPlayerConditionProbyIndex(int idx)
        {
            if (idx >= 0 && idx < 2)
            {
                return m_PlayerConditionPro[idx];
            }
            return string.Empty;
        }
        public int GetPlayerConditionProCount()
        {
            return 2;
        }
        public int TransferFlag { get { return m_TransferFlag; } }
        private int m_TransferFlag;
        public int TransferLv { get { return m_TransferLv; } }
        private int m_TransferLv;
        public int WarTime { get { return m_WarTime; } }
        private int m_WarTime;
        public int WorldCondition { get { return m_WorldCondition; } }
        private int m_WorldCondition;

        /// <summary>
        /// Filled from columns 8 and 9, with the same null and out-of-range behaviour as the
        /// player-condition parameters.
        /// </summary>
        private string[] m_WorldConditionPro = new string[2];
        public string GetWorldConditionProbyIndex(int idx)
        {
            if (idx >= 0 && idx < 2)
            {
                return m_WorldConditionPro[idx];
            }
            return string.Empty;
        }
        public int GetWorldConditionProCount()
        {
            return 2;
        }

        public Tab_Map()
        {
        }


        /// <summary>
        /// Throws a TableException when ReaderPList reports failure, so any return from this method
        /// is true.
        /// </summary>
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
            {
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
            }
            return true;
        }

        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
                // Rows shorter than 16 values are rejected, for example a row of 15. Longer rows
                // pass, and their extra columns are ignored.
                if (valuesList.Count < ((int)_ID.MAX_RECORD))
                {
                    throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), Tab_Map._ID.MAX_RECORD, valuesList.Count);
                }
                Tab_Map tab_map = new Tab_Map();
                
				// Integer columns go through Convert.ToInt32, so a null becomes 0. Text such as
				// "x" throws FormatException before the object reaches the dictionary.
				tab_map.m_ExploreTime = Convert.ToInt32(valuesList[(int) _ID.ID_EXPLORETIME] as string);
				tab_map.m_ID = Convert.ToInt32(valuesList[(int) _ID.ID_ID] as string);
				tab_map.m_JudgeCycle = Convert.ToInt32(valuesList[(int) _ID.ID_JUDGECYCLE] as string);
				tab_map.m_LordLv = Convert.ToInt32(valuesList[(int) _ID.ID_LORDLV] as string);
				tab_map.m_MapTempletID = Convert.ToInt32(valuesList[(int) _ID.ID_MAPTEMPLETID] as string);
				tab_map.m_PVESaveID = Convert.ToInt32(valuesList[(int) _ID.ID_PVE_SAVEID] as string);
				tab_map.m_PlayerCondition = Convert.ToInt32(valuesList[(int) _ID.ID_PLAYERCONDITION] as string);
				// String parameters are copied without parsing, so their format is checked only by
				// whatever code later reads them.
				tab_map.m_PlayerConditionPro[0] = valuesList[(int) _ID.ID_PLAYERCONDITIONPRO_1] as string;
				tab_map.m_PlayerConditionPro[1] = valuesList[(int) _ID.ID_PLAYERCONDITIONPRO_2] as string;
				tab_map.m_TransferFlag = Convert.ToInt32(valuesList[(int) _ID.ID_TRANSFERFLAG] as string);
				tab_map.m_TransferLv = Convert.ToInt32(valuesList[(int) _ID.ID_TRANSFERLV] as string);
				tab_map.m_WarTime = Convert.ToInt32(valuesList[(int) _ID.ID_WARTIME] as string);
				tab_map.m_WorldCondition = Convert.ToInt32(valuesList[(int) _ID.ID_WORLDCONDITION] as string);
				tab_map.m_WorldConditionPro[0] = valuesList[(int) _ID.ID_WORLDCONDITIONPRO_1] as string;
				tab_map.m_WorldConditionPro[1] = valuesList[(int) _ID.ID_WORLDCONDITIONPRO_2] as string;
				// Duplicates are only logged. The Add below then throws ArgumentException, and the
				// entry already stored under nkey stays.
				if (_object.ContainsKey(nkey))
				{
					UnityEngine.Debug.Log(nkey.ToString());
				}
				_object.Add(nkey, tab_map);
        }
    }

}
