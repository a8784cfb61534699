/*
 * Loads the languages text table into Tab_Languages objects, one per row, each with an integer ID
 * and one text per language column. TableManager.ReaderPList calls SerializableTable for each row,
 * and SerializableTable stores the parsed object in the dictionary it receives under the supplied
 * key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace VelbeRio.Table
{
	[SerializableAttribute]
	public class Tab_Languages
	{
		private const string TAB_FILE_DATA = "Table/public/Languages.txt";


		public Tab_Languages()
		{

		}


		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}


		public int ID
		{
			get
			{
				return m_ID;
			}
		}


		public string De
		{
			get
			{
				return m_De;
			}
		}


		public string En
		{
			get
			{
				return m_En;
			}
		}


		public string Fr
		{
			get
			{
				return m_Fr;
			}
		}


		public string Ja
		{
			get
			{
				return m_Ja;
			}
		}


		public string Ko
		{
			get
			{
				return m_Ko;
			}
		}


		public string Pt
		{
			get
			{
				return m_Pt;
			}
		}


		public string ZhHans
		{
			get
			{
				return m_ZhHans;
			}
		}


		public string ZhHant
		{
			get
			{
				return m_ZhHant;
			}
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
		/// Only the ID is parsed as an integer; the eight text cells are stored as they are, so a
		/// cell that is not a string becomes null rather than an empty string. Rows with fewer than
		/// 10 cells throw, and a duplicate key is logged and then rejected by Add.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			if( ( int )_ID.MAX_RECORD > valuesList.Count )
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
						 GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}
			
			
			Tab_Languages pTable = new Tab_Languages();
						
			pTable.m_ID =  Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string );
			pTable.m_De = valuesList[(int)_ID.ID_DE] as string;
			pTable.m_En = valuesList[(int)_ID.ID_EN] as string;
			pTable.m_Fr = valuesList[(int)_ID.ID_FR] as string;
			pTable.m_Ja = valuesList[(int)_ID.ID_JA] as string;
			pTable.m_Ko = valuesList[(int)_ID.ID_KO] as string;
			pTable.m_Pt = valuesList[(int)_ID.ID_PT] as string;
			pTable.m_ZhHans = valuesList[(int)_ID.ID_ZH_HANS] as string;
			pTable.m_ZhHant = valuesList[(int)_ID.ID_ZH_HANT] as string;
			
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log(nkey.ToString());
			}
			
			_object.Add( nkey, pTable );
		}
		
		
		/// <summary>
		/// The text columns run from 2 to 9 in the order EN, ZH_HANS, ZH_HANT, JA, KO, FR, DE, PT,
		/// which is not the order SerializableTable assigns them in. Column 1 is skipped.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_EN = 2,
			ID_ZH_HANS,
			ID_ZH_HANT,
			ID_JA,
			ID_KO,
			ID_FR,
			ID_DE,
			ID_PT,
			MAX_RECORD
		}
		
		private int m_ID;
		private string m_De;
		private string m_En;
		private string m_Fr;
		private string m_Ja;
		private string m_Ko;
		private string m_Pt;
		private string m_ZhHans;
		private string m_ZhHant;
	}
}
