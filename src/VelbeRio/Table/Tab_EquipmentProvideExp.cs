/*
 * Builds one equipment-experience record per data row and exposes it read-only. LoadTable hands
 * TableManager.ReaderPList the table file path, SerializableTable and the caller's dictionary.
 * SerializableTable parses a row's text cells into an ID, five rank base experience integers and
 * twelve ratio floats, then stores the new instance under the key it is given. After loading,
 * callers read instances only through the ID property and the bounds-checked index getters.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_EquipmentProvideExp
	{
		/// <summary>
		/// Cell positions within a row. Column 1 is never read, and MAX_RECORD is the least number
		/// of cells a row must have.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0,
			ID_RANKBASEEXP_1	= 2,
			ID_RANKBASEEXP_2	= 3,
			ID_RANKBASEEXP_3	= 4,
			ID_RANKBASEEXP_4	= 5,
			ID_RANKBASEEXP_5	= 6,
			ID_RATIO_1	= 7,
			ID_RATIO_2	= 8,
			ID_RATIO_3	= 9,
			ID_RATIO_4	= 10,
			ID_RATIO_5	= 11,
			ID_RATIO_6	= 12,
			ID_RATIO_7	= 13,
			ID_RATIO_8	= 14,
			ID_RATIO_9	= 15,
			ID_RATIO_10	= 16,
			ID_RATIO_11	= 17,
			ID_RATIO_12	= 18,
			MAX_RECORD	= 19,
		}
		
		private const string					TAB_FILE_DATA	= "Table/public/equipment/EquipmentProvideExp.txt";
		public static string GetInstanceFile()
		{
			return Tab_EquipmentProvideExp.TAB_FILE_DATA;
		}
		
		/// <summary>
		/// This returns true or throws. A false result from ReaderPList becomes a thrown
		/// TableException, so callers never see false.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (false == TableManager.ReaderPList(
			    Tab_EquipmentProvideExp.GetInstanceFile(),
			    Tab_EquipmentProvideExp.SerializableTable,
			    _tab)) {
				throw TableException.ErrorReader(
			    	"Load File{0} Fail!!!",
			    	Tab_EquipmentProvideExp.GetInstanceFile());	
			}	
			
			return true;
		}
		
		public static void SerializableTable(System.Collections.ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Only short rows are rejected. A row with more than 19 cells passes, and its extra
			// cells are ignored.
			if(valuesList.Count < (int)_ID.MAX_RECORD)
			{
				throw TableException.ErrorReader(
			    	"Load {0} error as CodeSize:{1} not Equal DataSize:{2}",
			    	Tab_EquipmentProvideExp.GetInstanceFile(),
			    	Tab_EquipmentProvideExp._ID.MAX_RECORD,
			    	valuesList.Count);
			}
			
			Tab_EquipmentProvideExp kIntence = new Tab_EquipmentProvideExp();
			
			// A cell that is not a string becomes null through the cast, and Convert.ToInt32 turns
			// null into 0. Text that is not a number throws a FormatException.
			kIntence.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			// Rank columns 2 to 6 map to slots 0 to 4, each slot being the column index minus 2.
			kIntence.m_RankBaseExp[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_1] as string);
			kIntence.m_RankBaseExp[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_2] as string);
			kIntence.m_RankBaseExp[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_3] as string);
			kIntence.m_RankBaseExp[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_4] as string);
			kIntence.m_RankBaseExp[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_5] as string);
			// Convert.ToSingle parses with the invariant culture, so the data's decimal point reads
			// the same on every device locale.
			kIntence.m_Ratio[0] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_1] as string, CultureInfo.InvariantCulture);
			// Ratio columns 7 to 18 map to slots 0 to 11, each slot being the column index minus
			// 7. For example, column 18 fills m_Ratio[11].
			kIntence.m_Ratio[1] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_2] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[2] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_3] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[3] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_4] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[4] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_5] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[5] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_6] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[6] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_7] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[7] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_8] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[8] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_9] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[9] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_10] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[10] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_11] as string, CultureInfo.InvariantCulture);
			kIntence.m_Ratio[11] = System.Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_12] as string, CultureInfo.InvariantCulture);
			


			// A repeated key is logged first, and then Dictionary.Add throws ArgumentException, so
			// the log names the key that stopped the load.
			if (_object.ContainsKey(nkey)) {
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, kIntence);
		}
		
		private int					m_ID	= 0;
		private int[]				m_RankBaseExp	= new int[5];
		private float[]				m_Ratio	= new float[12];
		
		public Tab_EquipmentProvideExp()
		{
		}
		
		public int ID
		{
			get
			{
				return m_ID;
			}
		}
		
		/// <summary>
		/// Any index outside 0 to 4 returns -1 instead of throwing.
		/// </summary>
		public int GetRankBaseExpbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetRankBaseExpCount())
			{
				return -1;
			}
			return m_RankBaseExp[idx];
		}
		/// <summary>
		/// The literal matches the length of m_RankBaseExp, and GetRankBaseExpbyIndex uses it as
		/// its bound, so both must change together.
		/// </summary>
		public int GetRankBaseExpCount()
		{
			return 5;
		}
	
		/// <summary>
		/// An out-of-range index gives 0 rather than an exception.
		/// </summary>
		public float GetRatiobyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetRatioCount())
			{
				return 0;
			}
			return m_Ratio[idx];
		}
		/// <summary>
		/// This must stay equal to the 12 slots of m_Ratio, because GetRatiobyIndex bounds its
		/// index by this count.
		/// </summary>
		public int GetRatioCount()
		{
			return 12;
		}
	}
}
