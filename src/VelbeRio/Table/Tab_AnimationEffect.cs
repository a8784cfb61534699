/*
 * Parses the skill AnimationEffect table into Tab_AnimationEffect records keyed by the reader's
 * row key, through the LoadTable and SerializableTable callback pair. Each record holds an effect
 * path and a node name as text. It also holds six integers, ID among them, covering direction and
 * follow modes, rate, camera effect and prefab check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{

	[System.Serializable]
	public class Tab_AnimationEffect{

		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_EFFECTPATH = 2,
			ID_NODENAME = 3,
			ID_DIRECTIONMODE = 4,
			ID_FOLLOWMODE = 5,
			ID_RATE = 6,
			ID_CAMERAEFFECT = 7,
			ID_PREFABCHECK = 8,
			MAX_RECORD = 9
		}

		private const string TAB_FILE_DATA = "Table/client/skill/AnimationEffect.txt";

		private int m_CameraEffect;
		private int m_DirectionMode;
		/// <summary>
		/// Both text fields start as null and stay null when their column is not a string.
		/// </summary>
		private string m_EffectPath = null;
		private int m_FollowMode;
		private int m_ID;
		private string m_NodeName = null;
		private int m_PrefabCheck;
		private int m_Rate;

		public Tab_AnimationEffect ()
		{
		}

		public static string GetInstanceFile ()
		{
			return TAB_FILE_DATA;
		}

		public int CameraEffect { get { return m_CameraEffect; } }
		public int DirectionMode { get { return m_DirectionMode; } }
		public string EffectPath { get { return m_EffectPath; } }
		public int FollowMode { get { return m_FollowMode; } }
		public int ID { get { return m_ID; } }
		public string NodeName { get { return m_NodeName; } }
		public int PrefabCheck { get { return m_PrefabCheck; } }
		public int Rate { get { return m_Rate; } }

		/// <summary>
		/// Returns true or throws; there is no false path.
		/// </summary>
		public static bool LoadTable(Dictionary <int, object > _tab)
		{
			if (!TableManager.ReaderPList(Tab_AnimationEffect.GetInstanceFile(), new SerializableTable(Tab_AnimationEffect.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", Tab_AnimationEffect.GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary <int, object > _object)
		{
			// Requires 9 columns, the last being PrefabCheck at index 8.
			if ((int)Tab_AnimationEffect._ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", Tab_AnimationEffect.GetInstanceFile(), Tab_AnimationEffect._ID.MAX_RECORD, valuesList.Count);
			}

			Tab_AnimationEffect _tab = new Tab_AnimationEffect();

			_tab.m_CameraEffect = Convert.ToInt32(valuesList[7] as string);
			_tab.m_DirectionMode = Convert.ToInt32(valuesList[4] as string);
			// Column 2 is the effect path and column 3 the node name; these are the only two
			// fields not passed to Convert.ToInt32.
			_tab.m_EffectPath = valuesList[2] as string;
			_tab.m_FollowMode = Convert.ToInt32(valuesList[5] as string);
			_tab.m_ID = Convert.ToInt32(valuesList[0] as string);
			_tab.m_NodeName = valuesList[3] as string;
			_tab.m_PrefabCheck = Convert.ToInt32(valuesList[8] as string);
			_tab.m_Rate = Convert.ToInt32(valuesList[6] as string);

			// A duplicate key is logged, and then Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, _tab);
		}
	}
}
