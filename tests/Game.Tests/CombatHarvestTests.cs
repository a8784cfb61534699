/*
 * These tests check the client side of foothold resource harvesting and building-skill purchases
 * against a scripted server. Each test logs in, makes a request through the network managers and
 * checks the fields of the single message it sends. It then feeds a canned reply and checks the
 * player's resources, the foothold data and the build functions. Functions builds the replies'
 * "fhf" payload from an NwFoothold's default and additional function fields, so the data has the
 * shape the client reads.
 */
using Sfs2X.Entities.Data;
using Xunit;

// Resource harvest
public class CombatHarvestTests : CombatTest
{
	// BuildingBase/BattleAttribute row 7101: a node building; NodeFunction row 7101: gold production every 10 s.
	const int NodeBuilding = 7101;
	const int Production = 7101;

	/// <summary>
	/// The parameters travel as strings, as the foothold stores them. The build function later
	/// reads them as numbers, so P1 "1000" becomes an m_coolingTime of 1000.
	/// </summary>
	static ISFSObject Functions(int defaultId, string p1, string p2, string p3, int additionId, string a1, string a2, string a3)
	{
		NwFoothold fh = new NwFoothold();
		fh.FunctionDefaultId = defaultId;
		fh.FunctionDefaultP1 = p1;
		fh.FunctionDefaultP2 = p2;
		fh.FunctionDefaultP3 = p3;
		fh.FunctionAdditionId = additionId;
		fh.FunctionAdditionP1 = a1;
		fh.FunctionAdditionP2 = a2;
		fh.FunctionAdditionP3 = a3;
		return fh.ToFunctionSFSObject();
	}

	[Fact]
	public void GainingResourcesIsSentAndTheFunctionUpdateBringsTheNewAmounts()
	{
		Login();
		EnterTerritory(Foothold(3, NodeBuilding));

		// The three arguments go out as the bytes fid 3, gainType 0 and funIndex 2, which the
		// asserts below check one by one.
		LobbyNetworkManager.SendGainRes(3, 0, 2);

		ISFSObject sent = SentOnce("Cs_City_Gain_Fh_Res");
		Assert.Equal((byte)3, sent.GetByte("fid"));
		Assert.Equal((byte)0, sent.GetByte("gainType"));
		Assert.Equal((byte)2, sent.GetByte("funIndex"));

		SFSObject reply = new SFSObject();
		reply.PutByte("fid", 3);
		// The additional function gets id 0 and empty parameters, so only the default function
		// carries values here.
		reply.PutSFSObject("fhf", Functions(Production, "1000", "4", "3600", 0, "", "", ""));
		reply.PutSFSObject("pRes", Res(0, 750));
		reply.PutInt("resType", (int)PlayerRes.RES_TYPE.GOLD);
		Reply("Sc_City_FhFun_Update", reply);

		// The gold count must equal the 750 that the reply's pRes carries.
		Assert.Equal(750, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		Assert.Equal("1000", LobbyNetworkManager.playerCity.GetFootholdInfoById(3).FunctionDefaultP1);
		// B1 is the default function slot. Its cooling time comes from the default P1, which the
		// reply set to "1000".
		BuildFunctionClass production = SlgManager.GetBuildFunction(3, BuildFunctionClass.BuildFunctionIndex.B1);
		Assert.NotNull(production);
		Assert.True(production.isServerFunction);
		Assert.Equal(1000, production.m_coolingTime);
		Assert.Empty(UnityEngine.EngineLoop.Exceptions);
	}

	// The server's function parameters are start time, count and lifetime, for the default (B1) and the
	// additional (B2) function alike.
	[Fact]
	public void ServerFunctionsTakeStartCountAndLifetimeFromTheirThreeParameters()
	{
		Login();
		EnterTerritory(Foothold(3, NodeBuilding));

		SFSObject reply = new SFSObject();
		reply.PutByte("fid", 3);
		reply.PutSFSObject("fhf", Functions(Production, "1000", "4", "3600", Production, "2000", "6", "7200"));
		reply.PutInt("resType", (int)PlayerRes.RES_TYPE.GOLD);
		Reply("Sc_City_FhFun_Update", reply);

		BuildFunctionClass b1 = SlgManager.GetBuildFunction(3, BuildFunctionClass.BuildFunctionIndex.B1);
		BuildFunctionClass b2 = SlgManager.GetBuildFunction(3, BuildFunctionClass.BuildFunctionIndex.B2);
		Assert.Equal(new long[] { 1000, 4, 3600 }, new long[] { b1.m_coolingTime, b1.m_count, b1.m_lifeTime });
		Assert.Equal(new long[] { 2000, 6, 7200 }, new long[] { b2.m_coolingTime, b2.m_count, b2.m_lifeTime });
	}

	[Fact]
	public void BuyingABuildingSkillItemReplacesResourcesAndMaterials()
	{
		Login();

		// The request carries foothold 3, item 5001 and a count of 2. The reply's material list
		// echoes 5001 with a count of 2.
		NetworkBuildSkill.SendBuyItem(3, 5001, 2);
		ISFSObject sent = SentOnce("Cs_BuildSkill_BuyItem");
		Assert.Equal(new[] { 3, 5001, 2 }, new[] { sent.GetInt("fhId"), sent.GetInt("itemId"), sent.GetInt("buyNum") });

		SFSObject reply = new SFSObject();
		reply.PutBool("IsOk", true);
		reply.PutSFSObject("playerRes", Res(0, 120));
		SFSObject materials = new SFSObject();
		SFSArray list = new SFSArray();
		SFSObject stack = new SFSObject();
		stack.PutInt("itemId", 5001);
		stack.PutInt("itemCount", 2);
		list.AddSFSObject(stack);
		materials.PutSFSArray("material", list);
		reply.PutSFSObject("playerItemMaterial", materials);
		Reply("Sc_BuildSkill_BuyItem", reply);

		Assert.Equal(120, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD));
		Assert.Equal(2, PlayerItem.Inst.GetMaterialNumByID(5001));
		Assert.Empty(UnityEngine.EngineLoop.Exceptions);
	}
}
