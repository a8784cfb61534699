/*
 * Only Init is defined here. It registers RaidHistoryLogic's full and single raid-history handlers
 * for their two lobby reply commands.
 */
using UnityEngine;

using Sfs2X.Entities.Data;

using VelbeRio.Table;

public class NetworkRaid
{
	public static void Init()
	{
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Raid_History, RaidHistoryLogic.HandleRaidHistory);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Raid_History_Single, RaidHistoryLogic.HandleRaidHistorySingle);
	}
}
