/*
 * Checks the chest gacha from both ends: the draw and cooldown commands the client sends, how a
 * reply updates the player's items, gems, gacha and resources, and how the chest screen prices
 * each chest and fills its reward grid. Small helpers build reply payloads and seed starting
 * state. The screen tests build the window's objects by hand under the names the screen looks them
 * up by, open it as window 48, and drive it with SendMessage the way its buttons would. All tests
 * read and write the static player state on LobbyNetworkManager and PlayerItem.Inst.
 */
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Chest gacha
public class ItemsGachaTests : ItemsTestBase
{
	/// <summary>
	/// Builds a playerGacha payload carrying only the bronze chest's (chests1) remaining free count
	/// and cooldown end time; no other chest's fields are included.
	/// </summary>
	static ISFSObject Gacha(int bronzeFree, int bronzeCdEnd)
	{
		return Obj(("chests1RemainFreeCount", bronzeFree), ("chests1CdEndTime", bronzeCdEnd));
	}

	/// <summary>
	/// Builds a playerItem payload in which every list is empty except material, which holds the
	/// single entry materialId with count.
	/// </summary>
	static ISFSObject Items(int materialId, int count)
	{
		return Obj(("sacristy", new int[0]), ("sacristycount", Arr()), ("skill", new int[0]), ("treasure", new int[0]),
			("material", Arr(Obj(("itemId", materialId), ("itemCount", count)))),
			("model", new int[0]), ("modelEffectTime", new int[0]), ("lottery", Obj()));
	}

	/// <summary>
	/// Seeds the gem balance and the bronze free count with no cooldown, giving the 500 gems and 5
	/// free opens that the error and partial-reply tests expect to survive unchanged.
	/// </summary>
	static void StartWith(int hc, int bronzeFree)
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", hc)));
		LobbyNetworkManager.playerGacha.FromSFSObject(Gacha(bronzeFree, 0));
	}

	[Fact]
	public void ADrawIsSentAndItsReplyAppliesItemsInfoGachaAndResources()
	{
		StartWith(500, 5);
		PlayerRes res = new PlayerRes();
		// The soul gem count of 33 goes out in the reply's pRes, so the assertion below proves the
		// reply's resources are applied to LobbyNetworkManager.playerRes.
		res.SetResNum(PlayerRes.RES_TYPE.SOUL_GEM, 33);

		NetworkGacha.SendGacha(Global.ChestGachaType.Silver, Global.ChestGachaBuyType.Ten);
		ISFSObject sent = SentOnce("Cs_Chest_Gacha");
		// getChestCd 0 marks a draw; the cooldown query sends 1 on this same command.
		Assert.Equal(0, sent.GetInt("getChestCd"));
		Assert.Equal((int)Global.ChestGachaType.Silver, sent.GetInt("gachaType"));
		Assert.Equal((int)Global.ChestGachaBuyType.Ten, sent.GetInt("gachaBuyType"));

		Reply("Sc_Chest_Gacha", Obj(("playerItem", Items(3170, 7)), ("pInfo", Obj(("hc", 200))),
			("playerGacha", Gacha(4, 9000)), ("pRes", res.ToSFSObject())));

		Assert.Equal(7, PlayerItem.Inst.GetMaterialNumByID(3170));
		Assert.Equal(200, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(4, LobbyNetworkManager.playerGacha.GetChests1RemainFreeCount());
		Assert.Equal(33, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AnErrorReplyChangesNothing()
	{
		StartWith(500, 5);

		// The reply carries an error alongside valid pInfo and playerGacha sections, so neither
		// 200 gems nor 4 free opens may be applied.
		Reply("Sc_Chest_Gacha", Obj(("error", "no hc"), ("pInfo", Obj(("hc", 200))), ("playerGacha", Gacha(4, 9000))));

		Assert.Equal(500, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(5, LobbyNetworkManager.playerGacha.GetChests1RemainFreeCount());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ADrawReplyLeavesWhatItDoesNotCarry()
	{
		StartWith(500, 5);

		// Only playerGacha is present, so the free count becomes 4 while the gem balance keeps its
		// seeded 500.
		Reply("Sc_Chest_Gacha", Obj(("playerGacha", Gacha(4, 9000))));

		Assert.Equal(4, LobbyNetworkManager.playerGacha.GetChests1RemainFreeCount());
		Assert.Equal(500, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TheCooldownIsAskedWithTheDrawCommandAndItsReplySetsTheGacha()
	{
		StartWith(500, 5);

		NetworkGacha.SendGetGachaCD();
		ISFSObject sent = SentOnce("Cs_Chest_Gacha");
		Assert.Equal(1, sent.GetInt("getChestCd"));
		// A cooldown query carries no gachaType at all, not just a zero value.
		Assert.False(sent.ContainsKey("gachaType"));

		// An empty reply leaves the seeded end time of 0; the next reply, which carries 7200, sets
		// it.
		Reply("Sc_Chest_Gacha_CdTime", Obj());
		Assert.Equal(0, LobbyNetworkManager.playerGacha.GetChests1CdEndTime());

		Reply("Sc_Chest_Gacha_CdTime", Obj(("playerGacha", Gacha(5, 7200))));
		Assert.Equal(7200, LobbyNetworkManager.playerGacha.GetChests1CdEndTime());
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>A chest's pay panel as the prefab wires it: the time, the single and ten prices and their icons, the single button.</summary>
	static GameObject PayPanel(GameObject screen, string name)
	{
		// Parts are added as named children so that WalnutUiStructure can find them by name, as
		// Prices and the bronze test do; objNormal and objFree need no component here.
		GameObject pay = Child(screen, name);
		pay.AddComponent<WalnutUiStructure>();
		foreach (string label in new[] { "lbTime", "lbOneCost", "lbTenCost" })
		{
			Child(pay, label).AddComponent<UILabel>();
		}
		Child(pay, "spOneCost").AddComponent<UISprite>();
		Child(pay, "spTenCost").AddComponent<UISprite>();
		Child(pay, "objNormal");
		Child(pay, "objFree");
		Child(pay, "msgOne").AddComponent<UIButtonMessage>();
		return pay;
	}

	/// <summary>The chest screen (window 48) as its prefab wires it: balances, the three chests' info, free, show,
	/// normal and pay parts, the reward panel's parts and the tutorial arrows.</summary>
	static UIChestGacha BuildChestScreen()
	{
		GameObject go = new GameObject("ChestGacha");
		// The object is made inactive before UIChestGacha is added, so Unity defers the
		// component's Awake until OpenWindow activates it, by which time every field below is
		// assigned.
		go.SetActive(false);
		UIChestGacha screen = go.AddComponent<UIChestGacha>();
		screen.LbHC = Child(go, "HC").AddComponent<UILabel>();
		screen.LbGold = Child(go, "Gold").AddComponent<UILabel>();
		screen.LbExchange = Child(go, "Exchange").AddComponent<UILabel>();
		screen.LbChest1Info = Child(go, "Info1").AddComponent<UILabel>();
		screen.LbChest2Info = Child(go, "Info2").AddComponent<UILabel>();
		screen.LbChest3Info = Child(go, "Info3").AddComponent<UILabel>();
		screen.ObjFreeChest1 = Child(go, "Free1");
		screen.ObjFreeChest2 = Child(go, "Free2");
		screen.ObjFreeChest3 = Child(go, "Free3");
		screen.ObjShowChest1 = Child(go, "Show1");
		screen.ObjShowChest2 = Child(go, "Show2");
		screen.ObjShowChest3 = Child(go, "Show3");
		screen.ObjNormal1 = Child(go, "Normal1");
		screen.ObjNormal2 = Child(go, "Normal2");
		screen.ObjNormal3 = Child(go, "Normal3");
		screen.ObjPay1 = PayPanel(go, "Pay1");
		screen.ObjPay2 = PayPanel(go, "Pay2");
		screen.ObjPay3 = PayPanel(go, "Pay3");
		screen.ObjReward = Child(go, "Reward");
		screen.ObjReward.AddComponent<WalnutUiStructure>();
		foreach (string part in new[] { "objChest", "objChest1", "objChest2", "objChest3", "objBoom", "objBoom1", "objBoom2", "objBoom3",
			"objShow", "objEffect", "objEffect2", "objGrid1", "objGrid2", "objUI", "iconGold", "iconExchange", "iconHc", "iconTenGold",
			"iconTenExchange", "iconTenHc" })
		{
			Child(screen.ObjReward, part);
		}
		// objGrid1 gets one slot for a single pull and objGrid2 gets ten for a ten-pull; the
		// result test reads objGrid2's children in order.
		RewardSlots(WalnutUiStructure.FindPart(screen.ObjReward.transform, "objGrid1"), 1);
		RewardSlots(WalnutUiStructure.FindPart(screen.ObjReward.transform, "objGrid2"), 10);
		Child(screen.ObjReward, "lbCost").AddComponent<UILabel>();
		Child(screen.ObjReward, "lbTenCost").AddComponent<UILabel>();
		screen.ObjWarning = Child(go, "Warning");
		screen.chest1ShowBtnArrow = Child(go, "ShowArrow");
		screen.chest1TenBtnArrow = Child(go, "TenArrow");
		screen.confirmResultBtnArrow = Child(go, "ConfirmArrow");
		return screen;
	}

	/// <summary>A reward grid's slots: each with its count, icon, rank frame and button.</summary>
	static void RewardSlots(GameObject grid, int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Every slot is named "item" and holds the children the result test finds by name; the
			// rank frame sits at the nested path Equip_Frame/Equip_Frame.
			GameObject slot = Child(grid, "item");
			slot.AddComponent<UIButtonMessage>();
			Child(slot, "Label_Num").AddComponent<UILabel>();
			Child(slot, "Item_Icon").AddComponent<UISprite>();
			Child(Child(slot, "Equip_Frame"), "Equip_Frame").AddComponent<UISprite>();
		}
	}

	/// <summary>The chest screen opened for a lord of level 1 with 3000 gems, room for 20 pieces and no chest drawn.</summary>
	static UIChestGacha OpenChestScreen()
	{
		BuildWaitingOverlay();
		ManagersInScene();
		StartupStage.GlobalUi();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 3000), ("lordLv", 1)));
		PlayerMisc misc = new PlayerMisc();
		misc.equipSize = 20;
		LobbyNetworkManager.playerMisc.FromSFSObject(misc.ToSFSObject());
		// No free bronze opens and no cooldown, so the bronze single button charges gold; the
		// bronze test reseeds this state after opening the screen.
		LobbyNetworkManager.playerGacha.FromSFSObject(Gacha(0, 0));
		UIChestGacha screen = BuildChestScreen();
		OpenWindow(48, screen.gameObject);
		return screen;
	}

	static string[] Prices(GameObject pay)
	{
		WalnutUiStructure parts = pay.GetComponent<WalnutUiStructure>();
		// Returns the pay panel's label texts as [single price, ten price].
		return new[] { parts.GetObj<UILabel>("lbOneCost").text, parts.GetObj<UILabel>("lbTenCost").text };
	}

	// Each chest's button opens its pay panel priced by its GachaSetting row: bronze in gold (the lord level's
	// reward coins), silver in chest keys, gold in gems with the ten-pull rate (GameConfig 85); a gold ten-pull
	// is then asked for.
	[Fact]
	public void EachChestShowsItsPricesAndAGoldTenPullIsSent()
	{
		UIChestGacha screen = OpenChestScreen();
		// The screen asks for the cooldowns as it opens; only what the buttons send is looked at.
		EngineLoop.RunFrames(2);
		StandInServer.Reset();

		// Clicking each chest fills its pay panel's prices. These clicks send nothing, since
		// SentOnce below finds exactly one command.
		foreach (string chest in new[] { "1", "2", "3" })
		{
			screen.gameObject.SendMessage("OnClickChest", chest);
		}

		Assert.Equal(new[] { "100", "1000" }, Prices(screen.ObjPay1));
		Assert.Equal(new[] { "1", "10" }, Prices(screen.ObjPay2));
		// Bronze and silver ten-pulls cost ten singles, but gold's does not: 300 × 10 = 3000, and
		// at the ten-pull rate 3000 × 0.9 = 2700.
		Assert.Equal(new[] { "300", "2700" }, Prices(screen.ObjPay3));

		screen.gameObject.SendMessage("ClickGacha3", Global.ChestGachaBuyType.Ten.ToString());
		ISFSObject sent = SentOnce("Cs_Chest_Gacha");
		Assert.Equal((int)Global.ChestGachaType.Gold, sent.GetInt("gachaType"));
		Assert.Equal((int)Global.ChestGachaBuyType.Ten, sent.GetInt("gachaBuyType"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A bronze chest with one free open: its pay panel's single button opens it free once, then buys a single pull for
	// gold.
	[Fact]
	public void TheBronzeSingleButtonOpensOneFreeChestThenBuysForGold()
	{
		UIChestGacha screen = OpenChestScreen();
		Global.SetLoginTime(5000);
		// Reseeded after opening so the bronze chest has one free open, and the 500 gold covers
		// the 100 gold single price.
		LobbyNetworkManager.playerGacha.FromSFSObject(Gacha(1, 0));
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 500);
		EngineLoop.RunFrames(2);
		StandInServer.Reset();
		UIButtonMessage single = screen.ObjPay1.GetComponent<WalnutUiStructure>().GetObj<UIButtonMessage>("msgOne");

		screen.gameObject.SendMessage("OnClickChest", "1");
		// Both clicks pass the same button parameter, and the screen picks the buy type from the
		// remaining free count. The first click sends Free and, with no reply, drops the count to
		// 0, so the second sends Single.
		screen.gameObject.SendMessage("ClickGacha1", single.strParam);
		screen.gameObject.SendMessage("ClickGacha1", single.strParam);

		Assert.Equal(new[] { (int)Global.ChestGachaBuyType.Free, (int)Global.ChestGachaBuyType.Single },
			Sent("Cs_Chest_Gacha").ConvertAll(c => c.Parameters.GetInt("gachaBuyType")));
		Assert.Equal(0, LobbyNetworkManager.playerGacha.GetChests1RemainFreeCount());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A gold ten-pull's result: the ten slots show the won items (GachaLotterySetting rows the server names) with their
	// icons and counts.
	[Fact]
	public void AChestsResultShowsTheWonItemsIconsAndCounts()
	{
		UIChestGacha screen = OpenChestScreen();
		screen.gameObject.SendMessage("OnClickChest", "3");
		screen.gameObject.SendMessage("ClickGacha3", Global.ChestGachaBuyType.Ten.ToString());
		Assert.Contains(Sent("Cs_Chest_Gacha"), c => c.Parameters.GetInt("gachaBuyType") == (int)Global.ChestGachaBuyType.Ten);
		// Ten IDs fill the ten slots; repeated IDs put the same item in several slots.
		int[] won = { 37001, 37002, 37003, 37004, 37001, 37001, 37002, 37003, 37001, 37002 };

		Reply("Sc_Chest_Gacha", Obj(("gachaType", 3), ("gachaBuyType", (int)Global.ChestGachaBuyType.Ten), ("gachaLotterySettingIDs", won),
			("pInfo", Obj(("hc", 300)))));
		// Forty frames of 0.05 s each let the reward reveal finish before the slots are read.
		EngineLoop.RunFrames(40, 0.05f);

		Transform grid = WalnutUiStructure.FindPart(screen.ObjReward.transform, "objGrid2").transform;
		string[] shown = new string[grid.childCount];
		for (int i = 0; i < grid.childCount; i++)
		{
			Transform slot = grid.GetChild(i);
			// Each slot reads as "sprite xcount"; for example, 37003 appears at positions 3 and 8
			// and shows "Icon_ExpPotionSmall x3" both times.
			shown[i] = slot.FindChild("Item_Icon").GetComponent<UISprite>().spriteName + " x" + slot.FindChild("Label_Num").GetComponent<UILabel>().text;
		}
		Assert.Equal(new[] { "Icon_HpPotion x1", "Icon_MpPotion x1", "Icon_ExpPotionSmall x3", "Icon_LimitStone x1", "Icon_HpPotion x1",
			"Icon_HpPotion x1", "Icon_MpPotion x1", "Icon_ExpPotionSmall x3", "Icon_HpPotion x1", "Icon_MpPotion x1" }, shown);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
