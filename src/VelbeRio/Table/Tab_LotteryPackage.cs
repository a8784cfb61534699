/*
 * Loads the lottery package table, in which each row holds ten pairs of integer columns, into a
 * dictionary keyed by the value the reader passes in. LoadTable gives TableManager.ReaderPList the
 * file path and SerializableTable as the callback. SerializableTable rejects rows narrower than
 * MAX_RECORD, splits the pairs into two parallel arrays and adds the object. Index k of the
 * lottery array and index k of the power array come from the same pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_LotteryPackage
    {
        /// <summary>
        /// Lottery k sits at column 2k and power k at column 2k+1, for k from 1 to 10, and column 1
        /// is unused. MAX_RECORD follows ID_POWER_10 at 21, so it is 22.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,

            ID_ID = 0,
			ID_LOTTERY_1 = 2,
			ID_POWER_1 = 3,
			ID_LOTTERY_2 = 4,
			ID_POWER_2 = 5,
			ID_LOTTERY_3 = 6,
			ID_POWER_3 = 7,
			ID_LOTTERY_4 = 8,
			ID_POWER_4 = 9,
			ID_LOTTERY_5 = 10,
			ID_POWER_5 = 11,
			ID_LOTTERY_6 = 12,
			ID_POWER_6 = 13,
			ID_LOTTERY_7 = 14,
			ID_POWER_7 = 15,
			ID_LOTTERY_8 = 16,
			ID_POWER_8 = 17,
			ID_LOTTERY_9 = 18,
			ID_POWER_9 = 19,
			ID_LOTTERY_10 = 20,
			ID_POWER_10 = 21,

            MAX_RECORD
        };

        const string TAB_FILE_DATA = "Table/public/lottery/LotteryPackage.txt";

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }
        
        public int ID { get { return m_ID; } }
        private int m_ID;

        /// <summary>
        /// GetLotterybyIndex(0) returns the value from column 2, and GetLotterybyIndex(9) the value
        /// from column 20. The array length of 10, the bound check and GetLotteryCount must agree.
        /// </summary>
        private int[] m_Lottery = new int[10];
        public int GetLotterybyIndex(int idx)
        {
            if (idx >= 0 && idx < 10)
            {
                return m_Lottery[idx];
            }
            return -1;
        }
        public int GetLotteryCount()
        {
            return 10;
        }

        /// <summary>
        /// Parallel to m_Lottery: GetPowerbyIndex(3) reads column 9, the partner of lottery column
        /// 8.
        /// </summary>
        private int[] m_Power = new int[10];
        public int GetPowerbyIndex(int idx)
        {
            // Out-of-range indices return -1 rather than throwing.
            if (idx >= 0 && idx < 10)
            {
                return m_Power[idx];
            }
            return -1;
        }
        public int GetPowerCount()
        {
            return 10;
        }

        public Tab_LotteryPackage()
        {
        }


        /// <summary>
        /// Returns true or throws, so a false result from ReaderPList is never passed on.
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
                // A row of 21 values throws. Rows of 22 or more are accepted, and columns past 21
                // are ignored.
                if (valuesList.Count < ((int)_ID.MAX_RECORD))
                {
                    throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), Tab_LotteryPackage._ID.MAX_RECORD, valuesList.Count);
                }
                Tab_LotteryPackage tab_lotterypackage = new Tab_LotteryPackage();
                
				// Every cell goes through Convert.ToInt32, so a null cell becomes 0 and
				// non-numeric text throws FormatException, ending this row.
				tab_lotterypackage.m_ID = Convert.ToInt32(valuesList[(int) _ID.ID_ID] as string);
				tab_lotterypackage.m_Lottery[0] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_1] as string);
				tab_lotterypackage.m_Lottery[1] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_2] as string);
				tab_lotterypackage.m_Lottery[2] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_3] as string);
				tab_lotterypackage.m_Lottery[3] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_4] as string);
				tab_lotterypackage.m_Lottery[4] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_5] as string);
				tab_lotterypackage.m_Lottery[5] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_6] as string);
				tab_lotterypackage.m_Lottery[6] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_7] as string);
				tab_lotterypackage.m_Lottery[7] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_8] as string);
				tab_lotterypackage.m_Lottery[8] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_9] as string);
				tab_lotterypackage.m_Lottery[9] = Convert.ToInt32(valuesList[(int) _ID.ID_LOTTERY_10] as string);
				tab_lotterypackage.m_Power[0] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_1] as string);
				tab_lotterypackage.m_Power[1] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_2] as string);
				tab_lotterypackage.m_Power[2] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_3] as string);
				tab_lotterypackage.m_Power[3] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_4] as string);
				tab_lotterypackage.m_Power[4] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_5] as string);
				tab_lotterypackage.m_Power[5] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_6] as string);
				tab_lotterypackage.m_Power[6] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_7] as string);
				tab_lotterypackage.m_Power[7] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_8] as string);
				tab_lotterypackage.m_Power[8] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_9] as string);
				tab_lotterypackage.m_Power[9] = Convert.ToInt32(valuesList[(int) _ID.ID_POWER_10] as string);
				// A repeated key is only logged. Dictionary.Add then throws ArgumentException, and
				// the earlier package stays.
				if (_object.ContainsKey(nkey))
				{
					UnityEngine.Debug.Log(nkey.ToString());
				}
				_object.Add(nkey, tab_lotterypackage);
        }
    }

}
