/*
 * Holds a player's VIP level, VIP experience, VIP effect time and a per-id privilege level map
 * decoded from the server, and answers VIP-gated feature questions from the new VIP tables.
 * FromSFSObject fills the state. The feature getters then go through VipCareWithType, which looks
 * up the Tab_NewVip row for a level, walks its privilege ids and copies the params of the first
 * Tab_NewPrivilege whose Type matches. Boolean getters only test whether such a privilege exists,
 * and most numeric getters read its first param. The static overload takes an explicit VIP level,
 * so callers can ask about levels other than the player's own.
 */
using System;
using System.Collections.Generic;

using VelbeRio.Table;

public class PlayerPrivilege
{
	public enum PrivilegeType
	{
		None = 0,
		BuildCd,                    // 建造队列上限加成    1
		RaidAdditionCount,          // 扫荡次数加成        2
		RaidAddtionNum,             // 扫荡收益加成        3
		LuckAddtionNum,             // 福运加成          4
		CommondLimit,               // 指挥官上限加成      5
		ProfessionExtractCd,        // 兵种抽取加成        6
		MySelfArmySpeed,            // 自己的部队移动加成  7
		MySelfWorkerSpeed,          // 自己的造工移动加成  8
		EnemyArmySpeedInvalid,      // 敌人的部队移动削弱  9
		EnemyArmyWorkInvalid,       // 敌人的工人移动削弱  10
		MpInherit,                  // 主城攻城战兵魂继承  11
		ArmyHurtResume,             // 战后自动恢复百分比  12
		ArmyExp,                    // 主城攻城战部队经验  13
		LordExp,                    // 主城攻城战领主经验  14
		PveRes,                     // PVE资源加成         15
		PveItem                     // PVE物品加成         16
	}
	public enum CheckResult
	{
		None = 0,
		Vip_Yes_AllOk = 1,
		Vip_Yes_ReplaceLow = 2,
		Vip_No_HaveHigh = 3,
		Vip_No_HaveSame = 4,
		Privilege_Yes_AllOk = 5,
		Privilege_Yes_ReplaceLow = 6,
		Privilege_No_HaveHigh = 7,
		Privilege_No_HaveSame = 8,
	}

    // 新的权限系统START
    public enum NewPrivilegeType
    {
        /// <summary>
        /// VipCareWithType compares these values as integers with Tab_NewPrivilege.Type, so the
        /// order here must match the table's type numbers; inserting a member shifts every member
        /// after it.
        /// </summary>
        None,
        OrderCanBuyNum, // 贸易槽位开启数量
        ResetAncientTowerNum, // 远古遗迹重置次数
        ReLiveAncientTower, // 重新挑战获得
        DaylyBuyCommondNum, // 每日刷新商品数量
        SingInDouble, // 签到获得双倍奖励
        GoldMineNum, // 金矿开启数量
        GoldMineProductFix, // 金矿产量提升（暂时废掉）
        Retry, // 战斗失败是否可以重战
        NoBattleHeroExpFix, // 不上阵英雄增加经验
        BuyHero, // 是否可以购买英雄
        BuyArmytroop, // 是否可以购买部队
        DaylyBossRushNum, // 每日boss挑战次数
        HpAndMpCd, // 战斗中生命和魂力 每幕都恢复满
        VipCollect, // 增加采集
        ExtraEnemyBuyCD, // 外敌进攻CD
		LadderBuyAttackCD, // 天梯购买战斗CD
        LadderBuyAttackCount, // 天梯购买攻击次数
    }
    // 新的权限系统END

    public string m_uuid;
    /// <summary>
    /// Key into the new VIP table. IsBoughtVip treats 0 as no VIP bought, and
    /// GetVipLvForPrivilegeType also scans 0 as a level.
    /// </summary>
    public int m_vipLevel;
    public int m_vipEffectTime;
    /// <summary>
    /// Maps each privilege id to its level, read from the comma list in FromSFSObject; the map is
    /// cleared and rebuilt on every read.
    /// </summary>
    public Dictionary<int, int> privilegedata;  // 权限等级
    public int m_vipExp;
    /// <summary>
    /// Raw server string, kept as received so GetPrivilegeStr can return it unchanged.
    /// </summary>
    private string m_privilegeStr;

    public PlayerPrivilege()
    {
		// Created here so FromSFSObject can call Clear without a null check.
		privilegedata = new Dictionary<int, int>();
    }

    /// <summary>
    /// Overwrites every field from the server object. The privilege map is cleared first, so ids
    /// missing from the new string disappear.
    /// </summary>
    public void FromSFSObject(Sfs2X.Entities.Data.ISFSObject data)
    {
        m_uuid = data.GetUtfString("uuid");
        m_vipLevel = data.GetInt("vipLevel");
        m_vipEffectTime = data.GetInt("vipEffectTime");
        m_vipExp = data.GetInt("vipExp");

		string privilegeStr = data.GetUtfString("privilegedata");

        m_privilegeStr = privilegeStr;

		privilegedata.Clear();
		if (!string.IsNullOrEmpty(privilegeStr))
		{
			
			// The string alternates id and value, so "3,1,5,2" becomes {3:1, 5:2}; the loop steps
			// by two and reads the pair at i and i + 1.
			string[] textSplit = privilegeStr.Split(',');
			
			for (int i = 0; i < textSplit.Length; i += 2)
			{
				int id = int.Parse(textSplit[i]);
				// With an odd number of entries, the last id has no partner and reading i + 1
				// throws; int.Parse also throws on any part that is not an integer.
				int value = int.Parse(textSplit[i + 1]);
				// Add throws if an id repeats within one string, because the map is emptied only
				// once, before the loop.
				privilegedata.Add(id, value);
			}
		}
    }

	public int GetNoEffectVipLevel()
	{
		return m_vipLevel;
	}

	public int GetCurrentEffectVipLevel()
	{
        return m_vipLevel;
	}

	public int GetMaxVipLevel()
	{
		return TableManager.GetNewVipCount();
	}

	public bool IsNeedHidePrivilege(int privilegeId)
	{
        return true;
	}

    public int GetLeftEffectDays()
    {
        return 0;
    }

    public string GetLeftEffectHours()
    {
		return string.Empty;
    }

    public int GetLeftEffectTime()
    {
        return 0;
    }

    public int GetLeftTimeForPrivilrgeId(int id)
    {
		return 0;
    }

	public int GetCurrentEffectPrivilegeLevel(int type)
	{
        return 0;
	}

	public CheckResult CheckCanBuyShopVipOrPrivilege(int id, out string resultStr)
	{
		resultStr = string.Empty;
        return CheckResult.None;
	}

	public bool CheckNeedFix(PrivilegeType type, ref float param)
	{
		return false;
	}

	public int FindTheMaxPrivilegeId(PrivilegeType type)
	{
		return 0;
	}

	public static bool CheckNeedFixByVip(PrivilegeType type, ref float param, int vipLevel)
	{
		return false;
	}

	private static bool GetParamByType(int id, PrivilegeType type, ref float param)
	{
		return false;
	}

	public static int FindTheMaxPrivilegeIdByVipLevel(PrivilegeType type, int vipLevel)
	{
		return 0;
    }

    public string GetPrivilegeStr()
    {
        return m_privilegeStr;
    }

    public bool IsBoughtVip()
    {
        // Any level above zero counts as bought.
        return m_vipLevel > 0;
    }

    public int GetMaxCommondSoltNumInGameConfig()
    {
        return Global.GetGameConfigInt(Global.GameConfigType.VIP_Order_MaxNum, 0);
    }

    public int GetCurVipLvCanBuyCommondSoltNum()
    {
        int curNum = 0;

        List<int> paramsList = new List<int>();
        // Indexing paramsList[0] requires the matched privilege row to carry at least one param;
        // without a match the result stays 0.
        if (VipCareWithType(PlayerPrivilege.NewPrivilegeType.OrderCanBuyNum, paramsList))
        {
            curNum = paramsList[0];
        }

        return curNum;
    }

    public int GetHpAndMpCdSubValue()
    {
        int value = 0;

        List<int> paramsList = new List<int>();
        // Uses the first param of the HpAndMpCd privilege, or 0 when the current level does not
        // list it.
        if (VipCareWithType(PlayerPrivilege.NewPrivilegeType.HpAndMpCd, paramsList))
        {
            value = paramsList[0];
        }

        return value;
    }

    // 是否可以解锁英雄
    public bool IsCanUnlockHero()
    {
        bool result = false;

        List<int> paramsList = new List<int>();
        // Only the presence of the privilege matters here; its params are collected but not read.
        if (VipCareWithType(NewPrivilegeType.BuyHero, paramsList))
        {
            result = true;
        }

        return result;
    }

    // 是否可以解锁兵种
    public bool IsCanUnlockArmyTroop()
    {
        bool result = false;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.BuyArmytroop, paramsList))
        {
            result = true;
        }

        return result;
    }

    // 战斗失败是否可以重战
    public bool IsCanBattleRetry()
    {
        bool result = false;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.Retry, paramsList))
        {
            result = true;
        }

        return result;
    }

    public bool IsCanBuyExtraEnemyBattleCD()
    {
        bool result = false;

        List<int> paramsList = new List<int>();
        // True exactly when the player's VIP row lists a privilege of this type, like the other
        // boolean getters.
        if (VipCareWithType(NewPrivilegeType.ExtraEnemyBuyCD, paramsList))
        {
            result = true;
        }

        return result;
    }

    public bool IsCanBuyLadderAttackCD()
    {
        bool result = false;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.LadderBuyAttackCD, paramsList))
        {
            result = true;
        }

        return result;
    }

    public int GetCurVipLvCanBuyLadderAttackCountNum()
    {
        int value = 0;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.LadderBuyAttackCount, paramsList))
        {
            value = paramsList[0];
        }

        return value;
    }

    // 不上阵英雄经验加成
    public float GetVipNoBattleHeroExpFixNum()
    {
        float value = 0.0f;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.NoBattleHeroExpFix, paramsList))
        {
            // The table stores a percentage, so a param of 25 yields 0.25.
            value = paramsList[0] / 100.0f;
        }

        return value;
    }

    // vip等级开启金矿的数量
    public int GetVipGoldMineUnlockNum()
    {
        int value = 0;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.GoldMineNum, paramsList))
        {
            value = paramsList[0];
        }

        return value;
    }

    // vip等级开启远古遗迹的最大次数
    public int GetVipAncientTowerResetMaxNum()
    {
        int value = 0;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.ResetAncientTowerNum, paramsList))
        {
            value = paramsList[0];
        }

        return value;
    }

    // vip等级开启远古遗迹的次数
    public int GetVipAncientTowerResetHeroMaxNum()
    {
        int value = 0;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.ReLiveAncientTower, paramsList))
        {
            value = paramsList[0];
        }

        return value;
    }

    //vip等级获得的联赛商品每天增加的数量
    public int GetVipBuyCommondDailyNum()
    {
        int value = 0;

        List<int> paramsList = new List<int>();
        // Returns 0 both when the level lacks the privilege and when the table param is 0.
        if (VipCareWithType(NewPrivilegeType.DaylyBuyCommondNum, paramsList))
        {
            value = paramsList[0];
        }

        return value;
    }

    /// <summary>
    /// Finds the first privilege of the requested type among those listed for the player's current
    /// VIP level and copies all its params into paramsList in table order. Returns false when the
    /// level has no table row or no matching privilege. paramsList is cleared only on a match, so
    /// on false it keeps whatever the caller put in.
    /// </summary>
    private bool VipCareWithType(NewPrivilegeType type, List<int> paramsList)
    {
        bool isFound = false;

        Tab_NewVip vipTab = TableManager.GetNewVipByID(m_vipLevel);
        if (vipTab != null)
        {
            for (int i = 0; i < vipTab.GetPrivilegeCount(); i++)
            {
                int privilegeId = vipTab.GetPrivilegebyIndex(i);
                Tab_NewPrivilege newPrivilegeTab = TableManager.GetNewPrivilegeByID(privilegeId);
                // A privilege id without a table row is skipped; it does not end the search.
                if (newPrivilegeTab != null && newPrivilegeTab.Type == (int)type)
                {
                    paramsList.Clear();
                    for (int j = 0; j < newPrivilegeTab.GetParamCount(); j++)
                    {
                        paramsList.Add(newPrivilegeTab.GetParambyIndex(j));
                    }

                    isFound = true;
                    break;
                }
            }
        }

        return isFound;
    }

    /// <summary>
    /// Runs the same search as the instance overload, but for any VIP level rather than m_vipLevel.
    /// </summary>
    private static bool VipCareWithType(NewPrivilegeType type, List<int> paramsList, int vipLevel)
    {
        bool isFound = false;

        Tab_NewVip vipTab = TableManager.GetNewVipByID(vipLevel);
        if (vipTab != null)
        {
            for (int i = 0; i < vipTab.GetPrivilegeCount(); i++)
            {
                int privilegeId = vipTab.GetPrivilegebyIndex(i);
                Tab_NewPrivilege newPrivilegeTab = TableManager.GetNewPrivilegeByID(privilegeId);
                if (newPrivilegeTab != null && newPrivilegeTab.Type == (int)type)
                {
                    paramsList.Clear();
                    for (int j = 0; j < newPrivilegeTab.GetParamCount(); j++)
                    {
                        paramsList.Add(newPrivilegeTab.GetParambyIndex(j));
                    }

                    isFound = true;
                    break;
                }
            }
        }

        return isFound;
    }

    public static int GetMaxVipLv()
    {
        // Uses the number of new VIP table rows as the top level to scan.
        return TableManager.GetNewVip().Count;
    }

    /// <summary>
    /// Returns the lowest VIP level whose row grants the privilege. A result of 0 means either that
    /// level 0 already grants it or that no level does; the return value alone cannot tell these
    /// apart.
    /// </summary>
    public static int GetVipLvForPrivilegeType(NewPrivilegeType type)
    {
        int findLv = 0;

        List<int> paramsList = new List<int>();
        // The bound is inclusive, so a table of 10 rows has levels 0 through 10 tried; a level
        // whose lookup returns null just fails the check.
        for (int i = 0; i <= GetMaxVipLv(); i++)
        {
            if (VipCareWithType(type, paramsList, i))
            {
                findLv = i;
                break;
            }
        }

        return findLv;
    }

    public int GetVipExp()
    {
        return m_vipExp;
    }

    /// <summary>
    /// Reads the VipCollect privilege for the given level, not the player's own. param[1] is a
    /// percentage, so params [50, 20] give a rate of 0.2, and the matched row needs at least two
    /// params.
    /// </summary>
    public float GetVipCollectFixRate(int vipLevel)
    {
        float fixValue = 0.0f;
        
        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.VipCollect, paramsList, vipLevel))
        {
            fixValue = paramsList[1] / 100.0f;
        }

        return fixValue;
    }

    /// <summary>
    /// Shares the VipCollect row with GetVipCollectFixRate and returns param[0], so params [50, 20]
    /// give 50.
    /// </summary>
    public int GetVipCollectHcCost(int vipLevel)
    {
        int costValue = 0;

        List<int> paramsList = new List<int>();
        if (VipCareWithType(NewPrivilegeType.VipCollect, paramsList, vipLevel))
        {
            costValue = paramsList[0];
        }

        return costValue;
    }
}
