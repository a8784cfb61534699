/*
 * Describes one map template row: scene and mission-manager IDs, a core node, two drop IDs and
 * five force values. It also holds NPC army power bounds, reward and grade settings and a boss
 * string. LoadTable passes the table path and SerializableTable to TableManager.ReaderPList, which
 * fills the caller's dictionary. SerializableTable parses one row into an instance keyed by nkey.
 * After loading, values are only read through getters, and the arrays are reached by index with
 * fixed counts of two and five.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_MapTemplet
	{
		/// <summary>
		/// Cell positions within a row. Column 1 is skipped and the highest used is 21, so a row
		/// needs at least 22 cells.
		/// </summary>
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_ID = 0,	//编号 
			ID_MAPNAME = 2,	//地图ID 
			ID_MAPINFOID = 3,	//具体地图ID 
			ID_SLGSENCEID = 4,	//SLG场景ID 
			ID_BATTLESENCEID = 5,	//战斗场景ID 
			ID_MISSIONMANAGERID = 6,	//MissionManagerID 
			ID_CORENODE = 7,	//核心点ID 
			ID_DROPID_1 = 8,	//奖励ID1 
			ID_DROPID_2 = 9,	//奖励ID2 
			ID_FORCES_0 = 10,	//全局势力形式 
			ID_FORCES_1 = 11,	//1号势力盟军基础势力 
			ID_FORCES_2 = 12,	//2号势力选中敌军增加势力 
			ID_FORCES_3 = 13,	//3号势力BOSS波势力 
			ID_FORCES_4 = 14,	//4号势力玩法骚扰势力 
			ID_NPCARMYPOWERLOWER = 15,	//NPC大军战力下限 
			ID_NPCARMYPOWERLOWERTOP = 16,	//NPC大军战力上限 
			ID_FORCEREWARDPAR = 17,	//势力奖励系数 
			ID_FORCENODERATIO = 18,	//势力节点比例系数 
			ID_CONTRIBUTIONGRADE = 19,	//贡献度评分级别 
			ID_ACTIVITYGRADE = 20,	//火热度评分级别 
			ID_MAPBOSS = 21,	//展示boss 
			MAX_RECORD =22
		}; 

		private const string TAB_FILE_DATA = "Table/public/map/MapTemplet.txt"; 

		private int m_ActivityGrade = 0; 
		private int m_BattleSenceID = 0; 
		private int m_ContributionGrade = 0; 
		private int m_CoreNode = 0; 
		/// <summary>
		/// Slot 0 comes from column 8 and slot 1 from column 9.
		/// </summary>
		private int[] m_DropID = new int[2] ;
		private int m_ForceNodeRatio = 0; 
		private int m_ForceRewardPar = 0; 
		/// <summary>
		/// Slot i comes from column 10+i, so slot 0 holds the column labelled as the global force
		/// and slots 1 to 4 hold the numbered forces.
		/// </summary>
		private int[] m_Forces = new int[5] ;
		private int m_ID = 0; 
		/// <summary>
		/// The only text field; it keeps the raw cell text.
		/// </summary>
		private string m_MapBoss= null; 
		private int m_MapInfoID = 0; 
		private int m_MapName = 0; 
		private int m_MissionManagerID = 0; 
		private int m_NPCArmyPowerLower = 0; 
		private int m_NPCArmyPowerLowerTop = 0; 
		private int m_SLGSenceID = 0; 
		public Tab_MapTemplet()
		{
		}

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public int ActivityGrade
		{
			get { return m_ActivityGrade; }
		}
		public int BattleSenceID
		{
			get { return m_BattleSenceID; }
		}
		public int ContributionGrade
		{
			get { return m_ContributionGrade; }
		}
		public int CoreNode
		{
			get { return m_CoreNode; }
		}
		public int GetDropIDbyIndex(int idx)
		{
			 // Indices other than 0 and 1 return -1.
			 if (idx >= 0 && idx < 2)
			{
				return m_DropID[idx];
			}
			return -1;
		}
		public int GetDropIDCount()
		{
			return 2;
		}
		public int ForceNodeRatio
		{
			get { return m_ForceNodeRatio; }
		}
		public int ForceRewardPar
		{
			get { return m_ForceRewardPar; }
		}
		public int GetForcesbyIndex(int idx)
		{
			 // Example: GetForcesbyIndex(2) returns column 12, and GetForcesbyIndex(5) returns -1
			 // because valid indices are 0 to 4.
			 if (idx >= 0 && idx < 5)
			{
				return m_Forces[idx];
			}
			return -1;
		}
		public int GetForcesCount()
		{
			return 5;
		}
		public int ID
		{
			get { return m_ID; }
		}
		public string MapBoss
		{
			get { return m_MapBoss; }
		}
		public int MapInfoID
		{
			get { return m_MapInfoID; }
		}
		public int MapName
		{
			get { return m_MapName; }
		}
		public int MissionManagerID
		{
			get { return m_MissionManagerID; }
		}
		public int NPCArmyPowerLower
		{
			get { return m_NPCArmyPowerLower; }
		}
		public int NPCArmyPowerLowerTop
		{
			get { return m_NPCArmyPowerLowerTop; }
		}
		public int SLGSenceID
		{
			get { return m_SLGSenceID; }
		}

		public static bool LoadTable (Dictionary<int, object> _tab)
		{
			// Throws instead of returning false when the reader fails, so callers only ever see
			// true.
			if (!TableManager.ReaderPList(GetInstanceFile() , new SerializableTable(SerializableTable), _tab)) {
				throw TableException.ErrorReader ("Load File{0} Fail!!!" , GetInstanceFile()) ;
			}
			return true ;
		}
		
		//转换成对应的DataStruct 
		public static void SerializableTable (ArrayList valuesList, int nkey , Dictionary<int, object> _object)
		{
			// Rows shorter than 22 cells throw; longer rows pass and their extra cells are
			// ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_MapTemplet insData = new Tab_MapTemplet();
			// Fields are filled in alphabetical order, not column order; each reads its own fixed
			// column, so the order has no effect. A non-string cell yields 0, and non-numeric text
			// throws FormatException, which abandons the whole row.
			insData.m_ActivityGrade = System.Convert.ToInt32(valuesList[(int)_ID.ID_ACTIVITYGRADE] as string);
			insData.m_BattleSenceID = System.Convert.ToInt32(valuesList[(int)_ID.ID_BATTLESENCEID] as string);
			insData.m_ContributionGrade = System.Convert.ToInt32(valuesList[(int)_ID.ID_CONTRIBUTIONGRADE] as string);
			insData.m_CoreNode = System.Convert.ToInt32(valuesList[(int)_ID.ID_CORENODE] as string);
			insData.m_DropID[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_DROPID_1] as string);
			insData.m_DropID[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_DROPID_2] as string);
			insData.m_ForceNodeRatio = System.Convert.ToInt32(valuesList[(int)_ID.ID_FORCENODERATIO] as string);
			insData.m_ForceRewardPar = System.Convert.ToInt32(valuesList[(int)_ID.ID_FORCEREWARDPAR] as string);
			insData.m_Forces[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FORCES_0] as string);
			insData.m_Forces[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FORCES_1] as string);
			insData.m_Forces[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FORCES_2] as string);
			insData.m_Forces[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FORCES_3] as string);
			insData.m_Forces[4] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FORCES_4] as string);
			insData.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			insData.m_MapBoss = (valuesList[(int)_ID.ID_MAPBOSS] as string);
			insData.m_MapInfoID = System.Convert.ToInt32(valuesList[(int)_ID.ID_MAPINFOID] as string);
			insData.m_MapName = System.Convert.ToInt32(valuesList[(int)_ID.ID_MAPNAME] as string);
			insData.m_MissionManagerID = System.Convert.ToInt32(valuesList[(int)_ID.ID_MISSIONMANAGERID] as string);
			insData.m_NPCArmyPowerLower = System.Convert.ToInt32(valuesList[(int)_ID.ID_NPCARMYPOWERLOWER] as string);
			insData.m_NPCArmyPowerLowerTop = System.Convert.ToInt32(valuesList[(int)_ID.ID_NPCARMYPOWERLOWERTOP] as string);
			insData.m_SLGSenceID = System.Convert.ToInt32(valuesList[(int)_ID.ID_SLGSENCEID] as string);
			// A duplicate key is logged, then Add throws ArgumentException and the earlier row
			// stays.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			// The dictionary key is nkey from the caller, which need not equal m_ID.
			_object.Add(nkey , insData);

		}	
	}
}
