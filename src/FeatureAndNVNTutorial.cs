/*
 * Tracks two kinds of tutorial progress. FeatureTutorial keeps one active tutorial type and step
 * in static fields. StartTutorial hides the UI. Callers register a NextStep handler, and
 * DoNextStep advances one step and runs that handler once. EndTutorial adds the type to
 * playerMisc.funTutorialState, sends the list to the server and restores the UI. NVNTutorial runs
 * a scripted NvN match on the client. It builds server and player info for a fixed map, fakes
 * battle results and rewards as update payloads for the NetworkNVN and LobbyNetworkManager
 * handlers, and compares playerMisc.nvnTutorProgress against NvNTutorialStep values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FeatureTutorial
{
    /// <summary>
    /// Gates only the parameterless DoNextStep; ClearData sets it back to true.
    /// </summary>
    public static bool confirmOPEnable = true;

    /// <summary>
    /// These integers are what gets stored in funTutorialState and sent to the server, so a value
    /// must not change once players have saved it.
    /// </summary>
    public enum Type
    {
        None = 0,
        Battle = 1,     //战斗
        WeaponEquip = 2,    //武器装备
        StartRaid = 3,      //开始远征
        UpgradBarrack = 4,  //升级兵营
        Recruit = 5,        //招募
        PVE = 6,            //挑战世界地图副本
        Gacha = 7,          //抽卡
        EquipEnhance = 8,  //装备强化
        BattleGuide = 9,    //战斗指引
        NVNSelForce = 10,    //NvN选择势力指引
        NVNActivityReward = 11,   //NvN活力值奖励
        NVNContributeReward = 12, //NvN贡献度奖励
        NVNEnemyAttack = 13,     //NvN找到敌人打仗
        NVNJudgement = 14,       //NvN探索完毕进入判决阶段
        PVEDisconnect = 15,      //PVE断线恢复
        Turret = 16,	//箭塔弹射
        BattleControlPad = 17, //战斗遥感
        BattleGuidePve = 18,    //pve战斗指引
        HPPotion = 19,
        MPPotion = 20,
        BattleRetreat = 21, //战斗撤退
        BattleControlBtn = 22,
        BattleAttackBtn = 23,
        UpgradCity = 24,
        BossRushUnlock = 25,
        BossRushAttack = 26,
        ExpPotionGuide = 27,
        ExpPotionInfo = 28,
        HeroSkillUpgrade = 29,
        HeroAttributeUpgrade = 30,
    }

    /// <summary>
    /// Order matters: DoNextStep(type, step) accepts only the step directly after curStep, and the
    /// parameterless overload adds one, which can go past Step14 to an unnamed value.
    /// </summary>
    public enum Step
    {
        Begin = 0,
        Step1,
        Step2,
        Step3,
        Step4,
        Step5,
        Step6,
        Step7,
        Step8,
        Step9,
        Step10,
        Step11,
        Step12,
        Step13,
        Step14
    }

    /// <summary>
    /// Only one tutorial can be active at a time; None means no tutorial is running.
    /// </summary>
    private static Type curTutorial = Type.None;
    private static Step curStep = Step.Begin;
    /// <summary>
    /// Written by CheckDwarfOrMageBuilding; it stays 0 when no matching foothold is found.
    /// </summary>
    public static int selectedFootholdId;

    /// <summary>
    /// Cleared just before it is invoked, so each handler fires once and must subscribe again to
    /// wait for the following step.
    /// </summary>
    public static event Action NextStep;

    /// <summary>
    /// Holds the running handler so that NextStep can be nulled first; a handler that subscribes
    /// the next step during its call is then kept and not wiped.
    /// </summary>
    public static event Action NextStepTemp;

    /// <summary>
    /// Returns true when the tutorial still has to be shown, meaning its id is not in the completed
    /// list; the debug ignore flag makes every check false.
    /// </summary>
    public static bool CheckTutorail(Type type)
    {
        if (DebugController.Inst.ignoreTutorial == true)
        {
            return false;
        }

        return !LobbyNetworkManager.playerMisc.funTutorialState.Contains((int)type);
    }

    public static bool CheckIsInFeatureTutorial()
    {
        return curTutorial != Type.None;
    }

    public static bool CheckIsInFeatureTutorial(Type type)
    {
        return curTutorial == type;
    }

    public static Type GetCurrentTutorial()
    {
        return curTutorial;
    }

    /// <summary>
    /// Replaces any running tutorial without recording it as finished, and drops any handler left
    /// from earlier so a stale step cannot fire.
    /// </summary>
    public static void StartTutorial(Type type)
    {
        curTutorial = type;
        curStep = Step.Begin;
        NextStep = null;

        if (UIChannelManager.Active)
        {
            UIChannelManager.Active.HideAllUI();
        }
    }

    /// <summary>
    /// Advances only for the active type, when a handler is registered and step is exactly
    /// curStep+1. For example, with curStep at Step1, a call with Step2 advances; a repeated Step2
    /// call then differs by 0 and is ignored.
    /// </summary>
    public static void DoNextStep(Type type, Step step)
    {
        if (type == curTutorial)
        {
            if (NextStep != null && (int)step - (int)curStep == 1)
            {
                curStep = (Step)((int)curStep + 1);
                NextStepTemp = NextStep;
                NextStep = null;
                NextStepTemp();
            }
        }
    }

    /// <summary>
    /// Has no step check; it moves one step whenever a tutorial is active, a handler is waiting and
    /// confirmOPEnable is true.
    /// </summary>
    public static void DoNextStep()
    {
        if (curTutorial != Type.None && NextStep != null && confirmOPEnable == true)
        {
            curStep = (Step)((int)curStep + 1);
            NextStepTemp = NextStep;
            NextStep = null;
            NextStepTemp();
        }
    }

    /// <summary>
    /// With checkInside false, it ends the tutorial even when another type is active, and that also
    /// resets the global state through ClearData.
    /// </summary>
    public static void EndTutorial(Type type, bool checkInside)
    {
        if (!checkInside || CheckIsInFeatureTutorial(type))
        {
            EndTutorial(type);
        }
    }

    /// <summary>
    /// The Contains check prevents duplicate ids and avoids repeated network updates; the whole
    /// list is sent each time.
    /// </summary>
    public static void FinishTutorial(Type type)
    {
        if (!LobbyNetworkManager.playerMisc.funTutorialState.Contains((int)type))
        {
            LobbyNetworkManager.playerMisc.funTutorialState.Add((int)type);
            NetworkMisc.UpdateFunTutorialState(LobbyNetworkManager.playerMisc.funTutorialState);
        }
    }

    /// <summary>
    /// Records completion first, then resets all state whether or not this type was the active one.
    /// </summary>
    public static void EndTutorial(Type type)
    {
        FinishTutorial(type);
        ClearData();
    }

    /// <summary>
    /// Counterpart to StartTutorial's HideAllUI; the UI is shown again only if a channel manager
    /// exists and the current scene allows it.
    /// </summary>
    public static void ClearData()
    {
        confirmOPEnable = true;
        curTutorial = Type.None;
        curStep = Step.Begin;
        NextStep = null;

        if (UIChannelManager.Active && UIChannelManager.CheckCanShowUI(Application.loadedLevelName))
        {
            UIChannelManager.Active.ShowUI(UIChannelManager.ShowType.Short);
        }
    }

    //检查选中矿是矮精灵或矮精炼造
    public static int CheckDwarfOrMageBuilding()
    {
        // Scans footholds in GetFhData order and keeps the first whose building class is the dwarf
        // or mage class; it returns 0 if none match.
        selectedFootholdId = 0;
        for (int i = 0; i < SlgManager.GetFhData().Count; i++)
        {
            // A foothold whose build id has no table row comes back null and is skipped.
            VelbeRio.Table.Tab_BuildingBase foothold = DataTables.GetSlgBuildBaseData(SlgManager.GetFhData()[i].m_currentBuildId);
            if (foothold != null)
            {
                if (foothold.Class == DataTables.GameConst.DwarfBuildingClass || foothold.Class == DataTables.GameConst.MageBuildingClass)
                {
                    selectedFootholdId = SlgManager.GetFhData()[i].m_id;
                    break;
                }
            }
        }
        return selectedFootholdId;
    }

    //强制跳到哪一步
    public static void ForceStepTo(Step step)
    {
        // Sets the step without running or clearing NextStep, so the next DoNextStep(type, step)
        // must name the step after this one.
        curStep = step;
    }
}

public class NVNTutorial
{
    /// <summary>
    /// This atlas id is compared with SlgManager.NVN_MAP_ATLARS to detect the tutorial scene, and
    /// it keys the registered server info.
    /// </summary>
    public static int NVNTutorialSceneMapAtlasId = 1;   //新手教程地图集ID
    public static int NVNTutorialSceneMapWarIndex = 0;
    public static int NVNTutorialSceneMapId = 1004;     //新手教程地图Id
    /// <summary>
    /// Both force ids are used as indices into playerCount, forceNodecount, forceActivity and
    /// forceOccupyvalue.
    /// </summary>
    public static int SelForceID = 1;       //玩家选则得阵营
    public static int EnemyForceID = 0;     //敌方（矮人）的阵营ID

    public static bool StartJudgement = false;      //玩家是否已经进入战斗判决阶段
    public static NwSlgArmy NvNPlayer = null;     //用于战斗判决的玩家的敌人部队数据

    /// <summary>
    /// Progress is stored as an integer. Finished means the stored value is greater than the step,
    /// and current means it is equal, so the member order defines the sequence.
    /// </summary>
    public enum NvNTutorialStep
    {
        SELECT_FORCE = 0,   //选择势力
        ACTIVE_REWARD,      //活力值奖励介绍
        CONTRIBUTE_REWARD,  //贡献度奖励介绍
        ENEMY_ATTACK,       //敌人出现，对战斗内进行引导
        JUDGEMENT,          //探索完毕，进入判决阶段
        WORLDMAP,           //返回世界地图后开始查看班底引导等其他引导。
        END,                //新手引导结束
    }

    /// <summary>
    /// 是否在新手引导的NVN关卡中（只在新手引导阶段返回true，否则返回false）
    /// </summary>
    public static bool IsInNvNTutorialScene()
    {
        return SlgManager.IsInNVNMode() && NVNTutorialSceneMapAtlasId == SlgManager.NVN_MAP_ATLARS;
    }

    /// <summary>
    /// NVN新人引导是否已结束（玩家点击TryOut按钮后表示NVN新手引导结束，在玩家没有打开按钮选择势力前返回false，玩家真正进入NVN城市场景后返回true）
    /// </summary>
    public static bool IsNVNTutorialEnd()
    {
        // The debug flag makes the NvN tutorial count as ended.
        if (DebugController.Inst.ignoreNVNTutorial)
            return true;
        return CheckIsInNVNTutorial(NvNTutorialStep.END);
    }

    /// <summary>
    /// 是否指向某个特定的引导过程
    /// </summary>
    public static bool CheckIsInNVNTutorial(NvNTutorialStep step)
    {
        return (LobbyNetworkManager.playerMisc.nvnTutorProgress == (int)step);
    }

    /// <summary>
    /// 某个特定的引导过程是否已经完成
    /// </summary>
    public static bool CheckNVNTutorialFinished(NvNTutorialStep step)
    {
        // For example, a stored progress of 2 (CONTRIBUTE_REWARD) counts ACTIVE_REWARD as finished
        // but not CONTRIBUTE_REWARD.
        return (LobbyNetworkManager.playerMisc.nvnTutorProgress > (int)step);
    }

    /// <summary>
    /// 完成某个引导过程并进入下一个
    /// </summary>
    public static void FinishTutorial(NvNTutorialStep step)
    {
        // Sends step+1 whatever the current progress is; finishing END sends 7, which has no named
        // member.
        NetworkMisc.UpdateNvnTutorialProgress(step + 1);
    }

    /// <summary>
    /// 创建一个新的拳皇怪斗场数据
    /// </summary>
    public static NwServerNvnInfo AddCurNVNInfo()
    {
        // Builds four nodes: nodes 1 and 2 belong to the player's force, nodes 3 and 4 to the
        // enemy, and nodes 2 and 3 are the fight nodes. Each force has one player and two nodes.
        NwServerNvnInfo info = new NwServerNvnInfo();
        info.m_mapatlas = NVNTutorialSceneMapAtlasId;
        info.m_mapid = NVNTutorialSceneMapId;
        info.m_warindex = 0;
        info.m_status = 1;
        info.m_judgement = 0;
        info.m_fighttime = (int)Global.GetCurServerTime();
        info.m_exploretime = 0;
        info.playerCount[EnemyForceID] = 1;
        info.playerCount[SelForceID] = 1;
        info.forceNodecount[EnemyForceID] = 2;
        info.forceNodecount[SelForceID] = 2;

        info.fightNodeList.Add(2);
        info.fightNodeList.Add(3);

        NwServerNvnNodeInfo nodeInfo1 = new NwServerNvnNodeInfo();
        NwServerNvnNodeInfo nodeInfo2 = new NwServerNvnNodeInfo();
        NwServerNvnNodeInfo nodeInfo3 = new NwServerNvnNodeInfo();
        NwServerNvnNodeInfo nodeInfo4 = new NwServerNvnNodeInfo();
        info.nodeInfoList.Add(1, nodeInfo1);
        info.nodeInfoList.Add(2, nodeInfo2);
        info.nodeInfoList.Add(3, nodeInfo3);
        info.nodeInfoList.Add(4, nodeInfo4);

        // Relies on the node keys being exactly 1 to Count, as added above.
        for (int i = 1; i <= info.nodeInfoList.Count; i++)
        {
            info.nodeInfoList[i].mapatlas = NVNTutorialSceneMapAtlasId;
            info.nodeInfoList[i].mapid = NVNTutorialSceneMapId;
            info.nodeInfoList[i].warindex = NVNTutorialSceneMapWarIndex;
            info.nodeInfoList[i].nodeid = i;
            if (i <= 2)
            {
                info.nodeInfoList[i].owner_forceid = SelForceID;
            }
            else
            {
                info.nodeInfoList[i].owner_forceid = EnemyForceID;
            }
        }

        // Must come before the vitality lookup and CheckTutorialStepData, because both fetch this
        // info through serverNvnInfo by atlas id.
        NetworkNVN.serverNvnInfo.AddServerNvnInfo(info);

        info.forceActivity[EnemyForceID] = NetworkNVN.serverNvnInfo.GetForceVitalityRatio(NVNTutorialSceneMapAtlasId, EnemyForceID);
        info.forceActivity[SelForceID] = NetworkNVN.serverNvnInfo.GetForceVitalityRatio(NVNTutorialSceneMapAtlasId, SelForceID);

        // Reapplies the effects of steps already passed, so a resumed tutorial shows the earlier
        // wins.
        CheckTutorialStepData();

        return info;
    }

    /// <summary>
    /// 取得玩家PlayerNvnInfo数据
    /// </summary>
    public static NwPlayerNvnInfo GetCurNVNPlayerInfo()
    {
        // Returns a zeroed player record for the player's force on the tutorial map; it is not
        // registered anywhere here.
        NwPlayerNvnInfo playerInfo = new NwPlayerNvnInfo();
        playerInfo.mapset = NVNTutorialSceneMapAtlasId;
        playerInfo.warindex = NVNTutorialSceneMapWarIndex;
        playerInfo.force = SelForceID;
        playerInfo.contribution = 0;
        playerInfo.activity = 0;
        playerInfo.fight = 0;
        playerInfo.win = 0;
        playerInfo.judgement = 0;
        playerInfo.gainFinished = 0;
        playerInfo.contributAvailable = 0;
        playerInfo.gainActivityLv = 0;
        playerInfo.maxTop = 0;
        playerInfo.successiveVictory = 0;
        playerInfo.killArmy = 0;
        playerInfo.loseArmy = 0;
        playerInfo.gainList.Clear();

        return playerInfo;
    }

    //取得参加该教程的基本贡献度
    private static int GetContributeNum()
    {
        // Follows map, then template, then award-level rows and returns the level at index 0; no
        // lookup is null-checked.
        VelbeRio.Table.Tab_Map tab_Map = VelbeRio.Table.TableManager.GetMapByID(NVNTutorialSceneMapId);
        VelbeRio.Table.Tab_MapTemplet tab_MapTemplet = VelbeRio.Table.TableManager.GetMapTempletByID(tab_Map.MapTempletID);
        VelbeRio.Table.Tab_AwardLvSetting tab_AwardLvSetting = VelbeRio.Table.TableManager.GetAwardLvSettingByID(tab_MapTemplet.ContributionGrade);
        return tab_AwardLvSetting.GetLvbyIndex(0);
    }

    //取得参加该教程的基本活力值
    private static int GetActivityNum()
    {
        VelbeRio.Table.Tab_Map tab_Map = VelbeRio.Table.TableManager.GetMapByID(NVNTutorialSceneMapId);
        VelbeRio.Table.Tab_MapTemplet tab_MapTemplet = VelbeRio.Table.TableManager.GetMapTempletByID(tab_Map.MapTempletID);
        VelbeRio.Table.Tab_AwardLvSetting tab_AwardLvSetting = VelbeRio.Table.TableManager.GetAwardLvSettingByID(tab_MapTemplet.ActivityGrade);
        return tab_AwardLvSetting.GetLvbyIndex(0);
    }

    /// <summary>
    /// Changes only the given object; CheckTutorialStepData uses this when it rebuilds state.
    /// </summary>
    public static void GainActiveReward(NwPlayerNvnInfo playerInf)
    {
        playerInf.gainActivityLv = 1;
    }

    /// <summary>
    /// Edits a new PlayerNvnInfo filled from the serialized current data, adds 15 credits to a
    /// rebuilt PlayerMisc (for example 100 becomes 115) and hands both to the same update handler.
    /// </summary>
    public static void GainActiveReward()
    {
        Sfs2X.Entities.Data.ISFSObject paramISFSObject = new Sfs2X.Entities.Data.SFSObject();

        PlayerNvnInfo clientPlayerNvnInfo = new PlayerNvnInfo();
        clientPlayerNvnInfo.FormSfsArray(LobbyNetworkManager.playerNvnInfo.ToSfsArray());

        NwPlayerNvnInfo playerInf = clientPlayerNvnInfo.GetNwPlayerNvnInfo(NVNTutorialSceneMapAtlasId, NVNTutorialSceneMapWarIndex);
        playerInf.gainActivityLv = 1;

        paramISFSObject.PutSFSArray("info", clientPlayerNvnInfo.ToSfsArray());

        PlayerMisc playerMisc = new PlayerMisc();
        playerMisc.FromSFSObject(LobbyNetworkManager.playerMisc.ToSFSObject(), false);
        playerMisc.SetReaminCredits(LobbyNetworkManager.playerMisc.GetRemainCredits() + 15);

        paramISFSObject.PutSFSObject("playerMisc", playerMisc.ToSFSObject());

        NetworkNVN.HandlerUpdatePlayerInfo(paramISFSObject);
    }

    public static void GainContributeReward(NwPlayerNvnInfo playerInf)
    {
        playerInf.contributAvailable = 1;
        playerInf.gainList.Add(1);
    }

    /// <summary>
    /// Same flow as GainActiveReward but with no credit change, so the live playerMisc is sent as
    /// it is.
    /// </summary>
    public static void GainContributeReward()
    {
        Sfs2X.Entities.Data.ISFSObject paramISFSObject = new Sfs2X.Entities.Data.SFSObject();

        PlayerNvnInfo clientPlayerNvnInfo = new PlayerNvnInfo();
        clientPlayerNvnInfo.FormSfsArray(LobbyNetworkManager.playerNvnInfo.ToSfsArray());

        NwPlayerNvnInfo playerInf = clientPlayerNvnInfo.GetNwPlayerNvnInfo(NVNTutorialSceneMapAtlasId, NVNTutorialSceneMapWarIndex);
        playerInf.contributAvailable = 1;
        playerInf.gainList.Add(1);

        paramISFSObject.PutSFSArray("info", clientPlayerNvnInfo.ToSfsArray());

        PlayerMisc playerMisc = LobbyNetworkManager.playerMisc;
        paramISFSObject.PutSFSObject("playerMisc", playerMisc.ToSFSObject());

        NetworkNVN.HandlerUpdatePlayerInfo(paramISFSObject);
    }

    /// <summary>
    /// Both branches can run. The second overwrites the first's counts with the two-win totals; for
    /// example, progress past CONTRIBUTE_REWARD ends with contribution ceil(c/2)*2.
    /// </summary>
    public static void CheckTutorialStepData()
    {
        // Unlike the reward payload methods, this edits the live playerNvnInfo entry directly.
        NwPlayerNvnInfo playerInf = LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(NVNTutorialSceneMapAtlasId, NVNTutorialSceneMapWarIndex);

        if (CheckNVNTutorialFinished(NvNTutorialStep.ACTIVE_REWARD))
        {
            AddBattleWin1(playerInf);
            GainActiveReward(playerInf);
        }

        if (CheckNVNTutorialFinished(NvNTutorialStep.CONTRIBUTE_REWARD))
        {
            AddBattleWin2(playerInf);
            GainContributeReward(playerInf);
        }
    }

    /// <summary>
    /// 加一场战斗胜利
    /// </summary>
    private static void AddBattleWin1(NwPlayerNvnInfo playerInf)
    {
        // Gives half the base contribution, rounded up: a base of 15 gives ceil(7.5) = 8.
        playerInf.contribution = Mathf.CeilToInt(GetContributeNum() / 2.0f);
        playerInf.contributAvailable = Mathf.CeilToInt(GetContributeNum() / 2.0f);
        playerInf.activity = GetActivityNum();
        playerInf.successiveVictory = 1;
        playerInf.killArmy = 10;
        playerInf.fight = 1;
        playerInf.win = 1;

        NwServerNvnInfo info = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVNTutorialSceneMapAtlasId);
        // Marks node 2 as occupied by the player's force.
        info.nodeInfoList[2].forceOccupyvalue[SelForceID] = 1;
    }

    /// <summary>
    /// 加两场战斗胜利.(因为测试要求，原进入判据阶段要求玩家胜利两场，后测试要求修改，不再需要两场胜利，所以该方法以后可能会被弃用)
    /// </summary>
    private static void AddBattleWin2(NwPlayerNvnInfo playerInf)
    {
        // Doubles the one-win values; with a base of 15 that gives 8*2 = 16, one more than the
        // base.
        playerInf.contribution = Mathf.CeilToInt(GetContributeNum() / 2.0f) * 2;
        playerInf.contributAvailable = Mathf.CeilToInt(GetContributeNum() / 2.0f) * 2;
        playerInf.activity = GetActivityNum() * 2;
        playerInf.successiveVictory = 2;
        playerInf.killArmy = 20;
        playerInf.fight = 2;
        playerInf.win = 2;

        NwServerNvnInfo info = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVNTutorialSceneMapAtlasId);
        info.nodeInfoList[2].forceOccupyvalue[SelForceID] = 1;
        info.nodeInfoList[3].forceOccupyvalue[SelForceID] = 1;
    }

    //拳皇怪（斗场）教程部分战斗特殊处理，因为直接通过服务器计算实在太麻烦了，还是利用客户端计算比较好。
    public static void HandleNVNTutorialBattle(int armyId, int fhId, int functionId)
    {
        // Fakes the server replies in order: an army-creation result reporting a skipped win with
        // 10 enemies and 0 of the player's units dead, then a battle-end award reply, then the
        // updated win counts.
        Sfs2X.Entities.Data.SFSObject tempobj = new Sfs2X.Entities.Data.SFSObject();
        tempobj.PutBool("IsOk", true);
        NwSlgArmy nwEnemyArmy = new NwSlgArmy();
        nwEnemyArmy.InitNVNTutorialEnemyArmy();
        // The cast to byte keeps only the low 8 bits of armyId.
        tempobj.PutByte("armyId", (byte)armyId);
        tempobj.PutSFSObject("enemyArmy", nwEnemyArmy.ToSFSObject());
        tempobj.PutSFSObject("myselfArmy", LobbyNetworkManager.playerArmy.GetArmy(armyId).ToSFSObject());
        tempobj.PutBool("skip", true);
        tempobj.PutInt("myselfDead", 0);
        tempobj.PutInt("enemyDead", 10);
        tempobj.PutBool("win", true);
        tempobj.PutInt("fid", fhId);
        tempobj.PutInt("tableId", functionId);
        LobbyNetworkManager.Instance.HandleNVNTutorialCreateSysArmyOk(tempobj);

        Sfs2X.Entities.Data.SFSObject tempobj2 = new Sfs2X.Entities.Data.SFSObject();
        tempobj2.PutBool("skip", true);
        LobbyNetworkManager.Instance.HandleNVNTutorialBattleEndAwardsOk(tempobj2);//加胜场奖励

        Sfs2X.Entities.Data.ISFSObject paramISFSObject = new Sfs2X.Entities.Data.SFSObject();

        PlayerNvnInfo clientPlayerNvnInfo = new PlayerNvnInfo();
        clientPlayerNvnInfo.FormSfsArray(LobbyNetworkManager.playerNvnInfo.ToSfsArray());

        NwPlayerNvnInfo playerInf = clientPlayerNvnInfo.GetNwPlayerNvnInfo(NVNTutorialSceneMapAtlasId, NVNTutorialSceneMapWarIndex);
        // Progress past ACTIVE_REWARD means this is the second win, so the two-win totals are
        // used; otherwise the one-win totals are used.
        if (CheckNVNTutorialFinished(NvNTutorialStep.ACTIVE_REWARD))
        {
            AddBattleWin2(playerInf);
        }
        else
        {
            AddBattleWin1(playerInf);
        }

        paramISFSObject.PutSFSArray("info", clientPlayerNvnInfo.ToSfsArray());

        paramISFSObject.PutSFSObject("playerMisc", LobbyNetworkManager.playerMisc.ToSFSObject());

        NetworkNVN.HandlerUpdatePlayerInfo(paramISFSObject);
    }

    /// <summary>
    /// 士兵到达
    /// </summary>
    public static void HandleArmyArrive(NwSlgArmy army, int fhID)
    {
        // Reacts only to the player's own army. Reaching node 2 during ACTIVE_REWARD, or node 3
        // during CONTRIBUTE_REWARD, moves the matching feature tutorial to Step1; DoNextStep
        // ignores the call unless that tutorial is active at Begin.
        if (CheckIsInNVNTutorial(NvNTutorialStep.ACTIVE_REWARD) && army.PlayerName == SlgManager.GetMySelfName() && fhID == 2)
        {
            FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNActivityReward, FeatureTutorial.Step.Step1);
        }

        if (CheckIsInNVNTutorial(NvNTutorialStep.CONTRIBUTE_REWARD) && army.PlayerName == SlgManager.GetMySelfName() && fhID == 3)
        {
            FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNContributeReward, FeatureTutorial.Step.Step1);
        }
    }

    //玩家战斗判据阶段，修改判据，及游戏状态等
    public static void HandleJudgement()
    {
        // Copies the state before the edits into oldInfo and after them into newInfo, so SlgGame
        // receives both. The player's force takes nodes 1 to 3 and node 4 becomes the only fight
        // node.
        NwServerNvnInfo info = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVNTutorialSceneMapAtlasId);
        NwServerNvnInfo oldInfo = new NwServerNvnInfo();
        NwServerNvnInfo newInfo = new NwServerNvnInfo();

        info.Clone(oldInfo);

        info.fightNodeList.Clear();
        info.fightNodeList.Add(4);
        info.m_judgement = 1;
        info.forceNodecount[EnemyForceID] = 1;
        info.forceNodecount[SelForceID] = 3;
        info.nodeInfoList[1].owner_forceid = SelForceID;
        info.nodeInfoList[2].owner_forceid = SelForceID;
        info.nodeInfoList[3].owner_forceid = SelForceID;
        // Empty arrays drop any stored occupancy values on nodes 1 and 2.
        info.nodeInfoList[1].forceOccupyvalue = new int[0];
        info.nodeInfoList[2].forceOccupyvalue = new int[0];

        // Recomputes vitality from the edited info because the node counts have changed.
        info.forceActivity[EnemyForceID] = ServerNvnInfo.GetForceVitalityRatio(info, EnemyForceID);
        info.forceActivity[SelForceID] = ServerNvnInfo.GetForceVitalityRatio(info, SelForceID);

        info.Clone(newInfo);
        SlgGame.Active.UpdateAllNvNData(oldInfo, newInfo);
    }

    //远征军离开
    public static void HandleArmyLeave(int armyID, int fhID)
    {
    }

    /// <summary>
    /// Builds an attack by force 2 with a fixed unit against the player's explore army, or else the
    /// first own army, at fight node 2. The result is stored in NvNPlayer, which ClearTutorialData
    /// later destroys.
    /// </summary>
    public static void CreateEnemy()
    {
        NwNvnBattleInfo info = new NwNvnBattleInfo();
        info.attack_froceId = 2;
        info.attack_unit_Id = 21000;
        info.attack_name = Global.GetString(1541);
        info.attack_name_Id = 39;//string 39 => 矮人		
        info.beAttack_froceId = SelForceID;

        NwSlgArmy beAttackArmy = SlgManager.GetExploreArmy();
        if (beAttackArmy == null)
        {
            List<NwSlgArmy> armyList = SlgManager.FindMySelfArmy();
            // The break takes only the first army; with no armies, beAttackArmy stays null and
            // reading its name below throws.
            foreach (NwSlgArmy army in armyList)
            {
                beAttackArmy = army;
                break;
            }
        }

        info.beAttack_unit_Id = GlobalFunction.GetMainUnitIDInArmy(beAttackArmy);
        info.beAttack_name = beAttackArmy.GetArmyName();
        info.beAttack_name_Id = beAttackArmy.m_armyNameId;
        info.beAttack_vip_level = beAttackArmy.m_ShadowVipLv;
        info.battleResult = false;
        info.fightNodeId = 2;
        info.serialnumber = 0;
        info.fightTime = 0;
        NvNPlayer = SlgManager.CreateNvNPlayer(info, false);
    }

    public static void ClearTutorialData()
    {
        // Destroys only the client object; the NvNPlayer reference itself stays set.
        if (NvNPlayer != null && NvNPlayer.m_clientPlayer != null)
        {
            NvNPlayer.m_clientPlayer.DestroySelf();
        }
    }

}
