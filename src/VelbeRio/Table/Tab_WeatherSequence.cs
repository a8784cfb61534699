/*
 * Turns rows of the weather sequence table into read-only Tab_WeatherSequence records in a
 * caller's dictionary keyed by integer, through the same LoadTable and SerializableTable path as
 * the other table classes here. Each record holds a sequence ID and four slots. Each slot has a
 * control value and a minimum and maximum close time, kept in three parallel arrays that share one
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Updater;

namespace VelbeRio.Table
{
	[Serializable]
	public class Tab_WeatherSequence
    {
		const string TAB_FILE_DATA = "Table/client/weather/WeatherSequence.txt";
		enum _ID
		{
			INVLAID_INDEX         = -1,
			/// <summary>
			/// Column 1 is skipped; from column 2 onward the columns come in triples of control,
			/// minimum and maximum, so slot k sits at columns 2+3k to 4+3k and MAX_RECORD is 14.
			/// </summary>
			ID_SEQID,ID_CONTROL1 = 2,
			ID_CLOSETIME_MIN1,
			ID_CLOSETIME_MAX1,
			ID_CONTROL2,
			ID_CLOSETIME_MIN2,
			ID_CLOSETIME_MAX2,
			ID_CONTROL3,
			ID_CLOSETIME_MIN3,
			ID_CLOSETIME_MAX3,
			ID_CONTROL4,
			ID_CLOSETIME_MIN4,
			ID_CLOSETIME_MAX4,
			MAX_RECORD,
		}

		private int			m_SeqID;
		/// <summary>
		/// All three arrays have length 4, and index k of each comes from the same triple; slot 2,
		/// for example, reads columns 8, 9 and 10.
		/// </summary>
		private int[]		m_CloseTimeMax		= new int[4];
		private int[]		m_CloseTimeMin		= new int[4];
		private int[]		m_Control			= new int[4];
		public 	Tab_WeatherSequence()
		{

		}

		//get file name
		public static	string		GetInstanceFile( ) { return TAB_FILE_DATA;}
		//get value
		public int GetCloseTimeMaxbyIndex( int idx )
		{
			// Indexes outside 0 to 3 return -1, as they do in the two other getters below.
			if( idx >= 0 && idx < 4 )
			{
				return m_CloseTimeMax[idx];
			}
			return -1;
		}

		public int GetCloseTimeMaxCount()
		{
			return 4;
		}
		public int GetCloseTimeMinbyIndex( int idx )
		{
			if( idx >= 0 && idx < 4 )
			{
				return m_CloseTimeMin[idx];
			}
			return -1;
		}

		public int GetCloseTimeMinCount()
		{
			return 4;
		}
		public int GetControlbyIndex( int idx )
		{
			if( idx >= 0 && idx < 4 )
			{
				return m_Control[idx];
			}
			return -1;
		}

		public int GetControlCount()
		{
			return 4;
		}
	    public int SeqID { get { return m_SeqID; } }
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

			Tab_WeatherSequence obj = new Tab_WeatherSequence();
            // Each column is parsed on its own, so a non-string entry becomes 0 and text that is
            // not an integer throws FormatException.
            obj.m_CloseTimeMax[0] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CLOSETIME_MAX1)] as string);
            obj.m_CloseTimeMax[1] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CLOSETIME_MAX2)] as string);
            obj.m_CloseTimeMax[2] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CLOSETIME_MAX3)] as string);
            obj.m_CloseTimeMax[3] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CLOSETIME_MAX4)] as string);

            obj.m_CloseTimeMin[0] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CLOSETIME_MIN1)] as string);
            obj.m_CloseTimeMin[1] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CLOSETIME_MIN2)] as string);
            obj.m_CloseTimeMin[2] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CLOSETIME_MIN3)] as string);
            obj.m_CloseTimeMin[3] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CLOSETIME_MIN4)] as string);

            obj.m_Control[0] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CONTROL1)] as string);
            obj.m_Control[1] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CONTROL2)] as string);
            obj.m_Control[2] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CONTROL3)] as string);
            obj.m_Control[3] = System.Convert.ToInt32(valuesList[(int)(_ID.ID_CONTROL4)] as string);
            obj.m_SeqID = System.Convert.ToInt32(valuesList[(int)(_ID.ID_SEQID)] as string);
            // A repeated key is logged, then Add throws and the earlier record stays.
            if (_object.ContainsKey(nkey) == true)
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, obj);

		}
	}
}
