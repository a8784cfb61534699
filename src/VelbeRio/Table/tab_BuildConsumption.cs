/*
 * Loads the building consumption table into Tab_BuildConsumption records. Grouped columns are kept
 * in small fixed arrays, each read through a by-index getter and a count getter. LoadTable gives
 * TableManager.ReaderPList the path from GetInstanceFile and a delegate wrapping
 * SerializableTable. SerializableTable takes one row's cells, a key and a target dictionary,
 * rejects rows shorter than MAX_RECORD, parses every column into a new record and adds it under
 * the key. The arrays are filled only there, so the getters read values fixed at load time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable()]
	public class Tab_BuildConsumption
	{
		private const string TAB_FILE_DATA = "Table/public/build/BuildConsumption.txt";
		/// <summary>
		/// ID_ID is 0 and ID_COREBUILDINGLV is pinned to 2, so column 1 is never read. The numbered
		/// columns interleave: NEED, LEVEL and BUILDID sit at 6, 7, 8 and then 9, 10, 11, while RES
		/// and QUANTITY alternate from 14 to 19. MAX_RECORD is 22.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_COREBUILDINGLV = 2,
			ID_PRESTIGE,
			ID_ACHIEVEMENT_1,
			ID_ACHIEVEMENT_2,
			ID_NEED_1,
			ID_LEVEL_1,
			ID_BUILDID_1,
			ID_NEED_2,
			ID_LEVEL_2,
			ID_BUILDID_2,
			ID_BUILDTIME,
			ID_IAPCOST,
			ID_RES_1,
			ID_QUANTITY_1,
			ID_RES_2,
			ID_QUANTITY_2,
			ID_RES_3,
			ID_QUANTITY_3,
			ID_BUILDITEM,
			ID_ITEMQUANTITY,
			MAX_RECORD,
		};
		/// <summary>
		/// Slot 0 is column 4 and slot 1 is column 5.
		/// </summary>
		private int[] m_Achievement = new int[2];
		/// <summary>
		/// Returns the slot for idx 0 or 1 and -1 otherwise. A stored -1 looks the same, so compare
		/// idx with GetAchievementCount when that matters.
		/// </summary>
		public int GetAchievementbyIndex(int idx)
		{
			if( idx >= 0 && idx < 2 )
			{
				return m_Achievement[idx];
			}
			
			return -1;
		}
		/// <summary>
		/// Each count getter returns a constant equal to its array's length, so the two must change
		/// together if a column group grows.
		/// </summary>
		public int GetAchievementCount()
		{
			return 2;
		}
		
		/// <summary>
		/// Slot 0 is column 8 and slot 1 is column 11, three apart because the NEED and LEVEL
		/// columns sit between them.
		/// </summary>
		private int[] m_BuildID = new int[2];
		public int GetBuildIDbyIndex(int idx)
		{
			if( idx >= 0 && idx < 2 )
			{
				return m_BuildID[idx];
			}
			
			return -1;
		}
		public int GetBuildIDCount()
		{
			return 2;
		}
		
		private int m_BuildItem;
		public int BuildItem
		{
			get
			{
				return m_BuildItem;
				
			}
		}
		private int m_BuildTime;
		public int BuildTime
		{
			get
			{
				return m_BuildTime;
				
			}
		}
		private int m_CoreBuildingLV;
		public int CoreBuildingLV
		{
			get
			{
				return m_CoreBuildingLV;
				
			}
		}
		private int m_ID;
		public int ID
		{
			get
			{
				return m_ID;
				
			}
		}
		private int m_IapCost;
		public int IapCost
		{
			get
			{
				return m_IapCost;
				
			}
		}
		private int m_ItemQuantity;
		public int ItemQuantity
		{
			get
			{
				return m_ItemQuantity;
				
			}
		}
		/// <summary>
		/// Slot 0 is column 7 and slot 1 is column 10. Slot i belongs with Need and BuildID slot i.
		/// </summary>
		private int[] m_Level = new int[2];
		public int GetLevelbyIndex(int idx)
		{
			if( idx >= 0 && idx < 2 )
			{
				return m_Level[idx];
			}
			
			return -1;
		}
		public int GetLevelCount()
		{
			return 2;
		}
		
		/// <summary>
		/// Slot 0 is column 6 and slot 1 is column 9.
		/// </summary>
		private int[] m_Need = new int[2];
		public int GetNeedbyIndex(int idx)
		{
			if( idx >= 0 && idx < 2 )
			{
				return m_Need[idx];
			}
			
			return -1;
		}
		public int GetNeedCount()
		{
			return 2;
		}
		
		private int m_Prestige;
		public int Prestige
		{
			get
			{
				return m_Prestige;
				
			}
		}
		/// <summary>
		/// Slot i is column 15 + 2i, right after Res slot i; for example, slot 2 is column 19.
		/// </summary>
		private int[] m_Quantity = new int[3];
		public int GetQuantitybyIndex(int idx)
		{
			if( idx >= 0 && idx < 3 )
			{
				return m_Quantity[idx];
			}
			
			return -1;
		}
		public int GetQuantityCount()
		{
			return 3;
		}
		
		/// <summary>
		/// Slot i is column 14 + 2i, so slots 0, 1 and 2 read columns 14, 16 and 18 and pair with
		/// Quantity slot i.
		/// </summary>
		private int[] m_Res = new int[3];
		public int GetResbyIndex(int idx)
		{
			if( idx >= 0 && idx < 3 )
			{
				return m_Res[idx];
			}
			
			return -1;
		}
		public int GetResCount()
		{
			return 3;
		}
		
		
		public static string GetInstanceFile()
		{
			return global::VelbeRio.Table.Tab_BuildConsumption.TAB_FILE_DATA;
		}	
		
		/// <summary>
		/// Never returns false: a failed ReaderPList call is turned into a TableException naming
		/// the file.
		/// </summary>
		public static bool LoadTable( Dictionary<int, object> _tab )
		{
			if( !TableManager.ReaderPList( global::VelbeRio.Table.Tab_BuildConsumption.GetInstanceFile(), new SerializableTable( global::VelbeRio.Table.Tab_BuildConsumption.SerializableTable ), _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", new object[] { global::VelbeRio.Table.Tab_BuildConsumption.GetInstanceFile() } );
			}
			
			return true;
		}

		/// <summary>
		/// Turns one row's cells into a record keyed by nkey in _object. Every column here is an
		/// integer read with Convert.ToInt32. Text such as "" or "2.5" throws FormatException,
		/// values beyond the int range throw OverflowException, and a non-string cell becomes null
		/// and parses as 0.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			// Rows with fewer than 22 cells throw; extra trailing cells are ignored.
			if( ( int )( global::VelbeRio.Table.Tab_BuildConsumption._ID.MAX_RECORD	 )	> valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[] { global::VelbeRio.Table.Tab_BuildConsumption.GetInstanceFile(), global::VelbeRio.Table.Tab_BuildConsumption._ID.MAX_RECORD, valuesList.Count } );
			}

			Tab_BuildConsumption temp = new Tab_BuildConsumption();
			// Each array index adds ID_ACHIEVEMENT_1 and subtracts it again, so it equals the
			// first term. For ID_ACHIEVEMENT_2 that is 5 + 4 - 4 = 5, and the offset cancels the
			// same way for every array filled below.
			temp.m_Achievement[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Achievement[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_2	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_BuildID[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_BUILDID_1	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_BuildID[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_BUILDID_2	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_BuildItem	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_BUILDITEM	 ]	as string);
			temp.m_BuildTime	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_BUILDTIME	 ]	as string);
			temp.m_CoreBuildingLV	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_COREBUILDINGLV	 ]	as string);
			temp.m_ID	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ID	 ]	as string);
			temp.m_IapCost	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_IAPCOST	 ]	as string);
			temp.m_ItemQuantity	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ITEMQUANTITY	 ]	as string);
			temp.m_Level[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_LEVEL_1	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Level[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_LEVEL_2	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Need[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_NEED_1	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Need[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_NEED_2	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Prestige	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_PRESTIGE	 ]	as string);
			temp.m_Quantity[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_QUANTITY_1	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Quantity[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_QUANTITY_2	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Quantity[2] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_QUANTITY_3	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Res[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_RES_1	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Res[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_RES_2	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			temp.m_Res[2] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_RES_3	 + (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1 - (int)global::VelbeRio.Table.Tab_BuildConsumption._ID.ID_ACHIEVEMENT_1	 ] as string );
			
			// A duplicate nkey is logged, and then Add throws ArgumentException, keeping the first
			// record.
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log( nkey.ToString() );
			}
			
			_object.Add( nkey, temp );
		}
	}
}
