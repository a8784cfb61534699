/*
 * Loads the building relationship table into a caller-supplied dictionary of read-only records.
 * LoadTable passes the path from GetInstanceFile, a SerializableTable delegate wrapping this
 * class's SerializableTable, and the dictionary to TableManager.ReaderPList. SerializableTable
 * takes one row's cells as an ArrayList plus a key. It checks the cell count against MAX_RECORD,
 * parses each column into a new Tab_BuildRelationship, and adds the record to the dictionary. The
 * dictionary is the only state shared between calls. Records expose getters only, so nothing
 * outside SerializableTable can change them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	/// <summary>
	/// One read-only record per row of the building relationship table, with twenty RB values.
	/// </summary>
	[Serializable()]
	public class Tab_BuildRelationship
	{
		/// <summary>
		/// GetInstanceFile returns this path, and both error messages embed it, so a load failure
		/// from this class names this file.
		/// </summary>
		private const string TAB_FILE_DATA = "Table/public/build/BuildRelationship.txt";
		/// <summary>
		/// Column 1 is skipped, since ID_CANREMOVE restarts at 2. RB_1..RB_20 occupy columns 4 to
		/// 23, so MAX_RECORD is 24.
		/// </summary>
		private enum _ID
		{
			/// <summary>
			/// ID_ID takes no explicit value, so it follows this entry and becomes 0.
			/// </summary>
			INVLAID_INDEX = -1,
			ID_ID,
			/// <summary>
			/// Setting 2 here makes ID_LEVELUP 3 and ID_RB_1 4. Changing this value shifts every
			/// later column and MAX_RECORD with it.
			/// </summary>
			ID_CANREMOVE = 2,
			ID_LEVELUP,
			ID_RB_1,
			ID_RB_2,
			ID_RB_3,
			ID_RB_4,
			ID_RB_5,
			ID_RB_6,
			ID_RB_7,
			ID_RB_8,
			ID_RB_9,
			ID_RB_10,
			ID_RB_11,
			ID_RB_12,
			ID_RB_13,
			ID_RB_14,
			ID_RB_15,
			ID_RB_16,
			ID_RB_17,
			ID_RB_18,
			ID_RB_19,
			ID_RB_20,
			/// <summary>
			/// MAX_RECORD is one past the last column (ID_RB_20 is 23), so it equals the minimum
			/// cell count of 24. Adding any entry before it raises that minimum for every row.
			/// </summary>
			MAX_RECORD,
		};
		private int m_CanRemove;
		public int CanRemove
		{
			get
			{
				return m_CanRemove;
				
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
		private int m_LevelUp;
		public int LevelUp
		{
			get
			{
				return m_LevelUp;
				
			}
		}
		/// <summary>
		/// Slot i holds RB_(i+1), read from column i+4. For example, slot 19 is column 23. The
		/// length 20 is repeated in the bounds check and in GetRBCount.
		/// </summary>
		private int[] m_RB = new int[20];
		/// <summary>
		/// An out-of-range index returns -1, the same as a stored -1.
		/// </summary>
		public int GetRBbyIndex(int idx)
		{
			// The literal 20 must match the array length. For example, idx 19 returns the value
			// read from column 23, while idx 20 or -1 falls through to -1.
			if( idx >= 0 && idx < 20 )
			{
				return m_RB[idx];
			}
			
			return -1;
		}
		/// <summary>
		/// A caller looping from 0 to this count stays inside the range GetRBbyIndex accepts, so
		/// its -1 fallback is not reached.
		/// </summary>
		public int GetRBCount()
		{
			return 20;
		}
		
		
		public static string GetInstanceFile()
		{
			return global::VelbeRio.Table.Tab_BuildRelationship.TAB_FILE_DATA;
		}	
		
		/// <summary>
		/// Returns true or throws; false never comes back.
		/// </summary>
		public static bool LoadTable( Dictionary<int, object> _tab )
		{
			// Only a false result from ReaderPList is turned into an exception here. Exceptions
			// thrown inside SerializableTable are not caught in this method and pass straight out
			// of LoadTable.
			if( !TableManager.ReaderPList( global::VelbeRio.Table.Tab_BuildRelationship.GetInstanceFile(), new SerializableTable( global::VelbeRio.Table.Tab_BuildRelationship.SerializableTable ), _tab ) )
			{
				// The file path fills the {0} slot of the message, and the exception built by
				// ErrorReader is thrown from here.
				throw TableException.ErrorReader( "Load File{0} Fail!!!", new object[] { global::VelbeRio.Table.Tab_BuildRelationship.GetInstanceFile() } );
			}
			
			return true;
		}

		/// <summary>
		/// The key is the caller's nkey, independent of the parsed ID column.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			// Rows with fewer than 24 cells are rejected. Longer rows pass and the extra cells are
			// dropped.
			if( ( int )( global::VelbeRio.Table.Tab_BuildRelationship._ID.MAX_RECORD	 )	> valuesList.Count )
			{
				// The MAX_RECORD enum value and the actual valuesList.Count fill the message's {1}
				// and {2} slots. For example, a 23-cell row reports 23.
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[] { global::VelbeRio.Table.Tab_BuildRelationship.GetInstanceFile(), global::VelbeRio.Table.Tab_BuildRelationship._ID.MAX_RECORD, valuesList.Count } );
			}

			// A non-string cell reads as null and becomes 0. Empty or non-numeric text throws
			// FormatException and stops loading.
			Tab_BuildRelationship temp = new Tab_BuildRelationship();
			// Fields are filled in name order, not column order. Order does not matter, because
			// each assignment reads one fixed cell, and a throw at any point abandons temp before
			// it is added.
			temp.m_CanRemove	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_CANREMOVE	 ]	as string);
			// Convert.ToInt32 on a string allows surrounding whitespace and a leading sign. Text
			// outside the int range throws OverflowException, which also stops the load.
			temp.m_ID	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_ID	 ]	as string);
			temp.m_LevelUp	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_LEVELUP	 ]	as string);
			// "+ ID_RB_1 - ID_RB_1" cancels out, so each index is the named column itself. For
			// example, ID_RB_1 is column 4.
			temp.m_RB[0] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			// Each following line moves one slot and one column forward together, so slot n always
			// reads column n+4. Keep that offset if lines are added or reordered.
			temp.m_RB[1] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_2	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[2] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_3	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[3] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_4	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[4] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_5	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[5] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_6	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[6] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_7	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[7] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_8	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[8] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_9	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[9] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_10	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[10] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_11	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[11] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_12	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[12] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_13	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[13] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_14	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[14] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_15	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[15] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_16	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[16] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_17	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[17] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_18	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			temp.m_RB[18] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_19	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			// Column 23 is the highest index the length check guarantees to exist, so this read
			// cannot go past the end of valuesList.
			temp.m_RB[19] = Convert.ToInt32( valuesList[(int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_20	 + (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1 - (int)global::VelbeRio.Table.Tab_BuildRelationship._ID.ID_RB_1	 ] as string );
			
			// A duplicate key is only logged. Add then throws, so the load fails and the earlier
			// record is kept.
			if( _object.ContainsKey( nkey ) )
			{
				// Only the key is logged, not the file name, so this message alone does not say
				// which table held the repeat.
				Debug.Log( nkey.ToString() );
			}
			
			// This line is reached only after every cell has parsed, so a row that throws leaves
			// no partial record in the dictionary.
			_object.Add( nkey, temp );
		}
	}
}
