/*
 * Builds read-only achievement message records from the new_content table, one per row, through
 * the same LoadTable and SerializableTable callback pair used by the other tables. Paired columns
 * are packed into fixed two-slot arrays read through index getters: achievements from columns 2
 * and 3, strings from 5 and 6, and models from 7 and 8.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{

	[System.Serializable]
	public class Tab_AchievementMessage{

		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_ACHIEVEMENT_1 = 2,
			ID_ACHIEVEMENT_2 = 3,
			ID_UNLOCK_INFOR = 4,
			ID_STRING_1 = 5,
			ID_STRING_2 = 6,
			ID_MODEL_1 = 7,
			ID_MODEL_2 = 8,
			ID_UNLOCK_FUNCTION = 9,
			MAX_RECORD = 10
		}

		private const string TAB_FILE_DATA = "Table/client/new_content/Achievement_Message.txt";

		/// <summary>
		/// Each array holds exactly two values filled by SerializableTable; the matching Count
		/// methods return the constant 2 rather than reading Length.
		/// </summary>
		private int[] m_Achievement = new int[2];
		private int m_ID;
		private int[] m_Model = new int[2];
		private int[] m_String = new int[2];
		private int m_UnlockFunction;
		private int m_UnlockInfor;

		public Tab_AchievementMessage ()
		{
		}

		public static string GetInstanceFile ()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Returns -1 for any index outside 0..1, so GetAchievementbyIndex(2) gives -1, and a
		/// stored value of -1 looks the same as a missing slot.
		/// </summary>
		public int GetAchievementbyIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
				return m_Achievement[idx];
			else
				return -1;
		}

		public int GetAchievementCount()
		{
			return 2;
		}

		public int ID { get { return m_ID; } }

		public int GetModelbyIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
				return m_Model[idx];
			else
				return -1;
		}

		public int GetModelCount()
		{
			return 2;
		}

		public int GetStringbyIndex(int idx)
		{
			if(idx >= 0 && idx < 2)
				return m_String[idx];
			else
				return -1;
		}

		public int GetStringCount()
		{
			return 2;
		}

		public int UnlockFunction { get { return m_UnlockFunction; } }
		public int UnlockInfor { get { return m_UnlockInfor; } }

		public static bool LoadTable(Dictionary <int, object > _tab)
		{
			if (!TableManager.ReaderPList(Tab_AchievementMessage.GetInstanceFile(), new SerializableTable(Tab_AchievementMessage.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", Tab_AchievementMessage.GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary <int, object > _object)
		{
			// Needs at least 10 columns; column 1 has no enum entry and is skipped.
			if ((int)Tab_AchievementMessage._ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", Tab_AchievementMessage.GetInstanceFile(), Tab_AchievementMessage._ID.MAX_RECORD, valuesList.Count);
			}

			Tab_AchievementMessage _tab = new Tab_AchievementMessage();

			_tab.m_Achievement[0] = Convert.ToInt32(valuesList[2] as string);
			_tab.m_Achievement[1] = Convert.ToInt32(valuesList[3] as string);
			_tab.m_ID = Convert.ToInt32(valuesList[0] as string);
			_tab.m_Model[0] = Convert.ToInt32(valuesList[7] as string);
			_tab.m_Model[1] = Convert.ToInt32(valuesList[8] as string);
			_tab.m_String[0] = Convert.ToInt32(valuesList[5] as string);
			_tab.m_String[1] = Convert.ToInt32(valuesList[6] as string);
			_tab.m_UnlockFunction = Convert.ToInt32(valuesList[9] as string);
			// UnlockInfor comes from column 4, between the achievement pair and the string pair,
			// not after them.
			_tab.m_UnlockInfor = Convert.ToInt32(valuesList[4] as string);

			// On a repeated key the key is logged and Add then throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, _tab);
		}
	}
}
