/// <summary>
/// A skill the player owns, matched to the skill book unit and reinforced item that list it
/// (ItemLogic.ReadSkillList).
/// </summary>
public class SkillItem
{
	public int id;

	public int reinforcedId;

	public int bookUnitId;
}
