/*
 * Describes an invitation to join a guild: inviter, invitee and expiry, plus a summary of the
 * guild for display. The constructor sets defaults, with guildId -1, empty strings, zeros and
 * status Unknown. FromSFSObject reads every field, but ToSFSObject writes only the five invitation
 * keys, so the guild summary and status are not kept through a round trip.
 */
using Sfs2X.Entities.Data;

public class ServerGuildInviteData
{
	public int guildId;

	public string inviteeUuid;

	public string inviterName;

	public string inviterUuid;

	public int expireTime;

	public string guildFlag;

	public string guildName;

	public string guildDeclaration;

	public int guildScore;

	public int guildMemberCount;

	public string guildLeaderName;

	public string guildLeaderRankName;

	public int guildRank;

	public GameDefineGuild.GuildStatus status;

	public ServerGuildInviteData()
	{
		this.guildId = -1;
		this.inviteeUuid = string.Empty;
		this.inviterName = string.Empty;
		this.expireTime = 0;
		this.inviterUuid = string.Empty;
		this.guildName = string.Empty;
		this.guildDeclaration = string.Empty;
		this.guildMemberCount = 0;
		this.guildLeaderName = string.Empty;
		this.guildLeaderRankName = string.Empty;
		this.guildFlag = string.Empty;
		this.status = GameDefineGuild.GuildStatus.Unknown;
		this.guildRank = 0;
		this.guildScore = 0;
	}

	/// <summary>
	/// Writes only guildId, inviteeUuid, inviterName, inviterUuid and expireTime.
	/// </summary>
	public ISFSObject ToSFSObject()
	{
		ISFSObject iSFSObject = new SFSObject();
		iSFSObject.PutInt("guildId", this.guildId);
		iSFSObject.PutUtfString("inviteeUuid", this.inviteeUuid);
		iSFSObject.PutUtfString("inviterName", this.inviterName);
		iSFSObject.PutUtfString("inviterUuid", this.inviterUuid);
		iSFSObject.PutInt("expireTime", this.expireTime);
		return iSFSObject;
	}

	public void FromSFSObject(ISFSObject dt)
	{
		this.guildId = dt.GetInt("guildId");
		this.inviteeUuid = dt.GetUtfString("inviteeUuid");
		this.inviterName = dt.GetUtfString("inviterName");
		this.inviterUuid = dt.GetUtfString("inviterUuid");
		this.expireTime = dt.GetInt("expireTime");
		this.guildFlag = dt.GetUtfString("guildFlag");
		this.guildName = dt.GetUtfString("guildName");
		this.guildDeclaration = dt.GetUtfString("guildDeclaration");
		this.guildScore = dt.GetInt("guildScore");
		this.guildMemberCount = dt.GetInt("guildMemberCount");
		this.guildLeaderName = dt.GetUtfString("guildLeaderName");
		this.guildLeaderRankName = dt.GetUtfString("guildLeaderRankName");
		// The status is read from the key "inviteGuildStatus", not "status", and the int is cast
		// to the enum with no range check.
		this.status = (GameDefineGuild.GuildStatus)dt.GetInt("inviteGuildStatus");
		this.guildRank = dt.GetInt("guildRank");
	}
}
