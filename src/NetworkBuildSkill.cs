/*
 * Sends build-skill item requests to the lobby server and applies the replies. Init registers
 * HandleEquipItem and HandleBuyItem for the two reply commands, and SendEquipItem and SendBuyItem
 * send the foothold id and item id, plus a count when buying. Each handler acts only when IsOk is
 * true: it copies the returned player data into the shared player state, then refreshes the
 * assistant-skill and item-shop panels if they are shown.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

using UnityEngine;


public class NetworkBuildSkill
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_BuildSkill_EquipItem, HandleEquipItem);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_BuildSkill_BuyItem, HandleBuyItem);
    }

    /// <summary>
    /// On a failure reply nothing is refreshed and the player gets no feedback.
    /// </summary>
    public static void HandleEquipItem(ISFSObject dt)
    {
        bool isOk = dt.GetBool("IsOk");
        if (isOk)
        {
            ISFSObject misc = dt.GetSFSObject("playerMisc");
            // Only the playerMisc block is replaced. The false argument is passed through to
            // FromSFSObject unchanged.
            LobbyNetworkManager.playerMisc.FromSFSObject(misc, false);

            // Unity's bool test on a destroyed object returns false, so this check skips both
            // missing and destroyed panels, and the hierarchy check skips panels that exist but
            // are hidden.
            if (UIAssistantSkill.Active && UIAssistantSkill.Active.gameObject.activeInHierarchy)
            {
                UIAssistantSkill.Active.RefeshAssistantSkillUI();
            }

            if (UIItemShop.Active && UIItemShop.Active.gameObject.activeInHierarchy)
            {
                UIItemShop.Active.RefeshUI();
            }
        }
    }

    public static void HandleBuyItem(ISFSObject dt)
    {
        bool isOk = dt.GetBool("IsOk");
        if (isOk)
        {
            // Resources and materials are both applied before the resource bar and panels refresh,
            // so the displays show the updated amounts.
            ISFSObject res = dt.GetSFSObject("playerRes");
            LobbyNetworkManager.playerRes.FromSFSObject(res);

            ISFSObject itemMaterial = dt.GetSFSObject("playerItemMaterial");
            PlayerItem.Inst.MaterialFromSFSObject(itemMaterial);

            LobbyNetworkManager.UpdatePlayerResUI();

            if (UIAssistantSkill.Active && UIAssistantSkill.Active.gameObject.activeInHierarchy)
            {
                UIAssistantSkill.Active.RefeshAssistantSkillUI();
            }

            if (UIItemShop.Active && UIItemShop.Active.gameObject.activeInHierarchy)
            {
                UIItemShop.Active.RefeshUI();
            }
        }
    }

    /// <summary>
    /// Unlike the billboard requests, no waiting overlay is shown while this request is pending.
    /// </summary>
    public static void SendEquipItem(int fhId, int itemId)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("fhId", fhId);
        dt.PutInt("itemId", itemId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_BuildSkill_EquipItem, dt);
    }

    /// <summary>
    /// num is sent as buyNum with no check here, so zero or negative counts are passed through
    /// unchanged.
    /// </summary>
    public static void SendBuyItem(int fhId, int itemId, int num)
    {
        SFSObject dt = new SFSObject();
        dt.PutInt("fhId", fhId);
        dt.PutInt("itemId", itemId);
        dt.PutInt("buyNum", num);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Lobby_C_S_BuildSkill_BuyItem, dt);
    }
}
