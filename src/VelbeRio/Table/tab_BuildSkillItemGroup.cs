/*
 * Loads the building skill item group table into Tab_BuildSkillItemGroup records. Each record
 * holds an ID and two parallel ten-slot arrays, Item and Lock, read through by-index getters.
 * LoadTable gives TableManager.ReaderPList the path from GetInstanceFile and a delegate wrapping
 * SerializableTable. SerializableTable takes one row's cells, a key and a target dictionary, and
 * rejects rows shorter than MAX_RECORD. It then fills slot i of both arrays from the matching ITEM
 * and LOCK columns and adds the record under the key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable()]
	public class Tab_BuildSkillItemGroup
	{
		private const string TAB_FILE_DATA = "Table/public/build/BuildSkillItemGroup.txt";
		/// <summary>
		/// ID_ID is 0 and ID_ITEM_1 is pinned to 2, leaving column 1 unread. After that ITEM and
		/// LOCK alternate, so ITEM_k is column 2k and LOCK_k is column 2k + 1. The sequence ends
		/// with LOCK_10 at 21 and MAX_RECORD at 22.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_ITEM_1 = 2,
			ID_LOCK_1,
			ID_ITEM_2,
			ID_LOCK_2,
			ID_ITEM_3,
			ID_LOCK_3,
			ID_ITEM_4,
			ID_LOCK_4,
			ID_ITEM_5,
			ID_LOCK_5,
			ID_ITEM_6,
			ID_LOCK_6,
			ID_ITEM_7,
			ID_LOCK_7,
			ID_ITEM_8,
			ID_LOCK_8,
			ID_ITEM_9,
			ID_LOCK_9,
			ID_ITEM_10,
			ID_LOCK_10,
			MAX_RECORD,
		};
		private int m_ID;
		public int ID
		{
			get
			{
				return m_ID;
				
			}
		}
		/// <summary>
		/// Slot i holds column 2i + 2, so ITEM_1 to ITEM_10 are columns 2, 4 and so on up to 20.
		/// Lock slot i is the cell right after it.
		/// </summary>
		private int[] m_Item = new int[10];
		/// <summary>
		/// Returns slot idx for 0 to 9 and -1 otherwise. Because a parsed cell can be -1 too, bound
		/// idx by GetItemCount when the difference matters.
		/// </summary>
		public int GetItembyIndex(int idx)
		{
			if( idx >= 0 && idx < 10 )
			{
				return m_Item[idx];
			}
			
			return -1;
		}
		/// <summary>
		/// Constant 10, equal to the length of both arrays, so one loop over it can read Item and
		/// Lock slot by slot.
		/// </summary>
		public int GetItemCount()
		{
			return 10;
		}
		
		/// <summary>
		/// Slot i holds column 2i + 3. For example, slot 4 is LOCK_5 at column 11, next to Item
		/// slot 4 at column 10.
		/// </summary>
		private int[] m_Lock = new int[10];
		/// <summary>
		/// Follows the same bounds rule as GetItembyIndex: idx 0 to 9 are read, and any other idx
		/// gives -1.
		/// </summary>
		public int GetLockbyIndex(int idx)
		{
			if( idx >= 0 && idx < 10 )
			{
				return m_Lock[idx];
			}
			
			return -1;
		}
		public int GetLockCount()
		{
			return 10;
		}
		
		
		public static string GetInstanceFile()
		{
			return global::VelbeRio.Table.Tab_BuildSkillItemGroup.TAB_FILE_DATA;
		}	
		
		/// <summary>
		/// Returns true, or throws a TableException naming the file when ReaderPList reports
		/// failure.
		/// </summary>
		public static bool LoadTable( Dictionary<int, object> _tab )
		{
			if( !TableManager.ReaderPList( global::VelbeRio.Table.Tab_BuildSkillItemGroup.GetInstanceFile(), new SerializableTable( global::VelbeRio.Table.Tab_BuildSkillItemGroup.SerializableTable ), _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", new object[] { global::VelbeRio.Table.Tab_BuildSkillItemGroup.GetInstanceFile() } );
			}
			
			return true;
		}

		/// <summary>
		/// Parses one row into a record under nkey in _object. All 21 cells it reads, column 0 and
		/// columns 2 to 21, are integers read with Convert.ToInt32. Empty or non-numeric text
		/// throws FormatException, an out-of-range number throws OverflowException, and a
		/// non-string cell becomes null and gives 0.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			// Fewer than 22 cells throws; any cells past column 21 are ignored.
			if( ( int )( global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.MAX_RECORD	 )	> valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[] { global::VelbeRio.Table.Tab_BuildSkillItemGroup.GetInstanceFile(), global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.MAX_RECORD, valuesList.Count } );
			}

			Tab_BuildSkillItemGroup temp = new Tab_BuildSkillItemGroup();
			// The record's ID is column 0; it is not checked against nkey.
			temp.m_ID	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ID	 ]	as string);
			// Adding and then subtracting ID_ITEM_1 cancels, so the index is the named column
			// itself: for ID_ITEM_2, 4 + 2 - 2 = 4.
			temp.m_Item[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_2	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[2] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_3	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[3] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_4	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[4] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_5	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[5] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_6	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[6] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_7	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[7] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_8	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[8] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_9	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Item[9] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_10	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			// The Lock lines use the same cancelling offset, so LOCK_10 reads column 21, the last
			// one the length check requires.
			temp.m_Lock[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_1	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_2	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[2] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_3	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[3] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_4	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[4] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_5	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[5] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_6	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[6] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_7	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[7] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_8	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[8] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_9	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			temp.m_Lock[9] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_LOCK_10	 + (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1 - (int)global::VelbeRio.Table.Tab_BuildSkillItemGroup._ID.ID_ITEM_1	 ] as string );
			
			// A repeated nkey is written to the log, and Add then throws ArgumentException with
			// the first record still stored.
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log( nkey.ToString() );
			}
			
			_object.Add( nkey, temp );
		}
	}
}
