/*
 * Turns rows of the weather group table into read-only Tab_WeatherGroup records in a caller's
 * dictionary keyed by integer, through the same LoadTable and SerializableTable path as the other
 * table classes here. Each record holds a group ID and six sequence IDs, which are read by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Updater;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_WeatherGroup
    {
		const string TAB_FILE_DATA = "Table/client/weather/WeatherGroup.txt";
		enum _ID
		{
			INVLAID_INDEX         = -1,
			/// <summary>
			/// Column 1 is skipped: ID_SEQID_1 is 2, ID_SEQID_6 is 7, and MAX_RECORD is 8.
			/// </summary>
			ID_GROUPID,ID_SEQID_1 = 2,
			ID_SEQID_2,
			ID_SEQID_3,
			ID_SEQID_4,
			ID_SEQID_5,
			ID_SEQID_6,
			MAX_RECORD,
		}

		private int			m_GroupID;
		private int[]		m_SeqID				= new int[6];
		public 	Tab_WeatherGroup()
		{

		}

		//get file name
		public static	string		GetInstanceFile( ) { return TAB_FILE_DATA;}
		//get value
	    public int GroupID { get { return m_GroupID; } }
		/// <summary>
		/// Slot k comes from column k+2; any index outside 0 to 5 returns -1, so GetSeqIDbyIndex(6)
		/// gives -1.
		/// </summary>
		public int GetSeqIDbyIndex( int idx )
		{
			if( idx >= 0 && idx < 6 )
			{
				return m_SeqID[idx];
			}
			return -1;
		}

		public int GetSeqIDCount()
		{
			return 6;
		}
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
			// A row needs at least 8 columns; any extra columns are ignored.
			if(  (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
			}

			Tab_WeatherGroup obj = new Tab_WeatherGroup();
            obj.m_GroupID = System.Convert.ToInt32(valuesList[(int)(_ID.ID_GROUPID)] as string);

            obj.m_SeqID[0] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SEQID_1)] as string);
            obj.m_SeqID[1] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SEQID_2)] as string);
            obj.m_SeqID[2] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SEQID_3)] as string);
            obj.m_SeqID[3] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SEQID_4)] as string);
            obj.m_SeqID[4] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SEQID_5)] as string);
            obj.m_SeqID[5] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SEQID_6)] as string);
            // A repeated key is logged, then Add throws and the earlier record stays.
            if (_object.ContainsKey(nkey) == true)
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, obj);

		}
	}
}
