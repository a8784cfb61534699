/*
 * Runs the raid search panel, which shows one of three views at a time: a search dialog (loading,
 * unaffordable, nothing found, processing), a search result that compares both sides with a
 * countdown, and a battle order view where one of your armies is paired with an enemy army.
 * InitUIData opens either the battle order view or a search. ShowSearchDialog checks gold and then
 * sends the search request, and the public Invoke methods show the result or an empty outcome
 * after a short delay. Update runs the result countdown while m_isInSeaching is true, and that
 * countdown starts the raid when it expires; otherwise Update runs the raid clock and sends a
 * timeout end once. Static fields carry the active instance, the revenge target and the
 * forceSearch tutorial flag in from outside.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelbeRio.Table;

public class UiRaidSearch : UIControl
{
    /// <summary>
    /// Chooses the timer that Update drives: true runs the search-result countdown, false runs the
    /// raid clock in m_watchLabel. ShowSearchDialog sets it to true and ShowBattleOrder sets it to
    /// false.
    /// </summary>
    private bool m_isInSeaching = true;

    /// <summary>
    /// Set when a search request has been sent and not cancelled. SendCancelSearch only sends a
    /// cancel while this is set, so closing before any search sends nothing.
    /// </summary>
    private bool m_sendSearchRequestFlag = false;

    /// <summary>
    /// Makes UpdateWatchCountDown send the timeout raid end only once per opening; InitUIData
    /// resets it.
    /// </summary>
    private bool m_isSendEnd = false;

    /// <summary>
    /// Assigned in Start and cleared in ReleaseMemory.
    /// </summary>
    static public UiRaidSearch Active = null;

    /// <summary>
    /// The next SendSearchRequest sends this revenge target and then resets it to string.Empty, so
    /// later searches are sent without it; revengeDate is sent with it but is not reset here.
    /// </summary>
    static public string revengeUUID = string.Empty;
    static public int revengeDate = 0;
    static public float raidStartTime = 0;
    /// <summary>
    /// When set, InitUIData puts a tutorial arrow on BGCover and ShowSearchResult moves it to the
    /// attack button; ReleaseUIData clears the flag.
    /// </summary>
    static public bool forceSearch = false;
    public UILabel m_watchLabel;

    // search dialog
    public GameObject SearchDialog;                 // search dialog with 3 contents
    public GameObject Loading;                      // loading content
    public GameObject Unaffordable;
    public UILabel CostLabel;
    public GameObject GetNothing;
    public GameObject Processing;
    public GameObject ButtonCancel;
    public GameObject BGCover;

    // search result
    public GameObject ResultOrder;                  // search and battle order
    public GameObject SearchResult;                 // search result content of search result dialog
    public GameObject ButtonAttack;
    public GameObject ButtonAttackIndicate;
    public GameObject ButtonNext;
    private bool mIsRevenge = false;
    public UILabel FindNextCost;
    public GameObject EquipShowItem;        // have equip reward
    public GameObject EquipUnknowItem;      // not have equip reward
    public UISprite EquipIcon;
    public UILabel EquipName;
    public UILabel EquipValue;
    public UILabel GoldNumber;
    public UILabel MetalNumber;
    public UILabel EnergyCost;
    public UILabel MyselfName;
    public UILabel MyselfVip;
    public UILabel MyselfPower;
    public UIGrid MyselfGrid;
    public GameObject MyselfHero;
    public UILabel EnemyName;
    public UILabel EnemyVip;
    public UILabel EnemyPower;
    public UIGrid EnemyGrid;
    public GameObject EnemyHero;
    public UILabel LabelCountdown;
    private List<GameObject> MyselfHeros = new List<GameObject>();
    private List<GameObject> EnemyHeros = new List<GameObject>();

    // timer
    private float m_timer = float.PositiveInfinity;

    /// <summary>
    /// Holds the one tutorial arrow this panel owns; every place that creates an arrow destroys the
    /// previous one first, so two never coexist.
    /// </summary>
    private UITutorialArrow ta;

    // battle order
    public GameObject BattleOrder;
    public GameObject OrderAttack;
    public GameObject OrderAttackDisable;
    public UILabel OrderMyselfName;
    public UIGrid OrderMyselfGrid;
    public GameObject OrderMyselfHero;
    private List<GameObject> OrderMyselfHeros = new List<GameObject>();
    /// <summary>
    /// Zero-based slot in the player's army list; the army sent to the server is GetArmy(index +
    /// 1).
    /// </summary>
    private int OrderMyselfSelectIndex;
    public UILabel OrderEnemyName;
    public UIGrid OrderEnemyGrid;
    public GameObject OrderEnemyHero;
    private List<GameObject> OrderEnemyHeros = new List<GameObject>();
    /// <summary>
    /// Zero-based slot in the enemy army list, used the same way as OrderMyselfSelectIndex.
    /// </summary>
    private int OrderEnemySelectIndex;
    public GameObject playerInfoBtn;

    public GameObject raidAttackBtn;
    public GameObject raidAttackBtnArrow;

    public GameObject myselfArmy2;
    public GameObject myselfArmy2Arrow;

    public GameObject raidAttackArrow;

    /// <summary>
    /// showBattleOrder &gt; 0 opens the battle order view directly; any other value starts a search
    /// through ShowSearchDialog.
    /// </summary>
    public override void InitUIData(int fhId, int showBattleOrder)
    {
        base.InitUIData(fhId, showBattleOrder);
        RecoverTutorialDatas();

        // opeartion ignore
        this.RefreshOperationIgnore(true);

        // Resets the per-opening state before a view is chosen. The infinite m_timer keeps the
        // result countdown idle until StartCountDown, and clearing the request flag means a cancel
        // only goes out for a search sent in this opening.
        ButtonAttackIndicate.SetActive(false);
        m_sendSearchRequestFlag = false;
        m_timer = float.PositiveInfinity;
        m_isSendEnd = false;

        if (showBattleOrder > 0)
        {
            ShowBattleOrder();
        }
        else
        {
            ShowSearchDialog();
        }

        // Removes any arrow left from an earlier opening; ForceSearch then creates a new one when
        // forceSearch is set.
        if (ta)
        {
            ta.DestroySelf();
        }

        if (forceSearch)
        {
            ForceSearch();
        }

        // Disabling the collider makes the cancel button unclickable while the StartRaid feature
        // tutorial is running.
        ButtonCancel.collider.enabled = !FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.StartRaid);
    }

    /// <summary>
    /// Only the static Active reference is cleared here.
    /// </summary>
    public override void ReleaseMemory() { Active = null; }

    public override void ReleaseUIData()
    {
        // Undoes InitUIData: it clears forceSearch, lifts operation ignore and resumes SlgManager,
        // then reports a cancelled search to the mission manager with the current tutorial
        // progress.
        base.ReleaseUIData();
        forceSearch = false;

        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);

        // opeartion ignore
        this.RefreshOperationIgnore(false);

        SlgManager.Resume();
        Tutorial.TutorialStep step = LobbyNetworkManager.playerMisc.TutorialProgress;
        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_RAID_CANCEL_SEARCH, step);
        }
    }

    void Start()
    {
        Active = this;
    }

    void Update()
    {
        // Only one timer runs per frame; which one depends on whether the panel is searching or in
        // battle order.
        if (m_isInSeaching)
        {
            UpdateCountDown();
        }
        else
        {
            UpdateWatchCountDown();
        }
    }

    /// <summary>
    /// Enables the warning colour tween near the deadline and otherwise restores the neutral white,
    /// sends a timeout raid end once when no time is left, and writes the remaining time as
    /// two-digit minutes and seconds.
    /// </summary>
    void UpdateWatchCountDown()
    {
        if (SlgManager.ReachWarningTiming())
        {
            m_watchLabel.GetComponent<TweenColor>().enabled = true;
        }
        else
        {
            m_watchLabel.GetComponent<TweenColor>().enabled = false;
            m_watchLabel.color = DataTables.GameConst.Color_White_Neutral;
        }

        // The cast truncates, so 59.9 seconds left shows as 59.
        int iRemainTime = (int)SlgManager.GetRestTime();
        if (iRemainTime <= 0 && m_isSendEnd == false)
        {
            // The result type is set before the end is sent, so the result screen reports a
            // timeout.
            UiRaidResult.RaidReusltType = UiRaidResult.EndType.TimeOut;
            LobbyNetworkManager.SendRaidEnd(false);
            m_isSendEnd = true;
        }

        // Example: 125 seconds gives m = 2 and s = 5, shown as "02 : 05".
        int m = iRemainTime / 60;
        int s = iRemainTime % 60;

        m_watchLabel.text = (m > 9 ? "" + m : "0" + m) + " : " +
            (s > 9 ? "" + s : "0" + s);
    }

    void ShowSearchContent(GameObject go)
    {
        // Exactly one of the three views is active. ResultOrder is the container shared by the
        // result and battle order views, so it stays on for either of them, and any other argument
        // hides everything.
        SearchDialog.SetActive(go == SearchDialog);
        SearchResult.SetActive(go == SearchResult);
        BattleOrder.SetActive(go == BattleOrder);
        ResultOrder.SetActive(go == SearchResult || go == BattleOrder);
    }

    // close search ui
    public void CloseSearchUI()
    {
        // Cancels a pending search before the UI is closed, then brings back the world map's quit
        // and battle buttons if the world map is active.
        SendCancelSearch();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.ERT_SEARCH, true);
        if (UIWorldMapManager.Active)
        {
            UIWorldMapManager.Active.ShowQuitAndBattleButton();
        }
    }

    // Retreat raid
    public void RetreatRaid()
    {
        // Same pattern as the timeout: the result type is set before the end request so the result
        // screen shows a retreat.
        UiRaidResult.RaidReusltType = UiRaidResult.EndType.Retreat;
        LobbyNetworkManager.SendRaidEnd(false);
    }

    // send search request
    private void SendSearchRequest()
    {
        // The flag is set before sending, so a close that happens while the response is
        // outstanding still sends a cancel.
        m_sendSearchRequestFlag = true;

        LobbyNetworkManager.SendRaidSearch(revengeUUID, revengeDate);
        // Clearing the revenge target makes a later search again a normal search.
        revengeUUID = string.Empty;
    }

    // if search dialog exist without searching, send cancel search request
    private void SendCancelSearch()
    {
        if (m_sendSearchRequestFlag)
        {
            LobbyNetworkManager.SendCancelSearchResult();
            m_sendSearchRequestFlag = false;
        }
    }

    // show contents of search dialog
    void ShowSearchDialogContent(GameObject go)
    {
        // The same exclusive switch as ShowSearchContent, applied to the sub-contents of the
        // search dialog.
        Loading.SetActive(go == Loading);
        Unaffordable.SetActive(go == Unaffordable);
        GetNothing.SetActive(go == GetNothing);
        Processing.SetActive(go == Processing);
    }

    public void ShowSearchDialog()
    {
        // Tutorial raid data skips the gold check. Otherwise, with too little gold, the exchange
        // warning shows the shortfall (gold 300 against a cost of 500 gives 200), no request is
        // sent and the view is left unchanged.
        m_isInSeaching = true;

        // check gold number
        bool isRaidTutorialData = GlobalFunction.IsRaidTutorialData();
        int currentGold = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        int searchGold = GlobalFunction.GetSearchGold();
        if (isRaidTutorialData == false && currentGold < searchGold)
        {
            UIGlobalManager.Active.ShowExchangeWarningDialog(1, searchGold - currentGold, "", "", null, "", "");
        }
        else
        {

            ShowLoading();
        }
    }

    // show Loading content
    private void ShowLoading()
    {
        // Shows the loading content before the request goes out, so it is visible while the reply
        // is awaited.
        ShowSearchContent(SearchDialog);
        ShowSearchDialogContent(Loading);
        SendSearchRequest();
    }

    private void ShowUnaffordable(int consume)
    {
        // Shows the unaffordable content, with consume written as the cost.
        ShowSearchContent(SearchDialog);
        ShowSearchDialogContent(Unaffordable);
        CostLabel.text = consume.ToString();
    }

    public void InvokeShowGetNothing()
    {
        // Invoke looks the method up by its name string after 2 seconds, so renaming
        // ShowGetNothing silently stops this call.
        Invoke("ShowGetNothing", 2.0f);
    }

    // show GetNothing content
    public void ShowGetNothing()
    {
        ShowSearchContent(SearchDialog);
        ShowSearchDialogContent(GetNothing);
    }

    public void ForceSearch()
    {
        if (ta)
        {
            ta.DestroySelf();
        }

        // Points the tutorial arrow at BGCover and replaces any existing arrow.
        ta = UITutorialArrow.Create(BGCover, this.BGCover.transform, null);
    }

    public void InvokeShowSearchResult(bool isRevenge)
    {
        // mIsRevenge is stored before the delay because ShowSearchResult reads it one second
        // later; that method is also found by its name string.
        mIsRevenge = isRevenge;
        Invoke("ShowSearchResult", 1.0f);
    }

    // show Result content
    public void ShowSearchResult()
    {
        // The delayed call can arrive after the panel is hidden; returning early then means no
        // view switch and no countdown.
        if (this.gameObject.activeInHierarchy == false) { return; }

        if (ta)
        {
            ta.DestroySelf();
        }

        ShowSearchContent(SearchResult);
        RefreshSearchResult();

        Tutorial.TutorialStep step = LobbyNetworkManager.playerMisc.TutorialProgress;
        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_RAID_SHOW_SEARCH_RESULT, step);
        }

        // ButtonNext is hidden for revenge and for raid tutorial data
        if (mIsRevenge)
        {
            ButtonNext.SetActive(false);
            StartCountDown();
        }
        else if (GlobalFunction.IsRaidTutorialData())
        {
            ButtonNext.SetActive(false);
            StartCountDown();
        }
        else
        {
            ButtonNext.SetActive(true);
            StartCountDown();
        }

        // In forced tutorial mode the arrow moves from BGCover to the attack button.
        if (forceSearch)
        {
            ForceAttackBtn();
        }

        // Advances the StartRaid feature tutorial only after the result is visible.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.StartRaid, FeatureTutorial.Step.Step2);
    }

    public void RefreshResUI()
    {
        // The cost turns red when gold is short, for example 80 gold against a cost of 100.
        int currentGold = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        int costGold = GlobalFunction.GetRaidSearhGoldNum();
        FindNextCost.text = costGold.ToString();
        if (currentGold < costGold)
        {
            FindNextCost.color = Color.red;
        }
        else {
            FindNextCost.color = Color.white;
        }
    }

    public void RefreshSearchResult()
    {
        // The equipment icon, name and score are filled only when there is an equipment reward.
        // The end of this method still hides EquipShowItem and shows EquipUnknowItem in every
        // case.
        if (LobbyNetworkManager.raidEquipItem != null)
        {
            Tab_Item item = TableManager.GetItemByID(LobbyNetworkManager.raidEquipItem.id);
            GlobalFunction.ChangeSpriteAtlas(EquipIcon, item.HaveIcon);
            EquipName.text = Global.GetString(item.Name);
            EquipValue.text = LobbyNetworkManager.raidEquipItem.GetScore().ToString();
        }

        // reward
        GoldNumber.text = LobbyNetworkManager.enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.GOLD).ToString();
        MetalNumber.text = LobbyNetworkManager.enemyPlayerResLoot.GetResNum(PlayerRes.RES_TYPE.METAL).ToString();

        // init raid command cost
        Tab_LordLvAttribute action = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
        // Energy cost comes from the lord-level table row for the player's current lord level.
        EnergyCost.text = action.CommandConsumeRaid.ToString();

        // myself info
        MyselfName.text = LobbyNetworkManager.playerInfo.GetNickName();
        int myVip = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
        MyselfVip.text = GlobalFunction.GetVipTitleStr(myVip);
        // The VIP icon beside the label is shown only for a VIP level above zero.
        MyselfVip.transform.parent.FindChild("VIP_Icon").gameObject.SetActive(myVip > 0);
        MyselfPower.text = LobbyNetworkManager.playerArmy.GetArmyTotalPoint().ToString();
        // refresh my heros
        RefreshSearchResultArmyInfo(MyselfGrid, MyselfHero, ref MyselfHeros, LobbyNetworkManager.playerArmy);

        // enemy player info
        EnemyName.text = string.Empty;
        // Army ids are 1-based. The enemy name is taken from the first non-null army and stays
        // empty if there is none.
        for (int i = 0; i < LobbyNetworkManager.enemyPlayerArmy.GetArmyNum(); i++)
        {
            NwSlgArmy nwSlgArmy = LobbyNetworkManager.enemyPlayerArmy.GetArmy(i + 1);
            if (nwSlgArmy != null)
            {
                EnemyName.text = nwSlgArmy.GetArmyName();
                break;
            }
        }
        int enemyVip = LobbyNetworkManager.enemyPlayerPrivilege.GetCurrentEffectVipLevel();
        EnemyVip.text = GlobalFunction.GetVipTitleStr(enemyVip);
        EnemyVip.transform.parent.FindChild("VIP_Icon").gameObject.SetActive(enemyVip > 0);
        EnemyPower.text = LobbyNetworkManager.enemyPlayerArmy.GetArmyTotalPoint().ToString();
        // refresh enmy heros
        RefreshSearchResultArmyInfo(EnemyGrid, EnemyHero, ref EnemyHeros, LobbyNetworkManager.enemyPlayerArmy);

        EquipShowItem.SetActive(false);
        EquipUnknowItem.SetActive(true);
    }

    /// <summary>
    /// Fills a pooled list of hero items. All items are hidden first, existing ones are reused by
    /// slot, and new ones are cloned from the template when the army outnumbers the pool. Items
    /// beyond the army count stay hidden, and slot i shows GetArmy(i + 1). The list is passed by
    /// ref so new clones persist in the caller's field.
    /// </summary>
    void RefreshSearchResultArmyInfo(UIGrid grid, GameObject template, ref List<GameObject> items, PlayerArmy playerArmy)
    {
        // hide all heros
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetActive(false);
        }

        for (int i = 0; i < playerArmy.GetArmyNum(); i++)
        {
            // create hero item
            GameObject go = null;
            if (i < items.Count)
            {
                go = items[i];
            }
            else
            {
                go = NGUITools.AddChild(grid.gameObject, template, false);
                items.Add(go);
            }
            go.SetActive(true);
            // Slot 3 of a template named "Hero" becomes "Hero_03".
            go.name = string.Format("{0}_{1:D2}", template.name, i);

            // get ui structure component
            WalnutUiStructure uiStruct = go.GetComponent<WalnutUiStructure>();

            // refresh info
            if (playerArmy.GetArmy(i + 1).m_newHero.PortraitId > 0)
            {
                // The portrait is replaced only for positive ids; otherwise a reused item keeps
                // the sprite it had before.
                UISprite heroImage = uiStruct.GetObj<UISprite>("heroportrait");
                GlobalFunction.ChangeSpriteAtlas(heroImage, playerArmy.GetArmy(i + 1).m_newHero.PortraitId);
            }

            UILabel power = uiStruct.GetObj<UILabel>("power");
            power.text = playerArmy.GetArmy(i + 1).GetArmyPointForShow().ToString();
            UILabel level = uiStruct.GetObj<UILabel>("level");
            // The level text is localized string 201, then a space, then the hero level.
            level.text = Global.GetString(201) + " " + playerArmy.GetArmy(i + 1).m_newHero.GetHeroLevel().ToString(); 
        }

        // The template is hidden after cloning so it does not appear as an extra grid entry;
        // repositionNow lays out the grid again.
        template.SetActive(false);
        grid.repositionNow = true;
    }

    // ------------------
    // Count down object
    // ------------------
    public void StartCountDown()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the countdown runs even while the game
        // time is paused.
        m_timer = Time.realtimeSinceStartup;
    }

    private void UpdateCountDown()
    {
        // The countdown only advances while the result view is visible.
        if (SearchResult.activeInHierarchy == false) { return; }

        // count down timer
        float past = Time.realtimeSinceStartup - m_timer;
        int labelTime = 0;
        if (past <= DataTables.GameConst.RaidSearchCountDownTime)
        {
            // update count down
            labelTime = (int)((float)DataTables.GameConst.RaidSearchCountDownTime - past);
            if (labelTime < 0 || labelTime > DataTables.GameConst.RaidSearchCountDownTime)
            {
                labelTime = (int)DataTables.GameConst.RaidSearchCountDownTime;
            }
        }
        else {
            // Resetting m_timer makes the next frame show the clamped full time instead of firing
            // again, so StartRaid is called once per expiry.
            m_timer = float.PositiveInfinity;
            labelTime = 0;
            StartRaid();
        }

        // The label is written only when its text changes, not on every frame.
        if (LabelCountdown.text.Equals(labelTime.ToString()) == false)
        {
            LabelCountdown.text = labelTime.ToString();
        }
    }

    // start raid
    private void StartRaid()
    {
        // The timer is cleared first so a failed start does not retry every frame. The raid starts
        // only with tutorial data or when the command check passes for the lord-level energy cost;
        // otherwise the result view stays up with the countdown stopped.
        m_timer = float.PositiveInfinity;

        // limit functions hit
        Tab_LordLvAttribute action = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());

        if (GlobalFunction.IsRaidTutorialData() || GlobalFunction.CheckCommandOK(action.CommandConsumeRaid, true))
        {
            ShowSearchContent(SearchDialog);
            ShowSearchDialogContent(Processing);
            LobbyNetworkManager.SendRaidStart(mIsRevenge);

            ButtonAttackIndicate.SetActive(false);
        }
    }

    // search again
    private void SearchAgain()
    {
        // Goes through the same gold check and request as the first search.
        ShowSearchDialog();
    }

    public void ForceAttackBtn()
    {
        if (ta)
        {
            ta.DestroySelf();
        }

        // Moves the tutorial arrow to the attack button and shows the attack indicator.
        ta = UITutorialArrow.Create(ButtonAttack, this.ButtonAttack.transform, null);
        ButtonAttackIndicate.SetActive(true);
    }

    public void ShowBattleOrder()
    {
        // Switches Update from the search countdown to the raid clock.
        m_isInSeaching = false;

        ShowSearchContent(BattleOrder);
        RefreshBattleOrder();

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.StartRaid, FeatureTutorial.Step.Step3);
    }

    void RefreshBattleOrder()
    {
        // The selections are corrected before drawing: the player keeps the slot unless it is
        // defeated, and the enemy slot moves to its weakest undefeated army.
        OrderMyselfSelectIndex = CheckMyselfNewIndex(OrderMyselfSelectIndex);
        OrderEnemySelectIndex = CheckEnemySelfNewIndex(OrderEnemySelectIndex);

        // myself
        OrderMyselfName.text = LobbyNetworkManager.playerInfo.GetNickName();
        RefreshBattleOrderArmyInfo(OrderMyselfGrid, OrderMyselfHero, ref OrderMyselfHeros, LobbyNetworkManager.playerArmy, OrderMyselfSelectIndex, SlgManager.MyselfArmyNewRaidDefeatedFlag);

        // enemy
        OrderEnemyName.text = string.Empty;
        for (int i = 0; i < LobbyNetworkManager.enemyPlayerArmy.GetArmyNum(); i++)
        {
            NwSlgArmy nwSlgArmy = LobbyNetworkManager.enemyPlayerArmy.GetArmy(i + 1);
            if (nwSlgArmy != null)
            {
                OrderEnemyName.text = nwSlgArmy.GetArmyName();
                break;
            }
        }
        RefreshBattleOrderArmyInfo(OrderEnemyGrid, OrderEnemyHero, ref OrderEnemyHeros, LobbyNetworkManager.enemyPlayerArmy, OrderEnemySelectIndex, SlgManager.EnemyArmyNewRaidDefeatedFlag);

        // hide defeated army
        HideDefeatedArmy();

        // Attack/AttackDisable btn
        if (OrderMyselfSelectIndex >= 0 && OrderEnemySelectIndex >= 0)
        {
            // Attack is enabled only when both selection indices are zero or greater.
            OrderAttack.SetActive(true);
            OrderAttackDisable.SetActive(false);
        }
        else
        {
            OrderAttack.SetActive(false);
            OrderAttackDisable.SetActive(true);
        }

        InitPlayerInfoBtn();
    }

    /// <summary>
    /// Uses the same pooling as RefreshSearchResultArmyInfo and adds selection and defeat
    /// backgrounds, the button slot parameter and the two unit team slots. When selectIndex &gt;= 0
    /// and defeatflag is not null, defeatflag must have an entry for every army slot.
    /// </summary>
    void RefreshBattleOrderArmyInfo(UIGrid grid, GameObject template, ref List<GameObject> items, PlayerArmy playerArmy, int selectIndex, List<int> defeatflag)
    {
        // hide all heros
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetActive(false);
        }

        for (int i = 0; i < playerArmy.GetArmyNum(); i++)
        {
            // create hero item
            GameObject go = null;
            if (i < items.Count)
            {
                go = items[i];
            }
            else
            {
                go = NGUITools.AddChild(grid.gameObject, template, false);
                items.Add(go);
            }
            go.SetActive(true);
            go.name = string.Format("{0}_{1:D2}", template.name, i);

            // get ui struct component
            WalnutUiStructure uiStruct = go.GetComponent<WalnutUiStructure>();

            // refresh select and unselect image
            if (selectIndex >= 0 && defeatflag != null)
            {
                GameObject defeated = uiStruct.GetObj<GameObject>("defeated");
                GameObject selected = uiStruct.GetObj<GameObject>("selectedbg");
                GameObject unselected = uiStruct.GetObj<GameObject>("unselectedbg");
                // A defeated army shows the unselected background even when its slot is the
                // selected one.
                if (defeatflag[i] > 0)
                {
                    defeated.SetActive(true);
                    selected.SetActive(false);
                    unselected.SetActive(true);
                }
                else
                {
                    defeated.SetActive(false);
                    selected.SetActive(i == selectIndex);
                    unselected.SetActive(!(i == selectIndex));
                }
            }

            // refresh hero info
            NwSlgArmy nwSlgArmy = playerArmy.GetArmy(i + 1);
            // Only on the player's grid: the item and tutorial child of army id 2 are kept in
            // myselfArmy2 and myselfArmy2Arrow, and every tutorial marker is hidden.
            if (grid == OrderMyselfGrid) {
                GameObject tutorial = uiStruct.GetObj<GameObject>("tutorial");
                if (nwSlgArmy.m_armyId == 2)
                {
                    myselfArmy2 = go;
                    myselfArmy2Arrow = tutorial;
                }
                tutorial.SetActive(false);

            }

            UIButtonMessage btn = go.GetComponent<UIButtonMessage>();
            if (btn)
            {
                // The button carries its zero-based slot as a string; the Select handlers parse it
                // with int.Parse.
                btn.strParam = i.ToString();
            }

            // refresh info
            if (playerArmy.GetArmy(i + 1).m_newHero.PortraitId > 0)
            {
                UISprite heroImage = uiStruct.GetObj<UISprite>("heroportrait");
                GlobalFunction.ChangeSpriteAtlas(heroImage, nwSlgArmy.m_newHero.PortraitId);
            }

            UILabel power = uiStruct.GetObj<UILabel>("power");
            power.text = playerArmy.GetArmy(i + 1).GetArmyPointForShow().ToString();

            // soildergrid
            GameObject team1 = uiStruct.GetObj<GameObject>("team1");
            // A team slot is hidden when the unit attribute lookup returns null.
            Tab_UnitAttribute unit1Attr = TableManager.GetUnitAttributeByID(nwSlgArmy.m_unit_1.unitId);
            if (unit1Attr != null)
            {
                team1.SetActive(true);
                UISprite team1portrait = uiStruct.GetObj<UISprite>("team1portrait");
                GlobalFunction.ChangeSpriteAtlas(team1portrait, unit1Attr.Portrait);
                UILabel level1 = uiStruct.GetObj<UILabel>("team1level");
                level1.text = Global.GetString(201) + " " + GlobalFunction.GetUnitLevel(nwSlgArmy.m_unit_1.unitId, nwSlgArmy.m_unit_1.powLv);
            }
            else
            {
                team1.SetActive(false);
            }

            GameObject team2 = uiStruct.GetObj<GameObject>("team2");
            Tab_UnitAttribute unit2Attr = TableManager.GetUnitAttributeByID(nwSlgArmy.m_unit_2.unitId);
            if (unit2Attr != null)
            {
                team2.SetActive(true);
                UISprite team2portrait = uiStruct.GetObj<UISprite>("team2portrait");
                GlobalFunction.ChangeSpriteAtlas(team2portrait, unit2Attr.Portrait);
                UILabel level2 = uiStruct.GetObj<UILabel>("team2level");
                level2.text = Global.GetString(201) + " " + GlobalFunction.GetUnitLevel(nwSlgArmy.m_unit_2.unitId, nwSlgArmy.m_unit_2.powLv); 
            }
            else
            {
                team2.SetActive(false);
            }

            UIGrid grids = uiStruct.GetObj<UIGrid>("soldGrid");
            // Each item's inner unit grid needs its own layout pass after its teams are shown or
            // hidden.
            grids.repositionNow = true;
        }

        template.SetActive(false);
        grid.repositionNow = true;
    }

    // hide defeated army
    private void HideDefeatedArmy()
    {
        // The Count check skips slots that have no defeat flag. Indexing OrderMyselfHeros relies
        // on RefreshBattleOrderArmyInfo having just made one item per army.
        for (int i = 0; i < LobbyNetworkManager.playerArmy.GetArmyNum(); i++)
        {
            if (SlgManager.MyselfArmyNewRaidDefeatedFlag.Count > i && SlgManager.MyselfArmyNewRaidDefeatedFlag[i] > 0)
            {
                OrderMyselfHeros[i].SetActive(false);
            }
        }
        OrderMyselfGrid.repositionNow = true;

        for (int i = 0; i < LobbyNetworkManager.enemyPlayerArmy.GetArmyNum(); i++)
        {
            if (SlgManager.EnemyArmyNewRaidDefeatedFlag.Count > i && SlgManager.EnemyArmyNewRaidDefeatedFlag[i] > 0)
            {
                OrderEnemyHeros[i].SetActive(false);
            }
        }
        OrderEnemyGrid.repositionNow = true;
    }

    // select myself hero
    private void SelectMyselfArmy(string index)
    {
        // A pick whose defeat flag is non-zero is ignored, but tutorial step 4 still advances.
        // When the old and new slots are the same, the new-slot writes run last, so the item ends
        // up selected.
        int oldIndex = OrderMyselfSelectIndex;
        int newIndex = int.Parse(index);
        if (SlgManager.MyselfArmyNewRaidDefeatedFlag[newIndex] == 0)
        {
            OrderMyselfSelectIndex = newIndex;

            GameObject oldSelected = OrderMyselfHeros[oldIndex];
            GameObject newSelected = OrderMyselfHeros[newIndex];

            WalnutUiStructure usOld = oldSelected.GetComponent<WalnutUiStructure>();
            GameObject selectedbgOld = usOld.GetObj<GameObject>("selectedbg");
            if (selectedbgOld)
            {
                selectedbgOld.SetActive(false);
            }
            GameObject unselectedbgOld = usOld.GetObj<GameObject>("unselectedbg");
            if (unselectedbgOld)
            {
                unselectedbgOld.SetActive(true);
            }

            WalnutUiStructure usNew = newSelected.GetComponent<WalnutUiStructure>();
            GameObject selectedbgNew = usNew.GetObj<GameObject>("selectedbg");
            if (selectedbgNew)
            {
                selectedbgNew.SetActive(true);
            }
            GameObject unselectedbgNew = usNew.GetObj<GameObject>("unselectedbg");
            if (unselectedbgNew)
            {
                unselectedbgNew.SetActive(false);
            }
        }

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.StartRaid, FeatureTutorial.Step.Step4);
    }

    public int CheckMyselfNewIndex(int newIndex)
    {
        // Only a flag of exactly 1 triggers a move, to the first slot whose flag is 0. For flags
        // [1,0,0] and index 0 the result is 1; if no slot is 0, the index is returned unchanged.
        if (SlgManager.MyselfArmyNewRaidDefeatedFlag[newIndex] == 1)
        {
            for (int i = 0; i < SlgManager.MyselfArmyNewRaidDefeatedFlag.Count; i++)
            {
                if (SlgManager.MyselfArmyNewRaidDefeatedFlag[i] == 0)
                {
                    newIndex = i;
                    break;
                }
            }
        }

        return newIndex;
    }

    public int CheckEnemySelfNewIndex(int newIndex)
    {
        // Picks the undefeated army with the lowest displayed power, and strict < keeps the
        // earliest slot on ties: points [500,300,300] give 1. The passed index survives only when
        // every army is defeated.
        int lastPoint = int.MaxValue;

        for (int i = 0; i < LobbyNetworkManager.enemyPlayerArmy.GetArmyNum(); i++)
        {
            if (SlgManager.EnemyArmyNewRaidDefeatedFlag[i] == 0)
            {
                NwSlgArmy nwSlgArmy = LobbyNetworkManager.enemyPlayerArmy.GetArmy(i + 1);
                int point = nwSlgArmy.GetArmyPointForShow();
                if (point < lastPoint)
                {
                    lastPoint = point;
                    newIndex = i;
                }
            }
        }

        return newIndex;
    }

    private void SelectEnemyArmy(string index)
    {
        // Unlike SelectMyselfArmy, this swaps the selection backgrounds without consulting the
        // defeat flags.
        int newIndex = int.Parse(index);
        int oldIndex = OrderEnemySelectIndex;
        OrderEnemySelectIndex = newIndex;

        GameObject oldSelected = OrderEnemyHeros[oldIndex];
        GameObject newSelected = OrderEnemyHeros[newIndex];

        WalnutUiStructure usOld = oldSelected.GetComponent<WalnutUiStructure>();
        GameObject selectedbgOld = usOld.GetObj<GameObject>("selectedbg");
        if (selectedbgOld)
        {
            selectedbgOld.SetActive(false);
        }
        GameObject unselectedbgOld = usOld.GetObj<GameObject>("unselectedbg");
        if (unselectedbgOld)
        {
            unselectedbgOld.SetActive(true);
        }

        WalnutUiStructure usNew = newSelected.GetComponent<WalnutUiStructure>();
        GameObject selectedbgNew = usNew.GetObj<GameObject>("selectedbg");
        if (selectedbgNew)
        {
            selectedbgNew.SetActive(true);
        }
        GameObject unselectedbgNew = usNew.GetObj<GameObject>("unselectedbg");
        if (unselectedbgNew)
        {
            unselectedbgNew.SetActive(false);
        }
    }

    // start battle
    private void StartBattle()
    {
        // Selected slots are turned into 1-based army ids. The waiting overlay closes when the
        // Begin_Battle_OK message arrives.
        LobbyNetworkManager.SendRaidBeginBattle(
            LobbyNetworkManager.playerArmy.GetArmy(OrderMyselfSelectIndex + 1),
            LobbyNetworkManager.enemyPlayerArmy.GetArmy(OrderEnemySelectIndex + 1));

        UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Raid_Begin_Battle_OK);

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.StartRaid, FeatureTutorial.Step.Step5);
    }

    private void OnShowEquip()
    {
        // Does nothing unless this raid has an equipment reward.
        if (LobbyNetworkManager.raidEquipItem != null)
        {
            UIEquipTips.Active.ShowEquip(LobbyNetworkManager.raidEquipItem);
        }
    }

    private void InitPlayerInfoBtn()
    {
        string enemyUUID = LobbyNetworkManager.enemyPlayerInfo.GetUUID();
        // The info button appears only for a real enemy whose UUID differs from string.Empty;
        // OnPlayerInfo repeats the same check before opening the lord info.
        playerInfoBtn.SetActive(enemyUUID != string.Empty && LobbyNetworkManager.enemyIsDummy == false);
    }

    private void OnPlayerInfo()
    {
        string enemyUUID = LobbyNetworkManager.enemyPlayerInfo.GetUUID();
        if (enemyUUID != string.Empty && LobbyNetworkManager.enemyIsDummy == false)
        {
            GlobalFunction.ShowLordInfo(enemyUUID);
        }
    }
    private void RecoverTutorialDatas()
    {
        // Hides both raid tutorial arrows at each InitUIData, so none carry over from an earlier
        // opening.
        this.raidAttackBtnArrow.SetActive(false);
        this.raidAttackArrow.SetActive(false);
    }
}
