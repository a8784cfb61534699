/*
 * Reads the hero portrait table, turning each row into a Tab_HeroPortrait with an integer ID and
 * an integer Name value, and adds it to the caller's dictionary under the row key. LoadTable
 * throws TableException if TableManager.ReaderPList reports failure.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[Serializable]
public class Tab_HeroPortrait
{
	const string TAB_FILE_DATA = "Table/public/hero/HeroPortrait.txt";
	
	enum _ID
	{
		INVLAID_INDEX = -1,
	
		ID_ID = 0,
		ID_NAME = 2,
		MAX_RECORD,
	};
	
	private int m_ID;
	/// <summary>
	/// Name is an integer parsed from cell 2, not text.
	/// </summary>
	private int m_Name;

	public Tab_HeroPortrait()
	{
	}
	public static string GetInstanceFile() { return TAB_FILE_DATA; }
	public int ID
	{
		get { return m_ID; }

	}
	public int Name
	{
		get { return m_Name; }

	}

	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if(TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		return true;
	}


	public static void SerializableTable (ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		// MAX_RECORD is 3, so each row needs cells 0 through 2, and cell 1 is never read.
		if(valuesList.Count < (int)_ID.MAX_RECORD)
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		
		Tab_HeroPortrait _obj = new Tab_HeroPortrait();

		// A null or non-string cell gives 0, and non-numeric text throws FormatException.
		_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
		_obj.m_Name = Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);

		// A repeated key is logged, and the Add below then throws ArgumentException.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, _obj);
	}



};
}
