/*
 * Holds one row of the building material table: an ID plus ten scene IDs, ten day material IDs and
 * ten night material IDs, read only through getters. LoadTable passes this file's path and the
 * SerializableTable callback to TableManager.ReaderPList with the caller's dictionary.
 * SerializableTable checks that the row has at least 32 cells, parses the ID and the thirty
 * grouped columns into the three arrays, and adds the object under the key it is given. Slot k of
 * each array comes from the same group of three columns, so the three arrays line up by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
/// <summary>
/// Values are set only by SerializableTable, and there are no setters.
/// </summary>
[System.Serializable]
public class Tab_BuildingBaseMaterial
{
	//实际文件地址
	private const string TAB_FILE_DATA = "Table/client/build/BuildingBaseMaterial.txt"; 
	/// <summary>
	/// Used for the load call and for the file name in the row-size error, so both always refer to
	/// the same file.
	/// </summary>
	public static string GetInstanceFile() 
	{
		return TAB_FILE_DATA; 
	} 


	private int m_ID; 
	/// <summary>
	/// The three arrays each hold ten entries, and slot k of each is read from the same column
	/// group. The length 10 is also hard-coded in the getters, the Count methods and the parsing
	/// lines.
	/// </summary>
	private int[] m_MaterialSetDay = new int[10]; 
	private int[] m_MaterialSetNight = new int[10]; 
	private int[] m_SLGSceneID = new int[10]; 

	public int ID
	{
		get {
			return m_ID;
		}
	}

	/// <summary>
	/// Indexes 0..9 return the stored value; any other index returns -1, for example idx 10 gives
	/// -1, so a stored -1 reads the same as a miss.
	/// </summary>
	public int GetMaterialSetDaybyIndex(int idx)
	{
		if (idx >= 0 && idx < 10) {
			return m_MaterialSetDay[idx];
		}
		return -1;
	}
	/// <summary>
	/// Returns the constant 10, matching the array size, whatever the row contains.
	/// </summary>
	public int GetMaterialSetDayCount()
	{
		return 10;
	}

	/// <summary>
	/// Same range rule as the day getter: idx 0..9 is read from the array and anything else gives
	/// -1.
	/// </summary>
	public int GetMaterialSetNightbyIndex(int idx)
	{
		if (idx >= 0 && idx < 10) {
			return m_MaterialSetNight[idx];
		}
		return -1;
	}
	public int GetMaterialSetNightCount()
	{
		return 10;
	}

	/// <summary>
	/// Slot k holds the scene column of group k; for example idx 0 reads column 2 and idx 9 reads
	/// column 29.
	/// </summary>
	public int GetSLGSceneIDbyIndex(int idx)
	{
		if (idx >= 0 && idx < 10) {
			return m_SLGSceneID[idx];
		}
		return -1;
	}
	public int GetSLGSceneIDCount()
	{
		return 10;
	}

	/// <summary>
	/// Columns 2 to 31 form ten groups of three (scene, day, night), with group k at columns 2+3k,
	/// 3+3k and 4+3k. The suffixes run 1, 2, 3 and then 5 to 11, so array slot 3 holds the _5
	/// columns 11, 12 and 13. Column 1 is never read. MAX_RECORD equals 32, one past
	/// ID_MATERIALSET_NIGHT_11 = 31.
	/// </summary>
	private enum _ID:int
	{
		INVLAID_INDEX = -1, 
		ID_ID						=  0,
		ID_SLGSCENEID_1						=  2,
		ID_MATERIALSET_DAY_1						=  3,
		ID_MATERIALSET_NIGHT_1						=  4,
		ID_SLGSCENEID_2						=  5,
		ID_MATERIALSET_DAY_2						=  6,
		ID_MATERIALSET_NIGHT_2						=  7,
		ID_SLGSCENEID_3						=  8,
		ID_MATERIALSET_DAY_3						=  9,
		ID_MATERIALSET_NIGHT_3						=  10,
		ID_SLGSCENEID_5						=  11,
		ID_MATERIALSET_DAY_5						=  12,
		ID_MATERIALSET_NIGHT_5						=  13,
		ID_SLGSCENEID_6						=  14,
		ID_MATERIALSET_DAY_6						=  15,
		ID_MATERIALSET_NIGHT_6						=  16,
		ID_SLGSCENEID_7						=  17,
		ID_MATERIALSET_DAY_7						=  18,
		ID_MATERIALSET_NIGHT_7						=  19,
		ID_SLGSCENEID_8						=  20,
		ID_MATERIALSET_DAY_8						=  21,
		ID_MATERIALSET_NIGHT_8						=  22,
		ID_SLGSCENEID_9						=  23,
		ID_MATERIALSET_DAY_9						=  24,
		ID_MATERIALSET_NIGHT_9						=  25,
		ID_SLGSCENEID_10						=  26,
		ID_MATERIALSET_DAY_10						=  27,
		ID_MATERIALSET_NIGHT_10						=  28,
		ID_SLGSCENEID_11						=  29,
		ID_MATERIALSET_DAY_11						=  30,
		ID_MATERIALSET_NIGHT_11						=  31,

		MAX_RECORD,
	}
	
	/// <summary>
	/// Returns true or throws the TableException.ErrorReader exception; it never returns false.
	/// </summary>
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!",GetInstanceFile());
		}
		return true;
	}
	
	/// <summary>
	/// The size check only rejects rows with fewer than 32 cells; longer rows pass, and their extra
	/// cells are not read.
	/// </summary>
	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		if((int)_ID.MAX_RECORD > valuesList.Count){
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
		}
		Tab_BuildingBaseMaterial table 	= new Tab_BuildingBaseMaterial();
		// A non-string cell becomes null and parses to 0; text that is not an integer throws
		// FormatException and stops this row.
		table.m_ID 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ID] as string);
				// Slot index and suffix differ from slot 3 on: slots 0..2 take suffixes 1..3, and
				// slots 3..9 take suffixes 5..11.
				table.m_MaterialSetDay[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_1] as string);
				table.m_MaterialSetDay[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_2] as string);
				table.m_MaterialSetDay[2]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_3] as string);
				table.m_MaterialSetDay[3]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_5] as string);
				table.m_MaterialSetDay[4]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_6] as string);
				table.m_MaterialSetDay[5]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_7] as string);
				table.m_MaterialSetDay[6]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_8] as string);
				table.m_MaterialSetDay[7]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_9] as string);
				table.m_MaterialSetDay[8]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_10] as string);
				table.m_MaterialSetDay[9]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_DAY_11] as string);
				table.m_MaterialSetNight[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_1] as string);
				table.m_MaterialSetNight[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_2] as string);
				table.m_MaterialSetNight[2]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_3] as string);
				table.m_MaterialSetNight[3]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_5] as string);
				table.m_MaterialSetNight[4]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_6] as string);
				table.m_MaterialSetNight[5]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_7] as string);
				table.m_MaterialSetNight[6]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_8] as string);
				table.m_MaterialSetNight[7]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_9] as string);
				table.m_MaterialSetNight[8]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_10] as string);
				table.m_MaterialSetNight[9]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MATERIALSET_NIGHT_11] as string);
				table.m_SLGSceneID[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_1] as string);
				table.m_SLGSceneID[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_2] as string);
				table.m_SLGSceneID[2]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_3] as string);
				table.m_SLGSceneID[3]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_5] as string);
				table.m_SLGSceneID[4]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_6] as string);
				table.m_SLGSceneID[5]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_7] as string);
				table.m_SLGSceneID[6]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_8] as string);
				table.m_SLGSceneID[7]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_9] as string);
				table.m_SLGSceneID[8]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_10] as string);
				table.m_SLGSceneID[9]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SLGSCENEID_11] as string);
		// A repeated key is logged first, and Dictionary.Add then throws ArgumentException, so a
		// repeated key still ends the load with an exception.
		if(_object.ContainsKey(nkey)){
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, table);
	}
	
}
}
