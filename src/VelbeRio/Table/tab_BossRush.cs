/*
 * Loads the boss rush table file into Tab_BossRush records, one per row, each exposing its columns
 * through read-only properties. LoadTable gives TableManager.ReaderPList the path from
 * GetInstanceFile and a delegate wrapping SerializableTable. SerializableTable takes one row's
 * cells, a key and a target dictionary. It checks the row length, parses every column the _ID enum
 * names into a new instance, and adds that instance to the dictionary under the key. The fields
 * are written only there, so a record does not change after loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable()]
	public class Tab_BossRush
	{
		private const string TAB_FILE_DATA = "Table/public/boss_rush/BossRush.txt";
		/// <summary>
		/// Column positions within a row. ID_ID is 0 and the next member is pinned to 2, so column
		/// 1 is never read. MAX_RECORD works out to 20, which is the minimum row length
		/// SerializableTable accepts.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_UNLOCKCONDITION = 2,
			ID_CONDITIONPARAMETERS_1,
			ID_UNLOCKDESC,
			ID_UNLOCKHIDE,
			ID_MINIICON,
			ID_BUTTONCONDITION,
			ID_BOSSUNITID,
			ID_GROUPPATTERN,
			ID_DROPSHOW,
			ID_SORTINGINDEX,
			ID_COMMANDCONSUME,
			ID_BATTLESENCE,
			ID_STARTPOWERADJUST,
			ID_FINALPOWERADJUST,
			ID_STARTARMYNUMBER,
			ID_FINALARMYNUMBER,
			ID_ARMYNUMBERRATIOBOTTOM,
			ID_ARMYNUMBERRATIOTOP,
			MAX_RECORD,
		};
		/// <summary>
		/// Read with Convert.ToSingle using the invariant culture, so the file must use a decimal
		/// point whatever the device culture.
		/// </summary>
		private float m_ArmyNumberRatioBottom;
		public float ArmyNumberRatioBottom
		{
			get
			{
				return m_ArmyNumberRatioBottom;
				
			}
		}
		/// <summary>
		/// Column 19 is the last one the length check requires. It is parsed with the invariant
		/// culture like the bottom ratio, so "1.25" becomes 1.25f.
		/// </summary>
		private float m_ArmyNumberRatioTop;
		public float ArmyNumberRatioTop
		{
			get
			{
				return m_ArmyNumberRatioTop;
				
			}
		}
		private int m_BattleSence;
		public int BattleSence
		{
			get
			{
				return m_BattleSence;
				
			}
		}
		private int m_BossUnitID;
		public int BossUnitID
		{
			get
			{
				return m_BossUnitID;
				
			}
		}
		private int m_ButtonCondition;
		public int ButtonCondition
		{
			get
			{
				return m_ButtonCondition;
				
			}
		}
		private int m_CommandConsume;
		public int CommandConsume
		{
			get
			{
				return m_CommandConsume;
				
			}
		}
		private int m_ConditionParameters1;
		public int ConditionParameters1
		{
			get
			{
				return m_ConditionParameters1;
				
			}
		}
		/// <summary>
		/// Keeps the raw cell text with no parsing; it is null when the cell is not a string.
		/// </summary>
		private string m_DropShow;
		public string DropShow
		{
			get
			{
				return m_DropShow;
				
			}
		}
		private int m_FinalArmyNumber;
		public int FinalArmyNumber
		{
			get
			{
				return m_FinalArmyNumber;
				
			}
		}
		private int m_FinalPowerAdjust;
		public int FinalPowerAdjust
		{
			get
			{
				return m_FinalPowerAdjust;
				
			}
		}
		private int m_GroupPattern;
		public int GroupPattern
		{
			get
			{
				return m_GroupPattern;
				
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
		private int m_MiniIcon;
		public int MiniIcon
		{
			get
			{
				return m_MiniIcon;
				
			}
		}
		/// <summary>
		/// Stored as text, so ordering records by it compares strings, where "10" comes before "9",
		/// unless the caller converts it first.
		/// </summary>
		private string m_SortingIndex;
		public string SortingIndex
		{
			get
			{
				return m_SortingIndex;
				
			}
		}
		private int m_StartArmyNumber;
		public int StartArmyNumber
		{
			get
			{
				return m_StartArmyNumber;
				
			}
		}
		private int m_StartPowerAdjust;
		public int StartPowerAdjust
		{
			get
			{
				return m_StartPowerAdjust;
				
			}
		}
		private int m_UnlockCondition;
		public int UnlockCondition
		{
			get
			{
				return m_UnlockCondition;
				
			}
		}
		private int m_UnlockDesc;
		public int UnlockDesc
		{
			get
			{
				return m_UnlockDesc;
				
			}
		}
		private int m_UnlockHide;
		public int UnlockHide
		{
			get
			{
				return m_UnlockHide;
				
			}
		}
		
		/// <summary>
		/// Returns the table's relative path constant, which serves both for reading the file and
		/// for the error messages.
		/// </summary>
		public static string GetInstanceFile()
		{
			return global::VelbeRio.Table.Tab_BossRush.TAB_FILE_DATA;
		}	
		
		/// <summary>
		/// Returns true on success. When ReaderPList reports failure, it throws a TableException
		/// built by ErrorReader instead, so callers never see false.
		/// </summary>
		public static bool LoadTable( Dictionary<int, object> _tab )
		{
			if( !TableManager.ReaderPList( global::VelbeRio.Table.Tab_BossRush.GetInstanceFile(), new SerializableTable( global::VelbeRio.Table.Tab_BossRush.SerializableTable ), _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", new object[] { global::VelbeRio.Table.Tab_BossRush.GetInstanceFile() } );
			}
			
			return true;
		}

		/// <summary>
		/// Turns one row into a record: valuesList holds the row's cells, nkey is the dictionary
		/// key and _object the target dictionary. Integer columns go through Convert.ToInt32, which
		/// throws FormatException on text such as "" or "2.5" and OverflowException outside the int
		/// range, so a bad cell aborts the row. A cell that is not a string becomes null through
		/// "as string" and converts to 0.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			// Only a row shorter than 20 cells is rejected; a row with 21 or more cells passes and
			// the extra cells are ignored.
			if( ( int )( global::VelbeRio.Table.Tab_BossRush._ID.MAX_RECORD	 )	> valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[] { global::VelbeRio.Table.Tab_BossRush.GetInstanceFile(), global::VelbeRio.Table.Tab_BossRush._ID.MAX_RECORD, valuesList.Count } );
			}

			Tab_BossRush temp = new Tab_BossRush();
			// The assignments run in property-name order, not column order. Each one reads its
			// column by _ID value, so reordering these lines changes nothing.
			temp.m_ArmyNumberRatioBottom	= Convert.ToSingle(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_ARMYNUMBERRATIOBOTTOM	 ]	as string, CultureInfo.InvariantCulture);
			temp.m_ArmyNumberRatioTop	= Convert.ToSingle(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_ARMYNUMBERRATIOTOP	 ]	as string, CultureInfo.InvariantCulture);
			temp.m_BattleSence	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_BATTLESENCE	 ]	as string);
			temp.m_BossUnitID	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_BOSSUNITID	 ]	as string);
			temp.m_ButtonCondition	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_BUTTONCONDITION	 ]	as string);
			temp.m_CommandConsume	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_COMMANDCONSUME	 ]	as string);
			temp.m_ConditionParameters1	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_CONDITIONPARAMETERS_1	 ]	as string);
			temp.m_DropShow	= valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_DROPSHOW	 ]	as string;
			temp.m_FinalArmyNumber	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_FINALARMYNUMBER	 ]	as string);
			temp.m_FinalPowerAdjust	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_FINALPOWERADJUST	 ]	as string);
			temp.m_GroupPattern	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_GROUPPATTERN	 ]	as string);
			// ID comes from column 0 and is stored in the record only. The dictionary key is nkey,
			// which this method never compares with it.
			temp.m_ID	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_ID	 ]	as string);
			temp.m_MiniIcon	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_MINIICON	 ]	as string);
			temp.m_SortingIndex	= valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_SORTINGINDEX	 ]	as string;
			temp.m_StartArmyNumber	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_STARTARMYNUMBER	 ]	as string);
			temp.m_StartPowerAdjust	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_STARTPOWERADJUST	 ]	as string);
			temp.m_UnlockCondition	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_UNLOCKCONDITION	 ]	as string);
			temp.m_UnlockDesc	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_UNLOCKDESC	 ]	as string);
			temp.m_UnlockHide	= Convert.ToInt32(valuesList[ (int)global::VelbeRio.Table.Tab_BossRush._ID.ID_UNLOCKHIDE	 ]	as string);
			
			// A repeated key is only logged here. The Add below then throws ArgumentException, so
			// the first record for that key stays and this row fails.
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log( nkey.ToString() );
			}
			
			_object.Add( nkey, temp );
		}
	}
}
