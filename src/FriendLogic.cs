/*
 * Keeps the client's friend state in static fields: the friend list, search results, a message
 * inbox and a request inbox. The Handle* methods parse server SFSObject payloads into FriendInfo
 * or FriendMessage objects. They merge those objects into the lists through UpdateFriendList,
 * AddFriend, RemoveFriend, AddMessage or AddRequest, and then refresh whichever UI managers are
 * active. The two inboxes are saved through PlayerSetting after each change. Init clears the lists
 * and reloads the saved inboxes, so calling it later throws away anything received before.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class FriendLogic
{
	/// <summary>
	/// Friend list that IsFriend, GetFriendInfoByUuid and SortFriendList read; HandleGetFriendInfo
	/// replaces it whole, other handlers patch entries.
	/// </summary>
	public static List<FriendInfo> m_friendInfoList = new List<FriendInfo>();

	/// <summary>
	/// Search results, replaced by HandleSearchRandom and HandleSearchOne and emptied by
	/// ClearSearch.
	/// </summary>
	public static List<FriendInfo> m_searchResult = new List<FriendInfo>();

	/// <summary>
	/// Newest first; AddMessage keeps it at no more than FriendMessages.MAX_MESSAGE_NUM entries.
	/// </summary>
	public static FriendMessages friendMessages = new FriendMessages();

	/// <summary>
	/// Newest first, with at most one entry per uuid because AddRequest drops older ones from the
	/// same sender.
	/// </summary>
	public static FriendMessages friendRequests = new FriendMessages();

	/// <summary>
	/// Within this class it is only cleared, in Init.
	/// </summary>
	public static List<string> sendAddUUID = new List<string>();

	/// <summary>
	/// The two inboxes are not cleared here; their contents are left to the PlayerSetting load
	/// calls.
	/// </summary>
	public static void Init()
	{
		m_friendInfoList.Clear();
		m_searchResult.Clear();
		PlayerSetting.LoadFriendMessage();
		PlayerSetting.LoadFriendRequest();
		sendAddUUID.Clear();
	}

	/// <summary>
	/// Updates the first entry that matches, with no UI refresh; callers refresh. offlineTime is
	/// stamped on login as well as logout, but SortFriendList reads it only for friends who are
	/// offline.
	/// </summary>
	public static void ChangeFriendOnlineState(string friendUUID, bool online)
	{
		if (!string.IsNullOrEmpty(friendUUID))
		{
			foreach (FriendInfo friendInfo in m_friendInfoList)
			{
				if (friendInfo.uuid.Equals(friendUUID))
				{
					friendInfo.online = online;
					friendInfo.offlineTime = (int)Global.GetCurServerTime();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Linear scan of m_friendInfoList; null or empty uuid gives false.
	/// </summary>
	public static bool IsFriend(string friendUUID)
	{
		bool result = false;
		if (!string.IsNullOrEmpty(friendUUID))
		{
			foreach (FriendInfo friendInfo in m_friendInfoList)
			{
				if (friendInfo.uuid.Equals(friendUUID))
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Invalid messages are dropped without saving. Each call adds one entry, so removing one from
	/// the tail keeps the cap: with a cap of N and N stored, the insert makes N+1 and the oldest is
	/// removed. The UI is refreshed first, then the inbox is saved.
	/// </summary>
	public static void AddMessage(FriendMessage message)
	{
		if (message.IsValidMessage())
		{
			friendMessages.m_messageList.Insert(0, message);
			if (friendMessages.m_messageList.Count > FriendMessages.MAX_MESSAGE_NUM)
			{
				friendMessages.m_messageList.RemoveAt(friendMessages.m_messageList.Count - 1);
			}
			if (UiAllyManager.Active)
			{
				UiAllyManager.Active.UpdateLists();
			}
			if ((UnityEngine.Object)UiSlgManager.Active != (UnityEngine.Object)null && UiSlgManager.Active.gameObject.activeInHierarchy)
			{
				UiSlgManager.Active.RefreshAllyReminder();
			}
			PlayerSetting.SaveFriendMessage();
		}
	}

	/// <summary>
	/// True if any stored request from this uuid still passes IsValidRequest.
	/// </summary>
	public static bool IsRequestValid(string uuid)
	{
		for (int num = friendRequests.m_messageList.Count - 1; num >= 0; num--)
		{
			if (friendRequests.m_messageList[num].uuid.Equals(uuid) && friendRequests.m_messageList[num].IsValidRequest())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Scans backwards so that RemoveAt does not shift entries that are not yet checked, which
	/// removes every earlier request from the same uuid. No cap or validity check applies, unlike
	/// AddMessage.
	/// </summary>
	public static void AddRequest(FriendMessage message)
	{
		for (int num = friendRequests.m_messageList.Count - 1; num >= 0; num--)
		{
			if (friendRequests.m_messageList[num].uuid.Equals(message.uuid))
			{
				friendRequests.m_messageList.RemoveAt(num);
			}
		}
		friendRequests.m_messageList.Insert(0, message);
		if (UiAllyManager.Active)
		{
			UiAllyManager.Active.UpdateLists();
		}
		if ((UnityEngine.Object)UiSlgManager.Active != (UnityEngine.Object)null && UiSlgManager.Active.gameObject.activeInHierarchy)
		{
			UiSlgManager.Active.RefreshAllyReminder();
		}
		PlayerSetting.SaveFriendRequest();
	}

	/// <summary>
	/// An index outside the list does nothing, with no save and no refresh. Unlike AddRequest, it
	/// saves before refreshing the UI.
	/// </summary>
	public static void RemoveRequest(int idx)
	{
		if (friendRequests.m_messageList.Count > idx && 0 <= idx)
		{
			friendRequests.m_messageList.RemoveAt(idx);
			PlayerSetting.SaveFriendRequest();
			if (UiAllyManager.Active)
			{
				UiAllyManager.Active.UpdateLists();
			}
			if ((UnityEngine.Object)UiSlgManager.Active != (UnityEngine.Object)null && UiSlgManager.Active.gameObject.activeInHierarchy)
			{
				UiSlgManager.Active.RefreshAllyReminder();
			}
		}
	}

	public static void ClearSearch()
	{
		m_searchResult.Clear();
		if (UiAllyManager.Active)
		{
			UiAllyManager.Active.UpdateLists();
		}
	}

	/// <summary>
	/// Replaces dest with exactly one entry, used for single search hits.
	/// </summary>
	public static void UpdateFriendList(FriendInfo info, List<FriendInfo> dest)
	{
		dest.Clear();
		dest.Add(info);
		if (UiAllyManager.Active)
		{
			UiAllyManager.Active.UpdateLists();
		}
		if (UiRaidHistory.Active)
		{
			UiRaidHistory.Active.RefreshRaidList();
		}
		if (UIChannelManager.Active)
		{
			UIChannelManager.Active.UpdateUi();
		}
	}

	/// <summary>
	/// dest is cleared before source is copied, so passing the same list as both leaves it empty.
	/// </summary>
	public static void UpdateFriendList(List<FriendInfo> source, List<FriendInfo> dest)
	{
		dest.Clear();
		dest.AddRange(source.ToArray());
		if (UiAllyManager.Active)
		{
			UiAllyManager.Active.UpdateLists();
		}
		if (UiRaidHistory.Active)
		{
			UiRaidHistory.Active.RefreshRaidList();
		}
		if (UIChannelManager.Active)
		{
			UIChannelManager.Active.UpdateUi();
		}
	}

	/// <summary>
	/// A null source returns before any UI refresh. Otherwise each entry is merged by uuid and the
	/// UI is refreshed once at the end.
	/// </summary>
	public static void AddFriends(List<FriendInfo> source, List<FriendInfo> dest)
	{
		if (source == null)
		{
			return;
		}
		for (int i = 0; i < source.Count; i++)
		{
			AddFriendSub(source[i], dest);
		}
		if (UiAllyManager.Active)
		{
			UiAllyManager.Active.UpdateLists();
		}
		if (UiRaidHistory.Active)
		{
			UiRaidHistory.Active.RefreshRaidList();
		}
		if (UIChannelManager.Active)
		{
			UIChannelManager.Active.UpdateUi();
		}
	}

	public static void AddFriend(FriendInfo info, List<FriendInfo> dest)
	{
		AddFriendSub(info, dest);
		if (UiAllyManager.Active)
		{
			UiAllyManager.Active.UpdateLists();
		}
		if (UiRaidHistory.Active)
		{
			UiRaidHistory.Active.RefreshRaidList();
		}
		if (UIChannelManager.Active)
		{
			UIChannelManager.Active.UpdateUi();
		}
	}

	/// <summary>
	/// Merges by uuid. A match is replaced in place and keeps its position; otherwise the entry is
	/// appended. With dest [A,B]: a new B gives [A,B'], and C gives [A,B,C]. A null info is
	/// ignored.
	/// </summary>
	private static void AddFriendSub(FriendInfo info, List<FriendInfo> dest)
	{
		if (info == null)
		{
			return;
		}
		for (int i = 0; i < dest.Count; i++)
		{
			if (dest[i].uuid.Equals(info.uuid))
			{
				dest[i] = info;
				return;
			}
		}
		dest.Add(info);
	}

	/// <summary>
	/// The loop has no break, so when several entries share the uuid the last one is removed. With
	/// no match, null is passed on and nothing happens, not even a UI refresh.
	/// </summary>
	public static void RemoveFriend(string uuid, List<FriendInfo> dest)
	{
		if (string.IsNullOrEmpty(uuid))
		{
			return;
		}
		FriendInfo friendInfo = null;
		for (int i = 0; i < dest.Count; i++)
		{
			if (dest[i].uuid.Equals(uuid))
			{
				friendInfo = dest[i];
			}
		}
		RemoveFriend(friendInfo, dest);
	}

	/// <summary>
	/// Removes by reference. The UI is still refreshed when item is non-null but not in dest.
	/// </summary>
	public static void RemoveFriend(FriendInfo item, List<FriendInfo> dest)
	{
		if (item != null)
		{
			if (dest.Contains(item))
			{
				dest.Remove(item);
			}
			if (UiAllyManager.Active)
			{
				UiAllyManager.Active.UpdateLists();
			}
			if (UiRaidHistory.Active)
			{
				UiRaidHistory.Active.RefreshRaidList();
			}
			if (UIChannelManager.Active)
			{
				UIChannelManager.Active.RefreshLordChatList();
				UIChannelManager.Active.RefreshLordChooseList();
			}
		}
	}

	/// <summary>
	/// Searches only m_friendInfoList and returns the first match, or null for an unknown or null
	/// uuid.
	/// </summary>
	public static FriendInfo GetFriendInfoByUuid(string uuid)
	{
		for (int i = 0; i < m_friendInfoList.Count; i++)
		{
			if (m_friendInfoList[i].uuid.Equals(uuid))
			{
				return m_friendInfoList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Appends one new FriendInfo per array element and does not clear friendInfoList first.
	/// </summary>
	private static void ReadFriendInfoList(ISFSArray _data, List<FriendInfo> friendInfoList)
	{
		for (int i = 0; i < _data.Size(); i++)
		{
			ISFSObject item = _data.GetSFSObject(i);
			FriendInfo friendInfo = new FriendInfo();
			friendInfo.FromSFSObject(item);
			friendInfoList.Add(friendInfo);
		}
	}

	/// <summary>
	/// Full friend-list load: the list is replaced, so an empty array empties it. The first entry
	/// is also kept in NetworkFriendDebug.
	/// </summary>
	public static void HandleGetFriendInfo(ISFSObject dt)
	{
		ISFSArray friendArray = dt.GetSFSArray("friendInfo");
		List<FriendInfo> friendInfoList = new List<FriendInfo>();
		ReadFriendInfoList(friendArray, friendInfoList);
		if (friendInfoList.Count > 0)
		{
			NetworkFriendDebug.friendInfo = friendInfoList[0];
		}
		UpdateFriendList(friendInfoList, m_friendInfoList);
		if (DebugController.Inst.friendDebug)
		{
			Debug.Log("HandleGetFriendInfo " + dt.GetDump());
		}
	}

	public static void HandleSearchRandom(ISFSObject dt)
	{
		ISFSArray friendArray = dt.GetSFSArray("friendInfo");
		List<FriendInfo> friendInfoList = new List<FriendInfo>();
		ReadFriendInfoList(friendArray, friendInfoList);
		UpdateFriendList(friendInfoList, m_searchResult);
		if (DebugController.Inst.friendDebug)
		{
			Debug.Log("HandleSearchRandom " + dt.GetDump());
		}
	}

	/// <summary>
	/// A hit needs both "find" true and "tutorialStep" equal to 10. A hit goes to the guild invite
	/// window if it is showing, otherwise it becomes the only search result. The object key here is
	/// "friendinfo", in lower case, unlike the "friendInfo" array key.
	/// </summary>
	public static void HandleSearchOne(ISFSObject dt)
	{
		bool found = dt.GetBool("find");
		int tutorialStep = dt.GetInt("tutorialStep");
		bool flag = 10 == tutorialStep;
		if (found && flag)
		{
			FriendInfo friendInfo = new FriendInfo();
			friendInfo.FromSFSObject(dt.GetSFSObject("friendinfo"));
			if (UIGuildInvite.Active != null && UIGuildInvite.Active.gameObject.activeInHierarchy)
			{
				UIGuildInvite.Active.UpdateSearchInfo(friendInfo);
			}
			else
			{
				NetworkFriendDebug.friendInfo = friendInfo;
				UpdateFriendList(friendInfo, m_searchResult);
			}
		}
		else if (UIGuildInvite.Active != null && UIGuildInvite.Active.gameObject.activeInHierarchy)
		{
			UIGuildInvite.Active.UpdateSearchInfo(null);
		}
		else
		{
			if (UiAllyManager.Active)
			{
				UiAllyManager.Active.UpdateLists();
			}
			// Here the hit condition failed: not found gives string 941, and found with
			// tutorialStep not 10 gives 753. m_searchResult keeps its previous contents.
			int num = (!found || flag) ? 941 : 753;
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(num), DataTables.GameConst.Color_Red_Negative);
		}
		if (DebugController.Inst.friendDebug)
		{
			Debug.Log("HandleSearchOne " + dt.GetDump());
		}
	}

	/// <summary>
	/// "me" false means another player's invite arrived. "me" true carries the outcome of the
	/// player's own invite.
	/// </summary>
	public static void HandleInvite(ISFSObject dt)
	{
		bool isMe = dt.GetBool("me");
		if (!isMe)
		{
			FriendInfo friendInfo = new FriendInfo();
			friendInfo.FromSFSObject(dt.GetSFSObject("friendinfo"));
			NetworkFriendDebug.friendInfo = friendInfo;
			FriendMessage friendMessage = new FriendMessage();
			friendMessage.FromFriendInfo(friendInfo, FriendMessage.FriendMessageType.Invite);
			// The invite is stored as a request, replacing any earlier request from the same
			// player. A remind is added only when the payload marks the sender online.
			AddRequest(friendMessage);
			if (dt.GetBool("online"))
			{
				UIRemindManager.Active.AddTriggerRemind(RemindConditionType.FRIEND_REQUIRE, friendInfo.uuid);
			}
			if (DebugController.Inst.friendDebug)
			{
				Debug.Log("HandleInvite " + dt.GetDump());
			}
		}
		else
		{
			bool ok = dt.GetBool("ok");
			if (ok)
			{
				UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(945), Color.cyan);
			}
			else
			{
				int result = dt.GetInt("result");
				// Codes 4 to 6 share one message; any code not listed shows nothing.
				switch (result)
				{
				case 1:
					UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(953), Color.red);
					break;
				case 3:
					UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(955), Color.red);
					break;
				case 4:
				case 5:
				case 6:
					UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19529), Color.red);
					break;
				case 7:
					UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(753), Color.red);
					break;
				}
			}
		}
	}

	public static void HandleConfirm(ISFSObject dt)
	{
		// friendinfo is parsed before result is checked so that result 2 can put the nickname into
		// the %s of its message.
		byte result = dt.GetByte("result");
		FriendInfo friendInfo = new FriendInfo();
		friendInfo.FromSFSObject(dt.GetSFSObject("friendinfo"));
		if (result == 0)
		{
			AddFriend(friendInfo, m_friendInfoList);
			bool isMe = dt.GetBool("me");
			// Only the side that did not send the confirm gets a Confirm message; both sides merge
			// the friend. Results other than 0 to 3 only reach the debug log.
			if (!isMe)
			{
				FriendMessage friendMessage = new FriendMessage();
				friendMessage.FromFriendInfo(friendInfo, FriendMessage.FriendMessageType.Confirm);
				AddMessage(friendMessage);
			}
		}
		else if (result == 1)
		{
			UIGlobalManager.Active.AddAndShowWarningDialog(Global.GetString(957), Global.GetString(953));
		}
		else if (result == 2)
		{
			UIGlobalManager.Active.AddAndShowWarningDialog(Global.GetString(957), Global.GetString(954).Replace("%s", friendInfo.nickname));
		}
		else if (result == 3)
		{
			UIGlobalManager.Active.AddAndShowWarningDialog(Global.GetString(957), Global.GetString(955));
		}
		if (DebugController.Inst.friendDebug)
		{
			Debug.Log("HandleConfirm " + dt.GetDump());
		}
	}

	public static void HandleDelete(ISFSObject dt)
	{
		bool active = dt.GetBool("active");
		string uuid = dt.GetUtfString("uuid");
		string nickname = dt.GetUtfString("nickname");
		// A Delete message is added only when "active" is false and both uuid and nickname are
		// present. Removal is tried in every case; RemoveFriend ignores an empty uuid.
		if (!active && !string.IsNullOrEmpty(uuid) && !string.IsNullOrEmpty(nickname))
		{
			FriendMessage friendMessage = new FriendMessage();
			friendMessage.FromFriendDelete(uuid, nickname, active);
			AddMessage(friendMessage);
		}
		RemoveFriend(uuid, m_friendInfoList);
		if (DebugController.Inst.friendDebug)
		{
			Debug.Log("HandleDelete " + dt.GetDump());
		}
	}

	public static void HandleMessage(ISFSObject dt)
	{
		FriendMessage friendMessage = new FriendMessage();
		friendMessage.FromSFSObject(dt.GetSFSObject("message"));
		AddMessage(friendMessage);
		if (DebugController.Inst.friendDebug)
		{
			Debug.Log("HandleMessage " + dt.GetDump());
		}
	}

	/// <summary>
	/// On success the list is re-sorted so that its order follows the army list that the sort
	/// reads.
	/// </summary>
	public static void HandleLead(ISFSObject dt)
	{
		bool success = dt.GetBool("success");
		if (success)
		{
			SortFriendList();
			if (UiAllyManager.Active)
			{
				UiAllyManager.Active.UpdateLists();
			}
		}
		if (DebugController.Inst.friendDebug)
		{
			Debug.Log("HandleLead " + dt.GetDump());
		}
	}

	/// <summary>
	/// Merges the updated entry by uuid, replacing the stored one in place.
	/// </summary>
	public static void HandleFavor(ISFSObject dt)
	{
		FriendInfo friendInfo = new FriendInfo();
		friendInfo.FromSFSObject(dt.GetSFSObject("friendinfo"));
		NetworkFriendDebug.friendInfo = friendInfo;
		AddFriend(friendInfo, m_friendInfoList);
		if (DebugController.Inst.friendDebug)
		{
			Debug.Log("HandleFavor " + dt.GetDump());
		}
	}

	public static void HandleFriendLogin(ISFSObject dt)
	{
		string uuid = dt.GetUtfString("uuid");
		ChangeFriendOnlineState(uuid, true);
		if (UiAllyManager.Active)
		{
			UiAllyManager.Active.UpdateLists();
		}
	}

	public static void HandleFriendLogout(ISFSObject dt)
	{
		string uuid = dt.GetUtfString("uuid");
		ChangeFriendOnlineState(uuid, false);
		if (UiAllyManager.Active)
		{
			UiAllyManager.Active.UpdateLists();
		}
		if (UIChannelManager.Active)
		{
			UIChannelManager.Active.RefreshLordChatList();
			UIChannelManager.Active.RefreshLordChooseList();
		}
	}

	/// <summary>
	/// Both this and HandleFriendLSChange re-sort even when the uuid is unknown, and neither
	/// refreshes the UI. The comparer reads only army position, online state and offlineTime.
	/// </summary>
	public static void HandleFriendSPChange(ISFSObject dt)
	{
		string uuid = dt.GetUtfString("uuid");
		FriendInfo friendInfoByUuid = GetFriendInfoByUuid(uuid);
		if (friendInfoByUuid != null)
		{
			friendInfoByUuid.sp = dt.GetInt("sp");
		}
		SortFriendList();
	}

	public static void HandleFriendLSChange(ISFSObject dt)
	{
		string uuid = dt.GetUtfString("uuid");
		FriendInfo friendInfoByUuid = GetFriendInfoByUuid(uuid);
		if (friendInfoByUuid != null)
		{
			// The payload key "ls" is stored in troopcount.
			friendInfoByUuid.troopcount = dt.GetInt("ls");
		}
		SortFriendList();
	}

	/// <summary>
	/// List.Sort is not stable, so friends that compare equal, such as two online friends not in
	/// the army, may swap places.
	/// </summary>
	public static void SortFriendList()
	{
		m_friendInfoList.Sort(SortFriendList);
	}

	/// <summary>
	/// Order: friends in the army come first, by army index; then online friends; then offline
	/// friends, most recent offlineTime first. Examples: a in slot 2 and b in slot 0 gives 1, so b
	/// comes first. a outside the army and b in slot 1 gives 1. Both outside, a online and b
	/// offline, gives -1. Both offline with offlineTime 100 for a and 200 for b gives
	/// 200.CompareTo(100) = 1, so b comes first.
	/// </summary>
	private static int SortFriendList(FriendInfo a, FriendInfo b)
	{
		int num = FriendIndexInArmy(a);
		int num2 = FriendIndexInArmy(b);
		if (0 <= num)
		{
			if (0 <= num2)
			{
				return num.CompareTo(num2);
			}
			return -1;
		}
		if (0 <= num2)
		{
			return 1;
		}
		if (a.online)
		{
			if (b.online)
			{
				return 0;
			}
			return -1;
		}
		if (b.online)
		{
			return 1;
		}
		return b.offlineTime.CompareTo(a.offlineTime);
	}

	/// <summary>
	/// Returns the index of the first army whose m_uuid equals the friend's uuid, or -1. The army
	/// list is fetched again on every call.
	/// </summary>
	private static int FriendIndexInArmy(FriendInfo info)
	{
		List<NwSlgArmy> armyList = LobbyNetworkManager.playerArmy.GetArmyList();
		for (int i = 0; i < armyList.Count; i++)
		{
			if (armyList[i].m_uuid == info.uuid)
			{
				return i;
			}
		}
		return -1;
	}

	public static void HandleSend(ISFSObject dt)
	{
		bool myself = dt.GetBool("myself");
		int sendTime = dt.GetInt("sendtime");
		bool isAll = dt.GetBool("isAll");
		// "myself" true: the player sent to the listed uuids, and sendtime is set on each one that
		// is known. A null or empty array does nothing. A single send plays the effect for the
		// first uuid; a send to all hands the whole array to HandleSendAll.
		if (myself)
		{
			string[] uuids = dt.GetUtfStringArray("uuid");
			if (uuids != null && uuids.Length > 0)
			{
				for (int i = 0; i < uuids.Length; i++)
				{
					FriendInfo friendInfoByUuid = GetFriendInfoByUuid(uuids[i]);
					if (friendInfoByUuid != null)
					{
						friendInfoByUuid.sendtime = sendTime;
					}
				}
				if (UiAllyManager.Active)
				{
					UiAllyManager.Active.UpdateLists();
				}
				if (!isAll)
				{
					if (UiAllyManager.Active)
					{
						UiAllyManager.Active.PlaySendRewardEffect(uuids[0]);
					}
				}
				else if (UiAllyManager.Active)
				{
					UiAllyManager.Active.HandleSendAll(uuids);
				}
			}
		}
		else
		{
			// Another player sent to this one: gettime is set on that friend and the reward
			// reminder is refreshed.
			string uuid = dt.GetUtfString("uuid");
			FriendInfo friendInfoByUuid2 = GetFriendInfoByUuid(uuid);
			if (friendInfoByUuid2 != null)
			{
				friendInfoByUuid2.gettime = sendTime;
			}
			if (UiAllyManager.Active)
			{
				UiAllyManager.Active.UpdateLists();
			}
			if (UiAllyManager.Active)
			{
				UiAllyManager.Active.RefreshRewardReminder();
			}
		}
	}

	/// <summary>
	/// Collection: gettime is reset to 0 for each known uuid. A null or empty array does nothing.
	/// </summary>
	public static void HandleSendGet(ISFSObject dt)
	{
		string[] uuids = dt.GetUtfStringArray("uuid");
		bool isAll = dt.GetBool("isAll");
		if (uuids != null && uuids.Length > 0)
		{
			for (int i = 0; i < uuids.Length; i++)
			{
				FriendInfo friendInfoByUuid = GetFriendInfoByUuid(uuids[i]);
				if (friendInfoByUuid != null)
				{
					friendInfoByUuid.gettime = 0;
				}
			}
			if (UiAllyManager.Active)
			{
				UiAllyManager.Active.UpdateLists();
			}
			if (!isAll)
			{
				if (UiAllyManager.Active)
				{
					UiAllyManager.Active.PlayGetRewardEffect(uuids[0]);
				}
			}
			else if (UiAllyManager.Active)
			{
				UiAllyManager.Active.HandleGetAll(uuids);
			}
		}
	}

	/// <summary>
	/// Every stored request counts, whatever its validity; messages count only when valid and
	/// unread. Example: 2 requests and 5 messages, 3 of them valid and unread, gives 5.
	/// </summary>
	public static int GetFriendMessageNum()
	{
		int count = friendRequests.m_messageList.Count;
		int num = 0;
		for (int i = 0; i < friendMessages.m_messageList.Count; i++)
		{
			FriendMessage friendMessage = friendMessages.m_messageList[i];
			if (friendMessage.IsValidMessage() && !friendMessage.isRead)
			{
				num++;
			}
		}
		return count + num;
	}
}
