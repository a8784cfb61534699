/*
 * Maps rows of the reinforced item table file into Tab_ReinforcedItem records that are read-only
 * once built. LoadTable hands the file path and the SerializableTable method to
 * TableManager.ReaderPList along with the target dictionary, and turns a false result into a
 * TableException. SerializableTable checks the cell count, parses each cell by a fixed column
 * index into scalar fields and four six-slot arrays, then adds the record under the key it was
 * given. Callers read scalars through properties and slots through the ByIndex getters, which
 * return sentinels instead of throwing.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	/// <summary>
	/// One reinforcement recipe: a main item plus six option slots, each with auxiliary item,
	/// extract power, success rate and target item.
	/// </summary>
	[Serializable]
	public class Tab_ReinforcedItem
	{
		/// <summary>
		/// Relative table path returned by GetInstanceFile; LoadTable and both error messages quote
		/// it.
		/// </summary>
		private const string TAB_FILE_DATA = "Table/public/item/ReinforcedItem.txt";

		/// <summary>
		/// Column layout of a row, with no entry for column 1. The parser uses literal indices, not
		/// these values, and only MAX_RECORD is referenced, in the short-row error, so moving a
		/// column means editing both this enum and SerializableTable.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_MAINITEM = 2,
			ID_SUITEVOIDICON = 3,
			ID_AUXILIARYITEM_1 = 4,
			ID_EXTRACTPOWER_1 = 5,
			ID_SUCCESSRATE_1 = 6,
			ID_TARGETITEM_1 = 7,
			ID_AUXILIARYITEM_2 = 8,
			ID_EXTRACTPOWER_2 = 9,
			ID_SUCCESSRATE_2 = 10,
			ID_TARGETITEM_2 = 11,
			ID_AUXILIARYITEM_3 = 12,
			ID_EXTRACTPOWER_3 = 13,
			ID_SUCCESSRATE_3 = 14,
			ID_TARGETITEM_3 = 15,
			ID_AUXILIARYITEM_4 = 16,
			ID_EXTRACTPOWER_4 = 17,
			ID_SUCCESSRATE_4 = 18,
			ID_TARGETITEM_4 = 19,
			ID_AUXILIARYITEM_5 = 20,
			ID_EXTRACTPOWER_5 = 21,
			ID_SUCCESSRATE_5 = 22,
			ID_TARGETITEM_5 = 23,
			ID_AUXILIARYITEM_6 = 24,
			ID_EXTRACTPOWER_6 = 25,
			ID_SUCCESSRATE_6 = 26,
			ID_TARGETITEM_6 = 27,
			ID_USERESOURCETYPE = 28,
			ID_USERESOURCENUMBER = 29,
			ID_IAPREINFORCED = 30,
			MAX_RECORD = 31
		}

		/// <summary>
		/// All four slot arrays are fixed at 6 and must stay the same length as the slot count in
		/// the file layout.
		/// </summary>
		private int[] m_AuxiliaryItem = new int[6];
		private int[] m_ExtractPower = new int[6];
		/// <summary>
		/// Scalars come from fixed columns: ID 0, MainItem 2, SuiteVoidIcon 3, UseResourceType 28,
		/// UseResourceNumber 29, IAPReinforced 30.
		/// </summary>
		private int m_IAPReinforced;
		private int m_ID;
		private int m_MainItem;
		private float[] m_SuccessRate = new float[6];
		private int m_SuiteVoidIcon;
		private int[] m_TargetItem = new int[6];
		private int m_UseResourceNumber;
		private int m_UseResourceType;

		public int GetAuxiliaryItembyIndex(int idx)
		{
			// Out-of-range slots return -1 rather than throwing, so callers looping past
			// GetAuxiliaryItemCount get a sentinel value.
			if (idx < 0 || idx >= 6)
			{
				return -1;
			}
			return this.m_AuxiliaryItem[idx];
		}

		/// <summary>
		/// Always 6, the array length, whatever the row holds; loop idx from 0 to 5 with the
		/// matching ByIndex getter. The other three Count methods return the same constant.
		/// </summary>
		public int GetAuxiliaryItemCount()
		{
			return 6;
		}

		public int GetExtractPowerbyIndex(int idx)
		{
			if (idx < 0 || idx >= 6)
			{
				return -1;
			}
			return this.m_ExtractPower[idx];
		}

		public int GetExtractPowerCount()
		{
			return 6;
		}

		public int IAPReinforced
		{
			get
			{
				return this.m_IAPReinforced;
			}
		}

		public int ID
		{
			get
			{
				return this.m_ID;
			}
		}

		public int MainItem
		{
			get
			{
				return this.m_MainItem;
			}
		}

		public float GetSuccessRatebyIndex(int idx)
		{
			if (idx < 0 || idx >= 6)
			{
				// The float accessor uses 0 as its out-of-range default, unlike the -1 of the
				// integer slot accessors.
				return 0f;
			}
			return this.m_SuccessRate[idx];
		}

		public int GetSuccessRateCount()
		{
			return 6;
		}

		public int SuiteVoidIcon
		{
			get
			{
				return this.m_SuiteVoidIcon;
			}
		}

		public int GetTargetItembyIndex(int idx)
		{
			if (idx < 0 || idx >= 6)
			{
				return -1;
			}
			return this.m_TargetItem[idx];
		}

		public int GetTargetItemCount()
		{
			return 6;
		}

		public int UseResourceNumber
		{
			get
			{
				return this.m_UseResourceNumber;
			}
		}

		public int UseResourceType
		{
			get
			{
				return this.m_UseResourceType;
			}
		}

		public static string GetInstanceFile()
		{
			return Tab_ReinforcedItem.TAB_FILE_DATA;
		}


		/// <summary>
		/// Returns true or throws, so callers never see false.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if (!TableManager.ReaderPList(Tab_ReinforcedItem.GetInstanceFile(), new SerializableTable(Tab_ReinforcedItem.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", new object[]
				{
					Tab_ReinforcedItem.GetInstanceFile()
				});
			}
			return true;
		}


		/// <summary>
		/// Stores the record under nkey, the key supplied by the reader, not under the parsed ID;
		/// the two are never compared.
		/// </summary>
		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			// Column 1 is skipped; columns 4 to 27 hold six groups of four, so slot n starts at
			// column 4 + 4n, for example slot 2 at column 12.
			if (31 > valuesList.Count)
			{
				// Only rows shorter than 31 cells reach here; a 35-cell row passes the check, and
				// cells 31 to 34 are ignored.
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[]
				{
					Tab_ReinforcedItem.GetInstanceFile(), 
					Tab_ReinforcedItem._ID.MAX_RECORD, 
					valuesList.Count
				});
			}
			// Fields are parsed into a new instance that is not yet in the dictionary, so a
			// FormatException or OverflowException on any cell stops the row before the final Add.
			Tab_ReinforcedItem tab_ReinforcedItem = new Tab_ReinforcedItem();
			// Slot n reads column 4 + 4n plus an offset: auxiliary +0, extract power +1, success
			// rate +2, target +3. Slot 3 thus uses columns 16, 17, 18 and 19. A null or non-string
			// cell yields 0.
			tab_ReinforcedItem.m_AuxiliaryItem[0] = Convert.ToInt32(valuesList[4] as string);
			tab_ReinforcedItem.m_AuxiliaryItem[1] = Convert.ToInt32(valuesList[8] as string);
			tab_ReinforcedItem.m_AuxiliaryItem[2] = Convert.ToInt32(valuesList[12] as string);
			tab_ReinforcedItem.m_AuxiliaryItem[3] = Convert.ToInt32(valuesList[16] as string);
			tab_ReinforcedItem.m_AuxiliaryItem[4] = Convert.ToInt32(valuesList[20] as string);
			tab_ReinforcedItem.m_AuxiliaryItem[5] = Convert.ToInt32(valuesList[24] as string);
			tab_ReinforcedItem.m_ExtractPower[0] = Convert.ToInt32(valuesList[5] as string);
			tab_ReinforcedItem.m_ExtractPower[1] = Convert.ToInt32(valuesList[9] as string);
			tab_ReinforcedItem.m_ExtractPower[2] = Convert.ToInt32(valuesList[13] as string);
			tab_ReinforcedItem.m_ExtractPower[3] = Convert.ToInt32(valuesList[17] as string);
			tab_ReinforcedItem.m_ExtractPower[4] = Convert.ToInt32(valuesList[21] as string);
			tab_ReinforcedItem.m_ExtractPower[5] = Convert.ToInt32(valuesList[25] as string);
			// Assignments follow field-name order, not column order. Order has no effect, since
			// each line reads a fixed index.
			tab_ReinforcedItem.m_IAPReinforced = Convert.ToInt32(valuesList[30] as string);
			tab_ReinforcedItem.m_ID = Convert.ToInt32(valuesList[0] as string);
			tab_ReinforcedItem.m_MainItem = Convert.ToInt32(valuesList[2] as string);
			// Convert.ToSingle parses using the invariant culture, so the file's decimal point reads
			// the same on every locale.
			tab_ReinforcedItem.m_SuccessRate[0] = Convert.ToSingle(valuesList[6] as string, CultureInfo.InvariantCulture);
			// With the invariant culture a comma is a group separator, so a cell written as 0,5
			// does not parse as one half.
			tab_ReinforcedItem.m_SuccessRate[1] = Convert.ToSingle(valuesList[10] as string, CultureInfo.InvariantCulture);
			tab_ReinforcedItem.m_SuccessRate[2] = Convert.ToSingle(valuesList[14] as string, CultureInfo.InvariantCulture);
			tab_ReinforcedItem.m_SuccessRate[3] = Convert.ToSingle(valuesList[18] as string, CultureInfo.InvariantCulture);
			tab_ReinforcedItem.m_SuccessRate[4] = Convert.ToSingle(valuesList[22] as string, CultureInfo.InvariantCulture);
			tab_ReinforcedItem.m_SuccessRate[5] = Convert.ToSingle(valuesList[26] as string, CultureInfo.InvariantCulture);
			tab_ReinforcedItem.m_SuiteVoidIcon = Convert.ToInt32(valuesList[3] as string);
			tab_ReinforcedItem.m_TargetItem[0] = Convert.ToInt32(valuesList[7] as string);
			tab_ReinforcedItem.m_TargetItem[1] = Convert.ToInt32(valuesList[11] as string);
			tab_ReinforcedItem.m_TargetItem[2] = Convert.ToInt32(valuesList[15] as string);
			tab_ReinforcedItem.m_TargetItem[3] = Convert.ToInt32(valuesList[19] as string);
			tab_ReinforcedItem.m_TargetItem[4] = Convert.ToInt32(valuesList[23] as string);
			tab_ReinforcedItem.m_TargetItem[5] = Convert.ToInt32(valuesList[27] as string);
			// Number reads column 29 and type column 28, the reverse of the assignment order.
			tab_ReinforcedItem.m_UseResourceNumber = Convert.ToInt32(valuesList[29] as string);
			tab_ReinforcedItem.m_UseResourceType = Convert.ToInt32(valuesList[28] as string);
			// Only logged here; the Add that follows throws on the duplicate key anyway.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			// Add runs last, so a row that failed to parse leaves no partial record behind.
			_object.Add(nkey, tab_ReinforcedItem);
		}

	}
}
