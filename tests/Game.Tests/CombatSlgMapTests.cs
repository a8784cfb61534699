using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// SLG map simulation
public class CombatSlgMapTests : CombatTest
{
	// BuildingBase row 7103: the city (kind 1011). BuildingBase/BattleAttribute row 7101: a plain node.
	// BuildingBase/BattleAttribute row 7102: a building whose own function (NodeFunction 7102) heals up to 5
	// wounded of each unit of the owner's armies on the node every 10 s.
	const int City = 7103;
	const int Node = 7101;
	const int Infirmary = 7102;
	// BuildingBase row 7104: a camp, whose enter function (NodeFunction 7103) asks the server for a system army battle.
	const int Camp = 7104;
	const int Melee = 7201;
	const int HeroUnit = 7204;

	/// <summary>
	/// The territory scene's objects that the map's moves and explores report to: the camera control, the mission
	/// manager (no missions), a client foothold of each id and the territory screen with the UI manager.
	/// </summary>
	static void BuildTerritoryScene(params byte[] footholdIds)
	{
		new GameObject("UIManager").AddComponent<UIManager>();
		BuildMapScreen<UiSlgManager>();
		BuildMapSceneObjects(footholdIds);
	}

	static void BuildMapSceneObjects(byte[] footholdIds)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<SlgCameraControl>();
		new GameObject("SlgMissionManager").AddComponent<SlgMissionManager>();
		GameObject map = new GameObject("FootholdList");
		map.SetActive(false);
		StrategySceneMap sceneMap = map.AddComponent<StrategySceneMap>();
		foreach (byte id in footholdIds)
		{
			ClientFoothold cfh = Child(map, "foothold_" + id).AddComponent<ClientFoothold>();
			cfh.data.m_id = id;
			sceneMap.m_list.Add(cfh);
		}
		map.SetActive(true);
	}

	/// <summary>The territory with a plain node 3, where my army 1 stands, saved there.</summary>
	static void EnterWithMyArmyOnNode3()
	{
		Login();
		BuildTerritoryScene(3);
		EnterTerritory(new[] { Foothold(3, Node) }, Army(1, 3, Melee, 20, 0, Hero(HeroUnit, 100)));
		EngineLoop.RunFrames(2, 1f);
	}

	static NwSlgArmy Mine(int armyId)
	{
		return SlgManager.FindArmyDataById(Global.FthOwnerType.Forces_1, armyId);
	}

	[Fact]
	public void TheTerritorySceneLoadsTheRepliedCityAndArmiesAndItsArmiesMoveAndExplore()
	{
		Login();
		BuildTerritoryScene(1, 2, 3, 4);
		EnterTerritory(new[] { Foothold(1, City, Global.FthOwnerType.Forces_1, 2), Foothold(2, Node, Global.FthOwnerType.Forces_1, 1, 3, 4),
			Foothold(3, Node, Global.FthOwnerType.Forces_1, 2), Foothold(4, Node, Global.FthOwnerType.Forces_1, 2) },
			Army(1, 0, Melee, 20, 0, Hero(HeroUnit, 100)), Army(2, 3, Melee, 20, 0, Hero(HeroUnit, 100)));

		Assert.Equal(new byte[] { 1, 2, 3, 4 }, SlgManager.GetFhData().ConvertAll(fh => fh.m_id));
		Assert.All(SlgManager.GetFhData(), fh => Assert.NotNull(fh.GetOwner()));
		List<NwSlgArmy> armies = SlgManager.FindMySelfArmy();
		Assert.Equal(new byte[] { 1, 2 }, armies.ConvertAll(a => a.m_armyId));
		Assert.All(armies, a => Assert.NotNull(a.m_clientPlayer));
		Assert.Equal(1, LobbyNetworkManager.TerrCoreBuildId);
		// Army 2 stands on the node the map saved for it; army 1 has none and waits off the map.
		EngineLoop.RunFrames(2, 1f);
		Assert.Equal(3, Mine(2).m_curFhId);
		Assert.Equal(new Vector3(30f, 0f, 0f), Mine(2).m_clientPlayer.transform.position);
		Assert.Equal(0, Mine(1).m_curFhId);

		// An army put on the map moves on to a neighbouring foothold and reports the node it reached.
		NwSlgArmy army = Mine(1);
		SlgGame.Active.ProcessSelectArmy(1);
		SlgGame.Active.DispathArmyByFhId(army, 2);
		EngineLoop.RunFrames(5, 1f);
		SlgGame.Active.DispatchArmy(4, true);
		Assert.Equal(NwSlgArmy.State.MOVE, army.ArmyState);
		EngineLoop.RunFrames(5, 1f);
		Assert.Equal(new Vector3(40f, 0f, 0f), army.m_clientPlayer.transform.position);
		ISFSObject node = Sent("Cs_Army_Update_NodeId")[^1];
		Assert.Equal(new byte[] { 1, 4 }, new[] { node.GetByte("armyId"), node.GetByte("nodeId") });
		Assert.Equal(4, LobbyNetworkManager.playerArmy.GetArmy(1).m_NodeId);

		// The explore icon of its foothold sends the army exploring; the explore is asked of the server.
		Assert.True(SlgManager.FindFhDataById(4).GetOwner().ActiveExploreButtonClick());
		Assert.Equal(NwSlgArmy.State.EXPLORE, army.ArmyState);
		EngineLoop.RunFrames(3, 1f);
		Assert.Single(Sent("Cs_Explore_fh"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Footholds 1 (mine), 2 and 3 (Forces_2) in a line, my army 1 on foothold 1: my side may not enter foothold 3, which
	// no foothold of mine borders, so the plain path finds no way there, while the path that ignores the owner limits
	// goes through 2 to 3.
	[Fact]
	public void APathIgnoringOwnerLimitsReachesAFootholdMySideMayNotEnter()
	{
		Login();
		BuildTerritoryScene(1, 2, 3);
		EnterTerritory(new[] { Foothold(1, Node, Global.FthOwnerType.Forces_1, 2), Foothold(2, Node, Global.FthOwnerType.Forces_2, 1, 3),
			Foothold(3, Node, Global.FthOwnerType.Forces_2, 2) }, Army(1, 1, Melee, 20, 0, Hero(HeroUnit, 100)));
		EngineLoop.RunFrames(2, 1f);
		List<int> path = new List<int>();
		int cost = 0;

		SlgManager.FindFootHoldPath(Mine(1), 3, ref path, ref cost);
		Assert.Empty(path);

		SlgManager.FindFootHoldPathIgnoreOwnerLimit(Mine(1), 3, ref path, ref cost);
		Assert.Equal(new[] { 2, 3 }, path);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// An explore on the own territory: the node's location (7108) names its explore, whose event is a drop (7109); the
	// server's drop plays as its effects, no tip shows outside PvE, so the drops run on to the end, the explore ends
	// and the army moves again.
	[Fact]
	public void ATerritoryExploreEndsAfterItsDropsAndFreesTheArmy()
	{
		Login();
		BuildTerritoryScene(1, 2, 3);
		EnterTerritory(new[] { Foothold(1, City, Global.FthOwnerType.Forces_1, 2), Foothold(2, Node, Global.FthOwnerType.Forces_1, 1, 3),
			Foothold(3, Node, Global.FthOwnerType.Forces_1, 2) }, Army(1, 2, Melee, 20, 0, Hero(HeroUnit, 100)));
		// The global dialogs and the waiting overlay that the drop request shows; their per-frame checks stay off.
		StartupStage.GlobalUi().enabled = false;
		BuildWaitingOverlay();
		EngineLoop.RunFrames(2, 1f);
		Assert.True(SlgManager.FindFhDataById(2).GetOwner().ActiveExploreButtonClick());
		EngineLoop.RunFrames(3, 1f);
		Assert.Single(Sent("Cs_Explore_fh"));

		SFSObject explored = new SFSObject();
		explored.PutBool("IsOk", true);
		Reply("Sc_Pve_Explore_fh", explored);
		Assert.Equal(7109, SentOnce("Cs_Gain_Drop").GetInt("funid"));
		SFSObject drop = new SFSObject();
		drop.PutBool("IsOk", true);
		drop.PutInt("tableId", 7109);
		drop.PutInt("fId", 2);
		drop.PutIntArray("resId", new[] { 1, 3 });
		drop.PutIntArray("resNum", new[] { 100, 50 });
		drop.PutIntArray("itemId", new int[0]);
		drop.PutIntArray("itemNum", new int[0]);
		Reply("Sc_Gain_Drop_Finshed", drop);
		EngineLoop.RunFrames(5, 1f);

		Assert.True(BuildFunctionClass.ExploreFinished);
		Assert.False(SlgManager.FindFhDataById(2).GetOwner().isExploring);
		SlgGame.Active.ProcessSelectArmy(1);
		SlgGame.Active.DispatchArmy(3, true);
		Assert.Equal(NwSlgArmy.State.MOVE, Mine(1).ArmyState);
		// The explore count's fill waits for its appear clip, which is art the placeholder item does not hold.
		Assert.All(EngineLoop.Exceptions, e => Assert.Contains("ClientFoothold.UpdateExploreBar", e.StackTrace));
	}

	/// <summary>A tap of the pointer on the screen point of that world point, seen by the scene camera.</summary>
	internal static void Tap(Vector3 world)
	{
		Input.QueueClick(SlgCameraControl.Active.camera.WorldToScreenPoint(world));
		EngineLoop.RunFrames(2);
	}

	/// <summary>The territory with linked footholds 1 (a plain node, or that building) and 2 (a plain node) and my army 1
	/// on foothold 1, whose hero wears that actor prefab, for a player at that tutorial step, seen from above by the
	/// scene camera, where the footholds have box colliders on their layer, as their art has.</summary>
	internal static void EnterTwoTappableNodes(Tutorial.TutorialStep step = Tutorial.TutorialStep.TutorialFinished, int building1 = Node, int heroPrefab = 0)
	{
		ISFSObject hero = Hero(HeroUnit, 100);
		hero.PutInt("prefabId", heroPrefab);
		GotoTerritory(new[] { Foothold(1, building1, Global.FthOwnerType.Forces_1, 2), Foothold(2, Node, Global.FthOwnerType.Forces_1, 1) },
			Army(1, 1, Melee, 20, 0, hero));
		LobbyNetworkManager.playerMisc.TutorialProgress = step;
		StartMapScene();
		EngineLoop.RunFrames(2, 1f);
		SlgCameraControl.Active.transform.position = new Vector3(15f, 50f, 0f);
		SlgCameraControl.Active.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		foreach (ClientFoothold cfh in SlgGame.Active.FindFhList())
		{
			cfh.gameObject.layer = Global.LAYER_FOOT_HOLD;
			cfh.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 0.2f, 4f);
		}
	}

	// The scene camera looks down on the map, where the footholds and my army have box colliders on their layers, as
	// their art has. A tap on a foothold with no army selected opens its build bar; a tap on my army selects it, and a
	// tap on a linked foothold then sends it there.
	[Fact]
	public void TapsOnTheMapOpenAFootholdsBuildBarAndSendMyArmy()
	{
		Login();
		BuildTerritoryScene(1, 2);
		EnterTwoTappableNodes();
		// The move marker that a selected army puts over the other footholds, from the screen's prefab.
		UiSlgManager.Active.moveTrigger = Asset("MoveTrigger");
		Child(UiSlgManager.Active.moveTrigger, "MoveTrigger").AddComponent<Animation>();
		GameObject army = Mine(1).m_clientPlayer.gameObject;
		army.layer = Global.LAYER_PLAYER;
		army.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
		ClientFoothold node2 = SlgGame.Active.FindFhWithID(2);

		Tap(node2.transform.position);
		Assert.Same(node2, UiSlgManager.Active.CFH);

		Tap(army.transform.position);
		Assert.Same(Mine(1), SlgManager.m_selectArmy);
		Tap(node2.transform.position);
		EngineLoop.RunFrames(5, 1f);
		ISFSObject node = SentOnce("Cs_Army_Update_NodeId");
		Assert.Equal(new byte[] { 1, 2 }, new[] { node.GetByte("armyId"), node.GetByte("nodeId") });
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>A mission of the scene, as its inspector wires one: on that event, that action.</summary>
	static SlgMission Mission(SlgMission.EventType on, SlgMission.HandleType action)
	{
		SlgMission mission = new GameObject("Mission_" + on).AddComponent<SlgMission>();
		mission.AddEvent();
		mission.m_eventList[0].m_type = on;
		mission.AddHandle();
		mission.m_handleList[0].m_type = action;
		SlgMissionManager.Active.m_missionList.Add(mission);
		return mission;
	}

	// A scripted tutorial step of the map: when the scene starts a mission locks the map to node 1; a tap on node 1
	// moves the lock to node 2, and a tap on node 2 moves the tutorial on. While the lock holds node 1, a tap on node 2
	// opens nothing and the tutorial waits.
	[Fact]
	public void AMapMissionGoesOnWhenItsFootholdIsTappedAndTheTutorialLockLetsOnlyItsFootholdThrough()
	{
		Login();
		BuildTerritoryScene(1, 2);
		SlgMission start = Mission(SlgMission.EventType.TUTORIAL_SCENE_START, SlgMission.HandleType.TUTORIAL_SWITCH_OPERATION);
		start.m_eventList[0].m_tutorialStep = Tutorial.TutorialStep.FirstBattle;
		start.m_handleList[0].m_boolParam[0] = true;
		start.m_handleList[0].m_intParam[0] = 1;
		SlgMission toNode2 = Mission(SlgMission.EventType.TUTORIAL_NODE_SELECTED, SlgMission.HandleType.TUTORIAL_SWITCH_OPERATION);
		toNode2.m_eventList[0].m_intParam[0] = 1;
		toNode2.m_handleList[0].m_boolParam[0] = true;
		toNode2.m_handleList[0].m_intParam[0] = 2;
		SlgMission onNode2 = Mission(SlgMission.EventType.TUTORIAL_NODE_SELECTED, SlgMission.HandleType.TUTORIAL_UPDATE_PROGRESS);
		onNode2.m_eventList[0].m_intParam[0] = 2;
		onNode2.m_handleList[0].m_tutorialStep = Tutorial.TutorialStep.UpgradBarrack;
		EnterTwoTappableNodes(Tutorial.TutorialStep.FirstBattle);
		ClientFoothold node1 = SlgGame.Active.FindFhWithID(1);
		ClientFoothold node2 = SlgGame.Active.FindFhWithID(2);

		Tap(node2.transform.position);
		Assert.Null(UiSlgManager.Active.CFH);
		Assert.Equal(Tutorial.TutorialStep.FirstBattle, LobbyNetworkManager.playerMisc.TutorialProgress);

		Tap(node1.transform.position);
		Assert.Same(node1, UiSlgManager.Active.CFH);
		Tap(node2.transform.position);
		Assert.Same(node2, UiSlgManager.Active.CFH);
		Assert.Equal(Tutorial.TutorialStep.UpgradBarrack, LobbyNetworkManager.playerMisc.TutorialProgress);
		Assert.Equal((int)Tutorial.TutorialStep.UpgradBarrack, SentOnce("Cs_Tutorial").GetInt("tutorial"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The map's start ends an explore that a battle left: the battle was not won, so the explore ends as failed.
	[Fact]
	public void AnExploreLeftForABattleEndsWhenTheMapStartsAgain()
	{
		EnterWithMyArmyOnNode3();
		Assert.True(SlgManager.FindFhDataById(3).GetOwner().ActiveExploreButtonClick());
		EngineLoop.RunFrames(3, 1f);
		Assert.False(BuildFunctionClass.ExploreFinished);
		BuildBattleStartObjects();

		FightBossRush(1);
		SwitchScene(SlgManager.SpawnerGotoSlgMap);
		BuildMapSceneObjects(new byte[] { 3 });
		new GameObject("SlgGame").AddComponent<SlgGame>();
		EngineLoop.Tick();

		Assert.True(BuildFunctionClass.ExploreFinished);
		Assert.False(SlgManager.FindFhDataById(3).GetOwner().isExploring);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>The server's reply to my army 1's attack on the system army on that foothold: a skipped battle that my
	/// army wins.</summary>
	static void SkippedBattleWon(int fid)
	{
		SFSObject reply = new SFSObject();
		reply.PutBool("IsOk", true);
		reply.PutInt("fid", fid);
		reply.PutByte("armyId", 1);
		reply.PutSFSObject("enemyArmy", Army(9, fid, Melee, 10, 0, Hero(HeroUnit, 100), Global.FthOwnerType.Forces_2).ToSFSObject());
		reply.PutSFSObject("myselfArmy", Army(1, fid, Melee, 20, 0, Hero(HeroUnit, 100)).ToSFSObject());
		reply.PutBool("skip", true);
		reply.PutInt("myselfDead", 4);
		reply.PutInt("enemyDead", 10);
		reply.PutBool("win", true);
		Reply("Sc_Build_Create_Sys_Army_Ok", reply);
	}

	/// <summary>What a skipped battle's show reads of the territory screen's prefab: the brief-combat result and the
	/// combat overlay with both sides' name labels and VIP badges; and the attack show's node (effect 5100) as its art
	/// carries it on the shipped placeholder: the left and right slots with their backward clips, each with a hero's node
	/// (LORD) and its animation, and the effects the show turns on.</summary>
	static void BuildBriefBattleShow()
	{
		UiSlgManager.Active.briefCombatResultPrefab = Asset("BriefCombatResult");
		UiSlgManager.Active.briefCombatResultPrefab.AddComponent<BattleResult>();
		UiSlgManager.Active.m_raidCombatObject = Child(UiSlgManager.Active.gameObject, "RaidCombat");
		GameObject combat = Child(UiSlgManager.Active.m_raidCombatObject, "Combat");
		UiSlgManager.Active.LBFrameAnim = Child(UiSlgManager.Active.gameObject, "LBFrame");
		UiSlgManager.Active.LBFrameAnim.SetActive(false);
		foreach (string side in new[] { "A", "B" })
		{
			GameObject grid = Child(combat, "Grid_" + side);
			grid.AddComponent<UIGrid>();
			Child(grid, "2_Player" + side + "Label").AddComponent<UILabel>();
			GameObject vip = Child(grid, "1_VIP_" + side);
			Child(vip, "Crown");
			Child(vip, "Player" + side + "VIP").AddComponent<UILabel>();
		}
		GameObject show = (GameObject)Resources.Load("Effect/SlgEffect/AttackShow");
		foreach (string side in new[] { "Left", "Right" })
		{
			GameObject slot = Child(show, side);
			slot.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, side + "_Backward");
			Child(slot, "LORD").AddComponent<Animation>();
		}
		GameObject effect = Child(show, "Effect");
		foreach (string name in new[] { "Visual", "Crash", "Smoke" })
		{
			Child(effect, name).SetActive(false);
		}
	}

	/// <summary>Frames of the map with the territory screen's combat timers: the screen stands disabled (its frame
	/// update drives the widgets that only its prefab holds), so its combat part runs as that update runs it.</summary>
	static void RunMapFrames(int n, float deltaTime)
	{
		for (int i = 0; i < n; i++)
		{
			EngineLoop.Tick(deltaTime);
			UiSlgManager.Active.UpdateCombat();
		}
	}

	// A battle that the server skipped, on the map: the screen's combat timer plays the attack show on the battle node
	// (effect 5100) and then starts the brief battle; my army's brief-combat bar runs out and the client reports the
	// battle's end, its awards and my army's losses.
	[Fact]
	public void ASkippedBattleRunsTheBriefCombatBarAndReportsTheBattleEnd()
	{
		EnterWithMyArmyOnNode3();
		BuildBriefBattleShow();

		SkippedBattleWon(3);
		Assert.Equal(NwSlgArmy.State.ATTACK_SHOW, Mine(1).ArmyState);
		RunMapFrames(5, 0.1f);
		Assert.Equal("Left", Mine(1).m_clientPlayer.transform.parent.parent.name);
		RunMapFrames(20, 0.1f);
		Assert.Empty(Sent("Cs_Battle_End_Awards"));
		RunMapFrames(15, 0.1f);

		ISFSObject awards = SentOnce("Cs_Battle_End_Awards");
		Assert.True(awards.GetBool("skip"));
		Assert.Equal(3, awards.GetByte("fid"));
		ISFSObject armyInfo = SentOnce("Cs_Army_Myself_Battle_End_Info");
		Assert.Equal(1, armyInfo.GetByte("armyId"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>The armies' art for the result show: the combat hero's model (Art/Art_Captain) with its bind viewer and
	/// action guider, whose action manager holds the rob and knock actions, and the army name item.</summary>
	static void BuildResultShowArt()
	{
		GameObject model = HostArt("Art/Art_Captain");
		model.AddComponent<AnimationAndBindViewer>();
		GameObject manager = Manager<ActionManager>("ActionManager");
		foreach (string name in new[] { Global.ActionRobSlg, Global.ActionKnockSlg })
		{
			ActionData action = new ActionData();
			action.Name = name;
			action.animationSequence.Add(name);
			action.animationSequenceSpeed.Add(1f);
			manager.GetComponent<ActionManager>().ActionList.Add(action);
		}
		model.AddComponent<ActionManagerGuider>().m_actionManagerPrefab = manager;
		Child(HostArt("SlgRes/SlgResMode/UI_RES/UI_ArmyName"), "Label").AddComponent<UILabel>();
	}

	/// <summary>The end of that army's current action, as the clip's event raises it on the army's model.</summary>
	static void EndAction(ClientArmyData army)
	{
		army.GetComponentInChildren<AnimationAndBindViewer>().SendMessage("AnimationOver");
	}

	/// <summary>The battle result screen, whose pages are its prefab's art: the player has gone through them and taps the
	/// last one.</summary>
	static void TapThroughBattleResult()
	{
		GameObject screen = new GameObject("UiBattleResult");
		UiBattleResult result = screen.AddComponent<UiBattleResult>();
		result.Reminder = Child(screen, "Reminder");
		result.ResultState = UiBattleResult.State.Items;
		screen.SendMessage("TapToContinue");
	}

	// A skipped battle on the territory that my army, selected as it was sent, wins against a system army: the result's
	// end puts both armies into the result show, which locks the map. The beaten army's knock (EffectSequence 210) plays
	// its knock action, and once that ends, as the clip's event raises it on the model, the army is removed. My army's
	// rob clip ends and the army moves back; the show then ends, and a tap on another foothold sends my army there. The
	// armies wear the combat hero's model (ActorPrefab 8802) and name item as their art carries them. The attack show's
	// combat overlay locks the UI manager until the territory screen, which the UI manager holds as window 53, opens
	// again after the result.
	[Fact]
	public void TheMapTakesTapsAgainOnceTheResultShowOfABriefBattleThatMyArmyWonEnds()
	{
		Login();
		BuildTerritoryScene(1, 2);
		BuildResultShowArt();
		EnterTwoTappableNodes(Tutorial.TutorialStep.TutorialFinished, heroPrefab: 8802);
		TerritoryScreenStartParts(UiSlgManager.Active);
		BuildBriefBattleShow();
		UIManager.UIGroup territory = new UIManager.UIGroup();
		territory.id = UIInfo.UIBASE_SLG_BASE_NEW;
		territory.rootObjList.Add(UiSlgManager.Active.gameObject);
		UIManager.Active.m_groupList.Add(territory);
		GameObject army = Mine(1).m_clientPlayer.gameObject;
		army.layer = Global.LAYER_PLAYER;
		army.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
		Tap(army.transform.position);

		SkippedBattleWon(1);
		RunMapFrames(40, 0.1f);
		TapThroughBattleResult();
		Assert.Equal(NwSlgArmy.State.BATTLE_RESULT_SHOW, Mine(1).ArmyState);
		ClientArmyData beaten = Mine(1).m_Enemy.m_clientPlayer;
		EngineLoop.Tick(0.1f);
		EndAction(beaten);
		EngineLoop.Tick(0.1f);
		Assert.False(beaten);

		EndAction(Mine(1).m_clientPlayer);
		EngineLoop.RunFrames(10, 0.1f);
		Tap(SlgGame.Active.FindFhWithID(2).transform.position);
		Assert.Equal(NwSlgArmy.State.MOVE, Mine(1).ArmyState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The camp's enter button with my army standing on the camp and no army picked sends that army into a system army
	// battle; the server skips the battle and my army wins it. Once the brief battle's result is through and my army's
	// rob clip ends, as the clip's event raises it on the model, my army moves back: the win state that the battle's end
	// recorded for it is cleared and the army is back to refit.
	[Fact]
	public void ABriefBattleFromTheCampsEnterButtonWithNoArmyPickedEndsWithMyArmyBackToRefit()
	{
		Login();
		BuildTerritoryScene(1, 2);
		BuildResultShowArt();
		EnterTwoTappableNodes(Tutorial.TutorialStep.TutorialFinished, Camp, 8802);
		BuildBriefBattleShow();
		// The global dialogs that hold the waiting overlay the request shows; their per-frame checks stay off.
		StartupStage.GlobalUi().enabled = false;
		Tap(SlgGame.Active.FindFhWithID(1).transform.position);
		UiSlgManager.Active.OnButtonEntey();
		Assert.Null(SlgManager.m_selectArmy);
		Assert.Equal(1, SentOnce("Cs_Build_Create_Sys_Army").GetByte("armyId"));

		SkippedBattleWon(1);
		RunMapFrames(40, 0.1f);
		Assert.Equal(Global.HurtUnitState.Win, LobbyNetworkManager.hurtUnitStates[0]);
		TapThroughBattleResult();
		EndAction(Mine(1).m_clientPlayer);
		EngineLoop.RunFrames(10, 0.1f);

		Assert.Equal(Global.HurtUnitState.None, LobbyNetworkManager.hurtUnitStates[0]);
		Assert.Equal(NwSlgArmy.State.REFIT, Mine(1).ArmyState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TheMapSceneTicksTheBuildingsThatHealTheOwnersWounded()
	{
		Login();
		BuildTerritoryScene(3, 4);
		EnterTerritory(new[] { Foothold(3, Infirmary), Foothold(4, Infirmary, Global.FthOwnerType.Forces_2) },
			Army(1, 0, Melee, 20, 20, Hero(HeroUnit, 100)), Army(2, 0, Melee, 20, 20, Hero(HeroUnit, 100)));
		SlgGame.Active.DispathArmyByFhId(Mine(1), 3);
		SlgGame.Active.DispathArmyByFhId(Mine(2), 4);

		EngineLoop.RunFrames(15, 1f);
		// The server answers the heartbeat that the client sends after 10 quiet seconds.
		Reply("Sc_Check_Connectivity", new SFSObject());
		EngineLoop.RunFrames(10, 1f);

		Assert.Equal(30, Mine(1).m_unit_1.unitCount);
		Assert.Equal(10, Mine(1).m_unit_1.hurtCount);
		Assert.Equal(5, Mine(1).m_clientPlayer.RESUME_HURT_NUM);
		Assert.Equal(20, Mine(2).m_unit_1.hurtCount);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The cooldown runs on the clock, so the periods that passed during the pause are all made up at once.
	[Fact]
	public void NothingIsHealedWhileTheMapIsPausedAndTheMissedPeriodsCountOnResume()
	{
		Login();
		BuildTerritoryScene(3);
		EnterTerritory(new[] { Foothold(3, Infirmary) }, Army(1, 0, Melee, 20, 20, Hero(HeroUnit, 100)));
		NwSlgArmy mine = Mine(1);
		SlgGame.Active.DispathArmyByFhId(mine, 3);
		SlgManager.Pause();

		EngineLoop.RunFrames(15, 1f);
		Reply("Sc_Check_Connectivity", new SFSObject());
		EngineLoop.RunFrames(10, 1f);
		Assert.Equal(20, mine.m_unit_1.hurtCount);

		SlgManager.Resume();
		EngineLoop.Tick(1f);
		Assert.Equal(10, mine.m_unit_1.hurtCount);
		Assert.Equal(30, mine.m_unit_1.unitCount);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A refit on a foothold of another side (plain node 7101) takes an army the building's refit time it is given; a
	// thief, the carrier a raid spawns, takes four times it there.
	[Fact]
	public void AnArmyRefitsForTheBuildingsRefitTimeAndAThiefOnAForeignFootholdForFourTimesIt()
	{
		Login();
		BuildTerritoryScene(3, 4);
		EnterTerritory(new[] { Foothold(3, Node), Foothold(4, Node, Global.FthOwnerType.Forces_2) }, Army(1, 3, Melee, 20, 0, Hero(HeroUnit, 100)));
		ClientArmyData army = Mine(1).m_clientPlayer;

		Assert.Equal(5f, SlgManager.GetArmyRefitTime(army, SlgManager.FindFhDataById(4), 5f));
		army.IsThief = true;
		Assert.Equal(20f, SlgManager.GetArmyRefitTime(army, SlgManager.FindFhDataById(4), 5f));
		Assert.Empty(EngineLoop.Exceptions);
	}
}
