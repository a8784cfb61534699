/*
 * Reads the hero attribute table into Tab_HeroAttribute objects, each holding an ID, an icon
 * number and five VIP icon numbers, and adds each one to the caller's dictionary under the row
 * key. LoadTable routes the file through TableManager.ReaderPList with SerializableTable and
 * throws TableException on failure.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[Serializable]
public class Tab_HeroAttribute
{
	const string TAB_FILE_DATA = "Table/public/hero/HeroAttribute.txt";
	
	/// <summary>
	/// The ID is in cell 0, the icon in cell 2 and the VIP icons in cells 3 to 7, so MAX_RECORD is
	/// 8.
	/// </summary>
	enum _ID
	{
		INVLAID_INDEX = -1,
	
		ID_ID = 0,
		ID_ICON = 2,
		ID_VIPICON_1 = 3,
		ID_VIPICON_2 = 4,
		ID_VIPICON_3 = 5,
		ID_VIPICON_4 = 6,
		ID_VIPICON_5 = 7,
		MAX_RECORD,
	};
	
	private int m_ID;
	private int m_Icon;
	/// <summary>
	/// Slot i comes from cell i + 3. The size 5 must match GetVIPIconbyIndex, GetVIPIconCount and
	/// the ID_VIPICON_ members.
	/// </summary>
	private int[] m_VIPIcon = new int[5];

	public Tab_HeroAttribute()
	{
	}
	public static string GetInstanceFile() { return TAB_FILE_DATA; }
	public int ID
	{
		get { return m_ID; }

	}
	public int Icon
	{
		get { return m_Icon; }

	}
	/// <summary>
	/// Indexes 0 to 4 return the stored value and any other index returns -1; for example, idx 4
	/// gives the value parsed from cell 7.
	/// </summary>
	public int GetVIPIconbyIndex(int idx)
	{
		if(idx < 0 || idx >= (int)5)
			return (int)-1;
		return m_VIPIcon[idx];
	}
	public int GetVIPIconCount()
	{
		return 5;
	}

	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if(TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		return true;
	}


	public static void SerializableTable (ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		// Rows with fewer than 8 cells throw, and cells after 7 are ignored.
		if(valuesList.Count < (int)_ID.MAX_RECORD)
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		
		Tab_HeroAttribute _obj = new Tab_HeroAttribute();

		// Null or non-string cells parse to 0, and non-numeric text throws FormatException.
		_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
		_obj.m_Icon = Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
		_obj.m_VIPIcon[(int)0] = Convert.ToInt32(valuesList[(int)_ID.ID_VIPICON_1] as string);
		_obj.m_VIPIcon[(int)1] = Convert.ToInt32(valuesList[(int)_ID.ID_VIPICON_2] as string);
		_obj.m_VIPIcon[(int)2] = Convert.ToInt32(valuesList[(int)_ID.ID_VIPICON_3] as string);
		_obj.m_VIPIcon[(int)3] = Convert.ToInt32(valuesList[(int)_ID.ID_VIPICON_4] as string);
		_obj.m_VIPIcon[(int)4] = Convert.ToInt32(valuesList[(int)_ID.ID_VIPICON_5] as string);

		// A repeated key is logged, and the Add below then throws ArgumentException.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, _obj);
	}



};
}
