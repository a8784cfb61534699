using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Map node data
// PvE: atlas 11 -> Map 7401 -> MapTemplet 7301 (SLGSence 7401) -> MapInfo 7401 "GreenwoodPass" ->
// Table/public/mapInfo/GreenwoodPass.txt (3 nodes in a line: my force's entrance 1 (Location 7401), the enemy's 2 and 3).
// NvN: Map 9301 -> MapTemplet 9301 (the desert scene) -> MapInfo 9301 "StartupMap" -> Table/public/mapInfo/StartupMap.txt
// (3 nodes).
public class StartupMapTests : CombatTest
{
	const int MapId = 9301;
	const int Atlas = 9301;
	const int PveMap = 7401;
	const int PveAtlas = 11;

	public override void Dispose()
	{
		SlgManager.IS_NVN_MAP = false;
		SlgManager.NVN_MAP_ATLARS = 0;
		SlgManager.NVN_MAP_WARINDEX = 0;
		NetworkNVN.serverNvnInfo.ClearServerNvnInfo();
		StartupStage.Forget();
		base.Dispose();
	}

	static NwFoothold Node(int id)
	{
		return SlgManager.FindFhDataById(id);
	}

	/// <summary>
	/// The server's reply that switches to a map, then the start of the map scene's SlgGame, which loads the map,
	/// with the PvE maps' screen. The switch needs the loading screen, which only a scene supplies: the handler
	/// stops there.
	/// </summary>
	static void EnterMap(string cmd, ISFSObject reply)
	{
		Reply(cmd, reply);
		Assert.Contains("GlobalFunction.LoadScene", Assert.Single(EngineLoop.Exceptions).StackTrace);
		EngineLoop.Exceptions.Clear();
		BuildMapScreen<UiPVEManager>();
		new GameObject("SlgGame").AddComponent<SlgGame>();
		EngineLoop.Tick();
	}

	/// <summary>The server's accepted entry into the PvE map.</summary>
	static SFSObject PveEntry()
	{
		SFSObject entry = new SFSObject();
		entry.PutBool("IsOk", true);
		entry.PutInt("mapid", PveMap);
		entry.PutInt("atlasId", PveAtlas);
		return entry;
	}

	[Fact]
	public void MapNodesAreReadFromTheMapInfoFileTheTablesName()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 7101) }, Army(1, 3, 7201, 20, 0, Hero(7204)), Army(2, 0, 7201, 20, 0, Hero(7204)));

		EnterMap("Sc_Pve_Entry_Map", PveEntry());

		Assert.True(SlgManager.IsInPvEMode());
		Assert.Equal(new byte[] { 1, 2, 3 }, SlgManager.GetFootholdList().ConvertAll(fh => fh.m_id));
		NwFoothold first = Node(1);
		Assert.Equal(Global.FthOwnerType.Forces_1, first.m_defaultOwnerType);
		Assert.Equal(7401, first.m_currentBuildId);
		Assert.Equal(new byte[] { 2 }, first.m_linkFT);
		NwFoothold second = Node(2);
		Assert.Equal(Global.FthOwnerType.Forces_2, second.m_currentOwnerType);
		Assert.Equal(7402, second.m_defaultBuildId);
		Assert.True(second.m_operatActive && second.m_pathActive);
		Assert.Equal(new[] { 20f, 0f, 0f, 0f, 0f, 0f }, new[] { second.m_pX, second.m_pY, second.m_pZ, second.m_rX, second.m_rY, second.m_rZ });
		Assert.Equal(new byte[] { 1, 3 }, second.m_linkFT);
		// The entrance of my force is the node whose location says so.
		Assert.Same(first, SlgManager.GetEntranceFh(Global.FthOwnerType.Forces_1));
		// My armies come onto the map on the force the entry gave, on no node: the territory node that army 1 was
		// saved on is not the PvE map's node 3 of that id.
		Assert.Equal(Global.FthOwnerType.Forces_1, SlgManager.GetMyForcesId());
		Assert.Equal(new byte[] { 1, 2 }, SlgManager.FindMySelfArmy().ConvertAll(a => a.m_armyId));
		Assert.All(SlgManager.FindMySelfArmy(), a => Assert.NotNull(a.m_clientPlayer));
		Assert.All(SlgManager.FindMySelfArmy(), a => Assert.Equal(0, a.m_curFhId));
		Assert.Empty(SlgManager.FindArmyListInFh(3));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// A battle and the return from it switch no mode: the map that the mode holds stays, with the node taken before
	// the battle, and each army once, with an object in the scene it returns to.
	[Fact]
	public void AReturnFromABattleKeepsTheMapAndEachArmyOnce()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 7101) }, Army(1, 0, 7201, 20, 0, Hero(7204)), Army(2, 0, 7201, 20, 0, Hero(7204)));
		EnterMap("Sc_Pve_Entry_Map", PveEntry());
		SlgGame.Active.ChangeFootholdForce(2, (int)Global.FthOwnerType.Forces_1);
		BuildBattleStartObjects();

		FightBossRush(1);
		SwitchScene(SlgManager.SpawnerGotoSlgMap);
		new GameObject("SlgGame").AddComponent<SlgGame>();
		EngineLoop.Tick();

		Assert.True(SlgManager.IsInPvEMode());
		Assert.Equal(Global.FthOwnerType.Forces_1, Node(2).m_currentOwnerType);
		List<NwSlgArmy> armies = SlgManager.FindMySelfArmy();
		Assert.Equal(new byte[] { 1, 2 }, armies.ConvertAll(a => a.m_armyId));
		Assert.All(armies, a => Assert.True(a.m_clientPlayer != null));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Back from a PvE map with the tutorial finished, the territory screen's start opens the world map (window 9) on
	// the portal (BuildingBase row 7107, kind 1031) instead of the territory.
	[Fact]
	public void BackFromAPveMapTheTerritoryScreenOpensTheWorldMapThroughThePortal()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 7101), Foothold(5, 7107) });
		EnterMap("Sc_Pve_Entry_Map", PveEntry());
		SwitchScene(() => ((UiPVEManager)UiSlgBaseManager.Active).OnRestore(string.Empty));
		UiSlgManager territory = BuildMapScreen<UiSlgManager>();
		TerritoryScreenStartParts(territory);
		StartMapScene();
		GameObject worldMap = new GameObject("WorldMap");
		worldMap.SetActive(false);
		HoldWindow(9, worldMap);

		territory.InitUIData(0, 0);

		Assert.True(worldMap.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// An NvN war in its exploring state (2) is played on the PvE scene of its map.
	[Fact]
	public void NvnMapTakesTheCurrentOwnersTheServerReported()
	{
		Login();
		NetworkNVN.serverNvnInfo.AddServerNvnInfo(new NwServerNvnInfo { m_mapatlas = Atlas });
		SFSArray owners = new SFSArray();
		owners.AddSFSObject(NodeInfo(2, 4));
		owners.AddSFSObject(NodeInfo(3, 0));
		SFSObject entry = new SFSObject();
		entry.PutBool("IsOK", true);
		entry.PutInt("atlarsId", Atlas);
		entry.PutInt("froceId", 3);
		entry.PutInt("warIndex", 1);
		entry.PutInt("state", 2);
		entry.PutInt("mapId", MapId);
		entry.PutSFSArray("nodeInfo", owners);

		EnterMap("Sc_nvn_Goto_Battle_Ok", entry);

		Assert.Equal(Global.FthOwnerType.Forces_1, Node(1).m_currentOwnerType);
		Assert.Equal(Global.FthOwnerType.Forces_4, Node(2).m_currentOwnerType);
		Assert.Equal(Global.FthOwnerType.Forces_0, Node(3).m_currentOwnerType);
		Assert.Equal(Global.FthOwnerType.Forces_3, Node(3).m_defaultOwnerType);
		Assert.Equal(Global.FthOwnerType.Forces_3, SlgManager.GetMyForcesId());
		Assert.Empty(EngineLoop.Exceptions);
	}

	static ISFSObject NodeInfo(int node, int force)
	{
		SFSObject info = new SFSObject();
		info.PutInt("atlasId", Atlas);
		info.PutInt("nodeId", node);
		info.PutInt("forceId", force);
		info.PutIntArray("forceOcpValue", new int[Global.MaxForceNum]);
		info.PutIntArray("forceFightValue", new int[Global.MaxForceNum]);
		return info;
	}
}
