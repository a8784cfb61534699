/*
 * Drives the ladder screen: the player's saved team of up to three heroes and two building skills,
 * three opponents to attack, a ten-page top list, a battle record, a rule and reward panel, a
 * rank-up popup and a team editor. Ladder data is read from LobbyNetworkManager.playerLadder, and
 * requests go out through NetworkLadder, each followed by a reconnect wait registered to close on
 * its reply message. The public Refresh, RefreshEnemyInfo and RefreshTop redraw from data, while
 * private On* handlers react to clicks; several of them get a rank or id as a string param that
 * the fill code wrote onto the clicked item. The editor works on chooseHeroList and the two chosen
 * skill fields, drawing them over the default panel's own hero slots, and sends them only on
 * confirm; closing the editor redraws the saved team. searchResult and topList keep the last drawn
 * lists so clicks can be mapped back to their entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelbeRio.Table;
using static DataTables;

/// <summary>
/// One instance is reachable through Active, which Awake sets. The slot-based views assume at most
/// three heroes per team: the three own-hero slots, three model nodes and three enemy cards are
/// fetched by fixed names and indexed 0 to 2.
/// </summary>
public class UILadder : UIControl
{
    // 公共引用
    public Camera cameraUI = null;
    /// <summary>
    /// Root of the main view. Its WalnutUiStructure is the lookup for most named children: the
    /// own-hero slots, the enemy cards, the buy popup and the config button. Only the top, rule,
    /// record, config and rank-up panels use their own lookups.
    /// </summary>
    public GameObject defaultPanel;
    public Camera modelCamera;
    public GameObject enemyNode;
    public GameObject topPanel;
    public GameObject rulePanel;
    public GameObject recordPanel;
    public GameObject configPanel;
    /// <summary>
    /// Passed to UIHeroPanel.InitHeroPrefab when the 3D hero models are built on the default panel.
    /// </summary>
    public List<UIHeroPanel.HeroSize> heroSizeList = new List<UIHeroPanel.HeroSize>();

    /// <summary>
    /// Opponents last passed to RefreshEnemyInfo. OnChooseEnemy reads it by card index, so its
    /// order must match the order the cards were filled in (0, 1, 2).
    /// </summary>
    private List<ServerLadderData> searchResult = new List<ServerLadderData>();
    /// <summary>
    /// Entries of the top-list page currently shown. OnTopPlayerInfo uses it to find the row whose
    /// rank matches the clicked item's param.
    /// </summary>
    private List<ServerLadderData> topList = new List<ServerLadderData>();
    /// <summary>
    /// Working team for the editor: hero save ids, with 0 marking an empty slot.
    /// RefreshConfigForInit fills it and OnChooseHero changes it. OnConfirmConfig sends it only
    /// when no slot is 0.
    /// </summary>
    private List<int> chooseHeroList = new List<int>();
    /// <summary>
    /// Item ids picked in the editor for the turret and fountain skills. They start from the saved
    /// ids and are sent together with the team on confirm.
    /// </summary>
    private int chooseArrowSkill;
    private int chooseSpringSkill;
    
    #region Base Unity Methods
    /// <summary>
    /// Set in Awake to the instance that woke most recently, so other code can reach the ladder
    /// view statically.
    /// </summary>
    public static UILadder Active = null;
    private void Awake()
    {
        UILadder.Active = this;
    }
    #endregion

    #region UIControl Methods
    /// <summary>
    /// With no saved ladder team, a default team is built and sent, and the default panel stays
    /// hidden; nothing else is drawn on that path. Otherwise the saved team is resent through
    /// UpdateConfig, the view is built, and a pending rank-up popup is shown.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        if (LobbyNetworkManager.playerLadder.serverLadderData.heroList.Count == 0)
        {
            SetDefaultConfig();
            defaultPanel.SetActive(false);
            return;
        }
        // UpdateConfig only sends a request. The drawing that follows reads serverLadderData as it
        // is held locally at this moment, and InitUI also starts the opponent search.
        UpdateConfig();
        InitUI();

        // Must come after InitUI, because InitUI hides rankUp; calling this first would let InitUI
        // hide the popup again.
        CheckShowRankUp();
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();

        // Clearing LadderRankUp keeps CheckShowRankUp from showing the same popup on the next
        // open.
        SlgManager.LadderRankUp = 0;
        UIChannelManager.RefeshUIShow();
    }
    #endregion

    #region UI Panel Functions
    /// <summary>
    /// Hides every sub panel and resets the team-full animations. Only when a saved team exists
    /// does it leave editing mode, redraw the team, hide the enemy cards and send a new search.
    /// </summary>
    private void InitUI()
    {
		defaultPanel.SetActive(true);
        topPanel.SetActive(false);
        recordPanel.SetActive(false);
        rulePanel.SetActive(false);
        rankUp.SetActive(false);
		
        RecoverHeroFullAnim();
		
        if (LobbyNetworkManager.playerLadder.serverLadderData.heroList.Count > 0)
        {
            SwitchConfigPanel(false);
            RefreshDefaultPanel();
            // The enemy cards stay hidden until RefreshEnemyInfo makes enemyNode visible again.
            enemyNode.SetActive(false);
            OnSearch();
        }
    }
    #endregion

    /// <summary>
    /// With isInit true, the whole view is rebuilt and a new search is sent. With false, only the
    /// player's own block is redrawn.
    /// </summary>
    public void Refresh(bool isInit)
    {
        if(isInit)
        {
            InitUI();
        }
        else
        {
            RefreshDefaultPanel();
        }
    }

    #region DefaultPanel
    public void RefreshDefaultPanel()
    {
        RefreshMyselfInfo();
    }

    /// <summary>
    /// Draws the saved team from playerLadder.serverLadderData: rank, power, attacks left, up to
    /// three hero slots with levels, and the two skill icons. The 3D models are built one frame
    /// later by a coroutine.
    /// </summary>
    public void RefreshMyselfInfo()
    {
        WalnutUiStructure wus = defaultPanel.GetComponent<WalnutUiStructure>();

        GameObject goMyselfHero1 = wus.GetObj<GameObject>("myselfHero1");
        GameObject goMyselfHero2 = wus.GetObj<GameObject>("myselfHero2");
        GameObject goMyselfHero3 = wus.GetObj<GameObject>("myselfHero3");

        GameObject goMyselfArrow = wus.GetObj<GameObject>("arrowObj");
        GameObject goMyselfSpring = wus.GetObj<GameObject>("springObj");

        UILabel labelRank = wus.GetObj<UILabel>("myselfRank");
        UILabel labelPower = wus.GetObj<UILabel>("myselfPower");
        UILabel labelLeftAttackCount = wus.GetObj<UILabel>("leftAttackCount");

        UILabel labelMyselfHeroLv1 = wus.GetObj<UILabel>("myselfHeroLv1");
        UILabel labelMyselfHeroLv2 = wus.GetObj<UILabel>("myselfHeroLv2");
        UILabel labelMyselfHeroLv3 = wus.GetObj<UILabel>("myselfHeroLv3");
        //buyCount
        GameObject goBuyBtn = wus.GetObj<GameObject>("buyCountBtn");
        GameObject goBuyWarning = wus.GetObj<GameObject>("buyCountWarning");
        // The buy button appears only when no attacks are left (a count of 0 or less). The
        // purchase popup always starts closed on a redraw.
        goBuyBtn.SetActive(LobbyNetworkManager.playerLadder.GetUpdateLeftAttackCount() <= 0);
        goBuyWarning.SetActive(false);

        // Each label's own text is the format pattern, fetched by LabelString.GetString, and the
        // value goes in as argument {0}.
        labelRank.text = string.Format(LabelString.GetString(labelRank), LobbyNetworkManager.playerLadder.rank);

        labelPower.text = string.Format(LabelString.GetString(labelPower), LobbyNetworkManager.playerLadder.serverLadderData.GetPower());

        labelLeftAttackCount.text = string.Format(LabelString.GetString(labelLeftAttackCount), LobbyNetworkManager.playerLadder.GetUpdateLeftAttackCount());

        List<GameObject> listGo = new List<GameObject>();
        listGo.Add(goMyselfHero1);
        listGo.Add(goMyselfHero2);
        listGo.Add(goMyselfHero3);

        List<UILabel> listLabel = new List<UILabel>();
        listLabel.Add(labelMyselfHeroLv1);
        listLabel.Add(labelMyselfHeroLv2);
        listLabel.Add(labelMyselfHeroLv3);

        // Slots are filled by index, so the saved team must have at most three heroes. The second
        // loop hides the slots from Count up to index 2; for example, a team of two hides only
        // slot index 2.
        for (int i = 0; i < LobbyNetworkManager.playerLadder.serverLadderData.heroList.Count; i++)
        {
            NwHero nh = LobbyNetworkManager.playerLadder.serverLadderData.heroList[i];

            listGo[i].SetActive(true);
            listLabel[i].gameObject.SetActive(true);

            UpdateMySelfHero(listGo[i], nh);
            listLabel[i].text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), nh.GetHeroLevel());
        }
        // Flags the slots' parent UIGrid to lay them out again, since their active states just
        // changed.
        goMyselfHero1.transform.parent.GetComponent<UIGrid>().repositionNow = true;

        for (int i = LobbyNetworkManager.playerLadder.serverLadderData.heroList.Count; i < 3; i++)
        {
            listGo[i].SetActive(false);
            listLabel[i].gameObject.SetActive(false);
        }

        // Item rows are looked up by the saved skill ids. A skill id of 0 (the player had no such
        // building) has no row, and its slot is left as it is.
        VelbeRio.Table.Tab_Item arrowData = VelbeRio.Table.TableManager.GetItemByID(LobbyNetworkManager.playerLadder.serverLadderData.arrowItemId);
        VelbeRio.Table.Tab_Item springData = VelbeRio.Table.TableManager.GetItemByID(LobbyNetworkManager.playerLadder.serverLadderData.springItemId);
        if (arrowData != null)
            GlobalFunction.ChangeSpriteAtlas(goMyselfArrow.transform.FindChild("Icon").GetComponent<UISprite>(), arrowData.HaveIcon);
        if (springData != null)
            GlobalFunction.ChangeSpriteAtlas(goMyselfSpring.transform.FindChild("Icon").GetComponent<UISprite>(), springData.HaveIcon);
        if (arrowData != null)
            goMyselfArrow.transform.FindChild("Level/Level").GetComponent<UILabel>().text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), arrowData.LV);
        if (springData != null)
            goMyselfSpring.transform.FindChild("Level/Level").GetComponent<UILabel>().text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), springData.LV);

        // The models are built in a coroutine that first waits one frame.
        StartCoroutine(UpdateMySelfHeroModel());
    }
    private void UpdateMySelfHero(GameObject go, NwHero hero)
    {
        UpdateMySelfHeroEx(go, hero, false);
    }
    /// <summary>
    /// A null hero hides the slot. isTemp is true only when the editor draws: it shows the cancel
    /// mark and stores the hero's save id as that mark's button param, as a decimal string like the
    /// one OnChooseHero parses.
    /// </summary>
    private void UpdateMySelfHeroEx(GameObject go, NwHero hero, bool isTemp)
    {
        if (hero == null)
        {
            go.SetActive(false);
            return;
        }
        go.SetActive(true);
        
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
        UISprite spriteIcon = wus.GetObj<UISprite>("icon");
        UILabel labelLV = wus.GetObj<UILabel>("lv");
        GameObject cancelMark = wus.GetObj<GameObject>("cancelmark");

        GlobalFunction.ChangeSpriteAtlas(spriteIcon, hero.PortraitId);
        labelLV.text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), hero.GetHeroLevel());

        if (isTemp)
        {
            cancelMark.SetActive(true);
            cancelMark.GetComponent<UIButtonMessage>().strParam = hero.HeroDbSaveId.ToString();
        }
        else
        {
            cancelMark.SetActive(false);
        }
    }

    /// <summary>
    /// After waiting a frame, creates a model under node i for each saved hero i and resets its
    /// rotation to zero. It then destroys every child of the nodes past the team size, so a team
    /// that shrinks from three to two leaves the third node empty.
    /// </summary>
    IEnumerator UpdateMySelfHeroModel()
    {
        yield return null;

        WalnutUiStructure wus = defaultPanel.GetComponent<WalnutUiStructure>();
        GameObject gameObjectHeroModelNode1 = wus.GetObj<GameObject>("heroModelNode1");
        GameObject gameObjectHeroModelNode2 = wus.GetObj<GameObject>("heroModelNode2");
        GameObject gameObjectHeroModelNode3 = wus.GetObj<GameObject>("heroModelNode3");

        List<GameObject> nodeList = new List<GameObject>();
        nodeList.Add(gameObjectHeroModelNode1);
        nodeList.Add(gameObjectHeroModelNode2);
        nodeList.Add(gameObjectHeroModelNode3);

        for (int i = 0; i < LobbyNetworkManager.playerLadder.serverLadderData.heroList.Count; i++)
        {
            Actor bigPortraitModelPrefab = UIHeroPanel.InitHeroPrefab( i, LobbyNetworkManager.playerLadder.serverLadderData.heroList, heroSizeList, nodeList[i]);
            bigPortraitModelPrefab.transform.localEulerAngles = Vector3.zero;
        }
        // The children are destroyed, not hidden. Unity's Destroy takes effect at the end of the
        // frame, so childCount does not shift while the inner loop runs.
        for (int i = LobbyNetworkManager.playerLadder.serverLadderData.heroList.Count; i < nodeList.Count; i++)
        {
            for (int j = 0; j < nodeList[i].transform.childCount; j++)
            {
                Destroy(nodeList[i].transform.GetChild(j).gameObject);
            }
        }
    }
    #endregion

    #region EnemyPanel
    /// <summary>
    /// Reads indexes 0, 1 and 2 directly, so dataList must hold at least three opponents. The list
    /// is kept in searchResult for OnChooseEnemy. The change button shows only when the player's
    /// rank number is above 3: rank 4 shows it and rank 2 hides it.
    /// </summary>
    public void RefreshEnemyInfo(List<ServerLadderData> dataList)
    {
        enemyNode.SetActive(true);
        searchResult = dataList;

        WalnutUiStructure wus = defaultPanel.GetComponent<WalnutUiStructure>();
        GameObject goEnemy1 = wus.GetObj<GameObject>("enemyTeam1");
        GameObject goEnemy2 = wus.GetObj<GameObject>("enemyTeam2");
        GameObject goEnemy3 = wus.GetObj<GameObject>("enemyTeam3");
        GameObject goChangeBtn = wus.GetObj<GameObject>("changeBtn");

        UpdateEnemyTeam(goEnemy1, dataList[0]);
        UpdateEnemyTeam(goEnemy2, dataList[1]);
        UpdateEnemyTeam(goEnemy3, dataList[2]);

        goChangeBtn.SetActive(LobbyNetworkManager.playerLadder.rank > 3);
    }
    private void UpdateEnemyTeam(GameObject go, ServerLadderData sld)
    {
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
        UISprite spriteIcon = wus.GetObj<UISprite>("icon");
        UILabel labelRank = wus.GetObj<UILabel>("rank");
        UILabel labelPower = wus.GetObj<UILabel>("power");
        UILabel labelName = wus.GetObj<UILabel>("name");

        // Each card shows portrait, rank, power and name, with rank and power formatted through
        // their labels' own text patterns.
        GlobalFunction.ChangeSpriteAtlas(spriteIcon, sld.GetPortraitId());
        labelRank.text = string.Format(LabelString.GetString(labelRank), sld.rank);
        labelPower.text = string.Format(LabelString.GetString(labelPower), sld.GetPower());
        labelName.text = sld.playerName;
    }
    #endregion

    #region Lobby message
    /// <summary>
    /// Sends the search request, shows the reconnect wait with 1.0f, and registers the search reply
    /// id with UIWaiting.AddHideMessage. Every request in this view follows the same three steps.
    /// </summary>
    private void OnSearch()
    {
        NetworkLadder.SendLadderSearch();
        UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_Search);
    }

    /// <summary>
    /// The index arrives as text and is parsed with int.Parse, so a non-numeric value throws; an
    /// index at or past the list size does nothing. The hero info dialog is opened first and filled
    /// only if it is then active, with canAttack set to true, where OnTopPlayerInfo sets it to
    /// false.
    /// </summary>
    private void OnChooseEnemy(string _index)
    {
        int index = int.Parse(_index);
        if (searchResult != null && searchResult.Count > index)
        {
            ServerLadderData sld = searchResult[index];
            GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.Dialog_HeroInfo, false, true);
            if (UIHeroInfo.Active && UIHeroInfo.Active.gameObject.activeInHierarchy)
            {
                UIHeroInfo.canAttack = true;
                UIHeroInfo.Active.ShowServerLadderInfo(sld);
            }
        }
    }
    #endregion

    /// <summary>
    /// Always opens the top list at page 0, which starts at rank 1.
    /// </summary>
    private void OnLadderRank()
    {
        SendTopRefresh(0);
    }

    private void OnHistory()
    {
        ShowHistory();
    }

    private void OnRule()
    {
        ShowRule();
    }

    /// <summary>
    /// Switches the default panel into editing mode, then seeds the working choices from the saved
    /// team and draws them.
    /// </summary>
    private void OnConfig()
    {
        SwitchConfigPanel(true);
        RefreshConfigForInit();
    }

    /// <summary>
    /// After the ladder UI closes, a battle guide is resumed, but only when EntryFormBattleGuild is
    /// set and a UiBattleGuide instance is active.
    /// </summary>
    private void OnClose()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.Slg_Ladder, true);
        if (UiBattleGuide.EntryFormBattleGuild)
        {
            if (UiBattleGuide.Active)
            {
                UiBattleGuide.Active.ResumeBattleGuide();
            }
        }
    }

    #region BuyCount
    /// <summary>
    /// Three checks run in order. If the VIP level allows no purchases, the VIP warning shows. If
    /// none are left (for example, an allowance of 5 minus 5 bought is 0), the VIP HC shop opens.
    /// Otherwise the HC cost goes to CheckGotoBuyHC, and the confirm popup opens when that returns
    /// false. Only BuyCountConfirm sends the purchase.
    /// </summary>
    private void OnBuyCount()
    {

        if (LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyLadderAttackCountNum() <= 0)
        {
            UIWarningPanel.Show(UIWarningPanel.ShowType.Vip, ((int)PlayerPrivilege.NewPrivilegeType.LadderBuyAttackCount).ToString());
            return;
        }

        int leftTime = LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyLadderAttackCountNum() - LobbyNetworkManager.playerLadder.GetBuyCountNum();
        if (leftTime <= 0)
        {
            UIGlobalManager.Active.GoToVipHCShop();
            return;
        }

        int hcCost = LobbyNetworkManager.playerLadder.GetBuyCountCostHc();

        if (!GlobalFunction.CheckGotoBuyHC(hcCost))
        {
            ShowBuyCountWarning();
        }
    }
    /// <summary>
    /// Shows the HC cost and the purchases remaining, computed as in OnBuyCount; an allowance of 5
    /// with 2 bought shows 3.
    /// </summary>
    void ShowBuyCountWarning()
    {
        WalnutUiStructure wus = defaultPanel.GetComponent<WalnutUiStructure>();
        GameObject goBuyWarning = wus.GetObj<GameObject>("buyCountWarning");

        goBuyWarning.SetActive(true);
        int hcCost = LobbyNetworkManager.playerLadder.GetBuyCountCostHc();

        UILabel labelHCCost = goBuyWarning.transform.FindChild("HC/Label_HC").GetComponent<UILabel>();
        labelHCCost.text = string.Format(LabelString.GetString(labelHCCost), hcCost);

        UILabel labelDescrip = goBuyWarning.transform.FindChild("Label_Descrip").GetComponent<UILabel>();
        Debug.Log(LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyLadderAttackCountNum());
        int leftCount = LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyLadderAttackCountNum() - LobbyNetworkManager.playerLadder.GetBuyCountNum();
        labelDescrip.text = string.Format(LabelString.GetString(labelDescrip), leftCount);
    }
    /// <summary>
    /// Closes the popup, then sends the purchase request with the usual wait and reply
    /// registration.
    /// </summary>
    private void BuyCountConfirm()
    {
        WalnutUiStructure wus = defaultPanel.GetComponent<WalnutUiStructure>();
        GameObject goBuyWarning = wus.GetObj<GameObject>("buyCountWarning");

        goBuyWarning.SetActive(false);
        NetworkLadder.SendLadderBattleCountBuy();
        UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_Battle_Count_Buy);
    }
    private void BuyCountCancel()
    {
        WalnutUiStructure wus = defaultPanel.GetComponent<WalnutUiStructure>();
        GameObject goBuyWarning = wus.GetObj<GameObject>("buyCountWarning");

        goBuyWarning.SetActive(false);
    }
    #endregion

    #region TopPanel
    /// <summary>
    /// Zero-based page of the top list, shared by the paging handlers, SendTopRefresh and
    /// RefreshTop. It is set before the request goes out, so RefreshTop draws the label and buttons
    /// for the page that was asked for.
    /// </summary>
    int curPage = 0;
    /// <summary>
    /// Ten rows per page across ten pages, so the list spans start ranks 1 to 91 and covers ranks 1
    /// to 100.
    /// </summary>
    const int NumPerPage = 10;
    const int maxPageNum = 10;
    private int GetStartRankNum()
    {
        // Page 0 starts at rank 1, and page 2 at 2 * 10 + 1 = 21.
        return curPage * NumPerPage + 1;
    }
    /// <summary>
    /// Shows the given entries under the current page: the label reads curPage + 1 over 10, for
    /// example "3 / 10" on page 2. The previous button hides on page 0 and the next button on page
    /// 9. AddCopyChild, with the grid's first child as template, fills one row per entry through
    /// UpdateTopItem, and the scroll view is reset to its start.
    /// </summary>
    public void RefreshTop(List<ServerLadderData> _topList)
    {
        topPanel.SetActive(true);
        topList = _topList;

        WalnutUiStructure wus = topPanel.GetComponent<WalnutUiStructure>();
        UILabel labelMyRank = wus.GetObj<UILabel>("myRank");
        UILabel labelPage = wus.GetObj<UILabel>("page");
        UIGrid gridTop = wus.GetObj<UIGrid>("topGrid");

        GameObject preBtn = wus.GetObj<GameObject>("preBtn");
        GameObject nxtBtn = wus.GetObj<GameObject>("nxtBtn");

        labelMyRank.text = string.Format(LabelString.GetString(labelMyRank), LobbyNetworkManager.playerLadder.rank.ToString());

        preBtn.SetActive(curPage > 0);
        nxtBtn.SetActive(curPage < maxPageNum - 1);

        labelPage.text = string.Format("{0} / {1}", curPage + 1, maxPageNum);

        GlobalFunction.AddCopyChild(gridTop.gameObject, gridTop.transform.GetChild(0).gameObject, topList, UpdateTopItem);
        gridTop.repositionNow = true;
        gridTop.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// The player's own row is found by nickname equality, not by uuid. Ranks 1 to 3 show a medal
    /// icon instead of the number, and rank 4 onward shows the number. The rank is written as the
    /// row's button param, which OnTopPlayerInfo parses.
    /// </summary>
    private void UpdateTopItem(GameObject go, ServerLadderData sld)
    {
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
        UILabel labelRank = wus.GetObj<UILabel>("rankLabel");
        GameObject rank1Icon = wus.GetObj<GameObject>("rank1Icon");
        GameObject rank2Icon = wus.GetObj<GameObject>("rank2Icon");
        GameObject rank3Icon = wus.GetObj<GameObject>("rank3Icon");
        UISprite spriteIcon = wus.GetObj<UISprite>("icon");
        UIGrid heroGrid = wus.GetObj<UIGrid>("heroGrid");
        GameObject vipIcon = wus.GetObj<GameObject>("vipIcon");
        GameObject vipLabel = wus.GetObj<GameObject>("vipLabel");
        GameObject playerName = wus.GetObj<GameObject>("playerName");
        GameObject power = wus.GetObj<GameObject>("power");
        GameObject myself = wus.GetObj<GameObject>("myself");
        myself.SetActive(sld.playerName == LobbyNetworkManager.playerInfo.GetNickName());

        labelRank.text = sld.rank.ToString();
        labelRank.gameObject.SetActive(sld.rank > 3);
        rank1Icon.SetActive(sld.rank == 1);
        rank2Icon.SetActive(sld.rank == 2);
        rank3Icon.SetActive(sld.rank == 3);

        GlobalFunction.ChangeSpriteAtlas(spriteIcon, sld.GetPortraitId());
        // The VIP icon shows only for a VIP level above 0, but the title text is set in every
        // case.
        vipIcon.SetActive(sld.vipLv > 0);
        vipLabel.GetComponent<UILabel>().text = GlobalFunction.GetVipTitleStr(sld.vipLv);
        playerName.GetComponent<UILabel>().text = sld.playerName;
        power.GetComponent<UILabel>().text = sld.GetPower().ToString();

        GlobalFunction.AddCopyChild(heroGrid.gameObject, heroGrid.transform.GetChild(0).gameObject, sld.heroList, UpdateTopItemHero);
        heroGrid.repositionNow = true;

        go.GetComponent<UIButtonMessage>().strParam = sld.rank.ToString();
    }
    private void UpdateTopItemHero(GameObject go, NwHero hero)
    {
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
        UISprite spriteIcon = wus.GetObj<UISprite>("icon");
        UILabel labelLV = wus.GetObj<UILabel>("lv");

        GlobalFunction.ChangeSpriteAtlas(spriteIcon, hero.PortraitId);
        labelLV.text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), hero.GetHeroLevel());
    }
    /// <summary>
    /// Stores the page, then requests the board from that page's first rank; page 1 asks from rank
    /// 11.
    /// </summary>
    private void SendTopRefresh(int page)
    {
        curPage = page;
        NetworkLadder.SendLadderBillboard(GetStartRankNum());
        UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_BillBoard);
    }
    /// <summary>
    /// The guard keeps curPage at 0 or above. The pre-decrement both changes the field and passes
    /// the new value, which SendTopRefresh stores again.
    /// </summary>
    private void OnTopPrePage()
    {
        if (curPage > 0)
        {
            SendTopRefresh(--curPage);
        }
    }
    private void OnTopNxtPage()
    {
        if (curPage < maxPageNum - 1)
        {
            SendTopRefresh(++curPage);
        }
    }
	
	private void OnTopPrePage10()
    {
        if (curPage > maxPageNum-1)
        {
			curPage=curPage- maxPageNum;
            SendTopRefresh(curPage);
        }
    }
    private void OnTopNxtPage10()
    {
        if (curPage < 0)
        {
            curPage=curPage+ maxPageNum;
			SendTopRefresh(curPage);
        }
    }


    private void CloseTop()
    {
        topPanel.SetActive(false);
    }
    /// <summary>
    /// Searches the shown page for the clicked rank and opens the info dialog with canAttack false.
    /// A rank that is not on the page does nothing, and if two entries share a rank the break keeps
    /// the first.
    /// </summary>
    private void OnTopPlayerInfo(string _rank)
    {
        int rank = int.Parse(_rank);
        foreach (ServerLadderData sld in topList)
        {
            if (sld.rank == rank)
            {
                ServerLadderData sldEnemy = sld;
                GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.Dialog_HeroInfo, false, true);
                if (UIHeroInfo.Active && UIHeroInfo.Active.gameObject.activeInHierarchy)
                {
                    UIHeroInfo.canAttack = false;
                    UIHeroInfo.Active.ShowServerLadderInfo(sldEnemy);
                }
                break;
            }
        }
    }
    #endregion

    #region RulePanel
    /// <summary>
    /// The description takes three config values in order: attacks allowed, honor on a win and
    /// honor on a loss. The reward row is the Tab_Arena entry for the player's current rank. The
    /// title shows the rank and its range, which is a single number when both limits are equal and
    /// otherwise reads like "11 - 50".
    /// </summary>
    private void ShowRule()
    {
        rulePanel.SetActive(true);
        WalnutUiStructure wus = rulePanel.GetComponent<WalnutUiStructure>();
        UILabel labelRewardTitle = wus.GetObj<UILabel>("rewardLabel");
        UIGrid gridReward = wus.GetObj<UIGrid>("rewardGrid");
        UILabel labelDesc = wus.GetObj<UILabel>("desc");
        int AttackTime = Global.GetGameConfigInt(Global.GameConfigType.LadderConfig, (int)Global.LadderConfigType.AttackCount);
        int WinGainHonorPoints = Global.GetGameConfigInt(Global.GameConfigType.LadderConfig, (int)Global.LadderConfigType.WinSoulNum);
        int FailGainHonorPoints = Global.GetGameConfigInt(Global.GameConfigType.LadderConfig, (int)Global.LadderConfigType.LoseSoulNum);
        labelDesc.text = string.Format(LabelString.GetString(labelDesc), AttackTime, WinGainHonorPoints, FailGainHonorPoints);

        int rank = LobbyNetworkManager.playerLadder.rank;
        VelbeRio.Table.Tab_Arena arena = GetArenaRewardByRank(rank);
        string sRankRange = string.Empty;
        if (arena.RankingLowerLimit == arena.RankingUpperLimit)
        {
            sRankRange = arena.RankingLowerLimit.ToString();
        }
        else
        {
            sRankRange = arena.RankingLowerLimit + " - " + arena.RankingUpperLimit;
        }
        labelRewardTitle.text = string.Format(LabelString.GetString(labelRewardTitle), rank, sRankRange);

        List<int> giftIdList = new List<int>();
        // PackageID holds gift ids separated by '|', so "101|102" gives [101, 102]. Each part goes
        // through int.Parse, which throws on an empty or non-numeric part.
        string[] idstr = arena.PackageID.Split(new char[] { '|' });
        foreach (string str in idstr)
        {
            giftIdList.Add(int.Parse(str));
        }

        GlobalFunction.AddCopyChild(gridReward.gameObject, gridReward.transform.GetChild(0).gameObject, giftIdList, UpdateRewardItem);
        gridReward.repositionNow = true;
    }

    /// <summary>
    /// Returns the first row, in the order the table's Values enumerate, whose lower limit is at
    /// most rank and whose upper limit is at least rank or is 0. With rows 1-1, 2-10 and 11-0, rank
    /// 15 gets row 11-0. Returns null when no row matches. Rows are not sorted here, so overlapping
    /// ranges resolve by that enumeration order.
    /// </summary>
    static public Tab_Arena GetArenaRewardByRank(int rank)
    {
        Tab_Arena award = null;
        foreach (Tab_Arena arena in TableManager.GetArena().Values)
        {
            if (arena.RankingLowerLimit <= rank)
            {
                if (arena.RankingUpperLimit >= rank || arena.RankingUpperLimit == 0)//0为无限大
                {
                    award = arena;
                    break;
                }
            }
        }
        return award;
    }

    /// <summary>
    /// For resource gifts (absolute or float), the gift's first parameter is read as a resource id,
    /// and the amount comes from GetGiftResNum. For HC gifts the first parameter is read as the
    /// amount. Any other gift type leaves num at 0, so its label shows 0.
    /// </summary>
    private void UpdateRewardItem(GameObject go, int giftId)
    {
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();

        UILabel labelNum = wus.GetObj<UILabel>("num");
        GameObject goldIcon = wus.GetObj<GameObject>("goldIcon");
        GameObject hcIcon = wus.GetObj<GameObject>("hcIcon");
        GameObject soulIcon = wus.GetObj<GameObject>("soulIcon");

        Tab_Gift giftData = TableManager.GetGiftByID(giftId);
        int icon = 0;
        int num = 0;
        switch (giftData.GiftType)
        {
            case (int)Global.GiftType.ResAbs:
            case (int)Global.GiftType.ResFloat:
                {
                    int resourceId = int.Parse(giftData.GetGiftParbyIndex(0));
                    icon = TableManager.GetResourcesSettingByID(resourceId).Icon;
                    num = GlobalFunction.GetGiftResNum(giftData);
                }
                break;
            case (int)Global.GiftType.Hc:
                {
                    icon = (int)ResourcesIconIndex.sns_coin;
                    num = int.Parse(giftData.GetGiftParbyIndex(0));

                }
                break;
        }
        // For non-item gifts, at most one of the gold, HC and soul markers is turned on. Metal and
        // other resources leave all three off. Item gifts leave the markers as they were.
        if (giftData.GiftType != (int)Global.GiftType.Item)
        {
            bool showGold = false, showHC = false, showSoul = false, showTantiumOre = false;
            if (giftData.GiftType == (int)Global.GiftType.Hc)
            {
                showHC = true;
            }
            else
            {
                int resourceId = int.Parse(giftData.GetGiftParbyIndex(0));
                if (resourceId == (int)PlayerRes.RES_TYPE.SOUL_GEM)
                {
                    showSoul = true;
                }
                else if (resourceId == (int)PlayerRes.RES_TYPE.GOLD)
                {
                    showGold = true;
                }
                else if (resourceId == (int)PlayerRes.RES_TYPE.METAL)
                {
                    showTantiumOre = true;
                }
            }
            goldIcon.SetActive(showGold);
            hcIcon.SetActive(showHC);
            soulIcon.SetActive(showSoul);
        }
        labelNum.text = num.ToString();
    }

    private void CloseRule()
    {
        rulePanel.SetActive(false);
    }


    #endregion

    #region RecordPanel
    /// <summary>
    /// Fills one row per entry of playerLadder.ladderHistories, in list order, and scrolls back to
    /// the top.
    /// </summary>
    private void ShowHistory()
    {
        recordPanel.SetActive(true);
        WalnutUiStructure wus = recordPanel.GetComponent<WalnutUiStructure>();
        UIGrid grid = wus.GetObj<UIGrid>("grid");

        GlobalFunction.AddCopyChild(grid.gameObject, grid.transform.GetChild(0).gameObject, LobbyNetworkManager.playerLadder.ladderHistories, UpdateHistoryItem);
        grid.repositionNow = true;
        grid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// Each row is drawn from the player's side. The player counts as attacker when the attacker's
    /// uuid equals their own, and the enemy shown is always the other side.
    /// </summary>
    private void UpdateHistoryItem(GameObject go, LadderHistory lh)
    {
        bool amIattack = false;
        if (lh.attackSld.uuid.Equals(LobbyNetworkManager.playerInfo.GetUUID()))
        {
            amIattack = true;
        }
        ServerLadderData sldEnemy = amIattack ? lh.beAttackSld : lh.attackSld;
        ServerLadderData sldMyself = amIattack ? lh.attackSld : lh.beAttackSld;

        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
        GameObject goWin = wus.GetObj<GameObject>("winObj");
        GameObject goLose = wus.GetObj<GameObject>("loseObj");
        UILabel labelChangeNum = wus.GetObj<UILabel>("changeNum");
        GameObject vipIcon = wus.GetObj<GameObject>("vipIcon");
        UILabel labelVip = wus.GetObj<UILabel>("vipLv");
        UILabel labelName = wus.GetObj<UILabel>("name");
        UIGrid heroGrid = wus.GetObj<UIGrid>("heroGrid");
        UILabel labelTime = wus.GetObj<UILabel>("time");
        UISprite spriteIcon = wus.GetObj<UISprite>("icon");
        GameObject upChange = wus.GetObj<GameObject>("upChange");
        GameObject downChange = wus.GetObj<GameObject>("downChange");
        GameObject noChange = wus.GetObj<GameObject>("noChange");
        GameObject beAttackMark = wus.GetObj<GameObject>("beAttackMark");
        beAttackMark.SetActive(!amIattack);

        // A win means attacking with a winning attack, or defending against a failed one: !(true ^
        // true) and !(false ^ false) are both true.
        bool isWin = !(amIattack ^ lh.isAttackWin);
        goWin.SetActive(isWin);
        goLose.SetActive(!isWin);

        // The rank changes only when ranks swap. Attacking from rank 20 and beating rank 8 gives
        // 20 - 8 = 12 up; defending at rank 8 and losing to rank 20 gives 8 - 20 = -12 down. Every
        // other result shows no change, including a win against a player placed lower.
        int changeNum = 0;
        if (amIattack && isWin)
        {
            if (sldEnemy.rank < sldMyself.rank)
            {
                changeNum = sldMyself.rank - sldEnemy.rank;
            }
        }
        else if (!amIattack && !isWin)
        {
            if (sldMyself.rank < sldEnemy.rank)
            {
                changeNum = sldMyself.rank - sldEnemy.rank;
            }
        }
        upChange.SetActive(changeNum > 0);
        downChange.SetActive(changeNum < 0);
        noChange.SetActive(changeNum == 0);
        labelChangeNum.gameObject.SetActive(changeNum != 0);
        labelChangeNum.text = Mathf.Abs(changeNum).ToString();

        GlobalFunction.ChangeSpriteAtlas(spriteIcon, sldEnemy.GetPortraitId());
        labelName.text = sldEnemy.playerName;
        vipIcon.SetActive(sldEnemy.vipLv > 0);
        labelVip.text = GlobalFunction.GetVipTitleStr(sldEnemy.vipLv);
        string sTime = "unknown.";
        // Age in seconds against the server clock. Under an hour counts minutes with a floor of 1,
        // so 30 s shows 1 and 150 s shows 2. Under a day counts hours (7200 shows 2) and under a
        // week counts days. Anything older shows a fixed week-ago text with no number.
        int timeSpan = (int)Global.GetCurServerTime() - lh.battleTime;
        if (timeSpan < 3600)
        {
            int sec = timeSpan / 60;
            sec = sec == 0 ? 1 : sec;
            sTime = string.Format(Global.GetString((int)GlobalTextIndex.Time_MinBefore), sec);

        }
        else if (timeSpan < 86400)
        {
            sTime = string.Format(Global.GetString((int)GlobalTextIndex.Time_HourBefore), timeSpan / 3600);
        }
        else if (timeSpan < 604800)
        {
            sTime = string.Format(Global.GetString((int)GlobalTextIndex.Time_DayBefore), timeSpan / 86400);
        }
        else
        {
            sTime = Global.GetString((int)GlobalTextIndex.Time_WeekBefore);
        }

		labelTime.text = sTime;

        GlobalFunction.AddCopyChild(heroGrid.gameObject, heroGrid.transform.GetChild(0).gameObject, sldEnemy.heroList, UpdateHistoryHeroItem);
        heroGrid.repositionNow = true;
    }
    private void UpdateHistoryHeroItem(GameObject go, NwHero hero)
    {
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
        UISprite spriteIcon = wus.GetObj<UISprite>("icon");
        UILabel labelLV = wus.GetObj<UILabel>("lv");

        GlobalFunction.ChangeSpriteAtlas(spriteIcon, hero.PortraitId);
        labelLV.text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), hero.GetHeroLevel());
    }
    private void CloseHistory()
    {
        recordPanel.SetActive(false);
    }
    #endregion

    #region ConfigPanel
    /// <summary>
    /// Seeds the editor from the saved team and pads with 0 up to three slots, so a saved team of
    /// two gives [a, b, 0]. The skill fields start from the saved item ids. Must run before
    /// RefreshConfigForTempData, which reads slots 0 to 2.
    /// </summary>
    public void RefreshConfigForInit()
    {
        chooseHeroList.Clear();
        foreach (NwHero nh in LobbyNetworkManager.playerLadder.serverLadderData.heroList)
        {
            chooseHeroList.Add(nh.HeroDbSaveId);
        }
        while (chooseHeroList.Count < 3)
        {
            chooseHeroList.Add(0);
        }
        chooseArrowSkill = LobbyNetworkManager.playerLadder.serverLadderData.arrowItemId;
        chooseSpringSkill = LobbyNetworkManager.playerLadder.serverLadderData.springItemId;
        RefreshConfigForTempData();
    }
    /// <summary>
    /// Draws the working choices over the default panel's own slots, with cancel marks. It then
    /// lists every enabled turret and fountain skill and every owned hero, marked from the current
    /// choices. The power shown is the sum of GetHeroPower over the non-zero slots.
    /// </summary>
    public void RefreshConfigForTempData()
    {
        RecoverHeroFullAnim();
		
        WalnutUiStructure wusDefaultPanel = defaultPanel.GetComponent<WalnutUiStructure>();
        GameObject goMyselfHero1 = wusDefaultPanel.GetObj<GameObject>("myselfHero1");
        GameObject goMyselfHero2 = wusDefaultPanel.GetObj<GameObject>("myselfHero2");
        GameObject goMyselfHero3 = wusDefaultPanel.GetObj<GameObject>("myselfHero3");
        UpdateMySelfHeroEx(goMyselfHero1, LobbyNetworkManager.playerHero.GetHeroByDbSaveId(chooseHeroList[0]), true);
        UpdateMySelfHeroEx(goMyselfHero2, LobbyNetworkManager.playerHero.GetHeroByDbSaveId(chooseHeroList[1]), true);
        UpdateMySelfHeroEx(goMyselfHero3, LobbyNetworkManager.playerHero.GetHeroByDbSaveId(chooseHeroList[2]), true);

        GameObject goMyselfArrow = wusDefaultPanel.GetObj<GameObject>("arrowObj");
        GameObject goMyselfSpring = wusDefaultPanel.GetObj<GameObject>("springObj");
        VelbeRio.Table.Tab_Item arrowData = VelbeRio.Table.TableManager.GetItemByID(chooseArrowSkill);
        VelbeRio.Table.Tab_Item springData = VelbeRio.Table.TableManager.GetItemByID(chooseSpringSkill);
        if (arrowData != null)
            GlobalFunction.ChangeSpriteAtlas(goMyselfArrow.transform.FindChild("Icon").GetComponent<UISprite>(), arrowData.HaveIcon);
        if (springData != null)
            GlobalFunction.ChangeSpriteAtlas(goMyselfSpring.transform.FindChild("Icon").GetComponent<UISprite>(), springData.HaveIcon);
        if (arrowData != null)
            goMyselfArrow.transform.FindChild("Level/Level").GetComponent<UILabel>().text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), arrowData.LV);
        if (springData != null)
            goMyselfSpring.transform.FindChild("Level/Level").GetComponent<UILabel>().text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), springData.LV);


        WalnutUiStructure wus = configPanel.GetComponent<WalnutUiStructure>();
        UIGrid gridArrow = wus.GetObj<UIGrid>("arrowGrid");
        UIGrid gridSpring = wus.GetObj<UIGrid>("springGrid");
        UIGrid gridHero = wus.GetObj<UIGrid>("heroGrid");
        UILabel labelCurPower = wus.GetObj<UILabel>("curPower");
        int power = 0;
        foreach (int heroId in chooseHeroList)
        {
            if (heroId > 0)
            {
                NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(heroId);
                power += GlobalFunction.GetHeroPower(hero);
            }
        }
        labelCurPower.text = string.Format(LabelString.GetString(labelCurPower), power);

        List<int> arrowConfigList = GlobalFunction.GetCurEnableSkillListByBuildingKind(GameConst.TurretBuildingKind);
        List<int> springConfigList = GlobalFunction.GetCurEnableSkillListByBuildingKind(GameConst.CureFountainBuildingKind);

        GlobalFunction.AddCopyChild(gridArrow.gameObject, gridArrow.transform.GetChild(0).gameObject, arrowConfigList, UpdateUseItem);
        GlobalFunction.AddCopyChild(gridSpring.gameObject, gridSpring.transform.GetChild(0).gameObject, springConfigList, UpdateUseItem);
        GlobalFunction.AddCopyChild(gridHero.gameObject, gridHero.transform.GetChild(0).gameObject, LobbyNetworkManager.playerHero.heroLists, UpdateHeroItem);

        // Reposition is called at once instead of being flagged, so the grids are laid out during
        // this call.
        gridArrow.Reposition();
        gridSpring.Reposition();
        gridHero.Reposition();

    }
    /// <summary>
    /// Tips played forward when a hero is picked while no slot is 0. RecoverHeroFullAnim resets
    /// them on every editor redraw and in InitUI.
    /// </summary>
    [SerializeField]
    public List<Animation> heroFullTips;

    void PlayerHeroFullAnim()
    {
        foreach (Animation ani in heroFullTips)
        {
            ActiveAnimation.Play(ani, AnimationOrTween.Direction.Forward);
        }
    }
    void RecoverHeroFullAnim()
    {
        foreach (Animation ani in heroFullTips)
        {
            ActiveAnimation.Recover(ani);
        }
    }


    /// <summary>
    /// Shared by both skill grids, so the check mark shows when the id matches either chosen skill.
    /// The id is stored as the button param, as a decimal string like the one the skill choice
    /// handlers parse.
    /// </summary>
    private void UpdateUseItem(GameObject go, int itemId)
    {
        VelbeRio.Table.Tab_Item tabitemData = VelbeRio.Table.TableManager.GetItemByID(itemId);
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();

        UISprite spriteIcon = wus.GetObj<UISprite>("icon");
        UILabel labelLV = wus.GetObj<UILabel>("lv");
        GameObject goCheckMark = wus.GetObj<GameObject>("checkMark");

        GlobalFunction.ChangeSpriteAtlas(spriteIcon, tabitemData.HaveIcon);
        labelLV.text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), tabitemData.LV);
        goCheckMark.SetActive(chooseArrowSkill == itemId || chooseSpringSkill == itemId);
        go.GetComponent<UIButtonMessage>().strParam = itemId.ToString();
    }
    /// <summary>
    /// A hero shows as selected when its save id is in any slot.
    /// </summary>
    private void UpdateHeroItem(GameObject go, NwHero hero)
    {
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
        UISprite spriteIcon = wus.GetObj<UISprite>("icon");
        UILabel labelLV = wus.GetObj<UILabel>("lv");
        GameObject goSelected = wus.GetObj<GameObject>("selected");

        goSelected.SetActive(chooseHeroList.Contains(hero.HeroDbSaveId));

        GlobalFunction.ChangeSpriteAtlas(spriteIcon, hero.PortraitId);
        labelLV.text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), hero.GetHeroLevel());
        go.GetComponent<UIButtonMessage>().strParam = hero.HeroDbSaveId.ToString();
    }
    private void OnChooseArrowSkill(string _itemId)
    {
        chooseArrowSkill = int.Parse(_itemId);
        RefreshConfigForTempData();
    }
    private void OnChooseSpringSkill(string _itemId)
    {
        chooseSpringSkill = int.Parse(_itemId);
        RefreshConfigForTempData();
    }
    /// <summary>
    /// Clicking a chosen hero clears its slot to 0, and clicking any other hero fills the first 0
    /// slot. With [5, 0, 9], picking 7 gives [5, 7, 9], and picking 5 after that gives [0, 7, 9].
    /// With no 0 slot, the full tips play and the view is not redrawn.
    /// </summary>
    private void OnChooseHero(string _heroId)
    {
        int heroId = int.Parse(_heroId);
        if (chooseHeroList.Contains(heroId))
        {
            int index = chooseHeroList.IndexOf(heroId);
            chooseHeroList[index] = 0;
        }
        else
        {
            bool isFull = true;
            for (int i = 0; i < chooseHeroList.Count; i++)
            {
                if (chooseHeroList[i] == 0)
                {
                    chooseHeroList[i] = heroId;
                    isFull = false;
                    break;
                }
            }
            if (isFull)
            {
                PlayerHeroFullAnim();
                return;
            }
        }
        RefreshConfigForTempData();
    }
    /// <summary>
    /// Sends only when no slot is 0, meaning all three heroes are chosen. Otherwise it shows the
    /// team size alert and stays in the editor. When it sends, the editor closes without waiting
    /// for the reply.
    /// </summary>
    private void OnConfirmConfig()
    {
        bool isAllGood = true;
        foreach (int heroId in chooseHeroList)
        {
            if (heroId == 0)
            {
                isAllGood = false;
                break;
            }
        }
        if (isAllGood)
        {
            NetworkLadder.SendLadderUpdateConfig(chooseHeroList, chooseArrowSkill, chooseSpringSkill);
            SwitchConfigPanel(false);
            UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_UpdateConfig);
        }
        else
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString((int)GlobalTextIndex.TS_LadderHeroTeamNumNoFit));
        }
    }
    /// <summary>
    /// Drops the working choices. RefreshDefaultPanel redraws the slots from the saved team,
    /// replacing the temporary picks and cancel marks drawn by RefreshConfigForTempData.
    /// </summary>
    private void OnCloseConfig()
    {
        SwitchConfigPanel(false);
        RefreshDefaultPanel();
    }
    /// <summary>
    /// While the editor is shown, the enemy cards and the config button on the default panel are
    /// hidden; they come back when it closes.
    /// </summary>
    private void SwitchConfigPanel(bool isShow)
    {
        configPanel.SetActive(isShow);
        WalnutUiStructure wus = defaultPanel.GetComponent<WalnutUiStructure>();
        GameObject goEnemyRoot = wus.GetObj<GameObject>("enemyRoot");
        GameObject goConfigBtn = wus.GetObj<GameObject>("configBtn");
        goEnemyRoot.SetActive(!isShow);
        goConfigBtn.SetActive(!isShow);
    }
    /// <summary>
    /// Builds a first team from up to the first three heroes in the player's hero list, fewer if
    /// fewer are owned. The skills are the items equipped on the turret and fountain buildings, or
    /// 0 for a building the player lacks. The team is then sent.
    /// </summary>
    public static void SetDefaultConfig()
    {
        List<int> heroList = new List<int>();
        foreach (NwHero hero in LobbyNetworkManager.playerHero.heroLists)
        {
            heroList.Add(hero.HeroDbSaveId);
            if (heroList.Count == 3)
                break;
        }
        int arrowId = 0;
        NwFoothold fhArrow = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(GameConst.TurretBuildingKind);
        if (fhArrow != null)
        {
            arrowId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(fhArrow.m_id);
        }
        int springId = 0;
        NwFoothold fhSpring = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(GameConst.CureFountainBuildingKind);
        if (fhSpring != null)
        {
            springId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(fhSpring.m_id);
        }

        NetworkLadder.SendLadderUpdateConfig(heroList, arrowId, springId);
        UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_UpdateConfig);
    }

    /// <summary>
    /// Resend the saved team, mapping each saved skill to the currently enabled item with the same
    /// SaveID. A skill stays 0 when its building is missing, none was saved or no item matches.
    /// </summary>
    public static void UpdateConfig()
    {
        // At most three saved heroes are resent, in their saved order.
        List<int> heroList = new List<int>();
        foreach (NwHero hero in LobbyNetworkManager.playerLadder.serverLadderData.heroList)
        {
            heroList.Add(hero.HeroDbSaveId);
            if (heroList.Count == 3)
                break;
        }
        int arrowId = 0;
        NwFoothold fhArrow = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(GameConst.TurretBuildingKind);
        if (fhArrow != null)
        {
            // Matching is by SaveID rather than item id, so a saved id missing from the enabled
            // list still maps to the enabled item that shares its SaveID. If the saved id has no
            // item row, nothing matches.
            int lastArrowId = LobbyNetworkManager.playerLadder.serverLadderData.arrowItemId;
            VelbeRio.Table.Tab_Item lastArrowItem = VelbeRio.Table.TableManager.GetItemByID(lastArrowId);
            List<int> arrowList = GlobalFunction.GetCurEnableSkillListByBuildingKind(GameConst.TurretBuildingKind);
            foreach (int aId in arrowList)
            {
                VelbeRio.Table.Tab_Item aItem = VelbeRio.Table.TableManager.GetItemByID(aId);
                if (lastArrowItem != null && lastArrowItem.SaveID == aItem.SaveID)
                {
                    arrowId = aItem.ID;
                    break;
                }
            }
        }
        int springId = 0;
        NwFoothold fhSpring = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(GameConst.CureFountainBuildingKind);
        if (fhSpring != null)
        {
            int lastSpringId = LobbyNetworkManager.playerLadder.serverLadderData.springItemId;
            VelbeRio.Table.Tab_Item lastSpringItem = VelbeRio.Table.TableManager.GetItemByID(lastSpringId);
            List<int> springList = GlobalFunction.GetCurEnableSkillListByBuildingKind(GameConst.CureFountainBuildingKind);
            foreach (int sId in springList)
            {
                VelbeRio.Table.Tab_Item sItem = VelbeRio.Table.TableManager.GetItemByID(sId);
                if (lastSpringItem != null && lastSpringItem.SaveID == sItem.SaveID)
                {
                    springId = sItem.ID;
                    break;
                }
            }
        }

        NetworkLadder.SendLadderUpdateConfig(heroList, arrowId, springId);
        UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_UpdateConfig);
    }

    #endregion

    #region RankUp
    public GameObject rankUp;
    /// <summary>
    /// Shows the popup only when SlgManager.LadderRankUp is above 0. It reads ladderHistories[0],
    /// so at least one history entry must exist then. The attacker side fills the player's half,
    /// the defender side fills the enemy half, and the rank label shows the current ladder rank.
    /// </summary>
    public void CheckShowRankUp()
    {
        if (SlgManager.LadderRankUp > 0)
        {
            rankUp.SetActive(true);

            LadderHistory lh = LobbyNetworkManager.playerLadder.ladderHistories[0];

            WalnutUiStructure wus = rankUp.GetComponent<WalnutUiStructure>();
            UISprite myselfSprite = wus.GetObj<UISprite>("myselfIcon");
            UILabel myselfVip = wus.GetObj<UILabel>("myselfVip");
            GameObject myselfVipIcon = wus.GetObj<GameObject>("myselfVipIcon");
            UILabel myselfName = wus.GetObj<UILabel>("myselfName");
            UIGrid myselfHeroGrid = wus.GetObj<UIGrid>("myselfHeroGrid");
            UILabel myselfRank = wus.GetObj<UILabel>("myselfRankUp");

            UISprite enemySprite = wus.GetObj<UISprite>("enemyIcon");
            UILabel enemyVip = wus.GetObj<UILabel>("enemyVip");
            GameObject enemyVipIcon = wus.GetObj<GameObject>("enemyVipIcon");
            UILabel enemyName = wus.GetObj<UILabel>("enemyName");
            UIGrid enemyHeroGrid = wus.GetObj<UIGrid>("enemyHeroGrid");

            myselfRank.text = LobbyNetworkManager.playerLadder.rank.ToString();
            GlobalFunction.ChangeSpriteAtlas(myselfSprite, lh.attackSld.GetPortraitId());
            GlobalFunction.ChangeSpriteAtlas(enemySprite, lh.beAttackSld.GetPortraitId());
            myselfVip.text = GlobalFunction.GetVipLevelStr(lh.attackSld.vipLv);
            enemyVip.text = GlobalFunction.GetVipLevelStr(lh.beAttackSld.vipLv);
            myselfVipIcon.SetActive(lh.attackSld.vipLv > 0);
            enemyVipIcon.SetActive(lh.beAttackSld.vipLv > 0);
            myselfName.text = lh.attackSld.playerName;
            enemyName.text = lh.beAttackSld.playerName;
            GlobalFunction.AddCopyChild(myselfHeroGrid.gameObject, myselfHeroGrid.transform.GetChild(0).gameObject, lh.attackSld.heroList, UpdateRankHero);
            myselfHeroGrid.repositionNow = true;
            GlobalFunction.AddCopyChild(enemyHeroGrid.gameObject, enemyHeroGrid.transform.GetChild(0).gameObject, lh.beAttackSld.heroList, UpdateRankHero);
            enemyHeroGrid.repositionNow = true;
        }
    }
    /// <summary>
    /// Finds its children by the paths "Portrait" and "Level/Level" instead of through
    /// WalnutUiStructure, so the hero template must keep that hierarchy.
    /// </summary>
    private void UpdateRankHero(GameObject go, NwHero hero)
    {
        UISprite spriteIcon = go.transform.FindChild("Portrait").GetComponent<UISprite>();
        UILabel labelLV = go.transform.FindChild("Level/Level").GetComponent<UILabel>();
        GlobalFunction.ChangeSpriteAtlas(spriteIcon, hero.PortraitId);
        labelLV.text = string.Format(Global.GetString((int)GlobalTextIndex.Lv), hero.GetHeroLevel());
    }
    private void CloseRankUp()
    {
        rankUp.SetActive(false);
    }
    #endregion
}
