/// <summary>
/// How an achievement is finished: the value of Tab_Achievements.FinishMode. The numbers are the
/// ones the comments in UIPlayerAchievementItem.GetDescAndValue give.
/// </summary>
public enum AchievementMode
{
	BuildingLevel = 0,			// building reaches a level
	KillEnemy = 1,
	PveFinish = 2,
	PveStart = 3,
	FightWin = 4,
	ResourceGet = 5,
	FriendNum = 6,
	FriendFavor = 7,
	CommandPoint = 8,			// command points spent
	ArmyTroopLevel = 9,
	Store = 10,					// bought in the shop
	ResourceUse = 11,
	SkillLevel = 12,
	SkillLottery = 13,			// battle skills used
	SacristyLevel = 14,
	RaidNum = 15,
	OtherAchievement = 16,
	ForceNum = 17,				// power level reached
	triggerByFunction = 18,		// an event is triggered
	TroopNum = 19,
	SacristyTime = 20,
	ForceContribution = 21,
	SoulBurst = 22,				// soldiers or heroes killed
	RaidRevenge = 23,
	CompleteAncientTower = 24,
	KillRecord = 25,
	ConsumeItem = 26,
	EquipmentRefine = 27,
	EquipmentStrengthen = 28,
	UseArmyDefeatBoss = 29,
	UseHeroDefeatBoss = 30,
	NStarEvaluateCombat = 31,
	HeroNotDieCompletePve = 32,
	TotalStarsCompletePve = 33,
	CombatTimeInPve = 34,
	Marked = 35,				// equipment enhance level
	ArmyUnitLevel = 36,
	BossRush = 37,
	HeroLevel = 38,
}
