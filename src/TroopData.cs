using System.Collections.Generic;

/// <summary>
/// One side of a battle (see TroopInfo): its units by slot, its heroes' attributes and the troop
/// SP pool that command skills spend.
/// </summary>
public class TroopData
{
	public string troopName;

	// Units by slot key (0 and 1).
	public Dictionary<int, Unit> m_ArmyUnitMap = new Dictionary<int, Unit>();

	// All heroes of the side; heroData is the first of them.
	public List<HeroAttributeData> heroDataList = new List<HeroAttributeData>();
	public HeroAttributeData heroData = new HeroAttributeData();

	public float CurSp;

	/// <summary>
	/// Empties the side for a new battle: no units, no heroes, no SP.
	/// </summary>
	public void Clear()
	{
		troopName = null;
		m_ArmyUnitMap.Clear();
		heroDataList.Clear();
		heroData = new HeroAttributeData();
		CurSp = 0;
	}

	/// <summary>
	/// Number of soldiers in the slot; 0 for an empty slot.
	/// </summary>
	public int GetUnitNum(int index)
	{
		if (m_ArmyUnitMap.ContainsKey(index))
		{
			return m_ArmyUnitMap[index].num;
		}
		return 0;
	}

	/// <summary>
	/// Number of soldiers in all slots.
	/// </summary>
	public int GetUnitTotalNum()
	{
		int total = 0;
		foreach (KeyValuePair<int, Unit> pair in m_ArmyUnitMap)
		{
			total += pair.Value.num;
		}
		return total;
	}
}
