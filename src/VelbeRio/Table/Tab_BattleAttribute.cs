/*
 * Loads the battle attribute table into Tab_BattleAttribute records, one per row. Each record
 * holds an ID, a scene ID, two B-function values in a small array and thirteen other integer
 * settings. LoadTable passes the path, the target dictionary and SerializableTable to
 * TableManager.ReaderPList, and throws a TableException if the call returns false.
 * SerializableTable requires at least 18 columns, converts each cell it reads with Convert.ToInt32
 * and adds the record under the supplied key. Scalar values are exposed through getters only, and
 * the two array entries through GetBFunctionbyIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


///*********************************
///***土地属性实例/BattleAttribute.txt			
///*********************************
namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_BattleAttribute
    {
        /// <summary>
        /// Path among the public build tables; GetInstanceFile returns it for loading and for error
        /// text.
        /// </summary>
        private const string TAB_FILE_DATA = "Table/public/build/BattleAttribute.txt";
        private int m_DeployTime;
        private int m_EnemyMoveCost;
        private int m_Entrance;
        private int m_ID;
        private int m_MoveType;
        private int m_OccupyTime;
        private int m_Reclaim;
        private int m_RefitTime;
        private int m_Resouce;
        private int m_Revert;
        private int m_SafeNode;
        private int m_SenceID;
        private int m_StrategicPivot;
        private int m_Stronghold;
        private int m_VisualField;
        /// <summary>
        /// Fixed at two entries, filled from columns 3 and 4; GetBFunctionCount returns 2 to match.
        /// </summary>
        private int[] m_BFunction = new int[2];
        /// <summary>
        /// Column positions: ID at 0, column 1 skipped, SenceID at 2, and B_FUNCTION_1 and _2 at 3
        /// and 4. The scalar settings follow from 5 (MOVETYPE) to 17 (ENEMYMOVECOST). MAX_RECORD,
        /// 18, is the minimum row width.
        /// </summary>
        private enum _ID
        {	//【本表字段的最大数量】
            INVLAID_INDEX = -1,
            ID_ID = 0, //0
            ID_SENCEID = 2, //2
            ID_B_FUNCTION_1, //3
            ID_B_FUNCTION_2, //4
            ID_MOVETYPE, //5
            ID_SAFENODE, //6
            ID_STRONGHOLD, //7
            ID_RECLAIM, //8
            ID_ENTRANCE, //9
            ID_REVERT, //10
            ID_RESOUCE, //11
            ID_STRATEGICPIVOT, //12
            ID_VISUALFIELD, //13
            ID_REFITTIME, //14
            ID_OCCUPYTIME, //15
            ID_DEPLOYTIME, //16
            ID_ENEMYMOVECOST, //17
            MAX_RECORD, //18
        }
        /// <summary>
        /// Every field starts at 0 and the array holds two zeros until SerializableTable fills
        /// them.
        /// </summary>
        public Tab_BattleAttribute()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        /// <summary>
        /// Indexes 0 and 1 return the stored value. Any other index, such as -1 or 2, returns -1
        /// instead of throwing.
        /// </summary>
        public int GetBFunctionbyIndex(int idx)
        {
            if (idx >= 0 && idx < 2)
            {
                return m_BFunction[idx];
            }
            return -1;
        }

        public int GetBFunctionCount()
        {
            return 2;
        }

        public int DeployTime
        {
            get
            {
                return m_DeployTime;
            }
        }

        public int EnemyMoveCost
        {
            get
            {
                return m_EnemyMoveCost;
            }
        }

        public int Entrance
        {
            get
            {
                return m_Entrance;
            }
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int MoveType
        {
            get
            {
                return m_MoveType;
            }
        }

        public int OccupyTime
        {
            get
            {
                return m_OccupyTime;
            }
        }

        public int Reclaim
        {
            get
            {
                return m_Reclaim;
            }
        }

        public int RefitTime
        {
            get
            {
                return m_RefitTime;
            }
        }

        public int Resouce
        {
            get
            {
                return m_Resouce;
            }
        }

        public int Revert
        {
            get
            {
                return m_Revert;
            }
        }

        public int SafeNode
        {
            get
            {
                return m_SafeNode;
            }
        }

        /// <summary>
        /// Read from column 2 as a plain int; nothing here looks it up in another table.
        /// </summary>
        public int SenceID
        {
            get
            {
                return m_SenceID;
            }
        }

        public int StrategicPivot
        {
            get
            {
                return m_StrategicPivot;
            }
        }

        public int Stronghold
        {
            get
            {
                return m_Stronghold;
            }
        }

        public int VisualField
        {
            get
            {
                return m_VisualField;
            }
        }
        /// <summary>
        /// Success returns true; failure is reported only through the thrown TableException.
        /// </summary>
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
            {
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
            }
            return true;
        }

        /// <summary>
        /// Called with one row's cells, that row's key and the dictionary being filled; builds a
        /// fresh record each time.
        /// </summary>
        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {

            // Fewer than 18 cells throws before a record is built; extra cells are ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
            }
            Tab_BattleAttribute _param = new Tab_BattleAttribute();
            
            // Array slots are filled first, and each assignment reads the column its _ID constant
            // names, e.g. slot 1 from column 4. A null (non-string) cell converts to 0, and
            // non-numeric text throws FormatException.
            _param.m_BFunction[0] = Convert.ToInt32(valuesList[(int)_ID.ID_B_FUNCTION_1] as string);
            _param.m_BFunction[1] = Convert.ToInt32(valuesList[(int)_ID.ID_B_FUNCTION_2] as string);
            _param.m_DeployTime = Convert.ToInt32(valuesList[(int)_ID.ID_DEPLOYTIME] as string);
            _param.m_EnemyMoveCost = Convert.ToInt32(valuesList[(int)_ID.ID_ENEMYMOVECOST] as string);
            _param.m_Entrance = Convert.ToInt32(valuesList[(int)_ID.ID_ENTRANCE] as string);
            _param.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            _param.m_MoveType = Convert.ToInt32(valuesList[(int)_ID.ID_MOVETYPE] as string);
            _param.m_OccupyTime = Convert.ToInt32(valuesList[(int)_ID.ID_OCCUPYTIME] as string);
            _param.m_Reclaim = Convert.ToInt32(valuesList[(int)_ID.ID_RECLAIM] as string);
            _param.m_RefitTime = Convert.ToInt32(valuesList[(int)_ID.ID_REFITTIME] as string);
            _param.m_Resouce = Convert.ToInt32(valuesList[(int)_ID.ID_RESOUCE] as string);
            _param.m_Revert = Convert.ToInt32(valuesList[(int)_ID.ID_REVERT] as string);
            _param.m_SafeNode = Convert.ToInt32(valuesList[(int)_ID.ID_SAFENODE] as string);
            _param.m_SenceID = Convert.ToInt32(valuesList[(int)_ID.ID_SENCEID] as string);
            _param.m_StrategicPivot = Convert.ToInt32(valuesList[(int)_ID.ID_STRATEGICPIVOT] as string);
            _param.m_Stronghold = Convert.ToInt32(valuesList[(int)_ID.ID_STRONGHOLD] as string);
            _param.m_VisualField = Convert.ToInt32(valuesList[(int)_ID.ID_VISUALFIELD] as string);
            // A duplicate key is logged, and then Add throws ArgumentException, which stops the
            // load.
            if (_object.ContainsKey(nkey))
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, _param);
        }
    }
}
