using System.Collections.Generic;

using Sfs2X.Entities.Data;

/// <summary>
/// The heroes the player owns, one NwHero per entry of the "playerHero" array.
/// </summary>
public class PlayerHero
{
	public List<NwHero> heroLists = new List<NwHero>();

	public ISFSArray ToSFSArray()
	{
		ISFSArray data = new SFSArray();
		for (int i = 0; i < heroLists.Count; i++)
		{
			data.AddSFSObject(heroLists[i].ToSFSObject());
		}
		return data;
	}

	/// <summary>
	/// Rebuilds the list from the array, so it mirrors the server exactly.
	/// </summary>
	public void FromSFSArray(ISFSArray data)
	{
		heroLists.Clear();
		for (int i = 0; i < data.Size(); i++)
		{
			NwHero hero = new NwHero();
			hero.FromSFSObject(data.GetSFSObject(i));
			heroLists.Add(hero);
		}
	}

	/// <summary>
	/// Returns null when the player does not own the hero.
	/// </summary>
	public NwHero GetHeroByDbSaveId(int heroDbSaveId)
	{
		for (int i = 0; i < heroLists.Count; i++)
		{
			if (heroLists[i].HeroDbSaveId == heroDbSaveId)
			{
				return heroLists[i];
			}
		}
		return null;
	}

	public bool IsHasHeroByHeroDbSaveId(int heroDbSaveId)
	{
		return GetHeroByDbSaveId(heroDbSaveId) != null;
	}

	/// <summary>
	/// 0 when the player has no hero.
	/// </summary>
	public int GetHighestHeroLevel()
	{
		int level = 0;
		for (int i = 0; i < heroLists.Count; i++)
		{
			int heroLevel = heroLists[i].GetHeroLevel();
			if (heroLevel > level)
			{
				level = heroLevel;
			}
		}
		return level;
	}

	public List<NwHero> GetHeroListByRace(int race)
	{
		List<NwHero> list = new List<NwHero>();
		for (int i = 0; i < heroLists.Count; i++)
		{
			if (heroLists[i].Race == race)
			{
				list.Add(heroLists[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Save id of the hero whose equipMap holds the equipment, or 0 when no hero wears it.
	/// </summary>
	public int FindHeroDbSaveIdWhoEquip(string equipUuid)
	{
		for (int i = 0; i < heroLists.Count; i++)
		{
			if (heroLists[i].equipMap.ContainsValue(equipUuid))
			{
				return heroLists[i].HeroDbSaveId;
			}
		}
		return 0;
	}

	public bool CheckSomeHeroUseEquip(string equipUuid)
	{
		return FindHeroDbSaveIdWhoEquip(equipUuid) != 0;
	}
}
