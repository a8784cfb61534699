/// <summary>
/// A relic the player owns, matched to the suite item and relic book unit that list it
/// (ItemLogic.AddAvailableRelic).
/// </summary>
public class Relic
{
	public int id;

	public int suitItemId;

	public int bookUnitId;
}
