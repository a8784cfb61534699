/// <summary>
/// Slots of the GameConfig UnlockAchievement row: each names the achievement that unlocks a mode
/// (see GlobalFunction.CheckNvNUnlock, CheckBossRushUnlock, CheckLadderUnlock).
/// </summary>
public enum AchievementBaseType
{
	NvnWin = 1,
	BossRush = 5,
	LadderWin = 6,
}
