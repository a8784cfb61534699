/*
 * Converts rows of the NpcUnitAttribute table into Tab_NpcUnitAttribute records with three
 * integers (ID, base power, base HP) and five float ratios. LoadTable passes SerializableTable to
 * TableManager.ReaderPList as the callback and throws a TableException on a false result. The
 * callback checks the column count, parses the integers with Convert.ToInt32 and the floats with
 * Convert.ToSingle, then stores the object under nkey.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_NpcUnitAttribute
	{
		/// <summary>
		/// Column 1 is never read. Columns 2 and 3 hold integers and columns 4 to 8 hold floats, so
		/// MAX_RECORD, 9, is one past column 8.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0	, // 
			ID_BASEPOWER	= 2	, // NPC基础战斗力(0~99999999)
			ID_BASEHP	= 3	, // NPC基础生命力(0~99999999)
			ID_HEROR	= 4	, // 单挑战斗力修正系数：NPC单挑战斗力/NPC基础战斗力
			ID_TROOPR	= 5	, // 队伍战斗力修正系数：NPC队伍战斗力/NPC基础战斗力
			ID_SR	= 6	, // 齐射战斗力修正系数：士兵齐射战斗力/NPC基础战斗力
			ID_TSR	= 7	, // 总齐射战斗力修正系数：队伍齐射战斗力/NPC基础战斗力
			ID_ER	= 8	, // 发起冲锋概率：冲锋前在11区，战斗开始后，有概率直接冲1次锋线。此概率不受障碍影响，建议障碍地图的概率改低
			MAX_RECORD		= 9,
		}

		//--------------------------------------------------------
		// 常量定义
		//--------------------------------------------------------
		const string			TAB_FILE_DATA	= "Table/public/army/NpcUnitAttribute.txt";
		//--------------------------------------------------------
		// 成员变量
		//--------------------------------------------------------
		int						m_BaseHp	;
		int						m_BasePower	;
		/// <summary>
		/// The float fields are HeroR, TroopR, SR, TSR and ER, from columns 4, 5, 6, 7 and 8. Their
		/// property types must stay float to match the parsing below.
		/// </summary>
		float					m_ER		;
		float					m_HeroR		;
		int						m_ID		;
		float					m_SR		;
		float					m_TSR		;
		float					m_TroopR	;


		//--------------------------------------------------------
		// 成员函数
		//--------------------------------------------------------
		public Tab_NpcUnitAttribute(){}

		public static string GetInstanceFile() { return TAB_FILE_DATA;}
		public int BaseHp{get { return m_BaseHp;}}  
		public int BasePower{get { return m_BasePower;}}  
		public float ER{get { return m_ER;}}  
		public float HeroR{get { return m_HeroR;}}  
		public int ID{get { return m_ID;}}  
		public float SR{get { return m_SR;}}  
		public float TSR{get { return m_TSR;}}  
		public float TroopR{get { return m_TroopR;}}  
					
		
		//--------------------------------------------------------
		// 静态函数
		//--------------------------------------------------------
		public static bool LoadTable(Dictionary<int, object> _tab)
		{

			if ( !TableManager.ReaderPList( GetInstanceFile(), new SerializableTable( SerializableTable ), _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
			}

			return true;
		}

		/// <summary>
		/// Requires at least 9 columns. The ratios use Convert.ToSingle with the invariant culture,
		/// so "1.5" reads the same under every culture.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			if ( (int)_ID.MAX_RECORD>valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}

			Tab_NpcUnitAttribute  _obj = new Tab_NpcUnitAttribute();

			// The integer cells are parsed without a culture argument, so they use the current
			// culture, unlike the float cells. A null cell gives 0, while an empty string throws
			// FormatException.
			_obj.m_BaseHp = Convert.ToInt32(valuesList[(int)_ID.ID_BASEHP] as string);
			_obj.m_BasePower = Convert.ToInt32(valuesList[(int)_ID.ID_BASEPOWER] as string);
			// Convert.ToSingle also returns 0 for a null cell, but throws FormatException on an
			// empty or non-numeric string.
			_obj.m_ER = Convert.ToSingle(valuesList[(int)_ID.ID_ER] as string, CultureInfo.InvariantCulture);
			_obj.m_HeroR = Convert.ToSingle(valuesList[(int)_ID.ID_HEROR] as string, CultureInfo.InvariantCulture);
			_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_obj.m_SR = Convert.ToSingle(valuesList[(int)_ID.ID_SR] as string, CultureInfo.InvariantCulture);
			_obj.m_TSR = Convert.ToSingle(valuesList[(int)_ID.ID_TSR] as string, CultureInfo.InvariantCulture);
			_obj.m_TroopR = Convert.ToSingle(valuesList[(int)_ID.ID_TROOPR] as string, CultureInfo.InvariantCulture);
			// Logs a repeated key, after which Add throws ArgumentException for it.
			if ( _object.ContainsKey( nkey ) )
			{
				UnityEngine.Debug.Log( nkey.ToString() );
			}
			// The object is stored under nkey, and m_ID is not checked against it.
			_object.Add( nkey, _obj );

		}
	}
}
