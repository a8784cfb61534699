/*
 * Holds one saved army troop row as read-only integers: settings fields, three automatic skill
 * entries kept in parallel arrays, and single command and passive skill entries. LoadTable passes
 * the file path and SerializableTable to TableManager.ReaderPList with the target dictionary.
 * SerializableTable requires at least 26 cells, parses every mapped column with Convert.ToInt32
 * and adds the object under the given key. Slot k of the three auto-skill arrays comes from one
 * group of three adjacent columns, so the arrays line up by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_DBArmyTroopSave
{
	//实际文件地址
	private const string TAB_FILE_DATA = "Table/public/army/DB_ArmyTroop_Save.txt"; 
	public static string GetInstanceFile() 
	{
		return TAB_FILE_DATA; 
	} 


	/// <summary>
	/// Slot k of m_AutoSkill, m_AutoSkillItem and m_AutoSkillLv describes the same automatic skill.
	/// The length 3 is repeated in the getters, Count methods and parsing lines.
	/// </summary>
	private int[] m_AutoSkillItem = new int[3]; 
	private int[] m_AutoSkillLv = new int[3]; 
	private int[] m_AutoSkill = new int[3]; 
	private int m_CommandSkill; 
	private int m_CommandSkillItem; 
	private int m_CommandSkillLv; 
	private int m_Description; 
	private int m_Id; 
	private int m_Name; 
	private int m_Order; 
	private int m_PassiveSkill; 
	private int m_PassiveSkillItem; 
	private int m_PassiveSkillLv; 
	private int m_SaveOnOff; 
	private int m_UnitAttributeId; 
	private int m_UnitSaveId; 
	private int m_UnlockAchievement; 
	private int m_VipUnlockCost; 
	private int m_Validity; 

	/// <summary>
	/// idx 0..2 reads columns 11, 14 and 17; any other index returns -1.
	/// </summary>
	public int GetAutoSkillItembyIndex(int idx)
	{
		if (idx >= 0 && idx < 3) {
			return m_AutoSkillItem[idx];
		}
		return -1;
	}
	/// <summary>
	/// Returns the fixed length 3, whether or not the slots hold data.
	/// </summary>
	public int GetAutoSkillItemCount()
	{
		return 3;
	}

	/// <summary>
	/// idx 0..2 reads columns 12, 15 and 18; out of range gives -1, the same as a stored -1.
	/// </summary>
	public int GetAutoSkillLvbyIndex(int idx)
	{
		if (idx >= 0 && idx < 3) {
			return m_AutoSkillLv[idx];
		}
		return -1;
	}
	public int GetAutoSkillLvCount()
	{
		return 3;
	}

	/// <summary>
	/// idx 0..2 reads columns 10, 13 and 16; for example idx 3 returns -1.
	/// </summary>
	public int GetAutoSkillbyIndex(int idx)
	{
		if (idx >= 0 && idx < 3) {
			return m_AutoSkill[idx];
		}
		return -1;
	}
	public int GetAutoSkillCount()
	{
		return 3;
	}

	public int CommandSkill
	{
		get {
			return m_CommandSkill;
		}
	}

	public int CommandSkillItem
	{
		get {
			return m_CommandSkillItem;
		}
	}

	public int CommandSkillLv
	{
		get {
			return m_CommandSkillLv;
		}
	}

	public int Description
	{
		get {
			return m_Description;
		}
	}

	/// <summary>
	/// Read from column 0; it is not the dictionary key, which SerializableTable receives
	/// separately.
	/// </summary>
	public int Id
	{
		get {
			return m_Id;
		}
	}

	public int Name
	{
		get {
			return m_Name;
		}
	}

	public int Order
	{
		get {
			return m_Order;
		}
	}

	public int PassiveSkill
	{
		get {
			return m_PassiveSkill;
		}
	}

	public int PassiveSkillItem
	{
		get {
			return m_PassiveSkillItem;
		}
	}

	public int PassiveSkillLv
	{
		get {
			return m_PassiveSkillLv;
		}
	}

	public int SaveOnOff
	{
		get {
			return m_SaveOnOff;
		}
	}

	public int UnitAttributeId
	{
		get {
			return m_UnitAttributeId;
		}
	}

	public int UnitSaveId
	{
		get {
			return m_UnitSaveId;
		}
	}

	public int UnlockAchievement
	{
		get {
			return m_UnlockAchievement;
		}
	}

	public int VipUnlockCost
	{
		get {
			return m_VipUnlockCost;
		}
	}

	public int Validity
	{
		get {
			return m_Validity;
		}
	}

	/// <summary>
	/// Auto-skill group k sits at columns 10+3k (skill), 11+3k (item) and 12+3k (level); for
	/// example k = 2 gives 16, 17 and 18. Command and passive skills follow at 19..21 and 22..24.
	/// Column 1 is never read, and MAX_RECORD equals 26, one past ID_VIPUNLOCKCOST = 25.
	/// </summary>
	private enum _ID:int
	{
		INVLAID_INDEX = -1, 
		ID_ID						=  0,
		ID_UNIT_SAVE_ID						=  2,
		ID_VALIDITY						=  3,
		ID_SAVE_ON_OFF						=  4,
		ID_ORDER						=  5,
		ID_UNLOCK_ACHIEVEMENT						=  6,
		ID_NAME						=  7,
		ID_DESCRIPTION						=  8,
		ID_UNIT_ATTRIBUTE_ID						=  9,
		ID_AUTOSKILL_1						=  10,
		ID_AUTOSKILLITEM_1						=  11,
		ID_AUTOSKILLLV_1						=  12,
		ID_AUTOSKILL_2						=  13,
		ID_AUTOSKILLITEM_2						=  14,
		ID_AUTOSKILLLV_2						=  15,
		ID_AUTOSKILL_3						=  16,
		ID_AUTOSKILLITEM_3						=  17,
		ID_AUTOSKILLLV_3						=  18,
		ID_COMMANDSKILL						=  19,
		ID_COMMANDSKILLITEM						=  20,
		ID_COMMANDSKILLLV						=  21,
		ID_PASSIVESKILL						=  22,
		ID_PASSIVESKILLITEM						=  23,
		ID_PASSIVESKILLLV						=  24,
		ID_VIPUNLOCKCOST						=  25,

		MAX_RECORD,
	}
	
	/// <summary>
	/// Returns true or throws the TableException.ErrorReader exception; callers never get false.
	/// </summary>
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		if (!TableManager.ReaderPList(GetInstanceFile(), new SerializableTable(SerializableTable), _tab))
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!",GetInstanceFile());
		}
		return true;
	}
	
	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int, object> _object)
	{
		// Rows with fewer than 26 cells throw here; longer rows are accepted and their extra cells
		// are not read.
		if((int)_ID.MAX_RECORD > valuesList.Count){
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
		}
		Tab_DBArmyTroopSave table 	= new Tab_DBArmyTroopSave();
				// Each cell goes through Convert.ToInt32: a non-string cell gives 0, non-numeric
				// text throws FormatException, and a value outside the int range throws
				// OverflowException.
				table.m_AutoSkillItem[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILLITEM_1] as string);
				table.m_AutoSkillItem[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILLITEM_2] as string);
				table.m_AutoSkillItem[2]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILLITEM_3] as string);
				table.m_AutoSkillLv[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILLLV_1] as string);
				table.m_AutoSkillLv[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILLLV_2] as string);
				table.m_AutoSkillLv[2]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILLLV_3] as string);
				table.m_AutoSkill[0]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILL_1] as string);
				table.m_AutoSkill[1]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILL_2] as string);
				table.m_AutoSkill[2]				= System.Convert.ToInt32 (valuesList[(int)_ID.ID_AUTOSKILL_3] as string);
		table.m_CommandSkill 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_COMMANDSKILL] as string);
		table.m_CommandSkillItem 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_COMMANDSKILLITEM] as string);
		table.m_CommandSkillLv 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_COMMANDSKILLLV] as string);
		table.m_Description 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_DESCRIPTION] as string);
		table.m_Id 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ID] as string);
		table.m_Name 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_NAME] as string);
		table.m_Order 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ORDER] as string);
		table.m_PassiveSkill 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_PASSIVESKILL] as string);
		table.m_PassiveSkillItem 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_PASSIVESKILLITEM] as string);
		table.m_PassiveSkillLv 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_PASSIVESKILLLV] as string);
		table.m_SaveOnOff 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_SAVE_ON_OFF] as string);
		table.m_UnitAttributeId 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_UNIT_ATTRIBUTE_ID] as string);
		table.m_UnitSaveId 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_UNIT_SAVE_ID] as string);
		table.m_UnlockAchievement 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_UNLOCK_ACHIEVEMENT] as string);
		table.m_VipUnlockCost 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_VIPUNLOCKCOST] as string);
		table.m_Validity 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_VALIDITY] as string);
		// A repeated key is written to the log, and Dictionary.Add then throws ArgumentException,
		// so the row is not stored.
		if(_object.ContainsKey(nkey)){
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, table);
	}
	
}
}
