/*
 * Loads friend-favor rows from a table file into a dictionary supplied by the caller, one
 * Tab_FriendFavor object per row. LoadTable hands the file path and SerializableTable to
 * TableManager.ReaderPList, which calls SerializableTable with each row's column values and its
 * key. The parsed values are then read through getter-only properties.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_FriendFavor
	{ 
		public Tab_FriendFavor(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// Column positions within a row. Column 1 is never read. MAX_RECORD is one past the
		/// highest position (5 here), so it is the fewest columns a row may have.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_LEVEL = (int)2,
			ID_NAME = (int)3,
			ID_EXP = (int)4,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/public/friend/FriendFavor.txt";
		private int m_EXP;
		private int m_ID;
		private int m_Level;
		private int m_Name;
		public int EXP
		{
			get{ return m_EXP; }
		}
		public int ID
		{
			get{ return m_ID; }
		}
		public int Level
		{
			get{ return m_Level; }
		}
		public int Name
		{
			get{ return m_Name; }
		}
		/// <summary>
		/// Returns true or throws. If the reader reports failure, a TableException naming the file
		/// is thrown instead of returning false.
		/// </summary>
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
			// Only short rows are rejected: a row with 4 columns throws, while a row with 6 or
			// more is accepted and the extra columns are ignored.
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_FriendFavor data = new Tab_FriendFavor();
			data.m_EXP = Convert.ToInt32(valuesList[(int)_ID.ID_EXP] as string);
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			data.m_Level = Convert.ToInt32(valuesList[(int)_ID.ID_LEVEL] as string);
			data.m_Name = Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);
			// A duplicate key is logged first, and then Dictionary.Add throws, so the load stops
			// at that row with the key already in the log.
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
