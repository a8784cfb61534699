/*
 * Parses lists of cell values from an effect operation table into Tab_EffectOperater records, each
 * holding an ID, an operation ID and four text parameters. LoadTable gives
 * TableManager.ReaderPList the file path, SerializableTable as callback and the dictionary to
 * fill. SerializableTable parses one list and adds the record under the supplied key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;

namespace VelbeRio.Table
{
	///<summary>
	///<<EffectOperater.txt>>Auto Make By Table Maker Tools
	///</summary>
	[Serializable]
	public class Tab_EffectOperater
	{
		private const string TAB_FILE_DATA     = "Table/client/effect/EffectOperater.txt";
		
		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}

		private enum _ID
		{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_OPERATERID = 2,
			ID_PARAM1 = 3,
			ID_PARAM2 = 4,
			ID_PARAM3 = 5,
			ID_PARAM4 = 6,
			MAX_RECORD = 7,
		};
		
		
		
		private int m_ID;					//IDComment(ID)
		private int m_OperaterId;					//操作的IDComment(OperaterId)
		/// <summary>
		/// Kept as raw strings from columns 3 to 6. A cell that is not a string is stored as null
		/// because of the as cast.
		/// </summary>
		private string[] m_Param = new string[4];					//参数1-nComment(Param)
		
		
		public Tab_EffectOperater()
		{
		}

		public int ID
		{
			get
			{
				return m_ID;
			}
		}

		public int OperaterId
		{
			get
			{
				return m_OperaterId;
			}
		}

		
		
		
		public string GetParambyIndex(int idx)
		{
			// An index outside the range returns string.Empty, but a slot inside the range can
			// still hold null.
			if(idx < 0 || idx >= 4) return string.Empty;
			return m_Param[idx];
		}

		public int GetParamCount()
		{
			return 4;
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
			// Needs at least 7 cells; more are accepted and ignored.
			if ((int)_ID.MAX_RECORD > valuesList.Count)
			{
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
			}
			
			Tab_EffectOperater temp							= new Tab_EffectOperater();
			temp.m_ID							= Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			temp.m_OperaterId							= Convert.ToInt32(valuesList[(int)_ID.ID_OPERATERID] as string);
			temp.m_Param[0]								= valuesList[(int)_ID.ID_PARAM1] as string;
			temp.m_Param[1]								= valuesList[(int)_ID.ID_PARAM2] as string;
			temp.m_Param[2]								= valuesList[(int)_ID.ID_PARAM3] as string;
			temp.m_Param[3]								= valuesList[(int)_ID.ID_PARAM4] as string;
			
			
			// A repeated key is logged, then Add throws ArgumentException.
			if(_object.ContainsKey(nkey))
			{
				UnityEngine.Debug.Log(nkey);
			}
			
			_object.Add(nkey, temp);
		}
	}
}
