/// <summary>
/// Raid search screen definitions.
/// </summary>
public class RaidSearch
{
	/// <summary>
	/// Passed as the open parameter of UiRaidSearch: NORMAL starts a new search, a positive value
	/// opens the battle order.
	/// </summary>
	public enum Phase
	{
		NORMAL = 0,
	}
}
