using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J23 Node build operations
public class CombatBuildTests : CombatTest
{
	// BuildingBase row 7103: the city (kind 1011).
	const int City = 7103;

	// The build screens send the city foothold, which the territory scene's start names, as the core.
	[Fact]
	public void RebuildIsSentAndTheServersReplyChangesTheFootholdAndResources()
	{
		Login();
		EnterTerritory(Foothold(1, City), Foothold(3, 100));

		LobbyNetworkManager.SendRebuildFoothold(3, 200, LobbyNetworkManager.TerrCoreBuildId, 2, 4);

		ISFSObject sent = SentOnce("Cs_City_Rebuild");
		Assert.Equal((byte)3, sent.GetByte("fid"));
		Assert.Equal(200, sent.GetInt("bid"));
		Assert.Equal((byte)1, sent.GetByte("cid"));
		Assert.Equal((byte)2, sent.GetByte("pid1"));
		Assert.Equal((byte)4, sent.GetByte("pid2"));
		Assert.True(SlgManager.isBuilding);

		SFSObject reply = new SFSObject();
		reply.PutByte("fid", 3);
		reply.PutShort("bid", 200);
		NwFoothold function = new NwFoothold();
		function.FunctionDefaultId = 7;
		reply.PutSFSObject("fhf", function.ToFunctionSFSObject());
		reply.PutSFSObject("pRes", Res(0, 500, 60));
		Reply("Sc_City_Rebuild_Ok", reply);

		Assert.False(SlgManager.isBuilding);
		Assert.Equal(200, LobbyNetworkManager.playerCity.GetFootholdInfoById(3).m_currentBuildId);
		Assert.Equal(7, LobbyNetworkManager.playerCity.GetFootholdInfoById(3).FunctionDefaultId);
		Assert.Equal(200, SlgManager.FindFhDataById(3).m_currentBuildId);
		Assert.Equal(500, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		Assert.Equal(60, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.STONE));
		Assert.Empty(EngineLoop.Exceptions);
	}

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

		EngineLoop.Tick();
		Assert.Empty(StandInServer.ExtensionRequests);
		Assert.False(SlgManager.isBuilding);
	}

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
		Assert.True(city.m_operatActive);
		Assert.True(city.m_pathActive);
		Assert.False(Sent("Cs_City_Change_Operate")[1].GetBool("b"));
		Assert.False(Sent("Cs_City_Change_Path")[1].GetBool("b"));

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

	[Fact]
	public void OccupierChangeSetsTheOwnerAndRecordsTheNodeOnce()
	{
		Login();
		ISFSObject node = Foothold(6, 100, Global.FthOwnerType.Forces_2);
		node.PutBool("oa", false);
		EnterTerritory(node);
		SlgManager.receivedExploreOccupyFhId.Clear();

		SFSObject reply = new SFSObject();
		reply.PutByte("fid", 6);
		reply.PutByte("forceId", (byte)Global.FthOwnerType.Forces_1);
		Reply("Sc_City_ChangeOccupier_Ok", reply);
		Reply("Sc_City_ChangeOccupier_Ok", reply);

		Assert.Equal(new byte[] { 6 }, SlgManager.receivedExploreOccupyFhId.ToArray());
		Assert.Equal(Global.FthOwnerType.Forces_1, LobbyNetworkManager.playerCity.GetFootholdInfoById(6).m_currentOwnerType);
		Assert.True(LobbyNetworkManager.playerCity.GetFootholdInfoById(6).m_operatActive);
		Assert.Equal(Global.FthOwnerType.Forces_1, SlgManager.FindFhDataById(6).m_currentOwnerType);
		Assert.Empty(EngineLoop.Exceptions);
		SlgManager.receivedExploreOccupyFhId.Clear();
	}
}
