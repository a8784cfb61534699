using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
/// <summary>
/// Row record for the tower challenge floor table. All fields are integers and are read-only after
/// parsing.
/// </summary>
[System.Serializable]
public class Tab_Tower
{
	/// <summary>
	/// 表格code size。
	/// </summary>
	private enum _ID
	{
		/// <summary>
		/// Column indexes in the data file. Column 1 has no entry and is never read. A row needs at
		/// least MAX_RECORD (18) cells.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_FLOORCOUNT = 2,
		ID_STAGENUMBER = 3,
		ID_BOSSNUMBER = 4,
		ID_STARTPOWER = 5,
		ID_FLOORPOWERUP = 6,
		ID_STAGEPOWERUP = 7,
		ID_NORMALENEMYGROUP = 8,
		ID_BOSSGROUP = 9,
		ID_EXTRABOSS = 10,
		ID_FINALBOSS = 11,
		ID_NORMALARMYNUMBER = 12,
		ID_BOSSARMYNUMBER = 13,
		ID_EXTRABOSSARMYNUMBER = 14,
		ID_FLOORENEMYNUMBERUP = 15,
		ID_STAGEENEMYNUMBERUP = 16,
		ID_DROPSETTING = 17,
		MAX_RECORD = 18,
	};

	/// <summary>
	/// Tab Data file define here~
	/// </summary>
	private const string TAB_FILE_DATA = "Table/public/activity/Tower.txt";

	private int m_BossArmyNumber;
	private int m_BossGroup;
	private int m_BossNumber;
	private int m_DropSetting;
	private int m_ExtraBoss;
	private int m_ExtraBossArmyNumber;
	private int m_FinalBoss;
	private int m_FloorCount;
	private int m_FloorEnemyNumberUp;
	private int m_FloorPowerUp;
	private int m_ID;
	private int m_NormalArmyNumber;
	private int m_NormalEnemyGroup;
	private int m_StageEnemyNumberUp;
	private int m_StageNumber;
	private int m_StagePowerUp;
	private int m_StartPower;

	public Tab_Tower(){
	}

	/// <summary>
	/// Get file.
	/// </summary>
	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Get attribute BossArmyNumber.
	/// </summary>
	public int BossArmyNumber
	{
		get { return m_BossArmyNumber; }
	}

	/// <summary>
	/// Get attribute BossGroup.
	/// </summary>
	public int BossGroup
	{
		get { return m_BossGroup; }
	}

	/// <summary>
	/// Get attribute BossNumber.
	/// </summary>
	public int BossNumber
	{
		get { return m_BossNumber; }
	}

	/// <summary>
	/// Get attribute DropSetting.
	/// </summary>
	public int DropSetting
	{
		get { return m_DropSetting; }
	}

	/// <summary>
	/// Get attribute ExtraBoss.
	/// </summary>
	public int ExtraBoss
	{
		get { return m_ExtraBoss; }
	}

	/// <summary>
	/// Get attribute ExtraBossArmyNumber.
	/// </summary>
	public int ExtraBossArmyNumber
	{
		get { return m_ExtraBossArmyNumber; }
	}

	/// <summary>
	/// Get attribute FinalBoss.
	/// </summary>
	public int FinalBoss
	{
		get { return m_FinalBoss; }
	}

	/// <summary>
	/// Get attribute FloorCount.
	/// </summary>
	public int FloorCount
	{
		get { return m_FloorCount; }
	}

	/// <summary>
	/// Get attribute FloorEnemyNumberUp.
	/// </summary>
	public int FloorEnemyNumberUp
	{
		get { return m_FloorEnemyNumberUp; }
	}

	/// <summary>
	/// Get attribute FloorPowerUp.
	/// </summary>
	public int FloorPowerUp
	{
		get { return m_FloorPowerUp; }
	}

	/// <summary>
	/// Get attribute ID.
	/// </summary>
	public int ID
	{
		get { return m_ID; }
	}

	/// <summary>
	/// Get attribute NormalArmyNumber.
	/// </summary>
	public int NormalArmyNumber
	{
		get { return m_NormalArmyNumber; }
	}

	/// <summary>
	/// Get attribute NormalEnemyGroup.
	/// </summary>
	public int NormalEnemyGroup
	{
		get { return m_NormalEnemyGroup; }
	}

	/// <summary>
	/// Get attribute StageEnemyNumberUp.
	/// </summary>
	public int StageEnemyNumberUp
	{
		get { return m_StageEnemyNumberUp; }
	}

	/// <summary>
	/// Get attribute StageNumber.
	/// </summary>
	public int StageNumber
	{
		get { return m_StageNumber; }
	}

	/// <summary>
	/// Get attribute StagePowerUp.
	/// </summary>
	public int StagePowerUp
	{
		get { return m_StagePowerUp; }
	}

	/// <summary>
	/// Get attribute StartPower.
	/// </summary>
	public int StartPower
	{
		get { return m_StartPower; }
	}

	/// <summary>
	/// Load .
	/// </summary>
	public static bool LoadTable(Dictionary<int, object> _tab)
	{
		// This either returns true or throws, so the bool result is never false.
		if( false == TableManager.ReaderPList(GetInstanceFile(), SerializableTable,  _tab ))
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	/// <summary>
	/// Parses one tower row into integers and stores it under nkey. The assignments run in
	/// field-name order, not column order, so each line's index must match the enum.
	/// </summary>
	public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object>  _object )
	{
		// Only rows with fewer than 18 cells are rejected; extra trailing columns are ignored.
		if ((int)_ID.MAX_RECORD > valuesList.Count)
		{
			throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
		}

		Tab_Tower  _temp = new Tab_Tower();
		// A null cell becomes 0, but blank or non-numeric text throws FormatException.
		_temp.m_BossArmyNumber = System.Convert.ToInt32(valuesList[13] as string);
		_temp.m_BossGroup = System.Convert.ToInt32(valuesList[9] as string);
		_temp.m_BossNumber = System.Convert.ToInt32(valuesList[4] as string);
		_temp.m_DropSetting = System.Convert.ToInt32(valuesList[17] as string);
		_temp.m_ExtraBoss = System.Convert.ToInt32(valuesList[10] as string);
		_temp.m_ExtraBossArmyNumber = System.Convert.ToInt32(valuesList[14] as string);
		_temp.m_FinalBoss = System.Convert.ToInt32(valuesList[11] as string);
		_temp.m_FloorCount = System.Convert.ToInt32(valuesList[2] as string);
		_temp.m_FloorEnemyNumberUp = System.Convert.ToInt32(valuesList[15] as string);
		_temp.m_FloorPowerUp = System.Convert.ToInt32(valuesList[6] as string);
		_temp.m_ID = System.Convert.ToInt32(valuesList[0] as string);
		_temp.m_NormalArmyNumber = System.Convert.ToInt32(valuesList[12] as string);
		_temp.m_NormalEnemyGroup = System.Convert.ToInt32(valuesList[8] as string);
		_temp.m_StageEnemyNumberUp = System.Convert.ToInt32(valuesList[16] as string);
		_temp.m_StageNumber = System.Convert.ToInt32(valuesList[3] as string);
		_temp.m_StagePowerUp = System.Convert.ToInt32(valuesList[7] as string);
		_temp.m_StartPower = System.Convert.ToInt32(valuesList[5] as string);

		// A repeated key is logged, and then Add throws ArgumentException, so the load fails on
		// the duplicate.
		if(_object.ContainsKey(nkey) )
		{
			UnityEngine.Debug.Log(nkey);
		}
		_object.Add(nkey, _temp);
	}
}
}
