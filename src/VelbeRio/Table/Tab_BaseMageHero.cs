/*
 * Reads the mage hero base-data table into Tab_BaseMageHero records, one per row. Each record
 * holds a reputation level, a display-name value, points, and Min/Max pairs for soldiers, sp,
 * power, hp and six defense kinds. LoadTable passes the path, the destination dictionary and
 * SerializableTable to TableManager.ReaderPList, and throws a TableException when that returns
 * false. SerializableTable demands at least 24 columns, converts each cell it reads with
 * Convert.ToInt32 and stores the record under the supplied key. With private fields and getters
 * only, a record cannot change after it is filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


///*********************************
///***法师英雄初始化基础数据/Base_Mage_Hero.txt			
///*********************************
namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_BaseMageHero
    {
        /// <summary>
        /// Location of the mage table among the client hero tables; GetInstanceFile exposes it for
        /// loading and error messages.
        /// </summary>
        private const string TAB_FILE_DATA = "Table/client/hero/Base_Mage_Hero.txt";
        /// <summary>
        /// Paired Min/Max values come from neighbouring columns. Nothing here checks that Min does
        /// not exceed Max, so that relationship depends only on the data.
        /// </summary>
        private int m_ArcaneDefMax;
        private int m_ArcaneDefMin;
        private int m_DisplayName;
        private int m_FireDefMax;
        private int m_FireDefMin;
        private int m_HpMax;
        private int m_HpMin;
        private int m_IceDefMax;
        private int m_IceDefMin;
        private int m_PhyDefMax;
        private int m_PhyDefMin;
        private int m_Point;
        private int m_PosionDefMax;
        private int m_PosionDefMin;
        private int m_PowerMax;
        private int m_PowerMin;
        private int m_ReputationLv;
        private int m_SoldierMax;
        private int m_SoldierMin;
        private int m_SpMax;
        private int m_SpMin;
        private int m_ThunderDefMax;
        private int m_ThunderDefMin;
        /// <summary>
        /// Column layout: ReputationLv 0, column 1 unread, DisplayName 2, Point 3. Then Min/Max
        /// pairs run from 4 to 23 for soldier, sp, power, hp, phy, arcane, fire, posion, thunder
        /// and ice. For example, power min is column 8 and power max is column 9; a row needs at
        /// least MAX_RECORD (24) cells.
        /// </summary>
        private enum _ID
        {	//【本表字段的最大数量】
            INVLAID_INDEX = -1,
            ID_REPUTATION_LV = 0, //0
            ID_DISPLAY_NAME = 2, //2
            ID_POINT, //3
            ID_SOLDIER_MIN, //4
            ID_SOLDIER_MAX, //5
            ID_SP_MIN, //6
            ID_SP_MAX, //7
            ID_POWER_MIN, //8
            ID_POWER_MAX, //9
            ID_HP_MIN, //10
            ID_HP_MAX, //11
            ID_PHY_DEF_MIN, //12
            ID_PHY_DEF_MAX, //13
            ID_ARCANE_DEF_MIN, //14
            ID_ARCANE_DEF_MAX, //15
            ID_FIRE_DEF_MIN, //16
            ID_FIRE_DEF_MAX, //17
            ID_POSION_DEF_MIN, //18
            ID_POSION_DEF_MAX, //19
            ID_THUNDER_DEF_MIN, //20
            ID_THUNDER_DEF_MAX, //21
            ID_ICE_DEF_MIN, //22
            ID_ICE_DEF_MAX, //23
            MAX_RECORD, //24
        }

        /// <summary>
        /// All fields stay 0 until SerializableTable sets them; no other member writes them.
        /// </summary>
        public Tab_BaseMageHero()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public int ArcaneDefMax
        {
            get
            {
                return m_ArcaneDefMax;
            }
        }

        public int ArcaneDefMin
        {
            get
            {
                return m_ArcaneDefMin;
            }
        }

        /// <summary>
        /// An integer from column 2, not a string.
        /// </summary>
        public int DisplayName
        {
            get
            {
                return m_DisplayName;
            }
        }

        public int FireDefMax
        {
            get
            {
                return m_FireDefMax;
            }
        }

        public int FireDefMin
        {
            get
            {
                return m_FireDefMin;
            }
        }

        public int HpMax
        {
            get
            {
                return m_HpMax;
            }
        }

        public int HpMin
        {
            get
            {
                return m_HpMin;
            }
        }

        public int IceDefMax
        {
            get
            {
                return m_IceDefMax;
            }
        }

        public int IceDefMin
        {
            get
            {
                return m_IceDefMin;
            }
        }

        public int PhyDefMax
        {
            get
            {
                return m_PhyDefMax;
            }
        }

        public int PhyDefMin
        {
            get
            {
                return m_PhyDefMin;
            }
        }

        /// <summary>
        /// Column 3. It is the one stat here that has no Min/Max counterpart.
        /// </summary>
        public int Point
        {
            get
            {
                return m_Point;
            }
        }

        public int PosionDefMax
        {
            get
            {
                return m_PosionDefMax;
            }
        }

        public int PosionDefMin
        {
            get
            {
                return m_PosionDefMin;
            }
        }

        public int PowerMax
        {
            get
            {
                return m_PowerMax;
            }
        }

        public int PowerMin
        {
            get
            {
                return m_PowerMin;
            }
        }

        public int ReputationLv
        {
            get
            {
                return m_ReputationLv;
            }
        }

        public int SoldierMax
        {
            get
            {
                return m_SoldierMax;
            }
        }

        public int SoldierMin
        {
            get
            {
                return m_SoldierMin;
            }
        }

        public int SpMax
        {
            get
            {
                return m_SpMax;
            }
        }

        public int SpMin
        {
            get
            {
                return m_SpMin;
            }
        }

        public int ThunderDefMax
        {
            get
            {
                return m_ThunderDefMax;
            }
        }

        public int ThunderDefMin
        {
            get
            {
                return m_ThunderDefMin;
            }
        }
        /// <summary>
        /// A true result means the read succeeded; failures reach the caller only as a thrown
        /// TableException.
        /// </summary>
        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
            {
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
            }
            return true;
        }

        /// <summary>
        /// Creates a new record for each row: valuesList holds the cells, nkey is the key, and
        /// _object is the table being filled.
        /// </summary>
        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {

            // Fewer than 24 cells throws before the record is built; additional cells are ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
            }
            Tab_BaseMageHero _param = new Tab_BaseMageHero();
            
            // Statements are in field order rather than column order, and each uses the column its
            // _ID constant gives, e.g. IceDefMax from column 23. A null (non-string) cell becomes
            // 0, while non-numeric text throws FormatException.
            _param.m_ArcaneDefMax = Convert.ToInt32(valuesList[(int)_ID.ID_ARCANE_DEF_MAX] as string);
            _param.m_ArcaneDefMin = Convert.ToInt32(valuesList[(int)_ID.ID_ARCANE_DEF_MIN] as string);
            _param.m_DisplayName = Convert.ToInt32(valuesList[(int)_ID.ID_DISPLAY_NAME] as string);
            _param.m_FireDefMax = Convert.ToInt32(valuesList[(int)_ID.ID_FIRE_DEF_MAX] as string);
            _param.m_FireDefMin = Convert.ToInt32(valuesList[(int)_ID.ID_FIRE_DEF_MIN] as string);
            _param.m_HpMax = Convert.ToInt32(valuesList[(int)_ID.ID_HP_MAX] as string);
            _param.m_HpMin = Convert.ToInt32(valuesList[(int)_ID.ID_HP_MIN] as string);
            _param.m_IceDefMax = Convert.ToInt32(valuesList[(int)_ID.ID_ICE_DEF_MAX] as string);
            _param.m_IceDefMin = Convert.ToInt32(valuesList[(int)_ID.ID_ICE_DEF_MIN] as string);
            _param.m_PhyDefMax = Convert.ToInt32(valuesList[(int)_ID.ID_PHY_DEF_MAX] as string);
            _param.m_PhyDefMin = Convert.ToInt32(valuesList[(int)_ID.ID_PHY_DEF_MIN] as string);
            _param.m_Point = Convert.ToInt32(valuesList[(int)_ID.ID_POINT] as string);
            _param.m_PosionDefMax = Convert.ToInt32(valuesList[(int)_ID.ID_POSION_DEF_MAX] as string);
            _param.m_PosionDefMin = Convert.ToInt32(valuesList[(int)_ID.ID_POSION_DEF_MIN] as string);
            _param.m_PowerMax = Convert.ToInt32(valuesList[(int)_ID.ID_POWER_MAX] as string);
            _param.m_PowerMin = Convert.ToInt32(valuesList[(int)_ID.ID_POWER_MIN] as string);
            // Comes from the first column; nkey is passed in separately and is never checked
            // against it.
            _param.m_ReputationLv = Convert.ToInt32(valuesList[(int)_ID.ID_REPUTATION_LV] as string);
            _param.m_SoldierMax = Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_MAX] as string);
            _param.m_SoldierMin = Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_MIN] as string);
            _param.m_SpMax = Convert.ToInt32(valuesList[(int)_ID.ID_SP_MAX] as string);
            _param.m_SpMin = Convert.ToInt32(valuesList[(int)_ID.ID_SP_MIN] as string);
            _param.m_ThunderDefMax = Convert.ToInt32(valuesList[(int)_ID.ID_THUNDER_DEF_MAX] as string);
            _param.m_ThunderDefMin = Convert.ToInt32(valuesList[(int)_ID.ID_THUNDER_DEF_MIN] as string);
            // On a repeated key the key is logged, and then Add throws ArgumentException, halting
            // the load.
            if (_object.ContainsKey(nkey))
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, _param);
        }
    }
}
