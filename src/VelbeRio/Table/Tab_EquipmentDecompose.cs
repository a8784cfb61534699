/*
 * Reads lists of cells from an equipment decomposition table into Tab_EquipmentDecompose records,
 * each an ID plus five drop values. LoadTable hands the file path, SerializableTable and the
 * dictionary to fill to TableManager.ReaderPList. SerializableTable parses one list and adds the
 * record under the given key, and it throws on a short list, a repeated key or bad numeric text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace VelbeRio.Table
{
	///<summary>
	///<<EquipmentDecompose.txt>>Auto Make By Table Maker Tools
	///</summary>
	[Serializable]
	public class Tab_EquipmentDecompose
	{
		private const string TAB_FILE_DATA     = "Table/public/equipment/EquipmentDecompose.txt";
		
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Drop n sits at column n + 1, so m_Drop[i] comes from column i + 2; for example m_Drop[4]
		/// reads column 6. Column 1 is skipped, and at least 7 cells are required.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_DROP_1 = 2,
			ID_DROP_2 = 3,
			ID_DROP_3 = 4,
			ID_DROP_4 = 5,
			ID_DROP_5 = 6,
			MAX_RECORD = 7,
		};
		
		
		
		private int[] m_Drop = new int[5];					//掉落ID%dComment(Drop)
		private int m_ID;					//IDComment(ID)
		
		
		public Tab_EquipmentDecompose()
		{
		}

		
		public int GetDropbyIndex(int idx)
		{
			// Indices outside 0 to 4 return -1, the same as a stored -1.
			if(idx < 0 || idx >= 5) return -1;
			return m_Drop[idx];
		}

		public int GetDropCount()
		{
			return 5;
		}
		
		

		public int ID
		{
			get
			{
				return m_ID;
			}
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
			if ((int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			}
			
			Tab_EquipmentDecompose temp							= new Tab_EquipmentDecompose();
			// Convert.ToInt32 turns a null (non-string) cell into 0 and throws on empty or
			// non-numeric text.
			temp.m_Drop[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_DROP_1] as string);
			temp.m_Drop[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_DROP_2] as string);
			temp.m_Drop[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_DROP_3] as string);
			temp.m_Drop[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_DROP_4] as string);
			temp.m_Drop[4]								= Convert.ToInt32(valuesList[(int)_ID.ID_DROP_5] as string);
			temp.m_ID							= Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			
			
			// A repeated key is logged, then Add throws ArgumentException.
			if(_object.ContainsKey(nkey))
			{
				UnityEngine.Debug.Log(nkey);
			}
			
			_object.Add(nkey, temp);
		}
	}
}
