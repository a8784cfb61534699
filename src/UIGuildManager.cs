using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single instance is published through the static Active field; the static members below keep
/// invite data and badge counts available whether or not the popup is open.
/// </summary>
public class UIGuildManager : UIControl
{
    /// <summary>
    /// Set in Awake and again in InitUIData, cleared in ReleaseMemory. Static entry points such as
    /// ProcessInvite and ClearBeInviteData check it before touching any panel, so network data can
    /// arrive while the popup is closed.
    /// </summary>
    public static UIGuildManager Active = null;
    public GameObject BgObj;
    public GameObject GuildObj;
    public GameObject NormalObj;
    public GameObject PopMessageObj;
    public GameObject FlagSetObj;
    /// <summary>
    /// Recruit badge label; UpdateNewRecruitNum toggles its parent object rather than the label
    /// itself, so the label has to sit under its own badge parent.
    /// </summary>
    public UILabel newRecruitNum;
    /// <summary>
    /// Boss-tab badge label; like newRecruitNum, its parent object is what gets shown or hidden,
    /// and the text holds the uncapped count of live extra enemies.
    /// </summary>
    public UILabel newExtraEnemyNum;
    /// <summary>
    /// Static, so received invites survive closing and reopening the popup. Entries are unique per
    /// guild id and inviter uuid pair; ProcessInvite adds or replaces, CheckInviteTimeOver and
    /// RemoveInviteData remove, and ResetGuildInfo and ClearBeInviteData empty it.
    /// </summary>
    public static List<ServerGuildInviteData> guildInviteDataList = new List<ServerGuildInviteData>();
    /// <summary>
    /// Read by InitData only for the AlreadyHave and Creating statuses; other screens set it before
    /// opening the popup to pick which member tab comes first.
    /// </summary>
    public static UIGuildManager.GuildUiState startState = UIGuildManager.GuildUiState.Guild_Setting;
    /// <summary>
    /// 1-based: used both as the table id passed to OnSelectFlagName and, minus one, as the index
    /// into FlagList.
    /// </summary>
    private int defaultSelectFlagIndex = 5;
    /// <summary>
    /// Committed flag in the form "flag|bg|fg". It stays empty until OnConfirmFlagSelect writes it,
    /// and OnCreateTempGuild refuses to send a create request while it is empty.
    /// </summary>
    private string m_flagStr = string.Empty;
    /// <summary>
    /// Current search page. Starts at the minimum of 1; m_searchMaxPage starts at 10 until a server
    /// reply supplies the real total.
    /// </summary>
    private int m_selectSearchPage = 1;
    private int m_searchMinPage = 1;
    private int m_searchMaxPage = 10;
    /// <summary>
    /// Working selection inside the flag editor. These three change with every pick and are only
    /// turned into m_flagStr when the player confirms.
    /// </summary>
    private int m_selctFlagId = 0;
    private int m_selctFlagBgId = 0;
    private int m_selctFlagFgId = 0;
    /// <summary>
    /// Panel currently shown; Update dispatches on it each frame, and the guild tab handlers
    /// compare against it to skip redrawing the tab already open.
    /// </summary>
    private UIGuildManager.GuildUiState m_state = UIGuildManager.GuildUiState.Normal_Default;
    /// <summary>
    /// Latch for UpdateApplyTime: true after one refresh request has gone out for an expired
    /// application, reset as soon as the remaining time is non-negative again.
    /// </summary>
    private bool m_applyInfoRequested = false;
    /// <summary>
    /// City model shown only by the Normal_Create state; ChangeUiState and InitUiWithState hide it
    /// first, and the flag editor hides it while open.
    /// </summary>
    public GameObject Model_MainCity;

    /// <summary>
    /// Flag shape checkboxes, indexed by flag id minus one.
    /// </summary>
    public List<UICheckbox> FlagList;

    /// <summary>
    /// Background colour checkboxes, indexed by colour id minus one; ChangeFlagIcon checks the
    /// matching one for every non-empty flag string it draws.
    /// </summary>
    public List<UICheckbox> BgColorList;

    /// <summary>
    /// Foreground colour checkboxes, indexed the same way as BgColorList.
    /// </summary>
    public List<UICheckbox> FgColorList;
    /// <summary>
    /// Last successful search result. It holds nothing until ProcessSearchOk assigns it, and both
    /// the result rows and the detail panel read guild data from it by id.
    /// </summary>
    private List<ServerGuildData> SearchGuildDataList;

    /// <summary>
    /// Sets Active as soon as the object is created, so static handlers can reach the instance
    /// before InitUIData runs.
    /// </summary>
    private void Awake()
    {
        UIGuildManager.Active = this;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Only two states do per-frame work, both countdown labels: the pending application timer and
    /// the timers on invite rows. Every other state has nothing to refresh each frame.
    /// </summary>
    private void Update()
    {
        switch (this.m_state)
        {
            case UIGuildManager.GuildUiState.Normal_Application:
                this.UpdateApplyTime();
                break;
            case UIGuildManager.GuildUiState.Normal_Create:
                break;
            case UIGuildManager.GuildUiState.Normal_Default:
                break;
            case UIGuildManager.GuildUiState.Normal_Invite:
                this.UpdateInviteTime();
                break;
            case UIGuildManager.GuildUiState.Normal_Broad:
                break;
            case UIGuildManager.GuildUiState.Normal_Search:
                break;
            case UIGuildManager.GuildUiState.Guild_Main:
                break;
            case UIGuildManager.GuildUiState.Guild_Rank:
                break;
            case UIGuildManager.GuildUiState.Guild_Recruit:
                break;
            case UIGuildManager.GuildUiState.Guild_Setting:
                break;
            case UIGuildManager.GuildUiState.Guild_Boss:
                break;
            case UIGuildManager.GuildUiState.Guild_Invite:
                break;
            case UIGuildManager.GuildUiState.Guild_ScroeRule:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Any leftover confirmation dialog is hidden before the base setup, then InitData chooses the
    /// first panel from the player's guild status.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        UIGuildManager.Active = this;
        UIGuildWarning.HideWarning();
        base.InitUIData(fhId, dbIndex);
        this.InitData();
    }

    /// <summary>
    /// Clearing Active makes ProcessInvite and ClearBeInviteData skip their UI updates after
    /// release; the static invite list itself is kept.
    /// </summary>
    public override void ReleaseMemory()
    {
        UIGuildManager.Active = null;
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

    /// <summary>
    /// Maps the player's guild status to a starting state through ChangeUiState. A status other
    /// than the four listed makes no state change.
    /// </summary>
    private void InitData()
    {
        GameDefineGuild.PlayerGuildStatus guildStatus = LobbyNetworkManager.playerGuild.guildStatus;
        switch (guildStatus)
        {
            case GameDefineGuild.PlayerGuildStatus.Unknown:
                this.ChangeUiState(UIGuildManager.GuildUiState.Normal_Default);
                break;
            case GameDefineGuild.PlayerGuildStatus.Apply:
                this.ChangeUiState(UIGuildManager.GuildUiState.Normal_Application);
                break;
            case GameDefineGuild.PlayerGuildStatus.AlreadyHave:
            // A guild still being created opens the same member tabs as an existing one.
            case GameDefineGuild.PlayerGuildStatus.Creating:
                this.ChangeUiState(UIGuildManager.startState);
                // startState applies to one opening only; afterwards it returns to Guild_Setting,
                // so a caller that wants another tab must set it before each open.
                UIGuildManager.startState = UIGuildManager.GuildUiState.Guild_Setting;
                break;
        }
    }

    /// <summary>
    /// Rebuilds the screen from the current guild status exactly as on opening, so a pending
    /// startState is also consumed here.
    /// </summary>
    public void ResetUiStateWithNewGuildData()
    {
        this.InitData();
    }

    /// <summary>
    /// Redraws the current state through ChangeUiState, which also closes the flag editor and
    /// resets the top-level objects before the panel is filled again.
    /// </summary>
    public void RefshUi()
    {
        this.ChangeUiState(this.m_state);
    }

    /// <summary>
    /// Unlike a direct InitUiWithState call, this first resets every top-level object, including
    /// the flag editor and the city model, so it is the full reset used on opening and refresh.
    /// </summary>
    private void ChangeUiState(UIGuildManager.GuildUiState newState)
    {
        // Enabling and then disabling PopMessageObj in one frame runs its activation callbacks
        // before it is hidden.
        this.BgObj.SetActive(true);
        this.PopMessageObj.SetActive(true);
        this.PopMessageObj.SetActive(false);
        // Hiding FlagSetObj here means any state change through this method closes the flag editor
        // and takes an unconfirmed selection off screen; the m_selctFlag fields are left as they
        // were.
        this.GuildObj.SetActive(false);
        this.NormalObj.SetActive(false);
        this.FlagSetObj.SetActive(false);
        this.Model_MainCity.SetActive(false);
        this.m_state = newState;
        this.InitUiWithState(this.m_state);
    }

    /// <summary>
    /// Hides every sub-panel of both groups, shows the container that owns the new state, marks its
    /// tab, fills that state's panel and then refreshes both badges. Button handlers call it
    /// directly, so it does not close the flag editor or reset BgObj the way ChangeUiState does.
    /// </summary>
    public void InitUiWithState(UIGuildManager.GuildUiState newState)
    {
        // Sub-panels are looked up by string key on every call, so each key must match an entry
        // registered in the normal panel's WalnutUiStructure.
        WalnutUiStructure normalStructure = this.NormalObj.GetComponent<WalnutUiStructure>();
        GameObject applicationObj = normalStructure.GetObj<GameObject>("Application");
        GameObject createObj = normalStructure.GetObj<GameObject>("Create");
        GameObject defaultObj = normalStructure.GetObj<GameObject>("Default");
        GameObject inviteObj = normalStructure.GetObj<GameObject>("Invite");
        GameObject searchObj = normalStructure.GetObj<GameObject>("Search");
        GameObject broadObj = normalStructure.GetObj<GameObject>("Broad");
        GameObject normalPublicBg = normalStructure.GetObj<GameObject>("publicBg");
        applicationObj.SetActive(false);
        createObj.SetActive(false);
        defaultObj.SetActive(false);
        inviteObj.SetActive(false);
        searchObj.SetActive(false);
        broadObj.SetActive(false);
        normalPublicBg.SetActive(false);
        this.Model_MainCity.SetActive(false);
        WalnutUiStructure guildStructure = this.GuildObj.GetComponent<WalnutUiStructure>();
        GameObject guildMainObj = guildStructure.GetObj<GameObject>("GuildMain");
        GameObject guildRankObj = guildStructure.GetObj<GameObject>("GuildRank");
        GameObject guildRecruitObj = guildStructure.GetObj<GameObject>("GuildRecruit");
        GameObject guildSettingObj = guildStructure.GetObj<GameObject>("GuildSetting");
        GameObject guildInviteObj = guildStructure.GetObj<GameObject>("Invite");
        GameObject checkGroupObj = guildStructure.GetObj<GameObject>("CheckGroup");
        GameObject guildPublicBg = guildStructure.GetObj<GameObject>("publicBg");
        // Set on every state change so that UIGuildMain.Active points to the component even when
        // the main tab is hidden.
        UIGuildMain.Active = guildMainObj.GetComponent<UIGuildMain>();
        guildMainObj.SetActive(false);
        guildRankObj.SetActive(false);
        guildRecruitObj.SetActive(false);
        guildSettingObj.SetActive(false);
        guildInviteObj.SetActive(false);
        // The extra-enemy view is separate from these panels, so it has to be hidden by hand when
        // leaving the boss tab.
        if (newState != UIGuildManager.GuildUiState.Guild_Boss)
        {
            UIExtraEnemy.Hide();
        }
        // Relies on enum declaration order: every state after Normal_Search belongs to the guild
        // panel, so a new normal state must be declared before Normal_Search and a new guild state
        // after it.
        if (newState > UIGuildManager.GuildUiState.Normal_Search)
        {
            this.NormalObj.SetActive(false);
            this.GuildObj.SetActive(true);
        }
        else
        {
            this.NormalObj.SetActive(true);
            this.GuildObj.SetActive(false);
        }
        // Called for normal states as well; its switch only checks a tab for guild states, but it
        // still updates the boss and rank tab visibility every time.
        this.SetCheckGroup(newState, checkGroupObj);
        switch (newState)
        {
            case UIGuildManager.GuildUiState.Normal_Application:
                guildPublicBg.SetActive(false);
                normalPublicBg.SetActive(true);
                this.Init_Normal_Application_UI(applicationObj);
                break;
            case UIGuildManager.GuildUiState.Normal_Create:
                guildPublicBg.SetActive(false);
                normalPublicBg.SetActive(true);
                this.Model_MainCity.SetActive(true);
                this.Init_Normal_Create_UI(createObj);
                break;
            case UIGuildManager.GuildUiState.Normal_Default:
                guildPublicBg.SetActive(false);
                normalPublicBg.SetActive(true);
                this.Init_Normal_Default_UI(defaultObj);
                break;
            // Invite and broadcast leave normalPublicBg hidden, unlike the other normal states,
            // which turn it on.
            case UIGuildManager.GuildUiState.Normal_Invite:
                guildPublicBg.SetActive(false);
                this.Init_Normal_Invite_UI(inviteObj);
                break;
            case UIGuildManager.GuildUiState.Normal_Broad:
                guildPublicBg.SetActive(false);
                this.Init_Normal_Broad_UI(broadObj);
                break;
            case UIGuildManager.GuildUiState.Normal_Search:
                guildPublicBg.SetActive(false);
                normalPublicBg.SetActive(true);
                this.Init_Normal_Search_UI(searchObj);
                break;
            // Guild_Main does not set guildPublicBg, so that object keeps whatever state it had
            // before this call.
            case UIGuildManager.GuildUiState.Guild_Main:
                this.Init_Guild_Main_UI(guildMainObj);
                break;
            case UIGuildManager.GuildUiState.Guild_Rank:
                this.Init_Guild_Rank_UI(guildRankObj);
                guildPublicBg.SetActive(false);
                break;
            case UIGuildManager.GuildUiState.Guild_Recruit:
                guildPublicBg.SetActive(true);
                this.Init_Guild_Recruit_UI(guildRecruitObj);
                break;
            case UIGuildManager.GuildUiState.Guild_Setting:
                guildPublicBg.SetActive(true);
                this.Init_Guild_Setting_UI(guildSettingObj);
                break;
            case UIGuildManager.GuildUiState.Guild_Boss:
                guildPublicBg.SetActive(true);
                this.Init_Guild_Boss_UI();
                break;
            // Only the background is handled here; the guild-side invite panel is opened
            // separately through Init_Guild_Invite_UI and closed again by the next call to this
            // method.
            case UIGuildManager.GuildUiState.Guild_Invite:
                guildPublicBg.SetActive(false);
                break;
            case UIGuildManager.GuildUiState.Guild_ScroeRule:
                guildPublicBg.SetActive(false);
                this.Init_Guild_ScroeRule_UI();
                break;
            default:
                break;
        }
        // Both badges are recomputed after every switch, because the panel just drawn may have
        // pruned expired invites.
        this.UpdateNewRecruitNum();
        this.UpdateNewExtraEnemyNum();
        // m_state is written here as well as in ChangeUiState, because the button handlers call
        // InitUiWithState directly.
        this.m_state = newState;
    }

    /// <summary>
    /// Checks the tab matching a guild state, then shows the boss and rank tabs only for a
    /// confirmed guild. Normal states pass through the switch without checking any tab.
    /// </summary>
    private void SetCheckGroup(UIGuildManager.GuildUiState newState, GameObject CheckGroup)
    {
        UIGrid grid = CheckGroup.GetComponent<UIGrid>();
        WalnutUiStructure structure = CheckGroup.GetComponent<WalnutUiStructure>();
        switch (newState)
        {
            case UIGuildManager.GuildUiState.Guild_Main:
                structure.GetObj<UICheckbox>("Main").isChecked = true;
                break;
            case UIGuildManager.GuildUiState.Guild_Rank:
                structure.GetObj<UICheckbox>("Rank").isChecked = true;
                break;
            case UIGuildManager.GuildUiState.Guild_Recruit:
                structure.GetObj<UICheckbox>("Recruit").isChecked = true;
                break;
            case UIGuildManager.GuildUiState.Guild_Setting:
                structure.GetObj<UICheckbox>("Setting").isChecked = true;
                break;
            case UIGuildManager.GuildUiState.Guild_Boss:
                structure.GetObj<UICheckbox>("Boss").isChecked = true;
                break;
        }
        GameDefineGuild.PlayerGuildStatus guildStatus = LobbyNetworkManager.playerGuild.guildStatus;
        // Boss and rank tabs show only for a confirmed guild, not while it is being created; the
        // grid is repositioned to close the gaps.
        NGUITools.SetActiveSelf(structure.GetObj<GameObject>("Boss"), guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave);
        NGUITools.SetActiveSelf(structure.GetObj<GameObject>("Rank"), guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave);
        grid.repositionNow = true;
    }

    /// <summary>
    /// Fills the landing panel's requirement text from the GuildCondition config, reading
    /// parameters 0, 4, 2 and 3. The localized template receives them as level, gold, wood and the
    /// extra condition, in that argument order.
    /// </summary>
    private void Init_Normal_Default_UI(GameObject UiObj)
    {
        UiObj.SetActive(true);
        UILabel conditionLabel = UiObj.GetComponent<WalnutUiStructure>().GetObj<UILabel>("ConditionLabel");
        int levelNeed = (int)global::Global.GetGameConfig(global::Global.GameConfigType.GuildCondition, 0);
        int conditionValue = (int)global::Global.GetGameConfig(global::Global.GameConfigType.GuildCondition, 4);
        int goldNeed = (int)global::Global.GetGameConfig(global::Global.GameConfigType.GuildCondition, 2);
        int woodNeed = (int)global::Global.GetGameConfig(global::Global.GameConfigType.GuildCondition, 3);
        conditionLabel.text = string.Format(LabelString.GetString(conditionLabel), levelNeed, goldNeed, woodNeed, conditionValue);
    }

    /// <summary>
    /// Opens the search panel empty: no result rows, no page label, no arrows, no failure message
    /// and no detail panel, until a request is sent and answered.
    /// </summary>
    private void Init_Normal_Search_UI(GameObject UiObj)
    {
        this.m_selectSearchPage = 1;
        UiObj.SetActive(true);
        this.HideSearchFalseUI();
        this.HideSearchDetailInfo();
        this.m_selectSearchPage = this.m_searchMinPage;
        WalnutUiStructure structure = UiObj.GetComponent<WalnutUiStructure>();
        UILabel searchInput = structure.GetObj<UILabel>("seachInput");
        UILabel pageNumLabel = structure.GetObj<UILabel>("pageNum");
        NGUITools.SetActiveSelf(pageNumLabel.gameObject, false);
        GameObject pageNext = structure.GetObj<GameObject>("PageNext");
        GameObject pagePrevious = structure.GetObj<GameObject>("PagePrevious");
        NGUITools.SetActiveSelf(pageNext, false);
        NGUITools.SetActiveSelf(pagePrevious, false);
        UIGrid guildGrid = structure.GetObj<UIGrid>("GuildList");
        GameObject guildItem = structure.GetObj<GameObject>("GuildItem");
        // Rows are only deactivated, not destroyed, so ShowSearchGuildListInfo can reuse them for
        // the next result.
        for (int i = 0; i < guildGrid.transform.childCount; i++)
        {
            guildGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the create form: requirement numbers come from game config 27, the flag preview from
    /// m_flagStr, and each requirement label turns red when the player falls short.
    /// </summary>
    private void Init_Normal_Create_UI(GameObject UiObj)
    {
        UiObj.SetActive(true);
        WalnutUiStructure structure = UiObj.GetComponent<WalnutUiStructure>();
        // Each parameter is parsed with int.Parse, so a config value that is not a whole number
        // throws here before any label is written.
        VelbeRio.Table.Tab_GameConfig config = VelbeRio.Table.TableManager.GetGameConfigByID(27);
        int levelNeed = int.Parse(config.GetParambyIndex(0));
        int goldNeed = int.Parse(config.GetParambyIndex(2));
        int woodNeed = int.Parse(config.GetParambyIndex(3));
        int conditionParam1 = int.Parse(config.GetParambyIndex(4));
        int conditionParam2 = int.Parse(config.GetParambyIndex(5));
        UILabel levelLabel = structure.GetObj<UILabel>("loadLv");
        UILabel goldLabel = structure.GetObj<UILabel>("gold");
        UILabel woodLabel = structure.GetObj<UILabel>("wood");
        UILabel guildNameLabel = structure.GetObj<UILabel>("guildName");
        UILabel guildDescLabel = structure.GetObj<UILabel>("guildDesc");
        GameObject okButton = structure.GetObj<GameObject>("ButtonOk");
        GameObject noButton = structure.GetObj<GameObject>("ButtonNo");
        UISprite flagBg = structure.GetObj<UISprite>("FlagBg");
        UISprite flagFg = structure.GetObj<UISprite>("FlagFg");
        UILabel conditionLabel = structure.GetObj<UILabel>("ConditionLabel");
        conditionLabel.text = string.Format(LabelString.GetString(conditionLabel), conditionParam1, conditionParam2);
        // With m_flagStr still empty only GlobalFunction's reset runs, so the preview shows no
        // chosen flag until one is confirmed in the flag editor.
        this.ChangeFlagIcon(flagFg, flagBg, this.m_flagStr);
        levelLabel.text = string.Empty + levelNeed;
        goldLabel.text = string.Empty + goldNeed;
        woodLabel.text = string.Empty + woodNeed;
        // Example: levelNeed 10 and city level 9 turn the level label red and swap the OK button
        // for the alternate one, while 500 gold needed with 200 held only reddens the gold label.
        int mainCityLv = GlobalFunction.GetMainCityLv();
        int goldNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        int woodNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.WOOD);
        bool canCreate = true;
        // Only main-city level controls the OK button. Missing gold or wood only turns the label
        // red, and OnCreateTempGuild checks resources again when OK is pressed.
        if (mainCityLv >= levelNeed)
        {
            levelLabel.color = DataTables.GameConst.Color_White_Neutral;
        }
        else
        {
            levelLabel.color = DataTables.GameConst.Color_Red_Negative;
            canCreate = false;
        }
        if (goldNum >= goldNeed)
        {
            goldLabel.color = DataTables.GameConst.Color_White_Neutral;
        }
        else
        {
            goldLabel.color = DataTables.GameConst.Color_Red_Negative;
        }
        if (woodNum >= woodNeed)
        {
            woodLabel.color = DataTables.GameConst.Color_White_Neutral;
        }
        else
        {
            woodLabel.color = DataTables.GameConst.Color_Red_Negative;
        }
        if (canCreate)
        {
            okButton.SetActive(true);
            noButton.SetActive(false);
            return;
        }
        okButton.SetActive(false);
        noButton.SetActive(true);
    }

    /// <summary>
    /// Public and shared by every flag preview that goes through this class: besides drawing the
    /// sprites it checks the flag editor's colour boxes for the given string, so search rows and
    /// the application panel also move those checkboxes.
    /// </summary>
    public void ChangeFlagIcon(UISprite fg, UISprite bg, string flagStr)
    {
        GlobalFunction.ChangeFlagIcon(fg, bg, flagStr);
        // An empty flag string still resets the icon through GlobalFunction, but leaves the colour
        // checkboxes as they are.
        if (string.IsNullOrEmpty(flagStr))
        {
            return;
        }
        string[] parts = flagStr.Split(new char[]
        {
            '|'
        });
        // The flag string has the form "flag|bg|fg" with 1-based indices; "5|1|2" checks
        // BgColorList[0] and FgColorList[1]. Fewer than three parts or a non-number throws.
        int bgIndex = int.Parse(parts[1]);
        int fgIndex = int.Parse(parts[2]);
        // A colour id of 0 or one larger than the list size throws ArgumentOutOfRangeException.
        this.BgColorList[bgIndex - 1].isChecked = true;
        this.FgColorList[fgIndex - 1].isChecked = true;
    }

    /// <summary>
    /// Drops every invite whose expiry has passed. The badge is refreshed only when at least one
    /// entry was removed.
    /// </summary>
    private void CheckInviteTimeOver()
    {
        List<ServerGuildInviteData> expiredList = new List<ServerGuildInviteData>();
        for (int i = 0; i < UIGuildManager.guildInviteDataList.Count; i++)
        {
            ServerGuildInviteData inviteData = UIGuildManager.guildInviteDataList[i];
            // An invite counts as expired once server time reaches its expireTime; expired entries
            // are gathered first and removed after, so the list is not changed while it is being
            // walked.
            if (global::Global.GetCurServerTime() >= inviteData.expireTime)
            {
                expiredList.Add(inviteData);
            }
        }
        bool removed = false;
        for (int j = 0; j < expiredList.Count; j++)
        {
            // List.Remove deletes the first element equal to the reference, and entries are unique
            // by key, so each expired invite is removed once.
            UIGuildManager.guildInviteDataList.Remove(expiredList[j]);
            removed = true;
        }
        if (removed)
        {
            this.UpdateNewRecruitNum();
        }
    }

    /// <summary>
    /// Linear search on both keys; returns the first match or null. The key pair stays unique
    /// because ProcessInvite replaces matches instead of adding them.
    /// </summary>
    private ServerGuildInviteData FindInviteDataWithGuildId(int guildId, string inviterUuid)
    {
        for (int i = 0; i < UIGuildManager.guildInviteDataList.Count; i++)
        {
            if (UIGuildManager.guildInviteDataList[i].guildId == guildId && UIGuildManager.guildInviteDataList[i].inviterUuid == inviterUuid)
            {
                return UIGuildManager.guildInviteDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// When no invite matches, data is null and List.Remove finds nothing, so the list stays
    /// unchanged but the badges are still refreshed.
    /// </summary>
    public void RemoveInviteData(int guildId, string inviterUuid)
    {
        ServerGuildInviteData data = this.FindInviteDataWithGuildId(guildId, inviterUuid);
        UIGuildManager.guildInviteDataList.Remove(data);
        this.UpdateNewRecruitNum();
        // A player who has a guild and has no invites left is sent back to the recruit tab.
        if (LobbyNetworkManager.playerGuild.guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave && UIGuildManager.guildInviteDataList.Count < 1)
        {
            this.InitUiWithState(UIGuildManager.GuildUiState.Guild_Recruit);
        }
    }

    /// <summary>
    /// Runs each frame in Normal_Application. playerGuild.time is an absolute server time: with
    /// time 1000 and server time 940 the label shows 60 seconds; at 1005 the value is clamped to 0
    /// and one refresh request goes out.
    /// </summary>
    private void UpdateApplyTime()
    {
        GameObject applicationObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Application");
        WalnutUiStructure structure = applicationObj.GetComponent<WalnutUiStructure>();
        UILabel limitTimeLabel = structure.GetObj<UILabel>("limitTime");
        // When the application time runs out, the guild info is requested again, once until the
        // time is ahead again.
        int leftTime = (int)(LobbyNetworkManager.playerGuild.time - global::Global.GetCurServerTime());
        if (leftTime < 0)
        {
            leftTime = 0;
            if (!this.m_applyInfoRequested)
            {
                this.m_applyInfoRequested = true;
                // The waiting overlay is shown and the reply message registered with UIWaiting, so
                // the screen is blocked until the updated guild info arrives.
                NetworkGuild.UpdatePlayerGuildInfo();
                UIGlobalManager.Active.ShowReconnectWaiting(0f);
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_UpdatePlayerGuildInfo);
            }
        }
        else
        {
            this.m_applyInfoRequested = false;
        }
        limitTimeLabel.text = GlobalFunction.GetTimeStr(leftTime);
    }

    /// <summary>
    /// Refreshes the countdown on each visible invite row. Each row finds its invite again from the
    /// key stored on its accept button, so the label stays tied to the right invite whatever order
    /// the list is in.
    /// </summary>
    private void UpdateInviteTime()
    {
        if (this.m_state != UIGuildManager.GuildUiState.Normal_Invite)
        {
            return;
        }
        GameObject inviteObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Invite");
        WalnutUiStructure structure = inviteObj.GetComponent<WalnutUiStructure>();
        UIGrid inviteGrid = structure.GetObj<UIGrid>("inviteGrid");
        for (int i = 0; i < inviteGrid.transform.childCount; i++)
        {
            GameObject item = inviteGrid.transform.GetChild(i).gameObject;
            if (item.activeInHierarchy)
            {
                WalnutUiStructure itemStructure = item.GetComponent<WalnutUiStructure>();
                UILabel timeLabel = itemStructure.GetObj<UILabel>("time");
                UIButtonMessage acceptButton = itemStructure.GetObj<UIButtonMessage>("acceptBt");
                // acceptBt.strParam holds "guildId|inviterUuid", as written by
                // Init_Normal_Invite_UI; the same key finds the invite again.
                string[] parts = acceptButton.strParam.Split(new char[]
                {
                    '|'
                });
                int guildId = int.Parse(parts[0]);
                string inviterUuid = parts[1];
                ServerGuildInviteData inviteData = this.FindInviteDataWithGuildId(guildId, inviterUuid);
                int leftTime = 0;
                // An invite missing from the list shows 0 time left.
                if (inviteData != null)
                {
                    // Example: expireTime 5000 and server time 4880 give 120 seconds; an expiry
                    // already passed gives a negative value, clamped just below.
                    leftTime = (int)(inviteData.expireTime - global::Global.GetCurServerTime());
                }
                if (leftTime < 0)
                {
                    leftTime = 0;
                }
                timeLabel.text = GlobalFunction.GetTimeStr(leftTime);
            }
        }
    }

    /// <summary>
    /// Expired invites are pruned first so they are not drawn, then every row is hidden and the
    /// live invites are written into reused or newly cloned rows.
    /// </summary>
    private void Init_Normal_Invite_UI(GameObject UiObj)
    {
        this.CheckInviteTimeOver();
        UiObj.SetActive(true);
        WalnutUiStructure structure = UiObj.GetComponent<WalnutUiStructure>();
        UIGrid inviteGrid = structure.GetObj<UIGrid>("inviteGrid");
        GameObject inviteItem = structure.GetObj<GameObject>("inviteItem");
        GameObject noInvite = structure.GetObj<GameObject>("noInvite");
        for (int i = 0; i < inviteGrid.transform.childCount; i++)
        {
            inviteGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        // With no invites the placeholder is shown and the grid is left with every row hidden and
        // not repositioned.
        if (UIGuildManager.guildInviteDataList.Count <= 0)
        {
            noInvite.SetActive(true);
            return;
        }
        noInvite.SetActive(false);
        for (int j = 0; j < UIGuildManager.guildInviteDataList.Count; j++)
        {
            ServerGuildInviteData inviteData = UIGuildManager.guildInviteDataList[j];
            GameObject item;
            // Grid child 0 is skipped and items fill children 1..n, so the first child is kept out
            // of the list; a list of 3 invites uses children 1, 2 and 3 and names them "1_Item" to
            // "3_Item".
            if (inviteGrid.transform.childCount > j + 1)
            {
                item = inviteGrid.transform.GetChild(j + 1).gameObject;
            }
            else
            {
                // AddChild clones the inviteItem template under the grid; clones stay in the grid
                // and are reused by later draws.
                item = NGUITools.AddChild(inviteGrid.gameObject, inviteItem, false);
            }
            item.name = string.Empty + (j + 1) + "_Item";
            WalnutUiStructure itemStructure = item.GetComponent<WalnutUiStructure>();
            UILabel inviterNameLabel = itemStructure.GetObj<UILabel>("invteName");
            UILabel guildNameLabel = itemStructure.GetObj<UILabel>("guildName");
            UILabel guildDescLabel = itemStructure.GetObj<UILabel>("guildDesc");
            UILabel guildIdLabel = itemStructure.GetObj<UILabel>("guildId");
            UILabel topNumLabel = itemStructure.GetObj<UILabel>("topNum");
            UILabel memberNumLabel = itemStructure.GetObj<UILabel>("memberNum");
            UILabel leaderRankLabel = itemStructure.GetObj<UILabel>("leaderRank");
            UILabel leaderNameLabel = itemStructure.GetObj<UILabel>("leaderName");
            UILabel scoreLabel = itemStructure.GetObj<UILabel>("score");
            UILabel timeLabel = itemStructure.GetObj<UILabel>("time");
            UISprite flagIcon = itemStructure.GetObj<UISprite>("flagIcon");
            UISprite flagBg = itemStructure.GetObj<UISprite>("flagBg");
            UIButtonMessage acceptButton = itemStructure.GetObj<UIButtonMessage>("acceptBt");
            UIButtonMessage refuseButton = itemStructure.GetObj<UIButtonMessage>("refuseBt");
            // Calls GlobalFunction directly rather than this.ChangeFlagIcon, so drawing invite
            // rows leaves the flag editor's colour checkboxes untouched.
            GlobalFunction.ChangeFlagIcon(flagIcon, flagBg, inviteData.guildFlag);
            inviterNameLabel.text = string.Format(Global.GetString(19222), inviteData.inviterName);
            guildNameLabel.text = inviteData.guildName;
            guildDescLabel.text = inviteData.guildDeclaration;
            guildIdLabel.text = string.Format(Global.GetString(19215), string.Empty + inviteData.guildId);
            // A temporary guild shows a localized text in place of a rank and counts members
            // against the temporary limit instead of the normal one.
            if (inviteData.status == GameDefineGuild.GuildStatus.Temp)
            {
                topNumLabel.text = Global.GetString(19297);
                memberNumLabel.text = string.Concat(new object[]
                {
                    inviteData.guildMemberCount,
                    "/",
                    GameDefineGuild.GUILD_MAX_TEMP_MEMBER
                });
            }
            else
            {
                topNumLabel.text = string.Empty + inviteData.guildRank;
                memberNumLabel.text = string.Concat(new object[]
                {
                    inviteData.guildMemberCount,
                    "/",
                    GameDefineGuild.GUILD_MAX_MEMBER
                });
            }
            leaderRankLabel.text = inviteData.guildLeaderRankName;
            leaderNameLabel.text = ":" + inviteData.guildLeaderName;
            scoreLabel.text = string.Empty + inviteData.guildScore;
            // Expired invites were pruned just above, so this is normally positive; from the next
            // frame UpdateInviteTime refreshes and clamps it.
            timeLabel.text = GlobalFunction.GetTimeStr((int)(inviteData.expireTime - global::Global.GetCurServerTime()));
            // Both buttons carry the same "guildId|inviterUuid" key, which OnAcceptInvite and
            // OnRefusalInvite split on '|' to find the invite again.
            acceptButton.strParam = string.Concat(new object[]
            {
                string.Empty,
                inviteData.guildId,
                "|",
                inviteData.inviterUuid
            });
            refuseButton.strParam = string.Concat(new object[]
            {
                string.Empty,
                inviteData.guildId,
                "|",
                inviteData.inviterUuid
            });
            item.SetActive(true);
        }
        inviteGrid.repositionNow = true;
    }

    /// <summary>
    /// Delegates to UIGuildNormalRecruit, whose Active instance must already be set when this state
    /// is entered.
    /// </summary>
    private void Init_Normal_Broad_UI(GameObject UiObj)
    {
        UiObj.SetActive(true);
        UIGuildNormalRecruit.Active.Init();
    }

    /// <summary>
    /// Fills the pending application panel from LobbyNetworkManager.playerGuild. The member limit
    /// follows applyGuildStatus, and the countdown set here is then kept up by UpdateApplyTime
    /// every frame.
    /// </summary>
    private void Init_Normal_Application_UI(GameObject UiObj)
    {
        UiObj.SetActive(true);
        WalnutUiStructure structure = UiObj.GetComponent<WalnutUiStructure>();
        UISprite flagBg = structure.GetObj<UISprite>("flagBg");
        UISprite flagFg = structure.GetObj<UISprite>("flagFg");
        UILabel guildIdLabel = structure.GetObj<UILabel>("guildId");
        UILabel guildNameLabel = structure.GetObj<UILabel>("guildName");
        UILabel guildDescLabel = structure.GetObj<UILabel>("guildDesc");
        UILabel topNumLabel = structure.GetObj<UILabel>("topNum");
        UILabel memberNumLabel = structure.GetObj<UILabel>("memberNum");
        UILabel leaderRankLabel = structure.GetObj<UILabel>("leaderRank");
        UILabel leaderNameLabel = structure.GetObj<UILabel>("leaderName");
        UILabel limitTimeLabel = structure.GetObj<UILabel>("limitTime");
        UILabel scoreLabel = structure.GetObj<UILabel>("scoreNum");
        PlayerGuild playerGuild = LobbyNetworkManager.playerGuild;
        this.ChangeFlagIcon(flagFg, flagBg, playerGuild.guildFlag);
        guildIdLabel.text = string.Format(Global.GetString(19215), string.Empty + playerGuild.guildId);
        guildNameLabel.text = playerGuild.guildName;
        guildDescLabel.text = playerGuild.guildDeclaration;
        if (playerGuild.applyGuildStatus == GameDefineGuild.GuildStatus.Temp)
        {
            topNumLabel.text = Global.GetString(19297);
            memberNumLabel.text = string.Concat(new object[]
            {
                playerGuild.guildMemberCount,
                "/",
                GameDefineGuild.GUILD_MAX_TEMP_MEMBER
            });
        }
        else
        {
            topNumLabel.text = string.Empty + playerGuild.guildRank;
            memberNumLabel.text = string.Concat(new object[]
            {
                playerGuild.guildMemberCount,
                "/",
                GameDefineGuild.GUILD_MAX_MEMBER
            });
        }
        leaderRankLabel.text = playerGuild.guildLeaderRankName;
        leaderNameLabel.text = ":" + playerGuild.guildLeaderName;
        scoreLabel.text = string.Empty + playerGuild.guildScore;
        // Same formula and clamp as UpdateApplyTime, so the label is right on the first frame
        // before Update takes over.
        int leftTime = (int)(LobbyNetworkManager.playerGuild.time - global::Global.GetCurServerTime());
        if (leftTime < 0)
        {
            leftTime = 0;
        }
        limitTimeLabel.text = GlobalFunction.GetTimeStr(leftTime);
    }

    /// <summary>
    /// This and the next three tab helpers activate the object before calling Init, so the
    /// component is initialised while active.
    /// </summary>
    private void Init_Guild_Main_UI(GameObject UiObj)
    {
        UiObj.SetActive(true);
        UIGuildMain component = UiObj.GetComponent<UIGuildMain>();
        component.Init();
    }

    private void Init_Guild_Rank_UI(GameObject UiObj)
    {
        UiObj.SetActive(true);
        UIGuildRank component = UiObj.GetComponent<UIGuildRank>();
        component.Init();
    }

    private void Init_Guild_Recruit_UI(GameObject UiObj)
    {
        UiObj.SetActive(true);
        UIGuildRecruit component = UiObj.GetComponent<UIGuildRecruit>();
        component.Init();
    }

    private void Init_Guild_Setting_UI(GameObject UiObj)
    {
        UiObj.SetActive(true);
        UIGuildSetting component = UiObj.GetComponent<UIGuildSetting>();
        component.Init();
    }

    /// <summary>
    /// The boss tab has no panel under GuildObj; it opens the separate extra-enemy view, which
    /// InitUiWithState hides when any other state is entered and OnQuit hides on close.
    /// </summary>
    private void Init_Guild_Boss_UI()
    {
        UIExtraEnemy.Show(true);
    }

    /// <summary>
    /// Public: opens the guild-side invite panel over the current tab without changing m_state; the
    /// next InitUiWithState call hides it again.
    /// </summary>
    public void Init_Guild_Invite_UI()
    {
        GameObject inviteObj = this.GuildObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Invite");
        inviteObj.SetActive(true);
        inviteObj.GetComponent<UIGuildInvite>().Init();
    }

    /// <summary>
    /// Nothing to fill: the score rule state only hides the guild background in InitUiWithState.
    /// </summary>
    private void Init_Guild_ScroeRule_UI()
    {
    }

    /// <summary>
    /// Prepares the flag editor. A player without a guild starts from the default flag and has the
    /// name field hidden; anyone else starts from the committed m_flagStr, or from 5|1|2 when it is
    /// empty, with the name field shown.
    /// </summary>
    private void Init_FlagSet_UI()
    {
        GameDefineGuild.PlayerGuildStatus guildStatus = LobbyNetworkManager.playerGuild.guildStatus;
        WalnutUiStructure structure = this.FlagSetObj.GetComponent<WalnutUiStructure>();
        GameObject guildNameObj = structure.GetObj<GameObject>("GuildName");
        UILabel guildNameInput = structure.GetObj<UILabel>("GuildNameInput");
        UISprite flagBg = structure.GetObj<UISprite>("FlagBg");
        UISprite flagFg = structure.GetObj<UISprite>("FlagFg");
        if (guildStatus == GameDefineGuild.PlayerGuildStatus.Unknown)
        {
            // A player with no guild starts from the default flag, and its table entry supplies
            // the colours; defaultSelectFlagIndex is 1-based.
            this.FlagList[this.defaultSelectFlagIndex - 1].isChecked = true;
            // OnSelectFlagName with "5" loads flag 5's background and foreground colours from the
            // flag setting table and redraws the preview.
            this.OnSelectFlagName(string.Empty + this.defaultSelectFlagIndex);
            guildNameObj.SetActive(false);
            return;
        }
        int flagId;
        int flagBgId;
        int flagFgId;
        // Copies the committed flag into the working fields, so later colour picks start from it.
        this.GetFlagStrInfo(this.m_flagStr, out flagId, out flagBgId, out flagFgId);
        this.m_selctFlagId = flagId;
        this.m_selctFlagBgId = flagBgId;
        this.m_selctFlagFgId = flagFgId;
        this.FlagList[flagId - 1].isChecked = true;
        this.ChangeFlagIcon(flagFg, flagBg, string.Concat(new object[]
        {
            this.m_selctFlagId,
            "|",
            this.m_selctFlagBgId,
            "|",
            this.m_selctFlagFgId
        }));
        guildNameObj.SetActive(true);
    }

    /// <summary>
    /// Filling happens before activation, then the city model is hidden while the editor is open.
    /// </summary>
    private void ShowFlagSetUi()
    {
        this.Init_FlagSet_UI();
        this.FlagSetObj.SetActive(true);
        this.Model_MainCity.SetActive(false);
    }

    /// <summary>
    /// Closing shows the city model again regardless of which state is underneath.
    /// </summary>
    private void ClsoeFlagSetUi()
    {
        this.FlagSetObj.SetActive(false);
        this.Model_MainCity.SetActive(true);
    }

    /// <summary>
    /// Splits an "id|bg|fg" flag string into its three ids; a non-empty string with fewer than
    /// three parts or a non-number throws.
    /// </summary>
    private void GetFlagStrInfo(string FlagStr, out int flagId, out int flagBgId, out int flagFgId)
    {
        if (FlagStr == null || FlagStr == string.Empty)
        {
            // With no flag set yet, the default is flag 5, background 1 and foreground 2.
            flagId = 5;
            flagBgId = 1;
            flagFgId = 2;
            return;
        }
        // Splits the m_flagStr field, not the FlagStr argument; the only caller passes m_flagStr,
        // so the two are the same there.
        string[] parts = this.m_flagStr.Split(new char[]
        {
            '|'
        });
        flagId = int.Parse(parts[0]);
        flagBgId = int.Parse(parts[1]);
        flagFgId = int.Parse(parts[2]);
    }

    /// <summary>
    /// Closes the popup and also hides the extra-enemy view and resets the build manager state,
    /// since the extra-enemy view is shown outside the popup's own objects.
    /// </summary>
    private void OnQuit()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_POPUP_GUILD, true);
        UIExtraEnemy.Hide();
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
    }

    private void OnShowFlagSetUI()
    {
        this.ShowFlagSetUi();
    }

    /// <summary>
    /// The normal-panel handlers switch without checking m_state, so pressing the current button
    /// redraws its panel.
    /// </summary>
    private void OnChangeToNormalCreate()
    {
        this.InitUiWithState(UIGuildManager.GuildUiState.Normal_Create);
    }

    private void OnChangeToNormalSearch()
    {
        this.InitUiWithState(UIGuildManager.GuildUiState.Normal_Search);
    }

    private void OnChangeToNormalInvite()
    {
        this.InitUiWithState(UIGuildManager.GuildUiState.Normal_Invite);
    }

    private void OnChangeToNormalBroad()
    {
        this.InitUiWithState(UIGuildManager.GuildUiState.Normal_Broad);
    }

    /// <summary>
    /// One button serves both groups: a guild member lands on the recruit tab, anyone else on the
    /// landing panel; each is skipped when already shown.
    /// </summary>
    private void OnChangeToNormalDefalut()
    {
        PlayerGuild playerGuild = LobbyNetworkManager.playerGuild;
        if (playerGuild.guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave)
        {
            if (this.m_state != UIGuildManager.GuildUiState.Guild_Recruit)
            {
                this.InitUiWithState(UIGuildManager.GuildUiState.Guild_Recruit);
            }
        }
        else if (this.m_state != UIGuildManager.GuildUiState.Normal_Default)
        {
            this.InitUiWithState(UIGuildManager.GuildUiState.Normal_Default);
        }
    }

    /// <summary>
    /// The guild tab handlers skip the switch when the tab is already open, so repeated taps do not
    /// re-run the tab's Init.
    /// </summary>
    private void OnChangeToGuildMain()
    {
        if (this.m_state != UIGuildManager.GuildUiState.Guild_Main)
        {
            this.InitUiWithState(UIGuildManager.GuildUiState.Guild_Main);
        }
    }

    private void OnChangeToGuildRank()
    {
        if (this.m_state != UIGuildManager.GuildUiState.Guild_Rank)
        {
            this.InitUiWithState(UIGuildManager.GuildUiState.Guild_Rank);
        }
    }

    private void OnChangeToGuildRecruit()
    {
        if (this.m_state != UIGuildManager.GuildUiState.Guild_Recruit)
        {
            this.InitUiWithState(UIGuildManager.GuildUiState.Guild_Recruit);
        }
    }

    private void OnChangeToGuildSetting()
    {
        if (this.m_state != UIGuildManager.GuildUiState.Guild_Setting)
        {
            this.InitUiWithState(UIGuildManager.GuildUiState.Guild_Setting);
        }
    }

    /// <summary>
    /// Public, unlike its siblings, so other screens can jump straight to the boss tab.
    /// </summary>
    public void OnChangeToGuildBoss()
    {
        if (this.m_state != UIGuildManager.GuildUiState.Guild_Boss)
        {
            this.InitUiWithState(UIGuildManager.GuildUiState.Guild_Boss);
        }
    }

    /// <summary>
    /// Picking a flag shape replaces both colours with that flag's defaults from the flag setting
    /// table, discarding earlier colour picks. Example: picking "3" takes bg and fg from table row
    /// 3 and draws "3|bg|fg".
    /// </summary>
    private void OnSelectFlagName(string param)
    {
        int id = int.Parse(param);
        VelbeRio.Table.Tab_FlagSetting flagSetting = VelbeRio.Table.TableManager.GetFlagSettingByID(id);
        this.m_selctFlagId = id;
        this.m_selctFlagBgId = flagSetting.BGColorIndex;
        this.m_selctFlagFgId = flagSetting.FGColorIndex;
        WalnutUiStructure structure = this.FlagSetObj.GetComponent<WalnutUiStructure>();
        UISprite flagBg = structure.GetObj<UISprite>("FlagBg");
        UISprite flagFg = structure.GetObj<UISprite>("FlagFg");
        this.ChangeFlagIcon(flagFg, flagBg, string.Concat(new object[]
        {
            this.m_selctFlagId,
            "|",
            this.m_selctFlagBgId,
            "|",
            this.m_selctFlagFgId
        }));
    }

    /// <summary>
    /// Changes only the background id; the preview is rebuilt from all three working ids, which
    /// also checks the matching colour boxes through ChangeFlagIcon.
    /// </summary>
    private void OnSelectFlagBgColor(string param)
    {
        int bgId = int.Parse(param);
        this.m_selctFlagBgId = bgId;
        WalnutUiStructure structure = this.FlagSetObj.GetComponent<WalnutUiStructure>();
        UISprite flagBg = structure.GetObj<UISprite>("FlagBg");
        UISprite flagFg = structure.GetObj<UISprite>("FlagFg");
        this.ChangeFlagIcon(flagFg, flagBg, string.Concat(new object[]
        {
            this.m_selctFlagId,
            "|",
            this.m_selctFlagBgId,
            "|",
            this.m_selctFlagFgId
        }));
    }

    /// <summary>
    /// Same as OnSelectFlagBgColor, for the foreground id.
    /// </summary>
    private void OnSelectFlagFgColor(string param)
    {
        int fgId = int.Parse(param);
        this.m_selctFlagFgId = fgId;
        WalnutUiStructure structure = this.FlagSetObj.GetComponent<WalnutUiStructure>();
        UISprite flagBg = structure.GetObj<UISprite>("FlagBg");
        UISprite flagFg = structure.GetObj<UISprite>("FlagFg");
        this.ChangeFlagIcon(flagFg, flagBg, string.Concat(new object[]
        {
            this.m_selctFlagId,
            "|",
            this.m_selctFlagBgId,
            "|",
            this.m_selctFlagFgId
        }));
    }

    /// <summary>
    /// Commits the working ids as m_flagStr, closes the editor and redraws the panel that shows the
    /// flag: the create form for players without a guild, the setting tab for everyone else.
    /// </summary>
    private void OnConfirmFlagSelect()
    {
        this.m_flagStr = string.Concat(new object[]
        {
            this.m_selctFlagId,
            "|",
            this.m_selctFlagBgId,
            "|",
            this.m_selctFlagFgId
        });
        this.ClsoeFlagSetUi();
        if (LobbyNetworkManager.playerGuild.guildStatus == GameDefineGuild.PlayerGuildStatus.Unknown)
        {
            this.InitUiWithState(UIGuildManager.GuildUiState.Normal_Create);
            return;
        }
        this.InitUiWithState(UIGuildManager.GuildUiState.Guild_Setting);
    }

    /// <summary>
    /// Shows an alert and sends nothing.
    /// </summary>
    private void OnCreateTempGuildNo()
    {
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(19344), DataTables.GameConst.Color_Red_Negative);
    }

    /// <summary>
    /// Checks run in a fixed order and each failure stops the request: resources, placeholder name,
    /// name and description validity, then a confirmed flag. Resources come first, so a player
    /// short on gold sees the exchange dialog before any name error.
    /// </summary>
    private void OnCreateTempGuild()
    {
        bool lacking = false;
        List<int> resTypes = new List<int>();
        List<int> resLacks = new List<int>();
        int goldNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        int woodNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.WOOD);
        VelbeRio.Table.Tab_GameConfig config = VelbeRio.Table.TableManager.GetGameConfigByID(27);
        int goldNeed = int.Parse(config.GetParambyIndex(2));
        int woodNeed = int.Parse(config.GetParambyIndex(3));
        // Example: 500 gold needed with 200 held and 300 wood needed with 400 held give resTypes
        // [1] and resLacks [300], so only gold is offered.
        if (goldNeed > goldNum)
        {
            // Resource type codes for the exchange dialog are 1 for gold and 3 for wood; the
            // shortfall list is kept in the same order.
            resTypes.Add(1);
            resLacks.Add(goldNeed - goldNum);
            lacking = true;
        }
        if (woodNeed > woodNum)
        {
            resTypes.Add(3);
            resLacks.Add(woodNeed - woodNum);
            lacking = true;
        }
        if (lacking)
        {
            UIGlobalManager.Active.ShowExchangeWarningDialog(resTypes, resLacks, string.Empty, string.Empty, null, string.Empty, string.Empty);
            return;
        }
        GameObject createObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Create");
        WalnutUiStructure structure = createObj.GetComponent<WalnutUiStructure>();
        UILabel guildNameLabel = structure.GetObj<UILabel>("guildName");
        UILabel guildDescLabel = structure.GetObj<UILabel>("guildDesc");
        // The labels hold whatever the input fields show, which is the localized placeholder when
        // nothing was typed.
        string guildName = guildNameLabel.text;
        string guildDesc = guildDescLabel.text;
        string flagStr = this.m_flagStr;
        string defaultName = Global.GetString(19288);
        string defaultDesc = Global.GetString(19265);
        // The name label still holding its placeholder text means nothing was typed, so creation
        // stops with an error.
        if (guildName == defaultName)
        {
            guildName = string.Empty;
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19315));
            return;
        }
        // A placeholder description is replaced by the same localized string, so the default text
        // is sent as the declaration.
        if (guildDesc == defaultDesc)
        {
            guildDesc = Global.GetString(19265);
        }
        if (!LobbyNetworkManager.CheckGuildName(guildName, true))
        {
            return;
        }
        if (!LobbyNetworkManager.CheckGuildDesc(guildDesc))
        {
            return;
        }
        // Checked after name and description, so a player with no confirmed flag only sees this
        // error once the texts pass.
        if (flagStr == string.Empty)
        {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19314));
            return;
        }
        GuildCreateTempData guildCreateTempData = new GuildCreateTempData();
        guildCreateTempData.name = guildName;
        guildCreateTempData.declaration = guildDesc;
        guildCreateTempData.flag = flagStr;
        // The new guild is given four rank names from localized strings; their order follows the
        // rank order, leader first.
        guildCreateTempData.priviledge.rankName.Clear();
        guildCreateTempData.priviledge.rankName.Add(Global.GetString(19260));
        guildCreateTempData.priviledge.rankName.Add(Global.GetString(19261));
        guildCreateTempData.priviledge.rankName.Add(Global.GetString(19262));
        guildCreateTempData.priviledge.rankName.Add(Global.GetString(19263));
        // The waiting overlay blocks the screen until the CreateTemp reply registered with
        // UIWaiting arrives.
        NetworkGuild.SendCreateTemp(guildCreateTempData);
        UIGlobalManager.Active.ShowReconnectWaiting(0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_CreateTemp);
    }

    /// <summary>
    /// Resets to page 1 and requests the paged list with no name and id 0; old rows and the failure
    /// message are hidden while the reply is awaited.
    /// </summary>
    private void OnSearchPage1()
    {
        this.ChangeSelectSearchPage(this.m_searchMinPage);
        NetworkGuild.SendSearch(string.Empty, 0, this.m_selectSearchPage);
        UIGlobalManager.Active.ShowReconnectWaiting(0f);
        this.HideSearchFalseUI();
        this.HideSearchGuildList();
    }

    /// <summary>
    /// Sends a search from the input text: an empty field or the placeholder text is rejected with
    /// an error before any request.
    /// </summary>
    private void OnSearchInput()
    {
        GameObject searchObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Search");
        WalnutUiStructure structure = searchObj.GetComponent<WalnutUiStructure>();
        UILabel searchInput = structure.GetObj<UILabel>("seachInput");
        string text = searchInput.text;
        if (string.IsNullOrEmpty(text) || text == Global.GetString(19205))
        {
            LobbyNetworkManager.ProcessLogErrorMessage(Global.GetString(19317));
            return;
        }
        // A digits-only input is sent as a guild id with no name; any other text is validated and
        // sent as a name. Page 0 in both requests marks a direct lookup instead of a paged list.
        bool isNumber = System.Text.RegularExpressions.Regex.IsMatch(text, "^[0-9]+$");
        if (isNumber)
        {
            // int.Parse throws on a digit string too long for an int, since the pattern does not
            // limit length.
            NetworkGuild.SendSearch(string.Empty, int.Parse(text), 0);
        }
        else
        {
            if (!LobbyNetworkManager.CheckGuildName(text, false))
            {
                return;
            }
            NetworkGuild.SendSearch(text, 0, 0);
        }
        UIGlobalManager.Active.ShowReconnectWaiting(0f);
        this.HideSearchFalseUI();
        this.HideSearchGuildList();
    }

    /// <summary>
    /// Sets the page with wrap-around, then clears the input text and hides the current rows, so
    /// the next reply is drawn into an empty list.
    /// </summary>
    private void ChangeSelectSearchPage(int page)
    {
        this.m_selectSearchPage = page;
        // Pages wrap around: going below the minimum jumps to the last page and going past the
        // maximum returns to page 1, so with max 10, "previous" on page 1 requests page 10.
        if (this.m_selectSearchPage < this.m_searchMinPage)
        {
            this.m_selectSearchPage = this.m_searchMaxPage;
        }
        if (this.m_selectSearchPage > this.m_searchMaxPage)
        {
            this.m_selectSearchPage = this.m_searchMinPage;
        }
        GameObject searchObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Search");
        WalnutUiStructure structure = searchObj.GetComponent<WalnutUiStructure>();
        UILabel searchInput = structure.GetObj<UILabel>("seachInput");
        searchInput.text = string.Empty;
        UIGrid guildGrid = structure.GetObj<UIGrid>("GuildList");
        GameObject guildItem = structure.GetObj<GameObject>("GuildItem");
        for (int i = 0; i < guildGrid.transform.childCount; i++)
        {
            guildGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Advances one page and requests it; past m_searchMaxPage the page wraps back to 1 in
    /// ChangeSelectSearchPage.
    /// </summary>
    private void OnSelectNextPage()
    {
        this.ChangeSelectSearchPage(this.m_selectSearchPage + 1);
        NetworkGuild.SendSearch(string.Empty, 0, this.m_selectSearchPage);
        UIGlobalManager.Active.ShowReconnectWaiting(0f);
        this.HideSearchFalseUI();
        this.HideSearchGuildList();
    }

    /// <summary>
    /// Goes back one page; below page 1 it wraps to m_searchMaxPage.
    /// </summary>
    private void OnSelectPreviousPage()
    {
        this.ChangeSelectSearchPage(this.m_selectSearchPage - 1);
        NetworkGuild.SendSearch(string.Empty, 0, this.m_selectSearchPage);
        UIGlobalManager.Active.ShowReconnectWaiting(0f);
        this.HideSearchFalseUI();
        this.HideSearchGuildList();
    }

    /// <summary>
    /// The drag offset arrives boxed as an object and is unboxed as a Vector2, so any other payload
    /// throws. The x value is truncated to int first: -50.9 becomes -50 and does not change the
    /// page, -80 goes forward, 30 does nothing.
    /// </summary>
    private void OnPageDrag(object offset)
    {
        Vector2 dragOffset = (Vector2)offset;
        int offsetX = (int)dragOffset.x;
        // A horizontal drag of more than 50 units changes the page: dragging left goes forward,
        // dragging right goes back.
        if (offsetX < -50)
        {
            this.OnSelectNextPage();
            return;
        }
        if (offsetX > 50)
        {
            this.OnSelectPreviousPage();
        }
    }

    /// <summary>
    /// Clears received invites and the create form's name, description and flag preview, then
    /// refreshes the badges.
    /// </summary>
    public void ResetGuildInfo()
    {
        // Also clears received invites, so the new-recruit badge drops after the reset.
        UIGuildManager.guildInviteDataList.Clear();
        GameObject createObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Create");
        WalnutUiStructure structure = createObj.GetComponent<WalnutUiStructure>();
        UILabel guildNameLabel = structure.GetObj<UILabel>("guildName");
        UILabel guildDescLabel = structure.GetObj<UILabel>("guildDesc");
        UISprite flagBg = structure.GetObj<UISprite>("FlagBg");
        UISprite flagFg = structure.GetObj<UISprite>("FlagFg");
        guildNameLabel.text = string.Empty;
        guildDescLabel.text = string.Empty;
        this.ChangeFlagIcon(flagFg, flagBg, string.Empty);
        this.UpdateNewRecruitNum();
    }

    /// <summary>
    /// Static, so invites can be merged while the popup is closed; the UI is only touched when
    /// Active is set. Every match in the stored list is replaced, not just the first.
    /// </summary>
    public static void ProcessInvite(List<ServerGuildInviteData> inviteList)
    {
        for (int i = 0; i < inviteList.Count; i++)
        {
            ServerGuildInviteData newData = inviteList[i];
            bool isNew = true;
            for (int j = 0; j < UIGuildManager.guildInviteDataList.Count; j++)
            {
                ServerGuildInviteData oldData = UIGuildManager.guildInviteDataList[j];
                // Invites are matched by guild id together with inviter, so the same guild invited
                // by two players gives two entries. A matching invite is replaced, which refreshes
                // its expiry.
                if (oldData.guildId == newData.guildId && oldData.inviterUuid == newData.inviterUuid)
                {
                    UIGuildManager.guildInviteDataList[j] = newData;
                    isNew = false;
                }
            }
            if (isNew)
            {
                UIGuildManager.guildInviteDataList.Add(newData);
            }
        }
        if (UIGuildManager.Active != null)
        {
            UIGuildManager.Active.UpdateNewRecruitNum();
            GameObject inviteObj = UIGuildManager.Active.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Invite");
            // Only redrawn when the invite panel is on screen, so a hidden panel is not shown
            // again.
            if (inviteObj.activeInHierarchy)
            {
                UIGuildManager.Active.Init_Normal_Invite_UI(inviteObj);
            }
        }
    }

    /// <summary>
    /// Stores the server's page, total and result list; drawing and hiding the waiting overlay are
    /// left to ShowSearchGuildListInfo.
    /// </summary>
    public void ProcessSearchOk(List<ServerGuildData> guildDataList, int guildPage, int totalPage)
    {
        this.m_selectSearchPage = guildPage;
        // The server's total replaces the initial maximum of 10, so wrapping and the next-page
        // arrow follow the real page count from now on.
        this.m_searchMaxPage = totalPage;
        this.SearchGuildDataList = guildDataList;
        // The result is stored now but shown two seconds later; a new response arriving in that
        // window replaces SearchGuildDataList before it is drawn.
        base.Invoke("ShowSearchGuildListInfo", 2f);
    }

    /// <summary>
    /// Deactivates every row in the result grid without changing the page or the stored results.
    /// </summary>
    public void HideSearchGuildList()
    {
        GameObject searchObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Search");
        WalnutUiStructure structure = searchObj.GetComponent<WalnutUiStructure>();
        UIGrid guildGrid = structure.GetObj<UIGrid>("GuildList");
        GameObject guildItem = structure.GetObj<GameObject>("GuildItem");
        for (int i = 0; i < guildGrid.transform.childCount; i++)
        {
            guildGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called through Invoke two seconds after a successful reply. Hides the waiting overlay,
    /// redraws rows from SearchGuildDataList, resets the scroll panel and sets the page label and
    /// arrows: page 3 of 10 shows both arrows and "3/10", page 10 of 10 shows only the previous
    /// arrow.
    /// </summary>
    public void ShowSearchGuildListInfo()
    {
        UIWaiting.HideWaiting(true);
        this.HideSearchFalseUI();
        GameObject searchObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Search");
        WalnutUiStructure structure = searchObj.GetComponent<WalnutUiStructure>();
        UIGrid guildGrid = structure.GetObj<UIGrid>("GuildList");
        GameObject guildItem = structure.GetObj<GameObject>("GuildItem");
        for (int i = 0; i < guildGrid.transform.childCount; i++)
        {
            guildGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        for (int j = 0; j < this.SearchGuildDataList.Count; j++)
        {
            ServerGuildData guildData = this.SearchGuildDataList[j];
            GameObject item;
            // Unlike the invite grid, search results fill children from index 0, so every existing
            // child is reused before a new one is cloned from guildItem.
            if (guildGrid.transform.childCount >= j + 1)
            {
                item = guildGrid.transform.GetChild(j).gameObject;
            }
            else
            {
                item = NGUITools.AddChild(guildGrid.gameObject, guildItem, false);
            }
            item.SetActive(true);
            // Zero-padded names such as "000", "001" keep the grid order when it sorts children by
            // name.
            item.name = string.Format("{0:D3}", j);
            WalnutUiStructure itemStructure = item.GetComponent<WalnutUiStructure>();
            UISprite flagFg = itemStructure.GetObj<UISprite>("flagFg");
            UISprite flagBg = itemStructure.GetObj<UISprite>("flagBg");
            UILabel guildNameLabel = itemStructure.GetObj<UILabel>("guildName");
            UILabel guildDescLabel = itemStructure.GetObj<UILabel>("guildDesc");
            UIButtonMessage joinButton = itemStructure.GetObj<UIButtonMessage>("joinButton");
            this.ChangeFlagIcon(flagFg, flagBg, guildData.flag);
            guildNameLabel.text = guildData.name;
            guildDescLabel.text = guildData.declaration;
            // The row and its join button both carry the guild id as text, the form
            // ShowSearchDetailInfo and OnJoinGuild parse.
            item.GetComponent<UIButtonMessage>().strParam = string.Empty + guildData.id;
            joinButton.strParam = string.Empty + guildData.id;
        }
        guildGrid.repositionNow = true;
        NGUITools.FindInParents<UIDraggablePanel>(guildGrid.gameObject).ResetPosition();
        UILabel pageNumLabel = structure.GetObj<UILabel>("pageNum");
        GameObject pageNext = structure.GetObj<GameObject>("PageNext");
        GameObject pagePrevious = structure.GetObj<GameObject>("PagePrevious");
        // Arrows hide at the ends even though ChangeSelectSearchPage would wrap; only a drag can
        // wrap past the ends.
        NGUITools.SetActive(pageNext, this.m_selectSearchPage < this.m_searchMaxPage);
        NGUITools.SetActive(pagePrevious, this.m_selectSearchPage > 1);
        NGUITools.SetActiveSelf(pageNumLabel.gameObject, true);
        pageNumLabel.text = this.m_selectSearchPage + "/" + this.m_searchMaxPage;
    }

    /// <summary>
    /// Fills and shows the detail panel for the guild with the given id from the last search
    /// result; an id that is not in the list leaves the panel as it was.
    /// </summary>
    private void ShowSearchDetailInfo(string param)
    {
        int guildId = int.Parse(param);
        for (int i = 0; i < this.SearchGuildDataList.Count; i++)
        {
            ServerGuildData guildData = this.SearchGuildDataList[i];
            if (guildData.id == guildId)
            {
                GameObject searchObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Search");
                WalnutUiStructure structure = searchObj.GetComponent<WalnutUiStructure>();
                GameObject detailObj = structure.GetObj<GameObject>("GuildDetail");
                WalnutUiStructure detailStructure = detailObj.GetComponent<WalnutUiStructure>();
                UISprite flagBg = detailStructure.GetObj<UISprite>("flagBg");
                UISprite flagFg = detailStructure.GetObj<UISprite>("flagFg");
                UILabel guildIdLabel = detailStructure.GetObj<UILabel>("guildId");
                UILabel guildNameLabel = detailStructure.GetObj<UILabel>("guildName");
                UILabel guildDescLabel = detailStructure.GetObj<UILabel>("guildDesc");
                UILabel topNumLabel = detailStructure.GetObj<UILabel>("topNum");
                UILabel memberNumLabel = detailStructure.GetObj<UILabel>("memberNum");
                UILabel leaderRankLabel = detailStructure.GetObj<UILabel>("leaderRank");
                UILabel leaderNameLabel = detailStructure.GetObj<UILabel>("leaderName");
                UILabel activeLabel = detailStructure.GetObj<UILabel>("active");
                UIButtonMessage joinButton = detailStructure.GetObj<UIButtonMessage>("joinButton");
                this.ChangeFlagIcon(flagFg, flagBg, guildData.flag);
                guildIdLabel.text = string.Format(Global.GetString(19215), guildData.id);
                guildNameLabel.text = guildData.name;
                guildDescLabel.text = guildData.declaration;
                // The active label shows the guild's score.
                activeLabel.text = string.Empty + guildData.score;
                if (guildData.status == GameDefineGuild.GuildStatus.Temp)
                {
                    topNumLabel.text = Global.GetString(19297);
                    memberNumLabel.text = string.Concat(new object[]
                    {
                        guildData.memberCount,
                        "/",
                        GameDefineGuild.GUILD_MAX_TEMP_MEMBER
                    });
                }
                else
                {
                    topNumLabel.text = string.Empty + guildData.rank;
                    memberNumLabel.text = string.Concat(new object[]
                    {
                        guildData.memberCount,
                        "/",
                        GameDefineGuild.GUILD_MAX_MEMBER
                    });
                }
                // Rank1 names the leader rank in the guild's own privilege data.
                leaderRankLabel.text = guildData.priviledgeData.GetRankName(GameDefineGuild.GuildPlayerRank.Rank1);
                leaderNameLabel.text = ":" + guildData.leaderName;
                joinButton.strParam = string.Empty + guildData.id;
                detailObj.SetActive(true);
            }
        }
    }

    private void HideSearchDetailInfo()
    {
        GameObject searchObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Search");
        WalnutUiStructure structure = searchObj.GetComponent<WalnutUiStructure>();
        GameObject detailObj = structure.GetObj<GameObject>("GuildDetail");
        detailObj.SetActive(false);
    }

    public void ProcessSearchFalse()
    {
        // Delayed by the same two seconds as a successful search, so both outcomes close the
        // waiting overlay at the same point.
        base.Invoke("ShowSearchFalseUI", 2f);
    }

    /// <summary>
    /// Runs two seconds after a failed search: hides the waiting overlay, shows the none-found
    /// message and hides the page label and arrows.
    /// </summary>
    private void ShowSearchFalseUI()
    {
        UIWaiting.HideWaiting(true);
        GameObject searchObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Search");
        WalnutUiStructure structure = searchObj.GetComponent<WalnutUiStructure>();
        GameObject noneMessage = structure.GetObj<GameObject>("NoneMessage");
        noneMessage.SetActive(true);
        UILabel pageNumLabel = structure.GetObj<UILabel>("pageNum");
        NGUITools.SetActiveSelf(pageNumLabel.gameObject, false);
        GameObject pageNext = structure.GetObj<GameObject>("PageNext");
        GameObject pagePrevious = structure.GetObj<GameObject>("PagePrevious");
        NGUITools.SetActiveSelf(pageNext, false);
        NGUITools.SetActiveSelf(pagePrevious, false);
    }

    private void HideSearchFalseUI()
    {
        GameObject searchObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Search");
        WalnutUiStructure structure = searchObj.GetComponent<WalnutUiStructure>();
        GameObject noneMessage = structure.GetObj<GameObject>("NoneMessage");
        noneMessage.SetActive(false);
    }

    /// <summary>
    /// Sends a join application for the guild id from the button and closes the detail panel; the
    /// waiting overlay stays until the Apply reply.
    /// </summary>
    private void OnJoinGuild(string param)
    {
        int guildId = int.Parse(param);
        NetworkGuild.SendApply(guildId);
        this.HideSearchDetailInfo();
        UIGlobalManager.Active.ShowReconnectWaiting(0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_Apply);
    }

    /// <summary>
    /// Opens a confirmation dialog. The confirm callback is given by name as a string, so it must
    /// be changed together with Confirm_OnCancelApplyGuild if either is renamed.
    /// </summary>
    private void OnCancelApplyGuild()
    {
        UIGuildWarning.ShowWarning(base.gameObject, "Confirm_OnCancelApplyGuild", string.Empty, string.Format(Global.GetString(19271), LobbyNetworkManager.playerGuild.guildName), false);
    }

    private void Confirm_OnCancelApplyGuild()
    {
        NetworkGuild.ApplyCancel();
        UIGlobalManager.Active.ShowReconnectWaiting(0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_ApplyCancel);
        UIGuildWarning.HideWarning();
    }

    /// <summary>
    /// Picks the dialog text by status, one string for players whose status is AlreadyHave and
    /// another for everyone else, and passes the raw key on so the confirm step can find the invite
    /// again.
    /// </summary>
    private void OnRefusalInvite(string param)
    {
        string[] parts = param.Split(new char[]
        {
            '|'
        });
        int guildId = int.Parse(parts[0]);
        string inviterUuid = parts[1];
        ServerGuildInviteData inviteData = this.FindInviteDataWithGuildId(guildId, inviterUuid);
        bool hasGuild = LobbyNetworkManager.playerGuild.guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave;
        int stringId = hasGuild ? 19424 : 19422;
        // An invite that is no longer in the list opens no dialog.
        if (inviteData == null)
        {
            return;
        }
        UIGuildWarning.ShowWarning(base.gameObject, "Confirm_OnRefusalInvite", param, string.Format(Global.GetString(stringId), inviteData.guildName), false);
    }

    private void Confirm_OnRefusalInvite(string param)
    {
        string[] parts = param.Split(new char[]
        {
            '|'
        });
        int guildId = int.Parse(parts[0]);
        string inviterUuid = parts[1];
        ServerGuildInviteData inviteData = this.FindInviteDataWithGuildId(guildId, inviterUuid);
        // The invite may have expired or been removed while the dialog was open; nothing is sent
        // then, but the dialog still closes.
        if (inviteData != null)
        {
            NetworkGuild.SendInviteFriendConfirm(guildId, inviteData.inviterUuid, false);
            UIGlobalManager.Active.ShowReconnectWaiting(0f);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_InviteFriendConfirm);
        }
        UIGuildWarning.HideWarning();
    }

    /// <summary>
    /// Guild members and other players get different dialog texts and different confirm callbacks;
    /// the key string travels unchanged through every step.
    /// </summary>
    private void OnAcceptInvite(string param)
    {
        string[] parts = param.Split(new char[]
        {
            '|'
        });
        int guildId = int.Parse(parts[0]);
        string inviterUuid = parts[1];
        ServerGuildInviteData inviteData = this.FindInviteDataWithGuildId(guildId, inviterUuid);
        bool hasGuild = LobbyNetworkManager.playerGuild.guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave;
        int stringId = hasGuild ? 19425 : 19423;
        if (inviteData == null)
        {
            return;
        }
        // A player who already has a guild gets an extra confirmation step through
        // Confirm_OnAcceptInvite2 before the accept is sent.
        string methodName = hasGuild ? "Confirm_OnAcceptInvite2" : "Confirm_OnAcceptInvite";
        UIGuildWarning.ShowWarning(base.gameObject, methodName, param, string.Format(Global.GetString(stringId), inviteData.guildName), !hasGuild);
    }

    /// <summary>
    /// Second step for guild members: closes the first dialog and opens the second, whose confirm
    /// goes to Confirm_OnAcceptInvite.
    /// </summary>
    private void Confirm_OnAcceptInvite2(string param)
    {
        UIGuildWarning.HideWarning1();
        UIGuildWarning.ShowWarning2(base.gameObject, "Confirm_OnAcceptInvite", param);
    }

    /// <summary>
    /// Looks the invite up again, since it may have expired or been removed while the dialogs were
    /// open; the dialog closes either way.
    /// </summary>
    private void Confirm_OnAcceptInvite(string param)
    {
        string[] parts = param.Split(new char[]
        {
            '|'
        });
        int guildId = int.Parse(parts[0]);
        string inviterUuid = parts[1];
        ServerGuildInviteData inviteData = this.FindInviteDataWithGuildId(guildId, inviterUuid);
        if (inviteData != null)
        {
            NetworkGuild.SendInviteFriendConfirm(guildId, inviteData.inviterUuid, true);
            UIGlobalManager.Active.ShowReconnectWaiting(0f);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GUILD_InviteFriendConfirm);
        }
        UIGuildWarning.HideWarning();
    }

    /// <summary>
    /// Updates two badges. The landing panel's marker shows whenever any invite is stored;
    /// newRecruitNum shows only for a guild member who may invite and has applications or invites.
    /// Returns whether the second badge is shown.
    /// </summary>
    public bool UpdateNewRecruitNum()
    {
        int inviteCount = UIGuildManager.guildInviteDataList.Count;
        GameObject defaultObj = this.NormalObj.GetComponent<WalnutUiStructure>().GetObj<GameObject>("Default");
        WalnutUiStructure structure = defaultObj.GetComponent<WalnutUiStructure>();
        NGUITools.SetActiveSelf(structure.GetObj<GameObject>("NewObj"), inviteCount > 0);
        // The badge text is capped at 1, so it reads "1" for any number of invites and acts as a
        // flag rather than a count.
        structure.GetObj<UILabel>("NewLabel").text = Mathf.Min(1, inviteCount).ToString();
        int applyDataListCount = LobbyNetworkManager.serverGuildData.applyDataList.Count;
        bool hasGuild = LobbyNetworkManager.playerGuild.HasGuild();
        bool showNew = hasGuild && UIGuildManager.CanInviteFriend() && (applyDataListCount > 0 || inviteCount > 0);
        NGUITools.SetActiveSelf(this.newRecruitNum.transform.parent.gameObject, showNew);
        // Also capped at 1: 2 applications plus 3 invites still show "1".
        this.newRecruitNum.text = Mathf.Min(1, applyDataListCount + inviteCount).ToString();
        // Also refreshes the invite button on the recruit tab, so it follows the same data as the
        // badges.
        UIGuildRecruit.UpdateBeInviteButton();
        return showNew;
    }

    /// <summary>
    /// Static: true only when the player's member record is found by nickname and the privilege
    /// data allows inviting for that rank, passing isNormal == 1 as the second argument.
    /// </summary>
    public static bool CanInviteFriend()
    {
        bool result = false;
        ServerGuildData serverGuildData = LobbyNetworkManager.serverGuildData;
        // The player's rank is looked up by nickname in the guild member data; no match means no
        // invite right.
        ServerGuildPlayerData playerData = serverGuildData.GetPlayerDataByName(LobbyNetworkManager.playerInfo.GetNickName());
        if (playerData != null)
        {
            GameDefineGuild.GuildPlayerRank rank = playerData.rank;
            ServerGuildPriviledgeData priviledgeData = serverGuildData.priviledgeData;
            result = priviledgeData.CanInviteFriend(rank, serverGuildData.isNormal == 1);
        }
        return result;
    }

    /// <summary>
    /// Static form of the recruit badge for callers without an instance, using the same condition
    /// as UpdateNewRecruitNum.
    /// </summary>
    public static int GetNewRecruitNum()
    {
        int result = 0;
        int inviteCount = UIGuildManager.guildInviteDataList.Count;
        int applyDataListCount = LobbyNetworkManager.serverGuildData.applyDataList.Count;
        bool hasGuild = LobbyNetworkManager.playerGuild.HasGuild();
        result = ((hasGuild && UIGuildManager.CanInviteFriend()) ? (applyDataListCount + inviteCount) : 0);
        // Returns 0 or 1 only, matching the capped badge in UpdateNewRecruitNum.
        return Mathf.Min(1, result);
    }

    /// <summary>
    /// Counts extra enemies that are still present and shows the boss badge only for a confirmed
    /// guild. Example: three ids, one routed and one not found, give a count of 1.
    /// </summary>
    public bool UpdateNewExtraEnemyNum()
    {
        bool result = false;
        int enemyCount = 0;
        foreach (int enemyId in LobbyNetworkManager.serverGuildData.extraEnemyList)
        {
            ServerExtraEnemy extraEnemy = NetworkExtraEnemy.GetExtraEnemyById(enemyId);
            // Enemies missing from the lookup, routed or gone are not counted.
            if (extraEnemy != null && extraEnemy.status != GameDefineGuild.ExtraEnemyStatus.Rout && extraEnemy.status != GameDefineGuild.ExtraEnemyStatus.Leave)
            {
                enemyCount++;
            }
        }
        bool hasGuild = LobbyNetworkManager.playerGuild.guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave;
        result = (hasGuild && enemyCount > 0);
        NGUITools.SetActiveSelf(this.newExtraEnemyNum.transform.parent.gameObject, result);
        this.newExtraEnemyNum.text = enemyCount.ToString();
        return result;
    }

    /// <summary>
    /// Static form of the same count for callers without an instance.
    /// </summary>
    public static int GetNewExtraEnemyNum()
    {
        int enemyCount = 0;
        foreach (int enemyId in LobbyNetworkManager.serverGuildData.extraEnemyList)
        {
            ServerExtraEnemy extraEnemy = NetworkExtraEnemy.GetExtraEnemyById(enemyId);
            if (extraEnemy != null && extraEnemy.status != GameDefineGuild.ExtraEnemyStatus.Rout && extraEnemy.status != GameDefineGuild.ExtraEnemyStatus.Leave)
            {
                enemyCount++;
            }
        }
        bool hasGuild = LobbyNetworkManager.playerGuild.guildStatus == GameDefineGuild.PlayerGuildStatus.AlreadyHave;
        // Returns the full count, not capped, unlike GetNewRecruitNum.
        return hasGuild ? enemyCount : 0;
    }

    /// <summary>
    /// Raw stored count, not capped; expired invites still count until CheckInviteTimeOver prunes
    /// them when the invite panel is drawn.
    /// </summary>
    public static int GetNewBeInviteNum()
    {
        int result = 0;
        result = UIGuildManager.guildInviteDataList.Count;
        return result;
    }

    /// <summary>
    /// Fans a flag change out to the static refreshers of the main, recruit, rank and setting tabs.
    /// </summary>
    public static void UpdateGuildFlag()
    {
        UIGuildMain.UpdateGuildFlag();
        UIGuildRecruit.UpdateGuildFlag();
        UIGuildRank.UpdateGuildFlag();
        UIGuildSetting.UpdateGuildFlag();
    }

    /// <summary>
    /// Empties the invite list and, when the popup is live, refreshes its badges; Active is tested
    /// through its implicit bool conversion.
    /// </summary>
    public static void ClearBeInviteData()
    {
        UIGuildManager.guildInviteDataList.Clear();
        if (UIGuildManager.Active)
        {
            UIGuildManager.Active.UpdateNewRecruitNum();
        }
    }

    /// <summary>
    /// Declaration order is load-bearing: InitUiWithState compares states with "&gt;" against
    /// Normal_Search to pick the normal or guild panel, so reordering members moves states between
    /// panels.
    /// </summary>
    public enum GuildUiState
    {
        /// <summary>
        /// Normal states run from here to Normal_Search and are shown under NormalObj.
        /// </summary>
        Normal_Application,
        Normal_Create,
        Normal_Default,
        Normal_Invite,
        Normal_Broad,
        Normal_Search,
        /// <summary>
        /// First guild state; it and every state after it are shown under GuildObj.
        /// </summary>
        Guild_Main,
        Guild_Rank,
        Guild_Recruit,
        /// <summary>
        /// Guild_Boss comes before Guild_Setting; order among guild states does not affect which
        /// panel is chosen, since only the comparison with Normal_Search does.
        /// </summary>
        Guild_Boss,
        Guild_Setting,
        Guild_Invite,
        Guild_ScroeRule
    }
}
