/*
 * Builds one record per row of SLGSence.txt: an int ID, a day and a night scene name, and four day
 * plus four night scene-effect IDs held in fixed arrays. SerializableTable adds each record to the
 * supplied dictionary under nkey.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_SLGSence
	{
		/// <summary>
		/// Column 0 is the ID and column 1 is skipped. Columns 2 and 3 are the names, 4 to 7 fill
		/// m_SceneEffectID and 8 to 11 fill m_SceneEffectNightID. MAX_RECORD 12 is the smallest
		/// allowed row width.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_SENCENAME = 2,
			ID_SENCENAME_NIGHT,
			ID_SCENEEFFECT_ID_1,
			ID_SCENEEFFECT_ID_2,
			ID_SCENEEFFECT_ID_3,
			ID_SCENEEFFECT_ID_4,
			ID_SCENEEFFECT_NIGHT_ID_1,
			ID_SCENEEFFECT_NIGHT_ID_2,
			ID_SCENEEFFECT_NIGHT_ID_3,
			ID_SCENEEFFECT_NIGHT_ID_4,
			MAX_RECORD
		}
		private const string TAB_FILE_DATA = "Table/client/map/SLGSence.txt";
		
		// File Load
		public static string GetInstanceFile() { return TAB_FILE_DATA; }


		private int 		m_ID;		// ID
		private string 		m_SenceName;		// 场景名
		private string 		m_SenceNameNight;		// 场景名(夜)
		private int[] 		m_SceneEffectID = new int[4];
		private int[] 		m_SceneEffectNightID = new int[4];


		
		public int ID
		{
			get { return m_ID; }
		}

		/// <summary>
		/// Valid idx is 0..3. For example, idx 2 returns the value read from column 6, while idx 4
		/// returns -1, which looks the same as a stored -1.
		/// </summary>
		public int GetSceneEffectIDbyIndex(int idx)
		{
			if( idx >=0 && idx < 4 )
				return m_SceneEffectID[idx];

			return -1;
		}
		public int GetSceneEffectIDCount()
		{
			return 4;
		}

		/// <summary>
		/// Uses the same bounds as the day getter: idx 0 maps to column 8 and idx 3 to column 11.
		/// </summary>
		public int GetSceneEffectNightIDbyIndex(int idx)
		{
			if( idx >=0 && idx < 4 )
				return m_SceneEffectNightID[idx];

			return -1;
		}
		/// <summary>
		/// The constant 4 matches the array length and the four NIGHT_ID columns.
		/// </summary>
		public int GetSceneEffectNightIDCount()
		{
			return 4;
		}
		public string SenceName
		{
			get { return m_SenceName; }
		}
		public string SenceNameNight
		{
			get { return m_SenceNameNight; }
		}


   /// <summary>
	/// Loads the table.
   /// </summary>
    public static bool LoadTable(Dictionary<int, object> _tab) 
	{
		if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable) ,_tab))
		{
        	throw TableException.ErrorReader("Load File{0} Fail!!!",GetInstanceFile());
		}
        
		return true;
	}
	/// <summary>
	/// Serializables the table.
	/// </summary>
	public static void SerializableTable( ArrayList valuesList , int nkey,Dictionary<int,object>_object)
	{
		// TO CHECK INT PROPERTY COUNT
		if (valuesList.Count < (int)_ID.MAX_RECORD)
		{
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
			                           GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count);
		}
		Tab_SLGSence _var = new Tab_SLGSence();
		_var.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
		_var.m_SceneEffectID[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_ID_1] as string);
		_var.m_SceneEffectID[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_ID_2] as string);
		_var.m_SceneEffectID[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_ID_3] as string);
		_var.m_SceneEffectID[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_ID_4] as string);
		_var.m_SceneEffectNightID[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_NIGHT_ID_1] as string);
		_var.m_SceneEffectNightID[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_NIGHT_ID_2] as string);
		_var.m_SceneEffectNightID[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_NIGHT_ID_3] as string);
		_var.m_SceneEffectNightID[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SCENEEFFECT_NIGHT_ID_4] as string);
		// Names are stored as the raw cell strings, and a non-string cell leaves the name null.
		_var.m_SenceName= valuesList[(int)_ID.ID_SENCENAME] as string;
		_var.m_SenceNameNight= valuesList[(int)_ID.ID_SENCENAME_NIGHT] as string;
		// A duplicate key is logged, then Add throws ArgumentException.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey);
		}
       	_object.Add(nkey, _var);
	}
	}
}
