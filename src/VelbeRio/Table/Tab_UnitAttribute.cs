/*
 * Turns rows of the unit attribute text table into read-only Tab_UnitAttribute records, stored in
 * a caller's dictionary by integer key. LoadTable passes the table path and the SerializableTable
 * method to TableManager.ReaderPList, and turns a false result into a thrown TableException.
 * SerializableTable checks the row's column count, parses the columns named by _ID into private
 * int fields, and adds the new record under nkey. The public properties only read those fields, so
 * a record does not change after it is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Updater;

namespace VelbeRio.Table
{
    /// <summary>
    /// Callback shape matched by the SerializableTable method of every table class here: one row's
    /// column values as an ArrayList, the row's key, and the dictionary that the built record goes
    /// into.
    /// </summary>
    public delegate void SerializableTable(ArrayList valuesList, int skey, Dictionary<int, object> _object);

    [Serializable]
	public class Tab_UnitAttribute
    {
		/// <summary>
		/// Path handed to ReaderPList, reached through GetInstanceFile.
		/// </summary>
		const string TAB_FILE_DATA = "Table/public/army/Unit_Attribute.txt";
		/// <summary>
		/// Maps each field to its column index within a row.
		/// </summary>
		enum _ID
		{
			INVLAID_INDEX         = -1,
			/// <summary>
			/// ID_ID is column 0 and ID_ISNPC jumps to 2, so column 1 is never read; the members
			/// after it count up by one, which puts MAX_RECORD at 32.
			/// </summary>
			ID_ID,ID_ISNPC = 2,
			ID_UNITGROUP,
			ID_DB_SAVE_ID,
			ID_AI_ID,
			ID_DISPLAY_NAME,
			ID_MEDAL,
			ID_UNIT_FEATURE,
			ID_LEADERPORTRAIT,
			ID_PORTRAIT,
			ID_PREFAB,
			ID_POINT,
			ID_DEATH,
			ID_HERORELIVETIME,
			ID_RELIVETIMECOSTCOIN,
			ID_LEADSHIP,
			ID_MAXSP,
			ID_LEVEL,
			ID_NEXT,
			ID_LVUP_LIMIT,
			ID_EXP,
			ID_LVUP_TIME,
			ID_IAP,
			ID_COIN,
			ID_SOUL,
			ID_SOLDIER,
			ID_POWER,
			ID_POWER_MAX,
			ID_HP,
			ID_HP_MAX,
			ID_PUBLICATTRIBUTE,
			/// <summary>
			/// Minimum column count a row must have; because of the jump above, it is one more than
			/// the last index read, which is 31.
			/// </summary>
			MAX_RECORD,
		}

		/// <summary>
		/// Each field holds one parsed column and is written only by SerializableTable.
		/// </summary>
		private int			m_AIId;
		private int			m_DBSaveId;
		private int			m_HeroReliveTime;
		private int			m_IsNpc;
		private int			m_LeadShip;
		private int			m_LeaderPortrait;
		private int			m_MaxSP;
		private int			m_Next;
		private int			m_PublicAttribute;
		private int			m_ReliveTimeCostCoin;
		private int			m_UnitGroup;
		private int			m_Coin;
		private int			m_Death;
		private int			m_DisplayName;
		private int			m_Exp;
		private int			m_Hp;
		private int			m_HpMax;
		private int			m_Iap;
		private int			m_Id;
		private int			m_Level;
		private int			m_LvupLimit;
		private int			m_LvupTime;
		private int			m_Medal;
		private int			m_Point;
		private int			m_Portrait;
		private int			m_Power;
		private int			m_PowerMax;
		private int			m_Prefab;
		private int			m_Soldier;
		private int			m_Soul;
		private int			m_UnitFeature;
		/// <summary>
		/// Leaves every field at 0; records get their values from SerializableTable.
		/// </summary>
		public 	Tab_UnitAttribute()
		{

		}

		//get file name
		public static	string		GetInstanceFile( ) { return TAB_FILE_DATA;}
		//get value
	    public int AIId { get { return m_AIId; } }
		public int DBSaveId { get { return m_DBSaveId; } }
		public int HeroReliveTime { get { return m_HeroReliveTime; } }
		public int IsNpc { get { return m_IsNpc; } }
		public int LeadShip { get { return m_LeadShip; } }
		public int LeaderPortrait { get { return m_LeaderPortrait; } }
		public int MaxSP { get { return m_MaxSP; } }
		public int Next { get { return m_Next; } }
		public int PublicAttribute { get { return m_PublicAttribute; } }
		public int ReliveTimeCostCoin { get { return m_ReliveTimeCostCoin; } }
		public int UnitGroup { get { return m_UnitGroup; } }
		public int Coin { get { return m_Coin; } }
		public int Death { get { return m_Death; } }
		public int DisplayName { get { return m_DisplayName; } }
		public int Exp { get { return m_Exp; } }
		public int Hp { get { return m_Hp; } }
		public int HpMax { get { return m_HpMax; } }
		public int Iap { get { return m_Iap; } }
		public int Id { get { return m_Id; } }
		public int Level { get { return m_Level; } }
		public int LvupLimit { get { return m_LvupLimit; } }
		public int LvupTime { get { return m_LvupTime; } }
		public int Medal { get { return m_Medal; } }
		public int Point { get { return m_Point; } }
		public int Portrait { get { return m_Portrait; } }
		public int Power { get { return m_Power; } }
		public int PowerMax { get { return m_PowerMax; } }
		public int Prefab { get { return m_Prefab; } }
		public int Soldier { get { return m_Soldier; } }
		public int Soul { get { return m_Soul; } }
		public int UnitFeature { get { return m_UnitFeature; } }
		// static
		public static bool LoadTable( Dictionary<int, object> _tab)
		{
			// ReaderPList receives SerializableTable as its row callback; a false return becomes a
			// thrown TableException, so LoadTable never returns false.
			if( TableManager.ReaderPList( GetInstanceFile(), SerializableTable, _tab) == false)
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
            return true;
		}

		/// <summary>
		/// Builds one record from a row and adds it to _object under nkey; a short row or a column
		/// that fails to parse throws before Add, so nothing is added.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Only too few columns fail: a 31-column row throws, while a row of 32 or more columns
			// passes and any columns past index 31 are ignored.
			if(  (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
			}

			Tab_UnitAttribute obj = new Tab_UnitAttribute();
            // Each column is cast with as string, so a non-string entry becomes null, which
            // Convert.ToInt32 turns into 0. Text such as "15" gives 15, text that is not an
            // integer throws FormatException, and a value outside int range throws
            // OverflowException. Every assignment below follows the same pattern.
            obj.m_AIId = System.Convert.ToInt32(valuesList[(int)(_ID.ID_AI_ID)] as string);
            obj.m_DBSaveId = System.Convert.ToInt32(valuesList[(int)(_ID.ID_DB_SAVE_ID)] as string);
            obj.m_HeroReliveTime = System.Convert.ToInt32(valuesList[(int)(_ID.ID_HERORELIVETIME)] as string);
            obj.m_IsNpc = System.Convert.ToInt32(valuesList[(int)(_ID.ID_ISNPC)] as string);
            obj.m_LeadShip = System.Convert.ToInt32(valuesList[(int)(_ID.ID_LEADSHIP)] as string);
            obj.m_LeaderPortrait = System.Convert.ToInt32(valuesList[(int)(_ID.ID_LEADERPORTRAIT)] as string);
            obj.m_MaxSP = System.Convert.ToInt32(valuesList[(int)(_ID.ID_MAXSP)] as string);
            obj.m_Next = System.Convert.ToInt32(valuesList[(int)(_ID.ID_NEXT)] as string);
            obj.m_PublicAttribute = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PUBLICATTRIBUTE)] as string);
            obj.m_ReliveTimeCostCoin = System.Convert.ToInt32(valuesList[(int)(_ID.ID_RELIVETIMECOSTCOIN)] as string);
            obj.m_UnitGroup = System.Convert.ToInt32(valuesList[(int)(_ID.ID_UNITGROUP)] as string);
            obj.m_Coin = System.Convert.ToInt32(valuesList[(int)(_ID.ID_COIN)] as string);
            obj.m_Death = System.Convert.ToInt32(valuesList[(int)(_ID.ID_DEATH)] as string);
            obj.m_DisplayName = System.Convert.ToInt32(valuesList[(int)(_ID.ID_DISPLAY_NAME)] as string);
            obj.m_Exp = System.Convert.ToInt32(valuesList[(int)(_ID.ID_EXP)] as string);
            obj.m_Hp = System.Convert.ToInt32(valuesList[(int)(_ID.ID_HP)] as string);
            obj.m_HpMax = System.Convert.ToInt32(valuesList[(int)(_ID.ID_HP_MAX)] as string);
            obj.m_Iap = System.Convert.ToInt32(valuesList[(int)(_ID.ID_IAP)] as string);
            obj.m_Id = System.Convert.ToInt32(valuesList[(int)(_ID.ID_ID)] as string);
            obj.m_Level = System.Convert.ToInt32(valuesList[(int)(_ID.ID_LEVEL)] as string);
            obj.m_LvupLimit = System.Convert.ToInt32(valuesList[(int)(_ID.ID_LVUP_LIMIT)] as string);
            obj.m_LvupTime = System.Convert.ToInt32(valuesList[(int)(_ID.ID_LVUP_TIME)] as string);
            obj.m_Medal = System.Convert.ToInt32(valuesList[(int)(_ID.ID_MEDAL)] as string);
            obj.m_Point = System.Convert.ToInt32(valuesList[(int)(_ID.ID_POINT)] as string);
            obj.m_Portrait = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PORTRAIT)] as string);
            obj.m_Power = System.Convert.ToInt32(valuesList[(int)(_ID.ID_POWER)] as string);
            obj.m_PowerMax = System.Convert.ToInt32(valuesList[(int)(_ID.ID_POWER_MAX)] as string);
            obj.m_Prefab = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PREFAB)] as string);
            obj.m_Soldier = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SOLDIER)] as string);
            obj.m_Soul = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SOUL)] as string);
            obj.m_UnitFeature = System.Convert.ToInt32(valuesList[(int)(_ID.ID_UNIT_FEATURE)] as string);

            // A repeated key is logged first; Dictionary.Add then throws ArgumentException, so the
            // earlier record for that key stays and the exception leaves SerializableTable.
            if (_object.ContainsKey(nkey) == true)
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, obj);

		}
	}
}
