using UnityEngine;
using Xunit;

// J18 Skills, buffs, bullets, hits
public class CombatDamageTests : CombatTest
{
	// Unit_Attribute rows: 7201 melee soldier (attack 400, HP 1000), 7202 target (HP 1000, melee and ranged
	// defence 30%), 7203 archer (ranged, attack 400, critical rate 100%, critical damage +50%).
	const int Melee = 7201;
	const int Target = 7202;
	const int Archer = 7203;
	// Buffer rows: attack +15 as PERCENT / ABS / PERCENT_ABS, ranged defence reduction 0.1, god.
	const int AttackPercent = 7301;
	const int AttackAbs = 7302;
	const int AttackPercentAbs = 7303;
	const int ReduceRangeDefence = 7304;
	const int God = 7305;
	// Skill 8101 of the first battle's enemy hero (unit 30000).
	const int EnemyHeroArrow = 8101;

	public CombatDamageTests()
	{
		BuildBattleScene();
	}

	[Fact]
	public void AHitAddsTheAttackShareAndIsReducedByTheTargetsDefence()
	{
		Actor attacker = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Actor target = Spawn(Target, Global.TAG_ENEMY, Global.LAYER_ENEMY);
		Assert.Equal(1000f, target.HP);

		// 100 + 50% of attack 400 = 300; melee defence 30% leaves 210.
		float dealt = Hit(attacker, target, "100", "1", "50", "0", "0", "1");

		Assert.Equal(210f, dealt, 3);
		Assert.Equal(790f, target.HP, 3);
		Assert.Equal(210, target.LAST_DAMAGE);
		// Without the defence flag the full 300 lands.
		Assert.Equal(300f, Hit(attacker, target, "100", "1", "50", "0", "0", "0"), 3);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ACriticalHitAddsTheCriticalDamageAndTheCastersReductionLowersTheDefence()
	{
		Actor archer = Spawn(Archer, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Actor target = Spawn(Target, Global.TAG_ENEMY, Global.LAYER_ENEMY);

		// 200 flat, always critical (+50%) = 300; ranged defence 30% leaves 210.
		Assert.Equal(210f, Hit(archer, target, "200", "0", "0", "0", "1", "1"), 3);

		// A buffer on the archer takes 0.1 off the target's ranged defence: 300 * 0.8 = 240.
		GlobalFunction.AddBufferToActor(archer.gameObject, archer, ReduceRangeDefence.ToString(), null);
		Assert.Equal(240f, Hit(archer, target, "200", "0", "0", "0", "1", "1"), 3);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(AttackPercent, 460f)]
	[InlineData(AttackAbs, 415f)]
	[InlineData(AttackPercentAbs, 400.15f)]
	public void AttributeBuffersAddByTheirValueType(int bufferId, float attack)
	{
		Actor actor = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Assert.Equal(400f, actor.ATTACK);

		Buffer buffer = GlobalFunction.AddBufferToActor(actor.gameObject, actor, bufferId.ToString(), null);

		Assert.NotNull(buffer);
		Assert.Equal(attack, actor.ATTACK, 3);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AGodBufferTurnsHitsAwayAndTheSameBufferIsOnlyRefreshed()
	{
		Actor attacker = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Actor target = Spawn(Target, Global.TAG_ENEMY, Global.LAYER_ENEMY);

		Buffer first = GlobalFunction.AddBufferToActor(target.gameObject, target, God.ToString(), null);
		Buffer again = GlobalFunction.AddBufferToActor(target.gameObject, target, God.ToString(), null);

		Assert.Same(first, again);
		Assert.Equal(0f, Hit(attacker, target, "100", "0", "0", "0", "0", "0"));
		Assert.Equal(1000f, target.HP);
	}

	// A straight bullet as its effect prefab carries it (a rigidbody and the bullet), given a fly time and a speed:
	// it moves in the engine's fixed steps, so in half a second of 60 frames a second it flies half its speed.
	[Fact]
	public void AStraightBulletFliesItsSpeedTimesTheTime()
	{
		GameObject go = new GameObject("Bullet");
		go.AddComponent<Rigidbody>();
		Bullet bullet = go.AddComponent<Bullet>();

		bullet.InitBullet(null, 0, null, Bullet.Type.RECTILINEAR_MOTION, 0, 1f, 6f, 0, 0, null);
		EngineLoop.RunFrames(30);

		Assert.Equal(3f, go.transform.position.z, 3);
		Assert.Equal(0f, go.transform.position.x, 3);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The first battle's enemy hero (unit 30000, NPC level 10: attack 200) has skill 8101 through its NpcUnitSetting
	// 8101. The skill shoots missile 8101 as it starts at an enemy within 7.5; the arrow flies 0.5 s at 12 and bursts,
	// dealing 100 + 50% of the attack to the enemies within 1.5. When the cast ends the skill cools down for 5 s.
	[Fact]
	public void TheEnemyHerosSkillShootsAnArrowThatBurstsOnItsTargetAndThenCoolsDown()
	{
		// The arrow's effect prefab, as the art carries it: a rigidbody and the bullet.
		GameObject arrow = (GameObject)Resources.Load("Effect/Skill/EnemyHeroArrow");
		arrow.AddComponent<Rigidbody>();
		arrow.AddComponent<Bullet>();
		// My soldier stands 6 ahead; its frame update would make its HP bar from the battle HUD's prefab (UI art).
		Actor soldier = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		soldier.Position = new Vector3(0f, 0f, 6f);
		soldier.enabled = false;
		// The enemy hero as Spawner.CreateHeroUnit makes it from its prefab: the actor with its managers, then its hero.
		NwSlgArmy enemy = new NwSlgArmy();
		enemy.InitTutorialEnemyBoss();
		Actor hero = Spawn(Melee, Global.TAG_ENEMY, Global.LAYER_ENEMY);
		GameObject actions = new GameObject("ActionManager");
		actions.AddComponent<ActionManager>();
		hero.m_actionManagerPrefab = actions;
		hero.CreateManagers();
		hero.m_unitAttributId = enemy.m_newHero.UnitId;
		hero.m_isHero = true;
		hero.InitHeroActorData(enemy.m_newHero);
		// The battle scene records both sides as it starts.
		EngineLoop.Tick();

		Assert.Equal(SkillManager.UseSkillResult.SKILL_USE_OK, hero.UseSkill(EnemyHeroArrow, null));
		EngineLoop.RunFrames(15);
		Assert.NotNull(GameObject.Find("EnemyHeroArrow(Clone)"));
		Assert.Equal(1000f, soldier.HP);
		EngineLoop.RunFrames(15);

		Assert.Equal(800f, soldier.HP, 3);
		Assert.Equal(SkillManager.UseSkillResult.SKILL_CD, hero.UseSkill(EnemyHeroArrow, null));
		EngineLoop.RunFrames(60);
		Assert.Null(GameObject.Find("EnemyHeroArrow(Clone)"));
		EngineLoop.RunFrames(240);
		Assert.Equal(SkillManager.UseSkillResult.SKILL_USE_OK, hero.UseSkill(EnemyHeroArrow, null));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ACureAddsTheAttackShareUpToTheMaximumHp()
	{
		Actor healer = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Actor wounded = Spawn(Target, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Hit(healer, wounded, "500", "0", "0", "0", "0", "0");
		Assert.Equal(500f, wounded.HP);

		ActorData data = GlobalFunction.CreateActorData(healer, wounded, 1, 1);
		// 50 + 25% of attack 400 = 150.
		GlobalFunction.ApplyCure(healer, wounded, data, "50", "1", "25", "0", "0", "0");
		Assert.Equal(650f, wounded.HP, 3);

		GlobalFunction.ApplyCure(healer, wounded, data, "1000", "0", "0", "0", "0", "0");
		Assert.Equal(1000f, wounded.HP);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
