using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// Create lord and enter the territory
public class LoginTerritoryTests : LoginTest
{
	/// <summary>
	/// The player's whole state as Sc_Goto_Terr / Sc_Create_Terr_Ok bring it, with the keys
	/// ProcessInitDataFromServer and the records' loaders read.
	/// </summary>
	internal static SFSObject InitData(string nick, int ladderRank)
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

	public override void Dispose()
	{
		// The game's own clean-up when a map is left, for the test that enters the territory's map.
		CombatTest.LeaveMap();
		base.Dispose();
		StartupStage.Forget();
	}

	/// <summary>
	/// What the entry into the game finds kept from the earlier scenes: the loading screen and the chat channel
	/// of the start scene (with the ticker label and the guild and server chat lists, one row template per kind,
	/// that a login empties), the remind manager, and the SDK manager the login screen made.
	/// </summary>
	static void BuildKeptObjects()
	{
		StartupStartScene.LoadingScreen();
		UIChannelManager channel = StartupStage.Channel();
		channel.m_labelShortInfo = Child(channel.m_uiShortInfo, "Label").AddComponent<UILabel>();
		channel.m_guildList = Child(channel.m_guildCamera.gameObject, "List");
		channel.m_guildList.AddComponent<UITable>();
		channel.m_guildListItem = new List<GameObject>();
		for (int i = 0; i < (int)UIChannelManager.GuildDataType.Length; i++)
		{
			channel.m_guildListItem.Add(Child(channel.m_guildList, "Item" + i));
		}
		channel.m_serverChatList = Child(channel.m_serverChatCamera.gameObject, "List");
		channel.m_serverChatList.AddComponent<UITable>();
		channel.m_serverChatListItem = new List<GameObject>();
		for (int i = 0; i < (int)UIChannelManager.ServerChatDataType.Length; i++)
		{
			channel.m_serverChatListItem.Add(Child(channel.m_serverChatList, "Item" + i));
		}
		new GameObject("UIRemindManager").AddComponent<UIRemindManager>();
		new GameObject("SdkLjManager").AddComponent<SdkLjManager>();
		EngineLoop.Tick();
	}

	[Fact]
	public void GotoTerrFillsThePlayerRecordsAndHeadsForTheTerritoryScene()
	{
		LoginDefault();
		BuildKeptObjects();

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
		Assert.True(UiLoading.isLoadingUI);
		// The entry runs to its end: the login report goes to the server, then the SDK (which answers nothing) is told.
		Assert.NotNull(LastRequest("Cs_Login_UpLoginInfo"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void GotoTerrWithoutALadderRecordKeepsTheLadderItHad()
	{
		LoginDefault();
		BuildKeptObjects();
		Reply("Sc_Goto_Terr", InitData("Aldric", 42));

		Reply("Sc_Goto_Terr", InitData("Berengar", 0));

		Assert.Equal("Berengar", LobbyNetworkManager.playerInfo.GetNickName());
		Assert.Equal(42, LobbyNetworkManager.playerLadder.rank);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SelectTerrSendsANewPlayerToTheCreateScene()
	{
		LoginDefault();
		BuildKeptObjects();

		Reply("Sc_Select_Terr", new SFSObject());

		Assert.Equal(Global.SelectTerritoryScene, UiLoading.LOAD_SCENE_NAME);
		Assert.True(UiLoading.isLoadingUI);
		Assert.Empty(EngineLoop.Exceptions);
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
	/// The create screen as the SelectTerritory scene has it: the name input and its label, the tip, the hero list with
	/// hero 7's button, its check mark and icon (heroes are picked through SelectHero, as the hero buttons send it).
	/// </summary>
	static UiGameCreateTerrainManager BuildCreateScreen()
	{
		GameObject go = new GameObject("CreateTerrain");
		go.SetActive(false);
		UiGameCreateTerrainManager screen = go.AddComponent<UiGameCreateTerrainManager>();
		screen.InputNameObj = Child(go, "Input").AddComponent<UIInput>();
		screen.InputName = Child(screen.InputNameObj.gameObject, "Label").AddComponent<UILabel>();
		screen.InputNameObj.label = screen.InputName;
		screen.InputNameTips = Child(go, "InputTips").AddComponent<UILabel>();
		screen.SelectHeroIcon = Child(go, "HeroIcon").AddComponent<UISprite>();
		screen.HeroList = Child(go, "HeroList").transform;
		GameObject hero = Child(screen.HeroList.gameObject, "Hero7");
		hero.AddComponent<UIButtonMessage>().strParam = "7";
		Child(Child(hero, "Checkmark"), "Checkmark").AddComponent<UISprite>();
		Child(hero, "Icon").AddComponent<UISprite>();
		go.SetActive(true);
		EngineLoop.Tick();
		return screen;
	}

	[Fact]
	public void CreateSendsTheOfferedRandomNameTheHeroAndTerritoryTwo()
	{
		LoginDefault();
		UiGameCreateTerrainManager screen = BuildCreateScreen();
		string offered = screen.InputNameObj.text;
		Assert.NotEqual("", offered);
		Tab_Icon icon = TableManager.GetIconByID(TableManager.GetHeroAttributeByID(7).Icon);
		Assert.Equal(icon.IconPath, screen.HeroList.FindChild("Hero7/Icon").GetComponent<UISprite>().spriteName);

		screen.SendMessage("SelectHero", "7");
		screen.SendMessage("PressCreate");
		EngineLoop.RunFrames(2);

		ISFSObject request = LastRequest("Cs_Select_Terr");
		Assert.NotNull(request);
		Assert.Equal(offered, request.GetUtfString("nick"));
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
		screen.InputNameObj.text = name;
		screen.SendMessage("PressCreate");
		EngineLoop.RunFrames(2);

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

	/// <summary>
	/// The record screen, window GM_LIBRARY, as its prefab is wired: the scroll panel, the record labels, the item
	/// slots of its item grid (icon, frame, count and the button that names the item) and the right-hand buttons.
	/// </summary>
	static UILibrary BuildLibraryScreen()
	{
		GameObject root = new GameObject("Library");
		root.SetActive(false);
		UILibrary screen = root.AddComponent<UILibrary>();
		screen.InfoPanel = Child(root, "InfoPanel").AddComponent<UIDraggablePanel>();
		screen.itemWus = Child(root, "Items").AddComponent<WalnutUiStructure>();
		GameObject grid = Child(screen.itemWus.gameObject, "itemGrid2");
		grid.AddComponent<UIGrid>();
		foreach (string slot in new[] { "hp", "sp", "exp1", "exp2", "exp3", "soulstone", "herostone", "skill1", "skill2", "ticket" })
		{
			GameObject item = Child(grid, slot);
			item.AddComponent<WalnutUiStructure>();
			item.AddComponent<UIButtonMessage>();
			Child(item, "icon").AddComponent<UISprite>();
			Child(item, "bgFrame").AddComponent<UISprite>();
			Child(item, "num").AddComponent<UILabel>();
		}
		foreach (System.Reflection.FieldInfo field in typeof(UILibrary).GetFields())
		{
			if (field.FieldType == typeof(UILabel))
			{
				field.SetValue(screen, Child(root, field.Name).AddComponent<UILabel>());
			}
		}
		screen.ButtonBranoLixSupport = Child(root, "BranoLixSupport");
		screen.ButtonFacebook = Child(root, "Facebook");
		screen.ButtonAccount = Child(root, "Account");
		HoldWindow(UIInfo.GM_LIBRARY, root);
		return screen;
	}

	// BuildingBase 38300: the library (kind 1013), placed on foothold 3 by the territory's reply. Tapped (the scene camera
	// looks down on its box collider, as its art has), it shows its build bar, whose use button ("Records", NodeFunction
	// 38300) opens the record screen with the records the reply brought (5 battles won) and the player's lottery tickets
	// (Item 62400).
	[Fact]
	public void ATappedLibraryOpensTheRecordScreenWithThePlayersRecords()
	{
		LoginDefault();
		CombatTest.EnterTerritory(new[] { CombatTest.Foothold(3, 38300) });
		SFSObject tickets = new SFSObject();
		tickets.PutInt("itemId", Global.Gacha_Lottery_Ticket_Item_Id);
		tickets.PutInt("itemCount", 2);
		SFSObject material = new SFSObject();
		material.PutSFSArray("material", Arr(tickets));
		Reply("Sc_Item_Material", material);
		UILibrary screen = BuildLibraryScreen();
		ClientFoothold library = SlgGame.Active.FindFhWithID(3);
		library.gameObject.layer = Global.LAYER_FOOT_HOLD;
		library.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 0.2f, 4f);
		SlgCameraControl.Active.transform.position = new Vector3(30f, 50f, 0f);
		SlgCameraControl.Active.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

		CombatSlgMapTests.Tap(library.transform.position);
		Assert.Same(library, UiSlgManager.Active.CFH);
		Assert.Equal("Records", UiSlgManager.Active.BuildButton_Use.transform.FindChild("Label").GetComponent<UILabel>().text);
		UiSlgManager.Active.OnButtonUse();

		Assert.True(UIManager.Active.IsUiActive(UIInfo.GM_LIBRARY));
		Assert.Equal("5", screen.BattleWinNum.text);
		Assert.Equal("2", screen.itemWus.GetObj<WalnutUiStructure>("ticket").GetObj<UILabel>("num").text);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
