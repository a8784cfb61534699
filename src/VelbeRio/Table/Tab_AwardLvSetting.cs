/*
 * Loads the award level settings table into Tab_AwardLvSetting records, each holding an ID and ten
 * level values in a fixed array. LoadTable hands the path, the target dictionary and
 * SerializableTable to TableManager.ReaderPList, and throws a TableException when that call
 * returns false. SerializableTable requires at least twelve columns. It reads column 0 as the ID
 * and columns 2 to 11 into array slots 0 to 9, then adds the record under the key it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


///*********************************
///***奖励等级设定/AwardLvSetting.txt			
///*********************************
namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_AwardLvSetting
    {
        private const string TAB_FILE_DATA = "Table/public/map/AwardLvSetting.txt";
        private int m_ID;
        /// <summary>
        /// Always has ten slots; GetLvCount and the bounds check in GetLvbyIndex hard-code the same
        /// size.
        /// </summary>
        private int[] m_Lv = new int[10];
        
        /// <summary>
        /// Column indexes. ID_LV1 starts at 2, so column 1 is never read, and MAX_RECORD is 12.
        /// </summary>
        private enum _ID
        {	//【本表字段的最大数量】
            INVLAID_INDEX = -1,
            ID_ID = 0, //0
            ID_LV1 = 2, //2
            ID_LV2, //3
            ID_LV3, //4
            ID_LV4, //5
            ID_LV5, //6
            ID_LV6, //7
            ID_LV7, //8
            ID_LV8, //9
            ID_LV9, //10
            ID_LV10, //11
            MAX_RECORD, //12
        }

        public Tab_AwardLvSetting()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int GetLvbyIndex(int idx)
        {
            // An index outside 0 to 9 returns -1 instead of throwing. For example, idx 10 gives
            // -1, while idx 0 gives the value read from column 2.
            if (idx >= 0 && idx < 10)
            {
                return m_Lv[idx];
            }
            return -1;
        }

        public int GetLvCount()
        {
            return 10;
        }

        public static bool LoadTable(Dictionary<int, object> _tab)
        {
            if (TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
            {
                throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
            }
            return true;
        }

        public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
        {

            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
            }
            Tab_AwardLvSetting _param = new Tab_AwardLvSetting();
            
            _param.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            // Convert.ToInt32 turns a null (non-string) cell into 0. It throws FormatException or
            // OverflowException for text that is not a 32-bit integer.
            _param.m_Lv[0] = Convert.ToInt32(valuesList[(int)_ID.ID_LV1] as string);
            _param.m_Lv[1] = Convert.ToInt32(valuesList[(int)_ID.ID_LV2] as string);
            _param.m_Lv[2] = Convert.ToInt32(valuesList[(int)_ID.ID_LV3] as string);
            _param.m_Lv[3] = Convert.ToInt32(valuesList[(int)_ID.ID_LV4] as string);
            _param.m_Lv[4] = Convert.ToInt32(valuesList[(int)_ID.ID_LV5] as string);
            _param.m_Lv[5] = Convert.ToInt32(valuesList[(int)_ID.ID_LV6] as string);
            _param.m_Lv[6] = Convert.ToInt32(valuesList[(int)_ID.ID_LV7] as string);
            _param.m_Lv[7] = Convert.ToInt32(valuesList[(int)_ID.ID_LV8] as string);
            _param.m_Lv[8] = Convert.ToInt32(valuesList[(int)_ID.ID_LV9] as string);
            _param.m_Lv[9] = Convert.ToInt32(valuesList[(int)_ID.ID_LV10] as string);
            // A repeated key is logged, and then Add throws ArgumentException.
            if (_object.ContainsKey(nkey))
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, _param);
        }
    }
}
