/*
 * Handles ladder ranking messages between the client and the lobby server. Most handlers reload
 * LobbyNetworkManager.playerLadder from the message and then refresh UILadder, the billboard or
 * the chat channel if they are showing. Starting a battle runs SendLadderBattle, then
 * HandleLadderBattle, which puts both armies into SlgManager and loads the battle scene.
 * SendLadderBattleEnd, then HandleLadderBattleEnd, fills BattleResult rewards and records how many
 * places were gained. The senders pass no callback; results come only through the handlers
 * registered in Init.
 */
using System.Collections.Generic;

using Sfs2X.Entities.Data;

using VelbeRio.Table;

public class NetworkLadder
{
	public static void Init()
	{
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Ladder_UpdateConfig, HandleLadderUpdateConfig );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Ladder_Search, HandleLadderSearch );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Ladder_BillBoard, HandleLadderBillboard );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Ladder_Battle, HandleLadderBattle );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Ladder_Battle_End, HandleLadderBattleEnd );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Ladder_Battle_CD_Buy, HandleLadderBattleCDBuy );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Ladder_Battle_Count_Buy, HandleLadderBattleCountBuy );
		LobbyNetworkManager.RegisterResponseHandler( GameMessageDefine.CMD_Lobby_S_C_Ladder_BeAttack, HandleLadderBeAttack );
	}

	public static void SendLadderUpdateConfig( List<int> heroList, int arrowItemId, int springItemId )
	{
		ISFSObject dt = SFSObject.NewInstance();
		// The hero list goes out as an int array, together with the two item ids.
		dt.PutIntArray( "heroList", heroList.ToArray() );
		dt.PutInt( "arrowItemId", arrowItemId );
		dt.PutInt( "springItemId", springItemId );

		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Ladder_UpdateConfig, dt, null );
	}

	static void HandleLadderUpdateConfig( ISFSObject dt )
	{
		// Read before FromSFSObject overwrites playerLadder. It tells Refresh whether the player
		// had no heroes configured before this reply.
		bool hasNoConfig = LobbyNetworkManager.playerLadder.serverLadderData.heroList.Count == 0;
		ISFSObject dtLadder = dt.GetSFSObject( "playerLadderData" );

		LobbyNetworkManager.playerLadder.FromSFSObject( dtLadder );

		if (UILadder.Active && UILadder.Active.gameObject.activeInHierarchy)
		{
			UILadder.Active.Refresh( hasNoConfig );
		}
	}

	public static void SendLadderSearch()
	{
		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Ladder_Search, new SFSObject(), null );
	}

	static void HandleLadderSearch( ISFSObject dt )
	{
		ISFSArray dtLadders = dt.GetSFSArray( "array" );
		List<ServerLadderData> sldList = new List<ServerLadderData>();

		// Search and billboard replies share one shape: an "array" of objects, each parsed into a
		// new ServerLadderData.
		for (int i = 0; i < dtLadders.Count; i ++ )
		{
			ISFSObject dtLadder = dtLadders.GetSFSObject( i );
			ServerLadderData sld = new ServerLadderData();

			sld.FromSFSObject( dtLadder );

			sldList.Add( sld );
		}

		// Only checks that UILadder.Active exists, not that it is active in the hierarchy.
		if (UILadder.Active)
		{
			UILadder.Active.RefreshEnemyInfo( sldList );
		}
	}

	public static void SendLadderBillboard( int startRank )
	{
		SFSObject dt = new SFSObject();

		// startRank tells the server where the requested slice of the ranking begins.
		dt.PutInt( "startRank", startRank );

		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Ladder_BillBoard, dt, null );
	}

	static void HandleLadderBillboard( ISFSObject dt )
	{
		ISFSArray dtLadders = dt.GetSFSArray( "array" );
		List<ServerLadderData> sldList = new List<ServerLadderData>();

		for (int i = 0; i < dtLadders.Count; i ++ )
		{
			ISFSObject dtLadder = dtLadders.GetSFSObject( i );
			ServerLadderData sld = new ServerLadderData();

			sld.FromSFSObject( dtLadder );

			sldList.Add( sld );
		}

		// The same parsed list may feed both the ladder panel and the billboard if both are
		// showing.
		if (UILadder.Active && UILadder.Active.gameObject.activeInHierarchy)
		{
			UILadder.Active.RefreshTop( sldList );
		}

		if (UIBillboard.Inst && UIBillboard.Inst.gameObject.activeInHierarchy)
		{
			UIBillboard.Inst.RefreshLadderTop( sldList );
		}
	}

	public static void SendLadderBattle( ServerLadderData sld )
	{
		SFSObject dt = new SFSObject();

		dt.PutInt( "attackRank", sld.rank );
		// Both the rank and the uuid of the target are sent.
		dt.PutUtfString( "attackUuid", sld.uuid );

		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Ladder_Battle, dt, null );
	}

	static void HandleLadderBattle( ISFSObject dt )
	{
		// The int result is cast to LadderBattleStartResult.
		Global.LadderBattleStartResult result = (Global.LadderBattleStartResult)dt.GetInt( "result" );

		// The ladder data is optional in this reply. It is applied before the switch, so every
		// outcome sees the latest state.
		if( dt.ContainsKey( "playerLadder" ) )
		{
			LobbyNetworkManager.playerLadder.FromSFSObject( dt.GetSFSObject( "playerLadder" ) );
		}

		UnityEngine.Debug.Log( result );
		switch (result)
		{
			case Global.LadderBattleStartResult.Ok:
			{
				// Marks the coming battle as a ladder battle before the scene is loaded.
				SlgManager.isLadderBattle = true;
				ISFSObject enemyArmy = dt.GetSFSObject( "enemyArmy" );
				// Node 0 is used for both the enemy's node id and its current fh id.
				byte nodeId = 0;

				NwSlgArmy enemySlgArmy = new NwSlgArmy();
				enemySlgArmy.FromSFSObject( enemyArmy );
				enemySlgArmy.PlayerName = enemySlgArmy.m_serverLadderData.playerName;
				enemySlgArmy.m_NodeId = nodeId;
				enemySlgArmy.m_curFhId = nodeId;

				Global.FthOwnerType mySolf = SlgManager.GetMyForcesId();
				// The enemy army is always placed in Forces_0.
				enemySlgArmy.ArmyOwnerType = Global.FthOwnerType.Forces_0;

				NwSlgArmy curAttacker = new NwSlgArmy();
				// The attacker is built from the player's own ladder data and named with the
				// player's nickname.
				curAttacker.InitLadderArmy( LobbyNetworkManager.playerLadder.serverLadderData );
				curAttacker.PlayerName = LobbyNetworkManager.playerInfo.GetNickName();

				if (curAttacker != null)
				{
					if( UiSlgBaseManager.Active != null )
					{
						// Clears the skip and crash flags so the new battle starts with both
						// false.
						UiSlgBaseManager.Active.SkipBattle = false;
						UiSlgBaseManager.Active.CrashBattle = false;
					}
					SlgManager.Attacker = curAttacker;
					SlgManager.BeAttacker = enemySlgArmy;
					enemySlgArmy.IsVirtualArmy = true;
					curAttacker.m_isMyself = true;

				    // Both analytics flags come from whether the key is present, and the hero ids
				    // are taken from the player's ladder heroes.
				    bool ladderFirstEntry = dt.ContainsKey("td_ladder_firstEntry");
				    bool ladderFirstEntryToday = dt.ContainsKey("td_ladder_firstEntryToday");
                    List<int> heroSaveId = new List<int>();
				    foreach (NwHero ladderHero in LobbyNetworkManager.playerLadder.serverLadderData.heroList)
				    {
				        heroSaveId.Add(ladderHero.HeroDbSaveId);
				    }
				    AnalyticsManager.LogEvent_Ladder_BattleStart(ladderFirstEntry, ladderFirstEntryToday, heroSaveId);

					// Called last, after SlgManager.Attacker and BeAttacker are set.
					SlgManager.GotoBattleSceneForLadder();
				}
				break;
			}
			case Global.LadderBattleStartResult.RankChange:
				// A rank change shows a warning dialog and starts no battle.
				UIGlobalManager.Active.AddAndShowWarningDialog( Global.GetString(957), Global.GetString(26218) );
				break;
			case Global.LadderBattleStartResult.AttackLock:
				UIGlobalManager.Active.AddAndShowWarningDialog( Global.GetString(957), Global.GetString(26219) );
				break;
			// Running out of attack count or being in cooldown gets no handling here.
			case Global.LadderBattleStartResult.AttackCount:
				break;
			case Global.LadderBattleStartResult.AttackCD:
				break;
			default:
				break;
		}
	}

	public static void SendLadderBattleEnd( bool isWin )
	{
		SFSObject dt = new SFSObject();

		dt.PutBool("isWin", isWin );
		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Ladder_Battle_End, dt, null );
	}

	static void HandleLadderBattleEnd( ISFSObject dt )
	{
		// Read outside the BattleResult check, so the reward object is fetched even when no result
		// screen exists.
		ISFSObject dtRsp = dt.GetSFSObject( "reward" );

		if (BattleResult.Active)
		{
			int[] resId = dtRsp.GetIntArray( "resId" );
			int[] resNum = dtRsp.GetIntArray( "resNum" );
			BattleResult.Active.ResourceIds = resId;
			BattleResult.Active.ResourceNumbers = resNum;
			// Only resources are rewarded. The item and equipment fields are set to empty so the
			// result screen shows none.
			BattleResult.Active.ItemIds = new int[0];
			BattleResult.Active.ItemNumbers = new int[0];
			BattleResult.Active.EquipItems = new List<EquipItem>();
			BattleResult.Active.HasReward = true;
		}

		// Captured before the reload so the rank change can be measured.
		int oldRank = LobbyNetworkManager.playerLadder.rank;

		ISFSObject ladder = dt.GetSFSObject( "playerLadder" );
		LobbyNetworkManager.playerLadder.FromSFSObject( ladder );

		ISFSObject dtRes = dt.GetSFSObject( "pRes" );
		LobbyNetworkManager.playerRes.FromSFSObject( dtRes );

		int curRank = LobbyNetworkManager.playerLadder.rank;

		// A lower number is a better rank. Old rank 15 and new rank 10 set LadderRankUp to 5; with
		// no improvement LadderRankUp is left as it was.
		if (curRank < oldRank)
		{
			SlgManager.LadderRankUp = oldRank - curRank;
		}
	}

	public static void SendLadderBattleCDBuy()
	{
		SFSObject dt = new SFSObject();

		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Ladder_Battle_CD_Buy, dt, null );
	}

	static void HandleLadderBattleCDBuy( ISFSObject dt )
	{
		ISFSObject dtLadder = dt.GetSFSObject( "playerLadder" );
		// Both the ladder data and the player info are replaced before the two UI updates that
		// read them.
		LobbyNetworkManager.playerLadder.FromSFSObject( dtLadder );

		ISFSObject dtPInfo = dt.GetSFSObject( "pInfo" );
		LobbyNetworkManager.playerInfo.FromSFSObject( dtPInfo );

		LobbyNetworkManager.UpdatePlayerInfoUI();
		LobbyNetworkManager.UpdatePlayerResUI();

		// analytics
		bool isOk = dt.GetBool("isOK");
		if (isOk)
		{
			AnalyticsManager.LogEvent_Hc_ExchangeIntent(AnalyticsManager.HC_ExchangeIntent.LadderBattleCd);
		}
	}

	public static void SendLadderBattleCountBuy ()
	{
		SFSObject dt = new SFSObject();

		LobbyNetworkManager.SendSfsMessage( GameMessageDefine.CMD_Client_C_S_Ladder_Battle_Count_Buy, dt, null );
	}

	static void HandleLadderBattleCountBuy( ISFSObject dt )
	{
		ISFSObject dtLadder = dt.GetSFSObject( "playerLadder" );
		// Same refresh order as the cooldown purchase, plus a ladder panel refresh with false.
		LobbyNetworkManager.playerLadder.FromSFSObject( dtLadder );

		ISFSObject dtPInfo = dt.GetSFSObject( "pInfo" );
		LobbyNetworkManager.playerInfo.FromSFSObject( dtPInfo );

		LobbyNetworkManager.UpdatePlayerInfoUI();
		LobbyNetworkManager.UpdatePlayerResUI();

		if (UILadder.Active && UILadder.Active.gameObject.activeInHierarchy)
		{
			UILadder.Active.Refresh(false);
		}

		// analytics
		bool isOk = dt.GetBool("isOK");
		if (isOk)
		{
			AnalyticsManager.LogEvent_Hc_ExchangeIntent(AnalyticsManager.HC_ExchangeIntent.LadderBattleCount);
		}
	}

	static void HandleLadderBeAttack( ISFSObject dt )
	{
		// The old rank is captured before the reload, for comparison.
		int oldRank = LobbyNetworkManager.playerLadder.rank;
		bool isWin = dt.GetBool( "isWin" );

		ISFSObject ladder = dt.GetSFSObject( "playerLadderData" );
		LobbyNetworkManager.playerLadder.FromSFSObject( ladder );

		// 有可能没变化（被挑战的时候不够上升1名)
		if ( isWin == false && oldRank > 0 && LobbyNetworkManager.playerLadder.rank > oldRank )
		{
			// This branch runs when isWin is false, oldRank is positive and the rank number grew.
			// ladderHistories[0] is taken as the attack just reported. For example, old rank 4 and
			// new rank 7 pass 3 into the format string.
			LadderHistory ladderHistoryUnit = LobbyNetworkManager.playerLadder.ladderHistories[0];
			string msg = string.Format( Global.GetString(26261), ladderHistoryUnit.attackSld.playerName, LobbyNetworkManager.playerLadder.rank - oldRank );
			// The same text goes to the message queue and the queue panel, then the detailed
			// GameInfo view is refreshed.
			UIChannelManager.Active.AddToMessageQueue( UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty );
			UIChannelManager.Active.AddToMessageQueuePanel( UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty );
			UIChannelManager.Active.RefreshDetailedInfo( UIChannelManager.CheckType.GameInfo, string.Empty, string.Empty );
		}
		else if ( isWin )
		{
			// This branch passes only the attacker's name. It gives no rank difference.
			LadderHistory ladderHistoryUnit = LobbyNetworkManager.playerLadder.ladderHistories[0];
			string msg = string.Format( Global.GetString(26270), ladderHistoryUnit.attackSld.playerName );
			UIChannelManager.Active.AddToMessageQueue( UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty );
			UIChannelManager.Active.AddToMessageQueuePanel( UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty );
			UIChannelManager.Active.RefreshDetailedInfo( UIChannelManager.CheckType.GameInfo, string.Empty, string.Empty );
		}
	}
}
