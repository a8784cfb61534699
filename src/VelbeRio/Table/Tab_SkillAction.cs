/*
 * Loads rows of a skill action table into read-only Tab_SkillAction records, stored under integer
 * keys in a dictionary the caller supplies. LoadTable wraps SerializableTable in a delegate for
 * TableManager.ReaderPList and throws a TableException if the reader returns false. For each row,
 * SerializableTable requires at least 10 cells. It reads six integers, two floats and one name
 * string from the column indexes in the private _ID enum, then adds the record.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_SkillAction
    {
        private const string TAB_FILE_DATA = "Table/client/skill/SkillAction.txt";

        private int m_Count;
        private int m_Damp;
        private int m_ID;
        private int m_MotionCurveType;
        private float m_MoveSpeed;
        private int m_MoveType;
        private string m_Name;
        private float m_Rate;
        private int m_TargetLock;

        public Tab_SkillAction()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public int Count
        {
            get
            {
                return m_Count;
            }
        }

        public int Damp
        {
            get
            {
                return m_Damp;
            }
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int MotionCurveType
        {
            get
            {
                return m_MotionCurveType;
            }
        }

        public float MoveSpeed
        {
            get
            {
                return m_MoveSpeed;
            }
        }

        public int MoveType
        {
            get
            {
                return m_MoveType;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public float Rate
        {
            get
            {
                return m_Rate;
            }
        }

        public int TargetLock
        {
            get
            {
                return m_TargetLock;
            }
        }

        /// <summary>
        /// Either returns true or throws, so a false result never reaches the caller.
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
            // Only rows that are too short throw. A row of 9 cells fails, while a row of 12 passes
            // with its last two cells unread, and column 1 is never read.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            var instance = new Tab_SkillAction();
            // The assignments follow the field names, not the column order. Each one reads its own
            // fixed index, so reordering these lines changes nothing. A null cell parses to 0,
            // while empty or non-numeric text throws FormatException.
            instance.m_Count = Convert.ToInt32(valuesList[(int)_ID.ID_COUNT] as string);
            instance.m_Damp = Convert.ToInt32(valuesList[(int)_ID.ID_DAMP] as string);
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            instance.m_MotionCurveType = Convert.ToInt32(valuesList[(int)_ID.ID_MOTIONCURVETYPE] as string);
            // The float columns are parsed with the invariant culture by Convert.ToSingle.
            instance.m_MoveSpeed = Convert.ToSingle(valuesList[(int)_ID.ID_MOVESPEED] as string, CultureInfo.InvariantCulture);
            instance.m_MoveType = Convert.ToInt32(valuesList[(int)_ID.ID_MOVETYPE] as string);
            // The name is kept as raw text and is null when the cell is not a string.
            instance.m_Name = valuesList[(int)_ID.ID_NAME] as string;
            instance.m_Rate = Convert.ToSingle(valuesList[(int)_ID.ID_RATE] as string, CultureInfo.InvariantCulture);
            instance.m_TargetLock = Convert.ToInt32(valuesList[(int)_ID.ID_TARGETLOCK] as string);
            // The key is nkey, not the parsed ID. A repeat is logged, and then Dictionary.Add
            // throws ArgumentException and ends the load.
            if (_object.ContainsKey(nkey))
            {
                UnityEngine.Debug.Log(nkey);
            }

            _object.Add(nkey, instance);
        }

        /// <summary>
        /// MAX_RECORD is one past the highest index used, which is ID_TARGETLOCK at 9.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_NAME = 2,
            ID_COUNT = 3,
            ID_RATE = 4,
            ID_MOVETYPE = 5,
            ID_MOTIONCURVETYPE = 6,
            ID_MOVESPEED = 7,
            ID_DAMP = 8,
            ID_TARGETLOCK = 9,
            MAX_RECORD = 10,
        }
    }
}
