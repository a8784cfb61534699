/*
 * Reads extra-enemy bonus rows into instances that hold integer ID, Rank, Name and Desc values and
 * a GiftID kept as raw text, all exposed read-only. LoadTable routes SerializableTable and the
 * target dictionary through TableManager.ReaderPList and throws if that fails. SerializableTable
 * checks for at least six cells, converts the cells and adds the instance under its key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_ExtraEnemyBonus
	{
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0,
			ID_RANK	= 2,
			ID_GIFTID	= 3,
			ID_NAME	= 4,
			ID_DESC	= 5,
			MAX_RECORD	= 6,
		}
		
		private const string					TAB_FILE_DATA	= "Table/public/extra_enemy/ExtraEnemyBonus.txt";
		public static string GetInstanceFile()
		{
			return Tab_ExtraEnemyBonus.TAB_FILE_DATA;
		}
		
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (false == TableManager.ReaderPList(
			    Tab_ExtraEnemyBonus.GetInstanceFile(),
			    Tab_ExtraEnemyBonus.SerializableTable,
			    _tab)) {
				throw TableException.ErrorReader(
			    	"Load File{0} Fail!!!",
			    	Tab_ExtraEnemyBonus.GetInstanceFile());	
			}	
			
			return true;
		}
		
		public static void SerializableTable(System.Collections.ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			if(valuesList.Count < (int)_ID.MAX_RECORD)
			{
				throw TableException.ErrorReader(
			    	"Load {0} error as CodeSize:{1} not Equal DataSize:{2}",
			    	Tab_ExtraEnemyBonus.GetInstanceFile(),
			    	Tab_ExtraEnemyBonus._ID.MAX_RECORD,
			    	valuesList.Count);
			}
			
			Tab_ExtraEnemyBonus kIntence = new Tab_ExtraEnemyBonus();
			
			// Name (column 4) and Desc (column 5) are parsed as integers, so non-numeric text in
			// either cell throws a FormatException.
			kIntence.m_Desc = System.Convert.ToInt32(valuesList[(int)_ID.ID_DESC] as string);
			// GiftID is not converted. The cell is kept as a string, or becomes null if the cell
			// is not a string.
			kIntence.m_GiftID = valuesList[(int)_ID.ID_GIFTID] as string;
			kIntence.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			kIntence.m_Name = System.Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);
			kIntence.m_Rank = System.Convert.ToInt32(valuesList[(int)_ID.ID_RANK] as string);
			


			// A duplicate key is logged before Dictionary.Add throws ArgumentException.
			if (_object.ContainsKey(nkey)) {
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, kIntence);
		}
		
		private int					m_Desc	= 0;
		private string					m_GiftID	= null;
		private int					m_ID	= 0;
		private int					m_Name	= 0;
		private int					m_Rank	= 0;
		
		public Tab_ExtraEnemyBonus()
		{
		}
		
		public int Desc
		{
			get
			{
				return m_Desc;
			}
		}
		public string GiftID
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
		public int Name
		{
			get
			{
				return m_Name;
			}
		}
		public int Rank
		{
			get
			{
				return m_Rank;
			}
		}
	}
}
