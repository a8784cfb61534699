/*
 * Computes display power for heroes and ladder teams, and lists the skill items a building kind
 * has unlocked. Each hero's power comes from a throwaway army object holding that hero. Ladder
 * power sums this over the team.
 */
using System.Collections.Generic;
using VelbeRio.Table;
using UnityEngine;

public static partial class GlobalFunction
{
	public static int GetHeroPower(NwHero hero)
	{
		NwSlgArmy nwSlgArmy = new NwSlgArmy();
		nwSlgArmy.m_newHero = hero;
		return nwSlgArmy.GetArmyPointForShow();
	}

	public static int GetLadderTeamPower(ServerLadderData ladderData)
	{
		int num = 0;
		foreach (NwHero hero in ladderData.heroList)
		{
			num += GlobalFunction.GetHeroPower(hero);
		}
		return num;
	}

	public static List<int> GetCurEnableSkillListByBuildingKind(int kind)
	{
		List<int> list = new List<int>();
		NwFoothold nwFoothold = GlobalFunction.FindFirstFhDataByBuildKind(kind);
		// With no foothold of this kind the list comes back empty.
		if (nwFoothold != null)
		{
			Tab_BuildingBase buildingBaseByID = TableManager.GetBuildingBaseByID(nwFoothold.m_currentBuildId);
			Tab_BuildSkillItemGroup buildSkillItemGroupByID = TableManager.GetBuildSkillItemGroupByID(buildingBaseByID.SkillItemGroup);
			for (int i = 0; i < buildSkillItemGroupByID.GetItemCount(); i++)
			{
				int itembyIndex = buildSkillItemGroupByID.GetItembyIndex(i);
				// Item ids of zero or less mark empty slots and are skipped.
				if (itembyIndex > 0)
				{
					int lockbyIndex = buildSkillItemGroupByID.GetLockbyIndex(i);
					// An item counts once the building level reaches its lock value: level 3
					// includes lock 3 but not lock 4.
					if (buildingBaseByID.Level >= lockbyIndex)
					{
						list.Add(itembyIndex);
					}
				}
			}
		}
		return list;
	}

	public delegate void RefreshChildDelegate<T>(GameObject child, T item);
}
