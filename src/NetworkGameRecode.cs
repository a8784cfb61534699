/*
 * Registers a handler that copies the gameRecode block of each matching server reply into
 * LobbyNetworkManager.playerGameRecode; every member is static.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
public class NetworkGameRecode : MonoBehaviour
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_MineGameRecodeUpdate, HandleMineGameRecodeUpdate);
    }
    private static void HandleMineGameRecodeUpdate(ISFSObject dt)
     {
        ISFSObject gameRecodeSFS = dt.GetSFSObject("gameRecode");
        LobbyNetworkManager.playerGameRecode.FromSFSObject(gameRecodeSFS);
    }

}
