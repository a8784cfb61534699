/// <summary>
/// Result of Sc_Item_Lottery. The handler reads it but tests no value.
/// </summary>
public enum SkillLotteryResult
{
}
