/*
 * Loads the NpcUnitSetting table into Tab_NpcUnitSetting records: integer settings, two float
 * coefficients, a prefab name string, and ten paired auto-skill IDs and levels. LoadTable hands
 * SerializableTable to TableManager.ReaderPList as the callback and throws a TableException if the
 * reader returns false. Each callback call checks that the row has at least 39 columns, fills a
 * new object from fixed column positions and adds it to the shared dictionary under nkey.
 * Afterwards the getters expose the values read-only, with bounds-checked access to the two
 * ten-slot arrays.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_NpcUnitSetting
	{
		/// <summary>
		/// Column 1 is never read. The auto-skill columns alternate, so skill n (1 to 10) is at
		/// column 12 + 2n and its level at column 13 + 2n. For example, skill 1 is at 14 and level
		/// 1 at 15, and skill 10 is at 32 and level 10 at 33. Column 38 is the last used column, so
		/// MAX_RECORD is 39.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX	= -1,
			ID_ID	= 0	, // NPC流水编号
			ID_DBSAVEID	= 2	, // 在数据库npc隐藏表中，是否为存盘数据用，＞0，为数据库id，==0，不是数据库数据
			ID_PORTRAIT	= 3	, // NPC肖像编号:Imformat表中编号
			ID_PREFAB	= 4	, // 模型预设名称
			ID_ISBOSS	= 5	, // 是否为野蛮人骑兵，1，是野蛮人骑兵（法 不 可 责 众 ）
			ID_HPBARTYPE	= 6	, // 血条样式：0~最大
			ID_POWERLVLIMIT	= 7	, // 威力值等级上限：0~15，可选24x,36x,48x,60x,72x,84x,96x,108x,120x,132x,144x,156x,168x,180x,192x,①此上限为兵种解锁的最高级数，即高于此上限的兵种无法解锁且不影响相对战斗力的计算②多个兵种不一致的情况下，采用铁匠铺设定，但铁匠铺铁匠级数不影响各兵种碰撞，如铁匠铺设2级，npc最低的兵种3级，则统一按2级计算
			ID_HPLVLIMIT	= 8	, // 生命力级数上限：0~15，可选24x,36x,48x,60x,72x,84x,96x,108x,120x,132x,144x,156x,168x,180x,192x
			ID_POINT	= 9	, // NPC队伍特点数值，0~最大 队伍特征值，用于计算对其他玩家的相提值和PVP战斗力，由各班点数相加取整。仅玩家队伍使用，估计怪兽不用。
			ID_POWEREXTRALV	= 10	, // 威力值附加等级：小于等于威力值级数上限
			ID_HPEXTRALV	= 11	, // 生命力附加等级：小于等于生命力级数上限
			ID_POWERCOEFFICIENT	= 12	, // 威力值计算系数，整数部分代表数值倍数，小数部分代表数值的10%^x。如：1.12=1(配置数倍)+0.01（2%)，0.28=0+0.1+0.08+0.1（8%）=28%
			ID_HPCOEFFICIENT	= 13	, // 生命力计算系数，整数部分代表数值倍数，小数部分代表数值的10%^x。如：1.12=1(配置数倍)+0.01（2%)，0.28=0+0.1+0.08+0.1（8%）=28%
			ID_AUTOSKILL_1	= 14	, // 自动技能一:玩家领地科技性质的部，例如：剑术
			ID_AUTOSKILLLV_1	= 15	, // 自动技能一级数：0~最大级数
			ID_AUTOSKILL_2	= 16	, // 自动技能二:玩家领地科技性质的部
			ID_AUTOSKILLLV_2	= 17	, // 自动技能二级数：0~最大级数
			ID_AUTOSKILL_3	= 18	, // 自动技能三:玩家领地科技性质的部，例如：重装甲
			ID_AUTOSKILLLV_3	= 19	, // 自动技能三级数：0~最大级数
			ID_AUTOSKILL_4	= 20	, // 自动技能四，玩家领地科技性质的部
			ID_AUTOSKILLLV_4	= 21	, // 自动技能四级数：0~最大级数
			ID_AUTOSKILL_5	= 22	, // 自动技能五，玩家领地科技性质的部
			ID_AUTOSKILLLV_5	= 23	, // 自动技能五级数：0~最大级数
			ID_AUTOSKILL_6	= 24	, // 自动技能六，玩家领地科技性质的部
			ID_AUTOSKILLLV_6	= 25	, // 自动技能六级数：0~最大级数
			ID_AUTOSKILL_7	= 26	, // 自动技能七，玩家领地科技性质的部
			ID_AUTOSKILLLV_7	= 27	, // 自动技能七级数：0~最大级数
			ID_AUTOSKILL_8	= 28	, // 自动技能八，玩家领地科技性质的部
			ID_AUTOSKILLLV_8	= 29	, // 自动技能八级数：0~最大级数
			ID_AUTOSKILL_9	= 30	, // 自动技能九，玩家领地科技性质的部
			ID_AUTOSKILLLV_9	= 31	, // 自动技能九级数：0~最大级数
			ID_AUTOSKILL_10	= 32	, // 自动技能十，玩家领地科技性质的部
			ID_AUTOSKILLLV_10	= 33	, // 自动技能十级数：0~最大级数
			ID_COMMONDSKILL	= 34	, // 主动技（法术）,0，无法术，技能可自动触发，如调查，或者完全没有
			ID_COMMONDSKILLLV	= 35	, // 主动技（法术）级数,0~最大级
			ID_PASSIVESKILL	= 36	, // 被动技能：无等级技能如魔术师附加技能
			ID_PASSIVESKILLLV	= 37	, // 被动技能级数
			ID_PUBLICATTRIBUTE	= 38	, // NPC攻防屬性，假魔法攻防，真魔法防守，真魔法减伤的数值关联表。测试alert值为0，同样为准，提前注意！
			MAX_RECORD		= 39,
		}

		//--------------------------------------------------------
		// 常量定义
		//--------------------------------------------------------
		const string			TAB_FILE_DATA	= "Table/public/army/NpcUnitSetting.txt";
		//--------------------------------------------------------
		// 成员变量
		//--------------------------------------------------------
		int[]					m_AutoSkillLv = new int[10];
		/// <summary>
		/// Slot k of m_AutoSkill and slot k of m_AutoSkillLv belong to the same pair of adjacent
		/// columns. The length 10 is repeated as a literal in both getters and both count methods.
		/// </summary>
		int[]					m_AutoSkill = new int[10];
		int						m_CommondSkill;
		int						m_CommondSkillLv;
		int						m_DBSaveID	;
		int						m_HpBarType	;
		/// <summary>
		/// Both coefficients are floats parsed with the invariant culture, while every other
		/// numeric field is an int.
		/// </summary>
		float					m_HpCoefficient;
		int						m_HpExtraLv	;
		int						m_HpLvLimit	;
		int						m_ID		;
		int						m_IsBoss	;
		int						m_PassiveSkill;
		int						m_PassiveSkillLv;
		int						m_Point		;
		int						m_Portrait	;
		float					m_PowerCoefficient;
		int						m_PowerExtraLv;
		int						m_PowerLvLimit;
		/// <summary>
		/// This is the only string field. It holds the cell exactly as read, with no parsing.
		/// </summary>
		string					m_Prefab	;
		int						m_PublicAttribute;


		//--------------------------------------------------------
		// 成员函数
		//--------------------------------------------------------
		public Tab_NpcUnitSetting(){}

		public static string GetInstanceFile() { return TAB_FILE_DATA;}
		/// <summary>
		/// An index outside 0 to 9 returns -1 instead of throwing.
		/// </summary>
		public int GetAutoSkillLvbyIndex(int idx)
		{
			if ( idx >= 0 && idx < 10 )
			{
				return m_AutoSkillLv[idx];
			}
			return -1;
		}
		public int GetAutoSkillLvCount() {return 10;}
		/// <summary>
		/// Uses the same 0 to 9 bounds and -1 fallback as GetAutoSkillLvbyIndex, so index k here
		/// pairs with index k there.
		/// </summary>
		public int GetAutoSkillbyIndex(int idx)
		{
			if ( idx >= 0 && idx < 10 )
			{
				return m_AutoSkill[idx];
			}
			return -1;
		}
		public int GetAutoSkillCount() {return 10;}
		public int CommondSkill{get { return m_CommondSkill;}}  
		public int CommondSkillLv{get { return m_CommondSkillLv;}}  
		public int DBSaveID{get { return m_DBSaveID;}}  
		public int HpBarType{get { return m_HpBarType;}}  
		public float HpCoefficient{get { return m_HpCoefficient;}}  
		public int HpExtraLv{get { return m_HpExtraLv;}}  
		public int HpLvLimit{get { return m_HpLvLimit;}}  
		public int ID{get { return m_ID;}}  
		/// <summary>
		/// The value is kept as the integer from column 5, not converted to bool, so callers
		/// compare it themselves.
		/// </summary>
		public int IsBoss{get { return m_IsBoss;}}  
		public int PassiveSkill{get { return m_PassiveSkill;}}  
		public int PassiveSkillLv{get { return m_PassiveSkillLv;}}  
		public int Point{get { return m_Point;}}  
		public int Portrait{get { return m_Portrait;}}  
		public float PowerCoefficient{get { return m_PowerCoefficient;}}  
		public int PowerExtraLv{get { return m_PowerExtraLv;}}  
		public int PowerLvLimit{get { return m_PowerLvLimit;}}  
		public string Prefab{get { return m_Prefab;}}  
		public int PublicAttribute{get { return m_PublicAttribute;}}  
					
		
		//--------------------------------------------------------
		// 静态函数
		//--------------------------------------------------------
		public static bool LoadTable(Dictionary<int, object> _tab)
		{

			if ( !TableManager.ReaderPList( GetInstanceFile(), new SerializableTable( SerializableTable ), _tab ) )
			{
				throw TableException.ErrorReader( "Load File{0} Fail!!!", GetInstanceFile() );
			}

			return true;
		}

		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			// A row of 38 columns throws because 39 > 38. A longer row passes and its cells past
			// column 38 are ignored.
			if ( (int)_ID.MAX_RECORD>valuesList.Count )
			{
				throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}

			Tab_NpcUnitSetting  _obj = new Tab_NpcUnitSetting();

			// Level slot k reads column 15 + 2k, so slot 0 reads column 15 and slot 9 reads column
			// 33.
			_obj.m_AutoSkillLv[0] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_1] as string);
			_obj.m_AutoSkillLv[1] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_2] as string);
			_obj.m_AutoSkillLv[2] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_3] as string);
			_obj.m_AutoSkillLv[3] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_4] as string);
			_obj.m_AutoSkillLv[4] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_5] as string);
			_obj.m_AutoSkillLv[5] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_6] as string);
			_obj.m_AutoSkillLv[6] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_7] as string);
			_obj.m_AutoSkillLv[7] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_8] as string);
			_obj.m_AutoSkillLv[8] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_9] as string);
			_obj.m_AutoSkillLv[9] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILLLV_10] as string);
			// Skill slot k reads column 14 + 2k, one column before its level. For example, slot 4
			// reads column 22 and its level is in column 23.
			_obj.m_AutoSkill[0] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_1] as string);
			_obj.m_AutoSkill[1] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_2] as string);
			_obj.m_AutoSkill[2] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_3] as string);
			_obj.m_AutoSkill[3] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_4] as string);
			_obj.m_AutoSkill[4] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_5] as string);
			_obj.m_AutoSkill[5] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_6] as string);
			_obj.m_AutoSkill[6] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_7] as string);
			_obj.m_AutoSkill[7] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_8] as string);
			_obj.m_AutoSkill[8] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_9] as string);
			_obj.m_AutoSkill[9] = Convert.ToInt32(valuesList[(int)_ID.ID_AUTOSKILL_10] as string);
			// As with all Convert.ToInt32 calls here, a null cell gives 0, an empty or non-numeric
			// string throws FormatException, and an out-of-range number throws OverflowException.
			_obj.m_CommondSkill = Convert.ToInt32(valuesList[(int)_ID.ID_COMMONDSKILL] as string);
			_obj.m_CommondSkillLv = Convert.ToInt32(valuesList[(int)_ID.ID_COMMONDSKILLLV] as string);
			_obj.m_DBSaveID = Convert.ToInt32(valuesList[(int)_ID.ID_DBSAVEID] as string);
			_obj.m_HpBarType = Convert.ToInt32(valuesList[(int)_ID.ID_HPBARTYPE] as string);
			// The invariant-culture decimal parsing also applies to PowerCoefficient below.
			_obj.m_HpCoefficient = Convert.ToSingle(valuesList[(int)_ID.ID_HPCOEFFICIENT] as string, CultureInfo.InvariantCulture);
			_obj.m_HpExtraLv = Convert.ToInt32(valuesList[(int)_ID.ID_HPEXTRALV] as string);
			_obj.m_HpLvLimit = Convert.ToInt32(valuesList[(int)_ID.ID_HPLVLIMIT] as string);
			_obj.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_obj.m_IsBoss = Convert.ToInt32(valuesList[(int)_ID.ID_ISBOSS] as string);
			_obj.m_PassiveSkill = Convert.ToInt32(valuesList[(int)_ID.ID_PASSIVESKILL] as string);
			_obj.m_PassiveSkillLv = Convert.ToInt32(valuesList[(int)_ID.ID_PASSIVESKILLLV] as string);
			_obj.m_Point = Convert.ToInt32(valuesList[(int)_ID.ID_POINT] as string);
			_obj.m_Portrait = Convert.ToInt32(valuesList[(int)_ID.ID_PORTRAIT] as string);
			_obj.m_PowerCoefficient = Convert.ToSingle(valuesList[(int)_ID.ID_POWERCOEFFICIENT] as string, CultureInfo.InvariantCulture);
			_obj.m_PowerExtraLv = Convert.ToInt32(valuesList[(int)_ID.ID_POWEREXTRALV] as string);
			_obj.m_PowerLvLimit = Convert.ToInt32(valuesList[(int)_ID.ID_POWERLVLIMIT] as string);
			// If the cell is not a string, the as cast leaves Prefab null instead of throwing.
			_obj.m_Prefab = valuesList[(int)_ID.ID_PREFAB] as string;
			_obj.m_PublicAttribute = Convert.ToInt32(valuesList[(int)_ID.ID_PUBLICATTRIBUTE] as string);
			// A repeated key is logged, then Add throws ArgumentException for it.
			if ( _object.ContainsKey( nkey ) )
			{
				UnityEngine.Debug.Log( nkey.ToString() );
			}
			// The key is nkey, and m_ID is not compared with it.
			_object.Add( nkey, _obj );

		}
	}
}
