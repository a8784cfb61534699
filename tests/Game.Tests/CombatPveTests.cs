using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// PvE exploration and world map
public class CombatPveTests : CombatTest
{
	// Map row 7401: lord level 10, transfer level 2 and flag 1, player condition "lord level at least 15".
	const int PveMap = 7401;
	const int PveAtlas = 11;

	public override void Dispose()
	{
		// A return from a PvE map leaves the world map to open with the territory's screen, which no test here starts.
		SlgManager.Is_NeedOpenWorldMap = false;
		base.Dispose();
	}

	[Fact]
	public void EnteringAMapIsAskedForAndARefusalKeepsThePlayerWhereHeIs()
	{
		Login();
		SlgManager.PVE_MAP_ID = 3;
		SlgManager.PVE_ATLARS_ID = 2;

		NetworkPVE.SendRequstEntryPveMap(11, PveMap);
		ISFSObject sent = SentOnce("Cs_Entry_Map");
		Assert.Equal(11, sent.GetInt("atlasId"));
		Assert.Equal(PveMap, sent.GetInt("mapId"));

		SFSObject refused = new SFSObject();
		refused.PutBool("IsOk", false);
		refused.PutInt("mapid", PveMap);
		refused.PutInt("atlasId", 11);
		Reply("Sc_Pve_Entry_Map", refused);

		Assert.Equal(3, SlgManager.PVE_MAP_ID);
		Assert.Equal(2, SlgManager.PVE_ATLARS_ID);
		Assert.True(SlgManager.IsInSelfMode());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Theory]
	[InlineData(10, 2, 1, 15, true)]
	[InlineData(9, 2, 1, 15, false)]
	[InlineData(10, 1, 1, 15, false)]
	[InlineData(10, 2, 0, 15, false)]
	[InlineData(10, 2, 1, 14, false)]
	public void AMapIsOpenWhenHeroesBuildingAndLordMeetItsConditions(int heroLevel, int transferLevel, int transferFlag, int lordLevel, bool open)
	{
		SFSObject info = new SFSObject();
		info.PutInt("lordLv", lordLevel);
		LobbyNetworkManager.playerInfo.FromSFSObject(info);

		Assert.Equal(open, WorldMapManager.CheckMap(PveMap, heroLevel, transferLevel, transferFlag));
	}

	/// <summary>The objects at those '/' paths below root, their missing parts made; the last one made is returned.</summary>
	static GameObject At(GameObject root, params string[] paths)
	{
		GameObject at = root;
		foreach (string path in paths)
		{
			at = root;
			foreach (string name in path.Split('/'))
			{
				Transform found = at.transform.FindChild(name);
				at = found != null ? found.gameObject : Child(at, name);
			}
		}
		return at;
	}

	/// <summary>The same, each with a T.</summary>
	static void Add<T>(GameObject root, params string[] paths) where T : Component
	{
		foreach (string path in paths)
		{
			At(root, path).AddComponent<T>();
		}
	}

	/// <summary>A troop record as the server sends it (NwArmyTroop keys): enabled, of that save id and unit.</summary>
	static ISFSObject Troop(byte dbSaveId, short unitId)
	{
		SFSObject troop = new SFSObject();
		troop.PutByte("id", dbSaveId);
		troop.PutByte("en", 1);
		troop.PutShort("uaid", unitId);
		return troop;
	}

	/// <summary>
	/// The PvE maps' screen as its prefab is wired (the map screen's items, see BuildMapScreen): the army list (its
	/// collider) with its one army slot, the hero panel, the resource bar with its pulsing icons, the command points,
	/// the explore buttons, the explore-over banner, the drop tip and the result messages.
	/// </summary>
	static UiPVEManager BuildPveScreen()
	{
		UiPVEManager screen = BuildMapScreen<UiPVEManager>(false);
		GameObject ui = screen.gameObject;
		screen.ArmyListUiObj = Child(ui, "ArmyList");
		screen.ArmyListUiObj.AddComponent<UIGrid>();
		screen.ArmyListUiObj.AddComponent<BoxCollider>();
		GameObject slot = Child(screen.ArmyListUiObj, "Army1");
		slot.AddComponent<BoxCollider>();
		At(slot, "Default/Rout", "Default/Disable/Label_Recruit", "Default/Arrow", "Selected/Disable", "Lead", "Locked");
		Add<TweenScale>(slot, "Default");
		string info = "Selected/Army_Info/";
		Add<UIGrid>(slot, info + "Grid");
		foreach (string i in new[] { "1", "2" })
		{
			string panel = info + "Grid/Panel_" + i + "/";
			At(slot, panel + "Hero" + i + " Flag BG Normal", panel + "Hero" + i + " Flag BG Injuried");
			Add<UILabel>(slot, panel + "Num_" + i, panel + "Injuried Num_" + i);
			Add<UISprite>(slot, panel + "Icon_" + i);
		}
		Add<UILabel>(slot, "Default/Recovery/Recovery_label", info + "Label_Hero_Name");
		Add<UISprite>(slot, "Selected/Protrait/Icon_Hero", "Default/Icon_Hero_Normal");
		screen.UIArmyList = new List<UICheckbox> { slot.AddComponent<UICheckbox>() };
		screen.LBFrameAnim = Child(ui, "LBFrameAnim");
		screen.emptyHero = Child(ui, "EmptyHero");
		screen.enableHero = At(ui, "Hero/Army/Label_NoArmy", "Hero/Recovery", "Hero");
		Add<UIGrid>(screen.enableHero, "Army/Troop");
		foreach (string troop in new[] { "Army/Troop/Troop_1/", "Army/Troop/Troop_2/" })
		{
			Add<UILabel>(screen.enableHero, troop + "num", troop + "level");
			Add<UISprite>(screen.enableHero, troop + "portrait");
		}
		Add<UILabel>(screen.enableHero, "Recovery/Recovery_label");
		screen.UIPortrait = Child(ui, "Portrait").AddComponent<UISprite>();
		screen.GoldRes = Child(ui, "GoldRes").AddComponent<UILabel>();
		screen.StoneRes = Child(ui, "StoneRes").AddComponent<UILabel>();
		screen.WoodRes = Child(ui, "WoodRes").AddComponent<UILabel>();
		screen.MetalRes = Child(ui, "MetalRes").AddComponent<UILabel>();
		screen.HcRes = Child(ui, "HcRes").AddComponent<UILabel>();
		Add<Animation>(ui, "GoldIcon", "StoneIcon", "WoodIcon", "MetalIcon", "HcIcon");
		screen.m_goldIcon = At(ui, "GoldIcon");
		screen.m_stoneIcon = At(ui, "StoneIcon");
		screen.m_woodIcon = At(ui, "WoodIcon");
		screen.m_metalIcon = At(ui, "MetalIcon");
		screen.m_hcIcon = At(ui, "HcIcon");
		screen.CommandPoint = Child(ui, "CommandPoint").AddComponent<UILabel>();
		screen.CommandPointSlider = Child(ui, "CommandPointBar").AddComponent<UISlider>();
		screen.ExploreProgressBtn = At(ui, "RightButtons/Progress");
		screen.ExploreSupplyBtn = At(ui, "RightButtons/Supply");
		screen.ExplorePackageBtn = At(ui, "RightButtons/Package");
		Add<BoxCollider>(ui, "RightButtons/Progress", "RightButtons/Supply", "RightButtons/Package");
		Add<Animation>(ui, "RightButtons");
		screen.ExploreOver = Child(ui, "ExploreOver");
		screen.ExploreOver.SetActive(false);
		screen.m_resultPanel = Child(ui, "Result");
		screen.m_gainRes = At(screen.m_resultPanel, "GainRes");
		Add<UILabel>(screen.m_gainRes, "Label");
		Add<UISprite>(screen.m_gainRes, "Sprite");
		screen.m_gainItem = Child(screen.m_resultPanel, "GainItem");
		screen.m_gainEquip = Child(screen.m_resultPanel, "GainEquip");
		screen.winMsg = Child(ui, "Win");
		screen.winMsg.SetActive(false);
		screen.loseMsg = Child(ui, "Lose");
		screen.loseMsg.SetActive(false);
		return screen;
	}

	/// <summary>
	/// The server's accepted entry into map 7401 under atlas 11, chosen on the world map, then the map scene: the UI manager, the
	/// PvE screen (its frame update runs the drop tip's time), the camera control, the mission manager and SlgGame.
	/// </summary>
	static UiPVEManager EnterPveMap()
	{
		UIWorldMapManager world = new GameObject("UIWorldMapManager").AddComponent<UIWorldMapManager>();
		world.enabled = false;
		world.curMapAtlasID = PveAtlas;
		SFSObject entry = new SFSObject();
		entry.PutBool("IsOk", true);
		entry.PutInt("mapid", PveMap);
		entry.PutInt("atlasId", PveAtlas);
		Reply("Sc_Pve_Entry_Map", entry);
		Assert.Contains("GlobalFunction.LoadScene", Assert.Single(EngineLoop.Exceptions).StackTrace);
		EngineLoop.Exceptions.Clear();
		new GameObject("UIManager").AddComponent<UIManager>();
		UiPVEManager screen = BuildPveScreen();
		screen.enabled = true;
		StartMapScene();
		return screen;
	}

	// Map 7401: my force's entrance 1 (Location 7401) and the enemy's nodes 2 and 3 (Locations 7402 and 7403), each explored
	// once (NodeFunction 8301), whose map event (8301) is a drop (NodeFunction 8302). An enemy node explored to its limit
	// becomes mine; with every node mine and explored the map is won and its finish sent for the atlas.
	[Fact]
	public void ExploringEachNodeGainsItsDropAndFinishesTheMap()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 7101) }, Army(1, 0, 7201, 20, 0, Hero(7204, 100)));
		// The troop of the army's unit (save id 21), as the server's records bring it.
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(21, 7201)));
		// The global dialogs and the waiting overlay that the drop request shows; their per-frame checks stay off.
		StartupStage.GlobalUi().enabled = false;
		BuildWaitingOverlay();
		UiPVEManager screen = EnterPveMap();
		NwSlgArmy army = SlgManager.FindArmyDataById(Global.FthOwnerType.Forces_1, 1);
		SlgGame.Active.ProcessSelectArmy(1);
		SlgGame.Active.DispathArmyByFhId(army, 1);
		EngineLoop.RunFrames(5, 1f);

		foreach (byte node in new byte[] { 2, 3 })
		{
			SlgGame.Active.DispatchArmy(node, true);
			EngineLoop.RunFrames(5, 1f);
			Assert.True(SlgManager.FindFhDataById(node).GetOwner().ActiveExploreButtonClick());
			EngineLoop.RunFrames(3, 1f);
			Assert.Equal(node - 1, Sent("Cs_Explore_fh").Count);
			SFSObject explored = new SFSObject();
			explored.PutBool("IsOk", true);
			Reply("Sc_Pve_Explore_fh", explored);
			ISFSObject gain = Sent("Cs_Gain_Drop")[^1];
			Assert.Equal(new[] { 8302, node, 7301, PveAtlas }, new[] { gain.GetInt("funid"), gain.GetInt("fid"), gain.GetInt("temid"), gain.GetInt("atlarsId") });
			SFSObject drop = new SFSObject();
			drop.PutBool("IsOk", true);
			drop.PutInt("tableId", 8302);
			drop.PutInt("fId", node);
			drop.PutIntArray("resId", new[] { (int)PlayerRes.RES_TYPE.GOLD });
			drop.PutIntArray("resNum", new[] { 100 });
			drop.PutIntArray("itemId", new int[0]);
			drop.PutIntArray("itemNum", new int[0]);
			Reply("Sc_Gain_Drop_Finshed", drop);
			EngineLoop.RunFrames(5, 1f);
			Assert.Equal(Global.FthOwnerType.Forces_1, SlgManager.FindFhDataById(node).m_currentOwnerType);
		}

		Assert.Equal(200, SlgManager.GetExploreChangedData().resList[PlayerRes.RES_TYPE.GOLD]);
		ISFSObject finish = SentOnce("Cs_Pve_FinishOne");
		Assert.True(finish.GetBool("win"));
		Assert.Equal(PveAtlas, finish.GetInt("atlasId"));
		Assert.True(screen.winMsg.activeSelf);
		Assert.False(screen.loseMsg.activeSelf);
		// The explore count's fill waits for its appear clip, which is art the placeholder item does not hold.
		Assert.All(EngineLoop.Exceptions, e => Assert.Contains("ClientFoothold.UpdateExploreBar", e.StackTrace));
	}

	// An army with injured troops, sent on from the entrance, goes back by its slot's back button (the injured army's
	// one, as the prefab wires it): the slot plays the short recovery effect and the army leaves the map, idle.
	[Fact]
	public void AnInjuredArmyGoesBackToBaseByItsSlotsBackButton()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 7101) }, Army(1, 0, 7201, 20, 5, Hero(7204, 100)));
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(21, 7201)));
		StartupStage.GlobalUi().enabled = false;
		UiPVEManager screen = EnterPveMap();
		GameObject slot = screen.UIArmyList[0].gameObject;
		UIButtonMessage back = At(slot, "Selected/BackOrder_Special").AddComponent<UIButtonMessage>();
		back.target = screen.gameObject;
		back.functionName = "ArmyBackToBase";
		NwSlgArmy army = SlgManager.FindArmyDataById(Global.FthOwnerType.Forces_1, 1);
		SlgGame.Active.ProcessSelectArmy(1);
		SlgGame.Active.DispathArmyByFhId(army, 1);
		EngineLoop.RunFrames(5, 1f);
		SlgGame.Active.DispatchArmy(2, true);
		EngineLoop.RunFrames(5, 1f);
		Assert.Equal(2, army.m_curFhId);

		back.OnClick();
		EngineLoop.RunFrames(10, 1f);

		Assert.NotNull(slot.transform.FindChild("UI_Injuried_Recover_Short(Clone)"));
		Assert.Equal(0, army.m_curFhId);
		Assert.Equal(NwSlgArmy.State.IDLE, army.ArmyState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The explore's quit and result screen (window 20) as its prefab is wired and the UI manager holds it: the loot
	/// panel with the gold and metal counts and the item grid (its template slot), the quest panel, the finished
	/// banner, the win, fail, retreat and cancel buttons, the retreat warning and the maid.
	/// </summary>
	static UIExploreProgressControl BuildProgressScreen()
	{
		GameObject ui = new GameObject("ExploreProgress");
		ui.SetActive(false);
		UIExploreProgressControl screen = ui.AddComponent<UIExploreProgressControl>();
		screen.questWus = Child(ui, "Quest").AddComponent<WalnutUiStructure>();
		At(screen.questWus.gameObject, "FrameFinished", "FrameUnFinished", "free", "unfinishedIcon");
		Add<UILabel>(screen.questWus.gameObject, "Progress", "unfinishedDialog", "finishedDialog", "unfinishedName", "finishedName");
		screen.Progress_2_Loot = Child(ui, "Loot");
		screen.resGrid = Child(screen.Progress_2_Loot, "ResGrid").AddComponent<UIGrid>();
		screen.coinIcon = At(screen.resGrid.gameObject, "Coin/Up", "Coin");
		screen.metalIcon = At(screen.resGrid.gameObject, "Metal/Up", "Metal");
		Add<UILabel>(screen.resGrid.gameObject, "Coin/Num", "Metal/Num");
		GameObject items = Child(screen.Progress_2_Loot, "Items");
		items.AddComponent<UIDraggablePanel>();
		screen.itemGrid = Child(items, "Grid").AddComponent<UIGrid>();
		screen.itemInst = Child(screen.itemGrid.gameObject, "Item");
		screen.itemInst.AddComponent<UIButtonMessage>();
		screen.exploreFinishedIcon = At(ui, "Finished/Icon");
		screen.exploreFinishedBtn = Child(ui, "FinishedButton");
		screen.exploreFinishedShining = Child(ui, "FinishedShining");
		screen.retreatWarning = Child(ui, "RetreatWarning");
		screen.retreatWarning.SetActive(false);
		screen.cancelBtn = Child(ui, "Cancel");
		screen.retreatBtn = Child(ui, "Retreat");
		screen.failBtn = Child(ui, "Fail");
		screen.winBtn = Child(ui, "Win");
		screen.maidIcon = Child(ui, "Maid").AddComponent<UISprite>();
		screen.lordExpIcons = screen.armyExpIcons = screen.lordExpVipIcons = screen.armyExpVipIcons = screen.resourceVipIcons = new GameObject[0];
		UIManager.Active.m_groupList.Add(new UIManager.UIGroup { id = UIInfo.UI_PVE_Quit, rootObjList = { ui } });
		return screen;
	}

	// The PvE screen's retreat, while my army still stands on map 7401, opens the explore's quit screen (window 20, as the
	// screen closes itself) with its retreat button; the retreat and its confirm ("quit") take the player back to his
	// territory (template 2: SlgDesertDay).
	[Fact]
	public void ThePveScreensRetreatOpensTheQuitScreenWhoseConfirmReturnsToTheTerritory()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 7101) }, Army(1, 0, 7201, 20, 0, Hero(7204, 100)));
		LobbyNetworkManager.playerArmyTroop.FromSFSArray(Arr(Troop(21, 7201)));
		StartupStage.GlobalUi().enabled = false;
		UiPVEManager screen = EnterPveMap();
		UIExploreProgressControl progress = BuildProgressScreen();

		screen.OnRetreat(string.Empty);

		Assert.True(progress.gameObject.activeSelf);
		Assert.True(progress.retreatBtn.activeSelf);
		Assert.False(progress.winBtn.activeSelf);
		Assert.False(progress.failBtn.activeSelf);
		progress.OnRetreat();
		Assert.True(progress.retreatWarning.activeSelf);
		SwitchScene(() => progress.OnConfirmQuit("quit"));
		Assert.True(SlgManager.IsInSelfMode());
		Assert.Equal("SlgDesertDay", UiLoading.LOAD_SCENE_NAME);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
