/*
 * Holds one row of the city level-up message table as read-only integers, including two model IDs
 * and two string IDs kept in small arrays. LoadTable passes the file path and SerializableTable to
 * TableManager.ReaderPList with the caller's dictionary. SerializableTable requires at least ten
 * cells, parses each mapped column with Convert.ToInt32 and adds the row under the key it is
 * given, which is separate from the Index value read from column 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_CityLvUpMessage
{
	//实际文件地址
	private const string TAB_FILE_DATA = "Table/public/new_content/CityLvUp_Message.txt"; 
	public static string GetInstanceFile() 
	{
		return TAB_FILE_DATA; 
	} 


	private int m_CityOrLord; 
	private int m_Index; 
	private int m_Level; 
	/// <summary>
	/// Both arrays have length 2, and that length is repeated in their getters, Count methods and
	/// parsing lines. m_String holds integers parsed from the cells, not text.
	/// </summary>
	private int[] m_Model = new int[2]; 
	private int[] m_String = new int[2]; 
	private int m_UnlockFunction; 
	private int m_UnlockInfor; 

	public int CityOrLord
	{
		get {
			return m_CityOrLord;
		}
	}

	public int Index
	{
		get {
			return m_Index;
		}
	}

	public int Level
	{
		get {
			return m_Level;
		}
	}

	/// <summary>
	/// Slot 0 is column 7 and slot 1 is column 8; any other index returns -1.
	/// </summary>
	public int GetModelbyIndex(int idx)
	{
		if (idx >= 0 && idx < 2) {
			return m_Model[idx];
		}
		return -1;
	}
	public int GetModelCount()
	{
		return 2;
	}

	/// <summary>
	/// Slot 0 is column 5 and slot 1 is column 6; for example idx 2 returns -1.
	/// </summary>
	public int GetStringbyIndex(int idx)
	{
		if (idx >= 0 && idx < 2) {
			return m_String[idx];
		}
		return -1;
	}
	public int GetStringCount()
	{
		return 2;
	}

	public int UnlockFunction
	{
		get {
			return m_UnlockFunction;
		}
	}

	public int UnlockInfor
	{
		get {
			return m_UnlockInfor;
		}
	}

	/// <summary>
	/// Column 0 feeds Index, column 1 is never read, and MAX_RECORD equals 10, one past
	/// ID_UNLOCK_FUNCTION = 9.
	/// </summary>
	private enum _ID:int
	{
		INVLAID_INDEX = -1, 
		ID_INDEX						=  0,
		ID_LEVEL						=  2,
		ID_CITYORLORD						=  3,
		ID_UNLOCK_INFOR						=  4,
		ID_STRING_1						=  5,
		ID_STRING_2						=  6,
		ID_MODEL_1						=  7,
		ID_MODEL_2						=  8,
		ID_UNLOCK_FUNCTION						=  9,

		MAX_RECORD,
	}
	
	/// <summary>
	/// Returns true when the read succeeds, and throws otherwise.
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
		// A row shorter than ten cells throws before any parsing, so no partial row is stored.
		if((int)_ID.MAX_RECORD > valuesList.Count){
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
		}
		Tab_CityLvUpMessage table 	= new Tab_CityLvUpMessage();
		// Each column parses with Convert.ToInt32: a non-string cell gives 0, and non-numeric text
		// throws FormatException.
		table.m_CityOrLord 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_CITYORLORD] as string);
		table.m_Index 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_INDEX] as string);
		table.m_Level 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_LEVEL] as string);
				table.m_Model[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MODEL_1] as string);
				table.m_Model[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MODEL_2] as string);
				table.m_String[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_STRING_1] as string);
				table.m_String[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_STRING_2] as string);
		table.m_UnlockFunction 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_UNLOCK_FUNCTION] as string);
		table.m_UnlockInfor 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_UNLOCK_INFOR] as string);
		// A repeated key is logged, and Dictionary.Add then throws ArgumentException.
		if(_object.ContainsKey(nkey)){
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, table);
	}
	
}
}
