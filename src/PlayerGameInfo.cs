/*
 * Stores per-player values from the server: free package ids, daily friend send and receive
 * allowances, the names already sent to, and the time of the last extra-enemy battle. The friend
 * getters first reset the daily values locally when the server day differs from the day of
 * friendSendResetTime.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class PlayerGameInfo 
{
    public List<int> freePackage = new List<int>();
    private int friendSendResetTime;
    private int friendSendLeftNum;
    private int friendGetLeftNum;
    private List<string> friendSendNames = new List<string>();
    public int extraEnemyBattleTime = 0;

	public PlayerGameInfo() 
    {	
    }

    public void FromSFSObject(ISFSObject data)
    {
        int[] freeList = data.GetIntArray("freePackage");
        freePackage.Clear();
        for (int i = 0; i < freeList.Length; ++i)
        {
            freePackage.Add(freeList[i]);
        }

        friendSendResetTime = data.GetInt("friendSendResetTime");
        friendSendLeftNum = data.GetInt("friendSendLeftNum");
        friendGetLeftNum = data.GetInt("friendGetLeftNum");
        string[] namesList = data.GetUtfStringArray("friendSendNames");
        friendSendNames.Clear();
        for (int i = 0; i < namesList.Length; ++i)
        {
            friendSendNames.Add(namesList[i]);
        }

        extraEnemyBattleTime = data.GetInt("extraEnemyBattleTime");
    }

    private void CheckFriendDataReset()
    {
        int lastDay = GlobalFunction.GetDaySince1970FromTime(friendSendResetTime);
        int curDay = GlobalFunction.GetDaySince1970FromTime((int)Global.GetCurServerTime());
        // Both counts come from the SendMaxCommandPoint config key and differ only in their
        // fallback, 2 or 3, and the sent names are cleared. friendSendResetTime is not updated, so
        // the reset repeats on every call until the next FromSFSObject.
        if (lastDay != curDay)
        {
            friendSendLeftNum = Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 2);
            friendGetLeftNum = Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 3);
            friendSendNames.Clear();
        }
    }

    public int GetFriendSendLeftNum()
    {
        CheckFriendDataReset();
        return friendSendLeftNum;
    }

    public int GetFriendGetLeftNum()
    {
        CheckFriendDataReset();
        return friendGetLeftNum;
    }

    public List<string> GetFriendSendNames()
    {
        CheckFriendDataReset();
        return friendSendNames;
    }

    // 主动方的extraEnemyBattleCD
    public int GetExtraEnemyBattleCD()
    {
        // Time elapsed since the last battle, clamped at 0 and read from the
        // LobbyNetworkManager.playerGameInfo instance rather than this object. Example: now 1000
        // and a battle time of 940 give 60.
        int ret = (int)Global.GetCurServerTime() - LobbyNetworkManager.playerGameInfo.extraEnemyBattleTime;
        if (ret < 0)
            ret = 0;
        return ret;
    }
}
