/*
 * Reads the OnLineReward table into Tab_OnLineReward records of three integers: ID, time and
 * reward. LoadTable hands SerializableTable to TableManager.ReaderPList as the callback and throws
 * a TableException if the reader returns false. Each callback call checks the column count, parses
 * the three cells and adds the object under nkey.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_OnLineReward
	{
		/// <summary>
		/// Column 1 is never read. Time comes from column 2 and reward from column 3, so a row
		/// needs at least 4 columns.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0	, // 
			ID_TIME	= 2	, // 精确到分钟
			ID_REWARD	= 3	, // 物品ID
			MAX_RECORD		= 4,
		}

		//--------------------------------------------------------
		// 常量定义
		//--------------------------------------------------------
		const string			TAB_FILE_DATA	= "Table/public/lottery/OnLineReward.txt";
		//--------------------------------------------------------
		// 成员变量
		//--------------------------------------------------------
		int						m_ID		;
		int						m_Reward	;
		int						m_Time		;


		//--------------------------------------------------------
		// 成员函数
		//--------------------------------------------------------
		public Tab_OnLineReward(){}

		public static string GetInstanceFile() { return TAB_FILE_DATA;}
		public int ID{get { return m_ID;}}  
		public int Reward{get { return m_Reward;}}  
		public int Time{get { return m_Time;}}  
					
		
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
			// A 3-column row throws here because 4 > 3. Rows longer than 4 columns pass and the
			// extra cells are ignored.
			if ( (int)_ID.MAX_RECORD>valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}

			Tab_OnLineReward  _obj = new Tab_OnLineReward();

			// A null cell becomes 0, while an empty or non-numeric string throws FormatException
			// and stops the load.
			_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_obj.m_Reward = Convert.ToInt32(valuesList[(int)_ID.ID_REWARD] as string);
			_obj.m_Time = Convert.ToInt32(valuesList[(int)_ID.ID_TIME] as string);
			// Only logs a duplicate key, and the Add below throws ArgumentException for it.
			if ( _object.ContainsKey( nkey ) )
			{
				UnityEngine.Debug.Log( nkey.ToString() );
			}
			// The object is stored under nkey, which is not checked against m_ID.
			_object.Add( nkey, _obj );

		}
	}
}
