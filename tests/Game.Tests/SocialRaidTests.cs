using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Raid (PvP plunder)
public class SocialRaidTests : SocialTest
{
	/// <summary>
	/// Instance field initializers run before the base SocialTest constructor and LogIn, so these
	/// capture the values as they stood before this test touched anything.
	/// </summary>
	readonly SlgManager.SlgMode savedMode = SlgManager.GetSlgMode();
	/// <summary>
	/// Only the list reference is kept; the loot test assigns a new list instead of changing this
	/// one, so restoring the reference brings the earlier list back.
	/// </summary>
	readonly List<int> savedPending = SlgManager.m_raidPendingFootholdIds;
	readonly bool savedCityLoot = SlgManager.m_cityLoot;
	readonly float savedEnterTime = SlgManager.m_enterTime;

	public SocialRaidTests()
	{
		LogIn();
		SetPlayer("me", "Me");
		// The history lists are static and tests below read them by index, so Init runs before
		// every test.
		RaidHistoryLogic.Init();
	}

	public override void Dispose()
	{
		SlgManager.SetSlgMode(savedMode);
		SlgManager.m_raidPendingFootholdIds = savedPending;
		SlgManager.m_cityLoot = savedCityLoot;
		SlgManager.m_enterTime = savedEnterTime;
		// IsInNewRaid is not snapshotted; it is set to false whatever it was before.
		SlgManager.IsInNewRaid = false;
		base.Dispose();
	}

	/// <summary>
	/// Builds one raid-history row as the server sends it; only time, attacker and isnew vary, and
	/// the name is "A" plus the uuid. For example, History("u2", 300, 1) gives attacker_name "Au2",
	/// raidtime 300 and isnew 1.
	/// </summary>
	static SFSObject History(string attacker, int time, int isNew)
	{
		return Obj("raidtime", time, "result_type", 1, "armyinfo", "", "resinfo", "", "attacker_name", "A" + attacker,
			"attacker_uuid", attacker, "isnew", isNew, "myArmyInfo", "");
	}

	/// <summary>
	/// A revenge names its target ("u9", date 777), so the uuid key is sent; a plain search (empty
	/// uuid, date 0) sends none. The date and current language go out in both cases.
	/// </summary>
	[Theory]
	[InlineData("u9", 777, true)]
	[InlineData("", 0, false)]
	public void TheSearchNamesTheTargetOnlyForARevenge(string uuid, int date, bool revenge)
	{
		LobbyNetworkManager.SendRaidSearch(uuid, date);

		ISFSObject sent = Sent("Cs_Raid_Search");
		Assert.Equal(revenge, sent.ContainsKey("uuid"));
		Assert.Equal(date, sent.GetInt("date"));
		Assert.Equal((int)Global.CurrLanguage, sent.GetInt("currLanguage"));
	}

	[Fact]
	public void AFoundTargetSetsTheEnemyAndTheFootholdsToLoot()
	{
		Reply("Sc_Raid_Search_ok", Obj("isOk", true, "revenge", false, "glod", 900,
			"enmeyInfo", Obj("uuid", "u9", "nickName", "Rival"), "enmeyCity", Arr(), "enmeyRes", new PlayerRes().ToSFSObject(),
			"enmeyArmy", Arr(), "enmeyResFix", new PlayerRes().ToSFSObject(), "enmeyPrivilege", Obj("privilegedata", ""),
			"isDummy", true, "resfh", new[] { 11, 12, 13 }, "todayRaidCount", 4, "cityId", 1));

		Assert.Equal(900, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		Assert.Equal("Rival", LobbyNetworkManager.enemyPlayerInfo.GetNickName());
		// The cityId 1 is put ahead of the resfh footholds 11, 12 and 13, giving 1, 11, 12, 13.
		// The todayRaidCount of 4 feeds both the loot count and today's count.
		Assert.Equal(new[] { 1, 11, 12, 13 }, SlgManager.m_raidLootOriginalFootholdIds);
		Assert.Equal(4, SlgManager.m_raidLootNum);
		Assert.Equal(4, SlgManager.m_raidTodayNum);
		Assert.Null(LobbyNetworkManager.raidEquipItem);
	}

	[Fact]
	public void TheHistoryReplyKeepsTheNewestFirstAndTheUnseenApart()
	{
		// The rows arrive out of order (100, 300, 200). The reply sorts them newest first, and the
		// isnew=1 rows u2 and u3 go to the new list in that same order. All three have result_type
		// 1, which gives the loss count of 3.
		Reply("Sc_Raid_History", Obj("raidhistory", Arr(History("u1", 100, 0), History("u2", 300, 1), History("u3", 200, 1))));

		Assert.Equal(new[] { 300, 200, 100 }, RaidHistoryLogic.m_raidHistoryDatas.RaidHistoryDataList.ConvertAll(d => d.raidTime));
		Assert.Equal(new[] { "u2", "u3" }, RaidHistoryLogic.m_newRaidHistoryDatas.RaidHistoryDataList.ConvertAll(d => d.attacker_uuid));
		Assert.True(RaidHistoryLogic.ShowHistoryFlag);
		Assert.Equal(3, RaidHistoryLogic.m_raidHistoryDatas.GetDefenseLoseCount());

		// The update matches u1 at date 100, which sits at index 2 after sorting, and marks that
		// row revenged.
		Reply("Sc_Raid_History_Single", Obj("uuid", "u1", "date", 100, "result", 1));
		Assert.Equal(1, RaidHistoryLogic.m_raidHistoryDatas.RaidHistoryDataList[2].isrevenge);
	}

	/// <summary>
	/// The raid screen as its prefab is wired: the search dialog with its states and Cancel, the attack arrows, the search
	/// result's countdown, the battle order (each side's name, grid and army item with its marks, power and troops), the
	/// attack buttons, the enemy info button and the raid clock; shown, or held hidden by the UI manager as ERT_SEARCH.
	/// </summary>
	static UiRaidSearch RaidScreen(bool held)
	{
		// The object stays inactive while its parts are added, so Unity does not wake the
		// component until every field is wired.
		GameObject ui = new GameObject("UiRaidSearch");
		ui.SetActive(false);
		UiRaidSearch screen = ui.AddComponent<UiRaidSearch>();
		screen.raidAttackBtnArrow = Child(ui, "AttackButtonArrow");
		screen.raidAttackArrow = Child(ui, "AttackArrow");
		screen.ButtonAttackIndicate = Child(ui, "AttackIndicate");
		screen.SearchDialog = Child(ui, "SearchDialog");
		screen.Loading = Child(screen.SearchDialog, "Loading");
		screen.Unaffordable = Child(screen.SearchDialog, "Unaffordable");
		screen.GetNothing = Child(screen.SearchDialog, "GetNothing");
		screen.Processing = Child(screen.SearchDialog, "Processing");
		screen.ButtonCancel = Child(screen.SearchDialog, "Cancel");
		screen.ButtonCancel.AddComponent<BoxCollider>();
		screen.ResultOrder = Child(ui, "ResultOrder");
		screen.SearchResult = Child(screen.ResultOrder, "SearchResult");
		screen.LabelCountdown = Child(screen.SearchResult, "Countdown").AddComponent<UILabel>();
		screen.BattleOrder = Child(screen.ResultOrder, "BattleOrder");
		screen.OrderMyselfName = Child(ui, "MyselfName").AddComponent<UILabel>();
		screen.OrderEnemyName = Child(ui, "EnemyName").AddComponent<UILabel>();
		screen.OrderMyselfGrid = Child(ui, "MyselfGrid").AddComponent<UIGrid>();
		screen.OrderEnemyGrid = Child(ui, "EnemyGrid").AddComponent<UIGrid>();
		screen.OrderMyselfHero = Child(ui, "MyselfHero");
		screen.OrderMyselfHero.AddComponent<WalnutUiStructure>();
		// The hero item gets empty children under the part names its marks are expected under.
		foreach (string part in new[] { "defeated", "selectedbg", "unselectedbg", "tutorial", "team1", "team2" })
		{
			Child(screen.OrderMyselfHero, part);
		}
		Child(screen.OrderMyselfHero, "power").AddComponent<UILabel>();
		Child(screen.OrderMyselfHero, "soldGrid").AddComponent<UIGrid>();
		screen.OrderEnemyHero = Child(ui, "EnemyHero");
		screen.OrderAttack = Child(ui, "Attack");
		screen.OrderAttackDisable = Child(ui, "AttackDisable");
		screen.playerInfoBtn = Child(ui, "PlayerInfo");
		screen.m_watchLabel = Child(ui, "Watch").AddComponent<UILabel>();
		screen.m_watchLabel.gameObject.AddComponent<TweenColor>();
		// When held, the screen is registered hidden with the UI manager under ERT_SEARCH, so
		// opening that window activates it; otherwise it is shown at once.
		if (held)
		{
			HoldWindow(UIInfo.ERT_SEARCH, ui);
		}
		else
		{
			ui.SetActive(true);
		}
		return screen;
	}

	// The server's start of the revenge shows the battle order, and the raid's clock (GameConfig 72: 10 minutes) runs:
	// its first frames do not end the raid.
	[Fact]
	public void StartingARevengeMarksThatRaidRevengedAndSeen()
	{
		// Both rows come from u2 and are new; revengeDate 200 picks the older one, which sorts to
		// index 1.
		Reply("Sc_Raid_History", Obj("raidhistory", Arr(History("u2", 300, 1), History("u2", 200, 1))));
		LobbyNetworkManager.enemyPlayerInfo.FromSFSObject(Obj("uuid", "u2", "nickName", "Rival"));
		UiRaidSearch.revengeDate = 200;
		// My one army (hero 7204), which the battle order lists, and the raid screen the search left open.
		LobbyNetworkManager.playerArmy.FromSFSArray(Arr(CombatTest.Army(1, 0, 0, 0, 0, CombatTest.Hero(7204)).ToSFSObject()));
		UiRaidSearch screen = RaidScreen(false);

		LobbyNetworkManager.SendRaidStart(true);

		Assert.True(Sent("Cs_Raid_Start").GetBool("revenge"));
		List<RaidHistoryData> all = RaidHistoryLogic.m_raidHistoryDatas.RaidHistoryDataList;
		// Only the row at time 200 becomes revenged and stops being new; the row at 300 stays in
		// the new list.
		Assert.Equal(new[] { 0, 1 }, all.ConvertAll(d => d.isrevenge));
		Assert.Equal(new[] { 1, 0 }, all.ConvertAll(d => d.isnew));
		Assert.Equal(new[] { 300 }, RaidHistoryLogic.m_newRaidHistoryDatas.RaidHistoryDataList.ConvertAll(d => d.raidTime));

		Reply("Sc_Raid_Start", Obj("code", (int)Global.RaidStartCode.OK));
		Assert.True(screen.BattleOrder.activeSelf);
		Assert.Null(Sent("Cs_Raid_End"));
		// The raid clock runs for ten minutes, so after the reply's frames it reads 09 : 59, and
		// no raid end has been sent.
		Assert.Equal("09 : 59", screen.m_watchLabel.text);
	}

	// A revenge from the raid history, with room in the equipment bag, opens the raid screen (window 7), which searches
	// for that attacker; its Cancel closes the screen and cancels the search.
	[Fact]
	public void CancelClosesTheRaidScreenThatARevengeOpened()
	{
		// An equipSize of 1 with an empty equipment array leaves one free slot, which the revenge
		// needs before it opens the screen.
		PlayerMisc misc = new PlayerMisc();
		misc.equipSize = 1;
		LobbyNetworkManager.playerMisc.FromSFSObject(misc.ToSFSObject());
		LobbyNetworkManager.playerEquip.FromSFSObject(Obj("equipItemArray", Arr()));
		Reply("Sc_Raid_History", Obj("raidhistory", Arr(History("u2", 300, 1))));
		UiRaidSearch screen = RaidScreen(true);

		// The history holds a single row, so this revenge targets u2 and sends its uuid with the
		// search.
		new GameObject("RaidHistory").AddComponent<UiRaidHistory>().StartRevenge("0");
		Assert.True(screen.gameObject.activeSelf);
		Assert.Equal("u2", Sent("Cs_Raid_Search").GetUtfString("uuid"));

		screen.CloseSearchUI();
		Assert.False(screen.gameObject.activeSelf);
		// Closing the screen sends exactly one cancel.
		Assert.Equal(1, SentCount("Cs_Cancel_Raid_Search"));
	}

	[Fact]
	public void LootRepliesTakeThePendingFootholdsInOrderAndTheCityWinsTheRaid()
	{
		// The raid counters are zeroed and two footholds are pending, so the reply's effects can
		// be counted from nothing.
		SlgManager.SetSlgMode(SlgManager.SlgMode.Network_Attack_Terr_Mode);
		SlgManager.m_raidPendingFootholdIds = new List<int> { 5, 6 };
		SlgManager.m_raidLootedFootholdIds.Clear();
		SlgManager.m_raidGainSoulNum = 0;
		SlgManager.m_goldLoot = 0;
		SlgManager.m_cityLoot = false;
		PlayerRes loot = new PlayerRes();
		loot.SetResNum(PlayerRes.RES_TYPE.GOLD, 300);

		LobbyNetworkManager.SendRaidNodeLoot(5, 2, 1);
		ISFSObject sent = Sent("Cs_Raid_Node_Loot");
		// The foothold id and gain type go out as bytes, so the assertions compare byte values.
		Assert.Equal((byte)5, sent.GetByte("fid"));
		Assert.Equal((byte)2, sent.GetByte("gainType"));
		Reply("Sc_Raid_Node_Loot_OK", Obj("raidRes", loot.ToSFSObject(), "gainSoulNum", 2));

		// The reply moves the first pending foothold, 5, into the looted list, leaves 6 pending,
		// and records 300 gold and 2 souls. Without the city looted, the raid is not yet won.
		Assert.Equal(new[] { 5 }, SlgManager.m_raidLootedFootholdIds);
		Assert.Equal(new[] { 6 }, SlgManager.m_raidPendingFootholdIds);
		Assert.Equal(2, SlgManager.m_raidGainSoulNum);
		Assert.Equal(300, SlgManager.m_goldLoot);
		Assert.False(SlgManager.CheckRaidWin());

		// Looting the city alone wins the raid; the remaining pending foothold is left untouched.
		Reply("Sc_Raid_City_Loot_OK", new SFSObject());
		Assert.True(SlgManager.CheckRaidWin());
		Assert.Equal(new[] { 6 }, SlgManager.m_raidPendingFootholdIds);
	}

	// An enemy taking revenge is told through a reminder (Remind row of type 12).
	[Fact]
	public void AnEnemysRevengeIsToldThroughAReminder()
	{
		// The remind manager reads the Remind rows, so the revenge reply has a reminder to raise.
		// The test then passes only if no handler threw, which SocialTest.Dispose asserts.
		AddRemindManager();

		Reply("Sc_Enemy_Revenge", new SFSObject());
	}
}
