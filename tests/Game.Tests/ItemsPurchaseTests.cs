using System;
using System.IO;
using UnityEngine;
using Xunit;

// J33 Real-money HC purchase: on the stand-in (the Linux player) the editor shortcut is not taken and nothing is paid.
public class ItemsPurchaseTests : ItemsTestBase
{
	[Fact]
	public void OnTheLinuxPlayerABuyIsNeitherSentAsATestPurchaseNorPaid()
	{
		// The order-id service, pointed at this machine: it hands out an order id.
		string uuidFile = Path.Combine(Path.GetTempPath(), "order-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllText(uuidFile, "order-1");
		string wasUuidAddress = Global.WWWServerUUIDAdress;
		Global.WWWServerUUIDAdress = new Uri(uuidFile).AbsoluteUri;
		new GameObject("SdkLjManager").AddComponent<SdkLjManager>();
		PurchaseManager purchase = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 100)));
		try
		{
			purchase.BuyInAppPackage(PurchaseManager.InAppPackage.HC1);
			EngineLoop.RunFrames(60);
		}
		finally
		{
			Global.WWWServerUUIDAdress = wasUuidAddress;
			File.Delete(uuidFile);
		}

		Assert.Empty(Sent("Cs_Buy_Shop_Package"));
		Assert.Equal(100, LobbyNetworkManager.playerInfo.GetHc());
		// With an order id the pay goes to the SDK, whose stand-in never calls back: the pay never completes.
		Assert.Empty(EngineLoop.Exceptions);
	}
}
