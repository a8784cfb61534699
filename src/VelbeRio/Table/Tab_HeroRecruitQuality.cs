/*
 * Loads the hero recruit quality table into Tab_HeroRecruitQuality objects, each holding a button
 * ID, a wait time, two prices and four rates. LoadTable passes the file path, the caller's
 * dictionary and SerializableTable to TableManager.ReaderPList. SerializableTable parses one row's
 * cells into a new item and stores it under the key it is given.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.IO;

using UnityEngine;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_HeroRecruitQuality
{
	private const string TAB_FILE_DATA = "Table/client/hero/Hero_Recruit_Quality.txt";

	private float  m_BlueRate;
	private int  m_ButtonID;
	private float  m_GoldRate;
	private int  m_HCPrice;
	private float  m_PurpleRate;
	private int  m_SCPrice;
	private float  m_WaitTime;
	private float  m_WhiteRate;

	public Tab_HeroRecruitQuality(  )
	{
	}

	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Column 1 is skipped. MAX_RECORD is 9, so a row needs at least nine cells.
	/// </summary>
	private enum _ID
	{
		INVLAID_INDEX	= -1,
		ID_BUTTON_ID = 0,
		ID_WAIT_TIME = 2, //button1 button2特有的冷却时间
		ID_SC_PRICE = 3, //button2特有的按钮价格, 如果不为-1, button2价格取这个值
		ID_HC_PRICE = 4, //button3特有的的按钮价格, 如果不为-1, button3价格取这个值
		ID_WHITE_RATE = 5, //按钮概率
		ID_BLUE_RATE = 6, //按钮概率
		ID_PURPLE_RATE = 7, //按钮概率
		ID_GOLD_RATE = 8, //按钮概率

		MAX_RECORD	,
	}
	public float BlueRate{ get { return m_BlueRate; } }
	public int ButtonID{ get { return m_ButtonID; } }
	public float GoldRate{ get { return m_GoldRate; } }
	public int HCPrice{ get { return m_HCPrice; } }
	public float PurpleRate{ get { return m_PurpleRate; } }
	public int SCPrice{ get { return m_SCPrice; } }
	public float WaitTime{ get { return m_WaitTime; } }
	public float WhiteRate{ get { return m_WhiteRate; } }

	public static bool LoadTable( Dictionary<int, object> _tab )
	{
		if(!TableManager.ReaderPList (GetInstanceFile(), new SerializableTable(Tab_HeroRecruitQuality.SerializableTable), _tab) )
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object )
	{
		// Only rows shorter than MAX_RECORD are rejected, and any cells past column 8 are ignored.
		if ( (int)_ID.MAX_RECORD > valuesList.Count )
		{
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		}

		Tab_HeroRecruitQuality tableItem = new Tab_HeroRecruitQuality();

		// Convert.ToSingle parses with the invariant culture, so a decimal rate such as 0.25 reads
		// the same whatever the device locale.
		tableItem.m_BlueRate = Convert.ToSingle( valuesList[(int)_ID.ID_BLUE_RATE] as string, CultureInfo.InvariantCulture );
		// Integer columns go through Convert.ToInt32(string). A non-string cell becomes null
		// through the as cast and parses as 0, while text such as "1.5" or an empty string throws
		// FormatException.
		tableItem.m_ButtonID = Convert.ToInt32( valuesList[(int)_ID.ID_BUTTON_ID] as string );
		tableItem.m_GoldRate = Convert.ToSingle( valuesList[(int)_ID.ID_GOLD_RATE] as string, CultureInfo.InvariantCulture );
		tableItem.m_HCPrice = Convert.ToInt32( valuesList[(int)_ID.ID_HC_PRICE] as string );
		tableItem.m_PurpleRate = Convert.ToSingle( valuesList[(int)_ID.ID_PURPLE_RATE] as string, CultureInfo.InvariantCulture );
		tableItem.m_SCPrice = Convert.ToInt32( valuesList[(int)_ID.ID_SC_PRICE] as string );
		// WaitTime is read as a float, so a fractional value such as 1.5 is kept.
		tableItem.m_WaitTime = Convert.ToSingle( valuesList[(int)_ID.ID_WAIT_TIME] as string, CultureInfo.InvariantCulture );
		tableItem.m_WhiteRate = Convert.ToSingle( valuesList[(int)_ID.ID_WHITE_RATE] as string, CultureInfo.InvariantCulture );

		// A repeated key is only logged. Add still runs and throws ArgumentException, which leaves
		// the first item in place.
		if (_object.ContainsKey(nkey)) { Debug.Log(nkey.ToString());}
			_object.Add(nkey, tableItem);
	}

}
}
