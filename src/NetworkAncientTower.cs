/*
 * Drives the ancient tower mode over the lobby connection. Each Send method posts one request, and
 * the matching handler registered in Init applies the reply. Reset, hero reset, update and
 * battle-end replies reload the shared playerAncientTower state and refresh UIAncientTower if it
 * is open. A battle reply builds both armies and switches to the battle scene, and a reward reply
 * updates resources, player info and equipment and logs loot analytics. The success flag is
 * spelled differently per message ("isOK", "IsOk"), so each handler must keep its own spelling.
 */
using static DataTables;
using UnityEngine;

using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class NetworkAncientTower
{
	public static void Init()
	{
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Reset, HandleReset);
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Battle, HandleBattle);
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Battle_End, HandleBattleEnd);
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Reward, HandleReward);
		LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Update, HandleUpdate);


        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_AncientTower_HeroReset, HandleHeroReset);
	}

    /// <summary>
    /// Sends the hero id for a tower hero reset, and HandleHeroReset applies the reply.
    /// </summary>
    public static void SendHeroReset(int heroId)
    {
        ISFSObject dt = new SFSObject();
        dt.PutInt("heroId", heroId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_AncientTower_HeroReset, dt);
    }

    public static void HandleHeroReset(ISFSObject dt)
    {
        bool ret = dt.GetBool("isOK");
        if (ret)
        {
            // pInfo is optional. When present, it replaces player info and the player-info UI is
            // refreshed before the tower state is reloaded.
            if (dt.ContainsKey("pInfo"))
            {
                LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
                LobbyNetworkManager.UpdatePlayerInfoUI();
            }

            ISFSObject dtOwn = dt.GetSFSObject("ancientTower");
            LobbyNetworkManager.playerAncientTower.FromSFSObject(dtOwn);

            if (UIAncientTower.Active)
            {
                UIAncientTower.Active.RefreshReliveHero();
            }

            // The first-charge-intent event is sent only when the server adds this key, and its
            // int value is cast straight to the HC_FirstChargeIntent enum.
            if (dt.ContainsKey("td_hc_firstChargeIntent"))
            {
                int value = dt.GetInt("td_hc_firstChargeIntent");
                AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)value);
            }
        }
    }
    public static void SendReset ()
	{
		ISFSObject dt = new SFSObject();
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_AncientTower_Reset, dt);
	}
	public static void HandleReset (ISFSObject dt)
	{
		bool ret = dt.GetBool("isOK");
		if(ret==true)
		{
			if (dt.ContainsKey ("pInfo")) {
				LobbyNetworkManager.playerInfo.FromSFSObject (dt.GetSFSObject ("pInfo"));
				LobbyNetworkManager.UpdatePlayerInfoUI ();
			}

			ISFSObject dtOwn = dt.GetSFSObject ("ancientTower");
			LobbyNetworkManager.playerAncientTower.FromSFSObject (dtOwn);

			if (UIAncientTower.Active) {
				UIAncientTower.Active.OnResetOK ();
			}

			// Only the presence of this key matters: its value is never read, and when it is
			// absent the event logs a non-first reset.
			bool isFirstReset = dt.ContainsKey("td_ancientTower_firstReset");
            AnalyticsManager.LogEvent_AncientTower_Reset(isFirstReset);

			if(dt.ContainsKey("td_hc_firstChargeIntent"))
            {
                int value = dt.GetInt("td_hc_firstChargeIntent");
                AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)value);
            }
			
		}
	}

	/// <summary>
	/// This is a pushed state update with no success flag. The tower state is always replaced, and
	/// the window refreshes only if it is open.
	/// </summary>
	public static void HandleUpdate(ISFSObject dt)
	{
		ISFSObject dtOwn = dt.GetSFSObject ("ancientTower");
		LobbyNetworkManager.playerAncientTower.FromSFSObject (dtOwn);

		if (UIAncientTower.Active) {
			UIAncientTower.Active.Refresh ();
		}
	}




	public static void SendBattle (int floor, int armyId)
	{
		ISFSObject dt = new SFSObject();
		dt.PutInt ("floor",floor);
		dt.PutInt ("armyId",armyId);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_AncientTower_Battle, dt);
	}
	public static void HandleBattle (ISFSObject dt)
	{
		bool IsOk = dt.GetBool("IsOk");
		if(IsOk)
		{
            // The flag is set as soon as the server accepts, ahead of the local army lookup below.
            SlgManager.isAncientTowerBattle = true;
			// armyId is read as a byte, so the reply encodes ids 0 to 255. It widens to int for
			// the lookup.
			int armyId = dt.GetByte("armyId");
			ISFSObject dtOwn = dt.GetSFSObject("enemyArmy");
			byte ceneterId = 0;
			// The tower enemy is a fresh army placed on node 0 (ceneterId sets both m_NodeId and
			// m_curFhId), owned by Forces_0 and marked virtual further down.
			NwSlgArmy enemyNwSlgArmy= new NwSlgArmy();
			enemyNwSlgArmy.FromSFSObject(dtOwn);
			enemyNwSlgArmy.m_NodeId = ceneterId;
			enemyNwSlgArmy.m_curFhId = ceneterId;

			ISFSObject dtOwnOur = dt.GetSFSObject("myselfArmy");
            NwSlgArmy ourNwSlgArmy = new NwSlgArmy();
            ourNwSlgArmy.FromSFSObject(dtOwnOur);

			Global.FthOwnerType ourId = SlgManager.GetMyForcesId();


			enemyNwSlgArmy.ArmyOwnerType = Global.FthOwnerType.Forces_0;
			//临时对象
			NwSlgArmy ourNwSlgArmyFind = SlgManager.FindArmyDataById (ourId, armyId);
			// The battle starts only if an army with this id exists locally for the player's
			// forces. Otherwise nothing more happens with this reply.
			if(ourNwSlgArmyFind!=null)
			{
			    // The server's copy of our army only supplies unit and hurt counts to both stores.
			    // The attacker itself stays the local object found above, with just its hero sp
			    // copied over.
			    LobbyNetworkManager.playerArmy.UpdateSingleArmyUnitCountAndHurtCount (ourNwSlgArmy);
                SlgManager.UpdateSingleArmyUnitCountAndHurtCount(ourId, ourNwSlgArmy);
                if (UiSlgBaseManager.Active != null)
                {
                    UiSlgBaseManager.Active.SkipBattle = false;
                    UiSlgBaseManager.Active.CrashBattle = false;
                }
                SlgManager.Attacker = ourNwSlgArmyFind;
                SlgManager.Attacker.m_heroSp = ourNwSlgArmy.m_heroSp;
                SlgManager.BeAttacker = enemyNwSlgArmy;
				enemyNwSlgArmy.IsVirtualArmy = true;
				ourNwSlgArmyFind.m_isMyself = true;

				AnalyticsManager.LogEvent_AncientTower_BattleStart();
				SlgManager.GotoBattleScene(5);

            }
		}
	}
	public static void HandleBattleEnd (ISFSObject dt)
	{
		ISFSObject dtOwn = dt.GetSFSObject ("ancientTower");
		LobbyNetworkManager.playerAncientTower.FromSFSObject (dtOwn);
		// Only the presence of this key triggers the first-entry-third-floor event.
		if (dt.ContainsKey ("td_ancientTower_firstEntryThirdFloor")) {
			AnalyticsManager.LogEvent_AncientTower_FirstEntryThirdFloor ();
		}
	}

	public static void SendReward (int floorNum)
	{
		ISFSObject dt = SFSObject.NewInstance();
		dt.PutInt ("floor", floorNum);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_AncientTower_Reward, dt);
	}
	public static void HandleReward (ISFSObject dt)
	{
		bool IsOk = dt.GetBool("IsOk");
		if(IsOk)
		{
            ISFSObject dtOwnPChar = dt.GetSFSObject("pInfo"); 
            ISFSObject dtOwnPRes = dt.GetSFSObject("pRes");
            // pRes and pInfo are each applied only when present. Both UI refreshes still run
            // either way, redrawing from the existing data for any part that is missing.
            if (dtOwnPRes!=null)
            {
                LobbyNetworkManager.playerRes.FromSFSObject(dtOwnPRes);
            }
            if (dtOwnPChar != null)
            {
                LobbyNetworkManager.playerInfo.FromSFSObject(dtOwnPChar);
            }
            LobbyNetworkManager.UpdatePlayerInfoUI();
            LobbyNetworkManager.UpdatePlayerResUI();


            if (dt.ContainsKey("playerEquip"))
            {
                LobbyNetworkManager.playerEquip.FromSFSObject(dt.GetSFSObject("playerEquip"));
            }

            int floorNum = dt.GetInt("floorNum");
			LobbyNetworkManager.playerAncientTower.FromSFSObject (dt.GetSFSObject("playerAncientTower"));
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25020));
			// The reward animation needs the window to be both assigned and active in the
			// hierarchy. If the window is hidden, only the alert shows.
			if (UIAncientTower.Active && UIAncientTower.Active.gameObject.activeInHierarchy) {
				UIAncientTower.Active.StartRewardGotPlay ();
			}

			if (dt.ContainsKey ("td_ancientTower_reward")) {
				int purpleNum = 0;
				int oneageNum = 0;

				ISFSArray dtEquipArray = dt.GetSFSArray ("td_ancientTower_reward");
				// Counts reward equipment by rank for analytics. For example, ranks Purple,
				// Orange, Purple plus one of any other rank log LogEvent_AncientTower_Loot(2, 1);
				// other ranks are not counted.
				for (int i = 0; i < dtEquipArray.Size (); i++) {
					EquipItem item = new EquipItem ();
					item.FromSFSObject (dtEquipArray.GetSFSObject (i));
					switch ((Global.EquipmentRank)item.rank) {
					case Global.EquipmentRank.Purple:
						{
							purpleNum++;
						}
						break;
					case Global.EquipmentRank.Orange:
						{
							oneageNum++;
						}
						break;
					}
				}
				AnalyticsManager.LogEvent_AncientTower_Loot (purpleNum, oneageNum);
			}
			
		}
	}
}
