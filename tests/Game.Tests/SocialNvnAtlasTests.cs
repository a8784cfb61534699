using System.Collections.Generic;
using System.Reflection;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;
using Xunit;

// J42 NvN: the world war atlas 9301 ("Desert Frontier", map 9301) and the forces of its map template
// (NPCForce 9311-9313 for the players, 9314 an NPC force), as the war's judgement and the world map name them.
public class SocialNvnAtlasTests : SocialTest
{
	const int Atlas = 9301;
	const int Map = 9301;

	readonly int savedTutorial = LobbyNetworkManager.playerMisc.nvnTutorProgress;
	readonly ServerNvnInfo savedWars = NetworkNVN.serverNvnInfo;
	readonly PlayerNvnInfo savedPlayerWars = LobbyNetworkManager.playerNvnInfo;

	public SocialNvnAtlasTests()
	{
		NetworkNVN.serverNvnInfo = new ServerNvnInfo();
		LobbyNetworkManager.playerNvnInfo = new PlayerNvnInfo();
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		LogIn();
		SetPlayer("me", "Me");
		AddRemindManager();
	}

	public override void Dispose()
	{
		LobbyNetworkManager.playerMisc.nvnTutorProgress = savedTutorial;
		NetworkNVN.serverNvnInfo = savedWars;
		LobbyNetworkManager.playerNvnInfo = savedPlayerWars;
		UIChannelManager.Active = null;
		base.Dispose();
	}

	/// <summary>The chat channel's game-info lines, as the channel queues them for its panel.</summary>
	static List<string> GameInfoLines()
	{
		return (List<string>)typeof(UIChannelManager).GetField("m_queueGameInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIChannelManager.Active);
	}

	/// <summary>The chat channel, unopened, as the UI scene holds it.</summary>
	static void Channel()
	{
		GameObject go = new GameObject("Channel");
		go.SetActive(false);
		UIChannelManager.Active = go.AddComponent<UIChannelManager>();
	}

	[Fact]
	public void TheTemplateOfTheMapNamesFourForces()
	{
		Tab_MapTemplet template = TableManager.GetMapTempletByID(TableManager.GetMapByID(Map).MapTempletID);
		Assert.Equal(0, template.GetForcesbyIndex(0));
		List<int> slots = new List<int>();
		List<int> forces = new List<int>();
		GlobalFunction.GetNvnMapPlayerForceIdList(template.ID, ref slots, ref forces);
		Assert.Equal(new List<int> { 1, 2, 3, 4 }, slots);
		Assert.Equal(new List<int> { 9311, 9312, 9313, 9314 }, forces);
		Assert.Equal(new[] { "Iron Legion", "Sun Order", "Free Clans", "Sand Raiders" },
			forces.ConvertAll(f => Global.GetString(TableManager.GetNPCForceByID(f).Name)).ToArray());
		// A player may join forces 1-3 (PlayerCanUse 0); force 4 is the NPCs'.
		Assert.Equal(new[] { 0, 0, 0, 1 }, forces.ConvertAll(f => TableManager.GetNPCForceByID(f).PlayerCanUse).ToArray());
	}

	// The world map builds the atlas's entry from its NvN item prefab: a world war over map 9301.
	[Fact]
	public void TheAtlasIsAWorldWarOverItsMap()
	{
		Tab_MapAtlas row = TableManager.GetMapAtlasByID(Atlas);
		Assert.Equal((int)MapAtlas.ATLAS_TYPE.WORLD_NVN, row.AtlasType);
		Assert.Equal("Desert Frontier", Global.GetString(row.Name));
		Assert.False(WorldMapManager.CheckPVEMapAtlasConfigValid(row));

		GameObject nvnItem = new GameObject("NvnItem");
		nvnItem.AddComponent<WalnutUiStructure>();
		foreach (string part in new[] { "War_Obj", "Explore_Obj", "Lock_Obj" })
		{
			Child(nvnItem, part).AddComponent<UIButtonMessage>();
		}
		MapAtlas atlas = new GameObject("Atlas").AddComponent<MapAtlas>();
		atlas.id = Atlas;
		atlas.InitMapList(null, nvnItem);

		Assert.Equal(MapAtlas.ATLAS_TYPE.WORLD_NVN, atlas.GetAtlasType());
		Assert.Equal(new List<int> { Map }, atlas.mapList);
		Assert.Equal("9301", atlas.wus.GetObj<UIButtonMessage>("War_Obj").strParam);
	}

	// "atlas,war,map,result,force values": the player fights for force 3 (Free Clans) in war 1 of atlas 9301;
	// forces 1 and 2 have more than its 2 points, so it ranks 3rd with 2 x 10. A won war asks for the world again.
	[Theory]
	[InlineData(1, 27102)]
	[InlineData(0, 27101)]
	public void AJudgementOfThePlayersWarNamesTheAtlasAndHisForce(int result, int textId)
	{
		Channel();
		Reply("Sc_Nvn_Update_PlayerInfo", Obj("isFinish", true, "info", Arr(Obj("mapset", Atlas, "warindex", 1, "force", 3, "gainList", new int[0]))));
		Assert.True(LobbyNetworkManager.playerNvnInfo.IsInNvNAtlas(Atlas, 1));
		int asked = SentCount("Cs_nvn_Gain_World_Info");

		Reply("Sc_Chat_Msg", Obj("type", (int)NetworkChatMsg.ChatMsgType.NVN_JUDGEMENT_REMIND, "msg", Atlas + ",1," + Map + "," + result + ",0,5,9,2,1"));

		string line = Global.GetString(textId).Replace("{0}", "Desert Frontier").Replace("{1}", "Free Clans").Replace("{2}", "3").Replace("{3}", "20");
		Assert.Equal(new[] { line }, GameInfoLines().ToArray());
		Assert.Equal(asked + result, SentCount("Cs_nvn_Gain_World_Info"));
	}
}
