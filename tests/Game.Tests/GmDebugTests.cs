/*
 * Tests that the in-game debug tools reach the server over a lobby connection. Debug-screen
 * buttons must turn into Cs_GM_Command extension requests, and the resource cheat request must
 * depend on the lobby's debug flag. Each test logs in through GmStage.LoginLobby and reads the
 * requests the connection recorded. The fields capture static settings when the test is built, so
 * Dispose can disconnect and put them back.
 */
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// In-game debug and GM
public class GmDebugTests : GameTest
{
	private readonly bool localServer = DebugController.Inst.IsLocalServer;
	private readonly bool lobbyDebug = LobbyNetworkManager.debug;

	public override void Dispose()
	{
		LobbyNetworkManager.Disconnect();
		LobbyNetworkManager.debug = lobbyDebug;
		DebugController.Inst.IsLocalServer = localServer;
		base.Dispose();
	}

	[Fact]
	public void DebugButtonsSendTheirGmCommands()
	{
		StandInConnection c = GmStage.LoginLobby();
		GameObject host = new GameObject("DebugUI");
		// Kept inactive until the function child and both buttons exist, so the component's Unity
		// start-up sees them wired.
		host.SetActive(false);
		DebugUI debugUi = host.AddComponent<DebugUI>();
		debugUi.function = Child(host, "Function");
		UIButtonMessage levelUp = Child(debugUi.function, "LevelUp").AddComponent<UIButtonMessage>();
		levelUp.functionName = "LevelUp";
		levelUp.strParam = "1";
		UIButtonMessage resource = Child(debugUi.function, "AddResource").AddComponent<UIButtonMessage>();
		resource.functionName = "AddResource";
		resource.strParam = "1";
		host.SetActive(true);
		EngineLoop.Tick();

		// Start points the buttons at the debug screen.
		levelUp.OnClick();
		resource.OnClick();
		EngineLoop.Tick();

		// Only GM commands are kept, in send order, so index 0 is the level-up press and index 1
		// the resource press; the expected command strings differ from the button function names.
		ISFSObject[] sent = c.ExtensionRequests.FindAll(r => r.Command == "Cs_GM_Command").ConvertAll(r => r.Parameters).ToArray();
		Assert.Equal(2, sent.Length);
		Assert.Equal("levelup", sent[0].GetUtfString("command"));
		Assert.Equal("fullresource", sent[1].GetUtfString("command"));
		// The level-up button carries strParam "1", yet its request is expected to send an empty
		// param and opt.
		Assert.Equal(string.Empty, sent[0].GetUtfString("param"));
		Assert.Equal(string.Empty, sent[0].GetUtfString("opt"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The resource cheat goes out only with the lobby's debug switch on.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ResourceCheatNeedsTheDebugSwitch(bool debug)
	{
		StandInConnection c = GmStage.LoginLobby();
		LobbyNetworkManager.debug = debug;
		LobbyNetworkManager.SendGmResCmd(3, 500);
		EngineLoop.Tick();

		ExtensionCall call = GmStage.Last(c, "Cs_Debug_Res_Cmd");
		if (!debug)
		{
			Assert.Null(call);
			return;
		}
		Assert.Equal((byte)3, call.Parameters.GetByte("id"));
		Assert.Equal(500, call.Parameters.GetInt("num"));
	}
}
