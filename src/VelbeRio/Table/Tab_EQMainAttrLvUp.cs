/*
 * Turns rows of a main-attribute level-up table into instances holding an integer ID, an integer
 * coin amount and four twelve-slot integer arrays, all served by index. LoadTable hands
 * SerializableTable to TableManager.ReaderPList. Each callback requires at least 51 values, parses
 * every field from a fixed position into a fresh instance and stores it under the reader's key.
 * The four arrays are read one block after another from the row, and each array getter answers -1
 * for an index outside 0..11.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{
	[Serializable()]
	public class Tab_EQMainAttrLvUp {
		/// <summary>
		/// After the unread position 1 comes NeedCoin at 2, then four blocks of twelve: UpAP at
		/// 3–14, UpSTA at 15–26, UpTAP at 27–38 and UpTSTA at 39–50.
		/// </summary>
		private enum _ID{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_NEEDCOIN = 2,
			/// <summary>
			/// Entry k of block b sits at 3+12b+(k-1), with b counted from 0 in the order UpAP,
			/// UpSTA, UpTAP, UpTSTA. For example, ID_UPTAP_5 is 3+24+4 = 31.
			/// </summary>
			ID_UPAP_1 = 3,
			ID_UPAP_2 = 4,
			ID_UPAP_3 = 5,
			ID_UPAP_4 = 6,
			ID_UPAP_5 = 7,
			ID_UPAP_6 = 8,
			ID_UPAP_7 = 9,
			ID_UPAP_8 = 10,
			ID_UPAP_9 = 11,
			ID_UPAP_10 = 12,
			ID_UPAP_11 = 13,
			ID_UPAP_12 = 14,
			ID_UPSTA_1 = 15,
			ID_UPSTA_2 = 16,
			ID_UPSTA_3 = 17,
			ID_UPSTA_4 = 18,
			ID_UPSTA_5 = 19,
			ID_UPSTA_6 = 20,
			ID_UPSTA_7 = 21,
			ID_UPSTA_8 = 22,
			ID_UPSTA_9 = 23,
			ID_UPSTA_10 = 24,
			ID_UPSTA_11 = 25,
			ID_UPSTA_12 = 26,
			ID_UPTAP_1 = 27,
			ID_UPTAP_2 = 28,
			ID_UPTAP_3 = 29,
			ID_UPTAP_4 = 30,
			ID_UPTAP_5 = 31,
			ID_UPTAP_6 = 32,
			ID_UPTAP_7 = 33,
			ID_UPTAP_8 = 34,
			ID_UPTAP_9 = 35,
			ID_UPTAP_10 = 36,
			ID_UPTAP_11 = 37,
			ID_UPTAP_12 = 38,
			ID_UPTSTA_1 = 39,
			ID_UPTSTA_2 = 40,
			ID_UPTSTA_3 = 41,
			ID_UPTSTA_4 = 42,
			ID_UPTSTA_5 = 43,
			ID_UPTSTA_6 = 44,
			ID_UPTSTA_7 = 45,
			ID_UPTSTA_8 = 46,
			ID_UPTSTA_9 = 47,
			ID_UPTSTA_10 = 48,
			ID_UPTSTA_11 = 49,
			ID_UPTSTA_12 = 50,
			/// <summary>
			/// MAX_RECORD is 51, one past ID_UPTSTA_12, and it is the minimum row width accepted.
			/// </summary>
			MAX_RECORD,
		};

		/// <summary>
		/// LoadTable hands this path to the reader, and both load error messages report it.
		/// </summary>
		private const string TAB_FILE_DATA  = "Table/public/equipment/EQMainAttrLvUp.txt";

		private int m_ID;

		/// <summary>
		/// A single value from position 2 with no index or fallback; a null or non-string cell
		/// parses to 0.
		/// </summary>
		private int m_NeedCoin;

		/// <summary>
		/// Slot i of each array comes from entry i+1 of its block, so UpAP slot 0 is position 3 and
		/// slot 11 is position 14.
		/// </summary>
		private int[] m_UpAP = new int[12];

		private int[] m_UpSTA = new int[12];

		private int[] m_UpTAP = new int[12];

		private int[] m_UpTSTA = new int[12];

		public static string GetInstanceFile(){
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Field initialisers allocate all four arrays at full length, so a new instance holds 48
		/// zeroed slots before parsing fills them.
		/// </summary>
		public Tab_EQMainAttrLvUp ()
		{

		}


		public int ID{
			get{ return m_ID;}
		}

		public int NeedCoin{
			get{ return m_NeedCoin;}
		}

		/// <summary>
		/// Valid indices are 0..11, so GetUpAPbyIndex(12) returns -1, the same as a stored -1.
		/// </summary>
		public int GetUpAPbyIndex(int idx){
			if(idx < 0 || idx >= 12) 
				return -1;
			
			return m_UpAP[idx];
		}

		/// <summary>
		/// A constant count matching the array length. Changing a block size means updating the
		/// enum, the parse lines, the getter bound and this count together.
		/// </summary>
		public int GetUpAPCount() { return 12; }

		/// <summary>
		/// Same -1 fallback for indices outside 0..11; slot i comes from position 15+i.
		/// </summary>
		public int GetUpSTAbyIndex(int idx){
			if(idx < 0 || idx >= 12) 
				return -1;
			
			return m_UpSTA[idx];
		}

		public int GetUpSTACount() { return 12; }

		/// <summary>
		/// Slot i comes from position 27+i, and an out-of-range index returns -1.
		/// </summary>
		public int GetUpTAPbyIndex(int idx){
			if(idx < 0 || idx >= 12) 
				return -1;
			
			return m_UpTAP[idx];
		}

		public int GetUpTAPCount() { return 12; }

		/// <summary>
		/// Slot i comes from position 39+i, and an out-of-range index returns -1.
		/// </summary>
		public int GetUpTSTAbyIndex(int idx){
			if(idx < 0 || idx >= 12) 
				return -1;
			
			return m_UpTSTA[idx];
		}

		public int GetUpTSTACount() { return 12; }

		/// <summary>
		/// Throws when the reader reports failure; otherwise it returns true.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab){
			if(!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)){
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		/// <summary>
		/// Builds the whole instance locally and adds it only at the end, so a FormatException or
		/// OverflowException from a bad cell leaves the dictionary without this row.
		/// </summary>
		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object) {
			// Fewer than 51 values throws before parsing; any values past position 50 are ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), 
				                                 _ID.MAX_RECORD, valuesList.Count);

			// Every cell here parses as an integer with the current culture, and a null or
			// non-string cell becomes 0.
			Tab_EQMainAttrLvUp inst = new Tab_EQMainAttrLvUp();

			// [!keyname:int]
			inst.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);		// ID
			// [needcoin:int]
			inst.m_NeedCoin = Convert.ToInt32(valuesList[(int)_ID.ID_NEEDCOIN] as string);
			// [upap:int32]
			inst.m_UpAP[0] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_1] as string);		// 0:植入数量为{3,8}的物攻提升;1：植入数量为{9,15}的物攻提升;2：植入数量为{16,25}的物攻提升;3：植入数量为{26,35}的物攻提升;4：植入数量为{36,45}的物攻提升;5：植入数量为{46,55}的物攻提升;6：植入数量为{65}的物攻提升;7：植入数量为{75}的物攻提升;8：植入数量为{85}的物攻提升;9：植入数量为{95}的物攻提升;10：植入数量为{105}的物攻提升;11：植入数量+11的攻击提升
			// [upap:int32]
			inst.m_UpAP[1] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_2] as string);		// 植入数量提升的物攻提升
			// [upap:int32]
			inst.m_UpAP[2] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_3] as string);
			// [upap:int32]
			inst.m_UpAP[3] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_4] as string);
			// [upap:int32]
			inst.m_UpAP[4] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_5] as string);
			// [upap:int32]
			inst.m_UpAP[5] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_6] as string);
			// [upap:int32]
			inst.m_UpAP[6] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_7] as string);
			// [upap:int32]
			inst.m_UpAP[7] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_8] as string);
			// [upap:int32]
			inst.m_UpAP[8] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_9] as string);
			// [upap:int32]
			inst.m_UpAP[9] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_10] as string);
			// [upap:int32]
			inst.m_UpAP[10] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_11] as string);
			// [upap:int32]
			inst.m_UpAP[11] = Convert.ToInt32(valuesList[(int)_ID.ID_UPAP_12] as string);
			// [upsta:int32]
			inst.m_UpSTA[0] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_1] as string);		// 0:植入量为{3,8}的物抗提升;1：植入量为{9,15}的物抗提升;2：植入量为{16,25}的物抗提升;3：植入量为{26,35}的物抗提升;4：植入量为{36,45}的物抗提升;5：植入量为{46,55}的物抗提升;6：植入量为{65}的物抗提升;7：植入量为{75}的物抗提升;8：植入量为{85}的物抗提升;9：植入量为{95}的物抗提升;10：植入量为{105}的物抗提升;11：植入量+11的防御提升
			// [upsta:int32]
			inst.m_UpSTA[1] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_2] as string);		// 植入量提升的物抗提升
			// [upsta:int32]
			inst.m_UpSTA[2] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_3] as string);
			// [upsta:int32]
			inst.m_UpSTA[3] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_4] as string);
			// [upsta:int32]
			inst.m_UpSTA[4] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_5] as string);
			// [upsta:int32]
			inst.m_UpSTA[5] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_6] as string);
			// [upsta:int32]
			inst.m_UpSTA[6] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_7] as string);
			// [upsta:int32]
			inst.m_UpSTA[7] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_8] as string);
			// [upsta:int32]
			inst.m_UpSTA[8] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_9] as string);
			// [upsta:int32]
			inst.m_UpSTA[9] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_10] as string);
			// [upsta:int32]
			inst.m_UpSTA[10] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_11] as string);
			// [upsta:int32]
			inst.m_UpSTA[11] = Convert.ToInt32(valuesList[(int)_ID.ID_UPSTA_12] as string);
			// [uptap:int32]
			inst.m_UpTAP[0] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_1] as string);		// 0:植入数量为{3,8}的魔攻提升;1：植入数量为{9,15}的魔攻提升;2：植入数量为{16,25}的魔攻提升;3：植入数量为{26,35}的魔攻提升;4：植入数量为{36,45}的魔攻提升;5：植入数量为{46,55}的魔攻提升;6：植入数量为{65}的魔攻提升;7：植入数量为{75}的魔攻提升;8：植入数量为{85}的魔攻提升;9：植入数量为{95}的魔攻提升;10：植入数量为{105}的魔攻提升;11：植入数量+11的魔攻提升
			// [uptap:int32]
			inst.m_UpTAP[1] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_2] as string);		// 植入数量提升的魔攻提升
			// [uptap:int32]
			inst.m_UpTAP[2] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_3] as string);
			// [uptap:int32]
			inst.m_UpTAP[3] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_4] as string);
			// [uptap:int32]
			inst.m_UpTAP[4] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_5] as string);
			// [uptap:int32]
			inst.m_UpTAP[5] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_6] as string);
			// [uptap:int32]
			inst.m_UpTAP[6] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_7] as string);
			// [uptap:int32]
			inst.m_UpTAP[7] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_8] as string);
			// [uptap:int32]
			inst.m_UpTAP[8] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_9] as string);
			// [uptap:int32]
			inst.m_UpTAP[9] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_10] as string);
			// [uptap:int32]
			inst.m_UpTAP[10] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_11] as string);
			// [uptap:int32]
			inst.m_UpTAP[11] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTAP_12] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[0] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_1] as string);		// 0:植入量为{3,8}的魔抗提升;1：植入量为{9,15}的魔抗提升;2：植入量为{16,25}的魔抗提升;3：植入量为{26,35}的魔抗提升;4：植入量为{36,45}的魔抗提升;5：植入量为{46,55}的魔抗提升;6：植入量为{65}的魔抗提升;7：植入量为{75}的魔抗提升;8：植入量为{85}的魔抗提升;9：植入量为{95}的魔抗提升;10：植入量为{105}的魔抗提升;11：植入量+11的魔抗提升
			// [uptsta:int32]
			inst.m_UpTSTA[1] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_2] as string);		// 植入量提升的魔抗提升
			// [uptsta:int32]
			inst.m_UpTSTA[2] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_3] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[3] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_4] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[4] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_5] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[5] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_6] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[6] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_7] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[7] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_8] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[8] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_9] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[9] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_10] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[10] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_11] as string);
			// [uptsta:int32]
			inst.m_UpTSTA[11] = Convert.ToInt32(valuesList[(int)_ID.ID_UPTSTA_12] as string);

			// A key already present is logged, then Dictionary.Add throws ArgumentException for
			// it, so the logged key is the one Add rejects.
			if(_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());
			// The entry is keyed by nkey from the reader, not by the ID parsed from position 0.
			_object.Add(nkey, inst);
		}
	};


};		// namespace VelbeRio.Table
