/*
 * Parses the lord Achievements table into Tab_Achievements records keyed by the reader's row key.
 * Each row of at least 38 columns carries scalar fields such as score, group, level and the next
 * achievement's ID. It also carries fixed-size groups stored in arrays: two award resources with
 * amounts, two award items with amounts, and four parameters each for finish mode, unfinished
 * text, finished text and tips. LoadTable registers SerializableTable as the per-row callback with
 * TableManager.ReaderPList, and the getters only read what that callback stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{

	[System.Serializable]
	public class Tab_Achievements{

		/// <summary>
		/// Column map for a row. The assignments below repeat these numbers as literals, so editing
		/// the enum alone changes nothing but the width check.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_DISPLAYINDEX = 2,
			ID_ACHIEVEMENTTYPE = 3,
			ID_SCORE = 4,
			ID_FINISHMODE = 5,
			ID_MODEPAR_1 = 6,
			ID_MODEPAR_2 = 7,
			ID_MODEPAR_3 = 8,
			ID_MODEPAR_4 = 9,
			ID_GROUPID = 10,
			ID_ACHIEVEMENTLV = 11,
			ID_NEXTACHIEVEMENT = 12,
			ID_AWARDRESOURCES_1 = 13,
			ID_RESOURCESNUMBER_1 = 14,
			ID_AWARDRESOURCES_2 = 15,
			ID_RESOURCESNUMBER_2 = 16,
			ID_AWARDITEM_1 = 17,
			ID_ITEMNUMBER_1 = 18,
			ID_AWARDITEM_2 = 19,
			ID_ITEMNUMBER_2 = 20,
			ID_ACHIEVEMENTNAME = 21,
			ID_UNFINISHEXPLAIN = 22,
			ID_UNFINISHPAR_1 = 23,
			ID_UNFINISHPAR_2 = 24,
			ID_UNFINISHPAR_3 = 25,
			ID_UNFINISHPAR_4 = 26,
			ID_FINISHEXPLAIN = 27,
			ID_FINISHPAR_1 = 28,
			ID_FINISHPAR_2 = 29,
			ID_FINISHPAR_3 = 30,
			ID_FINISHPAR_4 = 31,
			ID_TIPSUI = 32,
			ID_TIPS = 33,
			ID_TIPSPAR_1 = 34,
			ID_TIPSPAR_2 = 35,
			ID_TIPSPAR_3 = 36,
			ID_TIPSPAR_4 = 37,
			MAX_RECORD = 38
		}

		private const string TAB_FILE_DATA = "Table/public/lord/Achievements.txt";

		/// <summary>
		/// Every field is written once in SerializableTable and not changed afterwards; array sizes
		/// match the Count methods (2 or 4).
		/// </summary>
		private int m_AchievementLv;
		private int m_AchievementName;
		private int m_AchievementType;
		private int[] m_AwardItem = new int[2];
		private int[] m_AwardResources = new int[2];
		private int m_DisplayIndex;
		private int m_FinishExplain;
		private int m_FinishMode;
		private int[] m_FinishPar = new int[4];
		private int m_GroupID;
		private int m_ID;
		private int[] m_ItemNumber = new int[2];
		private int[] m_ModePar = new int[4];
		private int m_NextAchievement;
		private int[] m_ResourcesNumber = new int[2];
		private int m_Score;
		private int m_Tips;
		private int[] m_TipsPar = new int[4];
		private int m_TipsUI;
		private int m_UnfinishExplain;
		private int[] m_UnfinishPar = new int[4];

		public Tab_Achievements ()
		{
		}

		public static string GetInstanceFile ()
		{
			return TAB_FILE_DATA;
		}

		public int AchievementLv { get { return m_AchievementLv; } }
		public int AchievementName { get { return m_AchievementName; } }
		public int AchievementType { get { return m_AchievementType; } }

		/// <summary>
		/// Valid indexes are 0 and 1; anything else returns -1, which cannot be told apart from a
		/// stored -1.
		/// </summary>
		public int GetAwardItembyIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
				return m_AwardItem[idx];
			else
				return -1;
		}

		public int GetAwardItemCount()
		{
			return 2;
		}

		public int GetAwardResourcesbyIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
				return m_AwardResources[idx];
			else
				return -1;
		}

		public int GetAwardResourcesCount()
		{
			return 2;
		}

		public int DisplayIndex { get { return m_DisplayIndex; } }
		public int FinishExplain { get { return m_FinishExplain; } }
		public int FinishMode { get { return m_FinishMode; } }

		/// <summary>
		/// Four slots, indexes 0 to 3; index 4 returns -1.
		/// </summary>
		public int GetFinishParbyIndex(int idx)
		{
			if(idx >= 0 && idx < 4)
				return m_FinishPar[idx];
			else
				return -1;
		}

		public int GetFinishParCount()
		{
			return 4;
		}

		public int GroupID { get { return m_GroupID; } }
		public int ID { get { return m_ID; } }

		/// <summary>
		/// ItemNumber[i] is the amount for AwardItem[i]: index 1 pairs column 19 with column 20.
		/// </summary>
		public int GetItemNumberbyIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
				return m_ItemNumber[idx];
			else
				return -1;
		}

		public int GetItemNumberCount()
		{
			return 2;
		}

		public int GetModeParbyIndex(int idx)
		{
			if(idx >= 0 && idx < 4)
				return m_ModePar[idx];
			else
				return -1;
		}

		public int GetModeParCount()
		{
			return 4;
		}

		/// <summary>
		/// NextAchievement is a plain integer; nothing here checks that it names an existing row or
		/// that chains end.
		/// </summary>
		public int NextAchievement { get { return m_NextAchievement; } }

		/// <summary>
		/// ResourcesNumber[i] is the amount for AwardResources[i]; for example, index 0 pairs
		/// column 13 with column 14.
		/// </summary>
		public int GetResourcesNumberbyIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
				return m_ResourcesNumber[idx];
			else
				return -1;
		}

		public int GetResourcesNumberCount()
		{
			return 2;
		}

		public int Score { get { return m_Score; } }
		public int Tips { get { return m_Tips; } }

		public int GetTipsParbyIndex(int idx)
		{
			if(idx >= 0 && idx < 4)
				return m_TipsPar[idx];
			else
				return -1;
		}

		public int GetTipsParCount()
		{
			return 4;
		}

		public int TipsUI { get { return m_TipsUI; } }
		public int UnfinishExplain { get { return m_UnfinishExplain; } }

		public int GetUnfinishParbyIndex(int idx)
		{
			if(idx >= 0 && idx < 4)
				return m_UnfinishPar[idx];
			else
				return -1;
		}

		public int GetUnfinishParCount()
		{
			return 4;
		}

		/// <summary>
		/// Throws TableException when ReaderPList reports failure, so the only value it can return
		/// is true.
		/// </summary>
		public static bool LoadTable(Dictionary <int, object > _tab)
		{
			if (!TableManager.ReaderPList(Tab_Achievements.GetInstanceFile(), new SerializableTable(Tab_Achievements.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", Tab_Achievements.GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary <int, object > _object)
		{
			// Rejects rows shorter than 38 columns; longer rows are accepted and their extra
			// columns ignored.
			if ((int)Tab_Achievements._ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", Tab_Achievements.GetInstanceFile(), Tab_Achievements._ID.MAX_RECORD, valuesList.Count);
			}

			Tab_Achievements _tab = new Tab_Achievements();

			_tab.m_AchievementLv = Convert.ToInt32(valuesList[11] as string);
			_tab.m_AchievementName = Convert.ToInt32(valuesList[21] as string);
			_tab.m_AchievementType = Convert.ToInt32(valuesList[3] as string);
			// Item and resource columns interleave with their amounts: resources at 13 and 15 with
			// amounts at 14 and 16, and items at 17 and 19 with amounts at 18 and 20.
			_tab.m_AwardItem[0] = Convert.ToInt32(valuesList[17] as string);
			_tab.m_AwardItem[1] = Convert.ToInt32(valuesList[19] as string);
			_tab.m_AwardResources[0] = Convert.ToInt32(valuesList[13] as string);
			_tab.m_AwardResources[1] = Convert.ToInt32(valuesList[15] as string);
			_tab.m_DisplayIndex = Convert.ToInt32(valuesList[2] as string);
			_tab.m_FinishExplain = Convert.ToInt32(valuesList[27] as string);
			_tab.m_FinishMode = Convert.ToInt32(valuesList[5] as string);
			// FinishPar[i] comes from column 28 + i, so index 3 reads column 31; ModePar, TipsPar
			// and UnfinishPar follow the same pattern starting from 6, 34 and 23.
			_tab.m_FinishPar[0] = Convert.ToInt32(valuesList[28] as string);
			_tab.m_FinishPar[1] = Convert.ToInt32(valuesList[29] as string);
			_tab.m_FinishPar[2] = Convert.ToInt32(valuesList[30] as string);
			_tab.m_FinishPar[3] = Convert.ToInt32(valuesList[31] as string);
			_tab.m_GroupID = Convert.ToInt32(valuesList[10] as string);
			_tab.m_ID = Convert.ToInt32(valuesList[0] as string);
			_tab.m_ItemNumber[0] = Convert.ToInt32(valuesList[18] as string);
			_tab.m_ItemNumber[1] = Convert.ToInt32(valuesList[20] as string);
			_tab.m_ModePar[0] = Convert.ToInt32(valuesList[6] as string);
			_tab.m_ModePar[1] = Convert.ToInt32(valuesList[7] as string);
			_tab.m_ModePar[2] = Convert.ToInt32(valuesList[8] as string);
			_tab.m_ModePar[3] = Convert.ToInt32(valuesList[9] as string);
			_tab.m_NextAchievement = Convert.ToInt32(valuesList[12] as string);
			_tab.m_ResourcesNumber[0] = Convert.ToInt32(valuesList[14] as string);
			_tab.m_ResourcesNumber[1] = Convert.ToInt32(valuesList[16] as string);
			_tab.m_Score = Convert.ToInt32(valuesList[4] as string);
			// Tips is column 33 and TipsUI is column 32, assigned here out of column order; the
			// order of these assignments has no effect.
			_tab.m_Tips = Convert.ToInt32(valuesList[33] as string);
			_tab.m_TipsPar[0] = Convert.ToInt32(valuesList[34] as string);
			_tab.m_TipsPar[1] = Convert.ToInt32(valuesList[35] as string);
			_tab.m_TipsPar[2] = Convert.ToInt32(valuesList[36] as string);
			_tab.m_TipsPar[3] = Convert.ToInt32(valuesList[37] as string);
			_tab.m_TipsUI = Convert.ToInt32(valuesList[32] as string);
			// Non-string cells become 0 through Convert.ToInt32(null); non-numeric text throws
			// FormatException and aborts the load.
			_tab.m_UnfinishExplain = Convert.ToInt32(valuesList[22] as string);
			_tab.m_UnfinishPar[0] = Convert.ToInt32(valuesList[23] as string);
			_tab.m_UnfinishPar[1] = Convert.ToInt32(valuesList[24] as string);
			_tab.m_UnfinishPar[2] = Convert.ToInt32(valuesList[25] as string);
			_tab.m_UnfinishPar[3] = Convert.ToInt32(valuesList[26] as string);

			// A key already present is logged, and Add then throws ArgumentException, ending the
			// load.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, _tab);
		}
	}
}
