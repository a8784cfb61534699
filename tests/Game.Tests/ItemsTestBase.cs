using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using VelbeRio.Table;

/// <summary>
/// Base of the "items" tests: the lobby client logged in on the stand-in server as the game's
/// default-account path does it, replies queued to it, requests read back from the server's record.
/// </summary>
public abstract class ItemsTestBase : GameTest
{
	const string DefaultId = "standin#0000000000000000000000001";
	const string DefaultPassword = "standin";

	readonly SlgManager.SlgMode savedMode = SlgManager.GetSlgMode();
	readonly bool savedLocalServer = DebugController.Inst.IsLocalServer;
	readonly bool savedFirstCharge = LobbyNetworkManager.playerMisc.firstCharge;

	protected ItemsTestBase()
	{
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");
		new GameObject("DataTables").AddComponent<DataTables>();
		_ = LobbyNetworkManager.Instance;
		EngineLoop.Tick();
		LogInDefaultAccount(DefaultId, DefaultPassword);
		StandInServer.Reset();
		// A player with no armies until a test gives them (the global UI sums their power every frame).
		LobbyNetworkManager.playerArmy.FromSFSArray(new SFSArray());
	}

	public override void Dispose()
	{
		UIManager.Active = null;
		SlgManager.SetSlgMode(savedMode);
		DebugController.Inst.IsLocalServer = savedLocalServer;
		LobbyNetworkManager.playerMisc.firstCharge = savedFirstCharge;
		base.Dispose();
	}

	/// <summary>Queues a reply to the lobby client and runs frames until its FixedUpdate has handled it.</summary>
	protected static void Reply(string cmd, ISFSObject data)
	{
		StandInServer.QueueExtensionResponse(cmd, data);
		EngineLoop.RunFrames(2);
	}

	/// <summary>Runs frames so queued requests reach the server, then returns those with the command.</summary>
	protected static List<ExtensionCall> Sent(string cmd)
	{
		EngineLoop.RunFrames(2);
		return StandInServer.ExtensionRequests.FindAll(c => c.Command == cmd);
	}

	/// <summary>The one request with the command (fails when there is not exactly one).</summary>
	protected static ISFSObject SentOnce(string cmd)
	{
		List<ExtensionCall> calls = Sent(cmd);
		Xunit.Assert.Single(calls);
		return calls[0].Parameters;
	}

	protected static ISFSObject Obj(params (string key, object value)[] entries)
	{
		SFSObject o = new SFSObject();
		foreach (var e in entries)
		{
			switch (e.value)
			{
				case int i: o.PutInt(e.key, i); break;
				case short h: o.PutShort(e.key, h); break;
				case byte y: o.PutByte(e.key, y); break;
				case bool b: o.PutBool(e.key, b); break;
				case string s: o.PutUtfString(e.key, s); break;
				case int[] a: o.PutIntArray(e.key, a); break;
				case ISFSObject so: o.PutSFSObject(e.key, so); break;
				case ISFSArray sa: o.PutSFSArray(e.key, sa); break;
				default: throw new System.ArgumentException(e.key);
			}
		}
		return o;
	}

	/// <summary>A hero as the server sends it in "playerHero" (DB_Hero_Save rows 2910, 2920, whose portrait and prefab it
	/// carries; Unit_Attribute 2901 is level 1, 2902 level 5, both of job 29).</summary>
	protected static ISFSObject Hero(int dbSaveId, int unitId, string equipMap = "")
	{
		Tab_DBHeroSave row = TableManager.GetDBHeroSaveByID(dbSaveId);
		return Obj(("heroDbSaveId", dbSaveId), ("unitId", unitId), ("portraitId", row.Portrait), ("prefabId", row.Prefab),
			("initialSkillMap", ""), ("bookSkillMap", ""), ("equipMap", equipMap));
	}

	/// <summary>The sound and analytics managers the scene carries (replies end with a sound and report to analytics).</summary>
	protected static void ManagersInScene()
	{
		GameObject go = new GameObject("SoundManager");
		go.SetActive(false);
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.soundClipList = go.AddComponent<SoundClipList>();
		sound.backgroundMusicList = go.AddComponent<SoundClipList>();
		go.SetActive(true);
		new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
	}

	/// <summary>A full player misc object as the server sends it under "pMisc".</summary>
	protected static ISFSObject Misc(int chargeCount = 0, bool firstCharge = false)
	{
		PlayerMisc misc = new PlayerMisc();
		misc.chargeCount = chargeCount;
		misc.firstCharge = firstCharge;
		return misc.ToSFSObject();
	}

	/// <summary>
	/// The shop screen (window 28) as its prefab wires it: the category, package and resource panels, and the
	/// package card with the parts a gem pack, month card, shield or command-point pack fills (tags, price, name, count, icons, buy button, colliders),
	/// and the result dialog.
	/// </summary>
	internal static UiShop BuildShop()
	{
		GameObject go = new GameObject("Shop");
		go.SetActive(false);
		UiShop shop = go.AddComponent<UiShop>();
		shop.Title = Child(go, "Title").AddComponent<UILabel>();
		shop.ButtonClose = Child(go, "Close");
		shop.ButtonBack = Child(go, "Back");
		shop.CategoryPanel = Child(go, "Categories");
		// The gem tile, whose button the shop points at itself when gem packs are on sale.
		shop.CategoryPanelItems = new GameObject[(int)UiShop.Category.HardCurrency + 1];
		GameObject gemTile = shop.CategoryPanelItems[(int)UiShop.Category.HardCurrency] = Child(shop.CategoryPanel, "Gems");
		gemTile.AddComponent<UIButtonMessage>().target = go;
		gemTile.AddComponent<WalnutUiStructure>();
		shop.HCCategoryPanel = Child(go, "HCCategories");
		shop.MyCardOnlineCategoryPanel = Child(go, "MyCard");
		shop.PackagePanel = Child(go, "Packages");
		shop.PackagePanelList = Child(shop.PackagePanel, "List");
		GameObject camera = Child(shop.PackagePanelList, "Camera");
		camera.AddComponent<Camera>();
		shop.PackagePanelDraggableCamera = camera.AddComponent<UIDraggableCamera>();
		shop.PackagePanelGrid = Child(shop.PackagePanelList, "Grid");
		shop.PackagePanelGrid.AddComponent<UIGrid>();
		shop.PackagePanelDraggableCamera.rootForBounds = shop.PackagePanelGrid.transform;
		GameObject card = shop.PackagePanelItem = Child(shop.PackagePanelGrid, "Package");
		card.AddComponent<UIButtonMessage>();
		card.AddComponent<BoxCollider>();
		card.AddComponent<WalnutUiStructure>();
		Child(card, "Tutorial");
		foreach (string part in new[] { "PackageInfo1", "PackageInfo3" })
		{
			Child(card, part).AddComponent<TweenAlpha>();
		}
		foreach (string part in new[] { "PackageInfo2", "Free", "Ex", "exChangeBg", "LabelFirstCharge", "LabelOff", "LabelHot", "Special",
			"PackageCostNumberObj", "PackageCostNumberMoneyObj", "Info", "HightLightMark" })
		{
			Child(card, part);
		}
		foreach (string label in new[] { "LabelExtra", "LabelExtraDouble", "CdTotal", "CdCountDown", "cpLimit", "PackageCostNumberMoney",
			"PackageCostNumber", "PackageName", "PackageDescription", "PackageItemNum", "OffItemNumber", "ItemSoldOut", "PackageShortInfo" })
		{
			Child(card, label).AddComponent<UILabel>();
		}
		GameObject buy = Child(card, "ButtonBuy");
		buy.AddComponent<UIButtonMessage>().target = go;
		buy.AddComponent<BoxCollider>();
		Child(card, "PackageIcon").AddComponent<UISprite>();
		foreach (string icons in new[] { "Icon", "ShiningBg" })
		{
			GameObject holder = Child(card, icons);
			holder.AddComponent<WalnutUiStructure>();
			Child(holder, UiShop.ItemType.HardCurrency.ToString());
			Child(holder, UiShop.ItemType.Shield.ToString());
			Child(holder, UiShop.ItemType.CommandPoint.ToString());
			Child(holder, UiShop.ItemType.MonthCard.ToString());
		}
		Child(card, "PackageInfo3Grid").AddComponent<UIGrid>();
		shop.noItemGirl = Child(go, "Girl");
		GameObject bar = Child(go, "ResourceBar");
		bar.AddComponent<UIDraggablePanel>();
		shop.ResourceViewerGrid = Child(bar, "Grid");
		shop.ResourceViewerGrid.AddComponent<UIGrid>();
		// A viewer per item type with its count.
		for (int i = 1; i < shop.ResourceViewer.Length; i++)
		{
			shop.ResourceViewer[i] = Child(shop.ResourceViewerGrid, ((UiShop.ItemType)i).ToString());
			Child(shop.ResourceViewer[i], "Num").AddComponent<UILabel>();
		}
		shop.Dialog = Child(go, "Dialog");
		// The result dialog of a gem pack bought.
		shop.DialogHcBuy = Child(shop.Dialog, "HcBuy");
		shop.DialogGift = Child(shop.Dialog, "Gift");
		shop.DialogMyCard = Child(shop.Dialog, "MyCard");
		shop.DialogSuccess = Child(shop.DialogHcBuy, "Success");
		shop.DialogSuccessNumberLabel = Child(shop.DialogSuccess, "Number").AddComponent<UILabel>();
		shop.DialogFailure = Child(shop.DialogHcBuy, "Failure");
		shop.rewardBtn = Child(go, "Reward");
		return shop;
	}

	/// <summary>The cards the shop's package panel shows, in their order.</summary>
	internal static List<WalnutUiStructure> ShownCards(UiShop shop)
	{
		List<WalnutUiStructure> cards = new List<WalnutUiStructure>();
		foreach (Transform card in shop.PackagePanelGrid.transform)
		{
			if (card.gameObject.activeSelf)
			{
				cards.Add(card.GetComponent<WalnutUiStructure>());
			}
		}
		return cards;
	}
}
