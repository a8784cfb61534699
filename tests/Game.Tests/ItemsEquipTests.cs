using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Equipment
public class ItemsEquipTests : ItemsTestBase
{
	static ISFSObject Equipment(params string[] uuids)
	{
		SFSArray items = new SFSArray();
		foreach (string uuid in uuids)
		{
			EquipItem item = new EquipItem();
			item.equipUuid = uuid;
			items.AddSFSObject(item.ToSFSObject());
		}
		return Obj(("equipItemArray", items));
	}

	// A hero's five slots as the server sends them ("slot,uuid", "0" for an empty slot), the weapon slot holding weapon.
	static string Slots(string weapon = "0")
	{
		return "0," + weapon + ",1,0,2,0,3,0,4,0";
	}

	// The shipped sword (Item 8201): a level-1 weapon of the rank given (white by default) adding attack
	// (EQAttributeExplain 1), 10 and 1 more per growth point, strengthened enforce times in this round.
	static EquipItem Piece(string uuid, Global.EquipmentRank rank = Global.EquipmentRank.White, int enforce = 0)
	{
		EquipItem sword = new EquipItem();
		sword.equipUuid = uuid;
		sword.id = 8201;
		sword.rank = (int)rank;
		sword.origLv = 1;
		sword.limitLv = 1;
		sword.mainProperty = (int)Global.EquipMainProperty.AP;
		sword.mpValue = 10;
		sword.mpEnforceRate = 1;
		sword.enforceTime = enforce;
		sword.totalEnforceTime = enforce;
		sword.equipPart = (int)Global.HeroEquipList.Weapon;
		return sword;
	}

	static ISFSObject Sword(string uuid)
	{
		SFSArray items = new SFSArray();
		items.AddSFSObject(Piece(uuid).ToSFSObject());
		return Obj(("equipItemArray", items));
	}

	// A child of parent holding the parts its structure names ("name", or "name:L" label, ":S" sprite, ":G" grid,
	// ":D" slider, ":T" alpha tween, ":A" animation, ":P" particles; "a/b" nests b below a).
	static GameObject Holder(GameObject parent, string name, string parts)
	{
		GameObject holder = Child(parent, name);
		holder.AddComponent<WalnutUiStructure>();
		foreach (string spec in parts.Split(' '))
		{
			string[] p = spec.Split(':');
			GameObject at = holder;
			foreach (string part in p[0].Split('/'))
			{
				Transform found = at.transform.FindChild(part);
				at = found != null ? found.gameObject : Child(at, part);
			}
			switch (p.Length > 1 ? p[1] : "")
			{
				case "L": at.AddComponent<UILabel>(); break;
				case "S": at.AddComponent<UISprite>(); break;
				case "G": at.AddComponent<UIGrid>(); break;
				case "D": at.AddComponent<UISlider>(); break;
				case "T": at.AddComponent<NGUITweenAlpha>(); break;
				case "A": at.AddComponent<Animation>(); break;
				case "P": at.AddComponent<ParticleSystem>(); break;
			}
		}
		return holder;
	}

	/// <summary>
	/// The equipment screen (window Equipment_intensify) as its prefab wires it, with the parts that listing a hero's
	/// pieces, choosing one and wearing it reach: the type boxes, the bag with its card, the piece's top, experience,
	/// attribute and refine panels, the normal panel's buttons and comparison, the strengthen and recast panels.
	/// </summary>
	static UIEquipment BuildEquipmentScreen()
	{
		GameObject go = new GameObject("Equipment");
		go.SetActive(false);
		UIEquipment screen = go.AddComponent<UIEquipment>();
		screen.Cb_Weapon = Child(go, "Weapon").AddComponent<UICheckbox>();
		screen.Cb_Armor = Child(go, "Armor").AddComponent<UICheckbox>();
		screen.Cb_Horn = Child(go, "Horn").AddComponent<UICheckbox>();
		screen.Cb_Flag = Child(go, "Flag").AddComponent<UICheckbox>();
		screen.Cb_Ornaments = Child(go, "Ornaments").AddComponent<UICheckbox>();
		screen.Lb_EquipSize = Child(go, "EquipSize").AddComponent<UILabel>();
		GameObject bag = Child(go, "Bag");
		bag.AddComponent<UIDraggablePanel>();
		bag.AddComponent<UIPanel>();
		screen.Grid_Item = Child(bag, "Grid").AddComponent<UIGrid>();
		screen.Obj_ItemFirst = Holder(go, "Item", "star star/Full:T refineNum:L refine equip itemIcon:S rank:S lock cross tutorial new select1 starAniObj:T");
		screen.Obj_ItemFirst.SetActive(false);
		screen.Obj_Empty = Child(go, "Empty");
		screen.Obj_Properties = Holder(go, "Properties", "lbRecast:L skillRow/skill:L prop1/extraProp1:L prop2/extraProp2:L prop3/extraProp3:L "
			+ "prop4/extraProp4:L mainProp:L maiPropValue:L lbStrengthenMaxNum:L lbStrengthenMax:L propGrid:G needLv:L score:L");
		Holder(screen.Obj_Properties, "needUnit", "InfoLabel:L InfoTitle InfoGroup armour clothes robe");
		screen.Obj_Property_Refine = Holder(go, "PropertyRefine", "refineTime:L btnRecast btnRecastDisable objAlert btnRefine refineStarObj "
			+ "refineStar1:T refineStar2:T refineStar3:T refinObj btnAccelerate");
		screen.Obj_Refine = Holder(go, "Refine", "showObj moveStar:A equipObj:A tips btnRefine icon:S rank:S name:L strengthenLv:L strengthenLv2:L "
			+ "needLv:L score:L mainProp:L maiPropValue:L skillRow/skill:L prop1/extraProp1:L prop2/extraProp2:L prop3/extraProp3:L "
			+ "prop4/extraProp4:L propGrid:G star1:T star2:T star3:T needGold:L needMetal:L needTime:L lbStrengthenMaxNum:L lbStrengthenMax:L particle:P");
		Holder(screen.Obj_Refine, "needUnit", "InfoLabel:L InfoTitle InfoGroup armour clothes robe");
		screen.Obj_Experience = Holder(go, "Experience", "exp:L expSlider:D lv:L lvObj expObj btnStrengthen");
		screen.Obj_Strengthen = Holder(go, "Strengthen", "chooseNum:L itemGrid:G costGold:L provideExp:L itemIcon:S rank:S topItemName:L "
			+ "score:L lbRecast:L lbStrengthenMaxNum:L lbStrengthenMax:L star refineNum:L exp:L level:L expSlider:D expUpdateTip:D mainProp:L "
			+ "maiPropValue:L skillRow/skill:L prop1/extraProp1:L prop2/extraProp2:L prop3/extraProp3:L prop4/extraProp4:L propGrid:G needLv:L ensure");
		Holder(screen.Obj_Strengthen, "needUnit", "InfoLabel:L InfoTitle InfoGroup armour clothes robe");
		GameObject material = Holder(screen.Obj_Strengthen, "material", "info empty icon:S rank:S needlevel:L score:L star refineNum:L name:L");
		Holder(material, "needUnit", "InfoLabel:L InfoTitle InfoGroup armour clothes robe");
		Holder(screen.Obj_Strengthen, "show", "slot1/item1:S slot2/item2:S slot3/item3:S slot4/item4:S slot5/item5:S slot6/item6:S "
			+ "empty1 empty2 empty3 empty4 empty5 empty6 rank1:S rank2:S rank3:S rank4:S rank5:S rank6:S main:S mainRank:S other:A end:P");
		// The material bag's card, the first child of its grid.
		Holder(screen.Obj_Strengthen.GetComponent<WalnutUiStructure>().GetObj<GameObject>("itemGrid"), "Item",
			"tutorial star refineNum:L icon:S rank:S lock cross select");
		screen.Obj_Normal = Holder(go, "Normal", "btnEquip btnUnEquip star refineNum:L enableEquip disableEquip saleNum:L saleNum2:L "
			+ "enableSale saleObj warn recast recastStep1 recastStep2");
		Holder(screen.Obj_Normal, "info", "info:L contrast combat:L survival:L armyCombat:L armySurvival:L");
		screen.Obj_TopItem = Holder(go, "TopItem", "rank:S icon:S name:L");
		screen.Obj_CheckBox = Holder(go, "CheckBox", "weaponNew armorNew hornNew flagNew ornamentsNew weaponNewNum:L armorNewNum:L "
			+ "hornNewNum:L flagNewNum:L ornamentsNewNum:L");
		screen.Obj_StrengthenMaterial = Holder(go, "StrengthenMaterial", "btnCost btnRefine");
		screen.Obj_Recast = Holder(go, "Recast", "tip btnTip equipInfo/Cost equipInfo/Item/BG_Flag warn show");
		screen.Obj_Hero = Child(go, "Hero");
		screen.Sp_HeroIcon = Child(screen.Obj_Hero, "Icon").AddComponent<UISprite>();
		screen.equipConfirmTutorialArrow = Child(go, "ConfirmArrow");
		screen.equipCloseTutorialArrow = Child(go, "CloseArrow");
		screen.equipEnhanceArrow = Child(go, "EnhanceArrow");
		screen.equipEnhanceConfirmArrow = Child(go, "EnhanceConfirmArrow");
		return screen;
	}

	// The hero panel opens the screen on a hero's weapons; the bag lists the shipped sword, which the hero's job
	// (Unit_Attribute 2902: job 29, EquipmentJobSetting 3001's JOB_29) can wear; choosing it and pressing wear sends
	// the wear, and the server's reply shows it worn with the unwear button. The close button closes the window the
	// hero panel opened.
	[Fact]
	public void TheWearButtonSendsTheChosenPieceAndTheReplyShowsItWorn()
	{
		StartupStage.GlobalUi();
		BuildWaitingOverlay();
		ManagersInScene();
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2902, Slots())));
		LobbyNetworkManager.playerEquip.FromSFSObject(Sword("eq-1"));
		UIEquipment screen = BuildEquipmentScreen();
		OpenWindow(UIInfo.Equipment_intensify, screen.gameObject);
		screen.ShowEquipmentByType(Global.HeroEquipList.Weapon, LobbyNetworkManager.playerHero.GetHeroByDbSaveId(2910));

		GameObject card = screen.Grid_Item.transform.FindChild("Item_eq-1").gameObject;
		Assert.False(card.GetComponent<WalnutUiStructure>().GetObj<GameObject>("cross").activeSelf);
		UIEventListener.Get(card).onClick(card);
		Assert.Equal(Global.GetString(8201), screen.Obj_TopItem.GetComponent<WalnutUiStructure>().GetObj<UILabel>("name").text);
		screen.gameObject.SendMessage("WearEquipment");

		ISFSObject sent = SentOnce("Cs_Equip_Wear");
		Assert.Equal("eq-1", sent.GetUtfString("equipUuid"));
		Assert.Equal(2910, sent.GetInt("heroSaveId"));
		Assert.True(sent.GetBool("isWear"));

		Reply("Sc_Equip_Wear", Obj(("playerHero", Arr(Hero(2910, 2902, Slots("eq-1"))))));

		Assert.Equal(2910, LobbyNetworkManager.playerHero.FindHeroDbSaveIdWhoEquip("eq-1"));
		card = screen.Grid_Item.transform.FindChild("Item_eq-1").gameObject;
		Assert.True(card.GetComponent<WalnutUiStructure>().GetObj<GameObject>("equip").activeSelf);
		Assert.True(screen.Obj_Normal.GetComponent<WalnutUiStructure>().GetObj<GameObject>("btnUnEquip").activeSelf);
		screen.gameObject.SendMessage("OnBtnClose");
		Assert.False(screen.gameObject.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>The hero panel's path: the screen opened on hero 2910's weapons with these pieces in the bag, for a lord of
	/// level 1 (gold cap 10000, metal cap 5000) with the exchange offer's parts on the global UI.</summary>
	static UIEquipment OpenOnWeapons(params EquipItem[] pieces)
	{
		StartupStage.GlobalUi();
		StartupStage.GemBuyParts();
		BuildWaitingOverlay();
		ManagersInScene();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("lordLv", 1)));
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2902, Slots())));
		SFSArray items = new SFSArray();
		foreach (EquipItem piece in pieces)
		{
			items.AddSFSObject(piece.ToSFSObject());
		}
		LobbyNetworkManager.playerEquip.FromSFSObject(Obj(("equipItemArray", items)));
		UIEquipment screen = BuildEquipmentScreen();
		OpenWindow(UIInfo.Equipment_intensify, screen.gameObject);
		screen.ShowEquipmentByType(Global.HeroEquipList.Weapon, LobbyNetworkManager.playerHero.GetHeroByDbSaveId(2910));
		return screen;
	}

	// A card of the grid pressed as the user taps it.
	static void Tap(UIGrid grid, string uuid)
	{
		GameObject card = grid.transform.FindChild("Item_" + uuid).gameObject;
		UIEventListener.Get(card).onClick(card);
	}

	static T Part<T>(GameObject holder, string name) where T : Object
	{
		return holder.GetComponent<WalnutUiStructure>().GetObj<T>(name);
	}

	// The screen's action with too little of a resource: the exchange dialog offers the shortfall and nothing is sent.
	static void RefusedWithTheOffer(UIEquipment screen, string action, string offer, string cmd)
	{
		screen.gameObject.SendMessage(action);
		EngineLoop.RunFrames(2);
		Assert.True(StartupStage.DialogShows("Quick_Buy"));
		Assert.EndsWith("\n" + offer, UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning/Label_Content").GetComponent<UILabel>().text);
		Assert.Empty(Sent(cmd));
	}

	// Strengthening sw-1 (white, level 1) with a white level-1 piece: the material gives 100 exp (EquipmentProvideExp 1)
	// for 50 gold (EQMainAttrLvUp 1's 50 gold per 100 exp), the attack grows 2 a step, 16 after the round's three
	// steps. The first step needs 100 exp (EquipmentLvUpNeedExp 1: white's base 100 times RATIO_1's 1), so the
	// material previews one step, with the next one's 200 (RATIO_2's 2) ahead. Ten gold is too little: the gold is
	// offered for gems and nothing is sent; with enough the enforce is sent. Once the server's reply has the sword one
	// step up and the show has played, the bar reads 0/200 and a second material previews no step.
	[Fact]
	public void StrengtheningShowsTheMaterialsExpItsCostAndTheAttackReachedAndIsSentOnlyWithTheGold()
	{
		UIEquipment screen = OpenOnWeapons(Piece("sw-1"), Piece("m-1"), Piece("m-2"));
		// The exp label keeps its format in a language row (LabelString), as the prefab's does; "+{0}" here.
		Part<UILabel>(screen.Obj_Strengthen, "provideExp").gameObject.AddComponent<LabelString>().m_languageId = 289;
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 10);
		Tap(screen.Grid_Item, "sw-1");
		screen.gameObject.SendMessage("ShowStrengthenItem");
		Assert.True(screen.Obj_Strengthen.activeSelf);
		Assert.Equal("16.0", Part<UILabel>(screen.Obj_Strengthen, "lbStrengthenMaxNum").text);
		Assert.Equal("0/100", Part<UILabel>(screen.Obj_Strengthen, "exp").text);

		Tap(Part<UIGrid>(screen.Obj_Strengthen, "itemGrid"), "m-1");
		Assert.Equal("+100", Part<UILabel>(screen.Obj_Strengthen, "provideExp").text);
		Assert.Equal("50", Part<UILabel>(screen.Obj_Strengthen, "costGold").text);
		Assert.StartsWith("10.0 [00ff00]+", Part<UILabel>(screen.Obj_Strengthen, "maiPropValue").text);
		Assert.Equal("0/3 [00ff00]+1[-]", Part<UILabel>(screen.Obj_Strengthen, "level").text);
		Assert.Equal("0/200", Part<UILabel>(screen.Obj_Strengthen, "exp").text);

		RefusedWithTheOffer(screen, "StrengthenItem", "40 " + Global.GetString(9311), "Cs_EquipEnforce");

		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 1000);
		screen.gameObject.SendMessage("StrengthenItem");
		ISFSObject sent = SentOnce("Cs_EquipEnforce");
		Assert.Equal("sw-1", sent.GetUtfString("equipUuid"));
		Assert.Equal(new[] { "m-1" }, sent.GetUtfStringArray("extraUuid"));

		EquipItem strengthened = Piece("sw-1", Global.EquipmentRank.White, 1);
		strengthened.mpValue = 12;
		SFSArray left = new SFSArray();
		left.AddSFSObject(strengthened.ToSFSObject());
		left.AddSFSObject(Piece("m-2").ToSFSObject());
		Reply("Sc_EquipEnforce", Obj(("auto", false), ("playerEquip", Obj(("equipItemArray", left)))));
		// The show takes 3 s (its particles at 2 s, its end a second later), the bar's fill a second per step.
		EngineLoop.RunFrames(360);
		Assert.Equal("0/200", Part<UILabel>(screen.Obj_Strengthen, "exp").text);
		Assert.Equal("1/3", Part<UILabel>(screen.Obj_Strengthen, "level").text);

		Tap(Part<UIGrid>(screen.Obj_Strengthen, "itemGrid"), "m-2");
		Assert.Equal("+100", Part<UILabel>(screen.Obj_Strengthen, "provideExp").text);
		Assert.Equal("100/200", Part<UILabel>(screen.Obj_Strengthen, "exp").text);
		Assert.Equal("1/3", Part<UILabel>(screen.Obj_Strengthen, "level").text);
		Assert.Equal("12.0", Part<UILabel>(screen.Obj_Strengthen, "maiPropValue").text);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Choosing a piece shows the metal it breaks down into (EquipmentDecompose 1 → drop 37700: 20 metal); breaking it
	// down, once confirmed, is asked of the server.
	[Fact]
	public void ChoosingAPieceShowsItsMetalYieldAndDecomposingItIsSent()
	{
		UIEquipment screen = OpenOnWeapons(Piece("sw-1"));
		Part<UILabel>(screen.Obj_Normal, "saleNum").text = "{0}";
		Tap(screen.Grid_Item, "sw-1");
		Assert.Equal("20", Part<UILabel>(screen.Obj_Normal, "saleNum").text);
		Assert.Equal("20", Part<UILabel>(screen.Obj_Normal, "saleNum2").text);

		screen.gameObject.SendMessage("DisassembleEquipment");
		Assert.True(Part<GameObject>(screen.Obj_Normal, "warn").activeSelf);
		screen.gameObject.SendMessage("EnsureDecompose");
		Assert.Equal("sw-1", SentOnce("Cs_Equip_Decompose").GetUtfString("equipUuid"));
		Assert.Contains(Global.GetString(24353), StartupStage.Alerts());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A green piece strengthened through its round opens the refine window at RefinePrice 1's price times GameConfig
	// 73/74's green factor (1.5): 1500 gold, 750 metal, an hour. With 100 metal the metal is offered for gems and
	// nothing is sent; with enough, and a free order slot, the refine is sent.
	[Fact]
	public void TheRefineWindowAsksItsPriceAndTheRefineIsSentOnlyWithTheMetal()
	{
		UIEquipment screen = OpenOnWeapons(Piece("sw-2", Global.EquipmentRank.Green, 3));
		LobbyNetworkManager.playerCommandSlot.FromSFSArray(Arr(Obj(("slotIndex", 1))));
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 2000);
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.METAL, 100);
		Tap(screen.Grid_Item, "sw-2");
		Assert.True(Part<GameObject>(screen.Obj_Property_Refine, "btnRefine").activeSelf);
		screen.gameObject.SendMessage("RefineEquip");
		Assert.True(screen.Obj_Refine.activeSelf);
		Assert.True(Part<GameObject>(screen.Obj_Refine, "btnRefine").activeSelf);
		Assert.Equal("1500", Part<UILabel>(screen.Obj_Refine, "needGold").text);
		Assert.Equal("750", Part<UILabel>(screen.Obj_Refine, "needMetal").text);
		Assert.Equal("01:00:00", Part<UILabel>(screen.Obj_Refine, "needTime").text);

		RefusedWithTheOffer(screen, "BeginRefineEquip", "650 " + Global.GetString(9314), "Cs_Equip_Refine");

		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.METAL, 1000);
		screen.gameObject.SendMessage("BeginRefineEquip");
		Assert.Equal("sw-2", SentOnce("Cs_Equip_Refine").GetUtfString("equipUuid"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The equipment tip (window Member_Equipment_Tips) as its prefab wires it, loaded (awake) and hidden: the piece's icon,
	/// frame, name, score and level, its unit needs, main attribute, strengthen and refine parts, the four extra
	/// attribute rows with their labels in their grid, the skill row and the panel's animation.
	/// </summary>
	static UIEquipTips BuildTip()
	{
		GameObject go = new GameObject("EquipTips");
		UIEquipTips tip = go.AddComponent<UIEquipTips>();
		tip.animation = go.AddComponent<Animation>();
		tip.EquipIcon = Child(go, "Icon").AddComponent<UISprite>();
		tip.EquipFrame = Child(go, "Frame").AddComponent<UISprite>();
		tip.EquipName = Child(go, "Name").AddComponent<UILabel>();
		tip.EquipScroe = Child(go, "Score").AddComponent<UILabel>();
		tip.EquipLv = Child(go, "Level").AddComponent<UILabel>();
		tip.EquipRaceObj = Holder(go, "needUnit", "InfoLabel:L InfoTitle InfoGroup armour clothes robe");
		tip.EquipMPName = Child(go, "MainProp").AddComponent<UILabel>();
		tip.EquipMPValue = Child(go, "MainPropValue").AddComponent<UILabel>();
		tip.EquipStrengthenMax = Child(go, "StrengthenMax").AddComponent<UILabel>();
		tip.EquipStrengthenMaxNum = Child(go, "StrengthenMaxNum").AddComponent<UILabel>();
		tip.EquipRefineStarObj = Child(go, "RefineStar");
		tip.EquipRefineStarNum = Child(tip.EquipRefineStarObj, "Num").AddComponent<UILabel>();
		tip.EquipStrengthenObj = Holder(go, "Strengthen", "exp:L expSlider:D lv:L lvObj expObj");
		tip.LbRecast = Child(go, "Recast").AddComponent<UILabel>();
		tip.EquipExPGrid = Child(go, "ExtraProps").AddComponent<UIGrid>();
		tip.ExPObj1 = Child(tip.EquipExPGrid.gameObject, "Prop1");
		tip.ExPObj2 = Child(tip.EquipExPGrid.gameObject, "Prop2");
		tip.ExPObj3 = Child(tip.EquipExPGrid.gameObject, "Prop3");
		tip.ExPObj4 = Child(tip.EquipExPGrid.gameObject, "Prop4");
		tip.ExPLable1 = Child(tip.ExPObj1, "Label").AddComponent<UILabel>();
		tip.ExPLable2 = Child(tip.ExPObj2, "Label").AddComponent<UILabel>();
		tip.ExPLable3 = Child(tip.ExPObj3, "Label").AddComponent<UILabel>();
		tip.ExPLable4 = Child(tip.ExPObj4, "Label").AddComponent<UILabel>();
		tip.SkillObj = Child(tip.EquipExPGrid.gameObject, "Skill");
		tip.SkillLable = Child(tip.SkillObj, "Label").AddComponent<UILabel>();
		go.SetActive(false);
		return tip;
	}

	// A sword whose server-rolled extra attribute is a 5 point crit rate (Global.EquipmentExtraProperty 104) shows, in its
	// tip, the line of EQAttributeExplain 104 (Languages 38433) with its value, and no other extra row.
	[Fact]
	public void APieceWithACritRateExtraShowsItsLineInTheTip()
	{
		EquipItem sword = Piece("sw-1");
		sword.extraProperty1 = (int)Global.EquipmentExtraProperty.Battle_CritRate;
		sword.ep1Value = 5;
		UIEquipTips tip = BuildTip();
		HoldWindow(UIInfo.Member_Equipment_Tips, tip.gameObject);

		UIEquipTips.Active.ShowEquip(sword);

		Assert.True(tip.gameObject.activeSelf);
		Assert.True(tip.ExPObj1.activeSelf);
		Assert.Equal("Hero crit rate +5%", tip.ExPLable1.text);
		Assert.False(tip.ExPObj2.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Unwear goes out as the wear request with isWear false, and its own reply is handled.
	[Fact]
	public void UnwearIsSentAsWearWithIsWearFalseAndItsReplyReplacesTheHeroes()
	{
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2901, "1,eq-1")));

		NetworkEquip.SendEquipUnWear("eq-1", 2910);
		Assert.False(SentOnce("Cs_Equip_Wear").GetBool("isWear"));
		Assert.Empty(Sent("Cs_Equip_UnWear"));

		Reply("Sc_Equip_UnWear", Obj(("playerHero", Arr(Hero(2910, 2901)))));

		Assert.False(LobbyNetworkManager.playerHero.CheckSomeHeroUseEquip("eq-1"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData("Sc_Equip_Wear")]
	[InlineData("Sc_Equip_UnWear")]
	public void AWearReplyWithoutHeroesLeavesTheHeroesAlone(string reply)
	{
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2901, "1,eq-1")));

		Reply(reply, Obj(("playerHero", Arr())));

		Assert.True(LobbyNetworkManager.playerHero.CheckSomeHeroUseEquip("eq-1"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void EnforceSendsTheMaterialsAndTheReplyReplacesTheEquipment()
	{
		LobbyNetworkManager.playerEquip.FromSFSObject(Equipment("eq-1", "m-1", "m-2"));
		PlayerEquip equip = LobbyNetworkManager.playerEquip;

		NetworkEquip.SendEquipEnforce(equip.GetEquipItemByUuid("eq-1"),
			new List<EquipItem> { equip.GetEquipItemByUuid("m-1"), equip.GetEquipItemByUuid("m-2") }, true);
		ISFSObject sent = SentOnce("Cs_EquipEnforce");
		Assert.Equal("eq-1", sent.GetUtfString("equipUuid"));
		Assert.Equal(new[] { "m-1", "m-2" }, sent.GetUtfStringArray("extraUuid"));
		Assert.True(sent.GetBool("auto"));

		Reply("Sc_EquipEnforce", Obj(("auto", true), ("playerEquip", Equipment("eq-1"))));

		Assert.Single(LobbyNetworkManager.playerEquip.GetEquipList());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData("Sc_PlayerEquip_Update")]
	[InlineData("Sc_Equip_Decompose")]
	public void EquipmentRepliesReplaceTheEquipment(string reply)
	{
		LobbyNetworkManager.playerEquip.FromSFSObject(Equipment("eq-1", "eq-2"));

		Reply(reply, Obj(("playerEquip", Equipment("eq-2", "eq-3"))));

		Assert.Null(LobbyNetworkManager.playerEquip.GetEquipItemByUuid("eq-1"));
		Assert.NotNull(LobbyNetworkManager.playerEquip.GetEquipItemByUuid("eq-3"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void RefineReplySetsTheEquipmentAndItsCommandSlot()
	{
		LobbyNetworkManager.playerEquip.FromSFSObject(Equipment("eq-1"));
		LobbyNetworkManager.playerCommandSlot.FromSFSArray(Arr(Obj(("slotIndex", 1))));

		Reply("Sc_Equip_Refine", Obj(("playerEquip", Equipment("eq-1", "eq-4")),
			("commandSlot", Obj(("slotIndex", 1), ("isUse", 1), ("strParam1", "eq-1")))));

		Assert.NotNull(LobbyNetworkManager.playerEquip.GetEquipItemByUuid("eq-4"));
		Assert.Equal("eq-1", LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(1).strParam1);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ARefineReplyWithoutItsCommandSlotChangesNoEquipment()
	{
		LobbyNetworkManager.playerEquip.FromSFSObject(Equipment("eq-1"));

		Reply("Sc_Equip_Refine", Obj(("playerEquip", Equipment("eq-4"))));

		Assert.NotNull(LobbyNetworkManager.playerEquip.GetEquipItemByUuid("eq-1"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData("decompose", "Cs_Equip_Decompose")]
	[InlineData("refine", "Cs_Equip_Refine")]
	[InlineData("notNew", "Cs_EquipNotNew")]
	[InlineData("recast", "Cs_EquipRecast")]
	public void EquipmentOrdersNameTheEquipment(string order, string cmd)
	{
		switch (order)
		{
			case "decompose": NetworkEquip.SendEquipDecompose("eq-9"); break;
			case "refine": NetworkEquip.SendEquipRefine("eq-9"); break;
			case "notNew": NetworkEquip.SendEquipNotNew("eq-9"); break;
			default: NetworkEquip.SendEquipRecast("eq-9", 2910, true); break;
		}

		Assert.Equal("eq-9", SentOnce(cmd).GetUtfString("equipUuid"));
	}
}
