/*
 * Checks the lobby manager's life cycle: a single instance that survives level loads, the handlers
 * its modules register, and a rebuild when the server changes. Handlers reads the private static
 * handler table by reflection. AssertModuleReplyHandled shows a module still answers by queuing a
 * default-account reply and reading the saved account back.
 */
using System.Collections;
using System.Reflection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Lobby client and module registry
public class StartupLobbyTests : GameTest
{
	const string DefaultId = "startup#0000000000000000000000002";

	readonly bool isLocalServer = DebugController.Inst.IsLocalServer;
	readonly StartupFreshPlayer player = new StartupFreshPlayer();

	public StartupLobbyTests()
	{
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");
	}

	public override void Dispose()
	{
		// Points the lobby at local server 1 again before restoring the flag, since the rebuild
		// test leaves it on server 2 at localhost.
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");
		DebugController.Inst.IsLocalServer = isLocalServer;
		// The first test mutes audio through the saved music setting.
		AudioListener.volume = 1f;
		base.Dispose();
		player.Restore();
	}

	static int Handlers()
	{
		// GetField returns null if the field is renamed, and the call then throws.
		return ((IDictionary)typeof(LobbyNetworkManager).GetField("handlerResponse", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Count;
	}

	// A module's reply (NetworkLogin: the server hands out a default account) reaches its handler.
	static void AssertModuleReplyHandled()
	{
		SFSObject account = new SFSObject();
		account.PutUtfString("id", "startup#0000000000000000000000003");
		account.PutUtfString("pw", "handed");
		StandInServer.QueueExtensionResponse(GameMessageDefine.CMD_Lobby_S_C_Default_Login_Id_And_Password, account);
		EngineLoop.Tick();
		string id = string.Empty;
		string pw = string.Empty;
		PlayerSetting.LoadPlayerDefaultAndPassword(ref id, ref pw);
		Assert.Equal("startup#0000000000000000000000003", id);
		Assert.Equal("handed", pw);
	}

	[Fact]
	public void LobbyClientComesUpOnceWithEveryModuleAndOutlivesLevelLoads()
	{
		// Saved before Instance is first read, so the manager's start-up finds music off and sets
		// the volume to 0.
		PlayerSetting.SaveMusicConfig(false);

		LobbyNetworkManager lobby = LobbyNetworkManager.Instance;
		EngineLoop.Tick();

		Assert.Same(lobby, LobbyNetworkManager.Instance);
		Assert.True(Application.runInBackground);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(167, Handlers());
		Application.LoadLevel(Global.LoginScene);
		// Unity's overloaded != tells whether the level load destroyed the object.
		Assert.True(lobby != null);
		Assert.Same(lobby, LobbyNetworkManager.Instance);
		LogInDefaultAccount(DefaultId, "startup");
		AssertModuleReplyHandled();
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void LoggingInToAnotherServerRebuildsTheClientWithItsModules()
	{
		_ = LobbyNetworkManager.Instance;
		StandInConnection first = LogInDefaultAccount(DefaultId, "startup");

		DebugController.Inst.IsLocalServer = false;
		LobbyNetworkManager.ChangeServerIndex("Local", "2", "localhost", "9933");
		StandInConnection second = LogInDefaultAccount(DefaultId, "startup");

		Assert.False(first.IsOpen);
		Assert.Equal("localhost", second.Host);
		// The same count as on first start-up, so the rebuilt client registered each handler once,
		// not twice.
		Assert.Equal(167, Handlers());
		AssertModuleReplyHandled();
		Assert.Empty(EngineLoop.Exceptions);
	}
}
