/// <summary>
/// Result of Sc_Item_Reinforced (skill merge). The handler reads it but tests no value.
/// </summary>
public enum ItemReinforcedResult
{
}
