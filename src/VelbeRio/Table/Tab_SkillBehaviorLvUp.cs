/*
 * Fills a dictionary the caller supplies with read-only Tab_SkillBehaviorLvUp records parsed from
 * a skill table. Each record holds an ID, a function number and twelve raw text parameters.
 * LoadTable gives SerializableTable to TableManager.ReaderPList as a delegate and throws a
 * TableException if the reader fails. SerializableTable parses one row at a time and adds it under
 * the key it is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_SkillBehaviorLvUp
    {
        private const string TAB_FILE_DATA = "Table/client/skill/SkillBehaviorLvUp.txt";

        private int m_Function;
        private int m_ID;
        /// <summary>
        /// Holds columns 3 to 14 as unparsed strings, with slot n taken from column n + 3.
        /// </summary>
        private string[] m_Para = new string[12];

        public Tab_SkillBehaviorLvUp()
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

        /// <summary>
        /// For idx 0 to 11 this returns the stored text; for example, idx 4 yields column 7. Any
        /// other idx returns string.Empty. An in-range slot is null if its cell was not a string.
        /// </summary>
        public string GetParabyIndex(int idx)
        {
            if (idx >= 0 && idx < 12)
            {
                return m_Para[idx];
            }
            return string.Empty;
        }

        /// <summary>
        /// Matches both the length of m_Para and the bound that GetParabyIndex checks.
        /// </summary>
        public int GetParaCount()
        {
            return 12;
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
            // Rows with fewer than 15 cells throw. Column 1 and any cells after column 14 are
            // ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            var instance = new Tab_SkillBehaviorLvUp();
            // A null cell parses to 0. Empty or non-numeric text throws FormatException before
            // anything is added.
            instance.m_Function = Convert.ToInt32(valuesList[(int)_ID.ID_FUNCTION] as string);
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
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
            // The key is nkey rather than m_ID. A repeat is logged, and then Dictionary.Add throws
            // ArgumentException.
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
            ID_FUNCTION = 2,
            ID_PARA1 = 3,
            ID_PARA2 = 4,
            ID_PARA3 = 5,
            ID_PARA4 = 6,
            ID_PARA5 = 7,
            ID_PARA6 = 8,
            ID_PARA7 = 9,
            ID_PARA8 = 10,
            ID_PARA9 = 11,
            ID_PARA10 = 12,
            ID_PARA11 = 13,
            ID_PARA12 = 14,
            MAX_RECORD = 15,
        }
    }
}
