/*
 * Reads the NodeFunction table into Tab_NodeFunction records of integers: an ID, a trigger, a
 * condition with two condition parameters, cooling time, counter, lifespan, a function ID and
 * eight function parameters. LoadTable registers SerializableTable as the per-call callback of
 * TableManager.ReaderPList and throws a TableException when the reader returns false. Each
 * callback call validates the column count, parses the cells with Convert.ToInt32 and adds the new
 * object to the caller's dictionary under nkey.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_NodeFunction
	{
		/// <summary>
		/// Column 1 is never read. Columns 4 and 5 are the condition parameters, and columns 10 to
		/// 17 are the function parameters.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0	, // 
			ID_TRIGGER	= 2	, // 0:事件类型
			ID_CONDITION	= 3	, // 1:精确判断or或运算符  2:精确判断   3:大于   4:大于等于 5:等于  6:小于   7:小于等于
			ID_CPAR_1	= 4	, // 1:触发事件参数
			ID_CPAR_2	= 5	, // 
			ID_COOLINGTIME	= 6	, // 触发后冷却时间（单位：秒）
			ID_COUNTER	= 7	, // 计数器
			ID_LIFESPAN	= 8	, // 生命期，冷却时间+生命期到后，自动注销（单位：秒）
			ID_FUNCTIONID	= 9	, // 0:物品采集功能
			ID_PAR_1	= 10	, // 0：获得物品ID,1：获得物品数量
			ID_PAR_2	= 11	, // 
			ID_PAR_3	= 12	, // 
			ID_PAR_4	= 13	, // 
			ID_PAR_5	= 14	, // 
			ID_PAR_6	= 15	, // 
			ID_PAR_7	= 16	, // 
			ID_PAR_8	= 17	, // 
			MAX_RECORD		= 18,
		}

		//--------------------------------------------------------
		// 常量定义
		//--------------------------------------------------------
		const string			TAB_FILE_DATA	= "Table/public/build/NodeFunction.txt";
		//--------------------------------------------------------
		// 成员变量
		//--------------------------------------------------------
		int						m_Condition	;
		/// <summary>
		/// Slot 0 is column 4 and slot 1 is column 5. The literal 2 in GetCParbyIndex and
		/// GetCParCount must match this length.
		/// </summary>
		int[]					m_CPar = new int[2];
		int						m_CoolingTime;
		int						m_Counter	;
		int						m_FunctionID;
		int						m_ID		;
		int						m_Lifespan	;
		int[]					m_Par = new int[8];
		int						m_Trigger	;


		//--------------------------------------------------------
		// 成员函数
		//--------------------------------------------------------
		public Tab_NodeFunction(){}

		public static string GetInstanceFile() { return TAB_FILE_DATA;}
		/// <summary>
		/// Returns -1 for an index other than 0 or 1, which is also a value a cell could hold.
		/// </summary>
		public int GetCParbyIndex(int idx)
		{
			if ( idx >= 0 && idx < 2 )
			{
				return m_CPar[idx];
			}
			return -1;
		}
		public int GetCParCount() {return 2;}
		public int Condition{get { return m_Condition;}}  
		public int CoolingTime{get { return m_CoolingTime;}}  
		public int Counter{get { return m_Counter;}}  
		public int FunctionID{get { return m_FunctionID;}}  
		public int ID{get { return m_ID;}}  
		public int Lifespan{get { return m_Lifespan;}}  
		/// <summary>
		/// Valid indexes are 0 to 7, and anything else returns -1.
		/// </summary>
		public int GetParbyIndex(int idx)
		{
			if ( idx >= 0 && idx < 8 )
			{
				return m_Par[idx];
			}
			return -1;
		}
		public int GetParCount() {return 8;}
		public int Trigger{get { return m_Trigger;}}  
					
		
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
			// Needs at least 18 columns, up to column 17. A 17-column row throws, and longer rows
			// pass with their extra cells ignored.
			if ( (int)_ID.MAX_RECORD>valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}

			Tab_NodeFunction  _obj = new Tab_NodeFunction();

			// The assignments follow field order, not column order. Each one looks up its column
			// through the enum, so reordering these lines changes nothing, but editing an enum
			// value changes which column a field reads.
			_obj.m_CPar[0] = Convert.ToInt32(valuesList[(int)_ID.ID_CPAR_1] as string);
			_obj.m_CPar[1] = Convert.ToInt32(valuesList[(int)_ID.ID_CPAR_2] as string);
			_obj.m_Condition = Convert.ToInt32(valuesList[(int)_ID.ID_CONDITION] as string);
			_obj.m_CoolingTime = Convert.ToInt32(valuesList[(int)_ID.ID_COOLINGTIME] as string);
			_obj.m_Counter = Convert.ToInt32(valuesList[(int)_ID.ID_COUNTER] as string);
			_obj.m_FunctionID = Convert.ToInt32(valuesList[(int)_ID.ID_FUNCTIONID] as string);
			_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_obj.m_Lifespan = Convert.ToInt32(valuesList[(int)_ID.ID_LIFESPAN] as string);
			// Par slot k comes from column 10 + k, so slot 7 comes from column 17.
			_obj.m_Par[0] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_1] as string);
			_obj.m_Par[1] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_2] as string);
			_obj.m_Par[2] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_3] as string);
			_obj.m_Par[3] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_4] as string);
			_obj.m_Par[4] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_5] as string);
			_obj.m_Par[5] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_6] as string);
			_obj.m_Par[6] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_7] as string);
			_obj.m_Par[7] = Convert.ToInt32(valuesList[(int)_ID.ID_PAR_8] as string);
			_obj.m_Trigger = Convert.ToInt32(valuesList[(int)_ID.ID_TRIGGER] as string);
			// A duplicate nkey is logged, and then Add throws ArgumentException for it.
			if ( _object.ContainsKey( nkey ) )
			{
				UnityEngine.Debug.Log( nkey.ToString() );
			}
			// The key is nkey, not m_ID, and the two are not compared.
			_object.Add( nkey, _obj );

		}
	}
}
