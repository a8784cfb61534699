using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Shop, gifts, codes
public class ItemsShopTests : ItemsTestBase
{
	// Shop 3201: a hot package of one item (ShopItem 3201, a 3-day shield for 80 gems).
	static ISFSObject ShopBuy(bool ok)
	{
		PlayerRes res = new PlayerRes();
		res.SetResNum(PlayerRes.RES_TYPE.STONE, 900);
		return Obj(("IsOK", ok), ("ShopId", 3201), ("ShopCd", "3201,86400"),
			("pInfo", Obj(("hc", 400))), ("pRes", res.ToSFSObject()),
			("pPrivilege", Obj(("vipLevel", 2), ("privilegedata", "3,2,7,1"))),
			("pMisc", Misc(chargeCount: 6)),
			("pItemMaterials", Obj(("material", Arr(Obj(("itemId", 3170), ("itemCount", 9)))))),
			("pMonthCard", Obj(("endTime", 123456))));
	}

	/// <summary>A VIP 0 player with the gems, who has made a first charge or not (firstCharge).</summary>
	static void StartWith(int hc, bool charged = false)
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", hc)));
		LobbyNetworkManager.playerPrivilege.FromSFSObject(Obj(("vipLevel", 0)));
		LobbyNetworkManager.playerMisc.FromSFSObject(Misc(firstCharge: charged));
		LobbyNetworkManager.playerMonthCard.FromSFSObject(Obj(("endTime", 0)));
	}

	/// <summary>
	/// The shop (window 28) opened on a package as a link to it opens it, the gem shop (window 36) held beside it.
	/// </summary>
	static UiShop OpenShopAt(int packageId, GameObject gemShop)
	{
		UiShop shop = BuildShop();
		UIManager manager = HoldWindow(28, shop.gameObject);
		UIManager.UIGroup gems = new UIManager.UIGroup();
		gems.id = 36;
		gems.rootObjList.Add(gemShop);
		manager.m_groupList.Add(gems);
		manager.SetUIActive(packageId, 1, 28, false, true);
		EngineLoop.RunFrames(4);
		return shop;
	}

	static GameObject ClosedGemShop()
	{
		GameObject gemShop = new GameObject("GemShop");
		gemShop.SetActive(false);
		return gemShop;
	}

	// The hot tab lists the package with its gem price and count; its buy checks the gems (short of them, it opens the gem
	// shop), then asks for a confirm that names it, and the confirm buys it.
	[Fact]
	public void APackageIsBoughtAndTheReplyAppliesEveryPlayerPart()
	{
		BuildWaitingOverlay();
		ManagersInScene();
		StartupStage.GlobalUi();
		// The warning prefab's purchase confirm: the package's text, icon, tags, resource icon, count and short info.
		Transform confirm = UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning/Shop_Confirm");
		Child(confirm.gameObject, "Label").AddComponent<UILabel>();
		GameObject info = Child(confirm.gameObject, "Item_Info1");
		Child(info, "Item_Icon").AddComponent<UISprite>();
		GameObject tags = Child(info, "SalesTag");
		foreach (string tag in new[] { "BG_Special", "Label_Off", "Label_Hot" })
		{
			Child(tags, tag);
		}
		GameObject resIcon = Child(info, "Resource_Icon");
		resIcon.AddComponent<WalnutUiStructure>();
		Child(resIcon, UiShop.ItemType.Shield.ToString());
		Child(info, "Resource_BG").AddComponent<WalnutUiStructure>();
		Child(info, "Label_Num").AddComponent<UILabel>();
		Child(info, "Label_Short_Info").AddComponent<UILabel>();
		StartWith(79);
		GameObject gemShop = ClosedGemShop();
		UiShop shop = OpenShopAt(3201, gemShop);

		WalnutUiStructure card = Assert.Single(ShownCards(shop));
		Assert.Equal("80", card.GetObj<UILabel>("PackageCostNumber").text);
		Assert.Equal(string.Format(Global.GetString(4809), 3), card.GetObj<UILabel>("PackageItemNum").text);
		card.GetObj<UIButtonMessage>("ButtonBuy").OnClick();
		EngineLoop.RunFrames(2);
		Assert.True(gemShop.activeSelf);
		Assert.False(StartupStage.DialogShows("Shop_Confirm"));
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 100)));
		card.GetObj<UIButtonMessage>("ButtonBuy").OnClick();
		EngineLoop.RunFrames(2);
		Assert.True(StartupStage.DialogShows("Shop_Confirm"));
		Assert.Equal(Global.GetString(8209), confirm.FindChild("Label").GetComponent<UILabel>().text);
		StartupStage.Press("Grid_Buttons/Button_1OK");
		ISFSObject sent = SentOnce("Cs_Buy_Shop_Package");
		Assert.Equal(3201, sent.GetInt("id"));
		Assert.False(sent.ContainsKey("IapPlateForm"));

		Reply("Sc_SHOP_BUY", ShopBuy(true));

		Assert.Equal(400, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(900, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.STONE));
		Assert.Equal(2, LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel());
		Assert.Equal(1, LobbyNetworkManager.playerPrivilege.privilegedata[7]);
		Assert.Equal(6, LobbyNetworkManager.playerMisc.chargeCount);
		Assert.Equal(86400, LobbyNetworkManager.playerMisc.ShopCd[3201]);
		Assert.Equal(9, PlayerItem.Inst.GetMaterialNumByID(3170));
		Assert.Equal(123456, LobbyNetworkManager.playerMonthCard.endTime);
		EngineLoop.RunFrames(30);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Short of a package's gem price (Shop 8201: a day's shield for ShopItem 8201's 50 gems), its buy opens the gem
	// shop instead of the purchase confirm.
	[Fact]
	public void APackageShortOfItsGemsOpensTheGemShop()
	{
		ManagersInScene();
		StartupStage.GlobalUi();
		StartWith(20);
		GameObject gemShop = ClosedGemShop();
		UiShop shop = OpenShopAt(8201, gemShop);

		WalnutUiStructure card = Assert.Single(ShownCards(shop));
		Assert.Equal(Global.GetString(8210), card.GetObj<UILabel>("PackageName").text);
		Assert.Equal("50", card.GetObj<UILabel>("PackageCostNumber").text);
		card.GetObj<UIButtonMessage>("ButtonBuy").OnClick();
		EngineLoop.RunFrames(2);

		Assert.True(gemShop.activeSelf);
		Assert.False(StartupStage.DialogShows("Shop_Confirm"));
		Assert.Empty(Sent("Cs_Buy_Shop_Package"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The ancient tower's command-point buy opens the shop on Shop 121, the building resources' command-point package
	// (ShopItem 121: 20 points, one per gem), and hides the tower: a level-1 lord (20 points at most) holding 5, just
	// restored, may buy 15 of them, for 15 gems.
	[Fact]
	public void TheTowerCommandPointBuyOpensTheShopOnTheCommandPointPackage()
	{
		StartWith(100);
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 100), ("lordLv", 1), ("commandPoint", 5),
			("commandPointLastTime", (int)Global.GetCurServerTime())));
		UiShop shop = BuildShop();
		HoldWindow(28, shop.gameObject);
		GameObject towerGo = new GameObject("AncientTower");
		UIAncientTower tower = towerGo.AddComponent<UIAncientTower>();
		tower.cameraUI = towerGo.AddComponent<Camera>();
		// The tower's command-point widget: its count, restore time and buy button.
		tower.commandObj = Child(towerGo, "Command");
		tower.commandObj.AddComponent<WalnutUiStructure>();
		Child(tower.commandObj, "timeObj");
		Child(tower.commandObj, "timeLabel").AddComponent<UILabel>();
		Child(tower.commandObj, "numLabel").AddComponent<UILabel>();
		UIButtonMessage buy = Child(tower.commandObj, "buyObj").AddComponent<UIButtonMessage>();
		buy.target = towerGo;
		buy.functionName = "OnBuyCommand";
		EngineLoop.RunFrames(1);

		buy.OnClick();
		EngineLoop.RunFrames(4);

		Assert.False(tower.cameraUI.enabled);
		WalnutUiStructure card = Assert.Single(ShownCards(shop));
		Assert.Equal("121", card.GetObj<UIButtonMessage>("ButtonBuy").strParam.Split('|')[0]);
		Assert.True(card.GetObj<GameObject>("HightLightMark").activeSelf);
		Assert.Equal("Command Points", card.GetObj<UILabel>("PackageName").text);
		Assert.Equal("x 15", card.GetObj<UILabel>("PackageItemNum").text);
		Assert.Equal("15", card.GetObj<UILabel>("PackageCostNumber").text);
		Assert.Equal("5", shop.ResourceViewer[(int)UiShop.ItemType.CommandPoint].GetComponentInChildren<UILabel>().text);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The item shop (window 70) as its prefab wires it: each widget field holds a child of its name, the labels with
	/// their label, the potions' enabled buy buttons with their button message; the assistant skill change panel, a popup,
	/// stands hidden.
	/// </summary>
	static UIItemShop BuildItemShop()
	{
		GameObject go = new GameObject("ItemShop");
		go.SetActive(false);
		UIItemShop itemShop = go.AddComponent<UIItemShop>();
		foreach (System.Reflection.FieldInfo field in typeof(UIItemShop).GetFields())
		{
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(itemShop, Child(go, field.Name));
			}
			else if (field.FieldType == typeof(UILabel))
			{
				field.SetValue(itemShop, Child(go, field.Name).AddComponent<UILabel>());
			}
		}
		foreach (GameObject buy in new[] { itemShop.HpSingleEnableBtnObj, itemShop.HpPackageEnableBtnObj,
			itemShop.MpSingleEnableBtnObj, itemShop.MpPackageEnableBtnObj })
		{
			buy.AddComponent<UIButtonMessage>().target = go;
		}
		itemShop.ChangeAssistantSkillPanel.SetActive(false);
		return itemShop;
	}

	// The item shop shows the potions (Items 62000 and 62100, 50 held at most) with the four gem offers of Shops 300-303:
	// one potion for 5 gems, ten for 45. A player holding 45 health potions may buy one more but not ten.
	[Fact]
	public void TheItemShopShowsThePotionsAndTheirOffers()
	{
		StartWith(100);
		PlayerItem.Inst.MaterialFromSFSObject(Obj(("material", Arr(Obj(("itemId", Global.HpPointItemId), ("itemCount", 45))))));
		UIItemShop itemShop = BuildItemShop();

		OpenWindow(70, itemShop.gameObject);
		EngineLoop.RunFrames(2);

		Assert.Equal("Health potion", itemShop.HpItemName.text);
		Assert.Equal("Energy potion", itemShop.SpItemName.text);
		Assert.Equal("45", itemShop.HpItemNum.text);
		Assert.Equal(new[] { "+1", "5", "+10", "45" }, new[] { itemShop.HpSingleEnableDesc.text, itemShop.HpSingleEnablePrice.text,
			itemShop.HpPackageDisableDesc.text, itemShop.HpPackageDisablePrice.text });
		Assert.Equal(new[] { "+1", "5", "+10", "45" }, new[] { itemShop.MpSingleEnableDesc.text, itemShop.MpSingleEnablePrice.text,
			itemShop.MpPackageEnableDesc.text, itemShop.MpPackageEnablePrice.text });
		Assert.True(itemShop.HpSingleEnableBtnObj.activeSelf);
		Assert.False(itemShop.HpPackageEnableBtnObj.activeSelf);
		Assert.True(itemShop.MpPackageEnableBtnObj.activeSelf);
		Assert.Equal("300", itemShop.HpSingleEnableBtnObj.GetComponent<UIButtonMessage>().strParam);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The assistant part: the turret at level 2 (BuildingBase 8912) equips the arrow volley (Item 62500, 100 metal each), the
	// cure fountain (8921) the cure (62600). The turret's achievement (9602, GameConfig 90) is done, the fountain's (9603,
	// 30 wins) is not. With two volleys unlocked at level 2 the turret's item may be changed.
	[Fact]
	public void TheItemShopShowsTheTurretsAndTheFountainsItems()
	{
		StartWith(100);
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 100), ("lordLv", 10)));
		LobbyNetworkManager.playerCity.FromSFSArray(Arr(CombatTest.Foothold(5, 8912), CombatTest.Foothold(6, 8921)));
		ISFSObject misc = Misc();
		misc.PutUtfString("buildEquipItem", "5,62500,6,62600");
		LobbyNetworkManager.playerMisc.FromSFSObject(misc);
		PlayerItem.Inst.MaterialFromSFSObject(Obj(("material", Arr(Obj(("itemId", 62500), ("itemCount", 3))))));
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.METAL, 500);
		Reply("Sc_Achievement", Obj(("doing", new int[0]), ("done", new[] { 9602 }), ("dyndata", "")));
		UIItemShop itemShop = BuildItemShop();

		OpenWindow(70, itemShop.gameObject);
		EngineLoop.RunFrames(2);
		itemShop.OnArrowPlus();

		Assert.True(itemShop.turretUnlock.activeSelf);
		Assert.False(itemShop.turretLock.activeSelf);
		Assert.Equal(new[] { "Arrow volley", "Lv.1", "3", "x 1", "100" }, new[] { itemShop.ArrowItemName.text, itemShop.ArrowItemLv.text,
			itemShop.ArrowItemNum.text, itemShop.ArrowBuyNum.text, itemShop.ArrowCostNumEnable.text });
		Assert.True(itemShop.ArrowBuyBtnEnable.activeSelf);
		Assert.True(itemShop.AssistantArrowChangeBtn.activeSelf);
		Assert.True(itemShop.curefountainLock.activeSelf);
		Assert.Equal("Win 30 battles to open the cure fountain", itemShop.curefountainUnlockLabel.text);
		Assert.Equal(new[] { "Healing spring", "0" }, new[] { itemShop.CureItemName.text, itemShop.CureItemNum.text });
		Assert.False(itemShop.AssistantCureChangeBtn.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
		PlayerAchievement.Inst.done.Clear();
		LobbyNetworkManager.playerCity.FromSFSArray(new SFSArray());
		LobbyNetworkManager.playerMisc.UpdateBuildEquipItem(string.Empty);
	}

	// A territory with the turret (level 2, volley 62500 equipped) and no cure fountain: the change panel's chosen volley
	// (62501) is equipped as the panel closes, and the panel closes.
	[Fact]
	public void WithoutAFountainTheChangePanelEquipsTheChosenVolleyAndCloses()
	{
		StartWith(100);
		LobbyNetworkManager.playerCity.FromSFSArray(Arr(CombatTest.Foothold(5, 8912)));
		ISFSObject misc = Misc();
		misc.PutUtfString("buildEquipItem", "5,62500");
		LobbyNetworkManager.playerMisc.FromSFSObject(misc);
		UIItemShop itemShop = BuildItemShop();
		GameObject panel = itemShop.ChangeAssistantSkillPanel;
		itemShop.ChangeAssistantSkillAnimation = panel.AddComponent<Animation>();
		itemShop.AssistantAllGrid = Child(panel, "AllGrid").AddComponent<UIGrid>();
		itemShop.AssistantLine1Grid = Child(panel, "Line1").AddComponent<UIGrid>();
		itemShop.AssistantLine2Grid = Child(panel, "Line2").AddComponent<UIGrid>();
		itemShop.AssistantItem.AddComponent<WalnutUiStructure>();
		itemShop.AssistantItem.AddComponent<UICheckbox>();
		itemShop.AssistantItem.AddComponent<UIButtonMessage>();
		Child(itemShop.AssistantItem, "icon").AddComponent<UISprite>();
		Child(itemShop.AssistantItem, "lv").AddComponent<UILabel>();
		Child(itemShop.AssistantItem, "num").AddComponent<UILabel>();
		OpenWindow(70, itemShop.gameObject);
		EngineLoop.RunFrames(2);

		itemShop.gameObject.SendMessage("OnShowAssistantSkillPanel", "1");
		itemShop.gameObject.SendMessage("OnSelectSkill", "62501|1");
		itemShop.gameObject.SendMessage("OnCloseAssistantSkillPanel");
		EngineLoop.RunFrames(2);

		ISFSObject equip = SentOnce("Cs_BuildSkill_EquipItem");
		Assert.Equal(5, equip.GetInt("fhId"));
		Assert.Equal(62501, equip.GetInt("itemId"));
		Assert.False(panel.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
		LobbyNetworkManager.playerCity.FromSFSArray(new SFSArray());
		LobbyNetworkManager.playerMisc.UpdateBuildEquipItem(string.Empty);
	}

	[Fact]
	public void ARefusedPurchaseHidesTheWaitingOverlayAndChangesNothing()
	{
		UIWaiting waiting = BuildWaitingOverlay();
		StartWith(100);
		UIWaiting.HideWaiting();
		UIWaiting.ShowWaiting("", "", 30f, null);
		Assert.True(waiting.tipPanelGo.activeSelf);

		Reply("Sc_SHOP_BUY", ShopBuy(false));

		Assert.False(waiting.tipPanelGo.activeSelf);
		Assert.Equal(100, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(0, LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AFreePackageIsAskedForByItsOwnRequest()
	{
		NetworkShop.SendFreeShopPackage(3201);

		Assert.Equal(3201, SentOnce("Cs_Free_Shop_Package").GetInt("id"));
		Assert.Empty(Sent("Cs_Buy_Shop_Package"));
	}

	// After a first charge, the gem tile lists the gem packs on sale (Shop 2-8) in their order, each with the gems of its
	// shop item and the price that GameConfig 100 gives for it, then the month card (Shop 1, ordered last): named with
	// GameConfig 78's 30 days, 50 gems at once (ShopItem 8), 50 a day (no gift row), at GameConfig 100's PARAM08.
	[Fact]
	public void TheGemTileListsTheGemPacksWithTheirGemsAndPrice()
	{
		new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		StartWith(0, charged: true);
		UiShop shop = BuildShop();
		OpenWindow(28, shop.gameObject);

		shop.CategoryPanelItems[(int)UiShop.Category.HardCurrency].GetComponent<UIButtonMessage>().OnClick();
		EngineLoop.RunFrames(4);

		List<WalnutUiStructure> cards = ShownCards(shop);
		Assert.Equal(new[] { "2", "3", "4", "5", "6", "7", "8", "1" }, cards.ConvertAll(c => c.GetObj<UIButtonMessage>("ButtonBuy").strParam.Split('|')[0]));
		Assert.Equal(Global.GetString(4902), cards[1].GetObj<UILabel>("PackageName").text);
		Assert.Equal("x 55", cards[1].GetObj<UILabel>("PackageItemNum").text);
		Assert.Equal(Global.GetString(304) + " 5", cards[1].GetObj<UILabel>("PackageCostNumberMoney").text);
		Assert.Equal(new[] { "30-day month card", "x 50", "50 gems", Global.GetString(304) + " 5" }, new[] {
			cards[7].GetObj<UILabel>("PackageName").text, cards[7].GetObj<UILabel>("PackageItemNum").text,
			cards[7].GetObj<UILabel>("CdTotal").text, cards[7].GetObj<UILabel>("PackageCostNumberMoney").text });
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Before the first charge each gem pack (Shop 2-8) shows the first-charge badge and the double label (GameConfig
	// 101 gives each its own gems again) and its gems on the offer count; the month card takes no first-charge extra.
	[Fact]
	public void BeforeTheFirstChargeTheGemPacksShowTheirFirstChargeExtra()
	{
		new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		StartWith(0);
		UiShop shop = BuildShop();
		OpenWindow(28, shop.gameObject);

		shop.CategoryPanelItems[(int)UiShop.Category.HardCurrency].GetComponent<UIButtonMessage>().OnClick();
		EngineLoop.RunFrames(4);

		List<WalnutUiStructure> cards = ShownCards(shop);
		List<WalnutUiStructure> packs = cards.GetRange(0, 7);
		Assert.All(packs, c => Assert.True(c.GetObj<GameObject>("LabelFirstCharge").activeSelf));
		Assert.All(packs, c => Assert.True(c.GetObj<UILabel>("LabelExtraDouble").gameObject.activeSelf));
		Assert.Equal(new[] { "x 10", "x 55", "x 170", "x 350", "x 600", "x 1250", "x 2600" },
			packs.ConvertAll(c => c.GetObj<UILabel>("OffItemNumber").text));
		Assert.False(cards[7].GetObj<GameObject>("LabelFirstCharge").activeSelf);
		Assert.False(cards[7].GetObj<UILabel>("LabelExtraDouble").gameObject.activeSelf);
		Assert.Equal("x 50", cards[7].GetObj<UILabel>("PackageItemNum").text);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A new player has two order slots: the third costs GameConfig 80's price for two slots.
	[Fact]
	public void BuyingAnOrderSlotSendsTheSlotCountAndItsPrice()
	{
		StartupStage.GlobalUi();
		StartWith(100);
		LobbyNetworkManager.playerCommandSlot.FromSFSArray(Arr(Obj(("slotIndex", 0)), Obj(("slotIndex", 1))));
		UiOrder order = new GameObject("Order").AddComponent<UiOrder>();

		order.OnBuyCommondSolt();

		ISFSObject sent = SentOnce("Cs_Vip_Buy_Order");
		Assert.Equal(2, sent.GetInt("curSize"));
		Assert.Equal(50, sent.GetInt("hcCostNum"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	static ISFSObject Gift(string id)
	{
		return Obj(("id", id), ("giftList", new[] { 1 }), ("title", "t"));
	}

	[Fact]
	public void GiftAndCodeRequestsCarryTheirKeys()
	{
		NetworkGift.SendGainGiftWithId("gift-7");
		NetworkGift.SendGainExchangeCode("CODE42");
		NetworkGift.SendGainSlogenCode("slogan");

		Assert.Equal("gift-7", SentOnce("Cs_Gift_Gain").GetUtfString("id"));
		Assert.Equal("CODE42", SentOnce("Cs_ExChange_Code").GetUtfString("code"));
		Assert.Equal("slogan", SentOnce("Cs_ExChange_Slogen").GetUtfString("slogen"));
	}

	// The gift list is replaced before the result is looked at; a result the client does not know shows nothing.
	[Fact]
	public void AGiftResultReplacesTheGiftList()
	{
		LobbyNetworkManager.playerGiftPackage.FromSFSArray(Arr(Gift("old")));

		Reply("Sc_Gift_Gain_Result", Obj(("result", 99), ("title", "t"), ("giftInfo", Arr(Gift("new-1"), Gift("new-2")))));

		Assert.Null(LobbyNetworkManager.playerGiftPackage.FindGiftWithId("old"));
		Assert.NotNull(LobbyNetworkManager.playerGiftPackage.FindGiftWithId("new-2"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ANewGiftReplacesTheGiftList()
	{
		LobbyNetworkManager.playerGiftPackage.FromSFSArray(Arr(Gift("old")));

		Reply("Sc_Gift_AddNew", Obj(("title", ""), ("giftInfo", Arr(Gift("new-1")))));
		EngineLoop.RunFrames(60);

		Assert.Null(LobbyNetworkManager.playerGiftPackage.FindGiftWithId("old"));
		Assert.NotNull(LobbyNetworkManager.playerGiftPackage.FindGiftWithId("new-1"));
		Assert.Empty(EngineLoop.Exceptions);
	}
}
