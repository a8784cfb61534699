/*
 * Turns rows of the point-to-level table file into Tab_PointToLevel objects, each holding an ID
 * and a hero level. LoadTable passes the file path and SerializableTable to
 * TableManager.ReaderPList along with the caller's dictionary. SerializableTable builds one object
 * from one value list and stores it under the key it is given.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_PointToLevel
    {
        private const string TAB_FILE_DATA = "Table/public/equipment/PointToLevel.txt";

        /// <summary>
        /// Column positions in a row. Index 1 is never read, and MAX_RECORD follows ID_HEROLEVEL,
        /// so it is 3, the fewest values a row may have.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_HEROLEVEL = 2,


            MAX_RECORD,
        }
        #region Field Def
        private int m_HeroLevel;
        private int m_ID;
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
        public int HeroLevel
        {
            get
            {
                return m_HeroLevel;
            }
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
            // A shorter row throws before any parsing; a longer row passes and its extra values
            // are ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);

            Tab_PointToLevel _insTable = new Tab_PointToLevel();

            // Convert.ToInt32 gives 0 when the cell isn't a string, because as yields null, and it
            // throws FormatException on non-numeric text.
            _insTable.m_HeroLevel = Convert.ToInt32(valuesList[(int)_ID.ID_HEROLEVEL] as string);
            _insTable.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);

            // A repeated key is only logged here; Add then throws ArgumentException, and the first
            // entry under that key is kept.
            if (_object.ContainsKey(nkey))
                Debug.Log(nkey.ToString());
            _object.Add(nkey, _insTable);
        }
        #endregion
    }
}
