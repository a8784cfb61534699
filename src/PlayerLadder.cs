using System.Collections.Generic;

using Sfs2X.Entities.Data;

/// <summary>
/// The player's ladder state: rank, own ladder team, results, today's attacks and purchases, and
/// the battles fought against the player (newest first).
/// </summary>
public class PlayerLadder
{
	public int rank;

	public int winCount;

	public int battleCount;

	/// <summary>
	/// Attacks made today.
	/// </summary>
	public int attackCount;

	/// <summary>
	/// Extra attacks bought today; each adds one attack.
	/// </summary>
	public int buyCount;

	/// <summary>
	/// Time of the last attack, the start of the attack cooldown.
	/// </summary>
	public int lastAttackTime;

	/// <summary>
	/// Time the daily counts were last reset.
	/// </summary>
	public int updateTime;

	public ServerLadderData serverLadderData = new ServerLadderData();

	public List<LadderHistory> ladderHistories = new List<LadderHistory>();

	public void FromSFSObject(ISFSObject data)
	{
		rank = data.GetInt("rank");
		winCount = data.GetInt("winCount");
		battleCount = data.GetInt("battleCount");
		attackCount = data.GetInt("attackCount");
		buyCount = data.GetInt("buyCount");
		lastAttackTime = data.GetInt("lastAttackTime");
		updateTime = data.GetInt("updateTime");
		serverLadderData.FromSFSObject(data.GetSFSObject("serverLadderData"));

		ladderHistories.Clear();
		ISFSArray histories = data.GetSFSArray("ladderHistories");
		for (int i = 0; i < histories.Size(); i++)
		{
			LadderHistory history = new LadderHistory();
			history.FromSFSObject(histories.GetSFSObject(i));
			ladderHistories.Add(history);
		}
	}

	/// <summary>
	/// On a new day the day's attacks and purchases go back to 0, the same check as
	/// PlayerMisc.needCalculateDailyCmBuyNum.
	/// </summary>
	private void UpdateDailyCount()
	{
		int nowTime = (int)Global.GetCurServerTime();
		if (GlobalFunction.GetDayByTime(nowTime) != GlobalFunction.GetDayByTime(updateTime))
		{
			updateTime = nowTime;
			attackCount = 0;
			buyCount = 0;
		}
	}

	/// <summary>
	/// Attacks left today: the daily allowance from the ladder config plus the bought ones, less
	/// those made.
	/// </summary>
	public int GetUpdateLeftAttackCount()
	{
		UpdateDailyCount();
		int dailyCount = Global.GetGameConfigInt(Global.GameConfigType.LadderConfig, (int)Global.LadderConfigType.AttackCount);
		return dailyCount + buyCount - attackCount;
	}

	public int GetBuyCountNum()
	{
		UpdateDailyCount();
		return buyCount;
	}

	/// <summary>
	/// Price of the next purchase. The config lists one price per purchase, indexed by the number
	/// already bought today, as VIP_Order_Buy does for order slots.
	/// </summary>
	public int GetBuyCountCostHc()
	{
		return Global.GetGameConfigInt(Global.GameConfigType.LadderBuyCountHC, GetBuyCountNum());
	}

	/// <summary>
	/// Seconds until the next attack is allowed; 0 once the cooldown is over.
	/// </summary>
	public int GetLeftCDTime()
	{
		int cd = Global.GetGameConfigInt(Global.GameConfigType.LadderConfig, (int)Global.LadderConfigType.AttackCD);
		int leftTime = lastAttackTime + cd - (int)Global.GetCurServerTime();
		return leftTime > 0 ? leftTime : 0;
	}

	/// <summary>
	/// Whole percent of battles won, for example 18 of 30 gives "60%"; "0%" before any battle.
	/// </summary>
	public string GetWinRateStr()
	{
		int rate = 0;
		if (battleCount > 0)
		{
			rate = winCount * 100 / battleCount;
		}
		return rate + "%";
	}
}
