/*
 * Holds one row of career feature data: an integer ID and four float values, read only. LoadTable
 * passes the file path and SerializableTable to TableManager.ReaderPList together with the target
 * dictionary. SerializableTable rejects rows with fewer than six cells, parses the float columns
 * with the invariant culture and the ID as an integer, and adds the object under the given key.
 */
using UnityEngine;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_CareerFeature
{
	//实际文件地址
	private const string TAB_FILE_DATA = "Table/public/army/CareerFeature.txt"; 
	public static string GetInstanceFile() 
	{
		return TAB_FILE_DATA; 
	} 


	/// <summary>
	/// All values except the ID are floats, including the one named for a target count, so
	/// fractional cell text such as 2.5 is kept as is.
	/// </summary>
	private float m_AdditionalAttack; 
	private float m_AttackTime; 
	private float m_HitTargetNumber; 
	private int m_ID; 
	private float m_Speed; 

	public float AdditionalAttack
	{
		get {
			return m_AdditionalAttack;
		}
	}

	public float AttackTime
	{
		get {
			return m_AttackTime;
		}
	}

	public float HitTargetNumber
	{
		get {
			return m_HitTargetNumber;
		}
	}

	public int ID
	{
		get {
			return m_ID;
		}
	}

	public float Speed
	{
		get {
			return m_Speed;
		}
	}

	/// <summary>
	/// Column 1 is never read. MAX_RECORD equals 6, one past ID_SPEED = 5, and is the minimum cell
	/// count per row.
	/// </summary>
	private enum _ID:int
	{
		INVLAID_INDEX = -1, 
		ID_ID						=  0,
		ID_ADDITIONALATTACK						=  2,
		ID_ATTACKTIME						=  3,
		ID_HITTARGETNUMBER						=  4,
		ID_SPEED						=  5,

		MAX_RECORD,
	}
	
	/// <summary>
	/// Returns true or throws the exception from TableException.ErrorReader; false is never
	/// returned.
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
		// For example, a row with five cells fails here, because 6 > 5.
		if((int)_ID.MAX_RECORD > valuesList.Count){
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), (int)_ID.MAX_RECORD, valuesList.Count);
		}
		Tab_CareerFeature table 	= new Tab_CareerFeature();
		// ToSingle parses with the invariant culture. A non-numeric cell throws FormatException, and
		// a null cell gives 0.
		table.m_AdditionalAttack 		= System.Convert.ToSingle (valuesList[(int)_ID.ID_ADDITIONALATTACK] as string, CultureInfo.InvariantCulture);
		table.m_AttackTime 		= System.Convert.ToSingle (valuesList[(int)_ID.ID_ATTACKTIME] as string, CultureInfo.InvariantCulture);
		table.m_HitTargetNumber 		= System.Convert.ToSingle (valuesList[(int)_ID.ID_HITTARGETNUMBER] as string, CultureInfo.InvariantCulture);
		// The ID uses Convert.ToInt32 with no culture argument, so text such as 3.0 throws
		// FormatException here, while the same text is accepted in the float columns.
		table.m_ID 		= System.Convert.ToInt32 (valuesList[(int)_ID.ID_ID] as string);
		table.m_Speed 		= System.Convert.ToSingle (valuesList[(int)_ID.ID_SPEED] as string, CultureInfo.InvariantCulture);
		// A repeated key is logged, and Dictionary.Add then throws ArgumentException for it.
		if(_object.ContainsKey(nkey)){
			Debug.Log(nkey.ToString());
		}
		_object.Add(nkey, table);
	}
	
}
}
