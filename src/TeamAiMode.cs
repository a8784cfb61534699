/// <summary>
/// How a TeamAi casts its side's command skills: None does nothing, AutoLoop keeps checking and
/// casting.
/// </summary>
public enum TeamAiMode
{
	None,
	AutoLoop,
}
