/*
 * Runs a game-master tool screen built on NGUI. It first downloads a server list and logs in
 * through NetworkGm, then switches between exclusive panels for push messages, push scanning,
 * bans, timed events, gift sending, player log queries and store order lookups. Each panel's
 * handler reads its input widgets, validates them, shows a red alert through UIGlobalManager on
 * bad input, and passes the values to a NetworkGm send method. The public Show...Result,
 * ShowIapInfResult and ShowPushScanner... methods take reply data and format it into label text,
 * using lookup dictionaries this class fills: log types, types, stores and money tables. The
 * player log and order views keep shared state between calls (selected log type, type, store,
 * search type, current page) and export lists that are cleared before each query and handed to
 * ExcelUtil.Instance.ExportToExcel on request.
 */
using LitJson;
using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using VelbeRio.Table;

/// <summary>
/// Awake overwrites the static Active, so with more than one instance in a scene, only the most
/// recently awakened one stays reachable through it.
/// </summary>
public class UiGm : MonoBehaviour
{
	/// <summary>
	/// Base camera scale that CheckResolution multiplies by the resolution ratio on x and y; the z
	/// component is copied unchanged.
	/// </summary>
	private Vector3 m_scale = Vector3.one * 0.8f;
	/// <summary>
	/// Set in Awake, so it is available to other components from their Start onward.
	/// </summary>
	public static UiGm Active;
	public Camera UiCamera;
	/// <summary>
	/// Screen size last applied by CheckResolution; UpdateOrientation compares the current screen
	/// against these two values to decide whether to rescale.
	/// </summary>
	[HideInInspector]
	public int m_width;
	[HideInInspector]
	public int m_height;
	public GameObject Login;
	public GameObject LoginWaiting;
	public GameObject LoginInput;
	public GameObject LoginFail;
	public UIPopupList LoginInputPopupList;
	public UIInput LoginInputUserName;
	public UIInput LoginInputPassword;
	public GameObject LanguageConfig;
	public UIGrid ConfigurationLanguageGrid;
	public GameObject ConfigurationLanguageItem;
	public GameObject Main;
	public GameObject Push;
	public UIPopupList PushPopupList;
	public GameObject PushUnicastPush;
	public GameObject PushTagPush;
	public GameObject PushBoradcastPush;
	public GameObject PushBoradcastPushWithAwards;
	public UILabel PushUnicastNickname;
	public UILabel PushUnicastContent;
	public UILabel PushTagTag;
	public UILabel PushTagContent;
	public UILabel PushBroadcastContent;
	public UILabel PushBroadcastWithAwardsContent;
	public UILabel PushBroadcastWithAwardsTitle;
	public UILabel PushBroadcastWithAwardsDesc;
	public UILabel PushBroadcastWithAwardsHour;
	public UILabel PushBroadcastWithAwardsAwards;
	public GameObject PushScanner;
	public GameObject PushScannerStartScan;
	public GameObject PushScannerScanning;
	public UICheckbox PushScannerStartScanForce;
	public GameObject BanUser;
	public UIInput BanUserNickname;
	public UIInput BanUserReason;
	public UIInput BanUserExpireDateDay;
	public UIInput BanUserExpireDateHour;
	public UICheckbox BanUserLogin;
	public UICheckbox BanUserBroadcast;
	public GameObject Event;
	public UIDraggablePanel EventLayoutDraggablePanel;
	public UITable EventLayoutTable;
	public GameObject EventStartButton;
	public GameObject EventStopButton;
	public GameObject EventLayoutEventId;
	public GameObject EventLayoutActivityName;
	public GameObject EventLayoutActivityDesc;
	public GameObject EventLayoutStartDate;
	public GameObject EventLayoutLastTime;
	public GameObject EventLayoutGiftTitle;
	public GameObject EventLayoutGiftDesc;
	public GameObject EventLayoutGiftList;
	public GameObject EventLayoutSlogan;
	public GameObject EventLayoutRaidBoss;
	public GameObject EventLayoutGiftTitle_1;
	public GameObject EventLayoutGiftDesc_1;
	public GameObject EventLayoutGiftList_1;
	public GameObject EventLayoutGiftTitle_2;
	public GameObject EventLayoutGiftDesc_2;
	public GameObject EventLayoutGiftList_2;
	public GameObject EventLayoutGiftTitle_3;
	public GameObject EventLayoutGiftDesc_3;
	public GameObject EventLayoutGiftList_3;
	public GameObject EventLayoutGiftTitle_4;
	public GameObject EventLayoutGiftDesc_4;
	public GameObject EventLayoutGiftList_4;
	public UIPopupList EventPopupList;
	public UIInput EventId;
	public UIInput EventActivityName;
	public UIInput EventActivityDesc;
	public UIInput EventStartingDateYear;
	public UIInput EventStartingDateMonth;
	public UIInput EventStartingDateDay;
	public UIInput EventStartingDateHour;
	public UIInput EventStartingDateMinute;
	public UIInput EventLastTimeDay;
	public UIInput EventLastTimeHour;
	public UIInput EventLastTimeMinute;
	public UIInput EventGiftTitle;
	public UIInput EventGiftDesc;
	public UIInput EventGiftList;
	public UIInput EventSlogen;
	public UIInput EventRaidBoss;
	public UIInput EventGiftTitle_1;
	public UIInput EventGiftDesc_1;
	public UIInput EventGiftList_1;
	public UIInput EventGiftTitle_2;
	public UIInput EventGiftDesc_2;
	public UIInput EventGiftList_2;
	public UIInput EventGiftTitle_3;
	public UIInput EventGiftDesc_3;
	public UIInput EventGiftList_3;
	public UIInput EventGiftTitle_4;
	public UIInput EventGiftDesc_4;
	public UIInput EventGiftList_4;
	public GameObject SendGift;
	public UIInput SendGiftNickname;
	public UIInput SendGiftGiftTitle;
	public UIInput SendGiftGiftDesc;
	public UIInput SendGiftGiftList;
	public GameObject PlayerStats;
	public UILabel PlayerStatsName;
	public GameObject PSLogTypeSection;
	public UIGrid PSLogTypeSectionGrid;
	public UILabel PSLogTypeName;
	public GameObject PSLogSection;
	public UIGrid PSLogSectionGrid;
	public UILabel PSTypeName;
	public UILabel PSStartDateYear;
	public UILabel PSStartDateMonth;
	public UILabel PSStartDateDay;
	public UILabel PSStartDateHour;
	public UILabel PSStartDateMinute;
	public UILabel PSEndDateYear;
	public UILabel PSEndDateMonth;
	public UILabel PSEndDateDay;
	public UILabel PSEndDateHour;
	public UILabel PSEndDateMinute;
	public GameObject PlayerStatsResult;
	public UILabel resultLabel;
	public UILabel psPageLabel;
	/// <summary>
	/// Selected log category (a key of logTypeDic) and the selected type within it (a key of the
	/// matching type dictionary); together they pick the request in OnGetPlayerStats and the
	/// special message cases in the result methods.
	/// </summary>
	private int curLogType;
	private int curType;
	/// <summary>
	/// Paging state, written only by RefreshPageNum from reply data; the previous and next page
	/// handlers step within 1..maxPageNum.
	/// </summary>
	private int curPageNum;
	private int maxPageNum;
	public GameObject OrderInquiry;
	public UILabel OrderInquiryName;
	public UILabel OrderInquiryNumber;
	public GameObject OrderInquiryResult;
	public UILabel OrderInquiryResultLabel;
	public GameObject OIStoreSection;
	public UIGrid OIStoreSectionGrid;
	public UILabel OIStoreName;
	/// <summary>
	/// Key of storeDic for the chosen store; it is sent with every order query.
	/// </summary>
	private int curStoreType;
	/// <summary>
	/// Remembered by the two search buttons so GetOrderInquiry knows which query to send.
	/// </summary>
	private GmDefine.OrderInquiryType searchType;
	/// <summary>
	/// Cache of instantiated language rows, reused each time the language overlay opens so rows are
	/// cloned only once.
	/// </summary>
	private List<GameObject> ConfigurationLanguageItems = new List<GameObject>();
	/// <summary>
	/// Maps event types to their popup labels. The popup selection is mapped back to a type by
	/// comparing label text, so two types with equal label text could not be told apart.
	/// </summary>
	private Dictionary<GmDefine.EventType, string> eventName = new Dictionary<GmDefine.EventType, string>();
	/// <summary>
	/// Option dictionaries keyed by the integer sent to the server and labeled with localized text;
	/// InitDefaultType refills them each time the player stats panel opens.
	/// </summary>
	public Dictionary<int, string> logTypeDic = new Dictionary<int, string>();
	public Dictionary<int, string> resItemDic = new Dictionary<int, string>();
	public Dictionary<int, string> hcConsumeDic = new Dictionary<int, string>();
	public Dictionary<int, string> armyOperatorDic = new Dictionary<int, string>();
	public Dictionary<int, string> raidInfoDic = new Dictionary<int, string>();
	/// <summary>
	/// Row count for ordinary paged queries and for the page count in RefreshPageNum;
	/// numPerPageExport is the much larger row count used when a whole category is requested at
	/// once.
	/// </summary>
	private int numPerPage = 30;
	private int numPerPageExport = 1500;
	/// <summary>
	/// Export buffers, one per log category; OnGetPlayerStats clears all five before each search
	/// and OnExportPlayerStatsToExcel reads the one for the current category.
	/// </summary>
	public List<GmDefine.RaidLogInfo> exportRaidInfoList = new List<GmDefine.RaidLogInfo>();
	public List<GmDefine.ArmyOperator> exportArmyInfoList = new List<GmDefine.ArmyOperator>();
	public List<GmDefine.HCConsumeLog> exportHCConcumeInfoList = new List<GmDefine.HCConsumeLog>();
	public List<GmDefine.HCChargeLog> exportHCChargeInfoList = new List<GmDefine.HCChargeLog>();
	public List<GmDefine.HCResItemConsumeLog> exportResConsumeInfoList = new List<GmDefine.HCResItemConsumeLog>();
	/// <summary>
	/// Store labels keyed 0–5; the same integers are cast to GmDefine.StoreType when order results
	/// are shown.
	/// </summary>
	public Dictionary<int, string> storeDic = new Dictionary<int, string>();
	/// <summary>
	/// Keyed by shop id as a string and read by ShowHCChargeResult. The per-store tables below are
	/// keyed by store product id and read by GetMoneyByStore.
	/// </summary>
	public Dictionary<string, int> shopIdMoneyDic = new Dictionary<string, int>();
	private Dictionary<string, int> googlePlayMoneyDic = new Dictionary<string, int>();
	private Dictionary<string, int> iosMoneyDic = new Dictionary<string, int>();
	private Dictionary<string, int> lgStoreMoneyDic = new Dictionary<string, int>();
	private Dictionary<string, int> nStoreMoneyDic = new Dictionary<string, int>();
	private Dictionary<string, int> ollehStorePlayMoneyDic = new Dictionary<string, int>();
	private Dictionary<string, int> tStoreMoneyDic = new Dictionary<string, int>();
	public List<GmDefine.IAPInfo> exportOrderInfoList = new List<GmDefine.IAPInfo>();
	/// <summary>
	/// Extra popup entry appended after the downloaded servers; choosing it points NetworkGm at
	/// PushServerName on a fixed port instead of at a server-list entry.
	/// </summary>
	private static string PushServer = "Push Server";
	public static string PushServerName = "203.0.113.10";
	/// <summary>
	/// Holds only the 'list' array of the server list reply; OnServerListChange rescans it to turn
	/// a chosen name into an address and port.
	/// </summary>
	private JsonData serverListJason = new JsonData();
	/// <summary>
	/// Runs before Start, so Active is assigned and the money tables filled before the login flow
	/// begins. The NetworkGm.Instance value read here is not kept.
	/// </summary>
	private void Awake()
	{
		NetworkGm instance = NetworkGm.Instance;
		UiGm.Active = this;
		this.InitMoneyDic();
	}
	/// <summary>
	/// The language is initialized before ShowLogin starts the server list download and shows the
	/// login panel.
	/// </summary>
	private void Start()
	{
		Global.InitLanguage();
		this.ShowLogin();
		UnityEngine.Debug.Log(Global.CurrLanguage);
	}
	/// <summary>
	/// Hides the shared UI manager's channel view every frame, when such a manager exists, so it
	/// does not appear over this screen.
	/// </summary>
	private void Update()
	{
		if (UIGlobalManager.Active)
		{
			UIGlobalManager.Active.HideChannel();
		}
	}
	/// <summary>
	/// Calls CheckResolution only when the screen size differs from the last applied size. m_width
	/// and m_height are written only when scaling actually happens, so while the scaling conditions
	/// are unmet this check keeps triggering.
	/// </summary>
	private void UpdateOrientation()
	{
		if (Screen.width != this.m_width || Screen.height != this.m_height)
		{
			this.CheckResolution();
		}
	}
	/// <summary>
	/// Rescales from the base m_scale each time instead of the current scale, so repeated calls do
	/// not compound. For example, m_scale 0.8 with a ratio of 1.25 gives 1.0 on every call. It acts
	/// only when scaling is enabled and the UI camera exists and is orthographic.
	/// </summary>
	private void CheckResolution()
	{
		if (Global.UiNeedScale && this.UiCamera != null && this.UiCamera.isOrthoGraphic)
		{
			if (this.m_scale == Vector3.zero)
			{
				this.m_scale = this.UiCamera.transform.localScale;
			}
			float resolutionRatio = GlobalFunction.GetResolutionRatio();
			this.UiCamera.transform.localScale = new Vector3(this.m_scale.x * resolutionRatio, this.m_scale.y * resolutionRatio, this.m_scale.z);
			this.m_width = Screen.width;
			this.m_height = Screen.height;
		}
	}
	/// <summary>
	/// Activates only the panel passed in and deactivates the other eight. Passing any other object
	/// hides all nine. The language overlay is not part of this set and keeps its own state.
	/// </summary>
	private void ShowPanel(GameObject go)
	{
		this.Login.SetActive(go == this.Login);
		this.Main.SetActive(go == this.Main);
		this.Push.SetActive(go == this.Push);
		this.PushScanner.SetActive(go == this.PushScanner);
		this.BanUser.SetActive(go == this.BanUser);
		this.Event.SetActive(go == this.Event);
		this.SendGift.SetActive(go == this.SendGift);
		this.PlayerStats.SetActive(go == this.PlayerStats);
		this.OrderInquiry.SetActive(go == this.OrderInquiry);
	}
	/// <summary>
	/// Shows the waiting view and starts GetServerList, which replaces it with the input view or
	/// the failure view when the downloads finish.
	/// </summary>
	public void ShowLogin()
	{
		this.ShowPanel(this.Login);
		this.ShowLoginContent(this.LoginWaiting);
		base.StartCoroutine(this.GetServerList());
	}
	/// <summary>
	/// Two downloads in sequence: the entry URL first, and the server list URL only if the entry
	/// succeeded and Global.ProcessEntryText accepted its text.
	/// </summary>
	private IEnumerator GetServerList()
	{
		WWW wwwEntry = new WWW(Global.GetWWWEntryUrl());
		yield return wwwEntry;
		if (string.IsNullOrEmpty(wwwEntry.error) && Global.ProcessEntryText(wwwEntry.text))
		{
			WWW www = new WWW(Global.GetServerListUrl());
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				// The reply is parsed as JSON, and only its 'list' member, the array of servers,
				// is kept for RefreshServerList and OnServerListChange.
				this.serverListJason = JsonMapper.ToObject(www.text);
				this.serverListJason = this.serverListJason["list"];
				this.ShowLoginContent(this.LoginInput);
				this.RefreshServerList(this.serverListJason);
			}
			else
			{
				UnityEngine.Debug.LogError("Cannot connect url: " + Global.GetServerListUrl() + " with error: " + www.error);
				this.ShowLoginContent(this.LoginFail);
			}
		}
		else
		{
			// A download error or an entry text rejected by ProcessEntryText both end here;
			// OnRetry restarts the whole sequence through ShowLogin.
			UnityEngine.Debug.LogError("Cannot connect url: " + Global.GetServerListUrl() + " with error: " + wwwEntry.error);
			this.ShowLoginContent(this.LoginFail);
		}
	}
	/// <summary>
	/// Rebuilds the popup from scratch: one entry per server name in array order, the push entry
	/// last, and the first entry selected.
	/// </summary>
	private void RefreshServerList(JsonData list)
	{
		this.LoginInputPopupList.items.Clear();
		for (int i = 0; i < list.Count; i++)
		{
			ServerListStruct serverListStruct = new ServerListStruct();
			// Each array element is parsed through ServerListStruct to get its display name;
			// OnServerListChange repeats the same parsing to find the address.
			serverListStruct.InitFromJason(this.serverListJason[i]);
			this.LoginInputPopupList.items.Add(serverListStruct.ServerName);
		}
		this.LoginInputPopupList.items.Add(UiGm.PushServer);
		if (this.LoginInputPopupList.items.Count > 0)
		{
			// Selects the first downloaded server, or the push entry when the array is empty.
			this.LoginInputPopupList.selection = this.LoginInputPopupList.items[0];
		}
	}
	/// <summary>
	/// Turns a popup label back into the connection settings held by NetworkGm. The push entry uses
	/// PushServerName with port 9933. Other names match by exact string equality; the loop does not
	/// stop at a match, so if names repeat, the last matching server wins. int.Parse throws if the
	/// port text is not numeric.
	/// </summary>
	private void OnServerListChange(string item)
	{
		if (item.Equals(UiGm.PushServer))
		{
			NetworkGm.serverName = UiGm.PushServerName;
			NetworkGm.serverPort = 9933;
			return;
		}
		for (int i = 0; i < this.serverListJason.Count; i++)
		{
			ServerListStruct serverListStruct = new ServerListStruct();
			serverListStruct.InitFromJason(this.serverListJason[i]);
			if (item.Equals(serverListStruct.ServerName))
			{
				NetworkGm.serverName = serverListStruct.ServerIp;
				NetworkGm.serverPort = int.Parse(serverListStruct.ServerPort);
			}
		}
	}
	/// <summary>
	/// Shows exactly one of the three login sub-views: waiting, input or failure.
	/// </summary>
	private void ShowLoginContent(GameObject go)
	{
		this.LoginWaiting.SetActive(go == this.LoginWaiting);
		this.LoginInput.SetActive(go == this.LoginInput);
		this.LoginFail.SetActive(go == this.LoginFail);
	}
	/// <summary>
	/// Only the user name is required; the password is passed as typed, even when empty. The login
	/// panel is hidden at once and no other panel is shown here.
	/// </summary>
	public void OnPressLogin()
	{
		if (!string.IsNullOrEmpty(this.LoginInputUserName.text))
		{
			NetworkGm.ConnectToLobbyServer(this.LoginInputUserName.text, this.LoginInputPassword.text);
			this.Login.SetActive(false);
			return;
		}
		// The same alert is used when the player name is empty in the search panels.
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101004), Color.red);
	}
	private void OnRetry()
	{
		this.ShowLogin();
	}
	/// <summary>
	/// Returns to the login panel, which starts a fresh server list download, and then disconnects.
	/// </summary>
	public void OnLogout()
	{
		this.ShowLogin();
		NetworkGm.Disconnect();
	}
	/// <summary>
	/// The string is a language row's strParam, its index 0..7. RefreshText is broadcast to this
	/// object and all its children only when Global.ChangeLanguage reports a change. The overlay
	/// closes for any index that parses and stays open when the text does not parse.
	/// </summary>
	private void OnChooseLanguage(string str)
	{
		int num = 0;
		if (int.TryParse(str, out num))
		{
			if (Global.ChangeLanguage(num))
			{
				base.gameObject.BroadcastMessage("RefreshText", SendMessageOptions.DontRequireReceiver);
			}
			this.OnCloseChooseLanguage();
		}
	}
	private void OpenSelectLanguage()
	{
		this.LanguageConfig.SetActive(true);
		this.RefreshSelectLanguage();
	}
	/// <summary>
	/// Builds exactly eight rows, reusing cached rows and cloning the template for the rest.
	/// Global.LanguageIconId and LanguageNameString must therefore have at least eight entries.
	/// </summary>
	private void RefreshSelectLanguage()
	{
		// The template is switched on while cloning so the clones start active, then switched off
		// at the end so only the clones show.
		this.ConfigurationLanguageItem.SetActive(true);
		for (int i = 0; i < 8; i++)
		{
			GameObject gameObject;
			if (i < this.ConfigurationLanguageItems.Count)
			{
				gameObject = this.ConfigurationLanguageItems[i];
			}
			else
			{
				gameObject = NGUITools.AddChild(this.ConfigurationLanguageGrid.gameObject, this.ConfigurationLanguageItem, false);
				this.ConfigurationLanguageItems.Add(gameObject);
			}
			// The zero-padded names Language_00 to Language_07 keep the lexical order equal to the
			// index order.
			gameObject.name = string.Format("Language_{0:D2}", i);
			GlobalFunction.ChangeSpriteAtlas(gameObject.transform.FindChild("Sprite").GetComponent<UISprite>(), Global.LanguageIconId[i]);
			gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = Global.LanguageNameString[i];
			// The index stored as text is what OnChooseLanguage parses when the row is clicked.
			gameObject.GetComponent<UIButtonMessage>().strParam = string.Empty + i;
		}
		this.ConfigurationLanguageItem.SetActive(false);
		this.ConfigurationLanguageGrid.repositionNow = true;
	}
	private void OnCloseChooseLanguage()
	{
		this.LanguageConfig.SetActive(false);
	}
	public void ShowMain()
	{
		this.ShowPanel(this.Main);
	}
	/// <summary>
	/// Assigns the selection handler rather than adding to it, so reopening the panel does not
	/// stack handlers. The popup is refilled with the four push modes in the current language, and
	/// the first one is selected.
	/// </summary>
	public void ShowPush()
	{
		this.ShowPanel(this.Push);
		this.PushPopupList.onSelectionChange = new UIPopupList.OnSelectionChange(this.OnPushListChange);
		this.PushPopupList.items.Clear();
		this.PushPopupList.items.Add(Global.GetString(101008));
		this.PushPopupList.items.Add(Global.GetString(101009));
		this.PushPopupList.items.Add(Global.GetString(101010));
		this.PushPopupList.items.Add(Global.GetString(101011));
		this.PushPopupList.selection = Global.GetString(101008);
	}
	private void ShowPushContent(GameObject go)
	{
		this.PushUnicastPush.SetActive(go == this.PushUnicastPush);
		this.PushTagPush.SetActive(go == this.PushTagPush);
		this.PushBoradcastPush.SetActive(go == this.PushBoradcastPush);
		this.PushBoradcastPushWithAwards.SetActive(go == this.PushBoradcastPushWithAwards);
	}
	/// <summary>
	/// Matches by label text, so the labels must be looked up exactly as in ShowPush; a label that
	/// matches none of the four leaves the forms as they are.
	/// </summary>
	private void OnPushListChange(string item)
	{
		if (item.Equals(Global.GetString(101008)))
		{
			this.ShowPushContent(this.PushUnicastPush);
			return;
		}
		if (item.Equals(Global.GetString(101009)))
		{
			this.ShowPushContent(this.PushTagPush);
			return;
		}
		if (item.Equals(Global.GetString(101010)))
		{
			this.ShowPushContent(this.PushBoradcastPush);
			return;
		}
		if (item.Equals(Global.GetString(101011)))
		{
			this.ShowPushContent(this.PushBoradcastPushWithAwards);
		}
	}
	/// <summary>
	/// Requires both content and nickname, sends with a fixed hour value of 24, and returns to the
	/// main panel. The tag and plain broadcast sends work the same way; only the award broadcast
	/// reads its hour value from input.
	/// </summary>
	private void SendUnicastPush()
	{
		if (!string.IsNullOrEmpty(this.PushUnicastContent.text) && !string.IsNullOrEmpty(this.PushUnicastNickname.text))
		{
			NetworkGm.SendPush(GmDefine.PushType.Unicast, this.PushUnicastContent.text, this.PushUnicastNickname.text, string.Empty, string.Empty, string.Empty, string.Empty, 24f);
			this.ShowMain();
			return;
		}
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101005), Color.red);
	}
	private void SendTagPush()
	{
		if (!string.IsNullOrEmpty(this.PushTagContent.text) && !string.IsNullOrEmpty(this.PushTagTag.text))
		{
			NetworkGm.SendPush(GmDefine.PushType.Tag, this.PushTagContent.text, string.Empty, this.PushTagTag.text, string.Empty, string.Empty, string.Empty, 24f);
			this.ShowMain();
			return;
		}
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101005), Color.red);
	}
	private void SendBroadcastPush()
	{
		if (!string.IsNullOrEmpty(this.PushBroadcastContent.text))
		{
			NetworkGm.SendPush(GmDefine.PushType.Broadcast, this.PushBroadcastContent.text, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 24f);
			this.ShowMain();
			return;
		}
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101005), Color.red);
	}
	/// <summary>
	/// Checks the award list before the empty-field check, so an empty award list shows the
	/// gift-list alert rather than the missing-field alert. The hour text goes through float.Parse,
	/// which throws on non-numeric text.
	/// </summary>
	private void SendBroadcastPushWithAwards()
	{
		string text = string.Empty;
		if (this.GiftListInvalid(this.PushBroadcastWithAwardsAwards.text, ref text))
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101012) + text, Color.red);
			return;
		}
		if (!string.IsNullOrEmpty(this.PushBroadcastWithAwardsContent.text) && !string.IsNullOrEmpty(this.PushBroadcastWithAwardsTitle.text) && !string.IsNullOrEmpty(this.PushBroadcastWithAwardsDesc.text) && !string.IsNullOrEmpty(this.PushBroadcastWithAwardsAwards.text) && !string.IsNullOrEmpty(this.PushBroadcastWithAwardsHour.text))
		{
			NetworkGm.SendPush(GmDefine.PushType.BroadcastWithAward, this.PushBroadcastWithAwardsContent.text, string.Empty, string.Empty, this.PushBroadcastWithAwardsTitle.text, this.PushBroadcastWithAwardsDesc.text, this.PushBroadcastWithAwardsAwards.text, float.Parse(this.PushBroadcastWithAwardsHour.text));
			this.ShowMain();
			return;
		}
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101005), Color.red);
	}
	/// <summary>
	/// Returns true when text is null or empty, contains any character other than digits and
	/// commas, or has a comma-separated piece that is not an int or has no gift in TableManager.
	/// error receives the offending part: the first bad character is appended, or the bad piece
	/// replaces what was there. Example: '12,a3' stops at 'a' and appends it; '12,999' with no gift
	/// 999 sets error to '999'.
	/// </summary>
	private bool GiftListInvalid(string text, ref string error)
	{
		// Empty input returns true without touching error, so the caller's alert shows only its
		// base message.
		if (string.IsNullOrEmpty(text))
		{
			return true;
		}
		bool flag = false;
		bool flag2 = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			// Only digits and commas are allowed, so spaces, minus signs and other separators all
			// fail here.
			if ((c < '0' || c > '9') && c != ',')
			{
				flag = true;
				error += c;
				break;
			}
		}
		if (!flag)
		{
			// Reached only when every character passed, so each piece is digits or nothing; a
			// piece left empty by a doubled or trailing comma fails TryParse below.
			string[] array = text.Split(new char[]
			{
				','
			});
			for (int j = 0; j < array.Length; j++)
			{
				int giftId;
				// int.TryParse also fails for digit runs too long for an int, so those pieces
				// count as invalid too.
				if (!int.TryParse(array[j], out giftId) || TableManager.GetGiftByID(giftId) == null)
				{
					flag2 = true;
					error = array[j];
					break;
				}
			}
		}
		return flag || flag2;
	}
	/// <summary>
	/// Hides both sub-views until the scan status request is answered; ShowPushScannerStartScan or
	/// ShowPushScannerScanning then shows one of them.
	/// </summary>
	public void ShowPushScanner()
	{
		this.ShowPanel(this.PushScanner);
		this.PushScannerStartScan.SetActive(false);
		this.PushScannerScanning.SetActive(false);
		NetworkGm.SendRequestPushScanStatus();
	}
	/// <summary>
	/// Ignored unless the scanner panel is visible, so a late status reply cannot change a closed
	/// panel.
	/// </summary>
	public void ShowPushScannerStartScan()
	{
		if (this.PushScanner.activeInHierarchy)
		{
			this.PushScannerStartScan.SetActive(true);
			this.PushScannerScanning.SetActive(false);
		}
	}
	public void ShowPushScannerScanning()
	{
		if (this.PushScanner.activeInHierarchy)
		{
			this.PushScannerStartScan.SetActive(false);
			this.PushScannerScanning.SetActive(true);
		}
	}
	/// <summary>
	/// The first argument starts (true) or cancels (false) a scan; the force checkbox is passed
	/// only when starting.
	/// </summary>
	private void StartScan()
	{
		NetworkGm.SendPushScan(true, this.PushScannerStartScanForce.isChecked);
	}
	private void CancelScan()
	{
		NetworkGm.SendPushScan(false, false);
	}
	public void ShowBanUser()
	{
		this.ShowPanel(this.BanUser);
	}
	/// <summary>
	/// Sends the ban length in hours as days × 24 + hours, so 2 days and 5 hours gives 53. Both
	/// fields must parse as ints; zero and negative values pass. The reason may be empty, and the
	/// panel stays open after sending.
	/// </summary>
	private void OnBanUser()
	{
		if (string.IsNullOrEmpty(this.BanUserNickname.text))
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101015), Color.red);
			return;
		}
		int num = 0;
		int num2 = 0;
		if (int.TryParse(this.BanUserExpireDateDay.text, out num) && int.TryParse(this.BanUserExpireDateHour.text, out num2))
		{
			num2 = num * 24 + num2;
		}
		else
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101016), Color.red);
			return;
		}
		NetworkGm.SendBanUser(this.BanUserNickname.text, this.BanUserReason.text, num2, this.BanUserLogin.isChecked, this.BanUserBroadcast.isChecked);
	}
	/// <summary>
	/// Rebuilds eventName on each call; Clear comes first, so Add never meets a duplicate key. The
	/// popup is filled by walking event types 0..24 in order and skipping the excluded ones. Every
	/// type in that range that is not skipped must have an eventName entry, or the indexer throws
	/// KeyNotFoundException. Gacha has a label but is skipped, so it never appears in the popup.
	/// </summary>
	public void ShowEvent()
	{
		this.ShowPanel(this.Event);
		this.eventName.Clear();
		this.eventName.Add(GmDefine.EventType.Code, Global.GetString(101017));
		this.eventName.Add(GmDefine.EventType.Slogen, Global.GetString(101018));
		this.eventName.Add(GmDefine.EventType.Walnutriums, Global.GetString(101020));
		this.eventName.Add(GmDefine.EventType.Resources, Global.GetString(101021));
		this.eventName.Add(GmDefine.EventType.KeepingOnline, Global.GetString(101022));
		this.eventName.Add(GmDefine.EventType.Gacha, Global.GetString(101023));
		this.eventName.Add(GmDefine.EventType.RaidBoss, Global.GetString(101031));
		this.eventName.Add(GmDefine.EventType.BossRush, Global.GetString(101032));
		this.eventName.Add(GmDefine.EventType.MoreExp, Global.GetString(101034));
		this.eventName.Add(GmDefine.EventType.MoreTicket, Global.GetString(101035));
		this.eventName.Add(GmDefine.EventType.MoreScore, Global.GetString(101036));
		this.eventName.Add(GmDefine.EventType.HcNum1, Global.GetString(101033));
		// The server stop label is a literal string, so it stays the same in every language.
		this.eventName.Add(GmDefine.EventType.ServerStop, "StopServer");
		this.EventPopupList.items.Clear();
		for (GmDefine.EventType eventType = GmDefine.EventType.Code; (int)eventType < 25; eventType++)
		{
			if (eventType != GmDefine.EventType.Friend && eventType != GmDefine.EventType.Gacha && eventType != GmDefine.EventType.MoreCpNoon && eventType != GmDefine.EventType.MoreCpDusk && eventType != GmDefine.EventType.FriendNumNew1 && eventType != GmDefine.EventType.FriendNumNew2 && eventType != GmDefine.EventType.FriendNumNew3 && eventType != GmDefine.EventType.FriendNumNew4 && eventType != GmDefine.EventType.HcNum2 && eventType != GmDefine.EventType.HcNum3 && eventType != GmDefine.EventType.HcNum4 && eventType != GmDefine.EventType.FirstCharge)
			{
				this.EventPopupList.items.Add(this.eventName[eventType]);
			}
		}
		// Slogen is the default selection each time the panel opens.
		this.EventPopupList.selection = this.eventName[GmDefine.EventType.Slogen];
	}
	/// <summary>
	/// Shows only the input rows that the selected event kind uses, found by matching the popup
	/// label against eventName. Each branch sets all eight row groups, so no row keeps its state
	/// from the previous selection. The stop button appears only for HcNum1, the one type StopEvent
	/// acts on. Afterwards the table is repositioned and the scroll panel reset so the view fits
	/// the changed rows.
	/// </summary>
	private void OnEventListChange()
	{
		if (this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.Code]) || this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.Gacha]) || this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.ServerStop]))
		{
			this.EventLayoutEventId.SetActive(true);
			this.SetEventLayoutActivityInfo(false);
			this.EventLayoutStartDate.SetActive(true);
			this.EventLayoutLastTime.SetActive(true);
			this.SetEventLayoutSingleGift(false);
			this.EventLayoutSlogan.SetActive(false);
			this.EventLayoutRaidBoss.SetActive(false);
			this.SetEventLayoutMultiGift(false);
		}
		else if (this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.Slogen]))
		{
			this.EventLayoutEventId.SetActive(true);
			this.SetEventLayoutActivityInfo(true);
			this.EventLayoutStartDate.SetActive(true);
			this.EventLayoutLastTime.SetActive(true);
			this.SetEventLayoutSingleGift(true);
			this.EventLayoutSlogan.SetActive(true);
			this.EventLayoutRaidBoss.SetActive(false);
			this.SetEventLayoutMultiGift(false);
		}
		else if (this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.Walnutriums]) || this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.Resources]) || this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.KeepingOnline]))
		{
			this.EventLayoutEventId.SetActive(true);
			this.SetEventLayoutActivityInfo(true);
			this.EventLayoutStartDate.SetActive(true);
			this.EventLayoutLastTime.SetActive(true);
			this.SetEventLayoutSingleGift(false);
			this.EventLayoutSlogan.SetActive(false);
			this.EventLayoutRaidBoss.SetActive(false);
			this.SetEventLayoutMultiGift(false);
		}
		else if (this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.RaidBoss]))
		{
			this.EventLayoutEventId.SetActive(true);
			this.SetEventLayoutActivityInfo(false);
			this.EventLayoutStartDate.SetActive(true);
			this.EventLayoutLastTime.SetActive(true);
			this.SetEventLayoutSingleGift(false);
			this.EventLayoutSlogan.SetActive(false);
			this.EventLayoutRaidBoss.SetActive(true);
			this.SetEventLayoutMultiGift(false);
		}
		else if (this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.BossRush]) || this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.MoreExp]) || this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.MoreTicket]) || this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.MoreScore]))
		{
			this.EventLayoutEventId.SetActive(true);
			this.SetEventLayoutActivityInfo(true);
			this.EventLayoutStartDate.SetActive(true);
			this.EventLayoutLastTime.SetActive(true);
			this.SetEventLayoutSingleGift(false);
			this.EventLayoutSlogan.SetActive(false);
			this.EventLayoutRaidBoss.SetActive(false);
			this.SetEventLayoutMultiGift(false);
		}
		else if (this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.HcNum1]) || this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.FriendNumNew1]))
		{
			this.EventLayoutEventId.SetActive(false);
			this.SetEventLayoutActivityInfo(true);
			this.EventLayoutStartDate.SetActive(true);
			this.EventLayoutLastTime.SetActive(true);
			this.SetEventLayoutSingleGift(false);
			this.EventLayoutSlogan.SetActive(false);
			this.EventLayoutRaidBoss.SetActive(false);
			this.SetEventLayoutMultiGift(true);
		}
		if (this.EventPopupList.selection.Equals(this.eventName[GmDefine.EventType.HcNum1]))
		{
			this.EventStopButton.SetActive(true);
		}
		else
		{
			this.EventStopButton.SetActive(false);
		}
		this.EventLayoutTable.repositionNow = true;
		this.EventLayoutDraggablePanel.ResetPosition();
		this.EventLayoutDraggablePanel.restrictWithinPanel = true;
	}
	private void SetEventLayoutActivityInfo(bool enable)
	{
		this.EventLayoutActivityName.SetActive(enable);
		this.EventLayoutActivityDesc.SetActive(enable);
	}
	private void SetEventLayoutSingleGift(bool enable)
	{
		this.EventLayoutGiftTitle.SetActive(enable);
		this.EventLayoutGiftDesc.SetActive(enable);
		this.EventLayoutGiftList.SetActive(enable);
	}
	/// <summary>
	/// Toggles all twelve rows of the four numbered gift sets together.
	/// </summary>
	private void SetEventLayoutMultiGift(bool enable)
	{
		this.EventLayoutGiftTitle_1.SetActive(enable);
		this.EventLayoutGiftDesc_1.SetActive(enable);
		this.EventLayoutGiftList_1.SetActive(enable);
		this.EventLayoutGiftTitle_2.SetActive(enable);
		this.EventLayoutGiftDesc_2.SetActive(enable);
		this.EventLayoutGiftList_2.SetActive(enable);
		this.EventLayoutGiftTitle_3.SetActive(enable);
		this.EventLayoutGiftDesc_3.SetActive(enable);
		this.EventLayoutGiftList_3.SetActive(enable);
		this.EventLayoutGiftTitle_4.SetActive(enable);
		this.EventLayoutGiftDesc_4.SetActive(enable);
		this.EventLayoutGiftList_4.SetActive(enable);
	}
	/// <summary>
	/// Finds the event type whose label equals the popup selection and parses eight date and
	/// duration fields plus the event id; any parse failure shows alert 101016. The start becomes
	/// seconds since the Unix epoch, built by adding each field as an offset to the epoch, and the
	/// duration becomes minutes. An event that has already ended is refused. Otherwise the type
	/// decides which extra fields are checked and which SendStartEvent overload is called. The loop
	/// stops after the first matching label.
	/// </summary>
	private void StartEvent()
	{
		for (GmDefine.EventType eventType = GmDefine.EventType.Code; (int)eventType < 25; eventType++)
		{
			if (this.eventName.ContainsKey(eventType) && this.EventPopupList.selection.Equals(this.eventName[eventType]))
			{
				if (eventType == GmDefine.EventType.HcNum1 || eventType == GmDefine.EventType.FriendNumNew1)
				{
					// The id row is hidden for these types, so the field is set to 0 before the
					// parse below, which needs an int.
					this.EventId.text = "0";
				}
				int num;
				int num2;
				int month;
				int num3;
				int num4;
				int num5;
				int num6;
				int num7;
				int num8;
				if (int.TryParse(this.EventStartingDateYear.text, out num2) && int.TryParse(this.EventStartingDateMonth.text, out month) && int.TryParse(this.EventStartingDateDay.text, out num3) && int.TryParse(this.EventStartingDateHour.text, out num4) && int.TryParse(this.EventStartingDateMinute.text, out num5) && int.TryParse(this.EventLastTimeDay.text, out num6) && int.TryParse(this.EventLastTimeHour.text, out num7) && int.TryParse(this.EventLastTimeMinute.text, out num8) && int.TryParse(this.EventId.text, out num))
				{
					// Each field is added as an offset, so month 1 and day 1 add nothing and
					// values past their range roll over; day 31 entered for a 30-day month lands
					// on the first day of the next month.
					DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
					dateTime = dateTime.AddYears(num2 - 1970);
					dateTime = dateTime.AddMonths(month - 1);
					dateTime = dateTime.AddDays((double)(num3 - 1));
					dateTime = dateTime.AddHours((double)num4);
					dateTime = dateTime.AddMinutes((double)num5);
					// Duration in minutes, stored back into num8: 1 day, 2 hours and 30 minutes
					// gives (1 × 24 + 2) × 60 + 30 = 1590.
					num8 = (num6 * 24 + num7) * 60 + num8;
					TimeSpan timeSpan = dateTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
					// Seconds from the epoch to the entered time, truncated to an int; this is the
					// start value sent to the server.
					int num9 = (int)timeSpan.TotalSeconds;
					// The entered time, with no time zone applied, plus the duration is compared
					// with local DateTime.Now, so an event whose end has already passed is refused
					// with 101016.
					if (dateTime.AddMinutes((double)num8) < DateTime.Now)
					{
						UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101016), Color.red);
					}
					else
					{
						// These types send only the start, duration and id; every text field is
						// empty and the boss id is 0.
						if (eventType == GmDefine.EventType.Code || eventType == GmDefine.EventType.Gacha || eventType == GmDefine.EventType.ServerStop)
						{
							NetworkGm.SendStartEvent(eventType, num9, num8, num, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0);
						}
						else if (eventType == GmDefine.EventType.Slogen)
						{
							// Slogen checks the single gift list first, then requires the slogan,
							// gift title, gift description, activity name and activity
							// description.
							string text = string.Empty;
							if (this.GiftListInvalid(this.EventGiftList.text, ref text))
							{
								UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101012) + text, Color.red);
							}
							else if (string.IsNullOrEmpty(this.EventSlogen.text) || string.IsNullOrEmpty(this.EventGiftTitle.text) || string.IsNullOrEmpty(this.EventGiftDesc.text) || string.IsNullOrEmpty(this.EventActivityName.text) || string.IsNullOrEmpty(this.EventActivityDesc.text))
							{
								UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101005), Color.red);
							}
							else
							{
								NetworkGm.SendStartEvent(eventType, num9, num8, num, this.EventActivityName.text, this.EventActivityDesc.text, this.EventGiftTitle.text, this.EventGiftDesc.text, this.EventGiftList.text, this.EventSlogen.text, 0);
							}
						}
						else if (eventType == GmDefine.EventType.RaidBoss)
						{
							int bossid;
							// The raid boss id only has to parse as an int; no table lookup checks
							// it here.
							if (!int.TryParse(this.EventRaidBoss.text, out bossid))
							{
								UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101016), Color.red);
							}
							else
							{
								NetworkGm.SendStartEvent(eventType, num9, num8, num, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, bossid);
							}
						}
						else if (eventType == GmDefine.EventType.Walnutriums || eventType == GmDefine.EventType.Resources || eventType == GmDefine.EventType.KeepingOnline || eventType == GmDefine.EventType.BossRush || eventType == GmDefine.EventType.MoreExp || eventType == GmDefine.EventType.MoreTicket || eventType == GmDefine.EventType.MoreScore)
						{
							if (string.IsNullOrEmpty(this.EventActivityName.text) || string.IsNullOrEmpty(this.EventActivityDesc.text))
							{
								UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101005), Color.red);
							}
							else
							{
								NetworkGm.SendStartEvent(eventType, num9, num8, num, this.EventActivityName.text, this.EventActivityDesc.text, string.Empty, string.Empty, string.Empty, string.Empty, 0);
							}
						}
						else if (eventType == GmDefine.EventType.HcNum1 || eventType == GmDefine.EventType.FriendNumNew1)
						{
							string text2 = string.Empty;
							// The || stops at the first invalid list, so text2 holds only that
							// list's offending part.
							if (this.GiftListInvalid(this.EventGiftList_1.text, ref text2) || this.GiftListInvalid(this.EventGiftList_2.text, ref text2) || this.GiftListInvalid(this.EventGiftList_3.text, ref text2) || this.GiftListInvalid(this.EventGiftList_4.text, ref text2))
							{
								UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101012) + text2, Color.red);
							}
							else if (string.IsNullOrEmpty(this.EventActivityName.text.Trim()) || string.IsNullOrEmpty(this.EventActivityDesc.text.Trim()) || string.IsNullOrEmpty(this.EventGiftTitle_1.text.Trim()) || string.IsNullOrEmpty(this.EventGiftTitle_2.text.Trim()) || string.IsNullOrEmpty(this.EventGiftTitle_3.text.Trim()) || string.IsNullOrEmpty(this.EventGiftTitle_4.text.Trim()) || string.IsNullOrEmpty(this.EventGiftDesc_1.text.Trim()) || string.IsNullOrEmpty(this.EventGiftDesc_2.text.Trim()) || string.IsNullOrEmpty(this.EventGiftDesc_3.text.Trim()) || string.IsNullOrEmpty(this.EventGiftDesc_4.text.Trim()))
							{
								UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101005), Color.red);
							}
							else
							{
								// This overload takes no event id; the forced 0 only lets the
								// shared parse step pass.
								NetworkGm.SendStartEvent(eventType, num9, num8, this.EventActivityName.text, this.EventActivityDesc.text, this.EventGiftTitle_1.text, this.EventGiftDesc_1.text, this.EventGiftList_1.text, this.EventGiftTitle_2.text, this.EventGiftDesc_2.text, this.EventGiftList_2.text, this.EventGiftTitle_3.text, this.EventGiftDesc_3.text, this.EventGiftList_3.text, this.EventGiftTitle_4.text, this.EventGiftDesc_4.text, this.EventGiftList_4.text);
							}
						}
					}
				}
				else
				{
					// Any of the nine numeric fields failing to parse ends here, before any
					// type-specific check runs.
					UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101016), Color.red);
				}
				break;
			}
		}
	}
	/// <summary>
	/// Sends a stop only when the selection is the HcNum1 label; any other selection does nothing.
	/// </summary>
	private void StopEvent()
	{
		for (GmDefine.EventType eventType = GmDefine.EventType.Code; (int)eventType < 25; eventType++)
		{
			if (this.eventName.ContainsKey(eventType) && this.EventPopupList.selection.Equals(this.eventName[eventType]) && eventType == GmDefine.EventType.HcNum1)
			{
				NetworkGm.SendStopEvent(eventType);
			}
		}
	}
	private void ShowSendGift()
	{
		this.ShowPanel(this.SendGift);
	}
	/// <summary>
	/// Checks the gift list first, so an empty list shows 101012. Nickname, title and description
	/// are then required. After sending, the four fields are cleared and the panel stays open for
	/// the next gift, unlike the push sends, which return to the main panel.
	/// </summary>
	private void OnSendGift()
	{
		string text = string.Empty;
		if (this.GiftListInvalid(this.SendGiftGiftList.text, ref text))
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101012) + text, Color.red);
			return;
		}
		if (!string.IsNullOrEmpty(this.SendGiftNickname.text) && !string.IsNullOrEmpty(this.SendGiftGiftTitle.text) && !string.IsNullOrEmpty(this.SendGiftGiftDesc.text))
		{
			NetworkGm.SendSendGift(this.SendGiftNickname.text, this.SendGiftGiftTitle.text, this.SendGiftGiftDesc.text, this.SendGiftGiftList.text);
			this.SendGiftNickname.text = string.Empty;
			this.SendGiftGiftTitle.text = string.Empty;
			this.SendGiftGiftDesc.text = string.Empty;
			this.SendGiftGiftList.text = string.Empty;
			return;
		}
		UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101005), Color.red);
	}
	/// <summary>
	/// Resets the search fields first, then calls InitDefaultType, which refills every option
	/// dictionary and selects log type 0 and type 0.
	/// </summary>
	private void ShowPlayerStats()
	{
		this.ShowPanel(this.PlayerStats);
		this.PlayerStatsResult.SetActive(false);
		this.InitDefaultPSSearch();
		this.InitDefaultType();
	}
	/// <summary>
	/// The default range starts at the epoch. These widgets are labels holding text that
	/// GetSearchInfo parses later.
	/// </summary>
	private void InitDefaultPSSearch()
	{
		this.PlayerStatsName.text = string.Empty;
		this.PSStartDateYear.text = "1970";
		this.PSStartDateMonth.text = "1";
		this.PSStartDateDay.text = "1";
		this.PSStartDateHour.text = "0";
		this.PSStartDateMinute.text = "0";
		this.PSEndDateYear.text = "2020";
		this.PSEndDateMonth.text = "1";
		this.PSEndDateDay.text = "1";
		this.PSEndDateHour.text = "0";
		this.PSEndDateMinute.text = "0";
		this.curLogType = 0;
		this.curType = 0;
	}
	/// <summary>
	/// Makes sure the grid has a row for each log type by cloning its first child, so the grid must
	/// already contain one child. Rows are then labeled in the dictionary's enumeration order; each
	/// stores its key as strParam for OnChoosePSLogType and is named with a two-digit index.
	/// </summary>
	private void AddPSLogType()
	{
		if (this.PSLogTypeSectionGrid.transform.childCount < this.logTypeDic.Count)
		{
			int num = this.logTypeDic.Count - this.PSLogTypeSectionGrid.transform.childCount;
			for (int i = 0; i < num; i++)
			{
				NGUITools.AddChild(this.PSLogTypeSectionGrid.gameObject, this.PSLogTypeSectionGrid.transform.GetChild(0).gameObject, false);
			}
		}
		for (int j = 0; j < this.PSLogTypeSectionGrid.transform.childCount; j++)
		{
			if (j > this.logTypeDic.Count)
			{
				this.PSLogTypeSectionGrid.transform.GetChild(j).gameObject.SetActive(false);
			}
			else
			{
				this.PSLogTypeSectionGrid.transform.GetChild(j).gameObject.SetActive(true);
			}
		}
		int num2 = 0;
		foreach (int current in this.logTypeDic.Keys)
		{
			GameObject gameObject = this.PSLogTypeSectionGrid.transform.GetChild(num2).gameObject;
			UIButtonMessage component = gameObject.GetComponent<UIButtonMessage>();
			component.strParam = current.ToString();
			gameObject.name = num2.ToString("00");
			gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = this.logTypeDic[current];
			num2++;
		}
		this.PSLogTypeSectionGrid.repositionNow = true;
	}
	/// <summary>
	/// Same row-filling scheme as AddPSLogType, for the type picker. Rows from typeDic.Count onward
	/// are hidden, so an empty dictionary hides every row. The scroll panel on the grid's parent is
	/// reset after repositioning.
	/// </summary>
	private void AddPSType(Dictionary<int, string> typeDic)
	{
		if (this.PSLogSectionGrid.transform.childCount < typeDic.Count)
		{
			int num = typeDic.Count - this.PSLogSectionGrid.transform.childCount;
			for (int i = 0; i < num; i++)
			{
				NGUITools.AddChild(this.PSLogSectionGrid.gameObject, this.PSLogSectionGrid.transform.GetChild(0).gameObject, false);
			}
		}
		for (int j = 0; j < this.PSLogSectionGrid.transform.childCount; j++)
		{
			if (j >= typeDic.Count)
			{
				this.PSLogSectionGrid.transform.GetChild(j).gameObject.SetActive(false);
			}
			else
			{
				this.PSLogSectionGrid.transform.GetChild(j).gameObject.SetActive(true);
			}
		}
		int num2 = 0;
		foreach (int current in typeDic.Keys)
		{
			GameObject gameObject = this.PSLogSectionGrid.transform.GetChild(num2).gameObject;
			UIButtonMessage component = gameObject.GetComponent<UIButtonMessage>();
			component.strParam = current.ToString();
			gameObject.name = num2.ToString("00");
			gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = typeDic[current];
			num2++;
		}
		this.PSLogSectionGrid.repositionNow = true;
		this.PSLogSectionGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	/// <summary>
	/// Keys are the integers sent to the server. In each type dictionary the last entry uses string
	/// 101614, and OnGetPlayerStats treats exactly those last keys (13, 17, 4 and 2) as a request
	/// for every other type in that category. One log type has no dictionary; see OnClickPSType.
	/// </summary>
	private void InitDefaultType()
	{
		this.logTypeDic.Clear();
		this.logTypeDic.Add(0, Global.GetString(101531));
		this.logTypeDic.Add(1, Global.GetString(101532));
		this.logTypeDic.Add(2, Global.GetString(101533));
		this.logTypeDic.Add(3, Global.GetString(101534));
		this.logTypeDic.Add(4, Global.GetString(101535));
		this.AddPSLogType();
		this.resItemDic.Clear();
		this.resItemDic.Add(0, Global.GetString(101601));
		this.resItemDic.Add(1, Global.GetString(101602));
		this.resItemDic.Add(2, Global.GetString(101603));
		this.resItemDic.Add(3, Global.GetString(101604));
		this.resItemDic.Add(4, Global.GetString(101605));
		this.resItemDic.Add(5, Global.GetString(101606));
		this.resItemDic.Add(6, Global.GetString(101607));
		this.resItemDic.Add(7, Global.GetString(101608));
		this.resItemDic.Add(8, Global.GetString(101609));
		this.resItemDic.Add(9, Global.GetString(101610));
		this.resItemDic.Add(10, Global.GetString(101611));
		this.resItemDic.Add(11, Global.GetString(101612));
		this.resItemDic.Add(12, Global.GetString(101613));
		this.resItemDic.Add(13, Global.GetString(101614));
		this.hcConsumeDic.Clear();
		this.hcConsumeDic.Add(0, Global.GetString(101651));
		this.hcConsumeDic.Add(1, Global.GetString(101652));
		this.hcConsumeDic.Add(2, Global.GetString(101653));
		this.hcConsumeDic.Add(3, Global.GetString(101654));
		this.hcConsumeDic.Add(4, Global.GetString(101655));
		this.hcConsumeDic.Add(5, Global.GetString(101656));
		// Key 6 takes string 101667 while the other keys follow string order; the key, not the
		// string id, is what is sent.
		this.hcConsumeDic.Add(6, Global.GetString(101667));
		this.hcConsumeDic.Add(7, Global.GetString(101657));
		this.hcConsumeDic.Add(8, Global.GetString(101658));
		this.hcConsumeDic.Add(9, Global.GetString(101659));
		this.hcConsumeDic.Add(10, Global.GetString(101660));
		this.hcConsumeDic.Add(11, Global.GetString(101661));
		this.hcConsumeDic.Add(12, Global.GetString(101662));
		this.hcConsumeDic.Add(13, Global.GetString(101663));
		this.hcConsumeDic.Add(14, Global.GetString(101664));
		this.hcConsumeDic.Add(15, Global.GetString(101665));
		this.hcConsumeDic.Add(16, Global.GetString(101666));
		this.hcConsumeDic.Add(17, Global.GetString(101614));
		this.armyOperatorDic.Clear();
		this.armyOperatorDic.Add(0, Global.GetString(102301));
		this.armyOperatorDic.Add(1, Global.GetString(102302));
		this.armyOperatorDic.Add(2, Global.GetString(102303));
		this.armyOperatorDic.Add(3, Global.GetString(102304));
		this.armyOperatorDic.Add(4, Global.GetString(101614));
		this.raidInfoDic.Clear();
		this.raidInfoDic.Add(0, Global.GetString(102401));
		this.raidInfoDic.Add(1, Global.GetString(102402));
		this.raidInfoDic.Add(2, Global.GetString(101614));
		// Must come after the fills above, because both calls index these dictionaries.
		this.OnChoosePSLogType("0");
		this.OnChoosePSType("0");
	}
	private void OnClickPSLogType()
	{
		this.PSLogTypeSection.SetActive(true);
	}
	/// <summary>
	/// Opens the type picker filled from the current log type's dictionary. HC_CHARGE passes a new
	/// empty dictionary, which hides every row.
	/// </summary>
	private void OnClickPSType()
	{
		this.PSLogSection.SetActive(true);
		switch ((GmDefine.GameLogType)this.curLogType)
		{
		case GmDefine.GameLogType.RES_ITEM_CONSUME:
			this.AddPSType(this.resItemDic);
			break;
		case GmDefine.GameLogType.HC_CHARGE:
			this.AddPSType(new Dictionary<int, string>());
			break;
		case GmDefine.GameLogType.HC_CONSUME:
			this.AddPSType(this.hcConsumeDic);
			break;
		case GmDefine.GameLogType.ARMY_INFO:
			this.AddPSType(this.armyOperatorDic);
			break;
		case GmDefine.GameLogType.RAID_INFO:
			this.AddPSType(this.raidInfoDic);
			break;
		}
	}
	/// <summary>
	/// Changing the log type always resets the type to 0, because the previous type key may not
	/// exist in the new category.
	/// </summary>
	private void OnChoosePSLogType(string _logType)
	{
		this.curLogType = int.Parse(_logType);
		this.PSLogTypeSection.SetActive(false);
		this.PSLogTypeName.text = this.logTypeDic[this.curLogType];
		this.OnChoosePSType("0");
	}
	/// <summary>
	/// For HC_CHARGE the type label stays empty. The other categories index their dictionary, which
	/// throws if the key is missing.
	/// </summary>
	private void OnChoosePSType(string _type)
	{
		this.curType = int.Parse(_type);
		this.PSLogSection.SetActive(false);
		string text = string.Empty;
		switch ((GmDefine.GameLogType)this.curLogType)
		{
		case GmDefine.GameLogType.RES_ITEM_CONSUME:
			text = this.resItemDic[this.curType];
			break;
		case GmDefine.GameLogType.HC_CHARGE:
			text = string.Empty;
			break;
		case GmDefine.GameLogType.HC_CONSUME:
			text = this.hcConsumeDic[this.curType];
			break;
		case GmDefine.GameLogType.ARMY_INFO:
			text = this.armyOperatorDic[this.curType];
			break;
		case GmDefine.GameLogType.RAID_INFO:
			text = this.raidInfoDic[this.curType];
			break;
		}
		this.PSTypeName.text = text;
	}
	/// <summary>
	/// Checks each field's range on its own. Day is not checked against the month, so 31 passes for
	/// every month and then rolls over when the date is built.
	/// </summary>
	private bool checkDataValid(int year, int month, int day, int hour, int minute)
	{
		return year >= 1970 && year <= 9999 && month >= 1 && month <= 12 && day >= 1 && day <= 31 && hour >= 0 && hour <= 23 && minute >= 0 && minute <= 59;
	}
	/// <summary>
	/// Fills the ref arguments only on success and returns whether they are valid; on failure it
	/// shows one alert and leaves the caller's defaults. Start and end become seconds since the
	/// epoch, built the same way as in StartEvent. The end is not required to come after the start.
	/// </summary>
	private bool GetSearchInfo(ref string nickName, ref int logType, ref int type, ref int startTime, ref int endTime)
	{
		bool result = false;
		if (string.IsNullOrEmpty(this.PlayerStatsName.text))
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101004), Color.red);
		}
		else
		{
			nickName = this.PlayerStatsName.text;
			int num;
			int num2;
			int month;
			int num3;
			int num4;
			int num5;
			int num6;
			int num7;
			int num8;
			int num9;
			if (int.TryParse(this.PSStartDateYear.text, out num2) && int.TryParse(this.PSStartDateMonth.text, out month) && int.TryParse(this.PSStartDateDay.text, out num3) && int.TryParse(this.PSStartDateHour.text, out num4) && int.TryParse(this.PSStartDateMinute.text, out num5) && int.TryParse(this.PSEndDateYear.text, out num6) && int.TryParse(this.PSEndDateMonth.text, out num7) && int.TryParse(this.PSEndDateDay.text, out num8) && int.TryParse(this.PSEndDateHour.text, out num9) && int.TryParse(this.PSEndDateMinute.text, out num))
			{
				if (this.checkDataValid(num2, month, num3, num4, num5) && this.checkDataValid(num6, num7, num8, num9, num))
				{
					logType = this.curLogType;
					type = this.curType;
					DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
					dateTime = dateTime.AddYears(num2 - 1970);
					dateTime = dateTime.AddMonths(month - 1);
					dateTime = dateTime.AddDays((double)(num3 - 1));
					dateTime = dateTime.AddHours((double)num4);
					dateTime = dateTime.AddMinutes((double)num5);
					TimeSpan timeSpan = dateTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
					startTime = (int)timeSpan.TotalSeconds;
					DateTime dateTime2 = new DateTime(1970, 1, 1, 0, 0, 0);
					dateTime2 = dateTime2.AddYears(num6 - 1970);
					dateTime2 = dateTime2.AddMonths(num7 - 1);
					dateTime2 = dateTime2.AddDays((double)(num8 - 1));
					dateTime2 = dateTime2.AddHours((double)num9);
					dateTime2 = dateTime2.AddMinutes((double)num);
					TimeSpan timeSpan2 = dateTime2.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
					endTime = (int)timeSpan2.TotalSeconds;
					result = true;
				}
				else
				{
					UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101016), Color.red);
				}
			}
			else
			{
				UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101016), Color.red);
			}
		}
		return result;
	}
	/// <summary>
	/// Button entry point; a new search always starts at page 1.
	/// </summary>
	private void OnGetPlayerStats()
	{
		this.OnGetPlayerStats(1);
	}
	/// <summary>
	/// Clears the result text and all export lists, then sends one request per page. For most pairs
	/// this is one page of the chosen type with numPerPage rows. When the type is the last key of
	/// its category, one request per remaining type is sent instead, each with numPerPageExport
	/// rows. The four whole-category cases cover types 0–12, 0–16, 0–3 and 0–1, each exactly once,
	/// in a fixed unsorted order.
	/// </summary>
	private void OnGetPlayerStats(int pageNum)
	{
		this.resultLabel.text = string.Empty;
		string nickName = string.Empty;
		int num = 0;
		int num2 = 0;
		int startTime = 0;
		int endTime = 0;
		if (this.GetSearchInfo(ref nickName, ref num, ref num2, ref startTime, ref endTime))
		{
			this.exportHCConcumeInfoList.Clear();
			this.exportHCChargeInfoList.Clear();
			this.exportRaidInfoList.Clear();
			this.exportResConsumeInfoList.Clear();
			this.exportArmyInfoList.Clear();
			// Log type 0 with type 13: all thirteen types, 0 to 12, are requested.
			if (num == 0 && num2 == 13)
			{
				NetworkGm.SendGetPlayerStats(nickName, num, 6, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 7, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 8, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 4, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 3, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 11, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 10, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 1, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 0, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 12, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 2, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 5, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 9, startTime, endTime, pageNum, this.numPerPageExport);
			}
			else if (num == 2 && num2 == 17)
			{
				NetworkGm.SendGetPlayerStats(nickName, num, 13, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 14, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 3, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 15, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 1, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 2, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 4, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 0, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 6, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 11, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 7, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 5, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 10, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 16, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 12, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 9, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 8, startTime, endTime, pageNum, this.numPerPageExport);
			}
			else if (num == 3 && num2 == 4)
			{
				NetworkGm.SendGetPlayerStats(nickName, num, 3, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 2, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 0, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 1, startTime, endTime, pageNum, this.numPerPageExport);
			}
			else if (num == 4 && num2 == 2)
			{
				NetworkGm.SendGetPlayerStats(nickName, num, 0, startTime, endTime, pageNum, this.numPerPageExport);
				NetworkGm.SendGetPlayerStats(nickName, num, 1, startTime, endTime, pageNum, this.numPerPageExport);
			}
			else
			{
				// Any other pair is a single paged request for exactly that type.
				NetworkGm.SendGetPlayerStats(nickName, num, num2, startTime, endTime, pageNum, this.numPerPage);
			}
		}
	}
	/// <summary>
	/// Hides only the result overlay; the search fields keep their values for the next search.
	/// </summary>
	private void BackToPSSearch()
	{
		this.PlayerStatsResult.SetActive(false);
	}
	/// <summary>
	/// Formats each record as a numbered block (time, nickname, store, shop name, amount from
	/// shopIdMoneyDic, count) and appends it to resultLabel instead of replacing the text. Replies
	/// for one search therefore accumulate until OnGetPlayerStats clears the label.
	/// </summary>
	public void ShowHCChargeResult(List<GmDefine.HCChargeLog> list, int _curPageNum, int _maxResultNum)
	{
		this.PlayerStatsResult.SetActive(true);
		string str = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			GmDefine.HCChargeLog hCChargeLog = list[i];
			// Record times are seconds since the epoch. The DateTime built here has no kind, which
			// ToLocalTime treats as UTC, so the time shown is in the machine's local zone.
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			dateTime = dateTime.AddSeconds((double)hCChargeLog.time);
			string text = "NO." + (i + 1).ToString("00") + "," + dateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + Global.GetString(101502) + ":" + hCChargeLog.nickName + "\n";
			text = text + Global.GetString(102102) + ":" + hCChargeLog.storeName + "\n";
			Tab_Shop shopByID = TableManager.GetShopByID(hCChargeLog.shopId);
			text = text + Global.GetString(102101) + ":" + Global.GetString(shopByID.Name) + "\n";
			// Only shop ids 1 to 7 have entries in shopIdMoneyDic; the indexer throws
			// KeyNotFoundException for any other id.
			text = text + Global.GetString(102116) + ":" + this.shopIdMoneyDic[hCChargeLog.shopId.ToString()] + "\n";
			text = text + Global.GetString(102117) + ":" + hCChargeLog.hcNum + "\n";
			str = str + text + "\n";
		}
		this.resultLabel.text += str;
		this.resultLabel.transform.parent.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		// The page count is computed from the total sent with the reply and numPerPage, even when
		// the request used the export row count.
		this.RefreshPageNum(_curPageNum, _maxResultNum);
	}
	/// <summary>
	/// When the whole-category type 17 is selected, the list is ignored and resultLabel is set to
	/// message 101029, replacing the text instead of appending.
	/// </summary>
	public void ShowHCConsumeResult(List<GmDefine.HCConsumeLog> list, int _curPageNum, int _maxResultNum)
	{
		this.PlayerStatsResult.SetActive(true);
		if (this.curType == 17)
		{
			this.resultLabel.text = Global.GetString(101029);
			return;
		}
		string str = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			GmDefine.HCConsumeLog hCConsumeLog = list[i];
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			dateTime = dateTime.AddSeconds((double)hCConsumeLog.time);
			string text = "NO." + (i + 1).ToString("00") + "," + dateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + Global.GetString(101502) + ":" + hCConsumeLog.nickName + "\n";
			// opType must be a key of hcConsumeDic (0–17), or the indexer throws.
			text = text + Global.GetString(101512) + ":" + this.hcConsumeDic[hCConsumeLog.opType] + "\n";
			text = text + Global.GetString(102103) + ":" + hCConsumeLog.hcCost + "\n";
			text = text + this.ProcessHCConsumeDetail((GmDefine.GameLogHcCostOpType)hCConsumeLog.opType, hCConsumeLog.detailInfo) + "\n";
			str = str + text + "\n";
		}
		this.resultLabel.text += str;
		this.resultLabel.transform.parent.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		this.RefreshPageNum(_curPageNum, _maxResultNum);
	}
	/// <summary>
	/// Same layout for resource and item logs, with the special message for type 13. Consumed
	/// resources and items are parsed from flat 'id,count' lists and shown as name:count pairs.
	/// </summary>
	public void ShowHCItemResConsumeResult(List<GmDefine.HCResItemConsumeLog> list, int _curPageNum, int _maxResultNum)
	{
		this.PlayerStatsResult.SetActive(true);
		if (this.curType == 13)
		{
			this.resultLabel.text = Global.GetString(101029);
			return;
		}
		string str = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			GmDefine.HCResItemConsumeLog hCResItemConsumeLog = list[i];
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			dateTime = dateTime.AddSeconds((double)hCResItemConsumeLog.time);
			string text = "NO." + (i + 1).ToString("00") + "," + dateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + Global.GetString(101502) + ":" + hCResItemConsumeLog.nickName + "\n";
			text = text + Global.GetString(101512) + ":" + this.resItemDic[hCResItemConsumeLog.opType] + "\n";
			string resList = hCResItemConsumeLog.resList;
			// For resList '1,100,3,50' this gives {1:100, 3:50}, which is shown as two name:count
			// pairs inside parentheses.
			Dictionary<int, int> dictionary = this.StringToIntIntMap(resList);
			text = text + Global.GetString(102106) + ":(";
			if (dictionary.Count > 0)
			{
				foreach (int current in dictionary.Keys)
				{
					// Resource id 2 is never listed in this line.
					if (current != 2)
					{
						Tab_ResourcesSetting resourcesSettingByID = TableManager.GetResourcesSettingByID(current);
						text = text + Global.GetString(resourcesSettingByID.Name) + ":" + dictionary[current] + ",";
					}
				}
				// Removes the trailing comma left by the loop.
				text = text.Substring(0, text.Length - 1);
			}
			text += ")\n";
			string itemList = hCResItemConsumeLog.itemList;
			Dictionary<int, int> dictionary2 = this.StringToIntIntMap(itemList);
			text = text + Global.GetString(102110) + ":(";
			if (dictionary2.Count > 0)
			{
				foreach (int current2 in dictionary2.Keys)
				{
					Tab_Item itemByID = TableManager.GetItemByID(current2);
					text = text + Global.GetString(itemByID.Name) + ":" + dictionary2[current2] + ",";
				}
				text = text.Substring(0, text.Length - 1);
			}
			text += ")\n";
			text = text + this.ProcessHCResItemConsumeDetail((GmDefine.GameLogResItemOpType)hCResItemConsumeLog.opType, hCResItemConsumeLog.detailInfo) + "\n";
			str = str + text + "\n";
		}
		this.resultLabel.text += str;
		this.resultLabel.transform.parent.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		this.RefreshPageNum(_curPageNum, _maxResultNum);
	}
	/// <summary>
	/// Army log records; type 4 shows the special message instead of the list.
	/// </summary>
	public void ShowArmyOperatorResult(List<GmDefine.ArmyOperator> list, int _curPageNum, int _maxResultNum)
	{
		this.PlayerStatsResult.SetActive(true);
		if (this.curType == 4)
		{
			this.resultLabel.text = Global.GetString(101029);
			return;
		}
		string str = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			GmDefine.ArmyOperator armyOperator = list[i];
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			dateTime = dateTime.AddSeconds((double)armyOperator.time);
			string text = "NO." + (i + 1).ToString("00") + "," + dateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + Global.GetString(101502) + ":" + armyOperator.nickName + "\n";
			text = text + Global.GetString(101512) + ":" + this.armyOperatorDic[armyOperator.opType] + "\n";
			text = text + this.ProcessArmyOperatorDetail((GmDefine.GameLogArmyOperate)armyOperator.opType, armyOperator.detailInfo) + "\n";
			str = str + text + "\n";
		}
		this.resultLabel.text += str;
		this.resultLabel.transform.parent.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		this.RefreshPageNum(_curPageNum, _maxResultNum);
	}
	/// <summary>
	/// Raid log records; type 2 shows the special message instead of the list.
	/// </summary>
	public void ShowRaidInfoResult(List<GmDefine.RaidLogInfo> list, int _curPageNum, int _maxResultNum)
	{
		this.PlayerStatsResult.SetActive(true);
		if (this.curType == 2)
		{
			this.resultLabel.text = Global.GetString(101029);
			return;
		}
		string str = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			GmDefine.RaidLogInfo raidLogInfo = list[i];
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			dateTime = dateTime.AddSeconds((double)raidLogInfo.time);
			string text = "NO." + (i + 1).ToString("00") + "," + dateTime.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + Global.GetString(101502) + ":" + raidLogInfo.nickName + "\n";
			text = text + Global.GetString(101512) + ":" + this.raidInfoDic[raidLogInfo.opType] + "\n";
			text = text + this.ProcessRaidLogInfoDetail((GmDefine.GameLogRaidInfo)raidLogInfo.opType, raidLogInfo.detailInfo) + "\n";
			str = str + text + "\n";
		}
		this.resultLabel.text += str;
		this.resultLabel.transform.parent.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		this.RefreshPageNum(_curPageNum, _maxResultNum);
	}
	/// <summary>
	/// Parses a flat comma list into id→count pairs: '1,100,3,50' gives {1:100, 3:50}. Empty pieces
	/// are removed before pairing, so '1,,100' also gives {1:100}. An odd final piece is dropped,
	/// int.Parse throws on a non-numeric piece, and a repeated id throws from Dictionary.Add.
	/// </summary>
	public Dictionary<int, int> StringToIntIntMap(string list)
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		string[] array = list.Split(new char[]
		{
			','
		}, StringSplitOptions.RemoveEmptyEntries);
		int num = array.Length / 2;
		for (int i = 0; i < num; i++)
		{
			dictionary.Add(int.Parse(array[i * 2]), int.Parse(array[i * 2 + 1]));
		}
		return dictionary;
	}
	/// <summary>
	/// Returns an empty string for ids 0 or below. Otherwise it uses the colored actor prefab name
	/// when the unit has a prefab, and the unit's display string when it does not.
	/// </summary>
	private string GetUnitName(int unitId)
	{
		string result = string.Empty;
		if (unitId > 0)
		{
			Tab_UnitAttribute unitAttributeByID = TableManager.GetUnitAttributeByID(unitId);
			if (unitAttributeByID.Prefab > 0)
			{
				result = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(unitAttributeByID.Prefab));
			}
			else
			{
				result = Global.GetString(unitAttributeByID.DisplayName);
			}
		}
		return result;
	}
	/// <summary>
	/// Maps a result flag: 1 gives string 102114, 0 gives 102115, and any other value gives an
	/// empty string.
	/// </summary>
	public string GetResultString(int id)
	{
		if (id == 1)
		{
			return Global.GetString(102114);
		}
		if (id == 0)
		{
			return Global.GetString(102115);
		}
		return string.Empty;
	}
	/// <summary>
	/// Returns an empty string for any mode other than the four listed.
	/// </summary>
	public string GetModeName(int mode)
	{
		string result = string.Empty;
		switch ((SlgManager.SlgMode)mode)
		{
		case SlgManager.SlgMode.Network_Myself_Terr_Mode:
			result = Global.GetString(102123);
			break;
		case SlgManager.SlgMode.Network_Attack_Terr_Mode:
			result = Global.GetString(102124);
			break;
		case SlgManager.SlgMode.Network_PVE_Mode:
			result = Global.GetString(102125);
			break;
		case SlgManager.SlgMode.Network_NVN_Mode:
			result = Global.GetString(102126);
			break;
		}
		return result;
	}
	/// <summary>
	/// Returns an empty string when the resource has no table row, instead of throwing.
	/// </summary>
	private string GetResName(PlayerRes.RES_TYPE type)
	{
		string result = string.Empty;
		Tab_ResourcesSetting resourcesSettingByID = TableManager.GetResourcesSettingByID((int)type);
		if (resourcesSettingByID != null)
		{
			result = Global.GetString(resourcesSettingByID.Name);
		}
		return result;
	}
	/// <summary>
	/// Returns the literal words yes and no, which are not localized.
	/// </summary>
	private string GetYesOrNo(bool yes)
	{
		return (!yes) ? "no" : "yes";
	}
	/// <summary>
	/// Builds '&lt;detail label&gt;:(…)' from the JSON detail string, choosing the fields by
	/// opType. Each value is converted with ToString before parsing, so JSON numbers and numeric
	/// strings both work; a missing key throws KeyNotFoundException. Types with no case or an empty
	/// case give only the label and empty parentheses.
	/// </summary>
	private string ProcessHCConsumeDetail(GmDefine.GameLogHcCostOpType opType, string detail)
	{
		string text = Global.GetString(102105) + ":(";
		Dictionary<string, object> dictionary = JsonExtensions.dictionaryFromJson(detail);
		switch (opType)
		{
		case GmDefine.GameLogHcCostOpType.BuyVip:
		{
			int shopID = int.Parse(dictionary["shopId"].ToString());
			Tab_Shop shopByID = TableManager.GetShopByID(shopID);
			text = text + Global.GetString(102101) + ":" + Global.GetString(shopByID.Name);
			break;
		}
		case GmDefine.GameLogHcCostOpType.BuyNormalPrivilege:
		{
			int shopID2 = int.Parse(dictionary["shopId"].ToString());
			Tab_Shop shopByID2 = TableManager.GetShopByID(shopID2);
			text = text + Global.GetString(102101) + ":" + Global.GetString(shopByID2.Name);
			break;
		}
		case GmDefine.GameLogHcCostOpType.BuyRes:
		{
			int shopID3 = int.Parse(dictionary["shopId"].ToString());
			Tab_Shop shopByID3 = TableManager.GetShopByID(shopID3);
			text = text + Global.GetString(102101) + ":" + Global.GetString(shopByID3.Name);
			// The resource list is shown in its own inner parentheses after the shop name.
			string resList = (string)dictionary["resList"];
			Dictionary<int, int> dictionary2 = this.StringToIntIntMap(resList);
			text += "(";
			if (dictionary2.Count > 0)
			{
				foreach (int current in dictionary2.Keys)
				{
					Tab_ResourcesSetting resourcesSettingByID = TableManager.GetResourcesSettingByID(current);
					text = string.Concat(new object[]
					{
						text,
						Global.GetString(resourcesSettingByID.Name),
						":",
						dictionary2[current],
						","
					});
				}
				text = text.Remove(text.Length - 1);
			}
			text += ")";
			break;
		}
		case GmDefine.GameLogHcCostOpType.BuyCommond:
		{
			int shopID4 = int.Parse(dictionary["shopId"].ToString());
			int num = int.Parse(dictionary["commondNum"].ToString());
			Tab_Shop shopByID4 = TableManager.GetShopByID(shopID4);
			text = text + Global.GetString(102101) + ":" + Global.GetString(shopByID4.Name) + ",";
			text = text + Global.GetString(102112) + ":" + num;
			break;
		}
		case GmDefine.GameLogHcCostOpType.BuyShield:
		{
			int shopID5 = int.Parse(dictionary["shopId"].ToString());
			Tab_Shop shopByID5 = TableManager.GetShopByID(shopID5);
			text = text + Global.GetString(102101) + ":" + Global.GetString(shopByID5.Name);
			break;
		}
		case GmDefine.GameLogHcCostOpType.ExRes:
		{
			// Unlike BuyRes, the resources here follow the opening parenthesis directly, with no
			// shop name or inner parentheses.
			string resList2 = (string)dictionary["resList"];
			Dictionary<int, int> dictionary3 = this.StringToIntIntMap(resList2);
			if (dictionary3.Count > 0)
			{
				foreach (int current2 in dictionary3.Keys)
				{
					Tab_ResourcesSetting resourcesSettingByID2 = TableManager.GetResourcesSettingByID(current2);
					text = string.Concat(new object[]
					{
						text,
						Global.GetString(resourcesSettingByID2.Name),
						":",
						dictionary3[current2],
						","
					});
				}
				text = text.Remove(text.Length - 1);
			}
			break;
		}
		case GmDefine.GameLogHcCostOpType.ExCommond:
		{
			int num2 = int.Parse(dictionary["commondNum"].ToString());
			text = text + Global.GetString(102112) + ":" + num2;
			break;
		}
		case GmDefine.GameLogHcCostOpType.ExPhysicalstrength:
		{
			int num3 = int.Parse(dictionary["addNum"].ToString());
			text = text + Global.GetString(102112) + ":" + num3;
			break;
		}
		case GmDefine.GameLogHcCostOpType.SkillLevelUpCost:
		{
			// The key 'reuslt' holds the 1/0 flag passed to GetResultString below.
			int id = int.Parse(dictionary["reuslt"].ToString());
			int id2 = int.Parse(dictionary["curItemId"].ToString());
			int id3 = int.Parse(dictionary["targetItemId"].ToString());
			Tab_Item itemByID = TableManager.GetItemByID(id2);
			Tab_Item itemByID2 = TableManager.GetItemByID(id3);
			text = text + this.GetResultString(id) + ",";
			text = text + Global.GetString(102108) + ":" + Global.GetString(itemByID.Name) + ",";
			text = text + Global.GetString(102113) + ":" + itemByID.LV;
			if (itemByID2 != null && id == 1)
			{
				// The target level is shown as (Rank − 1) × 10 + LV, so rank 2 level 3 shows 13,
				// while the current level shows LV alone. It is added only for result 1 with a
				// known target item.
				text = text + "->" + ((itemByID2.Rank - 1) * 10 + itemByID2.LV);
			}
			break;
		}
		case GmDefine.GameLogHcCostOpType.SkillExtractCost:
		{
			int id4 = int.Parse(dictionary["unitId"].ToString());
			int id5 = int.Parse(dictionary["itemId"].ToString());
			Tab_UnitAttribute unitAttributeByID = TableManager.GetUnitAttributeByID(id4);
			Tab_Item itemByID3 = TableManager.GetItemByID(id5);
			// Units with a prefab show the colored prefab name, following the same rule as
			// GetUnitName, written out here.
			if (unitAttributeByID.Prefab > 0)
			{
				text = text + Global.GetString(102111) + ":" + GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(unitAttributeByID.Prefab)) + ",";
			}
			else
			{
				text = text + Global.GetString(102111) + ":" + Global.GetString(unitAttributeByID.DisplayName) + ",";
			}
			if (itemByID3 != null)
			{
				text = text + Global.GetString(102108) + ":" + Global.GetString(itemByID3.Name) + ",";
				text = text + Global.GetString(102113) + ":" + itemByID3.LV;
			}
			break;
		}
		case GmDefine.GameLogHcCostOpType.GachaExtractCost:
			break;
		case GmDefine.GameLogHcCostOpType.ExMaterial:
		{
			string itemList = (string)dictionary["itemList"];
			Dictionary<int, int> dictionary4 = this.StringToIntIntMap(itemList);
			text += "(";
			if (dictionary4.Count > 0)
			{
				foreach (int current3 in dictionary4.Keys)
				{
					Tab_Item itemByID4 = TableManager.GetItemByID(current3);
					text = string.Concat(new object[]
					{
						text,
						Global.GetString(itemByID4.Name),
						":",
						dictionary4[current3],
						","
					});
				}
				text = text.Remove(text.Length - 1);
			}
			text += ")";
			break;
		}
		case GmDefine.GameLogHcCostOpType.NodeOpenCost:
		{
			int buildID = int.Parse(dictionary["curBuildId"].ToString());
			int buildID2 = int.Parse(dictionary["targetBuildId"].ToString());
			Tab_BuildingBase buildingBaseByID = TableManager.GetBuildingBaseByID(buildID);
			Tab_BuildingBase buildingBaseByID2 = TableManager.GetBuildingBaseByID(buildID2);
			text = text + Global.GetString(102107) + ":" + Global.GetString(buildingBaseByID.Name) + "->" + Global.GetString(buildingBaseByID2.Name);
			break;
		}
		case GmDefine.GameLogHcCostOpType.ArmyLevelUp:
		{
			int unitID = int.Parse(dictionary["curUnitId"].ToString());
			int unitID2 = int.Parse(dictionary["targetUnitId"].ToString());
			Tab_UnitAttribute unitAttributeByID2 = TableManager.GetUnitAttributeByID(unitID);
			Tab_UnitAttribute unitAttributeByID3 = TableManager.GetUnitAttributeByID(unitID2);
			if (unitAttributeByID2.Prefab > 0)
			{
				text = text + Global.GetString(102111) + ":" + GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(unitAttributeByID2.Prefab)) + ",";
			}
			else
			{
				text = text + Global.GetString(102111) + ":" + Global.GetString(unitAttributeByID2.DisplayName) + ",";
			}
			// The level change is read from the current and target unit rows.
			text = text + Global.GetString(102113) + ":" + unitAttributeByID2.Level + "->" + unitAttributeByID3.Level;
			break;
		}
		case GmDefine.GameLogHcCostOpType.BattleRetry:
		case GmDefine.GameLogHcCostOpType.BuyHeroSlot:
		case GmDefine.GameLogHcCostOpType.GachaResetCost:
			break;
		}
		text += ")";
		return text;
	}
	/// <summary>
	/// Same pattern for resource and item log entries: '&lt;detail label&gt;:(…)' with
	/// per-operation fields taken from the JSON detail.
	/// </summary>
	private string ProcessHCResItemConsumeDetail(GmDefine.GameLogResItemOpType opType, string detail)
	{
		string text = Global.GetString(102105) + ":(";
		Dictionary<string, object> dictionary = JsonExtensions.dictionaryFromJson(detail);
		switch (opType)
		{
		case GmDefine.GameLogResItemOpType.Relic_LevelUp:
		{
			int num = int.Parse(dictionary["reuslt"].ToString());
			text = text + this.GetResultString(num) + ",";
			int id = int.Parse(dictionary["curItemId"].ToString());
			Tab_Item itemByID = TableManager.GetItemByID(id);
			int num2 = int.Parse(dictionary["targetItemId"].ToString());
			Tab_Item itemByID2 = TableManager.GetItemByID(num2);
			text = text + Global.GetString(102109) + ":" + Global.GetString(itemByID.Name) + ",";
			text = text + Global.GetString(102113) + ":" + itemByID.LV;
			if (itemByID2 != null && num == 1)
			{
				// Here the target level is the item's LV alone, without the rank term used in
				// ProcessHCConsumeDetail.
				text = text + "->" + itemByID2.LV;
			}
			break;
		}
		case GmDefine.GameLogResItemOpType.Relic_Charge:
		{
			int id2 = int.Parse(dictionary["itemId"].ToString());
			int num3 = int.Parse(dictionary["addNum"].ToString());
			Tab_Item itemByID3 = TableManager.GetItemByID(id2);
			text = text + Global.GetString(102109) + ":" + Global.GetString(itemByID3.Name) + ",";
			text = text + Global.GetString(102113) + ":" + itemByID3.LV + ",";
			text = text + Global.GetString(102112) + ":" + num3;
			break;
		}
		case GmDefine.GameLogResItemOpType.Skill_Reinforced:
		{
			int num4 = int.Parse(dictionary["reuslt"].ToString());
			text = text + this.GetResultString(num4) + ",";
			int id3 = int.Parse(dictionary["curItemId"].ToString());
			Tab_Item itemByID4 = TableManager.GetItemByID(id3);
			int num5 = int.Parse(dictionary["targetItemId"].ToString());
			Tab_Item itemByID5 = TableManager.GetItemByID(num5);
			text = text + Global.GetString(102108) + ":" + Global.GetString(itemByID4.Name) + ",";
			text = text + Global.GetString(102113) + ":" + itemByID4.LV;
			if (itemByID5 != null && num4 == 1)
			{
				text = text + "->" + itemByID5.LV;
			}
			break;
		}
		case GmDefine.GameLogResItemOpType.Create_TempGuild:
			break;
		case GmDefine.GameLogResItemOpType.Conscribe_Army:
		{
			int unitId = int.Parse(dictionary["unitId"].ToString());
			int num6 = int.Parse(dictionary["addNum"].ToString());
			string unitName = this.GetUnitName(unitId);
			text = text + Global.GetString(102111) + ":" + unitName + ",";
			text = text + Global.GetString(102112) + ":" + num6;
			break;
		}
		case GmDefine.GameLogResItemOpType.Soul_Burst:
		{
			// dbSaveId is tried as an actor prefab id first; if there is no prefab row, it is
			// looked up as a troop save and named through that save's unit attribute.
			int num7 = int.Parse(dictionary["dbSaveId"].ToString());
			Tab_ActorPrefab actorPrefabByID = TableManager.GetActorPrefabByID(num7);
			if (actorPrefabByID != null)
			{
				text = text + Global.GetString(102111) + ":" + GlobalFunction.GetPrefabNameWithColor(actorPrefabByID);
			}
			else
			{
				Tab_DBArmyTroopSave dBArmyTroopSaveByID = TableManager.GetDBArmyTroopSaveByID(num7);
				text = text + Global.GetString(102111) + ":" + this.GetUnitName(dBArmyTroopSaveByID.UnitAttributeId);
			}
			break;
		}
		case GmDefine.GameLogResItemOpType.Army_LevelUp:
		{
			int num8 = int.Parse(dictionary["curUnitId"].ToString());
			int num9 = int.Parse(dictionary["targetUnitId"].ToString());
			Tab_UnitAttribute unitAttributeByID = TableManager.GetUnitAttributeByID(num8);
			Tab_UnitAttribute unitAttributeByID2 = TableManager.GetUnitAttributeByID(num9);
			text = text + Global.GetString(102111) + ":" + this.GetUnitName(num8) + ",";
			text = text + Global.GetString(102113) + ":" + unitAttributeByID.Level + "->" + unitAttributeByID2.Level;
			break;
		}
		case GmDefine.GameLogResItemOpType.Build_LevelUp:
		{
			int buildID = int.Parse(dictionary["curBuildId"].ToString());
			int buildID2 = int.Parse(dictionary["targetBuildId"].ToString());
			Tab_BuildingBase buildingBaseByID = TableManager.GetBuildingBaseByID(buildID);
			Tab_BuildingBase buildingBaseByID2 = TableManager.GetBuildingBaseByID(buildID2);
			text = text + Global.GetString(102107) + ":" + Global.GetString(buildingBaseByID.Name) + ",";
			text = text + Global.GetString(102113) + ":" + buildingBaseByID.Level + "->" + buildingBaseByID2.Level;
			break;
		}
		case GmDefine.GameLogResItemOpType.Build_Rebuild:
		{
			int buildID3 = int.Parse(dictionary["curBuildId"].ToString());
			int buildID4 = int.Parse(dictionary["targetBuildId"].ToString());
			Tab_BuildingBase buildingBaseByID3 = TableManager.GetBuildingBaseByID(buildID3);
			Tab_BuildingBase buildingBaseByID4 = TableManager.GetBuildingBaseByID(buildID4);
			text = text + Global.GetString(102107) + ":" + Global.GetString(buildingBaseByID3.Name) + ",";
			// Rebuild shows the old building's name and level, an arrow, then the new building's
			// name and level.
			text = text + Global.GetString(102113) + ":" + buildingBaseByID3.Level + "->";
			text = text + Global.GetString(102107) + ":" + Global.GetString(buildingBaseByID4.Name) + ",";
			text = text + Global.GetString(102113) + ":" + buildingBaseByID4.Level;
			break;
		}
		case GmDefine.GameLogResItemOpType.Soul_BuyMode:
		{
			int id4 = int.Parse(dictionary["modelId"].ToString());
			Tab_ActorPrefab actorPrefabByID2 = TableManager.GetActorPrefabByID(id4);
			text = text + Global.GetString(102111) + ":" + GlobalFunction.GetPrefabNameWithColor(actorPrefabByID2);
			break;
		}
		case GmDefine.GameLogResItemOpType.RaidByOther:
		{
			// raidName is shown as text under the nickname label.
			string num10 = dictionary["raidName"].ToString();
			text = text + Global.GetString(101502) + ":" + num10;
			break;
		}
		case GmDefine.GameLogResItemOpType.RaidSearch:
		case GmDefine.GameLogResItemOpType.ResetGacha:
			break;
		}
		text += ")";
		return text;
	}
	/// <summary>
	/// Army log detail in the same '&lt;label&gt;:(…)' form; conscription, dismissal, level-up and
	/// battle each read their own keys.
	/// </summary>
	private string ProcessArmyOperatorDetail(GmDefine.GameLogArmyOperate opType, string detail)
	{
		string text = Global.GetString(102105) + ":(";
		Dictionary<string, object> dictionary = JsonExtensions.dictionaryFromJson(detail);
		switch (opType)
		{
		case GmDefine.GameLogArmyOperate.Conscribe_Army:
		{
			int unitId = int.Parse(dictionary["unitId"].ToString());
			// The key is 'AddNum' here but 'addNum' in the resource log's conscription case; a
			// missing key throws.
			int num = int.Parse(dictionary["AddNum"].ToString());
			string unitName = this.GetUnitName(unitId);
			text = text + Global.GetString(102111) + ":" + unitName + ",";
			text = text + Global.GetString(102112) + ":" + num;
			break;
		}
		case GmDefine.GameLogArmyOperate.Dismiss_Army:
		{
			int unitId2 = int.Parse(dictionary["unitId"].ToString());
			int num2 = int.Parse(dictionary["dismissNum"].ToString());
			string unitName2 = this.GetUnitName(unitId2);
			text = text + Global.GetString(102111) + ":" + unitName2 + ",";
			text = text + Global.GetString(102112) + ":" + num2;
			break;
		}
		case GmDefine.GameLogArmyOperate.ArmyLevelUp:
		{
			// The keys here are 'curUnitid' and 'levelUnitid'.
			int unitId3 = int.Parse(dictionary["curUnitid"].ToString());
			int unitId4 = int.Parse(dictionary["levelUnitid"].ToString());
			Tab_UnitAttribute unitAttributeByID = TableManager.GetUnitAttributeByID(unitId3);
			Tab_UnitAttribute unitAttributeByID2 = TableManager.GetUnitAttributeByID(unitId4);
			text = text + Global.GetString(102111) + ":" + this.GetUnitName(unitId3) + ",";
			text = text + Global.GetString(102113) + ":" + unitAttributeByID.Level + "->" + unitAttributeByID2.Level;
			break;
		}
		case GmDefine.GameLogArmyOperate.ArmyBattle:
		{
			int num3 = int.Parse(dictionary["myUnit1Id"].ToString());
			int num4 = int.Parse(dictionary["myUnit2Id"].ToString());
			int num5 = int.Parse(dictionary["mdie1"].ToString());
			int num6 = int.Parse(dictionary["mhurt1"].ToString());
			int num7 = int.Parse(dictionary["mdie2"].ToString());
			int num8 = int.Parse(dictionary["mhurt2"].ToString());
			int mode = int.Parse(dictionary["mode"].ToString());
			int num9 = int.Parse(dictionary["endType"].ToString());
			// Each side's block appears only when its unit id is positive. Each block ends with
			// '),' so the mode text follows a comma.
			if (num3 > 0)
			{
				text = string.Concat(new object[]
				{
					text,
					"(",
					Global.GetString(102118),
					":",
					this.GetUnitName(num3),
					",",
					Global.GetString(102120),
					":",
					num5,
					",",
					Global.GetString(102121),
					":",
					num6,
					"),"
				});
			}
			if (num4 > 0)
			{
				text = string.Concat(new object[]
				{
					text,
					"(",
					Global.GetString(102119),
					":",
					this.GetUnitName(num4),
					",",
					Global.GetString(102120),
					":",
					num7,
					",",
					Global.GetString(102121),
					":",
					num8,
					"),"
				});
			}
			text = text + Global.GetString(102122) + this.GetModeName(mode) + ",";
			// A positive endType selects string 102127; zero or a negative value selects 102128.
			// The number itself is inserted through the 102129 format string.
			string text2 = (num9 <= 0) ? Global.GetString(102128) : Global.GetString(102127);
			text = text + text2 + ":" + string.Format(Global.GetString(102129), num9);
			break;
		}
		}
		text += ")";
		return text;
	}
	/// <summary>
	/// Attack and Defend share one layout: opponent name, begin and end times, four resource
	/// changes, up to three armies of two units, then seven yes/no flags. Attack shows gains with
	/// '+' and Defend shows losses with '-'. Begin and end times are formatted without ToLocalTime,
	/// unlike the record times in the result methods.
	/// </summary>
	private string ProcessRaidLogInfoDetail(GmDefine.GameLogRaidInfo opType, string detail)
	{
		string text = Global.GetString(102105) + ":(";
		Dictionary<string, object> dictionary = JsonExtensions.dictionaryFromJson(detail);
		switch (opType)
		{
		case GmDefine.GameLogRaidInfo.Attack:
		{
			string str = dictionary["attackName"].ToString();
			int num = int.Parse(dictionary["beginTime"].ToString());
			int num2 = int.Parse(dictionary["endTime"].ToString());
			int num3 = int.Parse(dictionary["addGold"].ToString());
			int num4 = int.Parse(dictionary["addWood"].ToString());
			int num5 = int.Parse(dictionary["addMetal"].ToString());
			int num6 = int.Parse(dictionary["addSoul"].ToString());
			text += "\n";
			text = text + Global.GetString(102130) + ":" + str + "\n";
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			DateTime dateTime2 = dateTime.AddSeconds((double)num);
			dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			DateTime dateTime3 = dateTime.AddSeconds((double)num2);
			text = text + Global.GetString(101503) + ":" + dateTime2.ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + Global.GetString(101504) + ":" + dateTime3.ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + this.GetResName(PlayerRes.RES_TYPE.GOLD) + ":+" + num3 + ",";
			text = text + this.GetResName(PlayerRes.RES_TYPE.WOOD) + ":+" + num4 + ",";
			text = text + this.GetResName(PlayerRes.RES_TYPE.METAL) + ":+" + num5 + ",";
			text = text + this.GetResName(PlayerRes.RES_TYPE.SOUL_GEM) + ":+" + num6 + "\n";
			// Army slots 1 to 3 use keys such as army1unit1Id. A slot is listed only if either of
			// its unit ids is positive, and a unit's begin and death counts are read only when its
			// id is positive.
			for (int i = 1; i <= 3; i++)
			{
				int num7 = int.Parse(dictionary["army" + i + "unit1Id"].ToString());
				int num8 = int.Parse(dictionary["army" + i + "unit2Id"].ToString());
				if (num7 > 0 || num8 > 0)
				{
					text = text + Global.GetString(102131) + i + ":\n";
					if (num7 > 0)
					{
						int num9 = int.Parse(dictionary["army" + i + "unit1BeginNum"].ToString());
						int num10 = int.Parse(dictionary["army" + i + "unit1DieNum"].ToString());
						text = string.Concat(new object[]
						{
							text,
							this.GetUnitName(num7),
							"(",
							Global.GetString(102132),
							":",
							num9,
							",",
							Global.GetString(102133),
							":",
							num10,
							")\n"
						});
					}
					if (num8 > 0)
					{
						int num11 = int.Parse(dictionary["army" + i + "unit2BeginNum"].ToString());
						int num12 = int.Parse(dictionary["army" + i + "unit2DieNum"].ToString());
						text = string.Concat(new object[]
						{
							text,
							this.GetUnitName(num8),
							"(",
							Global.GetString(102132),
							":",
							num11,
							",",
							Global.GetString(102133),
							":",
							num12,
							")\n"
						});
					}
				}
			}
			// bool.Parse ignores case, so JSON booleans (whose ToString gives True or False) and
			// 'true'/'false' strings both parse. The key 'isEndNomral' must be present as written.
			bool flag = bool.Parse(dictionary["isLootCity"].ToString());
			bool flag2 = bool.Parse(dictionary["isLootWood"].ToString());
			bool flag3 = bool.Parse(dictionary["isLootMetal"].ToString());
			bool flag4 = bool.Parse(dictionary["isLootGold"].ToString());
			bool flag5 = bool.Parse(dictionary["isEndNomral"].ToString());
			bool flag6 = bool.Parse(dictionary["isRevenge"].ToString());
			bool flag7 = bool.Parse(dictionary["isDummy"].ToString());
			text = text + Global.GetString(102134) + ":" + this.GetYesOrNo(flag) + "\n";
			text = text + Global.GetString(102135) + ":" + this.GetYesOrNo(flag2) + "\n";
			text = text + Global.GetString(102136) + ":" + this.GetYesOrNo(flag3) + "\n";
			text = text + Global.GetString(102137) + ":" + this.GetYesOrNo(flag4) + "\n";
			text = text + Global.GetString(102138) + ":" + this.GetYesOrNo(flag5) + "\n";
			text = text + Global.GetString(102139) + ":" + this.GetYesOrNo(flag6) + "\n";
			text = text + Global.GetString(102140) + ":" + this.GetYesOrNo(flag7) + "\n";
			break;
		}
		case GmDefine.GameLogRaidInfo.Defend:
		{
			string str2 = dictionary["attackName"].ToString();
			int num13 = int.Parse(dictionary["beginTime"].ToString());
			int num14 = int.Parse(dictionary["endTime"].ToString());
			int num15 = int.Parse(dictionary["subGold"].ToString());
			int num16 = int.Parse(dictionary["subWood"].ToString());
			int num17 = int.Parse(dictionary["subMetal"].ToString());
			int num18 = int.Parse(dictionary["subSoul"].ToString());
			text += "\n";
			text = text + Global.GetString(102141) + ":" + str2 + "\n";
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			DateTime dateTime4 = dateTime.AddSeconds((double)num13);
			dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
			DateTime dateTime5 = dateTime.AddSeconds((double)num14);
			UnityEngine.Debug.Log(num14);
			text = text + Global.GetString(101503) + ":" + dateTime4.ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + Global.GetString(101504) + ":" + dateTime5.ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + this.GetResName(PlayerRes.RES_TYPE.GOLD) + ":-" + num15 + ",";
			text = text + this.GetResName(PlayerRes.RES_TYPE.WOOD) + ":-" + num16 + ",";
			text = text + this.GetResName(PlayerRes.RES_TYPE.METAL) + ":-" + num17 + ",";
			text = text + this.GetResName(PlayerRes.RES_TYPE.SOUL_GEM) + ":-" + num18 + "\n";
			// Same army loop as in Attack, reading the same army slot keys.
			for (int j = 1; j <= 3; j++)
			{
				int num19 = int.Parse(dictionary["army" + j + "unit1Id"].ToString());
				int num20 = int.Parse(dictionary["army" + j + "unit2Id"].ToString());
				if (num19 > 0 || num20 > 0)
				{
					text = text + Global.GetString(102131) + j + ":\n";
					if (num19 > 0)
					{
						int num21 = int.Parse(dictionary["army" + j + "unit1BeginNum"].ToString());
						int num22 = int.Parse(dictionary["army" + j + "unit1DieNum"].ToString());
						text = string.Concat(new object[]
						{
							text,
							this.GetUnitName(num19),
							"(",
							Global.GetString(102132),
							":",
							num21,
							",",
							Global.GetString(102133),
							":",
							num22,
							")\n"
						});
					}
					if (num20 > 0)
					{
						int num23 = int.Parse(dictionary["army" + j + "unit2BeginNum"].ToString());
						int num24 = int.Parse(dictionary["army" + j + "unit2DieNum"].ToString());
						text = string.Concat(new object[]
						{
							text,
							this.GetUnitName(num20),
							"(",
							Global.GetString(102132),
							":",
							num23,
							",",
							Global.GetString(102133),
							":",
							num24,
							")\n"
						});
					}
				}
			}
			bool flag8 = bool.Parse(dictionary["isLootCity"].ToString());
			bool flag9 = bool.Parse(dictionary["isLootWood"].ToString());
			bool flag10 = bool.Parse(dictionary["isLootMetal"].ToString());
			bool flag11 = bool.Parse(dictionary["isLootGold"].ToString());
			bool flag12 = bool.Parse(dictionary["isEndNomral"].ToString());
			bool flag13 = bool.Parse(dictionary["isRevenge"].ToString());
			bool flag14 = bool.Parse(dictionary["isDummy"].ToString());
			text = text + Global.GetString(102134) + ":" + this.GetYesOrNo(flag8) + "\n";
			text = text + Global.GetString(102135) + ":" + this.GetYesOrNo(flag9) + "\n";
			text = text + Global.GetString(102136) + ":" + this.GetYesOrNo(flag10) + "\n";
			text = text + Global.GetString(102137) + ":" + this.GetYesOrNo(flag11) + "\n";
			text = text + Global.GetString(102138) + ":" + this.GetYesOrNo(flag12) + "\n";
			text = text + Global.GetString(102139) + ":" + this.GetYesOrNo(flag13) + "\n";
			text = text + Global.GetString(102140) + ":" + this.GetYesOrNo(flag14) + "\n";
			break;
		}
		}
		text += ")";
		return text;
	}
	/// <summary>
	/// Goes back only from page 2 or later. The request rereads the current search fields, so edits
	/// made since the last search apply to the new page.
	/// </summary>
	private void OnPSPrePage()
	{
		if (this.curPageNum > 1)
		{
			this.OnGetPlayerStats(this.curPageNum - 1);
		}
	}
	/// <summary>
	/// Goes forward only while pages remain, and rereads the search fields in the same way.
	/// </summary>
	private void OnPSNxtPage()
	{
		if (this.curPageNum < this.maxPageNum)
		{
			this.OnGetPlayerStats(this.curPageNum + 1);
		}
	}
	/// <summary>
	/// The page count is a ceiling division by numPerPage: 61 results give (61 − 1) / 30 + 1 = 3
	/// pages, 30 give 1, and 0 give 1 because −1 / 30 truncates to 0 in C#.
	/// </summary>
	private void RefreshPageNum(int _curPageNum, int _maxResultNum)
	{
		this.curPageNum = _curPageNum;
		this.maxPageNum = (_maxResultNum - 1) / this.numPerPage + 1;
		this.psPageLabel.text = string.Format("{0}/{1}", this.curPageNum, this.maxPageNum);
	}
	/// <summary>
	/// Exports the list for the current log type. The lists are cleared at each search, and this
	/// class never adds to them itself.
	/// </summary>
	private void OnExportPlayerStatsToExcel()
	{
		switch ((GmDefine.GameLogType)this.curLogType)
		{
		case GmDefine.GameLogType.RAID_INFO:
			ExcelUtil.Instance.ExportToExcel(this.exportRaidInfoList);
			break;
		case GmDefine.GameLogType.ARMY_INFO:
			ExcelUtil.Instance.ExportToExcel(this.exportArmyInfoList);
			break;
		case GmDefine.GameLogType.HC_CONSUME:
			ExcelUtil.Instance.ExportToExcel(this.exportHCConcumeInfoList);
			break;
		case GmDefine.GameLogType.HC_CHARGE:
			ExcelUtil.Instance.ExportToExcel(this.exportHCChargeInfoList);
			break;
		case GmDefine.GameLogType.RES_ITEM_CONSUME:
			ExcelUtil.Instance.ExportToExcel(this.exportResConsumeInfoList);
			break;
		}
	}
	/// <summary>
	/// Hides the result view and resets the store choice to key 0 through InitStoreType.
	/// </summary>
	private void ShowOrderInquiry()
	{
		this.ShowPanel(this.OrderInquiry);
		this.OrderInquiryResult.SetActive(false);
		this.InitStoreType();
	}
	/// <summary>
	/// The search type is stored before dispatching, so GetOrderInquiry sends the name query.
	/// </summary>
	private void OrderInquiryByName()
	{
		this.searchType = GmDefine.OrderInquiryType.SearchByName;
		this.GetOrderInquiry();
	}
	private void OrderInquiryByNumber()
	{
		this.searchType = GmDefine.OrderInquiryType.SearchByOrderNumber;
		this.GetOrderInquiry();
	}
	private void OnClickStoreType()
	{
		this.OIStoreSection.SetActive(true);
		this.AddStoreType();
	}
	/// <summary>
	/// Receives the row's strParam; the key must exist in storeDic or the indexer throws.
	/// </summary>
	private void OnChooseStoreType(string type)
	{
		this.OIStoreSection.SetActive(false);
		this.curStoreType = int.Parse(type);
		this.OIStoreName.text = this.storeDic[this.curStoreType];
	}
	/// <summary>
	/// Store keys 0–5 are also cast to GmDefine.StoreType in ShowIapInfResult, so the key order
	/// must match the enum values. The labels are the enum names, not localized strings.
	/// </summary>
	private void InitStoreType()
	{
		this.storeDic.Clear();
		this.storeDic.Add(0, GmDefine.StoreType.GooglePlay.ToString());
		this.storeDic.Add(1, GmDefine.StoreType.IOS.ToString());
		this.storeDic.Add(2, GmDefine.StoreType.LgStore.ToString());
		this.storeDic.Add(3, GmDefine.StoreType.NStore.ToString());
		this.storeDic.Add(4, GmDefine.StoreType.OllehStore.ToString());
		this.storeDic.Add(5, GmDefine.StoreType.TStore.ToString());
		this.OnChooseStoreType("0");
	}
	/// <summary>
	/// Same row-filling scheme as AddPSLogType, applied to the store picker; each row's strParam is
	/// its storeDic key.
	/// </summary>
	private void AddStoreType()
	{
		if (this.OIStoreSectionGrid.transform.childCount < this.storeDic.Count)
		{
			int num = this.storeDic.Count - this.OIStoreSectionGrid.transform.childCount;
			for (int i = 0; i < num; i++)
			{
				NGUITools.AddChild(this.OIStoreSectionGrid.gameObject, this.OIStoreSectionGrid.transform.GetChild(0).gameObject, false);
			}
		}
		for (int j = 0; j < this.OIStoreSectionGrid.transform.childCount; j++)
		{
			if (j > this.storeDic.Count)
			{
				this.OIStoreSectionGrid.transform.GetChild(j).gameObject.SetActive(false);
			}
			else
			{
				this.OIStoreSectionGrid.transform.GetChild(j).gameObject.SetActive(true);
			}
		}
		int num2 = 0;
		foreach (int current in this.storeDic.Keys)
		{
			GameObject gameObject = this.OIStoreSectionGrid.transform.GetChild(num2).gameObject;
			UIButtonMessage component = gameObject.GetComponent<UIButtonMessage>();
			component.strParam = current.ToString();
			gameObject.name = num2.ToString("00");
			gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = this.storeDic[current];
			num2++;
		}
		this.OIStoreSectionGrid.repositionNow = true;
	}
	/// <summary>
	/// Hides only the order result overlay; the inputs and the store choice stay as they were.
	/// </summary>
	private void BackToInquiry()
	{
		this.OrderInquiryResult.SetActive(false);
	}
	private void GetOrderInquiry()
	{
		if (this.searchType == GmDefine.OrderInquiryType.SearchByName)
		{
			this.GetOrderInquiryByName();
			return;
		}
		if (this.searchType == GmDefine.OrderInquiryType.SearchByOrderNumber)
		{
			this.GetOrderInquiryByOrderNumber();
		}
	}
	/// <summary>
	/// Name search sends query mode 0 with an empty order number, and shows an alert when the name
	/// is empty.
	/// </summary>
	private void GetOrderInquiryByName()
	{
		string nickName = string.Empty;
		string orderNumber = string.Empty;
		if (string.IsNullOrEmpty(this.OrderInquiryName.text))
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(101004), Color.red);
			return;
		}
		this.exportOrderInfoList.Clear();
		nickName = this.OrderInquiryName.text;
		NetworkGm.SendOrderInquiry(nickName, orderNumber, 0, this.curStoreType);
	}
	/// <summary>
	/// Number search sends query mode 1 with an empty name; an empty number returns without an
	/// alert.
	/// </summary>
	private void GetOrderInquiryByOrderNumber()
	{
		string nickName = string.Empty;
		string orderNumber = string.Empty;
		if (string.IsNullOrEmpty(this.OrderInquiryNumber.text))
		{
			return;
		}
		this.exportOrderInfoList.Clear();
		orderNumber = this.OrderInquiryNumber.text;
		NetworkGm.SendOrderInquiry(nickName, orderNumber, 1, this.curStoreType);
	}
	/// <summary>
	/// Replaces the order result text instead of appending to it. Each record's type is used both
	/// as a storeDic key and as a StoreType for date parsing and price lookup; a product id unknown
	/// to that store shows an amount of 0.
	/// </summary>
	public void ShowIapInfResult(List<GmDefine.IAPInfo> list)
	{
		this.OrderInquiryResult.SetActive(true);
		string str = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			GmDefine.IAPInfo iAPInfo = list[i];
			DateTime dateTime = this.ConvertStringToDateTime(iAPInfo.time, (GmDefine.StoreType)iAPInfo.type);
			string text = "NO." + (i + 1).ToString("00") + "," + dateTime.ToString("yyyy/MM/dd HH:mm:ss") + "\n";
			text = text + Global.GetString(101502) + ":" + iAPInfo.nickName + "\n";
			text = text + Global.GetString(102102) + ":" + this.storeDic[iAPInfo.type] + "\n";
			text = text + Global.GetString(102202) + ":" + iAPInfo.orderNumber + "\n";
			text = text + Global.GetString(102117) + ":" + iAPInfo.hcNum + "\n";
			text = text + Global.GetString(102116) + ":" + this.GetMoneyByStore(iAPInfo.productId, (GmDefine.StoreType)iAPInfo.type) + "\n";
			str = str + text + "\n";
		}
		this.OrderInquiryResultLabel.text = str;
		this.OrderInquiryResultLabel.transform.parent.parent.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	/// <summary>
	/// Parses each store's time text. Most cases use Convert.ToDateTime, which follows the current
	/// culture. The IOS case first drops the last 8 characters. The final case requires exactly 14
	/// digits in yyyyMMddHHmmss order with the invariant culture and throws otherwise. An unhandled
	/// store type returns default(DateTime).
	/// </summary>
	private DateTime ConvertStringToDateTime(string str, GmDefine.StoreType storeType)
	{
		DateTime result = default(DateTime);
		switch (storeType)
		{
		case GmDefine.StoreType.GooglePlay:
		{
			DateTime t = Convert.ToDateTime(str);
			result = t;
			break;
		}
		case GmDefine.StoreType.IOS:
		{
			str = str.Substring(0, str.Length - 8);
			UnityEngine.Debug.Log(str);
			DateTime t2 = Convert.ToDateTime(str);
			result = t2;
			break;
		}
		case GmDefine.StoreType.LgStore:
		{
			DateTime t3 = Convert.ToDateTime(str);
			result = t3;
			break;
		}
		case GmDefine.StoreType.NStore:
		{
			DateTime t4 = Convert.ToDateTime(str);
			result = t4;
			break;
		}
		case GmDefine.StoreType.OllehStore:
		{
			DateTime t5 = Convert.ToDateTime(str);
			result = t5;
			break;
		}
		case GmDefine.StoreType.TStore:
		{
			DateTime t6 = DateTime.ParseExact(str, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
			result = t6;
			break;
		}
		}
		return result;
	}
	/// <summary>
	/// Clears and refills all seven tables, so a repeated call does not hit duplicate keys in Add.
	/// Each table maps seven ids to the same seven amounts, in ascending order.
	/// </summary>
	private void InitMoneyDic()
	{
		this.shopIdMoneyDic.Clear();
		this.googlePlayMoneyDic.Clear();
		this.iosMoneyDic.Clear();
		this.lgStoreMoneyDic.Clear();
		this.nStoreMoneyDic.Clear();
		this.ollehStorePlayMoneyDic.Clear();
		this.tStoreMoneyDic.Clear();
		this.shopIdMoneyDic.Add("1", 2200);
		this.shopIdMoneyDic.Add("2", 3300);
		this.shopIdMoneyDic.Add("3", 5500);
		this.shopIdMoneyDic.Add("4", 11000);
		this.shopIdMoneyDic.Add("5", 33000);
		this.shopIdMoneyDic.Add("6", 55000);
		this.shopIdMoneyDic.Add("7", 110000);
		this.googlePlayMoneyDic.Add("yesmylord11", 2200);
		this.googlePlayMoneyDic.Add("yesmylord12", 3300);
		this.googlePlayMoneyDic.Add("yesmylord13", 5500);
		this.googlePlayMoneyDic.Add("yesmylord14", 11000);
		this.googlePlayMoneyDic.Add("yesmylord15", 33000);
		this.googlePlayMoneyDic.Add("yesmylord16", 55000);
		this.googlePlayMoneyDic.Add("yesmylord17", 110000);
		this.iosMoneyDic.Add("com.branolix.yesmylord01", 2200);
		this.iosMoneyDic.Add("com.branolix.yesmylord02", 3300);
		this.iosMoneyDic.Add("com.branolix.yesmylord03", 5500);
		this.iosMoneyDic.Add("com.branolix.yesmylord04", 11000);
		this.iosMoneyDic.Add("com.branolix.yesmylord05", 33000);
		this.iosMoneyDic.Add("com.branolix.yesmylord06", 55000);
		this.iosMoneyDic.Add("com.branolix.yesmylord07", 110000);
		this.lgStoreMoneyDic.Add("Q02D10872528", 2200);
		this.lgStoreMoneyDic.Add("Q02D10872529", 3300);
		this.lgStoreMoneyDic.Add("Q02D10872530", 5500);
		this.lgStoreMoneyDic.Add("Q02D10872531", 11000);
		this.lgStoreMoneyDic.Add("Q02D10872532", 33000);
		this.lgStoreMoneyDic.Add("Q02D10872533", 55000);
		this.lgStoreMoneyDic.Add("Q02D10872534", 110000);
		this.nStoreMoneyDic.Add("1000005240", 2200);
		this.nStoreMoneyDic.Add("1000005241", 3300);
		this.nStoreMoneyDic.Add("1000005242", 5500);
		this.nStoreMoneyDic.Add("1000005243", 11000);
		this.nStoreMoneyDic.Add("1000005244", 33000);
		this.nStoreMoneyDic.Add("1000005245", 55000);
		this.nStoreMoneyDic.Add("1000005246", 110000);
		this.ollehStorePlayMoneyDic.Add("14022505", 2200);
		this.ollehStorePlayMoneyDic.Add("14022506", 3300);
		this.ollehStorePlayMoneyDic.Add("14022507", 5500);
		this.ollehStorePlayMoneyDic.Add("14022508", 11000);
		this.ollehStorePlayMoneyDic.Add("14022509", 33000);
		this.ollehStorePlayMoneyDic.Add("14022510", 55000);
		this.ollehStorePlayMoneyDic.Add("14022511", 110000);
		this.tStoreMoneyDic.Add("910015012", 2200);
		this.tStoreMoneyDic.Add("910015015", 3300);
		this.tStoreMoneyDic.Add("910015016", 5500);
		this.tStoreMoneyDic.Add("910015017", 11000);
		this.tStoreMoneyDic.Add("910015019", 33000);
		this.tStoreMoneyDic.Add("910015023", 55000);
		this.tStoreMoneyDic.Add("910015025", 110000);
	}
	/// <summary>
	/// Looks up the amount in the chosen store's table. An unknown product id or an unhandled store
	/// type gives 0 instead of throwing.
	/// </summary>
	public int GetMoneyByStore(string productId, GmDefine.StoreType storeType)
	{
		int result = 0;
		switch (storeType)
		{
		case GmDefine.StoreType.GooglePlay:
			if (this.googlePlayMoneyDic.ContainsKey(productId))
			{
				result = this.googlePlayMoneyDic[productId];
			}
			break;
		case GmDefine.StoreType.IOS:
			if (this.iosMoneyDic.ContainsKey(productId))
			{
				result = this.iosMoneyDic[productId];
			}
			break;
		case GmDefine.StoreType.LgStore:
			if (this.lgStoreMoneyDic.ContainsKey(productId))
			{
				result = this.lgStoreMoneyDic[productId];
			}
			break;
		case GmDefine.StoreType.NStore:
			if (this.nStoreMoneyDic.ContainsKey(productId))
			{
				result = this.nStoreMoneyDic[productId];
			}
			break;
		case GmDefine.StoreType.OllehStore:
			if (this.ollehStorePlayMoneyDic.ContainsKey(productId))
			{
				result = this.ollehStorePlayMoneyDic[productId];
			}
			break;
		case GmDefine.StoreType.TStore:
			if (this.tStoreMoneyDic.ContainsKey(productId))
			{
				result = this.tStoreMoneyDic[productId];
			}
			break;
		}
		return result;
	}
	/// <summary>
	/// Exports whatever the order list holds; it is cleared at the start of each order query.
	/// </summary>
	private void OnExportOrderInfoToExcel()
	{
		ExcelUtil.Instance.ExportToExcel(this.exportOrderInfoList);
	}
}
