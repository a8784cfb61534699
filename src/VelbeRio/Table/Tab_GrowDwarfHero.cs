/*
 * Parses each row of the dwarf hero growth table into a Tab_GrowDwarfHero of twelve integers and
 * adds it to the caller's dictionary under the row key. The integers are level, EXP, soldier, SP,
 * and an HP and power pair for each of the white, blue, purple and gold tiers. LoadTable passes
 * SerializableTable to TableManager.ReaderPList and throws a TableException if the reader fails.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[Serializable]
public class Tab_GrowDwarfHero
{
	const string TAB_FILE_DATA = "Table/client/hero/Grow_Dwarf_Hero.txt";
	
	/// <summary>
	/// Cell positions: level is in 0, nothing is read from 1, EXP, soldier and SP are in 2 to 4,
	/// and the HP/power pairs fill 5 to 12 with white first and gold last.
	/// </summary>
	enum _ID
	{
		INVLAID_INDEX = -1,
	
		ID_LEVEL = 0,
		ID_EXP = 2,
		ID_SOLDIER = 3,
		ID_SP = 4,
		ID_HP_WHITE = 5,
		ID_POWER_WHITE = 6,
		ID_HP_BLUE = 7,
		ID_POWER_BLUE = 8,
		ID_HP_PURPLE = 9,
		ID_POWER_PURPLE = 10,
		ID_HP_GOLD = 11,
		ID_POWER_GOLD = 12,
		/// <summary>
		/// Evaluates to 13, so a row needs at least 13 cells; any extra cells are ignored.
		/// </summary>
		MAX_RECORD,
	};
	
	private int m_EXP;
	private int m_HPBlue;
	private int m_HPGold;
	private int m_HPPurple;
	private int m_HPWhite;
	private int m_Level;
	private int m_PowerBlue;
	private int m_PowerGold;
	private int m_PowerPurple;
	private int m_PowerWhite;
	private int m_SP;
	private int m_Soldier;

	public Tab_GrowDwarfHero()
	{
	}
	public static string GetInstanceFile() { return TAB_FILE_DATA; }
	public int EXP
	{
		get { return m_EXP; }

	}
	public int HPBlue
	{
		get { return m_HPBlue; }

	}
	public int HPGold
	{
		get { return m_HPGold; }

	}
	public int HPPurple
	{
		get { return m_HPPurple; }

	}
	public int HPWhite
	{
		get { return m_HPWhite; }

	}
	public int Level
	{
		get { return m_Level; }

	}
	public int PowerBlue
	{
		get { return m_PowerBlue; }

	}
	public int PowerGold
	{
		get { return m_PowerGold; }

	}
	public int PowerPurple
	{
		get { return m_PowerPurple; }

	}
	public int PowerWhite
	{
		get { return m_PowerWhite; }

	}
	public int SP
	{
		get { return m_SP; }

	}
	public int Soldier
	{
		get { return m_Soldier; }

	}

	/// <summary>
	/// Returns true or throws; the dictionary passed in is filled in place through
	/// SerializableTable.
	/// </summary>
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if(TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		return true;
	}


	public static void SerializableTable (ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		// Rows shorter than 13 cells throw TableException; no other check is made on the row.
		if(valuesList.Count < (int)_ID.MAX_RECORD)
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		
		Tab_GrowDwarfHero _obj = new Tab_GrowDwarfHero();

		// Each cell is cast with 'as string' and parsed, so a null or non-string cell becomes 0
		// and non-numeric text throws FormatException. Fields are assigned in name order rather
		// than column order, which has no effect because each line names its own cell.
		_obj.m_EXP = Convert.ToInt32(valuesList[(int)_ID.ID_EXP] as string);
		_obj.m_HPBlue = Convert.ToInt32(valuesList[(int)_ID.ID_HP_BLUE] as string);
		_obj.m_HPGold = Convert.ToInt32(valuesList[(int)_ID.ID_HP_GOLD] as string);
		_obj.m_HPPurple = Convert.ToInt32(valuesList[(int)_ID.ID_HP_PURPLE] as string);
		_obj.m_HPWhite = Convert.ToInt32(valuesList[(int)_ID.ID_HP_WHITE] as string);
		_obj.m_Level = Convert.ToInt32(valuesList[(int)_ID.ID_LEVEL] as string);
		_obj.m_PowerBlue = Convert.ToInt32(valuesList[(int)_ID.ID_POWER_BLUE] as string);
		_obj.m_PowerGold = Convert.ToInt32(valuesList[(int)_ID.ID_POWER_GOLD] as string);
		_obj.m_PowerPurple = Convert.ToInt32(valuesList[(int)_ID.ID_POWER_PURPLE] as string);
		_obj.m_PowerWhite = Convert.ToInt32(valuesList[(int)_ID.ID_POWER_WHITE] as string);
		_obj.m_SP = Convert.ToInt32(valuesList[(int)_ID.ID_SP] as string);
		_obj.m_Soldier = Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER] as string);

		// A repeated key is logged, and the Add below then throws ArgumentException, leaving the
		// entry already stored under that key in place.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, _obj);
	}



};
}
