/*
 * Turns remind-table rows into chat-channel tip messages. OnLogin loads the table into login,
 * polling and type lookup lists, and OnLoginOK queues the login reminds once. Update re-queues
 * polling reminds after random delays, and game code pushes event reminds through
 * AddTriggerRemind. Every queued entry goes through CheckNextRemind, which re-evaluates its
 * condition when dequeued, formats the texts through AddResultMsg and sends them to
 * UIChannelManager. Event reminds are served before login and polling ones.
 */
using UnityEngine;
using VelbeRio.Table;
using System.Collections.Generic;

/// <summary>
/// Values are matched against Tab_Remind.ConditionType by casting, so each number must equal the
/// table's code; numbering starts at 1.
/// </summary>
public enum RemindConditionType
{
    NVN_JUDGEMENT = 1,  /// Nvn决戦时间
    NVN_FORCE_RATE,     /// Nvn势力数据
    REVENGE,            /// 有新复仇
    PVE_PROGRESS,       /// 当前推图进度
    GACHA,              /// 免费十连券
    QUEST,              /// 当前可领任务
    HAVE_RELIC_ENHANCE, /// 有可强化圣遗物
    STORE_ONSALE_OR_HOT,/// 商店促销/热门
    VIP_EXPIRE,         /// vip即将到期
    CAN_RELIC_ENHANCE,  /// 新的可强化圣遗物
    FRIEND_REQUIRE,     /// 好友申请
    BE_REVENGE,         /// 复仇中（敌人）
}

/// <summary>
/// Matched against Tab_Remind.TriggerType in InitData; only LOGIN and UPDATE rows are scheduled
/// there, while TRIGGER rows are reached only through AddTriggerRemind with a runtime parameter.
/// </summary>
public enum RemindTriggerType
{
    LOGIN = 1,  //登录后触发
    TRIGGER ,   //事件触发
    UPDATE,     //定时循环触发(check相对时间)
}

/// <summary>
/// Schedule entry for one polling remind, created in InitData and mutated in place by UpdateCheck.
/// </summary>
public class UpdateRemind
{
    public int id;
    /// <summary>
    /// Absolute due time on the Time.realtimeSinceStartup clock, in seconds.
    /// </summary>
    public float checkTime;
    /// <summary>
    /// Upper bound of the random delay used to reschedule; the delay is drawn from 0 up to but not
    /// including this value.
    /// </summary>
    public int cdTime;
    
}


/// <summary>
/// Used as a singleton through Active; AddRemind and AddTriggerRemind route their CheckNextRemind
/// calls through it.
/// </summary>
public class UIRemindManager : MonoBehaviour {
    public static UIRemindManager Active;
    /// <summary>
    /// Makes OnLoginOK queue the login reminds only once per OnLogin.
    /// </summary>
    bool isDataInit = false;
    /// <summary>
    /// FIFO of remind table IDs from login and polling triggers, waiting to be evaluated by
    /// CheckShowRemind.
    /// </summary>
    List<int> otherRemindList = new List<int>();
    /// <summary>
    /// FIFO of (remind table ID, event parameter) pairs; CheckNextRemind serves it before
    /// otherRemindList.
    /// </summary>
    List<KeyValuePair<int, string>> triggerRemindList = new List<KeyValuePair<int, string>>();
    /// <summary>
    /// Holds formatted messages only briefly: CheckNextRemind removes every entry before it
    /// dequeues the next remind.
    /// </summary>
    List<string> remindMsgList = new List<string>();
    List<int> loginRemind = new List<int>();
    List<UpdateRemind> updateRemind = new List<UpdateRemind>();

    /// <summary>
    /// Suite main item ID mapped to suite ID, filled once from the suite table. Add throws if two
    /// suites share a main item.
    /// </summary>
    Dictionary<int , int> relicSuiteDic = new Dictionary<int , int>();
    /// <summary>
    /// Condition type mapped to the first remind row ID of that type in table order. Later rows
    /// with the same type can't be reached through AddTriggerRemind.
    /// </summary>
    Dictionary<int, int> typeToId = new Dictionary<int, int>();

    /// <summary>
    /// Static, so it is shared by every instance. It stays true until GetNewEnhanceRelic first
    /// runs, and that first run only records a baseline.
    /// </summary>
    public static bool firstProcess = true;
    /// <summary>
    /// Snapshot of relics that could be enhanced at the last GetNewEnhanceRelic call; new entries
    /// are found by comparing against it.
    /// </summary>
    List<int> canEnhanceRelic = new List<int>();
    private void Awake() 
    {
        Active = this;
    }

    /// <summary>
    /// Fills relicSuiteDic only while it is empty, so repeated calls from InitData and
    /// CheckHaveRelicEnhance cost nothing after the first.
    /// </summary>
    void InitRelicSuite()
    {
        if (relicSuiteDic.Count == 0)
        {
            foreach (Tab_SuiteItem suiteItem in TableManager.GetSuiteItem().Values)
            {
                relicSuiteDic.Add(suiteItem.MainItem , suiteItem.ID);
            }
        }
    }

    public void ClearData()
    {
        loginRemind.Clear();
        remindMsgList.Clear();
        updateRemind.Clear();
    }

    /// <summary>
    /// Rebuilds the schedules from the remind table. typeToId must be filled before any
    /// AddTriggerRemind call, or GetTableIDByType throws.
    /// </summary>
    void InitData()
    {
        InitRelicSuite();
        
        typeToId.Clear();
        loginRemind.Clear();
        remindMsgList.Clear();
        updateRemind.Clear();
        foreach (Tab_Remind tr in TableManager.GetRemind().Values)
        {
            if (!typeToId.ContainsKey(tr.ConditionType))
            {
                typeToId.Add(tr.ConditionType, tr.ID);
            }
            //登陆触发列表
            if (tr.TriggerType ==(int) RemindTriggerType.LOGIN)
            {
                loginRemind.Add(tr.ID);
            }
            //轮询列表
            else if(tr.TriggerType == (int)RemindTriggerType.UPDATE)
            {
                UpdateRemind remind = new UpdateRemind();
                remind.id = tr.ID;
                // A random initial offset below CD spreads polling reminds with the same CD, so
                // they don't all fire on the same frame.
                remind.checkTime = Time.realtimeSinceStartup +Random.Range(0,tr.CD);
                remind.cdTime = tr.CD;
                updateRemind.Add(remind);
            }
        }
    }

    /// <summary>
    /// Clears isDataInit after InitData so the next OnLoginOK queues the login reminds again. When
    /// the NVN tutorial is over, a world info request is sent instead of calling OnLoginOK here.
    /// </summary>
    public void OnLogin()
    {
        InitData();
        isDataInit = false;
        if(NVNTutorial.IsNVNTutorialEnd())
        {
            NetworkNVN.SendNvnGainWorldInfo();
        }
        else
        {
            OnLoginOK();
        }
    }

    /// <summary>
    /// Queues each login remind once. Further calls do nothing until OnLogin resets the flag.
    /// </summary>
    public void OnLoginOK()
    {
        if (!isDataInit)
        {
            isDataInit = true;
            foreach (int id in loginRemind)
            {
                AddRemind(id);
            }
        }
    }

    void Update()
    {
        UpdateCheck();
    }

    /// <summary>
    /// A due entry queues its remind, and its next due time is now plus a random whole-second delay
    /// below cdTime. If cdTime is 0 the delay is 0, so the entry is due again on the next frame.
    /// </summary>
    void UpdateCheck()
    {
        foreach (UpdateRemind updateR in updateRemind)
        {
            if (Time.realtimeSinceStartup> updateR.checkTime)
            {
                AddRemind(updateR.id);
                updateR.checkTime = Time.realtimeSinceStartup + Random.Range(0, updateR.cdTime); // 就下一个timer随机，防止冲突
            }
        }
    }

    /// <summary>
    /// Evaluates a login or polling remind. It returns an empty list during raid mode, and also for
    /// any condition type without a case here.
    /// </summary>
    List<string> CheckShowRemind(int id)
    {
        List<string> resultMsg = new List<string>();
        if (SlgManager.IsInRaidMode()) // 非主界面不提示
        {
            return resultMsg;
        }
        Tab_Remind tr = TableManager.GetRemindByID(id);
        switch ((RemindConditionType)tr.ConditionType)
        {
            case RemindConditionType.NVN_FORCE_RATE:
                resultMsg = CheckNVNForceRate(tr);
                break;
            case RemindConditionType.REVENGE:
                resultMsg = CheckRevenge(tr);
                break;
            case RemindConditionType.PVE_PROGRESS:
                resultMsg = CheckPVEProgress(tr);
                break;
            case RemindConditionType.GACHA:         //freeSummon
                resultMsg = CheckGacha(tr);
                break;
            case RemindConditionType.QUEST:
                resultMsg = CheckQuest(tr);
                break;
            case RemindConditionType.HAVE_RELIC_ENHANCE:
                resultMsg = CheckHaveRelicEnhance(tr);
                break;
            case RemindConditionType.STORE_ONSALE_OR_HOT:
                resultMsg = CheckShopOffsetOrHot(tr);
                break;
            case RemindConditionType.VIP_EXPIRE:
                resultMsg = CheckVIPExpire(tr);
                break;
        }
        return resultMsg;
    }

    /// <summary>
    /// Evaluates an event remind with the parameter stored when it was queued. Like
    /// CheckShowRemind, it returns nothing during raid mode or for an unhandled type.
    /// </summary>
    List<string> ReCheckTriggerRemind(int id,string param)
    {
        List<string> resultMsg = new List<string>();
        if (SlgManager.IsInRaidMode()) // 非主界面不提示
        {
            return resultMsg;
        }
        Tab_Remind tr = TableManager.GetRemindByID(id);
        switch ((RemindConditionType)tr.ConditionType)
        {
            case RemindConditionType.CAN_RELIC_ENHANCE:
                resultMsg = ReCheckRelicEnhance(tr, param);
                break;
            case RemindConditionType.FRIEND_REQUIRE:
                resultMsg = ReCheckFriendInvite(tr,param);
                break;
            case RemindConditionType.BE_REVENGE:
                resultMsg = ReCheckEnemyRevenge(tr, param);
                break;
            case RemindConditionType.NVN_JUDGEMENT:
                resultMsg = ReCheckNVNJudgement(tr, param);
                break;
        }
        return resultMsg;
    }


    //======消息的组装和合并
    int GetTableIDByType(RemindConditionType type)
    {
        // The indexer throws if no remind row of this type was loaded, so OnLogin must have run
        // first.
        return typeToId[(int)type];
    }

    /// <summary>
    /// The table ID is resolved now, but the condition is checked again only when the entry is
    /// dequeued.
    /// </summary>
    public void AddTriggerRemind(RemindConditionType type, string param = "")
    {
       
        triggerRemindList.Add(new KeyValuePair<int, string>(GetTableIDByType(type), param));
        Active.CheckNextRemind();
    }

    void AddRemind(int id)
    {
        Active.otherRemindList.Add(id);
        Active.CheckNextRemind();
    }

    /// <summary>
    /// index chooses a text pair from the row: 0 uses Tips and Par 0, 1 uses Par 1 and 2, and 2
    /// uses Par 3 and 4. A second text id of 0 adds one message, otherwise two. Each "{i}" is
    /// replaced by param[i]; for example, "{0} holds {1}" with {"North", "Red"} becomes "North
    /// holds Red".
    /// </summary>
    void AddResultMsg(List<string> resultMsg,int index,Tab_Remind tr,List<string> param)
    {
        int textId = 0;
        int nextTextId = 0;
        if (index == 0)
        {
            textId = tr.Tips;
            nextTextId = tr.GetParbyIndex(0);
        }
        else if (index == 1)
        {
            textId = tr.GetParbyIndex(1);
            nextTextId = tr.GetParbyIndex(2);
        }
        else if (index == 2)
        {
            textId = tr.GetParbyIndex(3);
            nextTextId = tr.GetParbyIndex(4);
        }
        string text = Global.GetString(textId);
        //只添加一条在下一条弹窗
        if (nextTextId == 0)
        {
            for (int i = 0; i < param.Count; i++)
            {
                text = text.Replace("{" + i + "}", param[i]);
            }
            resultMsg.Add(text);
        }
        //添加两条
        else
        {
            string nextText = Global.GetString(nextTextId);
            for (int i = 0; i < param.Count; i++)
            {
                text = text.Replace("{" + i + "}", param[i]);
                nextText = nextText.Replace("{" + i + "}", param[i]);
            }
            resultMsg.Add(text);
            resultMsg.Add(nextText);
        }

    }
    //======end

    //======具体检测提示的条件

    /// <summary>
    /// NVN势力数据  已开战
    /// </summary>
    /// <returns></returns>
    List<string> CheckNVNForceRate(Tab_Remind tr)
    {
        // Produces one message per NVN atlas whose status is 1. Atlases the player belongs to use
        // text pair 2; the others use pair 0, or pair 1 on a tie.
        List<string> resultMsg = new List<string>();
        if (!NVNTutorial.IsNVNTutorialEnd())
        {
            return resultMsg;
        }
        List<int> mapAtlasListNoPlayer = new List<int>();
        List<int> mapAtlasListPlayer = new List<int>();
        foreach (int mapAtlasId in NetworkNVN.serverNvnInfo.GetMapAtlasInfoList().Keys)
        {
            NwServerNvnInfo si = NetworkNVN.serverNvnInfo.GetMapAtlasInfoList()[mapAtlasId];
            if(si.m_status!=1)
            {
                continue;
            }
            if (!LobbyNetworkManager.playerNvnInfo.IsInNvNAtlas(si.m_mapatlas, si.m_warindex))
            {
                mapAtlasListNoPlayer.Add(mapAtlasId);
            }
            else
            {
                mapAtlasListPlayer.Add(mapAtlasId);
            }
        }
        // 自己控制的
        foreach (int mapAtlasId in mapAtlasListPlayer)
        {
            NwServerNvnInfo si = NetworkNVN.serverNvnInfo.GetMapAtlasInfoList()[mapAtlasId];
            Tab_MapTemplet tmt = TableManager.GetMapTempletByID(TableManager.GetMapByID(si.m_mapid).MapTempletID);
            string mapAtlasName = Global.GetString(TableManager.GetMapAtlasByID(mapAtlasId).Name);
            int forceId = 0;
            // forceIndex is the player's slot in the map template's force list. It is used both to
            // read the force value and to pick the player's force ID in the loop.
            int forceIndex = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(si.m_mapatlas, si.m_warindex);
            float selfForceValue = NetworkNVN.serverNvnInfo.GetForceRangeValue(si.m_mapatlas, forceIndex);
            // Rank starts at 1 and grows only for enemy forces with a strictly higher value, so
            // ties share a rank. With self 40 and enemies at 55, 40 and 30, the rank is 2.
            int equalCount = 1;
            for (int i = 0; i < tmt.GetForcesCount(); i++)
            {
                int tempForceId = tmt.GetForcesbyIndex(i);
                if(i == forceIndex)  //自己势力
                {
                    forceId = tempForceId;
                }
                else if(tempForceId > 0 &&TableManager.GetNPCForceByID(tempForceId).PlayerCanUse==0) // 匹配敌方势力
                {
                    // The enemy value is truncated to int before it is compared with the float
                    // self value.
                    int tempForceValue = (int)NetworkNVN.serverNvnInfo.GetForceRangeValue(si.m_mapatlas, i);
                    if (tempForceValue > selfForceValue)//只需要将数值比自己的大 的加1
                    {
                        equalCount++;
                    }
                }
            }
            AddResultMsg(resultMsg, 2, tr, new List<string> { mapAtlasName, Global.GetString(TableManager.GetNPCForceByID(forceId).Name), equalCount.ToString(), selfForceValue.ToString() });
        }
        // 对方控制的
        foreach (int mapAtlasId in mapAtlasListNoPlayer)
        {
            NwServerNvnInfo si = NetworkNVN.serverNvnInfo.GetMapAtlasInfoList()[mapAtlasId];
            Tab_MapTemplet tmt = TableManager.GetMapTempletByID(TableManager.GetMapByID(si.m_mapid).MapTempletID);
            string mapAtlasName = Global.GetString(TableManager.GetMapAtlasByID(mapAtlasId).Name);
            // Finds the highest enemy force value. A value equal to the running maximum marks a
            // tie, and this includes a first value of 0 against the starting 0. A later, strictly
            // greater value clears the tie. With values 30, 50 and 50 the tie stays set, so only
            // the atlas name is shown.
            int forceId = 0;
            int curForceValue = 0;
            bool isEqual = false;
            for (int i = 0; i < tmt.GetForcesCount(); i++)
            {
                int tempForceId = tmt.GetForcesbyIndex(i);
                if (tempForceId > 0 && TableManager.GetNPCForceByID(tempForceId).PlayerCanUse == 0)
                {
                    int tempForceValue = (int)NetworkNVN.serverNvnInfo.GetForceRangeValue(si.m_mapatlas, i);
                    if(tempForceValue == curForceValue)
                    {
                        isEqual = true;
                    }
                    else if(tempForceValue > curForceValue)
                    {
                        curForceValue = tempForceValue;
                        forceId = tempForceId;
                        isEqual = false;
                    }
                }
            }
            if (isEqual)
            {
                AddResultMsg(resultMsg, 1, tr, new List<string> { mapAtlasName });
            }
            else
            {
                AddResultMsg(resultMsg, 0, tr, new List<string> { mapAtlasName, Global.GetString(TableManager.GetNPCForceByID(forceId).Name), curForceValue.ToString() });
            }
        }
        return resultMsg;
    }

    List<string> CheckNVNOpenTime(Tab_Remind tr)
    {
        List<string> resultMsg = new List<string>();
        return resultMsg;
    }

    /// <summary>
    /// 有新复仇
    /// </summary>
    /// <returns></returns>
    List<string> CheckRevenge(Tab_Remind tr)
    {
        List<string> resultMsg = new List<string>();

        // Looks for the first raid history entry that has not been revenged and whose attacker
        // isn't a friend; one such entry is enough.
        bool isHaveRevenge = false;
        RaidHistoryDatas raiddatas = RaidHistoryLogic.m_raidHistoryDatas;
        for (int j = 0; j < raiddatas.GetTotalCount(); j++)
        {
            RaidHistoryData rd = raiddatas.GetData(j);
            //unread  没复仇 是敌人
            if(rd.isrevenge==0 && !FriendLogic.IsFriend(rd.attacker_uuid))
            {
                isHaveRevenge = true;
                break;
            }
        }
        if(isHaveRevenge)
        {
            AddResultMsg(resultMsg, 0, tr, new List<string> { });
        }
        return resultMsg;
    }

    /// <summary>
    /// 当前推图进度(排除月影，&& 未达到100%的大地图)
    /// </summary>
    /// <returns></returns>
    List<string> CheckPVEProgress(Tab_Remind tr)
    {
        List<string> resultMsg = new List<string>();
        //获得解锁的 未100% 排除月影的
        Tab_MapAtlas mapA = UIWorldMapManager.GetCurProgressPve();
        // A null atlas means no map qualifies, and then no message is produced.
        if( mapA != null)
        {
            int curProgress = WorldMapManager.CountMapAtlarsProgress(mapA);
            AddResultMsg(resultMsg, 0, tr, new List<string> { Global.GetString(mapA.Name),curProgress.ToString() });
        }
        return resultMsg;
    }

    /// <summary>
    /// 免费召唤
    /// </summary>
    /// <returns></returns>
    List<string> CheckGacha(Tab_Remind tr)
    {
        List<string> resultMsg = new List<string>();
        if (LobbyNetworkManager.playerGacha.IsCanFreeChest())
        {
            AddResultMsg(resultMsg, 0, tr, new List<string> { });
        }
        return resultMsg;
    }

    /// <summary>
    /// 有几个任务可以领取
    /// </summary>
    /// <returns></returns>
    List<string> CheckQuest(Tab_Remind tr)
    {
        List<string> resultMsg = new List<string>();
        bool isHaveTask = false;
        // Only open missions whose task list type is 1 count; missions without a table row are
        // skipped.
        foreach (int missionId in LobbyNetworkManager.playerMission.open)
        {
            Tab_TaskList tasklist = TableManager.GetTaskListByID(missionId);
            if (tasklist != null)
            {
                if (tasklist.Type == 1)
                {
                    isHaveTask = true;
                    break;
                }
            }
        }
        if (isHaveTask)
        {
            AddResultMsg(resultMsg, 0, tr, new List<string> { });
        }
        return resultMsg;
    }
    /// <summary>
    /// 当前是否有可强化的圣遗物
    /// </summary>
    /// <returns></returns>
    public List<int> CheckHaveRelicEnhance()
    {
        InitRelicSuite(); 

        List<int> canEnhanceList = new List<int>();
        //遍历所有圣遗物
        foreach (int item in PlayerItem.Inst.GetSacristy())
        {
            int suiteId = relicSuiteDic[item];
            Tab_SuiteItem si = TableManager.GetSuiteItemByID(suiteId);
            bool isCanUpgrade = si.TargetItem>0 ? true : false;
            //遍历所有圣遗物需求
            if (isCanUpgrade)
            {
                for (int i = 0; i < si.NecessaryItemNum; i++)
                {
                    int needItemId = si.GetAuxiliaryItembyIndex(i);
                    int needItemCount = si.GetItemNumberbyIndex(i);
                    if (PlayerItem.Inst.GetMaterialNumByID(needItemId) < needItemCount)
                    {
                        isCanUpgrade = false;
                        break;
                    }
                }
            }
            if (isCanUpgrade)
            {
                canEnhanceList.Add(item);
            }
        }
        return canEnhanceList;
    }

    List<string> CheckHaveRelicEnhance(Tab_Remind tr)
    {
        List<string> resultMsg = new List<string>();
        List<int> canEnhanceList = CheckHaveRelicEnhance();
        
        if (canEnhanceList.Count > 0)
        {
            // Names one relic chosen at random from the enhanceable list, so repeated polls can
            // show different relics.
            int index = canEnhanceList[UnityEngine.Random.Range(0, canEnhanceList.Count)];
            
            AddResultMsg(resultMsg, 0, tr, new List<string> { Global.GetString(TableManager.GetItemByID(index).Name) });
        }
        return resultMsg;
    }

    /// <summary>
    /// 商店有热销或特价
    /// </summary>
    /// <returns></returns>
    List<string> CheckShopOffsetOrHot(Tab_Remind tr)
    {
        List<string> resultMsg = new List<string>();
        List<int> shopOffList = new List<int>();
        List<int> shopHotList = new List<int>();
        // 注意，如果要做玩家等级要刷新时调用这个接口
        foreach (Tab_Shop tb in TableManager.GetShop().Values)
        {
            if (1==tb.Valid)
            {
                if(1==tb.Off)
                {
                    shopOffList.Add(tb.ID);
                }
                if (1 == tb.Hot)
                {
                    shopHotList.Add(tb.ID);
                }
            }
        }
        int off = shopOffList.Count;
        int hot = shopHotList.Count;
        
        if (off + hot > 0)
        {
            // A single draw covers both lists. With 3 off and 2 hot entries, index 3 selects hot
            // entry 0 and uses text pair 1.
            int index = UnityEngine.Random.Range(0, off + hot);
            int id = 0;
            if(index < off)
            {
                id = shopOffList[index];
                AddResultMsg(resultMsg, 0, tr, new List<string> {Global.GetString(TableManager.GetShopByID(id).Name) });
            }
            else
            {
                id = shopHotList[index - off];
                AddResultMsg(resultMsg, 1, tr, new List<string> { Global.GetString(TableManager.GetShopByID(id).Name) });
            }
        }

        return resultMsg;
    }


    
    List<string> CheckVIPExpire(Tab_Remind tr)
    {
        List<string> resultMsg = new List<string>();
        int days = LobbyNetworkManager.playerPrivilege.GetLeftEffectDays();
        // Warns only for an active VIP level when 1 to 6 days remain; the day count is shown with
        // string 400 appended.
        if (LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel() > 0 && days > 0 && days < 7)
        {
            if (LobbyNetworkManager.playerPrivilege.GetLeftEffectDays() < 1)
            {
                //当前权限可用剩余时间小于1天
                AddResultMsg(resultMsg, 0, tr, new List<string> { LobbyNetworkManager.playerPrivilege.GetLeftEffectHours()});
            }
            else
            {
                AddResultMsg(resultMsg, 0, tr, new List<string> { days+ Global.GetString(400) });
            }
        }
        return resultMsg;
    }

    //======end

    //******************************一些触发才调用的提示（新增可强化圣遗物/好友请求）

    void RefreshEnhanceRelic()
    {
         canEnhanceRelic.Clear();
         // Replaces the snapshot with a fresh list, so the Clear before it only affects the old
         // list.
         canEnhanceRelic = CheckHaveRelicEnhance();
    }

    /// <summary>
    /// Returns relics that became enhanceable since the previous call. The first call returns an
    /// empty list and records the baseline, and the snapshot is refreshed on every call.
    /// </summary>
    List<int> GetNewEnhanceRelic()
	{
        List<int> enhanceRelicList = new List<int>();
        if (!firstProcess)
        {
            List<int> newEnhanceRelic = CheckHaveRelicEnhance();
            foreach (int i in newEnhanceRelic)
            {
                if (!canEnhanceRelic.Contains(i))
                {
                    enhanceRelicList.Add(i);
                }
            }
        }
        RefreshEnhanceRelic();
        firstProcess = false;
        return enhanceRelicList;
	}

    /// <summary>
    /// Queues one event remind per newly enhanceable relic, passing the item ID as a decimal
    /// string.
    /// </summary>
    public void CheckRelicNewEnhance()
    {
        List<int> enhanceRelicList = GetNewEnhanceRelic();
        foreach (int id in enhanceRelicList)
        {
            AddTriggerRemind(RemindConditionType.CAN_RELIC_ENHANCE, id.ToString());
        }
    }


	List<string> ReCheckRelicEnhance(Tab_Remind tr,string param)
    {
        List<string> resultMsg = new List<string>();
        // The parameter is the item ID stored by CheckRelicEnhance. The relic is checked again so
        // that a relic spent or upgraded while queued produces no message.
        int id = int.Parse(param); 
        List<int> canEnhanceList = CheckHaveRelicEnhance();
        if(canEnhanceList.Contains(id))
        {
            AddResultMsg(resultMsg, 0, tr, new List<string> { Global.GetString(TableManager.GetItemByID(id).Name) });
        }
        return resultMsg;
    }



    List<string> ReCheckFriendInvite(Tab_Remind tr, string param)
    {
        List<string> resultMsg = new List<string>();
        // The parameter is passed unchanged as the requester key, and the message appears only
        // while FriendLogic still reports the request as valid.
        string id = param; //已控制不用检测
        if(FriendLogic.IsRequestValid(id))
        {
            AddResultMsg(resultMsg, 0, tr, new List<string> { });
        }
        return resultMsg;
    }

    



    List<string> ReCheckNVNJudgement(Tab_Remind tr, string param)
    {
        List<string> resultMsg = new List<string>();
        if(SlgManager.IsInNVNMode()) //无方法判断,FightReport界面时不提示
        {
            return resultMsg;
        }
        if(!NVNTutorial.IsNVNTutorialEnd()) // 新手引导不提示
        {
            return resultMsg;
        }
        // Expected parameter layout: atlas ID, atlas index, map ID, result, and then one force
        // value per template force slot. A slot can be empty. For example, "7,0,12,1,30,45,,20"
        // gives the player's slot 0 a value of 30.
        string[] paramArr = param.Split(',');
        int atlasId = int.Parse(paramArr[0]);
        int atlasIndex = int.Parse(paramArr[1]);
        int mapId = int.Parse(paramArr[2]);
        int result = int.Parse(paramArr[3]);
        // Atlases the player is not part of produce no message.
        if (LobbyNetworkManager.playerNvnInfo.IsInNvNAtlas(atlasId, atlasIndex))
        {
            // 自己控制的版图胜利或失败
            int forceIndex = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(atlasId , atlasIndex);
            int forceValue = int.Parse(paramArr[4 + forceIndex]);
            int equalCount = 1;
            // The player's own value is compared as well but is never greater than itself. Empty
            // slots are skipped, so "30,45,,20" gives rank 2.
            for(int i = 4 ; i < paramArr.Length ; i++)
            {
                if (paramArr[i] != string.Empty)
                {
                    int tempValue = int.Parse(paramArr[i]);
                    if (tempValue > forceValue)
                    {
                        equalCount++;
                    }
                }
            }
            
            Tab_MapAtlas mapa = TableManager.GetMapAtlasByID(atlasId);
            Tab_MapTemplet tmt = TableManager.GetMapTempletByID(TableManager.GetMapByID(mapId).MapTempletID);
            Tab_NPCForce tnf = TableManager.GetNPCForceByID(tmt.GetForcesbyIndex(forceIndex));
            // Scaled only after ranking, so the rank uses the raw values while the message shows
            // the scaled value.
            forceValue *= Global.NvnNodeForceValue;

            // Result 1 uses text pair 1 and asks the server for fresh world info; any other result
            // uses pair 0.
            if (result == 1)
            {
                NetworkNVN.SendNvnGainWorldInfo();
                AddResultMsg(resultMsg, 1, tr, new List<string> {Global.GetString(mapa.Name), Global.GetString(tnf.Name), equalCount.ToString(), forceValue.ToString() });
            }
            else
            {
                AddResultMsg(resultMsg, 0, tr, new List<string> { Global.GetString(mapa.Name), Global.GetString(tnf.Name), equalCount.ToString(), forceValue.ToString() });
            }
        }
        return resultMsg;
    }

    List<string> ReCheckEnemyRevenge(Tab_Remind tr, string param)
    {
        List<string> resultMsg = new List<string>();
        // Always adds the message; the event source has already decided that it applies.
        AddResultMsg(resultMsg, 0, tr, new List<string> { });
        return resultMsg;
    }

    //***********************************end 触发才调用的提示


    //由于可能会产生先后提示的情况，这里统一合并到一个list里一起显示

    void AddRemindMsg(List<string> result)
    {
        // Each message goes to the channel message queue one by one. Their concatenation is also
        // sent once as a panel entry, and nothing is sent if all texts are empty.
        string resultMsg = string.Empty;
        foreach (string str in result)
        {
            AddRemindMsg(str);
            resultMsg += str;
        }
        if (UIChannelManager.Active && !string.IsNullOrEmpty(resultMsg))
        {
            UIChannelManager.Active.AddToMessageQueuePanel(UIChannelManager.CheckType.GameInfo, string.Empty, resultMsg, string.Empty);
            UIChannelManager.Active.RefreshDetailedInfo(UIChannelManager.CheckType.GameInfo, string.Empty, string.Empty);
        }
        // Continues the chain: CheckNextRemind removes the messages just added and then dequeues
        // the next remind. Every queued remind is therefore handled inside one recursive call
        // chain.
        CheckNextRemind();
    }

    void AddRemindMsg(string msg)
    {
        remindMsgList.Add(msg);
        if (UIChannelManager.Active && !string.IsNullOrEmpty(msg))
        {
            UIChannelManager.Active.AddToMessageQueue(UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty);
        }
    }


    /// <summary>
    /// First removes every pending message, one per recursive call, then evaluates exactly one
    /// queued remind, with triggers before others. AddRemindMsg then calls back here, so the queues
    /// are empty when the outermost call returns, and the recursion depth grows with the queue
    /// length.
    /// </summary>
    public void CheckNextRemind()
    {
        if (remindMsgList.Count > 0)
        {
            remindMsgList.RemoveAt(0);
            CheckNextRemind();
        }
        else if(triggerRemindList.Count > 0)
        {
            List<string> result = ReCheckTriggerRemind(triggerRemindList[0].Key, triggerRemindList[0].Value);
            triggerRemindList.RemoveAt(0);
            AddRemindMsg(result);
        }
        else if (otherRemindList.Count > 0)
        {
            List<string> result = CheckShowRemind(otherRemindList[0]);
            otherRemindList.RemoveAt(0);
            AddRemindMsg(result);
        }
    }

}
