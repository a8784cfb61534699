/*
 * Turns rows of a refine-level table into instances that each carry an integer ID and three float
 * refine values, and serves those values by index. LoadTable passes SerializableTable to
 * TableManager.ReaderPList as the row callback. Each call checks the row width, parses fixed
 * positions into a fresh instance and adds it to the caller's dictionary under the key the reader
 * supplies.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{
	[Serializable()]
	public class Tab_EQAdditionalAttrLvUp {
		/// <summary>
		/// Position 1 is never read, so the refine values sit at 2, 3 and 4, and MAX_RECORD comes
		/// out as 5, the shortest row accepted.
		/// </summary>
		private enum _ID{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_REFINE_1 = 2,
			ID_REFINE_2 = 3,
			ID_REFINE_3 = 4,
			MAX_RECORD,
		};

		private const string TAB_FILE_DATA  = "Table/public/equipment/EQAdditionalAttrLvUp.txt";

		private int m_ID;

		private float[] m_Refine = new float[3];

		public static string GetInstanceFile(){
			return TAB_FILE_DATA;
		}

		public Tab_EQAdditionalAttrLvUp ()
		{

		}


		public int ID{
			get{ return m_ID;}
		}

		public float GetRefinebyIndex(int idx){
			// An index outside 0..2 returns 0f instead of throwing, so GetRefinebyIndex(3) gives
			// 0f.
			if(idx < 0 || idx >= 3) 
				return 0f;
			
			return m_Refine[idx];
		}

		public int GetRefineCount() { return 3; }

		public static bool LoadTable(Dictionary<int, object> _tab){
			if(!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)){
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object) {
			// Only short rows fail: a row of 4 values throws, while a row of 6 passes and its
			// sixth value goes unread.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), 
				                                 _ID.MAX_RECORD, valuesList.Count);

			Tab_EQAdditionalAttrLvUp inst = new Tab_EQAdditionalAttrLvUp();

			// [!keyname:int]
			inst.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);		// ID
			// [refine:float]
			inst.m_Refine[0] = Convert.ToSingle(valuesList[(int)_ID.ID_REFINE_1] as string, CultureInfo.InvariantCulture);		// 强化1等级提升的额外属性数值
			// [refine:float]
			inst.m_Refine[1] = Convert.ToSingle(valuesList[(int)_ID.ID_REFINE_2] as string, CultureInfo.InvariantCulture);		// 强化2等级提升的额外属性数值
			// [refine:float]
			inst.m_Refine[2] = Convert.ToSingle(valuesList[(int)_ID.ID_REFINE_3] as string, CultureInfo.InvariantCulture);		// 强化3等级提升的额外属性数值

			if(_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());
			_object.Add(nkey, inst);
		}
	};


};		// namespace VelbeRio.Table
