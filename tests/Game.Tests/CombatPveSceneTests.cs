using System.Collections.Generic;
using System.Reflection;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// J26 PvE exploration: the atlas a PvE map belongs to, the PvE screen, the drops of an explore
public class CombatPveSceneTests : CombatTest
{
	// MapAtlas row 11: the PvE atlas "Greenwood Pass" (language 9351) whose one map is 7401.
	const int PveAtlas = 11;
	const int PveMap = 7401;
	// Map 9301, whose node file ships (StartupMapTests), entered as a PvE map of the atlas (map 7401's
	// template has no scene to enter).
	const int NodeMap = 9301;
	// Unit_Attribute 7201 (melee) and 7203 (archer) name DB_ArmyTroop_Save 7201: troop type KNIGHT.
	const int Melee = 7201;
	const int Archer = 7203;
	const int HeroUnit = 7204;

	readonly PlayerGuild savedGuild = LobbyNetworkManager.playerGuild;
	readonly ServerGuildData savedGuildData = LobbyNetworkManager.serverGuildData;

	public CombatPveSceneTests()
	{
		LobbyNetworkManager.playerGuild = new PlayerGuild();
		LobbyNetworkManager.serverGuildData = new ServerGuildData();
	}

	public override void Dispose()
	{
		LobbyNetworkManager.playerGuild = savedGuild;
		LobbyNetworkManager.serverGuildData = savedGuildData;
		UiPVEManager.Active = null;
		UiSlgBaseManager.Active = null;
		UIWorldMapManager.Active = null;
		UIManager.Active = null;
		base.Dispose();
	}

	/// <summary>
	/// The PvE screen as its prefab wires it, standing disabled (its Update drives widgets only the prefab
	/// animates): each widget field a plain part (buttons with their collider and animation), four army slots
	/// in a grid, and the result tip's resource label, whose prefab text is the format "+{1} {0}".
	/// </summary>
	static UiPVEManager PveScreen()
	{
		new GameObject("UIManager").AddComponent<UIManager>();
		GameObject go = new GameObject("UiPVEManager");
		go.SetActive(false);
		UiPVEManager screen = go.AddComponent<UiPVEManager>();
		screen.enabled = false;
		foreach (FieldInfo field in typeof(UiPVEManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(GameObject))
			{
				GameObject part = Child(go, field.Name);
				part.AddComponent<BoxCollider>();
				part.AddComponent<Animation>();
				field.SetValue(screen, part);
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
			{
				field.SetValue(screen, Child(go, field.Name).AddComponent(field.FieldType));
			}
		}
		// The right-hand buttons' grid.
		go.AddComponent<UIGrid>();
		go.AddComponent<Animation>();
		GameObject armies = Child(go, "ArmyGrid");
		armies.AddComponent<UIGrid>();
		armies.AddComponent<BoxCollider>();
		screen.UIArmyList = new List<UICheckbox>();
		for (int i = 0; i < 4; i++)
		{
			GameObject slot = Child(armies, "Army" + i);
			foreach (string part in new[] { "Default", "Selected", "Lead", "Locked" })
			{
				Child(slot, part);
			}
			screen.UIArmyList.Add(slot.AddComponent<UICheckbox>());
		}
		Child(screen.m_gainRes, "Label").AddComponent<UILabel>().text = "+{1} {0}";
		Child(screen.m_gainRes, "Sprite").AddComponent<UISprite>();
		go.SetActive(true);
		UiPVEManager.Active = screen;
		return screen;
	}

	/// <summary>The world map, on which the player picked that atlas.</summary>
	static void WorldMap(int atlasId)
	{
		GameObject go = new GameObject("UIWorldMapManager");
		UIWorldMapManager map = go.AddComponent<UIWorldMapManager>();
		map.enabled = false;
		map.curMapAtlasID = atlasId;
	}

	/// <summary>The server's PvE entry reply for that map of that atlas; its scene switch stops at the loading screen.</summary>
	static void PveEntry(int mapId, int atlasId)
	{
		SFSObject entry = new SFSObject();
		entry.PutBool("IsOk", true);
		entry.PutInt("mapid", mapId);
		entry.PutInt("atlasId", atlasId);
		Reply("Sc_Pve_Entry_Map", entry);
		Assert.Contains("GlobalFunction.LoadScene", Assert.Single(EngineLoop.Exceptions).StackTrace);
		EngineLoop.Exceptions.Clear();
	}

	/// <summary>Membership of a guild, as the guild info reply brings it, with the player as its member.</summary>
	static void JoinGuild()
	{
		SFSObject me = new SFSObject();
		me.PutUtfString("uuid", LobbyNetworkManager.playerInfo.GetUUID());
		me.PutUtfString("name", "Me");
		me.PutInt("rank", 0);
		me.PutUtfString("onlineStatus", "");
		SFSObject guild = new SFSObject();
		guild.PutInt("id", 7);
		guild.PutUtfString("name", "Wolves");
		guild.PutInt("status", (int)GameDefineGuild.GuildStatus.Normal);
		guild.PutInt("isNormal", 1);
		guild.PutSFSArray("playerDataList", Arr(me));
		SFSObject membership = new SFSObject();
		membership.PutInt("guildStatus", (int)GameDefineGuild.PlayerGuildStatus.AlreadyHave);
		membership.PutInt("guildId", 7);
		membership.PutUtfString("guildName", "Wolves");
		SFSObject reply = new SFSObject();
		reply.PutSFSObject("guilddata", guild);
		reply.PutSFSObject("playerGuild", membership);
		Reply("Sc_g_UpdatePlayerGuildInfo", reply);
	}

	// The world map shows atlas 11 as a PvE atlas and picks its map 7401 for a player who may enter it
	// (hero level 10, transfer level 2 and flag 1, lord level 15).
	[Fact]
	public void TheAtlasPutsItsMapOnTheWorldMapsPveSide()
	{
		Tab_MapAtlas row = TableManager.GetMapAtlasByID(PveAtlas);
		Assert.Equal((int)MapAtlas.ATLAS_TYPE.PVE, row.AtlasType);
		Assert.Equal("Greenwood Pass", Global.GetString(row.Name));
		Assert.True(WorldMapManager.CheckPVEMapAtlasConfigValid(row));

		// The atlas entry the world map builds from the row, from its PvE item prefab.
		GameObject pveItem = new GameObject("PveItem");
		pveItem.AddComponent<WalnutUiStructure>();
		Child(pveItem, "Enable_Obj").AddComponent<UIButtonMessage>();
		Child(pveItem, "Disable_Obj").AddComponent<UIButtonMessage>();
		MapAtlas atlas = new GameObject("Atlas").AddComponent<MapAtlas>();
		atlas.id = PveAtlas;
		atlas.InitMapList(pveItem, null);

		Assert.Equal(MapAtlas.ATLAS_TYPE.PVE, atlas.GetAtlasType());
		Assert.Equal(new List<int> { PveMap }, atlas.mapList);
		Assert.Equal(10, atlas.minLordLv);
		Assert.Equal("11", atlas.wus.GetObj<UIButtonMessage>("Enable_Obj").strParam);

		SFSObject lord = new SFSObject();
		lord.PutInt("lordLv", 15);
		LobbyNetworkManager.playerInfo.FromSFSObject(lord);
		Assert.True(WorldMapManager.CheckPVEMapAtlasPlayerValid(row));
		Assert.Equal(PveMap, atlas.GetRandomMap(10, 2, 1));
		Assert.True(WorldMapManager.CheckPVEMaps(PveAtlas, 10, 2, 1));
		Assert.Equal(0, atlas.GetRandomMap(9, 2, 1));
		Assert.False(WorldMapManager.CheckPVEMaps(PveAtlas, 9, 2, 1));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Opening the PvE screen on a map of atlas 11 tells the guild the player explores there:
	// status 19400 with the atlas's name.
	[Fact]
	public void OpeningThePveScreenTellsTheGuildWhichAtlasIsExplored()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 7101) }, Army(1, 3, Melee, 20, 0, Hero(HeroUnit)));
		JoinGuild();
		WorldMap(PveAtlas);
		PveEntry(NodeMap, PveAtlas);
		Assert.True(SlgManager.IsInPvEMode());

		PveScreen().InitUIData(0, 0);

		ServerGuildPlayerData me = LobbyNetworkManager.serverGuildData.GetPlayerDataByUuid(LobbyNetworkManager.playerInfo.GetUUID());
		Assert.Equal("19400|9351", me.onlineStatus);
		Assert.Equal("Greenwood Pass", Global.GetString(9351));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// The explore brief counts the armies' troops by the troop type of their saved troop (KNIGHT for the
	// melee and archer units alike), before and after each drop.
	[Fact]
	public void ADropOfAnExploreCountsTheArmiesTroopsByTheirSavedType()
	{
		Login();
		GotoTerritory(new[] { Foothold(3, 7101) }, Army(1, 3, Melee, 20, 0, Hero(HeroUnit)), Army(2, 0, Archer, 15, 0, Hero(HeroUnit)));
		PveEntry(NodeMap, PveAtlas);
		new GameObject("SlgGame").AddComponent<SlgGame>();
		EngineLoop.Tick();
		Assert.Equal(2, SlgManager.FindMySelfArmy().Count);
		// The open PvE screen, which the explore's end updates (its opening draws army widgets only the prefab has).
		UiSlgBaseManager.Active = PveScreen();
		SlgManager.InitExploreResData();
		Assert.Equal(35, SlgManager.exploreResData.troopList[Global.TROOP_TYPE.KNIGHT]);

		SFSObject drop = new SFSObject();
		drop.PutBool("IsOk", true);
		drop.PutInt("tableId", 0);
		drop.PutInt("fId", 1);
		drop.PutIntArray("resId", new[] { (int)PlayerRes.RES_TYPE.WOOD });
		drop.PutIntArray("resNum", new[] { 200 });
		drop.PutIntArray("itemId", new int[0]);
		drop.PutIntArray("itemNum", new int[0]);
		Reply("Sc_Gain_Drop_Finshed", drop);

		Assert.Equal(200, SlgManager.exploreResData.resList[PlayerRes.RES_TYPE.WOOD]);
		Assert.Equal(35, SlgManager.exploreResData.troopList[Global.TROOP_TYPE.KNIGHT]);
		Assert.Equal(0, SlgManager.exploreResData.troopChangeList[Global.TROOP_TYPE.KNIGHT]);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Each resource an explore drops pops up in turn, named after its ResourcesSetting row.
	[Fact]
	public void TheDropTipNamesEachResourceInTurn()
	{
		SlgManager.SetSlgMode(SlgManager.SlgMode.Network_PVE_Mode);
		UiPVEManager screen = PveScreen();
		// The sound manager reads its clip lists at its start.
		EngineLoop.Tick();
		UILabel tip = screen.m_gainRes.transform.FindChild("Label").GetComponent<UILabel>();
		SlgManager.SetResultParam(new Dictionary<int, int> { { 3, 200 }, { 10, 5 }, { 1, 40 } }, new Dictionary<int, int>(), new List<EquipItem>());

		SlgManager.DoNextResTip();
		Assert.True(screen.m_gainRes.activeSelf);
		Assert.Equal("+200 Wood", tip.text);

		tip.text = "+{1} {0}";
		SlgManager.DoNextResTip();
		Assert.Equal("+5 Soul gems", tip.text);

		tip.text = "+{1} {0}";
		SlgManager.DoNextResTip();
		Assert.Equal("+40 Gold", tip.text);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
