/*
 * Turns each row of the extra enemy group text table into one read-only object in a shared
 * dictionary. LoadTable passes SerializableTable to TableManager.ReaderPList as the callback that
 * receives one row's cells and a key. SerializableTable checks the cell count, converts each fixed
 * column to an int, a float or, for one column, a string, and adds the object under that key.
 * Afterwards the values are reached only through properties and index getters whose range guards
 * return a sentinel instead of throwing. A short row, an unparseable number, a duplicate key or a
 * failed read stops loading with an exception.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_ExtraEnemyGroup
	{
		/// <summary>
		/// Column 1 is skipped; at least 48 cells per row. The five-slot groups occupy consecutive
		/// columns: SOLDIERNUMBER at 17 to 21, ELITEPRO 22 to 26, BOSSPRO 27 to 31, SOLDIER 32 to
		/// 36, ELITE 37 to 41, LEADER 42 to 46. Slot n of one group lines up with slot n of the
		/// others by index, not by column.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0,
			ID_NAME	= 2,
			ID_EXPLAIN	= 3,
			ID_ICON	= 4,
			ID_ACTORPREFAB_1	= 5,
			ID_ACTORPREFAB_2	= 6,
			ID_NODEDROP	= 7,
			ID_STAYTIME	= 8,
			ID_MINBASELV	= 9,
			ID_MAXBASELV	= 10,
			ID_STAGELVUPSTEP	= 11,
			ID_LOWERLIMIT	= 12,
			ID_UPPERLIMIT	= 13,
			ID_MINBATTLEUNIT	= 14,
			ID_MAXBATTLEUNIT	= 15,
			ID_STAGECOUNT	= 16,
			ID_SOLDIERNUMBER_1	= 17,
			ID_SOLDIERNUMBER_2	= 18,
			ID_SOLDIERNUMBER_3	= 19,
			ID_SOLDIERNUMBER_4	= 20,
			ID_SOLDIERNUMBER_5	= 21,
			ID_ELITEPRO_1	= 22,
			ID_ELITEPRO_2	= 23,
			ID_ELITEPRO_3	= 24,
			ID_ELITEPRO_4	= 25,
			ID_ELITEPRO_5	= 26,
			ID_BOSSPRO_1	= 27,
			ID_BOSSPRO_2	= 28,
			ID_BOSSPRO_3	= 29,
			ID_BOSSPRO_4	= 30,
			ID_BOSSPRO_5	= 31,
			ID_SOLDIER_1	= 32,
			ID_SOLDIER_2	= 33,
			ID_SOLDIER_3	= 34,
			ID_SOLDIER_4	= 35,
			ID_SOLDIER_5	= 36,
			ID_ELITE_1	= 37,
			ID_ELITE_2	= 38,
			ID_ELITE_3	= 39,
			ID_ELITE_4	= 40,
			ID_ELITE_5	= 41,
			ID_LEADER_1	= 42,
			ID_LEADER_2	= 43,
			ID_LEADER_3	= 44,
			ID_LEADER_4	= 45,
			ID_LEADER_5	= 46,
			ID_DROPSHOW	= 47,
			MAX_RECORD	= 48,
		}
		
		/// <summary>
		/// The same relative path is handed to the reader and echoed in both error messages, so
		/// changing it here moves the load and its diagnostics together.
		/// </summary>
		private const string					TAB_FILE_DATA	= "Table/public/extra_enemy/ExtraEnemyGroup.txt";
		public static string GetInstanceFile()
		{
			return Tab_ExtraEnemyGroup.TAB_FILE_DATA;
		}
		
		/// <summary>
		/// Success yields true; a false from the reader is turned into a TableException, so callers
		/// only need to catch errors, not test the result.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (false == TableManager.ReaderPList(
			    Tab_ExtraEnemyGroup.GetInstanceFile(),
			    Tab_ExtraEnemyGroup.SerializableTable,
			    _tab)) {
				throw TableException.ErrorReader(
			    	"Load File{0} Fail!!!",
			    	Tab_ExtraEnemyGroup.GetInstanceFile());	
			}	
			
			return true;
		}
		
		/// <summary>
		/// Receives one row's cells and the key to store it under; the parameter list has to keep
		/// matching the callback type ReaderPList takes, or LoadTable stops compiling.
		/// </summary>
		public static void SerializableTable(System.Collections.ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// For example, a row of 47 cells throws because 47 is below 48, while a row of 50
			// cells passes and cells 48 and 49 are ignored.
			if(valuesList.Count < (int)_ID.MAX_RECORD)
			{
				throw TableException.ErrorReader(
			    	"Load {0} error as CodeSize:{1} not Equal DataSize:{2}",
			    	Tab_ExtraEnemyGroup.GetInstanceFile(),
			    	Tab_ExtraEnemyGroup._ID.MAX_RECORD,
			    	valuesList.Count);
			}
			
			// A fresh instance per row; its arrays already have their full lengths from the field
			// initializers, so the indexed writes below stay within bounds.
			Tab_ExtraEnemyGroup kIntence = new Tab_ExtraEnemyGroup();
			
			// Fields are filled in name order, not column order; each reads its own fixed column,
			// so the order has no effect.
			kIntence.m_ActorPrefab[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ACTORPREFAB_1] as string);
			kIntence.m_ActorPrefab[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ACTORPREFAB_2] as string);
			// Boss and elite chances are parsed with the invariant culture, so a cell such as 0.25
			// reads as 0.25 whatever the device locale; a cell that is not a string gives 0.
			kIntence.m_BOSSPro[0] = System.Convert.ToSingle(valuesList[(int)_ID.ID_BOSSPRO_1] as string, CultureInfo.InvariantCulture);
			kIntence.m_BOSSPro[1] = System.Convert.ToSingle(valuesList[(int)_ID.ID_BOSSPRO_2] as string, CultureInfo.InvariantCulture);
			kIntence.m_BOSSPro[2] = System.Convert.ToSingle(valuesList[(int)_ID.ID_BOSSPRO_3] as string, CultureInfo.InvariantCulture);
			kIntence.m_BOSSPro[3] = System.Convert.ToSingle(valuesList[(int)_ID.ID_BOSSPRO_4] as string, CultureInfo.InvariantCulture);
			kIntence.m_BOSSPro[4] = System.Convert.ToSingle(valuesList[(int)_ID.ID_BOSSPRO_5] as string, CultureInfo.InvariantCulture);
			// DropShow stays as raw text and is the only string field; it is null if the cell is
			// not a string.
			kIntence.m_DropShow = valuesList[(int)_ID.ID_DROPSHOW] as string;
			kIntence.m_ElitePro[0] = System.Convert.ToSingle(valuesList[(int)_ID.ID_ELITEPRO_1] as string, CultureInfo.InvariantCulture);
			kIntence.m_ElitePro[1] = System.Convert.ToSingle(valuesList[(int)_ID.ID_ELITEPRO_2] as string, CultureInfo.InvariantCulture);
			kIntence.m_ElitePro[2] = System.Convert.ToSingle(valuesList[(int)_ID.ID_ELITEPRO_3] as string, CultureInfo.InvariantCulture);
			kIntence.m_ElitePro[3] = System.Convert.ToSingle(valuesList[(int)_ID.ID_ELITEPRO_4] as string, CultureInfo.InvariantCulture);
			kIntence.m_ElitePro[4] = System.Convert.ToSingle(valuesList[(int)_ID.ID_ELITEPRO_5] as string, CultureInfo.InvariantCulture);
			// The int columns go through Convert.ToInt32: a non-string cell becomes 0, while text
			// that is not an integer, such as 1.5, throws FormatException and ends the load.
			kIntence.m_Elite[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ELITE_1] as string);
			kIntence.m_Elite[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ELITE_2] as string);
			kIntence.m_Elite[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ELITE_3] as string);
			kIntence.m_Elite[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ELITE_4] as string);
			kIntence.m_Elite[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ELITE_5] as string);
			// Name, Explain and Icon are parsed as integers, unlike DropShow, which keeps its
			// text.
			kIntence.m_Explain = System.Convert.ToInt32(valuesList[(int)_ID.ID_EXPLAIN] as string);
			// ID comes from column 0 of the row and is kept only for the ID property; it plays no
			// part in where the object is stored.
			kIntence.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			kIntence.m_Icon = System.Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
			kIntence.m_Leader[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LEADER_1] as string);
			kIntence.m_Leader[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LEADER_2] as string);
			kIntence.m_Leader[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LEADER_3] as string);
			kIntence.m_Leader[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LEADER_4] as string);
			kIntence.m_Leader[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LEADER_5] as string);
			// LowerLimit/UpperLimit, MinBaseLv/MaxBaseLv and MinBattleUnit/MaxBattleUnit are
			// stored as read; nothing here checks that min is not greater than max.
			kIntence.m_LowerLimit = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOWERLIMIT] as string);
			// Each scalar int reads one column; a value beyond the int range throws
			// OverflowException rather than wrapping.
			kIntence.m_MaxBaseLv = System.Convert.ToInt32(valuesList[(int)_ID.ID_MAXBASELV] as string);
			kIntence.m_MaxBattleUnit = System.Convert.ToInt32(valuesList[(int)_ID.ID_MAXBATTLEUNIT] as string);
			kIntence.m_MinBaseLv = System.Convert.ToInt32(valuesList[(int)_ID.ID_MINBASELV] as string);
			kIntence.m_MinBattleUnit = System.Convert.ToInt32(valuesList[(int)_ID.ID_MINBATTLEUNIT] as string);
			kIntence.m_Name = System.Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);
			kIntence.m_NodeDrop = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODEDROP] as string);
			kIntence.m_SoldierNumber[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIERNUMBER_1] as string);
			kIntence.m_SoldierNumber[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIERNUMBER_2] as string);
			kIntence.m_SoldierNumber[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIERNUMBER_3] as string);
			kIntence.m_SoldierNumber[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIERNUMBER_4] as string);
			kIntence.m_SoldierNumber[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIERNUMBER_5] as string);
			kIntence.m_Soldier[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_1] as string);
			kIntence.m_Soldier[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_2] as string);
			kIntence.m_Soldier[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_3] as string);
			kIntence.m_Soldier[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_4] as string);
			kIntence.m_Soldier[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SOLDIER_5] as string);
			kIntence.m_StageCount = System.Convert.ToInt32(valuesList[(int)_ID.ID_STAGECOUNT] as string);
			kIntence.m_StageLvUpStep = System.Convert.ToInt32(valuesList[(int)_ID.ID_STAGELVUPSTEP] as string);
			kIntence.m_StayTime = System.Convert.ToInt32(valuesList[(int)_ID.ID_STAYTIME] as string);
			kIntence.m_UpperLimit = System.Convert.ToInt32(valuesList[(int)_ID.ID_UPPERLIMIT] as string);
			


			// Duplicate keys are logged and then make Add throw.
			if (_object.ContainsKey(nkey)) {
				Debug.Log(nkey.ToString());
			}
			// Stored under nkey, so a lookup by dictionary key and the ID property can disagree if
			// the reader's key is not the column 0 value.
			_object.Add(nkey, kIntence);
		}
		
		/// <summary>
		/// Array lengths must match the Get...Count methods and the number of assigned slots;
		/// changing one without the others breaks the index guards.
		/// </summary>
		private int[]				m_ActorPrefab	= new int[2];
		private float[]				m_BOSSPro	= new float[5];
		/// <summary>
		/// Stays null until SerializableTable runs, and afterwards whenever the DropShow cell was
		/// not a string.
		/// </summary>
		private string					m_DropShow	= null;
		private float[]				m_ElitePro	= new float[5];
		private int[]				m_Elite	= new int[5];
		private int					m_Explain	= 0;
		private int					m_ID	= 0;
		private int					m_Icon	= 0;
		private int[]				m_Leader	= new int[5];
		private int					m_LowerLimit	= 0;
		private int					m_MaxBaseLv	= 0;
		private int					m_MaxBattleUnit	= 0;
		private int					m_MinBaseLv	= 0;
		private int					m_MinBattleUnit	= 0;
		private int					m_Name	= 0;
		private int					m_NodeDrop	= 0;
		private int[]				m_SoldierNumber	= new int[5];
		private int[]				m_Soldier	= new int[5];
		private int					m_StageCount	= 0;
		private int					m_StageLvUpStep	= 0;
		private int					m_StayTime	= 0;
		private int					m_UpperLimit	= 0;
		
		public Tab_ExtraEnemyGroup()
		{
		}
		
		/// <summary>
		/// Only indexes 0 and 1 are valid; out of range gives -1.
		/// </summary>
		public int GetActorPrefabbyIndex(int idx)
		{
			// The guard compares with GetActorPrefabCount rather than the array length, so a call
			// with 2 returns -1 instead of throwing IndexOutOfRangeException.
			if (idx < 0 || idx >= this.GetActorPrefabCount())
			{
				return -1;
			}
			return m_ActorPrefab[idx];
		}
		public int GetActorPrefabCount()
		{
			return 2;
		}
	
		/// <summary>
		/// The float getters (BOSSPro, ElitePro) return 0 when out of range, but the int getters
		/// return -1. A 0 here is ambiguous with a stored 0.
		/// </summary>
		public float GetBOSSProbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetBOSSProCount())
			{
				return 0;
			}
			return m_BOSSPro[idx];
		}
		public int GetBOSSProCount()
		{
			return 5;
		}
		/// <summary>
		/// Callers should expect null here, since the cell is kept without conversion or a default.
		/// </summary>
		public string DropShow
		{
			get
			{
				return m_DropShow;
			}
		}
		public float GetEliteProbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetEliteProCount())
			{
				return 0;
			}
			return m_ElitePro[idx];
		}
		public int GetEliteProCount()
		{
			return 5;
		}
	
		public int GetElitebyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetEliteCount())
			{
				return -1;
			}
			return m_Elite[idx];
		}
		public int GetEliteCount()
		{
			return 5;
		}
		public int Explain
		{
			get
			{
				return m_Explain;
			}
		}
		/// <summary>
		/// The column 0 value as parsed, or 0 if that cell was not a string.
		/// </summary>
		public int ID
		{
			get
			{
				return m_ID;
			}
		}
		public int Icon
		{
			get
			{
				return m_Icon;
			}
		}
		/// <summary>
		/// Indexes 0 to 4; out of range gives -1, which cannot be told apart from a leader value
		/// stored as -1.
		/// </summary>
		public int GetLeaderbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetLeaderCount())
			{
				return -1;
			}
			return m_Leader[idx];
		}
		public int GetLeaderCount()
		{
			return 5;
		}
		public int LowerLimit
		{
			get
			{
				return m_LowerLimit;
			}
		}
		public int MaxBaseLv
		{
			get
			{
				return m_MaxBaseLv;
			}
		}
		public int MaxBattleUnit
		{
			get
			{
				return m_MaxBattleUnit;
			}
		}
		public int MinBaseLv
		{
			get
			{
				return m_MinBaseLv;
			}
		}
		public int MinBattleUnit
		{
			get
			{
				return m_MinBattleUnit;
			}
		}
		public int Name
		{
			get
			{
				return m_Name;
			}
		}
		public int NodeDrop
		{
			get
			{
				return m_NodeDrop;
			}
		}
		/// <summary>
		/// Index 0 to 4 is valid; out of range gives -1.
		/// </summary>
		public int GetSoldierNumberbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetSoldierNumberCount())
			{
				return -1;
			}
			return m_SoldierNumber[idx];
		}
		public int GetSoldierNumberCount()
		{
			return 5;
		}
	
		/// <summary>
		/// For example, GetSoldierbyIndex(5) returns -1 because the count is 5, and so does any
		/// negative index.
		/// </summary>
		public int GetSoldierbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetSoldierCount())
			{
				return -1;
			}
			return m_Soldier[idx];
		}
		public int GetSoldierCount()
		{
			return 5;
		}
		public int StageCount
		{
			get
			{
				return m_StageCount;
			}
		}
		public int StageLvUpStep
		{
			get
			{
				return m_StageLvUpStep;
			}
		}
		public int StayTime
		{
			get
			{
				return m_StayTime;
			}
		}
		public int UpperLimit
		{
			get
			{
				return m_UpperLimit;
			}
		}
	}
}
