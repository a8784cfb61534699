using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Battle flow
public class CombatBattleFlowTests : CombatTest
{
	public override void Dispose()
	{
		FeatureTutorial.ClearData();
		LobbyNetworkManager.playerMisc.funTutorialState.Clear();
		PlayerAchievement.Inst.done.Clear();
		TroopInfo.commandSkillCD = 0;
		base.Dispose();
	}

	[Fact]
	public void ABattleItemIsConsumedAndTheServerSendsTheNewMaterials()
	{
		Login();

		NetworkBattle.SendBattleConsumeItem(5001, 1);
		ISFSObject sent = SentOnce("Cs_Battle_Consume_Item");
		Assert.Equal(5001, sent.GetInt("ItemId"));
		Assert.Equal(1, sent.GetInt("consumeNum"));

		SFSObject reply = new SFSObject();
		reply.PutBool("IsOk", true);
		SFSObject materials = new SFSObject();
		SFSArray list = new SFSArray();
		SFSObject stack = new SFSObject();
		stack.PutInt("itemId", 5001);
		stack.PutInt("itemCount", 3);
		list.AddSFSObject(stack);
		materials.PutSFSArray("material", list);
		reply.PutSFSObject("playerItemMaterial", materials);
		reply.PutBool("td_battleConsume_hpPoint", true);
		Reply("Sc_Battle_Consume_Item", reply);

		Assert.Equal(3, PlayerItem.Inst.GetMaterialNumByID(5001));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// When the battle clock runs out, no deaths on either side is a loss; otherwise the side that lost
	// no more units than the other wins. The result is reported with its star rating.
	[Theory]
	[InlineData(0, 0, false)]
	[InlineData(3, 3, true)]
	[InlineData(4, 3, false)]
	public void WhenTimeRunsOutTheSideWithFewerDeadWins(int myDead, int enemyDead, bool win)
	{
		Login();
		new GameObject("DataTables").AddComponent<DataTables>();
		GameObject resultPrefab = new GameObject("BattleResultPrefab");
		resultPrefab.AddComponent<BattleResult>();
		BattleScene scene = new GameObject("BattleScene").AddComponent<BattleScene>();
		scene.battleResultPrefab = resultPrefab;
		scene.TotalTime = 90f;
		scene.BattleRemainTime = 0.01f;
		// The battle scene's spawner after BeginBattle (its Start needs the battle's prefabs).
		GameObject spawnerObj = new GameObject("Spawner");
		spawnerObj.SetActive(false);
		Spawner spawner = spawnerObj.AddComponent<Spawner>();
		spawner.m_hasBegin = true;
		spawner.m_myselfAttriList.Add(new Spawner.UnitAtrribute());
		spawner.m_myselfAttriList.Add(new Spawner.UnitAtrribute());
		spawner.DeadMyselfCount.IntValue = myDead;
		spawner.DeadEnemyCount.IntValue = enemyDead;
		Spawner.Active = spawner;
		EngineLoop.Tick(0f);

		EngineLoop.Tick(1f / 60f);

		Assert.Equal(BattleScene.EndType.TimeOver, scene.CurrentEndType);
		Assert.Equal(win, scene.m_isWin);
		Assert.Equal(win, BattleResult.Active.m_isWin);
		Assert.Equal(win ? 1 : 0, BattleResult.Active.Star);
		Assert.Empty(EngineLoop.Exceptions);
		// The scene is left before the client sends its queue.
		Object.Destroy(scene.gameObject);
		Assert.Equal((byte)(win ? 1 : 0), SentOnce("Cs_Battle_End_Awards").GetByte("endType"));
	}

	// The spawner opens the battle HUD as UIInfo.UIBattle; the battle process, starting with the scene,
	// looks up the same window's roots and keeps the HUD and its debug panel for the loaded scene.
	[Fact]
	public void TheBattleProcessFindsTheHudTheSpawnerOpens()
	{
		BuildBattleScene();
		GameObject hud = new GameObject("BattleUI");
		hud.SetActive(false);
		UiBattleScene battleUi = hud.AddComponent<UiBattleScene>();
		battleUi.normalRoot = Child(hud, "Normal");
		battleUi.ladderRoot = Child(hud, "Ladder");
		// Only the roots are wired: the HUD's per-frame update reads the prefab's widgets.
		battleUi.enabled = false;
		GameObject camera = Child(hud, "Camera");
		Child(camera, "Fight");
		GameObject debug = Child(camera, "Debug");
		UIManager manager = new GameObject("UIManager").AddComponent<UIManager>();
		UIManager.UIGroup group = new UIManager.UIGroup();
		group.id = UIInfo.UIBattle;
		group.rootObjList.Add(hud);
		manager.m_groupList.Add(group);
		GlobalFunction.GetUIManager().SetUIActive(UIInfo.UIBattle, true, false);
		GameObject cameras = new GameObject("Cameras");
		GameObject process = new GameObject("BattleProcess");
		process.SetActive(false);
		BattleProcess battle = process.AddComponent<BattleProcess>();
		battle.StartCamera = Child(cameras, "StartCamera");
		process.SetActive(true);

		EngineLoop.Tick();

		Assert.Same(battleUi.normalRoot, battle.UI_HUD);
		Assert.Same(debug, battle.UI_Debug);
		Assert.False(battleUi.ladderRoot.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
		UIManager.Active = null;
	}

	[Fact]
	public void ARetreatEndsTheBattleAsALossOnlyOnce()
	{
		Login();
		new GameObject("DataTables").AddComponent<DataTables>();
		GameObject resultPrefab = new GameObject("BattleResultPrefab");
		resultPrefab.AddComponent<BattleResult>();
		BattleScene scene = new GameObject("BattleScene").AddComponent<BattleScene>();
		scene.battleResultPrefab = resultPrefab;
		GameObject spawnerObj = new GameObject("Spawner");
		spawnerObj.SetActive(false);
		Spawner spawner = spawnerObj.AddComponent<Spawner>();
		spawner.m_myselfAttriList.Add(new Spawner.UnitAtrribute());
		spawner.m_myselfAttriList.Add(new Spawner.UnitAtrribute());
		Spawner.Active = spawner;
		scene.BattleDamage = 50f;

		scene.Retreat();
		scene.BattleDamage = 80f;
		scene.Retreat();

		Assert.True(scene.BattleHasEnded());
		Assert.Equal(BattleScene.EndType.Retreat, scene.CurrentEndType);
		Assert.False(BattleResult.Active.m_isWin);
		Assert.Equal(50f, scene.BattleDamage);
		Object.Destroy(scene.gameObject);
		Assert.Single(Sent("Cs_Battle_End_Awards"));
	}

	// The HUD's potions, in a battle entered from the map: the god actor casts the potion item's skill (Item 62000 and
	// 62100's use effect) on my hero, a cure of 30 % of its max HP and 50 SP; each use is sent to the server.
	[Fact]
	public void TheHudsPotionsHealMyHeroAndAddItsSp()
	{
		Login();
		ISFSObject hero = Hero(7204);
		hero.PutInt("prefabId", 8802);
		hero.PutInt("hp", 1000);
		EnterTerritory(new[] { Foothold(3, 7101) }, Army(1, 3, 7201, 20, 0, hero));
		BuildBattleStartObjects();
		FightBossRush(1);
		// The battle scene as its start and BeginBattle leave it: the spawner with the god actor of its scene object
		// and my hero from its actor prefab (art), and the HUD; the HUD's frame update drives the rest of its prefab,
		// so it stands disabled and the test runs its potion timers as that update does.
		new GameObject("DataManager").AddComponent<DataManager>();
		new GameObject("BattleScene").AddComponent<BattleScene>().BattleInfoPanel = new GameObject("BattleInfo_Panel");
		GameObject spawnerObj = new GameObject("Spawner");
		spawnerObj.SetActive(false);
		Spawner spawner = spawnerObj.AddComponent<Spawner>();
		Spawner.Active = spawner;
		MyGod(spawner);
		// The hero's model, as its art carries it, with the head point where the cure's number shows.
		Actor art = ActorArt("Captain");
		GameObject model = new GameObject("CaptainModel");
		model.AddComponent<AnimationAndBindViewer>().BoxAndPointList.Add(new BoxAndBindPoint
			{ type = BoxAndBindPoint.TYPE.POINT, Name = Global.NodeHeadName, go = Child(model, Global.NodeHeadName) });
		model.transform.parent = art.transform.parent;
		art.m_meshModePrefab = model;
		Actor myHero = spawner.CreateHeroUnit(new GameObject("MyselfHeroPos"), SlgManager.Attacker.m_newHero, Global.TAG_MYSELF, Global.LAYER_MYSELF, 0).GetComponent<Actor>();
		spawner.myselfHeroActor = myHero;
		UiBattleScene hud = BuildBattleHud();
		hud.InitHpPoint();
		hud.InitMpPoint();
		EngineLoop.Tick();
		hud.UpdateHpPoint();
		hud.UpdateMpPoint();
		Assert.Equal(1000f, myHero.MAX_HP);
		myHero.HP = 500f;
		TroopInfo.GetMyselfTroopData().heroData.CurSp = 0;

		hud.OnUseHpPoint();
		hud.OnUseMpPoint();

		Assert.Equal(800f, myHero.HP);
		Assert.Equal(50f, TroopInfo.GetMyselfTroopData().heroData.CurSp);
		Assert.Equal(new[] { 62000, 62100 }, Sent("Cs_Battle_Consume_Item").ConvertAll(s => s.GetInt("ItemId")).ToArray());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A won battle against an army holding a raid boss (Unit_Attribute 38101, a boss by its NpcUnitSetting row): once the
	// end camera has moved, the boss kill show opens (window 41); its OK goes on through the end wait to the result
	// (window 4).
	[Fact]
	public void AWonRaidBossBattlePlaysTheKillShowAndItsOkReachesTheResult()
	{
		NwSlgArmy mine = Army(1, 0, 7201, 20, 0, Hero(7204));
		mine.m_isMyself = true;
		SlgManager.Attacker = mine;
		SlgManager.BeAttacker = Army(9, 0, 38101, 1, 0, Hero(7204), Global.FthOwnerType.Forces_2);
		// The battle scene as its start and BeginBattle leave it: the spawner of both armies with their units' actor art
		// (each model carrying its action manager), my hero and both bases, and the result prefab.
		Spawner spawner = BuildBattleScene();
		spawner.InitSpawnerFromSlgArmyData(mine, SlgManager.BeAttacker);
		spawner.m_myselfPrefabs.AddRange(new[] { ShowArt("Captain"), null });
		spawner.m_enemyPrefabs.AddRange(new[] { ShowArt("RaidBoss"), null });
		spawner.myselfHero = mine.m_newHero;
		spawner.enemyHero = SlgManager.BeAttacker.m_newHero;
		spawner.myselfHeroActor = new GameObject("MyHero").AddComponent<Actor>();
		spawner.myselfHeroActor.enabled = false;
		spawner.myselfBase = new GameObject("MyselfBase");
		spawner.enemyBase = new GameObject("EnemyBase");
		GameObject resultPrefab = new GameObject("BattleResultPrefab");
		resultPrefab.AddComponent<BattleResult>();
		BattleScene.Active.battleResultPrefab = resultPrefab;
		// The victory music of the sound manager's prefab, which the result plays.
		SoundManager.Active.backgroundMusicList.soundList = new[] { new SoundClip { _name = "Victory", Clip = new AudioClip() } };
		// The kill show's window as its prefab is wired (each part with its animation, the two texts), and the result's.
		GameObject show = new GameObject("RaidBoss");
		show.SetActive(false);
		UIRaidBoss raidBoss = show.AddComponent<UIRaidBoss>();
		foreach (System.Reflection.FieldInfo field in typeof(UIRaidBoss).GetFields())
		{
			if (field.FieldType == typeof(GameObject))
			{
				GameObject part = Child(show, field.Name);
				part.AddComponent<Animation>();
				field.SetValue(raidBoss, part);
			}
			else if (field.FieldType == typeof(UILabel))
			{
				field.SetValue(raidBoss, Child(show, field.Name).AddComponent<UILabel>());
			}
		}
		GameObject result = new GameObject("Result");
		result.SetActive(false);
		UIManager manager = HoldWindow(UIInfo.RaidBossBattle, show);
		manager.m_groupList.Add(new UIManager.UIGroup { id = UIInfo.BattleResult, rootObjList = { result } });
		// The battle process with its cameras: the attack camera looks down on the field from where the end camera move
		// ends.
		BattleProcess battle = BuildBattleProcess();
		battle.AttackCamera.transform.position = new Vector3(0f, 10f, -10f);
		battle.AttackCamera.transform.eulerAngles = new Vector3(45f, 0f, 0f);
		battle.gameObject.SetActive(true);
		EngineLoop.Tick();

		// The enemy's hero falls: the battle is won.
		BattleScene.Active.BattleEnds(Global.TAG_ENEMY, Vector3.zero, true);

		Assert.True(RunUntil(() => show.activeSelf));
		Assert.False(result.activeSelf);
		// The show's OK (its skip button).
		raidBoss.RaidBossKillShowOK();
		Assert.True(RunUntil(() => result.activeSelf, 600));
		Assert.False(show.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// With the control switch unlocked (achievement 38200, GameConfig 90's slot 4, done) and its tutorial not done, the
	// HUD's check pauses the battle and opens the tutorial dialog (NodeFunction 250: a top wait of text 38650, no button
	// of its own); pressing the control switch closes the dialog and resumes the battle.
	[Fact]
	public void TheControlSwitchTutorialPausesTheBattleUntilTheSwitchIsPressed()
	{
		Login();
		LobbyNetworkManager.playerMisc.FromSFSObject(new PlayerMisc().ToSFSObject(), true);
		SFSObject achievements = new SFSObject();
		achievements.PutIntArray("doing", new int[0]);
		achievements.PutIntArray("done", new[] { 38200 });
		achievements.PutUtfString("dyndata", string.Empty);
		Reply("Sc_Achievement", achievements);
		// The battle scene with my hero's actor, the battle process with its attack camera's control, and the HUD.
		Spawner spawner = BuildBattleScene();
		spawner.myselfHeroActor = new GameObject("MyHero").AddComponent<Actor>();
		spawner.myselfHeroActor.enabled = false;
		BuildBattleProcess().gameObject.SetActive(true);
		UiBattleScene hud = BuildBattleHud();
		// The battle under the AI's control, as the HUD's start leaves it from the player's setting.
		BattleScene.Active.IsPlayerControl = false;
		UIExploreControl dialog = ItemsHeroTests.BuildTutorialDialog();
		HoldWindow(UIInfo.EXPLORE_UI, dialog.gameObject);

		hud.CheckControlBtnTutorial();

		Assert.True(BattleScene.Active.IsGamePause());
		Assert.True(dialog.gameObject.activeSelf);
		Assert.True(dialog.panelTutorialWait.activeSelf);
		Assert.Equal("Tap the control switch to command your hero yourself.", dialog.contentTutorialWait.text);
		Assert.False(dialog.BtnTutorialTop.activeSelf);

		// The control switch's press.
		hud.SwitchAiOrPlayerControl();

		Assert.False(dialog.gameObject.activeSelf);
		Assert.False(BattleScene.Active.IsGamePause());
		Assert.True(BattleScene.Active.IsPlayerControl);
		Assert.Contains((int)FeatureTutorial.Type.BattleControlBtn, LobbyNetworkManager.playerMisc.funTutorialState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// With the hero under my control the attack camera follows him by its ray to the ground; where the ray finds no
	// ground the camera holds where it is.
	[Fact]
	public void TheHeroCameraHoldsStillWhereItsRayFindsNoGround()
	{
		Login();
		Spawner spawner = BuildBattleScene();
		spawner.myselfHeroActor = new GameObject("MyHero").AddComponent<Actor>();
		spawner.myselfHeroActor.enabled = false;
		spawner.myselfHeroActor.transform.position = new Vector3(10f, 0f, 20f);
		// The battle process wakes; its states, which run on the battle's prefabs, stay still.
		BattleProcess battle = BuildBattleProcess();
		battle.AttackCamera.AddComponent<Camera>();
		battle.gameObject.SetActive(true);
		battle.enabled = false;
		UiBattleScene hud = BuildBattleHud();
		BattleScene.Active.IsPlayerControl = false;
		EngineLoop.Tick();
		Vector3 start = battle.AttackCamera.transform.position;

		// The control switch's press.
		hud.SwitchAiOrPlayerControl();
		EngineLoop.RunFrames(10, 0.1f);

		Assert.True(battle.AttackCamera.GetComponent<CameraControl>().IsHeroMode());
		Assert.Equal(start, battle.AttackCamera.transform.position);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The enemy's troop (unit 7201, 20 soldiers) carries command skill 8911 in its record; my troop in the same slot has
	// no soldiers left. The enemy team casts the skill by its id, which starts the shared command cooldown (GameConst
	// publicCommandSkillCD) and marks the enemy's unit as the caster.
	[Fact]
	public void TheEnemysCommandSkillIsCastByItsOwnSoldiersWhileMySlotIsEmpty()
	{
		NwSlgArmy mine = Army(1, 0, 7201, 0, 0, Hero(7204));
		mine.m_isMyself = true;
		NwSlgArmy enemy = Army(9, 0, 7201, 20, 0, Hero(7204), Global.FthOwnerType.Forces_2);
		enemy.m_unit_1.armyType = (int)Global.ArmyType.Enemy;
		enemy.m_unit_1.commondSkillList.Add(8911);
		enemy.m_unit_1.commondSkillLvList.Add(1);
		// The battle scene as its start leaves it: the spawner of both armies, with a prefab slot for each unit, and
		// their troops' data.
		Spawner spawner = BuildBattleScene();
		spawner.InitSpawnerFromSlgArmyData(mine, enemy);
		spawner.m_myselfPrefabs.AddRange(new GameObject[2]);
		spawner.m_enemyPrefabs.AddRange(new GameObject[2]);
		spawner.InitSpawnerData(mine, enemy);

		Assert.True(TroopInfo.UseCommandSkill(8911, TeamFlag.Enemy));

		Assert.Equal(DataTables.GameConst.publicCommandSkillCD, TroopInfo.commandSkillCD);
		Assert.Equal(7201, spawner.CommandSkillUnitId);
		Assert.Equal(Global.TAG_ENEMY, spawner.CommandSkillUnitTag);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>The battle process with its cameras, the attack camera's control on the attack camera; it stands inactive
	/// until the caller has placed what it reads when it wakes.</summary>
	internal static BattleProcess BuildBattleProcess()
	{
		GameObject process = new GameObject("BattleProcess");
		process.SetActive(false);
		BattleProcess battle = process.AddComponent<BattleProcess>();
		battle.StartCamera = Child(process, "StartCamera");
		battle.AttackCamera = Child(process, "AttackCamera");
		battle.AttackCamera.AddComponent<CameraControl>();
		return battle;
	}

	/// <summary>Actor art whose model carries the action manager that the kill show plays its actions on.</summary>
	static GameObject ShowArt(string name)
	{
		Actor art = ActorArt(name);
		GameObject model = new GameObject(name + "Model");
		model.AddComponent<AnimationAndBindViewer>();
		GameObject actions = Manager<ActionManager>("ActionManager");
		model.AddComponent<ActionManagerGuider>().m_actionManagerPrefab = actions;
		model.transform.parent = art.transform.parent;
		actions.transform.parent = art.transform.parent;
		art.m_meshModePrefab = model;
		return art.gameObject;
	}
}
