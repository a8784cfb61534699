/*
 * Maps an integer ID to a UI root path read from a client table. LoadTable passes
 * SerializableTable and a dictionary to TableManager.ReaderPList and throws if that call returns
 * false. SerializableTable builds one instance from a row's cells and adds it under nkey.
 */
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_UIRoot
{
	/// <summary>
	/// 表格code size。
	/// </summary>
	private enum _ID
	{
		/// <summary>
		/// Only columns 0 and 2 are read. Index 1 is skipped, and a row needs at least MAX_RECORD 3
		/// cells.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_UI_ROOT_PATH = 2,
		MAX_RECORD = 3,
	};

	/// <summary>
	/// Tab Data file define here~
	/// </summary>
	private const string TAB_FILE_DATA = "Table/client/UI/UIRoot.txt";

	private int m_ID;
	private string m_UIRootPath;

	public Tab_UIRoot(){
	}

	/// <summary>
	/// Get file.
	/// </summary>
	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Get attribute ID.
	/// </summary>
	public int ID
	{
		get { return m_ID; }
	}

	/// <summary>
	/// Get attribute UIRootPath.
	/// </summary>
	public string UIRootPath
	{
		get { return m_UIRootPath; }
	}

	/// <summary>
	/// Load .
	/// </summary>
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if( false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable,  _tab ))
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object>  _object )
	{
		if ((int)_ID.MAX_RECORD > valuesList.Count)
		{
			throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
		}

		Tab_UIRoot  _temp = new Tab_UIRoot();
		// A null or non-string cell becomes 0. A non-numeric string throws FormatException.
		_temp.m_ID = System.Convert.ToInt32(valuesList[0] as string);
		// The path is stored as the raw cell with no conversion. A cell that is not a string
		// leaves it null.
		_temp.m_UIRootPath = valuesList[2 ] as string;

		// A duplicate key is only logged before Dictionary.Add throws ArgumentException, and the
		// earlier entry is kept.
		if(_object.ContainsKey(nkey) )
		{
			UnityEngine.Debug.Log(nkey);
		}
		_object.Add(nkey, _temp);
	}
}
}
