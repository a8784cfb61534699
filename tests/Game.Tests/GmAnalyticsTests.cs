using System.Collections.Generic;
using Sfs2X;
using UnityEngine;
using Xunit;

// J53 Analytics and push
public class GmAnalyticsTests : GameTest
{
	private readonly bool localServer = DebugController.Inst.IsLocalServer;
	private readonly int commandPoint = LobbyNetworkManager.playerInfo.CommandPoint;

	private StandInConnection lobby;

	public override void Dispose()
	{
		if (lobby != null)
		{
			LobbyNetworkManager.Disconnect();
		}
		LobbyNetworkManager.playerInfo.CommandPoint = commandPoint;
		DebugController.Inst.IsLocalServer = localServer;
		base.Dispose();
	}

	// Off Android and iOS the analytics calls report nothing; the exit report to the game server still goes.
	[Fact]
	public void PauseSendsTheExitReportButNothingReachesTalkingData()
	{
		StandInConnection c = lobby = GmStage.LoginLobby();
		int sessions = TalkingDataGA.SessionStarts;
		int events = TalkingDataGA.Events.Count;
		TDGAAccount account = TDGAAccount.Current;
		GameObject host = new GameObject("AnalyticsManager");
		host.AddComponent<AnalyticsManager>();
		LobbyNetworkManager.playerInfo.CommandPoint = 37;

		// What the engine tells every behaviour when the application goes to the background.
		host.SendMessage("OnApplicationPause", true);
		AnalyticsManager.SetAccount("u1");
		AnalyticsManager.LogEvent("gm_test", new Dictionary<string, object> { { "a", 1 } });
		EngineLoop.Tick();

		Assert.Equal(37, GmStage.Last(c, "Cs_Analytics_WhenExit").Parameters.GetInt("commandPoint"));
		Assert.Equal(sessions, TalkingDataGA.SessionStarts);
		Assert.Equal(events, TalkingDataGA.Events.Count);
		Assert.Same(account, TDGAAccount.Current);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PushLoginOffAndroidSendsNoPushInfo()
	{
		StandInConnection c = lobby = GmStage.LoginLobby();
		PushNotificationManager push = new GameObject("PushNotificationManager").AddComponent<PushNotificationManager>();
		push.OnLogin();
		EngineLoop.Tick();

		Assert.Null(GmStage.Last(c, "Cs_Update_Push_Info"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(0, "charge0")]
	[InlineData(2, "charge2")]
	[InlineData(3, "charge3to5")]
	[InlineData(10, "charge6to10")]
	[InlineData(11, "charge11up")]
	[InlineData(-1, "")]
	public void ChargeCountTagBands(int count, string tag)
	{
		PushNotificationManager push = new GameObject("PushNotificationManager").AddComponent<PushNotificationManager>();
		Assert.Equal(tag, push.GetChargeCountTag(count));
	}

	[Theory]
	[InlineData(5f, "chargeusd0to5")]
	[InlineData(5.5f, "chargeusd5to10")]
	[InlineData(1000f, "chargeusd500to1000")]
	[InlineData(1000.5f, "chargeusd1000up")]
	public void ChargeSumTagBandsIncludeTheirUpperBound(float sum, string tag)
	{
		PushNotificationManager push = new GameObject("PushNotificationManager").AddComponent<PushNotificationManager>();
		Assert.Equal(tag, push.GetChargeSumTag(sum));
	}

	[Theory]
	[InlineData("vip1", "vip1_Asia_3")]
	[InlineData("", "Asia_3")]
	public void PushTagsCarryTheChosenServer(string tag, string expected)
	{
		PlayerSetting.SavePlayerSelectServerId("Asia", "3");
		PushNotificationManager push = new GameObject("PushNotificationManager").AddComponent<PushNotificationManager>();
		Assert.Equal(expected, push.GetPushTagServerString(tag));
	}
}
