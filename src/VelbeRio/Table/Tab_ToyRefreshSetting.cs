/*
 * Represents one row of a refresh settings table. LoadTable gives TableManager.ReaderPList the
 * file path from GetInstanceFile, the SerializableTable method and a dictionary. SerializableTable
 * converts one row's cell strings into an instance and stores it in that dictionary under nkey.
 * Each instance holds an ID, a free refresh count, a float coefficient and thirty LV integers. The
 * LV values are read by index through a getter that returns -1 outside 0 to 29.
 */
using System.Collections;
using System.Globalization;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_ToyRefreshSetting
{
	/// <summary>
	/// 表格code size。
	/// </summary>
	private enum _ID
	{
		/// <summary>
		/// These are column indices. No member is named for 1, and the cell at index 1 is never
		/// read. LVn sits at column n+3: LV1 is 4 and LV30 is 33, so a row needs MAX_RECORD 34
		/// cells.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_REFRESHCOEFFICIENT = 2,
		ID_FREEREFRESHCOUNT = 3,
		ID_LV1 = 4,
		ID_LV2 = 5,
		ID_LV3 = 6,
		ID_LV4 = 7,
		ID_LV5 = 8,
		ID_LV6 = 9,
		ID_LV7 = 10,
		ID_LV8 = 11,
		ID_LV9 = 12,
		ID_LV10 = 13,
		ID_LV11 = 14,
		ID_LV12 = 15,
		ID_LV13 = 16,
		ID_LV14 = 17,
		ID_LV15 = 18,
		ID_LV16 = 19,
		ID_LV17 = 20,
		ID_LV18 = 21,
		ID_LV19 = 22,
		ID_LV20 = 23,
		ID_LV21 = 24,
		ID_LV22 = 25,
		ID_LV23 = 26,
		ID_LV24 = 27,
		ID_LV25 = 28,
		ID_LV26 = 29,
		ID_LV27 = 30,
		ID_LV28 = 31,
		ID_LV29 = 32,
		ID_LV30 = 33,
		MAX_RECORD = 34,
	};

	/// <summary>
	/// Tab Data file define here~
	/// </summary>
	private const string TAB_FILE_DATA = "Table/public/lottery/ToyRefreshSetting.txt";

	private int m_FreeRefreshCount;
	private int m_ID;
	/// <summary>
	/// This is the only non-integer field. It is parsed from column 2 with the invariant culture.
	/// </summary>
	private float m_RefreshCoefficient;
	/// <summary>
	/// m_LV[i] comes from column i+4. The size 30 must stay equal to the bound in GetLVbyIndex and
	/// the value returned by GetLVCount.
	/// </summary>
	private int[] m_LV = new int[30];

	public Tab_ToyRefreshSetting(){
	}

	/// <summary>
	/// Get file.
	/// </summary>
	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Get attribute FreeRefreshCount.
	/// </summary>
	public int FreeRefreshCount
	{
		get { return m_FreeRefreshCount; }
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
		// A negative index or an index of 30 or more returns -1 rather than throwing. For example,
		// idx 0 gives the LV1 cell from column 4.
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
		// Hard-coded to match the length of m_LV.
		return 30;
	}

	/// <summary>
	/// Get attribute RefreshCoefficient.
	/// </summary>
	public float RefreshCoefficient
	{
		get { return m_RefreshCoefficient; }
	}

	/// <summary>
	/// Load .
	/// </summary>
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		// A false result from ReaderPList becomes a thrown exception, so callers see either true
		// or an exception.
		if( false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable,  _tab ))
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object>  _object )
	{
		// Only a row with fewer than 34 cells is rejected. Extra cells beyond index 33 are
		// accepted and ignored.
		if ((int)_ID.MAX_RECORD > valuesList.Count)
		{
			throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
		}

		Tab_ToyRefreshSetting  _temp = new Tab_ToyRefreshSetting();
		// A cell that is not a string becomes null through "as string", and Convert.ToInt32 then
		// gives 0. Non-numeric text throws FormatException.
		_temp.m_FreeRefreshCount = System.Convert.ToInt32(valuesList[3] as string);
		_temp.m_ID = System.Convert.ToInt32(valuesList[0] as string);
		// Columns 4 to 33 fill m_LV[0] to m_LV[29] in order. For example, m_LV[10] reads column
		// 14.
		_temp.m_LV[0] = System.Convert.ToInt32(valuesList[4] as string);
		_temp.m_LV[1] = System.Convert.ToInt32(valuesList[5] as string);
		_temp.m_LV[2] = System.Convert.ToInt32(valuesList[6] as string);
		_temp.m_LV[3] = System.Convert.ToInt32(valuesList[7] as string);
		_temp.m_LV[4] = System.Convert.ToInt32(valuesList[8] as string);
		_temp.m_LV[5] = System.Convert.ToInt32(valuesList[9] as string);
		_temp.m_LV[6] = System.Convert.ToInt32(valuesList[10] as string);
		_temp.m_LV[7] = System.Convert.ToInt32(valuesList[11] as string);
		_temp.m_LV[8] = System.Convert.ToInt32(valuesList[12] as string);
		_temp.m_LV[9] = System.Convert.ToInt32(valuesList[13] as string);
		_temp.m_LV[10] = System.Convert.ToInt32(valuesList[14] as string);
		_temp.m_LV[11] = System.Convert.ToInt32(valuesList[15] as string);
		_temp.m_LV[12] = System.Convert.ToInt32(valuesList[16] as string);
		_temp.m_LV[13] = System.Convert.ToInt32(valuesList[17] as string);
		_temp.m_LV[14] = System.Convert.ToInt32(valuesList[18] as string);
		_temp.m_LV[15] = System.Convert.ToInt32(valuesList[19] as string);
		_temp.m_LV[16] = System.Convert.ToInt32(valuesList[20] as string);
		_temp.m_LV[17] = System.Convert.ToInt32(valuesList[21] as string);
		_temp.m_LV[18] = System.Convert.ToInt32(valuesList[22] as string);
		_temp.m_LV[19] = System.Convert.ToInt32(valuesList[23] as string);
		_temp.m_LV[20] = System.Convert.ToInt32(valuesList[24] as string);
		_temp.m_LV[21] = System.Convert.ToInt32(valuesList[25] as string);
		_temp.m_LV[22] = System.Convert.ToInt32(valuesList[26] as string);
		_temp.m_LV[23] = System.Convert.ToInt32(valuesList[27] as string);
		_temp.m_LV[24] = System.Convert.ToInt32(valuesList[28] as string);
		_temp.m_LV[25] = System.Convert.ToInt32(valuesList[29] as string);
		_temp.m_LV[26] = System.Convert.ToInt32(valuesList[30] as string);
		_temp.m_LV[27] = System.Convert.ToInt32(valuesList[31] as string);
		_temp.m_LV[28] = System.Convert.ToInt32(valuesList[32] as string);
		_temp.m_LV[29] = System.Convert.ToInt32(valuesList[33] as string);
		// Convert.ToSingle parses with the invariant culture, so the file's decimal point reads
		// the same on every locale. A null cell gives 0.
		_temp.m_RefreshCoefficient = System.Convert.ToSingle(valuesList[2] as string, CultureInfo.InvariantCulture);

		// A duplicate key is logged, and then Dictionary.Add throws ArgumentException. The earlier
		// entry stays in place.
		if(_object.ContainsKey(nkey) )
		{
			UnityEngine.Debug.Log(nkey);
		}
		_object.Add(nkey, _temp);
	}
}
}
