/*
 * Sends PvE requests to the lobby server as SFSObjects and applies the three replies that Init
 * registers: entering a map, exploring, and refreshing PvE data. Entering a map stores the map and
 * atlas ids in SlgManager, saves the returned validation value and switches scene. Exploring has
 * three paths. An editor shortcut and a first-battle tutorial path both act locally without
 * sending anything. The normal path sends a request, and HandlePveExploreFh applies its outcome.
 */
using UnityEngine;
using VelbeRio.Table;
using Sfs2X.Entities.Data;
public class NetworkPVE
{
	#region 初始化
    /// <summary>
    /// Until this runs, none of the three handlers below is registered, so their replies are not
    /// applied.
    /// </summary>
    public static void Init ()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_PVE_ENTRY_MAP, HandlePveEntryMap);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_PVE_EXPLORE_FH, HandlePveExploreFh);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_PVE_UPDATE_INFO, HandlePveUpdateInfo);
    }
	#endregion
	
	#region 功能规则触发
	//功能规则
	// 1 建筑升级
	// 2 资源点开采量
	// 3 资源消耗
	// 4 英雄(副将)统率上升
	// 5 英雄升星
	// 6 扫除FH
	// 7 募兵
	// 8 征收
	// 9 捕放异兽
	// 10 祭天
    public static void SendNodeFunctionAchievements(int typeId, int addNum)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("typeId", typeId);
        dt.PutInt("addNum", addNum);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Pve_Function_Trigger_Achievements, dt, null);
    }
	#endregion
	
	#region PveEnd
    public static void SendFinishOne(bool win, int mapAtlasId)
    {
        SFSObject dt = new SFSObject();
        dt.PutBool("win", win);
        dt.PutInt("atlasId", mapAtlasId);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Pve_FinishOne, dt, null);
	}
	#endregion
	
	#region EntryPve Map
    public static void SendRequstEntryPveMap(int mapAtlasId, int mapId)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("atlasId", mapAtlasId);
		dt.PutInt("mapId", mapId);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Pve_Entry_Map, dt, null);
	}

    private static void HandlePveEntryMap(ISFSObject dt)
    {
        // The reply carries IsOk, a validation value vv, mapid (lowercase, unlike the mapId key
        // that was sent) and atlasId. A false IsOk changes nothing on the client.
        bool ok = dt.GetBool("IsOk");
        int vv = dt.GetInt("vv");
        int mapId = dt.GetInt("mapid");
        int atlasId = dt.GetInt("atlasId");

        if (ok)
        {
			// The ids are stored before the scene switch, and HandlePveExploreFh later reads
			// PVE_ATLARS_ID from here when it records an exploration.
			SlgManager.PVE_MAP_ID = mapId;
			SlgManager.PVE_ATLARS_ID = atlasId;
			
            // 写入新的验证
            LobbyNetworkManager.playerRuntimeData.SetValidate(GameValidate.GameValideKey.Entry_Pve_Map, vv);
            SlgManager.MyselfToPveScene(mapId, 1, false, WeatherUtil.DayOrNight.UnDefine);
            ClientGameRecodeLogic.AddPveEntry(atlasId);
            
            // Analytics run only for atlases with a positive sort index. For example, a sort index
            // of 3 begins mission "level_3".
            int sortIndex = GlobalFunction.GetSortIndexViaAtlasId(atlasId);
            if (sortIndex > 0)
            {
				AnalyticsManager.MissionBegin("level_" + sortIndex);
				
				//关卡维度增加“是否二次进入”的维度
                bool secondEntry = dt.ContainsKey("td_pve_secondEntry");
                AnalyticsManager.LogEvent_Pve_Entry(sortIndex, secondEntry);
			}
		
			// This is logged only when the server includes the key. Its int value is cast directly
			// to AnalyticsManager.HC_FirstChargeIntent, so it has to follow that enum's numbering.
			if (dt.ContainsKey("td_hc_firstChargeIntent"))
			{
				int firstChargeIntent = dt.GetInt("td_hc_firstChargeIntent");
				AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)firstChargeIntent);
			}
        }
    }
	#endregion
	
	#region 探查
    /// <summary>
    /// There are three exclusive paths, checked in order: the editor ExploreSkip shortcut, the
    /// first-battle tutorial, and the real server request.
    /// </summary>
    public static void SendRequstExploreFootHold()
    {
        // This editor-only shortcut applies a finished exploration locally, with no request sent
        // and no HandlePveExploreFh call. The location-over check runs only when
        // CheckExploreAllOver(true) returns false.
        if(Application.isEditor && DebugController.Inst.ExploreSkip)
        {
            BuildFunctionClass.ExploreFinished = true;
            SlgManager.AddCurExploreCount();
         
            if(SlgManager.CheckExploreAllOver(true) == false)
            {
                SlgManager.CheckExploreLocationOver();
            }
            SlgManager.UpdateExploreIcon(true);
        
            // Clears the exploring flag on the owner of the NwFoothold the exploring army stands
            // on, as the failure branch of HandlePveExploreFh does. This is skipped when either
            // lookup returns null.
            NwSlgArmy exploreArmy = SlgManager.GetExploreArmy();
            if (exploreArmy != null)
            {
                NwFoothold fh = SlgManager.FindFhDataById(exploreArmy.m_curFhId);
                if(fh != null)
                {
                    fh.GetOwner().SetExploring(false);
                }
            }
            return;
        }
        
        // In the first tutorial battle OnExplore runs at once with no request sent, and the
        // check-answer flag is reset rather than set.
        if(Tutorial.IsFirstBattle())
	    {
		    SlgManager.OnExplore();
		    //pve教程屏蔽探查随机事件,这里是为了让网络回来之前也跳过
			if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
			{
				UiPVEManager.Active.ResetCheckExplodeAnswer();
			}
			if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
			{
				UiSlgManager.Active.ResetCheckExplodeAnswer();
			}
			return;
		}
		
        // The request carries no fields. The reply reaches HandlePveExploreFh, which resets the
        // check-answer flag set just below.
        SFSObject dt = new SFSObject();

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Pve_Explore_Fh, dt, null);
		
        //pve教程屏蔽探查随机事件
		if (SlgManager.IsInPvEMode() && UiPVEManager.Active)
		{
			UiPVEManager.Active.SetCheckExplodeAnswer();
		}
		if (SlgManager.IsInSelfMode() && UiSlgManager.Active)
		{
			UiSlgManager.Active.SetCheckExplodeAnswer();
		}		
    }

    private static void HandlePveExploreFh(ISFSObject dt)
    {
        bool ok = dt.GetBool("IsOk");

        if (ok)
        {
	        // On success, Global.PVE_EXPLORE_COMMOND is added to the running command-point spend
	        // and exploreCount is incremented, both before OnExplore runs.
	        SlgManager.exploreCommandPointConsume += Global.PVE_EXPLORE_COMMOND;
			SlgManager.exploreCount++;
			//标记本关卡第一次探查
			SlgManager.exploreFirstEntry = dt.ContainsKey("td_pve_firstEntryExplore");
			SlgManager.OnExplore();
			ClientGameRecodeLogic.AddPveExplode(SlgManager.PVE_ATLARS_ID);
        }
        else
        {
			// On failure, the local exploring state is undone: exploration is marked finished, the
			// owner of the army's NwFoothold stops exploring, and the icon is refreshed. Then
			// alert string 270 is shown.
			BuildFunctionClass.ExploreFinished = true;

			NwSlgArmy exploreArmy = SlgManager.GetExploreArmy();
			if (exploreArmy != null)
			{
				NwFoothold fh = SlgManager.FindFhDataById(exploreArmy.m_curFhId);
				if(fh != null)
				{
					fh.GetOwner().SetExploring(false);
				}
			}
			
			SlgManager.UpdateExploreIcon(true);
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(270));
        }
		//pve教程屏蔽探查随机事件
		if (UiPVEManager.Active)
		{
			// The flags are reset on both UIs whenever they exist, on success or failure, without
			// the mode checks used when they were set.
			UiPVEManager.Active.ResetCheckExplodeAnswer();
		}
		if (UiSlgManager.Active)
		{
			UiSlgManager.Active.ResetCheckExplodeAnswer();
		}
    }
	#endregion
	
	#region 更新客户端数据
    private static void HandlePveUpdateInfo(ISFSObject dt)
    {
        // Rebuilds playerPveInfo from the "data" array of the update message.
        LobbyNetworkManager.playerPveInfo.FromSfsArray(dt.GetSFSArray("data"));
    }
	#endregion
}
