/*
 * Turns rows of the map location table into Tab_Location records that expose read-only values.
 * LoadTable gives TableManager.ReaderPList the file path, the caller's dictionary and
 * SerializableTable as a delegate. SerializableTable reads one row's cells at the column positions
 * fixed by _ID, converts them, and adds the record under the key it is given. Once built, a record
 * is only read through its properties and the index getters over its two-element arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace VelbeRio.Table
{
	/// <summary>
	/// One map location from Location.txt. Rows need at least 18 columns.
	/// </summary>
	[SerializableAttribute]
	public class Tab_Location
	{
		/// <summary>
		/// The path is relative and is reached through GetInstanceFile, which both error messages
		/// also use.
		/// </summary>
		private const string TAB_FILE_DATA = "Table/public/map/Location.txt";


		public Tab_Location()
		{

		}


		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}


		public int AutoOccupied
		{
			get
			{
				return m_AutoOccupied;
			}
		}


		public int BattleSenceID
		{
			get
			{
				return m_BattleSenceID;
			}
		}


		public int Defend
		{
			get
			{
				return m_Defend;
			}
		}


		public int Entrance
		{
			get
			{
				return m_Entrance;
			}
		}



		/// <summary>
		/// Index 0..1. Any other index returns -1, and so do the other two-element getters.
		/// </summary>
		public int GetExploreTriggerbyIndex( int idx )
		{
			// The bound of 2 matches the array sizes in the field initializers and the Count
			// methods, so changing one means changing all three. For example, idx 2 returns -1
			// instead of throwing IndexOutOfRangeException.
			if( idx >= 0 && idx < 2 )
			{
				return m_ExploreTrigger[idx];
			}
			return -1;
		}

		public int GetExploreTriggerCount()
		{
			return 2;
		}


		public int GetExplorebyIndex( int idx )
		{
			if( idx >= 0 && idx < 2 )
			{
				return m_Explore[idx];
			}
			return -1;
		}

		public int GetExploreCount()
		{
			return 2;
		}


		public int ID
		{
			get
			{
				return m_ID;
			}
		}


		public int IsBoss
		{
			get
			{
				return m_IsBoss;
			}
		}



		public int GetLimitbyIndex( int idx )
		{
			if( idx >= 0 && idx < 2 )
			{
				return m_Limit[idx];
			}
			return -1;
		}

		public int GetLimitCount()
		{
			return 2;
		}


		public int Model
		{
			get
			{
				return m_Model;
			}
		}


		public int WarFunction
		{
			get
			{
				return m_WarFunction;
			}
		}



		public int GetWarTriggerbyIndex( int idx )
		{
			if( idx >= 0 && idx < 2 )
			{
				return m_WarTrigger[idx];
			}
			return -1;
		}

		public int GetWarTriggerCount()
		{
			return 2;
		}


		public int LocationNameID
		{
			get
			{
				return m_LocationNameID;
			}
		}



		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			// A false result from the reader turns into an exception here, so the method returns
			// only when the reader reports success.
			if( !TableManager.ReaderPList( 
					 GetInstanceFile(),
			         new SerializableTable( SerializableTable ),
			         _tab ) )
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		/// <summary>
		/// Stores the record under nkey. Numeric cells that are blank become 0, and malformed ones
		/// throw FormatException.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			// For example, a 17-cell row throws here, while a 20-cell row passes and its cells 18
			// and 19 are never read.
			if( ( int )_ID.MAX_RECORD > valuesList.Count )
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
						 GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}
			
			
			Tab_Location pTable = new Tab_Location();
						
			// These assignments are not in column order; each one picks its cell through the _ID
			// position. A cell that isn't a string turns into null through as and then into 0, so
			// it is not rejected.
			pTable.m_AutoOccupied =  Convert.ToInt32(valuesList[(int)_ID.ID_AUTOOCCUPIED] as string );
			pTable.m_BattleSenceID =  Convert.ToInt32(valuesList[(int)_ID.ID_BATTLESENCEID] as string );
			pTable.m_Defend =  Convert.ToInt32(valuesList[(int)_ID.ID_DEFEND] as string );
			pTable.m_Entrance =  Convert.ToInt32(valuesList[(int)_ID.ID_ENTRANCE] as string );
			pTable.m_ExploreTrigger[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXPLORETRIGGER_1] as string );
			pTable.m_ExploreTrigger[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXPLORETRIGGER_2] as string );
			pTable.m_Explore[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXPLORE_1] as string );
			pTable.m_Explore[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXPLORE_2] as string );
			// The ID column is stored as data only, and the dictionary key is nkey, so lookups by
			// ID depend on the reader passing matching keys.
			pTable.m_ID =  Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string );
			pTable.m_IsBoss =  Convert.ToInt32(valuesList[(int)_ID.ID_ISBOSS] as string );
			pTable.m_Limit[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_LIMIT_1] as string );
			pTable.m_Limit[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_LIMIT_2] as string );
			pTable.m_Model =  Convert.ToInt32(valuesList[(int)_ID.ID_MODEL] as string );
			pTable.m_WarFunction =  Convert.ToInt32(valuesList[(int)_ID.ID_WARFUNCTION] as string );
			pTable.m_WarTrigger[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_WARTRIGGER_1] as string );
			pTable.m_WarTrigger[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_WARTRIGGER_2] as string );
			pTable.m_LocationNameID =  Convert.ToInt32(valuesList[(int)_ID.ID_LOCATIONNAMEID] as string );
			
			// The duplicate key is logged, then Add throws ArgumentException.
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log(nkey.ToString());
			}
			
			// The record is fully built before this Add, so a conversion failure earlier leaves
			// nothing from this row in the dictionary.
			_object.Add( nkey, pTable );
		}
		
		
		private enum _ID
		{
			/// <summary>
			/// Starting at -1 puts ID_ID at 0; this member is never used to read a cell.
			/// </summary>
			INVLAID_INDEX = -1,
			ID_ID,
			/// <summary>
			/// Column 1 is skipped, with the name ID at 2 and scalars up to DEFEND at 8.
			/// </summary>
			ID_LOCATIONNAMEID = 2,
			ID_MODEL,
			ID_BATTLESENCEID,
			ID_ISBOSS,
			ID_ENTRANCE,
			ID_AUTOOCCUPIED,
			ID_DEFEND,
			/// <summary>
			/// Explore and Limit alternate: EXPLORE_1=9, LIMIT_1=10, EXPLORE_2=11, LIMIT_2=12.
			/// Reordering these would swap values silently.
			/// </summary>
			ID_EXPLORE_1,
			ID_LIMIT_1,
			ID_EXPLORE_2,
			ID_LIMIT_2,
			ID_EXPLORETRIGGER_1,
			ID_EXPLORETRIGGER_2,
			ID_WARFUNCTION,
			ID_WARTRIGGER_1,
			ID_WARTRIGGER_2,
			/// <summary>
			/// Equals 18, after WARTRIGGER_2 at 17.
			/// </summary>
			MAX_RECORD
		}
		
		/// <summary>
		/// All fields are written only in SerializableTable. Each record gets its own arrays from
		/// the initializers.
		/// </summary>
		private int m_AutoOccupied;
		private int m_BattleSenceID;
		private int m_Defend;
		private int m_Entrance;
		/// <summary>
		/// Each array holds two values from its pair of _ID columns, and the index getters read it
		/// with the bound of 2.
		/// </summary>
		private int[] m_ExploreTrigger = new int[ 2 ];
		private int[] m_Explore = new int[ 2 ];
		private int m_ID;
		private int m_IsBoss;
		private int[] m_Limit = new int[ 2 ];
		private int m_Model;
		private int m_WarFunction;
		private int[] m_WarTrigger = new int[ 2 ];
		private int m_LocationNameID;
	}
}
