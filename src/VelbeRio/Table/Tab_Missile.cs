/*
 * Holds one missile row: animation effect, direction mode, movement path, penetration count,
 * rebound settings, a radius and three float parameters. LoadTable reads the client skill table
 * through TableManager.ReaderPList, with SerializableTable as the row converter. That converter
 * parses integer cells with Convert.ToInt32 and float cells with Convert.ToSingle. Once loaded,
 * instances are read-only through their getters and GetParambyIndex.
 */
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

namespace VelbeRio.Table
{
	[System.Serializable]
	public class Tab_Missile
	{
		/// <summary>
		/// Columns 0 and 2 to 12 are read and column 1 is skipped, so a row needs 13 cells.
		/// </summary>
		private enum _ID  
		 {  
		 	INVLAID_INDEX = -1, 
			ID_ID = 0,	//技能编号 
			ID_ANIMATIONEFFECT = 2,	//动作特效（将动画事件换成对气功破坏性分析后，将动画命名为MState[行为标识]，如：MState_wu_hou等） 
			ID_DIRECTIONMODE = 3,	//方向模式 
			ID_RADIUS = 4,	//气功半径 
			ID_MOVEPATH = 5,	//运动轨迹 
			ID_PENETRATE = 6,	//可穿透数 
			ID_PARAM1 = 7,	//怒矢(箭类)实例化位置偏移x 气焰(火类) 冥息(石类) 实例化位置偏 
			ID_PARAM2 = 8,	//怒矢(箭类)实例化位置偏移y 气焰(火类) 冥息(石类) 实例化位置偏 
			ID_PARAM3 = 9,	//怒矢(箭类)实例化位置偏移z 气焰(火类) 冥息(石类) 实例化位置偏 
			ID_ISREBOUNDSHOT = 10,	//是否反射 
			ID_REBOUNDCOUNT = 11,	//最大反射次数 
			ID_REBOUNDBEHAVIOR = 12,	//反射行为 
			MAX_RECORD =13
		}; 

		private const string TAB_FILE_DATA = "Table/client/skill/Missile.txt"; 

		private int m_AnimationEffect = 0; 
		private int m_DirectionMode = 0; 
		private int m_ID = 0; 
		private int m_IsReboundShot = 0; 
		private int m_MovePath = 0; 
		/// <summary>
		/// Slot i comes from column 7+i, so slots 0 to 2 hold PARAM1 to PARAM3.
		/// </summary>
		private float[] m_Param = new float[3] ;
		private int m_Penetrate = 0; 
		/// <summary>
		/// Parsed as a float, unlike the integer fields around it.
		/// </summary>
		private float m_Radius = 0; 
		private int m_ReboundBehavior = 0; 
		private int m_ReboundCount = 0; 
		public Tab_Missile()
		{
		}

		public static string GetInstanceFile()
		{
			return TAB_FILE_DATA;
		}
		public int AnimationEffect
		{
			get { return m_AnimationEffect; }
		}
		public int DirectionMode
		{
			get { return m_DirectionMode; }
		}
		public int ID
		{
			get { return m_ID; }
		}
		public int IsReboundShot
		{
			get { return m_IsReboundShot; }
		}
		public int MovePath
		{
			get { return m_MovePath; }
		}
		/// <summary>
		/// Out-of-range indices return 0f rather than -1, so a stored 0 and a bad index look the
		/// same. Example: GetParambyIndex(1) returns the float from column 8.
		/// </summary>
		public float GetParambyIndex(int idx)
		{
			 if (idx >= 0 && idx < 3)
			{
				return m_Param[idx];
			}
			return 0f;
		}
		public int GetParamCount()
		{
			return 3;
		}
		public int Penetrate
		{
			get { return m_Penetrate; }
		}
		public float Radius
		{
			get { return m_Radius; }
		}
		public int ReboundBehavior
		{
			get { return m_ReboundBehavior; }
		}
		public int ReboundCount
		{
			get { return m_ReboundCount; }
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
			// Rows shorter than 13 cells throw; more cells are accepted.
			if ((int)_ID.MAX_RECORD > valuesList.Count) {
				throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}" , GetInstanceFile() , _ID.MAX_RECORD  , valuesList.Count) ;
			} 

			Tab_Missile insData = new Tab_Missile();
			// A non-string cell becomes null and gives 0; non-numeric text throws FormatException.
			insData.m_AnimationEffect = System.Convert.ToInt32(valuesList[(int)_ID.ID_ANIMATIONEFFECT] as string);
			insData.m_DirectionMode = System.Convert.ToInt32(valuesList[(int)_ID.ID_DIRECTIONMODE] as string);
			insData.m_ID = System.Convert.ToInt32(valuesList[(int)_ID.ID_ID] as string);
			insData.m_IsReboundShot = System.Convert.ToInt32(valuesList[(int)_ID.ID_ISREBOUNDSHOT] as string);
			insData.m_MovePath = System.Convert.ToInt32(valuesList[(int)_ID.ID_MOVEPATH] as string);
			// Convert.ToSingle uses the invariant culture, so "1.5" parses as 1.5 under every
			// culture.
			insData.m_Param[0] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PARAM1] as string, CultureInfo.InvariantCulture);
			insData.m_Param[1] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PARAM2] as string, CultureInfo.InvariantCulture);
			insData.m_Param[2] = System.Convert.ToSingle(valuesList[(int)_ID.ID_PARAM3] as string, CultureInfo.InvariantCulture);
			insData.m_Penetrate = System.Convert.ToInt32(valuesList[(int)_ID.ID_PENETRATE] as string);
			// Radius is the only float outside m_Param and is parsed the same way; a non-string
			// cell gives 0f.
			insData.m_Radius = System.Convert.ToSingle(valuesList[(int)_ID.ID_RADIUS] as string, CultureInfo.InvariantCulture);
			insData.m_ReboundBehavior = System.Convert.ToInt32(valuesList[(int)_ID.ID_REBOUNDBEHAVIOR] as string);
			insData.m_ReboundCount = System.Convert.ToInt32(valuesList[(int)_ID.ID_REBOUNDCOUNT] as string);
			// A duplicate key is logged, then Add throws ArgumentException.
			if (_object.ContainsKey(nkey))
			{
				Debug.Log(nkey.ToString());
			}
			_object.Add(nkey , insData);

		}	
	}
}
