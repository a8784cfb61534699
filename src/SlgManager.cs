/*
 * Holds the static, process-wide state of a strategy-map session and drives its lifecycle. This
 * state covers raid battle statistics, raid loot foothold lists, explore and PvE rewards, NvN
 * player data, battle-type flags and the army and foothold lists. Init resets per-entry flags and,
 * in raid mode, the statistics and loot; Clear tears down armies, footholds and mode-specific data
 * before switching mode through SetSlgMode. Update runs each tick: it advances every army list,
 * resolves finished foothold fights and ticks the mode-specific managers. GetMoveTime derives an
 * army's march time from game constants, privilege rates on both sides and the NvN click modifier.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class SlgManager : MonoBehaviour {

    public static PlayerInfo MySelfPlayerInfo;
    public static MapFunParam lastTipsMapFunParam;

    //===st_counter_raid 战报统计
    public static int m_combatCount = 0;
    public static int m_unitKillCount = 0;
    public static Dictionary<int, int> m_corpsKillCount = new Dictionary<int, int>(); //key:兵创建流id,value:贡献数量
    public static int m_unitLostCount = 0;
    public static Dictionary<int, int> m_corpsLostCount = new Dictionary<int, int>(); //key:兵创建流id,value:损失数量
    public static int m_combatWinCount = 0;
    public static int m_occupyCount = 0;
    public static int m_expGain = 0;
    public static int m_fameGain = 0;
    public static int m_goldLoot = 0;
    public static int m_woodLoot = 0;
    public static int m_stoneLoot = 0;
    public static int m_metalLoot = 0;
    public static bool m_itemLoot = false;
    public static bool m_cityLoot = false;

    //===其他战斗参数
    public static List<int> m_unitKillCountByArmy = new List<int>();
    public static List<int> m_unitLostCountByArmy = new List<int>();
    public static bool m_tutorialDummy = false;

    //===Raid战报统计
    public static bool AttackerWin = false;
    public static bool RaidEnemyAllRout = false;
    public static bool m_showCityLootTutorial = false;
    public static bool m_showResLootTutorial = false;

    public static bool isCheckRaidPress = false;
    public static string LastBattleSceneName = string.Empty;

    //===验证数据
    public static float m_enterTime;
    public static bool m_hasInitAi = false;
    //时间验证用参数
    public static float m_restTime;
    public static float m_adjustTime = 0;

    public static bool IsInNewRaid = false;
    public static List<int> MyselfArmyNewRaidDefeatedFlag = new List<int>();
    public static List<int> EnemyArmyNewRaidDefeatedFlag = new List<int>();

    public static List<int> m_raidLootOriginalFootholdIds = new List<int>();       // 只读, 此次Raid所有可抢据点
    public static List<int> m_raidLootCurrentFootholdIds = new List<int>();        // 可抢的据点 (有可能包含部队正在行军的据点)
    public static List<int> m_raidPendingFootholdIds = new List<int>();            // 因为某据点有部队正在行军而暂时列入等待的ID。这些据点行军完毕后会移动到可抢据点列表中。
    public static List<int> m_raidLootedFootholdIds = new List<int>();             // 已经被劫掠过的据点

    private static List<byte> m_delayAddResModelId = new List<byte>();
    private static List<float> m_delayAddResModelTimer = new List<float>();
    public static List<ClientArmyData> m_thiefList = new List<ClientArmyData>();
    public static bool m_firstThiefFlag = false;

    public static int         m_raidLootNum = 0;
    public static int         m_raidTodayNum = 0;
    public static int         m_raidGainSoulNum = 0;
    public static int         m_raidMaxSoulNum = 0;

    private static int curExploreFunID = 0;
    private static int curExploreCancelFunID = 0;
    private static int curExploreMsgFunID = 0;
    private static int curExploreFhID = 0;
    private static int curExploreArmyID = 0;

    public static bool locOverShowed = false;

    /// <summary>
    /// 探索 占领记录（已发送）
    /// </summary>
    public static List<byte> sentExploreOccupyFhId = new List<byte>();
    /// <summary>
    /// 探索 占领记录（已接收）
    /// </summary>
    public static List<byte> receivedExploreOccupyFhId = new List<byte>();

    public static Dictionary<int, int> pveResDic = new Dictionary<int, int>();
    public static Dictionary<int, int> pveItemDic = new Dictionary<int, int>();
    public static List<EquipItem> pveEquipList = new List<EquipItem>();
    public static bool exploreBattleWin = false;

    public static int exploreCommandPointConsume = 0;
    public static int exploreCount = 0;
    public static bool exploreFirstEntry = false;

    public static Dictionary<int, int> pveExtraResData = new Dictionary<int, int>();
    public static ExploreResData exploreResData = new ExploreResData();
    private static bool m_isNeedUpdateNvnIcon = true;

    public static List<ClientArmyData> m_NvNPlayerList = new List<ClientArmyData>();
    public static Dictionary<int, NwNvnBattleInfo> m_serverNvNPlayerData = new Dictionary<int, NwNvnBattleInfo>();
    public static Dictionary<string, NwNvnBattleInfo> m_serverNvnPlayerDataWithoutNpc = new Dictionary<string, NwNvnBattleInfo>();
    public static List<int> m_usedNvNPlayer = new List<int>();
    public static float curNvNPlayerUpdateTime = 0;
    public static float curNvNPlayerAddTime = 0;

    public static int lastLordLvl = 1;
    public static LossType lossType = LossType.NONE;

    /// <summary>
    /// Backing value for MaxMyselfArmyCapacity, starting at 100; the property setter stores any
    /// value without clamping.
    /// </summary>
    private static int m_maxMyselfArmyCapacity = 100;

    public static int MaxMyselfArmyCapacity {
        get { return m_maxMyselfArmyCapacity; }
        set { m_maxMyselfArmyCapacity = value; }
    }

    /// <summary>
    /// Backing value for MaxEnemyArmyCapacity, also starting at 100 and likewise set without
    /// clamping.
    /// </summary>
    private static int m_maxEnemyArmyCapacity = 100;

    public static int MaxEnemyArmyCapacity {
        get { return m_maxEnemyArmyCapacity; }
        set { m_maxEnemyArmyCapacity = value; }
    }
    public static NwSlgArmy Attacker = null;
    public static NwSlgArmy BeAttacker = null;
    public static bool IsBeAttackerOnline = false;
    public static bool IsReadyToBattle = false;
    public static float BattleMeshOffset = 1f;
    public static bool CombatRewardArrived = false;
    public static bool CombatArmyInfoArrived = false;
    public static int[] CombatResIdArray = null;
    public static int[] CombatResNumArray = null;
    public static int[] CombatItemIdArray = null;
    public static int[] CombatItemNumArray = null;
    public static bool CombatIsBattleSkip = false;
    public static int CombatArmyLost = 0;
    public static bool CombatWin = false;
    public static int CombatNpcId = 0;
    public static string CombatArmyConstitution = string.Empty;
    public static Dictionary<int, int> CombatCommandSkillCount = new Dictionary<int, int>();
    public static List<int> CombatRelicComsume = new List<int>();

    public static List<ClientArmyData> m_eeFrinedList = new List<ClientArmyData>();
    public static List<ServerExtraEnemyHistory> m_eeHistory = new List<ServerExtraEnemyHistory>();
    private static NwSlgArmy myExtraEnemy;
    public static bool isExtraBattle = false;       //是否为死亡圣殿
    public static int selExtraEnemyId = 0;          //圣殿层数，ExtraEnemy.csv:id
    private static float eefStartTime = 0;          //获取好友列表时间
    private static float eefStartUpdateTime = 10 ;  //战斗结束后强制刷新

    public static bool isAncientTowerBattle = false;// 远古武神塔战斗
    public static bool isBossRushBattle = false;    // BossRush战斗
    public static int selBossRushId = 0;            //bossRush，BossStage.csv:id

    public static bool isLadderBattle = false;      //竞技场关卡
    public static int LadderRankUp = 0;             //竞技场胜利后排名上升

    public static bool isBuilding = false;

    #region 大地图进攻模式单据点 战斗用参数

    public static int PVE_ATLARS_ID
    {
        get { return m_pve_atlars_id; }
        set { m_pve_atlars_id = value; }
    }
    public static int PVE_MAP_ID
    {
        get { return m_pve_map_id; }
        set { m_pve_map_id = value; }
    }
    public static int NVN_MAP_ID
    {
        get { return m_nvn_map_id; }
        set { m_nvn_map_id = value; }
    }

    private static int m_pve_atlars_id = 0;
    private static int m_pve_map_id = 0;
    private static int m_nvn_map_id = 0;

    public static int PLAYER_FORCE_ID = 0;
    public static bool IS_NVN_MAP = false;
    public static int NVN_MAP_ATLARS = 0;
    public static int NVN_MAP_WARINDEX = 0;
    public static int CUR_MAP_TEMPLET = 0;

    /// <summary>
    /// Every assignment, even one that leaves the value unchanged, writes the setting out through
    /// PlayerSetting.SaveSkipBattle. Assigning m_isSkipBattle directly changes the flag without
    /// saving it.
    /// </summary>
    public static bool IsSkipBattle
    {
        get { return m_isSkipBattle; }
        set 
        { 
            m_isSkipBattle = value;
            PlayerSetting.SaveSkipBattle();
        }
    }
    private static bool m_isSkipBattle = false;

    #endregion

    #region NVN节点修饰符
    /// <summary>
    /// m_nvn_fix_time is the accumulated move-time reduction in seconds, and m_nvn_fix_time_nodeId
    /// is the node it was built up on. The id is stored as a float and compared against the int
    /// passed to AddNvnMoveTimeFix.
    /// </summary>
    private static float m_nvn_fix_time = 0;
    private static float m_nvn_fix_time_nodeId = 0;
    private static float NVN_CLICK_FIX_MOVE_TIME = 0.25f;
    private static float NVN_MAX_FIX_MOVE_TIME = 1f;

    //NVN点修饰符
    public static void ClearNvnMoveTimeFix()
    {
        m_nvn_fix_time = 0f;
        m_nvn_fix_time_nodeId = 0;
    }

    /// <summary>
    /// The first call for a node only records the node and resets the bonus to 0. Each further call
    /// for the same node adds 0.25, capped at 1. Example: five calls on node 5 give 0, 0.25, 0.5,
    /// 0.75, 1.0, and a sixth stays at 1.0. A call for node 6 then drops the bonus back to 0.
    /// </summary>
    public static void AddNvnMoveTimeFix(int id)
    {
        if (m_nvn_fix_time_nodeId != id)
        {
            m_nvn_fix_time_nodeId = id;
            m_nvn_fix_time = 0f;
        }
        else
        {
            m_nvn_fix_time += NVN_CLICK_FIX_MOVE_TIME;
            if (m_nvn_fix_time > NVN_MAX_FIX_MOVE_TIME)
            {
                m_nvn_fix_time = NVN_MAX_FIX_MOVE_TIME;
            }
        }
    }

    /// <summary>
    /// GetMoveTime subtracts this value from the march time of the player's own armies in NvN mode.
    /// </summary>
    public static float GetNvnMoveTimeFix()
    {
        return m_nvn_fix_time;
    }
    #endregion

    /// <summary>
    /// Resets the current explore ids, marks exploring as finished and empties the explore result
    /// lists and PvE reward collections. The reward collections are null-checked, while
    /// exploreResData's lists and pveExtraResData are cleared without a check.
    /// </summary>
    private static void ClearPveData()
    {
        curExploreFunID = 0;
        curExploreMsgFunID = 0;
        curExploreFhID = 0;
        curExploreArmyID = 0;
        BuildFunctionClass.ExploreFinished = true;
        locOverShowed = false;

        exploreResData.resList.Clear();
        exploreResData.troopList.Clear();
        exploreResData.troopChangeList.Clear();
        pveExtraResData.Clear();

        if(pveResDic != null)
        {
            pveResDic.Clear();
        }

        if (pveItemDic != null)
        {
            pveItemDic.Clear();
        }

        if (pveEquipList != null)
        {
            pveEquipList.Clear();
        }
    }

    /// <summary>
    /// UpdateFootHold and UpdateArmy iterate these two lists each tick, and Clear empties both.
    /// m_bfManager is ticked only in self and PvE modes.
    /// </summary>
    static List<NwFoothold> m_fhList = new List<NwFoothold>();
    static List<NwSlgArmy> m_pdList = new List<NwSlgArmy>();
    public static BuildFunctionManager m_bfManager = new BuildFunctionManager();

    private static bool m_IsInit = false;
    private static string m_mySelfName = string.Empty;
    private static Global.FthOwnerType m_myForces = Global.FthOwnerType.Forces_1;

    #region UI参数
    public static int BattlePower = 23;
    public static int SceneDropId = 2;
    public static int NodeId = 20;
    #endregion

    public static int E_RaidEnemyCityFootholdId = 0;
    public static bool Is_NeedOpenWorldMap = false;

    /// <summary>
    /// Resets the selected army and all battle-type flags on every entry. Statistics, the AI-init
    /// flag, the raid-press flag and loot are reset only when the current mode is raid. It finally
    /// unpauses through Resume and always returns true.
    /// </summary>
    public static bool Init() {
        m_IsInit = true;
        m_selectArmy = null;
        exploreBattleWin = false;
        m_firstThiefFlag = false;
        selExtraEnemyId = 0;
        isExtraBattle = false;
        isAncientTowerBattle = false;
        isBossRushBattle = false;
        isLadderBattle = false;
        LadderRankUp = 0;
        isBuilding = false;

        if (IsInRaidMode()) {
            ClearStatistics();
            m_hasInitAi = false;
            isCheckRaidPress = false;
            ClearLoot();
        }

        SwitchCityArrow(false);
        if (IsInRaidMode() || IsInPvEMode() || IsInNVNMode())
        {
            Operation = OperationType.ArmyOnly;
        }
        else if (IsInSelfMode())
        {
            Operation = OperationType.ArmyAndBuilding;
        }
        Operation = OperationType.ArmyOnly;
        // In self mode, this block also leaves NvN map state and resets the lobby command-slot
        // flag.
        if (IsInSelfMode())
        {
            IS_NVN_MAP = false;
            LobbyNetworkManager.Instance.ResetCmdSlotFlag();
        }
        Resume();
        return true;
    }

    public static bool IsInit() {
        return m_IsInit;
    }
    /// <summary>
    /// Resets the lose and end battle markers on every army in m_pdList.
    /// </summary>
    static void ClearArmyResult() {
        foreach (NwSlgArmy army in m_pdList) {
            army.isBattleLose = false;
            army.isBattleEnd = false;
        }
    }

    /// <summary>
    /// Resets the same battle-type flags as Init, without touching any other session state.
    /// </summary>
    public static void ClearBattleMark()
    {
        isAncientTowerBattle = false;
        isExtraBattle = false;
        selExtraEnemyId = 0;
        isBossRushBattle = false;
        isLadderBattle = false;
        LadderRankUp = 0;
    }

    /// <summary>
    /// Checks the mode being left with IsInRaidMode, IsInPvEMode and IsInNVNMode before
    /// SetSlgMode(mode) runs. Moving SetSlgMode earlier would make these checks clear data for the
    /// new mode instead. A raid exit destroys its armies, while any other exit clears statistics
    /// instead.
    /// </summary>
    public static void Clear(SlgMode mode) {
        Resume();
        if (IsInRaidMode()) {
            DestroyArmies();
        }
        else{
            ClearStatistics();
        }
        m_bfManager.ClearAllFunction();
        m_fhList.Clear();
        m_pdList.Clear();
        m_mySelfName = string.Empty;
        // From this point IsInit reports false until Init runs again.
        m_IsInit = false;
        SlgCameraControl.m_wheelScale = 0;
        SlgCameraControl.m_lastAttackPos = Global.InvalidPosition;

        // Explore rewards and extra-enemy friends are dropped only when leaving PvE or self mode.
        // NvN server data is dropped only when leaving NvN mode.
        if(IsInPvEMode() || IsInSelfMode()){
            ClearPveData();
            ClearEEFriend();
        }
        if (IsInNVNMode())
        {
            ClearNvnPlayerData();
        }
        SetSlgMode(mode);
        IsInNewRaid = false;
        ClearArmyResult();
        DestroyAllNvNPlayer();
        DestroyExtraEnemy();
        FeatureTutorial.ClearData();
        m_isNeedUpdateNvnIcon = true;
        lossType = LossType.NONE;
        exploreCommandPointConsume = 0;
        exploreCount = 0;
        exploreFirstEntry = false;
        SoundManager.Active.StopAllSoundEffect();
        SoundManager.Active.StopBGM(0f);
        m_adjustTime = 0f;

        // The UI manager may not exist, for example outside the battle scene, so its skip and
        // crash flags are reset only when it is present.
        if (UiSlgBaseManager.Active)
        {
            UiSlgBaseManager.Active.SkipBattle = false;
            UiSlgBaseManager.Active.CrashBattle = false;
        }
        UIShowSequence.Clear();

        ClearAncientTower();
        RaidEnemyAllRout = false;
    }

    /// <summary>
    /// Empties only the server-reported NvN records and the used-player ids, leaving
    /// m_NvNPlayerList as it is.
    /// </summary>
    public static void ClearNvnPlayerData()
    {
        m_serverNvNPlayerData.Clear();
        m_serverNvnPlayerDataWithoutNpc.Clear();
        m_usedNvNPlayer.Clear();
    }

    /// <summary>
    /// Pause and Resume differ only in the value they write. In raid mode with an active SlgGame,
    /// both also refresh the player's army UI so it matches the new pause state.
    /// </summary>
    static private bool isPaused = false;
    public static bool IsPaused {
        get { return isPaused; }
    }
    public static void Pause() {
        isPaused = true;
        if (IsInRaidMode() && SlgGame.Active) {
            LobbyNetworkManager.UpdatePlayerArmyUI();
        }
    }
    public static void Resume() {
        isPaused = false;
        if (IsInRaidMode() && SlgGame.Active) {
            LobbyNetworkManager.UpdatePlayerArmyUI();
        }
    }
    /// <summary>
    /// Runs the delayed resource models first, then all army lists, then foothold fights. Build
    /// functions tick only in self or PvE mode. NvN players are added only once the game has
    /// started, and extra-enemy friends and the level-up check run only in self mode. The isPaused
    /// flag is not checked here.
    /// </summary>
    public static void Update(float detalTime) {
        UpdateDelayAddRaidResModel();

        UpdateArmy(detalTime);
        UpdateFootHold(detalTime);
        if (IsInSelfMode() || IsInPvEMode()) {
            if (m_bfManager != null) {
                m_bfManager.UpdateManager(detalTime); }
        }

        if (IsInNVNMode())
        {
            if (SlgGame.Active && SlgGame.Active.isStart)
            {
                UpdateNvNPlayer(DataTables.GameConst.NVN_PlayerAddNum, false);
            }
        }

        if(IsInSelfMode())
        {
            UpdateEEFriend();
            CheckLvlUp();
        }
    }

    /// <summary>
    /// Starts from the PvE or NvN base time, and a thief replaces it with the RaidThiefMoveTime
    /// config. A privilege rate in percent then shortens the time by dividing by 1 + rate/100. For
    /// example, 10 s with rate 25 becomes 10 / 1.25 = 8 s.
    /// </summary>
    public static float GetMoveTime(NwSlgArmy army) {
        float moveTime = DataTables.GameConst.SLG_PVEMoveTime;
        if (IsInNVNMode())
        {
            moveTime = DataTables.GameConst.SLG_NVNMoveTime;
        }

        bool bmySelf = (army.ArmyOwnerType == GetMyForcesId());
        bool isThief = army.m_clientPlayer.IsThief;
        if(isThief)
            moveTime = Global.GetGameConfig(Global.GameConfigType.RaidThiefMoveTime, 0);

#region for Privilege
        float rate = 0;
        float invalid = 0;
        // The player's own armies, excluding NvN and EEF players, take the own privilege: worker
        // speed for thieves, army speed otherwise. In raid mode the enemy's matching "invalid"
        // privilege cancels it.
        if (bmySelf && !army.m_clientPlayer.IsNvNPlayer && !army.m_clientPlayer.IsEEFPlayer)
        {
            if (isThief)
            {
                LobbyNetworkManager.playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.MySelfWorkerSpeed, ref rate);
                if (IsInRaidMode() && LobbyNetworkManager.enemyPlayerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.EnemyArmyWorkInvalid, ref invalid))
                {
                    rate = 0;
                }
            }
            else
            {
                LobbyNetworkManager.playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.MySelfArmySpeed, ref rate);
                if (IsInRaidMode() && LobbyNetworkManager.enemyPlayerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.EnemyArmySpeedInvalid, ref invalid))
                {
                    rate = 0;
                }
            }
        }
        else if (IsInRaidMode())
        {
            LobbyNetworkManager.enemyPlayerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.MySelfArmySpeed, ref rate);
            if (IsInRaidMode() && LobbyNetworkManager.playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.EnemyArmySpeedInvalid, ref invalid))
            {
                rate = 0;
            }
        }

        moveTime /= (1f + rate / 100f);
#endregion

        // Subtracts the click modifier, but never lets the time drop below 0.5 s. For example, 2 s
        // minus a 1 s modifier gives 1 s, while 1.2 s minus 1 s gives 0.2 s, which is raised to
        // 0.5 s.
        if (IsInNVNMode() && bmySelf && !army.m_clientPlayer.IsNvNPlayer)
        {
            //我的部队，影响速度
            moveTime -= GetNvnMoveTimeFix();
            if (moveTime < 0.5f)
            {
                moveTime = 0.5f;
            }
        }
        return moveTime;
    }

    /// <summary>
    /// For each foothold under attack, CheckOnlyOneForcesArmy reports when only one force's armies
    /// remain and which owner that is. IsAttack is cleared first, so the AttackEnd build event and
    /// the BattleEnd notifications fire once per fight. SlgGame.Active must be non-null when that
    /// happens.
    /// </summary>
    static void UpdateFootHold(float time) {
        foreach (NwFoothold fh in m_fhList) {
            if (fh.IsAttack)
            {
                Global.FthOwnerType ownerType;
                if (CheckOnlyOneForcesArmy(fh, out ownerType))
                {
                    fh.IsAttack = false;
                    BuildEventParam eventParam = new BuildEventParam();
                    eventParam.fhid = fh.m_id; ;
                    ProcessProductBuildEvent(Global.BF_Trigger.AttackEnd, eventParam);

                    // 流程走完再进行攻购完毕后续处理
                    for(int i = 0; i < SlgGame.Active.GetManageAiList().Count; i++)
                        SlgGame.Active.GetManageAiList()[i].BattleEnd(fh.m_id, ownerType);
                }
            }
        }
    }

    /// <summary>
    /// Destroys each thief that is in the ROB state, passes CheckLogicUpdateOk for this tick, and
    /// still has a client player flagged as thief. Update does not call this method.
    /// </summary>
    public static void UpdateRobThief(float time) {
        for (int idx = 0; idx < m_thiefList.Count; ++idx) {
            ClientArmyData armyData = m_thiefList[idx];
            NwSlgArmy army = armyData.playerData;
            if (army.ArmyState == NwSlgArmy.State.ROB &&
                CheckLogicUpdateOk(army, time) &&
                army.m_clientPlayer &&
                army.m_clientPlayer.IsThief)
                DestroyThief(army.m_clientPlayer, false);
        }
    }

    /// <summary>
    /// Advances armies in a fixed order: the main list, then thieves, then NvN players, then
    /// extra-enemy friends, then the single extra enemy, which is skipped when GetExtraEnemy
    /// returns null.
    /// </summary>
    static void UpdateArmy(float time) {
        for (int i = 0; i < m_pdList.Count; ++i) {
            NwSlgArmy army = m_pdList[i];
            UpdateArmy(army, time);
        }

        for (int i = 0; i < m_thiefList.Count; ++i) {
            NwSlgArmy army = m_thiefList[i].playerData;
            UpdateArmy(army, time);
        }

        for (int i = 0; i < m_NvNPlayerList.Count; ++i)
        {
            NwSlgArmy army = m_NvNPlayerList[i].playerData;
            UpdateArmy(army, time);
        }

        for(int i = 0; i < m_eeFrinedList.Count; i++)
        {
            NwSlgArmy army = m_eeFrinedList[i].playerData;
            UpdateArmy(army, time);
        }

        ClientArmyData extraEnemy = GetExtraEnemy();
        if (extraEnemy != null)
        {
            NwSlgArmy army = extraEnemy.playerData;
            UpdateArmy(army, time);
        }
    }

    /// <summary>
    /// Stays self-territory mode until SetSlgMode changes it. Clear calls SetSlgMode only after its
    /// mode-dependent cleanup.
    /// </summary>
    private static SlgMode SlgManagerMode = SlgMode.Network_Myself_Terr_Mode;

    public static List<SlgManageAi> m_manageAiList = new List<SlgManageAi>();

    public static NwSlgArmy m_selectArmy = null;
    public static NwSlgArmy m_lastCancleArmy = null;
    /// <summary>
    /// Starts as ArmyAndBuilding, but Init assigns ArmyOnly on every call.
    /// </summary>
    public static OperationType Operation = OperationType.ArmyAndBuilding;
}
