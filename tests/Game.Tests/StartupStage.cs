using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start scene (VelbeRio2Start) as it holds its objects: the splash, the loading screen, the
/// scene manager, the table loader, the waiting overlay, the global dialogs and the sound manager,
/// with the inspector fields their start-up reads.
/// </summary>
static class StartupStartScene
{
	public static UiLogo Logo;
	public static UiLoading Loading;

	/// <summary>Loads the start scene and builds its objects; the splash only when asked.</summary>
	public static void Build(bool splash)
	{
		Application.LoadLevel(Global.StartScene);
		new GameObject("DataTables").AddComponent<DataTables>();
		new GameObject("SceneMgr").AddComponent<SceneMgr>();
		StartupStage.Waiting();
		StartupStage.GlobalUi();
		StartupStage.Channel();
		StartupStage.Sound();
		Loading = LoadingScreen();
		Logo = splash ? Splash() : null;
	}

	static UiLogo Splash()
	{
		GameObject go = StartupStage.Inactive("UiLogo");
		UiLogo logo = go.AddComponent<UiLogo>();
		logo.UiCamera = GameTest.Child(go, "Camera").AddComponent<Camera>();
		logo.RenlarenLogo = GameTest.Child(go, "Renlaren");
		logo.BranoLixLogo = GameTest.Child(go, "BranoLix");
		logo.WalnutLogo = GameTest.Child(go, "Walnut");
		go.SetActive(true);
		return logo;
	}

	// The loading screen with its plain panel only (one weighted entry naming "normal").
	public static UiLoading LoadingScreen()
	{
		GameObject go = StartupStage.Inactive("UiLoading");
		UiLoading loading = go.AddComponent<UiLoading>();
		loading.UiCamera = GameTest.Child(go, "Camera").AddComponent<Camera>();
		loading.normalPanel = GameTest.Child(loading.UiCamera.gameObject, "normal");
		loading.nvnPanel = GameTest.Child(loading.UiCamera.gameObject, "nvn");
		loading.m_slider = GameTest.Child(loading.normalPanel, "Slider").AddComponent<UISlider>();
		loading.m_nvnSlider = GameTest.Child(loading.nvnPanel, "Slider").AddComponent<UISlider>();
		loading.m_Title = GameTest.Child(loading.normalPanel, "Title").AddComponent<UILabel>();
		loading.m_Tips = GameTest.Child(loading.normalPanel, "Tips").AddComponent<UILabel>();
		loading.m_nvnTitle = GameTest.Child(loading.nvnPanel, "Title").AddComponent<UILabel>();
		loading.m_nvnTips = GameTest.Child(loading.nvnPanel, "Tips").AddComponent<UILabel>();
		loading.LoadingPrefabList.Add(new UiLoading.LoadingPrefabStruct { name = "normal", firstWeight = 1, weight = 1 });
		go.SetActive(true);
		return loading;
	}

	/// <summary>
	/// A game scene reached the way the game reaches one: the cold start run to the login scene, the
	/// UI manager that the loading scene creates, then the level itself.
	/// </summary>
	public static void InGameScene(string level)
	{
		Build(true);
		for (int i = 0; i < 300 && (Application.loadedLevelName != Global.LoginScene || UiLoading.isLoadingUI); i++)
		{
			EngineLoop.Tick();
		}
		new GameObject("UIManager").AddComponent<UIManager>();
		Application.LoadLevel(level);
	}
}

/// <summary>
/// Objects the game's prefabs supply: the global dialogs and alerts (UIGlobalManager with its
/// alert and warning prefabs), the sound manager, and the chat channel's panels.
/// </summary>
static class StartupStage
{
	/// <summary>
	/// Forgets the singletons the built objects registered (they are destroyed with the engine's
	/// reset) and the loading screen's target, so later tests start as if none had been built.
	/// </summary>
	public static void Forget()
	{
		UiLoading.LOAD_SCENE_NAME = string.Empty;
		UiLoading.isLoadingUI = false;
		UiLoading.Active = null;
		UIChannelManager.Active = null;
		UIGlobalManager.Active = null;
		UIWaiting.Inst = null;
		UIManager.Active = null;
		SdkLjManager.Active = null;
	}

	public static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	// Creates the chain of children named by a '/' path below root (the parts already there are reused).
	static GameObject Path(GameObject root, string path)
	{
		GameObject at = root;
		foreach (string name in path.Split('/'))
		{
			Transform found = at.transform.FindChild(name);
			at = found != null ? found.gameObject : GameTest.Child(at, name);
		}
		return at;
	}

	// The chat channel's panels that the loading screen hides (UIChannelManager.HideAllUI), under the
	// global UI as its prefab instance is. Its own Awake fills the chat list from the channel prefab,
	// so the object stays unawakened.
	public static UIChannelManager Channel()
	{
		GameObject go = Inactive("Channel");
		go.transform.parent = UIGlobalManager.Active.transform;
		UIChannelManager channel = go.AddComponent<UIChannelManager>();
		channel.m_uiShortInfo = GameTest.Child(go, "ShortInfo");
		channel.m_uiDetailedInfo = GameTest.Child(go, "DetailedInfo");
		channel.m_lordChooseTab = GameTest.Child(go, "LordChoose");
		channel.m_guildCamera = GameTest.Child(go, "GuildCamera").AddComponent<UIDraggableCamera>();
		channel.m_whisperCamera = GameTest.Child(go, "WhisperCamera").AddComponent<UIDraggableCamera>();
		channel.m_serverChatCamera = GameTest.Child(go, "ServerChatCamera").AddComponent<UIDraggableCamera>();
		UIChannelManager.Active = channel;
		return channel;
	}

	// The sound manager with its two (empty) clip lists.
	public static SoundManager Sound()
	{
		GameObject go = Inactive("SoundManager");
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.soundClipList = GameTest.Child(go, "Effects").AddComponent<SoundClipList>();
		sound.backgroundMusicList = GameTest.Child(go, "Music").AddComponent<SoundClipList>();
		go.SetActive(true);
		return sound;
	}

	// The waiting overlay (tip, timeout tip, spinner, panel, input blocker).
	public static UIWaiting Waiting()
	{
		GameObject go = Inactive("UIWaiting");
		UIWaiting waiting = go.AddComponent<UIWaiting>();
		waiting.UiCamera = GameTest.Child(go, "Camera").AddComponent<Camera>();
		waiting.tipPanelGo = GameTest.Child(waiting.UiCamera.gameObject, "Panel");
		waiting.uilTip = GameTest.Child(waiting.tipPanelGo, "Tip").AddComponent<UILabel>();
		waiting.uilTimeoutTip = GameTest.Child(waiting.tipPanelGo, "TimeoutTip").AddComponent<UILabel>();
		waiting.tipAnimationGo = GameTest.Child(waiting.tipPanelGo, "Animation");
		waiting.BackgroundCollider = GameTest.Child(waiting.UiCamera.gameObject, "Collider");
		go.SetActive(true);
		return waiting;
	}

	static readonly string[] WarningButtons =
	{
		"Button_1OK", "Button_TERMINATE", "Button_ENTERSHOP", "Button_Buy", "Button_Off", "Button_Close", "Button_Shop",
		"Button_1Confirm", "Button_AFK", "Button_Reconnect", "Button_GoToRaid", "Button_CanNotRaid", "Button_Recruit"
	};

	static readonly string[] WarningLabels =
	{
		"Label_Title_1", "Label_Title_2", "Label_Content", "Label_HC_Content", "Label_Material_Content",
		"AFK/Clock/Label_Clock", "Reconnect/Label", "Reward/Label_Reward", "Buildier_CD/Label_Time"
	};

	static readonly string[] WarningParts =
	{
		"Shop_Confirm", "Quick_Buy", "Hero", "Leader_Change", "HC_Confirm", "Reward/Grid_Reward/Item",
		"Buildier_CD/Stamina_Bar/Background_UN", "Buildier_CD/sleep_z", "Shield", "BG_Fill_1", "BG_Fill_2", "HC", "My_HC", "Tutorial"
	};

	/// <summary>
	/// UIGlobalManager as the start scene holds it, with its alert prefab (three alert labels and the
	/// battle-points popup) and its warning prefab (every part InitWarningDialog looks up).
	/// </summary>
	public static UIGlobalManager GlobalUi()
	{
		GameObject prefabs = Inactive("Prefabs");

		GameObject alert = GameTest.Child(prefabs, "Alert");
		for (int i = 0; i < 3; i++)
		{
			GameObject label = Path(alert, "Camera/Anchor/Label_" + i);
			label.AddComponent<UILabel>();
			label.SetActive(false);
		}
		GameObject battlePts = Path(alert, "Camera/Anchor_BattlePts");
		battlePts.AddComponent<WalnutUiStructure>();
		GameTest.Child(battlePts, "addObj");
		GameTest.Child(battlePts, "num_lab").AddComponent<UILabel>();
		GameTest.Child(battlePts, "plusLab").AddComponent<UILabel>();

		GameObject warning = GameTest.Child(prefabs, "Warning");
		GameObject root = Path(warning, "Camera/Warning");
		foreach (string part in WarningParts)
		{
			Path(root, part);
		}
		foreach (string label in WarningLabels)
		{
			Path(root, label).AddComponent<UILabel>();
		}
		Path(root, "Grid").AddComponent<UIGrid>();
		Path(root, "Reward/Grid_Reward").AddComponent<UIGrid>();
		Path(root, "Material/Grid").AddComponent<UIGrid>();
		Path(root, "Buildier_CD/Stamina_Bar").AddComponent<UISlider>();
		Path(root, "Grid_Buttons").AddComponent<UIGrid>();
		foreach (string button in WarningButtons)
		{
			GameObject b = Path(root, "Grid_Buttons/" + button);
			b.AddComponent<UIButtonMessage>();
			GameTest.Child(b, "Label_OK").AddComponent<UILabel>();
		}
		Path(root, "Grid_Buttons/Button_Close/Label_Close").AddComponent<UILabel>();
		Path(root, "Button_Cancel").AddComponent<WarningDialogCancelButton>();
		GameObject smith = Path(warning, "Blacksmith Model Preview Root/Smith");
		smith.AddComponent<AnimationAndBindViewer>();
		smith.AddComponent<ActionManagerGuider>();
		GameTest.Child(smith, "Camera").AddComponent<Camera>();

		GameObject go = Inactive("UIGlobalManager");
		UIGlobalManager ui = go.AddComponent<UIGlobalManager>();
		ui.m_alertPrefab = alert;
		ui.m_warningPrefab = warning;
		ui.m_nvnBoardCastPrefab = GameTest.Child(prefabs, "NvnBoardCast");
		go.SetActive(true);
		return ui;
	}

	/// <summary>
	/// The warning prefab's gem-buy parts, in the dialog GlobalUi made: the balance, the resource list and the buy
	/// button's label and icon.
	/// </summary>
	public static void GemBuyParts()
	{
		GameObject dialog = UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning").gameObject;
		Path(dialog, "My_HC/Label").AddComponent<UILabel>();
		Path(dialog, "Quick_Buy/Label");
		GameObject list = Path(dialog, "Quick_Buy/List");
		list.AddComponent<UIGrid>();
		list.AddComponent<WalnutUiStructure>();
		foreach (string res in new[] { "gold", "wood", "metal", "exp", "soldier", "cp" })
		{
			Path(list, res + "/Label_Short_Info").AddComponent<UILabel>();
		}
		Path(dialog, "Grid_Buttons/Button_Buy/anchor/Label_OK").AddComponent<UILabel>();
		Path(dialog, "Grid_Buttons/Button_Buy/anchor/Icon").AddComponent<UISprite>();
	}

	static Transform WarningPart(string path)
	{
		return UIGlobalManager.Active.transform.FindChild("Warning(Clone)/Camera/Warning/" + path);
	}

	/// <summary>Whether the warning dialog is on screen with this content part (e.g. "Reconnect", "AFK").</summary>
	public static bool DialogShows(string part)
	{
		Transform dialog = UIGlobalManager.Active.transform.FindChild("Warning(Clone)");
		return dialog != null && dialog.gameObject.activeSelf && WarningPart(part).gameObject.activeSelf;
	}

	/// <summary>Clicks a button of the warning dialog (e.g. "Grid_Buttons/Button_Reconnect").</summary>
	public static void Press(string button)
	{
		WarningPart(button).GetComponent<UIButtonMessage>().OnClick();
	}

	/// <summary>The texts of the alert labels on screen, oldest slot first.</summary>
	public static List<string> Alerts()
	{
		List<string> texts = new List<string>();
		Transform anchor = UIGlobalManager.Active.transform.FindChild("Alert(Clone)/Camera/Anchor");
		for (int i = 0; i < anchor.childCount; i++)
		{
			Transform label = anchor.GetChild(i);
			if (label.gameObject.activeSelf)
			{
				texts.Add(label.GetComponent<UILabel>().text);
			}
		}
		return texts;
	}
}

/// <summary>
/// The lobby's records of the player swapped for fresh ones (nobody logged in yet) while a test runs,
/// so what the lobby and the global UI read every frame does not depend on earlier tests.
/// </summary>
sealed class StartupFreshPlayer
{
	readonly PlayerInfo info = LobbyNetworkManager.playerInfo;
	readonly PlayerMisc misc = LobbyNetworkManager.playerMisc;
	readonly PlayerArmy army = LobbyNetworkManager.playerArmy;
	readonly PlayerHero hero = LobbyNetworkManager.playerHero;
	readonly ServerActivityManager activities = LobbyNetworkManager.serverActivityManager;

	public StartupFreshPlayer()
	{
		LobbyNetworkManager.playerInfo = new PlayerInfo();
		LobbyNetworkManager.playerMisc = new PlayerMisc();
		LobbyNetworkManager.playerArmy = new PlayerArmy();
		LobbyNetworkManager.playerHero = new PlayerHero();
		LobbyNetworkManager.serverActivityManager = new ServerActivityManager();
	}

	public void Restore()
	{
		LobbyNetworkManager.playerInfo = info;
		LobbyNetworkManager.playerMisc = misc;
		LobbyNetworkManager.playerArmy = army;
		LobbyNetworkManager.playerHero = hero;
		LobbyNetworkManager.serverActivityManager = activities;
	}
}
