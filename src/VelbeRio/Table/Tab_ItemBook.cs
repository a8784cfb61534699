/*
 * Loads the item book table into Tab_ItemBook objects, each holding an ID, type codes, two icon
 * values and twenty page IDs. LoadTable passes the path, the caller's dictionary and
 * SerializableTable to TableManager.ReaderPList. SerializableTable takes one row's cells and a
 * key, checks the width, parses every column to Int32 and adds the item under that key. The twenty
 * page columns fill m_BookUnitID in order and are read back through GetBookUnitIDbyIndex and
 * GetBookUnitIDCount.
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
public class Tab_ItemBook
{
	private const string TAB_FILE_DATA = "Table/client/item/ItemBook.txt";

	private int  m_BookIcon;
	private int  m_BookType;
	private int  m_BookUnitType;
	private int  m_BookUnitVoidIcon;
	private int  m_ClassType;
	private int  m_ID;
	private int  m_JobType;
	/// <summary>
	/// Twenty slots, one per BOOKUNITID column. The length also appears as the literal 20 in the
	/// getter bound and in GetBookUnitIDCount, so all three must change together.
	/// </summary>
	private int[]  m_BookUnitID = new int[20];

	public Tab_ItemBook(  )
	{
	}

	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Column 1 is never read. Page n sits at column n + 7, so the pages run from column 8 to
	/// column 27, MAX_RECORD is 28 and a row needs at least 28 cells.
	/// </summary>
	private enum _ID
	{
		INVLAID_INDEX	= -1,
		ID_ID = 0, //书籍ID
		ID_BOOKTYPE = 2, //书籍类型，1为职业，2为种族
		ID_BOOKUNITTYPE = 3, //书籍页类型，1为普通，2为魂师，3为武魂，4为武魂残魂，5为武魂黑魂
		ID_BOOKICON = 4, //页页的icon
		ID_BOOKUNITVOIDICON = 5, //书页空白页icon
		ID_CLASSTYPE = 6, //书籍服装职业类型
		ID_JOBTYPE = 7, //书籍服装龙神类型
		ID_BOOKUNITID_1 = 8, //书页的ID
		ID_BOOKUNITID_2 = 9, //书页的ID
		ID_BOOKUNITID_3 = 10, //书页的ID
		ID_BOOKUNITID_4 = 11, //书页的ID
		ID_BOOKUNITID_5 = 12, //书页的ID
		ID_BOOKUNITID_6 = 13, //书页的ID
		ID_BOOKUNITID_7 = 14, //书页的ID
		ID_BOOKUNITID_8 = 15, //书页的ID
		ID_BOOKUNITID_9 = 16, //书页的ID
		ID_BOOKUNITID_10 = 17, //书页的ID
		ID_BOOKUNITID_11 = 18, //书页的ID
		ID_BOOKUNITID_12 = 19, //书页的ID
		ID_BOOKUNITID_13 = 20, //书页的ID
		ID_BOOKUNITID_14 = 21, //书页的ID
		ID_BOOKUNITID_15 = 22, //书页的ID
		ID_BOOKUNITID_16 = 23, //书页的ID
		ID_BOOKUNITID_17 = 24, //书页的ID
		ID_BOOKUNITID_18 = 25, //书页的ID
		ID_BOOKUNITID_19 = 26, //书页的ID
		ID_BOOKUNITID_20 = 27, //书页的ID

		MAX_RECORD	,
	}
	public int BookIcon{ get { return m_BookIcon; } }
	public int BookType{ get { return m_BookType; } }
	/// <summary>
	/// Index 0 is the first page (column 8) and index 19 the last (column 27). An idx of 20 or -1
	/// returns -1.
	/// </summary>
	public int GetBookUnitIDbyIndex(int idx)
	{
		if (idx>=0 && idx<20)
		{
			return m_BookUnitID[idx];
		}
		return -1;
	}
	public int GetBookUnitIDCount()
	{
		return 20;
	}
	public int BookUnitType{ get { return m_BookUnitType; } }
	public int BookUnitVoidIcon{ get { return m_BookUnitVoidIcon; } }
	public int ClassType{ get { return m_ClassType; } }
	public int ID{ get { return m_ID; } }
	public int JobType{ get { return m_JobType; } }

	public static bool LoadTable( Dictionary<int, object> _tab )
	{
		if(!TableManager.ReaderPList (GetInstanceFile(), new SerializableTable(Tab_ItemBook.SerializableTable), _tab) )
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object )
	{
		// Rows shorter than 28 cells throw. Longer rows pass with their extra cells unread.
		if ( (int)_ID.MAX_RECORD > valuesList.Count )
		{
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		}

		Tab_ItemBook tableItem = new Tab_ItemBook();

		// Every column here, page IDs included, goes through Convert.ToInt32. A non-string cell
		// becomes null and then 0, while text or an empty string throws FormatException.
		tableItem.m_BookIcon = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKICON] as string );
		tableItem.m_BookType = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKTYPE] as string );
		// Slot k takes column ID_BOOKUNITID_(k+1); for example, slot 19 is read from column 27.
		tableItem.m_BookUnitID[0] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_1] as string );
		tableItem.m_BookUnitID[1] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_2] as string );
		tableItem.m_BookUnitID[2] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_3] as string );
		tableItem.m_BookUnitID[3] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_4] as string );
		tableItem.m_BookUnitID[4] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_5] as string );
		tableItem.m_BookUnitID[5] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_6] as string );
		tableItem.m_BookUnitID[6] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_7] as string );
		tableItem.m_BookUnitID[7] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_8] as string );
		tableItem.m_BookUnitID[8] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_9] as string );
		tableItem.m_BookUnitID[9] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_10] as string );
		tableItem.m_BookUnitID[10] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_11] as string );
		tableItem.m_BookUnitID[11] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_12] as string );
		tableItem.m_BookUnitID[12] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_13] as string );
		tableItem.m_BookUnitID[13] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_14] as string );
		tableItem.m_BookUnitID[14] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_15] as string );
		tableItem.m_BookUnitID[15] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_16] as string );
		tableItem.m_BookUnitID[16] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_17] as string );
		tableItem.m_BookUnitID[17] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_18] as string );
		tableItem.m_BookUnitID[18] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_19] as string );
		tableItem.m_BookUnitID[19] = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITID_20] as string );
		tableItem.m_BookUnitType = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITTYPE] as string );
		tableItem.m_BookUnitVoidIcon = Convert.ToInt32( valuesList[(int)_ID.ID_BOOKUNITVOIDICON] as string );
		tableItem.m_ClassType = Convert.ToInt32( valuesList[(int)_ID.ID_CLASSTYPE] as string );
		tableItem.m_ID = Convert.ToInt32( valuesList[(int)_ID.ID_ID] as string );
		tableItem.m_JobType = Convert.ToInt32( valuesList[(int)_ID.ID_JOBTYPE] as string );

		// A repeated key is only logged. Add still runs and throws ArgumentException, which leaves
		// the first item in place.
		if (_object.ContainsKey(nkey)) { Debug.Log(nkey.ToString());}
			_object.Add(nkey, tableItem);
	}

}
}
