/*
 * Holds one camera effect row: an integer ID and a camera path string, both read only. LoadTable
 * passes the file path and SerializableTable to TableManager.ReaderPList. SerializableTable
 * requires at least three cells, stores column 2 as the path and column 0 as the ID, and adds the
 * row under the given key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_CameraEffect
{
	//实际文件地址
	private const string TAB_FILE_DATA = "Table/client/skill/CameraEffect.txt"; 
	public static string GetInstanceFile() 
	{
		return TAB_FILE_DATA; 
	} 


	private string m_CameraPath; 
	private int m_ID; 

	public string CameraPath
	{
		get {
			return m_CameraPath;
		}
	}

	public int ID
	{
		get {
			return m_ID;
		}
	}

	/// <summary>
	/// Column 1 has no member and is skipped; MAX_RECORD equals 3, one past ID_CAMERAPATH = 2.
	/// </summary>
	private enum _ID:int
	{
		INVLAID_INDEX = -1, 
		ID_ID						=  0,
		ID_CAMERAPATH						=  2,

		MAX_RECORD,
	}
	
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!",GetInstanceFile());
		}
		return true;
	}
	
	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		if((int)_ID.MAX_RECORD > valuesList.Count){
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
		}
		Tab_CameraEffect table 	= new Tab_CameraEffect();
		// The path is stored as given, with no parsing; a cell that is not a string gives a null
		// path.
		table.m_CameraPath 		= valuesList[(int)_ID.ID_CAMERAPATH] as string;
		// A null ID cell parses to 0, and non-numeric text throws FormatException.
		table.m_ID 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ID] as string);
		// A repeated key is logged, and the Add that follows then throws ArgumentException.
		if(_object.ContainsKey(nkey)){
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, table);
	}
	
}
}
