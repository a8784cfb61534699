/*
 * Parses lists of cells from an equipment level table into Tab_EquipmentLvCheck records of an ID
 * and an equipment level. LoadTable passes SerializableTable to TableManager.ReaderPList as the
 * callback, along with the dictionary to fill.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace VelbeRio.Table
{
	///<summary>
	///<<EquipmentLvCheck.txt>>Auto Make By Table Maker Tools
	///</summary>
	[Serializable]
	public class Tab_EquipmentLvCheck
	{
		private const string TAB_FILE_DATA     = "Table/public/equipment/EquipmentLvCheck.txt";
		
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Only columns 0 and 2 are read, so a list needs at least 3 cells; column 1 is skipped.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_EQUIPMENTLEVEL = 2,
			MAX_RECORD = 3,
		};
		
		
		
		private int m_EquipmentLevel;					//装备等级Comment(EquipmentLevel)
		private int m_ID;					//IDComment(ID)
		
		
		public Tab_EquipmentLvCheck()
		{
		}

		public int EquipmentLevel
		{
			get
			{
				return m_EquipmentLevel;
			}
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
				// A false result from ReaderPList becomes a TableException, so LoadTable never
				// returns false.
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
			
			Tab_EquipmentLvCheck temp							= new Tab_EquipmentLvCheck();
			// Convert.ToInt32 reads a non-string cell as 0 and throws on empty or non-numeric
			// text.
			temp.m_EquipmentLevel							= Convert.ToInt32(valuesList[(int)_ID.ID_EQUIPMENTLEVEL] as string);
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
