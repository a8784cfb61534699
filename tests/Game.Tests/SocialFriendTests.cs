/*
 * Tests of the client's friend handling: each test feeds server replies through Reply and checks
 * the lists FriendLogic keeps, the requests NetworkFriend sends (read back with Sent) and the
 * alert texts shown. The constructor logs in as "me", runs FriendLogic.Init and then empties the
 * in-memory message and request lists, so every test starts with neither. Requests and messages
 * are stored per player and read back by a later Init, which several tests use to check what is
 * kept. Dispose puts back the player army that the lead test replaces.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Friends
public class SocialFriendTests : SocialTest
{
	/// <summary>
	/// Read when the test object is built, before any test swaps LobbyNetworkManager.playerArmy, so
	/// Dispose can restore it.
	/// </summary>
	readonly PlayerArmy savedArmy = LobbyNetworkManager.playerArmy;

	public SocialFriendTests()
	{
		LogIn();
		SetPlayer("me", "Me");
		// Init runs before the two Clear calls, so anything it loads from an earlier test's store
		// is dropped from memory.
		FriendLogic.Init();
		FriendLogic.friendMessages.m_messageList.Clear();
		FriendLogic.friendRequests.m_messageList.Clear();
	}

	public override void Dispose()
	{
		LobbyNetworkManager.playerArmy = savedArmy;
		base.Dispose();
	}

	/// <summary>
	/// The record shape the friend replies carry; level is fixed at 5, and offlineTime feeds the
	/// ordering checked in the sort test.
	/// </summary>
	static SFSObject Friend(string uuid, string nickname, bool online = false, int offlineTime = 0)
	{
		return Obj("uuid", uuid, "nickname", nickname, "level", 5, "online", online, "offlineTime", offlineTime);
	}

	static List<string> Uuids(List<FriendInfo> list)
	{
		// ConvertAll keeps list order, so the assertions also check the order of friends.
		return list.ConvertAll(f => f.uuid);
	}

	[Fact]
	public void TheFriendListReplyReplacesTheLocalList()
	{
		Reply("Sc_Friend_Info", Obj("friendInfo", Arr(Friend("a", "Ann"), Friend("b", "Bob"))));
		// A second info reply replaces the list rather than merging: after a and b, then c, only c
		// remains.
		Reply("Sc_Friend_Info", Obj("friendInfo", Arr(Friend("c", "Cid"))));

		Assert.Equal(new[] { "c" }, Uuids(FriendLogic.m_friendInfoList));
		Assert.True(FriendLogic.IsFriend("c"));
		Assert.False(FriendLogic.IsFriend("a"));
	}

	// A sender who is online also raises a reminder (Remind row of type 11).
	[Fact]
	public void ARequestFromAnotherPlayerIsKeptOncePerSenderAndSurvivesTheNextLogin()
	{
		AddRemindManager();
		Reply("Sc_Friend_Invite", Obj("me", false, "online", false, "friendinfo", Friend("a", "Ann")));
		Reply("Sc_Friend_Invite", Obj("me", false, "online", true, "friendinfo", Friend("b", "Bob")));
		// Ann's repeated invite adds no second entry, so the list stays a, b.
		Reply("Sc_Friend_Invite", Obj("me", false, "online", false, "friendinfo", Friend("a", "Ann")));
		Assert.Equal(new[] { "a", "b" }, FriendLogic.friendRequests.m_messageList.ConvertAll(m => m.uuid));

		// The login snapshot runs FriendLogic.Init, which reads the requests back from PlayerPrefs.
		FriendLogic.friendRequests.m_messageList.Clear();
		FriendLogic.Init();

		Assert.Equal(new[] { "a", "b" }, FriendLogic.friendRequests.m_messageList.ConvertAll(m => m.uuid));
		Assert.Equal("Ann", FriendLogic.friendRequests.m_messageList[0].friendInfo.nickname);
		Assert.True(FriendLogic.IsRequestValid("b"));
		// The message list was emptied in the constructor, so the count of 2 here comes from the
		// two requests.
		Assert.Equal(2, FriendLogic.GetFriendMessageNum());
	}

	// A nickname holding the save's separator '|' is kept with '_' in its place, so the requests still read back.
	[Fact]
	public void ARequestFromANicknameWithABarSurvivesTheNextLogin()
	{
		Reply("Sc_Friend_Invite", Obj("me", false, "online", false, "friendinfo", Friend("a", "A|nn")));
		Reply("Sc_Friend_Invite", Obj("me", false, "online", false, "friendinfo", Friend("b", "Bob")));

		FriendLogic.friendRequests.m_messageList.Clear();
		FriendLogic.Init();

		// After the reload the order is b then a, not the order the invites came in, so the
		// renamed nickname sits at index 1.
		Assert.Equal(new[] { "b", "a" }, FriendLogic.friendRequests.m_messageList.ConvertAll(m => m.uuid));
		Assert.Equal("A_nn", FriendLogic.friendRequests.m_messageList[1].friendInfo.nickname);
	}

	[Fact]
	public void MessagesKeepTheNewestTwentyAndArePerPlayer()
	{
		// Twenty-one messages u0 to u20; the list keeps the newest first, so u20 is at index 0, u1
		// at index 19 and u0 is dropped.
		for (int i = 0; i < 21; i++)
		{
			Reply("Sc_Friend_Message", Obj("message", Obj("uuid", "u" + i, "nickname", "N" + i, "messagetype", (int)FriendMessage.FriendMessageType.Confirm)));
		}
		Assert.Equal(20, FriendLogic.friendMessages.m_messageList.Count);
		Assert.Equal("u20", FriendLogic.friendMessages.m_messageList[0].uuid);
		Assert.Equal("u1", FriendLogic.friendMessages.m_messageList[19].uuid);

		// Another account on the same device reads its own (empty) store.
		SetPlayer("other", "Other");
		FriendLogic.Init();
		Assert.Empty(FriendLogic.friendMessages.m_messageList);
		// Switching back to "me" and running Init again reads the twenty stored messages back.
		SetPlayer("me", "Me");
		FriendLogic.Init();
		Assert.Equal(20, FriendLogic.friendMessages.m_messageList.Count);
	}

	/// <summary>
	/// When active is false, the other side deleted the friendship, which leaves one message; when
	/// it is true, the local player's own delete leaves none.
	/// </summary>
	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 0)]
	public void ADeleteRemovesTheFriendAndOnlyTheOtherSidesDeleteLeavesAMessage(bool active, int messages)
	{
		Reply("Sc_Friend_Info", Obj("friendInfo", Arr(Friend("a", "Ann"), Friend("b", "Bob"))));

		Reply("Sc_Friend_Delete", Obj("active", active, "uuid", "a", "nickname", "Ann"));

		Assert.Equal(new[] { "b" }, Uuids(FriendLogic.m_friendInfoList));
		Assert.Equal(messages, FriendLogic.friendMessages.m_messageList.Count);
	}

	[Fact]
	public void AConfirmFromTheOtherSideAddsTheFriendWithAMessage()
	{
		Reply("Sc_Friend_Confirm", Obj("result", (byte)0, "me", false, "friendinfo", Friend("a", "Ann")));
		// When "me" is true, the local player confirmed, so friend b is added without a message;
		// only a's confirm leaves one.
		Reply("Sc_Friend_Confirm", Obj("result", (byte)0, "me", true, "friendinfo", Friend("b", "Bob")));

		Assert.Equal(new[] { "a", "b" }, Uuids(FriendLogic.m_friendInfoList));
		Assert.Equal(new[] { "a" }, FriendLogic.friendMessages.m_messageList.ConvertAll(m => m.uuid));
	}

	[Theory]
	[InlineData(true, 10, null)]
	[InlineData(true, 3, 753)]
	[InlineData(false, 10, 941)]
	public void ASearchFindsOnlyPlayersPastTheTutorial(bool find, int tutorialStep, int? alert)
	{
		List<UILabel> alerts = AddAlerts();
		NetworkFriend.SearchOneFriend("Ann");
		Assert.Equal("Ann", Sent("Cs_Friend_Search_One").GetUtfString("name"));

		Reply("Sc_Friend_Search_One", Obj("find", find, "tutorialStep", tutorialStep, "friendinfo", Friend("a", "Ann")));

		if (alert == null)
		{
			Assert.Equal(new[] { "a" }, Uuids(FriendLogic.m_searchResult));
			Assert.Empty(Texts(alerts));
		}
		else
		{
			Assert.Empty(FriendLogic.m_searchResult);
			Assert.Equal(new[] { Global.GetString(alert.Value) }, Texts(alerts));
		}
	}

	[Theory]
	[InlineData(true, 0, 945)]
	[InlineData(false, 1, 953)]
	[InlineData(false, 5, 19529)]
	public void TheAnswerToOwnInviteTellsTheOutcome(bool ok, int result, int textId)
	{
		List<UILabel> alerts = AddAlerts();
		NetworkFriend.AddFriend("a");
		Assert.Equal("a", Sent("Cs_Friend_Add_New").GetUtfString("uuid"));

		// When "me" is true, the reply answers the local player's own invite: the alert text
		// depends on ok and result, and no request is stored.
		Reply("Sc_Friend_Invite", Obj("me", true, "ok", ok, "result", result));

		Assert.Equal(new[] { Global.GetString(textId) }, Texts(alerts));
		Assert.Empty(FriendLogic.friendRequests.m_messageList);
	}

	[Fact]
	public void GiftsSentToSeveralFriendsGoOutAsOneListAndStampEachFriend()
	{
		Reply("Sc_Friend_Info", Obj("friendInfo", Arr(Friend("a", "Ann"), Friend("b", "Bob"), Friend("c", "Cid"))));

		// The empty pieces of "a||b|" are dropped, so the request carries only a and b.
		NetworkFriend.SendSend("a||b|", true);
		ISFSObject sent = Sent("Cs_Friend_Send");
		Assert.Equal(new[] { "a", "b" }, sent.GetUtfStringArray("uuid"));
		Assert.True(sent.GetBool("isAll"));

		// When myself is true, sendtime 5000 is stamped on each listed uuid; when it is false, the
		// reply stamps gettime 6000 on c alone and leaves c's sendtime at 0.
		Reply("Sc_Friend_Send_Response", Obj("myself", true, "sendtime", 5000, "isAll", true, "uuid", new[] { "a", "b" }));
		Reply("Sc_Friend_Send_Response", Obj("myself", false, "sendtime", 6000, "uuid", "c"));

		Assert.Equal(5000, FriendLogic.GetFriendInfoByUuid("a").sendtime);
		Assert.Equal(5000, FriendLogic.GetFriendInfoByUuid("b").sendtime);
		Assert.Equal(0, FriendLogic.GetFriendInfoByUuid("c").sendtime);
		Assert.Equal(6000, FriendLogic.GetFriendInfoByUuid("c").gettime);

		// The get response resets the stamped gettime to 0.
		Reply("Sc_Friend_Send_Get_Response", Obj("uuid", new[] { "c" }, "isAll", false));
		Assert.Equal(0, FriendLogic.GetFriendInfoByUuid("c").gettime);
	}

	[Fact]
	public void OnlineFriendsSortFirstThenTheMostRecentlyOffline()
	{
		// The online friend comes first, then offlineTime 900 before 100.
		Reply("Sc_Friend_Info", Obj("friendInfo", Arr(Friend("old", "Old", false, 100), Friend("new", "New", false, 900), Friend("on", "On", true))));

		Reply("Sc_Friend_SPChange", Obj("uuid", "new", "sp", 42));

		Assert.Equal(new[] { "on", "new", "old" }, Uuids(FriendLogic.m_friendInfoList));
		Assert.Equal(42, FriendLogic.GetFriendInfoByUuid("new").sp);

		Reply("Sc_Friend_Logout", Obj("uuid", "on"));
		Assert.False(FriendLogic.GetFriendInfoByUuid("on").online);
	}

	[Fact]
	public void AFriendLeadingOneOfTheArmiesSortsFirst()
	{
		Reply("Sc_Friend_Info", Obj("friendInfo", Arr(Friend("on", "On", true), Friend("old", "Old", false, 100))));
		// The request carries the friend and the army slot, 2.
		NetworkFriend.LeadFriend("old", 2);
		ISFSObject sent = Sent("Cs_Friend_Lead");
		Assert.Equal("old", sent.GetUtfString("uuid"));
		Assert.Equal(2, sent.GetInt("slot"));

		// The server's answer: the player's army now carries the friend.
		NwSlgArmy army = new NwSlgArmy();
		army.m_uuid = "old";
		// A new army whose m_uuid is "old" stands for an army led by that friend, so the success
		// reply sorts old ahead of the online friend.
		LobbyNetworkManager.playerArmy = new PlayerArmy();
		LobbyNetworkManager.playerArmy.FromSFSArray(Arr(army.ToSFSObject()));
		Reply("Sc_Friend_Lead", Obj("success", true));

		Assert.Equal(new[] { "old", "on" }, Uuids(FriendLogic.m_friendInfoList));
	}
}
