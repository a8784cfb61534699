/*
 * Holds the outcome of one extra-enemy encounter as read from a server SFS object: enemy and boss
 * ids, a player name, two unit id and prefab pairs, and the result status.
 */
using Sfs2X.Entities.Data;

public class ServerExtraEnemyResult
{
	public int extraEnemyId;

	public int bossUnitId;

	public string playerName = string.Empty;

	public int unit1Id;

	public int unit1PrefabId;

	public int unit2Id;

	public int unit2PrefabId;

	public GameDefineGuild.ExtraEnemyStatus resultType = GameDefineGuild.ExtraEnemyStatus.Leave;

	public ISFSObject FromSFSObject(ISFSObject data)
	{
		extraEnemyId = data.GetInt("extraEnemyId");
		bossUnitId = data.GetInt("bossUnitId");
		playerName = data.GetUtfString("playerName");
		unit1Id = data.GetInt("unit1Id");
		unit1PrefabId = data.GetInt("unit1PrefabId");
		unit2Id = data.GetInt("unit2Id");
		unit2PrefabId = data.GetInt("unit2PrefabId");
		// The status arrives as an int and is cast straight to the enum, replacing the Leave
		// default.
		resultType = (GameDefineGuild.ExtraEnemyStatus)data.GetInt("resultType");
		// Returns the same object it read from, not a new one.
		return data;
	}
}
