using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J30 Equipment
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

	// The shipped sword (Item 8201): a white level-1 weapon adding attack (EQAttributeExplain 1).
	static ISFSObject Sword(string uuid)
	{
		EquipItem sword = new EquipItem();
		sword.equipUuid = uuid;
		sword.id = 8201;
		sword.rank = (int)Global.EquipmentRank.White;
		sword.origLv = 1;
		sword.limitLv = 1;
		sword.mainProperty = (int)Global.EquipMainProperty.AP;
		sword.mpValue = 10;
		sword.equipPart = (int)Global.HeroEquipList.Weapon;
		SFSArray items = new SFSArray();
		items.AddSFSObject(sword.ToSFSObject());
		return Obj(("equipItemArray", items));
	}

	// A child of parent holding the parts its structure names ("name", or "name:L" label, ":S" sprite, ":G" grid,
	// ":D" slider, ":T" alpha tween; "a/b" nests b below a).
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
		screen.Obj_Refine = Holder(go, "Refine", "showObj moveStar");
		screen.Obj_Experience = Holder(go, "Experience", "exp:L expSlider:D lv:L lvObj expObj btnStrengthen");
		screen.Obj_Strengthen = Holder(go, "Strengthen", "itemGrid:G");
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

	// jobs.md §5 item 11: unwear goes out as the wear request with isWear false, and its own reply is handled.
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
