/*
 * Keeps SlgManager's stored armies in step with network army data and moves each army through its
 * map states. The sync methods look up the stored army with FindArmyDataById by forces and army
 * id, copy fields from the incoming NwSlgArmy, and ignore ids that are not stored. Each ChangeToX
 * method sets ArmyState and logicTime, the countdown for the new state, and often the foothold
 * ids, then drives m_clientPlayer's Op* call and its ArmyAi. The active mode chooses the timing:
 * PvE, NVN and Self mode mostly use zero, and other modes read times from the building's battle
 * attribute table. A rob writes m_timeCacheForRob, and the next refit, deploy or tactics state
 * takes its countdown from that value and clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;
using System;
using System.Xml.Serialization;
using Sfs2X.Entities.Data;

public partial class SlgManager : MonoBehaviour
{
	public static void CheckIsHaveNewArmyInSelfMode()
	{
		// Adds armies from the lobby's player army list that SlgManager does not yet hold under
		// the local forces id.
		System.Collections.Generic.List<NwSlgArmy> newArmyList= LobbyNetworkManager.playerArmy.GetArmyList();

		for(int i=0;i<newArmyList.Count;i++)
		{
			NwSlgArmy newArmy=newArmyList[i];
			// Null entries are skipped, and ids already stored are skipped, so repeated calls add
			// each army only once.
			if(newArmy!=null&&SlgManager.FindArmyDataById(GetMyForcesId(),newArmy.m_armyId)==null)
			{
				// The serialize and deserialize round trip builds a separate NwSlgArmy instance,
				// so the stored army is a different object from the list entry.
				ISFSObject sfsObject= newArmy.ToSFSObject();
				NwSlgArmy target=new NwSlgArmy();
				target.FromSFSObject(sfsObject);
				AddNewArmy(target,SlgManager.GetMySelfName(),SlgManager.GetMyForcesId());

				if(SlgGame.Active)
				{
					SlgGame.Active.AddNewPlayerArmy(target);
				}

				if(target.m_clientPlayer!=null)
				{//quit 状态的在这里变化
					// The state change is applied to the copy that was just added, not to the
					// server-side entry.
					SlgManager.ChangeToIdle(target);
				}
			}
		}
	}

	public static void CheckIsArmyNeedChangeState()
	{//避免一些先登陆的玩家出现一直不能兵变成idle的情况
		// Any of the local player's armies still in ROUT is brought back to IDLE unless
		// IsArmyVeryLittle reports it as too small.
		List<NwSlgArmy> myArmyList=FindMySelfArmy();
		foreach(NwSlgArmy army in myArmyList)
		{
			if(army.ArmyState == NwSlgArmy.State.ROUT&&!army.IsArmyVeryLittle())
			{
				SlgManager.ChangeToIdle(army);
			}
		}
	}

	public static void UpdateArmyData(Global.FthOwnerType forcesType, PlayerArmy playerArmy)
	{
		// Only armies whose id is already stored under forcesType are touched; unknown ids are
		// ignored.
		List<NwSlgArmy> armyList=playerArmy.GetArmyList();
		for(int i=0;i<armyList.Count;i++)
		{
			NwSlgArmy newArmy=armyList[i];
			NwSlgArmy tmpArmy=SlgManager.FindArmyDataById(forcesType,newArmy.m_armyId);
			if(tmpArmy!=null)
			{
				// Both units are synced with Clone and the hero with CloneTo between the stored
				// army and the incoming army of the same id.
				tmpArmy.m_unit_1.Clone(newArmy.m_unit_1);
				tmpArmy.m_unit_2.Clone(newArmy.m_unit_2);

				newArmy.m_newHero.CloneTo(tmpArmy.m_newHero);

				// In NVN and Self mode a routed army that gets fresh data goes straight back to
				// IDLE.
				if(tmpArmy.ArmyState==NwSlgArmy.State.ROUT)
				{
					if(IsInNVNMode()||IsInSelfMode())
					{
						ChangeToIdle(tmpArmy);
					}
				}


			}
		}


		// The army UI pulse is turned off as soon as at least one of the local player's armies is
		// not routed.
		if(UiSlgBaseManager.Active&&UiSlgBaseManager.Active.ArmyUiPulseFlag&&!CheckAllMyselfArmyRout())
		{
			UiSlgBaseManager.Active.ArmyUiPulseFlag=false;
		}
	}

	public static void UpdateSingleArmyUnitCountAndHurtCount(Global.FthOwnerType forcesType, NwSlgArmy nwArmy)
	{
		// Copies only the unit, hurt and VIP hurt counts of both units, leaving every other field
		// of the stored army as it was.
		NwSlgArmy tmpArmy=SlgManager.FindArmyDataById(forcesType,nwArmy.m_armyId);
		if(tmpArmy!=null)
		{
			tmpArmy.m_unit_1.unitCount=nwArmy.m_unit_1.unitCount;
			tmpArmy.m_unit_1.hurtCount=nwArmy.m_unit_1.hurtCount;
			tmpArmy.m_unit_1.hurtVipCount=nwArmy.m_unit_1.hurtVipCount;
			tmpArmy.m_unit_2.unitCount=nwArmy.m_unit_2.unitCount;
			tmpArmy.m_unit_2.hurtCount=nwArmy.m_unit_2.hurtCount;
			tmpArmy.m_unit_2.hurtVipCount=nwArmy.m_unit_2.hurtVipCount;
		}
	}

	public static void UpdateSingleArmyUnitSkill(Global.FthOwnerType forcesType, NwSlgArmy nwArmy)
	{
		// Replaces the auto, command and passive skill lists of both units, each with its matching
		// level list.
		NwSlgArmy tmpArmy=SlgManager.FindArmyDataById(forcesType,nwArmy.m_armyId);

		if(tmpArmy!=null)
		{
			tmpArmy.m_unit_1.SetAutoSkillList(nwArmy.m_unit_1.autoSkillList,nwArmy.m_unit_1.autoSkillLvList);
			tmpArmy.m_unit_1.SetCommondSkill(nwArmy.m_unit_1.commondSkillList,nwArmy.m_unit_1.commondSkillLvList);
			tmpArmy.m_unit_1.SetPassiveSkillList(nwArmy.m_unit_1.passiveSkillList,nwArmy.m_unit_1.passiveSkillLvList);

			tmpArmy.m_unit_2.SetAutoSkillList(nwArmy.m_unit_2.autoSkillList,nwArmy.m_unit_2.autoSkillLvList);
			tmpArmy.m_unit_2.SetCommondSkill(nwArmy.m_unit_2.commondSkillList,nwArmy.m_unit_2.commondSkillLvList);
			tmpArmy.m_unit_2.SetPassiveSkillList(nwArmy.m_unit_2.passiveSkillList,nwArmy.m_unit_2.passiveSkillLvList);
		}
	}

	public static void UpdateSingleArmyUnitSacristyCount(Global.FthOwnerType forcesType, NwSlgArmy nwArmy)
	{
		// A no-op when the army id is not stored under forcesType.
		NwSlgArmy tmpArmy=SlgManager.FindArmyDataById(forcesType,nwArmy.m_armyId);
		if(tmpArmy!=null)
		{
			tmpArmy.m_unit_1.itemSacristyCount=nwArmy.m_unit_1.itemSacristyCount;
			tmpArmy.m_unit_1.itemSacristyCount=nwArmy.m_unit_1.itemSacristyCount;
			tmpArmy.m_unit_2.itemSacristyCount=nwArmy.m_unit_2.itemSacristyCount;
			tmpArmy.m_unit_2.itemSacristyCount=nwArmy.m_unit_2.itemSacristyCount;

		}
	}

	public static void UpdateSingleArmyHeroSpLeadership(Global.FthOwnerType forcesType, NwSlgArmy nwArmy)
	{
		// Copies the hero's initial max SP and leadership and the army's current SP.
		NwSlgArmy tmpArmy=SlgManager.FindArmyDataById(forcesType,nwArmy.m_armyId);
		
		if(tmpArmy!=null)
		{
			tmpArmy.m_newHero.InitMaxSp = nwArmy.m_newHero.InitMaxSp;
			tmpArmy.m_newHero.InitLeadShip = nwArmy.m_newHero.InitLeadShip;
			tmpArmy.m_sp=nwArmy.m_sp;
		}
	}




	public static void UpdateArmyMesh(bool updateExploreIcon = false)
	{
		// Rebuilds the mesh of each army in m_pdList that has a client-side object; entries
		// without one are skipped.
		for (int i = 0;i<m_pdList.Count;i++)
		{
			if(m_pdList[i].m_clientPlayer)
			{
				m_pdList[i].m_clientPlayer.CreateMesh(updateExploreIcon);
			}
		}
	}


    //捡点东西用了很长时间才能回去
	public static float GetArmyRefitTime(ClientArmyData army, NwFoothold foothold, float time)
	{
		if(army != null)
		{
			// A thief refits instantly on a foothold of its own side; on another side's foothold
			// it takes four times the building time, at least 6.
			if(army.IsThief)
			{
				if(foothold.m_currentOwnerType == army.playerData.ArmyOwnerType)
				{
					return 0f;
				}
				else//捡点东西用了很长时间才能回去
				{
					// Example: time 1 gives 4, which is raised to 6; time 2 gives 8, which is
					// returned as is.
					float retTime = time * 4f;
					return retTime < 6f ? 6f : retTime;
				}
			}
		}

		// Armies that are not thieves, and a null army, refit for the building's refit time.
		return time;
	}




	/// <summary>
	/// 转向Idle状态（机械降兵或刚刚生产出来时）
	/// </summary>
	public static void ChangeToIdle(NwSlgArmy playerData)
	{
		// Clearing the foothold ids and occupy id detaches the army from the map before the node
		// update below reads it.
		playerData.m_lastFhId = 0;
		playerData.m_curFhId = 0;
		playerData.OccupyId = 0;
		playerData.ArmyState = NwSlgArmy.State.IDLE;
		playerData.HasRout = false;
		
		DoUpdateArmyNodeInSelfMode(playerData);
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpIdle();
			if(playerData.m_clientPlayer.ArmyAi)
			{
				playerData.m_clientPlayer.ArmyAi.Idle();
			}
		}

		// Hurt values are resumed last, after the state and visuals are already IDLE.
		ResumeArmyAllHurt(playerData);
	}

	/// <summary>
	/// 转向Move状态
	/// </summary>
	public static void ChangeToMove(NwSlgArmy playerData, NwFoothold fh, bool forceDispose = false)
	{//forceDispose方法服务器返回移动失败时调用
		playerData.OccupyId = 0;

		// An army already moving or robbing, and not idle, keeps its current trip: logicTime is
		// restored from moveTime, and moveTime and the target foothold are not changed.
		if((playerData.isMoving || playerData.ArmyState == NwSlgArmy.State.ROB) && playerData.ArmyState != NwSlgArmy.State.IDLE)
        {
			playerData.logicTime = playerData.moveTime;
			playerData.m_clientPlayer.SetOldPos();
			// The current foothold is set only when none is recorded yet.
			if(playerData.m_curFhId == 0)
			{
				playerData.m_curFhId = fh.m_id;
			}
		}
		else
		{
			if(playerData.ArmyState == NwSlgArmy.State.IDLE)
			{
				// An idle army sent back to the foothold it came from swaps its foothold ids and
				// takes the remaining time, e.g. a move time of 10 and a logicTime of 3 give 7.
				if(playerData.m_lastFhId == fh.m_id)
				{
					playerData.m_lastFhId = playerData.m_curFhId;
					playerData.logicTime = SlgManager.GetMoveTime(playerData) - playerData.logicTime;

				}
			}
			else if(forceDispose)
			{
				if(playerData.ArmyState == NwSlgArmy.State.IDLE)
				{
					playerData.m_clientPlayer.SetPosition(fh.GetOwner().transform.position);
					playerData.logicTime = 0f;
				}
			}
			else
			{
				// A normal move starts a full trip, and the foothold it stood on becomes the last
				// foothold.
				playerData.logicTime = GetMoveTime(playerData);

				playerData.m_lastFhId = playerData.m_curFhId;

				if(playerData.ArmyState == NwSlgArmy.State.IDLE && fh == GetEntranceFh(playerData.ArmyOwnerType))
				{
					playerData.m_clientPlayer.SetPosition(fh.GetOwner().transform.position);
					playerData.logicTime = 0f;
				}
			}

			// moveTime keeps the trip's starting countdown, which the first branch restores if the
			// move is reissued.
			playerData.isMoving = true;
			playerData.moveTime = playerData.logicTime;
			playerData.m_curFhId = fh.m_id;

		}
		playerData.ArmyState = NwSlgArmy.State.MOVE;
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpMove(fh.GetOwner().transform.position,playerData.logicTime);

		}


        //发送节点触发类事件
		BuildEventParam param = new BuildEventParam();
		// The ArmyLeave event reads m_lastFhId after the branches above have updated it, so it
		// names the foothold being left.
		param.fhid = playerData.m_lastFhId;
		param.army = playerData;
        ProcessProductBuildEvent(Global.BF_Trigger.ArmyLeave, param);



		if(IsInPvEMode() || IsInSelfMode())
		{
			NwFoothold lastFoothold = null;
			// The explore flag is cleared on both the foothold left and the target, then the
			// explore icons are refreshed.
			if(playerData.m_lastFhId > 0)
			{
				lastFoothold = FindFhDataById(playerData.m_lastFhId);
				if(lastFoothold != null)
				{
					lastFoothold.GetOwner().SetExploring(false);
				}
			}
			fh.GetOwner().SetExploring(false);

			UpdateExploreIcon(true);

			playerData.m_clientPlayer.HideProgress();		
		}


		else if(IsInNVNMode() && playerData.PlayerName == GetMySelfName())//NVN移动
		{
			NwServerNvnInfo tar = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVN_MAP_ATLARS);

		    //第一次涂色这些状态要重置为可进攻
			if(tar.fightNodeList.Contains(playerData.m_lastFhId))
			{
				NwFoothold foothold = FindFhDataById(playerData.m_lastFhId);
                if(foothold != null && foothold.GetOwner() != null)
				{
					UpdateNvNAttackIcon(foothold);
				}

                UiNVNManager.Active.HideOccupationPanel();
			}
		}

		if(Operation == SlgManager.OperationType.ArmyOnly)
		{
			NwFoothold entranceFh = GetEntranceFh(GetMyForcesId());
			if(entranceFh != null)
			{
				byte entranceFoothold = entranceFh.m_id;
				
				// When the selected army has just left the entrance for another foothold, the army
				// UI refreshes and a raid starts its countdown.
				if(fh.m_id != entranceFoothold && m_selectArmy != null)
				{
					if(m_selectArmy.m_lastFhId == entranceFoothold)
					{
						LobbyNetworkManager.UpdatePlayerArmyUI();
						if(SlgManager.IsInRaidMode())
						{
							SlgGame.Active.InitRaidStartCountdown();
						}
					}
				}
			}
		}
	}

	public static void ChangeToRefit(NwSlgArmy playerData, NwFoothold footHold, bool setPos = true)
	{
		// A null army is ignored; a null foothold keeps the current foothold id.
		if(playerData == null)
			return;
			
		if(footHold != null)
		{
			playerData.m_curFhId = footHold.m_id;
		}
		
		if(IsInPvEMode() || IsInNVNMode() || IsInSelfMode())
		{
			playerData.logicTime = 0f;
		}
		if(IsInRaidMode())
		{
			// A robbing army takes its leftover rob time as the refit countdown, and the cache is
			// cleared so it cannot be used twice.
			if(playerData.ArmyState == NwSlgArmy.State.ROB && playerData.m_clientPlayer != null && playerData.m_clientPlayer.m_timeCacheForRob > 0f)
			{
				playerData.logicTime = playerData.m_clientPlayer.m_timeCacheForRob;
				playerData.m_clientPlayer.m_timeCacheForRob = 0f;
			}
			else
			{
				Tab_BattleAttribute bBattleAttr =DataTables.GetSlgBuildBattleAttributeData(footHold.m_currentBuildId);
				playerData.logicTime = GetArmyRefitTime(playerData.m_clientPlayer, footHold, bBattleAttr.RefitTime);

				// A thief carrying treasure into another side's foothold opens EXPLORE_UI with one
				// id at the entrance and another id elsewhere; elsewhere it opens only when the
				// random roll is at most 0.5, so about half the time.
				if(playerData.m_clientPlayer.IsThief && playerData.m_clientPlayer.ThiefResType == PlayerRes.RES_TYPE.TREASURE && playerData.ArmyOwnerType != footHold.m_currentOwnerType)
				{
					if(IsEntranceFh(footHold))
					{
						GlobalFunction.GetUIManager().SetUIActive(2502, 0, UIInfo.EXPLORE_UI, false, true);
					}
					else
					{
						if(UnityEngine.Random.Range(0f, 1f) <= 0.5f)
						{
							GlobalFunction.GetUIManager().SetUIActive(2501, 0, UIInfo.EXPLORE_UI, false, true);
						}
					}
				}
			}
		}

		if(Operation == SlgManager.OperationType.ArmyOnly)
		{
			NwFoothold entranceFh = GetEntranceFh(GetMyForcesId());
			// The army UI refreshes only when one of the local forces' armies refits at its own
			// entrance.
			if(playerData.ArmyOwnerType == GetMyForcesId() && entranceFh != null && footHold.m_id == entranceFh.m_id)
			{
				LobbyNetworkManager.UpdatePlayerArmyUI();
			}
		}
		
		playerData.ArmyState = NwSlgArmy.State.REFIT;
		if(playerData.m_clientPlayer != null && footHold != null && footHold.GetOwner() != null)
		{
			// The refit animation gets the countdown chosen above; setPos is passed through to
			// OpRefit.
			playerData.m_clientPlayer.OpRefit(playerData.logicTime,footHold.GetOwner().transform.position,setPos);
		}
		
		if(IsInPvEMode() || IsInSelfMode())
		{
			UpdateExploreIcon(false);
		}
		if(IsInNVNMode())
		{
			if(!playerData.m_clientPlayer.IsNvNPlayer)
			{
				NwServerNvnInfo tar = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVN_MAP_ATLARS);
				
				// Refitting on an NVN fight node refreshes its attack icon, and the occupation
				// panel updates when it is open and the army is the local player's.
				if(tar.fightNodeList.Contains(footHold.m_id))//第一次驻扎到nvn攻防区域的时候
				{
					if(footHold.GetOwner() != null)
					{
						UpdateNvNAttackIcon(footHold);
					}

					if(UiNVNManager.Active.gameObject.activeInHierarchy)//nvn面板
					{
						if(GetMySelfName() == playerData.PlayerName)
						{
							UiNVNManager.Active.UpdateOccupationPanel(footHold.m_id);
						}
					}
				}
			}
		}

		if(playerData.m_clientPlayer != null)
		{
			// The win move back timer is reset on every refit.
			playerData.m_clientPlayer.winMoveBackTimer = 0;
		}

		if(playerData.PlayerName == GetMySelfName() && GetExtraEnemy() != null)
		{
			NwSlgArmy enemy = GetExtraEnemy().playerData;
			//如果到达了额外敌人战斗节点
			if(enemy.m_curFhId == playerData.m_curFhId && enemy.ArmyState != NwSlgArmy.State.ATTACK_SHOW && enemy.ArmyState != NwSlgArmy.State.BATTLE_RESULT_SHOW)
			{
				if(GlobalFunction.CheckCommandOK(Global.EXTRA_ENEMY_BATTLE_COMMOND,true))
				{
					NetworkExtraEnemy.SendExtraEnemyCreate(playerData.m_armyId, NetworkExtraEnemy.GetMyselfExtraEnemy().id, false );
				}
			}
		}
	}

	public static void ChangeToOccupy(NwSlgArmy playerData, NwFoothold footHold)
	{
		// In PvE, NVN and Self mode occupation finishes at once with a zero countdown.
		if(IsInPvEMode() || IsInNVNMode() || IsInSelfMode())
		{
			playerData.logicTime = 0f;
			playerData.ArmyState = NwSlgArmy.State.OCCUPY;
			if(playerData.m_clientPlayer)
			{
				playerData.m_clientPlayer.OpOccupy(0f);
			}
		}
		else
		{
			Tab_BattleAttribute bBattleAttr = DataTables.GetSlgBuildBattleAttributeData(footHold.m_currentBuildId);
			float occupyTime = bBattleAttr.OccupyTime;
			// A resumed occupation of the same foothold continues from the stored OccupyTime. The
			// animation, though, still gets the full table time.
			if(playerData.OccupyId == footHold.m_id) //是否是被打断的占领动作
			{
				playerData.logicTime = playerData.OccupyTime;
			}
			else
			{
				NwFoothold enterFoothold = GetEntranceFh(playerData.ArmyOwnerType);
				// Occupying an entrance foothold takes a third of the table time, e.g. 9 becomes
				// 3.
				if((playerData.ArmyOwnerType != GetMyForcesId() && enterFoothold != null && enterFoothold.m_id == footHold.m_id) || (playerData.ArmyOwnerType == GetMyForcesId() && enterFoothold != null && enterFoothold.m_id == footHold.m_id))
				{
					occupyTime /= 3f;
				}

				// OccupyId and OccupyTime are remembered so that an interrupted occupation of this
				// foothold can resume.
				playerData.OccupyId = footHold.m_id;
				playerData.OccupyTime = occupyTime;
				playerData.logicTime = occupyTime;
			}

			playerData.ArmyState = NwSlgArmy.State.OCCUPY;
			if(playerData.m_clientPlayer)
			{
				playerData.m_clientPlayer.OpOccupy(occupyTime);
				playerData.m_clientPlayer.ActionFinishEventFlag = false;//动作结束后广播随机数
				playerData.m_clientPlayer.SetAiMovingAvailable(true);//机器人可移动状态
			}
		}
	}

	public static void ChangeToDeploy(NwSlgArmy playerData, NwFoothold footHold)
	{
		bool ownerChange = false;
		
		if(IsInPvEMode() || IsInNVNMode() || IsInSelfMode())
		{
			playerData.logicTime = 0f;
		}
		else
		{
			// A robbing army uses its cached rob time as the deploy countdown and then clears the
			// cache.
			if(playerData.ArmyState == NwSlgArmy.State.ROB && playerData.m_clientPlayer != null && playerData.m_clientPlayer.m_timeCacheForRob > 0f)
			{
				playerData.logicTime = playerData.m_clientPlayer.m_timeCacheForRob;
				playerData.m_clientPlayer.m_timeCacheForRob = 0f;
			}
			else
			{
				Tab_BattleAttribute bBattleAttr = DataTables.GetSlgBuildBattleAttributeData(footHold.m_currentBuildId);
				playerData.logicTime = bBattleAttr.DeployTime;
			}

			// The old owner is captured before the foothold is overwritten, so the line update,
			// the OwnerChange event and the AI callbacks all receive the old and the new owner.
			Global.FthOwnerType footOwner = footHold.m_currentOwnerType;
			Global.FthOwnerType playerOwner = playerData.ArmyOwnerType;

			if(footOwner != playerOwner)
			{
				ownerChange = true;

				if(IsInSelfMode())
				{
					LobbyNetworkManager.SendChangeFootholdOccupier(footHold.m_id, (int)playerData.ArmyOwnerType);
				}
			}

			footHold.m_currentOwnerType = playerData.ArmyOwnerType;

			if(ownerChange && SlgGame.Active)
			{
				SlgGame.Active.UpdateNodeLineConnectByoccupy(footOwner,playerOwner);
                //发送节点触发类事件
				BuildEventParam param = new BuildEventParam();
				param.fhid = footHold.m_id;
				ProcessProductBuildEvent(Global.BF_Trigger.OwnerChange, param);

				// Each managed AI is told which foothold changed hands and between which owners.
				for(int i=0;i<SlgGame.Active.GetManageAiList().Count;i++)
				{
					SlgGame.Active.GetManageAiList()[i].OwnerChange(footHold.m_id,footOwner,playerOwner);
				}
				if(SlgGame.Active)
				{
					SlgGame.Active.UpdateClientNodeMode(footHold.GetOwner());
				}
			}
		}

		playerData.ArmyState = NwSlgArmy.State.DEPLOY;
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpDeploy(playerData.logicTime);
		}
	}

	//被抢中对方士兵随机走到周围的据点
	public static void ChangeToTactics(NwSlgArmy playerData, NwFoothold footHold)
	{
		//目前只有拿了被偷的玩家才进入战术
		if(playerData.ArmyState == NwSlgArmy.State.ROB && playerData.m_clientPlayer != null && playerData.m_clientPlayer.m_timeCacheForRob > 0f)
		{
			playerData.logicTime = playerData.m_clientPlayer.m_timeCacheForRob;
			playerData.m_clientPlayer.m_timeCacheForRob = 0f;
		}
		else
		{
			// Unity's integer Random.Range excludes the max, so the countdown is 0 to 5.
			playerData.logicTime = UnityEngine.Random.Range(0,6);
		}

		playerData.ArmyState = NwSlgArmy.State.TACTICS;
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpTactics();
			playerData.m_clientPlayer.SetAiMovingAvailable(true);//机器人可移动状态

		}
	}

	public static void CheckIsRaidPress(NwSlgArmy player, NwSlgArmy enemyPlay)
	{
		// The flag makes later calls do nothing while it stays set, so the server check is sent
		// once.
		if(!isCheckRaidPress)
		{
			isCheckRaidPress=true;
			if(UIChannelManager.CheckCanShowUI(Application.loadedLevelName))
			{
				UIChannelManager.Active.HideAllUI();
			}

			Pause();

            // The local player's army is always passed first to the server check.
            if (player.PlayerName == SlgManager.GetMySelfName())
            {
                LobbyNetworkManager.SendCheckRaidPress(player, enemyPlay, SlgManager.IsSkipBattle);
            }
            else
            {
                LobbyNetworkManager.SendCheckRaidPress(enemyPlay, player, SlgManager.IsSkipBattle);
            }

			// The waiting overlay hides when the server's BattlePress OK message arrives.
			UIGlobalManager.Active.ShowReconnectWaiting(1f);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Raid_Check_BattlePress_OK);
		}
	}

	//进入攻击战斗模式
	public static void ChangeToAttack(NwSlgArmy player, NwSlgArmy enemyPlayer)
	{
		// Nothing happens when there is no enemy.
		if(enemyPlayer != null)
		{
			// Both armies point at each other as enemies before the battle scene is prepared.
			player.m_Enemy = enemyPlayer;
			enemyPlayer.m_Enemy = player;

			NwFoothold fh = SlgManager.FindFhDataById(player.m_curFhId);
			ReadyToBattleScene(player, enemyPlayer, false);//这个方法要放在动作之前

			Pause();

			if(SlgManager.IsInRaidMode())
			{
				SwitchOtherArmy(false);
			}

			Vector3 posCtr = player.m_clientPlayer.transform.position;
			player.m_clientPlayer.ClearMovePath();
			Vector3 posCtrScreen = posCtr;
			Vector3 fhPos = fh.GetOwner().transform.position;
			// If the army is more than 100 units from its foothold, the camera and battle meshes
			// center on the foothold instead.
			if(Vector3.Distance(posCtrScreen, fhPos) > 100f)
			{
				posCtrScreen = fh.GetOwner().transform.position;
			}
			float posOffset = SlgCameraControl.Active.StartCombatFocus(posCtrScreen);
				
			// The two sides stand BattleMeshOffset to the left and right of the battle center.
			Vector3 posL = posCtrScreen + Vector3.left * BattleMeshOffset;
			Vector3 posR = posCtrScreen + Vector3.right * BattleMeshOffset;

			player.logicTime = DataTables.GameConst.SLG_AttackTime;
			player.ArmyState = NwSlgArmy.State.ATTACK;
			player.m_beAttackPlayerData = enemyPlayer;
			enemyPlayer.logicTime = DataTables.GameConst.SLG_AttackTime;
			enemyPlayer.ArmyState = NwSlgArmy.State.ATTACK;

			// Both armies enter ATTACK with the same countdown; the enemy's m_isAttack is cleared,
			// and player records it as the army it attacks.
			enemyPlayer.m_isAttack = false;

			if(player.PlayerName == m_mySelfName || enemyPlayer.PlayerName == m_mySelfName)
			{
                // The local player's army is always placed on the right side and marked as myself;
                // in raid mode the battle start is sent with the local army first.
                if(player.PlayerName == m_mySelfName)
                {
                    ChangeToAttackSub(player, enemyPlayer, posR, posL);
                    player.m_isMyself = true;
                    if(SlgManager.IsInRaidMode())
                    {
                        LobbyNetworkManager.SendRaidBeginBattle(player, enemyPlayer);
                    }
                }
                else if(enemyPlayer.PlayerName == m_mySelfName)
                {
                    ChangeToAttackSub(player, enemyPlayer, posL, posR);
                    enemyPlayer.m_isMyself = true;
                    if(SlgManager.IsInRaidMode())
                    {
                        LobbyNetworkManager.SendRaidBeginBattle(enemyPlayer, player);
                    }
                }
                else
                {//两个都是非myself玩家的时候(敌人和敌人玩)
                    ChangeToAttackSub(player, enemyPlayer, posR, posL);

                }
				
				// Both client objects are moved onto the battle center and their names are hidden,
				// only when the local player takes part.
				player.m_clientPlayer.transform.position = posCtrScreen;
				enemyPlayer.m_clientPlayer.transform.position = posCtrScreen;

				player.m_clientPlayer.HideArmyName();
				enemyPlayer.m_clientPlayer.HideArmyName();
			}
			ClearResModels();
		}
	}

	private static void ChangeToAttackSub(NwSlgArmy player, NwSlgArmy enemyPlay, Vector3 posAttacker, Vector3 posBeAttacker)
	{
		if(player.m_clientPlayer)
		{
			// Both sides animate with player's logicTime, which equals the enemy's, and each gets
			// the opposite side's position as its target.
			player.m_clientPlayer.OpAttack(player.logicTime, false, posAttacker, posBeAttacker);
		}
		if(enemyPlay.m_clientPlayer)
		{
			enemyPlay.m_clientPlayer.OpAttack(player.logicTime, false, posBeAttacker, posAttacker);
		}
	}

	/// <summary>
	/// 转向重组状态
	/// </summary>
	public static void ChangeToReorganizeOrRout(NwSlgArmy playerData)//player战斗完了以后的重组
	{
		// The army waits with a zero countdown until the battle result decides between reorganize
		// and rout; the selection is cancelled and the army UI refreshed.
		playerData.ArmyState = NwSlgArmy.State.REORGANIZE_OR_ROUT;
		playerData.logicTime = 0f;
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpReorganizeOrRout();
		}

        SlgGame.Active.CancelSelectArmy(false);
		LobbyNetworkManager.UpdatePlayerArmyUI();
	}

	public static float GetEnemyReoganizeTime()
	{
		// The config is indexed by enemy army count minus one, e.g. 3 enemy armies read index 2.
		int myArmyCount = SlgManager.GetEnemyArmyCount();
		return Global.GetGameConfig(Global.GameConfigType.RaidEnemyReoganizeTime,myArmyCount - 1);
	}
	//进入重组
	public static void ChangeToReorganize(NwSlgArmy playerData)
	{
		if(playerData.IsMySelf())
		{
			Debug.Log("ChangeToReorganize");
		}

		// The local forces use a fixed reorganize time; any other forces use the count-based enemy
		// time.
		if(playerData.ArmyOwnerType == SlgManager.GetMyForcesId())
		{
			playerData.logicTime = DataTables.GameConst.SlgReoganizeTime;
		}
		else
		{
			playerData.logicTime = SlgManager.GetEnemyReoganizeTime();
		}
		playerData.ArmyState = NwSlgArmy.State.REORGANIZE;
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpReorganize();
			if(playerData.m_clientPlayer.ArmyAi)
			{
				playerData.m_clientPlayer.ArmyAi.Reorganize();
			}

		}

		ResumeArmyAllHurt(playerData);

		SlgGame.Active.CheckUpdateNvNDelay();

		// Other players' armies are taken off the map and deselected; the local player's army only
		// refreshes the explore icons.
		if(!playerData.IsMySelf())
		{
			playerData.m_lastFhId = 0;
			playerData.m_curFhId = 0;
			playerData.OccupyId = 0;
			DoUpdateArmyNodeInSelfMode(playerData);
			if(playerData.PlayerName == GetMySelfName())
			{
				SlgGame.Active.CheckArmyIndicator();
			}
			if(m_selectArmy == playerData)
			{
				SlgGame.Active.CancelSelectArmy(false);
			}
		}
		else
		{
			SlgManager.UpdateExploreIcon(true);
		}
	}

	/// <summary>
	/// 转向溃散状态
	/// </summary>
	public static void ChangeToRout(NwSlgArmy playerData)
	{
		// HasRout stays true until ChangeToIdle clears it.
		playerData.HasRout = true;
		playerData.ArmyState = NwSlgArmy.State.ROUT;

		// A routed army leaves the map, so its foothold ids and occupy id are cleared before the
		// node update.
		playerData.m_lastFhId = 0;
		playerData.m_curFhId = 0;
		playerData.OccupyId = 0;
		DoUpdateArmyNodeInSelfMode(playerData);
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpRout();
			if(playerData.m_clientPlayer.ArmyAi)
			{
				playerData.m_clientPlayer.ArmyAi.Rout();
			}
		}

		if(SlgGame.Active)
		{
			if(m_selectArmy == playerData)
			{
				SlgGame.Active.CancelSelectArmy(false);
			}

			if(playerData.PlayerName == GetMySelfName())
			{
				SlgGame.Active.CheckArmyIndicator();
			}

			SlgGame.Active.CheckUpdateNvNDelay();
		}

		ResumeArmyAllHurt(playerData);


	}

	public static void ChangeToShow(NwSlgArmy playerData)
	{
		// Only the state changes; no countdown or animation is started.
		playerData.ArmyState = NwSlgArmy.State.SHOW;
	}

	public static void ChangeToExplore(NwSlgArmy playerData, NwFoothold footHold)
	{
		// Exploring applies only in PvE and Self mode; in other modes the call does nothing.
		if(IsInPvEMode() || IsInSelfMode())
		{
			footHold.GetOwner().SetExploring(true);
			
			playerData.ArmyState = NwSlgArmy.State.EXPLORE;
			playerData.logicTime = DataTables.GameConst.PVE_ExploreTime;
			if(playerData.m_clientPlayer)
			{
				playerData.m_clientPlayer.OpExplore(DataTables.GameConst.PVE_ExploreTime);
			}

			SlgManager.UpdateExploreIcon(true);

			playerData.m_clientPlayer.HideUIBackTrigger();
		}
	}

	public static void ChangeToRob(NwSlgArmy playerData)
	{
		// Repeat calls while robbing or arriving are ignored, so the rob timer is not restarted.
		if(playerData.ArmyState == NwSlgArmy.State.ROB || playerData.ArmyState == NwSlgArmy.State.ARRIVE)
		{
			return;
		}

		playerData.ArmyState = NwSlgArmy.State.ROB;
		playerData.logicTime = DataTables.GameConst.SLG_RobTime;
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpRob();
			// The full rob time is cached for the next refit, deploy or tactics state to use.
			playerData.m_clientPlayer.m_timeCacheForRob = playerData.logicTime;
		}
	}

	public static void ChangetoArrive(NwSlgArmy playerData)
	{
		playerData.ArmyState = NwSlgArmy.State.ARRIVE;
		if(playerData.m_clientPlayer)
		{
			playerData.m_clientPlayer.OpArrive();
		}
        // Arriving switches the thief arrow off.
        SlgManager.SwitchThiefArrow(false);
	}
}
