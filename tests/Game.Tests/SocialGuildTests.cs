using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Guild
public class SocialGuildTests : SocialTest
{
	readonly SlgManager.SlgMode savedMode = SlgManager.GetSlgMode();
	readonly ServerGuildData savedGuild = LobbyNetworkManager.serverGuildData;
	readonly PlayerGuild savedPlayerGuild = LobbyNetworkManager.playerGuild;
	readonly PlayerCity savedCity = LobbyNetworkManager.playerCity;
	readonly PlayerRes savedRes = LobbyNetworkManager.playerRes;

	public SocialGuildTests()
	{
		LogIn();
		SetPlayer("me", "Me");
		LobbyNetworkManager.serverGuildData = new ServerGuildData();
		LobbyNetworkManager.playerGuild = new PlayerGuild();
	}

	public override void Dispose()
	{
		SlgManager.SetSlgMode(savedMode);
		LobbyNetworkManager.serverGuildData = savedGuild;
		LobbyNetworkManager.playerGuild = savedPlayerGuild;
		LobbyNetworkManager.playerCity = savedCity;
		LobbyNetworkManager.playerRes = savedRes;
		StartupStage.Forget();
		base.Dispose();
	}

	static SFSObject Member(string uuid, string name, int rank)
	{
		return Obj("uuid", uuid, "name", name, "rank", rank, "onlineStatus", "");
	}

	static SFSObject Guild(params ISFSObject[] members)
	{
		return Obj("id", 7, "name", "Wolves", "flag", "5|1|2", "status", (int)GameDefineGuild.GuildStatus.Normal, "isNormal", 1,
			"playerDataList", Arr(members));
	}

	void JoinGuild(params ISFSObject[] members)
	{
		Reply("Sc_g_UpdatePlayerGuildInfo", Obj("guilddata", Guild(members),
			"playerGuild", Obj("guildStatus", (int)GameDefineGuild.PlayerGuildStatus.AlreadyHave, "guildId", 7, "guildName", "Wolves")));
	}

	/// <summary>
	/// The guild screen's setting tab as its prefab is wired, each part in the field of its name: the flag, the guild's,
	/// my and the leader's labels, my rank icon and rights row, the manager buttons in their grid, the temporary
	/// countdown, the edit panel and the rank rights panel. The edit panel holds its name, flag, the four rank title
	/// inputs, the declaration and announcement inputs and its confirm button; the edit button opens it and the
	/// confirm button sends its changes. The tab's own Awake publishes it.
	/// </summary>
	static UIGuildSetting BuildSettingTab()
	{
		GameObject root = new GameObject("Setting");
		root.SetActive(false);
		UIGuildSetting tab = root.AddComponent<UIGuildSetting>();
		tab.flagBg = Child(root, "flagBg").AddComponent<UISprite>();
		tab.flagIcon = Child(root, "flagIcon").AddComponent<UISprite>();
		tab.rankIcon = Child(root, "rankIcon").AddComponent<UISprite>();
		tab.buttonGrid = Child(root, "buttonGrid").AddComponent<UIGrid>();
		tab.classRight = Child(root, "classRight").AddComponent<UIGuildClassRight>();
		tab.myClassRight = Child(root, "myClassRight").AddComponent<UIGuildClassRightItem>();
		tab.myClassRight.Right_Label = Child(tab.myClassRight.gameObject, "Right_Label").AddComponent<UILabel>();
		foreach (string name in new[] { "id_Label_Number", "Label_Introduce", "Label_Name", "Member_Label_Number", "Rank_Label_Number",
			"Score_Label_Number", "Label_Notification", "Label_MyName", "Lable_MyScore", "Label_ScoreRuleText_1", "Label_ScoreRuleText_2",
			"Label_ScoreRuleText_3", "Label_ScoreRuleText_4", "Chairman_Label_Name", "Chairman_Label_Title", "Temporary_Label", "Temporary_Label_Clock" })
		{
			typeof(UIGuildSetting).GetField(name).SetValue(tab, Child(root, name).AddComponent<UILabel>());
		}
		foreach (string name in new[] { "quitButton", "dismissButton", "stopButton", "createButton", "editButton", "Temporary", "edit_Panel" })
		{
			typeof(UIGuildSetting).GetField(name).SetValue(tab, Child(root, name));
		}
		tab.edit_ChangeNameButton = Child(tab.edit_Panel, "edit_ChangeNameButton");
		tab.edit_ChangeNameCost = Child(tab.edit_Panel, "edit_ChangeNameCost").AddComponent<UILabel>();
		tab.edit_Label_Name = Child(tab.edit_Panel, "edit_Label_Name").AddComponent<UILabel>();
		tab.edit_flagBg = Child(tab.edit_Panel, "edit_flagBg").AddComponent<UISprite>();
		tab.edit_flagIcon = Child(tab.edit_Panel, "edit_flagIcon").AddComponent<UISprite>();
		foreach (string name in new[] { "edit_Input_Class_01", "edit_Input_Class_02", "edit_Input_Class_03", "edit_Input_Class_04", "edit_Declaration", "edit_Announcement" })
		{
			typeof(UIGuildSetting).GetField(name).SetValue(tab, Child(tab.edit_Panel, name).AddComponent<UIInput>());
		}
		Button(tab.editButton, tab, "Setting_OpenEdit");
		Button(Child(tab.edit_Panel, "ConfirmButton"), tab, "Setting_EditConfirm");
		for (int i = 1; i <= 4; i++)
		{
			foreach (string state in new[] { "_Active", "_Default" })
			{
				typeof(UIGuildClassRightItem).GetField("Right_" + i + state).SetValue(tab.myClassRight, Child(tab.myClassRight.gameObject, "Right_" + i + state));
			}
		}
		root.SetActive(true);
		return tab;
	}

	/// <summary>A button of the guild screen's prefab: it calls that handler of the screen.</summary>
	static void Button(GameObject parent, string name, GameObject screen, string function)
	{
		UIButtonMessage button = Child(parent, name).AddComponent<UIButtonMessage>();
		button.target = screen;
		button.functionName = function;
	}

	/// <summary>
	/// The guild window (40) as its prefab is wired: the no-guild panels (search, default, create) and the guild
	/// tabs, each in its structure; the flag picker with its five flags and two colours; the badges. The create tab,
	/// the flag button, the picker's confirm and the create panel's OK call the screen's handlers.
	/// </summary>
	static UIGuildManager BuildGuildScreen()
	{
		GameObject root = new GameObject("Guild");
		root.SetActive(false);
		UIGuildManager screen = root.AddComponent<UIGuildManager>();
		screen.BgObj = Child(root, "Bg");
		screen.PopMessageObj = Child(root, "PopMessage");
		screen.Model_MainCity = Child(root, "Model_MainCity");
		screen.newRecruitNum = Child(Child(root, "RecruitBadge"), "Num").AddComponent<UILabel>();
		screen.newExtraEnemyNum = Child(Child(root, "EnemyBadge"), "Num").AddComponent<UILabel>();
		screen.NormalObj = Child(root, "Normal");
		screen.NormalObj.AddComponent<WalnutUiStructure>();
		foreach (string panel in new[] { "Application", "Invite", "Broad", "publicBg" })
		{
			Child(screen.NormalObj, panel);
		}
		GameObject search = Child(screen.NormalObj, "Search");
		search.AddComponent<WalnutUiStructure>();
		Child(search, "seachInput").AddComponent<UILabel>();
		Child(search, "pageNum").AddComponent<UILabel>();
		Child(search, "GuildList").AddComponent<UIGrid>();
		foreach (string part in new[] { "PageNext", "PagePrevious", "GuildItem", "NoneMessage", "GuildDetail" })
		{
			Child(search, part);
		}
		GameObject normalDefault = Child(screen.NormalObj, "Default");
		normalDefault.AddComponent<WalnutUiStructure>();
		Child(normalDefault, "NewObj");
		Child(normalDefault, "NewLabel").AddComponent<UILabel>();
		Child(normalDefault, "ConditionLabel").AddComponent<UILabel>();
		Button(screen.NormalObj, "CreateTab", root, "OnChangeToNormalCreate");
		GameObject create = Child(screen.NormalObj, "Create");
		create.AddComponent<WalnutUiStructure>();
		foreach (string label in new[] { "loadLv", "gold", "wood", "guildName", "guildDesc", "ConditionLabel" })
		{
			Child(create, label).AddComponent<UILabel>();
		}
		Child(create, "FlagBg").AddComponent<UISprite>();
		Child(create, "FlagFg").AddComponent<UISprite>();
		Button(create, "ButtonOk", root, "OnCreateTempGuild");
		Button(create, "ButtonNo", root, "OnCreateTempGuildNo");
		Button(create, "FlagButton", root, "OnShowFlagSetUI");
		screen.FlagSetObj = Child(root, "FlagSet");
		screen.FlagSetObj.AddComponent<WalnutUiStructure>();
		Child(screen.FlagSetObj, "GuildName");
		Child(screen.FlagSetObj, "GuildNameInput").AddComponent<UILabel>();
		Child(screen.FlagSetObj, "FlagBg").AddComponent<UISprite>();
		Child(screen.FlagSetObj, "FlagFg").AddComponent<UISprite>();
		Button(screen.FlagSetObj, "ButtonConfirm", root, "OnConfirmFlagSelect");
		screen.FlagList = new List<UICheckbox>();
		for (int i = 1; i <= 5; i++)
		{
			screen.FlagList.Add(Child(screen.FlagSetObj, "Flag" + i).AddComponent<UICheckbox>());
		}
		screen.BgColorList = new List<UICheckbox> { Child(screen.FlagSetObj, "Bg1").AddComponent<UICheckbox>(), Child(screen.FlagSetObj, "Bg2").AddComponent<UICheckbox>() };
		screen.FgColorList = new List<UICheckbox> { Child(screen.FlagSetObj, "Fg1").AddComponent<UICheckbox>(), Child(screen.FlagSetObj, "Fg2").AddComponent<UICheckbox>() };
		screen.GuildObj = Child(root, "GuildPanels");
		screen.GuildObj.AddComponent<WalnutUiStructure>();
		foreach (string tab in new[] { "GuildMain", "GuildRank", "GuildRecruit", "GuildSetting", "Invite", "publicBg" })
		{
			Child(screen.GuildObj, tab);
		}
		GameObject checkGroup = Child(screen.GuildObj, "CheckGroup");
		checkGroup.AddComponent<UIGrid>();
		checkGroup.AddComponent<WalnutUiStructure>();
		Child(checkGroup, "Boss");
		Child(checkGroup, "Rank");
		root.SetActive(true);
		return screen;
	}

	/// <summary>Each GameObject, label and sprite field of a prefab's component holds a child of its name, with its widget.</summary>
	static void WireParts(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields())
		{
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(component, Child(component.gameObject, field.Name));
			}
			else if (field.FieldType == typeof(UILabel) || field.FieldType == typeof(UISprite))
			{
				field.SetValue(component, Child(component.gameObject, field.Name).AddComponent(field.FieldType));
			}
		}
	}

	/// <summary>A member row of the main tab's prefab: its parts and the button that opens the member's detail.</summary>
	static UIGuildMemberItem MemberRow(GameObject parent, string name)
	{
		UIGuildMemberItem row = Child(parent, name).AddComponent<UIGuildMemberItem>();
		row.gameObject.AddComponent<UIButtonMessage>();
		WireParts(row);
		return row;
	}

	/// <summary>
	/// The guild screen's main tab as its prefab is wired: its labels (the page label holding its format), the flag, the
	/// four sort filters, the member detail (showing no one), the leader's row, the member grid in its scroll panel with
	/// the row template beside it, and the page buttons, the next one calling the tab's handler.
	/// </summary>
	static UIGuildMain BuildMainTab()
	{
		GameObject root = new GameObject("GuildMain");
		root.SetActive(false);
		UIGuildMain tab = root.AddComponent<UIGuildMain>();
		WireParts(tab);
		tab.page.text = "{0}/{1}";
		foreach (string filter in new[] { "filterScore", "filterKill", "filterRaidWin", "filterNvn" })
		{
			UIGuildMainFilter part = Child(root, filter).AddComponent<UIGuildMainFilter>();
			WireParts(part);
			typeof(UIGuildMain).GetField(filter).SetValue(tab, part);
		}
		tab.memberDetail = Child(root, "memberDetail").AddComponent<UIGuildMainMemeberDetail>();
		tab.memberDetail.uuid = string.Empty;
		tab.leaderItem = MemberRow(root, "leaderItem");
		GameObject panel = Child(root, "MemberPanel");
		panel.AddComponent<UIDraggablePanel>();
		tab.memberGrid = Child(panel, "memberGrid").AddComponent<UIGrid>();
		tab.memberItemTemplate = MemberRow(root, "memberItemTemplate");
		tab.memberItemTemplate.gameObject.SetActive(false);
		UIButtonMessage next = tab.changeNextPage.AddComponent<UIButtonMessage>();
		next.target = root;
		next.functionName = "Main_OnNextPage";
		root.SetActive(true);
		return tab;
	}

	/// <summary>The members whose rows the main tab's grid shows.</summary>
	static string[] MemberRows(UIGuildMain tab)
	{
		return tab.memberGrid.GetComponentsInChildren<UIGuildMemberItem>().Select(row => row.uuid).ToArray();
	}

	/// <summary>A button of a tab's prefab on that part: it calls that handler of the tab.</summary>
	static void Button(GameObject part, MonoBehaviour tab, string function)
	{
		UIButtonMessage button = part.AddComponent<UIButtonMessage>();
		button.target = tab.gameObject;
		button.functionName = function;
	}

	/// <summary>
	/// The guild's confirmation dialog as its prefab is wired (its Awake publishes it): the first dialog with its text,
	/// green and red OK and cancel buttons, and the second with its red OK and cancel.
	/// </summary>
	static UIGuildWarning BuildWarning()
	{
		GameObject root = new GameObject("GuildWarning");
		root.SetActive(false);
		UIGuildWarning warning = root.AddComponent<UIGuildWarning>();
		warning.warning1 = Child(root, "warning1");
		warning.descLabel = Child(warning.warning1, "descLabel").AddComponent<UILabel>();
		warning.warning2 = Child(root, "warning2");
		foreach (string button in new[] { "confirmGreenButton", "confirmRedButton", "cancelButton", "confirmRedButton2", "cancelButton2" })
		{
			typeof(UIGuildWarning).GetField(button).SetValue(warning, Child(button.EndsWith("2") ? warning.warning2 : warning.warning1, button).AddComponent<UIButtonMessage>());
		}
		root.SetActive(true);
		return warning;
	}

	/// <summary>
	/// The guild screen's recruit tab as its prefab is wired: its labels, the flag, the notice input, the member detail,
	/// the applicant grid in its scroll panel, and the recruiting setting button and its panel's close-recruiting button,
	/// which call the tab's handlers.
	/// </summary>
	static UIGuildRecruit BuildRecruitTab()
	{
		GameObject root = new GameObject("GuildRecruit");
		root.SetActive(false);
		UIGuildRecruit tab = root.AddComponent<UIGuildRecruit>();
		WireParts(tab);
		tab.Recruit_Setting_Recruit_Guild_require = Child(root, "Recruit_Setting_Recruit_Guild_require").AddComponent<UIInput>();
		tab.memberDetail = Child(root, "memberDetail").AddComponent<UIGuildRecruitMemeberDetail>();
		GameObject panel = Child(root, "MemberPanel");
		panel.AddComponent<UIDraggablePanel>();
		tab.memberGrid = Child(panel, "memberGrid").AddComponent<UIGrid>();
		Button(tab.Button_State, tab, "Recruit_RecruitSetting");
		Button(tab.Recruit_Setting_Refuse_Button, tab, "Recruit_RecruitRefuseButton");
		root.SetActive(true);
		return tab;
	}

	static void Press(UIGuildManager screen, string button)
	{
		WalnutUiStructure.FindPart(screen.transform, button).GetComponent<UIButtonMessage>().OnClick();
	}

	/// <summary>
	/// A player without a guild whose city (7106) is level 2, with that gold and wood, opens the guild window, takes
	/// its create tab, picks the default flag in the flag picker, names the guild and presses OK.
	/// </summary>
	static UIGuildManager CreateGuildThroughTheScreen(int gold, int wood)
	{
		LobbyNetworkManager.playerCity = new PlayerCity();
		LobbyNetworkManager.playerCity.FromSFSArray(Arr(CombatTest.Foothold(1, 7106)));
		LobbyNetworkManager.playerRes = new PlayerRes();
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, gold);
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.WOOD, wood);
		StartupStage.GlobalUi();
		StartupStage.GemBuyParts();
		BuildWaitingOverlay();
		UIGuildManager screen = BuildGuildScreen();
		OpenWindow(40, screen.gameObject);

		Press(screen, "CreateTab");
		Press(screen, "FlagButton");
		Press(screen, "ButtonConfirm");
		WalnutUiStructure.FindPart(screen.transform, "guildName").GetComponent<UILabel>().text = "Wolves";
		Press(screen, "ButtonOk");
		return screen;
	}

	// GameConfig 27 sets what a guild costs: city level 2, 1000 gold and 1000 wood, which the create panel shows;
	// a player who meets them creates the guild with the name and flag chosen (flag 5 in white and red).
	[Fact]
	public void CreatingAGuildOnTheCreatePanelSendsItsNameAndFlag()
	{
		UIGuildManager screen = CreateGuildThroughTheScreen(1000, 1000);

		GameObject create = WalnutUiStructure.FindPart(screen.transform, "Create");
		Assert.Equal(new[] { "2", "1000", "1000" }, new[] { "loadLv", "gold", "wood" }.Select(l => create.GetComponent<WalnutUiStructure>().GetObj<UILabel>(l).text));
		Assert.True(WalnutUiStructure.FindPart(create.transform, "ButtonOk").activeSelf);
		ISFSObject sent = Sent("Cs_g_CreateTemp");
		Assert.Equal("Wolves", sent.GetUtfString("name"));
		Assert.Equal("5|1|2", sent.GetUtfString("flag"));
	}

	// A lord of level 38 (gold cap 380000, LordLvAttribute 38) one gold short gets the offer to buy it for gems,
	// not the storage-limit alert, and the guild is not asked for.
	[Fact]
	public void ALordShortOfGoldIsOfferedItForGemsInsteadOfCreating()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj("uuid", "me", "nickName", "Me", "lordLv", 38));
		// The scene's sound manager, which the dialog's opening sound reads.
		StartupStage.Sound();

		CreateGuildThroughTheScreen(999, 1000);

		Assert.True(StartupStage.DialogShows("Quick_Buy"));
		Assert.DoesNotContain(Global.GetString(317), StartupStage.Alerts());
		Assert.Null(Sent("Cs_g_CreateTemp"));
	}

	// The guild screen's setting tab shows the guild's flag, 5|1|2: flag 5's icon in colour 2 (red) on colour 1 (white).
	[Fact]
	public void TheSettingTabShowsTheGuildsFlag()
	{
		JoinGuild(Member("me", "Me", 0));
		UIGuildSetting tab = BuildSettingTab();

		tab.Init();

		Assert.Equal("Guildicon_5", tab.flagIcon.spriteName);
		Assert.Equal(Color.white, tab.flagBg.color);
		Assert.Equal(Color.red, tab.flagIcon.color);
	}

	// The leader opens the setting tab's edit panel, which shows the four rank titles (Languages 19260 to 19263), renames
	// the third (19262, Veteran) and confirms: one title change is sent, for Rank3 with the new name.
	[Fact]
	public void TheLeaderRenamingOneRankTitleOnTheEditPanelSendsOnlyThatTitle()
	{
		JoinGuild(Member("me", "Me", 0));
		UIGuildSetting tab = BuildSettingTab();
		tab.Init();

		tab.editButton.GetComponent<UIButtonMessage>().OnClick();
		Assert.True(tab.edit_Panel.activeSelf);
		Assert.Equal(Global.GetString(19262), tab.edit_Input_Class_03.text);
		tab.edit_Input_Class_03.text = "Elder";
		WalnutUiStructure.FindPart(tab.edit_Panel.transform, "ConfirmButton").GetComponent<UIButtonMessage>().OnClick();

		Assert.Equal(1, SentCount("Cs_g_ChangeRankTitle"));
		ISFSObject sent = Sent("Cs_g_ChangeRankTitle");
		Assert.Equal((int)GameDefineGuild.GuildPlayerRank.Rank3, sent.GetInt("rank"));
		Assert.Equal("Elder", sent.GetUtfString("newName"));
	}

	[Fact]
	public void PlayerGuildInfoReplyFillsTheGuildAndTheMembership()
	{
		JoinGuild(Member("me", "Me", 1), Member("u2", "Boss", 0));

		Assert.Equal("Wolves", LobbyNetworkManager.serverGuildData.name);
		Assert.Equal(GameDefineGuild.GuildStatus.Normal, LobbyNetworkManager.serverGuildData.status);
		Assert.Equal("Boss", LobbyNetworkManager.serverGuildData.GetLeaderPlayerData().name);
		Assert.True(LobbyNetworkManager.playerGuild.HasGuild());
		Assert.Equal(7, LobbyNetworkManager.playerGuild.guildId);
	}

	[Theory]
	[InlineData("Wolves", 12, 3, "guildName")]
	[InlineData("", 12, 3, "guildId")]
	[InlineData("", 0, 3, "guildPage")]
	[InlineData("", 0, -1, null)]
	public void SearchSendsOnlyTheFirstCriterionThatApplies(string name, int id, int page, string sentKey)
	{
		NetworkGuild.SendSearch(name, id, page);

		ISFSObject sent = Sent("Cs_g_Search");
		if (sentKey == null)
		{
			Assert.Null(sent);
		}
		else
		{
			Assert.Equal(new[] { sentKey }, sent.GetKeys());
		}
	}

	[Fact]
	public void AnAcceptedInviteBlocksASecondOneUntilTheInviteeDeclines()
	{
		JoinGuild(Member("me", "Me", 0));
		Assert.Equal(GameDefineGuild.InviteFriendResult.Ok, GuildLogic.CanInvitePlayer("u9"));

		Reply("Sc_g_InviteFriend", Obj("friendUuid", "u9", "result", (int)GameDefineGuild.InviteFriendResult.Ok, "self", false));
		Assert.Equal(GameDefineGuild.InviteFriendResult.AlreadyInvite, GuildLogic.CanInvitePlayer("u9"));

		Reply("Sc_g_InviteFriendConfirm", Obj("result", (int)GameDefineGuild.InviteConfirmResult.Disagree, "self", false, "inviteeUuid", "u9"));
		Assert.Equal(GameDefineGuild.InviteFriendResult.Ok, GuildLogic.CanInvitePlayer("u9"));
		Assert.Equal(GameDefineGuild.InviteFriendResult.SameGuild, GuildLogic.CanInvitePlayer("me"));
	}

	[Fact]
	public void AJoiningMemberIsAddedAndLeavesTheInviteList()
	{
		JoinGuild(Member("me", "Me", 0));
		Reply("Sc_g_InviteFriend", Obj("friendUuid", "u9", "result", (int)GameDefineGuild.InviteFriendResult.Ok, "self", false));

		Reply("Sc_g_JoinMemeber", Obj("result", (int)GameDefineGuild.GuildConfirmApplyResult.OK, "guildName", "Wolves", "memberData", Member("u9", "Newbie", 3)));

		Assert.Equal("Newbie", LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid("u9").name);
		Assert.Empty(LobbyNetworkManager.serverGuildData.inviteDataList);
		Assert.Equal(GameDefineGuild.InviteFriendResult.SameGuild, GuildLogic.CanInvitePlayer("u9"));
	}

	[Fact]
	public void RemovingTheLocalPlayerDropsTheGuildButRemovingAnotherOnlyDropsThatMember()
	{
		JoinGuild(Member("me", "Me", 1), Member("u2", "Boss", 0), Member("u3", "Other", 3));

		Reply("Sc_g_RemoveMember", Obj("result", true, "removeUuid", "u3", "nickName", "Boss"));
		Assert.Null(LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid("u3"));
		Assert.Equal("Wolves", LobbyNetworkManager.serverGuildData.name);

		Reply("Sc_g_RemoveMember", Obj("result", true, "removeUuid", "me", "nickName", "Boss",
			"playerGuild", Obj("guildStatus", (int)GameDefineGuild.PlayerGuildStatus.Unknown)));
		Assert.False(LobbyNetworkManager.playerGuild.HasGuild());
		Assert.Empty(LobbyNetworkManager.serverGuildData.playerDataList);
		Assert.Equal(-1, LobbyNetworkManager.serverGuildData.id);
	}

	[Fact]
	public void AnApplicationIsListedAnsweredAndDroppedOnceReviewed()
	{
		JoinGuild(Member("me", "Me", 0));

		Reply("Sc_g_ApplyConfirm", Obj("guildApplyData", Obj("guildId", 7, "applicantUuid", "u5", "applicantName", "Hopeful", "power", 900)));
		ServerGuildApplyData application = LobbyNetworkManager.serverGuildData.applyDataList[0];
		Assert.Equal(GameDefineGuild.InviteFriendResult.Apply, GuildLogic.CanInvitePlayer("u5"));

		NetworkGuild.SendApplyConfirm(application, true);
		ISFSObject sent = Sent("Cs_g_ApplyConfirm");
		Assert.True(sent.GetBool("accept"));
		Assert.Equal("u5", sent.GetSFSObject("applyData").GetUtfString("applicantUuid"));
		Assert.Equal(900, sent.GetSFSObject("applyData").GetInt("power"));

		Reply("Sc_g_ApplyConfirmResult", Obj("result", (int)GameDefineGuild.GuildConfirmApplyResult.OK, "applicant", false, "self", false, "uuid", "u5"));
		Assert.Empty(LobbyNetworkManager.serverGuildData.applyDataList);
	}

	[Fact]
	public void HandingOverTheLeadChangesBothRanksInOneReply()
	{
		JoinGuild(Member("me", "Me", (int)GameDefineGuild.GuildPlayerRank.Rank1), Member("u2", "Pal", (int)GameDefineGuild.GuildPlayerRank.Rank3));
		NetworkGuild.SendChangeRank(GameDefineGuild.GuildPlayerRank.Rank1, "u2");
		ISFSObject sent = Sent("Cs_g_ChangeRank");
		Assert.Equal((int)GameDefineGuild.GuildPlayerRank.Rank1, sent.GetInt("rank"));
		Assert.Equal("u2", sent.GetUtfString("targetUuid"));

		Reply("Sc_g_ChangeRank", Obj("targetUuid", "u2", "rank", (int)GameDefineGuild.GuildPlayerRank.Rank1, "nickname", "Me",
			"targetUuid2", "me", "rank2", (int)GameDefineGuild.GuildPlayerRank.Rank2));

		Assert.Equal("Pal", LobbyNetworkManager.serverGuildData.GetLeaderPlayerData().name);
		Assert.Equal(GameDefineGuild.GuildPlayerRank.Rank2, LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid("me").rank);
	}

	[Theory]
	[InlineData(true, GameDefineGuild.GuildStatus.Dismissing)]
	[InlineData(false, GameDefineGuild.GuildStatus.Normal)]
	public void DismissStartsOrCancelsTheCountdown(bool dismiss, GameDefineGuild.GuildStatus status)
	{
		JoinGuild(Member("me", "Me", 0));

		Reply("Sc_g_Dismiss", Obj("self", true, "result", true, "dismiss", dismiss, "time", 86400));

		Assert.Equal(status, LobbyNetworkManager.serverGuildData.status);
		Assert.Equal(86400, LobbyNetworkManager.serverGuildData.dismissingTime);
	}

	// The server's recruiting change (closed, 1) is kept and announced (19449) while the chat channel is not open.
	[Fact]
	public void ARecruitingChangeIsAnnouncedWhileTheChatIsClosed()
	{
		JoinGuild(Member("me", "Me", 0));
		List<UILabel> alerts = AddAlerts();

		Reply("Sc_g_ChangeRecruit", Obj("recruit", 1));

		Assert.Equal(1, LobbyNetworkManager.serverGuildData.recruit);
		Assert.Equal(new[] { Global.GetString(19449) }, Texts(alerts));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A dismissal due a minute ago ends the setting tab's countdown: the tab asks for the guild info once, not on every
	// frame, until the answer comes.
	[Fact]
	public void APassedDismissalAsksForTheGuildInfoOnce()
	{
		JoinGuild(Member("me", "Me", 0));
		StartupStage.GlobalUi();
		BuildWaitingOverlay();
		BuildSettingTab().Init();

		Reply("Sc_g_Dismiss", Obj("self", true, "result", true, "dismiss", true, "time", (int)Global.GetCurServerTime() - 60));
		EngineLoop.RunFrames(10);
		Assert.Equal(1, SentCount("Cs_g_UpdatePlayerGuildInfo"));

		// The server's answer, a guild no longer dismissing, closes the waiting overlay.
		JoinGuild(Member("me", "Me", 0));
		Assert.Equal(1, SentCount("Cs_g_UpdatePlayerGuildInfo"));
	}

	[Theory]
	[InlineData(true, "19403")]
	[InlineData(false, "19404")]
	public void AMemberGoingOnOrOfflineGetsTheMatchingStatus(bool online, string status)
	{
		JoinGuild(Member("me", "Me", 0), Member("u2", "Pal", 3));

		Reply("Sc_g_ChangeOnline", Obj("uuid", "u2", "online", online));

		ServerGuildPlayerData pal = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid("u2");
		Assert.Equal(online, pal.online);
		Assert.Equal(status, pal.onlineStatus);
	}

	[Fact]
	public void TheOnlineStatusIsSentOncePerSceneEntryAfterAMinute()
	{
		// GuildLogic keeps its timer and last sent mode in statics: start them as at launch.
		typeof(GuildLogic).GetField("lastMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, SlgManager.SlgMode.Network_NONE);
		typeof(GuildLogic).GetField("deltaTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		JoinGuild(Member("me", "Me", 0));
		SlgManager.SetSlgMode(SlgManager.SlgMode.Network_PVE_Mode);

		GuildLogic.OnEnterScene(12);
		Assert.Equal("19400|12", LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid("me").onlineStatus);

		EngineLoop.RunFrames(55, 1f);
		Assert.Equal(0, SentCount("Cs_g_ChangeOnlineStatus"));

		EngineLoop.RunFrames(10, 1f);
		Assert.Equal("19400|12", Sent("Cs_g_ChangeOnlineStatus").GetUtfString("newStatus"));

		EngineLoop.RunFrames(70, 1f);
		Assert.Equal(1, SentCount("Cs_g_ChangeOnlineStatus"));
	}

	[Theory]
	[InlineData(GameDefineGuild.GuildCreateTempResult.GuildName, 19302)]
	[InlineData(GameDefineGuild.GuildCreateTempResult.CityLevel, 19344)]
	[InlineData(GameDefineGuild.GuildCreateTempResult.Gold, 19301)]
	public void AFailedGuildCreationTellsWhy(GameDefineGuild.GuildCreateTempResult result, int textId)
	{
		List<UILabel> alerts = AddAlerts();

		Reply("Sc_g_CreateTemp", Obj("result", (int)result));

		Assert.Equal(new[] { Global.GetString(textId) }, Texts(alerts));
		Assert.False(LobbyNetworkManager.playerGuild.HasGuild());
	}

	[Fact]
	public void ACreatedTemporaryGuildReplacesTheGuildData()
	{
		List<UILabel> alerts = AddAlerts();

		Reply("Sc_g_CreateTemp", Obj("result", (int)GameDefineGuild.GuildCreateTempResult.OK,
			"guilddata", Obj("id", 9, "name", "Foxes", "status", (int)GameDefineGuild.GuildStatus.Temp, "playerDataList", Arr(Member("me", "Me", 0))),
			"playerGuild", Obj("guildStatus", (int)GameDefineGuild.PlayerGuildStatus.AlreadyHave, "guildId", 9)));

		Assert.Equal("Foxes", LobbyNetworkManager.serverGuildData.name);
		Assert.Equal(GameDefineGuild.GuildStatus.Temp, LobbyNetworkManager.serverGuildData.status);
		Assert.True(LobbyNetworkManager.playerGuild.HasGuild());
		Assert.Equal(new[] { Global.GetString(19300) }, Texts(alerts));
	}

	[Theory]
	[InlineData(GameDefineGuild.GuildApplyResult.MemberLimited, 19318)]
	[InlineData(GameDefineGuild.GuildApplyResult.Dissmissing, 19322)]
	public void ARefusedApplicationTellsWhyAndKeepsThePlayerOutside(GameDefineGuild.GuildApplyResult result, int textId)
	{
		List<UILabel> alerts = AddAlerts();
		NetworkGuild.SendApply(7);
		Assert.Equal(7, Sent("Cs_g_Apply").GetInt("guildId"));

		Reply("Sc_g_Apply", Obj("result", (int)result));

		Assert.Equal(new[] { Global.GetString(textId) }, Texts(alerts));
		Assert.Equal(GameDefineGuild.PlayerGuildStatus.Unknown, LobbyNetworkManager.playerGuild.guildStatus);
	}

	[Fact]
	public void AnAcceptedApplicationRecordsThePendingGuild()
	{
		List<UILabel> alerts = AddAlerts();

		Reply("Sc_g_Apply", Obj("result", (int)GameDefineGuild.GuildApplyResult.OK,
			"applyData", Obj("guildStatus", (int)GameDefineGuild.PlayerGuildStatus.Apply, "guildId", 7, "guildName", "Wolves")));

		Assert.Equal(GameDefineGuild.PlayerGuildStatus.Apply, LobbyNetworkManager.playerGuild.guildStatus);
		Assert.Equal("Wolves", LobbyNetworkManager.playerGuild.guildName);
		Assert.Equal(new[] { Global.GetString(19324) }, Texts(alerts));
	}

	// A guild of 11 or 12 whose leader (u4) is among the ten best by score: the leader has the fixed row above the pages and
	// page 1 shows the ten best other members. A guild of 12 has a page 2 with the one left, none twice; a guild of 11 has
	// one page, no next button, and next keeps it on page 1.
	[Theory]
	[InlineData(11, "1/1")]
	[InlineData(12, "1/2")]
	public void TheMemberPagesShowEachMemberOtherThanTheLeaderOnce(int count, string pages)
	{
		List<ISFSObject> members = new List<ISFSObject>();
		for (int i = 0; i < count; i++)
		{
			SFSObject member = Member(i == 0 ? "me" : "u" + i, i == 0 ? "Me" : "M" + i, i == 4 ? 0 : 3);
			member.PutInt("score", 1200 - 100 * i);
			members.Add(member);
		}
		JoinGuild(members.ToArray());
		UIGuildMain tab = BuildMainTab();

		tab.Init();
		string[] page1 = MemberRows(tab);
		string pageLabel = tab.page.text;
		bool next = tab.changeNextPage.activeSelf;
		tab.changeNextPage.GetComponent<UIButtonMessage>().OnClick();
		string[] page2 = MemberRows(tab);

		Assert.Equal("u4", tab.leaderItem.uuid);
		Assert.Equal(new[] { "me", "u1", "u2", "u3", "u5", "u6", "u7", "u8", "u9", "u10" }, page1);
		Assert.Equal(pages, pageLabel);
		Assert.Equal(count == 12, next);
		Assert.Equal(count == 12 ? new[] { "u11" } : page1, page2);
	}

	// The leader of a recruiting guild opens the recruiting setting and closes recruiting: the confirmation (19458, no
	// parameter) calls its handler with the button's empty parameter, which sends the change to 1 (closed).
	[Fact]
	public void TheLeadersCloseRecruitingConfirmationSendsTheChange()
	{
		JoinGuild(Member("me", "Me", 0));
		StartupStage.GlobalUi();
		BuildWaitingOverlay();
		UIGuildWarning warning = BuildWarning();
		UIGuildRecruit tab = BuildRecruitTab();
		tab.Init();

		tab.Button_State.GetComponent<UIButtonMessage>().OnClick();
		tab.Recruit_Setting_Refuse_Button.GetComponent<UIButtonMessage>().OnClick();
		Assert.Equal(Global.GetString(19458), warning.descLabel.text);
		warning.confirmRedButton.OnClick();

		Assert.Equal(1, Sent("Cs_g_ChangeReruit").GetInt("recruit"));
		Assert.False(warning.warning1.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
