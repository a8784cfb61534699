/*
 * Loads the AI table into a dictionary of Tab_AI records, keyed by the key the reader supplies.
 * LoadTable hands SerializableTable to TableManager.ReaderPList as a callback, and that callback
 * turns each row's column list into a read-only record holding an ID and a prefab path string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{

	[System.Serializable]
	public class Tab_AI{

		/// <summary>
		/// Column positions in a row. Only MAX_RECORD is read; the reads below use literal indexes,
		/// so the enum and those indexes must change together.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_AI_PREFAB_PATH = 2,
			MAX_RECORD = 3
		}

		private const string TAB_FILE_DATA = "Table/client/army/AI.txt";

		private string m_AIPrefabPath = null;
		private int m_ID;

		public Tab_AI ()
		{
		}

		public static string GetInstanceFile ()
		{
			return TAB_FILE_DATA;
		}

		public string AIPrefabPath { get { return m_AIPrefabPath; } }
		public int ID { get { return m_ID; } }

		public static bool LoadTable(Dictionary <int, object > _tab)
		{
			if (!TableManager.ReaderPList(Tab_AI.GetInstanceFile(), new SerializableTable(Tab_AI.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", Tab_AI.GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary <int, object > _object)
		{
			if ((int)Tab_AI._ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", Tab_AI.GetInstanceFile(), Tab_AI._ID.MAX_RECORD, valuesList.Count);
			}

			Tab_AI _tab = new Tab_AI();

			// The prefab path is kept as text; a column that is not a string gives null.
			_tab.m_AIPrefabPath = valuesList[2] as string;
			_tab.m_ID = Convert.ToInt32(valuesList[0] as string);

			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, _tab);
		}
	}
}
