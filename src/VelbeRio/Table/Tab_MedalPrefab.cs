/*
 * Holds one medal prefab row: a model string plus integer icon, collection rate, predecessor ID
 * and tip values. LoadTable reads its table through TableManager.ReaderPList, which uses
 * SerializableTable to convert a row of string cells and store it in the caller's dictionary under
 * nkey.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_MedalPrefab
	{
		/// <summary>
		/// The used columns are 0 and 2 to 7, so a row needs at least 8 cells.
		/// </summary>
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_ID = 0,	//编号 
			ID_MODE = 2,	//模型 
			ID_ICON = 3,	//图标 
			ID_COLLECTIONRATE = 4,	//激活/投掷概率 
			ID_PREID = 5,	//注魔物/前置魔晶ID 
			ID_ICONTIPS = 6,	//获得提示 
			ID_UNLOCKTIPS = 7,	//注魔提示 
			MAX_RECORD =8
		}; 

		private const string TAB_FILE_DATA = "Table/client/army/MedalPrefab.txt"; 

		/// <summary>
		/// Kept as the integer read from column 4; no scaling is applied here.
		/// </summary>
		private int m_CollectionRate = 0; 
		private int m_ID = 0; 
		private int m_Icon = 0; 
		private int m_IconTips = 0; 
		private string m_Mode= null; 
		private int m_PreID = 0; 
		private int m_UnlockTips = 0; 
		public Tab_MedalPrefab()
		{
		}

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public int CollectionRate
		{
			get { return m_CollectionRate; }
		}
		public int ID
		{
			get { return m_ID; }
		}
		public int Icon
		{
			get { return m_Icon; }
		}
		public int IconTips
		{
			get { return m_IconTips; }
		}
		public string Mode
		{
			get { return m_Mode; }
		}
		public int PreID
		{
			get { return m_PreID; }
		}
		public int UnlockTips
		{
			get { return m_UnlockTips; }
		}

		public static bool LoadTable (Dictionary<int, object> _tab)
		{
			if (!TableManager.ReaderPList(GetInstanceFile() , new SerializableTable(SerializableTable), _tab)) {
				throw TableException.ErrorReader ("Load File{0} Fail!!!" , GetInstanceFile()) ;
			}
			return true ;
		}
		
		//转换成对应的DataStruct 
		public static void SerializableTable (ArrayList valuesList, int nkey , Dictionary<int, object> _object)
		{
			// Rows shorter than 8 cells throw, with the file path, the expected count and the
			// actual count in the message.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_MedalPrefab insData = new Tab_MedalPrefab();
			insData.m_CollectionRate = System.Convert.ToInt32(valuesList[(int)_ID.ID_COLLECTIONRATE] as string);
			insData.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			insData.m_Icon = System.Convert.ToInt32(valuesList[(int)_ID.ID_ICON] as string);
			insData.m_IconTips = System.Convert.ToInt32(valuesList[(int)_ID.ID_ICONTIPS] as string);
			// Mode is the only field kept as text. The rest go through Convert.ToInt32, where a
			// non-string cell yields 0 and non-numeric text throws FormatException.
			insData.m_Mode = (valuesList[(int)_ID.ID_MODE] as string);
			insData.m_PreID = System.Convert.ToInt32(valuesList[(int)_ID.ID_PREID] as string);
			insData.m_UnlockTips = System.Convert.ToInt32(valuesList[(int)_ID.ID_UNLOCKTIPS] as string);
			// Duplicates are logged and then rejected by Add with ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey , insData);

		}	
	}
}
