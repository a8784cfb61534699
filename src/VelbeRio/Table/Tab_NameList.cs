/*
 * Turns rows of the NameList text table into Tab_NameList records, each holding an integer ID and
 * eight strings. LoadTable hands the static SerializableTable method to TableManager.ReaderPList
 * as a callback, together with the caller's dictionary. Each call of that callback checks the
 * column count, fills a new object and adds it to the dictionary under nkey. After loading, the
 * getters only read the fields, and nothing shown here changes them.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_NameList
	{
		/// <summary>
		/// Gives each field's column position in valuesList. Column 1 is never read. MAX_RECORD is
		/// the minimum column count, one past the last column used, which is 9.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0	, // 
			ID_LANGUAGES_1	= 2	, // 简体中文
			ID_LANGUAGES_2	= 3	, // 日文假名
			ID_LANGUAGES_3	= 4	, // 英文
			ID_LANGUAGES_4	= 5	, // 泰文
			ID_LANGUAGES_5	= 6	, // 繁体中文
			ID_LANGUAGES_6	= 7	, // 印尼文
			ID_LANGUAGES_7	= 8	, // 德文
			ID_LANGUAGES_8	= 9	, // 法文
			MAX_RECORD		= 10,
		}

		//--------------------------------------------------------
		// 常量定义
		//--------------------------------------------------------
		const string			TAB_FILE_DATA	= "Table/public/config/NameList.txt";
		//--------------------------------------------------------
		// 成员变量
		//--------------------------------------------------------
		int						m_ID		;
		/// <summary>
		/// Slot 0 comes from column 2 and slot 7 from column 9. The length 8 must match the literal
		/// bound in GetLanguagesbyIndex and the value GetLanguagesCount returns.
		/// </summary>
		string[]				m_Languages = new string[8];


		//--------------------------------------------------------
		// 成员函数
		//--------------------------------------------------------
		public Tab_NameList(){}

		public static string GetInstanceFile() { return TAB_FILE_DATA;}
		public int ID{get { return m_ID;}}  
		/// <summary>
		/// An index outside 0 to 7, such as -1 or 8, returns string.Empty instead of throwing. A
		/// valid slot can still hold null if its column was not a string.
		/// </summary>
		public string GetLanguagesbyIndex(int idx)
		{
			if ( idx >= 0 && idx < 8 )
			{
				return m_Languages[idx];
			}
			return string.Empty;
		}
		public int GetLanguagesCount() {return 8;}
		
					
		
		//--------------------------------------------------------
		// 静态函数
		//--------------------------------------------------------
		public static bool LoadTable(Dictionary<int, object> _tab)
		{

			if ( !TableManager.ReaderPList( GetInstanceFile(), new SerializableTable( SerializableTable ), _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
			}

			return true;
		}

		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			// Only too few columns fail. With 9 columns 10 > 9 throws, while a row of 12 columns
			// passes and columns 10 and 11 are ignored.
			if ( (int)_ID.MAX_RECORD>valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}

			Tab_NameList  _obj = new Tab_NameList();

			// If the cell is not a string, the as cast gives null and Convert.ToInt32 turns null
			// into 0. An empty or non-numeric string throws FormatException.
			_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_obj.m_Languages[0] = valuesList[(int)_ID.ID_LANGUAGES_1] as string;
			_obj.m_Languages[1] = valuesList[(int)_ID.ID_LANGUAGES_2] as string;
			_obj.m_Languages[2] = valuesList[(int)_ID.ID_LANGUAGES_3] as string;
			_obj.m_Languages[3] = valuesList[(int)_ID.ID_LANGUAGES_4] as string;
			_obj.m_Languages[4] = valuesList[(int)_ID.ID_LANGUAGES_5] as string;
			_obj.m_Languages[5] = valuesList[(int)_ID.ID_LANGUAGES_6] as string;
			_obj.m_Languages[6] = valuesList[(int)_ID.ID_LANGUAGES_7] as string;
			_obj.m_Languages[7] = valuesList[(int)_ID.ID_LANGUAGES_8] as string;
			// A repeated key is only logged here. Dictionary.Add then throws ArgumentException, so
			// the duplicate still stops the load.
			if ( _object.ContainsKey( nkey ) )
			{
				UnityEngine.Debug.Log( nkey.ToString() );
			}
			_object.Add( nkey, _obj );

		}
	}
}
