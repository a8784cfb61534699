/*
 * Holds one row of DynamicTextEffect.txt: an ID, a type, a language id and two effect path
 * strings. LoadTable hands SerializableTable to TableManager.ReaderPList, and SerializableTable
 * parses a row of at least six values into an instance added under nkey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_DynamicTextEffect
	{
		private string m_EnemyEffectPath;
		private int m_ID;
		private int m_LanguageId;
		private string m_MyselfEffectPath;
		private int m_Type;

		private const string TAB_FILE_DATA = "Table/client/skill/DynamicTextEffect.txt";

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public string EnemyEffectPath
		{
			get
			{
				return m_EnemyEffectPath;
			}
		}
		public int ID
		{
			get
			{
				return m_ID;
			}
		}
		public int LanguageId
		{
			get
			{
				return m_LanguageId;
			}
		}
		public string MyselfEffectPath
		{
			get
			{
				return m_MyselfEffectPath;
			}
		}
		public int Type
		{
			get
			{
				return m_Type;
			}
		}

		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			Tab_DynamicTextEffect _instance_tmp = new Tab_DynamicTextEffect();
			// Path cells are stored without parsing. The as string cast leaves null for a
			// non-string cell, and an empty string stays empty.
			_instance_tmp.m_EnemyEffectPath = valuesList[(int)_ID.ID_ENEMYEFFECTPATH] as string;
			_instance_tmp.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_instance_tmp.m_LanguageId = System.Convert.ToInt32(valuesList[(int)_ID.ID_LANGUAGEID] as string);
			_instance_tmp.m_MyselfEffectPath = valuesList[(int)_ID.ID_MYSELFEFFECTPATH] as string;
			_instance_tmp.m_Type = System.Convert.ToInt32(valuesList[(int)_ID.ID_TYPE] as string);

			// A duplicate key is logged, and then Dictionary.Add throws ArgumentException for it.
			if (_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());

			_object.Add(nkey, _instance_tmp);
		}
		

		/// <summary>
		/// Column 1 is skipped. MAX_RECORD, 6, is the minimum row length that SerializableTable
		/// checks.
		/// </summary>
		private enum _ID : int
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_TYPE = 2,
			ID_MYSELFEFFECTPATH = 3,
			ID_ENEMYEFFECTPATH = 4,
			ID_LANGUAGEID = 5,
			MAX_RECORD = 6,
		}
	}
}
