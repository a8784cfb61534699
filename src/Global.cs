/*
 * Gathers the game's shared static settings and helpers in one class: string keys for tags,
 * animations and scenes, Unity layer numbers, item ids, gameplay limits, and many enums whose
 * integer values serve as table ids or protocol codes. Remote addresses are resolved in two steps.
 * GetWWWEntryUrl builds the entry-config request, ProcessEntryText stores the resource and update
 * bases, and the server-list, announcement and server-data builders then prefix WWWResAdress.
 * GetString turns a language row into display text for CurrLanguage and expands placeholder tokens
 * through GetMidStr. SetLoginTime anchors a server clock that the time helpers extend with Unity's
 * elapsed real time.
 */
using UnityEngine;
using System.Globalization;
using VelbeRio.Table;
using LitJson;
using System.Collections.Generic;

public class Global
{
    public static TroopInfo troopInfo;

    //支付平台相关参数
    //台湾
    //extData(4,platform,appID);payType(4,gp ios)
    public static string Iap_Ios_Appstore_Platform = "Ios_Appstore";
    //韩服
	//extData(4,payType,gameServerID,accountID);payType(4,默认 mobile)
    public static string Iap_Android_CheckOut_Platform = "Android_CheckOut";
    public static string Iap_Android_TStore_Platform = "Android_TStore";
    public static string Iap_Android_Naver_Platform = "Android_NStore";
    public static string Iap_Android_UPlus_Platform = "Android_UPlus";
    public static string Iap_Android_Olleh_Platform = "Android_Olleh";
    //国服
    public static string Iap_Android_Lj_Platform = "Android_LengJing"; //乐金
    public static string Iap_Android_Baidu_Platform = "Android_Baidu"; //百度
    public static string Iap_Android_XiaoMi_Platform = "Android_XiaoMi";//小米
    public static string Iap_Android_Wdj_Platform = "Android_Wdj";//豌豆荚
    public static string Iap_Android_UC_Platform = "Android_UC";//UC
    public static string Iap_Android_Tencent_Platform = "Android_Tencent";//腾讯
    public static string Iap_Android_Lenovo_Platform = "Android_Lenovo";//联想
    //测试
    public static string Iap_Test_Platform = "Other_Test";

    //<======游戏通用配置参数(需要和server配置对应) 
    //物品表中对应物品ID
    public static int HpPointItemId = 62000;
    public static int MpPointItemId = 62100;
    public static int LimitStoneItemId = 62300;
    public static int SmallExpItemId = 62200;
    public static int MediumExpItemId = 62201;
    public static int largeExpItemId = 62202;

    public static int UnCheatCode = 8888888;
    public static float UnCheatCodeFloat= 999;
    public static int CHEAT_CODE_NONE = 0;
    public static int CHEAT_CODE_LEFT = 11;
    public static int CHEAT_CODE_RIGHT = 22;

    //自身单位队伍
    public static string TAG_MYSELF = "Myself";
    public static string TAG_ENEMY = "Enemy";
    //自身城墙
    public static string TAG_BASE = "MyBase";
    //敌方城墙
    public static string TAG_ENEMY_BASE = "EnemyBase";

    /// <summary>
    /// Values such as 13 and 21 are not powers of two, so these are layer indexes rather than bit
    /// masks; Unity accepts layer indexes from 0 to 31.
    /// </summary>
    public static int LAYER_MYSELF = 8;
    public static int LAYER_ENEMY = 9;
    //地图碰撞
    public static int LAYER_WALL = 10;
    //地面碰撞
    public static int LAYER_GROUND = 11;
    //射击碰撞
    public static int LAYER_FOOT_HOLD = 12;
    //人
    public static int LAYER_PLAYER = 13;
    //UI层
    public static int LAYER_UI = 14;
    //ui边缘层
    public static int LAYER_EDGE = 15;
    //TerrMesh层
    public static int LAYER_TERRMESH = 16;
    //UI前景层
    public static int LAYER_UI_FRONT = 17;
    
    public static int LAYER_MYSELF_SPECIAL = 20;
    public static int LAYER_ENEMY_SPECIAL = 21;
    //拖拽事件层(包含用于处理拖拽事件，不用于实际对象)
    public static int LAYER_DRAG_EVENT = 22;
    //据点的范围层
    public static int LAYER_GUILD_BUILD = 24;

    //<======单位动作名字定义

    public static string ActionDie = "die";
    public static string ActionIdle = "idle";
    public static string ActionIdleUI = "idle_ui";
    public static string ActionLevelupUI = "levelup";
    public static string ActionLordLoseUI = "lose";
    public static string ActionLordBattleHorn = "battle_horn";
    /// <summary>
    /// Three alternative idle clip names, addressed by index 0 to 2.
    /// </summary>
    public static string[] ActionLordIdle = { "idle_random_1", "idle_random_2", "idle_random_3" };
    public static string ActionSlgMove = "move_SLG";
    public static string ActionMove = "move";
    public static string ActionRun = "run";

    public static string ActionMoveBack = "move_back";
    public static string ActionMoveLeft = "move_left";
    public static string ActionMoveRight = "move_right";

    public static string ActionBreath = "breath";
    public static string ActionPrepare1 = "battle_prepare_1";
    public static string ActionPrepare2 = "battle_prepare_2";
    public static string ActionWinStart = "win_start";
    public static string ActionWinLoop = "win_loop";
    public static string ActionLoseStart = "lose_start";
    public static string ActionLoseLoop = "lose_loop";
    public static string ActionLoseShow = "lose_show";

    public static string ActionBornSlg = "born_SLG";
    public static string ActionSelectSlg = "select_SLG";

    public static string ActionOccupySlg = "occupy_SLG";
    public static string ActionExploreSlg = "explore_SLG";
    public static string ActionBattleSlg = "battle_SLG";
    public static string ActionWinSlg = "win_SLG";
    public static string ActionRobSlg = "rob_SLG";
    public static string ActionKnockSlg = "knock_SLG";
    public static string ActionFallSlg = "fall_SLG";
    public static string ActionFallLandSlg = "fall_land_SLG";
    public static string ActionKneeSlg = "hit_SLG";

    public static string ActionCombatShow = "combat_show_SLG";
    public static string ActionCombat = "combat_SLG";
    //运货侠等待动画
    public static string ActionCarrierIdleSlg = "Carrier_NPC_idle";
    //运货侠到达目标点动画
    public static string ActionCarrierArriveSlg = "Carrier_NPC_arrive";
    //运货侠偷袭动画
    public static string ActionCarrierKnockSlg = "Carrier_NPC_knock";
    //运货侠行走动画
    public static string ActionCarrierMoveSlg = "Carrier_NPC_move";
    //运货侠休息动画1
    public static string ActionCarrierRest1Slg = "Carrier_NPC_rest_1";
    //运货侠休息动画2
    public static string ActionCarrierRest2Slg = "Carrier_NPC_rest_2";

    //<<========================================动画特效名称

    //占领据点建立动画
    public static string AnimFootholdScale = "General_Scale";
    //占领据点移除动画
    public static string AnimFootholdScaleShrink = "General_Scale_Shrink";
    //据点空地脉冲效果
    public static string AnimFootholdEmpty = "EmptyArea_General_Pulse";
    // ========================单位挂点名称
    public static string NodeHeadName = "Node_head";
    //拉税时boss标
	public static string NodeBossMark = "Node_boss_mark";
    //拉税骷髅数量
    public static string NodeDragonNum = "Node_num";
    //受击挂点
    public static string NodeHit = "Node_hit";


    public static int CommondRestoreValue = 1;
    public static int SkillLockIconID = 1100;//锁的标识
    public static int RelicLimitLevel = 3;
    public static int SkillRankLimit = 3;
    public static int NvnNodeForceValue = 10;
    public static int TempVipLevel = 10;
    public static int MAX_FRIEND_LIST_NUM = 20;
    //自动释放技能2解锁条件
    public static int AUTO_SKILL_2_UNLOCK_LEVEL = 5;
    //兵种升级解锁条件
    public static int UNIT_SKILL_UPGRAD_UNLOCK_LEVEL = 5;

    //古塔重置次数
    public static int ANCIENT_TOWER_BASE_RESET_NUM = 1;

    //古塔战斗场景的索引
    public static int ANCIENT_TOWER_BATTLE_SCENE_BOSS_DRAGON_GREEN = 7;
    public static int ANCIENT_TOWER_BATTLE_SCENE_BOSS_DRAGON_BLUE = 8;
    public static int ANCIENT_TOWER_BATTLE_SCENE_BOSS_DRAGON_BLACK = 9;
    public static int ANCIENT_TOWER_BATTLE_SCENE_BOSS = 5;
    public static int ANCIENT_TOWER_BATTLE_SCENE_NORMAL = 4;

    //普通战斗场景的索引
    public static int RAID_BATTLE_SCENE = 6;
    public static int EXTRA_ENEMY_BATTLE_SCENE = 3;
    public static int INIT_COMMAND_NUM = 2;
    //天梯战斗场景的索引
    public static int LADDER_BATTLE_SCENE = 10;

    //Nvn领地争........拿出来可通过服务器消息返回调整
    public static int NVN_NODE_ATTACK_LOST_ACTIVITY = 1;
    public static int NVN_NODE_ATTACK_WIN_ACTIVITY = 3;

    //<=============================================
    public static int EquipUseTypeOffset = 5;
    public static int EquipmentStrengthenMaxTimesInOneRound=3;
    public static int EquipmentRefineMaxTimes=3;
    public static int EquipmentStrengthenMaxTimes=12;
    //<======子节点名
    public static string NodeRoot = "Root";
    //子弹网格
    public static string BulletMesh = "Mesh";

    // HC与RMB兑换比率
    public static int RmbExRate = 10;

    public static string serverIp = "192.168.1.100";
    public static int serverPort = 9933;


    //切换场景
    public static string StartScene = "VelbeRio2Start";
    public static string LoadingScene = "LoadingScene";
    public static string LoginScene = "GameLogo";
    public static string LotteryScene = "Velberio2Lottery";
    public static string SelectTerritoryScene = "VelbeRio2SelectTerritory";
    public static string MapInfoPath = "Table/public/mapInfo/";
    public static string RestartScene = "VelbeRio2Restart";
    //NVN默认地图配置
    public static int DEFAULT_NVN_MAP_ATLARS_ID = 20;
    public static int DEFAULT_RAID_MAP_ATLARS_ID = 654321;

    public static string CMD_Zone_MatchRoom = "matchRoom";

    //远程访问路径
    public static string WWWEntryAdress = "http://203.0.113.10/Entry/";
    public static string WWWServerUUIDAdress = "http://203.0.113.10/Entry/Script/UUID.php";
    public static string AreaConfigDir = "areaTest1/AreaConfig.txt";
    public static string WWWResAdress = string.Empty;      //服务器地址,取自Config文件中地址，根据配置采用正式或测试平台
    public static string WWWUpdateAdress = string.Empty;      //更新地址,取自Config文件中地址

    /// <summary>
    /// Appended by GetServerDataUrl after the server-data folder, so the result ends in a slash and
    /// can take a file name directly.
    /// </summary>
    public static string PlatformAdress = "ANDROID/";  //对应服务器文件夹的平台区分
    //<=============获取Entry配置下数据的地址
    public static string GetWWWEntryUrl()
    {
        // Picks the area folder from the channel label and falls back to the test area when the
        // label is null or empty. The choice is written back into the shared AreaConfigDir field,
        // so its initial value only lasts until the first call.
        string channelLabel = SdkLjManager.GetChannelLabel();
        if (!string.IsNullOrEmpty(channelLabel))
        {
            AreaConfigDir = "Area_" + channelLabel + "/AreaConfig.txt";
        }
        else 
        {
            AreaConfigDir = "Area_lj_test/AreaConfig.txt";
        }

        // Random.Range with int arguments excludes the upper bound, so the t value is from 0 to
        // 1234567889. Consecutive requests therefore normally differ in URL and do not match a
        // cached copy of an earlier response.
        return WWWEntryAdress + AreaConfigDir + "?t=" + UnityEngine.Random.Range(0, 1234567890);
    }

    /// <summary>
    /// Reads the entry JSON and fills WWWResAdress and WWWUpdateAdress. It must run before
    /// GetServerListUrl, GetAnnouncementTextUrl and GetServerDataUrl, which otherwise prefix an
    /// empty string. It returns true whenever it completes.
    /// </summary>
    public static bool ProcessEntryText(string entryContent)
    {
        JsonData entryInfo = JsonMapper.ToObject(entryContent);
        string testVersion = (string)entryInfo["TestVersion"];  //取出除url之外的内容
        string testUrl = (string)entryInfo["TestUrl"];
        string normalUrl = (string)entryInfo["NormalUrl"];
        string updateUrl = (string)entryInfo["UpdateUrl"];

        // Only an exact string match with TestVersion routes this build to the test resource base.
        // Any other local version, including a different spelling such as "1.0" against "1.0.0",
        // uses the normal base.
        string localVersion = GlobalFunction.GetVersionNumber();

        if (localVersion == testVersion)
        {
            WWWResAdress = testUrl;
        }
        else
        {
            WWWResAdress = normalUrl;
        }

        //更新地址
        WWWUpdateAdress = updateUrl;


        return true;
    }

    //目前放在正式资源中，这样才能得到所有地址
    public static string AnnouncementTextAddress = "announcement/";
    /// <summary>
    /// Appended after the area name, so an area "tw" yields base +
    /// "announcement/tw/announcement.txt" before the random query.
    /// </summary>
    public static string AnnouncementTextFileName = "/announcement.txt";
    public static string ServerListAddress = "server-list/serverlist.txt";
    public static string ServerDataAddress = "server-data/";
    //<=============获取正式资源文件夹下数据的地址

    //只在取服务器列表的时候取
    public static string GetServerListUrl()
    {
        // Example: with WWWResAdress "R/", this returns "R/server-list/serverlist.txt?t=" followed
        // by a random number.
        return WWWResAdress + ServerListAddress + "?t=" + UnityEngine.Random.Range(0, 1234567890);
    }

    //问候地址
    public static string GetAnnouncementTextUrl(string AnnouncementArea)
    {
        // The area string is inserted unchanged between the announcement folder and the file name,
        // so it must not carry its own slashes.
        return WWWResAdress + AnnouncementTextAddress + AnnouncementArea + AnnouncementTextFileName + "?t=" + UnityEngine.Random.Range(0, 1234567890);
    }

    //服务器数据地址
    public static string GetServerDataUrl()
    {
        // Unlike the other builders, this adds no random query. It returns base + "server-data/" +
        // "ANDROID/" as a folder prefix ending in a slash.
        return WWWResAdress + ServerDataAddress + PlatformAdress;
    }

    //<=============多语言
    //切换语言，语言有变化时返回true
    public static bool ChangeLanguage(int result)
    {
        // Compares by integer, so any int can be passed. A value outside the enum is still cast
        // and stored, and GetString's default branch then shows English. Passing the current
        // language does nothing and returns false; a change is persisted and fonts are refreshed
        // before true is returned.
        if ((int)CurrLanguage != result)
        {
            CurrLanguage = (Language)result;
            PlayerSetting.SaveLanguage((Language)result);
            DataTables.RefreshFontMaterial();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Forces Simplified Chinese and persists it, overriding any current or saved language. It
    /// skips the font refresh that ChangeLanguage performs.
    /// </summary>
    public static void InitLanguage()
    {
        CurrLanguage = Language.SimplifiedChinese;
        PlayerSetting.SaveLanguage(Language.SimplifiedChinese);
    }

    /// <summary>
    /// Looks up the row by id and defers to the row overload, so a null lookup result produces the
    /// "Error Language Id" text after token processing.
    /// </summary>
    public static string GetString(int Id)
    {
        Tab_Languages languageData = TableManager.GetLanguagesByID(Id);
        return GetString(languageData);
    }

    /// <summary>
    /// Builds display text in a fixed order: choose the column for CurrLanguage, undo the table's
    /// quote escaping, replace player tokens, then expand achievement and unit-feature tokens. A
    /// null row produces "Error Language Id", which still passes through every later step.
    /// </summary>
    public static string GetString(Tab_Languages data)
    {
        string text = "Error Language Id";
        if (data != null)
        {
            // English, MaxNum and any value cast from an unlisted int all fall to the default
            // branch and read the English column.
            switch (CurrLanguage)
            {
                case Language.English:
                    text = data.En;
                    break;
                case Language.SimplifiedChinese:
                    text = data.ZhHans;
                    break;
                case Language.ChineseTraditional:
                    text = data.ZhHant;
                    break;
                case Language.Japanese:
                    text = data.Ja;
                    break;
                case Language.Korean:
                    text = data.Ko;
                    break;
                case Language.French:
                    text = data.Fr;
                    break;
                case Language.German:
                    text = data.De;
                    break;
                case Language.Portugal:
                    text = data.Pt;
                    break;
                default:
                    text = data.En;
                    break;
            }
        }

        //去掉表格中转义的引号
        text = text.Replace("\"\"", "\"");
        // Example: a cell read as "He said ""hi""" first becomes "He said "hi"" and then loses its
        // outer quotes, giving He said "hi". A value that only starts or only ends with a quote
        // keeps that quote.
        if (text.StartsWith("\"") && text.EndsWith("\""))
        {
            text = text.Substring(1, text.Length - 2);
        }

        //替换玩家信息
        if (LobbyNetworkManager.playerInfo != null)
        {
            // These tokens are replaced only once player info exists; before that, &PlayerName&,
            // &PlayerLv& and &PlayerHeroLv& stay in the text literally.
            text = text.Replace("&PlayerName&", LobbyNetworkManager.playerInfo.GetNickName());
            text = text.Replace("&PlayerLv&", LobbyNetworkManager.playerInfo.GetLordLevel().ToString());
            text = text.Replace("&PlayerHeroLv&", LobbyNetworkManager.playerHero.GetHighestHeroLevel().ToString());
        }

        // Achievement tokens are expanded before unit features. Unit feature text is itself
        // fetched through GetString, so tokens inside it are expanded recursively before
        // insertion.
        ReplaceAchievement(ref text);
        ReplaceUnitFeature(ref text);
        return text;
    }

    /// <summary>
    /// Resolves an &amp;Achievement:id&amp; token in the given language entry. achievementId
    /// receives the parsed id, and the result is empty when the entry has no such token.
    /// </summary>
    public static string GetItemAchievementDesc(int id, ref int achievementId)
    {
        return GetSacristyDesc(id, ref achievementId, "Achievement");
    }

    /// <summary>
    /// Resolves a &amp;Mission:id&amp; token and also fills any &amp;MissionDesc:id&amp; token with
    /// the mission's description. missionId receives the parsed id.
    /// </summary>
    public static string GetItemMissionDesc(int id, ref int missionId)
    {
        return GetSacristyDesc(id, ref missionId, "Mission");
    }

    /// <summary>
    /// Extracts the id between "&amp;{type}:" and the next "&amp;", then swaps the token for the
    /// looked-up name. Example: an entry "Win &amp;Mission:40&amp; now", with mission 40 named
    /// Siege, returns "Win Siege now". refId keeps its passed value when no token is found and is
    /// set to 0 when the id is not a number; in both cases the result is empty.
    /// </summary>
    private static string GetSacristyDesc(int languageId, ref int refId, string type)
    {
        string result = string.Empty;
        string text = GetString(languageId);
        string idText = GetMidStr(text, string.Format("&{0}:", type), "&");
        if (!string.IsNullOrEmpty(idText) && int.TryParse(idText, out refId))
        {
            string name = string.Empty;
            string desc = string.Empty;
            // The type is compared case-sensitively. Any other string leaves name empty, so the
            // token is removed rather than filled.
            if (type.Equals("Achievement"))
            {
                Tab_Achievements achievement = TableManager.GetAchievementsByID(refId);
                if (achievement != null)
                {
                    name = GetString(achievement.AchievementName);
                }
            }
            else if (type.Equals("Mission"))
            {
                Tab_TaskList task = TableManager.GetTaskListByID(refId);
                if (task != null)
                {
                    name = GetString(task.Name);
                    desc = GetString(task.Desc);
                    // The description token is replaced only when the mission row exists;
                    // otherwise &MissionDesc:id& remains in the result.
                    text = text.Replace(string.Format("&MissionDesc:{0}&", idText), desc);
                }
            }
            // When the achievement or mission row is missing, name stays empty and the token is
            // deleted from the text.
            result = text.Replace(string.Format("&{0}:{1}&", type, idText), name);
        }
        return result;
    }

    /// <summary>
    /// Returns true unconditionally in the code as shown.
    /// </summary>
    public static bool IsNeedCloseBindAccount()
    {
        return true;
    }

    //替换成就进度
    public static void ReplaceAchievement(ref string temp)
    {
        // Without dynamic achievement data nothing is replaced, and every progress token stays in
        // the text.
        if (PlayerAchievement.Inst.dyndata == null)
        {
            return;
        }

        //当前进度
        while (true)
        {
            // Each pass takes the first &CurAchieve:id& token and replaces every copy of it, so
            // the loop ends once GetMidStr finds no non-empty id. An unparsable id becomes "format
            // error" and is not found again. An empty id, as in &CurAchieve:&, returns empty and
            // ends the loop, leaving any later tokens as they are.
            string idText = GetMidStr(temp, "&CurAchieve:", "&");
            if (string.IsNullOrEmpty(idText))
            {
                break;
            }

            int achievementId = 0;
            if (int.TryParse(idText, out achievementId))
            {
                int curCount = 0;
                // A finished achievement shows its maximum count instead of stored progress, so
                // the text reads as complete.
                if (PlayerAchievement.Inst.IsFinishedAchievement(achievementId))
                {
                    curCount = GlobalFunction.GetAchievementMaxCount(achievementId);
                }
                else
                {
                    // A missing key leaves curCount at 0, because TryGetValue assigns the default
                    // value on failure.
                    PlayerAchievement.Inst.dyndata.TryGetValue(achievementId, out curCount);
                }
                temp = temp.Replace("&CurAchieve:" + idText + "&", curCount.ToString());
            }
            else
            {
                temp = temp.Replace("&CurAchieve:" + idText + "&", "format error");
            }
        }

        //剩余进度
        while (true)
        {
            string idText = GetMidStr(temp, "&LeftAchieve:", "&");
            if (string.IsNullOrEmpty(idText))
            {
                break;
            }

            int achievementId = 0;
            if (int.TryParse(idText, out achievementId))
            {
                int curCount = 0;
                PlayerAchievement.Inst.dyndata.TryGetValue(achievementId, out curCount);
                int maxCount = GlobalFunction.GetAchievementMaxCount(achievementId);
                // Example: maximum 10 and stored 3 gives 7. Finished achievements are not
                // special-cased here, so the result depends only on stored progress and the
                // maximum.
                temp = temp.Replace("&LeftAchieve:" + idText + "&", (maxCount - curCount).ToString());
            }
            else
            {
                temp = temp.Replace("&LeftAchieve:" + idText + "&", "format error");
            }
        }
    }

    //替换兵种特性描述
    public static void ReplaceUnitFeature(ref string temp)
    {
        // Uses the same first-token, replace-all loop as the achievement expansion, for
        // &UnitAttributeDesc:id&. An unparsable id becomes "format error" so the loop can advance.
        while (true)
        {
            string idText = GetMidStr(temp, "&UnitAttributeDesc:", "&");
            if (string.IsNullOrEmpty(idText))
            {
                break;
            }

            int unitId = 0;
            if (int.TryParse(idText, out unitId))
            {
                Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(unitId);
                temp = temp.Replace("&UnitAttributeDesc:" + idText + "&", GetString(unitAttribute.UnitFeature));
            }
            else
            {
                temp = temp.Replace("&UnitAttributeDesc:" + idText + "&", "format error");
            }
        }
    }

    //取start与end之间的字符串
    public static string GetMidStr(string str, string start, string end)
    {
        // Finds the first start marker, then the first end marker after it. Example:
        // "a&CurAchieve:5&b" with start "&CurAchieve:" gives startIndex 13 after skipping the
        // marker, the end at 14, and the result "5". A missing marker, or an end marker right
        // after the start, returns empty, which the expansion loops treat as done.
        int startIndex = str.IndexOf(start, 0);
        if (startIndex != -1)
        {
            startIndex += start.Length;
            int endIndex = str.IndexOf(end, startIndex);
            if (endIndex > startIndex)
            {
                return str.Substring(startIndex, endIndex - startIndex);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns an empty string in the code as shown.
    /// </summary>
    public static string GetVipTest()
    {
        return string.Empty;
    }

    //取据点建筑的模型路径
    public static string GetBuildResPath(NwFoothold fh, out int param)
    {
        string resPath = string.Empty;
        // param is set before any lookup, so a null fh, a missing row or a logged failure all
        // leave it at 0. Only a found resource row sets it.
        param = 0;
        if (fh != null)
        {
            // Self and raid modes read the building-base table; every other mode reads the
            // location table. Both are keyed by m_currentBuildId, and the row's model id is then
            // resolved through the shared resource table.
            if (SlgManager.IsInSelfMode() || SlgManager.IsInRaidMode())
            {
                Tab_BuildingBase buildData = DataTables.GetSlgBuildBaseData(fh.m_currentBuildId);
                if (buildData != null)
                {
                    Tab_SLGResouces res = TableManager.GetSLGResoucesByID(buildData.Model);
                    if (res == null)
                    {
                        // A row whose model has no resource entry is logged with both ids and
                        // returns empty, with param still 0.
                        Debug.LogError(string.Format("Model resPath is null : curBuildID = {0},modelID = {1},", fh.m_currentBuildId, buildData.Model));
                        return string.Empty;
                    }
                    resPath = res.Path;
                    param = res.Param;
                }
            }
            else
            {
                Tab_Location locationData = TableManager.GetLocationByID(fh.m_currentBuildId);
                if (locationData != null)
                {
                    Tab_SLGResouces res = TableManager.GetSLGResoucesByID(locationData.Model);
                    if (res == null)
                    {
                        Debug.LogError(string.Format("Model resPath is null : curBuildID = {0},modelID = {1},", fh.m_currentBuildId, locationData.Model));
                        return string.Empty;
                    }
                    resPath = res.Path;
                    param = res.Param;
                }
            }
        }
        return resPath;
    }
    //==========================Iap

    //----------平台参数常量
    //首充
    public static string IapSwitchUrl = "http://203.0.113.20/store_area/IAP/switch.txt";

    public static string GooglePlayPostUrl = "http://203.0.113.20/store_area/IAP/GooglePlay/GooglePlay.php";
    public static string AppStorePostUrl = "http://203.0.113.30/store_area_IOS/IAP/AppStore/AppStore.php";

    public static string FacebookPageUrl = "http://fanpage.example";
    //<=========Iap回掉
    public static string Sdk360IapCallBack = "http://203.0.113.10/Entry/Script/360/360.php";

    //<============SDK账号信息校验
    public static string SdkBaiduGetUserIdUrl = "http://203.0.113.10/Entry/Script/Baidu/BaiduGetUserId.php";
    public static string SdkUcGetUserIdUrl = "http://203.0.113.10/Entry/Script/Uc/UcGetUserId.php";
    public static string SdkLenovoGetUserIdUrl = "http://203.0.113.10/Entry/Script/Lenovo/LenovoGetUserId.php";
    //乐金
    public static string SdkLjCheckLoginUrl = "http://203.0.113.10/Entry/Script/Lj/LjCheckLogin.php";
    public static string SdkLjPayCallbackUrl = "http://203.0.113.10/Entry/Script/Lj/LjPayCallback.php";

    //默认账户登陆时需要填充 客户端ID字段
    public static int Login_Default_Id_Length = 33;
    public static string Login_Default_Id_CHAR = "#";

    // Invalid Id
    public static int INVAID_ID = -999;
    /// <summary>
    /// Ordinals double as indexes into LanguageIconId and LanguageNameString, which each hold eight
    /// entries in this order, and ChangeLanguage receives them as ints. MaxNum (8) counts the
    /// languages and is not a selectable value.
    /// </summary>
    public enum Language
    {
        English = 0,
        SimplifiedChinese,
        ChineseTraditional,
        Japanese,
        Korean,
        French,
        German,
        Portugal,
        MaxNum
    };

    /// <summary>
    /// GetGameConfig, GetGameConfigInt, GetGameConfigIntList and HasUnlockedMine cast these values
    /// to int as GameConfig row ids. Entries up to HcPriceUsd_S1_Default therefore take consecutive
    /// numbers from None = 0, and inserting one shifts every later id. LadderConfig is pinned to
    /// 102, giving LadderBattleSkillCD 103 and LadderBuyCountHC 104.
    /// </summary>
    public enum GameConfigType
    {
        None = 0,
        ArmyDismiss_Soldier_Ratio,
        ArmyDismiss_Coin_Ratio,
        ArmyDismiss_Soul_Ratio,
        Raid_Soul_Time,
        Raid_Soul_Num,
        SAME_VIP_OFF,
        Gacha_Reset_Id,
        Gacha_Setting_Id,
        Gacha_Reset_Cost,
        Gacha_Chest_Cost,
        Gacha_Second_Chest_Cost,
        Gacha_Third_Chest_Cost,
        Gacha_Chest_Cost_Factor,
        Hero_Slot_Cost,
        Battle_Retry_Factor,
        PlayerArmy,
        NormalNpc,
        EliteNpc,
        BossNpc,
        NormalBattleTime,
        BossBattleTime,
        DummyRadio,
        GuildActivity,
        GuildLoginActivityAddTime,
        GuildActivityMinuts,
        GuildTimeConfig,
        GuildCondition,
        GuildFormidableEnemy,
        FirstCharge,
        HcPriceUsd,
        GuildScore,
        Num32,
        Num33,
        ExtraEnemyNum,
        ExtraEnemyText,
        MaxSkillLevel,
        OffLinePunish,
        ExtraEnemyGiftName,
        ExtraEnemyGiftDes,
        ExtraEnemyGiftID,
        RaidDropItemProability,
        RaidResProductFix,
        RaidResStorageFix,
        RaidArmyLostPercentage,
        RaidThiefMoveTime,
        RaidEnemyReoganizeTime,
        RaidBattleTime,
        RaidMarch,
        NVNShadow,
        RaidEnemyBattleCount,
        ServerChatCoolDown,
        NVNCreditsMax,
        EquipStrengthFix,
        CityLevelForMineUnlock,
        MineUnlockFootholdId,
        EquipPackageSize,
        EquipDropClassFix,
        EquipDropJobFix,
        InitialMineBuildingId,
        AncientTowerConfig,
        SendMaxCommandPoint,
        BattleAwardRate,
        BattleAwardLowFixRate,
        BattleAwardHightFixRate,
        BattlePointWeight,
        FirstCharge_GAT_MyCard,
        HcPriceUsd_GAT_MyCard,
        FirstCharge_GAT_Google_IOS,
        HcPriceUsd_GAT_Google_IOS,
        HeroExp,
        BattleTime,
        RaidTime,
        EquipRefinePriceGlod,
        EquipRefinePriceMetal,
        FacebookShareAward,
        HeroAttrLimit,
        HeroExpItem,
        MonthCard,
        RaidBillboardClearDay,
        VIP_Order_Buy,
        VIP_Order_MaxNum,
        VIP_GoldMine_FhId,
        Vip_GoldMine_Info,
        HeroLimitLv,
        GachaTenBuyRate,
        AncientTowerVipReset,
        AncientTowerVipHeroRelive,
        NormalPlayerDailyBuyCmMaxNum,
        VipCollect,
        UnlockAchievement,
        RaidShieldTime,
        BossRushLoseReturnCommand,
        CityUpgradTipLv,
        ExtraEnemyBattleCD,
        EquipRecastAddLimitLv,
        EquipRecastNeedTime,
        LadderNpcHeroLv,
        LadderNpcHeroUnitID,
        PowerFixForShow,
        HcPriceUsd_S1_Default,
        FirstCharge_S1_Default,

        //天梯
        LadderConfig=102,
        LadderBattleSkillCD,
        LadderBuyCountHC,
    };

    public static int Gacha_Lottery_Ticket_Item_Id = 62400;

    public static int SLG_Mission_Data_Param_Size = 5;
    public static byte INVALID_FOOTHOLD_ID = 127;
    public static Vector3 InvalidPosition = new Vector3(-1, -1, -1);
    //无效技能ID定义
    public static int INVALID_SKILL_ID = 0;
    public static int MinFlashEffectId = 1000;
    public static int MaxFlashEffectId = 1999;

    //英雄
    //最高等级
    public static int MaxHeroLevel = 100;
    public static int MaxExp = 1000000;
    public static int MaxHeroHp = 3000;
    public static int MaxHeroPower = 3000;

    //新兵
    //兵里最大体力
    public static int ArmyDefaultMaxSp = 100;

    //re-使用功勋或生命进行补兵恢复的时间
    public static int SkillPointRecoverTime = 60;
    public static int MaxSkillPoint = 10;
    //最大招聘英雄数目(未解锁前最大招募数目)
    public static int MaxHeroCount = 5;
    //未解锁前最大兵种数
    public static int MaxForceNum = 5;
    //地图上最大据点数目
    public static int MaxAtlarsMapNum = 10;

    public static bool UiNeedScale = true;
	public static bool UiNeedScaleRoot = false;

    //命令点恢复时间
    public static float CommandRestoreInteval = 600;

    //挂机
    public static int LimitCommondPointInPvENum = 10;
    //生命恢复（匠师恢复）时间
    public static float CraftsmanPowerRestoreInterval = 60;

    //PVE挖宝消耗命令
    public static int PVE_EXPLORE_COMMOND = 1;
    //NVN探索消耗命令
    public static int NVN_EXPLORE_COMMOND = 1;
    public static int EXTRA_ENEMY_BATTLE_COMMOND = 0;

    //战斗中边上US允许携带的最大数目
    public static int MAX_ARMY_USE_NUM = 3;

    // Seconds in a minute, an hour and a day.
    public const int ONE_MINUTE_SECOND = 60;
    public const int ONE_HOUR_SECOND = 3600;
    public const int ONE_DAY_SECOND = 86400;

    //屏幕外路径点坐标
    public static Vector3 ArmyFarPosition = new Vector3(1000, 1000, 0);

    //NVN结束时贡献榜显示和请求的数目
    public static int NVN_END_CONTRIBUTE_PALM_SHOW_SIZE = 3;
    public static int NVN_END_CONTRIBUTE_PALM_QUERY_SIZE = 10;

    //当前语言
    public static Language CurrLanguage = Language.SimplifiedChinese;
    //各语言的图标和名称
    public static int[] LanguageIconId = { 3301, 3300, 3302, 3303, 3304, 3305, 3306, 3307 };
    /// <summary>
    /// Same order as Language, index 0 English through 7 Portuguese. A new language needs an entry
    /// in both this array and LanguageIconId at its ordinal.
    /// </summary>
    public static string[] LanguageNameString = { "English", "简体中文", "繁體中文", "日本語", "한국의", "Français", "Deutsch", "Português" };


    //登陆认证服务器时间
    private static long ServerLoginTime=0;
    //与登陆服务器认证时的客户端时间
    private static long ClientLoginTime=0;
    //登陆认证服务器时间
    public static void SetLoginTime(long serverTime)
    {
        // Stores the server clock together with the matching client time, so later calls can
        // extend the server value by elapsed local time. realtimeSinceStartup is truncated to
        // whole seconds here; for example, 12.9 s stores 12. Until this runs, both anchors are 0.
        ServerLoginTime = serverTime;
        ClientLoginTime = (int)Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 获得服务器时间与当前的时间的差值
    /// </summary>
    /// <param name="checkServerTime"></param>
    /// <returns></returns>
    public static long GetServerTimeInterval(long checkServerTime)
    {
         
        // Computes the current server time minus checkServerTime as (ServerLoginTime - check) +
        // seconds since login. Example: login at server 1000 and client 50 s, now 80 s, check 990
        // gives 10 + 30 = 40.
        long serverTimeInterval = ServerLoginTime - checkServerTime;
        //得到当前游戏运行的时间,以及与自己登陆服务器的时候的客户端的时间
        long clientTimeInterval = (int)(Time.realtimeSinceStartup - ClientLoginTime);
        serverTimeInterval = serverTimeInterval + clientTimeInterval;
        return serverTimeInterval;
    }    

    /// <summary>
    /// Seconds elapsed since a client time previously read from realtimeSinceStartup, truncated
    /// toward zero. For example, a check of 20 at 25.7 s gives 5.
    /// </summary>
    public static long GetClientTimeInterval(long checkClientTime)
    {

        long serverTimeInterval = (long)(Time.realtimeSinceStartup - checkClientTime);
        return serverTimeInterval;
    }

    /// <summary>
    /// Estimated current server time. With login at server 1000 and client 50 s, and now 80.6 s,
    /// (long)80.6 = 80 gives 1000 + 80 - 50 = 1030. Before SetLoginTime both anchors are 0, so it
    /// returns whole seconds since startup.
    /// </summary>
    public static long GetCurServerTime()
    {
        long serverTime = ServerLoginTime + (long)Time.realtimeSinceStartup - ClientLoginTime;
        return serverTime;
    }

    /// <summary>
    /// Reads the parameter at index and parses it with the invariant culture, so "1.5" gives 1.5
    /// whatever the device locale. A missing row gives 0, which callers cannot tell apart from a
    /// stored 0.
    /// </summary>
    public static float GetGameConfig(GameConfigType type, int index = 0)
    {
        Tab_GameConfig config = TableManager.GetGameConfigByID((int)type);
        if (config != null)
        {
            return float.Parse(config.GetParambyIndex(index), CultureInfo.InvariantCulture);
        }
        return 0;
    }

    /// <summary>
    /// Splits one parameter on '|' and drops empty pieces; for example, "3|5||7" gives [3, 5, 7]. A
    /// missing row gives an empty list, never null.
    /// </summary>
    public static List<int> GetGameConfigIntList(GameConfigType type, int index = 0)
    {
        Tab_GameConfig config = TableManager.GetGameConfigByID((int)type);
        List<int> intList = new List<int>();
        if (config != null)
        {
            string parameterString = config.GetParambyIndex(index);
            string[] idList = parameterString.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string value in idList)
            {
                intList.Add(int.Parse(value));
            }
        }
        return intList;
    }

    /// <summary>
    /// Integer counterpart of GetGameConfig; a missing row yields 0. int.Parse rejects decimal text
    /// such as "1.5", so this suits whole-number parameters only.
    /// </summary>
    public static int GetGameConfigInt(GameConfigType type, int index = 0)
    {
        Tab_GameConfig config = TableManager.GetGameConfigByID((int)type);
        if (config != null)
        {
            return int.Parse(config.GetParambyIndex(index));
        }
        return 0;
    }

    /// <summary>
    /// Treats the two config rows as parallel lists: the index of cityLevel in
    /// CityLevelForMineUnlock selects the same index in MineUnlockFootholdId. Example: levels 5 and
    /// 10 with ids 31 and 32 map city level 10 to 32. It returns 0 when the level is not listed or
    /// the second row is missing.
    /// </summary>
    public static int HasUnlockedMine(int cityLevel)
    {
        Tab_GameConfig config = TableManager.GetGameConfigByID((int)GameConfigType.CityLevelForMineUnlock);
        if (config != null)
        {
            for (int i = 0; i < config.GetParamCount(); ++i)
            {
                int lv = int.Parse(config.GetParambyIndex(i));
                // Only an exact match counts, so a level between listed values returns 0. The
                // first matching index wins.
                if (cityLevel == lv)
                {
                    Tab_GameConfig config1 = TableManager.GetGameConfigByID((int)GameConfigType.MineUnlockFootholdId);
                    if (config1 != null)
                    {
                        return int.Parse(config1.GetParambyIndex(i));
                    }

                }
            }
        }
        return 0;
    }

    public enum ChestGachaBuyType
    {
        Free = 0,
        Single,
        Ten
    }
    public enum ChestGachaCostType
    {
        Free = 0,
        FloatGold,
        SpecialItem,
        HC,

    }
    public enum ChestGachaLotteryType
    {
        None = 0,
        Res = 1,
        Item = 2,
        Drop = 3,
    }
    public enum ChestGachaType
    {
        None = 0,
        Bronze = 1,
        Silver = 2,
        Gold = 3,
    }

    public enum BF_Trigger
    {
        SpecifyId = 0,
        CoolingTime = 1,
        ArmyEntry = 2,
        ArmyLeave = 3,
        OwnerChange = 4,
        AttackEnd = 5,
        SlgInit = 6,
        OperateChange = 7,
        BuildChangeFunctionEffect = 8,
    }

    public enum BF_Condition
    {
        NONE = 0,
        DefaultOccupy = 1, //建造时直接占领
        EnemyOccupy = 2, //被放置在敌方的建筑物上
        ArmyInFoothold = 3,
        FriendArmyInFoothold = 4,
        EnemyArmyInFoothold = 5,
        Achievement = 6, //是否达成指定成就
        NodeOwnerNpcForceId = 7, //需要指定被放置内容的NPCID
        PlayerLordLevel = 8, //要求玩家的LordLevel目前的等级Level
        NodeBuildIdCheckYes = 9, //指定一个据点,判断其建筑类型等于相应值
        NodeBuildIdCheckNo = 10, //指定一个据点,判断其建筑类型不等于相应值
        CheckAllMapBuildIdYes = 11, //全地图根据不同建筑类型的数量进行判断
        CheckAllMapBuildIdNo = 12,
        CheckLinkBuildIdYes = 13, //在连接的据点中搜索同种类的建筑的数量
        CheckLinkBuildIdNo = 14,
        CheckArmyPower = 15, //需要驻守的兵的最大战力是多少
        PlayerHeroHighest = 16, //要求玩家的HeroLevel目前的等级Level
    }

    //statusCode >= 0 开始自动移动到战斗地点,否则通过消息显示出相应的内容
    public enum LadderBattleStartResult
    {
        Undefine = 0,
        Ok, 
        //位次发生变化，重新请求数据
        RankChange, 
        //攻击锁定，不能攻击，提示给玩但显示内容
        AttackLock, 
        //今日剩余次数为0
        AttackCount, 
        //等待冷却时间
        AttackCD, 
    }

    //Note：int的值要和mission表中的对应的关系一致
    public enum MissionSkillMode
    {
        Any = 0,
        HeroSkill,
        ArmySkill,
    }

    public enum LadderConfigType
    {
        AttackCount=0,
        AttackCD,
        AttackCDHC,
        RewardHour,
        WinSoulNum,
        LoseSoulNum,
    }
    //非补兵情况下的信息提示的种类
    public enum NormalInfoType
    {
        GAIN_RES = 0,
        RESUME_ARMY,
        LOSE_ARMY,
        NVN_NODE_WIN,
        NVN_NODE_LOSE,
        RESUME_ARMY_AUTO,
    };

    public enum RaidStartCode
    {
        Undefine = 0,
        OK,
        Locked,
        OverTime,
        ErrorTarget,
        CommandPoint,
        NoTarget,
    };

    //指令队列 SlotType
    public enum CommandSlotType
    {
        None = 0,
        //已经升级过 建筑不可以被升级
        TroopLevelUp,
        BuildLevelUp,
        Equipment,
        Treasure,
        EquipRefine,
    };

    public enum LoginErrorCode
    {
        GENERIC_Error_UnKown = 0,
        Registe_Error_Email_Or_Password_Format = 1, //注册的时候输入的账号密码的格式不正确
        Registe_Error_Email_Exist = 2,
        Registe_Error_DB = 3, //写入数据库失败
        Login_Error_Email_Not_Exist = 4, //使用输入的账号、密码找不到账号
        Login_Error_Password_Not_Correct = 5, //找不到匹配的账号
        FindPassword_Error_Email_not_Exist = 6, //找回密码的时候根据送来的账号在数据库中找不到指定的账号
        FindPassword_Error_SendTo_Email = 7,//找回密码的时候的账号的格式不正确
        BeAttackedByOtherPlayer = 8,//有人攻击我的
        SecurityCode = 9, //安全码错误
        SafeCodeError = 10,//其他地方登陆的密码代码
        Email_Login_Check_OK = 11, //IOS 快速安全码验证成功
        LoginBanedByGm = 12,
        UnRegisterNaver=13,
        UnRegisterFacebook = 14, //FaceBook账号失效
        XiaoMiSessionError = 15,//小米Session失效或错误

    }

    public enum LoginStatus
    {
        Success,
        Failure,
        Cancel,
    }

    public enum RevengeSearchResult
    {
        Unknown = 0, //解析服务端返回json错误
        OK = 1, //查找到建筑
        NoEnemy, //请求记录中没有仇人记录
        Online, //仇人在线不能查找
        Shield, //仇人在保护罩内不能攻击
        NoGold, //报仇需要的金币不够
        Friend,//是好友
        Attacking, 
    }

    public enum AttackLockType
    {
        UnLock = 0,
        SearchLock,
        AttackLock,
        ShildeLock,
    }

    /*========Login平台验证相关========*/
    public enum LoginPlatformType
    {
        Default = 0, //登陆服务器验证通过，但是数据库还没有账号信息
        Visitor,
        Email, //邮箱
        Facebook,
        Kakao,
        GameCenter,
        Naver, //Naver
        ChinaLj = 7, //乐金
        China360 = 8, //奇虎360
        ChinaBaiDu = 9, //百度
        ChinaTx = 10, //腾讯
        ChinaXiaoMi = 11, //小米
        ChinaWdj = 12, //豌豆荚
        ChinaUc = 13, //UC
        ChinaTencent = 14, //腾讯
        ChinaLenovo = 15, //联想
    }

    public enum Battle_Retry_Factor_Type
    {
        GetResBuff = 0, //货物加成(因子为比率)
        CostHc = 1,//消耗钻石(因子为比率)
    }

    /*========Login模块相关========*/
    public enum LoginType
    {
        /// <summary>
        /// No explicit values, so each entry's number is its position. FacebookUnRegister is 13,
        /// and the first China login entry after it is 14.
        /// </summary>
        DefaultRegister = 0, //无任何的PlatformCode，但是可以正确登陆
        DefaultLogin, //无任何的PlatformCode，但不能根据此来区分新老用户
        EmailLogin,
        EmailFindPassword,
        EmailBind,
        GetSecurityCode,
        EmailLoginCheck,//ios找回密码快速验证安全码
        EmailRegister,
        NaverLogin,
        KakaoLogin,
        GmLogin, //登陆测试服务器
        NaverUnRegister,
        FacebookLogin,
        FacebookUnRegister,

        ChinaLj_Login,
        China360_Login,
        ChinaBaidu_Login,
        ChinaTx_Login,
        ChinaXiaoMi_Login,
        ChinaWdj_Login,
        ChinaUc_Login,
        ChinaTencent_Login,
        ChinaLenovo_Login,
    }
    public enum EmailBindReuslt
    {
        None = 0,
        Success,
        BindByOther,
        AlreadyBind,
    }
    public enum FacebookBindResult
    {
        None = 0,
        Success,
        BindByOther,
        AlreadyBind,
    }
    /*========Login模块相关========*/


    public enum TerrType
    {
        SNOW_1 = 1,
        DESERT_1 =2,
        HILLS_1=3,
        MAX_NUM=4,
    }

    /// <summary>
    /// MaxNum equals 5, the count of Forces_0 through Forces_4.
    /// </summary>
    public enum FthOwnerType
    {
        Forces_0 = 0,
        Forces_1,
        Forces_2,
        Forces_3,
        Forces_4,
        MaxNum,
    }

    //队伍归属
    public enum ArmyType
    {
        None = 0,
        MySelf = 1,
        Enemy = 2,
        Npc = 3,
        TYPE_MY_ALLIED_ARMY = 4,
    }

    //NVN状态
    public enum NvnState
    {
        None = 0,
        Fight = 1,
        Explore = 2,
        Finished = 3,
    }

    //兵种类型
    public enum TROOP_TYPE
    {
        NONE = 0,
        DWARF = 20,
        MAGE = 21,
        SHADOW = 22,
        GUNLANCE = 23,
        KNIGHT = 24,
        CATAPULT = 25,
    }

	public enum HurtUnitState
	{
		None = 0,
        Win = 1,
        Trap, //陷阱踩中
        //2014-12-27 pve
        PveLose,
	}
    //成就完成条件id
	public enum UnlockAchievementType
	{
		Friend = 0,
        NvN = 1,
        Turret = 2,
        CureFountain = 3,
        BattleControl = 4,
        BossRush = 5,
        Ladder = 6,
	}
    public enum MaxSkillLevelParam
    {
		Rank1Level,
		Rank2Level,
		MaxLevel
    }
    public enum MissionCloseMode
    {
        Undefine = 0,
		Achievement, //Achievements Completed
		Special, //"FlowCharge","FirstCharge","FightingForce","HurtModelCameraChange
		LordLevel, //"LordLevel num"
        BuildingNum, //"Building x num"
        UI, //"SB_Backtool/SB_Backstack_Out" "ui_settingPanel_close_btn"
        SkillRank, //Spell x Rank x (x = 1-5; 1就是Rank I) SkillRank SkillId
        Sacristy, //SactistExhibition
        ALlNode, //SLGNode
        Tutorial, //"FinishBattleTutorial
        Friend, //AddFriend
        HeroCount, //"HeroCount num"
        FunTutorial, //strings like "FunTutorial x" x:mission被触发的FunTutorialId肯定不是0！

        //需要加的MissionMode
        BuildingLevel,//"Building x Level y" x:BuildingId y数值
        CityLevel,//"LordLevel" y数值,特化处理，因为帅帐本身的没有像其他建筑这样用条件区分每个等级,特化写一个条件
        NvnWin,//_strCurCountDataParam = nvn 战斗的胜利数
        AchievementScore,//_strCurCountDataParam = 帅帐的成就点数
        SoulBurst,//兵魂爆发计数
        DailyAncientTower,//每日古塔挑战成功
        DailySkillUpgrade,//None,每日可进行技能升级
        DailyEquipStrengthen,//None,每日可进行装备强化
        DailyEquipRefine,//None,每日可进行装备精炼
        DailyGacha,//None,每日可进行宝箱抽取
        DailyBuildingLevelNum,//ItemNum,每日可进行建筑升级
        DailyHeroLevelNum,//ItemNum,每日可进行英雄升级
        DailyArmyLevelNum,//ItemNum,每日可进行兵种升级
        DailyConsumeItem,//ItemNum,每日可消耗x道具y数量
        DailyResources,//ItemNum,每日可获取资源道具x数量y
        DailyGiveCommandPoint,
        DailyMission,
        DailyGift,
        DailyConsumeCommandPoint,
        UnlockHeroCount,
        HeroHighLevel,
        UnlockArmyCount,
        ArmyHighLevel,
        EquipStrengthenLevel,
        DailyBossRush,
        DailyHeroProperty,
        DailyLadder,
    }

    //普通的战斗消耗的命令点配置
    public enum BattleTimeConfig
    {
        PVENormal = 0, //PVE Nomal Player
        PVEBoss, //PVE NVN Boss
        NVNNormal, //NVN Nomal Player Normal
        NVNBoss, //NVN Nomal Player Boss
        //只有普通偷袭模式
        ExtraEnemyNormal,
        ExtraEnemyBoss, //额外模式，boss
        AncientTowerNormal,//古塔挑战普通
        AncientTowerBoss,//BOSS限时挑战点
        Raid,//RAID
        BossRush,//BOSS RUSH
    }

    public enum ExtraEnemyBattleCDType
    {
        CDTime = 0,
        HCCost = 1,
    }

    public enum ExtraEnemyGiftType
    {
        Kill = 0,
        First = 1,
        Second = 2,
        Third = 3,
        Others = 4,
    }

    public enum AncientTowerConfig
    {
        UnlockAchievement = 0,
        BaseResetNum = 1,
        ResetRecoverTime = 2,
    }

    //pvp战斗结果提示的类型（显示文字）
    public enum BattleInfoType
    {
        None = 0,
        Critical = 1, //暴击
        Cure, //治疗
        Cure_Critical, //暴击治疗
        Dodge, //闪避
        Resist, //免疫
        Offset, //抵挡
        DamageDepch, //伤害消减
        InstantDeath, //即死
        Damage_Hero,//英雄受伤
        Critical_Hero,//英雄暴击
    }
    #region 玩家属性
    /// <summary>
    /// MaxNum equals 5, the number of equipment slots listed before it.
    /// </summary>
    public enum HeroEquipList
    {
        Weapon = 0,
        Armor,
        Horn,
        Flag,
        Ornaments,
        MaxNum
    }
    public enum HeroAttribute
    {
        NONE = 0,
        LeaderShip = 1,
        MaxSp = 2,//最大补兵力
        BattleResRate = 3,
        BattleItemRate = 4,
        ExploreResRate = 5,
        ExploreItemRate = 6,
        ArmyDeathRate = 7,
        Battle_Attack = 8,
        Battle_MaxHp = 9,
        Battle_Dodge = 10,
        Battle_DefMelee = 11,
        Battle_DefRange = 12,
        Battle_DefMagic = 13,
        Battle_CritRate = 14,
        Battle_CritDamage = 15,
        Battle_Offset = 16,
        Battle_threshold = 17,
        Battle_thresholdPhyMelee = 18,
        Battle_thresholdPhyRange = 19,
        Battle_thresholdMagic = 20,
        Battle_stunResist = 21,
        Battle_blowResist = 22,
        ArmyFix_AP = 23,
        ArmyFix_STA = 24,
        ArmyFix_Dodge = 25,
        ArmyFix_DefMelee = 26,
        ArmyFix_DefRange = 27,
        ArmyFix_DefMagic = 28,
        ArmyFix_CritRate = 29,
        ArmyFix_CritDamage = 30,
        ArmyFix_Offset = 31,
        ArmyFix_threshold = 32,
        ArmyFix_thresholdPhyMelee = 33,
        ArmyFix_thresholdPhyRange = 34,
        ArmyFix_thresholdMagic = 35,
        ArmyFix_stunResist = 36,
        ArmyFix_blowResist = 37,        
    }
    public enum HeroCompositeAttribute
    {
        Combat = 0,
        Survival,
        ArmyFix_Combat,
        ArmyFix_Survival,
    }
    /// <summary>
    /// Four command slots (0 to 3) come before four passive slots (4 to 7), and MaxNum equals 8.
    /// </summary>
    public enum HeroBookSkillList
    {
        Commond_1 = 0,
        Commond_2,
        Commond_3,
        Commond_4,
        Passive_1,
        Passive_2,
        Passive_3,
        Passive_4,
        MaxNum
    }
    public enum HeroRelation
    {
        NONE = 0,
        GOOD,
        BAD,
    }    
    #endregion
    public enum CmdErrorCode
    {
        SelectTerr_UnkownError = 0,
        SelectTerr_nickName_Error = 1,
        SelectTerr_TerrAlreadyExist = 2,
        SelectTerr_TerrResExist = 3,
        ErrorCmd_SelectTerrainTable,
        ErrorCmd_SelectTerrainDB,
        ErrorCmd_SelectHeroId,
        No_Such_Cmd,
    }

    public enum EquipmentRank
    {
        None = 0,
        White = 1,
        Green = 2,
        Blue = 3,
        Purple = 4,
        Orange = 5,
    }

    /// <summary>
    /// The hundreds group follows the HeroEquipList order: 30xx for the weapon slot, 31xx armour,
    /// 3201 horn, 3301 flag and 3401 ornaments.
    /// </summary>
    public enum EquipmentType
    {
        Sword = 3001,
        WarHammer = 3002,
        Battleax = 3003,
        Coutel = 3004,
        Katar = 3005,
        TrueshotGun = 3006,
        RapidShotGun = 3007,
        Wand = 3008,
        Halberd = 3009,
        HeavyHammer = 3010,

        Armour = 3101,
        Clothes = 3102,
        Robe = 3103,

        Horn = 3201,

        Flag = 3301,

        Ornaments = 3401,
    }

    public enum EquipMainProperty
    {
        None = 0,
        AP = 1,
        STA = 2,
        TAP = 3,
        TSTA = 4,
    }
    /// <summary>
    /// Numbered from 101, so the values do not equal the HeroAttribute entries of the same names;
    /// for example, LeaderShip is 101 here and 1 there. Converting between the two needs an
    /// explicit mapping.
    /// </summary>
    public enum EquipmentExtraProperty
    {
        None = 0,
        LeaderShip = 101,
        MaxSp = 102,

        Battle_Dodge = 103,
        Battle_CritRate = 104,
        Battle_CritDamage = 105,
        Battle_DefMelee = 106,
        Battle_DefRange = 107,
        Battle_DefMagic = 108,
        BattleResRate = 109,
        BattleItemRate = 110,
        ExploreResRate = 111,
        ExploreItemRate = 112,
        ArmyDeathRate = 113,

        ArmyFix_Dodge = 114,
        ArmyFix_Offset = 115,
        ArmyFix_DefMelee = 116,
        ArmyFix_DefRange = 117,
        ArmyFix_DefMagic = 118,
        ArmyFix_CritRate = 119,
        ArmyFix_CritDamage = 120,
    }
    //礼物种类
    public enum GiftType
    {
        Unkonw = 0,
        ResAbs,
        ResFloat,
        Hc,
        NaverCode,
        Item,
        EquipItem,
        CommandPoint,
    }
    public enum GainGiftResult
    {
        Unkonw = 0,
        Ok,
        TimeOver,
        NotFind,
        DataError,
        ProcessFalse,
    }

    public enum GiftAddType
    {
        Normal = 0,
        ExtraEnemy,
    }

    //========================Template
    //目前有2种   1：gift-activity    2：activity
    // 礼物兑换 :    兑换码   国家礼包
    // 圣贤兑换 :    文章代码兑换   论坛代码兑换
    // 好友数量 :    好友数+5
    // HC购买礼包:   Hc礼包
    // HC福利    :   消费送  充值送
    // 在线奖励  :   在线奖励
    // Boss疯狂  :   拉税活动加倍
    // 限时Hc    :   限时HC首充 金条机会
    // 加倍   :   PVE积分  离线领取
    // 加倍   :   PVE额抽奖券
    // 加倍   :   玩英雄积分  帅气
    // 加倍   :   好友数 *2
    // HC双倍    :   HC充值双倍
    public enum ActivityType
    {
        /// <summary>
        /// Values are pinned from 1 to 24, and MaxNum is 25, one past the last pinned entry.
        /// </summary>
        Unkonw = 0,

        //<========>包含在礼物兑换 第一页
        CodeExchange = 1,
        SlogenExchange = 2,

        //<========>包含在好友数量 第二页
        FriendNum = 3,
        //============>此为新版的 好友数量 1,2,3,4组活动类型定义
        //第二页 HCBUY
        HcBuy = 4,
        //第三页  HC福利
        HcExchange = 5,
        //第四页 在线奖励
        OnlineReward = 6,
        //第五页 免费抽奖
        FreeGacha = 7,
        //第六页 Raid boss
        RaidBoss=8,
        //BossRushX2
        BossRush=9,

        //HC双倍活动第1组
        HcNum1 = 10,
        HcNum2 = 11,
        HcNum3 = 12,
        HcNum4 = 13,


        //加倍活动 
        MoreCpNoon = 14,
        MoreCpDusk = 15,
        MoreExp = 16,
        MoreTicket = 17,
        MoreScore = 18,

        //好友数量2,活动1组
        FriendNumNew1 = 19,
        FriendNumNew2 = 20,
        FriendNumNew3 = 21,
        FriendNumNew4 = 22,

        //HC首付 华丽登场
        FirstCharge = 23,

        //China服务器关闭
        ServerStop = 24,

        MaxNum = 25,
    }

    //根据星期返回的客户端的活动显示的模式
	public enum ActivityShowType
	{
		None = 0,
		FirstCharge = 1,
		SlogenExchange,
		HcBuy,
		HcExchange,
		OnlineReward,
        BossRush,

        //<=======HCNum      若需要添加必须添加到最后-编辑器列表会读取错误
        HcNum,

		MoreCp,
		MoreExp,
		MoreTicket,
        MoreScore,    //积分超级加倍

        FriendNumNew, //新的好友数量活动

		/// <summary>
		/// With the positional entries above, this equals 13.
		/// </summary>
		MaxNum
	}

    public enum UpdateUrlType
    {
        GAT_Mycard = 0,
        GAT_GooglePlay,
        GAT_IOS,
    }

    // Values named by their callers only.
    public enum BattleAttribute { Attack = 1 }        // explain-param slot of a costume fix; slot 0 is hp
    public enum BonusMailType { RAID_STEALLING }
    public enum FootholdStatusMsg { BUILDING_BUILD = 1, BUILDING_UPGRADE }   // dbIndex of the building screens; above 0 opens the locked view
    public enum GiftGoodsInfo { RESTYPE, RESCOUNT }   // gift parameter index
    public enum GiftResInfo { RESTYPE }
    public enum LotteryEventType { Hc = 1 }
    public enum MapEntranceType { Castle = 1 }        // Tab_BattleAttribute.Entrance of the city owner's castle
    public enum MissionSpecial { Raid = 1, Lottery }
    public enum MonthCardConfig { GIFT = 2, DAYS = 3 }   // GameConfigType.MonthCard parameter index
    public enum RaidLooAttackResult { SUCCESS = 1 }
    public enum ResourceType { Resource = 1, Item, UserPower, Hc }   // Tab_TaskList award type; 4 is HC
    public enum StringTableId { InfoDominateTime = 207 }
    public enum UnitSkillClassType { Explain = 4 }    // Tab_Item.EquipEffectType after auto, command and passive
}
