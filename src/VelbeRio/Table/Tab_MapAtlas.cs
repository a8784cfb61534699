/*
 * Turns each row of the map atlas text file into a Tab_MapAtlas object held in a dictionary under
 * the row key. LoadTable passes TableManager.ReaderPList the file path, a SerializableTable
 * delegate and the target dictionary. SerializableTable checks the row length, reads each cell by
 * its _ID index, parses most cells to int and keeps a few as strings, and adds the result. Grouped
 * columns go into fixed arrays (three tasks, ten map and weight pairs, two parameters per
 * condition), which are read through bounds-checked getters. Those getters return -1 or
 * string.Empty for an index out of range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace VelbeRio.Table
{
    /// <summary>
    /// One row of the map atlas table, keyed by row number, read-only after loading.
    /// </summary>
    [Serializable]
    public class Tab_MapAtlas
    {
        /// <summary>
        /// Column 1 is skipped. MAX_RECORD is 45, so rows need at least 45 values.
        /// </summary>
        private enum _ID
        {
            /// <summary>
            /// Nothing in this class reads this value, and ID_ID is set to 0 explicitly, so this
            /// value shifts no column index.
            /// </summary>
            INVLAID_INDEX = -1,

            ID_ID = 0,
			/// <summary>
			/// Every index after ID_ID is hard-coded, so inserting or removing a file column before
			/// the end means renumbering every later entry by hand.
			/// </summary>
			ID_SORTINDEX = 2,
			ID_SORTSUBINDEX = 3,
			ID_NAME = 4,
			ID_EXPLAIN = 5,
			ID_RECOMMENDLV = 6,
			ID_UNLOCKTIP = 7,
			ID_FINISHNPCDIALOGUE = 8,
			ID_FINISHDESC = 9,
			/// <summary>
			/// Task columns 10 to 12 fill m_Task[0] to m_Task[2] in order.
			/// </summary>
			ID_TASK_1 = 10,
			ID_TASK_2 = 11,
			ID_TASK_3 = 12,
			ID_THUMBNAIL = 13,
			/// <summary>
			/// MapItem is the only single-value field kept as a raw string.
			/// </summary>
			ID_MAPITEM = 14,
			ID_WORLDCONDITION = 15,
			ID_WORLDCONDITIONPRO_1 = 16,
			ID_WORLDCONDITIONPRO_2 = 17,
			ID_PLAYERCONDITION = 18,
			ID_PLAYERCONDITIONPRO_1 = 19,
			ID_PLAYERCONDITIONPRO_2 = 20,
			ID_CANNOTUSEICON = 21,
			ID_WARICON = 22,
			ID_EXPLOREICON = 23,
			ID_ATLASTYPE = 24,
			/// <summary>
			/// From column 25, map and weight alternate: map n is at 23+2n and weight n at 24+2n;
			/// for example, pair 10 is at columns 43 and 44.
			/// </summary>
			ID_MAPID_1 = 25,
			ID_WEIGHT_1 = 26,
			ID_MAPID_2 = 27,
			ID_WEIGHT_2 = 28,
			ID_MAPID_3 = 29,
			ID_WEIGHT_3 = 30,
			ID_MAPID_4 = 31,
			ID_WEIGHT_4 = 32,
			ID_MAPID_5 = 33,
			ID_WEIGHT_5 = 34,
			ID_MAPID_6 = 35,
			ID_WEIGHT_6 = 36,
			ID_MAPID_7 = 37,
			ID_WEIGHT_7 = 38,
			ID_MAPID_8 = 39,
			ID_WEIGHT_8 = 40,
			ID_MAPID_9 = 41,
			ID_WEIGHT_9 = 42,
			ID_MAPID_10 = 43,
			ID_WEIGHT_10 = 44,

            /// <summary>
            /// Takes the value 45 from ID_WEIGHT_10 = 44, so a row with only 44 cells is rejected
            /// by SerializableTable.
            /// </summary>
            MAX_RECORD
        };

        /// <summary>
        /// This relative path is both what ReaderPList opens and the name shown in both load error
        /// messages.
        /// </summary>
        const string TAB_FILE_DATA = "Table/public/map/MapAtlas.txt";

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }
        
        public int AtlasType { get { return m_AtlasType; } }
        private int m_AtlasType;
        public int CannotUseIcon { get { return m_CannotUseIcon; } }
        private int m_CannotUseIcon;
        /// <summary>
        /// Name, Explain, UnlockTip, FinishDesc and FinishNpcDialogue are parsed as integers like
        /// the other int fields, so their cells must hold numbers; any other text throws during
        /// load.
        /// </summary>
        public int Explain { get { return m_Explain; } }
        private int m_Explain;
        public int ExploreIcon { get { return m_ExploreIcon; } }
        private int m_ExploreIcon;
        public int FinishDesc { get { return m_FinishDesc; } }
        private int m_FinishDesc;
        public int FinishNpcDialogue { get { return m_FinishNpcDialogue; } }
        private int m_FinishNpcDialogue;
        public int ID { get { return m_ID; } }
        private int m_ID;

        /// <summary>
        /// m_MapID[i] pairs with m_Weight[i].
        /// </summary>
        private int[] m_MapID = new int[10];
        /// <summary>
        /// Returns -1 for an index outside 0 to 9.
        /// </summary>
        public int GetMapIDbyIndex(int idx)
        {
            // The bound 10 has to match both the m_MapID array length and GetMapIDCount; if these
            // differ, the getter either throws or hides slots.
            if (idx >= 0 && idx < 10)
            {
                return m_MapID[idx];
            }
            return -1;
        }
        /// <summary>
        /// Always 10, whatever the file holds. Empty map cells load as 0, so a zero entry cannot be
        /// told apart from an unused slot.
        /// </summary>
        public int GetMapIDCount()
        {
            return 10;
        }
        /// <summary>
        /// Can be null if the cell was not a string. This class neither parses nor checks the
        /// contents.
        /// </summary>
        public string MapItem { get { return m_MapItem; } }
        private string m_MapItem;
        public int Name { get { return m_Name; } }
        private int m_Name;
        public int PlayerCondition { get { return m_PlayerCondition; } }
        private int m_PlayerCondition;


        private string[] m_PlayerConditionPro = new string[2];
        /// <summary>
        /// Callers may get either string.Empty for an index out of range or null from a slot in
        /// range, so both cases need handling.
        /// </summary>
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
        public int RecommendLv { get { return m_RecommendLv; } }
        private int m_RecommendLv;
        public int SortIndex { get { return m_SortIndex; } }
        private int m_SortIndex;
        public int SortSubIndex { get { return m_SortSubIndex; } }
        private int m_SortSubIndex;

        /// <summary>
        /// Filled from columns 10, 11 and 12. Each slot falls back to 0 when its cell is empty.
        /// </summary>
        private int[] m_Task = new int[3];
        /// <summary>
        /// Returns -1 for an index outside 0 to 2.
        /// </summary>
        public int GetTaskbyIndex(int idx)
        {
            if (idx >= 0 && idx < 3)
            {
                return m_Task[idx];
            }
            return -1;
        }
        public int GetTaskCount()
        {
            return 3;
        }
        public int Thumbnail { get { return m_Thumbnail; } }
        private int m_Thumbnail;
        public int UnlockTip { get { return m_UnlockTip; } }
        private int m_UnlockTip;
        public int WarIcon { get { return m_WarIcon; } }
        private int m_WarIcon;

        /// <summary>
        /// Weights are stored as given, with no check of sign or total.
        /// </summary>
        private int[] m_Weight = new int[10];
        /// <summary>
        /// Returns -1 for an index outside 0 to 9, the same as a stored -1.
        /// </summary>
        public int GetWeightbyIndex(int idx)
        {
            if (idx >= 0 && idx < 10)
            {
                return m_Weight[idx];
            }
            return -1;
        }
        /// <summary>
        /// Worked case: if only weights 1 and 2 hold 3 and 1 and the rest are empty, the array is
        /// {3,1,0,0,0,0,0,0,0,0} and this still returns 10.
        /// </summary>
        public int GetWeightCount()
        {
            return 10;
        }
        public int WorldCondition { get { return m_WorldCondition; } }
        private int m_WorldCondition;


        private string[] m_WorldConditionPro = new string[2];
        /// <summary>
        /// Returns string.Empty for an index outside 0 to 1.
        /// </summary>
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

        /// <summary>
        /// Does nothing, because the field initializers already allocate every array at its fixed
        /// size before SerializableTable writes by index.
        /// </summary>
        public Tab_MapAtlas()
        {
        }


        /// <summary>
        /// Throws on a reader failure, so the result is always true.
        /// </summary>
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            // _tab is the single dictionary that every row is added to, so what it already holds
            // affects the duplicate-key check in SerializableTable.
            if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
            {
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
            }
            return true;
        }

        /// <summary>
        /// valuesList cells are cast with "as string". Any cell that is not a string turns into
        /// null, which then parses to 0 in int fields and stays null in string fields.
        /// </summary>
        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
                // Only short rows are rejected.
                if (valuesList.Count < ((int)_ID.MAX_RECORD))
                {
                    throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), Tab_MapAtlas._ID.MAX_RECORD, valuesList.Count);
                }
                // A fresh instance per row; its private fields can only be set here, which is what
                // keeps loaded rows read-only.
                Tab_MapAtlas tab_mapatlas = new Tab_MapAtlas();
                
				// Any non-numeric integer cell throws FormatException and aborts the table; empty
				// cells become 0.
				tab_mapatlas.m_AtlasType = Convert.ToInt32(valuesList[(int) _ID.ID_ATLASTYPE] as string);
				tab_mapatlas.m_CannotUseIcon = Convert.ToInt32(valuesList[(int) _ID.ID_CANNOTUSEICON] as string);
				tab_mapatlas.m_Explain = Convert.ToInt32(valuesList[(int) _ID.ID_EXPLAIN] as string);
				tab_mapatlas.m_ExploreIcon = Convert.ToInt32(valuesList[(int) _ID.ID_EXPLOREICON] as string);
				tab_mapatlas.m_FinishDesc = Convert.ToInt32(valuesList[(int) _ID.ID_FINISHDESC] as string);
				tab_mapatlas.m_FinishNpcDialogue = Convert.ToInt32(valuesList[(int) _ID.ID_FINISHNPCDIALOGUE] as string);
				tab_mapatlas.m_ID = Convert.ToInt32(valuesList[(int) _ID.ID_ID] as string);
				// Slot i reads column 23+2(i+1); for example, m_MapID[3] reads column 31 and
				// m_MapID[9] reads column 43.
				tab_mapatlas.m_MapID[0] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_1] as string);
				tab_mapatlas.m_MapID[1] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_2] as string);
				tab_mapatlas.m_MapID[2] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_3] as string);
				tab_mapatlas.m_MapID[3] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_4] as string);
				tab_mapatlas.m_MapID[4] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_5] as string);
				tab_mapatlas.m_MapID[5] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_6] as string);
				tab_mapatlas.m_MapID[6] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_7] as string);
				tab_mapatlas.m_MapID[7] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_8] as string);
				tab_mapatlas.m_MapID[8] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_9] as string);
				tab_mapatlas.m_MapID[9] = Convert.ToInt32(valuesList[(int) _ID.ID_MAPID_10] as string);
				// Stored unconverted, so a non-string cell gives null.
				tab_mapatlas.m_MapItem = valuesList[(int) _ID.ID_MAPITEM] as string;
				tab_mapatlas.m_Name = Convert.ToInt32(valuesList[(int) _ID.ID_NAME] as string);
				tab_mapatlas.m_PlayerCondition = Convert.ToInt32(valuesList[(int) _ID.ID_PLAYERCONDITION] as string);
				// Unlike PlayerCondition on the line above, these two parameters are stored as
				// text without parsing.
				tab_mapatlas.m_PlayerConditionPro[0] = valuesList[(int) _ID.ID_PLAYERCONDITIONPRO_1] as string;
				tab_mapatlas.m_PlayerConditionPro[1] = valuesList[(int) _ID.ID_PLAYERCONDITIONPRO_2] as string;
				tab_mapatlas.m_RecommendLv = Convert.ToInt32(valuesList[(int) _ID.ID_RECOMMENDLV] as string);
				tab_mapatlas.m_SortIndex = Convert.ToInt32(valuesList[(int) _ID.ID_SORTINDEX] as string);
				tab_mapatlas.m_SortSubIndex = Convert.ToInt32(valuesList[(int) _ID.ID_SORTSUBINDEX] as string);
				// Task slots come from columns 10 to 12, which sit between FinishDesc and
				// Thumbnail in the file.
				tab_mapatlas.m_Task[0] = Convert.ToInt32(valuesList[(int) _ID.ID_TASK_1] as string);
				tab_mapatlas.m_Task[1] = Convert.ToInt32(valuesList[(int) _ID.ID_TASK_2] as string);
				tab_mapatlas.m_Task[2] = Convert.ToInt32(valuesList[(int) _ID.ID_TASK_3] as string);
				tab_mapatlas.m_Thumbnail = Convert.ToInt32(valuesList[(int) _ID.ID_THUMBNAIL] as string);
				tab_mapatlas.m_UnlockTip = Convert.ToInt32(valuesList[(int) _ID.ID_UNLOCKTIP] as string);
				tab_mapatlas.m_WarIcon = Convert.ToInt32(valuesList[(int) _ID.ID_WARICON] as string);
				// Weight slot i reads column 24+2(i+1), the cell right after its map; for example,
				// m_Weight[0] reads column 26 and m_Weight[9] reads column 44.
				tab_mapatlas.m_Weight[0] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_1] as string);
				tab_mapatlas.m_Weight[1] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_2] as string);
				tab_mapatlas.m_Weight[2] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_3] as string);
				tab_mapatlas.m_Weight[3] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_4] as string);
				tab_mapatlas.m_Weight[4] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_5] as string);
				tab_mapatlas.m_Weight[5] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_6] as string);
				tab_mapatlas.m_Weight[6] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_7] as string);
				tab_mapatlas.m_Weight[7] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_8] as string);
				tab_mapatlas.m_Weight[8] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_9] as string);
				tab_mapatlas.m_Weight[9] = Convert.ToInt32(valuesList[(int) _ID.ID_WEIGHT_10] as string);
				tab_mapatlas.m_WorldCondition = Convert.ToInt32(valuesList[(int) _ID.ID_WORLDCONDITION] as string);
				// Handled the same way as the player condition parameters: raw strings, null for a
				// cell that is not a string.
				tab_mapatlas.m_WorldConditionPro[0] = valuesList[(int) _ID.ID_WORLDCONDITIONPRO_1] as string;
				tab_mapatlas.m_WorldConditionPro[1] = valuesList[(int) _ID.ID_WORLDCONDITIONPRO_2] as string;
				// A duplicate key is logged, then Add throws.
				if (_object.ContainsKey(nkey))
				{
					// Only the key is logged, not the file name or the row contents.
					UnityEngine.Debug.Log(nkey.ToString());
				}
				// This runs only after every conversion has succeeded, so a row that throws
				// partway through never leaves a half-filled entry in the dictionary.
				_object.Add(nkey, tab_mapatlas);
        }
    }

}
