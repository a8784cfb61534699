/*
 * Builds Tab_EnemyGroup records from lists of cells in an army table. Each record holds a group
 * ID, an army name stored as an int, a hero count, a hero timing value and a drop value. It also
 * holds two class entries, each with a class value, a percentage and a maximum count. LoadTable
 * gives TableManager.ReaderPList the file path, SerializableTable as callback and the dictionary
 * to fill, and turns a false result into a TableException. SerializableTable needs at least 12
 * cells; it parses them into a new record and adds it under the key passed in.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace VelbeRio.Table
{
	///<summary>
	///<<EnemyGroup.txt>>Auto Make By Table Maker Tools
	///</summary>
	[Serializable]
	public class Tab_EnemyGroup
	{
		private const string TAB_FILE_DATA     = "Table/public/army/EnemyGroup.txt";
		
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		/// <summary>
		/// The two class entries sit in triples of class, percentage and maximum count: class 1 at
		/// columns 5, 6 and 7, class 2 at 8, 9 and 10. The drop value comes last, at column 11.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_GROUP_ID = 0,
			ID_ARMYNAME = 2,
			ID_HERO = 3,
			ID_HEROGOFIGHT = 4,
			ID_CLASS_1 = 5,
			ID_PERCENTAGE_1 = 6,
			ID_CLASSMAXNUMBER_1 = 7,
			ID_CLASS_2 = 8,
			ID_PERCENTAGE_2 = 9,
			ID_CLASSMAXNUMBER_2 = 10,
			ID_ARMYDROP = 11,
			MAX_RECORD = 12,
		};
		
		
		
		private int m_ArmyDrop;					//TableIDComment(ArmyDrop)
		private int m_ArmyName;					//军团名称Comment(ArmyName)
		private int[] m_ClassMaxNumber = new int[2];					//职业%d限制数量Comment(ClassMaxNumber)
		private int[] m_Class = new int[2];					//职业%dComment(Class)
		private int m_GroupId;					//ID（唯一）Comment(GroupId)
		private int m_Hero;					//老兵数量Comment(Hero)
		private int m_HeroGoFight;					//老兵出战时机（回合数）Comment(HeroGoFight)
		/// <summary>
		/// Parsed as floats; an out-of-range lookup returns 0f rather than the -1 used by the int
		/// getters.
		/// </summary>
		private float[] m_Percentage = new float[2];					//职业%d出现百分比Comment(Percentage)
		
		
		public Tab_EnemyGroup()
		{
		}

		public int ArmyDrop
		{
			get
			{
				return m_ArmyDrop;
			}
		}

		public int ArmyName
		{
			get
			{
				return m_ArmyName;
			}
		}

		
		public int GetClassMaxNumberbyIndex(int idx)
		{
			// Only indices 0 and 1 are valid; anything else yields -1.
			if(idx < 0 || idx >= 2) return -1;
			return m_ClassMaxNumber[idx];
		}

		public int GetClassMaxNumberCount()
		{
			return 2;
		}
		
		
		public int GetClassbyIndex(int idx)
		{
			if(idx < 0 || idx >= 2) return -1;
			return m_Class[idx];
		}

		public int GetClassCount()
		{
			return 2;
		}
		
		

		public int GroupId
		{
			get
			{
				return m_GroupId;
			}
		}

		public int Hero
		{
			get
			{
				return m_Hero;
			}
		}

		public int HeroGoFight
		{
			get
			{
				return m_HeroGoFight;
			}
		}

		
		public float GetPercentagebyIndex(int idx)
		{
			if(idx < 0 || idx >= 2) return 0f;
			return m_Percentage[idx];
		}

		public int GetPercentageCount()
		{
			return 2;
		}
		
		
		

		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if (!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab))
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}

			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// Lists of more than 12 cells pass this check, and the extra cells are never read.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			}
			
			Tab_EnemyGroup temp							= new Tab_EnemyGroup();
			// Fields are assigned in name order, not column order; the enum values decide which
			// cell each one reads.
			temp.m_ArmyDrop							= Convert.ToInt32(valuesList[(int)_ID.ID_ARMYDROP] as string);
			temp.m_ArmyName							= Convert.ToInt32(valuesList[(int)_ID.ID_ARMYNAME] as string);
			temp.m_ClassMaxNumber[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_CLASSMAXNUMBER_1] as string);
			temp.m_ClassMaxNumber[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_CLASSMAXNUMBER_2] as string);
			temp.m_Class[0]								= Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_1] as string);
			temp.m_Class[1]								= Convert.ToInt32(valuesList[(int)_ID.ID_CLASS_2] as string);
			temp.m_GroupId							= Convert.ToInt32(valuesList[(int)_ID.ID_GROUP_ID] as string);
			// A non-string cell becomes null through as and converts to 0, while empty or
			// non-numeric text throws FormatException.
			temp.m_Hero							= Convert.ToInt32(valuesList[(int)_ID.ID_HERO] as string);
			temp.m_HeroGoFight							= Convert.ToInt32(valuesList[(int)_ID.ID_HEROGOFIGHT] as string);
			// Parsing uses the invariant culture's decimal point.
			temp.m_Percentage[0]								= Convert.ToSingle(valuesList[(int)_ID.ID_PERCENTAGE_1] as string, CultureInfo.InvariantCulture);
			temp.m_Percentage[1]								= Convert.ToSingle(valuesList[(int)_ID.ID_PERCENTAGE_2] as string, CultureInfo.InvariantCulture);
			
			
			// A repeated key is logged, then Add throws ArgumentException.
			if(_object.ContainsKey(nkey))
			{
				UnityEngine.Debug.Log(nkey);
			}
			
			// Stored under nkey; m_GroupId is parsed separately and not checked against it.
			_object.Add(nkey, temp);
		}
	}
}
