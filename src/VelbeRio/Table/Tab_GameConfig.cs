/*
 * Loads general configuration rows, each an integer ID plus twelve unparsed text parameters, into
 * the caller's dictionary, one Tab_GameConfig per row. TableManager.ReaderPList calls
 * SerializableTable for each row. Parameters are read through GetParambyIndex with indices from 0
 * to GetParamCount minus 1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_GameConfig
	{ 
		public Tab_GameConfig(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// Parameter n sits in column n+1, so parameter slot i comes from column i+2. MAX_RECORD
		/// works out to 14.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_PARAM01 = (int)2,
			ID_PARAM02 = (int)3,
			ID_PARAM03 = (int)4,
			ID_PARAM04 = (int)5,
			ID_PARAM05 = (int)6,
			ID_PARAM06 = (int)7,
			ID_PARAM07 = (int)8,
			ID_PARAM08 = (int)9,
			ID_PARAM09 = (int)10,
			ID_PARAM10 = (int)11,
			ID_PARAM11 = (int)12,
			ID_PARAM12 = (int)13,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/public/config/GameConfig.txt";
		private int m_ID;
		/// <summary>
		/// The parameters stay as strings, so interpreting them is left to the caller. A cell that
		/// is not a string is stored as null.
		/// </summary>
		private string[] m_Param = new string[ 12 ];
		public int ID
		{
			get{ return m_ID; }
		}
		/// <summary>
		/// Index 0 returns column 2 and index 11 returns column 13. Indices outside 0 to 11 return
		/// string.Empty, while a stored null is returned as null.
		/// </summary>
		public string GetParambyIndex( int idx )
		{ 
			if ( idx >= 0 && idx < 12 )
				return m_Param[ idx];
			return string.Empty;
		}
		public int GetParamCount()
		{
			return 12;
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
			// A row with 13 columns throws here. Rows with 14 or more pass.
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_GameConfig data = new Tab_GameConfig();
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			data.m_Param[0] = valuesList[(int)_ID.ID_PARAM01] as string;
			data.m_Param[1] = valuesList[(int)_ID.ID_PARAM02] as string;
			data.m_Param[2] = valuesList[(int)_ID.ID_PARAM03] as string;
			data.m_Param[3] = valuesList[(int)_ID.ID_PARAM04] as string;
			data.m_Param[4] = valuesList[(int)_ID.ID_PARAM05] as string;
			data.m_Param[5] = valuesList[(int)_ID.ID_PARAM06] as string;
			data.m_Param[6] = valuesList[(int)_ID.ID_PARAM07] as string;
			data.m_Param[7] = valuesList[(int)_ID.ID_PARAM08] as string;
			data.m_Param[8] = valuesList[(int)_ID.ID_PARAM09] as string;
			data.m_Param[9] = valuesList[(int)_ID.ID_PARAM10] as string;
			data.m_Param[10] = valuesList[(int)_ID.ID_PARAM11] as string;
			data.m_Param[11] = valuesList[(int)_ID.ID_PARAM12] as string;
			// A duplicate key is logged, and then Add throws.
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
