/*
 * Turns rows of a text table into read-only Tab_SensitiveWord records and stores them under
 * integer keys in a dictionary the caller supplies. LoadTable wraps SerializableTable in a
 * delegate and passes it, with that dictionary, to TableManager.ReaderPList. It throws a
 * TableException if the reader reports failure. SerializableTable takes one row as an ArrayList of
 * cells and reads column 0 as the ID and column 2 as the word text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_SensitiveWord
    {
        private const string TAB_FILE_DATA = "Table/public/Filter/SensitiveWord.txt";

        private int m_ID;
        private string m_World;

        public Tab_SensitiveWord()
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

        public string World
        {
            get
            {
                return m_World;
            }
        }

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
            // Only rows with fewer than 3 cells are rejected. Column 1 is never read, and extra
            // trailing cells pass.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
            }
            var instance = new Tab_SensitiveWord();
            instance.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            instance.m_World = valuesList[(int)_ID.ID_WORLD] as string;
            // A repeated key is logged first, and then Dictionary.Add throws ArgumentException, so
            // the load stops rather than overwriting the earlier record.
            if (_object.ContainsKey(nkey))
            {
                UnityEngine.Debug.Log(nkey);
            }

            _object.Add(nkey, instance);
        }

        private enum _ID
        {
            INVLAID_INDEX = -1,
            ID_ID = 0,
            ID_WORLD = 2,
            MAX_RECORD = 3,
        }
    }
}
