/*
 * Holds one row of the building table as read-only integers and builds such a row from a list of
 * text cells. LoadTable hands the file path, the caller's dictionary and the static
 * SerializableTable method (wrapped in the SerializableTable delegate) to
 * TableManager.ReaderPList. SerializableTable checks the cell count, parses each mapped column
 * with Convert.ToInt32 and adds the new object under the given key. The private _ID enum is the
 * one map from field to column position, and its MAX_RECORD value sets the minimum row width.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
/// <summary>
/// Instances get their values only inside SerializableTable, and there are no setters, so a row
/// keeps the values it was loaded with.
/// </summary>
[System.Serializable]
public class Tab_BuildingBase
{
	//实际文件地址
	private const string TAB_FILE_DATA = "Table/public/build/BuildingBase.txt"; 
	/// <summary>
	/// Both LoadTable and the error messages in SerializableTable read the path through this
	/// method, so the data source and the reported file name stay in step.
	/// </summary>
	public static string GetInstanceFile() 
	{
		return TAB_FILE_DATA; 
	} 


	/// <summary>
	/// Each scalar field holds the integer parsed from the column named for it in _ID.
	/// </summary>
	private int m_Briefing; 
	private int m_Class; 
	private int m_ClassLimit; 
	private int m_DbIndex; 
	private int m_Genus; 
	private int m_GenusLimit; 
	private int m_ID; 
	private int m_Icon; 
	/// <summary>
	/// Two slots filled from columns 19 (ID_ICONID_1) and 22 (ID_ICONID_2); the length 2 is
	/// repeated in GetIconIDbyIndex, GetIconIDCount and SerializableTable, and all four must change
	/// together.
	/// </summary>
	private int[] m_IconID = new int[2]; 
	private int m_Icon2D; 
	private int m_IntoFunction; 
	private int m_Kind; 
	private int m_Level; 
	private int m_LocationID; 
	private int m_MainBuilding; 
	private int m_Model; 
	private int m_Name; 
	private int m_OtherFunction; 
	private int m_SkillItemGroup; 
	private int[] m_TextID = new int[2]; 
	private int m_TipsID; 
	private int m_UIType; 
	private int m_UseFunction; 

	public int Briefing
	{
		get {
			return m_Briefing;
		}
	}

	public int Class
	{
		get {
			return m_Class;
		}
	}

	public int ClassLimit
	{
		get {
			return m_ClassLimit;
		}
	}

	public int DbIndex
	{
		get {
			return m_DbIndex;
		}
	}

	public int Genus
	{
		get {
			return m_Genus;
		}
	}

	public int GenusLimit
	{
		get {
			return m_GenusLimit;
		}
	}

	public int ID
	{
		get {
			return m_ID;
		}
	}

	public int Icon
	{
		get {
			return m_Icon;
		}
	}

	/// <summary>
	/// Any index outside 0..1 returns -1 instead of throwing; for example idx 2 gives -1, so a cell
	/// that really holds -1 looks the same as an out-of-range index.
	/// </summary>
	public int GetIconIDbyIndex(int idx)
	{
		if (idx >= 0 && idx < 2) {
			return m_IconID[idx];
		}
		return -1;
	}
	/// <summary>
	/// Returns the fixed array length, 2, not a count of non-zero entries.
	/// </summary>
	public int GetIconIDCount()
	{
		return 2;
	}

	public int Icon2D
	{
		get {
			return m_Icon2D;
		}
	}

	public int IntoFunction
	{
		get {
			return m_IntoFunction;
		}
	}

	public int Kind
	{
		get {
			return m_Kind;
		}
	}

	public int Level
	{
		get {
			return m_Level;
		}
	}

	public int LocationID
	{
		get {
			return m_LocationID;
		}
	}

	public int MainBuilding
	{
		get {
			return m_MainBuilding;
		}
	}

	public int Model
	{
		get {
			return m_Model;
		}
	}

	public int Name
	{
		get {
			return m_Name;
		}
	}

	public int OtherFunction
	{
		get {
			return m_OtherFunction;
		}
	}

	public int SkillItemGroup
	{
		get {
			return m_SkillItemGroup;
		}
	}

	/// <summary>
	/// Slots 0 and 1 come from columns 18 and 21; any other index returns -1, for example idx -1
	/// gives -1.
	/// </summary>
	public int GetTextIDbyIndex(int idx)
	{
		if (idx >= 0 && idx < 2) {
			return m_TextID[idx];
		}
		return -1;
	}
	public int GetTextIDCount()
	{
		return 2;
	}

	public int TipsID
	{
		get {
			return m_TipsID;
		}
	}

	public int UIType
	{
		get {
			return m_UIType;
		}
	}

	public int UseFunction
	{
		get {
			return m_UseFunction;
		}
	}

	/// <summary>
	/// Column positions within a row. No member maps to column 1, so that cell is never read.
	/// MAX_RECORD follows ID_SKILLITEMGROUP = 25 and so equals 26.
	/// </summary>
	private enum _ID:int
	{
		INVLAID_INDEX = -1, 
		ID_ID						=  0,
		ID_NAME						=  2,
		ID_ICON_2D						=  3,
		ID_ICON						=  4,
		ID_MODEL						=  5,
		ID_BRIEFING						=  6,
		ID_TIPSID						=  7,
		ID_UITYPE						=  8,
		ID_DBINDEX						=  9,
		ID_CLASS						=  10,
		ID_CLASSLIMIT						=  11,
		ID_GENUS						=  12,
		ID_GENUSLIMIT						=  13,
		ID_KIND						=  14,
		ID_LEVEL						=  15,
		ID_MAINBUILDING						=  16,
		ID_USEFUNCTION						=  17,
		ID_TEXTID_1						=  18,
		ID_ICONID_1						=  19,
		ID_INTOFUNCTION						=  20,
		ID_TEXTID_2						=  21,
		ID_ICONID_2						=  22,
		ID_OTHERFUNCTION						=  23,
		ID_LOCATIONID						=  24,
		ID_SKILLITEMGROUP						=  25,

		MAX_RECORD,
	}
	
	/// <summary>
	/// Returns true on success and throws otherwise, so callers never see false; the exception is
	/// built by TableException.ErrorReader with the file path.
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
	/// A row shorter than 26 cells throws before any object is created, while cells past column 25
	/// are ignored. The assignment order below does not matter, because each line reads only its
	/// own column.
	/// </summary>
	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		if((int)_ID.MAX_RECORD > valuesList.Count){
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
		}
		Tab_BuildingBase table 	= new Tab_BuildingBase();
		// A cell that is not a string becomes null through 'as', and Convert.ToInt32(null) returns
		// 0. Non-numeric text throws FormatException, and a number outside the int range throws
		// OverflowException.
		table.m_Briefing 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_BRIEFING] as string);
		table.m_Class 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_CLASS] as string);
		table.m_ClassLimit 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_CLASSLIMIT] as string);
		table.m_DbIndex 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_DBINDEX] as string);
		table.m_Genus 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_GENUS] as string);
		table.m_GenusLimit 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_GENUSLIMIT] as string);
		table.m_ID 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ID] as string);
		table.m_Icon 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ICON] as string);
				table.m_IconID[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ICONID_1] as string);
				table.m_IconID[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ICONID_2] as string);
		table.m_Icon2D 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ICON_2D] as string);
		table.m_IntoFunction 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_INTOFUNCTION] as string);
		table.m_Kind 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_KIND] as string);
		table.m_Level 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_LEVEL] as string);
		table.m_LocationID 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_LOCATIONID] as string);
		table.m_MainBuilding 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MAINBUILDING] as string);
		table.m_Model 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_MODEL] as string);
		table.m_Name 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_NAME] as string);
		table.m_OtherFunction 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_OTHERFUNCTION] as string);
		table.m_SkillItemGroup 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SKILLITEMGROUP] as string);
				table.m_TextID[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_TEXTID_1] as string);
				table.m_TextID[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_TEXTID_2] as string);
		table.m_TipsID 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_TIPSID] as string);
		table.m_UIType 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_UITYPE] as string);
		table.m_UseFunction 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_USEFUNCTION] as string);
		// A repeated key is only logged here; Dictionary.Add on the next line then throws
		// ArgumentException for that key, so the row is not stored and the exception leaves this
		// method.
		if(_object.ContainsKey(nkey)){
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, table);
	}
	
}
}
