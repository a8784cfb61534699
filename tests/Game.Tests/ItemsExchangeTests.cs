using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J34 HC exchange: a shortfall bought with gems. HcExchangeRate rows price each resource type the code offers
// (1 to 6, 8 command points, 11 builder time), the dialog names it after its ResourcesSetting row, and the
// lord level's LordLvAttribute row caps what may be bought.
public class ItemsExchangeTests : ItemsTestBase
{
	readonly StartupFreshPlayer player = new StartupFreshPlayer();
	readonly PlayerRes savedRes = LobbyNetworkManager.playerRes;

	public ItemsExchangeTests()
	{
		LobbyNetworkManager.playerRes = new PlayerRes();
		StartupStage.GlobalUi();
		StartupStage.Sound();
		StartupStage.Waiting();
		QuickBuyParts(UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning").gameObject);
	}

	public override void Dispose()
	{
		base.Dispose();
		StartupStage.Forget();
		player.Restore();
		LobbyNetworkManager.playerRes = savedRes;
	}

	/// <summary>
	/// The parts of the warning dialog (the prefab's instance the global UI made) that the buy dialog fills besides the common ones: the list of bought
	/// resources (one entry per kind it pictures), the player's gems and the price on the buy button.
	/// </summary>
	static void QuickBuyParts(GameObject warning)
	{
		Child(warning.transform.FindChild("My_HC").gameObject, "Label").AddComponent<UILabel>();
		GameObject quickBuy = warning.transform.FindChild("Quick_Buy").gameObject;
		Child(quickBuy, "Label").AddComponent<UILabel>();
		GameObject list = Child(quickBuy, "List");
		list.AddComponent<UIGrid>();
		list.AddComponent<WalnutUiStructure>();
		foreach (string kind in new[] { "gold", "wood", "metal", "exp", "soldier", "cp" })
		{
			Child(Child(list, kind), "Label_Short_Info").AddComponent<UILabel>();
		}
		GameObject anchor = Child(warning.transform.FindChild("Grid_Buttons/Button_Buy").gameObject, "anchor");
		Child(anchor, "Label_OK").AddComponent<UILabel>();
		Child(anchor, "Icon").AddComponent<UISprite>();
	}

	static Transform Dialog(string part)
	{
		return UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning/" + part);
	}

	static void Lord(int level, int hc)
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("lordLv", level), ("hc", hc)));
	}

	// Lord level 5: caps of 50000 gold, stone, wood and experience, 25000 metal, 5000 soldiers, 28 command points.
	[Theory]
	[InlineData(PlayerRes.RES_TYPE.GOLD, 250, 3, "Gold")]
	[InlineData(PlayerRes.RES_TYPE.STONE, 250, 3, "Stone")]
	[InlineData(PlayerRes.RES_TYPE.WOOD, 250, 3, "Wood")]
	[InlineData(PlayerRes.RES_TYPE.METAL, 120, 3, "Metal")]
	[InlineData(PlayerRes.RES_TYPE.SOLDIER, 25, 3, "Soldiers")]
	[InlineData(PlayerRes.RES_TYPE.EXP, 250, 3, "Experience")]
	public void AShortfallIsOfferedAtTheTablesRateAndBoughtForThatPrice(PlayerRes.RES_TYPE type, int lacking, int price, string name)
	{
		Lord(5, 100);

		UIGlobalManager.Active.ShowExchangeWarningDialog((int)type, lacking);

		Assert.True(StartupStage.DialogShows("Quick_Buy"));
		Assert.Equal("100", Dialog("My_HC/Label").GetComponent<UILabel>().text);
		Assert.Equal(price.ToString(), Dialog("Grid_Buttons/Button_Buy/anchor/Label_OK").GetComponent<UILabel>().text);
		Assert.Equal(Global.GetString(4707) + "\n" + lacking + " " + name, Dialog("Label_Content").GetComponent<UILabel>().text);

		StartupStage.Press("Grid_Buttons/Button_Buy");
		ISFSObject sent = SentOnce("Cs_HCExchange");
		Assert.Equal(new[] { (int)type }, sent.GetIntArray("id"));
		Assert.Equal(new[] { lacking }, sent.GetIntArray("num"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Command points (rate 2) are bought two at least, within the lord level's 28; whether today's allowance
	// (game config and VIP) lets the buy go through is the button's business.
	[Theory]
	[InlineData(0, 5, 5, 3)]
	[InlineData(0, 1, 2, 1)]
	[InlineData(23, 5, 5, 3)]
	[InlineData(24, 5, 0, 0)]
	public void CommandPointsAreOfferedWithinTheLordLevelsMaximum(int have, int lacking, int offered, int price)
	{
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("lordLv", 5), ("hc", 100), ("commandPoint", have)));

		UIGlobalManager.Active.ShowExchangeWarningDialog((int)PlayerRes.RES_TYPE.COMMOND_POINT, lacking);

		Assert.Equal(offered > 0, StartupStage.DialogShows("Quick_Buy"));
		if (offered > 0)
		{
			Assert.Equal(price.ToString(), Dialog("Grid_Buttons/Button_Buy/anchor/Label_OK").GetComponent<UILabel>().text);
			Assert.Equal(Global.GetString(4707) + "\n" + offered + " Command points", Dialog("Label_Content").GetComponent<UILabel>().text);
			Assert.Equal("x " + offered, Dialog("Quick_Buy/List/cp/Label_Short_Info").GetComponent<UILabel>().text);
		}
		else
		{
			Assert.Equal(new[] { "need cp > max cp" }, StartupStage.Alerts());
		}
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Several kinds at once are priced each on its own rate and summed: 250 gold (3) and 120 metal (3).
	[Fact]
	public void SeveralShortfallsCostTheSumOfTheirPrices()
	{
		Lord(5, 100);

		UIGlobalManager.Active.ShowExchangeWarningDialog(new List<int> { 1, 4 }, new List<int> { 250, 120 });

		Assert.Equal("6", Dialog("Grid_Buttons/Button_Buy/anchor/Label_OK").GetComponent<UILabel>().text);
		Assert.Equal(Global.GetString(4707) + "\n250 Gold\n120 Metal", Dialog("Label_Content").GetComponent<UILabel>().text);
		Assert.Equal("x 250", Dialog("Quick_Buy/List/gold/Label_Short_Info").GetComponent<UILabel>().text);
		Assert.Equal("x 120", Dialog("Quick_Buy/List/metal/Label_Short_Info").GetComponent<UILabel>().text);
		Assert.Empty(EngineLoop.Exceptions);
	}

	// Builder time (type 11) costs a gem for each started hour, 3600 s at rate 3600: 7200 s cost 2, 7201 s cost 3.
	[Theory]
	[InlineData(7200, 2)]
	[InlineData(7201, 3)]
	[InlineData(1, 1)]
	public void FinishingABuildNowCostsAGemAnHour(int seconds, int gems)
	{
		Assert.Equal(gems, GlobalFunction.GetCommandSlotHCNumByTime(seconds, Global.CommandSlotType.BuildLevelUp));
		Assert.Equal(gems, GlobalFunction.GetResourcePrice(new List<int> { 11 }, new List<int> { seconds }));
	}

	// Buying may not take a resource past the lord level's cap: level 1 stores 10000 gold.
	[Theory]
	[InlineData(9750, true)]
	[InlineData(9751, false)]
	public void ABuyOverTheLordLevelsCapIsRefused(int gold, bool offered)
	{
		Lord(1, 100);
		LobbyNetworkManager.playerRes.SetResNum(PlayerRes.RES_TYPE.GOLD, gold);

		UIGlobalManager.Active.ShowExchangeWarningDialog(1, 250);

		Assert.Equal(offered, StartupStage.DialogShows("Quick_Buy"));
		Assert.Equal(offered ? new string[0] : new[] { Global.GetString(317) }, StartupStage.Alerts());
		Assert.Empty(EngineLoop.Exceptions);
	}
}
