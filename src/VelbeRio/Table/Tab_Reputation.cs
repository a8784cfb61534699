/*
 * Holds one row of the lord reputation table: an ID, a Name value, a SectionMaxLimit, one E
 * win/lose pair and four tiers of P and N win/lose values. Each of those four kinds is kept in a
 * four-element array indexed by tier. LoadTable passes the file path and the SerializableTable
 * parser to TableManager.ReaderPList, which fills the caller's dictionary, and a false result
 * becomes a thrown TableException. SerializableTable needs at least 22 string values per row and
 * spreads the interleaved tier columns across the four arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_Reputation
	{
		private const string TAB_FILE_DATA = "Table/public/lord/Reputation.txt";

		/// <summary>
		/// From column 6 on, columns repeat in blocks of four per tier, ordered P win, P lose, N
		/// win, N lost. Column 1 is not read.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_NAME = 2,
			ID_SECTIONMAXLIMIT = 3,
			ID_VALUE_E_WIN = 4,
			ID_VALUE_E_LOSE = 5,
			ID_VALUE_P_WIN1 = 6,
			ID_VALUE_P_LOSE1 = 7,
			ID_VALUE_N_WIN1 = 8,
			ID_VALUE_N_LOST1 = 9,
			ID_VALUE_P_WIN2 = 10,
			ID_VALUE_P_LOSE2 = 11,
			ID_VALUE_N_WIN2 = 12,
			ID_VALUE_N_LOST2 = 13,
			ID_VALUE_P_WIN3 = 14,
			ID_VALUE_P_LOSE3 = 15,
			ID_VALUE_N_WIN3 = 16,
			ID_VALUE_N_LOST3 = 17,
			ID_VALUE_P_WIN4 = 18,
			ID_VALUE_P_LOSE4 = 19,
			ID_VALUE_N_WIN4 = 20,
			ID_VALUE_N_LOST4 = 21,
			MAX_RECORD = 22
		}

		private int m_ID;
		private int m_Name;
		private int m_SectionMaxLimit;
		private int m_ValueELose;
		private int m_ValueEWin;
		/// <summary>
		/// Each array has one slot per tier. The length of 4 must agree with the literal bounds and
		/// counts in the four getter pairs below.
		/// </summary>
		private int[] m_ValueNLost = new int[4];
		private int[] m_ValueNWin = new int[4];
		private int[] m_ValuePLose = new int[4];
		private int[] m_ValuePWin = new int[4];

		public static string GetInstanceFile()
		{
			return Tab_Reputation.TAB_FILE_DATA;
		}
		
		public int ID
		{
			get
			{
				return this.m_ID;
			}
		}

		public int Name
		{
			get
			{
				return this.m_Name;
			}
		}

		public int SectionMaxLimit
		{
			get
			{
				return this.m_SectionMaxLimit;
			}
		}

		public int ValueELose
		{
			get
			{
				return this.m_ValueELose;
			}
		}

		public int ValueEWin
		{
			get
			{
				return this.m_ValueEWin;
			}
		}

		/// <summary>
		/// Indices outside 0 to 3 return -1 instead of throwing. A caller looping from 0 up to
		/// GetValueNLostCount() never reaches that fallback.
		/// </summary>
		public int GetValueNLostbyIndex(int idx)
		{
			if (idx < 0 || idx >= 4)
			{
				return -1;
			}
			return this.m_ValueNLost[idx];
		}

		public int GetValueNLostCount()
		{
			return 4;
		}

		public int GetValueNWinbyIndex(int idx)
		{
			if (idx < 0 || idx >= 4)
			{
				return -1;
			}
			return this.m_ValueNWin[idx];
		}

		public int GetValueNWinCount()
		{
			return 4;
		}

		public int GetValuePLosebyIndex(int idx)
		{
			if (idx < 0 || idx >= 4)
			{
				return -1;
			}
			return this.m_ValuePLose[idx];
		}

		public int GetValuePLoseCount()
		{
			return 4;
		}

		public int GetValuePWinbyIndex(int idx)
		{
			if (idx < 0 || idx >= 4)
			{
				return -1;
			}
			return this.m_ValuePWin[idx];
		}

		public int GetValuePWinCount()
		{
			return 4;
		}

		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if (!TableManager.ReaderPList(Tab_Reputation.GetInstanceFile(), new SerializableTable(Tab_Reputation.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", new object[]
				{
					Tab_Reputation.GetInstanceFile()
				});
			}
			return true;
		}


		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			// Requires at least 22 values because the highest column read is 21. Extra columns are
			// ignored.
			if (22 > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[]
				{
					Tab_Reputation.GetInstanceFile(), 
					Tab_Reputation._ID.MAX_RECORD, 
					valuesList.Count
				});
			}
			Tab_Reputation tab_Reputation = new Tab_Reputation();
			tab_Reputation.m_ID = Convert.ToInt32(valuesList[0] as string);
			tab_Reputation.m_Name = Convert.ToInt32(valuesList[2] as string);
			tab_Reputation.m_SectionMaxLimit = Convert.ToInt32(valuesList[3] as string);
			// E lose comes from column 5 and E win from column 4, the reverse of the assignment
			// order.
			tab_Reputation.m_ValueELose = Convert.ToInt32(valuesList[5] as string);
			tab_Reputation.m_ValueEWin = Convert.ToInt32(valuesList[4] as string);
			// Tier k of each array reads column base + 4k, with base 9 for N lost, 8 for N win, 7
			// for P lose and 6 for P win. For tier 2 that gives columns 17, 16, 15 and 14.
			tab_Reputation.m_ValueNLost[0] = Convert.ToInt32(valuesList[9] as string);
			tab_Reputation.m_ValueNLost[1] = Convert.ToInt32(valuesList[13] as string);
			tab_Reputation.m_ValueNLost[2] = Convert.ToInt32(valuesList[17] as string);
			tab_Reputation.m_ValueNLost[3] = Convert.ToInt32(valuesList[21] as string);
			tab_Reputation.m_ValueNWin[0] = Convert.ToInt32(valuesList[8] as string);
			tab_Reputation.m_ValueNWin[1] = Convert.ToInt32(valuesList[12] as string);
			tab_Reputation.m_ValueNWin[2] = Convert.ToInt32(valuesList[16] as string);
			tab_Reputation.m_ValueNWin[3] = Convert.ToInt32(valuesList[20] as string);
			tab_Reputation.m_ValuePLose[0] = Convert.ToInt32(valuesList[7] as string);
			tab_Reputation.m_ValuePLose[1] = Convert.ToInt32(valuesList[11] as string);
			tab_Reputation.m_ValuePLose[2] = Convert.ToInt32(valuesList[15] as string);
			tab_Reputation.m_ValuePLose[3] = Convert.ToInt32(valuesList[19] as string);
			tab_Reputation.m_ValuePWin[0] = Convert.ToInt32(valuesList[6] as string);
			tab_Reputation.m_ValuePWin[1] = Convert.ToInt32(valuesList[10] as string);
			tab_Reputation.m_ValuePWin[2] = Convert.ToInt32(valuesList[14] as string);
			tab_Reputation.m_ValuePWin[3] = Convert.ToInt32(valuesList[18] as string);
			// A repeated key is logged before Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, tab_Reputation);
		}

	}
}
