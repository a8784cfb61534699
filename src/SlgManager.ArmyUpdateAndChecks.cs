/*
 * Runs a per-update state machine for armies on a map of footholds and supplies the yes/no checks
 * that movement, missions and map conditions use. UpdateArmy branches on the army's state and lets
 * CheckLogicUpdateOk count its timer down. When the timer runs out, it moves the army on through
 * the ChangeTo* calls. In raid mode it also looks for moving armies that meet on the same link.
 * CheckAutoMovePath takes the next step of a queued path once CheckCanMoveStep accepts it, while
 * CheckCanMove checks a chosen destination and draws its path arrows. The remaining Check* helpers
 * read the shared static foothold list m_fhList and army list m_pdList, and use integer mode
 * arguments to choose a comparison.
 */
using UnityEngine;
using System.Collections.Generic;

using VelbeRio.Table;

public partial class SlgManager : MonoBehaviour {

	/// <summary>
	/// Called with the elapsed time for one army. IDLE, REORGANIZE_OR_ROUT, ROUT and
	/// BATTLE_RESULT_SHOW do nothing here, and TACTICS is the only active state that does not wait
	/// on the timer.
	/// </summary>
	private static void UpdateArmy(NwSlgArmy army, float time) {
		if(army.ArmyState == NwSlgArmy.State.IDLE) 
		{

		}
		else if(army.ArmyState == NwSlgArmy.State.MOVE) 
		{
			// Set when this army meets an enemy on its link during this update. It then blocks the
			// arrival handling further down, so a meeting and an arrival can't both be processed
			// in the same update.
			bool IsRaidPress = false;
			if(IsInRaidMode()) {
				//找到我出发的路劲上的敌军
				List<NwSlgArmy> armylist = GetEnemyArmyListWithFhId(army.m_lastFhId,army.ArmyOwnerType);
				if(army.m_curFhId > 0)		//添加判断：我不是开始据点的队伍
				{
					for(int i=0; i < armylist.Count; i++) 
					{
						// Same destination, so both armies travel the same link in the same
						// direction and their progress fractions can be compared directly.
						if(armylist[i].m_curFhId == army.m_curFhId)
						{
							// A robbing army's logicTime is running its rob timer, so the time
							// cached on its client player is used in its place when there is one.
							float enemyTime =  armylist[i].logicTime;
							if(armylist[i].ArmyState == NwSlgArmy.State.ROB) 
							{
								if(armylist[i].m_clientPlayer != null) 
								{
									enemyTime = armylist[i].m_clientPlayer.m_timeCacheForRob;
								}
							}
							
							// logicTime counts down, so this is the fraction of the trip still
							// left. The per-frame step comes from Time.deltaTime, not from the
							// time argument. Example: logicTime 3 with a move time of 10 gives
							// 0.3.
							float enemyRrcent = enemyTime / GetMoveTime(armylist[i]);
							float enemyR = Time.deltaTime / GetMoveTime(armylist[i]);
							
							float myPercent = army.logicTime / GetMoveTime(army);
							float myR = Time.deltaTime / GetMoveTime(army);
							
							// Flags a meeting when the enemy's fraction lies on one side of this
							// army's fraction now and on the other side (or level) after adding
							// one frame step to each. Example: enemy 0.50+0.01=0.51 and me
							// 0.49+0.03=0.52 gives 0.50>0.49 and 0.51<=0.52, so the flag is set.
							if(( (enemyRrcent > myPercent && enemyRrcent + enemyR <= myPercent + myR)) || 				//两个人背向移动
							   ( (enemyRrcent < myPercent && enemyRrcent + enemyR >= myPercent + myR)))						//两个人相对移动
							{
								IsRaidPress = true;
							}
							
							// Only the first meeting found is handled, because the loop breaks. If
							// either army is a thief, both switch to rob; otherwise
							// CheckIsRaidPress resolves the clash.
							if(IsRaidPress) {
								SlgGame.Active.HideAllArrowAndShowLine();
								if(armylist[i].m_clientPlayer.IsThief || army.m_clientPlayer.IsThief) {
									ChangeToRob(army);
									ChangeToRob(armylist[i]);
								}
								else {
                                    CheckIsRaidPress(army, armylist[i]);
								}
								
								break;
							}
							
						}
						else if(armylist[i].m_lastFhId == army.m_curFhId)		// 据点链接？
						{
							// This enemy left from this army's destination, so the two armies move
							// toward each other on the same link.
							float arlistTime =  armylist[i].logicTime;
							
							if(armylist[i].ArmyState == NwSlgArmy.State.ROB) 
							{
								if(armylist[i].m_clientPlayer != null) 
								{
									arlistTime = armylist[i].m_clientPlayer.m_timeCacheForRob;
								}
							}
							float armylistPercent = arlistTime / GetMoveTime(armylist[i]);
							float armylistR = Time.deltaTime / GetMoveTime(armylist[i]);
							float myPercent = army.logicTime / GetMoveTime(army);
							float myR = Time.deltaTime / GetMoveTime(army);
							
							// Treats the two armies as meeting when the sum of their remaining
							// fractions is below 1 now and reaches 1 after adding both frame
							// steps. Example: 0.48+0.50=0.98, then 0.98+0.01+0.02=1.01, so the
							// flag is set.
							if((armylistPercent + myPercent < 1) && (armylistPercent + myPercent + armylistR + myR >= 1)) {
								IsRaidPress = true;
							}
							
							if(IsRaidPress) {
								SlgGame.Active.HideAllArrowAndShowLine();
								if(armylist[i].m_clientPlayer.IsThief || army.m_clientPlayer.IsThief) 
								{
									ChangeToRob(army);
									ChangeToRob(armylist[i]);
								} 
								else 
								{
								
                                    CheckIsRaidPress(army, armylist[i]);
								}
								
								break;
							}
						}
					}
				}
			}
			else if(IsInNVNMode()) {
				//显示气泡
				if(!army.m_clientPlayer.IsNvNPlayer) {
					// A non-NvN army moving within 0.2 units of an NvN player on the same side
					// makes that NvN player show a bubble. The bubble text is looked up from its
					// first unit, and players already showing a battle are skipped.
					for(int i=0; i<m_NvNPlayerList.Count; i++) {
						
						NwSlgArmy playerArmy = m_NvNPlayerList[i].playerData;
						float distance = Vector3.Distance(m_NvNPlayerList[i].transform.position, army.m_clientPlayer.transform.position);
						//找到周围最近的NvN玩家显示气泡
						if(distance < 0.2f && army.ArmyOwnerType == playerArmy.ArmyOwnerType && 
							playerArmy.ArmyState != NwSlgArmy.State.ATTACK_SHOW && 
							playerArmy.ArmyState != NwSlgArmy.State.BATTLE_RESULT_SHOW ) {
							playerArmy.m_clientPlayer.SetUIBubble(Global.GetString(GetNvnArmyBubble(playerArmy.m_unit_1.unitId)));
						}
					}
				}
				else {
					// An NvN player's own army shows its bubble when it passes within 0.2 units of
					// one of the local player's armies on the same side.
					List<NwSlgArmy> playerArmy = FindMySelfArmy();
					for(int j=0; j<playerArmy.Count; j++) {
						NwSlgArmy tempArmy = playerArmy[j];
						if(tempArmy != null && tempArmy.m_clientPlayer != null) {
							float distance = Vector3.Distance(tempArmy.m_clientPlayer.transform.position, army.m_clientPlayer.transform.position);
							if(distance < 0.2f && army.ArmyOwnerType == tempArmy.ArmyOwnerType && 
								tempArmy.ArmyState != NwSlgArmy.State.ATTACK_SHOW && 
								tempArmy.ArmyState != NwSlgArmy.State.BATTLE_RESULT_SHOW ) {
								army.m_clientPlayer.SetUIBubble(Global.GetString(GetNvnArmyBubble(army.m_unit_1.unitId)));
							}
						}
					}
					
				}
			}
			
			// Arrival handling: this runs only when no meeting was flagged and the move timer has
			// run out.
			if(!IsRaidPress && CheckLogicUpdateOk(army, time)) {
				
				//Tutorial Mission2
				//army choose can battle or just arrive
				if(Tutorial.IsFirstBattle())
				{
					if(IsInPvEMode())
					{
						if(army.m_clientPlayer.m_lastState != NwSlgArmy.State.IDLE)
						{
							// In the PvE first-battle tutorial, the arrive event fires at any
							// foothold except foothold 1, and at foothold 1 only when the army
							// came from foothold 2.
							if(army.m_curFhId != 1 || army.m_lastFhId ==2)
							{
								if(SlgMissionManager.Active)
								{
									SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_ARMY_ARRIVE,(int)army.m_curFhId);
								}
							}
						}
					}
				} 
				else 
				{
					if (army.m_clientPlayer.m_lastState != NwSlgArmy.State.IDLE)
					{
						if(SlgMissionManager.Active)
						{
							SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_ARMY_ARRIVE,(int)army.m_curFhId);
						}
					}	
				}

				
				if(NVNTutorial.IsInNvNTutorialScene()) {
					NVNTutorial.HandleArmyArrive(army, army.m_curFhId);
				}

				// Cleared when the army switches to rob. This keeps its moveTime from being reset
				// below.
				bool IsAvailableNextState = true;
				
				army.m_clientPlayer.TrimCurrentMovePath();

				//出生时应该面向出发位置
				if(army.m_clientPlayer.m_lastState == NwSlgArmy.State.IDLE) 
				{
					army.m_clientPlayer.FaceBornEuler();
					army.m_clientPlayer.Play(Global.ActionBornSlg, WrapMode.Once);
					army.m_clientPlayer.SetActionFinishEvent(army.m_clientPlayer.gameObject, "BornOver",
							army.m_clientPlayer.GetActionLength(Global.ActionBornSlg));
					
					// Lets the player select enemy armies in raid mode.
					if(IsInRaidMode() && army.ArmyOwnerType != GetMyForcesId()) {
						army.m_clientPlayer.ActiveSelectCursor(true);
					}
				}
				
				
				NwSlgArmy enemyArmy = null;
				if(IsInRaidMode()) {
					// Only raid mode looks for an enemy at the destination; in every other mode
					// enemyArmy stays null.
					enemyArmy = FindEnemyPlayerWithFhId(army.m_curFhId,army.ArmyOwnerType);
				}
				
				
				NwFoothold curFh = FindFhDataById(army.m_curFhId);
				
				if(enemyArmy == null) {
					
					bool IsChanged = false;
					// A thief that reaches a building whose Entrance matches its side, on a
					// foothold its side owns, stops with an arrive state.
					if(army.m_clientPlayer.IsThief) {
						//如果是盗贼
                        Tab_BattleAttribute battle = DataTables.GetSlgBuildBattleAttributeData(curFh.m_currentBuildId);
						if(battle != null && (int)battle.Entrance == (int)army.ArmyOwnerType && curFh.m_currentOwnerType == army.ArmyOwnerType) {
							//是自己的城堡，不行动
							ChangetoArrive(army);
							IsChanged = true;
						}
					}
					else {
						//如果不是盗贼，就查看是否
						List<NwSlgArmy> thiefList = FindEnemyThiefWithFhId(army.m_curFhId,army.ArmyOwnerType);
						// A non-thief that finds enemy thieves at its foothold puts itself and
						// every one of those thieves into rob.
						if(thiefList.Count > 0) {
							ChangeToRob(army);
							IsAvailableNextState = false;
							
							for(int r=0; r<thiefList.Count; r++) {
								ChangeToRob(thiefList[r]);
							}
							
							IsChanged = true;
						}
					}
					
					// When no special case applied, the army refits at the foothold and then
					// collects or reclaims resources there.
					if(!IsChanged) {
						if(curFh != null)
                            ChangeToRefit(army , curFh, true);
                        else
                            Debug.Log("cannot find fh: " + army.m_curFhId);
						CheckResPickUpAndReclaim(army);
					}
				}
				else {
					// An enemy is present: a thief and that enemy both go to rob. Otherwise the
					// foothold is marked as under attack and CheckIsRaidPress settles the fight.
					if(IsInRaidMode() && army.m_clientPlayer.IsThief) {
						ChangeToRob(enemyArmy);
						ChangeToRob(army);
						IsAvailableNextState = false;
					}
					else if (IsInRaidMode())
					{
						//raid mode and any can attack each other
						curFh.IsAttack = true;
						CheckIsRaidPress(army, enemyArmy);
					}
				}
				
				army.isMoving = false;
				
				if(IsAvailableNextState) {
					army.moveTime = 0;
				}
				
				// After the state change, the local army's node is synced in self mode and an
				// ArmyEntry build trigger fires with this foothold and army.
				BuildEventParam buildEventParam = new BuildEventParam();
				buildEventParam.fhid = army.m_curFhId;
				buildEventParam.army = army;

                DoUpdateArmyNodeInSelfMode(army);
                ProcessProductBuildEvent(Global.BF_Trigger.ArmyEntry, buildEventParam);
				
				army.m_clientPlayer.KeepHorizontal();
				
				if(UiSlgBaseManager.Active) {
					UiSlgBaseManager.Active.ShowArmyUi();
				}
		
				// Mission progress and explore icons update only in PvE and self modes.
				if(IsInPvEMode() || IsInSelfMode()) {
					SlgMissionManager.Active.MissionUpdate();
					
					UpdateExploreIcon(true);
				}
			}
			
		}
		else if(army.ArmyState == NwSlgArmy.State.REFIT) {

			// When the refit timer runs out, the army first tries to continue its queued path; the
			// code below runs only when no step starts.
			if(CheckLogicUpdateOk(army, time)) {
				
				if(IsInPvEMode() || IsInSelfMode()) {
					if(!CheckAutoMovePath(army, true)) {	//非自动移动，做战斗，收集等逻辑
						// An extra-enemy player attacks the current extra enemy unless that enemy
						// is already in a battle display. When there is no extra enemy, the player
						// is removed.
						if(army.m_clientPlayer.IsEEFPlayer) {
							ServerExtraEnemy networkEEF = NetworkExtraEnemy.GetMyselfExtraEnemy();
							ClientArmyData  clientData = GetExtraEnemy();
							if(clientData!= null) {

								if(clientData.playerData.ArmyState != NwSlgArmy.State.ATTACK_SHOW 
									&& clientData.playerData.ArmyState != NwSlgArmy.State.BATTLE_RESULT_SHOW) {
									ChangeToAttackShow(army, GlobalFunction.GetMainUnitIDInArmy(clientData.playerData), clientData.playerData.GetArmyName(), 0, 0, clientData.playerData);
								}
							}
							else {
								DestroyEEFrined(army.m_clientPlayer);
							}
						}
					
						// The camera stops following the local player's army once it comes to
						// rest.
						if(army.PlayerName == GetMySelfName()) {
								
							SlgCameraControl.Active.ClearFollowTarget();
						}
					}
				}
				else if (IsInNVNMode()) {
					
					if(!CheckAutoMovePath(army, true)) {
						
						// An NvN player starts its attack display from the stored battle info.
						// Other armies drop their path and start their animation.
						if(army.m_clientPlayer.IsNvNPlayer) {
							//fight show
							NwNvnBattleInfo battleInfo = army.m_clientPlayer.nvnBattleInfo;
							ChangeToAttackShow(army, 
								battleInfo.beAttack_unit_Id, 
								battleInfo.beAttack_name, 
								battleInfo.beAttack_froceId, 
								battleInfo.beAttack_vip_level, 
								null);
						}
						else {
							army.m_clientPlayer.ClearMovePath();
							army.m_clientPlayer.StartPlayAnimation();
						}
						
						if(army.PlayerName == GetMySelfName()) {
							
							SlgCameraControl.Active.ClearFollowTarget();
						}
					}
					
				}
				else if (IsInRaidMode()) {

					//是我自己并且这个据点已经死亡了
					bool bIsOwn = true;
					// The local player's army counts as standing on lost ground when its foothold
					// now belongs to another side.
					if(army.m_clientPlayer.IsMySelf()) {
						NwFoothold f = FindFhDataById(army.m_curFhId);
						if(f.m_currentOwnerType != army.ArmyOwnerType) {
							bIsOwn = false;
						}
					}

					// Because of short-circuiting, CheckAutoMovePath, which may start a move, runs
					// only for armies without AI that still own their foothold. AI armies and
					// armies on lost ground go straight to the choice below.
					if(army.m_clientPlayer.ArmyAi != null || !bIsOwn || !CheckAutoMovePath(army, true)) {
						if(!army.m_clientPlayer.IsThief) {
							if(!army.m_clientPlayer.ActionFinishEventFlag) {
								army.m_clientPlayer.SetAiMovingAvailable(true);
							}
							NwFoothold fh = FindFhDataById(army.m_curFhId);
							// Own foothold: deploy, and possibly spawn a thief. A foothold that
							// can be occupied: occupy. Any other foothold: tactics.
							if(fh.m_currentOwnerType == army.ArmyOwnerType ) {
								ChangeToDeploy(army, fh);
								CheckCreateThief(fh, army.ArmyOwnerType == GetMyForcesId());
							}
							else if(SlgGame.Active.CheckFootholdCanBeOccupy(army.ArmyOwnerType,fh)) {
								//是中立,并且有剩余兵力
								ChangeToOccupy(army, fh);
							}
							else {
								ChangeToTactics(army, fh);
							}
							
							if(army.PlayerName == GetMySelfName()) {
								
								SlgCameraControl.Active.ClearFollowTarget();
							}
						
						}
						else {
							// A thief that stops heads back to its side's entrance foothold.
							ProcessPlayerMove(army, GetEntranceFh(army.ArmyOwnerType), false, true, false, false);
						}
					}
				}
			
			}
		}
		else if(army.ArmyState == NwSlgArmy.State.OCCUPY) {
			//Tutorial Mission3
			if(CheckLogicUpdateOk(army, time))  {
				// When occupation finishes, the army always deploys. Raid mode then adds entrance
				// effects, thief cleanup and mission events.
				army.m_clientPlayer.HideProgress();
				
				NwFoothold fh = FindFhDataById(army.m_curFhId);
				
				//占领的据点非据点  战斗->占领->驻防
				ChangeToDeploy(army, fh);
				
				if(IsInRaidMode()) {
					Tab_BattleAttribute battle = DataTables.GetSlgBuildBattleAttributeData(fh.m_currentBuildId);
					if(battle != null) {
						// Taking a foothold whose building is this side's entrance destroys this
						// side's thieves standing there.
						if(battle.Entrance == (int)army.ArmyOwnerType) {
							List<NwSlgArmy> thiefList = FindSelfThiefWithFhId(army.m_curFhId, army.ArmyOwnerType);
							if(thiefList.Count > 0) {
								for(int r=0; r<thiefList.Count; r++) {
									DestroyThief(thiefList[r].m_clientPlayer, true);
								}
							}
						}

						// The dispatch and transport effects depend on whose entrance was taken
						// and which side took it.
						if(battle.Entrance == (int)GetMyForcesId()) {
							if(army.ArmyOwnerType == GetMyForcesId()) {
								//my entrance
								fh.GetOwner().HideTransportTrigger();
								SlgGame.Active.ShowArmyDispatchEffect(fh.GetOwner());
								
							}
							else {
                                //hide entrance
								fh.GetOwner().ShowTransportTrigger();
								SlgGame.Active.HideArmyDispatchEffect();
							}
						}
						else if(battle.Entrance == (int)GetRaidEnemyForcesId()) {
							
							if(army.ArmyOwnerType == GetMyForcesId()) {
								SlgGame.Active.HideRaidEnemyEntranceEffect();
							}
							else {
								SlgGame.Active.ShowRaidEnemyEntranceEffect(fh.GetOwner());
							}
						}
					}
						
					// Mirrors the new owner into the lobby's enemy city node data.
					LobbyNetworkManager.enemyPlayerCity.ChangeNodeOwnerTypeWithId(army.ArmyOwnerType, army.m_curFhId);
					
					// m_occupyCount counts only the occupations made by the local player's armies.
					if(army.PlayerName.Equals(m_mySelfName)) {
						m_occupyCount++;
						CheckCreateThief(fh, army.ArmyOwnerType == GetMyForcesId());
						
					}
					
                    //Mission: Mission6
                    SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_FOOTHOLD_OCCUPY, (int)army.m_curFhId);
						

					// The local player's army moves on along any queued path.
					if(army.m_clientPlayer.IsMySelf()) {
						CheckAutoMovePath(army, true);
					}
				}
			}
		}
        else if (army.ArmyState == NwSlgArmy.State.DEPLOY)
        {
            // Deploy lasts until its timer runs out. Only raid mode then moves to tactics; in
            // other modes the army stays deployed.
            if(CheckLogicUpdateOk(army, time)) {
				if(IsInRaidMode()) {
    				NwFoothold fh = FindFhDataById(army.m_curFhId);
    				ChangeToTactics(army, fh);
    			}
			}
		}
		else if(army.ArmyState == NwSlgArmy.State.TACTICS) {
			// No timer here: on each update outside PvE and NvN, an army standing on another
			// side's foothold starts occupying it as soon as that foothold can be occupied.
			NwFoothold fh = FindFhDataById(army.m_curFhId);
			
			if(!IsInPvEMode() && !IsInNVNMode() && fh != null && army.ArmyOwnerType != fh.m_currentOwnerType && SlgGame.Active && SlgGame.Active.CheckFootholdCanBeOccupy(army.ArmyOwnerType,fh)) {
				ChangeToOccupy(army, fh);
			}

		}
		else if(army.ArmyState == NwSlgArmy.State.ATTACK) {
			if(CheckLogicUpdateOk(army, time)) {
				
			}
		}
		else if(army.ArmyState == NwSlgArmy.State.REORGANIZE_OR_ROUT) {
		}
		else if(army.ArmyState == NwSlgArmy.State.REORGANIZE) {
			// When reorganization finishes, both units have their hurt count restored. Other
			// players' armies go idle, and the local player's army refits at its current foothold
			// if it has one.
			if(CheckLogicUpdateOk(army, time)) {
				army.ResumeHurtArmy((short)army.m_unit_1.hurtCount);
				army.ResumeHurtArmy((short)army.m_unit_2.hurtCount);
				
				if(!army.IsMySelf()) {
					ChangeToIdle(army);
				}
				else {
					if(army.m_curFhId > 0) {
                        ChangeToRefit(army, FindFhDataById(army.m_curFhId), true);
					}
				}
			}
		}
		else if(army.ArmyState == NwSlgArmy.State.ROUT) {
		}
		else if(army.ArmyState == NwSlgArmy.State.EXPLORE) {
			//探索的行为：单位播放特定动画，等服务端返回数据，然后根据据点类型显示不同结果
			//如果返回探索到新资源，就显示 得到矿车 的对话框；如果不是就显示什么都没有的对话框
			if(CheckLogicUpdateOk(army, time)) {
				// Clears the finished flag before sending the request. CheckCanMove then blocks
				// this army from moving until the flag is set again.
				BuildFunctionClass.ExploreFinished = false;
				SetExploreFhID(army.m_curFhId);
				SetExploreArmy(army.m_armyId);
				NetworkPVE.SendRequstExploreFootHold();
				NwFoothold fh = FindFhDataById(army.m_curFhId);
				UpdateExploreIcon(true);
				//go to deploy
				ChangeToDeploy(army, fh);
				
				if(SlgGame.Active) {
					SlgGame.Active.HideAllArmyName();
				}
			}
		}
		else if(army.ArmyState == NwSlgArmy.State.ROB) {
			// When robbing ends, a thief is destroyed. Any other army goes back to the state it
			// had before robbing, and an unexpected previous state is logged and treated as refit.
			if(CheckLogicUpdateOk(army, time)) {
                if (army.m_clientPlayer != null)
                {
                    if (army.m_clientPlayer.IsThief)
                    {
                        DestroyThief(army.m_clientPlayer, false);
                    }
                    else
                    {
                        NwFoothold fh = FindFhDataById(army.m_curFhId);
                        switch (army.m_clientPlayer.m_lastState)
                        {
                            case NwSlgArmy.State.DEPLOY:
                                ChangeToDeploy(army, fh);
                                break;
                            case NwSlgArmy.State.MOVE:
                                ChangeToMove(army, fh, false);
                                break;
                            case NwSlgArmy.State.OCCUPY:
                                ChangeToOccupy(army, fh);
                                break;
                            case NwSlgArmy.State.REFIT:
                                ChangeToRefit(army, fh, true);
                                break;
                            default:
                                Debug.Log("After Rob: State: " + army.m_clientPlayer.m_lastState);
                                ChangeToRefit(army, fh, true);
                                break;
                        }
                    }
                }
			}
		}
		else if(army.ArmyState == NwSlgArmy.State.ATTACK_SHOW) {
			// For NvN and extra-enemy players, the attack display leads on to the result display.
			// PvE attacks stay in this state here.
			if(CheckLogicUpdateOk(army, time)) {
				//肯定播放完展示动画，然后播放结果动画
				
				if(army.m_clientPlayer.IsNvNPlayer || army.m_clientPlayer.IsEEFPlayer) {
					ChangeToBattleResultShow(army, false, false);
				}
				else {
					//Pve attack do nothing
					
				}
			}
		}
		else if(army.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW) {
		}

		
	}

    //in self mode update node of myself army
    public static void DoUpdateArmyNodeInSelfMode(NwSlgArmy army)
    {
        // Updates the lobby's copy of the local army and notifies the server, but only in self
        // mode and only when the node actually changed.
        if (IsInSelfMode() && army.PlayerName == GetMySelfName())
        {
            NwSlgArmy szArmy = LobbyNetworkManager.playerArmy.GetArmy(army.m_armyId);
            if (szArmy != null && army.m_NodeId != army.m_curFhId)
            {
                szArmy.m_NodeId = army.m_curFhId;
                army.m_NodeId = army.m_curFhId;

                LobbyNetworkManager.SendUpdateArmyNode(army.m_armyId, army.m_curFhId);
            }
        }
    }

    //in pve mode update node of myself army
    public static void DoUpdateArmyNodeInPvEMode(NwSlgArmy army)
    {
        // Same sync as the self-mode version, but PvE only updates the two local copies and sends
        // nothing.
        if (IsInPvEMode() && army.PlayerName == GetMySelfName())
        {
            NwSlgArmy szArmy = LobbyNetworkManager.playerArmy.GetArmy(army.m_armyId);
            if (szArmy != null && army.m_NodeId != army.m_curFhId)
            {
                szArmy.m_NodeId = army.m_curFhId;
                army.m_NodeId = army.m_curFhId;
            }
        }
    }

	/// <summary>
	/// Tries to start the next step of the army's queued path. It returns true only if a move
	/// began. MOVE (already moving) and IDLE armies start no step, and neither do REFIT armies
	/// unless IsNeedCheckRefit is set.
	/// </summary>
	public static bool CheckAutoMovePath(NwSlgArmy army, bool IsNeedCheckRefit){
		if(army != null)
		{
			if(army.ArmyState == NwSlgArmy.State.MOVE) 
			{
				return false;
			}
			
			if(army.ArmyState == NwSlgArmy.State.IDLE)
			{
				return false;
			}
			
			if(army.ArmyState == NwSlgArmy.State.REFIT && IsNeedCheckRefit == false)
			{
				return false;
			}
			
			ClientArmyData clientData = army.m_clientPlayer;
			
			
			// When the step is refused, the path is cleared only if the next foothold is under
			// attack or can't be found. If the refusal comes from action force or an inactive
			// path, the path is kept and retried later.
			if(clientData != null && clientData.IsHaveMovePath()) {
				NwFoothold nextFh = null;
				int cost = 0;
				bool isNeedRemoveMove = false;
				if(CheckCanMoveStep(army, out nextFh, out cost, out isNeedRemoveMove)) {
					ChangeToMove(army, nextFh, false);
					return true;
				}
				else {
					if(isNeedRemoveMove || nextFh == null) {
						clientData.ClearMovePath();
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns true once the army's timer has run out. A paused army spends no time at all.
	/// </summary>
	private static bool CheckLogicUpdateOk(NwSlgArmy army, float time) {
		if(army.m_clientPlayer.NeedPauseMove()) {
			return false;
		}
		
		// OccupyTime and moveTime are clamped at zero, but logicTime is not. Once logicTime
		// reaches zero or below, later calls keep returning true until something sets it again.
		// Example: 0.5 with steps of 0.2 goes 0.3, 0.1, then -0.1 and returns true.
		if(army.ArmyState == NwSlgArmy.State.OCCUPY && army.OccupyTime > 0) {
			army.OccupyTime -= time;
			if(army.OccupyTime <= 0) {
				army.OccupyTime = 0;
			}
		}
		
		if(army.ArmyState == NwSlgArmy.State.MOVE) {
			if(army.moveTime > 0) {
				army.moveTime -= time;
				if(army.moveTime <= 0) {
					army.moveTime = 0;
				}
			}
		}
		
		if(army.m_clientPlayer != null && army.m_clientPlayer.IsThief) {
			switch(army.ArmyState){
				case NwSlgArmy.State.MOVE:
					time *= 1f;
					break;
			}
		}
		
		army.logicTime -= time;
		
		if(army.logicTime <= 0) {
			return true;
		}
		return false;
	}
	
	
	//在拥有据点时才可以揽收 只要有一个拥有据点就可以揽收
	public static void CheckResPickUpAndReclaim(NwSlgArmy army) {
		// Nothing happens when the army's foothold id does not resolve to a foothold.
		NwFoothold fh = FindFhDataById(army.m_curFhId);
		
		if(fh != null) {
			ProcessResoucePickUp(fh);
			ProcessResReclaim(fh);
		}
	}
	
	/// <summary>
	/// True only when an attacker is set and its player name matches the local player's name.
	/// </summary>
	public static bool CheckIsAttacker() {
		if(Attacker != null) {
			if(Attacker.PlayerName == m_mySelfName) {
				return true;
			}
		}
		return false;
	}
	
	//检查我自己的部队到这个据点是否有入口连接，返回给GM界面显示
	public static bool CheckMySelfCennection(NwFoothold fh) {
		// Searches for a path from the local side's entrance to fh. Returns false when the side
		// has no entrance.
		NwFoothold entranceFh = GetEntranceFh(GetMyForcesId());
		if(entranceFh != null) {
			return CheckFootholdFromAToB(entranceFh.m_id, fh.m_id, (int)GetMyForcesId(), false, false);
		}
		return false;
	}
	
	
	//这个接口用于辅助判断Army是否可以移动到这个据点
	public static bool CheckConnection(NwSlgArmy army, NwFoothold fh) {
		// An army already on fh counts as connected. An army with no foothold (id 0 or below)
		// never does, and any other army needs a non-empty path.
		if(army.m_curFhId == fh.m_id) {
			return true;
		}
		
		List<int> pathList = new List<int>();
		int cost = 0;
		
		if(army.m_curFhId > 0) {		
			FindFootHoldPath(army, fh.m_id, ref pathList, ref cost);
			return pathList.Count > 0;
		}
		
		return false;
	}
	
	
	//这个接口用于辅助判断Army是否可以移动到这个据点
	public static bool CheckCanMove(NwSlgArmy army, NwFoothold fh, ref int cost, bool isNeedMessage, bool ignoreOwnerLimit, bool ignorePath, ref bool isRaidMyselfNeedOccupy, bool forceDispose = false ) {
		//Pve里面，探索时不可以到其他地方
		if(IsInPvEMode() || IsInSelfMode()) {
			// The checks run in a fixed order and each refusal returns early, with an optional
			// message. The order is: exploration lock, busy army states, inactive path, start
			// rules, staying at the target, fights at the target, and the path search.
			NwSlgArmy exploreArmy = GetExploreArmy();
			if(exploreArmy != null) {
				if(exploreArmy == army && BuildFunctionClass.ExploreFinished == false) {
					return false;
				}
			}
		}
		
		
		//判断目标状态：攻击中
		if (army.ArmyState == NwSlgArmy.State.ATTACK)
		{
			if(isNeedMessage) {
				SlgGame.Active.AddNewGameMeesage("Can not do this now!");
			}
			return false;
		}
		
		if(army.ArmyState == NwSlgArmy.State.ATTACK_SHOW || army.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW) 
		{
			if(isNeedMessage) {
				SlgGame.Active.AddNewGameMeesage("Can not do this now!");
			}
			return false;
		}

		if(army.ArmyState == NwSlgArmy.State.REORGANIZE) 
		{
			if(isNeedMessage) {
				SlgGame.Active.AddNewGameMeesage("Can not do this now!");
			}
			return false;
		}
		
		// && binds tighter than ||, so this reads (NvN mode and not an NvN player) or (self mode
		// and not an extra-enemy player).
		if(IsInNVNMode() && !army.m_clientPlayer.IsNvNPlayer 
			|| IsInSelfMode() && !army.m_clientPlayer.IsEEFPlayer) {
			//非NvN信息卡片
			//判断据点是否有路径能到达
			if(!fh.m_pathActive) {
				if(isNeedMessage) {
					SlgGame.Active.AddNewGameMeesage("No path to target!");
				}
				return false;
			}
		}
		
        //判断部队是否在这个据点
        if (army.m_curFhId <= 0)
        {
			// An army with no foothold must start at its side's entrance building in self and raid
			// modes, unless forceDispose is set. In PvE and NvN the target only needs a location
			// row.
			if(IsInSelfMode() || IsInRaidMode()) {
				Tab_BattleAttribute battle = DataTables.GetSlgBuildBattleAttributeData(fh.m_currentBuildId);
				if(battle == null) {
					return false;
				}
				if(battle.Entrance != (int)army.ArmyOwnerType && forceDispose == false) {
					if(isNeedMessage) {
						SlgGame.Active.AddNewGameMeesage("Please select entrance!");
					}
					return false;
				}
			}
			else if(IsInPvEMode() || IsInNVNMode()) {
				Tab_Location location = TableManager.GetLocationByID(fh.m_currentBuildId);
				if(location == null) {
					return false;
				}
			}
		}
		else if(army.m_curFhId == fh.m_id) 
		{
			// Sending an army to the foothold it is already staying on is refused.
			if(IsStayingAtFh(army) == true) {
				if(isNeedMessage) {
					SlgGame.Active.AddNewGameMeesage("Can not move again");
				}
				return false;
			}
		}
		
		
		//判断站点状态：是否正在攻击
		if(IsFootHoldAttack(fh.m_id)) {
			if(isNeedMessage) {
				SlgGame.Active.AddNewGameMeesage("Can not move to node is fighting!");
			}
			return false;
		}



		List<int> pathList = new List<int>();
		int resCost = 0;
		
		// An army already on a foothold needs the full path search. An army with no foothold gets
		// a path made of just the target.
		if(army.m_curFhId > 0) {		
			//判断部队到目标据圈内是否有路径
			//这次需要把全路径列举出来
			FindFootHoldPath(army, fh.m_id, ref pathList, ref resCost, ignoreOwnerLimit, ignorePath);
			if(pathList.Count <= 0) {
				if(isNeedMessage) {
					SlgGame.Active.AddNewGameMeesage("No path");
				}
				return false;
			}
		}
		else {
			pathList.Add(fh.m_id);
		}
		
		
		
		// This is only ever set to true here, never reset, so the caller's starting value stays
		// when the condition fails. It becomes true when the local non-thief army stands on a
		// foothold its side doesn't own and the first step is also not owned by its side.
		if(IsInRaidMode() && army.m_clientPlayer.IsMySelf() && army.m_clientPlayer.IsThief == false) {
			NwFoothold curFh = FindFhDataById(army.m_curFhId);
			NwFoothold nextFh = FindFhDataById(pathList[0]);
			if(curFh != null && curFh.m_currentOwnerType != army.ArmyOwnerType) {
				if(nextFh != null && nextFh.m_currentOwnerType != army.ArmyOwnerType) {
					isRaidMyselfNeedOccupy = true;
				}
			}
		}
		
		// Path arrows are drawn only after every check has passed.
		army.m_clientPlayer.SetMovePathArrow(pathList);
		
		return true;
	}
	
	/// <summary>
	/// True when the army's integer action force is at least the one-step cost that
	/// CountMoveCostOneStep returns.
	/// </summary>
	public static bool HaveEnoughActionForceOneStep(NwFoothold fh, NwSlgArmy army) {
        int resCost = CountMoveCostOneStep(fh, army);
        if (army.ActionForce.IntValue < resCost) {
            return false;
        }

        return true;
    }
	
	public static int CountMoveCostOneStep(NwFoothold fh, NwSlgArmy army) {
		return -1;
	}
	
	
	public static bool CheckCanMoveStep(NwSlgArmy army, out NwFoothold fh, out int cost, out bool isInAttack) {
		// The out values are reset first, so every early return leaves fh null, cost 0 and
		// isInAttack false, unless they were set before that point.
		isInAttack = false;
		cost = 0;
		fh = null;
		
		// A value of 0 or below means the queue has no next step.
		int nextStep = army.m_clientPlayer.GetNextMovePath();
		
		if(nextStep <= 0) {
			return false;
		}
		
		fh = FindFhDataById(nextStep);
		
		if(fh == null) {
			return false;
		}
		
		//节点行动力消耗
		cost = CountMoveCostOneStep(fh, army);
		
		if(army.ActionForce.IntValue < cost) {
			return false;
		}
		
		if(IsFootHoldAttack(fh.m_id)) {
			isInAttack = true;
			return false;
		}
		
		// NvN players in NvN mode and extra enemies in self mode are accepted even when the
		// foothold's path is inactive.
		if(army.m_clientPlayer != null && 
			army.m_clientPlayer.IsNvNPlayer && IsInNVNMode()) {
			return true;
		}
		
		if(army.m_clientPlayer != null && 
			army.m_clientPlayer.isExtraEnemy && IsInSelfMode()) {
			return true;
		}
		
		if(!fh.m_pathActive) {
			return false;	
		}
		
		return true;
	}
	
	//是本来的主人
	public static bool CheckOccupierIsDefault(int fhId) {
		// A missing foothold gives false here and in CheckOccupierIsNotDefault as well, so the two
		// are not exact opposites.
		NwFoothold fh = FindFhDataById(fhId);
		if(fh != null) {
			if(fh.m_currentOwnerType == fh.m_defaultOwnerType) {
				return true;
			}
		}
		return false;
	}
	
	//不是本来的主人
	public static bool CheckOccupierIsNotDefault(int fhId) {
		NwFoothold fh = FindFhDataById(fhId);
		if(fh != null) {
			if(fh.m_currentOwnerType != fh.m_defaultOwnerType) {
				return true;
			}
		}
		return false;
	}
	
	//是哪个据点类型
	public static bool CheckNodeBuildId(int fhId, int buildId) {
		NwFoothold fh = FindFhDataById(fhId);
		if(fh != null) {
			if(fh.m_currentBuildId == buildId) {
				return true;
			}
		}
		return false;
	}
	
	//全图是否有据点类型
    public static bool CheckAllMapBuildId(int buildId, int onlyCheckOperatActive)
    {
        // When onlyCheckOperatActive is 1, a matching foothold counts only if it is operationally
        // active, and the search goes on past inactive matches. Any other value accepts the first
        // match.
        for (int i = 0; i < m_fhList.Count; i++)
        {
            NwFoothold fh = m_fhList[i];
            if (fh.m_currentBuildId == buildId)
            {
                if (onlyCheckOperatActive == 1)
                {
                    if (fh.m_operatActive == true)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }
	
	//连接的据点是哪个据点类型
	public static bool CheckLinkNodeBuildId(int fhId, int buildId, int onlyCheckOperatActive) {
		// Looks only at the footholds linked directly to fhId. Link ids that don't resolve are
		// skipped.
		NwFoothold fh = FindFhDataById(fhId);
		if(fh != null) {
			for(int i=0; i<fh.m_linkFT.Count; i++) {
				int m_linkId = fh.m_linkFT[i];
				NwFoothold m_fh = FindFhDataById(m_linkId);
				if(m_fh != null) {
					if(m_fh.m_currentBuildId == buildId) {
                        if (onlyCheckOperatActive == 1)
                        {
                            if (m_fh.m_operatActive == true)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
					}
				}
			}
		}
		return false;
	}
	
	//在这个节点上有任意一只部队
	public static bool CheckAnyArmyInFoothold(int fhId) {
		NwFoothold fh = FindFhDataById(fhId);
		// A foothold under attack reports no armies at all, and so do the friend and enemy checks
		// below.
		if(fh != null && fh.IsAttack == false) {
			for(int i=0; i< m_pdList.Count; i++) {
				if(m_pdList[i].m_curFhId == fhId) {
					return true;
				}
			}
		}
		return false;
	}
	
	//在这个节点上有自己的部队
	public static bool CheckFriendArmyInFoothold(int fhId) {
		NwFoothold fh = FindFhDataById(fhId);
		if(fh != null && fh.IsAttack == false) {
			for(int i=0; i< m_pdList.Count; i++) {
				// A friend is an army whose side matches the foothold's current owner; the enemy
				// check below uses the opposite comparison.
				if(m_pdList[i].m_curFhId == fhId && fh.m_currentOwnerType == m_pdList[i].ArmyOwnerType) {
					return true;
				}
			}
		}
		return false;
	}
	
	//在这个节点上有敌人的部队
	public static bool CheckEnemyArmyInFoothold(int fhId) {
		NwFoothold fh = FindFhDataById(fhId);
		if(fh != null && fh.IsAttack == false) {
			for(int i=0; i< m_pdList.Count; i++) {
				if(m_pdList[i].m_curFhId == fhId && fh.m_currentOwnerType != m_pdList[i].ArmyOwnerType) {
					return true;
				}
			}
		}
		return false;
	}
	
	//是否完成了成就
	public static bool CheckFinishedAchievement(int achievementId, int needState) {
		// needState 1 asks whether the achievement is finished and 0 whether it is not. Any other
		// value gives false.
		if(needState == 1) {
			if(PlayerAchievement.Inst.IsFinishedAchievement(achievementId)) {
				return true;
			}
		}
		if(needState == 0) {
			if(PlayerAchievement.Inst.IsFinishedAchievement(achievementId) == false) {
				return true;
			}
		}
		return false;
	}
	
	//指定的据点的归属是
	public static bool CheckFootholdOwnerForce(int fhid, int mode, int npcForceId) {
		NwFoothold fh = FindFhDataById(fhid);
		if(fh != null) {
			//NPCs' force
			int ownerType = (int)fh.m_currentOwnerType;
            // The owner type is used as an index into the current map template's forces. Mode 0
            // asks whether that force equals npcForceId, and any other mode asks whether it
            // differs. A missing template gives false.
            Tab_MapTemplet mapId = TableManager.GetMapTempletByID(CUR_MAP_TEMPLET);
			if(mapId != null) {
				int forceId = mapId.GetForcesbyIndex(ownerType);
				if(mode == 0) {
					if(npcForceId == forceId) {
						return true;
					}
				}
				else {
					if(npcForceId != forceId) {
						return true;
					}
				}
				
			}
		}
		return false;
	}
	
	//玩家等级在指定条件下
	public static bool CheckLordLevel(int mode, int level) {
		// Mode 0 tests equality, 1 greater-than and 2 less-than, and any other mode gives false.
		// Example: lord level 12, level 10, mode 1 gives true.
		int lordLv = LobbyNetworkManager.playerInfo.GetLordLevel();
		if(mode == 0) {
			if(lordLv == level) {
				return true;
			}
		}
		else if(mode == 1) {
			if(lordLv > level) {
				return true;
			}
		}
		else if(mode == 2) {
			if(lordLv < level) {
				return true;
			}
		}
		return false;
	}
	
	//英雄中最高等级在指定条件下
	public static bool CheckHeroHighest(int mode, int level) {
		// Uses the same mode rules as CheckLordLevel, applied to the highest hero level.
		int heroLevel = LobbyNetworkManager.playerHero.GetHighestHeroLevel();
		if(mode == 0) {
			if(heroLevel == level) {
				return true;
			}
		}
		else if(mode == 1) {
			if(heroLevel > level) {
				return true;
			}
		}
		else if(mode == 2) {
			if(heroLevel < level) {
				return true;
			}
		}
		return false;
	}
}
