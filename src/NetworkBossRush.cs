/*
 * Requests a boss-rush battle and handles the server's answer. On success the reply builds a
 * virtual enemy army placed at node 0 and owned by Forces_0. It updates the unit and hurt counts
 * of the player's chosen army and sets the attacker and defender in SlgManager. It then logs
 * analytics and loads the boss-rush battle scene. On failure, an alert is shown only when the
 * boss's unlock condition is Activity.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

using UnityEngine;

using VelbeRio.Table;
using static DataTables;

internal class NetworkBossRush
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_BossRush_Battle, HandleBossRushBattle);
    }

    static void HandleBossRushBattle(ISFSObject dt)
    {
        bool isOk = dt.GetBool("IsOk");
        if (isOk)
        {
            // These flags are set before the army lookup, so they stay set even if the lookup
            // below fails.
            SlgManager.isBossRushBattle = true;
            SlgManager.selBossRushId = dt.GetInt("bossId");

            // The army id is read as a byte, while SendBossRushBattle sends it as an int.
            int armyId = dt.GetByte("armyId");
            ISFSObject enemyArmySfs = dt.GetSFSObject("enemyArmy");
            // The enemy army is pinned to node 0 for both its node and its current foothold id.
            byte pointId = 0;
            NwSlgArmy enemyArmy = new NwSlgArmy();
            enemyArmy.FromSFSObject(enemyArmySfs);
            enemyArmy.m_NodeId = pointId;
            enemyArmy.m_curFhId = pointId;

            ISFSObject myArmySfs = dt.GetSFSObject("myselfArmy");
            NwSlgArmy myArmy = new NwSlgArmy();
            myArmy.FromSFSObject(myArmySfs);

            Global.FthOwnerType fhOwnType = SlgManager.GetMyForcesId();
            enemyArmy.ArmyOwnerType = Global.FthOwnerType.Forces_0;
            NwSlgArmy seleArmy = SlgManager.FindArmyDataById(fhOwnType, armyId);
            // If the chosen army is not found, nothing else happens: no counts are updated and no
            // scene loads.
            if (seleArmy != null)
            {
                LobbyNetworkManager.playerArmy.UpdateSingleArmyUnitCountAndHurtCount(myArmy);
                SlgManager.UpdateSingleArmyUnitCountAndHurtCount(fhOwnType, myArmy);

                // Clears the skip and crash flags so the new battle starts in its normal mode.
                if (UiSlgBaseManager.Active != null)
                {
                    UiSlgBaseManager.Active.SkipBattle = false;
                    UiSlgBaseManager.Active.CrashBattle = false;
                }

                SlgManager.Attacker = seleArmy;
                SlgManager.BeAttacker = enemyArmy;
                enemyArmy.IsVirtualArmy = true;
                seleArmy.m_isMyself = true;

                // Only the presence of the key marks a first entry; its value is never read.
                bool first = dt.ContainsKey("td_bossRush_firstEntry");

                AnalyticsManager.LogEvent_BossRush_BattleStart(first);

                if (dt.ContainsKey("td_hc_firstChargeIntent"))
                {
                    int fci = dt.GetInt("td_hc_firstChargeIntent");
                    AnalyticsManager.LogEvent_Hc_FirstChargeIntent((AnalyticsManager.HC_FirstChargeIntent)fci);
                }

                SlgManager.GotoBattleScene((int)UIInfo.UI_BOSS_RUSH_BATTLE);
            }
        }
        else
        {
            // Failure replies still carry bossId, which is used to look up the boss's unlock
            // condition in the table.
            int bossId = dt.GetInt("bossId");
            Tab_BossRush bossRushBossData = TableManager.GetBossRushByID(bossId);
            if (bossRushBossData != null)
            {
                UIBossRush.BossUnlockType boostType = (UIBossRush.BossUnlockType)bossRushBossData.UnlockCondition;
                if (boostType == UIBossRush.BossUnlockType.Activity)
                {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(24515));
                }
            }
        }
    }

    public static void SendBossRushBattle(int armyId, int bossId)
    {
        ISFSObject dt = new SFSObject();
        dt.PutInt("armyId", armyId);
        dt.PutInt("bossId", bossId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_BossRush_Battle, dt);
    }
}
