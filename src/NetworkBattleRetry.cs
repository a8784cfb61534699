/*
 * Handles retrying a battle with the lobby server. Init registers the reply handler, and
 * SendBattleRetry sends the current mode. On a confirmed reply, the handler sets HC, updates the
 * NVN win streak in that mode, and puts the new enemy on whichever side is not ours. It then flags
 * any extra enemy data, logs analytics and re-enters the battle at the attacker's stronghold. A
 * rejected reply only logs an error, and the handler works on the SlgManager sides left by the
 * earlier battle.
 */
using UnityEngine;

using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class NetworkBattleRetry : MonoBehaviour
{
    public static void Init()
    {
        // This registers the same retry command as NetworkBattle.
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Battle_Retry, HandleBattleRetry);
    }

    public static void SendBattleRetry(SlgManager.SlgMode mode)
    {
        ISFSObject dt = new SFSObject();
        // The mode is cast to one byte, so enum values must fit in 0 to 255.
        dt.PutByte("slgMode", (byte)mode);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Battle_Retry, dt);
    }

    public static void HandleBattleRetry(ISFSObject dt)
    {
        bool isOk = dt.GetBool("isOk");
        if (isOk)
        {
            int hc = dt.GetInt("hc");
            // HC is set to the server's total after the retry cost rather than reduced locally.
            LobbyNetworkManager.playerInfo.SetHc(hc);
            if (SlgManager.IsInNVNMode())
            {
                //连胜次数
                int winStreakCount = dt.GetInt("winStreakCount");
                UiNVNManager.Active.WinStreakTime = winStreakCount;
            }
            NwSlgArmy enemyArmyData = new NwSlgArmy();
            enemyArmyData.FromSFSObject(dt.GetSFSObject("enemy"));
            // When either side is null, the parsed enemy is not placed into the battle.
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
                NetworkExtraEnemy.InitExtraEnemyFlag(extraEnemyData, enemyArmyData);
            }

            // Unlike the NetworkBattle version, this also logs an HC exchange intent for the
            // battle retry.
            AnalyticsManager.LogEvent_Hc_ExchangeIntent(AnalyticsManager.HC_ExchangeIntent.BattleRetry);
            // SlgManager.Attacker is read here without a null check, whereas the swap above checks
            // it first.
            SlgManager.GotoBattleScene(SlgManager.Attacker.m_curFhId);
        }
        else
        {
            Debug.LogError("Error! Battle Retry server verifying failed.");
        }
    }
}
