/*
 * Holds one row of the client UI reminder table: an ID, trigger and condition types, a CD value, a
 * Tips value and five integer parameters, read-only once loaded. LoadTable hands the file path and
 * the SerializableTable parser to TableManager.ReaderPList, and it turns a false result into a
 * thrown TableException. SerializableTable builds each instance from a row of strings and adds it
 * to the dictionary under the supplied key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_Remind
	{
		private const string TAB_FILE_DATA = "Table/client/UI/Remind.txt";

		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_TRIGGERTYPE = 2,
			ID_CONDITIONTYPE = 3,
			ID_CD = 4,
			ID_TIPS = 5,
			ID_PAR_1 = 6,
			ID_PAR_2 = 7,
			ID_PAR_3 = 8,
			ID_PAR_4 = 9,
			ID_PAR_5 = 10,
			MAX_RECORD = 11
		}

		private int m_CD;
		private int m_ConditionType;
		private int m_ID;
		/// <summary>
		/// Filled from columns 6 to 10. Its length of 5 must agree with the literal 5 in
		/// GetParbyIndex and GetParCount.
		/// </summary>
		private int[] m_Par = new int[5];
		private int m_Tips;
		private int m_TriggerType;

		public static string GetInstanceFile()
		{
			return Tab_Remind.TAB_FILE_DATA;
		}

		
		public int CD
		{
			get
			{
				return this.m_CD;
			}
		}

		public int ConditionType
		{
			get
			{
				return this.m_ConditionType;
			}
		}

		public int ID
		{
			get
			{
				return this.m_ID;
			}
		}

		/// <summary>
		/// Out-of-range indices return -1 instead of throwing. For example, idx 5 or -1 both give
		/// -1, while idx 4 gives the value read from column 10.
		/// </summary>
		public int GetParbyIndex(int idx)
		{
			if (idx < 0 || idx >= 5)
			{
				return -1;
			}
			return this.m_Par[idx];
		}

		public int GetParCount()
		{
			return 5;
		}

		public int Tips
		{
			get
			{
				return this.m_Tips;
			}
		}

		public int TriggerType
		{
			get
			{
				return this.m_TriggerType;
			}
		}

		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if (!TableManager.ReaderPList(Tab_Remind.GetInstanceFile(), new SerializableTable(Tab_Remind.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", new object[]
				{
					Tab_Remind.GetInstanceFile()
				});
			}
			return true;
		}


		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			// Needs at least 11 values, because the highest index read is 10. Longer rows are
			// accepted.
			if (11 > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[]
				{
					Tab_Remind.GetInstanceFile(), 
					Tab_Remind._ID.MAX_RECORD, 
					valuesList.Count
				});
			}
			Tab_Remind tab_Remind = new Tab_Remind();
			// Fields are assigned in name order rather than column order, and each line's index
			// alone ties it to its column. Par[i] is taken from column i + 6.
			tab_Remind.m_CD = Convert.ToInt32(valuesList[4] as string);
			tab_Remind.m_ConditionType = Convert.ToInt32(valuesList[3] as string);
			tab_Remind.m_ID = Convert.ToInt32(valuesList[0] as string);
			tab_Remind.m_Par[0] = Convert.ToInt32(valuesList[6] as string);
			tab_Remind.m_Par[1] = Convert.ToInt32(valuesList[7] as string);
			tab_Remind.m_Par[2] = Convert.ToInt32(valuesList[8] as string);
			tab_Remind.m_Par[3] = Convert.ToInt32(valuesList[9] as string);
			tab_Remind.m_Par[4] = Convert.ToInt32(valuesList[10] as string);
			tab_Remind.m_Tips = Convert.ToInt32(valuesList[5] as string);
			tab_Remind.m_TriggerType = Convert.ToInt32(valuesList[2] as string);
			// A duplicate key is logged, and then Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, tab_Remind);
		}

	}
}
