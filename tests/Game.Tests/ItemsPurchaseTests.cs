using UnityEngine;
using Xunit;

// J33 Real-money HC purchase: on the stand-in (the Linux player) the editor shortcut is not taken and nothing is paid.
public class ItemsPurchaseTests : ItemsTestBase
{
	[Fact]
	public void OnTheLinuxPlayerABuyIsNeitherSentAsATestPurchaseNorPaid()
	{
		PurchaseManager purchase = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 100)));

		purchase.BuyInAppPackage(PurchaseManager.InAppPackage.HC1);
		EngineLoop.RunFrames(60);

		Assert.Empty(Sent("Cs_Buy_Shop_Package"));
		Assert.Equal(100, LobbyNetworkManager.playerInfo.GetHc());
		// The order id is asked of the fixed address, which is never reached, so the pay SDK is never called.
		Assert.DoesNotContain(EngineLoop.Exceptions, e => e.ToString().Contains("SdkLjManager"));
	}
}
