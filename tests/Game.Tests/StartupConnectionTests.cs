using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Heartbeat, idle kick, regen timers; reconnect after a lost connection; logout / kicked
public class StartupConnectionTests : GameTest
{
	const string DefaultId = "startup#0000000000000000000000001";
	const string Password = "startup";
	const string GameScene = "StartupSlgScene";

	readonly StartupFreshPlayer player = new StartupFreshPlayer();
	/// <summary>
	/// Captured when the instance is created, before the constructor changes IsLocalServer, so
	/// Dispose can put both flags back.
	/// </summary>
	readonly bool ignoreAssetBundle = DebugController.Inst.IgnoreAssetBundle;
	readonly bool isLocalServer = DebugController.Inst.IsLocalServer;

	public StartupConnectionTests()
	{
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");
	}

	public override void Dispose()
	{
		base.Dispose();
		StartupStage.Forget();
		player.Restore();
		DebugController.Inst.IgnoreAssetBundle = ignoreAssetBundle;
		DebugController.Inst.IsLocalServer = isLocalServer;
		// Undoes the login time that the regen test sets, so later tests do not start from it.
		Global.SetLoginTime(0);
	}

	static int Sent(string cmd)
	{
		// Counts every recorded extension request with that command on any connection, so a
		// reconnect does not reset the count.
		return StandInServer.ExtensionRequests.Count(r => r.Command == cmd);
	}

	// A player in a game scene, logged in with a saved default account as the play button does. The
	// player is past the tutorial's first battle (which sends no heartbeat) but not through the
	// tutorial, so the chat channel (not built here) stays hidden.
	static StandInConnection LoggedInGameScene()
	{
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.WeaponEquip;
		StartupStartScene.InGameScene(GameScene);
		return LogInDefaultAccount(DefaultId, Password);
	}

	// Runs frames for the given seconds, the server answering every heartbeat.
	static void RunAnsweringHeartbeats(StandInConnection connection, float seconds)
	{
		// Starts from the heartbeats already sent, so earlier unanswered ones get no late reply.
		int answered = Sent(GameMessageDefine.CMD_Lobby_C_S_Check_Connectivity);
		for (int i = 0; i < seconds * 60; i++)
		{
			EngineLoop.Tick();
			int sent = Sent(GameMessageDefine.CMD_Lobby_C_S_Check_Connectivity);
			// Answers at most once per tick, only when the count has grown and the connection is
			// still open; a closed connection gets no reply.
			if (sent > answered && connection.IsOpen)
			{
				StandInServer.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_Check_Connectivity, new SFSObject());
				answered = sent;
			}
		}
	}

	static string ReconnectText()
	{
		// Reads the reconnect label in the warning dialog clone; if the dialog was never
		// instantiated, FindChild returns null and the call throws.
		return UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning/Reconnect/Label").GetComponent<UILabel>().text;
	}

	[Fact]
	public void SilentServerGetsAHeartbeatAfterTenSecondsAndTheClientDropsAtTwenty()
	{
		StandInConnection connection = LoggedInGameScene();

		// Nine seconds pass with no heartbeat; by eleven, exactly one has gone out.
		EngineLoop.RunFrames(9 * 60);
		Assert.Equal(0, Sent(GameMessageDefine.CMD_Lobby_C_S_Check_Connectivity));
		EngineLoop.RunFrames(2 * 60);
		Assert.Equal(1, Sent(GameMessageDefine.CMD_Lobby_C_S_Check_Connectivity));
		Assert.True(connection.IsOpen);

		// With that heartbeat unanswered, the client closes the connection within ten more seconds
		// and shows the reconnect dialog within one more.
		Assert.True(RunUntil(() => !connection.IsOpen, 10 * 60));
		Assert.True(RunUntil(() => StartupStage.DialogShows("Reconnect"), 60));
		// Text 337 here, 335 for the idle kick and 339 for a login elsewhere: the same label tells
		// the three causes apart.
		Assert.Equal(Global.GetString(337), ReconnectText());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AnsweredHeartbeatsKeepTheConnection()
	{
		StandInConnection connection = LoggedInGameScene();

		RunAnsweringHeartbeats(connection, 60);

		Assert.True(connection.IsOpen);
		// With the first heartbeat between 9 and 11 s, sixty seconds of answered heartbeats allow
		// 5 or 6 in all.
		Assert.InRange(Sent(GameMessageDefine.CMD_Lobby_C_S_Check_Connectivity), 5, 6);
		Assert.False(StartupStage.DialogShows("Reconnect"));
	}

	[Fact]
	public void LoginSceneSendsNoHeartbeatAndKeepsTheConnection()
	{
		StandInConnection connection = LoggedInGameScene();
		// The lobby connection outlives the switch to the login scene, where no heartbeat goes out
		// for 200 s, far past the 20 s drop of a silent server.
		Application.LoadLevel(Global.LoginScene);

		EngineLoop.RunFrames(200 * 60);

		Assert.Equal(0, Sent(GameMessageDefine.CMD_Lobby_C_S_Check_Connectivity));
		Assert.True(connection.IsOpen);
	}

	[Fact]
	public void IdlePlayerIsWarnedAtOneHundredFiftySecondsAndDisconnectedAtOneHundredEighty()
	{
		StandInConnection connection = LoggedInGameScene();

		// Heartbeats are answered throughout, so only the idle timer can act: no warning at 149 s,
		// the AFK dialog by 151 s with the connection still open, and a disconnect by 181 s.
		RunAnsweringHeartbeats(connection, 149);
		Assert.False(StartupStage.DialogShows("AFK"));
		RunAnsweringHeartbeats(connection, 2);
		Assert.True(StartupStage.DialogShows("AFK"));
		Assert.True(connection.IsOpen);

		RunAnsweringHeartbeats(connection, 30);
		Assert.False(connection.IsOpen);
		Assert.True(StartupStage.DialogShows("Reconnect"));
		Assert.Equal(Global.GetString(335), ReconnectText());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Lord level 37 (LordLvAttribute row added for this): 20 command points restored every 300 s,
	// craftsman power 5; skill points: one per Global.SkillPointRecoverTime up to Global.MaxSkillPoint.
	[Fact]
	public void OverdueRegenTimersRestoreOnePointPerIntervalUpToTheCap()
	{
		LoggedInGameScene();
		// now is read after the login time is set, so every timestamp below is an offset from it.
		Global.SetLoginTime(1000000);
		int now = (int)Global.GetCurServerTime();
		SFSObject info = new SFSObject();
		info.PutInt("lordLv", 37);
		info.PutInt("commandPoint", 17);
		// Four whole 300 s intervals plus one second overdue, so 17 + 4 would pass the cap of 20.
		info.PutInt("commandPointLastTime", now - 4 * 300 - 1);
		// Above the cap; the assertions expect it clamped down to MaxSkillPoint.
		info.PutInt("skillPoint", Global.MaxSkillPoint + 2);
		info.PutInt("skillPointLastTime", now - Global.SkillPointRecoverTime - 1);
		SFSObject reply = new SFSObject();
		reply.PutSFSObject("pInfo", info);
		LobbyNetworkManager.playerMisc.m_craftsmanPower = 3;
		// Three 60 s steps plus one second back, with power 3 against a cap of 5.
		LobbyNetworkManager.playerMisc.m_builcCdTimeCalc = now - 3 * 60 - 1;

		StandInServer.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_Update_PlayerInfo, reply);
		// One tick delivers the reply: its handler restores a single point per timer and moves
		// each last time forward one interval, from now - 1201 to now - 901.
		EngineLoop.Tick();

		PlayerInfo lord = LobbyNetworkManager.playerInfo;
		Assert.Equal(18, lord.CommandPoint);
		Assert.Equal(now - 3 * 300 - 1, lord.CommandPointLastTime);
		Assert.Equal(Global.MaxSkillPoint, lord.SkillPoint);
		Assert.Equal(now - 1, lord.SkillPointLastTime);
		Assert.Equal(4, LobbyNetworkManager.playerMisc.m_craftsmanPower);

		// The frames catch up the rest: points 18 to 20, while the last time keeps moving, to now
		// - 1, even though the third step finds the cap already reached.
		EngineLoop.RunFrames(5);
		Assert.Equal(20, lord.CommandPoint);
		Assert.Equal(now - 1, lord.CommandPointLastTime);
		Assert.Equal(Global.MaxSkillPoint, lord.SkillPoint);
		Assert.Equal(5, LobbyNetworkManager.playerMisc.m_craftsmanPower);
		Assert.Equal(now - 1, LobbyNetworkManager.playerMisc.m_builcCdTimeCalc);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ConfirmingTheReconnectDialogLogsInAgain()
	{
		DebugController.Inst.IgnoreAssetBundle = true;
		StandInConnection lost = LoggedInGameScene();
		// No heartbeat is answered here, so the connection drops and the dialog appears well
		// inside 30 s.
		Assert.True(RunUntil(() => StartupStage.DialogShows("Reconnect"), 30 * 60));

		StartupStage.Press("Grid_Buttons/Button_Reconnect");

		// Waits for a new connection, not the lost one, logged in with the saved default id.
		Assert.True(RunUntil(() => StandInServer.LastConnection != lost && StandInServer.LastConnection.UserName == DefaultId, 60));
		Assert.True(StandInServer.LastConnection.IsOpen);
		Assert.False(StartupStage.DialogShows("Reconnect"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ReconnectWithoutAnAnswerWithinThreeSecondsReturnsToLogin()
	{
		DebugController.Inst.IgnoreAssetBundle = true;
		LoggedInGameScene();
		Assert.True(RunUntil(() => StartupStage.DialogShows("Reconnect"), 30 * 60));
		StartupStage.Press("Grid_Buttons/Button_Reconnect");

		// For two seconds the game scene stays; the return to the login scene comes within three
		// more.
		EngineLoop.RunFrames(2 * 60);
		Assert.Equal(GameScene, Application.loadedLevelName);
		Assert.True(RunUntil(() => Application.loadedLevelName == Global.LoginScene, 3 * 60));
		Assert.True(RunUntil(() => !UiLoading.isLoadingUI, 3 * 60));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void LoginElsewhereShowsTheNoticeAndItsButtonReturnsToLogin()
	{
		StandInConnection connection = LoggedInGameScene();

		StandInServer.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_Login_Elsewhere, new SFSObject());
		Assert.True(RunUntil(() => StartupStage.DialogShows("Reconnect"), 60));
		Assert.Equal(Global.GetString(339), ReconnectText());

		StartupStage.Press("Grid_Buttons/Button_Reconnect");

		// The press closes the connection at once, before any frame runs.
		Assert.False(connection.IsOpen);
		Assert.True(RunUntil(() => Application.loadedLevelName == Global.LoginScene, 3 * 60));
		Assert.True(RunUntil(() => !UiLoading.isLoadingUI, 3 * 60));
		Assert.False(StartupStage.DialogShows("Reconnect"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SdkLogoutForgetsTheSavedAccountAndReturnsToLogin()
	{
		StandInConnection connection = LoggedInGameScene();
		GameObject sdk = new GameObject("SdkLjManager");
		sdk.AddComponent<SdkLjManager>();
		// Gives the new component a frame before the logout message is sent.
		EngineLoop.Tick();

		sdk.SendMessage("onLogout", "{}");

		string id = string.Empty;
		string password = string.Empty;
		// The saved default account is cleared, so the id reads back empty.
		PlayerSetting.LoadPlayerDefaultAndPassword(ref id, ref password);
		Assert.Equal(string.Empty, id);
		Assert.False(connection.IsOpen);
		Assert.True(RunUntil(() => Application.loadedLevelName == Global.LoginScene, 3 * 60));
		Assert.True(RunUntil(() => !UiLoading.isLoadingUI, 3 * 60));
		Assert.False(StartupStage.DialogShows("Reconnect"));
		Assert.Empty(EngineLoop.Exceptions);
	}
}
