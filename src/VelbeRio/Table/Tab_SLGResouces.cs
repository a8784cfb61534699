/*
 * Loads rows of SLGResouces.txt into records holding an int ID, an int parameter and a string
 * path. SerializableTable adds each record to the supplied dictionary under nkey.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_SLGResouces
	{
		/// <summary>
		/// ID_PATH is pinned to 2, so column 1 is unused. ID_PARAM is 3 and MAX_RECORD is 4.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_PATH = 2,
			ID_PARAM,
			MAX_RECORD
		}
		private const string TAB_FILE_DATA = "Table/client/map/SLGResouces.txt";
		
		// File Load
		public static string GetInstanceFile() { return TAB_FILE_DATA; }


		private int 		m_ID;		// ID
		private int 		m_Param;		// 参数
		private string 		m_Path;		// 路径


		
		public int ID
		{
			get { return m_ID; }
		}
		public int Param
		{
			get { return m_Param; }
		}
		public string Path
		{
			get { return m_Path; }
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
		Tab_SLGResouces _var = new Tab_SLGResouces();
		_var.m_ID= System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
		_var.m_Param= System.Convert.ToInt32(valuesList[(int)_ID.ID_PARAM] as string);
		// The path keeps the raw cell text with no parsing. A non-string cell leaves it null, and
		// an empty cell stays empty.
		_var.m_Path= valuesList[(int)_ID.ID_PATH] as string;
		// On a duplicate key the log runs first, then Add throws ArgumentException.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey);
		}
       	_object.Add(nkey, _var);
	}
	}
}
