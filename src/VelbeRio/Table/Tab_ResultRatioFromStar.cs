using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic; 
using VelbeRio.Table;

namespace VelbeRio.Table
{
	/// <summary>
	/// Maps a star difference to a ratio. Column 0 is the key value, and column 2 holds the ratio.
	/// </summary>
	[System.Serializable]
	public class Tab_ResultRatioFromStar
	{
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			/// <summary>
			/// Column 1 is skipped. MAX_RECORD = 3.
			/// </summary>
			ID_RATIO = 2,
			MAX_RECORD
		}
		private const string TAB_FILE_DATA = "Table/public/config/ResultRatioFromStar.txt";
		
		// File Load
		public static string GetInstanceFile() { return TAB_FILE_DATA; }


		/// <summary>
		/// The column comment says this ID holds a star difference. The dictionary key is still
		/// nkey.
		/// </summary>
		private int 		m_ID;		// 结果ID(改为星数差)
		private float 		m_Ratio;		// 增加控制系数


		
		public int ID
		{
			get { return m_ID; }
		}
		public float Ratio
		{
			get { return m_Ratio; }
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
		Tab_ResultRatioFromStar _var = new Tab_ResultRatioFromStar();
		_var.m_ID= System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
		// Parsed with the invariant culture, so "1.5" reads the same where the locale's decimal
		// separator is a comma.
		_var.m_Ratio= System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO] as string, CultureInfo.InvariantCulture);
		// A duplicate key is logged, then Add throws.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey);
		}
       	_object.Add(nkey, _var);
	}
	}
}
