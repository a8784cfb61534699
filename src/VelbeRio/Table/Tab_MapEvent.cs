/*
 * Loads the map-event table into a caller's dictionary of read-only row objects, each holding an
 * ID and ten event IDs paired with ten weights. LoadTable hands the table path and
 * SerializableTable to TableManager.ReaderPList, which fills the dictionary. SerializableTable
 * turns one row of string cells into an instance and adds it under nkey. Readers then use ID and
 * the two index getters, whose counts are fixed at ten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	/// <summary>
	/// The public constructor leaves ID at 0 and both arrays zeroed; only SerializableTable writes
	/// the private fields, so instances built elsewhere keep these defaults.
	/// </summary>
	[System.Serializable]
	public class Tab_MapEvent
	{
		/// <summary>
		/// Column positions in a row. Column 1 is never read, and event k (counting from 1) sits at
		/// column 2k with its weight right after it at 2k+1.
		/// </summary>
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_ID = 0,	//编号 
			ID_EVENT_1 = 2,	//事件ID1 
			ID_WEIGHT_1 = 3,	//权重1 
			ID_EVENT_2 = 4,	//事件ID2 
			ID_WEIGHT_2 = 5,	//权重2 
			ID_EVENT_3 = 6,	//事件ID3 
			ID_WEIGHT_3 = 7,	//权重3 
			ID_EVENT_4 = 8,	//事件ID4 
			ID_WEIGHT_4 = 9,	//权重4 
			ID_EVENT_5 = 10,	//事件ID5 
			ID_WEIGHT_5 = 11,	//权重5 
			ID_EVENT_6 = 12,	//事件ID6 
			ID_WEIGHT_6 = 13,	//权重6 
			ID_EVENT_7 = 14,	//事件ID7 
			ID_WEIGHT_7 = 15,	//权重7 
			ID_EVENT_8 = 16,	//事件ID8 
			ID_WEIGHT_8 = 17,	//权重8 
			ID_EVENT_9 = 18,	//事件ID9 
			ID_WEIGHT_9 = 19,	//权重9 
			ID_EVENT_10 = 20,	//事件ID10 
			ID_WEIGHT_10 = 21,	//权重10 
			MAX_RECORD =22
		}; 

		private const string TAB_FILE_DATA = "Table/public/map/MapEvent.txt"; 

		private int m_ID = 0; 
		/// <summary>
		/// Slot i holds the event from column 2+2i, and m_Weight slot i holds the weight from
		/// column 3+2i, so the two arrays stay paired by index.
		/// </summary>
		private int[] m_Event = new int[10] ;
		private int[] m_Weight = new int[10] ;
		public Tab_MapEvent()
		{
		}

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public int GetEventbyIndex(int idx)
		{
			 // An out-of-range idx gives -1, which a caller cannot tell apart from a stored -1.
			 // Example: GetEventbyIndex(4) returns the value read from column 10.
			 if (idx >= 0 && idx < 10)
			{
				return m_Event[idx];
			}
			return -1;
		}
		public int GetEventCount()
		{
			return 10;
		}
		public int ID
		{
			get { return m_ID; }
		}
		public int GetWeightbyIndex(int idx)
		{
			 if (idx >= 0 && idx < 10)
			{
				return m_Weight[idx];
			}
			return -1;
		}
		public int GetWeightCount()
		{
			return 10;
		}

		public static bool LoadTable (Dictionary<int, object> _tab)
		{
			// A false result from the reader becomes an exception, so this method either returns
			// true or throws.
			if (!TableManager.ReaderPList(GetInstanceFile() , new SerializableTable(SerializableTable), _tab)) {
				throw TableException.ErrorReader ("Load File{0} Fail!!!" , GetInstanceFile()) ;
			}
			return true ;
		}
		
		//转换成对应的DataStruct 
		public static void SerializableTable (ArrayList valuesList, int nkey , Dictionary<int, object> _object)
		{
			// Only rows shorter than 22 cells are rejected; extra cells are ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_MapEvent insData = new Tab_MapEvent();
			// Each cell is cast with as string, so a non-string cell becomes null and
			// Convert.ToInt32 turns that into 0; non-numeric text throws FormatException.
			insData.m_Event[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_1] as string);
			insData.m_Event[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_2] as string);
			insData.m_Event[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_3] as string);
			insData.m_Event[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_4] as string);
			insData.m_Event[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_5] as string);
			insData.m_Event[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_6] as string);
			insData.m_Event[6] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_7] as string);
			insData.m_Event[7] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_8] as string);
			insData.m_Event[8] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_9] as string);
			insData.m_Event[9] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EVENT_10] as string);
			insData.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			insData.m_Weight[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_1] as string);
			insData.m_Weight[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_2] as string);
			insData.m_Weight[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_3] as string);
			insData.m_Weight[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_4] as string);
			insData.m_Weight[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_5] as string);
			insData.m_Weight[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_6] as string);
			insData.m_Weight[6] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_7] as string);
			insData.m_Weight[7] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_8] as string);
			insData.m_Weight[8] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_9] as string);
			insData.m_Weight[9] = System.Convert.ToInt32(valuesList[(int)_ID.ID_WEIGHT_10] as string);
			// A duplicate key is only logged here; the Add below then throws ArgumentException for
			// it, and the earlier entry stays.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			// The row is keyed by the caller's nkey, not by m_ID from column 0.
			_object.Add(nkey , insData);

		}	
	}
}
