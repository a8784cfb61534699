/*
 * Turns each list of cell values from an equipment attribute table file into a
 * Tab_EQMainAttrSetting record, whose values are then read through getters. LoadTable passes three
 * things to TableManager.ReaderPList: the file path, SerializableTable as a callback, and the
 * dictionary to fill. SerializableTable takes a list of cells and a key, parses the cells into a
 * new record and adds it under that key. The private fields are set only inside SerializableTable,
 * so a loaded record offers no way to change them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace VelbeRio.Table
{
	///<summary>
	///<<EQMainAttrSetting.txt>>Auto Make By Table Maker Tools
	///</summary>
	[Serializable]
	public class Tab_EQMainAttrSetting
	{
		private const string TAB_FILE_DATA     = "Table/public/equipment/EQMainAttrSetting.txt";
		
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Maps each field to its column position in the cell list. Column 1 is never read, and
		/// MAX_RECORD is the smallest cell count SerializableTable accepts.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_FLOATLEVELLOWERLIMIT = 2,
			ID_FLOATLEVELUPPERLIMIT = 3,
			ID_LOWERLIMIT_1 = 4,
			ID_UPPERLIMIT_1 = 5,
			ID_LOWERLIMIT_2 = 6,
			ID_UPPERLIMIT_2 = 7,
			ID_LOWERLIMIT_3 = 8,
			ID_UPPERLIMIT_3 = 9,
			ID_LOWERLIMIT_4 = 10,
			ID_UPPERLIMIT_4 = 11,
			MAX_RECORD = 12,
		};
		
		
		
		private int m_FloatLevelLowerLimit;					//浮动等级下限Comment(FloatLevelLowerLimit)
		private int m_FloatLevelUpperLimit;					//浮动等级上限Comment(FloatLevelUpperLimit)
		private int m_ID;					//IDComment(ID)
		/// <summary>
		/// Filled from the even columns 4, 6, 8 and 10, so m_LowerLimit[i] reads column 4 + 2i; for
		/// i = 2 that is column 8.
		/// </summary>
		private int[] m_LowerLimit = new int[4];					//下限属性%dComment(PropertyLowerLimit)
		/// <summary>
		/// Filled from the odd columns 5, 7, 9 and 11, each one right after its lower limit, so
		/// m_UpperLimit[i] pairs with m_LowerLimit[i].
		/// </summary>
		private int[] m_UpperLimit = new int[4];					//上限属性%dComment(UpperLimitOfProperty)
		
		
		public Tab_EQMainAttrSetting()
		{
		}

		public int FloatLevelLowerLimit
		{
			get
			{
				return m_FloatLevelLowerLimit;
			}
		}

		public int FloatLevelUpperLimit
		{
			get
			{
				return m_FloatLevelUpperLimit;
			}
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		
		public int GetLowerLimitbyIndex(int idx)
		{
			// Any index outside 0 to 3 returns -1 instead of throwing, so this result looks the
			// same as a stored -1.
			if(idx < 0 || idx >= 4) return -1;
			return m_LowerLimit[idx];
		}

		public int GetLowerLimitCount()
		{
			return 4;
		}
		
		
		public int GetUpperLimitbyIndex(int idx)
		{
			if(idx < 0 || idx >= 4) return -1;
			return m_UpperLimit[idx];
		}

		public int GetUpperLimitCount()
		{
			return 4;
		}
		
		
		

		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			// Returns true or throws: a false result from ReaderPList becomes a TableException, so
			// the method never returns false.
			if (!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Only lists that are too short are rejected. A list of more than 12 cells passes, and
			// the extra cells are ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			}
			
			Tab_EQMainAttrSetting temp							= new Tab_EQMainAttrSetting();
			// A cell that is not a string becomes null through as, and Convert.ToInt32 turns null
			// into 0. Empty or non-numeric text throws FormatException, and a value beyond int
			// range throws OverflowException.
			temp.m_FloatLevelLowerLimit							= Convert.ToInt32(valuesList[(int)_ID.ID_FLOATLEVELLOWERLIMIT] as string);
			temp.m_FloatLevelUpperLimit							= Convert.ToInt32(valuesList[(int)_ID.ID_FLOATLEVELUPPERLIMIT] as string);
			temp.m_ID							= Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			temp.m_LowerLimit[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_LOWERLIMIT_1] as string);
			temp.m_LowerLimit[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_LOWERLIMIT_2] as string);
			temp.m_LowerLimit[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_LOWERLIMIT_3] as string);
			temp.m_LowerLimit[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_LOWERLIMIT_4] as string);
			temp.m_UpperLimit[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_UPPERLIMIT_1] as string);
			temp.m_UpperLimit[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_UPPERLIMIT_2] as string);
			temp.m_UpperLimit[2]								= Convert.ToInt32(valuesList[(int)_ID.ID_UPPERLIMIT_3] as string);
			temp.m_UpperLimit[3]								= Convert.ToInt32(valuesList[(int)_ID.ID_UPPERLIMIT_4] as string);
			
			
			// A repeated key is only logged here; the Add below then throws ArgumentException for
			// it.
			if(_object.ContainsKey(nkey))
			{
				UnityEngine.Debug.Log(nkey);
			}
			
			// The record is stored under nkey as passed in; m_ID is parsed on its own and is not
			// compared with it.
			_object.Add(nkey, temp);
		}
	}
}
