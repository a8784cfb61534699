/*
 * Holds one row of the equipment refine-price table as four read-only integers. LoadTable passes
 * the file path, SerializableTable and the caller's dictionary to TableManager.ReaderPList.
 * SerializableTable turns one row of strings into an instance and stores it under the given key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_RefinePrice
	{
		private const string TAB_FILE_DATA = "Table/public/equipment/RefinePrice.txt";

		/// <summary>
		/// Column positions in a row, with column 1 not read. The parser uses matching literal
		/// indices rather than these members, so moving a column means changing both.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_NEEDCOIN = 2,
			ID_NEEDMETAL = 3,
			ID_NEEDTIME = 4,
			MAX_RECORD = 5
		}

		private int m_ID;
		private int m_NeedCoin;
		private int m_NeedMetal;
		private int m_NeedTime;

		public static string GetInstanceFile()
		{
			return Tab_RefinePrice.TAB_FILE_DATA;
		}

		
		public int ID
		{
			get
			{
				return this.m_ID;
			}
		}

		public int NeedCoin
		{
			get
			{
				return this.m_NeedCoin;
			}
		}

		public int NeedMetal
		{
			get
			{
				return this.m_NeedMetal;
			}
		}

		public int NeedTime
		{
			get
			{
				return this.m_NeedTime;
			}
		}

		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if (!TableManager.ReaderPList(Tab_RefinePrice.GetInstanceFile(), new SerializableTable(Tab_RefinePrice.SerializableTable), _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", new object[]
				{
					Tab_RefinePrice.GetInstanceFile()
				});
			}
			return true;
		}


		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			// Short rows throw. Rows with more than five values pass, and their extra columns are
			// ignored.
			if (5 > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", new object[]
				{
					Tab_RefinePrice.GetInstanceFile(), 
					Tab_RefinePrice._ID.MAX_RECORD, 
					valuesList.Count
				});
			}
			Tab_RefinePrice tab_RefinePrice = new Tab_RefinePrice();
			// An entry that is not a string becomes null and converts to 0. Non-numeric text
			// throws FormatException.
			tab_RefinePrice.m_ID = Convert.ToInt32(valuesList[0] as string);
			tab_RefinePrice.m_NeedCoin = Convert.ToInt32(valuesList[2] as string);
			tab_RefinePrice.m_NeedMetal = Convert.ToInt32(valuesList[3] as string);
			tab_RefinePrice.m_NeedTime = Convert.ToInt32(valuesList[4] as string);
			// A repeated key is logged, then Add throws ArgumentException, so a duplicate still
			// stops this method.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey);
			}
			_object.Add(nkey, tab_RefinePrice);
		}

	}
}
