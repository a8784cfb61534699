/*
 * Sends gift-claim, exchange-code and slogen requests and turns the server's replies into
 * player-state updates and alert messages. Claim replies and new-gift pushes both replace
 * LobbyNetworkManager.playerGiftPackage from their giftInfo array and refresh the shop's package
 * panel when it exists. New-gift titles are formatted and queued in newGiftStrList, and
 * ShowNewGiftTips later shows and empties that queue. Exchange-code and slogen replies map an
 * integer result onto a local enum and show one alert per known value.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class NetworkGift
{
    /// <summary>
    /// Values are cast straight from the reply's integer result, so order fixes meaning: 3 is
    /// UnValid and 5 is CodeAlreadyGain; an integer with no member falls to the handler's default
    /// and shows nothing.
    /// </summary>
    public enum ExChangeCodeReuslt
    {
        Unkonw = 0,
        Ok,
        CodeNotExsit,
        UnValid,
        ActivityNotWorkNow,
        CodeAlreadyGain
    }

    /// <summary>
    /// Numbered independently of ExChangeCodeReuslt: 2 here is SlogenAlreadyGain, whereas 2 there
    /// is CodeNotExsit, so a result must not be cast to the other enum.
    /// </summary>
    public enum ExChangeSlogenReuslt
    {
        Unkonw = 0,
        Ok,
        SlogenAlreadyGain,
        UnValid,
        ActivityNotWorkNow
    }
	
    /// <summary>
    /// Pending new-gift alert texts, already formatted; filled by HandleGiftAddNew and emptied by
    /// ShowNewGiftTips or Init.
    /// </summary>
    private static List<string> newGiftStrList = new List<string>();

	public static void Init ()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Gift_Gain_Result, HandleGainGiftResult);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Gift_AddNew, HandleGiftAddNew);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Gift_ExChangeCodeReuslt, HandleExChangeCode);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Gift_ExChangeSlogenReuslt, HandleExChangeSlogen);
        // Drops titles queued before a re-init so they are not shown later.
        newGiftStrList.Clear();
	}

    /********************************************************************/
    //  Send
    /********************************************************************/
    public static void SendGainGiftWithId(string id)
    {
        SFSObject sfsObject = new SFSObject();
        sfsObject.PutUtfString("id", id);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_Gift_Gain, sfsObject);
    }

    /// <summary>
    /// The code and slogen strings are sent as given; their replies are handled by
    /// HandleExChangeCode and HandleExChangeSlogen, registered in Init.
    /// </summary>
    public static void SendGainExchangeCode(string code)
    {
        SFSObject sfsObject = new SFSObject();
        sfsObject.PutUtfString("code", code);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_ExChange_Code, sfsObject);
    }

    public static void SendGainSlogenCode(string slogen)
    {
        SFSObject sfsObject = new SFSObject();
        sfsObject.PutUtfString("slogen", slogen);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_ExChange_Slogen, sfsObject);
    }

    /********************************************************************/
    //  Process
    /********************************************************************/
    public static void HandleGainGiftResult(ISFSObject dt)
    {
        // The package list and title are read before the switch, so the package is replaced
        // whatever the result.
        Global.GainGiftResult result = (Global.GainGiftResult)dt.GetInt("result");
        LobbyNetworkManager.playerGiftPackage.FromSFSArray(dt.GetSFSArray("giftInfo"));

        string giftTitle = dt.GetUtfString("title");

        switch (result)
        {
            case Global.GainGiftResult.Ok:
                {
                    PlayerRes gainList = new PlayerRes();
                    gainList.FromSFSObject(dt.GetSFSObject("gainList"));
                    // The Ok branch expects pRes, pInfo, pItem and pEquip in the reply, applies
                    // all four, and only then refreshes the resource and info UI; from pItem only
                    // the materials are replaced.
                    UIGlobalManager.Active.AddAndShowAlertMessage(string.Format(Global.GetString(4859), giftTitle), DataTables.GameConst.Color_Green_Positive);

                    // update pRes,pInfo,pItem,pEquipments
                    LobbyNetworkManager.playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
                    LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
                    PlayerItem.Inst.MaterialFromSFSObject(dt.GetSFSObject("pItem"));
                    LobbyNetworkManager.playerEquip.FromSFSObject(dt.GetSFSObject("pEquip"));

                    // The shop receives the gained equipment only if it exists; the state above is
                    // updated either way.
                    if (UiShop.Active)
                    {
                        UiShop.Active.GetEquipItems(dt.GetSFSArray("gainEquipList"));
                    }

                    LobbyNetworkManager.UpdatePlayerResUI();
                    LobbyNetworkManager.UpdatePlayerInfoUI();
                }
                break;
            case Global.GainGiftResult.TimeOver:
                UIGlobalManager.Active.AddAndShowAlertMessage(string.Format(Global.GetString(4861), giftTitle), DataTables.GameConst.Color_Green_Positive);
                break;
            case Global.GainGiftResult.Unkonw:
            // These failure results share one message; a result not listed here shows no alert but
            // still reaches the shop refresh below.
            case Global.GainGiftResult.NotFind:
            case Global.GainGiftResult.DataError:
            case Global.GainGiftResult.ProcessFalse:
                UIGlobalManager.Active.AddAndShowAlertMessage(string.Format(Global.GetString(4860), giftTitle), DataTables.GameConst.Color_Green_Positive);
                break;
            default:
                break;
        }

        if (UiShop.Active)
        {
            UiShop.Active.RefeshPackagePanelNow();
        }
    }

    public static void HandleGiftAddNew(ISFSObject dt)
    {
        string giftTitle = dt.GetUtfString("title");
        // An empty or missing title queues nothing, yet the tip invocation and the package update
        // below still run.
        if (!string.IsNullOrEmpty(giftTitle))
        {
            giftTitle = string.Format(Global.GetString(4858), giftTitle);
            newGiftStrList.Add(giftTitle);
        }

        LobbyNetworkManager.Instance.InvkeShowNewGiftTips();
        LobbyNetworkManager.playerGiftPackage.FromSFSArray(dt.GetSFSArray("giftInfo"));

        if (UiShop.Active)
        {
            UiShop.Active.RefeshPackagePanelNow();
        }
    }

    public static void ShowNewGiftTips()
    {
        // While the loading UI is up the method returns before clearing, so queued titles survive
        // until a later call.
        if (UiLoading.isLoadingUI) return;

        for (int i = 0; i < newGiftStrList.Count; i++)
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(newGiftStrList[i], DataTables.GameConst.Color_Green_Positive);
        }

        newGiftStrList.Clear();
    }

    public static void HandleExChangeCode(ISFSObject dt)
    {
        ExChangeCodeReuslt result = (ExChangeCodeReuslt)dt.GetInt("result");
        switch(result)
        {
            case ExChangeCodeReuslt.Ok:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4824), DataTables.GameConst.Color_Green_Positive);
                break;
            // Unkonw shares the not-found message; only Ok is shown in the positive colour.
            case ExChangeCodeReuslt.Unkonw:
            case ExChangeCodeReuslt.CodeNotExsit:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4825), DataTables.GameConst.Color_Red_Negative);
                break;
            case ExChangeCodeReuslt.UnValid:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4826), DataTables.GameConst.Color_Red_Negative);
                break;
            case ExChangeCodeReuslt.ActivityNotWorkNow:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(2483), DataTables.GameConst.Color_Red_Negative);
                break;
            case ExChangeCodeReuslt.CodeAlreadyGain:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(306), DataTables.GameConst.Color_Red_Negative);
                break;
            default:
                break;
        }
    }

    public static void HandleExChangeSlogen(ISFSObject dt)
    {
        ExChangeSlogenReuslt result = (ExChangeSlogenReuslt)dt.GetInt("result");
        switch (result)
        {
            case ExChangeSlogenReuslt.Ok:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4827), DataTables.GameConst.Color_Green_Positive);
                break;
            case ExChangeSlogenReuslt.Unkonw:
            case ExChangeSlogenReuslt.UnValid:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4828), DataTables.GameConst.Color_Red_Negative);
                break;
            case ExChangeSlogenReuslt.SlogenAlreadyGain:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4829), DataTables.GameConst.Color_Red_Negative);
                break;
            case ExChangeSlogenReuslt.ActivityNotWorkNow:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(2483), DataTables.GameConst.Color_Red_Negative);
                break;
            default:
                break;
        }

        // The activity list is refreshed after every result, failures included, but only when the
        // panel is active; a panel showing SlogenExchange is refreshed with that type passed back
        // in.
        if (UiWorldActivity.Active && UiWorldActivity.Active.gameObject.activeInHierarchy)
        {
            if (UiWorldActivity.Active.curActivityShowType == Global.ActivityShowType.SlogenExchange)
            {
                UiWorldActivity.Active.RefreshActivityList(true, true, Global.ActivityShowType.SlogenExchange);
            }
            else
            {
                UiWorldActivity.Active.RefreshActivityList(true);
            }
        }
    }
}
