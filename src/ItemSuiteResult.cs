/// <summary>
/// Result of Sc_Item_Suite (relic upgrade). Like the other server results, 0 is unset and 1 is OK.
/// </summary>
public enum ItemSuiteResult
{
	OK = 1,
}
