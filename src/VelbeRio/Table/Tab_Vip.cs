/*
 * Turns rows of the VIP table into read-only Tab_Vip records in a caller's dictionary keyed by
 * integer, following the same LoadTable and SerializableTable path as the other table classes
 * here. Each record holds an ID, a level, a time and ten privilege values, kept in an array that
 * is read by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Updater;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_Vip
    {
		const string TAB_FILE_DATA = "Table/public/iap/Vip.txt";
		enum _ID
		{
			INVLAID_INDEX         = -1,
			/// <summary>
			/// Column 1 is skipped: ID_LEVEL is 2, ID_TIME is 3, the ten privileges are 4 through
			/// 13, and MAX_RECORD is 14.
			/// </summary>
			ID_ID,ID_LEVEL = 2,
			ID_TIME,
			ID_PRIVILEGE_1,
			ID_PRIVILEGE_2,
			ID_PRIVILEGE_3,
			ID_PRIVILEGE_4,
			ID_PRIVILEGE_5,
			ID_PRIVILEGE_6,
			ID_PRIVILEGE_7,
			ID_PRIVILEGE_8,
			ID_PRIVILEGE_9,
			ID_PRIVILEGE_10,
			MAX_RECORD,
		}

		private int			m_ID;
		private int			m_Level;
		/// <summary>
		/// Slot k holds the column of ID_PRIVILEGE_(k+1), so slot 0 is column 4 and slot 9 is
		/// column 13.
		/// </summary>
		private int[]		m_Privilege			= new int[10];
		private int			m_Time;
		public 	Tab_Vip()
		{

		}

		//get file name
		public static	string		GetInstanceFile( ) { return TAB_FILE_DATA;}
		//get value
	    public int ID { get { return m_ID; } }
		public int Level { get { return m_Level; } }
		/// <summary>
		/// Returns -1 for any index outside 0 to 9; GetPrivilegebyIndex(10) gives -1, and
		/// GetPrivilegebyIndex(0) gives the value parsed from column 4.
		/// </summary>
		public int GetPrivilegebyIndex( int idx )
		{
			if( idx >= 0 && idx < 10 )
			{
				return m_Privilege[idx];
			}
			return -1;
		}

		/// <summary>
		/// Fixed at 10, the length of m_Privilege, so every index from 0 to count minus 1 is valid.
		/// </summary>
		public int GetPrivilegeCount()
		{
			return 10;
		}
		public int Time { get { return m_Time; } }
		// static
		public static bool LoadTable( Dictionary<int, object> _tab)
		{
			if( TableManager.ReaderPList( GetInstanceFile(), SerializableTable, _tab) == false)
			{
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
            return true;
		}

		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object)
		{
			// A row needs at least 14 columns; any extra columns are ignored.
			if(  (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
			}

			Tab_Vip obj = new Tab_Vip();
            obj.m_ID = System.Convert.ToInt32(valuesList[(int)(_ID.ID_ID)] as string);
            obj.m_Level = System.Convert.ToInt32(valuesList[(int)(_ID.ID_LEVEL)] as string);

            obj.m_Privilege[0] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_1)] as string);
            obj.m_Privilege[1] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_2)] as string);
            obj.m_Privilege[2] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_3)] as string);
            obj.m_Privilege[3] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_4)] as string);
            obj.m_Privilege[4] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_5)] as string);
            obj.m_Privilege[5] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_6)] as string);
            obj.m_Privilege[6] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_7)] as string);
            obj.m_Privilege[7] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_8)] as string);
            obj.m_Privilege[8] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_9)] as string);
            obj.m_Privilege[9] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_PRIVILEGE_10)] as string);

            obj.m_Time = System.Convert.ToInt32(valuesList[(int)(_ID.ID_TIME)] as string);
            // A repeated key is logged, then Add throws and the earlier record stays.
            if (_object.ContainsKey(nkey) == true)
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, obj);

		}
	}
}
