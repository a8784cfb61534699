/*
 * Sends chat requests and handles the lobby's chat messages and server-chat replies. HandleChatMsg
 * sends each message type to its own consumer, such as reminders, server activities, raid boss
 * updates or equipment-drop notices. The server-chat reply either adds the player's own message or
 * adds a batch and moves the stored last message id forward. SendGetServerChat sends that stored
 * id back.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

using UnityEngine;

public class NetworkChatMsg : MonoBehaviour
{
    public enum ChatMsgType
    {
        NORMAL,
        NVN_JUDGEMENT_REMIND,
        SERVER_ACTIVITY,
        SERVER_CHAT,
        RAID_BOSS,
        DROP_EQUIP
    };

    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Chat_Msg, HandleChatMsg);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Server_Chat_Response, HandleServerChatResponse);
    }

    public static void HandleChatMsg(ISFSObject dt)
    {
        // The int is cast straight to the enum, so values outside the enum match no case and are
        // ignored.
        ChatMsgType type = (ChatMsgType)dt.GetInt("type");
        string message = dt.GetUtfString("msg");

        switch (type)
        {
            // NORMAL and SERVER_CHAT messages do nothing here.
            case ChatMsgType.NORMAL:
            {

            }
            break;
            case ChatMsgType.NVN_JUDGEMENT_REMIND:
            {
                UIRemindManager.Active.AddTriggerRemind(RemindConditionType.NVN_JUDGEMENT, message);
            }
            break;
            case ChatMsgType.SERVER_ACTIVITY:
            {
                // Replaces the server activity data before the extra gifts are processed again
                // from it.
                ISFSArray activityData = dt.GetSFSArray("activity");
                LobbyNetworkManager.serverActivityManager.FromSFSArray(activityData);
                LobbyNetworkManager.playerGiftPackage.ProcessExtraGift();
            }
            break;
            case ChatMsgType.SERVER_CHAT:
            {

            }
            break;
            case ChatMsgType.RAID_BOSS:
            {
                ISFSObject d = dt.GetSFSObject("raidBoss");
                NetworkExtraEnemy.HandleExtraEnemyUpdate(d);
            }
            break;
            case ChatMsgType.DROP_EQUIP:
            {
                UIChannelManager.Active.AddServerChatDropEquipInfo(dt);
            }
            break;
        }
    }

    public static void SendServerChat(string content)
    {
        ISFSObject dt = new SFSObject();
        dt.PutUtfString("content", content);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Server_Chat, dt);
    }

    public static void SendGetServerChat()
    {
        ISFSObject dt = new SFSObject();
        // Sends the last message id that HandleServerChatResponse stored.
        dt.PutInt("msgId", LobbyNetworkManager.playerMisc.serverChatMsgId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Server_Chat_Get, dt);
    }

    /// <summary>
    /// A failed reply logs a localized error. A successful one either adds the player's own message
    /// or adds a batch of other messages.
    /// </summary>
    public static void HandleServerChatResponse(ISFSObject dt)
    {
        bool ok = dt.GetBool("ok");
        if (!ok)
        {
            string tip = Global.GetString(19537);
            LobbyNetworkManager.ProcessLogErrorMessage(tip);
        }
        else
        {
            bool isMyMsg = dt.GetBool("isMyMsg");
            if (isMyMsg)
            {
                ISFSObject ct = dt.GetSFSObject("msgData");
                if (ct != null)
                {
                    UIChannelManager.Active.AddServerChat(ct.GetInt("time"), ct.GetUtfString("msg"), ct.GetInt("vip"), ct.GetInt("icon"), ct.GetUtfString("name"), ct.GetUtfString("uuid"));
                }
            }
            else
            {
                // The stored id changes only when the reply includes lastMsgId.
                if (dt.ContainsKey("lastMsgId"))
                {
                    LobbyNetworkManager.playerMisc.serverChatMsgId = dt.GetInt("lastMsgId");
                }
                ISFSArray array = dt.GetSFSArray("msgArray");
                // A null or empty array adds nothing.
                if (array != null && array.Size() > 0)
                {
                    UIChannelManager.Active.BatchAddServerChat(array);
                }
            }
        }
    }
}
