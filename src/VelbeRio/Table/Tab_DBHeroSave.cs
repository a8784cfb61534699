/*
 * Holds one row of the hero table, read from DB_Hero_Save.txt, as read-only integers. LoadTable
 * wraps SerializableTable in a delegate and passes it to TableManager.ReaderPList, together with
 * the file path and the caller's dictionary. SerializableTable turns one row's values list into a
 * new instance and adds it under the given key. Column positions come from the private _ID enum,
 * not from the order of the fields, so that enum alone ties each field to its column. Every cell,
 * including the four skill item slots kept in one array, is parsed with Convert.ToInt32.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_DBHeroSave
	{
		private int m_AttributeUnlockLV;
		private int m_BattleItemRate;
		private int m_BattleResRate;
		private int m_CritDamage;
		private int m_CritRate;
		private int m_DefMagic;
		private int m_DefMelee;
		private int m_DefRange;
		private int m_Dodge;
		private int m_ExploreItemRate;
		private int m_ExploreResRate;
		private int m_HP;
		private int m_HeroName;
		private int m_ID;
		private int m_JobUnitIndex;
		private int m_LeadShip;
		private int m_MaxSP;
		private int m_Order;
		private int m_Portrait;
		private int m_Power;
		private int m_Prefab;
		private int m_Race;
		private int m_RateAP;
		private int m_RateHP;
		private int m_RatePower;
		private int m_RateSTA;
		/// <summary>
		/// The array always has four slots, filled in order from columns 22 to 25.
		/// GetSkillItemCount and the bounds check in GetSkillItembyIndex repeat the same 4, so
		/// resizing means changing all three places and the enum.
		/// </summary>
		private int[] m_SkillItem = new int[4];
		private int m_SkillUnlockLV;
		private int m_VipUnlockCost;

		/// <summary>
		/// This relative path is passed to TableManager.ReaderPList, and GetInstanceFile also
		/// inserts it into both load error messages.
		/// </summary>
		private const string TAB_FILE_DATA = "Table/public/hero/DB_Hero_Save.txt";

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public int AttributeUnlockLV
		{
			get
			{
				return m_AttributeUnlockLV;
			}
		}
		public int BattleItemRate
		{
			get
			{
				return m_BattleItemRate;
			}
		}
		public int BattleResRate
		{
			get
			{
				return m_BattleResRate;
			}
		}
		public int CritDamage
		{
			get
			{
				return m_CritDamage;
			}
		}
		public int CritRate
		{
			get
			{
				return m_CritRate;
			}
		}
		public int DefMagic
		{
			get
			{
				return m_DefMagic;
			}
		}
		public int DefMelee
		{
			get
			{
				return m_DefMelee;
			}
		}
		public int DefRange
		{
			get
			{
				return m_DefRange;
			}
		}
		public int Dodge
		{
			get
			{
				return m_Dodge;
			}
		}
		public int ExploreItemRate
		{
			get
			{
				return m_ExploreItemRate;
			}
		}
		public int ExploreResRate
		{
			get
			{
				return m_ExploreResRate;
			}
		}
		public int HP
		{
			get
			{
				return m_HP;
			}
		}
		public int HeroName
		{
			get
			{
				return m_HeroName;
			}
		}
		public int ID
		{
			get
			{
				return m_ID;
			}
		}
		public int JobUnitIndex
		{
			get
			{
				return m_JobUnitIndex;
			}
		}
		public int LeadShip
		{
			get
			{
				return m_LeadShip;
			}
		}
		public int MaxSP
		{
			get
			{
				return m_MaxSP;
			}
		}
		public int Order
		{
			get
			{
				return m_Order;
			}
		}
		public int Portrait
		{
			get
			{
				return m_Portrait;
			}
		}
		public int Power
		{
			get
			{
				return m_Power;
			}
		}
		public int Prefab
		{
			get
			{
				return m_Prefab;
			}
		}
		public int Race
		{
			get
			{
				return m_Race;
			}
		}
		public int RateAP
		{
			get
			{
				return m_RateAP;
			}
		}
		public int RateHP
		{
			get
			{
				return m_RateHP;
			}
		}
		public int RatePower
		{
			get
			{
				return m_RatePower;
			}
		}
		public int RateSTA
		{
			get
			{
				return m_RateSTA;
			}
		}

		/// <summary>
		/// Indexes 0 to 3 return the stored slot, and any other index returns -1 without throwing.
		/// For example, idx 4 and idx -1 both give -1.
		/// </summary>
		public int GetSkillItembyIndex(int idx)
		{
			if(idx>=0 && idx<4)
				return m_SkillItem[idx];
			else
				return -1;
		}
		public int GetSkillItemCount()
		{
			return 4;
		}
		public int SkillUnlockLV
		{
			get
			{
				return m_SkillUnlockLV;
			}
		}
		public int VipUnlockCost
		{
			get
			{
				return m_VipUnlockCost;
			}
		}

		/// <summary>
		/// This returns true or throws. When ReaderPList reports failure, a TableException naming
		/// the file path is thrown, so callers never receive false.
		/// </summary>
		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			return true;
		}

		/// <summary>
		/// Builds one instance from a row of raw cells. The dictionary key comes from nkey, not
		/// from the parsed ID column.
		/// </summary>
		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Only a row shorter than 33 values is rejected. A longer row passes, and cells past
			// index 32 are never read.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			Tab_DBHeroSave _instance_tmp = new Tab_DBHeroSave();
			// Each cell is cast with as string, so a non-string cell becomes null, which
			// Convert.ToInt32 turns into 0. An empty or non-numeric string throws FormatException
			// instead.
			_instance_tmp.m_AttributeUnlockLV = System.Convert.ToInt32(valuesList[(int)_ID.ID_ATTRIBUTEUNLOCKLV] as string);
			_instance_tmp.m_BattleItemRate = System.Convert.ToInt32(valuesList[(int)_ID.ID_BATTLEITEMRATE] as string);
			_instance_tmp.m_BattleResRate = System.Convert.ToInt32(valuesList[(int)_ID.ID_BATTLERESRATE] as string);
			_instance_tmp.m_CritDamage = System.Convert.ToInt32(valuesList[(int)_ID.ID_CRIT_DAMAGE] as string);
			_instance_tmp.m_CritRate = System.Convert.ToInt32(valuesList[(int)_ID.ID_CRIT_RATE] as string);
			_instance_tmp.m_DefMagic = System.Convert.ToInt32(valuesList[(int)_ID.ID_DEF_MAGIC] as string);
			_instance_tmp.m_DefMelee = System.Convert.ToInt32(valuesList[(int)_ID.ID_DEF_MELEE] as string);
			_instance_tmp.m_DefRange = System.Convert.ToInt32(valuesList[(int)_ID.ID_DEF_RANGE] as string);
			_instance_tmp.m_Dodge = System.Convert.ToInt32(valuesList[(int)_ID.ID_DODGE] as string);
			_instance_tmp.m_ExploreItemRate = System.Convert.ToInt32(valuesList[(int)_ID.ID_EXPLOREITEMRATE] as string);
			_instance_tmp.m_ExploreResRate = System.Convert.ToInt32(valuesList[(int)_ID.ID_EXPLORERESRATE] as string);
			_instance_tmp.m_HP = System.Convert.ToInt32(valuesList[(int)_ID.ID_HP] as string);
			_instance_tmp.m_HeroName = System.Convert.ToInt32(valuesList[(int)_ID.ID_HERONAME] as string);
			_instance_tmp.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_instance_tmp.m_JobUnitIndex = System.Convert.ToInt32(valuesList[(int)_ID.ID_JOBUNITINDEX] as string);
			_instance_tmp.m_LeadShip = System.Convert.ToInt32(valuesList[(int)_ID.ID_LEADSHIP] as string);
			_instance_tmp.m_MaxSP = System.Convert.ToInt32(valuesList[(int)_ID.ID_MAXSP] as string);
			_instance_tmp.m_Order = System.Convert.ToInt32(valuesList[(int)_ID.ID_ORDER] as string);
			_instance_tmp.m_Portrait = System.Convert.ToInt32(valuesList[(int)_ID.ID_PORTRAIT] as string);
			_instance_tmp.m_Power = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER] as string);
			_instance_tmp.m_Prefab = System.Convert.ToInt32(valuesList[(int)_ID.ID_PREFAB] as string);
			_instance_tmp.m_Race = System.Convert.ToInt32(valuesList[(int)_ID.ID_RACE] as string);
			_instance_tmp.m_RateAP = System.Convert.ToInt32(valuesList[(int)_ID.ID_RATE_AP] as string);
			_instance_tmp.m_RateHP = System.Convert.ToInt32(valuesList[(int)_ID.ID_RATE_HP] as string);
			_instance_tmp.m_RatePower = System.Convert.ToInt32(valuesList[(int)_ID.ID_RATE_POWER] as string);
			_instance_tmp.m_RateSTA = System.Convert.ToInt32(valuesList[(int)_ID.ID_RATE_STA] as string);
			// Skill slot i reads column 22 + i. For example, slot 2 reads column 24
			// (ID_SKILLITEM_3).
			_instance_tmp.m_SkillItem[0] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SKILLITEM_1] as string);
			_instance_tmp.m_SkillItem[1] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SKILLITEM_2] as string);
			_instance_tmp.m_SkillItem[2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SKILLITEM_3] as string);
			_instance_tmp.m_SkillItem[3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_SKILLITEM_4] as string);
			_instance_tmp.m_SkillUnlockLV = System.Convert.ToInt32(valuesList[(int)_ID.ID_SKILLUNLOCKLV] as string);
			_instance_tmp.m_VipUnlockCost = System.Convert.ToInt32(valuesList[(int)_ID.ID_VIPUNLOCKCOST] as string);

			// A repeated key is logged first, and then Dictionary.Add throws ArgumentException for
			// it, so the log shows which key the exception comes from.
			if (_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());

			_object.Add(nkey, _instance_tmp);
		}
		

		/// <summary>
		/// Maps each field to its column index within a row. Index 1 has no member and is never
		/// read. MAX_RECORD is one past the highest used index, which gives the minimum row length
		/// of 33.
		/// </summary>
		private enum _ID : int
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_JOBUNITINDEX = 2,
			ID_RACE = 3,
			ID_HERONAME = 4,
			ID_PORTRAIT = 5,
			ID_PREFAB = 6,
			ID_ORDER = 7,
			ID_RATE_AP = 8,
			ID_RATE_STA = 9,
			ID_RATE_POWER = 10,
			ID_RATE_HP = 11,
			ID_LEADSHIP = 12,
			ID_MAXSP = 13,
			ID_POWER = 14,
			ID_HP = 15,
			ID_DODGE = 16,
			ID_DEF_MELEE = 17,
			ID_DEF_RANGE = 18,
			ID_DEF_MAGIC = 19,
			ID_CRIT_RATE = 20,
			ID_CRIT_DAMAGE = 21,
			ID_SKILLITEM_1 = 22,
			ID_SKILLITEM_2 = 23,
			ID_SKILLITEM_3 = 24,
			ID_SKILLITEM_4 = 25,
			ID_BATTLERESRATE = 26,
			ID_BATTLEITEMRATE = 27,
			ID_EXPLORERESRATE = 28,
			ID_EXPLOREITEMRATE = 29,
			ID_SKILLUNLOCKLV = 30,
			ID_ATTRIBUTEUNLOCKLV = 31,
			ID_VIPUNLOCKCOST = 32,
			MAX_RECORD = 33,
		}
	}
}
