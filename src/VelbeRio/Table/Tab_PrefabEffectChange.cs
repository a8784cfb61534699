/*
 * Turns each row of the prefab effect change table into a Tab_PrefabEffectChange. Each one holds
 * an ID, two default effect numbers and five groups, each group being a check prefab string plus a
 * normal and a boss-hero effect number. LoadTable hands the file path and SerializableTable to
 * TableManager.ReaderPList with the caller's dictionary. SerializableTable fills one instance from
 * one value list and adds it under the supplied key. Readers then use the properties and the index
 * getters, which guard the fixed five-slot arrays.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_PrefabEffectChange
    {
        private const string TAB_FILE_DATA = "Table/client/skill/PrefabEffectChange.txt";

        /// <summary>
        /// From column 4 the groups repeat in the order check prefab, normal, boss hero, so group n
        /// starts at 4 + 3×(n−1); group 5, for example, uses columns 16, 17 and 18. Column 1 is
        /// skipped, and MAX_RECORD is 19.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_DEFAULTEFFECTNORMAL = 2,
            ID_DEFAULTEFFECTBOSSHERO,
            ID_CHECKPREFAB_1,
            ID_EFFECTNORMAL_1,
            ID_EFFECTBOSSHERO_1,
            ID_CHECKPREFAB_2,
            ID_EFFECTNORMAL_2,
            ID_EFFECTBOSSHERO_2,
            ID_CHECKPREFAB_3,
            ID_EFFECTNORMAL_3,
            ID_EFFECTBOSSHERO_3,
            ID_CHECKPREFAB_4,
            ID_EFFECTNORMAL_4,
            ID_EFFECTBOSSHERO_4,
            ID_CHECKPREFAB_5,
            ID_EFFECTNORMAL_5,
            ID_EFFECTBOSSHERO_5,


            MAX_RECORD,
        }
        #region Field Def
        /// <summary>
        /// All three arrays hold five slots, matching the count getters and the 0–4 range that the
        /// index getters allow.
        /// </summary>
        private string[] m_CheckPrefab = new string[5];
        private int m_DefaultEffectBossHero;
        private int m_DefaultEffectNormal;
        private int m_ID;
        private int[] m_EffectBossHero = new int[5];
        private int[] m_EffectNormal = new int[5];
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
        public string GetCheckPrefabbyIndex(int idx)
        {
            // An out-of-range index such as 5 or -1 gives string.Empty. An in-range slot returns
            // what was stored, which is null if that cell wasn't a string.
            if (idx >= 0 && idx < 5)
                return m_CheckPrefab[idx];
            return string.Empty;
        }

        /// <summary>
        /// Constant 5, the size of m_CheckPrefab; the two effect count getters below return the
        /// same value.
        /// </summary>
        public int GetCheckPrefabCount()
        {
            return 5;
        }

        public int DefaultEffectBossHero
        {
            get
            {
                return m_DefaultEffectBossHero;
            }
        }
        public int DefaultEffectNormal
        {
            get
            {
                return m_DefaultEffectNormal;
            }
        }

        public int GetEffectBossHerobyIndex(int idx)
        {
            // An out-of-range index gives -1 instead of throwing; the normal-effect getter behaves
            // the same way.
            if (idx >= 0 && idx < 5)
                return m_EffectBossHero[idx];
            return -1;
        }

        public int GetEffectBossHeroCount()
        {
            return 5;
        }

        public int GetEffectNormalbyIndex(int idx)
        {
            if (idx >= 0 && idx < 5)
                return m_EffectNormal[idx];
            return -1;
        }

        public int GetEffectNormalCount()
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
        #endregion



        /*********************************************
		 * Static Methord
		 * ******************************************/
        #region Base Methord
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());

            return true;
        }

        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {
            // Rows with fewer than 19 values throw here; longer rows are accepted and their extra
            // values ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);

            Tab_PrefabEffectChange _insTable = new Tab_PrefabEffectChange();

            // Prefab cells are kept as they are without parsing, so a cell that isn't a string
            // becomes null.
            _insTable.m_CheckPrefab[0] = valuesList[(int)_ID.ID_CHECKPREFAB_1] as string;
            _insTable.m_CheckPrefab[1] = valuesList[(int)_ID.ID_CHECKPREFAB_2] as string;
            _insTable.m_CheckPrefab[2] = valuesList[(int)_ID.ID_CHECKPREFAB_3] as string;
            _insTable.m_CheckPrefab[3] = valuesList[(int)_ID.ID_CHECKPREFAB_4] as string;
            _insTable.m_CheckPrefab[4] = valuesList[(int)_ID.ID_CHECKPREFAB_5] as string;

            // Each numeric cell goes through Convert.ToInt32. A null from as gives 0, while text
            // that isn't an integer throws FormatException and stops this row.
            _insTable.m_DefaultEffectBossHero = Convert.ToInt32(valuesList[(int)_ID.ID_DEFAULTEFFECTBOSSHERO] as string);
            _insTable.m_DefaultEffectNormal = Convert.ToInt32(valuesList[(int)_ID.ID_DEFAULTEFFECTNORMAL] as string);

            _insTable.m_EffectBossHero[0] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTBOSSHERO_1] as string);
            _insTable.m_EffectBossHero[1] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTBOSSHERO_2] as string);
            _insTable.m_EffectBossHero[2] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTBOSSHERO_3] as string);
            _insTable.m_EffectBossHero[3] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTBOSSHERO_4] as string);
            _insTable.m_EffectBossHero[4] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTBOSSHERO_5] as string);

            _insTable.m_EffectNormal[0] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTNORMAL_1] as string);
            _insTable.m_EffectNormal[1] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTNORMAL_2] as string);
            _insTable.m_EffectNormal[2] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTNORMAL_3] as string);
            _insTable.m_EffectNormal[3] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTNORMAL_4] as string);
            _insTable.m_EffectNormal[4] = Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTNORMAL_5] as string);
            _insTable.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);

            // A key that is already present is only logged; Add then throws ArgumentException, so
            // the earlier entry is kept.
            if (_object.ContainsKey(nkey))
                Debug.Log(nkey.ToString());
            _object.Add(nkey, _insTable);
        }
        #endregion
    }
}
