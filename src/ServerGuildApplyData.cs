/*
 * Carries one application to join a guild, with the applicant's level, VIP level, hero and battle
 * statistics, and converts it to and from an SFSObject. ToSFSObject and FromSFSObject use the same
 * fifteen keys, each named after its field, so a round trip restores every field.
 */
using Sfs2X.Entities.Data;

public class ServerGuildApplyData
{
	public int guildId;

	public string applicantUuid;

	public string applicantName;

	public int applicantLordLevel;

	public int applyExpireTime;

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

	/// <summary>
	/// Builds a new SFSObject on each call, so changing the result does not affect this instance.
	/// </summary>
	public ISFSObject ToSFSObject()
	{
		ISFSObject iSFSObject = new SFSObject();
		iSFSObject.PutInt("guildId", this.guildId);
		iSFSObject.PutUtfString("applicantUuid", this.applicantUuid);
		iSFSObject.PutUtfString("applicantName", this.applicantName);
		iSFSObject.PutInt("applicantLordLevel", this.applicantLordLevel);
		iSFSObject.PutInt("applyExpireTime", this.applyExpireTime);
		iSFSObject.PutInt("vip", this.vip);
		iSFSObject.PutInt("heroId", this.heroId);
		iSFSObject.PutInt("power", this.power);
		iSFSObject.PutInt("killEnemy", this.killEnemy);
		iSFSObject.PutInt("raidWinTime", this.raidWinTime);
		iSFSObject.PutInt("nvnTime", this.nvnTime);
		iSFSObject.PutInt("sp", this.sp);
		iSFSObject.PutInt("leadership", this.leadership);
		iSFSObject.PutInt("fightTime", this.fightTime);
		iSFSObject.PutInt("fightWinTime", this.fightWinTime);
		return iSFSObject;
	}

	/// <summary>
	/// Overwrites every field in place. There is no constructor, so the two strings stay null until
	/// this runs.
	/// </summary>
	public void FromSFSObject(ISFSObject dt)
	{
		this.guildId = dt.GetInt("guildId");
		this.applicantUuid = dt.GetUtfString("applicantUuid");
		this.applicantName = dt.GetUtfString("applicantName");
		this.applicantLordLevel = dt.GetInt("applicantLordLevel");
		this.applyExpireTime = dt.GetInt("applyExpireTime");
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
	}
}
