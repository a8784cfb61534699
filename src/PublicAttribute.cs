using UnityEngine;
using VelbeRio.Table;

/// <summary>
/// Combat formulas over the shared combat attributes (Tab_PublicAttribute, reached through the
/// unit's Tab_UnitAttribute.PublicAttribute). Rates and defences are fractions: the table holds
/// percents, Actor.GetBaseAttributeValue divides them by 100 and adds the hero's bonuses, and
/// buffers add their bonus per Actor.ActorAttribute on top.
/// </summary>
public class PublicAttribute
{
	/// <summary>
	/// Tab_PublicAttribute.AtkAttribute codes: 1 melee, 2 ranged, 3 magic. Skill behaviours pass
	/// the same codes, 0 meaning "the attacker's own type".
	/// </summary>
	public enum AttackType
	{
		None = 0,
		Melee = 1,
		Range = 2,
		Magic = 3,
	}

	// Share of the dodge and offset rates that takes effect, each rate capped at 1 first; the
	// same weights GlobalFunction.CountGeneralSurvive gives them. So at most 70% of the hits are
	// dodged and at most 90% of the rest are offset.
	const float DODGE_EFFECT = 0.7f;
	const float OFFSET_EFFECT = 0.9f;

	/// <summary>
	/// Attack type of a unit from its public attribute row; None when the unit or row is unknown.
	/// </summary>
	public static AttackType GetAttackType(int unitAttributeId)
	{
		Tab_PublicAttribute row = GetPublicAttribute(unitAttributeId);
		if (row == null)
		{
			return AttackType.None;
		}
		return (AttackType)row.AtkAttribute;
	}

	/// <summary>
	/// Chance (0..1) that the accepter dodges a hit from the caster of data: its dodge rate plus
	/// its dodge buffers, less the caster's dodge reduction. Example: dodge 0.2, buffers 0.1,
	/// reduction 0.05 give min(0.25, 1) * 0.7 = 0.175.
	/// </summary>
	public static float GetDodgeRate(Actor accepter, ActorData data)
	{
		float dodge = accepter.GetBaseAttributeValue(Actor.ActorAttribute.DODGE_RATION)
			+ accepter.CountBufferDodgeRatio()
			- data.m_reduceDodgeRation;
		return Mathf.Min(dodge, 1f) * DODGE_EFFECT;
	}

	/// <summary>
	/// Chance (0..1) that the accepter offsets (fully blocks) a hit that was not dodged: its
	/// offset rate plus its offset buffers, less the caster's offset reduction.
	/// </summary>
	public static float GetOffsetRate(Actor accepter, ActorData data)
	{
		float offset = accepter.GetBaseAttributeValue(Actor.ActorAttribute.OFFSET_RATIO)
			+ accepter.CountBufferOffsetRatio()
			- data.m_reduceOffsetRatio;
		return Mathf.Min(offset, 1f) * OFFSET_EFFECT;
	}

	/// <summary>
	/// Rolls a critical hit (or cure). The rate is the sender's critical rate plus the caster's
	/// critical buffers of data plus the accepter's "be critical" buffers; the extra damage
	/// fraction is summed the same way. On a critical the value grows by that fraction, otherwise
	/// it is returned unchanged. Example: 100 with critical damage 0.5 becomes 150.
	/// </summary>
	public static float GetCriticalDamage(float damage, ActorData data, Actor accepter, Actor sender)
	{
		float rate = data.m_ExCriticalRatio + accepter.GetAttribute(0f, Actor.ActorAttribute.BE_CRITICAL_RATIO);
		float extra = data.m_ExCriticalDamageRatio + accepter.GetAttribute(0f, Actor.ActorAttribute.BE_CRITICAL_DAMAGE_RATIO);
		if (sender != null)
		{
			rate += sender.GetBaseAttributeValue(Actor.ActorAttribute.CRITICAL_RATIO);
			extra += sender.GetBaseAttributeValue(Actor.ActorAttribute.CRITICAL_DAMAGE_RATIO);
		}
		if (UnityEngine.Random.Range(0f, 1f) < rate)
		{
			return damage * (1f + extra);
		}
		return damage;
	}

	/// <summary>
	/// Damage left after the accepter's defence against the attack type: its defence with buffers,
	/// less the caster's reduction for that type, taken off as a fraction (capped at 1, so no hit
	/// heals). None is not reduced. Example: 1000 against defence 0.3 with reduction 0.1 gives 800.
	/// </summary>
	public static float GetDefenceReducedDamage(float damage, Actor accepter, AttackType type, ActorData data)
	{
		Actor.ActorAttribute defenceType;
		float reduce;
		switch (type)
		{
			case AttackType.Melee:
				defenceType = Actor.ActorAttribute.ATTACK_MELEE_DEFINE;
				reduce = data.m_reduceMeleeDefine;
				break;
			case AttackType.Range:
				defenceType = Actor.ActorAttribute.ATTACK_RANGE_DEFINE;
				reduce = data.m_reduceRangeDefine;
				break;
			case AttackType.Magic:
				defenceType = Actor.ActorAttribute.ATTACK_MAGIC_DEFINE;
				reduce = data.m_reduceMagicDefine;
				break;
			default:
				return damage;
		}
		float defence = accepter.GetAttribute(accepter.GetBaseAttributeValue(defenceType), defenceType) - reduce;
		return damage * (1f - Mathf.Min(defence, 1f));
	}

	/// <summary>
	/// Extra share of a hit of this attack type that counts toward the actor's be-hit threshold
	/// (Actor.AddBeHitHp adds hit * (1 + ratio)). Heroes take the hero's threshold for the type;
	/// other units the table's percent plus the hero's army bonus. Buffers add on top. None gives 0.
	/// </summary>
	public static float GetThresholdAdjustRatioByType(Actor actor, AttackType type)
	{
		Actor.ActorAttribute attribute;
		Global.HeroAttribute heroAttribute;
		Global.HeroAttribute armyFixAttribute;
		switch (type)
		{
			case AttackType.Melee:
				attribute = Actor.ActorAttribute.THRESHOLD_PHY_MELEE;
				heroAttribute = Global.HeroAttribute.Battle_thresholdPhyMelee;
				armyFixAttribute = Global.HeroAttribute.ArmyFix_thresholdPhyMelee;
				break;
			case AttackType.Range:
				attribute = Actor.ActorAttribute.THRESHOLD_PHY_RANGE;
				heroAttribute = Global.HeroAttribute.Battle_thresholdPhyRange;
				armyFixAttribute = Global.HeroAttribute.ArmyFix_thresholdPhyRange;
				break;
			case AttackType.Magic:
				attribute = Actor.ActorAttribute.THRESHOLD_MAGIC;
				heroAttribute = Global.HeroAttribute.Battle_thresholdMagic;
				armyFixAttribute = Global.HeroAttribute.ArmyFix_thresholdMagic;
				break;
			default:
				return 0f;
		}

		float baseValue = 0f;
		Tab_UnitAttribute unit = TableManager.GetUnitAttributeByID(actor.ID);
		if (unit != null)
		{
			if (actor.m_isHero)
			{
				baseValue = actor.m_myHero.GetHeroAttribute(heroAttribute);
			}
			else
			{
				int percent = 0;
				Tab_PublicAttribute row = TableManager.GetPublicAttributeByID(unit.PublicAttribute);
				if (row != null)
				{
					switch (type)
					{
						case AttackType.Melee:
							percent = row.ThresholdPhyMelee;
							break;
						case AttackType.Range:
							percent = row.ThresholdPhyRange;
							break;
						case AttackType.Magic:
							percent = row.ThresholdMagic;
							break;
					}
				}
				baseValue = percent / 100f + actor.m_myHero.GetHeroAttribute(armyFixAttribute);
			}
		}
		return actor.GetAttribute(baseValue, attribute);
	}

	/// <summary>
	/// True when the actor resists a skill function (e.g. 30 stun, 31 knock fly/back). The
	/// FunctionResist row of the function names the resisting attribute (an Actor.ActorAttribute
	/// code, like the buffer table's), whose value is the chance to resist. Functions without a
	/// row are never resisted.
	/// </summary>
	public static bool CheckResist(int functionId, Actor actor)
	{
		Tab_FunctionResist row = TableManager.GetFunctionResistByID(functionId);
		if (row == null)
		{
			return false;
		}
		Actor.ActorAttribute resistType = (Actor.ActorAttribute)row.ResistID;
		float resist = actor.GetAttribute(actor.GetBaseAttributeValue(resistType), resistType);
		return UnityEngine.Random.Range(0f, 1f) < resist;
	}

	static Tab_PublicAttribute GetPublicAttribute(int unitAttributeId)
	{
		Tab_UnitAttribute unit = TableManager.GetUnitAttributeByID(unitAttributeId);
		if (unit == null)
		{
			return null;
		}
		return TableManager.GetPublicAttributeByID(unit.PublicAttribute);
	}
}
