/*
 * Holds one NPC force row: display IDs for name, explanation and icons, a player-use value, and
 * five army-group IDs. It also holds drop IDs and reward strings for victories and for
 * contribution. LoadTable passes the table path and SerializableTable to TableManager.ReaderPList,
 * which fills the caller's dictionary. SerializableTable parses one row and stores it under nkey.
 * The four reward resource and item fields stay as raw strings, so any further parsing falls to
 * whoever reads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_NPCForce
	{
		/// <summary>
		/// Columns 0 and 2 to 17 are used and column 1 is skipped, so a row needs 18 cells.
		/// </summary>
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_ID = 0,	//ID 
			ID_PLAYERCANUSE = 2,	//玩家能使用 
			ID_NAME = 3,	//name 
			ID_EXPLAIN = 4,	//说明 
			ID_ICON = 5,	//icon 
			ID_SELECTICON = 6,	//选中那个icon 
			ID_ACTIVEDROP = 7,	//战胜关卡掉落 
			ID_ACTIVERESOUCES = 8,	//战胜关卡奖励资源 
			ID_ACTIVEITEM = 9,	//战胜关卡奖励物品 
			ID_CONTRIBUTIONDROP = 10,	//贡献度掉落 
			ID_CONTRIBUTIONRESOUCES = 11,	//贡献度奖励资源 
			ID_CONTRIBUTIONITEM = 12,	//贡献度奖励物品 
			ID_ARMYGROUP_1 = 13,	//军团ID1 
			ID_ARMYGROUP_2 = 14,	//军团ID2 
			ID_ARMYGROUP_3 = 15,	//军团ID3 
			ID_ARMYGROUP_4 = 16,	//军团ID4 
			ID_ARMYGROUP_5 = 17,	//军团ID5 
			MAX_RECORD =18
		}; 

		private const string TAB_FILE_DATA = "Table/public/map/NPCForce.txt"; 

		/// <summary>
		/// Slot i comes from column 13+i, so slot 0 is ARMYGROUP_1 and slot 4 is ARMYGROUP_5.
		/// </summary>
		private int[] m_ArmyGroup = new int[5] ;
		private int m_ActiveDrop = 0; 
		/// <summary>
		/// These four string fields keep the cell text unparsed, and are null when the cell is not
		/// a string.
		/// </summary>
		private string m_ActiveItem= null; 
		private string m_ActiveResouces= null; 
		private int m_ContributionDrop = 0; 
		private string m_ContributionItem= null; 
		private string m_ContributionResouces= null; 
		private int m_Explain = 0; 
		private int m_ID = 0; 
		private int m_Icon = 0; 
		private int m_Name = 0; 
		private int m_PlayerCanUse = 0; 
		private int m_SelectIcon = 0; 
		public Tab_NPCForce()
		{
		}

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public int ActiveDrop
		{
			get { return m_ActiveDrop; }
		}
		public string ActiveItem
		{
			get { return m_ActiveItem; }
		}
		public string ActiveResouces
		{
			get { return m_ActiveResouces; }
		}
		public int GetArmyGroupbyIndex(int idx)
		{
			 // Example: GetArmyGroupbyIndex(3) returns column 16; any index outside 0 to 4 gives
			 // -1.
			 if (idx >= 0 && idx < 5)
			{
				return m_ArmyGroup[idx];
			}
			return -1;
		}
		public int GetArmyGroupCount()
		{
			return 5;
		}
		public int ContributionDrop
		{
			get { return m_ContributionDrop; }
		}
		public string ContributionItem
		{
			get { return m_ContributionItem; }
		}
		public string ContributionResouces
		{
			get { return m_ContributionResouces; }
		}
		public int Explain
		{
			get { return m_Explain; }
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
		public int PlayerCanUse
		{
			get { return m_PlayerCanUse; }
		}
		public int SelectIcon
		{
			get { return m_SelectIcon; }
		}

		public static bool LoadTable (Dictionary<int, object> _tab)
		{
			// A reader failure becomes an exception, so a normal return always means true.
			if (!TableManager.ReaderPList(GetInstanceFile() , new SerializableTable(SerializableTable), _tab)) {
				throw TableException.ErrorReader ("Load File{0} Fail!!!" , GetInstanceFile()) ;
			}
			return true ;
		}
		
		//转换成对应的DataStruct 
		public static void SerializableTable (ArrayList valuesList, int nkey , Dictionary<int, object> _object)
		{
			// Rows shorter than 18 cells throw; extra cells are ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_NPCForce insData = new Tab_NPCForce();
			// Integer fields use Convert.ToInt32, which turns a null (non-string) cell into 0 and
			// throws FormatException on non-numeric text.
			insData.m_ActiveDrop = System.Convert.ToInt32(valuesList[(int)_ID.ID_ACTIVEDROP] as string);
			insData.m_ActiveItem = (valuesList[(int)_ID.ID_ACTIVEITEM] as string);
			insData.m_ActiveResouces = (valuesList[(int)_ID.ID_ACTIVERESOUCES] as string);
			insData.m_ArmyGroup[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ARMYGROUP_1] as string);
			insData.m_ArmyGroup[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ARMYGROUP_2] as string);
			insData.m_ArmyGroup[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ARMYGROUP_3] as string);
			insData.m_ArmyGroup[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ARMYGROUP_4] as string);
			insData.m_ArmyGroup[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_ARMYGROUP_5] as string);
			insData.m_ContributionDrop = System.Convert.ToInt32(valuesList[(int)_ID.ID_CONTRIBUTIONDROP] as string);
			insData.m_ContributionItem = (valuesList[(int)_ID.ID_CONTRIBUTIONITEM] as string);
			insData.m_ContributionResouces = (valuesList[(int)_ID.ID_CONTRIBUTIONRESOUCES] as string);
			insData.m_Explain = System.Convert.ToInt32(valuesList[(int)_ID.ID_EXPLAIN] as string);
			insData.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			insData.m_Icon = System.Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
			insData.m_Name = System.Convert.ToInt32(valuesList[(int)_ID.ID_NAME] as string);
			insData.m_PlayerCanUse = System.Convert.ToInt32(valuesList[(int)_ID.ID_PLAYERCANUSE] as string);
			insData.m_SelectIcon = System.Convert.ToInt32(valuesList[(int)_ID.ID_SELECTICON] as string);
			// A duplicate key is logged, then Add throws ArgumentException and the new row is not
			// stored.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey , insData);

		}	
	}
}
