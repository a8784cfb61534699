using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J35 Chest gacha
public class ItemsGachaTests : ItemsTestBase
{
	static ISFSObject Gacha(int bronzeFree, int bronzeCdEnd)
	{
		return Obj(("chests1RemainFreeCount", bronzeFree), ("chests1CdEndTime", bronzeCdEnd));
	}

	static ISFSObject Items(int materialId, int count)
	{
		return Obj(("sacristy", new int[0]), ("sacristycount", Arr()), ("skill", new int[0]), ("treasure", new int[0]),
			("material", Arr(Obj(("itemId", materialId), ("itemCount", count)))),
			("model", new int[0]), ("modelEffectTime", new int[0]), ("lottery", Obj()));
	}

	static void StartWith(int hc, int bronzeFree)
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", hc)));
		LobbyNetworkManager.playerGacha.FromSFSObject(Gacha(bronzeFree, 0));
	}

	[Fact]
	public void ADrawIsSentAndItsReplyAppliesItemsInfoGachaAndResources()
	{
		StartWith(500, 5);
		PlayerRes res = new PlayerRes();
		res.SetResNum(PlayerRes.RES_TYPE.SOUL_GEM, 33);

		NetworkGacha.SendGacha(Global.ChestGachaType.Silver, Global.ChestGachaBuyType.Ten);
		ISFSObject sent = SentOnce("Cs_Chest_Gacha");
		Assert.Equal(0, sent.GetInt("getChestCd"));
		Assert.Equal((int)Global.ChestGachaType.Silver, sent.GetInt("gachaType"));
		Assert.Equal((int)Global.ChestGachaBuyType.Ten, sent.GetInt("gachaBuyType"));

		Reply("Sc_Chest_Gacha", Obj(("playerItem", Items(3170, 7)), ("pInfo", Obj(("hc", 200))),
			("playerGacha", Gacha(4, 9000)), ("pRes", res.ToSFSObject())));

		Assert.Equal(7, PlayerItem.Inst.GetMaterialNumByID(3170));
		Assert.Equal(200, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(4, LobbyNetworkManager.playerGacha.GetChests1RemainFreeCount());
		Assert.Equal(33, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AnErrorReplyChangesNothing()
	{
		StartWith(500, 5);

		Reply("Sc_Chest_Gacha", Obj(("error", "no hc"), ("pInfo", Obj(("hc", 200))), ("playerGacha", Gacha(4, 9000))));

		Assert.Equal(500, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(5, LobbyNetworkManager.playerGacha.GetChests1RemainFreeCount());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ADrawReplyLeavesWhatItDoesNotCarry()
	{
		StartWith(500, 5);

		Reply("Sc_Chest_Gacha", Obj(("playerGacha", Gacha(4, 9000))));

		Assert.Equal(4, LobbyNetworkManager.playerGacha.GetChests1RemainFreeCount());
		Assert.Equal(500, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TheCooldownIsAskedWithTheDrawCommandAndItsReplySetsTheGacha()
	{
		StartWith(500, 5);

		NetworkGacha.SendGetGachaCD();
		ISFSObject sent = SentOnce("Cs_Chest_Gacha");
		Assert.Equal(1, sent.GetInt("getChestCd"));
		Assert.False(sent.ContainsKey("gachaType"));

		Reply("Sc_Chest_Gacha_CdTime", Obj());
		Assert.Equal(0, LobbyNetworkManager.playerGacha.GetChests1CdEndTime());

		Reply("Sc_Chest_Gacha_CdTime", Obj(("playerGacha", Gacha(5, 7200))));
		Assert.Equal(7200, LobbyNetworkManager.playerGacha.GetChests1CdEndTime());
		Assert.Empty(EngineLoop.Exceptions);
	}
}
