/*
 * Reads SceneEffect.txt into records of three int group IDs, one record per row, added under nkey.
 * The record has no separate ID field of its own.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_SceneEffect
	{
		/// <summary>
		/// ID_GROUPID is column 0 and column 1 is skipped. ID_WEATHERGROUPID is 2, ID_FOGGROUPID is
		/// 3 and MAX_RECORD is 4.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_GROUPID,
			ID_WEATHERGROUPID = 2,
			ID_FOGGROUPID,
			MAX_RECORD
		}
		private const string TAB_FILE_DATA = "Table/client/weather/SceneEffect.txt";
		
		// File Load
		public static string GetInstanceFile() { return TAB_FILE_DATA; }


		private int 		m_FogGroupID;		// 组编号
		private int 		m_GroupID;		// 场景类型
		private int 		m_WeatherGroupID;		// 组编号


		
		public int FogGroupID
		{
			get { return m_FogGroupID; }
		}
		public int GroupID
		{
			get { return m_GroupID; }
		}
		public int WeatherGroupID
		{
			get { return m_WeatherGroupID; }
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
		Tab_SceneEffect _var = new Tab_SceneEffect();
		// Assignment order differs from column order, but each field reads its own index, so the
		// order does not matter. Non-string cells give 0, and non-numeric strings throw.
		_var.m_FogGroupID= System.Convert.ToInt32(valuesList[(int)_ID.ID_FOGGROUPID] as string);
		_var.m_GroupID= System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUPID] as string);
		_var.m_WeatherGroupID= System.Convert.ToInt32(valuesList[(int)_ID.ID_WEATHERGROUPID] as string);
		// A repeated key is logged, then Add throws ArgumentException.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey);
		}
       	_object.Add(nkey, _var);
	}
	}
}
