/*
 * Keeps the shared static state of SlgManager up to date during raids, NvN and exploration. Server
 * foothold-function data is parsed onto footholds and rebuilt through m_bfManager. Army checks
 * decide whether a stopped army fights an enemy player or robs enemy carriers. Raid counters are
 * zeroed by ClearStatistics, increased by AddLootStatistic and read by the end, win and analytics
 * checks, while m_enterTime and m_adjustTime drive the countdown. Carriers are spawned from a
 * foothold's resource model into m_thiefList and destroyed with a loot message, and the parallel
 * id/timer lists schedule resource models to return.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelbeRio.Table;


public partial class SlgManager : MonoBehaviour {
  // 以下此方法均为兵法变化所调用

  public static void ProcessFootholdAddExFun(int fhId, Sfs2X.Entities.Data.ISFSObject fhfObj)
  {
    // When no build-function manager exists, incoming function data is dropped entirely; it is not
    // even stored on the foothold.
    if (m_bfManager != null)
    {
      NwFoothold fh = FindFhDataById(fhId);
      if (fh != null)
      {
        // The SFS data is parsed onto the foothold first, so ReSetFunction rebuilds from the new
        // values rather than the old ones.
        fh.FromFunctionSFSObject(fhfObj);
        m_bfManager.ReSetFunction(fh);
      }
    }
  }

  /// <summary>
  /// Same body as the add handler, so an update also re-parses the full object and rebuilds the
  /// functions.
  /// </summary>
  public static void ProcessFootholdUpdateFun(int fhId, Sfs2X.Entities.Data.ISFSObject fhfObj)
  {
    if (m_bfManager != null)
    {
      NwFoothold fh = FindFhDataById(fhId);
      if (fh != null)
      {
        fh.FromFunctionSFSObject(fhfObj);
        m_bfManager.ReSetFunction(fh);
      }
    }
  }
  
  /// <summary>
  /// The army joins m_pdList before its state is checked, so even a routed army is tracked. Only in
  /// NvN or self mode is a ROUT army turned idle; in other modes it keeps ROUT.
  /// </summary>
  public static void AddNewPlayerArmy(NwSlgArmy playerArmy)
  {
    m_pdList.Add(playerArmy);
    if (playerArmy.ArmyState == NwSlgArmy.State.ROUT)
    {
      if (IsInNVNMode() || IsInSelfMode())
      {
        ChangeToIdle(playerArmy);
      }
    }
  }

  /// <summary>
  /// Build triggers are silently discarded when m_bfManager is null.
  /// </summary>
  public static void ProcessProductBuildEvent(Global.BF_Trigger trigger, BuildEventParam eventParam)
  {
    if (m_bfManager != null)
    {
      m_bfManager.ProductEvent(trigger, eventParam);
    }
  }

  // 以下为战斗与掠夺相关逻辑
  public static bool HasArmyInShow()
  {
    // Returns at the first own-force army in SHOW state; an empty list or no match gives false.
    for (int i = 0; i < m_pdList.Count; i++)
    {
      NwSlgArmy army = m_pdList[i];
      if (army.ArmyOwnerType == GetMyForcesId())
      {
        if (army.ArmyState == NwSlgArmy.State.SHOW)
        {
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Order matters: a moving army never starts anything, and an enemy player on the foothold takes
  /// priority over carriers, which are only checked when no enemy player is there. Returns false
  /// when the foothold id is unknown.
  /// </summary>
  public static bool CheckNextBattle(NwSlgArmy army)
  {
    if (army.isMoving)
    {
      return false;
    }

    NwFoothold fh = FindFhDataById(army.m_curFhId);
    if (fh != null)
    {
      NwSlgArmy enemyPlayer = FindEnemyPlayerWithFhId(army.m_curFhId, army.ArmyOwnerType);
      if (enemyPlayer != null)
      {
        // The foothold is flagged as under attack before the raid-press check runs.
        fh.IsAttack = true;
        CheckIsRaidPress(army, enemyPlayer);
        return true;
      }

      // Count is read with no null check, so this lookup must return a list, possibly empty.
      List<NwSlgArmy> enemyThiefList = FindEnemyThiefWithFhId(army.m_curFhId, army.ArmyOwnerType);
      if (enemyThiefList.Count > 0)
      {
        // Battle state is reset and the loot points re-initialised before the army and every
        // carrier on the foothold are switched to ROB together.
        Resume();
        ClearAttacker();
        
        InitRaidLoot();

        ChangeToRob(army);
        for (int i = 0; i < enemyThiefList.Count; i++)
        {
          ChangeToRob(enemyThiefList[i]);
        }
        return true;
      }
    }

    return false;
  }

  #region 统计相关

  /// <summary>
  /// Each corps from Dwarf up to, but not including, CorpsNum gets a zero entry keyed by
  /// GetCorpsId, so later code can add to an existing key. The per-army lists get one zero per
  /// player army; with 3 armies both become [0,0,0].
  /// </summary>
  public static void ClearStatistics()
  {
    m_combatCount = 0;

    m_unitKillCount = 0;
    m_corpsKillCount.Clear();
    for (Actor.Corps corp = Actor.Corps.Dwarf; corp < Actor.Corps.CorpsNum; corp++)
    {
      m_corpsKillCount[GlobalFunction.GetCorpsId(corp)] = 0;
    }
    m_unitLostCount = 0;
    m_corpsLostCount.Clear();
    for (Actor.Corps corp = Actor.Corps.Dwarf; corp < Actor.Corps.CorpsNum; corp++)
    {
      m_corpsLostCount[GlobalFunction.GetCorpsId(corp)] = 0;
    }

    m_combatWinCount = 0;
    m_occupyCount = 0;

    m_expGain = 0;
    m_fameGain = 0;
    m_goldLoot = 0;
    m_woodLoot = 0;
    m_stoneLoot = 0;
    m_metalLoot = 0;
    m_itemLoot = false;
    m_cityLoot = false;

    m_unitKillCountByArmy.Clear();
    m_unitLostCountByArmy.Clear();
    for (int i = 0; i < LobbyNetworkManager.playerArmy.GetArmyNum(); i++)
    {
      m_unitKillCountByArmy.Add(0);
      m_unitLostCountByArmy.Add(0);
    }
  }

  public static void AddLootStatistic(PlayerRes res)
  {
    if (res != null)
    {
      // Walks the enum values from GOLD to TREASURE inclusive by integer cast, so every value in
      // that range is queried; only positive amounts are counted. PostLoot runs once after the
      // loop, not per resource.
      for (int i = (int)PlayerRes.RES_TYPE.GOLD; i <= (int)PlayerRes.RES_TYPE.TREASURE; i++)
      {
        int num = res.GetResNum((PlayerRes.RES_TYPE)i);
        if (num > 0) AddLootStatistic(i, num);
      }
      PostLoot();
    }
  }

  /// <summary>
  /// ids[i] is paired with nums[i], so nums must be at least as long as ids or indexing throws.
  /// </summary>
  public static void AddLootStatistic(int[] ids, int[] nums)
  {
    if (ids != null && nums != null)
    {
      for (int i = 0; i < ids.Length; i++)
      {
        AddLootStatistic(ids[i], nums[i]);
      }
      PostLoot();
    }
  }

  // 所有统计发送完成后调用一次
  private static void PostLoot()
  {

  }

  // 检查是否全部城点和资源点都拿了，如果全部拿了则结束战斗
  public static void CheckAndProcessRaidEnd()
  {
    // The raid ends when either all enemy resources are used up or the looted count equals the
    // original count. Only counts are compared, not ids. For example, an original list [city, 4,
    // 7] and three looted ids end the raid. Nothing happens without an active SlgGame.
    if (CheckAvaiableLootZero() || m_raidLootOriginalFootholdIds.Count == m_raidLootedFootholdIds.Count)
    {
      if (SlgGame.Active)
      {
        SlgGame.Active.HandleRaidEnd(SlgGame.RaidEndType.ResLoot);
      }
    }
  }

  // 检查敌方可掠夺资源是否已全部被掠夺
  public static bool CheckAvaiableLootZero()
  {
    // 敌方拥有的资源数据
    int restGoldNum = LobbyNetworkManager.enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.GOLD) - m_goldLoot;
    int restStoneNum = LobbyNetworkManager.enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.EXP) - m_stoneLoot;
    int restWoodNum = LobbyNetworkManager.enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.WOOD) - m_woodLoot;
    int restMetalNum = LobbyNetworkManager.enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.METAL) - m_metalLoot;

    // True only when all four remainders are zero or below. Example: gold 500 with 500 looted
    // gives 0, but wood 100 with 40 looted leaves 60 and keeps the result false.
    if (restGoldNum <= 0 && restStoneNum <= 0 && restWoodNum <= 0 && restMetalNum <= 0)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// A raid counts as won only through the city-loot flag; resource totals play no part.
  /// </summary>
  public static bool CheckRaidWin()
  {
    return m_cityLoot;
  }

  /// <summary>
  /// Logs only in raid mode. The final argument is true while the player's raid count is at or
  /// below the configured Raid_Soul_Time value.
  /// </summary>
  public static void LogEventRaidEnd(string cause)
  {
    if (IsInRaidMode())
    {
      // 战斗次数
      AnalyticsManager.LogEventRaidEnd(cause, LobbyNetworkManager.playerInfo.GetLordLevel(),
                                       LobbyNetworkManager.enemyPlayerInfo.GetLordLevel(),
                                       LobbyNetworkManager.enemyPlayerArmy.GetArmyNum(),
                                       CheckRaidWin(), m_combatCount,
                                       m_raidLootOriginalFootholdIds.Count,
                                       m_raidLootedFootholdIds.Count,
                                       GetUsedMinute(),
                                       LobbyNetworkManager.playerMisc.m_raidCount <= (int)Global.GetGameConfig(Global.GameConfigType.Raid_Soul_Time, 0)
                                       );

      // AI角色掠夺信息
      AnalyticsManager.LogEventRaidEndLoot(LobbyNetworkManager.playerInfo.GetLordLevel(),
                                           LobbyNetworkManager.enemyPlayerInfo.GetLordLevel(),
                                           m_unitLostCount, CheckRaidWin(), m_goldLoot, m_woodLoot,
                                           m_metalLoot, m_expGain, m_itemLoot, LobbyNetworkManager.raidItemId,
                                           LobbyNetworkManager.raidItemCount);
    }
  }
  #endregion


  #region 统计计算用的方法
  /// <summary>
  /// Elapsed minutes are the table's total seconds minus the remaining seconds, divided by 60 and
  /// rounded up. Example: 5 minutes gives 300 s; with 170 s left, (300-170)/60 ≈ 2.17, which
  /// becomes 3.
  /// </summary>
  public static int GetUsedMinute()
  {
    return Mathf.CeilToInt((DataTables.GameConst.SLG_RaidTimeInMinute * 60 - GetRestTime()) / 60);
  }

  /// <summary>
  /// Outside raid mode nothing is counted. Ids with no branch, such as TREASURE, are dropped
  /// without effect.
  /// </summary>
  public static void AddLootStatistic(int id, int num)
  {
    if (!IsInRaidMode())
    {
      return;
    }
    if (id == (int)PlayerRes.RES_TYPE.GOLD)
    {
      m_goldLoot += num;
    }
    else if (id == (int)PlayerRes.RES_TYPE.EXP)
    {
      m_stoneLoot += num;
    }
    else if (id == (int)PlayerRes.RES_TYPE.WOOD)
    {
      m_woodLoot += num;
    }
    else if (id == (int)PlayerRes.RES_TYPE.METAL)
    {
      m_metalLoot += num;
    }
    else if (id == (int)PlayerRes.RES_TYPE.LORD_EXP)
    {
      m_expGain += num;
    }
    else if (id == (int)PlayerRes.RES_TYPE.LORD_EXP)
    {
      m_fameGain += num;
    }
  }

  /// <summary>
  /// Remaining seconds equal the configured limit minus real time since entry plus the adjustment.
  /// Example: a 3-minute limit gives 180 s; entry at 100 s, now 160 s and adjustment 20 give
  /// 180-(60+20)=100. Negative values clamp to 0. Before StartRaid stamps m_enterTime, the full
  /// table time is returned.
  /// </summary>
  public static float GetRestTime()
  {
    if (m_enterTime > 0)
    {
      float timeLimit = Global.GetGameConfig(Global.GameConfigType.RaidTime, 0);
      float rest = timeLimit * 60 - (Time.realtimeSinceStartup - m_enterTime + m_adjustTime);
      return rest <= 0 ? 0 : rest;
    }
    return DataTables.GameConst.SLG_RaidTimeInMinute * 60;
  }

  /// <summary>
  /// The second RaidTime config value is a threshold in minutes; with 1, the warning starts once 60
  /// s or fewer remain.
  /// </summary>
  public static bool ReachWarningTiming()
  {
    float rest = GetRestTime();
    float timing = Global.GetGameConfig(Global.GameConfigType.RaidTime, 1);
    if (rest <= timing * 60)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// A positive value shortens the countdown because GetRestTime subtracts m_adjustTime as extra
  /// elapsed time.
  /// </summary>
  public static void DecreaseRaidTime(float time)
  {
    m_adjustTime += time;
  }

  /// <summary>
  /// Armies are only toggled while both Attacker and BeAttacker are set; if either is null, no army
  /// in m_pdList changes. On show, each carrier is reactivated and animated, and one with no path
  /// that is neither IDLE nor ROB is routed to its owner's entrance foothold. On hide, every
  /// carrier stops, but ROB carriers stay visible.
  /// </summary>
  public static void SwitchOtherArmy(bool b)
  {
    for (int i = 0; i < m_pdList.Count; i++)
    {
      if (Attacker != null && m_pdList[i] != Attacker && BeAttacker != null && m_pdList[i] != BeAttacker)
      {
        m_pdList[i].m_clientPlayer.SetActive(b);
      }
    }

    for (int i = 0; i < m_thiefList.Count; i++)
    {
      if (b)
      {
        m_thiefList[i].SetActive(b);
        m_thiefList[i].StartPlayAnimation();

        if (i < m_thiefList.Count)
        {
          if (m_thiefList[i].GetMovePath() == null || m_thiefList[i].GetMovePath().Count == 0)
          {
            if (m_thiefList[i].playerData.ArmyState != NwSlgArmy.State.IDLE && m_thiefList[i].playerData.ArmyState != NwSlgArmy.State.ROB)
            {
              ProcessPlayerMove(m_thiefList[i].playerData, GetEntranceFh(m_thiefList[i].playerData.ArmyOwnerType), true, true);
            }
          }
        }
      }
      else
      {
        m_thiefList[i].Stop();
        if (m_thiefList[i].playerData.ArmyState != NwSlgArmy.State.ROB)
        {
          m_thiefList[i].SetActive(b);
        }
      }
    }
  }

  /// <summary>
  /// Raid mode only. OpShow gets opposite flags: the attacker gets AttackerWin and the defender its
  /// inverse.
  /// </summary>
  public static void SwitchCombatArmy(bool b)
  {
    if (IsInRaidMode())
    {
      if (Attacker != null && Attacker.m_clientPlayer != null)
      {
        Attacker.m_clientPlayer.SetActive(b);
        Attacker.m_clientPlayer.OpShow(AttackerWin);
      }
      if (BeAttacker != null && BeAttacker.m_clientPlayer != null)
      {
        BeAttacker.m_clientPlayer.SetActive(b);
        BeAttacker.m_clientPlayer.OpShow(!AttackerWin);
      }
    }
  }
  #endregion

  #region 日常掠夺敌方城镇“新”MOD

  /// <summary>
  /// Order matters: statistics and lock are reset, then one zero defeat flag is added per army on
  /// each side, the battle order is shown, and m_enterTime is stamped last so the countdown starts
  /// here.
  /// </summary>
  public static void StartRaid()
  {
    LobbyNetworkManager.playerInfo.LockType = 0;
    LobbyNetworkManager.playerInfo.LockEffectTime = 0;
    ClearStatistics();
    IsInNewRaid = true;
    MyselfArmyNewRaidDefeatedFlag.Clear();
    for (int i = 0; i < LobbyNetworkManager.playerArmy.GetArmyNum(); i++)
    {
      MyselfArmyNewRaidDefeatedFlag.Add(0);
    }
    EnemyArmyNewRaidDefeatedFlag.Clear();
    for (int i = 0; i < LobbyNetworkManager.enemyPlayerArmy.GetArmyNum(); i++)
    {
      EnemyArmyNewRaidDefeatedFlag.Add(0);
    }
    // 展示战斗指示
    UiRaidSearch.Active.ShowBattleOrder();

    // 打点开始时间
    m_enterTime = Time.realtimeSinceStartup;
  }

  /// <summary>
  /// The raid ends when either side is fully defeated. Before the tutorial finishes, only own flag
  /// index 1 is checked, so the list needs at least two entries. Flag lists must have been sized by
  /// StartRaid with the same army counts. With zero enemy armies, the loop never runs and the check
  /// ends at once.
  /// </summary>
  public static bool CheckNewRaidEnd()
  {
    bool isMyselfAllDefeated = true;
    if (!Tutorial.TutorialFinished())
    {
      isMyselfAllDefeated = MyselfArmyNewRaidDefeatedFlag[1] != 0;
    }
    else
    {
      for (int i = 0; i < LobbyNetworkManager.playerArmy.GetArmyNum(); i++)
      {
        if (MyselfArmyNewRaidDefeatedFlag[i] == 0)
        {
          isMyselfAllDefeated = false;
          break;
        }
      }
    }
    bool isEnemyAllDefeated = true;
    for (int i = 0; i < LobbyNetworkManager.enemyPlayerArmy.GetArmyNum(); i++)
    {
      if (EnemyArmyNewRaidDefeatedFlag[i] == 0)
      {
        isEnemyAllDefeated = false;
        break;
      }
    }
    return (isMyselfAllDefeated || isEnemyAllDefeated);
  }

  /// <summary>
  /// A win needs every enemy flag to be nonzero; with zero enemy armies this returns true.
  /// </summary>
  public static bool CheckNewRaidWin()
  {
    bool isEnemyAllDefeated = true;
    for (int i = 0; i < LobbyNetworkManager.enemyPlayerArmy.GetArmyNum(); i++)
    {
      if (EnemyArmyNewRaidDefeatedFlag[i] == 0)
      {
        isEnemyAllDefeated = false;
        break;
      }
    }
    return isEnemyAllDefeated;
  }

  /// <summary>
  /// The loop does not stop on a match, so the last foothold whose building class matches is
  /// returned; null if none match.
  /// </summary>
  public static ClientFoothold GetClientFootHold(int classId)
  {
    ClientFoothold co_ = null;
    List<NwFoothold> foothold = GetFhData();
    for (int i = 0; i < foothold.Count; i++)
    {
      VelbeRio.Table.Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(foothold[i].m_currentBuildId);
      if (tabBase != null && tabBase.Class == classId)
      {
        co_ = (ClientFoothold)foothold[i].GetOwner();
      }
    }
    return co_;
  }

  /// <summary>
  /// The city foothold id always comes first, then the source ids. For example, {4,7} becomes
  /// [city,4,7], which is why raid-end counts include the city.
  /// </summary>
  public static void InitRaidLootIds(List<int> dest, int[] source)
  {
    dest.Clear();
    dest.Add(E_RaidEnemyCityFootholdId);
    dest.AddRange(source);
  }

  private static void ClearLoot()
  {
    m_raidPendingFootholdIds.Clear();
    m_raidLootedFootholdIds.Clear();
  }

  /// <summary>
  /// The city carrier is the first one carrying TREASURE; null when none exists.
  /// </summary>
  public static NwSlgArmy GetCityThief()
  {
    for (int i = 0; i < m_thiefList.Count; i++)
    {
      if (m_thiefList[i].ThiefResType == PlayerRes.RES_TYPE.TREASURE) { return m_thiefList[i].playerData; }
    }
    return null;
  }

  /// <summary>
  /// Nothing is created outside raid mode, when the owner check fails, or when the foothold has no
  /// resource model. The model is detached from the foothold before CreateThief takes it over.
  /// </summary>
  public static void CheckCreateThief(NwFoothold fh, bool checkOwnerOk)
  {
    if (IsInRaidMode() && checkOwnerOk)
    {
      ClientFoothold clientFh = (ClientFoothold)fh.GetOwner();
      GameObject propResModel;
      int propResId;
      string extraResInfo;
      GameObject propResEffect;
      clientFh.GetResModle(out propResModel, out propResId, out extraResInfo, out propResEffect);
      if (propResModel)
      {
        propResModel.transform.FindChild("Raid_Tutorial").gameObject.SetActive(false);
        clientFh.RemoveResModle();
        clientFh.PlayPointAnimation();
        CreateThief(fh, propResModel, propResEffect);
        Debug.Log("Remove Raid Res Model at foothold: " + clientFh.data.m_id);
      }
    }
  }


  // 创建搬运工
  public static void CreateThief(NwFoothold fh, GameObject resModel, GameObject resEffect)
  {
    // A missing model is logged and no carrier is created.
    if (resModel == null)
    {
      Debug.LogError("Error! Create a thief from no-res foothold");
      return;
    }

    // The two delayed lists are parallel, so the id and the timer at the same index are removed
    // together to cancel a pending model re-add for this foothold.
    int fhIndex = m_delayAddResModelId.IndexOf(fh.m_id);
    if (fhIndex >= 0)
    {
      m_delayAddResModelId.RemoveAt(fhIndex);
      m_delayAddResModelTimer.RemoveAt(fhIndex);
    }

    // The foothold stops being a current loot point once a carrier leaves it.
    m_raidLootCurrentFootholdIds.Remove(fh.m_id);

    // Carrier data is a fresh army owned by the player's force, placed at the source foothold and
    // registered both ways with its client object.
    NwSlgArmy playerData = new NwSlgArmy();
    playerData.ArmyOwnerType = SlgManager.GetMyForcesId();
    playerData.m_curFhId = fh.m_id;
    playerData.PlayerName = SlgManager.GetMySelfName();
    // 创建object
    GameObject prefab = (GameObject)Resources.Load(SlgGame.ResPlayer);
    GameObject gObject = (GameObject)GameObject.Instantiate(prefab);
    ClientArmyData cArmy = gObject.AddComponent<ClientArmyData>();
    cArmy.IsThief = true;
    cArmy.ThiefEmergeFhId = fh.m_id;

    cArmy.playerData = playerData;
    cArmy.playerData.m_clientPlayer = cArmy;
    cArmy.CreateMesh(false);
    cArmy.SetPosition(fh.GetOwner().transform.position);
    cArmy.ThiefResModel = resModel;
    cArmy.ThiefResEffect = resEffect;
    gObject.name = "Thief_" + cArmy.ThiefResType.ToString();
    cArmy.SetDontDestroy();
    playerData.ArmyState = NwSlgArmy.State.REFIT;
    playerData.logicTime = 2;
    cArmy.Play(Global.ActionCarrierIdleSlg, WrapMode.Loop);
    m_thiefList.Add(cArmy);

    // The first carrier after the flag reset sets the flag only; later TREASURE carriers switch
    // the Raid_Search UI to its NORMAL phase.
    if (m_firstThiefFlag == false)
    {
      m_firstThiefFlag = true;
    }
    else
    {
      if (cArmy.ThiefResType == PlayerRes.RES_TYPE.TREASURE)
      {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.Raid_Search, (int)RaidSearch.Phase.NORMAL, (int)UIInfo.PortalEntrance, false, true);
      }
    }
  }

  // 销毁搬运工
  public static void DestroyThief(ClientArmyData cThief, bool resLoot = false)
  {
    // With resLoot, a carrier from the city foothold sends a city loot, and others send a node
    // loot with a success result and the stealing mail type. The source id is then added to
    // m_raidPendingFootholdIds. The carrier is removed, destroyed, and the carrier arrow hidden.
    if (resLoot)
    {
      if (cThief.ThiefEmergeFhId == E_RaidEnemyCityFootholdId)
      {
        LobbyNetworkManager.SendRaidCityLoot();
      }
      else
      {
        LobbyNetworkManager.SendRaidNodeLoot(cThief.ThiefEmergeFhId, (int)Global.RaidLooAttackResult.SUCCESS, (int)Global.BonusMailType.RAID_STEALLING);
      }
      m_raidPendingFootholdIds.Add(cThief.ThiefEmergeFhId);
    }

    if (m_thiefList.Contains(cThief))
    {
      m_thiefList.Remove(cThief);
    }
    cThief.DestroySelf();

    SwitchThiefArrow(false);
  }
  #endregion

  #region NvN
  /// <summary>
  /// The list entry is removed first; DestroySelf runs only while the Unity object is still alive.
  /// </summary>
  public static void DestroyNvNPlayer(ClientArmyData nvnPlayer)
  {
    if (m_NvNPlayerList.Contains(nvnPlayer))
    {
      m_NvNPlayerList.Remove(nvnPlayer);
    }

    if (nvnPlayer)
    {
      nvnPlayer.DestroySelf();
    }
  }


  #endregion
  /// <summary>
  /// The city id returns TREASURE before any lookup. Other ids map by building Kind, and an
  /// unmatched Kind stays NONE. The foothold and its table row are used without null checks, so a
  /// non-city id must exist.
  /// </summary>
  public static PlayerRes.RES_TYPE GetLootableResType(byte fhid)
  {
    NwFoothold fh = FindFhDataById(fhid);
    PlayerRes.RES_TYPE lootResType = PlayerRes.RES_TYPE.NONE;
    if (fhid == E_RaidEnemyCityFootholdId)
    {
      lootResType = PlayerRes.RES_TYPE.TREASURE;
    }
    else
    {
      VelbeRio.Table.Tab_BuildingBase tabBaseBuild = DataTables.GetSlgBuildBaseData(fh.m_currentBuildId);
      if (tabBaseBuild.Kind == DataTables.GameConst.CityBuildingKind)
      {
        lootResType = PlayerRes.RES_TYPE.TREASURE;
      }
      else if (tabBaseBuild.Kind == DataTables.GameConst.TownBuildingKind || tabBaseBuild.Kind == DataTables.GameConst.MineBuildingKind)
      {
        lootResType = PlayerRes.RES_TYPE.GOLD;
      }
      else if (tabBaseBuild.Kind == DataTables.GameConst.LoggingBuildingKind)
      {
        lootResType = PlayerRes.RES_TYPE.WOOD;
      }
      else if (tabBaseBuild.Kind == DataTables.GameConst.MetalBuildingKind)
      {
        lootResType = PlayerRes.RES_TYPE.STONE;
      }
    }
    return lootResType;
  }

  // 在搜索界面打开时创建搬运工资源Model
  public static void InitRaidLoot()
  {
    // Pending timers are cleared, then a copy of the current ids is walked, so changes to
    // m_raidLootCurrentFootholdIds during the loop do not affect it.
    ClearDalayAddRaidResModel();
    List<int> delayAddModel = new List<int>(m_raidLootCurrentFootholdIds.ToArray());
    for (int i = 0; i < delayAddModel.Count; i++)
    {
      AddRaidResModel((byte)delayAddModel[i]);
    }
  }

  public static void ClearResModels()
  {
    if (IsInRaidMode())
    {
      
    }
  }

  public static bool AddRaidResModel(byte fhid)
  {
    bool isSucceed = false;
    return isSucceed;
  }

  /// <summary>
  /// Appends the id and a 5-second timer at matching indices and marks the foothold as a current
  /// loot point.
  /// </summary>
  public static void DelayAddRaidResModel(byte fhid)
  {
    m_delayAddResModelId.Add(fhid);
    m_delayAddResModelTimer.Add(5.0f);
    m_raidLootCurrentFootholdIds.Add(fhid);
  }

  public static void ClearDalayAddRaidResModel()
  {
    m_delayAddResModelId.Clear();
    m_delayAddResModelTimer.Clear();
  }

  /// <summary>
  /// Each timer loses the frame's delta. Expired entries call AddRaidResModel and are removed after
  /// the loop, so the lists are not changed while being indexed. At 60 fps, a 5.0 s timer expires
  /// after about 300 frames.
  /// </summary>
  private static void UpdateDelayAddRaidResModel()
  {
    List<byte> idList = new List<byte>();
    List<float> timerList = new List<float>();
    for (int i = 0; i < m_delayAddResModelTimer.Count; i++)
    {
      m_delayAddResModelTimer[i] -= Time.deltaTime;
      if (m_delayAddResModelTimer[i] <= 0)
      {
        idList.Add(m_delayAddResModelId[i]);
        timerList.Add(m_delayAddResModelTimer[i]);
        AddRaidResModel(m_delayAddResModelId[i]);
      }
    }
    for (int i = 0; i < idList.Count; i++)
    {
      m_delayAddResModelId.Remove(idList[i]);
      m_delayAddResModelTimer.Remove(timerList[i]);
    }
  }
  /// <summary>
  /// Finds a root object by absolute path, then its same-named child; if either is missing, nothing
  /// happens.
  /// </summary>
  public static void SwitchCityArrow(bool isShow)
  {
    GameObject thiefArrow = GameObject.Find("/Raid_Tutorial_Arrow");
    if (thiefArrow != null)
    {
      Transform child = thiefArrow.transform.FindChild("Raid_Tutorial_Arrow");
      if (child != null) child.gameObject.SetActive(isShow);
    }
  }

  public static void SwitchThiefArrow(bool isShow)
  {
    GameObject thiefArrow = GameObject.Find("/Raid_Tutorial_Arrow_Carrier");
    if (thiefArrow != null)
    {
      Transform child = thiefArrow.transform.FindChild("Raid_Tutorial_Arrow_Carrier");
      if (child != null) child.gameObject.SetActive(isShow);
    }
  }

  public static bool CanShowPortalBtn()
  {
    return true;
  }

  // 传送门提示区域显示与否判断
  public static void SwitchPortalReminder()
  {
    // Because CanShowPortalBtn returns true, visibility follows IsInSelfMode alone.
    GameObject portalNotice = GameObject.Find("/Battle_Reminder");
    if (portalNotice != null)
    {
      Transform child = portalNotice.transform.FindChild("Battle_Reminder");
      if (child != null) child.gameObject.SetActive(IsInSelfMode() && CanShowPortalBtn());
    }
  }

  #region NvN 背包同步

  // Raid上行备份自己所有的背包信息
  private static Dictionary<PlayerRes.RES_TYPE, int> GetMyRes()
  {
    // Takes a snapshot of the player's resource counts; each key is added once, so Add does not
    // throw.
    Dictionary<PlayerRes.RES_TYPE, int> myRes = new Dictionary<PlayerRes.RES_TYPE, int>();
    myRes.Add(PlayerRes.RES_TYPE.EXP, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.EXP));
    myRes.Add(PlayerRes.RES_TYPE.GOLD, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
    myRes.Add(PlayerRes.RES_TYPE.METAL, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL));
    myRes.Add(PlayerRes.RES_TYPE.STONE, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.STONE));
    myRes.Add(PlayerRes.RES_TYPE.WOOD, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.WOOD));
    int curLordLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
    int lordExp = 0;
    // Total lord exp is the Exp of every level below the current one plus progress in this level.
    // Example: level 3 with 100 and 250 for levels 1 and 2 and 40 current gives 390.
    for (int i = 1; i < curLordLevel; i++)
    {
      lordExp += TableManager.GetLordLvAttributeByID(i).Exp;
    }
    myRes.Add(PlayerRes.RES_TYPE.LORD_EXP, lordExp + LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.LORD_EXP));
    return myRes;
  }

  private static Dictionary<Global.TROOP_TYPE, int> GetMyArmyTypeCount()
  {
    // Unit counts are summed per troop type, which is reached through UnitAttribute.DBSaveId and
    // then DBArmyTroopSave.UnitSaveId. Slots with an id of 0 or below are skipped. Two armies
    // holding 10 units of the same type give 20.
    Dictionary<Global.TROOP_TYPE, int> ret = new Dictionary<Global.TROOP_TYPE, int>();
    List<NwSlgArmy> myArmy = FindMySelfArmy();
    foreach (NwSlgArmy army in myArmy)
    {
      if (army.m_unit_1.unitId > 0)
      {
        Tab_UnitAttribute tabUnit = TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
        Tab_DBArmyTroopSave tabDBArmy = TableManager.GetDBArmyTroopSaveByID(tabUnit.DBSaveId);
        if (ret.ContainsKey((Global.TROOP_TYPE)tabDBArmy.UnitSaveId))
        {
          ret[(Global.TROOP_TYPE)tabDBArmy.UnitSaveId] += army.m_unit_1.unitCount;
        }
        else
        {
          ret[(Global.TROOP_TYPE)tabDBArmy.UnitSaveId] = army.m_unit_1.unitCount;
        }
      }
      if (army.m_unit_2.unitId > 0)
      {
        Tab_UnitAttribute tabUnit = TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
        Tab_DBArmyTroopSave tabDBArmy = TableManager.GetDBArmyTroopSaveByID(tabUnit.DBSaveId);
        if (ret.ContainsKey((Global.TROOP_TYPE)tabDBArmy.UnitSaveId))
        {
          ret[(Global.TROOP_TYPE)tabDBArmy.UnitSaveId] += army.m_unit_2.unitCount;
        }
        else
        {
          ret[(Global.TROOP_TYPE)tabDBArmy.UnitSaveId] = army.m_unit_2.unitCount;
        }
      }
    }
    return ret;
  }

  private static Dictionary<int, int> GetMyItems()
  {
    // Sacristy and treasure items count as 1 each, materials by itemCount. Add throws if the same
    // id appears in more than one collection.
    Dictionary<int, int> ret = new Dictionary<int, int>();
    foreach (int itemId in PlayerItem.Inst.GetSacristy())
    {
      ret.Add(itemId, 1);
    }
    foreach (int itemId in PlayerItem.Inst.GetTreasure())
    {
      ret.Add(itemId, 1);
    }
    Dictionary<int, ItemMaterial> itemMaterial = PlayerItem.Inst.GetItemMaterial();
    foreach (int itemId in itemMaterial.Keys)
    {
      ret.Add(itemId, itemMaterial[itemId].itemCount);
    }
    return ret;
  }

  private static List<string> GetMyEquips()
  {
    // Collects equipment uuids in the order the equip list returns them.
    List<string> ret = new List<string>();
    foreach (EquipItem equipItem in LobbyNetworkManager.playerEquip.GetEquipList())
    {
      ret.Add(equipItem.equipUuid);
    }
    return ret;
  }
  #endregion
  #region 探索
  /// <summary>
  /// Resets the explore tracker and empties the PvE extra resources.
  /// </summary>
  public static void InitExploreResData()
  {
    exploreResData.Init();
    pveExtraResData.Clear();
  }

  public static ExploreResData GetExploreChangedData()
  {
    return exploreResData.GetChanged();
  }

  /// <summary>
  /// Only in PvE or self mode. An unfinished exploration fires the PvE battle-end event with the
  /// stored result, then clears exploreBattleWin so it is not reused. The icon update runs either
  /// way.
  /// </summary>
  public static void InitExploreData()
  {
    if (IsInPvEMode() || IsInSelfMode())
    {
      // 如果没有探索完,探索结束
      if (!BuildFunctionClass.ExploreFinished)
      {
        MapFunParam param = new MapFunParam();
        param.result = exploreBattleWin;
        MapFunctionLisener.HandleResponse(MapFunctionLisener.PVE_BATTLE_END_EVENT, param, null);
        exploreBattleWin = false;
      }  

      UpdateExploreIcon(false);
    }
  }

  /// <summary>
  /// The flag is set before the loop because UpdateNvNAttackIcon returns early while it is false.
  /// </summary>
  public static void InitNvNAttackIcon()
  {
    if (IsInNVNMode())
    {
      m_isNeedUpdateNvnIcon = true;
      for (int i = 0; i < m_fhList.Count; i++)
      {
        NwFoothold fh = m_fhList[i];
        UpdateNvNAttackIcon(fh);
      }
    }
  }

  public static void PlayerAllNvNFightStateUiDispear()
  {
    for (int i = 0; i < m_fhList.Count; i++)
    {
      // Every foothold owner is cast to ClientFoothold, so any other owner type throws.
      NwFoothold fh = m_fhList[i];
      ((ClientFoothold)fh.GetOwner()).PlayerFightStateUIDispear();
    }
  }

  public static void HideAllNvNFightStateUi()
  {
    for (int i = 0; i < m_fhList.Count; i++)
    {
      NwFoothold fh = m_fhList[i];
      ((ClientFoothold)fh.GetOwner()).HideFightStateUI();
    }
  }

  /// <summary>
  /// Clearing the flag makes later UpdateNvNAttackIcon calls do nothing until ShowAllNvnAttackIcon
  /// or InitNvNAttackIcon sets it again.
  /// </summary>
  public static void HideAllNvNAttackIcon()
  {
    for (int i = 0; i < m_fhList.Count; i++)
    {
      NwFoothold fh = m_fhList[i];
      ((ClientFoothold)fh.GetOwner()).ActiveExploreIconUI(false);
    }
    m_isNeedUpdateNvnIcon = false;
  }

  public static void ShowAllNvnAttackIcon()
  {
    m_isNeedUpdateNvnIcon = true;
    for (int i = 0; i < m_fhList.Count; i++)
    {
      NwFoothold fh = m_fhList[i];
      UpdateNvNAttackIcon(fh);
    }
  }

  /// <summary>
  /// The hot effect follows membership in the player force's hot list. An icon appears only for
  /// fight nodes this player cares about: a plain icon when the selected army is staying there,
  /// otherwise NvNHot or Unknown.
  /// </summary>
  public static void UpdateNvNAttackIcon(NwFoothold fh)
  {
    if (!m_isNeedUpdateNvnIcon)
    {
      return;
    }

    NwServerNvnInfo nvnInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);

    List<int> hotNodelist = nvnInfo.GetHotNodeByForce((int)GetMyForcesId());
    if (hotNodelist.Contains((int)fh.m_id))
    {
      UiNVNManager.Active.AddHotEffect(fh.m_id);
    }
    else
    {
      UiNVNManager.Active.RemoveHotEffect(fh.m_id);
    }

    if (nvnInfo.fightNodeList.Contains((int)fh.m_id) && CheckNvnFhIsMyCare(nvnInfo.nodeInfoList, fh.m_id))
    {
      //检查如果是自己探索的据点，则屏蔽攻击图标
      if (m_selectArmy!=null && m_selectArmy.m_curFhId == fh.m_id && IsStayingAtFh(m_selectArmy))
      {
        ((ClientFoothold)fh.GetOwner()).ActiveExploreIconUI(true);
      }
      else
      {
        if (hotNodelist.Contains((int)fh.m_id))
        {
          ((ClientFoothold)fh.GetOwner()).ActiveExploreIconUI(true, UiSlgBaseManager.ExploreIconType.NvNHot);
        }
        else
        {
          ((ClientFoothold)fh.GetOwner()).ActiveExploreIconUI(true, UiSlgBaseManager.ExploreIconType.Unknown);
        }
      }
    }
    else
    {
      ((ClientFoothold)fh.GetOwner()).ActiveExploreIconUI(false);
    }
  }


  #endregion


  #region NvN 突袭战

  /// <summary>
  /// Existing NvN players are destroyed and both timers reset to table values before the initial
  /// players are spawned, or the NvN player data is cleared when the judgement check fails.
  /// </summary>
  public static void InitNvNArmy()
  {
    DestroyAllNvNPlayer();
    curNvNPlayerUpdateTime = DataTables.GameConst.NVN_PlayerUpdateTime;
    curNvNPlayerAddTime = DataTables.GameConst.NVN_PlayerAddTime;
    if (CheckNvNJudgementOK())
    {
      UpdateNvNPlayer(DataTables.GameConst.NVN_PlayerInitNum, true);
    }
    else
    {
      ClearNvnPlayerData();
    }
  }


  /// <summary>
  /// True only when server info exists, contains the node, and the node's owner force equals
  /// PLAYER_FORCE_ID.
  /// </summary>
  public static bool NvnIsCanExploreNode(int nodeId)
  {
    NwServerNvnInfo nvnInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);

    if (nvnInfo != null && nvnInfo.nodeInfoList.ContainsKey(nodeId))
    {
      NwServerNvnNodeInfo nodeInfo = nvnInfo.nodeInfoList[nodeId];

      if (nodeInfo.owner_forceid == PLAYER_FORCE_ID)
      {
        return true;
      }
    }
    return false;
  }

  #endregion

  #region NVN 兵法在点检查

  public static bool NvnIsCanMoveToNode(int nodeId)
  {
    return true;
  }

  /// <summary>
  /// Calls m_bfManager without a null check, so the manager must already exist.
  /// </summary>
  public static BuildFunctionClass GetBuildFunction(int fhID, BuildFunctionClass.BuildFunctionIndex indexID)
  {
    return m_bfManager.GetBuildFunction(fhID, indexID);
  }



  #endregion

  #region 探索限制

  /// <summary>
  /// Footholds of the player's own force use EXPLORE2; all others use EXPLORE1.
  /// </summary>
  public static BuildFunctionClass GetCurExploreFunction(int fhID)
  {
    BuildFunctionClass bf;
    if (IsSelfForce(fhID))
    {
      bf = GetBuildFunction(fhID, BuildFunctionClass.BuildFunctionIndex.EXPLORE2);
    }
    else
    {
      bf = GetBuildFunction(fhID, BuildFunctionClass.BuildFunctionIndex.EXPLORE1);
    }
    return bf;
  }

  /// <summary>
  /// Exploring needs the global ExploreFinished flag and this foothold not being explored out.
  /// </summary>
  public static bool CheckCanExplore(int fhID)
  { 
    return BuildFunctionClass.ExploreFinished && !CheckExploreOver(fhID);
  }
  #endregion
}
