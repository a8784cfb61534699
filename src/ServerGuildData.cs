using System.Collections.Generic;

using Sfs2X.Entities.Data;

/// <summary>
/// A guild as sent by the server, either the player's own guild ("guilddata") or an entry of a
/// guild list. name, declaration, flag and priviledge use the keys GuildCreateTempData sends. The
/// lists are read only when the message holds them, since list entries come without members.
/// </summary>
public class ServerGuildData
{
	public int id;

	public string name;

	public string declaration;

	public string flag;

	public GameDefineGuild.GuildStatus status;

	/// <summary>
	/// 1 for a normal guild, anything else for a temporary one.
	/// </summary>
	public int isNormal;

	public int score;

	public int rank;

	public int memberCount;

	public string leaderName;

	public int createTime;

	public int dismissingTime;

	public int activity;

	public string announcement;

	public int recruit;

	public int recruitTime;

	public int recruitOnboardTime;

	public string recruitAnnouncement;

	public ServerGuildPriviledgeData priviledgeData = new ServerGuildPriviledgeData();

	public List<ServerGuildPlayerData> playerDataList = new List<ServerGuildPlayerData>();

	public List<ServerGuildApplyData> applyDataList = new List<ServerGuildApplyData>();

	public List<ServerGuildInviteData> inviteDataList = new List<ServerGuildInviteData>();

	public List<ServerGuildChatData> chatList = new List<ServerGuildChatData>();

	public List<int> extraEnemyList = new List<int>();

	public ServerGuildData()
	{
		this.id = -1;
		this.name = string.Empty;
		this.declaration = string.Empty;
		this.flag = string.Empty;
		this.status = GameDefineGuild.GuildStatus.Unknown;
		this.leaderName = string.Empty;
		this.announcement = string.Empty;
		this.recruitAnnouncement = string.Empty;
	}

	public void FromSFSObject(ISFSObject dt)
	{
		this.id = dt.GetInt("id");
		this.name = dt.GetUtfString("name");
		this.declaration = dt.GetUtfString("declaration");
		this.flag = dt.GetUtfString("flag");
		this.status = (GameDefineGuild.GuildStatus)dt.GetInt("status");
		this.isNormal = dt.GetInt("isNormal");
		this.score = dt.GetInt("score");
		this.rank = dt.GetInt("rank");
		this.memberCount = dt.GetInt("memberCount");
		this.leaderName = dt.GetUtfString("leaderName");
		this.createTime = dt.GetInt("createTime");
		this.dismissingTime = dt.GetInt("dismissingTime");
		this.activity = dt.GetInt("activity");
		this.announcement = dt.GetUtfString("announcement");
		this.recruit = dt.GetInt("recruit");
		this.recruitTime = dt.GetInt("recruitTime");
		this.recruitOnboardTime = dt.GetInt("recruitOnboardTime");
		this.recruitAnnouncement = dt.GetUtfString("recruitAnnouncement");

		if (dt.ContainsKey("priviledge"))
		{
			this.priviledgeData.FromSFSObject(dt.GetSFSObject("priviledge"));
		}

		if (dt.ContainsKey("playerDataList"))
		{
			this.playerDataList.Clear();
			ISFSArray array = dt.GetSFSArray("playerDataList");
			for (int i = 0; i < array.Size(); i++)
			{
				ServerGuildPlayerData playerData = new ServerGuildPlayerData();
				playerData.FromSFSObject(array.GetSFSObject(i));
				this.playerDataList.Add(playerData);
			}
		}

		if (dt.ContainsKey("applyDataList"))
		{
			this.applyDataList.Clear();
			ISFSArray array = dt.GetSFSArray("applyDataList");
			for (int i = 0; i < array.Size(); i++)
			{
				ServerGuildApplyData applyData = new ServerGuildApplyData();
				applyData.FromSFSObject(array.GetSFSObject(i));
				this.applyDataList.Add(applyData);
			}
		}

		if (dt.ContainsKey("inviteDataList"))
		{
			this.inviteDataList.Clear();
			ISFSArray array = dt.GetSFSArray("inviteDataList");
			for (int i = 0; i < array.Size(); i++)
			{
				ServerGuildInviteData inviteData = new ServerGuildInviteData();
				inviteData.FromSFSObject(array.GetSFSObject(i));
				this.inviteDataList.Add(inviteData);
			}
		}

		if (dt.ContainsKey("chatList"))
		{
			this.chatList.Clear();
			ISFSArray array = dt.GetSFSArray("chatList");
			for (int i = 0; i < array.Size(); i++)
			{
				ServerGuildChatData chatData = new ServerGuildChatData();
				chatData.FromSFSObject(array.GetSFSObject(i));
				this.chatList.Add(chatData);
			}
		}

		if (dt.ContainsKey("extraEnemyList"))
		{
			this.extraEnemyList.Clear();
			this.extraEnemyList.AddRange(dt.GetIntArray("extraEnemyList"));
		}
	}

	/// <summary>
	/// Returns null when no member has the uuid.
	/// </summary>
	public ServerGuildPlayerData GetPlayerDataByUuid(string uuid)
	{
		foreach (ServerGuildPlayerData playerData in this.playerDataList)
		{
			if (playerData.uuid.Equals(uuid))
			{
				return playerData;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null when no member has the name.
	/// </summary>
	public ServerGuildPlayerData GetPlayerDataByName(string name)
	{
		foreach (ServerGuildPlayerData playerData in this.playerDataList)
		{
			if (playerData.name.Equals(name))
			{
				return playerData;
			}
		}
		return null;
	}

	/// <summary>
	/// The leader is the member of rank Rank1 (see ServerGuildPriviledgeData); null when none is
	/// listed.
	/// </summary>
	public ServerGuildPlayerData GetLeaderPlayerData()
	{
		foreach (ServerGuildPlayerData playerData in this.playerDataList)
		{
			if (playerData.rank == GameDefineGuild.GuildPlayerRank.Rank1)
			{
				return playerData;
			}
		}
		return null;
	}
}
