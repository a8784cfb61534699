/*
 * Tests AnalyticsManager's exit report sent on pause, and PushNotificationManager's login and its
 * tag helpers for charge count, charge sum and chosen server. The fields keep the local-server
 * flag and the player's command point as they were when the instance was made. Dispose puts them
 * back, and disconnects the lobby only if a test logged in.
 */
using Sfs2X;
using UnityEngine;
using Xunit;

// Analytics and push
public class GmAnalyticsTests : GameTest
{
	/// <summary>
	/// xUnit makes a new instance for each test, so these values are taken fresh before every test.
	/// </summary>
	private readonly bool localServer = DebugController.Inst.IsLocalServer;
	private readonly int commandPoint = LobbyNetworkManager.playerInfo.CommandPoint;

	private StandInConnection lobby;

	public override void Dispose()
	{
		// Only the tests that call LoginLobby set lobby, so the others skip the disconnect.
		if (lobby != null)
		{
			LobbyNetworkManager.Disconnect();
		}
		LobbyNetworkManager.playerInfo.CommandPoint = commandPoint;
		DebugController.Inst.IsLocalServer = localServer;
		base.Dispose();
	}

	// On pause the client reports its state at exit to the game server, on every platform.
	[Fact]
	public void PauseSendsTheExitReportToTheGameServer()
	{
		StandInConnection c = lobby = GmStage.LoginLobby();
		GameObject host = new GameObject("AnalyticsManager");
		host.AddComponent<AnalyticsManager>();
		// A distinctive value, so the report is seen to carry the current command point.
		LobbyNetworkManager.playerInfo.CommandPoint = 37;

		// What the engine tells every behaviour when the application goes to the background.
		host.SendMessage("OnApplicationPause", true);
		EngineLoop.Tick();

		// GmStage.Last gives the latest request with that command, or null if none was sent, as
		// the push test relies on.
		Assert.Equal(37, GmStage.Last(c, "Cs_Analytics_WhenExit").Parameters.GetInt("commandPoint"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PushLoginOffAndroidSendsNoPushInfo()
	{
		StandInConnection c = lobby = GmStage.LoginLobby();
		PushNotificationManager push = new GameObject("PushNotificationManager").AddComponent<PushNotificationManager>();
		push.OnLogin();
		EngineLoop.Tick();

		// The test host is not Android, so OnLogin sends no push info.
		Assert.Null(GmStage.Last(c, "Cs_Update_Push_Info"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// Counts fall into bands such as 3 to 5 and 6 to 10, 11 and above share one tag, and a
	/// negative count gives an empty tag.
	/// </summary>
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

	/// <summary>
	/// 5 and 1000 stay in the band they end, while 5.5 and 1000.5 move up, so each upper bound
	/// belongs to its own band.
	/// </summary>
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

	/// <summary>
	/// The region and server id saved here are joined to the tag with underscores; an empty tag
	/// leaves only "Asia_3".
	/// </summary>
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
