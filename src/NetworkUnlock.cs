/*
 * Sends unlock updates as an UnlockType number plus an id. Init registers HandleUnlock, which
 * hands the whole reply object to LobbyNetworkManager.playerUnlock.FromSFSObject.
 */
using Sfs2X.Entities.Data;

using VelbeRio.Table;


public class NetworkUnlock
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Unlock, HandleUnlock);
    }

    public static void SendUpdateUnLock(UnlockType unlockType, int id)
    {
        ISFSObject param = SFSObject.NewInstance();
        param.PutInt("type", (int)unlockType);
        param.PutInt("id", id);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_UpdateUnlock,  param, null);
    }

    private static void HandleUnlock(ISFSObject dt)
    {
        LobbyNetworkManager.playerUnlock.FromSFSObject(dt);
    }
}
