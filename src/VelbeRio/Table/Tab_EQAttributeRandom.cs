/*
 * Turns rows of a random-attribute table into instances holding an integer ID and nine arrays, and
 * serves each array element by index. The arrays form groups that share an index: three main
 * entries of type, weight and ratio; five rank numbers; two inherent entries of type and ratio;
 * and fifteen additional entries of type, weight and ratio. LoadTable hands SerializableTable to
 * TableManager.ReaderPList. Each callback checks that the row has at least 65 values, parses every
 * slot from a fixed position into a fresh instance and stores it under the reader's key. Integer
 * getters answer -1 and float getters 0f for an out-of-range index.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{
	[Serializable()]
	public class Tab_EQAttributeRandom {
		/// <summary>
		/// After the unread position 1, the positions follow the groups in order: main triples at
		/// 2–10, rank numbers at 11–15, inherent pairs at 16–19 and additional triples at 20–64.
		/// </summary>
		private enum _ID{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			/// <summary>
			/// Main slot k (1 to 3) takes type, weight and ratio from position 2+3(k-1) onward, so
			/// slot 2 reads positions 5, 6 and 7.
			/// </summary>
			ID_MAINTYPE_1 = 2,
			ID_MAINWEIGHT_1 = 3,
			ID_MAINRATIO_1 = 4,
			ID_MAINTYPE_2 = 5,
			ID_MAINWEIGHT_2 = 6,
			ID_MAINRATIO_2 = 7,
			ID_MAINTYPE_3 = 8,
			ID_MAINWEIGHT_3 = 9,
			ID_MAINRATIO_3 = 10,
			/// <summary>
			/// Rank numbers are single values at consecutive positions, with rank k at position
			/// 10+k.
			/// </summary>
			ID_RANKADNUMBER_1 = 11,
			ID_RANKADNUMBER_2 = 12,
			ID_RANKADNUMBER_3 = 13,
			ID_RANKADNUMBER_4 = 14,
			ID_RANKADNUMBER_5 = 15,
			/// <summary>
			/// Inherent pairs have no weight column: slot k reads its type at 14+2k and its ratio
			/// at 15+2k, so slot 2 reads positions 18 and 19.
			/// </summary>
			ID_INHERENTTYPE_1 = 16,
			ID_INHERENTRATIO_1 = 17,
			ID_INHERENTTYPE_2 = 18,
			ID_INHERENTRATIO_2 = 19,
			/// <summary>
			/// Additional slot k (1 to 15) starts at position 20+3(k-1), so slot 4 begins at 29 and
			/// slot 15 ends at 64.
			/// </summary>
			ID_ADDITIONALTYPE_1 = 20,
			ID_ADDITIONALWEIGHT_1 = 21,
			ID_ADDITIONALRATIO_1 = 22,
			ID_ADDITIONALTYPE_2 = 23,
			ID_ADDITIONALWEIGHT_2 = 24,
			ID_ADDITIONALRATIO_2 = 25,
			ID_ADDITIONALTYPE_3 = 26,
			ID_ADDITIONALWEIGHT_3 = 27,
			ID_ADDITIONALRATIO_3 = 28,
			ID_ADDITIONALTYPE_4 = 29,
			ID_ADDITIONALWEIGHT_4 = 30,
			ID_ADDITIONALRATIO_4 = 31,
			ID_ADDITIONALTYPE_5 = 32,
			ID_ADDITIONALWEIGHT_5 = 33,
			ID_ADDITIONALRATIO_5 = 34,
			ID_ADDITIONALTYPE_6 = 35,
			ID_ADDITIONALWEIGHT_6 = 36,
			ID_ADDITIONALRATIO_6 = 37,
			ID_ADDITIONALTYPE_7 = 38,
			ID_ADDITIONALWEIGHT_7 = 39,
			ID_ADDITIONALRATIO_7 = 40,
			ID_ADDITIONALTYPE_8 = 41,
			ID_ADDITIONALWEIGHT_8 = 42,
			ID_ADDITIONALRATIO_8 = 43,
			ID_ADDITIONALTYPE_9 = 44,
			ID_ADDITIONALWEIGHT_9 = 45,
			ID_ADDITIONALRATIO_9 = 46,
			ID_ADDITIONALTYPE_10 = 47,
			ID_ADDITIONALWEIGHT_10 = 48,
			ID_ADDITIONALRATIO_10 = 49,
			ID_ADDITIONALTYPE_11 = 50,
			ID_ADDITIONALWEIGHT_11 = 51,
			ID_ADDITIONALRATIO_11 = 52,
			ID_ADDITIONALTYPE_12 = 53,
			ID_ADDITIONALWEIGHT_12 = 54,
			ID_ADDITIONALRATIO_12 = 55,
			ID_ADDITIONALTYPE_13 = 56,
			ID_ADDITIONALWEIGHT_13 = 57,
			ID_ADDITIONALRATIO_13 = 58,
			ID_ADDITIONALTYPE_14 = 59,
			ID_ADDITIONALWEIGHT_14 = 60,
			ID_ADDITIONALRATIO_14 = 61,
			ID_ADDITIONALTYPE_15 = 62,
			ID_ADDITIONALWEIGHT_15 = 63,
			ID_ADDITIONALRATIO_15 = 64,
			/// <summary>
			/// MAX_RECORD is 65, one past the last additional ratio, and it is the minimum row
			/// width SerializableTable accepts.
			/// </summary>
			MAX_RECORD,
		};

		/// <summary>
		/// The path LoadTable gives the reader through GetInstanceFile; both load error messages
		/// report it as well.
		/// </summary>
		private const string TAB_FILE_DATA  = "Table/public/equipment/EQAttributeRandom.txt";

		private int m_ID;

		/// <summary>
		/// The three main arrays are parallel: slot i of type, weight and ratio was parsed from one
		/// triple of columns, so they must be read with the same index.
		/// </summary>
		private int[] m_MainType = new int[3];

		private int[] m_MainWeight = new int[3];

		private float[] m_MainRatio = new float[3];

		/// <summary>
		/// Five slots, one per rank column, filled from positions 11 through 15.
		/// </summary>
		private int[] m_RankADNumber = new int[5];

		/// <summary>
		/// Inherent type and ratio are parallel two-slot arrays filled from positions 16 to 19.
		/// </summary>
		private int[] m_InherentType = new int[2];

		private float[] m_InherentRatio = new float[2];

		/// <summary>
		/// The three additional arrays are parallel fifteen-slot arrays. Resizing one means
		/// changing the enum entries, parse lines, getter bound and count method together.
		/// </summary>
		private int[] m_AdditionalType = new int[15];

		private int[] m_AdditionalWeight = new int[15];

		private float[] m_AdditionalRatio = new float[15];

		public static string GetInstanceFile(){
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Field initialisers allocate every array at full length, so a fresh instance already
		/// holds zeroed slots before SerializableTable fills them.
		/// </summary>
		public Tab_EQAttributeRandom ()
		{

		}


		public int ID{
			get{ return m_ID;}
		}

		/// <summary>
		/// An index outside 0..2 returns -1, so GetMainTypebyIndex(3) gives -1, which a caller
		/// cannot tell apart from a stored -1.
		/// </summary>
		public int GetMainTypebyIndex(int idx){
			if(idx < 0 || idx >= 3) 
				return -1;
			
			return m_MainType[idx];
		}

		/// <summary>
		/// Each count method returns a constant equal to its array length, so a loop from 0 up to
		/// the count never reaches the out-of-range fallback.
		/// </summary>
		public int GetMainTypeCount() { return 3; }

		/// <summary>
		/// Weight slot i belongs to main type slot i; an index of 3 or more returns -1.
		/// </summary>
		public int GetMainWeightbyIndex(int idx){
			if(idx < 0 || idx >= 3) 
				return -1;
			
			return m_MainWeight[idx];
		}

		public int GetMainWeightCount() { return 3; }

		/// <summary>
		/// Float getters fall back to 0f rather than -1 for indices outside 0..2.
		/// </summary>
		public float GetMainRatiobyIndex(int idx){
			if(idx < 0 || idx >= 3) 
				return 0f;
			
			return m_MainRatio[idx];
		}

		public int GetMainRatioCount() { return 3; }

		/// <summary>
		/// Valid indices are 0..4, and index 0 holds the value parsed from position 11.
		/// </summary>
		public int GetRankADNumberbyIndex(int idx){
			if(idx < 0 || idx >= 5) 
				return -1;
			
			return m_RankADNumber[idx];
		}

		public int GetRankADNumberCount() { return 5; }

		/// <summary>
		/// Valid indices are 0..1, so GetInherentTypebyIndex(2) returns -1.
		/// </summary>
		public int GetInherentTypebyIndex(int idx){
			if(idx < 0 || idx >= 2) 
				return -1;
			
			return m_InherentType[idx];
		}

		public int GetInherentTypeCount() { return 2; }

		/// <summary>
		/// Valid indices are 0..1; slot i pairs with inherent type slot i and returns 0f when out
		/// of range.
		/// </summary>
		public float GetInherentRatiobyIndex(int idx){
			if(idx < 0 || idx >= 2) 
				return 0f;
			
			return m_InherentRatio[idx];
		}

		public int GetInherentRatioCount() { return 2; }

		/// <summary>
		/// Valid indices are 0..14, and slot 14 holds the value parsed from position 62.
		/// </summary>
		public int GetAdditionalTypebyIndex(int idx){
			if(idx < 0 || idx >= 15) 
				return -1;
			
			return m_AdditionalType[idx];
		}

		public int GetAdditionalTypeCount() { return 15; }

		/// <summary>
		/// Weights share the -1 fallback of the other integer getters for indices outside 0..14.
		/// </summary>
		public int GetAdditionalWeightbyIndex(int idx){
			if(idx < 0 || idx >= 15) 
				return -1;
			
			return m_AdditionalWeight[idx];
		}

		public int GetAdditionalWeightCount() { return 15; }

		/// <summary>
		/// Slot i here pairs with slot i of the additional type and weight arrays, all three parsed
		/// from one triple.
		/// </summary>
		public float GetAdditionalRatiobyIndex(int idx){
			if(idx < 0 || idx >= 15) 
				return 0f;
			
			return m_AdditionalRatio[idx];
		}

		public int GetAdditionalRatioCount() { return 15; }

		/// <summary>
		/// Throws when the reader reports failure, so returning true is the only outcome that does
		/// not raise an exception.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab){
			if(!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)){
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		/// <summary>
		/// Takes one row's values. The row is parsed fully into a local instance and added to the
		/// dictionary only at the end, so an exception partway through leaves the dictionary
		/// without this row.
		/// </summary>
		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object) {
			// A row with fewer than 65 values throws before any parsing, and values beyond
			// position 64 go unread.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), 
				                                 _ID.MAX_RECORD, valuesList.Count);

			// Integer cells parse with the current culture and float cells with the invariant
			// culture, so a ratio of 0.25 reads the same on any locale. A null or non-string cell
			// becomes 0, and a malformed one throws FormatException.
			Tab_EQAttributeRandom inst = new Tab_EQAttributeRandom();

			// [!keyname:int]
			inst.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);		// ID
			// [maintype:int32]
			inst.m_MainType[0] = Convert.ToInt32(valuesList[(int)_ID.ID_MAINTYPE_1] as string);		// 0:级别1主属性类型ID;1：级别2主属性类型ID;2：级别3主属性类型ID
			// [mainweight:int32]
			inst.m_MainWeight[0] = Convert.ToInt32(valuesList[(int)_ID.ID_MAINWEIGHT_1] as string);		// 级别1主属性类型权重
			// [mainratio:float]
			inst.m_MainRatio[0] = Convert.ToSingle(valuesList[(int)_ID.ID_MAINRATIO_1] as string, CultureInfo.InvariantCulture);		// 级别1主属性随机数值波动范围
			// [maintype:int32]
			inst.m_MainType[1] = Convert.ToInt32(valuesList[(int)_ID.ID_MAINTYPE_2] as string);		// 级别2主属性类型ID
			// [mainweight:int32]
			inst.m_MainWeight[1] = Convert.ToInt32(valuesList[(int)_ID.ID_MAINWEIGHT_2] as string);		// 级别2主属性类型权重
			// [mainratio:float]
			inst.m_MainRatio[1] = Convert.ToSingle(valuesList[(int)_ID.ID_MAINRATIO_2] as string, CultureInfo.InvariantCulture);		// 级别2主属性随机数值波动范围
			// [maintype:int32]
			inst.m_MainType[2] = Convert.ToInt32(valuesList[(int)_ID.ID_MAINTYPE_3] as string);		// 级别3主属性类型ID
			// [mainweight:int32]
			inst.m_MainWeight[2] = Convert.ToInt32(valuesList[(int)_ID.ID_MAINWEIGHT_3] as string);		// 级别3主属性类型权重
			// [mainratio:float]
			inst.m_MainRatio[2] = Convert.ToSingle(valuesList[(int)_ID.ID_MAINRATIO_3] as string, CultureInfo.InvariantCulture);		// 级别3主属性随机数值波动范围
			// [ad_number:int32]
			inst.m_RankADNumber[0] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKADNUMBER_1] as string);		// 0:级别1装备的附加属性增加次数;1：级别2装备的附加属性增加次数;2：级别3装备的附加属性增加次数;3：级别4装备的附加属性增加次数;4：级别5装备的附加属性增加次数;
			// [ad_number:int32]
			inst.m_RankADNumber[1] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKADNUMBER_2] as string);		// 级别2装备的附加属性增加次数
			// [ad_number:int32]
			inst.m_RankADNumber[2] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKADNUMBER_3] as string);		// 级别3装备的附加属性增加次数
			// [ad_number:int32]
			inst.m_RankADNumber[3] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKADNUMBER_4] as string);		// 级别4装备的附加属性增加次数
			// [ad_number:int32]
			inst.m_RankADNumber[4] = Convert.ToInt32(valuesList[(int)_ID.ID_RANKADNUMBER_5] as string);		// 级别5装备的附加属性增加次数
			// [inherenttype:int32]
			inst.m_InherentType[0] = Convert.ToInt32(valuesList[(int)_ID.ID_INHERENTTYPE_1] as string);		// 级别1天赋属性类型
			// [inherentratio:float]
			inst.m_InherentRatio[0] = Convert.ToSingle(valuesList[(int)_ID.ID_INHERENTRATIO_1] as string, CultureInfo.InvariantCulture);		// 级别1天赋属性波动范围
			// [inherenttype:int32]
			inst.m_InherentType[1] = Convert.ToInt32(valuesList[(int)_ID.ID_INHERENTTYPE_2] as string);		// 级别2天赋属性类型
			// [inherentratio:float]
			inst.m_InherentRatio[1] = Convert.ToSingle(valuesList[(int)_ID.ID_INHERENTRATIO_2] as string, CultureInfo.InvariantCulture);		// 级别2天赋属性波动范围
			// [additionaltype:int32]
			inst.m_AdditionalType[0] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_1] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[0] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_1] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[0] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_1] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[1] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_2] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[1] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_2] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[1] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_2] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[2] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_3] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[2] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_3] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[2] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_3] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[3] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_4] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[3] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_4] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[3] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_4] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[4] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_5] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[4] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_5] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[4] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_5] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[5] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_6] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[5] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_6] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[5] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_6] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[6] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_7] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[6] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_7] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[6] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_7] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[7] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_8] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[7] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_8] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[7] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_8] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[8] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_9] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[8] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_9] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[8] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_9] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[9] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_10] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[9] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_10] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[9] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_10] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[10] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_11] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[10] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_11] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[10] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_11] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[11] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_12] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[11] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_12] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[11] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_12] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[12] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_13] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[12] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_13] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[12] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_13] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[13] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_14] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[13] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_14] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[13] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_14] as string, CultureInfo.InvariantCulture);
			// [additionaltype:int32]
			inst.m_AdditionalType[14] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALTYPE_15] as string);
			// [additionalweight:int32]
			inst.m_AdditionalWeight[14] = Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONALWEIGHT_15] as string);
			// [additionalratio:float]
			inst.m_AdditionalRatio[14] = Convert.ToSingle(valuesList[(int)_ID.ID_ADDITIONALRATIO_15] as string, CultureInfo.InvariantCulture);

			// A key already present is logged, then Dictionary.Add throws ArgumentException for
			// it, so the logged key is the one Add rejects.
			if(_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());
			// The entry is keyed by nkey from the reader, not by the ID parsed from position 0.
			_object.Add(nkey, inst);
		}
	};


};		// namespace VelbeRio.Table
