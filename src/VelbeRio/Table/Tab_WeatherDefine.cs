/*
 * Turns rows of the weather definition table into read-only Tab_WeatherDefine records in a
 * caller's dictionary keyed by integer, through the same LoadTable and SerializableTable path as
 * the other table classes here. Each record keeps one string column as it is and parses an ID plus
 * six float columns.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Updater;

namespace VelbeRio.Table
{
    [Serializable]
	public class Tab_WeatherDefine
    {
		/// <summary>
		/// Table path read through GetInstanceFile and passed to ReaderPList.
		/// </summary>
		const string TAB_FILE_DATA = "Table/client/weather/WeatherDefine.txt";
		enum _ID
		{
			INVLAID_INDEX         = -1,
			/// <summary>
			/// Column 1 is skipped: ID_EFFECTPATH is 2, the six float columns are 3 through 8, and
			/// MAX_RECORD is 9.
			/// </summary>
			ID_ID,ID_EFFECTPATH = 2,
			ID_PX,
			ID_PY,
			ID_PZ,
			ID_RX,
			ID_RY,
			ID_RZ,
			MAX_RECORD,
		}

		private string		m_EffectPath;
		private int			m_ID;
		private float		m_Px;
		private float		m_Py;
		private float		m_Pz;
		private float		m_Rx;
		private float		m_Ry;
		private float		m_Rz;

		public 	Tab_WeatherDefine()
		{

		}

		//get file name
		public static	string		GetInstanceFile( ) { return TAB_FILE_DATA;}
		//get value
	    public string EffectPath { get { return m_EffectPath; } }
		public int ID { get { return m_ID; } }
		public float Px { get { return m_Px; } }
		public float Py { get { return m_Py; } }
		public float Pz { get { return m_Pz; } }
		public float Rx { get { return m_Rx; } }
		public float Ry { get { return m_Ry; } }
		public float Rz { get { return m_Rz; } }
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
			// A row needs at least 9 columns; any extra columns are ignored.
			if(  (int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
			}

			Tab_WeatherDefine obj = new Tab_WeatherDefine();
            // Stored without conversion; a non-string entry makes EffectPath null rather than
            // throwing.
            obj.m_EffectPath = valuesList[(int)(_ID.ID_EFFECTPATH)] as string;
            obj.m_ID = System.Convert.ToInt32(valuesList[(int)(_ID.ID_ID)] as string);
            // Convert.ToSingle parses with the invariant culture, so the file's decimal point reads
            // the same on every locale.
            obj.m_Px = System.Convert.ToSingle(valuesList[(int)(_ID.ID_PX)] as string, CultureInfo.InvariantCulture);
            // A null column yields 0, while text that is not a number throws FormatException;
            // "1.5" reads as 1.5 whatever the device's culture is.
            obj.m_Py = System.Convert.ToSingle(valuesList[(int)(_ID.ID_PY)] as string, CultureInfo.InvariantCulture);
            obj.m_Pz = System.Convert.ToSingle(valuesList[(int)(_ID.ID_PZ)] as string, CultureInfo.InvariantCulture);
            obj.m_Rx = System.Convert.ToSingle(valuesList[(int)(_ID.ID_RX)] as string, CultureInfo.InvariantCulture);
            obj.m_Ry = System.Convert.ToSingle(valuesList[(int)(_ID.ID_RY)] as string, CultureInfo.InvariantCulture);
            obj.m_Rz = System.Convert.ToSingle(valuesList[(int)(_ID.ID_RZ)] as string, CultureInfo.InvariantCulture);
            // A repeated key is logged, then Add throws and the earlier record stays.
            if (_object.ContainsKey(nkey) == true)
            {
                Debug.Log(nkey.ToString());
            }
            _object.Add(nkey, obj);

		}
	}
}
