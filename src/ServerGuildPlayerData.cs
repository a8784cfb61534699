using Sfs2X.Entities.Data;

/// <summary>
/// One guild member as sent by the server. The stat keys are the ones ServerGuildApplyData uses;
/// online and offlineTime the ones FriendInfo uses.
/// </summary>
public class ServerGuildPlayerData
{
	public string uuid;

	public string name;

	public GameDefineGuild.GuildPlayerRank rank;

	public int score;

	public int level;

	public int vip;

	public int heroId;

	public int power;

	public int killEnemy;

	public int raidWinTime;

	public int nvnTime;

	public int sp;

	public int leadership;

	public int fightTime;

	public int fightWinTime;

	public bool online;

	public int offlineTime;

	/// <summary>
	/// A string-table id, or "id|map" (see GuildLogic.CurrentStatus).
	/// </summary>
	public string onlineStatus;

	/// <summary>
	/// Position in the member list as sorted on screen; set by UIGuildMain, never sent.
	/// </summary>
	public int rankForMemberList;

	public ServerGuildPlayerData()
	{
		this.uuid = string.Empty;
		this.name = string.Empty;
		this.onlineStatus = string.Empty;
	}

	public void FromSFSObject(ISFSObject dt)
	{
		this.uuid = dt.GetUtfString("uuid");
		this.name = dt.GetUtfString("name");
		this.rank = (GameDefineGuild.GuildPlayerRank)dt.GetInt("rank");
		this.score = dt.GetInt("score");
		this.level = dt.GetInt("level");
		this.vip = dt.GetInt("vip");
		this.heroId = dt.GetInt("heroId");
		this.power = dt.GetInt("power");
		this.killEnemy = dt.GetInt("killEnemy");
		this.raidWinTime = dt.GetInt("raidWinTime");
		this.nvnTime = dt.GetInt("nvnTime");
		this.sp = dt.GetInt("sp");
		this.leadership = dt.GetInt("leadership");
		this.fightTime = dt.GetInt("fightTime");
		this.fightWinTime = dt.GetInt("fightWinTime");
		this.online = dt.GetBool("online");
		this.offlineTime = dt.GetInt("offlineTime");
		this.onlineStatus = dt.GetUtfString("onlineStatus");
	}
}
