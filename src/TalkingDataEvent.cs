/// <summary>
/// Analytics flags the server adds to a reply; each key is the flag's own name, as the handlers
/// that spell the keys out use them ("td_hc_firstChargeIntent" ...).
/// </summary>
public static class TalkingDataEvent
{
	public const string td_hc_firstChargeIntent = "td_hc_firstChargeIntent";
	public const string td_other_mainCityUp = "td_other_mainCityUp";
	public const string td_armyTroop_barrackUp = "td_armyTroop_barrackUp";
	public const string td_armyTroop_firstBarrackUp = "td_armyTroop_firstBarrackUp";
	public const string td_hero_firstEquipRefine = "td_hero_firstEquipRefine";
	public const string td_hero_equipEnhance = "td_hero_equipEnhance";
	public const string td_hero_firstEquipEnhance = "td_hero_firstEquipEnhance";
}
