/*
 * Loads the lottery event table into a dictionary of Tab_LotteryEvent objects. LoadTable passes
 * the file path and the SerializableTable callback to TableManager.ReaderPList. Each row is
 * checked for width, parsed by column index and added under the key the caller supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_LotteryEvent
    {
        /// <summary>
        /// Columns 0 and 2 to 5 are read, and column 1 is skipped. MAX_RECORD, at 6, is the minimum
        /// row width.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,

            ID_ID = 0,
			ID_EVENTICON = 2,
			ID_EVENTTYPE = 3,
			ID_PRO_1 = 4,
			ID_PRO_2 = 5,

            MAX_RECORD
        };

        const string TAB_FILE_DATA = "Table/public/lottery/LotteryEvent.txt";

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }
        
        public int EventIcon { get { return m_EventIcon; } }
        private int m_EventIcon;
        public int EventType { get { return m_EventType; } }
        private int m_EventType;
        public int ID { get { return m_ID; } }
        private int m_ID;

        /// <summary>
        /// The two PRO columns are kept as raw text and are not parsed. A cell that isn't a string
        /// is stored as null, and GetProbyIndex returns that null; it gives string.Empty only for
        /// an index outside 0 to 1.
        /// </summary>
        private string[] m_Pro = new string[2];
        public string GetProbyIndex(int idx)
        {
            if (idx >= 0 && idx < 2)
            {
                return m_Pro[idx];
            }
            return string.Empty;
        }
        public int GetProCount()
        {
            return 2;
        }

        public Tab_LotteryEvent()
        {
        }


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
                // A row of 5 values fails, while 6 or more pass.
                if (valuesList.Count < ((int)_ID.MAX_RECORD))
                {
                    throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), Tab_LotteryEvent._ID.MAX_RECORD, valuesList.Count);
                }
                Tab_LotteryEvent tab_lotteryevent = new Tab_LotteryEvent();
                
				tab_lotteryevent.m_EventIcon = Convert.ToInt32(valuesList[(int) _ID.ID_EVENTICON] as string);
				tab_lotteryevent.m_EventType = Convert.ToInt32(valuesList[(int) _ID.ID_EVENTTYPE] as string);
				tab_lotteryevent.m_ID = Convert.ToInt32(valuesList[(int) _ID.ID_ID] as string);
				tab_lotteryevent.m_Pro[0] = valuesList[(int) _ID.ID_PRO_1] as string;
				tab_lotteryevent.m_Pro[1] = valuesList[(int) _ID.ID_PRO_2] as string;
				// Duplicate keys are logged, then Add throws, leaving the earlier entry in place.
				if (_object.ContainsKey(nkey))
				{
					UnityEngine.Debug.Log(nkey.ToString());
				}
				_object.Add(nkey, tab_lotteryevent);
        }
    }

}
