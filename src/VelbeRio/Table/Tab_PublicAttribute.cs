/*
 * Turns each row of the public attribute table into a Tab_PublicAttribute holding an ID and
 * fourteen integer combat values. These are an attack attribute, dodge, offset, four thresholds,
 * crit rate and damage, three defenses and two resists. LoadTable gives the file path and
 * SerializableTable to TableManager.ReaderPList together with the caller's dictionary.
 * SerializableTable builds one instance from each value list and adds it under the supplied key.
 * Every field is private and has only a getter, so values are set solely during that parse.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VelbeRio.Table
{
    [global::System.Serializable]
    public class Tab_PublicAttribute
    {
        private const string TAB_FILE_DATA = "Table/public/army/PublicAttribute.txt";

        /// <summary>
        /// Values run from column 2 to column 15 in enum order; for example, ID_CRIT_RATE is 9 and
        /// ID_STUN_RESIST is 14. Column 1 is skipped, and MAX_RECORD is 16.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_ATK_ATTRIBUTE = 2,
            ID_DODGE,
            ID_OFFSET,
            ID_THRESHOLD,
            ID_THRESHOLD_PHY_MELEE,
            ID_THRESHOLD_PHY_RANGE,
            ID_THRESHOLD_MAGIC,
            ID_CRIT_RATE,
            ID_CRIT_DAMAGE,
            ID_DEF_PHY_MELEE,
            ID_DEF_PHY_RANGE,
            ID_DEF_MAGIC,
            ID_STUN_RESIST,
            ID_BLOW_RESIST,


            MAX_RECORD,
        }
        #region Field Def
        /// <summary>
        /// After m_ID the fields are in alphabetical order, which does not follow the column order
        /// in _ID.
        /// </summary>
        private int m_ID;
        private int m_AtkAttribute;
        private int m_BlowResist;
        private int m_CritDamage;
        private int m_CritRate;
        private int m_DefMagic;
        private int m_DefPhyMelee;
        private int m_DefPhyRange;
        private int m_Dodge;
        private int m_Offset;
        private int m_StunResist;
        private int m_Threshold;
        private int m_ThresholdMagic;
        private int m_ThresholdPhyMelee;
        private int m_ThresholdPhyRange;
        #endregion
        #region Private Methord

        #endregion

        #region Init Tab
        /// <summary>
        /// Static, so the path can be read without an instance.
        /// </summary>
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
        /// <summary>
        /// The getters return the parsed integers unchanged; this class does no scaling or unit
        /// conversion.
        /// </summary>
        public int AtkAttribute
        {
            get
            {
                return m_AtkAttribute;
            }
        }
        public int BlowResist
        {
            get
            {
                return m_BlowResist;
            }
        }
        public int CritDamage
        {
            get
            {
                return m_CritDamage;
            }
        }
        public int CritRate
        {
            get
            {
                return m_CritRate;
            }
        }
        public int DefMagic
        {
            get
            {
                return m_DefMagic;
            }
        }
        public int DefPhyMelee
        {
            get
            {
                return m_DefPhyMelee;
            }
        }
        public int DefPhyRange
        {
            get
            {
                return m_DefPhyRange;
            }
        }
        public int Dodge
        {
            get
            {
                return m_Dodge;
            }
        }
        public int Offset
        {
            get
            {
                return m_Offset;
            }
        }
        public int StunResist
        {
            get
            {
                return m_StunResist;
            }
        }
        public int Threshold
        {
            get
            {
                return m_Threshold;
            }
        }
        public int ThresholdMagic
        {
            get
            {
                return m_ThresholdMagic;
            }
        }
        public int ThresholdPhyMelee
        {
            get
            {
                return m_ThresholdPhyMelee;
            }
        }
        public int ThresholdPhyRange
        {
            get
            {
                return m_ThresholdPhyRange;
            }
        }
        #endregion



        /*********************************************
		 * Static Methord
		 * ******************************************/
        #region Base Methord
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            // A false result from ReaderPList is turned into a TableException, so a normal return
            // is always true.
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());

            return true;
        }

        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
            // Fewer than 16 values throws, reporting the file path, the expected count and the
            // actual count. A longer row passes, and its extra values are ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);

            Tab_PublicAttribute _insTable = new Tab_PublicAttribute();

            // Each cell goes through Convert.ToInt32. A non-string cell becomes null through as
            // and parses to 0, while non-numeric text throws FormatException and leaves this row
            // unstored.
            _insTable.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            // The assignments follow field order rather than column order; each one reads its own
            // enum index, so reordering these lines changes nothing.
            _insTable.m_AtkAttribute = Convert.ToInt32(valuesList[(int)_ID.ID_ATK_ATTRIBUTE] as string);
            _insTable.m_BlowResist = Convert.ToInt32(valuesList[(int)_ID.ID_BLOW_RESIST] as string);
            _insTable.m_CritDamage = Convert.ToInt32(valuesList[(int)_ID.ID_CRIT_DAMAGE] as string);
            _insTable.m_CritRate = Convert.ToInt32(valuesList[(int)_ID.ID_CRIT_RATE] as string);
            _insTable.m_DefMagic = Convert.ToInt32(valuesList[(int)_ID.ID_DEF_MAGIC] as string);
            _insTable.m_DefPhyMelee = Convert.ToInt32(valuesList[(int)_ID.ID_DEF_PHY_MELEE] as string);
            _insTable.m_DefPhyRange = Convert.ToInt32(valuesList[(int)_ID.ID_DEF_PHY_RANGE] as string);
            _insTable.m_Dodge = Convert.ToInt32(valuesList[(int)_ID.ID_DODGE] as string);
            _insTable.m_Offset = Convert.ToInt32(valuesList[(int)_ID.ID_OFFSET] as string);
            _insTable.m_StunResist = Convert.ToInt32(valuesList[(int)_ID.ID_STUN_RESIST] as string);
            _insTable.m_Threshold = Convert.ToInt32(valuesList[(int)_ID.ID_THRESHOLD] as string);
            _insTable.m_ThresholdMagic = Convert.ToInt32(valuesList[(int)_ID.ID_THRESHOLD_MAGIC] as string);
            _insTable.m_ThresholdPhyMelee = Convert.ToInt32(valuesList[(int)_ID.ID_THRESHOLD_PHY_MELEE] as string);
            _insTable.m_ThresholdPhyRange = Convert.ToInt32(valuesList[(int)_ID.ID_THRESHOLD_PHY_RANGE] as string);

            // A key seen before is logged; Add then throws ArgumentException, and the first row
            // under that key is kept.
            if (_object.ContainsKey(nkey))
                Debug.Log(nkey.ToString());
            _object.Add(nkey, _insTable);
        }
        #endregion
    }
}
