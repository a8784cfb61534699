/*
 * Client side of the server activity system. The Send methods post queries or claim requests to
 * the lobby, and the handlers registered in Init apply the replies. A query reply reloads the
 * shared serverActivityManager from the activity array and rebuilds the activity window if one is
 * open. Replies to command-point, friend-count and Hc-count claims act only when the server
 * reports isOk: each refreshes its panel and plays the reward sound. A failed claim gives no
 * client feedback.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Notes: Server Activities System
/// </summary>
public class NetworkActivity
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Activity_Query, HandleQueryActivities);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Activity_CommandPoint, HandleGetCommandPoint);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Activity_FriendNum, HandleGetFriendNumPackage);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Activity_HcNum, HandleGetHcNumPackage);
    }

    public static void SendQueryActivities()
    {
        // The query carries no parameters, and its reply arrives in HandleQueryActivities.
        ISFSObject dt = SFSObject.NewInstance();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Activity_Query, dt);
    }

    public static void SendGetCommandPoint(int type)
    {
        ISFSObject dt = SFSObject.NewInstance();
        // The reply also carries a "type" key, which HandleGetCommandPoint passes on to
        // RefreshMoreCpCD.
        dt.PutInt("type", type);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Activity_CommandPoint, dt);
    }

    public static void SendGetFriendNumPackage(int type)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutInt("type", type);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Activity_FriendNum, dt);
    }

    public static void SendGetHcNumPackage(int type)
    {
        ISFSObject dt = SFSObject.NewInstance();
        dt.PutInt("type", type);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Activity_HcNum, dt);
    }

    private static void HandleQueryActivities(ISFSObject dt)
    {
        ISFSArray activities = dt.GetSFSArray("activities");
        // The manager state is replaced before the UI is rebuilt, so InitUI reads the fresh
        // activity list.
        LobbyNetworkManager.serverActivityManager.FromSFSArray(activities);
        if (UiWorldActivity.Active)
        {
            UiWorldActivity.Active.InitUI();
        }
    }

    private static void HandleGetCommandPoint(ISFSObject dt)
    {
        bool isOk = dt.GetBool("isOk");
        int type = dt.GetInt("type");
        if (isOk)
        {
            // If no activity window is active, the window refresh is skipped, but the sound and
            // the alert still play.
            if (UiWorldActivity.Active)
            {
                UiWorldActivity.Active.RefreshMoreCpCD(true, type);
            }
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
            // Only the command-point claim shows a text alert, in the positive green colour. The
            // friend and Hc package claims only refresh their panel and play a sound.
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(23918),
                DataTables.GameConst.Color_Green_Positive);
        }
    }

    private static void HandleGetFriendNumPackage(ISFSObject dt)
    {
        bool isOk = dt.GetBool("isOk");
        int type = dt.GetInt("type");
        if (isOk)
        {
            if (UiWorldActivity.Active)
            {
                UiWorldActivity.Active.RefreshFriendNumPanel();
            }
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
        }
    }

    private static void HandleGetHcNumPackage(ISFSObject dt)
    {
        bool isOk = dt.GetBool("isOk");
        int type = dt.GetInt("type");
        if (isOk)
        {
            if (UiWorldActivity.Active)
            {
                UiWorldActivity.Active.RefreshHcNumPanel();
            }
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
        }
    }
}
