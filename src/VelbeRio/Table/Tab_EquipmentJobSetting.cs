/*
 * Loads lists of cells from an equipment restriction table into Tab_EquipmentJobSetting records.
 * Each record holds an ID, thirty job values and six race values in fixed arrays. LoadTable gives
 * TableManager.ReaderPList the file path, SerializableTable as callback and the dictionary to
 * fill, and throws a TableException if that call reports failure. SerializableTable rejects lists
 * with fewer than 38 cells, converts each cell to an int and adds the finished record under the
 * key it was given. Callers walk the arrays with GetJobCount or GetRaceCount and the matching
 * by-index getter, which returns -1 past the end.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace VelbeRio.Table
{
	///<summary>
	///<<EquipmentJobSetting.txt>>Auto Make By Table Maker Tools
	///</summary>
	[Serializable]
	public class Tab_EquipmentJobSetting
	{
		private const string TAB_FILE_DATA     = "Table/public/equipment/EquipmentJobSetting.txt";
		
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Job n sits at column n + 1 and race n at column n + 31, so m_Job[i] reads column i + 2
		/// and m_Race[i] reads column i + 32. For example, m_Job[29] reads column 31 and m_Race[5]
		/// reads column 37, the last cell needed.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_JOB_1 = 2,
			ID_JOB_2 = 3,
			ID_JOB_3 = 4,
			ID_JOB_4 = 5,
			ID_JOB_5 = 6,
			ID_JOB_6 = 7,
			ID_JOB_7 = 8,
			ID_JOB_8 = 9,
			ID_JOB_9 = 10,
			ID_JOB_10 = 11,
			ID_JOB_11 = 12,
			ID_JOB_12 = 13,
			ID_JOB_13 = 14,
			ID_JOB_14 = 15,
			ID_JOB_15 = 16,
			ID_JOB_16 = 17,
			ID_JOB_17 = 18,
			ID_JOB_18 = 19,
			ID_JOB_19 = 20,
			ID_JOB_20 = 21,
			ID_JOB_21 = 22,
			ID_JOB_22 = 23,
			ID_JOB_23 = 24,
			ID_JOB_24 = 25,
			ID_JOB_25 = 26,
			ID_JOB_26 = 27,
			ID_JOB_27 = 28,
			ID_JOB_28 = 29,
			ID_JOB_29 = 30,
			ID_JOB_30 = 31,
			ID_RACE_1 = 32,
			ID_RACE_2 = 33,
			ID_RACE_3 = 34,
			ID_RACE_4 = 35,
			ID_RACE_5 = 36,
			ID_RACE_6 = 37,
			MAX_RECORD = 38,
		};
		
		
		
		private int m_ID;					//IDComment(ID)
		/// <summary>
		/// All thirty slots are written by SerializableTable; the array length must stay equal to
		/// the 30 used in GetJobbyIndex and GetJobCount.
		/// </summary>
		private int[] m_Job = new int[30];					//装备可以被装备的职业类型%dComment(Job)
		/// <summary>
		/// All six slots are written by SerializableTable; the length must stay equal to the 6 used
		/// in GetRacebyIndex and GetRaceCount.
		/// </summary>
		private int[] m_Race = new int[6];					//装备可以被装备的种族类型%dComment(Race)
		
		
		public Tab_EquipmentJobSetting()
		{
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		
		public int GetJobbyIndex(int idx)
		{
			// Valid indices are 0 to 29; any other returns -1, the same value a stored -1 would
			// give.
			if(idx < 0 || idx >= 30) return -1;
			return m_Job[idx];
		}

		public int GetJobCount()
		{
			return 30;
		}
		
		
		public int GetRacebyIndex(int idx)
		{
			// Valid indices are 0 to 5; any other returns -1.
			if(idx < 0 || idx >= 6) return -1;
			return m_Race[idx];
		}

		public int GetRaceCount()
		{
			return 6;
		}
		
		
		

		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			// Returns true or throws, so a caller never sees false.
			if (!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// This check only rejects short lists; a list of more than 38 cells passes, and the
			// extra cells are never read.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			}
			
			Tab_EquipmentJobSetting temp							= new Tab_EquipmentJobSetting();
			temp.m_ID							= Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			// Each cell goes through Convert.ToInt32. A non-string cell becomes null through as
			// and converts to 0, while empty or non-numeric text throws FormatException and a
			// value beyond int range throws OverflowException.
			temp.m_Job[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_1] as string);
			temp.m_Job[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_2] as string);
			temp.m_Job[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_3] as string);
			temp.m_Job[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_4] as string);
			temp.m_Job[4]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_5] as string);
			temp.m_Job[5]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_6] as string);
			temp.m_Job[6]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_7] as string);
			temp.m_Job[7]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_8] as string);
			temp.m_Job[8]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_9] as string);
			temp.m_Job[9]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_10] as string);
			temp.m_Job[10]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_11] as string);
			temp.m_Job[11]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_12] as string);
			temp.m_Job[12]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_13] as string);
			temp.m_Job[13]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_14] as string);
			temp.m_Job[14]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_15] as string);
			temp.m_Job[15]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_16] as string);
			temp.m_Job[16]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_17] as string);
			temp.m_Job[17]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_18] as string);
			temp.m_Job[18]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_19] as string);
			temp.m_Job[19]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_20] as string);
			temp.m_Job[20]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_21] as string);
			temp.m_Job[21]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_22] as string);
			temp.m_Job[22]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_23] as string);
			temp.m_Job[23]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_24] as string);
			temp.m_Job[24]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_25] as string);
			temp.m_Job[25]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_26] as string);
			temp.m_Job[26]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_27] as string);
			temp.m_Job[27]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_28] as string);
			temp.m_Job[28]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_29] as string);
			temp.m_Job[29]								= Convert.ToInt32(valuesList[(int)_ID.ID_JOB_30] as string);
			// Race cells start right after the last job cell, at column 32.
			temp.m_Race[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_RACE_1] as string);
			temp.m_Race[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_RACE_2] as string);
			temp.m_Race[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_RACE_3] as string);
			temp.m_Race[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_RACE_4] as string);
			temp.m_Race[4]								= Convert.ToInt32(valuesList[(int)_ID.ID_RACE_5] as string);
			temp.m_Race[5]								= Convert.ToInt32(valuesList[(int)_ID.ID_RACE_6] as string);
			
			
			// A repeated key is logged, then Add throws ArgumentException.
			if(_object.ContainsKey(nkey))
			{
				UnityEngine.Debug.Log(nkey);
			}
			
			// Stored under nkey as passed in; m_ID is not compared with it.
			_object.Add(nkey, temp);
		}
	}
}
