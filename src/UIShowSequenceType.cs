/// <summary>
/// Kinds of queued popups of UIShowSequence.
/// </summary>
public enum UIShowSequenceType
{
	UnlockMessage,
	NVNResult,
	RaidHistory,
}
