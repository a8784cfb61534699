using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// The few scene objects the GM, sound and SDK tests need, built with AddComponent as a scene would.
/// </summary>
static class GmStage
{
	/// <summary>A child object of parent (a root object when parent is null).</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// The global UI manager with its alert prefab (two alert labels and the battle-points part). Its Update
	/// is switched off: it polls the warning dialog, whose prefab these tests do not build.
	/// </summary>
	public static UIGlobalManager BuildUiGlobalManager()
	{
		GameObject alert = Child(null, "Alert");
		GameObject camera = Child(alert, "Camera");
		GameObject anchor = Child(camera, "Anchor");
		Child<UILabel>(anchor, "Label0");
		Child<UILabel>(anchor, "Label1");
		GameObject points = Child(camera, "Anchor_BattlePts");
		points.AddComponent<WalnutUiStructure>();
		Child(points, "addObj");

		GameObject host = Child(null, "UIManager");
		host.SetActive(false);
		UIGlobalManager manager = host.AddComponent<UIGlobalManager>();
		manager.m_alertPrefab = alert;
		manager.m_nvnBoardCastPrefab = Child(null, "NvnBoardCast");
		UIGlobalManager.Active = null;
		host.SetActive(true);
		manager.enabled = false;
		return manager;
	}

	/// <summary>
	/// The GM console screen with the panels and fields its login, push scanner, ban, event, player-stats and
	/// order-inquiry views use, then one frame for its Start. Start asks for the server list, whose entry
	/// address needs the Android channel label: off Android that throws, which the engine reports; the
	/// report is checked and cleared here.
	/// </summary>
	public static UiGm BuildUiGm()
	{
		BuildUiGlobalManager();
		GameObject root = Child(null, "UiGm");
		root.SetActive(false);
		UiGm gm = root.AddComponent<UiGm>();

		gm.Login = Child(root, "Login");
		gm.LoginWaiting = Child(gm.Login, "Waiting");
		gm.LoginInput = Child(gm.Login, "Input");
		gm.LoginFail = Child(gm.Login, "Fail");
		gm.LoginInputPopupList = Child<UIPopupList>(gm.LoginInput, "Server");
		gm.LoginInputUserName = Child<UIInput>(gm.LoginInput, "UserName");
		gm.LoginInputPassword = Child<UIInput>(gm.LoginInput, "Password");
		gm.Main = Child(root, "Main");
		gm.Push = Child(root, "Push");

		gm.PushScanner = Child(root, "PushScanner");
		gm.PushScannerStartScan = Child(gm.PushScanner, "StartScan");
		gm.PushScannerScanning = Child(gm.PushScanner, "Scanning");
		gm.PushScannerStartScanForce = Child<UICheckbox>(gm.PushScannerStartScan, "Force");

		gm.BanUser = Child(root, "BanUser");
		gm.BanUserNickname = Child<UIInput>(gm.BanUser, "Nickname");
		gm.BanUserReason = Child<UIInput>(gm.BanUser, "Reason");
		gm.BanUserExpireDateDay = Child<UIInput>(gm.BanUser, "Day");
		gm.BanUserExpireDateHour = Child<UIInput>(gm.BanUser, "Hour");
		gm.BanUserLogin = Child<UICheckbox>(gm.BanUser, "Login");
		gm.BanUserBroadcast = Child<UICheckbox>(gm.BanUser, "Broadcast");

		gm.Event = Child(root, "Event");
		gm.EventPopupList = Child<UIPopupList>(gm.Event, "Type");
		gm.EventId = Child<UIInput>(gm.Event, "Id");
		gm.EventStartingDateYear = Child<UIInput>(gm.Event, "Year");
		gm.EventStartingDateMonth = Child<UIInput>(gm.Event, "Month");
		gm.EventStartingDateDay = Child<UIInput>(gm.Event, "Day");
		gm.EventStartingDateHour = Child<UIInput>(gm.Event, "Hour");
		gm.EventStartingDateMinute = Child<UIInput>(gm.Event, "Minute");
		gm.EventLastTimeDay = Child<UIInput>(gm.Event, "LastDay");
		gm.EventLastTimeHour = Child<UIInput>(gm.Event, "LastHour");
		gm.EventLastTimeMinute = Child<UIInput>(gm.Event, "LastMinute");

		gm.SendGift = Child(root, "SendGift");

		gm.PlayerStats = Child(root, "PlayerStats");
		gm.PlayerStatsName = Child<UILabel>(gm.PlayerStats, "Name");
		gm.PSLogTypeSection = Child(gm.PlayerStats, "LogTypeSection");
		gm.PSLogTypeSectionGrid = Child<UIGrid>(gm.PSLogTypeSection, "Grid");
		GameObject row = Child(gm.PSLogTypeSectionGrid.gameObject, "00");
		row.AddComponent<UIButtonMessage>();
		Child<UILabel>(row, "Label");
		gm.PSLogTypeName = Child<UILabel>(gm.PlayerStats, "LogTypeName");
		gm.PSLogSection = Child(gm.PlayerStats, "LogSection");
		gm.PSTypeName = Child<UILabel>(gm.PlayerStats, "TypeName");
		gm.PSStartDateYear = Child<UILabel>(gm.PlayerStats, "StartYear");
		gm.PSStartDateMonth = Child<UILabel>(gm.PlayerStats, "StartMonth");
		gm.PSStartDateDay = Child<UILabel>(gm.PlayerStats, "StartDay");
		gm.PSStartDateHour = Child<UILabel>(gm.PlayerStats, "StartHour");
		gm.PSStartDateMinute = Child<UILabel>(gm.PlayerStats, "StartMinute");
		gm.PSEndDateYear = Child<UILabel>(gm.PlayerStats, "EndYear");
		gm.PSEndDateMonth = Child<UILabel>(gm.PlayerStats, "EndMonth");
		gm.PSEndDateDay = Child<UILabel>(gm.PlayerStats, "EndDay");
		gm.PSEndDateHour = Child<UILabel>(gm.PlayerStats, "EndHour");
		gm.PSEndDateMinute = Child<UILabel>(gm.PlayerStats, "EndMinute");
		gm.PlayerStatsResult = Child(gm.PlayerStats, "Result");
		GameObject statsPanel = Child<UIDraggablePanel>(gm.PlayerStatsResult, "Panel").gameObject;
		gm.resultLabel = Child<UILabel>(Child(statsPanel, "Content"), "Label");
		gm.psPageLabel = Child<UILabel>(gm.PlayerStatsResult, "Page");

		gm.OrderInquiry = Child(root, "OrderInquiry");
		gm.OrderInquiryName = Child<UILabel>(gm.OrderInquiry, "Name");
		gm.OrderInquiryNumber = Child<UILabel>(gm.OrderInquiry, "Number");
		gm.OIStoreSection = Child(gm.OrderInquiry, "StoreSection");
		gm.OIStoreName = Child<UILabel>(gm.OrderInquiry, "StoreName");
		gm.OrderInquiryResult = Child(gm.OrderInquiry, "Result");
		GameObject orderPanel = Child<UIDraggablePanel>(gm.OrderInquiryResult, "Panel").gameObject;
		gm.OrderInquiryResultLabel = Child<UILabel>(Child(orderPanel, "Content"), "Label");

		root.SetActive(true);
		EngineLoop.Tick();
		Xunit.Assert.All(EngineLoop.Exceptions, e => Xunit.Assert.IsType<System.NotSupportedException>(e));
		EngineLoop.Exceptions.Clear();
		return gm;
	}

	/// <summary>
	/// A press of a button wired to the target's function, as the screen's buttons are: with the parameter
	/// when one is given, else with the button's object.
	/// </summary>
	public static void Press(MonoBehaviour target, string function, string param = "")
	{
		UIButtonMessage button = Child<UIButtonMessage>(null, "Button " + function);
		button.target = target.gameObject;
		button.functionName = function;
		button.strParam = param;
		button.OnClick();
	}

	/// <summary>The texts of the alerts on show.</summary>
	public static List<string> Alerts()
	{
		List<string> texts = new List<string>();
		foreach (UILabel label in UIGlobalManager.Active.GetComponentsInChildren<UILabel>(true))
		{
			if (label.gameObject.activeSelf && !string.IsNullOrEmpty(label.text))
			{
				texts.Add(label.text);
			}
		}
		return texts;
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
	protected readonly UiGm gm;

	protected GmScreenTest()
	{
		DebugController.Inst.IsLocalServer = true;
		gm = GmStage.BuildUiGm();
	}

	public override void Dispose()
	{
		NetworkGm.Disconnect();
		NetworkGm.serverName = string.Empty;
		NetworkGm.serverPort = 9933;
		DebugController.Inst.IsLocalServer = localServer;
		Global.CurrLanguage = language;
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
