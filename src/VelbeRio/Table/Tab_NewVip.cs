/*
 * Loads the NewVip table into Tab_NewVip records holding an integer ID, a level, a level-up point
 * value and seventeen integer privilege values. LoadTable gives SerializableTable to
 * TableManager.ReaderPList as the callback and turns a false result into a thrown TableException.
 * The callback rejects rows with too few columns, parses every used cell with Convert.ToInt32 and
 * adds the object under nkey. The accessor methods then read the stored values.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_NewVip
	{
		/// <summary>
		/// Column 1 is never read. Columns 4 to 20 hold the seventeen privilege values, and
		/// MAX_RECORD, 21, is one past column 20.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0	, // 
			ID_LEVEL	= 2	, // VIP等级
			ID_LEVELUPPOINT	= 3	, // 下一等级累充积分
			ID_PRIVILEGE_1	= 4	, // 增益资源铜币
			ID_PRIVILEGE_2	= 5	, // 
			ID_PRIVILEGE_3	= 6	, // 
			ID_PRIVILEGE_4	= 7	, // 
			ID_PRIVILEGE_5	= 8	, // 
			ID_PRIVILEGE_6	= 9	, // 
			ID_PRIVILEGE_7	= 10	, // 
			ID_PRIVILEGE_8	= 11	, // 
			ID_PRIVILEGE_9	= 12	, // 
			ID_PRIVILEGE_10	= 13	, // 
			ID_PRIVILEGE_11	= 14	, // 
			ID_PRIVILEGE_12	= 15	, // 
			ID_PRIVILEGE_13	= 16	, // 
			ID_PRIVILEGE_14	= 17	, // 
			ID_PRIVILEGE_15	= 18	, // 
			ID_PRIVILEGE_16	= 19	, // 
			ID_PRIVILEGE_17	= 20	, // 
			MAX_RECORD		= 21,
		}

		//--------------------------------------------------------
		// 常量定义
		//--------------------------------------------------------
		const string			TAB_FILE_DATA	= "Table/public/iap/NewVip.txt";
		//--------------------------------------------------------
		// 成员变量
		//--------------------------------------------------------
		int						m_ID		;
		int						m_Level		;
		int						m_LevelUpPoint;
		/// <summary>
		/// The length 17 is repeated as a literal in GetPrivilegebyIndex and GetPrivilegeCount
		/// rather than read from the array, so all three must change together.
		/// </summary>
		int[]					m_Privilege = new int[17];


		//--------------------------------------------------------
		// 成员函数
		//--------------------------------------------------------
		public Tab_NewVip(){}

		public static string GetInstanceFile() { return TAB_FILE_DATA;}
		public int ID{get { return m_ID;}}  
		public int Level{get { return m_Level;}}  
		public int LevelUpPoint{get { return m_LevelUpPoint;}}  
		/// <summary>
		/// An index outside 0 to 16 returns -1 instead of throwing. For example, 17 returns -1 even
		/// though GetPrivilegeCount reports 17.
		/// </summary>
		public int GetPrivilegebyIndex(int idx)
		{
			if ( idx >= 0 && idx < 17 )
			{
				return m_Privilege[idx];
			}
			return -1;
		}
		public int GetPrivilegeCount() {return 17;}
					
		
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
			// A row of 20 columns fails here because 21 > 20, while rows of 21 or more columns
			// pass and any extra cells are ignored.
			if ( (int)_ID.MAX_RECORD>valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}

			Tab_NewVip  _obj = new Tab_NewVip();

			_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			// Privilege slot k reads column k + 4. For example, slot 0 reads column 4 and slot 16
			// reads column 20.
			_obj.m_Privilege[0] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_1] as string);
			_obj.m_Privilege[1] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_2] as string);
			_obj.m_Privilege[2] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_3] as string);
			_obj.m_Privilege[3] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_4] as string);
			_obj.m_Privilege[4] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_5] as string);
			_obj.m_Privilege[5] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_6] as string);
			_obj.m_Privilege[6] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_7] as string);
			_obj.m_Privilege[7] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_8] as string);
			_obj.m_Privilege[8] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_9] as string);
			_obj.m_Privilege[9] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_10] as string);
			_obj.m_Privilege[10] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_11] as string);
			_obj.m_Privilege[11] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_12] as string);
			_obj.m_Privilege[12] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_13] as string);
			_obj.m_Privilege[13] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_14] as string);
			_obj.m_Privilege[14] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_15] as string);
			_obj.m_Privilege[15] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_16] as string);
			_obj.m_Privilege[16] = Convert.ToInt32(valuesList[(int)_ID.ID_PRIVILEGE_17] as string);
			// Level and LevelUpPoint are set after the privileges. Each line reads its own column
			// by enum value, so this order has no effect on the result.
			_obj.m_Level = Convert.ToInt32(valuesList[(int)_ID.ID_LEVEL] as string);
			_obj.m_LevelUpPoint = Convert.ToInt32(valuesList[(int)_ID.ID_LEVELUPPOINT] as string);
			// Only logs a repeated key. Dictionary.Add on the next line throws ArgumentException
			// for it anyway.
			if ( _object.ContainsKey( nkey ) )
			{
				UnityEngine.Debug.Log( nkey.ToString() );
			}
			_object.Add( nkey, _obj );

		}
	}
}
