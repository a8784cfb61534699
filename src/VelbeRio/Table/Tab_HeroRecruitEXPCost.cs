/*
 * Loads rows of a tab file into Tab_HeroRecruitEXPCost objects, each holding one reputation level
 * and four button values. LoadTable passes the file path, the caller's dictionary and the
 * SerializableTable callback to TableManager.ReaderPList. SerializableTable takes one row's cells
 * and a key, checks the row width, parses the columns named by _ID into a new item and adds that
 * item under the key.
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
public class Tab_HeroRecruitEXPCost
{
	private const string TAB_FILE_DATA = "Table/client/hero/Hero_Recruit_EXP_Cost.txt";

	private int  m_ReputationLv;
	private int[]  m_Button = new int[4];

	public Tab_HeroRecruitEXPCost(  )
	{
	}

	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Each member is a cell index within a row. Index 1 is never read, and MAX_RECORD comes out as
	/// 6, one past the last column.
	/// </summary>
	private enum _ID
	{
		INVLAID_INDEX	= -1,
		ID_REPUTATION_LV = 0, //声望等级
		ID_BUTTON1 = 2, //羽毛
		ID_BUTTON2 = 3, //骨
		ID_BUTTON3 = 4, //灵玉
		ID_BUTTON4 = 5, //慈悲

		MAX_RECORD	,
	}

	/// <summary>
	/// Any idx outside 0 to 3, for example 4, returns -1 instead of throwing.
	/// </summary>
	public int GetButtonbyIndex(int idx)
	{
		if (idx>=0 && idx<4)
		{
			return m_Button[idx];
		}
		return -1;
	}
	public int GetButtonCount()
	{
		return 4;
	}

	public int ReputationLv{ get { return m_ReputationLv; } }

	public static bool LoadTable( Dictionary<int, object> _tab )
	{
		if(!TableManager.ReaderPList (GetInstanceFile(), new SerializableTable(Tab_HeroRecruitEXPCost.SerializableTable), _tab) )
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

		Tab_HeroRecruitEXPCost tableItem = new Tab_HeroRecruitEXPCost();

		tableItem.m_Button[0] = Convert.ToInt32( valuesList[(int)_ID.ID_BUTTON1] as string );
		tableItem.m_Button[1] = Convert.ToInt32( valuesList[(int)_ID.ID_BUTTON2] as string );
		tableItem.m_Button[2] = Convert.ToInt32( valuesList[(int)_ID.ID_BUTTON3] as string );
		tableItem.m_Button[3] = Convert.ToInt32( valuesList[(int)_ID.ID_BUTTON4] as string );
		tableItem.m_ReputationLv = Convert.ToInt32( valuesList[(int)_ID.ID_REPUTATION_LV] as string );

		// A repeated key is only logged here. Add still runs and throws ArgumentException.
		if (_object.ContainsKey(nkey)) { Debug.Log(nkey.ToString());}
			_object.Add(nkey, tableItem);
	}

}
}
