/*
 * Loads rows of a skill coefficient table into read-only Tab_SkillCoefficient records, each
 * holding an integer ID and three float values. The records are stored under integer keys in a
 * dictionary the caller supplies. LoadTable hands SerializableTable as a delegate to
 * TableManager.ReaderPList and throws a TableException when that reader returns false.
 * SerializableTable parses one row and adds it.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_SkillCoefficient
    {
        private const string TAB_FILE_DATA = "Table/public/army/SkillCoefficient.txt";

        private float m_AutoSkill;
        private float m_CommondSkill;
        private int m_ID;
        private float m_PassiveSkill;

        public Tab_SkillCoefficient()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public float AutoSkill
        {
            get
            {
                return m_AutoSkill;
            }
        }

        public float CommondSkill
        {
            get
            {
                return m_CommondSkill;
            }
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public float PassiveSkill
        {
            get
            {
                return m_PassiveSkill;
            }
        }

        /// <summary>
        /// Either returns true or throws, never false.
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
            // Only rows with fewer than 5 cells throw. Column 1 is never read, and extra cells are
            // ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            var instance = new Tab_SkillCoefficient();
            // Convert.ToSingle uses the invariant culture. An empty cell throws and aborts the load.
            instance.m_AutoSkill = Convert.ToSingle(valuesList[(int)_ID.ID_AUTOSKILL] as string, CultureInfo.InvariantCulture);
            instance.m_CommondSkill = Convert.ToSingle(valuesList[(int)_ID.ID_COMMONDSKILL] as string, CultureInfo.InvariantCulture);
            // The ID is parsed after the first two floats, so a bad cell in either of those throws
            // before the ID is read. A null cell, unlike an empty one, gives 0.
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            instance.m_PassiveSkill = Convert.ToSingle(valuesList[(int)_ID.ID_PASSIVESKILL] as string, CultureInfo.InvariantCulture);
            // The dictionary key is nkey, not m_ID. A repeat is logged, and then Dictionary.Add
            // throws ArgumentException.
            if (_object.ContainsKey(nkey))
            {
                UnityEngine.Debug.Log(nkey);
            }

            _object.Add(nkey, instance);
        }

        /// <summary>
        /// Zero-based cell indexes. MAX_RECORD, at 5, is one past ID_PASSIVESKILL.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_AUTOSKILL = 2,
            ID_COMMONDSKILL = 3,
            ID_PASSIVESKILL = 4,
            MAX_RECORD = 5,
        }
    }
}
