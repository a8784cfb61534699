/*
 * Reads the army ActorPrefab table into Tab_ActorPrefab records stored under the reader's row key.
 * Each row of at least 18 columns yields two text fields, the prefab path from column 4 and the
 * name colour from column 17. It also yields fifteen integers, Id among them, for save ids, costs,
 * costume, rank and explosion settings. LoadTable gives SerializableTable to
 * TableManager.ReaderPList as the per-row callback and throws if the read fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{

	[System.Serializable]
	public class Tab_ActorPrefab{

		/// <summary>
		/// Column layout. Column 1 has no entry and is never read, and the literal indexes below
		/// must track these values.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_UNIT_SAVE_ID = 2,
			ID_DB_SAVE_ID = 3,
			ID_ACTOR_PREFAB = 4,
			ID_COSTUME_AVAILABILITY = 5,
			ID_UNLOCK_ACHIEVEMENT = 6,
			ID_COST = 7,
			ID_TEMPCOSTTIME = 8,
			ID_TEMPCOST = 9,
			ID_COSTUMESKILL = 10,
			ID_RANK_TYPE = 11,
			ID_RANK = 12,
			ID_EXPLOSIONCOST = 13,
			ID_EXPLOSIONSKILL = 14,
			ID_COSTUMENAME = 15,
			ID_PORTRAIT = 16,
			ID_NAMECOLOR = 17,
			MAX_RECORD = 18
		}

		private const string TAB_FILE_DATA = "Table/public/army/ActorPrefab.txt";

		/// <summary>
		/// Fields are set only by SerializableTable; the NameColor text is kept unparsed.
		/// </summary>
		private string m_ActorPrefab;
		private int m_Cost;
		private int m_CostumeName;
		private int m_CostumeSkill;
		private int m_CostumeAvailability;
		private int m_DBSaveId;
		private int m_ExplosionCost;
		private int m_ExplosionSkill;
		private string m_NameColor;
		private int m_Portrait;
		private int m_Rank;
		private int m_RankType;
		private int m_TempCost;
		private int m_TempCostTime;
		private int m_UnitSaveId;
		private int m_UnlockAchievement;
		/// <summary>
		/// m_Id comes from column 0, the same column other tables store as ID; it is not compared
		/// with the dictionary key.
		/// </summary>
		private int m_Id;

		public Tab_ActorPrefab ()
		{
		}

		public static string GetInstanceFile ()
		{
			return TAB_FILE_DATA;
		}

		public string ActorPrefab { get { return m_ActorPrefab; } }
		public int Cost { get { return m_Cost; } }
		public int CostumeName { get { return m_CostumeName; } }
		public int CostumeSkill { get { return m_CostumeSkill; } }
		public int CostumeAvailability { get { return m_CostumeAvailability; } }
		public int DBSaveId { get { return m_DBSaveId; } }
		public int ExplosionCost { get { return m_ExplosionCost; } }
		public int ExplosionSkill { get { return m_ExplosionSkill; } }
		public string NameColor { get { return m_NameColor; } }
		public int Portrait { get { return m_Portrait; } }
		public int Rank { get { return m_Rank; } }
		public int RankType { get { return m_RankType; } }
		public int TempCost { get { return m_TempCost; } }
		public int TempCostTime { get { return m_TempCostTime; } }
		public int UnitSaveId { get { return m_UnitSaveId; } }
		public int UnlockAchievement { get { return m_UnlockAchievement; } }
		public int Id { get { return m_Id; } }

		public static bool LoadTable(Dictionary <int, object > _tab)
		{
			if (!TableManager.ReaderPList(Tab_ActorPrefab.GetInstanceFile(), new SerializableTable(Tab_ActorPrefab.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", Tab_ActorPrefab.GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary <int, object > _object)
		{
			// At least 18 columns are required because NameColor reads index 17.
			if ((int)Tab_ActorPrefab._ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", Tab_ActorPrefab.GetInstanceFile(), Tab_ActorPrefab._ID.MAX_RECORD, valuesList.Count);
			}

			Tab_ActorPrefab _tab = new Tab_ActorPrefab();

			// ActorPrefab and NameColor use as string, so a non-string cell leaves them null
			// rather than throwing.
			_tab.m_ActorPrefab = valuesList[4] as string;
			_tab.m_Cost = Convert.ToInt32(valuesList[7] as string);
			_tab.m_CostumeName = Convert.ToInt32(valuesList[15] as string);
			_tab.m_CostumeSkill = Convert.ToInt32(valuesList[10] as string);
			_tab.m_CostumeAvailability = Convert.ToInt32(valuesList[5] as string);
			_tab.m_DBSaveId = Convert.ToInt32(valuesList[3] as string);
			_tab.m_ExplosionCost = Convert.ToInt32(valuesList[13] as string);
			_tab.m_ExplosionSkill = Convert.ToInt32(valuesList[14] as string);
			_tab.m_NameColor = valuesList[17] as string;
			_tab.m_Portrait = Convert.ToInt32(valuesList[16] as string);
			_tab.m_Rank = Convert.ToInt32(valuesList[12] as string);
			_tab.m_RankType = Convert.ToInt32(valuesList[11] as string);
			// TempCost is column 9 and TempCostTime is column 8, the reverse of their declaration
			// order; swapping the indexes would mix the two values without any error.
			_tab.m_TempCost = Convert.ToInt32(valuesList[9] as string);
			_tab.m_TempCostTime = Convert.ToInt32(valuesList[8] as string);
			_tab.m_UnitSaveId = Convert.ToInt32(valuesList[2] as string);
			_tab.m_UnlockAchievement = Convert.ToInt32(valuesList[6] as string);
			_tab.m_Id = Convert.ToInt32(valuesList[0] as string);

			// On a repeated key the key is logged and Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, _tab);
		}
	}
}
