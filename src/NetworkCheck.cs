/*
 * Runs the lobby heartbeat: it sends an empty connectivity ping, and the reply resets the lobby's
 * connectivity timer. During the first tutorial battle no ping is sent; the timer is reset locally
 * instead, so no ping goes out during that battle.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

using UnityEngine;

public class NetworkCheck : MonoBehaviour
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Check_Connectivity, HandlerConnectivity);
    }

    //发送心跳
    public static void SendConnectivity()
    {
        SFSObject dt = new SFSObject();
        if (Tutorial.IsFirstBattle())
        {
            LobbyNetworkManager.ResetCheckConnectivityTime();
        }
        else
        {
            LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_Check_Connectivity, dt);
        }
    }
    public static void HandlerConnectivity(ISFSObject dt)
    {
        LobbyNetworkManager.ResetCheckConnectivityTime();
    }
}
