/*
 * Loads the hero recruit skill roll table into Tab_HeroRecruitSkillRoll objects. Each object holds
 * a hero ID, a quality string, roll counts and rates for two kinds of skill roll, an icon frame
 * and a name colour string. LoadTable gives TableManager.ReaderPList the file path, the caller's
 * dictionary and SerializableTable. SerializableTable parses one row's cells and adds the
 * resulting item under the key it receives.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.IO;

using UnityEngine;

namespace VelbeRio.Table
{
[System.Serializable]
public class Tab_HeroRecruitSkillRoll
{
	private const string TAB_FILE_DATA = "Table/client/hero/Hero_Recruit_Skill_Roll.txt";

	private float  m_AutoSkillRollRate;
	private int  m_AutoSkillRollTime;
	private int  m_HeroIconFrame;
	private string  m_HeroNameRGB;
	private int  m_ID;
	private string  m_Quality;
	private int  m_TiggerSkillRollTime;
	private float  m_TriggerSkillRollRate;

	public Tab_HeroRecruitSkillRoll(  )
	{
	}

	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Column 1 is never read. MAX_RECORD is 9, the minimum number of cells a row must have.
	/// </summary>
	private enum _ID
	{
		INVLAID_INDEX	= -1,
		ID_ID = 0, //英雄ID
		ID_QUALITY = 2, //英雄初始品质
		ID_TIGGERSKILL_ROLL_TIME = 3, //英雄技能赋值，触发后前置次数
		ID_TRIGGERSKILL_ROLL_RATE = 4, //英雄技能赋值，触发时概率
		ID_AUTOSKILL_ROLL_TIME = 5, //自动技能赋值触发后前置次数
		ID_AUTOSKILL_ROLL_RATE = 6, //英雄技能赋值，触发时概率
		ID_HERO_ICON_FRAME = 7, //桌面上图片的显示
		ID_HERO_NAME_RGB = 8, //英雄桌面名字渲染的颜色

		MAX_RECORD	,
	}
	public float AutoSkillRollRate{ get { return m_AutoSkillRollRate; } }
	public int AutoSkillRollTime{ get { return m_AutoSkillRollTime; } }
	public int HeroIconFrame{ get { return m_HeroIconFrame; } }
	public string HeroNameRGB{ get { return m_HeroNameRGB; } }
	public int ID{ get { return m_ID; } }
	public string Quality{ get { return m_Quality; } }
	public int TiggerSkillRollTime{ get { return m_TiggerSkillRollTime; } }
	public float TriggerSkillRollRate{ get { return m_TriggerSkillRollRate; } }

	public static bool LoadTable( Dictionary<int, object> _tab )
	{
		if(!TableManager.ReaderPList (GetInstanceFile(), new SerializableTable(Tab_HeroRecruitSkillRoll.SerializableTable), _tab) )
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object )
	{
		// A row with fewer than nine cells throws. A longer row passes, and its extra cells are
		// left unread.
		if ( (int)_ID.MAX_RECORD > valuesList.Count )
		{
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		}

		Tab_HeroRecruitSkillRoll tableItem = new Tab_HeroRecruitSkillRoll();

		// Rates parse as floats with the invariant culture, so "0.5" reads as 0.5 on every device.
		// The counts and the icon frame parse as Int32, which throws on a fractional value such as
		// "0.5".
		tableItem.m_AutoSkillRollRate = Convert.ToSingle( valuesList[(int)_ID.ID_AUTOSKILL_ROLL_RATE] as string, CultureInfo.InvariantCulture );
		tableItem.m_AutoSkillRollTime = Convert.ToInt32( valuesList[(int)_ID.ID_AUTOSKILL_ROLL_TIME] as string );
		tableItem.m_HeroIconFrame = Convert.ToInt32( valuesList[(int)_ID.ID_HERO_ICON_FRAME] as string );
		// Quality and HeroNameRGB keep the raw cell text with no parsing. A non-string cell
		// becomes null here, whereas the numeric columns would turn it into 0.
		tableItem.m_HeroNameRGB = valuesList[(int)_ID.ID_HERO_NAME_RGB] as string;
		tableItem.m_ID = Convert.ToInt32( valuesList[(int)_ID.ID_ID] as string );
		tableItem.m_Quality = valuesList[(int)_ID.ID_QUALITY] as string;
		tableItem.m_TiggerSkillRollTime = Convert.ToInt32( valuesList[(int)_ID.ID_TIGGERSKILL_ROLL_TIME] as string );
		tableItem.m_TriggerSkillRollRate = Convert.ToSingle( valuesList[(int)_ID.ID_TRIGGERSKILL_ROLL_RATE] as string, CultureInfo.InvariantCulture );

		// A repeated key is only logged. Add still runs and throws ArgumentException.
		if (_object.ContainsKey(nkey)) { Debug.Log(nkey.ToString());}
			_object.Add(nkey, tableItem);
	}

}
}
