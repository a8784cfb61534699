using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// J15 Create lord and enter the territory
public class LoginTerritoryTests : LoginTest
{
	/// <summary>
	/// The player's whole state as Sc_Goto_Terr / Sc_Create_Terr_Ok bring it, with the keys
	/// ProcessInitDataFromServer and the records' loaders read.
	/// </summary>
	static SFSObject InitData(string nick, int ladderRank)
	{
		SFSObject dt = new SFSObject();
		dt.PutLong("time", 1700000000L);
		dt.PutSFSArray("serverActivity", new SFSArray());

		SFSObject info = new SFSObject();
		info.PutUtfString("uuid", "uuid-" + nick);
		info.PutUtfString("nickName", nick);
		info.PutInt("lordLv", 12);
		info.PutInt("templateId", 2);
		info.PutInt("hc", 300);
		dt.PutSFSObject("playerInfo", info);

		SFSObject res = new SFSObject();
		res.PutIntArray("res", new int[] { 0, 1000, 2000, 3000, 4000 });
		dt.PutSFSObject("playerRes", res);

		dt.PutSFSArray("playerCity", new SFSArray());
		dt.PutSFSArray("playerArmyTroop", new SFSArray());
		dt.PutSFSArray("playerArmy", new SFSArray());

		SFSObject recode = new SFSObject();
		recode.PutUtfString("dyndata", "1,5");
		recode.PutUtfString("activityDyndata", string.Empty);
		recode.PutUtfString("activityDyn2data", string.Empty);
		dt.PutSFSObject("playerGameRecode", recode);

		SFSObject privilege = new SFSObject();
		privilege.PutInt("vipLevel", 2);
		privilege.PutUtfString("privilegedata", string.Empty);
		dt.PutSFSObject("playerPrivilege", privilege);

		SFSObject misc = new SFSObject();
		misc.PutInt("tutorialProgress", (int)Tutorial.TutorialStep.TutorialFinished);
		foreach (string key in new[] { "allData", "gainData", "selectData", "funTutorial", "tipsState", "gachaEventId", "gachaPreGetIndex", "gachaGetIndex" })
		{
			misc.PutIntArray(key, new int[0]);
		}
		misc.PutUtfString("ShopCd", string.Empty);
		misc.PutUtfString("buildEquipItem", string.Empty);
		dt.PutSFSObject("playerMisc", misc);

		dt.PutUtfString("BindEmail", "lord@example.com");
		dt.PutUtfString("BindEmailPwd", "secret1");

		SFSObject ban = new SFSObject();
		ban.PutUtfString("banLoginReadson", string.Empty);
		ban.PutUtfString("banGlobalChatReason", string.Empty);
		dt.PutSFSObject("playerBanInfo", ban);

		dt.PutSFSArray("playerGiftPackage", new SFSArray());
		dt.PutSFSArray("playerCommandSlot", new SFSArray());

		SFSArray heroes = new SFSArray();
		heroes.AddSFSObject(Hero(10));
		heroes.AddSFSObject(Hero(11));
		dt.PutSFSArray("playerHero", heroes);

		SFSObject tower = new SFSObject();
		tower.PutIntArray("failHeroList", new int[0]);
		tower.PutSFSArray("enemyArray", new SFSArray());
		dt.PutSFSObject("playerAncientTower", tower);

		if (ladderRank > 0)
		{
			SFSObject ladder = new SFSObject();
			ladder.PutInt("rank", ladderRank);
			ladder.PutInt("winCount", 4);
			SFSObject own = new SFSObject();
			own.PutSFSArray("heroList", new SFSArray());
			ladder.PutSFSObject("serverLadderData", own);
			ladder.PutSFSArray("ladderHistories", new SFSArray());
			dt.PutSFSObject("playerLadder", ladder);
		}

		dt.PutFloatArray("rsStarData", new float[] { 0.2f, 0.5f, 1f });
		dt.PutBool("isCreatePlayer", false);
		return dt;
	}

	static SFSObject Hero(int dbSaveId)
	{
		SFSObject hero = new SFSObject();
		hero.PutInt("heroDbSaveId", dbSaveId);
		hero.PutInt("unitId", 100 + dbSaveId);
		hero.PutUtfString("initialSkillMap", string.Empty);
		hero.PutUtfString("bookSkillMap", string.Empty);
		hero.PutUtfString("equipMap", string.Empty);
		return hero;
	}

	/// <summary>
	/// The scene switch needs the loading screen (UiLoading, with the chat UI), which only a scene supplies: the
	/// handler stops there, after the records are filled and the target scene is chosen.
	/// </summary>
	static void AssertStoppedOnlyAtTheLoadingScreen()
	{
		Exception e = Assert.Single(EngineLoop.Exceptions);
		Assert.IsType<NullReferenceException>(e);
		Assert.Contains("GlobalFunction.LoadScene", e.StackTrace);
	}

	[Fact]
	public void GotoTerrFillsThePlayerRecordsAndHeadsForTheTerritoryScene()
	{
		LoginDefault();

		Reply("Sc_Goto_Terr", InitData("Aldric", 42));

		Assert.Equal("Aldric", LobbyNetworkManager.playerInfo.GetNickName());
		Assert.Equal("uuid-Aldric", LobbyNetworkManager.playerInfo.GetUUID());
		Assert.Equal(12, LobbyNetworkManager.playerInfo.GetLordLevel());
		Assert.Equal(300, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(2000, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.STONE));
		Assert.True(LobbyNetworkManager.playerHero.IsHasHeroByHeroDbSaveId(11));
		Assert.False(LobbyNetworkManager.playerHero.IsHasHeroByHeroDbSaveId(12));
		Assert.Equal(42, LobbyNetworkManager.playerLadder.rank);
		Assert.Equal("lord@example.com", LobbyNetworkManager.ServerBindEmail);
		Assert.Equal(Tutorial.TutorialStep.TutorialFinished, LobbyNetworkManager.playerMisc.TutorialProgress);
		Assert.Same(LobbyNetworkManager.playerInfo, SlgManager.MySelfPlayerInfo);
		// Territory template 2 -> map template 2 -> its SLG scene (daytime).
		Assert.Equal(SlgManager.SlgMode.Network_Myself_Terr_Mode, SlgManager.GetSlgMode());
		Assert.Equal("SlgDesertDay", UiLoading.LOAD_SCENE_NAME);
		AssertStoppedOnlyAtTheLoadingScreen();
	}

	[Fact]
	public void GotoTerrWithoutALadderRecordKeepsTheLadderItHad()
	{
		LoginDefault();
		Reply("Sc_Goto_Terr", InitData("Aldric", 42));
		EngineLoop.Exceptions.Clear();

		Reply("Sc_Goto_Terr", InitData("Berengar", 0));

		Assert.Equal("Berengar", LobbyNetworkManager.playerInfo.GetNickName());
		Assert.Equal(42, LobbyNetworkManager.playerLadder.rank);
		AssertStoppedOnlyAtTheLoadingScreen();
	}

	[Fact]
	public void SelectTerrSendsANewPlayerToTheCreateScene()
	{
		LoginDefault();

		Reply("Sc_Select_Terr", new SFSObject());

		Assert.Equal(Global.SelectTerritoryScene, UiLoading.LOAD_SCENE_NAME);
		AssertStoppedOnlyAtTheLoadingScreen();
	}

	[Theory]
	[InlineData(Global.CmdErrorCode.ErrorCmd_SelectTerrainTable, 382)]
	[InlineData(Global.CmdErrorCode.ErrorCmd_SelectTerrainDB, 383)]
	[InlineData(Global.CmdErrorCode.ErrorCmd_SelectHeroId, 384)]
	[InlineData(Global.CmdErrorCode.No_Such_Cmd, 386)]
	public void CreateErrorsFromTheServerAreShown(Global.CmdErrorCode code, int languageId)
	{
		LoginDefault();
		SFSObject dt = new SFSObject();
		dt.PutInt("id", (int)code);

		Reply("Error_info", dt);

		Assert.Equal(new[] { Global.GetString(languageId) }, Alerts());
	}

	/// <summary>
	/// The create screen as the SelectTerritory scene has it: the name input and its label, the tip, an empty hero
	/// list (heroes are picked through SelectHero, as the hero buttons send it).
	/// </summary>
	static UiGameCreateTerrainManager BuildCreateScreen()
	{
		GameObject go = new GameObject("CreateTerrain");
		go.SetActive(false);
		UiGameCreateTerrainManager screen = go.AddComponent<UiGameCreateTerrainManager>();
		screen.InputNameObj = Child(go, "Input").AddComponent<UIInput>();
		screen.InputName = Child(go, "InputLabel").AddComponent<UILabel>();
		screen.InputNameTips = Child(go, "InputTips").AddComponent<UILabel>();
		screen.SelectHeroIcon = Child(go, "HeroIcon").AddComponent<UISprite>();
		screen.HeroList = Child(go, "HeroList").transform;
		go.SetActive(true);
		EngineLoop.Tick();
		return screen;
	}

	[Fact]
	public void CreateSendsTheNameTheHeroAndTerritoryTwo()
	{
		LoginDefault();
		UiGameCreateTerrainManager screen = BuildCreateScreen();

		screen.SendMessage("SelectHero", "7");
		screen.InputName.text = "Aldric";
		screen.SendMessage("PressCreate");
		EngineLoop.Tick();

		ISFSObject request = LastRequest("Cs_Select_Terr");
		Assert.NotNull(request);
		Assert.Equal("Aldric", request.GetUtfString("nick"));
		Assert.Equal((byte)2, request.GetByte("id"));
		Assert.Equal((byte)7, request.GetByte("heroid"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(null, "Aldric", 549)]
	[InlineData("7", "Al", 578)]
	public void CreateRefusesWithoutAHeroOrWithABadName(string heroId, string name, int languageId)
	{
		LoginDefault();
		UiGameCreateTerrainManager screen = BuildCreateScreen();

		if (heroId != null)
		{
			screen.SendMessage("SelectHero", heroId);
		}
		screen.InputName.text = name;
		screen.SendMessage("PressCreate");
		EngineLoop.Tick();

		Assert.Null(LastRequest("Cs_Select_Terr"));
		Assert.Equal(new[] { Global.GetString(languageId) }, Alerts());
	}

	[Fact]
	public void RandomNameJoinsAPrefixAndThePostfixOfAnotherRow()
	{
		UiGameCreateTerrainManager screen = BuildCreateScreen();

		List<string> allowed = new List<string>();
		int count = TableManager.GetRandomNameCount();
		for (int a = 1; a <= count; a++)
		{
			for (int b = 1; b <= count; b++)
			{
				if (a != b)
				{
					allowed.Add(TableManager.GetRandomNameByID(a).Prefix.Trim() + TableManager.GetRandomNameByID(b).Postfix.Trim());
				}
			}
		}
		Assert.True(count >= 3);
		Assert.Contains(screen.InputNameObj.text, allowed);
	}
}
