using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Building upgrade, command slots, unlocks
public class CombatBuildingUpgradeTests : CombatTest
{
	// BuildingBase row 7103: the city (kind 1011, level 1); 7102: the infirmary, which levels up to 7105 for
	// 100 gold once the city is level 1. A finished level-up's marker is the placeholder SlgRes/SlgResMode/UI_RES/upgrade.
	const int City = 7103;
	const int Infirmary = 7102;

	/// <summary>
	/// The building upgrade screen, the UI manager's window, as its prefab is wired: the locked and upgrade
	/// views, the model anchor, name, level, icon and introduction, the city and normal displays, the enabled
	/// and disabled requirements with their level, duration, price and button (which starts the screen's upgrade),
	/// the next level's grid with its numbers, skills and special part (new building, max level), the assistant
	/// skill button and the tutorial arrow. The UI manager loads it active, so its Awake publishes it, and keeps it hidden.
	/// </summary>
	static UiBuildingUpgrade BuildUpgradeScreen()
	{
		GameObject root = new GameObject("BuildingUpgrade");
		UiBuildingUpgrade screen = root.AddComponent<UiBuildingUpgrade>();
		screen.BuildingLockInfo = Child(root, "Lock");
		screen.Upgrade = Child(root, "Upgrade");
		screen.UpgradeBuildingPoint = Child(screen.Upgrade, "Model");
		screen.UpgradeBuildingName = Child(screen.Upgrade, "Name").AddComponent<UILabel>();
		screen.UpgradeBuildingLevel = Child(screen.Upgrade, "Level").AddComponent<UILabel>();
		screen.UpgradeBuildingNextLevel = Child(screen.Upgrade, "NextLevel").AddComponent<UILabel>();
		screen.UpgradeBuildingIcon = Child(screen.Upgrade, "Icon").AddComponent<UISprite>();
		screen.UpgradeBuildingIntro = Child(screen.Upgrade, "Intro").AddComponent<UILabel>();
		screen.normalDisplay = Child(screen.Upgrade, "Normal");
		screen.cityDisplay = Child(screen.Upgrade, "City");
		screen.UpgradeRequirementsEnable = Child(screen.Upgrade, "Enable");
		screen.UpgradeRequirementsEnableLevel = Child(Child(screen.UpgradeRequirementsEnable, "Level"), "Label").AddComponent<UILabel>();
		screen.UpgradeRequirementsEnableDuration = Child(screen.UpgradeRequirementsEnable, "Duration").AddComponent<UILabel>();
		screen.UpgradeRequirementsEnablePrice = Child(screen.UpgradeRequirementsEnable, "Price").AddComponent<UILabel>();
		screen.UpgradeRequirementsEnableButton = Child(screen.UpgradeRequirementsEnable, "Button").AddComponent<UIButtonMessage>();
		screen.UpgradeRequirementsDisable = Child(screen.Upgrade, "Disable");
		screen.UpgradeRequirementsDisableLevel = Child(Child(screen.UpgradeRequirementsDisable, "Level"), "Label").AddComponent<UILabel>();
		screen.UpgradeRequirementsDisableDuration = Child(screen.UpgradeRequirementsDisable, "Duration").AddComponent<UILabel>();
		screen.UpgradeRequirementsDisablePrice = Child(screen.UpgradeRequirementsDisable, "Price").AddComponent<UILabel>();
		screen.UpgradeRequirementsEnableButton.target = root;
		screen.UpgradeRequirementsEnableButton.functionName = "StartBuildingUpgrade";
		screen.UpgradeNextLevelGrid = Child(Child(screen.Upgrade, "NextLevelInfo"), "Grid").AddComponent<UIGrid>();
		screen.UpgradeNextLevelNumberGrid = Child(screen.UpgradeNextLevelGrid.gameObject, "Numbers").AddComponent<UIGrid>();
		screen.UpgradeNextLevelSkill = Child(screen.UpgradeNextLevelGrid.gameObject, "Skill");
		screen.UpgradeNextLevelSkill.AddComponent<UIGrid>();
		GameObject skillSlot = Child(screen.UpgradeNextLevelSkill, "Slot");
		skillSlot.AddComponent<WalnutUiStructure>();
		Child(skillSlot, "lv").AddComponent<UILabel>();
		Child(skillSlot, "icon").AddComponent<UISprite>();
		Child(skillSlot, "lvObj");
		Child(skillSlot, "unlockObj");
		screen.UpgradeNextLevelSpecial = Child(screen.UpgradeNextLevelGrid.gameObject, "Special");
		screen.UpgradeNextLevelSpecialNewBuilding = Child(screen.UpgradeNextLevelSpecial, "NewBuilding");
		screen.UpgradeNextLevelSpecialMaxBuildingLevel = Child(screen.UpgradeNextLevelSpecial, "MaxLevel").AddComponent<UILabel>();
		screen.Button_AssistantSkill = Child(screen.Upgrade, "AssistantSkill");
		screen.upgradBtnArrow = Child(screen.Upgrade, "Arrow");
		root.SetActive(false);

		HoldWindow(UIInfo.UI_Building_Upgrade, root);
		return screen;
	}

	static ISFSObject Slot(int index, Global.CommandSlotType type, int isUse, int param1)
	{
		SFSObject slot = new SFSObject();
		slot.PutUtfString("uuid", "slot" + index);
		slot.PutInt("slotIndex", index);
		slot.PutInt("isUse", isUse);
		slot.PutInt("type", (int)type);
		slot.PutInt("id", 1);
		slot.PutInt("param1", param1);
		slot.PutUtfString("strParam1", string.Empty);
		slot.PutUtfString("strParam2", string.Empty);
		return slot;
	}

	static void SetSlots(params ISFSObject[] slots)
	{
		SFSArray array = new SFSArray();
		foreach (ISFSObject slot in slots)
		{
			array.AddSFSObject(slot);
		}
		LobbyNetworkManager.playerCommandSlot.FromSFSArray(array);
	}

	// The new city's upgrade button opens the upgrade screen (window 59) with the level-up's price; the server's
	// start closes it by its name. The order's finish sets the new building and puts the upgrade marker over the foothold.
	[Fact]
	public void UpgradeStartFillsTheCommandSlotAndItsFinishMarksTheUpgradedFoothold()
	{
		Login();
		EnterTerritory(Foothold(1, City), Foothold(3, Infirmary));
		UiBuildingUpgrade screen = BuildUpgradeScreen();
		SetSlots(Slot(0, Global.CommandSlotType.None, 0, 0), Slot(1, Global.CommandSlotType.None, 0, 0));
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.WOOD, 1000);
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 500);

		SlgGame.Active.SelectClientFootHold(SlgGame.Active.FindFhWithID(3));
		UiSlgManager.Active.OnButtonLevelUp();
		Assert.True(UIManager.Active.IsUiActive(UIInfo.UI_Building_Upgrade));
		Assert.Equal("100", screen.UpgradeRequirementsEnablePrice.text);
		NetworkBuilding.SendStartBuildingUpgrade(Infirmary, 3, 1);

		ISFSObject sent = SentOnce("Cs_Build_Start");
		Assert.Equal((short)Infirmary, sent.GetShort("id"));
		Assert.Equal(3, sent.GetInt("fid"));
		Assert.Equal(1, sent.GetInt("cid"));

		SFSObject reply = new SFSObject();
		reply.PutBool("isOK", true);
		reply.PutSFSObject("commandSlot", Slot(1, Global.CommandSlotType.BuildLevelUp, 1, 3));
		reply.PutInt("resId", (int)PlayerRes.RES_TYPE.WOOD);
		reply.PutInt("resNum", 300);
		Reply("Sc_Build_Start_Response", reply);

		CommandSlot slot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(1);
		Assert.Equal((int)Global.CommandSlotType.BuildLevelUp, slot.type);
		Assert.Same(slot, LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(3));
		Assert.Equal(0, LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(0).isUse);
		Assert.Equal(700, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.WOOD));
		Assert.False(UIManager.Active.IsUiActive(UIInfo.UI_Building_Upgrade));

		SFSObject finish = new SFSObject();
		finish.PutBool("isOK", true);
		finish.PutSFSArray("playerCommandSlot", new SFSArray());
		finish.PutSFSObject("commandSlot", Slot(1, Global.CommandSlotType.BuildLevelUp, 0, 3));
		finish.PutInt("fid", 3);
		finish.PutInt("bid", 7105);
		finish.PutSFSObject("fhf", new NwFoothold().ToFunctionSFSObject());
		Reply("Sc_Command_Slot", finish);

		ClientFoothold upgraded = SlgGame.Active.FindFhWithID(3);
		Assert.Equal(7105, upgraded.data.m_currentBuildId);
		Assert.NotNull(upgraded.GetUpgradeModel());
		Assert.Equal("3", SlgGame.Active.GetUpgradeModelIdsString());
		Assert.Empty(EngineLoop.Exceptions);
		LobbyNetworkManager.playerCommandSlot.FinishedOrders.Clear();
	}

	// While the infirmary's upgrade order runs, the worker (Art/Blacksmith_SLG, whose action guider's manager holds its
	// smash, rest and move actions and whose clips the art carries) walks the smash points that the building's model
	// carries; the infirmary's model carries one. Once its smash and rest end, as the clips' events raise them, the worker
	// turns to that same point and smashes there again.
	[Fact]
	public void TheWorkerOfAnUpgradeOnAModelWithOneSmashPointSmashesThereAgain()
	{
		Login();
		Child(Child((GameObject)Resources.Load("SlgRes/Building/Infirmary"), "Empty"), "1_Smash");
		GameObject smith = (GameObject)Resources.Load("Art/Blacksmith_SLG");
		smith.AddComponent<AnimationAndBindViewer>();
		Animation clips = smith.AddComponent<Animation>();
		GameObject manager = Manager<ActionManager>("ActionManager");
		foreach (string name in new[] { "Blacksmith_smash", "Blacksmith_rest", "Blacksmith_move" })
		{
			clips.AddClip(new AnimationClip { length = 0.5f }, name);
			ActionData action = new ActionData();
			action.Name = name;
			action.animationSequence.Add(name);
			action.animationSequenceSpeed.Add(1f);
			manager.GetComponent<ActionManager>().ActionList.Add(action);
		}
		smith.AddComponent<ActionManagerGuider>().m_actionManagerPrefab = manager;
		EnterTerritory(Foothold(1, City), Foothold(3, Infirmary));
		SetSlots(Slot(0, Global.CommandSlotType.BuildLevelUp, 1, 3));

		EngineLoop.RunFrames(3);
		ActionManagerGuider worker = GameObject.Find("Blacksmith_SLG(Clone)").GetComponent<ActionManagerGuider>();
		Assert.Equal("Blacksmith_smash", worker.m_actionManager.CurrentActionName);
		for (int i = 0; i < 3 && worker.m_actionManager.CurrentActionName == "Blacksmith_smash"; i++)
		{
			worker.SendMessage("AnimationOver");
			EngineLoop.Tick();
		}
		Assert.Equal("Blacksmith_rest", worker.m_actionManager.CurrentActionName);
		worker.SendMessage("AnimationOver");
		EngineLoop.RunFrames(5);

		Assert.Equal("Blacksmith_smash", worker.m_actionManager.CurrentActionName);
		Assert.Empty(EngineLoop.Exceptions);
		LobbyNetworkManager.playerCommandSlot.FinishedOrders.Clear();
	}

	// The order finishes while the territory scene is still loading: its model waits for the scene.
	[Fact]
	public void AFinishedBuildingOrderSetsTheNewBuildingAndIsRememberedOnce()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 100) });
		LobbyNetworkManager.playerCommandSlot.FinishedOrders.Clear();
		NetworkCommandSlot.ToAddUpgradeModelIds.Clear();

		SFSObject reply = new SFSObject();
		reply.PutBool("isOK", true);
		reply.PutBool("isHCFinish", false);
		SFSArray slots = new SFSArray();
		slots.AddSFSObject(Slot(0, Global.CommandSlotType.None, 0, 0));
		reply.PutSFSArray("playerCommandSlot", slots);
		reply.PutSFSObject("commandSlot", Slot(0, Global.CommandSlotType.BuildLevelUp, 0, 3));
		reply.PutInt("fid", 3);
		reply.PutInt("bid", 101);
		reply.PutSFSObject("fhf", new NwFoothold().ToFunctionSFSObject());
		Reply("Sc_Command_Slot", reply);
		Reply("Sc_Command_Slot", reply);

		Assert.Equal(101, LobbyNetworkManager.playerCity.GetFootholdInfoById(3).m_currentBuildId);
		Assert.Equal(0, LobbyNetworkManager.playerCommandSlot.GetOccupiedCommandSlotNumber());
		Assert.Equal(1, LobbyNetworkManager.playerCommandSlot.GetFinishedOrderNumber());
		Assert.Contains(3, NetworkCommandSlot.ToAddUpgradeModelIds);
		Assert.Empty(EngineLoop.Exceptions);
		LobbyNetworkManager.playerCommandSlot.FinishedOrders.Clear();
		NetworkCommandSlot.ToAddUpgradeModelIds.Clear();
	}

	[Fact]
	public void AHardCurrencyFinishReloadsThePlayersCurrency()
	{
		Login();
		LobbyNetworkManager.playerCommandSlot.FinishedOrders.Clear();
		LobbyNetworkManager.playerInfo.SetHc(100);

		NetworkCommandSlot.SendCommandSlotHCFinish(2);
		Assert.Equal(2, SentOnce("Cs_Command_Slot_HC_Finish").GetInt("slotIndex"));

		SFSObject reply = new SFSObject();
		reply.PutBool("isOK", true);
		reply.PutBool("isHCFinish", true);
		SFSObject info = new SFSObject();
		info.PutInt("hc", 60);
		reply.PutSFSObject("pInfo", info);
		reply.PutSFSArray("playerCommandSlot", new SFSArray());
		reply.PutSFSObject("commandSlot", Slot(2, Global.CommandSlotType.None, 0, 0));
		Reply("Sc_Command_Slot", reply);

		Assert.Equal(60, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(1, LobbyNetworkManager.playerCommandSlot.GetFinishedOrderNumber());
		Assert.Empty(EngineLoop.Exceptions);
		LobbyNetworkManager.playerCommandSlot.FinishedOrders.Clear();
	}

	[Fact]
	public void UnlockingALockedMineSetsItsBuildingAndMarksTheGoldMineNew()
	{
		Login();
		EnterTerritory(Foothold(9, DataTables.GameConst.LockedMineBuildingId));

		NetworkBuilding.SendTerritoryBuildingUnlock(9);
		Assert.Equal(9, SentOnce("Cs_Building_Unlock").GetInt("fhId"));

		SFSObject reply = new SFSObject();
		reply.PutBool("isOK", true);
		reply.PutInt("fid", 9);
		reply.PutInt("bid", 11001);
		reply.PutSFSObject("fh", new NwFoothold().ToFunctionSFSObject());
		Reply("Sc_Building_Unlock_Response", reply);

		Assert.Equal(11001, LobbyNetworkManager.playerCity.GetFootholdInfoById(9).m_currentBuildId);
		Assert.Equal(11001, SlgManager.FindFhDataById(9).m_currentBuildId);
		Assert.True(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.GoldMine, "9"));
		Assert.Empty(EngineLoop.Exceptions);
		UiUnlockMessage.ClearMsg();
	}

	[Fact]
	public void BuyingAnOrderSlotReplacesTheSlotsAndTheCurrency()
	{
		Login();
		SetSlots(Slot(0, Global.CommandSlotType.None, 0, 0));
		LobbyNetworkManager.playerInfo.SetHc(100);

		NetworkShop.SendVipBuyOrder(1, 50);
		ISFSObject sent = SentOnce("Cs_Vip_Buy_Order");
		Assert.Equal(1, sent.GetInt("curSize"));
		Assert.Equal(50, sent.GetInt("hcCostNum"));

		SFSObject reply = new SFSObject();
		reply.PutBool("IsOk", true);
		SFSArray slots = new SFSArray();
		slots.AddSFSObject(Slot(0, Global.CommandSlotType.None, 0, 0));
		slots.AddSFSObject(Slot(1, Global.CommandSlotType.None, 0, 0));
		reply.PutSFSArray("commond", slots);
		SFSObject info = new SFSObject();
		info.PutInt("hc", 50);
		reply.PutSFSObject("pInfo", info);
		Reply("Sc_Vip_Buy_Order_Finished", reply);

		Assert.Equal(2, LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber());
		Assert.Equal(50, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// BuildingBase row 8901: troop 28's barracks (kind 1021, level 1), whose use function opens the training screen,
	// window 1, on troop 28 (class 20: its unit 2801 levels up to 2802 for 100 gold at any barracks level). It levels
	// up to 8902 for 100 gold once the city is level 1.
	const int Barracks = 8901;

	// The barracks' bar offers its upgrade, which opens the upgrade screen with the level-up's price; the screen's
	// button sends the level-up of the barracks' foothold.
	[Fact]
	public void TheBarracksBarOffersItsUpgradeWhoseButtonSendsIt()
	{
		Login();
		EnterTerritory(Foothold(1, City), Foothold(3, Barracks));
		UiBuildingUpgrade screen = BuildUpgradeScreen();
		StartupStage.GlobalUi().enabled = false;
		SetSlots(Slot(0, Global.CommandSlotType.None, 0, 0));
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 500);

		SlgGame.Active.SelectClientFootHold(SlgGame.Active.FindFhWithID(3));
		Assert.True(UiSlgManager.Active.BuildButton_Upgrad.activeSelf);
		UiSlgManager.Active.OnButtonLevelUp();
		Assert.Equal("100", screen.UpgradeRequirementsEnablePrice.text);
		screen.UpgradeRequirementsEnableButton.OnClick();

		ISFSObject sent = SentOnce("Cs_Build_Start");
		Assert.Equal((short)Barracks, sent.GetShort("id"));
		Assert.Equal(3, sent.GetInt("fid"));
		Assert.Equal(1, sent.GetInt("cid"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The training screen, window 1, as its prefab is wired: its cameras (the 2D one under the UI root), skill point,
	/// soul and short info labels, feature panel and button, drag panel and unit icon, the model anchors of troop class 20
	/// with their masks and the model's place, the rank stars, and the attribute panel whose train button has its
	/// enabled, locked and training views, max-level view and exp label.
	/// </summary>
	internal static UITrainControl BuildTrainingScreen()
	{
		GameObject root = new GameObject("TrainControl");
		root.SetActive(false);
		UITrainControl screen = root.AddComponent<UITrainControl>();
		GameObject uiRoot = Child(root, "UI_Root");
		uiRoot.AddComponent<UIRoot>();
		screen.camera2D = Child(uiRoot, "2D Camera").AddComponent<Camera>();
		screen.cameraModel3D = Child(root, "ModelCamera").AddComponent<Camera>();
		screen.cameraPreModel3D = Child(root, "PreModelCamera").AddComponent<Camera>();
		screen.modelPos = Child(root, "ModelPos").transform;
		screen.skillpointLabel = Child(root, "SkillPoint").AddComponent<UILabel>();
		screen.soulNumLabel = Child(root, "SoulNum").AddComponent<UILabel>();
		screen.shortInfo = Child(root, "ShortInfo").AddComponent<UILabel>();
		screen.skillEffect = Child(root, "SkillEffect");
		screen.troopFeature = Child(root, "TroopFeature");
		screen.featureBtn = Child(root, "FeatureButton");
		screen.m_dragPanel = Child(root, "DragPanel");
		screen.unitIconList.Add(Child(screen.m_dragPanel, "UnitIcon").AddComponent<UISprite>());
		foreach (List<UITrainControl.Anchor> anchors in new[] { screen.m_currModelAnchorList, screen.m_upgradeModelAnchorList })
		{
			GameObject anchor = Child(root, "Anchor" + anchors.Count);
			Child(anchor, "Cube");
			anchors.Add(new UITrainControl.Anchor { classId = 20, modelAnchor = anchor });
		}
		GameObject stars = Child(root, "RankStars");
		stars.AddComponent<UIGrid>();
		screen.rankStars.Add(Child(stars, "Star").AddComponent<UISprite>());
		GameObject panel = screen.characterAttributePanel = Child(screen.camera2D.gameObject, "Character Attribute Panel ");
		TriggerByData attributes = panel.AddComponent<TriggerByData>();
		GameObject train = Child(panel, "Train");
		Child(train, "Feature LvMAX");
		GameObject enablePanel = Child(Child(train, "Button"), "Panel");
		Child(Child(Child(enablePanel, "Enable"), "Duration"), "Label_Time").AddComponent<UILabel>();
		Child(enablePanel, "Lock");
		Child(Child(Child(enablePanel, "TrainnING"), "Progress"), "Label_Time").AddComponent<UILabel>();
		attributes.m_trainButton.enablePanel = enablePanel;
		attributes.m_trainButton.needExpObj = Child(train, "NeedExp");
		attributes.m_trainButton.needExpObj.AddComponent<UILabel>();
		return screen;
	}

	// With troop 28's barracks on the territory, its use button opens the training screen on the troop, up to where the
	// screen places the troop's actor, which is art; its frame updates place it again, so it stands disabled. A troop
	// level-up's reply refreshes the open screen, whose train button the barracks' level enables, and records the order's
	// slot; the training show that follows stops at the actor again. Its use button reads "Train" (BuildingBase 8901's
	// TEXTID_1).
	[Fact]
	public void WithTheBarracksOnTheTerritoryATroopLevelUpsReplyRecordsItsSlotOnTheTrainingScreen()
	{
		Login();
		EnterTerritory(Foothold(3, Barracks));
		SFSObject troop = new SFSObject();
		troop.PutByte("id", 28);
		troop.PutByte("en", 1);
		troop.PutShort("uaid", 2801);
		SFSArray troops = new SFSArray();
		troops.AddSFSObject(troop);
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(troops);
		SetSlots(Slot(0, Global.CommandSlotType.None, 0, 0));
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 500);
		UITrainControl screen = BuildTrainingScreen();
		HoldWindow(1, screen.gameObject);

		SlgGame.Active.SelectClientFootHold(SlgGame.Active.FindFhWithID(3));
		Assert.Equal("Train", UiSlgManager.Active.BuildButton_Use.transform.FindChild("Label").GetComponent<UILabel>().text);
		Assert.Contains("UITrainControl.RefreshOutput", Record.Exception(() => UiSlgManager.Active.OnButtonUse()).StackTrace);
		Assert.True(screen.gameObject.activeInHierarchy);
		Assert.Equal(2801, screen.GetAttributeData().Id);
		screen.enabled = false;

		SFSObject reply = new SFSObject();
		reply.PutBool("isOK", true);
		reply.PutInt("goldNum", 400);
		ISFSObject order = Slot(0, Global.CommandSlotType.TroopLevelUp, 1, 0);
		order.PutInt("id", 2801);
		reply.PutSFSObject("commandSlot", order);
		Reply("Sc_Army_Troop_LevelUpOk", reply);

		Assert.Same(LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(0),
			LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(Global.CommandSlotType.TroopLevelUp, 2801, 0, 0, 0, string.Empty, string.Empty));
		Assert.Equal(400, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		TriggerByData.TrainButton button = screen.transform.FindChild("UI_Root/2D Camera/Character Attribute Panel ").GetComponent<TriggerByData>().m_trainButton;
		Assert.True(button.enablePanel.transform.FindChild("Enable").gameObject.activeSelf);
		Assert.Equal("100", button.needExpObj.GetComponent<UILabel>().text);
		Assert.Contains("UITrainControl.RefreshCurAnimBG", Assert.Single(EngineLoop.Exceptions).StackTrace);
	}

	/// <summary>A part of a prefab that the screen reads through its WalnutUiStructure: a child of that name with the structure,
	/// and its own named parts (a name ending in a label or icon type holds that widget).</summary>
	static GameObject Part(GameObject parent, string name, params string[] parts)
	{
		GameObject part = Child(parent, name);
		part.AddComponent<WalnutUiStructure>();
		foreach (string child in parts)
		{
			string[] named = child.Split(':');
			GameObject go = Child(part, named[0]);
			if (named.Length > 1)
			{
				go.AddComponent(named[1] == "label" ? typeof(UILabel) : typeof(UISprite));
			}
		}
		return part;
	}

	/// <summary>
	/// The assistant skill screen, window 65, as its prefab is wired: the title, the list grid with its row prefab (the row's
	/// button calls the screen's selection; its public part with icon, name and backgrounds, its locked part with the lock
	/// level, its enabled part with level, count and equip mark, and the selection point), the detail (description with
	/// name, levels, buttons and marks; the count part with the buy controls, the levels, names, icons and cost; the lock part
	/// and the equip mark) and the purchase warning with its cost.
	/// </summary>
	static UIAssistantSkill BuildAssistantSkillScreen()
	{
		GameObject root = new GameObject("AssistantSkill");
		UIAssistantSkill screen = root.AddComponent<UIAssistantSkill>();
		screen.titelLabel = Child(root, "Title").AddComponent<UILabel>();
		screen.SkillList = Child(root, "List").AddComponent<UIGrid>();
		screen.SkillItem = Asset("SkillItem");
		screen.SkillItem.AddComponent<WalnutUiStructure>();
		screen.SkillItem.AddComponent<UICheckbox>();
		UIButtonMessage select = screen.SkillItem.AddComponent<UIButtonMessage>();
		select.target = root;
		select.functionName = "OnSelectSkill";
		Part(screen.SkillItem, "public", "icon:sprite", "name:label", "bg", "bg_select");
		Part(screen.SkillItem, "locked", "lv:label");
		Part(screen.SkillItem, "enable", "lv:label", "num:label", "equip");
		Child(screen.SkillItem, "point");
		screen.SkillDetail = Part(root, "Detail", "equip");
		Part(screen.SkillDetail, "descrip", "descript:label", "curName:label", "curLv:label", "maxLv", "next", "button",
			"nextLv:label", "upgrading:label", "buildButton", "skillMax");
		Part(screen.SkillDetail, "count", "itemNum:label", "plusEnable", "plusDisable", "minusEnable", "minusDisable", "equip", "buy",
			"buyDisable", "buildLv:label", "euqipLv:label", "equipName:label", "metalNum:label", "icon:sprite", "buildIcon:sprite", "cost:label");
		Part(screen.SkillDetail, "lock", "lockLv:label", "icon:sprite");
		screen.WarningObj = Part(root, "Warning", "buyNum:label");
		root.SetActive(false);
		return screen;
	}

	// BuildingBase rows 8911 and 8912: the turret (kind 1043) at levels 1 and 2, whose map model is the placeholder
	// SlgRes/Building/Turret. Its assistant skills (BuildSkillItemGroup 8911) are the arrow volley, Item 62500 from level 1 and
	// 62501 from level 2, bought for 100 metal each.
	const int Turret = 8911;

	// The turret's use button ("Assistant skills", its use function NodeFunction 8911) opens window 65 on the foothold, and so
	// does its upgrade screen's assistant skill button: the level-2 volley is listed locked, the level-1 one is equipped, and
	// two of it are bought once the metal covers them.
	[Fact]
	public void TheTurretsAssistantSkillScreenListsEquipsAndBuysItsItems()
	{
		Login();
		// The turret's map model carries its lock marker, as its art does.
		Child((GameObject)Resources.Load("SlgRes/Building/Turret"), "LockTrigger");
		EnterTerritory(Foothold(1, City), Foothold(5, Turret));
		UiBuildingUpgrade upgrade = BuildUpgradeScreen();
		UIAssistantSkill skills = BuildAssistantSkillScreen();
		UIManager.UIGroup window = new UIManager.UIGroup();
		window.id = UIInfo.UI_AssistTool;
		window.rootObjList.Add(skills.gameObject);
		UIManager.Active.m_groupList.Add(window);
		StartupStage.GlobalUi().enabled = false;
		StartupStage.GemBuyParts();
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.METAL, 150);

		SlgGame.Active.SelectClientFootHold(SlgGame.Active.FindFhWithID(5));
		Assert.Equal("Assistant skills", UiSlgManager.Active.BuildButton_Use.transform.FindChild("Label").GetComponent<UILabel>().text);
		UiSlgManager.Active.OnButtonUse();
		Assert.True(UIManager.Active.IsUiActive(UIInfo.UI_AssistTool));
		UIManager.Active.CloseUI(UIInfo.UI_AssistTool);
		UiSlgManager.Active.OnButtonLevelUp();
		Assert.Equal("Turret", upgrade.UpgradeBuildingName.text);
		Assert.True(upgrade.Button_AssistantSkill.activeSelf);
		upgrade.OnOpenAssistantSkillUi();

		Assert.False(UIManager.Active.IsUiActive(UIInfo.UI_Building_Upgrade));
		Assert.True(UIManager.Active.IsUiActive(UIInfo.UI_AssistTool));
		Assert.Equal("Turret", skills.titelLabel.text);
		Transform list = skills.SkillList.transform;
		Assert.Equal(2, list.childCount);
		Assert.Equal("Arrow volley", list.GetChild(0).FindChild("public/name").GetComponent<UILabel>().text);
		Assert.False(list.GetChild(0).FindChild("locked").gameObject.activeSelf);
		Assert.Equal("Unlocks at level 2", list.GetChild(1).FindChild("locked/lv").GetComponent<UILabel>().text);
		Assert.Equal("Arrows strike every enemy for 200 damage.", skills.SkillDetail.transform.FindChild("descrip/descript").GetComponent<UILabel>().text);

		skills.OnEquip();
		ISFSObject equip = SentOnce("Cs_BuildSkill_EquipItem");
		Assert.Equal(5, equip.GetInt("fhId"));
		Assert.Equal(62500, equip.GetInt("itemId"));
		ISFSObject misc = new PlayerMisc().ToSFSObject();
		misc.PutUtfString("buildEquipItem", "5,62500");
		SFSObject equipped = new SFSObject();
		equipped.PutBool("IsOk", true);
		equipped.PutSFSObject("playerMisc", misc);
		Reply("Sc_BuildSkill_EquipItem", equipped);
		Assert.True(list.GetChild(0).FindChild("enable/equip").gameObject.activeSelf);

		// Two volleys cost 200 metal: with 150 the purchase is refused and the exchange of the shortfall is offered.
		skills.OnPlus();
		skills.OnPlus();
		skills.OnBuy();
		Assert.Equal("200", skills.WarningObj.transform.FindChild("buyNum").GetComponent<UILabel>().text);
		skills.OnConfirmBuy();
		EngineLoop.RunFrames(2);
		Assert.True(StartupStage.DialogShows("Quick_Buy"));
		Assert.EndsWith("\n50 Metal", UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning/Label_Content").GetComponent<UILabel>().text);
		Assert.Empty(Sent("Cs_BuildSkill_BuyItem"));
		Assert.True(skills.WarningObj.activeSelf);
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.METAL, 500);
		skills.OnConfirmBuy();
		ISFSObject buy = SentOnce("Cs_BuildSkill_BuyItem");
		Assert.Equal(5, buy.GetInt("fhId"));
		Assert.Equal(62500, buy.GetInt("itemId"));
		Assert.Equal(2, buy.GetInt("buyNum"));
		Assert.False(skills.WarningObj.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
		LobbyNetworkManager.playerMisc.UpdateBuildEquipItem(string.Empty);
	}
}
