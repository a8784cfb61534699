/*
 * Reads rows of a shop-item table into read-only Tab_ShopItem records and stores them under
 * integer keys in a dictionary the caller owns. LoadTable passes SerializableTable as a delegate
 * to TableManager.ReaderPList and turns a false result into a TableException. SerializableTable
 * requires at least 7 cells per row. It parses an integer ID, an integer item type, and four float
 * quantity and price values from fixed columns.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_ShopItem
    {
        private const string TAB_FILE_DATA = "Table/public/iap/ShopItem.txt";

        private float m_FixSellNum;
        private float m_FixSellPrice;
        private int m_ID;
        private int m_ItemType;
        private float m_SellNum;
        private float m_SellPrice;

        public Tab_ShopItem()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public float FixSellNum
        {
            get
            {
                return m_FixSellNum;
            }
        }

        public float FixSellPrice
        {
            get
            {
                return m_FixSellPrice;
            }
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public int ItemType
        {
            get
            {
                return m_ItemType;
            }
        }

        public float SellNum
        {
            get
            {
                return m_SellNum;
            }
        }

        public float SellPrice
        {
            get
            {
                return m_SellPrice;
            }
        }

        /// <summary>
        /// Either returns true or throws; false never reaches the caller.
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
            // Rows with fewer than 7 cells throw. Column 1 is skipped, and cells past column 6 are
            // ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            var instance = new Tab_ShopItem();
            // The four float columns use Convert.ToSingle with the invariant culture, so the locale
            // does not change how "1.5" parses.
            instance.m_FixSellNum = Convert.ToSingle(valuesList[(int)_ID.ID_FIXSELLNUM] as string, CultureInfo.InvariantCulture);
            instance.m_FixSellPrice = Convert.ToSingle(valuesList[(int)_ID.ID_FIXSELLPRICE] as string, CultureInfo.InvariantCulture);
            // A null cell gives 0 here, as it does in the float columns. Empty or malformed text
            // throws FormatException, and no record is added.
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            instance.m_ItemType = Convert.ToInt32(valuesList[(int)_ID.ID_ITEMTYPE] as string);
            instance.m_SellNum = Convert.ToSingle(valuesList[(int)_ID.ID_SELLNUM] as string, CultureInfo.InvariantCulture);
            instance.m_SellPrice = Convert.ToSingle(valuesList[(int)_ID.ID_SELLPRICE] as string, CultureInfo.InvariantCulture);
            // The dictionary key is nkey, not m_ID. A repeated key is logged, and then
            // Dictionary.Add throws ArgumentException.
            if (_object.ContainsKey(nkey))
            {
                UnityEngine.Debug.Log(nkey);
            }

            _object.Add(nkey, instance);
        }

        /// <summary>
        /// Cell indexes used by SerializableTable. MAX_RECORD, at 7, is one past the highest index,
        /// which is ID_FIXSELLPRICE at 6.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_ITEMTYPE = 2,
            ID_SELLNUM = 3,
            ID_FIXSELLNUM = 4,
            ID_SELLPRICE = 5,
            ID_FIXSELLPRICE = 6,
            MAX_RECORD = 7,
        }
    }
}
