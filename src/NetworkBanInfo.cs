/*
 * Registers a single handler that replaces the shared playerBanInfo with the server's banInfo
 * object whenever a ban-info update arrives.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class NetworkBanInfo
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Update_Ban_Info, HandleUpdateBanInfo);
    }
    private static void HandleUpdateBanInfo(ISFSObject dt)
    {
        LobbyNetworkManager.playerBanInfo.FromSFSObject(dt.GetSFSObject("banInfo"));
    }

}
