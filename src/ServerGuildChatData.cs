/*
 * Holds one guild chat line (time, sender uuid and name, content, VIP level, hero id). The
 * constructor sets empty strings and zeros until FromSFSObject copies the server values.
 */
using Sfs2X.Entities.Data;

public class ServerGuildChatData
{
	public int time;

	public string uuid;

	public string name;

	public string content;

	public int vip;

	public int heroid;

	public ServerGuildChatData()
	{
		this.time = 0;
		this.uuid = string.Empty;
		this.name = string.Empty;
		this.content = string.Empty;
		this.vip = 0;
		this.heroid = 0;
	}

	public void FromSFSObject(ISFSObject dt)
	{
		this.time = dt.GetInt("time");
		this.uuid = dt.GetUtfString("uuid");
		this.name = dt.GetUtfString("name");
		this.content = dt.GetUtfString("content");
		this.vip = dt.GetInt("vip");
		this.heroid = dt.GetInt("heroid");
	}
}
