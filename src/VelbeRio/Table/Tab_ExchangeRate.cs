/*
 * Parses each exchange-rate data row into three integers: an ID from column 0 and MyCard and
 * Google values from columns 2 and 3. These are exposed through read-only properties. LoadTable
 * feeds SerializableTable and the target dictionary to TableManager.ReaderPList and throws on a
 * false result. SerializableTable rejects rows under four cells and adds each instance under the
 * key it receives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_ExchangeRate
	{
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0,
			ID_MYCARD	= 2,
			ID_GOOGLE	= 3,
			MAX_RECORD	= 4,
		}
		
		private const string					TAB_FILE_DATA	= "Table/public/iap/ExchangeRate.txt";
		public static string GetInstanceFile()
		{
			return Tab_ExchangeRate.TAB_FILE_DATA;
		}
		
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (false == TableManager.ReaderPList(
			    Tab_ExchangeRate.GetInstanceFile(),
			    Tab_ExchangeRate.SerializableTable,
			    _tab)) {
				throw TableException.ErrorReader(
			    	"Load File{0} Fail!!!",
			    	Tab_ExchangeRate.GetInstanceFile());	
			}	
			
			return true;
		}
		
		public static void SerializableTable(System.Collections.ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			if(valuesList.Count < (int)_ID.MAX_RECORD)
			{
				throw TableException.ErrorReader(
			    	"Load {0} error as CodeSize:{1} not Equal DataSize:{2}",
			    	Tab_ExchangeRate.GetInstanceFile(),
			    	Tab_ExchangeRate._ID.MAX_RECORD,
			    	valuesList.Count);
			}
			
			Tab_ExchangeRate kIntence = new Tab_ExchangeRate();
			
			// Assignment order does not matter, since each field reads its own fixed column. A
			// non-string cell converts to 0, and non-numeric text throws a FormatException.
			kIntence.m_Google = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOOGLE] as string);
			kIntence.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			kIntence.m_MyCard = System.Convert.ToInt32(valuesList[(int)_ID.ID_MYCARD] as string);
			


			// A duplicate key is logged, and then Dictionary.Add throws ArgumentException.
			if (_object.ContainsKey(nkey)) {
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, kIntence);
		}
		
		private int					m_Google	= 0;
		private int					m_ID	= 0;
		private int					m_MyCard	= 0;
		
		public Tab_ExchangeRate()
		{
		}
		
		public int Google
		{
			get
			{
				return m_Google;
			}
		}
		public int ID
		{
			get
			{
				return m_ID;
			}
		}
		public int MyCard
		{
			get
			{
				return m_MyCard;
			}
		}
	}
}
