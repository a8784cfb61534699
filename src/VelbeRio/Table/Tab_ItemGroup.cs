/*
 * Turns each row of the item-group drop table file into one Tab_ItemGroup object, whose fields are
 * filled once and afterwards only read. LoadTable hands the static SerializableTable method to
 * TableManager.ReaderPList as a callback. The reader calls it with each row's cells in an
 * ArrayList and a key, and it adds the parsed object to the dictionary it receives. Column
 * positions come from the private _ID enum. The per-slot getters index fixed five-slot arrays and
 * return -1, or an empty string for condition parameters, when the index is out of range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace VelbeRio.Table
{
	[SerializableAttribute]
	public class Tab_ItemGroup
	{
		/// <summary>
		/// The same path is reported in both load error messages.
		/// </summary>
		private const string TAB_FILE_DATA = "Table/public/drop/ItemGroup.txt";


		public Tab_ItemGroup()
		{

		}


		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}


		public int GroupType
		{
			get
			{
				return m_GroupType;
			}
		}


		public int ID
		{
			get
			{
				return m_ID;
			}
		}


		public int MaxGetItemNum
		{
			get
			{
				return m_MaxGetItemNum;
			}
		}


		public int MaxUnitDropNum
		{
			get
			{
				return m_MaxUnitDropNum;
			}
		}


		public int MinGetItemNum
		{
			get
			{
				return m_MinGetItemNum;
			}
		}


		public int MinUnitDropNum
		{
			get
			{
				return m_MinUnitDropNum;
			}
		}


		public int ValidCondition
		{
			get
			{
				return m_ValidCondition;
			}
		}



		/// <summary>
		/// Slots 0 to 4 come from columns ID_ADJUSTPAR_1 to ID_ADJUSTPAR_5. Any other index,
		/// including a negative one, yields -1, which a caller cannot tell apart from a stored -1.
		/// </summary>
		public int GetAdjustParbyIndex( int idx )
		{
			if( idx >= 0 && idx < 5 )
			{
				return m_AdjustPar[idx];
			}
			return -1;
		}

		/// <summary>
		/// The count is the fixed array length rather than a value read from the data, so looping
		/// from 0 to GetAdjustParCount()-1 stays inside the getter's valid range.
		/// </summary>
		public int GetAdjustParCount()
		{
			return 5;
		}


		public int GetBaseNumbyIndex( int idx )
		{
			if( idx >= 0 && idx < 5 )
			{
				return m_BaseNum[idx];
			}
			return -1;
		}

		public int GetBaseNumCount()
		{
			return 5;
		}


		/// <summary>
		/// Out-of-range indices give string.Empty instead of -1. An in-range slot can still be
		/// null, because the loader stores the result of an as-cast.
		/// </summary>
		public string GetConditionParbyIndex( int idx )
		{
			if( idx >= 0 && idx < 2 )
			{
				return m_ConditionPar[idx];
			}
			return string.Empty;
		}

		public int GetConditionParCount()
		{
			return 2;
		}


		public int GetExtraNumbyIndex( int idx )
		{
			if( idx >= 0 && idx < 5 )
			{
				return m_ExtraNum[idx];
			}
			return -1;
		}

		public int GetExtraNumCount()
		{
			return 5;
		}


		public int GetProAdjustbyIndex( int idx )
		{
			if( idx >= 0 && idx < 5 )
			{
				return m_ProAdjust[idx];
			}
			return -1;
		}

		public int GetProAdjustCount()
		{
			return 5;
		}


		public int GetUnitbyIndex( int idx )
		{
			if( idx >= 0 && idx < 5 )
			{
				return m_Unit[idx];
			}
			return -1;
		}

		public int GetUnitCount()
		{
			return 5;
		}


		public int GetWeightbyIndex( int idx )
		{
			if( idx >= 0 && idx < 5 )
			{
				return m_Weight[idx];
			}
			return -1;
		}

		public int GetWeightCount()
		{
			return 5;
		}



		/// <summary>
		/// A failed read throws the exception built by TableException.ErrorReader, so whenever this
		/// returns, the result is true.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if( !TableManager.ReaderPList( 
					 GetInstanceFile(),
			         new SerializableTable( SerializableTable ),
			         _tab ) )
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		/// <summary>
		/// Called once per data row. The row needs at least MAX_RECORD (40) cells; longer rows pass
		/// the check and the extra cells are ignored.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			if( ( int )_ID.MAX_RECORD > valuesList.Count )
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
						 GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}
			
			
			// Each numeric cell goes through an as-string cast and then Convert.ToInt32, so a
			// non-string cell parses as 0 and non-numeric text throws FormatException.
			Tab_ItemGroup pTable = new Tab_ItemGroup();
						
			pTable.m_AdjustPar[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_ADJUSTPAR_1] as string );
			pTable.m_AdjustPar[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_ADJUSTPAR_2] as string );
			pTable.m_AdjustPar[2] =  Convert.ToInt32(valuesList[(int)_ID.ID_ADJUSTPAR_3] as string );
			pTable.m_AdjustPar[3] =  Convert.ToInt32(valuesList[(int)_ID.ID_ADJUSTPAR_4] as string );
			pTable.m_AdjustPar[4] =  Convert.ToInt32(valuesList[(int)_ID.ID_ADJUSTPAR_5] as string );
			pTable.m_BaseNum[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_BASENUM_1] as string );
			pTable.m_BaseNum[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_BASENUM_2] as string );
			pTable.m_BaseNum[2] =  Convert.ToInt32(valuesList[(int)_ID.ID_BASENUM_3] as string );
			pTable.m_BaseNum[3] =  Convert.ToInt32(valuesList[(int)_ID.ID_BASENUM_4] as string );
			pTable.m_BaseNum[4] =  Convert.ToInt32(valuesList[(int)_ID.ID_BASENUM_5] as string );
			pTable.m_ConditionPar[0] = valuesList[(int)_ID.ID_CONDITIONPAR_1] as string;
			pTable.m_ConditionPar[1] = valuesList[(int)_ID.ID_CONDITIONPAR_2] as string;
			pTable.m_ExtraNum[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXTRANUM_1] as string );
			pTable.m_ExtraNum[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXTRANUM_2] as string );
			pTable.m_ExtraNum[2] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXTRANUM_3] as string );
			pTable.m_ExtraNum[3] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXTRANUM_4] as string );
			pTable.m_ExtraNum[4] =  Convert.ToInt32(valuesList[(int)_ID.ID_EXTRANUM_5] as string );
			pTable.m_GroupType =  Convert.ToInt32(valuesList[(int)_ID.ID_GROUPTYPE] as string );
			pTable.m_ID =  Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string );
			pTable.m_MaxGetItemNum =  Convert.ToInt32(valuesList[(int)_ID.ID_MAXGETITEMNUM] as string );
			pTable.m_MaxUnitDropNum =  Convert.ToInt32(valuesList[(int)_ID.ID_MAXUNITDROPNUM] as string );
			pTable.m_MinGetItemNum =  Convert.ToInt32(valuesList[(int)_ID.ID_MINGETITEMNUM] as string );
			pTable.m_MinUnitDropNum =  Convert.ToInt32(valuesList[(int)_ID.ID_MINUNITDROPNUM] as string );
			pTable.m_ProAdjust[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_PROADJUST_1] as string );
			pTable.m_ProAdjust[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_PROADJUST_2] as string );
			pTable.m_ProAdjust[2] =  Convert.ToInt32(valuesList[(int)_ID.ID_PROADJUST_3] as string );
			pTable.m_ProAdjust[3] =  Convert.ToInt32(valuesList[(int)_ID.ID_PROADJUST_4] as string );
			pTable.m_ProAdjust[4] =  Convert.ToInt32(valuesList[(int)_ID.ID_PROADJUST_5] as string );
			pTable.m_Unit[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_UNIT_1] as string );
			pTable.m_Unit[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_UNIT_2] as string );
			pTable.m_Unit[2] =  Convert.ToInt32(valuesList[(int)_ID.ID_UNIT_3] as string );
			pTable.m_Unit[3] =  Convert.ToInt32(valuesList[(int)_ID.ID_UNIT_4] as string );
			pTable.m_Unit[4] =  Convert.ToInt32(valuesList[(int)_ID.ID_UNIT_5] as string );
			pTable.m_ValidCondition =  Convert.ToInt32(valuesList[(int)_ID.ID_VALIDCONDITION] as string );
			pTable.m_Weight[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_1] as string );
			pTable.m_Weight[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_2] as string );
			pTable.m_Weight[2] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_3] as string );
			pTable.m_Weight[3] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_4] as string );
			pTable.m_Weight[4] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_5] as string );
			
			// A repeated key is only logged here; Dictionary.Add below then throws
			// ArgumentException, so a duplicate key aborts the load.
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log(nkey.ToString());
			}
			
			_object.Add( nkey, pTable );
		}
		
		
		/// <summary>
		/// ID_ID is 0 and the next member is pinned to 2, so column 1 is never read. From column 10
		/// the slot columns repeat in groups of six (unit, weight, proadjust, adjustpar, basenum,
		/// extranum), and slot k starts at 10 + 6*(k-1). For example, ID_UNIT_3 is 22 and
		/// ID_EXTRANUM_5 is 39, which makes MAX_RECORD 40.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_VALIDCONDITION = 2,
			ID_CONDITIONPAR_1,
			ID_CONDITIONPAR_2,
			ID_GROUPTYPE,
			ID_MINUNITDROPNUM,
			ID_MAXUNITDROPNUM,
			ID_MINGETITEMNUM,
			ID_MAXGETITEMNUM,
			ID_UNIT_1,
			ID_WEIGHT_1,
			ID_PROADJUST_1,
			ID_ADJUSTPAR_1,
			ID_BASENUM_1,
			ID_EXTRANUM_1,
			ID_UNIT_2,
			ID_WEIGHT_2,
			ID_PROADJUST_2,
			ID_ADJUSTPAR_2,
			ID_BASENUM_2,
			ID_EXTRANUM_2,
			ID_UNIT_3,
			ID_WEIGHT_3,
			ID_PROADJUST_3,
			ID_ADJUSTPAR_3,
			ID_BASENUM_3,
			ID_EXTRANUM_3,
			ID_UNIT_4,
			ID_WEIGHT_4,
			ID_PROADJUST_4,
			ID_ADJUSTPAR_4,
			ID_BASENUM_4,
			ID_EXTRANUM_4,
			ID_UNIT_5,
			ID_WEIGHT_5,
			ID_PROADJUST_5,
			ID_ADJUSTPAR_5,
			ID_BASENUM_5,
			ID_EXTRANUM_5,
			MAX_RECORD
		}
		
		/// <summary>
		/// These array sizes must match the hard-coded bounds in the getters, the Count methods and
		/// the five slot groups in _ID; adding a slot means changing all of them together.
		/// </summary>
		private int[] m_AdjustPar = new int[ 5 ];
		private int[] m_BaseNum = new int[ 5 ];
		/// <summary>
		/// The two slots are filled from columns 3 and 4 and kept as raw strings without parsing.
		/// </summary>
		private string[] m_ConditionPar = new string[ 2 ];
		private int[] m_ExtraNum = new int[ 5 ];
		private int m_GroupType;
		private int m_ID;
		private int m_MaxGetItemNum;
		private int m_MaxUnitDropNum;
		private int m_MinGetItemNum;
		private int m_MinUnitDropNum;
		private int[] m_ProAdjust = new int[ 5 ];
		private int[] m_Unit = new int[ 5 ];
		private int m_ValidCondition;
		private int[] m_Weight = new int[ 5 ];
	}
}
