/*
 * Runs a singleton NGUI leaderboard panel with four views: raid ranking, NVN force contribution,
 * ladder top list and a fame list. SwitchInfoPanel keeps one view's container active at a time.
 * Each view has a Show step that resets paging and sends a network request, and a public Update or
 * Refresh method that rebuilds the rows from static data (BillboardInfo, BillboardFameInfo) or
 * from a passed list. Raid and fame rows are pooled: existing instances are reused or hidden, and
 * the template is copied only when more rows are needed. Clicks arrive through UIButtonMessage by
 * method-name strings such as "ShowLordInfo" and "OnClickTopInfo", so renaming those handlers
 * silently breaks the buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using static DataTables;
using VelbeRio.Table;

public class UIBillboard : UIControl
{
    /// <summary>
    /// Caps the raid rows drawn in one UpdateRaidTop and is the ladder page stride, so ladder page
    /// 2 starts at rank 2 * 10 + 1 = 21.
    /// </summary>
    private const int itemPerPage = 10;
    private const int NumPerPage = 10;
    private const int maxPageNum = 10;
    
    /// <summary>
    /// Set by Awake to the first instance; CanShowChannel reads it to tell whether the panel is on
    /// screen.
    /// </summary>
    public static UIBillboard Inst;

    // 切换到什么榜的容器大类
    public GameObject raidTop;
    public GameObject nvnTop;
    public GameObject ladderTop;
    public GameObject fameTop;

	// for raid
	public UICheckbox raidCheckBox;
	public GameObject noPlayer;

    /// <summary>
    /// Raid paging state is static and one-based. This class writes only raidCurPage and
    /// raidMyPage, and only reads raidTotalPage, raidMyRank and raidHaveMe.
    /// </summary>
    public static int raidCurPage;
    public static int raidTotalPage;
    public static int raidMyRank;
	public static int raidMyPage;
    public static bool raidHaveMe;

    public GameObject raidNextPage;
    public GameObject raidPrevPage;
    public GameObject raidShowMe;

    public UIGrid raidGrid;
    public GameObject raidGridItem;
	public UIDraggablePanel raidDragPanel;
    public UILabel raidLeftTimeLabel;

    /// <summary>
    /// Set true on each tick while raid time remains and cleared on the first expired tick, so
    /// ShowRaidTop runs only once each time the countdown reaches zero.
    /// </summary>
    private bool canRefreshRaidTop;
    /// <summary>
    /// Set by ShowMe and used up by CenterMyself, so the list scrolls to the player only after an
    /// explicit request, not on every refresh.
    /// </summary>
    private bool centerMySelf;
    /// <summary>
    /// Row of the local player found during UpdateRaidTop; CenterMyself sets it back to null after
    /// centering on it.
    /// </summary>
    private Transform myTrans;

    List<GameObject> raidGridItems = new List<GameObject>();
        
    /// <summary>
    /// The first instance becomes Inst; any later instance destroys its own GameObject and stops
    /// there.
    /// </summary>
    private void Awake()
    {
        if (Inst == null)
            Inst = this;
        if (Inst != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    private float updateInterval = 1f;

	/// <summary>
	/// Counts down a one-second interval and returns until it runs out, so the countdown label is
	/// redrawn about once per second instead of every frame.
	/// </summary>
	private void Update()
	{
		if (updateInterval > 0f)
		{
			updateInterval -= Time.deltaTime;
			return;
		}

		updateInterval = 1f;

        UpdateRaidLeftTime();
	}

	/// <summary>
	/// The raid checkbox is ticked before ShowRaidTop so the tab state matches the raid view the
	/// panel always opens on.
	/// </summary>
	public override void InitUIData(int fhId, int dbIndex) //数据初始化
	{
		base.InitUIData(fhId, dbIndex);

        UIChannelManager.RefeshUIShow();

		//显示排名，等级, 名称, 声望, 争霸次数
        raidCheckBox.isChecked = true;
		ShowRaidTop();  //创建rank, name listitem
	}

    // nvn
    public GameObject nvnSelectBtn;
    public GameObject nvnSelect;
    public GameObject nvnDesc;
    public UILabel nvnDescLabel;
    public GameObject nvnBattleBtn;
    public GameObject nvnTopList;
    public UIGrid nvnTopListGrid;
    public UIDraggablePanel nvnTopListDragPanel;
    public GameObject nvnItem;
    public UIGrid nvnItemGrid;
    public GameObject armyInfo;

    public UICheckbox checkNvnForce1;
    public UICheckbox checkNvnForce2;

    public UILabel myRank;
    public UILabel myContribute;
    public UILabel NVNName;
    public UISprite forceIcon;
    /// <summary>
    /// Atlas ids of NVN wars in progress that the player has joined. curNVNIndex and the strParam
    /// indexes from ShowNVNList both point into this list.
    /// </summary>
    private List<int> joinNvNList = new List<int>();
    private List<MapAtlas> okMapList = new List<MapAtlas>();
    /// <summary>
    /// Starts at -1 until ShowTopList picks a war.
    /// </summary>
    private int curNVNIndex = -1;
    /// <summary>
    /// Filtered and sorted rows for the force on view. OnClickTopInfo indexes it with the row
    /// number that UpdateNVNTopList wrote into each button.
    /// </summary>
    private List<NwNvnPalmData> topDataList = new List<NwNvnPalmData>();
    /// <summary>
    /// Whole unfiltered reply, kept so ShowForcePalm and SetMyRankText can filter it again without
    /// a new request.
    /// </summary>
    private List<NwNvnPalmData> totalTopDataList = new List<NwNvnPalmData>();
    /// <summary>
    /// Fixed set of NVN rank rows, filled in order by UpdateNVNTopList.
    /// </summary>
    public List<GameObject> contributionRank = new List<GameObject>();


    //fameTop
    public enum BillboardFameType
    {
        None = 0,
        Raid = 1,   //争霸
        NVN = 2,    //攻城
        ExtraEnemy = 3,    //击杀
    }

    /// <summary>
    /// Stays None until ShowFameTop or ChangeFameType first picks a type, and then keeps its value
    /// across reopening the fame view.
    /// </summary>
    BillboardFameType fameType = BillboardFameType.None;
    public static int fameCurPage;
    public static int fameTotalPage;

    public GameObject fameNextPage;
    public GameObject famePrevPage;   
    public GameObject fameRaidButtonDesc;
    public GameObject fameRaidDesc;
    public GameObject fameNVNButtonDesc;
    public GameObject fameNVNDesc;
    public GameObject fameExtraEnemyButtonDesc;
    public GameObject fameExtraEnemyDesc;


    public UIGrid fameGrid;
    public GameObject fameGridItem;
    public UIDraggablePanel fameDragPanel;

    List<GameObject> fameGridItems = new List<GameObject>();

    //ladder
    private int curLadderPage;
    /// <summary>
    /// Ladder rows of the current page, kept so OnLadderTopPlayerInfo can look a row up by its
    /// rank.
    /// </summary>
    private List<ServerLadderData> topList = new List<ServerLadderData>();

    /// <summary>
    /// Each container is compared by reference to go, so exactly that one is shown. Passing an
    /// object that is none of the four hides them all.
    /// </summary>
    private void SwitchInfoPanel(GameObject go)
    {
        raidTop.SetActive(raidTop == go);
        nvnTop.SetActive(nvnTop == go);
        ladderTop.SetActive(ladderTop == go);
        fameTop.SetActive(fameTop == go);
    }

    /// <summary>
    /// Unlike OnBack, this also resets the build manager state and refreshes the channel UI after
    /// closing.
    /// </summary>
    private void OnClose()
    {
        UIManager.Active.CloseUI(UIInfo.UIBillboard, true);
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);

        UIChannelManager.RefeshUIShow();
    }
    
    private void OnBack()
    {
		UIManager.Active.CloseUI(UIInfo.UIBillboard, true);
    }
    
	private void ShowLordInfo(string uuid)
	{
		GlobalFunction.ShowLordInfo(uuid);
	}    

	public void ShowRaidTop()
	{
		// Paging goes back to page 1 and raidMyPage to -1 before anything is drawn. The next
		// button uses the raidTotalPage left from the last reply until OnPageChangeForRaid runs
		// again.
		SwitchInfoPanel(raidTop);

		raidCurPage = 1;
        raidMyPage = -1;
		NGUITools.SetActive(raidNextPage, raidTotalPage > 1);
		NGUITools.SetActive(raidPrevPage, false);

		// Draws whatever BillboardInfo holds at this point, which can be data from an earlier
		// request, before asking the server for fresh game info and page 1.
		UpdateRaidTop();

        NetworkBillboard.AskGameInfo();
		NetworkBillboard.AskBillboard(raidCurPage);
	}

	/// <summary>
	/// Rebuilds the raid rows from BillboardInfo.billboardInfo. It hides every pooled row, shows or
	/// creates one row per entry up to itemPerPage, and then repositions the grid, centers on the
	/// player if asked, and updates the page buttons.
	/// </summary>
	public void UpdateRaidTop()
	{
        UpdateRaidTopSub();

        // The template is activated so that the copies made by AddChild come out active; it is
        // hidden again after the loop so it never shows up as a row.
        raidGridItem.SetActive(true);

		for (int i = 0; i < raidGridItems.Count; ++i)
			raidGridItems[i].SetActive(false);

		int inum = 0;
		for (int i = 0; i < BillboardInfo.billboardInfo.Count; ++i)
		{
			BillboardInfo info = BillboardInfo.billboardInfo[i];

			// Writes the player's current effective VIP level into the shared BillboardInfo entry,
			// so the row shows a live value instead of the one in the reply.
			if (info.name == SlgManager.GetMySelfName())
				info.vip = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();

			// inum is raised once per entry, so it always equals i here and the loop stops after
			// 10 entries.
			if (inum >= itemPerPage)
				break;

			inum++;

			GameObject go;
			// Row i of the pool is reused when it exists; otherwise a copy of the template is
			// added to the grid and kept in the pool for later refreshes.
			if (i < raidGridItems.Count)
			{
				raidGridItems[i].SetActive(true);
				go = raidGridItems[i];
			}
			else
			{
				go = NGUITools.AddChild(raidGrid.gameObject, raidGridItem, false);
				raidGridItems.Add(go);
			}

			// The row's click calls ShowLordInfo with this entry's uuid.
			UIButtonMessage buttonMsg = go.GetComponent<UIButtonMessage>();
			buttonMsg.functionName = "ShowLordInfo";
			buttonMsg.strParam = info.uuid;

			WalnutUiStructure gridItem = go.GetComponent<WalnutUiStructure>();
			if (gridItem != null)
			{
				UILabel rank = gridItem.GetObj<UILabel>("rank");
				UILabel name = gridItem.GetObj<UILabel>("name");
                UILabel vip = gridItem.GetObj<UILabel>("vip");
                UILabel contribution = gridItem.GetObj<UILabel>("contribution");
                UISprite head = gridItem.GetObj<UISprite>("head");

                GameObject gold = gridItem.GetObj<GameObject>("Gold");
                GameObject silver = gridItem.GetObj<GameObject>("Silver");
                GameObject copper = gridItem.GetObj<GameObject>("Copper");

                GameObject vipIcon = gridItem.GetObj<GameObject>("vipIcon");
                GameObject myselfFlag = gridItem.GetObj<GameObject>("myselfFlag");

                // Ranks 1 to 3 show a gold, silver or copper icon instead of the number; the rank
                // label is shown only from rank 4 on.
                NGUITools.SetActive(gold, info.rank == 1);
                NGUITools.SetActive(silver, info.rank == 2);
                NGUITools.SetActive(copper, info.rank == 3);

                NGUITools.SetActive(vipIcon, info.vip > 0);
				NGUITools.SetActive(rank.gameObject, info.rank > 3);

				// Zero padding makes name order follow rank order, for example "007_billboardinfo"
				// comes before "010_billboardinfo".
				go.name = string.Format("{0:D3}_billboardinfo", info.rank);
				rank.text = info.rank.ToString();
				name.text = info.name;
                vip.text = GlobalFunction.GetVipLevelStr(info.vip);
				contribution.text = info.score.ToString();

				GlobalFunction.ChangeSpriteAtlas(head, GlobalFunction.GetLordPotraitId(info.hero));

				// The player is matched by the lobby nickname here, while the VIP overwrite above
				// matches by SlgManager.GetMySelfName.
				bool visible = info.name.Equals(LobbyNetworkManager.playerInfo.GetNickName()); 
                NGUITools.SetActive(myselfFlag, visible); 
                
                if ( visible ) 
                    myTrans = go.transform;
			}
			else
			{
				// A row without a WalnutUiStructure cannot be filled, so it is hidden.
				go.SetActive(false);
			}
		}

		// The grid is repositioned and the panel reset before CenterMyself, so centering works on
		// the final row layout.
		raidGridItem.SetActive(false);

		raidGrid.repositionNow = true;
		raidDragPanel.ResetPosition();

        // The "no player" hint is shown only when the reply had no entries at all.
        NGUITools.SetActive( noPlayer, BillboardInfo.billboardInfo.Count == 0 );
        CenterMyself();
        OnPageChangeForRaid();
	}

	/// <summary>
	/// Fills the raid header through named WalnutUiStructure objects: the date range, an empty
	/// left-time label, the player's rank and raid count. Each label is filled only if it was
	/// found.
	/// </summary>
	private void UpdateRaidTopSub()
	{
		WalnutUiStructure wus = raidTop.GetComponent<WalnutUiStructure>();
		if (wus != null)
		{
			UILabel time = wus.GetObj<UILabel>("interval");
            UILabel leftTime = wus.GetObj<UILabel>("leftTime");
            UILabel myRank = wus.GetObj<UILabel>("myRank");
			UILabel myTimes = wus.GetObj<UILabel>("myTimes");

			if (time)
				time.text = BillboardInfo.startDate + "-" + BillboardInfo.endDate;

            if (leftTime)
                leftTime.text = string.Empty;

            if (myRank)
            {
                // The format string comes from the label's own LabelString language id, and the
                // rank or count is placed into it.
                int id = myRank.GetComponent<LabelString>().m_languageId;

                // A player with no entry on the board is shown as "500+" instead of a number.
                myRank.text = string.Format(Global.GetString(id), raidHaveMe ? raidMyRank.ToString() : "500+");
            }

			if (myTimes)
			{
                int id = myTimes.GetComponent<LabelString>().m_languageId;
				myTimes.text = string.Format(Global.GetString(id), BillboardInfo.myRaid);
			}

            // The "show me" button is shown only while the player appears on the board.
            if (raidShowMe)
                NGUITools.SetActive(raidShowMe, raidHaveMe);
		}
	}

    /// <summary>
    /// Writes the raid countdown from BillboardInfo.endTime minus the server time. With a day or
    /// more left it shows whole days, for example 93784 s gives 1 plus the day word. Otherwise it
    /// shows h:m:s, for example 3725 s gives "01:02:05".
    /// </summary>
    private void UpdateRaidLeftTime()
    {
        if(raidLeftTimeLabel)
        {
            int currentTime = (int)Global.GetCurServerTime();
            int leftTime = BillboardInfo.endTime - currentTime;

            // Once time is up the label is no longer updated; the board is reloaded once through
            // ShowRaidTop, guarded by canRefreshRaidTop.
            if(leftTime <= 0)
            {
                if(canRefreshRaidTop)
                {
                    canRefreshRaidTop = false;
                    ShowRaidTop();
                }
                return;
            }

            canRefreshRaidTop = true;
        
            string strFormat = Global.GetString(21092);
            string strDay = Global.GetString(400);

            int d = leftTime / (24 * 3600) ;
            if(d > 0)
            {
                raidLeftTimeLabel.text = string.Format(strFormat, d + strDay);
            }
            else
            {
                // This branch runs only below one day, so h stays under 24 and needs no modulo;
                // minutes and seconds take the remainders of 60.
                int h = leftTime / 3600;
                string hStr = h < 10 ? ("0" + h) : h.ToString();

                int m = (leftTime / 60) % 60;
                string mStr = m < 10 ? ("0" + m) : m.ToString();

                int s = leftTime % 60;
                string sStr = s < 10 ? ("0" + s) : s.ToString();

                string time = hStr + ":" + mStr + ":" + sStr;
                raidLeftTimeLabel.text = string.Format(strFormat, time);
            }
        }
    }

	private void NextPageForRaid()
	{
		// The page number moves before the reply arrives, and there is no bound check here. The
		// limit comes from the buttons shown by OnPageChangeForRaid and the check in OnRaidTopDrag.
		raidCurPage++;
		NetworkBillboard.AskBillboard(raidCurPage);
	}

	private void PrevPageForRaid()
	{
		// Same as the next page step: the page number moves before the request, and the lower
		// bound comes from the previous button's visibility and the check in OnRaidTopDrag.
		raidCurPage--;
		NetworkBillboard.AskBillboard(raidCurPage);
	}

	/// <summary>
	/// Next is shown while pages remain after the current one, for example it is hidden at page 3
	/// of 3; previous is shown only after page 1.
	/// </summary>
	private void OnPageChangeForRaid()
	{
		if (raidNextPage)
			NGUITools.SetActive(raidNextPage, raidTotalPage > raidCurPage);
		if (raidPrevPage)
			NGUITools.SetActive(raidPrevPage, raidCurPage > 1);
	}

	/// <summary>
	/// Does nothing when the player is not on the board. Otherwise it asks for the player's page
	/// with centering on, and the UpdateRaidTop that follows scrolls to the player's row.
	/// </summary>
	private void ShowMe()
	{
		if (raidHaveMe)
        {
            centerMySelf = true;
			NetworkBillboard.AskBillboard(raidMyPage);
        }
	}

    /// <summary>
    /// Runs only when a row was found and centering was asked for. Both are cleared, so one ShowMe
    /// centers only once.
    /// </summary>
    private void CenterMyself()
    {
        if ( myTrans != null && centerMySelf )
        {
            centerMySelf = false;
            UIPlayerAchievement.CenterAchievementItem(myTrans, raidDragPanel);
            myTrans = null;
        }
    }
		
    // nvn
    public void ShowNVNTop()
    {
        // Every NVN subpanel is hidden first. When NVN is unlocked the content is drawn later by
        // UpdateNVNTop after the world info request; otherwise a fixed message is shown with the
        // battle button hidden.
        SwitchInfoPanel(nvnTop);

        nvnSelectBtn.SetActive(false);
        nvnDesc.SetActive(false);
        nvnSelect.SetActive(false);
        nvnTopList.SetActive(false);

        bool isNvnUnLock = GlobalFunction.CheckNvNUnlock();
        if (isNvnUnLock)
        {
            NetworkNVN.SendNvnGainWorldInfo();
        }
        else
        {
            nvnDesc.SetActive(true);
            nvnBattleBtn.SetActive(false);
            nvnDescLabel.text = Global.GetString(4913);
        }
	}

    /// <summary>
    /// Scans the world map atlases of NVN type. It collects those at war and the war ids the player
    /// has joined, then picks what to show in this order: the joined war's list, a message with a
    /// battle button, an invalid-map message, and a no-NVN message.
    /// </summary>
    public void UpdateNVNTop()
    {
        joinNvNList.Clear();
        okMapList.Clear();
        bool hasNvn = false;
        bool isInvalidMap = false;
        okMapList = new List<MapAtlas>();

        foreach (var vMapAtlas in UIWorldMapManager.Active.m_mapAtlasList)
        {
            if (vMapAtlas.GetAtlasType() == MapAtlas.ATLAS_TYPE.WORLD_NVN)
            {
                if (vMapAtlas.state != MapAtlas.ATLAS_STATE.INVALID)
                {
                    hasNvn = true;
                }
                // A NOVALIDMAP atlas only sets the flag and is skipped, so it never enters
                // okMapList.
                if (vMapAtlas.state == MapAtlas.ATLAS_STATE.NOVALIDMAP)
                {
                    isInvalidMap = true;
                    continue;
                }
                else if (vMapAtlas.state == MapAtlas.ATLAS_STATE.WAR)
                {
                    okMapList.Add(vMapAtlas);
                    var mapAtlasId = vMapAtlas.id;
                    var state = NetworkNVN.serverNvnInfo.GetMapAtlasState(mapAtlasId);
                    var index = NetworkNVN.serverNvnInfo.GetMapAtlasWarIndex(mapAtlasId);
                    // The player counts as joined only for the war index the server reports for
                    // that atlas now.
                    var validIndex = LobbyNetworkManager.playerNvnInfo.IsInNvNAtlas(mapAtlasId, index);
                    if (validIndex)
                        joinNvNList.Add(mapAtlasId);
                }
            }
        }
        // If an NVN atlas exists but none is at war or NOVALIDMAP, no branch below runs and the
        // subpanels stay hidden as ShowNVNTop left them.
        if (joinNvNList.Count > 0)
        {
            ShowTopList(0);
        }
        else if (okMapList.Count > 0)
        {
            // The battle button is turned off and then on again, so it ends up visible here.
            nvnDesc.SetActive(true);
            nvnBattleBtn.SetActive(false);
            nvnDescLabel.text = Global.GetString(4911); ;
            nvnBattleBtn.SetActive(true);
        }
        else if (isInvalidMap)
        {
            nvnDesc.SetActive(true);
            nvnBattleBtn.SetActive(false);
            nvnDescLabel.text = Global.GetString(4913); ;
        }
        else if (hasNvn == false)
        {
            nvnDesc.SetActive(true);
            nvnBattleBtn.SetActive(false);
            nvnDescLabel.text = Global.GetString(4912); ;
        }
    }

    private void GotoWorldMap()
    {
		// Blocked with an alert while in self mode and every army is routed.
		if (SlgManager.IsInSelfMode() && SlgManager.CheckAllMyselfArmyRout())
		{
			//全军覆没，所有部队处于撤退状态，无法发起战斗!
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(999));
			return;
		}

        NwFoothold getFH = null;
        // The first foothold whose building kind is the portal kind is the one whose id opens the
        // world map.
        foreach (NwFoothold fh in SlgManager.GetFhData())
        {
            var build = TableManager.GetBuildingBaseByID(fh.m_currentBuildId);
            if (build.Kind == GameConst.PortalBuildingKind)
            {
                getFH = fh;
                break;
            }
        }
        // The SLG camera is turned off and the world map is set to NVN entry before the world map
        // UI is opened.
        SlgCameraControl.Active.DisableCamera();
        UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.NVN);
        GlobalFunction.GetUIManager().SetUIActive((int)getFH.m_id, 0, (int)UIInfo.UIWorldMap, true, true);
        
    }



    /// <summary>
    /// Entry point for button clicks that pass a string; text that is not a number is ignored.
    /// </summary>
    private void ShowTopList(string index)
    {
        int addres = 0;
        if (int.TryParse(index, out addres))
        {
            ShowTopList(addres);
        }
    }
    /// <summary>
    /// An index outside joinNvNList returns with nothing changed. Otherwise it records the war,
    /// hides the subpanels and asks for the player's force contribution list. The waiting overlay
    /// is hidden when the matching reply message arrives.
    /// </summary>
    private void ShowTopList(int index)
    {
        if (joinNvNList.Count <= index)
        {
            return;
        }
        curNVNIndex = index;

        nvnDesc.SetActive(false);
        nvnTopList.SetActive(false);

        nvnSelectBtn.SetActive(false);
        nvnSelect.SetActive(false);
        armyInfo.SetActive(false);

        int mapID = joinNvNList[index];
        
        int nvnIndex = NetworkNVN.serverNvnInfo.GetMapAtlasWarIndex(mapID);
        int curNvnForceIndex = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(mapID, nvnIndex);
        bool isInNvn = LobbyNetworkManager.playerNvnInfo.IsInNvNAtlas(mapID, nvnIndex);

        NetworkNVN.SendNvnGetForceContributePalm(mapID, nvnIndex, curNvnForceIndex);

        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NVN_GetForceContributePalmOk);



        // Both force checkboxes are colored against the player's own force in this war.
        UINVNInfoManager.SetNvnPalmForceNameColor(checkNvnForce1, 1, curNvnForceIndex);
        UINVNInfoManager.SetNvnPalmForceNameColor(checkNvnForce2, 2, curNvnForceIndex);
    }

    /// <summary>
    /// Stores the whole reply, filters it to npcForceIndex and sorts the result, then fills the
    /// fixed rank rows in order and fills the rows that are left with "-". For example 3 entries
    /// and 10 rows fill rows 0 to 2 and put dashes in rows 3 to 9.
    /// </summary>
    public void UpdateNVNTopList(int npcForceIndex, List<NwNvnPalmData> dataList)
    {
        totalTopDataList = dataList;
        List<NwNvnPalmData> ForceList = UINVNInfoManager.ProcessDataListByForceId(npcForceIndex, dataList);
        UINVNInfoManager.SortNvnPalmListByCredits(ForceList);
        // Without a valid selected war the method stops here, but the full list has already been
        // stored for ShowForcePalm.
        if (joinNvNList.Count <= curNVNIndex)
        {
            return;
        }
        nvnTopList.SetActive(true);
        nvnSelectBtn.SetActive(true);

        topDataList = ForceList;
        int i = 0;

        // The war index, the kill count and the player's force are all read for the selected
        // atlas, and the force icon comes from the map template's force at that index.
        int nvnIndex = NetworkNVN.serverNvnInfo.GetMapAtlasWarIndex(joinNvNList[curNVNIndex]);
        int killCount = LobbyNetworkManager.playerNvnInfo.GetEveryNvnKillArmy(joinNvNList[curNVNIndex], nvnIndex);
        int curNvnForceIndex = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(joinNvNList[curNVNIndex], nvnIndex);
        int mapId = NetworkNVN.serverNvnInfo.GetMapAtlasMapId(joinNvNList[curNVNIndex]);

        Tab_MapTemplet templet = TableManager.GetMapTempletByID(TableManager.GetMapByID(mapId).MapTempletID);
        Tab_NPCForce force = TableManager.GetNPCForceByID(templet.GetForcesbyIndex(curNvnForceIndex));
        GlobalFunction.ChangeSpriteAtlas(forceIcon, force.SelectIcon);

        for ( ; i < ForceList.Count; ++i)
        {
            if (ForceList[i].m_nickName == SlgManager.GetMySelfName())
            {
                // Writes the player's current effective VIP level into the entry so the row shows
                // the live value.
                ForceList[i].m_vipId = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            }
            // i is never negative here, so this check only stops at the number of rows; entries
            // beyond the last row are not drawn.
            if (  i >= 0 && i < contributionRank.Count )
            {
                GameObject trans = contributionRank[i];

				(trans.transform.FindChild("Contribution/Label")).GetComponent<UILabel>().text = ForceList[i].m_ContibuteNum.ToString();
				(trans.transform.FindChild("Level/Label")).GetComponent<UILabel>().text = ForceList[i].m_LordLevel.ToString();
				UILabel name = (trans.transform.FindChild("Name/Label")).GetComponent<UILabel>();
				name.text = ForceList[i].m_nickName;
                name.color = UINVNInfoManager.GetNameColorByForce(ForceList[i].m_forceId, curNvnForceIndex);
				(trans.transform.FindChild("VIP/Label")).GetComponent<UILabel>().text = GlobalFunction.GetVipLevelStr(ForceList[i].m_vipId);

				GameObject nameBg = (trans.transform.FindChild("Head")).gameObject;

				UISprite heroIcon = (trans.transform.FindChild("Head/Icon")).GetComponent<UISprite>();

                NGUITools.SetActive(nameBg, true);	//from nameBg, for rank column, so here nameBg actually means "rank column"
				GlobalFunction.ChangeSpriteAtlas(heroIcon, SlgManager.GetPlayerHeadIcon(ForceList[i].m_heroID));
                heroIcon.gameObject.SetActive(true);
                if (SlgManager.GetMySelfName() == ForceList[i].m_nickName)
                {
                    (trans.transform.FindChild("MyselfTag")).gameObject.SetActive(true);
                }
                else
                {
                    (trans.transform.FindChild("MyselfTag")).gameObject.SetActive(false);
                }

                bool isVIP = (ForceList[i].m_vipId > 0);
                (trans.transform.FindChild("VIP/VIP_Icon")).gameObject.SetActive(isVIP);

                // The row index goes into strParam so that OnClickTopInfo can find the entry in
                // topDataList.
                UIButtonMessage clickEvent = (trans.transform.FindChild("Rank/Button")).GetComponent<UIButtonMessage>();
                clickEvent.functionName = "OnClickTopInfo";
                clickEvent.strParam = i.ToString();
			}
		}
        // Goes on from where the filled rows ended; when there are as many entries as rows, or
        // more, this loop does nothing.
        for (; i < contributionRank.Count; ++i)
        {
            GameObject trans = contributionRank[i];
            (trans.transform.FindChild("Contribution/Label")).GetComponent<UILabel>().text = "-";
            (trans.transform.FindChild("Level/Label")).GetComponent<UILabel>().text = "-";
            UILabel name = (trans.transform.FindChild("Name/Label")).GetComponent<UILabel>();
            name.text = "-";
            name.color = Color.white;
            (trans.transform.FindChild("VIP/Label")).GetComponent<UILabel>().text = "-";
            (trans.transform.FindChild("Head/Icon")).gameObject.SetActive(false);

            (trans.transform.FindChild("MyselfTag")).gameObject.SetActive(false);

            (trans.transform.FindChild("VIP/VIP_Icon")).gameObject.SetActive(false);

            // Dash rows also get an index, but it is not below topDataList.Count, so
            // OnClickTopInfo ignores clicks on them.
            UIButtonMessage clickEvent = (trans.transform.FindChild("Rank/Button")).GetComponent<UIButtonMessage>();
            clickEvent.functionName = "OnClickTopInfo";
            clickEvent.strParam = i.ToString();
        }

        // The player's rank is taken from the full list filtered by the player's own force, not
        // the force on view.
        SetMyRankText(totalTopDataList, curNvnForceIndex);

        myContribute.text = killCount.ToString();

        NVNName.text = Global.GetString(TableManager.GetMapAtlasByID(joinNvNList[curNVNIndex]).Name);
        nvnTopListGrid.repositionNow = true;
        nvnTopListDragPanel.ResetPosition();
    }

    /// <summary>
    /// Sets rank to the player's position plus one in the list returned by
    /// ProcessDataListByForceId. This method does not sort that list itself.
    /// </summary>
    private void SetMyRankText(List<NwNvnPalmData> dataList ,int myForceIndex)
    {

        List<NwNvnPalmData> ForceList = UINVNInfoManager.ProcessDataListByForceId(myForceIndex, dataList);
        int rank = 0;
        int i = 0;
        int MyTotalContribution = 0;
        for (; i < ForceList.Count; ++i)
        {
            // The value is overwritten on every pass, so after the loop it holds the last entry's
            // contribution.
            MyTotalContribution = ForceList[i].m_ContibuteNum;
            if (SlgManager.GetMySelfName() == ForceList[i].m_nickName)
            {
                rank = i + 1;
            }

        }


        int nvnIndex = NetworkNVN.serverNvnInfo.GetMapAtlasWarIndex(joinNvNList[curNVNIndex]);
        int killCount = LobbyNetworkManager.playerNvnInfo.GetEveryNvnKillArmy(joinNvNList[curNVNIndex], nvnIndex);

        // With no match but kills recorded, the rank is worked out from the last contribution. For
        // example last 50 and 20 kills give 10 * (50 + 1 - 20) = 310.
        if (rank == 0 && killCount > 0)
        {
            rank = 10 * (MyTotalContribution + 1 - killCount);
        }

        // Zero or negative results show "0", for example last 50 and 60 kills give -90.
        if (rank > 0)
        { 
            myRank.text = rank.ToString();
        }
        else
        {
            myRank.text = "0";
        }

    }

    /// <summary>
    /// Shows the war picker. It copies the grid's first child until there is one item per joined
    /// war, labels each with the atlas name and its index, and hides the extra items. The grid
    /// needs at least one child to copy from.
    /// </summary>
    private void ShowNVNList()
    {
        nvnSelect.SetActive(true);
        if (nvnItemGrid.transform.childCount < joinNvNList.Count)
        {
            // The shortfall is taken once before the loop, so exactly that many copies are added.
            // Example: 1 child and 4 maps adds 3.
            int addCount = joinNvNList.Count - nvnItemGrid.transform.childCount;
            for (int i = 0; i < addCount; i++)
            {
                NGUITools.AddChild(nvnItemGrid.gameObject, nvnItemGrid.transform.GetChild(0).gameObject, false);
            }
        }
        for (int i = 0; i < nvnItemGrid.transform.childCount; ++i)
        {
            GameObject nvnChoose = nvnItemGrid.transform.GetChild(i).gameObject;
            if (i < joinNvNList.Count)
            {
                int mapId = joinNvNList[i];
                var mapAtlas = TableManager.GetMapAtlasByID(mapId);
                nvnChoose.SetActive(true);

                nvnChoose.transform.FindChild("Button").GetComponent<UIButtonMessage>().strParam = i.ToString();
                nvnChoose.transform.FindChild("NVNName_Label").GetComponent<UILabel>().text = Global.GetString(mapAtlas.Name);
            }
            else
            {
                nvnChoose.SetActive(false);
            }
        }
    }

    //点击玩家头上显示UIHeroInfo界面
    private void OnClickTopInfo(string param)
    {
        // int.Parse throws on text that is not a number; an index outside topDataList is ignored.
        int index = int.Parse(param);
        if (topDataList.Count > index)
        {
            NwNvnPalmData target = topDataList[index];
            GlobalFunction.ShowLordInfo(target.m_uuid);
            return;
        }
    }
    /// <param name="param">0表示全局玩家，1表示蛮族，2表示帝国</param>
    private void ShowForcePalm(string param)
    {
        // A null or empty value is only logged. It then matches no case and falls to force 0, like
        // any other unknown value.
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("wrong param");
        }
        int forceIndex = 0;
        switch (param)
        { 
            
            case "0":
                forceIndex = 0;
                break;
            case "1":
            case "2":
                forceIndex = int.Parse(param);
                break;
            default:
                break;
        }
        // Filters the stored reply again without a new request.
        UpdateNVNTopList(forceIndex, totalTopDataList);
    }

    /// <summary>
    /// Fills the army popup from one palm entry. The power shown is the sum of the three army fight
    /// values.
    /// </summary>
    private void ShowArmyInfo(NwNvnPalmData data)
    {
        armyInfo.SetActive(true);
        WalnutUiStructure wus = armyInfo.GetComponent<WalnutUiStructure>();
        UILabel title = wus.GetObj<UILabel>("title");
        UISprite heroIcon = wus.GetObj<UISprite>("heroIcon");
        UILabel lordName = wus.GetObj<UILabel>("lordName");
        UILabel lordLevel = wus.GetObj<UILabel>("lordLevel");
        UILabel power = wus.GetObj<UILabel>("power");
        GameObject army1 = wus.GetObj<GameObject>("army1");
        GameObject army2 = wus.GetObj<GameObject>("army2");
        GameObject army3 = wus.GetObj<GameObject>("army3");

        GlobalFunction.ChangeSpriteAtlas(heroIcon, SlgManager.GetPlayerHeadIcon(data.m_heroID));

        title.text= GlobalFunction.GetVipLevelStr(data.m_vipId);
        lordName.text = data.m_nickName.ToString();
        lordLevel.text = data.m_LordLevel.ToString();
        power.text = (data.m_army1_fight + data.m_army2_fight + data.m_army3_fight).ToString();

        AddArmyInfo(data.m_army1_id1, data.m_army1_id2, army1, data.m_army1_mode1, data.m_army1_mode2);
        AddArmyInfo(data.m_army2_id1, data.m_army2_id2, army2, data.m_army2_mode1, data.m_army2_mode2);
        AddArmyInfo(data.m_army3_id1, data.m_army3_id2, army3, data.m_army3_mode1, data.m_army3_mode2);
    }

    /// <summary>
    /// Shows Info_1 when either unit id is positive, and otherwise the empty Info_2 placeholder.
    /// Each soldier slot is hidden when its unit id has no attribute row.
    /// </summary>
    private void AddArmyInfo(int unit1, int unit2, GameObject armyInfoObj, int prefab1, int prefab2)
    {
        GameObject info = armyInfoObj.transform.FindChild("Info_1").gameObject;
        GameObject empInfo = armyInfoObj.transform.FindChild("Info_2").gameObject;

        if (unit1 > 0 || unit2 > 0)
        {
            info.SetActive(true);
            empInfo.SetActive(false);

            GameObject army1 = info.transform.FindChild("Soldier_1").gameObject;
            GameObject army2 = info.transform.FindChild("Soldier_2").gameObject;

            UISprite sprite1 = info.transform.FindChild("Soldier_1/Icon_Army1").GetComponent<UISprite>();
            UISprite sprite2 = info.transform.FindChild("Soldier_2/Icon_Army2").GetComponent<UISprite>();

            UILabel name1 = info.transform.FindChild("Soldier_1/Label_Amry1_Name").GetComponent<UILabel>();
            UILabel name2 = info.transform.FindChild("Soldier_2/Label_Amry2_Name").GetComponent<UILabel>();

            UILabel lv1 = info.transform.FindChild("Soldier_1/Label_Amry1_Lv").GetComponent<UILabel>();
            UILabel lv2 = info.transform.FindChild("Soldier_2/Label_Amry2_Lv").GetComponent<UILabel>();

            Tab_UnitAttribute unitAttr1 = TableManager.GetUnitAttributeByID(unit1);
            Tab_UnitAttribute unitAttr2 = TableManager.GetUnitAttributeByID(unit2);

            if (unitAttr1 != null)
            {
                army1.SetActive(true);

                // A positive prefab id replaces the unit's own prefab for the portrait and the
                // name.
                if (prefab1 > 0)
                {
                    Tab_ActorPrefab actorPrefab1 = TableManager.GetActorPrefabByID(prefab1);
                    GlobalFunction.ChangeSpriteAtlas(sprite1, actorPrefab1.Portrait);
                    name1.text = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(prefab1));
                }
                else
                {
                    Tab_ActorPrefab actorPrefab1 = TableManager.GetActorPrefabByID(unitAttr1.Prefab);
                    GlobalFunction.ChangeSpriteAtlas(sprite1, actorPrefab1.Portrait);
                    name1.text = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(unitAttr1.Prefab));
                }

                // The level format string is read from the label's own LabelString.
                lv1.text = string.Format(LabelString.GetString(lv1), unitAttr1.Level);
            }
            else
            {
                army1.SetActive(false);
            }

            if (unitAttr2 != null)
            {
                army2.SetActive(true);

                if (prefab2 > 0)
                {
                    Tab_ActorPrefab actorPrefab2 = TableManager.GetActorPrefabByID(prefab2);
                    GlobalFunction.ChangeSpriteAtlas(sprite2, actorPrefab2.Portrait);
                    name2.text = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(prefab2));
                }
                else
                {
                    Tab_ActorPrefab actorPrefab2 = TableManager.GetActorPrefabByID(unitAttr2.Prefab);
                    GlobalFunction.ChangeSpriteAtlas(sprite2, actorPrefab2.Portrait);
                    name2.text = GlobalFunction.GetPrefabNameWithColor(TableManager.GetActorPrefabByID(unitAttr2.Prefab));
                }

                lv2.text = string.Format(LabelString.GetString(lv2), unitAttr2.Level);
            }
            else
            {
                army2.SetActive(false);
            }

            // The grid is repositioned because hiding one soldier slot changes the layout.
            info.GetComponent<UIGrid>().repositionNow = true;
        }
        else
        {
            info.SetActive(false);
            empInfo.SetActive(true);
        }
    }

    private void OnCloseArmyInfo()
    {
        armyInfo.SetActive(false);
    }

	/// <summary>
	/// Turns a horizontal drag into a page turn. More than 50 px to the left goes to the next page,
	/// more than 50 px to the right to the previous one, and both stay within 1 to raidTotalPage.
	/// For example x = -80 on page 2 of 3 opens page 3.
	/// </summary>
	private void OnRaidTopDrag(object offset)
	{
		Vector2 pos = (Vector2)offset;

		int pixel = (int)pos.x;

		if (pixel < -50)
        {
			if (raidCurPage < raidTotalPage)
				NextPageForRaid();
        }
		else if (pixel > 50)
        {
			if (raidCurPage > 1)
				PrevPageForRaid();
        }
	}

	// for fame
	private void ShowFameTop()
	{
		// A type chosen earlier is kept; only the first visit falls back to Raid. As with raid,
		// the old data is drawn before page 1 is requested.
		SwitchInfoPanel(fameTop);
        if(fameType == BillboardFameType.None)
        {
           fameType = BillboardFameType.Raid;
        }

		fameCurPage = 1;

		NGUITools.SetActive(fameNextPage, fameTotalPage > 1);
		NGUITools.SetActive(famePrevPage, false);
		UpdateFameTop();

		NetworkBillboard.AskBillboardFame(1, (int)fameType);
	}

	/// <summary>
	/// Rebuilds the fame rows from BillboardFameInfo with the same row pool as the raid view, but
	/// every entry is drawn with no per-page cap.
	/// </summary>
	public void UpdateFameTop()
	{
		fameGridItem.SetActive(true);

		for (int i = 0; i < fameGridItems.Count; ++i)
			fameGridItems[i].SetActive(false);

		for (int i = 0; i < BillboardFameInfo.billboardFameInfo.Count; ++i)
		{
			BillboardFameInfo info = BillboardFameInfo.billboardFameInfo[i];

			GameObject go;
			if (i < fameGridItems.Count)
			{
				fameGridItems[i].SetActive(true);
				go = fameGridItems[i];
			}
			else
			{
				go = NGUITools.AddChild(fameGrid.gameObject, fameGridItem, false);
				fameGridItems.Add(go);
			}

			// Rows are named after the template plus a zero-padded index, for example index 3
			// gives the suffix "_003".
			go.name = string.Format("{0}_{1:D3}",fameGridItem.name,i);

			UIButtonMessage buttonMsg = go.GetComponent<UIButtonMessage>();
			buttonMsg.functionName = "ShowLordInfo";
			buttonMsg.strParam = info.uuid;

			WalnutUiStructure gridItem = go.GetComponent<WalnutUiStructure>();
			if (gridItem != null)
			{
				UILabel dateLabel = gridItem.GetObj<UILabel>("date");
				UILabel nameLabel = gridItem.GetObj<UILabel>("name");
				GameObject background = gridItem.GetObj<GameObject>("BG");
                GameObject noVipTag = gridItem.GetObj<GameObject>("noVip");
                GameObject vipTag = gridItem.GetObj<GameObject>("vipObj");
                UILabel vipLabel = gridItem.GetObj<UILabel>("vipLabel");
				if ((bool)dateLabel)
					dateLabel.text = info.endTime;
				if ((bool)nameLabel)
					nameLabel.text = info.name;
                // The background is shown only on even rows, so rows alternate.
                if ((bool)background)
                    background.SetActive(i % 2 == 0);
                if(info.vipLevel > 0)
                {
                    if ((bool)noVipTag)
                        noVipTag.SetActive(false);
                    if ((bool)vipTag)
                        vipTag.SetActive(true);
                    if ((bool)vipLabel)
                        vipLabel.text = GlobalFunction.GetVipLevelStr(info.vipLevel);
                }
                else
                {
                    if ((bool)noVipTag)
                        noVipTag.SetActive(true);
                    if ((bool)vipTag)
                        vipTag.SetActive(false);
                }
			}
			else
			{
				go.SetActive(false);
			}
		}
        fameGridItem.SetActive(false);
        fameGrid.repositionNow = true;
        fameDragPanel.ResetPosition();

		// noPlayer is shared with the raid view, so it is forced off here.
		NGUITools.SetActive( noPlayer, false );
        OnPageChangeForFame();
        UpdateFameDesc(fameType);

	}

	private void NextPageForFame()
	{
		fameCurPage++;
		NetworkBillboard.AskBillboardFame(fameCurPage, (int)fameType);
	}

	private void PrevPageForFame()
	{
		fameCurPage--;
		NetworkBillboard.AskBillboardFame(fameCurPage, (int)fameType);
	}

	private void OnPageChangeForFame()
	{
		NGUITools.SetActive(fameNextPage, fameTotalPage > fameCurPage);
		NGUITools.SetActive(famePrevPage, fameCurPage > 1);
	}

	/// <summary>
	/// Moves through Raid, NVN, ExtraEnemy and back to Raid, with None counting as before Raid. It
	/// then asks for page 1 of the new type.
	/// </summary>
	private void ChangeFameType()
	{
        if(BillboardFameType.None == fameType)
        {
            fameType = BillboardFameType.Raid;
        }
        else if(BillboardFameType.Raid == fameType)
        {
            fameType = BillboardFameType.NVN;
        }
        else if(BillboardFameType.NVN == fameType)
        {
            fameType = BillboardFameType.ExtraEnemy;
        }
        else if (BillboardFameType.ExtraEnemy == fameType)
        {
            fameType = BillboardFameType.Raid;
        }
        
        NetworkBillboard.AskBillboardFame(1, (int)fameType);
    }
	
    //名人堂布局变更 剥离外显desc为单控件
	private void UpdateFameDesc(BillboardFameType fameType)
    {
        // Each type shows its own description plus the button text of the next type in the
        // ChangeFameType cycle: Raid pairs with the NVN button, NVN with the ExtraEnemy button,
        // ExtraEnemy with the Raid button. None hides all six.
        fameRaidDesc.SetActive(fameType == BillboardFameType.Raid);
        fameNVNButtonDesc.SetActive(fameType == BillboardFameType.Raid);

        fameNVNDesc.SetActive(fameType == BillboardFameType.NVN);
        fameExtraEnemyButtonDesc.SetActive(fameType == BillboardFameType.NVN);

        fameExtraEnemyDesc.SetActive(fameType == BillboardFameType.ExtraEnemy);
        fameRaidButtonDesc.SetActive(fameType == BillboardFameType.ExtraEnemy);
    }

	// for ladder
	private int GetStartRankNum()
	{
		// The ladder page is zero-based, so page 0 starts at rank 1 and page 3 at rank 31.
		return (curLadderPage * itemPerPage + 1);
	}

	private void ShowLadderTop()
	{
		// The ladder container is switched on only in RefreshLadderTop, once the reply arrives.
		SendLadderTopRefresh(0);
	}

	/// <summary>
	/// Shows the ladder view and fills it from the reply. Next is hidden from page 9, so at most
	/// ten pages (ranks 1 to 100) can be reached. AddCopyChild uses the grid's first child as the
	/// template and calls UpdateTopItem for each entry.
	/// </summary>
	public void RefreshLadderTop(List<ServerLadderData> _topList)
	{
		SwitchInfoPanel(ladderTop);
		topList = _topList;

		WalnutUiStructure wus = ladderTop.GetComponent<WalnutUiStructure>();
		UILabel myRank = wus.GetObj<UILabel>("myRank");
		UIGrid topGrid = wus.GetObj<UIGrid>("topGrid");
		GameObject preBtn = wus.GetObj<GameObject>("preBtn");
		GameObject nxtBtn = wus.GetObj<GameObject>("nxtBtn");
		UILabel myWinRate = wus.GetObj<UILabel>("myTimes");

		myRank.text = string.Format(LabelString.GetString(myRank), LobbyNetworkManager.playerLadder.rank.ToString());
		preBtn.SetActive(curLadderPage > 0);
		nxtBtn.SetActive(curLadderPage < 9);

		GlobalFunction.AddCopyChild<ServerLadderData>(topGrid.gameObject, topGrid.transform.GetChild(0).gameObject, topList, UpdateTopItem);
		topGrid.repositionNow = true;
		topGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		myWinRate.text = string.Format(LabelString.GetString(myWinRate), LobbyNetworkManager.playerLadder.GetWinRateStr());
	}

	private void UpdateTopItem(GameObject go, ServerLadderData sld)
	{
		WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
		UILabel rankLabel = wus.GetObj<UILabel>("rankLabel");
		GameObject rank1Icon = wus.GetObj<GameObject>("rank1Icon");
		GameObject rank2Icon = wus.GetObj<GameObject>("rank2Icon");
		GameObject rank3Icon = wus.GetObj<GameObject>("rank3Icon");
		UISprite icon = wus.GetObj<UISprite>("icon");
		GameObject vipIcon = wus.GetObj<GameObject>("vipIcon");
		GameObject vipLabel = wus.GetObj<GameObject>("vipLabel");
		GameObject playerName = wus.GetObj<GameObject>("playerName");
		GameObject power = wus.GetObj<GameObject>("power");
		GameObject myself = wus.GetObj<GameObject>("myself");

		// The row's "myself" tag is shown when the entry's name matches the lobby nickname.
		myself.SetActive(sld.playerName == LobbyNetworkManager.playerInfo.GetNickName());
		rankLabel.text = sld.rank.ToString();
		// As in the raid view, ranks 1 to 3 use icons and the number is shown only from rank 4 on.
		rankLabel.gameObject.SetActive(sld.rank > 3);
		rank1Icon.SetActive(sld.rank == 1);
		rank2Icon.SetActive(sld.rank == 2);
		rank3Icon.SetActive(sld.rank == 3);
		GlobalFunction.ChangeSpriteAtlas(icon, sld.GetPortraitId());
		vipIcon.SetActive(sld.vipLv > 0);
		vipLabel.GetComponent<UILabel>().text = GlobalFunction.GetVipTitleStr(sld.vipLv);
		playerName.GetComponent<UILabel>().text = sld.playerName;
		power.GetComponent<UILabel>().text = sld.GetPower().ToString();
		// The rank goes into strParam so OnLadderTopPlayerInfo can find the row in topList.
		go.GetComponent<UIButtonMessage>().strParam = sld.rank.ToString();
	}

	private void UpdateTopItemHero(GameObject go, NwHero hero)
	{
		// Fills a hero cell with its portrait and its level, formatted with a fixed string id.
		WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
		UISprite icon = wus.GetObj<UISprite>("icon");
		UILabel lv = wus.GetObj<UILabel>("lv");
		GlobalFunction.ChangeSpriteAtlas(icon, hero.PortraitId);
		lv.text = string.Format(Global.GetString(20947), hero.GetHeroLevel());
	}

	private void SendLadderTopRefresh(int page)
	{
		// The page is stored before the request so GetStartRankNum and the page buttons use it.
		// The waiting overlay is hidden when the ladder billboard reply arrives.
		curLadderPage = page;
		NetworkLadder.SendLadderBillboard(GetStartRankNum());
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
		UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_BillBoard);
	}

	private void OnLadderTopPrePage()
	{
		if (curLadderPage > 0)
		{
			// Pre-decrement passes the new page, for example page 3 moves to 2 and asks from rank
			// 21; the call then stores the same value again.
			SendLadderTopRefresh(--curLadderPage);
		}
	}

	private void OnLadderTopNxtPage()
	{
		// The limit of 9 matches the next button hidden in RefreshLadderTop.
		if (curLadderPage < 9)
		{
			SendLadderTopRefresh(++curLadderPage);
		}
	}

	private void OnLadderTopPlayerInfo(string _rank)
	{
		// Linear search of the current page by rank. The hero info UI is opened first and filled
		// only if it is active afterwards; an unknown rank does nothing.
		int rank = int.Parse(_rank);

		foreach (var item in topList)
		{
            if (item.rank == rank)
			{
				ServerLadderData heroListItem = item;

                GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIHeroInfo, false, true);
				if (null != UIHeroInfo.Active && UIHeroInfo.Active.gameObject.activeInHierarchy)
				{
					UIHeroInfo.canAttack = false;
					UIHeroInfo.Active.ShowServerLadderInfo(heroListItem);
				}
                break;
			}
		}
	}

    /// <summary>
    /// Returns false while the billboard is active in the hierarchy, and true when there is no
    /// instance or it is hidden.
    /// </summary>
    public static bool CanShowChannel()
    {
        if (Inst && Inst.gameObject.activeInHierarchy)
        {
            return false;
        }
        return true;
    }
}
