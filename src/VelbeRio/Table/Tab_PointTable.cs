/*
 * Builds Tab_PointTable records from the PointTable table, each holding a point value and fourteen
 * integer per-class values. Unlike the other tables here, it has no ID column: column 0 is read as
 * the point value. LoadTable gives SerializableTable to TableManager.ReaderPList as the callback
 * and throws a TableException on a false result. The callback parses each row and adds the object
 * to the dictionary under nkey.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_PointTable
	{
		/// <summary>
		/// Column 1 is never read. Columns 2 to 15 are the fourteen class values, and MAX_RECORD,
		/// 16, is one past column 15.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_POINT	= 0	, // 点数
			ID_CLASS_1	= 2	, // 对应班1名额
			ID_CLASS_2	= 3	, // 对应班2名额
			ID_CLASS_3	= 4	, // 对应班3名额
			ID_CLASS_4	= 5	, // 对应班4名额
			ID_CLASS_5	= 6	, // 对应班5名额
			ID_CLASS_6	= 7	, // 对应班6名额
			ID_CLASS_7	= 8	, // 对应班7名额
			ID_CLASS_8	= 9	, // 对应班8名额
			ID_CLASS_9	= 10	, // 对应班9名额
			ID_CLASS_10	= 11	, // 对应班10名额
			ID_CLASS_11	= 12	, // 对应班11名额
			ID_CLASS_12	= 13	, // 对应班12名额
			ID_CLASS_13	= 14	, // 对应班13名额
			ID_CLASS_14	= 15	, // 对应班14名额
			MAX_RECORD		= 16,
		}

		//--------------------------------------------------------
		// 常量定义
		//--------------------------------------------------------
		const string			TAB_FILE_DATA	= "Table/public/army/PointTable.txt";
		//--------------------------------------------------------
		// 成员变量
		//--------------------------------------------------------
		int[]					m_Class = new int[14];
		/// <summary>
		/// Read from column 0, the position every other table in this namespace uses for its ID.
		/// There is no ID property, so nkey is the only key a record has.
		/// </summary>
		int						m_Point		;


		//--------------------------------------------------------
		// 成员函数
		//--------------------------------------------------------
		public Tab_PointTable(){}

		public static string GetInstanceFile() { return TAB_FILE_DATA;}
		/// <summary>
		/// Accepts indexes 0 to 13. Any other index returns -1, which a cell could also hold.
		/// </summary>
		public int GetClassbyIndex(int idx)
		{
			if ( idx >= 0 && idx < 14 )
			{
				return m_Class[idx];
			}
			return -1;
		}
		/// <summary>
		/// This literal must match the array length 14 and the bound in GetClassbyIndex.
		/// </summary>
		public int GetClassCount() {return 14;}
		public int Point{get { return m_Point;}}  
					
		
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
			// A 15-column row throws because 16 > 15. Extra columns beyond 15 pass unread.
			if ( (int)_ID.MAX_RECORD>valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}

			Tab_PointTable  _obj = new Tab_PointTable();

			// Class slot k reads column k + 2, so slot 0 reads column 2 and slot 13 reads column
			// 15.
			_obj.m_Class[0] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_1] as string);
			_obj.m_Class[1] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_2] as string);
			_obj.m_Class[2] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_3] as string);
			_obj.m_Class[3] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_4] as string);
			_obj.m_Class[4] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_5] as string);
			_obj.m_Class[5] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_6] as string);
			_obj.m_Class[6] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_7] as string);
			_obj.m_Class[7] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_8] as string);
			_obj.m_Class[8] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_9] as string);
			_obj.m_Class[9] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_10] as string);
			_obj.m_Class[10] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_11] as string);
			_obj.m_Class[11] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_12] as string);
			_obj.m_Class[12] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_13] as string);
			_obj.m_Class[13] = Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_14] as string);
			// A null cell gives 0, and an empty or non-numeric string throws FormatException.
			_obj.m_Point = Convert.ToInt32(valuesList[(int)_ID.ID_POINT] as string);
			// A duplicate nkey is logged here, and Add then throws ArgumentException for it.
			if ( _object.ContainsKey( nkey ) )
			{
				UnityEngine.Debug.Log( nkey.ToString() );
			}
			_object.Add( nkey, _obj );

		}
	}
}
