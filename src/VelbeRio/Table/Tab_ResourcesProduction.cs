/*
 * Holds one row of the resource production table: a ProductionPower value and fourteen resource
 * amounts, read-only after loading. LoadTable hands the file path and the SerializableTable parser
 * to TableManager.ReaderPList to fill the caller's dictionary. It throws a TableException if that
 * read reports failure. Each row must supply at least 16 string values, which SerializableTable
 * converts to integers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_ResourcesProduction
	{
		private const string TAB_FILE_DATA = "Table/public/resource/ResourcesProduction.txt";

		/// <summary>
		/// ProductionPower sits in column 0 and the resources in columns 2 to 15. Column 1 is not
		/// read by the parser.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_PRODUCTIONPOWER = 0,
			ID_RESOURCES_1 = 2,
			ID_RESOURCES_2 = 3,
			ID_RESOURCES_3 = 4,
			ID_RESOURCES_4 = 5,
			ID_RESOURCES_5 = 6,
			ID_RESOURCES_6 = 7,
			ID_RESOURCES_7 = 8,
			ID_RESOURCES_8 = 9,
			ID_RESOURCES_9 = 10,
			ID_RESOURCES_10 = 11,
			ID_RESOURCES_11 = 12,
			ID_RESOURCES_12 = 13,
			ID_RESOURCES_13 = 14,
			ID_RESOURCES_14 = 15,
			MAX_RECORD = 16
		}

		private int m_ProductionPower;
		/// <summary>
		/// The length of 14 must match the literal 14 in GetResourcesbyIndex and GetResourcesCount.
		/// It must also match the 16-value minimum, which is 14 plus columns 0 and 1.
		/// </summary>
		private int[] m_Resources = new int[14];

        public static string GetInstanceFile()
        {
            return Tab_ResourcesProduction.TAB_FILE_DATA;
        }

        
        public int ProductionPower
        {
            get
            {
                return this.m_ProductionPower;
            }
        }

        /// <summary>
        /// Returns -1 for indices outside 0 to 13. For example, idx 13 returns the amount parsed
        /// from column 15.
        /// </summary>
        public int GetResourcesbyIndex(int idx)
        {
            if (idx < 0 || idx >= 14)
            {
                return -1;
            }
            return this.m_Resources[idx];
        }

        public int GetResourcesCount()
        {
            return 14;
        }

        public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if (!TableManager.ReaderPList(Tab_ResourcesProduction.GetInstanceFile(), new SerializableTable(Tab_ResourcesProduction.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", new object[]
				{
					Tab_ResourcesProduction.GetInstanceFile()
				});
			}
			return true;
		}


		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			// Rows shorter than 16 values throw. Longer rows pass, and their extra columns are
			// ignored.
			if (16 > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[]
				{
					Tab_ResourcesProduction.GetInstanceFile(), 
					Tab_ResourcesProduction._ID.MAX_RECORD, 
					valuesList.Count
				});
			}
			Tab_ResourcesProduction tab_ResourcesProduction = new Tab_ResourcesProduction();
			// Convert.ToInt32 turns a null or non-string entry into 0. It throws on non-numeric or
			// out-of-range text, and that exception propagates out of this method.
			tab_ResourcesProduction.m_ProductionPower = Convert.ToInt32(valuesList[0] as string);
			// Resource slot i is read from column i + 2, so slot 0 is column 2 and slot 13 is
			// column 15.
			tab_ResourcesProduction.m_Resources[0] = Convert.ToInt32(valuesList[2] as string);
			tab_ResourcesProduction.m_Resources[1] = Convert.ToInt32(valuesList[3] as string);
			tab_ResourcesProduction.m_Resources[2] = Convert.ToInt32(valuesList[4] as string);
			tab_ResourcesProduction.m_Resources[3] = Convert.ToInt32(valuesList[5] as string);
			tab_ResourcesProduction.m_Resources[4] = Convert.ToInt32(valuesList[6] as string);
			tab_ResourcesProduction.m_Resources[5] = Convert.ToInt32(valuesList[7] as string);
			tab_ResourcesProduction.m_Resources[6] = Convert.ToInt32(valuesList[8] as string);
			tab_ResourcesProduction.m_Resources[7] = Convert.ToInt32(valuesList[9] as string);
			tab_ResourcesProduction.m_Resources[8] = Convert.ToInt32(valuesList[10] as string);
			tab_ResourcesProduction.m_Resources[9] = Convert.ToInt32(valuesList[11] as string);
			tab_ResourcesProduction.m_Resources[10] = Convert.ToInt32(valuesList[12] as string);
			tab_ResourcesProduction.m_Resources[11] = Convert.ToInt32(valuesList[13] as string);
			tab_ResourcesProduction.m_Resources[12] = Convert.ToInt32(valuesList[14] as string);
			tab_ResourcesProduction.m_Resources[13] = Convert.ToInt32(valuesList[15] as string);
			// A duplicate key is written to the Unity log, and then Dictionary.Add throws
			// ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, tab_ResourcesProduction);
		}
	}
}
