/// <summary>
/// Snapshot of the casting actor taken by GlobalFunction.CreateActorData when a skill, buffer or
/// bullet acts. Damage, cure and the combat formulas read the caster's values from here, so later
/// changes to the caster do not change an effect already under way.
/// </summary>
public class ActorData
{
	public Actor m_ownerActor;
	public Actor m_curTarget;
	public int m_layer;
	public string m_tag;

	public int m_skillId;
	public int m_skillLv;
	public int m_unitAttributId;

	public float m_attack;
	public float m_curHp;
	public float m_MaxHp;
	public int m_lastHurtDamage;

	// Buffer bonuses of the caster: extra critical rate and critical damage (fractions).
	public float m_ExCriticalRatio;
	public float m_ExCriticalDamageRatio;

	// Buffer bonuses of the caster that lower the target's defence, offset and dodge (fractions).
	public float m_reduceMeleeDefine;
	public float m_reduceRangeDefine;
	public float m_reduceMagicDefine;
	public float m_reduceOffsetRatio;
	public float m_reduceDodgeRation;

	// Set per hit by ApplyDamage from the behaviour parameters: 1 lets the target's shield absorb
	// the hit, 1 lets a melee hit trigger the target's rebound buffers.
	public int canShield;
	public int canReboundDamage;

	// Battle statistics record of the caster; may be null.
	public BattleDetail battleDetail;
}
