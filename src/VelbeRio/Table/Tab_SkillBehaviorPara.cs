/*
 * Parses rows of a skill behaviour table into read-only Tab_SkillBehaviorPara records and stores
 * them under integer keys in a dictionary the caller supplies. Each record has an ID, a level-up
 * flag, a function number and twelve raw text parameters. LoadTable wraps SerializableTable in a
 * delegate, passes it with the dictionary to TableManager.ReaderPList, and throws a TableException
 * on a false result. The layout matches the level-up behaviour table, except that the extra flag
 * column shifts every later column one place to the right.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_SkillBehaviorPara
    {
        private const string TAB_FILE_DATA = "Table/client/skill/SkillBehaviorPara.txt";

        private int m_Function;
        private int m_ID;
        private int m_LvUpFlag;
        /// <summary>
        /// Slot n comes from column n + 4, so slot 0 is column 4 and slot 11 is column 15.
        /// </summary>
        private string[] m_Para = new string[12];

        public Tab_SkillBehaviorPara()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public int Function
        {
            get
            {
                return m_Function;
            }
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int LvUpFlag
        {
            get
            {
                return m_LvUpFlag;
            }
        }

        /// <summary>
        /// A valid idx from 0 to 11 returns the stored text, which is null if its cell was not a
        /// string. Any other idx, such as 12, returns string.Empty.
        /// </summary>
        public string GetParabyIndex(int idx)
        {
            if (idx >= 0 && idx < 12)
            {
                return m_Para[idx];
            }
            return string.Empty;
        }

        public int GetParaCount()
        {
            return 12;
        }

        /// <summary>
        /// Either returns true or throws; false never reaches the caller.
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
            // A row needs at least 16 cells. Longer rows pass, and column 1 is never read.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            var instance = new Tab_SkillBehaviorPara();
            // The three integer columns give 0 for a null cell. They throw FormatException for
            // empty or non-numeric text, which aborts the row before Add.
            instance.m_Function = Convert.ToInt32(valuesList[(int)_ID.ID_FUNCTION] as string);
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            instance.m_LvUpFlag = Convert.ToInt32(valuesList[(int)_ID.ID_LVUPFLAG] as string);
            instance.m_Para[0] = valuesList[(int)_ID.ID_PARA1] as string;
            instance.m_Para[1] = valuesList[(int)_ID.ID_PARA2] as string;
            instance.m_Para[2] = valuesList[(int)_ID.ID_PARA3] as string;
            instance.m_Para[3] = valuesList[(int)_ID.ID_PARA4] as string;
            instance.m_Para[4] = valuesList[(int)_ID.ID_PARA5] as string;
            instance.m_Para[5] = valuesList[(int)_ID.ID_PARA6] as string;
            instance.m_Para[6] = valuesList[(int)_ID.ID_PARA7] as string;
            instance.m_Para[7] = valuesList[(int)_ID.ID_PARA8] as string;
            instance.m_Para[8] = valuesList[(int)_ID.ID_PARA9] as string;
            instance.m_Para[9] = valuesList[(int)_ID.ID_PARA10] as string;
            instance.m_Para[10] = valuesList[(int)_ID.ID_PARA11] as string;
            instance.m_Para[11] = valuesList[(int)_ID.ID_PARA12] as string;
            // Keys come from nkey, not m_ID. A repeated key is logged, and then Dictionary.Add
            // throws ArgumentException.
            if (_object.ContainsKey(nkey))
            {
                UnityEngine.Debug.Log(nkey);
            }

            _object.Add(nkey, instance);
        }

        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_LVUPFLAG = 2,
            ID_FUNCTION = 3,
            ID_PARA1 = 4,
            ID_PARA2 = 5,
            ID_PARA3 = 6,
            ID_PARA4 = 7,
            ID_PARA5 = 8,
            ID_PARA6 = 9,
            ID_PARA7 = 10,
            ID_PARA8 = 11,
            ID_PARA9 = 12,
            ID_PARA10 = 13,
            ID_PARA11 = 14,
            ID_PARA12 = 15,
            MAX_RECORD = 16,
        }
    }
}
