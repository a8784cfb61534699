/// <summary>
/// Skill lottery pool, sent as "lotteryid" by NetworkItem.Lottery: every class, or the troop's own
/// class. Numbered as the debug keys 1 and 2 that draw them (NetworkItemDebug).
/// </summary>
public enum LotteryType
{
	All = 1,
	Class = 2,
}
