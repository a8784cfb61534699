/*
 * Loads lists of cell values from an effect sequence table into Tab_EffectSequence records. Each
 * record holds four groups of effect ID, delay, target index and operation ID, kept in four
 * parallel arrays. LoadTable passes the file path, SerializableTable and the dictionary to fill to
 * TableManager.ReaderPList. SerializableTable checks the cell count, parses the record and adds it
 * under the given key. The by-index getters read the same slot across the arrays: group i is
 * EffectId[i], DelayTime[i], TragetIndex[i] and OperaterID[i] taken together.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace VelbeRio.Table
{
	///<summary>
	///<<EffectSequence.txt>>Auto Make By Table Maker Tools
	///</summary>
	[Serializable]
	public class Tab_EffectSequence
	{
		private const string TAB_FILE_DATA     = "Table/client/effect/EffectSequence.txt";
		
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Group k, from 1 to 4, takes four consecutive columns starting at 4k - 2, in the order
		/// effect, delay, target, operation; for k = 3 that is columns 10, 11, 12 and 13. Column 1
		/// is never read, and at least 18 cells are required.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_EFFECTID1 = 2,
			ID_DELAYTIME1 = 3,
			ID_TRAGETINDEX1 = 4,
			ID_OPERATERID1 = 5,
			ID_EFFECTID2 = 6,
			ID_DELAYTIME2 = 7,
			ID_TRAGETINDEX2 = 8,
			ID_OPERATERID2 = 9,
			ID_EFFECTID3 = 10,
			ID_DELAYTIME3 = 11,
			ID_TRAGETINDEX3 = 12,
			ID_OPERATERID3 = 13,
			ID_EFFECTID4 = 14,
			ID_DELAYTIME4 = 15,
			ID_TRAGETINDEX4 = 16,
			ID_OPERATERID4 = 17,
			MAX_RECORD = 18,
		};
		
		
		
		private int m_ID;					//IDComment(ID)
		/// <summary>
		/// Filled from columns 3, 7, 11 and 15.
		/// </summary>
		private float[] m_DelayTime = new float[4];					//延迟时间Comment(DelayTime)
		private int[] m_EffectId = new int[4];					//特效ID%dComment(EffectId)
		private int[] m_OperaterID = new int[4];					//操作的IDComment(OperaterID)
		private int[] m_TragetIndex = new int[4];					//作用单位%dComment(TragetIndex)
		
		
		public Tab_EffectSequence()
		{
		}

		

		
		public float GetDelayTimebyIndex(int idx)
		{
			// An index outside the range returns 0f here, while the int getters of this class
			// return -1.
			if(idx < 0 || idx >= 4) return 0f;
			return m_DelayTime[idx];
		}

		public int GetDelayTimeCount()
		{
			return 4;
		}
		
		
		public int GetEffectIdbyIndex(int idx)
		{
			// Valid indices are 0 to 3; any other index returns -1, the same as a stored -1.
			if(idx < 0 || idx >= 4) return -1;
			return m_EffectId[idx];
		}

		public int GetEffectIdCount()
		{
			return 4;
		}
		
		

		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		

		
		
		
		public int GetOperaterIDbyIndex(int idx)
		{
			if(idx < 0 || idx >= 4) return -1;
			return m_OperaterID[idx];
		}

		public int GetOperaterIDCount()
		{
			return 4;
		}
		
		
		public int GetTragetIndexbyIndex(int idx)
		{
			if(idx < 0 || idx >= 4) return -1;
			return m_TragetIndex[idx];
		}

		public int GetTragetIndexCount()
		{
			return 4;
		}
		
		
		

		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Only short lists are rejected; cells past index 17 are ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			}
			
			// If any conversion below throws, the new record is dropped and nothing is added for
			// this key.
			Tab_EffectSequence temp							= new Tab_EffectSequence();
			// Convert.ToSingle parses with the invariant culture, so the file's decimal point reads
			// the same on every locale.
			temp.m_DelayTime[0]								= Convert.ToSingle(valuesList[(int)_ID.ID_DELAYTIME1] as string, CultureInfo.InvariantCulture);
			temp.m_DelayTime[1]								= Convert.ToSingle(valuesList[(int)_ID.ID_DELAYTIME2] as string, CultureInfo.InvariantCulture);
			temp.m_DelayTime[2]								= Convert.ToSingle(valuesList[(int)_ID.ID_DELAYTIME3] as string, CultureInfo.InvariantCulture);
			temp.m_DelayTime[3]								= Convert.ToSingle(valuesList[(int)_ID.ID_DELAYTIME4] as string, CultureInfo.InvariantCulture);
			// Convert.ToInt32 reads a null cell, which is what any non-string cell becomes, as 0.
			// It throws on empty or non-numeric text.
			temp.m_EffectId[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTID1] as string);
			temp.m_EffectId[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTID2] as string);
			temp.m_EffectId[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTID3] as string);
			temp.m_EffectId[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_EFFECTID4] as string);
			temp.m_ID							= Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			temp.m_OperaterID[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_OPERATERID1] as string);
			temp.m_OperaterID[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_OPERATERID2] as string);
			temp.m_OperaterID[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_OPERATERID3] as string);
			temp.m_OperaterID[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_OPERATERID4] as string);
			temp.m_TragetIndex[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_TRAGETINDEX1] as string);
			temp.m_TragetIndex[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_TRAGETINDEX2] as string);
			temp.m_TragetIndex[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_TRAGETINDEX3] as string);
			temp.m_TragetIndex[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_TRAGETINDEX4] as string);
			
			
			// A repeated key is logged, then Add throws ArgumentException.
			if(_object.ContainsKey(nkey))
			{
				UnityEngine.Debug.Log(nkey);
			}
			
			// Stored under nkey as given; m_ID is not compared with it.
			_object.Add(nkey, temp);
		}
	}
}
