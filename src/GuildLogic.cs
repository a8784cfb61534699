/*
 * Handles the server's guild messages. Each handler gets an ISFSObject and updates the shared
 * static LobbyNetworkManager.serverGuildData (the guild the player belongs to) and
 * LobbyNetworkManager.playerGuild (the player's own guild state). It then refreshes whichever
 * guild panels exist and posts alert messages or guild-channel info lines. Many messages carry a
 * "self" flag that splits the work between the client whose player acted and the other clients
 * that are told about it. A second, per-frame part reports the local player's activity as an
 * encoded status string: OnEnterScene arms it, UpdateOnlineStatus sends it, and the CurrentStatus
 * overloads build and decode it. CanInvitePlayer checks an invite against the local copy of the
 * guild's lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using static DataTables;
using System;

public class GuildLogic {

	/// <summary>
	/// Seconds added up by UpdateOnlineStatus since the last status send. It goes back to zero only
	/// when a send actually happens.
	/// </summary>
	private static float deltaTime = 0.0f;
	/// <summary>
	/// Smallest gap in seconds between two status sends.
	/// </summary>
	private static float sendTime = 60.0f;
    /// <summary>
    /// SLG mode at the last status send. A send is skipped while the current mode still equals it.
    /// It starts as Network_NONE, so nothing is sent while the mode stays Network_NONE.
    /// </summary>
    private static SlgManager.SlgMode lastMode = SlgManager.SlgMode.Network_NONE;
    /// <summary>
    /// Map number stored by OnEnterScene. CurrentStatus adds it to the status only for the NVN and
    /// PVE modes, and only when it is above zero.
    /// </summary>
    private static int currentMapName = 0;
    /// <summary>
    /// Set by OnEnterScene and cleared after a send, so at most one status send happens per scene
    /// entry.
    /// </summary>
    private static bool canSendStatus = false;

	/// <summary>
	/// Result of a guild invite. Every receiver records a successful invite, but only the inviting
	/// client gets feedback.
	/// </summary>
	public static void InviteFriend(ISFSObject dt){
        string inviteeUuid = dt.GetUtfString("friendUuid");
        GameDefineGuild.InviteFriendResult result = (GameDefineGuild.InviteFriendResult)dt.GetInt("result");
        bool self = dt.GetBool("self");

        // On Ok the invitee is added to the shared invite list whatever the self flag is. After
        // that, CanInvitePlayer returns AlreadyInvite for this uuid until InviteFriendConfirm or
        // JoinMemeber removes the entry.
        if (result == GameDefineGuild.InviteFriendResult.Ok) {
            ServerGuildData guildData = LobbyNetworkManager.serverGuildData;
            ServerGuildInviteData inviteData = new ServerGuildInviteData();
            inviteData.inviteeUuid = inviteeUuid;
            guildData.inviteDataList.Add(inviteData);
        }

        // Red is the default, and only the Ok case turns it green.
        Color color = GameConst.Color_Red_Negative;

        if (self) {
            // Results not listed in the switch leave id at 0, so no alert is shown and the invite
            // panel row is not updated.
            int id = 0;
            switch (result) {
            case GameDefineGuild.InviteFriendResult.Ok:
                color = GameConst.Color_Green_Positive;
                id = 19333;
                break;

            case GameDefineGuild.InviteFriendResult.Apply:
                id = 19335;
                break;

            case GameDefineGuild.InviteFriendResult.Create:
                id = 19325;
                break;

            case GameDefineGuild.InviteFriendResult.SameGuild:
                id = 19326;
                break;

            case GameDefineGuild.InviteFriendResult.GuildLeader:
                id = 19327;
                break;

            case GameDefineGuild.InviteFriendResult.AlreadyInvite:
                id = 19337;
                break;

            case GameDefineGuild.InviteFriendResult.UnLockGuild:
                id = 19346;
                break;

            default:
                break;
            }

            if (id > 0) {
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(id), color);
                // Shows the same text on the matching invitee row of the invite panel, if that
                // panel exists.
                if (UIGuildInvite.Active) {
                    UIGuildInvite.Active.RefreshInviteResult(inviteeUuid, Global.GetString(id));
                }
            }
        }
    }

	/// <summary>
	/// Answer to an invitation. With self set, this client's player is the one who accepted or
	/// failed. Otherwise another member learns how an invite it knows about ended.
	/// </summary>
	public static void InviteFriendConfirm(ISFSObject dt){
        GameDefineGuild.InviteConfirmResult result = (GameDefineGuild.InviteConfirmResult)dt.GetInt("result");
        int guildId = dt.GetInt("guildId");
        string inviterUuid = dt.GetUtfString("inviterUuid");
        bool self = dt.GetBool("self");

        // On Ok, the guild data and the player's guild state are loaded in place from the payload.
        // Each is skipped if its object is missing.
        if (self) {
            if (result == GameDefineGuild.InviteConfirmResult.Ok) {
                ISFSObject guildObject = dt.GetSFSObject("guilddata");
                if (guildObject != null) {
                    LobbyNetworkManager.serverGuildData.FromSFSObject(guildObject);
                }

                guildObject = dt.GetSFSObject("playerGuild");
                if (guildObject != null) {
                    LobbyNetworkManager.playerGuild.FromSFSObject(guildObject);
                }

                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19334), GameConst.Color_Green_Positive);
                if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                    UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Guild_Setting);
                }
                // After joining, any pending invitations this player received are dropped.
                UIGuildManager.ClearBeInviteData();
            } else {
                // Each failure result has its own independent check, so at most one alert appears.
                // Results with no check here show none.
                if (result == GameDefineGuild.InviteConfirmResult.SameGuild)
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19328), GameConst.Color_Red_Negative);

                if (result == GameDefineGuild.InviteConfirmResult.FriendChangeGuild)
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19329), GameConst.Color_Red_Negative);

                if (result == GameDefineGuild.InviteConfirmResult.Expire)
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19330), GameConst.Color_Red_Negative);

                if (result == GameDefineGuild.InviteConfirmResult.MemberLimited)
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19331), GameConst.Color_Red_Negative);

                if (result == GameDefineGuild.InviteConfirmResult.GuildLeader)
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19332), GameConst.Color_Red_Negative);

                // The failed invitation is taken out of the manager's list for this guild id and
                // inviter, and the panel is redrawn.
                if (UIGuildManager.Active) {
                    UIGuildManager.Active.RemoveInviteData(guildId, inviterUuid);
                    UIGuildManager.Active.RefshUi();
                }
            }
        } else {
            // The invitee uuid is read only in this branch.
            string inviteeUuid = dt.GetUtfString("inviteeUuid");
            // A failed invite is removed from the shared list so the player can be invited again.
            // On Ok the entry stays here, and JoinMemeber removes entries whose invitee uuid
            // matches the joining member.
            if (result != GameDefineGuild.InviteConfirmResult.Ok) {
                ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
                serverGuildData.inviteDataList.RemoveAll(data => {
                    return data.inviteeUuid.Equals(inviteeUuid);
                });
            }
        }
    }

	/// <summary>
	/// First stage of a dismissal. On success the player's guild state is reloaded and the guild
	/// panel goes back to its default state. serverGuildData is not reset here.
	/// </summary>
	public static void TempDismiss(ISFSObject dt){
        bool self = dt.GetBool("self");
        bool result = dt.GetBool("result");
        if (result) {
            LobbyNetworkManager.playerGuild.FromSFSObject(dt.GetSFSObject("playerGuild"));

            if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Normal_Default);
            }

            if (UIChannelManager.Active) {
                UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19513), 0, false, true);
            }
        }

        // The guild icon on the NVN screen is refreshed whatever the result was.
        if (UiNVNManager.Active) {
            UiNVNManager.Active.RefreshButtonGuildIcon();
        }
    }

	/// <summary>
	/// Final dismissal. It replaces the player's guild state, throws away the shared guild data and
	/// removes the extra enemy army from the map.
	/// </summary>
	public static void RealDismiss(ISFSObject dt){
        bool self = dt.GetBool("self");
        bool result = dt.GetBool("result");
        LobbyNetworkManager.playerGuild.FromSFSObject(dt.GetSFSObject("playerGuild"));
        // A new object replaces the shared guild data. Any code still holding the old reference
        // keeps the old contents.
        LobbyNetworkManager.serverGuildData = new ServerGuildData();

        if (UIGuildManager.Active && UIGuildManager.Active.gameObject.activeInHierarchy) {
            UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Normal_Default);
        }

        if (UiNVNManager.Active) {
            UiNVNManager.Active.RefreshButtonGuildIcon();
        }

        if (UIChannelManager.Active) {
            UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19513), 0, false, true);
        }

        if (UIExtraEnemy.Active && UIExtraEnemy.Active.gameObject.activeInHierarchy) {
            UIExtraEnemy.Active.Refresh();
        }

        // GetExtraEnemy may return null when there is no such army, so the check before
        // DestroySelf is needed.
        ClientArmyData armyData = SlgManager.GetExtraEnemy();
        if (armyData != null) {
            armyData.DestroySelf();
        }
    }

	/// <summary>
	/// The same message both starts and stops a dismissal countdown. With dismiss true the status
	/// becomes Dismissing, and with it false the status goes back to Normal, with the given time
	/// stored either way.
	/// </summary>
	public static void Dismiss(ISFSObject dt){
        bool self = dt.GetBool("self");
        bool result = dt.GetBool("result");
        bool dismiss = dt.GetBool("dismiss");
        int dismissTime = dt.GetInt("time");
        ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
        serverGuildData.dismissingTime = dismissTime;
        // The manager buttons on the setting and recruit panels are refreshed after this, so they
        // show the new status.
        serverGuildData.status = dismiss ? GameDefineGuild.GuildStatus.Dismissing : GameDefineGuild.GuildStatus.Normal;

        if (UIGuildSetting.Active != null && UIGuildSetting.Active.gameObject.activeInHierarchy)
        {
            UIGuildSetting.Active.UpdateManagerButton();
        }

        if (UIGuildRecruit.Active != null && UIGuildRecruit.Active.gameObject.activeInHierarchy)
        {
            UIGuildRecruit.Active.UpdateManagerButton();
        }

        if (UiNVNManager.Active) {
            UiNVNManager.Active.RefreshButtonGuildIcon();
        }

        // A channel line is posted only when a dismissal starts, not when one is cancelled.
        if (dismiss && UIChannelManager.Active) {
            UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19252), 0, false, true);
        }
    }

	/// <summary>
	/// Result of this player's application to join a guild.
	/// </summary>
	public static void Apply(ISFSObject dt){
        GameDefineGuild.GuildApplyResult result = (GameDefineGuild.GuildApplyResult)dt.GetInt("result");
        // On OK the pending application is stored as the player's guild state and the guild panel
        // switches to its application state.
        if (result == GameDefineGuild.GuildApplyResult.OK) {
            LobbyNetworkManager.playerGuild.FromSFSObject(dt.GetSFSObject("applyData"));

            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19324), GameConst.Color_Green_Positive);
            if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Normal_Application);
            }
        } else {
            // Each failure has its own alert. A result with no check here shows nothing.
            if (result == GameDefineGuild.GuildApplyResult.MemberLimited)
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19318), GameConst.Color_Red_Negative);

            if (result == GameDefineGuild.GuildApplyResult.ApplyLimited)
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19319), GameConst.Color_Red_Negative);

            if (result == GameDefineGuild.GuildApplyResult.GuildNotExist)
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19320), GameConst.Color_Red_Negative);

            if (result == GameDefineGuild.GuildApplyResult.AlreadyHave)
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19321), GameConst.Color_Red_Negative);

            if (result == GameDefineGuild.GuildApplyResult.Dissmissing)
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19322), GameConst.Color_Red_Negative);

            if (result == GameDefineGuild.GuildApplyResult.NeedProcess)
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19323), GameConst.Color_Red_Negative);
        }
    }

	/// <summary>
	/// An application was withdrawn. The withdrawing client resets its panel, and other clients
	/// drop the applicant from the recruit list.
	/// </summary>
	public static void ApplyCancel(ISFSObject dt){
        ISFSObject guildApplyData = dt.GetSFSObject("playerGuild");
        bool self = dt.GetBool("self");
        bool result = dt.GetBool("result");

        // The player's guild state is reloaded only when the payload includes it. The panel reset
        // and the alert happen either way once result is true.
        if (self) {
            if (result) {
                if (guildApplyData != null) {
                    LobbyNetworkManager.playerGuild.FromSFSObject(guildApplyData);
                }

                if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                    UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Normal_Default);
                }

                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19336), GameConst.Color_Green_Positive);
            }
        } else {
            // The uuid is read only on this branch and names the applicant to take out of the
            // recruit list.
            string uuid = dt.GetUtfString("uuid");
            UIGuildRecruit.RemoveApplyDataByUuid(uuid);
        }
    }

	/// <summary>
	/// A new application reached the guild. It is parsed and appended to the recruit panel's list.
	/// </summary>
	public static void ApplyConfirm(ISFSObject dt){
        ServerGuildApplyData applyData = new ServerGuildApplyData();
        applyData.FromSFSObject(dt.GetSFSObject("guildApplyData"));

        UIGuildRecruit.AddApplyData(applyData);
    }

	/// <summary>
	/// Decision on an application. The applicant's client, the deciding member's client (self) and
	/// the other members each react differently.
	/// </summary>
	public static void ApplyConfirmResult(ISFSObject dt){
        GameDefineGuild.GuildConfirmApplyResult result = (GameDefineGuild.GuildConfirmApplyResult)dt.GetInt("result");
        bool applicant = dt.GetBool("applicant");
        bool self = dt.GetBool("self");
        string uuid = dt.GetUtfString("uuid");

        // The applicant reloads their guild state whenever the payload has it, accepted or not.
        if (applicant) {
            ISFSObject guildObject = dt.GetSFSObject("playerGuild");
            if (guildObject != null) {
                LobbyNetworkManager.playerGuild.FromSFSObject(guildObject);
            }

            if (result == GameDefineGuild.GuildConfirmApplyResult.OK) {
                guildObject = dt.GetSFSObject("guilddata");
                // The switch to the guild setting state happens only when guild data came with the
                // OK. Pending invitations are cleared either way.
                if (guildObject != null) {
                    LobbyNetworkManager.serverGuildData.FromSFSObject(guildObject);
                    if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                        UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Guild_Setting);
                    }
                }
                UIGuildManager.ClearBeInviteData();
            } else if (result == GameDefineGuild.GuildConfirmApplyResult.Deny) {
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19341), GameConst.Color_Red_Negative);
            }
        } else {
            if (self) {
                Color color = GameConst.Color_Red_Negative;
                // OK and Deny leave id at 0, so the member who decided gets no alert for them. The
                // set green colour goes unused in that case.
                int id = 0;
                switch (result) {
                case GameDefineGuild.GuildConfirmApplyResult.OK:
                    color = GameConst.Color_Green_Positive;
                    break;

                case GameDefineGuild.GuildConfirmApplyResult.Deny:
                    break;

                case GameDefineGuild.GuildConfirmApplyResult.MemberLimited:
                    id = 19339;
                    break;

                case GameDefineGuild.GuildConfirmApplyResult.Unknown:
                case GameDefineGuild.GuildConfirmApplyResult.NoApply:
                case GameDefineGuild.GuildConfirmApplyResult.Expire:
                    id = 19340;
                    break;

                default:
                    break;
                }

                if (id > 0) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(id), color);
                }
            }
            Debug.Log(string.Format("uuid {0} OK", uuid));
            // The applicant is taken out of the recruit list on every non-applicant client,
            // whatever the result.
            UIGuildRecruit.RemoveApplyDataByUuid(uuid);
        }

        // Runs for every receiver and every result.
        if (UiNVNManager.Active) {
            UiNVNManager.Active.RefreshButtonGuildIcon();
        }
    }

	/// <summary>
	/// Result of creating a guild in its first stage.
	/// </summary>
	public static void CreateTemp(ISFSObject dt){
        GameDefineGuild.GuildCreateTempResult result = (GameDefineGuild.GuildCreateTempResult)dt.GetInt("result");
        if (result == GameDefineGuild.GuildCreateTempResult.OK) {
            // A freshly built ServerGuildData replaces the shared one instead of being filled in
            // place.
            ServerGuildData guildData = new ServerGuildData();
            guildData.FromSFSObject(dt.GetSFSObject("guilddata"));

            LobbyNetworkManager.playerGuild.FromSFSObject(dt.GetSFSObject("playerGuild"));
            // The player's guild state is loaded before this assignment. Both must be set before
            // the panel switches to Guild_Setting below.
            LobbyNetworkManager.serverGuildData = guildData;

            if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Guild_Setting);
            }

            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19300), GameConst.Color_Green_Positive);

            if (UiNVNManager.Active) {
                UiNVNManager.Active.RefreshButtonGuildIcon();
            }

            if (UIChannelManager.Active) {
                UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19511), 0, false, true);
            }

            UIGuildManager.ClearBeInviteData();
        } else if (result == GameDefineGuild.GuildCreateTempResult.GuildName) {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19302));
        } else if (result == GameDefineGuild.GuildCreateTempResult.CityLevel) {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19344));
        } else {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19301));
        }
    }

	/// <summary>
	/// New guild name. It is stored and pushed to the main and setting panels through their static
	/// update methods.
	/// </summary>
	public static void ChangeName(ISFSObject dt){
        string guildName = dt.GetUtfString("guildName");
        bool self = dt.GetBool("self");   // 有些根本没有用....
        bool result = dt.GetBool("result");
        LobbyNetworkManager.serverGuildData.name = guildName;

        UIGuildMain.UpdateGuildName();
        UIGuildSetting.UpdateGuildName();
    }

	/// <summary>
	/// New guild flag. It is stored, all guild views are told to redraw it, and a channel line is
	/// posted.
	/// </summary>
	public static void ChangeFlag(ISFSObject dt){
        string flag = dt.GetUtfString("newFlag");
        bool self = dt.GetBool("self");
        bool result = dt.GetBool("result");
        LobbyNetworkManager.serverGuildData.flag = flag;

        UIGuildManager.UpdateGuildFlag();
        if (UIChannelManager.Active) {
            UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19518), 0, false, true);
        }
    }

	/// <summary>
	/// New declaration. It is applied only when result is true.
	/// </summary>
	public static void ChangeDeclaration(ISFSObject dt){
        string declaration = dt.GetUtfString("guildDeclaration");
        bool self = dt.GetBool("self");
        bool result = dt.GetBool("result");
        if (result) {
            LobbyNetworkManager.serverGuildData.declaration = declaration;

            UIGuildMain.UpdateDeclaration();
            UIGuildSetting.UpdateDeclaration();

            if (UIChannelManager.Active) {
                UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19519), 0, false, true);
            }
        }
    }

	/// <summary>
	/// Stores a member's encoded status string, which the CurrentStatus(string) overload decodes. A
	/// uuid not in the member list is ignored.
	/// </summary>
	public static void ChangeOnlineStatus(ISFSObject dt){
        string uuid = dt.GetUtfString("uuid");
        string onlineStatus = dt.GetUtfString("newStatus");

        ServerGuildPlayerData guildPlayerData = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid(uuid);
        if (guildPlayerData != null) {
            guildPlayerData.onlineStatus = onlineStatus;
            UIGuildMain.UpdateOnlineStatus(uuid);
        }
    }

	/// <summary>
	/// A member went online or offline.
	/// </summary>
	public static void ChangeOnline(ISFSObject dt){
        string uuid = dt.GetUtfString("uuid");
        bool online = dt.GetBool("online");

        ServerGuildPlayerData guildPlayerData = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid(uuid);
        if (guildPlayerData != null) {
            guildPlayerData.online = online;
            // The status becomes a bare string id with no map part, so decoding it formats that
            // text with an empty argument.
            guildPlayerData.onlineStatus = online ? ""+19403 : ""+19404;
            // The current server time is stored on both going online and going offline.
            guildPlayerData.offlineTime = (int)Global.GetCurServerTime();
            UIGuildMain.UpdateOnlineStatus(uuid);
        }

        // The chat lists are refreshed even when the uuid was not found among the members.
        if (UIChannelManager.Active) {
            UIChannelManager.Active.RefreshLordChatList();
            UIChannelManager.Active.RefreshLordChooseList();
        }
    }

	/// <summary>
	/// A rank change for one member, with an optional second member in the same message through
	/// targetUuid2 and rank2.
	/// </summary>
	public static void ChangeRank(ISFSObject dt){
        string targetUuid = dt.GetUtfString("targetUuid");
        int newRank = (int)dt.GetInt("rank");
        string nickname = dt.GetUtfString("nickname");

        ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
        ServerGuildPlayerData targetPlayer = serverGuildData.GetPlayerDataByUuid(targetUuid);
        ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;
        // The rank name shown in the channel line comes from the guild's privilege data for the
        // new rank.
        string rankStr = priviledgeData.GetRankName((GameDefineGuild.GuildPlayerRank)newRank) as string;

        // The old rank is kept before overwriting so it can pick the channel message below.
        GameDefineGuild.GuildPlayerRank oldRank = targetPlayer.rank;

        targetPlayer.rank = (GameDefineGuild.GuildPlayerRank)newRank;

        // The member list is redrawn when anyone ends up at Rank1.
        bool refreshDetail = targetPlayer.rank == GameDefineGuild.GuildPlayerRank.Rank1;

        string uuidOfMine = LobbyNetworkManager.playerInfo.GetUUID();

        // Panels that depend on the local player's own rank are refreshed only when the local
        // player is one of the targets.
        bool refreshUi = false;
        if (targetUuid.Equals(uuidOfMine)) {
            refreshUi = true;
        }

        if (UIChannelManager.Active) {
            string targetName = targetPlayer.name;
            // A name that equals the local player's nickname is replaced with the fixed text of
            // string 19526, both for the target and for the nickname in the message.
            if (targetName.Equals(LobbyNetworkManager.playerInfo.GetNickName())) {
                targetName = Global.GetString(19526);
            }

            if (nickname.Equals(LobbyNetworkManager.playerInfo.GetNickName())) {
                nickname = Global.GetString(19526);
            }

            // Compares the enum values as numbers. For example, old rank 3 and new rank 2 give 2
            // <= 3 and use string 19515. Old 2 and new 3 use 19516. An unchanged rank also takes
            // the first branch.
            if (newRank <= (int)oldRank) {
                UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, string.Format(Global.GetString(19515), targetName, nickname, rankStr), 0, false, true);
            } else {
                UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, string.Format(Global.GetString(19516), targetName, nickname, rankStr), 0, false, true);
            }
        }

        string targetUuid2 = string.Empty;
        // The second target's rank is updated with no channel line of its own. Its Rank1 check is
        // combined with the first one by OR.
        if (dt.ContainsKey("targetUuid2")) {
            targetUuid2 = dt.GetUtfString("targetUuid2");
            int newRank2 = dt.GetInt("rank2");

            serverGuildData = LobbyNetworkManager.serverGuildData;
            targetPlayer = serverGuildData.GetPlayerDataByUuid(targetUuid2);
            targetPlayer.rank = (GameDefineGuild.GuildPlayerRank)newRank2;

            refreshDetail = targetPlayer.rank == GameDefineGuild.GuildPlayerRank.Rank1 || refreshDetail;

            if (targetUuid2.Equals(uuidOfMine)) {
                refreshUi = true;
            }
        }

        // The local player's rank changed, so manager buttons and the rank view are refreshed and
        // any open recruit detail is closed.
        if (refreshUi) {
            if (UIGuildSetting.Active != null && UIGuildSetting.Active.gameObject.activeInHierarchy) {
                UIGuildSetting.UpdateRank();
                UIGuildSetting.Active.UpdateManagerButton();
            }
            if (UIGuildRecruit.Active != null && UIGuildRecruit.Active.gameObject.activeInHierarchy) {
                UIGuildRecruit.Active.UpdateManagerButton();
                UIGuildRecruit.Active.HideDetailInfo(UIGuildRecruit.Active.memberDetail.uuid);
            }
            // Reaching Rank1 clears the pending invitations this player received.
            ServerGuildPlayerData mine = serverGuildData.GetPlayerDataByUuid(uuidOfMine);
            if(mine.rank == GameDefineGuild.GuildPlayerRank.Rank1) {
                UIGuildManager.ClearBeInviteData();
            }
        }

        // UIGuildSetting.UpdateRank runs here even when the setting panel is not active, unlike
        // the refreshUi path above.
        if (refreshDetail) {
            if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy) {
                UIGuildMain.Active.UpdateMemberInfo(UIGuildMain.Active.currentPage);
            }
            UIGuildSetting.UpdateRank();
        }

        // Open detail views for each changed member are closed and their rank labels redrawn. The
        // local player's open detail is also closed when it was affected.
        if (UIGuildMain.Active != null && UIGuildMain.Active.gameObject.activeInHierarchy) {
            UIGuildMain.Active.HideDetailInfo(targetUuid);
            UIGuildMain.UpdateMemberRankName(targetUuid);
            if (!string.IsNullOrEmpty(targetUuid2)) {
                UIGuildMain.Active.HideDetailInfo(targetUuid2);
                UIGuildMain.UpdateMemberRankName(targetUuid2);
            }

            if (refreshUi) {
                UIGuildMain.Active.HideDetailInfo(UIGuildMain.Active.memberDetail.uuid);
            }
        }

    }

	/// <summary>
	/// New guild announcement. It is stored and shown on the setting panel.
	/// </summary>
	public static void ChatAnnouncement(ISFSObject dt){
        string announcement = dt.GetUtfString("announcement");
        LobbyNetworkManager.serverGuildData.announcement = announcement;

        UIGuildSetting.UpdateAnnouncement();

        if (UIChannelManager.Active) {
            // The announcement text itself is posted, not a string looked up by id.
            UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, announcement, 0, true, true);
        }
    }

	/// <summary>
	/// The guild's recruit setting was switched.
	/// </summary>
	public static void ChangeRecruit(ISFSObject dt){
        int recruit = dt.GetInt("recruit");
        ServerGuildData data = LobbyNetworkManager.serverGuildData;
        data.recruit = recruit;

        // The recruit panel is updated only when NeedUpdate says so.
        if (UIGuildRecruit.NeedUpdate()) {
            UIGuildRecruit.Active.UpdateRecruitInfo();
        }

        // A recruit value of 0 picks string 19450 and any other value picks 19449. The same text
        // goes to the alert and to the channel.
        int id = recruit == 0 ? 19450 : 19449;

        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(id), GameConst.Color_Green_Positive);
        if (UIChannelManager.Active) {
            UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(id), 0, false, true);
        }
    }

	/// <summary>
	/// Public recruiting was set. It stores the recruit value and its time, then shows one fixed
	/// message.
	/// </summary>
	public static void ChangePublicRecruit(ISFSObject dt){
        int recruit = dt.GetInt("recruit");
        int recruitTime = dt.GetInt("recruitTime");
        ServerGuildData data = LobbyNetworkManager.serverGuildData;
        data.recruit = recruit;
        data.recruitTime = recruitTime;

        if (UIGuildRecruit.NeedUpdate()) {
            UIGuildRecruit.Active.UpdateRecruitInfo();
        }

        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19453), GameConst.Color_Green_Positive);
        if (UIChannelManager.Active) {
            UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19453), 0, false, true);
        }
    }

	/// <summary>
	/// One page of guilds that are recruiting. The pages and list are passed to the normal recruit
	/// panel only while it is active.
	/// </summary>
	public static void CheckoutRecruitList(ISFSObject dt){
        bool result = dt.GetBool("result");
        if (result) {
            int totalPage = (int)dt.GetInt("totalPage");
            int guildPage = (int)dt.GetInt("guildPage");
            List<ServerGuildData> guildDataList = new List<ServerGuildData>();
            ISFSArray array = dt.GetSFSArray("guildDataList");
            for (int i = 0; i < array.Size(); i++) {
                ISFSObject data = array.GetSFSObject(i);
                ServerGuildData guildData = new ServerGuildData();
                guildData.FromSFSObject(data);
                guildDataList.Add(guildData);
            }

            if (UIGuildNormalRecruit.Active && UIGuildNormalRecruit.Active.gameObject.activeInHierarchy) {
                UIGuildNormalRecruit.Active.totalPage = totalPage;
                UIGuildNormalRecruit.Active.currentPage = guildPage;
                UIGuildNormalRecruit.Active.UpdateMemberInfo(guildPage, guildDataList);
            }
        
        } else {
            // On failure the panel is reset to page 1 with an empty list.
            UIGuildNormalRecruit.Active.UpdateMemberInfo(1, new List<ServerGuildData>());
        }

    }

	/// <summary>
	/// A new guild chat message is appended to the channel panel. The true argument sets it apart
	/// from the history replayed by UpdatePlayerGuildInfo, which passes false.
	/// </summary>
	public static void Chat(ISFSObject dt){        
        ServerGuildChatData chatData = new ServerGuildChatData();
        chatData.FromSFSObject(dt.GetSFSObject("chatData"));
        if (UIChannelManager.Active) {
            UIChannelManager.Active.AddGuildChatData(chatData, true);
        }
    }

	/// <summary>
	/// On success the whole privilege data, rank titles included, is reloaded and the rank view
	/// redrawn.
	/// </summary>
	public static void ChangeRankTitle(ISFSObject dt){
        bool result = dt.GetBool("result");

        if (result) {
            LobbyNetworkManager.serverGuildData.priviledgeData.FromSFSObject(dt.GetSFSObject("priviledgeData"));
            UIGuildSetting.UpdateRank();
        }
    }

	/// <summary>
	/// Updates the guild's score and rank, plus one member's score.
	/// </summary>
	public static void UpdateScore(ISFSObject dt){
        int score = dt.GetInt("score");
        int rank = dt.GetInt("rank");
        LobbyNetworkManager.serverGuildData.rank = rank;
        LobbyNetworkManager.serverGuildData.score = score;

        string uuid = dt.GetUtfString("uuid");
        int playerScore = dt.GetInt("playerScore");
        ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
        ServerGuildPlayerData serverPlayerData = serverGuildData.GetPlayerDataByUuid(uuid);
        // The member's score is skipped when the uuid is unknown, but the panel updates below run
        // either way.
        if (serverPlayerData != null) {
            serverPlayerData.score = playerScore;
        }

        UIGuildMain.UpdateScore();
        UIGuildRecruit.UpdateScore();
        UIGuildSetting.UpdateScore();
        UIGuildMain.UpdateMemberScore(uuid);
    }

	/// <summary>
	/// Stores the guild activity value only. No panel is refreshed here.
	/// </summary>
	public static void UpdateActivity(ISFSObject dt){
        int activity = dt.GetInt("activity");

        LobbyNetworkManager.serverGuildData.activity = activity;
    }

	/// <summary>
	/// One page of the guild ranking list. The myGuild flag is passed on to the rank panel with the
	/// list.
	/// </summary>
	public static void CheckoutSimpleList(ISFSObject dt){
        bool result = dt.GetBool("result");
        if (result) {
            int totalPage = (int)dt.GetInt("totalPage");
            int guildPage = (int)dt.GetInt("guildPage");
            bool myself = dt.GetBool("myGuild");
            List<ServerGuildData> guildDataList = new List<ServerGuildData>();
            ISFSArray array = dt.GetSFSArray("guildDataList");
            for (int i = 0; i < array.Size(); i++) {
                ISFSObject data = array.GetSFSObject(i);
                ServerGuildData guildData = new ServerGuildData();
                guildData.FromSFSObject(data);
                guildDataList.Add(guildData);
            }

            if (UIGuildRank.Active && UIGuildRank.Active.gameObject.activeInHierarchy) {
                UIGuildRank.Active.totalPage = totalPage;
                UIGuildRank.Active.currentPage = guildPage;
                UIGuildRank.Active.UpdateMemberInfo(guildPage, guildDataList, myself);
            }
        } else {
            // A failed ranking request shows an alert instead of clearing the panel.
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19347), GameConst.Color_Red_Negative);
        }

    }

	/// <summary>
	/// A member left the guild.
	/// </summary>
	public static void QuitMember(ISFSObject dt){
        string quitUuid = dt.GetUtfString("quitUuid");

        bool self = dt.GetBool("self");
        bool result = dt.GetBool("result");

        // When the local player left, the shared guild data is replaced with an empty object and
        // the panel goes back to its default state.
        if (self) {
            if (result) {
                LobbyNetworkManager.playerGuild.FromSFSObject(dt.GetSFSObject("playerGuild"));
                LobbyNetworkManager.serverGuildData = new ServerGuildData();

                if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                    UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Normal_Default);
                }

                if (UIChannelManager.Active) {
                    UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, string.Format(Global.GetString(19514), Global.GetString(19526)), 0, false, true);
                }
            }
        } else {
            if (result) {
                string uuid = dt.GetUtfString("quitUuid");
                if (UIChannelManager.Active) {
                    // The leaver's name is looked up before RemovePlayerDataByUuid runs below.
                    // After removal the name would no longer be found.
                    string playerName = UIGuildMain.GetPlayerNameByUuid(uuid);
                    if (!string.IsNullOrEmpty(playerName) && UIChannelManager.Active) {
                        UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, string.Format(Global.GetString(19514), playerName), 0, false, true);
                    }
                }
                // The member list entry is removed even when no name was found or no channel panel
                // exists.
                UIGuildMain.RemovePlayerDataByUuid(uuid);
            }
        }
    }

	/// <summary>
	/// A member was removed by someone else. It is handled on every client when result is true.
	/// </summary>
	public static void RemoveMember(ISFSObject dt){
        bool self = dt.GetBool("self");
        string removeUuid = dt.GetUtfString("removeUuid");
        bool result = dt.GetBool("result");
        string nickname = dt.GetUtfString("nickName");
        if (result) {
            // If the removed player is the local one, this client's guild state is reset the same
            // way as in QuitMember.
            if (removeUuid == LobbyNetworkManager.playerInfo.GetUUID()) {
                LobbyNetworkManager.playerGuild.FromSFSObject(dt.GetSFSObject("playerGuild"));
                LobbyNetworkManager.serverGuildData = new ServerGuildData();

                if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                    UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Normal_Default);
                }
            }
            string playerName;

            // The name is read before the member is removed further down.
            playerName = UIGuildMain.GetPlayerNameByUuid(removeUuid);
            // With no nickname a generic line is posted. Otherwise the line names the removed
            // player and the nickname, and either one that equals the local nickname becomes the
            // fixed text of string 19526.
            if (string.IsNullOrEmpty(nickname)) {
                if (UIChannelManager.Active) {
                    UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19530), 0, false, true);
                }
            } else {
                if(playerName.Equals(LobbyNetworkManager.playerInfo.GetNickName())) {
                    playerName = Global.GetString(19526);
                }

                if(nickname.Equals(LobbyNetworkManager.playerInfo.GetNickName())) {
                    nickname = Global.GetString(19526);
                }
                if (UIChannelManager.Active) {
                    UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, string.Format(Global.GetString(19525), playerName, nickname), 0, false, true);
                }
            }
            // Removing the member after building the message keeps the name lookup above working.
            UIGuildMain.RemovePlayerDataByUuid(removeUuid);

            if (UiNVNManager.Active) {
                UiNVNManager.Active.RefreshButtonGuildIcon();
            }
        }
    }

	/// <summary>
	/// A new member joined. The member is added to the list and any pending invite for them is
	/// dropped.
	/// </summary>
	public static void JoinMemeber(ISFSObject dt){
        GameDefineGuild.GuildConfirmApplyResult result = (GameDefineGuild.GuildConfirmApplyResult)dt.GetInt("result");
        string guildName = dt.GetUtfString("guildName");
        ServerGuildPlayerData guildPlayerData = new ServerGuildPlayerData();
        if (result == GameDefineGuild.GuildConfirmApplyResult.OK) {
            guildPlayerData.FromSFSObject(dt.GetSFSObject("memberData"));

            UIGuildMain.AddPlayerData(guildPlayerData);

            ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
            // Pending invites for the new member's uuid are removed from the shared list, so
            // CanInvitePlayer no longer reports them.
            serverGuildData.inviteDataList.RemoveAll(data => {
                return data.inviteeUuid.Equals(guildPlayerData.uuid);
            });

            if (UIChannelManager.Active) {
                // If the new member is the local player, the line names the guild. Otherwise it
                // names the member.
                if (guildPlayerData.name.Equals(LobbyNetworkManager.playerInfo.GetNickName())) {
                    UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, string.Format(Global.GetString(19533), guildName), 0, false, true);
                } else {
                    UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, string.Format(Global.GetString(19510), guildPlayerData.name), 0, false, true);
                }
            }
        }
    }

	/// <summary>
	/// Second stage of guild creation. It applies the new status to the guild data already stored
	/// by CreateTemp.
	/// </summary>
	public static void CreateReal(ISFSObject dt){
        GameDefineGuild.GuildCreateRealResult result = (GameDefineGuild.GuildCreateRealResult)dt.GetInt("result");
        bool self = dt.GetBool("self");

        if (result == GameDefineGuild.GuildCreateRealResult.OK) {
            ServerGuildData tempData = new ServerGuildData();
            // The payload is parsed into a temporary object, and only status, createTime and
            // isNormal are copied. Every other field of the shared guild data is kept.
            tempData.FromSFSObject(dt.GetSFSObject("guildData"));

            ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
            serverGuildData.status = tempData.status;
            serverGuildData.createTime = tempData.createTime;
            serverGuildData.isNormal = tempData.isNormal;

            // The player's guild status is set directly instead of being reloaded from the
            // payload.
            LobbyNetworkManager.playerGuild.guildStatus = GameDefineGuild.PlayerGuildStatus.AlreadyHave;

            if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
                UIGuildManager.Active.InitUiWithState(UIGuildManager.GuildUiState.Guild_Setting);
            }

            if (UiNVNManager.Active) {
                UiNVNManager.Active.RefreshButtonGuildIcon();
            }

            if (UIChannelManager.Active) {
                UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, string.Format(Global.GetString(19512), tempData.name), 0, false, true);
            }

            UIGuildManager.ClearBeInviteData();
        }
    }

	/// <summary>
	/// Results of a guild search.
	/// </summary>
	public static void Search(ISFSObject dt){
        bool result = dt.GetBool("result");
        // The page values are read before the result check but are only used on success.
        int guildPage = dt.GetInt("guildPage");
        int totalPage = dt.GetInt("totalPage");
        if (result) {
            List<ServerGuildData> guildDataList = new List<ServerGuildData>();
            ISFSArray array = dt.GetSFSArray("guildDataList");
            for (int i = 0; i < array.Size(); i++) {
                ISFSObject data = array.GetSFSObject(i);
                ServerGuildData guildData = new ServerGuildData();
                guildData.FromSFSObject(data);
                guildDataList.Add(guildData);
            }
            if (UIGuildManager.Active) {
                UIGuildManager.Active.ProcessSearchOk(guildDataList, guildPage, totalPage);
            }
        } else {
            if (UIGuildManager.Active) {
                UIGuildManager.Active.ProcessSearchFalse();
            }
        }
    }

	/// <summary>
	/// Invitations received by this player. All array entries are parsed and passed on together.
	/// </summary>
	public static void InviteFriendToFriend(ISFSObject dt){
        List<ServerGuildInviteData> inviteDataList = new List<ServerGuildInviteData>();
        ISFSArray array = dt.GetSFSArray("inviteArray");
        for (int i = 0; i < array.Size(); i++) {
            ISFSObject data = array.GetSFSObject(i);
            ServerGuildInviteData inviteData  = new ServerGuildInviteData();
            inviteData.FromSFSObject(data);
            inviteDataList.Add(inviteData);
        }

        // Called with no check on the manager panel, so the static method receives the list even
        // when the panel is closed.
        UIGuildManager.ProcessInvite(inviteDataList);
    }

	/// <summary>
	/// Full refresh of guild state. Each part is loaded in place only when present, then the guild
	/// panel is rebuilt from the new data.
	/// </summary>
	public static void UpdatePlayerGuildInfo(ISFSObject dt){
        ISFSObject serverGuildObjet = dt.GetSFSObject("guilddata");
        if (serverGuildObjet != null) {
            LobbyNetworkManager.serverGuildData.FromSFSObject(serverGuildObjet);
        }

        serverGuildObjet = dt.GetSFSObject("playerGuild");
        if (serverGuildObjet != null) {
            LobbyNetworkManager.playerGuild.FromSFSObject(serverGuildObjet);
        }

        if (UIGuildManager.Active != null && UIGuildManager.Active.gameObject.activeInHierarchy) {
            UIGuildManager.Active.ResetUiStateWithNewGuildData();
        }

        if (UIChannelManager.Active) {
            // A player with a guild gets the stored chat history replayed and the announcement
            // posted. A player without one gets a fixed line instead.
            if (LobbyNetworkManager.playerGuild.HasGuild()) {
                for (int i = 0; i < LobbyNetworkManager.serverGuildData.chatList.Count; i++) {
                    UIChannelManager.Active.AddGuildChatData(LobbyNetworkManager.serverGuildData.chatList[i], false);
                }
                UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, LobbyNetworkManager.serverGuildData.announcement, 0, true, true);
            } else {
                // The last argument here is false, while the announcement line above passes true.
                UIChannelManager.Active.AddGuildInfoData(UIChannelManager.GuildDataType.GuildInfo, Global.GetString(19535), 0, true, false);
            }
        }
    }

	/// <summary>
	/// The whole message is read as guild data, not a nested object, and loaded into the shared
	/// guild data in place.
	/// </summary>
	public static void UpdateGuildInfo(ISFSObject dt){
        LobbyNetworkManager.serverGuildData.FromSFSObject(dt);
    }

	/// <summary>
	/// Called on entering a scene with its map number. It does anything only for a player who has a
	/// guild.
	/// </summary>
	public static void OnEnterScene(int mapName){        
        PlayerGuild playerGuild = LobbyNetworkManager.playerGuild;
        // Storing the map and arming canSendStatus lets UpdateOnlineStatus send one status for
        // this scene.
        if (playerGuild.HasGuild()) {
            currentMapName = mapName;
            canSendStatus = true;
            ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
            ServerGuildPlayerData serverGuildPlayerData = serverGuildData.GetPlayerDataByUuid(LobbyNetworkManager.playerInfo.GetUUID());
            if (serverGuildPlayerData != null) {
                // The local member's status is set at once, so the player's own entry shows it
                // before any server update.
                serverGuildPlayerData.onlineStatus = CurrentStatus();
            }
        }
    }

	/// <summary>
	/// Meant to be called every frame. It sends the local status at most once per OnEnterScene, and
	/// only after sendTime seconds and a change of SLG mode.
	/// </summary>
	public static void UpdateOnlineStatus(){
        deltaTime += Time.deltaTime;
        // Both conditions must pass. For example, with 61 seconds added up and the mode different
        // from lastMode, execution goes on. At 59 seconds, or with the same mode, it returns and
        // deltaTime keeps growing.
        if (deltaTime < sendTime || lastMode == SlgManager.GetSlgMode()) {
            return;
        }

        PlayerGuild playerGuild = LobbyNetworkManager.playerGuild;
        if (playerGuild.HasGuild()) {

            string status = CurrentStatus();

            // An empty status (NVN or PVE with no map, or another mode) sends nothing and leaves
            // lastMode and deltaTime unchanged, so the check runs again on later frames.
            if (!string.IsNullOrEmpty(status) && canSendStatus) {
                NetworkGuild.SendChangeOnlineStatus(status);
                lastMode = SlgManager.GetSlgMode();
                canSendStatus = false;
                deltaTime = 0;
            }
        }
    }

    /// <summary>
    /// Builds the encoded status for the current SLG mode. It is either a string id alone or
    /// "id|map". Modes not listed give an empty string.
    /// </summary>
    public static string CurrentStatus(){
        string result = string.Empty;
        // For example, PVE mode with map 1203 gives "19400|1203". Attack territory mode gives
        // "19401" with no map part.
        switch (SlgManager.GetSlgMode ()) {
        case SlgManager.SlgMode.Network_Attack_Terr_Mode:
            result = "" + 19401;
            break;
        case SlgManager.SlgMode.Network_Myself_Terr_Mode:
            result = "" + 19403;
            break;
        case SlgManager.SlgMode.Network_NVN_Mode:
            // With no map stored (0), the NVN and PVE cases give an empty status.
            if (currentMapName > 0) {
                result = "" + 19402 + "|" + currentMapName;
            }
            break;
        case SlgManager.SlgMode.Network_PVE_Mode:
            if (currentMapName > 0) {
                result = "" + 19400 + "|" + currentMapName;
            }
            break;
        default:
            break;
        }
        return result;
    }

    /// <summary>
    /// Decodes an encoded status into display text. The first part is a string id used as the
    /// format, and the optional second part is also looked up as a string id and passed as its
    /// argument.
    /// </summary>
    public static string CurrentStatus(string currentStatus){
        // Null or empty input gives no parts, so an empty string is returned.
        string[] strs = string.IsNullOrEmpty(currentStatus) ? new string[0] : currentStatus.Split(new char[]{ '|' });
        string status = string.Empty;
        if (strs.Length > 0) {
            // For example, "19400|1203" becomes string.Format(GetString(19400), GetString(1203)),
            // and "19403" formats GetString(19403) with an empty argument. int.Parse throws on a
            // part that is not a number.
            status = string.Format(Global.GetString(int.Parse(strs[0])), strs.Length > 1 ? Global.GetString(int.Parse(strs[1])) : string.Empty);
        }
        return status;
    }

    /// <summary>
    /// Checks locally whether a uuid can be invited. Checks run in order (member, then applicant,
    /// then already invited), and the first match decides.
    /// </summary>
    public static GameDefineGuild.InviteFriendResult CanInvitePlayer(string uuid){
        GameDefineGuild.InviteFriendResult result = GameDefineGuild.InviteFriendResult.Ok;
        ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
        // Only the local guild data is searched. A match against a member gives SameGuild and
        // stops the other checks.
        foreach (ServerGuildPlayerData playerData in serverGuildData.playerDataList) {
            if (playerData.uuid.Equals(uuid)) {
                result = GameDefineGuild.InviteFriendResult.SameGuild;
                break;
            }
        }
        // Pending applications are checked only when the uuid is not a member.
        if (result == GameDefineGuild.InviteFriendResult.Ok) {
            foreach (ServerGuildApplyData applyData in serverGuildData.applyDataList) {
                if (applyData.applicantUuid.Equals(uuid)) {
                    result = GameDefineGuild.InviteFriendResult.Apply;
                    break;
                }
            }
        }

        // Existing invites are checked last. Ok is returned only when none of the three lists
        // holds the uuid.
        if (result == GameDefineGuild.InviteFriendResult.Ok) {
            foreach (ServerGuildInviteData inviteData in serverGuildData.inviteDataList) {
                if (inviteData.inviteeUuid.Equals(uuid)) {
                    result = GameDefineGuild.InviteFriendResult.AlreadyInvite;
                    break;
                }
            }
        }

        return result;
    }
}
