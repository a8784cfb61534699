/*
 * Holds one mission-manager row, an integer ID and a name string. It loads its client map table
 * into a caller's dictionary through TableManager.ReaderPList, with SerializableTable converting
 * each row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_MissionManager
	{
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_ID = 0,	//编号 
			ID_MISSIONMANAGERNAME = 2,	//MissionManager名字 
			MAX_RECORD =3
		}; 

		private const string TAB_FILE_DATA = "Table/client/map/MissionManager.txt"; 

		private int m_ID = 0; 
		private string m_MissionManagerName= null; 
		public Tab_MissionManager()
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
		public string MissionManagerName
		{
			get { return m_MissionManagerName; }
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
			// At least 3 cells are required; column 1 is never read.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_MissionManager insData = new Tab_MissionManager();
			insData.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			// Kept as raw text, and null when the cell is not a string.
			insData.m_MissionManagerName = (valuesList[(int)_ID.ID_MISSIONMANAGERNAME] as string);
			// Duplicates are logged before Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			// Keyed by the caller's nkey, not by m_ID.
			_object.Add(nkey , insData);

		}	
	}
}
