/*
 * Loads a table file in which each row becomes a Tab_GroupPattern holding an ID, an amount and 99
 * integer group values, and stores it in a caller-supplied dictionary under the row key. LoadTable
 * hands the file path and SerializableTable to TableManager.ReaderPList, and throws a
 * TableException if that reader reports failure. SerializableTable checks that a row has enough
 * cells, reads fixed column positions from the _ID enum into a fresh object, and adds that object
 * to the dictionary. The fields are set only inside SerializableTable, so callers read loaded
 * values through the getters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[Serializable]
public class Tab_GroupPattern
{
	/// <summary>
	/// Path handed to TableManager.ReaderPList and repeated in every error message; GetInstanceFile
	/// is its only reader.
	/// </summary>
	const string TAB_FILE_DATA = "Table/public/army/GroupPattern.txt";
	
	/// <summary>
	/// Zero-based cell positions within one row. Position 1 has no member, so nothing is read from
	/// that cell, and each group column sits at its group number plus 2: group 1 is in cell 3 and
	/// group 99 in cell 101.
	/// </summary>
	enum _ID
	{
		INVLAID_INDEX = -1,
	
		ID_ID = 0,
		ID_AMOUNT = 2,
		ID_GROUP_1 = 3,
		ID_GROUP_2 = 4,
		ID_GROUP_3 = 5,
		ID_GROUP_4 = 6,
		ID_GROUP_5 = 7,
		ID_GROUP_6 = 8,
		ID_GROUP_7 = 9,
		ID_GROUP_8 = 10,
		ID_GROUP_9 = 11,
		ID_GROUP_10 = 12,
		ID_GROUP_11 = 13,
		ID_GROUP_12 = 14,
		ID_GROUP_13 = 15,
		ID_GROUP_14 = 16,
		ID_GROUP_15 = 17,
		ID_GROUP_16 = 18,
		ID_GROUP_17 = 19,
		ID_GROUP_18 = 20,
		ID_GROUP_19 = 21,
		ID_GROUP_20 = 22,
		ID_GROUP_21 = 23,
		ID_GROUP_22 = 24,
		ID_GROUP_23 = 25,
		ID_GROUP_24 = 26,
		ID_GROUP_25 = 27,
		ID_GROUP_26 = 28,
		ID_GROUP_27 = 29,
		ID_GROUP_28 = 30,
		ID_GROUP_29 = 31,
		ID_GROUP_30 = 32,
		ID_GROUP_31 = 33,
		ID_GROUP_32 = 34,
		ID_GROUP_33 = 35,
		ID_GROUP_34 = 36,
		ID_GROUP_35 = 37,
		ID_GROUP_36 = 38,
		ID_GROUP_37 = 39,
		ID_GROUP_38 = 40,
		ID_GROUP_39 = 41,
		ID_GROUP_40 = 42,
		ID_GROUP_41 = 43,
		ID_GROUP_42 = 44,
		ID_GROUP_43 = 45,
		ID_GROUP_44 = 46,
		ID_GROUP_45 = 47,
		ID_GROUP_46 = 48,
		ID_GROUP_47 = 49,
		ID_GROUP_48 = 50,
		ID_GROUP_49 = 51,
		ID_GROUP_50 = 52,
		ID_GROUP_51 = 53,
		ID_GROUP_52 = 54,
		ID_GROUP_53 = 55,
		ID_GROUP_54 = 56,
		ID_GROUP_55 = 57,
		ID_GROUP_56 = 58,
		ID_GROUP_57 = 59,
		ID_GROUP_58 = 60,
		ID_GROUP_59 = 61,
		ID_GROUP_60 = 62,
		ID_GROUP_61 = 63,
		ID_GROUP_62 = 64,
		ID_GROUP_63 = 65,
		ID_GROUP_64 = 66,
		ID_GROUP_65 = 67,
		ID_GROUP_66 = 68,
		ID_GROUP_67 = 69,
		ID_GROUP_68 = 70,
		ID_GROUP_69 = 71,
		ID_GROUP_70 = 72,
		ID_GROUP_71 = 73,
		ID_GROUP_72 = 74,
		ID_GROUP_73 = 75,
		ID_GROUP_74 = 76,
		ID_GROUP_75 = 77,
		ID_GROUP_76 = 78,
		ID_GROUP_77 = 79,
		ID_GROUP_78 = 80,
		ID_GROUP_79 = 81,
		ID_GROUP_80 = 82,
		ID_GROUP_81 = 83,
		ID_GROUP_82 = 84,
		ID_GROUP_83 = 85,
		ID_GROUP_84 = 86,
		ID_GROUP_85 = 87,
		ID_GROUP_86 = 88,
		ID_GROUP_87 = 89,
		ID_GROUP_88 = 90,
		ID_GROUP_89 = 91,
		ID_GROUP_90 = 92,
		ID_GROUP_91 = 93,
		ID_GROUP_92 = 94,
		ID_GROUP_93 = 95,
		ID_GROUP_94 = 96,
		ID_GROUP_95 = 97,
		ID_GROUP_96 = 98,
		ID_GROUP_97 = 99,
		ID_GROUP_98 = 100,
		ID_GROUP_99 = 101,
		/// <summary>
		/// Takes the value one past ID_GROUP_99, which is 102, and SerializableTable rejects any
		/// row with fewer cells than this. A column added after group 99 raises it automatically.
		/// </summary>
		MAX_RECORD,
	};
	
	/// <summary>
	/// Parsed from cell 2. Nothing in this class ties it to how many of the 99 group slots carry
	/// data, and GetGroupCount does not use it.
	/// </summary>
	private int m_Amount;
	/// <summary>
	/// Has a fixed 99 slots, and slot i is filled from cell i + 3. This size must stay in step with
	/// the literal 99 in GetGroupbyIndex and GetGroupCount and with the ID_GROUP_ members.
	/// </summary>
	private int[] m_Group = new int[99];
	/// <summary>
	/// Parsed from cell 0 and kept apart from the dictionary key nkey; SerializableTable never
	/// compares the two.
	/// </summary>
	private int m_ID;

	public Tab_GroupPattern()
	{
	}
	/// <summary>
	/// Static, so LoadTable and the error messages can name the file without an instance.
	/// </summary>
	public static string GetInstanceFile() { return TAB_FILE_DATA; }
	public int Amount
	{
		get { return m_Amount; }

	}
	/// <summary>
	/// Returns the value in slot idx for idx 0 through 98, and -1 for any other index instead of
	/// throwing. Example: idx 0 gives the value parsed from cell 3, idx 98 the value from cell 101,
	/// and idx 99 or -5 give -1.
	/// </summary>
	public int GetGroupbyIndex(int idx)
	{
		if(idx < 0 || idx >= (int)99)
			return (int)-1;
		return m_Group[idx];
	}
	/// <summary>
	/// Always 99, the array length, whatever Amount holds. A loop bounded by this value visits
	/// every slot, including slots whose cell parsed to 0.
	/// </summary>
	public int GetGroupCount()
	{
		return 99;
	}
	public int ID
	{
		get { return m_ID; }

	}

	/// <summary>
	/// Returns true or throws, and never returns false. The dictionary is passed on to the reader
	/// and is the one SerializableTable adds to, so it is filled in place rather than returned.
	/// </summary>
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if(TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab) == false)
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		return true;
	}


	/// <summary>
	/// Turns one row of cells into a Tab_GroupPattern and adds it under nkey. Each cell is cast
	/// with 'as string', so a non-string cell becomes null and Convert.ToInt32 turns null into 0. A
	/// string that is not an integer throws FormatException, and one outside the Int32 range throws
	/// OverflowException.
	/// </summary>
	public static void SerializableTable (ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		// Only short rows fail here: a row of 101 cells throws, while rows of 102 or more pass and
		// any cells after 101 are ignored.
		if(valuesList.Count < (int)_ID.MAX_RECORD)
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		
		// A new object for each row, so each dictionary entry gets its own 99-slot array.
		Tab_GroupPattern _obj = new Tab_GroupPattern();

		// Each assignment names its own cell through the enum, so the order of these lines has no
		// effect on which value lands in which field.
		_obj.m_Amount = Convert.ToInt32(valuesList[(int)_ID.ID_AMOUNT] as string);
		_obj.m_Group[(int)0] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_1] as string);
		_obj.m_Group[(int)1] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_2] as string);
		_obj.m_Group[(int)2] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_3] as string);
		_obj.m_Group[(int)3] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_4] as string);
		_obj.m_Group[(int)4] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_5] as string);
		_obj.m_Group[(int)5] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_6] as string);
		_obj.m_Group[(int)6] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_7] as string);
		_obj.m_Group[(int)7] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_8] as string);
		_obj.m_Group[(int)8] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_9] as string);
		_obj.m_Group[(int)9] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_10] as string);
		_obj.m_Group[(int)10] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_11] as string);
		_obj.m_Group[(int)11] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_12] as string);
		_obj.m_Group[(int)12] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_13] as string);
		_obj.m_Group[(int)13] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_14] as string);
		_obj.m_Group[(int)14] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_15] as string);
		_obj.m_Group[(int)15] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_16] as string);
		_obj.m_Group[(int)16] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_17] as string);
		_obj.m_Group[(int)17] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_18] as string);
		_obj.m_Group[(int)18] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_19] as string);
		_obj.m_Group[(int)19] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_20] as string);
		_obj.m_Group[(int)20] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_21] as string);
		_obj.m_Group[(int)21] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_22] as string);
		_obj.m_Group[(int)22] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_23] as string);
		_obj.m_Group[(int)23] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_24] as string);
		_obj.m_Group[(int)24] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_25] as string);
		_obj.m_Group[(int)25] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_26] as string);
		_obj.m_Group[(int)26] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_27] as string);
		_obj.m_Group[(int)27] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_28] as string);
		_obj.m_Group[(int)28] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_29] as string);
		_obj.m_Group[(int)29] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_30] as string);
		_obj.m_Group[(int)30] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_31] as string);
		_obj.m_Group[(int)31] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_32] as string);
		_obj.m_Group[(int)32] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_33] as string);
		_obj.m_Group[(int)33] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_34] as string);
		_obj.m_Group[(int)34] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_35] as string);
		_obj.m_Group[(int)35] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_36] as string);
		_obj.m_Group[(int)36] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_37] as string);
		_obj.m_Group[(int)37] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_38] as string);
		_obj.m_Group[(int)38] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_39] as string);
		_obj.m_Group[(int)39] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_40] as string);
		_obj.m_Group[(int)40] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_41] as string);
		_obj.m_Group[(int)41] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_42] as string);
		_obj.m_Group[(int)42] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_43] as string);
		_obj.m_Group[(int)43] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_44] as string);
		_obj.m_Group[(int)44] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_45] as string);
		_obj.m_Group[(int)45] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_46] as string);
		_obj.m_Group[(int)46] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_47] as string);
		_obj.m_Group[(int)47] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_48] as string);
		_obj.m_Group[(int)48] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_49] as string);
		_obj.m_Group[(int)49] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_50] as string);
		_obj.m_Group[(int)50] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_51] as string);
		_obj.m_Group[(int)51] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_52] as string);
		_obj.m_Group[(int)52] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_53] as string);
		_obj.m_Group[(int)53] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_54] as string);
		_obj.m_Group[(int)54] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_55] as string);
		_obj.m_Group[(int)55] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_56] as string);
		_obj.m_Group[(int)56] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_57] as string);
		_obj.m_Group[(int)57] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_58] as string);
		_obj.m_Group[(int)58] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_59] as string);
		_obj.m_Group[(int)59] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_60] as string);
		_obj.m_Group[(int)60] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_61] as string);
		_obj.m_Group[(int)61] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_62] as string);
		_obj.m_Group[(int)62] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_63] as string);
		_obj.m_Group[(int)63] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_64] as string);
		_obj.m_Group[(int)64] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_65] as string);
		_obj.m_Group[(int)65] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_66] as string);
		_obj.m_Group[(int)66] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_67] as string);
		_obj.m_Group[(int)67] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_68] as string);
		_obj.m_Group[(int)68] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_69] as string);
		_obj.m_Group[(int)69] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_70] as string);
		_obj.m_Group[(int)70] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_71] as string);
		_obj.m_Group[(int)71] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_72] as string);
		_obj.m_Group[(int)72] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_73] as string);
		_obj.m_Group[(int)73] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_74] as string);
		_obj.m_Group[(int)74] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_75] as string);
		_obj.m_Group[(int)75] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_76] as string);
		_obj.m_Group[(int)76] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_77] as string);
		_obj.m_Group[(int)77] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_78] as string);
		_obj.m_Group[(int)78] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_79] as string);
		_obj.m_Group[(int)79] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_80] as string);
		_obj.m_Group[(int)80] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_81] as string);
		_obj.m_Group[(int)81] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_82] as string);
		_obj.m_Group[(int)82] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_83] as string);
		_obj.m_Group[(int)83] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_84] as string);
		_obj.m_Group[(int)84] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_85] as string);
		_obj.m_Group[(int)85] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_86] as string);
		_obj.m_Group[(int)86] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_87] as string);
		_obj.m_Group[(int)87] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_88] as string);
		_obj.m_Group[(int)88] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_89] as string);
		_obj.m_Group[(int)89] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_90] as string);
		_obj.m_Group[(int)90] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_91] as string);
		_obj.m_Group[(int)91] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_92] as string);
		_obj.m_Group[(int)92] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_93] as string);
		_obj.m_Group[(int)93] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_94] as string);
		_obj.m_Group[(int)94] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_95] as string);
		_obj.m_Group[(int)95] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_96] as string);
		_obj.m_Group[(int)96] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_97] as string);
		_obj.m_Group[(int)97] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_98] as string);
		_obj.m_Group[(int)98] = Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_99] as string);
		// The ID is read last but still comes from cell 0; it plays no part in choosing the
		// dictionary key.
		_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);

		// A repeated key is only logged here; the Add below then throws ArgumentException, and the
		// entry already stored under that key stays in place.
		if (_object.ContainsKey(nkey))
		{
			Debug.Log(nkey.ToString());
		}
		// The object is stored as object, so readers must cast it back to Tab_GroupPattern.
		_object.Add(nkey, _obj);
	}



};
}
