/// <summary>
/// What NetworkUnlock.SendUpdateUnLock marks as seen, sent as "type". The server answers with the
/// whole PlayerUnlock; the members follow the order of its lists (achievement, other, soldier,
/// mission). Not the same set as UiUnlockMessage.UnlockType, which names the unlock notices.
/// </summary>
public enum UnlockType
{
	Achievement = 0,
	Other,
	Soldier,
	Mission,
}
