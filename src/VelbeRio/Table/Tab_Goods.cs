/*
 * Loads shop-goods rows into the caller's dictionary, one Tab_Goods per row, with all nine fields
 * parsed as integers. LoadTable passes SerializableTable to TableManager.ReaderPList, which calls
 * it with each row's columns and key. The values are then available only through getter-only
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using VelbeRio.Table;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_Goods
	{ 
		public Tab_Goods(){}
		public static string GetInstanceFile() { return TAB_FILE_DATA; }
		/// <summary>
		/// The columns run from 2 to 9 in the order type, goods ID, number, name, explain, icon,
		/// cost, and needed power. Column 1 is skipped, and MAX_RECORD works out to 10.
		/// </summary>
		private enum _ID
		{ 
			INVLAID_INDEX = -1,
			ID_ID = (int)0,
			ID_GOODSTYPE = (int)2,
			ID_GOODSID = (int)3,
			ID_GOODSNUMBER = (int)4,
			ID_NAME = (int)5,
			ID_EXPLAIN = (int)6,
			ID_ICON = (int)7,
			ID_COSTPOINTS = (int)8,
			ID_NEEDFORCEPOWER = (int)9,
			MAX_RECORD,
		} 
		private const string TAB_FILE_DATA = "Table/public/force_shop/Goods.txt";
		private int m_CostPoints;
		/// <summary>
		/// Like Name, this field holds an integer read from its column, not text.
		/// </summary>
		private int m_Explain;
		private int m_GoodsID;
		private int m_GoodsNumber;
		private int m_GoodsType;
		private int m_ID;
		private int m_Icon;
		private int m_Name;
		private int m_NeedForcePower;
		public int CostPoints
		{
			get{ return m_CostPoints; }
		}
		public int Explain
		{
			get{ return m_Explain; }
		}
		public int GoodsID
		{
			get{ return m_GoodsID; }
		}
		public int GoodsNumber
		{
			get{ return m_GoodsNumber; }
		}
		public int GoodsType
		{
			get{ return m_GoodsType; }
		}
		public int ID
		{
			get{ return m_ID; }
		}
		public int Icon
		{
			get{ return m_Icon; }
		}
		public int Name
		{
			get{ return m_Name; }
		}
		public int NeedForcePower
		{
			get{ return m_NeedForcePower; }
		}
		public static  bool LoadTable( Dictionary<int,object> _tab ) 
		{
			if( !TableManager.ReaderPList( GetInstanceFile(), SerializableTable, _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
			}
			return true;
		}
		public static void SerializableTable( ArrayList valuesList ,int nkey, Dictionary< int,object> _object) 
		{
			// A row with fewer than 10 columns throws before anything is parsed. Extra columns are
			// ignored.
			if( (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(),_ID.MAX_RECORD, valuesList.Count );
			}
			Tab_Goods data = new Tab_Goods();
			// Every field goes through Convert.ToInt32, so a non-string cell becomes 0, and text
			// that is not a number throws a FormatException.
			data.m_CostPoints = Convert.ToInt32(valuesList[(int)_ID.ID_COSTPOINTS] as string);
			data.m_Explain = Convert.ToInt32(valuesList[(int)_ID.ID_EXPLAIN] as string);
			data.m_GoodsID = Convert.ToInt32(valuesList[(int)_ID.ID_GOODSID] as string);
			data.m_GoodsNumber = Convert.ToInt32(valuesList[(int)_ID.ID_GOODSNUMBER] as string);
			data.m_GoodsType = Convert.ToInt32(valuesList[(int)_ID.ID_GOODSTYPE] as string);
			data.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			data.m_Icon = Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
			data.m_Name = Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);
			data.m_NeedForcePower = Convert.ToInt32(valuesList[(int)_ID.ID_NEEDFORCEPOWER] as string);
			// A duplicate key is logged, and then Dictionary.Add throws, so the load stops at that
			// row.
			if (_object.ContainsKey(nkey)) { UnityEngine.Debug.Log(nkey.ToString());};
			_object.Add(nkey, data);
		}
	}
}
