/*
 * Turns each row of the push reward table into a Tab_PushReward holding an ID, a reward number and
 * two extra integer parameters. LoadTable hands the file path and SerializableTable to
 * TableManager.ReaderPList with the caller's dictionary. SerializableTable builds one instance
 * from each value list and adds it under the supplied key.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_PushReward
    {
        private const string TAB_FILE_DATA = "Table/public/push/PushReward.txt";

        /// <summary>
        /// The reward is column 2 and the two parameters are columns 3 and 4. Column 1 is not read,
        /// and MAX_RECORD is 5.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_REWARD = 2,
            ID_PAR_1,
            ID_PAR_2,


            MAX_RECORD,
        }
        #region Field Def
        private int m_ID;
        private int[] m_Par = new int[2];
        private int m_Reward;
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
        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int GetParbyIndex(int idx)
        {
            // Only 0 and 1 are valid: 0 maps to ID_PAR_1 and 1 maps to ID_PAR_2, and any other
            // index returns -1.
            if (idx >= 0 && idx < 2)
                return m_Par[idx];
            return -1;
        }

        public int GetParCount()
        {
            return 2;
        }
        public int Reward
        {
            get
            {
                return m_Reward;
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
            // Rows with fewer than 5 values throw; extra values past column 4 are ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);

            Tab_PushReward _insTable = new Tab_PushReward();

            // Convert.ToInt32 returns 0 for a null from as and throws FormatException on
            // non-numeric text.
            _insTable.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            _insTable.m_Par[0] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_1] as string);
            _insTable.m_Par[1] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_2] as string);
            _insTable.m_Reward = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD] as string);

            // A duplicate key is logged, and Add then throws ArgumentException, so the first entry
            // under that key remains.
            if (_object.ContainsKey(nkey))
                Debug.Log(nkey.ToString());
            _object.Add(nkey, _insTable);
        }
        #endregion
    }
}
