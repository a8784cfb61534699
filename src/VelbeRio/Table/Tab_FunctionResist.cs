/*
 * Reads a two-integer-per-row table, an ID and a ResistID, into a dictionary supplied by the
 * caller through TableManager.ReaderPList. SerializableTable runs once for each row.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_FunctionResist
	{ 
		public Tab_FunctionResist(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// Column 1 is skipped. MAX_RECORD works out to 3, so every row needs at least three
		/// columns.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_RESISTID = (int)2,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/client/skill/FunctionResist.txt";
		private int m_ID;
		private int m_ResistID;
		public int ID
		{
			get{ return m_ID; }
		}
		public int ResistID
		{
			get{ return m_ResistID; }
		}
		public static  bool LoadTable( Dictionary<int,object> _tab ) 
		{
			if( !TableManager.ReaderPList( GetInstanceFile(), SerializableTable, _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
			}
			return true;
		}
		/// <summary>
		/// The record is stored under nkey as given by the reader, not under the parsed ID, so the
		/// two may differ.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList ,int nkey, Dictionary< int,object> _object) 
		{
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_FunctionResist data = new Tab_FunctionResist();
			// When a column is not a string, "as string" gives null, and Convert.ToInt32 turns
			// null into 0. Non-numeric text throws a FormatException instead.
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			data.m_ResistID = Convert.ToInt32(valuesList[(int)_ID.ID_RESISTID] as string);
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
