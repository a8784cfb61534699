/// <summary>
/// Kinds of owned things; also the unlock type of their "new" marks (PlayerSetting.GetUnlockIsNew).
/// </summary>
public enum BagSubType
{
	Hero = 0,
}
