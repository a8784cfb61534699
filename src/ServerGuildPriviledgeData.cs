/*
 * Holds a guild's custom titles for its four ranks and answers, per rank, which guild actions are
 * allowed. rankName is indexed by the rank cast to int, 0 through 3. GetRankName returns the
 * localized default title from a static id table rather than the stored rankName. The Can* checks
 * depend only on the rank and flag passed in, not on guildId or rankName.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class ServerGuildPriviledgeData
{
	public int guildId;

	public List<string> rankName = new List<string>();

	/// <summary>
	/// String ids for the default titles, one per rank index 0 to 3, filled once by the static
	/// constructor.
	/// </summary>
	private static List<int> rankNameLanguageId;

	/// <summary>
	/// Starts with four empty slots so that ChangeRankTitle can assign by index without growing the
	/// list.
	/// </summary>
	public ServerGuildPriviledgeData()
	{
		this.rankName.Clear();
		for (int i = 0; i <= 3; i++)
		{
			this.rankName.Add(string.Empty);
		}
	}

	static ServerGuildPriviledgeData()
	{
		List<int> list = new List<int>();
		list.Add(19260);
		list.Add(19261);
		list.Add(19262);
		list.Add(19263);
		ServerGuildPriviledgeData.rankNameLanguageId = list;
	}

	/// <summary>
	/// Ranks outside 0 to 3 give an empty string.
	/// </summary>
	public string GetRankName(GameDefineGuild.GuildPlayerRank rank)
	{
		string result = string.Empty;
		if ((int)rank >= 0 && (int)rank <= 3)
		{
			result = Global.GetString(ServerGuildPriviledgeData.rankNameLanguageId[(int)rank]);
		}
		return result;
	}

	public ISFSObject ToSFSObject()
	{
		ISFSObject iSFSObject = new SFSObject();
		iSFSObject.PutInt("guildId", this.guildId);
		iSFSObject.PutUtfStringArray("rankName", this.rankName.ToArray());
		return iSFSObject;
	}

	/// <summary>
	/// The titles are replaced by the payload's array, and the list takes whatever length that
	/// array has.
	/// </summary>
	public void FromSFSObject(ISFSObject dt)
	{
		this.rankName.Clear();
		this.guildId = dt.GetInt("guildId");
		this.rankName.AddRange(dt.GetUtfStringArray("rankName"));
	}

	/// <summary>
	/// Ranks outside 0 to 3 leave the titles unchanged and return false.
	/// </summary>
	public bool ChangeRankTitle(GameDefineGuild.GuildPlayerRank rank, string newName)
	{
		bool result = false;
		int num = (int)rank;
		if (0 <= num && num <= 3)
		{
			this.rankName[num] = newName;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Rank1 to Rank3 may always invite; Rank4 may invite only when normal is false. Other values
	/// give false.
	/// </summary>
	public bool CanInviteFriend(GameDefineGuild.GuildPlayerRank rank, bool normal)
	{
		bool result = false;
		switch (rank)
		{
		case GameDefineGuild.GuildPlayerRank.Rank4:
			result = !normal;
			break;
		case GameDefineGuild.GuildPlayerRank.Rank3:
		case GameDefineGuild.GuildPlayerRank.Rank2:
		case GameDefineGuild.GuildPlayerRank.Rank1:
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// Rank1 may always remove; Rank2 may remove only when normal is true. Every other rank gives
	/// false.
	/// </summary>
	public bool CanRemovePlayer(GameDefineGuild.GuildPlayerRank rank, bool normal)
	{
		bool result = false;
		switch (rank)
		{
		case GameDefineGuild.GuildPlayerRank.Rank2:
			result = normal;
			break;
		case GameDefineGuild.GuildPlayerRank.Rank1:
			result = true;
			break;
		}
		return result;
	}

	public bool CanChangeDeclaration(GameDefineGuild.GuildPlayerRank rank)
	{
		bool result = false;
		if (rank == GameDefineGuild.GuildPlayerRank.Rank1)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Every named rank except Rank1 may quit.
	/// </summary>
	public bool CanQuit(GameDefineGuild.GuildPlayerRank rank)
	{
		bool result = false;
		switch (rank)
		{
		case GameDefineGuild.GuildPlayerRank.Rank4:
		case GameDefineGuild.GuildPlayerRank.Rank3:
		case GameDefineGuild.GuildPlayerRank.Rank2:
			result = true;
			break;
		}
		return result;
	}

	public bool CanDismiss(GameDefineGuild.GuildPlayerRank rank)
	{
		if (rank == GameDefineGuild.GuildPlayerRank.Rank1)
		{
			return true;
		}
		return false;
	}

	public bool CanChangeName(GameDefineGuild.GuildPlayerRank rank)
	{
		if (rank == GameDefineGuild.GuildPlayerRank.Rank1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True for any of the four named ranks; other enum values give false.
	/// </summary>
	public bool CanChat(GameDefineGuild.GuildPlayerRank rank)
	{
		bool result = false;
		switch (rank)
		{
		case GameDefineGuild.GuildPlayerRank.Rank1:
		case GameDefineGuild.GuildPlayerRank.Rank2:
		case GameDefineGuild.GuildPlayerRank.Rank3:
		case GameDefineGuild.GuildPlayerRank.Rank4:
			result = true;
			break;
		}
		return result;
	}

	public bool CanChangeAnnouncement(GameDefineGuild.GuildPlayerRank rank)
	{
		if (rank == GameDefineGuild.GuildPlayerRank.Rank1)
		{
			return true;
		}
		return false;
	}

	public bool CanChangeRankTitle(GameDefineGuild.GuildPlayerRank rank)
	{
		if (rank == GameDefineGuild.GuildPlayerRank.Rank1)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only Rank1, and only when normal is true.
	/// </summary>
	public bool CanChangeRank(GameDefineGuild.GuildPlayerRank rank, bool normal)
	{
		if (rank == GameDefineGuild.GuildPlayerRank.Rank1)
		{
			return normal;
		}
		return false;
	}
}
