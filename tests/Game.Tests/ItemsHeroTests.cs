using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// J29 Heroes
public class ItemsHeroTests : ItemsTestBase
{
	static bool HeroMarkedNew(int dbSaveId)
	{
		return PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, dbSaveId.ToString());
	}

	[Fact]
	public void ExpItemsAreSentAndTheHeroUpdateReplacesTheHeroesMarkingANewOneNew()
	{
		LobbyNetworkManager.playerHero.FromSFSArray(Arr(Hero(2910, 2901)));

		NetworkHero.SendHeroUseExpItem(2910, new[] { 3, 0, 1 });
		ISFSObject sent = SentOnce("Cs_Hero_UseExpItem");
		Assert.Equal(2910, sent.GetInt("heroDbSaveID"));
		Assert.Equal(new[] { 3, 0, 1 }, sent.GetIntArray("itemUseNum"));

		Reply("Sc_PlayerHero_Update", Obj(("playerHero", Arr(Hero(2910, 2902), Hero(2920, 2901)))));

		Assert.Equal(2, LobbyNetworkManager.playerHero.heroLists.Count);
		Assert.Equal(5, LobbyNetworkManager.playerHero.GetHeroByDbSaveId(2910).GetHeroLevel());
		Assert.True(HeroMarkedNew(2920));
		Assert.False(HeroMarkedNew(2910));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void LimitChangeCarriesHeroAttributeAndItem()
	{
		NetworkHero.SendHeroChangeAttrLimit(2910, Global.HeroAttribute.MaxSp, 88);

		ISFSObject sent = SentOnce("Cs_Hero_Limit_Change");
		Assert.Equal(2910, sent.GetInt("heroDbSaveID"));
		Assert.Equal((int)Global.HeroAttribute.MaxSp, sent.GetInt("attrType"));
		Assert.Equal(88, sent.GetInt("attrItemId"));
	}
}
