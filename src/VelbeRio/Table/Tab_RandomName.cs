/*
 * Turns each row of the random name table into a Tab_RandomName holding an ID and four strings:
 * prefix, postfix, PrefixGAT and PostfixGAT. LoadTable gives the file path and SerializableTable
 * to TableManager.ReaderPList along with the caller's dictionary. SerializableTable fills one
 * instance from one value list and adds it under the supplied key.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_RandomName
    {
        private const string TAB_FILE_DATA = "Table/client/RandomName.txt";

        /// <summary>
        /// Prefix and postfix sit in columns 2 and 3, and the GAT pair sits in columns 4 and 5.
        /// Column 1 is skipped, and MAX_RECORD is 6.
        /// </summary>
        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_PREFIX = 2,
            ID_POSTFIX,
            ID_PREFIX_GAT,
            ID_POSTFIX_GAT,


            MAX_RECORD,
        }
        #region Field Def
        private int m_ID;
        private string m_Postfix;
        private string m_PostfixGAT;
        private string m_Prefix;
        private string m_PrefixGAT;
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
        public int ID
        {
            get
            {
                return m_ID;
            }
        }
        public string Postfix
        {
            get
            {
                return m_Postfix;
            }
        }
        public string PostfixGAT
        {
            get
            {
                return m_PostfixGAT;
            }
        }
        public string Prefix
        {
            get
            {
                return m_Prefix;
            }
        }
        public string PrefixGAT
        {
            get
            {
                return m_PrefixGAT;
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
            // A row with fewer than 6 values throws; longer rows are accepted and their extra
            // values ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);

            Tab_RandomName _insTable = new Tab_RandomName();

            // Only the ID is parsed: non-numeric text throws FormatException, and a null from as
            // becomes 0.
            _insTable.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);

            // The name parts are stored unparsed, so a cell that isn't a string becomes null, and
            // its getter returns null.
            _insTable.m_Postfix = valuesList[(int)_ID.ID_POSTFIX] as string;
            _insTable.m_PostfixGAT = valuesList[(int)_ID.ID_POSTFIX_GAT] as string;
            _insTable.m_Prefix = valuesList[(int)_ID.ID_PREFIX] as string;
            _insTable.m_PrefixGAT = valuesList[(int)_ID.ID_PREFIX_GAT] as string;
            // A repeated key is logged; Add then throws ArgumentException, and the first entry
            // stays.
            if (_object.ContainsKey(nkey))
                Debug.Log(nkey.ToString());
            _object.Add(nkey, _insTable);
        }
        #endregion
    }
}
