/*
 * Turns rows of the drop setting file into Tab_DropSetting records held in an integer-keyed
 * dictionary. LoadTable passes the file path, a SerializableTable delegate wrapping the static
 * method of that name, and the caller's dictionary to TableManager.ReaderPList. SerializableTable
 * checks the row length, parses the three coefficients, the ID and the hundred nodes into a fresh
 * instance, and adds it under nkey only after every field has parsed. All fields are private and
 * written only inside SerializableTable, so once a record is built, the properties and index
 * getters can only read it.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace VelbeRio.Table
{
	/// <summary>
	/// One drop setting. It holds three float coefficients and exactly one hundred integer nodes,
	/// all read from one row.
	/// </summary>
	[Serializable]
	public class Tab_DropSetting
	{
		/// <summary>
		/// The fields are declared in alphabetical order, but the columns follow the enum: P is
		/// column 2, IS is column 3 and RS is column 4. Matching a field to a column by its
		/// position here would give the wrong column.
		/// </summary>
		private float m_CoefficientIS;
		private float m_CoefficientP;
		private float m_CoefficientRS;
		private int m_ID;
		/// <summary>
		/// The length of 100 is repeated in GetNodeCount, in the bound in GetNodebyIndex, in the
		/// hundred assignments, and in the enum. All of these must stay in step.
		/// </summary>
		private int[] m_Node = new int[100];

		/// <summary>
		/// The same path is passed to TableManager.ReaderPList and is also quoted in both error
		/// messages. Changing it therefore changes what is read and what the errors report.
		/// </summary>
		private const string TAB_FILE_DATA = "Table/public/drop/DropSetting.txt";

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		/// <summary>
		/// None of the three coefficient properties has a setter, so their values are fixed once
		/// SerializableTable has filled the instance.
		/// </summary>
		public float CoefficientIS
		{
			get
			{
				return m_CoefficientIS;
			}
		}
		public float CoefficientP
		{
			get
			{
				return m_CoefficientP;
			}
		}
		public float CoefficientRS
		{
			get
			{
				return m_CoefficientRS;
			}
		}
		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		/// <summary>
		/// An index outside 0 to 99 returns -1 rather than throwing, so -1 also has to be avoided
		/// as a real node value if callers test for it.
		/// </summary>
		public int GetNodebyIndex(int idx)
		{
			// For example, idx 99 returns m_Node[99], while idx 100 or idx -1 fails the test and
			// returns -1 without touching the array.
			if(idx>=0 && idx<100)
				return m_Node[idx];
			else
				return -1;
		}
		/// <summary>
		/// This returns the literal 100, not m_Node.Length, so a loop from 0 to GetNodeCount() - 1
		/// covers only the range that GetNodebyIndex accepts.
		/// </summary>
		public int GetNodeCount()
		{
			return 100;
		}

		/// <summary>
		/// LoadTable never returns false. A false result from ReaderPList becomes a TableException,
		/// so a caller sees either true or an exception.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			// The delegate wraps the static SerializableTable method, and _tab is handed on
			// unchanged, so it is the dictionary that arrives as _object.
			if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			return true;
		}

		/// <summary>
		/// Rows must have at least 105 fields: the ID, one unused column, three coefficients and
		/// one hundred nodes. A shorter row throws before any field is parsed.
		/// </summary>
		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// The test is only a lower bound. MAX_RECORD is 105, so a row of 104 fields throws,
			// while a row of 110 fields passes and its fields from column 105 on are never read.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			// The instance exists only in this local until the final Add. If any conversion below
			// throws, it is dropped, and the dictionary never receives a half-filled record.
			Tab_DropSetting _instance_tmp = new Tab_DropSetting();
			// The three coefficients are parsed with the invariant culture, so the file's decimal
			// point reads the same on every locale.
			_instance_tmp.m_CoefficientIS = System.Convert.ToSingle(valuesList[(int)_ID.ID_COEFFICIENT_IS] as string, CultureInfo.InvariantCulture);
			// Because of the as string cast, a cell that is null or not a string reaches ToSingle
			// as null and becomes 0.0f, the same as for the integer fields.
			_instance_tmp.m_CoefficientP = System.Convert.ToSingle(valuesList[(int)_ID.ID_COEFFICIENT_P] as string, CultureInfo.InvariantCulture);
			// RS is read last of the coefficients, from column 4, which sits just before the first
			// node column.
			_instance_tmp.m_CoefficientRS = System.Convert.ToSingle(valuesList[(int)_ID.ID_COEFFICIENT_RS] as string, CultureInfo.InvariantCulture);
			// A null ID cell converts to 0, and non-numeric text throws FormatException. The
			// stored ID comes from the row, while the dictionary key is nkey.
			_instance_tmp.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			// Array index i is read from column i + 5. For example, m_Node[0] comes from column 5
			// and m_Node[99] from column 104, the last column checked by MAX_RECORD.
			_instance_tmp.m_Node[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_1] as string);
			// Every node cell must hold an integer. An empty cell gives 0 only if the reader
			// passes null, and any non-numeric text aborts the whole row.
			_instance_tmp.m_Node[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_2] as string);
			// Each assignment pairs array index k-1 with ID_NODE_k. Here m_Node[2] takes
			// ID_NODE_3, which is column 7.
			_instance_tmp.m_Node[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_3] as string);
			_instance_tmp.m_Node[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_4] as string);
			_instance_tmp.m_Node[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_5] as string);
			_instance_tmp.m_Node[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_6] as string);
			_instance_tmp.m_Node[6] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_7] as string);
			_instance_tmp.m_Node[7] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_8] as string);
			_instance_tmp.m_Node[8] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_9] as string);
			_instance_tmp.m_Node[9] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_10] as string);
			_instance_tmp.m_Node[10] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_11] as string);
			_instance_tmp.m_Node[11] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_12] as string);
			_instance_tmp.m_Node[12] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_13] as string);
			_instance_tmp.m_Node[13] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_14] as string);
			_instance_tmp.m_Node[14] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_15] as string);
			_instance_tmp.m_Node[15] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_16] as string);
			_instance_tmp.m_Node[16] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_17] as string);
			_instance_tmp.m_Node[17] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_18] as string);
			_instance_tmp.m_Node[18] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_19] as string);
			_instance_tmp.m_Node[19] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_20] as string);
			_instance_tmp.m_Node[20] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_21] as string);
			_instance_tmp.m_Node[21] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_22] as string);
			_instance_tmp.m_Node[22] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_23] as string);
			_instance_tmp.m_Node[23] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_24] as string);
			_instance_tmp.m_Node[24] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_25] as string);
			_instance_tmp.m_Node[25] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_26] as string);
			_instance_tmp.m_Node[26] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_27] as string);
			_instance_tmp.m_Node[27] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_28] as string);
			_instance_tmp.m_Node[28] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_29] as string);
			_instance_tmp.m_Node[29] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_30] as string);
			_instance_tmp.m_Node[30] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_31] as string);
			_instance_tmp.m_Node[31] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_32] as string);
			_instance_tmp.m_Node[32] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_33] as string);
			_instance_tmp.m_Node[33] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_34] as string);
			_instance_tmp.m_Node[34] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_35] as string);
			_instance_tmp.m_Node[35] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_36] as string);
			_instance_tmp.m_Node[36] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_37] as string);
			_instance_tmp.m_Node[37] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_38] as string);
			_instance_tmp.m_Node[38] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_39] as string);
			_instance_tmp.m_Node[39] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_40] as string);
			_instance_tmp.m_Node[40] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_41] as string);
			_instance_tmp.m_Node[41] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_42] as string);
			_instance_tmp.m_Node[42] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_43] as string);
			_instance_tmp.m_Node[43] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_44] as string);
			_instance_tmp.m_Node[44] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_45] as string);
			_instance_tmp.m_Node[45] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_46] as string);
			_instance_tmp.m_Node[46] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_47] as string);
			_instance_tmp.m_Node[47] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_48] as string);
			_instance_tmp.m_Node[48] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_49] as string);
			_instance_tmp.m_Node[49] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_50] as string);
			// This is the midpoint of the block: m_Node[50] takes ID_NODE_51, which is column 55,
			// still following column = index + 5.
			_instance_tmp.m_Node[50] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_51] as string);
			_instance_tmp.m_Node[51] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_52] as string);
			_instance_tmp.m_Node[52] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_53] as string);
			_instance_tmp.m_Node[53] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_54] as string);
			_instance_tmp.m_Node[54] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_55] as string);
			_instance_tmp.m_Node[55] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_56] as string);
			_instance_tmp.m_Node[56] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_57] as string);
			_instance_tmp.m_Node[57] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_58] as string);
			_instance_tmp.m_Node[58] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_59] as string);
			_instance_tmp.m_Node[59] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_60] as string);
			_instance_tmp.m_Node[60] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_61] as string);
			_instance_tmp.m_Node[61] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_62] as string);
			_instance_tmp.m_Node[62] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_63] as string);
			_instance_tmp.m_Node[63] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_64] as string);
			_instance_tmp.m_Node[64] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_65] as string);
			_instance_tmp.m_Node[65] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_66] as string);
			_instance_tmp.m_Node[66] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_67] as string);
			_instance_tmp.m_Node[67] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_68] as string);
			_instance_tmp.m_Node[68] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_69] as string);
			_instance_tmp.m_Node[69] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_70] as string);
			_instance_tmp.m_Node[70] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_71] as string);
			_instance_tmp.m_Node[71] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_72] as string);
			_instance_tmp.m_Node[72] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_73] as string);
			_instance_tmp.m_Node[73] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_74] as string);
			_instance_tmp.m_Node[74] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_75] as string);
			_instance_tmp.m_Node[75] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_76] as string);
			_instance_tmp.m_Node[76] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_77] as string);
			_instance_tmp.m_Node[77] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_78] as string);
			_instance_tmp.m_Node[78] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_79] as string);
			_instance_tmp.m_Node[79] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_80] as string);
			_instance_tmp.m_Node[80] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_81] as string);
			_instance_tmp.m_Node[81] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_82] as string);
			_instance_tmp.m_Node[82] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_83] as string);
			_instance_tmp.m_Node[83] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_84] as string);
			_instance_tmp.m_Node[84] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_85] as string);
			_instance_tmp.m_Node[85] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_86] as string);
			_instance_tmp.m_Node[86] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_87] as string);
			_instance_tmp.m_Node[87] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_88] as string);
			_instance_tmp.m_Node[88] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_89] as string);
			_instance_tmp.m_Node[89] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_90] as string);
			_instance_tmp.m_Node[90] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_91] as string);
			_instance_tmp.m_Node[91] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_92] as string);
			_instance_tmp.m_Node[92] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_93] as string);
			_instance_tmp.m_Node[93] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_94] as string);
			_instance_tmp.m_Node[94] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_95] as string);
			_instance_tmp.m_Node[95] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_96] as string);
			_instance_tmp.m_Node[96] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_97] as string);
			_instance_tmp.m_Node[97] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_98] as string);
			_instance_tmp.m_Node[98] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_99] as string);
			// This last assignment reads column 104, one below MAX_RECORD. Adding a node means
			// another assignment, another enum member, a larger MAX_RECORD and new bounds in
			// m_Node, GetNodebyIndex and GetNodeCount.
			_instance_tmp.m_Node[99] = System.Convert.ToInt32(valuesList[(int)_ID.ID_NODE_100] as string);

			// A duplicate key is logged, then Add throws ArgumentException, which stops the load
			// with the earlier record kept.
			if (_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());

			// Add runs only after all 104 parsed fields have been stored. A record therefore
			// enters the dictionary whole or not at all.
			_object.Add(nkey, _instance_tmp);
		}
		

		/// <summary>
		/// Column 1 is skipped, and the nodes run contiguously from column 5. Inserting a column
		/// means shifting every later value by one.
		/// </summary>
		private enum _ID : int
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// The ID sits at column 0, and column 1 is never named by the enum or read by
			/// SerializableTable.
			/// </summary>
			ID_ID = 0,
			/// <summary>
			/// The coefficient members follow column order (P, IS, RS), which differs from the
			/// alphabetical order of the fields and of the parsing statements.
			/// </summary>
			ID_COEFFICIENT_P = 2,
			ID_COEFFICIENT_IS = 3,
			ID_COEFFICIENT_RS = 4,
			/// <summary>
			/// From here on, every node member equals its number plus 4. For example, ID_NODE_50 is
			/// 54, and ID_NODE_100 is 104.
			/// </summary>
			ID_NODE_1 = 5,
			ID_NODE_2 = 6,
			ID_NODE_3 = 7,
			ID_NODE_4 = 8,
			ID_NODE_5 = 9,
			ID_NODE_6 = 10,
			ID_NODE_7 = 11,
			ID_NODE_8 = 12,
			ID_NODE_9 = 13,
			ID_NODE_10 = 14,
			ID_NODE_11 = 15,
			ID_NODE_12 = 16,
			ID_NODE_13 = 17,
			ID_NODE_14 = 18,
			ID_NODE_15 = 19,
			ID_NODE_16 = 20,
			ID_NODE_17 = 21,
			ID_NODE_18 = 22,
			ID_NODE_19 = 23,
			ID_NODE_20 = 24,
			ID_NODE_21 = 25,
			ID_NODE_22 = 26,
			ID_NODE_23 = 27,
			ID_NODE_24 = 28,
			ID_NODE_25 = 29,
			ID_NODE_26 = 30,
			ID_NODE_27 = 31,
			ID_NODE_28 = 32,
			ID_NODE_29 = 33,
			ID_NODE_30 = 34,
			ID_NODE_31 = 35,
			ID_NODE_32 = 36,
			ID_NODE_33 = 37,
			ID_NODE_34 = 38,
			ID_NODE_35 = 39,
			ID_NODE_36 = 40,
			ID_NODE_37 = 41,
			ID_NODE_38 = 42,
			ID_NODE_39 = 43,
			ID_NODE_40 = 44,
			ID_NODE_41 = 45,
			ID_NODE_42 = 46,
			ID_NODE_43 = 47,
			ID_NODE_44 = 48,
			ID_NODE_45 = 49,
			ID_NODE_46 = 50,
			ID_NODE_47 = 51,
			ID_NODE_48 = 52,
			ID_NODE_49 = 53,
			ID_NODE_50 = 54,
			ID_NODE_51 = 55,
			ID_NODE_52 = 56,
			ID_NODE_53 = 57,
			ID_NODE_54 = 58,
			ID_NODE_55 = 59,
			ID_NODE_56 = 60,
			ID_NODE_57 = 61,
			ID_NODE_58 = 62,
			ID_NODE_59 = 63,
			ID_NODE_60 = 64,
			ID_NODE_61 = 65,
			ID_NODE_62 = 66,
			ID_NODE_63 = 67,
			ID_NODE_64 = 68,
			ID_NODE_65 = 69,
			ID_NODE_66 = 70,
			ID_NODE_67 = 71,
			ID_NODE_68 = 72,
			ID_NODE_69 = 73,
			ID_NODE_70 = 74,
			ID_NODE_71 = 75,
			ID_NODE_72 = 76,
			ID_NODE_73 = 77,
			ID_NODE_74 = 78,
			ID_NODE_75 = 79,
			ID_NODE_76 = 80,
			ID_NODE_77 = 81,
			ID_NODE_78 = 82,
			ID_NODE_79 = 83,
			ID_NODE_80 = 84,
			ID_NODE_81 = 85,
			ID_NODE_82 = 86,
			ID_NODE_83 = 87,
			ID_NODE_84 = 88,
			ID_NODE_85 = 89,
			ID_NODE_86 = 90,
			ID_NODE_87 = 91,
			ID_NODE_88 = 92,
			ID_NODE_89 = 93,
			ID_NODE_90 = 94,
			ID_NODE_91 = 95,
			ID_NODE_92 = 96,
			ID_NODE_93 = 97,
			ID_NODE_94 = 98,
			ID_NODE_95 = 99,
			ID_NODE_96 = 100,
			ID_NODE_97 = 101,
			ID_NODE_98 = 102,
			ID_NODE_99 = 103,
			ID_NODE_100 = 104,
			/// <summary>
			/// MAX_RECORD counts the columns 0 to 104, which is 105. It is the only value the
			/// length check uses, so it must stay one above the highest column that is read.
			/// </summary>
			MAX_RECORD = 105,
		}
	}
}
