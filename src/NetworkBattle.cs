/*
 * Handles battle retries and in-battle item use over the lobby connection. A successful retry
 * reply sets the Hc value from the server, swaps in a freshly sent enemy on whichever side is not
 * the player, tags world-dungeon extra enemies and reloads the battle scene. An item-use reply
 * replaces the material inventory and logs at most one consume analytics event.
 */
using UnityEngine;

using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class NetworkBattle : MonoBehaviour
{
    public static void Init()
    {
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Battle_Retry, HandleBattleRetry);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Battle_Consume_Item, HandleBattleConsumeItem);
    }

    #region Network Send & Handle functions
    public static void SendBattleRetry(SlgManager.SlgMode mode)
    {
        ISFSObject dt = new SFSObject();
        // The mode is cast to a byte, so the SlgMode values sent here must fit in 0 to 255.
        dt.PutByte("slgMode", (byte)mode);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Battle_Retry, dt);
    }

    public static void HandleBattleRetry(ISFSObject dt)
    {
        bool isOk = dt.GetBool("isOk");
        if (isOk)
        {
            int hc = dt.GetInt("hc");
            LobbyNetworkManager.playerInfo.SetHc(hc);
            // The win streak is read and applied only in NVN mode.
            if (SlgManager.IsInNVNMode())
            {
                //连胜次数
                int winStreakCount = dt.GetInt("winStreakCount");
                UiNVNManager.Active.WinStreakTime = winStreakCount;
            }
            NwSlgArmy enemyArmyData = new NwSlgArmy();
            enemyArmyData.FromSFSObject(dt.GetSFSObject("enemy"));
            // The side replaced is the one that is not the local player: if the attacker is ours,
            // the new enemy becomes the defender; otherwise it becomes the attacker. If either
            // side is null, nothing is swapped, but the scene still reloads.
            if (SlgManager.Attacker != null && SlgManager.BeAttacker != null)
            {
                if (SlgManager.Attacker.m_isMyself)
                {
                    SlgManager.BeAttacker = enemyArmyData;
                }
                else
                {
                    SlgManager.Attacker = enemyArmyData;
                }
            }

            //为世界副本模式中的mobCity设置部队标记（地方和玩家都要设置）
            ISFSObject dtOwn = dt.GetSFSObject("extraEnemyData");
            if (dtOwn != null)
            {
                ServerExtraEnemy extraEnemyData = new ServerExtraEnemy();
                extraEnemyData.FromSFSObject(dtOwn);
                // The flags are applied to the newly parsed enemy army, which is the same object
                // just placed into the battle.
                NetworkExtraEnemy.InitExtraEnemyFlag(extraEnemyData, enemyArmyData);
            }
            // The battle restarts on the attacker's current m_curFhId node.
            SlgManager.GotoBattleScene(SlgManager.Attacker.m_curFhId);
        }
        else
        {
            Debug.LogError("Error! Battle Retry server verifying failed.");
        }
    }
    #endregion

    public static void SendBattleConsumeItem(int ItemId, int consumeNum)
    {
        ISFSObject dt = new SFSObject();
        dt.PutInt("ItemId", ItemId);
        dt.PutInt("consumeNum", consumeNum);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Battle_Consume_Item, dt);
    }
    public static void HandleBattleConsumeItem(ISFSObject dt)
    {
        bool IsOk = dt.GetBool("IsOk");
        if (IsOk)
        {
            ISFSObject dtOwn = dt.GetSFSObject("playerItemMaterial");
            PlayerItem.Inst.MaterialFromSFSObject(dtOwn);

            //战斗消耗道具
            if(dt.ContainsKey("td_battleConsume_arrowSkill"))
            {
                AnalyticsManager.LogEvent_BattleConsume(AnalyticsManager.BattleConsumeType.ArrowSkill);
            }
            else if(dt.ContainsKey("td_battleConsume_cureSkill"))
            {
                AnalyticsManager.LogEvent_BattleConsume(AnalyticsManager.BattleConsumeType.CureSkill);
            }
            else if(dt.ContainsKey("td_battleConsume_hpPoint"))
            {
                AnalyticsManager.LogEvent_BattleConsume(AnalyticsManager.BattleConsumeType.HpPoint);
            }
            else if(dt.ContainsKey("td_battleConsume_mpPoint"))
            {
                AnalyticsManager.LogEvent_BattleConsume(AnalyticsManager.BattleConsumeType.MpPoint);
            }
        }
    }
}
