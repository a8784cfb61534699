/*
 * Turns each daily-lottery data row into an instance holding an ID, three multipliers and nine
 * package-and-probability pairs, then serves those values read-only. LoadTable passes the file
 * path, SerializableTable and the target dictionary to TableManager.ReaderPList and throws if it
 * reports failure. SerializableTable rejects rows with fewer than 23 cells, parses the numeric
 * text and adds the instance under the supplied key. Reads go through the ID property and three
 * bounds-checked index getters that return -1 or 0 instead of throwing.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_EverydayLottery
	{
		/// <summary>
		/// Multipliers sit in columns 2 to 4. Packages and probabilities then alternate, so pair k
		/// (1 to 9) uses column 2k+3 for the package and column 2k+4 for the probability. Column 1
		/// is never read.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0,
			ID_MULTIPLIER_1	= 2,
			ID_MULTIPLIER_2	= 3,
			ID_MULTIPLIER_3	= 4,
			ID_LOTTERYPACKAGE_1	= 5,
			ID_PRO_1	= 6,
			ID_LOTTERYPACKAGE_2	= 7,
			ID_PRO_2	= 8,
			ID_LOTTERYPACKAGE_3	= 9,
			ID_PRO_3	= 10,
			ID_LOTTERYPACKAGE_4	= 11,
			ID_PRO_4	= 12,
			ID_LOTTERYPACKAGE_5	= 13,
			ID_PRO_5	= 14,
			ID_LOTTERYPACKAGE_6	= 15,
			ID_PRO_6	= 16,
			ID_LOTTERYPACKAGE_7	= 17,
			ID_PRO_7	= 18,
			ID_LOTTERYPACKAGE_8	= 19,
			ID_PRO_8	= 20,
			ID_LOTTERYPACKAGE_9	= 21,
			ID_PRO_9	= 22,
			MAX_RECORD	= 23,
		}
		
		private const string					TAB_FILE_DATA	= "Table/public/lottery/EverydayLottery.txt";
		public static string GetInstanceFile()
		{
			return Tab_EverydayLottery.TAB_FILE_DATA;
		}
		
		/// <summary>
		/// This only ever returns true, because a failed read is thrown as a TableException.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (false == TableManager.ReaderPList(
			    Tab_EverydayLottery.GetInstanceFile(),
			    Tab_EverydayLottery.SerializableTable,
			    _tab)) {
				throw TableException.ErrorReader(
			    	"Load File{0} Fail!!!",
			    	Tab_EverydayLottery.GetInstanceFile());	
			}	
			
			return true;
		}
		
		public static void SerializableTable(System.Collections.ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Rows with extra cells are accepted and the extra cells ignored; only rows under 23
			// cells throw.
			if(valuesList.Count < (int)_ID.MAX_RECORD)
			{
				throw TableException.ErrorReader(
			    	"Load {0} error as CodeSize:{1} not Equal DataSize:{2}",
			    	Tab_EverydayLottery.GetInstanceFile(),
			    	Tab_EverydayLottery._ID.MAX_RECORD,
			    	valuesList.Count);
			}
			
			Tab_EverydayLottery kIntence = new Tab_EverydayLottery();
			
			// Non-string cells cast to null and convert to 0, and non-numeric text throws a
			// FormatException.
			kIntence.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			kIntence.m_LotteryPackage[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_1] as string);
			kIntence.m_LotteryPackage[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_2] as string);
			kIntence.m_LotteryPackage[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_3] as string);
			// Package 4 comes from column 11 and lands in slot 3, since each slot is the pair
			// number minus one.
			kIntence.m_LotteryPackage[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_4] as string);
			kIntence.m_LotteryPackage[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_5] as string);
			kIntence.m_LotteryPackage[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_6] as string);
			kIntence.m_LotteryPackage[6] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_7] as string);
			kIntence.m_LotteryPackage[7] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_8] as string);
			kIntence.m_LotteryPackage[8] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LOTTERYPACKAGE_9] as string);
			// Multiplier columns 2, 3 and 4 fill slots 0, 1 and 2.
			kIntence.m_Multiplier[0] = System.Convert.ToSingle(valuesList[(int)_ID.ID_MULTIPLIER_1] as string, CultureInfo.InvariantCulture);
			kIntence.m_Multiplier[1] = System.Convert.ToSingle(valuesList[(int)_ID.ID_MULTIPLIER_2] as string, CultureInfo.InvariantCulture);
			kIntence.m_Multiplier[2] = System.Convert.ToSingle(valuesList[(int)_ID.ID_MULTIPLIER_3] as string, CultureInfo.InvariantCulture);
			// Convert.ToSingle uses the invariant culture, so decimal text does not depend on the
			// device locale.
			kIntence.m_Pro[0] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_1] as string, CultureInfo.InvariantCulture);
			kIntence.m_Pro[1] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_2] as string, CultureInfo.InvariantCulture);
			kIntence.m_Pro[2] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_3] as string, CultureInfo.InvariantCulture);
			kIntence.m_Pro[3] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_4] as string, CultureInfo.InvariantCulture);
			kIntence.m_Pro[4] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_5] as string, CultureInfo.InvariantCulture);
			kIntence.m_Pro[5] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_6] as string, CultureInfo.InvariantCulture);
			kIntence.m_Pro[6] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_7] as string, CultureInfo.InvariantCulture);
			kIntence.m_Pro[7] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_8] as string, CultureInfo.InvariantCulture);
			kIntence.m_Pro[8] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_9] as string, CultureInfo.InvariantCulture);
			


			// A duplicate key is logged, then Dictionary.Add throws ArgumentException and the load
			// stops.
			if (_object.ContainsKey(nkey)) {
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, kIntence);
		}
		
		private int					m_ID	= 0;
		/// <summary>
		/// Package slot i and probability slot i come from the same pair of columns, so the two
		/// arrays line up by index.
		/// </summary>
		private int[]				m_LotteryPackage	= new int[9];
		private float[]				m_Multiplier	= new float[3];
		private float[]				m_Pro	= new float[9];
		
		public Tab_EverydayLottery()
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
		/// Any index outside 0 to 8 returns -1.
		/// </summary>
		public int GetLotteryPackagebyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetLotteryPackageCount())
			{
				return -1;
			}
			return m_LotteryPackage[idx];
		}
		public int GetLotteryPackageCount()
		{
			return 9;
		}
	
		/// <summary>
		/// Any index outside 0 to 2 returns 0.
		/// </summary>
		public float GetMultiplierbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetMultiplierCount())
			{
				return 0;
			}
			return m_Multiplier[idx];
		}
		public int GetMultiplierCount()
		{
			return 3;
		}
	
		/// <summary>
		/// The bound comes from GetProCount, so that count and the length of m_Pro (9) must change
		/// together. An out-of-range index gives 0.
		/// </summary>
		public float GetProbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetProCount())
			{
				return 0;
			}
			return m_Pro[idx];
		}
		public int GetProCount()
		{
			return 9;
		}
	}
}
