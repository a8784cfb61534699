/*
 * Loads the exchange-rate table, turning each row into a Tab_HcExchangeRate with an integer ID and
 * a float rate, and stores it in the caller's dictionary under the row key. LoadTable forwards
 * SerializableTable to TableManager.ReaderPList and throws TableException if reading fails.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[Serializable]
public class Tab_HcExchangeRate
{
	const string TAB_FILE_DATA = "Table/public/iap/HcExchangeRate.txt";
	
	/// <summary>
	/// The ID is in cell 0 and the rate in cell 2, so MAX_RECORD is 3 and a row needs at least
	/// three cells.
	/// </summary>
	enum _ID
	{
		INVLAID_INDEX = -1,
	
		ID_ID = 0,
		ID_EXCHANGERATE = 2,
		MAX_RECORD,
	};
	
	private float m_ExchangeRate;
	private int m_ID;

	public Tab_HcExchangeRate()
	{
	}
	public static string GetInstanceFile() { return TAB_FILE_DATA; }
	public float ExchangeRate
	{
		get { return m_ExchangeRate; }

	}
	public int ID
	{
		get { return m_ID; }

	}

	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if(TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		return true;
	}


	public static void SerializableTable (ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		// Rows with fewer than 3 cells throw; longer rows pass.
		if(valuesList.Count < (int)_ID.MAX_RECORD)
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		
		Tab_HcExchangeRate _obj = new Tab_HcExchangeRate();

		// Convert.ToSingle parses with the invariant culture, so "1.5" reads the same on every
		// locale. A null cell gives 0.
		_obj.m_ExchangeRate = Convert.ToSingle(valuesList[(int)_ID.ID_EXCHANGERATE] as string, CultureInfo.InvariantCulture);
		// A null or non-string cell gives an ID of 0, and non-numeric text throws FormatException.
		_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);

		// A repeated key is logged, and the Add below then throws ArgumentException.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, _obj);
	}



};
}
