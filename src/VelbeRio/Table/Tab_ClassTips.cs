/*
 * Holds one class tip row with an integer ID, a name value and an icon value. LoadTable passes the
 * file path and SerializableTable to TableManager.ReaderPList. SerializableTable needs at least
 * four cells, parses columns 0, 2 and 3 as integers and adds the row under the given key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_ClassTips
{
	//实际文件地址
	private const string TAB_FILE_DATA = "Table/client/UI/ClassTips.txt"; 
	public static string GetInstanceFile() 
	{
		return TAB_FILE_DATA; 
	} 


	private int m_ID; 
	private int m_Icon; 
	private int m_Name; 

	public int ID
	{
		get {
			return m_ID;
		}
	}

	public int Icon
	{
		get {
			return m_Icon;
		}
	}

	public int Name
	{
		get {
			return m_Name;
		}
	}

	/// <summary>
	/// Column 1 is skipped; MAX_RECORD equals 4, one past ID_ICON = 3.
	/// </summary>
	private enum _ID:int
	{
		INVLAID_INDEX = -1, 
		ID_ID						=  0,
		ID_NAME						=  2,
		ID_ICON						=  3,

		MAX_RECORD,
	}
	
	/// <summary>
	/// Never returns false: it returns true or throws the TableException.ErrorReader exception.
	/// </summary>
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
		Tab_ClassTips table 	= new Tab_ClassTips();
		// A non-string cell parses to 0, and non-numeric text throws FormatException.
		table.m_ID 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ID] as string);
		table.m_Icon 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ICON] as string);
		table.m_Name 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_NAME] as string);
		// A repeated key is logged, then Dictionary.Add throws ArgumentException.
		if(_object.ContainsKey(nkey)){
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, table);
	}
	
}
}
