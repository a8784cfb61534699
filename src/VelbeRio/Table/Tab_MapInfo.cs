/*
 * Holds one map-info row, an integer ID and a name string, and loads every row of its table into a
 * caller's dictionary through TableManager.ReaderPList, with SerializableTable as the row
 * converter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_MapInfo
	{
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_ID = 0,	//编号 
			ID_MAPINFONAME = 2,	//地图名字 
			MAX_RECORD =3
		}; 

		private const string TAB_FILE_DATA = "Table/public/map/MapInfo.txt"; 

		private int m_ID = 0; 
		private string m_MapInfoName= null; 
		public Tab_MapInfo()
		{
		}

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public int ID
		{
			get { return m_ID; }
		}
		public string MapInfoName
		{
			get { return m_MapInfoName; }
		}

		public static bool LoadTable (Dictionary<int, object> _tab)
		{
			if (!TableManager.ReaderPList(GetInstanceFile() , new SerializableTable(SerializableTable), _tab)) {
				throw TableException.ErrorReader ("Load File{0} Fail!!!" , GetInstanceFile()) ;
			}
			return true ;
		}
		
		//转换成对应的DataStruct 
		public static void SerializableTable (ArrayList valuesList, int nkey , Dictionary<int, object> _object)
		{
			// Rows with fewer than 3 cells throw; column 1 is never read.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_MapInfo insData = new Tab_MapInfo();
			insData.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			// The name is kept as the raw cell text, and is null if the cell is not a string.
			insData.m_MapInfoName = (valuesList[(int)_ID.ID_MAPINFONAME] as string);
			// Duplicate keys are logged, then Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey , insData);

		}	
	}
}
