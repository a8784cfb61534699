/*
 * Builds Tab_NewPrivilege records from the NewPrivilege table, each holding an integer ID, a type,
 * a description and five parameters, all parsed as integers. LoadTable passes SerializableTable to
 * TableManager.ReaderPList as the row callback and throws a TableException if the reader returns
 * false. Each callback call parses one row's strings and adds the new object to the shared
 * dictionary under nkey.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_NewPrivilege
	{
		/// <summary>
		/// Column 1 is never read. The description sits in column 2 and the type in column 3, the
		/// reverse of the field and assignment order, so only these numbers decide which column
		/// fills which field.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0	, // 
			ID_DESC	= 2	, // 权限描述
			ID_TYPE	= 3	, // 权限类型
			ID_PARAM_1	= 4	, // 权限参数1
			ID_PARAM_2	= 5	, // 权限参数2
			ID_PARAM_3	= 6	, // 权限参数3
			ID_PARAM_4	= 7	, // 权限参数4
			ID_PARAM_5	= 8	, // 权限参数5
			MAX_RECORD		= 9,
		}

		//--------------------------------------------------------
		// 常量定义
		//--------------------------------------------------------
		const string			TAB_FILE_DATA	= "Table/public/iap/NewPrivilege.txt";
		//--------------------------------------------------------
		// 成员变量
		//--------------------------------------------------------
		int						m_ID		;
		int						m_Type		;
		int						m_Desc		;
		/// <summary>
		/// Slot k comes from column k + 4, so slot 0 is column 4 and slot 4 is column 8.
		/// </summary>
		int[]					m_Param = new int[5];


		//--------------------------------------------------------
		// 成员函数
		//--------------------------------------------------------
		public Tab_NewPrivilege(){}

		public static string GetInstanceFile() { return TAB_FILE_DATA;}
		public int ID{get { return m_ID;}}  
		/// <summary>
		/// Returns -1 for any index outside 0 to 4, so callers cannot tell a stored -1 from a bad
		/// index.
		/// </summary>
		public int GetParambyIndex(int idx)
		{
			if ( idx >= 0 && idx < 5 )
			{
				return m_Param[idx];
			}
			return -1;
		}
		public int GetParamCount() {return 5;}
		public int Type{get { return m_Type;}}  
		public int Desc{get { return m_Desc;}}  
					
		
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
			if ( (int)_ID.MAX_RECORD>valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}

			Tab_NewPrivilege  _obj = new Tab_NewPrivilege();

			// Convert.ToInt32 gives 0 for a null cell, which includes a non-string cell after the
			// as cast. It throws FormatException on an empty or non-numeric string and
			// OverflowException beyond the int range.
			_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_obj.m_Param[0] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_1] as string);
			_obj.m_Param[1] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_2] as string);
			_obj.m_Param[2] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_3] as string);
			_obj.m_Param[3] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_4] as string);
			_obj.m_Param[4] = Convert.ToInt32(valuesList[(int)_ID.ID_PARAM_5] as string);
			_obj.m_Type = Convert.ToInt32(valuesList[(int)_ID.ID_TYPE] as string);
			_obj.m_Desc = Convert.ToInt32(valuesList[(int)_ID.ID_DESC] as string);
			// Duplicates are logged, but the Add below still throws ArgumentException for them.
			if ( _object.ContainsKey( nkey ) )
			{
				UnityEngine.Debug.Log( nkey.ToString() );
			}
			// The object is keyed by nkey, not by m_ID, and nothing here checks that the two
			// agree.
			_object.Add( nkey, _obj );

		}
	}
}
