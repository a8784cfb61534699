/*
 * Holds one row of the random-equipment table and loads all rows into a dictionary that the caller
 * passes in. LoadTable hands the table path and SerializableTable to TableManager.ReaderPList.
 * SerializableTable checks a row's column count, parses each cell by its _ID position into a new
 * instance, and adds that instance under the key it is given. After loading, an instance exposes
 * its values only through read-only properties and bounds-checked index getters over four
 * five-element arrays.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VelbeRio.Table
{
    /// <summary>
    /// One random-equipment rule: an attribute-random reference, a usable level range, a power
    /// adjustment, per-rank weights and skill chances, and five skill books with weights.
    /// </summary>
    [Serializable]
    public class Tab_RandomEquipment
    {
        /// <summary>
        /// Returned by GetInstanceFile, which passes it to the reader and also puts it into every
        /// load error message.
        /// </summary>
        private const string TAB_FILE_DATA = "Table/public/equipment/RandomEquipment.txt";

        /// <summary>
        /// Ranks take columns 6 through 15. Books and their weights alternate from 16: for example,
        /// SkillBook_3 is 20 and BookWeight_3 is 21.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            /// <summary>
            /// The explicit 2 leaves column 1 without a member, so that column is never read. Each
            /// later member counts up by one from here, which is how ID_POWERADJUST lands on 5 and
            /// ID_RANKWEIGHT_1 on 6.
            /// </summary>
            ID_ATTRIBUTERANDOMID = 2,
            ID_USEFLOORLEVEL,
            ID_USEUPPERLEVEL,
            ID_POWERADJUST,
            ID_RANKWEIGHT_1,
            ID_RANKWEIGHT_2,
            ID_RANKWEIGHT_3,
            ID_RANKWEIGHT_4,
            ID_RANKWEIGHT_5,
            ID_RANKGETSKILLPRO_1,
            ID_RANKGETSKILLPRO_2,
            ID_RANKGETSKILLPRO_3,
            ID_RANKGETSKILLPRO_4,
            ID_RANKGETSKILLPRO_5,
            ID_SKILLBOOK_1,
            ID_BOOKWEIGHT_1,
            ID_SKILLBOOK_2,
            ID_BOOKWEIGHT_2,
            ID_SKILLBOOK_3,
            ID_BOOKWEIGHT_3,
            ID_SKILLBOOK_4,
            ID_BOOKWEIGHT_4,
            ID_SKILLBOOK_5,
            ID_BOOKWEIGHT_5,


            /// <summary>
            /// MAX_RECORD is 26.
            /// </summary>
            MAX_RECORD,
        }
        #region Field Def
        private int m_AttributeRandomID;
        /// <summary>
        /// Each array has exactly five slots, matching the constant 5 from the Get...Count methods
        /// and the bound checked in each getter. SerializableTable fills index i from the column
        /// set numbered i+1, so m_BookWeight[4] comes from BookWeight_5 in column 25.
        /// </summary>
        private int[] m_BookWeight = new int[5];
        private int m_ID;
        private int m_PowerAdjust;
        /// <summary>
        /// The only float column. It is parsed with Convert.ToSingle, which uses the invariant
        /// culture's decimal separator.
        /// </summary>
        private float[] m_RankGetSkillPro = new float[5];
        private int[] m_RankWeight = new int[5];
        private int[] m_SkillBook = new int[5];
        private int m_UseFloorLevel;
        private int m_UseUpperLevel;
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
        public int AttributeRandomID
        {
            get
            {
                return m_AttributeRandomID;
            }
        }

        /// <summary>
        /// Valid indexes are 0 to 4. An index of 5 or -1 returns -1, which cannot be told apart
        /// from a table cell that itself holds -1.
        /// </summary>
        public int GetBookWeightbyIndex(int idx)
        {
            if (idx >= 0 && idx < 5)
                return m_BookWeight[idx];
            return -1;
        }

        /// <summary>
        /// This is a constant 5, not a count of non-zero entries, so a caller looping up to it
        /// visits all five slots.
        /// </summary>
        public int GetBookWeightCount()
        {
            return 5;
        }
        public int ID
        {
            get
            {
                return m_ID;
            }
        }
        public int PowerAdjust
        {
            get
            {
                return m_PowerAdjust;
            }
        }

        /// <summary>
        /// Out of range returns 0f, unlike the integer getters, which return -1.
        /// </summary>
        public float GetRankGetSkillProbyIndex(int idx)
        {
            if (idx >= 0 && idx < 5)
                return m_RankGetSkillPro[idx];
            return 0f;
        }

        public int GetRankGetSkillProCount()
        {
            return 5;
        }

        public int GetRankWeightbyIndex(int idx)
        {
            if (idx >= 0 && idx < 5)
                return m_RankWeight[idx];
            return -1;
        }

        public int GetRankWeightCount()
        {
            return 5;
        }

        public int GetSkillBookbyIndex(int idx)
        {
            if (idx >= 0 && idx < 5)
                return m_SkillBook[idx];
            return -1;
        }

        public int GetSkillBookCount()
        {
            return 5;
        }
        public int UseFloorLevel
        {
            get
            {
                return m_UseFloorLevel;
            }
        }
        public int UseUpperLevel
        {
            get
            {
                return m_UseUpperLevel;
            }
        }
        #endregion



        /*********************************************
		 * Static Methord
		 * ******************************************/
        #region Base Methord
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            // ReaderPList receives the file path, this class's row parser and the target
            // dictionary. A false return is turned into a TableException, so LoadTable either
            // returns true or throws and never returns false.
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());

            return true;
        }

        /// <summary>
        /// Rows with more than 26 columns pass the check below, and their extra columns are
        /// ignored.
        /// </summary>
        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
            // Any row shorter than 26 columns aborts loading.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);

            Tab_RandomEquipment _insTable = new Tab_RandomEquipment();

            // Each cell is cast with as string, so a cell that is null or not a string reaches
            // Convert.ToInt32 as null and yields 0. Text that is not an integer throws
            // FormatException and stops the whole load.
            _insTable.m_AttributeRandomID = Convert.ToInt32(valuesList[(int)_ID.ID_ATTRIBUTERANDOMID] as string);

            _insTable.m_BookWeight[0] = Convert.ToInt32(valuesList[(int)_ID.ID_BOOKWEIGHT_1] as string);
            _insTable.m_BookWeight[1] = Convert.ToInt32(valuesList[(int)_ID.ID_BOOKWEIGHT_2] as string);
            _insTable.m_BookWeight[2] = Convert.ToInt32(valuesList[(int)_ID.ID_BOOKWEIGHT_3] as string);
            _insTable.m_BookWeight[3] = Convert.ToInt32(valuesList[(int)_ID.ID_BOOKWEIGHT_4] as string);
            _insTable.m_BookWeight[4] = Convert.ToInt32(valuesList[(int)_ID.ID_BOOKWEIGHT_5] as string);
            // m_ID comes from column 0, but the dictionary key is the nkey supplied by the caller,
            // and the two are never compared here.
            _insTable.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            _insTable.m_PowerAdjust = Convert.ToInt32(valuesList[(int)_ID.ID_POWERADJUST] as string);

            // A null cell becomes 0f. Text that does not parse in the invariant culture throws.
            _insTable.m_RankGetSkillPro[0] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKGETSKILLPRO_1] as string, CultureInfo.InvariantCulture);
            _insTable.m_RankGetSkillPro[1] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKGETSKILLPRO_2] as string, CultureInfo.InvariantCulture);
            _insTable.m_RankGetSkillPro[2] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKGETSKILLPRO_3] as string, CultureInfo.InvariantCulture);
            _insTable.m_RankGetSkillPro[3] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKGETSKILLPRO_4] as string, CultureInfo.InvariantCulture);
            _insTable.m_RankGetSkillPro[4] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKGETSKILLPRO_5] as string, CultureInfo.InvariantCulture);

            _insTable.m_RankWeight[0] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKWEIGHT_1] as string);
            _insTable.m_RankWeight[1] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKWEIGHT_2] as string);
            _insTable.m_RankWeight[2] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKWEIGHT_3] as string);
            _insTable.m_RankWeight[3] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKWEIGHT_4] as string);
            _insTable.m_RankWeight[4] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKWEIGHT_5] as string);

            _insTable.m_SkillBook[0] = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLBOOK_1] as string);
            _insTable.m_SkillBook[1] = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLBOOK_2] as string);
            _insTable.m_SkillBook[2] = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLBOOK_3] as string);
            _insTable.m_SkillBook[3] = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLBOOK_4] as string);
            _insTable.m_SkillBook[4] = Convert.ToInt32(valuesList[(int)_ID.ID_SKILLBOOK_5] as string);
            // Floor and upper levels are stored exactly as read from columns 3 and 4; nothing here
            // requires the floor to be at most the upper value.
            _insTable.m_UseFloorLevel = Convert.ToInt32(valuesList[(int)_ID.ID_USEFLOORLEVEL] as string);
            _insTable.m_UseUpperLevel = Convert.ToInt32(valuesList[(int)_ID.ID_USEUPPERLEVEL] as string);

            // Duplicate keys are logged, then rejected by Add with an exception.
            if (_object.ContainsKey(nkey))
                Debug.Log(nkey.ToString());
            // The instance is added only after every column has parsed, so a row that throws part
            // way never leaves a partly filled entry in the dictionary.
            _object.Add(nkey, _insTable);
        }
        #endregion
    }
}
