/*
 * Turns each row of the skill table file into a read-only Tab_Skill record and stores it in a
 * dictionary the caller passes in, under the row key. LoadTable passes three things to
 * TableManager.ReaderPList: the file path, the target dictionary, and SerializableTable wrapped in
 * a delegate of the same name. SerializableTable checks the column count, reads every mapped
 * column at its _ID position, and adds the finished record. The private fields are assigned only
 * inside SerializableTable, and the properties only read them, so a record stays fixed once added.
 * A short row, a bad number or a repeated key throws out of the load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
    /// <summary>
    /// One skill row. It links to neighbouring skills through PreviousSkill and NextSkill, and to
    /// start and end behaviours by id. Option is the only string column.
    /// </summary>
    [Serializable]
    public class Tab_Skill
    {
        /// <summary>
        /// GetInstanceFile returns this path. LoadTable and both error messages use it, so changing
        /// it here changes both the file read and the name the errors report.
        /// </summary>
        private const string TAB_FILE_DATA = "Table/public/skill/Skill.txt";

        /// <summary>
        /// The int fields hold raw numbers or ids from the file. None of them is range-checked or
        /// cross-checked here, so a 0 could mean a real zero or a value that converted to zero.
        /// </summary>
        private int m_AIData;
        private int m_CDTime;
        private int m_CommandID;
        private int m_Condition;
        private int m_Cost;
        private int m_Desc;
        private int m_ID;
        private int m_Icon;
        private int m_IsPassiveSkill;
        private int m_IsRigidBody;
        private int m_NextSkill;
        private string m_Option;
        private int m_OptionData;
        private int m_PreviousSkill;
        private int m_ShowAnimClip;
        private int m_ShowCamera;
        private int m_SkillName;
        private int m_SkillOverBehavior;
        private int m_SkillRank;
        private int m_SkillStartBehavior;
        private int m_SkillType;

        /// <summary>
        /// A Tab_Skill made with this constructor keeps every int at 0 and Option at null. Only
        /// SerializableTable ever fills the fields.
        /// </summary>
        public Tab_Skill()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public int AIData
        {
            get
            {
                return m_AIData;
            }
        }

        public int CDTime
        {
            get
            {
                return m_CDTime;
            }
        }

        public int CommandID
        {
            get
            {
                return m_CommandID;
            }
        }

        public int Condition
        {
            get
            {
                return m_Condition;
            }
        }

        public int Cost
        {
            get
            {
                return m_Cost;
            }
        }

        public int Desc
        {
            get
            {
                return m_Desc;
            }
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int Icon
        {
            get
            {
                return m_Icon;
            }
        }

        public int IsPassiveSkill
        {
            get
            {
                return m_IsPassiveSkill;
            }
        }

        public int IsRigidBody
        {
            get
            {
                return m_IsRigidBody;
            }
        }

        /// <summary>
        /// NextSkill and PreviousSkill come straight from columns 20 and 19. Nothing here checks
        /// that either one names an existing row, so callers that follow the chain must handle a
        /// missing id.
        /// </summary>
        public int NextSkill
        {
            get
            {
                return m_NextSkill;
            }
        }

        public string Option
        {
            get
            {
                return m_Option;
            }
        }

        public int OptionData
        {
            get
            {
                return m_OptionData;
            }
        }

        public int PreviousSkill
        {
            get
            {
                return m_PreviousSkill;
            }
        }

        public int ShowAnimClip
        {
            get
            {
                return m_ShowAnimClip;
            }
        }

        public int ShowCamera
        {
            get
            {
                return m_ShowCamera;
            }
        }

        public int SkillName
        {
            get
            {
                return m_SkillName;
            }
        }

        public int SkillOverBehavior
        {
            get
            {
                return m_SkillOverBehavior;
            }
        }

        public int SkillRank
        {
            get
            {
                return m_SkillRank;
            }
        }

        public int SkillStartBehavior
        {
            get
            {
                return m_SkillStartBehavior;
            }
        }

        public int SkillType
        {
            get
            {
                return m_SkillType;
            }
        }

        /// <summary>
        /// Either returns true or throws on a reader failure, so it never returns false.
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
        /// The row needs at least 22 columns. Extra columns pass the check. Column 1 is not mapped.
        /// </summary>
        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
            // This check sets a minimum column count. With 21 values, 22 > 21 and the reader
            // throws. With 22 or more values, the row passes. No column is read before this check,
            // so an index past the end of the list cannot occur below.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            // The record is filled completely before it is added. If any conversion throws, this
            // row never reaches the dictionary.
            var instance = new Tab_Skill();
            // Every int column goes through Convert.ToInt32. An empty cell throws a
            // FormatException and stops the whole table load, so blank cells need a numeric
            // placeholder.
            instance.m_AIData = Convert.ToInt32(valuesList[(int)_ID.ID_AIDATA] as string);
            // Convert.ToInt32 returns 0 for a null string. A cell that is not a string becomes
            // null through "as string", so it loads silently as 0 rather than throwing.
            instance.m_CDTime = Convert.ToInt32(valuesList[(int)_ID.ID_CDTIME] as string);
            instance.m_CommandID = Convert.ToInt32(valuesList[(int)_ID.ID_COMMANDID] as string);
            instance.m_Condition = Convert.ToInt32(valuesList[(int)_ID.ID_CONDITION] as string);
            instance.m_Cost = Convert.ToInt32(valuesList[(int)_ID.ID_COST] as string);
            instance.m_Desc = Convert.ToInt32(valuesList[(int)_ID.ID_DESC] as string);
            // ID is read from column 0, but the dictionary key is nkey. The two are never
            // compared, so a lookup by key can return a row whose ID differs.
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            instance.m_Icon = Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
            instance.m_IsPassiveSkill = Convert.ToInt32(valuesList[(int)_ID.ID_ISPASSIVESKILL] as string);
            instance.m_IsRigidBody = Convert.ToInt32(valuesList[(int)_ID.ID_ISRIGIDBODY] as string);
            instance.m_NextSkill = Convert.ToInt32(valuesList[(int)_ID.ID_NEXTSKILL] as string);
            // Option stays as raw text. A non-string cell gives null, not an empty string.
            instance.m_Option = valuesList[(int)_ID.ID_OPTION] as string;
            instance.m_OptionData = Convert.ToInt32(valuesList[(int)_ID.ID_OPTIONDATA] as string);
            instance.m_PreviousSkill = Convert.ToInt32(valuesList[(int)_ID.ID_PREVIOUSSKILL] as string);
            instance.m_ShowAnimClip = Convert.ToInt32(valuesList[(int)_ID.ID_SHOW_ANIM_CLIP] as string);
            instance.m_ShowCamera = Convert.ToInt32(valuesList[(int)_ID.ID_SHOW_CAMERA] as string);
            instance.m_SkillName = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLNAME] as string);
            instance.m_SkillOverBehavior = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLOVERBEHAVIOR] as string);
            instance.m_SkillRank = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLRANK] as string);
            instance.m_SkillStartBehavior = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLSTARTBEHAVIOR] as string);
            instance.m_SkillType = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLTYPE] as string);
            // A duplicate key is only logged. The Add below still throws ArgumentException.
            if (_object.ContainsKey(nkey))
            {
                UnityEngine.Debug.Log(nkey);
            }

            // Add runs only after every column has parsed, so a row that fails conversion never
            // leaves a partial entry.
            _object.Add(nkey, instance);
        }

        /// <summary>
        /// Column positions. Reordering the file's columns requires changing these values.
        /// MAX_RECORD is 21 + 1 = 22.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            /// <summary>
            /// Column 1 has no member here. Adding a field for it needs a new member with value 1,
            /// but MAX_RECORD stays 22 because column 21 is still the highest.
            /// </summary>
            ID_ID = 0,
            ID_SKILLNAME = 2,
            ID_DESC = 3,
            ID_ICON = 4,
            ID_SKILLTYPE = 5,
            ID_ISPASSIVESKILL = 6,
            ID_COMMANDID = 7,
            ID_AIDATA = 8,
            ID_CDTIME = 9,
            ID_ISRIGIDBODY = 10,
            ID_COST = 11,
            ID_CONDITION = 12,
            ID_OPTION = 13,
            ID_OPTIONDATA = 14,
            ID_SHOW_ANIM_CLIP = 15,
            ID_SHOW_CAMERA = 16,
            ID_SKILLSTARTBEHAVIOR = 17,
            ID_SKILLOVERBEHAVIOR = 18,
            ID_PREVIOUSSKILL = 19,
            ID_NEXTSKILL = 20,
            ID_SKILLRANK = 21,
            /// <summary>
            /// MAX_RECORD is not a column. It is used only as the minimum row length in the check
            /// in SerializableTable.
            /// </summary>
            MAX_RECORD = 22,
        }
    }
}
