/*
 * Loads the equipment level-up experience table into a dictionary of read-only records, each
 * holding an integer ID, five integer rank base-exp values and twelve float ratios. LoadTable
 * passes the file path and SerializableTable as a callback to TableManager.ReaderPList, which
 * fills the caller's dictionary. SerializableTable checks the column count, parses one row into a
 * new instance and adds it under the given key. Fields are set only there; afterwards callers read
 * them through the ID property and the bounds-checked index getters.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace VelbeRio.Table
{
	///<summary>
	///<<EquipmentLvUpNeedExp.txt>>Auto Make By Table Maker Tools
	///</summary>
	[Serializable]
	public class Tab_EquipmentLvUpNeedExp
	{
		/// <summary>
		/// Used both to read the file and in every load error message.
		/// </summary>
		private const string TAB_FILE_DATA     = "Table/public/equipment/EquipmentLvUpNeedExp.txt";
		
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Five rank base-exp columns (2-6) are followed by twelve ratio columns (7-18).
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// Column 1 has no member, so SerializableTable never reads it and data starts at
			/// column 2.
			/// </summary>
			ID_ID = 0,
			ID_RANKBASEEXP_1 = 2,
			ID_RANKBASEEXP_2 = 3,
			ID_RANKBASEEXP_3 = 4,
			ID_RANKBASEEXP_4 = 5,
			ID_RANKBASEEXP_5 = 6,
			ID_RATIO_1 = 7,
			ID_RATIO_2 = 8,
			ID_RATIO_3 = 9,
			ID_RATIO_4 = 10,
			ID_RATIO_5 = 11,
			ID_RATIO_6 = 12,
			ID_RATIO_7 = 13,
			ID_RATIO_8 = 14,
			ID_RATIO_9 = 15,
			ID_RATIO_10 = 16,
			ID_RATIO_11 = 17,
			ID_RATIO_12 = 18,
			/// <summary>
			/// A row needs 19 columns, 2 + 5 + 12.
			/// </summary>
			MAX_RECORD = 19,
		};
		
		
		
		/// <summary>
		/// Filled from column 0, but the dictionary key is nkey; the code never checks that the two
		/// match.
		/// </summary>
		private int m_ID;					//IDComment(ID)
		/// <summary>
		/// Array sizes must stay in step with the count getters (5 and 12) and the column runs in
		/// the enum; changing one means changing all three.
		/// </summary>
		private int[] m_RankBaseExp = new int[5];					//等阶%d基础经验Comment(RankBaseExp)
		private float[] m_Ratio = new float[12];					//比例%dComment(Ratio)
		
		
		public Tab_EquipmentLvUpNeedExp()
		{
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		
		public int GetRankBaseExpbyIndex(int idx)
		{
			// Valid indexes are 0 to 4; others return -1.
			if(idx < 0 || idx >= 5) return -1;
			return m_RankBaseExp[idx];
		}

		public int GetRankBaseExpCount()
		{
			return 5;
		}
		
		
		public float GetRatiobyIndex(int idx)
		{
			// Out-of-range indexes return 0f, so a product with that ratio comes out as zero
			// rather than an error.
			if(idx < 0 || idx >= 12) return 0f;
			return m_Ratio[idx];
		}

		public int GetRatioCount()
		{
			return 12;
		}
		
		
		

		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			// A false result throws, so LoadTable either returns true or throws and never returns
			// false.
			if (!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Only a short row throws: an 18-column row fails, while a 20-column row loads and its
			// extra columns are ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			}
			
			// The instance is added only after every field parses, so a failed parse leaves no
			// partial row in the dictionary.
			Tab_EquipmentLvUpNeedExp temp							= new Tab_EquipmentLvUpNeedExp();
			// A cell that is not a string becomes null through as, and Convert.ToInt32 turns null
			// into 0; malformed text throws FormatException instead.
			temp.m_ID							= Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			temp.m_RankBaseExp[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_1] as string);
			temp.m_RankBaseExp[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_2] as string);
			temp.m_RankBaseExp[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_3] as string);
			temp.m_RankBaseExp[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_4] as string);
			temp.m_RankBaseExp[4]								= Convert.ToInt32(valuesList[(int)_ID.ID_RANKBASEEXP_5] as string);
			// Ratios are parsed with Convert.ToSingle using the invariant culture, so "1.5" reads
			// the same on every locale.
			temp.m_Ratio[0]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_1] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[1]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_2] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[2]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_3] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[3]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_4] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[4]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_5] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[5]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_6] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[6]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_7] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[7]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_8] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[8]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_9] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[9]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_10] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[10]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_11] as string, CultureInfo.InvariantCulture);
			temp.m_Ratio[11]								= Convert.ToSingle(valuesList[(int)_ID.ID_RATIO_12] as string, CultureInfo.InvariantCulture);
			
			
			// A duplicate key is logged, and Add then throws for it.
			if(_object.ContainsKey(nkey))
			{
				UnityEngine.Debug.Log(nkey);
			}
			
			_object.Add(nkey, temp);
		}
	}
}
