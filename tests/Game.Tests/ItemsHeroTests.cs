using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Heroes
public class ItemsHeroTests : ItemsTestBase
{
	static bool HeroMarkedNew(int dbSaveId)
	{
		return PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, dbSaveId.ToString());
	}

	/// <summary>
	/// The hero exp screen (window Hero_Add_Exp_Panel) as its prefab wires it: the next-level hint, the hero header,
	/// the exp bars and count, the attribute panel, the three potion slots (icon, count held, exp, count to use, plus
	/// and minus buttons) and the use button.
	/// </summary>
	static UIHeroExp BuildExpScreen()
	{
		GameObject go = new GameObject("HeroExp");
		go.SetActive(false);
		UIHeroExp screen = go.AddComponent<UIHeroExp>();
		screen.nxtLvObj = Child(go, "NextLevel");
		screen.nxtLvLabel = Child(screen.nxtLvObj, "Label").AddComponent<UILabel>();
		screen.heroIcon = Child(go, "HeroIcon").AddComponent<UISprite>();
		screen.heroName = Child(go, "HeroName").AddComponent<UILabel>();
		screen.curLv = Child(go, "Level").AddComponent<UILabel>();
		screen.addlv = Child(go, "AddLevel").AddComponent<UILabel>();
		screen.expSlider = Child(go, "ExpBar").AddComponent<UISlider>();
		screen.expAddSlider = Child(go, "ExpAddBar").AddComponent<UISlider>();
		screen.expNum = Child(go, "Exp").AddComponent<UILabel>();
		screen.attrCurLv = Child(go, "AttrLevel").AddComponent<UILabel>();
		screen.attrUpLv = Child(go, "AttrUpLevel").AddComponent<UILabel>();
		screen.attrAtk = Child(go, "Attack").AddComponent<UILabel>();
		screen.attrHp = Child(go, "Hp").AddComponent<UILabel>();
		screen.attrLeadShip = Child(go, "Leadship").AddComponent<UILabel>();
		screen.attrSp = Child(go, "Sp").AddComponent<UILabel>();
		screen.attrGrid = Child(go, "AttrGrid").AddComponent<UIGrid>();
		screen.itemUsedNums = new List<int>();
		screen.itemIcons = new List<UISprite>();
		screen.itemNums = new List<UILabel>();
		screen.itemExps = new List<UILabel>();
		screen.itemAddNums = new List<UILabel>();
		screen.itemPlusEnables = new List<GameObject>();
		screen.itemPlusDisable = new List<GameObject>();
		screen.itemMinusEnables = new List<GameObject>();
		screen.itemMinusDisable = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Child(go, "Potion" + i);
			screen.itemUsedNums.Add(0);
			screen.itemIcons.Add(Child(slot, "Icon").AddComponent<UISprite>());
			screen.itemNums.Add(Child(slot, "Num").AddComponent<UILabel>());
			screen.itemExps.Add(Child(slot, "Exp").AddComponent<UILabel>());
			screen.itemAddNums.Add(Child(slot, "AddNum").AddComponent<UILabel>());
			screen.itemPlusEnables.Add(Child(slot, "Plus"));
			screen.itemPlusDisable.Add(Child(slot, "PlusDisabled"));
			screen.itemMinusEnables.Add(Child(slot, "Minus"));
			screen.itemMinusDisable.Add(Child(slot, "MinusDisabled"));
		}
		screen.itemUseBtnEnable = Child(go, "Use");
		screen.itemUseBtnDisable = Child(go, "UseDisabled");
		screen.panelAnimation = go.AddComponent<Animation>();
		return screen;
	}

	// A level 1 lord's hero 2910 at level 1 (Unit_Attribute 2901, 500 exp to level 5) holding two small exp potions:
	// the exp screen lists GameConfig 77's potions (Item 62200, 100 exp, icon 35600), its plus counts one potion in
	// and enables the use button, which sends the counts of the three slots. The new hero 2920 that the reply brings
	// is shown when the picker switches to it, named in the colour of its prefab (ActorPrefab 8500, as hero 2910).
	[Fact]
	public void ExpItemsAreSentAndTheHeroUpdateReplacesTheHeroesMarkingANewOneNew()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("lordLv", 1)));
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2901)));
		Reply("Sc_Item_Material", Obj(("material", Arr(Obj(("itemId", Global.SmallExpItemId), ("itemCount", 2))))));
		UIHeroExp screen = BuildExpScreen();
		HoldWindow(UIInfo.Hero_Add_Exp_Panel, screen.gameObject).SetUIActive(0, 2910, UIInfo.Hero_Add_Exp_Panel, false, true);

		Assert.Equal("0/500", screen.expNum.text);
		Assert.Equal("Icon_ExpPotionSmall", screen.itemIcons[0].spriteName);
		Assert.Equal("2", screen.itemNums[0].text);
		Assert.Equal("+100", screen.itemExps[0].text);
		Assert.False(screen.itemUseBtnEnable.activeSelf);
		screen.OnPlugUsedExpItem(0);
		Assert.Equal("1", screen.itemAddNums[0].text);
		Assert.Equal("100/500", screen.expNum.text);
		Assert.True(screen.itemUseBtnEnable.activeSelf);

		screen.gameObject.SendMessage("OnUseExpItem");
		ISFSObject sent = SentOnce("Cs_Hero_UseExpItem");
		Assert.Equal(2910, sent.GetInt("heroDbSaveID"));
		Assert.Equal(new[] { 1, 0, 0 }, sent.GetIntArray("itemUseNum"));

		Reply("Sc_PlayerHero_Update", Obj(("playerHero", Arr(Hero(2910, 2902), Hero(2920, 2901)))));

		Assert.Equal(2, LobbyNetworkManager.playerHero.heroLists.Count);
		Assert.Equal(5, LobbyNetworkManager.playerHero.GetHeroByDbSaveId(2910).GetHeroLevel());
		Assert.True(HeroMarkedNew(2920));
		Assert.False(HeroMarkedNew(2910));
		screen.SwitchHero(2920);
		Assert.Equal("[ffffff]Warlord[-]", screen.heroName.text);
		Assert.Equal("Icon_Hero2920", screen.heroIcon.spriteName);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The explore and tutorial dialog (window EXPLORE_UI) as its prefab wires it: the message panel under its holder,
	/// the message buttons (all shown until the dialog sets its type), the four tutorial panels, each with its text and
	/// its background collider, and their confirm buttons, which call the dialog's confirm.
	/// </summary>
	internal static UIExploreControl BuildTutorialDialog()
	{
		GameObject go = new GameObject("Explore");
		go.SetActive(false);
		UIExploreControl dialog = go.AddComponent<UIExploreControl>();
		dialog.panelMsg = Child(Child(go, "Msg"), "Panel");
		dialog.BtnContinue = Child(dialog.panelMsg, "Continue");
		dialog.BtnPowerCheck = Child(dialog.panelMsg, "PowerCheck");
		dialog.BtnBattleLose = Child(dialog.panelMsg, "BattleLose");
		dialog.BtnAttack = Child(dialog.panelMsg, "Attack");
		dialog.BtnConfirm = Child(dialog.panelMsg, "Confirm");
		dialog.BtnCancel = Child(dialog.panelMsg, "Cancel");
		dialog.BtnQuitPVE = Child(dialog.panelMsg, "QuitPVE");
		dialog.BtnQuitNVN = Child(dialog.panelMsg, "QuitNVN");
		dialog.BtnNodeOverPVE = Child(dialog.panelMsg, "NodeOverPVE");
		dialog.BtnNVNToEntrance = Child(dialog.panelMsg, "NVNToEntrance");
		dialog.BtnSkip = Child(go, "Skip");
		GameObject tutorial = Child(go, "Tutorial");
		dialog.panelTutorialConfirm = Child(tutorial, "Confirm");
		dialog.panelTutorialWait = Child(tutorial, "Wait");
		dialog.panelTutorialWaitBottom = Child(tutorial, "WaitBottom");
		dialog.panelTutorialWaitLeft = Child(tutorial, "WaitLeft");
		dialog.contentTutorialConfirm = Child(dialog.panelTutorialConfirm, "Content").AddComponent<UILabel>();
		dialog.contentTutorialWait = Child(dialog.panelTutorialWait, "Content").AddComponent<UILabel>();
		dialog.contentTutorialWaitBottom = Child(dialog.panelTutorialWaitBottom, "Content").AddComponent<UILabel>();
		dialog.contentTutorialWaitLeft = Child(dialog.panelTutorialWaitLeft, "Content").AddComponent<UILabel>();
		dialog.BtnTutorialCenter = Child(dialog.panelTutorialConfirm, "Button");
		dialog.BtnTutorialTop = Child(dialog.panelTutorialWait, "Button");
		dialog.BtnTutorialBottom = Child(dialog.panelTutorialWaitBottom, "Button");
		dialog.BtnTutorialLeft = Child(dialog.panelTutorialWaitLeft, "Button");
		foreach (GameObject panel in new[] { dialog.panelTutorialConfirm, dialog.panelTutorialWait, dialog.panelTutorialWaitBottom, dialog.panelTutorialWaitLeft })
		{
			Child(panel, "BG").AddComponent<BoxCollider>();
			UIButtonMessage confirm = panel.transform.FindChild("Button").gameObject.AddComponent<UIButtonMessage>();
			confirm.target = go;
			confirm.functionName = "OnConfirm";
		}
		return dialog;
	}

	// With three heroes and the exp potion tutorial not done, the exp screen opens its tutorial dialog (NodeFunction
	// 1722: a centre confirm of text 38403) with its text and its confirm button alone; the confirm closes the dialog
	// and ends the tutorial.
	[Fact]
	public void TheExpPotionTutorialShowsItsDialogAndItsConfirmClosesIt()
	{
		ManagersInScene();
		EngineLoop.Tick();
		LobbyNetworkManager.playerMisc.FromSFSObject(new PlayerMisc().ToSFSObject(), true);
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2901), Hero(2920, 2901), Hero(8702, 7204)));
		UIHeroExp screen = BuildExpScreen();
		UIExploreControl dialog = BuildTutorialDialog();
		UIManager manager = HoldWindow(UIInfo.Hero_Add_Exp_Panel, screen.gameObject);
		manager.m_groupList.Add(new UIManager.UIGroup { id = UIInfo.EXPLORE_UI, rootObjList = { dialog.gameObject } });

		manager.SetUIActive(0, 2910, UIInfo.Hero_Add_Exp_Panel, false, true);

		Assert.True(dialog.gameObject.activeSelf);
		Assert.True(dialog.panelTutorialConfirm.activeSelf);
		Assert.Equal("Exp potions give your hero exp. Pick how many to use, then tap Use.", dialog.contentTutorialConfirm.text);
		Assert.True(RunUntil(() => dialog.BtnTutorialCenter.activeSelf, 60));
		Assert.False(dialog.panelMsg.activeSelf);
		Assert.False(dialog.BtnContinue.activeSelf || dialog.BtnConfirm.activeSelf || dialog.BtnTutorialTop.activeSelf);

		dialog.BtnTutorialCenter.GetComponent<UIButtonMessage>().OnClick();

		Assert.False(dialog.gameObject.activeSelf);
		Assert.True(screen.gameObject.activeSelf);
		Assert.Contains((int)FeatureTutorial.Type.ExpPotionInfo, LobbyNetworkManager.playerMisc.funTutorialState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The hero list screen (window Inside_HeroGeneral_Person) as its prefab wires it: the two cameras (the list's
	/// draggable, bounded by the grid), the three army slots and their check marks, the unlock count and tip, and the
	/// grid's hero card template of an owned hero (its button opens the hero; its collider, tutorial arrow, portrait,
	/// name, level, marks, skills, equip slots and points).
	/// </summary>
	static UIHeroGeneral BuildHeroList()
	{
		GameObject go = new GameObject("HeroGeneral");
		go.SetActive(false);
		UIHeroGeneral screen = go.AddComponent<UIHeroGeneral>();
		screen.cameraUIMain = Child(go, "Camera").AddComponent<Camera>();
		GameObject camera = Child(go, "HeroCamera");
		screen.cameraUIHeroItem = camera.AddComponent<Camera>();
		screen.heroItemGrid = Child(camera, "Grid").AddComponent<UIGrid>();
		camera.AddComponent<UIDraggableCamera>().rootForBounds = screen.heroItemGrid.transform;
		GameObject[] armies = new GameObject[6];
		for (int i = 0; i < 3; i++)
		{
			armies[i] = Child(go, "Army" + i);
			armies[i].AddComponent<UICheckbox>();
			Child(armies[i], "Using");
			armies[i + 3] = Child(go, "ArmyMark" + i);
			Child(armies[i + 3], "Alive");
			Child(armies[i + 3], "Death");
		}
		screen.army1 = armies[0];
		screen.army2 = armies[1];
		screen.army3 = armies[2];
		screen.army1CheckMark = armies[3];
		screen.army2CheckMark = armies[4];
		screen.army3CheckMark = armies[5];
		screen.unlockNum = Child(go, "UnlockNum").AddComponent<UILabel>();
		screen.tip_normal = Child(go, "TipNormal");
		screen.tip_vip = Child(go, "TipVip");
		GameObject card = Child(screen.heroItemGrid.gameObject, "Hero");
		card.AddComponent<WalnutUiStructure>();
		card.AddComponent<BoxCollider>();
		UIButtonMessage open = card.AddComponent<UIButtonMessage>();
		open.target = go;
		open.functionName = "OpenHero";
		Child(Child(card, "Level"), "level").AddComponent<UILabel>();
		foreach (string part in new[] { "tutorial", "using", "unlock", "dead", "new", "spare", "achievement", "tip" })
		{
			Child(card, part);
		}
		foreach (string sprite in new[] { "Portrait", "icon", "skillIcon1", "skillIcon2", "skillIcon3" })
		{
			Child(card, sprite).AddComponent<UISprite>();
		}
		foreach (string label in new[] { "name", "attrLimitCount", "skillLv1", "skillLv2", "skillLv3", "equipPoint", "battlePoint", "survivePoint" })
		{
			Child(card, label).AddComponent<UILabel>();
		}
		foreach (string slot in new[] { "equipWeapon", "equipArmor", "equipHorn", "equipFlag", "equipOrnaments" })
		{
			GameObject equip = Child(card, slot);
			Child(equip, "Icon").AddComponent<UISprite>();
			Child(Child(equip, "Frame"), "Frame").AddComponent<UISprite>();
			Child(equip, "Icon_Empty");
			Child(equip, "Plus");
			Child(equip, "Tip");
		}
		return screen;
	}

	// With the main tutorial finished and the exp potion guide not done, the hero list opens the guide (window 242)
	// with the tutorial arrow on a hero's card; that card's button opens the hero, which closes the guide and ends it.
	// The list shows every DB_Hero_Save row, and the rows 35801-35812 carry no skills, unit or prefab for a locked
	// card, so the player owns every hero, each at Unit_Attribute 2901 with ActorPrefab 8500 and three skills.
	[Fact]
	public void TheHeroListShowsTheExpPotionGuideAndOpeningTheGuidedHeroClosesIt()
	{
		LobbyNetworkManager.playerMisc.FromSFSObject(new PlayerMisc().ToSFSObject(), true);
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.TutorialFinished;
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("lordLv", 1)));
		SFSArray heroes = new SFSArray();
		foreach (int id in VelbeRio.Table.TableManager.GetDBHeroSave().Keys)
		{
			ISFSObject hero = Hero(id, 2901);
			hero.PutInt("prefabId", 8500);
			hero.PutUtfString("initialSkillMap", "0,8701,1,8702,2,8703");
			heroes.AddSFSObject(hero);
		}
		LobbyNetworkManager.playerHero.FromSFSArray(heroes);
		GameObject arrow = CombatTest.HostArt("SlgRes/SlgResMode/UI_RES/UI_TutorialArrow");
		arrow.AddComponent<UITutorialArrow>().m_BGCollider = arrow.AddComponent<BoxCollider>();
		UIHeroGeneral screen = BuildHeroList();
		GameObject guide = new GameObject("ExpPotionGuide");
		guide.SetActive(false);
		UIManager manager = HoldWindow(UIInfo.Inside_HeroGeneral_Person, screen.gameObject);
		manager.m_groupList.Add(new UIManager.UIGroup { id = UIInfo.Inside_ExpPotion_Guide_new, rootObjList = { guide } });

		manager.SetUIActive(UIInfo.Inside_HeroGeneral_Person, false, true);

		Assert.True(guide.activeSelf);
		Transform card = null;
		foreach (Transform each in screen.heroItemGrid.transform)
		{
			Transform mark = each.FindChild("tutorial");
			if (mark != null && mark.gameObject.activeSelf)
			{
				card = each;
			}
		}
		card.GetComponent<UIButtonMessage>().OnClick();

		Assert.False(guide.activeSelf);
		Assert.Contains((int)FeatureTutorial.Type.ExpPotionGuide, LobbyNetworkManager.playerMisc.funTutorialState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The hero attribute-limit screen (window Hero_Limit_Attr_Panel) as its prefab wires it: the gold, stone and hero
	/// header, the four attribute rows (value, cap, button, max mark, anchor), the preview and detail panels, the stone
	/// box and the evolve buttons.
	/// </summary>
	static UIHeroLimitAttribute BuildLimitScreen()
	{
		GameObject go = new GameObject("HeroLimitAttribute");
		go.SetActive(false);
		UIHeroLimitAttribute screen = go.AddComponent<UIHeroLimitAttribute>();
		screen.Lab_GoldNum = Child(go, "Gold").AddComponent<UILabel>();
		screen.Spr_LimitItemIcon = Child(go, "StoneIcon").AddComponent<UISprite>();
		screen.Lab_LimitItemNum = Child(go, "StoneNum").AddComponent<UILabel>();
		screen.Spr_HeroIcon = Child(go, "HeroIcon").AddComponent<UISprite>();
		screen.Lab_HeroName = Child(go, "HeroName").AddComponent<UILabel>();
		screen.Preview_Content = Child(go, "Preview");
		screen.Preview_Titel = Child(screen.Preview_Content, "Title");
		screen.Preview_Succes = Child(screen.Preview_Content, "Success");
		screen.Preview_Falied = Child(screen.Preview_Content, "Failed");
		screen.Preview_Effect1 = Child(screen.Preview_Content, "Effect1");
		screen.Preview_Effect2 = Child(screen.Preview_Content, "Effect2");
		screen.Preview_DisableAllBox = Child(screen.Preview_Content, "DisableAllBox");
		screen.Lab_AttrUpNum = Child(screen.Preview_Content, "UpNum").AddComponent<UILabel>();
		screen.Lab_AttrUpSuccessRate = Child(screen.Preview_Content, "SuccessRate").AddComponent<UILabel>();
		screen.Lab_EvolveGoldCostNum = Child(screen.Preview_Content, "GoldCost").AddComponent<UILabel>();
		screen.Detail_Content = Child(go, "Detail");
		screen.Detail_Content.AddComponent<Animation>();
		screen.Detail_Btn = Child(go, "DetailButton");
		screen.Detail_NormalTitle = Child(screen.Detail_Content, "NormalTitle");
		screen.Detail_MaxTitle = Child(screen.Detail_Content, "MaxTitle");
		screen.AnchorList = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			GameObject row = Child(go, "Attribute" + i);
			screen.attrLimitIsMax.Add(false);
			screen.attrLimitLabNum.Add(Child(row, "Num").AddComponent<UILabel>());
			screen.attrLimitLabMax.Add(Child(row, "Max").AddComponent<UILabel>());
			screen.attrLimitBtn.Add(Child(row, "Button"));
			screen.attrLimitBtn[i].AddComponent<UICheckbox>();
			screen.attrLimitMax.Add(Child(row, "MaxMark"));
			screen.AnchorList.Add(Child(row, "Anchor"));
			screen.AnchorList[i].AddComponent<Animation>();
		}
		screen.LimitItemCheckBox = Child(go, "StoneBox");
		screen.LimitItemCheckBox.AddComponent<UICheckbox>();
		screen.LimitItemBuy = Child(go, "StoneBuy");
		screen.UpgradeUnlockBtn = Child(go, "Evolve");
		screen.UpgradeLockBtn = Child(go, "EvolveLocked");
		Child(screen.UpgradeLockBtn, "Label").AddComponent<UILabel>();
		screen.tutorial1 = Child(go, "Tutorial1");
		screen.tutorial2 = Child(go, "Tutorial2");
		screen.tutorial3 = Child(go, "Tutorial3");
		return screen;
	}

	// Hero 2910 at level 5 (Unit_Attribute 2902), one point up on attack, has its attribute limits open (DB_Hero_Save
	// 2910); the screen shows the gold, the limit stones (Item 62300) and the hero's portrait and name (ActorPrefab
	// 8500), selects the first attribute under its cap (GameConfig 76) and prices its next point at the row the evolve
	// checks (heroLimitPowerCost 2): with just that gold the evolve button sends that attribute without a stone. With a
	// stone held and ticked, the preview promises the stone's gain (+2). The close button closes the window the hero
	// panel opened.
	[Fact]
	public void TheEvolveButtonSendsTheSelectedAttribute()
	{
		PlayerMisc misc = new PlayerMisc();
		misc.funTutorialState.Add((int)FeatureTutorial.Type.HeroAttributeUpgrade);
		LobbyNetworkManager.playerMisc.FromSFSObject(misc.ToSFSObject(), true);
		ISFSObject hero = Hero(2910, 2902);
		hero.PutInt("finalPowerFix", 1);
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(hero));
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 200);
		UIHeroLimitAttribute screen = BuildLimitScreen();
		HoldWindow(UIInfo.Hero_Limit_Attr_Panel, screen.gameObject).SetUIActive(0, 2910, UIInfo.Hero_Limit_Attr_Panel, false, true);

		Assert.Equal("200", screen.Lab_GoldNum.text);
		Assert.Equal("0", screen.Lab_LimitItemNum.text);
		Assert.Equal("Icon_LimitStone", screen.Spr_LimitItemIcon.spriteName);
		Assert.Equal("Icon_Warlord", screen.Spr_HeroIcon.spriteName);
		Assert.Equal("[ffffff]Warlord[-]", screen.Lab_HeroName.text);
		Assert.True(screen.UpgradeUnlockBtn.activeSelf);
		Assert.Equal(" ( Max 3% )", screen.attrLimitLabMax[0].text);
		Assert.Equal("200", screen.Lab_EvolveGoldCostNum.text);
		screen.OnClickEvolve();

		ISFSObject sent = SentOnce("Cs_Hero_Limit_Change");
		Assert.Equal(2910, sent.GetInt("heroDbSaveID"));
		Assert.Equal((int)Global.HeroAttribute.Battle_Attack, sent.GetInt("attrType"));
		Assert.Equal(0, sent.GetInt("attrItemId"));
		Reply("Sc_Item_Material", Obj(("material", Arr(Obj(("itemId", Global.LimitStoneItemId), ("itemCount", 1))))));
		screen.LimitItemCheckBox.GetComponent<UICheckbox>().isChecked = true;
		screen.OnClickUseItem();
		Assert.Equal("2%", screen.Lab_AttrUpNum.text);
		screen.OnClose();
		Assert.False(screen.gameObject.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The hero or army picker (window UI_SelectionHeroOrArmy) as its prefab wires it: the list with its animation,
	/// the hero part whose grid holds the row template (two hidden leading children), and the race icon and hero cell
	/// templates (icon, using, lock and new marks; the cell's button sends OnSwitchHero to the picker).
	/// </summary>
	static UISelectionHeroOrArmy BuildPicker()
	{
		GameObject go = new GameObject("SelectionHeroOrArmy");
		go.SetActive(false);
		UISelectionHeroOrArmy picker = go.AddComponent<UISelectionHeroOrArmy>();
		picker.ListObj = Child(go, "List");
		picker.ListObj.AddComponent<Animation>();
		picker.HeroObj = Child(picker.ListObj, "Hero");
		picker.ArmyObj = Child(picker.ListObj, "Army");
		picker.HeroGrid = Child(picker.HeroObj, "Grid").AddComponent<UIGrid>();
		picker.HeroLineGrid = Child(picker.HeroGrid.gameObject, "Line").AddComponent<UIGrid>();
		Child(picker.HeroLineGrid.gameObject, "Background");
		Child(picker.HeroLineGrid.gameObject, "Frame");
		picker.HeroRaceIconTemplete = Child(go, "RaceIcon");
		picker.HeroRaceIconTemplete.AddComponent<UISprite>();
		GameObject cell = picker.HeroTemplete = Child(go, "HeroCell");
		UIButtonMessage button = cell.AddComponent<UIButtonMessage>();
		button.target = go;
		button.functionName = "OnSwitchHero";
		cell.AddComponent<WalnutUiStructure>();
		foreach (string mark in new[] { "icon", "using", "lock" })
		{
			Child(cell, mark).AddComponent<UISprite>();
		}
		Child(cell, "new");
		return picker;
	}

	// The limit screen's hero button opens the picker on its hero list: every DB_Hero_Save row sorted by RACE into
	// five rows of three (races 20-24, the shipped heroes 2910 and 2920 in race 20 and 8702 in race 24), each row led
	// by the icon of the Nth distinct PORTRAIT among the units of the player's troops, here the shipped troops 28,
	// 216, 217, 218 and 21 in the order of their races (Icon 35820-35824). Heroes the player lacks are locked; the
	// cell of hero 8702 switches the limit screen to it (Icon 8802, the name of unit 7204) and the picker closes.
	[Fact]
	public void ThePickerListsTheHeroesByRaceAndAHerosCellSwitchesToIt()
	{
		PlayerMisc misc = new PlayerMisc();
		misc.funTutorialState.Add((int)FeatureTutorial.Type.HeroAttributeUpgrade);
		LobbyNetworkManager.playerMisc.FromSFSObject(misc.ToSFSObject(), true);
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2902), Hero(8702, 7204)));
		SFSArray troops = new SFSArray();
		foreach (int id in new[] { 28, 216, 217, 218, 21 })
		{
			int unit = VelbeRio.Table.TableManager.GetDBArmyTroopSaveByID(id).UnitAttributeId;
			troops.AddSFSObject(Obj(("id", (byte)id), ("en", (byte)1), ("uaid", (short)unit)));
		}
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(troops);
		UIHeroLimitAttribute screen = BuildLimitScreen();
		UISelectionHeroOrArmy picker = BuildPicker();
		UIManager manager = HoldWindow(UIInfo.Hero_Limit_Attr_Panel, screen.gameObject);
		UIManager.UIGroup group = new UIManager.UIGroup();
		group.id = UIInfo.UI_SelectionHeroOrArmy;
		group.rootObjList.Add(picker.gameObject);
		manager.m_groupList.Add(group);
		manager.SetUIActive(0, 2910, UIInfo.Hero_Limit_Attr_Panel, false, true);

		screen.gameObject.SendMessage("OnSelectHero");

		Assert.True(picker.HeroObj.activeSelf);
		List<string> icons = new List<string>();
		List<string> cells = new List<string>();
		for (int row = 1; row <= 5; row++)
		{
			Transform line = picker.HeroGrid.transform.GetChild(row);
			icons.Add(line.GetChild(2).GetComponent<UISprite>().spriteName);
			for (int i = 3; i < 6; i++)
			{
				WalnutUiStructure hero = line.GetChild(i).GetComponent<WalnutUiStructure>();
				cells.Add(hero.GetObj<UISprite>("icon").spriteName + " " + hero.GetComponent<UIButtonMessage>().strParam);
			}
		}
		Assert.Equal(new[] { "Icon_Race20", "Icon_Race21", "Icon_Race22", "Icon_Race23", "Icon_Race24" }, icons);
		Assert.Equal(new[] { "Icon_Warlord unlock|2910", "Icon_Hero2920 lock|2920", "Icon_Hero35801 lock|35801" }, cells.GetRange(0, 3));
		Assert.Equal("Icon_Hero35810 lock|35810", cells[11]);
		Assert.Equal(new[] { "Icon_Captain unlock|8702", "Icon_Hero35811 lock|35811", "Icon_Hero35812 lock|35812" }, cells.GetRange(12, 3));

		picker.HeroGrid.transform.GetChild(5).GetChild(3).GetComponent<UIButtonMessage>().OnClick();

		Assert.Equal("Icon_Captain", screen.Spr_HeroIcon.spriteName);
		Assert.Equal("[ffffff]Captain[-]", screen.Lab_HeroName.text);
		Assert.True(RunUntil(() => !picker.gameObject.activeSelf, 60));
		Assert.True(screen.gameObject.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A level 3 lord may hold two heroes, so the hero slot is offered at GameConfig 14's price; its buy asks the
	// server when the gems cover it and otherwise opens the gem shop (window 36).
	[Theory]
	[InlineData(100, true)]
	[InlineData(60, false)]
	public void TheHeroSlotCostsItsGemsAndIsBoughtOnlyWithThem(int hc, bool bought)
	{
		ManagersInScene();
		StartupStage.GlobalUi();
		BuildWaitingOverlay();
		// The warning prefab's gem-buy parts: the balance and the buy button's label and icon.
		Transform dialog = UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning");
		Child(dialog.FindChild("My_HC").gameObject, "Label").AddComponent<UILabel>();
		GameObject anchor = Child(dialog.FindChild("Grid_Buttons/Button_Buy").gameObject, "anchor");
		Child(anchor, "Label_OK").AddComponent<UILabel>();
		Child(anchor, "Icon").AddComponent<UISprite>();
		GameObject gemShop = new GameObject("GemShop");
		gemShop.SetActive(false);
		HoldWindow(36, gemShop);
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", hc), ("lordLv", 3)));
		LobbyNetworkManager.playerMisc.FromSFSObject(Misc());

		UIGlobalManager.Active.BuyHeroSlot();
		EngineLoop.RunFrames(2);

		Assert.True(StartupStage.DialogShows("Hero"));
		Assert.Equal("100", anchor.transform.FindChild("Label_OK").GetComponent<UILabel>().text);
		StartupStage.Press("Grid_Buttons/Button_Buy");
		Assert.Equal(bought ? 1 : 0, Sent(GameMessageDefine.CMD_Client_C_S_HCExchange_HeroSlot).Count);
		Assert.Equal(!bought, gemShop.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
