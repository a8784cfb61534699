/*
 * Keeps the client's cache of server-side extra enemies, keyed by id, and exchanges extra-enemy
 * messages with the lobby server. Init empties the cache and flags and registers five response
 * handlers. The full-list handler replaces the cache, while the update handler merges entries and
 * posts channel chat lines when an entry's stage or status changes. A create request sets a guard
 * flag that only the create-OK handler clears; that handler builds the enemy and own army, then
 * either fights in place or opens the battle scene. After cache changes, handlers refresh
 * whichever related panels are active in the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using VelbeRio.Table;

class NetworkExtraEnemy
{
    /// <summary>
    /// HandleExtraEnemy rebuilds this cache from scratch, and HandleExtraEnemyUpdate overwrites it
    /// per id, so entries leave it only through Clear.
    /// </summary>
    private static Dictionary<int, ServerExtraEnemy> extraEnemyDic = new Dictionary<int, ServerExtraEnemy>();
    /// <summary>
    /// SendExtraEnemyResult sets this to null and HandleExtraEnemyResult fills it, so null means no
    /// reply has arrived since the last request.
    /// </summary>
    public  static ServerExtraEnemyResult myEnemyResult = null;

    /// <summary>
    /// Stops a second create request while one is pending; only HandleExtraEnemyCreateOK resets it.
    /// </summary>
    private static bool isSendExtraEnemy = false;

    /// <summary>
    /// Resets all static state before registering handlers, so the cache starts empty after each
    /// call.
    /// </summary>
    public static void Init()
    {
        extraEnemyDic.Clear();
        isSendExtraEnemy = false;
        myEnemyResult = null;

        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy, HandleExtraEnemy);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy_Create_OK, HandleExtraEnemyCreateOK);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy_Update, HandleExtraEnemyUpdate);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy_History_OK, HandleExtraEnemyHistory);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy_Result, HandleExtraEnemyResult);
    }

    /// <summary>
    /// Returns null both for unknown ids and for cached entries whose valid field is 0 or less.
    /// </summary>
    public static ServerExtraEnemy GetExtraEnemyById(int id)
    {
        if (extraEnemyDic.ContainsKey(id) && extraEnemyDic[id].valid > 0)
        {
            return extraEnemyDic[id];
        }

        return null;
    }

    /// <summary>
    /// Keeps entries with valid &gt; 0 whose status is neither Leave nor Rout, then sorts by
    /// createTime ascending; createTimes 300, 100, 200 come back as 100, 200, 300. The list is new
    /// each call and empty when nothing qualifies.
    /// </summary>
    public static List<ServerExtraEnemy> GetEnableExtraEnemyList()
    {
        List<ServerExtraEnemy> list = new List<ServerExtraEnemy>();
        foreach (ServerExtraEnemy see in extraEnemyDic.Values)
        {
            if (see.valid > 0 && see.status != GameDefineGuild.ExtraEnemyStatus.Leave && see.status != GameDefineGuild.ExtraEnemyStatus.Rout)
            {
                list.Add(see);
            }
        }

        list.Sort((ServerExtraEnemy s1, ServerExtraEnemy s2) =>
        {
            return s1.createTime.CompareTo(s2.createTime);
        });

        return list;
    }

    /// <summary>
    /// Unlike GetExtraEnemyById, this skips the valid check, so an entry with valid 0 is still
    /// returned for the guild's extraEnemyID.
    /// </summary>
    public static ServerExtraEnemy GetMyselfExtraEnemy()
    {
        int id = LobbyNetworkManager.playerGuild.extraEnemyID;
        if (extraEnemyDic.ContainsKey(id))
        {
            return extraEnemyDic[id];
        }

        return null;
    }

    private static void HandleExtraEnemy(ISFSObject dt)
    {
        // Clearing first drops any enemy missing from this message; Dictionary.Add throws if the
        // array repeats an id.
        extraEnemyDic.Clear();
        ISFSArray ary = (ISFSArray)dt.GetSFSArray("array");
        foreach (ISFSObject obj in ary)
        {
            ServerExtraEnemy see = new ServerExtraEnemy();
            see.FromSFSObject(obj);
            extraEnemyDic.Add(see.id, see);

            // Posts one chat line per received enemy, naming its group.
            if (UIChannelManager.Active)
            {
				UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19520), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name)), 0, 0, string.Empty, string.Empty, true);
            }
        }

        // The Unity object check skips destroyed panels; inactive ones are not refreshed.
        if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
        {
            UiSlgManager.Active.UpdateExtraEnemyIcon();
        }

        if (UIGuildManager.Active && UIGuildManager.Active.gameObject.activeInHierarchy)
        {
            UIGuildManager.Active.UpdateNewExtraEnemyNum();
        }
    }

    /// <summary>
    /// While a request is pending, further calls are dropped without sending.
    /// </summary>
    public static void SendExtraEnemyCreate(int armyId, int extraEnemyId, bool uiAttack)
    {
        if (isSendExtraEnemy)
        {
            return;
        }

        isSendExtraEnemy = true;
        ISFSObject dt = new SFSObject();
        dt.PutInt("armyId", armyId);
        dt.PutInt("enemyId", extraEnemyId);
        dt.PutBool("uiAttack", uiAttack);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_ExtraEnemy_Create, dt);
        // The waiting overlay stays up until the create-OK message arrives, which AddHideMessage
        // ties to hiding it.
        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_ExtraEnemy_Create_OK);
    }

    private static void HandleExtraEnemyCreateOK(ISFSObject dt)
    {
        // Cleared before any check, so a failed or rejected reply still allows a new request.
        isSendExtraEnemy = false;
        bool isOk = dt.GetBool("IsOk");
        if (isOk)
        {
            bool cpOk = dt.GetBool("cpOK");
            // With cpOK false the handler stops here and leaves battle state untouched.
            if (!cpOk)
            {
                return;
            }

            bool uiAttack = dt.GetBool("uiAttack");
            SlgManager.isExtraBattle = true;
            int armyId = dt.GetByte("armyId");
            ISFSObject enemyArmyDt = dt.GetSFSObject("enemyArmy");
            byte enemyFortId = 0;
            NwSlgArmy enemy = null;
            // A map attack reuses the extra enemy army already in the SLG scene and keeps its fort
            // id; a UI attack builds a fresh army with fort id 0.
            if (!uiAttack)
            {
                enemy = SlgManager.GetExtraEnemy().playerData;
                enemyFortId = SlgManager.GetExtraEnemy().playerData.m_curFhId;
            }
            else
            {
                enemy = new NwSlgArmy();
            }

            // Server data overwrites the army fields, then node and fort are forced to
            // enemyFortId.
            enemy.FromSFSObject(enemyArmyDt);
            enemy.m_NodeId = enemyFortId;
            enemy.m_curFhId = enemyFortId;

            ISFSObject extraEnemyDt = dt.GetSFSObject("extraEnemyData");
            ServerExtraEnemy extraEnemyNew = new ServerExtraEnemy();
            extraEnemyNew.FromSFSObject(extraEnemyDt);

            // Only UI attacks record the target id; map attacks reset it to 0.
            if (uiAttack)
            {
                SlgManager.selExtraEnemyId = extraEnemyNew.id;
            }
            else
            {
                SlgManager.selExtraEnemyId = 0;
            }

            // Must follow FromSFSObject above, because it reads the enemy's unit ids.
            InitExtraEnemyFlag(extraEnemyNew, enemy);

            ISFSObject armyDt = dt.GetSFSObject("myselfArmy");
            NwSlgArmy selfArmy = new NwSlgArmy();
            selfArmy.FromSFSObject(armyDt);
            Global.FthOwnerType selfforceId = SlgManager.GetMyForcesId();
            enemy.ArmyOwnerType = Global.FthOwnerType.Forces_0;
            // armyId was read as a byte; if the client has no army with that id under the player's
            // force, no battle starts.
            NwSlgArmy selfArmyClient = SlgManager.FindArmyDataById(selfforceId, armyId);

            if (selfArmyClient != null)
            {
                // Server unit and wounded counts go into both the player's army data and the SLG
                // scene copy before the fight.
                LobbyNetworkManager.playerArmy.UpdateSingleArmyUnitCountAndHurtCount(selfArmy);
                SlgManager.UpdateSingleArmyUnitCountAndHurtCount(selfforceId, selfArmy);
                if (UiSlgBaseManager.Active != null)
                {
                    UiSlgBaseManager.Active.SkipBattle = false;
                    UiSlgBaseManager.Active.CrashBattle = false;
                }
                SlgManager.Attacker = selfArmyClient;
                SlgManager.BeAttacker = enemy;

                enemy.IsVirtualArmy = true;
                selfArmyClient.m_isMyself = true;
                // A map attack shows the attack and starts combat with the enemy group id; a UI
                // attack logs analytics and loads the battle scene at the army's fort.
                if (!uiAttack)
                {
                    SlgManager.ChangeToAttackShow(SlgManager.Attacker, GlobalFunction.GetMainUnitIDInArmy(enemy), enemy.GetArmyName(), 0, 0, SlgManager.GetExtraEnemy().playerData);
                    SlgManager.StartCombat(dt.GetInt("enemyGroupId"));
                    SlgManager.UpdateExploreIcon(false);
                }
                else
                {
                    // Only whether these keys exist matters, not their values.
                    bool isOldUser = dt.ContainsKey("td_extraEnemy_firstEntry");
                    bool has3Teams = dt.ContainsKey("td_extraEnemy_thirdEntry");
                    AnalyticsManager.LogEvent_ExtraEnemy_BattleStart(isOldUser, has3Teams);
                    SlgManager.GotoBattleScene(selfArmyClient.m_curFhId);
                }
            }
        }
        else
        { 
            
        }
    }

    /// <summary>
    /// Sets the enemy's model from the prefab of the group's actor at index 0, switching to index 1
    /// when the status is Boss and one of the enemy's units or its new hero uses that actor id.
    /// Example: actors [501, 502], units 501 and 7, Boss gives the prefab of 502; the same units
    /// with Elite keep 501.
    /// </summary>
    public static void InitExtraEnemyFlag(ServerExtraEnemy see, NwSlgArmy enemy)
    {
        Tab_ExtraEnemyGroup extraEnemyGroup = TableManager.GetExtraEnemyGroupByID(see.groupId);
        int mainModeID = extraEnemyGroup.GetActorPrefabbyIndex(0);
        enemy.ModleLevel = TableManager.GetUnitAttributeByID(mainModeID).Prefab;
        List<int> modelList = new List<int>();
        modelList.Add(enemy.m_unit_1.unitId);
        modelList.Add(enemy.m_unit_2.unitId);
        if (enemy.m_newHero != null)
        {
            modelList.Add(enemy.m_newHero.UnitId);
        }
        if (see.status == GameDefineGuild.ExtraEnemyStatus.Boss && modelList.Contains(mainModeID))
        {
            enemy.ModleLevel = TableManager.GetUnitAttributeByID(extraEnemyGroup.GetActorPrefabbyIndex(1)).Prefab;
        }
    }

    /// <summary>
    /// Requests the full list; the reply goes to HandleExtraEnemy.
    /// </summary>
    public static void SendExtraEnemy()
    {
        ISFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_ExtraEnemy, dt);
    }

    /// <summary>
    /// For each entry it compares the cached copy to choose chat lines, then stores the new copy
    /// whether the id was known or not.
    /// </summary>
    public static void HandleExtraEnemyUpdate(ISFSObject dt)
    {
        ISFSArray playerGuildEE = dt.GetSFSArray("playerExtraEnemy");
        if (playerGuildEE != null)
        {
            // The player's own extra-enemy data changes only when the message carries this array.
            LobbyNetworkManager.playerExtraEnemy.FormSfsArray(playerGuildEE);
        }

        ISFSArray ary = (ISFSArray)dt.GetSFSArray("array");
        foreach (ISFSObject obj in ary)
        {
            ServerExtraEnemy see = new ServerExtraEnemy();
            see.FromSFSObject(obj);
            if (extraEnemyDic.ContainsKey(see.id))
            {
                int oldStage = extraEnemyDic[see.id].curStage;
                GameDefineGuild.ExtraEnemyStatus oldStatus = extraEnemyDic[see.id].status;
                // Status 0 posts nothing, but the entry is still stored below.
                if (see.status == 0)
                {
                }
                else if (see.status == GameDefineGuild.ExtraEnemyStatus.Rout)
                {
                    // If the routed enemy is the one tied to the player's guild, it is removed
                    // from the SLG scene.
                    ServerExtraEnemy myESee = GetMyselfExtraEnemy();
                    if (myESee != null && myESee.id == see.id)
                    {
                        SlgManager.DestroyExtraEnemy();
                    }

                    if (UIChannelManager.Active)
                    {
                        // Posting only on a real stage or status change keeps repeated updates
                        // from posting the same lines again.
                        if (oldStage != see.curStage || oldStatus != see.status)
                        {
                            UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19523), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name)), 0, 0, string.Empty, string.Empty, true);
                            string byName = dt.GetUtfString("playerName");
                            UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19531), byName), 0, 0, string.Empty, string.Empty, true);
                            // Builds up to three colour-tagged top-player names, with commas
                            // before the second and third. For two names A and B this gives
                            // "[00BFFF]A[-]", ",[00BFFF]B[-]" and an empty third.
                            string name1 = see.topList.Count > 0 ? string.Format("[00BFFF]{0}[-]", see.topList[0].playerName) : string.Empty;
                            string name2 = see.topList.Count > 1 ? string.Format(",[00BFFF]{0}[-]", see.topList[1].playerName) : string.Empty;
                            string name3 = see.topList.Count > 2 ? string.Format(",[00BFFF]{0}[-]", see.topList[2].playerName) : string.Empty;
                            if (see.topList.Count > 0)
                            {
                                UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19532), name1, name2, name3), 0, 0, string.Empty, string.Empty, true);
                            }
                        }
                    }
                }
                else if (see.status == GameDefineGuild.ExtraEnemyStatus.Leave)
                {
                    ServerExtraEnemy myESee = GetMyselfExtraEnemy();
                    if (myESee != null && myESee.id == see.id)
                    {
                        SlgManager.DestroyExtraEnemy();
                    }

                    if (UIChannelManager.Active)
                    {
                        if (oldStage != see.curStage || oldStatus != see.status)
                        {
                            UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19524), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name)), 0, 0, string.Empty, string.Empty, true);
                        }

                        // Unlike the Rout branch, the top-player line here posts whenever the
                        // channel exists, even without a change.
                        string name1 = see.topList.Count > 0 ? string.Format("[00BFFF]{0}[-]", see.topList[0].playerName) : string.Empty;
                        string name2 = see.topList.Count > 1 ? string.Format(",[00BFFF]{0}[-]", see.topList[1].playerName) : string.Empty;
                        string name3 = see.topList.Count > 2 ? string.Format(",[00BFFF]{0}[-]", see.topList[2].playerName) : string.Empty;
                        if (see.topList.Count > 0)
                        {
                            UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19532), name1, name2, name3), 0, 0, string.Empty, string.Empty, true);
                        }
                    }
                }
                else if (see.status == GameDefineGuild.ExtraEnemyStatus.Soldier)
                {
                    if (UIChannelManager.Active)
                    {
                        if (oldStage != see.curStage || oldStatus != see.status)
                        {
                            UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19521), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name), Global.GetString(19248)), 0, 0, string.Empty, string.Empty, true);
                            if (oldStage != see.curStage)
                            {
                                // The last stage (Count - 1) uses its own text, stage 0 posts
                                // nothing, and other stages use string 19612 + (curStage - 1).
                                // With four stages, curStage 2 reads 19613 and curStage 3 uses the
                                // final-stage text.
                                if (see.curStage == see.stageArmyNum.Count - 1)
                                {
                                    UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19522), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name), Global.GetString(19615)), 0, 0, string.Empty, string.Empty, true);
                                }
                                else if (see.curStage != 0)
                                {
                                    UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19522), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name), Global.GetString(19612 + (see.curStage - 1))), 0, 0, string.Empty, string.Empty, true);
                                }
                            }
                        }
                    }
                }
                else if (see.status == GameDefineGuild.ExtraEnemyStatus.Elite)
                {
                    if (UIChannelManager.Active)
                    {
                        if (oldStage != see.curStage || oldStatus != see.status)
                        {
                            UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19521), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name), Global.GetString(19249)), 0, 0, string.Empty, string.Empty, true);
                        }
                    }
                }
                else if (see.status == GameDefineGuild.ExtraEnemyStatus.Boss)
                {
                    if (UIChannelManager.Active)
                    {
                        if (oldStage != see.curStage || oldStatus != see.status)
                        {
                            UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19521), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name), Global.GetString(19299)), 0, 0, string.Empty, string.Empty, true);
                        }
                    }
                }
            }
            else
            {
                // An id not yet cached is announced as a new enemy, as in the full list.
                if (UIChannelManager.Active)
                {
                    UIChannelManager.Active.AddServerChat((int)Global.GetCurServerTime(), string.Format(Global.GetString(19520), Global.GetString(TableManager.GetExtraEnemyGroupByID(see.groupId).Name)), 0, 0, string.Empty, string.Empty, true);
                }
            }

            // Indexer assignment adds or replaces, so duplicate ids here do not throw, unlike Add
            // in HandleExtraEnemy.
            extraEnemyDic[see.id] = see;
        }

        if (UIExtraEnemy.Active && UIExtraEnemy.Active.gameObject.activeInHierarchy)
        {
            UIExtraEnemy.Active.Refresh();
        }

        if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
        {
            UiSlgManager.Active.UpdateExtraEnemyIcon();
        }

        if (UIGuildManager.Active && UIGuildManager.Active.gameObject.activeInHierarchy)
        {
            UIGuildManager.Active.UpdateNewExtraEnemyNum();
        }
    }

    /// <summary>
    /// This counter persists across debug calls, so fake entries vary: every third is a win, and
    /// names end in countTest % 5.
    /// </summary>
    static int countTest = 0;
    public static void SendExtraEnemyHistory(int num)
    {
        #region
        // With the debug flag set, num fake entries are added locally, and the real request is
        // still sent. When countTest reaches 3, the entry is a win named "test3".
        if (DebugController.Inst.extraEnemyHistoryTest)
        {
            for (int i = 0; i < num; i++)
            {
                ServerExtraEnemyHistory see = new ServerExtraEnemyHistory();
                see.heroId = 1;
                see.vip = 1;
                see.playerName = "test";
                countTest++;
                see.isPlayerWin = countTest % 3 == 0;
                see.playerName += countTest % 5;

                SlgManager.AddEEFriendInfo(see);
            }
        }

        #endregion

        ISFSObject dt = new SFSObject();
        dt.PutInt("num", num);
        // Asks for num entries with the remove flag set; replies arrive in
        // HandleExtraEnemyHistory.
        dt.PutBool("remove", true);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_ExtraEnemy_History, dt);
    }

    private static void HandleExtraEnemyHistory(ISFSObject dt)
    {
        // Each received entry is appended; earlier entries are not cleared here.
        ISFSArray ary = (ISFSArray)dt.GetSFSArray("array");
        foreach (ISFSObject obj in ary)
        {
            ServerExtraEnemyHistory see = new ServerExtraEnemyHistory();
            see.FromSFSObject(obj);
            SlgManager.AddEEFriendInfo(see);
        }
    }

    public static void SendExtraEnemyResult()
    {
        // Clearing before sending lets callers wait for a non-null result from
        // HandleExtraEnemyResult.
        myEnemyResult = null;
        ISFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_ExtraEnemy_Result_OK, dt);
    }

    private static void HandleExtraEnemyResult(ISFSObject dt)
    {
        myEnemyResult = new ServerExtraEnemyResult();
        // The whole message is parsed as the result.
        myEnemyResult.FromSFSObject(dt);
    }

    /// <summary>
    /// No response handler for this message is registered in Init.
    /// </summary>
    public static void SendExtraEnemyReward()
    {
        ISFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_ExtraEnemy_Reward_OK, dt);
    }

    public static void SendExtraEnemyBuyCD()
    {
        ISFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_ExtraEnemy_Buy_CD, dt);
    }
}
