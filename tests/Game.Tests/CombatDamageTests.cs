using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// Skills, buffs, bullets, hits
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

	// A soldier whose model holds its clips and bind viewer on the body under the model's root, as its art carries them,
	// plays an action of two clips: the first clip's event plays the second clip.
	[Fact]
	public void AnActionsClipEventPlaysItsNextClipOnTheModelsBody()
	{
		GameObject model = new GameObject("Model");
		GameObject body = Child(model, "Body");
		Animation clips = body.AddComponent<Animation>();
		clips.AddClip(new AnimationClip { length = 1f }, "Attack_1");
		clips.AddClip(new AnimationClip { length = 1f }, "Attack_2");
		body.AddComponent<AnimationAndBindViewer>();
		ActionData attack = new ActionData();
		attack.Name = "Attack";
		attack.animationSequence.AddRange(new[] { "Attack_1", "Attack_2" });
		attack.animationSequenceSpeed.AddRange(new[] { 1f, 1f });
		Actor soldier = new GameObject("Soldier").AddComponent<Actor>();
		soldier.m_meshModePrefab = model;
		soldier.m_eventManagerPrefab = Manager<EventManager>("EventManager");
		soldier.m_actionManagerPrefab = Manager<ActionManager>("ActionManager");
		soldier.m_actionManagerPrefab.GetComponent<ActionManager>().ActionList.Add(attack);
		soldier.CreateManagers();
		soldier.enabled = false;

		Assert.True(soldier.m_actionManager.Play("Attack"));
		soldier.m_animationViewer.SendMessage("AnimationPlayNext");

		Assert.Equal("Attack_2", soldier.m_actionManager.CurrentClipName);
		Assert.True(soldier.m_animationViewer.GetComponent<Animation>().IsPlaying("Attack_2"));
		Assert.Empty(EngineLoop.Exceptions);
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

	/// <summary>The first battle's enemy hero (the army's, as the tutorial makes it) as Spawner.CreateHeroUnit makes it
	/// from its prefab: the actor with its managers, then its hero.</summary>
	static Actor TutorialEnemyHero(NwSlgArmy enemy)
	{
		enemy.InitTutorialEnemyBoss();
		Actor hero = Spawn(Melee, Global.TAG_ENEMY, Global.LAYER_ENEMY);
		hero.m_actionManagerPrefab = Manager<ActionManager>("ActionManager");
		hero.m_hurtManagerPrefab = Manager<HurtManager>("HurtManager");
		hero.CreateManagers();
		hero.m_unitAttributId = enemy.m_newHero.UnitId;
		hero.m_isHero = true;
		hero.InitHeroActorData(enemy.m_newHero);
		return hero;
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
		Actor hero = TutorialEnemyHero(new NwSlgArmy());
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

	// A troop's record as the server makes it from its save row at level 1: the row's unit, auto skills and their levels.
	static ISFSObject Troop(int id)
	{
		Tab_DBArmyTroopSave save = TableManager.GetDBArmyTroopSaveByID(id);
		SFSObject troop = new SFSObject();
		troop.PutByte("id", (byte)id);
		troop.PutByte("en", 1);
		troop.PutShort("uaid", (short)save.UnitAttributeId);
		troop.PutIntArray("autoskill", new[] { save.GetAutoSkillbyIndex(0), save.GetAutoSkillbyIndex(1), save.GetAutoSkillbyIndex(2) });
		troop.PutIntArray("autoskillLv", new[] { save.GetAutoSkillLvbyIndex(0), save.GetAutoSkillLvbyIndex(1), save.GetAutoSkillLvbyIndex(2) });
		troop.PutIntArray("autoskillItemId", new int[3]);
		foreach (string none in new[] { "commondskillid", "commondskillLv", "passiveskillid", "passiveskillLv" })
		{
			troop.PutIntArray(none, new int[0]);
		}
		return troop;
	}

	// The first battle: my troop 21's soldiers (attack 400) around the tutorial's enemy hero (HP 5000). Each soldier
	// strikes with the troop's auto skill, a plain melee hit of 100% attack on an enemy within 3, and the thirteenth
	// blow fells the hero: the battle ends there, won.
	[Fact]
	public void MyTroopsOwnBlowsFellTheTutorialsEnemyHeroAndWinTheFirstBattle()
	{
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.FirstBattle;
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(21)));
		// The battle scene's result prefab and its battle process with its cameras (the end camera moves over the attack
		// camera's control); the process stands disabled, its Start and Update drive the HUD that only the prefab holds.
		GameObject resultPrefab = new GameObject("BattleResultPrefab");
		resultPrefab.AddComponent<BattleResult>();
		BattleScene.Active.battleResultPrefab = resultPrefab;
		BattleProcess battle = CombatBattleFlowTests.BuildBattleProcess();
		battle.enabled = false;
		battle.gameObject.SetActive(true);
		// The spawner's two units of mine and my hero, standing by; the enemy side's hero (Spawner.CreateHeroUnit).
		Spawner.Active.m_myselfAttriList.Add(new Spawner.UnitAtrribute());
		Spawner.Active.m_myselfAttriList.Add(new Spawner.UnitAtrribute());
		Spawner.Active.myselfHeroActor = new GameObject("MyHero").AddComponent<Actor>();
		Spawner.Active.myselfHeroActor.enabled = false;
		NwSlgArmy enemy = new NwSlgArmy();
		Actor hero = TutorialEnemyHero(enemy);
		Spawner.Active.enemyHero = enemy.m_newHero;
		// Thirteen soldiers within reach; their frame updates would make their HP bars from the HUD's prefab (UI art), so
		// each strikes once, using its auto skill as its AI's skill state does.
		Actor[] soldiers = new Actor[13];
		for (int i = 0; i < soldiers.Length; i++)
		{
			soldiers[i] = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
			soldiers[i].Position = new Vector3(0.1f * i, 0f, 2f);
			soldiers[i].enabled = false;
		}
		EngineLoop.Tick();

		foreach (Actor soldier in soldiers)
		{
			Assert.False(BattleScene.Active.BattleHasEnded());
			Assert.Equal(SkillManager.UseSkillResult.SKILL_USE_OK, soldier.UseSkill(soldier.m_AutoSkillIdList[0], null));
		}

		Assert.Equal(0f, hero.HP);
		Assert.True(Spawner.Active.EnemyHeroIsDie);
		Assert.Equal(BattleScene.EndType.Slaughter, BattleScene.Active.CurrentEndType);
		Assert.True(BattleResult.Active.m_isWin);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Troops 216-218 (races 21-23) fight as troop 21 does. An army of each takes its unit into the battle with its name
	// and race icon, and the army screens name the unit by its own prefab row; a soldier of it (HP 1000, attack 400,
	// with its troop's JobCoefficient row) has the troop's auto skill, the plain melee hit, which strikes the training
	// target for 100% of the attack, less the target's melee defence of 30%.
	[Fact]
	public void TheRaceTroopsSoldiersStrikeWithTheTroopsAutoSkill()
	{
		Actor soldier = null;
		foreach ((int troopId, string name) in new[] { (216, "Battle Mage"), (217, "Shadow Blade"), (218, "Gunlancer") })
		{
			int unitId = TableManager.GetDBArmyTroopSaveByID(troopId).UnitAttributeId;
			LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(troopId)));
			TroopInfo.InitBattleSceneTroopData(Army(1, 4, unitId, 20, 0, Hero(7204)), null);
			Unit unit = TroopInfo.GetMyselfTroopData().m_ArmyUnitMap[0];
			Assert.Equal(name, Global.GetString(unit.name));
			Assert.NotNull(TableManager.GetIconByID(unit.headIcon));
			Assert.Equal("[ffffff]" + name + "[-]", GlobalFunction.GetMySelfUnitName(unitId));
			soldier = Spawn(unitId, Global.TAG_MYSELF, Global.LAYER_MYSELF);
			soldier.enabled = false;
			Assert.Equal(1000f, soldier.HP);
			Assert.Equal(8701, soldier.m_AutoSkillIdList[0]);
		}
		Actor target = Spawn(Target, Global.TAG_ENEMY, Global.LAYER_ENEMY);
		target.Position = new Vector3(0f, 0f, 2f);
		target.enabled = false;
		EngineLoop.Tick();

		Assert.Equal(SkillManager.UseSkillResult.SKILL_USE_OK, soldier.UseSkill(soldier.m_AutoSkillIdList[0], null));
		Assert.Equal(720f, target.HP, 3);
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

	// The territory's turret (BuildingBase 8911) equips the arrow volley (Item 62500: skill 8911, 200 damage to every enemy) and
	// the cure fountain (8921) the cure (62600: skill 8921, 200 HP to every unit of mine); both achievements (9602, 9603) are
	// done. The HUD shows both buttons; each sends the item's use and, after the show, the god actor casts the skill.
	[Fact]
	public void TheHudsTurretAndFountainButtonsShowAndTheGodActorCastsTheirSkills()
	{
		Login();
		LobbyNetworkManager.playerCity.FromSFSArray(Arr(Foothold(5, 8911), Foothold(6, 8921)));
		ISFSObject misc = new PlayerMisc().ToSFSObject();
		misc.PutUtfString("buildEquipItem", "5,62500,6,62600");
		LobbyNetworkManager.playerMisc.FromSFSObject(misc);
		SFSArray items = new SFSArray();
		foreach (int item in new[] { 62500, 62600 })
		{
			SFSObject stack = new SFSObject();
			stack.PutInt("itemId", item);
			stack.PutInt("itemCount", 3);
			items.AddSFSObject(stack);
		}
		SFSObject materials = new SFSObject();
		materials.PutSFSArray("material", items);
		PlayerItem.Inst.MaterialFromSFSObject(materials);
		SFSObject achievements = new SFSObject();
		achievements.PutIntArray("doing", new int[0]);
		achievements.PutIntArray("done", new[] { 9602, 9603 });
		achievements.PutUtfString("dyndata", string.Empty);
		Reply("Sc_Achievement", achievements);
		// My hero and a hurt soldier of mine, two enemies, which the spawner adds to the battle scene as it creates them; their
		// frame updates would make their HP bars from the HUD's prefab. My hero's AI, whose states are art, stands idle.
		Spawner.Active.myselfHero = new NwHero();
		GameObject heroAi = Manager<AiManager>("AiManager");
		heroAi.GetComponent<AiManager>().enabled = false;
		Spawner.Active.myselfHeroActor = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF, heroAi);
		Actor soldier = Spawn(Melee, Global.TAG_MYSELF, Global.LAYER_MYSELF);
		Hit(soldier, soldier, "500", "0", "0", "0", "0", "0");
		Actor[] enemies = { Spawn(Target, Global.TAG_ENEMY, Global.LAYER_ENEMY), Spawn(Target, Global.TAG_ENEMY, Global.LAYER_ENEMY) };
		enemies[1].Position = new Vector3(5f, 0f, 20f);
		foreach (Actor actor in new[] { Spawner.Active.myselfHeroActor, soldier, enemies[0], enemies[1] })
		{
			actor.enabled = false;
			BattleScene.Active.AddActorObj(actor.gameObject, actor);
		}
		MyGod(Spawner.Active);
		UiBattleScene hud = BuildBattleHud();
		EngineLoop.Tick();

		// The battle process starts the HUD as the battle's scene has loaded.
		hud.InitUI();
		Assert.True(hud.leftBtnTurret.activeSelf);
		Assert.True(hud.leftBtnsCureFountain.activeSelf);

		hud.OnUseArrowSkill();
		Assert.Equal(62500, SentOnce("Cs_Battle_Consume_Item").GetInt("ItemId"));
		Assert.Equal("Arrow volley", hud.buildMyselfAnimWus.GetObj<UILabel>("name").text);
		EngineLoop.RunFrames(120);
		Assert.Equal(800f, enemies[0].HP, 3);
		Assert.Equal(800f, enemies[1].HP, 3);
		Assert.Equal(500f, soldier.HP, 3);

		hud.OnUseSpringSkill();
		Assert.Equal(new[] { 62500, 62600 }, Sent("Cs_Battle_Consume_Item").ConvertAll(sent => sent.GetInt("ItemId")));
		EngineLoop.RunFrames(120);
		Assert.Equal(700f, soldier.HP, 3);
		Assert.Equal(800f, enemies[0].HP, 3);
		Assert.Empty(EngineLoop.Exceptions);
		PlayerAchievement.Inst.done.Clear();
		LobbyNetworkManager.playerCity.FromSFSArray(new SFSArray());
		LobbyNetworkManager.playerMisc.UpdateBuildEquipItem(string.Empty);
	}
}
