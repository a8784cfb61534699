/*
 * Drives one scripted tutorial step. A caller reports an event through UpdateCheck, and the step
 * fires only when some entry in the event list matches that event and its parameter and every
 * entry in the condition list passes. On success the handle list runs in order, except that
 * progress-update handles are held back and run after all the others. Conditions and handles read
 * and write static state shared with SlgManager, Tutorial and FeatureTutorial, notably
 * FeatureTutorial.selectedFootholdId, which one condition computes and several handles then
 * target. The two public static helpers at the end change a foothold's path or build flag, send
 * the change to the server in self mode, and refresh the map.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

/// <summary>
/// Each instance holds its own event, condition and handle lists. The enums below supply the m_type
/// values those entries carry, and CheckEventData, CheckConditionDate and DoHandle decide how each
/// entry's parameters are read.
/// </summary>
public class SlgMission : MonoBehaviour {
	/// <summary>
	/// Trigger kinds passed to UpdateCheck. Each kind reads the accompanying param in its own way,
	/// as laid out in CheckEventData; kinds without a case there never match an entry.
	/// </summary>
	public enum EventType {
		NONE = 0,
		TUTORIAL_SCENE_START,
		TUTORIAL_DIALOG_END,
		TUTORIAL_ARMY_LEAVE,
		TUTORIAL_ARMY_ARRIVE,
		TUTORIAL_EXPLORE_START,
		TUTORIAL_EXPLORE_END,
		TUTORIAL_ARMY_DISPATCH_END,
		TUTORIAL_ARMY_DISPATCH,
		TUTORIAL_NODE_SELECTED_END,
		TUTORIAL_NODE_SELECTED,
		TUTORIAL_BUILD_FINISH,
		TUTORIAL_BUILDING_BUTTON_CLICKED,
		TUTORIAL_CLOSE_UI,
		TUTORIAL_FOOTHOLD_OCCUPY,
		TUTORIAL_CLOSE_UI_LV_UP,
		TUTORIAL_OPEN_UI,
		TUTORIAL_WORLD_MAP_OPEN_PVE_DETAIL,
		TUTORIAL_ENTERING_PVE,
		TUTORIAL_NODE_DESELECT,
		TUTORIAL_COLLECT_MISSION,
		TUTORIAL_QUEST_UNLOCKED,
		TUTORIAL_RAID_CANCEL_SEARCH,
		TUTORIAL_RAID_SHOW_SEARCH_RESULT,
		TUTORIAL_RAID_SEARCH_CONFIRM,
		TUTORIAL_RAID_ENEMY_DISPATCH_END,
		TUTORIAL_RAID_THIEF_EMERGE,
		TUTORIAL_COMBAT_FAIL,
		TUTORIAL_MAGE_RECRUIT_END,
		TUTORIAL_WORLD_MAP_OPEN_PVE_DETAIL2,
		TUTORIAL_EXPLORE_END_FAIL,
		TUTORIAL_TROOP_LV_UP,
		FEATURE_TUTORIAL_RELIC_FINISH,
		TUTORIAL_SCENE_START_SINCE,
		CHECK_HAVE_LVUP_MESSAGE,
		TUTORIAL_STEP_UPDATED,						//教程步数更新
		TUTORIAL_BUILD_FINISH_CLASS,			//建造完成(按建造表中的类型读取)
		TUTORIAL_EXPEDITION_UNLOCKED,			//开启远征功能
		TUTORIAL_BUILD_UI_OPEN,						//建造界面打开(按建筑Id判断)
		MAX_NUM
	}

	/// <summary>
	/// Condition kinds checked by CheckConditionDate. Several read m_intParam[0] as a foothold id,
	/// and several use m_boolParam[0] to pick which outcome counts as passing. Kinds absent from
	/// that switch, including NONE, always fail.
	/// </summary>
	public enum ConditionType {
		NONE = 0,
		FH_OWNER_IS_LORD,
		FH_IS_CAN_BUILD,
		FH_IS_CAN_PATH,
		FH_IS_CAN_NOT_BUILD,
		FH_IS_CAN_NOT_PATH,
		FH_OWNER_IS_MYSELF,
		FH_CHECK_BUILD_ID,
		TUTORIAL_PROGRESS,
		FH_OWNER_IS_NOT_MYSELF,
		MISSION_STATUS,
		ARMY_NUMBER,
		FH_IS_SELECTED,
		ARMY_NUMBER_FULL,
		HAS_RECRUITING_STATION,
		EXPLORE_HAS_FINISHED,
		TUTORIAL_RECRUIT_MAGE_FLAG,
		TUTORIAL_RAID_FLAG,
		FH_CHECK_LORD_LEVEL,
		CHECK_BUILDING_TYPE,
		CHECK_RELIC_FOOTHOLD,
		CHECK_HAVE_LVUP_MESSAGE,
		CHECK_ARMY_AT_FH,
		CHECK_ARMY_NOT_AT_FH,
		ACHIEVEMENT_FINISHED,
		HAS_MAGE_TOWER,
		UPGRADE_CLASS_TUTORIAL,
		CHECK_FEATURE_TUTORIAL,
		CHECK_IN_FEATURE_TUTORIAL,
		CHECK_FEATURE_TUTORIAL_FALSE,
		CHECK_LEVEL_UP,
		CHECK_NO_REWARD_TUTORIAL,
		ARMY_AT_STAR_GATE,
		MAX_NUM
	}

	/// <summary>
	/// Action kinds run by DoHandle. UpdateCheck gives TUTORIAL_UPDATE_PROGRESS special ordering.
	/// Several other kinds read FeatureTutorial.selectedFootholdId instead of m_intParam[0] when a
	/// bool parameter is set.
	/// </summary>
	public enum HandleType {
		NONE = 0,
		OPEN_FH_BUILD,
		CLOSE_FH_BUILD,
		OPEN_FH_PATH,
		CLOSE_FH_PATH,
		CHANGE_FH_FORCE,
		TUTORIAL_SHOW_DIALOG,
		TUTORIAL_SHOW_ARROW_3D,
		TUTORIAL_FOCUS_FH,
		TUTORIAL_HIDE_DIALOG,
		TUTORIAL_UPDATE_PROGRESS,
		TUTORIAL_HIDE_ARROW_3D,
		TUTORIAL_FADE_OUT,
		TUTORIAL_SHOW_ARROW_2D,
		TUTORIAL_HIDE_ARROW_2D,
		TUTORIAL_SWITCH_OPERATION,
		TUTORIAL_SWITCH_UI_ENABLE,
		TUTORIAL_END_FEATURE_TUTORIAL,
		TUTORIAL_DESELECT_FOOTHOLD,
		TUTORIAL_DISPATCH_ARMY,
		TUTORIAL_SELECT_FOOTHOLD,
		TUTORIAL_UNLOCK_QUEST,
		TUTORIAL_SHOW_QUEST,
		TUTORIAL_RESUME_SEARCH_COUNTDOWN,
		TUTORIAL_RAID_INIT_ENEMY,
		TUTORIAL_RAID_PAUSE,
		TUTORIAL_RAID_RESUME,
		TUTORIAL_FOCUS_ARMY,
		TUTORIAL_SHOW_ARROW_3D_ARMY,
		TUTORIAL_SHOW_WORLDMAP_ARROW_2D,
		TUTORIAL_SHOW_WORLDMAP_DETAIL_ARROW_2D,
		TUTORIAL_SHOW_WORLDMAP_DETAIL2_ARROW_2D,
		CHANGE_SERVER_FH_FORCE,
		OPEN_FH_AND_CHANGE_FORCE,
		CLEAR_RELIC_FOOTHOLD,
		SWITCH_BUILD_UI_BUILD_DEMOLISH,
		FORCE_CLICK_BUTTON,
		TUTORIAL_SWITCH_RESBUY_ENABLE,
		CHECK_TUTORIAL_REWARD,
		TUTORIAL_FOCUS_FH_IMMEDIATE,
		START_CLASS_UPGRADE,
		SWITCH_CITY_ARROW,
		START_FEATURE_TUTORIAL,
		TUTORIAL_UNLOCK_EXPEDITION,
		TUTORIAL_SWITCH_CAMERA_DRAG,
		MAX_NUM
	}

	public enum BuildingButtonType {
		Use,
		Enter,
		Upgrade,
		Build,
		Demolish,
	}

	/// <summary>
	/// Cast from m_intParam[0] by TUTORIAL_SHOW_ARROW_2D and TUTORIAL_HIDE_ARROW_2D to tell
	/// UiSlgManager which 2D arrow to show or hide.
	/// </summary>
	public enum Arrow2dType {
		None,
		Army,
		BuildingButton,
		PveExplore,
		Quest,
		QuestClose,
		QuestCollect,
	}

	/// <summary>
	/// Read from m_intParam[1] by CHECK_BUILDING_TYPE. Each non-None value maps to one building
	/// kind constant in DataTables.GameConst, and None matches nothing.
	/// </summary>
	public enum BuildingType {
		None,
		DwarfSword,
		SnowBlank,
		City,
	}

	/// <summary>
	/// Read from m_intParam[0] by FORCE_CLICK_BUTTON; only RaidSearch changes any state there.
	/// </summary>
	public enum ForceClickBtnType {
		RaidEnter,
		RaidAttack,		
		RaidSearch,
	}

	/// <summary>
	/// Together these three lists make up the whole mission definition. UpdateCheck reads them on
	/// every call, so entries added or removed take effect on the next reported event.
	/// </summary>
	public List<SlgMissionEventData> m_eventList = new List<SlgMissionEventData>();
	public List<SlgMissionConditionData> m_conditionList = new List<SlgMissionConditionData>();
	public List<SlgMissionHandleData> m_handleList = new List<SlgMissionHandleData>();

	/// <summary>
	/// The Add methods append an entry built by the data class's default constructor, so its type
	/// and parameters start at that class's defaults.
	/// </summary>
	public void AddEvent() {
		SlgMissionEventData da = new SlgMissionEventData();
		m_eventList.Add(da);
	}
	
	public void AddCondition() {
		SlgMissionConditionData da = new SlgMissionConditionData();
		m_conditionList.Add(da);
	}
	
	public void AddHandle() {
		SlgMissionHandleData da = new SlgMissionHandleData();
		m_handleList.Add(da);
	}
	
	/// <summary>
	/// Removal goes through List.Remove, which drops the first equal occurrence and does nothing
	/// when the entry is absent.
	/// </summary>
	public void RemoveEvent(SlgMissionEventData data) {
		m_eventList.Remove(data);
	}
	
	public void RemoveCondition(SlgMissionConditionData data) {
		m_conditionList.Remove(data);
	}
	
	public void RemoveHandle(SlgMissionHandleData data) {
		m_handleList.Remove(data);
	}

	/// <summary>
	/// Entry point for every trigger. param must be a boxed int for the event kinds that compare
	/// it, because CheckEventData unboxes it with an int cast, and a null param there throws. This
	/// class keeps no record that the step has fired, so the same event reported twice runs the
	/// handles twice if the conditions still hold.
	/// </summary>
	public void UpdateCheck(EventType type, object param = null) {
		// Events are ORed: one matching entry is enough to go on to the conditions.
		if (CheckEventData(type, param)) {
			// Conditions are ANDed and checked in list order. The first failure returns before any
			// handle runs, and an empty condition list passes. Because checking stops at the first
			// failure, a condition with side effects (TUTORIAL_RECRUIT_MAGE_FLAG,
			// UPGRADE_CLASS_TUTORIAL) is evaluated only if every condition before it passed.
			for (int i = 0; i < m_conditionList.Count; i++) {
				if (!CheckConditionDate(m_conditionList[i])) {
					return;
				}
			}

			// 把更新教程放到最后执行
			List<int> updateIndex = new List<int>();
			// Only the indices are recorded here, so progress-update handles keep their relative
			// order when the second loop runs them. Example: handles [ShowDialog,
			// UpdateProgress(5), FocusFh] run as ShowDialog, FocusFh, UpdateProgress(5).
			for (int i = 0; i < m_handleList.Count; i++) {
				if (m_handleList[i].m_type == HandleType.TUTORIAL_UPDATE_PROGRESS) {
					updateIndex.Add(i);
				}
				else {
					DoHandle(m_handleList[i]);
				}
			}

			for (int i = 0; i < updateIndex.Count; i++) {
				DoHandle(m_handleList[updateIndex[i]]);
			}
		}
	}

	/// <summary>
	/// Scans every entry whose type equals the reported one and returns true on the first whose
	/// parameter test passes. A failing entry breaks out of the switch and the scan continues, so
	/// several entries of one type act as alternatives. An empty list matches only EventType.NONE.
	/// </summary>
	private bool CheckEventData(EventType type, object param) {
		if (m_eventList.Count == 0 && type == EventType.NONE) {
			return true;
		}
		for (int i = 0; i < m_eventList.Count; i++) {
			SlgMissionEventData data = m_eventList[i];
			if (data.m_type == type) {
				switch (data.m_type) {
					case EventType.TUTORIAL_SCENE_START:
					case EventType.TUTORIAL_ARMY_DISPATCH_END:
					case EventType.TUTORIAL_ARMY_DISPATCH:
					case EventType.TUTORIAL_ENTERING_PVE:
					case EventType.TUTORIAL_QUEST_UNLOCKED:
					case EventType.TUTORIAL_RAID_CANCEL_SEARCH:
					case EventType.TUTORIAL_RAID_SHOW_SEARCH_RESULT:
					case EventType.TUTORIAL_RAID_SEARCH_CONFIRM:
					case EventType.TUTORIAL_RAID_ENEMY_DISPATCH_END:
					case EventType.TUTORIAL_RAID_THIEF_EMERGE:
					case EventType.TUTORIAL_STEP_UPDATED:
						// Exact match between the reported tutorial step and the entry's
						// m_tutorialStep, both compared as ints.
						if ((int)param == (int)data.m_tutorialStep) {
							return true;
						}
						break;
					case EventType.TUTORIAL_DIALOG_END:
					case EventType.TUTORIAL_ARMY_LEAVE:
					case EventType.TUTORIAL_ARMY_ARRIVE:
					case EventType.TUTORIAL_EXPLORE_START:
					case EventType.TUTORIAL_EXPLORE_END:
					case EventType.TUTORIAL_BUILD_FINISH:
					case EventType.TUTORIAL_BUILDING_BUTTON_CLICKED:
					case EventType.TUTORIAL_CLOSE_UI:
					case EventType.TUTORIAL_FOOTHOLD_OCCUPY:
					case EventType.TUTORIAL_CLOSE_UI_LV_UP:
					case EventType.TUTORIAL_OPEN_UI:
					case EventType.TUTORIAL_WORLD_MAP_OPEN_PVE_DETAIL:
					case EventType.TUTORIAL_NODE_DESELECT:
					case EventType.TUTORIAL_COLLECT_MISSION:
					case EventType.TUTORIAL_COMBAT_FAIL:
					case EventType.TUTORIAL_WORLD_MAP_OPEN_PVE_DETAIL2:
					case EventType.TUTORIAL_EXPLORE_END_FAIL:
						// These kinds carry an id in param and match it against m_intParam[0].
						if ((int)param == data.m_intParam[0]) {
							return true;
						}
						break;
					case EventType.TUTORIAL_NODE_SELECTED_END:
					case EventType.TUTORIAL_NODE_SELECTED:
						// m_boolParam[0] switches the expected foothold from the fixed
						// m_intParam[0] to whatever FeatureTutorial.selectedFootholdId holds when
						// the event arrives.
						if (data.m_boolParam[0]) {
							if ((int)param == FeatureTutorial.selectedFootholdId) {
								return true;
							}
						}
						else {
							if ((int)param == data.m_intParam[0]) {
								return true;
							}
						}
						break;
					case EventType.TUTORIAL_SCENE_START_SINCE:
						// Matches any step at or past the entry's step. Example: entry step 5
						// fires for reported steps 5, 6 and 7 but not for 4.
						if ((int)param >= (int)data.m_tutorialStep) {
							return true;
						}
						break;
					case EventType.TUTORIAL_BUILD_FINISH_CLASS:						
						// param here is a building id, and the match is on that building's Class
						// in the build table, so any building of the configured class counts. An
						// id missing from the table never matches.
						Tab_BuildingBase buildBase = DataTables.GetSlgBuildBaseData((int)param);
						if (buildBase != null) {
							if (buildBase.Class == data.m_intParam[0]) {
								return true;
							}
						}						
						break;
					case EventType.TUTORIAL_MAGE_RECRUIT_END:
					case EventType.TUTORIAL_TROOP_LV_UP:
					case EventType.FEATURE_TUTORIAL_RELIC_FINISH:
					case EventType.TUTORIAL_EXPEDITION_UNLOCKED:
						// These kinds ignore param entirely; the type match alone fires the step.
						return true;
					case EventType.TUTORIAL_BUILD_UI_OPEN:
						if ((int)param == data.m_intParam[0]) {
							return true;
						}
						break;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns whether one condition entry holds right now. A foothold lookup that finds nothing
	/// makes the condition fail, except in CHECK_ARMY_NOT_AT_FH, which treats a missing army or
	/// foothold as passing.
	/// </summary>
	private bool CheckConditionDate(SlgMissionConditionData data) {
		switch (data.m_type) {
			case ConditionType.FH_OWNER_IS_LORD: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						// Passes when the foothold's current owner type equals its default owner
						// type.
						if (fh.m_defaultOwnerType == fh.m_currentOwnerType) {
							return true;
						}
					}
				}
				break;

			case ConditionType.FH_OWNER_IS_MYSELF: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						// In self mode, once this foothold's id is in sentExploreOccupyFhId,
						// ownership counts only after the same id appears in
						// receivedExploreOccupyFhId. The current owner field is not consulted in
						// that case.
						if (SlgManager.IsInSelfMode() && SlgManager.sentExploreOccupyFhId.Contains(fh.m_id)) {
							if (SlgManager.receivedExploreOccupyFhId.Contains(fh.m_id)) {
								return true;
							}
						}
						else {
							if (SlgManager.GetMyForcesId() == fh.m_currentOwnerType) {
								return true;
							}
						}
					}
				}
				break;

			case ConditionType.FH_IS_CAN_BUILD: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						if (fh.m_operatActive) {
							return true;
						}
					}
				}
				break;

			case ConditionType.FH_IS_CAN_PATH: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						if (fh.m_pathActive) {
							return true;
						}
					}
				}
				break;

			case ConditionType.FH_IS_CAN_NOT_BUILD: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						if (!fh.m_operatActive) {
							return true;
						}
					}
				}
				break;

			case ConditionType.FH_IS_CAN_NOT_PATH: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						if (!fh.m_pathActive) {
							return true;
						}
					}
				}
				break;

			case ConditionType.FH_CHECK_BUILD_ID: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						if (fh.m_currentBuildId == data.m_intParam[1]) {
							return true;
						}
					}
				}
				break;

			case ConditionType.FH_CHECK_LORD_LEVEL: {
					if (LobbyNetworkManager.playerInfo.GetLordLevel() >= data.m_intParam[0]) {
						return true;
					}
				}
				break;

			case ConditionType.TUTORIAL_PROGRESS: {
					Tutorial.TutorialStep tStep = LobbyNetworkManager.playerMisc.TutorialProgress;
					// Both steps None means no progress check at all.
					if (data.m_tutorialStepSecondary == Tutorial.TutorialStep.None && data.m_tutorialStep == Tutorial.TutorialStep.None) {
						return true;
					}
					// With only one step set, progress must equal it exactly. With both set, the
					// range is inclusive and the bounds may come in either order: steps 10 and 14,
					// or 14 and 10, both pass for progress 10 through 14.
					if (data.m_tutorialStepSecondary == Tutorial.TutorialStep.None) {
						if (tStep == data.m_tutorialStep) {
							return true;
						}
					}
					else if (data.m_tutorialStep == Tutorial.TutorialStep.None) {
						if (tStep == data.m_tutorialStepSecondary) {
							return true;
						}
					}
					else if (((int) tStep >= (int) data.m_tutorialStep && (int) tStep <= (int) data.m_tutorialStepSecondary) ||
						((int) tStep <= (int) data.m_tutorialStep && (int) tStep >= (int) data.m_tutorialStepSecondary)) {
						return true;
					}
				}
				break;

			case ConditionType.FH_OWNER_IS_NOT_MYSELF: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						// Mirror of FH_OWNER_IS_MYSELF. In self mode with an occupy request sent,
						// it passes until the reply id is received; otherwise it compares the
						// current owner against the player's forces id.
						if (SlgManager.IsInSelfMode() && SlgManager.sentExploreOccupyFhId.Contains(fh.m_id)) {
							if (!SlgManager.receivedExploreOccupyFhId.Contains(fh.m_id)) {
								return true;
							}
						}
						else {
							if (SlgManager.GetMyForcesId() != fh.m_currentOwnerType) {
								return true;
							}
						}
					}
				}
				break;

			case ConditionType.MISSION_STATUS:
				// Each of the four flags enables one mission state for mission m_intParam[0]. The
				// condition passes if any enabled state is current, so setting two flags accepts
				// either state.
				if (data.m_boolParam[0] && LobbyNetworkManager.playerMission.HasNotOpen(data.m_intParam[0])) {
					return true;
				}
				if (data.m_boolParam[1] && LobbyNetworkManager.playerMission.IsOpening(data.m_intParam[0])) {
					return true;
				}
				if (data.m_boolParam[2] && LobbyNetworkManager.playerMission.IsWaitingCollect(data.m_intParam[0])) {
					return true;
				}
				if (data.m_boolParam[3] && LobbyNetworkManager.playerMission.HasCollected(data.m_intParam[0])) {
					return true;
				}
				break;

			case ConditionType.ARMY_NUMBER:
				// Both tests read the count of GetArmy(1). boolParam[0] asks for at least
				// m_intParam[0] and boolParam[1] asks for fewer, so with neither set the condition
				// always fails and with both set it always passes. Example: with threshold 3 and a
				// count of 2, only boolParam[1] can make it pass.
				if (data.m_boolParam[0] && LobbyNetworkManager.playerArmy.GetArmy(1).GetArmyNum() >= data.m_intParam[0]) {
					return true;
				}
				if (data.m_boolParam[1] && LobbyNetworkManager.playerArmy.GetArmy(1).GetArmyNum() < data.m_intParam[0]) {
					return true;
				}
				break;

			case ConditionType.FH_IS_SELECTED: {
					// Passes only while the build UI is open on a foothold whose id equals
					// m_intParam[0]; with no active UiSlgManager it fails.
					if (UiSlgManager.Active && UiSlgManager.Active.IsBuildUiActive() && UiSlgManager.Active.CFH.data.m_id == data.m_intParam[0]) {
						return true;
					}
				}
				break;

			case ConditionType.ARMY_NUMBER_FULL:
				// The leadership attribute is truncated to int. A true flag requires the army
				// count to equal it exactly; a false flag requires strictly fewer, so a count
				// above leadership fails either way.
				int leaderShip = (int)LobbyNetworkManager.playerArmy.GetArmy(1).m_newHero.GetHeroAttribute(Global.HeroAttribute.LeaderShip);
				if (data.m_boolParam[0] && LobbyNetworkManager.playerArmy.GetArmy(1).GetArmyNum() == leaderShip) {
					return true;
				}
				if (!data.m_boolParam[0] && LobbyNetworkManager.playerArmy.GetArmy(1).GetArmyNum() < leaderShip) {
					return true;
				}
				break;

			case ConditionType.HAS_RECRUITING_STATION:
				// m_boolParam[0] states whether the building is expected to exist. The mage tower
				// and explore-finished checks below use the same pattern.
				if (data.m_boolParam[0] && SlgManager.HasBuilding(DataTables.GameConst.RecruitBuildingKind)) {
					return true;
				}
				if (!data.m_boolParam[0] && !SlgManager.HasBuilding(DataTables.GameConst.RecruitBuildingKind)) {
					return true;
				}
				break;

		    case ConditionType.HAS_MAGE_TOWER:
                if (data.m_boolParam[0] && SlgManager.HasBuildingClass(DataTables.GameConst.MageBuildingClass)) {
			        return true;
                }
			    else if (!data.m_boolParam[0] && !SlgManager.HasBuildingClass(DataTables.GameConst.MageBuildingClass)) {
			        return true;
			
                }
		        break;

			case ConditionType.EXPLORE_HAS_FINISHED:
				if (data.m_boolParam[0] && BuildFunctionClass.ExploreFinished) {
					return true;
				}
				if (!data.m_boolParam[0] && !BuildFunctionClass.ExploreFinished) {
					return true;
				}
				break;

			case ConditionType.TUTORIAL_RECRUIT_MAGE_FLAG:
				// Reading consumes the flag: a pass clears Tutorial.RecruitMageFlag even if a
				// later condition fails and the handles never run.
				if (Tutorial.RecruitMageFlag) {
					Tutorial.RecruitMageFlag = false;
					return true;
				}
				break;

			case ConditionType.TUTORIAL_RAID_FLAG:
				return true;

			case ConditionType.CHECK_BUILDING_TYPE: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
						Tab_BuildingBase buildBase = DataTables.GetSlgBuildBaseData(fh.m_currentBuildId);
						if (buildBase != null) {
							// m_intParam[1] is cast to BuildingType, and the foothold's current
							// building Kind must equal the matching GameConst kind.
							switch ((BuildingType)data.m_intParam[1]) {
							case BuildingType.DwarfSword:
								if (buildBase.Kind == DataTables.GameConst.DwarfSwordBuildingKind) {
									return true;
								}
								break;
							case BuildingType.SnowBlank:
								if (buildBase.Kind == DataTables.GameConst.SnowBlankKind) {
									return true;
								}
								break;
							case BuildingType.City:
								if (buildBase.Kind == DataTables.GameConst.CityBuildingKind) {
									return true;
								}
								break;
							}
						}
					}
				}
				break;

			case ConditionType.CHECK_RELIC_FOOTHOLD:
				// Passes whenever a foothold id above zero has been recorded for the feature
				// tutorial.
				if (FeatureTutorial.selectedFootholdId > 0) {
					return true;
				}
				break;

			case ConditionType.CHECK_HAVE_LVUP_MESSAGE:
				return false;

			case ConditionType.CHECK_ARMY_AT_FH: {
					NwSlgArmy army = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), data.m_intParam[0]);
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[1]);
					if (fh != null && army != null) {
						if (army.m_curFhId == fh.m_id) {
							return true;
						}
					}
				}
				break;

			case ConditionType.CHECK_ARMY_NOT_AT_FH: {
					NwSlgArmy army = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), data.m_intParam[0]);
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[1]);
					// Passes if either lookup fails or the army stands on a different foothold.
					// Army m_intParam[0] is looked up within the player's own force.
					if (fh == null || army == null || army.m_curFhId != fh.m_id) {
						return true;
					}
				}
				break;
			
			case ConditionType.ACHIEVEMENT_FINISHED:
				// m_boolParam[0] is the expected finished state of achievement m_intParam[0].
				bool isFinished = PlayerAchievement.Inst.IsFinishedAchievement(data.m_intParam[0]);
				if (data.m_boolParam[0] && isFinished) {
					return true;
				}
				if (!data.m_boolParam[0] && !isFinished) {
					return true;
				}
				break;

			case ConditionType.UPGRADE_CLASS_TUTORIAL: 
				// First of two phases. result stays true only if there is at least one
				// recruit-enabled troop and none is past its allowed level: troops whose attribute
				// has DBSaveId 1 may reach level 3, and all others must stay at level 1. Example:
				// a DBSaveId-1 troop at level 3 passes and at level 4 fails. Troops whose
				// attribute row is missing are skipped.
				bool result = true;
				List<NwArmyTroop> armyTroopList = LobbyNetworkManager.playerArmyTroop.GetRecruitEnableArmyTroopList();
				if (armyTroopList.Count == 0) {
					result = false;
				}
				for (int i = 0; i < armyTroopList.Count; i++) {
					Tab_UnitAttribute attr = TableManager.GetUnitAttributeByID((int)armyTroopList[i].m_UnitAttributeid);
					if (attr != null) {
						if (attr.DBSaveId == 1) {
							if (attr.Level > 3) {
								result = false;
								break;
							}
						}
						else {
							if (attr.Level > 1) {
								result = false;
								break;
							}
						}
					}
				}
				// Second phase. It clears selectedFootholdId, then for each troop takes the first
				// city foothold whose building Class equals the troop save's UnitSaveId. It
				// records that foothold if the next attribute row (id + 1) has the same DBSaveId
				// and its Exp does not exceed the player's EXP resource. The first qualifying
				// troop wins; if none qualifies, result turns false.
				if (result) {
					FeatureTutorial.selectedFootholdId = 0;
					for (int i = 0; i < armyTroopList.Count; i++) {
						int fhId = 0;
						Tab_UnitAttribute attr = TableManager.GetUnitAttributeByID((int)armyTroopList[i].m_UnitAttributeid);
						List<NwFoothold> fhList = LobbyNetworkManager.playerCity.GetFootholdList();
						for (int j = 0; j < fhList.Count; j++) {
							Tab_BuildingBase buildBase = DataTables.GetSlgBuildBaseData(fhList[j].m_currentBuildId);
							if(buildBase != null) {
								Tab_DBArmyTroopSave arryTroopSave = TableManager.GetDBArmyTroopSaveByID(attr.DBSaveId);
								if (arryTroopSave != null) {
									if (buildBase.Class == arryTroopSave.UnitSaveId) {
										fhId = fhList[j].m_id;
										break;
									}
								}
							}
						}
						if (fhId > 0) {
							Tab_UnitAttribute nextAttr = TableManager.GetUnitAttributeByID(armyTroopList[i].m_UnitAttributeid + 1);
							if (nextAttr.DBSaveId == attr.DBSaveId && nextAttr.Exp <= LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.EXP)) {
								FeatureTutorial.selectedFootholdId = fhId;
								break;
							}
						}
					}
					if (FeatureTutorial.selectedFootholdId == 0) {
						result = false;
					}
				}
				// The result is compared with m_boolParam[0], so an entry can require either
				// outcome. When the second phase found a foothold, selectedFootholdId keeps it
				// whichever outcome the entry requires.
				return result == data.m_boolParam[0];

		    case ConditionType.CHECK_FEATURE_TUTORIAL:
                return FeatureTutorial.CheckTutorail((FeatureTutorial.Type)data.m_intParam[0]);

		    case ConditionType.CHECK_IN_FEATURE_TUTORIAL:
                return FeatureTutorial.CheckIsInFeatureTutorial((FeatureTutorial.Type)data.m_intParam[0]);

			case ConditionType.CHECK_FEATURE_TUTORIAL_FALSE:
				return !FeatureTutorial.CheckTutorail((FeatureTutorial.Type)data.m_intParam[0]);

			case ConditionType.CHECK_LEVEL_UP:
				// Fails in self mode whatever the flag is; in other modes it passes when
				// m_boolParam[0] is false.
				if (SlgManager.IsInSelfMode()) {
					return false;
				} else {
					return !data.m_boolParam[0];
				}

			case ConditionType.CHECK_NO_REWARD_TUTORIAL:
                return true;

			case ConditionType.ARMY_AT_STAR_GATE:
				bool boolResult = false;
				// The state is true only in self mode, with a selected army standing on one fixed
				// foothold id. m_boolParam[0] selects whether that state or its absence is
				// required.
				if (SlgManager.IsInSelfMode() && SlgManager.m_selectArmy != null && SlgManager.m_selectArmy.m_curFhId == 20) {
					boolResult = true;
				}
				return boolResult == data.m_boolParam[0];

		}
		return false;
	}

	/// <summary>
	/// Performs one handle entry. Most kinds act on scene singletons such as SlgGame.Active,
	/// UiSlgManager.Active or SlgCameraControl.Active. Some kinds check for these objects first;
	/// the kinds that call them directly need them present.
	/// </summary>
	private void DoHandle(SlgMissionHandleData data) {
		switch (data.m_type) {
		    case HandleType.OPEN_FH_BUILD: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
			            // Opening build or path access also refreshes the explore icons; closing
			            // does not.
			            SetFootholdOperatActive(fh, true);
			            SlgManager.UpdateExploreIcon(true);
					}
				}
				break;

		    case HandleType.OPEN_FH_PATH: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
			            SetFootholdPathActive(fh, true);
			            SlgManager.UpdateExploreIcon(true);
					}
				}
				break;

		    case HandleType.CLOSE_FH_BUILD: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
			            SetFootholdOperatActive(fh, false);
					}
				}
				break;

		    case HandleType.CLOSE_FH_PATH: {
					NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
					if (fh != null) {
			            SetFootholdPathActive(fh, false);
					}
				}
				break;

		    case HandleType.CHANGE_FH_FORCE:
			    // Changes the owner only locally; CHANGE_SERVER_FH_FORCE below also sends the new
			    // owner to the server.
			    SlgGame.Active.ChangeFootholdForce(data.m_intParam[0], data.m_intParam[1]);
			    break;

			case HandleType.OPEN_FH_AND_CHANGE_FORCE: {
				NwFoothold fh = SlgManager.FindFhDataById(data.m_intParam[0]);
				// Only the two flag updates depend on this lookup; the force change below runs
				// even when the foothold is not found.
				if (fh != null) {
						SetFootholdOperatActive(fh, true);
						SetFootholdPathActive(fh, true);
				}
				SlgGame.Active.ChangeFootholdForce(data.m_intParam[0], data.m_intParam[1]);
			} break;

		    case HandleType.CHANGE_SERVER_FH_FORCE:
			    SlgGame.Active.ChangeFootholdForce(data.m_intParam[0], data.m_intParam[1]);
			    LobbyNetworkManager.SendChangeFootholdOccupier(data.m_intParam[0], data.m_intParam[1]);
			    break;

		    case HandleType.TUTORIAL_SHOW_DIALOG:
			    // Opens the explore UI, passing m_intParam[0] as the first argument.
			    GlobalFunction.GetUIManager().
				    SetUIActive(data.m_intParam[0], -1, UIInfo.EXPLORE_UI, false, true);
			    break;
			    
		    case HandleType.TUTORIAL_SHOW_ARROW_3D:
			    // m_boolParam[1] takes the target from FeatureTutorial.selectedFootholdId instead
			    // of m_intParam[0], and m_boolParam[0] becomes pointToIcon.
			    if (data.m_boolParam[1]) {
				    ShowArrow3D(SlgManager.FindFhDataById(FeatureTutorial.selectedFootholdId), data.m_boolParam[0]);
				}
                else {
				    ShowArrow3D(SlgManager.FindFhDataById(data.m_intParam[0]), data.m_boolParam[0]);
                }
			    break;

		    case HandleType.TUTORIAL_FOCUS_FH:			    
			    // Uses the same target selection as the 3D arrow; m_boolParam[0] picks the camera
			    // offset in FocusFh.
			    if (data.m_boolParam[1]) {
				    FocusFh(SlgManager.FindFhDataById(FeatureTutorial.selectedFootholdId), data.m_boolParam[0]);
			    }
			    else {
				    FocusFh(SlgManager.FindFhDataById(data.m_intParam[0]), data.m_boolParam[0]);
			    }
			    break;

		    case HandleType.TUTORIAL_FOCUS_FH_IMMEDIATE:
			    FocusFhImmediate(SlgManager.FindFhDataById(data.m_intParam[0]));
			    break;

		    case HandleType.TUTORIAL_HIDE_DIALOG:
			    // Acts only when the explore UI is active in the hierarchy and is showing a
			    // tutorial dialog, and then goes through its confirm path.
			    if (UIExploreControl.Active != null && UIExploreControl.Active.gameObject.activeInHierarchy) {
			        if (UIExploreControl.Active.IsTutorialDialog) {
			            UIExploreControl.Active.OnConfirm();
			        }
			    }
			    break;

		    case HandleType.TUTORIAL_UPDATE_PROGRESS:
			    // UpdateCheck runs this after all other handles, so the progress update is always
			    // the last action of the step.
			    NetworkMisc.UpdateTutorialProgress((int)data.m_tutorialStep);
			    break;

		    case HandleType.TUTORIAL_HIDE_ARROW_3D:
			    SlgGame.Active.HideFootholdIndicator();
			    break;

		    case HandleType.TUTORIAL_FADE_OUT:
			    break;

		    case HandleType.TUTORIAL_SHOW_ARROW_2D:
			    // m_intParam[0] picks the arrow, and m_intParam[1] is passed along as the second
			    // argument.
			    UiSlgManager.Active.TutorialShowArrow(
				    (Arrow2dType) data.m_intParam[0],
				    data.m_intParam[1]);
			    break;

		    case HandleType.TUTORIAL_HIDE_ARROW_2D:
			    UiSlgManager.Active.TutorialHideArrow(
				    (Arrow2dType) data.m_intParam[0]);
			    break;

		    case HandleType.TUTORIAL_SWITCH_OPERATION:
			    // Sets the global operation lock. The focus foothold comes from selectedFootholdId
			    // when m_boolParam[1] is set, and from m_intParam[0] otherwise.
			    Tutorial.IgnoreOperation = data.m_boolParam[0];
			    if (data.m_boolParam[1]) {
				    Tutorial.FocusOperationFootholdId = FeatureTutorial.selectedFootholdId;
				}
			    else {
				    Tutorial.FocusOperationFootholdId = data.m_intParam[0];
                }
			    break;

		    case HandleType.TUTORIAL_SWITCH_UI_ENABLE:
			    // Button touch is set to the inverse of the flag, so setting IgnoreArmyUi to true
			    // also turns off touch on the buttons when UiSlgManager is active.
			    Tutorial.IgnoreArmyUi = data.m_boolParam[0];
			    UiSlgBaseManager.Active.ShowArmyUi();
                if (UiSlgManager.Active) {
                    UiSlgManager.Active.SwitchButtonUiTouch(!data.m_boolParam[0]);
                }
			    break;

		    case HandleType.TUTORIAL_SWITCH_RESBUY_ENABLE:
			    Tutorial.IgnoreResBuy = data.m_boolParam[0];
			    break;

		    case HandleType.TUTORIAL_END_FEATURE_TUTORIAL:
			    FeatureTutorial.FinishTutorial((FeatureTutorial.Type)data.m_intParam[0]);
			    break;
			    
		    case HandleType.TUTORIAL_DESELECT_FOOTHOLD:
			    SlgGame.Active.CancelSelectFoothold();
			    break;

		    case HandleType.TUTORIAL_DISPATCH_ARMY:
			    // The dispatch call receives the negation of m_boolParam[0].
			    SlgGame.Active.DispatchArmy(data.m_intParam[0], !data.m_boolParam[0]);
			    break;

		    case HandleType.TUTORIAL_SELECT_FOOTHOLD:
			    // m_boolParam[0] swaps in selectedFootholdId. When that foothold exists, this
			    // plays its point animation, focuses the camera on it, hides the build UI and
			    // clears OP_CFH.
			    int fhId = data.m_intParam[0];
			    if (data.m_boolParam[0]) {
				    fhId = FeatureTutorial.selectedFootholdId;
			    }
				if (SlgManager.FindFhDataById(fhId) != null) {
				    ClientFoothold cfh = SlgManager.FindFhDataById(fhId).GetOwner();
				    cfh.PlayPointAnimation();
				    SlgCameraControl.Active.FocusPos(
					    cfh.transform.position, cfh);
				    if (UiSlgManager.Active) {
					    UiSlgManager.Active.HideBuildUi();
					    UiSlgManager.Active.OP_CFH = null;
				    }
				}
			    break;

		    case HandleType.TUTORIAL_UNLOCK_QUEST:
                break;

		    case HandleType.TUTORIAL_UNLOCK_EXPEDITION:
				// Enables the city shop buttons on the active UiSlgManager.
				UiSlgManager.Active.SwitchCityShopBtns(true);
			    break;
			    
             case HandleType.TUTORIAL_SHOW_QUEST:
                if (UiSlgManager.Active) {
                    UiSlgManager.Active.achievementButton.SetActive(true);
                }
                break;

            case HandleType.TUTORIAL_RESUME_SEARCH_COUNTDOWN:
                if (UiRaidSearch.Active) {
                    UiRaidSearch.Active.StartCountDown();
                }
                break;

            case HandleType.TUTORIAL_RAID_INIT_ENEMY:
			    SlgGame.Active.InitArmyAi();
		        break;

		    case HandleType.TUTORIAL_RAID_PAUSE:
		        SlgManager.Pause();
		        break;

            case HandleType.TUTORIAL_RAID_RESUME:
                SlgManager.Resume();
                break;

            case HandleType.TUTORIAL_FOCUS_ARMY:
                if (data.m_boolParam[0]) {
                    NwSlgArmy army = SlgManager.GetActiveArmy(SlgManager.GetMyForcesId());
                    if (army != null && army.m_clientPlayer != null) {
                        SlgCameraControl.Active.FocusPos(army.m_clientPlayer.transform.position);
                    }
                }
                if (data.m_boolParam[1]) {
                    // The opposing side's forces id is found by flipping: if the player is
                    // Forces_1, enum value 2 is used, otherwise 1. When both flags are set, the
                    // camera ends on the opposing army because that call runs second.
                    NwSlgArmy army = SlgManager.GetActiveArmy((Global.FthOwnerType)(SlgManager.GetMyForcesId() == Global.FthOwnerType.Forces_1 ? 2 : 1));
                    if (army != null && army.m_clientPlayer != null) {
                        SlgCameraControl.Active.FocusPos(army.m_clientPlayer.transform.position);
                    }
                }
                break;

            case HandleType.TUTORIAL_SHOW_ARROW_3D_ARMY:
                // Makes the same own/opposing army choice as TUTORIAL_FOCUS_ARMY, showing the
                // foothold indicator at each chosen army's position.
                if (data.m_boolParam[0]) {
                    NwSlgArmy army = SlgManager.GetActiveArmy(SlgManager.GetMyForcesId());
                    if (army != null && army.m_clientPlayer != null) {
                        SlgGame.Active.ShowFootholdIndicator(army.m_clientPlayer.transform.position, false);
                    }
                }
                if (data.m_boolParam[1]) {
                    NwSlgArmy army = SlgManager.GetActiveArmy((Global.FthOwnerType)(SlgManager.GetMyForcesId() == Global.FthOwnerType.Forces_1 ? 2 : 1));
                    if (army != null && army.m_clientPlayer != null) {
                        SlgGame.Active.ShowFootholdIndicator(army.m_clientPlayer.transform.position, false);
                    }
                }
                break;

            case HandleType.TUTORIAL_SHOW_WORLDMAP_ARROW_2D:
                if (UIWorldMapManager.Active) {
                    // Fetches the map atlas with a fixed id, turns on its child object named
                    // "TutorialArrow", and disables world-map camera drag.
                    MapAtlas mapAtlas = UIWorldMapManager.Active.GetMapAtlasByID(11);
                    WalnutUiStructure wus = mapAtlas.wus;
                    var go = wus.GetObj<GameObject>("TutorialArrow");
                    go.SetActive(true);
                    UIWorldMapManager.Active.SetCameraDragEnable(false);
                }
                break;

            case HandleType.TUTORIAL_SHOW_WORLDMAP_DETAIL_ARROW_2D:
                if (UIWorldMapManager.Active) {
                    UIWorldMapManager.Active.ShowDetailArrow();
                }
                break;

            case HandleType.TUTORIAL_SHOW_WORLDMAP_DETAIL2_ARROW_2D:
				if (UIWorldMapManager.Active) {
					UIWorldMapManager.Active.ShowConfirmArrow();
				}
				break;

            case HandleType.CLEAR_RELIC_FOOTHOLD:
                // Clears the foothold picked by UPGRADE_CLASS_TUTORIAL, so CHECK_RELIC_FOOTHOLD
                // fails until a foothold is set again.
                FeatureTutorial.selectedFootholdId = 0;
                break;

            case HandleType.SWITCH_BUILD_UI_BUILD_DEMOLISH:
                if (UiSlgManager.Active) {
                    UiSlgManager.Active.SwitchButtonUiBuildDemolish(data.m_boolParam[0]);
                }
                break;

            case HandleType.FORCE_CLICK_BUTTON:
                // Only RaidSearch sets state, by raising UiRaidSearch.forceSearch; other values
                // leave with no effect.
                switch ((ForceClickBtnType) data.m_intParam[0]) {
                    case ForceClickBtnType.RaidEnter:
                        break;
                    case ForceClickBtnType.RaidSearch:
                        UiRaidSearch.forceSearch = true;
                        break;
                }
                break;

            case HandleType.CHECK_TUTORIAL_REWARD:
                break;

		    case HandleType.START_CLASS_UPGRADE:
		        break;

            case HandleType.SWITCH_CITY_ARROW:
                SlgManager.SwitchCityArrow(data.m_boolParam[0]);
                break;

		    case HandleType.START_FEATURE_TUTORIAL:
                FeatureTutorial.StartTutorial((FeatureTutorial.Type)data.m_intParam[0]);
                break;
        
            case HandleType.TUTORIAL_SWITCH_CAMERA_DRAG:
                // Sets the camera drag lock from m_boolParam[0].
                Tutorial.IgnoreCameraDrag = data.m_boolParam[0];
                break;
		}
	}

	private void SwitchTutorialNightScene() {
		SlgManager.MyselfToPveScene(
			Tutorial.TutorialSceneMapId, 1, false,
			WeatherUtil.DayOrNight.Night);
	}

	private void SwitchFrozonLandScene() {
        LobbyNetworkManager.playerArmy = Tutorial.playerArmyCache;
	}

    /// <summary>
    /// A null foothold is ignored. With pointToIcon, the indicator sits above the foothold's
    /// NodeHead at a height chosen by scene: 0.5 for foothold id 3 in the first battle, 0.7 for
    /// other footholds there, 0.9 in the limited frozen scene, and nothing is shown in any other
    /// scene. Without pointToIcon, the indicator goes to the foothold's own position with the
    /// second argument false.
    /// </summary>
    private void ShowArrow3D(NwFoothold fh, bool pointToIcon) {
        if (fh == null) {
	        return;
        }

        if (pointToIcon) {
            Vector3 base_pos = Vector3.zero;
            if (Tutorial.IsFirstBattle()) {
                if (fh.m_id == 3) {
					base_pos = new Vector3(0f, 0.5f, 0f);
                }
                else {
                    base_pos = new Vector3(0f, 0.7f, 0f);
                }
                SlgGame.Active.ShowFootholdIndicator(
					fh.GetOwner().NodeHead.transform.position + base_pos, true);
            }
            else if (Tutorial.InLimitedFrozenScene()) {
                base_pos = new Vector3(0f, 0.9f, 0f);
                SlgGame.Active.ShowFootholdIndicator(
					fh.GetOwner().NodeHead.transform.position + base_pos, true);
            }
        }
        else {
             SlgGame.Active.ShowFootholdIndicator(
		        fh.GetOwner().transform.position, false);
        }
    }

    /// <summary>
    /// Shifts the camera target horizontally along the camera's forward direction: one unit back
    /// when focusOffset is set, three units ahead otherwise. The vector is flattened after scaling
    /// and is not normalised, so the shift shrinks as the camera tilts down. Example: forward (0,
    /// -0.6, 0.8) gives an offset of (0, 0, -0.8) with the flag or (0, 0, 2.4) without.
    /// </summary>
    private void FocusFh(NwFoothold fh, bool focusOffset) {
	    if (fh != null) {
            Vector3 pos;
		    if (focusOffset) {
				pos = -Camera.main.transform.forward*1.0f;				
				pos.y = 0f;
			}
		    else {
                pos = Camera.main.transform.forward*3.0f;
                pos.y = 0f;
            }

		    SlgCameraControl.Active.FocusPos(
			    fh.GetOwner().transform.position + pos);
	    }
    }

	/// <summary>
	/// Calls the immediate focus on the foothold's own position with no offset; a null foothold is
	/// ignored.
	/// </summary>
	private void FocusFhImmediate(NwFoothold fh) {
		if (fh != null) {
			SlgCameraControl.Active.FocusPosImmediate(
				fh.GetOwner().transform.position);
		}
	}

    /// <summary>
    /// Does nothing for a null foothold or an unchanged value, so the same state is never resent.
    /// The flag is set locally in every mode, and in self mode the change is also sent to the
    /// server. The path line is then shown or hidden, with the last argument true in PvE or self
    /// mode and false elsewhere.
    /// </summary>
    public static void SetFootholdPathActive(NwFoothold fh, bool value) {
		if (fh != null && fh.m_pathActive != value) {
			if (SlgManager.IsInSelfMode()) {
				fh.m_pathActive = value;
				LobbyNetworkManager.SendChangeFootholdPath(fh.m_id, value);
			}
			else {
				fh.m_pathActive = value;
			}
			if (SlgManager.IsInPvEMode() || SlgManager.IsInSelfMode()) {
				if (SlgGame.Active) {
					SlgGame.Active.LineShowOrHide(fh.m_id, value, true);
				}
			}
			else {
				if (SlgGame.Active) {
					SlgGame.Active.LineShowOrHide(fh.m_id, value, false);
				}
			}
        }
    }

    /// <summary>
    /// Uses the same guard and local/server split as SetFootholdPathActive. In PvE or self mode,
    /// turning the flag on raises a product-build event of kind OperateChange carrying this
    /// foothold's id; turning it off raises nothing.
    /// </summary>
    public static void SetFootholdOperatActive(NwFoothold fh, bool value) {
        if (fh != null && fh.m_operatActive != value) {
		    if (SlgManager.IsInSelfMode()) {
			    fh.m_operatActive = value;
				LobbyNetworkManager.SendChangeFootholdOperate(fh.m_id, value);
		    }
		    else {
                fh.m_operatActive = value;
            }
		    if (SlgManager.IsInPvEMode() || SlgManager.IsInSelfMode()) {
		        if (fh.m_operatActive) {
                    BuildEventParam param = new BuildEventParam();
                    param.fhid = fh.m_id;
                    SlgManager.ProcessProductBuildEvent(Global.BF_Trigger.OperateChange,param);
		        }
			}
        }
    }
}
