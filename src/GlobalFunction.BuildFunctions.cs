/*
 * Runs building-function table entries and holds the helper checks used around building, raiding
 * and UI setup. DoBuildFunction charges a function's remaining uses and cooldown, then switches on
 * the table row's FunctionID: server-side rows go to Server_CreateBuildRes, client-side rows go to
 * the Client_ handlers. Several handlers share static explore state through SlgManager and
 * BuildFunctionClass.ExploreFinished. Handlers that send a network request show a
 * reconnect-waiting overlay and register the reply message that hides it. The Check methods show a
 * warning and reset UiSlgBuildManager state before returning false, so callers chain them and stop
 * at the first failure.
 */
using System;
using System.Collections.Generic;
using VelbeRio.Table;

public static partial class GlobalFunction
{
    /// <summary>
    /// Returns without effect when the function or its table row is null; count is the number of
    /// activations requested by the caller.
    /// </summary>
    public static void DoBuildFunction( BuildFunctionClass buildFunction, int count, BuildEventParam param )
    {
        if (buildFunction == null || buildFunction.m_TableData == null)
            return;

        // With CheckCount set, count is clamped to the uses left. For example, m_count 3 and count
        // 5 gives count 3 and m_count 0. The clamped count is what the cooldown and the handlers
        // below receive, and with no uses left it becomes 0 while the dispatch still runs.
        if (buildFunction.CheckCount)
        {
            if (buildFunction.m_count >= count)
            {
                buildFunction.m_count -= count;
            } 
            else
            {
                count = buildFunction.m_count;
                buildFunction.m_count = 0;
            }
        }

        if (buildFunction.CheckCoolingTime)
        {

            // Cooldown grows per activation after clamping: 3 activations with CDTime 10 add 30.
            buildFunction.m_coolingTime += count * buildFunction.CDTime;
        }

        if (buildFunction.isServerFunction)
        {
            // Only FunctionID 1001 does work on this side; 1034 and any unlisted id fall through
            // with no action.
            switch (buildFunction.m_TableData.FunctionID)
            {
                case 1001:
                    Server_CreateBuildRes(buildFunction, count, (int)buildFunction.m_funIndex);
                    break;
                case 1034:
                    break;
            }
        }
        else
        {
            // Unlisted FunctionIDs do nothing. Case 1 reads param.army, so param and its army must
            // be non-null for that id. Cases 33 and 34 differ only in the isDynamic flag passed
            // on.
            switch (buildFunction.m_TableData.FunctionID)
            {
                case 1:
                    Client_GainDropOnce(buildFunction, SlgGame.Active.E_TempLateId, param.army.GetArmyId());
                    break;
                case 11:
                    Client_ResumeFriendArmyHurtCount(buildFunction, count);
                    break;
                case 14:
                    Client_LoseArmy(buildFunction, param);
                    break;
                case 33:
                    Client_CreateBattleBySystem(buildFunction, param.army, false, SlgGame.Active.E_TempLateId);
                    break;
                case 34:
                    Client_CreateBattleBySystem( buildFunction, param.army, true, SlgGame.Active.E_TempLateId );
                    break;
                case 41:
                    Client_OpenUI( buildFunction );
                    break;
                case 52:
                    Client_ChangeFootHoldModleInPve( buildFunction );
                    break;
                case 72:
                    Client_RandomEvent( buildFunction );
                    break;
                case 74:
                    Client_Explore( buildFunction, param );
                    break;
                case 75:
                    Client_ShowDialog( buildFunction, param );
                    break;
                case 76:
                    Client_CheckArmyPowerOK( buildFunction, param );
                    break;
                case 81:
                    Client_AddAchievements( buildFunction );
                    break;
            }
        }

    }
    #region Client Function

    /// <summary>
    /// Parameters are read as (function id, weight) pairs, and pairs whose id or weight is not
    /// positive are skipped. Weights are stored as running totals. For example, pairs
    /// (501,30),(502,0),(503,70) give ids [501,503], totals [30,100] and a sum of 100.
    /// </summary>
    public static void Client_RandomEvent(BuildFunctionClass buildFunction)
    {
        if (buildFunction != null)
        {
            List<int> funcIdlist = new List<int>();
            List<int> weightlist = new List<int>();
            int sumWeight = 0;

            for (int i = 0; i < buildFunction.m_TableData.GetParCount(); i += 2)
            {
                int funcId = buildFunction.m_TableData.GetParbyIndex(i);
                int weight = buildFunction.m_TableData.GetParbyIndex(i + 1);

                if (funcId > 0 && weight > 0)
                {
                    funcIdlist.Add(funcId);
                    sumWeight += weight;

                    weightlist.Add(sumWeight);
                }
            }

            if (sumWeight > 0)
            {
                // The integer overload of UnityEngine.Random.Range excludes its maximum, so seed
                // lies in 0..sumWeight-1. The first running total above seed is picked, which
                // gives each entry a chance of weight/sum. Seed 45 with totals [30,100] picks 503.
                int seed = UnityEngine.Random.Range(0, sumWeight);

                for (int i = 0; i < weightlist.Count; i++)
                {
                    if (seed < weightlist[i])
                    {
                        // Listeners get RANDM_EVENT with the source function in the first
                        // parameter and the chosen one in the second. The chosen row then runs
                        // through DoTableFunction with the player's first army in the foothold,
                        // which may be null.
                        int fhid = buildFunction.m_fhId;
                        int tableId = funcIdlist[i];

                        BuildEventParam param = new BuildEventParam();
                        param.fhid = fhid;
                        param.tableId = tableId;
                        param.army = SlgManager.FindMySelfArmyFirstInFh(fhid);

                        MapFunParam mpfparam1 = new MapFunParam();
                        MapFunParam mpfparam2 = new MapFunParam();
                        mpfparam1.fhid = fhid;
                        mpfparam1.funTableId = buildFunction.m_tableId;

                        mpfparam2.fhid = fhid;
                        mpfparam2.funTableId = tableId;

                        MapFunctionLisener.HandleResponse(MapFunctionLisener.RANDM_EVENT, mpfparam1, mpfparam2);

                        DoTableFunction(tableId, param);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only in PvE mode. Parameter 0 is the new model kind. The foothold data is changed
    /// through ProcessFootholdChange first, then the matching client foothold is refreshed, and
    /// finally BuildChangeFunctionEffect is raised for the foothold. Returns early if
    /// SlgGame.Active is null, which LoadScene sets.
    /// </summary>
    public static void Client_ChangeFootHoldModleInPve( BuildFunctionClass buildFunction )
    {
        if (buildFunction == null)
            return;
        if (!SlgManager.IsInPvEMode())
            return;

        int newModKind = buildFunction.m_TableData.GetParbyIndex(0);
        NwFoothold fh = SlgManager.FindFhDataById(buildFunction.m_fhId);

        if (fh == null)
            return;
        if (SlgGame.Active == null)
            return;

        SlgManager.ProcessFootholdChange(fh.m_id, newModKind, fh.ToSFSObject());
        ClientFoothold CFH = SlgGame.Active.FindFhWithID(fh.m_id);
        if (CFH != null)
        {
            SlgGame.Active.ChangeCleintFootholdMode(CFH);
            BuildEventParam param = new BuildEventParam();
            param.fhid = fh.m_id;
            SlgManager.ProcessProductBuildEvent(Global.BF_Trigger.BuildChangeFunctionEffect, param);
        }
        
    }
    /// <summary>
    /// While the player's shield has time left, this shows a warning dialog whose callback
    /// TryGotoRaidSearch on the UIGlobalManager object gets the four arguments joined by '|', for
    /// example "20|3|7|1". It records CheckGold as the next operation, clears the build UI state
    /// and returns false. Otherwise it returns true without side effects.
    /// </summary>
    public static bool CheckNoShield(int fhId, int dbIndex, int param, int closeOtherUI)
    {
        long leftShieldTime = GetPlayerShieldLeftTime();
        if (leftShieldTime > 0)
        {
            UIGlobalManager.Active.AddAndShowWarningDialog(Global.GetString(957),
                            Global.GetString(997),
                            Global.GetString(956),
                        UIGlobalManager.Active.gameObject,"TryGotoRaidSearch",fhId+"|"+dbIndex+"|"+param+"|"+closeOtherUI,
                        UIGlobalManager.WARNING_TYPE.SHIELD_TIME);

            UIGlobalManager.Active.NextOperation = UIGlobalManager.ExchangeNextOperation.CheckGold;
            UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Falls back to lord level × 100 (level 5 gives 500) only when no lord-level row exists;
    /// otherwise the row's RaidSearchGoldCost replaces it.
    /// </summary>
    public static int GetSearchGold()
    {
        int lordLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
        int goldNeed = lordLevel * 100;

        Tab_LordLvAttribute lordLvAttribute = DataTables.GetLordAttribute(lordLevel);
        if (lordLvAttribute != null)
        {
            goldNeed = lordLvAttribute.RaidSearchGoldCost;
        }

        return goldNeed;
    }
    /// <summary>
    /// Tutorial raid data skips the gold check. On a shortfall the exchange dialog gets the missing
    /// amount: with 300 gold and 500 needed it is told 200. CheckCommand is then set as the next
    /// operation.
    /// </summary>
    public static bool CheckSearchGold()
    {
		bool isTutorialData = IsRaidTutorialData();
        int goldNow = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        int goldNeed = GetSearchGold();
        if (!isTutorialData && goldNow < goldNeed)
        {
            UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
            UIGlobalManager.Active.ShowExchangeWarningDialog(1, goldNeed - goldNow, string.Empty, string.Empty, null, string.Empty, string.Empty);
            UIGlobalManager.Active.NextOperation = UIGlobalManager.ExchangeNextOperation.CheckCommand;
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns 0 when no lord-level row exists, so a missing row makes the command requirement
    /// zero.
    /// </summary>
    public static int GetSearchCommand()
    {
        int cmdNeed = 0;
        int lordLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
        Tab_LordLvAttribute lordLvAttribute = DataTables.GetLordAttribute(lordLevel);
        if (lordLvAttribute != null)
        {
            cmdNeed = lordLvAttribute.CommandConsumeRaid;
        }
        return cmdNeed;
    }
    /// <summary>
    /// Tutorial data skips the check. CheckCommandOK gets the cost and ShowRaidSearch as the
    /// operation to resume with; on failure only the build UI state is reset here.
    /// </summary>
    public static bool CheckSearchCommand()
    {
        bool isTutorialData = IsRaidTutorialData();
        if (!isTutorialData && !CheckCommandOK(GetSearchCommand(), UIGlobalManager.ExchangeNextOperation.ShowRaidSearch))
        {
            UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Requires room for one more equipment item; otherwise shows a warning, clears the build UI
    /// state and returns false.
    /// </summary>
    public static bool CheckEquipSlot()
    {
        bool isHaveEnoughSize = LobbyNetworkManager.playerEquip.CheckIsHaveEnoughSize(1, LobbyNetworkManager.playerMisc);
        if (!isHaveEnoughSize)
        {
            UIGlobalManager.Active.AddAndShowWarningDialog(Global.GetString(297), Global.GetString(302), UIGlobalManager.WARNING_TYPE.NORMAL);
            UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Parameter 0 is the UI id handed to SetUIActive, and a non-zero parameter 1 becomes its
    /// boolean flag. Foothold 20, in self mode with every own army routed, shows an alert and a
    /// pulsing army UI instead, plus an arrow unless on the new city map.
    /// </summary>
    public static void Client_OpenUI(BuildFunctionClass buildFunction)
    {

        if (buildFunction.m_fhId == 20 && SlgManager.IsInSelfMode() && SlgManager.CheckAllMyselfArmyRout())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(999));
            UiSlgBaseManager.Active.ArmyUiPulseFlag = true;
            UiSlgBaseManager.Active.ShowArmyUi();
            if (!SlgManager.IsNewCityMap())
            {
                UiSlgBaseManager.Active.ShowArmyUIArrow(true);
            }
            UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
        }
        else
        {
            NwFoothold fh = SlgManager.FindFhDataById(buildFunction.m_fhId);
            if (fh != null)
            {
                Tab_BuildingBase buildingBase = DataTables.GetSlgBuildBaseData(fh.m_currentBuildId);
                if (buildingBase != null)
                {

                    bool needGoOn = true;
                    // When parameter 0 equals 7, the checks run in order: equipment slot, shield,
                    // gold, then command. needGoOn stops later checks after the first failure, and
                    // each failing check has already shown its own dialog.
                    if (buildFunction.m_TableData.GetParbyIndex(0) == 7)
                    {
                        if (needGoOn)
                        {
                            needGoOn = CheckEquipSlot();
                        }
                        if (needGoOn)
                        {
                            needGoOn = CheckNoShield(buildFunction.m_fhId, buildingBase.DbIndex, buildFunction.m_TableData.GetParbyIndex(0), 1);
                        }
                        if (needGoOn)
                        {
                            needGoOn = CheckSearchGold();
                        }
                        if (needGoOn)
                        {
                            needGoOn = CheckSearchCommand();
                        }
                    }

                    // Parameter 0 equal to 9 disables the camera. Only the value 7 can clear
                    // needGoOn, so this case always goes on to open the UI.
                    if (buildFunction.m_TableData.GetParbyIndex(0) == 9)
                    {
                        SlgCameraControl.Active.DisableCamera();
                    }

                    // The UI opens only if every check above passed.
                    if (needGoOn)
                    {
                        GetUIManager().SetUIActive(buildFunction.m_fhId, buildingBase.DbIndex, buildFunction.m_TableData.GetParbyIndex(0),
                            !(buildFunction.m_TableData.GetParbyIndex(1) == 0), true);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Calls CheckEquipPackageFull first, then chains the shield, gold and command checks, stopping
    /// at the first false. CheckNoShield gets fixed arguments 7, 0, 7, 0, which end up in the
    /// dialog callback string.
    /// </summary>
    public static bool CheckRaidCondition()
    {
        bool CanDo = true;
        if (CanDo)
        {
            CheckEquipPackageFull();
        }
        if (CanDo)
        {
            CanDo = CheckNoShield(7, 0, 7, 0);
        }
        if (CanDo)
        {
            CanDo = CheckSearchGold();
        }
        if (CanDo)
        {
            CanDo = CheckSearchCommand();
        }
        return CanDo;
    }

    /// <summary>
    /// While exploring is unfinished, parameters 6 and 7 are handed to SetExploreFunction. The drop
    /// request is sent only when table id, foothold id and map template id are all positive. The
    /// waiting overlay is then hidden by the Gain_Drop_Finshed reply.
    /// </summary>
    public static void Client_GainDropOnce(BuildFunctionClass buildFunction, int mapTemplateId, int armyId)
    {
        if (!BuildFunctionClass.ExploreFinished)
        {
            int exploreMsg = buildFunction.m_TableData.GetParbyIndex(6);
            int showExploreMsg = buildFunction.m_TableData.GetParbyIndex(7);
            SlgManager.SetExploreFunction(exploreMsg,showExploreMsg);
        }

        if (buildFunction.m_tableId > 0 && buildFunction.m_fhId > 0 && mapTemplateId > 0)
        {
            LobbyNetworkManager.SendGainDropOnce(buildFunction.m_tableId, buildFunction.m_fhId,
                    mapTemplateId, (int)SlgManager.GetSlgMode(), SlgManager.PVE_ATLARS_ID, armyId);
            UIGlobalManager.Active.ShowReconnectWaiting(1);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NodeFun_Gain_Drop_Finshed);
        }
    }

    /// <summary>
    /// Table parameter 0 is the resource type, 1 selects the dynamic path, 2 is the amount per
    /// activation and 3 is the cap. The main-building bonus scales both amount and cap. For
    /// example, 10 per activation × 3 activations with a 0.2 bonus gives floor(36) = 36, and a cap
    /// of 100 becomes 120.
    /// </summary>
    public static void Server_CreateBuildRes(BuildFunctionClass buildFunction, int count, int functionIndex)
    {
        if (buildFunction == null || buildFunction.m_TableData == null)
            return;
        int fhid = buildFunction.m_fhId;
        int resType = buildFunction.m_TableData.GetParbyIndex(0);
        int isDyProduce = buildFunction.m_TableData.GetParbyIndex(1);
        int perGetValue = buildFunction.m_TableData.GetParbyIndex(2);
        int cumulantValue = buildFunction.m_TableData.GetParbyIndex(3);
        int forSlots = buildFunction.m_TableData.GetParbyIndex(4);
        int initRes = buildFunction.m_TableData.GetParbyIndex(5);
        int bufttype = buildFunction.m_TableData.GetParbyIndex(6);


        float exMult = 1;
        int MainBuildLevel = SlgManager.FindLinkMainBuildLevel(fhid);
        exMult += CountExProductResForResType((PlayerRes.RES_TYPE )resType, MainBuildLevel);

        int nextGetRes = perGetValue * count;
        int totalGetRes = UnityEngine.Mathf.FloorToInt(nextGetRes * exMult);
        cumulantValue = UnityEngine.Mathf.FloorToInt(cumulantValue * exMult);

        UnityEngine.GameObject coreObj = null;
        UnityEngine.GameObject resObj = null;
        int curDefStep = 0;
        string resSpName = string.Empty;
        NwFoothold fh = SlgManager.FindFhDataById(fhid);
        // The resource model's sprite name is read as a number when it parses. That number is the
        // amount already held, and it is subtracted from the cap: "50" leaves 120 − 50 = 70 of
        // room. A non-numeric name subtracts nothing.
        fh.GetOwner().GetResModle(out coreObj, out curDefStep, out resSpName, out resObj);

        int resNum = 0;
        if (int.TryParse(resSpName, out resNum))
        {
            cumulantValue -= resNum;
        }
        // With no room left nothing is produced. Otherwise the amount is cut to the room: 36 stays
        // 36 under 70.
        if (cumulantValue <= 0)
            return;
        
        if (totalGetRes > cumulantValue)
            totalGetRes = cumulantValue;

        // Output happens only in self mode with an active UiSlgManager. With parameter 1 equal to
        // 0, a gain request is sent and the amount is shown as text; any other value shows the
        // resource model carrying amount, type and function index.
        if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
        {
            if (isDyProduce == 0)
            {
                LobbyNetworkManager.SendGainRes(fhid, 0, functionIndex);
                UiSlgManager.Active.ProcessProductDyResText(fhid, totalGetRes.ToString());
            }
            else
            {

                UiSlgManager.Active.ProcessProductResModle(fhid, totalGetRes.ToString(), (PlayerRes.RES_TYPE)resType, functionIndex);
            }
        }

        if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
        {
        }

        if (SlgManager.IsInNVNMode() && UiNVNManager.Active)
        {
        }
    }

    /// <summary>
    /// Heals hurt troops in the foothold's armies. The per-army amount is parameter 0 × count,
    /// clamped to 0..parameter 1: 5 × 4 = 20 with a cap of 15 gives 15. Listeners get
    /// RESUME_FRIEND_ARMY_EVENT whenever the foothold and at least one army exist, even if nothing
    /// was healed.
    /// </summary>
    public static void Client_ResumeFriendArmyHurtCount(BuildFunctionClass buildFunction, int count)
    {
        if (buildFunction == null || buildFunction.m_TableData == null)
            return;
        int fhid = buildFunction.m_fhId;
        List<NwSlgArmy> sa = SlgManager.FindArmyListInFh(fhid);
        
        NwFoothold fh = SlgManager.FindFhDataById(fhid);
        if (fh != null && sa != null && sa.Count > 0)
        {
            int resumeHurtArmyNum = 0;

            int perGetValue = buildFunction.m_TableData.GetParbyIndex(0);
            int cumulantValue = buildFunction.m_TableData.GetParbyIndex(1);

            resumeHurtArmyNum = perGetValue * count;
            if (resumeHurtArmyNum > cumulantValue)
            {
                resumeHurtArmyNum = cumulantValue;
            }
            else if (resumeHurtArmyNum < 0)
            {
                resumeHurtArmyNum = 0;
            }

            // When the amount is 0 the loop is skipped, so RESUME_HURT_NUM keeps whatever value it
            // had before.
            if (resumeHurtArmyNum > 0)
            {
                for (int i = 0; i < sa.Count; i++)
                {
                    // Only armies whose owner type matches the foothold's current owner are
                    // touched.
                    if (sa[i].ArmyOwnerType == fh.m_currentOwnerType)
                    {
                        if (sa[i].GetHurtArmyNum() > 0 && sa[i].ArmyState != NwSlgArmy.State.ROUT)
                        {
                            // RESUME_HURT_NUM records the actual rise in army size, which can be
                            // less than the amount offered. Armies of the owner side with no hurt
                            // troops, or that are routed, get 0. The player's army UI refreshes
                            // only for the player's own forces.
                            int oldValue = sa[i].GetArmyNum();
                            sa[i].ResumeHurtArmy((short)resumeHurtArmyNum);
                            int resume = sa[i].GetArmyNum() - oldValue;
                            sa[i].m_clientPlayer.RESUME_HURT_NUM = resume;
                            if (sa[i].ArmyOwnerType == SlgManager.GetMyForcesId())
                            {
                                LobbyNetworkManager.UpdatePlayerArmyUI();
                            }
                        }
                        else {
                            sa[i].m_clientPlayer.RESUME_HURT_NUM = 0;
                        }
                    }
                }
            }

            MapFunParam mpfparam1 = new MapFunParam();
            mpfparam1.fhid = fhid;
            mpfparam1.funTableId = buildFunction.m_TableData.ID;
            mpfparam1.funTypeId = buildFunction.m_TableData.FunctionID;
            mpfparam1.funIndex = (int)buildFunction.m_funIndex;

            MapFunctionLisener.HandleResponse(MapFunctionLisener.RESUME_FRIEND_ARMY_EVENT, mpfparam1, null);
        }
    }

    /// <summary>
    /// Requires both the row and the attacker. isDynamic comes from the dispatch, where it is false
    /// for id 33 and true for id 34. The explore function is set from parameters 6 and 7 after the
    /// request is sent, and only while exploring is unfinished.
    /// </summary>
    public static void Client_CreateBattleBySystem(BuildFunctionClass buildFunction, NwSlgArmy attacker, bool isDynamic, int mapTempletId)
    {
        if (buildFunction == null || buildFunction.m_TableData == null)
            return;
        if (attacker == null)
            return;

        LobbyNetworkManager.SendCreateSystemArmyByBuild(buildFunction.m_fhId, buildFunction.m_tableId,
                                                        attacker, isDynamic, mapTempletId, SlgManager.IsSkipBattle);

        if (!BuildFunctionClass.ExploreFinished)
        {
            int exploreMsg = buildFunction.m_TableData.GetParbyIndex(6);
            int showExploreMsg = buildFunction.m_TableData.GetParbyIndex(7);
            SlgManager.SetExploreFunction(exploreMsg, showExploreMsg);
        }
    }

    /// <summary>
    /// Needs the player's first army in the foothold and the foothold data. With both present,
    /// GetRandomEvent picks an event, listeners get EXPLORE_EVENT (source, event) and the event
    /// runs through DoTableFunction with the caller's param, which must be non-null here. Otherwise
    /// exploring is marked finished and PVE_EXPLORE_FINISH_EVENT fires with result true.
    /// </summary>
    public static void Client_Explore(BuildFunctionClass buildFunction, BuildEventParam param)
    {
        if (buildFunction == null || buildFunction.m_TableData == null)
            return;
        int fhid = buildFunction.m_fhId;
        NwSlgArmy sa = SlgManager.FindMySelfArmyFirstInFh(fhid);
        NwFoothold fh = SlgManager.FindFhDataById(fhid);
        if (fh != null && sa != null)
        {
            int randomEventId = buildFunction.GetRandomEvent();
            BuildEventParam param1 = new BuildEventParam();
            param1.fhid = buildFunction.m_fhId;
            param1.tableId = randomEventId;
            param1.army = param.army;

            MapFunParam mpfparam1 = new MapFunParam();
            MapFunParam mpfparam2 = new MapFunParam();
            mpfparam1.fhid = fhid;
            mpfparam1.funTableId = buildFunction.m_tableId;

            mpfparam2.fhid = fhid;
            mpfparam2.funTableId = randomEventId;

            MapFunctionLisener.HandleResponse(MapFunctionLisener.EXPLORE_EVENT, mpfparam1, mpfparam2);

            DoTableFunction(randomEventId, param);
        }
        else {
            BuildFunctionClass.ExploreFinished = true;
            MapFunParam mpfparam = new MapFunParam();
            mpfparam.fhid = fhid;
            mpfparam.funTableId = buildFunction.m_tableId;
            mpfparam.result = true;

            MapFunctionLisener.HandleResponse(MapFunctionLisener.PVE_EXPLORE_FINISH_EVENT, mpfparam, null);                   
        }
        
        // The explore icon is refreshed on both paths.
        SlgManager.UpdateExploreIcon(false);
    }

    /// <summary>
    /// Acts only while the foothold's current explore function has count below its limit. Parameter
    /// 6 is the next explore function id and, with parameter 7, goes to SetExploreFunction. Then
    /// listeners are notified, the icon is refreshed, this row's ID is stored as the message
    /// function and the message UI is shown.
    /// </summary>
    public static void Client_ShowDialog( BuildFunctionClass buildFunction, BuildEventParam param )
    {
        if (buildFunction == null || buildFunction.m_TableData == null)
            return;
        BuildFunctionClass curExploreFunction = SlgManager.GetCurExploreFunction(buildFunction.m_fhId);
        if (curExploreFunction != null && curExploreFunction.curExploreCount < curExploreFunction.exploreLimit)
        {
            int exloreFunctionID = buildFunction.m_TableData.GetParbyIndex(6);
            int showMsgPropability = buildFunction.m_TableData.GetParbyIndex(7);
            SlgManager.SetExploreFunction(exloreFunctionID, showMsgPropability);

            MapFunParam mpfparam1 = new MapFunParam();
            MapFunParam mpfparam2 = new MapFunParam();
            mpfparam1.fhid = buildFunction.m_fhId;
            mpfparam1.funTableId = buildFunction.m_tableId;

            mpfparam2.fhid = buildFunction.m_fhId;
            mpfparam2.funTableId = exloreFunctionID;

            MapFunctionLisener.HandleResponse(MapFunctionLisener.SHOW_DIALOG_EVENT, mpfparam1, mpfparam2);
            SlgManager.UpdateExploreIcon(false);
            SlgManager.SetExploreMsgFunction(buildFunction.m_TableData.ID);
            SlgManager.ShowExploreMsgUI();
        }
    }

    /// <summary>
    /// Compares the explore army's power against a threshold from the CPar values: index 0 is a
    /// unit cap and index 1 the required power. The army count is clamped to the unit cap.
    /// </summary>
    public static void Client_CheckArmyPowerOK(BuildFunctionClass buildFunction, BuildEventParam param)
    {
        if (buildFunction == null || buildFunction.m_TableData == null)
            return;
        int _CheckUnitNum = buildFunction.m_TableData.GetCParbyIndex(0);
        int _CheckAllPower = buildFunction.m_TableData.GetCParbyIndex(1);

        NwSlgArmy Army = SlgManager.GetExploreArmy();
        // CheckPower
        int CheckUnitNum = (Army.GetArmyNum() > _CheckUnitNum) ? _CheckUnitNum : Army.GetArmyNum();
        float AllPower = Army.GetArmyPointForShow();
        // Power is scaled down only when the army reaches the cap. With cap 5, army 10 and power
        // 1000, the scaled power is 1000 × 5/10 = 500; with army 3 the full power counts. A result
        // below the required power opens the explore UI for this row.
        if (CheckUnitNum == _CheckUnitNum)
        {
            AllPower *= ((float)_CheckUnitNum / (float)Army.GetArmyNum());
        }

        if (AllPower < _CheckAllPower)
        {
            //弹出 显示
            GetUIManager().SetUIActive(buildFunction.m_TableData.ID, 0, UIInfo.EXPLORE_UI, false, true);
        }
    }

    /// <summary>
    /// Acts only while the current explore function is under its limit. Parameters 0 and 1 are sent
    /// as the achievement values. Parameter 6 becomes the explore function with 0 as its second
    /// argument. The waiting overlay is then hidden by the Achievement_Change_By_Explore reply.
    /// </summary>
    public static void Client_AddAchievements( BuildFunctionClass buildFunction )
    {
        if (buildFunction == null || buildFunction.m_TableData == null)
            return;
        BuildFunctionClass curExploreFunction = SlgManager.GetCurExploreFunction(buildFunction.m_fhId);

        if (curExploreFunction != null && curExploreFunction.curExploreCount < curExploreFunction.exploreLimit)
        {
            int AchievementsValue = buildFunction.m_TableData.GetParbyIndex(0);
            int AchievementsValue2 = buildFunction.m_TableData.GetParbyIndex(1);
            MapFunParam mpfparam1 = new MapFunParam();
            mpfparam1.fhid = buildFunction.m_fhId;
            mpfparam1.funTableId = buildFunction.m_tableId;
            int exloreFunctionID = buildFunction.m_TableData.GetParbyIndex( 6 );
            MapFunParam mpfparam2 = new MapFunParam();
            mpfparam2.fhid = buildFunction.m_fhId;
            mpfparam2.funTableId = exloreFunctionID;
            MapFunctionLisener.HandleResponse(MapFunctionLisener.FUNCTION_TRIGGER_ACHIEVEMENTS_EVENT, mpfparam1, mpfparam2);
            SlgManager.SetExploreFunction(exloreFunctionID, 0);
            NetworkPVE.SendNodeFunctionAchievements(AchievementsValue, AchievementsValue2);
            UIGlobalManager.Active.ShowReconnectWaiting(1);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Achievement_Change_By_Explore);
        }
    }

    /// <summary>
    /// Does nothing without an army in param. The explore function is set before the send check, so
    /// it changes even when the request is not sent. The lose-army request needs army, foothold and
    /// table ids all positive.
    /// </summary>
    public static void Client_LoseArmy(BuildFunctionClass buildFunction, BuildEventParam param)
    {
        if (param != null && param.army != null)
        {
            int armyId = param.army.GetArmyId();
            int fhid = buildFunction.m_fhId;
            int tableId = buildFunction.m_tableId;
            
            if (!BuildFunctionClass.ExploreFinished)
            {
                int exploreMsg = buildFunction.m_TableData.GetParbyIndex(6);
                int showExploreMsg = buildFunction.m_TableData.GetParbyIndex(7);
                SlgManager.SetExploreFunction(exploreMsg, showExploreMsg);
            }

            if (armyId > 0 && fhid > 0 && tableId > 0)
            {
                LobbyNetworkManager.SendLoseArmy(armyId, fhid, tableId, param.army);
                UIGlobalManager.Active.ShowReconnectWaiting(1);
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NodeFun_Lose_Army_Finshed);
            }
        }
    }

    #endregion



    #region Load Scene
    /// <summary>
    /// Scene name and background type are stored in UiLoading's static fields before the loading UI
    /// starts. When a UIManager exists, open alerts and dialogs are cleared and SlgGame.Active is
    /// set to null, which makes code checking SlgGame.Active, such as the PvE model change, return
    /// early.
    /// </summary>
    public static void LoadScene(string sceneName,LoadingBGType type)
    {
        UiLoading.LOAD_SCENE_NAME = sceneName;
		UiLoading.type = type;
        if (UIManager.Active)
        {
            UIGlobalManager.Active.DisableAllAlertMessage();
            UIGlobalManager.Active.DisableAllWarningDialog();
            SlgGame.Active = null;
        }
        UiLoading.Active.InitAndShowUi();
    }
    #endregion

    #region Effect CountCurValue

    #region Exyended RESProductCount
    /// <summary>
    /// ex资源类型加成计算方式
    /// </summary>
    /// <returns></returns>
    public static float CountExProductResForResType(PlayerRes.RES_TYPE resType, int MainBuildLevel )
    {
        // Gives a fractional production bonus for gold, stone, wood and soldiers from revise row
        // 7; other types get 0. The row entry at main building level − 1 is a percentage, and the
        // float cast keeps fractions: level 3 with entry 25 gives 0.25. Level 0 or lower also
        // gives 0.
        float ExMulti = 0;

        Tab_ResourcesRevise res = null;
        switch (resType)
        {
            case PlayerRes.RES_TYPE.GOLD:
            case PlayerRes.RES_TYPE.STONE:
            case PlayerRes.RES_TYPE.WOOD:
            case PlayerRes.RES_TYPE.SOLDIER:
                res = TableManager.GetResourcesReviseByID(7);
                break;
        }

        if (res != null)
        {
            if (MainBuildLevel > 0)
            {
                ExMulti = (float)res.GetLvbyIndex(MainBuildLevel - 1) / 100;
            }
        }

        return ExMulti;
    }
    #endregion

    #region ExtendResAddMax
    /// <summary>
    /// 建築物提供額外的上限
    /// </summary>
    /// <returns></returns>
    public static int CountExMaxResNumForResType(PlayerRes.RES_TYPE resType ,int defBuildLvl = 0,int defFhId = 0)
    {
        // Sums one revise-row entry for each building of the relevant kind, looked up by that
        // building's level − 1. Gold, stone, wood and metal count city buildings; soldiers and exp
        // count barracks. Each resource uses its own row. Unlisted types return 0.
        int ExValue = 0;
        int MainBuildLevel = 0;

        Tab_ResourcesRevise res = null;
        List<int> buildIdList = null;

        switch (resType)
        {
            case PlayerRes.RES_TYPE.GOLD:
                buildIdList = FindBuildLvListForBuildKind(DataTables.GameConst.CityBuildingKind, defFhId,defBuildLvl);
                res = TableManager.GetResourcesReviseByID(1);
                break;
            case PlayerRes.RES_TYPE.STONE:
                buildIdList = FindBuildLvListForBuildKind(DataTables.GameConst.CityBuildingKind, defFhId, defBuildLvl);
                res = TableManager.GetResourcesReviseByID(2);
                break;
            case PlayerRes.RES_TYPE.WOOD:
                buildIdList = FindBuildLvListForBuildKind(DataTables.GameConst.CityBuildingKind, defFhId, defBuildLvl);
                res = TableManager.GetResourcesReviseByID(3);
                break;
            case PlayerRes.RES_TYPE.METAL:
                buildIdList = FindBuildLvListForBuildKind(DataTables.GameConst.CityBuildingKind, defFhId, defBuildLvl);
                res = TableManager.GetResourcesReviseByID(4);
                break;
            case PlayerRes.RES_TYPE.SOLDIER:
                buildIdList = FindBuildLvListForBuildKind(DataTables.GameConst.BarrackBuildingKind, defFhId, defBuildLvl);
                res = TableManager.GetResourcesReviseByID(5);
                break;
            case PlayerRes.RES_TYPE.EXP:
                buildIdList = FindBuildLvListForBuildKind(DataTables.GameConst.BarrackBuildingKind, defFhId, defBuildLvl);
                res = TableManager.GetResourcesReviseByID(6);
                break;
        }

        // Example: barracks at levels 2 and 3 add entries 1 and 2. With defFhId set to the level-2
        // barrack and defBuildLvl 4, entries 3 and 2 are added instead.
        if (res != null && buildIdList != null)
        {
            for (int i = 0; i < buildIdList.Count; i++)
            {
                ExValue += res.GetLvbyIndex(buildIdList[i] - 1);
            }
        }
        
        return ExValue;
    }
    #endregion

	#region FindFh
    /// <summary>
    /// Searches SlgManager's foothold data in list order and returns the first foothold whose
    /// current building has the kind, or null when none matches.
    /// </summary>
    public static NwFoothold FindFirstFhByBuildKind(int kind)
    {
        NwFoothold fh = null;
        List<NwFoothold> _fhDataList = SlgManager.GetFhData();
        foreach (NwFoothold fd in _fhDataList)
        {
            Tab_BuildingBase _buildingBaseData = TableManager.GetBuildingBaseByID(fd.m_currentBuildId);
            if (_buildingBaseData.Kind == kind)
            {
                fh = fd;
                break;
            }
        }
        return fh;
    }

	/// <summary>
	/// Same search as above, but over the player city's foothold list instead of SlgManager's data.
	/// </summary>
	public static NwFoothold FindFirstFhDataByBuildKind(int kind)
	{   
		NwFoothold fh = null;
		List<NwFoothold> _fhDataList = LobbyNetworkManager.playerCity.GetFootholdList();
		foreach (NwFoothold fd in _fhDataList)
		{
			Tab_BuildingBase _buildingBaseData = TableManager.GetBuildingBaseByID(fd.m_currentBuildId);
			if (_buildingBaseData.Kind == kind)
			{
				fh = fd;
				break;
			}
		}
		return fh;
	}

    /// <summary>
    /// Returns one level per foothold of the kind, in list order. The foothold whose id equals
    /// defFhid reports defLevel instead of its real level. Footholds without a building row are
    /// skipped.
    /// </summary>
    public static List<int> FindBuildLvListForBuildKind(int kind, int defFhid = 0, int defLevel = 0)
	{
		List<int> num = new List<int>();

        List<NwFoothold> _fhDataList = LobbyNetworkManager.playerCity.GetFootholdList();
        int cur = 0;

        foreach (NwFoothold fd in _fhDataList)
        {
            Tab_BuildingBase _buildingBaseData = DataTables.GetSlgBuildBaseData(fd.m_currentBuildId);
            if (_buildingBaseData != null)
            {
                if (_buildingBaseData.Kind == kind)
                {
                    if (defFhid == fd.m_id)
                    {
                        num.Add(defLevel);
                    }
                    else
                    {
                        num.Add(_buildingBaseData.Level);
                    }
                }
            }               
        }

		return num;
	}
    #endregion

    #region CheckCondition
    /// <summary>
    /// Buildings that are not towns always pass. Town footholds are counted, leaving out fhid when
    /// isNeedRemoveFhid is set, and the result is reported through curNum. limitNum is written only
    /// when a lord-level row exists. The check fails with no row or when the count reaches TownNum:
    /// 3 towns with a limit of 3 returns false.
    /// </summary>
    public static bool CheckTownLimitForLordLevel(int buildid, int fhid, bool isNeedRemoveFhid, ref int curNum, ref int limitNum)
    {
        Tab_BuildingBase _buildingBaseData = DataTables.GetSlgBuildBaseData(buildid);
        if (_buildingBaseData == null || _buildingBaseData.Kind != DataTables.GameConst.TownBuildingKind)
        {
            return true;
        }
        List<NwFoothold> _fhDataList = SlgManager.GetFootholdList();
        int num = 0;

        foreach (NwFoothold fd in _fhDataList)
        {
            if (isNeedRemoveFhid && fd.m_id == fhid)
            {
                continue;
            }
            Tab_BuildingBase _bData = DataTables.GetSlgBuildBaseData(fd.m_currentBuildId);
            if (_bData != null)
            {
                if (_bData.Kind == DataTables.GameConst.TownBuildingKind)
                {
                    num++;
                }
            }
        }
        //领地数量
        int lordLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
        Tab_LordLvAttribute lordLvAttribute = DataTables.GetLordAttribute(lordLevel);
        curNum = num;
        if (lordLvAttribute != null)
        {
            limitNum = lordLvAttribute.TownNum;
        }
        if (lordLvAttribute == null || num >= lordLvAttribute.TownNum)
        {
            return false;
        }
        return true;
    }

    public static int GetBuildCd()
    {
        // BuildCd
        return LobbyNetworkManager.playerMisc.GetCurrentBuildCdTime();
    }

    /// <summary>
    /// Rebuilding charges CommandConsumeBuild and upgrading charges CommandConsumeUpgrade. needCP
    /// is written only when a lord-level row exists, and with no row the check passes. Points equal
    /// to the cost are enough.
    /// </summary>
    public static bool CheckBuildCommandLimit(bool isRebuild, ref int needCP)
    {
        int lordLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
        Tab_LordLvAttribute lordLvAttribute = DataTables.GetLordAttribute(lordLevel);
        //指挥力消耗上限
        if (lordLvAttribute != null)
        {
            if (isRebuild)
            {
                needCP = lordLvAttribute.CommandConsumeBuild;
                if (LobbyNetworkManager.playerInfo.CommandPoint < needCP)
                {
                    return false;
                }
            }
            else
            {
                needCP = lordLvAttribute.CommandConsumeUpgrade;
                if (LobbyNetworkManager.playerInfo.CommandPoint < needCP)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Counts footholds whose building class matches, optionally leaving out fhid. It fails when
    /// the count reaches the limit. With a limit of 2 and 2 built it returns false; leaving out one
    /// of them (for example when replacing that foothold's building) makes the count 1 and it
    /// passes.
    /// </summary>
    public static bool CheckBuildClassLimit(int classType, int classLimit, int fhid, bool isNeedRemoveFhid, ref int curNum, ref int limitNum)
    {
        List<NwFoothold> _fhDataList = SlgManager.GetFootholdList();
        int num = 0;

        foreach (NwFoothold fd in _fhDataList)
        {
            if (isNeedRemoveFhid && fd.m_id == fhid)
            {
                continue;
            }
            Tab_BuildingBase _bData = DataTables.GetSlgBuildBaseData(fd.m_currentBuildId);
            if (_bData != null)
            {
                if (_bData.Class == classType)
                {
                    num++;
                }
            }
        }
        curNum = num;
        limitNum = classLimit;
        if (num >= classLimit)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same counting rule as the class check, applied to the building genus.
    /// </summary>
    public static bool CheckBuildGenusLimit(int genus, int genusLimit, int fhid, bool isNeedRemoveFhid, ref int curNum, ref int limitNum)
    {
        List<NwFoothold> _fhDataList = SlgManager.GetFootholdList();
        int num = 0;

        foreach (NwFoothold fd in _fhDataList)
        {
            if (isNeedRemoveFhid && fd.m_id == fhid)
            {
                continue;
            }
            Tab_BuildingBase _bData = DataTables.GetSlgBuildBaseData(fd.m_currentBuildId);
            if (_bData != null)
            {
                if (_bData.Genus == genus)
                {
                    num++;
                }
            }
        }
        curNum = num;
        limitNum = genusLimit;
        if (num >= genusLimit)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Counts buildings of buildKind and finds the city building's level and build id; if several
    /// city buildings exist, the last one in the list wins. The limit is the revise-row entry at
    /// main level − 1. Under the limit it returns true with canBuildLvl 0.
    /// </summary>
    public static bool CheckBuildSpecialimit(int ResourcesReviseId,int buildKind, ref int curNum, ref int limitNum, ref int canBuildLvl,ref int curBuildID)
	{
		List<NwFoothold> _fhDataList = SlgManager.GetFootholdList();
		int num = 0;
		int mainBuildLvL = 0;
		int result = 0;
		foreach (NwFoothold fd in _fhDataList) {
			Tab_BuildingBase _bData = DataTables.GetSlgBuildBaseData(fd.m_currentBuildId);
			if (_bData!=null)
			{
                if (_bData.Kind == buildKind)
                {
                    num++;
                }
                if (_bData.Kind == DataTables.GameConst.CityBuildingKind)
                {
                    mainBuildLvL = _bData.Level;
                    curBuildID = fd.m_currentBuildId;
                }
				
			}
		}
		curNum = num;
        Tab_ResourcesRevise res = TableManager.GetResourcesReviseByID(ResourcesReviseId);
		if (res != null) {
			result = res.GetLvbyIndex (mainBuildLvL - 1);
		}
		limitNum = result;
		canBuildLvl = 0;

		if (curNum < limitNum)
			return true;

		// At or over the limit, canBuildLvl becomes the first main level whose entry exceeds the
		// current count. Row [1,1,2,3] at main level 2 gives limit 1; with 1 built, index 2 is the
		// first entry above 1, so canBuildLvl is 3. If no entry is higher, it stays 0.
		for (int i = 0; res != null && i < res.GetLvCount(); i++) {
			if (res.GetLvbyIndex(i) > curNum )
			{
				canBuildLvl = i +1;
				break;
			}
		}

		return false;
	}
	#endregion

    #endregion

    #region Init UI

    public static UIManager GetUIManager()
    {
        return UIManager.Active;
    }

    /// <summary>
    /// When no manager exists, StartUIID is set before the prefab is instantiated from Resources.
    /// The loop below reads UIManager.Active.m_groupList, so Active must be set by the time
    /// Instantiate returns.
    /// </summary>
    public static void InitUIManager(int initId, SlgManager.SlgMode slgMode)
    {
        if (UIManager.Active == null)
        {
            UIManager.StartUIID = initId;
            UnityEngine.Object.Instantiate((UnityEngine.Resources.Load("DynamicManager/UIManager") as UnityEngine.GameObject));
        }


        UIManager.UILoadType type = UIManager.UILoadType.Slg;
        // Maps the mode to a UI load type; any mode not listed keeps the Slg default.
        switch (slgMode)
        {
            case SlgManager.SlgMode.Network_Myself_Terr_Mode:
                type = UIManager.UILoadType.Slg;
                break;
            case SlgManager.SlgMode.Network_Attack_Terr_Mode:
                type = UIManager.UILoadType.Raid;
                break;
            case SlgManager.SlgMode.Network_PVE_Mode:
                type = UIManager.UILoadType.Pve;
                break;
            case SlgManager.SlgMode.Network_NVN_Mode:
                type = UIManager.UILoadType.Nvn;
                break;
        }

        foreach (UIManager.UIGroup it in UIManager.Active.m_groupList)
        {
            // loadType is indexed by the load-type value. Groups already in loadedUIId are
            // skipped, so a later call for another mode loads only groups not loaded yet. A
            // group's id is recorded even if some of its roots failed to load.
            if (it.loadType[(int)type] && !loadedUIId.Contains(it.id))
            {
                foreach (UIManager.UIRoot ir in it.uiRootList)
                {
                    UnityEngine.GameObject obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(ir.path));

                    //将UI移动到指定位置
                    if (obj)
                    {
                        // Each loaded root is parented under the manager and moved to its
                        // configured x and y, keeping its own z. It starts inactive and is kept in
                        // the group's rootObjList.
                        obj.transform.parent = UIManager.Active.transform;
                        obj.transform.position = new UnityEngine.Vector3(ir.offset.x, ir.offset.y, obj.transform.position.z);                       
                        obj.SetActive(false);
                        it.rootObjList.Add(obj);

                    } 
             
                }
                loadedUIId.Add(it.id);
            }
        }

        // Resolution is checked once, after every group for this mode has been loaded.
        UIManager.Active.CheckResolution();
    }
    #endregion

}
