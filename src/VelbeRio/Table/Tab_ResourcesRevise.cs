/*
 * Turns each row of ResourcesRevise.txt into a record holding an int ID and thirty int level
 * values, and adds it to a caller-supplied dictionary. LoadTable passes the file path and
 * SerializableTable to TableManager.ReaderPList. SerializableTable checks the row width against
 * the _ID enum, converts the cells and adds the record under nkey. The enum, the array size and
 * the level getters all encode the same 30, so they must change together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_ResourcesRevise
	{
		/// <summary>
		/// ID_ID is column 0 and ID_LV_1 is pinned to 2, so column 1 is never read. ID_LV_30 lands
		/// on 31 and MAX_RECORD on 32, which is the fewest cells a row may have.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_LV_1 = 2,
			ID_LV_2,
			ID_LV_3,
			ID_LV_4,
			ID_LV_5,
			ID_LV_6,
			ID_LV_7,
			ID_LV_8,
			ID_LV_9,
			ID_LV_10,
			ID_LV_11,
			ID_LV_12,
			ID_LV_13,
			ID_LV_14,
			ID_LV_15,
			ID_LV_16,
			ID_LV_17,
			ID_LV_18,
			ID_LV_19,
			ID_LV_20,
			ID_LV_21,
			ID_LV_22,
			ID_LV_23,
			ID_LV_24,
			ID_LV_25,
			ID_LV_26,
			ID_LV_27,
			ID_LV_28,
			ID_LV_29,
			ID_LV_30,
			MAX_RECORD
		}
		private const string TAB_FILE_DATA = "Table/public/build/ResourcesRevise.txt";
		
		// File Load
		public static string GetInstanceFile() { return TAB_FILE_DATA; }


		private int 		m_ID;		// 资源ID
		/// <summary>
		/// Slot i holds column i + 2, so m_Lv[0] comes from column 2 and m_Lv[29] from column 31.
		/// </summary>
		private int[] 		m_Lv = new int[30];


		
		public int ID
		{
			get { return m_ID; }
		}

		/// <summary>
		/// Returns the stored value for idx 0..29 and -1 for anything else, such as 30 or -2. A -1
		/// read from the file looks the same as an out-of-range call.
		/// </summary>
		public int GetLvbyIndex(int idx)
		{
			if( idx >=0 && idx < 30 )
				return m_Lv[idx];

			return -1;
		}
		public int GetLvCount()
		{
			return 30;
		}

	   /// <summary>
		/// Loads the table.
	   /// </summary>
	    public static bool LoadTable(Dictionary<int, object> _tab) 
		{
			// A false result from the reader becomes a thrown TableException, so this method
			// either returns true or throws.
			if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable) ,_tab))
			{
	        	throw TableException.ErrorReader("Load File{0} Fail!!!",GetInstanceFile());
			}
	        
			return true;
		}
		/// <summary>
		/// Serializables the table.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList , int nkey,Dictionary<int,object>_object)
		{
			// TO CHECK INT PROPERTY COUNT
			if (valuesList.Count < (int)_ID.MAX_RECORD)
			{
				// A row with fewer than 32 cells is rejected here. A longer row passes and its
				// extra cells are ignored.
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
				                           GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count);
			}
			Tab_ResourcesRevise _var = new Tab_ResourcesRevise();
			// Each cell is cast with 'as string', so a non-string cell becomes null and
			// Convert.ToInt32 gives 0 for it. A non-numeric string throws FormatException, and a
			// number outside the int range throws OverflowException.
			_var.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_var.m_Lv[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_1] as string);
			_var.m_Lv[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_2] as string);
			_var.m_Lv[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_3] as string);
			_var.m_Lv[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_4] as string);
			_var.m_Lv[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_5] as string);
			_var.m_Lv[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_6] as string);
			_var.m_Lv[6] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_7] as string);
			_var.m_Lv[7] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_8] as string);
			_var.m_Lv[8] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_9] as string);
			_var.m_Lv[9] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_10] as string);
			_var.m_Lv[10] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_11] as string);
			_var.m_Lv[11] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_12] as string);
			_var.m_Lv[12] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_13] as string);
			_var.m_Lv[13] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_14] as string);
			_var.m_Lv[14] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_15] as string);
			_var.m_Lv[15] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_16] as string);
			_var.m_Lv[16] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_17] as string);
			_var.m_Lv[17] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_18] as string);
			_var.m_Lv[18] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_19] as string);
			_var.m_Lv[19] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_20] as string);
			_var.m_Lv[20] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_21] as string);
			_var.m_Lv[21] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_22] as string);
			_var.m_Lv[22] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_23] as string);
			_var.m_Lv[23] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_24] as string);
			_var.m_Lv[24] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_25] as string);
			_var.m_Lv[25] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_26] as string);
			_var.m_Lv[26] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_27] as string);
			_var.m_Lv[27] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_28] as string);
			_var.m_Lv[28] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_29] as string);
			_var.m_Lv[29] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_30] as string);
			// A duplicate key is only logged. Dictionary.Add below then throws ArgumentException,
			// so the first record stays and loading stops.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
	       	_object.Add(nkey, _var);
		}
	}
}
