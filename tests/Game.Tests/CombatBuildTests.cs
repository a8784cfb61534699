/*
 * Tests of node build operations on the player's own territory. The build bar opens the build
 * operator, and the LobbyNetworkManager send calls post rebuild, level-up, break-out and switch
 * requests. Each test logs in and enters a territory built from foothold objects, then checks the
 * recorded requests. It feeds server replies through Reply and checks two copies of each foothold:
 * the city's record (playerCity) and the map's data (SlgManager). Most tests end by asserting that
 * the engine loop caught no exceptions.
 */
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Node build operations
public class CombatBuildTests : CombatTest
{
	// BuildingBase row 7103: the city (kind 1011). BuildingBase rows 7101, a plain node, on which an infirmary
	// can be built, and 7102, the infirmary, which levels up to 7105 and is demolished back to the node.
	const int City = 7103;
	const int Node = 7101;
	const int Infirmary = 7102;

	/// <summary>A cost slot of the operator: its icon and number.</summary>
	static GameObject CostSlot(GameObject grid, string name)
	{
		// Each cost slot gets an Icon sprite, a Num label and a bare Icon_VIP child under its
		// name; both panels build their three resource slots this way.
		GameObject slot = Child(grid, name);
		Child(slot, "Icon").AddComponent<UISprite>();
		Child(slot, "Num").AddComponent<UILabel>();
		Child(slot, "Icon_VIP");
		return slot;
	}

	/// <summary>
	/// The build operator, the UI manager's window, as its prefab is wired: the break-out, rebuild and upgrade
	/// panels with their labels, model anchors, cost slots, requirement and achievement rows and buttons, the
	/// demolish effect, the 3D list's root and drag camera. The UI manager loads it active, so its Awake
	/// publishes it, and keeps it hidden.
	/// </summary>
	static UiSlgBuildManager BuildOperator()
	{
		// The operator's fields are filled only after AddComponent, so they are still unset while
		// its Awake runs.
		GameObject root = new GameObject("BuildOperator");
		UiSlgBuildManager op = root.AddComponent<UiSlgBuildManager>();
		op.BreakOutObj = Child(root, "BreakOut");
		op.BuildObj = Child(root, "Build");
		op.UpgradeObj = Child(root, "Upgrade");
		op.BuildPreListObj = Child(root, "BuildPreList");
		// The 3D list's root carries a UIRoot; its ShowList and DragCamera are parented under it
		// further down.
		op.BuildPreListObj.AddComponent<UIRoot>();
		op.DemolishEffect = Child(root, "DemolishEffect");
		op.BreakOut_Level = Child(op.BreakOutObj, "Level").AddComponent<UILabel>();
		op.BreakOut_Name = Child(op.BreakOutObj, "Name").AddComponent<UILabel>();
		op.BreakOut_Model = Child(op.BreakOutObj, "Model");
		op.BreakOut_Model_After = Child(op.BreakOutObj, "ModelAfter");

		GameObject achievements = Child(root, "Achievements");
		achievements.AddComponent<UIGrid>();
		op.Archievement_1_Panle = Child(achievements, "Achievement1");
		op.Archievement_2_Panle = Child(achievements, "Achievement2");

		op.Upgrad_CurLevel = Child(op.UpgradeObj, "CurLevel").AddComponent<UILabel>();
		op.Upgrad_NextLevel = Child(op.UpgradeObj, "NextLevel").AddComponent<UILabel>();
		op.Upgrad_Name = Child(op.UpgradeObj, "Name").AddComponent<UILabel>();
		op.Upgrad_PreLv1 = Child(Child(op.UpgradeObj, "Pre1"), "Level").AddComponent<UILabel>();
		op.Upgrad_PreLv2 = Child(Child(op.UpgradeObj, "Pre2"), "Level").AddComponent<UILabel>();
		op.Upgrad_LordLvlFlag = Child(op.UpgradeObj, "LordLevel");
		GameObject upgradeCosts = Child(op.UpgradeObj, "Costs");
		upgradeCosts.AddComponent<UIGrid>();
		op.Upgrad_RES1 = CostSlot(upgradeCosts, "RES1");
		op.Upgrad_RES2 = CostSlot(upgradeCosts, "RES2");
		op.Upgrad_RES3 = CostSlot(upgradeCosts, "RES3");
		op.Upgrad_Production = Child(op.UpgradeObj, "Production");
		op.Upgrad_Storage = Child(op.UpgradeObj, "Storage");
		op.Upgrad_AllStorage1 = Child(op.UpgradeObj, "AllStorage1");
		op.Upgrad_AllStorage2 = Child(op.UpgradeObj, "AllStorage2");
		op.Upgrad_AllStorage3 = Child(op.UpgradeObj, "AllStorage3");
		op.Upgrad_AllStorage4 = Child(op.UpgradeObj, "AllStorage4");
		op.Upgrad_ProductionBuff = Child(op.UpgradeObj, "ProductionBuff");
		op.Upgrad_Tips = Child(op.UpgradeObj, "Tips").AddComponent<UIGrid>();
		op.Upgrad_OK = Child(op.UpgradeObj, "OK");
		op.Upgrad_NO = Child(op.UpgradeObj, "NO");
		op.Upgrad_CD_VIP = Child(op.UpgradeObj, "CDVip");
		op.Upgrad_CD_Grid = Child(op.UpgradeObj, "CD").AddComponent<UIGrid>();
		op.Upgrad_ShowSelfMode = Child(op.UpgradeObj, "SelfModel");
		op.Upgrad_ShowPreMode1 = Child(op.UpgradeObj, "PreModel1");
		op.Upgrad_ShowPreMode2 = Child(op.UpgradeObj, "PreModel2");

		op.Rebuild_Warning = Child(op.BuildObj, "Warning");
		op.Panel_Building_Description = Child(Child(op.BuildObj, "Description"), "Label").AddComponent<UILabel>();
		op.Panel_Building_Requirement = Child(op.BuildObj, "Requirement");
		op.Rebuild_BuildLevelBG = Child(op.BuildObj, "LevelBG");
		op.Rebuild_Level = Child(op.BuildObj, "Level").AddComponent<UILabel>();
		op.Rebuild_Name = Child(op.BuildObj, "Name").AddComponent<UILabel>();
		op.Rebuild_TargetName = Child(op.BuildObj, "TargetName").AddComponent<UILabel>();
		op.Rebuild_SelectContent = Child(op.BuildObj, "SelectContent").AddComponent<UILabel>();
		op.Rebuild_LimitUnlock = Child(op.BuildObj, "LimitUnlock").AddComponent<UILabel>();
		GameObject limits = Child(op.BuildObj, "Limits");
		limits.AddComponent<UIGrid>();
		op.Rebuild_Limit = Child(Child(limits, "Limit"), "Label").AddComponent<UILabel>();
		GameObject rebuildCosts = Child(op.BuildObj, "Costs");
		rebuildCosts.AddComponent<UIGrid>();
		op.Rebuild_RES1 = CostSlot(rebuildCosts, "RES1");
		op.Rebuild_RES2 = CostSlot(rebuildCosts, "RES2");
		op.Rebuild_RES3 = CostSlot(rebuildCosts, "RES3");
		op.Rebuild_BUTTON_OK = Child(op.BuildObj, "OK");
		op.Rebuild_BUTTON_NO = Child(op.BuildObj, "NO");
		op.Rebuild_BUTTON_CLOSE = Child(op.BuildObj, "Close");
		op.Rebuild_BUTTON_CLOSE.AddComponent<BoxCollider>();
		op.Rebuild_ShowList = Child(op.BuildPreListObj, "ShowList");
		op.Rebuild_CD_VIP = Child(op.BuildObj, "CDVip");
		op.Rebuild_CD_Grid = Child(op.BuildObj, "CD").AddComponent<UIGrid>();
		op.Rebuild_Model = Child(op.BuildObj, "Model");
		op.DragCamera = Child(op.BuildPreListObj, "DragCamera").AddComponent<UIDraggableCamera>();
		// The root is switched off before it is registered, so the window starts hidden and only
		// the bar's buttons show it.
		root.SetActive(false);

		// Registering the root under BUILDOPERATER lets UIManager report the operator's
		// visibility, which the tests assert after each bar button.
		HoldWindow(UIInfo.BUILDOPERATER, root);
		return op;
	}

	// On the old city the build bar opens the build operator for the chosen foothold: rebuild on a node,
	// break-out and level-up on an infirmary. The operator's level-up plays effect sequence 4, whose operator
	// changes the foothold and sends the level-up.
	[Fact]
	public void TheBuildBarOpensTheOperatorWhoseLevelUpIsSent()
	{
		Login();
		ISFSObject infirmary = Foothold(3, Infirmary);
		// The infirmary foothold's dbid is the node row, which the constants above name as the row
		// an infirmary is demolished back to.
		infirmary.PutInt("dbid", Node);
		EnterTerritory(1, new[] { Foothold(1, City), Foothold(2, Node), infirmary });
		// The builder time, overdue since the login snapshot, fills a point a frame to the lord level's (10) craftsman power.
		EngineLoop.RunFrames(5);
		// The operator is created only after the frames have run and just before the bar is used.
		UiSlgBuildManager op = BuildOperator();
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, 500);
		UiSlgManager bar = UiSlgManager.Active;

		SlgGame.Active.SelectClientFootHold(SlgGame.Active.FindFhWithID(2));
		// Foothold 2 holds the plain node, so the rebuild button opens the Build state with the
		// infirmary as its target.
		bar.OnButtonReBuild(string.Empty);
		Assert.Equal(UiSlgBuildManager.State.Build, UiSlgBuildManager.GetState());
		Assert.True(UIManager.Active.IsUiActive(UIInfo.BUILDOPERATER));
		Assert.Equal("Infirmary", op.Rebuild_TargetName.text);
		// The operator is closed before each bar button so the next button reopens it in its own
		// state.
		op.CloseUI();

		SlgGame.Active.SelectClientFootHold(SlgGame.Active.FindFhWithID(3));
		bar.OnButtonBackout(string.Empty);
		Assert.Equal(UiSlgBuildManager.State.BreakOut, UiSlgBuildManager.GetState());
		Assert.True(UIManager.Active.IsUiActive(UIInfo.BUILDOPERATER));
		op.CloseUI();

		// Foothold 3 is still selected, so the level-up button acts on the infirmary.
		bar.OnButtonLevelUp();
		Assert.Equal(UiSlgBuildManager.State.Upgrade, UiSlgBuildManager.GetState());
		// The frames use a step of 0.1, as in the frames after OnUpgrade that play the effect
		// sequence.
		EngineLoop.RunFrames(2, 0.1f);
		op.OnUpgrade();
		EngineLoop.RunFrames(2, 0.1f);

		// SentOnce asserts a single level-up request; the map's foothold already holds 7105
		// although no reply is fed.
		ISFSObject sent = SentOnce("Cs_City_Levelup");
		Assert.Equal((byte)3, sent.GetByte("fid"));
		Assert.Equal(7105, sent.GetInt("bid"));
		Assert.Equal(7105, SlgManager.FindFhDataById(3).m_currentBuildId);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The build screens send the city foothold, which the territory scene's start names, as the core.
	[Fact]
	public void RebuildIsSentAndTheServersReplyChangesTheFootholdAndResources()
	{
		Login();
		EnterTerritory(Foothold(1, City), Foothold(3, 100));

		// Passing TerrCoreBuildId as the core sends the city foothold's id, 1, as cid; the two
		// trailing arguments go out as the bytes pid1 and pid2.
		LobbyNetworkManager.SendRebuildFoothold(3, 200, LobbyNetworkManager.TerrCoreBuildId, 2, 4);

		ISFSObject sent = SentOnce("Cs_City_Rebuild");
		Assert.Equal((byte)3, sent.GetByte("fid"));
		Assert.Equal(200, sent.GetInt("bid"));
		Assert.Equal((byte)1, sent.GetByte("cid"));
		Assert.Equal((byte)2, sent.GetByte("pid1"));
		Assert.Equal((byte)4, sent.GetByte("pid2"));
		// isBuilding stays set from the request until the server's reply arrives.
		Assert.True(SlgManager.isBuilding);

		// The reply carries the foothold id as a byte and the new building as a short, plus the
		// function object and the player's resources.
		SFSObject reply = new SFSObject();
		reply.PutByte("fid", 3);
		reply.PutShort("bid", 200);
		NwFoothold function = new NwFoothold();
		function.FunctionDefaultId = 7;
		reply.PutSFSObject("fhf", function.ToFunctionSFSObject());
		// Res(0, 500, 60) is read back below as 500 gold and 60 stone.
		reply.PutSFSObject("pRes", Res(0, 500, 60));
		Reply("Sc_City_Rebuild_Ok", reply);

		// The reply clears isBuilding and writes the new building into both copies;
		// FunctionDefaultId 7 comes from the fhf object.
		Assert.False(SlgManager.isBuilding);
		Assert.Equal(200, LobbyNetworkManager.playerCity.GetFootholdInfoById(3).m_currentBuildId);
		Assert.Equal(7, LobbyNetworkManager.playerCity.GetFootholdInfoById(3).FunctionDefaultId);
		Assert.Equal(200, SlgManager.FindFhDataById(3).m_currentBuildId);
		Assert.Equal(500, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		Assert.Equal(60, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.STONE));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A building that brings a troop the player has not had yet: the rebuild reply's troop joins the list.
	[Fact]
	public void ARebuildReplyAddsTheNewTroopItCarries()
	{
		Login();
		EnterTerritory(Foothold(1, City), Foothold(3, 100));
		LobbyNetworkManager.SendRebuildFoothold(3, 200, LobbyNetworkManager.TerrCoreBuildId, 2, 4);

		// The troop object uses id 2, which the player has not had; its uaid 7201 becomes the
		// troop's unit attribute id once the reply is handled.
		SFSObject troop = new SFSObject();
		troop.PutByte("id", 2);
		troop.PutByte("en", 1);
		troop.PutShort("trid", 3);
		troop.PutShort("uaid", 7201);
		SFSObject reply = new SFSObject();
		reply.PutByte("fid", 3);
		reply.PutShort("bid", 200);
		reply.PutSFSObject("fhf", new NwFoothold().ToFunctionSFSObject());
		reply.PutSFSObject("pRes", Res(0, 500, 60));
		reply.PutSFSObject("armyTroop", troop);
		Reply("Sc_City_Rebuild_Ok", reply);

		Assert.Equal(7201, LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(2).m_UnitAttributeid);
		Assert.Equal(200, SlgManager.FindFhDataById(3).m_currentBuildId);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// The PVE mode is set after the territory is entered, and the five build sends that follow
	/// must not reach the server.
	/// </summary>
	[Fact]
	public void BuildOperationsAreOnlySentOnTheOwnTerritory()
	{
		Login();
		EnterTerritory(Foothold(3, 100));
		SlgManager.SetSlgMode(SlgManager.SlgMode.Network_PVE_Mode);

		LobbyNetworkManager.SendRebuildFoothold(3, 200, 1, 2, 4);
		LobbyNetworkManager.SendLevelUpFoothold(3, 200, 1, 2, 4);
		LobbyNetworkManager.SendBreakOutFoothold(3);
		LobbyNetworkManager.SendChangeFootholdOperate(3, false);
		LobbyNetworkManager.SendChangeFootholdPath(3, false);

		// A tick runs before the check so that any queued request would already be recorded.
		EngineLoop.Tick();
		Assert.Empty(StandInServer.ExtensionRequests);
		Assert.False(SlgManager.isBuilding);
	}

	/// <summary>
	/// Foothold 5 enters with both its operate (oa) and path (pa) switches off.
	/// </summary>
	[Fact]
	public void SwitchingANodeOnIsAppliedAtOnceButSwitchingItOffWaitsForTheServer()
	{
		Login();
		ISFSObject off = Foothold(5, 100);
		off.PutBool("oa", false);
		off.PutBool("pa", false);
		EnterTerritory(off);
		NwFoothold city = LobbyNetworkManager.playerCity.GetFootholdInfoById(5);

		LobbyNetworkManager.SendChangeFootholdOperate(5, true);
		LobbyNetworkManager.SendChangeFootholdPath(5, true);
		Assert.True(city.m_operatActive);
		Assert.True(city.m_pathActive);

		LobbyNetworkManager.SendChangeFootholdOperate(5, false);
		LobbyNetworkManager.SendChangeFootholdPath(5, false);
		// Switching off leaves both local flags on; the requests still go out, and index 1 is the
		// second of each kind, sent with b false.
		Assert.True(city.m_operatActive);
		Assert.True(city.m_pathActive);
		Assert.False(Sent("Cs_City_Change_Operate")[1].GetBool("b"));
		Assert.False(Sent("Cs_City_Change_Path")[1].GetBool("b"));

		// Only the server's replies, with b false, turn the switches off, in the city's record and
		// on the map alike.
		SFSObject operate = new SFSObject();
		operate.PutByte("fid", 5);
		operate.PutBool("b", false);
		Reply("Sc_City_ChangeOperate_Ok", operate);
		SFSObject path = new SFSObject();
		path.PutByte("fid", 5);
		path.PutBool("b", false);
		Reply("Sc_City_ChangePath_Ok", path);

		Assert.False(city.m_operatActive);
		Assert.False(city.m_pathActive);
		Assert.False(SlgManager.FindFhDataById(5).m_operatActive);
		Assert.False(SlgManager.FindFhDataById(5).m_pathActive);
	}

	/// <summary>
	/// The level-up reply carries resources, and Res(0, 40) leaves 40 gold; the break-out reply has
	/// none and only sets building 1 on foothold 4.
	/// </summary>
	[Fact]
	public void LevelUpAndBreakOutRepliesSetTheNewBuildingOnCityAndMap()
	{
		Login();
		EnterTerritory(Foothold(3, 100), Foothold(4, 100));
		NwFoothold function = new NwFoothold();

		SFSObject levelUp = new SFSObject();
		levelUp.PutByte("fid", 3);
		levelUp.PutShort("bid", 101);
		levelUp.PutSFSObject("fhf", function.ToFunctionSFSObject());
		levelUp.PutSFSObject("pRes", Res(0, 40));
		Reply("Sc_City_Level_Ok", levelUp);

		SFSObject breakOut = new SFSObject();
		breakOut.PutByte("fid", 4);
		breakOut.PutShort("bid", 1);
		breakOut.PutSFSObject("fhf", function.ToFunctionSFSObject());
		Reply("Sc_City_Breakout_Ok", breakOut);

		Assert.Equal(101, LobbyNetworkManager.playerCity.GetFootholdInfoById(3).m_currentBuildId);
		Assert.Equal(101, SlgManager.FindFhDataById(3).m_currentBuildId);
		Assert.Equal(40, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		Assert.Equal(1, LobbyNetworkManager.playerCity.GetFootholdInfoById(4).m_currentBuildId);
		Assert.Equal(1, SlgManager.FindFhDataById(4).m_currentBuildId);
		Assert.Empty(EngineLoop.Exceptions);
	}

	/// <summary>
	/// Foothold 6 starts under Forces_2 with its operate switch off.
	/// </summary>
	[Fact]
	public void OccupierChangeSetsTheOwnerAndRecordsTheNodeOnce()
	{
		Login();
		ISFSObject node = Foothold(6, 100, Global.FthOwnerType.Forces_2);
		node.PutBool("oa", false);
		EnterTerritory(node);
		// The list of explored and occupied footholds is static, so it is cleared before the test
		// and again at its end.
		SlgManager.receivedExploreOccupyFhId.Clear();

		SFSObject reply = new SFSObject();
		reply.PutByte("fid", 6);
		reply.PutByte("forceId", (byte)Global.FthOwnerType.Forces_1);
		Reply("Sc_City_ChangeOccupier_Ok", reply);
		// The same reply is fed twice, yet the foothold's id is recorded only once.
		Reply("Sc_City_ChangeOccupier_Ok", reply);

		Assert.Equal(new byte[] { 6 }, SlgManager.receivedExploreOccupyFhId.ToArray());
		Assert.Equal(Global.FthOwnerType.Forces_1, LobbyNetworkManager.playerCity.GetFootholdInfoById(6).m_currentOwnerType);
		// The change of occupier also switches the operate flag on, although the foothold entered
		// with it off.
		Assert.True(LobbyNetworkManager.playerCity.GetFootholdInfoById(6).m_operatActive);
		Assert.Equal(Global.FthOwnerType.Forces_1, SlgManager.FindFhDataById(6).m_currentOwnerType);
		Assert.Empty(EngineLoop.Exceptions);
		SlgManager.receivedExploreOccupyFhId.Clear();
	}
}
