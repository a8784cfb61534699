/*
 * Parses rows that hold an ID, a weight, a rank, a type and two raw text values, and stores one
 * Tab_GachaLotterySetting per row in the caller's dictionary. TableManager.ReaderPList drives
 * SerializableTable row by row.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_GachaLotterySetting
	{ 
		public Tab_GachaLotterySetting(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// Column order in the file is weights (2), rank (3), type (4), then the two text columns
		/// (5 and 6). MAX_RECORD works out to 7.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_LOTTERYWEIGHTS = (int)2,
			ID_RANK = (int)3,
			ID_LOTTERYTYPE = (int)4,
			ID_PRO_1 = (int)5,
			ID_PRO_2 = (int)6,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/public/gacha/GachaLotterySetting.txt";
		private int m_ID;
		private int m_LotteryType;
		private int m_LotteryWeights;
		private int m_Rank;
		/// <summary>
		/// The two text values are kept as unparsed strings. A cell that is not a string is stored
		/// as null.
		/// </summary>
		private string[] m_Pro = new string[ 2 ];
		public int ID
		{
			get{ return m_ID; }
		}
		public int LotteryType
		{
			get{ return m_LotteryType; }
		}
		public int LotteryWeights
		{
			get{ return m_LotteryWeights; }
		}
		/// <summary>
		/// Index 0 returns column 5 and index 1 returns column 6. Any other index gives
		/// string.Empty.
		/// </summary>
		public string GetProbyIndex( int idx )
		{ 
			if ( idx >= 0 && idx < 2 )
				return m_Pro[ idx];
			return string.Empty;
		}
		public int GetProCount()
		{
			return 2;
		}
		public int Rank
		{
			get{ return m_Rank; }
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
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_GachaLotterySetting data = new Tab_GachaLotterySetting();
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			data.m_LotteryType = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYTYPE] as string);
			data.m_LotteryWeights = Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYWEIGHTS] as string);
			// These values are not converted, so any text is accepted.
			data.m_Pro[0] = valuesList[(int)_ID.ID_PRO_1] as string;
			data.m_Pro[1] = valuesList[(int)_ID.ID_PRO_2] as string;
			data.m_Rank = Convert.ToInt32(valuesList[(int)_ID.ID_RANK] as string);
			// A duplicate key is logged, and then Add throws.
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
