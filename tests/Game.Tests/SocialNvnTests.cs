using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J42 NvN faction war
public class SocialNvnTests : SocialTest
{
	readonly int savedAtlas = SlgManager.NVN_MAP_ATLARS;
	readonly int savedWar = SlgManager.NVN_MAP_WARINDEX;
	readonly int savedTutorial = LobbyNetworkManager.playerMisc.nvnTutorProgress;
	readonly ServerNvnInfo savedWars = NetworkNVN.serverNvnInfo;

	public SocialNvnTests()
	{
		NetworkNVN.serverNvnInfo = new ServerNvnInfo();
		LogIn();
		SetPlayer("me", "Me");
		// The UI scene's remind manager: the world info reply tells it the login is done.
		AddRemindManager();
	}

	public override void Dispose()
	{
		SlgManager.NVN_MAP_ATLARS = savedAtlas;
		SlgManager.NVN_MAP_WARINDEX = savedWar;
		LobbyNetworkManager.playerMisc.nvnTutorProgress = savedTutorial;
		NetworkNVN.serverNvnInfo = savedWars;
		base.Dispose();
	}

	static SFSObject Atlas(int atlasId, int mapId, int warId)
	{
		SFSObject o = Obj("atlasId", atlasId, "mapId", mapId, "warid", warId, "status", 1, "fightT", 1000,
			"playerCount", new[] { 5, 6, 7 }, "forceNodeCount", new[] { 3, 1, 4 }, "fightList", new int[0]);
		o.PutFloatArray("forceActivity", new float[] { 1f, 2f, 3f });
		return o;
	}

	static SFSObject Node(int nodeId, int forceId)
	{
		return Obj("nodeId", nodeId, "forceId", forceId, "forceOcpValue", new[] { 0, 10, 0 }, "forceFightValue", new[] { 0, 0, 0 });
	}

	[Theory]
	[InlineData((int)NVNTutorial.NvNTutorialStep.END, new[] { 3 })]
	[InlineData((int)NVNTutorial.NvNTutorialStep.SELECT_FORCE, new[] { 3, 1 })]
	public void WorldInfoListsTheWarsAndTheTutorialMapOnlyWhileTheTutorialRuns(int tutorialProgress, int[] atlases)
	{
		LobbyNetworkManager.playerMisc.nvnTutorProgress = tutorialProgress;
		NetworkNVN.SendNvnGainWorldInfo();
		Assert.NotNull(Sent("Cs_nvn_Gain_World_Info"));

		Reply("Sc_nvn_Gain_World_Info", Obj("worldInfo", Arr(Atlas(1, 77, 9), Atlas(3, 1203, 2))));

		Assert.Equal(atlases, new List<int>(NetworkNVN.serverNvnInfo.GetMapAtlasInfoList().Keys));
		Assert.Equal(1203, NetworkNVN.serverNvnInfo.GetMapAtlasMapId(3));
		Assert.Equal(2, NetworkNVN.serverNvnInfo.GetMapAtlasWarIndex(3));
		Assert.Equal(0.375f, NetworkNVN.serverNvnInfo.GetForceRangeRatio(3, 0));
		if (atlases.Length > 1)
		{
			Assert.Equal(NVNTutorial.NVNTutorialSceneMapId, NetworkNVN.serverNvnInfo.GetMapAtlasMapId(1));
		}
	}

	[Fact]
	public void ChoosingAFactionAndContributingUseTheServersKeys()
	{
		NetworkNVN.SendNvnSelectForce(3, 2, 1);
		ISFSObject select = Sent("Cs_nvn_Select_Force");
		Assert.Equal(3, select.GetInt("atlarsId"));
		Assert.Equal(2, select.GetInt("froceId"));
		Assert.Equal(1, select.GetInt("warIndex"));

		NetworkNVN.SendNvnContributeAward(3, 1, 55, 4);
		ISFSObject contribute = Sent("Cs_nvn_Contribute_Award");
		Assert.Equal(55, contribute.GetInt("GainLv"));
		Assert.Equal(4, contribute.GetInt("itemCount"));
		Assert.False(contribute.GetBool("isFinish"));

		NetworkNVN.SendNvnGainFinish(3, 1);
		ISFSObject finish = Sent("Cs_nvn_Contribute_Award");
		Assert.True(finish.GetBool("isFinish"));
		Assert.Equal(0, finish.GetInt("GainLv"));
		Assert.Equal(1, finish.GetInt("itemCount"));
	}

	[Theory]
	[InlineData(3, true)]
	[InlineData(8, false)]
	public void GoingToBattleTakesTheNodesOfAKnownWarOnly(int atlasId, bool known)
	{
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		Reply("Sc_nvn_Gain_World_Info", Obj("worldInfo", Arr(Atlas(3, 1203, 2))));
		SlgManager.NVN_MAP_ATLARS = 0;
		SlgManager.NVN_MAP_WARINDEX = 0;

		NetworkNVN.SendNvnGotoBattleScene(atlasId, 2, 2);
		Assert.Equal(2, Sent("Cs_nvn_Goto_Battle").GetInt("froceId"));
		// State 0: the war is neither fighting (1) nor exploring (2), so no scene is entered.
		Reply("Sc_nvn_Goto_Battle_Ok", Obj("IsOK", true, "atlarsId", atlasId, "froceId", 2, "warIndex", 2, "state", 0, "mapId", 1203,
			"nodeInfo", Arr(Node(5, 1), Node(6, 2))));

		Assert.Equal(known ? atlasId : 0, SlgManager.NVN_MAP_ATLARS);
		Assert.Equal(known ? 2 : 0, SlgManager.NVN_MAP_WARINDEX);
		Dictionary<int, NwServerNvnNodeInfo> nodes = NetworkNVN.serverNvnInfo.GetNodeInfoDic(3, 2);
		Assert.Equal(known ? new[] { 5, 6 } : new int[0], new List<int>(nodes.Keys));
		if (known)
		{
			Assert.Equal(2, nodes[6].owner_forceid);
		}
	}

	// The judgement of a war, told over the chat channel (Remind row of type 1): "atlas,war,map,result,force
	// values". Only a war the player fights in makes a line, and a won one asks for the world info again.
	[Fact]
	public void AJudgementOfAWarThePlayerIsNotInMakesNoLine()
	{
		LobbyNetworkManager.playerMisc.nvnTutorProgress = (int)NVNTutorial.NvNTutorialStep.END;
		int asked = SentCount("Cs_nvn_Gain_World_Info");

		Reply("Sc_Chat_Msg", Obj("type", (int)NetworkChatMsg.ChatMsgType.NVN_JUDGEMENT_REMIND, "msg", "8,2,1203,1,5,9,2"));

		Assert.Equal(asked, SentCount("Cs_nvn_Gain_World_Info"));
	}
}
