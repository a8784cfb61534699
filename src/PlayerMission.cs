/*
 * Tracks the player's mission lists and daily activity counters from the server. FromSFSObject
 * replaces the doing, done and open id lists, keeps the previous open list in lastOpen, and then
 * calls NewMission. NewMission reports each newly opened id to analytics. HaveNewMission makes the
 * same comparison without reporting. The daily fields are kept as raw JSON strings and parsed on
 * each getter call, either as a flat {"num":n} or as a map from a numeric key to {"num":n}. The
 * status queries check membership across the three lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using Sfs2X.Entities.Data;

public class PlayerMission
{
	/// <summary>
	/// Ids in doing are reported as waiting for collection, ids in done as collected, and ids in
	/// open as opening. An id in none of them has not opened.
	/// </summary>
	public List<int> doing;
    public List<int> done;
    public List<int> open;

    /// <summary>
    /// A copy of open taken just before each reload. NewMission and HaveNewMission compare against
    /// it.
    /// </summary>
    public List<int> lastOpen;  // 任务红点判定数据

    //每日数据
    private string dailyAncientTower;        // 废墟次数
    private string dailySkillUpgrade;        // 技能升级次数
    private string dailyEquipStrengthen;     // 装备强化次数
    private string dailyEquipRefine;         // 装备洗练次数
    private string dailyGacha;               // 抽奖次数
    private string dailyBuildingLevelNum;    // 内城建筑升级次数
    private string dailyHeroLevelNum;        // 英雄升级次数
    private string dailyArmyLevelNum;        // 兵种升级次数
    private string dailyConsumeItem;         // 消耗道具数
    private string dailyResources;           // 采集资源数
    private string dailyGiveCommandPoint;    // 送指挥点次数
    private string dailyMission;             // 完成任务次数
    private string dailyGift;                // 使用礼包次数
    private string dailyConsumeCommandPoint; // 消耗指挥点数
    private string dailyBossRush;            // 挑战boss次数
    private string dailyHeroProperty;        // 属性重置次数
    private string dailyLadder;              // 称王
    public static int RaidOpenID = 101;
    public static int RelicOpenID = 102;

    // 好友特殊任务
    public static int FriendMissionID = 103;
    public static int FriendLeadMissionID = 104;

    public PlayerMission()
    {
        doing = new List<int>();
        done = new List<int>();
        open = new List<int>();
        lastOpen = new List<int>();
    }

    public void FromSFSObject(Sfs2X.Entities.Data.ISFSObject data)
    {
        // 进行中任务
        int[] a = data.GetIntArray("doing");
        doing.Clear();
        for (int i = 0; i < a.Length; i++)
        {
            doing.Add(a[i]);
        }

        // 已完成任务
        int[] b = data.GetIntArray("done");
        done.Clear();
        for (int i = 0; i < b.Length; i++)
        {
            done.Add(b[i]);
        }

        // 暂存之前的任务数据
        lastOpen = new List<int>(open.ToArray());

        // 未开启任务
        int[] c = data.GetIntArray("open");
        open.Clear();
        for (int i = 0; i < c.Length; i++)
        {
            open.Add(c[i]);
        }

		// The call is made for its analytics side effect. The returned list is not kept.
		List<int> missionList = NewMission();

        // 每日数据
        dailyAncientTower        = data.GetUtfString("dailyAncientTower");
        dailySkillUpgrade        = data.GetUtfString("dailySkillUpgrade");
        dailyEquipStrengthen     = data.GetUtfString("dailyEquipStrengthen");
        dailyEquipRefine         = data.GetUtfString("dailyEquipRefine");
        dailyGacha               = data.GetUtfString("dailyGacha");
        dailyBuildingLevelNum    = data.GetUtfString("dailyBuildingLevelNum");
        dailyHeroLevelNum        = data.GetUtfString("dailyHeroLevelNum");
        dailyArmyLevelNum        = data.GetUtfString("dailyArmyLevelNum");
        dailyConsumeItem         = data.GetUtfString("dailyConsumeItem");
        dailyResources           = data.GetUtfString("dailyResources");
        dailyGiveCommandPoint    = data.GetUtfString("dailyGiveCommandPoint");
        dailyMission             = data.GetUtfString("dailyMission");
        dailyGift                = data.GetUtfString("dailyGift");
        dailyConsumeCommandPoint = data.GetUtfString("dailyConsumeCommandPoint");
        dailyBossRush            = data.GetUtfString("dailyBossRush");
        dailyHeroProperty        = data.GetUtfString("dailyHeroProperty");
        dailyLadder              = data.GetUtfString("dailyLadder");
    }

    /// <summary>
    /// An empty lastOpen, as on the first load, always gives false. With equal counts, the result
    /// is true when some open id is missing from lastOpen. With different counts, the result is
    /// true even if open only shrank. For example, lastOpen [1,2] and open [2,3] gives true, and
    /// open [1] also gives true.
    /// </summary>
    public bool HaveNewMission()
    {
        bool ret = false;

        // 新开启的任务
        if (open.Count == lastOpen.Count)
        {
            if (lastOpen.Count != 0)
            {
                List<int> tempMission = new List<int>(open.ToArray());
                tempMission.RemoveAll(id => lastOpen.Contains(id));

                //删除之前的任务数据
                if (tempMission.Count != 0)
                {
                    ret = true;
                }
            }
        }
        else if (lastOpen.Count != 0 && open.Count != lastOpen.Count)
        {
            ret = true;
        }

        return ret;
    }

    // 新开启的任务
    public List<int> NewMission()
    {
        List<int> missionList = new List<int>();
        bool haveNewMission = false;
        
        // 新开启的任务
        if (open.Count == lastOpen.Count)
        {
            if (lastOpen.Count != 0)
            {
                List<int> tempMission = new List<int>(open.ToArray());
                tempMission.RemoveAll(id => lastOpen.Contains(id));

                //删除之前的任务数据
                if (tempMission.Count != 0)
                {
                    haveNewMission = true;
                }
            }
        }
        else if (lastOpen.Count != 0 && open.Count != lastOpen.Count)
        {
            haveNewMission = true;         
        }

        // 有新任务提示
        if (haveNewMission)
        {
            List<int> tempMission = new List<int>(open.ToArray());
            tempMission.RemoveAll(id => lastOpen.Contains(id));

            missionList = tempMission;

            //任务上报
            if (missionList != null && missionList.Count > 0)
            {
                for (int i = 0; i < missionList.Count; i++)
                {
                    AnalyticsManager.MissionBegin("mission_" + missionList[i]);
                }
            }
        }
        return missionList;
    }

    //判断任务是否出现在list中
    public bool IsFinishedMission(int id)
    {
        if (doing.Contains(id)||done.Contains(id))
        {
            return true;            
        }
		else
		{
			return false;
		}
    }

    public bool IsWaitingCollect(int id)
    {
        if (doing.Contains(id))
        {
            return true;
        }
		else
		{
			return false;
		}
    }

    public bool HasCollected(int id)
    {
        if(done.Contains(id))
        {
            return true;
        }
		else
		{
			return false;
		}
    }

    public bool IsOpening(int id)
    {
        if (open.Contains(id))
        {
            return true;
        }
		else
		{
			return false;
		}
    }

    /// <summary>
    /// True only when the id appears in none of open, doing and done.
    /// </summary>
    public bool HasNotOpen(int id)
    {
        if (!open.Contains(id) && !doing.Contains(id) && !done.Contains(id))
        {
            return true;
        }
		else
		{
			return false;
		}
    }

    /// <summary>
    /// Parses a flat JSON object and returns its "num". For example, {"num":5} gives 5. A null or
    /// empty string, or a missing "num", gives 0.
    /// </summary>
    private int GetDailyInfoWithNumParam(string dailyInfo)
    {
        Dictionary<string, object> dataDic = null;

        if (string.IsNullOrEmpty(dailyInfo))
        {
            return 0;
        }
        dataDic = JsonExtensions.dictionaryFromJson(dailyInfo);

        if (!dataDic.ContainsKey("num"))
        {
            return 0;
        }

        return int.Parse(dataDic["num"].ToString());
    }

    /// <summary>
    /// Looks up the decimal string of param1, then reads "num" from the nested object. For example,
    /// with param1 3, {"3":{"num":2}} gives 2. A missing key, a null entry or a missing "num" gives
    /// 0.
    /// </summary>
    private int GetDailyInfoWithOneParam(int param1, string detail)
    {
        Dictionary<string, object> dataDic = null;

        if (string.IsNullOrEmpty(detail))
        {
            return 0;
        }

        dataDic = JsonExtensions.dictionaryFromJson(detail);

        if (!dataDic.ContainsKey(param1.ToString()))
        {
            return 0;
        }

        object info = dataDic[param1.ToString()];

        if (info == null)
        {
            return 0;
        }

        Dictionary<string, object> subDataDic = (Dictionary<string, object>)info;

        if (!subDataDic.ContainsKey("num"))
        {
            return 0;
        }

        return int.Parse(subDataDic["num"].ToString());
    }

    // 获取每日废墟通关个数
    public int GetDailyAncientTowerCount()
    {
        return GetDailyInfoWithNumParam(dailyAncientTower);
    }

    // 获取每日技能升级次数
    public int GetDailySkillUpgradeCount(Global.MissionSkillMode mode)
    {
        return GetDailyInfoWithOneParam((int)mode, dailySkillUpgrade);
    }

    // 获取每日装备强化次数
    public int GetDailyEquipStrengthenCount()
    {
        return GetDailyInfoWithNumParam(dailyEquipStrengthen);
    }

    // 获取每日装备洗炼次数
    public int GetDailyEquipRefineCount()
    {
        return GetDailyInfoWithNumParam(dailyEquipRefine);
    }

    // 获取每日抽奖次数
    public int GetDailyGachaCount()
    {
        return GetDailyInfoWithNumParam(dailyGacha);
    }

    // 获取每日内城升级次数
    public int GetDailyBuildingLevelNumCount(int kind)
    {
        return GetDailyInfoWithOneParam(kind, dailyBuildingLevelNum);
    }

    // 获取每日英雄升级次数
    public int GetDailyHeroLevelNumCount(int unitId)
    {
        return GetDailyInfoWithOneParam(unitId, dailyHeroLevelNum);
    }

    // 获取每日兵种升级次数
    public int GetDailyArmyLevelNumCount(int unitId)
    {
        return GetDailyInfoWithOneParam(unitId, dailyArmyLevelNum);
    }

    // 获取每日消耗道具数
    public int GetDailyConsumeItemCount(int itemType)
    {
        return GetDailyInfoWithOneParam(itemType, dailyConsumeItem);
    }

    // 获取每日采集资源数
    public int GetDailyResourcesCount(int resourcesType)
    {
        return GetDailyInfoWithOneParam(resourcesType, dailyResources);
    }

    // 获取每日送指挥点数
    public int GetDailyGiveCommandPointCount()
    {
        return GetDailyInfoWithNumParam(dailyGiveCommandPoint);
    }

    // 获取每日完成任务次数
    public int GetDailyMissionCount()
    {
        return GetDailyInfoWithNumParam(dailyMission);
    }

    // 获取每日使用礼包次数
    public int GetDailyGiftCount(int giftId)
    {
        return GetDailyInfoWithOneParam(giftId, dailyGift);
    }

    // 获取每日消耗指挥点数
    public int GetDailyConsumeCommandPointCount()
    {
        return GetDailyInfoWithNumParam(dailyConsumeCommandPoint);
    }

    // boss单挑次数
    public int GetDailyBossRushCount()
    {
        return GetDailyInfoWithNumParam(dailyBossRush);
    }

    // 将领属性重置次数
    public int GetDailyHeroPropertyCount()
    {
        return GetDailyInfoWithNumParam(dailyHeroProperty);
    }

    // 称王
    public int GetDailyLadderCount()
    {
        return GetDailyInfoWithNumParam(dailyLadder);
    }
}
