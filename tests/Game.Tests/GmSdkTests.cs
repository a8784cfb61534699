/*
 * Tests the Lj SDK sign-in path on the login screen. A successful login result must save the
 * platform and account and log the lobby in with that account. A sign-in whose check cannot be
 * answered must save nothing. BuildLoginScreen wires only the fields the handler touches and
 * registers the screen as UiGameLogo.Active. The fields snapshot static switches so Dispose can
 * restore them, disconnecting the lobby only when a test reached it.
 */
using System;
using System.IO;
using Sfs2X;
using UnityEngine;
using Xunit;

// SDK managers
public class GmSdkTests : GameTest
{
	private readonly bool localServer = DebugController.Inst.IsLocalServer;
	private readonly bool ignoreAssetBundle = DebugController.Inst.IgnoreAssetBundle;
	private readonly bool needUseInner = VelbeRio.Updater.FileManager.bIsNeedUseInner;
	private readonly string zoneName = LobbyNetworkManager.zoneName;
	/// <summary>
	/// Set only by the test that reaches a lobby connection; null tells Dispose there is nothing to
	/// disconnect.
	/// </summary>
	private StandInConnection lobby;

	public override void Dispose()
	{
		if (lobby != null)
		{
			LobbyNetworkManager.Disconnect();
		}
		DebugController.Inst.IsLocalServer = localServer;
		DebugController.Inst.IgnoreAssetBundle = ignoreAssetBundle;
		VelbeRio.Updater.FileManager.bIsNeedUseInner = needUseInner;
		LobbyNetworkManager.zoneName = zoneName;
		UiGameLogo.Active = null;
		base.Dispose();
	}

	/// <summary>
	/// The login screen as far as the Lj login result touches it. Its Start is not run: it sets up the whole
	/// login scene; the screen is made the active one as its Awake does.
	/// </summary>
	private static UiGameLogo BuildLoginScreen()
	{
		GmStage.BuildUiGlobalManager();
		// A DataTables object is added only when GameConst is still null, so an already loaded one
		// is not built again.
		if (DataTables.GameConst == null)
		{
			new GameObject("DataTables").AddComponent<DataTables>();
		}
		GameObject root = new GameObject("UiGameLogo");
		// The root is never activated, so none of the component's Unity callbacks run.
		root.SetActive(false);
		UiGameLogo logo = root.AddComponent<UiGameLogo>();
		logo.ServerNameLabel = Child(root, "ServerName").AddComponent<UILabel>();
		logo.MainPlayButton = Child(root, "Play");
		logo.MainPlayButtonNaver = Child(root, "PlayNaver");
		logo.Waiting = Child(root, "Waiting");
		logo.WaitingTip = Child(logo.Waiting, "Tip").AddComponent<UILabel>();
		logo.WaitingTimeOut = Child(logo.Waiting, "TimeOut").AddComponent<UILabel>();
		logo.WaitingIcon = Child(logo.Waiting, "Icon");
		UiGameLogo.Active = logo;
		return logo;
	}

	[Fact]
	public void LjLoginResultSavesTheAccountAndLogsInWithIt()
	{
		PointLobbyAtStandIn();
		UiGameLogo logo = BuildLoginScreen();
		DebugController.Inst.IgnoreAssetBundle = true;
		// Counted before the handler runs, so the wait below can recognise a connection that the
		// handler opened.
		int before = StandInServer.Connections.Count;

		logo.HandleLjLoginResult("uid7|cuid7|lj", Global.LoginStatus.Success);

		int platform = 0;
		PlayerSetting.LoadPlayerSelectLoginPlatform(ref platform);
		string account = string.Empty;
		PlayerSetting.LoadPlayerLjAccount(ref account);
		Assert.Equal(7, platform);
		Assert.Equal("uid7|cuid7|lj", account);
		Assert.Contains(Global.GetString(585), StartupStage.Alerts());

		// The lobby login is asynchronous, so the wait needs both a new connection and a login
		// message on it.
		Assert.True(RunUntil(() => StandInServer.Connections.Count > before && StandInServer.LastConnection.Login != null));
		lobby = StandInServer.LastConnection;
		Assert.Equal("uid7|cuid7|lj", lobby.Login.UserName);
		// Besides the account as user name, the login parameters are expected to carry this mode
		// byte and this cm string.
		Assert.Equal((byte)14, lobby.Login.Parameters.GetByte("mode"));
		Assert.Equal("CM20140120", lobby.Login.Parameters.GetUtfString("cm"));
	}

	// The sign-in check asks the game's check server (pointed at this machine, where it does not answer): the login fails.
	[Fact]
	public void LjSignInThatCannotBeCheckedFailsAndSavesNothing()
	{
		string wasCheckUrl = Global.SdkLjCheckLoginUrl;
		// The fresh random name keeps any file left by an earlier run from answering the check.
		Global.SdkLjCheckLoginUrl = new Uri(Path.Combine(Path.GetTempPath(), "no-check-" + Guid.NewGuid().ToString("N"))).AbsoluteUri;
		try
		{
			SignInThatCannotBeChecked();
		}
		finally
		{
			// Restored in finally, so a failing assert cannot leave later tests using the missing
			// address.
			Global.SdkLjCheckLoginUrl = wasCheckUrl;
		}
	}

	void SignInThatCannotBeChecked()
	{
		BuildLoginScreen();
		GameObject sdk = new GameObject("SdkLj");
		sdk.AddComponent<SdkLjManager>();
		EngineLoop.Tick();
		// After one tick the new manager is expected to be SdkLjManager.Active, which the message
		// below relies on.
		Assert.Same(sdk.GetComponent<SdkLjManager>(), SdkLjManager.Active);

		// What the Java side hands over after its own sign-in.
		sdk.SendMessage("onLoginSuccess", "{\"productcode\":\"p\",\"channelid\":\"1\",\"channellabel\":\"lj\",\"channeluid\":\"c1\",\"username\":\"n\",\"uid\":\"u1\",\"token\":\"t\"}");
		// The longer limit given to RunUntil leaves time for the check request to fail before the
		// alert shows.
		Assert.True(RunUntil(() => StartupStage.Alerts().Contains(Global.GetString(22065)), 10));

		int platform = 0;
		PlayerSetting.LoadPlayerSelectLoginPlatform(ref platform);
		string account = string.Empty;
		PlayerSetting.LoadPlayerLjAccount(ref account);
		// The platform must not be 7 and the stored account must still be empty, as nothing from
		// the failed sign-in is saved.
		Assert.NotEqual(7, platform);
		Assert.Equal(string.Empty, account);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
