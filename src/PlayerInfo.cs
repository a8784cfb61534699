using UnityEngine;

using Sfs2X.Entities.Data;

/// <summary>
/// The lord's profile as the server keeps it: identity, level, hard currency, command points,
/// skill points and the raid lock. Filled from "playerInfo" / "pInfo" replies.
/// </summary>
public class PlayerInfo
{
	private string uuid;
	private string nickName;
	private int lordLevel;
	private int templateId;		//city template, the terrain chosen at creation
	private int hc;				//hard currency
	private int hcCost;			//hard currency spent so far

	public int LordPortrait;			//portrait, turned into an icon by GlobalFunction.GetLordPotraitId
	public int CommandPoint;
	public int CommandPointLastTime;	//time of the last command point restore
	public int CommandPointDeltaTime;	//restore interval, set when the server sends the points
	public int SkillPoint;
	public int SkillPointLastTime;		//time of the last skill point restore
	public int LockType;				//Global.AttackLockType; 3 is the shield
	public int LockEffectTime;			//end time of the lock

	public PlayerInfo()
	{
		uuid = string.Empty;
		nickName = string.Empty;
	}

	/// <summary>
	/// Keys as the game names the same data elsewhere: nickName as the GM log rows, lordLv and
	/// portraitId as ServerLadderData, hc as the battle replies, hcCost as FriendInfo, commandPoint
	/// as NetworkMisc.SendAnalyticsWhenExit; the rest are the field names.
	/// </summary>
	public void FromSFSObject(ISFSObject data)
	{
		uuid = data.GetUtfString("uuid");
		nickName = data.GetUtfString("nickName");
		lordLevel = data.GetInt("lordLv");
		templateId = data.GetInt("templateId");
		hc = data.GetInt("hc");
		hcCost = data.GetInt("hcCost");
		LordPortrait = data.GetInt("portraitId");
		CommandPoint = data.GetInt("commandPoint");
		CommandPointLastTime = data.GetInt("commandPointLastTime");
		SkillPoint = data.GetInt("skillPoint");
		SkillPointLastTime = data.GetInt("skillPointLastTime");
		LockType = data.GetInt("lockType");
		LockEffectTime = data.GetInt("lockEffectTime");
	}

	public string GetUUID()
	{
		return uuid;
	}

	public string GetNickName()
	{
		return nickName;
	}

	public int GetLordLevel()
	{
		return lordLevel;
	}

	public int GetTemplateId()
	{
		return templateId;
	}

	public int GetHc()
	{
		return hc;
	}

	public void SetHc(int value)
	{
		hc = value;
	}

	public int GetHcCost()
	{
		return hcCost;
	}

	/// <summary>
	/// Command points still buyable today: the normal daily allowance plus the VIP bonus, less what
	/// was bought today. PlayerMisc clears the day's count first when the day has changed.
	/// </summary>
	public int GetTodayCanBuyCmPointNum()
	{
		PlayerMisc misc = LobbyNetworkManager.playerMisc;
		misc.needCalculateDailyCmBuyNum();

		int dailyMax = Global.GetGameConfigInt(Global.GameConfigType.NormalPlayerDailyBuyCmMaxNum, 0)
			+ LobbyNetworkManager.playerPrivilege.GetVipBuyCommondDailyNum();
		return Mathf.Max(0, dailyMax - misc.dailyCmBuyNum);
	}

	/// <summary>
	/// Command points that may be bought right now: today's allowance, but never more than the room
	/// left below the command point maximum.
	/// </summary>
	public int GetCurrentTimeCanBuyCommondMaxNum()
	{
		int room = GlobalFunction.GetMaxCommandPoint() - CommandPoint;
		return Mathf.Max(0, Mathf.Min(GetTodayCanBuyCmPointNum(), room));
	}
}
