using Sfs2X.Entities.Data;

/// <summary>
/// The player's own standing towards a guild: member, applicant or none, with the summary of that
/// guild. The guild fields use the same keys as ServerGuildInviteData.
/// </summary>
public class PlayerGuild
{
	public GameDefineGuild.PlayerGuildStatus guildStatus;

	public int guildId;

	public string guildName;

	public string guildFlag;

	public string guildDeclaration;

	public int guildScore;

	public int guildMemberCount;

	public string guildLeaderName;

	public string guildLeaderRankName;

	public int guildRank;

	/// <summary>
	/// Status of the guild applied to (temporary or normal).
	/// </summary>
	public GameDefineGuild.GuildStatus applyGuildStatus;

	/// <summary>
	/// End time of the application or of the temporary guild.
	/// </summary>
	public int time;

	public int extraEnemyID;

	public PlayerGuild()
	{
		this.guildStatus = GameDefineGuild.PlayerGuildStatus.Unknown;
		this.guildId = -1;
		this.guildName = string.Empty;
		this.guildFlag = string.Empty;
		this.guildDeclaration = string.Empty;
		this.guildLeaderName = string.Empty;
		this.guildLeaderRankName = string.Empty;
		this.applyGuildStatus = GameDefineGuild.GuildStatus.Unknown;
	}

	public bool HasGuild()
	{
		return this.guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave;
	}

	public void FromSFSObject(ISFSObject dt)
	{
		this.guildStatus = (GameDefineGuild.PlayerGuildStatus)dt.GetInt("guildStatus");
		this.guildId = dt.GetInt("guildId");
		this.guildName = dt.GetUtfString("guildName");
		this.guildFlag = dt.GetUtfString("guildFlag");
		this.guildDeclaration = dt.GetUtfString("guildDeclaration");
		this.guildScore = dt.GetInt("guildScore");
		this.guildMemberCount = dt.GetInt("guildMemberCount");
		this.guildLeaderName = dt.GetUtfString("guildLeaderName");
		this.guildLeaderRankName = dt.GetUtfString("guildLeaderRankName");
		this.guildRank = dt.GetInt("guildRank");
		this.applyGuildStatus = (GameDefineGuild.GuildStatus)dt.GetInt("applyGuildStatus");
		this.time = dt.GetInt("time");
		this.extraEnemyID = dt.GetInt("extraEnemyID");
	}
}
