using System.Collections.Generic;

/// <summary>
/// One element of GlobalConst.heroRelation: the heroes (race ids) that heroId is strong against.
/// GlobalFunction.GetHeroReleation turns it into Global.HeroRelation GOOD or BAD.
/// </summary>
[System.Serializable]
public class HeroRelation
{
	public int heroId;
	public List<int> advantageHeroIds = new List<int>();
}
