/*
 * Loads extra-enemy list rows, each holding an ID, a GroupNum and ten group/power integer pairs,
 * and serves them read-only. LoadTable hands the file path, SerializableTable and the target
 * dictionary to TableManager.ReaderPList and throws a TableException if that returns false.
 * SerializableTable requires at least 23 cells, converts each numeric cell and adds the instance
 * under the key it receives. Callers read the ID and GroupNum properties, and read the ten-slot
 * arrays through index getters that return -1 when out of range.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_ExtraEnemyList
	{
		/// <summary>
		/// Groups and powers alternate after GroupNum. Pair k (1 to 10) uses column 2k+1 for the
		/// group and column 2k+2 for the power, so pair 3 reads columns 7 and 8. Column 1 is never
		/// read.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0,
			ID_GROUPNUM	= 2,
			ID_GROUP_1	= 3,
			ID_POWER_1	= 4,
			ID_GROUP_2	= 5,
			ID_POWER_2	= 6,
			ID_GROUP_3	= 7,
			ID_POWER_3	= 8,
			ID_GROUP_4	= 9,
			ID_POWER_4	= 10,
			ID_GROUP_5	= 11,
			ID_POWER_5	= 12,
			ID_GROUP_6	= 13,
			ID_POWER_6	= 14,
			ID_GROUP_7	= 15,
			ID_POWER_7	= 16,
			ID_GROUP_8	= 17,
			ID_POWER_8	= 18,
			ID_GROUP_9	= 19,
			ID_POWER_9	= 20,
			ID_GROUP_10	= 21,
			ID_POWER_10	= 22,
			MAX_RECORD	= 23,
		}
		
		private const string					TAB_FILE_DATA	= "Table/public/extra_enemy/ExtraEnemyList.txt";
		public static string GetInstanceFile()
		{
			return Tab_ExtraEnemyList.TAB_FILE_DATA;
		}
		
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (false == TableManager.ReaderPList(
			    Tab_ExtraEnemyList.GetInstanceFile(),
			    Tab_ExtraEnemyList.SerializableTable,
			    _tab)) {
				throw TableException.ErrorReader(
			    	"Load File{0} Fail!!!",
			    	Tab_ExtraEnemyList.GetInstanceFile());	
			}	
			
			return true;
		}
		
		public static void SerializableTable(System.Collections.ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Only rows shorter than 23 cells throw. Longer rows pass, and their extra cells are
			// ignored.
			if(valuesList.Count < (int)_ID.MAX_RECORD)
			{
				throw TableException.ErrorReader(
			    	"Load {0} error as CodeSize:{1} not Equal DataSize:{2}",
			    	Tab_ExtraEnemyList.GetInstanceFile(),
			    	Tab_ExtraEnemyList._ID.MAX_RECORD,
			    	valuesList.Count);
			}
			
			Tab_ExtraEnemyList kIntence = new Tab_ExtraEnemyList();
			
			// GroupNum is parsed separately from the ten slots and does not limit how many of them
			// are filled or can be read.
			kIntence.m_GroupNum = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUPNUM] as string);
			// All ten slots are filled. A non-string cell becomes 0, and non-numeric text throws a
			// FormatException.
			kIntence.m_Group[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_1] as string);
			kIntence.m_Group[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_2] as string);
			kIntence.m_Group[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_3] as string);
			kIntence.m_Group[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_4] as string);
			kIntence.m_Group[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_5] as string);
			kIntence.m_Group[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_6] as string);
			kIntence.m_Group[6] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_7] as string);
			kIntence.m_Group[7] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_8] as string);
			kIntence.m_Group[8] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_9] as string);
			kIntence.m_Group[9] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_10] as string);
			kIntence.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			kIntence.m_Power[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_1] as string);
			kIntence.m_Power[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_2] as string);
			kIntence.m_Power[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_3] as string);
			kIntence.m_Power[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_4] as string);
			kIntence.m_Power[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_5] as string);
			kIntence.m_Power[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_6] as string);
			kIntence.m_Power[6] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_7] as string);
			kIntence.m_Power[7] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_8] as string);
			kIntence.m_Power[8] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_9] as string);
			kIntence.m_Power[9] = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER_10] as string);
			


			// A repeated key is logged, and then Dictionary.Add throws ArgumentException.
			if (_object.ContainsKey(nkey)) {
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, kIntence);
		}
		
		private int					m_GroupNum	= 0;
		private int[]				m_Group	= new int[10];
		private int					m_ID	= 0;
		private int[]				m_Power	= new int[10];
		
		public Tab_ExtraEnemyList()
		{
		}
		
		public int GroupNum
		{
			get
			{
				return m_GroupNum;
			}
		}
		
		/// <summary>
		/// The bound is GetGroupCount (10), not GroupNum, so any index outside 0 to 9 returns -1.
		/// </summary>
		public int GetGroupbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetGroupCount())
			{
				return -1;
			}
			return m_Group[idx];
		}
		public int GetGroupCount()
		{
			return 10;
		}
		public int ID
		{
			get
			{
				return m_ID;
			}
		}
		
		/// <summary>
		/// This follows the same rule as GetGroupbyIndex: any index outside 0 to 9 gives -1. The
		/// group and power at one index come from the same column pair.
		/// </summary>
		public int GetPowerbyIndex(int idx)
		{
			if (idx < 0 || idx >= this.GetPowerCount())
			{
				return -1;
			}
			return m_Power[idx];
		}
		public int GetPowerCount()
		{
			return 10;
		}
	}
}
