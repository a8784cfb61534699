using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Medals, world activities and rankings, daily sign-in and push reward
public class SocialActivityTests : SocialTest
{
	readonly bool savedFirstCharge = LobbyNetworkManager.playerMisc.firstCharge;

	public SocialActivityTests()
	{
		LogIn();
		SetPlayer("me", "Me");
	}

	public override void Dispose()
	{
		LobbyNetworkManager.playerMisc.firstCharge = savedFirstCharge;
		CombatTest.LeaveMap();
		StartupStage.Forget();
		base.Dispose();
	}

	static SFSObject Activity(Global.ActivityType type, int index, int start, int end, string param2 = "", string param3 = "")
	{
		return Obj("type", (int)type, "index", index, "startTime", start, "endTime", end, "param2", param2, "param3", param3);
	}

	[Theory]
	[InlineData(3999, false)]
	[InlineData(4000, true)]
	[InlineData(9000, true)]
	[InlineData(9001, false)]
	public void AQueriedActivityCountsOnlyInsideItsTimeWindow(int serverTime, bool valid)
	{
		NetworkActivity.SendQueryActivities();
		Assert.NotNull(Sent("Cs_Activity_Query"));

		Reply("Sc_Activity_Query", Obj("activities", Arr(Activity(Global.ActivityType.HcBuy, 8, 4000, 9000))));
		Global.SetLoginTime(serverTime);

		Assert.Equal(valid, LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.HcBuy) != null);
		Assert.Null(LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.MoreExp));
	}

	[Theory]
	[InlineData(11, false)]
	[InlineData(12, true)]
	[InlineData(13, true)]
	[InlineData(14, false)]
	[InlineData(15, false)]
	public void ACommandPointHourActivityRunsFromItsStartHourUntilItsEndHour(int hour, bool valid)
	{
		Reply("Sc_Activity_Query", Obj("activities", Arr(Activity(Global.ActivityType.MoreCpNoon, 1, 0, 0, "12", "14"))));
		Global.SetLoginTime(86400 * 3 + hour * 3600 + 1800);

		Assert.Equal(valid, LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.MoreCpNoon) != null);
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void TheFirstChargeOfferLastsUntilTheFirstCharge(bool charged, bool valid)
	{
		LobbyNetworkManager.playerMisc.firstCharge = charged;

		Reply("Sc_Activity_Query", Obj("activities", Arr(Activity(Global.ActivityType.FirstCharge, 1, 0, 0))));

		Assert.Equal(valid, LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.FirstCharge) != null);
	}

	[Fact]
	public void RewardClaimsNameTheActivityType()
	{
		NetworkActivity.SendGetCommandPoint(14);
		NetworkActivity.SendGetFriendNumPackage(19);
		NetworkActivity.SendGetHcNumPackage(10);

		Assert.Equal(14, Sent("Cs_Activity_CommandPoint").GetInt("type"));
		Assert.Equal(19, Sent("Cs_Activity_FriendNum").GetInt("type"));
		Assert.Equal(10, Sent("Cs_Activity_HcNum").GetInt("type"));
	}

	[Fact]
	public void TheRaidRankingListsHigherScoresFirstCountingFromThePage()
	{
		SFSObject reply = Obj("version", 5, "page", 2, "totalPage", 3, "myRank", 14, "myPage", 2,
			"900", new[] { "u1,3,Ann,2" }, "1200", new[] { "u2,4,Bob,0", "u3,5,Cid,1" });

		Reply("Sc_Billboard", reply);

		Assert.Equal(new[] { "Bob", "Cid", "Ann" }, BillboardInfo.billboardInfo.ConvertAll(b => b.name));
		Assert.Equal(new[] { 11, 12, 13 }, BillboardInfo.billboardInfo.ConvertAll(b => b.rank));
		Assert.Equal(new[] { 1200, 1200, 900 }, BillboardInfo.billboardInfo.ConvertAll(b => b.score));
		Assert.Equal(5, BillboardInfo.version);
		Assert.True(UIBillboard.raidHaveMe);
	}

	[Fact]
	public void TheFameRankingSkipsMalformedEntries()
	{
		Reply("Sc_Billboard_Fame", Obj("curPage", 1, "totalPage", 1, "fameInfos", new[] { "u1,Ann,3,1,2015-01-01,2015-02-01", "u2,Bob,3" }));

		Assert.Equal(new[] { "Ann" }, BillboardFameInfo.billboardFameInfo.ConvertAll(f => f.name));
		Assert.Equal(3, BillboardFameInfo.billboardFameInfo[0].vipLevel);
	}

	// On the own territory with a portal (BuildingBase row 7107, kind 1031) and an army not routed, the billboard's NvN
	// battle button opens the world map (window 9) on the portal.
	[Fact]
	public void TheBillboardsNvnButtonOpensTheWorldMap()
	{
		CombatTest.EnterTerritory(new[] { CombatTest.Foothold(5, 7107) }, CombatTest.Army(1, 0, 0, 50, 0, CombatTest.Hero(0)));
		new GameObject("UIWorldMapManager").AddComponent<UIWorldMapManager>().enabled = false;
		GameObject worldMap = new GameObject("WorldMap");
		worldMap.SetActive(false);
		HoldWindow(9, worldMap);
		GameObject board = new GameObject("Billboard");
		board.AddComponent<UIBillboard>();
		UIButtonMessage battle = Child(board, "NvnBattle").AddComponent<UIButtonMessage>();
		battle.target = board;
		battle.functionName = "GotoWorldMap";

		battle.OnClick();

		Assert.True(worldMap.activeSelf);
	}

	[Fact]
	public void ASignInReplyReplacesTheRewardList()
	{
		NetworkMisc.SendDailySignIn();
		Assert.NotNull(Sent("Cs_DailySignIn"));

		SFSObject signIn = Obj("playerDailySignIn", Obj("lastTime", 5000, "count", 2, "rewards", "1,2,300,4,5,3,0|6,1,50,7,8,1,2"));
		Reply("Sc_DailySignIn", signIn);
		Reply("Sc_DailySignIn", signIn);

		PlayerDailySignIn daily = LobbyNetworkManager.playerDailySignIn;
		Assert.Equal(2, daily.count);
		Assert.Equal(5000, daily.lastTime);
		Assert.Equal(new[] { 300, 50 }, daily.rewards.ConvertAll(r => r.rewardNum));
		Assert.Equal(new[] { 3, 1 }, daily.rewards.ConvertAll(r => r.rewardRank));
	}

	// LoginReward has one day, already claimed: opening the screen the next day sends the claim and
	// animates no cell past the grid (child 0 is the cell template).
	[Fact]
	public void OpeningTheSignInScreenWithEveryDayClaimedSendsTheClaimAndAnimatesNoCell()
	{
		Reply("Sc_DailySignIn", Obj("playerDailySignIn", Obj("lastTime", 0, "count", 1, "rewards", "1,2,300,4,5,3,0")));
		Global.SetLoginTime(86400 * 3);

		GameObject go = new GameObject("DailySignIn");
		go.SetActive(false);
		UiDailySignIn screen = go.AddComponent<UiDailySignIn>();
		screen.InfoPanel = Child(go, "Info");
		screen.SignInInfoLabel = Child(go, "SignInInfo").AddComponent<UILabel>();
		screen.VipYesPanel = Child(go, "VipYes");
		screen.VipNoPanel = Child(go, "VipNo");
		screen.RewardDraggablePanel = Child(go, "Rewards").AddComponent<UIDraggablePanel>();
		screen.RewardGridPanel = Child(go, "Grid");
		screen.RewardGridPanelItem = Child(screen.RewardGridPanel, "Reward");
		screen.RewardGridPanelItem.AddComponent<WalnutUiStructure>();
		screen.RewardGridPanelItem.AddComponent<UIButtonMessage>();
		foreach (string sprite in new[] { "icon", "vipIcon", "frame" })
		{
			Child(screen.RewardGridPanelItem, sprite).AddComponent<UISprite>();
		}
		foreach (string label in new[] { "num", "vipLabel" })
		{
			Child(screen.RewardGridPanelItem, label).AddComponent<UILabel>();
		}
		foreach (string part in new[] { "vip", "has", "effect" })
		{
			Child(screen.RewardGridPanelItem, part);
		}
		OpenWindow(74, go);

		Assert.Equal(2, screen.RewardGridPanel.transform.childCount);
		Assert.NotNull(Sent("Cs_DailySignIn"));
	}

	[Fact]
	public void APushRewardClaimNamesThePush()
	{
		PushNotificationManager.SendPushRewardRequest(3);

		Assert.Equal(3, Sent("Cs_Push_Reward").GetInt("index"));
	}

	/// <summary>The chat channel of the global UI as its prefab wires it and the scene leaves it running: the ticker
	/// with its label, button and animation, the game info list with its row, and the guild, whisper and server chat
	/// cameras with their lists (one row template per kind).</summary>
	static UIChannelManager RunningChannel()
	{
		UIChannelManager channel = StartupStage.Channel();
		GameObject go = channel.gameObject;
		channel.m_labelShortInfo = Child(channel.m_uiShortInfo, "Label").AddComponent<UILabel>();
		channel.m_buttonShortInfo = Child(channel.m_uiShortInfo, "Button").AddComponent<UIButtonMessage>();
		channel.m_buttonShortInfo.target = go;
		channel.m_buttonShortInfo.functionName = "OnShowDetailedInfoUI";
		channel.m_promptShortInfo = Child(channel.m_uiShortInfo, "Prompt");
		channel.m_animationShortInfo = channel.m_uiShortInfo.AddComponent<Animation>();
		channel.m_animationDetail = channel.m_uiDetailedInfo.AddComponent<Animation>();
		channel.m_inputBoxMessage = Child(channel.m_uiDetailedInfo, "Input").AddComponent<UIInput>();
		channel.m_buttonSendMessage = Child(channel.m_uiDetailedInfo, "Send");
		channel.m_checkboxGameInfo = Child(channel.m_uiDetailedInfo, "GameInfoTab").AddComponent<UICheckbox>();
		channel.m_gameInfoTab = Child(channel.m_uiDetailedInfo, "GameInfo");
		channel.m_gameInfoList = Child(channel.m_gameInfoTab, "List");
		channel.m_gameInfoList.AddComponent<UIGrid>();
		channel.m_gameInfoListItem = Child(channel.m_gameInfoList, "Item");
		GameObject info = Child(channel.m_gameInfoListItem, "Chat_Info");
		Child(info, "Chat_Info").AddComponent<UILabel>();
		Child(info, "Time").AddComponent<UILabel>();
		channel.m_draggablePanelGameInfo = channel.m_gameInfoTab.AddComponent<UIDraggablePanel>();
		channel.m_guildTab = Child(channel.m_uiDetailedInfo, "Guild");
		channel.m_guildCameraRoot = channel.m_guildCamera.gameObject;
		channel.m_guildList = Child(channel.m_guildCameraRoot, "List");
		channel.m_guildList.AddComponent<UITable>();
		channel.m_guildListItem = new List<GameObject>();
		for (int i = 0; i < (int)UIChannelManager.GuildDataType.Length; i++)
		{
			channel.m_guildListItem.Add(Child(channel.m_guildList, "Item" + i));
		}
		channel.m_whisperTab = Child(channel.m_uiDetailedInfo, "Whisper");
		channel.m_whisperCameraRoot = channel.m_whisperCamera.gameObject;
		channel.m_whisperPrompt = Child(channel.m_whisperTab, "Prompt");
		channel.m_serverChatTab = Child(channel.m_uiDetailedInfo, "ServerChat");
		channel.m_serverChatCameraRoot = channel.m_serverChatCamera.gameObject;
		channel.m_serverChatList = Child(channel.m_serverChatCameraRoot, "List");
		channel.m_serverChatList.AddComponent<UITable>();
		channel.m_serverChatListItem = new List<GameObject>();
		for (int i = 0; i < (int)UIChannelManager.ServerChatDataType.Length; i++)
		{
			channel.m_serverChatListItem.Add(Child(channel.m_serverChatList, "Item" + i));
		}
		go.SetActive(true);
		return channel;
	}

	/// <summary>The game started as the start scene starts it, on the login scene, with the running channel, then the
	/// territory's login whose server activities hold the one activity (table row tableId) running since before the
	/// login; runs 300 frames after the load.</summary>
	static UIChannelManager LogInWithActivity(Global.ActivityType type, int tableId, string name, string desc)
	{
		StartupStartScene.Build(true);
		Assert.True(RunUntil(() => Application.loadedLevelName == Global.LoginScene && !UiLoading.isLoadingUI, 300));
		UIChannelManager channel = RunningChannel();
		new GameObject("UIRemindManager").AddComponent<UIRemindManager>();
		new GameObject("SdkLjManager").AddComponent<SdkLjManager>();
		// The UI manager that the UI scene holds.
		new GameObject("UIManager").AddComponent<UIManager>();
		SFSObject login = LoginTerritoryTests.InitData("Me", 0);
		login.PutSFSArray("serverActivity", Arr(Obj("type", (int)type, "index", 1, "tableId", tableId,
			"startTime", 1699990000, "endTime", 1700090000, "name", name, "desc", desc)));
		login.GetSFSObject("playerMisc").PutBool("firstCharge", true);

		Reply("Sc_Goto_Terr", login);
		Assert.True(RunUntil(() => !UiLoading.isLoadingUI, 300));
		EngineLoop.RunFrames(300);
		return channel;
	}

	/// <summary>The channel's game info list as its ticker's button opens it.</summary>
	static List<string> GameInfoRows(UIChannelManager channel)
	{
		channel.m_buttonShortInfo.OnClick();
		return new List<UILabel>(channel.m_gameInfoList.GetComponentsInChildren<UILabel>()).FindAll(l => l.name == "Chat_Info").ConvertAll(l => l.text);
	}

	// An HcBuy activity (Activity 37504: 20% more gems) running when the player logs in: once the territory is
	// loaded, the channel's ticker tells of its start, its game info list holds that notice once, and the gem tile's
	// packs show the extra gems (the second pack's 55 gems get 11 more).
	[Fact]
	public void AGemBonusRunningAtLoginIsToldOnceInTheChannelAndAddedToTheGemPacks()
	{
		UIChannelManager channel = LogInWithActivity(Global.ActivityType.HcBuy, 37504, "Gem week", "20% more gems");

		Assert.Equal("Gem week has begun: 20% more gems", channel.m_labelShortInfo.text);
		Assert.Equal(new[] { "Gem week has begun: 20% more gems" }, GameInfoRows(channel));
		new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		UiShop shop = ItemsTestBase.BuildShop();
		OpenWindow(28, shop.gameObject);
		shop.CategoryPanelItems[(int)UiShop.Category.HardCurrency].GetComponent<UIButtonMessage>().OnClick();
		EngineLoop.RunFrames(4);
		WalnutUiStructure pack = ItemsTestBase.ShownCards(shop)[1];
		Assert.True(pack.GetObj<UILabel>("LabelExtra").gameObject.activeSelf);
		Assert.Equal("+11 extra", pack.GetObj<UILabel>("LabelExtra").text);
	}

	// A boss rush event (BossRush, Activity 37510) running when the player logs in: the channel's ticker tells of its
	// start, its game info list holds that notice once, and the frames after it run with nothing thrown, as the
	// channel reads the event's Activity row on each frame.
	[Fact]
	public void ABossRushEventRunningAtLoginIsToldOnceInTheChannelAndLaterFramesRunClean()
	{
		UIChannelManager channel = LogInWithActivity(Global.ActivityType.BossRush, 37510, "Boss week", "Double rewards");

		Assert.Equal("Boss rush: Boss week has begun. Double rewards", channel.m_labelShortInfo.text);
		Assert.Equal(new[] { "Boss rush: Boss week has begun. Double rewards" }, GameInfoRows(channel));
		EngineLoop.RunFrames(100);
		Assert.Equal(new[] { "Boss rush: Boss week has begun. Double rewards" }, GameInfoRows(channel));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>The medal screen (window 39) as its prefab wires it: the carousel (its camera, turning target, drag
	/// area and one medal item with its billboard), the class tab of class 20, the three medal slots and the info
	/// panel.</summary>
	static UIPlayerMedal BuildMedalScreen()
	{
		GameObject go = new GameObject("PlayerMedal");
		go.SetActive(false);
		UIPlayerMedal screen = go.AddComponent<UIPlayerMedal>();
		GameObject root = Child(go, "Medal3Root");
		UIMedalRoot carousel = screen.medal3Root = root.AddComponent<UIMedalRoot>();
		carousel.cam = Child(root, "Camera").AddComponent<Camera>();
		carousel.target = Child(root, "Target");
		carousel.dragCollision = Child(root, "Drag").AddComponent<UIMedalDragCollision>();
		GameObject item = Child(carousel.target, "Item");
		item.AddComponent<UIMedalDragCollision>();
		item.AddComponent<BoxCollider>();
		Child(item, "Billboard").AddComponent<NcBillboard>();
		carousel.medalItem = new[] { item.AddComponent<UIMedalItem>() };
		UIPlayerMedalIcon icon = Child(go, "Class20").AddComponent<UIPlayerMedalIcon>();
		icon.checkbox = icon.gameObject.AddComponent<UICheckbox>();
		icon.gameObject.AddComponent<UIButtonMessage>().strParam = "20";
		icon.collectRate = Child(icon.gameObject, "Rate").AddComponent<UILabel>();
		screen.icons = new[] { icon };
		screen.medals = new UIPlayerMedalSelect[3];
		for (int i = 0; i < 3; i++)
		{
			UIPlayerMedalSelect slot = screen.medals[i] = Child(go, "Medal" + i).AddComponent<UIPlayerMedalSelect>();
			slot.gameObject.AddComponent<UICheckbox>();
			UIButtonMessage choose = slot.gameObject.AddComponent<UIButtonMessage>();
			choose.target = go;
			choose.functionName = "OnMedalSelect";
			choose.strParam = i.ToString();
			slot.bg = Child(slot.gameObject, "Bg").AddComponent<UISprite>();
			slot.bgCheck = Child(slot.gameObject, "BgCheck").AddComponent<UISprite>();
		}
		screen.infoSlider = Child(go, "Slider").AddComponent<UISlider>();
		screen.infoBadgeRage = Child(go, "Rate").AddComponent<UILabel>();
		screen.infoBadgeName = Child(go, "BadgeName").AddComponent<UILabel>();
		screen.infoCurrentLevel = Child(go, "Level").AddComponent<UILabel>();
		screen.infoUnlockNext = Child(go, "UnlockNext").AddComponent<UILabel>();
		screen.infoPortrait = Child(go, "Portrait").AddComponent<UISprite>();
		screen.infoArmyName = Child(go, "ArmyName").AddComponent<UILabel>();
		return screen;
	}

	// A player holding the items troop (unit 2801, of class 20) with no medal earned: the medal screen shows the base
	// medal (MedalPrefab 1) in each slot with its hint and the class's badge name, and choosing a slot shows the base
	// medal's model, host art carrying its billboard, turned to the carousel's camera.
	[Fact]
	public void TheMedalScreenShowsTheBaseMedalAndChoosingItShowsItsModel()
	{
		Child(CombatTest.HostArt("Art/Medal_Art/Medal_Base"), "Billboard").AddComponent<NcBillboard>();
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Obj("id", (byte)28, "en", (byte)1, "uaid", (short)2801)));
		UIPlayerMedal screen = BuildMedalScreen();

		OpenWindow(39, screen.gameObject);

		Assert.Equal(new[] { "Icon_MedalBase", "Icon_MedalBase", "Icon_MedalBase" }, System.Array.ConvertAll(screen.medals, m => m.bg.spriteName));
		Assert.Equal(Global.GetString(19154), screen.infoUnlockNext.text);
		Assert.Equal("Dwarf badge", screen.infoBadgeName.text);
		screen.medals[2].GetComponent<UIButtonMessage>().OnClick();
		Assert.Equal(Global.GetString(19156), screen.infoUnlockNext.text);
		UIMedalItem front = screen.medal3Root.medalItem[0];
		Assert.StartsWith("Medal_Base", front.model.name);
		Assert.Same(screen.medal3Root.cam, front.billboard.cam);
	}
}
