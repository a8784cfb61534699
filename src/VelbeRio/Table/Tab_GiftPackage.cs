/*
 * Loads gift-package rows, each holding an ID, a keep time, an icon and six integer gift entries,
 * into the caller's dictionary as Tab_GiftPackage objects. TableManager.ReaderPList calls
 * SerializableTable with each row. The gift entries are read through GetGiftbyIndex.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_GiftPackage
	{ 
		public Tab_GiftPackage(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// The keep time is in column 2 and the icon in column 3. Gift slot i comes from column
		/// i+4, so slot 5 is column 9. MAX_RECORD works out to 10.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_KEEPTIME = (int)2,
			ID_ICON = (int)3,
			ID_GIFT_1 = (int)4,
			ID_GIFT_2 = (int)5,
			ID_GIFT_3 = (int)6,
			ID_GIFT_4 = (int)7,
			ID_GIFT_5 = (int)8,
			ID_GIFT_6 = (int)9,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/public/gift/GiftPackage.txt";
		private int[] m_Gift = new int[ 6 ];
		private int m_ID;
		private int m_Icon;
		private int m_KeepTime;
		/// <summary>
		/// Indices outside 0 to 5 return -1. Index 0 returns the value parsed from column 4.
		/// </summary>
		public int GetGiftbyIndex( int idx )
		{ 
			if ( idx >= 0 && idx < 6 )
				return m_Gift[ idx];
			return -1;
		}
		/// <summary>
		/// This is a fixed value that must match the array size and the bound in GetGiftbyIndex.
		/// </summary>
		public int GetGiftCount()
		{
			return 6;
		}
		public int ID
		{
			get{ return m_ID; }
		}
		public int Icon
		{
			get{ return m_Icon; }
		}
		public int KeepTime
		{
			get{ return m_KeepTime; }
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
			// A row with 9 columns throws because 10 > 9.
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_GiftPackage data = new Tab_GiftPackage();
			// A non-string cell parses as 0, and text that is not a number throws a
			// FormatException.
			data.m_Gift[0] = Convert.ToInt32(valuesList[(int)_ID.ID_GIFT_1] as string);
			data.m_Gift[1] = Convert.ToInt32(valuesList[(int)_ID.ID_GIFT_2] as string);
			data.m_Gift[2] = Convert.ToInt32(valuesList[(int)_ID.ID_GIFT_3] as string);
			data.m_Gift[3] = Convert.ToInt32(valuesList[(int)_ID.ID_GIFT_4] as string);
			data.m_Gift[4] = Convert.ToInt32(valuesList[(int)_ID.ID_GIFT_5] as string);
			data.m_Gift[5] = Convert.ToInt32(valuesList[(int)_ID.ID_GIFT_6] as string);
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			data.m_Icon = Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
			data.m_KeepTime = Convert.ToInt32(valuesList[(int)_ID.ID_KEEPTIME] as string);
			// On a repeated key, the key is logged, and then Add throws.
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
