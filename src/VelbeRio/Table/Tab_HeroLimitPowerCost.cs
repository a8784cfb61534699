/*
 * Loads the hero limit power cost table, where each row becomes a Tab_HeroLimitPowerCost with an
 * ID, four integer costs and four float Pro values, stored in the caller's dictionary under the
 * row key. Costs and Pro values alternate across the row, and the getters expose both by slots 0
 * to 3. LoadTable passes SerializableTable to TableManager.ReaderPList and throws TableException
 * if the reader fails.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[Serializable]
public class Tab_HeroLimitPowerCost
{
	const string TAB_FILE_DATA = "Table/public/hero/heroLimitPowerCost.txt";
	
	/// <summary>
	/// Cost slot i is in cell 2 + 2i and Pro slot i in cell 3 + 2i. Slot 3 therefore reads cells 8
	/// and 9, which makes MAX_RECORD 10.
	/// </summary>
	enum _ID
	{
		INVLAID_INDEX = -1,
	
		ID_ID = 0,
		ID_COSTCION_1 = 2,
		ID_PRO_1 = 3,
		ID_COSTCION_2 = 4,
		ID_PRO_2 = 5,
		ID_COSTCION_3 = 6,
		ID_PRO_3 = 7,
		ID_COSTCION_4 = 8,
		ID_PRO_4 = 9,
		MAX_RECORD,
	};
	
	private int m_ID;
	/// <summary>
	/// Both arrays have 4 slots, matching the literal 4 in the index getters and count methods.
	/// </summary>
	private int[] m_CostCion = new int[4];
	private float[] m_Pro = new float[4];

	public Tab_HeroLimitPowerCost()
	{
	}
	public static string GetInstanceFile() { return TAB_FILE_DATA; }
	/// <summary>
	/// Indexes 0 to 3 return a stored cost; any other index returns -1.
	/// </summary>
	public int GetCostCionbyIndex(int idx)
	{
		if(idx < 0 || idx >= (int)4)
			return (int)-1;
		return m_CostCion[idx];
	}
	public int GetCostCionCount()
	{
		return 4;
	}
	public int ID
	{
		get { return m_ID; }

	}
	/// <summary>
	/// An out-of-range index returns 0 here, not the -1 used by GetCostCionbyIndex, so each getter
	/// has its own out-of-range value.
	/// </summary>
	public float GetProbyIndex(int idx)
	{
		if(idx < 0 || idx >= (int)4)
			return (float)0;
		return m_Pro[idx];
	}
	public int GetProCount()
	{
		return 4;
	}

	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if(TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		return true;
	}


	/// <summary>
	/// The float chances are parsed with the invariant culture, and a null cell becomes 0. Nothing
	/// here checks the range of the chances or their sum.
	/// </summary>
	public static void SerializableTable (ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		// Rows with fewer than 10 cells throw; longer rows pass, and their extra cells are
		// ignored.
		if(valuesList.Count < (int)_ID.MAX_RECORD)
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		
		Tab_HeroLimitPowerCost _obj = new Tab_HeroLimitPowerCost();

		// Cost cells go through 'as string' and Convert.ToInt32, so a null cell gives 0 and
		// non-numeric text throws FormatException.
		_obj.m_CostCion[(int)0] = Convert.ToInt32(valuesList[(int)_ID.ID_COSTCION_1] as string);
		_obj.m_CostCion[(int)1] = Convert.ToInt32(valuesList[(int)_ID.ID_COSTCION_2] as string);
		_obj.m_CostCion[(int)2] = Convert.ToInt32(valuesList[(int)_ID.ID_COSTCION_3] as string);
		_obj.m_CostCion[(int)3] = Convert.ToInt32(valuesList[(int)_ID.ID_COSTCION_4] as string);
		_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
		_obj.m_Pro[(int)0] = Convert.ToSingle(valuesList[(int)_ID.ID_PRO_1] as string, CultureInfo.InvariantCulture);
		_obj.m_Pro[(int)1] = Convert.ToSingle(valuesList[(int)_ID.ID_PRO_2] as string, CultureInfo.InvariantCulture);
		_obj.m_Pro[(int)2] = Convert.ToSingle(valuesList[(int)_ID.ID_PRO_3] as string, CultureInfo.InvariantCulture);
		_obj.m_Pro[(int)3] = Convert.ToSingle(valuesList[(int)_ID.ID_PRO_4] as string, CultureInfo.InvariantCulture);

		// A repeated key is logged, and the Add below then throws ArgumentException.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, _obj);
	}



};
}
