/*
 * Reads the dwarf hero base-data table into Tab_BaseDwarfHero records, one per row. Each record
 * holds a reputation level, a display-name value, points, and Min/Max pairs for soldiers, sp,
 * power, hp and six defense kinds. LoadTable gives TableManager.ReaderPList the path, the target
 * dictionary and SerializableTable, and throws a TableException if the call returns false.
 * SerializableTable checks for at least 24 columns, converts every cell it reads with
 * Convert.ToInt32 and adds the record under the key it was given. Fields are private and have
 * getters only, so a record is fixed once it is filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


///*********************************
///***矮人英雄初始化基础数据/Base_Dwarf_Hero.txt			
///*********************************
namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_BaseDwarfHero
    {
        /// <summary>
        /// Path among the client hero tables; GetInstanceFile returns it for loading and for error
        /// text.
        /// </summary>
        private const string TAB_FILE_DATA = "Table/client/hero/Base_Dwarf_Hero.txt";
        /// <summary>
        /// Range values come in Min/Max pairs read from adjacent columns. The loader never compares
        /// the two, so any ordering between them comes from the data file alone.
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
        /// Column positions: ReputationLv at 0, DisplayName at 2 (column 1 is never read) and Point
        /// at 3. Min/Max pairs fill columns 4 to 23 in this order: soldier, sp, power, hp, phy,
        /// arcane, fire, posion, thunder, ice. For example, HP min is column 10 and HP max is
        /// column 11; MAX_RECORD, 24, is the minimum row width.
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
        /// Leaves every field at 0. Only SerializableTable assigns them, since the class has no
        /// setters.
        /// </summary>
        public Tab_BaseDwarfHero()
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
        /// An int read from column 2, not text.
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
        /// Read from column 3. Apart from ReputationLv and DisplayName, it is the only value
        /// without a Min/Max partner.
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
        /// Returns true only on success; any failure of ReaderPList comes out as a thrown
        /// TableException, never as a false return.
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
        /// Builds one fresh record per call from a row's cells in valuesList. The record is stored
        /// in _object under nkey.
        /// </summary>
        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {

            // A row with fewer than 24 cells throws before anything is added; extra cells are
            // ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
            }
            Tab_BaseDwarfHero _param = new Tab_BaseDwarfHero();
            
            // Assignments follow field order, not column order; each one reads the column its _ID
            // constant names, e.g. ArcaneDefMax from column 15. A null (non-string) cell converts
            // to 0, and non-numeric text throws FormatException.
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
            // Taken from column 0. The key nkey arrives separately from the caller and is not
            // compared with this value.
            _param.m_ReputationLv = Convert.ToInt32(valuesList[(int)_ID.ID_REPUTATION_LV] as string);
            _param.m_SoldierMax = Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_MAX] as string);
            _param.m_SoldierMin = Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_MIN] as string);
            _param.m_SpMax = Convert.ToInt32(valuesList[(int)_ID.ID_SP_MAX] as string);
            _param.m_SpMin = Convert.ToInt32(valuesList[(int)_ID.ID_SP_MIN] as string);
            _param.m_ThunderDefMax = Convert.ToInt32(valuesList[(int)_ID.ID_THUNDER_DEF_MAX] as string);
            _param.m_ThunderDefMin = Convert.ToInt32(valuesList[(int)_ID.ID_THUNDER_DEF_MIN] as string);
            // A duplicate key is logged, and then Add throws ArgumentException, which ends the
            // load.
            if (_object.ContainsKey(nkey))
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, _param);
        }
    }
}
