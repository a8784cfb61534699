/*
 * Turns rows of the arena reward table into read-only Tab_Arena records and stores them in a
 * dictionary the caller supplies. LoadTable passes the table path, that dictionary and
 * SerializableTable to TableManager.ReaderPList, and throws a TableException if the call returns
 * false. SerializableTable requires at least seven columns, converts the numeric cells with
 * Convert.ToInt32, keeps PackageID as a string and adds the record under the key it receives. The
 * class has no setters, so a record's values stay fixed once SerializableTable fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


///*********************************
///***竞技场奖励表/Arena.txt			
///*********************************
namespace VelbeRio.Table
{
    [Serializable]
    public class Tab_Arena
    {
        /// <summary>
        /// Relative path of the data file; GetInstanceFile returns it both for loading and for
        /// error messages.
        /// </summary>
        private const string TAB_FILE_DATA = "Table/public/arena/Arena.txt";
        private int m_ID;
        private int m_PackageDescription;
        private string m_PackageID;
        private int m_PackageName;
        private int m_RankingLowerLimit;
        private int m_RankingUpperLimit;
        /// <summary>
        /// Column positions within a row. Numbering jumps from 0 to 2, so column 1 is never read,
        /// and MAX_RECORD (7) is the fewest columns a row may have.
        /// </summary>
        private enum _ID
        {	//【本表字段的最大数量】
            INVLAID_INDEX = -1,
            ID_ID, //0
            ID_RANKINGLOWERLIMIT = 2, //2
            ID_RANKINGUPPERLIMIT, //3
            ID_PACKAGENAME, //4
            ID_PACKAGEDESCRIPTION, //5
            ID_PACKAGEID, //6
            MAX_RECORD, //7
        }

        public Tab_Arena()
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

        public int PackageDescription
        {
            get
            {
                return m_PackageDescription;
            }
        }

        public string PackageID
        {
            get
            {
                return m_PackageID;
            }
        }

        public int PackageName
        {
            get
            {
                return m_PackageName;
            }
        }

        public int RankingLowerLimit
        {
            get
            {
                return m_RankingLowerLimit;
            }
        }

        public int RankingUpperLimit
        {
            get
            {
                return m_RankingUpperLimit;
            }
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

            // A row with fewer than seven cells throws before any field is set; a longer row
            // passes and its extra cells are ignored.
            if ((int)_ID.MAX_RECORD > valuesList.Count)
            {
                throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
            }
            Tab_Arena _param = new Tab_Arena();
            
            _param.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
            _param.m_PackageDescription = Convert.ToInt32(valuesList[(int)_ID.ID_PACKAGEDESCRIPTION] as string);
            // Kept as the raw cell text with no conversion; a cell that is not a string leaves
            // this null.
            _param.m_PackageID = valuesList[(int)_ID.ID_PACKAGEID] as string;
            _param.m_PackageName = Convert.ToInt32(valuesList[(int)_ID.ID_PACKAGENAME] as string);
            _param.m_RankingLowerLimit = Convert.ToInt32(valuesList[(int)_ID.ID_RANKINGLOWERLIMIT] as string);
            _param.m_RankingUpperLimit = Convert.ToInt32(valuesList[(int)_ID.ID_RANKINGUPPERLIMIT] as string);
            // A duplicate key is only logged here; the Add that follows then throws
            // ArgumentException, so a repeated key still stops the load.
            if (_object.ContainsKey(nkey))
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, _param);
        }
    }
}
