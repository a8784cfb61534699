/*
 * Loads the replace item list table into Tab_ReplaceItemList records, each holding a unit type, an
 * icon value and 50 unit IDs. LoadTable passes the file path and SerializableTable to
 * TableManager.ReaderPList and turns a false result into a TableException. SerializableTable
 * rejects rows with fewer than 54 cells, parses every cell it reads as an integer into a fresh
 * record, and adds the record under the reader's key. The record is then read-only: scalars come
 * through properties and units through GetListUnitIDbyIndex, with GetListUnitIDCount as the loop
 * bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	/// <summary>
	/// A list of up to 50 unit IDs sharing a unit type and an icon field.
	/// </summary>
	[Serializable]
	public class Tab_ReplaceItemList
	{
		/// <summary>
		/// Relative table path; GetInstanceFile returns it, and both load errors quote it.
		/// </summary>
		private const string TAB_FILE_DATA = "Table/public/item/ReplaceItemList.txt";

		/// <summary>
		/// Unit n, counted from 1, is column n + 3, so ID_LISTUNITID_50 is 53 and MAX_RECORD 54
		/// equals the required cell count; column 1 has no entry. Only MAX_RECORD is used by the
		/// code, so moving a column means updating the literal indices in SerializableTable as
		/// well.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_LISTUNITTYPE = 2,
			ID_LISTVOIDICON = 3,
			ID_LISTUNITID_1 = 4,
			ID_LISTUNITID_2 = 5,
			ID_LISTUNITID_3 = 6,
			ID_LISTUNITID_4 = 7,
			ID_LISTUNITID_5 = 8,
			ID_LISTUNITID_6 = 9,
			ID_LISTUNITID_7 = 10,
			ID_LISTUNITID_8 = 11,
			ID_LISTUNITID_9 = 12,
			ID_LISTUNITID_10 = 13,
			ID_LISTUNITID_11 = 14,
			ID_LISTUNITID_12 = 15,
			ID_LISTUNITID_13 = 16,
			ID_LISTUNITID_14 = 17,
			ID_LISTUNITID_15 = 18,
			ID_LISTUNITID_16 = 19,
			ID_LISTUNITID_17 = 20,
			ID_LISTUNITID_18 = 21,
			ID_LISTUNITID_19 = 22,
			ID_LISTUNITID_20 = 23,
			ID_LISTUNITID_21 = 24,
			ID_LISTUNITID_22 = 25,
			ID_LISTUNITID_23 = 26,
			ID_LISTUNITID_24 = 27,
			ID_LISTUNITID_25 = 28,
			ID_LISTUNITID_26 = 29,
			ID_LISTUNITID_27 = 30,
			ID_LISTUNITID_28 = 31,
			ID_LISTUNITID_29 = 32,
			ID_LISTUNITID_30 = 33,
			ID_LISTUNITID_31 = 34,
			ID_LISTUNITID_32 = 35,
			ID_LISTUNITID_33 = 36,
			ID_LISTUNITID_34 = 37,
			ID_LISTUNITID_35 = 38,
			ID_LISTUNITID_36 = 39,
			ID_LISTUNITID_37 = 40,
			ID_LISTUNITID_38 = 41,
			ID_LISTUNITID_39 = 42,
			ID_LISTUNITID_40 = 43,
			ID_LISTUNITID_41 = 44,
			ID_LISTUNITID_42 = 45,
			ID_LISTUNITID_43 = 46,
			ID_LISTUNITID_44 = 47,
			ID_LISTUNITID_45 = 48,
			ID_LISTUNITID_46 = 49,
			ID_LISTUNITID_47 = 50,
			ID_LISTUNITID_48 = 51,
			ID_LISTUNITID_49 = 52,
			ID_LISTUNITID_50 = 53,
			MAX_RECORD = 54
		}

		/// <summary>
		/// Parsed from column 0 but independent of the dictionary key nkey; the two are not checked
		/// to agree.
		/// </summary>
		private int m_ID;
		/// <summary>
		/// Length 50 must match the 50 ListUnitID columns and the bound in GetListUnitIDbyIndex and
		/// GetListUnitIDCount.
		/// </summary>
		private int[] m_ListUnitID = new int[50];
		/// <summary>
		/// Column 2; ListVoidIcon below comes from column 3.
		/// </summary>
		private int m_ListUnitType;
		private int m_ListVoidIcon;

		public static string GetInstanceFile()
		{
			return Tab_ReplaceItemList.TAB_FILE_DATA;
		}

		
		public int ID
		{
			get
			{
				return this.m_ID;
			}
		}

		/// <summary>
		/// GetListUnitIDCount always returns 50, not the number of filled entries, so callers must
		/// skip unused slots by value themselves.
		/// </summary>
		public int GetListUnitIDbyIndex(int idx)
		{
			// An out-of-range index gives -1 instead of an exception.
			if (idx < 0 || idx >= 50)
			{
				return -1;
			}
			return this.m_ListUnitID[idx];
		}

		/// <summary>
		/// Fixed at 50, the array length. A row listing 3 units still reports 50, and the remaining
		/// slots hold whatever those columns parsed to, which is 0 for a null cell.
		/// </summary>
		public int GetListUnitIDCount()
		{
			return 50;
		}

		public int ListUnitType
		{
			get
			{
				return this.m_ListUnitType;
			}
		}

		public int ListVoidIcon
		{
			get
			{
				return this.m_ListVoidIcon;
			}
		}

		/// <summary>
		/// Either returns true or throws TableException naming the file; false is never returned.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			// The SerializableTable method is wrapped in a delegate of the same-named type and
			// handed to the reader with the target dictionary.
			if (!TableManager.ReaderPList(Tab_ReplaceItemList.GetInstanceFile(), new SerializableTable(Tab_ReplaceItemList.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", new object[]
				{
					Tab_ReplaceItemList.GetInstanceFile()
				});
			}
			return true;
		}
	

		/// <summary>
		/// Turns one row of cells into a record and inserts it under nkey. The check rejects only
		/// shorter rows, so a 60-cell row loads with cells 54 to 59 unread.
		/// </summary>
		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			// Needs 54 columns: key in column 0, column 1 unused, type and icon in 2 and 3, and
			// unit i in column 4 + i, so unit 49 is column 53.
			if (54 > valuesList.Count)
			{
				// Reached for any row under 54 cells, for example 53, which would lack unit 50;
				// that row is never added.
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[]
				{
					Tab_ReplaceItemList.GetInstanceFile(), 
					Tab_ReplaceItemList._ID.MAX_RECORD, 
					valuesList.Count
				});
			}
			// The record reaches the dictionary only at the final Add, so a throw on any cell
			// leaves no partial entry.
			Tab_ReplaceItemList tab_ReplaceItemList = new Tab_ReplaceItemList();
			// A null or non-string cell reads as 0, while a number outside the int range throws
			// OverflowException.
			tab_ReplaceItemList.m_ID = Convert.ToInt32(valuesList[0] as string);
			// Every slot is parsed, so an empty cell must still hold a number or be null; text
			// such as a blank space throws FormatException.
			tab_ReplaceItemList.m_ListUnitID[0] = Convert.ToInt32(valuesList[4] as string);
			// Slot i reads column i + 4, so slot 1 is column 5 and slot 25 is column 29.
			tab_ReplaceItemList.m_ListUnitID[1] = Convert.ToInt32(valuesList[5] as string);
			tab_ReplaceItemList.m_ListUnitID[2] = Convert.ToInt32(valuesList[6] as string);
			tab_ReplaceItemList.m_ListUnitID[3] = Convert.ToInt32(valuesList[7] as string);
			tab_ReplaceItemList.m_ListUnitID[4] = Convert.ToInt32(valuesList[8] as string);
			tab_ReplaceItemList.m_ListUnitID[5] = Convert.ToInt32(valuesList[9] as string);
			tab_ReplaceItemList.m_ListUnitID[6] = Convert.ToInt32(valuesList[10] as string);
			tab_ReplaceItemList.m_ListUnitID[7] = Convert.ToInt32(valuesList[11] as string);
			tab_ReplaceItemList.m_ListUnitID[8] = Convert.ToInt32(valuesList[12] as string);
			tab_ReplaceItemList.m_ListUnitID[9] = Convert.ToInt32(valuesList[13] as string);
			tab_ReplaceItemList.m_ListUnitID[10] = Convert.ToInt32(valuesList[14] as string);
			tab_ReplaceItemList.m_ListUnitID[11] = Convert.ToInt32(valuesList[15] as string);
			tab_ReplaceItemList.m_ListUnitID[12] = Convert.ToInt32(valuesList[16] as string);
			tab_ReplaceItemList.m_ListUnitID[13] = Convert.ToInt32(valuesList[17] as string);
			tab_ReplaceItemList.m_ListUnitID[14] = Convert.ToInt32(valuesList[18] as string);
			tab_ReplaceItemList.m_ListUnitID[15] = Convert.ToInt32(valuesList[19] as string);
			tab_ReplaceItemList.m_ListUnitID[16] = Convert.ToInt32(valuesList[20] as string);
			tab_ReplaceItemList.m_ListUnitID[17] = Convert.ToInt32(valuesList[21] as string);
			tab_ReplaceItemList.m_ListUnitID[18] = Convert.ToInt32(valuesList[22] as string);
			tab_ReplaceItemList.m_ListUnitID[19] = Convert.ToInt32(valuesList[23] as string);
			tab_ReplaceItemList.m_ListUnitID[20] = Convert.ToInt32(valuesList[24] as string);
			tab_ReplaceItemList.m_ListUnitID[21] = Convert.ToInt32(valuesList[25] as string);
			tab_ReplaceItemList.m_ListUnitID[22] = Convert.ToInt32(valuesList[26] as string);
			tab_ReplaceItemList.m_ListUnitID[23] = Convert.ToInt32(valuesList[27] as string);
			tab_ReplaceItemList.m_ListUnitID[24] = Convert.ToInt32(valuesList[28] as string);
			tab_ReplaceItemList.m_ListUnitID[25] = Convert.ToInt32(valuesList[29] as string);
			tab_ReplaceItemList.m_ListUnitID[26] = Convert.ToInt32(valuesList[30] as string);
			tab_ReplaceItemList.m_ListUnitID[27] = Convert.ToInt32(valuesList[31] as string);
			tab_ReplaceItemList.m_ListUnitID[28] = Convert.ToInt32(valuesList[32] as string);
			tab_ReplaceItemList.m_ListUnitID[29] = Convert.ToInt32(valuesList[33] as string);
			tab_ReplaceItemList.m_ListUnitID[30] = Convert.ToInt32(valuesList[34] as string);
			tab_ReplaceItemList.m_ListUnitID[31] = Convert.ToInt32(valuesList[35] as string);
			tab_ReplaceItemList.m_ListUnitID[32] = Convert.ToInt32(valuesList[36] as string);
			tab_ReplaceItemList.m_ListUnitID[33] = Convert.ToInt32(valuesList[37] as string);
			tab_ReplaceItemList.m_ListUnitID[34] = Convert.ToInt32(valuesList[38] as string);
			tab_ReplaceItemList.m_ListUnitID[35] = Convert.ToInt32(valuesList[39] as string);
			tab_ReplaceItemList.m_ListUnitID[36] = Convert.ToInt32(valuesList[40] as string);
			tab_ReplaceItemList.m_ListUnitID[37] = Convert.ToInt32(valuesList[41] as string);
			tab_ReplaceItemList.m_ListUnitID[38] = Convert.ToInt32(valuesList[42] as string);
			tab_ReplaceItemList.m_ListUnitID[39] = Convert.ToInt32(valuesList[43] as string);
			tab_ReplaceItemList.m_ListUnitID[40] = Convert.ToInt32(valuesList[44] as string);
			tab_ReplaceItemList.m_ListUnitID[41] = Convert.ToInt32(valuesList[45] as string);
			tab_ReplaceItemList.m_ListUnitID[42] = Convert.ToInt32(valuesList[46] as string);
			tab_ReplaceItemList.m_ListUnitID[43] = Convert.ToInt32(valuesList[47] as string);
			tab_ReplaceItemList.m_ListUnitID[44] = Convert.ToInt32(valuesList[48] as string);
			tab_ReplaceItemList.m_ListUnitID[45] = Convert.ToInt32(valuesList[49] as string);
			tab_ReplaceItemList.m_ListUnitID[46] = Convert.ToInt32(valuesList[50] as string);
			tab_ReplaceItemList.m_ListUnitID[47] = Convert.ToInt32(valuesList[51] as string);
			tab_ReplaceItemList.m_ListUnitID[48] = Convert.ToInt32(valuesList[52] as string);
			tab_ReplaceItemList.m_ListUnitID[49] = Convert.ToInt32(valuesList[53] as string);
			// Type and icon are parsed after the 50 units, though their columns 2 and 3 come
			// first. Order does not matter, since every line reads a fixed index.
			tab_ReplaceItemList.m_ListUnitType = Convert.ToInt32(valuesList[2] as string);
			tab_ReplaceItemList.m_ListVoidIcon = Convert.ToInt32(valuesList[3] as string);
			// Logged only; the Add below throws on a duplicate key, stopping the load.
			if (_object.ContainsKey(nkey))
			{
				// Writes only the key to the Unity log, not the row contents.
				Debug.Log(nkey);
			}
			// Stored as object, so readers must cast it back to Tab_ReplaceItemList.
			_object.Add(nkey, tab_ReplaceItemList);
		}
	}
}
