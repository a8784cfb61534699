/*
 * Keeps push-notification registration details in static fields and sends them to the lobby
 * server. SetPushInfo stores the values. SendPushInfo sends only when channel id, user id and API
 * key are all non-empty, building the payload with ToSFSObject. That payload adds the current
 * player's uuid and leaves out the device token when it is empty.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class PlayerPushInfo
{
	static string m_channelId = string.Empty;
	static string m_userId = string.Empty;
	static int m_deviceType;
	static string m_deviceToken = string.Empty;
	static string m_apiKey = string.Empty;

	public static ISFSObject ToSFSObject()
	{
		ISFSObject data = new SFSObject();
		data.PutUtfString("uuid", LobbyNetworkManager.playerInfo.GetUUID());
		data.PutUtfString("channelId", m_channelId);
		data.PutUtfString("userId", m_userId);
		data.PutInt("deviceType", m_deviceType);
		if (!string.IsNullOrEmpty(m_deviceToken))
		{
			data.PutUtfString("deviceToken", m_deviceToken);
		}
		data.PutUtfString("apiKey", m_apiKey);
		return data;
	}

	public static void SetPushInfo(string channelId, string userId, int deviceType, string deviceToken, string apiKey)
	{
		m_channelId = channelId;
		m_userId = userId;
		m_deviceType = deviceType;
		m_deviceToken = deviceToken;
		m_apiKey = apiKey;
	}

	public static void SendPushInfo()
	{
		if (!string.IsNullOrEmpty(m_channelId) && !string.IsNullOrEmpty(m_userId) && !string.IsNullOrEmpty(m_apiKey))
		{
			LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Update_Push_Info, ToSFSObject());
		}
	}
}
