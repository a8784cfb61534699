/*
 * Turns rows of an attribute-explain table into instances that pair an integer ID with an integer
 * explain value. SerializableTable parses both from fixed positions and stores the instance under
 * the reader's key when LoadTable runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table{
	[Serializable()]
	public class Tab_EQAttributeExplain {
		/// <summary>
		/// ID is at position 0 and the explain value at 2; position 1 is never read, which makes
		/// MAX_RECORD 3.
		/// </summary>
		private enum _ID{
			INVLAID_INDEX = -1,
			ID_ID = 0,
			ID_EXPLAIN = 2,
			MAX_RECORD,
		};

		private const string TAB_FILE_DATA  = "Table/public/equipment/EQAttributeExplain.txt";

		private int m_Explain;

		private int m_ID;

		public static string GetInstanceFile(){
			return TAB_FILE_DATA;
		}

		public Tab_EQAttributeExplain ()
		{

		}


		public int Explain{
			get{ return m_Explain;}
		}

		public int ID{
			get{ return m_ID;}
		}

		public static bool LoadTable(Dictionary<int, object> _tab){
			if(!TableManager.ReaderPList(GetInstanceFile(), SerializableTable, _tab)){
				throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
			}
			return true;
		}

		public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object) {
			if ((int)_ID.MAX_RECORD > valuesList.Count)
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), 
				                                 _ID.MAX_RECORD, valuesList.Count);

			Tab_EQAttributeExplain inst = new Tab_EQAttributeExplain();

			// [explain:int32]
			inst.m_Explain = Convert.ToInt32(valuesList[(int)_ID.ID_EXPLAIN] as string);		// translate
			// [!keyname:int]
			inst.m_ID = Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);		// ID

			// A repeated key is logged first, then Dictionary.Add throws ArgumentException for it,
			// so the logged key is the one Add rejects.
			if(_object.ContainsKey(nkey))
				Debug.Log(nkey.ToString());
			_object.Add(nkey, inst);
		}
	};


};		// namespace VelbeRio.Table
