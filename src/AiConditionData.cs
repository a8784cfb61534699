/// <summary>
/// One condition of an AiCondition, set in the inspector. When its state ends, AiState runs the
/// AiManager check named by CheckConditionType with the fields that check reads, and collects the
/// ConditionResultType it returns.
/// </summary>
[System.Serializable]
public class AiConditionData
{
	public enum ConditionType
	{
		CheckHitpoint,
		CheckChangeStateEvent,
		CheckSkill,
		CheckEnemyExist,
		CheckTargetExist,
		CheckFocusExist,
		CheckHasAllyToHeal,
		CheckFarAwayFromHomePosition,
		CheckDistanceWithTarget,
		CheckCommandSkill,
	}

	/// <summary>
	/// Results of the checks, grouped by check. A ConditionRespond's m_checkedResult flags are
	/// indexed by these values, so the order here is the order of those flags.
	/// </summary>
	public enum ConditionResultType
	{
		CheckHitpointTrue,
		CheckHitpointFalse,
		CheckChangeStateEventFalse,
		CheckSkillTrue,
		CheckSkillFalse,
		CheckEnemyExistTrue,
		CheckEnemyExistFalse,
		CheckTargetExistEnemy,
		CheckTargetExistFriendly,
		CheckTargetExistNone,
		CheckFocusExistNone,
		CheckHasAllyToHealTrue,
		CheckHasAllyToHealFalse,
		CheckFarFromHomeTrue,
		CheckFarFromHomeFalse,
		CheckDistanceNoTarget,
		CheckDistanceNear,
		CheckDistanceFit,
		CheckDistanceFar,
		CheckCommandSkillAlly,
		CheckCommandSkillEnemy,
		CheckCommandSkillSelf,
		CheckCommandSkillNone,
	}

	/// <summary>
	/// Whose distance CheckDistanceWithTarget measures: 0 the current target, any other value the
	/// focus.
	/// </summary>
	public enum TargetType
	{
		Target = 0,
	}

	public ConditionType CheckConditionType;

	// CheckHitpoint: inclusive bounds, in percent of max HP.
	public float MinHp;
	public float MaxHp;

	// CheckSkill: percent chance to look for a skill at all, the HP percents below which heal
	// and danger skills are considered, and the cooldown (seconds) that splits low and high
	// priority skills.
	public float SkillCheckRatio;
	public float HealAlertPercent;
	public float InDangerAlertPercent;
	public float LowCoolDownBound;

	// CheckDistanceWithTarget: below DistanceMin is near, up to DistanceMax fits, beyond is far.
	public float DistanceMin;
	public float DistanceMax;
	public TargetType CurrentTargetType;
}
