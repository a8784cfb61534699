using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Missions, achievements, unlocks, records
public class SocialMissionTests : SocialTest
{
	public SocialMissionTests()
	{
		LogIn();
		SetPlayer("me", "Me");
	}

	/// <summary>Window 19's panels keep their rows in static lists, which the game lets go with the UI manager.</summary>
	public override void Dispose()
	{
		if (UIPlayerAchievement.Inst != null)
		{
			GlobalFunction.DestroyUIManager();
		}
		CombatTest.LeaveMap();
		base.Dispose();
	}

	static SFSObject Missions(int[] doing, int[] done, int[] open)
	{
		return Obj("doing", doing, "done", done, "open", open);
	}

	[Fact]
	public void CollectingAMissionMovesItToDone()
	{
		Reply("Sc_Mission", Missions(new[] { 9101 }, new int[0], new[] { 9102 }));
		Assert.Equal(new[] { 9101 }, LobbyNetworkManager.playerMission.doing);

		NetworkMission.Receive(9101);
		Assert.Equal(9101, Sent("Cs_Mission_Receive").GetInt("missionid"));

		SFSObject reply = Missions(new int[0], new[] { 9101 }, new[] { 9102 });
		reply.PutInt("missionid", 9101);
		Reply("Sc_Mission_Receive", reply);

		Assert.Empty(LobbyNetworkManager.playerMission.doing);
		Assert.Equal(new[] { 9101 }, LobbyNetworkManager.playerMission.done);
		Assert.Equal(new[] { 9102 }, LobbyNetworkManager.playerMission.open);
	}

	static UIPlayerMissionReward Reward(GameObject parent, string name)
	{
		UIPlayerMissionReward reward = Child(parent, name).AddComponent<UIPlayerMissionReward>();
		reward.icon = Child(reward.gameObject, "icon").AddComponent<UISprite>();
		reward.num = Child(reward.gameObject, "num").AddComponent<UILabel>();
		reward.resourceBG = Child(reward.gameObject, "resourceBG");
		reward.relicBG = Child(reward.gameObject, "relicBG");
		reward.relicBG.AddComponent<UISprite>();
		return reward;
	}

	/// <summary>The missions panel as its prefab holds it on go: the list with its row, the detail, the rewards and the
	/// reminder.</summary>
	static UIPlayerMission BuildMission(GameObject go)
	{
		UIPlayerMission screen = go.AddComponent<UIPlayerMission>();
		screen.missionItemGrid = Child(Child(go, "Panel"), "Grid").AddComponent<UIGrid>();
		screen.missionItemGrid.transform.parent.gameObject.AddComponent<UIDraggablePanel>();
		screen.missionItemPrefab = Child(screen.missionItemGrid.gameObject, "Row").AddComponent<UIPlayerMissionItem>();
		GameObject row = screen.missionItemPrefab.gameObject;
		row.AddComponent<TweenScale>();
		screen.missionItemPrefab.open = Child(row, "open");
		screen.missionItemPrefab.done = Child(row, "done");
		screen.missionItemPrefab.getReward = Child(row, "getReward");
		screen.missionItemPrefab.isNew = Child(row, "isNew");
		screen.missionItemPrefab.title = Child(row, "title").AddComponent<UILabel>();
		screen.missionItemPrefab.icon = Child(row, "icon");
		screen.missionItemPrefab.icon.AddComponent<WalnutUiStructure>();
		Child(screen.missionItemPrefab.icon, "item");
		Child(screen.missionItemPrefab.icon, "itemIcon").AddComponent<UISprite>();
		Child(screen.missionItemPrefab.icon, "spRank").AddComponent<UISprite>();
		screen.winFlag = Child(go, "winFlag");
		screen.getReward = Child(go, "getReward");
		screen.compeleted = Child(go, "compeleted");
		screen.doing = Child(go, "doing");
		screen.normalBg = Child(go, "normalBg");
		screen.missionDone = Child(go, "missionDone");
		screen.missionTitle = Child(go, "missionTitle").AddComponent<UILabel>();
		screen.missionDescription = Child(go, "missionDescription").AddComponent<UILabel>();
		screen.missionProgress = Child(go, "missionProgress").AddComponent<UISlider>();
		screen.missionProgressLabel = Child(go, "missionProgressLabel").AddComponent<UILabel>();
		screen.missionProgressDesc = Child(go, "missionProgressDesc").AddComponent<UILabel>();
		screen.dailyGo = Child(go, "dailyGo").AddComponent<UIButtonMessage>();
		screen.reward1 = Reward(go, "reward1");
		screen.reward2 = Reward(go, "reward2");
		screen.reminder = Child(go, "reminder").AddComponent<UIPlayerMissionReminder>();
		screen.reminder.reward1 = Reward(screen.reminder.gameObject, "reward1");
		screen.reminder.reward2 = Reward(screen.reminder.gameObject, "reward2");
		return screen;
	}

	// Mission 9103 awards 200 wood; at lord level 38 wood is capped at 1000 (LordLvAttribute 38). With 900
	// held, the claim button holds the claim back and the reminder warns of wood.
	[Fact]
	public void ClaimingAWoodAwardPastTheCapWarnsOfWood()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj("uuid", "me", "nickName", "Me", "lordLv", 38));
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.WOOD, 900);
		Reply("Sc_Mission", Missions(new[] { 9103 }, new int[0], new int[0]));

		GameObject go = new GameObject("PlayerMission");
		go.SetActive(false);
		UIPlayerMission screen = BuildMission(go);
		OpenWindow(19, go);

		go.SendMessage("ReceiveMission");

		Assert.True(screen.reminder.gameObject.activeSelf);
		Assert.Equal("Enough wood", screen.reminder.reward1.num.text);
		Assert.Equal(0, SentCount("Cs_Mission_Receive"));
	}

	/// <summary>The achievements panel as its prefab holds it on go: the list with its row (name, line, progress, reward
	/// slots) and the reminder.</summary>
	static UIPlayerAchievement BuildAchievements(GameObject go)
	{
		UIPlayerAchievement screen = go.AddComponent<UIPlayerAchievement>();
		screen.listPanel = Child(go, "Panel").AddComponent<UIDraggablePanel>();
		screen.listPanel.gameObject.AddComponent<UIPanel>();
		screen.achievementItemGrid = Child(screen.listPanel.gameObject, "Grid").AddComponent<UIGrid>();
		screen.reminder = Child(go, "reminder").AddComponent<UIPlayerMissionReminder>();
		UIPlayerAchievementItem row = Child(go, "Row").AddComponent<UIPlayerAchievementItem>();
		screen.achievementItemPrefab = row;
		row.achievementName = Child(row.gameObject, "name").AddComponent<UILabel>();
		row.description = Child(row.gameObject, "description").AddComponent<UILabel>();
		row.score = Child(row.gameObject, "score").AddComponent<UILabel>();
		row.processBar = Child(row.gameObject, "processBar").AddComponent<UISlider>();
		row.processBarLabel = Child(row.processBar.gameObject, "Label").AddComponent<UILabel>();
		foreach (string part in new[] { "backgroundDefault", "backgroundFinished", "backgroundSelected", "receive", "complete", "rewardDesc",
			"item1Root", "item2Root", "resource1Root", "resource2Root" })
		{
			typeof(UIPlayerAchievementItem).GetField(part).SetValue(row, Child(row.gameObject, part));
		}
		row.resourcesIcons = Child(row.gameObject, "resourcesIcons").AddComponent<WalnutUiStructure>();
		row.starEnable = new GameObject[0];
		row.starDisable = new GameObject[0];
		return screen;
	}

	/// <summary>A tab of window 19: its checkbox, whose press calls the window's function of the same name.</summary>
	static UICheckbox Tab(GameObject window, string function)
	{
		GameObject tab = Child(window, function);
		UIButtonMessage press = tab.AddComponent<UIButtonMessage>();
		press.target = window;
		press.functionName = function;
		return tab.AddComponent<UICheckbox>();
	}

	/// <summary>Window 19 as the game opens it: the tabs (daily missions, missions, achievements) over the missions and
	/// achievements panels.</summary>
	static UIMissionAchievement OpenMissionsAndAchievements()
	{
		GameObject go = new GameObject("MissionAchievement");
		go.SetActive(false);
		UIMissionAchievement window = go.AddComponent<UIMissionAchievement>();
		window.mission = BuildMission(Child(go, "Mission"));
		window.achievement = BuildAchievements(Child(go, "Achievement"));
		window.dailyMissionCheckBox = Tab(go, "InitDailyMission");
		window.missionCheckBox = Tab(go, "InitMission");
		window.achievementCheckBox = Tab(go, "InitAchievement");
		OpenWindow(19, go);
		return window;
	}

	static List<string> Listed(UIGrid grid, Func<GameObject, string> read)
	{
		List<string> listed = new List<string>();
		foreach (Transform child in grid.transform)
		{
			if (child.gameObject.activeSelf)
			{
				listed.Add(read(child.gameObject));
			}
		}
		return listed;
	}

	// Window 19 opens on its daily tab, which lists the daily mission 38250 (fight 3 PvE battles today, 100 gold) by
	// its name with its text; the missions tab lists mission 9101 by its name.
	[Fact]
	public void TheDailyTabListsTheDailyMissionAndTheMissionTabTheOthers()
	{
		Reply("Sc_Mission", Missions(new int[0], new int[0], new[] { 9101, 38250 }));

		UIMissionAchievement window = OpenMissionsAndAchievements();
		UIPlayerMission missions = (UIPlayerMission)window.mission;

		Assert.Equal(new[] { "Daily battles" }, Listed(missions.missionItemGrid, r => r.GetComponent<UIPlayerMissionItem>().title.text));
		Assert.Equal("Daily battles", missions.missionTitle.text);
		Assert.Equal("Fight 3 PvE battles today", missions.missionDescription.text);
		Assert.Equal("0/3", missions.missionProgressLabel.text);

		window.missionCheckBox.GetComponent<UIButtonMessage>().OnClick();
		Assert.Equal(new[] { "A gift of gems" }, Listed(missions.missionItemGrid, r => r.GetComponent<UIPlayerMissionItem>().title.text));
		Assert.Equal("Claim your gift of gems", missions.missionDescription.text);
	}

	// On the own territory with no portal (only the barracks, BuildingBase 8901), the go button of the daily PvE mission
	// 38250 has no world map to open: the missions stay open and the map's camera keeps running.
	[Fact]
	public void WithoutAPortalTheDailyPveMissionsGoLeavesTheMapAsItWas()
	{
		Reply("Sc_Mission", Missions(new int[0], new int[0], new[] { 38250 }));
		CombatTest.EnterTerritory(new[] { CombatTest.Foothold(3, 8901) });
		UIMissionAchievement window = OpenMissionsAndAchievements();
		UIPlayerMission missions = (UIPlayerMission)window.mission;
		missions.dailyGo.target = missions.gameObject;
		missions.dailyGo.functionName = "OnDailyMission";
		Assert.True(missions.dailyGo.gameObject.activeSelf);

		missions.dailyGo.OnClick();

		Assert.True(SlgCameraControl.Active.enabled);
		Assert.True(window.gameObject.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Each achievement that is no star of a chain stands in its own group, so the achievement tab lists one row for
	// each, by its name, with the line its mode writes: the city and infirmary levels name their building
	// (BuildingBase 7103, 7102), the battle wins their count; 9601, done, shows its finished line.
	[Fact]
	public void TheAchievementTabListsEveryGroupByItsNameAndLine()
	{
		Reply("Sc_Achievement", Obj("doing", new int[0], "done", new[] { 9601 }, "dyndata", ""));
		UIMissionAchievement window = OpenMissionsAndAchievements();
		UIPlayerAchievement achievements = (UIPlayerAchievement)window.achievement;

		window.achievementCheckBox.GetComponent<UIButtonMessage>().OnClick();

		List<string> rows = Listed(achievements.achievementItemGrid, r =>
		{
			UIPlayerAchievementItem item = r.GetComponent<UIPlayerAchievementItem>();
			return item.achievementName.text + ": " + item.description.text;
		});
		rows.Sort(string.CompareOrdinal);
		Assert.Equal(new[]
		{
			"Battle commander: Win 3 battles to take control in battle",
			"Boss hunter: Win 12 battles to open the boss rush",
			"Chief hunter: Win 15 battles to open this boss",
			"City builder: Raise the City to level 2",
			"Fountain keeper: Win 30 battles to open the cure fountain",
			"Infirmary builder: Raise the Infirmary to level 2",
			"Ladder contender: Win 25 battles to open the ladder",
			"Tower climber: Win 5 battles to open the ancient tower",
			"Turret keeper: Win 20 battles to open the turret",
			"World war recruit: Win 10 battles to open the world wars",
		}, rows);
	}

	[Fact]
	public void AchievementRepliesReplaceTheStateAndTheScoreCountsOnlyScoredKinds()
	{
		NetworkAchievement.Receive(9201);
		Assert.Equal(9201, Sent("Cs_Achievement_Receive").GetInt("achievementid"));

		// 9201 and 9202 are scored kinds (type 0, 10 and 5 points), 9203 is not, 9299 has no row.
		Reply("Sc_Achievement", Obj("doing", new[] { 9202 }, "done", new[] { 9201, 9203, 9299 }, "dyndata", "3,10,7,2"));

		Assert.True(PlayerAchievement.Inst.IsFinishedAchievement(9202));
		Assert.Equal(10, PlayerAchievement.Inst.dyndata[3]);
		Assert.Equal(2, PlayerAchievement.Inst.dyndata[7]);
		Assert.Equal(10, AchievementLogic.CountAchievementScore());

		Reply("Sc_Achievement", Obj("doing", new int[0], "done", new[] { 9201, 9202 }, "dyndata", ""));
		Assert.Equal(15, AchievementLogic.CountAchievementScore());
		Assert.Empty(PlayerAchievement.Inst.dyndata);
	}

	// The achievement pop-up sits on the UI manager, which lets its screens go when it is destroyed (as a scene switch
	// does). An achievement change that brings a new achievement (9201, scored) after that is still taken in whole.
	[Fact]
	public void AnAchievementChangeAfterTheUiManagerWentIsTakenInWhole()
	{
		Reply("Sc_Achievement_Change", Obj("doing", new int[0], "done", new int[0], "dyndata", ""));
		GameObject reminder = new GameObject("AchievementReminder");
		reminder.SetActive(false);
		reminder.AddComponent<WalnutUiStructure>();
		Child(reminder, "animationObj").AddComponent<BoxCollider>();
		reminder.AddComponent<UIPlayerAchievementReminder>();
		reminder.transform.parent = HoldWindow(0, reminder).transform;
		reminder.SetActive(true);
		GlobalFunction.DestroyUIManager();

		Reply("Sc_Achievement_Change", Obj("doing", new[] { 9201 }, "done", new int[0], "dyndata", ""));

		Assert.Equal(new[] { 9201 }, PlayerAchievement.Inst.doing);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AnUnlockIsReportedAndTheServerStateReplacesTheLists()
	{
		LobbyNetworkManager.playerUnlock.otherUnlock.Add(99);

		NetworkUnlock.SendUpdateUnLock(UnlockType.Other, 12);
		ISFSObject sent = Sent("Cs_Unlock");
		Assert.Equal((int)UnlockType.Other, sent.GetInt("type"));
		Assert.Equal(12, sent.GetInt("id"));

		Reply("Sc_Unlock", Obj("achievementUnlock", new[] { 4 }, "otherUnlock", new[] { 12 }, "soldierUnlock", new int[0],
			"missionUnlock", new int[0], "sacristyUnlock", new int[0]));

		Assert.Equal(new[] { 12 }, LobbyNetworkManager.playerUnlock.otherUnlock);
		Assert.True(LobbyNetworkManager.playerUnlock.AchievementUnlock(4));
	}

	[Fact]
	public void PveRecordsCountPerAtlasAndAreReadBackAtLogin()
	{
		ClientGameRecodeLogic.debugGameRecodeInfos = new DebugGameRecodeInfos();

		// Atlases 3 and 11 share the first record; unknown atlases count nowhere.
		ClientGameRecodeLogic.AddPveEntry(3);
		ClientGameRecodeLogic.AddPveEntry(11);
		ClientGameRecodeLogic.AddPveEntry(42);
		ClientGameRecodeLogic.AddPlayerResUpdate(4, new[] { 1, 7, 9 }, new[] { 10, 20, 30 });

		ClientGameRecodeLogic.debugGameRecodeInfos = new DebugGameRecodeInfos();
		ClientGameRecodeLogic.Init();

		Assert.Equal(2, ClientGameRecodeLogic.GetPveRecodeInfoById(1).entry);
		Assert.Equal(10, ClientGameRecodeLogic.GetPveRecodeInfoById(2).gold);
		Assert.Equal(20, ClientGameRecodeLogic.GetPveRecodeInfoById(2).lordExp);
		Assert.Equal(0, ClientGameRecodeLogic.GetPveRecodeInfoById(2).entry);

		// Another account logging in on the same device starts from its own (empty) record.
		SetPlayer("other", "Other");
		ClientGameRecodeLogic.Init();
		Assert.Equal(0, ClientGameRecodeLogic.GetPveRecodeInfoById(1).entry);
	}

	[Fact]
	public void ABanUpdateReplacesTheBanState()
	{
		Reply("Sc_Update_Ban_Info", Obj("banInfo", Obj("loginTime", 3600, "banLoginReadson", "cheating",
			"banGlobalChatTime", 600, "banGlobalChatReason", "spam")));

		Assert.Equal(3600, LobbyNetworkManager.playerBanInfo.banLoginTime);
		Assert.Equal("cheating", LobbyNetworkManager.playerBanInfo.banLoginReadson);
		Assert.Equal(600, LobbyNetworkManager.playerBanInfo.banGlobalChatTime);
		Assert.Equal("spam", LobbyNetworkManager.playerBanInfo.banGlobalChatReason);
	}
}
