/*
 * Loads SenceExtraEnemySetting.txt, turning each row into a record of an int ID and one hundred
 * int level values in a fixed array. LoadTable passes SerializableTable to
 * TableManager.ReaderPList and throws if the reader reports failure. SerializableTable first
 * checks that the row has at least MAX_RECORD cells. It then copies column k + 2 into m_LV[k] for
 * k from 0 to 99 and adds the record under nkey. The enum, the array length, the bound in
 * GetLVbyIndex and GetLVCount all encode the same 100, so they must change together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_SenceExtraEnemySetting
	{
		/// <summary>
		/// Maps a cell position to its meaning. ID_ID is 0, and column 1 is never read.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			/// <summary>
			/// Pinned to 2 so the level columns start after the skipped column; each following
			/// entry counts up by one.
			/// </summary>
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
			ID_LV_31,
			ID_LV_32,
			ID_LV_33,
			ID_LV_34,
			ID_LV_35,
			ID_LV_36,
			ID_LV_37,
			ID_LV_38,
			ID_LV_39,
			ID_LV_40,
			ID_LV_41,
			ID_LV_42,
			ID_LV_43,
			ID_LV_44,
			ID_LV_45,
			ID_LV_46,
			ID_LV_47,
			ID_LV_48,
			ID_LV_49,
			/// <summary>
			/// ID_LV_50 works out to column 51.
			/// </summary>
			ID_LV_50,
			ID_LV_51,
			ID_LV_52,
			ID_LV_53,
			ID_LV_54,
			ID_LV_55,
			ID_LV_56,
			ID_LV_57,
			ID_LV_58,
			ID_LV_59,
			ID_LV_60,
			ID_LV_61,
			ID_LV_62,
			ID_LV_63,
			ID_LV_64,
			ID_LV_65,
			ID_LV_66,
			ID_LV_67,
			ID_LV_68,
			ID_LV_69,
			ID_LV_70,
			ID_LV_71,
			ID_LV_72,
			ID_LV_73,
			ID_LV_74,
			ID_LV_75,
			ID_LV_76,
			ID_LV_77,
			ID_LV_78,
			ID_LV_79,
			ID_LV_80,
			ID_LV_81,
			ID_LV_82,
			ID_LV_83,
			ID_LV_84,
			ID_LV_85,
			ID_LV_86,
			ID_LV_87,
			ID_LV_88,
			ID_LV_89,
			ID_LV_90,
			ID_LV_91,
			ID_LV_92,
			ID_LV_93,
			ID_LV_94,
			ID_LV_95,
			ID_LV_96,
			ID_LV_97,
			ID_LV_98,
			ID_LV_99,
			/// <summary>
			/// ID_LV_100 is column 101, the last cell read.
			/// </summary>
			ID_LV_100,
			/// <summary>
			/// Equals 102, the smallest allowed cell count. A wider row passes the check and its
			/// extra cells are ignored.
			/// </summary>
			MAX_RECORD
		}
		/// <summary>
		/// GetInstanceFile returns this path, which is used both for reading and in both error
		/// messages.
		/// </summary>
		private const string TAB_FILE_DATA = "Table/public/extra_enemy/SenceExtraEnemySetting.txt";
		
		// File Load
		public static string GetInstanceFile() { return TAB_FILE_DATA; }


		private int 		m_ID;		// ID
		/// <summary>
		/// Holds one hundred slots per instance, filled only by SerializableTable. Slot k holds
		/// column k + 2.
		/// </summary>
		private int[] 		m_LV = new int[100];


		
		public int ID
		{
			get { return m_ID; }
		}

		/// <summary>
		/// Returns m_LV[idx] for idx 0..99 and -1 otherwise. For example, idx 99 gives the value
		/// from column 101 and idx 100 gives -1. A -1 stored from the file looks the same as an
		/// out-of-range call.
		/// </summary>
		public int GetLVbyIndex(int idx)
		{
			if( idx >=0 && idx < 100 )
				return m_LV[idx];

			return -1;
		}
		/// <summary>
		/// Always returns 100, taken from the array length rather than the data. A loop from 0 to
		/// GetLVCount() - 1 stays inside the valid range of GetLVbyIndex.
		/// </summary>
		public int GetLVCount()
		{
			return 100;
		}

   /// <summary>
	/// Loads the table.
   /// </summary>
    public static bool LoadTable(Dictionary<int, object> _tab) 
	{
		// A false return from the reader is turned into a thrown TableException, so the method
		// never returns false.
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
			// A row with fewer than 102 cells stops the load here, before any field is set.
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
			                           GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count);
		}
		// A fresh record is created for each row, so nothing is shared between rows.
		Tab_SenceExtraEnemySetting _var = new Tab_SenceExtraEnemySetting();
		// Each cell is cast with 'as string', so a non-string cell becomes null and
		// Convert.ToInt32 returns 0 for it. A non-numeric string throws FormatException and an
		// out-of-range number throws OverflowException, aborting the row.
		_var.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
		// From here the pattern is fixed: m_LV[k] takes ID_LV_(k+1), which is column k + 2, so
		// this line reads column 2.
		_var.m_LV[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_1] as string);
		_var.m_LV[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_2] as string);
		_var.m_LV[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_3] as string);
		_var.m_LV[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_4] as string);
		_var.m_LV[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_5] as string);
		_var.m_LV[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_6] as string);
		_var.m_LV[6] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_7] as string);
		_var.m_LV[7] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_8] as string);
		_var.m_LV[8] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_9] as string);
		_var.m_LV[9] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_10] as string);
		_var.m_LV[10] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_11] as string);
		_var.m_LV[11] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_12] as string);
		_var.m_LV[12] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_13] as string);
		_var.m_LV[13] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_14] as string);
		_var.m_LV[14] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_15] as string);
		_var.m_LV[15] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_16] as string);
		_var.m_LV[16] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_17] as string);
		_var.m_LV[17] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_18] as string);
		_var.m_LV[18] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_19] as string);
		_var.m_LV[19] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_20] as string);
		_var.m_LV[20] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_21] as string);
		_var.m_LV[21] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_22] as string);
		_var.m_LV[22] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_23] as string);
		_var.m_LV[23] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_24] as string);
		_var.m_LV[24] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_25] as string);
		_var.m_LV[25] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_26] as string);
		_var.m_LV[26] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_27] as string);
		_var.m_LV[27] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_28] as string);
		_var.m_LV[28] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_29] as string);
		_var.m_LV[29] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_30] as string);
		// m_LV[30] reads ID_LV_31, column 32.
		_var.m_LV[30] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_31] as string);
		_var.m_LV[31] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_32] as string);
		_var.m_LV[32] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_33] as string);
		_var.m_LV[33] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_34] as string);
		_var.m_LV[34] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_35] as string);
		_var.m_LV[35] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_36] as string);
		_var.m_LV[36] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_37] as string);
		_var.m_LV[37] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_38] as string);
		_var.m_LV[38] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_39] as string);
		_var.m_LV[39] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_40] as string);
		_var.m_LV[40] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_41] as string);
		_var.m_LV[41] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_42] as string);
		_var.m_LV[42] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_43] as string);
		_var.m_LV[43] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_44] as string);
		_var.m_LV[44] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_45] as string);
		_var.m_LV[45] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_46] as string);
		_var.m_LV[46] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_47] as string);
		_var.m_LV[47] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_48] as string);
		_var.m_LV[48] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_49] as string);
		_var.m_LV[49] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_50] as string);
		// m_LV[50] reads ID_LV_51, column 52. If a line in this run were dropped, that slot would
		// keep the array's default 0 with no error.
		_var.m_LV[50] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_51] as string);
		_var.m_LV[51] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_52] as string);
		_var.m_LV[52] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_53] as string);
		_var.m_LV[53] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_54] as string);
		_var.m_LV[54] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_55] as string);
		_var.m_LV[55] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_56] as string);
		_var.m_LV[56] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_57] as string);
		_var.m_LV[57] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_58] as string);
		_var.m_LV[58] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_59] as string);
		_var.m_LV[59] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_60] as string);
		_var.m_LV[60] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_61] as string);
		_var.m_LV[61] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_62] as string);
		_var.m_LV[62] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_63] as string);
		_var.m_LV[63] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_64] as string);
		_var.m_LV[64] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_65] as string);
		_var.m_LV[65] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_66] as string);
		_var.m_LV[66] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_67] as string);
		_var.m_LV[67] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_68] as string);
		_var.m_LV[68] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_69] as string);
		_var.m_LV[69] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_70] as string);
		_var.m_LV[70] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_71] as string);
		_var.m_LV[71] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_72] as string);
		_var.m_LV[72] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_73] as string);
		_var.m_LV[73] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_74] as string);
		_var.m_LV[74] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_75] as string);
		_var.m_LV[75] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_76] as string);
		_var.m_LV[76] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_77] as string);
		_var.m_LV[77] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_78] as string);
		_var.m_LV[78] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_79] as string);
		_var.m_LV[79] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_80] as string);
		// m_LV[80] reads ID_LV_81, column 82.
		_var.m_LV[80] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_81] as string);
		_var.m_LV[81] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_82] as string);
		_var.m_LV[82] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_83] as string);
		_var.m_LV[83] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_84] as string);
		_var.m_LV[84] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_85] as string);
		_var.m_LV[85] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_86] as string);
		_var.m_LV[86] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_87] as string);
		_var.m_LV[87] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_88] as string);
		_var.m_LV[88] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_89] as string);
		_var.m_LV[89] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_90] as string);
		_var.m_LV[90] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_91] as string);
		_var.m_LV[91] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_92] as string);
		_var.m_LV[92] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_93] as string);
		_var.m_LV[93] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_94] as string);
		_var.m_LV[94] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_95] as string);
		_var.m_LV[95] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_96] as string);
		_var.m_LV[96] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_97] as string);
		_var.m_LV[97] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_98] as string);
		_var.m_LV[98] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_99] as string);
		// The last slot, m_LV[99], reads column 101, the highest index the MAX_RECORD check
		// guarantees exists.
		_var.m_LV[99] = System.Convert.ToInt32(valuesList[(int)_ID.ID_LV_100] as string);
		// A duplicate nkey is only logged. Add below then throws ArgumentException, keeping the
		// first record and stopping the load.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey);
		}
       	_object.Add(nkey, _var);
	}
	}
}
