/// <summary>
/// AI classification of skills. The values are the codes of the AI data table (Tab_AIData):
/// TacticalType column for StategyType and TacticalType, PrimaryTarget column for
/// SkillAvailableTarget.
/// </summary>
public class SkillAiData
{
	/// <summary>
	/// AiManager keeps the registered skills in a list per value (m_skills[value]), so each value
	/// is the slot AiManager reads for that strategy. Skills without AI data go to DealDamage (1).
	/// </summary>
	public enum StategyType
	{
		DealDamage = 1,
		Heal = 2,
		Charge = 3,
		Retreat = 4,
		PushAway = 5,
		PullClose = 6,
		Control = 7,
		LongTermBuff = 9,
		LongTermDebuff = 10,
		HealTempReduce = 12,
		DamageTempEnhance = 13,
		DamageAvoidTempEnhance = 14,
		Summon = 17,
		DebuffClear = 18,
		Taunt = 20,
		SelfExplode = 22,
		HighestPriority = 23,
	}

	/// <summary>
	/// PrimaryTarget codes: 1 self, 2 ally, 3 enemy.
	/// </summary>
	public enum SkillAvailableTarget
	{
		Ally = 2,
		Enemy = 3,
	}

	/// <summary>
	/// Command skill kinds that make a ladder hero protect its allies when picking a target.
	/// </summary>
	public enum TacticalType
	{
		AttackRanged = 1,
		Healer = 2,
	}
}
