using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// NvN faction war
public class SocialNvnTests : SocialTest
{
	readonly int savedAtlas = SlgManager.NVN_MAP_ATLARS;
	readonly int savedWar = SlgManager.NVN_MAP_WARINDEX;
	readonly bool savedNvnMap = SlgManager.IS_NVN_MAP;
	readonly int savedMap = SlgManager.NVN_MAP_ID;
	readonly int savedForce = SlgManager.PLAYER_FORCE_ID;
	readonly int savedTutorial = LobbyNetworkManager.playerMisc.nvnTutorProgress;
	readonly ServerNvnInfo savedWars = NetworkNVN.serverNvnInfo;
	readonly int savedEquipSize = LobbyNetworkManager.playerMisc.equipSize;
	readonly List<int> savedDone = new List<int>(PlayerAchievement.Inst.done);

	public SocialNvnTests()
	{
		NetworkNVN.serverNvnInfo = new ServerNvnInfo();
		LogIn();
		SetPlayer("me", "Me");
		// The UI scene's remind manager: the world info reply tells it the login is done.
		AddRemindManager();
	}

	public override void Dispose()
	{
		SlgManager.NVN_MAP_ATLARS = savedAtlas;
		SlgManager.NVN_MAP_WARINDEX = savedWar;
		SlgManager.IS_NVN_MAP = savedNvnMap;
		SlgManager.NVN_MAP_ID = savedMap;
		SlgManager.PLAYER_FORCE_ID = savedForce;
		LobbyNetworkManager.playerMisc.nvnTutorProgress = savedTutorial;
		NetworkNVN.serverNvnInfo = savedWars;
		LobbyNetworkManager.playerMisc.equipSize = savedEquipSize;
		CombatTest.LeaveMap();
		PlayerAchievement.Inst.done.Clear();
		PlayerAchievement.Inst.done.AddRange(savedDone);
		StartupStage.Forget();
		base.Dispose();
	}

	static SFSObject Atlas(int atlasId, int mapId, int warId)
	{
		SFSObject o = Obj("atlasId", atlasId, "mapId", mapId, "warid", warId, "status", 1, "fightT", 1000,
			"playerCount", new[] { 5, 6, 7 }, "forceNodeCount", new[] { 3, 1, 4 }, "fightList", new int[0]);
		o.PutFloatArray("forceActivity", new float[] { 1f, 2f, 3f });
		return o;
	}

	static SFSObject Node(int nodeId, int forceId)
	{
		return Obj("nodeId", nodeId, "forceId", forceId, "forceOcpValue", new[] { 0, 10, 0 }, "forceFightValue", new[] { 0, 0, 0 });
	}

	[Theory]
	[InlineData((int)NVNTutorial.NvNTutorialStep.END, new[] { 3 })]
	[InlineData((int)NVNTutorial.NvNTutorialStep.SELECT_FORCE, new[] { 3, 1 })]
	public void WorldInfoListsTheWarsAndTheTutorialMapOnlyWhileTheTutorialRuns(int tutorialProgress, int[] atlases)
	{
		LobbyNetworkManager.playerMisc.nvnTutorProgress = tutorialProgress;
		NetworkNVN.SendNvnGainWorldInfo();
		Assert.NotNull(Sent("Cs_nvn_Gain_World_Info"));

		Reply("Sc_nvn_Gain_World_Info", Obj("worldInfo", Arr(Atlas(1, 77, 9), Atlas(3, 1203, 2))));

		Assert.Equal(atlases, new List<int>(NetworkNVN.serverNvnInfo.GetMapAtlasInfoList().Keys));
		Assert.Equal(1203, NetworkNVN.serverNvnInfo.GetMapAtlasMapId(3));
		Assert.Equal(2, NetworkNVN.serverNvnInfo.GetMapAtlasWarIndex(3));
		Assert.Equal(0.375f, NetworkNVN.serverNvnInfo.GetForceRangeRatio(3, 0));
		if (atlases.Length > 1)
		{
			Assert.Equal(NVNTutorial.NVNTutorialSceneMapId, NetworkNVN.serverNvnInfo.GetMapAtlasMapId(1));
		}
	}

	/// <summary>
	/// The world map as its prefab is wired, with its atlases: the PvE atlas 11 and the world war atlas 9301 with the
	/// war item (its war, explore and lock buttons, which open the atlas; its names and timers), and the parts its
	/// opening sets up: the PvE item (its buttons, names, unlock labels and tutorial mark), the info and mission
	/// panels, the raid cost, the mission reminder, the tutorial entries, the quit and close buttons, the recruit tip
	/// and the UI camera. It stands disabled: its Update drives the PvE panels that only the prefab holds. Beside it
	/// the force picker that the UI manager holds as window 23, as its prefab is wired: four force boxes in a grid,
	/// which choose their force, and the map, force and reward panels, the reward grid with its one item cell (icon,
	/// backgrounds, rank frame).
	/// </summary>
	static MapAtlas BuildWorldMap(out UINvNForceManager picker)
	{
		GameObject pickerUi = new GameObject("UINvNForceManager");
		pickerUi.SetActive(false);
		picker = pickerUi.AddComponent<UINvNForceManager>();
		GameObject boxes = Child(pickerUi, "Forces");
		boxes.AddComponent<UIGrid>();
		for (int i = 0; i < 4; i++)
		{
			GameObject box = Child(boxes, "Force" + i);
			box.AddComponent<UICheckbox>();
			UIButtonMessage choose = box.AddComponent<UIButtonMessage>();
			choose.target = pickerUi;
			choose.functionName = "OnChooseForce";
			foreach (string sprite in new[] { "Icon", "Disable", "Checkmark" })
			{
				Child(box, sprite).AddComponent<UISprite>();
			}
			picker.checkBox.Add(box);
		}
		picker.ForceCheckBox1 = picker.checkBox[0];
		picker.endTime = Child(pickerUi, "EndTime").AddComponent<UILabel>();
		picker.defaultPanel = Child(pickerUi, "Default");
		picker.mapName = Child(picker.defaultPanel, "MapName").AddComponent<UILabel>();
		picker.mapInfo = Child(picker.defaultPanel, "MapInfo").AddComponent<UILabel>();
		picker.forceInfoPanel = Child(pickerUi, "ForceInfo");
		picker.LabelInfo = Child(picker.forceInfoPanel, "LabelInfo");
		picker.LabelInfo.AddComponent<TweenAlpha>();
		picker.forceName = Child(picker.forceInfoPanel, "Name").AddComponent<UILabel>();
		picker.forceExplanation = Child(picker.forceInfoPanel, "Explanation").AddComponent<UILabel>();
		picker.forceIcon = Child(picker.forceInfoPanel, "Icon").AddComponent<UISprite>();
		picker.forceValue = Child(picker.forceInfoPanel, "Value").AddComponent<UILabel>();
		picker.forceActivityRate = Child(picker.forceInfoPanel, "ActivityRate").AddComponent<UILabel>();
		picker.nvnForceProgress = Child(picker.forceInfoPanel, "Progress").AddComponent<UISlider>();
		picker.forceContributeItemGrid = Child(Child(picker.forceInfoPanel, "Rewards"), "Grid").AddComponent<UIGrid>();
		GameObject cell = Child(picker.forceContributeItemGrid.gameObject, "Item");
		cell.AddComponent<UIButtonMessage>();
		Child(cell, "Item_Icon").AddComponent<UISprite>();
		Child(cell, "BG_0");
		Child(cell, "BG_1");
		Child(Child(cell, "BG_Scale"), "Equip_Frame").AddComponent<UISprite>();
		picker.UITeach1 = Child(pickerUi, "Teach1");
		picker.UITeach2 = Child(pickerUi, "Teach2");
		picker.UITeach3 = Child(pickerUi, "Teach3");
		picker.BattleBtn = Child(pickerUi, "Battle");
		HoldWindow(UIInfo.NVNForceManager, pickerUi);

		GameObject ui = new GameObject("UIWorldMapManager");
		ui.SetActive(false);
		UIWorldMapManager world = ui.AddComponent<UIWorldMapManager>();
		world.nvnInfo = Child(ui, "NvnInfo");
		world.pve1stInfo = Child(ui, "Pve1stInfo");
		world.QuitButton = Child(ui, "Quit");
		world.QuitButton.AddComponent<BoxCollider>();
		world.BattlePrepare = Child(ui, "BattlePrepare");
		world.PveCloseButton = Child(ui, "PveClose");
		world.PveCloseButton.AddComponent<BoxCollider>();
		world.pve2stInfo = Child(ui, "Pve2stInfo");
		world.pve2stInfo.AddComponent<WalnutUiStructure>();
		world.pve2stInfo.AddComponent<UiStateMemory>();
		GameObject material = Child(world.pve2stInfo, "material");
		material.AddComponent<WalnutUiStructure>();
		Child(material, "panel");
		world.raidResNum = Child(ui, "RaidResNum").AddComponent<UILabel>();
		world.reminder = Child(ui, "Reminder").AddComponent<UIPlayerMissionReminder>();
		world.tutorialEnter = Child(ui, "TutorialEnter");
		world.tutorialEnter2 = Child(ui, "TutorialEnter2");
		world.armyRecuitTips = Child(ui, "ArmyRecruitTips");
		world.m_uiCamera = Child(ui, "Camera").AddComponent<Camera>();
		world.m_Pve_Item = new GameObject("PveItem");
		world.m_Pve_Item.AddComponent<WalnutUiStructure>();
		Child(world.m_Pve_Item, "Enable_Obj").AddComponent<UIButtonMessage>();
		Child(world.m_Pve_Item, "Disable_Obj").AddComponent<UIButtonMessage>();
		Child(Child(world.m_Pve_Item, "Status_Enable"), "Tutorial_Map");
		Child(world.m_Pve_Item, "Unlock_Obj");
		Child(world.m_Pve_Item, "Unlock_Obj_Left");
		foreach (string label in new[] { "Unlock_Lable", "Unlock_Lable_Left", "EnablePveName", "UnlockPveName" })
		{
			Child(world.m_Pve_Item, label).AddComponent<UILabel>();
		}
		world.m_Nvn_Item = new GameObject("NvnItem");
		world.m_Nvn_Item.AddComponent<WalnutUiStructure>();
		foreach (string button in new[] { "War_Obj", "Explore_Obj", "Lock_Obj" })
		{
			UIButtonMessage open = Child(world.m_Nvn_Item, button).AddComponent<UIButtonMessage>();
			open.target = ui;
			open.functionName = "OnSelectMapAtlas";
		}
		Child(world.m_Nvn_Item, "DisableObj");
		Child(Child(world.m_Nvn_Item, "Status_Enable"), "Arrow");
		foreach (string label in new[] { "Nvn_Name", "EnableName", "DisableName", "WaitTime", "War_Time", "Explore_Time" })
		{
			Child(world.m_Nvn_Item, label).AddComponent<UILabel>().gameObject.AddComponent<TweenColor>();
		}
		foreach (int id in new[] { 11, 9301 })
		{
			MapAtlas atlas = Child(ui, "Atlas" + id).AddComponent<MapAtlas>();
			atlas.id = id;
			world.m_mapAtlasList.Add(atlas);
		}
		ui.SetActive(true);
		world.enabled = false;
		return world.m_mapAtlasList[1];
	}

	/// <summary>The world map with NvN unlocked (achievement 9601), whose atlas 9301 holds a war that began a minute ago.</summary>
	static MapAtlas BuildWarAtlas(out UINvNForceManager picker)
	{
		MapAtlas atlas = BuildWorldMap(out picker);
		Reply("Sc_Achievement", Obj("doing", new int[0], "done", new[] { 9601 }, "dyndata", ""));
		SFSObject war = Atlas(9301, 9301, 1);
		war.PutInt("fightT", (int)Global.GetCurServerTime() - 60);
		Reply("Sc_nvn_Gain_World_Info", Obj("worldInfo", Arr(war)));
		return atlas;
	}

	// The world war atlas 9301 shows its war once the player holds the achievement that unlocks NvN; its war button
	// opens the force picker (window 23), where a force is chosen and joined, and the picker's close button closes it.
	[Fact]
	public void ChoosingAFactionInThePickerAndContributingUseTheServersKeys()
	{
		// A player past the NvN tutorial with room in the equipment bag; the global dialogs and the waiting overlay
		// that the join shows.
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		LobbyNetworkManager.playerMisc.equipSize = 10;
		StartupStage.GlobalUi();
		BuildWaitingOverlay();
		UINvNForceManager picker;
		MapAtlas atlas = BuildWarAtlas(out picker);
		Assert.Equal(MapAtlas.ATLAS_STATE.WAR, atlas.state);

		atlas.wus.GetObj<UIButtonMessage>("War_Obj").OnClick();
		Assert.True(picker.gameObject.activeSelf);
		picker.checkBox[1].GetComponent<UIButtonMessage>().OnClick();
		Assert.Equal("Sun Order", picker.forceName.text);
		// The force's contribution rewards (ForceShop 9601's shown goods): the chest key, with its icon (Icon 2127).
		GameObject reward = picker.forceContributeItemGrid.transform.GetChild(0).gameObject;
		Assert.True(reward.activeSelf);
		Assert.Equal("1|9701|1|0", reward.GetComponent<UIButtonMessage>().strParam);
		Assert.Equal("Icon_ChestKey", reward.transform.FindChild("Item_Icon").GetComponent<UISprite>().spriteName);
		picker.OnSelForce();
		ISFSObject select = Sent("Cs_nvn_Select_Force");
		Assert.Equal(9301, select.GetInt("atlarsId"));
		Assert.Equal(2, select.GetInt("froceId"));
		Assert.Equal(1, select.GetInt("warIndex"));
		picker.OnBtnClose();
		Assert.False(picker.gameObject.activeSelf);

		NetworkNVN.SendNvnContributeAward(3, 1, 55, 4);
		ISFSObject contribute = Sent("Cs_nvn_Contribute_Award");
		Assert.Equal(55, contribute.GetInt("GainLv"));
		Assert.Equal(4, contribute.GetInt("itemCount"));
		Assert.False(contribute.GetBool("isFinish"));

		NetworkNVN.SendNvnGainFinish(3, 1);
		ISFSObject finish = Sent("Cs_nvn_Contribute_Award");
		Assert.True(finish.GetBool("isFinish"));
		Assert.Equal(0, finish.GetInt("GainLv"));
		Assert.Equal(1, finish.GetInt("itemCount"));
	}

	// Map 9301 offers the two player forces the result screen draws (NPCForce 9311, 9312; 9313 and 9314 are NPC
	// forces). On the own territory with a portal, the server's result of the war (Sc_Nvn_Check_Contribute_Awards_Ok) for
	// force 2 opens the result screen (window 24) on the Empire background and sends the finish.
	[Fact]
	public void ThePickerOffersTwoForcesAndAForce2ResultShows()
	{
		CombatTest.EnterTerritory(new[] { CombatTest.Foothold(5, 7107) });
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		LobbyNetworkManager.playerMisc.equipSize = 10;
		UINvNForceManager picker;
		MapAtlas atlas = BuildWarAtlas(out picker);
		atlas.wus.GetObj<UIButtonMessage>("War_Obj").OnClick();

		List<string> offered = new List<string>();
		foreach (GameObject box in picker.checkBox)
		{
			if (box.activeSelf)
			{
				offered.Add(box.GetComponent<UIButtonMessage>().strParam);
			}
		}
		Assert.Equal(new[] { "1", "2" }, offered);

		// The result screen as its prefab is wired, with the parts a result without a record of the player sets: the
		// end info and shop panels, the force title, letter, background and icon, the award button, the top rows.
		GameObject ui = new GameObject("UINVNMessageManager");
		UINVNMessageManager result = ui.AddComponent<UINVNMessageManager>();
		ui.SetActive(false);
		result.endInfo = Child(ui, "EndInfo");
		result.forceShopObj = Child(ui, "ForceShop");
		result.nvnReward = Child(ui, "Reward");
		result.nvnReward.AddComponent<Animation>();
		result.forceTitle = Child(result.endInfo, "Title").AddComponent<UILabel>();
		result.forceTitle.text = "{0}";
		result.forceLetter = Child(result.endInfo, "Letter").AddComponent<UILabel>();
		result.forceBg = Child(result.endInfo, "ForceBg").AddComponent<UISprite>();
		result.forceIcon = Child(result.endInfo, "ForceIcon").AddComponent<UISprite>();
		result.awardButton = Child(result.endInfo, "Award");
		result.topName = new UILabel[4];
		for (int i = 0; i < 4; i++)
		{
			result.topName[i] = Child(Child(result.endInfo, "Top" + i), "Name").AddComponent<UILabel>();
		}
		HoldWindow(UIInfo.REGION_NVN_END_NORMAL, ui);

		Reply("Sc_Nvn_Check_Contribute_Awards_Ok", Obj("atlarsId", 9301, "warIndex", 1, "mapTempId", 9301, "nodeScale", 50,
			"forceId", 2, "myforceNodeNum", 3, "totalCredits", 40, "totalNodeNum", 8));

		Assert.True(ui.activeSelf);
		Assert.Equal("Sun Order", result.forceTitle.text);
		Assert.Equal("NvN_Empire", result.forceBg.spriteName);
		Assert.True(Sent("Cs_nvn_Contribute_Award").GetBool("isFinish"));
	}

	// On the own territory with a portal (BuildingBase row 7107, kind 1031) and NvN unlocked, the battle guide's NvN
	// button opens the world map (window 9) on the portal's foothold, where it asks for the world info and shows the
	// world war atlas 9301 waiting for it.
	[Fact]
	public void TheBattleGuidesNvnButtonOpensTheWorldMapOnThePortal()
	{
		CombatTest.EnterTerritory(new[] { CombatTest.Foothold(5, 7107) }, CombatTest.Army(1, 0, 0, 50, 0, CombatTest.Hero(0)));
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		LobbyNetworkManager.playerMisc.equipSize = 10;
		MapAtlas war = BuildWorldMap(out _);
		Reply("Sc_Achievement", Obj("doing", new int[0], "done", new[] { 9601 }, "dyndata", ""));
		GameObject worldMap = UIWorldMapManager.Active.gameObject;
		worldMap.SetActive(false);
		HoldWindow(UIInfo.UIFeature_World_Map_UI, worldMap);
		GameObject guide = new GameObject("UiBattleGuide");
		guide.AddComponent<UiBattleGuide>();
		UIButtonMessage nvn = Child(guide, "NvN").AddComponent<UIButtonMessage>();
		nvn.target = guide;
		nvn.functionName = "OnOpenNvN";

		nvn.OnClick();

		Assert.True(worldMap.activeSelf);
		Assert.NotNull(Sent("Cs_nvn_Gain_World_Info"));
		Assert.Equal(MapAtlas.ATLAS_STATE.WAITE_SERVER, war.state);
	}

	[Theory]
	[InlineData(3, true)]
	[InlineData(8, false)]
	public void GoingToBattleTakesTheNodesOfAKnownWarOnly(int atlasId, bool known)
	{
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		Reply("Sc_nvn_Gain_World_Info", Obj("worldInfo", Arr(Atlas(3, 1203, 2))));
		SlgManager.NVN_MAP_ATLARS = 0;
		SlgManager.NVN_MAP_WARINDEX = 0;

		NetworkNVN.SendNvnGotoBattleScene(atlasId, 2, 2);
		Assert.Equal(2, Sent("Cs_nvn_Goto_Battle").GetInt("froceId"));
		// State 0: the war is neither fighting (1) nor exploring (2), so no scene is entered.
		Reply("Sc_nvn_Goto_Battle_Ok", Obj("IsOK", true, "atlarsId", atlasId, "froceId", 2, "warIndex", 2, "state", 0, "mapId", 1203,
			"nodeInfo", Arr(Node(5, 1), Node(6, 2))));

		Assert.Equal(known ? atlasId : 0, SlgManager.NVN_MAP_ATLARS);
		Assert.Equal(known ? 2 : 0, SlgManager.NVN_MAP_WARINDEX);
		Dictionary<int, NwServerNvnNodeInfo> nodes = NetworkNVN.serverNvnInfo.GetNodeInfoDic(3, 2);
		Assert.Equal(known ? new[] { 5, 6 } : new int[0], new List<int>(nodes.Keys));
		if (known)
		{
			Assert.Equal(2, nodes[6].owner_forceid);
		}
	}

	// The war of atlas 9301 on its map 9301 (MapTemplet 9301: forces 9311 to 9314), entered in force 1, where StartupMap's
	// node 3 is held by the NPC force 3. When force 4 takes it, a change that shows no marker, the node goes to force 4
	// a frame later and the screen's copy of the war moves one node from force 3 to force 4.
	[Fact]
	public void ANodeTakenBetweenTwoOtherForcesGoesToTheTakerAndItsNodeCountMoves()
	{
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		// The sound manager, whose sounds the switch to the map stops.
		StartupStage.Sound();
		SFSObject war = Atlas(9301, 9301, 1);
		war.PutIntArray("forceNodeCount", new[] { 1, 1, 0, 1, 0 });
		Reply("Sc_nvn_Gain_World_Info", Obj("worldInfo", Arr(war)));
		Reply("Sc_nvn_Goto_Battle_Ok", Obj("IsOK", true, "atlarsId", 9301, "froceId", 1, "warIndex", 1, "state", 1, "mapId", 9301,
			"nodeInfo", Arr(Node(3, 3))));
		// The switch to the map's scene stops at the loading screen, which only the start scene supplies.
		Assert.Contains("GlobalFunction.LoadScene", Assert.Single(EngineLoop.Exceptions).StackTrace);
		EngineLoop.Exceptions.Clear();
		// The scene's node 3, and the NvN screen as its prefab is wired: its resource counters and an entry for each
		// force id with the labels of its default look. It stands disabled: its Update drives the rest of the prefab.
		GameObject map = new GameObject("FootholdList");
		map.SetActive(false);
		ClientFoothold node = Child(map, "foothold_3").AddComponent<ClientFoothold>();
		node.data.m_id = 3;
		map.AddComponent<StrategySceneMap>().m_list.Add(node);
		map.SetActive(true);
		GameObject ui = new GameObject("UiNVNManager");
		ui.SetActive(false);
		UiNVNManager screen = ui.AddComponent<UiNVNManager>();
		screen.ContrubitionRes = Child(ui, "ContributionRes").AddComponent<UILabel>();
		screen.ActivityRes = Child(ui, "ActivityRes").AddComponent<UILabel>();
		GameObject forces = Child(ui, "Forces");
		forces.AddComponent<UIGrid>();
		for (int i = 0; i < 5; i++)
		{
			GameObject force = Child(forces, "Force" + i);
			GameObject look = Child(force, "default");
			Child(look, "Label_Num").AddComponent<UILabel>();
			Child(look, "Label_ChangeNum").AddComponent<UILabel>();
			screen.forceList.Add(force);
		}
		ui.SetActive(true);
		screen.enabled = false;
		CombatTest.StartMapScene();
		NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(9301).Clone(screen.oldNVNData);
		Assert.Equal(Global.FthOwnerType.Forces_3, SlgManager.FindFhDataById(3).m_currentOwnerType);

		screen.ShowNodeFightState(3, 3, 4);
		EngineLoop.RunFrames(2);

		Assert.Equal(Global.FthOwnerType.Forces_4, SlgManager.FindFhDataById(3).m_currentOwnerType);
		Assert.Equal(new[] { 1, 1, 0, 0, 1 }, screen.oldNVNData.forceNodecount);
	}

	// The judgement of a war, told over the chat channel (Remind row of type 1): "atlas,war,map,result,force
	// values". Only a war the player fights in makes a line, and a won one asks for the world info again.
	[Fact]
	public void AJudgementOfAWarThePlayerIsNotInMakesNoLine()
	{
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		int asked = SentCount("Cs_nvn_Gain_World_Info");

		Reply("Sc_Chat_Msg", Obj("type", (int)NetworkChatMsg.ChatMsgType.NVN_JUDGEMENT_REMIND, "msg", "8,2,1203,1,5,9,2"));

		Assert.Equal(asked, SentCount("Cs_nvn_Gain_World_Info"));
	}
}
