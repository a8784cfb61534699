/*
 * Checks server chat polling, whisper sending and the saved whisper history, and checks that
 * activity lists arriving as chat messages replace the server activities. The constructor logs in
 * as player me and resets the last server chat id to -1, so each test starts with nothing
 * received.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Chat and whisper
public class SocialChatTests : SocialTest
{
	public SocialChatTests()
	{
		LogIn();
		SetPlayer("me", "Me");
		// -1 is the id the first poll sends.
		LobbyNetworkManager.playerMisc.serverChatMsgId = -1;
	}

	[Fact]
	public void TheNextServerChatPollAsksFromTheLastIdReceived()
	{
		NetworkChatMsg.SendServerChat("hello all");
		Assert.Equal("hello all", Sent("Cs_Server_Chat").GetUtfString("content"));

		NetworkChatMsg.SendGetServerChat();
		Assert.Equal(-1, Sent("Cs_Server_Chat_Get").GetInt("msgId"));

		// The reply comes under the command string the code registers: Cs_Server_Chat_Response.
		Reply("Cs_Server_Chat_Response", Obj("ok", true, "isMyMsg", false, "lastMsgId", 57, "msgArray", Arr()));
		// The second poll must carry the lastMsgId taken from the reply.
		NetworkChatMsg.SendGetServerChat();

		Assert.Equal(57, Sent("Cs_Server_Chat_Get").GetInt("msgId"));
	}

	[Fact]
	public void ARefusedServerChatWarnsAndKeepsTheLastId()
	{
		List<UILabel> alerts = AddAlerts();
		LobbyNetworkManager.playerMisc.serverChatMsgId = 12;

		// A refused reply raises the alert, and its lastMsgId of 99 is not stored.
		Reply("Cs_Server_Chat_Response", Obj("ok", false, "lastMsgId", 99));

		Assert.Equal(new[] { Global.GetString(19537) }, Texts(alerts));
		Assert.Equal(12, LobbyNetworkManager.playerMisc.serverChatMsgId);
	}

	[Fact]
	public void AServerActivityChatMessageReplacesTheActivities()
	{
		Global.SetLoginTime(5000);
		Reply("Sc_Chat_Msg", Obj("type", (int)NetworkChatMsg.ChatMsgType.SERVER_ACTIVITY, "msg", "",
			"activity", Arr(Obj("type", (int)Global.ActivityType.ServerStop, "index", 3, "startTime", 4000, "endTime", 9000))));

		Assert.Equal(3, LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.ServerStop).index);

		// An empty activity array clears every activity held.
		Reply("Sc_Chat_Msg", Obj("type", (int)NetworkChatMsg.ChatMsgType.SERVER_ACTIVITY, "msg", "", "activity", Arr()));
		Assert.Empty(LobbyNetworkManager.serverActivityManager.GetAllActivities());
	}

	[Fact]
	public void AWhisperGoesOutWithoutTheHistorySeparator()
	{
		// Every '|' is stripped, so "a|b||c" goes out as "abc".
		NetworkWhisper.SendWhisper("u2", "a|b||c", "Pal");

		ISFSObject sent = Sent("Cs_Whisper");
		Assert.Equal("u2", sent.GetUtfString("uuid"));
		Assert.Equal("abc", sent.GetUtfString("content"));
		Assert.Equal("Pal", sent.GetUtfString("nickname"));
	}

	[Fact]
	public void TheWhisperHistoryKeepsTheNewestFiftyPerPlayerAndIsSavedPerAccount()
	{
		NetworkWhisper.WhisperDataList.Clear();
		// 51 messages go to one player, so the oldest (m0) is dropped. The type alternates with
		// i%2, which gives m1 type 1.
		for (int i = 0; i < 51; i++)
		{
			NetworkWhisper.AddContentToWhisperData("u2", "m" + i, 1000 + i, i % 2);
		}
		NetworkWhisper.AddContentToWhisperData("u3", "hi", 2000, 1);

		// Memory is cleared before loading, so the assertions read what was saved, not what was
		// held.
		NetworkWhisper.WhisperDataList.Clear();
		PlayerSetting.LoadWhispers();

		NetworkWhisper.WhisperData pal = NetworkWhisper.FindWhisperContents("u2");
		Assert.Equal(50, pal.contents.Count);
		Assert.Equal("m1", pal.contents[0]);
		Assert.Equal(1001, pal.time[0]);
		Assert.Equal(1, pal.type[0]);
		Assert.Equal("m50", pal.contents[49]);
		Assert.Equal(new[] { "hi" }, NetworkWhisper.FindWhisperContents("u3").contents);

		// Another account loads nothing, which shows the history is kept per account.
		SetPlayer("other", "Other");
		PlayerSetting.LoadWhispers();
		Assert.Empty(NetworkWhisper.WhisperDataList);
	}
}
