/*
 * Reads each row of ResourcesSetting.txt into a record of nine int fields and one float, stored in
 * the caller's dictionary under the key passed to SerializableTable. LoadTable passes
 * SerializableTable to TableManager.ReaderPList. SerializableTable checks the column count,
 * converts each cell by its _ID position and adds the record.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_ResourcesSetting
	{
		/// <summary>
		/// Column 1 is skipped by pinning ID_NAME to 2. The remaining entries run from 3 to 10, and
		/// MAX_RECORD is 11, the fewest cells a row may have.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_NAME = 2,
			ID_ICON,
			ID_MODEL,
			ID_EFFECT,
			ID_INVALID,
			ID_EXCHANGERES,
			ID_EXCHANGENUMBER,
			ID_CAPACITYICON,
			ID_BONUSICON,
			MAX_RECORD
		}
		private const string TAB_FILE_DATA = "Table/public/resource/ResourcesSetting.txt";
		
		// File Load
		public static string GetInstanceFile() { return TAB_FILE_DATA; }


		private int 		m_BonusIcon;		// 增产加成图标ID
		private int 		m_CapacityIcon;		// 容量提升图标ID
		private int 		m_Effect;		// 特效
		/// <summary>
		/// This is the only float in the row. It is parsed with Convert.ToSingle, which uses the
		/// invariant culture's decimal separator.
		/// </summary>
		private float 		m_ExchangeNumber;		// 兑换参数量
		private int 		m_ExchangeRes;		// 兑换资源
		private int 		m_ID;		// 资源ID
		private int 		m_Icon;		// 图标
		private int 		m_Invalid;		// 入侵t掉的资源数量
		private int 		m_Model;		// 模型
		private int 		m_Name;		// 名称


		
		public int BonusIcon
		{
			get { return m_BonusIcon; }
		}
		public int CapacityIcon
		{
			get { return m_CapacityIcon; }
		}
		public int Effect
		{
			get { return m_Effect; }
		}
		public float ExchangeNumber
		{
			get { return m_ExchangeNumber; }
		}
		public int ExchangeRes
		{
			get { return m_ExchangeRes; }
		}
		public int ID
		{
			get { return m_ID; }
		}
		public int Icon
		{
			get { return m_Icon; }
		}
		public int Invalid
		{
			get { return m_Invalid; }
		}
		public int Model
		{
			get { return m_Model; }
		}
		public int Name
		{
			get { return m_Name; }
		}


   /// <summary>
	/// Loads the table.
   /// </summary>
    public static bool LoadTable(Dictionary<int, object> _tab) 
	{
		// A false reader result is thrown as an exception, so callers only ever see true.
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
			// Rows shorter than 11 cells fail here, while longer rows are accepted.
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
			                           GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count);
		}
		Tab_ResourcesSetting _var = new Tab_ResourcesSetting();
		// Fields are filled in name order, not column order, and each reads its own _ID index, so
		// reordering these lines changes nothing. A non-string cell becomes null and
		// Convert.ToInt32 gives 0 for it, while a non-numeric string throws.
		_var.m_BonusIcon= System.Convert.ToInt32(valuesList[(int)_ID.ID_BONUSICON] as string);
		_var.m_CapacityIcon= System.Convert.ToInt32(valuesList[(int)_ID.ID_CAPACITYICON] as string);
		_var.m_Effect= System.Convert.ToInt32(valuesList[(int)_ID.ID_EFFECT] as string);
		_var.m_ExchangeNumber= System.Convert.ToSingle(valuesList[(int)_ID.ID_EXCHANGENUMBER] as string, System.Globalization.CultureInfo.InvariantCulture);
		_var.m_ExchangeRes= System.Convert.ToInt32(valuesList[(int)_ID.ID_EXCHANGERES] as string);
		_var.m_ID= System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
		_var.m_Icon= System.Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
		_var.m_Invalid= System.Convert.ToInt32(valuesList[(int)_ID.ID_INVALID] as string);
		_var.m_Model= System.Convert.ToInt32(valuesList[(int)_ID.ID_MODEL] as string);
		_var.m_Name= System.Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);
		// A repeated key is logged, then Add throws ArgumentException and the first record stays
		// in place.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey);
		}
       	_object.Add(nkey, _var);
	}
	}
}
