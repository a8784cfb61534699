using System;
using System.Collections.Generic;
using System.IO;
using GarsaTro;
using Sfs2X;
using UnityEngine;

// Shared set-up of the GarsaTro bot-tool tests: a data folder of the test's own, the "Local Server"
// chosen through the panel's saved setting, the bot login and the control panel built as its scene would.
public abstract class GarsaTroTest : GameTest
{
	protected const string AccountSuffix = "@garsatro.example";

	readonly string savedPersistentFolder;
	readonly string persistentFolder;
	readonly bool savedGarsatroDebug;
	readonly GameObject savedGenericEventHandler;
	readonly float savedRandomTickFactor;
	readonly bool savedCheckRaidPress;

	protected GarsaTroTest()
	{
		savedPersistentFolder = EngineLoop.PersistentFolder;
		persistentFolder = Path.Combine(Path.GetTempPath(), "garsatro-tests-" + Guid.NewGuid().ToString("N"));
		EngineLoop.PersistentFolder = persistentFolder;
		savedGarsatroDebug = DebugController.Inst.garsatroDebug;
		savedGenericEventHandler = UICamera.genericEventHandler;
		savedRandomTickFactor = GarsaTroPlayerAutoLogic.RandomTickFactor;
		savedCheckRaidPress = SlgManager.isCheckRaidPress;
		PlayerPrefs.SetString(GarsaTroConst.SK_SelectServer, "Local Server");
	}

	public override void Dispose()
	{
		// The game's own removal closes the bots' connections to the stand-in server.
		GarsaTroManager.Instance.RemoveAllPlayer();
		base.Dispose();
		EngineLoop.PersistentFolder = savedPersistentFolder;
		DebugController.Inst.garsatroDebug = savedGarsatroDebug;
		UICamera.genericEventHandler = savedGenericEventHandler;
		GarsaTroPlayerAutoLogic.RandomTickFactor = savedRandomTickFactor;
		SlgManager.isCheckRaidPress = savedCheckRaidPress;
		if (Directory.Exists(persistentFolder))
		{
			Directory.Delete(persistentFolder, true);
		}
	}

	/// <summary>The server saved in the panel's setting, without the panel.</summary>
	protected static void UseSavedServer()
	{
		GarsaTroManager.Instance.ServerIP = GarsaTroConst.ServerDictionary[PlayerPrefs.GetString(GarsaTroConst.SK_SelectServer)];
	}

	/// <summary>A bot connected to the saved server; its connection is the one the stand-in accepted last.</summary>
	protected static IGarsaTroPlayer ConnectedBot(out StandInConnection connection)
	{
		UseSavedServer();
		IGarsaTroPlayer bot = GarsaTroManager.Instance.AddPlayer(false);
		Logic(bot).Connect();
		EngineLoop.RunFrames(2);
		connection = StandInServer.LastConnection;
		return bot;
	}

	protected static IGarsaTroPlayer LoggedInBot(out StandInConnection connection)
	{
		IGarsaTroPlayer bot = ConnectedBot(out connection);
		Logic(bot).Login();
		EngineLoop.RunFrames(2);
		return bot;
	}

	protected static GarsaTroSFSPlayerLogic Logic(IGarsaTroPlayer bot)
	{
		return (GarsaTroSFSPlayerLogic)bot.PlayerLogic();
	}

	/// <summary>The connections opened since the test began on which a bot logged in.</summary>
	protected static List<StandInConnection> BotLogins()
	{
		return StandInServer.Connections.FindAll(c => c.UserName != null && c.UserName.EndsWith(AccountSuffix));
	}

	/// <summary>
	/// The control panel as its scene holds it: a WalnutUiStructure with the named parts, the row template
	/// inactive, GarsaTroManagerUI added last. The slider starts at 0 so auto bots tick every 2 s exactly.
	/// </summary>
	protected static GameObject BuildPanel()
	{
		GameObject panel = new GameObject("GarsaTroPanel");
		panel.AddComponent<WalnutUiStructure>();
		Part<UIGrid>(panel, "playerGrid");
		Part<UICheckbox>(panel, "autoCreate").startsChecked = false;
		Part<UILabel>(panel, "deltaTime").text = "5";
		Part<UILabel>(panel, "randomMessageTickLabel");
		Part<UIButtonMessage>(panel, "doFunction");
		Part<UISlider>(panel, "randomMessageTick").sliderValue = 0f;
		Part<UIPopupList>(panel, "serverList");
		Part<UIPopupList>(panel, "functionList");
		UITable options = Part<UITable>(panel, "onlineModeOptions");
		UICheckbox option = Part<UICheckbox>(options.gameObject, "onlineModeOption");
		Part<UILabel>(option.gameObject, "label");
		Part<UILabel>(panel, "addPlayerCount").text = "1";
		Part<UILabel>(panel, "onlineUserCount");

		WalnutUiStructure row = Part<WalnutUiStructure>(panel, "playerTemplate");
		row.gameObject.SetActive(false);
		row.gameObject.AddComponent<GarsaTroManagerUIItem>();
		GameObject info = Part<WalnutUiStructure>(row.gameObject, "info").gameObject;
		foreach (string name in new[] { "state", "ip", "port", "account", "userName", "password", "level" })
		{
			Part<UILabel>(info, name);
		}
		GameObject function = Part<WalnutUiStructure>(row.gameObject, "function").gameObject;
		Part<UIButtonMessage>(function, "doFunction");
		Part<UIPopupList>(function, "functionList");

		panel.AddComponent<GarsaTroManagerUI>();
		return panel;
	}

	protected static T Part<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	protected static T PanelPart<T>(GameObject panel, string name) where T : UnityEngine.Object
	{
		return panel.GetComponent<WalnutUiStructure>().GetObj<T>(name);
	}

	/// <summary>A click as NGUI's camera delivers it.</summary>
	protected static void Click(Component widget)
	{
		widget.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}
