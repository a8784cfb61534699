/*
 * Loads rows that each hold an ID and thirty integer lottery entries, and puts one
 * Tab_GachaLotteryPackageSetting into the caller's dictionary per row. LoadTable gives the file
 * path and SerializableTable to TableManager.ReaderPList, which calls SerializableTable with each
 * row's values. Callers then read the entries through GetLotterybyIndex, stepping from 0 to
 * GetLotteryCount.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_GachaLotteryPackageSetting
	{ 
		public Tab_GachaLotteryPackageSetting(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// Lottery entry n sits in column n+1, so array slot i comes from column i+2. For example,
		/// slot 0 comes from column 2 and slot 29 from column 31. MAX_RECORD works out to 32.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_LOTTERY_1 = (int)2,
			ID_LOTTERY_2 = (int)3,
			ID_LOTTERY_3 = (int)4,
			ID_LOTTERY_4 = (int)5,
			ID_LOTTERY_5 = (int)6,
			ID_LOTTERY_6 = (int)7,
			ID_LOTTERY_7 = (int)8,
			ID_LOTTERY_8 = (int)9,
			ID_LOTTERY_9 = (int)10,
			ID_LOTTERY_10 = (int)11,
			ID_LOTTERY_11 = (int)12,
			ID_LOTTERY_12 = (int)13,
			ID_LOTTERY_13 = (int)14,
			ID_LOTTERY_14 = (int)15,
			ID_LOTTERY_15 = (int)16,
			ID_LOTTERY_16 = (int)17,
			ID_LOTTERY_17 = (int)18,
			ID_LOTTERY_18 = (int)19,
			ID_LOTTERY_19 = (int)20,
			ID_LOTTERY_20 = (int)21,
			ID_LOTTERY_21 = (int)22,
			ID_LOTTERY_22 = (int)23,
			ID_LOTTERY_23 = (int)24,
			ID_LOTTERY_24 = (int)25,
			ID_LOTTERY_25 = (int)26,
			ID_LOTTERY_26 = (int)27,
			ID_LOTTERY_27 = (int)28,
			ID_LOTTERY_28 = (int)29,
			ID_LOTTERY_29 = (int)30,
			ID_LOTTERY_30 = (int)31,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/public/gacha/GachaLotteryPackageSetting.txt";
		private int m_ID;
		/// <summary>
		/// The size 30 must match both the bound in GetLotterybyIndex and the value returned by
		/// GetLotteryCount. Changing one without the others breaks the indexing.
		/// </summary>
		private int[] m_Lottery = new int[ 30 ];
		public int ID
		{
			get{ return m_ID; }
		}
		/// <summary>
		/// For an out-of-range index such as 30 or -1, the method returns -1 instead of throwing.
		/// Index 0 returns the value parsed from column 2.
		/// </summary>
		public int GetLotterybyIndex( int idx )
		{ 
			if ( idx >= 0 && idx < 30 )
				return m_Lottery[ idx];
			return -1;
		}
		/// <summary>
		/// This is a fixed constant, not computed from the array, so it stays 30 regardless of what
		/// the row held.
		/// </summary>
		public int GetLotteryCount()
		{
			return 30;
		}
		public static  bool LoadTable( Dictionary<int,object> _tab ) 
		{
			if( !TableManager.ReaderPList( GetInstanceFile(), SerializableTable, _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
			}
			return true;
		}
		public static void SerializableTable( ArrayList valuesList ,int nkey, Dictionary< int,object> _object) 
		{
			// A row with 31 columns throws here because 32 > 31. The check runs before any
			// parsing, so no partial object is created.
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_GachaLotteryPackageSetting data = new Tab_GachaLotteryPackageSetting();
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			// The slots are filled in order, each from its own fixed column. A non-string cell
			// becomes 0 through the null-to-zero conversion, and non-numeric text throws a
			// FormatException.
			data.m_Lottery[0] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_1] as string);
			data.m_Lottery[1] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_2] as string);
			data.m_Lottery[2] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_3] as string);
			data.m_Lottery[3] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_4] as string);
			data.m_Lottery[4] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_5] as string);
			data.m_Lottery[5] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_6] as string);
			data.m_Lottery[6] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_7] as string);
			data.m_Lottery[7] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_8] as string);
			data.m_Lottery[8] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_9] as string);
			data.m_Lottery[9] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_10] as string);
			data.m_Lottery[10] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_11] as string);
			data.m_Lottery[11] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_12] as string);
			data.m_Lottery[12] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_13] as string);
			data.m_Lottery[13] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_14] as string);
			data.m_Lottery[14] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_15] as string);
			data.m_Lottery[15] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_16] as string);
			data.m_Lottery[16] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_17] as string);
			data.m_Lottery[17] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_18] as string);
			data.m_Lottery[18] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_19] as string);
			data.m_Lottery[19] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_20] as string);
			data.m_Lottery[20] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_21] as string);
			data.m_Lottery[21] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_22] as string);
			data.m_Lottery[22] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_23] as string);
			data.m_Lottery[23] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_24] as string);
			data.m_Lottery[24] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_25] as string);
			data.m_Lottery[25] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_26] as string);
			data.m_Lottery[26] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_27] as string);
			data.m_Lottery[27] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_28] as string);
			data.m_Lottery[28] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_29] as string);
			data.m_Lottery[29] = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERY_30] as string);
			// On a duplicate key, the key is logged and then Add throws, which ends the load at
			// that row.
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
