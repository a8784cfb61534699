using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Battle end, rewards, retry
public class CombatBattleEndTests : CombatTest
{
	const int Melee = 7201;
	const int HeroUnit = 7204;

	static ISFSObject Equip(string uuid, int rank)
	{
		SFSObject equip = new SFSObject();
		equip.PutUtfString("equipUuid", uuid);
		equip.PutInt("rank", rank);
		return equip;
	}

	static SFSObject Awards(bool skip, bool win)
	{
		SFSObject reply = new SFSObject();
		reply.PutIntArray("resId", new[] { (int)PlayerRes.RES_TYPE.GOLD });
		reply.PutIntArray("resNum", new[] { 300 });
		reply.PutIntArray("itemId", new[] { 5001 });
		reply.PutIntArray("itemNum", new[] { 2 });
		reply.PutBool("skip", skip);
		reply.PutBool("win", win);
		SFSArray equips = new SFSArray();
		equips.AddSFSObject(Equip("low", 2));
		equips.AddSFSObject(Equip("high", 4));
		reply.PutSFSArray("gainEquipList", equips);
		return reply;
	}

	[Fact]
	public void AwardsFillTheResultScreenAndThePlayersResources()
	{
		Login();
		BattleResult result = new GameObject("BattleResult").AddComponent<BattleResult>();
		bool arrived = false;
		result.RewardArriveEvent += () => arrived = true;

		SFSObject reply = Awards(false, true);
		reply.PutSFSObject("pRes", Res(0, 1300));
		Reply("Sc_Battle_End_Awards_Ok", reply);

		Assert.True(result.HasReward);
		Assert.True(arrived);
		Assert.Equal(new[] { 1 }, result.ResourceIds);
		Assert.Equal(new[] { 300 }, result.ResourceNumbers);
		Assert.Equal(new[] { 5001 }, result.ItemIds);
		Assert.Equal(new[] { "high", "low" }, result.EquipItems.ConvertAll(e => e.equipUuid).ToArray());
		Assert.Equal(1300, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		Assert.True(SlgManager.CombatRewardArrived);
		Assert.True(SlgManager.CombatWin);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AFailedAwardMarksTheResultAndAnEmptyOneStillCountsAsArrived()
	{
		Login();
		BattleResult result = new GameObject("BattleResult").AddComponent<BattleResult>();

		Reply("Sc_Battle_End_Awards_False", new SFSObject());
		Assert.True(result.RewardFail);
		Assert.False(result.HasReward);

		SFSObject empty = new SFSObject();
		empty.PutBool("skip", false);
		empty.PutBool("win", false);
		Reply("Sc_Battle_End_Empty_Awards", empty);
		Assert.True(result.HasReward);
		Assert.False(SlgManager.CombatWin);
		Assert.Empty(SlgManager.CombatResIdArray);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PveAwardsAreAddedToTheExplorationBrief()
	{
		Login();
		SlgManager.SetSlgMode(SlgManager.SlgMode.Network_PVE_Mode);
		SlgManager.exploreResData.Init();
		new GameObject("BattleResult").AddComponent<BattleResult>();

		Reply("Sc_Battle_End_Awards_Ok", Awards(false, true));
		Reply("Sc_Battle_End_Awards_Ok", Awards(false, true));

		Assert.Equal(600, SlgManager.exploreResData.resList[PlayerRes.RES_TYPE.GOLD]);
		Assert.Equal(4, SlgManager.exploreResData.itemList[5001]);
		Assert.Equal(4, SlgManager.exploreResData.equipList.Count);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void BattleEndAwardsAreReportedWithThePassedTimeRounded()
	{
		Login();
		SlgManager.CUR_MAP_TEMPLET = 2;
		BattleScene scene = new GameObject("BattleScene").AddComponent<BattleScene>();
		scene.TotalTime = 60f;
		scene.BattleRemainTime = 47.4f;

		LobbyNetworkManager.SendBattleEndAwards(6, 3, false, 12, 7, true, false);

		ISFSObject sent = SentOnce("Cs_Battle_End_Awards");
		Assert.Equal((byte)6, sent.GetByte("fid"));
		Assert.Equal((byte)3, sent.GetByte("endType"));
		Assert.Equal((byte)SlgManager.SlgMode.Network_Myself_Terr_Mode, sent.GetByte("mode"));
		Assert.Equal(2, sent.GetInt("templetId"));
		Assert.False(sent.GetBool("skip"));
		Assert.Equal((short)12, sent.GetShort("ed1"));
		Assert.Equal((short)7, sent.GetShort("ed2"));
		Assert.True(sent.GetBool("heroDie"));
		Assert.Equal(13, sent.GetInt("passTime"));
		Assert.False(sent.ContainsKey("forceId"));
	}

	// A battle that the server skipped ran no battle scene, so its end is reported, with no time passed, also in a
	// session where no battle scene has loaded yet: the awards and my army's losses.
	[Fact]
	public void ASkippedBattlesEndIsReportedWhenNoBattleSceneHasLoaded()
	{
		Login();
		Assert.Null(BattleScene.Active);

		LobbyNetworkManager.SendCatchBriefCombatResult();

		ISFSObject awards = SentOnce("Cs_Battle_End_Awards");
		Assert.True(awards.GetBool("skip"));
		Assert.Equal(0, awards.GetInt("passTime"));
		SentOnce("Cs_Army_Myself_Battle_End_Info");
	}

	[Fact]
	public void TheFirstTutorialBattleRewardsLocallyWithoutAsking()
	{
		Login();
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.FirstBattle;
		BattleResult result = new GameObject("BattleResult").AddComponent<BattleResult>();

		LobbyNetworkManager.SendBattleEndAwards(1, 3, false, 0, 0, false, false);

		EngineLoop.Tick();
		Assert.Empty(StandInServer.ExtensionRequests);
		Assert.True(result.HasReward);
		Assert.Equal(new[] { (int)PlayerRes.RES_TYPE.GOLD, (int)PlayerRes.RES_TYPE.METAL }, result.ResourceIds);
	}

	// A retry answered while the client is already going back to the login scene takes the new enemy and
	// the price, but enters no battle.
	[Fact]
	public void ARetryReplacesTheEnemyAndTheCurrency()
	{
		Login();
		NetworkBattle.SendBattleRetry(SlgManager.SlgMode.Network_PVE_Mode);
		Assert.Equal((byte)SlgManager.SlgMode.Network_PVE_Mode, SentOnce("Cs_Battle_Retry").GetByte("slgMode"));

		NwSlgArmy mine = Army(1, 4, Melee, 20, 0, Hero(HeroUnit, 60, 100));
		mine.m_isMyself = true;
		SlgManager.Attacker = mine;
		SlgManager.BeAttacker = Army(9, 4, Melee, 5, 0, Hero(HeroUnit), Global.FthOwnerType.Forces_2);
		UiLoading.LOAD_SCENE_NAME = Global.LoginScene;

		SFSObject reply = new SFSObject();
		reply.PutBool("isOk", true);
		reply.PutInt("hc", 40);
		reply.PutSFSObject("enemy", Army(12, 4, Melee, 30, 0, Hero(HeroUnit), Global.FthOwnerType.Forces_2).ToSFSObject());
		Reply("Sc_Battle_Retry", reply);

		Assert.Equal(40, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Same(mine, SlgManager.Attacker);
		Assert.Equal(12, SlgManager.BeAttacker.m_armyId);
		Assert.Equal(30, SlgManager.BeAttacker.m_unit_1.unitCount);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>A hero record of that saved hero (DB_Hero_Save 2910 or 2920, both of ActorPrefab 8500) at that unit.</summary>
	static ISFSObject SavedHero(int dbSaveId, int unitId)
	{
		ISFSObject hero = Hero(unitId);
		hero.PutInt("heroDbSaveId", dbSaveId);
		hero.PutInt("prefabId", 8500);
		return hero;
	}

	/// <summary>The player's two armies, led by heroes 2910 and 2920 at that unit, as the server sends them.</summary>
	static SFSArray TwoArmies(int heroUnitId)
	{
		return Arr(Army(1, 0, Melee, 20, 0, SavedHero(2910, heroUnitId)).ToSFSObject(),
			Army(2, 0, Melee, 20, 0, SavedHero(2920, heroUnitId)).ToSFSObject());
	}

	/// <summary>
	/// The hero level-up list as its prefab is wired: the title, the two levels, the four gain labels, the model root, the
	/// Continue button (its message to CLose), the label, title and crown parts; the UI manager holds it loaded and hidden.
	/// </summary>
	static UIPlayerLordUp BuildLordUpScreen()
	{
		GameObject ui = new GameObject("PlayerLordUp");
		UIPlayerLordUp screen = ui.AddComponent<UIPlayerLordUp>();
		screen.Title = Child(ui, "Title").AddComponent<UILabel>();
		screen.lastLv = Child(ui, "LastLv").AddComponent<UILabel>();
		screen.curLv = Child(ui, "CurLv").AddComponent<UILabel>();
		screen.attackLable = Child(ui, "Attack").AddComponent<UILabel>();
		screen.hpLable = Child(ui, "Hp").AddComponent<UILabel>();
		screen.leadShipLable = Child(ui, "LeadShip").AddComponent<UILabel>();
		screen.SpLable = Child(ui, "Sp").AddComponent<UILabel>();
		screen.lordMeshRoot = Child(ui, "MeshRoot");
		screen.btnContinue = Child(ui, "Continue");
		UIButtonMessage next = screen.btnContinue.AddComponent<UIButtonMessage>();
		next.target = ui;
		next.functionName = "CLose";
		screen.lableObj = Child(ui, "Labels");
		screen.titleObj = Child(ui, "TitleFrame");
		screen.crownObj = Child(ui, "Crown");
		ui.SetActive(false);
		HoldWindow(UIInfo.PlayerLordUp, ui);
		return screen;
	}

	// A won battle after which the server's army update brings my two armies' heroes (2910 and 2920) from unit 2901 to
	// 2902: the result screen's tap, once the awards are in, shows the level-up list with the first hero, Lv.1 to Lv.5,
	// his effect (AnimationEffect 6035) a second later and Continue after two; its Continue shows the second hero, and
	// the last Continue closes the list and gives the result screen its reminder back. The heroes' model (Actor/Warlord)
	// is art, a bare placeholder here, so the list places no model.
	[Fact]
	public void HeroesThatAWonBattleLevelsUpAreShownOneByOneOnTheLevelUpList()
	{
		Login();
		LobbyNetworkManager.playerArmy.FromSFSArray(TwoArmies(2901));
		HostArt("Actor/Warlord");
		UIPlayerLordUp lordUp = BuildLordUpScreen();
		GameObject screen = new GameObject("UiBattleResult");
		UiBattleResult result = screen.AddComponent<UiBattleResult>();
		result.Reminder = Child(screen, "Reminder");
		result.StatisticsRewardsHeros = new WalnutUiStructure[0];
		BattleResult battle = new GameObject("BattleResult").AddComponent<BattleResult>();
		battle.RecordOldArmyStatus();
		SFSObject update = new SFSObject();
		update.PutSFSArray("playerArmy", TwoArmies(2902));
		Reply("Sc_Army_Update", update);
		Reply("Sc_Battle_End_Awards_Ok", Awards(false, true));

		result.ResultState = UiBattleResult.State.StatisticsWaiting;
		screen.SendMessage("TapToContinue");

		Assert.Equal(UiBattleResult.State.HeroLvUp, result.ResultState);
		foreach (int left in new[] { 1, 0 })
		{
			Assert.True(lordUp.gameObject.activeSelf);
			Assert.Equal("Lv.1", lordUp.lastLv.text);
			Assert.Equal("Lv.5", lordUp.curLv.text);
			Assert.False(result.Reminder.activeSelf);
			EngineLoop.RunFrames(3, 0.4f);
			Assert.NotNull(lordUp.lordMeshRoot.transform.FindChild("UI_HeroLvUp(Clone)"));
			Assert.False(lordUp.btnContinue.activeSelf);
			EngineLoop.RunFrames(2, 0.4f);
			Assert.True(lordUp.btnContinue.activeSelf);
			lordUp.btnContinue.GetComponent<UIButtonMessage>().OnClick();
			Assert.Equal(left, battle.m_HeroLvUpList.Count);
		}
		Assert.False(lordUp.gameObject.activeSelf);
		Assert.True(result.Reminder.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
