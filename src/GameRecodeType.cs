/// <summary>
/// Keys of the player's game records (PlayerGameRecode.dyndata), as the server numbers them.
/// Nothing in the client shows the numbers; the members follow the order in which the record
/// screens (UiPlayerInformation, UILibrary) list them. AchievementScore is counted by the client.
/// </summary>
public enum GameRecodeType
{
	GameStarTime = 0,
	BattleWin,
	BattleLose,
	UnitDie,
	KillEnemy,
	RaidWin,
	RaidLose,
	RaidLootPackage,
	NvnBattleWin,
	NvnBattleLose,
	NvnWinStreak,
	NvnContrubute,
	NvnActivty,
	AncientTowerClearNum,
	AncientTowerPassNum,
	AncientTowerKillNum,
	ExtraEnemyBattleNum,
	ExtraEnemyTopRank,
	ExtraEnemyKillNum,
	RaidKillNum,
	BossRushHeroKill,
	BossRushHeroKillTopByDay,
	BossRushKillNum,
	AchievementScore,
}
