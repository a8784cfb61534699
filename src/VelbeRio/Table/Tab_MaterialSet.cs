/*
 * Holds one material-set row, an integer ID from column 0 and a material string from column 2. It
 * loads its client weather table into a caller's dictionary through TableManager.ReaderPList, with
 * SerializableTable converting each row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_MaterialSet
	{
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_MATERIALSETID = 0,	//编号 
			ID_MATERIAL = 2,	//材质 
			MAX_RECORD =3
		}; 

		private const string TAB_FILE_DATA = "Table/client/weather/MaterialSet.txt"; 

		private string m_Material= null; 
		private int m_MaterialSetID = 0; 
		public Tab_MaterialSet()
		{
		}

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public string Material
		{
			get { return m_Material; }
		}
		public int MaterialSetID
		{
			get { return m_MaterialSetID; }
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
			// A row needs at least 3 cells; column 1 is not read.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_MaterialSet insData = new Tab_MaterialSet();
			// Material keeps the raw cell text; a non-string cell leaves it null.
			insData.m_Material = (valuesList[(int)_ID.ID_MATERIAL] as string);
			insData.m_MaterialSetID = System.Convert.ToInt32(valuesList[(int)_ID.ID_MATERIALSETID] as string);
			// On a repeated key the key is logged, and Add then throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey , insData);

		}	
	}
}
