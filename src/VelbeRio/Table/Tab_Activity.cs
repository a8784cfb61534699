/*
 * Loads the activity table into Tab_Activity records, one per row, keyed by the reader-supplied
 * key. The columns from 2 to 6 and the ID in column 0 are parsed as integers. The ten parameters
 * in columns 7 to 16 are kept as raw strings and read through GetActivityParbyIndex. LoadTable
 * wires SerializableTable into TableManager.ReaderPList as the per-row callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{

	[System.Serializable]
	public class Tab_Activity{

		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_ACTIVITYGAMEINFO = 2,
			ID_CLOSEINFO = 3,
			ID_ACTIVITYNAME = 4,
			ID_ACTIVITYINFO = 5,
			ID_ACTIVITYTYPE = 6,
			ID_ACTIVITYPAR_1 = 7,
			ID_ACTIVITYPAR_2 = 8,
			ID_ACTIVITYPAR_3 = 9,
			ID_ACTIVITYPAR_4 = 10,
			ID_ACTIVITYPAR_5 = 11,
			ID_ACTIVITYPAR_6 = 12,
			ID_ACTIVITYPAR_7 = 13,
			ID_ACTIVITYPAR_8 = 14,
			ID_ACTIVITYPAR_9 = 15,
			ID_ACTIVITYPAR_10 = 16,
			MAX_RECORD = 17
		}

		private const string TAB_FILE_DATA = "Table/public/activity/Activity.txt";

		private int m_ActivityGameInfo;
		private int m_ActivityInfo;
		private int m_ActivityName;
		/// <summary>
		/// Ten parameter strings; slot i holds column 7 + i, so slot 9 is column 16.
		/// </summary>
		private string[] m_ActivityPar = new string[10];
		private int m_ActivityType;
		private int m_CloseInfo;
		private int m_ID;

		public Tab_Activity ()
		{
		}

		public static string GetInstanceFile ()
		{
			return TAB_FILE_DATA;
		}

		public int ActivityGameInfo { get { return m_ActivityGameInfo; } }
		public int ActivityInfo { get { return m_ActivityInfo; } }
		public int ActivityName { get { return m_ActivityName; } }

		/// <summary>
		/// Out-of-range indexes return string.Empty, but a slot whose column was not a string holds
		/// null, so callers may see either.
		/// </summary>
		public string GetActivityParbyIndex(int idx)
		{
			if(idx >= 0 && idx < 10)
				return m_ActivityPar[idx];
			else
				return string.Empty;
		}

		public int GetActivityParCount()
		{
			return 10;
		}

		public int ActivityType { get { return m_ActivityType; } }
		public int CloseInfo { get { return m_CloseInfo; } }
		public int ID { get { return m_ID; } }

		public static bool LoadTable(Dictionary <int, object > _tab)
		{
			if (!TableManager.ReaderPList(Tab_Activity.GetInstanceFile(), new SerializableTable(Tab_Activity.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", Tab_Activity.GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary <int, object > _object)
		{
			// Needs 17 columns, one for each parameter up to index 16; extra columns pass
			// unchecked.
			if ((int)Tab_Activity._ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", Tab_Activity.GetInstanceFile(), Tab_Activity._ID.MAX_RECORD, valuesList.Count);
			}

			Tab_Activity _tab = new Tab_Activity();

			_tab.m_ActivityGameInfo = Convert.ToInt32(valuesList[2] as string);
			_tab.m_ActivityInfo = Convert.ToInt32(valuesList[5] as string);
			_tab.m_ActivityName = Convert.ToInt32(valuesList[4] as string);
			// Parameters are stored as they are, using as string; no number parsing happens, so
			// any text the table holds is kept.
			_tab.m_ActivityPar[0] = valuesList[7] as string;
			_tab.m_ActivityPar[1] = valuesList[8] as string;
			_tab.m_ActivityPar[2] = valuesList[9] as string;
			_tab.m_ActivityPar[3] = valuesList[10] as string;
			_tab.m_ActivityPar[4] = valuesList[11] as string;
			_tab.m_ActivityPar[5] = valuesList[12] as string;
			_tab.m_ActivityPar[6] = valuesList[13] as string;
			_tab.m_ActivityPar[7] = valuesList[14] as string;
			_tab.m_ActivityPar[8] = valuesList[15] as string;
			_tab.m_ActivityPar[9] = valuesList[16] as string;
			// ActivityType and CloseInfo are parsed after the parameters; each Convert.ToInt32
			// throws FormatException on non-numeric text and yields 0 for null.
			_tab.m_ActivityType = Convert.ToInt32(valuesList[6] as string);
			_tab.m_CloseInfo = Convert.ToInt32(valuesList[3] as string);
			_tab.m_ID = Convert.ToInt32(valuesList[0] as string);

			// Repeated keys are logged, then Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, _tab);
		}
	}
}
