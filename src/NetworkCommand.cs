/*
 * Registers CommandLogic.HandleCommandPoint for command-point replies and sends an empty request
 * for them; the reply is parsed in CommandLogic.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

using UnityEngine;

public class NetworkCommand
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Command_Point, CommandLogic.HandleCommandPoint);
    }

    //指挥确认信息
    public static void GetCommandPoint()
    {
        SFSObject dt = new SFSObject();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Command_Point, dt);
    }
}
