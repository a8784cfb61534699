/*
 * Turns each row of the privilege table into a Tab_Privilege. Each one carries an integer ID, a
 * type, icon and description numbers, a level, a time and five params. LoadTable gives the file
 * path and SerializableTable to TableManager.ReaderPList along with the caller's dictionary.
 * SerializableTable parses one value list into one instance and adds it under the supplied key;
 * after that the object is only read through getters.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_Privilege
    {
        private const string TAB_FILE_DATA = "Table/public/iap/Privilege.txt";

        /// <summary>
        /// Columns 2 to 8 hold the single values and the params fill columns 9 to 13. Column 1 is
        /// not read, and MAX_RECORD comes out as 14.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_TYPE = 2,
            ID_EFFECTICON,
            ID_DISABLEICON,
            ID_DESC,
            ID_DISABLEDESC,
            ID_LEVEL,
            ID_TIME,
            ID_PARAM_1,
            ID_PARAM_2,
            ID_PARAM_3,
            ID_PARAM_4,
            ID_PARAM_5,


            MAX_RECORD,
        }
        #region Field Def
        /// <summary>
        /// The icon and description fields hold integers parsed from their cells, not text.
        /// </summary>
        private int m_DisableDesc;
        private int m_DisableIcon;
        private int m_EffectIcon;
        private int m_ID;
        private int m_Level;
        /// <summary>
        /// Five slots, matching GetParamCount and the 0–4 range that GetParambyIndex accepts.
        /// </summary>
        private int[] m_Param = new int[5];
        private int m_Time;
        private int m_Type;
        private int m_Desc;
        #endregion
        #region Private Methord

        #endregion

        #region Init Tab
        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }
        #endregion

        /*********************************************
		 * User Methord
		 * ******************************************/
        #region Public Methord
        public int DisableDesc
        {
            get
            {
                return m_DisableDesc;
            }
        }
        public int DisableIcon
        {
            get
            {
                return m_DisableIcon;
            }
        }
        public int EffectIcon
        {
            get
            {
                return m_EffectIcon;
            }
        }
        public int ID
        {
            get
            {
                return m_ID;
            }
        }
        public int Level
        {
            get
            {
                return m_Level;
            }
        }

        public int GetParambyIndex(int idx)
        {
            // An index outside 0–4 returns -1 rather than throwing; for example, idx 5 gives -1,
            // while idx 4 gives the value parsed from column 13.
            if (idx >= 0 && idx < 5)
                return m_Param[idx];
            return -1;
        }

        /// <summary>
        /// Always 5, the length of m_Param.
        /// </summary>
        public int GetParamCount()
        {
            return 5;
        }

        public int Time
        {
            get
            {
                return m_Time;
            }
        }
        public int Type
        {
            get
            {
                return m_Type;
            }
        }
        public int Desc
        {
            get
            {
                return m_Desc;
            }
        }
        #endregion



        /*********************************************
		 * Static Methord
		 * ******************************************/
        #region Base Methord
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());

            return true;
        }

        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
            // A row with fewer than 14 values throws before any field is set; extra values are
            // ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);

            Tab_Privilege _insTable = new Tab_Privilege();

            // Fields are parsed in name order rather than column order, which is harmless because
            // each one reads its own column. Convert.ToInt32 turns a null from a non-string cell
            // into 0 and throws FormatException on non-numeric text.
            _insTable.m_DisableDesc = Convert.ToInt32(valuesList[(int)_ID.ID_DISABLEDESC] as string);
            _insTable.m_DisableIcon = Convert.ToInt32(valuesList[(int)_ID.ID_DISABLEICON] as string);
            _insTable.m_EffectIcon = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTICON] as string);
            _insTable.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            _insTable.m_Level = Convert.ToInt32(valuesList[(int)_ID.ID_LEVEL] as string);
            _insTable.m_Param[0] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_1] as string);
            _insTable.m_Param[1] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_2] as string);
            _insTable.m_Param[2] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_3] as string);
            _insTable.m_Param[3] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_4] as string);
            _insTable.m_Param[4] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_5] as string);
            _insTable.m_Time = Convert.ToInt32(valuesList[(int)_ID.ID_TIME] as string);
            _insTable.m_Type = Convert.ToInt32(valuesList[(int)_ID.ID_TYPE] as string);
            _insTable.m_Desc = Convert.ToInt32(valuesList[(int)_ID.ID_DESC] as string);

            // A duplicate key is logged, and then Add throws ArgumentException, leaving the first
            // entry in place.
            if (_object.ContainsKey(nkey))
                Debug.Log(nkey.ToString());
            _object.Add(nkey, _insTable);
        }
        #endregion
    }
}
