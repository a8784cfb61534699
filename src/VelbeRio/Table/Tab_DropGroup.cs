/*
 * Holds one row of DropGroup.txt: five integer/float pairs, three groups of integer, float,
 * integer and integer, an ID and an item group value. LoadTable passes SerializableTable to
 * TableManager.ReaderPList. SerializableTable parses a row of at least 25 values into a new
 * instance and adds it to the dictionary under nkey. Fixed-size arrays hold the repeated columns,
 * and the indexed getters return -1 for integers and 0 for floats when the index is out of range.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_DropGroup
	{
		/// <summary>
		/// The BaseNum, ExtraNum, Item and Pro arrays are parallel: index i of each comes from the
		/// same four-column group, which starts at column 12 + 4 * i.
		/// </summary>
		private int[] m_BaseNum = new int[3];
		private int[] m_ExtraNum = new int[3];
		private int m_ID;
		private int m_ItemGroup;
		private int[] m_Item = new int[3];
		/// <summary>
		/// m_Num and m_Res are also parallel, with five entries each. Entry i of m_Res is column 2
		/// + 2 * i, and the matching float is in the next column.
		/// </summary>
		private float[] m_Num = new float[5];
		private float[] m_Pro = new float[3];
		private int[] m_Res = new int[5];

		private const string TAB_FILE_DATA = "Table/public/drop/DropGroup.txt";

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		/// <summary>
		/// Like the other indexed getters, the range check repeats the array length, here 3, and
		/// any other index returns -1.
		/// </summary>
		public int GetBaseNumbyIndex(int idx)
		{
			if(idx>=0 && idx<3)
				return m_BaseNum[idx];
			else
				return -1;
		}
		public int GetBaseNumCount()
		{
			return 3;
		}
		public int GetExtraNumbyIndex(int idx)
		{
			if(idx>=0 && idx<3)
				return m_ExtraNum[idx];
			else
				return -1;
		}
		public int GetExtraNumCount()
		{
			return 3;
		}
		public int ID
		{
			get
			{
				return m_ID;
			}
		}
		public int ItemGroup
		{
			get
			{
				return m_ItemGroup;
			}
		}

		public int GetItembyIndex(int idx)
		{
			if(idx>=0 && idx<3)
				return m_Item[idx];
			else
				return -1;
		}
		public int GetItemCount()
		{
			return 3;
		}
		/// <summary>
		/// The float getters return 0.0f rather than -1 when out of range. For example,
		/// GetNumbyIndex(5) gives 0.
		/// </summary>
		public float GetNumbyIndex(int idx)
		{
			if(idx>=0 && idx<5)
				return m_Num[idx];
			else
				return 0.0f;
		}
		public int GetNumCount()
		{
			return 5;
		}
		public float GetProbyIndex(int idx)
		{
			if(idx>=0 && idx<3)
				return m_Pro[idx];
			else
				return 0.0f;
		}
		public int GetProCount()
		{
			return 3;
		}
		public int GetResbyIndex(int idx)
		{
			if(idx>=0 && idx<5)
				return m_Res[idx];
			else
				return -1;
		}
		public int GetResCount()
		{
			return 5;
		}

		/// <summary>
		/// This returns true or throws. A failed ReaderPList call raises a TableException that
		/// names the file.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Rows shorter than 25 values throw. Longer rows pass, and the extra cells are
			// ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			Tab_DropGroup _instance_tmp = new Tab_DropGroup();
			// Integer cells go through as string and then Convert.ToInt32, so a non-string cell
			// parses as 0, and an empty string throws FormatException.
			_instance_tmp.m_BaseNum[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_BASENUM_1] as string);
			_instance_tmp.m_BaseNum[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_BASENUM_2] as string);
			_instance_tmp.m_BaseNum[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_BASENUM_3] as string);
			_instance_tmp.m_ExtraNum[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EXTRANUM_1] as string);
			_instance_tmp.m_ExtraNum[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EXTRANUM_2] as string);
			_instance_tmp.m_ExtraNum[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_EXTRANUM_3] as string);
			_instance_tmp.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_instance_tmp.m_ItemGroup = System.Convert.ToInt32(valuesList[(int)_ID.ID_ITEMGROUP] as string);
			_instance_tmp.m_Item[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ITEM_1] as string);
			_instance_tmp.m_Item[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ITEM_2] as string);
			_instance_tmp.m_Item[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ITEM_3] as string);
			// ToSingle parses with the invariant culture, so the file's decimal point reads the same
			// on every locale.
			_instance_tmp.m_Num[0] = System.Convert.ToSingle(valuesList[(int)_ID.ID_NUM_1] as string, CultureInfo.InvariantCulture);
			_instance_tmp.m_Num[1] = System.Convert.ToSingle(valuesList[(int)_ID.ID_NUM_2] as string, CultureInfo.InvariantCulture);
			_instance_tmp.m_Num[2] = System.Convert.ToSingle(valuesList[(int)_ID.ID_NUM_3] as string, CultureInfo.InvariantCulture);
			_instance_tmp.m_Num[3] = System.Convert.ToSingle(valuesList[(int)_ID.ID_NUM_4] as string, CultureInfo.InvariantCulture);
			_instance_tmp.m_Num[4] = System.Convert.ToSingle(valuesList[(int)_ID.ID_NUM_5] as string, CultureInfo.InvariantCulture);
			_instance_tmp.m_Pro[0] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_1] as string, CultureInfo.InvariantCulture);
			_instance_tmp.m_Pro[1] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_2] as string, CultureInfo.InvariantCulture);
			_instance_tmp.m_Pro[2] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PRO_3] as string, CultureInfo.InvariantCulture);
			// Res entry i reads column 2 + 2 * i. For example, m_Res[3] comes from column 8, one
			// column before its matching m_Num[3] at column 9.
			_instance_tmp.m_Res[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RES_1] as string);
			_instance_tmp.m_Res[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RES_2] as string);
			_instance_tmp.m_Res[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RES_3] as string);
			_instance_tmp.m_Res[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RES_4] as string);
			_instance_tmp.m_Res[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_RES_5] as string);

			// A duplicate key is logged, and then Dictionary.Add throws ArgumentException for it.
			if (_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());

			_object.Add(nkey, _instance_tmp);
		}
		

		/// <summary>
		/// Column layout: 0 is the ID and 1 is skipped. Columns 2 to 11 alternate Res and Num.
		/// Columns 12 to 23 repeat Item, Pro, BaseNum and ExtraNum three times, and column 24 is
		/// ItemGroup.
		/// </summary>
		private enum _ID : int
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_RES_1 = 2,
			ID_NUM_1 = 3,
			ID_RES_2 = 4,
			ID_NUM_2 = 5,
			ID_RES_3 = 6,
			ID_NUM_3 = 7,
			ID_RES_4 = 8,
			ID_NUM_4 = 9,
			ID_RES_5 = 10,
			ID_NUM_5 = 11,
			ID_ITEM_1 = 12,
			ID_PRO_1 = 13,
			ID_BASENUM_1 = 14,
			ID_EXTRANUM_1 = 15,
			ID_ITEM_2 = 16,
			ID_PRO_2 = 17,
			ID_BASENUM_2 = 18,
			ID_EXTRANUM_2 = 19,
			ID_ITEM_3 = 20,
			ID_PRO_3 = 21,
			ID_BASENUM_3 = 22,
			ID_EXTRANUM_3 = 23,
			ID_ITEMGROUP = 24,
			MAX_RECORD = 25,
		}
	}
}
