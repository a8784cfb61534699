/// <summary>
/// Unlock types of PlayerSetting.Get/SetUnlockIsNew (the "new" marks).
/// </summary>
public static class GlobalUnlockIsNewType
{
	public const int TroopInBarrack = 1;    // a troop (by DBSaveId) newly trainable in the barrack
}
