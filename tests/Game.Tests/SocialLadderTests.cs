using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J41 Ladder
public class SocialLadderTests : SocialTest
{
	readonly string savedLoadScene = UiLoading.LOAD_SCENE_NAME;
	readonly Tutorial.TutorialStep savedStep = LobbyNetworkManager.playerMisc.TutorialProgress;
	readonly NwSlgArmy savedAttacker = SlgManager.Attacker;
	readonly NwSlgArmy savedBeAttacker = SlgManager.BeAttacker;
	readonly bool savedLadderBattle = SlgManager.isLadderBattle;
	readonly int savedRankUp = SlgManager.LadderRankUp;

	public SocialLadderTests()
	{
		LogIn();
		SetPlayer("me", "Me");
		LobbyNetworkManager.playerLadder = new PlayerLadder();
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.TutorialFinished;
	}

	public override void Dispose()
	{
		StartupStage.Forget();
		UiLoading.LOAD_SCENE_NAME = savedLoadScene;
		LobbyNetworkManager.playerMisc.TutorialProgress = savedStep;
		SlgManager.Attacker = savedAttacker;
		SlgManager.BeAttacker = savedBeAttacker;
		SlgManager.isLadderBattle = savedLadderBattle;
		SlgManager.LadderRankUp = savedRankUp;
		base.Dispose();
	}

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
		return Obj("rank", rank, "winCount", 3, "battleCount", 4, "serverLadderData", Ladder("me", "Me", rank, 1),
			"ladderHistories", Arr(histories));
	}

	[Fact]
	public void ATeamSetupIsSentAndTheReplyBecomesTheLadderState()
	{
		NetworkLadder.SendLadderUpdateConfig(new List<int> { 11, 12 }, 501, 601);
		ISFSObject sent = Sent("Cs_Ladder_UpdateConfig");
		Assert.Equal(new[] { 11, 12 }, sent.GetIntArray("heroList"));
		Assert.Equal(501, sent.GetInt("arrowItemId"));
		Assert.Equal(601, sent.GetInt("springItemId"));

		Reply("Sc_Ladder_UpdateConfig", Obj("playerLadderData", PlayerLadder(42)));

		Assert.Equal(42, LobbyNetworkManager.playerLadder.rank);
		Assert.Equal("75%", LobbyNetworkManager.playerLadder.GetWinRateStr());
		Assert.Equal(100, LobbyNetworkManager.playerLadder.serverLadderData.heroList[0].HeroDbSaveId);
	}

	[Fact]
	public void ABattleRequestNamesTheRankAndPlayerAttacked()
	{
		ServerLadderData target = new ServerLadderData();
		target.FromSFSObject(Ladder("u7", "Rival", 7, 1));

		NetworkLadder.SendLadderBattle(target);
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
		Reply("Sc_Ladder_Battle", Obj("result", (int)Global.LadderBattleStartResult.Ok, "playerLadder", PlayerLadder(30), "enemyArmy", enemyArmy));

		Assert.True(SlgManager.isLadderBattle);
		Assert.Equal("Me", SlgManager.Attacker.PlayerName);
		Assert.True(SlgManager.Attacker.m_isMyself);
		Assert.Equal(100, SlgManager.Attacker.m_newHero.HeroDbSaveId);
		Assert.Equal("Rival", SlgManager.BeAttacker.PlayerName);
		Assert.True(SlgManager.BeAttacker.IsVirtualArmy);
		Assert.Equal(30, LobbyNetworkManager.playerLadder.rank);
		Assert.Equal("LadderField", UiLoading.LOAD_SCENE_NAME);
	}

	[Theory]
	[InlineData(true, 12, 3)]
	[InlineData(false, 15, 0)]
	public void TheBattleEndReportsTheOutcomeAndCountsRanksGained(bool win, int newRank, int rankUp)
	{
		SlgManager.LadderRankUp = 0;
		Reply("Sc_Ladder_UpdateConfig", Obj("playerLadderData", PlayerLadder(15)));

		NetworkLadder.SendLadderBattleEnd(win);
		Assert.Equal(win, Sent("Cs_Ladder_Battle_End").GetBool("isWin"));

		Reply("Sc_Ladder_Battle_End", Obj("reward", Obj("resId", new[] { 1 }, "resNum", new[] { 100 }),
			"playerLadder", PlayerLadder(newRank), "pRes", new PlayerRes().ToSFSObject()));

		Assert.Equal(newRank, LobbyNetworkManager.playerLadder.rank);
		Assert.Equal(rankUp, SlgManager.LadderRankUp);
	}
}
