/*
 * Holds one NPC hero row: name and icon IDs, a battle SP value, six passive skill IDs, a drop
 * stage and an army ID, all stored as integers. LoadTable reads the table through
 * TableManager.ReaderPList, with SerializableTable as the row converter. Each converted row lands
 * in the caller's dictionary under nkey.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_NPCHero
	{
		/// <summary>
		/// Columns 0 and 2 to 12 are read, so a row needs at least 13 cells.
		/// </summary>
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_ID = 0,	//ID 
			ID_NAME = 2,	//name 
			ID_ICON = 3,	//icon 
			ID_HEROSP = 4,	//战斗SP 
			ID_PASSIVESKILL_1 = 5,	//被动天赋1 
			ID_PASSIVESKILL_2 = 6,	//被动天赋2 
			ID_PASSIVESKILL_3 = 7,	//被动天赋3 
			ID_PASSIVESKILL_4 = 8,	//被动天赋4 
			ID_PASSIVESKILL_5 = 9,	//被动天赋5 
			ID_PASSIVESKILL_6 = 10,	//被动天赋6 
			ID_HERODROP = 11,	//掉落关卡 
			ID_HEROARMY = 12,	//对应军团 
			MAX_RECORD =13
		}; 

		private const string TAB_FILE_DATA = "Table/public/map/NPCHero.txt"; 

		private int m_HeroArmy = 0; 
		private int m_HeroDrop = 0; 
		private int m_HeroSP = 0; 
		private int m_ID = 0; 
		private int m_Icon = 0; 
		private int m_Name = 0; 
		/// <summary>
		/// Slot i comes from column 5+i, giving six slots for PASSIVESKILL_1 to PASSIVESKILL_6.
		/// </summary>
		private int[] m_PassiveSkill = new int[6] ;
		public Tab_NPCHero()
		{
		}

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public int HeroArmy
		{
			get { return m_HeroArmy; }
		}
		public int HeroDrop
		{
			get { return m_HeroDrop; }
		}
		public int HeroSP
		{
			get { return m_HeroSP; }
		}
		public int ID
		{
			get { return m_ID; }
		}
		public int Icon
		{
			get { return m_Icon; }
		}
		public int Name
		{
			get { return m_Name; }
		}
		public int GetPassiveSkillbyIndex(int idx)
		{
			 // Example: GetPassiveSkillbyIndex(0) returns column 5 and index 6 returns -1; a
			 // stored -1 looks the same as a bad index.
			 if (idx >= 0 && idx < 6)
			{
				return m_PassiveSkill[idx];
			}
			return -1;
		}
		public int GetPassiveSkillCount()
		{
			return 6;
		}

		public static bool LoadTable (Dictionary<int, object> _tab)
		{
			if (!TableManager.ReaderPList(GetInstanceFile() , new SerializableTable(SerializableTable), _tab)) {
				throw TableException.ErrorReader ("Load File{0} Fail!!!" , GetInstanceFile()) ;
			}
			return true ;
		}
		
		//转换成对应的DataStruct 
		public static void SerializableTable (ArrayList valuesList, int nkey , Dictionary<int, object> _object)
		{
			// Rows with fewer than 13 cells throw; longer ones pass.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_NPCHero insData = new Tab_NPCHero();
			// A non-string cell becomes 0, and non-numeric text throws FormatException.
			insData.m_HeroArmy = System.Convert.ToInt32(valuesList[(int)_ID.ID_HEROARMY] as string);
			insData.m_HeroDrop = System.Convert.ToInt32(valuesList[(int)_ID.ID_HERODROP] as string);
			insData.m_HeroSP = System.Convert.ToInt32(valuesList[(int)_ID.ID_HEROSP] as string);
			insData.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			insData.m_Icon = System.Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
			insData.m_Name = System.Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);
			insData.m_PassiveSkill[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_PASSIVESKILL_1] as string);
			insData.m_PassiveSkill[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_PASSIVESKILL_2] as string);
			insData.m_PassiveSkill[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_PASSIVESKILL_3] as string);
			insData.m_PassiveSkill[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_PASSIVESKILL_4] as string);
			insData.m_PassiveSkill[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_PASSIVESKILL_5] as string);
			insData.m_PassiveSkill[5] = System.Convert.ToInt32(valuesList[(int)_ID.ID_PASSIVESKILL_6] as string);
			// A duplicate key is logged, then Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			// Stored under the caller's nkey, which can differ from m_ID.
			_object.Add(nkey , insData);

		}	
	}
}
