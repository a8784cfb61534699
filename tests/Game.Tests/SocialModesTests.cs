/*
 * Tests of the boss rush, ancient tower and extra enemy features, plus the battle guide's ladder
 * entry. Each test drives the client the way the server would: `Sent` checks an outgoing message,
 * and `Reply` feeds in a server reply. Screens are built by hand as GameObject trees through `At`,
 * `Parts`, `Child` and `Button`, then opened through `OpenWindow`, `HoldWindow` or the UI manager.
 * Much of the state is static (`SlgManager`, `LobbyNetworkManager`, `PlayerAchievement`). The
 * field initializers capture that state before the constructor changes it, and `Dispose` puts it
 * back, so one test's battle flags, enemies or achievements never leak into the next. Internal
 * network classes are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Boss rush, ancient tower, extra enemy
public class SocialModesTests : SocialTest
{
	/// <summary>
	/// Field initializers run before the constructor body, so each saved value is the state as the
	/// previous test left it, before the constructor changes it; `Dispose` restores every one of
	/// them.
	/// </summary>
	readonly string savedLoadScene = UiLoading.LOAD_SCENE_NAME;
	readonly Tutorial.TutorialStep savedStep = LobbyNetworkManager.playerMisc.TutorialProgress;
	/// <summary>
	/// Set by `PlaceMyArmy` or the tower test to the army object the map itself holds, so
	/// `Assert.Same` can prove a reply updated that object in place rather than making a new army.
	/// </summary>
	NwSlgArmy myArmy;
	readonly NwSlgArmy savedAttacker = SlgManager.Attacker;
	readonly NwSlgArmy savedBeAttacker = SlgManager.BeAttacker;
	readonly bool savedBossRush = SlgManager.isBossRushBattle;
	readonly int savedBossRushId = SlgManager.selBossRushId;
	readonly bool savedTower = SlgManager.isAncientTowerBattle;
	readonly bool savedExtraEnemy = SlgManager.isExtraBattle;
	readonly int savedExtraEnemyId = SlgManager.selExtraEnemyId;
	/// <summary>
	/// Only a reference is kept here, which is enough because tests assign a new list to
	/// `funTutorialState` rather than changing the old one.
	/// </summary>
	readonly List<int> savedTutorials = LobbyNetworkManager.playerMisc.funTutorialState;
	readonly PlayerExtraEnemyData savedMyEnemies = LobbyNetworkManager.playerExtraEnemy;
	readonly PlayerPrivilege savedPrivilege = LobbyNetworkManager.playerPrivilege;
	readonly PlayerGameInfo savedGameInfo = LobbyNetworkManager.playerGameInfo;
	/// <summary>
	/// Copied rather than referenced: `Dispose` refills the very list `PlayerAchievement.Inst`
	/// holds with Clear and AddRange, so a saved reference to it would be emptied by that same
	/// Clear.
	/// </summary>
	readonly List<int> savedDoing = new List<int>(PlayerAchievement.Inst.doing);
	readonly List<int> savedDone = new List<int>(PlayerAchievement.Inst.done);

	public SocialModesTests()
	{
		// `LogIn` runs before `SetPlayer`, so the player "me" is set on a logged-in client.
		LogIn();
		SetPlayer("me", "Me");
		// Marks the main tutorial finished, so the screens under test run for a player past it.
		LobbyNetworkManager.playerMisc.TutorialProgress = Tutorial.TutorialStep.TutorialFinished;
		// A fresh object, so every test starts with no extra enemies or ranks; `Dispose` restores
		// the saved one.
		LobbyNetworkManager.playerExtraEnemy = new PlayerExtraEnemyData();
		// The client is still on the login scene, so GotoBattleScene stops at its first check: the
		// battle scene itself needs the scene's managers (DataManager, UIManager, UiLoading).
		UiLoading.LOAD_SCENE_NAME = Global.LoginScene;
		// Both battle sides start empty, so a test can assert null to show that a reply set
		// nothing.
		SlgManager.Attacker = null;
		SlgManager.BeAttacker = null;
		// The map holds only the army a test places: the game's clean-up of an earlier test's map.
		CombatTest.LeaveMap();
	}

	public override void Dispose()
	{
		// Called in every teardown, whether or not the test used `StartupStage`.
		StartupStage.Forget();
		UiLoading.LOAD_SCENE_NAME = savedLoadScene;
		LobbyNetworkManager.playerMisc.funTutorialState = savedTutorials;
		LobbyNetworkManager.playerExtraEnemy = savedMyEnemies;
		LobbyNetworkManager.playerPrivilege = savedPrivilege;
		LobbyNetworkManager.playerGameInfo = savedGameInfo;
		LobbyNetworkManager.playerMisc.TutorialProgress = savedStep;
		SlgManager.Attacker = savedAttacker;
		SlgManager.BeAttacker = savedBeAttacker;
		SlgManager.isBossRushBattle = savedBossRush;
		SlgManager.selBossRushId = savedBossRushId;
		SlgManager.isAncientTowerBattle = savedTower;
		SlgManager.isExtraBattle = savedExtraEnemy;
		SlgManager.selExtraEnemyId = savedExtraEnemyId;
		// Clear then AddRange keeps the list instances `PlayerAchievement.Inst` owns, so any code
		// holding those lists sees the restored ids.
		PlayerAchievement.Inst.doing.Clear();
		PlayerAchievement.Inst.doing.AddRange(savedDoing);
		PlayerAchievement.Inst.done.Clear();
		PlayerAchievement.Inst.done.AddRange(savedDone);
		// The territory's map and the armies its scene placed go with it.
		CombatTest.LeaveMap();
		base.Dispose();
	}

	/// <summary>The player's army 2 on the own territory's map, placed by the territory scene's start; the
	/// client then stands on the login scene again.</summary>
	void PlaceMyArmy()
	{
		// Army 2 of my forces, with one hero, on a territory holding one foothold.
		CombatTest.EnterTerritory(new[] { CombatTest.Foothold(1, 7103) }, CombatTest.Army(2, 1, 0, 50, 0, CombatTest.Hero(0)));
		// Found by my forces' id and army id 2: this is the object the map holds, which later
		// replies must update.
		myArmy = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), 2);
		// The territory's scene start has moved `LOAD_SCENE_NAME` on, so it is set back to the
		// login scene as the constructor does; a battle reply then stops at `GotoBattleScene`'s
		// first check.
		UiLoading.LOAD_SCENE_NAME = Global.LoginScene;
	}

	/// <summary>
	/// Builds an army the way the server sends one. Only the id, unit 1's count and a hurt count of
	/// 3 are set. The result is cast to `SFSObject` so callers can put further keys on it, as the
	/// tower test does with "heroSp".
	/// </summary>
	static SFSObject ServerArmy(int armyId, int unitCount)
	{
		NwSlgArmy army = new NwSlgArmy();
		// `m_armyId` is a byte, so ids above 255 would wrap; every id used here is small.
		army.m_armyId = (byte)armyId;
		army.m_unit_1.unitCount = unitCount;
		army.m_unit_1.hurtCount = 3;
		return (SFSObject)army.ToSFSObject();
	}

	// Internal game classes (NetworkBossRush, NetworkExtraEnemy) are reached through reflection.
	static object CallInternal(string type, string method, params object[] args)
	{
		// Finds the type by name in the game's own assembly, the one holding
		// `LobbyNetworkManager`, and calls a public static method with no instance. `Type.GetType`
		// returns null for an unknown name, so a misspelt type ends in a NullReferenceException.
		// Exceptions thrown inside the call arrive wrapped in a TargetInvocationException.
		return typeof(LobbyNetworkManager).Assembly.GetType(type).GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
	}

	[Fact]
	public void AnAcceptedBossFightPutsTheChosenArmyAgainstTheBoss()
	{
		PlaceMyArmy();
		// Asks to send army 2 against boss 7; the two asserts below read the message's keys.
		CallInternal("NetworkBossRush", "SendBossRushBattle", 2, 7);
		ISFSObject sent = Sent("Cs_BossRush_Battle");
		Assert.Equal(2, sent.GetInt("armyId"));
		Assert.Equal(7, sent.GetInt("bossId"));

		// The reply carries "armyId" as a byte, as the server writes it. My army comes back with
		// 44 units and the boss army with 500, and the asserts trace both counts onto the battle
		// sides.
		Reply("Sc_BossRush_Battle", Obj("IsOk", true, "bossId", 7, "armyId", (byte)2, "enemyArmy", ServerArmy(9, 500), "myselfArmy", ServerArmy(2, 44)));

		Assert.True(SlgManager.isBossRushBattle);
		Assert.Equal(7, SlgManager.selBossRushId);
		// Same object as the map's army: the reply rewrites the placed army rather than replacing
		// it.
		Assert.Same(myArmy, SlgManager.Attacker);
		Assert.True(myArmy.m_isMyself);
		Assert.Equal(44, myArmy.m_unit_1.unitCount);
		Assert.Equal(500, SlgManager.BeAttacker.m_unit_1.unitCount);
		// The boss side belongs to `Forces_0` and is virtual, so it stands on no map foothold.
		Assert.Equal(Global.FthOwnerType.Forces_0, SlgManager.BeAttacker.ArmyOwnerType);
		Assert.True(SlgManager.BeAttacker.IsVirtualArmy);
	}

	/// <summary>The chain of children named by a '/' path below root, as a prefab nests them (parts already there are reused).</summary>
	static GameObject At(GameObject root, string path)
	{
		// Walks the path one name at a time, reusing a child that already exists. For example,
		// `At(go, "List")` followed by `At(go, "List/Table")` gives one "List" with "Table" under
		// it, not two "List" objects.
		GameObject at = root;
		foreach (string name in path.Split('/'))
		{
			// `FindChild` with a single name looks only at direct children, so each segment is
			// searched one level deep.
			Transform found = at.transform.FindChild(name);
			at = found != null ? found.gameObject : Child(at, name);
		}
		return at;
	}

	static void Parts<T>(GameObject root, params string[] paths) where T : Component
	{
		foreach (string path in paths)
		{
			// One component of type T goes on the end object of each path; the parents made along
			// the way stay bare.
			At(root, path).AddComponent<T>();
		}
	}

	static UIGrid BossGrid(GameObject screen, GameObject table, string name)
	{
		// The grid holds a single "Boss" item, which the screen uses as its row. Each item's click
		// sends "OnSelBoss" to the screen; the test later reads boss ids from each shown row's
		// `strParam`.
		UIGrid grid = Child(table, name).AddComponent<UIGrid>();
		GameObject item = Child(grid.gameObject, "Boss");
		UIButtonMessage select = item.AddComponent<UIButtonMessage>();
		select.target = screen;
		select.functionName = "OnSelBoss";
		item.AddComponent<UICheckbox>();
		At(item, "Locked");
		At(item, "New");
		// "Edition/VIP" also creates "Edition", which the next line reuses for the activity icons.
		At(item, "Edition/VIP");
		Parts<UISprite>(item, "Portrait/Icon_Portrait", "Edition/Activity/Icon", "Edition/Activity/Icon_shadow");
		return grid;
	}

	/// <summary>The boss rush screen as its prefab holds it: the boss grids, the boss info, one army slot and a sword filter.</summary>
	static UIBossRush BuildBossRush()
	{
		GameObject go = new GameObject("BossRush");
		// Made inactive before any component is added, so Unity holds back `UIBossRush`'s Awake
		// until `OpenWindow` activates it. By then every field below has been assigned.
		go.SetActive(false);
		UIBossRush screen = go.AddComponent<UIBossRush>();
		screen.cameraUI = Child(go, "Camera").AddComponent<Camera>();
		screen.RewardDraggablePanel = Child(go, "Rewards").AddComponent<UIDraggablePanel>();
		At(go, "List").AddComponent<UIDraggablePanel>();
		// "List/Table" reuses the "List" created on the line above, so the table sits inside the
		// draggable list.
		GameObject table = At(go, "List/Table");
		table.AddComponent<UITable>();
		screen.heroGridUp = BossGrid(go, table, "Up");
		// The line between the two grids; a filter that keeps every boss in the upper grid hides
		// it, as the sword filter check asserts.
		screen.heroGridLine = Child(table, "Line");
		screen.heroGridDown = BossGrid(go, table, "Down");

		screen.bossInfo = Child(go, "BossInfo");
		// Parts are found by name through this `WalnutUiStructure` (for example, "name", "job",
		// "locked"), so the child names here must match what the screen and the asserts look up.
		screen.bossInfo.AddComponent<WalnutUiStructure>();
		Parts<UISprite>(screen.bossInfo, "portrait", "raceIcon", "unlockActivity", "activityTip/Icon");
		Parts<UILabel>(screen.bossInfo, "name", "job", "locked/Label", "vipTip/Label", "activityTip/Label");
		Parts<BoxCollider>(screen.bossInfo, "attackBtn");
		Parts<UIButtonMessage>(screen.bossInfo, "go/Button");
		foreach (string part in new[] { "attackBtn/Background_Disable", "unlockAchievement", "unlockVip", "got" })
		{
			At(screen.bossInfo, part);
		}
		At(screen.bossInfo, "Drops").AddComponent<UIDraggablePanel>();
		// One "Drop" template inside "equipGrid"; its parent gets the grid, and its "Icon" sprite
		// name is what the drop asserts read.
		GameObject drop = At(screen.bossInfo, "Drops/equipGrid/Drop");
		drop.transform.parent.gameObject.AddComponent<UIGrid>();
		drop.AddComponent<UIButtonMessage>();
		Parts<UISprite>(drop, "Icon", "BG_Rank/BG_Rank");

		foreach (string part in new[] { "Attack", "Types", "ItemSkill", "RecruitTips", "Command", "UnlockArrow", "AttackArrow1", "AttackArrow2" })
		{
			// Each panel is created active except "Command"; the `At` calls below find these same
			// objects again rather than making new ones.
			Child(go, part).SetActive(part != "Command");
		}
		screen.attackPanel = At(go, "Attack");
		screen.typePanel = At(go, "Types");
		screen.itemSkill = At(go, "ItemSkill");
		screen.armyRecuitTips = At(go, "RecruitTips");
		// The recruit tip's appear clip, as its art carries it.
		screen.armyRecuitTips.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "NvN_Icon_Appear");
		screen.commandObj = At(go, "Command");
		screen.unlockArrow = At(go, "UnlockArrow");
		screen.attackArrow1 = At(go, "AttackArrow1");
		screen.attackArrow2 = At(go, "AttackArrow2");
		screen.commandCost = Child(go, "CommandCost").AddComponent<UILabel>();
		screen.curTypeIcon = At(go, "CurType/Icon").AddComponent<UISprite>();

		// A single army slot, "Army1", in an "Armies" grid, so the attack panel can offer only
		// army 1.
		GameObject slot = At(screen.attackPanel, "Armies/Army1");
		slot.transform.parent.gameObject.AddComponent<UIGrid>();
		slot.AddComponent<UICheckbox>();
		Parts<UISprite>(slot, "Select/Hero/Icon_Hero", "Select/Troops_Grid/Troop_1/Icon", "Select/Troops_Grid/Troop_2/Icon");
		Parts<UILabel>(slot, "Select/Hero/Label_LV", "Select/Label_Power", "Suggestion/Label_Good", "Suggestion/Label_Bad");
		foreach (string troop in new[] { "Troop_1", "Troop_2" })
		{
			// Each troop row gets a level, number and name label beside the icon made above.
			Parts<UILabel>(slot, "Select/Troops_Grid/" + troop + "/Label_LV", "Select/Troops_Grid/" + troop + "/Label_Number", "Select/Troops_Grid/" + troop + "/Label_Name");
		}
		screen.armyGoList.Add(slot);

		// The only type filter. `strParam` carries the integer value of `EquipmentType.Sword`, and
		// its icon's sprite name is what `curTypeIcon` takes on after the click.
		UIButtonMessage sword = At(screen.typePanel, "Sword").AddComponent<UIButtonMessage>();
		sword.target = go;
		sword.functionName = "OnSelType";
		sword.strParam = ((int)Global.EquipmentType.Sword).ToString();
		At(sword.gameObject, "Icon").AddComponent<UISprite>().spriteName = "Icon_Sword";
		screen.typeBtnList.Add(sword);
		return screen;
	}

	static UIButtonMessage Button(GameObject screen, string function)
	{
		// Each call adds a new child named after the function, so a button that is needed again is
		// kept in a variable, as `attack` is.
		UIButtonMessage button = Child(screen, function).AddComponent<UIButtonMessage>();
		button.target = screen;
		button.functionName = function;
		return button;
	}

	static List<string> Shown(UIGrid grid, Func<GameObject, string> read)
	{
		List<string> shown = new List<string>();
		foreach (Transform child in grid.transform)
		{
			// Hidden children are skipped, so unused template rows do not count; the order is the
			// transform's child order.
			if (child.gameObject.activeSelf)
			{
				shown.Add(read(child.gameObject));
			}
		}
		return shown;
	}

	// BossRush 9401 opens while the boss rush event names it (its param1) and 9402 once the player has done its
	// achievement, Achievements 37550; both are the Bandit Chief (unit 30000, portrait icon 8102), a knight (the NPC
	// heroes' troop record, DB_ArmyTroop_Save 9301), and drop the sword 8201 (filter type 3001) with limit stones 62300
	// or small exp potions 62200 (icons 8500 and 35600). The player has done the screen's tutorials but not yet that
	// achievement; once it is done, the screen opened again lists 9402 unlocked.
	[Fact]
	public void TheBossRushScreenListsItsBossesFiltersThemAndAttacksTheChosenOne()
	{
		// Army 1 holds only its hero, which is why the attack panel shows the recruit tip later.
		CombatTest.EnterTerritory(new[] { CombatTest.Foothold(1, 7103) }, CombatTest.Army(1, 1, 0, 0, 0, CombatTest.Hero(7204)));
		UiLoading.LOAD_SCENE_NAME = Global.LoginScene;
		// Both boss rush feature tutorials are marked done, so neither one starts when the screen
		// opens.
		LobbyNetworkManager.playerMisc.funTutorialState = new List<int> { (int)FeatureTutorial.Type.BossRushUnlock, (int)FeatureTutorial.Type.BossRushAttack };
		// One boss rush activity running from time 0 to `int.MaxValue`, so it is open now; its
		// `param1` names the boss it opens.
		Reply("Sc_Activity_Query", Obj("activities", Arr(Obj("type", (int)Global.ActivityType.BossRush, "index", 1, "startTime", 0, "endTime", int.MaxValue, "param1", "9401"))));
		StartupStage.Waiting();
		StartupStage.GlobalUi().enabled = false;
		UIBossRush screen = BuildBossRush();
		WalnutUiStructure info = screen.bossInfo.GetComponent<WalnutUiStructure>();
		// Looked up once by name; the same grid object is re-read after each selection, because
		// the screen refills it.
		UIGrid drops = info.GetObj<UIGrid>("equipGrid");

		// Activating the window is the screen's first start, so the lists, boss info and drops
		// below are all filled by this call.
		OpenWindow(UIInfo.FU_BOSSRUSH, screen.gameObject);

		Assert.Equal(new[] { "9401", "9402" }, Shown(screen.heroGridUp, b => b.GetComponent<UIButtonMessage>().strParam));
		Assert.Equal(new[] { "Icon_TutorialEnemyHero", "Icon_TutorialEnemyHero" }, Shown(screen.heroGridUp, b => b.transform.FindChild("Portrait/Icon_Portrait").GetComponent<UISprite>().spriteName));
		Assert.False(screen.heroGridUp.transform.GetChild(0).FindChild("Locked").gameObject.activeSelf);
		// The second boss is locked because its achievement is not done yet.
		Assert.True(screen.heroGridUp.transform.GetChild(1).FindChild("Locked").gameObject.activeSelf);
		Assert.Equal("Bandit Chief", info.GetObj<UILabel>("name").text);
		Assert.Equal("Knight", info.GetObj<UILabel>("job").text);
		Assert.Equal("Icon_TutorialEnemyHero", info.GetObj<UISprite>("portrait").spriteName);
		// Drop rows whose icon has no sprite name are dropped from the list, so only filled drop
		// slots are compared; the next line counts every shown row.
		Assert.Equal(new[] { "Icon_LimitStone" }, Shown(drops, d => d.transform.FindChild("Icon").GetComponent<UISprite>().spriteName).FindAll(n => !string.IsNullOrEmpty(n)));
		Assert.Equal(2, Shown(drops, d => d.name).Count);
		Assert.Equal("Open during the boss rush event", info.GetObj<GameObject>("activityTip").transform.FindChild("Label").GetComponent<UILabel>().text);

		// The locked boss shows what opens it.
		screen.heroGridUp.transform.GetChild(1).GetComponent<UIButtonMessage>().OnClick();
		Assert.Equal("Unlocked by an achievement", info.GetObj<GameObject>("locked").transform.FindChild("Label").GetComponent<UILabel>().text);
		// A locked boss's attack collider is disabled, so the attack button cannot be pressed.
		Assert.False(info.GetObj<Collider>("attackBtn").enabled);
		Assert.Equal(new[] { "Icon_ExpPotionSmall" }, Shown(drops, d => d.transform.FindChild("Icon").GetComponent<UISprite>().spriteName).FindAll(n => !string.IsNullOrEmpty(n)));

		// The sword filter keeps both bosses above the line and selects the first.
		screen.typeBtnList[0].OnClick();
		Assert.Equal("Icon_Sword", screen.curTypeIcon.spriteName);
		Assert.Equal(new[] { "9401", "9402" }, Shown(screen.heroGridUp, b => b.GetComponent<UIButtonMessage>().strParam));
		Assert.Empty(Shown(screen.heroGridDown, b => b.name));
		Assert.False(screen.heroGridLine.activeSelf);
		Assert.True(info.GetObj<Collider>("attackBtn").enabled);

		// My army 1 has its hero only, so the attack panel also shows the recruit tip.
		Button(screen.gameObject, "OpenAttack").OnClick();
		// One engine frame runs before the check on the recruit tip.
		EngineLoop.Tick();
		Assert.True(screen.armyRecuitTips.activeSelf);
		UIButtonMessage attack = Button(screen.gameObject, "OnAttack");
		attack.OnClick();

		// The sent ids are the boss selected by the filter and the only army slot.
		ISFSObject sent = Sent("Cs_BossRush_Battle");
		Assert.Equal(9401, sent.GetInt("bossId"));
		Assert.Equal(1, sent.GetInt("armyId"));

		// Once the achievement is done, the screen opened again lists 9402 unlocked, marked new, and attacks it.
		Reply("Sc_Achievement", Obj("doing", new int[0], "done", new[] { 37550 }, "dyndata", ""));
		// Closing and reopening the window makes the screen rebuild its rows from the new
		// achievement state; without it the lock flags would stay as first drawn.
		GlobalFunction.GetUIManager().CloseUI(UIInfo.FU_BOSSRUSH);
		GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_BOSSRUSH);
		Assert.Equal(new[] { "9401", "9402" }, Shown(screen.heroGridUp, b => b.GetComponent<UIButtonMessage>().strParam));
		Assert.False(screen.heroGridUp.transform.GetChild(1).FindChild("Locked").gameObject.activeSelf);
		Assert.True(screen.heroGridUp.transform.GetChild(1).FindChild("New").gameObject.activeSelf);
		screen.heroGridUp.transform.GetChild(1).GetComponent<UIButtonMessage>().OnClick();
		Assert.True(info.GetObj<Collider>("attackBtn").enabled);
		Assert.True(info.GetObj<GameObject>("got").activeSelf);
		// The same button object now sends 9402, because the selection changed to the second row.
		attack.OnClick();
		Assert.Equal(9402, Sent("Cs_BossRush_Battle").GetInt("bossId"));
	}

	/// <summary>The battle guide as its prefab holds it: its tabs' grids, the scroll panel, and on the resources tab the
	/// ladder entry (its lock, its lock label and its button); the other modes' entries are left out.</summary>
	static UiBattleGuide BuildBattleGuide()
	{
		GameObject go = new GameObject("BattleGuide");
		// Inactive for the same reason as the boss rush screen: `UiBattleGuide` must not wake
		// before its fields are set.
		go.SetActive(false);
		UiBattleGuide guide = go.AddComponent<UiBattleGuide>();
		guide.moreEquipBtnArrow = Child(go, "MoreEquipArrow");
		guide.checkBoxArrow = Child(go, "CheckBoxArrow");
		guide.MoreResCheckBox = Child(go, "MoreRes").AddComponent<UICheckbox>();
		guide.EquipWeaponAndArmorCheckBox = Child(go, "WeaponArmor").AddComponent<UICheckbox>();
		guide.DragablePanel = Child(go, "Panel").AddComponent<UIDraggablePanel>();
		guide.Grid_Resource = Child(guide.DragablePanel.gameObject, "Resource");
		guide.Grid_Resource.AddComponent<UIGrid>();
		guide.Grid_ProveTheBest = Child(guide.DragablePanel.gameObject, "ProveTheBest");
		guide.Grid_ProveTheBest.AddComponent<UIGrid>();
		guide.Grid_Stronger = Child(go, "Stronger");
		guide.BeStrongerTitile = Child(go, "StrongerTitle");
		guide.Equipment_Filter = Child(go, "EquipmentFilter");
		guide.Grid_Equipment_WeaponArmor = Child(go, "WeaponArmorGrid");
		guide.Grid_Equipment_FlagHornRing = Child(go, "FlagHornRingGrid");
		guide.Confirm_Panel = Child(go, "Confirm");
		// Every other mode's list starts empty, so the guide's handling of those entries meets
		// nothing to fill.
		guide.NVN_TutorialLab = new List<UILabel>();
		guide.NVN_ResetLab = new List<UILabel>();
		guide.NVN_EndTimeLab = new List<UILabel>();
		guide.NVN_Lock = new List<GameObject>();
		guide.NVN_ColorChange = new List<GameObject>();
		guide.NVN_LockLabel = new List<UILabel>();
		guide.Tower_Lock = new List<GameObject>();
		guide.Tower_ColorChange = new List<GameObject>();
		guide.Tower_LockLabel = new List<UILabel>();
		guide.bossRushList = new List<WalnutUiStructure>();

		// The ladder entry: its lock object, the entry itself as the part whose colour changes,
		// the lock's label, and a button under the entry that sends "OnOpenLadder" to the guide's
		// root.
		GameObject ladder = Child(guide.Grid_Resource, "Ladder");
		guide.Ladder_Lock = new List<GameObject> { Child(ladder, "Lock") };
		guide.Ladder_ColorChange = new List<GameObject> { ladder };
		guide.Ladder_LockLabel = new List<UILabel> { Child(ladder, "LockLabel").AddComponent<UILabel>() };
		Button(go, "OnOpenLadder").transform.parent = ladder.transform;
		return guide;
	}

	// GameConfig 90 names the ladder's unlock achievement (PARAM07, Achievements 38202: win 25 battles, its text
	// Languages 38222). Until it is done the battle guide's ladder entry stays locked, tells what opens it and does
	// nothing on a click; once it is done, the click opens the ladder (window 47) and the guide steps aside.
	[Fact]
	public void TheBattleGuidesLadderEntryOpensOnceItsAchievementIsDone()
	{
		LobbyNetworkManager.playerMisc.funTutorialState = new List<int> { (int)FeatureTutorial.Type.BattleGuidePve };
		Reply("Sc_Achievement", Obj("doing", new int[0], "done", new int[0], "dyndata", ""));
		UiBattleGuide guide = BuildBattleGuide();
		GameObject ladderWindow = new GameObject("Ladder");
		ladderWindow.SetActive(false);
		// The guide is held as its own window group; the ladder is added beside it under
		// `UIFeature_Leeherboard`, inactive, so its `activeSelf` shows whether the guide opened
		// it.
		UIManager manager = HoldWindow(UIInfo.UIFeature_Battle_Guide, guide.gameObject);
		UIManager.UIGroup ladderGroup = new UIManager.UIGroup();
		ladderGroup.id = UIInfo.UIFeature_Leeherboard;
		ladderGroup.rootObjList.Add(ladderWindow);
		manager.m_groupList.Add(ladderGroup);
		UIButtonMessage ladder = guide.Grid_Resource.transform.FindChild("Ladder/OnOpenLadder").GetComponent<UIButtonMessage>();

		// Opens the guide through the manager, which draws the ladder entry from the current
		// achievement state.
		manager.SetUIActive(UIInfo.UIFeature_Battle_Guide, false, true);

		Assert.True(guide.Ladder_Lock[0].activeSelf);
		Assert.Equal("Win 25 battles to open the ladder", guide.Ladder_LockLabel[0].text);
		ladder.OnClick();
		// Two frames run, so an opening that waited for a later frame would also have shown.
		EngineLoop.RunFrames(2);
		Assert.False(ladderWindow.activeSelf);
		Assert.True(guide.gameObject.activeSelf);

		Reply("Sc_Achievement", Obj("doing", new int[0], "done", new[] { 38202 }, "dyndata", ""));
		// No frames run here: once the achievement is done, the click opens the ladder and hides
		// the guide at once.
		ladder.OnClick();
		Assert.True(ladderWindow.activeSelf);
		Assert.False(guide.gameObject.activeSelf);
	}

	[Fact]
	public void ABossFightForAnArmyNotOnTheMapStartsNothing()
	{
		// The constructor cleared the map, so no army 3 exists; the reply finds no army to attack
		// with and leaves both battle sides null.
		Reply("Sc_BossRush_Battle", Obj("IsOk", true, "bossId", 7, "armyId", (byte)3, "enemyArmy", ServerArmy(9, 500), "myselfArmy", ServerArmy(3, 44)));

		Assert.Null(SlgManager.Attacker);
		Assert.Null(SlgManager.BeAttacker);
	}

	[Theory]
	[InlineData(9401, true)]
	[InlineData(9402, false)]
	public void ARefusedBossFightWarnsOnlyForAnActivityBoss(int bossId, bool warned)
	{
		List<UILabel> alerts = AddAlerts();

		Reply("Sc_BossRush_Battle", Obj("IsOk", false, "bossId", bossId));

		// Only the activity boss, 9401 (named by the boss rush event in the screen test), gets the
		// alert with string 24515; 9402 gets no alert at all.
		Assert.Equal(warned ? new[] { Global.GetString(24515) } : new string[0], Texts(alerts));
	}

	[Theory]
	[InlineData("isOK", 4)]
	[InlineData("IsOk", 0)]
	public void ATowerResetIsTakenUnderTheKeyTheResetReplyUses(string okKey, int floor)
	{
		// A fresh tower, so `curFloor` starts at its default before the reply.
		LobbyNetworkManager.playerAncientTower = new PlayerAncientTower();
		NetworkAncientTower.SendReset();
		Assert.NotNull(Sent("Cs_AnceintTower_Reset"));

		// The reply sends floor 4 under the given success key. "isOK" is taken and sets floor 4;
		// "IsOk" is not taken, so the floor stays 0.
		Reply("Sc_AnceintTower_Reset", Obj(okKey, true, "ancientTower", Tower(4)));

		Assert.Equal(floor, LobbyNetworkManager.playerAncientTower.curFloor);
	}

	static SFSObject Tower(int floor)
	{
		// A tower state with one failed hero, 31, and no enemies; the floor varies by caller.
		return Obj("curFloor", floor, "curPower", 2, "failHeroList", new[] { 31 }, "enemyArray", Arr());
	}

	[Fact]
	public void ATowerRewardUpdatesTheTowerAndResources()
	{
		List<UILabel> alerts = AddAlerts();
		NetworkAncientTower.SendReward(5);
		Assert.Equal(5, Sent("Cs_AnceintTower_Reward").GetInt("floor"));
		// Only gold is set to 1234; the reply's "pRes" carries this resource state to the player.
		PlayerRes res = new PlayerRes();
		res.SetResNum(PlayerRes.RES_TYPE.GOLD, 1234);

		Reply("Sc_AnceintTower_Reward", Obj("IsOk", true, "pRes", res.ToSFSObject(), "floorNum", 5, "playerAncientTower", Tower(6)));

		Assert.Equal(6, LobbyNetworkManager.playerAncientTower.curFloor);
		Assert.Equal(new[] { 31 }, LobbyNetworkManager.playerAncientTower.failHeroList);
		Assert.Equal(1234, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		// A taken reward raises exactly one alert, string 25020.
		Assert.Equal(new[] { Global.GetString(25020) }, Texts(alerts));
	}

	// A dragon floor: its hero is unit 8401, whose troop row 31 is a dragon (unit save id 19), so the battle is
	// loaded on the green dragon's field, where the battle's spawner makes the dragon hero from its actor prefab.
	[Fact]
	public void AnAcceptedTowerFightKeepsTheMapArmyAndTakesOnlyItsHeroSp()
	{
		CombatTest.EnterTerritory(new[] { CombatTest.Foothold(1, 7103) }, CombatTest.Army(2, 1, 0, 50, 0, CombatTest.Hero(0)));
		myArmy = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), 2);
		// Builds the objects a battle start needs, since this reply goes on to load a battle
		// scene.
		CombatTest.BuildBattleStartObjects();
		NetworkAncientTower.SendBattle(3, 2);
		ISFSObject sent = Sent("Cs_AnceintTower_Battle");
		Assert.Equal(3, sent.GetInt("floor"));
		Assert.Equal(2, sent.GetInt("armyId"));
		SFSObject server = ServerArmy(2, 41);
		// The server adds "heroSp" to my army; only this value is taken into the map army's
		// `m_heroSp`, beside its unit count.
		server.PutInt("heroSp", 77);
		// The dragon hero as the server sends it, with its unit's prefab.
		ISFSObject dragonHero = CombatTest.Hero(8401);
		// The hero's prefab id comes from its unit's table row, as the server would fill it.
		dragonHero.PutInt("prefabId", VelbeRio.Table.TableManager.GetUnitAttributeByID(8401).Prefab);
		ISFSObject dragon = CombatTest.Army(9, 0, 0, 300, 3, dragonHero).ToSFSObject();

		// The reply is given inside `SwitchScene`, because it loads a battle scene rather than
		// stopping on the login scene.
		CombatTest.SwitchScene(() => Reply("Sc_AnceintTower_Battle", Obj("IsOk", true, "armyId", (byte)2, "enemyArmy", dragon, "myselfArmy", server)));

		Assert.Equal("GreenDragonField", UiLoading.LOAD_SCENE_NAME);
		Assert.True(SlgManager.isAncientTowerBattle);
		Assert.Same(myArmy, SlgManager.Attacker);
		Assert.Equal(41, myArmy.m_unit_1.unitCount);
		Assert.Equal(77, myArmy.m_heroSp.IntValue);
		Assert.Equal(300, SlgManager.BeAttacker.m_unit_1.unitCount);

		// The battle begins: the spawner makes the dragon hero from the prefab its ActorPrefab row names.
		Spawner spawner = CombatTest.BuildBattleScene();
		CombatTest.ActorArt("GreenDragon");
		// Unity names an instantiated copy after its prefab with "(Clone)" added, so the name
		// shows which prefab the spawner used.
		GameObject hero = spawner.CreateHeroUnit(new GameObject("EnemyHeroPos"), SlgManager.BeAttacker.m_newHero, Global.TAG_ENEMY, Global.LAYER_ENEMY, 0);
		Assert.Equal("GreenDragon(Clone)", hero.name);
	}

	static SFSObject Enemy(int id, int valid, GameDefineGuild.ExtraEnemyStatus status, int createTime)
	{
		// Every enemy gets stage counts 10 and 20, no killed bosses, an empty kill count and an
		// empty top list; callers overwrite keys as needed.
		return Obj("id", id, "valid", valid, "status", (int)status, "createTime", createTime, "stageArmyNum", new[] { 10, 20 },
			"stageBossKilled", new int[0], "killCount", "", "topList", Arr());
	}

	static List<int> EnabledEnemies()
	{
		List<int> ids = new List<int>();
		// The internal list's element type is not visible here, so the result is enumerated as a
		// plain `IEnumerable` and each item is cast to `ServerExtraEnemy`.
		foreach (ServerExtraEnemy see in (System.Collections.IEnumerable)CallInternal("NetworkExtraEnemy", "GetEnableExtraEnemyList"))
		{
			ids.Add(see.id);
		}
		return ids;
	}

	[Fact]
	public void TheEnemySnapshotReplacesTheListAndUpdatesMergeIntoIt()
	{
		CallInternal("NetworkExtraEnemy", "SendExtraEnemy");
		Assert.NotNull(Sent("Cs_ExtraEnemy"));

		Reply("Sc_ExtraEnemy", Obj("array", Arr(Enemy(1, 1, GameDefineGuild.ExtraEnemyStatus.Soldier, 300),
			Enemy(2, 1, GameDefineGuild.ExtraEnemyStatus.Boss, 100), Enemy(3, 0, GameDefineGuild.ExtraEnemyStatus.Soldier, 50),
			Enemy(4, 1, GameDefineGuild.ExtraEnemyStatus.Rout, 20))));
		// Enemy 3 (valid 0) and enemy 4 (routed) are left out, and the two remaining enemies are
		// listed 2 first, then 1.
		Assert.Equal(new[] { 2, 1 }, EnabledEnemies());

		Reply("Sc_ExtraEnemy_Update", Obj("array", Arr(Enemy(1, 1, GameDefineGuild.ExtraEnemyStatus.Leave, 300), Enemy(5, 1, GameDefineGuild.ExtraEnemyStatus.Appear, 10))));
		// The update takes enemy 1 away (Leave) and adds enemy 5 in front, while enemy 2, absent
		// from the update, stays.
		Assert.Equal(new[] { 5, 2 }, EnabledEnemies());

		Reply("Sc_ExtraEnemy", Obj("array", Arr(Enemy(6, 1, GameDefineGuild.ExtraEnemyStatus.Elite, 1))));
		// A new full snapshot replaces everything, so only enemy 6 is left.
		Assert.Equal(new[] { 6 }, EnabledEnemies());
	}

	// The enemy is of ExtraEnemyGroup row 1, whose model is unit 7201's.
	[Fact]
	public void AnAcceptedAttackFromTheEnemyListPutsTheMapArmyAgainstTheEnemy()
	{
		PlaceMyArmy();
		SFSObject enemy = Enemy(6, 1, GameDefineGuild.ExtraEnemyStatus.Soldier, 1);
		// Group 1 picks the enemy's row, whose model is noted above.
		enemy.PutInt("groupId", 1);

		// Besides "IsOk", the reply sets "cpOK" and "uiAttack" to true, and names army 2 with 41
		// units against an enemy of 300.
		Reply("Sc_ExtraEnemy_Create_OK", Obj("IsOk", true, "cpOK", true, "uiAttack", true, "armyId", (byte)2, "enemyArmy", ServerArmy(9, 300),
			"extraEnemyData", enemy, "myselfArmy", ServerArmy(2, 41)));

		Assert.True(SlgManager.isExtraBattle);
		Assert.Equal(6, SlgManager.selExtraEnemyId);
		Assert.Same(myArmy, SlgManager.Attacker);
		Assert.Equal(41, myArmy.m_unit_1.unitCount);
		Assert.Equal(300, SlgManager.BeAttacker.m_unit_1.unitCount);
		Assert.Equal(Global.FthOwnerType.Forces_0, SlgManager.BeAttacker.ArmyOwnerType);
		Assert.True(SlgManager.BeAttacker.IsVirtualArmy);
	}

	[Fact]
	public void TheResultIsAskedForUnderItsScNameAndKeptUntilTheNextAsk()
	{
		// Asks for 5 history entries, and the message also carries "remove" as true.
		CallInternal("NetworkExtraEnemy", "SendExtraEnemyHistory", 5);
		ISFSObject history = Sent("Cs_ExtraEnemy_History");
		Assert.Equal(5, history.GetInt("num"));
		Assert.True(history.GetBool("remove"));

		CallInternal("NetworkExtraEnemy", "SendExtraEnemyResult");
		// The request goes out under the name "Sc_ExtraEnemy_Result_OK"; the reply below arrives
		// as "Sc_ExtraEnemy_Result".
		Assert.NotNull(Sent("Sc_ExtraEnemy_Result_OK"));
		Reply("Sc_ExtraEnemy_Result", Obj("extraEnemyId", 6, "playerName", "Boss", "resultType", (int)GameDefineGuild.ExtraEnemyStatus.Rout));

		// The result is kept in a public static field of the internal class, read here by
		// reflection.
		ServerExtraEnemyResult result = (ServerExtraEnemyResult)typeof(LobbyNetworkManager).Assembly.GetType("NetworkExtraEnemy").GetField("myEnemyResult").GetValue(null);
		Assert.Equal(6, result.extraEnemyId);
		Assert.Equal(GameDefineGuild.ExtraEnemyStatus.Rout, result.resultType);

		CallInternal("NetworkExtraEnemy", "SendExtraEnemyResult");
		// Asking again clears the kept result before any new reply arrives.
		Assert.Null(typeof(LobbyNetworkManager).Assembly.GetType("NetworkExtraEnemy").GetField("myEnemyResult").GetValue(null));
	}

	/// <summary>A reward slot as the prefab nests it: the resource icons or the item icon, and the amount.</summary>
	static void Reward(GameObject row, string name, string group, string item, string num)
	{
		// All four resource icons are made under the slot's group, since a slot can show any of
		// them.
		foreach (string icon in new[] { "Icon_Coin", "Icon_HC", "Icon_Soul", "Icon_Matel" })
		{
			At(row, name + "/" + group + "/" + icon);
		}
		// The item's background sits beside the item's parent. For example, "Icon_Item/Icon" also
		// gives "reward1/Icon_Item/BG/BG".
		Parts<UISprite>(row, name + "/" + item, name + "/" + item.Split('/')[0] + "/BG/BG");
		Parts<UILabel>(row, name + "/" + num);
	}

	static GameObject Rows(GameObject parent, string name)
	{
		// Each list is a draggable panel holding "Grid/Row". The row is the template and carries a
		// `WalnutUiStructure`, so its parts are found by name; callers reach the grid through the
		// row's parent.
		At(parent, name).AddComponent<UIDraggablePanel>();
		GameObject row = At(parent, name + "/Grid/Row");
		row.transform.parent.gameObject.AddComponent<UIGrid>();
		row.AddComponent<WalnutUiStructure>();
		return row;
	}

	/// <summary>The extra enemy screen as its prefab holds it: the enemy card, the top list, my rank, the drops and the rules.</summary>
	static UIExtraEnemy BuildExtraEnemy()
	{
		GameObject go = new GameObject("ExtraEnemy");
		// Inactive for the same reason as the other screens: `UIExtraEnemy` must not wake before
		// its fields are set.
		go.SetActive(false);
		UIExtraEnemy screen = go.AddComponent<UIExtraEnemy>();
		screen.uicamera = Child(go, "Camera").AddComponent<Camera>();
		screen.boss = Child(go, "Boss");
		screen.boss.AddComponent<WalnutUiStructure>();
		Parts<UILabel>(screen.boss, "level", "name", "createName", "leftTime", "progressNum");
		Parts<UISprite>(screen.boss, "portrait");
		Parts<UIButtonMessage>(screen.boss, "Detail");
		UISlider bar = At(screen.boss, "progressBar").AddComponent<UISlider>();
		// The slider's foreground must be set, and the background holds the soldier and boss stage
		// marks.
		bar.foreground = At(bar.gameObject, "Foreground").transform;
		At(bar.gameObject, "Background/1_Soldier");
		At(bar.gameObject, "Background/3_Boss");
		for (int i = 1; i <= 5; i++)
		{
			At(screen.boss, "star" + i + "/Icon_Current");
			At(screen.boss, "star" + i + "/Icon_Default");
		}
		// Every part is created once here, so the assignments below find the same objects;
		// "AttackCD/Num" also makes "AttackCD".
		foreach (string part in new[] { "Detail", "BossInfo", "RecruitTips", "Command", "RankList", "DropList", "ToDrop", "ToRank", "Rule", "AttackOn", "AttackCD/Num" })
		{
			At(go, part);
		}
		screen.detail = At(go, "Detail");
		screen.bossInfo = At(go, "BossInfo");
		// Boss info starts hidden.
		screen.bossInfo.SetActive(false);
		screen.armyRecuitTips = At(go, "RecruitTips");
		screen.commandObj = At(go, "Command");
		screen.rankListObj = At(go, "RankList");
		screen.dropListObj = At(go, "DropList");
		screen.toDropBtn = At(go, "ToDrop");
		screen.toRankBtn = At(go, "ToRank");
		screen.ruleObj = At(go, "Rule");
		screen.attackEnableBtn = At(go, "AttackOn");
		screen.attackCDBtn = At(go, "AttackCD");
		At(go, "AttackCD/Num").AddComponent<UILabel>();
		screen.attackBtn = Child(go, "AttackLabel").AddComponent<UILabel>();
		screen.attackBtnDetail = Child(go, "AttackDetail").AddComponent<UILabel>();
		screen.switchGrid = Child(go, "Switch").AddComponent<UIGrid>();
		screen.switchPage = Child(screen.switchGrid.gameObject, "Page");
		At(screen.switchPage, "Label").AddComponent<UILabel>();
		screen.armyGrid = Child(screen.detail, "Armies").AddComponent<UIGrid>();
		screen.army1 = Child(screen.armyGrid.gameObject, "Army1").AddComponent<UICheckbox>();

		GameObject top = Rows(screen.rankListObj, "Top");
		// The top list's grid is the row's parent, made by `Rows`.
		screen.topGrid = top.transform.parent.GetComponent<UIGrid>();
		top.AddComponent<UIButtonMessage>();
		Parts<UISprite>(top, "portrait");
		Parts<UILabel>(top, "rankLabel", "Vip/vip", "Vip/Label_noVIP", "name", "killNum");
		foreach (string part in new[] { "rank1", "rank2", "rank3", "Vip/VIP_Icon", "MyBG", "NormalBG" })
		{
			At(top, part);
		}
		// Top rows and my rank use the same reward slot layout, while the rule brackets below use
		// numbered groups and items.
		Reward(top, "reward1", "Icon_Group", "Icon_Item/Icon", "Label_NUM");
		Reward(top, "reward2", "Icon_Group", "Icon_Item/Icon", "Label_NUM");

		screen.myRank = Child(screen.rankListObj, "MyRank");
		screen.myRank.AddComponent<WalnutUiStructure>();
		Parts<UILabel>(screen.myRank, "Rank/rankLabel", "killNum", "rewardLabel");
		foreach (string part in new[] { "Rank/rank1", "Rank/rank2", "Rank/rank3", "reward", "notIn" })
		{
			At(screen.myRank, part);
		}
		Reward(screen.myRank, "reward1", "Icon_Group", "Icon_Item/Icon", "Label_NUM");
		Reward(screen.myRank, "reward2", "Icon_Group", "Icon_Item/Icon", "Label_NUM");

		GameObject drop = Rows(screen.dropListObj, "Drops");
		screen.dropListGrid = drop.transform.parent.GetComponent<UIGrid>();
		Parts<UISprite>(drop, "icon", "bgRank");
		Parts<UILabel>(drop, "name", "desc");

		GameObject bracket = Rows(screen.ruleObj, "Brackets");
		screen.rewardGrid = bracket.transform.parent.GetComponent<UIGrid>();
		Reward(bracket, "Reward1", "Icon_Group1", "Item1/itemIcon1", "num1");
		Reward(bracket, "Reward2", "Icon_Group2", "Item2/itemIcon2", "num2");
		Parts<UILabel>(bracket, "desc");
		At(bracket, "myBG");
		At(bracket, "normalBG");
		return screen;
	}

	static string Text(GameObject row, string part)
	{
		// Reads a label by its name in the row's `WalnutUiStructure`.
		return row.GetComponent<WalnutUiStructure>().GetObj<UILabel>(part).text;
	}

	// ExtraEnemyGroup 1 is the Marauders (icon 37300) dropping the sword 8201. GameConfig 34/35 name an army of under 100
	// small, under 500 medium and any larger large; ExtraEnemyBonus pays gift 10 (50 gems) to rank 1, ranks 2-10 and the
	// ranks from 11 on.
	[Fact]
	public void TheExtraEnemyScreenShowsTheEnemyTheTopRewardsMyRankAndTheRuleBrackets()
	{
		SFSObject enemy = Enemy(6, 1, GameDefineGuild.ExtraEnemyStatus.Soldier, 1);
		enemy.PutInt("groupId", 1);
		enemy.PutUtfString("createPlayerName", "Ann");
		// Stage counts 100 and 200, and 80 units now, shape the enemy card; the level label is
		// asserted as "Medium".
		enemy.PutIntArray("stageArmyNum", new[] { 100, 200 });
		enemy.PutInt("curArmyNum", 80);
		enemy.PutSFSArray("topList", Arr(Obj("uuid", "u1", "playerName", "Ann", "killNum", 30), Obj("uuid", "me", "playerName", "Me", "killNum", 12)));
		Reply("Sc_ExtraEnemy", Obj("array", Arr(enemy)));
		// My own entry: 12 kills at rank 2. Rank 2 falls in the "Ranks 2 - 10" bracket, which both
		// my-rank labels and the rule list's second row show.
		Reply("Sc_ExtraEnemy_Update", Obj("playerExtraEnemy", Arr(Obj("uuid", "me", "playerName", "Me", "extraEnemyId", 6, "killNum", 12, "curRank", 2)), "array", Arr()));
		UIExtraEnemy screen = BuildExtraEnemy();
		HoldWindow(42, screen.gameObject);

		// Showing the screen also asks the server for the enemy list, as the `Cs_ExtraEnemy` check
		// below confirms.
		UIExtraEnemy.Show();

		Assert.Equal("Medium", Text(screen.boss, "level"));
		Assert.Equal("Marauders", Text(screen.boss, "name"));
		Assert.Equal("Icon_Marauders", screen.boss.GetComponent<WalnutUiStructure>().GetObj<UISprite>("portrait").spriteName);
		Assert.Equal("Created by Ann", Text(screen.boss, "createName"));
		Assert.Contains("Iron Sword", Text(screen.dropListGrid.transform.GetChild(0).gameObject, "name"));
		Assert.NotNull(Sent("Cs_ExtraEnemy"));

		Button(screen.gameObject, "OnShowRankList").OnClick();
		Assert.Equal(new[] { "Ann", "Me" }, Shown(screen.topGrid, r => Text(r, "name")));
		Assert.Equal(new[] { "50", "50" }, Shown(screen.topGrid, r => r.transform.FindChild("reward1/Label_NUM").GetComponent<UILabel>().text));
		// The gem icon shows on the first top row's first reward, matching the 50-gem gift.
		Assert.True(screen.topGrid.transform.GetChild(0).FindChild("reward1/Icon_Group/Icon_HC").gameObject.activeSelf);
		Assert.Equal("2", Text(screen.myRank, "rankLabel"));
		Assert.Equal("Ranks 2 - 10", Text(screen.myRank, "rewardLabel"));
		Assert.Equal("50", screen.myRank.transform.FindChild("reward1/Label_NUM").GetComponent<UILabel>().text);

		Button(screen.gameObject, "OnRule").OnClick();
		Assert.True(screen.ruleObj.activeSelf);
		Assert.Equal(new[] { "Rank 1", "Ranks 2 - 10", "Ranks 11 and below" }, Shown(screen.rewardGrid, r => Text(r, "desc")));
		Assert.Equal(new[] { "50", "50", "50" }, Shown(screen.rewardGrid, r => Text(r, "num1")));
		// The second bracket row is marked as mine, since rank 2 falls into it.
		Assert.True(screen.rewardGrid.transform.GetChild(1).FindChild("myBG").gameObject.activeSelf);
	}

	// The only enemy leaves while its screen is open: the screen hides the enemy's card and the rest of its refresh goes on.
	[Fact]
	public void TheOnlyEnemyLeavingWhileItsScreenIsOpenHidesItsCard()
	{
		SFSObject enemy = Enemy(6, 1, GameDefineGuild.ExtraEnemyStatus.Soldier, 1);
		enemy.PutInt("groupId", 1);
		Reply("Sc_ExtraEnemy", Obj("array", Arr(enemy)));
		UIExtraEnemy screen = BuildExtraEnemy();
		HoldWindow(42, screen.gameObject);
		UIExtraEnemy.Show();

		// The same object the list was built from, now set to Leave, is sent as an update.
		enemy.PutInt("status", (int)GameDefineGuild.ExtraEnemyStatus.Leave);
		Reply("Sc_ExtraEnemy_Update", Obj("array", Arr(enemy)));

		Assert.False(screen.boss.activeSelf);
		// The empty check shows the refresh raised no exception after the card was hidden.
		Assert.Empty(EngineLoop.Exceptions);
	}

	// GameConfig 94: an extra enemy attack cools down for 300 s, and skipping the rest costs 10 gems; NewVip 2 lists the
	// skip (NewPrivilege 38302). A minute after my last attack the attack button shows the skip's price; at VIP 0 the
	// attack opens the VIP panel (window 58), which names VIP 2; at VIP 2 it buys the skip.
	[Fact]
	public void AnAttackStillCoolingDownSkipsAtItsPriceAtVip2AndAsksForVip2Below()
	{
		LobbyNetworkManager.playerPrivilege = new PlayerPrivilege();
		LobbyNetworkManager.playerGameInfo = new PlayerGameInfo();
		// 100 gems, enough for the 10-gem skip.
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj("uuid", "me", "nickName", "Me", "hc", 100));
		StartupStage.GlobalUi().enabled = false;
		// The last attack was 60 s ago, so 240 s of the 300 s cooldown remain, and the attack
		// button shows the skip instead.
		Reply("Sc_PlayerGameInfo", Obj("freePackage", new int[0], "friendSendNames", new string[0], "extraEnemyBattleTime", (int)Global.GetCurServerTime() - 60));
		SFSObject enemy = Enemy(6, 1, GameDefineGuild.ExtraEnemyStatus.Soldier, 1);
		enemy.PutInt("groupId", 1);
		Reply("Sc_ExtraEnemy", Obj("array", Arr(enemy)));
		UIExtraEnemy screen = BuildExtraEnemy();
		GameObject panel = BuildVipPanel(out UILabel content);
		// The VIP panel is added as group 58 beside the screen, so the attack can open it.
		HoldWindow(42, screen.gameObject).m_groupList.Add(new UIManager.UIGroup { id = 58, rootObjList = { panel } });
		UIExtraEnemy.Show();
		UIButtonMessage army = Button(screen.gameObject, "OnSelArmy");
		army.strParam = "1";
		// Army 1 is selected before any attack.
		army.OnClick();
		UIButtonMessage attack = Button(screen.gameObject, "OnAttack");

		Reply("Sc_Update_Privilege", Obj("pPrivilege", Obj("uuid", "me", "vipLevel", 0, "privilegedata", string.Empty)));
		Assert.True(screen.attackCDBtn.activeSelf);
		// The skip's price, 10 gems, as set by GameConfig 94.
		Assert.Equal("10", screen.attackCDBtn.transform.FindChild("Num").GetComponent<UILabel>().text);
		attack.OnClick();
		// At VIP 0 the attack opens the VIP panel rather than buying the skip.
		Assert.True(panel.activeSelf);
		Assert.Equal("Needs VIP 2", content.text);

		Reply("Sc_Update_Privilege", Obj("pPrivilege", Obj("uuid", "me", "vipLevel", 2, "privilegedata", string.Empty)));
		// The same button, now at VIP 2, buys the skip.
		attack.OnClick();
		Assert.NotNull(Sent("Cs_ExtraEnemy_Buy_CD"));
	}
}
