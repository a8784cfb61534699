using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J20 Battle end, rewards, retry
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
}
