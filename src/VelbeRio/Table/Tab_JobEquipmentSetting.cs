/*
 * Loads the job equipment setting table into Tab_JobEquipmentSetting objects, one per row, each
 * holding an ID, ten weapon values, three armor values and three single values. LoadTable gives
 * SerializableTable to TableManager.ReaderPList as the per-row callback. SerializableTable reads
 * the row by _ID column positions into a new object and adds it under the supplied key. After
 * loading, the values are reachable only through the read-only properties and the bounds-checked
 * array getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace VelbeRio.Table
{
	[SerializableAttribute]
	public class Tab_JobEquipmentSetting
	{
		private const string TAB_FILE_DATA = "Table/public/equipment/JobEquipmentSetting.txt";


		public Tab_JobEquipmentSetting()
		{

		}


		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}


		public int Bugle
		{
			get
			{
				return m_Bugle;
			}
		}


		public int ID
		{
			get
			{
				return m_ID;
			}
		}


		public int Ornaments
		{
			get
			{
				return m_Ornaments;
			}
		}


		public int Standard
		{
			get
			{
				return m_Standard;
			}
		}



		/// <summary>
		/// Valid indices are 0 to 2; any other index returns -1.
		/// </summary>
		public int GetArmorbyIndex( int idx )
		{
			if( idx >= 0 && idx < 3 )
			{
				return m_Armor[idx];
			}
			return -1;
		}

		public int GetArmorCount()
		{
			return 3;
		}


		/// <summary>
		/// Indices 0 to 9 map to columns ID_WEAPON_1 (2) through ID_WEAPON_10 (11); outside that
		/// range the result is -1.
		/// </summary>
		public int GetWeaponbyIndex( int idx )
		{
			if( idx >= 0 && idx < 10 )
			{
				return m_Weapon[idx];
			}
			return -1;
		}

		public int GetWeaponCount()
		{
			return 10;
		}



		public static bool LoadTable(Dictionary<int, object> _tab)
		{
			if( !TableManager.ReaderPList( 
					 GetInstanceFile(),
			         new SerializableTable( SerializableTable ),
			         _tab ) )
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		/// <summary>
		/// Each row needs at least 18 cells. A non-string cell gives 0, non-numeric text throws
		/// FormatException, and a repeated key is logged before Add throws.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			if( ( int )_ID.MAX_RECORD > valuesList.Count )
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
						 GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}
			
			
			Tab_JobEquipmentSetting pTable = new Tab_JobEquipmentSetting();
						
			pTable.m_Armor[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_ARMOR_1] as string );
			pTable.m_Armor[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_ARMOR_2] as string );
			pTable.m_Armor[2] =  Convert.ToInt32(valuesList[(int)_ID.ID_ARMOR_3] as string );
			pTable.m_Bugle =  Convert.ToInt32(valuesList[(int)_ID.ID_BUGLE] as string );
			pTable.m_ID =  Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string );
			pTable.m_Ornaments =  Convert.ToInt32(valuesList[(int)_ID.ID_ORNAMENTS] as string );
			pTable.m_Standard =  Convert.ToInt32(valuesList[(int)_ID.ID_STANDARD] as string );
			pTable.m_Weapon[0] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_1] as string );
			pTable.m_Weapon[1] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_2] as string );
			pTable.m_Weapon[2] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_3] as string );
			pTable.m_Weapon[3] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_4] as string );
			pTable.m_Weapon[4] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_5] as string );
			pTable.m_Weapon[5] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_6] as string );
			pTable.m_Weapon[6] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_7] as string );
			pTable.m_Weapon[7] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_8] as string );
			pTable.m_Weapon[8] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_9] as string );
			pTable.m_Weapon[9] =  Convert.ToInt32(valuesList[(int)_ID.ID_WEAPON_10] as string );
			
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log(nkey.ToString());
			}
			
			_object.Add( nkey, pTable );
		}
		
		
		/// <summary>
		/// Column 1 is never read because ID_WEAPON_1 is pinned to 2. Weapons occupy columns 2 to
		/// 11 and armor 12 to 14, followed by bugle at 15, standard at 16 and ornaments at 17, so
		/// MAX_RECORD is 18.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_WEAPON_1 = 2,
			ID_WEAPON_2,
			ID_WEAPON_3,
			ID_WEAPON_4,
			ID_WEAPON_5,
			ID_WEAPON_6,
			ID_WEAPON_7,
			ID_WEAPON_8,
			ID_WEAPON_9,
			ID_WEAPON_10,
			ID_ARMOR_1,
			ID_ARMOR_2,
			ID_ARMOR_3,
			ID_BUGLE,
			ID_STANDARD,
			ID_ORNAMENTS,
			MAX_RECORD
		}
		
		/// <summary>
		/// The array sizes 3 and 10 must stay in step with the getter bounds, the Count methods and
		/// the enum members.
		/// </summary>
		private int[] m_Armor = new int[ 3 ];
		private int m_Bugle;
		private int m_ID;
		private int m_Ornaments;
		private int m_Standard;
		private int[] m_Weapon = new int[ 10 ];
	}
}
