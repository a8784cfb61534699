/*
 * Parses the job coefficient table file into Tab_JobCoefficient objects, one per row, each holding
 * an ID and two integer modifiers. LoadTable passes SerializableTable to TableManager.ReaderPList,
 * which calls it for each row to add the object to a dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace VelbeRio.Table
{
	[SerializableAttribute]
	public class Tab_JobCoefficient
	{
		private const string TAB_FILE_DATA = "Table/public/hero/JobCoefficient.txt";


		public Tab_JobCoefficient()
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


		public int ModifiedAP
		{
			get
			{
				return m_ModifiedAP;
			}
		}


		public int ModifiedSTA
		{
			get
			{
				return m_ModifiedSTA;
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
		/// Rows need at least 4 cells, and cells 0, 2 and 3 are parsed as integers, with a
		/// non-string cell becoming 0. A key that is already present is logged, and then Add
		/// throws.
		/// </summary>
		public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object> _object )
		{
			if( ( int )_ID.MAX_RECORD > valuesList.Count )
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", 
						 GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
			}
			
			
			Tab_JobCoefficient pTable = new Tab_JobCoefficient();
						
			pTable.m_ID =  Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string );
			pTable.m_ModifiedAP =  Convert.ToInt32(valuesList[(int)_ID.ID_MODIFIED_AP] as string );
			pTable.m_ModifiedSTA =  Convert.ToInt32(valuesList[(int)_ID.ID_MODIFIED_STA] as string );
			
			if( _object.ContainsKey( nkey ) )
			{
				Debug.Log(nkey.ToString());
			}
			
			_object.Add( nkey, pTable );
		}
		
		
		/// <summary>
		/// Column 1 is skipped because ID_MODIFIED_AP is pinned to 2; ID_MODIFIED_STA follows at 3.
		/// </summary>
		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID,
			ID_MODIFIED_AP = 2,
			ID_MODIFIED_STA,
			MAX_RECORD
		}
		
		private int m_ID;
		private int m_ModifiedAP;
		private int m_ModifiedSTA;
	}
}
