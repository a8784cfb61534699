/*
 * Tests the ladder feature's network round trips and the UI that reacts to them. Each test sends
 * through NetworkLadder and reads the outgoing payload with Sent, or feeds a server answer with
 * Reply, then checks static state in LobbyNetworkManager, SlgManager and UiLoading, or the labels
 * of hand-built UI objects. The fields capture that static state before the constructor changes
 * it, and Dispose writes it back so later tests start from the same values. Ladder and
 * PlayerLadder build the server payloads the tests share.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Ladder
public class SocialLadderTests : SocialTest
{
	/// <summary>
	/// Field initializers run before the constructor body, so these hold the values from before
	/// LogIn and the tutorial change below.
	/// </summary>
	readonly string savedLoadScene = UiLoading.LOAD_SCENE_NAME;
	readonly Tutorial.TutorialStep savedStep = LobbyNetworkManager.playerMisc.TutorialProgress;
	readonly NwSlgArmy savedAttacker = SlgManager.Attacker;
	readonly NwSlgArmy savedBeAttacker = SlgManager.BeAttacker;
	readonly bool savedLadderBattle = SlgManager.isLadderBattle;
	readonly int savedRankUp = SlgManager.LadderRankUp;
	readonly PlayerPrivilege savedPrivilege = LobbyNetworkManager.playerPrivilege;

	public SocialLadderTests()
	{
		LogIn();
		SetPlayer("me", "Me");
		// Each test starts from an empty PlayerLadder and a finished tutorial, whatever an earlier
		// test left behind.
		LobbyNetworkManager.playerLadder = new PlayerLadder();
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.TutorialFinished;
	}

	public override void Dispose()
	{
		StartupStage.Forget();
		// Every value saved in the fields is restored here, before base.Dispose, so the base
		// teardown runs last.
		UiLoading.LOAD_SCENE_NAME = savedLoadScene;
		LobbyNetworkManager.playerMisc.TutorialProgress = savedStep;
		SlgManager.Attacker = savedAttacker;
		SlgManager.BeAttacker = savedBeAttacker;
		SlgManager.isLadderBattle = savedLadderBattle;
		SlgManager.LadderRankUp = savedRankUp;
		LobbyNetworkManager.playerPrivilege = savedPrivilege;
		base.Dispose();
	}

	/// <summary>
	/// Builds one ladder entry with `heroes` heroes whose save ids count up from 100; for example,
	/// 2 heroes give ids 100 and 101.
	/// </summary>
	static SFSObject Ladder(string uuid, string name, int rank, int heroes)
	{
		SFSArray heroList = new SFSArray();
		for (int i = 0; i < heroes; i++)
		{
			NwHero hero = new NwHero();
			hero.HeroDbSaveId = 100 + i;
			heroList.AddSFSObject(hero.ToSFSObject());
		}
		return Obj("uuid", uuid, "playerName", name, "rank", rank, "heroList", heroList);
	}

	static SFSObject PlayerLadder(int rank, params ISFSObject[] histories)
	{
		// Win and battle counts are fixed at 3 of 4, and the embedded entry is always "me" with
		// one hero, id 100, which later asserts depend on.
		return Obj("rank", rank, "winCount", 3, "battleCount", 4, "serverLadderData", Ladder("me", "Me", rank, 1),
			"ladderHistories", Arr(histories));
	}

	[Fact]
	public void ATeamSetupIsSentAndTheReplyBecomesTheLadderState()
	{
		// The hero ids go out as an int array, with the arrow and spring item ids as separate
		// ints.
		NetworkLadder.SendLadderUpdateConfig(new List<int> { 11, 12 }, 501, 601);
		ISFSObject sent = Sent("Cs_Ladder_UpdateConfig");
		Assert.Equal(new[] { 11, 12 }, sent.GetIntArray("heroList"));
		Assert.Equal(501, sent.GetInt("arrowItemId"));
		Assert.Equal(601, sent.GetInt("springItemId"));

		Reply("Sc_Ladder_UpdateConfig", Obj("playerLadderData", PlayerLadder(42)));

		Assert.Equal(42, LobbyNetworkManager.playerLadder.rank);
		// The win rate is derived from the fixed counts: 3 wins of 4 battles gives "75%".
		Assert.Equal("75%", LobbyNetworkManager.playerLadder.GetWinRateStr());
		Assert.Equal(100, LobbyNetworkManager.playerLadder.serverLadderData.heroList[0].HeroDbSaveId);
	}

	[Fact]
	public void ABattleRequestNamesTheRankAndPlayerAttacked()
	{
		ServerLadderData target = new ServerLadderData();
		target.FromSFSObject(Ladder("u7", "Rival", 7, 1));

		NetworkLadder.SendLadderBattle(target);
		// Both requests are sent first, and each is then read back by its own command name.
		NetworkLadder.SendLadderBillboard(21);

		ISFSObject sent = Sent("Cs_Ladder_Battle");
		Assert.Equal(7, sent.GetInt("attackRank"));
		Assert.Equal("u7", sent.GetUtfString("attackUuid"));
		Assert.Equal(21, Sent("Cs_Ladder_BillBoard").GetInt("startRank"));
	}

	[Fact]
	public void AnAcceptedBattleSetsTheLadderTeamAgainstTheRivalAndLoadsTheLadderScene()
	{
		NwSlgArmy enemy = new NwSlgArmy();
		// The rival's entry goes into the army's own ladder data and again under the
		// serverLadderData key of its serialized form, both with two heroes.
		enemy.m_serverLadderData.FromSFSObject(Ladder("u7", "Rival", 7, 2));
		SFSObject enemyArmy = (SFSObject)enemy.ToSFSObject();
		enemyArmy.PutSFSObject("serverLadderData", Ladder("u7", "Rival", 7, 2));

		// The managers the start and UI scenes leave (sound with the battle music, global UI, chat, loading
		// screen, UI and data managers), then the frame of their Start. The global UI's per-frame checks
		// read the player's armies and resources, which this test does not build, so its Update stays off.
		StartupStartScene.Build(false);
		UIGlobalManager.Active.enabled = false;
		SoundManager.Active.backgroundMusicList.soundList = new[] { new SoundClip { _name = "BattleBGM", Clip = new AudioClip { name = "BattleBGM" } } };
		new GameObject("UIManager").AddComponent<UIManager>();
		new GameObject("DataManager").AddComponent<DataManager>();
		EngineLoop.Tick();
		// An Ok result with my ladder at rank 30 is what moves state below; the scene name checked
		// last is set by this reply.
		Reply("Sc_Ladder_Battle", Obj("result", (int)Global.LadderBattleStartResult.Ok, "playerLadder", PlayerLadder(30), "enemyArmy", enemyArmy));

		Assert.True(SlgManager.isLadderBattle);
		Assert.Equal("Me", SlgManager.Attacker.PlayerName);
		Assert.True(SlgManager.Attacker.m_isMyself);
		// The attacker's hero is the single hero (id 100) from PlayerLadder's "me" entry, not from
		// the rival.
		Assert.Equal(100, SlgManager.Attacker.m_newHero.HeroDbSaveId);
		Assert.Equal("Rival", SlgManager.BeAttacker.PlayerName);
		// The rival's army is marked virtual, as opposed to the attacker, which is flagged as
		// myself.
		Assert.True(SlgManager.BeAttacker.IsVirtualArmy);
		Assert.Equal(30, LobbyNetworkManager.playerLadder.rank);
		Assert.Equal("LadderField", UiLoading.LOAD_SCENE_NAME);
	}

	[Theory]
	[InlineData(true, 12, 3)]
	[InlineData(false, 15, 0)]
	public void TheBattleEndReportsTheOutcomeAndCountsRanksGained(bool win, int newRank, int rankUp)
	{
		// The rank-up count is zeroed and the starting rank set to 15, so the assert sees only
		// this battle's change.
		SlgManager.LadderRankUp = 0;
		Reply("Sc_Ladder_UpdateConfig", Obj("playerLadderData", PlayerLadder(15)));

		NetworkLadder.SendLadderBattleEnd(win);
		Assert.Equal(win, Sent("Cs_Ladder_Battle_End").GetBool("isWin"));

		// For a win, rank 15 becomes 12 and the count is 15 - 12 = 3; for a loss the rank stays 15
		// and the count stays 0.
		Reply("Sc_Ladder_Battle_End", Obj("reward", Obj("resId", new[] { 1 }, "resNum", new[] { 100 }),
			"playerLadder", PlayerLadder(newRank), "pRes", new PlayerRes().ToSFSObject()));

		Assert.Equal(newRank, LobbyNetworkManager.playerLadder.rank);
		Assert.Equal(rankUp, SlgManager.LadderRankUp);
	}

	// Arena's brackets are rank 1, ranks 2-10 and rank 11 on, each paying gift 10 (50 gems); GameConfig 102 gives 5
	// battles a day, 20 honor a win and 5 a loss. The rule panel's labels hold their texts as the prefab does.
	[Fact]
	public void TheRuleButtonShowsMyRanksBracketWithItsReward()
	{
		// Rank 7 falls in the 2-10 bracket, so the title reads "bracket 2 - 10" and the reward is
		// that bracket's 50 gems.
		LobbyNetworkManager.playerLadder.rank = 7;
		GameObject go = new GameObject("Ladder");
		UILadder ladder = go.AddComponent<UILadder>();
		ladder.rulePanel = Child(go, "Rule");
		ladder.rulePanel.AddComponent<WalnutUiStructure>();
		// The panel starts hidden, so the first assert proves OnRule showed it.
		ladder.rulePanel.SetActive(false);
		UILabel title = Child(ladder.rulePanel, "rewardLabel").AddComponent<UILabel>();
		title.text = "Rank {0}, bracket {1}";
		UILabel desc = Child(ladder.rulePanel, "desc").AddComponent<UILabel>();
		desc.text = "{0} battles a day, {1} honor a win, {2} a loss";
		GameObject grid = Child(ladder.rulePanel, "rewardGrid");
		grid.AddComponent<UIGrid>();
		// One Reward cell with all three icon children; only the gem icon is expected to be shown
		// for this reward.
		GameObject cell = Child(grid, "Reward");
		cell.AddComponent<WalnutUiStructure>();
		UILabel num = Child(cell, "num").AddComponent<UILabel>();
		GameObject hc = Child(cell, "hcIcon");
		Child(cell, "goldIcon");
		Child(cell, "soulIcon");
		UIButtonMessage rule = Child(go, "RuleButton").AddComponent<UIButtonMessage>();
		rule.target = go;
		rule.functionName = "OnRule";

		// The button message calls OnRule on the Ladder object, the same path as a real click.
		rule.OnClick();

		Assert.True(ladder.rulePanel.activeSelf);
		Assert.Equal("Rank 7, bracket 2 - 10", title.text);
		Assert.Equal("5 battles a day, 20 honor a win, 5 a loss", desc.text);
		// The grid ends with a single child, one reward entry for the bracket.
		Assert.Equal(1, grid.transform.childCount);
		Assert.True(hc.activeSelf);
		Assert.Equal("50", num.text);
	}

	// NewVip 2 lists the ladder's count buy (NewPrivilege 38304, 3 a day), whose first costs GameConfig 104's 20 gems. At
	// VIP 1 the buy-count button opens the VIP panel (window 58), which names VIP 2; at VIP 2 it asks the price, and the
	// confirm sends the buy. The panel's and the popup's labels hold their texts as the prefabs do.
	[Fact]
	public void TheBuyCountButtonAsksForVip2BelowItAndBuysAtItsConfigPrice()
	{
		// A fresh privilege and 100 gems, above the 20 the first buy costs.
		LobbyNetworkManager.playerPrivilege = new PlayerPrivilege();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj("uuid", "me", "nickName", "Me", "hc", 100));
		StartupStage.GlobalUi().enabled = false;
		BuildWaitingOverlay();
		GameObject panel = BuildVipPanel(out UILabel content);
		// Window 58 is held so the VIP panel can be checked when the buy button opens it.
		HoldWindow(58, panel);
		GameObject go = new GameObject("Ladder");
		UILadder ladder = go.AddComponent<UILadder>();
		ladder.defaultPanel = Child(go, "Default");
		ladder.defaultPanel.AddComponent<WalnutUiStructure>();
		GameObject popup = Child(ladder.defaultPanel, "buyCountWarning");
		// The price popup starts hidden so each branch shows which of the two windows opened.
		popup.SetActive(false);
		UILabel price = Child(Child(popup, "HC"), "Label_HC").AddComponent<UILabel>();
		price.text = "{0} gems";
		Child(popup, "Label_Descrip").AddComponent<UILabel>().text = "{0} buys left";
		UIButtonMessage buy = Child(go, "BuyCountButton").AddComponent<UIButtonMessage>();
		buy.target = go;
		buy.functionName = "OnBuyCount";
		UIButtonMessage confirm = Child(popup, "Confirm").AddComponent<UIButtonMessage>();
		confirm.target = go;
		confirm.functionName = "BuyCountConfirm";

		// At VIP 1, below the needed VIP 2, the click opens the VIP panel and the popup stays
		// hidden.
		Reply("Sc_Update_Privilege", Obj("pPrivilege", Obj("uuid", "me", "vipLevel", 1, "privilegedata", string.Empty)));
		buy.OnClick();
		Assert.True(panel.activeSelf);
		Assert.Equal("Needs VIP 2", content.text);
		Assert.False(popup.activeSelf);

		// At VIP 2 the same click opens the popup with the config price, and confirming sends the
		// buy request.
		Reply("Sc_Update_Privilege", Obj("pPrivilege", Obj("uuid", "me", "vipLevel", 2, "privilegedata", string.Empty)));
		buy.OnClick();
		Assert.True(popup.activeSelf);
		Assert.Equal("20 gems", price.text);
		confirm.OnClick();
		Assert.NotNull(Sent("Cs_Ladder_Battle_Count_Buy"));
	}

	// A saved team of hero 8702 (unit 7204, Lv.1; model ActorPrefab 8802, Captain, art with its body and UI pivot) with item 0 as
	// arrow and spring skill, kept for a player without the turret or fountain, or with the turret (BuildingBase 8911, Item 62500
	// open): opening the ladder (window 47) shows the team and sends it again with no skills, which the server answers.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OpeningTheLadderShowsASavedTeamWithoutSkillsAndSendsItAgain(bool turret)
	{
		SlgManager.LadderRankUp = 0;
		// With the turret flag a foothold of building 8911 is placed in the city; without it the
		// city is empty, and both must behave the same.
		LobbyNetworkManager.playerCity.FromSFSArray(turret ? Arr(CombatTest.Foothold(5, 8911)) : new SFSArray());
		StartupStage.GlobalUi().enabled = false;
		BuildWaitingOverlay();
		NwHero captain = new NwHero();
		// Hero 8702 loads from its table, giving the unit, level and model checked later.
		captain.InitDataFromTable(8702);
		SFSObject team = Obj("playerLadderData", Obj("rank", 9, "serverLadderData", Obj("uuid", "me", "playerName", "Me", "rank", 9,
			"heroList", Arr(captain.ToSFSObject()), "arrowItemId", 0, "springItemId", 0), "ladderHistories", Arr()));
		// The saved team is replied before the window opens, so opening reads a ladder at rank 9
		// with arrow and spring item 0.
		Reply("Sc_Ladder_UpdateConfig", team);
		// The Captain art gets a body and a UI pivot so the hero model can be placed in its node.
		Actor art = CombatTest.ActorArt("Captain");
		art.gameObject.AddComponent<Rigidbody>();
		art.gameObject.AddComponent<BoxCollider>();
		art.m_uiPivotPrefab = Child(art.transform.parent.gameObject, "UIPivot");
		art.m_uiPivotPrefab.AddComponent<AnimationAndBindViewer>();
		art.m_uiPivotPrefab.AddComponent<ActionManagerGuider>();
		GameObject go = new GameObject("Ladder");
		// The window object stays inactive while its fields are assigned; OpenWindow then shows
		// it.
		go.SetActive(false);
		UILadder ladder = go.AddComponent<UILadder>();
		ladder.heroFullTips = new List<Animation>();
		ladder.defaultPanel = Child(go, "Default");
		ladder.topPanel = Child(go, "Top");
		ladder.recordPanel = Child(go, "Record");
		ladder.rulePanel = Child(go, "Rule");
		ladder.configPanel = Child(go, "Config");
		ladder.rankUp = Child(go, "RankUp");
		ladder.enemyNode = Child(go, "Enemy");
		ladder.defaultPanel.AddComponent<WalnutUiStructure>();
		// These parts are only created empty so the panel can find them by name.
		foreach (string part in new[] { "enemyRoot", "configBtn", "buyCountBtn", "buyCountWarning", "heroModelNode1", "heroModelNode2",
			"heroModelNode3" })
		{
			Child(ladder.defaultPanel, part);
		}
		UILabel rank = Child(ladder.defaultPanel, "myselfRank").AddComponent<UILabel>();
		rank.text = "Rank {0}";
		Child(ladder.defaultPanel, "myselfPower").AddComponent<UILabel>().text = "Power {0}";
		Child(ladder.defaultPanel, "leftAttackCount").AddComponent<UILabel>().text = "{0} battles left";
		GameObject slots = Child(ladder.defaultPanel, "Heroes");
		slots.AddComponent<UIGrid>();
		List<GameObject> heroes = new List<GameObject>();
		List<UILabel> levels = new List<UILabel>();
		// Three hero slots, each with an icon, level, cancel mark and a separate level label; a
		// one-hero team should fill only the first.
		for (int i = 1; i <= 3; i++)
		{
			GameObject slot = Child(slots, "myselfHero" + i);
			slot.AddComponent<WalnutUiStructure>();
			Child(slot, "icon").AddComponent<UISprite>();
			Child(slot, "lv").AddComponent<UILabel>();
			Child(slot, "cancelmark");
			heroes.Add(slot);
			levels.Add(Child(ladder.defaultPanel, "myselfHeroLv" + i).AddComponent<UILabel>());
		}
		foreach (string skill in new[] { "arrowObj", "springObj" })
		{
			GameObject slot = Child(ladder.defaultPanel, skill);
			Child(slot, "Icon").AddComponent<UISprite>();
			Child(Child(slot, "Level"), "Level").AddComponent<UILabel>();
		}

		// Opening window 47 both fills the panel and resends the team.
		OpenWindow(47, go);

		Assert.True(ladder.defaultPanel.activeSelf);
		Assert.Equal("Rank 9", rank.text);
		Assert.True(heroes[0].activeSelf);
		Assert.Equal("Lv.1", levels[0].text);
		Assert.False(heroes[1].activeSelf || heroes[2].activeSelf);
		ISFSObject sent = Sent("Cs_Ladder_UpdateConfig");
		// The resent team keeps hero 8702 and sends 0 for both skills.
		Assert.Equal(new[] { 8702 }, sent.GetIntArray("heroList"));
		Assert.Equal(0, sent.GetInt("arrowItemId"));
		Assert.Equal(0, sent.GetInt("springItemId"));
		// The captain's model is instantiated under the first model node as a clone.
		Assert.NotNull(ladder.defaultPanel.transform.FindChild("heroModelNode1/Captain(Clone)"));
		// The server answers with the same team, and no frame of the loop may throw.
		Reply("Sc_Ladder_UpdateConfig", team);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
