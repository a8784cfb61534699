/*
 * Connects achievement traffic to the lobby connection. Init routes the three server achievement
 * messages to the AchievementLogic handlers, and Receive asks the server to grant one achievement
 * by its id.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class NetworkAchievement : MonoBehaviour
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Achievement, AchievementLogic.HandleAchievement);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Achievement_Change, AchievementLogic.HandleAchievementChange);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Achievement_Change_By_Explore, AchievementLogic.HandleAchievementChangeByExplore);
    }
   
    public static void Receive(int _achievementId)
    {
        ISFSObject dt = SFSObject.NewInstance();
        // The id is sent under the all-lower-case key "achievementid".
        dt.PutInt("achievementid",_achievementId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Achievement_Receive, dt);
    }
}
