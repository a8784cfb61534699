/*
 * Wraps the client's guild traffic over the lobby connection. Init binds each guild
 * server-to-client command id to a static GuildLogic handler. The Send methods pack their
 * arguments into a fresh SFSObject under fixed keys and pass it to
 * LobbyNetworkManager.SendSfsMessage with the matching client-to-server command. Replies are never
 * read here; they come back only through the handlers bound in Init, so Init must run before any
 * reply is expected. Several senders also show the global reconnect-waiting overlay and hand the
 * expected reply command to UIWaiting.AddHideMessage, and the search and list senders check their
 * arguments first and may send nothing.
 */
using Sfs2X.Entities.Data;

// 这个类处理联盟相关的网络请求


public class NetworkGuild {
    public NetworkGuild() {
    }

    /// <summary>
    /// Binds one handler per response command, all of them GuildLogic methods. The same table
    /// covers replies to this client's own requests and server pushes such as chat, online changes,
    /// rank changes and score updates. A new guild reply needs its own registration here, or its
    /// GuildLogic handler is never reached through this class.
    /// </summary>
    public static void Init()
    {
        // 服务器请求邀请一个玩家的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_InviteFriend, GuildLogic.InviteFriend);
        // 服务器请求是否接受联盟邀请的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_InviteFriendConfirm, GuildLogic.InviteFriendConfirm);
        // 服务器请求解散联盟的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_TempDismiss, GuildLogic.TempDismiss);
        // 服务器审核申请入盟的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_Apply, GuildLogic.Apply);
        // 服务器取消申请入盟的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ApplyCancel, GuildLogic.ApplyCancel);
        // 服务器审核玩家准入的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ApplyConfirm, GuildLogic.ApplyConfirm);
        // 服务器审核玩家准入的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ApplyConfirmResult, GuildLogic.ApplyConfirmResult);
        // 服务器创建临时联盟的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_CreateTemp, GuildLogic.CreateTemp);
        // 服务器请求修改联盟名字的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeName, GuildLogic.ChangeName);
        // 服务器请求修改联盟旗帜的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeFlag, GuildLogic.ChangeFlag);
        // 服务器请求修改联盟宣言的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeDeclaration, GuildLogic.ChangeDeclaration);
        // 服务器请求退出联盟的返回.
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_QuitMember, GuildLogic.QuitMember);
        // 服务器请求踢人.
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_RemoveMember, GuildLogic.RemoveMember);
        // 服务器请求玩家入盟
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_JoinMemeber, GuildLogic.JoinMemeber);

        // 服务器请求创建联盟
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_CreateReal, GuildLogic.CreateReal);
        // 搜索请求返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_Search, GuildLogic.Search);
        // 解散联盟返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_Dismiss, GuildLogic.Dismiss);
        // 解散联盟最后确定
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_RealDismiss, GuildLogic.RealDismiss);
        // 服务器邀请好友入盟的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_InviteFriendToFriend, GuildLogic.InviteFriendToFriend);
        // 服务器更新玩家联盟信息
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_UpdatePlayerGuildInfo, GuildLogic.UpdatePlayerGuildInfo);
        // 服务器请求修改个人状态的返回.
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeOnlineStatus, GuildLogic.ChangeOnlineStatus);
		// 通报盟友上线
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeOnline, GuildLogic.ChangeOnline);
		// 通报成员职位变更
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeRank, GuildLogic.ChangeRank);
        // 请求修改联盟公告
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChatAnnouncement, GuildLogic.ChatAnnouncement);
        // 通报聊天信息
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_Chat, GuildLogic.Chat);
        // 通报修改头衔返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeRankTitle, GuildLogic.ChangeRankTitle);
        // 通报盟友获得积分
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_UpdateScore, GuildLogic.UpdateScore);
        // 通报玩家日常活跃度更新
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_UpdateActivity, GuildLogic.UpdateActivity);
        // 查询简易联盟列表
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_CheckoutSimpleList, GuildLogic.CheckoutSimpleList);
        // 联盟招募设置
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeRecruit, GuildLogic.ChangeRecruit);
        // 公众招募
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangePublicRecruit, GuildLogic.ChangePublicRecruit);
        // 查询简易联盟列表(招募列表)
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_GUILD_CheckoutRecruitList, GuildLogic.CheckoutRecruitList);

    }

    /// <summary>
    ///   请求创建真正联盟
    /// </summary>
    public static void SendCreateReal()
    {
        // Sends an empty payload, so the command id alone carries the request. No waiting overlay
        // is shown, so the UI stays usable until the CreateReal reply arrives.
        ISFSObject obj = SFSObject.NewInstance();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_CreateReal, obj);
    }
    /// <summary>
    ///   请求邀请玩家
    /// </summary>
    public static void SendInviteFriend(string friendUuid)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("friendUuid", friendUuid);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_InviteFriend, obj);

        // Shows the reconnect-waiting overlay and registers the InviteFriend reply with UIWaiting,
        // pairing the overlay with the answer to this request. The same two-step pattern recurs in
        // the other blocking senders below.
        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_InviteFriend);
    }
    /// <summary>
    ///   请求发起临时联盟投票
    /// </summary>
    public static void SendTempDismiss()
    {
        ISFSObject obj = SFSObject.NewInstance();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_TempDismiss, obj);

        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_TempDismiss);
    }
    /// <summary>
    ///   请求发起投票解散联盟(申请解散临时联盟发信息/盟主直接解散联盟发信息)
    /// </summary>
    public static void SendDismiss(bool dismiss)
    {
        ISFSObject obj = SFSObject.NewInstance();
        // The single dismiss flag is the only field. Unlike SendTempDismiss, this goes out on the
        // Dismiss command and waits on the Dismiss reply.
        obj.PutBool("dismiss", dismiss);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_Dismiss, obj);
        
        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_Dismiss);
    }

    /// <summary>
    /// 请求回复联盟拉人
    /// </summary>
    /// <param name="accept">是否同意.</param>
    public static void SendInviteFriendConfirm(int guildId, string inviterUuid, bool accept)
    {
        // Sends the player's answer together with the guild id and the inviter uuid, which tie it
        // to one invitation. No waiting overlay is shown, so the outcome comes back only through
        // the InviteFriendConfirm handler.
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutInt("guildId", guildId);
        obj.PutBool("accept", accept);
        obj.PutUtfString("inviterUuid", inviterUuid);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_InviteFriendConfirm, obj);
    }

    /// <summary>
    /// 请求修改联盟名字.
    /// </summary>
    public static void SendChangeName(int guildId)
    {
        // This overload sends only the guild id on the ChangeName command. The string overload
        // further down sends newName on the same command, so the two payloads differ only by key.
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutInt("guildId", guildId);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangeName, obj);
    }

    /// <summary>
    /// 请求修改联盟旗帜
    /// </summary>
    public static void SendChangeFlag(string newFlag)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("newFlag", newFlag);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangeFlag, obj);
    }

    /// <summary>
    /// 申请入盟
    /// </summary>
    /// <param name="guildId"></param>
    public static void SendApply(int guildId)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutInt("guildId", guildId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_Apply, obj);
    }

    /// <summary>
    /// 确认入盟申请
    /// </summary>
    /// <param name="guildApplyData">申请信息</param>
    /// <param name="accept">是否通过</param>
    public static void SendApplyConfirm(ServerGuildApplyData guildApplyData, bool accept)
    {
        ISFSObject obj = SFSObject.NewInstance();
        // The application record is nested whole as a child SFSObject built by
        // ServerGuildApplyData.ToSFSObject, with accept beside it at the top level.
        obj.PutSFSObject("applyData", guildApplyData.ToSFSObject());
        obj.PutBool("accept", accept);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ApplyConfirm, obj);
    }

    /// <summary>
    /// 创建临时联盟
    /// </summary>
    /// <param name="createTempData">临时联盟的信息（可为缺省数据）</param>
    public static void SendCreateTemp(GuildCreateTempData createTempData)
    {
        // No wrapper object is built. The SFSObject returned by GuildCreateTempData.ToSFSObject is
        // itself the payload, so its keys are the message's top-level keys.
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_CreateTemp, createTempData.ToSFSObject());
    }

    /// <summary>
    /// 修改联盟英文名.
    /// </summary>
    public static void SendChangeName(string newName)
    {
        // Sends on the same ChangeName command as the int overload, but carries newName instead of
        // guildId.
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("newName", newName);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangeName, obj);
    }

    /// <summary>
    /// 修改联盟宣言.
    /// </summary>
    public static void SendChangeDeclaration(string newDeclaration)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("newDeclaration", newDeclaration);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangeDeclaration, obj);
    }

    /// <summary>
    /// 请求修改个人状态
    /// </summary>
    public static void SendChangeOnlineStatus(string newStatus)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("newStatus", newStatus);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangeOnlineStatus, obj);
    }

    /// <summary>
    /// 请求修改联盟公告
    /// </summary>
    public static void SendChangeAnnouncement(string announcement)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("announcement", announcement);

        // Uses the ChatAnnouncement command, the same one whose reply Init routes to
        // GuildLogic.ChatAnnouncement.
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChatAnnouncement, obj);
    }

    /// <summary>
    /// 请求在联盟频道发聊天信息
    /// </summary>
    public static void SendChat(string chatContent)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("chatContent", chatContent);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_Chat, obj);
    }

    /// <summary>
    /// 请求修改联盟头衔.
    /// </summary>
    /// <param name="rank">修改对象id.</param>
    /// <param name="newName">新的头衔名称.</param>
    public static void SendChangeRankTitle(GameDefineGuild.GuildPlayerRank rank, string newName)
    {
        ISFSObject obj = SFSObject.NewInstance();
        // The enum travels as its underlying int, so renumbering GuildPlayerRank changes what the
        // server receives.
        obj.PutInt("rank", (int)rank);
        obj.PutUtfString("newName", newName);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangeRankTitle, obj);
    }

    /// <summary>
    /// 请求修改成员职位.
    /// </summary>
    /// <param name="rank">修改对象id.</param>
    /// <param name="targetUuid">修改对象UUIDd.</param>
    public static void SendChangeRank(GameDefineGuild.GuildPlayerRank rank, string targetUuid)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutInt("rank", (int)rank);
        obj.PutUtfString("targetUuid", targetUuid);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangeRank, obj);
    }

    /// <summary>
    /// 请求退出联盟
    /// </summary>
    public static void SendQuitMember()
    {
        ISFSObject obj = SFSObject.NewInstance();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_QuitMember, obj);
        // Quitting blocks the UI with the waiting overlay until the QuitMember reply arrives. The
        // kick request below sends without one.
        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_QuitMember);
    }

    /// <summary>
    /// 请求踢人
    /// </summary>
    /// <param name="uuid">被踢者的uuid.</param>
    public static void SendRemoveMember(string uuid)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("removeUuid", uuid);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_RemoveMember, obj);
    }

    /// <summary>
    /// Sends at most one search criterion, chosen by priority: a non-empty name first, then a
    /// positive id, then a page index of zero or more. For example, ("", 0, 2) sends only
    /// guildPage=2, while ("abc", 7, 0) sends only guildName="abc" and drops the id and page.
    /// </summary>
    public static void SendSearch(string guildName, int guildId, int guildPage)
    {
        ISFSObject obj = SFSObject.NewInstance();
        // Because Equals is called on guildName, a null name throws a NullReferenceException here
        // instead of falling through to the id check. Passing string.Empty is how a caller says
        // "no name".
        if (!guildName.Equals(string.Empty))
        {
            obj.PutUtfString("guildName", guildName);
        }
        else if (guildId > 0)
        {
            obj.PutInt("guildId", guildId);
        }
        else if (guildPage > -1)
        {
            obj.PutInt("guildPage", guildPage);
        }

        // If no criterion qualified, for example ("", 0, -1), the object stays empty and no
        // request is sent. No reply comes back and no handler runs.
        if (obj.GetKeys().Length > 0)
        {
            LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_Search, obj);
        }
    }

    /// <summary>
    /// Sends an empty request for the player's guild info. The answer arrives through the
    /// UpdatePlayerGuildInfo handler bound in Init.
    /// </summary>
    public static void UpdatePlayerGuildInfo()
    {
        ISFSObject obj = SFSObject.NewInstance();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_UpdatePlayerGuildInfo, obj);
    }

    /// <summary>
    /// 请求取消入盟申请
    /// </summary>
    public static void ApplyCancel()
    {
        // Sends an empty payload, so no guild id is given for the application being cancelled.
        ISFSObject obj = SFSObject.NewInstance();

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ApplyCancel, obj);
    }

    /// <summary>
    ///   查询简易联盟列表
    /// </summary>
    public static void SendCheckoutSimpleList(int guildPage, bool myGuild = false)
    {
        ISFSObject obj = SFSObject.NewInstance();
        // A negative page means no request. With guildPage -1 nothing is sent, and because the
        // overlay calls sit inside the key check, no waiting overlay is shown either. myGuild is
        // sent only together with a valid page.
        if (guildPage > -1)
        {
            obj.PutInt("guildPage", guildPage);
            obj.PutBool("myGuild", myGuild);
        }

        // After the page branch this check always passes, since two keys were just added. It is
        // the only gate on both sending and showing the overlay.
        if (obj.GetKeys().Length > 0)
        {
            LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_CheckoutSimpleList, obj);

            UIGlobalManager.Active.ShowReconnectWaiting();
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_CheckoutSimpleList);
        }
    }

    /// <summary>
    ///   查询简易联盟列表(招募)
    /// </summary>
    public static void SendCheckoutRecruitList(int guildPage, GameDefineGuild.RecruitSort recruitSort, bool reverse)
    {
        // Same gating as SendCheckoutSimpleList. A page of 0 or more sends guildPage, the sort
        // enum as its int value and the reverse flag, then shows the overlay; a page of -1 or less
        // sends nothing.
        ISFSObject obj = SFSObject.NewInstance();
        if (guildPage > -1)
        {
            obj.PutInt("guildPage", guildPage);
            obj.PutInt("sort", (int)recruitSort);
            obj.PutBool("reverse", reverse);
        }

        if (obj.GetKeys().Length > 0)
        {
            LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_CheckoutRecruitList, obj);

            UIGlobalManager.Active.ShowReconnectWaiting();
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_CheckoutRecruitList);
        }
    }

    /// <summary>
    ///   联盟招募设置
    /// </summary>
    public static void SendChangeRecruit(int recruit)
    {
        ISFSObject obj = SFSObject.NewInstance();
        // recruit is passed through as a raw int; this code gives its values no meaning.
        obj.PutInt("recruit", recruit);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangeRecruit, obj);

        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangeRecruit);
    }

    /// <summary>
    ///   联盟公众招募宣言
    /// </summary>
    public static void SendChangePublicRecruit(string announcement)
    {
        ISFSObject obj = SFSObject.NewInstance();
        // Reuses the announcement key that SendChangeAnnouncement also uses, but on the
        // ChangePublicRecruit command. Unlike that sender, it blocks on the waiting overlay until
        // the ChangePublicRecruit reply arrives.
        obj.PutUtfString("announcement", announcement);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_GUILD_ChangePublicRecruit, obj);

        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_ChangePublicRecruit);
    }

}
