/*
 * Reads the skill AIData table into Tab_AIData records, one per row, stored in the caller's
 * dictionary under the key the reader supplies. LoadTable passes SerializableTable to
 * TableManager.ReaderPList as the per-row callback. Each call checks the row width, parses ten
 * integer columns and adds the record. All values are plain integers exposed through getters, and
 * nothing here checks ranges, such as MinDistance against MaxDistance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{

	[System.Serializable]
	public class Tab_AIData{

		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_TACTICALTYPE = 2,
			ID_TACTICALTYPEPARA = 3,
			ID_PRIMARYTARGET = 4,
			ID_MAXDISTANCE = 5,
			ID_MINDISTANCE = 6,
			ID_ANGLE = 7,
			ID_CONTROLANGLE = 8,
			ID_CONTROLRADIUS = 9,
			ID_CONTROLASSUMETARGET = 10,
			MAX_RECORD = 11
		}

		private const string TAB_FILE_DATA = "Table/client/skill/AIData.txt";

		private int m_Angle;
		private int m_ControlAngle;
		private int m_ControlAssumeTarget;
		private int m_ControlRadius;
		private int m_ID;
		private int m_MaxDistance;
		private int m_MinDistance;
		private int m_PrimaryTarget;
		private int m_TacticalType;
		private int m_TacticalTypePara;

		public Tab_AIData ()
		{
		}

		public static string GetInstanceFile ()
		{
			return TAB_FILE_DATA;
		}

		public int Angle { get { return m_Angle; } }
		public int ControlAngle { get { return m_ControlAngle; } }
		public int ControlAssumeTarget { get { return m_ControlAssumeTarget; } }
		public int ControlRadius { get { return m_ControlRadius; } }
		public int ID { get { return m_ID; } }
		public int MaxDistance { get { return m_MaxDistance; } }
		public int MinDistance { get { return m_MinDistance; } }
		public int PrimaryTarget { get { return m_PrimaryTarget; } }
		public int TacticalType { get { return m_TacticalType; } }
		public int TacticalTypePara { get { return m_TacticalTypePara; } }

		/// <summary>
		/// Never returns false: a failed read throws a TableException instead, so callers can
		/// ignore the result.
		/// </summary>
		public static bool LoadTable(Dictionary <int, object > _tab)
		{
			if (!TableManager.ReaderPList(Tab_AIData.GetInstanceFile(), new SerializableTable(Tab_AIData.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", Tab_AIData.GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary <int, object > _object)
		{
			// Only rows shorter than MAX_RECORD (11) throw; a row with 12 columns passes and its
			// extra column is not read.
			if ((int)Tab_AIData._ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", Tab_AIData.GetInstanceFile(), Tab_AIData._ID.MAX_RECORD, valuesList.Count);
			}

			Tab_AIData _tab = new Tab_AIData();

			// Convert.ToInt32 returns 0 for a null string, so a non-string column becomes 0, while
			// text such as "abc" throws a FormatException.
			_tab.m_Angle = Convert.ToInt32(valuesList[7] as string);
			_tab.m_ControlAngle = Convert.ToInt32(valuesList[8] as string);
			_tab.m_ControlAssumeTarget = Convert.ToInt32(valuesList[10] as string);
			_tab.m_ControlRadius = Convert.ToInt32(valuesList[9] as string);
			_tab.m_ID = Convert.ToInt32(valuesList[0] as string);
			_tab.m_MaxDistance = Convert.ToInt32(valuesList[5] as string);
			_tab.m_MinDistance = Convert.ToInt32(valuesList[6] as string);
			_tab.m_PrimaryTarget = Convert.ToInt32(valuesList[4] as string);
			_tab.m_TacticalType = Convert.ToInt32(valuesList[2] as string);
			_tab.m_TacticalTypePara = Convert.ToInt32(valuesList[3] as string);

			// A repeated key is logged and then Add throws ArgumentException, so a duplicate stops
			// the load rather than replacing the earlier row.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, _tab);
		}
	}
}
