/*
 * Loads the skill behaviour table into read-only Tab_SkillBehavior records, keyed by row key in a
 * dictionary the caller passes in. LoadTable hands the file path, the dictionary and
 * SerializableTable, as a delegate, to TableManager.ReaderPList. SerializableTable checks the row
 * length, converts nine columns with Convert.ToInt32, and adds the record. Its fields are written
 * nowhere else.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
    /// <summary>
    /// One skill behaviour row from the client skill folder. Every field is an int id or code.
    /// </summary>
    [Serializable]
    public class Tab_SkillBehavior
    {
        /// <summary>
        /// GetInstanceFile returns this path for loading and for both error messages.
        /// </summary>
        private const string TAB_FILE_DATA = "Table/client/skill/SkillBehavior.txt";

        private int m_Expansion;
        private int m_ID;
        private int m_Shape;
        private int m_ShapeAnimationEffect;
        private int m_SourceAnimationEffect;
        private int m_Target;
        private int m_TargetAnimationEffect;
        private int m_TargetLimited;
        private int m_TargetSelectLogic;

        /// <summary>
        /// A record built with this constructor keeps every field at 0. SerializableTable is the
        /// only code that fills them.
        /// </summary>
        public Tab_SkillBehavior()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public int Expansion
        {
            get
            {
                return m_Expansion;
            }
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int Shape
        {
            get
            {
                return m_Shape;
            }
        }

        public int ShapeAnimationEffect
        {
            get
            {
                return m_ShapeAnimationEffect;
            }
        }

        public int SourceAnimationEffect
        {
            get
            {
                return m_SourceAnimationEffect;
            }
        }

        public int Target
        {
            get
            {
                return m_Target;
            }
        }

        public int TargetAnimationEffect
        {
            get
            {
                return m_TargetAnimationEffect;
            }
        }

        public int TargetLimited
        {
            get
            {
                return m_TargetLimited;
            }
        }

        public int TargetSelectLogic
        {
            get
            {
                return m_TargetSelectLogic;
            }
        }

        /// <summary>
        /// Either returns true or throws on a reader failure.
        /// </summary>
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
            {
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
            }
            return true;
        }

        /// <summary>
        /// The row needs at least 10 columns. Extra columns pass the check. Column 1 is not mapped.
        /// </summary>
        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
            // This is a minimum-length check. A row of 9 values fails because 10 > 9. A row of 10
            // or more passes, and extra columns are ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            var instance = new Tab_SkillBehavior();
            // An empty or non-numeric cell makes Convert.ToInt32 throw, which aborts the load of
            // the whole file.
            instance.m_Expansion = Convert.ToInt32(valuesList[(int)_ID.ID_EXPANSION] as string);
            // ID comes from column 0 and is stored apart from nkey. Nothing compares the two, so
            // they can differ.
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            instance.m_Shape = Convert.ToInt32(valuesList[(int)_ID.ID_SHAPE] as string);
            instance.m_ShapeAnimationEffect = Convert.ToInt32(valuesList[(int)_ID.ID_SHAPEANIMATIONEFFECT] as string);
            instance.m_SourceAnimationEffect = Convert.ToInt32(valuesList[(int)_ID.ID_SOURCEANIMATIONEFFECT] as string);
            instance.m_Target = Convert.ToInt32(valuesList[(int)_ID.ID_TARGET] as string);
            instance.m_TargetAnimationEffect = Convert.ToInt32(valuesList[(int)_ID.ID_TARGETANIMATIONEFFECT] as string);
            instance.m_TargetLimited = Convert.ToInt32(valuesList[(int)_ID.ID_TARGETLIMITED] as string);
            // A cell that is not a string reaches Convert.ToInt32 as null and becomes 0 without
            // error. Only an empty or non-numeric string throws.
            instance.m_TargetSelectLogic = Convert.ToInt32(valuesList[(int)_ID.ID_TARGETSELECTLOGIC] as string);
            // A duplicate key is only logged. The following Add throws ArgumentException.
            if (_object.ContainsKey(nkey))
            {
                UnityEngine.Debug.Log(nkey);
            }

            // Every field is converted before this Add, so a failed row leaves no entry behind.
            _object.Add(nkey, instance);
        }

        /// <summary>
        /// Column positions. MAX_RECORD is one past the highest index, which is 9.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            /// <summary>
            /// Column 1 has no member. Column 9 is the highest mapped column, which is why
            /// MAX_RECORD is 10.
            /// </summary>
            ID_ID = 0,
            ID_TARGET = 2,
            ID_TARGETSELECTLOGIC = 3,
            ID_SHAPE = 4,
            ID_TARGETLIMITED = 5,
            ID_EXPANSION = 6,
            ID_SOURCEANIMATIONEFFECT = 7,
            ID_TARGETANIMATIONEFFECT = 8,
            ID_SHAPEANIMATIONEFFECT = 9,
            MAX_RECORD = 10,
        }
    }
}
