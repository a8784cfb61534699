/*
 * Tests of the bot control panel's automatic mode: each builds the panel, clicks its checkboxes,
 * runs engine frames, and then checks the GarsaTroManager player count and the bot logins seen by
 * StandInServer. Time passes only through EngineLoop frames, so every timing expectation comes
 * from frame count times frame length. In the first test the packages to replay are written
 * through GarsaTroPackageRecorder before the panel exists.
 */
using System.Collections.Generic;
using GarsaTro;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Auto-create / auto-play
public class GarsaTroAutoTests : GarsaTroTest
{
	// Within its 60 s online the bot plays the file again from its start after 30 s
	// (PLAYER_AUTO_ONLINE_SEND_PACKAGE_DELTA).
	[Fact]
	public void AutoCreatedBotLogsInAndReplaysTheCheckedModeFileEveryDelta()
	{
		ISFSObject move = new SFSObject();
		move.PutInt("x", 4);
		GarsaTroPackageRecorder.Instance.WritePackage("Cs_Garsatro_Hello", new SFSObject());
		// The frames between the two writes put time between the recorded Hello and Move packages.
		EngineLoop.RunFrames(30);
		GarsaTroPackageRecorder.Instance.WritePackage("Cs_Garsatro_Move", move);
		GameObject panel = BuildPanel();
		EngineLoop.Tick();

		UICheckbox firstMode = PanelPart<UITable>(panel, "onlineModeOptions").GetComponentInChildren<UICheckbox>();
		Assert.Equal(GarsaTroPackagePlayer.GetPlayFiles()[0], firstMode.functionName);
		// The first mode checkbox is clicked twice before auto-create is turned on; the sends
		// asserted below come from that mode's file, the first one GetPlayFiles returns.
		Click(firstMode);
		Click(firstMode);
		Click(PanelPart<UICheckbox>(panel, "autoCreate"));
		// 150 frames of 0.1 s make 15 s, which is under the 30 s replay delta, so the file is
		// expected to have played once.
		EngineLoop.RunFrames(150, 0.1f);

		Assert.Equal(1, GarsaTroManager.Instance.PlayerCount());
		Assert.Equal("UC:1/1", PanelPart<UILabel>(panel, "onlineUserCount").text);
		StandInConnection login = Assert.Single(BotLogins());
		List<ExtensionCall> sent = login.ExtensionRequests;
		Assert.Equal(new[] { "Cs_Garsatro_Hello", "Cs_Garsatro_Move" }, sent.ConvertAll(c => c.Command));
		Assert.Equal(4, sent[1].Parameters.GetInt("x"));

		// 300 more frames bring the total to 45 s, past the 30 s replay point but inside the 60 s
		// online time, so both packages repeat on the same login.
		EngineLoop.RunFrames(300, 0.1f);

		Assert.Equal(new[] { "Cs_Garsatro_Hello", "Cs_Garsatro_Move", "Cs_Garsatro_Hello", "Cs_Garsatro_Move" },
			login.ExtensionRequests.ConvertAll(c => c.Command));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void NoBotIsMadeWhileAutoCreateIsOff()
	{
		BuildPanel();

		// With auto-create left unchecked, 600 frames bring no bot and no login.
		EngineLoop.RunFrames(600);

		Assert.Equal(0, GarsaTroManager.Instance.PlayerCount());
		Assert.Empty(BotLogins());
	}

	[Fact]
	public void AutoBotLeavesAfterItsOnlineTimeAndTheNextOneIsMade()
	{
		GameObject panel = BuildPanel();
		EngineLoop.Tick();
		Click(PanelPart<UICheckbox>(panel, "autoCreate"));

		// 750 frames of 0.1 s make 75 s, so the first bot's 60 s online time ends inside the run.
		// Its connection closes, and a second bot with another name logs in and stays connected.
		EngineLoop.RunFrames(750, 0.1f);

		List<StandInConnection> logins = BotLogins();
		Assert.Equal(2, logins.Count);
		Assert.NotEqual(logins[0].UserName, logins[1].UserName);
		Assert.False(logins[0].IsOpen);
		Assert.True(logins[1].IsOpen);
		Assert.Equal(1, GarsaTroManager.Instance.PlayerCount());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AutoBotWhoseLoginIsRefusedIsRemoved()
	{
		UseSavedServer();
		// The bot is built by hand with the auto logic component and an empty account, and the
		// next login is refused. RunUntil then allows up to 600 frames for the bot to be removed.
		IGarsaTroPlayer bot = GarsaTroManager.Instance.AddPlayer(false);
		bot.gameObject.AddComponent<GarsaTroPlayerAutoLogic>();
		bot.PlayerInfo().Account = string.Empty;
		StandInServer.RefuseNextLogin("Login refused");

		Assert.True(RunUntil(() => GarsaTroManager.Instance.PlayerCount() == 0, 600));

		Assert.Equal(GarsaTroConst.PlayerState.LoginError, bot.PlayerInfo().PlayerState);
		// Unity's overloaded equality makes a destroyed object compare equal to null, even though
		// the test still holds the reference.
		Assert.True(bot == null);
		Assert.Equal(0, GarsaTroManager.Instance.OnlinePlayerCount);
	}
}
