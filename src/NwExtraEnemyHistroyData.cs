using Sfs2X.Entities.Data;

public class NwExtraEnemyHistroyData
{
    int index;
    string playerName;
    int playerPrefabId;
    GameDefineGuild.ExtraEnemyStatus enemyStatus;
    bool isPlayerWin;
    int killedNum;

    public void FromSFSObject(ISFSObject data)
    {
        index = data.GetInt("index");
        playerName = data.GetUtfString("playerName");
        playerPrefabId = data.GetInt("playerPrefabId");
        enemyStatus = (GameDefineGuild.ExtraEnemyStatus)data.GetInt("enemyStatus");
        isPlayerWin = data.GetBool("isPlayerWin");
        killedNum = data.GetInt("killedNum");
    }
}
