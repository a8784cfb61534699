using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// GM console
public class GmConsoleTests : GmScreenTest
{
	[Fact]
	public void LoginSendsGmModeAndLoginOkOpensMain()
	{
		StandInConnection c = LogIn();

		Assert.Equal("127.0.0.1", c.Host);
		Assert.Equal(9933, c.Port);
		Assert.Equal("gm", c.Login.UserName);
		Assert.Equal("secret", c.Login.Password);
		Assert.Equal("BasicExamples", c.Login.ZoneName);
		// The login also carries a mode byte of 10, the password again under "ps" and a fixed "cm"
		// string.
		Assert.Equal((byte)10, c.Login.Parameters.GetByte("mode"));
		Assert.Equal("secret", c.Login.Parameters.GetUtfString("ps"));
		Assert.Equal("CM20140120", c.Login.Parameters.GetUtfString("cm"));
		// The login screen is hidden as soon as the login is sent, before any reply.
		Assert.False(gm.Login.activeSelf);

		c.QueueExtensionResponse("Sc_GM_Login_Ok", new SFSObject());
		// The main screen opens only once the server confirms the login.
		Assert.True(RunUntil(() => gm.Main.activeSelf));
		Assert.False(gm.PushScanner.activeSelf);
		Assert.Contains(Global.GetString(101002), StartupStage.Alerts());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PushServerLoginOpensTheScannerWhichFollowsTheServerState()
	{
		// Choosing "Push Server" before logging in makes a confirmed login open the scanner
		// instead of the main screen.
		GmStage.Press(gm, "OnServerListChange", "Push Server");
		StandInConnection c = LogIn();
		c.QueueExtensionResponse("Sc_GM_Login_Ok", new SFSObject());
		// The scanner asks for the scan status once, right after the login is confirmed.
		Assert.True(RunUntil(() => GmStage.Count(c, "Cs_Push_Scan_Status") == 1));
		Assert.True(gm.PushScanner.activeSelf);
		Assert.False(gm.Main.activeSelf);

		c.QueueExtensionResponse("Sc_Push_Scan_Status", Reply("isRunning", false));
		Assert.True(RunUntil(() => gm.PushScannerStartScan.activeSelf));
		// Unchecking force is what makes forceReset false in the scan request.
		gm.PushScannerStartScanForce.isChecked = false;
		GmStage.Press(gm, "StartScan");
		Assert.True(RunUntil(() => GmStage.Last(c, "Cs_Push_Scan") != null));
		ISFSObject scan = GmStage.Last(c, "Cs_Push_Scan").Parameters;
		Assert.True(scan.GetBool("start"));
		Assert.False(scan.GetBool("forceReset"));

		// An accepted scan asks for the status again, and the view follows it.
		c.QueueExtensionResponse("Sc_Push_Scan", Reply("isOk", true));
		// A second status request shows the accepted scan asked again, and the "running" reply
		// then switches the view.
		Assert.True(RunUntil(() => GmStage.Count(c, "Cs_Push_Scan_Status") == 2));
		c.QueueExtensionResponse("Sc_Push_Scan_Status", Reply("isRunning", true));
		Assert.True(RunUntil(() => gm.PushScannerScanning.activeSelf));
		Assert.False(gm.PushScannerStartScan.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void LoginElsewhereReturnsToLoginAndDisconnects()
	{
		StandInConnection c = LogIn();
		c.QueueExtensionResponse("Sc_GM_Login_Ok", new SFSObject());
		Assert.True(RunUntil(() => gm.Main.activeSelf));

		c.QueueExtensionResponse("Sc_GM_Login_Elsewhere", new SFSObject());
		// Logging in elsewhere closes the connection from the client side and returns to the login
		// screen with alert 101001.
		Assert.True(RunUntil(() => !c.IsOpen));
		Assert.True(gm.Login.activeSelf);
		Assert.False(gm.Main.activeSelf);
		Assert.Contains(Global.GetString(101001), StartupStage.Alerts());
	}

	[Fact]
	public void RefusedConnectionAlertsAndTheRebuiltClientCanRetry()
	{
		DebugController.Inst.IsLocalServer = false;
		NetworkGm.serverName = "gm-server.invalid";
		int before = StandInServer.Connections.Count;
		gm.LoginInputUserName.text = "gm";
		GmStage.Press(gm, "OnPressLogin");
		Assert.True(RunUntil(() => gm.Login.activeSelf));
		Assert.Contains(Global.GetString(101003), StartupStage.Alerts());
		Assert.Equal(before, StandInServer.Connections.Count);

		// The same gm screen logs in normally afterwards, so the failed attempt did not leave the
		// client unusable.
		DebugController.Inst.IsLocalServer = true;
		Assert.Equal("gm", LogIn().UserName);
	}

	/// <summary>
	/// 2 days and 5 hours give 2 × 24 + 5 = 53 hours; "two" does not parse, so nothing is sent and
	/// alert 101016 is shown.
	/// </summary>
	[Theory]
	[InlineData("2", "5", 53)]
	[InlineData("two", "5", -1)]
	public void BanUserSendsTheDurationInHours(string days, string hours, int sentHours)
	{
		StandInConnection c = LogIn();
		GmStage.Press(gm, "ShowBanUser");
		gm.BanUserNickname.text = "cheater";
		gm.BanUserReason.text = "bot";
		gm.BanUserExpireDateDay.text = days;
		gm.BanUserExpireDateHour.text = hours;
		gm.BanUserLogin.isChecked = true;
		gm.BanUserBroadcast.isChecked = false;
		GmStage.Press(gm, "OnBanUser");
		EngineLoop.RunFrames(2);

		ExtensionCall ban = GmStage.Last(c, "Cs_GM_Ban_User");
		if (sentHours < 0)
		{
			Assert.Null(ban);
			Assert.Contains(Global.GetString(101016), StartupStage.Alerts());
			return;
		}
		Assert.Equal("cheater", ban.Parameters.GetUtfString("nickname"));
		Assert.Equal("bot", ban.Parameters.GetUtfString("reason"));
		Assert.Equal(sentHours, ban.Parameters.GetInt("hour"));
		Assert.True(ban.Parameters.GetBool("login"));
		Assert.False(ban.Parameters.GetBool("broadcast"));
	}

	[Theory]
	[InlineData("", 101026, "")]
	[InlineData("nobody", 101027, ": nobody")]
	public void GiftReplyNamesTheRejectedPlayer(string invalidName, int messageId, string suffix)
	{
		// An empty invalidName shows message 101026 alone, while a name shows 101027 followed by
		// ": " and the name.
		LogIn().QueueExtensionResponse("Sc_GM_Send_Gift_Response", Reply("invalidName", invalidName));
		string expected = Global.GetString(messageId) + suffix;
		Assert.True(RunUntil(() => StartupStage.Alerts().Contains(expected)));
	}

	[Fact]
	public void CodeEventSendsStartAndEndFromTheEnteredDate()
	{
		StandInConnection c = LogIn();
		// Next year keeps the event in the future; the test after this uses 2000, which is
		// refused.
		int year = DateTime.Now.Year + 1;
		EnterEvent(year);
		GmStage.Press(gm, "StartEvent");
		EngineLoop.RunFrames(2);

		ISFSObject sent = GmStage.Last(c, "Cs_GM_Start_Event").Parameters;
		// The start is the entered date minus 1970-01-01 with no time-zone shift, in whole
		// seconds. For example, 10:30 on 15 March of the entered year.
		int start = (int)(new DateTime(year, 3, 15, 10, 30, 0) - new DateTime(1970, 1, 1)).TotalSeconds;
		Assert.Equal((int)GmDefine.EventType.Code, sent.GetInt("type"));
		Assert.Equal(77, sent.GetInt("eventId"));
		Assert.Equal(start, sent.GetInt("startTime"));
		// 1 day 2 hours 30 minutes.
		Assert.Equal(start + 1590 * 60, sent.GetInt("endTime"));
	}

	[Fact]
	public void EventAlreadyOverIsRefused()
	{
		StandInConnection c = LogIn();
		EnterEvent(2000);
		GmStage.Press(gm, "StartEvent");
		EngineLoop.RunFrames(2);

		Assert.Null(GmStage.Last(c, "Cs_GM_Start_Event"));
		// A past event is refused with the same alert 101016 as a badly entered ban.
		Assert.Contains(Global.GetString(101016), StartupStage.Alerts());
	}

	// The GM picks each push type by its text; the panel shown is that type's, and its send button sends it.
	[Fact]
	public void PushPickerShowsAndSendsTheChosenType()
	{
		StandInConnection c = LogIn();
		// The picker and the four type panels are added in the order of the send buttons, so index
		// i pairs panels[i] with sends[i].
		gm.PushPopupList = Child(gm.Push, "Type").AddComponent<UIPopupList>();
		GameObject[] panels =
		{
			gm.PushUnicastPush = Child(gm.Push, "Unicast"),
			gm.PushTagPush = Child(gm.Push, "Tag"),
			gm.PushBoradcastPush = Child(gm.Push, "Broadcast"),
			gm.PushBoradcastPushWithAwards = Child(gm.Push, "BroadcastWithAwards"),
		};
		gm.PushUnicastContent = Label(gm.PushUnicastPush, "hello");
		gm.PushUnicastNickname = Label(gm.PushUnicastPush, "bob");
		gm.PushTagContent = Label(gm.PushTagPush, "hello");
		gm.PushTagTag = Label(gm.PushTagPush, "vip");
		gm.PushBroadcastContent = Label(gm.PushBoradcastPush, "hello");
		gm.PushBroadcastWithAwardsContent = Label(gm.PushBoradcastPushWithAwards, "hello");
		gm.PushBroadcastWithAwardsTitle = Label(gm.PushBoradcastPushWithAwards, "title");
		gm.PushBroadcastWithAwardsDesc = Label(gm.PushBoradcastPushWithAwards, "desc");
		gm.PushBroadcastWithAwardsAwards = Label(gm.PushBoradcastPushWithAwards, "9");
		gm.PushBroadcastWithAwardsHour = Label(gm.PushBoradcastPushWithAwards, "24");
		string[] sends = { "SendUnicastPush", "SendTagPush", "SendBroadcastPush", "SendBroadcastPushWithAwards" };
		GmStage.Press(gm, "ShowPush");

		// The picker must list four different texts, one per push type.
		Assert.Equal(4, gm.PushPopupList.items.Distinct().Count());
		for (int type = 3; type >= 0; type--)
		{
			gm.PushPopupList.selection = gm.PushPopupList.items[type];
			// Picking type i shows only panel i, and its send button sends a push whose "type" is
			// i.
			Assert.Equal(new[] { type }, Enumerable.Range(0, 4).Where(i => panels[i].activeSelf));
			GmStage.Press(gm, sends[type]);
			EngineLoop.RunFrames(2);
			Assert.Equal(type, GmStage.Last(c, "Cs_GM_Send_Push").Parameters.GetInt("type"));
			GmStage.Press(gm, "ShowPush");
		}
	}

	// The GM picks each event type by its text: start sends that type, and stop sends only for the top-up type,
	// the one the screen can stop.
	[Fact]
	public void EventPickerStartsAndStopsTheChosenType()
	{
		StandInConnection c = LogIn();
		// Every text and gift field is filled, so each event type finds the fields it reads filled
		// in.
		gm.EventActivityName = Child(gm.Event, "Name").AddComponent<UIInput>();
		gm.EventActivityDesc = Child(gm.Event, "Desc").AddComponent<UIInput>();
		gm.EventRaidBoss = Child(gm.Event, "Boss").AddComponent<UIInput>();
		UIInput[] texts =
		{
			gm.EventActivityName, gm.EventActivityDesc, gm.EventSlogen = Child(gm.Event, "Slogan").AddComponent<UIInput>(),
			gm.EventGiftTitle = Child(gm.Event, "Title").AddComponent<UIInput>(), gm.EventGiftDesc = Child(gm.Event, "GiftDesc").AddComponent<UIInput>(),
			gm.EventGiftTitle_1 = Child(gm.Event, "Title1").AddComponent<UIInput>(), gm.EventGiftDesc_1 = Child(gm.Event, "Desc1").AddComponent<UIInput>(),
			gm.EventGiftTitle_2 = Child(gm.Event, "Title2").AddComponent<UIInput>(), gm.EventGiftDesc_2 = Child(gm.Event, "Desc2").AddComponent<UIInput>(),
			gm.EventGiftTitle_3 = Child(gm.Event, "Title3").AddComponent<UIInput>(), gm.EventGiftDesc_3 = Child(gm.Event, "Desc3").AddComponent<UIInput>(),
			gm.EventGiftTitle_4 = Child(gm.Event, "Title4").AddComponent<UIInput>(), gm.EventGiftDesc_4 = Child(gm.Event, "Desc4").AddComponent<UIInput>(),
		};
		UIInput[] gifts =
		{
			gm.EventGiftList = Child(gm.Event, "Gifts").AddComponent<UIInput>(), gm.EventGiftList_1 = Child(gm.Event, "Gifts1").AddComponent<UIInput>(),
			gm.EventGiftList_2 = Child(gm.Event, "Gifts2").AddComponent<UIInput>(), gm.EventGiftList_3 = Child(gm.Event, "Gifts3").AddComponent<UIInput>(),
			gm.EventGiftList_4 = Child(gm.Event, "Gifts4").AddComponent<UIInput>(),
		};
		EnterEvent(DateTime.Now.Year + 1);
		foreach (UIInput text in texts)
		{
			text.text = "Spring";
		}
		foreach (UIInput gift in gifts)
		{
			gift.text = "9";
		}
		gm.EventRaidBoss.text = "5";
		// The picker's types in their order.
		GmDefine.EventType[] listed =
		{
			GmDefine.EventType.Code, GmDefine.EventType.Slogen, GmDefine.EventType.Walnutriums, GmDefine.EventType.Resources,
			GmDefine.EventType.KeepingOnline, GmDefine.EventType.RaidBoss, GmDefine.EventType.BossRush, GmDefine.EventType.HcNum1,
			GmDefine.EventType.MoreExp, GmDefine.EventType.MoreTicket, GmDefine.EventType.MoreScore, GmDefine.EventType.ServerStop,
		};

		// Stop is counted over the whole test, so the expected count is 0 before the top-up type
		// and 1 from it on. A stop is therefore sent exactly once, for HcNum1.
		int topUp = Array.IndexOf(listed, GmDefine.EventType.HcNum1);

		Assert.Equal(listed.Length, gm.EventPopupList.items.Distinct().Count());
		for (int i = 0; i < listed.Length; i++)
		{
			gm.EventPopupList.selection = gm.EventPopupList.items[i];
			int started = GmStage.Count(c, "Cs_GM_Start_Event");
			GmStage.Press(gm, "StartEvent");
			// Stop is pressed after every start, yet only the top-up type sends one.
			GmStage.Press(gm, "StopEvent");
			EngineLoop.RunFrames(2);
			Assert.Equal(started + 1, GmStage.Count(c, "Cs_GM_Start_Event"));
			Assert.Equal((int)listed[i], GmStage.Last(c, "Cs_GM_Start_Event").Parameters.GetInt("type"));
			Assert.Equal(i < topUp ? 0 : 1, GmStage.Count(c, "Cs_GM_Stop_Event"));
		}
		Assert.Equal((int)GmDefine.EventType.HcNum1, GmStage.Last(c, "Cs_GM_Stop_Event").Parameters.GetInt("type"));
	}

	/// <summary>
	/// The label's text is also its object's name.
	/// </summary>
	private static UILabel Label(GameObject panel, string text)
	{
		UILabel label = Child(panel, text).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Fills in code event 77 starting on 15 March at 10:30 of the given year and lasting 1 day 2
	/// hours 30 minutes, which is 1590 minutes.
	/// </summary>
	private void EnterEvent(int year)
	{
		GmStage.Press(gm, "ShowEvent");
		// Message 101017 is the picker text of the code event type, which the start test expects
		// in "type".
		gm.EventPopupList.selection = Global.GetString(101017);
		gm.EventId.text = "77";
		gm.EventStartingDateYear.text = year.ToString();
		gm.EventStartingDateMonth.text = "3";
		gm.EventStartingDateDay.text = "15";
		gm.EventStartingDateHour.text = "10";
		gm.EventStartingDateMinute.text = "30";
		gm.EventLastTimeDay.text = "1";
		gm.EventLastTimeHour.text = "2";
		gm.EventLastTimeMinute.text = "30";
	}

	// The last sub-type of a log type ("All") asks once per sub-type with the export page size.
	[Theory]
	[InlineData(0, 13, 13, 1500)]
	[InlineData(2, 17, 17, 1500)]
	[InlineData(3, 4, 4, 1500)]
	[InlineData(4, 2, 2, 1500)]
	[InlineData(2, 5, 1, 30)]
	public void StatsForAllSubTypesAskOncePerSubType(int logType, int type, int requests, int pageSize)
	{
		// In the data, the "All" index of a log type equals its number of real sub-types: log type
		// 0 with 13 gives types 0 to 12 at 1500 per page. A single sub-type, such as log type 2
		// with 5, sends one request of 30 per page.
		StandInConnection c = LogIn();
		GmStage.Press(gm, "ShowPlayerStats");
		gm.PlayerStatsName.text = "bob";
		GmStage.Press(gm, "OnChoosePSLogType", logType.ToString());
		GmStage.Press(gm, "OnChoosePSType", type.ToString());
		GmStage.Press(gm, "OnGetPlayerStats");
		EngineLoop.RunFrames(2);

		List<ISFSObject> sent = c.ExtensionRequests.Where(r => r.Command == "Cs_GM_Player_Stats").Select(r => r.Parameters).ToList();
		Assert.Equal(requests, sent.Count);
		// With one request the sent type is the chosen one; otherwise it is every type from 0 up
		// to requests minus 1. Both sides are sorted, so send order does not matter.
		IEnumerable<int> types = requests == 1 ? new[] { type } : Enumerable.Range(0, requests);
		Assert.Equal(types.OrderBy(t => t), sent.Select(p => p.GetInt("type")).OrderBy(t => t));
		foreach (ISFSObject p in sent)
		{
			Assert.Equal("bob", p.GetUtfString("playerName"));
			Assert.Equal(logType, p.GetInt("logtype"));
			Assert.Equal(1, p.GetInt("startPage"));
			Assert.Equal(pageSize, p.GetInt("maxPrePage"));
			// The default span: 1970-01-01 to 2020-01-01.
			Assert.Equal(0, p.GetInt("startTime"));
			Assert.Equal(1577836800, p.GetInt("endTime"));
		}
	}
}
