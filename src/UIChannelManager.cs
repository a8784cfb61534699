/*
 * Runs an in-game chat panel made of a one-line ticker and four detail tabs: game info, guild
 * chat, whispers and server chat. Other game code hands messages to the public Add methods, which
 * store them in per-tab history lists and append them to a ticker queue built from parallel lists.
 * Each frame, Update moves the head of that queue into the ticker, counts down the scroll and
 * cooldown timers, and polls the server for chat after a weighted random wait. The OnSelect and
 * OnShowDetailedInfoUI handlers switch m_showType, the Show...Tab methods toggle the matching
 * objects, and the Refresh...List methods rebuild rows from pools of cloned GameObjects. Open
 * whisper conversations live in static parallel lists that every instance shares, and the static
 * Active points at the first instance to wake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class UIChannelManager : UIControl
{
    //===============================================================================================================
    //======================= Variable Definitions ==================================================================
    //===============================================================================================================
    // Frequently Changed
    [System.NonSerialized]
    private static int ServerChatSendInterval = 10;
    //
    // Queue to do transcation of different types
    private List<string> m_queueGameInfo = new List<string>();
    /// <summary>
    /// Game info history is kept as three parallel lists read by one index: the text, a local HH:mm
    /// stamp and the DateTime ticks. AddToMessageQueuePanel appends to all three together and
    /// RefreshGameInfoList reads entry i from each, so they must always grow and be cleared in
    /// step.
    /// </summary>
    private List<string> m_queueGameInfoTime = new List<string>();
    private List<long> m_queueGameInfoOrderTime = new List<long>();
    //
    private List<string> m_queueUUID = new List<string>();
    /// <summary>
    /// Ticker queue kept as four parallel lists (uuid, type, content, name), with index 0 as the
    /// next item to show. AddToMessageQueue appends to all four, DeleteFromMessageQueue removes
    /// index 0 of each, and ClearMessageQueue keeps only the newest entry. The uuid slot can also
    /// hold the Announcement or DropEquipInfo marker or an empty string, and RefreshShortInfo uses
    /// these to choose the sender prefix.
    /// </summary>
    private List<CheckType> m_queueType = new List<CheckType>();
    private List<string> m_queueContent = new List<string>();
    private List<string> m_queueName = new List<string>();
    //
    // Many objects to show
    private CheckType m_currentQueueType;
    public GameObject m_uiShortInfo;
    public UILabel m_labelShortInfo;
    /// <summary>
    /// PlayShortInfoAnimation sets this button's strParam to the name of m_currentQueueType, the
    /// type of the item last put on the ticker. OnShowDetailedInfoUI compares that string against
    /// CheckType names to pick the tab.
    /// </summary>
    public UIButtonMessage m_buttonShortInfo;
    /// <summary>
    /// Unread whisper marker on the ticker. ShowShortInfoUI turns it on only while HasUnreadWhipser
    /// finds an unread flag. AddToMessageQueuePanel also turns it on when a whisper arrives while
    /// the whisper tab is not the one shown.
    /// </summary>
    public GameObject m_promptShortInfo;
    public Animation m_animationShortInfo;
    public GameObject m_uiDetailedInfo;
    public Animation m_animationDetail;
    public UICheckbox m_checkboxGameInfo;
    public UICheckbox m_checkboxGuild;
    public UICheckbox m_checkboxWhisper;
    public UICheckbox m_checkboxServerChat;
    public UIInput m_inputBoxMessage;
    public GameObject m_buttonSendMessage;
    //
    public GameObject m_gameInfoTab;
    public GameObject m_gameInfoList;
    public GameObject m_gameInfoListItem;
    public UIDraggablePanel m_draggablePanelGameInfo;
    /// <summary>
    /// Name of the sound effect AddToMessageQueuePanel plays when a whisper arrives and its
    /// sender's conversation is not the one currently open.
    /// </summary>
    private string m_soundNewMessage = "UI_Pop_menu_2";
    //
    public GameObject m_guildTab;
    public GameObject m_guildCameraRoot;
    public UIDraggableCamera m_guildCamera;
    public GameObject m_guildList;

    //
    public GameObject m_whisperTab;
    public GameObject m_whisperCameraRoot;
    public UIDraggableCamera m_whisperCamera;
    /// <summary>
    /// Marker on the whisper tab button. AddToMessageQueuePanel shows it for a whisper that arrives
    /// while another view is up, and ShowWhisperTab and ShowShortInfoUI(false) hide it again.
    /// </summary>
    public GameObject m_whisperPrompt;
    public GameObject m_lordChooseTab;
    public GameObject m_lordChooseList;
    public GameObject m_lordChooseListItem;
    public GameObject m_lordChatList;
    public GameObject m_lordChatListItem;
    public UIDraggablePanel m_draggablePanelLord;
    public GameObject m_whisperInfoList;
    public GameObject m_whisperInfoListItem;

    //
    public GameObject m_serverChatTab;
    public GameObject m_serverChatCameraRoot;
    public UIDraggableCamera m_serverChatCamera;
    public GameObject m_serverChatList;
    //
    public UILabel m_labelLordName;
    public GameObject m_buttonLordInvite;
    public GameObject m_buttonLordClear;
    //
    private float m_refreshTimer;
    /// <summary>
    /// Seconds each ticker item stays before CheckRefreshShortInfo lets RefreshShortInfo pull the
    /// next one. An empty queue leaves the last text on screen.
    /// </summary>
    private float ShortInfoStayTime = 3f;
    //
    public static UIChannelManager Active = null;
    //
    public static string Announcement = "announcement";
    /// <summary>
    /// Markers stored in the ticker queue's uuid slot in place of a player uuid. Announcement makes
    /// RefreshShortInfo use the announcement prefix for a guild entry. DropEquipInfo makes it
    /// colour the sender name without square brackets for a server chat entry.
    /// </summary>
    public static string DropEquipInfo = "dropEquipInfo";
    //
    private float getServerChatInterval = 2f;
    /// <summary>
    /// Countdown to the next server chat poll in CheckRefreshServerChat. It starts at zero, so the
    /// first frame that is allowed to poll does so at once. After each poll it is reset from
    /// GetServerChatIntervaTimeByWeight.
    /// </summary>
    private float getServerChatIntervalTemp;
    /// <summary>
    /// Divisor used by SetRefeshServerChatTime. The last poll interval divided by this count gives
    /// m_refreshServerChatTime, so an interval of 4 with a count of 1 gives 4 seconds.
    /// </summary>
    private int receiveServerChatOneTime = 1;
    //
    private float m_refreshServerChatTime = 3f;
    //
    private string m_color_whisper = "CC33FF";
    /// <summary>
    /// Hex RRGGBB colour values that MakeColorText places inside NGUI's [RRGGBB]...[-] tags around
    /// sender names in the ticker, one each for whisper, guild and server chat. The whisper colour
    /// is on the line above.
    /// </summary>
    private string m_color_guild = "33FF33";
    private string m_color_server_chat = "FFFF33";
    //
    private ShowType m_showType;
    //
    private int m_uuidListMaxCount = 10;
    /// <summary>
    /// Open whisper conversations are kept as static parallel lists that every instance shares: the
    /// uuid and display name sit at the same index, and the newest is appended last. They are saved
    /// through PlayerSetting whenever they change, and CheckFullCurrentUUIDList reports full at
    /// m_uuidListMaxCount entries. m_curUUIDStatusList maps a uuid to true while it has unread
    /// whispers. It is maintained separately and can hold uuids that are not in the lists.
    /// </summary>
    public static List<string> m_curUUIDList = new List<string>();
    public static List<string> m_curNameList = new List<string>();
    public static Dictionary<string, bool> m_curUUIDStatusList = new Dictionary<string, bool>();
    //
    private string m_curUUID = string.Empty;
    /// <summary>
    /// The partner whose conversation is open is held in m_curUUID (above) and this name, and empty
    /// means no conversation is open. OnSendChatMessage refuses a whisper while the uuid is empty,
    /// and several paths choose a partner from m_curUUIDList when it is.
    /// </summary>
    private string m_curName = string.Empty;
    //
    private string m_tempUUID = string.Empty;
    /// <summary>
    /// Sender of the whisper last shown on the ticker, stored by RefreshShortInfo.
    /// OnShowDetailedInfoUI opens this conversation when the ticker is used to enter the whisper
    /// tab.
    /// </summary>
    private string m_tempName = string.Empty;

    [Header("Camera store")]
    [Tooltip("Store Cameras used by channel UI, which is subjected to resolution changing")]
    public List<Camera> UiCameras = new List<Camera>();
    /// <summary>
    /// Base local scale recorded for each UI camera on its first resize, with Vector3.zero meaning
    /// not yet recorded. It is indexed in step with UiCameras and starts with two slots.
    /// </summary>
    private List<Vector3> m_scale = new List<Vector3>(){Vector3.zero, Vector3.zero} ;
    /// <summary>
    /// Last screen size seen by UpdateOrientation. Both values start at 0, so the first Update
    /// always runs CheckResolution.
    /// </summary>
    private int m_width;
    private int m_height;
    //
    private int m_lastSendMsgTime = 0;
    #region Guild page
    /// <summary>
    /// Pool of game info rows. Rows are reused by index and the pool only grows, and rows beyond
    /// the current entry count are left inactive.
    /// </summary>
    private List<GameObject> gameInfoInstanceItems = new List<GameObject>();
    /// <summary>
    /// Guild row templates indexed by the GuildDataType value, so the list needs one entry for each
    /// type before Length, in enum order. Each template is switched on only while rows are being
    /// cloned from it.
    /// </summary>
    public List<GameObject> m_guildListItem;
    private List<GuildData> m_guildData = new List<GuildData>();
    //
    private int GuildDataMaxLength = 50;
    /// <summary>
    /// Base scale of m_guildList, captured on the first refresh, with zero meaning not yet
    /// captured. Every refresh sets the list to this base times the resolution ratio, so repeated
    /// refreshes never compound the scale.
    /// </summary>
    private Vector3 guildTableScale = Vector3.zero;
    /// <summary>
    /// Pools of cloned guild rows, one list per GuildDataType. RefreshGuildChatInfoList creates
    /// each list the first time it runs.
    /// </summary>
    private List<GameObject>[] m_guildListRuntimeItems = new List<GameObject>[(int)GuildDataType.Length];
    /// <summary>
    /// Rows in display order from the latest guild refresh. The scroll step uses them to measure
    /// the total height and to switch colliders on or off.
    /// </summary>
    private List<GameObject> m_guildDataItems = new List<GameObject>();
    /// <summary>
    /// Seconds left until the guild list scrolls to its end. Each refresh sets it to 0.6 or 0.1,
    /// and UpdateScrollCameraGuild clamps it to 1 and counts it down.
    /// </summary>
    private float m_scrollCameraGuildTimer;
    /// <summary>
    /// Last row built by the latest guild refresh, used as the scroll target. It is null when the
    /// history was empty, and ScrollGuildScrollListToEnd clears it after use.
    /// </summary>
    private GameObject m_scrollCameraGuildLastObject;
    /// <summary>
    /// Whether the pending scroll should also switch the guild camera on, as requested by the show
    /// argument of the last refresh.
    /// </summary>
    private bool m_scrollCameraGuildShow;
    /// <summary>
    /// False until the first guild scroll has run. While it is false the list rebuilds and scrolls
    /// even when the tab is hidden; after that, a hidden tab skips rebuilds and pauses the scroll
    /// countdown.
    /// </summary>
    private bool m_scrollCameraGuildShowFlag;
    #endregion
    #region Whisper page
    /// <summary>
    /// Base scale of the whisper message list, captured once and multiplied by the resolution ratio
    /// on every refresh, the same way guildTableScale works.
    /// </summary>
    private Vector3 whisperTableScale = Vector3.zero;
    private List<GameObject> whisperInstanceItems = new List<GameObject>();
    /// <summary>
    /// False until RefreshWhisperChatInfoList has run once. That first pass schedules one repeat
    /// through Invoke, and later passes return early while the whisper tab is hidden.
    /// </summary>
    private bool m_scrollCameraWhisperShowFlag;
    private List<GameObject> lordChatInstanceItems = new List<GameObject>();
    /// <summary>
    /// Partner info from the last RefreshLordChatList. It lets the online state set by
    /// ChangeChatLordOnlineState carry over for partners who are neither friends nor guild members.
    /// </summary>
    private List<ChatFriendInfo> ChatLordList = new List<ChatFriendInfo>();
    private List<GameObject> lordChooseInstanceItems = new List<GameObject>();
    #endregion
    #region Server chat page
    /// <summary>
    /// Server chat row templates indexed by the ServerChatDataType value, which needs one entry per
    /// type before Length, in enum order.
    /// </summary>
    public List<GameObject> m_serverChatListItem;
    /// <summary>
    /// Server chat history in arrival order. Entries are deduplicated by ServerChatData.Equals and
    /// trimmed to ServerChatMsgMaxLength by dropping the oldest.
    /// </summary>
    private List<ServerChatData> m_serverChatData = new List<ServerChatData>();
    //
    private int ServerChatMsgMaxLength = 30;
    /// <summary>
    /// Pending server chat messages that AddServerChatTiming takes from the front, one per call.
    /// </summary>
    private ISFSArray cacheServerChatMsgArray;
    private Vector3 serverChatTableScale = Vector3.zero;
    private List<GameObject>[] m_serverChatListRuntimeItems = new List<GameObject>[(int)ServerChatDataType.Length];
    private List<GameObject> m_serverChatDataItems = new List<GameObject>();
    private float m_scrollCameraServerChatTimer;
    private GameObject m_scrollCameraServerChatLastObject;
    private bool m_scrollCameraServerChatShow;
    private bool m_scrollCameraServerChatShowFlag;
    /// <summary>
    /// Seconds left on the configured server chat cooldown. It is set after each successful server
    /// send and counted down to zero by UpdateServerChatTimer.
    /// </summary>
    private float m_serverChatTimer;
    #endregion
    //===============================================================================================================
    //======================= Structure Definitions =================================================================
    //===============================================================================================================

    /// <summary>
    /// Show type
    /// </summary>
    public enum ShowType
    {
        /// <summary>
        /// Short is the ticker on its own, and each other value names an open detail tab. The
        /// OnSelect handlers return early when m_showType already holds the requested value.
        /// </summary>
        Short,
        GameInfo,
        Guild,
        Whisper,
        ServerChat,
    }

    /// <summary>
    /// Message category carried in the ticker queue. OnShowDetailedInfoUI matches the ticker
    /// button's string against these names, so renaming a value changes which tab opens. None is
    /// what ClearMessageQueue returns when the queue is empty.
    /// </summary>
    public enum CheckType
    {
        None,
        GameInfo,
        Guild,
        Whisper,
        ServerChat,
    }

    /// <summary>
    /// Kind of a guild row. Its numeric value indexes m_guildListItem and the row pools, and Length
    /// sizes those arrays, so a new kind must go before Length and needs a template at the same
    /// index.
    /// </summary>
    public enum GuildDataType
    {
        MyselfChat = 0,
        MemberChat,
        ExtraEnemy,
        GuildInfo,
        //
        Length,
    }

    /// <summary>
    /// One guild list entry. Equals treats two entries as the same when type, time, uuid and
    /// content all match, and AddGuildData relies on this to drop duplicates. vip, icon, name and
    /// extraEnemyId do not take part in the comparison.
    /// </summary>
    public class GuildData
    {
        public GuildDataType type;
        public int time;
        public string content = string.Empty;
        public int vip;
        public int icon;
        public string name = string.Empty;
        public string uuid = string.Empty;
        public int extraEnemyId;

        public GuildData()
        {
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object dt)
        {
            GuildData other = (GuildData)dt;
            if (other == null)
            {
                return false;
            }
            return (this.type == other.type &&
                this.time == other.time &&
                this.uuid.Equals(other.uuid) &&
                this.content.Equals(other.content));
        }
    }

    /// <summary>
    /// Row data for the whisper partner list and the chooser. sort is an ordering key built by
    /// GetCurrentChatFriendInfoList, and vipLevel -1 marks a partner found in neither the friend
    /// list nor the guild.
    /// </summary>
    public class ChatFriendInfo
    {
        public string uuid = string.Empty;
        public string nickname = string.Empty;
        public bool online = false;
        public int vipLevel = 0;
        public bool isFriend = false;
        //
        public int sort = 0;

        public ChatFriendInfo()
        {
        }
    }

    /// <summary>
    /// Kind of a server chat row. Its numeric value indexes m_serverChatListItem and the row pools,
    /// and Length sizes them, so new kinds go before Length and need a template at the same index.
    /// </summary>
    public enum ServerChatDataType
    {
        MyselfChat = 0,
        OthersChat,
        ServerChatInfo,
        ExtraEnemy,
        DropEquip,
        //
        Length,
    }

    /// <summary>
    /// Where a dropped item came from. The value is cast from the integer in the dropType field, so
    /// the order must match that integer. RefreshServerChatDropEquip also looks up a child object
    /// by each value's name, so renaming a value breaks that lookup.
    /// </summary>
    public enum ChatMsgDropType
    {
        None = 0,
        Boss_PVE,
        Boss_ExtraEnemy,
        Boss_NVN,
        Boss_Tower,
        Boss_Rush,
        //
        Chest_Raid,
        Chest_Tower,
        Chest_Gacha_Bronze,
        Chest_Gacha_Silver,
        Chest_Gacha_Gold,
    }

    /// <summary>
    /// One server chat entry. Equals extends the guild comparison with dropType and the equipment
    /// uuid, so two drop notices are equal only when both have no item or both name the same
    /// equipUuid.
    /// </summary>
    public class ServerChatData
    {
        public ServerChatDataType type;
        public int time;
        public string content = string.Empty;
        public int vip;
        public int icon;
        public string name = string.Empty;
        public string uuid = string.Empty;
        public ChatMsgDropType dropType;
        public EquipItem equipItem;

        public ServerChatData()
        {
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object dt)
        {
            ServerChatData other = (ServerChatData)dt;
            if (other == null)
            {
                return false;
            }
            return (this.type == other.type &&
                this.time == other.time &&
                this.uuid.Equals(other.uuid) &&
                this.content.Equals(other.content) &&
                this.dropType == other.dropType &&
                ((this.equipItem == null && other.equipItem == null) || 
                (this.equipItem != null && other.equipItem != null && this.equipItem.equipUuid.Equals(other.equipItem.equipUuid))));
        }
    }

    //===============================================================================================================
    //======================= Inner Function Definitions ============================================================
    //===============================================================================================================

    #region Common
    private Color GetColorOffline()
    {
        // Grey used for offline names in both partner lists. Each call returns a new Color value.
        return new Color(0.627451f, 0.627451f, 0.627451f);
    }

    private Color GetColorOnline()
    {
        // Online name colour, used only by RefreshLordChooseList. RefreshLordChatList uses white
        // with an outline instead.
        return new Color(0f, 0.3882353f, 0.10980392f);
    }

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // The first instance to wake becomes Active. Static callers such as RefeshUIShow and
        // CheckCanShowUI, and the Add methods that call through Active, reach only that instance.
        if (Active == null)
        {
            Active = this;
        }

        // The chat camera roots are switched on once here. After this, showing and hiding is done
        // on the cameras under the roots.
        m_guildCameraRoot.SetActive(true);
        m_whisperCameraRoot.SetActive(true);
        m_serverChatCameraRoot.SetActive(true);

        //
        m_lordChooseTab.SetActive(false);
        
        // Seeds the server chat history with one ServerChatInfo row, so the first
        // RefreshServerChatList has an item to lay out. ScrollServerChatScrollListToEnd removes
        // that row on the first scroll if it is still at the front.
        AddServerChatInfo("Welcome to server channel!");
    }

    private void Clear()
    {
        // Empties the ticker, the queues and the histories, including the static whisper lists
        // that every instance shares. The pooled row objects are kept, and the next refresh simply
        // refills them.
        m_labelShortInfo.text = string.Empty;
        //
        this.m_queueGameInfo.Clear();
        this.m_queueGameInfoTime.Clear();
        this.m_queueGameInfoOrderTime.Clear();
        //
        this.m_guildData.Clear();
        this.m_queueUUID.Clear();
        this.m_queueType.Clear();
        this.m_queueContent.Clear();
        this.m_queueName.Clear();
        //
        m_curUUIDList.Clear();
        m_curNameList.Clear();
        m_curUUIDStatusList.Clear();
        //
        this.m_serverChatData.Clear();
    }

    void Update()
    {
        // Nothing below runs while a loading screen is up, so the cooldown, ticker and scroll
        // timers pause instead of running out.
        if (UiLoading.isLoadingUI)
        {
            return;
        }
        //
        UpdateServerChatTimer();
        //
        UpdateOrientation();

        // Per-frame order: the server chat cooldown and the screen size check above, then the
        // ticker, the server chat poll, the two scroll countdowns, and finally the Return key.
        CheckRefreshShortInfo();
        // The poll depends on CheckCanShowUI, so no server chat requests are sent in scenes where
        // the channel is not shown.
        if (CheckCanShowUI(Application.loadedLevelName))
        {
            CheckRefreshServerChat();
        }
        UpdateScrollCameraGuild();
        UpdateScrollCameraServerChat();

        CheckSendMessage();
    }

    void LateUpdate()
    {
        // Runs the activity change check after every Update of the frame.
        CheckActivitOpen();
    }

    private void CheckActivitOpen()
    {
        // After CheckActivitIsChange runs, this reads the shared flags in
        // GlobalFunction.activityIsChangeArray. A VipExp or Recharge change reprocesses the extra
        // gift package. A Powerpoint or Gift change refreshes the shop and hard currency panels,
        // but only those that are active.
        if (LobbyNetworkManager.serverActivityManager != null)
        {
            bool[] isActivitChange = GlobalFunction.CheckActivitIsChange(LobbyNetworkManager.serverActivityManager);
            if (GlobalFunction.activityIsChangeArray[(int)ActivityArrayIndex.VipExp] ||
                GlobalFunction.activityIsChangeArray[(int)ActivityArrayIndex.Recharge])
            {
                if (LobbyNetworkManager.playerGiftPackage != null)
                {
                    LobbyNetworkManager.playerGiftPackage.ProcessExtraGift();
                }
            }
            if (GlobalFunction.activityIsChangeArray[(int)ActivityArrayIndex.Powerpoint] ||
                GlobalFunction.activityIsChangeArray[(int)ActivityArrayIndex.Gift])
            {
                if (UiShop.Active)
                {
                    UiShop.Active.RefeshPackagePanelNow();
                    //
                    UiShop.Active.RefreshCategoryPanel();
                }
                if (UiHardCurrencyPromote.Active)//need called to refresh value.
                {
                    UiHardCurrencyPromote.Active.Refresh();
                }
            }
            if (GlobalFunction.activityIsChangeArray[(int)ActivityArrayIndex.RelationSkill])
            {
            }
        }
    }

    /// <summary>
    /// Check send chat message
    /// </summary>
    private void CheckSendMessage()
    {
        // Input.GetKey is true on every frame the key is held, not only the first. A successful
        // send empties the input box, and the empty-text check then stops the next frame from
        // sending again.
        if (Input.GetKey(KeyCode.Return))
        {
            if (!string.IsNullOrEmpty(this.m_inputBoxMessage.text))
            {
                OnSendChatMessage();
            }
        }
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

    public void UpdateUi()
    {
        // Rebuilds all four lists in one call. The whisper lists return early when their tabs are
        // hidden, and the guild and server lists follow their own rule for hidden tabs.
        RefreshLordChatList();
        RefreshLordChooseList();
        RefreshGuildChatInfoList(false, false);
        RefreshServerChatList(false, false);
    }

    /// <summary>
    /// Update Orientation Change
    /// </summary>
    private void UpdateOrientation()
    {
        // Compares the screen against the last recorded size. On a change it rescales the cameras
        // and rebuilds the guild list, which reapplies the resolution ratio to its scale. The
        // server chat and whisper lists pick up the new ratio on their next refresh.
        if (Screen.width != m_width || Screen.height != m_height)
        {
            CheckResolution();
            m_width = Screen.width;
            m_height = Screen.height;
            //
            RefreshGuildChatInfoList(false, false);
        }
    }
    #region Resilution changing
    /// <summary>
    /// Check UI Resolusion changing, to scale UI cameras
    /// </summary>
    private void CheckResolution()
    {
        // Each camera's original scale is recorded the first time, so the ratio always scales from
        // the base. m_width and m_height are also recorded by UpdateOrientation after each check,
        // so the check runs only when the screen size changes.
        if (Global.UiNeedScale)
        {
            // Only orthographic cameras are scaled, and always from their recorded base. A base of
            // (1,1,1) with ratio 1.5 becomes (1.5,1.5,1.5), and a later ratio of 1.2 gives
            // (1.2,1.2,1.2) rather than a compounded value.
            for (int i = 0; i < this.UiCameras.Count; i++)
            {
                Camera curCamera = this.UiCameras[i];
                if (curCamera != null && curCamera.isOrthoGraphic)
                {
                    if (m_scale[i] == Vector3.zero)
                    {
                        m_scale[i] = curCamera.transform.localScale;
                    }
                    float ratio = GlobalFunction.GetResolutionRatio();
                    curCamera.transform.localScale = new Vector3(
                        m_scale[i].x * ratio,
                        m_scale[i].y * ratio,
                        m_scale[i].z * ratio);
                    m_width = Screen.width;
                    m_height = Screen.height;
                }
            }
        }
    }

    #endregion
    public void OnLogin()
    {
        // Resets all state, then has PlayerSetting reload the saved whispers and conversation
        // partners. Afterwards the newest entry of m_curUUIDList, if there is one, becomes the
        // open conversation, and the guild and server lists are rebuilt.
        this.Clear();
        PlayerSetting.LoadWhispers();
        PlayerSetting.LoadWhispersLord();
        if (m_curUUIDList.Count > 0)
        {
            m_curUUID = m_curUUIDList[m_curUUIDList.Count - 1];
            m_curName = m_curNameList[m_curUUIDList.Count - 1];
        }
        else
        {
            m_curUUID = string.Empty;
            m_curName = string.Empty;
        }
        RefreshGuildChatInfoList(false, false);
        RefreshServerChatList(false, false);
    }
    #endregion
    #region Common onclick function
    /// <summary>
    /// Open detail info UI based on checkType
    /// </summary>
    /// <param name="checkType"></param>
    private void OnShowDetailedInfoUI(string checkType)
    {
        // Finishes the ticker animation at once before the detail panel opens.
        ActiveAnimation.Finish(this.m_animationShortInfo);
        // checkType is the CheckType name carried by the ticker button. Guild and ServerChat pass
        // true, so their list waits the longer 0.6 s before scrolling. Whisper adds the sender
        // saved by RefreshShortInfo and opens that conversation. Any other value, None included,
        // falls back to game info.
        if (checkType.Equals(CheckType.Guild.ToString()))
        {
            OnSelectGuild(true);
        }
        else if (checkType.Equals(CheckType.ServerChat.ToString()))
        {
            OnSelectServerChat(true);
        }
        else if (checkType.Equals(CheckType.Whisper.ToString()))
        {
            AddToCurrentUUIDList(m_tempUUID, m_tempName);
            m_curUUID = m_tempUUID;
            m_curName = m_tempName;
            OnSelectWhisper();
        }
        else
        {
            OnSelectGameInfo();
        }
        // The detail panel plays its appear animation after the tab has been chosen, and the panel
        // is left enabled when the animation ends.
        ActiveAnimation.Play(m_animationDetail, "Info_Appear", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
    }

    /// <summary>
    /// Close detail info UI
    /// </summary>
    private void OnCloseDetailedInfoUI()
    {
        // Returns to the ticker. ShowShortInfoUI(true) collapses the queue to its newest item and
        // shows it at once, without the appear animation.
        m_showType = ShowType.Short;
        ActiveAnimation.Play(m_animationDetail, "Info_DisAppear", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        // 
        ShowShortInfoUI(true);
    }

    /// <summary>
    /// Select GameInfo UI
    /// </summary>
    private void OnSelectGameInfo()
    {
        // Selecting the tab already shown does nothing, so its list is not rebuilt. Every tab
        // handler follows this rule.
        if (m_showType == ShowType.GameInfo)
        {
            return;
        }
        m_showType = ShowType.GameInfo;
        //
        ShowGameInfoTab();
        RefreshGameInfoList();
    }

    /// <summary>
    /// Select Guild UI
    /// </summary>
    /// <param name="param"></param>
    private void OnSelectGuild(string param)
    {
        // String overload for UI button messages, which pass a string parameter. A click on the
        // tab counts as not coming from the ticker, so once the list has scrolled before, it uses
        // the shorter 0.1 s scroll delay.
        OnSelectGuild(false);
    }
    private void OnSelectGuild(bool fromShortInfo)
    {
        if (m_showType == ShowType.Guild)
        {
            return;
        }
        m_showType = ShowType.Guild;
        //
        ShowGuildTab();
        RefreshGuildChatInfoList(true, fromShortInfo);
    }

    /// <summary>
    /// Select Whisper UI
    /// </summary>
    private void OnSelectWhisper()
    {
        if (m_showType == ShowType.Whisper)
        {
            return;
        }
        m_showType = ShowType.Whisper;
        //
        if (string.IsNullOrEmpty(m_curUUID) && m_curUUIDList.Count > 0)
        {
            // With no open conversation, the first (oldest) entry of the open list is chosen.
            // OnLogin and OnCloseLordChat pick the newest entry instead.
            m_curUUID = m_curUUIDList[0];
            m_curName = m_curNameList[0];
        }
        // Opening the tab marks the current partner as read before the partner list is drawn, so
        // that partner's row shows no new-message marker.
        SetMessageStatus(m_curUUID, false);
        //
        ShowWhisperTab();
        RefreshLordChatList();
        RefreshWhisperChatInfoList();
        //
        m_lordChooseTab.SetActive(false);
    }

    /// <summary>
    /// Select Server Chat UI
    /// </summary>
    /// <param name="param"></param>
    private void OnSelectServerChat(string param)
    {
        OnSelectServerChat(false);
    }
    private void OnSelectServerChat(bool fromShortInfo)
    {
        if (m_showType == ShowType.ServerChat)
        {
            return;
        }
        m_showType = ShowType.ServerChat;
        //
        ShowServerChatTab();
        RefreshServerChatList(true, fromShortInfo);
    }
    /// <summary>
    /// 是否满足发聊天消息的CD
    /// </summary>
    private bool IsReachSendChatMessageCD()
    {
        // ServerChatSendInterval is counted in whole seconds of server time, and zero here means
        // nothing has been sent yet. Otherwise the gap must exceed the interval: with a last send
        // at 1000 and an interval of 10, the time 1010 gives a gap of 10 and is still blocked,
        // while 1011 passes.
        if (m_lastSendMsgTime == 0)
            return true;

        int curServerTime = (int)Global.GetCurServerTime();
        int inter = curServerTime - m_lastSendMsgTime;
        if (inter > ServerChatSendInterval)
            return true;
        return false;
    }

    /// <summary>
    /// Function of sending chat message
    /// </summary>
    private void OnSendChatMessage()
    {
        // Only the Guild, Whisper and ServerChat views send. In the ticker or game info views
        // nothing happens, and game info hides the input box anyway. Each branch rejects empty
        // text and text with sensitive words with a localized error, and clears the box only after
        // a message has been sent.
        switch (m_showType)
        {
            case ShowType.Guild:
            {
                string msg = this.m_inputBoxMessage.text;
                if (string.IsNullOrEmpty(msg))
                {
                    LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19508));
                }
                else
                {
                    if(GlobalFunction.CheckHaveSensitiveWord( msg))
                    {
                        LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19506));
                    }
                    else
                    {
                        NetworkGuild.SendChat(msg);
                        m_inputBoxMessage.text = string.Empty;
                    }
                }
            }
                break;

            case ShowType.Whisper:
                {
                    string msg = this.m_inputBoxMessage.text;
                    // A whisper needs an open conversation; without one it is refused before the
                    // text is even checked.
                    if (string.IsNullOrEmpty(m_curUUID))
                    {
                        LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19534));
                    }
                    else if (string.IsNullOrEmpty(msg))
                    {
                        LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19508));
                    }
                    else
                    {
                        if (GlobalFunction.CheckHaveSensitiveWord(msg))
                        {
                            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19506));
                        }
                        else
                        {
                            NetworkWhisper.SendWhisper(m_curUUID, msg, m_curName);
                            m_inputBoxMessage.text = string.Empty;
                        }
                    }
                }
                break;

            case ShowType.ServerChat:
            {
                #region CD
                // Two separate cooldowns guard server chat: this one, in server seconds from
                // ServerChatSendInterval, and m_serverChatTimer below, which comes from the game
                // config. The timestamp is stored as soon as this check passes, before the text is
                // validated, so a refused message also restarts this wait.
                if (IsReachSendChatMessageCD())
                    m_lastSendMsgTime = (int)Global.GetCurServerTime();
                else
                {
                    LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19537));
                    return;
                }
                #endregion
                
                string msg = this.m_inputBoxMessage.text;
                if (string.IsNullOrEmpty(msg))
                {
                    LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19508));
                }
                else
                {
                    if (GlobalFunction.CheckHaveSensitiveWord(msg))
                    {
                        LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19506));
                    }
                    else if (m_serverChatTimer > 0f)
                    {
                        LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19537));
                    }
                    else
                    {

                        NetworkChatMsg.SendServerChat(msg);
                        m_inputBoxMessage.text = string.Empty;
                        // Starts the configured cooldown, read with a default of 0. Until
                        // UpdateServerChatTimer brings it back to zero, the timer branch above
                        // refuses further sends.
                        m_serverChatTimer = Global.GetGameConfig(Global.GameConfigType.ServerChatCoolDown, 0);
                    }
                }
            }
                break;
        }
    }

    /// <summary>
    /// Open Lord chooser UI
    /// </summary>
    private void OnOpenLordChoose()
    {
        // The chooser must be active before the refresh, because RefreshLordChooseList returns
        // early while it is hidden.
        m_lordChooseTab.SetActive(true);
        RefreshLordChooseList();
    }

    /// <summary>
    /// Close Lord chooser UI
    /// </summary>
    private void OnCloseLordChoose()
    {
        m_lordChooseTab.SetActive(false);
    }

    /// <summary>
    /// Select a Lord to start whisper
    /// </summary>
    /// <param name="param">Params of uuid, name</param>
    private void OnSelectLordChoose(string param)
    {
        m_lordChooseTab.SetActive(false);
        // param is uuid|name, as written by RefreshLordChooseList. The partner becomes the open
        // conversation, is added to the open list if new, and is marked read before both whisper
        // lists are rebuilt.
        string[] param1 = param.Split('|');
        string UUID = param1[0];
        string name = param1[1];
        m_curUUID = UUID;
        m_curName = name;
        AddToCurrentUUIDList(UUID, name);
        SetMessageStatus(UUID, false);
        RefreshLordChatList();
        RefreshWhisperChatInfoList();
    }

    /// <summary>
    /// Select a Lord from chat list
    /// </summary>
    /// <param name="param">Params of chat lord info</param>
    private void OnSelectLordChat(string param)
    {
        // param is uuid|name|index from RefreshLordChatList, where index is the row's position in
        // lordChatInstanceItems. Selecting the partner that is already open returns before
        // anything changes.
        string[] param1 = param.Split('|');
        string UUID = param1[0];
        string name = param1[1];
        int index = int.Parse(param1[2]);
        if (m_curUUID.Equals(UUID))
        {
            return;
        }
        m_curUUID = UUID;
        m_curName = name;
        SetMessageStatus(UUID, false);
        ShowLordChatListPrompt(UUID, false);
        RefreshWhisperChatInfoList();
        // The index leads back to the row object itself, so its check sprite can be forced visible
        // for the panel.
        if (index >= 0 && index < lordChatInstanceItems.Count)
        {
            UICheckbox checkbox = lordChatInstanceItems[index].GetComponent<UICheckbox>();
            if (checkbox)
            {
                checkbox.checkSprite.mVisibleByPanel = true;
            }
        }
    }

    /// <summary>
    /// Send a invite to a Lord, which let he become a friend
    /// </summary>
    /// <param name="UUID"></param>
    private void OnSendInviteRequest(string UUID)
    {
        // Hides the invite button at once. CheckWhisperTitle shows it again on the next refresh
        // unless the partner has joined the friend list by then.
        m_buttonLordInvite.SetActive(false);
        NetworkFriend.AddFriend(UUID);
    }

    /// <summary>
    /// Clear all chat history with a Lord
    /// </summary>
    /// <param name="UUID"></param>
    private void OnClearWhisperHistory(string UUID)
    {
        // Deletes the stored history for this uuid and redraws the message list. With no data
        // left, RefreshWhisperChatInfoList hides the list.
        NetworkWhisper.RemoveWhisperData(UUID);
        RefreshWhisperChatInfoList();
    }

    /// <summary>
    /// Close a chat Lord, which clear its chat data
    /// </summary>
    /// <param name="UUID"></param>
    private void OnCloseLordChat(string UUID)
    {
        // Removes the partner from the open list and from the unread map. The newest remaining
        // partner (last entry) becomes the open conversation, or none if the list is now empty.
        DelFromCurrentUUIDList(UUID);
        m_curUUIDStatusList.Remove(UUID);
        //
        if (m_curUUIDList.Count > 0)
        {
            m_curUUID = m_curUUIDList[m_curUUIDList.Count - 1];
            m_curName = m_curNameList[m_curUUIDList.Count - 1];
        }
        else
        {
            m_curUUID = string.Empty;
            m_curName = string.Empty;
        }
        RefreshLordChatList();
        RefreshWhisperChatInfoList();
    }
    #endregion
    #region Common onclick function of guild page
    private void OnSelectExtraEnemy(string uuid)
    {
        // Closes the chat panel and opens the guild popup with its start state preset to the boss
        // page.
        OnCloseDetailedInfoUI();
        UIGuildManager.startState = UIGuildManager.GuildUiState.Guild_Boss;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_POPUP_GUILD, false, true);
    }
    #endregion
    #region Common method
    private void AddToCurrentUUIDList(string UUID, string name)
    {
        // Empty uuids are ignored, and a uuid already present keeps its original place and
        // original name. The list is saved through PlayerSetting only when it actually changed.
        if (string.IsNullOrEmpty(UUID))
        {
            return;
        }
        if (!m_curUUIDList.Contains(UUID))
        {
            m_curUUIDList.Add(UUID);
            m_curNameList.Add(name);
            PlayerSetting.SavewhispersLord();
        }
    }

    private void DelFromCurrentUUIDList(string UUID)
    {
        if (string.IsNullOrEmpty(UUID))
        {
            return;
        }
        // Removes the same index from both parallel lists so uuids and names stay aligned, then
        // saves the list.
        int index = m_curUUIDList.IndexOf(UUID);
        if (index >= 0)
        {
            m_curUUIDList.RemoveAt(index);
            m_curNameList.RemoveAt(index);
            PlayerSetting.SavewhispersLord();
        }
    }

    private bool ExistInCurrentUUIDList(string UUID)
    {
        return m_curUUIDList.Contains(UUID);
    }

    private int GetIndexFromCurrentUUIDList(string UUID)
    {
        // Returns the position counted from the newest end. With four entries, the uuid at index 1
        // gives (4 - 1) - 1 = 2, the last added gives 0, and a uuid that is not present gives -1.
        // RefreshLordChatList puts this value into row names.
        int loc = m_curUUIDList.IndexOf(UUID);
        if (loc >= 0)
        {
            return (m_curUUIDList.Count - 1) - loc;
        }
        //
        return loc;
    }

    private bool CheckFullCurrentUUIDList()
    {
        if (m_curUUIDList.Count >= m_uuidListMaxCount)
        {
            return true;
        }
        return false;
    }

    private bool CheckEmptyCurrentUUIDList()
    {
        if (m_curUUIDList.Count == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Add new message to output to user
    /// </summary>
    /// <param name="type"></param>
    /// <param name="content"></param>
    public void AddToMessageQueue(CheckType type, string UUID, string content, string name = "")
    {
        //
        m_queueType.Add(type);
        // Each call appends one item at the same index of all four parallel lists.
        // RefreshShortInfo shows items from index 0 each time the ticker timer allows.
        m_queueUUID.Add(UUID);
        m_queueContent.Add(content);
        m_queueName.Add(name);
    }

    public void AddToMessageQueuePanel(CheckType type, string UUID, string content, string name = "")
    {
        // Handles the tab side of a new message, separate from the ticker queue; only GameInfo and
        // Whisper do anything here.
        switch (type)
        {
            case CheckType.GameInfo:
                // Game info stores the local clock time for display and the DateTime ticks, which
                // RefreshGameInfoList appends to each row's name.
                string time = System.DateTime.Now.ToString("HH:mm");
                long tick = System.DateTime.Now.Ticks;
                m_queueGameInfo.Add(content);
                m_queueGameInfoTime.Add(time);
                m_queueGameInfoOrderTime.Add(tick);
                break;

            case CheckType.Whisper:
                // Play sound to output the short info of whisper (would be blocked if chatting with chatFriend)
                if (m_showType != ShowType.Whisper || !m_curUUID.Equals(UUID))
                {
                    GlobalFunction.GetSoundManager().PlaySoundEffect(m_soundNewMessage);
                }
                //
                if (m_showType != ShowType.Whisper)
                {
                    // The two markers appear only while the whisper tab is not shown. The sender
                    // is marked unread either way, and RefreshDetailedInfo clears the flag when
                    // the sender's conversation is the open one.
                    m_promptShortInfo.SetActive(true);
                }
                if (m_showType != ShowType.Whisper)
                {
                    m_whisperPrompt.SetActive(true);
                }
                SetMessageStatus(UUID, true);
                break;
        }
    }

    private void SetMessageStatus(string UUID, bool isNew)
    {
        // Stores the unread flag for a uuid, inserting a new key or overwriting an existing one.
        // Empty uuids are ignored.
        if (string.IsNullOrEmpty(UUID))
        {
            return;
        }
        if (m_curUUIDStatusList.ContainsKey(UUID))
        {
            m_curUUIDStatusList[UUID] = isNew;
        }
        else
        {
            m_curUUIDStatusList.Add(UUID, isNew);
        }
    }

    private bool CheckMessageStatusNew(string UUID)
    {
        // Empty uuids, and uuids with no entry, count as read.
        if (string.IsNullOrEmpty(UUID))
        {
            return false;
        }
        if (m_curUUIDStatusList.ContainsKey(UUID))
        {
            return m_curUUIDStatusList[UUID];
        }
        return false;
    }

    /// <summary>
    /// Delete finished message
    /// </summary>
    public void DeleteFromMessageQueue()
    {
        // Removes index 0 from each list separately, so calling it on an empty queue does nothing.
        if (m_queueType.Count > 0)
        {
            m_queueType.RemoveAt(0);
        }
        if (m_queueUUID.Count > 0)
        {
            m_queueUUID.RemoveAt(0);
        }
        if (m_queueContent.Count > 0)
        {
            m_queueContent.RemoveAt(0);
        }
        if (m_queueName.Count > 0)
        {
            m_queueName.RemoveAt(0);
        }
    }

    private CheckType ClearMessageQueue()
    {
        // Collapses the queue to its newest entry. With entries A, B and C, only C remains, at
        // index 0, and its type is returned. An empty queue returns None and leaves
        // m_currentQueueType unchanged.
        int length = m_queueType.Count;
        if (length > 0)
        {
            // Choose the last checkType to display
            CheckType checkType = m_queueType[length - 1];
            string UUID = m_queueUUID[length - 1];
            string content = m_queueContent[length - 1];
            string name = m_queueName[length - 1];
            m_queueType.Clear();
            m_queueUUID.Clear();
            m_queueContent.Clear();
            m_queueName.Clear();
            m_queueType.Add(checkType);
            m_queueUUID.Add(UUID);
            m_queueContent.Add(content);
            m_queueName.Add(name);
            // m_currentQueueType is set here too, so the ticker button points at the kept entry
            // once PlayShortInfoAnimation runs.
            m_currentQueueType = m_queueType[0];//
            return m_queueType[0];
        }
        return CheckType.None;
    }

    /// <summary>
    /// Refresh detailed info (refresh the message queue too)
    /// </summary>
    /// <param name="UUID"></param>
    public void RefreshDetailedInfo(CheckType checkType, string UUID, string name = "")
    {
        // A whisper always adds its sender to the open conversation list, even while another tab
        // or the ticker is shown.
        if (checkType == CheckType.Whisper)
        {
            AddToCurrentUUIDList(UUID, name);
        }
        // Only the tab currently on screen is rebuilt, and only for a message of its own category.
        // The ticker and the other tabs pick up the change the next time they are selected.
        switch (m_showType)
        {
            case ShowType.GameInfo:
                if (checkType == CheckType.GameInfo)
                {
                    RefreshGameInfoList();
                }
                break;

            case ShowType.Guild:
                if (checkType == CheckType.Guild)
                {
                    RefreshGuildChatInfoList(false, false);
                }
                break;

            case ShowType.Whisper:
                if (checkType == CheckType.Whisper)
                {
                    // With no open conversation, the new sender becomes the open one and is marked
                    // read at once. A different sender gets the new-message marker on its partner
                    // row instead.
                    if (string.IsNullOrEmpty(m_curUUID))
                    {
                        m_curUUID = UUID;
                        m_curName = name;
                    }
                    if (m_curUUID.Equals(UUID))
                    {
                        SetMessageStatus(UUID, false);
                        ShowLordChatListPrompt(UUID, false);
                        //
                        RefreshWhisperChatInfoList();
                    }
                    else
                    {
                        ShowLordChatListPrompt(UUID, true);
                    }
                    RefreshLordChatList();
                    RefreshWhisperChatInfoList();
                }
                break;

            case ShowType.Short:
                break;

            case ShowType.ServerChat:
                if (checkType == CheckType.ServerChat)
                {
                    RefreshServerChatList(false, false);
                }
                break;
        }
    }

    private void ShowInputBox(bool enabled)
    {
        m_buttonSendMessage.SetActive(enabled);
        m_inputBoxMessage.gameObject.SetActive(enabled);
    }

    #endregion
    #region CommonUI
    /// <summary>
    /// Close all tabs
    /// </summary>
    public void HideAllUI()
    {
        // Close Short Info UI
        ActiveAnimation.Finish(this.m_animationShortInfo);
        // Close Detail Info UI
        m_uiDetailedInfo.SetActive(false);
        // Close chat UI
        m_guildCamera.gameObject.SetActive(false);
        m_whisperCamera.gameObject.SetActive(false);
        m_serverChatCamera.gameObject.SetActive(false);
        // Close Short Info UI
        m_uiShortInfo.SetActive(false);
        // Close lord chooser UI
        m_lordChooseTab.SetActive(false);
    }

    /// <summary>
    /// check can show
    /// </summary>
    /// <returns></returns>
    public static bool CheckCanShowUI(string sceneName)
    {
        // Static check that decides whether the channel may show in the named scene. It is false
        // when there is no Active instance, for an empty name, and in the territory select,
        // lottery and login scenes. It is also false before the tutorial is finished, in the NvN
        // tutorial, during a battle, when any listed module's CanShowChannel refuses, in raid
        // mode, and while the attacking army shows its attack or battle result.
        if (!Active)
        {
            return false;
        }
        if (string.IsNullOrEmpty(sceneName))
        {
            return false;
        }
        if (sceneName == Global.SelectTerritoryScene)
        {
            return false;
        }
        else if (Global.LotteryScene == sceneName)
        {
            return false;
        }
        else if (Global.LoginScene == sceneName)
        {
            return false;
        }
        if (Tutorial.TutorialFinished() == false)
        {
            return false;
        }
        if (NVNTutorial.IsInNvNTutorialScene())
        {
            return false;
        }
        if (BattleScene.Active != null)//instead of Scene name based mechanism, which board out the NPC talking.
        {
            return false;
        }
        if (!UIExtraEnemy.CanShowChannel())
        {
            return false;
        }
        if (!UIAncientTower.CanShowChannel())
        {
            return false;
        }
        if (!UiAllyManager.CanShowChannel())
        {
            return false;
        }
        if (!UiDailySignIn.CanShowChannel())
        {
            return false;
        }
        if (!UIBossRush.CanShowChannel())
        {
            return false;
        }
        if (!UIBillboard.CanShowChannel())
        {
            return false;
        }
        if (!UiWorldActivity.CanShowChannel())
        {
            return false;
        }
        if (SlgManager.IsInRaidMode())
        {
            return false;
        }
        if (SlgManager.Attacker != null)
        {
            if (SlgManager.Attacker.ArmyState == NwSlgArmy.State.ATTACK_SHOW ||
                SlgManager.Attacker.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Refresh the UI show
    /// </summary>
    public static void RefeshUIShow()
    {
        // Shows the ticker where the channel is allowed. Otherwise, if an instance exists, it
        // hides every part of the panel.
        if (CheckCanShowUI(Application.loadedLevelName))
        {
            Active.ShowUI(ShowType.Short);
        }
        else if (Active)
        {
            Active.HideAllUI();
        }
    }

    /// <summary>
    /// Change the UI show
    /// </summary>
    public void ShowUI(ShowType showType)
    {
        // Sets the mode and shows the matching objects but, unlike the OnSelect handlers, rebuilds
        // no list. The Short case calls ShowShortInfoUI(false), which pulls the next queued item
        // straight away.
        m_showType = showType;
        switch (showType)
        {
            case ShowType.Short:
                ShowShortInfoUI(false);
                break;

            case ShowType.GameInfo:
                ShowGameInfoTab();
                break;

            case ShowType.Guild:
                ShowGuildTab();
                break;

            case ShowType.Whisper:
                ShowWhisperTab();
                break;

            case ShowType.ServerChat:
                ShowServerChatTab();
                break;
        }
    }

    private void CheckRefreshServerChat()
    {
        // Counts down with frame time, asks the server for chat when the count reaches zero, then
        // draws the next wait. The drawn value is also kept in getServerChatInterval for
        // SetRefeshServerChatTime.
        getServerChatIntervalTemp -= Time.deltaTime;
        if (getServerChatIntervalTemp <= 0)
        {
            NetworkChatMsg.SendGetServerChat();
            getServerChatIntervalTemp = GetServerChatIntervaTimeByWeight();
            getServerChatInterval = getServerChatIntervalTemp;
        }
    }

    private float GetServerChatIntervaTimeByWeight()
    {
        int index = -1;
        //
        int TOTAL = 100;
        // Random.Range with int arguments excludes the upper bound, so the draw lies between 1 and
        // 99.
        int random = UnityEngine.Random.Range(1, TOTAL);
        List<int> list = new List<int>();
        // Weights per slot, where slot i means a wait of i + 1 seconds. With the detail panel
        // open, four slots favour 2 or 3 seconds; otherwise ten slots cover 1 to 10 seconds. Each
        // table sums to 100.
        if (m_uiDetailedInfo.activeInHierarchy)
        {
            list.Add(20);
            list.Add(30);
            list.Add(30);
            list.Add(20);
        }
        else
        {// interval = index + 1s
            list.Add(5);//1s
            list.Add(5);//2s
            list.Add(10);//3s
            list.Add(10);//4s
            list.Add(20);//5s
            list.Add(10);//6s
            list.Add(10);//7s
            list.Add(20);//8s
            list.Add(5);//9s
            list.Add(5);//10s
        }
        // Subtracts each weight from the draw until the remainder fits in one. With the ticker
        // table and a draw of 27, subtracting 5, 5 and 10 leaves 7, which fits the fourth weight
        // of 10, so the wait is 4 seconds. Because the draw is at most 99 and the weights sum to
        // 100, a slot is always found with these tables.
        for (int i = 0; i < list.Count; i++)
        {
            int item = list[i];
            if (random <= item)
            {
                if (item != 0)
                {
                    index = i;
                    break;
                }
            }
            random -= item;
        }
        if (index >= 0)
        {
            return index + 1;
        }
        return 2f;
    }
    #endregion

    #region Common(Short) page
    private void CheckRefreshShortInfo()
    {
        // While the stay timer runs, the ticker keeps its text. Once it reaches zero,
        // RefreshShortInfo is tried every frame until the queue has an item, and showing that item
        // restarts the timer.
        if (m_refreshTimer > 0f)
        {
            m_refreshTimer -= Time.deltaTime;
            if (m_refreshTimer <= 0f)
            {
                m_refreshTimer = 0;
            }
            return;
        }
        RefreshShortInfo();
    }

    /// <summary>
    /// Refresh Short Info
    /// </summary>
    private void RefreshShortInfo()
    {
        // Shows queue index 0 with a sender prefix coloured for its category.
        // PlayShortInfoAnimation then removes that item from the queue.
        if (m_queueType.Count > 0)
        {
            switch (m_queueType[0])
            {
                case CheckType.GameInfo:
                    m_labelShortInfo.text = m_queueContent[0];
                    break;

                case CheckType.Guild:
                    // Guild entries use the uuid slot as a marker. Empty means a guild info line
                    // and Announcement means an announcement, each with its own localized prefix,
                    // while a real uuid shows the sender's name.
                    if (string.IsNullOrEmpty(m_queueUUID[0]))
                    {
                        m_labelShortInfo.text = MakeColorText(m_color_guild, Global.GetString(19528), true) + m_queueContent[0];
                    }
                    else if (m_queueUUID[0].Equals(Announcement))
                    {
                        m_labelShortInfo.text = MakeColorText(m_color_guild, Global.GetString(19527), true) + m_queueContent[0];
                    }
                    else
                    {
                        m_labelShortInfo.text = MakeColorText(m_color_guild, m_queueName[0], true) + m_queueContent[0];
                    }
                    break;

                case CheckType.Whisper:
                    m_labelShortInfo.text = MakeColorText(m_color_whisper, m_queueName[0], true) + m_queueContent[0];
                    // The whisper sender is remembered, so entering the detail panel from the
                    // ticker opens this conversation.
                    m_tempUUID = m_queueUUID[0];
                    m_tempName = m_queueName[0];
                    break;

                case CheckType.ServerChat:
                    // Drop notices carry the DropEquipInfo marker and show the name without square
                    // brackets, since AddServerChatDropEquipInfo has already cut the name out of
                    // the text.
                    if (m_queueUUID[0].Equals(DropEquipInfo))
                    {
                        m_labelShortInfo.text = MakeColorText(m_color_server_chat, m_queueName[0], false) + m_queueContent[0];
                    }
                    else
                    {
                        m_labelShortInfo.text = MakeColorText(m_color_server_chat, m_queueName[0], true) + m_queueContent[0];
                    }
                    break;
            }
            m_currentQueueType = m_queueType[0];
            //
            PlayShortInfoAnimation();
            //
            m_refreshTimer = ShortInfoStayTime;
        }
    }

    private String MakeColorText(string color, string text, bool withBracket = false)
    {
        // Builds NGUI colour markup. Colour 33FF33 with text Ann gives [33FF33]Ann[-], or
        // [33FF33][Ann][-] when brackets are requested. Empty text returns an empty string, so no
        // bare colour tag is produced.
        if (text.Equals(string.Empty))
        {
            return string.Empty;
        }
        if (withBracket)
        {
            return "[" + color + "][" + text + "][-]";
        }
        return "[" + color + "]" + text + "[-]";
    }

    private void PlayShortInfoAnimation(bool instantFinish = false)
    {
        // instantFinish jumps the appear animation to its end instead of playing it. In both cases
        // the item shown is removed from the queue here and the ticker button takes its type, so
        // this call must come after the label text is set.
        if (instantFinish)
        {
            ActiveAnimation.Finish(this.m_animationShortInfo, "Label_Appear");
        }
        else
        {
            ActiveAnimation.Play(m_animationShortInfo, "Label_Appear", AnimationOrTween.Direction.Forward);
        }
        DeleteFromMessageQueue();
        m_buttonShortInfo.strParam = m_currentQueueType.ToString();
    }

    private bool HasUnreadWhipser()
    {
        // True when any uuid in the unread map is flagged, including senders who were never added
        // to the open list.
        bool result = false;
        foreach (bool status in m_curUUIDStatusList.Values)
        {
            if (status)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Show the short info UI refreshed by queue
    /// </summary>
    private void ShowShortInfoUI(bool afterCloseChatPanel)
    {
        // Static UIs
        m_uiDetailedInfo.SetActive(false);
        // Hide chat area UIs
        m_guildCamera.gameObject.SetActive(false);
        m_whisperCamera.gameObject.SetActive(false);
        m_serverChatCamera.gameObject.SetActive(false);
        // Show short info UIs
        m_uiShortInfo.SetActive(true);
        // Whisper hint
        if (HasUnreadWhipser())
        {
            m_promptShortInfo.SetActive(true);
        }
        else
        {
            m_promptShortInfo.SetActive(false);
        }
        //
        if (!afterCloseChatPanel)
        {
            // Entering the ticker from elsewhere hides the whisper tab marker and shows the next
            // queued item now. Returning from the detail panel instead collapses the queue to its
            // newest entry and shows it without animation, so of the messages that piled up while
            // a tab was open, only the last appears.
            m_whisperPrompt.SetActive(false);
            RefreshShortInfo();
        }
        else
        {
            ClearMessageQueue();
            PlayShortInfoAnimation(true);
        }
    }
    #endregion
    #region GameInfo page
    /// <summary>
    /// Show the detailed UI (State 1)
    /// </summary>
    private void ShowGameInfoTab()
    {
        // Hide short info UI
        m_uiShortInfo.SetActive(false);
        // Static UIs
        m_uiDetailedInfo.SetActive(true);
        // Hide guild UIs
        m_whisperTab.SetActive(false);
        m_whisperCamera.gameObject.SetActive(false);
        m_guildTab.SetActive(false);
        m_guildCamera.gameObject.SetActive(false);
        m_serverChatTab.SetActive(false);
        m_serverChatCamera.gameObject.SetActive(false);
        // Show game info UIs
        m_gameInfoTab.SetActive(true);
        // Setting the checkbox keeps the tab row in step when the tab is opened from code. Game
        // info is read-only, so the input box is hidden.
        m_checkboxGameInfo.isChecked = true;
        // Show send message area
        ShowInputBox(false);
    }

    /// <summary>
    /// Refreash the whole game info list
    /// </summary>
    private void RefreshGameInfoList()
    {
        // The template is switched on while rows are cloned from it, so the clones start active,
        // and it is switched off again at the end.
        m_gameInfoListItem.SetActive(true);
        // Turn off all
        for (int i = 0; i < gameInfoInstanceItems.Count; i++)
        {
            gameInfoInstanceItems[i].SetActive(false);
        }
        // Start Loop to create
        GameObject go = null;
        // Row i shows entry i. Existing pooled rows are renamed and reused, and new ones are
        // cloned under m_gameInfoList and added to the pool. Each name ends in the entry's ticks.
        for (int i = 0; i < m_queueGameInfo.Count; i++)
        {
            if (i < gameInfoInstanceItems.Count)
            {
                go = gameInfoInstanceItems[i];
                go.name = string.Format("{0}_{1}", m_gameInfoListItem.name, m_queueGameInfoOrderTime[i]);
                go.SetActive(true);
            }
            else
            {
                go = NGUITools.AddChild(m_gameInfoList, m_gameInfoListItem);
                go.name = string.Format("{0}_{1}", m_gameInfoListItem.name, m_queueGameInfoOrderTime[i]);
                gameInfoInstanceItems.Add(go);
            }
            if (go)
            {
                UILabel label = go.transform.FindChild("Chat_Info/Chat_Info").GetComponent<UILabel>();
                UILabel label_time = go.transform.FindChild("Chat_Info/Time").GetComponent<UILabel>();
                label.text = m_queueGameInfo[i];
                label_time.text = m_queueGameInfoTime[i];
            }
        }
        m_gameInfoListItem.SetActive(false);
        // 
        UIGrid uigrid = NGUITools.FindInParents<UIGrid>(m_gameInfoListItem);
        // The grid is found through the template's parents and repositioned once all rows are set.
        // The coroutine then scrolls to the newest row a frame later.
        if (uigrid)
        {
            uigrid.Reposition();
        }
        // Automatically will drag to the bottom line if items more the container
        StartCoroutine(ScrollPanelToEnd(m_draggablePanelGameInfo));
    }
    #endregion
    #region Guild page
    /// <summary>
    /// Show the detailed UI (State 1)
    /// </summary>
    private void ShowGuildTab()
    {
        // Hide short info UI
        m_uiShortInfo.SetActive(false);
        // Static UIs
        m_uiDetailedInfo.SetActive(true);
        // Hide guild UIs
        m_gameInfoTab.SetActive(false);
        m_whisperTab.SetActive(false);
        m_whisperCamera.gameObject.SetActive(false);
        m_serverChatTab.SetActive(false);
        m_serverChatCamera.gameObject.SetActive(false);
        // Show game info UIs
        m_guildTab.SetActive(true);
        m_checkboxGuild.isChecked = true;
        // Show send message area
        ShowInputBox(true);
    }

    private void AddGuildData(GuildData data)
    {
        // Skips an entry that equals one already stored, then appends and trims from the front.
        // Only this method adds entries, so the list exceeds GuildDataMaxLength by at most one and
        // exactly one oldest entry is dropped: the 51st add leaves entries 2 to 51.
        for (int i = 0; i < m_guildData.Count; ++i)
        {
            if (m_guildData[i].Equals(data))
            {
                return;
            }
        }
        m_guildData.Add(data);
        if (m_guildData.Count > GuildDataMaxLength)
        {
            for (int i = 0; i < (m_guildData.Count - GuildDataMaxLength); ++i)
            {
                m_guildData.RemoveAt(0);
            }
        }
    }

    public void AddGuildChatData(ServerGuildChatData chatData, bool addToMessageQueue = true)
    {
        if (chatData == null)
        {
            return;
        }
        GuildData data = new GuildData();
        // A message from the local player's own uuid becomes MyselfChat and any other becomes
        // MemberChat. heroid becomes the portrait icon id.
        if (chatData.uuid.Equals(LobbyNetworkManager.playerInfo.GetUUID()))
        {
            data.type = GuildDataType.MyselfChat;
        }
        else
        {
            data.type = GuildDataType.MemberChat;
        }
        data.time = chatData.time;
        data.content = chatData.content;
        data.vip = chatData.vip;
        data.icon = chatData.heroid;
        data.name = chatData.name;
        data.uuid = chatData.uuid;
        AddGuildData(data);
        // When addToMessageQueue is false, the message is stored and drawn but not put on the
        // ticker.
        if (addToMessageQueue)
        {
            AddToMessageQueue(CheckType.Guild, data.uuid, data.content, data.name);
        }
        //
        RefreshGuildChatInfoList(false, false);
    }

    public void AddGuildInfoData(GuildDataType type, string content, int extraEnemyId = 0, bool isAnnouncement = false, bool addToMessageQueue = true)
    {
        // Empty content is ignored. The entry is stamped with the current server time and an empty
        // uuid, so two identical lines within the same second count as duplicates and the second
        // is dropped.
        if (string.IsNullOrEmpty(content))
        {
            return;
        }
        GuildData data = new GuildData();
        data.time = (int)Global.GetCurServerTime();
        data.type = type;
        data.content = content;
        data.extraEnemyId = extraEnemyId;
        AddGuildData(data);
        if (addToMessageQueue)
        {
            // On the ticker, the uuid slot carries Announcement or an empty string, which
            // RefreshShortInfo turns into the announcement prefix or the guild info prefix.
            AddToMessageQueue(CheckType.Guild, (isAnnouncement ? Announcement : string.Empty), content);
        }
        RefreshGuildChatInfoList(false, false);
    }

    public void RefreshGuildChatInfoList(bool show, bool fromShortInfo)
    {
        // Once the first scroll has run, a hidden guild tab skips the rebuild, and OnSelectGuild
        // rebuilds when the tab opens. Before that, the list is built even while hidden so that
        // the first scroll can run.
        if (m_scrollCameraGuildShowFlag && !m_guildTab.activeInHierarchy)
        {
            return;
        }

        if (guildTableScale == Vector3.zero)
        {
            guildTableScale = m_guildList.transform.localScale;
        }

        // Scales from the captured base: with a base of 1 and a ratio of 1.5 the scale is 1.5 on
        // every call, never compounded.
        float ratio = GlobalFunction.GetResolutionRatio();
        m_guildList.transform.localScale = guildTableScale * ratio;
        // All pooled rows are hidden first, and each type's template is turned on so new clones
        // start active. This needs an m_guildListItem entry for every index up to Length.
        for (int i = 0; i < m_guildListRuntimeItems.Length; ++i)
        {
            m_guildListItem[i].SetActive(true);
            if (m_guildListRuntimeItems[i] == null)
            {
                m_guildListRuntimeItems[i] = new List<GameObject>();
            }
            else
            {
                for (int j = 0; j < m_guildListRuntimeItems[i].Count; ++j)
                {
                    m_guildListRuntimeItems[i][j].SetActive(false);
                }
            }
        }
        // Counts how many rows of each type this pass has used, so pooled rows are reused in order
        // within their type. Entries Member, Myself, Member take pool Member 0, Myself 0 and
        // Member 1, and a new row is cloned only when a pool runs out.
        int[] createItemIndexArray = new int[(int)GuildDataType.Length];
        GameObject go = null;
        m_guildDataItems.Clear();
        for (int i = 0; i < m_guildData.Count; ++i)
        {
            int dataType = (int)m_guildData[i].type;
            if (createItemIndexArray[dataType] < m_guildListRuntimeItems[dataType].Count)
            {
                go = m_guildListRuntimeItems[dataType][createItemIndexArray[dataType]];
                go.SetActive(true);
            }
            else
            {
                go = NGUITools.AddChild(m_guildList, m_guildListItem[dataType]);
                m_guildListRuntimeItems[dataType].Add(go);
            }
            createItemIndexArray[dataType]++;
            m_guildDataItems.Add(go);
            // Row names carry the data index in three digits, from Item_000 upward. GuildAddFriend
            // finds a row again by this name, using the index stored in its add button.
            go.name = string.Format("Item_{0:D3}", i);
            GuildData data = m_guildData[i];
            WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
            switch ((GuildDataType)dataType)
            {
                case GuildDataType.MyselfChat:
                {
                    UISprite iconSprite = wus.GetObj<UISprite>("icon");
                    // Only a portrait id above zero changes the icon sprite.
                    int id = GlobalFunction.GetLordPotraitId(data.icon);
                    if (id > 0)
                    {
                        GlobalFunction.ChangeSpriteAtlas(iconSprite, id);
                    }

                    UILabel vipLabel = wus.GetObj<UILabel>("vip");
                    vipLabel.text = GlobalFunction.GetVipLevelStr(data.vip) + " " + MakeColorText("FFFFFF", Global.GetString(19502));

                    UILabel contentLabel = wus.GetObj<UILabel>("content");
                    contentLabel.text = data.content;

                    UILabel timeLabel = wus.GetObj<UILabel>("time");
                    // time is in seconds since the Unix epoch and is turned into hours and minutes
                    // with no time zone applied, so 3661 shows 01:01.
                    System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
                    dt = dt.AddSeconds(data.time);
                    timeLabel.text = dt.ToString("HH:mm");

                }
                    break;
                case GuildDataType.MemberChat:
                {

                    UISprite iconSprite = wus.GetObj<UISprite>("icon");
                    int id = GlobalFunction.GetLordPotraitId(data.icon);
                    if (id > 0)
                    {
                        GlobalFunction.ChangeSpriteAtlas(iconSprite, id);
                    }

                    UILabel vipLabel = wus.GetObj<UILabel>("vip");
                    vipLabel.text = GlobalFunction.GetVipLevelStr(data.vip) + " " + MakeColorText("FFFFFF", data.name);

                    UILabel contentLabel = wus.GetObj<UILabel>("content");
                    contentLabel.text = data.content;

                    UILabel timeLabel = wus.GetObj<UILabel>("time");
                    System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
                    dt = dt.AddSeconds(data.time);
                    timeLabel.text = dt.ToString("HH:mm");
                    //

                    UILabel nameLabel = wus.GetObj<UILabel>("name");
                    nameLabel.text = string.Empty;

                    UIButtonMessage chatButton = wus.GetObj<UIButtonMessage>("chatbutton");
                    // The chat button carries uuid|name, which GuildChatWithFriend splits to open
                    // a whisper with this member.
                    chatButton.strParam = data.uuid + "|" + data.name;

                    UIButtonMessage addButton = wus.GetObj<UIButtonMessage>("addbutton");
                    // Non-friends get an add button carrying uuid|data index; friends have the
                    // button hidden.
                    if (!FriendLogic.IsFriend(data.uuid))
                    {
                        addButton.gameObject.SetActive(true);
                        addButton.strParam = data.uuid + "|" + i;
                    }
                    else
                    {
                        addButton.gameObject.SetActive(false);
                    }
                }
                    break;
                case GuildDataType.ExtraEnemy:
                {
                    UILabel content = wus.GetObj<UILabel>("content");
                    content.text = data.content;

                    GameObject icon = wus.GetObj<GameObject>("icon");
                    ServerExtraEnemy slot = NetworkExtraEnemy.GetExtraEnemyById(data.extraEnemyId);
                    // An extra enemy line shows its icon only while NetworkExtraEnemy still
                    // returns that enemy.
                    bool isInProcess = (slot != null);
                    if (isInProcess)
                    {
                        icon.SetActive(true);
                    }
                    else
                    {
                        icon.SetActive(false);
                    }

                    UIButtonMessage bn = wus.GetObj<UIButtonMessage>("enemybutton");
                    bn.strParam = data.uuid;
                    // && binds tighter than ||, so the button shows when the enemy is still in
                    // process in self mode, or in NVN mode whatever the enemy's state.
                    if (isInProcess && SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
                    {
                        bn.gameObject.SetActive(true);
                    }
                    else
                    {
                        bn.gameObject.SetActive(false);
                    }

                    UILabel timeLabel = wus.GetObj<UILabel>("time");
                    System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
                    dt = dt.AddSeconds(data.time);
                    timeLabel.text = dt.ToString("HH:mm");
                }
                    break;
                case GuildDataType.GuildInfo:
                {
                    UILabel contentLabel = wus.GetObj<UILabel>("content");
                    contentLabel.text = data.content;

                    GameObject bg = wus.GetObj<GameObject>("bg");
                    // The background is moved down by the label's scaled height, with a minimum of
                    // 38. A label 60 high puts it at -60, and a single short line at -38.
                    float height = contentLabel.relativeSize.y * contentLabel.transform.localScale.y;
                    if (height < 38f)
                    {
                        height = 38f;
                    }
                    Vector3 pos = bg.transform.localPosition;
                    bg.transform.localPosition = new Vector3(pos.x, -height, pos.z);
                }
                    break;
            }
        }
        for (int i = 0; i < m_guildListItem.Count; ++i)
        {
            m_guildListItem[i].SetActive(false);
        }
        //
        m_guildList.GetComponent<UITable>().Reposition();
        // The first scroll, or one requested from the ticker, waits 0.6 s and later refreshes wait
        // 0.1 s. The last row built becomes the scroll target, or null when there was no data.
        if (!m_scrollCameraGuildShowFlag || fromShortInfo)
        {
            m_scrollCameraGuildTimer = 0.6f;
        }
        else
        {
            m_scrollCameraGuildTimer = 0.1f;
        }
        m_scrollCameraGuildLastObject = go;
        m_scrollCameraGuildShow = show;
    }

    private void UpdateScrollCameraGuild()
    {
        // Clamps the wait to 1 s, then counts down only while the guild tab is visible or before
        // the first scroll has run. A scroll pending on a hidden tab waits until the tab is shown.
        if (m_scrollCameraGuildTimer > 1f)
        {
            m_scrollCameraGuildTimer = 1f;
        }
        if (m_scrollCameraGuildTimer > 0f)
        {
            if(m_guildTab.activeInHierarchy || !m_scrollCameraGuildShowFlag)
            {
                m_scrollCameraGuildTimer -= Time.deltaTime;

                if(m_scrollCameraGuildTimer <= 0f)
                {
                    ScrollGuildScrollListToEnd();
                }
            }
        }
    }

    private void ScrollGuildScrollListToEnd()
    {
        // The camera is turned on when the refresh asked for it to be shown, and always on the
        // first scroll.
        if (m_scrollCameraGuildShow || !m_scrollCameraGuildShowFlag)
        {
            m_guildCamera.gameObject.SetActive(true);
        }
        m_scrollCameraGuildShowFlag = true;
        if (m_scrollCameraGuildLastObject)
        {
            // A list up to 350 units tall has the camera placed far below its first row and pulled
            // back by ConstrainToBounds, with row colliders off. A taller list has the camera
            // placed on the last row and constrained, with colliders on.
            if (GetGuildTableTotalHeight() <= 350f)
            {
                Vector3 v = m_guildDataItems[0].transform.position;
                m_guildCamera.transform.position = new Vector3(v.x, v.y - 100000f, v.z);
                m_guildCamera.ConstrainToBounds(true);
                // diable collider
                for (int i = 0; i < m_guildDataItems.Count; ++i)
                {
                    m_guildDataItems[i].collider.enabled = false;
                }
            }
            else
            {
                Vector3 v = m_scrollCameraGuildLastObject.transform.position;
                m_guildCamera.transform.position = new Vector3(v.x, v.y, v.z);
                m_guildCamera.ConstrainToBounds(true);
                // enable collider
                for (int i = 0; i < m_guildDataItems.Count; ++i)
                {
                    m_guildDataItems[i].collider.enabled = true;
                }
            }
        }
        else
        {
            // With no rows, the camera goes back to its reset position.
            m_guildCamera.Reset();
        }
        // Clearing the timer, the show request and the target ends this scroll until the next
        // refresh sets them again.
        m_scrollCameraGuildTimer = 0f;
        m_scrollCameraGuildShow = false;
        m_scrollCameraGuildLastObject = null;
    }

    private float GetGuildTableTotalHeight()
    {
        float height = 0f;
        for (int i = 0; i < m_guildDataItems.Count; ++i)
        {
            // Adds up the widget bounds height of every row from the latest refresh.
            height += NGUIMath.CalculateRelativeWidgetBounds(m_guildDataItems[i].transform).size.y;
        }
        return height;
    }

    private void GuildAddFriend(string param)
    {
        // param is uuid|index from the add button. The request is sent, the row is found again by
        // its Item_{index} name, and its add button is hidden.
        string[] paramItems = param.Split('|');
        string uuid = paramItems[0];
        int itemIndex = int.Parse(paramItems[1]);
        NetworkFriend.AddFriend(uuid);
        Transform tmpTrans = m_guildList.transform.FindChild(string.Format("Item_{0:D3}", itemIndex));
        WalnutUiStructure wus =  tmpTrans.GetComponent<WalnutUiStructure>();
        wus.GetObj<UIButtonMessage>("addbutton").gameObject.SetActive(false);
    }

    private void GuildChatWithFriend(string param)
    {
        // param is uuid|name from the chat button. The member joins the open list and the whisper
        // tab opens on them; if the whisper tab is already shown, OnSelectWhisper returns early
        // and the lists are not redrawn.
        string[] paramItems = param.Split('|');
        string UUID = paramItems[0];
        string name = paramItems[1];

        AddToCurrentUUIDList(UUID, name);
        m_curUUID = UUID;
        m_curName = name;
        OnSelectWhisper();
    }
    #endregion
    #region Whisper page
    /// <summary>
    /// Show the prompt tag before Lord
    /// </summary>
    /// <param name="uuid"></param>
    /// <param name="isShow"></param>
    private void ShowLordChatListPrompt(string UUID, bool isShow)
    {
        // Finds the first active partner row whose select parameter contains the uuid and sets its
        // new-message marker. The match is a substring test on uuid|name|index.
        for (int i = 0; i < lordChatInstanceItems.Count; i++)
        {

            if (lordChatInstanceItems[i].activeInHierarchy && lordChatInstanceItems[i].GetComponent<UIButtonMessage>().strParam.Contains(UUID))
            {
                lordChatInstanceItems[i].transform.FindChild("New_Message").gameObject.SetActive(isShow);
                break;
            }
        }
    }

    /// <summary>
    /// Show the detailed UI (State 1)
    /// </summary>
    private void ShowWhisperTab()
    {
        // Hide short info UI
        m_uiShortInfo.SetActive(false);
        // Static UIs
        m_uiDetailedInfo.SetActive(true);
        // Hide other UIs
        m_gameInfoTab.SetActive(false);
        m_guildTab.SetActive(false);
        m_guildCamera.gameObject.SetActive(false);
        m_serverChatTab.SetActive(false);
        m_serverChatCamera.gameObject.SetActive(false);
        // Show chat area UIs
        m_whisperTab.SetActive(true);
        m_whisperCamera.gameObject.SetActive(true);
        // Opening the tab clears its marker. The name label and the invite and clear buttons stay
        // hidden until CheckWhisperTitle shows them for the open partner.
        m_whisperPrompt.SetActive(false);
        // No lord title, invite button, clear button
        m_labelLordName.gameObject.SetActive(false);
        m_buttonLordInvite.SetActive(false);
        m_buttonLordClear.SetActive(false);
        //
        m_checkboxWhisper.isChecked = true;
        // Show send message area
        ShowInputBox(true);
    }

    private void CheckWhisperTitle()
    {
        // Show Name
        if (string.IsNullOrEmpty(m_curName))
        {
            m_labelLordName.gameObject.SetActive(false);
        }
        else
        {
            m_labelLordName.text = m_curName;
            m_labelLordName.gameObject.SetActive(true);
        }
        // Show Invite and del
        if (string.IsNullOrEmpty(m_curUUID))
        {
            m_buttonLordInvite.SetActive(false);
            m_buttonLordClear.SetActive(false);
        }
        else
        {
            // Looks for the open partner in FriendLogic's list. A non-friend gets the invite
            // button, carrying its uuid for OnSendInviteRequest.
            bool isFriend = false;
            List<FriendInfo> fil = FriendLogic.m_friendInfoList;
            for (int i = 0; i < fil.Count; ++i)
            {
                if (fil[i].uuid.Equals(m_curUUID))
                {
                    isFriend = true;
                    m_buttonLordInvite.SetActive(false);
                    break;
                }
            }
            if (!isFriend)
            {
                m_buttonLordInvite.SetActive(true);
                m_buttonLordInvite.GetComponent<UIButtonMessage>().strParam = m_curUUID;
            }

            // The clear button stays hidden but still receives the uuid for OnClearWhisperHistory.
            m_buttonLordClear.SetActive(false); // default false
            m_buttonLordClear.GetComponent<UIButtonMessage>().strParam = m_curUUID;
        }
    }

    public void RefreshWhisperChatInfoList()
    {
        // Follows the same hidden-tab rule as the guild list: after the first pass, a hidden
        // whisper tab skips the rebuild.
        if (m_scrollCameraWhisperShowFlag && !m_whisperTab.activeInHierarchy)
        {
            return;
        }

        if (whisperTableScale == Vector3.zero)
        {
            whisperTableScale = m_whisperInfoList.transform.localScale;
        }

        float ratio = GlobalFunction.GetResolutionRatio();
        m_whisperInfoList.transform.localScale = whisperTableScale * ratio;
        CheckWhisperTitle();
        NetworkWhisper.WhisperData whisperData = null;
        // When there is no stored conversation for the open uuid, or the stored one is null, the
        // message list is hidden and nothing else is built, including the scroll step below.
        if (!NetworkWhisper.WhisperDataList.ContainsKey(m_curUUID) ||
            (NetworkWhisper.WhisperDataList.ContainsKey(m_curUUID) && NetworkWhisper.WhisperDataList[m_curUUID] == null))
        {
            m_whisperInfoList.SetActive(false);
            return;
        }
        whisperData = NetworkWhisper.WhisperDataList[m_curUUID];
        // Show
        m_whisperInfoList.SetActive(true);
        m_whisperInfoListItem.SetActive(true);
        // Turn off all
        for (int i = 0; i < whisperInstanceItems.Count; i++)
        {
            whisperInstanceItems[i].SetActive(false);
        }
        //
        List<string> contents = whisperData.contents;
        // contents, time and type are parallel lists read by one index. type decides whether each
        // row shows its Chat_Me half or its Chat_Other half.
        List<int> times = whisperData.time;
        List<int> types = whisperData.type;
        GameObject go = null;
        for (int i = 0; i < contents.Count; i++)
        {
            if (i < whisperInstanceItems.Count)
            {
                go = whisperInstanceItems[i];
                go.name = string.Format("{0}_{1}", m_whisperInfoListItem.name, times[i]);
                go.SetActive(true);
            }
            else
            {
                go = NGUITools.AddChild(m_whisperInfoList, m_whisperInfoListItem);
                go.name = string.Format("{0}_{1}", m_whisperInfoListItem.name, times[i]);
                whisperInstanceItems.Add(go);
            }
            if (go)
            {
                // Displayed as the culture's long time followed by its short date, from seconds
                // since the Unix epoch with no time zone applied.
                System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
                dt = dt.AddSeconds(times[i]);
                //
                GameObject goMe = go.transform.Find("Chat_Me").gameObject;
                GameObject goOther = go.transform.Find("Chat_Other").gameObject;

                if (types[i] == (int)NetworkWhisper.ChatType.Myself)
                {
                    // text
                    UILabel text = goMe.transform.Find("Label_Info_Me").GetComponent<UILabel>();
                    UILabel timeLable = goMe.transform.Find("Label_Time").GetComponent<UILabel>();
                    goMe.SetActive(true);
                    goOther.SetActive(false);
                    text.text = contents[i];
                    timeLable.text = dt.ToString("T") + " " + dt.ToString("d");
                }
                else if (types[i] == (int)NetworkWhisper.ChatType.Other)
                {
                    UILabel text = goOther.transform.Find("Label_Info_Other").GetComponent<UILabel>();
                    UILabel timeLable = goOther.transform.Find("Label_Time").GetComponent<UILabel>();
                    goMe.SetActive(false);
                    goOther.SetActive(true);
                    text.text = contents[i];
                    timeLable.text = dt.ToString("T") + " " + dt.ToString("d");
                }
            }
        }
        m_whisperInfoListItem.SetActive(false);
        UITable uitable = NGUITools.FindInParents<UITable>(m_whisperInfoListItem);
        // Colliders are set only when the rows sit under a UITable. Five or fewer messages leave
        // every collider off.
        if (uitable)
        {
            for (int i = 0; i < contents.Count; i++)
            {
                BoxCollider wc = whisperInstanceItems[i].GetComponent<BoxCollider>();
                // collider
                if (contents.Count <= 5)
                {
                    wc.enabled = false;
                }
                else
                {
                    wc.enabled = true;
                    GameObject goOther = whisperInstanceItems[i].transform.Find("Chat_Other").gameObject;
                    GameObject goMe = whisperInstanceItems[i].transform.Find("Chat_Me").gameObject;

                    UILabel label = null;
                    UILabel timeLabel = null;
                    if (goOther.activeInHierarchy)
                    {
                        label = goOther.transform.Find("Label_Info_Other").GetComponent<UILabel>();
                        timeLabel = goOther.transform.Find("Label_Time").GetComponent<UILabel>();
                    }
                    else
                    {
                        label = goMe.transform.Find("Label_Info_Me").GetComponent<UILabel>();
                        timeLabel = goMe.transform.Find("Label_Time").GetComponent<UILabel>();
                    }
                    float height = label.relativeSize.y * label.transform.localScale.y + timeLabel.relativeSize.y * timeLabel.transform.localScale.y;
                    height *= 5f;
                    float width = label.lineWidth;
                    Vector3 pos = whisperInstanceItems[i].transform.localPosition;
                    wc.center = new Vector3((width / 2f) - pos.x, pos.y / 2f, -1f);
                    wc.size = new Vector3(width, height, 0);
                }
            }
            uitable.Reposition();
        }
        // Automatically will drag to the bottom line if items more the container
        if (contents.Count <= 5)
        {
            // has small count
            Vector3 v = whisperInstanceItems[0].transform.position;
            // Five or fewer messages place the camera far below the first row, while more put it
            // on the last row built. ConstrainToBounds then pulls it back inside the content.
            m_whisperCamera.transform.position = new Vector3(v.x, v.y - 100000f, v.z);
            m_whisperCamera.ConstrainToBounds(true);
        }
        else
        {
            Vector3 v = go.transform.position;
            m_whisperCamera.transform.position = new Vector3(v.x, v.y, v.z);
            m_whisperCamera.ConstrainToBounds(true);
        }

        // The first pass runs again by name through Invoke 0.3 s later. The flag then stays true,
        // so this repeat happens only once.
        if (!m_scrollCameraWhisperShowFlag)
        {
            m_scrollCameraWhisperShowFlag = true;
            Invoke("RefreshWhisperChatInfoList", 0.3f);
        }
    }

    private IEnumerator ScrollPanelToEnd(UIDraggablePanel dp)
    {
        // Waits one frame so the grid layout is in place, then scrolls far in the negative
        // direction to reach the end and turns on restriction to the panel.
        yield return null;
        dp.Scroll(-10000);
        dp.restrictWithinPanel = true;
    }
    /// <summary>
    /// Change the Lord's online state
    /// </summary>
    public void ChangeChatLordOnlineState(string uuid, bool online)
    {
        // Updates only the cached entry, which matters for partners outside the friend and guild
        // lists. The row itself changes on the next RefreshLordChatList.
        for (int i=0;i<ChatLordList.Count;i++)
        {
            if(ChatLordList[i].uuid.Equals(uuid))
            {
                ChatLordList[i].online = online;
                break;
            }
        }
    }
    /// <summary>
    /// Refresh the lord chat list
    /// </summary>
    public void RefreshLordChatList()
    {
        // Builds only while the whisper tab is shown.
        if (!m_whisperTab.activeInHierarchy)
        {
            return;
        }

        // Show list
        m_lordChatListItem.SetActive(true);

        // Turn off all
        for (int i = 0; i < lordChatInstanceItems.Count; i++)
        {
            lordChatInstanceItems[i].SetActive(false);
        }
        // Rows follow the order of m_curUUIDList. Each open uuid takes its info from the friend
        // and guild list when present. Otherwise a new entry keeps the stored name, vipLevel -1,
        // and the online state cached in ChatLordList, defaulting to online.
        List<ChatFriendInfo> totalList = GetCurrentChatFriendInfoList();
        //
        List<ChatFriendInfo> chatCurrentInfoList = new List<ChatFriendInfo>();
        for (int i = 0; i < m_curUUIDList.Count; ++i)
        {
            bool find = false;
            for (int j = 0; j < totalList.Count; ++j)
            {
                if (totalList[j].uuid.Equals(m_curUUIDList[i]))
                {
                    chatCurrentInfoList.Add(totalList[j]);
                    find = true;
                    break;
                }
            }
            if (!find)
            {
                ChatFriendInfo info = new ChatFriendInfo();
                info.uuid = m_curUUIDList[i];
                info.nickname = m_curNameList[i];
                info.vipLevel = -1;
                info.online = true;
                //
                for (int k=0;k<ChatLordList.Count;k++)
                {
                    if(ChatLordList[k].uuid.Equals(m_curUUIDList[i]))
                    {
                        info.online = ChatLordList[k].online;
                        break;
                    }
                }
                chatCurrentInfoList.Add(info);
            }
        }
        //
        ChatLordList.Clear();
        ChatLordList.AddRange(chatCurrentInfoList.ToArray());
        // Start Loop to create
        GameObject go = null;
        for (int i = 0; i < chatCurrentInfoList.Count; i++)
        {
            // Row names use the position counted from the newest end, in two digits: with three
            // partners the newest row ends in _00 and the oldest in _02.
            int index = GetIndexFromCurrentUUIDList(chatCurrentInfoList[i].uuid);
            Debug.Log(chatCurrentInfoList[i].uuid + " index = " + index);
            if (i < lordChatInstanceItems.Count)
            {
                go = lordChatInstanceItems[i];
                go.name = string.Format("{0}_{1:D2}", m_lordChatListItem.name, index);
                go.SetActive(true);
            }
            else
            {
                go = NGUITools.AddChild(m_lordChatList, m_lordChatListItem);
                go.name = string.Format("{0}_{1:D2}", m_lordChatListItem.name, index);
                lordChatInstanceItems.Add(go);
            }
            if (go)
            {
                // VIP
                UILabel label_Vip = go.transform.Find("VIP").GetComponent<UILabel>();
                // vipLevel -1 shows a localized text instead of a VIP level.
                if (chatCurrentInfoList[i].vipLevel == -1)
                {
                    label_Vip.text = Global.GetString(19538);//the same lord
                }
                else
                {
                    label_Vip.text = GlobalFunction.GetVipLevelStr(chatCurrentInfoList[i].vipLevel);
                }
                // Name
                UILabel label_Name = go.transform.Find("Lord_Name").GetComponent<UILabel>();
                label_Name.text = chatCurrentInfoList[i].nickname;
                // click to select
                UIButtonMessage bm_Select = go.GetComponent<UIButtonMessage>();
                // The select parameter is uuid|name|row position for OnSelectLordChat, and the
                // close button gets the uuid for OnCloseLordChat.
                bm_Select.strParam = chatCurrentInfoList[i].uuid + "|" + chatCurrentInfoList[i].nickname + "|" + lordChatInstanceItems.IndexOf(go);
                // click to close
                UIButtonMessage bm_Close = go.transform.Find("Button_Close").GetComponent<UIButtonMessage>();
                bm_Close.strParam = chatCurrentInfoList[i].uuid;
                //
                GameObject go_Prompt = go.transform.Find("New_Message").gameObject;
                // Offline partners are grey with no effect, and online ones are white with an
                // outline.
                if (!chatCurrentInfoList[i].online)
                {
                    label_Name.color = GetColorOffline();
                    label_Name.effectStyle = UILabel.Effect.None;
                }
                else
                {
                    label_Name.color = Color.white;
                    label_Name.effectStyle = UILabel.Effect.Outline;
                }
                // prompt
                if (CheckMessageStatusNew(chatCurrentInfoList[i].uuid))
                {
                    go_Prompt.SetActive(true);
                }
                else
                {
                    go_Prompt.SetActive(false);
                }
                // select current
                if (chatCurrentInfoList[i].uuid.Equals(m_curUUID))
                {
                    // The open partner's row is checked, and its current nickname is written back
                    // to m_curName.
                    UICheckbox checkbox = go.GetComponent<UICheckbox>();
                    checkbox.isChecked = true;
                    m_curName = chatCurrentInfoList[i].nickname;
                }
            }
        }
        m_lordChatListItem.SetActive(false);
        //
        UIGrid uigrid = NGUITools.FindInParents<UIGrid>(m_lordChatListItem);
        if (uigrid)
        {
            uigrid.Reposition();
        }
        // Keeps the partner panel inside its bounds after rows were added or hidden.
        m_draggablePanelLord.RestrictWithinBounds(true);

    }

    public int IndexOfChatFriendInfo(List<ChatFriendInfo> list, string uuid)
    {
        // Linear search by uuid, returning -1 when the uuid is absent.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].uuid.Equals(uuid))
            {
                return i;
            }
        }
        return -1;
    }

    public void RefreshLordChooseList()
    {
        if (!m_lordChooseTab.activeInHierarchy)
        {
            return;
        }

        // Show list
        m_lordChooseListItem.SetActive(true);

        // Turn off all
        for (int i = 0; i < lordChooseInstanceItems.Count; i++)
        {
            lordChooseInstanceItems[i].SetActive(false);
        }
        //
        List<ChatFriendInfo> totalList = GetCurrentChatFriendInfoList(true);
        // Start Loop to create
        GameObject go = null;
        // Lists friends and guild members in the order sorted by GetCurrentChatFriendInfoList.
        // Rows are named only when first cloned, so reused rows keep the names they were created
        // with.
        for (int i = 0; i < totalList.Count; i++)
        {
            if (i < lordChooseInstanceItems.Count)
            {
                go = lordChooseInstanceItems[i];
                go.SetActive(true);
            }
            else
            {
                go = NGUITools.AddChild(m_lordChooseList, m_lordChooseListItem);
                go.name = string.Format("{0}_{1:D3}", m_lordChooseListItem.name, i);
                lordChooseInstanceItems.Add(go);
            }
            if (go)
            {
                // Name
                UILabel label_Name = go.transform.Find("Button/Label_Name").GetComponent<UILabel>();
                label_Name.text = totalList[i].nickname;
                // Button
                UIButtonMessage bm_Select = go.transform.Find("Button").GetComponent<UIButtonMessage>();
                bm_Select.strParam = totalList[i].uuid + "|" + totalList[i].nickname;
                bm_Select.enabled = true;
                // Guild
                Transform trans_Guild = go.transform.Find("Guild_Icon");
                // The guild marker is placed left of the name, offset by the text width plus 20.
                trans_Guild.localPosition = new Vector3(-label_Name.GetTextSize().x - 20, trans_Guild.localPosition.y, trans_Guild.localPosition.z);
                // Friends show no marker. Guild members who are not friends show the local
                // player's guild flag, or an empty flag name when the player has no guild.
                if (totalList[i].isFriend)
                {
                    trans_Guild.gameObject.SetActive(false);
                }
                else
                {
                    string flagName = string.Empty;
                    if (LobbyNetworkManager.playerGuild.HasGuild())
                    {
                        flagName = LobbyNetworkManager.serverGuildData.flag;
                    }
                    GlobalFunction.ChangeFlagIcon(trans_Guild.FindChild("Sprite").GetComponent<UISprite>(), trans_Guild.FindChild("Flag").GetComponent<UISprite>(), flagName);
                    trans_Guild.gameObject.SetActive(true);
                }
                // online
                if (!totalList[i].online)
                {
                    label_Name.color = GetColorOffline();
                    label_Name.effectStyle = UILabel.Effect.None;
                }
                else
                {
                    label_Name.color = GetColorOnline();
                    label_Name.effectStyle = UILabel.Effect.None;
                }
            }
        }
        m_lordChooseListItem.SetActive(false);
        //
        UIGrid uigrid = NGUITools.FindInParents<UIGrid>(m_lordChooseListItem);
        if (uigrid)
        {
            uigrid.Reposition();
        }
    }

    /// <summary>
    /// 聊天公告、好友聊天的完整在线名单
    /// </summary>
    private List<ChatFriendInfo> GetCurrentChatFriendInfoList(bool sortOnline = false)
    {
        //
        List<ChatFriendInfo> list = new List<ChatFriendInfo>();

        // get friend
        List<FriendInfo> friend = FriendLogic.m_friendInfoList;
        // Friends come first, in FriendLogic order, each with isFriend true and a sort key of (0
        // if online, 2 if offline) × 1000 plus its position.
        for (int i = 0; i < friend.Count; ++i)
        {
            ChatFriendInfo info = new ChatFriendInfo();
            info.uuid = friend[i].uuid;
            info.nickname = friend[i].nickname;
            info.online = friend[i].online;
            info.vipLevel = friend[i].vipLevel;
            info.isFriend = true;
            info.sort = (info.online ? 0 : 2) * 1000 + list.Count;//online优先
            int loc = IndexOfChatFriendInfo(list, info.uuid);
            if (loc == -1)
            {
                list.Add(info);
            }
            else
            {
                list[loc] = info;
            }
        }
        // get player
        if (LobbyNetworkManager.playerGuild.HasGuild())
        {
            // Guild members other than the local player are merged by uuid. A new member gets (1
            // or 3) × 1000 plus position, and a member already listed as a friend replaces that
            // entry with guild data and a friend key. Example: online friend A gets 0, offline
            // friend B 2001, online member C 1002 and offline member D 3003, which sort to A, C,
            // B, D.
            List<ServerGuildPlayerData> player = LobbyNetworkManager.serverGuildData.playerDataList;
            for (int i = 0; i < player.Count; ++i)
            {
                if (player[i].uuid.Equals(LobbyNetworkManager.playerInfo.GetUUID()))
                {
                }
                else
                {
                    ChatFriendInfo info = new ChatFriendInfo();
                    info.uuid = player[i].uuid;
                    info.nickname = player[i].name;
                    info.online = player[i].online;
                    info.vipLevel = player[i].vip;
                    //
                    int loc = IndexOfChatFriendInfo(list, info.uuid);
                    if (loc == -1)
                    {
                        info.isFriend = false;
                        info.sort = (info.online ? 1 : 3) * 1000 + list.Count;//online优先
                        list.Add(info);
                    }
                    else
                    {
                        info.isFriend = true;
                        info.sort = (info.online ? 0 : 2) * 1000 + list.Count;//online优先
                        list[loc] = info;
                    }
                }
            }
        }
        //在线为上
        if (sortOnline)
        {
            // Sorting happens only on request, as the chooser asks; RefreshLordChatList orders its
            // rows by the open list instead.
            list.Sort((i1, i2) => i1.sort.CompareTo(i2.sort));
        }
        //
        return list;
    }
    #endregion
    #region Server chat page
    /// <summary>
    /// Show the detailed UI (State 2)
    /// </summary>
    private void ShowServerChatTab()
    {
        // Hide short info UI
        m_uiShortInfo.SetActive(false);
        // Static UIs
        m_uiDetailedInfo.SetActive(true);
        // Hide guild UIs
        m_gameInfoTab.SetActive(false);
        m_whisperTab.SetActive(false);
        m_whisperCamera.gameObject.SetActive(false);
        m_guildTab.SetActive(false);
        m_guildCamera.gameObject.SetActive(false);
        // Show game info UIs
        m_serverChatTab.SetActive(true);
        m_serverChatCamera.gameObject.SetActive(true);
        m_checkboxServerChat.isChecked = true;
        // Show send message area
        ShowInputBox(true);
    }

    private void AddServerChatData(ServerChatData data)
    {
        // Same rule as AddGuildData, with a limit of ServerChatMsgMaxLength: duplicates are
        // skipped, and the 31st add leaves entries 2 to 31.
        for (int i = 0; i < m_serverChatData.Count; ++i)
        {
            if (m_serverChatData[i].Equals(data))
            {
                return;
            }
        }
        m_serverChatData.Add(data);
        if (m_serverChatData.Count > ServerChatMsgMaxLength)
        {
            for (int i = 0; i < (m_serverChatData.Count - ServerChatMsgMaxLength); ++i)
            {
                m_serverChatData.RemoveAt(0);
            }
        }
    }

    public void AddServerChatInfo(string content)
    {
        // System lines have no uuid, time 0 and no name, so the same text added again is dropped
        // as a duplicate while the earlier line is still stored.
        ServerChatData data = new ServerChatData();
        data.type = ServerChatDataType.ServerChatInfo;
        data.content = content;
        AddServerChatData(data);
        //
        RefreshServerChatList(false, false);
    }

    public void AddServerChat(int time, string content, int vip, int icon, string name, string uuid, bool isExtraEnemy = false)
    {
        ServerChatData data = new ServerChatData();
        // The sender's uuid decides between MyselfChat and OthersChat, and isExtraEnemy overrides
        // both.
        if (uuid.Equals(LobbyNetworkManager.playerInfo.GetUUID()))
        {
            data.type = ServerChatDataType.MyselfChat;
        }
        else
        {
            data.type = ServerChatDataType.OthersChat;
        }
        if (isExtraEnemy)
        {
            data.type = ServerChatDataType.ExtraEnemy;
        }
        data.time = time;
        data.content = content;
        data.vip = vip;
        data.icon = icon;
        data.name = name;
        data.uuid = uuid;
        //
        AddServerChatData(data);
        // Only other players' messages reach the ticker, added through Active.
        if (!uuid.Equals(LobbyNetworkManager.playerInfo.GetUUID()))
        {
            Active.AddToMessageQueue(CheckType.ServerChat, uuid, content, name);
        }
        //
        RefreshServerChatList(false, false);
    }

    public void BatchAddServerChat(ISFSArray msgArray)
    {
        if (msgArray != null)
        {
            // Each element is an SFS object with time, msg, vip, icon, name and uuid. Every
            // message goes through AddServerChat on Active, so each is also queued on the ticker
            // and each rebuilds the list.
            int count = msgArray.Size();
            for (int i = 0; i < count; ++i)
            {
                ISFSObject dt = msgArray.GetSFSObject(i);
                Active.AddServerChat(dt.GetInt("time"), dt.GetUtfString("msg"), dt.GetInt("vip"), dt.GetInt("icon"), dt.GetUtfString("name"), dt.GetUtfString("uuid"), false);
            }
        }
    }
    private void AddServerChatTiming()
    {
        // Takes the first cached message, adds it like any other, and removes it from the cache,
        // one message per call.
        if (cacheServerChatMsgArray != null && cacheServerChatMsgArray.Size() > 0)
        {
            ISFSObject dt = cacheServerChatMsgArray.GetSFSObject(0);
            AddServerChat(dt.GetInt("time"), dt.GetUtfString("msg"), dt.GetInt("vip"), dt.GetInt("icon"), dt.GetUtfString("name"), dt.GetUtfString("uuid"), false);
            cacheServerChatMsgArray.RemoveElementAt(0);
        }
    }

    private void SetRefeshServerChatTime()
    {
        // Spreads the last poll interval over the number of messages taken per poll.
        m_refreshServerChatTime = getServerChatInterval / receiveServerChatOneTime;
    }

    public void AddServerChatDropEquipInfo(ISFSObject dt)
    {
        // Reads the time and the dropEquip object, which holds the player uuid, name, drop type
        // and equipment, then builds a localized sentence whose shape depends on the drop type.
        int time = dt.GetInt(@"time");
        ISFSObject subObj = dt.GetSFSObject(@"dropEquip");
        //
        ServerChatData data = new ServerChatData();
        data.type = ServerChatDataType.DropEquip;
        data.time = time;
        data.uuid = subObj.GetUtfString(@"playerUUID");
        data.name = subObj.GetUtfString(@"playerName");
        data.dropType = (ChatMsgDropType)(subObj.GetInt(@"dropType"));
        //
        EquipItem equipItem = new EquipItem();
        equipItem.FromSFSObject(subObj.GetSFSObject(@"equipItem"));
        data.equipItem = equipItem;
        //
        string equipName = string.Empty;
        // The item name is coloured by the item's rank, without brackets. It stays empty when no
        // item row matches the id.
        string equipString = UIEquipment.GetEquipColorHexByRank(equipItem.rank);
        if (data.equipItem != null)
        {
            VelbeRio.Table.Tab_Item tmpItem = VelbeRio.Table.TableManager.GetItemByID(data.equipItem.id);
            if (tmpItem != null)
            {
                equipName = MakeColorText(equipString, Global.GetString(tmpItem.Name));
            }
        }
        // Boss_PVE uses the map atlas name from pveAtlasId. The other boss kinds pick a kind
        // string and the boss name from bossUnitId, and the chest kinds pick a source string and
        // share one format. A missing key or table row leaves that part empty, and a drop type
        // outside these cases leaves the content empty.
        switch (data.dropType)
        {
            case ChatMsgDropType.Boss_PVE:
            {
                string mapAtlasName = string.Empty;
                if (subObj.ContainsKey(@"pveAtlasId"))
                {
                    VelbeRio.Table.Tab_MapAtlas mapAtlas = VelbeRio.Table.TableManager.GetMapAtlasByID(subObj.GetInt(@"pveAtlasId"));
                    if (mapAtlas != null)
                    {
                        mapAtlasName = Global.GetString(mapAtlas.Name);
                    }
                }
                data.content = string.Format(Global.GetString(19542), data.name, mapAtlasName, equipName);
            }
                break;
            case ChatMsgDropType.Boss_ExtraEnemy:
            case ChatMsgDropType.Boss_NVN:
            case ChatMsgDropType.Boss_Tower:
            case ChatMsgDropType.Boss_Rush:
            {
                string monsterType = string.Empty;
                if (data.dropType == ChatMsgDropType.Boss_NVN)
                {
                    monsterType = Global.GetString(19543);
                }
                else if (data.dropType == ChatMsgDropType.Boss_ExtraEnemy)
                {
                    monsterType = Global.GetString(19544);
                }
                else if (data.dropType == ChatMsgDropType.Boss_Tower)
                {
                    monsterType = Global.GetString(19546);
                }
                else if (data.dropType == ChatMsgDropType.Boss_Rush)
                {
                    monsterType = Global.GetString(19547);
                }
                string bossName = string.Empty;
                if (subObj.ContainsKey(@"bossUnitId"))
                {
                    VelbeRio.Table.Tab_UnitAttribute boss = VelbeRio.Table.TableManager.GetUnitAttributeByID(subObj.GetInt(@"bossUnitId"));
                    if (boss != null)
                    {
                        bossName = Global.GetString(boss.DisplayName);
                    }
                }
                data.content = string.Format(Global.GetString(19541), data.name, monsterType, bossName, equipName);
            }
                break;
            case ChatMsgDropType.Chest_Raid:
            {
                string getType = Global.GetString(19545);
                data.content = string.Format(Global.GetString(19540), data.name, getType, equipName);
            }
                break;
            case ChatMsgDropType.Chest_Tower:
            {
                string getType = Global.GetString(19546);
                data.content = string.Format(Global.GetString(19540), data.name, getType, equipName);
            }
                break;
            case ChatMsgDropType.Chest_Gacha_Bronze:
            {
                string getType = Global.GetString(19548);
                data.content = string.Format(Global.GetString(19540), data.name, getType, equipName);
            }
                break;

            case ChatMsgDropType.Chest_Gacha_Silver:
            {
                string getType = Global.GetString(19550);
                data.content = string.Format(Global.GetString(19540), data.name, getType, equipName);
            }
                break;
            case ChatMsgDropType.Chest_Gacha_Gold:
            {
                string getType = Global.GetString(19551);
                data.content = string.Format(Global.GetString(19540), data.name, getType, equipName);
            }
                break;
        }
        //
        AddServerChatData(data);
        //message queue
        string strAddition = data.content;
        // For the ticker, every occurrence of the player's name is cut from the text and the name
        // is passed separately with the DropEquipInfo marker. Content such as Ann found X becomes
        // " found X", with Ann given as the name.
        if (!string.IsNullOrEmpty(data.name))
        {
            strAddition = data.content.Replace(data.name, string.Empty);
        } 
        //
        Active.AddToMessageQueue(CheckType.ServerChat, DropEquipInfo, strAddition, data.name);//添加至公告栏
        //
        RefreshServerChatList(false, false);
    }

    public void RefreshServerChatList(bool show, bool fromShortInfo)
    {
        // Uses the same pooling, hidden-tab rule and scroll timing as RefreshGuildChatInfoList,
        // keyed by ServerChatDataType.
        if (m_scrollCameraServerChatShowFlag && !m_serverChatTab.activeInHierarchy)
        {
            return;
        }

        if (serverChatTableScale == Vector3.zero)
        {
            serverChatTableScale = m_serverChatList.transform.localScale;
        }

        float ratio = GlobalFunction.GetResolutionRatio();
        m_serverChatList.transform.localScale = serverChatTableScale * ratio;

        for (int i = 0; i < m_serverChatListRuntimeItems.Length; ++i)
        {
            m_serverChatListItem[i].SetActive(true);
            if (m_serverChatListRuntimeItems[i] == null)
            {
                m_serverChatListRuntimeItems[i] = new List<GameObject>();
            }
            else
            {
                for (int j = 0; j < m_serverChatListRuntimeItems[i].Count; ++j)
                {
                    m_serverChatListRuntimeItems[i][j].SetActive(false);
                }
            }
        }
        int[] createItemIndexArray = new int[(int)ServerChatDataType.Length];
        GameObject go = null;
        m_serverChatDataItems.Clear();
        for (int i = 0; i < m_serverChatData.Count; ++i)
        {
            int dataType = (int)m_serverChatData[i].type;
            if (createItemIndexArray[dataType] < m_serverChatListRuntimeItems[dataType].Count)
            {
                go = m_serverChatListRuntimeItems[dataType][createItemIndexArray[dataType]];
                go.SetActive(true);
            }
            else
            {
                go = NGUITools.AddChild(m_serverChatList, m_serverChatListItem[dataType]);
                m_serverChatListRuntimeItems[dataType].Add(go);
            }
            createItemIndexArray[dataType]++;
            m_serverChatDataItems.Add(go);
            // Names take the form Item_005_1, meaning data index 5 and type 1.
            // RefreshServerChatOther stores this name in the add button, and ServerChatAddFriend
            // looks the row up by it.
            go.name = string.Format("Item_{0:D3}_{1}", i, dataType);

            ServerChatData data = m_serverChatData[i];
            WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
            switch ((ServerChatDataType)dataType)
            {
                case ServerChatDataType.MyselfChat:
                {
                    RefreshServerChatMyself(wus, data);
                }
                    break;
                case ServerChatDataType.OthersChat:
                {
                    RefreshServerChatOther(wus, data, go);
                }
                    break;
                case ServerChatDataType.ServerChatInfo:
                {
                    RefreshServerChatServerInfo(wus, data);
                }
                    break;
                case ServerChatDataType.ExtraEnemy:
                {
                    RefreshServerChatExtraEnemy(wus, data);
                }
                    break;
                case ServerChatDataType.DropEquip:
                {
                    RefreshServerChatDropEquip(wus, data);
                }
                    break;
            }
        }
        for (int i = 0; i < m_serverChatListItem.Count; ++i)
        {
            m_serverChatListItem[i].SetActive(false);
        }
        //
        m_serverChatList.GetComponent<UITable>().Reposition();
        // The first scroll, or one requested from the ticker, waits 0.6 s, and later refreshes 0.1
        // s. The last row built becomes the scroll target.
        if (!m_scrollCameraServerChatShowFlag || fromShortInfo)
        {
            m_scrollCameraServerChatTimer = 0.6f;
        }
        else
        {
            m_scrollCameraServerChatTimer = 0.1f;
        }
        m_scrollCameraServerChatLastObject = go;
        m_scrollCameraServerChatShow = show;
    }

    private void RefreshServerChatMyself(WalnutUiStructure wus, ServerChatData data)
    {
        if (wus != null && data != null)
        {
            UISprite iconSprite = wus.GetObj<UISprite>("icon");
            int id = GlobalFunction.GetLordPotraitId(data.icon);
            if (id > 0)
            {
                GlobalFunction.ChangeSpriteAtlas(iconSprite, id);
            }

            UILabel vipLabel = wus.GetObj<UILabel>("vip");
            // The player's own rows show a localized label where other rows show the sender's
            // name.
            vipLabel.text = GlobalFunction.GetVipLevelStr(data.vip) + " " + MakeColorText("FFFFFF", Global.GetString(19502));

            UISprite vipIcon = wus.GetObj<UISprite>("vipIcon");
            // Without VIP the icon is hidden and the label moves to the icon's x position.
            vipIcon.gameObject.SetActive(data.vip > 0);
            if (data.vip <= 0)
            {
                Vector3 pos = vipLabel.transform.localPosition;
                vipLabel.transform.localPosition = new Vector3(vipIcon.transform.localPosition.x, pos.y, pos.z);
            }

            UILabel contentLabel = wus.GetObj<UILabel>("content");
            contentLabel.text = data.content;

            UILabel timeLabel = wus.GetObj<UILabel>("time");
            System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(data.time);
            timeLabel.text = dt.ToString("HH:mm");

            UIButtonMessage headButton = wus.GetObj<UIButtonMessage>("headButton");
            // The head button names ShowLordInfo, the handler further down, with the uuid as its
            // parameter.
            headButton.functionName = "ShowLordInfo";
            headButton.strParam = data.uuid;
        }
    }

    private void RefreshServerChatOther(WalnutUiStructure wus, ServerChatData data, GameObject go)
    {
        if (wus != null && data != null)
        {
            UISprite iconSprite = wus.GetObj<UISprite>("icon");
            int id = GlobalFunction.GetLordPotraitId(data.icon);
            if (id > 0)
            {
                GlobalFunction.ChangeSpriteAtlas(iconSprite, id);
            }

            UILabel vipLabel = wus.GetObj<UILabel>("vip");
            vipLabel.text = GlobalFunction.GetVipLevelStr(data.vip) + " " + MakeColorText("FFFFFF", data.name);

            UISprite vipIcon = wus.GetObj<UISprite>("vipIcon");
            vipIcon.gameObject.SetActive(data.vip > 0);
            if (data.vip <= 0)
            {
                Vector3 pos = vipLabel.transform.localPosition;
                vipLabel.transform.localPosition = new Vector3(vipIcon.transform.localPosition.x, pos.y, pos.z);
            }

            UILabel contentLabel = wus.GetObj<UILabel>("content");
            contentLabel.text = data.content;

            UILabel timeLabel = wus.GetObj<UILabel>("time");
            System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(data.time);
            timeLabel.text = dt.ToString("HH:mm");

            UILabel nameLabel = wus.GetObj<UILabel>("name");
            nameLabel.text = string.Empty;

            UIButtonMessage chatButton = wus.GetObj<UIButtonMessage>("chatbutton");
            chatButton.strParam = data.uuid + "|" + data.name;

            // Non-friends get an add button carrying uuid|row name, which ServerChatAddFriend
            // splits.
            UIButtonMessage addButton = wus.GetObj<UIButtonMessage>("addbutton");
            if (!FriendLogic.IsFriend(data.uuid))
            {
                addButton.gameObject.SetActive(true);
                addButton.strParam = data.uuid + "|" + go.name;
            }
            else
            {
                addButton.gameObject.SetActive(false);
            }

            UIButtonMessage headButton = wus.GetObj<UIButtonMessage>("headButton");
            headButton.functionName = "ShowLordInfo";
            headButton.strParam = data.uuid;
        }
    }

    private void RefreshServerChatServerInfo(WalnutUiStructure wus, ServerChatData data)
    {
        if (wus != null && data != null)
        {
            UILabel content = wus.GetObj<UILabel>("content");
            content.text = data.content;

            GameObject bg = wus.GetObj<GameObject>("bg");
            // The background sits at the content's scaled height below the row, with a minimum of
            // 38, as for guild info lines.
            float height = content.relativeSize.y * content.transform.localScale.y;
            if (height < 38f)
            {
                height = 38f;
            }
            Vector3 pos = bg.transform.localPosition;
            bg.transform.localPosition = new Vector3(pos.x, -height, pos.z);
        }
    }

    private void RefreshServerChatExtraEnemy(WalnutUiStructure wus, ServerChatData data)
    {
        if (wus != null && data != null)
        {
            UILabel content = wus.GetObj<UILabel>("content");
            content.text = data.content;

            GameObject icon = wus.GetObj<GameObject>("icon");
            // Unlike the guild extra enemy row, the icon is always shown here.
            icon.SetActive(true);

            UILabel timeLabel = wus.GetObj<UILabel>("time");
            System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(data.time);
            timeLabel.text = dt.ToString("HH:mm");
        }
    }

    private void RefreshServerChatDropEquip(WalnutUiStructure wus, ServerChatData data)
    {
        if (wus != null && data != null)
        {
            UILabel timeLabel = wus.GetObj<UILabel>("time");
            UILabel content = wus.GetObj<UILabel>("content");
            GameObject icon = wus.GetObj<GameObject>("icon");
            UIButtonMessage equipButton = wus.GetObj<UIButtonMessage>("equipButton");
            UISprite equipIcon = wus.GetObj<UISprite>("equipIcon");
            UISprite equipFrame = wus.GetObj<UISprite>("equipFrame");
            // Hides every drop source child under icon, then shows the one named after the drop
            // type, if the row has one.
            NGUITools.SetActiveChildren(icon, false);
            GameObject setTypeBg = wus.GetObj<GameObject>(data.dropType.ToString());
            if (setTypeBg != null)
            {
                NGUITools.SetActive(setTypeBg, true);
            }
            if (data.equipItem != null)
            {
                VelbeRio.Table.Tab_Item tmpItem = VelbeRio.Table.TableManager.GetItemByID(data.equipItem.id);
                if (tmpItem != null)
                {
                    // Sets the item icon, colours the frame by rank, points the button at
                    // ShowEquip with the equipment uuid, and fades the button in when it has a
                    // TweenAlpha.
                    GlobalFunction.ChangeSpriteAtlas(equipIcon, tmpItem.HaveIcon);
                    equipFrame.color = UIEquipment.GetEquipColorByRank(data.equipItem.rank);
                    equipButton.functionName = "ShowEquip";
                    equipButton.strParam = data.equipItem.equipUuid;
                    TweenAlpha ta = equipButton.gameObject.GetComponent<TweenAlpha>();
                    if (ta)
                    {
                        ta.FadeIn();
                    }
                }
            }
            content.text = data.content;
            System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(data.time);
            timeLabel.text = dt.ToString("HH:mm");
        }
    }

    private void UpdateScrollCameraServerChat()
    {
        // Clamps the wait to 1 s and counts down only while the tab is visible or before the first
        // scroll has run.
        if (m_scrollCameraServerChatTimer > 1f)
        {
            m_scrollCameraServerChatTimer = 1f;
        }
        if (m_scrollCameraServerChatTimer > 0f)
        {
            if (m_serverChatTab.activeInHierarchy || !m_scrollCameraServerChatShowFlag)
            {
                m_scrollCameraServerChatTimer -= Time.deltaTime;

                if (m_scrollCameraServerChatTimer <= 0f)
                {
                    ScrollServerChatScrollListToEnd();
                }
            }
        }
    }

    private void ScrollServerChatScrollListToEnd()
    {
        if (m_scrollCameraServerChatShow || !m_scrollCameraServerChatShowFlag)
        {
            m_serverChatCamera.gameObject.SetActive(true);
        }
        // Remove server info of first time
        if (!m_scrollCameraServerChatShowFlag
            && m_serverChatData.Count > 0
            && m_serverChatData[0].type == ServerChatDataType.ServerChatInfo)
        {
            // On the first scroll, the leading system line is removed from the data and every
            // pooled row is hidden. The rows are rebuilt by the next RefreshServerChatList.
            m_serverChatData.RemoveAt(0);
            for (int i = 0; i < m_serverChatListRuntimeItems.Length; ++i)
            {
                if (m_serverChatListRuntimeItems[i] == null)
                {
                    m_serverChatListRuntimeItems[i] = new List<GameObject>();
                }
                else
                {
                    for (int j = 0; j < m_serverChatListRuntimeItems[i].Count; ++j)
                    {
                        m_serverChatListRuntimeItems[i][j].SetActive(false);
                    }
                }
            }
        }
        m_scrollCameraServerChatShowFlag = true;
        if (m_scrollCameraServerChatLastObject)
        {
            // A list up to 350 units tall has the camera placed far below its first row and
            // constrained, with colliders off. A taller list centres the camera on the last row,
            // with colliders on.
            if (GetServerChatTableTotalHeight() <= 350f)
            {
                Vector3 v = m_serverChatDataItems[0].transform.position;
                m_serverChatCamera.transform.position = new Vector3(v.x, v.y - 100000f, v.z);
                m_serverChatCamera.ConstrainToBounds(true);
                // diable collider
                for (int i = 0; i < m_serverChatDataItems.Count; ++i)
                {
                    m_serverChatDataItems[i].collider.enabled = false;
                }
            }
            else
            {
                Vector3 v = m_scrollCameraServerChatLastObject.transform.position;
                m_serverChatCamera.transform.position = new Vector3(v.x, v.y, v.z);
                m_serverChatCamera.ConstrainToBounds(true);
                // enable collider
                for (int i = 0; i < m_serverChatDataItems.Count; ++i)
                {
                    m_serverChatDataItems[i].collider.enabled = true;
                }
            }
        }
        else
        {
            m_serverChatCamera.Reset();
        }
        m_scrollCameraServerChatTimer = 0f;
        m_scrollCameraServerChatShow = false;
        m_scrollCameraServerChatLastObject = null;
    }

    private float GetServerChatTableTotalHeight()
    {
        float height = 0f;
        for (int i = 0; i < m_serverChatDataItems.Count; ++i)
        {
            // Adds up the widget bounds height of every row from the latest refresh.
            height += NGUIMath.CalculateRelativeWidgetBounds(m_serverChatDataItems[i].transform).size.y;
        }
        return height;
    }

    private void UpdateServerChatTimer()
    {
        if (m_serverChatTimer > 0f)
        {
            // Counts down and snaps to zero, which is the value OnSendChatMessage tests.
            m_serverChatTimer -= Time.deltaTime;

            if (m_serverChatTimer <= 0f)
            {
                m_serverChatTimer = 0;
            }
        }
    }

    private void ServerChatAddFriend(string param)
    {
        // param is uuid|row name from the add button. The request is sent, and that row's add
        // button is hidden.
        string[] paramItems = param.Split('|');
        string uuid = paramItems[0];
        string go_name = paramItems[1];
        NetworkFriend.AddFriend(uuid);
        Transform tmpTrans = m_serverChatList.transform.FindChild(go_name);
        WalnutUiStructure wus = tmpTrans.GetComponent<WalnutUiStructure>();
        wus.GetObj<UIButtonMessage>("addbutton").gameObject.SetActive(false);
    }

    private void ShowLordInfo(string uuid)
    {
        // Target of the head buttons: shows the lord info view for the uuid.
        GlobalFunction.ShowLordInfo(uuid);
    }

    private void ShowEquip(string equipUuid)
    {
        // Finds the first stored drop whose equipment uuid matches and passes its item to the
        // equipment tips panel, if that panel is active.
        for (int i = 0; i < m_serverChatData.Count; ++i)
        {
            if (m_serverChatData[i] != null && m_serverChatData[i].equipItem != null && m_serverChatData[i].equipItem.equipUuid == equipUuid)
            {
                if (UIEquipTips.Active)
                {
                    UIEquipTips.Active.ShowEquip(m_serverChatData[i].equipItem);
                }
                break;
            }
        }
    }
    #endregion
}
