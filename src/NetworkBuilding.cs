/*
 * Sends building-upgrade and territory-unlock requests and applies the server's answers. An
 * upgrade answer overwrites the matching command slot and closes the upgrade UIs. It then
 * refreshes the foothold and order displays and subtracts the returned cost from local resources.
 * An unlock answer rebuilds the foothold's data and its client model. Both handlers do nothing
 * when isOK is false.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

using UnityEngine;

using static DataTables;

public class NetworkBuilding
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Build_Start_Response, HandleBuildingUpgrade);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Building_Unlock_Response, HandleTerritoryBuildingUnlock);
    }

    public static void SendStartBuildingUpgrade(int id, int fid, int cid)
    {
        ISFSObject dt = new SFSObject();
        // The id is narrowed to a short, so values outside the short range wrap.
        dt.PutShort("id", (short)id);
        dt.PutInt("fid", fid);
        dt.PutInt("cid", cid);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Build_Start, dt);
    }

    public static void HandleBuildingUpgrade(ISFSObject dt)
    {
        bool isOK = dt.GetBool("isOK");
        if (isOK)
        {
            ISFSObject commandSlotSfs = dt.GetSFSObject("commandSlot");
            // The slot is chosen by the slotIndex in the reply and then overwritten with that
            // reply's full contents.
            CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(commandSlotSfs.GetInt("slotIndex"));
            commandSlot.FromSFSObject(commandSlotSfs);

            // The upgrade panels are closed and the selection is cancelled before the foothold is
            // selected again below.
            if (UiBuildingUpgrade.Active)
            {
                UIManager.Active.CloseUI(UIInfo.UPGRADE_CITY, true);
                UIManager.Active.CloseUI(UIInfo.BUILDING_OPERATE, true);
                SlgGame.Active.CancelSelectFoothold();
            }

            // The slot's param1 is used as the foothold id.
            ClientFoothold fh = SlgGame.Active.FindFhWithID(commandSlot.param1);
            if (fh != null)
            {
                fh.DismissUpgradeModel();
                fh.RemoveAllResModle();
                SlgGame.Active.SelectClientFootHold(fh);
            }

            if (UiOrder.Active)
            {
                UiOrder.Active.RefreshOrderList();
                UiOrder.Active.HideOrderSelect();
            }

            if(UiSlgManager.Active)
            {
                UiSlgManager.Active.RefreshOrderNum();
            }

            int resId = dt.GetInt("resId");
            int resNum = dt.GetInt("resNum");
            // The cost is subtracted locally from the resource named by resId, and the resource UI
            // is redrawn right after.
            LobbyNetworkManager.playerRes.SubResNum((PlayerRes.RES_TYPE)resId, resNum);
            LobbyNetworkManager.UpdatePlayerResUI();

            if (dt.ContainsKey("td_hc_firstChargeIntent"))
            {
                int fci = dt.GetInt("td_hc_firstChargeIntent");
                AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)fci);
            }
        }
    }

    public static void SendTerritoryBuildingUnlock(int fhId)
    {
        ISFSObject dt = new SFSObject();
        dt.PutInt("fhId", fhId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Building_Unlock, dt);
    }

    public static void HandleTerritoryBuildingUnlock(ISFSObject dt)
    {
        bool isOK = dt.GetBool("isOK");
        if (isOK)
        {
            int fid = dt.GetInt("fid");
            int bid = dt.GetInt("bid");

            // The old build id has to be checked before UpdateFhBuild replaces it; otherwise the
            // gold-mine unlock message would never show.
            NwFoothold lockedMineFh = LobbyNetworkManager.playerCity.GetFootholdInfoById(fid);
            if (lockedMineFh != null && lockedMineFh.m_currentBuildId == GameConst.LockedMineBuildingId)
            {
                UiUnlockMessage.Show(UiUnlockMessage.UnlockType.GoldMine, fid.ToString());
            }

            ISFSObject fhSfs = dt.GetSFSObject("fh");
            LobbyNetworkManager.playerCity.UpdateFhBuild(fid, bid, fhSfs);
            
            // Updates the lobby city data first, then SlgManager, then the scene objects, so each
            // layer reads the new building.
            SlgManager.ProcessFootholdChange(fid, bid, fhSfs);

            if (SlgGame.Active != null)
            {
                ClientFoothold seleOwnNewFh = SlgGame.Active.FindFhWithID(fid);
                if (seleOwnNewFh != null)
                {
                    // The mode change returns a possibly new foothold object, and later calls use
                    // that returned object.
                    seleOwnNewFh = SlgGame.Active.ChangeCleintFootholdMode(seleOwnNewFh);
                    seleOwnNewFh.UpdateBuildingChange();
                    SlgGame.Active.m_SlgCameraControl.UpdateFootHoldNameScale();
                }
            }
        }
    }
}
