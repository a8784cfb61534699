/*
 * Builds read-only Tab_Shop records from rows of a shop table and stores them under integer keys
 * in a dictionary the caller supplies. LoadTable wraps SerializableTable in a delegate, passes it
 * to TableManager.ReaderPList, and throws a TableException when that call returns false.
 * SerializableTable checks the row length, parses each cell at the index fixed by the private _ID
 * enum, and adds the record. The item and offer-parameter columns are gathered into fixed-size
 * arrays that are read through bounds-checked getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_Shop
    {
        private const string TAB_FILE_DATA = "Table/public/iap/Shop.txt";

        private float m_BuyCd;
        private int m_Class;
        private int m_Desc;
        private int m_Hot;
        private int m_ID;
        private int m_Icon;
        /// <summary>
        /// Slots 0 to 3 hold columns 12 to 15, in that order.
        /// </summary>
        private int[] m_Item = new int[4];
        private int m_Name;
        private int m_Off;
        /// <summary>
        /// Slots 0 and 1 hold the raw text of columns 9 and 10. A slot is null when its cell was
        /// not a string.
        /// </summary>
        private string[] m_OffPar = new string[2];
        private int m_Order;
        private int m_Valid;

        public Tab_Shop()
        {
        }

        public static string GetInstanceFile()
        {
            return TAB_FILE_DATA;
        }

        public float BuyCd
        {
            get
            {
                return m_BuyCd;
            }
        }

        public int Class
        {
            get
            {
                return m_Class;
            }
        }

        public int Desc
        {
            get
            {
                return m_Desc;
            }
        }

        public int Hot
        {
            get
            {
                return m_Hot;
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

        /// <summary>
        /// Returns the item in slot idx, so GetItembyIndex(2) yields the value from column 14. Any
        /// idx outside 0 to 3, such as 4 or -1, returns -1 instead of throwing.
        /// </summary>
        public int GetItembyIndex(int idx)
        {
            if (idx >= 0 && idx < 4)
            {
                return m_Item[idx];
            }
            return -1;
        }

        /// <summary>
        /// Fixed at the length of m_Item, so a loop from 0 to GetItemCount() - 1 stays inside the
        /// range that GetItembyIndex accepts.
        /// </summary>
        public int GetItemCount()
        {
            return 4;
        }

        public int Name
        {
            get
            {
                return m_Name;
            }
        }

        public int Off
        {
            get
            {
                return m_Off;
            }
        }

        /// <summary>
        /// An out-of-range idx returns string.Empty. An in-range slot can still return null when
        /// its cell was not a string.
        /// </summary>
        public string GetOffParbyIndex(int idx)
        {
            if (idx >= 0 && idx < 2)
            {
                return m_OffPar[idx];
            }
            return string.Empty;
        }

        public int GetOffParCount()
        {
            return 2;
        }

        public int Order
        {
            get
            {
                return m_Order;
            }
        }

        public int Valid
        {
            get
            {
                return m_Valid;
            }
        }

        /// <summary>
        /// Either returns true or throws, because a false result from the reader becomes an
        /// exception, so callers need not test the result.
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
            // Rejects only rows with fewer than 17 cells. Longer rows pass, and column 1 is never
            // read.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            var instance = new Tab_Shop();
            // Convert.ToSingle parses with the invariant culture, so the file's decimal separator
            // is read the same on every locale.
            instance.m_BuyCd = Convert.ToSingle(valuesList[(int)_ID.ID_BUYCD] as string, CultureInfo.InvariantCulture);
            // Convert.ToInt32 gives 0 for a null cell, such as a non-string value that became null
            // through as. An empty or non-numeric string throws FormatException before the record
            // is added.
            instance.m_Class = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS] as string);
            instance.m_Desc = Convert.ToInt32(valuesList[(int)_ID.ID_DESC] as string);
            instance.m_Hot = Convert.ToInt32(valuesList[(int)_ID.ID_HOT] as string);
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            instance.m_Icon = Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
            instance.m_Item[0] = Convert.ToInt32(valuesList[(int)_ID.ID_ITEM_1] as string);
            instance.m_Item[1] = Convert.ToInt32(valuesList[(int)_ID.ID_ITEM_2] as string);
            instance.m_Item[2] = Convert.ToInt32(valuesList[(int)_ID.ID_ITEM_3] as string);
            instance.m_Item[3] = Convert.ToInt32(valuesList[(int)_ID.ID_ITEM_4] as string);
            instance.m_Name = Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);
            instance.m_Off = Convert.ToInt32(valuesList[(int)_ID.ID_OFF] as string);
            instance.m_OffPar[0] = valuesList[(int)_ID.ID_OFFPAR_1] as string;
            instance.m_OffPar[1] = valuesList[(int)_ID.ID_OFFPAR_2] as string;
            instance.m_Order = Convert.ToInt32(valuesList[(int)_ID.ID_ORDER] as string);
            instance.m_Valid = Convert.ToInt32(valuesList[(int)_ID.ID_VALID] as string);
            // The key is the nkey the caller passes in, not the parsed ID column, so the two can
            // differ. A repeated key is logged, and then Dictionary.Add throws ArgumentException
            // and stops the load.
            if (_object.ContainsKey(nkey))
            {
                UnityEngine.Debug.Log(nkey);
            }

            _object.Add(nkey, instance);
        }

        /// <summary>
        /// Each member is a zero-based cell index into the row. MAX_RECORD is one past the highest
        /// index used, and index 1 is skipped.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_VALID = 2,
            ID_DESC = 3,
            ID_NAME = 4,
            ID_CLASS = 5,
            ID_ORDER = 6,
            ID_HOT = 7,
            ID_OFF = 8,
            ID_OFFPAR_1 = 9,
            ID_OFFPAR_2 = 10,
            ID_ICON = 11,
            ID_ITEM_1 = 12,
            ID_ITEM_2 = 13,
            ID_ITEM_3 = 14,
            ID_ITEM_4 = 15,
            ID_BUYCD = 16,
            MAX_RECORD = 17,
        }
    }
}
