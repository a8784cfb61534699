/*
 * Turns each row of the push campaign table into a Tab_PushCampaign holding an ID, a push message
 * number, an active time and ten reward numbers. LoadTable passes the file path and
 * SerializableTable to TableManager.ReaderPList with the caller's dictionary. SerializableTable
 * parses one value list into one instance and stores it under the supplied key.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_PushCampaign
    {
        private const string TAB_FILE_DATA = "Table/public/push/PushCampaign.txt";

        /// <summary>
        /// Rewards occupy columns 4 to 13, so reward n is read from column n + 3. Column 1 is
        /// skipped, and MAX_RECORD is 14.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_PUSHMESSAGE = 2,
            ID_ACTIVETIME,
            ID_REWARD_1,
            ID_REWARD_2,
            ID_REWARD_3,
            ID_REWARD_4,
            ID_REWARD_5,
            ID_REWARD_6,
            ID_REWARD_7,
            ID_REWARD_8,
            ID_REWARD_9,
            ID_REWARD_10,


            MAX_RECORD,
        }
        #region Field Def
        private int m_ActiveTime;
        private int m_ID;
        private int m_PushMessage;
        /// <summary>
        /// Ten slots, the bound used by GetRewardbyIndex and the value GetRewardCount returns.
        /// </summary>
        private int[] m_Reward = new int[10];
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
        public int ActiveTime
        {
            get
            {
                return m_ActiveTime;
            }
        }
        public int ID
        {
            get
            {
                return m_ID;
            }
        }
        public int PushMessage
        {
            get
            {
                return m_PushMessage;
            }
        }

        public int GetRewardbyIndex(int idx)
        {
            // Valid indexes are 0–9, where index 0 holds ID_REWARD_1 and index 9 holds
            // ID_REWARD_10; any other index gives -1.
            if (idx >= 0 && idx < 10)
                return m_Reward[idx];
            return -1;
        }

        public int GetRewardCount()
        {
            return 10;
        }
        #endregion



        /*********************************************
		 * Static Methord
		 * ******************************************/
        #region Base Methord
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            // The method returns only when ReaderPList returns true; a false result becomes a
            // TableException.
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());

            return true;
        }

        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
            // A row shorter than 14 values throws; longer rows are accepted, with the extra values
            // ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);

            Tab_PushCampaign _insTable = new Tab_PushCampaign();

            // Convert.ToInt32 yields 0 for a null cell, meaning a non-string value after as, and
            // throws FormatException for non-numeric text.
            _insTable.m_ActiveTime = Convert.ToInt32(valuesList[(int)_ID.ID_ACTIVETIME] as string);
            _insTable.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            _insTable.m_PushMessage = Convert.ToInt32(valuesList[(int)_ID.ID_PUSHMESSAGE] as string);

            // Array slot k takes ID_REWARD_(k+1), so slot 0 reads column 4.
            _insTable.m_Reward[0] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_1] as string);
            _insTable.m_Reward[1] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_2] as string);
            _insTable.m_Reward[2] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_3] as string);
            _insTable.m_Reward[3] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_4] as string);
            _insTable.m_Reward[4] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_5] as string);
            _insTable.m_Reward[5] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_6] as string);
            _insTable.m_Reward[6] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_7] as string);
            _insTable.m_Reward[7] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_8] as string);
            _insTable.m_Reward[8] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_9] as string);
            _insTable.m_Reward[9] = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD_10] as string);

            // A duplicate key only gets logged; Add then throws ArgumentException, and the
            // existing entry stays.
            if (_object.ContainsKey(nkey))
                Debug.Log(nkey.ToString());
            _object.Add(nkey, _insTable);
        }
        #endregion
    }
}
