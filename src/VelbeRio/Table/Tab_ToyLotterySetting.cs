/*
 * Represents one row of a lottery settings table. LoadTable gives TableManager.ReaderPList the
 * file path from GetInstanceFile, the SerializableTable method and a dictionary. SerializableTable
 * turns one row's list of cell strings into an instance and adds it to that dictionary under nkey.
 * Only SerializableTable assigns the private fields in this class. Single-value columns are
 * exposed as properties. The three Cost cells and thirty LV cells are stored in arrays and read
 * through bounds-checked getters that return -1 for an index outside the array.
 */
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_ToyLotterySetting
{
	/// <summary>
	/// 表格code size。
	/// </summary>
	private enum _ID
	{
		/// <summary>
		/// These are column indices within a row. No member is named for index 1, and
		/// SerializableTable never reads the cell at index 1. MAX_RECORD is the minimum number of
		/// cells a row must have.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_UITYPE = 2,
		ID_NAME = 3,
		ID_ADDITIONALEXTRACTCOST = 4,
		ID_ADDITIONALREWARD = 5,
		ID_COST_1 = 6,
		ID_COST_2 = 7,
		ID_COST_3 = 8,
		/// <summary>
		/// LV1 through LV30 take consecutive columns, so LVn sits at column n+8. For example, LV30
		/// is column 38, the last cell below MAX_RECORD 39.
		/// </summary>
		ID_LV1 = 9,
		ID_LV2 = 10,
		ID_LV3 = 11,
		ID_LV4 = 12,
		ID_LV5 = 13,
		ID_LV6 = 14,
		ID_LV7 = 15,
		ID_LV8 = 16,
		ID_LV9 = 17,
		ID_LV10 = 18,
		ID_LV11 = 19,
		ID_LV12 = 20,
		ID_LV13 = 21,
		ID_LV14 = 22,
		ID_LV15 = 23,
		ID_LV16 = 24,
		ID_LV17 = 25,
		ID_LV18 = 26,
		ID_LV19 = 27,
		ID_LV20 = 28,
		ID_LV21 = 29,
		ID_LV22 = 30,
		ID_LV23 = 31,
		ID_LV24 = 32,
		ID_LV25 = 33,
		ID_LV26 = 34,
		ID_LV27 = 35,
		ID_LV28 = 36,
		ID_LV29 = 37,
		ID_LV30 = 38,
		MAX_RECORD = 39,
	};

	/// <summary>
	/// Tab Data file define here~
	/// </summary>
	private const string TAB_FILE_DATA = "Table/public/lottery/ToyLotterySetting.txt";

	private int m_AdditionalExtractCost;
	private int m_AdditionalReward;
	private int m_ID;
	private int m_Name;
	private int m_UIType;
	/// <summary>
	/// Filled from columns 6, 7 and 8. The length 3 must stay in step with the bound in
	/// GetCostbyIndex and the value returned by GetCostCount.
	/// </summary>
	private int[] m_Cost = new int[3];
	/// <summary>
	/// m_LV[i] holds column i+9. The size 30 must agree with GetLVbyIndex and GetLVCount.
	/// </summary>
	private int[] m_LV = new int[30];

	public Tab_ToyLotterySetting(){
	}

	/// <summary>
	/// Get file.
	/// </summary>
	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Get attribute AdditionalExtractCost.
	/// </summary>
	public int AdditionalExtractCost
	{
		get { return m_AdditionalExtractCost; }
	}

	/// <summary>
	/// Get attribute AdditionalReward.
	/// </summary>
	public int AdditionalReward
	{
		get { return m_AdditionalReward; }
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public int GetCostbyIndex(int idx)
	{
		// Indices 0 to 2 return the stored cost. Any other index, including a negative one,
		// returns -1 instead of throwing.
		if( idx >= 0 && idx < 3 )
		{
			return m_Cost[idx];
		}
		return -1;
	}

	/// <summary>
	/// Get Length of column Cost.
	/// </summary>
	/// <returns>length</returns>
	public int GetCostCount()
	{
		// Hard-coded to match the length of m_Cost.
		return 3;
	}

	/// <summary>
	/// Get attribute ID.
	/// </summary>
	public int ID
	{
		get { return m_ID; }
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public int GetLVbyIndex(int idx)
	{
		// The valid range is 0 to 29. For example, idx 29 returns the LV30 cell and idx 30 returns
		// -1.
		if( idx >= 0 && idx < 30 )
		{
			return m_LV[idx];
		}
		return -1;
	}

	/// <summary>
	/// Get Length of column LV.
	/// </summary>
	/// <returns>length</returns>
	public int GetLVCount()
	{
		return 30;
	}

	/// <summary>
	/// Get attribute Name.
	/// </summary>
	public int Name
	{
		get { return m_Name; }
	}

	/// <summary>
	/// Get attribute UIType.
	/// </summary>
	public int UIType
	{
		get { return m_UIType; }
	}

	/// <summary>
	/// Load .
	/// </summary>
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		// A false result from ReaderPList is turned into an exception, so this method either
		// returns true or throws.
		if( false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable,  _tab ))
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object>  _object )
	{
		// Only a row with fewer than 39 cells is rejected. A longer row passes, and its extra
		// cells are never read.
		if ((int)_ID.MAX_RECORD > valuesList.Count)
		{
			throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
		}

		Tab_ToyLotterySetting  _temp = new Tab_ToyLotterySetting();
		// Each cell goes through "as string", so a cell that is not a string becomes null, and
		// Convert.ToInt32 turns null into 0. A non-numeric string throws FormatException, and a
		// number outside the int range throws OverflowException.
		_temp.m_AdditionalExtractCost = System.Convert.ToInt32(valuesList[4] as string);
		_temp.m_AdditionalReward = System.Convert.ToInt32(valuesList[5] as string);
		_temp.m_Cost[0] = System.Convert.ToInt32(valuesList[6] as string);
		_temp.m_Cost[1] = System.Convert.ToInt32(valuesList[7] as string);
		_temp.m_Cost[2] = System.Convert.ToInt32(valuesList[8] as string);
		_temp.m_ID = System.Convert.ToInt32(valuesList[0] as string);
		// Columns 9 to 38 fill m_LV[0] to m_LV[29] in order, so index i reads column i+9. For
		// example, m_LV[5] comes from column 14.
		_temp.m_LV[0] = System.Convert.ToInt32(valuesList[9] as string);
		_temp.m_LV[1] = System.Convert.ToInt32(valuesList[10] as string);
		_temp.m_LV[2] = System.Convert.ToInt32(valuesList[11] as string);
		_temp.m_LV[3] = System.Convert.ToInt32(valuesList[12] as string);
		_temp.m_LV[4] = System.Convert.ToInt32(valuesList[13] as string);
		_temp.m_LV[5] = System.Convert.ToInt32(valuesList[14] as string);
		_temp.m_LV[6] = System.Convert.ToInt32(valuesList[15] as string);
		_temp.m_LV[7] = System.Convert.ToInt32(valuesList[16] as string);
		_temp.m_LV[8] = System.Convert.ToInt32(valuesList[17] as string);
		_temp.m_LV[9] = System.Convert.ToInt32(valuesList[18] as string);
		_temp.m_LV[10] = System.Convert.ToInt32(valuesList[19] as string);
		_temp.m_LV[11] = System.Convert.ToInt32(valuesList[20] as string);
		_temp.m_LV[12] = System.Convert.ToInt32(valuesList[21] as string);
		_temp.m_LV[13] = System.Convert.ToInt32(valuesList[22] as string);
		_temp.m_LV[14] = System.Convert.ToInt32(valuesList[23] as string);
		_temp.m_LV[15] = System.Convert.ToInt32(valuesList[24] as string);
		_temp.m_LV[16] = System.Convert.ToInt32(valuesList[25] as string);
		_temp.m_LV[17] = System.Convert.ToInt32(valuesList[26] as string);
		_temp.m_LV[18] = System.Convert.ToInt32(valuesList[27] as string);
		_temp.m_LV[19] = System.Convert.ToInt32(valuesList[28] as string);
		_temp.m_LV[20] = System.Convert.ToInt32(valuesList[29] as string);
		_temp.m_LV[21] = System.Convert.ToInt32(valuesList[30] as string);
		_temp.m_LV[22] = System.Convert.ToInt32(valuesList[31] as string);
		_temp.m_LV[23] = System.Convert.ToInt32(valuesList[32] as string);
		_temp.m_LV[24] = System.Convert.ToInt32(valuesList[33] as string);
		_temp.m_LV[25] = System.Convert.ToInt32(valuesList[34] as string);
		_temp.m_LV[26] = System.Convert.ToInt32(valuesList[35] as string);
		_temp.m_LV[27] = System.Convert.ToInt32(valuesList[36] as string);
		_temp.m_LV[28] = System.Convert.ToInt32(valuesList[37] as string);
		_temp.m_LV[29] = System.Convert.ToInt32(valuesList[38] as string);
		_temp.m_Name = System.Convert.ToInt32(valuesList[3] as string);
		_temp.m_UIType = System.Convert.ToInt32(valuesList[2] as string);

		// A repeated key is only logged here. Dictionary.Add then throws ArgumentException, so the
		// entry already stored under that key is kept and the exception leaves this method.
		if(_object.ContainsKey(nkey) )
		{
			UnityEngine.Debug.Log(nkey);
		}
		_object.Add(nkey, _temp);
	}
}
}
