using Sfs2X.Entities.Data;

public class CommandLogic
{
    public static void HandleCommandPoint(ISFSObject dt)
    {
        LobbyNetworkManager.playerInfo.CommandPoint = dt.GetInt("commandpoint");
        LobbyNetworkManager.playerInfo.CommandPointDeltaTime = GlobalFunction.GetCommondRestoreTime();
        if (PushNotificationManager.Active)
        {
            PushNotificationManager.Active.ScheduleCommandPointNotification();
        }
    }
}
