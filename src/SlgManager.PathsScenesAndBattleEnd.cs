/*
 * Runs the battlefield side of the strategy map: pathfinding between footholds, scans of owned and
 * connected footholds, scene changes between modes, and the bookkeeping when a battle ends.
 * ReadyToBattleScene stores the two fighting armies in Attacker and BeAttacker. GotoBattleScene or
 * GotoBattleSceneForLadder then reads that pair to build troop data and load a battle scene. After
 * the fight, ProcessBattleEnd reads the same pair and the Spawner's casualty counts to update unit
 * totals, raid statistics and defeat flags, and reports the result to the server. The mode
 * transitions call Clear with the new mode before setting owner type and player name, then load
 * the map scene.
 */
using UnityEngine;
using System;                                         
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using VelbeRio.Table;
using Sfs2X.Entities;
 
public partial class SlgManager : MonoBehaviour
{
    /// <summary>
    /// Owner and line checks are skipped; inactive paths still block.
    /// </summary>
    public static void FindFootHoldPathIgnoreOwnerLimit(NwSlgArmy army, int TragetId, ref List<int> resultPath, ref int resultCost)
    {
        // Passes ignoreOwnerLimit as true and ignorePath as false, so only operational state and
        // path activity limit which neighbours are expanded.
        FindFootHoldPath(army, TragetId, ref resultPath, ref resultCost, true, false);
    }
	
	//战场行军寻路算
	public static void FindFootHoldPath(NwSlgArmy army, int TragetId, ref List<int> resultPath, ref int resultCost, bool ignoreOwnerLimit, bool ignorePath)
	{
		// Any exception, such as a failed id lookup or parse, is only logged. resultPath and
		// resultCost then keep whatever values the caller passed in.
		try
		{
			NwSlgArmy.State state = army.ArmyState;
			// Read before the search so the start-trimming rule below can compare the first step
			// with the foothold the army came from.
			int lastFhid = army.m_lastFhId;
			
			int StartId = army.m_curFhId;
			
			// Foothold ids are treated as 1-based positions within m_fhList. If either id is out
			// of range, nothing is done and the outputs are left untouched.
			if(StartId >= 1 && StartId <= m_fhList.Count && 
				TragetId >= 1 && TragetId <= m_fhList.Count)
			{
				// Each candidate route is keyed by its full id chain joined with '|', for example
				// "3|5|7". goPath records settled routes and lastStep holds the open frontier with
				// its accumulated cost.
				Dictionary<string, int> goPath = new Dictionary<string, int>();
				Dictionary<string, int> lastStep = new Dictionary<string, int>();
				
				List<NwFoothold> allFh = new List<NwFoothold>();
				List<NwFoothold> serchedFh = new List<NwFoothold>();
				
				string curPath = "" + StartId;
				int curCost = 0;
				NwFoothold curFh = FindFhDataById(StartId);
				
				foreach(NwFoothold fh in m_fhList)
					allFh.Add(fh);

				// Works like a uniform-cost search. Each pass expands the current foothold, then
				// settles the cheapest open route, whose last id becomes the next foothold to
				// expand.
				while(allFh.Count >= 1)
				{
					// A foothold reached again by a second route is already gone from allFh, so
					// Remove does nothing; serchedFh is what stops its neighbours from being
					// re-added.
					allFh.Remove(curFh);
					serchedFh.Add(curFh);
				
					for(int i=0; i<curFh.m_linkFT.Count; i++)
					{
						NwFoothold link = FindFhDataById(curFh.m_linkFT[i]);
						
						bool passCond = ignorePath ? true : link.m_pathActive;
						
						// A neighbour is skipped if already expanded, not operational, or on an
						// inactive path (unless ignorePath). Unless ignoreOwnerLimit is set, it is
						// also skipped when the army may not enter it or when no line joins it to
						// the current foothold.
						if(serchedFh.Contains(link) || !link.m_operatActive || !passCond ||
						  (!ignoreOwnerLimit && (!CheckArmyCanMoveToNode(army, link) || !CheckHasLineBetweenNodes(army, link, curFh))) )
							continue;
						
						//计算消耗
						int cost = (int)DataTables.GameConst.SLG_MoveCost;
						
						// curPath is never empty here because it starts as StartId, so the key
						// always takes the "prefix|id" form.
						string key = curPath;
						if(key == "")
							key += link.m_id;
						else
							key += "|" + link.m_id;
						
						// Every step costs the same SLG_MoveCost, so a route's cost is steps ×
						// SLG_MoveCost. For example, "3|5|7" costs twice the constant.
						lastStep.Add(key, curCost + cost);
					}
					
					//块块都已经搜索完
					if(lastStep.Count < 1)
						return;
					
					//2.找到四周地块中最近的那个
					List<string> keys = new List<string>();
					List<int> values = new List<int>();
					// Keys and costs are copied in the same enumeration order, so index i in both
					// lists refers to the same route.
					foreach(string key in lastStep.Keys)
					{
						keys.Add(key);
						values.Add(lastStep[key]);
					}
					
					curPath = keys[0];
					curCost = values[0];
					
					// The strict '<' keeps the first enumerated route when costs tie, so among
					// equal-length routes the one listed earliest wins.
					for(int i=1; i<lastStep.Count; i++)
					{
						if(values[i] < curCost)
						{
							curPath = keys[i];
							curCost = values[i];
						}
					}
					
					goPath.Add(curPath, curCost);
					// The chosen route leaves the frontier; its cost stays in goPath.
					lastStep.Remove(curPath);
					
					string[] pathList = curPath.Split(new char[]{'|'});
					// The last id in the chain is the foothold this route ends on.
					int tmpFhId = int.Parse(pathList[pathList.Length-1]);
					NwFoothold lastFh = FindFhDataById(tmpFhId);
					curFh = lastFh;
					
					if(curFh.m_id == TragetId)
					{
						string realPathStr = "";
						resultPath.Clear();
						
						//过滤掉原来所在的地块，避免在战斗结束后地块恢复不正常
						bool cutSame = false;
						// The start id, pathList[0], is dropped unless the army is Free and its
						// first step is not the foothold it came from. Example: a Free army at 4
						// that came from 2 gets [4,6,9] for route "4|6|9", but [2,9] for route
						// "4|2|9".
						if(state == NwSlgArmy.State.Free && pathList.Length >= 2)
						{
							int cutOutFhId = int.Parse(pathList[1]);
							if(lastFhid != cutOutFhId)
								cutSame = true;
						}
						
						// While cutSame is false, the first element is skipped once and the flag
						// is flipped, so at most the leading start id is removed.
						foreach(string fh in pathList)
						{
							if(!cutSame)
							{
								cutSame = true;
								continue;
							}
								
							resultPath.Add(int.Parse(fh));
							realPathStr += "" + fh + "->";
						}

						// The cost still counts the step out of the start even when the start id
						// was trimmed from resultPath.
						resultCost = curCost;
						
						return;
					}
				}
			}
		}
		catch(Exception exc)
		{
			Debug.Log(exc.Message);
		}
	}
	
	//统计某方势力的车间地块Id列表
	public static List<byte> CountTeamFootHoldConnect(Global.FthOwnerType teamType)
	{	
		// Returns foothold ids as bytes, collected by a depth-first walk over footholds owned by
		// teamType.
		List<byte> fhIdList = new List<byte>();
		List<NwFoothold> subBuilding = new List<NwFoothold>();
		
		for(int i = 0; i < m_fhList.Count; i++)
		{
			NwFoothold tmpFh = m_fhList[i];
			
			if (tmpFh != null && tmpFh.m_currentOwnerType == teamType)
			{
				bool countIt = false;
				
				// In self and raid modes, a walk starts only from owned footholds whose battle
				// attribute row has StrategicPivot 1. In other modes, every owned foothold is a
				// starting point.
				if (IsInSelfMode() || IsInRaidMode())
				{
					VelbeRio.Table.Tab_BattleAttribute curFhData = VelbeRio.Table.TableManager.GetBattleAttributeByID(tmpFh.m_currentBuildId);
					if(curFhData != null)
					{
						if(curFhData.StrategicPivot == 1)
						{
							countIt = true;
						}
					}
				}
				else
				{
					countIt = true;
				}
				
				
				if (countIt)
				{
					subBuilding.Add(tmpFh);
					
					// subBuilding is the explicit stack. The top entry pushes each owned neighbour
					// that is not already collected and not already on the stack.
					while (subBuilding.Count > 0)
					{
						NwFoothold curCheckBuilding = subBuilding[subBuilding.Count-1];
						
						for(int j = 0; j < curCheckBuilding.m_linkFT.Count; j++)
						{
							NwFoothold linkFt = FindFhDataById(curCheckBuilding.m_linkFT[j]);
							
							if(linkFt.m_currentOwnerType == teamType &&
							 	!fhIdList.Contains(linkFt.m_id) &&
							 	!subBuilding.Contains(linkFt))
							{
								subBuilding.Add(linkFt);
							}
						}
						
						NwFoothold lastData = subBuilding[subBuilding.Count-1];
						
						//循环到了最后一个结点，此时要么是和头一样扫描完成，要么中途有分叉结束，都拿来使用吧
						if (curCheckBuilding.m_id == lastData.m_id)
						{
							fhIdList.Add(curCheckBuilding.m_id);
							subBuilding.Remove(curCheckBuilding);
						}
					}
				}
			}
		}
		
		return fhIdList;
	}
	   
    /// <summary>
    /// True when the foothold's building is marked as the entrance for the local player's force.
    /// The Entrance field is read from the battle attribute table in self and raid modes and from
    /// the location table otherwise.
    /// </summary>
    public static bool IsEntranceFh(NwFoothold fh)
    {
        if (IsInSelfMode() || IsInRaidMode())
		{
			Tab_BattleAttribute curFhData = DataTables.GetSlgBuildBattleAttributeData(fh.m_currentBuildId);
			if(curFhData != null && curFhData.Entrance == (int)GetMyForcesId())
			{
				return true;
			}
		}
		else
		{
			Tab_Location curLoc = TableManager.GetLocationByID(fh.m_currentBuildId);
			if(curLoc != null && curLoc.Entrance == (int)GetMyForcesId())
			{
				return true;
			}	
		}
		
		return false;
    }  
	
	//查找入口地块
	public static NwFoothold GetEntranceFh (Global.FthOwnerType type)
	{
		// Returns the first foothold in list order whose Entrance matches the given owner type
		// cast to int, or null if none does. The mode check picks the same table lookup as
		// IsEntranceFh.
		for(int i = 0; i < m_fhList.Count; i++)
		{
			if (IsInSelfMode() || IsInRaidMode())
			{
				Tab_BattleAttribute entranceFhData = DataTables.GetSlgBuildBattleAttributeData(m_fhList[i].m_currentBuildId);
				if (entranceFhData != null && entranceFhData.Entrance == (int)type)
				{
					return m_fhList[i];
				}
			}
			else
			{
				Tab_Location mapFhData = TableManager.GetLocationByID(m_fhList[i].m_currentBuildId);
				if(mapFhData != null && mapFhData.Entrance == (int)type)
				{
					return m_fhList[i];
				}
			}
		}
		return null;
	}
	
	// 寻找与给定地块相连接的主城地块
	public static int FindLinkMainBuildLevel(int fhid)
	{
		// Stays 0 when the source foothold or its building row is missing, or when no linked
		// foothold holds a building of the required kind.
		int level = 0;
		
		NwFoothold sourceFh = FindFhDataById(fhid);
		if (sourceFh != null)
		{
			Tab_BuildingBase sourceBuilding = DataTables.GetSlgBuildBaseData(sourceFh.m_currentBuildId);
			if (sourceBuilding != null)
			{
				// The source building's MainBuilding field names the kind to look for among the
				// direct neighbours. Only the first matching neighbour's Level is used.
				int mainBuildKind = sourceBuilding.MainBuilding;
				
				for (int i = 0; i < sourceFh.m_linkFT.Count; i++)
				{
					NwFoothold linkFh = FindFhDataById(sourceFh.m_linkFT[i]);
					if (linkFh != null)
					{
						
						Tab_BuildingBase linkBuilding = DataTables.GetSlgBuildBaseData(linkFh.m_currentBuildId);
						if (linkBuilding != null && linkBuilding.Kind == mainBuildKind)
						{
							level = linkBuilding.Level;
							break;
						}
					}
				}
				
			}
		}
		
		
		return level;
	}
	
	//  windows试玩模式下有些物件没有正常成功销毁
	public static void DestroyArmies()
	{
		// m_pdList entries have their client objects destroyed but the list itself is not cleared,
		// unlike m_thiefList below.
		for (int i = 0; i < m_pdList.Count ; i++)
		{
			if (m_pdList[i] != null && m_pdList[i].m_clientPlayer != null)
			{
				m_pdList[i].m_clientPlayer.DestroySelf();
			}
		}
		
		for (int k = 0; k < m_thiefList.Count; k++)
        {
            ClientArmyData thief = m_thiefList[k];
            if (thief != null)
            {
                thief.DestroySelf();
            }
        }
        m_thiefList.Clear();
        
        
        // The AI managers come from the active SlgGame, so they are skipped when no game is
        // running.
        if (SlgGame.Active)
		{
			List<SlgManageAi> manageList = SlgGame.Active.GetManageAiList();
			for (int j = 0; j < manageList.Count; j++)
			{
				SlgManageAi mng = manageList[j];
				if (mng != null && mng.gameObject != null)
				{
					mng.DestroySelf();
				}
			}
		}
	}
	
	public static void SpawnerGotoSlgMap()
	{
		// The PvE map is forced to daytime during the first tutorial battle. NvN maps and other
		// PvE battles leave the time of day undefined, and other modes reload the player's own
		// territory scene from its template id.
		if (IsInPvEMode())
		{
			if (Tutorial.IsFirstBattle())
			{
				GotoPveOrNvnMapScene(PVE_MAP_ID, WeatherUtil.DayOrNight.Day);
			}
			else
			{
				GotoPveOrNvnMapScene(PVE_MAP_ID, WeatherUtil.DayOrNight.UnDefine);
			}
		}
		else if (IsInNVNMode())
		{
			GotoPveOrNvnMapScene(NVN_MAP_ID, WeatherUtil.DayOrNight.UnDefine);
		}
		else
		{
			int templateId = LobbyNetworkManager.playerInfo.GetTemplateId();
			string sceneNameBeforeLoad = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(templateId, WeatherUtil.DayOrNight.UnDefine);
			GlobalFunction.LoadScene(sceneNameBeforeLoad, LoadingBGType.Normal);
		}
	}

	public static void GotoBattleScene(int fhId)
	{
		// Ignored if a load back to the login scene is in progress, unless this is the tutorial's
		// first battle. Also ignored in raid mode once the raid has ended.
		if(!Tutorial.IsFirstBattle() && UiLoading.LOAD_SCENE_NAME.Equals(Global.LoginScene))
		{
			return;
		}
		
		if (IsInRaidMode() && SlgGame.Active && SlgGame.Active.RaidHasEnded())
		{
			return;
		}
		
		// Cleared here because ProcessBattleEnd reads this flag to decide whether to report a
		// ladder result.
		isLadderBattle = false;
		
		if (SlgGame.Active)
		{
			SlgGame.Active.DisablePostPerformance();
		}
	
		if (IsInNVNMode() && SlgGame.Active)
        {
            SlgGame.Active.FinishedJudgementShow();
        }
		else if(IsInSelfMode())
		{
			isBuilding = false;
			UiUnlockMessage.ClearMsg();
		}
		
		// Example: lord level 10 gives a BattlePower of 20.
		BattlePower = LobbyNetworkManager.playerInfo.GetLordLevel() * 2;
		SceneDropId = 1;
		NodeId = fhId;
		
		NwSlgArmy attacker;
		NwSlgArmy defenser;
		// Reorders the stored pair so the local player's army is always passed first as attacker
		// to the troop data. Attacker and BeAttacker themselves keep their roles.
		if (Attacker.m_isMyself)
		{
			attacker = Attacker;
			defenser = BeAttacker;
		}
		else
		{
			attacker = BeAttacker;
			defenser = Attacker;
		}
		// A normal battle fields only each army's single current hero.
		attacker.m_newHeroList.Clear();
		attacker.m_newHeroList.Add(attacker.m_newHero);
		
		defenser.m_newHeroList.Clear();
		defenser.m_newHeroList.Add(defenser.m_newHero);
		
		// Each side's troop capacity is its hero's LeaderShip attribute, truncated to int.
		MaxMyselfArmyCapacity = (int)attacker.m_newHero.GetHeroAttribute(Global.HeroAttribute.LeaderShip);
		MaxEnemyArmyCapacity = (int)defenser.m_newHero.GetHeroAttribute(Global.HeroAttribute.LeaderShip);
		
		TroopInfo.InitBattleSceneTroopData(attacker, defenser);
		
		if (GetExtraEnemy() != null)
		{
			GetExtraEnemy().SetActive(false);
		}
		
		// 掠夺战斗
		if (IsInRaidMode())
		{
			// 增加修改数据
			SwitchCombatArmy(false);
		}
		else if (defenser.HasBoss())
		{
			GlobalFunction.GetSoundManager().PlayBGM("BattleBossBGM", 1, 1, true);
		}
		else
		{
			GlobalFunction.GetSoundManager().PlayBGM("BattleBGM", 1, 1, true);
		}
		
		GlobalFunction.GetUIManager().CloseAllUI();
		
		DestroyAllNvNPlayer();
		DestroyAllEEFrined();
		
		//第一场战斗战场只加载白天
		if (Tutorial.IsFirstBattle())
		{
			string sceneNameBeforeLoad = WeatherManager.Inst.GetBattleSceneNameBeforeLoadScene(LobbyNetworkManager.playerInfo.GetTemplateId(), WeatherUtil.DayOrNight.Day);
			LastBattleSceneName = sceneNameBeforeLoad;
		}
		else if(SlgGame.Active)
		{
			int tempLateId = SlgGame.Active.E_TempLateId;
			string sceneNameBeforeLoad = WeatherManager.Inst.GetBattleSceneNameBeforeLoadScene(tempLateId, WeatherUtil.DayOrNight.UnDefine);
			LastBattleSceneName = sceneNameBeforeLoad;
		}
		
		if (!string.IsNullOrEmpty(LastBattleSceneName))
		{
			if (IsInNVNMode())
			{
				GlobalFunction.LoadScene(LastBattleSceneName, LoadingBGType.NVN);
			}
			else
			{
				GlobalFunction.LoadScene(LastBattleSceneName, LoadingBGType.Normal);
			}
		}
		else
		{
			Debug.LogError("Error! Empty battle scene name.");
		}
	}

	// 进入竞技场战斗场景
	public static void GotoBattleSceneForLadder ()
	{
		if (!Tutorial.IsFirstBattle() && UiLoading.LOAD_SCENE_NAME.Equals(Global.LoginScene))
		{
			return;
		}
		
		if (IsInRaidMode() && SlgGame.Active && SlgGame.Active.RaidHasEnded())
		{
			return;
		}
		// Set so ProcessBattleEnd sends the ladder result instead of the normal battle report.
		isLadderBattle = true;
		if(IsInSelfMode())
		{
			isBuilding = false;
			UiUnlockMessage.ClearMsg();
		}
		
		BattlePower = LobbyNetworkManager.playerInfo.GetLordLevel() * 2;
        SceneDropId = 1;
        // Ladder battles always use node 1 rather than a foothold id.
        NodeId = 1;
		
		NwSlgArmy attacker;
		NwSlgArmy defenser;
		if (Attacker.m_isMyself)
		{
			attacker = Attacker;
			defenser = BeAttacker;
		}
		else
		{
			attacker = BeAttacker;
			defenser = Attacker;
		}
		
		// 设置所有英雄数据
		attacker.m_newHeroList.Clear();
		// Unlike GotoBattleScene, every hero from the server's ladder data is fielded. No army
		// capacities are set here.
		foreach (NwHero hero in attacker.m_serverLadderData.heroList)
		{
			attacker.m_newHeroList.Add(hero);
		}
		defenser.m_newHeroList.Clear();
	    foreach (NwHero hero in defenser.m_serverLadderData.heroList)
		{
		    defenser.m_newHeroList.Add(hero);	
		}
		
		TroopInfo.InitBattleSceneTroopData(attacker, defenser);
		
		if (defenser.HasBoss())
		{
			GlobalFunction.GetSoundManager().PlayBGM("BattleBossBGM", 1, 1, true);
		}
		else
		{
			GlobalFunction.GetSoundManager().PlayBGM("BattleBGM", 1, 1, true);
		}
		
		GlobalFunction.GetUIManager().CloseAllUI();
		
		DestroyAllNvNPlayer();
		DestroyAllEEFrined();
		
		// Ladder battles always load the player's own template in daytime.
		string sceneNameBeforeLoad = WeatherManager.Inst.GetBattleSceneNameBeforeLoadScene(LobbyNetworkManager.playerInfo.GetTemplateId(), WeatherUtil.DayOrNight.Day);
        LastBattleSceneName = sceneNameBeforeLoad;
		
		if (!string.IsNullOrEmpty(LastBattleSceneName))
		{
			GlobalFunction.LoadScene(LastBattleSceneName, LoadingBGType.Normal);
		}
		else
		{
			Debug.LogError("Error! Empty battle scene name.");
		}
	}

	public static void RaidToMyselfScene()
	{
		Clear(SlgMode.Network_Myself_Terr_Mode);
		
		// Back in the player's own territory, the player's army owns as Forces_1.
		LobbyNetworkManager.playerArmy.SetOwnerType(Global.FthOwnerType.Forces_1);
		SetMySelfName(LobbyNetworkManager.playerInfo.GetNickName());
		
		int templateId = LobbyNetworkManager.playerInfo.GetTemplateId();
		string sceneNameBeforeLoad = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(templateId, WeatherUtil.DayOrNight.UnDefine);
		GlobalFunction.LoadScene(sceneNameBeforeLoad, LoadingBGType.Normal);
	}

	public static void MyselfToRaidScene()
	{
		Clear(SlgMode.Network_Attack_Terr_Mode);
		
		// When attacking another territory, the player's army and the enemy city's entrance both
		// switch to Forces_2. The scene is then built from the enemy's template id.
		LobbyNetworkManager.playerArmy.SetOwnerType(Global.FthOwnerType.Forces_2);
		LobbyNetworkManager.enemyPlayerCity.ChangeEntranceOwnerType(Global.FthOwnerType.Forces_2);
		UiUnlockMessage.ClearMsg();
		SetMySelfName(LobbyNetworkManager.playerInfo.GetNickName());
		
		int templateId = LobbyNetworkManager.enemyPlayerInfo.GetTemplateId();
		string sceneNameBeforeLoad = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(templateId, WeatherUtil.DayOrNight.UnDefine);
		GlobalFunction.LoadScene(sceneNameBeforeLoad, LoadingBGType.Normal);
	}
	
	public static void MyselfToPveScene(int mapId, int forceId, bool isNvnMap, WeatherUtil.DayOrNight dayornight = WeatherUtil.DayOrNight.UnDefine)
	{
		// Set before Clear. The map id and force id are assigned after Clear, so they hold the new
		// values whatever Clear resets.
		IS_NVN_MAP = isNvnMap;
		
		Clear(SlgMode.Network_PVE_Mode);
		
		PVE_MAP_ID = mapId;
		PLAYER_FORCE_ID = forceId;
		
		SetMySelfName(LobbyNetworkManager.playerInfo.GetNickName());
		// The force id is cast directly to an owner type, so it must match an FthOwnerType value.
		LobbyNetworkManager.playerArmy.SetOwnerType((Global.FthOwnerType)forceId);
		
		GotoPveOrNvnMapScene(PVE_MAP_ID, dayornight);
		
		UiUnlockMessage.ClearMsg();
	}
	
	public static void PveToMyselfScene()
	{
		Clear(SlgMode.Network_Myself_Terr_Mode);
		
		// The world map is reopened on arrival only once the tutorial is finished.
		if (!Tutorial.TutorialFinished())
		{
			Is_NeedOpenWorldMap = false;
		}
		else
		{
			Is_NeedOpenWorldMap = true;
		}
		
		LobbyNetworkManager.playerArmy.SetOwnerType(Global.FthOwnerType.Forces_1);
		SetMySelfName(LobbyNetworkManager.playerInfo.GetNickName());
		
		int templateId = LobbyNetworkManager.playerInfo.GetTemplateId();
		string sceneNameBeforeLoad = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(templateId, WeatherUtil.DayOrNight.UnDefine);
		GlobalFunction.LoadScene(sceneNameBeforeLoad, LoadingBGType.Normal);
	}
	
	public static void MyselfToNvNScene(int mapId, int forceId)
	{
		IS_NVN_MAP = true;
		
		Clear(SlgMode.Network_NVN_Mode);
		
		NVN_MAP_ID = mapId;
		PLAYER_FORCE_ID = forceId;
		
		SetMySelfName(LobbyNetworkManager.playerInfo.GetNickName());
		LobbyNetworkManager.playerArmy.SetOwnerType((Global.FthOwnerType)forceId);
		
		GotoPveOrNvnMapScene(NVN_MAP_ID);
		
		UiUnlockMessage.ClearMsg();
	}
	
	public static void NvNToMyselfScene()
	{
		Clear(SlgMode.Network_Myself_Terr_Mode);
		
		Is_NeedOpenWorldMap = true;
		LobbyNetworkManager.playerArmy.SetOwnerType(Global.FthOwnerType.Forces_1);
		SetMySelfName(LobbyNetworkManager.playerInfo.GetNickName());
		
		int templateId = LobbyNetworkManager.playerInfo.GetTemplateId();
		string sceneNameBeforeLoad = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(templateId, WeatherUtil.DayOrNight.UnDefine);
		GlobalFunction.LoadScene(sceneNameBeforeLoad, LoadingBGType.Normal);
	}

	public static void GotoPveOrNvnMapScene(int mapId, WeatherUtil.DayOrNight dayornight = WeatherUtil.DayOrNight.UnDefine)
	{
		// Nothing is loaded unless both the map row and its template row exist. The scene name is
		// derived from the map's MapTempletID.
		Tab_Map pveMap = TableManager.GetMapByID(mapId);
		if (pveMap != null)
		{
			Tab_MapTemplet pveMapTemplet = TableManager.GetMapTempletByID(pveMap.MapTempletID);
			if (pveMapTemplet != null)
			{
				int templateId = pveMap.MapTempletID;
				string sceneNameBeforeLoad = WeatherManager.Inst.GetSlgSceneNameBeforeLoadScene(templateId, dayornight);
				
				if (IsInNVNMode())
				{
					GlobalFunction.LoadScene(sceneNameBeforeLoad, LoadingBGType.NVN);
				}
				else
				{
					GlobalFunction.LoadScene(sceneNameBeforeLoad, LoadingBGType.Normal);
				}
			}
		}
	}
	
	// 军团战斗结束回来 
	public static void ProcessBattleEnd(int battleType)
	{
		// Does nothing unless the battle and spawner are still active and the armies from
		// ReadyToBattleScene are still set; ClearAttacker nulls them.
		if (Spawner.Active && BattleScene.Active && Attacker != null && BeAttacker != null)
		{
		    NwSlgArmy myselfArmy = null;
		    NwSlgArmy enemyArmy = null;
		    
		    bool iWin = BattleScene.Active.m_isWin;
		    
			//确定战场上的攻方和守方数据
			if(Attacker.m_isMyself)
			{
				myselfArmy = Attacker;
				enemyArmy = BeAttacker;
				
				// AttackerWin is relative to the stored attacker: if the local player defended and
				// won, it is false.
				AttackerWin = BattleScene.Active.m_isWin;
			}
			else
			{
			    myselfArmy = BeAttacker;
				enemyArmy = Attacker;
							
				AttackerWin = !BattleScene.Active.m_isWin;
			}
			
			myselfArmy.isBattleEnd = true;
			myselfArmy.isBattleLose = !iWin;
			enemyArmy.isBattleLose = iWin;
				
			//计算战后兵力，去除死亡和受伤的士兵
		    int myLose1 = Spawner.Active.GetMyselfDeathCountUnit1();
		    int myHurt1 = Spawner.Active.GetMyselfHurtCountUnit1();
			// Dead and hurt units both leave the healthy count, and hurt units move into
			// hurtCount. Example: 100 healthy, 10 dead, 5 hurt gives 85 healthy and 5 more hurt.
			// Results are narrowed to short.
			myselfArmy.m_unit_1.unitCount = (short) (myselfArmy.m_unit_1.unitCount - myLose1 - myHurt1);
			myselfArmy.m_unit_1.hurtCount = (short) (myselfArmy.m_unit_1.hurtCount + myHurt1);
			
			int myLose2 = Spawner.Active.GetMyselfDeathCountUnit2();
			int myHurt2 = Spawner.Active.GetMyselfHurtCountUnit2();
			myselfArmy.m_unit_2.unitCount = (short) (myselfArmy.m_unit_2.unitCount - myLose2 - myHurt2);
			myselfArmy.m_unit_2.hurtCount = (short) (myselfArmy.m_unit_2.hurtCount + myHurt2);
			
			int enemyLose1 = Spawner.Active.GetEnemyDeathCountUnit1();
			int enemyHurt1 = Spawner.Active.GetEnemyHurtCountUnit1();
			enemyArmy.m_unit_1.unitCount = (short) (enemyArmy.m_unit_1.unitCount - enemyLose1 - enemyHurt1);
			enemyArmy.m_unit_1.hurtCount = (short) (enemyArmy.m_unit_1.hurtCount + enemyHurt1);
			
			int enemyLose2 = Spawner.Active.GetEnemyDeathCountUnit2();
			int enemyHurt2 = Spawner.Active.GetEnemyHurtCountUnit2();
			enemyArmy.m_unit_2.unitCount = (short) (enemyArmy.m_unit_2.unitCount - enemyLose2 - enemyHurt2);
			enemyArmy.m_unit_2.hurtCount = (short) (enemyArmy.m_unit_2.hurtCount + enemyHurt2);
			
			enemyArmy.m_isAttack = false;
			myselfArmy.m_isAttack = false;
		    
			if (iWin)
		    {
		    	// 战斗胜利
				if (IsInPvEMode() || IsInSelfMode())
				{
					exploreBattleWin = true;
				}
		    }
		    
		    // Raid mode shows both armies (skipping a virtual enemy) and records statistics. NvN
		    // sends the local army to refit whatever the result. Other modes refit only after a
		    // win.
		    if(IsInRaidMode())
		    {
		    	ChangeToShow(myselfArmy);
				
				if (!enemyArmy.IsVirtualArmy)
				{
					ChangeToShow(enemyArmy);
				}
				
		    	// 取得每把的杀敌数量
				AddKillLostStatistics(Spawner.Active.DeadEnemyUnit1Count.IntValue, Spawner.Active.DeadEnemyUnit2Count.IntValue, 
				    enemyArmy.m_unit_1.unitId, enemyArmy.m_unit_2.unitId,
				    myLose1, myLose2, 
				    myselfArmy.m_unit_1.unitId, myselfArmy.m_unit_2.unitId,
				    myselfArmy.GetArmyId());
		    	
		    	AddRaidArmyStatisticsAndChangeStatus(BattleScene.Active.m_isWin, myselfArmy, enemyArmy);
		    }
		    else if (IsInNVNMode())
		    {
		    	if (myselfArmy != null)
		    	{
		    		if (myselfArmy.m_curFhId > 0)
		    		{
						ChangeToRefit(myselfArmy, FindFhDataById(myselfArmy.m_curFhId), true);
					}
		    	}
		    }
		    else
		    {
				if (BattleScene.Active.m_isWin)
				{
					if (myselfArmy != null)
					{
						if (myselfArmy.m_curFhId > 0)
						{
							NwFoothold fh = FindFhDataById(myselfArmy.m_curFhId);
							ChangeToRefit(myselfArmy, fh, true);
						}
					}
				}
			}
		    
		    // The enemy hero's share of HP left. It is 0 if the hero fought and its actor is gone,
		    // and 1 if it never took the field.
		    float enemyHeroHp = 0.0f;
		    if (Spawner.Active.enemyHero.HeroNeedFight)
		    {
		    	if(Spawner.Active.enemyHeroActor != null)
		    	{
		    		enemyHeroHp = Spawner.Active.enemyHeroActor.HP/Spawner.Active.enemyHeroActor.MAX_HP;
		    	}
		    	else
		    	{
		    		enemyHeroHp = 0.0f;
		    	}
		    }
		    else
		    {
		    	enemyHeroHp = 1.0f;			//英雄未上阵  以未死亡进行计算
		    }
		    
		    if (IsInNewRaid)
		    {
		    	// 取得每把的杀敌数量
				AddKillLostStatistics(Spawner.Active.DeadEnemyUnit1Count.IntValue, Spawner.Active.DeadEnemyUnit2Count.IntValue, 
				    enemyArmy.m_unit_1.unitId, enemyArmy.m_unit_2.unitId,
				    myLose1, myLose2, 
				    myselfArmy.m_unit_1.unitId, myselfArmy.m_unit_2.unitId,
				    myselfArmy.GetArmyId());
		    	
		    	AddRaidArmyStatisticsAndChangeStatus(BattleScene.Active.m_isWin, myselfArmy, enemyArmy);
		    	
		    	if (iWin)
		    	{
		    		// 敌军被打败
		    		EnemyArmyNewRaidDefeatedFlag[enemyArmy.GetArmyId() - 1] = 1;
		    	}
		    	else
		    	{
		    		// 我的军团被打败
		    		MyselfArmyNewRaidDefeatedFlag[myselfArmy.GetArmyId() - 1] = 1;
		    	}
		    }
			
			// Ladder battles report only win or loss. Other battles report after the WeaponEquip
			// tutorial step, except inside the NvN tutorial scene.
			if (isLadderBattle)
			{
					//  发送竞技场战斗胜负
					NetworkLadder.SendLadderBattleEnd(BattleScene.Active.m_isWin);
					
			}else
			if (!NVNTutorial.IsInNvNTutorialScene() && Tutorial.PassTutorial(Tutorial.TutorialStep.WeaponEquip))
			{
				// 发送战斗数据到服务器
				if (Tutorial.PassTutorial(Tutorial.TutorialStep.UpgradBarrack))
				{
					LobbyNetworkManager.SendMyselfBattleEndArmyInfo(
						myselfArmy.m_armyId,
						battleType,
						IsInNewRaid ? 1 : (int)GetSlgMode(),
						myLose1, myHurt1, myLose2, myHurt2,
						enemyLose1, enemyHurt1, enemyLose2, enemyHurt2,
						myselfArmy.m_curFhId,
						//怒意
						(int)TroopInfo.GetMyselfTroopData().CurSp,
						//英雄血量百分比
						enemyHeroHp,
						//我的英雄是被打败了
						Spawner.Active.MySelfHeroIsDie,
						//敌人的英雄是被打败了
						Spawner.Active.EnemyHeroIsDie,
						//英雄怒意
						(int)TroopInfo.GetMyselfTroopData().heroData.CurSp,
						//我的部队杀死敌人部队兵种1数量、
						Spawner.Active.DeadEnemyUnit1Count.IntValue,
						//我的部队杀死敌人部队兵种2数量、
						Spawner.Active.DeadEnemyUnit2Count.IntValue);
				}
				else
				{
					// Before the UpgradBarrack step, the player's own losses are sent as zero and
					// the enemy's dead counts are sent as the kill counts.
					LobbyNetworkManager.SendMyselfBattleEndArmyInfo(
						myselfArmy.m_armyId,
						battleType,
						IsInNewRaid ? 1 : (int)GetSlgMode(),
						0, 0, 0, 0,
						enemyLose1, enemyHurt1, enemyLose2, enemyHurt2,
						myselfArmy.m_curFhId,
						//怒意
						(int)TroopInfo.GetMyselfTroopData().CurSp,
						//英雄血量百分比
						enemyHeroHp,
						//我的英雄是被打败了
						Spawner.Active.MySelfHeroIsDie,
						//敌人的英雄是被打败了
						Spawner.Active.EnemyHeroIsDie,
						//英雄怒意
						(int)TroopInfo.GetMyselfTroopData().heroData.CurSp,
						enemyLose1,
						enemyLose2);
				}
			}
			
			// The raided side's losses are reported separately; the last argument is true when
			// battleType is positive.
			if (IsInRaidMode() || IsInNewRaid)
			{	
				// 发送被掠夺方死伤士兵数量
				LobbyNetworkManager.SendRaidEnemyBattleEndArmyInfo(
					enemyArmy.m_armyId, 
					enemyLose1, enemyHurt1,
					enemyLose2, enemyHurt2,
					battleType > 0 ? true : false);
			}
			
			//野怪战斗死亡次数记录
			if (IsInPvEMode())
			{
				// Only the local army's dead (not hurt) units are added to the PvE record.
				ClientGameRecodeLogic.AddPveArmyDie(PVE_ATLARS_ID, myLose1 + myLose2);
			}
		}
	}
	
	// 计入经济战统计
	public static void AddKillLostStatistics(int u1killnum, int u2killnum, int u1killid, int u2killid, int u1lostnum, int u2lostnum, int u1lostid, int u2lostid, int armyId)
	{
		// Updates three views: overall totals, per-corps totals keyed by the corps id mapped from
		// each unit class, and per-army totals at index armyId minus one. Example: 3 and 4 kills
		// of classes in corps 2 add 7 to that corps entry.
		m_unitKillCount += (u1killnum + u2killnum);

		int corpsId = GlobalFunction.GetCorpsIdViaClassId(u1killid);
		int corpsId2 = GlobalFunction.GetCorpsIdViaClassId(u2killid);

		// A corps id of 0 or less is not recorded per corps, though the kills still count toward
		// the overall and per-army totals.
		if (corpsId > 0)
		{
			if (m_corpsKillCount.ContainsKey(corpsId))
			{
				m_corpsKillCount[corpsId] += u1killnum;
			}
			else
			{
				m_corpsKillCount.Add(corpsId, u1killnum);
			}
		}

		if (corpsId2 > 0)
		{
			if (m_corpsKillCount.ContainsKey(corpsId2))
			{
				m_corpsKillCount[corpsId2] += u2killnum;
			}
			else
			{
				m_corpsKillCount.Add(corpsId2, u2killnum);
			}
		}

		m_unitLostCount += (u1lostnum + u2lostnum);

		corpsId = GlobalFunction.GetCorpsIdViaClassId(u1lostid);
		corpsId2 = GlobalFunction.GetCorpsIdViaClassId(u2lostid);

		if (corpsId > 0)
		{
			if (m_corpsLostCount.ContainsKey(corpsId))
			{
				m_corpsLostCount[corpsId] += u1lostnum;
			}
			else
			{
				m_corpsLostCount.Add(corpsId, u1lostnum);
			}
		}

		if (corpsId2 > 0)
		{
			if (m_corpsLostCount.ContainsKey(corpsId2))
			{
				m_corpsLostCount[corpsId2] += u2lostnum;
			}
			else
			{
				m_corpsLostCount.Add(corpsId2, u2lostnum);
			}
		}

		m_unitKillCountByArmy[armyId - 1] += (u1killnum + u2killnum);
		m_unitLostCountByArmy[armyId - 1] += (u1lostnum + u2lostnum);
	}
	
	public static void AddRaidArmyStatisticsAndChangeStatus(bool win, NwSlgArmy mySelfArmy, NwSlgArmy enemyArmy)
	{
		// Counts every raid combat. Only the loser has its move path cleared and its LoseCount
		// raised.
		m_combatCount++;

		if (win)
		{
			m_combatWinCount++;
			
			if (enemyArmy.m_clientPlayer)
			{
				// 如果是失败，则之前移动缓存被清除
				enemyArmy.m_clientPlayer.ClearMovePath();
			}
			
			// 失败次数增加
			enemyArmy.LoseCount++;
			// The rout limit for the enemy comes from game config row 50, using the parameter at
			// index armyId minus one.
			VelbeRio.Table.Tab_GameConfig failtimesConfig = VelbeRio.Table.TableManager.GetGameConfigByID(50);

			int index = enemyArmy.GetArmyId() - 1;
			int countMax = int.Parse(failtimesConfig.GetParambyIndex(index));
			
			// The enemy is routed when it is nearly depleted or has reached its loss limit. The
			// local army, in contrast, is routed after a single loss.
			if (enemyArmy.IsArmyVeryLittle() || enemyArmy.LoseCount >= countMax)
			{
				enemyArmy.HasRout = true;
			}
		}
		else
		{
			if (mySelfArmy.m_clientPlayer)
			{
				// 如果是失败，则之前移动缓存被清除
				mySelfArmy.m_clientPlayer.ClearMovePath();
			}
			
			// 战斗失败
			mySelfArmy.HasRout = true;
			mySelfArmy.LoseCount++;
		}
	}
	/*
	伤兵变为健康
	*/
	private static void ProcessRevertArmy(NwSlgArmy army, int num)
	{
		// Both unit slots get the same heal amount.
		int curCount = (int)(num);
		processRevertUnit(army.m_unit_1, curCount);
		processRevertUnit(army.m_unit_2, curCount);
	}
	
	private static void ProcessResUpdate(NwFoothold fh)
	{
	}
	
	private static void processRevertUnit(NwSlgArmyUnit unit, int num)
	{
		// Moves up to num hurt units back to healthy. Example: 3 hurt with num 5 gives 3 healed
		// and 0 hurt; 8 hurt with num 5 gives 5 healed and 3 hurt.
		if (unit.hurtCount >= num)
		{
			unit.hurtCount = (short) (unit.hurtCount - num);
			unit.unitCount = (short) (unit.unitCount + num);
		}
		else
		{
			unit.unitCount = (short) (unit.unitCount + unit.hurtCount);
			unit.hurtCount = 0;		
		}
	}
	
	private static void ProcessResoucePickUp(NwFoothold fh)
	{
	}
	
	//地块收回
	private static void ProcessResReclaim(NwFoothold fh)
	{
	}
	
	public static bool ProcessPlayerMove(NwSlgArmy army, NwFoothold fh, bool isNeedMessage = false)
	{
		// In raid mode, the local player's own army is moved with owner and line checks turned
		// off.
		if (IsInRaidMode() && army.m_clientPlayer.IsMySelf())
		{
			return ProcessPlayerMove(army, fh, isNeedMessage, true, false);	
		}
		else
		{
			return ProcessPlayerMove(army, fh, isNeedMessage, false, false);
		}
	}
	
	public static bool ProcessPlayerMove(NwSlgArmy army, NwFoothold fh, bool isNeedMessage, bool forceDispose)
	{
		return ProcessPlayerMove(army, fh, isNeedMessage, false, false, forceDispose);
	}
	
	public static bool ProcessPlayerMove(NwSlgArmy army, NwFoothold fh, bool isNeedMessage, bool ignoreOwnerLimit, bool ignorePath, bool forceDispose = false)
	{
		int cost = 0;
		bool isThief = false;
		// CheckCanMove validates the whole move and reports whether a thief is involved. The army
		// then advances only one step, picked by CheckCanMoveStep.
		if (CheckCanMove(army, fh, ref cost, isNeedMessage, ignoreOwnerLimit, ignorePath, ref isThief, forceDispose))
		{
			NwFoothold nextStepFh = null;
			cost = 0;
			bool needNewThief = false;
			bool hasChange = false;
			if (SlgManagerMode == SlgMode.Network_PVE_Mode)
			{
				if (CheckCanMoveStep(army, out nextStepFh, out cost, out needNewThief))
				{
					hasChange = true;
					ChangeToMove (army, nextStepFh, forceDispose);
				}
			}
			else
			{
				// In raid mode, a move that involves a thief by an army that is not itself a thief
				// counts as accepted, but no step is started.
				if (IsInRaidMode() && isThief && !army.m_clientPlayer.IsThief)
				{
					return true;
				}

				if (CheckCanMoveStep(army, out nextStepFh, out cost, out needNewThief))
				{
					hasChange = true;
					ChangeToMove (army, nextStepFh, forceDispose);
				}
			}
			
			// Outside raid mode, the camera centres on the requested destination foothold, not the
			// next step, but only for the local player's own army when a step actually started.
			if (!IsInRaidMode() && hasChange && army.PlayerName == GetMySelfName())
			{
				SlgCameraControl.Active.FocusPos(fh.GetOwner().transform.position, null);
			}
			
			// True whenever CheckCanMove passed, even if no step could be started.
			return true;
		}
		return false;
	}	

	public static bool MoveAStepAlongPath(NwSlgArmy army)
	{
		// Only armies with a non-empty stored move path can advance. True only when a step was
		// started.
		List<int> path = army.m_clientPlayer.GetMovePath();
		if (path.Count > 0)
		{
			NwFoothold nextStepFh = null;
			int cost = 0;
			bool needNewThief = false;
			if (CheckCanMoveStep(army, out nextStepFh, out cost, out needNewThief))
			{
				ChangeToMove (army, nextStepFh);
				return true;
			}
		}
		return false;
	}
	
	// 建造部队乡军团战场
	public static void ReadyToBattleScene(NwSlgArmy AttackPlayer, NwSlgArmy beAttackPlay, bool isOnline)
	{
		// Stores the pair that GotoBattleScene and ProcessBattleEnd read later. Only raid mode
		// starts combat immediately.
		Attacker = AttackPlayer;
		BeAttacker = beAttackPlay;
		IsBeAttackerOnline = isOnline;
		IsReadyToBattle = true;	
		
		// 掠夺战，开始
		if (IsInRaidMode())
		{
			StartCombat(0);
		}
	}
	
	// 清除战斗缓存数据
	public static void ClearAttacker()
	{
		// After this, ProcessBattleEnd does nothing until a new pair is stored.
		Attacker = null;
		BeAttacker = null;
	}
	
	// 更新需要结束的行为
	public static void ExecutePostPerformance()
	{
		// Requires an active SlgGame, since the flag is set on it without a null check.
		SlgGame.Active.PostPerformanceFlag = true;
	}
	
	public static void ProcessFootholdChange(int fhId, int bid, ISFSObject fhfObj = null)
	{
		// Ignored when no function manager exists or the foothold id is unknown.
		if (m_bfManager != null)
		{
			NwFoothold fh = FindFhDataById(fhId);
			if (fh != null)
			{
				fh.m_currentBuildId = bid;
				// A supplied function object reloads the foothold's function data and resets it.
				// Without one, any existing function is cleared for the new building id.
				if (fhfObj != null)
				{
					fh.FromFunctionSFSObject(fhfObj);
					m_bfManager.ReSetFunction(fh);
				}
				else
				{
					m_bfManager.ClearFunction(fh);
				}
			}
		}
	}
}
