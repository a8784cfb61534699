/*
 * Reads guild extra-enemy state and its encounter history from Sfs2X objects. FromSFSObject copies
 * the scalar fields, rebuilds the per-stage lists from int arrays, and parses the kill counts from
 * one delimited string through StringToKillCount. It also rebuilds topList with ranks taken from
 * server order. GetSortKillCount only reads killCount, so its result reflects the most recent
 * FromSFSObject or StringToKillCount call. ServerExtraEnemyHistory is a flat record whose
 * FromSFSObject copies fields and builds no lists.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class ServerExtraEnemy
{
    public int id;
    public int valid;
    public int groupId;
    public string createUuid;
    public string createPlayerName;
    public int createTime;
    public int leaveTime;
    public GameDefineGuild.ExtraEnemyStatus status;
    public List<int> stageArmyNum = new List<int>(); // 每个stage的部队信息
    public int curStage;
    public int curArmyNum;
    public int nodeId;
    public int playerWinCount;
    public int playerLoseCount;
    /// <summary>
    /// Keyed by the name part of each piece of the kill-count string; StringToKillCount clears and
    /// refills it, and GetSortKillCount never changes it.
    /// </summary>
    public Dictionary<string, int> killCount = new Dictionary<string, int>() ; // 玩家击杀信息
    public List<int> stageBossKilled = new List<int>(); // 每个stage的BOSS是否击杀
    public List<NwPlayerExtraEnemy> topList = new List<NwPlayerExtraEnemy>();
    public int myRank;

    public List<KeyValuePair<string, int>> GetSortKillCount()
    {
        // Copied before sorting because a dictionary has no order; highest kill count comes first.
        List<KeyValuePair<string, int>> result = new List<KeyValuePair<string, int>>(killCount);
        // List.Sort is not stable, so players with equal counts may come out in any order.
        result.Sort((KeyValuePair<string, int> s1, KeyValuePair<string, int> s2) =>
        {
            return s2.Value.CompareTo(s1.Value);
        });

        return result;
    } 

    public void FromSFSObject(ISFSObject data)
    {
        id = data.GetInt("id");
        valid = data.GetInt("valid");
        groupId = data.GetInt("groupId");
        createUuid = data.GetUtfString("createUuid");
        createPlayerName = data.GetUtfString("createPlayerName");
        createTime = data.GetInt("createTime");
        leaveTime = data.GetInt("leaveTime");
        // The cast accepts any int, even one that matches no enum member.
        status = (GameDefineGuild.ExtraEnemyStatus)data.GetInt("status");
        int[] armyNumArray = data.GetIntArray("stageArmyNum");
        // Both stage lists are replaced by new lists rather than cleared, so a list a caller took
        // earlier keeps the old values.
        stageArmyNum = new List<int>(armyNumArray);
        curStage = data.GetInt("curStage");
        curArmyNum = data.GetInt("curArmyNum");
        nodeId = data.GetInt("nodeId");
        playerWinCount = data.GetInt("playerWinCount");
        playerLoseCount = data.GetInt("playerLoseCount");
        int[] bossKilledArray = data.GetIntArray("stageBossKilled");
        stageBossKilled = new List<int>(bossKilledArray);
        // For example "a,3|b,5" gives a→3 and b→5, and GetSortKillCount then returns b before a.
        StringToKillCount(data.GetUtfString("killCount"));
        ISFSArray sfsTopList = data.GetSFSArray("topList");
        // topList is cleared before refilling, so reading the same object twice keeps only the new
        // entries.
        topList.Clear();
        for(int i = 0; i < sfsTopList.Size(); i++)
        {
            NwPlayerExtraEnemy temp = new NwPlayerExtraEnemy();
            temp.FromSFSObject(sfsTopList.GetSFSObject(i));
            // Rank is taken from server order, 1-based: the third entry gets rank 3.
            temp.curRank = i + 1;
            topList.Add(temp);
        }
    }

    public void StringToKillCount(string info)
    {
        // Because the dictionary is cleared first, a string with no valid piece, such as one
        // without any comma, leaves killCount empty.
        killCount.Clear();
        // Format is "name,count|name,count"; pieces without exactly one comma are skipped, and a
        // repeated name keeps the last count.
        string[] killString = info.Split('|');
        foreach (string tempInfo in killString)
        {
            string[] keyvalue = tempInfo.Split(',');
            if (keyvalue.Length == 2 )
            {
                // A non-numeric count throws and leaves killCount partly filled.
                killCount[keyvalue[0]] = int.Parse(keyvalue[1]);
            }
        }
    }
}

public class ServerExtraEnemyHistory
{
    public int createTime;
    public string playerName = string.Empty;
    public int heroId;
    public int vip;
    public GameDefineGuild.ExtraEnemyStatus status;
    public bool isPlayerWin;
    public int killedNum;

    public void FromSFSObject(ISFSObject data)
    {
        createTime = data.GetInt("createTime");
        playerName = data.GetUtfString("playerName");
        heroId = data.GetInt("heroId");
        vip = data.GetInt("vip");
        status = (GameDefineGuild.ExtraEnemyStatus)data.GetInt("status");
        isPlayerWin = data.GetBool("isPlayerWin");
        killedNum = data.GetInt("killedNum");
    }
}
