/*
 * Loads gift rows, each an integer ID, an integer type and ten unparsed text parameters, into the
 * caller's dictionary, one Tab_Gift per row. LoadTable registers SerializableTable with
 * TableManager.ReaderPList, which calls it once per row. The parameters are read by index, from 0
 * to GetGiftParCount minus 1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_Gift
	{ 
		public Tab_Gift(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// The type is in column 2, and parameter slot i comes from column i+3, so slot 0 is column
		/// 3 and slot 9 is column 12. MAX_RECORD works out to 13.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_GIFTTYPE = (int)2,
			ID_GIFTPAR_1 = (int)3,
			ID_GIFTPAR_2 = (int)4,
			ID_GIFTPAR_3 = (int)5,
			ID_GIFTPAR_4 = (int)6,
			ID_GIFTPAR_5 = (int)7,
			ID_GIFTPAR_6 = (int)8,
			ID_GIFTPAR_7 = (int)9,
			ID_GIFTPAR_8 = (int)10,
			ID_GIFTPAR_9 = (int)11,
			ID_GIFTPAR_10 = (int)12,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/public/gift/Gift.txt";
		/// <summary>
		/// The parameters are stored as raw strings, and a non-string cell becomes null. The size
		/// 10 matches both the getter bound and the count.
		/// </summary>
		private string[] m_GiftPar = new string[ 10 ];
		private int m_GiftType;
		private int m_ID;
		/// <summary>
		/// An out-of-range index, such as 10, returns string.Empty and does not throw.
		/// </summary>
		public string GetGiftParbyIndex( int idx )
		{ 
			if ( idx >= 0 && idx < 10 )
				return m_GiftPar[ idx];
			return string.Empty;
		}
		public int GetGiftParCount()
		{
			return 10;
		}
		public int GiftType
		{
			get{ return m_GiftType; }
		}
		public int ID
		{
			get{ return m_ID; }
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
			// A row of 12 columns fails this check because 13 > 12.
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_Gift data = new Tab_Gift();
			data.m_GiftPar[0] = valuesList[(int)_ID.ID_GIFTPAR_1] as string;
			data.m_GiftPar[1] = valuesList[(int)_ID.ID_GIFTPAR_2] as string;
			data.m_GiftPar[2] = valuesList[(int)_ID.ID_GIFTPAR_3] as string;
			data.m_GiftPar[3] = valuesList[(int)_ID.ID_GIFTPAR_4] as string;
			data.m_GiftPar[4] = valuesList[(int)_ID.ID_GIFTPAR_5] as string;
			data.m_GiftPar[5] = valuesList[(int)_ID.ID_GIFTPAR_6] as string;
			data.m_GiftPar[6] = valuesList[(int)_ID.ID_GIFTPAR_7] as string;
			data.m_GiftPar[7] = valuesList[(int)_ID.ID_GIFTPAR_8] as string;
			data.m_GiftPar[8] = valuesList[(int)_ID.ID_GIFTPAR_9] as string;
			data.m_GiftPar[9] = valuesList[(int)_ID.ID_GIFTPAR_10] as string;
			// Convert.ToInt32 gives 0 for a null cell and throws a FormatException on non-numeric
			// text.
			data.m_GiftType = Convert.ToInt32(valuesList[(int)_ID.ID_GIFTTYPE] as string);
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			// A duplicate key is logged, and then Add throws, ending the load.
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
