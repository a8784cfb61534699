/*
 * Handles hard-currency exchanges over the lobby connection. The Send methods pack ids and counts
 * into parallel int arrays and send them. The handlers bound in Init apply the reply to the shared
 * LobbyNetworkManager player state, refresh the UI, play a reward sound and report purchases to
 * AnalyticsManager. Successful exchange replies also log a per-unit price computed from the
 * returned cost and count arrays, and NetworkHardCorrencyDebug only hooks a callback into
 * LobbyNetworkManager.debugDelegate.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class NetworkHardCorrencyDebug
{
    public static void Init()
    {
        // Adds DebugProcess to the multicast debugDelegate. Each call to Init adds it again, so
        // calling Init twice makes it run twice per invocation.
        LobbyNetworkManager.debugDelegate += DebugProcess;
    }

    public static void DebugProcess()
    {
        if (!DebugController.Inst.hardCurrencyDebug)
        {
            return;
        }
    }
}


// 这个类处理钻石相关的网络请求
public class NetworkHardCorrency
{

    public static void Init()
    {
        // 服务器钻石兑换资源的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_HCExchange, HandleHCExchange);
        // 服务器钻石兑换道具的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_HCExchange_Item, HandleHCExchangeItem);
        // 服务器钻石兑换英雄槽位的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_HCExchange_HeroSlot, HandleHCExchangeHeroSlot);
        // 玩家钻石改变的返回
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_HCChange, HandleHCChange);
    }

    public static void SendHCExchangeItem(List<int> itemId, List<int> itemNum)
    {
        ISFSObject obj = SFSObject.NewInstance();
        // id and num go out as two arrays matched by index, so itemId[i] pairs with itemNum[i]. A
        // null list throws on ToArray before anything is sent.
        obj.PutIntArray("id", itemId.ToArray());
        obj.PutIntArray("num", itemNum.ToArray());
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_HCExchange_Item, obj);
    }

    static void HandleHCExchangeItem(ISFSObject dt)
    {
        // A reply without IsOK set to true changes nothing: no state, UI, analytics or sound.
        bool result = dt.GetBool("IsOK");
        if (result)
        {
            {
                int[] idList = dt.GetIntArray("itemId");
                int[] numList = dt.GetIntArray("itemNum");
                int[] hcCostList = dt.GetIntArray("itemCost");

                if (idList != null && idList.Length > 0)
                {
                    for (int i = 0; i < idList.Length; ++i)
                    {
                        // The unit price is cost divided by count in floating point; for example,
                        // 50 for 10 items logs 5.0 each. numList and hcCostList are read by
                        // idList's index, so all three arrays must be the same length.
                        AnalyticsManager.HardCurrencyConsume("item_" + idList[i], numList[i], (float)hcCostList[i] / (float)numList[i]);
                    }
                }
            }
            
            // Player state is applied before UpdatePlayerInfoUI so that the refresh reads the
            // updated playerInfo.
            PlayerItem.Inst.MaterialFromSFSObject(dt.GetSFSObject("pItem"));
            LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
            LobbyNetworkManager.UpdatePlayerInfoUI();
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
        }
    }

    public static void SendHCExchangeHeroSlot()
    {
        ISFSObject obj = SFSObject.NewInstance();
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_HCExchange_HeroSlot, obj);
    }

    static void HandleHCExchangeHeroSlot(ISFSObject dt)
    {
        bool result = dt.GetBool("IsOK");
        if (result)
        {
            // 更新玩家数据
            LobbyNetworkManager.playerMisc.FromSFSObject(dt.GetSFSObject("playerMisc"));
            LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
            LobbyNetworkManager.UpdatePlayerInfoUI();

            // After a hero slot is bought, the army UI is shown. The troop and ally panels are
            // refreshed only if their GameObjects are active in the hierarchy, so hidden panels
            // are left as they were.
            UiSlgBaseManager.Active.ShowArmyUi();
            if (UITroopControl.Active.gameObject.activeInHierarchy)
            {
                UITroopControl.Active.RefreshArmyList();
            }
            if (UiAllyManager.Active.gameObject.activeInHierarchy)
            {
                UiAllyManager.Active.RefreshAllyLead();
            }
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
        }
    }

    public static void SendHCExchange(List<int> resId, List<int> resExNum, AnalyticsManager.HC_ExchangeIntent hcExchangeIntent = AnalyticsManager.HC_ExchangeIntent.None)
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutIntArray("id", resId.ToArray());
        obj.PutIntArray("num", resExNum.ToArray());
        // The intent enum is sent as its int value. HandleHCExchange and HandleHCChange read the
        // same key from replies and log it only when it is present.
        obj.PutInt("td_hc_exchangeIntent", (int)hcExchangeIntent);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_HCExchange, obj);
    }

    static void HandleHCExchange(ISFSObject dt)
    {
        bool result = dt.GetBool("IsOK");
        if (result)
        {
            {
                int[] idList = dt.GetIntArray("resId");
                int[] numList = dt.GetIntArray("resNum");
                int[] hcCostList = dt.GetIntArray("resCost");

                if (idList != null && idList.Length > 0)
                {
                    for (int i = 0; i < idList.Length; ++i)
                    {
                        AnalyticsManager.HardCurrencyConsume("resource_" + idList[i], numList[i], (float)hcCostList[i] / (float)numList[i]);
                    }
                }
            }

            LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
            LobbyNetworkManager.playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
            LobbyNetworkManager.playerMisc.FromSFSObject(dt.GetSFSObject("pMisc"));

            LobbyNetworkManager.UpdatePlayerInfoUI();
            LobbyNetworkManager.UpdatePlayerResUI();

            // CheckCommand opens the search UI only if CheckSearchCommand passes, and
            // ShowRaidSearch opens it unconditionally. None or any other value does nothing.
            switch (UIGlobalManager.Active.NextOperation)
            {
                case UIGlobalManager.ExchangeNextOperation.None:
                    break;
                case UIGlobalManager.ExchangeNextOperation.CheckCommand:
                    if (GlobalFunction.CheckSearchCommand())
                    {
                        GlobalFunction.GetUIManager().SetUIActive(UIInfo.ERT_SEARCH);
                    }
                    break;
                case UIGlobalManager.ExchangeNextOperation.ShowRaidSearch:
                    GlobalFunction.GetUIManager().SetUIActive(UIInfo.ERT_SEARCH);
                    break;
                default:
                    break;
            }
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");

            if (dt.ContainsKey("td_hc_exchangeIntent"))
            {
                AnalyticsManager.HC_ExchangeIntent hcExchangeIntent = (AnalyticsManager.HC_ExchangeIntent)dt.GetInt("td_hc_exchangeIntent");
                AnalyticsManager.LogEvent_Hc_ExchangeIntent(hcExchangeIntent);
            }

            if (dt.ContainsKey("td_hc_firstChargeIntent"))
            {
                AnalyticsManager.HC_FirstChargeIntent hcFirstChargeIntent = (AnalyticsManager.HC_FirstChargeIntent)dt.GetInt("td_hc_firstChargeIntent");
                AnalyticsManager.LogEvent_Hc_FirstChargeIntent(hcFirstChargeIntent);
            }
        }
    }

    static void HandleHCChange(ISFSObject dt)
    {
        // Unlike the exchange handlers, this one has no IsOK check, so every HCChange message
        // overwrites playerInfo and refreshes both the info and resource UI.
        LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
        LobbyNetworkManager.UpdatePlayerInfoUI();
        LobbyNetworkManager.UpdatePlayerResUI();

        if (dt.ContainsKey("td_hc_exchangeIntent"))
        {
            AnalyticsManager.HC_ExchangeIntent hcExchangeIntent = (AnalyticsManager.HC_ExchangeIntent)dt.GetInt("td_hc_exchangeIntent");
            AnalyticsManager.LogEvent_Hc_ExchangeIntent(hcExchangeIntent);
        }
    }
}
