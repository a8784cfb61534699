/*
 * Loads the shared item table into Tab_Item objects, one per row of at least 51 cells. LoadTable
 * passes the file path, the caller's dictionary and SerializableTable to TableManager.ReaderPList.
 * SerializableTable takes one row's cells and a key, checks the width, parses every column named
 * by _ID into a new item and adds that item to the dictionary. Columns that come in numbered
 * groups land in fixed arrays, read through the GetXbyIndex and GetXCount methods; every other
 * column is a read-only property. HabitatMap and HabitatForce stay as text, ExplainPar and
 * IAPExchange are floats, and the rest are Int32.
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
public class Tab_Item
{
	private const string TAB_FILE_DATA = "Table/public/item/Item.txt";

	/// <summary>
	/// Each scalar field holds one parsed column and is assigned only inside SerializableTable, so
	/// callers see a read-only item.
	/// </summary>
	private int  m_CanUseLv;
	private int  m_DepletionFlag;
	private int  m_EnergyLimit;
	private int  m_EnergySupplementRes;
	private int  m_EquipEffectCostEnergy;
	private int  m_EquipEffectType;
	private int  m_Explain;
	private int  m_HabitatExplain;
	private string  m_HabitatForce;
	private string  m_HabitatMap;
	private int  m_HaveIcon;
	private int  m_HoldLimit;
	private float  m_IAPExchange;
	private int  m_ID;
	private int  m_ItemNextLv;
	private int  m_LV;
	private int  m_MaxLv;
	private int  m_Name;
	private int  m_NotHaveIcon;
	private int  m_RandomSetting;
	private int  m_Rank;
	private int  m_SaveID;
	private int  m_SaveType;
	private int  m_SupplementConsumption;
	private int  m_Type;
	private int  m_UnlockTip;
	private int  m_UseCD;
	private int  m_UseEffectCostEnergy;
	private int  m_UseEffectType;
	private int  m_UseType;
	/// <summary>
	/// Array lengths match the numbered column groups: three for the _1 to _3 columns and two for
	/// the _1 and _2 columns. Slot 0 is written from the _1 column, slot 1 from _2 and so on. The
	/// Count methods repeat these lengths as literals, so an array length, its getter bound and its
	/// Count must change together.
	/// </summary>
	private int[]  m_EquipEffectPro = new int[3];
	private float[]  m_ExplainPar = new float[3];
	private int[]  m_GetNeedItem = new int[2];
	private int[]  m_GetNeedRes = new int[2];
	private int[]  m_ItemNumber = new int[2];
	private int[]  m_ParameterType = new int[3];
	private int[]  m_ResNumber = new int[2];
	private int[]  m_UseEffectPro = new int[3];

	public Tab_Item(  )
	{
	}

	public static string GetInstanceFile()
	{
		return TAB_FILE_DATA;
	}

	/// <summary>
	/// Column 1 has no member and is never read. The values run from 2 to 50 without gaps, so
	/// MAX_RECORD is 51 and a row with 50 or fewer cells is rejected. Adding a column means adding
	/// a member before MAX_RECORD, a field and an assignment in SerializableTable.
	/// </summary>
	private enum _ID
	{
		INVLAID_INDEX	= -1,
		ID_ID = 0, //物品的唯一ID
		ID_NAME = 2, //物品名称
		ID_EXPLAIN = 3, //物品的说明文字
		ID_ITEMNEXTLV = 4, //物品升级之后获得的新物品ID
		ID_EXPLAINPAR_1 = 5, //说明文字中的替代参数
		ID_EXPLAINPAR_2 = 6, //说明文字中的替代参数
		ID_EXPLAINPAR_3 = 7, //说明文字中的替代参数
		ID_PARAMETERTYPE_1 = 8, //替换参数的类型
		ID_PARAMETERTYPE_2 = 9, //替换参数的类型
		ID_PARAMETERTYPE_3 = 10, //替换参数的类型
		ID_HABITATEXPLAIN = 11, //物品产地的说明文字
		ID_HABITATMAP = 12, //物品产地的采集地图
		ID_HABITATFORCE = 13, //物品产地的挂载面板
		ID_UNLOCKTIP = 14, //未解锁的物品的tip说明
		ID_NOTHAVEICON = 15, //未解锁的物品的icon
		ID_HAVEICON = 16, //解锁后的物品的icon
		ID_USETYPE = 17, //物品使用类型
		ID_TYPE = 18, //物品的分类
		ID_SAVETYPE = 19, //存储类型：0为按数量存储，1为按ID存储
		ID_SAVEID = 20, //存储ID：不同存储类型下该列内容不同
		ID_RANDOMSETTING = 21, //是否需要随机
		ID_RANK = 22, //tip内描绘的物品等级
		ID_LV = 23, //tip内描绘的level
		ID_MAXLV = 24, //物品上限
		ID_HOLDLIMIT = 25, //同类物品的持有上限
		ID_IAPEXCHANGE = 26, //IAPExchange
		ID_GETNEEDRES_1 = 27, //道具的获取条件之资源1，0为没有
		ID_RESNUMBER_1 = 28, //道具的获取条件之资源的数量1，0为没有
		ID_GETNEEDRES_2 = 29, //道具的获取条件之资源2
		ID_RESNUMBER_2 = 30, //道具的获取条件之资源的数量2
		ID_GETNEEDITEM_1 = 31, //道具之获取条件的物品1
		ID_ITEMNUMBER_1 = 32, //道具之获取条件的物品数量1
		ID_GETNEEDITEM_2 = 33, //道具之获取条件的物品2
		ID_ITEMNUMBER_2 = 34, //道具之获取条件的物品数量
		ID_USEEFFECTTYPE = 35, //使用效果的类型，0为无，1为回复，2为其他
		ID_USEEFFECTPRO_1 = 36, //效果1的属性类型
		ID_USEEFFECTPRO_2 = 37, //效果2的属性类型
		ID_USEEFFECTPRO_3 = 38, //效果3的属性类型
		ID_CANUSELV = 39, //可使用的最低等级
		ID_USECD = 40, //使用后重新可以使用的CD，通过使用时的CD来设定
		ID_DEPLETIONFLAG = 41, //使用后此道具是否会消失
		ID_USEEFFECTCOSTENERGY = 42, //使用效果本身的活力消耗
		ID_EQUIPEFFECTTYPE = 43, //装备时的效果类型
		ID_EQUIPEFFECTPRO_1 = 44, //装备时的效果1
		ID_EQUIPEFFECTPRO_2 = 45, //装备时的效果2
		ID_EQUIPEFFECTPRO_3 = 46, //装备时的效果3
		ID_EQUIPEFFECTCOSTENERGY = 47, //装备的活力消耗
		ID_ENERGYLIMIT = 48, //活力上限
		ID_ENERGYSUPPLEMENTRES = 49, //活力自动补充货币
		ID_SUPPLEMENTCONSUMPTION = 50, //自动补充的消耗

		MAX_RECORD	,
	}
	public int CanUseLv{ get { return m_CanUseLv; } }
	public int DepletionFlag{ get { return m_DepletionFlag; } }
	public int EnergyLimit{ get { return m_EnergyLimit; } }
	public int EnergySupplementRes{ get { return m_EnergySupplementRes; } }
	public int EquipEffectCostEnergy{ get { return m_EquipEffectCostEnergy; } }
	/// <summary>
	/// Returns the value stored in slot idx, which must be 0 to 2; any other idx, for example 3,
	/// gives -1. The other int getters of this shape behave the same way within their own bounds.
	/// </summary>
	public int GetEquipEffectProbyIndex(int idx)
	{
		if (idx>=0 && idx<3)
		{
			return m_EquipEffectPro[idx];
		}
		return -1;
	}
	/// <summary>
	/// The literal 3 must stay equal to the length of m_EquipEffectPro and to the bound used in
	/// GetEquipEffectProbyIndex.
	/// </summary>
	public int GetEquipEffectProCount()
	{
		return 3;
	}
	public int EquipEffectType{ get { return m_EquipEffectType; } }
	public int Explain{ get { return m_Explain; } }
	/// <summary>
	/// Unlike the int getters, this one returns 0f for an out-of-range idx. 0f is also what a
	/// non-string cell parses to.
	/// </summary>
	public float GetExplainParbyIndex(int idx)
	{
		if (idx>=0 && idx<3)
		{
			return m_ExplainPar[idx];
		}
		return 0f;
	}
	public int GetExplainParCount()
	{
		return 3;
	}
	/// <summary>
	/// Slot 0 comes from column 31 and slot 1 from column 33. m_ItemNumber reads columns 32 and 34,
	/// so index i of both arrays comes from adjacent columns and pairs up slot by slot.
	/// </summary>
	public int GetGetNeedItembyIndex(int idx)
	{
		if (idx>=0 && idx<2)
		{
			return m_GetNeedItem[idx];
		}
		return -1;
	}
	public int GetGetNeedItemCount()
	{
		return 2;
	}
	/// <summary>
	/// Slot 0 is column 27 and slot 1 is column 29. m_ResNumber holds the cells right after each of
	/// these, columns 28 and 30.
	/// </summary>
	public int GetGetNeedResbyIndex(int idx)
	{
		if (idx>=0 && idx<2)
		{
			return m_GetNeedRes[idx];
		}
		return -1;
	}
	public int GetGetNeedResCount()
	{
		return 2;
	}
	public int HabitatExplain{ get { return m_HabitatExplain; } }
	public string HabitatForce{ get { return m_HabitatForce; } }
	public string HabitatMap{ get { return m_HabitatMap; } }
	public int HaveIcon{ get { return m_HaveIcon; } }
	public int HoldLimit{ get { return m_HoldLimit; } }
	public float IAPExchange{ get { return m_IAPExchange; } }
	public int ID{ get { return m_ID; } }
	public int ItemNextLv{ get { return m_ItemNextLv; } }
	public int GetItemNumberbyIndex(int idx)
	{
		if (idx>=0 && idx<2)
		{
			return m_ItemNumber[idx];
		}
		return -1;
	}
	public int GetItemNumberCount()
	{
		return 2;
	}
	public int LV{ get { return m_LV; } }
	public int MaxLv{ get { return m_MaxLv; } }
	public int Name{ get { return m_Name; } }
	public int NotHaveIcon{ get { return m_NotHaveIcon; } }
	/// <summary>
	/// Slot i comes from column 8 + i, so parameter types line up slot for slot with m_ExplainPar,
	/// which reads columns 5 to 7.
	/// </summary>
	public int GetParameterTypebyIndex(int idx)
	{
		if (idx>=0 && idx<3)
		{
			return m_ParameterType[idx];
		}
		return -1;
	}
	public int GetParameterTypeCount()
	{
		return 3;
	}
	public int RandomSetting{ get { return m_RandomSetting; } }
	public int Rank{ get { return m_Rank; } }
	public int GetResNumberbyIndex(int idx)
	{
		if (idx>=0 && idx<2)
		{
			return m_ResNumber[idx];
		}
		return -1;
	}
	public int GetResNumberCount()
	{
		return 2;
	}
	public int SaveID{ get { return m_SaveID; } }
	public int SaveType{ get { return m_SaveType; } }
	public int SupplementConsumption{ get { return m_SupplementConsumption; } }
	public int Type{ get { return m_Type; } }
	public int UnlockTip{ get { return m_UnlockTip; } }
	public int UseCD{ get { return m_UseCD; } }
	public int UseEffectCostEnergy{ get { return m_UseEffectCostEnergy; } }
	/// <summary>
	/// Slots come from columns 36 to 38 in order. An idx outside 0 to 2 gives -1.
	/// </summary>
	public int GetUseEffectProbyIndex(int idx)
	{
		if (idx>=0 && idx<3)
		{
			return m_UseEffectPro[idx];
		}
		return -1;
	}
	public int GetUseEffectProCount()
	{
		return 3;
	}
	public int UseEffectType{ get { return m_UseEffectType; } }
	public int UseType{ get { return m_UseType; } }

	/// <summary>
	/// When the reader reports failure this throws rather than returning false, so the only value a
	/// caller can receive is true.
	/// </summary>
	public static bool LoadTable( Dictionary<int, object> _tab )
	{
		if(!TableManager.ReaderPList (GetInstanceFile(), new SerializableTable(Tab_Item.SerializableTable), _tab) )
		{
			throw TableException.ErrorReader("Load File{0} Fail!!!", GetInstanceFile());
		}
		return true;
	}

	public static void SerializableTable(ArrayList valuesList, int nkey, Dictionary<int,object> _object )
	{
		// The check only requires at least 51 cells. A longer row passes with its extra cells
		// ignored, despite the "not Equal" wording of the message.
		if ( (int)_ID.MAX_RECORD > valuesList.Count )
		{
			throw TableException.ErrorReader("Load {0} error as CodeSize:{1} not Equal DataSize:{2}", GetInstanceFile(), _ID.MAX_RECORD, valuesList.Count);
		}

		Tab_Item tableItem = new Tab_Item();

		// The assignments follow field name order, not column order; each one picks its cell by
		// _ID value, so reordering these lines changes nothing. Convert.ToInt32 turns a non-string
		// cell, which the as cast makes null, into 0, and throws FormatException on text such as
		// "1.5" or an empty string.
		tableItem.m_CanUseLv = Convert.ToInt32( valuesList[(int)_ID.ID_CANUSELV] as string );
		tableItem.m_DepletionFlag = Convert.ToInt32( valuesList[(int)_ID.ID_DEPLETIONFLAG] as string );
		tableItem.m_EnergyLimit = Convert.ToInt32( valuesList[(int)_ID.ID_ENERGYLIMIT] as string );
		tableItem.m_EnergySupplementRes = Convert.ToInt32( valuesList[(int)_ID.ID_ENERGYSUPPLEMENTRES] as string );
		tableItem.m_EquipEffectCostEnergy = Convert.ToInt32( valuesList[(int)_ID.ID_EQUIPEFFECTCOSTENERGY] as string );
		tableItem.m_EquipEffectPro[0] = Convert.ToInt32( valuesList[(int)_ID.ID_EQUIPEFFECTPRO_1] as string );
		tableItem.m_EquipEffectPro[1] = Convert.ToInt32( valuesList[(int)_ID.ID_EQUIPEFFECTPRO_2] as string );
		tableItem.m_EquipEffectPro[2] = Convert.ToInt32( valuesList[(int)_ID.ID_EQUIPEFFECTPRO_3] as string );
		tableItem.m_EquipEffectType = Convert.ToInt32( valuesList[(int)_ID.ID_EQUIPEFFECTTYPE] as string );
		tableItem.m_Explain = Convert.ToInt32( valuesList[(int)_ID.ID_EXPLAIN] as string );
		// ExplainPar and IAPExchange parse as floats in the invariant culture, while every other
		// numeric column parses as Int32.
		tableItem.m_ExplainPar[0] = Convert.ToSingle( valuesList[(int)_ID.ID_EXPLAINPAR_1] as string, CultureInfo.InvariantCulture );
		tableItem.m_ExplainPar[1] = Convert.ToSingle( valuesList[(int)_ID.ID_EXPLAINPAR_2] as string, CultureInfo.InvariantCulture );
		tableItem.m_ExplainPar[2] = Convert.ToSingle( valuesList[(int)_ID.ID_EXPLAINPAR_3] as string, CultureInfo.InvariantCulture );
		tableItem.m_GetNeedItem[0] = Convert.ToInt32( valuesList[(int)_ID.ID_GETNEEDITEM_1] as string );
		tableItem.m_GetNeedItem[1] = Convert.ToInt32( valuesList[(int)_ID.ID_GETNEEDITEM_2] as string );
		tableItem.m_GetNeedRes[0] = Convert.ToInt32( valuesList[(int)_ID.ID_GETNEEDRES_1] as string );
		tableItem.m_GetNeedRes[1] = Convert.ToInt32( valuesList[(int)_ID.ID_GETNEEDRES_2] as string );
		tableItem.m_HabitatExplain = Convert.ToInt32( valuesList[(int)_ID.ID_HABITATEXPLAIN] as string );
		// HabitatForce and HabitatMap are kept as raw strings, so a non-string cell is stored as
		// null rather than 0.
		tableItem.m_HabitatForce = valuesList[(int)_ID.ID_HABITATFORCE] as string;
		tableItem.m_HabitatMap = valuesList[(int)_ID.ID_HABITATMAP] as string;
		tableItem.m_HaveIcon = Convert.ToInt32( valuesList[(int)_ID.ID_HAVEICON] as string );
		tableItem.m_HoldLimit = Convert.ToInt32( valuesList[(int)_ID.ID_HOLDLIMIT] as string );
		// A cell such as "0.5" stays 0.5 here, where an Int32 column would throw on it.
		tableItem.m_IAPExchange = Convert.ToSingle( valuesList[(int)_ID.ID_IAPEXCHANGE] as string, CultureInfo.InvariantCulture );
		tableItem.m_ID = Convert.ToInt32( valuesList[(int)_ID.ID_ID] as string );
		tableItem.m_ItemNextLv = Convert.ToInt32( valuesList[(int)_ID.ID_ITEMNEXTLV] as string );
		tableItem.m_ItemNumber[0] = Convert.ToInt32( valuesList[(int)_ID.ID_ITEMNUMBER_1] as string );
		tableItem.m_ItemNumber[1] = Convert.ToInt32( valuesList[(int)_ID.ID_ITEMNUMBER_2] as string );
		tableItem.m_LV = Convert.ToInt32( valuesList[(int)_ID.ID_LV] as string );
		tableItem.m_MaxLv = Convert.ToInt32( valuesList[(int)_ID.ID_MAXLV] as string );
		tableItem.m_Name = Convert.ToInt32( valuesList[(int)_ID.ID_NAME] as string );
		tableItem.m_NotHaveIcon = Convert.ToInt32( valuesList[(int)_ID.ID_NOTHAVEICON] as string );
		tableItem.m_ParameterType[0] = Convert.ToInt32( valuesList[(int)_ID.ID_PARAMETERTYPE_1] as string );
		tableItem.m_ParameterType[1] = Convert.ToInt32( valuesList[(int)_ID.ID_PARAMETERTYPE_2] as string );
		tableItem.m_ParameterType[2] = Convert.ToInt32( valuesList[(int)_ID.ID_PARAMETERTYPE_3] as string );
		tableItem.m_RandomSetting = Convert.ToInt32( valuesList[(int)_ID.ID_RANDOMSETTING] as string );
		tableItem.m_Rank = Convert.ToInt32( valuesList[(int)_ID.ID_RANK] as string );
		tableItem.m_ResNumber[0] = Convert.ToInt32( valuesList[(int)_ID.ID_RESNUMBER_1] as string );
		tableItem.m_ResNumber[1] = Convert.ToInt32( valuesList[(int)_ID.ID_RESNUMBER_2] as string );
		tableItem.m_SaveID = Convert.ToInt32( valuesList[(int)_ID.ID_SAVEID] as string );
		tableItem.m_SaveType = Convert.ToInt32( valuesList[(int)_ID.ID_SAVETYPE] as string );
		tableItem.m_SupplementConsumption = Convert.ToInt32( valuesList[(int)_ID.ID_SUPPLEMENTCONSUMPTION] as string );
		tableItem.m_Type = Convert.ToInt32( valuesList[(int)_ID.ID_TYPE] as string );
		tableItem.m_UnlockTip = Convert.ToInt32( valuesList[(int)_ID.ID_UNLOCKTIP] as string );
		tableItem.m_UseCD = Convert.ToInt32( valuesList[(int)_ID.ID_USECD] as string );
		tableItem.m_UseEffectCostEnergy = Convert.ToInt32( valuesList[(int)_ID.ID_USEEFFECTCOSTENERGY] as string );
		tableItem.m_UseEffectPro[0] = Convert.ToInt32( valuesList[(int)_ID.ID_USEEFFECTPRO_1] as string );
		tableItem.m_UseEffectPro[1] = Convert.ToInt32( valuesList[(int)_ID.ID_USEEFFECTPRO_2] as string );
		tableItem.m_UseEffectPro[2] = Convert.ToInt32( valuesList[(int)_ID.ID_USEEFFECTPRO_3] as string );
		tableItem.m_UseEffectType = Convert.ToInt32( valuesList[(int)_ID.ID_USEEFFECTTYPE] as string );
		tableItem.m_UseType = Convert.ToInt32( valuesList[(int)_ID.ID_USETYPE] as string );

		// A repeated key is only logged. Add still runs and throws ArgumentException, which leaves
		// the first item in place.
		if (_object.ContainsKey(nkey)) { Debug.Log(nkey.ToString());}
			_object.Add(nkey, tableItem);
	}

}
}
