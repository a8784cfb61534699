/*
 * Holds the tutorial's shared state and decides what happens at each step. The player's stored
 * progress is compared against the ordered step enum. Static flags limit what the player can do in
 * the city and which foothold stays usable. CheckTutorialProgress picks the UI manager check for
 * the current step. Other helpers build the scripted first battle locally, move progress on to the
 * territory stage, and place the PvE icon pointer.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class Tutorial
{
	/// <summary>
	/// Values count up from None = -1: FirstBattle is 0, WeaponEquip 1, and so on up to
	/// TutorialFinished at 10. PassTutorial compares these numbers, so inserting a step shifts
	/// every later comparison.
	/// </summary>
	public enum TutorialStep
	{
		None = -1,
		FirstBattle,
		WeaponEquip,
		StartRaid,
		UpgradCity,
		UpgradBarrack,
		Recruit,
		PVE,
		Gacha,
		EquipEnhance,
		BossRush,
		TutorialFinished
	}
	
	public static int TutorialSceneMapId = 1000;
	public static bool RecruitMageFlag = false;
	public static bool RaidFlag = false;
	public const int EquipHeroDbSaveId = 10;
	public const int RaidSelArmyId = 2;
	public const int HeroEquipItemId = 59343;
	public const int PVEMapAtlasID = 11;
	public const int PVESwitchArmyFhId = 2;
	public const int EquipMaterialListSize = 6;
	public static PlayerArmy playerArmyCache = new PlayerArmy();
	

	public static bool TutorialFinished()
	{
		if (LobbyNetworkManager.playerMisc.TutorialProgress == TutorialStep.TutorialFinished)
		{
			return true;
		}
		return false;
	}
	
	public static bool IgnoreOperation = false; //暂时忽略整城所有操做
	public static bool IgnoreCameraDrag = false;
	public static int FocusOperationFootholdId = 0; //只能操作指定xx据点
	public static bool IgnoreArmyUi = false;
	public static bool IgnoreResBuy = false;
	public static int TutorialCombatFailNodeFunctionId = 1342;

	public static bool CheckTutorial(TutorialStep step)
	{
		return LobbyNetworkManager.playerMisc.TutorialProgress == step;
	}
	
	/// <summary>
	/// Strictly greater, so the current step is not yet passed. For example, progress Recruit (5)
	/// against UpgradCity (3) gives true, while Recruit against Recruit gives false.
	/// </summary>
	public static bool PassTutorial(TutorialStep step)
	{
		return LobbyNetworkManager.playerMisc.TutorialProgress > step;
	}

	// 是否是刚开场第一场战斗
	public static bool IsFirstBattle()
	{
		if(LobbyNetworkManager.playerMisc.TutorialProgress == TutorialStep.FirstBattle)
		{
			return true;
		}
		return false;
	}


	public static void EnableOperation()
	{
		IgnoreOperation = false;
	}

	/// <summary>
	/// EnableOperation clears only the flag, so FocusOperationFootholdId keeps this id until the
	/// next call sets a new one.
	/// </summary>
	public static void IgnoreOperationButFh(int fhId)
	{
		IgnoreOperation = true;
		FocusOperationFootholdId = fhId;
	}

	public static bool InLimitedFrozenScene()
	{
		return false;
	}
	
	/// <summary>
	/// Builds locally the message the army-creation handler reads, pitting army 1 against a
	/// tutorial boss with skip off. It then passes the message straight to LobbyNetworkManager's
	/// handler.
	/// </summary>
	public static void BeginTutorialBattle()
	{
		
		ISFSObject isfso = new SFSObject();
		isfso.PutBool ("IsOk", true);
		
		NwSlgArmy enemysArmy = new NwSlgArmy ();
		enemysArmy.InitTutorialEnemyBoss ();
		
		isfso.PutByte ("armyId", (byte)1);
		isfso.PutSFSObject ("enemyArmy", enemysArmy.ToSFSObject ());
		isfso.PutSFSObject ("myselfArmy", LobbyNetworkManager.playerArmy.GetArmy (1).ToSFSObject ());
		isfso.PutBool ("skip", false);
		isfso.PutInt ("fid", 1);
		isfso.PutInt ("tableId", 1);
		
		LobbyNetworkManager.Instance.HandleCreateSystemArmyOk (isfso);
	}
	
	/// <summary>
	/// Progress value 1 is WeaponEquip in enum order. The cached army replaces the live one before
	/// the current scene is ended.
	/// </summary>
	public static void EnterTerritory ()
	{
		NetworkMisc.UpdateTutorialProgress (1);
		LobbyNetworkManager.playerArmy = playerArmyCache;
		Spawner.Active.EndScene ();
	}
	
	/// <summary>
	/// Clears any operation lock left by an earlier step before dispatching. At most one branch
	/// runs. None, FirstBattle and TutorialFinished match no branch. Nothing is called unless a
	/// UiSlgManager instance is active.
	/// </summary>
	public static void CheckTutorialProgress ()
	{
		if (DebugController.Inst.ignoreTutorial)
						return;
		EnableOperation ();

		
		if (CheckTutorial (Tutorial.TutorialStep.WeaponEquip)) {
			if (UiSlgManager.Active) {
				UiSlgManager.Active.CheckStartEquipTutorial ();
			}
		} else if (CheckTutorial (Tutorial.TutorialStep.StartRaid)) {
			if (UiSlgManager.Active) {
				UiSlgManager.Active.CheckStartRaidTutorial ();
			}
		} else if (CheckTutorial (TutorialStep.UpgradCity)) {
			if (UiSlgManager.Active) {
				UiSlgManager.Active.CheckUpgradCityTutorial ();
			}
		} else if (CheckTutorial (TutorialStep.UpgradBarrack)) {
			if (UiSlgManager.Active) {
				UiSlgManager.Active.CheckUpgradBarrackTutorial ();
			}
		} else if (CheckTutorial (TutorialStep.Recruit)) {
			if (UiSlgManager.Active) {
				UiSlgManager.Active.CheckRecruitTutorial ();
			}
		} else if (CheckTutorial (TutorialStep.PVE)) {
			if (UiSlgManager.Active) {
				//进入PVE后处理
				UiSlgManager.Active.CheckStartPveTutorial ();
			}
		} else if (CheckTutorial(TutorialStep.Gacha)) {
			if (UiSlgManager.Active) {
				UiSlgManager.Active.CheckGachaTutorial ();
			}
		} else if (CheckTutorial (TutorialStep.EquipEnhance)) {
			if (UiSlgManager.Active) {
				UiSlgManager.Active.CheckEquipEnhanceTutorial ();
			}
		} else if (CheckTutorial (TutorialStep.BossRush)) {
			if (UiSlgManager.Active) {
				UiSlgManager.Active.CheckBossRushTutorial ();
			}
		}
	}

	/// <summary>
	/// Runs only in PvE mode while progress is at Gacha. Foothold 1 shown as a treasure icon and
	/// foothold 2 shown as an unknown icon each move the single shared indicator, using different
	/// height offsets and a 0.7 scale. If both match, the later one in the list wins. If neither
	/// matches, the indicator is hidden.
	/// </summary>
	public static void CheckShowPveTutorial (List<FhExploreIcon> fhIconList)
	{
		//显示PVE新手第一张图标引导
		if(SlgGame.Active && SlgManager.IsInPvEMode() && CheckTutorial(Tutorial.TutorialStep.Gacha))
        {
			bool hadActiveIcon = false;
             for(int i = 0; i < fhIconList.Count; ++i)
             {
				FhExploreIcon fhIcon = fhIconList[i];
                 if(fhIcon.isShow)
                 {
                     NwFoothold fh = SlgManager.FindFhDataById(fhIcon.fhId);
                     if(fhIcon.fhId == 1 && fhIcon.showType == UiSlgBaseManager.ExploreIconType.Treasure)
                     {
                         SlgGame.Active.ShowFootholdIndicator(fh.GetOwner().NodeHead.transform.position + new Vector3(0.5f, 1.3f, 0.0f), true, false);
                         SlgGame.Active.GetFootholdIndicator().transform.localScale = Vector3.one * 0.7f;
						hadActiveIcon = true;
                     }
                     else if(fhIcon.fhId == 2 && fhIcon.showType == UiSlgBaseManager.ExploreIconType.Unknown)
                     {
                         SlgGame.Active.ShowFootholdIndicator(fh.GetOwner().NodeHead.transform.position + new Vector3(0.5f, 0.5f, 0.0f), true, false);
                         SlgGame.Active.GetFootholdIndicator().transform.localScale = Vector3.one * 0.7f;
						hadActiveIcon = true;
                     }
                 }
             }

			if(!hadActiveIcon)
				SlgGame.Active.HideFootholdIndicator();
        }
	}
	
}
