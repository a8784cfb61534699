/*
 * Turns rows of a rank-limit table into instances holding an integer ID plus five lower and five
 * upper float limits, and serves each limit by index. LoadTable hands SerializableTable to
 * TableManager.ReaderPList. Each callback checks the row width, parses ten limits from fixed
 * positions into a fresh instance and stores it under the reader's key. The two arrays are
 * parallel: slot i of each comes from the same pair of columns.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{
	[Serializable()]
	public class Tab_EQAdditionalAttrSetting {
		/// <summary>
		/// Limits interleave from position 2. Rank n (1 to 5) has its lower limit at 2n and its
		/// upper limit at 2n+1, so rank 3 reads positions 6 and 7. Position 1 is skipped, and
		/// MAX_RECORD is 12.
		/// </summary>
		private enum _ID{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_RANKLOWERLIMIT_1 = 2,
			ID_RANKUPPERLIMIT_1 = 3,
			ID_RANKLOWERLIMIT_2 = 4,
			ID_RANKUPPERLIMIT_2 = 5,
			ID_RANKLOWERLIMIT_3 = 6,
			ID_RANKUPPERLIMIT_3 = 7,
			ID_RANKLOWERLIMIT_4 = 8,
			ID_RANKUPPERLIMIT_4 = 9,
			ID_RANKLOWERLIMIT_5 = 10,
			ID_RANKUPPERLIMIT_5 = 11,
			MAX_RECORD,
		};

		private const string TAB_FILE_DATA  = "Table/public/equipment/EQAdditionalAttrSetting.txt";

		private int m_ID;

		private float[] m_RankLowerLimit = new float[5];

		private float[] m_RankUpperLimit = new float[5];

		public static string GetInstanceFile(){
			return TAB_FILE_DATA;
		}

		public Tab_EQAdditionalAttrSetting ()
		{

		}


		public int ID{
			get{ return m_ID;}
		}

		public float GetRankLowerLimitbyIndex(int idx){
			// An index outside 0..4 returns 0f, the same value a parsed zero limit returns.
			if(idx < 0 || idx >= 5) 
				return 0f;
			
			return m_RankLowerLimit[idx];
		}

		public int GetRankLowerLimitCount() { return 5; }

		public float GetRankUpperLimitbyIndex(int idx){
			if(idx < 0 || idx >= 5) 
				return 0f;
			
			return m_RankUpperLimit[idx];
		}

		public int GetRankUpperLimitCount() { return 5; }

		public static bool LoadTable(Dictionary<int, object> _tab){
			if(!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)){
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object) {
			// Rows shorter than 12 values throw; longer rows pass, and their extra values go
			// unread.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), 
				                                 _ID.MAX_RECORD, valuesList.Count);

			// Limits parse with the invariant culture, so a cell of 0.5 reads as one half whatever
			// the device locale; a cell that is null or not a string becomes 0.
			Tab_EQAdditionalAttrSetting inst = new Tab_EQAdditionalAttrSetting();

			// [!keyname:int]
			inst.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);		// ID
			// [ranklowerlimit:float]
			inst.m_RankLowerLimit[0] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKLOWERLIMIT_1] as string, CultureInfo.InvariantCulture);
			// [rankupperlimit:float]
			inst.m_RankUpperLimit[0] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKUPPERLIMIT_1] as string, CultureInfo.InvariantCulture);
			// [ranklowerlimit:float]
			inst.m_RankLowerLimit[1] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKLOWERLIMIT_2] as string, CultureInfo.InvariantCulture);
			// [rankupperlimit:float]
			inst.m_RankUpperLimit[1] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKUPPERLIMIT_2] as string, CultureInfo.InvariantCulture);
			// [ranklowerlimit:float]
			inst.m_RankLowerLimit[2] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKLOWERLIMIT_3] as string, CultureInfo.InvariantCulture);
			// [rankupperlimit:float]
			inst.m_RankUpperLimit[2] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKUPPERLIMIT_3] as string, CultureInfo.InvariantCulture);
			// [ranklowerlimit:float]
			inst.m_RankLowerLimit[3] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKLOWERLIMIT_4] as string, CultureInfo.InvariantCulture);
			// [rankupperlimit:float]
			inst.m_RankUpperLimit[3] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKUPPERLIMIT_4] as string, CultureInfo.InvariantCulture);
			// [ranklowerlimit:float]
			inst.m_RankLowerLimit[4] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKLOWERLIMIT_5] as string, CultureInfo.InvariantCulture);
			// [rankupperlimit:float]
			inst.m_RankUpperLimit[4] = Convert.ToSingle(valuesList[(int)_ID.ID_RANKUPPERLIMIT_5] as string, CultureInfo.InvariantCulture);

			if(_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());
			_object.Add(nkey, inst);
		}
	};


};		// namespace VelbeRio.Table
