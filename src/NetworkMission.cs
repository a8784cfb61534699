/*
 * Exchanges mission messages with the lobby server. Init must run first so that both response
 * handlers are registered, while Receive and MissionUI send requests holding one int. Both
 * handlers first load the reply into the shared LobbyNetworkManager.playerMission, then report
 * analytics and refresh whichever mission, achievement and world-map views are open.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using VelbeRio.Table;

public class NetworkMission
{
    public static void Init()
    {
        // Without these registrations, mission replies from the server reach neither handler.
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Mission, new LobbyNetworkManager.HandleResponseDelegate(HandleMission));
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Mission_Receive, new LobbyNetworkManager.HandleResponseDelegate(HandleMissionReceive));
    }

    public static void Receive(int missionId)
    {
        ISFSObject dt = Sfs2X.Entities.Data.SFSObject.NewInstance();
        dt.PutInt("missionid", missionId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Mission_Receive, dt, null);
        
    }

    public static void MissionUI(int ui)
    {
        ISFSObject dt = Sfs2X.Entities.Data.SFSObject.NewInstance();
        dt.PutInt("ui", ui);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Mission_UI, dt, null);

    }

    public static void HandleMission(ISFSObject dt)
    {
        // Mission state is loaded before the popups and views below read it.
        LobbyNetworkManager.playerMission.FromSFSObject(dt);

        // This is set only when a finished id other than 1501 queued a popup, so a reply holding
        // only 1501 shows none.
        bool justFinished = false;

        if (dt.ContainsKey("justfinished"))
        {
            int[] ids = dt.GetIntArray("justfinished");
            foreach (int id in ids)
            {
                if(id != 1501)
                {
                    justFinished = true;
                    UIPopupMsgManager.AddMissionMsgBase(id);
                }
                // Every finished id, 1501 included, is reported.
                AnalyticsManager.MissionComplete("mission_" + id);
            }
        }
        if (justFinished && UiSlgBaseManager.Active && UiSlgBaseManager.Active.gameObject.activeInHierarchy)
        {
            UIPopupMsgManager.CheckPopupShow();
        }
        if(UIPlayerMission.Inst != null)
        {
            UIPlayerMission.Inst.UpdateMissionUI();
        }
        // Achievement counts refresh on every mission reply, even when nothing finished.
        UIPlayerAchievement.needUpdateUI = true;
        UIPlayerAchievement.UpdateAchievementCountUI();
        
    }

    public static void HandleMissionReceive(ISFSObject dt)
    {
        LobbyNetworkManager.playerMission.FromSFSObject(dt);
        // This id drives the reward analytics, the tutorial trigger and each view refresh below.
        int missionId = dt.GetInt("missionid");

        
        Tab_TaskList task = TableManager.GetTaskListByID(missionId);
        // Only awards of type 4 are reported, with their amount, as a hard-currency reward from
        // "mission".
        for(int i = 0; i < task.GetAwardIDCount(); i++)
        {
            int awardType = task.GetAwardTypebyIndex(i);
            int awardAmount = task.GetAwardNumberbyIndex(i);
            if (awardType == 4)
            {
                AnalyticsManager.HardCurrencyReward(awardAmount, "mission");
            }
          
        }
        
        
        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_COLLECT_MISSION, missionId);
        }
        // Unlike HandleMission, this also requires the view to be active and passes the collected
        // mission id.
        if (UIPlayerMission.Inst != null && UIPlayerMission.Inst.gameObject.activeInHierarchy)
        {
            UIPlayerMission.Inst.UpdateMissionUI(missionId);
        }
        UIPlayerAchievement.needUpdateUI = true;
        UIPlayerAchievement.UpdateAchievementCountUI();
        if (UIWorldMapManager.Active != null && UIWorldMapManager.Active.gameObject.activeInHierarchy)
        {
            UIWorldMapManager.Active.RefeshReceiveMissionUi(missionId);
        }
    }
}
