/*
 * Runs a mission panel that lists task table rows from the player's open, waiting-to-collect and
 * done missions, and shows details, rewards and progress for the selected row. UpdateMissionUI
 * rebuilds the list in a fixed order: BuildItemList, then CollectAllChildren to pool the grid
 * children, then filling one slot per task, then hiding leftover slots. The first row filled
 * becomes currentSelect. SelectItem then calls UpdateMissionInfo, which ends in SetDailyMission.
 * The static dailyMissionType set there is what OnDailyMission later reads to send the player to
 * the matching game screen through the static helpers below.
 */
using System.Collections.Generic;
using UnityEngine;

using VelbeRio.Table;

/// <summary>
/// Only one live instance is kept in Inst. Awake destroys any later copy, and ReleaseMemory clears
/// the reference so that a new instance can register.
/// </summary>
public class UIPlayerMission : UIControl
{
	/// <summary>
	/// Set by the first Awake and cleared by ReleaseMemory. The static helpers in this class work
	/// without it.
	/// </summary>
	public static UIPlayerMission Inst;

	public GameObject missionDone;

	public UILabel missionTitle;

	public UILabel missionDescription;

	public UISlider missionProgress;

	public UILabel missionProgressLabel;

	public UILabel missionProgressDesc;

	public UIGrid missionItemGrid;

	/// <summary>
	/// Template for list rows. Awake renames it "001" and deactivates it, and GetEmptySlot clones
	/// it under the grid when no pooled child is left.
	/// </summary>
	public UIPlayerMissionItem missionItemPrefab;

	public static Dictionary<int, UIPlayerMissionItem> missionItemList = new Dictionary<int, UIPlayerMissionItem>();

	public GameObject missionReminder;

	public UILabel missionReminderText;

    public GameObject dailyMissionReminder;

    public UILabel dailyMissionReminderText;

	/// <summary>
	/// Confirmation popup. ReceiveMission shows it when CheckReward finds a resource reward that
	/// would pass its cap, and InitUIData and ReceiveMissionForce hide it.
	/// </summary>
	public UIPlayerMissionReminder reminder;

	/// <summary>
	/// Detail-panel reward slots. ShowAward writes award 0 into reward1 and every later award into
	/// reward2, and ShowRewardTip chooses between them by the index before the '|' in its
	/// parameter.
	/// </summary>
	public UIPlayerMissionReward reward1;

	public UIPlayerMissionReward reward2;

	/// <summary>
	/// Task ids to list, rebuilt and sorted by BuildItemList and then consumed in that order by
	/// UpdateMissionUI.
	/// </summary>
	private List<int> itemList = new List<int>();

	/// <summary>
	/// Pool of grid children that can be reused during one UpdateMissionUI pass. CollectAllChildren
	/// fills it sorted by name, GetEmptySlot takes from the front, and UnActiveUnUsedChild hides
	/// whatever is left.
	/// </summary>
	private List<GameObject> canUsedChild = new List<GameObject>();

	/// <summary>
	/// Row whose task fills the detail panel. It is null from the start of a rebuild until the
	/// first row is filled. UpdateMissionInfo dereferences it without a null test, so it must be
	/// set before that call.
	/// </summary>
	private UIPlayerMissionItem currentSelect;

	/// <summary>
	/// Panel-level state markers for the selected row. The private SelectItem shows getReward while
	/// the reward waits to be collected, shows compeleted and winFlag once it is collected, and
	/// shows doing in every other case.
	/// </summary>
	public GameObject	getReward;
	public GameObject	compeleted;
	public GameObject	doing;
	public GameObject	winFlag;
	
	public GameObject	normalBg;
	public GameObject	dailyBg;

	/// <summary>
	/// Go button for daily tasks. SetDailyMission makes it visible only for a recognized daily type
	/// whose task is not yet finished.
	/// </summary>
	public UIButtonMessage dailyGo;

    /// <summary>
    /// These numbers are matched against task close data. SetDailyMission reads 1, 4 and 5 from the
    /// first close parameter, while values of 18 and up come from CloseCondition itself. None marks
    /// that there is no screen to route to.
    /// </summary>
    public enum DailyMissionType
    {
        None = 0,
        Raid = 1,
        Nvn = 4,
        Pve = 5,
        DailyAncientTower = 18,
        DailySkillUpgrade = 19,
        DailyEquipStrengthen = 20,
        DailyEquipRefine = 21,
        DailyGacha = 22,
        DailyBuildingLevelNum = 23,
        DailyHeroLevelNum = 24,
        DailyArmyLevelNum = 25,
        DailyConsumeItem = 26,
        DailyResources = 27,
        DailyGiveCommandPoint = 28,
        DailyMission = 29,
        DailyGift = 30,
        DailyConsumeCommandPoint = 31,
        DailyBossRush = 37,
        DailyHeroProperty = 38,
        DailyLadder = 39,
    }

    /// <summary>
    /// Written by SetDailyMission for the selected row and read by OnDailyMission. InitUIData
    /// resets it to None. Rows that are not daily leave it unchanged, so it can keep the value from
    /// an earlier selection.
    /// </summary>
    public static DailyMissionType dailyMissionType = DailyMissionType.None;

	/// <summary>
	/// Tab switch read by IsContinueSomeMission. When true, only Type 1 tasks are listed; when
	/// false, every other type is listed.
	/// </summary>
	public bool isShowDailyMission = false;

	/// <summary>
	/// Set to true by InitUIData once the list has been built.
	/// </summary>
	public bool isShowing = false;

    /// <summary>
    /// Maps a resource type to the string id that CheckReward passes to Global.GetString as its
    /// over-cap warning text. Only these five resource types have an entry, so a Resource award
    /// with any other id throws KeyNotFoundException at the lookup.
    /// </summary>
    private Dictionary<int, int> resourceWarningDic = new Dictionary<int, int>()
    {
        {(int)PlayerRes.RES_TYPE.GOLD, 4550},
        {(int)PlayerRes.RES_TYPE.WOOD, 4551},
        {(int)PlayerRes.RES_TYPE.METAL, 4552},
        {(int)PlayerRes.RES_TYPE.EXP, 4553},
        {(int)PlayerRes.RES_TYPE.SOLDIER, 4554}
    };

    /// <summary>
    /// Clears the singleton, so the next Awake registers a new instance instead of destroying it as
    /// a duplicate.
    /// </summary>
    public override void ReleaseMemory()
    {
        Inst = null;
    }
    
	/// <summary>
	/// Keeps only the first instance. A duplicate destroys its own GameObject and returns before it
	/// can touch the shared prefab.
	/// </summary>
	private void Awake()
	{
		if (Inst == null)
		{
			Inst = this;
		}

		if (Inst != this)
		{
			Destroy(this.gameObject);
			return;
		}

		// The template gets the same three-digit name pattern that GetEmptySlot gives clones, so
		// the name sort in CollectAllChildren and the grid sort stay consistent. Deactivating it
		// keeps the template itself hidden.
		missionItemPrefab.name = string.Format("{0:D3}", 1);
		NGUITools.SetActive(missionItemPrefab.gameObject, false);
	}

    /// <summary>
    /// Entry point when the panel opens. It resets routing state and the selection, hides the
    /// reminder, rebuilds the list, and only then records the open missions.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        dailyMissionType = DailyMissionType.None;
		base.InitUIData(fhId, dbIndex);
		
		// Cleared before the rebuild so that the first row filled becomes the selection.
		// UpdateMissionUI also clears it itself.
		currentSelect = null;

		NGUITools.SetActive(reminder.gameObject, false);
        UpdateMissionUI();
		
		isShowing = true;
		notShowPortalTip = false;
		
		// Taken after the rebuild. The new List copies the current open ids, so later changes to
		// open do not alter lastOpen.
		LobbyNetworkManager.playerMission.lastOpen = new List<int>(LobbyNetworkManager.playerMission.open);
    }

    /// <summary>
    /// Shows winFlag and plays its animation forward. The rebuild happens only when the animation
    /// finishes, through the ActiveAnimation overload, and that rebuild hides winFlag again.
    /// </summary>
    public void UpdateMissionUI(int missionId)
    {
        NGUITools.SetActive(winFlag, true);
		ActiveAnimation anim = ActiveAnimation.Play(winFlag.animation, AnimationOrTween.Direction.Forward);
		anim.onFinished = UpdateMissionUI;
    }

    /// <summary>
    /// Adapter that matches the onFinished callback signature and forwards to the parameterless
    /// rebuild.
    /// </summary>
    public void UpdateMissionUI(ActiveAnimation anim)
    {
        UpdateMissionUI();
    }
    
    /// <summary>
    /// Full rebuild of the list. Existing grid children are reused before any new ones are created,
    /// so rows are never destroyed between calls. Rows beyond the new count are only hidden.
    /// </summary>
    public void UpdateMissionUI()
    {
        // Hidden first, because the private SelectItem shows it again when the new selection has
        // already been collected.
        NGUITools.SetActive(winFlag, false);
		
        // Order matters here. itemList must be rebuilt and the pool filled before GetEmptySlot is
        // called inside the loop.
        BuildItemList();
		CollectAllChildren();

		// Null makes the loop select the first row it fills. itemList is sorted with
		// waiting-to-collect tasks first, so that row is a collectable one whenever one exists.
		currentSelect = null;
        
		bool isRegroup = true;
		
		foreach (int taskId in itemList)
        {
            Tab_TaskList taskList = TableManager.GetTaskListByID(taskId);

            // Tasks with a DisplayType other than 0, or with a negative Type, stay in itemList but
            // get no slot. This DisplayType filter matches the one in GetDoingMissionCount.
            if (taskList.DisplayType != 0)
            {
                continue;
            }

            if (taskList.Type < 0)
            {
                continue;
            }

            GameObject obj = GetEmptySlot();
            UIPlayerMissionItem item = obj.GetComponent<UIPlayerMissionItem>();

			bool hasCollected = LobbyNetworkManager.playerMission.HasCollected(taskId);
			bool needCollect = LobbyNetworkManager.playerMission.IsWaitingCollect(taskId);

			// Draws the row unselected with its state icons. This has to come before the isNew
			// line below, because this overload always hides isNew.
			SelectItem(item, hasCollected, needCollect, false);

			item.title.text = Global.GetString(taskList.Name);
            // Must be assigned before the public SelectItem call below, which reads
            // item.tabTaskList.ID.
            item.tabTaskList = taskList;

            // The new badge shows only for tasks that are neither collected nor waiting to be
            // collected and that the unlock data still marks as new.
            NGUITools.SetActive(item.isNew, !hasCollected && !needCollect && LobbyNetworkManager.playerUnlock.MissionIsNew(taskId));

			// The icon parts are found by name through WalnutUiStructure. Only the first award
			// (index 0) sets the row icon.
			WalnutUiStructure iconStructure = item.icon.GetComponent<WalnutUiStructure>();
			GameObject iconItem = iconStructure.GetObj<GameObject>("item");
			UISprite missionIcon = iconStructure.GetObj<UISprite>("itemIcon");
			UISprite rankSprite = iconStructure.GetObj<UISprite>("spRank");

            iconItem.SetActive(true);

            // Rank stays 1 for resource and power awards. Only item awards read Rank from the item
            // table, and the result sets the color of rankSprite.
            int rank = 1;

			switch (taskList.GetAwardTypebyIndex(0))
			{
				// Award type 0 means there is no first award, so the whole icon is hidden. The
				// sprite and color below are still applied to the hidden parts.
				case 0:
					NGUITools.SetActive(item.icon, false);
					break;
					
				case (int)Global.ResourceType.Resource:
				case (int)Global.ResourceType.UserPower:
					break;
					
				case (int)Global.ResourceType.Item:
					Tab_Item t = TableManager.GetItemByID(taskList.GetAwardIDbyIndex(0));
					rank = t.Rank;
					break;
			}
                
			iconItem.SetActive(true);
            GlobalFunction.ChangeSpriteAtlas(missionIcon, taskList.GetAwardIconbyIndex(0));
            rankSprite.color = UIEquipment.GetEquipColorByRank(rank);

			// Only the first filled row is selected. The public SelectItem then redraws that row
			// as selected and fills the detail panel.
			if (currentSelect == null)
			{
				SelectItem(item);	
			}
			
			NGUITools.SetActive(obj, true);
       	}
       	
		// Any pool entries still unused are rows left over from a longer previous list. They are
		// hidden so that hideInactive leaves them out of the layout.
		UnActiveUnUsedChild();

       	// sorted makes the grid order its children by name. Names match the order in which slots
       	// were taken, so the on-screen order follows itemList.
       	missionItemGrid.sorted = true;
       	missionItemGrid.hideInactive = true;
       	missionItemGrid.Reposition();

		// isRegroup is set true just above. The scroll panel is pushed far down and then
		// RestrictWithinBounds pulls it back inside the content bounds.
		if (isRegroup)
		{
			UIDraggablePanel draggablePanel1 = missionItemGrid.transform.parent.GetComponent<UIDraggablePanel>();
            draggablePanel1.MoveRelative(new Vector3(0, -99999));
            draggablePanel1.RestrictWithinBounds(true);
		}
		
	}
	
	/// <summary>
	/// Decides whether the go button shows for a row and which screen it leads to. Only Type 1
	/// tasks are treated as daily. Their type number comes from the first close parameter unless
	/// CloseCondition is 18 or more, in which case CloseCondition itself is used.
	/// </summary>
	private void SetDailyMission(UIPlayerMissionItem item, bool isDoing)
	{
	    bool isDailyMission = (item.tabTaskList.Type == 1);
	    bool b = isDailyMission;
	    if (isDailyMission)
	    {
            // int.Parse throws FormatException if the first close parameter is not numeric.
            // Example: CloseCondition 2 with parameter "4" keeps 4, which gives Nvn.
            // CloseCondition 20 overrides the parameter and gives DailyEquipStrengthen.
            int missionType = int.Parse(item.tabTaskList.GetCloseParbyIndex(0));
            int another = item.tabTaskList.CloseCondition;
            if(another >= (int)DailyMissionType.DailyAncientTower)
            {
                missionType = another;
            }
	        DailyMissionType dmt = (DailyMissionType) missionType;

	        // Every named type except None and DailyMission becomes the routing target.
	        // DailyMission and any unlisted number reset the target to None and hide the go
	        // button.
	        switch (dmt)
	        {
                case DailyMissionType.Raid:
	                dailyMissionType = dmt;
	                break;
	            case DailyMissionType.Nvn:
	                dailyMissionType = dmt;
	                break;
                case DailyMissionType.Pve:
	                dailyMissionType = dmt;
	                break;
                case DailyMissionType.DailyAncientTower:
                case DailyMissionType.DailySkillUpgrade:
                case DailyMissionType.DailyEquipStrengthen:
                case DailyMissionType.DailyEquipRefine:
                case DailyMissionType.DailyGacha:
                case DailyMissionType.DailyBuildingLevelNum:
                case DailyMissionType.DailyHeroLevelNum:
                case DailyMissionType.DailyArmyLevelNum:
                case DailyMissionType.DailyConsumeItem:
                case DailyMissionType.DailyResources:
                case DailyMissionType.DailyGiveCommandPoint:
                case DailyMissionType.DailyGift:
                case DailyMissionType.DailyConsumeCommandPoint:
                case DailyMissionType.DailyBossRush:
                case DailyMissionType.DailyHeroProperty:
                case DailyMissionType.DailyLadder:
                    dailyMissionType = dmt;
	                break;
                case DailyMissionType.DailyMission:
                    b = false;
                    dailyMissionType = DailyMissionType.None;
                    break;
	            default:
                    b = false;
                    dailyMissionType = DailyMissionType.None;
	                break;
	        }
	    }

	    // The button shows only for a recognized daily type (b) on an unfinished task (isDoing).
	    // Rows that are not daily always hide it.
	    NGUITools.SetActiveSelf(dailyGo.gameObject, b && isDoing);
	}

    /// <summary>
    /// Handles the go button by routing on dailyMissionType, after first closing any active battle
    /// guide. The three battle types open the SingleFight view on the first portal foothold and
    /// leave the mission UI open. The other types open their target panel through UiSlgManager or
    /// the static helpers, then close the mission UI.
    /// </summary>
    public void OnDailyMission(string a)
    {
        if (UiBattleGuide.Active)
        {
            UiBattleGuide.Active.OnClose();
        }
        switch (dailyMissionType)
        {
            case DailyMissionType.Nvn:
                // FindFirstPortal can return null, so nothing changes when no portal is found.
                NwFoothold nvnFoothold = GlobalFunction.FindFirstPortal();
                if (nvnFoothold == null)
                {
                    break;
                }
                if (UIWorldMapManager.Active)
                {
                   UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.NVN);
                }
                // The camera is disabled before the fight UI opens for the portal's foothold id.
                // The Pve branch below does the same steps, but calls the entry-mode setter after
                // disabling the camera.
                SlgCameraControl.Active.DisableCamera();
                GlobalFunction.GetUIManager().SetUIActive((int) nvnFoothold.m_id, UIInfo.SingleFight, UIInfo.UIFeature_World_Map_UI);
                break;
            case DailyMissionType.Pve:
                NwFoothold foothold = GlobalFunction.FindFirstPortal();
                if (foothold == null)
                {
                    break;
                }
                SlgCameraControl.Active.DisableCamera();
                if (UIWorldMapManager.Active)
                {
                   UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.PVE);
                }
                GlobalFunction.GetUIManager().SetUIActive((int) foothold.m_id, UIInfo.SingleFight, UIInfo.UIFeature_World_Map_UI);
                break;
            case DailyMissionType.Raid:
                // Raid also needs a running SlgGame and a portal that has an owner. Without them
                // nothing happens and the mission UI stays open.
                if (SlgGame.Active)
                {
                    NwFoothold foothold1 = GlobalFunction.FindFirstPortal();
                    if (foothold1 != null && foothold1.GetOwner() != null)
                    {
                        dailyMissionType = DailyMissionType.Raid;
                        SlgCameraControl.Active.DisableCamera();
                        if (UIWorldMapManager.Active)
                        {
                           UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.RAID);
                        }
                        GlobalFunction.GetUIManager().SetUIActive((int) foothold1.m_id, UIInfo.SingleFight, UIInfo.UIFeature_World_Map_UI);
                    }
                }

                break;
            case DailyMissionType.DailyAncientTower:
            {
                // ShowAncientTower closes the mission UI itself when it finds the tower. The
                // CloseUI here runs either way, so the panel also closes when no tower is owned.
                ShowAncientTower();
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            }
            case DailyMissionType.DailySkillUpgrade:
                // Opens the hero panel on a hero whose level has reached SkillUnlockLV and shows
                // the skill arrow.
                ShowHero(UIHeroPanel.ArrowType.Skill);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyEquipStrengthen:
                // Equipment strengthen and refine both lead to the hero panel with the equipment
                // arrow.
                ShowHero(UIHeroPanel.ArrowType.Equip);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyEquipRefine:
                ShowHero(UIHeroPanel.ArrowType.Equip);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyGacha:
            {
                // Gacha has no target screen, so the mission UI is just closed.
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            }
            case DailyMissionType.DailyBuildingLevelNum:
                // Each UiSlgManager route runs only when that manager exists and is active in the
                // hierarchy. The mission UI closes in both cases.
                if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
                {
                    UiSlgManager.Active.OpenBuild();
                    if (UiOrder.Active != null && UiOrder.Active.gameObject.activeInHierarchy)
                        UiOrder.Active.SelectOrderTerritory();
                }
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyHeroLevelNum:
                ShowHero(UIHeroPanel.ArrowType.Exp);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyArmyLevelNum:
                ShowArmy();
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyConsumeItem:
                // Consume-item tasks lead to the first owned turret building. isEntry is left
                // false here, so the use button handler is called.
                ShowBuildingByKind(DataTables.GameConst.TurretBuildingKind);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyResources:
                if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
                {
                    UiSlgManager.Active.OpenStore();
                }
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyGiveCommandPoint:
                if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
                {
                    UiSlgManager.Active.OpenAllyManager();
                    if (UiAllyManager.Active && UiAllyManager.Active.gameObject.activeInHierarchy)
                    {
                        UiAllyManager.Active.OpenAllyList();
                    }
                }
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyGift:
                if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
                {
                    // With days left on the month card, the store opens on the award package tab.
                    // Without them, the month card shop is set as current and opened.
                    bool hasMonthCard = LobbyNetworkManager.playerMonthCard.GetMonthCardRemainingDay() > 0;
                    if (hasMonthCard)
                    {
                        UiSlgManager.Active.OpenStore();
                        if (UiShop.Active && UiShop.Active.gameObject.activeInHierarchy)
                        {
                            UiShop.Active.ShowPackagePanel(UiShop.Category.Award);
                        }
                    }
                    else
                    {
                        UiSlgManager.Active.SetCurRcShopID(UiSlgManager.Active.rc_monthCard.shop);
                        UiSlgManager.Active.GotoShop();
                    }
                }
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyConsumeCommandPoint:
                // These building routes pass isEntry as true, so ShowBuildingByKind calls
                // OnButtonEntey instead of OnButtonUse.
                ShowBuildingByKind(DataTables.GameConst.PortalBuildingKind, true);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyBossRush:
                ShowBuildingByKind(DataTables.GameConst.BossRushBuildingKind, true);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyHeroProperty:
                ShowHero(UIHeroPanel.ArrowType.AttributeArrow);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            case DailyMissionType.DailyLadder:
                ShowBuildingByKind(DataTables.GameConst.ArenaBuildingKind, true);
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            default:
                // None and DailyMission land here and keep dailyMissionType at None.
                dailyMissionType = DailyMissionType.None;
                break;
        }
        
    }

    /// <summary>
    /// Opens the unit screen and then its train view on the unit chosen by
    /// GetArmyIdNeedShowInMissionGoTo. The train call needs both panels to be active.
    /// </summary>
    public static void ShowArmy()
    {
        if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
        {
            UiSlgManager.Active.OpenUnitGeneral();
            if (UIUnitGeneral.Active && UIUnitGeneral.Active.gameObject.activeInHierarchy)
            {
                int id = GetArmyIdNeedShowInMissionGoTo();

                UIUnitGeneral.Active.OpenTrain(id.ToString());
            }
        }
    }

    /// <summary>
    /// Returns the hero of the first army in GetArmyList order, or null when there are no armies.
    /// </summary>
    private static NwHero GetHeroInFirstArmy()
    {
        List<NwSlgArmy> nwSlgArmyList = LobbyNetworkManager.playerArmy.GetArmyList();
        if (nwSlgArmyList.Count > 0)
        {
            return nwSlgArmyList[0].m_newHero;
        }
        return null;
    }

    /// <summary>
    /// Falls back from the first army's hero to the first entry of heroLists. An empty heroLists
    /// logs an error, and the [0] index after it then throws ArgumentOutOfRangeException.
    /// </summary>
    private static NwHero GetHeroNeedShowInMissionGoTo()
    {
        NwHero hero = GetHeroInFirstArmy();
        if (hero != null)
        {
            return hero;
        }
        
        List<NwHero> heroLists = LobbyNetworkManager.playerHero.heroLists;
        if (heroLists.Count == 0)
        {
            Debug.LogError("no find hero");
        }

        return heroLists[0];
    }

    /// <summary>
    /// Builds the candidates from army heroes in army order, then owned heroes not already present
    /// by HeroDbSaveId. The first candidate that fits the arrow type wins. Skill needs level &gt;=
    /// SkillUnlockLV, Exp needs a level below GetCurHeroLvMax, AttributeArrow needs level &gt;=
    /// AttributeUnlockLV, and Equip takes the first candidate. Example: an army hero at level 3
    /// with SkillUnlockLV 10 and a spare hero at level 12 returns the spare hero for Skill.
    /// </summary>
    private static NwHero GetHeroNeedShowInMissionGoToByType(UIHeroPanel.ArrowType type)
    {
        List<NwHero> allHero = new List<NwHero>();
        foreach (var army in LobbyNetworkManager.playerArmy.GetArmyList())
        {
            allHero.Add(army.m_newHero);
        }
        foreach (var hero in LobbyNetworkManager.playerHero.heroLists)
        {
            var h = hero;
            // h copies the loop variable, so the lambda compares against this iteration's hero.
            if (!allHero.Exists((s) => { return s.HeroDbSaveId == h.HeroDbSaveId; }))
            {
                allHero.Add(h);
            }
        }
        Tab_DBHeroSave dbHeroSave;
        foreach (var hero in allHero)
        {
            dbHeroSave = VelbeRio.Table.TableManager.GetDBHeroSaveByID(hero.HeroDbSaveId);
            switch (type)
            {
                case UIHeroPanel.ArrowType.Skill:
                    if (hero.GetHeroLevel() >= dbHeroSave.SkillUnlockLV)
                    {
                        return hero;
                    }
                    break;
                case UIHeroPanel.ArrowType.Exp:
                    if (hero.GetHeroLevel() < GlobalFunction.GetCurHeroLvMax())
                    {
                        return hero;
                    }
                    break;
                case UIHeroPanel.ArrowType.Equip:
                    return hero;
                case UIHeroPanel.ArrowType.AttributeArrow:
                    if (hero.GetHeroLevel() >= dbHeroSave.AttributeUnlockLV)
                    {
                        return hero;
                    }
                    break;
            }
        }
        // Used when no candidate fits or the type has no case above. This is the same fallback
        // chain as GetHeroNeedShowInMissionGoTo, including the throw on an empty heroLists.
        NwHero h2 = GetHeroInFirstArmy();
        if (h2 != null)
        {
            return h2;
        }

        List<NwHero> heroLists = LobbyNetworkManager.playerHero.heroLists;
        if (heroLists.Count == 0)
        {
            Debug.LogError("no find hero");
        }

        return heroLists[0];
    }

    /// <summary>
    /// Returns a unit id from the first army when the table knows it. Otherwise it returns the
    /// first troop's attribute id. An empty troop list logs an error, and the [0] index after it
    /// then throws.
    /// </summary>
    private static int GetArmyIdNeedShowInMissionGoTo()
    {
        int unitId = GetArmyIdInFirstArmy();
        if (unitId > 0)
        {
            return unitId;
        }

        List<NwArmyTroop> armyTroopList = LobbyNetworkManager.playerArmyTroop.GetArmyTroopList();
        if (armyTroopList.Count == 0)
        {
            Debug.LogError("no find army");
        }

        return armyTroopList[0].m_UnitAttributeid;
    }

    /// <summary>
    /// Prefers unit slot 1, then slot 2, checking each id against the unit attribute table. A
    /// return of 0 means there is no army or neither id was found, and the caller treats that as
    /// missing because it tests for &gt; 0.
    /// </summary>
    private static int GetArmyIdInFirstArmy()
    {
        List<NwSlgArmy> nwSlgArmyList = LobbyNetworkManager.playerArmy.GetArmyList();
        if (nwSlgArmyList.Count > 0)
        {
            int firstId = nwSlgArmyList[0].m_unit_1.unitId;
            int secondId = nwSlgArmyList[0].m_unit_2.unitId;
            Tab_UnitAttribute first = TableManager.GetUnitAttributeByID(firstId);
            Tab_UnitAttribute second = TableManager.GetUnitAttributeByID(secondId);
            if (first != null)
            {
                return firstId;
            }
            else if (second != null)
            {
                return secondId;
            }
            else
            {
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// Opens the hero overview, then the chosen hero, then selects that hero in the hero panel and
    /// shows the arrow for the given type. Each step runs only when the panel from the step before
    /// is active.
    /// </summary>
    public static void ShowHero(UIHeroPanel.ArrowType type)
    {
        if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
        {
            UiSlgManager.Active.OpenHeroGeneral();
            if (UIHeroGeneral.Active && UIHeroGeneral.Active.gameObject.activeInHierarchy)
            {
                NwHero nwhero = GetHeroNeedShowInMissionGoToByType(type);
                UIHeroGeneral.Active.OpenHero(nwhero.HeroDbSaveId.ToString());
                if (UIHeroPanel.Active && UIHeroPanel.Active.gameObject.activeInHierarchy)
                {
                    UIHeroPanel.Active.SetCurrentHero(nwhero.HeroDbSaveId);
                    UIHeroPanel.Active.ShowArrow(type, true);
                }
            }
        }
    }

    /// <summary>
    /// Acts on the first owned foothold whose current building has the given kind. Boss rush,
    /// ancient tower, turret and cure fountain buildings are checked against their unlock rule, and
    /// a lock message is shown instead when they are locked. An enterable building is selected in
    /// SlgGame and then opened by the entry or use handler, depending on isEntry. The mission UI
    /// closes only when a match is found.
    /// </summary>
    public static void ShowBuildingByKind(int kind, bool isEntry = false)
    {
        List<NwFoothold> ownList = SlgManager.GetFhData();
        foreach (NwFoothold own in ownList)
        {
            Tab_BuildingBase tab = TableManager.GetBuildingBaseByID(own.m_currentBuildId);
            if (tab.Kind == kind)
            {
                bool isCanEnter = true;
                // The boss rush test compares the kind argument while the others compare tab.Kind.
                // The two are equal inside this branch, so both forms select the same building.
                if (DataTables.GameConst.BossRushBuildingKind == kind &&
                    !GlobalFunction.CheckBossRushUnlock())
                {
                    UiBuildingUpgrade.ShowLockMessage(own.m_id);
                    isCanEnter = false;
                }
                else if (tab.Kind == DataTables.GameConst.AncientTowerBuildingKind)
                {
                    if (!GlobalFunction.CheckAncientTowerUnlock())
                    {
                        UiBuildingUpgrade.ShowLockMessage(own.m_id);
                        isCanEnter = false;
                    }
                }
                else if (tab.Kind == DataTables.GameConst.TurretBuildingKind)
                {
                    if (!GlobalFunction.CheckTurretUnlock())
                    {
                        isCanEnter = false;
                        UiBuildingUpgrade.ShowLockMessage(own.m_id);
                    }
                }
                else if (tab.Kind == DataTables.GameConst.CureFountainBuildingKind)
                {
                    if (!GlobalFunction.CheckCureFountainUnlock())
                    {
                        isCanEnter = false;
                        UiBuildingUpgrade.ShowLockMessage(own.m_id);
                    }
                }

                if (isCanEnter)
                {
                    // CFH is set to the same owner that was just selected, before the entry or use
                    // handler is called.
                    SlgGame.Active.SelectClientFootHold(own.GetOwner());
                    if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
                    {
                        UiSlgManager.Active.CFH = own.GetOwner();
                        if (isEntry)
                        {
                            UiSlgManager.Active.OnButtonEntey();
                        }
                        else
                        {
                            UiSlgManager.Active.OnButtonUse();
                        }
                    }
                }
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            }
        }
    }

    /// <summary>
    /// Does the same search as ShowBuildingByKind, fixed to the ancient tower kind and always using
    /// OnButtonUse. A locked tower shows the lock message instead. The mission UI closes once a
    /// tower is found, whether it is locked or not.
    /// </summary>
    private static void ShowAncientTower()
    {
        List<NwFoothold> ownList = SlgManager.GetFhData();

        foreach (NwFoothold own in ownList)
        {
            Tab_BuildingBase tab = TableManager.GetBuildingBaseByID(own.m_currentBuildId);
            if (tab.Kind == DataTables.GameConst.AncientTowerBuildingKind)
            {
                if (!GlobalFunction.CheckAncientTowerUnlock())
                {
                    UiBuildingUpgrade.ShowLockMessage(own.m_id);
                }
                else
                {
                    SlgGame.Active.SelectClientFootHold(own.GetOwner());
                    if (UiSlgManager.Active && UiSlgManager.Active.gameObject.activeInHierarchy)
                    {
                        UiSlgManager.Active.CFH = own.GetOwner();
                        UiSlgManager.Active.OnButtonUse();
                    }
                }
                GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
                break;
            }
        }
    }

    /// <summary>
    /// Opens the equipment enhance UI. When that UI is active, it shows the weapon slot for the
    /// hero returned by GetHeroNeedShowInMissionGoTo.
    /// </summary>
    private static void ShowEquipment()
    {
        UIManager.Active.SetUIActive((int) UIInfo.UI_EQUIPMENT_ENHANCE, false, true);
        if (UIEquipment.Active != null)
        {
            NwHero hero = GetHeroNeedShowInMissionGoTo();
            if (hero != null)
            {
                UIEquipment.Active.ShowEquipmentByType(Global.HeroEquipList.Weapon, hero);
            }
        }
    }

    /// <summary>
    /// Switches the selection. Picking the row that is already selected does nothing, so the
    /// details are not refreshed. Otherwise the old row is redrawn unselected, the new row is drawn
    /// selected, and UpdateMissionInfo fills the panel. That order relies on currentSelect already
    /// pointing at the new row.
    /// </summary>
    public void SelectItem(UIPlayerMissionItem item)
	{
		if (item != currentSelect)
		{
			bool hasCollected = false;
			bool needCollect = false;
			
			if (currentSelect != null)
			{
				hasCollected = LobbyNetworkManager.playerMission.HasCollected(currentSelect.tabTaskList.ID);
				needCollect = LobbyNetworkManager.playerMission.IsWaitingCollect(currentSelect.tabTaskList.ID);
	
				// The old selection is redrawn unselected with its own collect state before the
				// swap.
				SelectItem(currentSelect, hasCollected, needCollect, false);
			}
		
			currentSelect = item;
			hasCollected = LobbyNetworkManager.playerMission.HasCollected(currentSelect.tabTaskList.ID);
			needCollect = LobbyNetworkManager.playerMission.IsWaitingCollect(currentSelect.tabTaskList.ID);
	
		    // Open reward bubbles belong to the previous details, so they are removed before the
		    // panel is refilled.
		    UiItemBubbleManager.DestroyAll();

			SelectItem(currentSelect, hasCollected, needCollect, true);
			
			UpdateMissionInfo();
		}
	}

	/// <summary>
	/// Draws one row's state icons. When selected is true, it also sets the panel-level markers and
	/// reports the mission to the unlock service. It always hides the row's new badge, so any
	/// caller that wants the badge must set it afterwards.
	/// </summary>
	private void SelectItem(UIPlayerMissionItem item, bool hasCollected, bool needCollect, bool selected)
	{
		// The TweenScale components are searched upward from each state object. Each one is reset,
		// enabled only for the selected row, and its scale forced back to one, so a stopped tween
		// does not leave a partly scaled icon.
		TweenScale doneTween = NGUITools.FindInParents<TweenScale>(item.done);
		TweenScale rewardTween = NGUITools.FindInParents<TweenScale>(item.getReward);
		TweenScale openTween = NGUITools.FindInParents<TweenScale>(item.open);
		
		doneTween.Reset();
		openTween.Reset();
		rewardTween.Reset();
		
		doneTween.enabled = selected;
		openTween.enabled = selected;
		rewardTween.enabled = selected;
		
		item.done.transform.localScale = Vector3.one;
		item.open.transform.localScale = Vector3.one;
		item.getReward.transform.localScale = Vector3.one;
		
		// One icon per state: getReward while the reward waits to be collected, done once it is
		// collected, and open otherwise.
		NGUITools.SetActive(item.getReward, needCollect);
		NGUITools.SetActive(item.done, hasCollected);
		NGUITools.SetActive(item.open, !hasCollected && !needCollect);
		NGUITools.SetActive(item.isNew, false);
				
		if (selected == true)
		{
			NGUITools.SetActive(winFlag, hasCollected);
			NGUITools.SetActive(getReward, needCollect);
			NGUITools.SetActive(compeleted, hasCollected);
			NGUITools.SetActive(doing, !(hasCollected || needCollect));
			
			NGUITools.SetActive(normalBg, true);
			
	        // Sends the mission id to the unlock service every time a row is selected, including
	        // when the first row is reselected after a rebuild.
	        NetworkUnlock.SendUpdateUnLock(UnlockType.Mission, item.tabTaskList.ID);
		}
	}
	
	/// <summary>
	/// Parameter type 0 is inserted as a number. Type 1 is inserted as the localized string looked
	/// up by that number. Any other type gives an empty string.
	/// </summary>
	private string GetDescParString(int index, Tab_TaskList tabTaskList)
	{
		string value = string.Empty;

		int descType = tabTaskList.GetDescParTypebyIndex(index);
					
		switch (descType)
		{
			case 0:
				value = tabTaskList.GetDescParbyIndex(index).ToString();
				break;
				
			case 1:
				value = Global.GetString(tabTaskList.GetDescParbyIndex(index));
				break;
		}
		
		return value;
	}

	/// <summary>
	/// Fills the detail panel for currentSelect in this order: title and formatted description,
	/// rewards, finished marker, progress bar, then the daily go button.
	/// </summary>
	public void UpdateMissionInfo()
	{
		missionTitle.text = Global.GetString(currentSelect.tabTaskList.Name);

		string desc = Global.GetString(currentSelect.tabTaskList.Desc);

		// CloseCondition 2 whose first parameter equals Nvn (4) fills {1} with the NVN time
		// window. CloseCondition 30 fills {0} with the month card total. Every other case fills
		// {0} and {1} from the two description parameters.
		if (currentSelect.tabTaskList.CloseCondition == 2 &&
			int.Parse(currentSelect.tabTaskList.GetCloseParbyIndex(0)) == (int)DailyMissionType.Nvn)
		{
			missionDescription.text = string.Format(desc, GetDescParString(0, currentSelect.tabTaskList), GlobalFunction.GetNVNBeginAndEndTime());
		}
        else if (currentSelect.tabTaskList.CloseCondition == 30)
        {
            int total = GetMonthCardCanGetTotalHCNum(
                                    int.Parse(currentSelect.tabTaskList.GetCloseParbyIndex(0)));
            missionDescription.text = string.Format(desc, total);
        }
		else
		{
			missionDescription.text = string.Format(desc, GetDescParString(0, currentSelect.tabTaskList), GetDescParString(1, currentSelect.tabTaskList));
		}

	    ShowAward(reward1, reward2, currentSelect.tabTaskList);

		bool isFinished = LobbyNetworkManager.playerMission.IsFinishedMission(currentSelect.tabTaskList.ID);

        NGUITools.SetActive(missionDone, isFinished);

    	// isFinished drives both the progress bar and the go button, so a finished task hides
    	// both.
    	UpdateProcessBar(currentSelect.tabTaskList, isFinished);

	    SetDailyMission(currentSelect, !isFinished);
	}

    /// <summary>
    /// Total for the month card text: the per-day amount from the gift times the configured day
    /// count, plus the sell amount of shop 1's first item. Example: 100 per day over 30 days plus
    /// 300 gives 3300. A missing gift row returns 0.
    /// </summary>
    private int GetMonthCardCanGetTotalHCNum(int giftId)
    {
        var tab = TableManager.GetGiftByID(giftId);
        if (tab != null)
        {
            var shopTable = TableManager.GetShopByID(1);
            var itemTable = TableManager.GetShopItemByID(shopTable.GetItembyIndex(0));
            int freeTotal = int.Parse(itemTable.SellNum.ToString());
            int futureTotal = int.Parse(tab.GetGiftParbyIndex(0));
            int totalDays = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, 3);
            return futureTotal * totalDays + freeTotal;
        }
        return 0;
    }

	/// <summary>
	/// Chooses a progress display from CloseCondition for unfinished tasks. Most modes write
	/// "have/need" to the label and have divided by need to the slider. Lottery shows a text line
	/// instead of the bar. Modes without a case, and all finished tasks, leave both hidden.
	/// </summary>
	private void UpdateProcessBar(Tab_TaskList tabTaskList, bool isFinished)
	{
		bool progressActive = false;
		bool progressDescActive = false;

		if (!isFinished)
		{
            Global.MissionCloseMode mode = (Global.MissionCloseMode) tabTaskList.CloseCondition;
        	switch (mode)
            {
                case Global.MissionCloseMode.Achievement:
                    // Achievement progress shows only when the second close parameter is 1 and the
                    // achievement row exists. Its text and value come from
                    // UIPlayerAchievementItem.
                    if (int.Parse(tabTaskList.GetCloseParbyIndex(1)) == 1)
                    {
                        int achievementId = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                        Tab_Achievements achievements = TableManager.GetAchievementsByID(achievementId);
                        if (achievements != null)
                        {
                            progressActive = true;
                            float value = 0.0f;
                            string descValue = string.Empty;
                            UIPlayerAchievementItem.GetUnFinishedDescAndValue(achievements, out value, out descValue);
                            missionProgressLabel.text = descValue;
                            missionProgress.sliderValue = value;
                        }
                    }
                    break;
                case Global.MissionCloseMode.Special:

                    if (int.Parse(tabTaskList.GetCloseParbyIndex(0)) ==
                        (int) Global.MissionSpecial.Raid)
                    {
                        progressActive = true;
                        // The raid count is capped at the Raid_Soul_Time config value. Example: 7
                        // raids with a limit of 5 shows "5/5".
                        int value = Mathf.Min(LobbyNetworkManager.playerMisc.m_raidCount, (int)Global.GetGameConfig(Global.GameConfigType.Raid_Soul_Time, 0));
                        missionProgressLabel.text = string.Format("{0}/{1}",value ,Global.GetGameConfig(Global.GameConfigType.Raid_Soul_Time, 0));
                        missionProgress.sliderValue =  value/ Global.GetGameConfig(Global.GameConfigType.Raid_Soul_Time, 0);
                    }
                    else if (int.Parse(tabTaskList.GetCloseParbyIndex(0)) ==
                             (int) Global.MissionSpecial.Lottery)
                    {
                        // The lottery case shows the formatted description, with the lottery job
                        // count, in place of the bar.
                        progressDescActive = true;
                        missionProgressDesc.text = string.Format(LabelString.GetString(missionProgressDesc),
                                                                 PlayerItem.Inst.lottery.lottery_job_count);
                    }
                    else if (int.Parse(tabTaskList.GetCloseParbyIndex(0)) ==
                             (int) DailyMissionType.Nvn)
                    {
                        progressActive = true;
                        // Special tasks numbered like Nvn and Pve read their daily counters. The
                        // second close parameter is the target, e.g. 2 of 3 shows "2/3" and about
                        // 0.67.
                        int dailyHave = LobbyNetworkManager.playerMisc.dailyNVN;
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));
                        missionProgressLabel.text = string.Format("{0}/{1}", dailyHave, needNum);
                        missionProgress.sliderValue = dailyHave*1f/needNum;
                    }
                    else if (int.Parse(tabTaskList.GetCloseParbyIndex(0)) ==
                             (int) DailyMissionType.Pve)
                    {
                        progressActive = true;
                        int dailyHave = LobbyNetworkManager.playerMisc.dailyPVE;
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));
                        missionProgressLabel.text = string.Format("{0}/{1}", dailyHave, needNum);
                        missionProgress.sliderValue = dailyHave*1f/needNum;
                    }
                    break;
                case Global.MissionCloseMode.LordLevel:
                {
                    int currentLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
                    int needLevel = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    missionProgressLabel.text = string.Format("{0}/{1}", currentLevel, needLevel);
                    missionProgress.sliderValue = (float) currentLevel/needLevel;

                    progressActive = true;
                }
                    break;
                case Global.MissionCloseMode.BuildingNum:
                {
                    // Counts the buildings of the given kind through the length of their level
                    // list, and compares that count with the required number.
                    int buildKind = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    List<int> buildLvList = GlobalFunction.FindBuildLvListForBuildKind(buildKind);
                    int buildNum = buildLvList.Count;

                    missionProgressLabel.text = string.Format("{0}/{1}", buildNum, needNum);
                    missionProgress.sliderValue = (float) buildNum/needNum;

                    progressActive = true;
                }
                    break;
                case Global.MissionCloseMode.SkillRank:
                {
                    // Compares the best skill rank among owned skill items with the required rank.
                    int skillRank = MaxSkillRank();
                    int needLevel = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    missionProgressLabel.text = string.Format("{0}/{1}", skillRank, needLevel);
                    missionProgress.sliderValue = (float) skillRank/needLevel;

                    progressActive = true;
                }
                    break;
                case Global.MissionCloseMode.Sacristy:
                {
                    int relicRank = MaxRelicRank();
                    int needLevel = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    // The bar shows only when the required relic level is above 2. Lower targets
                    // leave progressActive false.
                    if (needLevel > 2)
                    {
                        missionProgressLabel.text = string.Format("{0}/{1}", relicRank, needLevel);
                        missionProgress.sliderValue = (float) relicRank/needLevel;

                        progressActive = true;
                    }
                }
                    break;
                case Global.MissionCloseMode.ALlNode:
                {
                    int have = GlobalFunction.GetBuildingAllMine();

                    // The target here is the total number of footholds the player's city lists,
                    // not a close parameter.
                    int total = LobbyNetworkManager.playerCity.GetFootholdList().Count;

                    missionProgressLabel.text = string.Format("{0}/{1}", have, total);
                    missionProgress.sliderValue = (float) have/total;

                    progressActive = true;
                }
                    break;
                case Global.MissionCloseMode.Friend:
                {
                    var have = FriendLogic.m_friendInfoList.Count;
                    var total = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    missionProgressLabel.text = string.Format("{0}/{1}", have, total);
                    missionProgress.sliderValue = (float) have/total;

                    progressActive = true;
                }
                    break;
                case Global.MissionCloseMode.BuildingLevel:
                {
                    int kind = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    int needLevel = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    int maxLevel = GlobalFunction.GetBuildingMaxLv(kind);

                    missionProgressLabel.text = string.Format("{0}/{1}", maxLevel, needLevel);
                    missionProgress.sliderValue = (float)maxLevel / needLevel;

                    progressActive = true;
                }
                    break;
                case Global.MissionCloseMode.CityLevel:
                {
                    int needLevel = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int currentLevel = GlobalFunction.GetMainCityLv();
                    missionProgressLabel.text = string.Format("{0}/{1}", currentLevel, needLevel);
                    missionProgress.sliderValue = (float)currentLevel / needLevel;

                    progressActive = true;  
                }
                    break;
                case Global.MissionCloseMode.NvnWin:
                {
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int victoryNum = LobbyNetworkManager.playerMisc.successiveVictory;

                    missionProgressLabel.text = string.Format("{0}/{1}", victoryNum, needNum);
                    missionProgress.sliderValue = (float)victoryNum / needNum;

                    progressActive = true;  
                }
                    break;
                case Global.MissionCloseMode.AchievementScore:
                {
                    int needScore = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int currentScore = AchievementLogic.CountAchievementScore();

                    missionProgressLabel.text = string.Format("{0}/{1}", currentScore, needScore);
                    missionProgress.sliderValue = (float)currentScore / needScore;

                    progressActive = true;  
                }
                    break;
                case Global.MissionCloseMode.DailyAncientTower:
                {
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyAncientTowerCount();
                    
                    // From here on the daily modes share SetMissionProcess, which writes the same
                    // have/need text and ratio as the inline cases above.
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }
                
                case Global.MissionCloseMode.DailySkillUpgrade:
                {
                    Global.MissionSkillMode skillType = (Global.MissionSkillMode)(int.Parse(tabTaskList.GetCloseParbyIndex(0)));
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailySkillUpgradeCount(skillType);
                    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }
                    
                case Global.MissionCloseMode.DailyEquipStrengthen:
                {
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyEquipStrengthenCount();
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }

                case Global.MissionCloseMode.DailyEquipRefine:
                {
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyEquipRefineCount();
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }

                case Global.MissionCloseMode.DailyGacha:
                {
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyGachaCount();
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }
                
                case Global.MissionCloseMode.DailyBuildingLevelNum:
                {
                    int kind = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyBuildingLevelNumCount(kind);
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }

                case Global.MissionCloseMode.DailyHeroLevelNum:
                {
                    int level = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyHeroLevelNumCount(level);
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }

                case Global.MissionCloseMode.DailyArmyLevelNum:
                {
                    int level = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyArmyLevelNumCount(level);
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }
                
                case Global.MissionCloseMode.DailyConsumeItem:
                {
                    int item = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyConsumeItemCount(item);
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }

                case Global.MissionCloseMode.DailyResources:
                {
                    int resources = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyConsumeItemCount(resources);
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }
                
                case Global.MissionCloseMode.DailyGiveCommandPoint:
                {
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyGiveCommandPointCount();
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }
                
                case Global.MissionCloseMode.DailyMission:
                {
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyMissionCount();
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }

                case Global.MissionCloseMode.DailyGift:
                {
                    int needType = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyGiftCount(needType);
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }

                case Global.MissionCloseMode.DailyConsumeCommandPoint:
                {
                    int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                    int hadNum = LobbyNetworkManager.playerMission.GetDailyConsumeCommandPointCount();
    
                    progressActive = SetMissionProcess(needNum, hadNum);

                    break;
                }

                    case Global.MissionCloseMode.UnlockHeroCount:
                    {
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                        // The hero count is capped at 2 before comparing. Example: with 5 heroes
                        // and a target of 2, the label shows "2/2".
                        int hadNum = (LobbyNetworkManager.playerHero.heroLists.Count > 2)?2:LobbyNetworkManager.playerHero.heroLists.Count;

                        progressActive = SetMissionProcess(needNum, hadNum);

                        break;
                    }

                    case Global.MissionCloseMode.HeroHighLevel:
                    {
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                        int hadNum = LobbyNetworkManager.playerHero.GetHighestHeroLevel();

                        progressActive = SetMissionProcess(needNum, hadNum);

                        break;
                    }

                    case Global.MissionCloseMode.UnlockArmyCount:
                    {
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                        int hadNum = LobbyNetworkManager.playerArmyTroop.GetRecruitEnableArmyTroopList().Count;

                        progressActive = SetMissionProcess(needNum, hadNum);

                        break;
                    }

                    case Global.MissionCloseMode.ArmyHighLevel:
                    {
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                        int hadNum = LobbyNetworkManager.playerArmyTroop.GetArmyHighestLevel();

                        progressActive = SetMissionProcess(needNum, hadNum);

                        break;
                    }

                    case Global.MissionCloseMode.EquipStrengthenLevel:
                    {
                        int pos = int.Parse(tabTaskList.GetCloseParbyIndex(0));
                        int needLevel = int.Parse(tabTaskList.GetCloseParbyIndex(1));

                        int level = LobbyNetworkManager.playerEquip.GetEquipStrengthenItemLevelByType(pos);

                        progressActive = SetMissionProcess(needLevel, level);

                        break;
                    }

                case Global.MissionCloseMode.DailyBossRush:
                    {
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                        int hadNum = LobbyNetworkManager.playerMission.GetDailyBossRushCount();

                        progressActive = SetMissionProcess(needNum, hadNum);

                        break;
                    }

                case Global.MissionCloseMode.DailyHeroProperty:
                    {
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                        int hadNum = LobbyNetworkManager.playerMission.GetDailyHeroPropertyCount();

                        progressActive = SetMissionProcess(needNum, hadNum);

                        break;
                    }

                case Global.MissionCloseMode.DailyLadder:
                    {
                        int needNum = int.Parse(tabTaskList.GetCloseParbyIndex(0));

                        int hadNum = LobbyNetworkManager.playerMission.GetDailyLadderCount();

                        progressActive = SetMissionProcess(needNum, hadNum);

                        break;
                    }
            }
		}
		
		// These toggles run for every task, so a finished task or an unmatched mode hides both the
		// bar and the text line.
		NGUITools.SetActive(missionProgress.gameObject, progressActive);
		NGUITools.SetActive(missionProgressDesc.gameObject, progressDescActive);
		
	}

    /// <summary>
    /// Writes "current/need" and the ratio used by the daily cases, and always returns true so the
    /// caller can assign progressActive. Example: 3 of 5 gives "3/5" and 0.6. The division is done
    /// in float, so a need of 0 produces infinity or NaN rather than an exception.
    /// </summary>
    private bool SetMissionProcess(int needLevel, int currentLevel)
    {
        missionProgressLabel.text = string.Format("{0}/{1}", currentLevel, needLevel);

        missionProgress.sliderValue = (float)currentLevel / needLevel;

        return true;
    }

    /// <summary>
    /// Highest SkillRank among the skills linked from the owned skill items, where the first
    /// equip-effect value of each item is the skill id. Returns 0 when no skills are owned.
    /// </summary>
    private int MaxSkillRank()
    {
        int maxSkillRank = 0;
        List<int> skillList = PlayerItem.Inst.GetSkill();
        foreach (int i in skillList)
        {
            Tab_Item t = TableManager.GetItemByID(i);
            int skillId = t.GetEquipEffectProbyIndex(0);
            Tab_Skill skill = TableManager.GetSkillByID(skillId);
            maxSkillRank = Mathf.Max(maxSkillRank, skill.SkillRank);
        }
        return maxSkillRank;
    }

    /// <summary>
    /// Highest item LV among the sacristy items, or 0 when the list is empty.
    /// </summary>
    private int MaxRelicRank()
    {
        int maxRelicRank = 0;
        List<int> skillList = PlayerItem.Inst.GetSacristy();
        foreach (int i in skillList)
        {
            Tab_Item t = TableManager.GetItemByID(i);
            maxRelicRank = Mathf.Max(maxRelicRank, t.LV);
        }
        return maxRelicRank;
    }

    /// <summary>
    /// Returns true when a task belongs to the other tab, which tells BuildItemList to skip it. The
    /// daily tab skips every type except 1, and the normal tab skips Type 1.
    /// </summary>
    private bool IsContinueSomeMission(int taskId)
    {
        bool continueMission = false;
        Tab_TaskList t = TableManager.GetTaskListByID(taskId);
        if (isShowDailyMission)
        {
            if (t.Type != 1)
            {
                continueMission = true;
            }
        }
        else
        {
            if (t.Type == 1)
            {
                continueMission = true;
            }
        }
        return continueMission;
    }

   	/// <summary>
   	/// Collects the ids to list. A task qualifies if it is open, waiting to be collected, or a kept
   	/// done task, and if it belongs to the current tab. The result is then sorted.
   	/// </summary>
   	private void BuildItemList()
	{
		itemList.Clear();
		List<int> doneChainList = new List<int>();

		foreach (int id in LobbyNetworkManager.playerMission.done)
		{
			Tab_TaskList t = TableManager.GetTaskListByID(id);
			// For chained tasks, a done task removes from the kept list any done task of its group
			// with a lower GroupIndex that was seen earlier. Example: done order A (index 1) then
			// B (index 2) keeps only B. The order B then A keeps both, since A removes nothing.
			// Tasks with GroupID 0 are always kept.
			if (t.GroupID > 0)
			{
				List<int> needRemoveMission = new List<int>();
				foreach (int chainId in doneChainList)
				{
					Tab_TaskList l = TableManager.GetTaskListByID(chainId);
					if (l.GroupID == t.GroupID)
					{
						if (l.GroupIndex < t.GroupIndex)
						{
							needRemoveMission.Add(chainId);
						}
					}
				}
				doneChainList.RemoveAll(delegate(int missionId)
				{
					return needRemoveMission.Contains(missionId);
				});
			}

			doneChainList.Add(id);
		}

		Dictionary<int, Tab_TaskList> taskList = TableManager.GetTaskList();
		
        foreach (int id in taskList.Keys)
        {
            // Walks the full task table, so the list follows table key order before sorting. Ids
            // that are not in the table never appear.
            if (LobbyNetworkManager.playerMission.open.Contains(id) || LobbyNetworkManager.playerMission.IsWaitingCollect(id) || doneChainList.Contains(id))
            {
                if (IsContinueSomeMission(id))
                {
                    continue;
                }
                itemList.Add(id);
            }
        }

        itemList.Sort(Sort);
	}

    /// <summary>
    /// Orders tasks by state, then by Priority. The state code is 0 when waiting to collect, 1
    /// while in progress, and 2 once collected. Each key is code*10000 + Priority, written with at
    /// least five digits and compared as text. Example: waiting with priority 30 gives "00030", in
    /// progress with priority 5 gives "10005", so the waiting task comes first.
    /// </summary>
    private static int Sort(int a, int b)
    {
        Tab_TaskList taskList1 = TableManager.GetTaskListByID(a);
        Tab_TaskList taskList2 = TableManager.GetTaskListByID(b);
        
        bool hasCollected1 = LobbyNetworkManager.playerMission.HasCollected(a);
        bool hasCollected2 = LobbyNetworkManager.playerMission.HasCollected(b);

        bool needCollect1 = LobbyNetworkManager.playerMission.IsWaitingCollect(a);
        bool needCollect2 = LobbyNetworkManager.playerMission.IsWaitingCollect(b);

        // A collected task counts as 2 even when it is also waiting to be collected.
        int p1 = hasCollected1 ? 2 : needCollect1 ? 0 : 1;
        int p2 = hasCollected2 ? 2 : needCollect2 ? 0 : 1;

        string value1 = string.Format("{0:D5}", p1*10000 + taskList1.Priority);
        string value2 = string.Format("{0:D5}", p2*10000 + taskList2.Priority);
        
        return value1.CompareTo(value2);
    }

	/// <summary>
	/// Puts every current grid child into the pool, active or not, sorted by name. Slots are then
	/// reused in the same order in which they were created.
	/// </summary>
	private void CollectAllChildren()
	{
		canUsedChild.Clear();
        Transform parent = missionItemGrid.transform;
        int childCount = parent.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = parent.GetChild(i);
            canUsedChild.Add(child.gameObject);
        }
        canUsedChild.Sort(delegate(GameObject x, GameObject y)
		{
			return x.name.CompareTo(y.name);
		});
	}

	private void UnActiveUnUsedChild()
	{
		foreach (GameObject child in canUsedChild)
		{
			NGUITools.SetActive(child, false);
		}
	}

    /// <summary>
    /// Takes the lowest-named pooled child first. Once the pool is empty, it clones the prefab
    /// under the grid.
    /// </summary>
    private GameObject GetEmptySlot()
    {
        GameObject obj = null;

        if (canUsedChild.Count > 0)
        {
            obj = canUsedChild[0];
            canUsedChild.RemoveAt(0);
        }

        if (obj == null)
        {
			Transform parent = missionItemGrid.transform;
			obj = NGUITools.AddChild(missionItemGrid.gameObject, missionItemPrefab.gameObject, false);
			// childCount already includes the new clone. For example, the third child is named
			// "003", so the names keep the sort order of creation.
			obj.name = string.Format("{0:D3}", parent.childCount);
		}
		return obj;
	}

	/// <summary>
	/// Asks for confirmation first when a reward would pass a resource cap. With no warning, the
	/// receive request is sent at once. Nothing happens without a selection.
	/// </summary>
	private void ReceiveMission()
	{
		if (currentSelect != null)
		{
			bool hasReward = CheckReward(reminder.reward1, reminder.reward2);

			NGUITools.SetActive(reminder.gameObject, hasReward);
			if (hasReward == false)
			{
			    ReceiveMissionForce();
			}
		}
	}

	/// <summary>
	/// Sends the receive request for the selected mission and hides the reminder. It then shows the
	/// reconnect wait for 1 second and registers the wait to hide on the mission receive message.
	/// </summary>
	private void ReceiveMissionForce()
	{
	    NetworkMission.Receive(currentSelect.tabTaskList.ID);
		NGUITools.SetActive(reminder.gameObject, false);
			
		UIGlobalManager.Active.ShowReconnectWaiting(1f);
		UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Mission_Receive);
	}

    /// <summary>
    /// Fills the reminder's slots with over-cap warnings and reports whether any were found. Both
    /// slots start hidden. Only Resource awards are checked. The first warning goes to reward1 and
    /// every later one to reward2, which overwrites an earlier warning there.
    /// </summary>
    private bool CheckReward(UIPlayerMissionReward reward1, UIPlayerMissionReward reward2)
    {
        int warningNum = 0;

        Tab_TaskList t = currentSelect.tabTaskList;

        NGUITools.SetActive(reward1.gameObject, false);
        NGUITools.SetActive(reward2.gameObject, false);

        for (int i = 0; i < t.GetAwardIDCount(); i++)
        {
            // The slot is picked before the award is checked, so the icon of a Resource award is
            // written into it even when that award raises no warning.
            UIPlayerMissionReward reward = (warningNum == 0) ? reward1 : reward2;

            int resourceType = t.GetAwardTypebyIndex(i);
            int resourceId = t.GetAwardIDbyIndex(i);
            int resourceNumber = t.GetAwardNumberbyIndex(i);

            int index = t.GetAwardIconbyIndex(i);

            if (resourceType == (int) Global.ResourceType.Resource)
            {
                GlobalFunction.ChangeSpriteAtlas(reward.icon, index);
                int num = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE) resourceId);
                Tab_LordLvAttribute tab = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
                int maxNum = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), (PlayerRes.RES_TYPE)resourceId);
                // A cap of 0 or less skips the test. Example: 9500 gold held plus an award of 1000
                // against a cap of 10000 makes 10500, which is more than 10000, so a warning is
                // shown.
                if (maxNum > 0 && maxNum < num + resourceNumber)
                {
                    reward.num.gameObject.SetActive(true);
                    reward.num.text = Global.GetString(resourceWarningDic[resourceId]);
                    warningNum++;
                    NGUITools.SetActive(reward.gameObject, true);
                }
            }
        }

        // The grid is only flagged to reposition here, while ShowAward repositions immediately.
        UIGrid grid = NGUITools.FindInParents<UIGrid>(reward1.gameObject);
        if (grid != null)
        {
            grid.repositionNow = true;
        }

        return warningNum > 0;
    }

	/// <summary>
	/// Shows a task's awards in two slots: index 0 goes to reward1 and every later index to
	/// reward2. With a single award only reward1 is written, and reward2 keeps whatever state it
	/// had. It is static so other panels can pass their own slots.
	/// </summary>
	public static void ShowAward(UIPlayerMissionReward reward1, UIPlayerMissionReward reward2, Tab_TaskList taskList)
    {
		for (int i = 0; i < taskList.GetAwardIDCount(); i++)
        {
            UIPlayerMissionReward reward = (i == 0) ? reward1 : reward2;

            int resourceType = taskList.GetAwardTypebyIndex(i);
            int resourceId = taskList.GetAwardIDbyIndex(i);
            int resourceNumber = taskList.GetAwardNumberbyIndex(i);

            int index = taskList.GetAwardIconbyIndex(i);

            bool show = true;

            // Award types of 0 or below hide the slot. The rest of the loop still writes to that
            // hidden slot.
            show = (resourceType > 0);
            NGUITools.SetActive(reward.gameObject, show);
            UIButtonMessage btn = reward.GetComponent<UIButtonMessage>();
            if (btn)
            {
                // The button parameter has the form "slot|textId", e.g. "0|12", and ShowRewardTip
                // parses it later.
                btn.strParam = string.Concat(i, "|", GetMissionAwardTextValue(resourceType, resourceId).ToString());
            }
			switch (resourceType)
			{
				case (int)Global.ResourceType.Resource:
				case (int)Global.ResourceType.Item:
				case (int)Global.ResourceType.UserPower:

					reward.resourceBG.SetActive(false);
					reward.relicBG.SetActive(true);
					
					reward.num.gameObject.SetActive(true);
					reward.num.text = resourceNumber.ToString();

                    GlobalFunction.ChangeSpriteAtlas(reward.icon, index);

                    // Rank stays 1 except for item awards, which read Rank from the item table to
                    // color relicBG.
                    int rank = 1;

			        switch (resourceType)
			        {
			            case (int) Global.ResourceType.Resource:
			            case (int) Global.ResourceType.UserPower:
			                break;
			            case (int) Global.ResourceType.Item:
			                Tab_Item t = TableManager.GetItemByID(resourceId);
			                rank = t.Rank;
			                break;
			        }

			        reward.relicBG.GetComponent<UISprite>().color = UIEquipment.GetEquipColorByRank(rank);

					break;

				// Hc awards show only their icon, without a number.
				case (int)Global.ResourceType.Hc:

					reward.resourceBG.SetActive(false);
					reward.relicBG.SetActive(true);
					
					reward.num.gameObject.SetActive(false);

					GlobalFunction.ChangeSpriteAtlas(reward.icon, index);
					break;
			}
        }

		UIGrid grid = NGUITools.FindInParents<UIGrid>(reward1.gameObject);
		if (grid != null)
		{
			grid.Reposition();
		}
	}
	
	/// <summary>
	/// Expects "slot|textId". Slot "0" means reward1 and any other value means reward2. A parameter
	/// without '|' or with a non-numeric text id is ignored.
	/// </summary>
	private void ShowRewardTip(string param)
	{
	    if (param.Contains("|"))
	    {
	        string[] tmpParams = param.Split('|');
	        string rootIndex = tmpParams[0];
	        UIPlayerMissionReward reward = rootIndex == "0" ? reward1 : reward2;
	        int valueId = 0;
	        if (int.TryParse(tmpParams[1], out valueId))
	        {
                UiItemBubbleManager.CreateItemBubble(reward.gameObject, Global.GetString(valueId), false, true, new Vector3(0.05f, 0.1f, 0f));
	        }
	    }
	}

    /// <summary>
    /// Returns the text id used for an award's tip: the name from the resource settings or item
    /// table, or a fixed id for UserPower. Other types, or missing rows, return 0.
    /// </summary>
    private static int GetMissionAwardTextValue(int resourceType, int resourceId)
    {
        switch (resourceType)
        {
            case (int)Global.ResourceType.Resource:
                Tab_ResourcesSetting t = TableManager.GetResourcesSettingByID(resourceId);
                if (t != null)
                {
                    return t.Name;
                }
                break;
            case (int)Global.ResourceType.Item:
                Tab_Item t1 = TableManager.GetItemByID(resourceId);
                if (t1 != null)
                {
                    return t1.Name;
                }
                break;
            case (int)Global.ResourceType.UserPower:
                return 4801;
        }
        return 0;
    }

    /// <summary>
    /// Arrow markers that SwitchCloseArrow and SwitchReminderArrow show or hide.
    /// </summary>
    public GameObject CloseArrow;

    public GameObject ReminderArrow;

    public void SwitchCloseArrow(bool b)
    {
        CloseArrow.SetActive(b);
    }

    public void SwitchReminderArrow(bool b)
    {
        ReminderArrow.SetActive(b);
    }

    /// <summary>
    /// Reset to false by InitUIData. CheckShowPortalTip shows the portal tip only while it is true.
    /// </summary>
    private bool notShowPortalTip = false;

    public void CheckShowPortalTip()
    {
        if (notShowPortalTip)
        {
            UiSlgManager.Active.ShowPortalTip();
        }
    }

    /// <summary>
    /// Counts the missions in progress that use the list display filter (DisplayType 0), skipping
    /// ids with no table row. The out value counts the Type 1 subset, e.g. four listed tasks with
    /// one daily return 4 and dailyMissionCount 1.
    /// </summary>
    public static int GetDoingMissionCount(out int dailyMissionCount)
    {
        int count = 0;
        dailyMissionCount = 0;
        foreach (int id in LobbyNetworkManager.playerMission.doing)
        {
            Tab_TaskList t = TableManager.GetTaskListByID(id);
            if (t != null && t.DisplayType == 0)
            {
                count++;
                if (t.Type == 1)
                {
                    dailyMissionCount++;
                }
            }
        }
        return count;
    }
}
