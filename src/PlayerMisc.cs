/*
 * Holds a player's miscellaneous account state: build and raid timers, daily award lottery data,
 * tutorial progress, shop and gift cooldowns, gacha indices, charge totals, credits and equipment
 * slots. FromSFSObject fills it from a SmartFoxServer object and ToSFSObject writes most of the
 * same fields back under their wire keys. The query helpers turn stored server epoch seconds into
 * answers such as remaining cooldowns or whether today's lottery still runs. Some writes have side
 * effects: the TutorialProgress setter updates push tags and refreshes UI, and SetBuildingIsNew
 * sends tipsState to the server. GetTotalCredits needs the player's PlayerNvnInfo.
 */
using UnityEngine;
using static DataTables;
using System;
using System.Collections.Generic;

public class PlayerMisc
{
    public string  m_uuid;
    public int     m_craftsmanPower;
    /// <summary>
    /// Held as a 64-bit value and written with PutLong, unlike the int timers around it.
    /// </summary>
    public Int64 m_builcCdTimeCalc;
    public int     m_raidLastTime;
    public int     m_raidCount;

    public int  onlineAwardTime;
    public int  onlineAward;
    public int  dailyAwardDay;
    public int  dailyAwardCount;
    public int  dailyAwardMaxCount;
    public int  successiveVictory;
    public int  extraHeroNum;
    public List<int> dailyAwardAllData;
    public List<int> dailyAwardGainData;
    public List<int> dailyAwardSelectData;
    public List<int> funTutorialState;
    /// <summary>
    /// Starts at None in its declaration, but the constructor moves it to FirstBattle.
    /// FromSFSObject writes this field directly, so loading skips the side effects of the
    /// TutorialProgress setter.
    /// </summary>
    private Tutorial.TutorialStep tutorialProgress = Tutorial.TutorialStep.None;
    public int nvnTutorProgress;
    public Dictionary <int,int> ShopCd;
    public List<int> tipsState;

    /// <summary>
    /// Starts at -1 and is not set by the constructor, FromSFSObject or ToSFSObject.
    /// </summary>
    public int serverChatMsgId = -1;

    public List<int> gachaEventId;
    public List<int> gachaPreGetIndex;
    public List<int> gachaGetIndex;
    public int gachaResetCount;
    public int gachaFreeLeftResetCount;
    public int gachaUpdateTime;

    public int chargeCount; //充值次数
    public float chargeSum; //充值总额
    public int cpCostInGuild;
    public int gachaFreeTime;
    public bool firstCharge = false;
    //每日限定任务
    public int dailyNVN = 0;
    public int dailyPVE = 0; 
    //统帅信誉
    private int remainCredits = 0;
    private int totalCredits = 0;

    //装备背包空间
    public int equipSize = 0;

    //建筑增加装备
    public Dictionary<int ,int> buildEquipItem;
    //每日分享是否已经完成
    public bool firstShare = false;

    /// <summary>
    /// dailyCmTime holds the server epoch second of the last daily reset, and dailyCmBuyNum holds
    /// the purchases counted since then. The constructor does not set them, so both start at 0.
    /// needCalculateDailyCmBuyNum resets them when the day changes.
    /// </summary>
    public int dailyCmTime;
    public int dailyCmBuyNum;

    /// <summary>
    /// Gives every list and dictionary an empty instance, so FromSFSObject and the helpers can call
    /// Clear, Add and Contains without null checks.
    /// </summary>
    public PlayerMisc()
    {
        m_craftsmanPower=0;
        m_builcCdTimeCalc=0;
        m_raidLastTime=0;
        m_raidCount=0;
        onlineAwardTime=0;
        onlineAward=0;
        dailyAwardDay=0;
        dailyAwardCount=0;
        dailyAwardMaxCount=0;
        successiveVictory=0;
        extraHeroNum=0;
        dailyAwardAllData=new List<int>();
        dailyAwardGainData=new List<int>();
        dailyAwardSelectData=new List<int>();
        funTutorialState=new List<int>();
        tutorialProgress = Tutorial.TutorialStep.FirstBattle;
        nvnTutorProgress = 0;
		ShopCd=new Dictionary<int,int>();
        buildEquipItem = new Dictionary<int, int>();

        tipsState = new List<int>();
        gachaEventId = new List<int>();
        gachaPreGetIndex = new List<int>();
        gachaGetIndex = new List<int>();

        gachaResetCount = 0;
        gachaFreeLeftResetCount = 0;
        gachaUpdateTime = 0;

        firstCharge = false;
        chargeCount = 0;
        chargeSum = 0.0f;
        cpCostInGuild = 0;
        gachaFreeTime = 0;
        //每日限定任务
        dailyNVN = 0;
        dailyPVE = 0;

        remainCredits = 0;
        totalCredits = 0;

        equipSize = 0;
        firstShare = false;
    }

    //tutorialProgress更新时，meUI.ShowUI会因Tutorial.TutorialStep.DailyAward条件，导致红点更新一次
    public Tutorial.TutorialStep TutorialProgress
    {
        get { return tutorialProgress; }
        // The push tags are swapped only when the stored step is exactly TutorialFinished and the
        // new value is greater. The UI refresh runs on every assignment, even when the value is
        // unchanged, as long as the loaded scene allows it.
        set
        {
            if (tutorialProgress < value && tutorialProgress == Tutorial.TutorialStep.TutorialFinished)
            {
                if (PushNotificationManager.Active)
                {
                    PushNotificationManager.Active.SetTag(PushNotificationManager.PushTagTutorialDone);
                    PushNotificationManager.Active.DelTag(PushNotificationManager.PushTagInTutorial);
                }
            }

            tutorialProgress = value;

            if (UIChannelManager.CheckCanShowUI(Application.loadedLevelName))
            {
                UIChannelManager.Active.ShowUI(UIChannelManager.ShowType.Short);
            }
        }
    }

	/// <summary>
	/// Builds a fresh SFSObject on each call. m_craftsmanPower goes under the key "buildCdTime",
	/// the same key FromSFSObject reads it from. The lists are copied to arrays.
	/// dailyAwardMaxCount, successiveVictory, extraHeroNum, ShopCd and buildEquipItem are not
	/// written here.
	/// </summary>
	public Sfs2X.Entities.Data.ISFSObject ToSFSObject()
	{
		Sfs2X.Entities.Data.ISFSObject obj=Sfs2X.Entities.Data.SFSObject.NewInstance();
		obj.PutUtfString("uuid",       m_uuid);
		obj.PutInt("buildCdTime",      m_craftsmanPower);
        obj.PutLong("builcCdTimeCalc", m_builcCdTimeCalc);
		obj.PutInt("raidLastTime",     m_raidLastTime);
		obj.PutInt("raidCount",        m_raidCount);

		obj.PutInt("onlineAwardTime",  onlineAwardTime);
		obj.PutInt("onlineAward",      onlineAward);

		obj.PutInt("dailyAwardDay",    dailyAwardDay);
		obj.PutInt("dailyAwardCount",  dailyAwardCount);

		obj.PutInt("tutorialProgress", (int)tutorialProgress);
        obj.PutInt("nvnTutorProgress", nvnTutorProgress);
		obj.PutIntArray("allData",     dailyAwardAllData.ToArray());
		obj.PutIntArray("gainData",    dailyAwardGainData.ToArray());
		obj.PutIntArray("selectData",  dailyAwardSelectData.ToArray());
		obj.PutIntArray("funTutorial", funTutorialState.ToArray());

        obj.PutIntArray("tipsState",   tipsState.ToArray());
        obj.PutIntArray("gachaEventId",   gachaEventId.ToArray());
        obj.PutIntArray("gachaPreGetIndex",   gachaPreGetIndex.ToArray());
        obj.PutIntArray("gachaGetIndex",   gachaGetIndex.ToArray());
        obj.PutInt("gachaResetCount", gachaResetCount);
        obj.PutInt("gachaFreeLeftResetCount", gachaFreeLeftResetCount);
        obj.PutInt("gachaUpdateTime", gachaUpdateTime);
        obj.PutInt("gachaFreeTime", gachaFreeTime);
        obj.PutBool("firstCharge", firstCharge);
        obj.PutInt("chargeCount",chargeCount);
        obj.PutFloat("chargeSum", chargeSum);
        obj.PutInt("cpCostInGuild",cpCostInGuild);
        obj.PutInt("dailyNVN", dailyNVN);
        obj.PutInt("dailyPVE", dailyPVE);

        obj.PutInt("dailyCmTime", dailyCmTime);
        obj.PutInt("dailyCmBuyNum", dailyCmBuyNum);

        obj.PutInt("remainCredits",remainCredits);
        obj.PutInt("totalCredits",totalCredits);

        obj.PutInt("equipSize",equipSize);
        obj.PutBool("firstShare", firstShare);
		return obj;
	}

	/// <summary>
	/// Overwrites the fields from a server object. tutorialProgress and funTutorialState are
	/// replaced only when updateTutorialProgress is true; otherwise they keep their current values.
	/// ShopCd and buildEquipItem arrive as comma-separated strings and are rebuilt through their
	/// Update methods.
	/// </summary>
	public void FromSFSObject(Sfs2X.Entities.Data.ISFSObject data, bool updateTutorialProgress = false)
	{
		m_uuid               = data.GetUtfString("uuid");
		m_craftsmanPower     = data.GetInt("buildCdTime");
        // Runs right after m_craftsmanPower is set and before the remaining fields are read.
        if (PushNotificationManager.Active)
        {
            PushNotificationManager.Active.ScheduleCraftsmanPowerNotification();
        }
        m_builcCdTimeCalc    = data.GetLong("builcCdTimeCalc");
		m_raidLastTime       = data.GetInt("raidLastTime");
		m_raidCount          = data.GetInt("raidCount");
		onlineAwardTime      = data.GetInt("onlineAwardTime");
		onlineAward          = data.GetInt("onlineAward");
		dailyAwardDay        = data.GetInt("dailyAwardDay");
		dailyAwardCount      = data.GetInt("dailyAwardCount");
        dailyAwardMaxCount   = data.GetInt("dailyAwardMaxCount");
        successiveVictory    = data.GetInt("successiveVictory");
        extraHeroNum         = data.GetInt("extraHeroNum");
        if (updateTutorialProgress)
        {//tutorialProgress由成就完成的推送数据来更新
            // A direct field write: no push tags change and no UI refresh runs here, unlike
            // assignment through TutorialProgress.
            tutorialProgress = (Tutorial.TutorialStep)data.GetInt("tutorialProgress");// 现有功能新手引导目前会保存在功能独立的funTutorialState中
        }
        nvnTutorProgress    = data.GetInt("nvnTutorProgress");
        // Cleared on every load, whatever the value of nvnTutorProgress.
        NVNTutorial.StartJudgement = false;
        // The debug option replaces the server value with the configured step.
        if (DebugController.Inst.nvnTutorialTest)
        {
            nvnTutorProgress = DebugController.Inst.nvnTutorialStep;
        }
        // Each list is cleared and refilled rather than replaced, so outside code holding a
        // reference to it sees the new contents.
        int[] a              = data.GetIntArray("allData");
		dailyAwardAllData.Clear();
		for (int i=0; i<a.Length; i++)
		{
			dailyAwardAllData.Add(a[i]);
		}
		int[] b              = data.GetIntArray("gainData");
		dailyAwardGainData.Clear();
		for (int i=0; i<b.Length; i++)
		{
			dailyAwardGainData.Add(b[i]);
		}
		int[] c              = data.GetIntArray("selectData");
		dailyAwardSelectData.Clear();
		for (int i=0; i<c.Length; i++)
		{
			dailyAwardSelectData.Add(c[i]);
		}

		if (updateTutorialProgress)
		{//funTutorialState由成就完成的推送数据来更新
			int[] d          = data.GetIntArray("funTutorial");
			funTutorialState.Clear();
			for (int i=0; i<d.Length; i++)
			{
				funTutorialState.Add(d[i]);
			}

            // Works only once: the flag is cleared first, then the configured feature id is
            // dropped from funTutorialState. List.Remove takes only the first occurrence, so that
            // feature's tutorial counts as not done.
            if (DebugController.Inst.featureTutorialTest)
            {
                DebugController.Inst.featureTutorialTest = false;
                funTutorialState.Remove(DebugController.Inst.featureTutorial);
            }
		}

        int[] tipsStateList = data.GetIntArray("tipsState");
        tipsState.Clear();
        for (int i = 0; i < tipsStateList.Length; i++)
        {
            tipsState.Add(tipsStateList[i]);
        }
        string shopCdTime = data.GetUtfString("ShopCd");
        UpdateShopCd(shopCdTime); //获取 礼包Cd时间
        // Unlike the arrays above, the three gacha arrays are checked for null. A missing array
        // leaves its list empty after Clear.
        int[] gchaEventIdList = data.GetIntArray("gachaEventId");
        gachaEventId.Clear();
        if (gchaEventIdList!=null)
        {
            for (int i = 0; i < gchaEventIdList.Length; i++)
            {
                gachaEventId.Add(gchaEventIdList[i]);
            }
        }
        int[] gachaPreGetIndexList = data.GetIntArray("gachaPreGetIndex");
        gachaPreGetIndex.Clear();
        if (gachaPreGetIndexList!=null)
        {
            for (int i = 0; i < gachaPreGetIndexList.Length; i++)
            {
                gachaPreGetIndex.Add(gachaPreGetIndexList[i]);
            }
        }
        int[] gachaPreGetList = data.GetIntArray("gachaGetIndex");
        gachaGetIndex.Clear();
        if (gachaPreGetList != null)
        {
            for (int i = 0; i < gachaPreGetList.Length; i++)
            {
                gachaGetIndex.Add(gachaPreGetList[i]);
            }
        }
        gachaResetCount = data.GetInt("gachaResetCount");
        gachaFreeLeftResetCount = data.GetInt("gachaFreeLeftResetCount");
        gachaUpdateTime = data.GetInt("gachaUpdateTime");
        gachaFreeTime = data.GetInt("gachaFreeTime");
        firstCharge = data.GetBool("firstCharge");
        chargeCount = data.GetInt("chargeCount");
        chargeSum = data.GetFloat("chargeSum");
        cpCostInGuild = data.GetInt("cpCostInGuild");
        dailyNVN = data.GetInt("dailyNVN");
        dailyPVE = data.GetInt("dailyPVE");

        dailyCmTime = data.GetInt("dailyCmTime");
        dailyCmBuyNum = data.GetInt("dailyCmBuyNum");

        remainCredits = data.GetInt("remainCredits");
        totalCredits = data.GetInt("totalCredits");

        equipSize = data.GetInt("equipSize");
        // Rebuilt from the string form "fhid,itemId,fhid,itemId,…".
        UpdateBuildEquipItem(data.GetUtfString("buildEquipItem"));

        firstShare = data.GetBool("firstShare");
    }
    //  id:600001,time:34,id:600002,time:1234;
    public void UpdateShopCd(string ShopCdString)
    {
        ShopCd.Clear();

        if (String.IsNullOrEmpty(ShopCdString))
        {
            return;
        }
        if (!ShopCdString.Equals(string.Empty))
        {
            string[] ShopCdList = ShopCdString.Split(',');

            for (int i = 0; i < ShopCdList.Length; i += 2)
            {
                int id = int.Parse(ShopCdList[i]);
                int time = int.Parse(ShopCdList[i + 1]);
                ShopCd.Add(id,time);
            }
        }
    }
    /// <summary>
    /// Stored values are absolute server times. The result is the seconds left, floored at 0. For
    /// example, a stored 1000 with the server at 940 gives 60, and with the server at 1100 gives 0.
    /// An unknown id also gives 0.
    /// </summary>
    public int GetShopIdCdTime(int shopId)
	{
        if (ShopCd.ContainsKey(shopId))
        {
            int time;
            time = (int) (ShopCd[shopId] - Global.GetCurServerTime());
            if (time <= 0)
            {
                time = 0;
            }
            return time;
        }
		return 0;
	}

    public int GetCurrentBuildCdTime()
    {
        return m_craftsmanPower;
    }
    //nType:fhid itemId
    public void UpdateBuildEquipItem(string buildEquipItemStr)
    {
        buildEquipItem.Clear();
        if (String.IsNullOrEmpty(buildEquipItemStr))
        {
            return;
        }
        if (!buildEquipItemStr.Equals(string.Empty))
        {
            string[] ShopCdList = buildEquipItemStr.Split(',');
            for (int i = 0; i < ShopCdList.Length; i += 2)
            {
                int id = int.Parse(ShopCdList[i]);
                int time = int.Parse(ShopCdList[i + 1]);
                buildEquipItem.Add(id, time);
            }
        }
    }

    public int GetBuildEquipItemId(int fhid)
    {
        if (buildEquipItem.ContainsKey(fhid))
        {
            return buildEquipItem[fhid];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Only ranks 1 to 3 set a color. Any other rank leaves the label's current color.
    /// </summary>
    public static void ChangeSkillNameColor(UILabel skillLabel,int rank)
    {
        switch(rank)
        {
            case 1 :
                skillLabel.color = GameConst.Color_Skill_Rank1;
                break;
            case 2 :
                skillLabel.color = GameConst.Color_Skill_Rank2;
                break;
            case 3:
                skillLabel.color = GameConst.Color_Skill_Rank3;
                break;
        }
    }

    /// <summary>
    /// Both values are treated as seconds since 1970-01-01 with no time-zone shift. Only DayOfYear
    /// is compared, so timestamps on the same calendar date of two different years count as the
    /// same day and give false.
    /// </summary>
    public bool CheckNeedBeginLottery()
    {
        DateTime nowTime = new DateTime(1970, 1, 1, 0, 0, 0);
        nowTime = nowTime.AddSeconds(Global.GetCurServerTime());

        DateTime playerDataTime = new DateTime(1970, 1, 1, 0, 0, 0);
        playerDataTime = playerDataTime.AddSeconds(dailyAwardDay);

        // 日期不同，需要重新抽奖
        if (nowTime.DayOfYear != playerDataTime.DayOfYear)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when the stored award time falls on today's day-of-year and draws remain. For
    /// example, 2 used of 3 gives true, and 3 of 3 gives false.
    /// </summary>
    public bool CheckNeedContinueLottery()
    {
        DateTime nowTime = new DateTime(1970, 1, 1, 0, 0, 0);
        nowTime = nowTime.AddSeconds(Global.GetCurServerTime());

        DateTime playerDataTime = new DateTime(1970, 1, 1, 0, 0, 0);
        playerDataTime = playerDataTime.AddSeconds(dailyAwardDay);

        // 日期相同，次数小于总次数，继续抽
        if ((nowTime.DayOfYear == playerDataTime.DayOfYear) && dailyAwardCount < dailyAwardMaxCount)
        {
            return true;
        }

        return false;
    }

    //设置建筑是否是新的建筑
    public void SetBuildingIsNew(int id,bool isNew)
    {
        //将建筑id从列表中删除，代表非新的建筑
        if (!isNew)
        {
            if (tipsState.Contains(id))
            {
                tipsState.Remove(id);
            }
        }
        else
        {
            if (!tipsState.Contains(id))
            {
                tipsState.Add(id);
            }
        }

        NetworkMisc.UpdateTipsState(tipsState);
    }

    public bool GetBuildingIsNew(int id)
    {
        return tipsState.Contains(id);
    }

    //增加抽到的卡片次数
    public void AddGacha(int idx)
    {
        if (!gachaGetIndex.Contains(idx))
        {
            gachaGetIndex.Add(idx);
        }
    }

    //获取统帅信誉
    public int GetRemainCredits()
    {
        return remainCredits;
    }

    //设置统帅信誉
    public void SetReaminCredits(int value)
    {
        remainCredits = value;
    }

    //获取指挥战信誉
    public int GetTotalCredits(PlayerNvnInfo playerNvnInfo,int atlasId, int warIndex)
    {
        bool isNewNvn = playerNvnInfo.IsNewNvn(atlasId, warIndex);
        if (isNewNvn)
        {
            return 0;
        }

        return totalCredits;
    }

    //获取装备背包空间
    public int GetEquipSize()
    {
        return equipSize;
    }

    //判断建筑上的装备是否是itemId
    public bool CheckBuildIsEquipItem(int fhId, int ItemId)
    {
        if (buildEquipItem.ContainsKey(fhId))
        {
            return buildEquipItem[fhId] == ItemId;
        }

        return false;
    }

    /// <summary>
    /// Changes state as well as reporting. If the server's current day string differs from the day
    /// of dailyCmTime, it stamps the current time, zeroes dailyCmBuyNum and returns true. It
    /// returns false when both fall on the same day. With dailyCmTime still 0, the first call on
    /// any later day resets.
    /// </summary>
    public bool needCalculateDailyCmBuyNum()
    {
        bool beInvok = false;
        int nowTime = (int)(Global.GetCurServerTime());

        string nowDate = GlobalFunction.GetDayByTime(nowTime);
        string dailyCmDate = GlobalFunction.GetDayByTime(dailyCmTime);
        if (nowDate != dailyCmDate)
        {
            dailyCmTime = nowTime;
            dailyCmBuyNum = 0;
            beInvok = true;
        }
        return beInvok;
    }
}
