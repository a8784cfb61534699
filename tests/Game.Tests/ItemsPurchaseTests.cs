using System;
using System.IO;
using UnityEngine;
using Xunit;

// Real-money HC purchase: on the stand-in (the Linux player) the editor shortcut is not taken and nothing is paid.
public class ItemsPurchaseTests : ItemsTestBase
{
	/// <summary>
	/// The global UI manager with only its purchase confirmation wired (its prefab's title, content and button
	/// parts); returns that dialog.
	/// </summary>
	static WalnutUiStructure PurchaseDialog()
	{
		GameObject prefab = new GameObject("RMBWarning");
		prefab.AddComponent<WalnutUiStructure>();
		foreach (string label in new[] { "lbTitle", "lbContent", "lbOK", "lbCancel" })
		{
			Child(prefab, label).AddComponent<UILabel>();
		}
		foreach (string button in new[] { "msgOK", "msgCancel", "msgClose" })
		{
			Child(prefab, button).AddComponent<UIButtonMessage>();
		}
		prefab.SetActive(false);

		GameObject holder = new GameObject("UIGlobalManager");
		holder.SetActive(false);
		UIGlobalManager manager = holder.AddComponent<UIGlobalManager>();
		manager.m_waringRMBPrefab = prefab;
		manager.m_nvnBoardCastPrefab = new GameObject("NvnBoardCast");
		holder.SetActive(true);
		// Only the purchase dialog is wired: the per-frame dialog and AFK checks need the warning prefab.
		manager.enabled = false;
		return holder.transform.FindChild("RMBWarning(Clone)").GetComponent<WalnutUiStructure>();
	}

	[Fact]
	public void OnTheLinuxPlayerABuyIsNeitherSentAsATestPurchaseNorPaid()
	{
		// The client stands on the login scene, so the in-game idle check (which needs the warning dialog) stays off.
		Application.LoadLevel(Global.LoginScene);
		// The order-id service, pointed at this machine: it hands out an order id.
		string uuidFile = Path.Combine(Path.GetTempPath(), "order-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllText(uuidFile, "order-1");
		string wasUuidAddress = Global.WWWServerUUIDAdress;
		Global.WWWServerUUIDAdress = new Uri(uuidFile).AbsoluteUri;
		new GameObject("SdkLjManager").AddComponent<SdkLjManager>();
		new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		WalnutUiStructure dialog = PurchaseDialog();
		LobbyNetworkManager.playerInfo.FromSFSObject(Obj(("hc", 100)));
		UiShop shop = BuildShop();
		OpenWindow(28, shop.gameObject);
		try
		{
			// The second gem pack's (Shop 3) buy button: the confirmation names the pack and its price.
			shop.CategoryPanelItems[(int)UiShop.Category.HardCurrency].GetComponent<UIButtonMessage>().OnClick();
			ShownCards(shop)[1].GetObj<UIButtonMessage>("ButtonBuy").OnClick();
			Assert.Equal(string.Format(Global.GetString(4875), Global.GetString(4902), 5), dialog.GetObj<UILabel>("lbContent").text);

			dialog.GetObj<UIButtonMessage>("msgOK").OnClick();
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
