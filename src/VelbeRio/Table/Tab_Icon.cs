/*
 * Loads the icon table into Tab_Icon objects, each holding an integer ID from column 0 and two
 * strings from columns 2 and 3. LoadTable passes the path, the dictionary and SerializableTable to
 * TableManager.ReaderPList, and SerializableTable turns one row into one item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.IO;

using UnityEngine;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_Icon
{
	private const string TAB_FILE_DATA = "Table/client/UI/Icon.txt";

	private int  m_ID;
	private string  m_IconPath;
	private string  m_IconPathPath;

	public Tab_Icon(  )
	{
	}

	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Column 1 is skipped. MAX_RECORD is 4, so a row needs at least four cells.
	/// </summary>
	private enum _ID
	{
		INVLAID_INDEX	= -1,
		ID_ID = 0, //图标ID
		ID_ICONPATH = 2, //图标名称
		ID_ICONPATHPATH = 3, //图标路径

		MAX_RECORD	,
	}
	public int ID{ get { return m_ID; } }
	public string IconPath{ get { return m_IconPath; } }
	public string IconPathPath{ get { return m_IconPathPath; } }

	public static bool LoadTable( Dictionary<int, object> _tab )
	{
		if(!TableManager.ReaderPList (GetInstanceFile(), new SerializableTable(Tab_Icon.SerializableTable), _tab) )
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object )
	{
		if ( (int)_ID.MAX_RECORD > valuesList.Count )
		{
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		}

		Tab_Icon tableItem = new Tab_Icon();

		tableItem.m_ID = Convert.ToInt32( valuesList[(int)_ID.ID_ID] as string );
		// Both path columns are stored exactly as given, and a non-string cell yields null.
		tableItem.m_IconPath = valuesList[(int)_ID.ID_ICONPATH] as string;
		tableItem.m_IconPathPath = valuesList[(int)_ID.ID_ICONPATHPATH] as string;

		// A repeated key is only logged. Add then throws ArgumentException.
		if (_object.ContainsKey(nkey)) { Debug.Log(nkey.ToString());}
			_object.Add(nkey, tableItem);
	}

}
}
