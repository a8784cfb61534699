/*
 * Tests for gem (hc) exchanges, the VIP metal collect, privilege and month-card pushes, the
 * command-point quick buy and the tower reset. Most tests follow one pattern: seed the static
 * player objects on LobbyNetworkManager with FromSFSObject, call a network helper and read its
 * single payload with SentOnce, then feed a server message through Reply and assert on the player
 * state. Screens are assembled by hand from named child objects so their handlers find the parts
 * they look up. Each test that handles a reply ends by checking that EngineLoop recorded no
 * exceptions.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// HC exchange, VIP collect, privileges
public class ItemsCurrencyTests : ItemsTestBase
{
	/// <summary>
	/// Builds a standalone PlayerRes holding one resource amount, so a test can serialize it as a
	/// reply's pRes part.
	/// </summary>
	static PlayerRes Res(PlayerRes.RES_TYPE type, int num)
	{
		PlayerRes res = new PlayerRes();
		res.SetResNum(type, num);
		return res;
	}

	[Fact]
	public void AnItemExchangeIsSentAndItsReplyAppliesMaterialsAndInfo()
	{
		ManagersInScene();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		// The id and count lists pair up by position: five of item 3170.
		NetworkHardCorrency.SendHCExchangeItem(new List<int> { 3170 }, new List<int> { 5 });
		ISFSObject sent = SentOnce("Cs_HCExchange_Item");
		Assert.Equal(new[] { 3170 }, sent.GetIntArray("id"));
		Assert.Equal(new[] { 5 }, sent.GetIntArray("num"));

		// The cost of 300 matches the drop from 500 to 200 hc, but the test only checks that the
		// reply's pItem materials and pInfo are applied.
		Reply("Sc_HCExchange_Item", Obj(("IsOK", true), ("itemId", new[] { 3170 }), ("itemNum", new[] { 5 }), ("itemCost", new[] { 300 }),
			("pItem", Obj(("material", Arr(Obj(("itemId", 3170), ("itemCount", 5)))))), ("pInfo", Obj(("hc", 200)))));

		Assert.Equal(5, PlayerItem.Inst.GetMaterialNumByID(3170));
		Assert.Equal(200, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AResourceExchangeCarriesIdsAmountsAndIntent()
	{
		// The intent enum travels as its integer value under td_hc_exchangeIntent, next to the
		// parallel id and amount arrays.
		NetworkHardCorrency.SendHCExchange(new List<int> { 1, 4 }, new List<int> { 2000, 300 }, AnalyticsManager.HC_ExchangeIntent.Metal);

		ISFSObject sent = SentOnce("Cs_HCExchange");
		Assert.Equal(new[] { 1, 4 }, sent.GetIntArray("id"));
		Assert.Equal(new[] { 2000, 300 }, sent.GetIntArray("num"));
		Assert.Equal((int)AnalyticsManager.HC_ExchangeIntent.Metal, sent.GetInt("td_hc_exchangeIntent"));
	}

	[Fact]
	public void ARefusedExchangeChangesNothing()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		// The refusal still carries a pInfo with 400 hc; hc staying at 500 shows that pInfo is
		// ignored when IsOK is false.
		Reply("Sc_HCExchange", Obj(("IsOK", false), ("pInfo", Obj(("hc", 400)))));

		Assert.Equal(500, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AnHcChangeAlwaysAppliesThePlayerInfo()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		// This reply has no IsOK flag, and its pInfo is applied anyway.
		Reply("Sc_HCChange", Obj(("pInfo", Obj(("hc", 730)))));

		Assert.Equal(730, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Only the parts the reply carries are reloaded.
	[Fact]
	public void VipCollectIsSentAndItsReplyAppliesOnlyThePartsItCarries()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		NetworkDailyAward.SendVipCollect(2, 1);
		ISFSObject sent = SentOnce("Cs_Vip_Collect");
		Assert.Equal(2, sent.GetInt("selectIndex"));
		Assert.Equal(1, sent.GetInt("selectType"));

		// The reply has no pInfo, so checking that hc is still 500 shows that a missing part
		// leaves its data as it was.
		Reply("Sc_Vip_Collect", Obj(("IsOk", true), ("pRes", Res(PlayerRes.RES_TYPE.METAL, 640).ToSFSObject()),
			("pDailySign", Obj(("rewards", ""), ("vipCollectTime", 5000), ("vipCollectRewards", new[] { 2 })))));

		Assert.Equal(500, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(640, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL));
		Assert.Equal(5000, LobbyNetworkManager.playerDailySignIn.vipCollectTime);
		Assert.Equal(new[] { 2 }, LobbyNetworkManager.playerDailySignIn.vipCollectRewards);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void APrivilegeUpdateReplacesVipLevelAndPrivilegeLevels()
	{
		// privilegedata is a flat comma list read as id,level pairs: "3,2,7,1" becomes {3:2, 7:1}.
		// Because the earlier 9 is gone afterwards, the update replaces the levels rather than
		// merging them.
		LobbyNetworkManager.playerPrivilege.FromSFSObject(Obj(("vipLevel", 1), ("privilegedata", "9,9")));

		Reply("Sc_Update_Privilege", Obj(("pPrivilege", Obj(("vipLevel", 3), ("privilegedata", "3,2,7,1")))));

		PlayerPrivilege privilege = LobbyNetworkManager.playerPrivilege;
		Assert.Equal(3, privilege.GetCurrentEffectVipLevel());
		Assert.Equal(new Dictionary<int, int> { { 3, 2 }, { 7, 1 } }, privilege.privilegedata);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AMonthCardPushReplacesTheCardOnlyWhenItCarriesOne()
	{
		LobbyNetworkManager.playerMonthCard.FromSFSObject(Obj(("endTime", 100)));

		// An empty push has no playerMisc-style card part, so endTime stays at 100 until a push
		// carrying playerMonthCard arrives.
		Reply("Sc_MonthCard", Obj());
		Assert.Equal(100, LobbyNetworkManager.playerMonthCard.endTime);

		Reply("Sc_MonthCard", Obj(("playerMonthCard", Obj(("endTime", 2592000)))));
		Assert.Equal(2592000, LobbyNetworkManager.playerMonthCard.endTime);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>A path of parts under a root, made where missing; the last one gets the component.</summary>
	static string WarningText(string path)
	{
		// Reads a label's text from the Warning(Clone) dialog under the active global UI, with the
		// path given relative to Camera/Warning.
		return UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning/" + path).GetComponent<UILabel>().text;
	}

	// Command points short: the gem offer names the missing points (ResourcesSetting 8) and prices them at the
	// exchange rate (7 points at 2 a gem: 4 gems).
	[Fact]
	public void ACommandPointShortageOffersTheMissingPointsForGemsAndBuysThem()
	{
		ManagersInScene();
		StartupStage.GlobalUi();
		BuildWaitingOverlay();
		StartupStage.GemBuyParts();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500), ("lordLv", 1), ("commandPoint", 5)));

		// With 5 command points, an order needing 12 fails and is short by 12 - 5 = 7 points.
		Assert.False(GlobalFunction.CheckCommandOK(12));
		// The dialog assertions run after two engine frames have passed.
		EngineLoop.RunFrames(2);

		Assert.True(StartupStage.DialogShows("Quick_Buy"));
		Assert.EndsWith("\n7 " + Global.GetString(9318), WarningText("Label_Content"));
		Assert.Equal("4", WarningText("Grid_Buttons/Button_Buy/anchor/Label_OK"));
		// Buying them is within today's allowance (GameConfig 88): the exchange is asked of the server.
		StartupStage.Press("Grid_Buttons/Button_Buy");
		ISFSObject buy = SentOnce("Cs_HCExchange");
		// The purchase asks the server for resource id 8 (the command points) in exactly the 7
		// missing points, not in gems.
		Assert.Equal(new[] { 8 }, buy.GetIntArray("id"));
		Assert.Equal(new[] { 7 }, buy.GetIntArray("num"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>The metal collect screen (window 76) as its prefab wires it: the buttons, the VIP label and price,
	/// the warning, and the slot list with its slot item.</summary>
	static UIExchangeMetal BuildCollectScreen()
	{
		GameObject go = new GameObject("ExchangeMetal");
		// The object is built inactive, so the screen's Unity callbacks do not run until the
		// window is activated, after every part below exists.
		go.SetActive(false);
		UIExchangeMetal screen = go.AddComponent<UIExchangeMetal>();
		go.AddComponent<WalnutUiStructure>();
		foreach (string button in new[] { "freeBtnE", "freeBtnD", "vipBtnE", "vipBtnD" })
		{
			Child(go, button);
		}
		foreach (string label in new[] { "vipLabE", "vipLabD", "hcCost" })
		{
			Child(go, label).AddComponent<UILabel>();
		}
		GameObject warning = Child(go, "warning");
		warning.AddComponent<WalnutUiStructure>();
		Child(warning, "vip");
		Child(warning, "limit");
		Child(go, "grid").AddComponent<UIGrid>();
		// The "item" slot is a template: it is wired and then left inactive, and the rows the test
		// later reads under "grid" are not built here.
		GameObject slot = Child(go, "item");
		slot.AddComponent<WalnutUiStructure>();
		foreach (string part in new[] { "Activity", "Default", "doneD", "out", "incoming" })
		{
			Child(slot, part);
		}
		Child(slot, "doneE").AddComponent<Animation>();
		foreach (string label in new[] { "timeLabE", "timeLabD", "freeNumE", "freeNumD", "vipLabE", "vipLabD", "vipNumE", "vipNumD" })
		{
			Child(slot, label).AddComponent<UILabel>();
		}
		slot.SetActive(false);
		return screen;
	}

	// At 13:00 the collect screen lists the hour slots of GameConfig 89 with the second (12-16) open, shows a VIP 1
	// player the VIP 2 paid collect (NewVip 2: 20 gems for twice the lord level's 100 metal), and the free
	// collect claims the open slot.
	[Fact]
	public void TheCollectScreenOpensTheSlotOfTheHourAndTheFreeCollectClaimsIt()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("lordLv", 1)));
		LobbyNetworkManager.playerPrivilege.FromSFSObject(Obj(("vipLevel", 1)));
		LobbyNetworkManager.playerDailySignIn.FromSFSObject(Obj(("rewards", ""), ("vipCollectTime", 0), ("vipCollectRewards", new int[0])));
		// Three whole days plus 13 hours puts the clock at 13:00, which falls in the 12:00-16:00
		// slot, index 1.
		Global.SetLoginTime(86400 * 3 + 13 * 3600);
		UIExchangeMetal screen = BuildCollectScreen();

		OpenWindow(76, screen.gameObject);

		List<WalnutUiStructure> slots = new List<WalnutUiStructure>();
		foreach (Transform slot in screen.transform.FindChild("grid"))
		{
			slots.Add(slot.GetComponent<WalnutUiStructure>());
		}
		Assert.Equal(new[] { "08:00 - 12:00", "12:00 - 16:00", "16:00 - 20:00", "20:00 - 24:00" }, slots.ConvertAll(s => s.GetObj<UILabel>("timeLabE").text));
		Assert.Equal(new[] { false, true, false, false }, slots.ConvertAll(s => s.GetObj<GameObject>("Activity").activeSelf));
		// "hcCost" is the screen-level price, while the metal amount is read from the open slot's
		// own vipNumE label.
		Assert.Equal("20", screen.GetComponent<WalnutUiStructure>().GetObj<UILabel>("hcCost").text);
		Assert.Equal("200", slots[1].GetObj<UILabel>("vipNumE").text);

		screen.gameObject.SendMessage("OnFreeClick");

		ISFSObject sent = SentOnce("Cs_Vip_Collect");
		// The free collect sends the open slot's index (1, from the 13:00 clock) with selectType
		// 0.
		Assert.Equal(1, sent.GetInt("selectIndex"));
		Assert.Equal(0, sent.GetInt("selectType"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// After a climb (floor 3), the day's free reset (GameConfig 60) costs nothing (GameConfig 86's first price) and
	// is asked of the server; once it is used, the VIP reset left costs 50 gems, and a player short of them is sent
	// to the gem shop (window 36).
	[Fact]
	public void ATowerResetAfterAClimbIsFreeOnceAndThenAsksForGems()
	{
		ManagersInScene();
		StartupStage.GlobalUi();
		BuildWaitingOverlay();
		GameObject gemShop = new GameObject("GemShop");
		gemShop.SetActive(false);
		HoldWindow(36, gemShop);
		// The clock is set exactly at the start of day 3, so the resetRecoverTime given later (day
		// 4) lies in the future.
		Global.SetLoginTime(86400 * 3);
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 10)));
		// Floor 3 marks a tower that has been climbed, which is the state in which a reset is
		// offered.
		LobbyNetworkManager.playerAncientTower.FromSFSObject(Obj(("curFloor", 3), ("failHeroList", new int[0]), ("enemyArray", Arr())));
		// The tower's reset button and its warning (the text, the cost and the buttons) as the prefab wires them.
		GameObject go = new GameObject("AncientTower");
		UIAncientTower tower = go.AddComponent<UIAncientTower>();
		// The tower's own per-frame behaviour stays off, so only the wired button handlers drive
		// the test.
		tower.enabled = false;
		UIButtonMessage reset = Child(go, "Reset").AddComponent<UIButtonMessage>();
		reset.target = go;
		reset.functionName = "OnReset";
		tower.resetWarning = Child(go, "ResetWarning");
		UILabel text = Child(tower.resetWarning, "Label_Descrip").AddComponent<UILabel>();
		tower.resetHc = Child(tower.resetWarning, "Cost");
		tower.resetHcLab = Child(tower.resetHc, "Label").AddComponent<UILabel>();
		GameObject buttons = Child(tower.resetWarning, "Buttons");
		buttons.AddComponent<UIGrid>();
		tower.resetCancelBtn = Child(buttons, "Cancel");
		tower.resetRewardBtn = Child(buttons, "Reward");
		UIButtonMessage confirm = Child(buttons, "Confirm").AddComponent<UIButtonMessage>();
		confirm.target = go;
		confirm.functionName = "OnResetConfrim";

		// First press: no reset has been used today, so the warning shows the count left and hides
		// the cost.
		reset.OnClick();
		Assert.True(tower.resetWarning.activeSelf);
		Assert.Equal("Reset the tower? 1 resets left", text.text);
		Assert.False(tower.resetHc.activeSelf);
		confirm.OnClick();
		Assert.Single(Sent("Cs_AnceintTower_Reset"));

		// The server state now says the one daily reset is used (resetNum 1, useResetNum 1), so
		// the next reset is the paid one.
		LobbyNetworkManager.playerAncientTower.FromSFSObject(Obj(("resetNum", 1), ("useResetNum", 1),
			("resetRecoverTime", 86400 * 4), ("failHeroList", new int[0]), ("enemyArray", Arr())));
		reset.OnClick();
		Assert.Equal("Cost 50", tower.resetHcLab.text);
		Assert.True(tower.resetHc.activeSelf);
		// With 10 hc against a cost of 50, confirming sends nothing new (the earlier reset is
		// still the only one) and opens the gem shop window instead.
		confirm.OnClick();
		Assert.Single(Sent("Cs_AnceintTower_Reset"));
		Assert.True(gemShop.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
