/*
 * Sends gameplay, payment and account analytics to the TalkingData game SDK, and only makes those
 * SDK calls on Android and iOS builds. One scene-persistent instance, kept through Active, starts
 * the SDK session when the app gains focus or resumes and ends it when the app loses focus, pauses
 * or quits. Almost every static LogEvent_ method builds a string-keyed dictionary and sends it
 * through LogEvent. LogEvent can also print the event to the Unity console when the debug switch
 * is on, on any platform. Hard-currency charges go through a short delayed step: the order is
 * requested at once and its success is reported about 0.2 seconds later by the Active instance.
 * Many events read shared game state from SlgManager and UI singletons, so they report whatever
 * mode or screen is current when they are called.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Gacha kinds used by LogEvent_Gacha; None matches no switch case there, so it sends no event.
    /// </summary>
    public enum GachaType
    {
        None,
        GachaBronzeSingle,      ///< 铜抽一抽
        GachaBronzeTen,         ///< 铜抽十抽
        GachaSilverSingle,      ///< 银抽一抽
        GachaSilverTen,         ///< 银抽十抽
        GachaGoldSingle,        ///< 金抽一抽
        GachaGoldTen,           ///< 金抽十抽
    };

    /// <summary>
    /// Reasons for spending hard currency, turned into "intent" strings by
    /// LogEvent_Hc_ExchangeIntent; None sends nothing.
    /// </summary>
    public enum HC_ExchangeIntent
    {
        None,                   ///< 自动选择
        Gold,                   ///< 金币
        Metal,                  ///< 铁矿
        CommandPoint,           ///< 指挥点
        Cd,                     ///< 解除强征冒险CD
        AncientTowerReset,      ///< 古代遗迹重置
        AncientTowerReborn,     ///< 古代遗迹重生
        Collect,                ///< 活动收集
        Gacha,                  ///< 抽蛋
        BattleRetry,            ///< 战斗重来
        ExtraEnemyBattleCd,     ///< 支线战斗冷却
        LadderBattleCd,         ///< 斩铁镞战斗cd
        LadderBattleCount,      ///< 斩铁镞战斗次数
    }

    /// <summary>
    /// Features tied to a first charge, turned into "intent" strings by
    /// LogEvent_Hc_FirstChargeIntent; None sends nothing.
    /// </summary>
    public enum HC_FirstChargeIntent
    {
        None,               ///< 正向产生
        BuildingUp,         ///< 建筑升级
        Hero,               ///< 英雄
        Army,               ///< 军团兵种
        Pve,                ///< PVE
        Nvn,                ///< YvY
        BossRush,           ///< 最后的战争（BOSS）
        Raid,               ///< 活动
        Cd,                 ///< 解除CD
        Gacha,              ///< 抽蛋
        AncientTowerReset,  ///< 古代遗迹重置
        AncientTowerReborn, ///< 古代遗迹重生
        Collect             ///< 活动收集
    }

    /// <summary>
    /// Battle consumables counted by LogEvent_BattleConsume; None sends nothing.
    /// </summary>
    public enum BattleConsumeType
    {
        None,               ///< 不计入
        HpPoint,            ///< 体力药
        MpPoint,            ///< 魔力药
        ArrowSkill,         ///< 箭雨
        CureSkill,          ///< 治疗雨
    }


    

    /// <summary>
    /// Holds one order id between HardCurrencyCharegeOK and the delayed
    /// InvakeHardCurrencyChargeSuccess. The empty string means no success report is pending, and
    /// only the most recent order id is kept.
    /// </summary>
    private static string saveOrderId = "";  		//会把null赋值为空 所以在调用处做判断
    /// <summary>
    /// The surviving singleton instance, set in Awake. HardCurrencyCharegeOK needs it to be
    /// non-null because it schedules the delayed success report on it.
    /// </summary>
    public static AnalyticsManager Active;
    /// <summary>
    /// Set only by SetAccount on a mobile platform. Until then every account setter below does
    /// nothing, so SetAccount must be called before SetAccountType, SetAccountName,
    /// SetAccountServer or SetLevel.
    /// </summary>
    private static TDGAAccount TalkingGameAccount;
	
	/// <summary>
	/// Shared static intent value that starts at None; nothing in this class reads or changes it.
	/// </summary>
	public static HC_ExchangeIntent m_hcExchangeIntent = HC_ExchangeIntent.None;

    
    /// <summary>
    /// Keeps the first instance across scene loads and destroys any later copies. Init still runs
    /// for a duplicate before its destruction takes effect, but Init is static and only calls the
    /// SDK start method.
    /// </summary>
    void Awake()
    {
        if (Active == null)
        {
            DontDestroyOnLoad(gameObject);
            Active = this;
        }
        else
        {
            Destroy(gameObject);
        }

        Init();
    }


    /// <summary>
    /// Ties the SDK session to app focus: gaining focus starts it through Init and losing focus
    /// ends it through End. Together with OnApplicationPause, Init and End can each run more than
    /// once in a row.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Init();
        }
        else
        {
            End();
        }
    }
    /// <summary>
    /// On pause it sends the network analytics first, then records which screen or mode was open,
    /// and ends the session last, so both reports go out before OnEnd. Resuming starts the session
    /// again.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            NetworkMisc.SendAnalyticsWhenExit();
            LogEvent_StateWhenExit();
            End();
        }
        else
        {
            Init();
        }
    }
    /// <summary>
    /// On quit, any PvE level in progress is marked failed with the cause "appkilled", the raid end
    /// is reported with the same cause, and then the session ends.
    /// </summary>
    void OnApplicationQuit()
    {
        LevelFail("appkilled");
        SlgManager.LogEventRaidEnd("appkilled");

        End();
    }

    /// <summary>
    /// True only on Android and iPhone players, so the Editor and desktop builds never reach the
    /// SDK calls guarded by this check.
    /// </summary>
    private static bool FilterPlatform()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    /// <summary>
    /// Turns on verbose SDK logging and starts a session with the app id and the channel label from
    /// SdkLjManager. Nothing happens off mobile.
    /// </summary>
    private static void Init()
    {
        string appId = "YOUR_TALKINGDATA_APP_ID";
        
        if (FilterPlatform())
        {
            TalkingDataGA.SetVerboseLogEnabled();
            
            string channelId = SdkLjManager.GetChannelLabel();
            TalkingDataGA.OnStart(appId, channelId);
        }
    }

    /// <summary>
    /// Closes the SDK session on mobile platforms; it is the counterpart of Init.
    /// </summary>
    private static void End()
    {
        if (FilterPlatform())
        {
            TalkingDataGA.OnEnd();
        }
    }

    /// <summary>
    /// Creates the SDK account object for this uuid and stores it for the other account setters.
    /// </summary>
    public static void SetAccount(string uuid)
    {
        if (FilterPlatform())
        {
            TalkingGameAccount = TDGAAccount.SetAccount(uuid);
        }
    }

    public static void SetAccountType(AccountType accountType)
    {
        if (FilterPlatform() && TalkingGameAccount != null)
        {
            TalkingGameAccount.SetAccountType(accountType);
        }
    }

    public static void SetAccountName(string nickname)
    {
        if (FilterPlatform() && TalkingGameAccount != null)
        {
            TalkingGameAccount.SetAccountName(nickname);
        }
    }

    public static void SetAccountServer(string server)
    {
        if (FilterPlatform() && TalkingGameAccount != null)
        {
            TalkingGameAccount.SetGameServer(server);
        }
    }

    public static void SetLevel(int level)
    {
        if (FilterPlatform() && TalkingGameAccount != null)
        {
            TalkingGameAccount.SetLevel(level);
        }
    }

    /// <summary>
    /// Reports a pending real-money charge for an order id; the SDK pairs it with a later success
    /// report for the same order id.
    /// </summary>
    public static void HardCurrencyChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        if (FilterPlatform())
        {
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
    }

    public static void HardCurrencyChargeSuccess(string orderId)
    {
        if (FilterPlatform())
        {
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }
    }

    /// <summary>
    /// Target of the string-based Invoke in HardCurrencyCharegeOK, so renaming this method breaks
    /// that delayed call. It reports success for the stored order once and then clears it, so a
    /// repeated call with nothing pending does nothing.
    /// </summary>
    public void InvakeHardCurrencyChargeSuccess()
    {
        if (FilterPlatform() && saveOrderId != "")
        {
            TDGAVirtualCurrency.OnChargeSuccess(saveOrderId);
            saveOrderId = "";
        }
    }

    /// <summary>
    /// Maps a store item id to its price in CNY and reports the charge request right away. The
    /// success report follows about 0.2 s later through Active. For example, itemId "3" gives 30.0
    /// and itemId "20" gives 1.0. Any other numeric id leaves the amount at 0.0, and a non-numeric
    /// id makes int.Parse throw before anything is reported.
    /// </summary>
    public static void HardCurrencyCharegeOK(string orderId, string itemId, double virtualCurrencyAmount)
    {
        double currencyAmount = 0.0;
        string currencyType = "CNY";
        string paymentType = "AllPay";

        int productId = int.Parse(itemId);
        switch (productId)
        {
            case 1: currencyAmount = 6.0; break;
            case 2: currencyAmount = 18.0; break;
            case 3: currencyAmount = 30.0; break;
            case 4: currencyAmount = 60.0; break;
            case 5: currencyAmount = 180.0; break;
            case 6: currencyAmount = 300.0; break;
            case 7: currencyAmount = 600.0; break;
            case 20: currencyAmount = 1.0; break;
        }

        HardCurrencyChargeRequest(orderId, itemId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);

        // Storing the order id before scheduling the delayed call lets the delayed call find it. A
        // second charge within the delay replaces the stored id.
        saveOrderId = orderId;
        // Invoke runs on the Active instance, so Active must exist at this point. The call runs
        // whether or not FilterPlatform passes; the delayed method checks the platform itself.
        Active.Invoke("InvakeHardCurrencyChargeSuccess", 0.2f);     //稍微延迟一下
    }

    /// <summary>
    /// Reports hard currency given to the player, with its source, on mobile only.
    /// </summary>
    public static void HardCurrencyReward(int number, string source)
    {
        // Add/Reward virtualCurrency
        if (FilterPlatform())
        {
            TDGAVirtualCurrency.OnReward(number, source);
        }
    }

    /// <summary>
    /// Records a hard-currency purchase with the SDK on mobile. Separately, and on every platform,
    /// it passes the price to the NvN consume hook whenever the game is in NvN mode.
    /// </summary>
    public static void HardCurrencyConsume(string item, int itemNum, double priceHc)
    {
        // Remove/Purchase virtualCurrency / item
        if (FilterPlatform())
        {
            TDGAItem.OnPurchase(item, itemNum, priceHc);
        }

        // 东西没贵成这样，就用这个小数点
        if (SlgManager.IsInNVNMode())
        {
            // The cast drops any fraction, so a price of 12.9 is passed on as 12.
            LogEventNvnHcComsume((int)priceHc);
        }
    }


    public static void MissionBegin(string mission)
    {
        // Mission begin
        if (FilterPlatform())
        {
            TDGAMission.OnBegin(mission);
        }
    }
    public static void MissionComplete(string mission)
    {
        // Mission complete
        if (FilterPlatform())
        {
            TDGAMission.OnCompleted(mission);
        }
    }
    /// <summary>
    /// Acts only in PvE mode and only when the current PvE atlas id maps to a positive sort index.
    /// It sends the PvE finish loot and consume events first, then completes the mission named
    /// "level_" followed by that index, for example "level_4".
    /// </summary>
    public static void LevelComplete()
    {
        if (SlgManager.IsInPvEMode())
        {
            int sortId = GlobalFunction.GetSortIndexViaAtlasId(SlgManager.PVE_ATLARS_ID);

            if (sortId > 0)
            {
                LogEvent_Pve_Finish(sortId);
                MissionComplete("level_" + sortId);
            }
        }
    }
    public static void MissionFail(string mission, string cause)
    {
        // Mission failed
        if (FilterPlatform())
        {
            TDGAMission.OnFailed(mission, cause);
        }
    }
    /// <summary>
    /// Same guard and finish events as LevelComplete, but the "level_" mission is reported as
    /// failed with the given cause. OnApplicationQuit uses this with "appkilled".
    /// </summary>
    public static void LevelFail(string cause)
    {
        if (SlgManager.IsInPvEMode())
        {
            int sortId = GlobalFunction.GetSortIndexViaAtlasId(SlgManager.PVE_ATLARS_ID);

            if (sortId > 0)
            {
                LogEvent_Pve_Finish(sortId);
                MissionFail("level_" + sortId, cause);
            }
        }
    }



    /// <summary>
    /// Common sink for every custom event. When the debug controller's analyticsDebug flag is set,
    /// it prints the event name and each key:value pair to the console on any platform. The event
    /// itself is sent to the SDK only on mobile. parameters must not be null when debug printing is
    /// on, because the loop reads it.
    /// </summary>
    public static void LogEvent(string actionId, Dictionary<string, object> parameters)
    {
        if (DebugController.Inst.analyticsDebug)
        {
            string log = "----------[" + actionId + "]: {";
            foreach (KeyValuePair<string, object> kvp in parameters)
            {
                log += kvp.Key + ":" + kvp.Value.ToString() + ", ";
            }
            log += "}";

            Debug.Log(log);
        }
        
        if (FilterPlatform())
        {
            TalkingDataGA.OnEvent(actionId, parameters);
        }
    }

    #region NWM
    /// <summary>
    /// NvM模式指挥点
    /// </summary>
    /// <param name="mode">Mode.</param>
    /// <param name="number">Number.</param>
    public static void LogEventCommandPoint(string mode, int number)
    {
    }
    #endregion

    #region PVE
    /// <summary>
    /// 参与pve
    /// </summary>
    /// <param name="sortid">sort id pve排序表的id</param>
    public static void LogEventPveFinish(int sortid)
    {
    }
    #endregion

    #region NvN
    /// <summary>
    /// NvN战斗
    /// </summary>
    /// <param name="loseArmyNum">Lose army number.</param>
    /// <param name="isSkip">If set to <c>true</c> is skip.</param>
    /// <param name="resId">Res identifier.</param>
    /// <param name="resNum">Res number.</param>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="itemNum">Item number.</param>
    public static void LogEventNvnBattle(int loseArmyNum, bool isSkip, int[] resId, int[] resNum, int[] itemId, int[] itemNum)
    {

    }

    /// <summary>
    /// nvn活动奖励
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="resId">Res identifier.</param>
    /// <param name="resNum">Res number.</param>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="itemNum">Item number.</param>
    /// <param name="mapAtlas">Map atlas.</param>
    public static void LogEventActivityAwards(int level, int[] resId, int[] resNum, int[] itemId, int[] itemNum, int mapAtlas)
    {

    }

    /// <summary>
    /// nvn贡献奖励
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="resId">Res identifier.</param>
    /// <param name="resNum">Res number.</param>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="itemNum">Item number.</param>
    /// <param name="mapAtlas">Map atlas.</param>
    public static void LogEventContributeAwards(int level, int[] resId, int[] resNum, int[] itemId, int[] itemNum, int mapAtlas)
    {
    }

    #endregion

    #region RAID
    /// <summary>
    /// 出兵功能结束时的统计
    /// </summary>
    /// <param name="endtype"></param>
    /// <param name="mylevel"></param>
    /// <param name="enemylevel"></param>
    /// <param name="enemyHeroNum"></param>
    /// <param name="win"></param>
    /// <param name="battleCount"></param>
    /// <param name="packageCount"></param>
    /// <param name="packageCountGot"></param>
    /// <param name="minutes"></param>
    /// <param name="daily"></param>
    public static void LogEventRaidEnd(string endtype, int mylevel, int enemylevel, int enemyHeroNum, bool win, int battleCount, int packageCount, int packageCountGot, int minutes, bool daily)
    {
    }

    /// <summary>
    /// 出兵功能结束的时候，如果玩家被攻陷，统计一下
    /// </summary>
    /// <param name="mylevel"></param>
    /// <param name="enemylevel"></param>
    /// <param name="armyLost"></param>
    /// <param name="win"></param>
    /// <param name="goldLoot"></param>
    /// <param name="woodLoot"></param>
    /// <param name="metalLoot"></param>
    /// <param name="expLoot"></param>
    /// <param name="itemLoot"></param>
    /// <param name="itemId"></param>
    /// <param name="itemNum"></param>
    public static void LogEventRaidEndLoot(int mylevel, int enemylevel, int armyLost, bool win, int goldLoot, int woodLoot, int metalLoot, int expLoot, bool itemLoot, int itemId, int itemNum)
    {

    }
    #endregion
    #region UNIVERSAL
    /// <summary>
    /// 战斗演算
    /// </summary>
    /// <param name="enemyId">Enemy identifier.</param>
    /// <param name="win">If set to <c>true</c> win.</param>
    /// <param name="isSkip">If set to <c>true</c> is skip.</param>
    /// <param name="lordLevel">Lord level.</param>
    /// <param name="commandSkill">Command skill.</param>
    /// <param name="commandSkillUseNum">Command skill use number.</param>
    public static void LogEventBattle(int enemyId, bool win, bool isSkip, int lordLevel, string mode, string armyConstitution, int[] commandSkill, int[] commandSkillUseNum, int[] relic)
    {

    }

    /// <summary>
    /// 技能抽蛋
    /// </summary>
    /// <param name="coprsclass">Coprsclass.</param>
    /// <param name="classlevel">Classlevel.</param>
    /// <param name="isHc">If set to <c>true</c> is hc.</param>
    public static void LogEventSkillLottery(int coprsclass, int classlevel, bool isHc)
    {

    }

    /// <summary>
    /// 技能研发
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="success">If set to <c>true</c> success.</param>
    /// <param name="skilllevel">Skilllevel.</param>
    /// <param name="classlevel">Classlevel.</param>
    /// <param name="isHc">If set to <c>true</c> is hc.</param>
    public static void LogEventSkillMerge(int id, bool success, int skilllevel, int classlevel, bool isHc)
    {

    }

    /// <summary>
    /// 军团升级XP使用统计
    /// </summary>
    /// <param name="coprsclass">Coprsclass.</param>
    /// <param name="classlevel">Class level.</param>
    public static void LogEventClassUpgrade(int coprsclass, int classlevel)
    {

    }

    /// <summary>
    /// 遗迹升级XP使用统计
    /// </summary>
    /// <param name="relicId">Relic identifier.</param>
    /// <param name="reliclevel">Relic level.</param>
    public static void LogEventRelicUpgrade(int relicId, int reliclevel)
    {

    }

    /// <summary>
    /// 点击购买HC次数统计
    /// </summary>
    /// <param name="packageid">Packageid.</param>
    public static void LogEventClickHc(int packageid)
    {

    }

    /// <summary>
    /// Sends the tutorial step's enum name as the "tutorial_step" value of an "upgrade_tutorial"
    /// event.
    /// </summary>
    public static void LogEventUpgradeTutorial(Tutorial.TutorialStep tutorialstep)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("tutorial_step", tutorialstep.ToString());
        AnalyticsManager.LogEvent("upgrade_tutorial", parameters);
    }

    public static void LogEventNvnHcComsume(int number)
    {

    }

    public static void LogEventVipSales(int lastLevel, int curLevel)
    {

    }
    #endregion
    #region Global

    /// <summary>
    /// 日常充值时间段图表统计（玩家充值时间统计）
    /// </summary>
    /// <param name="hour"></param>
    /// <param name="platform"></param>
    public static void LogEventChargeAmountByHour(string hour, string platform)
    {
    }

    /// <summary>
    /// 日抽抽出人民币金额
    /// </summary>
    /// <param name="currencyAmount"></param>
    /// <param name="currencyType"></param>
    public static void LogEventFirstDayCharge(double currencyAmount, string currencyType)
    {
    }

    /// <summary>
    /// 项目购买意向统计
    /// </summary>
    /// <param name="intent"></param>
    public static void LogEvent_Hc_ExchangeIntent(HC_ExchangeIntent intent)
    {
        // Each mapped intent adds a single "intent" key. Unmapped values, including None, leave
        // the dictionary empty, and the Count check below then skips the event.
        Dictionary<string, object> dic = new Dictionary<string, object>();

        switch (intent)
        {
            case HC_ExchangeIntent.Gold: dic.Add("intent", "gold"); break;
            case HC_ExchangeIntent.Metal: dic.Add("intent", "metal"); break;
            case HC_ExchangeIntent.CommandPoint: dic.Add("intent", "command_point"); break;
            case HC_ExchangeIntent.Cd: dic.Add("intent", "cd"); break;
            case HC_ExchangeIntent.AncientTowerReset: dic.Add("intent", "ancient_tower_reset"); break;
            case HC_ExchangeIntent.AncientTowerReborn: dic.Add("intent", "ancient_tower_reborn"); break;
            case HC_ExchangeIntent.Collect: dic.Add("intent", "collect"); break;
            case HC_ExchangeIntent.Gacha: dic.Add("intent", "gacha"); break;
            case HC_ExchangeIntent.BattleRetry: dic.Add("intent", "battle_retry"); break;
            case HC_ExchangeIntent.ExtraEnemyBattleCd: dic.Add("intent", "extra_enemy_battle_cd"); break;
            case HC_ExchangeIntent.LadderBattleCd: dic.Add("intent", "ladder_battle_cd"); break;
            case HC_ExchangeIntent.LadderBattleCount: dic.Add("intent", "ladder_battle_count"); break;
        }
        if (dic.Count > 0)
        {
            LogEvent("hc_exchangeIntent", dic);
        }
    }

    /// <summary>
    /// 首充时对应功能意向                
    /// </summary>
    /// <param name="intent"></param>
    public static void LogEvent_Hc_FirstChargeIntent(HC_FirstChargeIntent intent)
    {
        // Same pattern as the exchange intent: one "intent" key per mapped value, and nothing is
        // sent for None.
        Dictionary<string, object> dic = new Dictionary<string, object>();

        switch (intent)
        {
            case HC_FirstChargeIntent.BuildingUp: dic.Add("intent", "building_uprade"); break;
            case HC_FirstChargeIntent.Hero: dic.Add("intent", "hero"); break;
            case HC_FirstChargeIntent.Army: dic.Add("intent", "army"); break;
            case HC_FirstChargeIntent.Pve: dic.Add("intent", "pve"); break;
            case HC_FirstChargeIntent.Nvn: dic.Add("intent", "nvn"); break;
            case HC_FirstChargeIntent.BossRush: dic.Add("intent", "boss_rush"); break;
            case HC_FirstChargeIntent.Raid: dic.Add("intent", "raid"); break;
            case HC_FirstChargeIntent.Cd: dic.Add("intent", "cd"); break;
            case HC_FirstChargeIntent.Gacha: dic.Add("intent", "gacha"); break;
            case HC_FirstChargeIntent.AncientTowerReset: dic.Add("intent", "ancient_tower_reset"); break;
            case HC_FirstChargeIntent.AncientTowerReborn: dic.Add("intent", "ancient_tower_reborn"); break;
            case HC_FirstChargeIntent.Collect: dic.Add("intent", "collect"); break;
        }
        if (dic.Count > 0)
        {
            LogEvent("hc_firstChargeIntent", dic);
        }
    }


    /// <summary>
    /// 金抽主要出口  购买钻石，获取钻石数，消耗钻石数。
    /// </summary>
    public static void LogEvent_Hc_NumChange(int buyNum, int getNum, int consumeNum)
    {
        // Sends nothing only when all three counts are zero or below. If any one count is
        // positive, all three are sent as given, including any negative ones.
        if (buyNum > 0 || getNum > 0 || consumeNum > 0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("buy_num", buyNum);
            dic.Add("get_num", getNum);
            dic.Add("consume_num", consumeNum);
            LogEvent("hc_numChange", dic);
        }
    }

    /// <summary>
    /// 初次充值玩家的游戏时长                 
    /// </summary>
    public static void LogEvent_Hc_PlayTimeWhenFirstCharge(int playTime)
    {
        // A play time of zero or below sends nothing.
        if (playTime > 0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            // The time is in seconds and integer division truncates to whole hours, so each
            // bucket holds times strictly below its bound, e.g. 3599 s is "less_than_one_hour"
            // and 24 h is "less_than_two_day".
            int hour = playTime / 3600;
            // The bounds are in whole hours: 24 is one day, 48 is two days and 168 (7 × 24) is one
            // week. For example, 100 000 s gives 27 hours, which lands in "less_than_two_day".
            if (hour < 1)
            {
                dic.Add("time", "less_than_one_hour");
            }
            else if (hour < 24)
            {
                dic.Add("time", "less_than_one_day");
            }
            else if (hour < 48)
            {
                dic.Add("time", "less_than_two_day");
            }
            else if (hour < 168)
            {
                dic.Add("time", "less_than_one_week");
            }
            else
            {
                dic.Add("time", "more_than_one_week");
            }
            LogEvent("hc_playTimeWhenFirstCharge", dic);
        }
    }

#endregion


    #region 活动副本
    /// <summary>
    /// 当前玩家 首次复活（重生？）
    /// </summary>
    public static void LogEvent_AncientTower_Reset(bool isFirstTime)
    {
        // Only a first reset is recorded, as a single count; later resets send nothing.
        if (isFirstTime)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("total_count", 1);
            LogEvent("ancientTower_resetFirstTime", dic);
        }
    }

    /// <summary>
    /// 古代遗迹  首次进入 第三层   目的是为了对比那些在第一层消失的玩家和消耗性通过前几层的玩家
    /// </summary>
    public static void LogEvent_AncientTower_FirstEntryThirdFloor()
    {
        // Sent unconditionally; deciding that this is the first entry to the third floor is left
        // to the caller.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("ancientTower_firstEntryThirdFloor", dic);
    }

    /// <summary>
    /// 古代遗迹 开始战斗
    /// </summary>
    public static void LogEvent_AncientTower_BattleStart()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("ancientTower_battleStart", dic);
    }

    /// <summary>
    /// 古代遗迹 战斗结束 胜利（橙输出），失败（贪婪掉落）
    /// </summary>
    /// <param name="purpleEquipNum">掉落的紫装（最少0）</param>
    /// <param name="orangeEquipNum">掉落的橙装（最少0）</param>
    public static void LogEvent_AncientTower_BattleEnd(bool isWin, int purpleEquipNum, int orangeEquipNum)
    {
        // Records the result with a win or lose flag, then sends the equipment drop counts as a
        // separate event through LogEvent_AncientTower_Loot.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        if (isWin)
        {
            dic.Add("win", 1);
        }
        else
        {
            dic.Add("lose", 1);
        }
        LogEvent("ancientTower_battleEnd", dic);

        LogEvent_AncientTower_Loot(purpleEquipNum, orangeEquipNum);
    }

    /// <summary>
    /// 古代遗迹 掉落
    /// </summary>
    public static void LogEvent_AncientTower_Loot(int purpleEquipNum, int orangeEquipNum)
    {
        // Drop counts are sent as given, including zeros.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("purple_equip_loot", purpleEquipNum);
        dic.Add("orange_equip_loot", orangeEquipNum);
        LogEvent("ancientTower_loot", dic);
    }



    /// <summary>
    /// 支线冒险 开始战斗
    /// </summary>
    /// <param name="isFirstTime"></param>
    /// <param name="isThirdTime"></param>
    public static void LogEvent_ExtraEnemy_BattleStart(bool isFirstTime, bool isThirdTime)
    {
        // The same dictionary, holding only total_count, is reused for the general event and for
        // the optional first-time and third-time events. Both flags can be true, which sends three
        // events.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("extraEnemy_battleStart", dic);

        if (isFirstTime)
        {
            LogEvent("extraEnemy_battleStartFirstTime", dic);
        }
        if (isThirdTime)
        {
            LogEvent("extraEnemy_battleStartThirdTime", dic);
        }
    }
    /// <summary>
    /// 支线冒险 战斗结束 贪婪掉落  || 橙输出
    /// </summary>
    /// <param name="purpleEquipNum"></param>
    /// <param name="orangeEquipNum"></param>
    public static void LogEvent_ExtraEnemy_BattleEnd(bool isWin, int purpleEquipNum, int orangeEquipNum)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        if (isWin)
        {
            dic.Add("win", 1);
        }
        else
        {
            dic.Add("lose", 1);
        }
        LogEvent("extraEnemy_battleEnd", dic);

        // Clearing the dictionary before reuse keeps the win or lose keys out of the loot event.
        dic.Clear();
        dic.Add("purple_equip_loot", purpleEquipNum);
        dic.Add("orange_equip_loot", orangeEquipNum);
        LogEvent("extraEnemy_loot", dic);
    }



    /// <summary>
    /// 最后的战争 开始战斗（当前玩家首次战斗）
    /// </summary>
    public static void LogEvent_BossRush_BattleStart(bool isFirstTime)
    {
        // The general start event always goes out; the first-time event reuses the same
        // total_count dictionary.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("bossRush_battleStart", dic);

        if (isFirstTime)
        {
            LogEvent("bossRush_battleStartFirstTime", dic);
        }
    }

    /// <summary>
    /// 最后的战争
    /// </summary>
    /// <param name="isFirstTime">首次开始（输赢ab测的就是首次的数据）</param>
    /// <param name="purpleEquipNum">掉落的紫装（最少0）</param>
    /// <param name="orangeEquipNum">掉落的橙装（最少0）</param>
    public static void LogEvent_BossRush_BattleEnd(bool isFirstTime, bool isWin, int purpleEquipNum, int orangeEquipNum)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        
        // The first-time win or lose events are sent before the win or lose key is added, so they
        // carry only total_count and the outcome is encoded in the event name.
        if (isFirstTime)
        {
            if (isWin)
            {
                LogEvent("bossRush_battleEndFirstTimeAndWin", dic);
            }
            else
            {
                LogEvent("bossRush_battleEndFirstTimeAndLose", dic);
            }
        }

        if (isWin)
        {
            dic.Add("win", 1);
        }
        else
        {
            dic.Add("lose", 1);
        }

        LogEvent("bossRush_battleEnd", dic);


        // Clearing the dictionary before reuse keeps the result keys out of the loot event.
        dic.Clear();
        dic.Add("purple_equip_loot", purpleEquipNum);
        dic.Add("orange_equip_loot", orangeEquipNum);
        LogEvent("bossRush_loot", dic);
    }

    /// <summary>
    /// 日程活动 出击开始(玩家第一次打日程活动的出击)
    /// </summary>
    /// <param name="isFirstActive"></param>
    public static void LogEvent_Raid_Start(bool isFirstActive)
    {
        // Only the player's first raid start is recorded; later starts send nothing.
        if (isFirstActive)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("total_count", 1);
            LogEvent("raid_startFirstActive", dic);
        }
    }

    /// <summary>
    /// 日程活动 出击结束
    /// </summary>
    /// <param name="isFirstActive">首次打日程活动进行的出击（玩家第一次打日程活动的出击）</param>
    /// <param name="goldNum">掠夺数量</param>
    /// <param name="metalNum">掠夺数量</param>
    public static void LogEvent_Raid_End(bool isFirstActive, bool isWin, int goldNum, int metalNum)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        // The result event is sent only for the first raid. The loot event below is sent on every
        // call.
        if (isFirstActive)
        {
            dic.Add("total_count", 1);
            if (isWin)
            {
                dic.Add("win", 1);
            }
            else
            {
                dic.Add("lose", 1);
            }

            LogEvent("raid_endFirstActive", dic);
        }


        // Clear is needed when the first-raid branch filled the dictionary; otherwise it is
        // already empty.
        dic.Clear();
        dic.Add("gold_loot", goldNum);
        dic.Add("metal_loot", metalNum);
        LogEvent("raid_loot", dic);
    }

    /// <summary>
    /// 日程活动 开始战斗
    /// </summary>
    /// <param name="isDummy">是否模拟（否则是真人）</param>
    public static void LogEvent_Raid_BattleStart(bool isDummy)
    {
        // Every battle start counts once, with a flag showing whether the opponent was simulated
        // or a real player.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        if (isDummy)
        {
            dic.Add("with_dummy", 1);
        }
        else
        {
            dic.Add("with_player", 1);
        }
        LogEvent("raid_battleStart", dic);
    }


    /// <summary>
    /// 日程活动 战斗结束
    /// </summary>
    public static void LogEvent_Raid_BattleEnd(bool isWin)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        if (isWin)
        {
            dic.Add("win", 1);
        }
        else
        {
            dic.Add("lose", 1);
        }
        LogEvent("raid_battleEnd", dic);
    }

    #endregion

    #region PvE/NvN(YvN)
    /// <summary>
    /// 参与pve
    /// </summary>
    /// <param name="sortid">sort id pve排序表的id</param>
    public static void LogEvent_Pve_Entry(int sortid, bool isSecondTime)
    {
        // The stage id is sent as a string. The second-time event reuses the same dictionary, so
        // it carries the same stage_id.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("stage_id", sortid.ToString());
        LogEvent("pve_entry", dic);

        if (isSecondTime)
        {
            LogEvent("pve_entrySecondTime", dic);
        }
    }



    /// <summary>
    /// 点击探索按钮总数（支线冒险（支线探索）的玩家，进行连续X次探索）
    /// </summary>
    /// <param name="sortid"></param>
    public static void LogEvent_Pve_Finish(int sortid)
    {
        // While the explore first-entry flag is set in SlgManager, the current explore count
        // becomes part of the key, so a count of 3 sends "explore_3_times": 1.
        if (SlgManager.exploreFirstEntry)
        {
            Dictionary<string, object> dicExplore = new Dictionary<string, object>();
            dicExplore.Add("explore_" + SlgManager.exploreCount + "_times", 1);
            LogEvent("pve_entryFirstTimeAndExplore", dicExplore);
        }



        // Reads the resources, equipment and troop changes gathered during this exploration from
        // SlgManager. The three events below all prefix their keys with the sort id, for example
        // "5_gold_loot".
        SlgManager.ExploreResData resData = SlgManager.GetExploreChangedData();

        // 掉落
        Dictionary<string, object> dicLoot = new Dictionary<string, object>();
        // Only gold and metal are reported; other resource types in the list add no key.
        foreach (PlayerRes.RES_TYPE type in resData.resList.Keys)
        {
            switch (type)
            {
                case PlayerRes.RES_TYPE.GOLD:
                    dicLoot.Add(sortid + "_gold_loot", resData.resList[type]); 
                    break;
                case PlayerRes.RES_TYPE.METAL:
                    dicLoot.Add(sortid + "_metal_loot", resData.resList[type]);
                    break;
            }
        }
        int whiteNum = 0;
        int greenNum = 0;
        int blueNum = 0;
        int purpleNum = 0;
        int orangeNum = 0;
        // Each dropped item is looked up by uuid in the player's equipment. Items that are not
        // found, or that have a rank outside the five listed, are not counted.
        foreach (string uuid in resData.equipList)
        {
            EquipItem equipItem = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(uuid);
            if (equipItem != null)
            {
                switch ((Global.EquipmentRank)(equipItem.rank))
                {
                    case Global.EquipmentRank.White: whiteNum++; break;
                    case Global.EquipmentRank.Green: greenNum++; break;
                    case Global.EquipmentRank.Blue: blueNum++; break;
                    case Global.EquipmentRank.Purple: purpleNum++; break;
                    case Global.EquipmentRank.Orange: orangeNum++; break;
                }
            }
        }
        // All five rank counts are always sent, even when they are zero, so every pve_loot event
        // has the same equipment keys.
        dicLoot.Add(sortid + "_white_equip_loot", whiteNum);
        dicLoot.Add(sortid + "_green_equip_loot", greenNum);
        dicLoot.Add(sortid + "_blue_equip_loot", blueNum);
        dicLoot.Add(sortid + "_purple_equip_loot", purpleNum);
        dicLoot.Add(sortid + "_orange_equip_loot", orangeNum);
        LogEvent("pve_loot", dicLoot);


        // 消耗
        Dictionary<string, object> dicConsume = new Dictionary<string, object>();
        int soldierTotal = 0;
        // Adds up the troop change values of every troop type into one soldier total for the
        // stage.
        foreach (Global.TROOP_TYPE type in resData.troopChangeList.Keys)
        {
            soldierTotal += resData.troopChangeList[type];
        }
        dicConsume.Add(sortid + "_soilder_consume", soldierTotal);
        // The command points used come from SlgManager's explore counter, not from resData.
        dicConsume.Add(sortid + "_command_point_consume", SlgManager.exploreCommandPointConsume);
        LogEvent("pve_consume", dicConsume);
    }

    /// <summary>
    /// PVE 开始战斗
    /// </summary>
    public static void LogEvent_Pve_BattleStart(int sortid)
    {
        // Sends the stage id as a string, the same way pve_entry does.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("stage_id", sortid.ToString());
        LogEvent("pve_battleStart", dic);
    }


    /// <summary>
    /// NVN 进入（首次）
    /// </summary>
    /// <param name="isFirstTime"></param>
    public static void LogEvent_Nvn_Entry(bool isFirstTime)
    {
        // Only the first NvN entry is recorded; later entries send nothing.
        if (isFirstTime)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("total_count", 1);
            LogEvent("nvn_entryFirstTime", dic);
        }
    }

    /// <summary>
    /// NVN 开始战斗
    /// </summary>
    /// <param name="isDummy">是否模拟（否则是真人）</param>
    public static void LogEvent_Nvn_BattleStart(bool isDummy)
    {

        // Every battle start counts once, with a flag for a simulated or a real opponent.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        if (isDummy)
        {
            dic.Add("with_dummy", 1);
        }
        else
        {
            dic.Add("with_player", 1);
        }
        LogEvent("nvn_battleStart", dic);
    }

    /// <summary>
    /// NVN 结束战斗
    /// </summary>
    /// <param name="isWin">输赢</param>
    /// <param name="isFirstEntryThirdBattle">打完第三场的时候，首次进入NVN</param>
    public static void LogEvent_Nvn_BattleEnd(bool isWin, bool isFirstEntryThirdBattle)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        
        // This event is sent before the win or lose key is added, so it carries only total_count.
        if (isFirstEntryThirdBattle)
        {
            LogEvent("nvn_firstEntryThirdBattle", dic);
        }
        
        if (isWin)
        {
            dic.Add("win", 1);
        }
        else
        {
            dic.Add("lose", 1);
        }
        LogEvent("nvn_battleEnd", dic);
    }

    /// <summary>
    /// YvN每日报酬
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="resId">Res identifier.</param>
    /// <param name="resNum">Res number.</param>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="itemNum">Item number.</param>
    /// <param name="mapAtlas">Map atlas.</param>
    public static void LogEvent_Nvn_ActivityAwards(int level, int[] resId, int[] resNum, int[] itemId, int[] itemNum, int mapAtlas)
    {
        // Only the level is sent, as a string, under the "nvn_activity" event.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("level", level.ToString());
        LogEvent("nvn_activity", dic);
    }

    /// <summary>
    /// nvn贡献奖励
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="resId">Res identifier.</param>
    /// <param name="resNum">Res number.</param>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="itemNum">Item number.</param>
    /// <param name="mapAtlas">Map atlas.</param>
    public static void LogEvent_Nvn_ContributeAwards(int level, int[] resId, int[] resNum, int[] itemId, int[] itemNum, int mapAtlas)
    {
        // The level argument is sent as "shop_id" in an "nvn_forceShop" event; no other argument
        // is read.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("shop_id", level.ToString());
        LogEvent("nvn_forceShop", dic);
    }
    #endregion


    #region 斩铁镞
    /// <summary>
    /// 斩铁镞 参见y战斗（开始）
    /// </summary>
    /// <param name="isFirstTime"></param>
    /// <param name="isFirstTimeToday">每日首次</param>
    /// <param name="heroList">出战武将</param>
    public static void LogEvent_Ladder_BattleStart(bool isFirstTime, bool isFirstTimeToday, List<int> heroList)
    {
        // The start event always goes out. The first-time and first-today events reuse the same
        // total_count dictionary, and both can fire on the same call.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("ladder_battleStart", dic);

        if (isFirstTime)
        {
            LogEvent("ladder_battleStartFirstTime", dic);
        }

        if (isFirstTimeToday)
        {
            LogEvent("ladder_battleStartFirstTimeToday", dic);
        }

        // Hero usage is sent only when a list is passed. Each hero id becomes a "hero_<id>": 1
        // key, so the list must not hold the same id twice, because Dictionary.Add throws on a
        // repeated key. An empty list still sends an empty ladder_heroUse event.
        if (heroList != null)
        {
            dic.Clear();
            for (int i = 0; i < heroList.Count; i++)
            {
                dic.Add("hero_" + heroList[i], 1);
            }
            LogEvent("ladder_heroUse", dic);
        }
    }

    /// <summary>
    /// 斩铁镞 参见y战斗（结束）
    /// </summary>
    public static void LogEvent_Ladder_BattleEnd(bool isWin)
    {
        // Records one ladder battle result with a win or lose flag.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        if (isWin)
        {
            dic.Add("win", 1);
        }
        else
        {
            dic.Add("lose", 1);
        }
        LogEvent("ladder_battleEnd", dic);
    }
    #endregion


    #region 武将
    /// <summary>
    /// 武将升级（当前玩家升级武将，区分升级的武将）
    /// </summary>
    /// <param name="heroUpCountDic">武将升级的标志，根据武将id，存储</param>
    public static void LogEvent_Hero_LevelUp(Dictionary<int, int> heroUpCountDic)
    {
        // Null or empty input sends nothing. Otherwise each hero id becomes a key holding its
        // level-up count, so {101: 3} becomes "hero_101": 3.
        if (heroUpCountDic != null && heroUpCountDic.Count > 0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            foreach (KeyValuePair<int, int> item in heroUpCountDic)
            {
                dic.Add("hero_" + item.Key, item.Value);
            }

            LogEvent("hero_levelUp", dic);
        }
    }
    
    /// <summary>
    /// 英雄技能升级
    /// </summary>
    public static void LogEvent_Hero_SkillUp(bool isFirstTime)
    {
        // Every upgrade counts once; the first-time event reuses the same dictionary.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("hero_skillUp", dic);

        if (isFirstTime)
        {
            LogEvent("hero_skillUpFirstTime", dic);
        }
    }

    /// <summary>
    /// 英雄属性升级（红心突破，橙3一阶段）
    /// </summary>
    public static void LogEvent_Hero_AttrUp(bool isFirstTime)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("hero_attributeUp", dic);

        if (isFirstTime)
        {
            LogEvent("hero_attributeUpFirstTime", dic);
        }
    }

    /// <summary>
    /// 经验道具使用次数
    /// </summary>
    public static void LogEvent_Hero_ExpItemUse(int smallExpItemNum, int mediumExpItemNum,int largeExpItemNum)
    {
        // Skipped only when every count is zero or below; otherwise all three counts are sent as
        // given.
        if (smallExpItemNum > 0 || mediumExpItemNum>0 || largeExpItemNum>0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("exp_item_small", smallExpItemNum);
            dic.Add("exp_item_medium", mediumExpItemNum);
            dic.Add("exp_item_large", largeExpItemNum);
            LogEvent("hero_expItem_use", dic);
        }
    }

    /// <summary>
    /// 经验道具获得（发出是经验道具获得消息，而不是经验，resource:export_code=100001 awardtype:4）
    /// </summary>
    public static void LogEvent_Hero_ExpItemGet(int smallExpItemNum, int mediumExpItemNum, int largeExpItemNum)
    {
        // Same rule as LogEvent_Hero_ExpItemUse, but sent as the "hero_expItem_get" event.
        if (smallExpItemNum > 0 || mediumExpItemNum > 0 || largeExpItemNum > 0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("exp_item_small", smallExpItemNum);
            dic.Add("exp_item_medium", mediumExpItemNum);
            dic.Add("exp_item_large", largeExpItemNum);
            LogEvent("hero_expItem_get", dic);
        }
    }

    /// <summary>
    /// 武将装备强化
    /// </summary>
    public static void LogEvent_Hero_EquipEnhance(bool isFirstTime)
    {
        // Every enhance counts once; the first-time event reuses the same dictionary.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("hero_equipEnhance", dic);

        if (isFirstTime)
        {
            LogEvent("hero_equipEnhanceFirstTime", dic);
        }
    }

    /// <summary>
    /// 武将装备精炼
    /// </summary>
    public static void LogEvent_Hero_EquipRefine(bool isFirstTime)
    {
        // Every refine counts once; the first-time event reuses the same dictionary.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("hero_equipRefine", dic);

        if (isFirstTime)
        {
            LogEvent("hero_equipRefineFirstTime", dic);
        }
    }

    /// <summary>
    /// 武将装备重铸（继承）
    /// </summary>
    public static void LogEvent_Hero_EquipRecast()
    {
        // Sends a single count for each recast, with no first-time variant.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("hero_equipRecast", dic);
    }
    #endregion


    #region 军团兵种
    /// <summary>
    /// 兵种升级
    /// </summary>
    public static void LogEvent_ArmyTroop_LevelUp(NwArmyTroop oldTroop = null, NwArmyTroop newTroop = null, bool isFirstTime = true)
    {
        // The level change is reported only when both troop snapshots exist, refer to the same
        // troop id and are both enabled. Because every parameter has a default, calling with no
        // arguments skips this block and sends only the first-time event.
        if (oldTroop != null && newTroop != null && oldTroop.m_id == newTroop.m_id && 
            oldTroop.m_enable == 1 && newTroop.m_enable == 1)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            int staticTroopId = 0;      //对应军团兵种表QQ中英文）
            int oldLevel = 0;
            int newLevel = 0;
            // Both levels come from the unit attribute table. The stored DB id of the old row
            // names the troop in the event key, and a missing row leaves its level or id at zero.
            Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID((int)oldTroop.m_UnitAttributeid);
            if (unitAttribute != null)
            {
                oldLevel = unitAttribute.Level;
                staticTroopId = unitAttribute.DBSaveId;
            }
            unitAttribute = TableManager.GetUnitAttributeByID((int)newTroop.m_UnitAttributeid);
            if (unitAttribute != null)
            {
                newLevel = unitAttribute.Level;
            }

            int changeLevel = newLevel - oldLevel;
            // Sent only when both levels and the id are positive and the level went up. For
            // example, old level 3 and new level 5 with id 12 send "army_troop_12": 2.
            if (oldLevel > 0 && newLevel > 0 && staticTroopId > 0 && changeLevel > 0)
            {
                dic.Add("army_troop_" + staticTroopId, changeLevel);
                LogEvent("armyTroop_levelUp", dic);
            }
        }

        // isFirstTime defaults to true, so callers that omit it always send the first-time event.
        if (isFirstTime)
        {
            Dictionary<string, object> dicFirst = new Dictionary<string, object>();
            dicFirst.Add("total_count", 1);
            LogEvent("armyTroop_levelUpFirstTime", dicFirst);
        }
    }

    /// <summary>
    /// 开锤（本次登录不会统计多次）
    /// </summary>
    public static void LogEvent_ArmyTroop_BarrackUp(bool isFirstTime)
    {
        // Every upgrade counts once; the first-time event reuses the same dictionary.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("armyTroop_barrackUp", dic);

        if (isFirstTime)
        {
            LogEvent("armyTroop_barrackUpFirstTime", dic);
        }
    }

    /// <summary>
    /// 兵种技能使用
    /// </summary>
    public static void LogEvent_ArmyTroop_SkillUp(bool isFirstTime)
    {
        // Every use counts once; the first-time event reuses the same dictionary.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("armyTroop_skillUp", dic);

        if (isFirstTime)
        {
            LogEvent("armyTroop_skillUpFirstTime", dic);
        }
    }

    /// <summary>
    /// 兵种大招使用
    /// </summary>
    public static void LogEvent_ArmyTroop_SoulBurst(bool isFirstTime)
    {
        // Every use counts once; the first-time event reuses the same dictionary.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("total_count", 1);
        LogEvent("armyTroop_soulBurst", dic);

        if (isFirstTime)
        {
            LogEvent("armyTroop_soulBurstFirstTime", dic);
        }
    }
    #endregion



    /// <summary>
    /// 抽出次数统计
    /// </summary>
    /// <param name="type">抽卡种类</param>
    public static void LogEvent_Gacha(GachaType type)
    {
        // Each mapped gacha type adds one "type" string. None adds nothing, and the Count check
        // then skips the event.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        switch (type)
        {
            case GachaType.GachaBronzeSingle: dic.Add("type", "bronze_single"); break;
            case GachaType.GachaBronzeTen: dic.Add("type", "bronze_ten"); break;
            case GachaType.GachaSilverSingle: dic.Add("type", "silver_single"); break;
            case GachaType.GachaSilverTen: dic.Add("type", "silver_ten"); break;
            case GachaType.GachaGoldSingle: dic.Add("type", "gold_single"); break;
            case GachaType.GachaGoldTen: dic.Add("type", "gold_ten"); break;
        }
        if (dic.Count > 0)
        {
            LogEvent("gacha", dic);
        }
    }

    /// <summary>
    /// 战斗中，消耗统计
    /// </summary>
    /// <param name="type">消耗种类</param>
    public static void LogEvent_BattleConsume(BattleConsumeType type)
    {
        // Each consumable adds its own key with a count of 1. None adds nothing, and no event is
        // sent.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        switch (type)
        {
            case BattleConsumeType.HpPoint: dic.Add("hp_point", 1); break;
            case BattleConsumeType.MpPoint: dic.Add("mp_point", 1); break;
            case BattleConsumeType.ArrowSkill: dic.Add("arrow_skill", 1); break;
            case BattleConsumeType.CureSkill: dic.Add("cure_skill", 1); break;
        }
        if (dic.Count > 0)
        {
            LogEvent("battle_consume", dic);
        }
    }

    /// <summary>
    /// 赠送好友指挥点次数
    /// </summary>
    public static void LogEvent_SendFriendCp()
    {
        // Sends one count each time command points are sent to a friend.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("count", 1);
        LogEvent("send_friend_cp", dic);
    }

    /// <summary>
    /// 战斗场景退出来时的状态
    /// </summary>
    public static void LogEvent_StateWhenExit()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();


        // PvE, NvN and raid are checked in that order, and only the first one that matches is
        // recorded.
        if (SlgManager.IsInPvEMode())
        {
            dic.Add("pve", 1);
        }
        else if (SlgManager.IsInNVNMode())
        {
            dic.Add("nvn", 1);
        }
        else if (SlgManager.IsInNewRaid)
        {
            dic.Add("raid", 1);
        }
        else
        {
            // Outside those three modes, several screens or battle flags can be active together,
            // and each one adds its own key. The flag stays true only when none of them matched.
            bool flag = true;
            // The Active checks rely on Unity's object-to-bool conversion, so a destroyed screen
            // counts as absent. A screen that exists but is hidden counts only if its matching
            // battle flag is set.
            if ((UIAncientTower.Active && UIAncientTower.Active.gameObject.activeInHierarchy) || SlgManager.isAncientTowerBattle)
            {
                dic.Add("ancient_tower", 1);
                flag = false;
            }
            if ((UIExtraEnemy.Active && UIExtraEnemy.Active.gameObject.activeInHierarchy) || SlgManager.isExtraBattle)
            {
                dic.Add("extra_enemy", 1);
                flag = false;
            }
            if ((UIBossRush.Active && UIBossRush.Active.gameObject.activeInHierarchy) || SlgManager.isBossRushBattle)
            {
                dic.Add("boss_rush", 1);
                flag = false;
            }
            if (UIChestGacha.Active && UIChestGacha.Active.gameObject.activeInHierarchy)
            {
                dic.Add("gacha", 1);
                flag = false;
            }
            if (UIHeroGeneral.Active && UIHeroGeneral.Active.gameObject.activeInHierarchy)
            {
                dic.Add("hero", 1);
                flag = false;
            }
            if (UIUnitGeneral.Active && UIUnitGeneral.Active.gameObject.activeInHierarchy)
            {
                dic.Add("army", 1);
                flag = false;
            }
            if (UITroopControl.Active && UITroopControl.Active.gameObject.activeInHierarchy)
            {
                dic.Add("recruit", 1);
                flag = false;
            }
            // The territory key is added only in self mode and only when no screen or battle above
            // matched.
            if (SlgManager.IsInSelfMode() && flag)          //场景切换，时出网络问题才会执行该项
            {
                dic.Add("territory", 1);
            }
        }

        // If no mode or screen matched, the dictionary stays empty and no state_when_exit event is
        // sent.
        if (dic.Count > 0)
        {
            LogEvent("state_when_exit", dic);
        }
    }



    /// <summary>
    /// 当前玩家主城等级
    /// </summary>
    /// <param name="level"></param>
    public static void LogEvent_MainCityLevelDistribution(int level)
    {
        // The level is built into the key, so level 7 sends "main_city_7": 1, giving one counter
        // per level.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("main_city_" + level, 1);
        LogEvent("main_city_level_distribution",dic);
    }

    /// <summary>
    /// 最高英雄等级
    /// </summary>
    /// <param name="highestHeroUpDic"></param>
    public static void LogEvent_HeroHighestLevelDistribution(Dictionary<int, int> highestHeroUpDic)
    {
        // Null or empty input sends nothing. Otherwise each hero id becomes a "hero_<id>" key
        // holding that hero's highest level.
        if (highestHeroUpDic != null && highestHeroUpDic.Count>0)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            
            foreach (KeyValuePair<int,int> item in highestHeroUpDic)
            {
                dic.Add("hero_" + item.Key, item.Value);
            }

            LogEvent("hero_highest_level_distribution", dic);
        }
    }
}
