/*
 * Loads rows that combine cost settings, reset and cooldown values, and several lottery group
 * numbers, one Tab_GachaSetting per row, into the caller's dictionary. LoadTable passes
 * SerializableTable to TableManager.ReaderPList, which calls it with each row's columns and key.
 * Scalar values are exposed as properties, and the two fixed-size arrays are exposed through index
 * getters that pair with count methods.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_GachaSetting
	{ 
		public Tab_GachaSetting(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// Column layout: cost type in column 2, the two cost values in columns 3 and 4, the reset
		/// fields in columns 5 and 6, cooldown in 7, groups in 8 and 9, and the other special
		/// groups in columns 10 to 14. MAX_RECORD works out to 15.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_COSTTYPE = (int)2,
			ID_COSTPAR_1 = (int)3,
			ID_COSTPAR_2 = (int)4,
			ID_GRATISLOTTERYRESET = (int)5,
			ID_RESETPAR_1 = (int)6,
			ID_GRATISLOTTERYCD = (int)7,
			ID_NORMALLOTTERYGROUP = (int)8,
			ID_TENLOTTERYSPECIALGROUP = (int)9,
			ID_OTHERSPECIALGROUP_1 = (int)10,
			ID_OTHERSPECIALGROUP_2 = (int)11,
			ID_OTHERSPECIALGROUP_3 = (int)12,
			ID_OTHERSPECIALGROUP_4 = (int)13,
			ID_OTHERSPECIALGROUP_5 = (int)14,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/public/gacha/GachaSetting.txt";
		/// <summary>
		/// Slot 0 comes from column 3 and slot 1 from column 4. The size 2 matches the bound in
		/// GetCostParbyIndex and the value of GetCostParCount.
		/// </summary>
		private int[] m_CostPar = new int[ 2 ];
		private int m_CostType;
		private int m_GratisLotteryCD;
		private int m_GratisLotteryReset;
		private int m_ID;
		private int m_NormalLotteryGroup;
		private int[] m_OtherSpecialGroup = new int[ 5 ];
		private int m_ResetPar1;
		private int m_TenLotterySpecialGroup;
		/// <summary>
		/// Any index outside 0 to 1 returns -1 rather than throwing.
		/// </summary>
		public int GetCostParbyIndex( int idx )
		{ 
			if ( idx >= 0 && idx < 2 )
				return m_CostPar[ idx];
			return -1;
		}
		public int GetCostParCount()
		{
			return 2;
		}
		public int CostType
		{
			get{ return m_CostType; }
		}
		public int GratisLotteryCD
		{
			get{ return m_GratisLotteryCD; }
		}
		public int GratisLotteryReset
		{
			get{ return m_GratisLotteryReset; }
		}
		public int ID
		{
			get{ return m_ID; }
		}
		public int NormalLotteryGroup
		{
			get{ return m_NormalLotteryGroup; }
		}
		/// <summary>
		/// Index i reads the value from column i+10. For example, index 4 returns column 14, and
		/// index 5 returns -1.
		/// </summary>
		public int GetOtherSpecialGroupbyIndex( int idx )
		{ 
			if ( idx >= 0 && idx < 5 )
				return m_OtherSpecialGroup[ idx];
			return -1;
		}
		public int GetOtherSpecialGroupCount()
		{
			return 5;
		}
		public int ResetPar1
		{
			get{ return m_ResetPar1; }
		}
		public int TenLotterySpecialGroup
		{
			get{ return m_TenLotterySpecialGroup; }
		}
		public static  bool LoadTable( Dictionary<int,object> _tab ) 
		{
			if( !TableManager.ReaderPList( GetInstanceFile(), SerializableTable, _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
			}
			return true;
		}
		public static void SerializableTable( ArrayList valuesList ,int nkey, Dictionary< int,object> _object) 
		{
			// A row with 14 columns is rejected because 15 > 14. Longer rows are accepted.
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_GachaSetting data = new Tab_GachaSetting();
			// The assignment order does not matter because each field reads its own fixed column.
			// A non-string cell parses as 0, and non-numeric text throws a FormatException.
			data.m_CostPar[0] = Convert.ToInt32(valuesList[(int)_ID.ID_COSTPAR_1] as string);
			data.m_CostPar[1] = Convert.ToInt32(valuesList[(int)_ID.ID_COSTPAR_2] as string);
			data.m_CostType = Convert.ToInt32(valuesList[(int)_ID.ID_COSTTYPE] as string);
			data.m_GratisLotteryCD = Convert.ToInt32(valuesList[(int)_ID.ID_GRATISLOTTERYCD] as string);
			data.m_GratisLotteryReset = Convert.ToInt32(valuesList[(int)_ID.ID_GRATISLOTTERYRESET] as string);
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			data.m_NormalLotteryGroup = Convert.ToInt32(valuesList[(int)_ID.ID_NORMALLOTTERYGROUP] as string);
			data.m_OtherSpecialGroup[0] = Convert.ToInt32(valuesList[(int)_ID.ID_OTHERSPECIALGROUP_1] as string);
			data.m_OtherSpecialGroup[1] = Convert.ToInt32(valuesList[(int)_ID.ID_OTHERSPECIALGROUP_2] as string);
			data.m_OtherSpecialGroup[2] = Convert.ToInt32(valuesList[(int)_ID.ID_OTHERSPECIALGROUP_3] as string);
			data.m_OtherSpecialGroup[3] = Convert.ToInt32(valuesList[(int)_ID.ID_OTHERSPECIALGROUP_4] as string);
			data.m_OtherSpecialGroup[4] = Convert.ToInt32(valuesList[(int)_ID.ID_OTHERSPECIALGROUP_5] as string);
			data.m_ResetPar1 = Convert.ToInt32(valuesList[(int)_ID.ID_RESETPAR_1] as string);
			data.m_TenLotterySpecialGroup = Convert.ToInt32(valuesList[(int)_ID.ID_TENLOTTERYSPECIALGROUP] as string);
			// A duplicate key is logged, and then Add throws, which stops the load at this row.
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
