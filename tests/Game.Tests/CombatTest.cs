using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the battle and SLG tests: a lobby client logged in with a default account against the
/// stand-in server, builders for server records and for the battle scene's actors, and the SLG map,
/// mode and battle statics of the game set back around each test.
/// </summary>
public abstract class CombatTest : GameTest
{
	// A default account as the game saves it (Global.Login_Default_Id_Length, with '#').
	protected const string DefaultId = "combat#00000000000000000000000001";

	protected CombatTest()
	{
		LeaveMap();
		SlgManager.Attacker = null;
		SlgManager.BeAttacker = null;
		LobbyNetworkManager.TerrCoreBuildId = 0;
		UiLoading.LOAD_SCENE_NAME = string.Empty;
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.TutorialFinished;
		Tutorial.EnableOperation();
		// A player with no lord level, currency or template until a test gives them.
		LobbyNetworkManager.playerInfo.FromSFSObject(new SFSObject());
		// No troops until a test gives them (a battle unit takes its skills from its troop).
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(new SFSArray());
	}

	static bool s_loggedIn;
	static bool s_wasLocalServer;

	public override void Dispose()
	{
		// The client's connection closes, so the next test's client is the only one the server answers.
		if (s_loggedIn)
		{
			s_loggedIn = false;
			LobbyNetworkManager.Disconnect();
			DebugController.Inst.IsLocalServer = s_wasLocalServer;
		}
		LeaveMap();
		SlgManager.ClearBattleMark();
		SlgManager.Attacker = null;
		SlgManager.BeAttacker = null;
		UiLoading.LOAD_SCENE_NAME = string.Empty;
		UiLoading.isLoadingUI = false;
		Spawner.Active = null;
		BattleScene.Active = null;
		base.Dispose();
	}

	/// <summary>The game's own clean-up when a map is left (footholds, armies, functions, statistics),
	/// back to the own territory; it stops the sounds through the sound manager the game keeps.</summary>
	internal static void LeaveMap()
	{
		if (!SoundManager.Active)
		{
			// The sound manager as its prefab is wired: music and effect lists (empty here).
			GameObject sound = new GameObject("SoundManager");
			sound.SetActive(false);
			SoundManager manager = sound.AddComponent<SoundManager>();
			manager.backgroundMusicList = sound.AddComponent<SoundClipList>();
			manager.soundClipList = sound.AddComponent<SoundClipList>();
			sound.SetActive(true);
		}
		SlgManager.Clear(SlgManager.SlgMode.Network_Myself_Terr_Mode);
	}

	/// <summary>The play button's path for a saved default account, run until the server answers LOGIN.</summary>
	protected static void Login()
	{
		s_wasLocalServer = DebugController.Inst.IsLocalServer;
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");
		new GameObject("DataTables").AddComponent<DataTables>();
		_ = LobbyNetworkManager.Instance;
		LogInDefaultAccount(DefaultId, "combat");
		s_loggedIn = true;
		StandInServer.Reset();
	}

	/// <summary>Queues a server reply and runs the frames in which the client handles it.</summary>
	protected static void Reply(string cmd, ISFSObject dt)
	{
		StandInServer.QueueExtensionResponse(cmd, dt);
		EngineLoop.RunFrames(2);
	}

	/// <summary>The requests with that command the server received, oldest first (the client sends its queue
	/// at its next fixed step, which the frames run first).</summary>
	protected static List<ISFSObject> Sent(string cmd)
	{
		EngineLoop.RunFrames(2);
		List<ISFSObject> list = new List<ISFSObject>();
		foreach (ExtensionCall call in StandInServer.ExtensionRequests)
		{
			if (call.Command == cmd)
			{
				list.Add(call.Parameters);
			}
		}
		return list;
	}

	/// <summary>The one request with that command.</summary>
	protected static ISFSObject SentOnce(string cmd)
	{
		return Assert.Single(Sent(cmd));
	}

	/// <summary>A foothold record as the server sends it (NwFoothold.ToSFSObject keys): at x = 10 times its id,
	/// linked to those footholds.</summary>
	internal static ISFSObject Foothold(int id, int buildId, Global.FthOwnerType owner = Global.FthOwnerType.Forces_1, params byte[] links)
	{
		NwFoothold fh = new NwFoothold();
		fh.m_id = (byte)id;
		fh.m_defaultOwnerType = owner;
		fh.m_currentOwnerType = owner;
		fh.m_defaultBuildId = buildId;
		fh.m_currentBuildId = buildId;
		fh.m_pX = 10f * id;
		fh.m_linkFT.AddRange(links);
		return fh.ToSFSObject();
	}

	/// <summary>
	/// The player's state as Sc_Goto_Terr brings it (LoginTerritoryTests' snapshot): a territory of that template
	/// with a lord of level 10 with five command points, no resources or heroes, that city and those armies.
	/// </summary>
	static SFSObject Territory(int template, ISFSObject[] city, NwSlgArmy[] armies)
	{
		SFSObject dt = LoginTerritoryTests.InitData("Aldric", 0);
		dt.GetSFSObject("playerInfo").PutInt("templateId", template);
		dt.GetSFSObject("playerInfo").PutInt("commandPoint", 5);
		dt.GetSFSObject("playerInfo").PutInt("lordLv", 10);
		dt.PutSFSObject("playerRes", Res(0));
		dt.PutSFSArray("playerCity", Arr(city));
		SFSArray armyArray = new SFSArray();
		foreach (NwSlgArmy army in armies)
		{
			armyArray.AddSFSObject(army.ToSFSObject());
		}
		dt.PutSFSArray("playerArmy", armyArray);
		dt.PutSFSArray("playerHero", new SFSArray());
		return dt;
	}

	/// <summary>
	/// The server's Sc_Goto_Terr reply with that city and those armies. Its scene switch needs the loading screen,
	/// which only a scene supplies: the handler stops there, after the records are filled and the mode is set.
	/// </summary>
	internal static void GotoTerritory(ISFSObject[] city, params NwSlgArmy[] armies)
	{
		GotoTerritory(2, city, armies);
	}

	/// <summary>The same, for a territory of that template: 2 is the newer city map, 1 the old city.</summary>
	internal static void GotoTerritory(int template, ISFSObject[] city, params NwSlgArmy[] armies)
	{
		BuildWaitingOverlay();
		Reply("Sc_Goto_Terr", Territory(template, city, armies));
		Assert.Contains("GlobalFunction.LoadScene", Assert.Single(EngineLoop.Exceptions).StackTrace);
		EngineLoop.Exceptions.Clear();
	}

	/// <summary>
	/// The territory entry, then the start of its map scene's SlgGame, which loads the map, with the territory
	/// screen that the UI manager keeps and the scene's camera control and mission manager (no missions), which the
	/// placing of my armies reports to.
	/// </summary>
	internal static void EnterTerritory(ISFSObject[] city, params NwSlgArmy[] armies)
	{
		EnterTerritory(2, city, armies);
	}

	/// <summary>The same, for a territory of that template: 2 is the newer city map, 1 the old city.</summary>
	internal static void EnterTerritory(int template, ISFSObject[] city, params NwSlgArmy[] armies)
	{
		GotoTerritory(template, city, armies);
		if (!UiSlgManager.Active)
		{
			BuildMapScreen<UiSlgManager>(SlgManager.IsNewCityMap());
		}
		StartMapScene();
	}

	/// <summary>The map scene's camera control and mission manager, unless they stand, then its SlgGame's start.</summary>
	internal static void StartMapScene()
	{
		if (!SlgCameraControl.Active)
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<SlgCameraControl>();
		}
		if (!SlgMissionManager.Active)
		{
			new GameObject("SlgMissionManager").AddComponent<SlgMissionManager>();
		}
		new GameObject("SlgGame").AddComponent<SlgGame>();
		EngineLoop.Tick();
	}

	/// <summary>
	/// The map screen (the territory's for the newer city map, or the PvE maps') as its prefab is wired: its explore
	/// icon for each icon type, the army change button; the territory's UI camera, animated mission tip, resource
	/// explanation, resource bar, lord level, order count, hero and troop reminders and portal button; and the item
	/// prefabs: the foothold name item, the army item with its progress bar and the brief-combat widget with its bar;
	/// the territory's build bar (its building info, buttons, level and name), function buttons, online bonus tip and
	/// the old city's army list with its one army slot, and the building order's progress bar prefab.
	/// It is kept over scene loads as the UI manager keeps it. It is the map's
	/// screen, as its InitUIData registers it when the UI manager opens it (that needs the rest of its prefab), and it
	/// stands disabled: its Start and Update drive the widgets that only the prefab holds.
	/// </summary>
	internal static T BuildMapScreen<T>(bool newCity = true) where T : UiSlgBaseManager
	{
		GameObject ui = new GameObject(typeof(T).Name);
		UnityEngine.Object.DontDestroyOnLoad(ui);
		ui.SetActive(false);
		T screen = ui.AddComponent<T>();
		UiSlgManager territory = screen as UiSlgManager;
		if (territory != null)
		{
			territory.isNewCity = newCity;
			territory.uiCamera = ui.AddComponent<UICamera>();
			territory.missionTipObj = Child(ui, "MissionTip");
			territory.missionTipObj.AddComponent<Animation>();
			territory.resExplanation = Child(ui, "ResExplanation");
			territory.GoldRes = Child(ui, "GoldRes").AddComponent<UILabel>();
			territory.MetalRes = Child(ui, "MetalRes").AddComponent<UILabel>();
			territory.HcRes = Child(ui, "HcRes").AddComponent<UILabel>();
			territory.RandRes = Child(ui, "LordExpRes").AddComponent<UILabel>();
			territory.lordlvLabel = Child(ui, "LordLevel").AddComponent<UILabel>();
			territory.GoldMaxRes = Child(ui, "GoldMaxRes");
			territory.MetalMaxRes = Child(ui, "MetalMaxRes");
			territory.portalEffect = Child(ui, "PortalEffect");
			territory.portalButton = Child(ui, "PortalButton");
			territory.OrderNumLabel = Child(ui, "OrderNum").AddComponent<UILabel>();
			territory.troopReminder = Child(ui, "TroopReminder");
			Child(territory.troopReminder, "Label").AddComponent<UILabel>();
			territory.heroReminder = Child(ui, "HeroReminder");
			Child(territory.heroReminder, "Label").AddComponent<UILabel>();
			territory.BuildTipsUiObj = Child(ui, "BuildTips");
			territory.BuildTipsUiObj.AddComponent<Animation>();
			territory.BuildTipsUiObj.SetActive(false);
			territory.BuildButtonUiObj = Child(ui, "BuildButtons");
			territory.BuildButtonGrid = territory.BuildButtonUiObj.AddComponent<UIGrid>();
			territory.BuildButton_Use = BuildBarButton(territory.BuildButtonUiObj, "Use");
			territory.BuildButton_Enter = BuildBarButton(territory.BuildButtonUiObj, "Enter");
			territory.BuildButton_Rebuild = BuildBarButton(territory.BuildButtonUiObj, "Rebuild");
			territory.BuildButton_Upgrad = BuildBarButton(territory.BuildButtonUiObj, "Upgrade");
			territory.BuildButton_BreakOut = BuildBarButton(territory.BuildButtonUiObj, "BreakOut");
			territory.BuildButton_SpeedUp = BuildBarButton(territory.BuildButtonUiObj, "SpeedUp");
			territory.BuildButton_SpeedUpPrice = Child(territory.BuildButton_SpeedUp, "Price").AddComponent<UILabel>();
			territory.BuildButton_BigInfo = BuildBarButton(territory.BuildButtonUiObj, "Info");
			territory.BuildLevelBG = Child(territory.BuildButtonUiObj, "LevelBG");
			territory.BuildLevel = Child(territory.BuildLevelBG, "Level").AddComponent<UILabel>();
			territory.BuildName = Child(territory.BuildButtonUiObj, "Name").AddComponent<UILabel>();
			territory.FunctionButtonUiObj = Child(ui, "FunctionButtons");
			territory.onlineTips = Child(ui, "OnlineTips");
			territory.ArmyListUiObj = Child(ui, "ArmyList");
			territory.ArmyListUiObj.AddComponent<UIGrid>();
			GameObject slot = Child(territory.ArmyListUiObj, "Army1");
			foreach (string part in new[] { "Default", "Selected", "Lead", "Locked" })
			{
				Child(slot, part);
			}
			territory.UIArmyList = new List<UICheckbox> { slot.AddComponent<UICheckbox>() };
			territory.BuildProgress = Asset("BuildProgress");
			GameObject progress = Child(territory.BuildProgress, "Normal");
			Child(Child(progress, "Label"), "Time").AddComponent<UILabel>();
			Child(Child(progress, "TimeBar"), "ProgressBar").AddComponent<UISlider>();
		}
		screen.GameUIFhExploreIcons = new GameObject[8];
		for (int i = 0; i < screen.GameUIFhExploreIcons.Length; i++)
		{
			screen.GameUIFhExploreIcons[i] = Child(ui, "ExploreIcon" + i);
		}
		// The explore count over a foothold: a slider for another force's count and one for mine, and the clear effect.
		screen.GameUIFhExploreItem = Asset("ExploreItem");
		foreach (string slider in new[] { "Slider_1", "Slider_2" })
		{
			GameObject bar = Child(screen.GameUIFhExploreItem, slider);
			bar.AddComponent<UISlider>();
			bar.AddComponent<Animation>();
			Child(bar, "Label_Complete").AddComponent<UILabel>();
			Child(bar, "sparkle");
		}
		Child(screen.GameUIFhExploreItem, "Clear");
		screen.changeHeroBtn = Child(ui, "ChangeHero");
		screen.GameUIFootholdItem = Asset("FootholdItem");
		Child(screen.GameUIFootholdItem, "Name").AddComponent<UILabel>();
		screen.GameUIArmyItem = Asset("ArmyItem");
		Child(screen.GameUIArmyItem, "Progress").AddComponent<UISlider>();
		screen.GameUIBriefCombatItem = Asset("BriefCombat");
		Child(screen.GameUIBriefCombatItem, "Bar").AddComponent<UISlider>();
		UiSlgBaseManager.Active = screen;
		screen.enabled = false;
		ui.SetActive(true);
		return screen;
	}

	/// <summary>The parts of the territory screen's prefab that its start resets: the tutorial arrows, the raid and
	/// crash-battle panels, the bottom-left frame and panels, its buttons, tips, reminders and the exchange
	/// button.</summary>
	internal static void TerritoryScreenStartParts(UiSlgManager territory)
	{
		GameObject ui = territory.gameObject;
		territory.HeroBtnTutorial = Child(ui, "HeroBtnTutorial");
		territory.upgradBtnArrow = territory.upgradBtnArrow ?? Child(ui, "UpgradeArrow");
		territory.recruitBtnArrow = Child(ui, "RecruitArrow");
		territory.battleBtnArrow = Child(ui, "BattleArrow");
		territory.m_raidCombatObject = Child(ui, "RaidCombat");
		territory.UICrashBattle = Child(ui, "CrashBattle");
		territory.LBFrameAnim = Child(ui, "LBFrame");
		territory.LBFrameAnim.AddComponent<Animation>();
		territory.onlineInfo = Child(ui, "OnlineInfo");
		territory.cityButton = Child(ui, "CityButton");
		territory.achievementButton = Child(ui, "AchievementButton");
		territory.shopButton = Child(ui, "ShopButton");
		territory.armyRecuitTips = Child(ui, "ArmyRecruitTips");
		territory.equipPackageTips = Child(ui, "EquipPackageTips");
		territory.portalTip = Child(ui, "PortalTip");
		territory.extraEnemyIcon = Child(ui, "ExtraEnemyIcon");
		territory.extraEnemyRewardIcon = Child(ui, "ExtraEnemyRewardIcon");
		territory.allyReminder = Child(ui, "AllyReminder");
		territory.allyRewardReminder = Child(ui, "AllyRewardReminder");
		territory.LeftNormal = Child(ui, "LeftNormal");
		territory.LeftBattle = Child(ui, "LeftBattle");
		territory.ExchangeObj = Child(ui, "Exchange");
		territory.ExchangeObj.AddComponent<WalnutUiStructure>();
		Child(territory.ExchangeObj, "reminder");
		Child(territory.ExchangeObj, "bgIcon").AddComponent<UISprite>();
		Child(territory.ExchangeObj, "bgFrame").AddComponent<UISprite>();
	}

	/// <summary>A button of the territory's build bar: its collider, background (with its bounce), label, new marker
	/// and effect.</summary>
	static GameObject BuildBarButton(GameObject bar, string name)
	{
		GameObject button = Child(bar, name);
		button.AddComponent<BoxCollider>();
		GameObject background = Child(button, "Background");
		background.AddComponent<UISprite>();
		background.AddComponent<Animation>();
		Child(button, "Label").AddComponent<UILabel>();
		Child(button, "Label_NEW");
		Child(button, "Effect");
		return button;
	}

	/// <summary>A prefab the screen names: an asset, so no scene load takes it.</summary>
	internal static GameObject Asset(string name)
	{
		GameObject go = new GameObject(name);
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go;
	}

	/// <summary>
	/// A scene switch of the game: it stops in GlobalFunction.LoadScene at the global dialogs and the loading screen,
	/// which only the start scene supplies, so the engine then loads the scene the switch named, and the objects of
	/// the scene left go with it.
	/// </summary>
	internal static void SwitchScene(Action gameSwitch)
	{
		Exception stopped = Record.Exception(gameSwitch) ?? Assert.Single(EngineLoop.Exceptions);
		Assert.Contains("GlobalFunction.LoadScene", stopped.StackTrace);
		EngineLoop.Exceptions.Clear();
		Application.LoadLevel(UiLoading.LOAD_SCENE_NAME);
	}

	/// <summary>
	/// The objects a battle's start reaches: the map scene's data hub, the UI manager that outlives scene loads, and
	/// the battle music of the sound manager's prefab.
	/// </summary>
	internal static void BuildBattleStartObjects()
	{
		new GameObject("DataManager").AddComponent<DataManager>();
		new GameObject("UIManager").AddComponent<UIManager>();
		SoundManager.Active.backgroundMusicList.soundList = new[] { new SoundClip { _name = "BattleBGM", Clip = new AudioClip() } };
	}

	/// <summary>
	/// The server's boss-rush reply that sends my army into the boss's battle, and the switch to the battle scene.
	/// </summary>
	internal static void FightBossRush(int armyId)
	{
		SFSObject boss = new SFSObject();
		boss.PutBool("IsOk", true);
		boss.PutInt("bossId", 9401);
		boss.PutByte("armyId", (byte)armyId);
		boss.PutSFSObject("enemyArmy", Army(9, 0, 7201, 50, 0, Hero(7204)).ToSFSObject());
		boss.PutSFSObject("myselfArmy", Army(armyId, 0, 7201, 20, 0, Hero(7204)).ToSFSObject());
		SwitchScene(() => Reply("Sc_BossRush_Battle", boss));
	}

	protected static void EnterTerritory(params ISFSObject[] city)
	{
		EnterTerritory(city, new NwSlgArmy[0]);
	}

	/// <summary>A hero record as the server sends it (NwHero.ToSFSObject keys) of that unit.</summary>
	internal static ISFSObject Hero(int unitId, int leadShip = 0, int maxSp = 0)
	{
		ISFSObject hero = new NwHero().ToSFSObject();
		hero.PutInt("unitId", unitId);
		hero.PutInt("leadShip", leadShip);
		hero.PutInt("maxSp", maxSp);
		return hero;
	}

	/// <summary>An army record as the server sends it (NwSlgArmy.ToSFSObject keys).</summary>
	internal static NwSlgArmy Army(int armyId, int fhId, int unitId, int count, int hurt, ISFSObject hero, Global.FthOwnerType owner = Global.FthOwnerType.Forces_1)
	{
		NwSlgArmy army = new NwSlgArmy();
		army.m_armyId = (byte)armyId;
		army.m_curFhId = (byte)fhId;
		army.m_NodeId = (byte)fhId;
		army.ArmyOwnerType = owner;
		army.m_unit_1.unitId = unitId;
		army.m_unit_1.unitCount = count;
		army.m_unit_1.hurtCount = hurt;
		army.m_newHero.FromSFSObject(hero);
		return army;
	}

	/// <summary>
	/// The battle scene's objects the combat code reads: tables' constants, the data hub, the battle scene
	/// with its info panel, and the spawner. The spawner's Start (which also publishes it) builds the whole
	/// battle from prefabs, so it stands here unstarted and is published as its Start would.
	/// </summary>
	internal static Spawner BuildBattleScene()
	{
		new GameObject("DataTables").AddComponent<DataTables>();
		new GameObject("DataManager").AddComponent<DataManager>();
		new GameObject("BattleScene").AddComponent<BattleScene>().BattleInfoPanel = new GameObject("BattleInfo_Panel");
		GameObject spawner = new GameObject("Spawner");
		spawner.SetActive(false);
		Spawner.Active = spawner.AddComponent<Spawner>();
		TroopInfo.InitBattleSceneTroopData(null, null);
		return Spawner.Active;
	}

	/// <summary>A prefab that the host holds at that path (art: none ships), loaded as the engine loads a prefab file of
	/// the data folder, which stands there only for that load.</summary>
	internal static GameObject HostArt(string path)
	{
		string file = Path.Combine(EngineLoop.DataFolder, "Resources", path + ".prefab");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, "");
		GameObject art = (GameObject)Resources.Load(path);
		File.Delete(file);
		return art;
	}

	/// <summary>The actor prefab that the host holds at Actor/name, with the actor and the manager prefabs that the art
	/// carries. Prefabs are assets, not scene objects: they stand under an inactive holder and run no frames.</summary>
	internal static Actor ActorArt(string name)
	{
		Actor actor = HostArt("Actor/" + name).AddComponent<Actor>();
		actor.m_actionManagerPrefab = Manager<ActionManager>("ActionManager");
		actor.m_movementManagerPrefab = Manager<MovementManager>("MovementManager");
		actor.m_skillManagerPrefab = Manager<SkillManager>("SkillManager");
		actor.m_aiManagerPrefab = Manager<AiManager>("AiManager");
		actor.m_eventManagerPrefab = Manager<EventManager>("EventManager");
		actor.m_hurtManagerPrefab = Manager<HurtManager>("HurtManager");
		GameObject assets = new GameObject("Assets");
		assets.SetActive(false);
		foreach (GameObject prefab in new[] { actor.gameObject, actor.m_actionManagerPrefab, actor.m_movementManagerPrefab,
			actor.m_skillManagerPrefab, actor.m_aiManagerPrefab, actor.m_eventManagerPrefab, actor.m_hurtManagerPrefab })
		{
			prefab.transform.parent = assets.transform;
		}
		return actor;
	}

	/// <summary>
	/// The battle HUD as its prefab is wired: each widget field holds a child of its name (under its own holder), with its
	/// widget; the turret's and fountain's buttons share the left grid, the control button has its collider and the
	/// assistant skill shows hold their animation, icon, name and level. Its frame update reads the rest of the prefab, so
	/// it stands disabled.
	/// </summary>
	internal static UiBattleScene BuildBattleHud()
	{
		GameObject hud = new GameObject("BattleUI");
		hud.SetActive(false);
		UiBattleScene ui = hud.AddComponent<UiBattleScene>();
		GameObject leftBtns = Child(hud, "LeftBtns");
		leftBtns.AddComponent<UIGrid>();
		foreach (FieldInfo field in typeof(UiBattleScene).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			GameObject holder = field.Name.StartsWith("leftBtns") || field.Name == "leftBtnTurret" ? leftBtns : Child(hud, field.Name + "Holder");
			if (field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform))
			{
				GameObject go = Child(holder, field.Name);
				field.SetValue(ui, field.FieldType == typeof(Transform) ? go.transform : go);
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType))
			{
				field.SetValue(ui, Child(holder, field.Name).AddComponent(field.FieldType));
			}
		}
		ui.hideHudInfo = new GameObject[0];
		ui.controlBtn.AddComponent<BoxCollider>();
		foreach (WalnutUiStructure show in new[] { ui.buildMyselfAnimWus, ui.buildEnemyAnimWus })
		{
			Child(show.gameObject, "anim").AddComponent<Animation>();
			Child(show.gameObject, "icon").AddComponent<UISprite>();
			Child(show.gameObject, "name").AddComponent<UILabel>();
			Child(show.gameObject, "lv").AddComponent<UILabel>();
		}
		ui.enabled = false;
		hud.SetActive(true);
		return ui;
	}

	/// <summary>The scene's god object, as its art carries it: the actor with its mesh and managers; the spawner makes it my god
	/// actor as the battle begins.</summary>
	internal static void MyGod(Spawner spawner)
	{
		GameObject mesh = new GameObject("GodMesh");
		mesh.AddComponent<AnimationAndBindViewer>();
		Actor god = new GameObject("MySelfGod").AddComponent<Actor>();
		god.m_meshModePrefab = mesh;
		god.m_skillManagerPrefab = Manager<SkillManager>("SkillManager");
		god.m_eventManagerPrefab = Manager<EventManager>("EventManager");
		god.m_actionManagerPrefab = Manager<ActionManager>("ActionManager");
		spawner.MySelfGodObj = god.gameObject;
		spawner.CreateGodActor(true, god.gameObject, ref spawner.MySelfGodActor);
	}

	/// <summary>A manager prefab: an object with that manager.</summary>
	protected static GameObject Manager<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.AddComponent<T>();
		return go;
	}

	/// <summary>An actor as the spawner makes one: manager prefabs instantiated by CreateManagers, then
	/// the unit's table data.</summary>
	protected static Actor Spawn(int unitId, string tag, int layer, GameObject aiManagerPrefab = null)
	{
		GameObject mesh = new GameObject("Mesh");
		mesh.AddComponent<AnimationAndBindViewer>();

		GameObject obj = new GameObject("Actor_" + unitId);
		obj.tag = tag;
		obj.layer = layer;
		Actor actor = obj.AddComponent<Actor>();
		actor.m_skillManagerPrefab = Manager<SkillManager>("SkillManager");
		actor.m_eventManagerPrefab = Manager<EventManager>("EventManager");
		actor.m_meshModePrefab = mesh;
		actor.m_aiManagerPrefab = aiManagerPrefab;
		actor.m_unitAttributId = unitId;
		actor.CreateManagers();
		Unit unit = new Unit();
		unit.Init(unitId);
		actor.InitDataFromTable(unit, false, new NwHero());
		return actor;
	}

	/// <summary>One hit of a skill behaviour's damage (ApplyDamage parameters 1 to 7; the rest 0).</summary>
	protected static float Hit(Actor sender, Actor accepter, string damage, string type, string factor, string attackType, string critical, string defence)
	{
		ActorData data = GlobalFunction.CreateActorData(sender, accepter, 1, 1);
		return GlobalFunction.ApplyDamage(sender, accepter, data, damage, type, factor, attackType, critical, "0", defence, "0", "0", "0", "0", "0");
	}

	/// <summary>A resource record (PlayerRes.FromSFSObject) with the amounts by RES_TYPE index.</summary>
	protected static ISFSObject Res(params int[] amounts)
	{
		SFSObject res = new SFSObject();
		res.PutIntArray("res", amounts);
		return res;
	}
}
