using System.Collections;
using System.Collections.Generic;

namespace VelbeRio.Table
{
/// <summary>
/// Row record for the quest list table. Every row is parsed by SerializableTable and exposed only
/// through getters, so a row never changes after loading.
/// </summary>
[System.Serializable]
public class Tab_TaskList
{
	/// <summary>
	/// 表格code size。
	/// </summary>
	private enum _ID
	{
		/// <summary>
		/// Column indexes in the data file. Column 1 has no entry and is never read. MAX_RECORD is
		/// the smallest column count a row may have.
		/// </summary>
		INVLAID_INDEX = -1,
		ID_ID = 0,
		ID_PRIORITY = 2,
		ID_GROUPID = 3,
		ID_GROUPINDEX = 4,
		ID_TYPE = 5,
		ID_DISPLAYTYPE = 6,
		ID_OPENCONDITION = 7,
		ID_OPENPAR_1 = 8,
		ID_OPENPAR_2 = 9,
		ID_OPENPAR_3 = 10,
		ID_CLOSECONDITION = 11,
		ID_CLOSEPAR_1 = 12,
		ID_CLOSEPAR_2 = 13,
		ID_CLOSEPAR_3 = 14,
		ID_NPCDIALOGUE = 15,
		ID_NAME = 16,
		ID_DESC = 17,
		ID_DESCPARTYPE_1 = 18,
		ID_DESCPAR_1 = 19,
		ID_DESCPARTYPE_2 = 20,
		ID_DESCPAR_2 = 21,
		ID_PROGRESSBAR = 22,
		ID_AWARD_TYPE_1 = 23,
		ID_AWARD_ID_1 = 24,
		ID_AWARD_ICON_1 = 25,
		ID_AWARD_NUMBER_1 = 26,
		ID_AWARD_TYPE_2 = 27,
		ID_AWARD_ID_2 = 28,
		ID_AWARD_ICON_2 = 29,
		ID_AWARD_NUMBER_2 = 30,
		MAX_RECORD = 31,
	};

	/// <summary>
	/// Tab Data file define here~
	/// </summary>
	private const string TAB_FILE_DATA = "Table/public/lord/TaskList.txt";

	private int m_CloseCondition;
	private int m_Desc;
	private int m_DisplayType;
	private int m_GroupID;
	private int m_GroupIndex;
	private int m_ID;
	private int m_Name;
	private int m_NpcDialogue;
	private int m_OpenCondition;
	private int m_Priority;
	private int m_ProgressBar;
	private int m_Type;
	/// <summary>
	/// Two-element arrays hold the two award slots. The GetXCount methods return the literal 2, so
	/// resizing these also means changing those methods and the bounds checks.
	/// </summary>
	private int[] m_AwardID = new int[2];
	private int[] m_AwardIcon = new int[2];
	private int[] m_AwardNumber = new int[2];
	private int[] m_AwardType = new int[2];
	/// <summary>
	/// The open and close parameters are kept as raw text, not numbers. A cell that is not a string
	/// is stored as null.
	/// </summary>
	private string[] m_ClosePar = new string[3];
	private int[] m_DescParType = new int[2];
	private int[] m_DescPar = new int[2];
	private string[] m_OpenPar = new string[3];

	public Tab_TaskList(){
	}

	/// <summary>
	/// Get file.
	/// </summary>
	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public int GetAwardIDbyIndex(int idx)
	{
		// An out-of-range index gives -1. A stored -1 looks the same, so callers should loop up to
		// GetAwardIDCount instead of testing for -1.
		if( idx >= 0 && idx < 2 )
		{
			return m_AwardID[idx];
		}
		return -1;
	}

	/// <summary>
	/// Get Length of column AwardID.
	/// </summary>
	/// <returns>length</returns>
	public int GetAwardIDCount()
	{
		// Must equal the length of m_AwardID and the bound checked in GetAwardIDbyIndex.
		return 2;
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public int GetAwardIconbyIndex(int idx)
	{
		if( idx >= 0 && idx < 2 )
		{
			return m_AwardIcon[idx];
		}
		return -1;
	}

	/// <summary>
	/// Get Length of column AwardIcon.
	/// </summary>
	/// <returns>length</returns>
	public int GetAwardIconCount()
	{
		return 2;
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public int GetAwardNumberbyIndex(int idx)
	{
		if( idx >= 0 && idx < 2 )
		{
			return m_AwardNumber[idx];
		}
		return -1;
	}

	/// <summary>
	/// Get Length of column AwardNumber.
	/// </summary>
	/// <returns>length</returns>
	public int GetAwardNumberCount()
	{
		return 2;
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public int GetAwardTypebyIndex(int idx)
	{
		if( idx >= 0 && idx < 2 )
		{
			return m_AwardType[idx];
		}
		return -1;
	}

	/// <summary>
	/// Get Length of column AwardType.
	/// </summary>
	/// <returns>length</returns>
	public int GetAwardTypeCount()
	{
		return 2;
	}

	/// <summary>
	/// Get attribute CloseCondition.
	/// </summary>
	public int CloseCondition
	{
		get { return m_CloseCondition; }
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public string GetCloseParbyIndex(int idx)
	{
		// An out-of-range index gives string.Empty, not null. An in-range slot can still be null
		// if its cell was not a string.
		if( idx >= 0 && idx < 3 )
		{
			return m_ClosePar[idx];
		}
		return string.Empty;
	}

	/// <summary>
	/// Get Length of column ClosePar.
	/// </summary>
	/// <returns>length</returns>
	public int GetCloseParCount()
	{
		return 3;
	}

	/// <summary>
	/// Get attribute Desc.
	/// </summary>
	public int Desc
	{
		get { return m_Desc; }
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public int GetDescParTypebyIndex(int idx)
	{
		if( idx >= 0 && idx < 2 )
		{
			return m_DescParType[idx];
		}
		return -1;
	}

	/// <summary>
	/// Get Length of column DescParType.
	/// </summary>
	/// <returns>length</returns>
	public int GetDescParTypeCount()
	{
		return 2;
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public int GetDescParbyIndex(int idx)
	{
		// Values come from columns 19 and 21, paired with the types in columns 18 and 20.
		if( idx >= 0 && idx < 2 )
		{
			return m_DescPar[idx];
		}
		return -1;
	}

	/// <summary>
	/// Get Length of column DescPar.
	/// </summary>
	/// <returns>length</returns>
	public int GetDescParCount()
	{
		return 2;
	}

	/// <summary>
	/// Get attribute DisplayType.
	/// </summary>
	public int DisplayType
	{
		get { return m_DisplayType; }
	}

	/// <summary>
	/// Get attribute GroupID.
	/// </summary>
	public int GroupID
	{
		get { return m_GroupID; }
	}

	/// <summary>
	/// Get attribute GroupIndex.
	/// </summary>
	public int GroupIndex
	{
		get { return m_GroupIndex; }
	}

	/// <summary>
	/// Get attribute ID.
	/// </summary>
	public int ID
	{
		get { return m_ID; }
	}

	/// <summary>
	/// Get attribute Name.
	/// </summary>
	public int Name
	{
		get { return m_Name; }
	}

	/// <summary>
	/// Get attribute NpcDialogue.
	/// </summary>
	public int NpcDialogue
	{
		get { return m_NpcDialogue; }
	}

	/// <summary>
	/// Get attribute OpenCondition.
	/// </summary>
	public int OpenCondition
	{
		get { return m_OpenCondition; }
	}

	/// <summary>
	/// GetData with index.
	/// </summary>
	public string GetOpenParbyIndex(int idx)
	{
		// An out-of-range index gives string.Empty, while an in-range slot may hold null.
		if( idx >= 0 && idx < 3 )
		{
			return m_OpenPar[idx];
		}
		return string.Empty;
	}

	/// <summary>
	/// Get Length of column OpenPar.
	/// </summary>
	/// <returns>length</returns>
	public int GetOpenParCount()
	{
		return 3;
	}

	/// <summary>
	/// Get attribute Priority.
	/// </summary>
	public int Priority
	{
		get { return m_Priority; }
	}

	/// <summary>
	/// Get attribute ProgressBar.
	/// </summary>
	public int ProgressBar
	{
		get { return m_ProgressBar; }
	}

	/// <summary>
	/// Get attribute Type.
	/// </summary>
	public int Type
	{
		get { return m_Type; }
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
	/// Builds one row from its cells and stores it under nkey. Fails on rows that are too short, on
	/// non-numeric cells and on repeated keys.
	/// </summary>
	public static void SerializableTable( ArrayList valuesList, int nkey, Dictionary<int, object>  _object )
	{
		// Only rows that are too short are rejected. Rows with extra columns pass, even though the
		// message says "not Equal".
		if ((int)_ID.MAX_RECORD > valuesList.Count)
		{
			throw TableException.ErrorReader( "Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count );
		}

		Tab_TaskList  _temp = new Tab_TaskList();
		// Awards are interleaved in groups of four columns: type, id, icon, number. Award n starts
		// at 23 + 4n, so award 1's id is at 24 and award 2's id at 28.
		_temp.m_AwardID[0] = System.Convert.ToInt32(valuesList[24] as string);
		_temp.m_AwardID[1] = System.Convert.ToInt32(valuesList[28] as string);
		_temp.m_AwardIcon[0] = System.Convert.ToInt32(valuesList[25] as string);
		_temp.m_AwardIcon[1] = System.Convert.ToInt32(valuesList[29] as string);
		_temp.m_AwardNumber[0] = System.Convert.ToInt32(valuesList[26] as string);
		_temp.m_AwardNumber[1] = System.Convert.ToInt32(valuesList[30] as string);
		_temp.m_AwardType[0] = System.Convert.ToInt32(valuesList[23] as string);
		_temp.m_AwardType[1] = System.Convert.ToInt32(valuesList[27] as string);
		// Convert.ToInt32 gives 0 for a null cell but throws FormatException for empty or
		// non-numeric text, which aborts the load.
		_temp.m_CloseCondition = System.Convert.ToInt32(valuesList[11] as string);
		_temp.m_ClosePar[0] = valuesList[12 ] as string;
		_temp.m_ClosePar[1] = valuesList[13 ] as string;
		_temp.m_ClosePar[2] = valuesList[14 ] as string;
		_temp.m_Desc = System.Convert.ToInt32(valuesList[17] as string);
		// The description parameters alternate type and value, so pair n sits at columns 18 + 2n
		// and 19 + 2n.
		_temp.m_DescParType[0] = System.Convert.ToInt32(valuesList[18] as string);
		_temp.m_DescParType[1] = System.Convert.ToInt32(valuesList[20] as string);
		_temp.m_DescPar[0] = System.Convert.ToInt32(valuesList[19] as string);
		_temp.m_DescPar[1] = System.Convert.ToInt32(valuesList[21] as string);
		_temp.m_DisplayType = System.Convert.ToInt32(valuesList[6] as string);
		_temp.m_GroupID = System.Convert.ToInt32(valuesList[3] as string);
		_temp.m_GroupIndex = System.Convert.ToInt32(valuesList[4] as string);
		_temp.m_ID = System.Convert.ToInt32(valuesList[0] as string);
		_temp.m_Name = System.Convert.ToInt32(valuesList[16] as string);
		_temp.m_NpcDialogue = System.Convert.ToInt32(valuesList[15] as string);
		_temp.m_OpenCondition = System.Convert.ToInt32(valuesList[7] as string);
		_temp.m_OpenPar[0] = valuesList[8 ] as string;
		_temp.m_OpenPar[1] = valuesList[9 ] as string;
		_temp.m_OpenPar[2] = valuesList[10 ] as string;
		_temp.m_Priority = System.Convert.ToInt32(valuesList[2] as string);
		_temp.m_ProgressBar = System.Convert.ToInt32(valuesList[22] as string);
		_temp.m_Type = System.Convert.ToInt32(valuesList[5] as string);

		// A repeated key is only logged here. The Add below still throws ArgumentException, so the
		// first row stays and the load stops.
		if(_object.ContainsKey(nkey) )
		{
			UnityEngine.Debug.Log(nkey);
		}
		_object.Add(nkey, _temp);
	}
}
}
