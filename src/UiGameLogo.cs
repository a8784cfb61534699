/*
 * Runs the pre-game screen of a Unity scene built on NGUI. It first downloads an entry file, then
 * a JSON server list. Next it runs an asset update check through UpdaterLogicScript, and finally
 * it shows the main menu, whose play button starts a login for the platform code saved in
 * PlayerSetting. The network, update and login steps share one waiting overlay: ShowWaiting
 * schedules TimeListener by name, HideWaiting cancels it, and the static _onTimeout, _timeout and
 * _timeoutTip describe the pending wait. Static members such as ProcessLogin and the per-platform
 * Press methods reach the scene through the static Active set in Awake. InLoginProcess decides
 * whether UpdateDone continues into Login or shows the menu, and MainPlayShowFlag keeps the play
 * button hidden until ShowAnnouncement has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;
using VelbeRio.Updater;
using System.Text;

public class UiGameLogo : MonoBehaviour {
    /// <summary>
    /// Stored in m_loginState by WWWGainServerList and read when the server list download finishes.
    /// ShowDefaultUi goes on to the update check, while ShowServerListUi opens the server list
    /// popup instead.
    /// </summary>
    public enum LoginState {
        ShowDefaultUi,
        ShowServerListUi
    }

    /// <summary>
    /// Callback that TimeListener runs when a wait outlives its timeout. ShowWaiting stores it, and
    /// both TimeListener and HideWaiting clear it.
    /// </summary>
    public delegate void OnTimeout();

    /// <summary>
    /// RefreshServerList casts the numeric server state straight to this enum, so the order
    /// matters: 0 Recommended, 1 Crowded, 2 Full, 3 Maintenance. A value outside 0 to 3 keeps the
    /// default colour and leaves the row's status label text as it was.
    /// </summary>
    public enum ServerStatus {
        Recommended,
        Crowded,
        Full,
        Maintenance
    }

    /// <summary>
    /// Scene instance, set in Awake and cleared in ReleaseMemory. The static login helpers reach
    /// the UI through it and mostly check it for null before use.
    /// </summary>
    public static UiGameLogo Active = null;

    //for Android  
    public GameObject SDK_360_MANAGER_Perfab;

    public GameObject SDK_QQ_MANAGER_Perfab;

    public GameObject SDK_XiaoMi_MANAGER_Perfab;

    public GameObject SDK_Baidu_MANAGER_Perfab;

    public GameObject SDK_Wdj_MANAGER_Perfab;

    public GameObject SDK_UC_MANAGER_Perfab;

    public GameObject SDK_Tencent_MANAGER_Perfab;

    public GameObject SDK_Lenovo_MANAGER_Perfab;

    /// <summary>
    /// Of the SDK manager prefab fields, only this one is instantiated in this class, by
    /// InitSdkManager during Start.
    /// </summary>
    public GameObject SDK_Lj_MANAGER_Perfab;
    

    //Prompt UI
    public GameObject Background = null;
    /// <summary>
    /// Logo currently shown, chosen by ShowLogo. CheckResolution scales it together with
    /// Background, so ShowLogo must run before CheckResolution for the logo to be scaled.
    /// </summary>
    GameObject Logo = null;
    public GameObject LogoCN = null;
    public GameObject LogoKR = null;
    public GameObject LogoGAT = null;
    public UILabel CopyrightLabel = null;
    public Camera UiCamera = null;
    //Waiting UI
    bool MainPlayShowFlag;
    /// <summary>
    /// Chooses what GetServerList does once the list arrives; only WWWGainServerList writes it.
    /// </summary>
    LoginState m_loginState = LoginState.ShowDefaultUi;
    /// <summary>
    /// _onTimeout, _timeout and _timeoutTip are static and describe the single pending wait. Each
    /// ShowWaiting call overwrites them, and ShowGetServerListFail reuses _timeoutTip as its prompt
    /// text.
    /// </summary>
    static OnTimeout _onTimeout = null;
    static float _timeout = 0.0f;
    static string _timeoutTip;
    //Prompt UI
    public GameObject Prompt = null;
    public UILabel PromptTitle;
    public UILabel PromptButtonLabel;
    public UIButtonMessage PromptButtonMessage;

    //Main UI
    public GameObject Main = null;
    public GameObject MainPlayButton = null;
    public GameObject MainPlayButtonNaver = null;
    public GameObject MainBg = null;
    public GameObject MainOptions = null;
    public GameObject MainServerButton = null;
    public GameObject MainConfigurationButton = null;
    public GameObject MainAccountButton = null;
    public GameObject MainAnnouncementButton = null;
    public GameObject MainMoreGameButton = null;
    public GameObject GameRate = null;
    //Waiting UI
    public GameObject Waiting = null;
    public UILabel WaitingTip;
    public UILabel WaitingTimeOut;
    public GameObject WaitingIcon = null;
    //Popup UI
    public GameObject Popup = null;
    public GameObject PopupAccount = null;
    public GameObject PopupServerList = null;
    public UIGrid PopupServerListGrid = null;
    public GameObject PopupSeverItemObj = null;
    public GameObject PopupConfiguration = null;
    //Configuration UI
    public GameObject ConfigurationChilds = null;
    public GameObject ConfigurationLanguage = null;
    public GameObject ConfigurationClearPrompt = null;
    public GameObject ConfigurationStaff = null;
    public GameObject ConfigurationService = null;

    //Update
    public GameObject UpdateProgress = null;
    public UpdaterLogic UpdaterLogicScript = null;
    /// <summary>
    /// Set by StartCheckUpdateAutoLogin so that UpdateDone logs in instead of showing the menu.
    /// WWWGainServerList resets it, and so does UpdateDone after calling Login.
    /// </summary>
    bool InLoginProcess = false;

    //Server
    private JsonData serverListJason = new JsonData();
    /// <summary>
    /// Pool of server list rows cloned from PopupSeverItemObj. RefreshServerList reuses row i when
    /// it exists, clones only past the end and hides rows beyond the current list length, so the
    /// pool never shrinks.
    /// </summary>
    private List<GameObject> PopupSeverItems = new List<GameObject>();
    /// <summary>
    /// Announcement area captured when a popup opens or the server list is requested. HidePopup
    /// compares it with UIGlobalManager.AnnouncementArea to decide whether announcements must be
    /// fetched again.
    /// </summary>
    private string LastAnnouncementArea = string.Empty;
    //ZoneServer
    public static int ZoneNameIndex;
    //Server
    private string curServerName = string.Empty;
    public UILabel ServerNameLabel = null;
    //Login
    public static string LastLoginEmail = string.Empty;
    /// <summary>
    /// LastLoginEmail and LastLoginPassword keep the pair sent by the last email login or
    /// registration request, so that ProcessLoginSuccess can store it later.
    /// </summary>
    public static string LastLoginPassword = string.Empty;
    /// <summary>
    /// Zero-based positions of fields in a pipe-separated server string. FormatZoneServer reads
    /// ZoneIdIndex and ServerIdIndex, and FormatServerIpPort reads ServerIpIndex and
    /// ServerPortIndex. For "a|b|c|d|e|f|g|h|i|j", index 1 gives b, 3 gives d, 7 gives h and 8
    /// gives i.
    /// </summary>
    public static int ZoneIdIndex = 1;

    public static int ServerNameIndex = 2;

    public static int ServerIdIndex = 3;

    public static int ServerTypeIndex = 4;

    public static int ServerDescBgColorIndex = 5;

    public static int ServerDescIndex = 6;

    public static int ServerIpIndex = 7;

    public static int ServerPortIndex = 8;

    public static int ServerAnnouncementAreaIndex = 9;
    //Account
    private int curLoginType = 0;
    public GameObject PopupAccountBackground = null;
    public GameObject PopupAccountLogin = null;
    public GameObject PopupAccountFindPassword = null;
    public GameObject PopupAccountLogged = null;
    public UILabel PopupAccountLoggedEmail = null;
    public GameObject PopupAccountLogoutConfirm = null;
    public UILabel PopupAccountLogoutEmail = null;
    public GameObject PopupAccountPlatform = null;
    public GameObject PopupAccountEmailRegister = null;
    public GameObject PopupAccountPlatformEmail = null;
    public GameObject PopupAccountPlatformVistor = null;
    public GameObject PopupAccountPlatformKakao = null;
    public GameObject PopupAccountPlatformNaver = null;
    public GameObject PopupAccountPlatformFacebook = null;
    public UIGrid PopupAccountPlatformGrid = null;
    public UILabel UserInputRegistEmail = null;
    public UILabel UserInputRegistEmailPasswordInput = null;
    public UILabel UserInputRegistEmailPasswordConfirm = null;
    public UILabel UserInputEmail = null;
    public UILabel UserInputEmailPasswordInput = null;
    public UILabel UserInputFindPasswordEmail = null;
    public UILabel UserInputFindPasswordSecurityCode = null;
    public UILabel ServerFindPasswordSecurityCode = null;
    //Configuration
    public UICheckbox PopupConfigurationMusicCheckbox = null;
    public GameObject PopupConfigurationLanguageItem = null;
    public UISprite PopupConfigurationLanguageSprite = null;
    public UILabel PopupConfigurationLanguageLabel = null;
    public GameObject PopupConfigurationClearItem = null;
    public GameObject PopupConfigurationUnregisterItem = null;
    public UIGrid ConfigurationLanguageGrid = null;
    public GameObject ConfigurationLanguageItem = null;
    List<GameObject> ConfigurationLanguageItems = new List<GameObject>();
    //Staff
    public GameObject ConfigurationStaffList = null;
    /// <summary>
    /// Live clone of ConfigurationStaffList made by RefreshStaff. UpdateStaff scrolls it every
    /// frame while it exists, and HideStaff destroys it.
    /// </summary>
    private GameObject ConfigurationStaffListCopy = null;
    //Version
    public UILabel VersionLabel = null;

    //Auto Scale UI
    private Vector3 m_scale = Vector3.zero;
    /// <summary>
    /// m_scale and m_logoScale hold the original local scales of Background and Logo, captured on
    /// the first CheckResolution call. Vector3.zero marks a scale that has not been captured yet,
    /// so later calls scale from the originals instead of compounding.
    /// </summary>
    private Vector3 m_logoScale = Vector3.zero;
    /// <summary>
    /// Resolution ratio already applied to UiCamera. CheckResolution multiplies the camera scale by
    /// the new ratio divided by this value, so only the change since the previous call is applied.
    /// </summary>
    private float lastRatio = 1.0f;

    //360
    bool first360Login = true;

    /// <summary>
    /// Registers this instance in Active before Start runs, sets up the sound manager that PlayBgm
    /// later uses, and clears SlgManager.Is_NeedOpenWorldMap on entering this scene.
    /// </summary>
    void Awake() {
        Active = this;
        GlobalFunction.InitSoundManager();
        SlgManager.Is_NeedOpenWorldMap = false;
    }

    //-----------------
    void ShowLogo(GameObject logo) {
        // Activates only the given logo among the three and records it in Logo; passing any other
        // object hides all three.
        LogoCN.SetActive(logo == LogoCN);
        LogoKR.SetActive(logo == LogoKR);
        LogoGAT.SetActive(logo == LogoGAT);
        Logo = logo;
    }
    // Use this for initialization
    void Start() {
        // Order matters here. The SDK manager is created first, and ShowLogo sets Logo before
        // CheckResolution scales it. The server list fetch is deferred 0.5 seconds through Invoke
        // by method name, so renaming CallWWWGainServerList would stop the first download without
        // any compile error.
        InitSdkManager();
        Background.SetActive(true);
        ShowLogo(LogoCN);
        GameRate.SetActive(false);

        CopyrightLabel.text = Global.GetString(324);

        UIGlobalManager.isNeedShowAnnoucement = false;
        Invoke("CallWWWGainServerList",0.5f);

        LobbyNetworkManager lnm = LobbyNetworkManager.Instance;
        CheckResolution();
        PlayBgm();
        // The music checkbox starts in the saved state; RefreshConfiguration sets it again each
        // time the configuration popup opens.
        PopupConfigurationMusicCheckbox.startsChecked = PlayerSetting.LoadMusicConfig();
        ShowVersion();
        
    }
    /// <summary>
    /// Creates the SDK manager object from its prefab; PressLogin and ShowPopupAccount then reach
    /// it through SdkLjManager.Active.
    /// </summary>
    void InitSdkManager()
    {
 
        GameObject.Instantiate(SDK_Lj_MANAGER_Perfab);
    }
    
    /// <summary>
    /// Parameterless wrapper, because Invoke can only call methods without arguments. It starts the
    /// first fetch in ShowDefaultUi mode.
    /// </summary>
    void CallWWWGainServerList()
    {
        WWWGainServerList(LoginState.ShowDefaultUi);
    }


    /// <summary>
    /// Runs every frame. It advances the staff credits scroll while the credits are open and
    /// re-applies the server name through UpdateServerName.
    /// </summary>
    void Update() {
        UpdateStaff();
        UpdateServerName();
    }

    /// <summary>
    /// Acts only when Global.UiNeedScale is set. The orthographic UI camera is scaled by the change
    /// in resolution ratio: with lastRatio 1 and a new ratio of 1.25 its scale grows by 1.25, and a
    /// second call at 1.25 multiplies by 1 and changes nothing.
    /// </summary>
    void CheckResolution() {
        if (Global.UiNeedScale) {
            if (UiCamera != null && UiCamera.isOrthoGraphic) {
                float resolutionRatio = GlobalFunction.GetResolutionRatio();
                float ratioX = resolutionRatio / lastRatio;
                Vector3 scale = UiCamera.transform.localScale;
                UiCamera.transform.localScale = new Vector3(scale.x * ratioX, scale.y * ratioX, scale.z * ratioX);
                lastRatio = resolutionRatio;
            }
            if (Background) {
                if (m_scale == Vector3.zero) {
                    m_scale = Background.transform.localScale;
                }
                // Background is scaled uniformly by the larger of the width and height ratios so
                // that it covers the screen. With an original scale of 1280 by 720 on a 1920 by
                // 1200 screen, ratioX is 1.5 and ratioY about 1.667, so it becomes about 2133 by
                // 1200 and overflows sideways; z keeps its original value.
                float ratioX = (float)Screen.width / m_scale.x;
                float ratioY = (float)Screen.height / m_scale.y;
                float ratio = ratioX > ratioY ? ratioX : ratioY;
                Background.transform.localScale = new Vector3(m_scale.x * ratio, m_scale.y * ratio, m_scale.z);
                if (Logo) {
                    if (m_logoScale == Vector3.zero) {
                        m_logoScale = Logo.transform.localScale;
                    }
                    // The logo follows the background's growth factor, about 1.667 in that
                    // example, so both keep their relative size; a null Logo is skipped.
                    float logoRatio = Background.transform.localScale.x / m_scale.x;
                    Logo.transform.localScale = new Vector3(m_logoScale.x * logoRatio, m_logoScale.y * logoRatio, m_logoScale.z);
                }
            }
        }
    }
    /// <summary>
    /// Clears the static Active so the static helpers stop reaching this instance; the component
    /// itself stays enabled.
    /// </summary>
    public void ReleaseMemory() {
        Active = null;
    }
    /// <summary>
    /// Starts the looping background track; OnSwitchMusic calls this again when music is switched
    /// back on from off.
    /// </summary>
    void PlayBgm() {
        GlobalFunction.GetSoundManager().PlayBGM("NvNBGM", 0f, 0f, true);
        SoundManager.debugForNvN = false;
    }

    /// <summary>
    /// Coroutine with two downloads in sequence. The entry URL must load without error and
    /// Global.ProcessEntryText must accept its text before the server list URL is requested. A
    /// failure at either stage goes to ProcesWWWFailed with that download's error.
    /// </summary>
    IEnumerator GetServerList() {
        WWW wwwEntry = new WWW(Global.GetWWWEntryUrl());
        yield return wwwEntry;
        if (string.IsNullOrEmpty(wwwEntry.error) && Global.ProcessEntryText(wwwEntry.text)) {
            WWW www = new WWW(Global.GetServerListUrl());
            yield return www;
            bool hideWaiting = true;
            if (string.IsNullOrEmpty(www.error)) {
                // Malformed text or a missing "list" member makes LitJson throw here. That ends
                // the coroutine before the overlay is hidden, so only the 10 second timeout armed
                // in WWWGainServerList clears it.
                serverListJason = JsonMapper.ToObject(www.text);
                serverListJason = serverListJason["list"];
                // In ShowDefaultUi mode the update check takes over the overlay with its own text
                // and timeout, so hideWaiting is cleared. In ShowServerListUi mode the popup opens
                // and the overlay is hidden further down.
                switch (m_loginState) {
                    case LoginState.ShowDefaultUi:
                        CheckUpdate(567);
                        hideWaiting = false;
                        break;
                    case LoginState.ShowServerListUi:
                        ShowServerList();
                        break;
                }
                // Runs in both modes, after the list is stored, so the selected server's name,
                // address and announcement area are set before announcements are requested.
                RefreshServerName();
                UIGlobalManager.Active.WWWGetAnnouncement();
            }
            else {
                ProcesWWWFailed(www.error);
            }
            if (hideWaiting) {
                HideWaiting(true);
            }
        }
        else {
            ProcesWWWFailed(wwwEntry.error);
        }
    }
    /// <summary>
    /// Shared failure path for both downloads. It empties the cached list, so ShowServerList will
    /// download again, and binds the prompt's button to RetryGetServerList. HideWaiting(false)
    /// removes the overlay without bringing back the play button.
    /// </summary>
    public void ProcesWWWFailed(string error) {
        Debug.LogError("Cannot connect url: " + Global.GetServerListUrl() + " with error: " + error);
        serverListJason.Clear();
        ShowFail(Global.GetString(550), Global.GetString(695), "RetryGetServerList");
        HideWaiting(false);
    }
    /// <summary>
    /// Entry point for every server list fetch. In ShowDefaultUi mode all screen groups are hidden
    /// first so that only the overlay shows; in ShowServerListUi mode the current screen stays
    /// behind the overlay.
    /// </summary>
    public void WWWGainServerList(LoginState state)
	{
		m_loginState = state;
        if(state == LoginState.ShowDefaultUi)
        {
        	UpdateProgress.SetActive(false);
            Prompt.SetActive(false);
			Waiting.SetActive (false);
			Main.SetActive (false);
			Popup.SetActive (false);
			ConfigurationChilds.SetActive (false);
        }
		
        // The 10 second timeout calls ShowGetServerListFail. Clearing InLoginProcess means a
        // pending auto-login does not continue into Login after a re-fetch, and UpdateDone shows
        // the menu instead.
        ShowWaiting(Global.GetString(960), Global.GetString(980), 10.0f, new OnTimeout(ShowGetServerListFail));
        InLoginProcess = false;
        StartCoroutine(GetServerList());
    }

    /// <summary>
    /// Shows the shared overlay and schedules TimeListener by name after timeout seconds. The
    /// timeout text is put in its label but kept hidden. Both play buttons stay hidden while the
    /// overlay is up, because SetMainPlayButton(null) activates neither; hideIcon only hides
    /// WaitingIcon.
    /// </summary>
    void ShowWaiting(string tip, string timeoutTip, float timeout, OnTimeout onTimeout, bool hideIcon = false) {
        _timeoutTip = timeoutTip;
        _timeout = timeout;
        _onTimeout = onTimeout;
        Waiting.SetActive(true);
        WaitingTip.gameObject.SetActive(true);
        WaitingTip.text = tip;
        WaitingTimeOut.gameObject.SetActive(false);
        WaitingTimeOut.text = timeoutTip;
        NGUITools.SetActive(WaitingIcon, !hideIcon);
        SetMainPlayButton(null);
        Invoke("TimeListener", _timeout);
    }

    /// <summary>
    /// Drops the pending callback and cancels every scheduled TimeListener call, so a wait that
    /// ends normally never reaches its timeout handler. Error paths pass false so that the failure
    /// prompt is not joined by a play button.
    /// </summary>
    public void HideWaiting(bool showPlay = true) {
        _onTimeout = null;
        Waiting.SetActive(false);
        CancelInvoke("TimeListener");
        if (showPlay) {
            RefreshMainPlayButton();
        }
    }

    /// <summary>
    /// Runs when a wait times out. The callback runs once and is cleared, then the overlay is
    /// hidden with the play button refreshed. A null callback, as passed by CheckUpdate and the
    /// login waits, only closes the overlay.
    /// </summary>
    void TimeListener() {
        if (_onTimeout != null) {
            _onTimeout();
            _onTimeout = null;
        }
        HideWaiting(true);
    }

    //Configurations

    void CheckUpdate(int languageId, bool hideIcon = false) {
        // Resets FileManager.bIsNeedUseInner, then takes one of two paths. When
        // DebugController.Inst.IgnoreAssetBundle is set it finishes at once through UpdateDone.
        // Otherwise it shows the progress bar and a 30 second overlay with no timeout callback,
        // then starts UpdaterLogicScript.
        FileManager.bIsNeedUseInner = false;
   
        if  (DebugController.Inst.IgnoreAssetBundle){UpdateDone();}
        else{    
            UpdateProgress.SetActive(true);
            // languageId picks the overlay text: 567 is used by the first check and by retries,
            // 385 by the auto-login check.
            ShowWaiting(Global.GetString(languageId), Global.GetString(980), 30.0f, null, hideIcon);
            UpdaterLogicScript.StartCheck();
        }
    }

    /// <summary>
    /// Timeout handler for the server list fetch. It shows the _timeoutTip saved by the ShowWaiting
    /// call that armed it and binds the button to a retry.
    /// </summary>
    public void ShowGetServerListFail() {
        ShowFail(_timeoutTip, Global.GetString(695), "RetryGetServerList");
    }

    /// <summary>
    /// ShowUpdateFail and ShowNeedUpdate both hide the progress bar and reuse the prompt. The first
    /// binds the button to RetryUpdate; the second binds it to UpdateBinary, which opens
    /// Global.WWWUpdateAdress.
    /// </summary>
    public void ShowUpdateFail() {
        UpdateProgress.SetActive(false);
        ShowFail(Global.GetString(686), Global.GetString(695), "RetryUpdate");
    }

    public void ShowNeedUpdate() {
        UpdateProgress.SetActive(false);
        ShowFail(Global.GetString(688), Global.GetString(696), "UpdateBinary");
    }

    /// <summary>
    /// Reuses the single prompt and replaces the method name in the button's
    /// UIButtonMessage.functionName. RetryGetServerList, RetryUpdate and UpdateBinary are therefore
    /// reached only by string and must keep their names.
    /// </summary>
    void ShowFail(string content, string buttontext, string function) {
        Prompt.SetActive(true);
        PromptTitle.text = content;
        PromptButtonLabel.text = buttontext;
        PromptButtonMessage.functionName = function;
    }

    /// <summary>
    /// Hides the prompt and restarts the fetch from the default screen, which also clears
    /// InLoginProcess.
    /// </summary>
    void RetryGetServerList() {
        Prompt.SetActive(false);
		
        WWWGainServerList(LoginState.ShowDefaultUi);
    }

    /// <summary>
    /// Repeats the check with text 567 and leaves InLoginProcess as it was, so an update that
    /// failed during auto-login still proceeds to Login once it succeeds.
    /// </summary>
    void RetryUpdate() {
        Prompt.SetActive(false);
        CheckUpdate(567);
    }

    void UpdateBinary() {
        OpenHyperLink(Global.WWWUpdateAdress);
    }
    /* ---------------------------------------------------------------- */
    void OnPromptClick() {
        // Closes the prompt without any retry.
        Prompt.SetActive(false);
    }
    /* ---------------------------------------------------------------- */
    public void UpdateDone() {
        // Called when the update check finishes. With InLoginProcess set, it goes straight to
        // Login and then clears the flag. Otherwise it hides the overlay and progress bar, shows
        // the main menu and schedules ShowAnnouncement by name after 0.5 seconds. The play button
        // stays hidden until that call sets MainPlayShowFlag.
        if (InLoginProcess) {
            Login();
            InLoginProcess = false;
        }
        else {
            HideWaiting(false);
            UpdateProgress.SetActive(false);
            ShowMain();
            Invoke("ShowAnnouncement", 0.5f);
        }
    }

    /// <summary>
    /// Timeout callback of the email waits. It brings back the main menu with a refreshed play
    /// button, but not the other buttons that ShowMain turns on.
    /// </summary>
    void ShowMainPlayButton() {
        Main.SetActive(true);
        RefreshMainPlayButton();
    }

    /// <summary>
    /// Turns on the main menu and its buttons. For the two channel labels compared below, the
    /// account button and the server list popup's Button_Account child are hidden; any other label
    /// shows the account button. RepositionMain runs last so the grid is laid out after these
    /// toggles.
    /// </summary>
    void ShowMain() {
        Main.SetActive(true);
        RefreshMainPlayButton();
        MainBg.SetActive(true);
        MainServerButton.SetActive(true);
        MainConfigurationButton.SetActive(true);
        MainAnnouncementButton.SetActive(true);
        bool isSdkLogined = false;
        string channelLabel = SdkLjManager.GetChannelLabel();
        if (channelLabel.Equals("360") || channelLabel.Equals("xiaomi")) {
            isSdkLogined = true;
        }
        if (isSdkLogined) {
            MainAccountButton.SetActive(false);
            if (PopupServerList) {
                Transform trans = PopupServerList.transform.FindChild("Button_Account");
                trans.gameObject.SetActive(false);
            }
        }
        else {
            MainAccountButton.SetActive(true);
        }
        MainMoreGameButton.SetActive(true);
        RepositionMain();
    }

    void RepositionMain() {
        UIGrid grid = MainOptions.GetComponent<UIGrid>();
        if (grid) {
            grid.Reposition();
        }
    }
    /********************************Main**************************************/
    bool CheckLoginStatus() {
        // Returns true unconditionally, so the first branch of RefreshMainPlayButton is always
        // taken.
        return true;
    }

    /// <summary>
    /// Hides both play buttons, then shows the given one only when MainPlayShowFlag is set; a null
    /// argument leaves both hidden. MainPlayShowFlag becomes true only in ShowAnnouncement, so no
    /// play button appears before that step.
    /// </summary>
    void SetMainPlayButton(GameObject button) {
        MainPlayButton.SetActive(false);
        MainPlayButtonNaver.SetActive(false);
        if (button) {
            button.SetActive(MainPlayShowFlag);
        }
    }

    /// <summary>
    /// Both branches pass MainPlayButton, so MainPlayButtonNaver stays hidden on this path and the
    /// visible result depends only on MainPlayShowFlag.
    /// </summary>
    public void RefreshMainPlayButton() {
        if (CheckLoginStatus()) {
            SetMainPlayButton(MainPlayButton);
        }
        else {
            SetMainPlayButton(MainPlayButton);
        }
    }

    void PressLogin() {
        // Reads the saved platform code. It then either hands off to the SDK or the account logic,
        // or, when doLogin stays true, runs StartCheckUpdateAutoLogin, CheckUpdate, UpdateDone,
        // Login and ProcessLogin in turn. For example, a saved Visitor code matches none of the
        // branches, so it auto-logs in and ProcessLogin calls PressLoginDefault.
        int saveLogin = 0;
        PlayerSetting.LoadPlayerSelectLoginPlatform(ref saveLogin);
        bool doLogin = true;
        // Code 0 means no platform is saved, as after LoginOutConfirm, so the SDK login starts and
        // the update check does not.
        if (saveLogin == 0) {
            SdkLjManager.Active.Login(string.Empty);
            doLogin = false;
        }
        else if (saveLogin == (int)Global.LoginPlatformType.Email) {
            string email = string.Empty;
            string password = string.Empty;
            PlayerSetting.LoadPlayerEmailAndPassword(ref email, ref password);
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password)) {
                // The parameterless ShowPopupAccount overload calls SdkLjManager.Active.Logout
                // rather than opening the popup; only the GameObject overload opens it.
                ShowPopupAccount();
                doLogin = false;
            }
        }
        else if (saveLogin == (int)Global.LoginPlatformType.Naver) {
            string accountCode = string.Empty;
            PlayerSetting.LoadPlayerNaverAccount(ref accountCode);
            if (string.IsNullOrEmpty(accountCode)) {
                ShowPopupAccount();
                doLogin = false;
            }
        }
        else if (saveLogin == (int)Global.LoginPlatformType.Kakao) {
            string accountCode = string.Empty;
            PlayerSetting.LoadPlayerKakaoAccount(ref accountCode);
            if (string.IsNullOrEmpty(accountCode)) {
                ShowPopupAccount();
                doLogin = false;
            }
        }
        else if (saveLogin == (int)Global.LoginPlatformType.Facebook) {
            //facebook
            ShowPopupAccount();
            // This code always goes to the account logic, whatever is saved. The empty SDK branch
            // below leaves doLogin true, while the five branches after it only block the login.
            doLogin = false;
        }
        else if (saveLogin == (int)Global.LoginPlatformType.China360 || saveLogin == (int)Global.LoginPlatformType.ChinaXiaoMi) {//android sdk login
        }
        else if (saveLogin == (int)Global.LoginPlatformType.ChinaBaiDu) {
            doLogin = false;

        }
        else if (saveLogin == (int)Global.LoginPlatformType.ChinaWdj) {
            doLogin = false;
           
        }
        else if (saveLogin == (int)Global.LoginPlatformType.ChinaUc) {
            doLogin = false;
           
        }
        else if (saveLogin == (int)Global.LoginPlatformType.ChinaTencent) {
            doLogin = false;
  
        }
        else if (saveLogin == (int)Global.LoginPlatformType.ChinaLenovo) {
            doLogin = false;
     
        }
        else if (saveLogin == (int)Global.LoginPlatformType.ChinaLj)
        {
            // Same as code 0: the SDK login starts here, and HandleLjLoginResult starts the update
            // check on success.
            SdkLjManager.Active.Login(string.Empty);
            doLogin = false;
        }
        if (doLogin) {
            StartCheckUpdateAutoLogin();
        }
    }

    /// <summary>
    /// Marks a login as pending and runs the update check with text 385 and no icon, so that
    /// UpdateDone calls Login instead of showing the menu.
    /// </summary>
    public void StartCheckUpdateAutoLogin() {
        InLoginProcess = true;
        CheckUpdate(385, true);
    }

    /// <summary>
    /// Instance wrapper around ProcessLogin that first shows a 30 second overlay without a timeout
    /// callback.
    /// </summary>
    void Login() {
        if (Active) {
            Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
        }
        ProcessLogin();
    }

    /// <summary>
    /// Dispatches on the saved platform code to one Press method per code. The email case does
    /// nothing when either saved field is empty. An unknown code only logs through
    /// LobbyNetworkManager and leaves any overlay to its timeout. The method is static, but the
    /// overlays in the Press methods need Active.
    /// </summary>
    public static void ProcessLogin() {
        int saveLogin = 0;
        PlayerSetting.LoadPlayerSelectLoginPlatform(ref saveLogin);
        switch (saveLogin) {
            case (int)Global.LoginPlatformType.Email:
                string email = string.Empty;
                string password = string.Empty;
                PlayerSetting.LoadPlayerEmailAndPassword(ref email, ref password);
                if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password)) {
                    PressLoginEmail(email, password);
                }
                break;
            case (int)Global.LoginPlatformType.Visitor:
                PressLoginDefault();
                break;
            case (int)Global.LoginPlatformType.Naver:
                PressLoginNaver();
                break;
            case (int)Global.LoginPlatformType.Kakao:
                PressLoginKakao();
                break;
            case (int)Global.LoginPlatformType.Facebook:
                PressLoginFacebook();
                break;
            case (int)Global.LoginPlatformType.China360:

                PressLogin360();
                break;
            case (int)Global.LoginPlatformType.ChinaXiaoMi:
                PressLoginXiaoMi();
                break;
            case (int)Global.LoginPlatformType.ChinaBaiDu:
                PressLoginBaidu();
                break;
            case (int)Global.LoginPlatformType.ChinaWdj:
                PressLoginWdj();
                break;
            case (int)Global.LoginPlatformType.ChinaUc:
                PressLoginUc();
                break;
            case (int)Global.LoginPlatformType.ChinaTencent:
                PressLoginTencent();
                break;
            case (int)Global.LoginPlatformType.ChinaLenovo:
                PressLoginLenovo();
                break;
            case (int)Global.LoginPlatformType.ChinaLj:
                PressLoginLj();
                break;
            default:
                LobbyNetworkManager.ProcessLogErrorMessage("Not Support PlatForm!");
                break;
        }
    }

    /// <summary>
    /// Sends the offline login only when LobbyNetworkManager.DoEmailLoginCheck accepts the pair. It
    /// keeps the pair in LastLoginEmail and LastLoginPassword for ProcessLoginSuccess to store.
    /// </summary>
    private static void PressLoginEmail(string email, string password) {
        if (LobbyNetworkManager.DoEmailLoginCheck(email, password)) {//success
            if (Active) {
                Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
            }
            LobbyNetworkManager.ConnectToLobbyServer(email, password, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Offline_Login_Req);
            LastLoginEmail = email;
            LastLoginPassword = password;
        }
        else {
            Active.HideWaiting(true);
        }
    }

    /// <summary>
    /// The saved id and password decide the request. When DoDefalutLoginCheck accepts them a login
    /// request is sent; otherwise the same values go out as a register request.
    /// </summary>
    private static void PressLoginDefault() {
        string playerID = string.Empty;
        string password = string.Empty;
        PlayerSetting.LoadPlayerDefaultAndPassword(ref playerID, ref password);
        if (Active) {
            Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30.0f, null, false);
        }
        if (LobbyNetworkManager.DoDefalutLoginCheck(playerID, password)) {
            LobbyNetworkManager.ConnectToLobbyServer(playerID, password, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Default_Login_Req);
        }
        else {
            LobbyNetworkManager.ConnectToLobbyServer(playerID, password, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Default_Register_Req);
        }
    }

    /// <summary>
    /// This method and the next two send the saved account code as the id with an empty password.
    /// They differ only in the loader they call and the opcode they send.
    /// </summary>
    private static void PressLoginNaver() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerNaverAccount(ref playerID);
        if (Active) {
            Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30.0f, null, false);
        }
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Login_Req);
    }

    private static void PressLoginKakao() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerKakaoAccount(ref playerID);
        if (Active) {
            Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30.0f, null, false);
        }
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Kakao_Login_Req);
    }

    private static void PressLoginFacebook() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerFacebookAccount(ref playerID);
        if (Active) {
            Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30.0f, null, false);
        }
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Facebook_Login_Req);
    }

    /// <summary>
    /// The SDK logins from here down show no overlay themselves. Login shows one before
    /// ProcessLogin, and the SDK result handlers show one before StartCheckUpdateAutoLogin.
    /// </summary>
    private static void PressLogin360() {
        string guid = string.Empty;
        PlayerSetting.LoadPlayer360Account(ref guid);
        LobbyNetworkManager.ConnectToLobbyServer(guid, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.ITOP_Login_Req);
    }

    private static void PressLoginXiaoMi() {
        string playerID = string.Empty;
        string sessionId = string.Empty;
        PlayerSetting.LoadPlayerXiaoMiAccount(ref playerID);
        PlayerSetting.LoadPlayerXiaoMiAccountSession(ref sessionId);
        // Account and session are joined by a pipe into the single id argument, with an empty
        // password: account 42 with session s1 is sent as "42|s1".
        LobbyNetworkManager.ConnectToLobbyServer(playerID + "|" + sessionId, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.XiaoMi_Login_Req);
    }
    //百度登陆
    private static void PressLoginBaidu() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerBaiduAccount(ref playerID);
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.Baidu_Login_Req);
    }

    private static void PressLoginWdj() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerWdjAccount(ref playerID);
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.Wdj_Login_Req);
    }

    private static void PressLoginUc() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerUcAccount(ref playerID);
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.Uc_Login_Req);
    }

    private static void PressLoginTencent() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerTencentAccount(ref playerID);
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.Tencent_Login_Req);
    }

    private static void PressLoginLenovo() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerLenovoAccount(ref playerID);
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.Lenovo_Login_Req);
    }

    private static void PressLoginLj() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerLjAccount(ref playerID);
        LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.Lj_Login_Req);
    }
    /**********************************Popup************************************/
    void ShowPopup(GameObject go) {
        // Snapshots the announcement area before the popup can change the server, then activates
        // only the requested popup among the server list, account and configuration popups.
        LastAnnouncementArea = UIGlobalManager.AnnouncementArea;
        Popup.SetActive(true);
        PopupServerList.SetActive(PopupServerList == go);
        PopupAccount.SetActive(PopupAccount == go);
        PopupConfiguration.SetActive(PopupConfiguration == go);
    }

    /// <summary>
    /// If the announcement area changed while the popup was open, for instance because a server in
    /// another area was chosen, announcements are fetched again. That fetch runs behind a 2 second
    /// UIWaiting whose timeout calls CheckShowAnnoucement, and isNeedShowAnnoucement is set. The
    /// popup closes either way.
    /// </summary>
    public void HidePopup(){
        if (LastAnnouncementArea != UIGlobalManager.AnnouncementArea){
            UIWaiting.ShowWaiting(Global.GetString(960), Global.GetString(980), 2f, new UIWaiting.OnTimeout(CheckShowAnnoucement));
            UIGlobalManager.Active.WWWGetAnnouncement();
            UIGlobalManager.isNeedShowAnnoucement = true;
        }
        Popup.SetActive(false);
    }

    /// <summary>
    /// Timeout handler of that 2 second wait. It shows the announcements when UIGlobalManager
    /// reports the download done, and otherwise shows message 4702 through LobbyNetworkManager.
    /// </summary>
    public void CheckShowAnnoucement() {
        UIWaiting.HideWaiting();
        if (UIGlobalManager.isWWWAnnoucementOk) {
            ShowAnnouncement();
        }
        else {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(4702));
        }
    }

    /// <summary>
    /// With no cached list, this downloads again in ShowServerListUi mode, and GetServerList opens
    /// the popup once the data arrives; with a cached list the popup opens at once.
    /// </summary>
    public void ShowServerList() {
		LastAnnouncementArea = UIGlobalManager.AnnouncementArea;
        if (serverListJason.Count <= 0){
            WWWGainServerList (LoginState.ShowServerListUi);
        }
        else
        {
            ShowPopup(PopupServerList);
            RefreshServerList();
        }
    }

    /// <summary>
    /// Builds one row per list entry, reusing pooled rows. The template is active only while clones
    /// are made, so clones start active and the template never shows in the grid. The saved zone
    /// and id mark the current server: its checkbox is checked and its collider disabled so it
    /// cannot be picked again.
    /// </summary>
    public void RefreshServerList() {
        PopupSeverItemObj.SetActive(true);
        int showCount = 0;
        for (int i = 0; i < serverListJason.Count; i++) {
            showCount++;
            ServerListStruct serverItem = new ServerListStruct();
            serverItem.InitFromJason(serverListJason[i]);
            string selectZone = string.Empty;
            string selectId = string.Empty;
            PlayerSetting.LoadPlayerSelectServerId(ref selectZone, ref selectId);
            // int.Parse throws on a non-numeric state and stops the refresh part way through. A
            // numeric state is cast without a range check, so 1 becomes Crowded and 7 matches no
            // case below.
            ServerStatus serverStatus = (ServerStatus)int.Parse(serverItem.ServerState);

            GameObject item = null;
            if (i < PopupSeverItems.Count) {
                item = PopupSeverItems[i];
            }
            else {
                item = NGUITools.AddChild(PopupServerListGrid.gameObject, PopupSeverItemObj, false);
                PopupSeverItems.Add(item);
            }
            // Names are zero-padded to three digits, so row 7 ends in _007 and sorts before row
            // 10, which ends in _010.
            item.name = string.Format("{0}_{1:D3}", PopupSeverItemObj.name, i);
            //Label
            item.transform.FindChild("Label").GetComponent<UILabel>().text = serverItem.ServerName;
            //Selection
			item.GetComponent<UIButtonMessage>().strParam = i.ToString();


            //Status
            Color spriteColor = GlobalFunction.GetColorFromString("7A7A7A");
            // The colour starts at the same value as Maintenance, so a state outside the enum is
            // coloured like Maintenance but keeps its previous label text.
            switch (serverStatus) {
                case ServerStatus.Recommended:
                    spriteColor = GlobalFunction.GetColorFromString("007A29");
                    break;
                case ServerStatus.Crowded:
                    spriteColor = GlobalFunction.GetColorFromString("A1A918");
                    break;
                case ServerStatus.Full:
                    spriteColor = GlobalFunction.GetColorFromString("9E2319");
                    break;
                case ServerStatus.Maintenance:
                    spriteColor = GlobalFunction.GetColorFromString("7A7A7A");
                    break;
            }
            item.transform.FindChild("Status/Sprite").GetComponent<UISprite>().color = spriteColor;
            switch (serverStatus) {
                case ServerStatus.Recommended:
                    item.transform.FindChild("Status/Label").GetComponent<UILabel>().text = Global.GetString(683);
                    break;
                case ServerStatus.Crowded:
                    item.transform.FindChild("Status/Label").GetComponent<UILabel>().text = Global.GetString(692);
                    break;
                case ServerStatus.Full:
                    item.transform.FindChild("Status/Label").GetComponent<UILabel>().text = Global.GetString(684);
                    break;
                case ServerStatus.Maintenance:
                    item.transform.FindChild("Status/Label").GetComponent<UILabel>().text = Global.GetString(685);
                    break;
            }

            item.SetActive(true);
            // Reused rows had their collider state set on an earlier pass, so both branches set it
            // explicitly.
            if (serverItem.ServerZone.Equals(selectZone) && serverItem.ServerId.Equals(selectId)) {
                item.GetComponent<UICheckbox>().isChecked = true;
                item.collider.enabled = false;
            }
            else {
                item.collider.enabled = true;
            }
        }

        // Rows beyond the current list length are hidden rather than destroyed, so a longer list
        // later reuses them.
        for (int i = showCount; i < PopupSeverItems.Count; i++) {
            PopupSeverItems[i].SetActive(false);
        }

        PopupSeverItemObj.SetActive(false);
        // repositionNow makes the grid lay out its rows again on its next update, after rows were
        // shown or hidden.
        PopupServerListGrid.repositionNow = true;
    }

    /// <summary>
    /// Each row's strParam carries its index as text. int.Parse throws on non-numeric input, while
    /// an index outside the list only skips the server change. Both refreshes below run in either
    /// case and read the selection back from PlayerSetting.
    /// </summary>
    public void OnSelectionChange(string indexStr) {
        int index = int.Parse(indexStr);
        if (index < serverListJason.Count && index >= 0) {
            ServerListStruct serverItem = new ServerListStruct();
            serverItem.InitFromJason(serverListJason[index]);
            // Entries with an empty zone or id are not selectable, and the current server stays
            // unchanged.
            if (!string.IsNullOrEmpty(serverItem.ServerZone) && !string.IsNullOrEmpty(serverItem.ServerId)) {
				LobbyNetworkManager.ChangeServerIndex(serverItem.ServerZone, serverItem.ServerId, serverItem.ServerIp, serverItem.ServerPort);
                PopupServerListGrid.repositionNow = true;
            }
        }
        RefreshServerList();
        RefreshServerName();
    }

    /// <summary>
    /// Finds the entry matching the saved zone and id, shows its name, points LobbyNetworkManager
    /// at its address and sets the announcement area, then returns. With no match, the label is
    /// cleared and the first entry is used the same way, so an empty list leaves the label empty.
    /// Nothing happens unless serverListJason is an array, which a fresh JsonData is not.
    /// </summary>
    public void RefreshServerName() {
        if (serverListJason != null && serverListJason.IsArray) {
			for (int i = 0; i < serverListJason.Count; i++) {
                string zoneId = string.Empty;
                string serverId = string.Empty;
                ServerListStruct serverItem = new ServerListStruct();
                serverItem.InitFromJason(serverListJason[i]);
                PlayerSetting.LoadPlayerSelectServerId(ref zoneId, ref serverId);
                if (serverItem.ServerZone.Equals(zoneId) && serverItem.ServerId.Equals(serverId)) {
                    SetServerName(serverItem.ServerName);
                    LobbyNetworkManager.ChangeServerIndex(serverItem.ServerZone, serverItem.ServerId, serverItem.ServerIp, serverItem.ServerPort);
                    UIGlobalManager.AnnouncementArea = serverItem.AnnouncementArea;
					
                    return;
                }
            }

            ServerNameLabel.text = string.Empty;
            // Fallback when the saved selection is missing from the list, for example after
            // ClearData.
            if (serverListJason.Count > 0) {
                ServerListStruct serverItem = new ServerListStruct();
                serverItem.InitFromJason(serverListJason[0]);
                SetServerName(serverItem.ServerName);
				LobbyNetworkManager.ChangeServerIndex(serverItem.ServerZone, serverItem.ServerId, serverItem.ServerIp, serverItem.ServerPort);
                UIGlobalManager.AnnouncementArea = serverItem.AnnouncementArea;
            }
        }
    }

    /// <summary>
    /// Keeps curServerName, LobbyNetworkManager.zoneName and the label in step with each other.
    /// </summary>
    private void SetServerName(string serverName) {
        curServerName = serverName;
        LobbyNetworkManager.zoneName = serverName;
        ServerNameLabel.text = serverName;
    }

    /// <summary>
    /// Runs every frame from Update. It re-applies curServerName when the saved platform code
    /// differs from curLoginType or when force is set, as OnChooseLanguage does after a language
    /// change.
    /// </summary>
    public void UpdateServerName(bool force = false) {
        int login = 0; ;
        PlayerSetting.LoadPlayerSelectLoginPlatform(ref login);
        if (curLoginType != login || force) {
            SetServerName(curServerName);
        }
    }

    /// <summary>
    /// Splits on '|' and reads fields 1 and 3: for "z|1|name|7", zone is "1" and id is "7". A
    /// string with fewer than four fields throws IndexOutOfRangeException.
    /// </summary>
    public void FormatZoneServer(string serverStr, ref string zone, ref string id) {
        string[] results = serverStr.Split('|');
        zone = results[ZoneIdIndex];
        id = results[ServerIdIndex];
    }

    /// <summary>
    /// Same scheme with fields 7 and 8, so the string needs at least nine fields.
    /// </summary>
    public void FormatServerIpPort(string serverStr, ref string ip, ref string port) {
        string[] results = serverStr.Split('|');
        ip = results[ServerIpIndex];
        port = results[ServerPortIndex];
    }

    /// <summary>
    /// Despite its name, this overload opens nothing; PressLogin calls it when the saved data for a
    /// platform is missing.
    /// </summary>
    void ShowPopupAccount() {
        SdkLjManager.Active.Logout(string.Empty);
    }

    /// <summary>
    /// Opens the account popup with exactly one of its panels active. The platform panel is set up
    /// again each time it is shown, and the login panel is refilled from saved credentials.
    /// </summary>
    void ShowPopupAccount(GameObject go) {
        ShowPopup(PopupAccount);
        PopupAccountBackground.SetActive(true);
        PopupAccountFindPassword.SetActive(PopupAccountFindPassword == go);
        PopupAccountLogged.SetActive(PopupAccountLogged == go);
        PopupAccountLogoutConfirm.SetActive(PopupAccountLogoutConfirm == go);
        PopupAccountEmailRegister.SetActive(PopupAccountEmailRegister == go);
        PopupAccountPlatform.SetActive(PopupAccountPlatform == go);
        PopupAccountLogin.SetActive(PopupAccountLogin == go);
        if (PopupAccountPlatform == go) {
            InitPopupAccountPlatForm();
        }
        if (PopupAccountLogin == go) {
            InitEmailLogined();
        }
    }

    /// <summary>
    /// Prefills the login fields from the saved pair, or clears both when no email is saved, and
    /// always empties the three registration fields.
    /// </summary>
    void InitEmailLogined() {
        string email = string.Empty;
        string password = string.Empty;
        PlayerSetting.LoadPlayerEmailAndPassword(ref email, ref password);
        if (!string.IsNullOrEmpty(email)) {
            UserInputEmail.text = email;
            UserInputEmailPasswordInput.text = password;
        }
        else {
            UserInputEmail.text = string.Empty;
            UserInputEmailPasswordInput.text = string.Empty;
        }

        UserInputRegistEmail.text = string.Empty;
        UserInputRegistEmailPasswordInput.text = string.Empty;
        UserInputRegistEmailPasswordConfirm.text = string.Empty;
    }

    /// <summary>
    /// Shows the email and visitor options, hides the other three, and turns on the reminder label
    /// only under the saved platform. A saved code outside these five leaves every reminder hidden.
    /// </summary>
    void InitPopupAccountPlatForm() {
        int login = 0;
        PlayerSetting.LoadPlayerSelectLoginPlatform(ref login);

        PopupAccountPlatformEmail.transform.FindChild("Label_Reminder").gameObject.SetActive(false);
        PopupAccountPlatformVistor.transform.FindChild("Label_Reminder").gameObject.SetActive(false);
        PopupAccountPlatformKakao.transform.FindChild("Label_Reminder").gameObject.SetActive(false);
        PopupAccountPlatformNaver.transform.FindChild("Label_Reminder").gameObject.SetActive(false);
        PopupAccountPlatformFacebook.transform.FindChild("Label_Reminder").gameObject.SetActive(false);

        PopupAccountPlatformEmail.name = "1_" + PopupAccountPlatformEmail.name;
        PopupAccountPlatformVistor.name = "2_" + PopupAccountPlatformVistor.name;

        PopupAccountPlatformEmail.SetActive(true);
        PopupAccountPlatformVistor.SetActive(true);

        PopupAccountPlatformKakao.SetActive(false);
        PopupAccountPlatformNaver.SetActive(false);
        PopupAccountPlatformFacebook.SetActive(false);

        switch (login) {
            case (int)Global.LoginPlatformType.Email:
                PopupAccountPlatformEmail.transform.FindChild("Label_Reminder").gameObject.SetActive(true);
                break;
            case (int)Global.LoginPlatformType.Visitor:
                PopupAccountPlatformVistor.transform.FindChild("Label_Reminder").gameObject.SetActive(true);
                break;
            case (int)Global.LoginPlatformType.Kakao:
                PopupAccountPlatformKakao.transform.FindChild("Label_Reminder").gameObject.SetActive(true);
                break;
            case (int)Global.LoginPlatformType.Naver:
                PopupAccountPlatformNaver.transform.FindChild("Label_Reminder").gameObject.SetActive(true);
                break;
            case (int)Global.LoginPlatformType.Facebook:
                PopupAccountPlatformFacebook.transform.FindChild("Label_Reminder").gameObject.SetActive(true);
                break;
        }
        PopupAccountPlatformGrid.repositionNow = true;
    }
    /* ---------------------------------------------------------------- */
    void SelectVistorPlatformLogin() {
        // Saves Visitor as the platform, so the next PressLogin matches no branch and auto-logs in
        // through PressLoginDefault.
        HidePopup();
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
        PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.Visitor);
    }
    /* ---------------------------------------------------------------- */
    void SelectEamilPlatformLogin() {
        ShowPopupAccount(PopupAccountLogin);
    }
    /* ---------------------------------------------------------------- */
    void SelectNaverPlatformLogin() {
    }

    /// <summary>
    /// The result handlers share one pattern. On Success they save the platform code and account,
    /// refresh the server name and play button, and show message 585. On Failure they show
    /// failureInfo, or 22065 when it is empty, and on Cancel they show 22066. This one and the two
    /// like it further down also close the popup and do not start a login.
    /// </summary>
    public void HandleNaverLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                HidePopup();
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.Naver);
                PlayerSetting.SavePlayerNaverAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /* ---------------------------------------------------------------- */
    void SelectKakaoPlatformLogin() {
    }

    /// <summary>
    /// The SDK handlers from here on leave the popup alone on Success. Instead they show a 30
    /// second overlay and call StartCheckUpdateAutoLogin, so UpdateDone later logs in with the code
    /// just saved.
    /// </summary>
    public void HandleChina360LoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.China360);
                PlayerSetting.SavePlayer360Account(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
               
                if(Active) {
                    Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
                }
                StartCheckUpdateAutoLogin();
                
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /// <summary>
    /// Same as the first handler: it closes the popup and saves, without starting a login.
    /// </summary>
    public void HandleKakaoLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                HidePopup();
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.Kakao);
                PlayerSetting.SavePlayerKakaoAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }
    /* ---------------------------------------------------------------- */
    void SelectFacebookPlatformLogin() {
    }

    /// <summary>
    /// Same as the first handler: it closes the popup and saves the account, without starting a
    /// login.
    /// </summary>
    public void HandleFacebookLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                HidePopup();
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.Facebook);
                PlayerSetting.SavePlayerFacebookAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /// <summary>
    /// Besides the account, it saves the session id, which the matching Press method later joins to
    /// the account with a pipe.
    /// </summary>
    public void HandleXiaoMiLoginResult(string accountName, string sessionId, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
				
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.ChinaXiaoMi);
                PlayerSetting.SavePlayerXiaoMiAccount(accountName);
                PlayerSetting.SavePlayerXiaoMiAccountSession(sessionId);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                if (Active) {
                    Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
                }
                StartCheckUpdateAutoLogin();
                break;
            case Global.LoginStatus.Failure:
				
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
				
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /// <summary>
    /// Same Success, Failure and Cancel handling as the other SDK handlers, with this platform's
    /// code and account saved before the auto-login.
    /// </summary>
    public void HandleBaiduLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.ChinaBaiDu);
                PlayerSetting.SavePlayerBaiduAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                if (Active) {
                    Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
                }
                StartCheckUpdateAutoLogin();
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /// <summary>
    /// Same pattern: save, refresh, overlay, then StartCheckUpdateAutoLogin on Success.
    /// </summary>
    public void HandleWdjLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
		
        switch (result) {
            case Global.LoginStatus.Success:
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.ChinaWdj);
                PlayerSetting.SavePlayerWdjAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                if (Active) {
                    Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
                }
                StartCheckUpdateAutoLogin();
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /// <summary>
    /// Same pattern as the other SDK handlers, with this platform's code and loader.
    /// </summary>
    public void HandleUcLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.ChinaUc);
                PlayerSetting.SavePlayerUcAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                if (Active) {
                    Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
                }
                StartCheckUpdateAutoLogin();
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /// <summary>
    /// Same pattern as the other SDK handlers, with this platform's code and loader.
    /// </summary>
    public void HandleTencentLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.ChinaTencent);
                PlayerSetting.SavePlayerTencentAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                if (Active) {
                    Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
                }
                StartCheckUpdateAutoLogin();
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /// <summary>
    /// Same pattern as the other SDK handlers, with this platform's code and loader.
    /// </summary>
    public void HandleLenovoLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.ChinaLenovo);
                PlayerSetting.SavePlayerLenovoAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                if (Active) {
                    Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
                }
                StartCheckUpdateAutoLogin();
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }

    /// <summary>
    /// Success here completes the login started by SdkLjManager.Active.Login in PressLogin, and the
    /// auto-login path then uses PressLoginLj.
    /// </summary>
    public void HandleLjLoginResult(string accountName, Global.LoginStatus result, string failureInfo = "") {
        switch (result) {
            case Global.LoginStatus.Success:
                PlayerSetting.SavePlayerSelectLoginPlatform((int)Global.LoginPlatformType.ChinaLj);
                PlayerSetting.SavePlayerLjAccount(accountName);
                UpdateServerName();
                RefreshMainPlayButton();
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(585), DataTables.GameConst.Color_Green_Positive);
                if (Active) {
                    Active.ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, null, false);
                }
                StartCheckUpdateAutoLogin();
                break;
            case Global.LoginStatus.Failure:
                if (string.IsNullOrEmpty(failureInfo)) {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22065), DataTables.GameConst.Color_Red_Negative);
                }
                else {
                    UIGlobalManager.Active.AddAndShowAlertMessage(failureInfo, DataTables.GameConst.Color_Red_Negative);
                }
                break;
            case Global.LoginStatus.Cancel:
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22066), DataTables.GameConst.Color_Green_Positive);
                break;
        }
    }
    /* ---------------------------------------------------------------- */
    void ShowEmailRegist() {
        ShowPopupAccount(PopupAccountEmailRegister);
    }

    /// <summary>
    /// Email, password and confirmation are lower-cased before use, so the comparison ignores case
    /// and the lower-case password is what gets sent. A mismatch only shows message 584, and a pair
    /// rejected by DoEmailLoginCheck hides the overlay.
    /// </summary>
    void PressRegistEmailCheck() {
        string email = UserInputRegistEmail.text;
        string password = UserInputRegistEmailPasswordInput.text;
        string passwordConfirm = UserInputRegistEmailPasswordConfirm.text;
        email = email.ToLower();
        password = password.ToLower();
        passwordConfirm = passwordConfirm.ToLower();
        if (password != passwordConfirm) {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(584), DataTables.GameConst.Color_Red_Negative);
        }
        else {
            if (LobbyNetworkManager.DoEmailLoginCheck(email, password)) {
                PressLoginEmailRegist(email, password);
            }
            else {
                HideWaiting(true);
            }
        }
    }
    /// <summary>
    /// Sends the registration request with a 30 second overlay whose timeout brings the menu back
    /// through ShowMainPlayButton, and keeps the pair for ProcessLoginSuccess.
    /// </summary>
    public void PressLoginEmailRegist(string email, string password) {
        if (LobbyNetworkManager.DoEmailLoginCheck(email, password)) {
            ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, new OnTimeout(ShowMainPlayButton));
            LobbyNetworkManager.ConnectToLobbyServer(email, password, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Offline_Register_Req);
            LastLoginEmail = email;
            LastLoginPassword = password;
        }
        else {
            HideWaiting(true);
        }
    }

    /// <summary>
    /// Stores LastLoginEmail and LastLoginPassword only when the saved platform is Email, so a
    /// login on any other platform leaves the stored email pair untouched.
    /// </summary>
    public static void ProcessLoginSuccess() {
        int saveLogin = 0;
        PlayerSetting.LoadPlayerSelectLoginPlatform(ref saveLogin);
        if (saveLogin == (int)Global.LoginPlatformType.Email) {
            PlayerSetting.SavePlayerEmailAndPassword(LastLoginEmail, LastLoginPassword);
        }
    }

    /// <summary>
    /// Opens a 10 second UIWaiting and lower-cases the entered email and password before passing
    /// them on.
    /// </summary>
    void PressLoginEmailCheck() {
        UIWaiting.ShowWaiting(Global.GetString(960), Global.GetString(980), 10f, null);
        string email = UserInputEmail.text;
        string password = UserInputEmailPasswordInput.text;
        email = email.ToLower();
        password = password.ToLower();
        PressLoginEmailCheck(email, password);
    }
    /// <summary>
    /// On acceptance, adds this class's own 30 second overlay and sends the check request; on
    /// rejection, hides both the UIWaiting and this overlay.
    /// </summary>
    public void PressLoginEmailCheck(string email, string password)
    {
        if (LobbyNetworkManager.DoEmailLoginCheck(email, password)) {
            ShowWaiting(Global.GetString(960), Global.GetString(980), 30f, new OnTimeout(ShowMainPlayButton));
            LobbyNetworkManager.ConnectToLobbyServer (email, password, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Offline_Email_Check_Req);
            LastLoginEmail = email;
            LastLoginPassword = password;
        }
        else {
            UIWaiting.HideWaiting(false);
            HideWaiting(true);
        }
    }

    /// <summary>
    /// Opens the find-password panel, empties the security code label and sends a request with
    /// empty credentials; FindPassword refuses to continue while that label is still empty.
    /// </summary>
    void ShowFindPassword() {
        ShowPopupAccount(PopupAccountFindPassword);
        ServerFindPasswordSecurityCode.text = string.Empty;
        LobbyNetworkManager.ConnectToLobbyServer (string.Empty, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Offline_Avatar_FindPasswd_Req);
    }

    /// <summary>
    /// Stops with a notice while ServerFindPasswordSecurityCode is empty. An email that fails
    /// CheckEmailFormat ends the method without a message; otherwise the entered email and code go
    /// out behind a 30 second overlay.
    /// </summary>
    void FindPassword() {
        if (string.IsNullOrEmpty (ServerFindPasswordSecurityCode.text)) {
            UIGlobalManager.Active.AddAndShowAlertMessage ("Need Security Code", DataTables.GameConst.Color_Green_Positive);
            return;
        }
        string email = UserInputFindPasswordEmail.text;
        string securityCode = UserInputFindPasswordSecurityCode.text;

        if (LobbyNetworkManager.CheckEmailFormat (email)) {
            ShowWaiting (Global.GetString (960), Global.GetString (980), 30f, null, false);
            LobbyNetworkManager.ConnectToLobbyServer (email, securityCode, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Offline_SessionPasswd_Req);
        }
    }

    /// <summary>
    /// Shows the logout confirmation panel labelled with the saved email.
    /// </summary>
    void ShowLoginOutConfirm() {
        ShowPopupAccount(PopupAccountLogoutConfirm);
        string email = string.Empty;
        string password = string.Empty;
        PlayerSetting.LoadPlayerEmailAndPassword(ref email, ref password);
        PopupAccountLogoutEmail.text = email;
    }

    /// <summary>
    /// Closes the popup, saves platform 0 and blanks the stored email pair, so the next PressLogin
    /// starts the SDK login; the server name is then recomputed.
    /// </summary>
    void LoginOutConfirm() {
        HidePopup();
        PlayerSetting.SavePlayerSelectLoginPlatform(0);
        PlayerSetting.SavePlayerEmailAndPassword(string.Empty, string.Empty);
        RefreshServerName();
    }

    void LoginOutCancel() {
        ShowPopupAccount(PopupAccountLogged);
    }
    /* ---------------------------------------------------------------- */
    void ShowConfiguration() {
        ShowPopup(PopupConfiguration);
        RefreshConfiguration();
    }

    /// <summary>
    /// Hides the three option items, picks the enabled or disabled unregister button and resyncs
    /// the music checkbox. It then lays out List/Grid before clamping the draggable list, so the
    /// bounds are taken from the new layout.
    /// </summary>
    void RefreshConfiguration() {
        PopupConfigurationLanguageItem.SetActive(false);
        PopupConfigurationClearItem.SetActive(false);
        PopupConfigurationUnregisterItem.SetActive(false);
        // CheckUnregisterButton returns false, so the disabled variant is shown.
        if (CheckUnregisterButton()) {
            EnableUnregisterButton(true);
        }
        else {
            EnableUnregisterButton(false);
        }
        PopupConfigurationMusicCheckbox.startsChecked = PlayerSetting.LoadMusicConfig();
        PopupConfiguration.transform.FindChild("List/Grid").GetComponent<UIGrid>().Reposition();
        
		PopupConfiguration.transform.FindChild("List").GetComponent<UIDraggablePanel>().RestrictWithinBounds(false);
    }

    bool CheckUnregisterButton() {
        return false;
    }

    /// <summary>
    /// Either child may be missing, and each is toggled only if found; when both exist, exactly one
    /// of them is active.
    /// </summary>
    void EnableUnregisterButton(bool enable) {
        Transform resetButton = PopupConfigurationUnregisterItem.transform.FindChild("ClearButton");
        Transform disableButton = PopupConfigurationUnregisterItem.transform.FindChild("ClearButton_Disable");
        if (resetButton) {
            resetButton.gameObject.SetActive(enable);
        }
        if (disableButton) {
            disableButton.gameObject.SetActive(!enable);
        }
    }

    /// <summary>
    /// PlayerPrefs.DeleteAll wipes every saved preference, then the server name is recomputed from
    /// whatever selection PlayerSetting returns afterwards.
    /// </summary>
    public void ClearData() {
        PlayerPrefs.DeleteAll();
        RefreshServerName();
    }

    /// <summary>
    /// The two SoundManager calls run after LoadLevel returns and stop the sound effects and the
    /// music.
    /// </summary>
    void RestartGame() {
        Application.LoadLevel(Global.RestartScene);
        SoundManager.Active.StopAllSoundEffect();
        SoundManager.Active.StopBGM(0);
    }

    /// <summary>
    /// The previous setting is read before the new one is saved, so the music restarts only when
    /// switching from off to on. Muting sets AudioListener.volume to 0, which silences all audio,
    /// not only the music.
    /// </summary>
    void OnSwitchMusic(bool on) {
        bool playBGM = PlayerSetting.LoadMusicConfig();
        PlayerSetting.SaveMusicConfig(on);
        if (on) {
            AudioListener.volume = 1.0f;
            if (!playBGM){
                PlayBgm();
            }
        }
        else {
            AudioListener.volume = 0.0f;
        }
    }

    void OpenSelectLanguage() {
        HidePopup();
        ShowConfigurationChild(ConfigurationLanguage);
        RefreshSelectLanguage();
    }

    /// <summary>
    /// Builds a fixed eight items, reusing pooled ones, so Global.LanguageIconId and
    /// Global.LanguageNameString need at least eight entries. Each item's strParam is its index,
    /// "3" for the fourth item, and names are padded to two digits, as in Language_03.
    /// </summary>
    void RefreshSelectLanguage() {
        ConfigurationLanguageItem.SetActive(true);
        for (int i = 0; i < 8; i++) {
            GameObject item = null;
            if (i < ConfigurationLanguageItems.Count) {
                item = ConfigurationLanguageItems[i];
            }
            else {
                item = NGUITools.AddChild(ConfigurationLanguageGrid.gameObject, ConfigurationLanguageItem, false);
                ConfigurationLanguageItems.Add(item);
            }
            item.name = string.Format("Language_{0:D2}", i);
            GlobalFunction.ChangeSpriteAtlas(item.transform.FindChild("Sprite").GetComponent<UISprite>(), Global.LanguageIconId[i]);
            item.transform.FindChild("Label").GetComponent<UILabel>().text = Global.LanguageNameString[i];
            item.GetComponent<UIButtonMessage>().strParam = string.Empty + i;
        }
        ConfigurationLanguageItem.SetActive(false);
        ConfigurationLanguageGrid.repositionNow = true;
    }

    /// <summary>
    /// Shows the child container with exactly one of its four panels active.
    /// </summary>
    void ShowConfigurationChild(GameObject go) {
        ConfigurationChilds.SetActive(true);
        ConfigurationLanguage.SetActive(ConfigurationLanguage == go);
        ConfigurationClearPrompt.SetActive(ConfigurationClearPrompt == go);
        ConfigurationStaff.SetActive(ConfigurationStaff == go);
        ConfigurationService.SetActive(ConfigurationService == go);
    }

    void HideConfigurationChild() {
        ConfigurationChilds.SetActive(false);
    }

    void OnCloseChooseLanguage() {
        HideConfigurationChild();
        ShowConfiguration();
    }

    /// <summary>
    /// A non-numeric parameter does nothing. On a successful change, RefreshText is sent to this
    /// object and its children, with no error when nothing handles it, and the server name is
    /// redrawn. The configuration popup reopens whether or not the change succeeded.
    /// </summary>
    void OnChooseLanguage(string str) {
        int index;
        if (int.TryParse(str, out index)) {
            if (Global.ChangeLanguage(index)) {
                gameObject.BroadcastMessage("RefreshText", SendMessageOptions.DontRequireReceiver);
                UpdateServerName(true);
            }
            HideConfigurationChild();
            ShowConfiguration();
        }
    }

    /// <summary>
    /// This method and ShowUnregisterPrompt share ConfigurationClearPrompt. Each swaps which title
    /// label is visible and sets Button_OK's strParam to Logout or Unregister, which
    /// OnClearPromptClick reads.
    /// </summary>
    void ShowClearPrompt() {
        ShowConfigurationChild(ConfigurationClearPrompt);
        Transform label = ConfigurationClearPrompt.transform.FindChild("Title/Label");
        if (label) {
            label.gameObject.SetActive(true);
        }
        Transform unregLabel = ConfigurationClearPrompt.transform.FindChild("Title/Label_Unreg");
        if (unregLabel) {
            unregLabel.gameObject.SetActive(false);
        }
        Transform button = ConfigurationClearPrompt.transform.FindChild("Button_OK");
        if (button) {
            UIButtonMessage buttonMessage = button.GetComponent<UIButtonMessage>();
            if (buttonMessage) {
                buttonMessage.strParam = "Logout";
            }
        }
    }

    /// <summary>
    /// Logout wipes saved data, closes the prompt, and refreshes the configuration and play button
    /// before showing message 698.
    /// </summary>
    void OnClearPromptClick(string strParam) {
        if (string.Equals(strParam, "Logout")) {
            ClearData();
            HideConfigurationChild();
            RefreshConfiguration();
            RefreshMainPlayButton();
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(698), DataTables.GameConst.Color_Green_Positive);
        }
        else if (string.Equals(strParam, "Unregister")) {
        }
    }

    void OnClearPromptCancel() {
        HideConfigurationChild();
    }

    void ShowUnregisterPrompt() {
        ShowConfigurationChild(ConfigurationClearPrompt);
        Transform label = ConfigurationClearPrompt.transform.FindChild("Title/Label");
        if (label) {
            label.gameObject.SetActive(false);
        }
        Transform unregLabel = ConfigurationClearPrompt.transform.FindChild("Title/Label_Unreg");
        if (unregLabel) {
            unregLabel.gameObject.SetActive(true);
        }
        Transform button = ConfigurationClearPrompt.transform.FindChild("Button_OK");
        if (button) {
            UIButtonMessage buttonMessage = button.GetComponent<UIButtonMessage>();
            if (buttonMessage) {
                buttonMessage.strParam = "Unregister";
            }
        }
    }

    /// <summary>
    /// Does nothing without a saved account code; otherwise it shows a 10 second UIWaiting and
    /// sends a logout request with that code.
    /// </summary>
    public void UnregistNaverAccount() {
        string accountCode = string.Empty;
        PlayerSetting.LoadPlayerNaverAccount(ref accountCode);
        if (!string.IsNullOrEmpty(accountCode)) {
            UIWaiting.ShowWaiting(Global.GetString(960), Global.GetString(980), 10f, null);
            LobbyNetworkManager.ConnectToLobbyServer(accountCode, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_Logout_Req);
        }
    }

    /// <summary>
    /// Does nothing without a saved id; otherwise it shows a 10 second UIWaiting and sends a delete
    /// request with that id.
    /// </summary>
    public void UnregisterFacebookAccount() {
        string playerID = string.Empty;
        PlayerSetting.LoadPlayerFacebookAccount(ref playerID);
        if (!string.IsNullOrEmpty(playerID)) {
            UIWaiting.ShowWaiting(Global.GetString(960), Global.GetString(980), 10f, null);
            LobbyNetworkManager.ConnectToLobbyServer(playerID, string.Empty, (int)SDOAuthProtocol_MsgOpCode_Tag.SDOAuthProtocol_DeleteAccount_Req);
        }
    }

    public void HandleNaverLogoutResult(bool success) {
    }

    /// <summary>
    /// On success, push work stops, saved data is wiped and RestartGame is called by name one
    /// second later; on failure only message 22155 shows. In both cases the prompt closes and the
    /// configuration refreshes.
    /// </summary>
    public void HandleNaverUnregisterResult(bool success) {
        if (success) {
            if (PushNotificationManager.Active) {
                PushNotificationManager.Active.StopWork();
            }
            ClearData();
            RefreshMainPlayButton();
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22154), DataTables.GameConst.Color_Green_Positive);
            Invoke("RestartGame", 1.0f);
        }
        else {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22155), DataTables.GameConst.Color_Red_Negative);
        }
        HideConfigurationChild();
        RefreshConfiguration();
    }

    /// <summary>
    /// Same as the handler above, except that it does not restart the game.
    /// </summary>
    public void HandleFacebookUnregisterResult(bool success) {
        if (success) {
            if (PushNotificationManager.Active) {
                PushNotificationManager.Active.StopWork();
            }
            ClearData();
            RefreshMainPlayButton();
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22154), DataTables.GameConst.Color_Green_Positive);
        }
        else {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(22155), DataTables.GameConst.Color_Red_Negative);
        }
        HideConfigurationChild();
        RefreshConfiguration();
    }

    private void ShowStaff() {
        HidePopup();
        ShowConfigurationChild(ConfigurationStaff);
        RefreshStaff();
    }

    /// <summary>
    /// DestroyImmediate removes the previous clone before a new one is added, so two copies never
    /// coexist. The clip area is set to 80 percent of the screen in UI units: on a 1920 by 1080
    /// screen with ratio 1.5 that is 1024 by 576, and the Info block starts 360 below the centre.
    /// </summary>
    private void RefreshStaff() {
        if (ConfigurationStaffListCopy) {
            DestroyImmediate(ConfigurationStaffListCopy);
        }
        ConfigurationStaffList.SetActive(true);
        ConfigurationStaffListCopy = NGUITools.AddChild(ConfigurationStaff, ConfigurationStaffList, false);
        ConfigurationStaffList.SetActive(false);
        UIPanel panel = ConfigurationStaffListCopy.GetComponent<UIPanel>();
        if (panel) {
            float ratio = GlobalFunction.GetResolutionRatio();
            Vector4 clipRange = panel.clipRange;
            clipRange.z = Screen.width / ratio * 0.8f;
            clipRange.w = Screen.height / ratio * 0.8f;
            panel.clipRange = clipRange;

            Transform infoTransform = ConfigurationStaffListCopy.transform.FindChild("Info");
            if (infoTransform) {
                Vector3 pos = infoTransform.localPosition;
                pos.y = -Screen.height / ratio * 0.5f;
                infoTransform.localPosition = pos;

                UILabel infoLabel = ConfigurationStaffListCopy.transform.FindChild("Info/Label").GetComponent<UILabel>();
                // The label wraps at the same 80 percent width, 1024 in that example, and string
                // 4724 is used as a format with the version as {0}.
                infoLabel.lineWidth = (int)(Screen.width / ratio * 0.8f);
                infoLabel.text = string.Format(Global.GetString(4724), GetVersion());
            }
        }
    }

    /// <summary>
    /// Reopens the configuration popup and destroys the clone at the end of the frame; UpdateStaff
    /// stops scrolling once it is gone.
    /// </summary>
    private void HideStaff() {
        ShowPopup(PopupConfiguration);
        HideConfigurationChild();
        Destroy(ConfigurationStaffListCopy);
    }

    /// <summary>
    /// Scrolls the credits up by Time.deltaTime times 0.5 each frame, which is 0.5 units per
    /// second, unless the player is holding the panel, then clamps it at the lower bound.
    /// </summary>
    private void UpdateStaff() {
        if (ConfigurationStaffListCopy) {
            UIDraggablePanel panel = ConfigurationStaffListCopy.GetComponent<UIDraggablePanel>();
            if (panel) {
                if (!panel.Pressed()) {
                    panel.MoveAbsolute(new Vector3(0, Time.deltaTime * 0.5f, 0));
                    panel.RestrictWithinBoundsLower();
                }
            }
        }
    }

    /// <summary>
    /// Closes the popup and shows the service panel, laying out its grid before clamping the list,
    /// as RefreshConfiguration does.
    /// </summary>
    private void ShowService() {
        HidePopup();
        ShowConfigurationChild(ConfigurationService);
        ConfigurationService.transform.FindChild("List/Grid").GetComponent<UIGrid>().Reposition();
        ConfigurationService.transform.FindChild("List").GetComponent<UIDraggablePanel>().RestrictWithinBounds(false);
    }

    private void HideService() {
        ShowPopup(PopupConfiguration);
        HideConfigurationChild();
    }
    /* ---------------------------------------------------------------- */
    void ShowAnnouncement() {
        // This is the only place MainPlayShowFlag becomes true. Announcements show only when
        // UIGlobalManager exists and reports its download done, but the flag and HideWaiting(true)
        // run regardless, so the play button appears even without announcements.
        if (UIGlobalManager.Active && UIGlobalManager.isWWWAnnoucementOk) {
            UIGlobalManager.Active.ShowAnnouncement();
        }
        MainPlayShowFlag = true;
        HideWaiting(true);
    }

    /// <summary>
    /// Hands the URL to Application.OpenURL; UpdateBinary is the caller in this class.
    /// </summary>
    void OpenHyperLink(string url) {
        Application.OpenURL(url);
    }
    /* ---------------------------------------------------------------- */
    void ShowVersion() {
        // Fills the version label once at Start; RefreshStaff puts the same text into the credits.
        VersionLabel.text = GetVersion();
    }

    /// <summary>
    /// Returns "V " plus the version and a trailing space, because force is empty: 1.2.3 gives "V
    /// 1.2.3 ". An empty version returns an empty string.
    /// </summary>
    string GetVersion() {
        string version = GlobalFunction.GetVersionNumber();
		string force = string.Empty;
		
        if(string.IsNullOrEmpty(version))
        {
            return string.Empty;
        }
        return "V " + version + ' ' + force;
    }

    /// <summary>
    /// On Android, reads a manifest meta-data value through a static Java helper, passing the
    /// current activity; on other platforms it returns an empty string.
    /// </summary>
    string GetChannel() {
        string channel = string.Empty;
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass unityclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaClass pushclass = new AndroidJavaClass("com.walnut.baidupush.Utils");
            AndroidJavaObject activity = unityclass.GetStatic<AndroidJavaObject>("currentActivity");
            channel = pushclass.CallStatic<string>("getMetaValue", activity, "BaiduPush_CHANNEL");
        }
        return channel;
    }

}
