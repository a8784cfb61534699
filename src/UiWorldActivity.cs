/*
 * Drives an activity window: a row of tabs for server-supplied activities, one detail panel per
 * activity type, a reward-preview popup, and header counters for gift reminders and premium
 * currency. InitUIData calls InitUI, which refreshes the counters and builds the tabs through
 * RefreshActivityList; that selects the first visible tab and opens its panel through
 * OpenActivityPanel. Every frame, Update advances a one-second timer per panel, and each timer
 * calls a Refresh…CD method that finds the activity's phase through RefreshSpecificActivityCD.
 * When the phase differs from the stored lastState flags, the CD method rebuilds or relights the
 * tabs. curActivityShowType records the open panel, and the reward grids reuse cached cloned cells
 * instead of creating new ones each time.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

/// <summary>
/// Button callbacks in this class, including private ones, are reached by name:
/// UIButtonMessage.functionName strings set below (such as "OnOpenShopHC" or "GetHcNumPackage")
/// must match a method name exactly, or the tap does nothing.
/// </summary>
public class UiWorldActivity : UIControl
{
    /// <summary>
    /// Static handle to the live instance, assigned in Awake; CanShowChannel reads it, and other
    /// code can reach the window through it.
    /// </summary>
    public static UiWorldActivity Active;

    /// <summary>
    /// UI分类显示
    /// </summary>
    public GameObject Common;			// 固定不动的UI，包含“更多活动”、“商城”
    /// <summary>
    /// Popup holding the reward preview grid; OpenPreviewRewardPanel activates it and
    /// ClosePreviewRewardPanel hides it.
    /// </summary>
    public GameObject Preview;
    public GameObject Warning;
    public GameObject Activity;
    /// <summary>
    /// Chooses how FormatLeftTime wraps a remaining-time string: a "starts in" format, an "ends in"
    /// format, or a fixed text that drops the time altogether.
    /// </summary>
    private enum LeftTimeType
    {
        ReadyToOpen = 0,
        ReadyToClose = 1,
        ReadyToCloseHideTime = 2
    }
    /// <summary>
    /// Set by each Open…Panel method and reset to None by CloseUI. It lets a repeated tap on the
    /// open tab skip rebuilding the panel, and it lets RefreshActivityList see whether an activity
    /// that just ended is the one on screen.
    /// </summary>
    public Global.ActivityShowType curActivityShowType;			// 当前选中的活动

    /// <summary>
    /// 固定UI的各个选项
    /// </summary>
    public UILabel CommonTitleLabel;
    public GameObject CommonPackageReminderObj;		// 礼包数量提示图标
    public UILabel CommonPackageReminderLabel;		// 礼包数量提示文字
    public UILabel CommonHcNumLabel;				// 钻石数量

    /// <summary>
    /// 预览奖励面板
    /// </summary>
    public GameObject PreviewRewardGrid;				// 奖励列表
    /// <summary>
    /// Template cell cloned for each preview reward; it is active only while clones are made.
    /// </summary>
    public GameObject PreviewRewardGridItem;			// 奖励列表center on

    /// <summary>
    /// 确认面板
    /// </summary>
    public GameObject WarningResourceGrid;			// 资源列表
    /// <summary>
    /// Template cells for the confirmation panel; they keep the scene references even though this
    /// class does not fill them.
    /// </summary>
    public GameObject WarningResourceGridItem1;		// 不带倍率资源
    public GameObject WarningResourceGridItem2;		// 带倍率资源（联盟碎片兑换）
    public GameObject WarningButtonGrid;				// 按钮列表
    public GameObject WarningButtonYes;				// 是
    public GameObject WarningButtonNo;				// 否

    /// <summary>
    /// 活动列表
    /// </summary>
    public UIDraggablePanel ActivityListDraggablePanel;	// 拖动面板
    public GameObject ActivityListGrid;				// 活动列表
    public GameObject ActivityInfoList;				// 活动详情列表
    public GameObject ActivityListLeftArrow;			// 列表左侧箭头
    public GameObject ActivityListRightArrow;			// 列表右侧箭头

    /// <summary>
    /// Activities returned by GetShowActivitiesByUnique and sorted by
    /// CompareUniqueShowActivityByStartTime. It stays null until RefreshActivityList first runs,
    /// and GetActivityByShowType searches it.
    /// </summary>
    private List<ServerActivity> showActivities;		// 当前显示的活动（当前时间活动显示并在有效期内）
    /// <summary>
    /// Server-time snapshot taken in RefreshActivityList just before sorting. A Comparison delegate
    /// cannot take extra arguments, so the comparer reads the time here, and every comparison in
    /// one sort uses the same instant.
    /// </summary>
    private int compareCurTime;						// 用于比较活动是否已过开始时间的值

    /// <summary>
    /// 首充面板
    /// </summary>
    public GameObject ActivityPanel_FirstCharge;
    /// <summary>
    /// Per-panel refresh timers count down by Time.deltaTime; when one reaches zero it resets to 1
    /// and runs its refresh. Open…Panel methods set their timer to 0, so the panel's countdown is
    /// filled on the very next frame instead of up to a second later.
    /// </summary>
    private float intervalCommonPackageNum = 1f;		// 礼包数量刷新间隔
    private float intervalCommonHcNum = 1f;			// 钻石数量刷新间隔
    /// <summary>
    /// Pool of cloned preview cells, reused by index across refreshes; cells are hidden when not
    /// needed, never destroyed.
    /// </summary>
    private List<GameObject> m_previewRewardGridItems = new List<GameObject>();	// 奖励道具缓存
    private float intervalFirstCharge = 1f;			// 首充刷新间隔

    /// <summary>
    /// 军团建设面板
    /// </summary>
    public GameObject ActivityPanel_SlogenExchange;
    public UILabel firstChargeDescLabel;
    public UILabel firstChargeTimeLabel;
    public UILabel firstChargeCloseLabel;
    public UIButtonMessage firstChargeGoButton;
    public GameObject slogenRewardGridObj;
    public GameObject slogenRewardGridItemObj;
    public UIDraggablePanel slogeneRewardDraggablePanel;
    public UILabel slogenDescLabel;
    public UILabel slogenTimeLabel;
    public UIButtonMessage slogenGoButton;
    /// <summary>
    /// Pool of cloned reward cells for the legion-construction panel; RefreshRewardGrid reuses and
    /// extends it.
    /// </summary>
    private List<GameObject> m_slogenGridItems = new List<GameObject>();
    private float intervalSlogenExchange = 1f;			// 军团建设刷新间隔
    /// <summary>
    /// Edge-detection flags: each tick compares the new phase with these and acts only on a
    /// false-to-true change. They start true, so a phase the activity is already in on the first
    /// tick does not count as a change. The window reacts only to phases entered while it is
    /// running.
    /// </summary>
    private bool lastStateSlogenExchange1 = true;		// 上次开放状态
    private bool lastStateSlogenExchange2 = true;		// 上次解锁状态
    private bool lastStateSlogenExchange3 = true;		// 上次提示状态

    /// <summary>
    /// 钻石优惠面板
    /// </summary>
    public GameObject ActivityPanel_HcBuy;
    public UILabel hcBuyDescLabel;
    public UILabel hcBuyTimeLabel;
    public UIButtonMessage hcBuyGoButton;
    private float intervalHcBuy = 1f;					// 钻石优惠刷新间隔
    /// <summary>
    /// Same start-true edge flags as the legion-construction set, used by RefreshHcBuyCD.
    /// </summary>
    private bool lastStateHcBuy1 = true;				// 上次开放状态
    private bool lastStateHcBuy2 = true;				// 上次解锁状态
    private bool lastStateHcBuy3 = true;				// 上次提示状态

    /// <summary>
    /// 钻石兑换面板
    /// </summary>
    public GameObject ActivityPanel_HcExchange;
    public UILabel hcExchangeDescLabel;
    public UILabel hcExchangeTimeLabel;
    public UIButtonMessage hcExchangeGoButton;
    private float intervalHcExchange = 1f;				// 钻石兑换刷新间隔
    /// <summary>
    /// Edge flags for RefreshHcExchangeCD; they start true for the same first-tick reason.
    /// </summary>
    private bool lastStateHcExchange1 = true;			// 上次开放状态
    private bool lastStateHcExchange2 = true;			// 上次解锁状态
    private bool lastStateHcExchange3 = true;			// 上次提示状态

    /// <summary>
    /// 每日登陆面板
    /// </summary>
    public GameObject ActivityPanel_OnlineReward;
    public GameObject onlineRewardGridObj;
    public UILabel onlineRewardDescLabel;
    public UILabel onlineRewardTimeLabel;
    public GameObject onlineRewardHcNumPanel;
    public UILabel onlineRewardHcNumLabel;
    public UIButtonMessage onlineRewardHcNumButton;
    private float intervalOnlineReward = 1f;			// 每日签到刷新间隔
    /// <summary>
    /// Edge flags for RefreshOnlineRewardCD; they start true so the first tick never counts as a
    /// change.
    /// </summary>
    private bool lastStateOnlineReward1 = true;		// 上次开放状态
    private bool lastStateOnlineReward2 = true;		// 上次解锁状态
    private bool lastStateOnlineReward3 = true;		// 上次提示状态

    /// <summary>
    /// 高校讨伐面板
    /// </summary>
    public GameObject ActivityPanel_BossRush;
    public GameObject bossGridObj;
    public GameObject bossGridItemObj;
    public UIDraggablePanel itemDraggablePanel;
    public GameObject itemGridObj;
    public GameObject itemGridItemObj;
    public UILabel bossRushDescLabel;
    public UILabel bossRushTimeLabel;
    public GameObject bossRushLockObj;
    public UIButtonMessage bossRushGoButton;
    /// <summary>
    /// Separate pools for boss portraits and their drop items; each grid is rebuilt by its own
    /// method, not by RefreshRewardGrid.
    /// </summary>
    private List<GameObject> m_bossGridItems = new List<GameObject>();
    private List<GameObject> m_itemGridItems = new List<GameObject>();
    private float intervalBossRush = 1f;				// 高校讨伐刷新间隔
    /// <summary>
    /// Edge flags for RefreshBossRushCD; they start true for the same first-tick reason.
    /// </summary>
    private bool lastStateBossRush1 = true;			// 上次开放状态
    private bool lastStateBossRush2 = true;			// 上次解锁状态
    private bool lastStateBossRush3 = true;			// 上次提示状态

    /// <summary>
    /// 钻石礼包面板
    /// </summary>
    public GameObject ActivityPanel_HcNum;
    public GameObject hcNumGridObj;
    public GameObject hcNumGridItemObj;
    public UILabel hcNumDescLabel;
    public UILabel hcNumTimeLabel;
    /// <summary>
    /// Pool of cloned rows, one per HcNum activity entry, reused by RefreshHcNumPanel.
    /// </summary>
    private List<GameObject> m_hcNumGridItems = new List<GameObject>();
    private float intervalHcNum = 1f;					// 钻石计数刷新间隔
    /// <summary>
    /// Edge flags for RefreshHcNumCD; they start true for the same first-tick reason.
    /// </summary>
    private bool lastStateHcNum1 = true;				// 上次开放状态
    private bool lastStateHcNum2 = true;				// 上次解锁状态
    private bool lastStateHcNum3 = true;				// 上次提示状态

    /// <summary>
    /// 体力赠送面板
    /// </summary>
    public GameObject ActivityPanel_MoreCp;
    public GameObject moreCpNoonObj;
    public GameObject moreCpDuskObj;
    public UILabel moreCpDescLabel;
    /// <summary>
    /// Timer for RefreshMoreCpCD. That method works from the hour of day instead of activity
    /// phases, so this panel has no edge flags.
    /// </summary>
    private float intervalMoreCp = 1f;					// 体力赠送刷新间隔

    /// <summary>
    /// 经验奖励面板
    /// </summary>
    public GameObject ActivityPanel_MoreExp;
    public UILabel moreExpDescLabel;
    public UILabel moreExpRewardLabel;
    public UILabel moreExpTimeLabel;
    public UIButtonMessage moreExpGoButton;
    private float intervalMoreExp = 1f;				// 经验奖励刷新间隔
    /// <summary>
    /// Edge flags for RefreshMoreExpCD; they start true for the same first-tick reason.
    /// </summary>
    private bool lastStateMoreExp1 = true;				// 上次开放状态
    private bool lastStateMoreExp2 = true;				// 上次解锁状态
    private bool lastStateMoreExp3 = true;				// 上次提示状态

    /// <summary>
    /// 小铜钱奖励面板
    /// </summary>
    public GameObject ActivityPanel_MoreTicket;
    public UILabel moreTicketDescLabel;
    public UILabel moreTicketRewardLabel;
    public UILabel moreTicketTimeLabel;
    public GameObject moreTicketLockObj;
    public UIButtonMessage moreTicketGoButton;
    private float intervalMoreTicket = 1f;				// 小铜钱奖励刷新间隔
    /// <summary>
    /// Edge flags for RefreshMoreTicketCD; they start true for the same first-tick reason.
    /// </summary>
    private bool lastStateMoreTicket1 = true;			// 上次开放状态
    private bool lastStateMoreTicket2 = true;			// 上次解锁状态
    private bool lastStateMoreTicket3 = true;			// 上次提示状态

    /// <summary>
    /// 积分奖励面板
    /// </summary>
    public GameObject ActivityPanel_MoreScore;
    public UILabel moreScoreDescLabel;
    public UILabel moreScoreRewardLabel;
    public UILabel moreScoreTimeLabel;
    public GameObject moreScoreLockObj;
    public UIButtonMessage moreScoreGoButton;
    private float intervalMoreScore = 1f;				// 积分奖励刷新间隔
    /// <summary>
    /// Edge flags for RefreshMoreScoreCD; they start true for the same first-tick reason.
    /// </summary>
    private bool lastStateMoreScore1 = true;			// 上次开放状态
    private bool lastStateMoreScore2 = true;			// 上次解锁状态
    private bool lastStateMoreScore3 = true;			// 上次提示状态

    /// <summary>
    /// 朋友人数面板
    /// </summary>
    public GameObject ActivityPanel_FriendNumNew;
    public GameObject friendNumGridObj;
    public GameObject friendNumGridItemObj;
    public UILabel friendNumDescLabel;
    public UILabel friendNumTimeLabel;
    public UIButtonMessage friendNumGoButton;
    /// <summary>
    /// Pool of cloned rows, one per FriendNumNew activity entry, reused by RefreshFriendNumPanel.
    /// </summary>
    private List<GameObject> m_friendNumGridItems = new List<GameObject>();
    private float intervalFriendNum = 1f;				// 朋友人数刷新间隔
    /// <summary>
    /// Edge flags for RefreshFriendNumCD; they start true for the same first-tick reason.
    /// </summary>
    private bool lastStateFriendNum1 = true;			// 上次开放状态
    private bool lastStateFriendNum2 = true;			// 上次解锁状态
    private bool lastStateFriendNum3 = true;			// 上次提示状态

    #region 公共方法
    /// <summary>
    /// Entry point when the UI manager shows the window. It runs base setup, then refreshes the
    /// channel display, then rebuilds all content from current server data.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        // The channel display can consult CanShowChannel, which answers false while this window is
        // active in the hierarchy.
        UIChannelManager.RefeshUIShow();
        InitUI();
    }
    public override void ReleaseUIData()
    {

    }
    public override void ReleaseMemory()
    {

    }
    #endregion

    #region MonoBehaviour死循环
    /// <summary>
    /// Publishes this instance through Active as soon as the component wakes, before any InitUIData
    /// call.
    /// </summary>
    void Awake()
    {
        Active = this;
    }
    /// <summary>
    /// Every timer is advanced every frame, whichever panel is open. The phase of every activity is
    /// therefore watched all the time: a hidden panel's activity can still start or end, and the
    /// tab list changes with it.
    /// </summary>
    void Update()
    {
        // Header counters refresh once per second, independent of the activity panels.
        UpdateCommonPackageNum();
        UpdateCommonHcNum();

        UpdateFirstChargeTime();
        UpdateSlogenExchangeTime();
        UpdateHcBuyTime();
        UpdateHcExchangeTime();
        UpdateOnlineRewardTime();
        UpdateBossRushTime();
        UpdateHcNumTime();
        UpdateMoreCpTime();
        UpdateMoreExpTime();
        UpdateMoreTicketTime();
        UpdateMoreScoreTime();
        UpdateFriendNumTime();

        // The arrow check runs every frame and is cheap: it only reads the draggable panel's
        // overflow flag.
        UpdateActivityListArrow();
        UpdateBossRushBubble();
    }
    #endregion

    #region 整体面板
    /// <summary>
    /// Passes fromUpdate false, so all detail panels are hidden, selection marks cleared, and the
    /// first visible tab force-opened.
    /// </summary>
    public void InitUI()
    {
        RefreshCommonPackageNum();
        RefreshCommonHcNum();
        RefreshActivityList(false, false, Global.ActivityShowType.None);
    }
    /// <summary>
    /// Closes this window through the UI manager. Clearing curActivityShowType means the next open
    /// rebuilds whichever tab is chosen, even if it matches the last one.
    /// </summary>
    private void CloseUI()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.UI_WORLD_ACTIVITY);
        curActivityShowType = Global.ActivityShowType.None;
        UIChannelManager.RefeshUIShow();
    }
    #endregion

    #region 跳转面板
    private void OnOpenAnnouncement()
    {
        WWWGetAnnouncement();
    }
    /// <summary>
    /// Shows a waiting overlay with a 2-second timeout whose callback is CheckShowAnnouncement,
    /// then starts the fetch. The flag set last asks the global manager to show the announcement
    /// when the fetch finishes.
    /// </summary>
    private void WWWGetAnnouncement()
    {
        UIWaiting.ShowWaiting(Global.GetString(960), Global.GetString(980), 2f, CheckShowAnnouncement);
        UIGlobalManager.Active.WWWGetAnnouncement();
        UIGlobalManager.isNeedShowAnnoucement = true;
    }
    /// <summary>
    /// Timeout callback: hides the overlay, then shows the announcement if the fetch has reported
    /// success by now, or logs an error string otherwise.
    /// </summary>
    private void CheckShowAnnouncement()
    {
        UIWaiting.HideWaiting();
        if (UIGlobalManager.isWWWAnnoucementOk)
        {
            UIGlobalManager.Active.ShowAnnouncement();
        }
        else
        {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(4702));
        }
    }
    /// <summary>
    /// The highlight flag is set before the shop tab opens so the shop can read it when it
    /// activates; the activity window stays open underneath.
    /// </summary>
    private void OnOpenShopGift()
    {
        UiShop.isNeedHideHighlight = true;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_SHOP_DIRECT_BUY, 1, (int)UIInfo.UI_TYPE_SECOND, false, true);
    }
    private void OnOpenShopHC()
    {
        UiShop.isNeedHideHighlight = true;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_SHOP_HC_TAB, 1, (int)UIInfo.UI_TYPE_SECOND, false, true);
    }
    private void OnOpenShopResource()
    {
        UiShop.isNeedHideHighlight = true;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_SHOP_RESOURCE_TAB, 1, (int)UIInfo.UI_TYPE_SECOND, false, true);
    }
    /// <summary>
    /// Closes this window before opening the boss-rush screen; OnOpenAlly below leaves it open.
    /// </summary>
    private void OnOpenBossRush()
    {
        CloseUI();
        UIManager.Active.SetUIActive(UIInfo.UI_BOSS_RUSH, false, true);
    }
    private void OnOpenAlly()
    {
        UIManager.Active.SetUIActive(UIInfo.UI_ALLY, false, true);
    }
    private void OnOpenBattle()
    {
        CloseUI();
        UIManager.Active.SetUIActive(UIInfo.UI_BATTLE_CAMPAIGN, false, true);
    }
    /// <summary>
    /// The window closes even when the NvN check fails, in which case nothing else opens.
    /// </summary>
    private void OnOpenNvN()
    {
        CloseUI();
        if (GlobalFunction.CheckNvNUnlock())
        {
            // The entry mode is set only if the world-map manager exists; OnOpenWorldMap then runs
            // either way.
            if (UIWorldMapManager.Active)
            {
                UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.NVN);
            }

            OnOpenWorldMap();
        }
    }
    /// <summary>
    /// Stops early when the equipment package is full. Otherwise it disables the SLG camera, closes
    /// second-tier UIs and opens the first portal's single-fight UI as a third-tier UI.
    /// </summary>
    private void OnOpenWorldMap()
    {
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }

        SlgCameraControl.Active.DisableCamera();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_TYPE_SECOND);
        GlobalFunction.GetUIManager().SetUIActive((int)GlobalFunction.FindFirstPortal().m_id, (int)UIInfo.SingleFight, (int)UIInfo.UI_TYPE_THIRD, false, true);
    }
    #endregion

    #region 物品框显示
    /// <summary>
    /// Fills a grid with one cell per gift id in giftPackage.giftList. Cached cells are reused by
    /// index and new ones cloned from the template, so a list of 3 after a list of 5 reuses cells 0
    /// to 2 and leaves 3 and 4 hidden. Each cell gets an icon, frame colour, count and a
    /// "cellName|textId" parameter. OnSelectGridItem later splits that parameter to place a
    /// tooltip. Returns without changes if any required argument is null.
    /// </summary>
    private void RefreshRewardGrid(GiftPackage giftPackage, GameObject gridObj, GameObject gridItemObj, List<GameObject> cacheList, string functionName, UIDraggablePanel draggablePanel = null)
    {
        // 参数检查
        if (giftPackage == null || gridObj == null || gridItemObj == null || cacheList == null)
        {
            return;
        }

        // 默认大部分物品隐藏
        for (int i = 0; i < cacheList.Count; i++)
        {
            // Hides every pooled cell first, so cells beyond the new list length stay hidden.
            cacheList[i].SetActive(false);
        }

        // 显示所有
        gridItemObj.SetActive(true);

        for (int i = 0; i < giftPackage.giftList.Count; i++)
        {
            GameObject obj = null;
            // 显示缓存物品，否则自动创建新物品
            if (i < cacheList.Count)
            {
                obj = cacheList[i];
            }
            else
            {
                obj = NGUITools.AddChild(gridObj, gridItemObj);
                cacheList.Add(obj);
            }

            // Clones are forced to the template's scale, since reparenting under the grid may not
            // keep it.
            obj.transform.localScale = gridItemObj.transform.localScale;
            obj.SetActive(true);

            // Names cells template name plus a zero-padded index, e.g. template "Item" and index 7
            // give "Item_007". OnSelectGridItem finds the cell by this exact name.
            obj.name = string.Format("{0}_{1:D3}", gridItemObj.name, i);

            // 替换物品图标
            WalnutUiStructure w = obj.GetComponent<WalnutUiStructure>();
            if (w != null)
            {
                UILabel numLabel = w.GetObj<UILabel>("num");
                UISprite itemIcon = w.GetObj<UISprite>("icon");
                UISprite itemFrame = w.GetObj<UISprite>("frame");
                UIButtonMessage button = obj.GetComponent<UIButtonMessage>();
                button.functionName = functionName;

                // Cells whose gift id has no table row, or whose type is not 1 to 6, stay visible
                // with whatever icon and text they last had.
                Tab_Gift tableGift = TableManager.GetGiftByID(giftPackage.giftList[i]);
                if (tableGift != null)
                {
                    switch (tableGift.GiftType)
                    {
                        // Resource gift: parameter 0 is a resource id and parameter 1 a fixed
                        // amount. Icon and name text id come from the resource setting, and the
                        // frame uses the rank-1 colour.
                        case 1:
                            {
                                int resourceIndex = int.Parse(tableGift.GetGiftParbyIndex(0));
                                int resourceNum = int.Parse(tableGift.GetGiftParbyIndex(1));
                                int resourceIcon = TableManager.GetResourcesSettingByID(resourceIndex).BonusIcon;
                                int resourceName = TableManager.GetResourcesSettingByID(resourceIndex).Name;
                                if (numLabel != null)
                                {
                                    numLabel.text = "" + resourceNum;
                                }
                                GlobalFunction.ChangeSpriteAtlas(itemIcon, resourceIcon);
                                itemFrame.color = UIEquipment.GetEquipColorByRank(1);
                                button.strParam = obj.name + "|" + resourceName;
                                break;
                            }
                        // Percentage gift: the amount is the resource maximum for the package's
                        // lord, city and barrack levels, times parameter 1 divided by 100. For
                        // example, a maximum of 50000 and parameter "20" give 50000 × 0.2 = 10000.
                        // The int cast truncates any fraction.
                        case 2:
                            {
                                int resourceIndex = int.Parse(tableGift.GetGiftParbyIndex(0));
                                // Parsed with InvariantCulture so a value such as "12.5" reads the
                                // same under any device locale.
                                float resourcePercent = float.Parse(tableGift.GetGiftParbyIndex(1), CultureInfo.InvariantCulture) / 100f;
                                int resourceIcon = TableManager.GetResourcesSettingByID(resourceIndex).BonusIcon;
                                int resourceName = TableManager.GetResourcesSettingByID(resourceIndex).Name;
                                int resourceNumMax = GlobalFunction.GetResMaxNum((PlayerRes.RES_TYPE)resourceIndex, giftPackage.lordLevel, giftPackage.cityLevel, giftPackage.barrackLevel);
                                if (numLabel != null)
                                {
                                    numLabel.text = "" + (int)(resourceNumMax * resourcePercent);
                                }
                                GlobalFunction.ChangeSpriteAtlas(itemIcon, resourceIcon);
                                itemFrame.color = UIEquipment.GetEquipColorByRank(1);
                                button.strParam = obj.name + "|" + resourceName;
                                break;
                            }
                        // Point gift: the amount comes from parameter 0, while icon and name text
                        // id are fixed literals.
                        case 3:
                            {
                                int membershipPoint = int.Parse(tableGift.GetGiftParbyIndex(0));
                                int membershipIcon = 3202;
                                int membershipName = 4801;
                                if (numLabel != null)
                                {
                                    numLabel.text = "" + membershipPoint;
                                }
                                GlobalFunction.ChangeSpriteAtlas(itemIcon, membershipIcon);
                                itemFrame.color = UIEquipment.GetEquipColorByRank(1);
                                button.strParam = obj.name + "|" + membershipName;
                                break;
                            }
                        // Fixed-literal gift: the count is always 1, with a hard-coded icon and
                        // name text id.
                        case 4:
                            {
                                int HcNum = 1;
                                int HcIcon = 3210;
                                int HcName = 22151;
                                if (numLabel != null)
                                {
                                    numLabel.text = "" + HcNum;
                                }
                                GlobalFunction.ChangeSpriteAtlas(itemIcon, HcIcon);
                                itemFrame.color = UIEquipment.GetEquipColorByRank(1);
                                button.strParam = obj.name + "|" + HcName;
                                break;
                            }
                        // Item gift: parameter 0 is an item id and parameter 1 the count. If the
                        // item row is missing, the defaults apply: icon 600, name 0, rank 1. A
                        // rank of 0 or less also falls back to 1, so the frame always gets a valid
                        // rank colour.
                        case 5:
                            {
                                int itemId = int.Parse(tableGift.GetGiftParbyIndex(0));
                                int itemNum = int.Parse(tableGift.GetGiftParbyIndex(1));

                                int itemIconAgl = 600;
                                int itemName = 0;
                                int itemRank = 1;
                                Tab_Item item = TableManager.GetItemByID(itemId);
                                if (item != null)
                                {
                                    itemIconAgl = item.HaveIcon;
                                    itemName = item.Name;
                                    if (item.Rank > 0)
                                    {
                                        itemRank = item.Rank;
                                    }
                                }

                                if (numLabel != null)
                                {
                                    numLabel.text = "" + itemNum;
                                }
                                GlobalFunction.ChangeSpriteAtlas(itemIcon, itemIconAgl);
                                itemFrame.color = UIEquipment.GetEquipColorByRank(itemRank);
                                button.strParam = obj.name + "|" + itemName;
                                break;
                            }
                        // Equipment gift: parameters are read out of order (2 for the id, 1 for
                        // the icon, 3 for the rank), and the count label is blanked. The equipment
                        // id goes into strParam, and OnSelectGridItem looks it up as a text id.
                        case 6:
                            {
                                int equipId = int.Parse(tableGift.GetGiftParbyIndex(2));
                                int equipIconAgl = int.Parse(tableGift.GetGiftParbyIndex(1));
                                int equipRank = int.Parse(tableGift.GetGiftParbyIndex(3));

                                if (numLabel != null)
                                {
                                    numLabel.text = "";
                                }
                                GlobalFunction.ChangeSpriteAtlas(itemIcon, equipIconAgl);
                                itemFrame.color = UIEquipment.GetEquipColorByRank(equipRank);
                                button.strParam = obj.name + "|" + equipId;
                                break;
                            }
                    }
                }
            }
            else
            {
                // A clone without the WalnutUiStructure component cannot be filled, so it is
                // hidden instead of showing template content.
                obj.SetActive(false);
            }
        }

        // 关闭模板
        gridItemObj.SetActive(false);

        // 刷新界面
        UIGrid uiGrid = gridObj.GetComponent<UIGrid>();
        if (uiGrid != null)
        {
            uiGrid.Reposition();
        }
        if (draggablePanel != null)
        {
            draggablePanel.ResetPosition();
        }
    }
    /// <summary>
    /// Shows a tooltip for a tapped cell. param must split into exactly two '|' parts: the cell
    /// name and a numeric text id. For example, "Item_002|1234" finds child "Item_002" under
    /// gridObj and bubbles string 1234 just above it. A non-numeric second part makes int.Parse
    /// throw, and any other part count does nothing.
    /// </summary>
    private void OnSelectGridItem(string param, GameObject gridObj)
    {
        string[] strs = param.Split('|');
        if (strs.Length == 2)
        {
            string findObjName = strs[0];
            int textID = int.Parse(strs[1]);
            string text = Global.GetString(textID);

            if (gridObj != null)
            {
                Transform findTform = gridObj.transform.FindChild(findObjName);
                if (findTform != null)
                {
                    UiItemBubbleManager.CreateItemBubble(findTform.gameObject, text, false, true, new Vector3(0f, 0.1f, 0f));
                }
            }
        }

    }
    #endregion

    #region 活动列表动态显示
    /// <summary>
    /// Reads name and description from the first listed activity of the given type; both outputs
    /// stay empty when none is listed.
    /// </summary>
    private void GetActivityInfo(Global.ActivityShowType activityShowType, ref string activityName, ref string activityDesc)
    {
        activityName = string.Empty;
        activityDesc = string.Empty;

        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(activityShowType);
        if (tmpFilterActivities.Count > 0)
        {
            activityName = tmpFilterActivities[0].name;
            activityDesc = tmpFilterActivities[0].desc;
        }
    }
    /// <summary>
    /// Classifies the first activity of a type into one of three phases, sets the remaining seconds
    /// and builds timeText. Outcomes: less than a day before start sets isNotOpen; from start to
    /// end inclusive sets isOpen; after end sets isClose. When no activity is listed, or the start
    /// is a day or more away, all flags stay false, timeStr is empty and callers hide their
    /// countdowns. The Refresh…CD callers receive isNotOpen under the name isCountDown.
    /// </summary>
    private void RefreshSpecificActivityCD(Global.ActivityShowType showType, ref ServerActivity returnActivity, ref bool isNotOpen, ref bool isOpen, ref bool isClose, ref string timeStr)
    {
        int curServerTime = (int)Global.GetCurServerTime();
        int leftTime = 0;
        isNotOpen = false;
        isOpen = false;
        isClose = false;
        bool isInfinity = false;		// 在此状态下，表示当前活动为【策略无限霸】（【策略无限霸】活动结束时间显示为：“永久”）

        returnActivity = null;
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(showType);
        if (tmpFilterActivities != null && tmpFilterActivities.Count > 0)
        {
            ServerActivity tmpServerActivity = tmpFilterActivities[0];
            if (tmpServerActivity != null)
            {
                int startTime = tmpServerActivity.startTime;
                int endTime = tmpServerActivity.endTime;

                if (curServerTime < startTime)
                {
                    leftTime = startTime - curServerTime;
                    isNotOpen = true;

                    // Starts a day or more away do not count as "not open", so no countdown is
                    // shown. For example, with start − now = 2 hours the flag stays true; with 2
                    // days it is cleared and the activity reads as if absent.
                    if (leftTime >= Global.ONE_DAY_SECOND)
                    {
                        isNotOpen = false;
                    }
                }
                else if (curServerTime >= startTime && curServerTime <= endTime)
                {
                    leftTime = endTime - curServerTime;
                    isOpen = true;

                    // An open activity with 2592000 seconds or more left is shown with the fixed
                    // "permanent" text instead of a countdown.
                    if (leftTime >= 2592000)
                    {
                        isInfinity = true;
                    }
                }
                else
                {
                    isClose = true;
                }
            }

            // Returned even when the first list element is null, so callers must null-check
            // returnActivity before reading it.
            returnActivity = tmpServerActivity;
        }

        timeStr = string.Empty;
        if (isNotOpen)
        {
            timeStr = FormatLeftTime(leftTime, LeftTimeType.ReadyToOpen);
        }
        else if (isOpen)
        {
            if (isInfinity)
            {
                timeStr = FormatLeftTime(leftTime, LeftTimeType.ReadyToCloseHideTime);
            }
            else
            {
                timeStr = FormatLeftTime(leftTime, LeftTimeType.ReadyToClose);
            }
        }
    }
    /// <summary>
    /// Splits seconds into days, hours, minutes and seconds, pads each time part to two digits,
    /// then places the result in a localized wrapper chosen by type. If the constants hold 86400,
    /// 3600 and 60, then 90061 gives "1" plus the day-suffix string, then "01:01:01". A negative
    /// input leaves the time part empty, but the wrapper is still applied.
    /// </summary>
    private string FormatLeftTime(int leftTime, LeftTimeType type)
    {
        string timeStr = string.Empty;

        if (leftTime >= 0)
        {
            int day = leftTime / Global.ONE_DAY_SECOND;
            int hour = (leftTime % Global.ONE_DAY_SECOND) / Global.ONE_HOUR_SECOND;
            // Minutes are total minutes modulo ONE_MINUTE_SECOND. That constant also serves as the
            // number of minutes per hour.
            int minute = (leftTime / Global.ONE_MINUTE_SECOND) % Global.ONE_MINUTE_SECOND;
            int second = leftTime % Global.ONE_MINUTE_SECOND;

            // Days are shown only when positive; hours are not capped, because the days were
            // already taken out by the modulo above.
            timeStr += (day > 0 ? day + Global.GetString(400) : "");
            timeStr += (hour < 10 ? "0" + hour : "" + hour);
            timeStr += ":" + (minute < 10 ? "0" + minute : "" + minute);
            timeStr += ":" + (second < 10 ? "0" + second : "" + second);
        }

        switch (type)
        {
            case LeftTimeType.ReadyToOpen:
                timeStr = string.Format(Global.GetString(23917), timeStr);
                break;
            case LeftTimeType.ReadyToClose:
                timeStr = string.Format(Global.GetString(23900), timeStr);
                break;
            case LeftTimeType.ReadyToCloseHideTime:
                // Drops the computed time altogether; only the fixed text is shown.
                timeStr = Global.GetString(23921);
                break;
            default:
                break;
        }

        return timeStr;
    }

    // 刷新标题部分
    private void SetCommonTitle(Global.ActivityShowType activityShowType)
    {
        // 设置面板第一行标题
        string activityName = string.Empty;
        // The description output is fetched but not used here; only the name goes into the shared
        // header title.
        string activityDesc = string.Empty;
        this.GetActivityInfo(activityShowType, ref activityName, ref activityDesc);
        CommonTitleLabel.text = activityName;
    }

    // 刷新礼包数量
    private void UpdateCommonPackageNum()
    {
        // Per-frame countdown: subtracts the frame time until the counter reaches zero, then
        // resets to 1 second and refreshes. The same pattern drives every Update… timer below.
        if (intervalCommonPackageNum > 0f)
        {
            intervalCommonPackageNum -= Time.deltaTime;
        }
        else
        {
            intervalCommonPackageNum = 1f;

            RefreshCommonPackageNum();
        }
    }
    private void RefreshCommonPackageNum()
    {
        // The badge object is shown only for a positive count; a count of zero hides it without
        // changing the label text.
        int giftCount = LobbyNetworkManager.playerGiftPackage.FindReminderGiftCount();
        if (giftCount > 0)
        {
            CommonPackageReminderLabel.text = giftCount.ToString();
            CommonPackageReminderObj.SetActive(true);
        }
        else
        {
            CommonPackageReminderObj.SetActive(false);
        }
    }

    // 刷新钻石数量
    private void UpdateCommonHcNum()
    {
        if (intervalCommonHcNum > 0f)
        {
            intervalCommonHcNum -= Time.deltaTime;
        }
        else
        {
            intervalCommonHcNum = 1f;
            RefreshCommonHcNum();
        }
    }
    private void RefreshCommonHcNum()
    {
        int hcNum = LobbyNetworkManager.playerInfo.GetHc();
        CommonHcNumLabel.text = hcNum.ToString();
    }
    #endregion

    #region 公共奖励预览显示
    /// <summary>
    /// Invoked by name from the preview buttons of HcNum and FriendNumNew rows, with the activity's
    /// param4 gift list as the argument.
    /// </summary>
    private void OpenPreviewRewardPanel(string giftList)
    {
        this.Preview.SetActive(true);
        RefreshPreviewRewardPanel(giftList);
    }
    private void ClosePreviewRewardPanel()
    {
        this.Preview.SetActive(false);
    }
    /// <summary>
    /// Accepts gift ids separated by '|' or ',', because '|' is turned into ',' before splitting;
    /// tokens that are not integers are skipped. For example, "101|102,x" gives [101, 102]. The
    /// package is new each time, so its level fields keep their defaults for percentage gifts.
    /// </summary>
    private void RefreshPreviewRewardPanel(string giftList)
    {
        GiftPackage tmpGiftPackage = new GiftPackage();

        giftList = giftList.Replace('|', ',');
        string[] giftIds = giftList.Split(',');
        for (int i = 0; i < giftIds.Length; i++)
        {
            int tmpId;
            if (int.TryParse(giftIds[i], out tmpId))
            {
                tmpGiftPackage.giftList.Add(tmpId);
            }
        }

        // No draggable panel is passed, so the preview grid's scroll position is not reset.
        RefreshRewardGrid(tmpGiftPackage, PreviewRewardGrid, PreviewRewardGridItem, m_previewRewardGridItems, "OnSelectPreviewRewardPanelItem");
    }
    private void OnSelectPreviewRewardPanelItem(string param)
    {
        OnSelectGridItem(param, PreviewRewardGrid);
    }
    #endregion

    #region 活动显示
    /// <summary>
    /// Rebuilds the tab row from server activities. fromUpdate false is a full reset: panels
    /// hidden, selection cleared, first visible tab opened. fromUpdate true only re-evaluates tab
    /// visibility and state, and if needCloseTab is set and closeShowType is the open panel, it
    /// moves the selection to the first visible tab. Tabs are looked up by enum name, so an
    /// activity type without a matching tab object is skipped.
    /// </summary>
    public void RefreshActivityList(bool fromUpdate = false, bool needCloseTab = false, Global.ActivityShowType closeShowType = 0)
    {
        // show is always true, so expressions like isStart == show equal isStart; the same holds
        // for every local show constant below.
        bool show = true;

        // 取当前时间
        int curTime = (int)Global.GetCurServerTime();
        // Stored before sorting because the comparer reads it to decide which activities have
        // started.
        compareCurTime = curTime;

        // 获得当前应该显示的活动（活动时间有交集则显示）
        this.showActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByUnique();
        showActivities.Sort(CompareUniqueShowActivityByStartTime);

        List<int> showTabTypes = new List<int>();

        // 设置所有活动标签为false
        for (int i = 0; i < ActivityListGrid.transform.childCount; i++)
        {
            // Every tab starts hidden, so tab objects with no listed activity stay off.
            ActivityListGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        // 仅在启动时设置所有活动详情为false
        if (!fromUpdate)
        {
            for (int i = 0; i < ActivityInfoList.transform.childCount; i++)
            {
                ActivityInfoList.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // 设置活动标签
        WalnutUiStructure w = ActivityListGrid.GetComponent<WalnutUiStructure>();
        if (w != null)
        {
            for (int i = 0; i < showActivities.Count; i++)
            {
                ServerActivity serverActivity = showActivities[i];

                GameObject obj = w.GetObj<GameObject>(((Global.ActivityShowType)serverActivity.showType).ToString());
                if (obj != null)
                {
                    // Renames tabs by sorted position and type, e.g. position 2 of HcBuy becomes
                    // "002_HcBuy". The grid is set to sorted below, and its name order then
                    // follows the comparer's order.
                    obj.name = string.Format("{0:D3}_{1}", i, ((Global.ActivityShowType)serverActivity.showType).ToString());

                    WalnutUiStructure p = obj.GetComponent<WalnutUiStructure>();
                    if (p != null)
                    {
                        GameObject reminder = p.GetObj<GameObject>("reminder");
                        GameObject enable = p.GetObj<GameObject>("enable");
                        GameObject disable = p.GetObj<GameObject>("disable");
                        GameObject selected = p.GetObj<GameObject>("selected");
                        UILabel enableName = p.GetObj<UILabel>("enableName");
                        UILabel disableName = p.GetObj<UILabel>("disableName");
                        UIButtonMessage button = p.GetObj<UIButtonMessage>("button");

                        // An activity is new when its index is higher than the one last stored for
                        // its type. For example, stored 3 and activity index 4 light the reminder;
                        // tapping the tab stores 4 and clears it.
                        int currentIndex = PlayerSetting.GetActivityIndex(serverActivity.showType);
                        bool newFlag = (currentIndex < serverActivity.index);

                        int startTime = serverActivity.startTime;
                        int endTime = serverActivity.endTime;
                        // A tab is hidden while its start is a day or more away, or once it has
                        // ended. For example, a start in 5 hours keeps the tab visible in its
                        // disabled look.
                        bool isNotStart = (curTime < startTime) && !(startTime - curTime < Global.ONE_DAY_SECOND);
                        bool isCountDownOrStart = curTime < startTime;
                        bool isStart = curTime >= startTime && curTime <= endTime;
                        bool isEnd = curTime > endTime;

                        reminder.SetActive(isStart && ((newFlag) == show));
                        enable.SetActive(isStart == show);
                        // disable covers every not-yet-started case, including the under-a-day
                        // countdown, so a visible tab shows either its enabled or its disabled
                        // look.
                        disable.SetActive(isCountDownOrStart == show);
                        // Selection marks are kept during update-driven rebuilds, so the
                        // highlighted tab does not flicker every time any activity changes phase.
                        if (!fromUpdate)
                        {
                            selected.SetActive(false);
                        }

                        enableName.text = serverActivity.name;
                        disableName.text = serverActivity.name;
                        button.functionName = "OnSelectActivityListItem";
                        button.strParam = serverActivity.showType.ToString();

                        obj.SetActive(!isNotStart && !isEnd);

                        if (!isNotStart && !isEnd)
                        {
                            // Collects only visible tabs, in sorted order; its first entry is the
                            // one selected by default.
                            showTabTypes.Add(serverActivity.showType);
                        }
                    }
                }
            }
        }

        // 刷新界面
        UIGrid uiGrid = ActivityListGrid.GetComponent<UIGrid>();
        if (uiGrid != null)
        {
            // Sorted mode orders children by name, which the positional prefix above turns into
            // the comparer's order.
            uiGrid.sorted = true;
            uiGrid.Reposition();
        }

        if (!fromUpdate)
        {
            // 仅在启动时设置活动详情
            ActivityListDraggablePanel.ResetPosition();
            // With no visible tabs nothing is selected, and all detail panels stay hidden after
            // the reset above.
            if (showTabTypes.Count > 0)
            {
                SelectActivityListItemFromInitOrUpdate(showTabTypes[0]);
            }
        }
        else
        {
            // 当监听到的活动关闭了则设置活动详情到另一个开着的活动
            if (needCloseTab)
            {
                // An ended activity only moves the selection when it is the one on screen;
                // otherwise the current panel stays untouched.
                if (curActivityShowType == closeShowType)
                {
                    ActivityListDraggablePanel.ResetPosition();

                    if (showTabTypes.Count > 0)
                    {
                        SelectActivityListItemFromInitOrUpdate(showTabTypes[0]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Tab tap handler: param is the showType number set as the tab's strParam. Non-forced opening
    /// means tapping the open tab only refreshes the tab marks.
    /// </summary>
    private void OnSelectActivityListItem(string param)
    {
        int showType;
        if (int.TryParse(param, out showType))
        {
            Global.ActivityShowType activityShowType = (Global.ActivityShowType)showType;

            if (activityShowType != Global.ActivityShowType.None)
            {
                RefreshActivityListItemFromTap(activityShowType);
                OpenActivityPanel(activityShowType);
            }
        }
    }
    /// <summary>
    /// Used by the list rebuild. It forces the panel open even if curActivityShowType already
    /// matches, so its contents reflect fresh data.
    /// </summary>
    private void SelectActivityListItemFromInitOrUpdate(int showType)
    {
        Global.ActivityShowType activityShowType = (Global.ActivityShowType)showType;

        if (activityShowType != Global.ActivityShowType.None)
        {
            RefreshActivityListItemFromTap(activityShowType);
            OpenActivityPanel(activityShowType, true);
        }
    }
    // 刷新点击的标签的状态（包括选中框）
    private void RefreshActivityListItemFromTap(Global.ActivityShowType activityShowType)
    {
        for (int i = 0; i < ActivityListGrid.transform.childCount; i++)
        {
            WalnutUiStructure w1 = ActivityListGrid.transform.GetChild(i).GetComponent<WalnutUiStructure>();
            if (w1 != null)
            {
                GameObject selected = w1.GetObj<GameObject>("selected");
                // Assumes each tab with the WalnutUiStructure component has a "selected" entry.
                selected.SetActive(false);
            }
        }

        WalnutUiStructure w = ActivityListGrid.GetComponent<WalnutUiStructure>();
        if (w != null)
        {
            GameObject obj = w.GetObj<GameObject>(activityShowType.ToString());
            if (obj != null)
            {
                WalnutUiStructure p = obj.GetComponent<WalnutUiStructure>();
                if (p != null)
                {
                    GameObject reminder = p.GetObj<GameObject>("reminder");
                    GameObject selected = p.GetObj<GameObject>("selected");

                    reminder.SetActive(false);
                    selected.SetActive(true);

                    // 保存最后点击的标签对应等级到setting文件
                    ServerActivity tmpActivity = GetActivityByShowType(activityShowType);
                    if (tmpActivity != null)
                    {
                        int curTime = (int)Global.GetCurServerTime();
                        if (curTime >= tmpActivity.startTime && curTime <= tmpActivity.endTime)
                        {
                            PlayerSetting.SetActivityIndex((int)activityShowType, tmpActivity.index);
                        }
                    }
                }
            }
        }
    }
    // 刷新内部状态的开启和倒计时（用于update调用）
    private void RefreshActivityListItemFromUpdate(Global.ActivityShowType activityShowType, bool enableItem, bool enableReminder)
    {
        const bool show = true;

        WalnutUiStructure w = ActivityListGrid.GetComponent<WalnutUiStructure>();
        if (w != null)
        {
            GameObject obj = w.GetObj<GameObject>(activityShowType.ToString());
            if (obj != null)
            {
                WalnutUiStructure p = obj.GetComponent<WalnutUiStructure>();
                if (p != null)
                {
                    GameObject enable = p.GetObj<GameObject>("enable");
                    GameObject disable = p.GetObj<GameObject>("disable");
                    GameObject reminder = p.GetObj<GameObject>("reminder");

                    enable.SetActive(enableItem == show);
                    disable.SetActive(!enableItem);
                    reminder.SetActive(enableReminder == show);
                }
            }
        }
    }

    /// <summary>
    /// Linear search of showActivities for the first entry of the given type; returns null when
    /// none matches. It needs RefreshActivityList to have run first.
    /// </summary>
    private ServerActivity GetActivityByShowType(Global.ActivityShowType showType)
    {
        for (int i = 0; i < showActivities.Count; i++)
        {
            if (showActivities[i].showType == (int)showType)
            {
                return showActivities[i];
            }
        }

        return null;
    }
    /// <summary>
    /// Orders tabs in three bands. First come started activities that are not fixed types, later
    /// start time first, then by name. Next come the fixed types FirstCharge, HcBuy and
    /// FriendNumNew, by ascending showType. Last come fixed-free activities that have not started,
    /// later start first. For example, a started event with start 500 precedes FirstCharge, which
    /// precedes an event starting tomorrow.
    /// </summary>
    private int CompareUniqueShowActivityByStartTime(ServerActivity a, ServerActivity b)
    {
        bool aHasStart = a.startTime <= compareCurTime;
        bool bHasStart = b.startTime <= compareCurTime;

        bool aIsFixedItemInUiShowTypeEnum = (a.showType == (int)Global.ActivityShowType.FirstCharge ||
                                              a.showType == (int)Global.ActivityShowType.HcBuy ||
                                              a.showType == (int)Global.ActivityShowType.FriendNumNew);

        bool bIsFixedItemInUiShowTypeEnum = (b.showType == (int)Global.ActivityShowType.FirstCharge ||
                                              b.showType == (int)Global.ActivityShowType.HcBuy ||
                                              b.showType == (int)Global.ActivityShowType.FriendNumNew);

        // A fixed type placed against a non-fixed one sorts after it if that one has started, and
        // before it otherwise.
        if (aIsFixedItemInUiShowTypeEnum && !bIsFixedItemInUiShowTypeEnum)
        {
            if (bHasStart)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        else if (!aIsFixedItemInUiShowTypeEnum && bIsFixedItemInUiShowTypeEnum)
        {
            if (aHasStart)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else if (aIsFixedItemInUiShowTypeEnum && bIsFixedItemInUiShowTypeEnum)
        {
            if (a.showType < b.showType)
            {
                return -1;
            }
            else if (a.showType > b.showType)
            {
                return 1;
            }
        }
        else if (!aIsFixedItemInUiShowTypeEnum && !bIsFixedItemInUiShowTypeEnum)
        {
            if (aHasStart && !bHasStart)
            {
                return -1;
            }
            else if (!aHasStart && bHasStart)
            {
                return 1;
            }
            else
            {
                if (a.startTime > b.startTime)
                {
                    return -1;
                }
                else if (a.startTime < b.startTime)
                {
                    return 1;
                }
                else
                {
                    // Equal start times are broken by the culture-sensitive string comparison of
                    // names, so the order stays stable between rebuilds.
                    return a.name.CompareTo(b.name);
                }
            }
        }
        return 0;
    }

    // 活动列表
    private void UpdateActivityListArrow()
    {
        // 设置箭头的显示和隐藏
        ActivityListLeftArrow.SetActive(ActivityListDraggablePanel.shouldMoveHorizontally);
        ActivityListRightArrow.SetActive(ActivityListDraggablePanel.shouldMoveHorizontally);
    }
    #endregion

    #region 活动商品详情显示
    /// <summary>
    /// Routes a tab to its panel opener. force makes the opener rebuild even when the panel is
    /// already current; types without a case do nothing and leave the current panel on screen.
    /// </summary>
    private void OpenActivityPanel(Global.ActivityShowType activityShowType, bool force = false)
    {
        switch (activityShowType)
        {
            case Global.ActivityShowType.FirstCharge:
                {
                    OpenFirstChargePanel(force);
                    break;
                }
            case Global.ActivityShowType.SlogenExchange:
                {
                    OpenSlogenExchangePanel(force);
                    break;
                }
            case Global.ActivityShowType.HcBuy:
                {
                    OpenHcBuyPanel(force);
                    break;
                }
            case Global.ActivityShowType.HcExchange:
                {
                    OpenHcExchangePanel(force);
                    break;
                }
            case Global.ActivityShowType.OnlineReward:
                {
                    OpenOnlineRewardPanel(force);
                    break;
                }
            case Global.ActivityShowType.BossRush:
                {
                    OpenBossRushPanel(force);
                    break;
                }
            case Global.ActivityShowType.HcNum:
                {
                    OpenHcNumPanel(force);
                    break;
                }
            case Global.ActivityShowType.MoreCp:
                {
                    OpenMoreCpPanel(force);
                    break;
                }
            case Global.ActivityShowType.MoreExp:
                {
                    OpenMoreExpPanel(force);
                    break;
                }
            case Global.ActivityShowType.MoreTicket:
                {
                    OpenMoreTicketPanel(force);
                    break;
                }
            case Global.ActivityShowType.MoreScore:
                {
                    OpenMoreScorePanel(force);
                    break;
                }
            case Global.ActivityShowType.FriendNumNew:
                {
                    OpenFriendNumPanel(force);
                    break;
                }
        }
    }
    /// <summary>
    /// Shows exactly the target panel and hides the rest; a target that matches none of them hides
    /// them all.
    /// </summary>
    private void SetActivityPanel(GameObject target)
    {
        ActivityPanel_FirstCharge.SetActive(target == ActivityPanel_FirstCharge);
        ActivityPanel_SlogenExchange.SetActive(target == ActivityPanel_SlogenExchange);
        ActivityPanel_HcBuy.SetActive(target == ActivityPanel_HcBuy);
        ActivityPanel_HcExchange.SetActive(target == ActivityPanel_HcExchange);
        ActivityPanel_OnlineReward.SetActive(target == ActivityPanel_OnlineReward);
        ActivityPanel_BossRush.SetActive(target == ActivityPanel_BossRush);
        ActivityPanel_HcNum.SetActive(target == ActivityPanel_HcNum);
        ActivityPanel_MoreCp.SetActive(target == ActivityPanel_MoreCp);
        ActivityPanel_MoreExp.SetActive(target == ActivityPanel_MoreExp);
        ActivityPanel_MoreTicket.SetActive(target == ActivityPanel_MoreTicket);
        ActivityPanel_MoreScore.SetActive(target == ActivityPanel_MoreScore);
        ActivityPanel_FriendNumNew.SetActive(target == ActivityPanel_FriendNumNew);
    }


    // 首充点击活动列表
    private void OpenFirstChargePanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.FirstCharge) || force);

        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.FirstCharge;
            this.SetCommonTitle(Global.ActivityShowType.FirstCharge);
            this.SetActivityPanel(ActivityPanel_FirstCharge);
            RefreshFirstChargePanel();
            intervalFirstCharge = 0f;
        }
    }
    /// <summary>
    /// First-charge content has no time display; the time label is hidden and the go button leads
    /// to the premium-currency shop tab.
    /// </summary>
    private void RefreshFirstChargePanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.FirstCharge);
        if (tmpFilterActivities.Count > 0)
        {
            activityDesc = tmpFilterActivities[0].desc;
        }
        firstChargeDescLabel.text = activityDesc;
        firstChargeTimeLabel.gameObject.SetActive(false);
        firstChargeGoButton.functionName = "OnOpenShopHC";
    }

    // 刷新首充倒计时
    private void UpdateFirstChargeTime()
    {
        if (intervalFirstCharge > 0f)
        {
            intervalFirstCharge -= Time.deltaTime;
        }
        else
        {
            intervalFirstCharge = 1f;

            RefreshFirstChargeCD();
        }
    }
    /// <summary>
    /// No phase handling: it only reflects whether the player has already made a first charge,
    /// swapping the go button for the closed label once that is true. This type's tab is never
    /// relit by a timer.
    /// </summary>
    private void RefreshFirstChargeCD()
    {
        bool showCountdown = !LobbyNetworkManager.playerMisc.firstCharge;

        firstChargeCloseLabel.gameObject.SetActive(!showCountdown);
        firstChargeGoButton.gameObject.SetActive(showCountdown);
    }


    // 军团建设活动点击活动列表
    private void OpenSlogenExchangePanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.SlogenExchange) || force);

        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.SlogenExchange;
            this.SetCommonTitle(Global.ActivityShowType.SlogenExchange);
            this.SetActivityPanel(ActivityPanel_SlogenExchange);
            RefreshSlogenExchangePanel();
            intervalSlogenExchange = 0f;
        }
    }
    /// <summary>
    /// Fills the legion-construction panel. The description is used as a format string whose {0}
    /// receives param1, and param4 is a comma-separated gift id list for the reward grid. With no
    /// listed activity the description is empty and the grid is cleared.
    /// </summary>
    private void RefreshSlogenExchangePanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        string exchangeNum = string.Empty;			// 服务器设置的兑换比例，小于100
        GiftPackage reward = new GiftPackage();

        List<ServerActivity> tmpFilterActivities =
            LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.SlogenExchange);
        if (tmpFilterActivities.Count > 0)
        {
            ServerActivity tmpServerActivity = tmpFilterActivities[0];
            activityDesc = tmpServerActivity.desc;
            exchangeNum = tmpServerActivity.param1;
            string giftList = tmpServerActivity.param4;

            // Splits on ',' only; non-numeric tokens are dropped.
            string[] giftIds = giftList.Split(',');
            for (int i = 0; i < giftIds.Length; i++)
            {
                int tmpId;
                if (int.TryParse(giftIds[i], out tmpId))
                {
                    reward.giftList.Add(tmpId);
                }
            }
        }

        this.slogenDescLabel.text = string.Format(activityDesc, exchangeNum);
        this.slogenGoButton.functionName = "OnOpenShopGift";

        RefreshRewardGrid(reward, slogenRewardGridObj, slogenRewardGridItemObj, m_slogenGridItems, "OnSelectSlogenExchangeRewardItem", slogeneRewardDraggablePanel);
    }
    private void OnSelectSlogenExchangeRewardItem(string param)
    {
        OnSelectGridItem(param, slogenRewardGridObj);
    }

    // 刷新军团建设倒计时
    private void UpdateSlogenExchangeTime()
    {
        if (intervalSlogenExchange > 0f)
        {
            intervalSlogenExchange -= Time.deltaTime;
        }
        else
        {
            intervalSlogenExchange = 1f;

            RefreshSlogenExchangeCD();
        }
    }
    /// <summary>
    /// Phase tick for legion construction. The time label shows during countdown or while open, and
    /// the go button only while open. Rising edges then update the tabs: entering countdown
    /// rebuilds the list so the tab appears; entering open relights this tab; entering ended
    /// rebuilds the list and, if this panel is on screen, moves to the first visible tab.
    /// </summary>
    private void RefreshSlogenExchangeCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.SlogenExchange, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);


        slogenTimeLabel.text = timeStr;
        slogenTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));
        slogenGoButton.gameObject.SetActive(isStart == show);

        // Example: the start drops below one day away between two ticks, so isCountDown goes from
        // false to true and the list rebuild makes the tab visible.
        if (isCountDown && !lastStateSlogenExchange1)				// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateSlogenExchange2)					// 某个活动进入解锁阶段
        {
            RefreshActivityListItemFromUpdate(Global.ActivityShowType.SlogenExchange, true, true);
        }
        if (isEnd && !lastStateSlogenExchange3)						// 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.SlogenExchange);
        }

        // Stored after the checks, so each change fires exactly once until the phase flips back.
        lastStateSlogenExchange1 = isCountDown;
        lastStateSlogenExchange2 = isStart;
        lastStateSlogenExchange3 = isEnd;
    }

    // 钻石优惠活动点击活动列表
    private void OpenHcBuyPanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.HcBuy) || force);

        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.HcBuy;
            this.SetCommonTitle(Global.ActivityShowType.HcBuy);
            this.SetActivityPanel(ActivityPanel_HcBuy);
            RefreshHcBuyPanel();
            intervalHcBuy = 0f;
        }
    }
    /// <summary>
    /// Static content only; the go button opens the premium-currency shop tab.
    /// </summary>
    private void RefreshHcBuyPanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.HcBuy);
        if (tmpFilterActivities.Count > 0)
        {
            activityDesc = tmpFilterActivities[0].desc;
        }
        this.hcBuyDescLabel.text = activityDesc;
        this.hcBuyGoButton.functionName = "OnOpenShopHC";
    }
    // 刷新钻石优惠倒计时
    private void UpdateHcBuyTime()
    {
        if (intervalHcBuy > 0f)
        {
            intervalHcBuy -= Time.deltaTime;
        }
        else
        {
            intervalHcBuy = 1f;

            RefreshHcBuyCD();
        }
    }
    /// <summary>
    /// Same phase tick and tab-update edges as legion construction, applied to HcBuy.
    /// </summary>
    private void RefreshHcBuyCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.HcBuy, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);


        hcBuyTimeLabel.text = timeStr;
        hcBuyTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));
        hcBuyGoButton.gameObject.SetActive(isStart == show);

        if (isCountDown && !lastStateHcBuy1)				// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateHcBuy2)					// 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.HcBuy, true, true);
        }
        if (isEnd && !lastStateHcBuy3)						// 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.HcBuy);
        }

        lastStateHcBuy1 = isCountDown;
        lastStateHcBuy2 = isStart;
        lastStateHcBuy3 = isEnd;
    }

    // 钻石兑换活动点击活动列表
    private void OpenHcExchangePanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.HcExchange) || force);

        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.HcExchange;
            this.SetCommonTitle(Global.ActivityShowType.HcExchange);
            this.SetActivityPanel(ActivityPanel_HcExchange);
            RefreshHcExchangePanel();
            intervalHcExchange = 0f;
        }
    }
    /// <summary>
    /// Static content only; the go button opens the resource shop tab.
    /// </summary>
    private void RefreshHcExchangePanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.HcExchange);
        if (tmpFilterActivities.Count > 0)
        {
            activityDesc = tmpFilterActivities[0].desc;
        }
        this.hcExchangeDescLabel.text = activityDesc;
        this.hcExchangeGoButton.functionName = "OnOpenShopResource";
    }

    // 刷新钻石兑换倒计时
    private void UpdateHcExchangeTime()
    {
        if (intervalHcExchange > 0f)
        {
            intervalHcExchange -= Time.deltaTime;
        }
        else
        {
            intervalHcExchange = 1f;

            RefreshHcExchangeCD();
        }
    }
    /// <summary>
    /// Same phase tick and tab-update edges as legion construction, applied to HcExchange.
    /// </summary>
    private void RefreshHcExchangeCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.HcExchange, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);

        hcExchangeTimeLabel.text = timeStr;
        hcExchangeTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));
        hcExchangeGoButton.gameObject.SetActive(isStart == show);

        if (isCountDown && !lastStateHcExchange1)				// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateHcExchange2)					// 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.HcExchange, true, true);
        }
        if (isEnd && !lastStateHcExchange3)						// 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.HcExchange);
        }

        lastStateHcExchange1 = isCountDown;
        lastStateHcExchange2 = isStart;
        lastStateHcExchange3 = isEnd;
    }


    #endregion

    // 天降钻石面板
    #region 每日登陆
    private void OpenOnlineRewardPanel(bool force = false)
    {
        // Same opening sequence as the other panels; the zeroed timer gets the reward row drawn on
        // the next frame.
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.OnlineReward) || force);
        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.OnlineReward;
            this.SetCommonTitle(Global.ActivityShowType.OnlineReward);
            this.SetActivityPanel(ActivityPanel_OnlineReward);
            RefreshOnlineRewardPanel();
            intervalOnlineReward = 0f;
        }
    }
    private void RefreshOnlineRewardPanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.OnlineReward);
        if (tmpFilterActivities.Count > 0)
        {
            activityDesc = tmpFilterActivities[0].desc;
        }
        this.onlineRewardDescLabel.text = activityDesc;
    }

    // 刷新每日签到
    private void UpdateOnlineRewardTime()
    {
        if (intervalOnlineReward > 0f)
        {
            intervalOnlineReward -= Time.deltaTime;
        }
        else
        {
            intervalOnlineReward = 1f;

            RefreshOnlineRewardCD();
        }
    }
    /// <summary>
    /// Phase tick for the online-reward panel. It also redraws the whole reward row on every tick,
    /// because the current slot shows a live countdown.
    /// </summary>
    private void RefreshOnlineRewardCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.OnlineReward, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);

        // 天降钻石表中的奖励钻石额外数
        int extraNum = 0;
        if (serverActivity != null)
        {
            Tab_Activity tableActivity = TableManager.GetActivityByID(serverActivity.tableId);
            if (tableActivity != null)
            {
                // Parameter 0 of the activity's table row is added to every slot's base reward;
                // int.Parse throws if it is not numeric.
                extraNum = int.Parse(tableActivity.GetActivityParbyIndex(0));
            }
        }


        onlineRewardTimeLabel.text = timeStr;
        onlineRewardTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));

        RefreshOnlineRewardList(extraNum, isCountDown, isStart);

        if (isCountDown && !lastStateOnlineReward1)             // 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateOnlineReward2)                 // 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.OnlineReward, true, true);
        }
        if (isEnd && !lastStateOnlineReward3)                   // 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.OnlineReward);
        }

        lastStateOnlineReward1 = isCountDown;
        lastStateOnlineReward2 = isStart;
        lastStateOnlineReward3 = isEnd;
    }
    /// <summary>
    /// Draws reward slots 1 to dic.Count by finding children named "Reward_01", "Reward_02" and so
    /// on. The loop assumes the table keys run from 1 without gaps. isNotOpen shows every slot
    /// inactive with its required time. isOpen compares each slot with the player's onlineAward
    /// position. With neither phase the whole row is hidden.
    /// </summary>
    private void RefreshOnlineRewardList(int extraNum, bool isNotOpen, bool isOpen)
    {
        if (isNotOpen || isOpen)
        {
            Dictionary<int, Tab_OnLineReward> dic = TableManager.GetOnLineReward();
            for (int i = 1; i <= dic.Count; i++)
            {
                Transform tform = onlineRewardGridObj.transform.FindChild("Reward_" + i.ToString("00"));

                UILabel labelNum = tform.FindChild("Label_Num").GetComponent<UILabel>();
                labelNum.text = "" + (dic[i].Reward + extraNum);

                Transform tform1 = tform.FindChild("Had");
                Transform tform2 = tform.FindChild("Activating");
                Transform tform3 = tform.FindChild("Collect");
                Transform tform4 = tform.FindChild("Inactive");

                // Before opening, every slot shows its required online time and no progress.
                if (isNotOpen)
                {
                    tform1.gameObject.SetActive(false);
                    tform2.gameObject.SetActive(false);
                    tform3.gameObject.SetActive(false);
                    tform4.gameObject.SetActive(true);
                    tform4.FindChild("Label").GetComponent<UILabel>().text = GlobalFunction.GetTimeStr(dic[i].Time);
                }
                else if (isOpen)
                {
                    // Example with onlineAward 3: slots 1 and 2 show collected, slot 3 is the
                    // current slot, and slots 4 onward show inactive with their required time.
                    if (i < LobbyNetworkManager.playerMisc.onlineAward)
                    {
                        tform1.gameObject.SetActive(true);
                        tform2.gameObject.SetActive(false);
                        tform3.gameObject.SetActive(false);
                        tform4.gameObject.SetActive(false);
                    }
                    else if (i > LobbyNetworkManager.playerMisc.onlineAward)
                    {
                        tform1.gameObject.SetActive(false);
                        tform2.gameObject.SetActive(false);
                        tform3.gameObject.SetActive(false);
                        tform4.gameObject.SetActive(true);
                        tform4.FindChild("Label").GetComponent<UILabel>().text = GlobalFunction.GetTimeStr(dic[i].Time);
                    }
                    else
                    {
                        tform1.gameObject.SetActive(false);
                        tform4.gameObject.SetActive(false);

                        // The current slot shows the remaining countdown until the SLG manager
                        // reports an award waiting, then switches to a collect button wired to
                        // GetOnlineReward.
                        if (!UiSlgManager.waitGetAward)
                        {
                            tform2.gameObject.SetActive(true);
                            tform3.gameObject.SetActive(false);
                            tform2.FindChild("Label").GetComponent<UILabel>().text = GlobalFunction.GetTimeStr(UiSlgManager.onlineAwardLeftTime);
                        }
                        else
                        {
                            tform2.gameObject.SetActive(false);
                            tform3.gameObject.SetActive(true);
                            tform3.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "GetOnlineReward";
                        }
                    }
                }
            }

            onlineRewardGridObj.SetActive(true);
        }
        else
        {
            onlineRewardGridObj.SetActive(false);
        }
    }
    /// <summary>
    /// Sends the claim request, shows a one-second reconnect overlay, and registers the DailyAward
    /// reply as the message that hides the waiting UI.
    /// </summary>
    private void GetOnlineReward()
    {
        NetworkDailyAward.GetOnlineAward();
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_DailyAward);
    }
    /// <summary>
    /// Called from outside with the amount granted: plays the reward sound and opens the result
    /// sub-panel, whose button closes it again.
    /// </summary>
    public void AfterGetOnlineReward(int hcNum)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");

        onlineRewardHcNumPanel.SetActive(true);
        onlineRewardHcNumLabel.text = hcNum.ToString();
        onlineRewardHcNumButton.functionName = "CloseOnlineRewardSubPanel";
    }
    private void CloseOnlineRewardSubPanel()
    {
        onlineRewardHcNumPanel.SetActive(false);
    }
    #endregion

    #region 高校讨伐
    private void OpenBossRushPanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.BossRush) || force);
        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.BossRush;
            this.SetCommonTitle(Global.ActivityShowType.BossRush);
            this.SetActivityPanel(ActivityPanel_BossRush);
            RefreshBossRushPanel();
            intervalBossRush = 0f;
        }
    }
    /// <summary>
    /// Shows the single boss given by param1, which must be numeric or int.Parse throws, then fills
    /// that boss's drop list through the selection handler. The synthetic parameter "id| | " has
    /// three parts; its blank middle part matches no portrait name, so no portrait is marked
    /// selected.
    /// </summary>
    private void RefreshBossRushPanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.BossRush);
        if (tmpFilterActivities.Count > 0)
        {
            ServerActivity tmpServerActivity = tmpFilterActivities[0];
            activityDesc = tmpServerActivity.desc;

            int bossIndex = int.Parse(tmpServerActivity.param1);
            // 设置boss头像
            List<int> bossList = new List<int>();
            bossList.Add(bossIndex);
            RefreshBossRushBossGrid(bossList);
            OnSelectBossRushBossItem(bossList[0] + "| | ");
        }
        this.bossRushDescLabel.text = activityDesc;
        this.bossRushGoButton.functionName = "OnOpenBossRush";
    }
    /// <summary>
    /// Same pooled-cell pattern as RefreshRewardGrid, for boss portraits. Portrait and name come
    /// from the boss-rush row's unit, and stay 0 when either row is missing. Each button carries
    /// "bossRushId|cellName|displayNameId" for OnSelectBossRushBossItem.
    /// </summary>
    private void RefreshBossRushBossGrid(List<int> bossList)
    {
        // 默认大部分物品隐藏
        for (int i = 0; i < m_bossGridItems.Count; i++)
        {
            m_bossGridItems[i].SetActive(false);
        }

        // 显示所有
        bossGridItemObj.SetActive(true);

        for (int i = 0; i < bossList.Count; i++)
        {
            GameObject obj = null;

            // 显示缓存物品，否则自动创建新物品
            if (i < m_bossGridItems.Count)
            {
                obj = m_bossGridItems[i];
            }
            else
            {
                obj = NGUITools.AddChild(bossGridObj, bossGridItemObj);
                m_bossGridItems.Add(obj);
            }

            obj.SetActive(true);
            obj.name = string.Format("{0}_{1:D3}", bossGridItemObj.name, i);


            int displayName = 0;
            int bossPortrait = 0;
            int miniIcon = 0;


            int bossRushId = bossList[i];
            Tab_BossRush tableBossRush = TableManager.GetBossRushByID(bossRushId);
            if (tableBossRush != null)
            {
                int bossUnitId = tableBossRush.BossUnitID;
                Tab_UnitAttribute tableBossUnit = TableManager.GetUnitAttributeByID(bossUnitId);
                if (tableBossUnit != null)
                {
                    displayName = tableBossUnit.DisplayName;
                    bossPortrait = tableBossUnit.LeaderPortrait;
                }

                miniIcon = tableBossRush.MiniIcon;
            }


            // 替换赏金类型图标
            WalnutUiStructure w = obj.GetComponent<WalnutUiStructure>();
            if (w != null)
            {
                UISprite bossIcon = w.GetObj<UISprite>("bossIcon");
                UISprite miniIcon1 = w.GetObj<UISprite>("miniIcon");
                UISprite miniIcon2 = w.GetObj<UISprite>("miniShadowIcon");
                UIButtonMessage button = w.GetObj<UIButtonMessage>("button");

                GlobalFunction.ChangeSpriteAtlas(bossIcon, bossPortrait);
                GlobalFunction.ChangeSpriteAtlas(miniIcon1, miniIcon);
                GlobalFunction.ChangeSpriteAtlas(miniIcon2, miniIcon);
                button.functionName = "OnSelectBossRushBossItem";
                button.strParam = bossRushId + "|" + obj.name + "|" + displayName;
            }
        }

        // 关闭模板
        bossGridItemObj.SetActive(false);

        // 刷新界面
        UIGrid uiGrid = bossGridObj.GetComponent<UIGrid>();
        if (uiGrid != null)
        {
            uiGrid.Reposition();
        }
    }
    /// <summary>
    /// Needs exactly three '|' parts. It lights the selected mark on the portrait whose name equals
    /// part two, then rebuilds the drop grid from the boss-rush row's '|' separated DropShow ids.
    /// Any open item tooltips are dismissed at the end, even when the parameter is malformed.
    /// </summary>
    private void OnSelectBossRushBossItem(string param)
    {
        string[] strs = param.Split('|');
        if (strs.Length == 3)
        {
            // 改变boss头像显示
            for (int i = 0; i < bossGridObj.transform.childCount; i++)
            {
                Transform tform = bossGridObj.transform.GetChild(i);
                WalnutUiStructure p = tform.GetComponent<WalnutUiStructure>();
                if (p != null)
                {
                    GameObject selected = p.GetObj<GameObject>("selected");
                    if (tform.name.Equals(strs[1]))
                    {
                        selected.SetActive(true);
                    }
                    else
                    {
                        selected.SetActive(false);
                    }
                }
            }

            int bossRushId;
            if (int.TryParse(strs[0], out bossRushId))
            {
                // 设置奖励列表
                List<int> itemList = new List<int>();
                Tab_BossRush tableBossRush = TableManager.GetBossRushByID(bossRushId);
                if (tableBossRush != null)
                {
                    string[] drops = tableBossRush.DropShow.Split('|');
                    for (int i = 0; i < drops.Length; i++)
                    {
                        int itemId;
                        if (int.TryParse(drops[i], out itemId))
                        {
                            itemList.Add(itemId);
                        }
                    }
                }
                RefreshBossRushRewardGrid(itemList);
            }
        }

        UiItemBubbleManager.PlayAllAniDisappear();
    }
    /// <summary>
    /// Pooled drop-item grid like RefreshRewardGrid, but with no count label. Rank is taken from
    /// the item row without the minimum-1 fallback; a missing row gives icon 0 and rank 1. The
    /// scroll position is reset every time.
    /// </summary>
    private void RefreshBossRushRewardGrid(List<int> itemList)
    {
        // 默认大部分物品隐藏
        for (int i = 0; i < m_itemGridItems.Count; i++)
        {
            m_itemGridItems[i].SetActive(false);
        }

        // 显示所有
        itemGridItemObj.SetActive(true);

        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject obj = null;

            // 显示缓存物品，否则自动创建新物品
            if (i < m_itemGridItems.Count)
            {
                obj = m_itemGridItems[i];
            }
            else
            {
                obj = NGUITools.AddChild(itemGridObj, itemGridItemObj);
                m_itemGridItems.Add(obj);
            }

            obj.transform.localScale = itemGridItemObj.transform.localScale;
            obj.SetActive(true);

            obj.name = string.Format("{0}_{1:D3}", itemGridItemObj.name, i);


            int itemName = 0;
            int itemIcon = 0;
            int itemRank = 1;
            int itemId = itemList[i];
            Tab_Item tableItem = TableManager.GetItemByID(itemId);
            if (tableItem != null)
            {
                itemName = tableItem.Name;
                itemIcon = tableItem.HaveIcon;
                itemRank = tableItem.Rank;
            }


            // 替换赏金类型图标
            WalnutUiStructure w = obj.GetComponent<WalnutUiStructure>();
            if (w != null)
            {
                UISprite Icon = w.GetObj<UISprite>("icon");
                UISprite Frame = w.GetObj<UISprite>("frame");
                UIButtonMessage button = w.GetObj<UIButtonMessage>("button");

                GlobalFunction.ChangeSpriteAtlas(Icon, itemIcon);
                Frame.color = UIEquipment.GetEquipColorByRank(itemRank);
                button.functionName = "OnSelectBossRushRewardItem";
                button.strParam = obj.name + "|" + itemName;
            }
        }

        // 关闭模板
        itemGridItemObj.SetActive(false);

        // 刷新界面
        UIGrid uiGrid = itemGridObj.GetComponent<UIGrid>();
        if (uiGrid != null)
        {
            uiGrid.Reposition();
        }
        itemDraggablePanel.ResetPosition();
    }
    private void OnSelectBossRushRewardItem(string param)
    {
        OnSelectGridItem(param, itemGridObj);
    }
    private void UpdateBossRushBubble()
    {

    }
    private void UpdateBossRushTime()
    {
        if (intervalBossRush > 0f)
        {
            intervalBossRush -= Time.deltaTime;
        }
        else
        {
            intervalBossRush = 1f;

            RefreshBossRushCD();
        }
    }
    /// <summary>
    /// Boss-rush tick: besides the phase, it checks the unlock each second. An open but locked
    /// activity shows the lock object instead of the go button; the tab edges match legion
    /// construction.
    /// </summary>
    private void RefreshBossRushCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        bool canEnter = GlobalFunction.CheckBossRushUnlock();
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.BossRush, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);


        bossRushTimeLabel.text = timeStr;
        bossRushTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));
        bossRushLockObj.SetActive(isStart && !canEnter);
        // == binds tighter than &&, so this reads isStart && (canEnter == true).
        bossRushGoButton.gameObject.SetActive(isStart && canEnter == show);

        if (isCountDown && !lastStateBossRush1)				// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateBossRush2)					// 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.BossRush, true, true);
        }
        if (isEnd && !lastStateBossRush3)						// 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.BossRush);
        }

        lastStateBossRush1 = isCountDown;
        lastStateBossRush2 = isStart;
        lastStateBossRush3 = isEnd;
    }
    #endregion

    #region 大礼包
    private void OpenHcNumPanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.HcNum) || force);
        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.HcNum;
            this.SetCommonTitle(Global.ActivityShowType.HcNum);
            this.SetActivityPanel(ActivityPanel_HcNum);
            RefreshHcNumPanel();
            intervalHcNum = 0f;
        }
    }
    /// <summary>
    /// Rebuilds one row per HcNum entry, sorted by ascending purchase target in param1. All rows
    /// share the phase of the first listed entry, taken from RefreshSpecificActivityCD before the
    /// sort. The description comes from the smallest-target entry. Rows are hidden when that phase
    /// is neither countdown nor open. Public, so outside code can redraw it after a claim.
    /// </summary>
    public void RefreshHcNumPanel()
    {
        // 取出倒计时信息
        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.HcNum, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);

        // 取出活动列表信息
        string activityDesc = string.Empty;
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.HcNum);
        tmpFilterActivities.Sort(CompareHcNumActivityByNum);
        if (tmpFilterActivities.Count > 0)
        {
            activityDesc = tmpFilterActivities[0].desc;
        }
        this.hcNumDescLabel.text = activityDesc;


        // 设置物品表默认为隐藏
        for (int i = 0; i < m_hcNumGridItems.Count; i++)
        {
            m_hcNumGridItems[i].SetActive(false);
        }

        hcNumGridItemObj.SetActive(true);

        for (int i = 0; i < tmpFilterActivities.Count; i++)
        {
            GameObject obj = null;

            if (i < m_hcNumGridItems.Count)
            {
                obj = m_hcNumGridItems[i];
            }
            else
            {
                obj = NGUITools.AddChild(hcNumGridObj, hcNumGridItemObj);
                m_hcNumGridItems.Add(obj);
            }

            obj.SetActive(true);

            obj.name = string.Format("{0}_{1:D3}", hcNumGridItemObj.name, i);


            ServerActivity tmpServerActivity = tmpFilterActivities[i];
            WalnutUiStructure w = obj.GetComponent<WalnutUiStructure>();
            if (w != null)
            {
                UILabel packageName = w.GetObj<UILabel>("packageName");
                UILabel packageInfo = w.GetObj<UILabel>("packageInfo");
                UISlider progressBar = w.GetObj<UISlider>("progressBar");
                UILabel progressValue = w.GetObj<UILabel>("progressValue");
                UIButtonMessage previewButton = w.GetObj<UIButtonMessage>("previewButton");
                UIButtonMessage getButton = w.GetObj<UIButtonMessage>("getButton");
                GameObject isFinish = w.GetObj<GameObject>("finished");
                GameObject isNotFinish = w.GetObj<GameObject>("unfinished");

                // param1 is the purchase target, param2 the row title and param4 the preview gift
                // list; int.Parse throws on a non-numeric target.
                int limit = int.Parse(tmpServerActivity.param1);

                packageName.text = tmpServerActivity.param2;
                packageInfo.text = string.Format(Global.GetString(23906), limit);
                previewButton.functionName = "OpenPreviewRewardPanel";
                previewButton.strParam = tmpServerActivity.param4;

                if (isCountDown)						// 开启前倒计时
                {
                    progressBar.sliderValue = 0;
                    progressValue.text = "0/" + limit;
                    getButton.gameObject.SetActive(false);
                    isFinish.SetActive(false);
                    isNotFinish.SetActive(true);
                }
                else if (isStart)						// 活动已经开启
                {
                    // 取出此活动已购买的次数
                    int curBuyNum = LobbyNetworkManager.playerGameRecode.GetHcNumActivityBuyNum();
                    int curBuyNumIndex = LobbyNetworkManager.playerGameRecode.GetHcNumActivityBuyNumIndex();

                    // 查看此条活动是否是活动数据类型（主要看index是否重置过且是正确的活动类型时的值）
                    bool isCurIndex = (curBuyNumIndex == tmpServerActivity.index);

                    // 查看活动是否配表为活动类型的活动（主要判断index是否为-1，-1表示此活动配表为非活动类型）
                    // 因为购买次数有两个状态：一个服务器的状态，一个是配表的状态，若两个都不符合，则无法正常显示
                    bool isValidIndex = LobbyNetworkManager.playerGameRecode.CheckActivityIndexIsValid(tmpServerActivity.type, tmpServerActivity.index);

                    if (isValidIndex)
                    {
                        if (!isCurIndex)
                        {
                            // A recorded count belongs to this entry only if its record index
                            // matches the entry's index; otherwise the count is treated as 0.
                            curBuyNum = 0;
                        }

                        // Example: target 5 and 3 purchases give slider 0.6 and "3/5". Reaching 5
                        // fills the bar and shows a claim button carrying the entry's type.
                        if (curBuyNum < limit)
                        {
                            progressBar.sliderValue = 1f * curBuyNum / limit;
                            progressValue.text = curBuyNum + "/" + limit;
                            getButton.gameObject.SetActive(false);
                            isFinish.SetActive(false);
                            isNotFinish.SetActive(true);
                        }
                        else
                        {
                            progressBar.sliderValue = 1f;
                            progressValue.text = limit + "/" + limit;
                            getButton.functionName = "GetHcNumPackage";
                            getButton.strParam = tmpServerActivity.type.ToString();
                            getButton.gameObject.SetActive(true);
                            isFinish.SetActive(false);
                            isNotFinish.SetActive(false);
                        }
                    }
                    else
                    {
                        progressBar.sliderValue = 1f;
                        progressValue.text = limit + "/" + limit;
                        getButton.gameObject.SetActive(false);
                        isFinish.SetActive(true);
                        isNotFinish.SetActive(false);
                    }
                }
                else
                {
                    obj.SetActive(false);
                }
            }
        }

        hcNumGridItemObj.SetActive(false);


        // 设置UIGrid控件
        UIGrid uiGrid = hcNumGridObj.GetComponent<UIGrid>();
        if (uiGrid != null)
        {
            uiGrid.Reposition();
        }
    }
    private void UpdateHcNumTime()
    {
        if (intervalHcNum > 0f)
        {
            intervalHcNum -= Time.deltaTime;
        }
        else
        {
            intervalHcNum = 1f;

            RefreshHcNumCD();
        }
    }
    /// <summary>
    /// HcNum tick: only the time label and tab edges. Entering open also rebuilds the rows, since
    /// their state depends on the phase. Entering ended rebuilds the list only when the entry's
    /// param6 equals the manager's stop tag.
    /// </summary>
    private void RefreshHcNumCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.HcNum, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);


        hcNumTimeLabel.text = timeStr;
        hcNumTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));

        if (isCountDown && !lastStateHcNum1)						// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateHcNum2)							// 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.HcNum, true, true);
            this.RefreshHcNumPanel();
        }
        if (isEnd && !lastStateHcNum3)								// 某个活动结束阶段
        {
            if (serverActivity != null)
            {
                if (serverActivity.param6.Equals(ServerActivityManager.StopTag))					// 此活动为手动停止时，显示为未开启状态，因此需检测param6是否是等于stop
                {
                    RefreshActivityList(true, true, Global.ActivityShowType.HcNum);
                }
            }
        }

        lastStateHcNum1 = isCountDown;
        lastStateHcNum2 = isStart;
        lastStateHcNum3 = isEnd;
    }
    /// <summary>
    /// param is the activity type stored on the claim button. The request is sent with it, and the
    /// HcNum reply hides the waiting overlay.
    /// </summary>
    private void GetHcNumPackage(string param)
    {
        int showType;
        if (int.TryParse(param, out showType))
        {
            NetworkActivity.SendGetHcNumPackage(showType);
            UIGlobalManager.Active.ShowReconnectWaiting(1f);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Activity_HcNum);
        }
    }
    /// <summary>
    /// Orders HcNum entries by numeric param1; unparsable values count as 0, and a pair not both of
    /// that type compares equal.
    /// </summary>
    private int CompareHcNumActivityByNum(ServerActivity a, ServerActivity b)
    {
        int result = 0;

        if (a.showType == (int)Global.ActivityShowType.HcNum && b.showType == (int)Global.ActivityShowType.HcNum)
        {
            int aParam1 = 0;
            int bParam2 = 0;
            int.TryParse(a.param1, out aParam1);
            int.TryParse(b.param1, out bParam2);
            if (aParam1 < bParam2)
            {
                result = -1;
            }
            else if (aParam1 > bParam2)
            {
                result = 1;
            }
        }

        return result;
    }
    #endregion

    #region 体力赠送
    private void OpenMoreCpPanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.MoreCp) || force);
        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.MoreCp;
            this.SetCommonTitle(Global.ActivityShowType.MoreCp);
            this.SetActivityPanel(ActivityPanel_MoreCp);
            RefreshMoreCpPanel();
            intervalMoreCp = 0f;
        }
    }
    /// <summary>
    /// Fills the noon and dusk blocks. Each entry's type picks the block, param1 is the amount and
    /// param2 and param3 the start and end hours, e.g. "12" and "14" show "12:00 - 14:00". All
    /// state objects start hidden; RefreshMoreCpCD sets them on the next tick because the timer was
    /// zeroed.
    /// </summary>
    public void RefreshMoreCpPanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.MoreCp);
        if (tmpFilterActivities.Count > 0)
        {
            activityDesc = tmpFilterActivities[0].desc;
        }
        this.moreCpDescLabel.text = activityDesc;



        for (int i = 0; i < tmpFilterActivities.Count; i++)
        {
            ServerActivity tmpServerActivity = tmpFilterActivities[i];

            // 活动确定时间的面板
            GameObject targetObj = null;
            if (tmpServerActivity.type == (int)Global.ActivityType.MoreCpNoon)
            {
                targetObj = moreCpNoonObj;
            }
            else if (tmpServerActivity.type == (int)Global.ActivityType.MoreCpDusk)
            {
                targetObj = moreCpDuskObj;
            }
            // 显示具体信息
            if (targetObj != null)
            {
                WalnutUiStructure w = targetObj.GetComponent<WalnutUiStructure>();
                if (w != null)
                {
                    UILabel cpNum = w.GetObj<UILabel>("cpNum");
                    UILabel cpTime = w.GetObj<UILabel>("cpTime");
                    UIButtonMessage getButton = w.GetObj<UIButtonMessage>("getButton");
                    GameObject isFinish = w.GetObj<GameObject>("finished");
                    GameObject isNotFinish = w.GetObj<GameObject>("unfinished");

                    cpNum.text = "+ " + tmpServerActivity.param1;
                    cpTime.text = tmpServerActivity.param2 + ":00 - " + tmpServerActivity.param3 + ":00";
                    getButton.functionName = "GetCommandPoint";
                    // Button parameter "type|amount" is split by GetCommandPoint; only the type is
                    // sent to the server.
                    getButton.strParam = tmpServerActivity.type.ToString() + "|" + tmpServerActivity.param1;
                    getButton.gameObject.SetActive(false);
                    isFinish.SetActive(false);
                    isNotFinish.SetActive(false);
                }
            }
        }
    }

    private void UpdateMoreCpTime()
    {
        if (intervalMoreCp > 0f)
        {
            intervalMoreCp -= Time.deltaTime;
        }
        else
        {
            intervalMoreCp = 1f;

            RefreshMoreCpCD();
        }
    }
    /// <summary>
    /// Sets each block's state from the current hour and whether the record allows a claim. Inside
    /// the half-open window [start, end), the block shows the claim button if claimable and
    /// finished otherwise. Outside it, the block shows unfinished if still claimable and finished
    /// if not. For example, with 12 and 14, hour 13 is inside and hour 14 is outside.
    /// refreshOnlyOne limits the pass to entries whose type equals refreshType.
    /// </summary>
    public void RefreshMoreCpCD(bool refreshOnlyOne = false, int refreshType = 0)
    {
        const bool show = true;

        int curServerTime = (int)Global.GetCurServerTime();
        int curHour = GlobalFunction.GetHourOfDayFromTime(curServerTime);


        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.MoreCp);
        for (int i = 0; i < tmpFilterActivities.Count; i++)
        {
            ServerActivity tmpServerActivity = tmpFilterActivities[i];

            // 刷新单个情况
            if (refreshOnlyOne)
            {
                if (refreshType != tmpServerActivity.type)
                {
                    continue;
                }
            }

            // 活动确定时间的面板
            GameObject targetObj = null;
            bool canGetCp = false;
            if (tmpServerActivity.type == (int)Global.ActivityType.MoreCpNoon)
            {
                targetObj = moreCpNoonObj;
                canGetCp = LobbyNetworkManager.playerGameRecode.CheckCpActivityCpCanGet(tmpServerActivity.type, curServerTime);
            }
            else if (tmpServerActivity.type == (int)Global.ActivityType.MoreCpDusk)
            {
                targetObj = moreCpDuskObj;
                canGetCp = LobbyNetworkManager.playerGameRecode.CheckCpActivityCpCanGet(tmpServerActivity.type, curServerTime);
            }
            // 显示具体信息
            if (targetObj != null)
            {
                WalnutUiStructure w = targetObj.GetComponent<WalnutUiStructure>();
                if (w != null)
                {
                    UIButtonMessage getButton = w.GetObj<UIButtonMessage>("getButton");
                    GameObject isFinish = w.GetObj<GameObject>("finished");
                    GameObject isNotFinish = w.GetObj<GameObject>("unfinished");

                    int startTime = int.Parse(tmpServerActivity.param2);
                    int endTime = int.Parse(tmpServerActivity.param3);

                    if (curHour >= startTime && curHour < endTime)
                    {
                        getButton.gameObject.SetActive(canGetCp == show);
                        isFinish.SetActive(!canGetCp);
                        isNotFinish.SetActive(false);
                    }
                    else
                    {
                        getButton.gameObject.SetActive(false);
                        isFinish.SetActive(!canGetCp);
                        isNotFinish.SetActive(canGetCp == show);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Expects "type|amount". It reads game config 61 parameter 0 as the cap and sends the claim
    /// only while the player's command points are below it; at or above the cap it shows an alert.
    /// Non-numeric parts throw in int.Parse.
    /// </summary>
    private void GetCommandPoint(string param)
    {
        // 【所有CP奖励】
        string[] strs = param.Split('|');
        if (strs.Length == 2)
        {
            int gameRecodeType = int.Parse(strs[0]);

            int cpCount = int.Parse(strs[1]);

            Tab_GameConfig config = TableManager.GetGameConfigByID(61);
            if (config != null)
            {
                // 取出CP上限值
                int curCommandPoint = LobbyNetworkManager.playerInfo.CommandPoint;
                int commandPointMax = int.Parse(config.GetParambyIndex(0));

                if (curCommandPoint < commandPointMax)
                {
                    NetworkActivity.SendGetCommandPoint(gameRecodeType);
                    UIGlobalManager.Active.ShowReconnectWaiting(1f);
                    UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Activity_CommandPoint);
                }
                else
                {
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(28553), DataTables.GameConst.Color_Red_Negative);
                }
            }
        }
    }
    #endregion

    #region 十字噩梦之经验奖励
    private void OpenMoreExpPanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.MoreExp) || force);
        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.MoreExp;
            this.SetCommonTitle(Global.ActivityShowType.MoreExp);
            this.SetActivityPanel(ActivityPanel_MoreExp);
            RefreshMoreExpPanel();
            intervalMoreExp = 0f;
        }
    }
    /// <summary>
    /// param1 fills both the description's {0} placeholder and the reward label; the go button
    /// leads to the battle campaign.
    /// </summary>
    private void RefreshMoreExpPanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        string exchangeNum = string.Empty;			// 服务器设置的兑换比例，小于100
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.MoreExp);
        if (tmpFilterActivities.Count > 0)
        {
            ServerActivity tmpServerActivity = tmpFilterActivities[0];
            activityDesc = tmpServerActivity.desc;
            exchangeNum = tmpServerActivity.param1;
        }

        this.moreExpDescLabel.text = string.Format(activityDesc, exchangeNum);
        this.moreExpRewardLabel.text = exchangeNum;
        this.moreExpGoButton.functionName = "OnOpenBattle";
    }

    // 刷新经验奖励倒计时
    private void UpdateMoreExpTime()
    {
        if (intervalMoreExp > 0f)
        {
            intervalMoreExp -= Time.deltaTime;
        }
        else
        {
            intervalMoreExp = 1f;

            RefreshMoreExpCD();
        }
    }
    /// <summary>
    /// Same phase tick and tab-update edges as legion construction, applied to MoreExp.
    /// </summary>
    private void RefreshMoreExpCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.MoreExp, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);


        moreExpTimeLabel.text = timeStr;
        moreExpTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));
        moreExpGoButton.gameObject.SetActive(isStart == show);

        if (isCountDown && !lastStateMoreExp1)				// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateMoreExp2)					// 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.MoreExp, true, true);
        }
        if (isEnd && !lastStateMoreExp3)						// 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.MoreExp);
        }

        lastStateMoreExp1 = isCountDown;
        lastStateMoreExp2 = isStart;
        lastStateMoreExp3 = isEnd;
    }
    #endregion

    #region 十字噩梦之小铜钱奖励
    private void OpenMoreTicketPanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.MoreTicket) || force);
        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.MoreTicket;
            this.SetCommonTitle(Global.ActivityShowType.MoreTicket);
            this.SetActivityPanel(ActivityPanel_MoreTicket);
            RefreshMoreTicketPanel();
            intervalMoreTicket = 0f;
        }
    }
    /// <summary>
    /// param1 fills the description placeholder and the reward label; the go button routes to the
    /// boss-rush screen.
    /// </summary>
    private void RefreshMoreTicketPanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        string exchangeNum = string.Empty;			// 服务器设置的兑换比例，小于100
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.MoreTicket);
        if (tmpFilterActivities.Count > 0)
        {
            ServerActivity tmpServerActivity = tmpFilterActivities[0];
            activityDesc = tmpServerActivity.desc;
            exchangeNum = tmpServerActivity.param1;
        }

        this.moreTicketDescLabel.text = string.Format(activityDesc, exchangeNum);
        this.moreTicketRewardLabel.text = exchangeNum;
        this.moreTicketGoButton.functionName = "OnOpenBossRush";
    }

    // 刷新小铜钱倒计时
    private void UpdateMoreTicketTime()
    {
        if (intervalMoreTicket > 0f)
        {
            intervalMoreTicket -= Time.deltaTime;
        }
        else
        {
            intervalMoreTicket = 1f;

            RefreshMoreTicketCD();
        }
    }
    /// <summary>
    /// The go button leads to boss rush, so the lock and button here follow the boss-rush unlock
    /// check, as in RefreshBossRushCD.
    /// </summary>
    private void RefreshMoreTicketCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        bool canEnter = GlobalFunction.CheckBossRushUnlock();
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.MoreTicket, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);


        moreTicketTimeLabel.text = timeStr;
        moreTicketTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));
        moreTicketLockObj.SetActive(isStart && !canEnter);
        moreTicketGoButton.gameObject.SetActive(isStart && canEnter == show);

        if (isCountDown && !lastStateMoreTicket1)				// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateMoreTicket2)					// 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.MoreTicket, true, true);
        }
        if (isEnd && !lastStateMoreTicket3)						// 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.MoreTicket);
        }

        lastStateMoreTicket1 = isCountDown;
        lastStateMoreTicket2 = isStart;
        lastStateMoreTicket3 = isEnd;
    }
    #endregion

    #region 十字噩梦之积分奖励
    private void OpenMoreScorePanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.MoreScore) || force);
        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.MoreScore;
            this.SetCommonTitle(Global.ActivityShowType.MoreScore);
            this.SetActivityPanel(ActivityPanel_MoreScore);
            RefreshMoreScorePanel();
            intervalMoreScore = 0f;
        }
    }
    /// <summary>
    /// param1 fills the description placeholder and the reward label; the go button opens the NvN
    /// entry on the world map.
    /// </summary>
    private void RefreshMoreScorePanel()
    {
        // 设置面板内容
        string activityDesc = string.Empty;
        string exchangeNum = string.Empty;			// 服务器设置的兑换比例，小于100
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.MoreScore);
        if (tmpFilterActivities.Count > 0)
        {
            ServerActivity tmpServerActivity = tmpFilterActivities[0];
            activityDesc = tmpServerActivity.desc;
            exchangeNum = tmpServerActivity.param1;
        }

        this.moreScoreDescLabel.text = string.Format(activityDesc, exchangeNum);
        this.moreScoreRewardLabel.text = exchangeNum;
        this.moreScoreGoButton.functionName = "OnOpenNvN";
    }

    // 刷新积分奖励倒计时
    private void UpdateMoreScoreTime()
    {
        if (intervalMoreScore > 0f)
        {
            intervalMoreScore -= Time.deltaTime;
        }
        else
        {
            intervalMoreScore = 1f;

            RefreshMoreScoreCD();
        }
    }
    /// <summary>
    /// The go button needs the activity open, NvN unlocked and NvN currently open, while the lock
    /// object only considers the unlock. An open, unlocked activity while NvN is closed therefore
    /// shows neither.
    /// </summary>
    private void RefreshMoreScoreCD()
    {
        const bool show = true;

        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        bool isNvNOpen = GlobalFunction.CheckIsNvNOpen();
        bool canEnter = GlobalFunction.CheckNvNUnlock();
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.MoreScore, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);


        moreScoreTimeLabel.text = timeStr;
        moreScoreTimeLabel.gameObject.SetActive(isCountDown || (isStart == show));
        moreScoreLockObj.SetActive(isStart && !canEnter);
        moreScoreGoButton.gameObject.SetActive(isStart && canEnter && isNvNOpen == show);

        if (isCountDown && !lastStateMoreScore1)				// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateMoreScore2)					// 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.MoreScore, true, true);
        }
        if (isEnd && !lastStateMoreScore3)						// 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.MoreScore);
        }

        lastStateMoreScore1 = isCountDown;
        lastStateMoreScore2 = isStart;
        lastStateMoreScore3 = isEnd;
    }
    #endregion

    #region 朋友人数
    /// <summary>
    /// Unlike the other openers, this does not zero its timer; the row content is built right here
    /// instead.
    /// </summary>
    private void OpenFriendNumPanel(bool force = false)
    {
        bool needOpen = ((curActivityShowType != Global.ActivityShowType.FriendNumNew) || force);
        if (needOpen)
        {
            curActivityShowType = Global.ActivityShowType.FriendNumNew;
            this.SetCommonTitle(Global.ActivityShowType.FriendNumNew);
            this.SetActivityPanel(ActivityPanel_FriendNumNew);
            RefreshFriendNumPanel();
        }
    }
    /// <summary>
    /// Same row layout as RefreshHcNumPanel, but progress is the current friend count, shown during
    /// countdown too. For example, 7 friends with target 10 give slider 0.7 and "7/10". Rows use
    /// the phase of the first listed entry, and repositioning is deferred through repositionNow
    /// instead of running immediately.
    /// </summary>
    public void RefreshFriendNumPanel()
    {
        // 取出倒计时信息
        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.FriendNumNew, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);

        // 取出活动列表信息
        List<ServerActivity> tmpFilterActivities = LobbyNetworkManager.serverActivityManager.GetShowActivitiesByType(Global.ActivityShowType.FriendNumNew);
        tmpFilterActivities.Sort(CompareFriendNumActivityByNum);
        string activityDesc = string.Empty;
        if (tmpFilterActivities.Count > 0)
        {
            activityDesc = tmpFilterActivities[0].desc;
        }
        this.friendNumDescLabel.text = activityDesc;
        this.friendNumGoButton.functionName = "OnOpenAlly";


        // 设置物品表默认为隐藏
        int FriendNum = FriendLogic.m_friendInfoList.Count;
        for (int i = 0; i < m_friendNumGridItems.Count; i++)
        {
            m_friendNumGridItems[i].SetActive(false);
        }

        friendNumGridItemObj.SetActive(true);

        for (int i = 0; i < tmpFilterActivities.Count; i++)
        {
            GameObject obj = null;

            if (i < m_friendNumGridItems.Count)
            {
                obj = m_friendNumGridItems[i];
            }
            else
            {
                obj = NGUITools.AddChild(friendNumGridObj, friendNumGridItemObj);
                m_friendNumGridItems.Add(obj);
            }

            obj.SetActive(true);

            obj.name = string.Format("{0}_{1:D3}", friendNumGridItemObj.name, i);


            ServerActivity tmpServerActivity = tmpFilterActivities[i];
            WalnutUiStructure w = obj.GetComponent<WalnutUiStructure>();
            if (w != null)
            {
                UILabel packageName = w.GetObj<UILabel>("packageName");
                UILabel packageInfo = w.GetObj<UILabel>("packageInfo");
                UISlider progressBar = w.GetObj<UISlider>("progressBar");
                UILabel progressValue = w.GetObj<UILabel>("progressValue");
                UIButtonMessage previewButton = w.GetObj<UIButtonMessage>("previewButton");
                UIButtonMessage getButton = w.GetObj<UIButtonMessage>("getButton");
                GameObject isFinish = w.GetObj<GameObject>("finished");
                GameObject isNotFinish = w.GetObj<GameObject>("unfinished");

                int limit = int.Parse(tmpServerActivity.param1);

                packageName.text = tmpServerActivity.param2;
                packageInfo.text = string.Format(Global.GetString(23908), limit);
                previewButton.functionName = "OpenPreviewRewardPanel";
                previewButton.strParam = tmpServerActivity.param4;

                if (isCountDown)						// 开启前倒计时
                {
                    progressBar.sliderValue = 1f * FriendNum / limit;
                    progressValue.text = FriendNum + "/" + limit;
                    getButton.gameObject.SetActive(false);
                    isFinish.SetActive(false);
                    isNotFinish.SetActive(true);
                }
                else if (isStart)						// 活动已经开启
                {
                    // 查看活动是否配表为活动类型的活动（主要判断index是否为-1，-1表示此活动配表为非活动类型）
                    // 因为购买次数有两个状态：一个服务器的状态，一个是配表的状态，若两个都不符合，则无法正常显示
                    bool isValidIndex = LobbyNetworkManager.playerGameRecode.CheckActivityIndexIsValid(tmpServerActivity.type, tmpServerActivity.index);

                    if (isValidIndex)
                    {
                        if (FriendNum < limit)
                        {
                            progressBar.sliderValue = 1f * FriendNum / limit;
                            progressValue.text = FriendNum + "/" + limit;
                            getButton.gameObject.SetActive(false);
                            isFinish.SetActive(false);
                            isNotFinish.SetActive(true);
                        }
                        else
                        {
                            progressBar.sliderValue = 1f;
                            progressValue.text = limit + "/" + limit;
                            getButton.functionName = "GetFriendNumPackage";
                            getButton.strParam = tmpServerActivity.type.ToString();
                            getButton.gameObject.SetActive(true);
                            isFinish.SetActive(false);
                            isNotFinish.SetActive(false);
                        }
                    }
                    else
                    {
                        progressBar.sliderValue = 1f;
                        progressValue.text = limit + "/" + limit;
                        getButton.gameObject.SetActive(false);
                        isFinish.SetActive(true);
                        isNotFinish.SetActive(false);
                    }
                }
                else
                {
                    obj.SetActive(false);
                }
            }
        }

        friendNumGridItemObj.SetActive(false);


        // 设置UIGrid控件
        UIGrid uiGrid = friendNumGridObj.GetComponent<UIGrid>();
        if (uiGrid != null)
        {
            uiGrid.repositionNow = true;
        }
    }
    private void UpdateFriendNumTime()
    {
        if (intervalFriendNum > 0f)
        {
            intervalFriendNum -= Time.deltaTime;
        }
        else
        {
            intervalFriendNum = 1f;

            RefreshFriendNumCD();
        }
    }
    /// <summary>
    /// No labels to update; it only tracks phase edges. Entering open also rebuilds the friend
    /// rows, since their claim state depends on the phase.
    /// </summary>
    private void RefreshFriendNumCD()
    {
        ServerActivity serverActivity = null;
        bool isCountDown = false;
        bool isStart = false;
        bool isEnd = false;
        string timeStr = string.Empty;
        this.RefreshSpecificActivityCD(Global.ActivityShowType.FriendNumNew, ref serverActivity, ref isCountDown, ref isStart, ref isEnd, ref timeStr);

        if (isCountDown && !lastStateFriendNum1)				// 某个活动进入倒计时阶段
        {
            RefreshActivityList(true);
        }
        if (isStart && !lastStateFriendNum2)					// 某个活动进入解锁阶段
        {
            this.RefreshActivityListItemFromUpdate(Global.ActivityShowType.FriendNumNew, true, true);
            this.RefreshFriendNumPanel();
        }
        if (isEnd && !lastStateFriendNum3)						// 某个活动结束阶段
        {
            RefreshActivityList(true, true, Global.ActivityShowType.FriendNumNew);
        }

        lastStateFriendNum1 = isCountDown;
        lastStateFriendNum2 = isStart;
        lastStateFriendNum3 = isEnd;
    }
    /// <summary>
    /// param is the activity type stored on the claim button; the FriendNum reply hides the waiting
    /// overlay.
    /// </summary>
    private void GetFriendNumPackage(string param)
    {
        int showType;
        if (int.TryParse(param, out showType))
        {
            NetworkActivity.SendGetFriendNumPackage(showType);
            UIGlobalManager.Active.ShowReconnectWaiting(1f);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Activity_FriendNum);
        }
    }
    /// <summary>
    /// Orders FriendNumNew entries by numeric target in param1; unparsable values count as 0, and
    /// other pairs compare equal.
    /// </summary>
    private int CompareFriendNumActivityByNum(ServerActivity a, ServerActivity b)
    {
        int result = 0;

        if (a.showType == (int)Global.ActivityShowType.FriendNumNew && b.showType == (int)Global.ActivityShowType.FriendNumNew)
        {
            int aParam1 = 0;
            int bParam2 = 0;
            int.TryParse(a.param1, out aParam1);
            int.TryParse(b.param1, out bParam2);
            if (aParam1 < bParam2)
            {
                result = -1;
            }
            else if (aParam1 > bParam2)
            {
                result = 1;
            }
        }

        return result;
    }
    #endregion
    /// <summary>
    /// False while the window exists and is active in the hierarchy; true when no instance was
    /// assigned or it is inactive. Unity's object truth test also treats a destroyed instance as
    /// absent.
    /// </summary>
    public static bool CanShowChannel()
    {
        return !(Active && Active.gameObject.activeInHierarchy);
    }
}
