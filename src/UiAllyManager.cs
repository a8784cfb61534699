/*
 * Runs a multi-page ally screen. OpenAllyContent keeps one page root active at a time: main, ally
 * list, search, requests, lead, or the Nvn battle list. Each page has an Open method that switches
 * to it and a Refresh method that rebuilds its rows from static data in FriendLogic, SlgManager
 * and LobbyNetworkManager. Refresh code writes each row's index or uuid into its UIButtonMessage
 * strParam, and the string-taking handlers parse that value back. An index therefore only refers
 * to the right entry while the list and page index that drew the row are unchanged. Network
 * actions go through NetworkFriend and show a waiting overlay that clears on a named server
 * message, and UpdateLists redraws whichever pages are active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UiAllyManager : UIControl {
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it untouched. ReleaseMemory
    /// resets it to null, which makes CanShowChannel report true.
    /// </summary>
    public static UiAllyManager Active = null;

    private void Awake() {
        if (Active == null) {
            Active = this;
        }
    }

    private void Update() {

    }

    /// <summary>
    /// Clears only the static reference; page objects and pooled rows are left as they are.
    /// </summary>
    public override void ReleaseMemory() {
        Active = null;
    }

    /// <summary>
    /// Opening always lands on the main page first. If a caller set OpenAllyListImmediately before
    /// opening, it then jumps to the ally list, and OpenAllyList clears the flag.
    /// RefreshOperationIgnore(true) here is matched by RefreshOperationIgnore(false) in
    /// ReleaseUIData.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex) {
        base.InitUIData(fhId, dbIndex);

        OpenAllyMain();
        RefreshOperationIgnore(true);
        if (OpenAllyListImmediately) {
            OpenAllyList();
        }

        // Refreshes channel display after the screen becomes visible; CanShowChannel below reports
        // false while this object is active in the hierarchy.
        UIChannelManager.RefeshUIShow();
    }

    /// <summary>
    /// Resets the jump flag so a later open shows only the main page unless a caller requests the
    /// list again.
    /// </summary>
    public override void ReleaseUIData() {
        base.ReleaseUIData();
        OpenAllyListImmediately = false;
        RefreshOperationIgnore(false);
    }

    /// <summary>
    /// Closes the whole screen through the UI manager and refreshes channel display. If the world
    /// activity panel is open on the FriendNumNew view, its friend-count panel is redrawn after
    /// this screen closes.
    /// </summary>
    private void QuitAllyManager() {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.AllyManager, true);
        UIChannelManager.RefeshUIShow();

        if (UiWorldActivity.Active && UiWorldActivity.Active.gameObject.activeInHierarchy && UiWorldActivity.Active.curActivityShowType == Global.ActivityShowType.FriendNumNew) {
            UiWorldActivity.Active.RefreshFriendNumPanel();
        }
    }

    /// <summary>
    /// Relative child paths inside row prefabs. ItemPath is a prefix joined with the others, e.g.
    /// ItemPath + NameLabelPath gives "Ally_Info/Label_Name". Pages join them with different middle
    /// segments ("VIP/", "Lord_Info/Lord_Name/"), so each page's row prefab must match the path its
    /// refresh code builds or FindChild returns null.
    /// </summary>
    private string ItemPath = "Ally_Info/";
    private string NobilityLabelPath = "Label_VIP";
    private string VipIconPath = "VIP_Icon";
    private string NameLabelPath = "Label_Name";
    private string PortraitPath = "Hero_Portrait";

    /// <summary>
    /// Activates the page passed in and deactivates the other five; a null argument changes
    /// nothing. Each page field is null-checked first, so an unassigned page is skipped.
    /// </summary>
    private void OpenAllyContent(GameObject go) {
        if (go) {
            if (AllyMain) {
                AllyMain.SetActive(go == AllyMain);
            }

            if (AllyList) {
                AllyList.SetActive(go == AllyList);
            }

            if (AllySearch) {
                AllySearch.SetActive(go == AllySearch);
            }

            if (AllyRequest) {
                AllyRequest.SetActive(go == AllyRequest);
            }

            if (AllyLead) {
                AllyLead.SetActive(go == AllyLead);
            }

            if (NvnList) {
                NvnList.SetActive(go == NvnList);
            }
        }
    }

    #region All Lists

    /// <summary>
    /// Public refresh hook that redraws only the pages currently active in the hierarchy; it
    /// requires all six page fields to be assigned. On the lead page, SetFriendInfo with
    /// clearIfInvalid false re-reads both slot armies. It keeps the current newFriend whenever the
    /// uuid lookup returns null.
    /// </summary>
    public void UpdateLists() {
        if (AllyList.activeInHierarchy) {
            RefreshFriendList();
        }
        if (AllySearch.activeInHierarchy) {
            RefreshSearchResult();
        }
        if (AllyMain.activeInHierarchy) {
            RefreshRequestNumber();
            RefreshMessages();
        }
        if (AllyRequest.activeInHierarchy) {
            RefreshRequests();
        }
        if (AllyLead.activeInHierarchy) {
            SetFriendInfo(string.Empty, false);
            RefreshAllyLead();
        }
        if (NvnList.activeInHierarchy) {
            RefreshNvnList();
        }
    }

    /// <summary>
    /// Builds the fixed child names used by the search, request, visit and terminate lookups: 3
    /// gives "Ally_03" and 12 gives "Ally_12". Ally list rows are named from AllyListItem.name with
    /// the same two-digit format, so lookups in AllyListGrid match them only when that prefab is
    /// named "Ally".
    /// </summary>
    private string GetListItemPrefix(int idx) {
        if (idx >= 10) {
            return "Ally_" + idx;
        } else {
            return "Ally_" + "0" + idx;
        }
    }

    /// <summary>
    /// Receives the uuid that list, search and request rows store in their strParam and opens the
    /// lord info view for it.
    /// </summary>
    private void OnFriendInfo(string uuid) {
        GlobalFunction.ShowLordInfo(uuid);
    }

    #endregion

    #region Main Page

    public GameObject AllyMain;
    public GameObject AllyMainGrid;
    public UIGrid AllyMainButtonGrid;
    public GameObject AllyMainButtonNvn;

    /// <summary>
    /// Badge shown when any friend has a pending reward, as decided by HaveReward.
    /// </summary>
    public GameObject AllyRewardReminder;
    /// <summary>
    /// Badge and count label shown while friend requests are pending; RefreshRequestNumber drives
    /// both.
    /// </summary>
    public GameObject AllyMainButtonRequestReminder;
    public UILabel AllyMainButtonRequestReminderLabel;

    /// <summary>
    /// OpenAllyMain sets this to true. CloseAllyList and CloseNvnList go back to the main page when
    /// it is true and close the whole screen when it is false. Nothing in this class sets it to
    /// false, so a false value comes from outside callers or serialized data.
    /// </summary>
    public bool needOpenMainAllyPage = true;

    /// <summary>
    /// Shows the main page and rebuilds its badges and message rows. The Nvn button appears only in
    /// Nvn mode.
    /// </summary>
    private void OpenAllyMain() {
        needOpenMainAllyPage = true;
        OpenAllyContent(AllyMain);
        
        if (SlgManager.IsInNVNMode()) {
            AllyMainButtonNvn.SetActive(true);
        } else {
            AllyMainButtonNvn.SetActive(false);
        }

        HideFacebookButton();

        // Flags the button grid to lay itself out again on its next update, after the Nvn button
        // and the button handed to UiShare may have changed visibility.
        AllyMainButtonGrid.repositionNow = true;

        RefreshRequestNumber();
        RefreshMessages();
        RefreshRewardReminder();
    }

    private void CloseAllyMain() {
        QuitAllyManager();
    }

    /// <summary>
    /// Example: 3 pending requests shows the badge with "3"; 0 hides the badge.
    /// </summary>
    private void RefreshRequestNumber() {
        int count = FriendLogic.friendRequests.m_messageList.Count;
        if (count > 0) {
            AllyMainButtonRequestReminder.SetActive(true);
            AllyMainButtonRequestReminderLabel.text = count.ToString();
        } else {
            AllyMainButtonRequestReminder.SetActive(false);
        }
    }

    /// <summary>
    /// Fills grid slots named "Message_0", "Message_1" and so on, one per grid child, from
    /// friendMessages in list order. Each drawn message is marked read after its colour is chosen,
    /// so an unread message shows yellow on the first refresh and white afterwards. The read flags
    /// are saved at the end. Entries of an unknown type are removed from the list while rendering.
    /// </summary>
    private void RefreshMessages() {
        int count = AllyMainGrid.transform.childCount;
        int friendInfoIndex = 0;
        for (int i = 0; i < count; i++) {
            // Requires every grid child from 0 to childCount-1 to be named "Message_i"; the
            // SetActive calls below need a non-null result.
            Transform it = AllyMainGrid.transform.FindChild("Message_" + i);
            if (friendInfoIndex < FriendLogic.friendMessages.m_messageList.Count) {
                int messageID = -1;
                // Deletes unknown-type entries until a known type is found or the list runs out.
                // RemoveAt shifts the next entry into friendInfoIndex, so the index is not
                // advanced inside this loop. Example: for [Unknown, Confirm], the first pass
                // removes Unknown, Confirm moves to index 0, and the second pass picks its string
                // id and exits.
                while (true) {
                    // Each known type selects a string-table id; -1 stays only when the default
                    // branch removed the entry.
                    switch (FriendLogic.friendMessages.m_messageList[friendInfoIndex].messagetype) {
                        case FriendMessage.FriendMessageType.Confirm:
                            messageID = 921;
                            break;
                        case FriendMessage.FriendMessageType.Cancel:
                            messageID = 922;
                            break;
                        case FriendMessage.FriendMessageType.Deleted:
                            messageID = 923;
                            break;
                        default:
                            Debug.LogWarning("Find wrong type of friend message! Delete it.");
                            FriendLogic.friendMessages.m_messageList.RemoveAt(friendInfoIndex);
                            break;
                    }

                    // Stops once a known type was found, or once removals have pushed the index
                    // past the end of the list. In that case the slot is hidden below.
                    if (messageID != -1 || friendInfoIndex >= FriendLogic.friendMessages.m_messageList.Count) {
                        break;
                    }
                }

                if (messageID != -1) {
                    it.gameObject.SetActive(true);
                    string message = Global.GetString(messageID);
                    UILabel label = it.GetComponentInChildren<UILabel>();
                    FriendMessage mes = FriendLogic.friendMessages.m_messageList[friendInfoIndex];
                    // The localized template has its "%s" replaced by the sender's nickname.
                    label.text = message.Replace("%s", mes.nickname);
                    if (!mes.isRead) {
                        label.color = Color.yellow;
                    } else {
                        label.color = Color.white;
                    }
                    // Marked read only after the colour is picked, so this refresh still shows it
                    // highlighted.
                    mes.isRead = true;
                } else {
                    it.gameObject.SetActive(false);
                }
            } else {
                it.gameObject.SetActive(false);
            }
            // The slot and message indexes advance together, so slot i shows the i-th surviving
            // message. Removals above can make the list shorter than when the loop began, and
            // later slots are then hidden.
            friendInfoIndex++;
        }

        // Needs a UIDraggablePanel on the grid's parent; it scrolls back to the start after the
        // rows change.
        AllyMainGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();

        // Persists the isRead flags changed above.
        PlayerSetting.SaveFriendMessage();
    }

    public void RefreshRewardReminder() {
        AllyRewardReminder.SetActive(HaveReward());
    }

    /// <summary>
    /// Static, so callers can ask without an instance. It returns true as soon as one friend has
    /// gettime &gt; 0, and false for an empty list.
    /// </summary>
    public static bool HaveReward() {
        bool haveReward = false;
        foreach (FriendInfo friend in FriendLogic.m_friendInfoList) {
            if (friend.gettime > 0) {
                haveReward = true;
                break;
            }
        }
        return haveReward;
    }

    #endregion

    #region Demolitions Page

    public GameObject NvnList;

    /// <summary>
    /// Rows per Nvn page; e.g. 25 entries make 3 pages, the last holding 5.
    /// </summary>
    private int ItemNumberPerPage = 10;

    public List<UICheckbox> FilterCheckboxes = new List<UICheckbox>();

    public List<GameObject> SortButtons = new List<GameObject>();
    /// <summary>
    /// One direction flag per NvnSort value, sized from the enum's names and indexed by (int)sort.
    /// OpenNvnList resets every flag to false, which means descending.
    /// </summary>
    private bool[] m_nvnSortAscending = new bool[Enum.GetNames(typeof(NvnSort)).Length];

    /// <summary>
    /// Filtered and sorted snapshot rebuilt by RefreshNvnList. Row strParams are indexes into this
    /// list, so they refer to the right entry only until the next rebuild.
    /// </summary>
    private List<NwNvnBattleInfo> m_battleInfoList = new List<NwNvnBattleInfo>();
    /// <summary>
    /// Pool of row objects indexed by absolute list position, not by slot on the page. Showing page
    /// 3 (items 20-29) grows the pool to 30 objects, and rows of other pages are hidden.
    /// </summary>
    private List<GameObject> NvnItems = new List<GameObject>();
    public enum NvnFilter { All, Friends, Enemies };
    public enum NvnSort { FightTime, Vip, Leadership, Sp };
    private NvnFilter m_nvnFilter;
    private NvnSort m_nvnSort;
    /// <summary>
    /// Zero-based current page. It is not reset by OpenNvnList, so reopening keeps the old page
    /// clamped to the new page count.
    /// </summary>
    private int m_page;
    private int m_pageCount;

    public GameObject NvnButtonPreviousPage;
    public GameObject NvnButtonNextPage;
    public UILabel NvnPageLabel;
    public UIGrid NvnItemGrid;
    public GameObject NvnItem;

    public List<GameObject> NvnArmies = new List<GameObject>();
    public List<UIGrid> NvnArmyGrids = new List<UIGrid>();
    public List<GameObject> NvnArmyEmpty = new List<GameObject>();
    public List<GameObject> NvnArmyUnit1 = new List<GameObject>();
    public List<UILabel> NvnArmiesUnit1Name = new List<UILabel>();
    public List<UISprite> NvnArmiesUnit1Icon = new List<UISprite>();
    public List<UILabel> NvnArmiesUnit1Lv = new List<UILabel>();
    public List<GameObject> NvnArmyUnit2 = new List<GameObject>();
    public List<UILabel> NvnArmiesUnit2Name = new List<UILabel>();
    public List<UISprite> NvnArmiesUnit2Icon = new List<UISprite>();
    public List<UILabel> NvnArmiesUnit2Lv = new List<UILabel>();

    public GameObject NvnArmyDetailedInfo;
    public UILabel NvnArmyDetailedInfoVipLabel;
    public UISprite NvnArmyDetailedInfoIcon;
    public UILabel NvnArmyDetailedInfoName;
    public UILabel NvnArmyDetailedInfoLv;
    public UILabel NvnArmyDetailedInfoPower;

    /// <summary>
    /// Resets the view to the All filter and to fight time descending. SelectFilterAll and
    /// RefreshSortButtons both call RefreshNvnList, and the second call builds the list with the
    /// reset sort. The detail panel starts hidden.
    /// </summary>
    public void OpenNvnList() {
        OpenAllyContent(NvnList);

        SelectFilterAll();

        for (int i = 0; i < m_nvnSortAscending.Length; ++i) {
            m_nvnSortAscending[i] = false;
        }
        RefreshSortButtons(NvnSort.FightTime);

        NvnArmyDetailedInfo.SetActive(false);
    }

    /// <summary>
    /// Same return rule as CloseAllyList: back to the main page when needOpenMainAllyPage is set,
    /// otherwise the whole screen closes.
    /// </summary>
    private void CloseNvnList() {
        if (needOpenMainAllyPage) {
            OpenAllyMain();
        } else {
            QuitAllyManager();
        }
    }

    private void SelectFilterAll() {
        RefreshFilterButtons(NvnFilter.All);
    }

    private void SelectFilterFriends() {
        RefreshFilterButtons(NvnFilter.Friends);
    }

    private void SelectFilterEnemies() {
        RefreshFilterButtons(NvnFilter.Enemies);
    }

    /// <summary>
    /// Checks the chosen checkbox and disables its collider, so clicking the active filter again
    /// does nothing; the other two are unchecked and clickable. FilterCheckboxes must hold three
    /// entries in NvnFilter order (All, Friends, Enemies).
    /// </summary>
    private void RefreshFilterButtons(NvnFilter filter) {
        m_nvnFilter = filter;
        for (NvnFilter i = NvnFilter.All; i <= NvnFilter.Enemies; ++i) {
            FilterCheckboxes[(int)i].isChecked = (filter == i);
            FilterCheckboxes[(int)i].collider.enabled = (filter != i);
        }
        RefreshNvnList();
    }

    /// <summary>
    /// Highlight colour shared by the active sort column's label and by the matching value in each
    /// row.
    /// </summary>
    private Color GetSortColor() {
        return new Color(0f, 204/255f, 21/255f);
    }

    /// <summary>
    /// Clicking the column that is already active flips its direction. Clicking another column
    /// switches to it with the direction it last had, which is descending after OpenNvnList. The
    /// other three Select methods follow the same rule.
    /// </summary>
    private void SelectSortTime() {
        NvnSort sort = NvnSort.FightTime;
        if (m_nvnSort == sort) {
            m_nvnSortAscending[(int)sort] = !m_nvnSortAscending[(int)sort];
        }
        RefreshSortButtons(sort);
    }

    private void SelectSortVip() {
        NvnSort sort = NvnSort.Vip;
        if (m_nvnSort == sort) {
            m_nvnSortAscending[(int)sort] = !m_nvnSortAscending[(int)sort];
        }
        RefreshSortButtons(sort);
    }

    private void SelectSortLeadership() {
        NvnSort sort = NvnSort.Leadership;
        if (m_nvnSort == sort) {
            m_nvnSortAscending[(int)sort] = !m_nvnSortAscending[(int)sort];
        }
        RefreshSortButtons(sort);
    }

    private void SelectSortSp() {
        NvnSort sort = NvnSort.Sp;
        if (m_nvnSort == sort) {
            m_nvnSortAscending[(int)sort] = !m_nvnSortAscending[(int)sort];
        }
        RefreshSortButtons(sort);
    }

    /// <summary>
    /// SortButtons must follow NvnSort order, and each must have BG, BG_Default, Arrow_Up,
    /// Arrow_Down and Label children. Only the active column shows an arrow, pointing up when
    /// ascending; then the list is rebuilt with the new sort.
    /// </summary>
    private void RefreshSortButtons(NvnSort sort) {
        m_nvnSort = sort;
        for (NvnSort i = NvnSort.FightTime; i <= NvnSort.Sp; ++i) {
            SortButtons[(int)i].transform.FindChild("BG").gameObject.SetActive(sort == i);
            SortButtons[(int)i].transform.FindChild("BG_Default").gameObject.SetActive(sort != i);

            SortButtons[(int)i].transform.FindChild("Arrow_Up").gameObject.SetActive(sort == i && m_nvnSortAscending[(int)i]);
            SortButtons[(int)i].transform.FindChild("Arrow_Down").gameObject.SetActive(sort == i && !m_nvnSortAscending[(int)i]);

            SortButtons[(int)i].transform.FindChild("Label").GetComponent<UILabel>().color = (sort == i) ? GetSortColor() : Color.white;
        }
        RefreshNvnList();
    }

    /// <summary>
    /// Clamped to the last page; with 3 pages, pressing next on page index 2 stays on 2. Only the
    /// rows are redrawn; the list is not re-filtered.
    /// </summary>
    private void PageUp() {
        m_page++;
        if (m_page > m_pageCount - 1) {
            m_page = m_pageCount - 1;
        }

        RefreshNvnListUi();
    }

    /// <summary>
    /// Clamped at the first page; the list is redrawn without re-filtering.
    /// </summary>
    private void PageDown() {
        m_page--;
        if (m_page < 0) {
            m_page = 0;
        }

        RefreshNvnListUi();
    }

    /// <summary>
    /// Integer ceiling division: 25 items give 24/10+1 = 3 pages, and 10 items give 1. An empty
    /// list gives -1/10+1 = 1, because division truncates toward zero, so the label reads "1 / 1".
    /// Only the upper bound is clamped here.
    /// </summary>
    private void UpdatePageIndex() {
        m_pageCount = (m_battleInfoList.Count - 1) / (ItemNumberPerPage) + 1;
        if (m_page > m_pageCount - 1) {
            m_page = m_pageCount - 1;
        }
    }

    /// <summary>
    /// Rebuilds from the server's Nvn data without NPCs. Friends keeps entries whose attacking
    /// force id equals the player's force, and Enemies keeps the rest. The list is then sorted by
    /// the chosen field; descending swaps the comparer's arguments. List.Sort is not stable, so
    /// entries with equal keys can change order between refreshes.
    /// </summary>
    public void RefreshNvnList() {
        m_battleInfoList.Clear();
        foreach (NwNvnBattleInfo info in SlgManager.m_serverNvnPlayerDataWithoutNpc.Values) {
            if (m_nvnFilter == NvnFilter.All
                || (m_nvnFilter == NvnFilter.Friends && info.attack_froceId == (int)SlgManager.GetMyForcesId())
                || (m_nvnFilter == NvnFilter.Enemies && info.attack_froceId != (int)SlgManager.GetMyForcesId())) {
                m_battleInfoList.Add(info);
            }
        }

        switch (m_nvnSort) {
            case NvnSort.FightTime:
                if (m_nvnSortAscending[(int)m_nvnSort]) {
                    m_battleInfoList.Sort((i1, i2) => { return i1.fightTime.CompareTo(i2.fightTime); });
                } else {
                    m_battleInfoList.Sort((i1, i2) => { return i2.fightTime.CompareTo(i1.fightTime); });
                }
                break;
            case NvnSort.Vip:
                if (m_nvnSortAscending[(int)m_nvnSort]) {
                    m_battleInfoList.Sort((i1, i2) => { return i1.attack_vip_level.CompareTo(i2.attack_vip_level); });
                } else {
                    m_battleInfoList.Sort((i1, i2) => { return i2.attack_vip_level.CompareTo(i1.attack_vip_level); });
                }
                break;
            case NvnSort.Leadership:
                if (m_nvnSortAscending[(int)m_nvnSort]) {
                    m_battleInfoList.Sort((i1, i2) => { return i1.attack_leadership.CompareTo(i2.attack_leadership); });
                } else {
                    m_battleInfoList.Sort((i1, i2) => { return i2.attack_leadership.CompareTo(i1.attack_leadership); });
                }
                break;
            case NvnSort.Sp:
                if (m_nvnSortAscending[(int)m_nvnSort]) {
                    m_battleInfoList.Sort((i1, i2) => { return i1.attack_sp.CompareTo(i2.attack_sp); });
                } else {
                    m_battleInfoList.Sort((i1, i2) => { return i2.attack_sp.CompareTo(i1.attack_sp); });
                }
                break;
            default:
                break;
        }

        // The page count must be updated before drawing, so a shrunken list does not leave m_page
        // past the end.
        UpdatePageIndex();
        RefreshNvnListUi();
    }

    /// <summary>
    /// Redraws the current page from m_battleInfoList without re-filtering. Each row's strParam,
    /// and its ally button's strParam, store the absolute index i, which OpenNvnDetailedInfo and
    /// NvnSendAlly parse back.
    /// </summary>
    public void RefreshNvnListUi() {
        List<NwNvnBattleInfo> infos = m_battleInfoList;

        for (int i = 0; i < NvnItems.Count; ++i) {
            NvnItems[i].SetActive(false);
        }

        // The template is turned on only while clones are made from it and turned off again after
        // the loop, so it is not left visible as a row.
        NvnItem.SetActive(true);
        // Example: page index 2 with 25 items gives begin 20 and end min(30, 25) = 25, which is
        // five rows.
        int indexBegin = m_page * ItemNumberPerPage;
        int indexEnd = indexBegin + ItemNumberPerPage;
        if (indexEnd > infos.Count) {
            indexEnd = infos.Count;
        }
        for (int i = indexBegin; i < indexEnd; ++i) {
            GameObject obj = null;
            if (i < NvnItems.Count) {
                obj = NvnItems[i];
                obj.SetActive(true);
            } else {
                obj = NGUITools.AddChild(NvnItemGrid.gameObject, NvnItem, false);
                NvnItems.Add(obj);
            }

            // Names rows "<template name>_07" and so on. NvnSendAlly finds a row by the same
            // format, so the two must stay in step.
            obj.name = string.Format("{0}_{1:D2}", NvnItem.name, i);

            WalnutUiStructure uiStructure = obj.GetComponent<WalnutUiStructure>();
            // Rows without a WalnutUiStructure stay active but are not filled.
            if (uiStructure) {
                NwNvnBattleInfo info = infos[i];

                obj.GetComponent<UIButtonMessage>().strParam = i.ToString();

                var icon = uiStructure.GetObj<UISprite>("icon");
                GlobalFunction.ChangeSpriteAtlas(icon, info.attack_icon);

                var rank = uiStructure.GetObj<UILabel>("title");
                rank.text = GlobalFunction.GetVipLevelStr(info.attack_vip_level);
                if (m_nvnSort == NvnSort.Vip) {
                    rank.color = GetSortColor();
                } else {
                    rank.color = Color.white;
                }

                var name = uiStructure.GetObj<UILabel>("name");
                name.text = info.attack_name;
                // Same force test as the Friends filter: green for the player's force, red
                // otherwise.
                if (info.attack_froceId == (int)SlgManager.GetMyForcesId()) {
                    name.color = Color.green;
                } else {
                    name.color = Color.red;
                }

                var sp = uiStructure.GetObj<UILabel>("sp");
                sp.text = info.attack_sp.ToString();
                if (m_nvnSort == NvnSort.Sp) {
                    sp.color = GetSortColor();
                } else {
                    sp.color = Color.white;
                }

                var leadership = uiStructure.GetObj<UILabel>("leadership");
                leadership.text = info.attack_leadership.ToString();
                if (m_nvnSort == NvnSort.Leadership) {
                    leadership.color = GetSortColor();
                } else {
                    leadership.color = Color.white;
                }

                var sentButton = uiStructure.GetObj<GameObject>("sent");
                var alliedButton = uiStructure.GetObj<GameObject>("allied");
                var allyButton = uiStructure.GetObj<GameObject>("allybutton");

                // The sent marker is cleared on every redraw. Only NvnSendAlly shows it, and it
                // lasts until the next redraw.
                if (FriendLogic.IsFriend(info.attack_uuid)) {
                    sentButton.SetActive(false);
                    alliedButton.SetActive(true);
                    allyButton.SetActive(false);
                } else {
                    sentButton.SetActive(false);
                    alliedButton.SetActive(false);
                    allyButton.SetActive(true);
                    allyButton.GetComponent<UIButtonMessage>().strParam = i.ToString();
                }
            }
        }
        NvnItem.SetActive(false);

        NvnItemGrid.Reposition();
        // Re-lays out the rows, then pulls the scroll view back inside bounds, since the row count
        // can shrink between pages.
        NvnItemGrid.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(false);

        RefreshNvnPage();
    }

    /// <summary>
    /// Next is hidden on the last page and previous on the first; the label is one-based, e.g. page
    /// index 1 of 3 reads "2 / 3".
    /// </summary>
    private void RefreshNvnPage() {
        NvnButtonNextPage.SetActive(m_page < m_pageCount - 1);
        NvnButtonPreviousPage.SetActive(m_page > 0);

        NvnPageLabel.gameObject.SetActive(true);
        NvnPageLabel.text = "" + (m_page + 1) + " / " + m_pageCount;
    }

    /// <summary>
    /// str is the absolute index written by RefreshNvnListUi. Sends the add request for that
    /// attacker, then swaps the row's ally button for the sent marker at once, without waiting for
    /// a response. The row is found by the same name format used when drawing.
    /// </summary>
    private void NvnSendAlly(string str) {
        int idx = int.Parse(str);
        NetworkFriend.AddFriend(m_battleInfoList[idx].attack_uuid);
        Transform trans = NvnItemGrid.transform.FindChild(string.Format("{0}_{1:D2}", NvnItem.name, idx));
        if (trans) {
            WalnutUiStructure uiStructure = trans.GetComponent<WalnutUiStructure>();
            GameObject sentButton = uiStructure.GetObj<GameObject>("sent");
            GameObject allyButton = uiStructure.GetObj<GameObject>("allybutton");
            sentButton.SetActive(true);
            allyButton.SetActive(false);
        }
    }

    /// <summary>
    /// Shows up to three armies of the selected attacker. NvnArmies and the parallel per-army lists
    /// must each hold at least three entries. A unit slot is shown only when its unit id resolves
    /// in the unit table, and its icon changes only when the prefab entry also resolves.
    /// </summary>
    private void OpenNvnDetailedInfo(string str) {
        int idx = int.Parse(str);

        NvnArmyDetailedInfo.SetActive(true);
        NwNvnBattleInfo info = m_battleInfoList[idx];
        NvnArmyDetailedInfoVipLabel.text = GlobalFunction.GetVipLevelStr(info.attack_vip_level);
        GlobalFunction.ChangeSpriteAtlas(NvnArmyDetailedInfoIcon, info.attack_icon);
        NvnArmyDetailedInfoName.text = info.attack_name;
        
        NvnArmyDetailedInfoLv.text = info.attack_lord_level.ToString();
        // Power shown is the attacker army's total point value.
        NvnArmyDetailedInfoPower.text = info.attack_army.GetArmyTotalPoint().ToString();

        List<NwSlgArmy> armyList = info.attack_army.GetArmyList();
        for (int i = 0; i < 3; ++i) {
            if (i < armyList.Count) {
                NvnArmies[i].SetActive(true);

                Tab_UnitAttribute unit1 = TableManager.GetUnitAttributeByID(armyList[i].m_unit_1.unitId);
                if (unit1 != null) {
                    NvnArmyUnit1[i].SetActive(true);
                    NvnArmiesUnit1Name[i].text = Global.GetString(unit1.DisplayName);
                    // String 460 is used as a format template with the unit level as {0}.
                    NvnArmiesUnit1Lv[i].text = string.Format(Global.GetString(460), unit1.Level);

                    Tab_ActorPrefab prefab = TableManager.GetActorPrefabByID(unit1.Prefab);
                    if (prefab != null) {
                        GlobalFunction.ChangeSpriteAtlas(NvnArmiesUnit1Icon[i], prefab.Portrait);
                    }
                } else {
                    NvnArmyUnit1[i].SetActive(false);
                }

                Tab_UnitAttribute unit2 = TableManager.GetUnitAttributeByID(armyList[i].m_unit_2.unitId);
                if (unit2 != null) {
                    NvnArmyUnit2[i].SetActive(true);
                    NvnArmiesUnit2Name[i].text = Global.GetString(unit2.DisplayName);
                    NvnArmiesUnit2Lv[i].text = string.Format(Global.GetString(460), unit2.Level);

                    Tab_ActorPrefab prefab = TableManager.GetActorPrefabByID(unit2.Prefab);
                    if (prefab != null) {
                        GlobalFunction.ChangeSpriteAtlas(NvnArmiesUnit2Icon[i], prefab.Portrait);
                    }
                } else {
                    NvnArmyUnit2[i].SetActive(false);
                }

                // Entries in NvnArmyEmpty may be unassigned and are skipped. An assigned marker
                // shows only when neither unit resolved.
                if (NvnArmyEmpty[i]) {
                    if (unit1 == null && unit2 == null) {
                        NvnArmyEmpty[i].SetActive(true);
                    } else {
                        NvnArmyEmpty[i].SetActive(false);
                    }
                }

                // Lets each army's grid re-lay out after units were hidden or shown.
                NvnArmyGrids[i].repositionNow = true;
            } else {
                NvnArmies[i].SetActive(false);
            }
        }
    }

    private void CloseNvnDetailedInfo() {
        NvnArmyDetailedInfo.SetActive(false);
    }
    #endregion

    #region Friend List Page

    public GameObject AllyList;

    public GameObject sendGetAllPanel;
    public UILabel sendNum;
    public UILabel getNum;

    public GameObject AllyListNextButton;
    public GameObject AllyListPreviousButton;

    public GameObject AllyListGrid;
    public UIButtonMessage AllyListSendAllButton;
    public UIButtonMessage AllyListGetAllButton;
    public UILabel AllyListPageLabel;
    public GameObject AllyListNoFriendTips;
    public UILabel Label_Ally_Num;

    /// <summary>
    /// Rows per ally page, 5 by default and public for the inspector. At most this many rows are
    /// ever pooled.
    /// </summary>
    public int AllyListPageCapacity = 5;
    /// <summary>
    /// Page count computed by SetPageIndex; it is at least 1, even with no friends.
    /// </summary>
    private int AllyListPageNumber = 0;
    private int AllyListPageIndex = 0;
    /// <summary>
    /// Pooled rows indexed by slot on the page, unlike NvnItems, which are indexed by absolute
    /// position.
    /// </summary>
    private List<GameObject> AllyListRuntimeItems = new List<GameObject>();

    /// <summary>
    /// Set by callers before the screen opens to jump straight to the list. InitUIData reads it,
    /// and OpenAllyList and ReleaseUIData clear it.
    /// </summary>
    public bool OpenAllyListImmediately = false;

    public GameObject AllyListItem;

    /// <summary>
    /// Sorts FriendLogic's list in place first, so page slices and the index-based handlers all see
    /// that order; then opens page 0.
    /// </summary>
    public void OpenAllyList() {
        OpenAllyListImmediately = false;
        FriendLogic.SortFriendList();
        OpenAllyList(0);
    }

    /// <summary>
    /// Clamps idx, hides the send/get-all summary panel, rebuilds rows and scrolls to the top.
    /// CloseLead uses it to return to the page the player came from.
    /// </summary>
    private void OpenAllyList(int idx) {
        OpenAllyContent(AllyList);
        SetPageIndex(idx);

        sendGetAllPanel.SetActive(false);

        RefreshAllyList();

        AllyListGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Example: 12 friends with capacity 5 give 11/5+1 = 3 pages, and a request for page 7 clamps
    /// to index 2. With 0 friends the count is 1 and the index is 0.
    /// </summary>
    private void SetPageIndex(int idx) {
        AllyListPageNumber = (FriendLogic.m_friendInfoList.Count - 1) / (AllyListPageCapacity) + 1;
        AllyListPageIndex = idx;
        if (AllyListPageIndex > AllyListPageNumber - 1) {
            AllyListPageIndex = AllyListPageNumber - 1;
        }
        if (AllyListPageIndex < 0) {
            AllyListPageIndex = 0;
        }
    }

    private void RefreshAllyList() {
        // Each label's own localized text is used as a format string. It is filled with the
        // remaining count and a SendMaxCommandPoint config value, index 2 for the send label and
        // index 3 for the get label.
        sendNum.text = string.Format(LabelString.GetString(sendNum), LobbyNetworkManager.playerGameInfo.GetFriendSendLeftNum(), Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 2));
        getNum.text = string.Format(LabelString.GetString(getNum), LobbyNetworkManager.playerGameInfo.GetFriendGetLeftNum(), Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 3));

        for (int i = 0; i < AllyListRuntimeItems.Count; ++i) {
            AllyListRuntimeItems[i].SetActive(false);
        }

        // Example: 12 friends on page index 2 start at 10, and 12-10 = 2 < 5, so two rows are
        // drawn; page 0 draws five.
        int friendStartIndex = AllyListPageIndex * AllyListPageCapacity;
        int friendCount = FriendLogic.m_friendInfoList.Count - friendStartIndex < AllyListPageCapacity
            ? FriendLogic.m_friendInfoList.Count - friendStartIndex
            : AllyListPageCapacity;

        int nSendNum = LobbyNetworkManager.playerGameInfo.GetFriendSendLeftNum();
        int nGetNum = LobbyNetworkManager.playerGameInfo.GetFriendGetLeftNum();
        // The loop covers the full capacity but fills only i < friendCount. Slots past that keep
        // the hidden state set just above.
        for (int i = 0; i < AllyListPageCapacity; i++) {
            if (i < friendCount) {
                Transform it = null;
                if (i < AllyListRuntimeItems.Count) {
                    it = AllyListRuntimeItems[i].transform;
                    it.gameObject.SetActive(true);
                } else {
                    // AddChild clones the template, which is left inactive after each refresh, so
                    // each clone is activated explicitly.
                    it = NGUITools.AddChild(AllyListGrid.gameObject, AllyListItem, false).transform;
                    it.gameObject.SetActive(true);
                    AllyListRuntimeItems.Add(it.gameObject);
                }

                it.gameObject.name = string.Format("{0}_{1:D2}", AllyListItem.name, i);
                FriendInfo aInfo = FriendLogic.m_friendInfoList[friendStartIndex + i];
                // The row itself carries the friend's uuid for OnFriendInfo. The terminate button
                // instead carries the page-relative slot i, which AllyListTerminate turns back
                // into a list index.
                it.GetComponent<UIButtonMessage>().strParam = aInfo.uuid;

                it.FindChild("Options/Button_Terminate").gameObject.SetActive(true);
                it.FindChild("Options/Button_Terminate").gameObject.GetComponent<UIButtonMessage>().strParam = i.ToString();
                it.FindChild("Options/SELECTED").gameObject.SetActive(false);
                it.FindChild(this.ItemPath + "VIP/" + NobilityLabelPath).GetComponent<UILabel>().text = GlobalFunction.GetVipTitleStr(aInfo.vipLevel);
                // Both VIP labels get the same text, and the lines below show only one of them
                // depending on whether vipLevel > 0.
                it.FindChild(this.ItemPath + "VIP/" + "Label_noVIP").GetComponent<UILabel>().text = GlobalFunction.GetVipTitleStr(aInfo.vipLevel);
                it.FindChild(this.ItemPath + "Lord_Info/Lord_Name/" + NameLabelPath).GetComponent<UILabel>().text = aInfo.nickname;
                it.FindChild(this.ItemPath + "Level/" + "Label").GetComponent<UILabel>().text = string.Format(Global.GetString(20947),aInfo.level.ToString());
                it.FindChild(this.ItemPath + "VIP/" + VipIconPath).gameObject.SetActive(aInfo.vipLevel > 0);
                it.FindChild(this.ItemPath + "VIP/" + NobilityLabelPath).gameObject.SetActive(aInfo.vipLevel > 0);
                it.FindChild(this.ItemPath + "VIP/" + "Label_noVIP").gameObject.SetActive(aInfo.vipLevel <= 0);
                it.FindChild(this.ItemPath + "Power/" + "Label_Num").GetComponent<UILabel>().text = aInfo.armyPower.ToString();
                it.FindChild(this.ItemPath + "Spend/" + "Label_Num").GetComponent<UILabel>().text = aInfo.hcCost.ToString();

                GameObject logout = it.FindChild(this.ItemPath + "Logout").gameObject;
                GameObject online = it.FindChild(this.ItemPath + "Online").gameObject;
                UILabel leaveTime = it.FindChild(this.ItemPath + "Logout/" + "Label_LeaveTime").GetComponent<UILabel>();

                NGUITools.SetActiveSelf(logout, !aInfo.online);
                NGUITools.SetActiveSelf(online, aInfo.online);
                leaveTime.text = GlobalFunction.GetDayByTime(aInfo.offlineTime);

                Tab_HeroAttribute aHeroIntl = TableManager.GetHeroAttributeByID(aInfo.icon);
                if (aHeroIntl != null) {
                    UISprite sprite = it.FindChild(this.ItemPath + "Lord_Info/" + "Portrait/" + "Portrait").GetComponent<UISprite>();
                    GlobalFunction.ChangeSpriteAtlas(sprite, aHeroIntl.Icon);
                    // The portrait is tinted red while the friend is offline and white while
                    // online.
                    sprite.color = aInfo.online ? Color.white : new Color(1f, 0f, 0f, 1f);
                }

                GameObject go_Button_Get_Disable = it.FindChild("Options/Button_Get_Disable").gameObject;
                GameObject go_Button_Get = it.FindChild("Options/Button_Get").gameObject;

                GameObject go_Button_Send = it.FindChild("Options/Button_Send").gameObject;
                GameObject go_Button_Send_Disable = it.FindChild("Options/Button_Send_Disable").gameObject;
                go_Button_Send.SetActive(true);
                // The send button stays active. The disabled overlay covers it when no sends
                // remain or when the friend's nickname is already in the player's sent-names list;
                // the match is by nickname, not uuid.
                if (nSendNum > 0 && !LobbyNetworkManager.playerGameInfo.GetFriendSendNames().Contains(aInfo.nickname)) {
                    go_Button_Send_Disable.SetActive(false);
                } else {
                    go_Button_Send_Disable.SetActive(true);
                }
                go_Button_Send.GetComponent<UIButtonMessage>().strParam = aInfo.uuid;
                go_Button_Send_Disable.GetComponent<UIButtonMessage>().strParam = aInfo.uuid;

                // The get button appears only for friends with a pending reward. The disabled
                // overlay covers it when such a friend exists but no gets remain.
                if (aInfo.gettime > 0) {
                    go_Button_Get.SetActive(true);
                } else {
                    go_Button_Get.SetActive(false);
                }

                if (nGetNum <= 0 && aInfo.gettime > 0) {
                    go_Button_Get_Disable.SetActive(true);
                } else {
                    go_Button_Get_Disable.SetActive(false);
                }

                go_Button_Get.GetComponent<UIButtonMessage>().strParam = aInfo.uuid;
                go_Button_Get_Disable.GetComponent<UIButtonMessage>().strParam = aInfo.uuid;

                // Both effects are cleared so a reused row does not keep one from an earlier
                // action.
                it.FindChild("Options/Send_Effect_Send").gameObject.SetActive(false);
                it.FindChild("Options/Send_Effect_Get").gameObject.SetActive(false);
            }
        }
        AllyListItem.SetActive(false);

        AllyListGrid.GetComponent<UIGrid>().Reposition();

        // Built from the whole friend list, not only the current page. Each uuid is prefixed with
        // "|", so two friends give "|a|b", and an empty string hides the matching all-button.
        // Get-all takes friends with gettime > 0, up to nGetNum of them. Send-all takes friends
        // whose last send falls on a different day-of-year than the current server time, up to
        // nSendNum.
        string getNameStr = string.Empty, getUuidStr = string.Empty;
        string sendNameStr = string.Empty, sendUuidStr = string.Empty;
        int nSendCount = 0, nGetCount = 0;
        for (int i = 0; i < FriendLogic.m_friendInfoList.Count; i++) {
            FriendInfo aInfo = FriendLogic.m_friendInfoList[i];
            if (aInfo.gettime > 0) {
                nGetCount++;
                if (nGetCount <= nGetNum) {
                    getUuidStr = getUuidStr + "|" + aInfo.uuid;
                }
            }

            int n1 = GlobalFunction.GetDayOfYearFromTime(aInfo.sendtime);
            int n2 = GlobalFunction.GetDayOfYearFromTime((int)Global.GetCurServerTime());

            if (n2 != n1) {
                nSendCount++;
                if (nSendCount <= nSendNum) {
                    sendUuidStr = sendUuidStr + "|" + aInfo.uuid;
                }
            }
        }

        AllyListSendAllButton.gameObject.SetActive(!string.IsNullOrEmpty(sendUuidStr));
        AllyListGetAllButton.gameObject.SetActive(!string.IsNullOrEmpty(getUuidStr));

        if (AllyListSendAllButton) {
            AllyListSendAllButton.strParam = sendUuidStr;
        }
        if (AllyListGetAllButton) {
            AllyListGetAllButton.strParam = getUuidStr;
        }

        if (AllyListPreviousButton) {
            if (AllyListPageIndex <= 0) {
                AllyListPreviousButton.SetActive(false);
            } else {
                AllyListPreviousButton.SetActive(true);
            }
        }
        if (AllyListNextButton) {
            if (AllyListPageIndex >= AllyListPageNumber - 1) {
                AllyListNextButton.SetActive(false);
            } else {
                AllyListNextButton.SetActive(true);
            }
        }
        // The page label and friend-count label are shown only when at least one friend exists;
        // otherwise the no-friend tip is shown. The count label reads the list size against
        // MAX_FRIEND_LIST_NUM through its own localized format.
        if (AllyListPageLabel) {
            var isShow = false;
            if (FriendLogic.m_friendInfoList.Count > 0) {
                AllyListPageLabel.gameObject.SetActive(true);
                AllyListPageLabel.text = "" + (AllyListPageIndex + 1) + " / " + AllyListPageNumber;
                isShow = true;
                AllyListNoFriendTips.SetActive(false);
            } else {
                AllyListPageLabel.gameObject.SetActive(false);
                AllyListNoFriendTips.SetActive(true);
            }
            NGUITools.SetActive(Label_Ally_Num.gameObject, isShow);
            Label_Ally_Num.text = string.Format(LabelString.GetString(Label_Ally_Num), FriendLogic.m_friendInfoList.Count, Global.MAX_FRIEND_LIST_NUM);
        }
    }

    /// <summary>
    /// Public entry for callers; the effect runs as a coroutine on this object.
    /// </summary>
    public void PlaySendRewardEffect(string uuid) {
        StartCoroutine(StartSendRewardEffect(uuid));
    }

    /// <summary>
    /// Finds the first visible row whose send button's strParam contains the uuid; the match is a
    /// substring match. It plays the send effect and, after 1 s, shows an alert formatted with
    /// SendMaxCommandPoint config index 1. It hides the effect after another second. With no
    /// matching row it just yields once.
    /// </summary>
    private IEnumerator StartSendRewardEffect(string uuid) {
        GameObject go = null;
        foreach (GameObject i in AllyListRuntimeItems) {
            if (i.activeInHierarchy) {
                GameObject go_Button_Get = i.transform.FindChild("Options/Button_Get").gameObject;
                GameObject go_Button_Send = i.transform.FindChild("Options/Button_Send").gameObject;
                if (go_Button_Send.GetComponent<UIButtonMessage>().strParam.Contains(uuid)) {
                    go = i;
                    break;
                }
            }
        }

        if (go != null) {
            go.transform.FindChild("Options/Send_Effect_Send").gameObject.SetActive(true);
            go.transform.FindChild("Options/Send_Effect_Get").gameObject.SetActive(false);

            ActiveAnimation.Play(go.transform.FindChild("Options/Send_Effect_Send").animation, AnimationOrTween.Direction.Forward);
            yield return new WaitForSeconds(1f);
            UIGlobalManager.Active.AddAndShowAlertMessage(
                string.Format(Global.GetString(20964), Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 1)),
                DataTables.GameConst.Color_Green_Positive);
            yield return new WaitForSeconds(1f);

            go.transform.FindChild("Options/Send_Effect_Send").gameObject.SetActive(false);
        } else {
            yield return null;
        }
    }

    public void PlayGetRewardEffect(string uuid) {
        StartCoroutine(StartGetRewardEffect(uuid));
    }

    /// <summary>
    /// Same search as the send effect but on the get button's strParam; the get effect stays on for
    /// 2 s and shows no alert.
    /// </summary>
    private IEnumerator StartGetRewardEffect(string uuid) {
        GameObject go = null;
        foreach (GameObject i in AllyListRuntimeItems) {
            if (i.activeInHierarchy) {
                GameObject go_Button_Get = i.transform.FindChild("Options/Button_Get").gameObject;
                GameObject go_Button_Send = i.transform.FindChild("Options/Button_Send").gameObject;
                if (go_Button_Get.GetComponent<UIButtonMessage>().strParam.Contains(uuid)) {
                    go = i;
                    break;
                }
            }
        }

        if (go != null) {
            go.transform.FindChild("Options/Send_Effect_Send").gameObject.SetActive(false);
            go.transform.FindChild("Options/Send_Effect_Get").gameObject.SetActive(true);

            ActiveAnimation.Play(go.transform.FindChild("Options/Send_Effect_Get").animation, AnimationOrTween.Direction.Forward);
            yield return new WaitForSeconds(2f);
            go.transform.FindChild("Options/Send_Effect_Get").gameObject.SetActive(false);
        } else {
            yield return null;
        }
    }

    private void CloseAllyList() {
        if (needOpenMainAllyPage) {
            OpenAllyMain();
        } else {
            QuitAllyManager();
        }
    }

    /// <summary>
    /// Does nothing on the first page; otherwise it moves back one page, redraws and scrolls to the
    /// top.
    /// </summary>
    private void AllyListPrevious() {
        if (AllyListPageIndex > 0) {
            SetPageIndex(AllyListPageIndex - 1);
            RefreshAllyList();

            AllyListGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        }
    }

    /// <summary>
    /// Does nothing on the last page; otherwise it moves forward one page, redraws and scrolls to
    /// the top.
    /// </summary>
    private void AllyListNext() {
        if (AllyListPageIndex < AllyListPageNumber - 1) {
            SetPageIndex(AllyListPageIndex + 1);
            RefreshAllyList();

            AllyListGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        }
    }

    /// <summary>
    /// Re-clamps the current page before redrawing, since the list may have changed size. Example:
    /// 11 friends on page index 2 (one row); after a deletion leaves 10, the page count becomes 2
    /// and the index clamps to 1.
    /// </summary>
    private void RefreshFriendList() {
        SetPageIndex(AllyListPageIndex);
        RefreshAllyList();
    }

    /// <summary>
    /// Parses a page slot and hides that row's visit button; a string that does not parse does
    /// nothing.
    /// </summary>
    private void AllyListVisit(string str) {
        int num;
        if (int.TryParse(str, out num)) {
            AllyListGrid.transform.FindChild(GetListItemPrefix(num) + "/Options/Button_Visit").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// str is the page-relative slot. Page index 1 with capacity 5 and slot 3 selects friend 8. The
    /// confirmation dialog is told to call AllyListTerminateExecute on this object with the same
    /// string.
    /// </summary>
    private void AllyListTerminate(string str) {
        int num;
        if (int.TryParse(str, out num)) {
            int nPn = AllyListPageIndex * AllyListPageCapacity;

            UIGlobalManager.Active.AddAndShowWarningDialog(
                Global.GetString(957), Global.GetString(965).Replace("%s", FriendLogic.m_friendInfoList[nPn + num].nickname),
                Global.GetString(277), this.gameObject, "AllyListTerminateExecute", str, UIGlobalManager.WARNING_TYPE.FRIEND_TERMINATE);
        }
    }

    /// <summary>
    /// Recomputes the page offset when the player confirms, then sends the delete and hides that
    /// row's terminate button.
    /// </summary>
    private void AllyListTerminateExecute(string str) {
        int num;
        if (int.TryParse(str, out num)) {
            int nPn = AllyListPageIndex * AllyListPageCapacity;

            NetworkFriend.DelFriend(FriendLogic.m_friendInfoList[nPn + num].uuid);
            AllyListGrid.transform.FindChild(GetListItemPrefix(num) + "/Options/Button_Terminate").gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Converts the page slot to a list index the same way, then opens the lead page for that
    /// friend's uuid.
    /// </summary>
    private void AllyListLead(string str) {
        int num;
        if (int.TryParse(str, out num)) {
            int pn = AllyListPageIndex * AllyListPageCapacity;

            OpenAllyLead(FriendLogic.m_friendInfoList[pn + num].uuid);
        }
    }

    /// <summary>
    /// str is the friend's uuid from the send button. The waiting overlay stays until the send
    /// response message arrives.
    /// </summary>
    private void AllyListSend(string str) {
        if (string.IsNullOrEmpty(str)) {
            return;
        }

        AnalyticsManager.LogEvent_SendFriendCp();
        NetworkFriend.SendSend(str);

        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Friend_Send_Response);
    }

    /// <summary>
    /// str is the "|"-joined uuid list built by RefreshAllyList; the extra true argument marks the
    /// batch request.
    /// </summary>
    private void AllyListSendAll(string str) {
        if (string.IsNullOrEmpty(str)) {
            return;
        }

        NetworkFriend.SendSend(str, true);

        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Friend_Send_Response);
    }

    /// <summary>
    /// Handler for the disabled send overlay: it shows one alert when no sends remain and another
    /// when sends remain.
    /// </summary>
    private void AllyListSent(string str) {
        if (LobbyNetworkManager.playerGameInfo.GetFriendSendLeftNum() <= 0) {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(20962));
        } else {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(910));
        }
    }

    /// <summary>
    /// str is the friend's uuid from the get button; the waiting overlay clears on the get response
    /// message.
    /// </summary>
    private void AllyListGet(string str) {
        if (string.IsNullOrEmpty(str)) {
            return;
        }
        NetworkFriend.SendGet(str);

        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Friend_Send_Get_Response);
    }

    /// <summary>
    /// Batch get using the "|"-joined uuid list from the get-all button.
    /// </summary>
    private void AllyListGetAll(string str) {
        if (string.IsNullOrEmpty(str)) {
            return;
        }

        NetworkFriend.SendGet(str, true);
        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Friend_Send_Get_Response);
    }

    /// <summary>
    /// Handler for the disabled get overlay, choosing between two alerts by whether any gets
    /// remain.
    /// </summary>
    private void AllyListGot(string str) {
        if (LobbyNetworkManager.playerGameInfo.GetFriendGetLeftNum() <= 0) {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(20970));
        } else {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(909));
        }
    }

    /// <summary>
    /// Shows the send-all summary. Example: 4 uuids with a config value of 5 at SendMaxCommandPoint
    /// index 1 produce "+ 20".
    /// </summary>
    public void HandleSendAll(string[] uuids) {
        sendGetAllPanel.SetActive(true);

        GameObject Send_All = sendGetAllPanel.transform.FindChild("Send_All").gameObject;
        GameObject Get_All = sendGetAllPanel.transform.FindChild("Get_All").gameObject;
        Send_All.SetActive(true);
        Get_All.SetActive(false);

        UILabel Label_Description = Send_All.transform.FindChild("Label_Description").GetComponent<UILabel>();
        UILabel Label_Reward = Send_All.transform.FindChild("Label_Reward").GetComponent<UILabel>();
        Label_Description.text = string.Format(LabelString.GetString(Label_Description), uuids.Length);
        Label_Reward.text = "+ " + Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 1) * uuids.Length;
    }

    /// <summary>
    /// Same layout as HandleSendAll, on the Get_All child; the reward also uses SendMaxCommandPoint
    /// index 1.
    /// </summary>
    public void HandleGetAll(string[] uuids) {
        sendGetAllPanel.SetActive(true);

        GameObject Send_All = sendGetAllPanel.transform.FindChild("Send_All").gameObject;
        GameObject Get_All = sendGetAllPanel.transform.FindChild("Get_All").gameObject;
        Send_All.SetActive(false);
        Get_All.SetActive(true);

        UILabel Label_Description = Get_All.transform.FindChild("Label_Description").GetComponent<UILabel>();
        UILabel Label_Reward = Get_All.transform.FindChild("Label_Reward").GetComponent<UILabel>();
        Label_Description.text = string.Format(LabelString.GetString(Label_Description), uuids.Length);
        Label_Reward.text = "+ " + Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 1) * uuids.Length;
    }

    private void CloseSendAllPanel() {
        sendGetAllPanel.SetActive(false);
    }
    #endregion

    #region Search Page

    public GameObject AllySearch;
    public GameObject AllySearchGrid;
    public UILabel AllySearchInput;
    public GameObject searchNobody;
    public GameObject AllySearchOneButton;
    public GameObject AllySearchRandomButton;

    /// <summary>
    /// Starts a random search at once, then puts string 920 into the input. AllySearchOne treats
    /// that text the same as empty input.
    /// </summary>
    private void OpenAllySearch() {
        OpenAllyContent(AllySearch);
        AllySearchNext();
        AllySearchInput.text = Global.GetString(920);
    }

    private void CloseAllySearch() {
        OpenAllyMain();
    }

    /// <summary>
    /// Sorts search results ascending by vipLevel, then armyPower, then hcCost. It fills the fixed
    /// grid rows "Ally_00" onward, showing at most as many results as there are grid children. Rows
    /// store the uuid, and the Ally button is hidden for players who are already friends.
    /// </summary>
    private void RefreshSearchResult() {
        AllySearchOneButton.SetActive(true);
        AllySearchRandomButton.SetActive(true);

        int count = AllySearchGrid.transform.childCount;

        FriendLogic.m_searchResult.Sort(delegate(FriendInfo f1, FriendInfo f2) {
            if (f1.vipLevel != f2.vipLevel) {
                return f1.vipLevel.CompareTo(f2.vipLevel);
            } else {
                if (f1.armyPower != f2.armyPower) {
                    return f1.armyPower.CompareTo(f2.armyPower);
                } else {
                    return f1.hcCost.CompareTo(f2.hcCost);
                }
            }
        });

        // The smaller of the result count and the grid's child count.
        int nCount = FriendLogic.m_searchResult.Count < count
            ? FriendLogic.m_searchResult.Count
            : count;

        for (int i = 0; i < count; i++) {
            // Rows are found by fixed name, and a missing child is skipped.
            Transform it = AllySearchGrid.transform.FindChild(GetListItemPrefix(i));
            if (it != null) {
                if (i < nCount) {
                    FriendInfo friend = FriendLogic.m_searchResult[i];
                    it.GetComponent<UIButtonMessage>().strParam = friend.uuid;

                    NGUITools.SetActive(it.gameObject, true);
                    GameObject bt_Ally = it.FindChild("Options/Button_Ally").gameObject;
                    if (FriendLogic.GetFriendInfoByUuid(friend.uuid) != null) {
                        bt_Ally.SetActive(false);
                    } else {
                        bt_Ally.SetActive(true);
                    }

                    it.FindChild(this.ItemPath + NobilityLabelPath).GetComponent<UILabel>().text = GlobalFunction.GetVipTitleStr(friend.vipLevel);
                    it.FindChild(this.ItemPath + NameLabelPath).GetComponent<UILabel>().text = friend.nickname;
                    it.FindChild(this.ItemPath + VipIconPath).gameObject.SetActive(friend.vipLevel > 0);
                    it.FindChild(this.ItemPath + "Hero_SP/" + "Label_SPNum").GetComponent<UILabel>().text = friend.armyPower.ToString();
                    it.FindChild(this.ItemPath + "Hero_Leadership/" + "Label_LeadershipNum").GetComponent<UILabel>().text = friend.hcCost.ToString();

                    Tab_HeroAttribute heroInfo = TableManager.GetHeroAttributeByID(friend.icon);
                    if (heroInfo != null) {
                        UISprite s_Portrait = it.FindChild(this.ItemPath + PortraitPath).GetComponent<UISprite>();
                        GlobalFunction.ChangeSpriteAtlas(s_Portrait, heroInfo.Icon);
                    }
                } else {
                    it.gameObject.SetActive(false);
                }
            }
        }

        // The "nobody" marker shows only when no result is drawn.
        searchNobody.SetActive(nCount == 0);

        AllySearchGrid.GetComponent<UIGrid>().Reposition();
        AllySearchGrid.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(false);
    }

    /// <summary>
    /// Rejects the placeholder or empty input (alert 940) and the player's own nickname (alert
    /// 939), then defers to CheckNickName. Results are cleared before the request is scheduled 2 s
    /// later. Invoke finds the method by its name string, so renaming SendAllySearchOne breaks the
    /// call.
    /// </summary>
    private void AllySearchOne() {
        if (AllySearchInput.text.Equals(Global.GetString(920)) || string.IsNullOrEmpty(AllySearchInput.text)) {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(940), 2f, Color.red);
            return;
        }

        if (AllySearchInput.text.Equals(LobbyNetworkManager.playerInfo.GetNickName())) {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(939), 2f, Color.red);
            return;
        }
        
        if (!LobbyNetworkManager.CheckNickName(AllySearchInput.text)) return;

        FriendLogic.ClearSearch();
        Invoke("SendAllySearchOne", 2f);

        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Friend_Search_One);
    }

    /// <summary>
    /// Reads the input text when it fires, 2 s after AllySearchOne, not at click time.
    /// </summary>
    public void SendAllySearchOne() {
        NetworkFriend.SearchOneFriend(AllySearchInput.text);
    }

    /// <summary>
    /// Same deferred pattern for a random search; the method name string passed to Invoke must
    /// match SendAllySearchNext.
    /// </summary>
    private void AllySearchNext() {
        FriendLogic.ClearSearch();
        Invoke("SendAllySearchNext", 2f);

        UIGlobalManager.Active.ShowReconnectWaiting();
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Friend_Search_Random);
    }

    public void SendAllySearchNext() {
        NetworkFriend.SearchRandomFriend();
    }

    /// <summary>
    /// str indexes m_searchResult in the sorted order that RefreshSearchResult drew. It sends the
    /// add request, then hides that row's ally button and its Tutorial child.
    /// </summary>
    private void AllySearchAlly(string str) {
        int num;
        if (int.TryParse(str, out num)) {
            NetworkFriend.AddFriend(FriendLogic.m_searchResult[num]);
            AllySearchGrid.transform.FindChild(GetListItemPrefix(num) + "/Options/Button_Ally").gameObject.SetActive(false);
            AllySearchGrid.transform.FindChild(GetListItemPrefix(num) + "/Tutorial").gameObject.SetActive(false);
        }
    }

    private void AllySearchVisit(string str) {
        int num;
        if (int.TryParse(str, out num)) {
            AllySearchGrid.transform.FindChild(GetListItemPrefix(num) + "/Options/Button_Visit").gameObject.SetActive(false);
        }
    }

    #endregion

    #region Request Page

    public GameObject AllyRequest;
    public GameObject AllyRequestNextButton;
    public GameObject AllyRequestPreviousButton;

    public GameObject AllyRequestGrid;
    public UILabel AllyRequestPageLabel;

    /// <summary>
    /// Public default of 10. SetRequestPageIndex lowers it to the grid's child count, and the lower
    /// value stays after later refreshes.
    /// </summary>
    public int AllyRequestPageCapacity = 10;
    private int AllyRequestPageNumber = 0;
    private int AllyRequestPageIndex = 0;

    /// <summary>
    /// Always starts at the first page of requests.
    /// </summary>
    private void OpenAllyRequest() {
        OpenAllyContent(AllyRequest);
        SetRequestPageIndex(0);
        RefreshRequestList();

        AllyRequestGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }
    
    /// <summary>
    /// Example: a grid of 8 children caps capacity at 8, so 17 requests give 16/8+1 = 3 pages. The
    /// index is clamped into 0..pages-1.
    /// </summary>
    private void SetRequestPageIndex(int idx) {
        if (AllyRequestPageCapacity > AllyRequestGrid.transform.childCount) {
            AllyRequestPageCapacity = AllyRequestGrid.transform.childCount;
        }

        AllyRequestPageNumber = (FriendLogic.friendRequests.m_messageList.Count - 1) / (AllyRequestPageCapacity) + 1;
        AllyRequestPageIndex = idx;
        if (AllyRequestPageIndex > AllyRequestPageNumber - 1) {
            AllyRequestPageIndex = AllyRequestPageNumber - 1;
        }
        if (AllyRequestPageIndex < 0) {
            AllyRequestPageIndex = 0;
        }
    }

    /// <summary>
    /// Draws the current page of requests into fixed rows "Ally_00" onward, marking each drawn
    /// request read and saving the flags. Rows store the requester's uuid. The page label shows
    /// string 944 when there are no requests.
    /// </summary>
    private void RefreshRequestList() {
        int friendStartIndex = AllyRequestPageIndex * AllyRequestPageCapacity;
        int friendCount = FriendLogic.friendRequests.m_messageList.Count - friendStartIndex < AllyRequestPageCapacity
            ? FriendLogic.friendRequests.m_messageList.Count - friendStartIndex
            : AllyRequestPageCapacity;

        for (int i = 0; i < AllyRequestGrid.transform.childCount; i++) {
            Transform it = AllyRequestGrid.transform.FindChild(GetListItemPrefix(i));
            if (it != null) {
                if (i < friendCount) {
                    // The slot i is page-relative, and friendStartIndex turns it into a list
                    // index.
                    FriendMessage mes = FriendLogic.friendRequests.m_messageList[i + friendStartIndex];
                    mes.isRead = true;
                    FriendInfo aInfo = mes.friendInfo;
                    NGUITools.SetActive(it.gameObject, true);
                    it.GetComponent<UIButtonMessage>().strParam = aInfo.uuid;

                    it.FindChild(this.ItemPath + NobilityLabelPath).GetComponent<UILabel>().text = GlobalFunction.GetVipTitleStr(aInfo.vipLevel);
                    it.FindChild(this.ItemPath + NameLabelPath).GetComponent<UILabel>().text = aInfo.nickname;
                    it.FindChild(this.ItemPath + VipIconPath).gameObject.SetActive(aInfo.vipLevel > 0);
                    it.FindChild(this.ItemPath + "Hero_SP/" + "Label_SPNum").GetComponent<UILabel>().text = aInfo.armyPower.ToString();
                    it.FindChild(this.ItemPath + "Hero_Leadership/" + "Label_LeadershipNum").GetComponent<UILabel>().text = aInfo.hcCost.ToString();

                    Tab_HeroAttribute heroInfo = TableManager.GetHeroAttributeByID(aInfo.icon);
                    if (heroInfo != null) {
                        UISprite s_Portrait = it.FindChild(this.ItemPath + PortraitPath).GetComponent<UISprite>();
                        GlobalFunction.ChangeSpriteAtlas(s_Portrait, heroInfo.Icon);
                    }
                } else {
                    it.gameObject.SetActive(false);
                }
            }
        }

        AllyRequestGrid.GetComponent<UIGrid>().Reposition();
        AllyRequestGrid.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(false);

        PlayerSetting.SaveFriendRequest();
        if (AllyRequestPreviousButton) {
            if (AllyRequestPageIndex <= 0) {
                AllyRequestPreviousButton.SetActive(false);
            } else {
                AllyRequestPreviousButton.SetActive(true);
            }
        }
        if (AllyRequestNextButton) {
            if (AllyRequestPageIndex >= AllyRequestPageNumber - 1) {
                AllyRequestNextButton.SetActive(false);
            } else {
                AllyRequestNextButton.SetActive(true);
            }
        }
        if (AllyRequestPageLabel) {
            if (FriendLogic.friendRequests.m_messageList.Count > 0) {
                AllyRequestPageLabel.text = "" + (AllyRequestPageIndex + 1) + " / " + AllyRequestPageNumber;
            } else {
                AllyRequestPageLabel.text = Global.GetString(944);
            }
        }
    }

    /// <summary>
    /// Does nothing on the first page; otherwise it moves back one page, redraws and scrolls to the
    /// top.
    /// </summary>
    private void AllyRequestPrevious() {
        if (AllyRequestPageIndex > 0) {
            SetRequestPageIndex(AllyRequestPageIndex - 1);
            RefreshRequestList();

            AllyRequestGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        }
    }

    /// <summary>
    /// Does nothing on the last page; otherwise it moves forward one page, redraws and scrolls to
    /// the top.
    /// </summary>
    private void AllyRequestNext() {
        if (AllyRequestPageIndex < AllyRequestPageNumber - 1) {
            SetRequestPageIndex(AllyRequestPageIndex + 1);
            RefreshRequestList();

            AllyRequestGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        }
    }

    private void CloseAllyRequest() {
        OpenAllyMain();
    }

    /// <summary>
    /// Re-clamps the page against the current request count, then redraws.
    /// </summary>
    private void RefreshRequests() {
        SetRequestPageIndex(AllyRequestPageIndex);
        RefreshRequestList();
    }
    /// <summary>
    /// Accepts only while the friend list is below MAX_FRIEND_LIST_NUM; otherwise it shows alert
    /// 953 in red. str is the page slot plus the page offset. Confirm reads the entry's friendInfo
    /// before RemoveRequest deletes that entry.
    /// </summary>
    private void AllyMessageAccept(string str) {
        if (FriendLogic.m_friendInfoList.Count < Global.MAX_FRIEND_LIST_NUM) {
            int num;
            if (int.TryParse(str, out num)) {
                int pn = AllyRequestPageIndex * AllyRequestPageCapacity;
                NetworkFriend.ConfirmAdd(FriendLogic.friendRequests.m_messageList[pn + num].friendInfo);
                FriendLogic.RemoveRequest(pn + num);
            }
        } else {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(953), Color.red);
        }
    }
    /// <summary>
    /// Same index rule as accept, with no friend-count limit; the request is removed locally after
    /// the cancel is sent.
    /// </summary>
    private void AllyMessageDecline(string str) {
        int num;
        if (int.TryParse(str, out num)) {
            int pn = AllyRequestPageIndex * AllyRequestPageCapacity;
            NetworkFriend.CancelAdd(FriendLogic.friendRequests.m_messageList[pn + num].friendInfo);
            FriendLogic.RemoveRequest(pn + num);
        }
    }

    #endregion

    #region Lead Page

    public GameObject AllyLead;

    public GameObject AllyLeadNewFriend;
    /// <summary>
    /// Two lead slots. Slot i corresponds to player army i + 2 in SetFriendInfo and
    /// ReplaceLeadHero.
    /// </summary>
    public GameObject[] AllyLeadSlot = new GameObject[2];
    public GameObject[] AllyLeadEmptySlot = new GameObject[2];
    public GameObject[] AllyLeadLockedSlot = new GameObject[2];
    public GameObject AllyLeadDisable;

    public UILabel heroSlotCostNum;

    /// <summary>
    /// The friend offered for a slot on the lead page, or null when no valid uuid was given.
    /// </summary>
    private FriendInfo newFriend;
    /// <summary>
    /// Who currently leads armies 2 and 3; an entry is null when that army is absent.
    /// </summary>
    private FriendInfo[] slotFriend = new FriendInfo[2];

    /// <summary>
    /// Sets the offered friend, reads the slots, draws the page and fills in the slot cost.
    /// </summary>
    private void OpenAllyLead(string uuid) {
        OpenAllyContent(AllyLead);
        SetFriendInfo(uuid, true);
        RefreshAllyLead();
        InitHeroSlot();
    }

    /// <summary>
    /// The cost label reads "x N", with N taken from Hero_Slot_Cost config index 0 and truncated to
    /// int.
    /// </summary>
    private void InitHeroSlot() {
        var cost = (int)Global.GetGameConfig(Global.GameConfigType.Hero_Slot_Cost, 0);
        heroSlotCostNum.text = "x " + cost;
    }

    /// <summary>
    /// When clearIfInvalid is false, a failed lookup keeps the previous newFriend. Both slot
    /// entries are re-read from the player's armies every call.
    /// </summary>
    private void SetFriendInfo(string uuid, bool clearIfInvalid) {
        FriendInfo info = FriendLogic.GetFriendInfoByUuid(uuid);
        if (info != null) {
            newFriend = info;
        } else if (clearIfInvalid) {
            newFriend = null;
        }
        slotFriend[0] = GetFriendInfoFromArmy(LobbyNetworkManager.playerArmy.GetArmy(2));
        slotFriend[1] = GetFriendInfoFromArmy(LobbyNetworkManager.playerArmy.GetArmy(3));
    }

    /// <summary>
    /// Returns the friend entry when the army's uuid belongs to a friend. Otherwise it builds a new
    /// FriendInfo from the army's own hero and name. icon stays at its default when the portrait id
    /// has no hero table row.
    /// </summary>
    private FriendInfo GetFriendInfoFromArmy(NwSlgArmy army) {
        if (army != null) {
            FriendInfo info = FriendLogic.GetFriendInfoByUuid(army.m_uuid);
            if (info != null) {
                return info;
            } else {
                info = new FriendInfo();
                info.nickname = army.GetArmyName();

                Tab_HeroAttribute heroTable = TableManager.GetHeroAttributeByID(army.m_newHero.PortraitId);
                if (heroTable != null) {
                    info.icon = heroTable.ID;
                }
                info.sp = (int)army.m_newHero.GetHeroAttribute(Global.HeroAttribute.MaxSp);
                info.troopcount = (int)army.m_newHero.GetHeroAttribute(Global.HeroAttribute.LeaderShip);
                info.uuid = army.m_uuid;
                info.vipLevel = army.m_ShadowVipLv;
                return info;
            }
        } else {
            return null;
        }
    }

    /// <summary>
    /// Usable slots are GetMyHeroSlotNum() - 1, capped at 2. Example: 2 hero slots give 1, so slot
    /// 0 is open and slot 1 is locked; with no lord table row the count is -1 and both are locked.
    /// An open empty slot after an empty slot shows no empty marker and turns AllyLeadDisable on,
    /// so slots fill in order.
    /// </summary>
    public void RefreshAllyLead() {
        if (newFriend == null) {
            AllyLeadNewFriend.SetActive(false);
        } else {
            AllyLeadNewFriend.SetActive(true);
            RefreshFriendInfo(newFriend, AllyLeadNewFriend);
        }

        AllyLeadDisable.SetActive(false);

        Tab_LordLvAttribute lordTable = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
        int nHeroSlotNum = 0;
        if (lordTable != null) {
            nHeroSlotNum = GlobalFunction.GetMyHeroSlotNum();
        }
        int nSlotNum = nHeroSlotNum - 1 < slotFriend.Length ? nHeroSlotNum - 1 : slotFriend.Length;
        for (int i = 0; i < slotFriend.Length; i++) {
            if (i < nSlotNum) {
                if (slotFriend[i] == null) {
                    AllyLeadSlot[i].SetActive(false);
                    AllyLeadLockedSlot[i].SetActive(false);

                    if (i > 0 && slotFriend[i - 1] == null) {
                        AllyLeadDisable.SetActive(true);
                        AllyLeadEmptySlot[i].SetActive(false);
                    } else {
                        AllyLeadDisable.SetActive(false);
                        AllyLeadEmptySlot[i].SetActive(true);
                    }
                } else {
                    AllyLeadSlot[i].SetActive(true);
                    AllyLeadEmptySlot[i].SetActive(false);
                    AllyLeadLockedSlot[i].SetActive(false);

                    RefreshFriendInfo(slotFriend[i], AllyLeadSlot[i]);
                }
            } else {
                AllyLeadSlot[i].SetActive(false);
                AllyLeadEmptySlot[i].SetActive(false);
                AllyLeadLockedSlot[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// True when there is no offered friend or when the offered friend already leads either slot.
    /// It looks at newFriend, not at the panel being drawn, so every panel on the lead page shows
    /// the same replace/selected state.
    /// </summary>
    private bool HasAssigned() {
        if (newFriend == null) {
            return true;
        }
        if (slotFriend[0] != null && slotFriend[0].uuid.Equals(newFriend.uuid)) {
            return true;
        }
        if (slotFriend[1] != null && slotFriend[1].uuid.Equals(newFriend.uuid)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Requires a name label, a VIP icon under ItemPath and a "Hero_BG_Portrait" sprite. The
    /// nobility label, replace button and selected label are optional and are skipped when absent.
    /// </summary>
    private void RefreshFriendInfo(FriendInfo info, GameObject go) {
        Transform gotr = go.transform;

        gotr.FindChild(NameLabelPath).GetComponent<UILabel>().text = info.nickname;
        var nobilityNode = gotr.FindChild(NobilityLabelPath);
        if (nobilityNode) {
            nobilityNode.GetComponent<UILabel>().text = GlobalFunction.GetVipTitleStr(info.vipLevel);
        }
        gotr.FindChild(this.ItemPath + VipIconPath).gameObject.SetActive(info.vipLevel > 0);

        Tab_HeroAttribute heroInfo = TableManager.GetHeroAttributeByID(info.icon);
        if (heroInfo != null) {
            UISprite s_Portrait = gotr.FindChild("Hero_BG_Portrait").GetComponent<UISprite>();
            GlobalFunction.ChangeSpriteAtlas(s_Portrait, heroInfo.Icon);
        }

        if (HasAssigned()) {
            var replaceButton = gotr.FindChild("Button_ReplaceHero");
            if (replaceButton) {
                replaceButton.gameObject.SetActive(false);
            }
            var selectedLabel = gotr.FindChild("Label_Selected");
            if (selectedLabel) {
                selectedLabel.gameObject.SetActive(true);
            }
        } else {
            var replaceButton = gotr.FindChild("Button_ReplaceHero");
            if (replaceButton) {
                replaceButton.gameObject.SetActive(true);
            }
            var selectedLabel = gotr.FindChild("Label_Selected");
            if (selectedLabel) {
                selectedLabel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Goes back to the ally list on the page remembered from when the lead page was opened.
    /// </summary>
    private void CloseLead() {
        OpenAllyList(AllyListPageIndex);
    }

    /// <summary>
    /// str is slot 0 or 1, mapped to army num + 2. If that army holds more troops than the new
    /// friend's troopcount (e.g. 120 against 100), a warning asks first; its confirm calls
    /// ReplaceLeadHeroImmediately with the same string. Otherwise the replacement goes ahead at
    /// once.
    /// </summary>
    private void ReplaceLeadHero(string str) {
        if (newFriend == null) {
            return;
        }

        int num = int.Parse(str);

        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(num + 2);
        if (army != null && army.GetArmyNum() > newFriend.troopcount) {
            UIGlobalManager.Active.AddAndShowWarningDialog(
                Global.GetString(957), string.Format(Global.GetString(4563), army.GetArmyNum(), newFriend.troopcount),
                (List<string>)null, UIGlobalManager.Active.gameObject, "CloseWarningMsg", string.Empty,
                Global.GetString(311), this.gameObject, "ReplaceLeadHeroImmediately", str, UIGlobalManager.WARNING_TYPE.REPLACE_HERO,
                Global.GetString(312), UIGlobalManager.Active.gameObject, "CloseWarningMsg", string.Empty,
                (Dictionary<int, int>)null, false);
        } else {
            ReplaceLeadHeroImmediately(str);
        }
    }

    /// <summary>
    /// Closes any open warning first. Then it applies the same slot rule as RefreshAllyLead: slot 0
    /// needs at least 2 hero slots and slot 1 needs at least 3. It relies on the newFriend null
    /// check done in ReplaceLeadHero.
    /// </summary>
    private void ReplaceLeadHeroImmediately(string str) {
        UIGlobalManager.Active.CloseWarningMsg();

        int num = int.Parse(str);

        Tab_LordLvAttribute lordTable = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
        int nHeroSlotNum = 0;
        if (lordTable != null) {
            nHeroSlotNum = GlobalFunction.GetMyHeroSlotNum();
        }

        if (num + 1 < nHeroSlotNum) {
            NetworkFriend.LeadFriend(newFriend.uuid, num + 2);

            UIGlobalManager.Active.ShowReconnectWaiting();
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Friend_Lead);
        }
    }

    /// <summary>
    /// Delegates to ReplaceLeadHero, which handles the troop-count warning.
    /// </summary>
    private void LeadHero(string str) {
        ReplaceLeadHero(str);

        int num = int.Parse(str);

        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(num + 2);
    }

    /// <summary>
    /// Hands the slot purchase to the global UI manager.
    /// </summary>
    private void BuyHeroSlot() {
        UIGlobalManager.Active.BuyHeroSlot();
    }

    #region channel show
    /// <summary>
    /// True when no instance is registered or the registered one is inactive in the hierarchy.
    /// </summary>
    public static bool CanShowChannel() {
        return (Active == null || !Active.gameObject.activeInHierarchy);
    }

    #endregion

    #endregion

    #region Invite page

    public GameObject FacebookButton;

    private void OpenAllyInvite() {

    }

    /// <summary>
    /// Passes the button to UiShare, which decides how to hide it.
    /// </summary>
    private void HideFacebookButton() {
        UiShare.HideFacebookButton(FacebookButton);
    }
    #endregion
}
