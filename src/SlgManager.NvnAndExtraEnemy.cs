/*
 * Static helpers on SlgManager for several map modes, sharing static state on the class. In NVN
 * mode they pick fight nodes, throttle battle army info requests with per-frame timers, decide
 * when an army returns to its force's entrance, and derive judgement and war-end timing from
 * server time. Other parts pick random bubble ids and classify a lost battle for a later popup.
 * They also gather combat data from two separate arrivals before logging analytics. The extra
 * enemy section spawns one enemy army on a free owned foothold and periodically spawns friend
 * armies from history that walk to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelbeRio.Table;
using Sfs2X.Entities.Data;

public partial class SlgManager : MonoBehaviour
{
    #region NVN
    /// <summary>
    /// Resolves a fight node in this order: the current id if it is itself a fight node, else the
    /// first linked foothold that is one, else a random fight node owned by forceId, else
    /// curFightid unchanged. Example: node 5 is not a fight node, its links are [3, 7] and only 7
    /// is one, so 7 is returned.
    /// </summary>
    public static int FindTheRightFightId(int curFightid, int forceId)
    {
        NwServerNvnInfo worldInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVN_MAP_ATLARS);
        if (worldInfo.fightNodeList.Contains(curFightid))
        {
            return curFightid;
        }

        NwFoothold curFootHold = FindFhDataById(curFightid);

        for (int i = 0; i < curFootHold.m_linkFT.Count; i++)
        {
            if (worldInfo.fightNodeList.Contains(curFootHold.m_linkFT[i]))
            {
                return curFootHold.m_linkFT[i];
            }
        }

        // Only reached when neither the node nor any neighbour is a fight node; collects fight
        // nodes whose current owner matches forceId.
        List<int> forceSelected = new List<int>();
        for (int i = 0; i < worldInfo.fightNodeList.Count; i++)
        {
            int id = worldInfo.fightNodeList[i];
            curFootHold = FindFhDataById(id);
            if (forceId == (int)curFootHold.m_currentOwnerType)
            {
                forceSelected.Add(id);
            }
        }
        if (forceSelected.Count > 0)
        {
            // The integer overload of Random.Range excludes the upper bound, so the index stays in
            // 0..Count-1.
            int index = UnityEngine.Random.Range(0, forceSelected.Count);
            return forceSelected[index];
        }
        return curFightid;
    }

    #endregion

    #region NvN Player
    /// <summary>
    /// Called per frame, adding Time.deltaTime to two static timers. Players are added only while
    /// pending server player data exists. The tutorial scene uses a fixed 8 second interval and
    /// waits until no army is selected.
    /// </summary>
    public static void UpdateNvNPlayer(int addNum, bool isInit)
    {
        curNvNPlayerAddTime += Time.deltaTime;
        if (NVNTutorial.IsInNvNTutorialScene())
        {
            if (m_selectArmy == null && curNvNPlayerAddTime >= 8f && m_serverNvNPlayerData.Count != 0)
            {
                curNvNPlayerAddTime = 0f;
                AddNvNPlayer(addNum, isInit);
            }
            // Returning here means the tutorial never requests battle army info from the server.
            return;
        }
        if (curNvNPlayerAddTime >= DataTables.GameConst.NVN_PlayerAddTime && m_serverNvNPlayerData.Count != 0)
        {
            curNvNPlayerAddTime = 0f;
            AddNvNPlayer(addNum, isInit);
        }
        // A request goes out every NVN_PlayerUpdateTime seconds, or sooner, after
        // NVN_PlayerMinUpdateTime, once the pending player queue is empty; either branch resets
        // the timer.
        bool needSendData = false;
        curNvNPlayerUpdateTime += Time.deltaTime;
        if (curNvNPlayerUpdateTime >= DataTables.GameConst.NVN_PlayerUpdateTime)
        {
            curNvNPlayerUpdateTime = 0f;
            needSendData = true;
        }
        else if (m_serverNvNPlayerData.Count == 0 && curNvNPlayerUpdateTime >= DataTables.GameConst.NVN_PlayerMinUpdateTime)
        {
            curNvNPlayerUpdateTime = 0f;
            needSendData = true;
        }
        if (needSendData)
        {
            NetworkNVN.SendNvnGetBattleArmyInfo(NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, (int)GetMyForcesId(), DataTables.GameConst.NVN_PlayerRequireNumber);
        }
    }

	/// <summary>
	/// Outside NVN mode this always returns true. In NVN mode it returns true only for a live army
	/// on a foothold that connects neither to its force's entrance nor to any fight node in
	/// m_fhList. A null army, a routed army or one with no foothold returns false.
	/// </summary>
	public static bool CheckBackToEntrance(NwSlgArmy army)
	{
		if (IsInNVNMode ()) {
			if(army == null || army.HasRout || army.m_curFhId <= 0)
			{
				return false;
			}
			NwServerNvnInfo worldInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVN_MAP_ATLARS);
			NwFoothold nwFoothold = GetEntranceFh(GetMyForcesId());
			if(!CheckConnection(army,nwFoothold))
			{
				foreach(NwFoothold findorder in m_fhList)
				{
					NwFoothold fh = findorder;
					if (worldInfo.fightNodeList.Contains(fh.m_id)) {
						if(CheckConnection(army,fh))
						{
							return false;
						}
					}
				}
			}else
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Sets the army's foothold to its force's entrance and refits it there, then focuses the
	/// camera on that foothold's owner transform. It does not check the mode or a null army itself.
	/// </summary>
	public static void BackToEntrance(NwSlgArmy army)
	{
		NwFoothold nwFoothold = GetEntranceFh(GetMyForcesId());
		army.m_curFhId = nwFoothold.m_id;
		ChangeToRefit(army,nwFoothold,true);
		SlgCameraControl.Active.FocusPos(nwFoothold.GetOwner().transform.position);
	}

	/// <summary>
	/// True when the count of whole judge cycles since m_fighttime equals the server's judgement
	/// count. Example: with JudgeCycle 10 and 1250 seconds elapsed, 1250 / 600 gives 2 by integer
	/// division, so this is true only if m_judgement is 2.
	/// </summary>
	public static bool CheckNvNJudgementOK()
	{
        if (IsInNVNMode())
        {
			NwServerNvnInfo worldInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVN_MAP_ATLARS);
            VelbeRio.Table.Tab_Map tab_Map = TableManager.GetMapByID(NVN_MAP_ID);
            if (worldInfo != null)
            {
                int nowTime = (int)Global.GetCurServerTime() - worldInfo.m_fighttime;
                // JudgeCycle is in minutes, hence the factor of 60.
                int doJudgeNum = nowTime / (tab_Map.JudgeCycle * 60);
                if (doJudgeNum == worldInfo.m_judgement)
                {
                    return true;
                }
            }
        }
        return false;
	}

	public static bool CheckNVNEnd()
	{
        if (IsInNVNMode())
        {
			//判定时间已结束
			NwServerNvnInfo worldInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVN_MAP_ATLARS);
            VelbeRio.Table.Tab_Map tab_Map = TableManager.GetMapByID(NVN_MAP_ID);
            if (worldInfo != null)
            {
                // Example: WarTime 30 gives 1800 seconds. At 1801 seconds elapsed remainTime is -1
                // and the war counts as ended, while at exactly 1800 this still returns false.
                int remainTime = tab_Map.WarTime * 60 - ((int)Global.GetCurServerTime() - worldInfo.m_fighttime);
                if (remainTime < 0)
                {
                    return true;
                }
            }
        }
        return false;
	}

	/// <summary>
	/// In NVN mode, refreshes the attack icon on each foothold listed as a fight node; outside NVN
	/// mode it does nothing.
	/// </summary>
	public static void ActiveNvNHotNode(int forceID)
	{
		if (IsInNVNMode()) {
			NwServerNvnInfo worldInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVN_MAP_ATLARS);
			foreach (int nodeId in worldInfo.fightNodeList) {
				NwFoothold fh = FindFhDataById(nodeId);
				UpdateNvNAttackIcon(fh);
			}
		}
	}

    #endregion

	#region Unlock
	/// <summary>
	/// On a rise of the lord level above lastLordLvl, shows messages for a higher hero level cap
	/// and for each of hero slots 2 and 3 whose unlock level was crossed. It then stores the new
	/// level so each message shows once. Example: lastLordLvl 4, new level 6, slot 2 unlocking at
	/// 5: 6 &gt;= 5 and 4 &lt; 5, so the slot 2 message shows.
	/// </summary>
	public static bool CheckLvlUp()
	{
		bool isLvlUp = false;
		if (IsInit() && IsInSelfMode() && BuildFunctionClass.ExploreFinished) {
			int lordLvl = LobbyNetworkManager.playerInfo.GetLordLevel();
			if (lordLvl > lastLordLvl) {
				int lastHeroLvLimit = TableManager.GetLordLvAttributeByID(lastLordLvl).HeroLevelLimit;
				int heroLvLimit = TableManager.GetLordLvAttributeByID(lordLvl).HeroLevelLimit;
				if (heroLvLimit > lastHeroLvLimit) {
					UiUnlockMessage.Show(UiUnlockMessage.UnlockType.HeroLv, heroLvLimit.ToString());
				}
				int slot2UnlockLv = GlobalFunction.GetMyHeroSlotUnlockLv(2);
				int slot3UnlockLv = GlobalFunction.GetMyHeroSlotUnlockLv(3);
				if (lordLvl >= slot2UnlockLv && lastLordLvl < slot2UnlockLv) {
					UiUnlockMessage.Show(UiUnlockMessage.UnlockType.NewHeroSlot, "2");
				}
				if (lordLvl >= slot3UnlockLv && lastLordLvl < slot3UnlockLv) {
					UiUnlockMessage.Show(UiUnlockMessage.UnlockType.NewHeroSlot, "3");
				}
				lastLordLvl = lordLvl;
			}
		}
		return isLvlUp;
	}

	private static void CheckLvupUnlockMsg()
	{
		if (IsInit() && IsInSelfMode() && BuildFunctionClass.ExploreFinished) {
			Dictionary<int, Tab_CityLvUpMessage> messages = TableManager.GetCityLvUpMessage();
			// lastLevel skips consecutive entries with CityOrLord 1 that share a level, so only
			// the first of each run of equal levels is checked.
			int lastLevel = 0;
			foreach (Tab_CityLvUpMessage message in messages.Values) {
				if (message.CityOrLord == 1 && lastLevel != message.Level) {
					lastLevel = message.Level;
					if (LobbyNetworkManager.playerInfo.GetLordLevel() >= message.Level && !LobbyNetworkManager.playerUnlock.CityUnlock(message.Index)) {
					}
				}
			}
		}
	}

	public static int GetGuildUnlockLv()
	{
		return 1;
	}

	/// <summary>
	/// GetGuildUnlockLv is fixed at 1, so the flag updates in self mode whenever the main city
	/// level is at least 1 and SlgGame is active.
	/// </summary>
	private static void CheckGuildUnlock()
	{
		int unlockLv = GetGuildUnlockLv();
		if (GlobalFunction.GetMainCityLv() >= unlockLv && SlgGame.Active != null && IsInSelfMode()) {
			SlgGame.Active.UpdateGuildFlag();
		}
	}

	/// <summary>
	/// Unlocking requires a positive, finished first achievement id. A positive second id must also
	/// be finished, while a non-positive second id is ignored. A non-positive first id yields false
	/// whatever the second is.
	/// </summary>
	private static bool IsAchievementUnclock(int index)
	{
		Tab_AchievementMessage message = TableManager.GetAchievementMessageByID(index);
		int firstAchievement = message.GetAchievementbyIndex(0);
		int secondAchievement = message.GetAchievementbyIndex(1);
		bool isUnlock = false;
		if (firstAchievement > 0) {
			isUnlock = PlayerAchievement.Inst.IsFinishedAchievement(firstAchievement);
		}
		if (isUnlock && secondAchievement > 0) {
			isUnlock = PlayerAchievement.Inst.IsFinishedAchievement(secondAchievement);
		}
		return isUnlock;
	}

	public static void CheckAchievementUnclock()
	{
		if (IsInit() && IsInSelfMode()) {
			Dictionary<int, Tab_AchievementMessage> messages = TableManager.GetAchievementMessage();
			foreach (int index in messages.Keys) {
				if (!LobbyNetworkManager.playerUnlock.AchievementUnlock(index) && IsAchievementUnclock(index)) {
				}
			}
		}
	}

	public static void CheckUnlockMsg()
	{
		CheckGuildUnlock();
		CheckAchievementUnclock();
	}
	#endregion

	#region NvN Bubble
	/// <summary>
	/// Picks the force with the highest positive occupy value on the node, skipping index 0 and the
	/// player's own force. Ties keep the lower index because the comparison is strict. Example:
	/// values [9, 3, 5, 5] with own force 1 return 2. If no such force is found, it falls back to
	/// the owner of the first linked foothold held by another nonzero force, else 0.
	/// </summary>
	public static int GetNvnEnmeyForceIdWithNodeId(NwServerNvnInfo nvnInfo, int nodeId)
	{
		int maxOccupyValue = 0;
		int enemyForceId = 0;
		if (nvnInfo != null) {
			NwServerNvnNodeInfo nodeInfo = nvnInfo.nodeInfoList[nodeId];
			if (nodeInfo != null) {
				for (int i = 0; i < nodeInfo.forceOccupyvalue.Length; i++) {
					if (nodeInfo.forceOccupyvalue[i] > maxOccupyValue && i != 0 && i != (int)GetMyForcesId()) {
						maxOccupyValue = nodeInfo.forceOccupyvalue[i];
						enemyForceId = i;
					}
				}
			}
		}
		if (enemyForceId == 0) {
			NwFoothold fh = FindFhDataById(nodeId);
			if (fh != null) {
				for (int i = 0; i < fh.m_linkFT.Count; i++) {
					int linkId = fh.m_linkFT[i];
					int ownerForceId = nvnInfo.nodeInfoList[linkId].owner_forceid;
					if (ownerForceId != 0 && ownerForceId != (int)GetMyForcesId()) {
						return ownerForceId;
					}
				}
			}
		}
		return enemyForceId;
	}

	/// <summary>
	/// The player's force range ratio is scaled to percent and picks a pool: above 50, above 20, or
	/// lower, each with a single-id pool for boss units. Example: ratio 0.3 becomes 30 and lands in
	/// the middle band.
	/// </summary>
	public static int GetNvnArmyBubble(int unitId)
	{
		List<int> bubbles = new List<int>();
		float rangeRatio = NetworkNVN.serverNvnInfo.GetForceRangeRatio(NVN_MAP_ATLARS, (int)GetMyForcesId()) * 100f;
		if (rangeRatio > 50f) {
			if (GlobalFunction.IsBoss(unitId)) {
				bubbles.Add(674);
			} else {
				bubbles.Add(492);
				bubbles.Add(493);
				bubbles.Add(494);
			}
		} else if (rangeRatio > 20f) {
			if (GlobalFunction.IsBoss(unitId)) {
				bubbles.Add(675);
			} else {
				bubbles.Add(476);
				bubbles.Add(486);
				bubbles.Add(487);
				bubbles.Add(488);
			}
		} else if (GlobalFunction.IsBoss(unitId)) {
			bubbles.Add(676);
		} else {
			bubbles.Add(489);
			bubbles.Add(490);
			bubbles.Add(491);
		}
		int index = UnityEngine.Random.Range(0, bubbles.Count);
		return bubbles[index];
	}

	/// <summary>
	/// Uniform random pick from five fixed ids.
	/// </summary>
	public static int GetBeginBattleLordBubble()
	{
		List<int> bubbles = new List<int>();
		bubbles.Add(19001);
		bubbles.Add(19002);
		bubbles.Add(19003);
		bubbles.Add(19004);
		bubbles.Add(19005);
		int index = UnityEngine.Random.Range(0, bubbles.Count);
		return bubbles[index];
	}

	/// <summary>
	/// Picks one of three five-id pools by rate: below BattleRateBad, from BattleRateBad up to but
	/// not including BattleRateGood, or anything else, then picks one id at random.
	/// </summary>
	public static int GetBattleSceneLordBubble(float rate)
	{
		List<int> bubbles = new List<int>();
		if (rate < DataTables.GameConst.BattleRateBad) {
			bubbles.Add(19011);
			bubbles.Add(19012);
			bubbles.Add(19013);
			bubbles.Add(19014);
			bubbles.Add(19015);
		} else if (rate >= DataTables.GameConst.BattleRateBad && rate < DataTables.GameConst.BattleRateGood) {
			bubbles.Add(19016);
			bubbles.Add(19017);
			bubbles.Add(19018);
			bubbles.Add(19019);
			bubbles.Add(19020);
		} else {
			bubbles.Add(19006);
			bubbles.Add(19007);
			bubbles.Add(19008);
			bubbles.Add(19009);
			bubbles.Add(19010);
		}
		int index = UnityEngine.Random.Range(0, bubbles.Count);
		return bubbles[index];
	}
	#endregion

	#region Army Loss
	/// <summary>
	/// Classifies a lost battle for CheckArmyLoss. It estimates the player's damage rate from enemy
	/// HP lost over elapsed time, then the time needed to clear all enemy HP at that rate. If that
	/// exceeds 90% of battle time the loss is put down to army level. Otherwise it is army number
	/// when the projected own-unit deaths over that time fit in the army's maximum, else army
	/// level.
	/// </summary>
	public static void HandleArmyLoss(bool isWin, NwSlgArmy myArmy)
	{
		if (isWin) {
			lossType = LossType.NONE;
			return;
		}
		float totalTime = BattleScene.Active.TotalTime;
		float remainTime = BattleScene.Active.BattleRemainTime;
		float passTime = totalTime - remainTime;
		// Raises elapsed time to 1 second when none has passed, so the divisions below never
		// divide by zero.
		passTime = passTime > 0f ? passTime : 1f;
		int deadMyselfUnit1 = Spawner.Active.DeadMyselfUnit1Count.IntValue;
		int deadMyselfUnit2 = Spawner.Active.DeadMyselfUnit2Count.IntValue;
		List<Actor> enemyActors = BattleScene.Active.EnemyActors;
		int enemyUnit1Id = Spawner.Active.m_enemyAttriList[0].attrbuteId;
		int enemyUnit2Id = Spawner.Active.m_enemyAttriList[1].attrbuteId;
		float enemyUnit1MaxHp = Spawner.Active.enemyUnit1MaxHpNoBuff;
		float enemyUnit2MaxHp = Spawner.Active.enemyUnit2MaxHpNoBuff;
		int enemyUnit1Count = Spawner.Active.m_enemyCountList[0];
		int enemyUnit2Count = Spawner.Active.m_enemyCountList[1];
		int deadEnemyUnit1 = Spawner.Active.DeadEnemyUnit1Count.IntValue;
		int deadEnemyUnit2 = Spawner.Active.DeadEnemyUnit2Count.IntValue;
		float enemyTotalHp = enemyUnit1Count * enemyUnit1MaxHp + enemyUnit2Count * enemyUnit2MaxHp;
		// Remaining HP starts from surviving counts at unbuffed full HP, then subtracts the damage
		// on living actors of the two enemy unit types.
		float enemyRemainHp = (enemyUnit1Count - deadEnemyUnit1) * enemyUnit1MaxHp + (enemyUnit2Count - deadEnemyUnit2) * enemyUnit2MaxHp;
		foreach (Actor actor in enemyActors) {
			if (actor.ID == enemyUnit1Id || actor.ID == enemyUnit2Id) {
				enemyRemainHp -= actor.MAX_HP - actor.HP;
			}
		}
		float enemyLostHp = enemyTotalHp - enemyRemainHp;
		float damagePerSecond = enemyLostHp / passTime;
		// A zero rate is raised to 1, so needTime becomes enemyTotalHp seconds rather than a
		// division by zero.
		damagePerSecond = damagePerSecond > 0f ? damagePerSecond : 1f;
		float needTime = enemyTotalHp / damagePerSecond;
		// Example: total HP 10000 with 4000 lost in 40 s gives 100 HP/s and needTime 100 s. With
		// totalTime 120 the limit is 108, so this check does not return.
		if (needTime > totalTime * 0.9f) {
			lossType = LossType.ARMY_LEVEL;
			return;
		}
		// Example: 20 own units dead in 40 s with needTime 100 projects 20 / 40 * 100 = 50 units.
		// If GetMaxArmyNum is at least 50, the result is ARMY_NUMBER.
		float needArmyNum = (deadMyselfUnit1 + deadMyselfUnit2) / passTime * needTime;
		if (needArmyNum <= myArmy.GetMaxArmyNum()) {
			lossType = LossType.ARMY_NUMBER;
			return;
		}
		lossType = LossType.ARMY_LEVEL;
	}

	/// <summary>
	/// Consumes lossType by opening the matching lose popup, or in PvE by showing the failure
	/// result when all own armies are routed. It then resets to NONE so this happens once. Raid
	/// mode returns before the reset.
	/// </summary>
	public static void CheckArmyLoss()
	{
		if (IsInRaidMode()) {
			return;
		}
		if (lossType == LossType.ARMY_LEVEL) {
			UIExploreControl.OpenOtherMsgUI(UIExploreControl.SUPER_UI_TYPE.BATTLE_LOSE_LEVEL);
		} else if (lossType == LossType.ARMY_NUMBER) {
			UIExploreControl.OpenOtherMsgUI(UIExploreControl.SUPER_UI_TYPE.BATTLE_LOSE_NUMBER);
		} else if (IsInPvEMode() && SlgGame.Active != null && SlgGame.Active.CheckMyArmiesAllRout()) {
			UiPVEManager.Active.ShowResultMsg(false);
		}
		lossType = LossType.NONE;
	}
	#endregion

	#region Combat Log
	/// <summary>
	/// Resets per-battle logging state and must run before the reward and army info callbacks, so
	/// both arrival flags start false. It records the constitution of whichever of Attacker or
	/// BeAttacker is the player's own army, checking Attacker first, or an empty string if neither
	/// is.
	/// </summary>
	public static void StartCombat(int npcid = 0)
	{
		CombatRewardArrived = false;
		CombatArmyInfoArrived = false;
		CombatResIdArray = null;
		CombatResNumArray = null;
		CombatItemIdArray = null;
		CombatItemNumArray = null;
		CombatIsBattleSkip = false;
		CombatArmyLost = 0;
		CombatWin = false;
		CombatNpcId = npcid;
		NwSlgArmy myArmy = null;
		if (Attacker.m_isMyself) {
			myArmy = Attacker;
		} else if (BeAttacker.m_isMyself) {
			myArmy = BeAttacker;
		}
		if (myArmy != null) {
			CombatArmyConstitution = myArmy.GetArmyConstitution();
		} else {
			CombatArmyConstitution = string.Empty;
		}
		CombatCommandSkillCount.Clear();
		CombatRelicComsume.Clear();
	}

	/// <summary>
	/// Counts uses per command skill id; the first use inserts 1.
	/// </summary>
	public static void AddCombatCommandSkill(int id)
	{
		if (CombatCommandSkillCount.ContainsKey(id)) {
			CombatCommandSkillCount[id]++;
		} else {
			CombatCommandSkillCount.Add(id, 1);
		}
	}

	/// <summary>
	/// Records each relic item's SaveID at most once per battle; null items are ignored.
	/// </summary>
	public static void AddCombatRelicComsume(Tab_Item item)
	{
		if (item != null && !CombatRelicComsume.Contains(item.SaveID)) {
			CombatRelicComsume.Add(item.SaveID);
		}
	}

	/// <summary>
	/// This call and TryLogEventAfterArmyInfo may arrive in either order. The NVN battle event is
	/// logged by whichever call finds both flags set. The general battle event is logged here on
	/// every call, with skill ids and counts taken from the dictionary's Keys and Values, whose
	/// orders correspond.
	/// </summary>
	public static void TryLogEventAfterReward(bool isSkip, int[] resId, int[] resNum, int[] itemId, int[] itemNum, bool win)
	{
		CombatRewardArrived = true;
		CombatIsBattleSkip = isSkip;
		CombatResIdArray = resId;
		CombatResNumArray = resNum;
		CombatItemIdArray = itemId;
		CombatItemNumArray = itemNum;
		CombatWin = win;
		if (CombatRewardArrived && CombatArmyInfoArrived) {
			AnalyticsManager.LogEventNvnBattle(CombatArmyLost, CombatIsBattleSkip, CombatResIdArray, CombatResNumArray, CombatItemIdArray, CombatItemNumArray);
		}
		List<int> skillIds = new List<int>(CombatCommandSkillCount.Keys);
		List<int> skillCounts = new List<int>(CombatCommandSkillCount.Values);
		AnalyticsManager.LogEventBattle(CombatNpcId, CombatWin, CombatIsBattleSkip, LobbyNetworkManager.playerInfo.GetLordLevel(), GetSlgMode().ToString(), CombatArmyConstitution, skillIds.ToArray(), skillCounts.ToArray(), CombatRelicComsume.ToArray());
	}

	public static void TryLogEventAfterArmyInfo(int armyLost)
	{
		CombatArmyInfoArrived = true;
		CombatArmyLost = armyLost;
		if (CombatRewardArrived && CombatArmyInfoArrived) {
			AnalyticsManager.LogEventNvnBattle(CombatArmyLost, CombatIsBattleSkip, CombatResIdArray, CombatResNumArray, CombatItemIdArray, CombatItemNumArray);
		}
	}

	/// <summary>
	/// Counts purple and orange ranks among the reward equipment, then logs one mode-specific event
	/// chosen by the first marker key found in dt in the order shown. If no key matches, nothing is
	/// logged.
	/// </summary>
	public static void LogEventAfterBattleEndAward(ISFSObject dt, int[] resIdArray, int[] resNumArray, List<EquipItem> equipItems, bool win)
	{
		int purpleNum = 0;
		int orangeNum = 0;
		if (equipItems != null) {
			for (int i = 0; i < equipItems.Count; i++) {
				switch ((Global.EquipmentRank)equipItems[i].rank) {
				case Global.EquipmentRank.Purple:
					purpleNum++;
					break;
				case Global.EquipmentRank.Orange:
					orangeNum++;
					break;
				}
			}
		}
		if (dt.ContainsKey("td_bossRush_battle")) {
			bool isFirstBattle = dt.ContainsKey("td_bossRush_firstBattle");
			AnalyticsManager.LogEvent_BossRush_BattleEnd(isFirstBattle, win, purpleNum, orangeNum);
		} else if (dt.ContainsKey("td_extraEnemy_battle")) {
			AnalyticsManager.LogEvent_ExtraEnemy_BattleEnd(win, purpleNum, orangeNum);
		} else if (dt.ContainsKey("td_ancientTower_battle")) {
			AnalyticsManager.LogEvent_AncientTower_BattleEnd(win, purpleNum, orangeNum);
		} else if (dt.ContainsKey("td_raid_battle")) {
			AnalyticsManager.LogEvent_Raid_BattleEnd(win);
		} else if (dt.ContainsKey("td_nvn_battle")) {
			bool isFirstEntryThirdBattle = dt.ContainsKey("td_nvn_firstEntryThirdBattle");
			AnalyticsManager.LogEvent_Nvn_BattleEnd(win, isFirstEntryThirdBattle);
		}
	}
	#endregion

	/// <summary>
	/// Returns the first foothold in m_fhList whose current building has the given kind, or null if
	/// none matches.
	/// </summary>
	public static NwFoothold GetFhViaBuildingKind(int kind)
	{
		for (int i = 0; i < m_fhList.Count; i++) {
			Tab_BuildingBase building = DataTables.GetSlgBuildBaseData(m_fhList[i].m_currentBuildId);
			if (building != null && building.Kind == kind) {
				return m_fhList[i];
			}
		}
		return null;
	}

	#region Extra Enemy
	/// <summary>
	/// Null until CheckCreateExtraEnemy has stored an army in myExtraEnemy.
	/// </summary>
	public static ClientArmyData GetExtraEnemy()
	{
		if (myExtraEnemy != null) {
			return myExtraEnemy.m_clientPlayer;
		}
		return null;
	}

	public static bool IsExtraEnemyInBattle()
	{
		ClientArmyData extraEnemy = GetExtraEnemy();
		if (extraEnemy != null) {
			// Counts as in battle only in the ATTACK_SHOW or BATTLE_RESULT_SHOW states.
			if (extraEnemy.playerData.ArmyState == NwSlgArmy.State.ATTACK_SHOW || extraEnemy.playerData.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks a random foothold owned by the player's force that is not a portal building and is not
	/// in use. In use means any army's m_curFhId or m_NodeId names it, or the extra enemy stands
	/// there. At least one candidate must exist, since indexing an empty list throws.
	/// </summary>
	public static byte GetRandomExtraEnemyFhId()
	{
		ClientArmyData extraEnemy = GetExtraEnemy();
		List<int> usedFhIds = new List<int>();
		foreach (NwSlgArmy army in GetArmyList()) {
			usedFhIds.Add(army.m_curFhId);
			usedFhIds.Add(army.m_NodeId);
		}
		if (extraEnemy != null) {
			usedFhIds.Add(extraEnemy.playerData.m_curFhId);
		}
		List<NwFoothold> candidates = new List<NwFoothold>();
		foreach (NwFoothold fh in GetFootholdList()) {
			if (!usedFhIds.Contains(fh.m_id) && fh.m_currentOwnerType == GetMyForcesId()) {
				Tab_BuildingBase building = TableManager.GetBuildingBaseByID(fh.m_currentBuildId);
				if (building.Kind != DataTables.GameConst.PortalBuildingKind) {
					candidates.Add(fh);
				}
			}
		}
		return candidates[UnityEngine.Random.Range(0, candidates.Count)].m_id;
	}

	/// <summary>
	/// An existing extra enemy is refitted at its foothold and its name shown again. Otherwise one
	/// is built only when the server reports a positive id with a status other than Leave or Rout,
	/// and the group exists in the table. The new army takes a free random foothold, the unit from
	/// the group's first actor prefab, a Forces_0 owner, a colored name and an idle loop. It is
	/// stored in myExtraEnemy so GetExtraEnemy finds it.
	/// </summary>
	public static void CheckCreateExtraEnemy()
	{
		ServerExtraEnemy serverEnemy = NetworkExtraEnemy.GetMyselfExtraEnemy();
		ClientArmyData extraEnemy = GetExtraEnemy();
		if (extraEnemy != null) {
			ChangeToRefit(extraEnemy.playerData, FindFhDataById(extraEnemy.playerData.m_curFhId), true);
			extraEnemy.ShowArmyName();
		} else if (serverEnemy != null && serverEnemy.id > 0 && serverEnemy.status != GameDefineGuild.ExtraEnemyStatus.Leave && serverEnemy.status != GameDefineGuild.ExtraEnemyStatus.Rout) {
			Tab_ExtraEnemyGroup group = TableManager.GetExtraEnemyGroupByID(serverEnemy.groupId);
			if (group != null) {
				Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(group.GetActorPrefabbyIndex(0));
				NwSlgArmy army = new NwSlgArmy();
				army.PlayerName = GetMySelfName() + "_extraEnemy";
				army.ArmyOwnerType = Global.FthOwnerType.Forces_0;
				army.m_curFhId = GetRandomExtraEnemyFhId();
				army.ArmyState = NwSlgArmy.State.REFIT;
				army.m_unit_1.unitId = (short)TableManager.GetDBArmyTroopSaveByID(unitAttribute.DBSaveId).UnitAttributeId;
				GameObject prefab = (GameObject)Resources.Load(SlgGame.ResPlayer);
				GameObject playerObj = (GameObject)Instantiate(prefab);
				ClientArmyData client = playerObj.AddComponent<ClientArmyData>();
				client.isExtraEnemy = true;
				client.extraEnemyPrefabId = unitAttribute.Prefab;
				client.playerData = army;
				army.m_clientPlayer = client;
				client.CreateMesh(false);
				string enemyName = GlobalFunction.GetNameWithoutColor(Global.GetString(group.Name));
				client.SetSpecUIarmyName(GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Skill_Rank3) + enemyName + "[-]");
				client.SetPosition(FindFhDataById(army.m_curFhId).GetOwner().transform.position);
				playerObj.name = "ExtraEnemy" + serverEnemy.id;
				client.Play(Global.ActionIdle, WrapMode.Loop, false);
				client.SetDontDestroy();
				myExtraEnemy = army;
			}
		}
	}

	public static void DestroyExtraEnemy()
	{
		ClientArmyData extraEnemy = GetExtraEnemy();
		if (extraEnemy != null) {
			extraEnemy.DestroySelf();
		}
	}

	/// <summary>
	/// Acts only while selExtraEnemyId is positive and resets it to 0, so it runs once per
	/// selection. It refits the army if it stands on a foothold, refreshes the icon, and reopens
	/// the detail view only while enabled extra enemies remain.
	/// </summary>
	public static void ProcessExtraEnemyUIBattleEnd(NwSlgArmy army)
	{
		if (selExtraEnemyId > 0) {
			if (army.m_curFhId > 0) {
				ChangeToRefit(army, FindFhDataById(army.m_curFhId), true);
			}
			UiSlgManager.Active.UpdateExtraEnemyIcon();
			List<ServerExtraEnemy> enableList = NetworkExtraEnemy.GetEnableExtraEnemyList();
			if (enableList.Count > 0) {
				UIExtraEnemy.Show(false);
				UIExtraEnemy.Active.ShowEnemyDetail();
			}
			selExtraEnemyId = 0;
		}
	}

	/// <summary>
	/// Entries queue here and are consumed one at a time by CreateEEFriend.
	/// </summary>
	public static void AddEEFriendInfo(ServerExtraEnemyHistory history)
	{
		m_eeHistory.Add(history);
	}

	/// <summary>
	/// Spawns at most one friend per call, from the first history entry whose player name is not
	/// already on the field, and removes that entry. Nothing spawns without an extra enemy, with
	/// empty history, at the friend cap or during the loading UI. The friend starts at the first
	/// portal foothold, or the entrance if there is none, and moves toward the extra enemy's
	/// foothold.
	/// </summary>
	public static NwSlgArmy CreateEEFriend()
	{
		ClientArmyData extraEnemy = GetExtraEnemy();
		if (extraEnemy != null && m_eeHistory.Count > 0) {
			if (m_eeFrinedList.Count >= DataTables.GameConst.MaxExtraEnemyFriendNum || UiLoading.isLoadingUI) {
				return null;
			}
			List<string> friendNames = new List<string>();
			foreach (ClientArmyData friend in m_eeFrinedList) {
				friendNames.Add(friend.playerData.PlayerName);
			}
			ServerExtraEnemyHistory history = null;
			int historyIndex = 0;
			for (int i = 0; i < m_eeHistory.Count; i++) {
				if (!friendNames.Contains(m_eeHistory[i].playerName)) {
					history = m_eeHistory[i];
					historyIndex = i;
					break;
				}
			}
			// Every queued name already has a friend on the field, so nothing spawns and the
			// history is kept.
			if (history == null) {
				return null;
			}
			m_eeHistory.RemoveAt(historyIndex);
			NwSlgArmy army = new NwSlgArmy();
			army.ArmyOwnerType = GetMyForcesId();
			NwFoothold startFh = GetEntranceFh(army.ArmyOwnerType);
			foreach (NwFoothold fh in GetFootholdList()) {
				Tab_BuildingBase building = TableManager.GetBuildingBaseByID(fh.m_currentBuildId);
				if (building.Kind == DataTables.GameConst.PortalBuildingKind) {
					startFh = fh;
					break;
				}
			}
			army.m_curFhId = startFh.m_id;
			army.m_armyName = history.playerName;
			army.PlayerName = history.playerName;
			army.ArmyState = NwSlgArmy.State.REFIT;
			army.m_unit_1.unitId = 1101;
			army.m_ShadowVipLv = history.vip;
			GameObject prefab = (GameObject)Resources.Load(SlgGame.ResPlayer);
			GameObject playerObj = (GameObject)Instantiate(prefab);
			ClientArmyData client = playerObj.AddComponent<ClientArmyData>();
			client.IsEEFPlayer = true;
			client.targetFhID = extraEnemy.playerData.m_curFhId;
			// isBattleLose is the inverse of the recorded win flag.
			army.isBattleLose = !history.isPlayerWin;
			client.playerData = army;
			client.playerData.m_clientPlayer = client;
			client.CreateMesh(false);
			client.SetPosition(startFh.GetOwner().transform.position);
			playerObj.name = "EEF_" + Time.realtimeSinceStartup;
			m_eeFrinedList.Add(client);
			NwFoothold targetFh = FindFhDataById(client.targetFhID);
			client.ActiveSelectCursor(false);
			ProcessPlayerMove(army, targetFh, false, false, false, false);
			return army;
		}
		return null;
	}

	/// <summary>
	/// Each time eefStartTime exceeds eefStartUpdateTime while an extra enemy exists, one spawn is
	/// tried. The timer keeps growing while there is no extra enemy, so the first frame one appears
	/// triggers an attempt.
	/// </summary>
	public static void UpdateEEFriend()
	{
		eefStartTime += Time.deltaTime;
		if (GetExtraEnemy() != null && eefStartTime > eefStartUpdateTime) {
			eefStartTime = 0f;
			CreateEEFriend();
		}
	}

	/// <summary>
	/// Untracked or null players are passed over by the list removal, and DestroySelf runs only on
	/// non-null ones.
	/// </summary>
	public static void DestroyEEFrined(ClientArmyData player)
	{
		if (m_eeFrinedList.Contains(player)) {
			m_eeFrinedList.Remove(player);
		}
		if (player != null) {
			player.DestroySelf();
		}
	}

	public static void DestroyAllEEFrined()
	{
		foreach (ClientArmyData friend in m_eeFrinedList) {
			friend.DestroySelf();
		}
		m_eeFrinedList.Clear();
	}

	/// <summary>
	/// Clears pending history as well as live friends, so none respawn from old entries.
	/// </summary>
	public static void ClearEEFriend()
	{
		m_eeHistory.Clear();
		DestroyAllEEFrined();
	}

	/// <summary>
	/// Without a valid server extra enemy, all friends and history are cleared. Otherwise each
	/// friend in the default state or REFIT is sent again to the extra enemy's current foothold. If
	/// no move starts and the friend already stands there, its old path is cleared.
	/// </summary>
	public static void UpdateAllEEFriendTarget()
	{
		ServerExtraEnemy serverEnemy = NetworkExtraEnemy.GetMyselfExtraEnemy();
		if (serverEnemy == null || serverEnemy.valid <= 0) {
			ClearEEFriend();
			return;
		}
		for (int i = 0; i < m_eeFrinedList.Count; i++) {
			ClientArmyData friend = m_eeFrinedList[i];
			if (friend != null) {
				NwSlgArmy.State state = friend.playerData.ArmyState;
				if (state == default(NwSlgArmy.State) || state == NwSlgArmy.State.REFIT) {
					ClientArmyData extraEnemy = GetExtraEnemy();
					if (extraEnemy != null) {
						NwFoothold targetFh = FindFhDataById(extraEnemy.playerData.m_curFhId);
						if (!ProcessPlayerMove(friend.playerData, targetFh, false, true, true, false) && friend.playerData.m_curFhId == targetFh.m_id) {
							friend.ClearMovePath();
						}
					}
				}
			}
		}
	}
	#endregion

	#region Other Modes
	/// <summary>
	/// Deactivates the ancient tower main UI when a battle ends.
	/// </summary>
	public static void ProcessAncientTowerUIBattleEnd()
	{
		GlobalFunction.GetUIManager().SetUIActive(UIInfo.UIFeature_Ancient_Tower_Main, false, true);
	}

	public static void ClearAncientTower()
	{
		UIAncientTower.Clear();
	}

	public static void ProcessBossRushUIBattleEnd()
	{
		GlobalFunction.GetUIManager().SetUIActive(1, 0, UIInfo.UIFeature_BossRush, false, true);
	}

	/// <summary>
	/// Only when boss rush is unlocked and its building's foothold has an owner object does that
	/// object refresh its new marker.
	/// </summary>
	public static void CheckBossRushNew()
	{
		if (GlobalFunction.CheckBossRushUnlock()) {
			NwFoothold fh = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.BossRushBuildingKind);
			if (fh != null && fh.GetOwner() != null) {
				fh.GetOwner().CheckBossRushNew();
			}
		}
	}

	public static void ProcessLadderUIBattleEnd()
	{
		GlobalFunction.GetUIManager().SetUIActive(UIInfo.Slg_Ladder, false, true);
	}

	public static bool IsNewCityMap()
	{
		// True only in self mode with player template id 2.
		return IsInSelfMode() && LobbyNetworkManager.playerInfo.GetTemplateId() == 2;
	}

	/// <summary>
	/// For each of the player's armies, copies hero data from the lobby hero with the same save id
	/// through an SFS round trip. Then, in PvE or NVN mode, it plays the hero exp animation if the
	/// base UI exists.
	/// </summary>
	public static void UpdateSlgArmyOnHeroChange()
	{
		foreach (NwSlgArmy army in FindMySelfArmy()) {
			NwSlgArmy curArmy = army;
			NwHero hero = LobbyNetworkManager.playerHero.heroLists.Find(h => h.HeroDbSaveId == curArmy.m_newHero.HeroDbSaveId);
			if (hero != null) {
				curArmy.m_newHero.FromSFSObject(hero.ToSFSObject());
			}
		}
		if (IsInPvEMode() || IsInNVNMode()) {
			if (UiSlgBaseManager.Active != null) {
				UiSlgBaseManager.Active.TriggerHeroExpAnim();
			}
		}
	}
	#endregion
}
