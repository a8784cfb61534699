using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the login tests: the start scene's objects that run without inspector wiring (DataTables,
/// the lobby client pointed at the stand-in server through the game's own local-server setting), the waiting
/// overlay, and the global UI built with the one prefab its alerts need.
/// </summary>
public abstract class LoginTest : GameTest
{
	// A default account as the game saves it (Global.Login_Default_Id_Length characters, with '#').
	protected const string DefaultId = "standin#0000000000000000000000001";
	protected const string DefaultPassword = "standin";

	readonly bool wasLocalServer = DebugController.Inst.IsLocalServer;
	readonly bool wasIgnoreAssetBundle = DebugController.Inst.IgnoreAssetBundle;
	readonly bool wasInnerOnly = VelbeRio.Updater.FileManager.bIsNeedUseInner;
	// An open connection left by an earlier test is not this test's.
	readonly StandInConnection stale;

	protected LoginTest()
	{
		stale = StandInServer.LastConnection;
		// The login scene is the one loaded (outside it the lobby's idle check drives the warning dialog).
		Application.LoadLevel(Global.LoginScene);
		DebugController.Inst.IsLocalServer = true;
		LobbyNetworkManager.ChangeServerIndex("Local", "1", "127.0.0.1", "9933");
		// No loading screen: the scenes that bring it (with the chat UI it drives) are not built here.
		UiLoading.LOAD_SCENE_NAME = string.Empty;
		UiLoading.Active = null;

		new GameObject("DataTables").AddComponent<DataTables>();
		BuildWaitingOverlay();
		// Its shown/hidden state is static, so it starts hidden.
		UIWaiting.HideWaiting(true);
		BuildGlobalUi();
		_ = LobbyNetworkManager.Instance;
		EngineLoop.Tick();
	}

	public override void Dispose()
	{
		// The client leaves the stand-in server, and no scene switch stays pending for the next test.
		StandInConnection c = Connection;
		if (c != null && c.IsOpen)
		{
			LobbyNetworkManager.Disconnect();
		}
		UiLoading.LOAD_SCENE_NAME = string.Empty;
		DebugController.Inst.IsLocalServer = wasLocalServer;
		DebugController.Inst.IgnoreAssetBundle = wasIgnoreAssetBundle;
		VelbeRio.Updater.FileManager.bIsNeedUseInner = wasInnerOnly;
		base.Dispose();
	}

	/// <summary>
	/// UIGlobalManager as the start scene has it, with its alert prefab (labels under Camera/Anchor, the
	/// battle-points part under Camera/Anchor_BattlePts) and the NvN broadcast prefab. Its Update stays off: it
	/// drives the warning dialog, whose prefab these tests do not build.
	/// </summary>
	static void BuildGlobalUi()
	{
		GameObject alert = new GameObject("Alert");
		GameObject camera = Child(alert, "Camera");
		GameObject anchor = Child(camera, "Anchor");
		for (int i = 0; i < 3; i++)
		{
			GameObject label = Child(anchor, "Label" + i);
			label.AddComponent<UILabel>();
			label.SetActive(false);
		}
		GameObject pts = Child(camera, "Anchor_BattlePts");
		pts.AddComponent<WalnutUiStructure>();
		Child(pts, "addObj");
		Child(pts, "num_lab").AddComponent<UILabel>();
		Child(pts, "plusLab").AddComponent<UILabel>();

		GameObject go = new GameObject("UIGlobalManager");
		go.SetActive(false);
		UIGlobalManager ui = go.AddComponent<UIGlobalManager>();
		ui.m_alertPrefab = alert;
		ui.m_nvnBoardCastPrefab = new GameObject("NvnBoardCast");
		ui.enabled = false;
		go.SetActive(true);
	}

	/// <summary>
	/// The login screen (UiGameLogo) with the parts its start, waiting tip, prompt, update progress, main menu,
	/// server name, server list popup and account popups use, and its SDK prefab. It starts only when asked: its
	/// Start fetches the entry config from Global.WWWEntryAdress.
	/// </summary>
	protected static UiGameLogo BuildLogo(bool start = false)
	{
		if (SoundManager.Active == null)
		{
			// The sound prefab, with no effects and the login screen's music.
			GameObject sound = new GameObject("SoundManager");
			SoundManager manager = sound.AddComponent<SoundManager>();
			manager.soundClipList = sound.AddComponent<SoundClipList>();
			manager.backgroundMusicList = sound.AddComponent<SoundClipList>();
			manager.backgroundMusicList.soundList = new[] { new SoundClip { _name = "NvNBGM", Clip = new AudioClip() } };
		}
		GameObject go = new GameObject("GameLogo");
		go.SetActive(false);
		UiGameLogo logo = go.AddComponent<UiGameLogo>();
		logo.enabled = start;

		// The SDK prefab, kept (as a prefab is) under an inactive holder.
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		logo.SDK_Lj_MANAGER_Perfab = Child(prefabs, "SdkLjManager");
		logo.SDK_Lj_MANAGER_Perfab.AddComponent<SdkLjManager>();
		logo.Background = Child(go, "Background");
		logo.LogoCN = Child(go, "LogoCN");
		logo.LogoKR = Child(go, "LogoKR");
		logo.LogoGAT = Child(go, "LogoGAT");
		logo.GameRate = Child(go, "GameRate");
		logo.CopyrightLabel = Child(go, "Copyright").AddComponent<UILabel>();
		logo.VersionLabel = Child(go, "Version").AddComponent<UILabel>();
		logo.ConfigurationChilds = Child(go, "ConfigurationChilds");
		logo.Waiting = Child(go, "Waiting");
		logo.WaitingTip = Child(logo.Waiting, "Tip").AddComponent<UILabel>();
		logo.WaitingTimeOut = Child(logo.Waiting, "TimeOut").AddComponent<UILabel>();
		logo.WaitingIcon = Child(logo.Waiting, "Icon");
		logo.Main = Child(go, "Main");
		logo.MainPlayButton = Child(logo.Main, "Play");
		UIButtonMessage play = logo.MainPlayButton.AddComponent<UIButtonMessage>();
		play.target = go;
		play.functionName = "PressLogin";
		logo.MainPlayButtonNaver = Child(logo.Main, "PlayNaver");
		logo.MainBg = Child(logo.Main, "Bg");
		logo.MainOptions = Child(logo.Main, "Options");
		logo.MainOptions.AddComponent<UIGrid>();
		logo.MainServerButton = Child(logo.MainOptions, "Server");
		logo.MainConfigurationButton = Child(logo.MainOptions, "Configuration");
		logo.MainAccountButton = Child(logo.MainOptions, "Account");
		logo.MainAnnouncementButton = Child(logo.MainOptions, "Announcement");
		logo.MainMoreGameButton = Child(logo.MainOptions, "MoreGame");
		logo.Prompt = Child(go, "Prompt");
		logo.PromptTitle = Child(logo.Prompt, "Title").AddComponent<UILabel>();
		logo.PromptButtonLabel = Child(logo.Prompt, "ButtonLabel").AddComponent<UILabel>();
		logo.PromptButtonMessage = Child(logo.Prompt, "Button").AddComponent<UIButtonMessage>();
		logo.Prompt.SetActive(false);
		logo.UpdateProgress = Child(go, "UpdateProgress");
		logo.ServerNameLabel = Child(go, "ServerName").AddComponent<UILabel>();

		logo.Popup = Child(go, "Popup");
		logo.PopupServerList = Child(logo.Popup, "ServerList");
		logo.PopupServerListGrid = Child(logo.PopupServerList, "Grid").AddComponent<UIGrid>();
		logo.PopupSeverItemObj = ServerItem(logo.PopupServerListGrid.gameObject);
		logo.PopupSeverItemObj.GetComponent<UIButtonMessage>().target = go;
		logo.PopupAccount = Child(logo.Popup, "Account");
		logo.PopupConfiguration = Child(logo.Popup, "Configuration");
		logo.PopupConfigurationMusicCheckbox = Child(logo.PopupConfiguration, "Music").AddComponent<UICheckbox>();
		logo.UserInputFindPasswordEmail = Child(logo.PopupAccount, "FindEmail").AddComponent<UILabel>();
		logo.UserInputFindPasswordSecurityCode = Child(logo.PopupAccount, "FindCode").AddComponent<UILabel>();
		logo.ServerFindPasswordSecurityCode = Child(logo.PopupAccount, "ServerCode").AddComponent<UILabel>();
		logo.Popup.SetActive(false);

		go.SetActive(true);
		return logo;
	}

	/// <summary>
	/// One entry of the server list popup: its name label, status sprite and label, the button that sends its
	/// index, the check box of the chosen server and the collider.
	/// </summary>
	static GameObject ServerItem(GameObject grid)
	{
		GameObject item = Child(grid, "Server");
		Child(item, "Label").AddComponent<UILabel>();
		GameObject status = Child(item, "Status");
		Child(status, "Sprite").AddComponent<UISprite>();
		Child(status, "Label").AddComponent<UILabel>();
		item.AddComponent<UIButtonMessage>().functionName = "OnSelectionChange";
		item.AddComponent<UICheckbox>();
		item.AddComponent<BoxCollider>();
		item.SetActive(false);
		return item;
	}

	/// <summary>
	/// The texts of the alerts the global UI shows, in slot order.
	/// </summary>
	protected static List<string> Alerts()
	{
		List<string> texts = new List<string>();
		foreach (UILabel label in UIGlobalManager.Active.GetComponentsInChildren<UILabel>(true))
		{
			if (label.transform.parent.name == "Anchor" && label.gameObject.activeSelf)
			{
				texts.Add(label.text);
			}
		}
		return texts;
	}

	/// <summary>
	/// The connection this test's client opened, or null.
	/// </summary>
	protected StandInConnection Connection
	{
		get
		{
			StandInConnection c = StandInServer.LastConnection;
			return c == stale ? null : c;
		}
	}

	/// <summary>
	/// The play button's path for a saved default account (login platform 1).
	/// </summary>
	protected static void StartDefaultLogin()
	{
		PlayerSetting.SavePlayerSelectLoginPlatform(1);
		PlayerSetting.SavePlayerDefaultAndPassword(DefaultId, DefaultPassword);
		UiGameLogo.ProcessLogin();
	}

	/// <summary>
	/// StartDefaultLogin, until the server answers LOGIN.
	/// </summary>
	protected void LoginDefault()
	{
		StartDefaultLogin();
		Assert.True(RunUntil(() => Connection != null && Connection.UserName == DefaultId, 30));
	}

	/// <summary>
	/// Sends a reply from the server to this test's client and runs the frames in which the client handles it.
	/// </summary>
	protected void Reply(string cmd, ISFSObject data)
	{
		Connection.QueueExtensionResponse(cmd, data);
		EngineLoop.RunFrames(2);
	}

	/// <summary>
	/// The parameters of the last extension request with that command this test's client sent, or null.
	/// </summary>
	protected ISFSObject LastRequest(string cmd)
	{
		ISFSObject found = null;
		foreach (ExtensionCall call in Connection.ExtensionRequests)
		{
			if (call.Command == cmd)
			{
				found = call.Parameters;
			}
		}
		return found;
	}
}
