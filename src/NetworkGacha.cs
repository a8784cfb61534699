/*
 * Sends chest-gacha requests and applies the server's gacha and cooldown replies to shared player
 * state held on LobbyNetworkManager and PlayerItem.Inst. Init must run first so that both reply
 * commands are routed to their handlers. Both requests travel on one command and differ only in
 * the getChestCd flag. A gacha reply overwrites whichever state blocks it carries, then refreshes
 * the gacha panel and free-chest tip, then logs analytics; a cooldown reply touches only the gacha
 * state.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class NetworkGacha
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Chest_Gacha, HandleGacha);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Chest_Gacha_CdTime, HandleGachaCDTime);
    }

    #region RESPONSE

    private static void HandleGacha(ISFSObject dt)
    {
        // An error reply is only logged: no state, UI or analytics is touched.
        if (dt.ContainsKey("error"))
        {
            Debug.Log("error:" + dt.GetUtfString("error"));
        }
        else
        {
            if (dt.ContainsKey("playerItem"))
            {
                PlayerItem.Inst.FromSFSObject(dt.GetSFSObject("playerItem"));

                if (UIHeroLimitAttribute.Active && UIHeroLimitAttribute.Active.gameObject.activeInHierarchy)
                {
                    UIHeroLimitAttribute.Active.RefeshUIWhenResOrItemChange();
                }
            }

            if (dt.ContainsKey("pInfo"))
            {
                LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
            }

            if (dt.ContainsKey("playerGacha"))
            {
                LobbyNetworkManager.playerGacha.FromSFSObject(dt.GetSFSObject("playerGacha"));
            }

            if (dt.ContainsKey("pRes"))
            {
                LobbyNetworkManager.playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
            }

            // The state blocks are applied before this point, so the result panel and the free tip
            // refreshed here read the reply's values; the panel is skipped when absent or
            // inactive, but the tip is refreshed in every non-error case.
            if (UIChestGacha.Active && UIChestGacha.Active.gameObject.activeInHierarchy)
            {
                UIChestGacha.Active.ShowGachaResult(dt);
            }

            UIChestGacha.RefreshFreeTip();

            #region tdlog

            if (dt.ContainsKey("td_gacha_type"))
            {
                int gachaType = dt.GetInt("td_gacha_type");
                AnalyticsManager.LogEvent_Gacha((AnalyticsManager.GachaType)gachaType);
            }

            // Only the key's presence is checked; its value is not read, and the intent logged is
            // always Gacha.
            if (dt.ContainsKey("td_hc_exchangeIntent"))
            {
                AnalyticsManager.LogEvent_Hc_ExchangeIntent(AnalyticsManager.HC_ExchangeIntent.Gacha);
            }

            if (dt.ContainsKey("td_hc_firstChargeIntent"))
            {
                int firstChargeIntent = dt.GetInt("td_hc_firstChargeIntent");
                AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)firstChargeIntent);
            }

            #endregion
        }
    }

    private static void HandleGachaCDTime(ISFSObject dt)
    {
        if (dt.ContainsKey("playerGacha"))
        {
            ISFSObject SFSPlayerGacha = dt.GetSFSObject("playerGacha");
            LobbyNetworkManager.playerGacha.FromSFSObject(SFSPlayerGacha);

            if (UIChestGacha.Active && UIChestGacha.Active.gameObject.activeInHierarchy)
            {
                UIChestGacha.Active.RefreshFreeChest();
            }
            UIChestGacha.RefreshFreeTip();
        }
        else
        {
            Debug.LogError("HandleGachaCDTime error");
        }
    }

    #endregion

    #region REQUEST

    public static void SendGacha(Global.ChestGachaType type, Global.ChestGachaBuyType buyType)
    {
        SFSObject obj = new SFSObject();
        // 0 marks a real draw; SendGetGachaCD sends 1 on the same command with no gacha fields.
        obj.PutInt("getChestCd", 0);
        obj.PutInt("gachaType", (int)type);
        obj.PutInt("gachaBuyType", (int)buyType);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Chest_Gacha, obj);
    }

    public static void SendGetGachaCD()
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("getChestCd", 1);

        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Chest_Gacha, obj);
    }

    #endregion

}
