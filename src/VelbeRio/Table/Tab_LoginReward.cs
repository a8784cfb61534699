/*
 * Turns each row of the login reward table into a Tab_LoginReward holding an ID, a gift ID and a
 * required rank value. TableManager.ReaderPList calls SerializableTable for each row, and
 * SerializableTable adds the result to the dictionary it receives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace VelbeRio.Table
{
	[SerializableAttribute]
	public class Tab_LoginReward
	{
		private const string TAB_FILE_DATA = "Table/public/gift/LoginReward.txt";


		public Tab_LoginReward()
		{

		}


		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}


		public int AdditionRewardNeedVipRank
		{
			get
			{
				return m_AdditionRewardNeedVipRank;
			}
		}


		public int GiftID
		{
			get
			{
				return m_GiftID;
			}
		}


		public int ID
		{
			get
			{
				return m_ID;
			}
		}



		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if( !TableManager.ReaderPList( 
					 GetInstanceFile(),
			         new SerializableTable( SerializableTable ),
			         _tab ) )
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		/// <summary>
		/// Rows need at least 4 cells, and integer cells that are not strings parse as 0. A key
		/// that is already present is logged before Add throws.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			if( ( int )_ID.MAX_RECORD > valuesList.Count )
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
						 GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}
			
			
			Tab_LoginReward pTable = new Tab_LoginReward();
						
			pTable.m_AdditionRewardNeedVipRank =  Convert.ToInt32(valuesList[(int)_ID.ID_ADDITIONREWARDNEEDVIPRANK] as string );
			pTable.m_GiftID =  Convert.ToInt32(valuesList[(int)_ID.ID_GIFT_ID] as string );
			pTable.m_ID =  Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string );
			
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log(nkey.ToString());
			}
			
			_object.Add( nkey, pTable );
		}
		
		
		/// <summary>
		/// ID_GIFT_ID is pinned to 2, so column 1 is not read; ID_ADDITIONREWARDNEEDVIPRANK is 3,
		/// making MAX_RECORD 4.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_GIFT_ID = 2,
			ID_ADDITIONREWARDNEEDVIPRANK,
			MAX_RECORD
		}
		
		private int m_AdditionRewardNeedVipRank;
		private int m_GiftID;
		private int m_ID;
	}
}
