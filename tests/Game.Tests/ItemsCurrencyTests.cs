using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J34 HC exchange, VIP collect, privileges
public class ItemsCurrencyTests : ItemsTestBase
{
	static PlayerRes Res(PlayerRes.RES_TYPE type, int num)
	{
		PlayerRes res = new PlayerRes();
		res.SetResNum(type, num);
		return res;
	}

	[Fact]
	public void AnItemExchangeIsSentAndItsReplyAppliesMaterialsAndInfo()
	{
		ManagersInScene();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		NetworkHardCorrency.SendHCExchangeItem(new List<int> { 3170 }, new List<int> { 5 });
		ISFSObject sent = SentOnce("Cs_HCExchange_Item");
		Assert.Equal(new[] { 3170 }, sent.GetIntArray("id"));
		Assert.Equal(new[] { 5 }, sent.GetIntArray("num"));

		Reply("Sc_HCExchange_Item", Obj(("IsOK", true), ("itemId", new[] { 3170 }), ("itemNum", new[] { 5 }), ("itemCost", new[] { 300 }),
			("pItem", Obj(("material", Arr(Obj(("itemId", 3170), ("itemCount", 5)))))), ("pInfo", Obj(("hc", 200)))));

		Assert.Equal(5, PlayerItem.Inst.GetMaterialNumByID(3170));
		Assert.Equal(200, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AResourceExchangeCarriesIdsAmountsAndIntent()
	{
		NetworkHardCorrency.SendHCExchange(new List<int> { 1, 4 }, new List<int> { 2000, 300 }, AnalyticsManager.HC_ExchangeIntent.Metal);

		ISFSObject sent = SentOnce("Cs_HCExchange");
		Assert.Equal(new[] { 1, 4 }, sent.GetIntArray("id"));
		Assert.Equal(new[] { 2000, 300 }, sent.GetIntArray("num"));
		Assert.Equal((int)AnalyticsManager.HC_ExchangeIntent.Metal, sent.GetInt("td_hc_exchangeIntent"));
	}

	[Fact]
	public void ARefusedExchangeChangesNothing()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		Reply("Sc_HCExchange", Obj(("IsOK", false), ("pInfo", Obj(("hc", 400)))));

		Assert.Equal(500, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AnHcChangeAlwaysAppliesThePlayerInfo()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		Reply("Sc_HCChange", Obj(("pInfo", Obj(("hc", 730)))));

		Assert.Equal(730, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Only the parts the reply carries are reloaded.
	[Fact]
	public void VipCollectIsSentAndItsReplyAppliesOnlyThePartsItCarries()
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 500)));

		NetworkDailyAward.SendVipCollect(2, 1);
		ISFSObject sent = SentOnce("Cs_Vip_Collect");
		Assert.Equal(2, sent.GetInt("selectIndex"));
		Assert.Equal(1, sent.GetInt("selectType"));

		Reply("Sc_Vip_Collect", Obj(("IsOk", true), ("pRes", Res(PlayerRes.RES_TYPE.METAL, 640).ToSFSObject()),
			("pDailySign", Obj(("rewards", ""), ("vipCollectTime", 5000), ("vipCollectRewards", new[] { 2 })))));

		Assert.Equal(500, LobbyNetworkManager.playerInfo.GetHc());
		Assert.Equal(640, LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL));
		Assert.Equal(5000, LobbyNetworkManager.playerDailySignIn.vipCollectTime);
		Assert.Equal(new[] { 2 }, LobbyNetworkManager.playerDailySignIn.vipCollectRewards);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void APrivilegeUpdateReplacesVipLevelAndPrivilegeLevels()
	{
		LobbyNetworkManager.playerPrivilege.FromSFSObject(Obj(("vipLevel", 1), ("privilegedata", "9,9")));

		Reply("Sc_Update_Privilege", Obj(("pPrivilege", Obj(("vipLevel", 3), ("privilegedata", "3,2,7,1")))));

		PlayerPrivilege privilege = LobbyNetworkManager.playerPrivilege;
		Assert.Equal(3, privilege.GetCurrentEffectVipLevel());
		Assert.Equal(new Dictionary<int, int> { { 3, 2 }, { 7, 1 } }, privilege.privilegedata);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AMonthCardPushReplacesTheCardOnlyWhenItCarriesOne()
	{
		LobbyNetworkManager.playerMonthCard.FromSFSObject(Obj(("endTime", 100)));

		Reply("Sc_MonthCard", Obj());
		Assert.Equal(100, LobbyNetworkManager.playerMonthCard.endTime);

		Reply("Sc_MonthCard", Obj(("playerMonthCard", Obj(("endTime", 2592000)))));
		Assert.Equal(2592000, LobbyNetworkManager.playerMonthCard.endTime);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
