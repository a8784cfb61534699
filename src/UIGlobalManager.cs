/*
 * Runs a persistent overlay layer for the whole game. It shows a rotating stack of fading alert
 * labels, a queue of modal warning dialogs, a separate purchase panel and an animated
 * battle-points counter. Awake creates each overlay prefab once under this object, and Update
 * drives alerts, dialogs, screen scaling, the back key and the points counter every frame. The
 * AddAndShowWarningDialog overloads pack each request into a WarningDialog record and queue it.
 * ShowWarningDialogImmediately takes the head of the queue, resets every widget, enables the
 * widgets for its WARNING_TYPE, and points button UIButtonMessage receivers at method names so
 * clicks come back by name. Exchange flows encode their choices as "type|count;...;total" strings,
 * which OnExchange and OnExchangeItem parse before sending network requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelbeRio.Table;

/// <summary>
/// Other code reaches the instance through the static Active field. Callbacks wired to buttons by
/// method name land on this component, because most dialog requests built here use gameObject as
/// the button target.
/// </summary>
public class UIGlobalManager : MonoBehaviour
{	
	private bool m_ignoreOperation = false;
	public bool IgnoreOperation
	{
		get { return m_ignoreOperation; }
		set { m_ignoreOperation = value; }
	}
	
	//for scale
	public static int m_width = 0;
	/// <summary>
	/// Together with m_width, this holds the screen size last handled by CheckResolution. Both
	/// start at 0, so the first UpdateOrientation always sees a difference from the real screen and
	/// runs a resolution check.
	/// </summary>
	public static int m_height = 0;
	
	/// <summary>
	/// Set by the first Awake and never cleared here, so every static caller shares the one kept
	/// instance.
	/// </summary>
	public static UIGlobalManager Active = null;
	
	public GameObject m_nvnBoardCastPrefab;
	private GameObject m_nvnBoardCastObject;
	
	public GameObject m_alertPrefab;
	private GameObject m_alertObject = null;
	public enum FontSize
	{
		Scale28 = 28,
		Scale32 = 32
	}
	
	private class AlertMessage
	{
		public string m_content;
		public float m_liveTime;
		public UILabel m_label;
		/// <summary>
		/// Start time in realtime seconds. PositiveInfinity marks a message that has already begun
		/// fading: now minus infinity is negative infinity, which never exceeds m_liveTime, so the
		/// fade-out in UpdateAlertMessage starts only once per message.
		/// </summary>
		public float m_time = float.PositiveInfinity;
	}
	
	/// <summary>
	/// Default lifetime in seconds for the AddAndShowAlertMessage overloads that take no liveTime.
	/// </summary>
	public float m_alertRemainTime = 5.0f;
	public GameObject m_BattlePts_Obj;
	
	/// <summary>
	/// Parallel to m_alertLabels by index; a null entry means that label slot is free.
	/// m_alertPointer is the next slot to write and wraps to 0, so the ring holds as many messages
	/// as the prefab has labels and overwrites the oldest when full.
	/// </summary>
	private List<AlertMessage> m_alertMessages = null;
	private List<UILabel> m_alertLabels = null;
	private int m_alertPointer;
	
	/// <summary>
	/// Army total seen on the previous frame. CheckPlayerArmyPowerChange compares the current total
	/// against it to detect a gain.
	/// </summary>
	private static int LastArmyPower = 0;
	
	
	/// <summary>
	/// Replaced in InitAlertMessage by the colour of the last label found in the alert prefab, so
	/// the prefab sets the default alert colour.
	/// </summary>
	Color alertColor = Color.red;
	Color alertEffectColor = Color.black;
	
	/// <summary>
	/// Resolution ratio already applied to the overlay cameras. CheckResolution scales by the new
	/// ratio divided by this one, so repeated changes do not compound.
	/// </summary>
	public static float lastRatio = 1f;
	
	public GameObject m_warningPrefab;
	
	private GameObject m_warningObject = null;
	
	private UILabel m_titleLabel1 = null;
	private UILabel m_titleLabel2 = null;
	private UILabel m_curTitle = null;
	private UILabel m_contentLabel = null;
	private UILabel m_contentLabelHC = null;
	private UILabel m_contentLabelMaterial = null;
	
	private UILabel m_curContent = null;

	private GameObject m_smith = null;
	private ActionManagerGuider m_guider = null;
	private Transform m_blackSmithCamera = null;

	private GameObject m_builder = null;
	private UILabel m_builderLabel = null;
	private UISlider m_builderForeground = null;
	private GameObject m_builderBackground = null;
	private GameObject m_builderSleepZ;

	private GameObject m_shop = null;
	private GameObject m_ResList = null;
	private GameObject m_buyHeroSlot = null;
	private GameObject m_replaceHero = null;
	
	private GameObject m_afk = null;
	private GameObject m_reconnect = null;	
	
	private GameObject m_HCConfirm = null;
	
	private UIGrid m_itemsGrid = null;
	private UIGrid m_MaterialGrid = null;
	
	private GameObject m_shieldTime = null;
	
	private List<UILabel> m_itemsLabel = null;
	private List<GameObject> m_matObj = null;
	
	private GameObject m_background1 = null;
	private GameObject m_background2 = null;
	
	private GameObject m_HCIcon = null;
	
	private GameObject m_MyHCNum = null;
	
	private GameObject m_curButton = null;
	private GameObject m_buttonContinue = null;
	public GameObject m_buttonHCBuy = null;
	public GameObject m_buttonHCBuyCheap = null;
	private GameObject m_buttonTerminate = null;
	private GameObject m_buttonHCShop = null;
	private GameObject m_buttonCancel = null;
	private GameObject m_buttonClose = null;
	private GameObject m_buttonHCBuyCP = null;
	private GameObject m_buttonReplaceHero = null;
	private GameObject m_buttonAfk = null;
	private GameObject m_buttonReconnect = null;
	private GameObject m_buttonGoRaid;
	private GameObject m_buttonNotRaid;
	private GameObject m_buttonRecruit;
	
	private GameObject m_rewardObject = null;
	private UILabel m_rewardLabel = null;
	private UIGrid m_rewardGrid = null;
	private GameObject m_rewardItem = null;
	private List<GameObject> m_rewardItems = new List<GameObject>();
	
	public GameObject tutorialArrow;

	/// <summary>
	/// One queued dialog request. Entry i of m_buttonLabel, m_targets, m_functionNames and m_params
	/// together describe button i: index 0 is the primary button and index 1 the second button. The
	/// overloads add to all four lists together to keep them the same length.
	/// </summary>
	private class WarningDialog
	{
		public string m_title;
		public string m_content;
		public List<string> m_items = new List<string>();
		public List<string> m_buttonLabel = new List<string>();
		
		public GameObject m_cancelTarget;
		public string m_cancelFunctionName;
		public string m_cancelParam;
		
		public List<GameObject> m_targets = new List<GameObject>();
		public List<string> m_functionNames = new List<string>();
		public List<string> m_params = new List<string>();
		
		/// <summary>
		/// Left unset, this is NORMAL, the first enum member, which gives the plain one-button
		/// layout.
		/// </summary>
		public WARNING_TYPE m_panelType;
		
		public string m_soundEffect;

		public bool showSmith;

		/// <summary>
		/// Maps item IDs to counts for the material grid. The long overload replaces this
		/// dictionary with the caller's instance instead of copying into it.
		/// </summary>
		public Dictionary<int,int> m_Materials = new Dictionary<int, int>();
	}
    
    /// <summary>
    /// Chooses which widgets ShowWarningDialogImmediately enables and how it wires the buttons.
    /// QUIT uses the same layout as NORMAL.
    /// </summary>
    public enum WARNING_TYPE
    {
        NORMAL,
        HC_BUY,
        HC_BUY_CHEAP,
		HC_BUY_MATERIAL,
        HC_SHOP,
        FRIEND_TERMINATE,
        SHOP,
        BATTLE_RESULT,
        HC_BUY_CP,
        SHIELD_TIME,
        HC_BUY_HERO_SLOT,
        REPLACE_HERO,
        AFK,
        RECONNECT,
        QUIT,
        REWARD,
        HCConfirm,
        GO_RAID,
    }
	
	
	/// <summary>
	/// True while an Invoke of ShowWarningDialog is pending, so UpdateWarningDialog schedules only
	/// one delayed show at a time. ShowWarningDialogImmediately clears it.
	/// </summary>
	private bool m_warningWaitFlag = false;
	/// <summary>
	/// One-shot switch, reset at the end of every AddAndShowWarningDialog. Setting it before a
	/// request makes the queue head replace the visible dialog instead of waiting behind it.
	/// </summary>
	public bool showImmediatelyFlag = false;
	/// <summary>
	/// Used only together with showImmediatelyFlag: the dialog that was showing is queued again
	/// behind the new one.
	/// </summary>
	public bool needRecoverLast = false;
	
	private List<WarningDialog> m_warningDialogs = null;
	
	private WarningDialog m_curWD = null;
	/// <summary>
	/// Last HC_BUY, HC_BUY_CHEAP, HC_BUY_MATERIAL or HC_BUY_HERO_SLOT record shown, kept so
	/// RecoveryDialog can queue the same record again.
	/// </summary>
	private WarningDialog m_RecoverWD;
	
	public enum ExchangeNextOperation
	{
		None,
		CheckGold,
		CheckCommand,
		ShowRaidSearch,
	}
	
	private ExchangeNextOperation m_exchangeNextOperation;

	
	[HideInInspector]
    public bool isAutoLogin = false;
	
	[HideInInspector]
    public bool isLoginElsewhere = false;

	
	public GameObject m_channelPrefab;
	
	private GameObject m_channelObject = null;
	
	public GameObject m_AnnouncementPrefab;
    private GameObject m_AnnouncementObject;
	
	public GameObject m_waringRMBPrefab;
	GameObject m_waringRMBObject = null;
	

	/// <summary>
	/// Filled in parallel by GetAnnouncementText, so AnnouncementText[i] and AnnouncementLink[i]
	/// belong to the same announcement.
	/// </summary>
	public static List<string> AnnouncementText = new List<string>();
	public static List<string> AnnouncementLink = new List<string>();
	
	public static string AnnouncementArea = string.Empty;
	public static bool isNeedShowAnnoucement = false;
	
	
	public static bool isWWWAnnoucementOk = false;
	/// <summary>
	/// Set true when a fetch ends, whether it succeeded or failed. isWWWAnnoucementOk tells which.
	/// </summary>
	public static bool isWWWAnnoucementFinished = false;

	#region Battle Points

	/// <summary>
	/// UpdateBattlePts moves through these states in order: Animation, Start, Change, Wait, then
	/// back to None through HideBattlePts.
	/// </summary>
	enum E_BattlePtsState
	{
		None,
		Animation,
		Start,
		Change,
		Wait
	}

	/// <summary>
	/// Counts down by Time.deltaTime every frame. Each state that waits loads it with its own
	/// duration from DataTables.GameConst.
	/// </summary>
	float BattlePtsTimer = 0f;
	int BattlePtsTotalNum = 0;
	int BattlePtsPlusNum = 0;
	E_BattlePtsState BattlePtsState = E_BattlePtsState.None;
	
	GameObject BattlePtsAddObj = null;
	UILabel BattlePtsPointNumLab = null;
	UILabel BattlePtsPlusNumLab = null;
	ActiveAnimation BattlePtsAA = null;
	
	#endregion

	/// <summary>
	/// The first instance becomes Active and is kept across scene loads. Any later instance logs
	/// an error and is destroyed, so a scene copy does not sit beside the kept one.
	/// </summary>
	void Awake()
	{
		// The Init calls run only for the first instance. They must finish before the first
		// Update, because UpdateAlertMessage and UpdateWarningDialog read the lists and objects
		// these calls create.
		if (Active == null) {
			Active = this;
			DontDestroyOnLoad(this.gameObject);
			InitAlertMessage();
			InitWarningDialog();
			InitNvnBoardCastMessage();
			InitChannel();
			InitAnnouncement();
			InitRMBWaring();
		} else if (Active != this) {
			Debug.LogError("Error! Destroyed a second UIGloableManager.");
			Destroy(this.gameObject);
		}
	}
	
	// Use this for initialization
	void Start()
	{			
	}
	
	// Update is called once per frame
	void Update()
	{
		// Each call below runs every frame in this order. Alerts and dialogs are advanced before
		// the screen-size check and the back-key check, and the points counter animates last.
		UpdateAlertMessage();
		UpdateWarningDialog();
		UpdateOrientation();
		CheckAndroidBackBtn();
		CheckPlayerArmyPowerChange();
        UpdateBattlePts();
	}
	
	/// <summary>
	/// Seeds the baseline for gain detection. Without it LastArmyPower stays 0, and the first check
	/// would animate the whole army total as a gain.
	/// </summary>
	public static void SetInitPlayerArmyTotalPoint(int initPoint)
	{
		LastArmyPower = initPoint;
	}
	
	void CheckPlayerArmyPowerChange()
	{
		// Reads the live total every frame, so any gain since the previous frame is noticed on the
		// next Update.
		int currentArmyPower = LobbyNetworkManager.playerArmy.GetArmyTotalPoint();
		
		// ShowBattlePts reacts only when the total rises. A drop just moves the baseline down
		// through the assignment below.
		ShowBattlePts(LastArmyPower, currentArmyPower);

		LastArmyPower = currentArmyPower;
	}
	
	void CheckAndroidBackBtn()
	{
		// In Unity the Android back button arrives as KeyCode.Escape. It routes to the SDK exit
		// call unless a loading screen is up.
		if(!UiLoading.isLoadingUI && Input.GetKeyDown(KeyCode.Escape) && !UiLoading.isLoadingUI) {
            SdkLjManager.Active.Exit();
        }
	}
	
	void UpdateOrientation()
	{
		// Any change in width or height, including a rotation, triggers a check.
		if ((m_width != Screen.width) || (m_height != Screen.height)) {
			CheckResolution();
		}
	}
	
	public void CheckResolution()
	{		
		// When scaling is off, this returns before m_width and m_height are stored, so
		// UpdateOrientation keeps calling it on every frame while they differ.
		if (!Global.UiNeedScale)
		{
			return;
		}
		
        float ratio = GlobalFunction.GetResolutionRatio();
        // Example: lastRatio 1.0 and a new ratio 0.8 give scale 0.8. A later ratio of 1.2 gives
        // 1.2 / 0.8 = 1.5, so the cameras end up at 1.2 times their original scale.
        float scale = ratio / lastRatio;
        SetCameraScale(m_alertObject, scale);
        SetCameraScale(m_warningObject, scale);
        SetCameraScale(m_waringRMBObject, scale);
		
        lastRatio = ratio;
		m_width = Screen.width;
		m_height = Screen.height;
	}
    
    /// <summary>
    /// Multiplies the current localScale of every orthographic camera under go, inactive ones
    /// included (GetComponentsInChildren with true), by ratio. Perspective cameras are left alone.
    /// A null go is ignored, which covers overlays whose prefab was not assigned.
    /// </summary>
    void SetCameraScale(GameObject go, float ratio)
    {
        if (go == null)
        {
            return;
        }
        Camera[] cams = go.GetComponentsInChildren<Camera>(true);
		if (cams != null && cams.Length > 0)
		{
			foreach (Camera cam in cams)
			{
				if (cam != null && cam.isOrthoGraphic)
				{
					Vector3 baseScale = cam.transform.localScale;
					cam.transform.localScale = new Vector3(baseScale.x * ratio, baseScale.y * ratio, baseScale.z * ratio);
				}
			}
		}
    }
	
	void InitAlertMessage()
	{
		//alert message
		if (m_alertPrefab != null && m_alertObject == null) {
			// Parented under this DontDestroyOnLoad object, the instance survives scene loads
			// along with the manager.
			m_alertObject = (GameObject)Instantiate(m_alertPrefab, new Vector3(10000f, 0f, 0f), Quaternion.identity);
			
			m_alertObject.transform.parent = transform;
            
			m_alertMessages = new List<AlertMessage>();
			m_alertLabels = new List<UILabel>();
            
			Transform alert = m_alertObject.transform.FindChild("Camera/Anchor");
			// Each direct child of Camera/Anchor that has a UILabel becomes one ring slot, and
			// children without one are skipped. The label count is therefore the ring capacity
			// used by AddAndShowAlertMessage.
			for (int i = 0; i < alert.GetChildCount(); i++) {
				UILabel label = alert.GetChild(i).gameObject.GetComponent<UILabel>();
				if (label != null) {
					m_alertLabels.Add(label);
					m_alertMessages.Add(null);
					alertColor = label.color;
				}
			}
            
            // The battle-points widgets live inside the alert prefab. HideBattlePts at the end
            // leaves the counter hidden with its state at None.
            m_BattlePts_Obj = m_alertObject.transform.FindChild("Camera/Anchor_BattlePts").gameObject;

            WalnutUiStructure script = m_BattlePts_Obj.GetComponent<WalnutUiStructure>();

		    if (script != null)
		    {
			    BattlePtsAddObj = script.GetObj<GameObject>("addObj");
                BattlePtsPointNumLab = script.GetObj<UILabel>("num_lab");
                BattlePtsPlusNumLab = script.GetObj<UILabel>("plusLab");
		    }
            
            HideBattlePts();

            
		}
	}

	void InitNvnBoardCastMessage()
	{
		//nvn announcement
		m_nvnBoardCastObject = (GameObject)Instantiate(m_nvnBoardCastPrefab, new Vector3(1000f, 1000f, 0f), Quaternion.identity);
		
		m_nvnBoardCastObject.transform.parent = transform;
	}
	
	public void AddAndShowAlertMessage(string content, Color effectColor, FontSize fSize)
	{
	    // Uses the default colour and lifetime with the caller's outline colour and font size. The
	    // overloads below fill the other missing arguments the same way and pass FontSize.Scale32.
	    AddAndShowAlertMessage(content, m_alertRemainTime, alertColor, effectColor, fSize);
		
	}
public void AddAndShowAlertMessage(string content)
	{
		AddAndShowAlertMessage(content, alertColor);
	}
	
	public void AddAndShowAlertMessage(string content, float liveTime)
	{
        AddAndShowAlertMessage(content, liveTime, alertColor, alertEffectColor, FontSize.Scale32);
	}
	
	
	public void AddAndShowAlertMessage(string content, Color color)
	{
		AddAndShowAlertMessage(content, m_alertRemainTime, color, alertEffectColor, FontSize.Scale32);
	}
	
	public void AddAndShowAlertMessage(string content, Color color, Color effectColor)
	{
		AddAndShowAlertMessage(content, m_alertRemainTime, color, effectColor, FontSize.Scale32);
	}
	
	public void AddAndShowAlertMessage(string content, float liveTime, Color color)
	{
        AddAndShowAlertMessage(content, liveTime, color, alertEffectColor, FontSize.Scale32);
	}
	
	/// <summary>
	/// Writes into the slot at m_alertPointer, even one whose message is still visible, so a full
	/// ring drops its oldest message. The newest label then moves to y = 0 and older live ones
	/// stack 32 units above it. Example with 3 labels after writing slot 2: i = 0 puts slot 2 at 0,
	/// i = 1 puts slot 1 at 32, and i = 2 puts slot 0 at 64 (2 - 2 = 0). The pointer then wraps to
	/// 0.
	/// </summary>
	public void AddAndShowAlertMessage(string content, float liveTime, Color color, Color effectColor, FontSize fSize = FontSize.Scale32)
	{
		if (m_alertMessages[m_alertPointer] == null) {
			m_alertMessages[m_alertPointer] = new AlertMessage();
		}
		m_alertMessages[m_alertPointer].m_content = content;
		m_alertMessages[m_alertPointer].m_liveTime = liveTime;
		m_alertMessages[m_alertPointer].m_time = Time.realtimeSinceStartup;
		m_alertMessages[m_alertPointer].m_label = m_alertLabels[m_alertPointer];
		
		m_alertLabels[m_alertPointer].gameObject.SetActive(true);
		
		UILabel label = m_alertLabels[m_alertPointer].GetComponent<UILabel>();
		label.text = m_alertMessages[m_alertPointer].m_content;
		// Alpha starts at 0 so the TweenAlpha fade-in starts from fully transparent.
		label.color = new Color(color.r, color.g, color.b, 0f);
		label.effectColor = effectColor;
        
        // The label's size comes from its transform scale, so the enum value (28 or 32) is used
        // directly as a uniform scale.
        label.transform.localScale = Vector3.one * (int)fSize;
		
		TweenAlpha NGUIAlpha = m_alertLabels[m_alertPointer].GetComponent<TweenAlpha>();
		if (NGUIAlpha) {
			NGUIAlpha.FadeIn();
		}
		
		for (int i = 0; i < m_alertLabels.Count; i++) {
			int j = m_alertPointer - i;
			// Wraps the backwards walk around the ring. For example, pointer 0 with i = 1 gives j
			// = -1 + Count, the last slot.
			if (j < 0) {
				j = j + m_alertLabels.Count;
			}
			if (m_alertMessages[j] != null) {
				m_alertLabels[j].transform.localPosition = new Vector3(0f, 32f * (i), 0f);
			}
		}
		
		m_alertPointer++;
		if (m_alertPointer >= m_alertLabels.Count) {
			m_alertPointer = 0;
		}
	}
	
	/// <summary>
	/// Uses realtimeSinceStartup, so alerts still expire while Time.timeScale is 0. Example: a
	/// message shown at 10.0 s with liveTime 5 starts fading on the first frame after 15.0 s.
	/// </summary>
	void UpdateAlertMessage()
	{
		for (int i = 0; i < m_alertMessages.Count; i++) {
			if (m_alertMessages[i] != null) {
				float liveTime = (Time.realtimeSinceStartup - m_alertMessages[i].m_time);
				
				if (liveTime > m_alertMessages[i].m_liveTime) {
					m_alertMessages[i].m_time = float.PositiveInfinity;
					
					TweenAlpha NGUIAlpha = m_alertMessages[i].m_label.GetComponent<TweenAlpha>();
					if (NGUIAlpha) {
						NGUIAlpha.FadeOut(true);
						// The handler and its parameter are set on the tween, so
						// DisableAlertMessage receives this slot's index when the fade-out ends.
						NGUIAlpha.finishEvent += DisableAlertMessage;
						NGUIAlpha.finishEventParam = i;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unhooks the handler, forces alpha to 0 and frees the slot. The label object stays active but
	/// invisible until AddAndShowAlertMessage reuses it.
	/// </summary>
	private void DisableAlertMessage(int idx)
	{
		TweenAlpha NGUIAlpha = m_alertMessages[idx].m_label.GetComponent<TweenAlpha>();
		NGUIAlpha.finishEvent -= DisableAlertMessage;
		NGUIAlpha.alpha = 0.0f;
		
		m_alertMessages[idx] = null;
	}
	
	/// <summary>
	/// Unlike the timed fade, this deactivates each live label at once and frees its slot directly.
	/// A later AddAndShowAlertMessage reactivates the label.
	/// </summary>
	public void DisableAllAlertMessage()
	{
		for (int i = 0; i < m_alertMessages.Count; i++) {
			if (m_alertMessages[i] != null) {
				m_alertMessages[i].m_time = float.PositiveInfinity;
				m_alertMessages[i].m_label.gameObject.SetActive(false);
				
				DisableAlertMessage(i);
			}
		}
	}
	
	/// <summary>
	/// Caches every widget by fixed hierarchy path under Camera/Warning. If a path stops matching
	/// the prefab, FindChild returns null and the following .gameObject or GetComponent call throws
	/// a NullReferenceException.
	/// </summary>
	void InitWarningDialog()
	{		
		if (m_warningPrefab != null && m_warningObject == null) {
			m_warningObject = (GameObject)Instantiate(m_warningPrefab, new Vector3(10000f, 100f, 0f), Quaternion.identity);
			
			m_warningObject.transform.parent = transform;

			if(m_warningObject) {
				string rootPath = "Camera/Warning/";

			    m_shop = m_warningObject.transform.FindChild(rootPath + "Shop_Confirm").gameObject;
				m_ResList = m_warningObject.transform.FindChild(rootPath + "Quick_Buy").gameObject;
				m_buyHeroSlot = m_warningObject.transform.FindChild(rootPath + "Hero").gameObject;
				m_replaceHero = m_warningObject.transform.FindChild(rootPath + "Leader_Change").gameObject;

				m_afk = m_warningObject.transform.FindChild(rootPath + "AFK").gameObject;
				m_reconnect = m_warningObject.transform.FindChild(rootPath + "Reconnect").gameObject; 

				m_HCConfirm = m_warningObject.transform.FindChild(rootPath + "HC_Confirm").gameObject;

			    m_titleLabel1 = m_warningObject.transform.FindChild(rootPath + "Label_Title_1").GetComponent<UILabel>();
			    m_titleLabel2 = m_warningObject.transform.FindChild(rootPath + "Label_Title_2").GetComponent<UILabel>();
			    m_contentLabel = m_warningObject.transform.FindChild(rootPath + "Label_Content").GetComponent<UILabel>();
			    m_contentLabelHC = m_warningObject.transform.FindChild(rootPath + "Label_HC_Content").GetComponent<UILabel>();
				m_contentLabelMaterial = m_warningObject.transform.FindChild(rootPath + "Label_Material_Content").GetComponent<UILabel>();
				m_itemsGrid = m_warningObject.transform.FindChild(rootPath + "Grid").GetComponent<UIGrid>();

				m_rewardObject = m_warningObject.transform.FindChild(rootPath + "Reward").gameObject;
				m_rewardLabel = m_warningObject.transform.FindChild(rootPath + "Reward/Label_Reward").GetComponent<UILabel>();
				m_rewardGrid = m_warningObject.transform.FindChild(rootPath + "Reward/Grid_Reward").GetComponent<UIGrid>();
				m_rewardItem = m_warningObject.transform.FindChild(rootPath + "Reward/Grid_Reward/Item").gameObject;

				// The preview model sits outside Camera/Warning. Its ActionManagerGuider is
				// initialised before the listener is bound to the preview camera, and the model
				// stays hidden until a dialog sets showSmith.
				m_smith = m_warningObject.transform.FindChild("Blacksmith Model Preview Root").gameObject;
				m_guider = m_smith.GetComponentInChildren<ActionManagerGuider>();
				m_blackSmithCamera = m_smith.GetComponentInChildren<Camera>().transform;
				m_guider.InitActionManager();
				AnimationAndBindViewer aabv = m_guider.GetComponent<AnimationAndBindViewer>();
				aabv.SetSpecialListener(true, m_blackSmithCamera);
				
				m_smith.SetActive(false);
			    
				m_builder = m_warningObject.transform.FindChild(rootPath + "Buildier_CD").gameObject;
				m_builderLabel = m_warningObject.transform.FindChild(rootPath + "Buildier_CD/Label_Time").GetComponent<UILabel>();
				m_builderForeground = m_warningObject.transform.FindChild(rootPath + "Buildier_CD/Stamina_Bar").GetComponent<UISlider>();
				m_builderBackground = m_warningObject.transform.FindChild(rootPath + "Buildier_CD/Stamina_Bar/Background_UN").gameObject;
				m_builderSleepZ = m_warningObject.transform.FindChild(rootPath + "Buildier_CD/sleep_z").gameObject;

				m_shieldTime = m_warningObject.transform.FindChild(rootPath + "Shield").gameObject;
				
				// The number of label children under Grid caps how many WarningDialog.m_items
				// lines can be shown. Extra items are not displayed.
				m_itemsLabel = new List<UILabel>();
				for (int i = 0; i < m_itemsGrid.transform.childCount; i ++) {
					m_itemsLabel.Add(m_itemsGrid.transform.GetChild(i).GetComponent<UILabel>());
				}
				
				m_MaterialGrid = m_warningObject.transform.FindChild(rootPath + "Material/Grid").GetComponent<UIGrid>();
				m_matObj = new List<GameObject>();
				// The number of children under Material/Grid is the most materials one dialog can
				// show. ShowWarningDialogImmediately indexes these slots directly.
				for (int i = 0; i < m_MaterialGrid.transform.childCount; i ++) {
					m_matObj.Add(m_MaterialGrid.transform.GetChild(i).gameObject);
				}
				
				m_buttonContinue = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_1OK").gameObject;
				m_buttonTerminate = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_TERMINATE").gameObject;
				m_buttonHCShop = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_ENTERSHOP").gameObject;
			    m_buttonHCBuy = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_Buy").gameObject;
			    m_buttonHCBuyCheap = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_Off").gameObject;
				m_buttonCancel = m_warningObject.transform.FindChild(rootPath + "Button_Cancel").gameObject;
				m_buttonClose = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_Close").gameObject;
				m_buttonHCBuyCP = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_Shop").gameObject;
				m_buttonReplaceHero = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_1Confirm").gameObject;
		
				m_buttonAfk = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_AFK").gameObject;
				m_buttonReconnect = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_Reconnect").gameObject;

			    m_buttonGoRaid = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_GoToRaid").gameObject;
				m_buttonNotRaid = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_CanNotRaid").gameObject;
				m_buttonRecruit = m_warningObject.transform.FindChild(rootPath + "Grid_Buttons/Button_Recruit").gameObject;
				
				m_background1 = m_warningObject.transform.FindChild(rootPath + "BG_Fill_1").gameObject;
				m_background2 = m_warningObject.transform.FindChild(rootPath + "BG_Fill_2").gameObject;
				
				m_HCIcon = m_warningObject.transform.FindChild(rootPath + "HC").gameObject;
				m_MyHCNum = m_warningObject.transform.FindChild(rootPath + "My_HC").gameObject;

				tutorialArrow = m_warningObject.transform.FindChild(rootPath + "Tutorial").gameObject;
			}
			// The panel starts hidden. An inactive m_warningObject is the state that
			// UpdateWarningDialog reads as "free to show the next queued dialog".
			m_warningObject.SetActive(false);
			
			m_warningDialogs = new List<WarningDialog>();
		}
	}
	
	public void AddAndShowWarningDialog(string title, string content)
	{
        // With no buttons registered, ShowWarningDialogImmediately hides the primary and close
        // buttons, so only the cancel button closes this dialog.
        WarningDialog wd = new WarningDialog();
		wd.m_title = title;
		wd.m_content = content;
		
		AddAndShowWarningDialog(wd);
	}
    
    /// <summary>
    /// Builds a layout-only dialog whose single button calls CloseWarningMsg on this object with
    /// buttonParam. No title or content is set, so the labels keep whatever text they already had.
    /// </summary>
    public void AddAndShowWarningDialog(WARNING_TYPE type, string buttonParam)
    {
        WarningDialog wd = new WarningDialog();
        wd.m_panelType = type;
        wd.m_targets.Add(gameObject);
        wd.m_functionNames.Add("CloseWarningMsg");
        wd.m_params.Add(buttonParam);
        
        AddAndShowWarningDialog(wd);
    }
    
	public void AddAndShowWarningDialog(string title, string content, WARNING_TYPE type)
	{
		WarningDialog wd = new WarningDialog();
		wd.m_title = title;
		wd.m_content = content;
		
		wd.m_panelType = type;
		
		AddAndShowWarningDialog(wd);
	}
	
	/// <summary>
	/// One-button request: the label, target, method name and parameter all go into index 0 of the
	/// parallel lists.
	/// </summary>
	public void AddAndShowWarningDialog(string title, string content, string buttonLabel, GameObject buttonTarget, string buttonFunctionName, string buttonParam, WARNING_TYPE type = WARNING_TYPE.NORMAL)
	{
		WarningDialog wd = new WarningDialog();
		wd.m_title = title;
		wd.m_content = content;
		wd.m_buttonLabel.Add(buttonLabel);
		
		wd.m_targets.Add(buttonTarget);
		wd.m_functionNames.Add(buttonFunctionName);
		wd.m_params.Add(buttonParam);

		wd.m_panelType = type;
		
		AddAndShowWarningDialog(wd);
	}
	
	public void AddAndShowWarningDialog(string title, string content, List<string> items)
	{
		WarningDialog wd = new WarningDialog();
		wd.m_title = title;
		wd.m_content = content;
		// The items are copied, so later changes to the caller's list do not affect the queued
		// dialog.
		wd.m_items.AddRange(items.ToArray());
		
		AddAndShowWarningDialog(wd);
	}

	public void AddAndShowWarningDialog(string title, string content, List<string> items, GameObject cancelTarget, string cancelFunctionName, string cancelParam, string soundEffect)
	{
		WarningDialog wd = new WarningDialog();
		wd.m_title = title;
		wd.m_content = content;
		wd.m_items.AddRange(items.ToArray());
		wd.m_cancelTarget = cancelTarget;
		wd.m_cancelFunctionName = cancelFunctionName;
		wd.m_cancelParam = cancelParam;
		wd.m_soundEffect = soundEffect;
		
		AddAndShowWarningDialog(wd);
	}
	
	/// <summary>
	/// Full request. The second button is added only when buttonTarget2 is non-null, which keeps
	/// the four button lists equal in length. A null items list or null materials leave the
	/// record's own empty collections in place.
	/// </summary>
	public void AddAndShowWarningDialog(string title, 
	                                    string content, 
	                                    List<string> items, 
	                                    GameObject cancelTarget, 
	                                    string cancelFunctionName, 
	                                    string cancelParam, 
	                                    string buttonLabel, 
	                                    GameObject buttonTarget, 
	                                    string buttonFunctionName, 
	                                    string buttonParam,
	                                    WARNING_TYPE type,
	                                    string buttonLabel2, 
	                                    GameObject buttonTarget2, 
	                                    string buttonFunctionName2, 
	                                    string buttonParam2,
									    Dictionary<int, int> materials,
									    bool showSmith)
	{
		WarningDialog wd = new WarningDialog();
		wd.m_title = title;
		wd.m_content = content;
		if (items != null)
		{
			wd.m_items.AddRange(items.ToArray());
		}
		if (materials != null)
		{
			wd.m_Materials = materials;
		}
		wd.m_cancelTarget = cancelTarget;
		wd.m_cancelFunctionName = cancelFunctionName;
		wd.m_cancelParam = cancelParam;
		wd.m_buttonLabel.Add(buttonLabel);
		
		wd.m_targets.Add(buttonTarget);
		wd.m_functionNames.Add(buttonFunctionName);
		wd.m_params.Add(buttonParam);
		
		wd.m_panelType = type;

		wd.showSmith = showSmith;
		
		if (buttonTarget2 != null)
		{
			wd.m_buttonLabel.Add(buttonLabel2);
			
			wd.m_targets.Add(buttonTarget2);
			wd.m_functionNames.Add(buttonFunctionName2);
			wd.m_params.Add(buttonParam2);
		}
        
        AddAndShowWarningDialog(wd);
	}
	
	public void AddAndShowWarningDialog(string title, 
	                                    string content, 
	                                    List<string> items, 
	                                    GameObject cancelTarget, 
	                                    string cancelFunctionName, 
	                                    string cancelParam, 
	                                    string buttonLabel, 
	                                    GameObject buttonTarget, 
	                                    string buttonFunctionName, 
	                                    string buttonParam)
	{
		// Forwards to the full overload as a NORMAL dialog with no second button, no materials and
		// no preview model.
		AddAndShowWarningDialog(title, 
	                                    content, 
	                                    items, 
	                                    cancelTarget, 
	                                    cancelFunctionName, 
	                                    cancelParam, 
	                                    buttonLabel, 
	                                    buttonTarget, 
	                                    buttonFunctionName, 
	                                    buttonParam,
	                                    WARNING_TYPE.NORMAL,
	                                    string.Empty, 
	                                    null, 
	                                    string.Empty, 
	                                    string.Empty, 
	                                    null,
									    false);
	}
	
	/// <summary>
	/// The queue entry point that every overload reaches. It resets NextOperation first. On the
	/// immediate path the head of the queue is shown even while another dialog is visible, and
	/// CheckShowInputIdle clears the queue first so the head is the new request. Otherwise
	/// ShowWarningDialog shows the head only if the panel is hidden. If not, the request waits for
	/// UpdateWarningDialog. Both flags are cleared after any request.
	/// </summary>
	private void AddAndShowWarningDialog(WarningDialog wd)
	{
		NextOperation = ExchangeNextOperation.None;
		m_warningDialogs.Add(wd);
        
        if (showImmediatelyFlag)
        {
            showImmediatelyFlag = false;
			        
			WarningDialog tempWD = null;
			if (m_warningObject.activeInHierarchy && m_curWD != null)
            {
                tempWD = m_curWD;
            }
            ShowWarningDialogImmediately();
			
			if (needRecoverLast)
			{
				// The flags are cleared before the recursive call, so the saved dialog takes the
				// normal path. It stays queued behind the one now showing and reappears after that
				// one closes.
				needRecoverLast = false;
				
				if (tempWD != null)
				{
					AddAndShowWarningDialog(tempWD);
				}
			}
        }
        else
        {
            ShowWarningDialog();
        }
        
        showImmediatelyFlag = false;
		needRecoverLast = false;
	}
	
	/// <summary>
	/// Runs only while an AFK dialog is showing. It closes the dialog once input resumes; otherwise
	/// it shows a countdown from 180 seconds. Example: last input at 100 s and now 220 s gives idle
	/// = 180 - 120 = 60, shown through GetTimeStrWithPrefix. When the value reaches 0 or below, the
	/// label keeps its last text.
	/// </summary>
	void UpdateInputCheck()
	{
		if (m_warningObject.activeInHierarchy && m_curWD != null && m_curWD.m_panelType == WARNING_TYPE.AFK && m_curContent != null)
		{
			if (LobbyNetworkManager.CanResetInputCheck())
			{
				AfkOK();
			}
			else
			{
				float idle = 180 - (Time.realtimeSinceStartup - LobbyNetworkManager.m_lastCheckInputTime);
				if (idle > 0f)
				{
					m_curContent.text = GlobalFunction.GetTimeStrWithPrefix((int)idle);
				}
			}
		}
	}
	
	/// <summary>
	/// Refreshes the shield countdown on every frame while a SHIELD_TIME dialog is up. Zero or less
	/// left shows a fixed localized string instead of a time.
	/// </summary>
	void UpdateShieldTime()
	{
		if (m_curWD.m_panelType == WARNING_TYPE.SHIELD_TIME)
		{
			int time = (int)GlobalFunction.GetPlayerShieldLeftTime();
			if (time <= 0)
			{
				m_shieldTime.transform.FindChild("Shield Time").GetComponent<UILabel>().text = Global.GetString(996);
			}
			else
			{
				m_shieldTime.transform.FindChild("Shield Time").GetComponent<UILabel>().text = GlobalFunction.GetTimeStr(time);	
			}
		}
	}
	
	void UpdateWarningDialog()
	{
		// Waits 0.2 s after the panel becomes hidden before showing the next queued dialog. The
		// flag stops this from scheduling a second Invoke during the wait.
		if (!m_warningWaitFlag && !m_warningObject.activeSelf && m_warningDialogs.Count > 0)
		{
			Invoke("ShowWarningDialog", 0.2f);
			m_warningWaitFlag = true;
		}
		// m_curWD is not cleared when a dialog closes, so per-frame refreshes also require the
		// panel to be active.
		if (m_warningObject.activeInHierarchy && m_curWD != null)
		{
			UpdateShieldTime();
			UpdateInputCheck();
		}
	}
	    
    /// <summary>
    /// Does nothing while a dialog is visible, leaving the queue intact for UpdateWarningDialog to
    /// pick up later.
    /// </summary>
    private void ShowWarningDialog()
    {
		if (m_warningObject.activeSelf)
		{
			return;
		}
        ShowWarningDialogImmediately();
    }
	
	/// <summary>
	/// Lays out the head of the queue: reset every widget, enable the set for the type, fill text,
	/// items and materials, then wire the buttons. The head is removed only at the very end. An
	/// empty queue changes nothing except clearing the wait flag.
	/// </summary>
	private void ShowWarningDialogImmediately()
	{
        m_warningWaitFlag = false;
		if (m_warningDialogs.Count > 0) {
            WarningDialog wd = m_warningDialogs[0];
			
			if (wd != null)
			{
				GlobalFunction.GetSoundManager().PlaySoundEffect(wd.m_soundEffect);
			}
			
			// m_curWD stays set after the dialog closes. The checks in the AFK, reconnect and quit
			// paths therefore also test whether the panel is active.
			m_curWD = wd;
			
			NGUITools.SetActive(m_warningObject,true);      
			
			m_buttonContinue.SetActive(false);
			m_buttonHCBuyCheap.SetActive(false);
			m_buttonHCBuy.SetActive(false);
			m_buttonTerminate.SetActive(false);
			m_buttonHCShop.SetActive(false);
			m_shop.SetActive(false);
			m_ResList.SetActive(false);
			m_buyHeroSlot.SetActive(false);
			m_replaceHero.SetActive(false);
			
			
			m_afk.SetActive(false);
			m_reconnect.SetActive(false);	
			
			m_HCConfirm.SetActive(false);
			
			m_contentLabel.gameObject.SetActive(false);
			m_contentLabelHC.gameObject.SetActive(false);
			m_contentLabelMaterial.gameObject.SetActive(false);
			
			m_shieldTime.SetActive(false);
			
			m_HCIcon.SetActive(false);
			
			m_MyHCNum.SetActive(false);

			m_background1.SetActive(false);
			m_background2.SetActive(false);
			
			m_buttonHCBuy.SetActive(false);
			m_buttonHCBuyCP.SetActive(false);
			m_buttonReplaceHero.SetActive(false);
			
			m_buttonAfk.SetActive(false);
			m_buttonReconnect.SetActive(false);

			m_buttonGoRaid.SetActive(false);
			m_buttonNotRaid.SetActive(false);
			m_buttonRecruit.SetActive(false);

			m_titleLabel1.gameObject.SetActive(false);
			m_titleLabel2.gameObject.SetActive(false);
			
			m_rewardObject.SetActive(false);
			
			m_buttonClose.SetActive(false);
			m_buttonCancel.SetActive(true);

			tutorialArrow.SetActive(false);

			// Default title, button and content. Every case below reassigns them, and the
			// preview-model block can still override the content label.
			m_curTitle = m_titleLabel1;
			m_curButton = m_buttonContinue;
			m_curContent = m_contentLabel;
			
            switch (wd.m_panelType)
			{
            case WARNING_TYPE.BATTLE_RESULT:
			{
				// Battle results, rewards, AFK, reconnect and HCConfirm dialogs hide the cancel
				// button, so only their own buttons can close them.
				m_buttonCancel.SetActive(false);
				
				m_contentLabel.gameObject.SetActive(true);
				
				m_background1.SetActive(true);
				
				m_buttonContinue.SetActive(true);
									
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonContinue;
				m_curContent = m_contentLabel;

				break;
			}				
			case WARNING_TYPE.QUIT:
			case WARNING_TYPE.NORMAL:
			{
				m_contentLabel.gameObject.SetActive(true);
				
				m_background1.SetActive(true);
				
				m_buttonContinue.SetActive(true);
									
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonContinue;
				m_curContent = m_contentLabel;

				break;
			}
			case WARNING_TYPE.FRIEND_TERMINATE:
			{
				m_contentLabel.gameObject.SetActive(true);
				
				m_background1.SetActive(true);
				
				m_buttonTerminate.SetActive(true);
				
				m_titleLabel2.gameObject.SetActive(true);
				m_curTitle = m_titleLabel2;
				m_curButton = m_buttonTerminate;
				m_curContent = m_contentLabel;
				break;
			}
			case WARNING_TYPE.HC_BUY:
			case WARNING_TYPE.HC_BUY_CHEAP:
			{
				// For HC_BUY and HC_BUY_CHEAP the resource list takes the place of the content
				// label. m_curContent still points at the hidden label, so any content text goes
				// there unseen.
				m_contentLabel.gameObject.SetActive(false);
				
				m_background2.SetActive(true);
				if (wd.m_panelType == WARNING_TYPE.HC_BUY)
				{
					m_buttonHCBuy.SetActive(true);
					m_buttonHCBuyCheap.SetActive(false);
					m_curButton = m_buttonHCBuy;
				}
				else
				{
					m_buttonHCBuyCheap.SetActive(true);
					m_buttonHCBuy.SetActive(false);
					m_curButton = m_buttonHCBuyCheap;
				}
				
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curContent = m_contentLabel;
				m_ResList.SetActive(true);
				break;
			}
			case WARNING_TYPE.HC_SHOP:
			{
				m_HCIcon.SetActive(true);
				
				m_background2.SetActive(true);
				
				m_buttonHCShop.SetActive(true);
				
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonHCShop;
				m_curContent = m_contentLabelHC;
				break;
			}
			case WARNING_TYPE.HC_BUY_MATERIAL:
			{
				m_contentLabelMaterial.gameObject.SetActive(true);

				m_background2.SetActive(true);
				
				m_buttonHCBuy.SetActive(true);
				
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonHCBuy;
				m_curContent = m_contentLabelMaterial;
				break;
			}
			case WARNING_TYPE.SHOP:
			{
				m_background1.SetActive(true);
				
				m_buttonContinue.SetActive(true);
									
				m_titleLabel1.gameObject.SetActive(true);
				
				m_shop.SetActive(true);

				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonContinue;
				// Shop dialogs write their content into the label inside the Shop_Confirm block
				// instead of the shared content label.
				m_curContent = m_shop.transform.FindChild("Label").GetComponent<UILabel>();
				m_curContent.gameObject.SetActive(true);
				break;
			}
			case WARNING_TYPE.HC_BUY_CP:
			{
				m_contentLabel.gameObject.SetActive(true);
				
				m_background1.SetActive(true);
				
				m_buttonContinue.SetActive(true);
									
				m_titleLabel1.gameObject.SetActive(true);
				
				m_buttonHCBuyCP.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonContinue;
				m_curContent = m_contentLabel;
				break;
			}
			case WARNING_TYPE.SHIELD_TIME:
			{
				m_contentLabel.gameObject.SetActive(true);
				
				m_background1.SetActive(true);
				
				m_buttonContinue.SetActive(true);
				
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonContinue;
				m_curContent = m_contentLabel;
				
				m_shieldTime.SetActive(true);
				break;
			}
			case WARNING_TYPE.HC_BUY_HERO_SLOT:
			{
				m_contentLabel.gameObject.SetActive(false);

				m_background1.SetActive(true);
				
				m_buttonHCBuy.SetActive(true);
				
				m_buyHeroSlot.SetActive(true);

				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonHCBuy;
				m_curContent = m_contentLabel;
				break;
			}
			case WARNING_TYPE.REPLACE_HERO:
			{
				m_contentLabel.gameObject.SetActive(false);
				
				m_background1.SetActive(true);
				
				m_buttonReplaceHero.SetActive(true);
				
				m_replaceHero.SetActive(true);
				m_buttonClose.SetActive(true);

				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonReplaceHero;
				m_curContent = m_replaceHero.transform.FindChild("Label").GetComponent<UILabel>();
				break;
			}
			case WARNING_TYPE.AFK:
			{
				m_contentLabel.gameObject.SetActive(false);
				m_background1.SetActive(true);
				m_buttonAfk.SetActive(true);
				m_buttonCancel.SetActive(false);
				m_afk.SetActive(true);
								
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonAfk;
				// For AFK, m_curContent is the clock label, which UpdateInputCheck overwrites
				// every frame with the idle countdown.
				m_curContent = m_afk.transform.FindChild("Clock/Label_Clock").GetComponent<UILabel>();
				break;
			}
			case WARNING_TYPE.RECONNECT:
			{
				m_contentLabel.gameObject.SetActive(false);
				m_background1.SetActive(true);
				m_buttonReconnect.SetActive(true);
				m_buttonCancel.SetActive(false);
								
				m_reconnect.SetActive(true);
				
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonReconnect;
				m_curContent = m_reconnect.transform.FindChild("Label").GetComponent<UILabel>();
				break;
			}
			case WARNING_TYPE.REWARD:
			{
				m_rewardObject.SetActive(true);
				m_buttonCancel.SetActive(false);
				m_background1.SetActive(true);
				
				m_buttonContinue.SetActive(true);
				
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonContinue;
				m_curContent = m_rewardLabel;
				break;
			}
			case WARNING_TYPE.HCConfirm:
			{
				m_contentLabel.gameObject.SetActive(false);
				m_background1.SetActive(true);
				m_buttonContinue.SetActive(true);
				m_buttonCancel.SetActive(false);
								
				m_HCConfirm.SetActive(true);
				
				m_titleLabel1.gameObject.SetActive(true);
				m_curTitle = m_titleLabel1;
				m_curButton = m_buttonContinue;
				m_curContent = m_HCConfirm.transform.FindChild("Label_HC_Confirm").GetComponent<UILabel>();

				break;
			}
            case WARNING_TYPE.GO_RAID:
            {
                m_contentLabel.gameObject.SetActive(true);

                m_background1.SetActive(true);

                m_titleLabel1.gameObject.SetActive(true);
                m_curTitle = m_titleLabel1;
                // No GO_RAID button is enabled here. The button-wiring step turns m_buttonGoRaid
                // or m_buttonNotRaid on according to the parameter string.
                m_curButton = m_buttonGoRaid;
                m_curContent = m_contentLabel;
                break;
            }

			}
			
			
			m_smith.SetActive(wd.showSmith);
			m_builder.SetActive(wd.showSmith);
			
			// Shows the preview model and builder bar, and moves content to the material label.
			// Example: cd 3 with CraftsmanPower 5 gives "3/5", a slider value of 0.6 and no sleep
			// marker. cd 0 turns the sleep marker on.
			if (wd.showSmith)
			{
				Tab_LordLvAttribute lvAttr = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
				int cd = GlobalFunction.GetBuildCd();
				m_builderLabel.text = string.Format("{0}/{1}", cd, lvAttr .CraftsmanPower);
				bool isSleep = cd < 1;
				m_builderForeground.sliderValue = (cd * 1.0f) / lvAttr .CraftsmanPower;
				m_builderBackground.SetActive(true);
				m_builderSleepZ.SetActive(isSleep);
				m_contentLabel.gameObject.SetActive(false);
				m_curContent = m_contentLabelMaterial;
				m_contentLabelMaterial.gameObject.SetActive(true);
				m_guider.m_actionManager.PlayLoop("Blacksmith_NPC_sleep");
			}
			
			// The primary button's parent must carry a UIGrid. Repositioning packs whichever
			// sibling buttons are active now.
			m_curButton.transform.parent.GetComponent<UIGrid>().repositionNow = true;
			
			// An empty title or content leaves the label's existing text, which may still be left
			// over from the previous dialog.
			if (!string.IsNullOrEmpty(wd.m_title)) {
               	m_curTitle.text = wd.m_title;
			}

			if (!string.IsNullOrEmpty(wd.m_content)) {
               	m_curContent.text = wd.m_content;
			}
			
			// Example with 3 item labels and 2 items: labels 0 and 1 show the items and label 2 is
			// hidden.
			for (int i = 0; i < m_itemsLabel.Count; i++) {
				if (i < wd.m_items.Count) {
					m_itemsLabel[i].gameObject.SetActive(true);
					m_itemsLabel[i].text = wd.m_items[i];
				} else {
					m_itemsLabel[i].gameObject.SetActive(false);
				}
			}
			
			m_itemsGrid.gameObject.SetActive(true);
			m_itemsGrid.repositionNow = true;
			
			//material
			int j = 0;
			// j advances for every material, even one missing from the item table. A missing item
			// leaves a hidden slot at its position, and slots from j on are hidden afterwards.
			// More materials than slots would index past m_matObj.
			foreach (int resID in wd.m_Materials.Keys) {
				int resNum = wd.m_Materials[resID];
				Tab_Item item = TableManager.GetItemByID(resID);
				if (item != null)
				{
					m_matObj[j].gameObject.name = "item" + j;
					m_matObj[j].gameObject.SetActive(true);
					UISprite resIcon = m_matObj[j].transform.FindChild("Icon").GetComponent<UISprite>();
					UILabel resValueLabel = m_matObj[j].transform.FindChild("Label_Material_NUM").GetComponent<UILabel>();
					GameObject shinning = m_matObj[j].transform.FindChild("Shinning Anim").gameObject;
					
					GlobalFunction.ChangeSpriteAtlas(resIcon, item.HaveIcon);
					resValueLabel.text = resNum.ToString();
					// Items of rank 3 or higher get the shining effect.
					shinning.SetActive(item.Rank >= 3);
				}
				else
				{
					m_matObj[j].gameObject.SetActive(false);
				}
				j++;
			}
			
			for (int k = j; k < m_matObj.Count; k++) {
				m_matObj[k].gameObject.SetActive(false);
			}
			
			m_MaterialGrid.transform.parent.gameObject.SetActive(true);
			m_MaterialGrid.gameObject.SetActive(true);
			m_MaterialGrid.repositionNow = true;
			
			// The cancel receiver is rewired only when the record supplies a cancel target.
			// Otherwise the cancel button keeps the receiver set by an earlier dialog or the
			// prefab.
			if (wd.m_cancelTarget != null) {
				WarningDialogCancelButton wdcb = m_buttonCancel.GetComponent<WarningDialogCancelButton>();
				
				wdcb.eventReceiver = wd.m_cancelTarget;
				wdcb.functionName = wd.m_cancelFunctionName;
				wdcb.strParam = wd.m_cancelParam;
			}
			
			// Entry 0 configures the type's primary button and entry 1 the second button. Each
			// panel type reads its own format from the parameter string.
			if (wd.m_targets.Count > 0) {
				for (int i = 0; i < wd.m_targets.Count; i++) {
					if (i == 0) {
						m_curButton.SetActive(true);
						
						if (wd.m_panelType == WARNING_TYPE.HC_BUY_CP)
						{
							UILabel labelOK = m_curButton.transform.FindChild("Label_OK").GetComponent<UILabel>();
			               	
							if (!string.IsNullOrEmpty(wd.m_buttonLabel[i])) {
			                   	labelOK.text = wd.m_buttonLabel[i];
							}					
							
							UIButtonMessage btnM = m_curButton.GetComponent<UIButtonMessage>();
			
							btnM.target = wd.m_targets[i];
							btnM.functionName = wd.m_functionNames[i];
							btnM.strParam = wd.m_params[i];
						}
                        else if (wd.m_panelType == WARNING_TYPE.REWARD)
						{
                            // For REWARD, params[0] must be an integer push-campaign ID, and
                            // int.Parse throws on anything else. The title is always replaced with
                            // a fixed localized string.
                            UIButtonMessage btnM = m_curButton.GetComponent<UIButtonMessage>();

                            btnM.target = wd.m_targets[i];
                            btnM.functionName = wd.m_functionNames[i];

							int pushCampainId = int.Parse(wd.m_params[i]);
                            m_curTitle.text = Global.GetString(4579);
                            Tab_PushCampaign pushCampaign = TableManager.GetPushCampaignByID(pushCampainId);
                            if (pushCampaign != null)
                            {
                                m_curContent.text = Global.GetString(pushCampaign.PushMessage);

                                // The template is switched on so clones made by NGUITools.AddChild
                                // start active. It is hidden again after the loop.
                                m_rewardItem.SetActive(true);

                                int realIndex = 0;
                                for (int k = 0; k < m_rewardItems.Count; k ++)
                                {
                                    m_rewardItems[k].SetActive(false);
                                }

                                // Walks up to the larger of the reward count and the pool size.
                                // Rewards with ID 0 or less are skipped. Pooled items are reused
                                // in order, and a new clone is added only while k is below the
                                // reward count, so the pool only grows.
                                for (int k = 0; k < (pushCampaign.GetRewardCount() > m_rewardItems.Count ? pushCampaign.GetRewardCount() : m_rewardItems.Count); k ++)
                                {
                                    GameObject obj = null;

                                    int rewardID = pushCampaign.GetRewardbyIndex(k);
                                    if (rewardID <= 0)
                                    {
                                        continue;
                                    }
                                    if (realIndex < m_rewardItems.Count)
                                    {
                                        obj = m_rewardItems[realIndex ++];
                                        obj.SetActive(true);
                                    }
                                    else if (k < pushCampaign.GetRewardCount())
                                    {
                                        obj = NGUITools.AddChild(m_rewardGrid.gameObject, m_rewardItem);
                                        m_rewardItems.Add(obj);
                                        realIndex ++;
                                    }
                                    
                                    Tab_PushReward reward = TableManager.GetPushRewardByID(rewardID);
                                    if (reward != null)
                                    {
                                        switch (reward.Reward)
                                        {
                                        // Reward types 1, 2, 3, 4 and 7 are given per mille of the
                                        // player's level cap for that resource. Example: parameter
                                        // 250 with a cap of 20000 gives 250 * 20000 / 1000 = 5000.
                                        case 1:
                                        case 2:
                                        case 3:
                                        case 4:
                                        case 7:
                                        {
                                            PlayerRes.RES_TYPE resType = PlayerRes.RES_TYPE.NONE;
                                            if (reward.Reward == 1)
                                            {
                                                resType = PlayerRes.RES_TYPE.GOLD;
                                            }
                                            else if (reward.Reward == 2)
                                            {
                                                resType = PlayerRes.RES_TYPE.WOOD;
                                            }
                                            else if (reward.Reward == 3)
                                            {
                                                resType = PlayerRes.RES_TYPE.METAL;
                                            }
                                            else if (reward.Reward == 4)
                                            {
                                                resType = PlayerRes.RES_TYPE.SOLDIER;
                                            }
                                            else if (reward.Reward == 7)
                                            {
                                                resType = PlayerRes.RES_TYPE.COMMOND_POINT;
                                            }
                                            int maxNum = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), resType);
                                            int num = (int)((reward.GetParbyIndex(0) * maxNum) / 1000);
                                            
                                            int resIcon = TableManager.GetResourcesSettingByID((int)resType).BonusIcon;
                                            GlobalFunction.ChangeSpriteAtlas(obj.transform.FindChild("Icon").GetComponent<UISprite>(), resIcon);
                                            obj.transform.FindChild("Num").GetComponent<UILabel>().text = num.ToString();
                                        }
                                            break;
                                        // Reward types 5 and 8 show a fixed amount taken straight
                                        // from the first parameter.
                                        case 5:
                                        case 8:
                                        {
                                            PlayerRes.RES_TYPE resType = PlayerRes.RES_TYPE.NONE;
                                            if (reward.Reward == 5)
                                            {
                                                resType = PlayerRes.RES_TYPE.SOUL_GEM;
                                            }
                                            else if (reward.Reward == 8)
                                            {
                                                resType = PlayerRes.RES_TYPE.COMMOND_POINT;
                                            }
                                            int num = reward.GetParbyIndex(0);
                                            int resIcon = TableManager.GetResourcesSettingByID((int)resType).BonusIcon;
                                            GlobalFunction.ChangeSpriteAtlas(obj.transform.FindChild("Icon").GetComponent<UISprite>(), resIcon);
                                            obj.transform.FindChild("Num").GetComponent<UILabel>().text = num.ToString();
                                        }
                                            break;
                                        // Type 6 is an item: the first parameter is the item ID
                                        // and the second the count.
                                        case 6:
                                        {
                                            int itemID = reward.GetParbyIndex(0);
                                            int itemNum = reward.GetParbyIndex(1);
                                            int sprite = TableManager.GetItemByID(itemID).HaveIcon;
                                            GlobalFunction.ChangeSpriteAtlas(obj.transform.FindChild("Icon").GetComponent<UISprite>(), sprite);
                                            obj.transform.FindChild("Num").GetComponent<UILabel>().text = itemNum.ToString();
                                        }
                                            break;
                                        // Type 9 shows the first parameter as the amount with the
                                        // icon from resources-setting row 11.
                                        case 9:
                                        {
                                            int num = reward.GetParbyIndex(0);
                                            int sprite = TableManager.GetResourcesSettingByID(11).BonusIcon;
                                            GlobalFunction.ChangeSpriteAtlas(obj.transform.FindChild("Icon").GetComponent<UISprite>(), sprite);
                                            obj.transform.FindChild("Num").GetComponent<UILabel>().text = num.ToString();
                                        }
                                            break;
                                        }
                                    }
                                }
                                m_rewardItem.SetActive(false);
                                m_rewardGrid.repositionNow = true;
                            }
						}
						else if (wd.m_panelType == WARNING_TYPE.HC_BUY || wd.m_panelType == WARNING_TYPE.HC_BUY_CHEAP || wd.m_panelType == WARNING_TYPE.HC_BUY_MATERIAL)
						{
			                // All HC purchase types show the player's current HC balance.
			                // RefreshMyHC can update it later while the dialog is open.
			                m_MyHCNum.SetActive(true);
							RefreshMyHC();
							
							if (wd.m_panelType == WARNING_TYPE.HC_BUY || wd.m_panelType == WARNING_TYPE.HC_BUY_CHEAP)
							{
								List<int> l_exChangeIndex = new List<int>();
		                        List<int> l_needNum = new List<int>();
		
		                        // Example parameter "1|500;3|200;42" gives the pairs (1, 500) and
		                        // (3, 200). The trailing total "42" has no '|', so its split has
		                        // length 1 and it is skipped.
		                        string[] exchanges = wd.m_params[i].Split(';');
		
		                        foreach (string exchange in exchanges)
		                        {
		                            if (!string.IsNullOrEmpty(exchange))
		                            {
		                                string[] ex = exchange.Split('|');
		                                if (ex.Length == 2)
		                                {
		                                    l_exChangeIndex.Add(int.Parse(ex[0]));
		                                    l_needNum.Add(int.Parse(ex[1]));
		                                }
		                            }
		                        }
								
								// Every resource row is hidden first, then only the rows named in
								// the parameter are shown, each with an "x <count>" label.
								UIGrid grid = m_ResList.transform.FindChild("List").GetComponent<UIGrid>();
								WalnutUiStructure ws = grid.GetComponent<WalnutUiStructure>();
								GameObject gold = ws.GetObj<GameObject>("gold");
								GameObject wood = ws.GetObj<GameObject>("wood");
								GameObject metal = ws.GetObj<GameObject>("metal");
								GameObject exp = ws.GetObj<GameObject>("exp");
								GameObject soldier = ws.GetObj<GameObject>("soldier");
								GameObject cp = ws.GetObj<GameObject>("cp");
								gold.SetActive(false);
								wood.SetActive(false);
								metal.SetActive(false);
								exp.SetActive(false);
								soldier.SetActive(false);
								cp.SetActive(false);
								// When the preview model is shown, the list's own label is hidden
								// because the material label carries the text.
								m_ResList.transform.FindChild("Label").gameObject.SetActive(!wd.showSmith);
                        
								for (int index = 0; index < l_exChangeIndex.Count; index ++)
								{
									int changeIndex = l_exChangeIndex[index];
									int exchangeValue = l_needNum[index];
									
									switch ((PlayerRes.RES_TYPE)changeIndex)
									{
										case PlayerRes.RES_TYPE.GOLD:
										{
											gold.SetActive(true);
											gold.transform.FindChild("Label_Short_Info").GetComponent<UILabel>().text = "x " + exchangeValue;
										}
										break;
										case PlayerRes.RES_TYPE.WOOD:
										{
											wood.SetActive(true);
											wood.transform.FindChild("Label_Short_Info").GetComponent<UILabel>().text = "x " + exchangeValue;
										}
										break;
										case PlayerRes.RES_TYPE.METAL:
										{
											metal.SetActive(true);
											metal.transform.FindChild("Label_Short_Info").GetComponent<UILabel>().text = "x " + exchangeValue;
										}
										break;
										case PlayerRes.RES_TYPE.EXP:
										{
											exp.SetActive(true);
											exp.transform.FindChild("Label_Short_Info").GetComponent<UILabel>().text = "x " + exchangeValue;											
										}
										break;
										case PlayerRes.RES_TYPE.SOLDIER:
										{
											soldier.SetActive(true);
											soldier.transform.FindChild("Label_Short_Info").GetComponent<UILabel>().text = "x " + exchangeValue;											
										}
										break;
										case PlayerRes.RES_TYPE.COMMOND_POINT:
										{
											cp.SetActive(true);
											cp.transform.FindChild("Label_Short_Info").GetComponent<UILabel>().text = "x " + exchangeValue;											
										}
										break;
									}
								}
								grid.repositionNow = true;
							}

							// HC buttons keep their label and icon under an "anchor" child, unlike
							// the plain buttons that use "Label_OK" directly.
							UILabel labelOK = m_curButton.transform.FindChild("anchor/Label_OK").GetComponent<UILabel>();
			               	
							labelOK.text = wd.m_buttonLabel[i];
							
							UIButtonMessage btnM = m_curButton.GetComponent<UIButtonMessage>();
			
							btnM.target = wd.m_targets[i];
							// The full encoded string is passed to the callback, such as
							// OnExchange, which parses it again.
							btnM.functionName = wd.m_functionNames[i];
							btnM.strParam = wd.m_params[i];
							
							UISprite icon = m_curButton.transform.FindChild("anchor/Icon").GetComponent<UISprite>();
							//recalculate the button label
							float width = labelOK.relativeSize.x * labelOK.transform.localScale.x + icon.relativeSize.x * icon.transform.localScale.x;
                        
							// Width is label width plus icon width, each as relativeSize times
							// scale. Example: a 60-unit label and a 20-unit icon give width 80,
							// and both are placed at x = 20 - 40 = -20.
							labelOK.transform.localPosition = new Vector3(icon.relativeSize.x * icon.transform.localScale.x - width / 2, labelOK.transform.localPosition.y, labelOK.transform.localPosition.z);
							icon.transform.localPosition = new Vector3(icon.relativeSize.x * icon.transform.localScale.x - width / 2, icon.transform.localPosition.y, icon.transform.localPosition.z);
			
							m_RecoverWD = wd;
						}
						else if (wd.m_panelType == WARNING_TYPE.SHOP)
						{
							// A SHOP parameter has seven '|' fields: button param, name, effect,
							// icon ID, sale flag, hot flag, and type. Only the first reaches the
							// button. StringSplitOptions.None keeps empty fields, so positions
							// stay fixed; "7|Name|Eff|12|0|1|" gives an empty type.
							UILabel labelOK = m_curButton.transform.FindChild("Label_OK").GetComponent<UILabel>();
			               	
							if (!string.IsNullOrEmpty(wd.m_buttonLabel[i])) {
			                   	labelOK.text = wd.m_buttonLabel[i];
							}					
							
							UIButtonMessage btnM = m_curButton.GetComponent<UIButtonMessage>();
			
							btnM.target = wd.m_targets[i];
							btnM.functionName = wd.m_functionNames[i];
                            
                            string totalParam = wd.m_params[i];
                            string[] param = totalParam.Split(new char[]{'|'}, System.StringSplitOptions.None);
                            btnM.strParam = param[0];
                            
                            string name = param[1];
                            string effect = param[2];
                            int icon = int.Parse(param[3]);
                            string sales = param[4];
                            string isHot = param[5];
                            string type = param[6];

							UISprite itemIcon = m_shop.transform.FindChild("Item_Info1/Item_Icon").GetComponent<UISprite>();
							GameObject salesTagSpec = m_shop.transform.FindChild("Item_Info1/SalesTag/BG_Special").gameObject;
							GameObject salesTagNum = m_shop.transform.FindChild("Item_Info1/SalesTag/Label_Off").gameObject;
							GameObject salesTagHot = m_shop.transform.FindChild("Item_Info1/SalesTag/Label_Hot").gameObject;
							WalnutUiStructure itemRes = m_shop.transform.FindChild("Item_Info1/Resource_Icon").GetComponent<WalnutUiStructure>();
							WalnutUiStructure itemResBg = m_shop.transform.FindChild("Item_Info1/Resource_BG").GetComponent<WalnutUiStructure>();
							UILabel itemTitle = m_shop.transform.FindChild("Item_Info1/Label_Num").GetComponent<UILabel>();
							UILabel itemDesc = m_shop.transform.FindChild("Item_Info1/Label_Short_Info").GetComponent<UILabel>();

							// A value of "1" turns on the sale and hot tags, and the shared
							// special tag shows if either one is on.
							salesTagNum.SetActive(sales == "1");
							salesTagHot.SetActive(isHot == "1");
							salesTagSpec.SetActive(isHot == "1" || sales == "1");
							
							GlobalFunction.ChangeSpriteAtlas(itemIcon, icon);
							itemTitle.text = name;

							itemDesc.text = effect;

							// A non-empty type must name a child registered in the Resource_Icon
							// structure. Five types also show a matching background plus its
							// "Nothing" child. An empty type hides both.
							if (!string.IsNullOrEmpty(type))
							{
								itemRes.gameObject.SetActive(true);
								NGUITools.SetActiveChildren(itemRes.gameObject, false);
								itemRes.GetObj<GameObject>(type.ToString()).SetActive(true);
								if (type.Equals(UiShop.ItemType.HpPoint.ToString())
								    ||type.Equals(UiShop.ItemType.MpPoint.ToString()) 
								    || type.Equals(UiShop.ItemType.LimitStone.ToString())
								    || type.Equals(UiShop.ItemType.EquipPack.ToString())
								    || type.Equals(UiShop.ItemType.EquipPackFull.ToString()))
								{
									itemResBg.gameObject.SetActive (true);
									NGUITools.SetActiveChildren(itemResBg.gameObject, false);
									itemResBg.GetObj<GameObject>(type).SetActive(true);
									itemResBg.GetObj<GameObject>("Nothing").SetActive(true);
								}
								else
								{
									itemResBg.gameObject.SetActive (false);
								}
							}
							else
							{
								itemRes.gameObject.SetActive(false);
								itemResBg.gameObject.SetActive(false);
							}
						}
						else if (wd.m_panelType == WARNING_TYPE.HC_BUY_HERO_SLOT)
						{
					        // Same wiring and centering as the HC buy branch, without a resource
					        // list to fill.
					        m_MyHCNum.SetActive(true);
							RefreshMyHC();

							UILabel labelOK = m_curButton.transform.FindChild("anchor/Label_OK").GetComponent<UILabel>();
			               	
							labelOK.text = wd.m_buttonLabel[i];
							
							UIButtonMessage btnM = m_curButton.GetComponent<UIButtonMessage>();
			
							btnM.target = wd.m_targets[i];
							btnM.functionName = wd.m_functionNames[i];
							btnM.strParam = wd.m_params[i];
							
							UISprite icon = m_curButton.transform.FindChild("anchor/Icon").GetComponent<UISprite>();
							//recalculate the button label
							float width = labelOK.relativeSize.x * labelOK.transform.localScale.x + icon.relativeSize.x * icon.transform.localScale.x;
                        
							labelOK.transform.localPosition = new Vector3(icon.relativeSize.x * icon.transform.localScale.x - width / 2, labelOK.transform.localPosition.y, labelOK.transform.localPosition.z);
							icon.transform.localPosition = new Vector3(icon.relativeSize.x * icon.transform.localScale.x - width / 2, icon.transform.localPosition.y, icon.transform.localPosition.z);
			
							m_RecoverWD = wd;
						}
						else if (wd.m_panelType == WARNING_TYPE.HCConfirm)
						{
							// Puts the sprite 5 units left of the label's left edge. Example: a
							// label at x = 0 with width 100 and a 20-wide sprite gives 0 - 50 - 10
							// - 5 = -65.
							UILabel label = m_HCConfirm.transform.FindChild("Label_HC_Confirm").GetComponent<UILabel>();
							UISprite sprite = m_HCConfirm.transform.FindChild("Sprite").GetComponent<UISprite>();
							float newSpriteX = label.transform.localPosition.x - label.relativeSize.x * label.transform.localScale.x / 2 - sprite.relativeSize.x * sprite.transform.localScale.x / 2 - 5.0f;
							sprite.transform.localPosition = new Vector3(newSpriteX , sprite.transform.localPosition.y, sprite.transform.localPosition.z);							

							UILabel labelOK = m_curButton.transform.FindChild("Label_OK").GetComponent<UILabel>();
			               	
							if (!string.IsNullOrEmpty(wd.m_buttonLabel[i])) {
			                   	labelOK.text = wd.m_buttonLabel[i];
							}					
							
							UIButtonMessage btnM = m_curButton.GetComponent<UIButtonMessage>();
			
							btnM.target = wd.m_targets[i];
							btnM.functionName = wd.m_functionNames[i];
							btnM.strParam = wd.m_params[i];
						}
                        else if (wd.m_panelType == WARNING_TYPE.GO_RAID)
						{
                            // params[0] must be "bool|bool|param", for example "True|False|abc". A
                            // true recruit flag reads the second entry of each list, so such
                            // requests need two buttons.
                            string[] param = wd.m_params[0].Split(new char[] { '|' }, System.StringSplitOptions.None);
                            bool gotoRaid = bool.Parse(param[0]);
                            bool gotoRecruit = bool.Parse(param[1]);
                            string gotoRaidParam = param[2];
                            if (gotoRaid)
                            {
                                m_buttonGoRaid.SetActive(true);
                                m_buttonNotRaid.SetActive(false);
                                UIButtonMessage btnM = m_buttonGoRaid.GetComponent<UIButtonMessage>();
                                btnM.target = wd.m_targets[0];
                                btnM.functionName = wd.m_functionNames[0];
                                btnM.strParam = gotoRaidParam;
                            }
                            else
                            {
                                m_buttonGoRaid.SetActive(false);
                                m_buttonNotRaid.SetActive(true);
                            }
                            if (gotoRecruit)
                            {
                                m_buttonRecruit.SetActive(true);
								UIButtonMessage btnM = m_buttonRecruit.GetComponent<UIButtonMessage>();
								btnM.target = wd.m_targets[1];
								btnM.functionName = wd.m_functionNames[1];
								btnM.strParam = wd.m_params[1];
                            }
                            else
                            {

                                m_buttonRecruit.SetActive(false);
                            }
						}
						else {
							// Default wiring for the remaining types: relabel the button only when
							// a label was given, and point its message at entry 0.
							UILabel labelOK = m_curButton.transform.FindChild("Label_OK").GetComponent<UILabel>();
			               	
							if (!string.IsNullOrEmpty(wd.m_buttonLabel[i])) {
			                   	labelOK.text = wd.m_buttonLabel[i];
							}					
							
							
							UIButtonMessage btnM = m_curButton.GetComponent<UIButtonMessage>();
			
							btnM.target = wd.m_targets[i];
							btnM.functionName = wd.m_functionNames[i];
							btnM.strParam = wd.m_params[i];				
						}
					} else if (i == 1) {					
						if (wd.m_panelType == WARNING_TYPE.GO_RAID)
                        {
                            continue;
                        }
                        
						if (wd.m_panelType == WARNING_TYPE.HC_BUY_CP)
						{
							UILabel labelOK = m_buttonHCBuyCP.transform.FindChild("anchor/Label_OK").GetComponent<UILabel>();
			               	
							if (!string.IsNullOrEmpty(wd.m_buttonLabel[i])) {
			                   	labelOK.text = wd.m_buttonLabel[i];
							}					
							
							UIButtonMessage btnM = m_buttonHCBuyCP.GetComponent<UIButtonMessage>();
			
							btnM.target = wd.m_targets[i];
							btnM.functionName = wd.m_functionNames[i];
							btnM.strParam = wd.m_params[i];
						}
						else
						{
    						// For any type other than HC_BUY_CP, the second entry becomes the
    						// close button, with a label that is always overwritten.
    						m_buttonClose.SetActive(true);
                            UILabel labelClose = m_buttonClose.transform.FindChild("Label_Close").GetComponent<UILabel>();
    						
							labelClose.text = wd.m_buttonLabel[i];
							
							UIButtonMessage btnM = m_buttonClose.GetComponent<UIButtonMessage>();
			
							btnM.target = wd.m_targets[i];
							btnM.functionName = wd.m_functionNames[i];
							btnM.strParam = wd.m_params[i];
						}
					}
				}
			}

            // Hides buttons that have no entry: no targets hides both buttons, and one target
            // hides only the close button.
            if (wd.m_targets.Count < 1)
            {
                m_curButton.SetActive(false);
                m_buttonClose.SetActive(false);
            }
            else if (wd.m_targets.Count < 2)
            {
                m_buttonClose.SetActive(false);
            }
			
			// Dequeued only now, after layout and wiring have finished.
			m_warningDialogs.RemoveAt(0);
		}
	}

	/// <summary>
	/// Updates the balance only while its widget is visible, so calls made while no HC dialog is
	/// open do nothing.
	/// </summary>
	public void RefreshMyHC()
	{
		if (m_MyHCNum != null && m_MyHCNum.activeInHierarchy)
		{
			m_MyHCNum.transform.FindChild("Label").GetComponent<UILabel>().text = (LobbyNetworkManager.playerInfo.GetHc()).ToString();
		}
	}
	
	/// <summary>
	/// Hides the panel and drops every queued request. m_curWD is left set, so callers still need
	/// to check activeInHierarchy.
	/// </summary>
	public void DisableAllWarningDialog()
	{
		m_warningObject.SetActive(false);
		m_warningDialogs.Clear();
	}
	
    /// <summary>
    /// Queues a SHOP dialog by default. buttonParam must use the seven-field '|' format that the
    /// SHOP branch parses.
    /// </summary>
    public void ShowShopWarningDialog(string title, string content, string buttonLabel, GameObject buttonTarget, string buttonFunctionName, string buttonParam, WARNING_TYPE type = WARNING_TYPE.SHOP)
    {
        WarningDialog wd = new WarningDialog();
		wd.m_title = title;
		wd.m_content = content;
        wd.m_buttonLabel.Add(buttonLabel);
		
		wd.m_targets.Add(buttonTarget);
		wd.m_functionNames.Add(buttonFunctionName);
		wd.m_params.Add(buttonParam);

		wd.m_panelType = type;
		
		AddAndShowWarningDialog(wd);   
    }
	
	//Exchange system
	public ExchangeNextOperation NextOperation
	{
		// Every new dialog request and exchange dialog sets this back to None.
		get { return m_exchangeNextOperation; }
		set { m_exchangeNextOperation = value; }
	}
	
	/// <summary>
	/// Wraps a single resource and amount as one-element lists and passes them to the list
	/// overload.
	/// </summary>
	public void ShowExchangeWarningDialog(int exChangeIndex, int needNum, string content = "", string title = "", GameObject cancelObj = null, string cancelFunction = "", string cancelParam = "")
	{
		List<int> l_exChangeIndex = new List<int>{ exChangeIndex };
		List<int> l_needNum = new List<int>{ needNum };

		ShowExchangeWarningDialog(l_exChangeIndex, l_needNum, content, title, cancelObj, cancelFunction, cancelParam);
	}
    
	/// <summary>
	/// Returns early on an empty list and aborts with an alert if any amount would push a resource
	/// over its cap. Then it prices the request, builds the encoded parameter and queues an HC_BUY
	/// dialog that calls OnExchange. The content argument is always replaced, and the title only
	/// for several resources or a matched type.
	/// </summary>
	public void ShowExchangeWarningDialog(List<int> exChangeIndex, List<int> needNum, string content = "", string title = "", GameObject cancelObj = null, string cancelFunction = "", string cancelParam = "")
    {
		NextOperation = ExchangeNextOperation.None;
		bool isBuildCD = false;
		
		if (exChangeIndex.Count == 0)
		{
			return;
		}
		
		if (exChangeIndex.Count > 1)
		{
			title = Global.GetString(4706);
		}
		else if (exChangeIndex.Count == 1)
		{
			switch ((PlayerRes.RES_TYPE)exChangeIndex[0])
			{
				case PlayerRes.RES_TYPE.GOLD:
				{
					title = Global.GetString(4700);
					AnalyticsManager.m_hcExchangeIntent = AnalyticsManager.HC_ExchangeIntent.Gold;
				}
				break;
				case PlayerRes.RES_TYPE.WOOD:
				{
					title = Global.GetString(4701);
				}
				break;
				case PlayerRes.RES_TYPE.STONE:
				{
					title = Global.GetString(4702);
				}
				break;
				case PlayerRes.RES_TYPE.METAL:
				{
					title = Global.GetString(4703);
					AnalyticsManager.m_hcExchangeIntent = AnalyticsManager.HC_ExchangeIntent.Metal;
				}
				break;
				case PlayerRes.RES_TYPE.SOLDIER:
				{
					title = Global.GetString(4704);
				}
				break;
				case PlayerRes.RES_TYPE.EXP:
				{
					title = Global.GetString(4705);
				}
				break;
				case PlayerRes.RES_TYPE.COMMOND_POINT:
				{
					title = Global.GetString(4717);
					AnalyticsManager.m_hcExchangeIntent = AnalyticsManager.HC_ExchangeIntent.CommandPoint;
				}
				break;
				case PlayerRes.RES_TYPE.BUILD_CD:
				{
					title = Global.GetString(4722);
					isBuildCD = true;
					
					AnalyticsManager.m_hcExchangeIntent = AnalyticsManager.HC_ExchangeIntent.Cd;
				}
				break;
			}
		}
		
		for (int i = 0; i < exChangeIndex.Count; i++)
		{
			if (exChangeIndex[i] == (int)PlayerRes.RES_TYPE.COMMOND_POINT)
			{
				Tab_HcExchangeRate cmdCost = TableManager.GetHcExchangeRateByID(exChangeIndex[i]);
				
				// Command-point purchases have a minimum of the exchange rate. Example: rate 10
				// and a request for 4 become 10. The caller's needNum list is changed in place.
				if (needNum[i] <= cmdCost.ExchangeRate)
				{
					needNum[i] = (int)cmdCost.ExchangeRate;
				}
				
				if (LobbyNetworkManager.playerInfo.CommandPoint + needNum[i] > GlobalFunction.GetMaxCommandPoint())
				{
					AddAndShowAlertMessage("need cp > max cp");
					
					return;
				}
			}
			else if(exChangeIndex[i] == (int)PlayerRes.RES_TYPE.BUILD_CD)
			{
				// Build-time purchases have no cap to check.
				continue;
			}
			else
			{
				int resMaxNum = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), (PlayerRes.RES_TYPE)exChangeIndex[i]);
				int currentNum = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)exChangeIndex[i]);
				
				if (currentNum + needNum[i] > resMaxNum)
				{
					AddAndShowAlertMessage(Global.GetString(317));
					
					return;
				}
			}
		}
		
		// Built below as "type|count;" for each resource and then the total. Example: types [1,
		// 3], counts [500, 200] and a price of 42 give "1|500;3|200;42".
		string paraResult = string.Empty;
        int hcNeed = 0;
		
		content = Global.GetString(4707);
		//ResCost: Resources_ID|CostValue;Resources_ID|CostValue;ResValue
		bool useCheapHc = false;
		
		hcNeed = GlobalFunction.GetResourcePrice(exChangeIndex, needNum);
		
		for (int i = 0; i < exChangeIndex.Count; i++)
		{
			paraResult += exChangeIndex[i];
			paraResult += "|" + needNum[i] + ";";
			
			Tab_ResourcesSetting resSetting = TableManager.GetResourcesSettingByID(exChangeIndex[i]);
			if (exChangeIndex[i] == (int)PlayerRes.RES_TYPE.BUILD_CD)
			{
				// The build-time line passes the name first and the amount second, the reverse
				// order of the resource line below.
				content = content + "\n" + string.Format(Global.GetString(4708), Global.GetString(resSetting.Name), needNum[i].ToString());
			}
			else
			{
				content = content + "\n" + string.Format(Global.GetString(4708), needNum[i], Global.GetString(resSetting.Name));
			}
		}
		
		// A build-time purchase replaces the whole content, and isBuildCD is also passed on as
		// showSmith.
		if (isBuildCD)
		{
			content = Global.GetString(4723);
		}
		
		paraResult += hcNeed;
		
		if (useCheapHc)
		{
			AddAndShowWarningDialog(title, content, null, cancelObj, cancelFunction, cancelParam, hcNeed.ToString(), gameObject, "OnExchange", paraResult, WARNING_TYPE.HC_BUY_CHEAP, string.Empty, null, string.Empty, string.Empty, null, isBuildCD);
		}
		else
		{
			AddAndShowWarningDialog(title, content, null, cancelObj, cancelFunction, cancelParam, hcNeed.ToString(), gameObject, "OnExchange", paraResult, WARNING_TYPE.HC_BUY, string.Empty, null, string.Empty, string.Empty, null, isBuildCD);
		}
    }
    
    /// <summary>
    /// The last ';' segment is the total HC price. If CheckGotoBuyHC returns true, this returns
    /// before hiding the dialog. A request over today's command-point allowance aborts the whole
    /// exchange with one of two alerts, depending on whether the VIP level is below the maximum.
    /// </summary>
    public void OnExchange(string param)
    {
        List<int> l_exChangeIndex = new List<int>();
        List<int> l_needNum = new List<int>();

        string[] exchanges = param.Split(';');
		
		int hcNeed = int.Parse(exchanges[exchanges.Length - 1]);
		
		if (GlobalFunction.CheckGotoBuyHC(hcNeed))
		{
			return;
		}
		
		m_warningObject.SetActive(false);

        foreach (string exchange in exchanges)
        {
            if (!string.IsNullOrEmpty(exchange))
            {
                string[] ex = exchange.Split('|');
                if (ex.Length == 2)
                {
                    int exChangeIndex = int.Parse(ex[0]);
					int needNum = int.Parse(ex[1]);
					if (exChangeIndex == (int)PlayerRes.RES_TYPE.COMMOND_POINT)
					{					
						int todayLeft = LobbyNetworkManager.playerInfo.GetTodayCanBuyCmPointNum();
						
						int curVipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
						int maxVipLevel = LobbyNetworkManager.playerPrivilege.GetMaxVipLevel();
						
						if (needNum > todayLeft)
						{
							if (curVipLevel < maxVipLevel)
							{
								Active.AddAndShowAlertMessage(Global.GetString(28551));
							}
							else
							{
								Active.AddAndShowAlertMessage(Global.GetString(28552));
							}
							return;
						}
					}
                    l_exChangeIndex.Add(exChangeIndex);
                    l_needNum.Add(needNum);
                }
            }
        }        
		
		// Sends the exchange, shows the waiting overlay with no delay, and registers the
		// HCExchange response ID with UIWaiting.
		NetworkHardCorrency.SendHCExchange(l_exChangeIndex, l_needNum, AnalyticsManager.m_hcExchangeIntent);
		
		ShowReconnectWaiting(0f);
		UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_HCExchange);
		
		return;
    }
    
    /// <summary>
    /// Wraps a single item and count as one-element lists and passes them to the list overload.
    /// </summary>
    public void ShowExchangeItemWarningDialog(int itemID, int itemNum, string content = "", string title = "", GameObject cancelObj = null, string cancelFunction = "", string cancelParam = "")
    {
        List<int> l_itemID = new List<int> { itemID };
		List<int> l_needNum = new List<int> { itemNum };

		ShowExchangeItemWarningDialog(l_itemID, l_needNum, content, title, cancelObj, cancelFunction, cancelParam);
    }
	
	/// <summary>
	/// Each item costs Ceil(IAPExchange * count) HC. Example: 0.3 * 5 = 1.5 rounds up to 2.
	/// Per-item costs are summed. Dictionary.Add throws on a repeated item ID. Title and content
	/// pass through unchanged.
	/// </summary>
	public void ShowExchangeItemWarningDialog(List<int> itemID, List<int> itemNum, string content = "", string title = "", GameObject cancelObj = null, string cancelFunction = "", string cancelParam = "")
	{
		string paraResult = string.Empty;
		int totalHcCost = 0;

		Dictionary<int,int> materials = new Dictionary<int, int>();

		for (int i = 0; i < itemID.Count; i++)
        {
			paraResult += itemID[i];
			Tab_Item itemInfo;
			itemInfo = TableManager.GetItemByID(itemID[i]);

			float iapPrice_item = itemInfo.IAPExchange * itemNum[i];
			int hcNeed_item = (int)Mathf.Ceil(iapPrice_item);
			paraResult += "|" + itemNum[i] + ";";
			totalHcCost += hcNeed_item;
			materials.Add(itemID[i], itemNum[i]);
        }
		
		paraResult += totalHcCost;

        AddAndShowWarningDialog(title, content, null, cancelObj, cancelFunction, cancelParam, totalHcCost.ToString(), gameObject, "OnExchangeItem", paraResult, WARNING_TYPE.HC_BUY_MATERIAL, string.Empty, null, string.Empty, string.Empty, materials, false);
	}
	
	public void OnExchangeItem(string param)
	{
		// Unlike OnExchange, the dialog is hidden before the HC check, so it is already closed
		// when CheckGotoBuyHC returns true.
		m_warningObject.SetActive(false);
		
		List<int> l_itemID = new List<int>();
        List<int> l_needNum = new List<int>();

        string[] exchanges = param.Split(';');
		int hcNeed = int.Parse(exchanges[exchanges.Length - 1]);
		
		if (GlobalFunction.CheckGotoBuyHC(hcNeed))
		{
			return;
		}

        foreach (string exchange in exchanges)
        {
            if (!string.IsNullOrEmpty(exchange))
            {
                string[] ex = exchange.Split('|');
                if (ex.Length == 2)
                {
                    l_itemID.Add(int.Parse(ex[0]));
                    l_needNum.Add(int.Parse(ex[1]));
                }
            }
        }

		NetworkHardCorrency.SendHCExchangeItem(l_itemID, l_needNum);
		
		ShowReconnectWaiting(0f);
		UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_HCExchange_Item);
	}
	
	/// <summary>
	/// Queues the same record again, so it shows its original text, amounts and button wiring.
	/// </summary>
	public void RecoveryDialog()
	{
		if (m_RecoverWD != null)
		{
			AddAndShowWarningDialog(m_RecoverWD);
		}		
	}
	
	public void ShowGotoHCShop(int needHC)
	{
		GlobalFunction.GetUIManager().SetUIActive(needHC, 0, 36, false, true);
	}
	
	/// <summary>
	/// param is the HC amount needed as a decimal string. GetHCIdInShop turns it into the shop
	/// entry to open.
	/// </summary>
	public void GoToHCShop(string param)
	{
		int needHC = int.Parse(param);
		
		m_warningObject.SetActive(false);
		GlobalFunction.GetUIManager().SetUIActive(GlobalFunction.GetHCIdInShop(needHC), 1, UIInfo.UI_TYPE_SECOND, false, true);
		UiShop.NeedRcoveryMsg = true;
	}
	
	public void GoToVipHCShop()
	{
		GlobalFunction.GetUIManager().SetUIActive(0, 0, 36, false, true);
	}
	
	/// <summary>
	/// Offered only while no extra hero slot has been bought and the lord level allows more than
	/// one hero. The price from game config is both the button label and the callback parameter.
	/// </summary>
	public void BuyHeroSlot()
	{
		if (LobbyNetworkManager.playerMisc.extraHeroNum == 0)
		{	
			int lordLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
	        Tab_LordLvAttribute lordLvAttrTab = TableManager.GetLordLvAttributeByID(lordLevel);
			if (lordLvAttrTab.HeroNum > 1)
			{
				int needHC = (int)Global.GetGameConfig(Global.GameConfigType.Hero_Slot_Cost);
				Active.AddAndShowWarningDialog(Global.GetString(4561), string.Empty, needHC.ToString(), gameObject, "CheckBuyHeroSlot", needHC.ToString(), WARNING_TYPE.HC_BUY_HERO_SLOT);
			}
		}
	}
	
	/// <summary>
	/// Reached by name through UIButtonMessage, and Unity's SendMessage also reaches private
	/// methods. The purchase is sent only when CheckGotoBuyHC returns false.
	/// </summary>
	void CheckBuyHeroSlot(string param)
	{
		if (!GlobalFunction.CheckGotoBuyHC(int.Parse(param)))
		{
			CloseWarningMsg();					
			NetworkHardCorrency.SendHCExchangeHeroSlot();
					
			ShowReconnectWaiting(0f);
			UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_HCExchange_HeroSlot);
		}
	}
	
	//Inactive Related
	public void CheckShowAFK()
	{
		// Leaves an AFK or RECONNECT dialog in place. Otherwise it clears everything, and because
		// the panel is then inactive, the AFK dialog shows at once.
		if (!m_warningObject.activeInHierarchy || m_curWD == null || (m_curWD.m_panelType != WARNING_TYPE.AFK && m_curWD.m_panelType != WARNING_TYPE.RECONNECT))
		{
			DisableAllWarningDialog();
			
			AddAndShowWarningDialog(Global.GetString(333), string.Empty, Global.GetString(311), gameObject, "AfkOK", string.Empty, WARNING_TYPE.AFK);
		}
	}
	
	public void AfkOK()
	{
		// Closes only an AFK dialog, so a late call does nothing to any other dialog.
		if (m_warningObject.activeInHierarchy && m_curWD != null && m_curWD.m_panelType == WARNING_TYPE.AFK)
		{
			CloseWarningMsg();
		}
	}
	
	//Input Check Related
	public void CheckShowInputIdle()
	{
		// Unlike the other prompts, this clears only the queue and uses showImmediatelyFlag. The
		// panel stays active and is laid out again in place with the reconnect dialog.
		if (!m_warningObject.activeInHierarchy || m_curWD == null || m_curWD.m_panelType != WARNING_TYPE.RECONNECT)
		{
			UIWaiting.HideWaiting(true);
			m_warningDialogs.Clear();
		    showImmediatelyFlag = true;
	        
	        AddAndShowWarningDialog(Global.GetString(957), Global.GetString(335), Global.GetString(336), gameObject, "ReconnectOK", string.Empty, WARNING_TYPE.RECONNECT);
		}
	}
	
	//Time Out Related
	public void CheckShowReconnet()
	{
		// Does nothing if a reconnect dialog is already up, so repeated timeouts do not stack
		// prompts.
		if (!m_warningObject.activeInHierarchy || m_curWD == null || m_curWD.m_panelType != WARNING_TYPE.RECONNECT)
		{
			Debug.Log("CheckShowReconnet Debug Here.");

			UIWaiting.HideWaiting(true);
			DisableAllWarningDialog();

			AddAndShowWarningDialog(Global.GetString(957), Global.GetString(337), Global.GetString(336), gameObject, "ReconnectOK", string.Empty, WARNING_TYPE.RECONNECT);
		}
	}
	
	public void ShowReconnectWaiting(float time = 1f)
	{
		// Skipped while a reconnect dialog is up. Otherwise it passes a 15-second value and
		// Disconnect as the callback to UIWaiting.ShowWaiting.
		if (!m_warningObject.activeInHierarchy || m_curWD == null || m_curWD.m_panelType != WARNING_TYPE.RECONNECT)
		{
			UIWaiting.ShowWaiting(Global.GetString(960), string.Empty, 15.0f, Disconnect, time);
		}
	}
	
	void Disconnect()
	{
		LobbyNetworkManager.Disconnect();
	}
	
	void ReconnectOK()
	{  
		// Clears dialogs and restores Time.timeScale to 1 before tearing down the scene and
		// reconnecting. isAutoLogin tells the login flow to proceed automatically.
		DisableAllWarningDialog();

		Time.timeScale = 1.0f;
        
        isAutoLogin = true;
		LobbyNetworkManager.Instance.DestroyCurrentScene();
		ConnectCheckLogic.Inst.ReConnect();
	}
	
	public void ShowQuitWarning()
	{
		// A visible RECONNECT dialog is queued again behind the quit prompt, so it comes back if
		// the player picks the second button (CloseWarningMsg).
		if (!m_warningObject.activeInHierarchy || m_curWD == null || m_curWD.m_panelType != WARNING_TYPE.QUIT)
		{
			UIWaiting.HideWaiting(true);
			
			WarningDialog tempWD = null;
			if (m_warningObject.activeInHierarchy && m_curWD != null && m_curWD.m_panelType == WARNING_TYPE.RECONNECT)
            {
                tempWD = m_curWD;
            }
			DisableAllWarningDialog();
	
			AddAndShowWarningDialog(Global.GetString(957), Global.GetString(338), null, null, string.Empty, string.Empty, Global.GetString(311), gameObject, "OnQuit", string.Empty, WARNING_TYPE.QUIT, Global.GetString(312), gameObject, "CloseWarningMsg", string.Empty, null, false);
        
			if (tempWD != null)
			{
				AddAndShowWarningDialog(tempWD);
			}
		}
	}
	
	void OnQuit()
	{
        // Releases SDK resources before Application.Quit.
        SdkLjManager.Active.ReleaseResource();
        Application.Quit();
	}
	
	public void ShowHCBuy(GameObject target, string function, string param, int hcCost)
	{	
		// DontRequireReceiver means a target without the named method is ignored instead of
		// logging an error. hcCost plays no part here.
		target.SendMessage(function, param, SendMessageOptions.DontRequireReceiver);
	}

    public void ShowBuyHCWarning(GameObject target, string function, string param, string packageName)
    {
        // The first '|' field of param must be an integer package ID. The whole param is passed
        // unchanged to the OK callback.
        string[] paramArray = param.Split('|');
        int packageId = int.Parse(paramArray[0]);

        string price = string.Empty;

        bool isNotNetWork = true;

        if (isNotNetWork == true)
        {
            price = PurchaseManager.Active.GetPriceViaPackageId(packageId);
        }

        string content = Global.GetString(4875);
        content = string.Format(content, packageName, price);

        // The cancel and close buttons both call CloseRMBWaringMsg, and OK calls function on
        // target.
        AddAndShowRMBWarningDialog(Global.GetString(4877),
                                            content,
                                            gameObject,
                                            "CloseRMBWaringMsg",
                                            string.Empty,
                                            gameObject,
                                            "CloseRMBWaringMsg",
                                            string.Empty,
                                            Global.GetString(4877),
                                            target,
                                            function,
                                            param,
                                            Global.GetString(952));
    }

    private  void BuyHCInAppPackage(string packageId)
    {
        int id = int.Parse(packageId);
        PurchaseManager.Active.BuyInAppPackage((PurchaseManager.InAppPackage)id);
    }
	
	public void TryGotoRaidSearch(string param)
	{
        // Forwards only when a world map manager exists.
        if (UIWorldMapManager.Active)
        {
            UIWorldMapManager.Active.TryGotoRaidSearch(param);
        }
	}
	
	//Login Elsewhere
	public void CheckShowLoginElsewhere()
	{
		if (!m_warningObject.activeInHierarchy || m_curWD == null || m_curWD.m_panelType != WARNING_TYPE.RECONNECT)
		{
			// Uses the RECONNECT type, so the AFK, reconnect and waiting checks treat this dialog
			// as already up and do not replace it.
			isLoginElsewhere = true;

			DisableAllWarningDialog();

	   		AddAndShowWarningDialog(Global.GetString(957), Global.GetString(339), Global.GetString(311), gameObject, "OnLogout", string.Empty, WARNING_TYPE.RECONNECT);
		}
	}
	
	void OnLogout()
	{
		LobbyNetworkManager.Instance.ReturnToLoginSceneManual();
	}
	
	/// <summary>
	/// Only hides the panel. Any queued dialog follows 0.2 s later through UpdateWarningDialog.
	/// </summary>
	public void CloseWarningMsg()
	{
		m_warningObject.SetActive(false);
	}
	
	//Channel log Window
	
	public void HideChannel()
	{
		if (m_channelObject && m_channelObject.activeSelf)
			m_channelObject.gameObject.SetActive(false);
	}
	
	private void InitChannel()
	{
		//announcement and loudspeaker
		if (m_channelPrefab != null && m_channelObject == null) {
			// Placed at its own offset and parented under the manager, like the other overlays.
			m_channelObject = (GameObject)Instantiate(m_channelPrefab, new Vector3(5000f, 1000f, 0f), Quaternion.identity);
			
			m_channelObject.transform.parent = transform;
			
			UIChannelManager.Active.HideAllUI();
		}
	}
	
	private void InitAnnouncement()
    {
        if (m_AnnouncementPrefab != null && m_AnnouncementObject == null)
        {
            m_AnnouncementObject = (GameObject)Instantiate(m_AnnouncementPrefab, new Vector3(5000f, 2000f, 0f), Quaternion.identity);
            
            m_AnnouncementObject.transform.parent = transform;
            
            // Starts hidden. ShowAnnouncement goes through UIAnnouncement.Active, not through this
            // reference.
            m_AnnouncementObject.SetActive(false);
        }
    }
    
    public void ShowAnnouncement()
    {
        if (UIAnnouncement.Active)
        {
            UIAnnouncement.Active.Show();
        }
    }
	
	private void InitRMBWaring()
    {
        if (m_waringRMBPrefab != null && m_waringRMBObject == null)
        {
            m_waringRMBObject = (GameObject)Instantiate(m_waringRMBPrefab, 
                                                        new Vector3(10000f, 0f, 0f), 
                                                        Quaternion.identity);
            
            m_waringRMBObject.transform.parent = transform;
            
            // Starts hidden until AddAndShowRMBWarningDialog activates it.
            m_waringRMBObject.SetActive(false);
        }
    }
	
	
	/// <summary>
	/// Not queued: there is one panel, and a second call overwrites the first's texts and
	/// receivers. Widgets are looked up by key through WalnutUiStructure, and all three buttons are
	/// rewired on every call.
	/// </summary>
	public void AddAndShowRMBWarningDialog(string title, 
	                                    string content, 
	                                    GameObject cancelTarget, 
	                                    string cancelFunctionName, 
	                                    string cancelParam,
                                        GameObject closeTarget,
                                        string closeFunctionName,
                                        string closeParam,
	                                    string buttonLabel, 
	                                    GameObject buttonTarget, 
	                                    string buttonFunctionName, 
	                                    string buttonParam,
                                        string cancelLabel
                            )
	{
		if (!m_waringRMBObject)
        {
            Debug.LogError("not find m_waringRMBObject");
        }
        
        if (!m_waringRMBObject.activeInHierarchy)
        {
            m_waringRMBObject.SetActive(true);
        }
        WalnutUiStructure ws = m_waringRMBObject.GetComponent<WalnutUiStructure>();
        
        UILabel UITitle = ws.GetObj<UILabel>("lbTitle");
        UILabel uiContent = ws.GetObj<UILabel>("lbContent");
        UILabel UIOK = ws.GetObj<UILabel>("lbOK");
        UILabel UICancel = ws.GetObj<UILabel>("lbCancel");

        UIButtonMessage ugOK = ws.GetObj<UIButtonMessage>("msgOK");
        UIButtonMessage ugCancel = ws.GetObj<UIButtonMessage>("msgCancel");


        UITitle.text = title;
        uiContent.text = content;
        UIOK.text = buttonLabel;
        UICancel.text = cancelLabel;

        ugOK.target = buttonTarget;
        ugOK.functionName = buttonFunctionName;
        ugOK.strParam = buttonParam;

        UIButtonMessage ugClose = ws.GetObj<UIButtonMessage>("msgClose");

        ugClose.target = closeTarget;
        ugClose.functionName = closeFunctionName;
        ugClose.strParam = closeParam;

        ugCancel.target = cancelTarget;
        ugCancel.functionName = cancelFunctionName;
        ugCancel.strParam = cancelParam;
	}
	
	/// <summary>
	/// Private, but reachable by name through UIButtonMessage.
	/// </summary>
	private void CloseRMBWaringMsg()
    {
        if (m_waringRMBObject)
        {
            m_waringRMBObject.SetActive(false);
        }
    }
	
	public void WWWGetAnnouncement() {
		StartCoroutine (GetAnnouncementText ());
	}
	
	/// <summary>
	/// The lists are cleared only on success, so a failed fetch keeps the previous announcements.
	/// The JSON root must contain a "list" array. One struct is refilled for each entry, and its
	/// Text and Link values are copied into the lists every time.
	/// </summary>
	IEnumerator GetAnnouncementText() {
		isWWWAnnoucementOk = false;

		WWW www = new WWW(Global.GetAnnouncementTextUrl(AnnouncementArea));
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {

			AnnouncementText.Clear();
			AnnouncementLink.Clear();
			
			var strResult = www.text;
			
			LitJson.JsonData jd = LitJson.JsonMapper.ToObject(strResult);
            jd = jd["list"];
			//代表一个公告的数据结构
			AnnouncementListStruct announcementStruct = new AnnouncementListStruct();
			for (int i = 0; i < jd.Count; i ++) {
				announcementStruct.InitFromJason(jd[i]);
				AnnouncementText.Add(announcementStruct.Text);
				AnnouncementLink.Add(announcementStruct.Link);
			}
			
            // The raw response is saved as received, before the Ok flag is set.
            PlayerSetting.SaveAnnouncement(strResult);
			isWWWAnnoucementOk = true;
		}
		else
		{			
			Debug.LogError (www.error);
			isWWWAnnoucementOk = false;
		}
		isWWWAnnoucementFinished = true;
	}

	/// <summary>
	/// Starts the counter only for a gain, and only outside the loading and login scenes, with no
	/// loading UI and no Spawner present. Example: 1200 to 1500 shows a total of 1200 and "+300",
	/// then plays the Scale animation.
	/// </summary>
	public void ShowBattlePts(int lastNum , int curNum)
	{
		if(Application.loadedLevelName != Global.LoadingScene && UiLoading.LOAD_SCENE_NAME != Global.LoginScene && UiLoading.isLoadingUI == false && Spawner.Active == null && curNum > lastNum)
		{
			BattlePtsTimer = 0f;

			BattlePtsTotalNum = lastNum;

			BattlePtsPlusNum = (curNum - lastNum);

			BattlePtsState = E_BattlePtsState.Animation;
           
			BattlePtsAddObj.SetActive(true);

			BattlePtsAA = ActiveAnimation.Play(BattlePtsAddObj.animation, "Scale", AnimationOrTween.Direction.Forward);

			BattlePtsPointNumLab.text = string.Empty + BattlePtsTotalNum;

			BattlePtsPlusNumLab.text = "+" + BattlePtsPlusNum;
		}

	}

	public void UpdateBattlePts()
	{
		BattlePtsTimer -= Time.deltaTime;
		switch(BattlePtsState)
		{
		case E_BattlePtsState.Animation:
			// Waits for the Scale animation to finish before the start delay begins.
			if(BattlePtsAA.isPlaying == false)
			{
				BattlePtsState = E_BattlePtsState.Start;
				BattlePtsTimer = DataTables.GameConst.BPts_Start_Wait;
			}
			break;
		case E_BattlePtsState.Start:
			if(BattlePtsTimer < 0)
			{
				BattlePtsState = E_BattlePtsState.Change;
				BattlePtsTimer = DataTables.GameConst.Bpts_Change_Use;
			}
			break;
		case E_BattlePtsState.Change:
			if(BattlePtsTimer < 0)
			{
				BattlePtsState = E_BattlePtsState.Wait;
				BattlePtsTimer = DataTables.GameConst.Bpts_Change_Close;

				BattlePtsPointNumLab.text = string.Empty + (BattlePtsTotalNum + BattlePtsPlusNum);

				BattlePtsPlusNumLab.text = "+0";
			}
			else
			{

				// Mathf.Lerp clamps its t to 0..1, and the timer runs from Bpts_Change_Use down to
				// 0. Example with +300: at the start the display shows 1200 and "+300", halfway it
				// shows 1350 and "+150", and on expiry it shows 1500 and "+0".
				int changePlusNum = (int)(Mathf.Lerp(0f , BattlePtsPlusNum , (BattlePtsTimer / DataTables.GameConst.Bpts_Change_Use)));

				int changeTotalNum = BattlePtsPlusNum - changePlusNum;

				BattlePtsPointNumLab.text = string.Empty + (BattlePtsTotalNum + changeTotalNum);

				BattlePtsPlusNumLab.text = "+" + (BattlePtsPlusNum - changeTotalNum);
			}
			break;
		case E_BattlePtsState.Wait:
			if(BattlePtsTimer < 0)
			{
				// After the closing delay the counter hides and the state returns to None until
				// the next gain.
				HideBattlePts();
			}
			break;
		}
	}

	public void HideBattlePts()
	{
		// Setting None stops UpdateBattlePts from acting. The timer keeps counting down but is
		// reloaded before it is next used.
		BattlePtsState = E_BattlePtsState.None;

		BattlePtsAddObj.SetActive(false);
	}
}
