/*
 * Debug key input and network calls for the friend feature. NetworkFriendDebug hooks into
 * LobbyNetworkManager.debugDelegate and, while the friendDebug flag is on, maps number-key presses
 * to UI screens or a lead request. NetworkFriend.Init registers FriendLogic methods as the
 * handlers for each server friend message, so Init belongs before any request whose reply must be
 * handled. Each send method packs its arguments into an SFSObject under fixed keys and passes it
 * to LobbyNetworkManager.SendSfsMessage. The only state shared with other code is
 * FriendLogic.sendAddUUID, which the uuid overload of AddFriend fills.
 */
using UnityEngine;

using System;
using Sfs2X.Entities.Data;


/// <summary>
/// Debug hook run through LobbyNetworkManager.debugDelegate; it does nothing unless friendDebug is
/// enabled.
/// </summary>
public class NetworkFriendDebug
{
    /// <summary>
    /// Public and static; the Alpha7 key in DebugProcess reads its uuid and sends a lead request
    /// for that friend with slot 2.
    /// </summary>
    public static FriendInfo friendInfo = null;
    #region Debugction
    public static void Init()
    {
        // The += subscription means a second Init call adds DebugProcess again, so it would then
        // run twice each time the delegate is invoked.
        LobbyNetworkManager.debugDelegate += DebugProcess;
    }

    public static void DebugProcess()
    {
        // The flag is read on every call, so turning friendDebug on or off takes effect without
        // subscribing again.
        if (!DebugController.Inst.friendDebug)
        {
            return;
        }

        // Only the first matching key in the chain acts in a given call.
        if (GameInput.OnKeyReleased(KeyCode.Alpha1))
        {
            UIManager.Active.SetUIActive(22, 26, 1);
        }
        else if (GameInput.OnKeyReleased(KeyCode.Alpha2))
        {
            UIManager.Active.SetUIActive(21, 17, 1);
        }
        else if (GameInput.OnKeyReleased(KeyCode.Alpha3))
        {
            UIManager.Active.SetUIActive(19, 12, 1);
        }
        else if (GameInput.OnKeyReleased(KeyCode.Alpha4))
        {
            UIManager.Active.SetUIActive(6, 4, 1);
        }
        else if (GameInput.OnKeyReleased(KeyCode.Alpha5))
        {
        }
        else if (GameInput.OnKeyReleased(KeyCode.Alpha6))
        {
            UIManager.Active.SetUIActive(18, 22, 1);
        }
        else if (GameInput.OnKeyPressed(KeyCode.Alpha7))
        {
            // This uses OnKeyPressed, unlike the other keys. It dereferences friendInfo, which
            // starts as null and is not set in this class.
            NetworkFriend.LeadFriend(friendInfo.uuid, 2);
        }
    }
    #endregion
}

/// <summary>
/// Sends friend requests, while the registered FriendLogic handlers process the server replies.
/// </summary>
public class NetworkFriend
{
    #region 注册网络返回函数
    /// <summary>
    /// Every handler here lives in FriendLogic; NetworkFriend keeps no reply state of its own.
    /// </summary>
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Info, FriendLogic.HandleGetFriendInfo);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Search_Random, FriendLogic.HandleSearchRandom);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Search_One, FriendLogic.HandleSearchOne);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Invite, FriendLogic.HandleInvite);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Confirm, FriendLogic.HandleConfirm);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Delete, FriendLogic.HandleDelete);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Message, FriendLogic.HandleMessage);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Lead, FriendLogic.HandleLead);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_FriendFavor, FriendLogic.HandleFavor);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Login, FriendLogic.HandleFriendLogin);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Logout, FriendLogic.HandleFriendLogout);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_SPChange, FriendLogic.HandleFriendSPChange);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_LSChange, FriendLogic.HandleFriendLSChange);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Send_Response, FriendLogic.HandleSend);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Friend_Send_Get_Response, FriendLogic.HandleSendGet);
    }
    #endregion
    #region  网络发送函数
    public static void GetFriendInfo()
    {
        // The request carries no fields; an empty object is sent.
        ISFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Info, dt);
    }
    /// <summary>
    /// needLevel is sent only when it is positive, so 0 or a negative value leaves the field out of
    /// the request.
    /// </summary>
    public static void SearchOneFriend(string _name, int needLevel = 0)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutUtfString("name", _name);
        if (needLevel > 0)
        {
            dt.PutInt("needLevel", needLevel);
        }
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Search_One, dt);
    }
    public static void SearchRandomFriend()
    {
        ISFSObject dt = SFSObject.NewInstance();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Search_Random, dt);
    }
    /// <summary>
    /// Sends the same command as the uuid overload but with the whole serialized FriendInfo under
    /// "friendinfo", and unlike that overload it does not record anything in
    /// FriendLogic.sendAddUUID.
    /// </summary>
    public static void AddFriend(FriendInfo _friendInfo)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutSFSObject("friendinfo", _friendInfo.ToSFSObject());
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Add_New, dt);
    }

    /// <summary>
    /// Records the uuid in FriendLogic.sendAddUUID without duplicates, then sends the request. A
    /// repeated call still sends it again.
    /// </summary>
    public static void AddFriend(string uuid)
    {
        if (!FriendLogic.sendAddUUID.Contains(uuid))
        {
            FriendLogic.sendAddUUID.Add(uuid);
        }
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutUtfString("uuid", uuid);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Add_New, dt);
    }
    /// <summary>
    /// The full FriendInfo is serialized under "friendinfo" rather than just its uuid, the same as
    /// CancelAdd below.
    /// </summary>
    public static void ConfirmAdd(FriendInfo _friendInfo)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutSFSObject("friendinfo", _friendInfo.ToSFSObject());
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Add_Confirm, dt);
    }
    public static void CancelAdd(FriendInfo _friendInfo)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutSFSObject("friendinfo", _friendInfo.ToSFSObject());
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Add_Cancel, dt);
    }
    /// <summary>
    /// Only the uuid is sent; nothing in the local friend data or in FriendLogic.sendAddUUID is
    /// changed here.
    /// </summary>
    public static void DelFriend(string _uuid)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutUtfString("uuid", _uuid);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Delete, dt);
    }
    public static void LeadFriend(string _uuid, int slotId)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutUtfString("uuid", _uuid);
        // The slot is sent as an int under "slot"; the debug Alpha7 key passes 2.
        dt.PutInt("slot", slotId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Lead, dt);
    }

    /// <summary>
    /// Takes several uuids joined by '|'. Empty pieces are dropped, so "a||b|" sends ["a","b"] and
    /// an empty string sends an empty array.
    /// </summary>
    public static void SendSend(string _uuid, bool isAll = false)
    {
        ISFSObject dt = SFSObject.NewInstance();
        // Split is called on _uuid directly, so a null argument throws before any message is built
        // or sent.
        string[] splits = _uuid.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        dt.PutUtfStringArray("uuid", splits);
        // isAll is always sent, defaulting to false, even when the uuid array is empty.
        dt.PutBool("isAll", isAll);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Send, dt);
    }

    /// <summary>
    /// Splits uuids the same way as SendSend.
    /// </summary>
    public static void SendGet(string _uuid, bool isAll = false)
    {
        ISFSObject dt = SFSObject.NewInstance();
        string[] splits = _uuid.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        // Same empty-entry rule as SendSend: "x|" sends ["x"], and only the command differs.
        dt.PutUtfStringArray("uuid", splits);
        dt.PutBool("isAll", isAll);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Friend_Send_Get, dt);
    }
    #endregion
}
