/// <summary>
/// Side of a battle a team AI or a command skill belongs to.
/// </summary>
public enum TeamFlag
{
	None,
	Myself,
	Enemy,
}
