/*
 * Carries one ladder entry read from an SFS object: a player's identity, rank, levels, item ids,
 * lock flag and hero list. The portrait id is stored raw and mapped only when read, and power is
 * summed from the heroes on each call.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sfs2X.Entities.Data;

public class ServerLadderData
{
	public string uuid = string.Empty;

	public string playerName = string.Empty;

	public int rank;

	public int vipLv;

	private int portraitId;

	public int lordLv;

	public List<NwHero> heroList = new List<NwHero>();

	public int arrowItemId;

	public int springItemId;

	public int isLock;

	public bool isNpcData;

	/// <summary>
	/// Only player entries go through the lord-portrait lookup; NPC entries return the raw id as
	/// received.
	/// </summary>
	public int GetPortraitId()
	{
		if (isNpcData)
		{
			return portraitId;
		}
		return GlobalFunction.GetLordPotraitId(portraitId);
	}

	public int GetPower()
	{
		var num = 0;
		foreach (var hero in heroList)
		{
			num += GlobalFunction.GetHeroPower(hero);
		}
		return num;
	}

	public void FromSFSObject(ISFSObject data)
	{
		uuid = data.GetUtfString("uuid");
		playerName = data.GetUtfString("playerName");
		rank = data.GetInt("rank");
		vipLv = data.GetInt("vipLv");
		portraitId = data.GetInt("portraitId");
		lordLv = data.GetInt("lordLv");
		arrowItemId = data.GetInt("arrowItemId");
		springItemId = data.GetInt("springItemId");
		vipLv = data.GetInt("vipLv");
		isLock = data.GetInt("isLock");
		isNpcData = data.GetBool("isNpcData");
		// Clearing first means that reading into a reused object replaces its heroes instead of
		// appending to them; an empty heroList array leaves the list empty.
		heroList.Clear();
		ISFSArray sFSArray = data.GetSFSArray("heroList");
		for (var i = 0; i < sFSArray.Size(); i++)
		{
			var nwHero = new NwHero();
			nwHero.FromSFSObject(sFSArray.GetSFSObject(i));
			heroList.Add(nwHero);
		}
	}
}
