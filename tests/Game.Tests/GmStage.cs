using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// The few scene objects the GM, sound and SDK tests need, built with AddComponent as a scene would.
/// </summary>
static class GmStage
{
	/// <summary>
	/// The global UI manager with its alert prefab (two alert labels and the battle-points part). Its Update
	/// is switched off: it polls the warning dialog, whose prefab these tests do not build.
	/// </summary>
	public static UIGlobalManager BuildUiGlobalManager()
	{
		GameObject alert = new GameObject("Alert");
		GameObject camera = GameTest.Child(alert, "Camera");
		GameObject anchor = GameTest.Child(camera, "Anchor");
		GameTest.Child(anchor, "Label0").AddComponent<UILabel>();
		GameTest.Child(anchor, "Label1").AddComponent<UILabel>();
		GameObject points = GameTest.Child(camera, "Anchor_BattlePts");
		points.AddComponent<WalnutUiStructure>();
		GameTest.Child(points, "addObj");

		GameObject host = new GameObject("UIManager");
		host.SetActive(false);
		UIGlobalManager manager = host.AddComponent<UIGlobalManager>();
		manager.m_alertPrefab = alert;
		manager.m_nvnBoardCastPrefab = new GameObject("NvnBoardCast");
		UIGlobalManager.Active = null;
		host.SetActive(true);
		manager.enabled = false;
		return manager;
	}

	/// <summary>
	/// The GM console screen with the panels and fields its login, push scanner, ban, event, player-stats and
	/// order-inquiry views use, then one frame for its Start, which asks the entry address for the server list.
	/// </summary>
	public static UiGm BuildUiGm()
	{
		BuildUiGlobalManager();
		GameObject root = new GameObject("UiGm");
		root.SetActive(false);
		UiGm gm = root.AddComponent<UiGm>();

		gm.Login = GameTest.Child(root, "Login");
		gm.LoginWaiting = GameTest.Child(gm.Login, "Waiting");
		gm.LoginInput = GameTest.Child(gm.Login, "Input");
		gm.LoginFail = GameTest.Child(gm.Login, "Fail");
		gm.LoginInputPopupList = GameTest.Child(gm.LoginInput, "Server").AddComponent<UIPopupList>();
		gm.LoginInputUserName = GameTest.Child(gm.LoginInput, "UserName").AddComponent<UIInput>();
		gm.LoginInputPassword = GameTest.Child(gm.LoginInput, "Password").AddComponent<UIInput>();
		gm.Main = GameTest.Child(root, "Main");
		gm.Push = GameTest.Child(root, "Push");

		gm.PushScanner = GameTest.Child(root, "PushScanner");
		gm.PushScannerStartScan = GameTest.Child(gm.PushScanner, "StartScan");
		gm.PushScannerScanning = GameTest.Child(gm.PushScanner, "Scanning");
		gm.PushScannerStartScanForce = GameTest.Child(gm.PushScannerStartScan, "Force").AddComponent<UICheckbox>();

		gm.BanUser = GameTest.Child(root, "BanUser");
		gm.BanUserNickname = GameTest.Child(gm.BanUser, "Nickname").AddComponent<UIInput>();
		gm.BanUserReason = GameTest.Child(gm.BanUser, "Reason").AddComponent<UIInput>();
		gm.BanUserExpireDateDay = GameTest.Child(gm.BanUser, "Day").AddComponent<UIInput>();
		gm.BanUserExpireDateHour = GameTest.Child(gm.BanUser, "Hour").AddComponent<UIInput>();
		gm.BanUserLogin = GameTest.Child(gm.BanUser, "Login").AddComponent<UICheckbox>();
		gm.BanUserBroadcast = GameTest.Child(gm.BanUser, "Broadcast").AddComponent<UICheckbox>();

		gm.Event = GameTest.Child(root, "Event");
		gm.EventPopupList = GameTest.Child(gm.Event, "Type").AddComponent<UIPopupList>();
		gm.EventId = GameTest.Child(gm.Event, "Id").AddComponent<UIInput>();
		gm.EventStartingDateYear = GameTest.Child(gm.Event, "Year").AddComponent<UIInput>();
		gm.EventStartingDateMonth = GameTest.Child(gm.Event, "Month").AddComponent<UIInput>();
		gm.EventStartingDateDay = GameTest.Child(gm.Event, "Day").AddComponent<UIInput>();
		gm.EventStartingDateHour = GameTest.Child(gm.Event, "Hour").AddComponent<UIInput>();
		gm.EventStartingDateMinute = GameTest.Child(gm.Event, "Minute").AddComponent<UIInput>();
		gm.EventLastTimeDay = GameTest.Child(gm.Event, "LastDay").AddComponent<UIInput>();
		gm.EventLastTimeHour = GameTest.Child(gm.Event, "LastHour").AddComponent<UIInput>();
		gm.EventLastTimeMinute = GameTest.Child(gm.Event, "LastMinute").AddComponent<UIInput>();

		gm.SendGift = GameTest.Child(root, "SendGift");

		gm.PlayerStats = GameTest.Child(root, "PlayerStats");
		gm.PlayerStatsName = GameTest.Child(gm.PlayerStats, "Name").AddComponent<UILabel>();
		gm.PSLogTypeSection = GameTest.Child(gm.PlayerStats, "LogTypeSection");
		gm.PSLogTypeSectionGrid = GameTest.Child(gm.PSLogTypeSection, "Grid").AddComponent<UIGrid>();
		GameObject row = GameTest.Child(gm.PSLogTypeSectionGrid.gameObject, "00");
		row.AddComponent<UIButtonMessage>();
		GameTest.Child(row, "Label").AddComponent<UILabel>();
		gm.PSLogTypeName = GameTest.Child(gm.PlayerStats, "LogTypeName").AddComponent<UILabel>();
		gm.PSLogSection = GameTest.Child(gm.PlayerStats, "LogSection");
		gm.PSTypeName = GameTest.Child(gm.PlayerStats, "TypeName").AddComponent<UILabel>();
		gm.PSStartDateYear = GameTest.Child(gm.PlayerStats, "StartYear").AddComponent<UILabel>();
		gm.PSStartDateMonth = GameTest.Child(gm.PlayerStats, "StartMonth").AddComponent<UILabel>();
		gm.PSStartDateDay = GameTest.Child(gm.PlayerStats, "StartDay").AddComponent<UILabel>();
		gm.PSStartDateHour = GameTest.Child(gm.PlayerStats, "StartHour").AddComponent<UILabel>();
		gm.PSStartDateMinute = GameTest.Child(gm.PlayerStats, "StartMinute").AddComponent<UILabel>();
		gm.PSEndDateYear = GameTest.Child(gm.PlayerStats, "EndYear").AddComponent<UILabel>();
		gm.PSEndDateMonth = GameTest.Child(gm.PlayerStats, "EndMonth").AddComponent<UILabel>();
		gm.PSEndDateDay = GameTest.Child(gm.PlayerStats, "EndDay").AddComponent<UILabel>();
		gm.PSEndDateHour = GameTest.Child(gm.PlayerStats, "EndHour").AddComponent<UILabel>();
		gm.PSEndDateMinute = GameTest.Child(gm.PlayerStats, "EndMinute").AddComponent<UILabel>();
		gm.PlayerStatsResult = GameTest.Child(gm.PlayerStats, "Result");
		GameObject statsPanel = GameTest.Child(gm.PlayerStatsResult, "Panel").AddComponent<UIDraggablePanel>().gameObject;
		gm.resultLabel = GameTest.Child(GameTest.Child(statsPanel, "Content"), "Label").AddComponent<UILabel>();
		gm.psPageLabel = GameTest.Child(gm.PlayerStatsResult, "Page").AddComponent<UILabel>();

		gm.OrderInquiry = GameTest.Child(root, "OrderInquiry");
		gm.OrderInquiryName = GameTest.Child(gm.OrderInquiry, "Name").AddComponent<UILabel>();
		gm.OrderInquiryNumber = GameTest.Child(gm.OrderInquiry, "Number").AddComponent<UILabel>();
		gm.OIStoreSection = GameTest.Child(gm.OrderInquiry, "StoreSection");
		gm.OIStoreName = GameTest.Child(gm.OrderInquiry, "StoreName").AddComponent<UILabel>();
		gm.OrderInquiryResult = GameTest.Child(gm.OrderInquiry, "Result");
		GameObject orderPanel = GameTest.Child(gm.OrderInquiryResult, "Panel").AddComponent<UIDraggablePanel>().gameObject;
		gm.OrderInquiryResultLabel = GameTest.Child(GameTest.Child(orderPanel, "Content"), "Label").AddComponent<UILabel>();

		root.SetActive(true);
		EngineLoop.Tick();
		return gm;
	}

	/// <summary>
	/// A press of a button wired to the target's function, as the screen's buttons are: with the parameter
	/// when one is given, else with the button's object.
	/// </summary>
	public static void Press(MonoBehaviour target, string function, string param = "")
	{
		UIButtonMessage button = new GameObject("Button " + function).AddComponent<UIButtonMessage>();
		button.target = target.gameObject;
		button.functionName = function;
		button.strParam = param;
		button.OnClick();
	}

	/// <summary>
	/// The lobby client logged in with a default account against the stand-in server, through the game's
	/// local-server setting; returns the connection.
	/// </summary>
	public static StandInConnection LoginLobby()
	{
		GameTest.PointLobbyAtStandIn();
		int before = StandInServer.Connections.Count;
		LobbyNetworkManager.ConnectToLobbyServer("standin#0000000000000000000000009", "standin", 1);
		for (int i = 0; i < 60 && (StandInServer.Connections.Count == before || StandInServer.LastConnection.UserName == null); i++)
		{
			EngineLoop.Tick();
		}
		return StandInServer.LastConnection;
	}

	/// <summary>The last extension request of that command on the connection, or null.</summary>
	public static ExtensionCall Last(StandInConnection connection, string command)
	{
		List<ExtensionCall> calls = connection.ExtensionRequests;
		for (int i = calls.Count - 1; i >= 0; i--)
		{
			if (calls[i].Command == command)
			{
				return calls[i];
			}
		}
		return null;
	}

	public static int Count(StandInConnection connection, string command)
	{
		return connection.ExtensionRequests.FindAll(c => c.Command == command).Count;
	}
}

/// <summary>
/// Base of the GM console tests: the console screen built, its client pointed at the stand-in server
/// through the game's local-server setting; the statics it changes are put back afterwards.
/// </summary>
public abstract class GmScreenTest : GameTest
{
	private readonly bool localServer = DebugController.Inst.IsLocalServer;
	private readonly Global.Language language = Global.CurrLanguage;
	private readonly string entryAddress = Global.WWWEntryAdress;
	protected readonly UiGm gm;

	protected GmScreenTest()
	{
		DebugController.Inst.IsLocalServer = true;
		// The entry address points at an empty folder of this machine: the console shows its fail view.
		Global.WWWEntryAdress = new System.Uri(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gm-entry-" + System.Guid.NewGuid().ToString("N")) + "/").AbsoluteUri;
		gm = GmStage.BuildUiGm();
	}

	public override void Dispose()
	{
		NetworkGm.Disconnect();
		NetworkGm.serverName = string.Empty;
		NetworkGm.serverPort = 9933;
		DebugController.Inst.IsLocalServer = localServer;
		Global.CurrLanguage = language;
		Global.WWWEntryAdress = entryAddress;
		base.Dispose();
	}

	/// <summary>Types a name and password and presses Login; returns the connection once the login arrived.</summary>
	protected StandInConnection LogIn()
	{
		int before = StandInServer.Connections.Count;
		gm.LoginInputUserName.text = "gm";
		gm.LoginInputPassword.text = "secret";
		GmStage.Press(gm, "OnPressLogin");
		RunUntil(() => StandInServer.Connections.Count > before && StandInServer.LastConnection.UserName != null);
		return StandInServer.LastConnection;
	}

	protected static SFSObject Reply(params object[] keysAndValues)
	{
		SFSObject reply = new SFSObject();
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			string key = (string)keysAndValues[i];
			object value = keysAndValues[i + 1];
			if (value is bool)
			{
				reply.PutBool(key, (bool)value);
			}
			else if (value is int)
			{
				reply.PutInt(key, (int)value);
			}
			else if (value is long)
			{
				reply.PutLong(key, (long)value);
			}
			else if (value is ISFSArray)
			{
				reply.PutSFSArray(key, (ISFSArray)value);
			}
			else
			{
				reply.PutUtfString(key, (string)value);
			}
		}
		return reply;
	}
}
