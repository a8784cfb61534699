/*
 * Turns rows from several text tables into typed, read-only record objects, with one class per
 * table. Each class's LoadTable passes its file path and its own SerializableTable to
 * TableManager.ReaderPList, and throws a TableException when that call returns false.
 * SerializableTable takes one row as an ArrayList of column strings plus a key. It checks the row
 * is long enough, converts each column by its position in a private _ID enum, and adds the new
 * record to the shared dictionary under that key. None of these tables reads column 1, and a key
 * already in the dictionary is logged before Dictionary.Add throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace VelbeRio.Table
{
	/// <summary>
	/// Holds one row of the army extra-level table: the level from column 0 and nineteen integer
	/// stats from columns 2 to 20.
	/// </summary>
	[System.Serializable]
	public class Tab_ExtraLv
	{
		//------------- IDX CODE -------------
		private enum _ID
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// The values are column positions within a row. No member has the value 1, so column 1
			/// of every row is skipped and the stats start at column 2.
			/// </summary>
			ID_EXTRA_LV = 0,
			ID_POWER = 2,
			ID_HP = 3,
			ID_THRESHOLD = 4,
			ID_CRIT_RATE = 5,
			ID_CRIT_DAMAGE = 6,
			ID_PHY_DEF = 7,
			ID_ARCANE_DEF = 8,
			ID_FIRE_DEF = 9,
			ID_POSION_DEF = 10,
			ID_THUNDER_DEF = 11,
			ID_ICE_DEF = 12,
			ID_FIRE_RESIST = 13,
			ID_POISON_RESIST = 14,
			ID_BLEED_RESIST = 15,
			ID_FREEZE_RESIST = 16,
			ID_SLOW_RESIST = 17,
			ID_PARALYZE_RESIST = 18,
			ID_STUN_RESIST = 19,
			ID_KNOCKBACK_RESIST = 20,
			/// <summary>
			/// This is the minimum row length, one past the last column read (20).
			/// SerializableTable rejects shorter rows but ignores any extra columns after 20.
			/// </summary>
			MAX_RECORD = 21,
		};

		//------------- IDX CODE -------------

		private const string TAB_FILE_DATA = "Table/client/army/ExtraLv.txt";

		/// <summary>
		/// Each field holds one integer column of the row and is set only inside SerializableTable.
		/// The read-only getters below expose them.
		/// </summary>
		private int m_ArcaneDef;
		private int m_BleedResist;
		private int m_CritDamage;
		private int m_CritRate;
		//ExtraLv
		private int m_ExtraLv;
		private int m_FireDef;
		private int m_FireResist;
		private int m_FreezeResist;
		private int m_Hp;
		private int m_IceDef;
		private int m_KnockbackResist;
		private int m_ParalyzeResist;
		private int m_PhyDef;
		private int m_PoisonResist;
		private int m_PosionDef;
		private int m_Power;
		private int m_SlowResist;
		private int m_StunResist;
		private int m_Threshold;
		private int m_ThunderDef;

		/// <summary>
		/// Returns the relative path of the table. It is used both to load the file and to name it
		/// in error messages.
		/// </summary>
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// The properties have getters only and the fields are private, so code outside this class
		/// cannot change a record once it is built.
		/// </summary>
		public int ArcaneDef  { get { return m_ArcaneDef; } }
		public int BleedResist  { get { return m_BleedResist; } }
		public int CritDamage  { get { return m_CritDamage; } }
		public int CritRate  { get { return m_CritRate; } }
		public int ExtraLv  { get { return m_ExtraLv; } }
		public int FireDef  { get { return m_FireDef; } }
		public int FireResist  { get { return m_FireResist; } }
		public int FreezeResist  { get { return m_FreezeResist; } }
		public int Hp  { get { return m_Hp; } }
		public int IceDef  { get { return m_IceDef; } }
		public int KnockbackResist  { get { return m_KnockbackResist; } }
		public int ParalyzeResist  { get { return m_ParalyzeResist; } }
		public int PhyDef  { get { return m_PhyDef; } }
		public int PoisonResist  { get { return m_PoisonResist; } }
		public int PosionDef  { get { return m_PosionDef; } }
		public int Power  { get { return m_Power; } }
		public int SlowResist  { get { return m_SlowResist; } }
		public int StunResist  { get { return m_StunResist; } }
		public int Threshold  { get { return m_Threshold; } }
		public int ThunderDef  { get { return m_ThunderDef; } }

		/// <summary>
		/// Returns true whenever it returns at all, because a false result from ReaderPList becomes
		/// a TableException. Callers therefore see failure only as an exception. The keys this file
		/// adds to _tab must not already be present.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if(false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)) {
				throw (TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile()));
			}
			return true;
		}

		/// <summary>
		/// Builds one Tab_ExtraLv from valuesList and stores it in _object under nkey. For example,
		/// in a 21-column row whose column 0 is "5", ExtraLv becomes 5, column 2 goes to Power and
		/// column 20 goes to KnockbackResist.
		/// </summary>
		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			// A row of 20 or fewer columns throws here, before any field is parsed, so a partly
			// built record never reaches the dictionary.
			if(valuesList.Count < (int)_ID.MAX_RECORD){
				throw (TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count));
			}

			Tab_ExtraLv _t1 = new Tab_ExtraLv ();
			// Each cell is cast with "as string", so a cell that is not a string becomes null, and
			// Convert.ToInt32 turns null into 0. Non-integer text throws FormatException, and a
			// number outside int range throws OverflowException. Fields are assigned in name
			// order, not column order.
			_t1.m_ArcaneDef = System.Convert.ToInt32(valuesList[(int)_ID.ID_ARCANE_DEF] as string);
			_t1.m_BleedResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_BLEED_RESIST] as string);
			_t1.m_CritDamage = System.Convert.ToInt32(valuesList[(int)_ID.ID_CRIT_DAMAGE] as string);
			_t1.m_CritRate = System.Convert.ToInt32(valuesList[(int)_ID.ID_CRIT_RATE] as string);
			_t1.m_ExtraLv = System.Convert.ToInt32(valuesList[(int)_ID.ID_EXTRA_LV] as string);
			_t1.m_FireDef = System.Convert.ToInt32(valuesList[(int)_ID.ID_FIRE_DEF] as string);
			_t1.m_FireResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_FIRE_RESIST] as string);
			_t1.m_FreezeResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_FREEZE_RESIST] as string);
			_t1.m_Hp = System.Convert.ToInt32(valuesList[(int)_ID.ID_HP] as string);
			_t1.m_IceDef = System.Convert.ToInt32(valuesList[(int)_ID.ID_ICE_DEF] as string);
			_t1.m_KnockbackResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_KNOCKBACK_RESIST] as string);
			_t1.m_ParalyzeResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_PARALYZE_RESIST] as string);
			_t1.m_PhyDef = System.Convert.ToInt32(valuesList[(int)_ID.ID_PHY_DEF] as string);
			_t1.m_PoisonResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_POISON_RESIST] as string);
			_t1.m_PosionDef = System.Convert.ToInt32(valuesList[(int)_ID.ID_POSION_DEF] as string);
			_t1.m_Power = System.Convert.ToInt32(valuesList[(int)_ID.ID_POWER] as string);
			_t1.m_SlowResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_SLOW_RESIST] as string);
			_t1.m_StunResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_STUN_RESIST] as string);
			_t1.m_Threshold = System.Convert.ToInt32(valuesList[(int)_ID.ID_THRESHOLD] as string);
			_t1.m_ThunderDef = System.Convert.ToInt32(valuesList[(int)_ID.ID_THUNDER_DEF] as string);
			
			// A repeated key is first written to the Unity log so the clashing key can be seen.
			// Add then throws ArgumentException and the new record is not stored.
			if(_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			// Uses Add rather than the indexer, so a record stored earlier under the same key is
			// never overwritten.
			_object.Add(nkey, _t1);
		}
	};

	/// <summary>
	/// Holds one row of the hero fixed-attribute table: an integer index, a type string, three link
	/// strings, portrait and prefab, two skill limits, and the threshold, crit and resist stats.
	/// </summary>
	[System.Serializable]
	public class Tab_FixedAttribute
	{
		//------------- IDX CODE -------------
		private enum _ID
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// Column 1 has no member here either and is skipped. The reference columns sit at 2 to
			/// 9, and the integer stats follow at 10 to 20.
			/// </summary>
			ID_INDEX = 0,
			ID_TYPE = 2,
			ID_LINK_BASE_ATTRIBUTE = 3,
			ID_LINK_GROW_ATTRIBUTE = 4,
			ID_LINK_SKILL_LIST = 5,
			ID_PORTRAIT = 6,
			ID_PREFAB = 7,
			ID_MAX_AUTOSKILL = 8,
			ID_MAX_TRIGGERSKILL = 9,
			ID_THRESHOLD = 10,
			ID_CRIT_RATE = 11,
			ID_CRIT_DAMAGE = 12,
			ID_FIRE_RESIST = 13,
			ID_POISON_RESIST = 14,
			ID_BLEED_RESIST = 15,
			ID_FREEZE_RESIST = 16,
			ID_SLOW_RESIST = 17,
			ID_PARALYZE_RESIST = 18,
			ID_STUN_RESIST = 19,
			ID_KNOCKBACK_RESIST = 20,
			/// <summary>
			/// A row needs at least 21 columns, up to ID_KNOCKBACK_RESIST at 20.
			/// </summary>
			MAX_RECORD = 21,
		};

		//------------- IDX CODE -------------

		private const string TAB_FILE_DATA = "Table/client/hero/FixedAttribute.txt";

		private int m_Index;
		/// <summary>
		/// The link, prefab and type fields keep the cell text without parsing it. A cell that is
		/// not a string leaves the field null rather than empty.
		/// </summary>
		private string m_LinkBaseAttribute;
		private string m_LinkGrowAttribute;
		private string m_LinkSkillList;
		private int m_MaxAutoSkill;
		//MAX_TriggerSkillNum
		private int m_MaxTriggerSkill;
		private int m_Portrait;
		private string m_Prefab;
		private string m_Type;
		//BleedResist
		private int m_BleedResist;
		//CritDamageRatio
		private int m_CritDamage;
		//CritRatio
		private int m_CritRate;
		//FireResist
		private int m_FireResist;
		//FreezeResist
		private int m_FreezeResist;
		//KnockbackResist
		private int m_KnockbackResist;
		//ParalyzeResist
		private int m_ParalyzeResist;
		//PoisonResist
		private int m_PoisonResist;
		//SlowResist
		private int m_SlowResist;
		//StunResist
		private int m_StunResist;
		//Threshold
		private int m_Threshold;

		/// <summary>
		/// Returns the hero table path, used for loading and in both error messages.
		/// </summary>
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		public int Index  { get { return m_Index; } }
		public string LinkBaseAttribute  { get { return m_LinkBaseAttribute; } }
		public string LinkGrowAttribute  { get { return m_LinkGrowAttribute; } }
		public string LinkSkillList  { get { return m_LinkSkillList; } }
		public int MaxAutoSkill  { get { return m_MaxAutoSkill; } }
		public int MaxTriggerSkill  { get { return m_MaxTriggerSkill; } }
		public int Portrait  { get { return m_Portrait; } }
		public string Prefab  { get { return m_Prefab; } }
		public string Type  { get { return m_Type; } }
		public int BleedResist  { get { return m_BleedResist; } }
		public int CritDamage  { get { return m_CritDamage; } }
		public int CritRate  { get { return m_CritRate; } }
		public int FireResist  { get { return m_FireResist; } }
		public int FreezeResist  { get { return m_FreezeResist; } }
		public int KnockbackResist  { get { return m_KnockbackResist; } }
		public int ParalyzeResist  { get { return m_ParalyzeResist; } }
		public int PoisonResist  { get { return m_PoisonResist; } }
		public int SlowResist  { get { return m_SlowResist; } }
		public int StunResist  { get { return m_StunResist; } }
		public int Threshold  { get { return m_Threshold; } }

		/// <summary>
		/// Same contract as the other loaders: it throws on a false result from ReaderPList and
		/// otherwise returns true.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if(false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)) {
				throw (TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile()));
			}
			return true;
		}

		/// <summary>
		/// Checks the row length, converts each column, then inserts under nkey. The string columns
		/// skip Convert.ToInt32, so bad content in them never throws.
		/// </summary>
		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			if(valuesList.Count < (int)_ID.MAX_RECORD){
				throw (TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count));
			}

			Tab_FixedAttribute _t1 = new Tab_FixedAttribute ();
			// Index comes from column 0 of the row and is stored apart from nkey; nothing here
			// checks that the two match.
			_t1.m_Index = System.Convert.ToInt32(valuesList[(int)_ID.ID_INDEX] as string);
			_t1.m_LinkBaseAttribute = valuesList[(int)_ID.ID_LINK_BASE_ATTRIBUTE] as string;
			_t1.m_LinkGrowAttribute = valuesList[(int)_ID.ID_LINK_GROW_ATTRIBUTE] as string;
			_t1.m_LinkSkillList = valuesList[(int)_ID.ID_LINK_SKILL_LIST] as string;
			// The two skill limits and Portrait are parsed as integers, so a blank or non-numeric
			// cell in columns 6, 8 or 9 throws and the whole row is dropped.
			_t1.m_MaxAutoSkill = System.Convert.ToInt32(valuesList[(int)_ID.ID_MAX_AUTOSKILL] as string);
			_t1.m_MaxTriggerSkill = System.Convert.ToInt32(valuesList[(int)_ID.ID_MAX_TRIGGERSKILL] as string);
			_t1.m_Portrait = System.Convert.ToInt32(valuesList[(int)_ID.ID_PORTRAIT] as string);
			_t1.m_Prefab = valuesList[(int)_ID.ID_PREFAB] as string;
			_t1.m_Type = valuesList[(int)_ID.ID_TYPE] as string;
			_t1.m_BleedResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_BLEED_RESIST] as string);
			_t1.m_CritDamage = System.Convert.ToInt32(valuesList[(int)_ID.ID_CRIT_DAMAGE] as string);
			_t1.m_CritRate = System.Convert.ToInt32(valuesList[(int)_ID.ID_CRIT_RATE] as string);
			_t1.m_FireResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_FIRE_RESIST] as string);
			_t1.m_FreezeResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_FREEZE_RESIST] as string);
			_t1.m_KnockbackResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_KNOCKBACK_RESIST] as string);
			_t1.m_ParalyzeResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_PARALYZE_RESIST] as string);
			_t1.m_PoisonResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_POISON_RESIST] as string);
			_t1.m_SlowResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_SLOW_RESIST] as string);
			_t1.m_StunResist = System.Convert.ToInt32(valuesList[(int)_ID.ID_STUN_RESIST] as string);
			_t1.m_Threshold = System.Convert.ToInt32(valuesList[(int)_ID.ID_THRESHOLD] as string);
			
			// A repeated key is logged, then Add throws ArgumentException, which stops this row
			// from being stored.
			if(_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, _t1);
		}
	};

	/// <summary>
	/// Holds one row of the flag colour table: an ID and four integer channel values.
	/// </summary>
	[System.Serializable]
	public class Tab_FlagColorSetting
	{
		//------------- IDX CODE -------------
		private enum _ID
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// ID is column 0. The four integers follow in A, R, G, B order at columns 2 to 5,
			/// while the fields below are declared alphabetically.
			/// </summary>
			ID_ID = 0,
			ID_A = 2,
			ID_R = 3,
			ID_G = 4,
			ID_B = 5,
			/// <summary>
			/// A row needs at least 6 columns, up to ID_B at 5.
			/// </summary>
			MAX_RECORD = 6,
		};

		//------------- IDX CODE -------------

		private const string TAB_FILE_DATA = "Table/client/UI/FlagColorSetting.txt";

		//A
		private int m_A;
		//B
		private int m_B;
		//G
		private int m_G;
		//ID
		private int m_ID;
		//R
		private int m_R;

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		public int A  { get { return m_A; } }
		public int B  { get { return m_B; } }
		public int G  { get { return m_G; } }
		public int ID  { get { return m_ID; } }
		public int R  { get { return m_R; } }

		/// <summary>
		/// Throws a TableException for this file if ReaderPList returns false; otherwise returns
		/// true.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if(false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)) {
				throw (TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile()));
			}
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			if(valuesList.Count < (int)_ID.MAX_RECORD){
				throw (TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count));
			}

			Tab_FlagColorSetting _t1 = new Tab_FlagColorSetting ();
			// Each value is stored exactly as parsed. No range is checked, so the table file alone
			// sets the bounds of each channel.
			_t1.m_A = System.Convert.ToInt32(valuesList[(int)_ID.ID_A] as string);
			_t1.m_B = System.Convert.ToInt32(valuesList[(int)_ID.ID_B] as string);
			_t1.m_G = System.Convert.ToInt32(valuesList[(int)_ID.ID_G] as string);
			_t1.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_t1.m_R = System.Convert.ToInt32(valuesList[(int)_ID.ID_R] as string);
			
			// A duplicate key is logged, and the Add below then throws.
			if(_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, _t1);
		}
	};

	/// <summary>
	/// Holds one row of the flag table: an ID, an icon string and two integer colour indexes.
	/// </summary>
	[System.Serializable]
	public class Tab_FlagSetting
	{
		//------------- IDX CODE -------------
		private enum _ID
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// Columns: ID at 0, the icon string at 2, then BGColorIndex at 3 and FGColorIndex at
			/// 4. A row needs at least 5 columns.
			/// </summary>
			ID_ID = 0,
			ID_FLAGICON = 2,
			ID_BGCOLORINDEX = 3,
			ID_FGCOLORINDEX = 4,
			MAX_RECORD = 5,
		};

		//------------- IDX CODE -------------

		private const string TAB_FILE_DATA = "Table/client/UI/FlagSetting.txt";

		//BGColor
		private int m_BGColorIndex;
		//FGColor
		private int m_FGColorIndex;
		//Icon
		private string m_FlagIcon;
		//ID
		private int m_ID;

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		public int BGColorIndex  { get { return m_BGColorIndex; } }
		public int FGColorIndex  { get { return m_FGColorIndex; } }
		public string FlagIcon  { get { return m_FlagIcon; } }
		public int ID  { get { return m_ID; } }

		/// <summary>
		/// Throws a TableException naming this file if ReaderPList returns false.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if(false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)) {
				throw (TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile()));
			}
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			if(valuesList.Count < (int)_ID.MAX_RECORD){
				throw (TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count));
			}

			Tab_FlagSetting _t1 = new Tab_FlagSetting ();
			_t1.m_BGColorIndex = System.Convert.ToInt32(valuesList[(int)_ID.ID_BGCOLORINDEX] as string);
			_t1.m_FGColorIndex = System.Convert.ToInt32(valuesList[(int)_ID.ID_FGCOLORINDEX] as string);
			// FlagIcon is stored as the raw cell text, and is null if the cell is not a string.
			_t1.m_FlagIcon = valuesList[(int)_ID.ID_FLAGICON] as string;
			_t1.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			
			// A key seen twice is logged before Add throws ArgumentException.
			if(_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, _t1);
		}
	};

	/// <summary>
	/// Holds one row of the weather fog table: three colour components, a mode, a density, and
	/// linear start and end values.
	/// </summary>
	[System.Serializable]
	public class Tab_Fog
	{
		//------------- IDX CODE -------------
		private enum _ID
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// The colour components come in R, G, B order at columns 2 to 4. The mode is at column
			/// 5, the density at 6, the linear start at 7 and the linear end at 8.
			/// </summary>
			ID_ID = 0,
			ID_FOGCOLOR_R = 2,
			ID_FOGCOLOR_G = 3,
			ID_FOGCOLOR_B = 4,
			ID_FOGMODE = 5,
			ID_FOGDENSITY = 6,
			ID_LINEAR_FOGSTART = 7,
			ID_LINEAR_FOGEND = 8,
			/// <summary>
			/// A row needs at least 9 columns, up to ID_LINEAR_FOGEND at 8.
			/// </summary>
			MAX_RECORD = 9,
		};

		//------------- IDX CODE -------------

		private const string TAB_FILE_DATA = "Table/client/weather/Fog.txt";

		//FogColor
		private int m_FogColorB;
		//FogColor
		private int m_FogColorG;
		//FogColor
		private int m_FogColorR;
		//FogDensity
		private float m_FogDensity;
		//FogMode
		private int m_FogMode;
		//ID
		private int m_ID;
		//LinearFogEnd
		private int m_LinearFogEnd;
		//LinearFogStart
		private int m_LinearFogStart;

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		public int FogColorB  { get { return m_FogColorB; } }
		public int FogColorG  { get { return m_FogColorG; } }
		public int FogColorR  { get { return m_FogColorR; } }
		/// <summary>
		/// FogDensity is the only float value among these tables and the only one parsed with a
		/// fixed culture.
		/// </summary>
		public float FogDensity  { get { return m_FogDensity; } }
		public int FogMode  { get { return m_FogMode; } }
		public int ID  { get { return m_ID; } }
		public int LinearFogEnd  { get { return m_LinearFogEnd; } }
		public int LinearFogStart  { get { return m_LinearFogStart; } }

		/// <summary>
		/// Same loader pattern: a false result from ReaderPList becomes a TableException.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if(false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)) {
				throw (TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile()));
			}
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			if(valuesList.Count < (int)_ID.MAX_RECORD){
				throw (TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count));
			}

			Tab_Fog _t1 = new Tab_Fog ();
			// The integer columns use Convert.ToInt32 with no culture argument, unlike the density
			// line.
			_t1.m_FogColorB = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOGCOLOR_B] as string);
			_t1.m_FogColorG = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOGCOLOR_G] as string);
			_t1.m_FogColorR = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOGCOLOR_R] as string);
			// Convert.ToSingle parses using the invariant culture, so a density written with a dot
			// as the decimal separator parses the same on every machine.
			_t1.m_FogDensity = System.Convert.ToSingle(valuesList[(int)_ID.ID_FOGDENSITY] as string, CultureInfo.InvariantCulture);
			// FogMode is kept as a plain integer. No check here limits it to particular values.
			_t1.m_FogMode = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOGMODE] as string);
			_t1.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			_t1.m_LinearFogEnd = System.Convert.ToInt32(valuesList[(int)_ID.ID_LINEAR_FOGEND] as string);
			_t1.m_LinearFogStart = System.Convert.ToInt32(valuesList[(int)_ID.ID_LINEAR_FOGSTART] as string);
			
			// A duplicate key is logged, then Add throws and the row is not stored.
			if(_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, _t1);
		}
	};

	/// <summary>
	/// Holds one row of the fog group table: a group ID and five fog values kept in a fixed-size
	/// array.
	/// </summary>
	[System.Serializable]
	public class Tab_FogGroup
	{
		//------------- IDX CODE -------------
		private enum _ID
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// Columns 2 to 6 hold the five fog values. The enum value minus 2 gives the array
			/// slot, so ID_FOG1 (2) goes to slot 0 and ID_FOG5 (6) to slot 4.
			/// </summary>
			ID_GROUPID = 0,
			ID_FOG1 = 2,
			ID_FOG2 = 3,
			ID_FOG3 = 4,
			ID_FOG4 = 5,
			ID_FOG5 = 6,
			MAX_RECORD = 7,
		};

		//GroupFog
		private int[] m_Fog = new int[5];

		//FogGroup
		private int m_GroupID;

		//------------- IDX CODE -------------

		private const string TAB_FILE_DATA = "Table/client/weather/FogGroup.txt";

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// Slots 0 to 4 return the stored value, and any other idx returns -1 instead of throwing.
		/// For example, GetFogbyIndex(5) gives -1 and GetFogbyIndex(4) gives the value from column
		/// 6.
		/// </summary>
		public int GetFogbyIndex(int idx)
		{
			if(idx>=0&&idx<5)
				{
					return m_Fog[idx];
				}
			return -1;
		}

		/// <summary>
		/// Returns 5, which matches the length of m_Fog and the bound that GetFogbyIndex checks, so
		/// the valid slots are 0 to GetFogCount() - 1.
		/// </summary>
		public int GetFogCount()
		{
			return 5;
		}

		public int GroupID  { get { return m_GroupID; } }

		/// <summary>
		/// Throws a TableException for the fog group file if ReaderPList returns false.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if(false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)) {
				throw (TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile()));
			}
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			if(valuesList.Count < (int)_ID.MAX_RECORD){
				throw (TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count));
			}

			// Each new instance gets its own five-slot array from the field initializer, so
			// records never share a fog array.
			Tab_FogGroup _t1 = new Tab_FogGroup ();
			// The slot assignments depend on ID_FOG1 to ID_FOG5 staying consecutive from 2. If a
			// column is moved, the matching offset here must change too.
			_t1.m_Fog[(int)_ID.ID_FOG1 - 2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOG1] as string);
			_t1.m_Fog[(int)_ID.ID_FOG2 - 2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOG2] as string);
			_t1.m_Fog[(int)_ID.ID_FOG3 - 2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOG3] as string);
			_t1.m_Fog[(int)_ID.ID_FOG4 - 2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOG4] as string);
			_t1.m_Fog[(int)_ID.ID_FOG5 - 2] = System.Convert.ToInt32(valuesList[(int)_ID.ID_FOG5] as string);
			_t1.m_GroupID = System.Convert.ToInt32(valuesList[(int)_ID.ID_GROUPID] as string);
			
			// A repeated group key is logged before Add throws ArgumentException.
			if(_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, _t1);
		}
	};

	/// <summary>
	/// Holds one row of the force shop table: an ID, a GoodsShow string and fifty integer goods
	/// entries.
	/// </summary>
	[System.Serializable]
	public class Tab_ForceShop
	{
		//------------- IDX CODE -------------
		private enum _ID
		{
			INVLAID_INDEX = -1,
			/// <summary>
			/// Column 2 holds GoodsShow as text, and the fifty goods columns run from 3 to 52.
			/// </summary>
			ID_ID = 0,
			ID_GOODSSHOW = 2,
			ID_GOODS_1 = 3,
			ID_GOODS_2 = 4,
			ID_GOODS_3 = 5,
			ID_GOODS_4 = 6,
			ID_GOODS_5 = 7,
			ID_GOODS_6 = 8,
			ID_GOODS_7 = 9,
			ID_GOODS_8 = 10,
			ID_GOODS_9 = 11,
			ID_GOODS_10 = 12,
			ID_GOODS_11 = 13,
			ID_GOODS_12 = 14,
			ID_GOODS_13 = 15,
			ID_GOODS_14 = 16,
			ID_GOODS_15 = 17,
			ID_GOODS_16 = 18,
			ID_GOODS_17 = 19,
			ID_GOODS_18 = 20,
			ID_GOODS_19 = 21,
			ID_GOODS_20 = 22,
			ID_GOODS_21 = 23,
			ID_GOODS_22 = 24,
			ID_GOODS_23 = 25,
			ID_GOODS_24 = 26,
			ID_GOODS_25 = 27,
			ID_GOODS_26 = 28,
			ID_GOODS_27 = 29,
			ID_GOODS_28 = 30,
			ID_GOODS_29 = 31,
			ID_GOODS_30 = 32,
			ID_GOODS_31 = 33,
			ID_GOODS_32 = 34,
			ID_GOODS_33 = 35,
			ID_GOODS_34 = 36,
			ID_GOODS_35 = 37,
			ID_GOODS_36 = 38,
			ID_GOODS_37 = 39,
			ID_GOODS_38 = 40,
			ID_GOODS_39 = 41,
			ID_GOODS_40 = 42,
			ID_GOODS_41 = 43,
			ID_GOODS_42 = 44,
			ID_GOODS_43 = 45,
			ID_GOODS_44 = 46,
			ID_GOODS_45 = 47,
			ID_GOODS_46 = 48,
			ID_GOODS_47 = 49,
			ID_GOODS_48 = 50,
			ID_GOODS_49 = 51,
			ID_GOODS_50 = 52,
			/// <summary>
			/// A row needs at least 53 columns, up to ID_GOODS_50 at 52.
			/// </summary>
			MAX_RECORD = 53,
		};

		//Goods
		private string m_GoodsShow;

		private int m_ID;

		//Goods
		private int[] m_Goods = new int[50];

		//------------- IDX CODE -------------

		private const string TAB_FILE_DATA = "Table/public/force_shop/ForceShop.txt";

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		public string GoodsShow  { get { return m_GoodsShow; } }

		/// <summary>
		/// Slots 0 to 49 are valid: GetGoodsbyIndex(0) returns the ID_GOODS_1 column and
		/// GetGoodsbyIndex(49) returns the ID_GOODS_50 column. Any other index returns -1.
		/// </summary>
		public int GetGoodsbyIndex(int idx)
		{
			if(idx>=0&&idx<50)
				{
					return m_Goods[idx];
				}
			return -1;
		}

		/// <summary>
		/// Returns 50, which matches the length of m_Goods and the bound in GetGoodsbyIndex.
		/// </summary>
		public int GetGoodsCount()
		{
			return 50;
		}

		public int ID  { get { return m_ID; } }

		/// <summary>
		/// Throws a TableException for the shop file if ReaderPList returns false; otherwise
		/// returns true.
		/// </summary>
		public static bool LoadTable(Dictionary<int, System.Object> _tab)
		{
			if(false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)) {
				throw (TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile()));
			}
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, System.Object> _object)
		{
			if(valuesList.Count < (int)_ID.MAX_RECORD){
				throw (TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count));
			}

			Tab_ForceShop _t1 = new Tab_ForceShop ();
			// GoodsShow is stored as raw text, and is null if the cell is not a string.
			_t1.m_GoodsShow = valuesList[(int)_ID.ID_GOODSSHOW] as string;
			// Subtracting 3 maps each goods column to its slot: ID_GOODS_1 (3) goes to 0 and
			// ID_GOODS_50 (52) to 49. An unparsable goods cell throws and drops the whole row.
			_t1.m_Goods[(int)_ID.ID_GOODS_1 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_1] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_2 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_2] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_3 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_3] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_4 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_4] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_5 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_5] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_6 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_6] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_7 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_7] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_8 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_8] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_9 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_9] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_10 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_10] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_11 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_11] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_12 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_12] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_13 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_13] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_14 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_14] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_15 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_15] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_16 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_16] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_17 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_17] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_18 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_18] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_19 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_19] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_20 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_20] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_21 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_21] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_22 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_22] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_23 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_23] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_24 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_24] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_25 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_25] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_26 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_26] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_27 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_27] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_28 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_28] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_29 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_29] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_30 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_30] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_31 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_31] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_32 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_32] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_33 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_33] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_34 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_34] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_35 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_35] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_36 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_36] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_37 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_37] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_38 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_38] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_39 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_39] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_40 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_40] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_41 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_41] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_42 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_42] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_43 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_43] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_44 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_44] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_45 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_45] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_46 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_46] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_47 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_47] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_48 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_48] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_49 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_49] as string);
			_t1.m_Goods[(int)_ID.ID_GOODS_50 - 3] = System.Convert.ToInt32(valuesList[(int)_ID.ID_GOODS_50] as string);
			// ID is parsed last from column 0, but a bad ID cell still throws before anything is
			// added to the dictionary.
			_t1.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			
			// A duplicate shop key is logged, and the Add below then throws, so loading stops at
			// that row.
			if(_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey, _t1);
		}
	};
}
