/*
 * Drives the HUD of the city map in the strategy scene. It keeps one instance per city map kind,
 * chosen through the static Active property, and each frame it refreshes resource counters,
 * timers, reminders and button states from the lobby network data. Tapping a foothold goes through
 * ShowBuildUi, which selects it through the CFH property and lets InitBuildInfo build the action
 * buttons from the building tables. The button callbacks then pass the work to UiSlgBuildManager
 * or to SlgManager build events, and HideBuildUi clears the selection. InitUIData must run on
 * scene entry, after Awake, and ReleaseUIData clears static flags and pending Invoke timers on
 * exit. Feature tutorials run as chained steps: each step moves the shared arrow held in ta and
 * subscribes the next step to FeatureTutorial.NextStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using VelbeRio.Table;

public class UiSlgManager : UiSlgBaseManager
{
    /// <summary>
    /// Set in Awake according to isNewCity. A later instance with the same flag replaces the
    /// earlier one.
    /// </summary>
    public static UiSlgManager ActiveNewCity;
    public static UiSlgManager ActiveOldCity;
    /// <summary>
    /// Returns the instance registered for the map that SlgManager reports as current. It is null
    /// until that map's manager has run Awake.
    /// </summary>
    public static UiSlgManager Active
    {
        get
        {
            if (SlgManager.IsNewCityMap())
            {
                return ActiveNewCity;
            }
            else
            {
                return ActiveOldCity;
            }
        }
    }

    public GameObject ladderTrigger;
    public GameObject bossRushTrigger;
    public GameObject cityUpgradableTrigger;
    public UILabel lordlvLabel;
    public GameObject armyRecuitTip;
    public GameObject portalEffect;
    public GameObject portalTip;
    public GameObject resExplanation;
    public Transform resExplanationAnchor;
    
	public GameObject BuildProgress;
    
	public GameObject moveTrigger;
    public GameObject backTrigger;

    public GameObject FunctionButtonUiObj;

    public GameObject BuildTipsUiObj;
    /// <summary>
    /// Handle of the info panel's disappear animation. UpdateTipsAnim polls it, and
    /// BuildTipsUiObjAnimStart marks that a fade is pending.
    /// </summary>
    ActiveAnimation BuildTipsUiObjAnim;
    bool BuildTipsUiObjAnimStart = false;

    public GameObject BuildButtonUiObj;
    public bool isNewCity = false;

    /// <summary>
    /// m_cfh is the foothold whose action buttons are shown. m_opCfh is a second selection with the
    /// same select and deselect handling.
    /// </summary>
    ClientFoothold m_cfh;
    ClientFoothold m_opCfh;
    /// <summary>
    /// Assigning deselects the previous foothold before selecting the new one, so only one foothold
    /// stays marked through this property. Assigning null just clears the mark. Writing m_cfh
    /// directly skips this, and the old foothold keeps its selected state.
    /// </summary>
    public ClientFoothold CFH
    {
        set
        {
            if (m_cfh != null)
            {
                m_cfh.SetIsSelect(false);
            }
            
            m_cfh = value;

            if (m_cfh != null)
            {
                m_cfh.SetIsSelect(true);
            }
        }
        get { return m_cfh; }
    }
    public ClientFoothold OP_CFH
    {
        set
        {
            if (m_opCfh != null)
            {
                m_opCfh.SetIsSelect(false);
            }

            m_opCfh = value;

            if (m_opCfh != null)
            {
                m_opCfh.SetIsSelect(true);
            }
        }
        get { return m_opCfh; }
    }
        
    public GameObject ShopBtnReminder;
    public UILabel ShopReminderLabel;

    /// <summary>
    /// True between ShowBuildUi and HideBuildUi. ShowBuildUi plays the opening sounds only when
    /// this changes from false to true, and HideBuildUi does its cleanup only while it is true.
    /// </summary>
    bool m_BuildUiIsActive = false;
    
    
    UILabel m_tips;

    int m_rebuildId;

    public GameObject m_goldIcon;
    public GameObject m_woodIcon;
    public GameObject m_stoneIcon;
    public GameObject m_soldierIcon;
    public GameObject m_metalIcon;
    public GameObject m_armyExpIcon;
    public GameObject m_hcIcon;
    public UILabel GoldRes;
    public GameObject GoldMaxRes;
    public UILabel StoneRes;
    public GameObject StoneMaxRes;
    public UILabel WoodRes;
    public GameObject WoodMaxRes;
    public UILabel MetalRes;
    public GameObject MetalMaxRes;
    public UILabel SoldierRes;
    public UISlider SoldierResSlider;
    public UILabel m_shildTime;

    public GameObject fullTips;

    public UILabel BuildLevel;
    public UILabel BuildName;
    public UILabel BuildCDTime;
		public GameObject BuildCDSleepZ; // 건축 대기원
		public UISlider BuildCDForeground;
		public GameObject BuildCDBackgroundUN; // 건축 대기원 어둡게
    public UILabel BuildDetalInfo;
    public GameObject BuildProductionInfo;
    public GameObject BuildProductionBuffInfo;
    public GameObject BuildProductionTownInfo;

    public UILabel ArmyExpRes;
    public UISlider ArmyExpResSlider;

    public GameObject BuildLevelBG;

    //new add.
    public GameObject LeftNormal;
    public GameObject LeftBattle;

    public UILabel PlayerArmyTotalPower;
	public UILabel HcRes;
    public GameObject BuildButton_Use;
    public GameObject BuildButton_Enter;
    public GameObject BuildButton_Rebuild;
    public GameObject BuildButton_Upgrad;
    public GameObject BuildButton_BreakOut;
    public GameObject BuildButton_BigInfo;

    public GameObject BuildButton_SpeedUp;
    public UILabel BuildButton_SpeedUpPrice;

    public UIGrid BuildButtonGrid;

    public UILabel achievementRecieveCount;
    
    public GameObject missionTipObj;
    public UILabel missionTipLabel;
    /// <summary>
    /// String IDs for the mission tip. Row 0 is used when there are only new missions and row 1
    /// when a mission is in progress. ShowMissionTip picks one of the three columns at random.
    /// </summary>
    int[,] missionTipLanguage = { { 1492, 1493, 1494 }, { 1495, 1496, 1497 } };

    public GameObject gachaFreeTrigger;

    /// <summary>
    /// Static request consumed by CheckGotoWorldMap during the next InitUIData. Together with
    /// SlgManager.Is_NeedOpenWorldMap it makes the city open the world map at once. ReleaseUIData
    /// also clears it.
    /// </summary>
    public static bool gotoWorldMap = false;

    /// <summary>
    /// Set by ShowBottonRightBtn. While it is true, ShowMissionTip neither shows the tip nor
    /// schedules its next run.
    /// </summary>
    bool bIsHidedBottomRight = false;
    public GameObject bottomRightBtns;
    public GameObject cityButton;
    public GameObject achievementButton;
    public GameObject portalButton;
    public GameObject shopButton;

    /// <summary>
    /// When set before a foothold is opened, InitBuildInfo calls OnButtonLevelUp right after
    /// filling the buttons and then clears it. HideBuildUi and ReleaseUIData also clear it, so a
    /// stale request does not move to another building.
    /// </summary>
    public static bool isAutoOpenUpgrade = false;

    // Use this for initialization

    void Awake()
    {
        // Registers the instance as the new-city or the old-city manager, according to the
        // inspector flag. It then caches the UI camera's event mask, which
        // EnableEventReceiver(true) restores after a tutorial has zeroed it, so Awake must run
        // before any tutorial toggles events.
        if (isNewCity)
        {
            ActiveNewCity = this;
        }
        else
        {
            ActiveOldCity = this;
        }

        //이벤트 필터 백업
        cameraMaskCache = uiCamera.eventReceiverMask;
    }

    void Start()
    {
        // When the component starts, the UI entries with IDs 3 and 5 are first set inactive and
        // then closed.
        GlobalFunction.GetUIManager().SetUIActive(3, false);
        GlobalFunction.GetUIManager().SetUIActive(5, false);
        //close ui
        GlobalFunction.GetUIManager().CloseUI(3, true);
        GlobalFunction.GetUIManager().CloseUI(5, true);
    }

    /// <summary>
    /// Polls the HUD state every frame instead of reacting to events. Each helper does its own
    /// visibility checks and timing, so anything added here costs work on every frame.
    /// </summary>
    public void Update()
    {
        UpdateCommon();
        UpdateUiResAnimation();

        UpdateCommandPoint();
        UIPlayerAchievement.UpdateAchievementCountUI();

        UpdateShieldTime();
        UpdateBuildCD();
        UpdateTipsAnim();

        UpdateCombat();

        UpdateOnlineAward();

        CheckExplodeAnswer();
        UpdateMyExtraEnemy();
		UpdateShopBtnReminder();
        UpdateEnterButton();
        UpdateSpeedUp();
        UpdateExchange();
        UpdateActivityReminder();
        UpdatePlayerArmyTotalPower();
    }

    private void UpdatePlayerArmyTotalPower()
    {
        // Adds up GetArmyPointForShow over every army in the player's list. Armies of 1200 and 800
        // show 2000, and an empty list shows 0.
        var lfw = LobbyNetworkManager.playerArmy.GetArmyList();
        int armyTotalPower = 0;
        for (int i = 0; i < lfw.Count; i++)
        {
            armyTotalPower += lfw[i].GetArmyPointForShow();
        }
        PlayerArmyTotalPower.text = armyTotalPower.ToString();
    }

    #region Enter Button Effect
    /// <summary>
    /// The locals are named for Enter, but the sprite is the Use button's background. While a
    /// foothold is selected, the bounce runs when the foothold shows its update trigger or the
    /// daily mission type is Raid, and it is stopped otherwise.
    /// </summary>
    void UpdateEnterButton()
    {
        UISprite enterBtnSprite = BuildButton_Use.transform.Find("Background").GetComponent<UISprite>();
        ActiveAnimation enterBtnAA = null;
        if (m_cfh != null && enterBtnSprite != null)
        {
            enterBtnAA = enterBtnSprite.GetComponent<ActiveAnimation>();
            if (!m_cfh.isShowingUpdateTrigger && UIPlayerMission.dailyMissionType != UIPlayerMission.DailyMissionType.Raid)
            {
                //need stop.
                if (enterBtnAA != null && enterBtnAA.isPlaying)
                {
                    // onFinished is cleared first so that LoopPlayAnimation cannot restart the
                    // bounce. Recover then returns the sprite to its rest pose.
                    enterBtnAA.onFinished = null;

                    enterBtnAA.Recover();
                }
            }
            else
            {
                // The bounce starts only while the sprite's Animation component is disabled. Once
                // it is playing, LoopPlayAnimation replays it.
                if (!enterBtnSprite.animation.enabled)
                {
                    //need play.
                    enterBtnAA = ActiveAnimation.Play(enterBtnSprite.animation, "Button_Bound", AnimationOrTween.Direction.Forward);
                    if (enterBtnAA != null)
                    {
                        enterBtnAA.onFinished = LoopPlayAnimation;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Shows the shop badge with the number of gift packages that need a reminder, so 3 gives the
    /// label "3". A count of zero or less hides the badge. Nothing happens when the badge object is
    /// not assigned.
    /// </summary>
    void UpdateShopBtnReminder()
    {
        if (ShopBtnReminder)
        {
            int reminderCount = LobbyNetworkManager.playerGiftPackage.FindReminderGiftCount();
            if (reminderCount > 0)
            {
                ShopReminderLabel.text = "" + reminderCount;
                ShopBtnReminder.SetActive(true);
            }
            else
            {
                ShopBtnReminder.SetActive(false);
            }
        }
    }
    #endregion

    #region Shield Time
    void UpdateShieldTime()
    {
        SetShieldTimeText();
    }
    #endregion

    #region Build CD
    /// <summary>
    /// Refreshes the builder counter while the building name is visible and a foothold is selected.
    /// The counter row is hidden for portal buildings, and the parent grid is told to reposition on
    /// every call so the neighbouring entries close the gap.
    /// </summary>
    void UpdateBuildCD()
    {
        if (BuildName.gameObject.activeInHierarchy && m_cfh)
        {
            Tab_BuildingBase buildData = DataTables.GetSlgBuildBaseData(m_cfh.data.m_currentBuildId);

            if (buildData != null)
            {
                BuildCDTime.transform.parent.gameObject.SetActive(buildData.Kind != DataTables.GameConst.PortalBuildingKind);

                BuildCDTime.transform.parent.parent.GetComponent<UIGrid>().repositionNow = true;

                if (BuildCDTime.gameObject.activeInHierarchy)
                {
					// Needs an attribute row for the current lord level. Its CraftsmanPower is the
					// denominator of both the text and the slider.
					Tab_LordLvAttribute tLordLevelAttribute = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());

					int buildCDNum = GlobalFunction.GetBuildCd();

					// Shows the available builders against CraftsmanPower: 3 of 5 gives "3/5" and
					// a slider value of 0.6. Below 1 builder, the sleep icon and the darkened
					// background are switched on.
					BuildCDTime.text = string.Format("{0}/{1}", buildCDNum,tLordLevelAttribute.CraftsmanPower);


					// 건축대기원을 어둡게 하자
					bool isBuildCDnumZero = buildCDNum < 1;

					BuildCDSleepZ.SetActive(isBuildCDnumZero);
					BuildCDBackgroundUN.SetActive(isBuildCDnumZero);


					// 대기원 슬라이더
					BuildCDForeground.sliderValue = ((float)buildCDNum) / tLordLevelAttribute.CraftsmanPower;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Puts string 996 on the label first and replaces it with h:mm:ss only while shield time is
    /// left. For 3725 seconds, hour is 1, minute is 3725/60 % 60 = 2 shown as "02" and second is 5
    /// shown as "05", giving "1:02:05". Hours are neither padded nor wrapped, so 100000 seconds
    /// gives "27:46:40".
    /// </summary>
    void SetShieldTimeText()
    {
        string iconString = Global.GetString(996);
        m_shildTime.text = iconString;
        long shieldleft = GlobalFunction.GetPlayerShieldLeftTime();


        if (shieldleft > 0)
        {
            long hour = shieldleft / 3600;
            long min = shieldleft / 60 % 60;
            string strMin = min < 10 ? "0" + min : min.ToString();
            long second = shieldleft % 60;
            string strSecond = second < 10 ? "0" + second : second.ToString();
            m_shildTime.text = hour + ":" + strMin + ":" + strSecond;
        }
    }

    #region UI Data
    /// <summary>
    /// Runs on entering the city scene. It claims UiSlgBaseManager.Active and clears tutorial locks
    /// before the base class loads data. It may then leave straight for the world map and skip all
    /// the HUD setup below.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        UiSlgBaseManager.Active = this;

        RecoverTutorials();

		base.InitUIData(fhId, dbIndex);

        //need goto world map scene.
        if (CheckGotoWorldMap())
        {
            // Returning here leaves the building panel, resource labels, reminders and tutorial
            // checks untouched, because the world map UI is opened instead.
            return;
        }

        ShowFunctionButtonUi();
        InitBuildUi();
        HideFullTips();

        // The army recruit tip takes priority: the army experience tip is checked only when no
        // recruit tip was shown. Neither tip exists on the new city map.
        if (!SlgManager.IsNewCityMap())
        {
            if (!CheckShowArmyRecruitTips())
            {
                CheckArmyExpFullTips();
            }
        }

        UpdateResInfo();

        InitPortalButton();

        // Starts the mission tip loop 3 seconds from now. ShowMissionTip schedules itself again,
        // and ReleaseUIData cancels it.
        this.Invoke("ShowMissionTip", 3f);

        CheckShowOnlineBtn();
        onlineInfo.SetActive(false);

        CheckTutorialStatus();

        // Closes popups that may be left over from an earlier visit, so the HUD starts with no tip
        // or info panel open.
        HideResInfo();
        CloseArmyRecruit();
        CloseEquipPackageFull();
        CloseBuildInfoBtn();
        ClosePortalTip();
        NGUITools.SetActive(missionTipObj, false);

        // The slide-in animations for the bottom-right panel and the online bonus exist only on
        // the old city map.
        if (!SlgManager.IsNewCityMap())
        {
            ActiveAnimation.Play(BRBtnAnim.animation, "BottomRightPanel_Appear", AnimationOrTween.Direction.Forward);
            ActiveAnimation.Play(onlineTips.animation, "OnlineBonus_Appear", AnimationOrTween.Direction.Forward);
        }
        UpdateExtraEnemyIcon();
        RefreshAllyReminder();

        TutorialHideArrow(SlgMission.Arrow2dType.Quest);
        GuildLogic.OnEnterScene(0);
        UIShowSequence.ShowNextUI();
        CheckShowCityShopBtns();
        
        if (!SlgManager.IsNewCityMap())
        {
            InitHeroSlot();
        }
        RefreshOrderReminder();
        RefreshOrderNum();
        RefreshMonthCardReminder();
        RefreshDailySignInReminder();
        RefreshAllyRewardReminder();
        // The left-bottom area starts in normal mode. leftBottomIsNormal must match this so that a
        // later ChangeLeftBottom(true) does not replay the appear animation.
        LeftNormal.SetActive(true);
        LeftBattle.SetActive(false);
        leftBottomIsNormal = true;
        UpdateHeroReminder();
        UpdateTroopReminder();
        UpdateExchange();
        //city boss rush
        SlgManager.CheckBossRushNew();
        if (SlgManager.IsInSelfMode())
        {
            // The player's current tutorial step starts again, since RecoverTutorials above
            // cleared its locks.
            Tutorial.CheckTutorialProgress();
        }
    }

    /// <summary>
    /// Re-activates onlineTips without checking any condition.
    /// </summary>
    public void CheckShowOnlineBtn()
    {
        onlineTips.SetActive(true);
    }

    /// <summary>
    /// Static, so other code can test for and consume a pending jump. The first foothold whose
    /// building kind is the portal supplies the ID passed to the world map UI, so a portal foothold
    /// must exist whenever a jump is requested. The loop stops at the first match.
    /// </summary>
    public static bool CheckGotoWorldMap()
    {
        if (gotoWorldMap || SlgManager.Is_NeedOpenWorldMap)
        {
            gotoWorldMap = false;
            SlgManager.Is_NeedOpenWorldMap = false;

            NwFoothold PortalBuild = null;
            foreach (var pair in SlgManager.GetFhData())
            {
                Tab_BuildingBase buildData = TableManager.GetBuildingBaseByID(pair.m_currentBuildId);
                if (buildData.Kind == DataTables.GameConst.PortalBuildingKind)
                {
                    PortalBuild = pair;
                    break;
                }
            }

            SlgCameraControl.Active.DisableCamera();
            // Opens the portal building's UI right after entering the scene when a world-map jump
            // was requested. The flags are cleared first, so this happens only once.
            GlobalFunction.GetUIManager().SetUIActive(PortalBuild.m_id, 0, UIInfo.UIFeature_World_Map_UI, true, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs through Invoke. With the bottom-right panel visible, it shows the tip when a mission is
    /// in progress or a new one exists, hides it after 5 seconds and runs again after 60. With no
    /// mission it deactivates the tip and does not reschedule. While the panel is hidden it does
    /// nothing at all, so the loop ends until InitUIData starts it again.
    /// </summary>
    void ShowMissionTip()
    {
        if (bIsHidedBottomRight == false)
        {
            int missionCount = 0;
            bool haveMission = UIPlayerMission.GetDoingMissionCount(out missionCount) > 0;
            bool haveNewMission = LobbyNetworkManager.playerMission.HaveNewMission();

            NGUITools.SetActive(missionTipObj, haveMission || haveNewMission);

            if (haveMission || haveNewMission)
            {
                ActiveAnimation.Play(missionTipObj.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

                // Uses row 1 when a mission is in progress and row 0 when there are only new
                // missions. The integer overload Random.Range(0, 3) returns 0, 1 or 2, which picks
                // one of the three columns.
                int tipType = haveMission ? 1 : 0;
                missionTipLabel.text = Global.GetString(missionTipLanguage[tipType, UnityEngine.Random.Range(0, 3)]);

                this.Invoke("ShowMissionTip", 60);
                this.Invoke("HideMissionTip", 5f);
            }
        }
    }

    /// <summary>
    /// Only plays the disappear animation. The object stays active, so ShowMissionTip can replay
    /// the appear animation on it.
    /// </summary>
    public void HideMissionTip()
    {
        ActiveAnimation.Play(missionTipObj.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
    }

    public override void InitPlayerInfo()
    {
        base.InitPlayerInfo();
    }

    /// <summary>
    /// Undoes the state set up by InitUIData. The static jump and auto-upgrade flags are cleared
    /// and both mission tip timers are cancelled, so no Invoke fires on the released HUD.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        gotoWorldMap = false;
        isAutoOpenUpgrade = false;
        TutorialArmyIndicator.SetActive(false);
        this.CancelInvoke("ShowMissionTip");
        this.CancelInvoke("HideMissionTip");
        HideMissionTip();
    }

	public bool NeedTutorialArmyUIDisable()
	{
		return false;
	}

    /// <summary>
    /// Guards the menu openers for store, achievements, relic and resource info: true means a
    /// tutorial blocks them. NeedTutorialArmyUIDisable returns false, so the result equals
    /// Tutorial.IgnoreResBuy.
    /// </summary>
    public bool NeedTutorialUIDisable()
    {
        if (Tutorial.IgnoreResBuy || NeedTutorialArmyUIDisable())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// In a limited frozen tutorial scene only the achievement button is hidden, and the city
    /// button is left as it is. Otherwise both buttons are shown.
    /// </summary>
    public void CheckTutorialStatus()
    {
        if (Tutorial.InLimitedFrozenScene())
        {
            achievementButton.SetActive(false);
        }
        else
        {
            cityButton.SetActive(true);
            achievementButton.SetActive(true);
        }
    }

    /// <summary>
    /// Re-enables the colliders of the bottom-right buttons, the online award button and the Use,
    /// Upgrade and Enter building buttons. Rebuild and BreakOut are switched separately by
    /// SwitchButtonUiBuildDemolish.
    /// </summary>
    public void ResetButtonUiTouch()
    {
        cityButton.collider.enabled = true;
        achievementButton.collider.enabled = true;
        portalButton.collider.enabled = true;
        shopButton.collider.enabled = true;
        onlineAwardButton.transform.Find("Button").collider.enabled = true;

        BuildButton_Use.collider.enabled = true;
        BuildButton_Upgrad.collider.enabled = true;
        BuildButton_Enter.collider.enabled = true;
    }

    public void SwitchButtonUiBuildDemolish(bool b)
    {
        BuildButton_Rebuild.collider.enabled = b;
        BuildButton_BreakOut.collider.enabled = b;
    }

    /// <summary>
    /// Turns touch on or off for the bottom-right buttons and both online award buttons. The Use,
    /// Upgrade and Enter colliders are set to true whatever the argument is.
    /// </summary>
    public void SwitchButtonUiTouch(bool b)
    {
        cityButton.collider.enabled = b;
        achievementButton.collider.enabled = b;
        portalButton.collider.enabled = b;
        shopButton.collider.enabled = b;
        onlineAwardButton.transform.Find("Button").collider.enabled = b;
        onlineTimeRoot.transform.Find("Button").collider.enabled = b;

        BuildButton_Use.collider.enabled = true;
        BuildButton_Upgrad.collider.enabled = true;
        BuildButton_Enter.collider.enabled = true;
    }

    /// <summary>
    /// Shows the tutorial pointer for one target. For BuildingButton, param selects the button: 0
    /// is Use, 1 Enter, 2 Upgrade, 3 Rebuild and 4 BreakOut, and any other value shows nothing.
    /// Arrows are child objects named "Arrow", or "Child/Arrow" on the achievement button, and a
    /// missing child is skipped.
    /// </summary>
    public void TutorialShowArrow(SlgMission.Arrow2dType type, int param)
    {
        switch (type)
        {
            case SlgMission.Arrow2dType.Army:
                // Besides the indicator, this also activates the army list and shows the
                // left-bottom frame.
                ArmyListUiObj.SetActive(true);
                TutorialArmyIndicator.SetActive(true);
                ShowLBFrame(true);
                break;
            case SlgMission.Arrow2dType.BuildingButton:
                UnityEngine.Transform ta = null;
                if (param == 0)
                {
                    ta = BuildButton_Use.transform.Find("Arrow");
                }
                else if (param == 1)
                {
                    ta = BuildButton_Enter.transform.Find("Arrow");
                }
                else if (param == 3)
                {
                    ta = BuildButton_Rebuild.transform.Find("Arrow");
                }
                else if (param == 2)
                {
                    ta = BuildButton_Upgrad.transform.Find("Arrow");
                }
                else if (param == 4)
                {
                    ta = BuildButton_BreakOut.transform.Find("Arrow");
                }
                if (ta)
                {
                    ta.gameObject.SetActive(true);
                }
                break;
            // World map arrows are passed to the world map UI when it exists and are ignored
            // otherwise.
            case SlgMission.Arrow2dType.PveExplore:
                if (UIWorldMapManager.Active)
                {
                    UIWorldMapManager.Active.ShowPveExploreArrow();
                }
                break;
            case SlgMission.Arrow2dType.Quest:
                UnityEngine.Transform QuestA = achievementButton.transform.Find("Child/Arrow");
                if (QuestA)
                {
                    QuestA.gameObject.SetActive(true);
                }
                break;
            case SlgMission.Arrow2dType.QuestClose:
                if (UIPlayerMission.Inst)
                {
                    UIPlayerMission.Inst.SwitchCloseArrow(true);
                }
                break;
            case SlgMission.Arrow2dType.QuestCollect:
                if (UIPlayerMission.Inst)
                {
                    UIPlayerMission.Inst.SwitchReminderArrow(true);
                }
                break;
        }
    }

    /// <summary>
    /// For BuildingButton all five button arrows are hidden at once, so no param is needed.
    /// InitUIData uses the Quest case to clear the achievement arrow on every scene entry.
    /// </summary>
    public void TutorialHideArrow(SlgMission.Arrow2dType type)
    {
        switch (type)
        {
            case SlgMission.Arrow2dType.Army:
                ArmyListUiObj.SetActive(true);
                TutorialArmyIndicator.SetActive(false);
                break;
            case SlgMission.Arrow2dType.BuildingButton:
                UnityEngine.Transform ta = null;
                ta = BuildButton_Use.transform.Find("Arrow");
                if (ta)
                {
                    ta.gameObject.SetActive(false);
                }
                ta = BuildButton_Enter.transform.Find("Arrow");
                if (ta)
                {
                    ta.gameObject.SetActive(false);
                }
                ta = BuildButton_Rebuild.transform.Find("Arrow");
                if (ta)
                {
                    ta.gameObject.SetActive(false);
                }
                ta = BuildButton_Upgrad.transform.Find("Arrow");
                if (ta)
                {
                    ta.gameObject.SetActive(false);
                }
                ta = BuildButton_BreakOut.transform.Find("Arrow");
                if (ta)
                {
                    ta.gameObject.SetActive(false);
                }
                break;
            case SlgMission.Arrow2dType.PveExplore:
                if (UIWorldMapManager.Active)
                {
                    UIWorldMapManager.Active.HidePveExploreArrow();
                }
                break;
            case SlgMission.Arrow2dType.Quest:
                UnityEngine.Transform QuestTA = achievementButton.transform.Find("Child/Arrow");
                if (QuestTA)
                {
                    QuestTA.gameObject.SetActive(false);
                }
                break;
            case SlgMission.Arrow2dType.QuestClose:
                if (UIPlayerMission.Inst)
                {
                    UIPlayerMission.Inst.SwitchCloseArrow(false);
                }
                break;
            case SlgMission.Arrow2dType.QuestCollect:
                if (UIPlayerMission.Inst)
                {
                    UIPlayerMission.Inst.SwitchReminderArrow(true);
                }
                break;
        }
    }

    /// <summary>
    /// Finishes a fade started by CloseBuildInfoBtn, ShowBuildUi or HideBuildUi. Once the disappear
    /// animation stops playing, the panel is deactivated and the pending flag cleared. If the
    /// handle is null, the flag stays set and nothing happens.
    /// </summary>
    void UpdateTipsAnim()
    {
        if (BuildTipsUiObjAnimStart)
        {
            if (BuildTipsUiObjAnim != null && !BuildTipsUiObjAnim.isPlaying)
            {
                BuildTipsUiObjAnimStart = false;
                BuildTipsUiObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the fade only when the panel is active. It also re-enables the big info button, which
    /// OnOpenBuildDetailInfo disables while the panel is open.
    /// </summary>
    public void CloseBuildInfoBtn()
    {
        if (BuildTipsUiObj.activeSelf)
        {
            BuildTipsUiObjAnimStart = true;
            BuildTipsUiObjAnim = ActiveAnimation.Play(BuildTipsUiObj.animation, "Building_Infor_Disappear", AnimationOrTween.Direction.Forward);
        }
        BuildButton_BigInfo.collider.enabled = true;
    }

    /// <summary>
    /// Selects the foothold again and rebuilds its buttons, without the sounds, the tutorial steps
    /// or the ownership check of ShowBuildUi.
    /// </summary>
    public void UpdateCHF(ClientFoothold cfh)
    {
        CFH = cfh;
        InitBuildInfo();
    }

    public void ShowFunctionButtonUi()
    {
        FunctionButtonUiObj.SetActive(true);
    }
    public void HideFunctionButtonUi()
    {
        FunctionButtonUiObj.SetActive(false);
    }

    public bool IsBuildUiActive()
    {
        return m_BuildUiIsActive;
    }

    /// <summary>
    /// Entry point when a foothold is tapped. The first call after the UI was hidden starts the
    /// info panel fade, marks the build UI active and turns on the building's SFX and click sounds.
    /// Later taps while the UI is open skip that block. cfh must not be null, because its data is
    /// read after the block.
    /// </summary>
    public void ShowBuildUi(ClientFoothold cfh)
    {
        if (!m_BuildUiIsActive)
        {
            if (BuildTipsUiObj.activeSelf)
            {
                BuildTipsUiObjAnimStart = true;
                BuildTipsUiObjAnim = ActiveAnimation.Play(BuildTipsUiObj.animation, "Building_Infor_Disappear", AnimationOrTween.Direction.Forward);
            }

            m_BuildUiIsActive = true;

            if (cfh != null)
            {
                AnimationAndBindViewer aab1 = cfh.GetComponentInChildren<AnimationAndBindViewer>();
                if (aab1 != null)
                {
                    aab1.m_isPlaySFX = true;
                }

                SoundTriggerByClick soundTB1 = cfh.GetComponent<SoundTriggerByClick>();
                if (soundTB1 != null)
                {
                    soundTB1.ClickPlaySound();
                }

                SoundTriggerByClick soundTB2 = cfh.GetComponentInChildren<SoundTriggerByClick>();
                if (soundTB2 != null)
                {
                    soundTB2.ClickPlaySound();
                }
            }
        }

        // Only a foothold that is operable, and whose current owner type equals its default owner
        // type, gets the button panel. Any other foothold closes the build UI instead.
        if (cfh.data.m_operatActive && cfh.data.m_currentOwnerType == cfh.data.m_defaultOwnerType)
        {
            CFH = cfh;
            InitBuildInfo();


            Tab_BuildingBase tabBuild = TableManager.GetBuildingBaseByID(cfh.data.m_currentBuildId);
            // Each building kind advances step 1 of its feature tutorial. The portal advances both
            // the raid tutorial and the PVE tutorial.
            if ((int)DataTables.GameConst.PortalBuildingKind == tabBuild.Kind)
            {
                FeatureTutorial.DoNextStep(FeatureTutorial.Type.StartRaid, FeatureTutorial.Step.Step1);
                FeatureTutorial.DoNextStep(FeatureTutorial.Type.PVE, FeatureTutorial.Step.Step1);
            }
            else if ((int)DataTables.GameConst.CityBuildingKind == tabBuild.Kind)
            {
                FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradCity, FeatureTutorial.Step.Step1);
            }
            else if ((int)DataTables.GameConst.BarrackBuildingKind == tabBuild.Kind)
            {
                FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradBarrack, FeatureTutorial.Step.Step1);
            }
            else if ((int)DataTables.GameConst.GachaBuildingKind == tabBuild.Kind)
            {
                FeatureTutorial.DoNextStep(FeatureTutorial.Type.Gacha, FeatureTutorial.Step.Step1);
            }
        }
        else
        {//close ui
            HideBuildUi();
        }
        // The build operator state is reset to None on every tap. The Use, Enter, Rebuild,
        // BreakOut and old-city Upgrade callbacks act only in that state.
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
    }

    /// <summary>
    /// Lets a building skip its button panel. When its use function has 1 at parameter index 7, the
    /// Use action runs at once; failing that, the same test on the into function runs Enter. A true
    /// result tells InitBuildInfo to stop.
    /// </summary>
    bool CheckFunctionImmediately(ClientFoothold cfh)
    {
        Tab_BuildingBase buildData = DataTables.GetSlgBuildBaseData(cfh.data.m_currentBuildId);

        Tab_BuildRelationship BuildOp = DataTables.GetSlgBuildOperateData(cfh.data.m_currentBuildId);

        if (buildData != null && BuildOp != null)
        {
            Tab_NodeFunction uf = TableManager.GetNodeFunctionByID(buildData.UseFunction);
            Tab_NodeFunction intof = TableManager.GetNodeFunctionByID(buildData.IntoFunction);
            if (uf != null && uf.GetParbyIndex(7) == 1)
            {
                OnButtonUse();
                return true;
            }
            if (intof != null && intof.GetParbyIndex(7) == 1)
            {
                OnButtonEntey();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds the action panel for m_cfh from its building base row and its relationship row. With
    /// no foothold, or with either row missing, the panel is left as it is. Each button's
    /// visibility, icon and label come from the tables, and the grid is repositioned at the end.
    /// </summary>
    public void InitBuildInfo()
    {
        if (m_cfh)
        {
            if (SlgManager.IsNewCityMap())
            {
                // On the new city map the foothold shows a cursor; HideBuildUi hides it again.
                m_cfh.ShowCursor();
            }
            if (SlgMissionManager.Active)
            {
                SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILD_UI_OPEN, (int)m_cfh.data.m_id);
            }
            Tab_BuildingBase buildData = DataTables.GetSlgBuildBaseData(m_cfh.data.m_currentBuildId);

            Tab_BuildRelationship BuildOp = DataTables.GetSlgBuildOperateData(m_cfh.data.m_currentBuildId);

            if (buildData != null && BuildOp != null)
            {
                if (CheckFunctionImmediately(m_cfh))
                {
                    return;
                }

                NGUITools.SetActive(BuildButtonUiObj, true);

                bool haveNewBuild = false;
                // A UseFunction above 0 means the building has a Use action. Its icon and text
                // come from slot 0 of the building row, while Enter uses slot 1.
                if (buildData.UseFunction > 0)
                {
                    UISprite useBtnBg = BuildButton_Use.transform.Find("Background").GetComponent<UISprite>();

                    // The animation is disabled and any bounce is stopped before the sprite
                    // changes, so a bounce from the previous foothold does not carry over. The
                    // bounce is restarted below only while this foothold shows its update trigger.
                    useBtnBg.animation.enabled = false;

                    ActiveAnimation btnAA = useBtnBg.GetComponent<ActiveAnimation>();

                    if (btnAA)
                    {
                        btnAA.onFinished = null;
                        btnAA.Recover();
                    }

                    GlobalFunction.ChangeSpriteAtlas(useBtnBg, buildData.GetIconIDbyIndex(0));
                    BuildButton_Use.transform.Find("Label").GetComponent<UILabel>().text = Global.GetString(buildData.GetTextIDbyIndex(0));
                    BuildButton_Use.SetActive(true);

                    if (m_cfh.isShowingUpdateTrigger)
                    {
                        btnAA = ActiveAnimation.Play(useBtnBg.animation, "Button_Bound", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
                        btnAA.onFinished = LoopPlayAnimation;
                    }

                    // The Rebuild effect marks new choices: it is set when any building this
                    // foothold can be rebuilt into is flagged new in the player's misc data. It is
                    // computed only inside the Use branch, so a building without a Use action
                    // never shows it.
                    List<int> buildType = UiSlgBuildManager.GetRebuildItems(m_cfh);
                    for (int i = 0; i < buildType.Count; i++)
                    {
                        Tab_BuildingBase rb = DataTables.GetSlgBuildBaseData(buildType[i]);
                        haveNewBuild = haveNewBuild || LobbyNetworkManager.playerMisc.GetBuildingIsNew(rb.ID);
                    }
                }
                else
                {
                    BuildButton_Use.SetActive(false);
                }

                if (buildData.IntoFunction > 0)
                {
                    UISprite enterBtnBg = BuildButton_Enter.transform.Find("Background").GetComponent<UISprite>();

                    ActiveAnimation btnAA = enterBtnBg.GetComponent<ActiveAnimation>();

                    if (btnAA)
                    {
                        btnAA.onFinished = null;
                        btnAA.Recover();
                    }

                    GlobalFunction.ChangeSpriteAtlas(enterBtnBg, buildData.GetIconIDbyIndex(1));
                    BuildButton_Enter.transform.Find("Label").GetComponent<UILabel>().text = Global.GetString(buildData.GetTextIDbyIndex(1));
                    BuildButton_Enter.SetActive(true);
                    
                    UpdateBuildButtonNew();

                    // Rewinds every animation state on the Enter background to time 0 and samples
                    // it. The button then shows its first frame instead of a pose left over from
                    // before.
                    foreach (AnimationState ast in enterBtnBg.animation)
                    {
                        ast.time = 0;
                    }

                    enterBtnBg.animation.Sample();
                }
                else
                {
                    BuildButton_Enter.SetActive(false);
                }

                // Rebuild appears when GetRebuildItems yields at least one option.
                List<string> ss = GetRebuildItems();

                if (ss != null && ss.Count > 0)
                {
                    BuildButton_Rebuild.SetActive(true);

                    BuildButton_Rebuild.transform.Find("Effect").gameObject.SetActive(haveNewBuild);
                }
                else
                {
                    BuildButton_Rebuild.SetActive(false);
                }

                // Upgrade starts hidden. It appears only when the relationship row allows
                // levelling and no command slot is already busy on this foothold. The territory
                // core building then always qualifies, and other buildings need main city level 2
                // or the new city map.
                BuildButton_Upgrad.SetActive(false);
                if (BuildOp.LevelUp > 0 && LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(m_cfh.data.m_id) == null)
                {
                    if (LobbyNetworkManager.TerrCoreBuildId == m_cfh.data.m_id)
                    {
                        BuildButton_Upgrad.SetActive(true);
                    }
                    else if (GlobalFunction.GetMainCityLv() >= 2 || SlgManager.IsNewCityMap())
                    {
                        BuildButton_Upgrad.SetActive(true);
                    }
                }

                // The new city shows a speed-up button with its HC price while a command slot is
                // busy on this foothold. The old city instead shows BreakOut, except when
                // CanRemove equals 1.
                if (SlgManager.IsNewCityMap())
                {
                    BuildButton_SpeedUp.SetActive(false);
                    CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(m_cfh.data.m_id);
                    if (cs != null)
                    {
                        BuildButton_SpeedUp.SetActive(true);
                        int HC = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), (Global.CommandSlotType)cs.type);
                        BuildButton_SpeedUpPrice.text = HC.ToString();
                    }
                }
                else
                {
                    if (BuildOp.CanRemove == 1)
                    {
                        BuildButton_BreakOut.SetActive(false);
                    }
                    else
                    {
                        BuildButton_BreakOut.SetActive(true);
                    }
                }

                BuildButton_BigInfo.SetActive(true);
                BuildButton_BigInfo.collider.enabled = true;

                // String 755 has "%1" replaced by the level, so level 3 puts "3" in its place. The
                // level label and its background are hidden for level 0 or below.
                BuildLevel.text = Global.GetString(755).Replace("%1", "" + buildData.Level);
				bool hasLevel = buildData.Level>0;
                NGUITools.SetActive(BuildLevelBG, hasLevel);
                NGUITools.SetActive(BuildLevel.transform.parent.gameObject, hasLevel);

                BuildName.text = Global.GetString (buildData.Name);
                BuildButtonGrid.repositionNow = true;

                // The auto-upgrade request is served here once and then cleared.
                if (isAutoOpenUpgrade)
                {
                    OnButtonLevelUp();
                    isAutoOpenUpgrade = false;
                }
            }
        }
    }

    /// <summary>
    /// Only portal buildings get markers. A new Ladder unlock puts NEW on Enter; otherwise a new
    /// Raid unlock puts the marker on Use. Any other building, or no foothold, clears both markers.
    /// When a foothold is selected, its building row must exist.
    /// </summary>
    public void UpdateBuildButtonNew()
    {
        bool showNew = false;
        bool ShowEvent = false;
        if (m_cfh)
        {
            Tab_BuildingBase buildData = DataTables.GetSlgBuildBaseData(m_cfh.data.m_currentBuildId);

            if (buildData.Kind == DataTables.GameConst.PortalBuildingKind)
            {
                if (PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Ladder, string.Empty))
                {
                    showNew = true;
                }
                else if (PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Raid, string.Empty))
                {
                    ShowEvent = true;
                }
            }
        }
        BuildButton_Enter.transform.Find("Label_NEW").gameObject.SetActive(showNew);
        BuildButton_Use.transform.Find("Label_NEW").gameObject.SetActive(ShowEvent);
    }

    //Normal-0,Battle-1
    bool leftBottomIsNormal = true;
    /// <summary>
    /// Switches the left-bottom panel between normal and battle. Going to normal animates only when
    /// the panel is in battle mode. Going to battle always plays the swap, activates LeftBattle
    /// first and checks the recruit tip again. The stored flag is updated last.
    /// </summary>
    public void ChangeLeftBottom(bool isNormal)
    {
        if (isNormal)
        {
            if (!leftBottomIsNormal)
            {
                ActiveAnimation.Play(LeftNormal.animation, "BottomLeftPanel_Appear", AnimationOrTween.Direction.Forward);
                ActiveAnimation.Play(LeftBattle.animation, "BottomLeftPanel_DisAppear", AnimationOrTween.Direction.Forward);
            }
        }
        else
        {
            if (!LeftBattle.activeInHierarchy)
            {
                LeftBattle.SetActive(true);
            }
            ActiveAnimation.Play(LeftNormal.animation, "BottomLeftPanel_DisAppear", AnimationOrTween.Direction.Forward);
            ActiveAnimation.Play(LeftBattle.animation, "BottomLeftPanel_Appear", AnimationOrTween.Direction.Forward);
            CheckArmyRecuitUI();
        }
        leftBottomIsNormal = isNormal;
    }

    /// <summary>
    /// Recomputes the HC price every frame while the speed-up button is visible on the new city
    /// map, because the command slot's remaining time keeps shrinking.
    /// </summary>
    void UpdateSpeedUp()
    {
        if (SlgManager.IsNewCityMap() && m_cfh != null && BuildButton_SpeedUp.activeInHierarchy)
        {
            CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(m_cfh.data.m_id);
            if (cs != null)
            {
                int HC = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), (Global.CommandSlotType)cs.type);
                BuildButton_SpeedUpPrice.text = HC.ToString();
            }
        }
    }

    /// <summary>
    /// onFinished callback that replays the bounce and registers itself again. The loop lasts until
    /// a caller clears onFinished and calls Recover.
    /// </summary>
    void LoopPlayAnimation(ActiveAnimation aa)
    {
        ActiveAnimation.Play(aa.animation, "Button_Bound", AnimationOrTween.Direction.Forward);
        aa.onFinished = LoopPlayAnimation;
    }

    /// <summary>
    /// Shows the recruit tip when GlobalFunction reports that there are too few troops. It cancels
    /// a pending CloseArmyRecruit so that an earlier HideArmyRecruit does not switch the new tip
    /// off.
    /// </summary>
    void CheckArmyRecuitUI()
    {
        if (GlobalFunction.CheckNeedArmyNotEnoughTips())
        {
            armyRecuitTips.SetActive(true);
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
            this.CancelInvoke("CloseArmyRecruit");
        }
    }
    /// <summary>
    /// Opens troop control, hides the recruit tip and advances step 1 of the recruit tutorial.
    /// </summary>
    public void OnRecruit()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_TROOPCONTROL, false, true);
        HideArmyRecruit();
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.Recruit, FeatureTutorial.Step.Step1);
    }

    /// <summary>
    /// Plays the disappear animation and deactivates the tip 0.8 seconds later through
    /// CloseArmyRecruit.
    /// </summary>
    public void HideArmyRecruit()
    {
        ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
        this.Invoke("CloseArmyRecruit", 0.8f);
    }
    
    public void CloseArmyRecruit()
    {
        armyRecuitTips.SetActive(false);
    }

    public void CloseEquipPackageFull()
    {
        equipPackageTips.SetActive(false);
    }

    public void ShowConfirmUi(bool value)
    {
    }

    public void HideConfirmUi()
    {
    }

    /// <summary>
    /// Clears the selected foothold in the game and deactivates every child of the build button
    /// panel. The panel object itself stays as it is.
    /// </summary>
    public void InitBuildUi()
    {
        SlgGame.Active.CancelSelectFoothold();
        NGUITools.SetActiveChildren(BuildButtonUiObj, false);
    }

    /// <summary>
    /// Closes the building panel. The auto-upgrade request is dropped on every call, but the rest
    /// runs only while the build UI is marked active, so repeated calls do nothing more.
    /// </summary>
    public void HideBuildUi()
    {
        UiSlgManager.isAutoOpenUpgrade = false;

        if (m_BuildUiIsActive)
        {
            TutorialHideArrow(SlgMission.Arrow2dType.BuildingButton);
            
            // A set pulse flag is cleared and the army UI shown. When the camera is not in a focus
            // move, the army UI and the function buttons are shown as well.
            if (ArmyUiPulseFlag)
            {
                ArmyUiPulseFlag = false;
                ShowArmyUi();
            }


            if (!SlgCameraControl.Active.FocusMove)
            {
                ShowArmyUi();
                
                ShowFunctionButtonUi();
            }

            if (BuildTipsUiObj.activeSelf)
            {
                BuildTipsUiObjAnimStart = true;
                BuildTipsUiObjAnim = ActiveAnimation.Play(BuildTipsUiObj.animation, "Building_Infor_Disappear", AnimationOrTween.Direction.Forward);
            }

            NGUITools.SetActiveChildren(BuildButtonUiObj, false);
            CheckShowOnlineBtn();

            m_BuildUiIsActive = false;
            // The foothold is released last: the cursor is hidden on the new city, the SFX is
            // turned off and the pulse is played. Setting CFH to null then deselects it.
            if (m_cfh != null)
            {
                if (SlgManager.IsNewCityMap())
                {
                    m_cfh.HideCursor();
                }

                AnimationAndBindViewer aab1 = m_cfh.GetComponentInChildren<AnimationAndBindViewer>();
                if (aab1 != null)
                {
                    aab1.m_isPlaySFX = false;
                }

                SlgGame.Active.FootholdPlayPulse(m_cfh);

                CFH = null;
            }

            // Resetting the daily mission type lets UpdateEnterButton stop a bounce that the Raid
            // type started.
            UIPlayerMission.dailyMissionType = UIPlayerMission.DailyMissionType.None;
        }
    }

    public override void UpdateResInfo()
    {
        base.UpdateResInfo();

        TriggerResIconAnim();

        int lordLevel = SlgPlayerInfo.GetLordLevel();
        // String 20947 is formatted with the lord level. The caps below also use that level.
        lordlvLabel.text = string.Format(Global.GetString(20947), lordLevel);

        UpdateResLableMax(GoldMaxRes, lordLevel, PlayerRes.RES_TYPE.GOLD);
        UpdateResLableMax(MetalMaxRes, lordLevel, PlayerRes.RES_TYPE.METAL);
        if (!SlgManager.IsNewCityMap())
        {
            UpdateResLableMax(WoodMaxRes, lordLevel, PlayerRes.RES_TYPE.WOOD);
            UpdateResLableMax(StoneMaxRes, lordLevel, PlayerRes.RES_TYPE.STONE);
        }
    }

    
    /// <summary>
    /// Wood, soldier, stone and army experience have widgets only on the old city map, so those
    /// types are skipped on the new one.
    /// </summary>
    public void TriggerResIconAnim()
    {
        TriggerResIconAnim(PlayerRes.RES_TYPE.GOLD);
        TriggerResIconAnim(PlayerRes.RES_TYPE.METAL);
        if (!SlgManager.IsNewCityMap())
        {
            TriggerResIconAnim(PlayerRes.RES_TYPE.WOOD);
            TriggerResIconAnim(PlayerRes.RES_TYPE.SOLDIER);
            TriggerResIconAnim(PlayerRes.RES_TYPE.STONE);
            TriggerResIconAnim(PlayerRes.RES_TYPE.EXP);
        }
        TriggerResIconAnim(PlayerRes.RES_TYPE.LORD_EXP);
        TriggerResIconAnim(PlayerRes.RES_TYPE.HC);
    }

    /// <summary>
    /// Animates one resource label from the number it currently shows, parsed back from its text,
    /// to the value in the player data; soldier and experience also drive a slider. The outline
    /// switches to the warning colour above 90% of the lord level's cap: with a cap of 10000, 9001
    /// warns and 9000 does not.
    /// </summary>
    public void TriggerResIconAnim(PlayerRes.RES_TYPE type)
    {
        int lordLevel = SlgPlayerInfo.GetLordLevel();
        int resMaxNum = GlobalFunction.GetResMaxNum(lordLevel, type);
        switch (type)
        {
            case PlayerRes.RES_TYPE.GOLD:
                int gOldTextNum = ParseResTextNum(GoldRes.text);
                int goldNum = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
                AddUiResAnimation((int)type, m_goldIcon, GoldRes, null, gOldTextNum, goldNum, 0);
                GoldRes.effectColor = goldNum > (resMaxNum * 0.9f) ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
                break;
            case PlayerRes.RES_TYPE.STONE:
                int stoneTextNum = ParseResTextNum(StoneRes.text);
                int stoneNum = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.STONE);
                AddUiResAnimation((int)type, m_stoneIcon, StoneRes, null, stoneTextNum, stoneNum, 0);
                StoneRes.effectColor = stoneNum > (resMaxNum * 0.9f) ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
                break;
            case PlayerRes.RES_TYPE.WOOD:
                int woodTextNum = ParseResTextNum(WoodRes.text);
                int woodNum = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.WOOD);
                AddUiResAnimation((int)type, m_woodIcon, WoodRes, null, woodTextNum, woodNum, 0);
                WoodRes.effectColor = woodNum > (resMaxNum * 0.9f) ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
                break;
            case PlayerRes.RES_TYPE.METAL:
                int metalTextNum = ParseResTextNum(MetalRes.text);
                int metalNum = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
                AddUiResAnimation((int)type, m_metalIcon, MetalRes, null, metalTextNum, metalNum, 0);
                MetalRes.effectColor = metalNum > (resMaxNum * 0.9f) ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
                break;
            case PlayerRes.RES_TYPE.SOLDIER:
                int soldierTextNum = ParseResTextNum(SoldierRes.text);
                int rcrtTroopNum = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.SOLDIER);
                AddUiResAnimation((int)type, m_soldierIcon, SoldierRes, SoldierResSlider, soldierTextNum, rcrtTroopNum, GlobalFunction.GetResMaxNum(lordLevel, type));
                SoldierRes.effectColor = rcrtTroopNum > (resMaxNum * 0.9f) ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
                break;
            case PlayerRes.RES_TYPE.EXP:
                int exptextNum = ParseResTextNum(ArmyExpRes.text);
                int expNum = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
                // With the army experience privilege, the animation runs on the VIP icon instead
                // of the normal one.
                if (armyExpPrivilege)
                {
                    AddUiResAnimation((int)type, armyExpVip, ArmyExpRes, ArmyExpResSlider, exptextNum, expNum, GlobalFunction.GetResMaxNum(lordLevel, type));
                }
                else
                {
                    AddUiResAnimation((int)type, m_armyExpIcon, ArmyExpRes, ArmyExpResSlider, exptextNum, expNum, GlobalFunction.GetResMaxNum(lordLevel, type));
                }
                ArmyExpRes.effectColor = expNum > (resMaxNum * fullTipsShowRatio) ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;

                // Detects a crossing between the old label value and the new one. With a cap of
                // 1000, the threshold is 900, so going from 850 to 950 asks for the delayed full
                // tip. Any other change, including staying above 900, hides the tip and resets
                // fullTipsIsShowed.
                if (exptextNum <= (resMaxNum * fullTipsShowRatio) && expNum > (resMaxNum * fullTipsShowRatio))
                {
                    CheckArmyExpFullTips();
                }
                else
                {
                    HideFullTips();
                }
                break;
            case PlayerRes.RES_TYPE.LORD_EXP:
                int lordExptextNum = ParseResTextNum(RandRes.text);
                int lordExpNum = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.LORD_EXP);
                break;
            // HC comes from SlgPlayerInfo.GetHc rather than the resource list and gets no warning
            // colour.
            case PlayerRes.RES_TYPE.HC:
                int hctextNum = ParseResTextNum(HcRes.text);
                int hcNum = SlgPlayerInfo.GetHc();
                AddUiResAnimation((int)type, m_hcIcon, HcRes, null, hctextNum, hcNum, 0);
                break;
        }
    }

    /// <summary>
    /// Share of the cap at which army experience counts as nearly full. fullTipsIsShowed stops the
    /// tip from being scheduled twice until HideFullTips resets it.
    /// </summary>
    float fullTipsShowRatio = 0.9f;
    bool fullTipsIsShowed = false;
    /// <summary>
    /// Schedules the tip 3 seconds later, unless one is already pending or the army recruit tip is
    /// on screen. The chain is ShowExpFullTips, then CloseFullTips 5 seconds later, then
    /// HideFullTips 0.5 seconds after that.
    /// </summary>
    public void ShowExpFullTipsDelay()
    {
        if (!fullTipsIsShowed && !armyRecuitTip.activeSelf)
        {
            fullTipsIsShowed = true;
            this.Invoke("ShowExpFullTips", 3);
        }
    }
    public void ShowExpFullTips()
    {
        // Cancelling here drops a duplicate scheduled call, for example when this is reached
        // directly rather than through the delay.
        this.CancelInvoke("ShowExpFullTips");
        if (fullTips)
        {
            fullTips.SetActive(true);
        }
        if (fullTips)
        {
            ActiveAnimation.Play(fullTips.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
        }
        this.Invoke("CloseFullTips", 5);
    }
    public void CloseFullTips()
    {
        this.CancelInvoke("ShowExpFullTips");
        if (fullTips)
        {
            ActiveAnimation.Play(fullTips.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
        }
        this.Invoke("HideFullTips", 0.5f);
    }
    public void HideFullTips()
    {
        this.CancelInvoke("ShowExpFullTips");
        if (fullTips)
        {
            fullTips.SetActive(false);
        }
        fullTipsIsShowed = false;
    }
    /// <summary>
    /// Works on the old city map only. Returns true when experience is above 90% of the cap for the
    /// player's lord level, so a cap of 2000 needs more than 1800, and asks for the tip even if the
    /// recruit tip then blocks it. Returns false while a tip is already pending, however high the
    /// experience is.
    /// </summary>
    public bool CheckArmyExpFullTips()
    {
        if (SlgManager.IsNewCityMap())
        {
            return false;
        }
        if (!fullTipsIsShowed)
        {
            int resNum = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
            if (resNum > GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.EXP) * fullTipsShowRatio)
            {
                ShowExpFullTipsDelay();
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// 設施加速觸發。
    /// </summary>
    /// <param name="str"></param>
    void SendCommandSlotHCFinish(string str)
    {
        // Parses the command slot index that OnButtonSpeedUp passed as a string. A non-numeric
        // value throws FormatException.
        NetworkCommandSlot.SendCommandSlotHCFinish(int.Parse(str));
    }

    #endregion

    #region button call back
    /// <summary>
    /// Prices the completion of the selected foothold's running command slot in HC from its
    /// remaining time. When CheckGotoBuyHC returns false, ShowHCBuy is opened with this GameObject,
    /// the method name SendCommandSlotHCFinish and the slot index.
    /// </summary>
    public void OnButtonSpeedUp(string param)
    {
        if (m_cfh != null)
        {
            CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(m_cfh.data.m_id);
            if (cs != null && cs.isUse != 0)
            {
                int HC = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), (Global.CommandSlotType)cs.type);
                if (!GlobalFunction.CheckGotoBuyHC(HC))
                {
                    UIGlobalManager.Active.ShowHCBuy(gameObject, "SendCommandSlotHCFinish", cs.slotIndex.ToString(), HC);
                }
            }
        }
    }
    /// <summary>
    /// Ignored while the build operator is already in a state. Otherwise it reports the Demolish
    /// click to the mission tutorial, centres the camera on the foothold and opens the operator in
    /// BreakOut mode with the button's parameter.
    /// </summary>
    public void OnButtonBackout(string param)
    {
        if (UiSlgBuildManager.GetState() == UiSlgBuildManager.State.None)
        {
            if (SlgMissionManager.Active)
            {
                SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILDING_BUTTON_CLICKED, SlgMission.BuildingButtonType.Demolish);
            }
            if (m_cfh != null)
            {
                SlgGame.Active.m_SlgCameraControl.FocusPos(m_cfh.transform.position);
                UiSlgBuildManager.Active.OpenUI(m_cfh, UiSlgBuildManager.State.BreakOut, param);
            }
        }
    }

    /// <summary>
    /// The new city opens the upgrade UI at once. The old city opens the build operator only in
    /// state None. Both paths then advance step 2 of the barrack and city upgrade tutorials, even
    /// when the old-city path was blocked.
    /// </summary>
    public void OnButtonLevelUp()
    {
        if (SlgManager.IsNewCityMap())
        {
            if (m_cfh != null)
            {
                // The new city opens the upgrade UI directly. The old city opens the build operator
                // below.
                UIManager.Active.SetUIActive((int)m_cfh.data.m_id, 0, UIInfo.UI_Building_Upgrade, false, true);
            }
        }
        else
        {
            if (UiSlgBuildManager.GetState() == UiSlgBuildManager.State.None)
            {
                if (SlgMissionManager.Active)
                {
                    SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILDING_BUTTON_CLICKED, SlgMission.BuildingButtonType.Upgrade);
                }
                if (m_cfh != null)
                {
                    SlgGame.Active.m_SlgCameraControl.FocusPos(m_cfh.transform.position);
                    UiSlgBuildManager.Active.OpenUI(m_cfh, UiSlgBuildManager.State.Upgrade);
                }
            }
        }
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradBarrack, FeatureTutorial.Step.Step2);
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradCity, FeatureTutorial.Step.Step2);
    }

    /// <summary>
    /// Same guard and flow as OnButtonBackout, reporting a Build click and opening the operator in
    /// Build mode with the chosen parameter.
    /// </summary>
    public void OnButtonReBuild(string param)
    {
        if (UiSlgBuildManager.GetState() == UiSlgBuildManager.State.None)
        {
            if (SlgMissionManager.Active)
            {
                SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILDING_BUTTON_CLICKED, SlgMission.BuildingButtonType.Build);
            }
            if (m_cfh != null)
            {
                SlgGame.Active.m_SlgCameraControl.FocusPos(m_cfh.transform.position);
                UiSlgBuildManager.Active.OpenUI(m_cfh, UiSlgBuildManager.State.Build, param);
            }
        }
    }

    /// <summary>
    /// Sends a SpecifyId build event carrying the foothold, the building's into function and the
    /// player's first army in that foothold. Portal, ancient tower and boss rush buildings are
    /// refused while the equipment bag is full. The camera is refocused on the foothold unless that
    /// bag check returns early.
    /// </summary>
    public void OnButtonEntey()
    {
        if (UiSlgBuildManager.GetState() != UiSlgBuildManager.State.None)
        {
            return;
        }

        if (m_cfh != null)
        {
            Tab_BuildingBase buildData = DataTables.GetSlgBuildBaseData(m_cfh.data.m_currentBuildId);

            if (buildData != null)
            {
                if (buildData.Kind == DataTables.GameConst.PortalBuildingKind
                    || buildData.Kind == DataTables.GameConst.AncientTowerBuildingKind
                    || buildData.Kind == DataTables.GameConst.BossRushBuildingKind)
                {
                    if (GlobalFunction.CheckEquipPackageFull())
                    {
                        return;
                    }
                }

                if (SlgMissionManager.Active)
                {
                    SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILDING_BUTTON_CLICKED, SlgMission.BuildingButtonType.Enter);
                }

                int functionId = buildData.IntoFunction;

                BuildEventParam bePara = new BuildEventParam();
                bePara.fhid = m_cfh.data.m_id;
                bePara.tableId = functionId;
                bePara.army = SlgManager.FindMySelfArmyFirstInFh(bePara.fhid);

                SlgManager.ProcessProductBuildEvent(Global.BF_Trigger.SpecifyId, bePara);
            }

            SlgGame.Active.m_SlgCameraControl.FocusPos(m_cfh.transform.position);
        }
    }

    /// <summary>
    /// Same flow as OnButtonEntey but with the use function. It also removes the current tutorial
    /// arrow, and for a portal it clears the Raid NEW flag that UpdateBuildButtonNew reads.
    /// </summary>
    public void OnButtonUse()
    {
        if (UiSlgBuildManager.GetState() != UiSlgBuildManager.State.None)
        {
            return;
        }

        if (m_cfh != null)
        {
            if (ta)
            {
                ta.DestroySelf();
            }

            Tab_BuildingBase buildData = DataTables.GetSlgBuildBaseData(m_cfh.data.m_currentBuildId);

            if (buildData != null)
            {
                if (buildData.Kind == DataTables.GameConst.PortalBuildingKind
                    || buildData.Kind == DataTables.GameConst.AncientTowerBuildingKind
                    || buildData.Kind == DataTables.GameConst.BossRushBuildingKind)
                {
                    if (GlobalFunction.CheckEquipPackageFull())
                    {
                        return;
                    }
                }

                if (SlgMissionManager.Active)
                {
                    SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILDING_BUTTON_CLICKED, SlgMission.BuildingButtonType.Use);
                }

                int functionId = buildData.UseFunction;

                BuildEventParam bePara = new BuildEventParam();
                bePara.fhid = m_cfh.data.m_id;
                bePara.tableId = functionId;
                bePara.army = SlgManager.FindMySelfArmyFirstInFh(bePara.fhid);

                SlgManager.ProcessProductBuildEvent(Global.BF_Trigger.SpecifyId, bePara);

                if (buildData.Kind == DataTables.GameConst.PortalBuildingKind)
                {
                    PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Raid, string.Empty, false);
                }
            }

            SlgGame.Active.m_SlgCameraControl.FocusPos(m_cfh.transform.position);
        }
    }

    public void OnButtonQuit(string param)
    {
        HideBuildUi();
    }
    
    /// <summary>
    /// Opens the info panel for the selected building. The big info button stays disabled until
    /// CloseBuildInfoBtn, all three production blocks start hidden, and only the block that matches
    /// the building is filled.
    /// </summary>
    public void OnOpenBuildDetailInfo()
    {
        if (UiSlgBuildManager.GetState() != UiSlgBuildManager.State.None)
        {
            return;
        }

        if (CFH != null)
        {
            Tab_BuildingBase buildData = DataTables.GetSlgBuildBaseData(CFH.data.m_currentBuildId);

            if (buildData != null)
            {
                BuildButton_BigInfo.collider.enabled = false;

                BuildDetalInfo.text = Global.GetString(buildData.TipsID);

                BuildTipsUiObj.SetActive(true);

                ActiveAnimation.Play(BuildTipsUiObj.animation, "UI_Manager_0", AnimationOrTween.Direction.Forward);

                BuildProductionInfo.SetActive(false);
                BuildProductionBuffInfo.SetActive(false);
                BuildProductionTownInfo.SetActive(false);

                //수송대는 공급 텍스트를 따로 업데이트한다.
                if (buildData.Kind == DataTables.GameConst.TownBuildingKind)
                {
                    BuildProductionTownInfo.SetActive(true);
                    // A town shows its supply boost from revise row 7 at index level - 1, so level
                    // 1 reads index 0. String 289 formats the value.
                    Tab_ResourcesRevise Revise = TableManager.GetResourcesReviseByID(7);
                    int boost = Revise.GetLvbyIndex(buildData.Level - 1);
                    BuildProductionTownInfo.transform.Find("Label_BoostNum").GetComponent<UILabel>().text = string.Format(Global.GetString(289), boost);
                }
                else if (buildData.OtherFunction > 0)
                {
                    Tab_NodeFunction func = TableManager.GetNodeFunctionByID(buildData.OtherFunction);
                    // Only a node function with FunctionID 1001 gets production figures. Other
                    // buildings show just the tip text.
                    if (func != null && func.FunctionID == 1001)
                    {
                        int interval = func.CoolingTime;
                        int resourcesID = func.GetParbyIndex(0);
                        // Scales the amount per cooling interval to a 3600-second figure: 100
                        // every 600 seconds gives 100 * 3600 / 600 = 600.
                        float mPerSec = func.GetParbyIndex(2) * 3600f / interval;
                        int mPer = func.GetParbyIndex(2);
                        Tab_ResourcesSetting rss = TableManager.GetResourcesSettingByID(resourcesID);
                        int nReviseBoost = 0;
                        // Scans the linked footholds and keeps the largest town boost among them,
                        // reading the same revise row at each town's level - 1. Two linked towns
                        // giving 10 and 20 yield 20.
                        for (int i = 0; i < CFH.data.m_linkFT.Count; i++)
                        {
                            NwFoothold nwFh = SlgManager.FindFhDataById(CFH.data.m_linkFT[i]);
                            Tab_BuildingBase building = DataTables.GetSlgBuildBaseData(nwFh.m_currentBuildId);
                            if (building.Kind == DataTables.GameConst.TownBuildingKind)
                            {
                                Tab_ResourcesRevise Revise = TableManager.GetResourcesReviseByID(7);
                                if (Revise != null)
                                {
                                    int boost = Revise.GetLvbyIndex(building.Level - 1);
                                    if (boost > nReviseBoost)
                                    {
                                        nReviseBoost = boost;
                                    }
                                }
                            }
                        }
                        if (nReviseBoost > 0)
                        {
                            BuildProductionBuffInfo.SetActive(true);
                            UILabel Label_ProductionNum = BuildProductionBuffInfo.transform.Find("Label_ProductionNum").GetComponent<UILabel>();
                            UILabel Label_CapacityNum = BuildProductionBuffInfo.transform.Find("Label_CapacityNum").GetComponent<UILabel>();
                            UILabel Label_MaxWarning = BuildProductionBuffInfo.transform.Find("Label_MaxWarning").GetComponent<UILabel>();

                            // With a boost, recruit buildings show the daily figure (times 24):
                            // 600 gives 14400 plus 14400 * 20 / 100 = 2880 at 20%. Other kinds
                            // show 600 and 120. Capacity shows parameter 3 and its boosted share
                            // in integer maths, so 5000 * 20 / 100 = 1000.
                            if (buildData.Kind == DataTables.GameConst.RecruitBuildingKind)
                            {
                                Label_ProductionNum.text = string.Format(Global.GetString(421), Mathf.RoundToInt(mPerSec * 24f), (Int32)(mPerSec * 24f * nReviseBoost / 100));
                            }
                            else
                            {
                                Label_ProductionNum.text = string.Format(Global.GetString(413), Mathf.RoundToInt(mPerSec), (Int32)(mPerSec * nReviseBoost / 100));
                            }

                            int citylevelboost = func.GetParbyIndex(3);
                            Label_CapacityNum.text = string.Format(Global.GetString(414), citylevelboost, citylevelboost * nReviseBoost / 100);
                            // The max warning is capacity divided by the rate, rounded: 5000 / 600
                            // is about 8.33, which shows 8.
                            Label_MaxWarning.text = string.Format(Global.GetString(24104), Mathf.RoundToInt(citylevelboost / mPerSec));
                        }
                        else
                        {
                            BuildProductionInfo.SetActive(true);
                            UILabel Label_ProductionNum = BuildProductionInfo.transform.Find("Label_ProductionNum").GetComponent<UILabel>();
                            UILabel Label_CapacityNum = BuildProductionInfo.transform.Find( "Label_CapacityNum").GetComponent<UILabel>();
                            UILabel Label_MaxWarning = BuildProductionInfo.transform.Find("Label_MaxWarning").GetComponent<UILabel>();

                            // Without a boost, recruit and metal buildings show the times-24
                            // figure, other kinds show the 3600-second figure, and capacity is
                            // shown without a boost.
                            if (buildData.Kind == DataTables.GameConst.RecruitBuildingKind
                                || buildData.Kind == DataTables.GameConst.MetalBuildingKind)
                            {
                                Label_ProductionNum.text = string.Format(Global.GetString(419), Mathf.RoundToInt(mPerSec * 24f));
                            }
                            else
                            {
                                Label_ProductionNum.text = string.Format(Global.GetString(405), Mathf.RoundToInt(mPerSec));
                            }

                            int citylevelboost = func.GetParbyIndex(3);
                            Label_CapacityNum.text = citylevelboost.ToString();
                            Label_MaxWarning.text = string.Format(Global.GetString(24104), Mathf.RoundToInt(citylevelboost / mPerSec));
                        }
                    }
                }
                // The resource popup is closed so that it does not sit over the info panel.
                HideResInfo();
            }
        }
    }

    void OnClickPlayer()
    {
        GlobalFunction.ShowLordInfo(LobbyNetworkManager.playerInfo.GetUUID());
    }

    /// <summary>
    /// Lists the buildings this foothold can turn into, from the 20 rebuild slots of its
    /// relationship row. Slots of 0 or less, and IDs without a base row, are skipped. Each entry is
    /// "name|id", so a localised name "Tower" with ID 12 gives "Tower|12". The list is empty, never
    /// null, when no foothold is selected.
    /// </summary>
    public List<string> GetRebuildItems()
    {
        List<string> items = new List<string>();

        if (m_cfh)
        {
            Tab_BuildRelationship BuildOp = DataTables.GetSlgBuildOperateData(m_cfh.data.m_currentBuildId);

            if (BuildOp != null)
            {
                List<int> TowerData = new List<int>();
                TowerData.Add(BuildOp.GetRBbyIndex(0));
                TowerData.Add(BuildOp.GetRBbyIndex(1));
                TowerData.Add(BuildOp.GetRBbyIndex(2));
                TowerData.Add(BuildOp.GetRBbyIndex(3));
                TowerData.Add(BuildOp.GetRBbyIndex(4));
                TowerData.Add(BuildOp.GetRBbyIndex(5));
                TowerData.Add(BuildOp.GetRBbyIndex(6));
                TowerData.Add(BuildOp.GetRBbyIndex(7));
                TowerData.Add(BuildOp.GetRBbyIndex(8));
                TowerData.Add(BuildOp.GetRBbyIndex(9));
                TowerData.Add(BuildOp.GetRBbyIndex(10));
                TowerData.Add(BuildOp.GetRBbyIndex(11));
                TowerData.Add(BuildOp.GetRBbyIndex(12));
                TowerData.Add(BuildOp.GetRBbyIndex(13));
                TowerData.Add(BuildOp.GetRBbyIndex(14));
                TowerData.Add(BuildOp.GetRBbyIndex(15));
                TowerData.Add(BuildOp.GetRBbyIndex(16));
                TowerData.Add(BuildOp.GetRBbyIndex(17));
                TowerData.Add(BuildOp.GetRBbyIndex(18));
                TowerData.Add(BuildOp.GetRBbyIndex(19));

                for (int i = 0; i < TowerData.Count; i++)
                {
                    int buildId = TowerData[i];
                    if (buildId > 0)
                    {
                        Tab_BuildingBase build = DataTables.GetSlgBuildBaseData(buildId);

                        if (build != null)
                        {

                            items.Add(Global.GetString(build.Name) + "|" + buildId);
                        }
                    }
                }
            }

        }

        return items;
    }

    /// <summary>
    /// Returns the level of the building on the city foothold that SlgGame names. Gives 0 when
    /// there is no game, no such foothold or no building row.
    /// </summary>
    public int GetCityLevel()
    {
        if (SlgGame.Active)
        {
            NwFoothold fh = SlgManager.FindFhDataById(SlgGame.Active.E_cityFootholdId);
            if (fh != null)
            {
                Tab_BuildingBase build = DataTables.GetSlgBuildBaseData(fh.m_currentBuildId);

                if (build != null)
                {
                    return build.Level;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// True once any foothold holds a building of the given kind at or above the given level. A
    /// building of that kind at level 3 satisfies a request for level 2.
    /// </summary>
    public bool CheckPreBuildAndLevel(int buildType, int level)
    {
        List<NwFoothold> fl = SlgManager.GetFootholdList();

        foreach (NwFoothold fh in fl)
        {
            if (fh != null)
            {
                Tab_BuildingBase build = DataTables.GetSlgBuildBaseData(fh.m_currentBuildId);

                if (build != null && build.Kind == buildType)
                {
                    if (build.Level >= level)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same search as CheckPreBuildAndLevel, but it returns the ID of the first matching foothold,
    /// or 0 when none matches.
    /// </summary>
    public int GetPerBuildId(int buildType, int level)
    {
        List<NwFoothold> fl = SlgManager.GetFootholdList();

        foreach (NwFoothold fh in fl)
        {
            if (fh != null)
            {
                Tab_BuildingBase build = DataTables.GetSlgBuildBaseData(fh.m_currentBuildId);

                if (build != null && build.Kind == buildType)
                {
                    if (build.Level >= level)
                    {
                        return fh.m_id;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Refreshes the foothold's client model only when its current build ID differs from the ID
    /// passed in. The other two Process...OK handlers use the same logic.
    /// </summary>
    public void ProcessRebuildOK(int fhId,int buildId)
    {
        ClientFoothold cfh = SlgGame.Active.FindFhWithID(fhId);
        if(cfh!= null)
        {
            if(cfh.data.m_currentBuildId != buildId && SlgGame.Active)
            {
                SlgGame.Active.ChangeCleintFootholdMode(cfh);
            }
        }
    }

    public void ProcessBreakoutOK(int fhId, int buildId)
    {
        ClientFoothold cfh = SlgGame.Active.FindFhWithID(fhId);
        if (cfh != null)
        {
            if (cfh.data.m_currentBuildId != buildId && SlgGame.Active)
            {
                SlgGame.Active.ChangeCleintFootholdMode(cfh);
            }
        }
    }

    public void ProcessLevelUpOK(int fhId, int buildId)
    {
        ClientFoothold cfh = SlgGame.Active.FindFhWithID(fhId);
        if (cfh != null)
        {
            if (cfh.data.m_currentBuildId != buildId && SlgGame.Active)
            {
                SlgGame.Active.ChangeCleintFootholdMode(cfh);
            }
        }
    }
    #endregion

    #region tribe
    public GameObject allyReminder;
    public GameObject allyRewardReminder;

    public void OpenAllyManager()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.AllyManager, false, true);
    }

    /// <summary>
    /// 刷新同盟小紅點
    /// </summary>
    public void RefreshAllyReminder()
    {
        // The badge shows the number of pending friend messages and is hidden at zero.
        int num = FriendLogic.GetFriendMessageNum();
        if (num > 0)
        {
            allyReminder.SetActive(true);
            allyReminder.transform.Find("Label").GetComponent<UILabel>().text = "" + num;
        }
        else
        {
            allyReminder.SetActive(false);
        }
    }

    public void RefreshAllyRewardReminder()
    {
        // The reward badge sequence starts only when a reward exists and the badge is not already
        // showing, so repeated refreshes do not stack coroutines. In any other case, including a
        // reward while the badge is already on, the badge is switched off.
        if (UiAllyManager.HaveReward() && !allyRewardReminder.activeInHierarchy)
        {
            StartCoroutine(this.StartRewardReminderAnim());
        }
        else
        {
            allyRewardReminder.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the badge, waits 3 seconds, plays the disappear animation, then deactivates the badge
    /// 1 second later.
    /// </summary>
    IEnumerator StartRewardReminderAnim()
    {
        allyRewardReminder.SetActive(true);
        ActiveAnimation.Play(allyRewardReminder.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
        yield return new WaitForSeconds(3);

        ActiveAnimation.Play(allyRewardReminder.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
        yield return new WaitForSeconds(1);

        allyRewardReminder.SetActive(false);
    }
    #endregion

    #region relic
    public void OpenRelicManager()
    {
        if (NeedTutorialUIDisable())
            return;
    }
    #endregion

    #region achievement
    public void OnClickAchievement()
    {
        if (NeedTutorialUIDisable())
            return;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UIFeature_Mission, false, true);
    }
    #endregion

    #region Task
    public void OnClickTaskList()
    {
    }
    #endregion

    #region Store
    public void OpenStore()
    {
        if (NeedTutorialUIDisable())
        {
            return;
        }

        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_TYPE_SECOND, false, true);
    }
    #endregion

    /// <summary>
    /// When the global manager's next operation is CheckGold, both the gold check and the command
    /// check must pass before GotoRaidSearch runs. Otherwise it goes straight through.
    /// </summary>
    public void TryGotoRaidSearch(string param)
    {
        if (UIGlobalManager.Active.NextOperation == UIGlobalManager.ExchangeNextOperation.CheckGold)
        {
            if (GlobalFunction.CheckSearchGold() && GlobalFunction.CheckSearchCommand())
            {
                GotoRaidSearch(param);
            }
        }
        else
        {
            GotoRaidSearch(param);
        }
    }

    /// <summary>
    /// param holds four integers separated by "|", passed to SetUIActive; the last becomes true
    /// when it equals 1. "12|0|5|1" opens with 12, 0, 5 and true. Fewer than four parts throw
    /// IndexOutOfRangeException, and non-numeric parts throw FormatException.
    /// </summary>
    public void GotoRaidSearch(string param)
    {
        string[] paramArray = param.Split('|');
        GlobalFunction.GetUIManager().SetUIActive(
            int.Parse(paramArray[0]),
            int.Parse(paramArray[1]),
            int.Parse(paramArray[2]),
            int.Parse(paramArray[3]) == 1,
            true);
    }
    #region OnlineAward

    //定时获取离线积分
    static bool forceUpdateOnlineAward = true;
    /// <summary>
    /// Set by GetOnlineAward and cleared by RefreshOnlineAwardData.
    /// </summary>
    public static bool needFreshOnlineAwardData = true;
    /// <summary>
    /// Loads the online award countdown from lobby data into static state that all instances share.
    /// lastCalculateTime is reset so the first tick counts from now, and forceUpdateOnlineAward
    /// makes the next calculation redraw the label before a full second has passed.
    /// </summary>
    public static void RefreshOnlineAwardData()
    {
        needFreshOnlineAwardData = false;

        canUpdateOnlineAward = true;
        onlineAwardLeftTime = LobbyNetworkManager.playerMisc.onlineAwardTime;

        int awardStatus = LobbyNetworkManager.playerMisc.onlineAward;
        // True when the player's current award stage has a row in the online reward table.
        haveOnlineAward = TableManager.GetOnLineRewardByID(awardStatus) != null;

        lastCalculateTime = Time.realtimeSinceStartup;
        waitGetAward = false;
        forceUpdateOnlineAward = true;
    }

    /// <summary>
    /// Latches true when the countdown reaches zero. Only RefreshOnlineAwardData clears it, which
    /// also stops further countdown updates until then.
    /// </summary>
    public static bool waitGetAward = false;
    public static int onlineAwardLeftTime = 0;
    static bool canUpdateOnlineAward = false;
    static bool haveOnlineAward = false;
    static float lastCalculateTime;
    /// <summary>
    /// Per-instance accumulator of elapsed real time not yet taken off the countdown.
    /// </summary>
    float timePassed;

    /// <summary>
    /// Does nothing until RefreshOnlineAwardData has run once. After that it advances the countdown
    /// until waitGetAward latches, and it keeps the award button and the time root hidden on every
    /// frame.
    /// </summary>
    public void UpdateOnlineAward()
    {
        if (canUpdateOnlineAward)
        {
			bool isEventValid = LobbyNetworkManager.serverActivityManager.CheckActivityIsValid(6, (int)Global.GetCurServerTime());

            if (!waitGetAward)
            {
                waitGetAward = CalculateOnlineAwardLeftTime();
            }
            NGUITools.SetActive(onlineAwardButton, false);
            NGUITools.SetActive(onlineTimeRoot, false);
        }
    }

    public bool CalculateOnlineAwardLeftTime()
    {
        bool waitAward = false;

        // Uses real time since startup rather than deltaTime, so time scale does not slow the
        // countdown. Whole seconds are subtracted and the fraction is carried: after 2.3 seconds,
        // 2 is taken off and 0.3 is kept.
        timePassed += Time.realtimeSinceStartup - lastCalculateTime;
        lastCalculateTime = Time.realtimeSinceStartup;

        if (timePassed >= 1f || forceUpdateOnlineAward)
        {
            onlineAwardLeftTime -= Mathf.FloorToInt(timePassed);
            timePassed = timePassed - Mathf.FloorToInt(timePassed);

            forceUpdateOnlineAward = false;

            // With 125 seconds left the label shows "0:02:05". At zero or below the label is not
            // redrawn and the method returns true.
            if (onlineAwardLeftTime > 0)
            {
                int hour = onlineAwardLeftTime / 3600;
                int min = onlineAwardLeftTime / 60 % 60;
                string strMin = min < 10 ? "0" + min : min.ToString();
                int second = onlineAwardLeftTime % 60;
                string strSecond = second < 10 ? "0" + second : second.ToString();

                onlineTime.text = hour + ":" + strMin + ":" + strSecond;
            }
            else
            {
                waitAward = true;
            }
        }

        return waitAward;
    }

    /// <summary>
    /// Sends the claim and shows a waiting cover for 1 second that hides when the daily award reply
    /// arrives. needFreshOnlineAwardData marks the local countdown data as needing a refresh.
    /// </summary>
    void GetOnlineAward()
    {
        NetworkDailyAward.GetOnlineAward();

        //wait time 1s
        needFreshOnlineAwardData = true;
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_DailyAward);
    }

    /// <summary>
    /// Plays the reward sound and shows the amount of HC received on the award number label.
    /// </summary>
    public void AfterGetHc(int hc)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
        NGUITools.SetActive(awardNum.transform.parent.gameObject, true);

        awardNum.text = hc.ToString();
    }

    #region onlineinfo

    public GameObject onlineTips;
    public GameObject onlineTimeRoot;
    public GameObject onlineAwardButton;
    public GameObject onlineInfo;
    /// <summary>
    /// Closes the resource popup first so the two panels do not overlap.
    /// </summary>
    public void OpenOnlineRewardInfo()
    {
        HideResInfo();
        onlineInfo.SetActive(true);
        RefreshOnlineRewardInfo();
    }
    /// <summary>
    /// 刷新离线在线奖励界面
    /// </summary>
    void RefreshOnlineRewardInfo()
    {
        // Fills the online reward list. While an OnlineReward activity is valid, its parameter 0
        // is added to every reward amount. Rows match the 1-based index to children named
        // "Reward_01", "Reward_02" and so on, so the table needs keys 1 up to its count.
        int addticket = 0;
        //获得活动此项的信息
		ServerActivity tmp = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.OnlineReward);
        if (tmp != null)
        {

            Tab_Activity tabActivity = TableManager.GetActivityByID(tmp.tableId);
            if (tabActivity != null)
            {
                addticket = int.Parse(tabActivity.GetActivityParbyIndex(0));
            }

        }
        Transform root = onlineInfo.transform.Find("List");
        Dictionary<int, Tab_OnLineReward> onlineAwardData = TableManager.GetOnLineReward();
        int infoNum = onlineAwardData.Count;
        for (int i = 1; i <= infoNum; i++)
        {
            Transform rewardInfo = root.Find("Reward_" + (i.ToString("00")));
            UILabel rewardNum = rewardInfo.Find("Label_Num").GetComponent<UILabel>();
            rewardNum.text = "" + (onlineAwardData[i].Reward + addticket);
            Transform now = rewardInfo.Find("Had");
            Transform activating = rewardInfo.Find("Activating");
            Transform collect = rewardInfo.Find("Collect");
            Transform inactive = rewardInfo.Find("Inactive");
            // Stages before the player's current stage show as collected ("Had"), later stages as
            // inactive with their required time. The current stage shows the countdown, or the
            // collect state once waitGetAward is set. With current stage 3, stages 1 and 2 are
            // Had, 3 is active and 4 onward are inactive.
            if (i < LobbyNetworkManager.playerMisc.onlineAward)
            {
                now.gameObject.SetActive(true);
                activating.gameObject.SetActive(false);
                collect.gameObject.SetActive(false);
                inactive.gameObject.SetActive(false);
            }
            else if (i > LobbyNetworkManager.playerMisc.onlineAward)
            {
                now.gameObject.SetActive(false);
                activating.gameObject.SetActive(false);
                collect.gameObject.SetActive(false);
                inactive.gameObject.SetActive(true);
                inactive.Find("Label").GetComponent<UILabel>().text = GlobalFunction.GetTimeStr(onlineAwardData[i].Time);
            }
            else if (i == LobbyNetworkManager.playerMisc.onlineAward)
            {
                now.gameObject.SetActive(false);
                inactive.gameObject.SetActive(false);
                if (!waitGetAward)
                {
                    activating.gameObject.SetActive(true);
                    collect.gameObject.SetActive(false);
                    activating.Find("Label").GetComponent<UILabel>().text = GlobalFunction.GetTimeStr(onlineAwardLeftTime);
                }
                else
                {
                    activating.gameObject.SetActive(false);
                    collect.gameObject.SetActive(true);
                }
            }
        }
    }
    public UILabel onlineTime;
    public UILabel awardNum;
    #endregion
    #endregion

    #region explode panel
    /// <summary>
    /// After SetCheckExplodeAnswer, CheckExplodeAnswer adds up frame time. Once more than 1.5
    /// seconds pass without ResetCheckExplodeAnswer, it shows a waiting cover until the explore
    /// reply arrives and stops checking.
    /// </summary>
    bool m_isNeedCheckExplodeAnswer = false;
    float m_lastSendExplodeInterval = 0;

    public void CheckExplodeAnswer()
    {
        if (m_isNeedCheckExplodeAnswer == true)
        {
            m_lastSendExplodeInterval += Time.deltaTime;
            if (m_lastSendExplodeInterval > 1.5f)
            {
                UIGlobalManager.Active.ShowReconnectWaiting(1f);
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_PVE_EXPLORE_FH);

                ResetCheckExplodeAnswer();
            }
        }
    }

    public void SetCheckExplodeAnswer()
    {
        m_isNeedCheckExplodeAnswer = true;
        m_lastSendExplodeInterval = 0;
    }

    public void ResetCheckExplodeAnswer()
    {
        m_isNeedCheckExplodeAnswer = false;
        m_lastSendExplodeInterval = 0;
    }
    #endregion

    #region botton right btn
    public bool isBRbtnShow = true;
    public Animation BRBtnAnim;

    /// <summary>
    /// Ignored while this object is inactive or when the state would not change, so the animations
    /// never replay for the same state. The slide animations play only on the old city map, but the
    /// hidden flag and the mission tip are handled on both maps.
    /// </summary>
    public void ShowBottonRightBtn(bool isShow)
    {
        if (!this.gameObject.activeInHierarchy || isBRbtnShow == isShow)
        {
            return;
        }

        isBRbtnShow = isShow;
        if (isShow)
        {
            bIsHidedBottomRight = false;
            if (!SlgManager.IsNewCityMap())
            {
                ActiveAnimation.Play(BRBtnAnim.animation, "BottomRightPanel_Appear", AnimationOrTween.Direction.Forward);
                ActiveAnimation.Play(onlineTips.animation, "OnlineBonus_Appear", AnimationOrTween.Direction.Forward);
            }
        }
        else
        {
            if (!SlgManager.IsNewCityMap())
            {
                ActiveAnimation.Play(BRBtnAnim.animation, "BottomRightPanel_Disappear", AnimationOrTween.Direction.Forward);
                ActiveAnimation.Play(onlineTips.animation, "OnlineBonus_Disappear", AnimationOrTween.Direction.Forward);
            }
            bIsHidedBottomRight = true;
            HideMissionTip();
        }
    }
    #endregion

    #region bottom res panel
    /// <summary>
    /// Inspector data for one resource popup: string IDs for the name and the two intros, an icon
    /// ID for ChangeSpriteAtlas, a shop UI ID, and the transform the popup flies out from. A shop
    /// ID of 0 or less hides the shop button.
    /// </summary>
    [Serializable]
    public class ResConfig
    {
        public int name;
        public int intro;
        public int intro2;
        public int icon;
        public int shop;
        public Transform startTrans;
    }

    /// <summary>
    /// 資源icon配置
    /// </summary>
    public ResConfig rc_hc;
    public ResConfig rc_gold;
    public ResConfig rc_wood;
    public ResConfig rc_stone;
    public ResConfig rc_metal;
    public ResConfig rc_soldier;
    public ResConfig rc_exp;
    public ResConfig rc_shield;
    public ResConfig rc_command;
    public ResConfig rc_lordExp;
    public ResConfig rc_monthCard;

    /// <summary>
    /// Shop target of the popup that is open. GotoShop opens it only when it is above 0, and
    /// HideResInfo resets it to 0.
    /// </summary>
    int curRcShopID = 0;
    /// <summary>
    /// Opens the resource explanation for a config key such as "rc_gold". It is refused during
    /// tutorials that block the UI, and while an army is exploring or exploration is unfinished.
    /// </summary>
    public void ShowResInfo(string type)
    {
        if (Tutorial.IgnoreArmyUi || NeedTutorialUIDisable())
        {
            return;
        }
        // && binds tighter than ||, so this reads: (an explore army exists and is exploring) or
        // exploration is not finished.
        if (SlgManager.GetExploreArmy() != null && SlgManager.GetExploreArmy().ArmyState == NwSlgArmy.State.EXPLORE || !BuildFunctionClass.ExploreFinished)
        {
            return;
        }
        resExplanation.SetActive(true);

        //防止在同一帧中Active又ActiveRecover会产生跳跃
        ActiveAnimation.Recover(resExplanation.animation, "Explanation");
        ActiveAnimation.Play(resExplanation.animation, "Explanation", AnimationOrTween.Direction.Forward);

        WalnutUiStructure w = resExplanation.GetComponent<WalnutUiStructure>();

        UISprite icon = w.GetObj<UISprite>("resIcon");
        UILabel name = w.GetObj<UILabel>("resLabel");
        UILabel intro = w.GetObj<UILabel>("resIntro");
        UILabel intro2 = w.GetObj<UILabel>("resIntro2");
        GameObject btn = w.GetObj<GameObject>("resBtn");

        ResConfig resConfig = null;
        // An unknown key leaves resConfig null. The popup still opens and animates, but it keeps
        // its previous texts and shop target.
        switch (type)
        {
            case "rc_hc":
                resConfig = rc_hc;
                break;
            case "rc_gold":
                resConfig = rc_gold;
                break;
            case "rc_wood":
                resConfig = rc_wood;
                break;
            case "rc_stone":
                resConfig = rc_stone;
                break;
            case "rc_metal":
                resConfig = rc_metal;
                break;
            case "rc_soldier":
                resConfig = rc_soldier;
                break;
            case "rc_exp":
                resConfig = rc_exp;
                break;
            case "rc_shield":
                resConfig = rc_shield;
                break;
            case "rc_command":
                resConfig = rc_command;
                break;
            case "rc_lordExp":
                resConfig = rc_lordExp;
                break;
            case "rc_monthCard":
                resConfig = rc_monthCard;
                break;
        }
        if (resConfig != null)
        {
            // The popup flies from the resource's start transform to the anchor over 0.5 seconds,
            // taking its z value from the anchor. needDestroySelf is false, so the popup object is
            // kept after the flight.
            Vector3 v = resConfig.startTrans.position;
            v.z = resExplanationAnchor.position.z;
            EffectFly f = EffectFly.AddEffectFly(resExplanation, v, resExplanationAnchor.position, 0.5f, EffectFly.FLY_TYPE.DIRECTION);
            f.needDestroySelf = false;

            GlobalFunction.ChangeSpriteAtlas(icon, resConfig.icon);
            name.text = Global.GetString(resConfig.name);
            intro.text = Global.GetString(resConfig.intro);
            if (type.Equals("rc_command"))
            {
                // The command intro is formatted with the configured maximum command points.
                int max = Global.GetGameConfigInt(Global.GameConfigType.SendMaxCommandPoint, 0);
                intro.text = string.Format(Global.GetString(resConfig.intro), max);
            }
            if (type.Equals("rc_monthCard"))
            {
                // The month card text uses the gift's parameter 0 as the HC amount, or 50 when the
                // gift row is missing, times the configured day count: 30 days at 50 gives 1500.
                // intro2 shows the days left only when the player has at least one.
                int extraAward = 50;
                int remainingDay = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, 3);
                int giftID = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, 2);
                Tab_Gift giftInfo = TableManager.GetGiftByID(giftID);
                if (giftInfo != null)
                { 
                    extraAward = int.Parse(giftInfo.GetGiftParbyIndex(0));
                }
                int totalHC = extraAward * remainingDay;
                intro.text = string.Format(Global.GetString(resConfig.intro), remainingDay, extraAward, totalHC);
                int remainingDays = LobbyNetworkManager.playerMonthCard.GetMonthCardRemainingDay();
                if (remainingDays > 0)
                {
                    intro2.text = string.Format(Global.GetString(resConfig.intro2), remainingDays);
                }
				else
				{
					intro2.text = string.Empty;
				}
            }else{
				intro2.text = string.Empty;
			}
            if (resConfig.shop > 0)
            {
                curRcShopID = resConfig.shop;
                btn.SetActive(true);
            }
            else
            {
                curRcShopID = 0;
                btn.SetActive(false);
            }
        }
        // Starts closing the building info panel so it does not stay under the popup.
        CloseBuildInfoBtn();
    }

    public void GotoShop()
    {
        // Opens the shop page stored by ShowResInfo or SetCurRcShopID and hides the highlight. The
        // popup is closed in every case.
        if (curRcShopID > 0)
        {
            UiShop.isNeedHideHighlight = true;

            GlobalFunction.GetUIManager().SetUIActive(curRcShopID, 0, UIInfo.UI_TYPE_SECOND, false, true);
        }
        HideResInfo();
    }

    public void SetCurRcShopID(int shopID)
    {
        curRcShopID = shopID;
    }

    public void HideResInfo()
    {
        curRcShopID = 0;
        resExplanation.SetActive(false);
    }
    #endregion

    #region portal button
    /// <summary>
    /// Shows the portal button when SlgManager allows it. On the old city map the parent's
    /// animation is then jumped to its end or recovered to its start. The portal reminder is
    /// refreshed in both cases.
    /// </summary>
    public void InitPortalButton()
    {
        portalEffect.SetActive(false);

        if (SlgManager.CanShowPortalBtn())
        {
            portalButton.SetActive(true);

            if (!SlgManager.IsNewCityMap())
            {
                //防止本來就存在的主城中途改變位置,暫定不設請求地圖后再判斷是否位主城
                ActiveAnimation.Finish(portalButton.transform.parent.animation);
            }
        }
        else
        {
            portalButton.SetActive(false);

            if (!SlgManager.IsNewCityMap())
            {
                ActiveAnimation.Recover(portalButton.transform.parent.animation);
            }
        }

        SlgManager.SwitchPortalReminder();
    }

    /// <summary>
    /// Checks the portal button again, shows the tip, plays the effect after 1 second and starts
    /// hiding the tip after 5 seconds. tipAA is cleared so that HidePortalTip starts exactly one
    /// disappear animation per tip.
    /// </summary>
    public void ShowPortalTip()
    {
        InitPortalButton();

        portalTip.SetActive(true);
        portalEffect.SetActive(false);

        tipAA = null;

        ActiveAnimation.Play(portalTip.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
        this.Invoke("HidePortalTip", 5);

        this.Invoke("PlayPotralEffect", 1f);
    }

    public void PlayPotralEffect()
    {
        portalEffect.SetActive(true);
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Node_Change");
    }

    ActiveAnimation tipAA;
    /// <summary>
    /// When it finishes, the disappear animation calls ClosePortalTip by name on this object.
    /// ClosePortalTip also cancels an effect that has not played yet.
    /// </summary>
    void HidePortalTip()
    {
        if (portalTip.activeInHierarchy && tipAA == null)
        {
            tipAA = ActiveAnimation.Play(portalTip.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
            tipAA.callWhenFinished = "ClosePortalTip";
            tipAA.eventReceiver = base.gameObject;
        }
    }

    void ClosePortalTip()
    {
        this.CancelInvoke("PlayPotralEffect");

        portalTip.SetActive(false);
        portalEffect.SetActive(false);
    }
    #endregion

    private void OpenPortal()
    {
		// Advances step 1 of the battle guide tutorial before opening the battle guide UI.
		FeatureTutorial.DoNextStep(FeatureTutorial.Type.BattleGuide, FeatureTutorial.Step.Step1);
        UIManager.Active.SetUIActive(UIInfo.UIFeature_Battle_Guide, false, true);
    }

    public GameObject armyRecuitTips;
    public GameObject equipPackageTips;

    /// <summary>
    /// In self mode with fewer than 100 soldiers, it picks a recruit hint from the footholds. No
    /// recruit building at all gives string 24105; recruit buildings all at level 1 or below give
    /// 24106; one above level 1 shows nothing. A shown tip closes after 7 seconds, and the result
    /// tells InitUIData whether to skip the experience tip.
    /// </summary>
    public bool CheckShowArmyRecruitTips()
    {
        bool ret = false;
        armyRecuitTip.SetActive(false);
        if (SlgManager.IsInSelfMode())
        {
            bool testArmy = true;
            bool testNeedInit = true;
            if (LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOLDIER) < 100)
            {
                //判断兵营
                foreach (NwFoothold nfh in SlgManager.GetFootholdList())
                {
                    // Each foothold's current build ID must have a building base row, because its
                    // Kind is read at once.
                    Tab_BuildingBase dbSb = TableManager.GetBuildingBaseByID(nfh.m_currentBuildId);
                    if (dbSb.Kind == DataTables.GameConst.RecruitBuildingKind)
                    {
                        testNeedInit = false;
                        if (dbSb.Level > 1)
                        {
                            testArmy = false;
                            break;
                        }
                    }
                }

                if (testNeedInit)
                {
                    armyRecuitTip.SetActive(true);
                    armyRecuitTip.transform.Find("Label").GetComponent<UILabel>().text = Global.GetString(24105);
                    this.Invoke("CloseArmyRecruitTips", 7f);
                    ret = true;
                }
                else if (testArmy)
                {
                    armyRecuitTip.SetActive(true);
                    armyRecuitTip.transform.Find("Label").GetComponent<UILabel>().text = Global.GetString(24106);
                    this.Invoke("CloseArmyRecruitTips", 7f);
                    ret = true;
                }
                if (testNeedInit || testArmy)
                {
                    UILabel l = armyRecuitTip.transform.Find("Label").GetComponent<UILabel>();
                    Transform bg = armyRecuitTip.transform.Find("Sprite");
                    // Stretches the background's x scale to fit the label: the label's y scale
                    // times relativeSize.y, plus 15. The background keeps its y and z scale.
                    bg.transform.localScale = new Vector3(l.transform.localScale.y * l.relativeSize.y + 15, bg.transform.localScale.y, bg.transform.localScale.z);
                }
            }
        }
        return ret;
    }

    private void CloseArmyRecruitTips()
    {
        this.CancelInvoke("CloseArmyRecruitTips");
        armyRecuitTip.SetActive(false);
    }

    public UILabel heroSlotCostNum;

    void InitHeroSlot()
    {
        // The configured hero slot cost is cast to int before it is shown.
        int cost = (int)Global.GetGameConfig(Global.GameConfigType.Hero_Slot_Cost, 0);
        heroSlotCostNum.text = cost.ToString();
    }

    void CheckShowCityShopBtns()
    {
        // The city and shop buttons follow the same condition as the portal button.
        if (SlgManager.CanShowPortalBtn())
        {
            SwitchCityShopBtns(true);
        }
        else
        {
            SwitchCityShopBtns(false);
        }
    }

    public void SwitchCityShopBtns(bool isShow)
    {
        if (isShow)
        {
            cityButton.SetActive(true);
            shopButton.SetActive(true);

            if (!SlgManager.IsNewCityMap())
            {
                //防止本來就存在的主城中途改變位置,暫定不設請求地圖后再判斷是否位主城
                ActiveAnimation.Finish(portalButton.transform.parent.animation);
            }
        }
        else
        {
            cityButton.SetActive(false);
            shopButton.SetActive(false);

            if (!SlgManager.IsNewCityMap())
            {
                ActiveAnimation.Recover(portalButton.transform.parent.animation);
            }
        }
    }

    #region General

    public void OpenUnitGeneral()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_UNIT_GENERAL, false, true);
    }
    #region ExtraEnemy

    #region UI

    public GameObject extraEnemyIcon;
    public GameObject extraEnemyRewardIcon;

    void OpenExtraEnemy()
    {
        //需要检查背包是否满
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }
        // Opens the extra enemy UI and refreshes the icons straight away.
        UIExtraEnemy.Show(true);

        UpdateExtraEnemyIcon();
    }

    /// <summary>
    /// The reward icon takes priority. It shows when any unreceived entry's server record is
    /// missing, invalid, left or routed, and the normal icon is then hidden. Otherwise the normal
    /// icon shows if any enabled extra enemy has valid above 0.
    /// </summary>
    public void UpdateExtraEnemyIcon()
    {
        bool reward = false;
        foreach (NwPlayerExtraEnemy pee in LobbyNetworkManager.playerExtraEnemy.GetDataList())
        {
            if (pee.received == 0)
            {
                ServerExtraEnemy see = NetworkExtraEnemy.GetExtraEnemyById(pee.extraEnemyId);
                if (see == null || see.valid == 0 || see.status == GameDefineGuild.ExtraEnemyStatus.Leave || see.status == GameDefineGuild.ExtraEnemyStatus.Rout)
                {//有奖励可领取
                    reward = true;
                }
            }
        }
        extraEnemyRewardIcon.SetActive(reward);
        if (!reward)
        {
            bool valid = false;
            List<ServerExtraEnemy> all = NetworkExtraEnemy.GetEnableExtraEnemyList();
            foreach (ServerExtraEnemy nex in all)
            {
                if (nex.valid > 0)
                {
                    valid = true;
                    break;
                }
            }
            extraEnemyIcon.SetActive(valid);
        }
        else
        {
            extraEnemyIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Every 10 seconds of self-mode time, the history of the player's own valid extra enemy is
    /// requested with the argument 10. The timer keeps counting across frames and resets after each
    /// request.
    /// </summary>
    float updateExtraEnemyStartTime = 0;
    float updateExtraEnemyTime = 10f;
    void UpdateMyExtraEnemy()
    {
        if (SlgManager.IsInSelfMode())
        {
            updateExtraEnemyStartTime += Time.deltaTime;
            if (updateExtraEnemyStartTime > updateExtraEnemyTime)
            {
                updateExtraEnemyStartTime = 0;

                ServerExtraEnemy myself = NetworkExtraEnemy.GetMyselfExtraEnemy();
                if (myself != null && myself.valid > 0)
                {
                    NetworkExtraEnemy.SendExtraEnemyHistory(10);
                }
            }
        }
    }
    #endregion

    #region action

    void OnExtraEnemyReward()
    {
        NetworkExtraEnemy.SendExtraEnemyReward();
    }

    #endregion
    #endregion

    #endregion

    #region Order
    public GameObject OrderReminder;
    public UILabel OrderReminderLabel;
    public UILabel OrderNumLabel;

    /// <summary>
    /// The badge shows the number of finished orders. It appears only while the order UI exists and
    /// the count is above 0.
    /// </summary>
    public void RefreshOrderReminder()
    {
        if (UiOrder.Active && LobbyNetworkManager.playerCommandSlot.GetFinishedOrderNumber() > 0)
        {
            if (OrderReminder)
            {
                OrderReminder.SetActive(true);
            }
            if (OrderReminderLabel)
            {
                OrderReminderLabel.text = LobbyNetworkManager.playerCommandSlot.GetFinishedOrderNumber().ToString();
            }
        }
        else
        {
            if (OrderReminder)
            {
                OrderReminder.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Formats string 19268 with max minus occupied slots and the max: 5 slots with 2 occupied
    /// gives 3 and 5.
    /// </summary>
    public void RefreshOrderNum()
    {
        int cur = LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber();
        int used = LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber() - LobbyNetworkManager.playerCommandSlot.GetOccupiedCommandSlotNumber();
        OrderNumLabel.text = string.Format(Global.GetString(19268), used, cur);
    }
    #endregion

    #region Hero
    public GameObject HeroBtn;
    public GameObject HeroBtnTutorial;
    public GameObject upgradBtnArrow;
    public GameObject recruitBtn;
    public GameObject recruitBtnArrow;
    public GameObject battleBtnArrow;
    public UICamera uiCamera;
    /// <summary>
    /// Copy of the UI camera's event mask, taken in Awake and restored by
    /// EnableEventReceiver(true).
    /// </summary>
    LayerMask cameraMaskCache;
    public void OpenBuild()
    {
        UIManager.Active.SetUIActive(UIInfo.Order, false, true);
    }
    void OpenOperations()
    {
        UIManager.Active.SetUIActive(UIInfo.AllyManager, false, true);
    }

    /// <summary>
    /// Opens the hero general UI and advances step 1 of both the weapon equip tutorial and the
    /// enhance tutorial.
    /// </summary>
    public void OpenHeroGeneral()
    {
        UIManager.Active.SetUIActive(UIInfo.Inside_HeroGeneral_Person, false, true);
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.WeaponEquip, FeatureTutorial.Step.Step1);
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.EquipEnhance, FeatureTutorial.Step.Step1);
    }

    void OpenItemShop()
    {
        UIManager.Active.SetUIActive(UIInfo.UI_ITEM_SHOP, false, true);
    }
    public GameObject heroReminder;
    public GameObject troopReminder;

    /// <summary>
    /// Counts the heroes whose save ID is flagged new in PlayerSetting and shows that number on the
    /// badge, or hides the badge at zero.
    /// </summary>
    public void UpdateHeroReminder()
    {
        int num = 0;
        foreach (NwHero nh in LobbyNetworkManager.playerHero.heroLists)
        {
            if (PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, nh.HeroDbSaveId.ToString()))
            {
                num++;
            }
        }
        if (num > 0)
        {
            heroReminder.SetActive(true);
            heroReminder.transform.Find("Label").GetComponent<UILabel>().text = num.ToString();
        }
        else
        {
            heroReminder.SetActive(false);
        }
    }

    /// <summary>
    /// Same as UpdateHeroReminder, for troops keyed by their m_id.
    /// </summary>
    public void UpdateTroopReminder()
    {
        int num = 0;
        foreach (NwArmyTroop nat in LobbyNetworkManager.playerArmyTroop.GetArmyTroopList())
        {
            if (PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop, nat.m_id.ToString()))
            {
                num++;
            }
        }
        if (num > 0)
        {
            troopReminder.SetActive(true);
            troopReminder.transform.Find("Label").GetComponent<UILabel>().text = num.ToString();
        }
        else
        {
            troopReminder.SetActive(false);
        }
    }
    #endregion

    #region Month Card
    /// <summary>
    /// 刷新月卡信息
    /// </summary>
    public UISprite MonthCardBG;
    public GameObject MonthCardReminder;
    public UILabel MonthCardReminderLabel;
    /// <summary>
    /// With 0 days or fewer, the badge is off and the background is tinted red. With 1 to 3 days,
    /// the badge shows the count on a white background. With more days, the badge is off and the
    /// background is white.
    /// </summary>
    public void RefreshMonthCardReminder()
    {
        int count = LobbyNetworkManager.playerMonthCard.GetMonthCardRemainingDay();
        if (count <= 0)
        {
            if (MonthCardReminder)
            {
                MonthCardReminder.SetActive(false);
            }
            if (MonthCardBG)
            {
                MonthCardBG.color = Color.red;
            }
        }
        else if (count > 0 && count <= 3)
        {
            if (MonthCardReminder)
            {
                MonthCardReminder.SetActive(true);
            }
            if (MonthCardReminderLabel)
            {
                MonthCardReminderLabel.text = count.ToString();
            }
            if (MonthCardBG)
            {
                MonthCardBG.color = Color.white;
            }
        }
        else
        {
            if (MonthCardReminder)
            {
                MonthCardReminder.SetActive(false);
            }
            if (MonthCardBG)
            {
                MonthCardBG.color = Color.white;
            }
        }
    }
    #endregion

    #region Daily Sign In

    public GameObject DailySignInReminder;
    /// <summary>
    /// The badge follows whether the player can sign in today. Nothing happens when the badge is
    /// not assigned.
    /// </summary>
    public void RefreshDailySignInReminder()
    {
        bool can = LobbyNetworkManager.playerDailySignIn.CanSignIn();
        if (DailySignInReminder)
        {
            DailySignInReminder.SetActive(can);
        }
    }

    void OpenDailySignIn()
    {
        UIManager.Active.SetUIActive(74, false, true);
    }
    #endregion

    #region Vip&Exchange
    void OnOpenVip()
    {
        UIGlobalManager.Active.GoToVipHCShop();
    }

    public void OpenExchangeUI()
    {
        UIManager.Active.SetUIActive(76, false, true);
    }

    public GameObject ExchangeObj;
    /// <summary>
    /// Polled every frame. The reminder shows only when VIP collect is available and the effective
    /// VIP level is above 0. The icon and frame are tinted red at VIP 0, and the exchange object is
    /// kept active.
    /// </summary>
    public void UpdateExchange()
    {
        int vipLevel = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
        WalnutUiStructure w = ExchangeObj.GetComponent<WalnutUiStructure>();
        GameObject reminder = w.GetObj<GameObject>("reminder");
        UISprite icon = w.GetObj<UISprite>("bgIcon");
        UISprite frame = w.GetObj<UISprite>("bgFrame");
        bool have = LobbyNetworkManager.playerDailySignIn.IsEnableVipCollect();
        if (have && vipLevel > 0)
        {
            reminder.SetActive(true);
        }
        else
        {
            reminder.SetActive(false);
        }
        icon.color = vipLevel > 0 ? Color.white : Color.red;
        frame.color = vipLevel > 0 ? Color.white : Color.red;
        ExchangeObj.SetActive(true);
    }
    #endregion

    #region Activity
    //刷新活动红点
    public GameObject ActivityReminder;
    public UILabel ActivityReminderLabel;
    /// <summary>
    /// Counts activity entries the player has not seen. It skips everything while the world
    /// activity UI is open, and checks only activities inside their time window whose index is
    /// valid for the player.
    /// </summary>
    public void UpdateActivityReminder()
    {
        if (UiWorldActivity.Active.gameObject.activeInHierarchy)
        {
            return;
        }
        int count = 0;
        int time = (int)Global.GetCurServerTime();

        bool test_cp = true;
        bool test_hero = true;
        bool test_reward = true;

        int myFriendNum = FriendLogic.m_friendInfoList.Count;
        int hcBuyRecordNum = LobbyNetworkManager.playerGameRecode.GetHcNumActivityBuyNum();
        int hcBuyNowIndex = LobbyNetworkManager.playerGameRecode.GetHcNumActivityBuyNumIndex();
        List<ServerActivity> all = LobbyNetworkManager.serverActivityManager.GetAllActivities();
        for (int i = 0; i < all.Count; i++)
        {
            if (time >= all[i].startTime && time <= all[i].endTime && LobbyNetworkManager.playerGameRecode.CheckActivityIndexIsValid(all[i].type, all[i].index))
            {
                // For type 8, when the CP can be collected and the current hour lies in [param2,
                // param3), the cached index is set to index - 1. With values of 12 and 14, hours
                // 12 and 13 qualify and 14 does not.
                if (all[i].showType == 8)
                {
                    bool cp_canShow = LobbyNetworkManager.playerGameRecode.CheckCpActivityCpCanGet(all[i].type, time);
                    if (cp_canShow)
                    {
                        int nowHour = GlobalFunction.GetHourOfDayFromTime(time);
                        int timeFrom = int.Parse(all[i].param2);
                        int timeTo = int.Parse(all[i].param3);
                        if (nowHour >= timeFrom && nowHour < timeTo)
                        {
                            // has received
                            PlayerSetting.SetActivityIndex(all[i].showType, all[i].index - 1);
                        }
                    }
                }
                else if (all[i].showType == 12)
                {
                    // For type 12, the cached index is set to index - 1 once the friend count
                    // reaches param1.
                    int required = int.Parse(all[i].param1);
                    if (myFriendNum >= required)
                    {
                        // has received
                        PlayerSetting.SetActivityIndex(all[i].showType, all[i].index - 1);
                    }
                }
                else if (all[i].showType == 7)
                {
                    // For type 7, the cached index is set to index - 1 when the HC purchase record
                    // points at this entry's index and the bought amount has reached param1.
                    int required = int.Parse(all[i].param1);
                    bool index_same = hcBuyNowIndex == all[i].index;
                    if (index_same && hcBuyRecordNum >= required)
                    {
                        // has received
                        PlayerSetting.SetActivityIndex(all[i].showType, all[i].index - 1);
                    }
                }
                // An entry counts when the cached index is below its own index. Types 8, 12 and 7
                // each add at most 1 however many entries match, type 0 never counts, and every
                // other type adds 1 per entry: two pending type-8 entries and three type-5 entries
                // give 4.
                int cachedIndex = PlayerSetting.GetActivityIndex(all[i].showType);
                if(cachedIndex < all[i].index)
                {
                    if (all[i].showType == 8)
                    {
                        if (test_cp)
                        {
                            test_cp = false;
                            count++;
                        }
                    }
                    else if (all[i].showType == 12)
                    {
                        if (test_hero)
                        {
                            test_hero = false;
                            count++;
                        }
                    }
                    else if (all[i].showType == 7)
                    {
                        if (test_reward)
                        {
                            test_reward = false;
                            count++;
                        }
                    }
                    else if (all[i].showType != 0)
                    {
                        count++;
                    }
                }
            }
        }
        // The label shows the count, and the reminder is visible only when the count is above 0.
        ActivityReminderLabel.text = count.ToString();
        ActivityReminder.SetActive(count > 0);
    }

    void OpenActivityUI()
    {
        UIManager.Active.SetUIActive(UIInfo.UI_WORLD_ACTIVITY, false, true);
    }
    #endregion

    #region BillBoard
    void OpenBillboardUI()
    {
        // Opens the billboard UI and sends the mission UI message with 1.
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UIBillboard, false, true);
        NetworkMission.MissionUI(1);
    }
    #endregion

    #region tutorial
    /// <summary>
    /// Undoes the tutorial locks: operations are enabled, camera drag is allowed, the UI event mask
    /// is restored, the current arrow is destroyed and the four button arrow markers are hidden.
    /// InitUIData calls it first, and several feature tutorials call it when they end.
    /// </summary>
    public void RecoverTutorials()
    {
        Tutorial.EnableOperation();
        Tutorial.IgnoreCameraDrag = false;
        EnableEventReceiver(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        HeroBtnTutorial.SetActive(false);
        upgradBtnArrow.SetActive(false);
        recruitBtnArrow.SetActive(false);
        battleBtnArrow.SetActive(false);
    }

    /// <summary>
    /// false sets the mask to 0, so the UI camera sends no events. true restores the mask cached in
    /// Awake.
    /// </summary>
    public void EnableEventReceiver(bool isEnable)
    {
        if (isEnable)
        {
            uiCamera.eventReceiverMask = cameraMaskCache;
        }
        else
        {
            uiCamera.eventReceiverMask = (LayerMask)0;
        }
    }
    /// <summary>
    /// The tutorial arrow shared by every tutorial step. Each step destroys the arrow held here
    /// before storing a new one.
    /// </summary>
    [HideInInspector]
    public UITutorialArrow ta;
    public GameObject TutorialArmyIndicator;

    //装备教学start
    public void CheckStartEquipTutorial()
    {
        // Equip tutorial, run when FeatureTutorial allows it. It locks operations, points at the
        // hero button, opens an explore UI page and subscribes SelGunlanceHero. Each step then
        // subscribes the next one: SelEquipPart, SelEquip, DoEquip, CloseEquip and
        // EndEquipTutorail.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.WeaponEquip))
        {
            Tutorial.IgnoreOperationButFh(0);
            if (ta != null)
            {
                ta.DestroySelf();
            }
            ta = UITutorialArrow.Create(HeroBtn, HeroBtn.transform);
            HeroBtnTutorial.SetActive(true);
            GlobalFunction.GetUIManager().SetUIActive(1700, 0, UIInfo.EXPLORE_UI, false, true);

            FeatureTutorial.StartTutorial(FeatureTutorial.Type.WeaponEquip);
            FeatureTutorial.NextStep += SelGunlanceHero;
        }
    }

    public void SelGunlanceHero()
    {
        // Unlocks operations so the hero list can be used, closes the explore page and moves the
        // arrow onto the tutorial hero item.
        Tutorial.EnableOperation();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIHeroGeneral.Active.EquipTutorialHeroItem, UIHeroGeneral.Active.EquipTutorialHeroItem.transform);
        HeroBtnTutorial.SetActive(false);
        // The arrow is stretched to five times its x scale to cover the hero item.
        ta.transform.localScale = new Vector3(ta.transform.localScale.x * 5, ta.transform.localScale.y, ta.transform.localScale.z);
        UIHeroGeneral.Active.EquipTutorialHeroItemArrow.SetActive(true);
        FeatureTutorial.NextStep += SelEquipPart;
    }

    public void SelEquipPart()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIHeroPanel.Active.tutorialEquipPart, UIHeroPanel.Active.tutorialEquipPart.transform);
        UIHeroGeneral.Active.EquipTutorialHeroItemArrow.SetActive(false);
        UIHeroPanel.Active.tutorialEquipPartArrow.SetActive(true);
        FeatureTutorial.NextStep += SelEquip;
    }

    public void SelEquip()
    {

        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIEquipment.Active.equipItemTutorial, UIEquipment.Active.equipItemTutorial.transform);
        UIHeroPanel.Active.tutorialEquipPartArrow.SetActive(false);
        UIEquipment.Active.equipItemTutorialArrow.SetActive(true);
        FeatureTutorial.NextStep += DoEquip;
    }

    /// <summary>
    /// The tutorial is marked finished and progress 2 is reported here, while the arrow still goes
    /// on to the confirm and close steps.
    /// </summary>
    public void DoEquip()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIEquipment.Active.equipConfirmTutorial, UIEquipment.Active.equipConfirmTutorial.transform);
        UIEquipment.Active.equipItemTutorialArrow.SetActive(false);
        UIEquipment.Active.equipConfirmTutorialArrow.SetActive(true);
        FeatureTutorial.NextStep += CloseEquip;
        FeatureTutorial.FinishTutorial(FeatureTutorial.Type.WeaponEquip);
        NetworkMisc.UpdateTutorialProgress(2);
    }

    /// <summary>
    /// Points at the equipment close button and closes the hero panel and the hero general UI
    /// behind it.
    /// </summary>
    public void CloseEquip()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIEquipment.Active.equipCloseTutorial, UIEquipment.Active.equipCloseTutorial.transform);
        UIEquipment.Active.equipConfirmTutorialArrow.SetActive(false);
        UIEquipment.Active.equipCloseTutorialArrow.SetActive(true);
        UIHeroPanel.Active.CLose();
        UIHeroGeneral.Active.CloseUI();

        FeatureTutorial.NextStep += EndEquipTutorail;
    }

    /// <summary>
    /// Clears the locks first, then ends the tutorial and lets the main tutorial check its progress
    /// again.
    /// </summary>
    public void EndEquipTutorail()
    {
        //完成教学
        RecoverTutorials();
        if (ta != null)
        {
            ta.DestroySelf();
        }
        UIEquipment.Active.equipCloseTutorialArrow.SetActive(false);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.WeaponEquip);

        Tutorial.CheckTutorialProgress();
    }

    //装备教学end
    //攻打世界boss跟战斗力提升指引start
    public void CheckStartRaidTutorial()
    {
        // Raid tutorial. It blocks UI events and camera drag, restricts operations to the first
        // portal foothold, marks that foothold with an indicator 1.5 units below its node head and
        // moves the camera close to it. The world map is set to open at the raid position. A
        // portal foothold must exist.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.StartRaid))
        {
            EnableEventReceiver(false);
            Tutorial.IgnoreCameraDrag = true;
            NwFoothold nfh = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.PortalBuildingKind);
            Tutorial.IgnoreOperationButFh(nfh.m_id);
            SlgGame.Active.ShowFootholdIndicator(nfh.GetOwner().NodeHead.transform.position + new Vector3(0, -1.5f, 0), true);
            SlgCameraControl.Active.StartNearFocus(nfh.GetOwner().transform.position);

            GlobalFunction.GetUIManager().SetUIActive(1701, 0, UIInfo.EXPLORE_UI, false, true);

            FeatureTutorial.StartTutorial(FeatureTutorial.Type.StartRaid);
            if (UIWorldMapManager.Active)
            {
                UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.RAID);
            }
            FeatureTutorial.NextStep += SelPortrait;
        }
    }

    /// <summary>
    /// Removes the foothold indicator and the explore page, then points at the raid object on the
    /// world map.
    /// </summary>
    public void SelPortrait()
    {
        SlgGame.Active.HideFootholdIndicator();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIWorldMapManager.Active.RaidObj, UIWorldMapManager.Active.RaidObj.transform);
        UIWorldMapManager.Active.RaidObjArrow.SetActive(true);
        FeatureTutorial.NextStep += SelRaid;
    }

    public void SelRaid()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UiRaidSearch.Active.raidAttackBtn, UiRaidSearch.Active.raidAttackBtn.transform);
        UIWorldMapManager.Active.RaidObjArrow.SetActive(false);
        UiRaidSearch.Active.raidAttackBtnArrow.SetActive(true);
        FeatureTutorial.NextStep += StartRaid;
    }

    /// <summary>
    /// Moves the arrow to the second army slot of the raid search and opens another explore page.
    /// </summary>
    public void StartRaid()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UiRaidSearch.Active.myselfArmy2, UiRaidSearch.Active.myselfArmy2.transform);
        UiRaidSearch.Active.raidAttackBtnArrow.SetActive(false);
        UiRaidSearch.Active.myselfArmy2Arrow.SetActive(true);
        GlobalFunction.GetUIManager().SetUIActive(1702, 0, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += ChooseArmy;
    }

    public void ChooseArmy()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UiRaidSearch.Active.OrderAttack, UiRaidSearch.Active.OrderAttack.transform);
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        UiRaidSearch.Active.myselfArmy2Arrow.SetActive(false);
        UiRaidSearch.Active.raidAttackArrow.SetActive(true);
        FeatureTutorial.NextStep += RaidAttack;
    }

    /// <summary>
    /// Ends the raid chain with FeatureTutorial.ClearData rather than EndTutorial, after the locks
    /// have been cleared.
    /// </summary>
    public void RaidAttack()
    {
        RecoverTutorials();
        if (ta != null)
        {
            ta.DestroySelf();
        }
        UiRaidSearch.Active.raidAttackArrow.SetActive(false);
        FeatureTutorial.ClearData();
    }

    //攻打世界boss跟战斗力提升指引end
    //升级城镇教学start
    public void CheckUpgradCityTutorial()
    {
        // City upgrade tutorial. It works like the raid start, but with the first city foothold,
        // and it uses FocusPos instead of StartNearFocus.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.UpgradCity))
        {
            EnableEventReceiver(false);
            Tutorial.IgnoreCameraDrag = true;
            NwFoothold nfh = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.CityBuildingKind);
            Tutorial.IgnoreOperationButFh(nfh.m_id);
            SlgGame.Active.ShowFootholdIndicator(nfh.GetOwner().NodeHead.transform.position + new Vector3(0, -1.5f, 0), true);
            SlgCameraControl.Active.FocusPos(nfh.GetOwner().transform.position);

            GlobalFunction.GetUIManager().SetUIActive(1718, 0, UIInfo.EXPLORE_UI, false, true);

            FeatureTutorial.StartTutorial(FeatureTutorial.Type.UpgradCity);
            FeatureTutorial.NextStep += SelCity;
        }
    }

    /// <summary>
    /// Turns UI events back on so that the upgrade button can be tapped, then points at it.
    /// </summary>
    void SelCity()
    {
        EnableEventReceiver(true);
        SlgGame.Active.HideFootholdIndicator();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(BuildButton_Upgrad, BuildButton_Upgrad.transform);
        upgradBtnArrow.SetActive(true);

        FeatureTutorial.NextStep += SelCityUpgrad;
    }

    void SelCityUpgrad()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UiBuildingUpgrade.Active.upgradBtn, UiBuildingUpgrade.Active.upgradBtn.transform);
        UiBuildingUpgrade.Active.upgradBtnArrow.SetActive(true);
        upgradBtnArrow.SetActive(false);

        FeatureTutorial.NextStep += WaitForCityUpgrad;
    }

    /// <summary>
    /// Locks UI events again, marks the tutorial finished and reports progress 4. The next step
    /// clears the locks.
    /// </summary>
    void WaitForCityUpgrad()
    {
        EnableEventReceiver(false);
        Tutorial.IgnoreOperationButFh(0);

        if (ta != null)
        {
            ta.DestroySelf();
        }
        UiBuildingUpgrade.Active.upgradBtnArrow.SetActive(false);


        FeatureTutorial.FinishTutorial(FeatureTutorial.Type.UpgradCity);
        NetworkMisc.UpdateTutorialProgress(4);

        FeatureTutorial.NextStep += TutorialCityUpgradOK;
    }

    void TutorialCityUpgradOK()
    {
        RecoverTutorials();
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.UpgradCity);

        Tutorial.CheckTutorialProgress();
    }

    //升级城镇教学end
    //升级兵营教学start
    public void CheckUpgradBarrackTutorial()
    {
        // Barrack upgrade tutorial, with the same flow as the city upgrade but using the first
        // barrack foothold and progress 5.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.UpgradBarrack))
        {
            EnableEventReceiver(false);
            Tutorial.IgnoreCameraDrag = true;
            NwFoothold nfh = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.BarrackBuildingKind);
            Tutorial.IgnoreOperationButFh(nfh.m_id);
            SlgGame.Active.ShowFootholdIndicator(nfh.GetOwner().NodeHead.transform.position + new Vector3(0, -1.5f, 0), true);
            SlgCameraControl.Active.StartNearFocus(nfh.GetOwner().transform.position);

            GlobalFunction.GetUIManager().SetUIActive(1703, 0, UIInfo.EXPLORE_UI, false, true);

            FeatureTutorial.StartTutorial(FeatureTutorial.Type.UpgradBarrack);
            FeatureTutorial.NextStep += SelBarrack;
        }
    }

    void SelBarrack()
    {
        EnableEventReceiver(true);
        SlgGame.Active.HideFootholdIndicator();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(BuildButton_Upgrad, BuildButton_Upgrad.transform);
        upgradBtnArrow.SetActive(true);
        FeatureTutorial.NextStep += SelUpgrad;
    }

    void SelUpgrad()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UiBuildingUpgrade.Active.upgradBtn, UiBuildingUpgrade.Active.upgradBtn.transform);
        UiBuildingUpgrade.Active.upgradBtnArrow.SetActive(true);
        upgradBtnArrow.SetActive(false);
        FeatureTutorial.NextStep += WaitForUpgrad;
    }

    void WaitForUpgrad()
    {
        EnableEventReceiver(false);
        Tutorial.IgnoreOperationButFh(0);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        UiBuildingUpgrade.Active.upgradBtnArrow.SetActive(false);

        FeatureTutorial.FinishTutorial(FeatureTutorial.Type.UpgradBarrack);
        NetworkMisc.UpdateTutorialProgress(5);
        FeatureTutorial.NextStep += TutorialUpgradOK;
    }

    void TutorialUpgradOK()
    {
        RecoverTutorials();
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.UpgradBarrack);

        Tutorial.CheckTutorialProgress();
    }
    //升级兵营教学end
    //征兵教学start
    public void CheckRecruitTutorial()
    {
        // Recruit tutorial. It keeps UI events on but blocks camera drag and points at the recruit
        // button. Each later step subscribes its successor before or after changing the troop
        // control widgets.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.Recruit))
        {
            EnableEventReceiver(true);
            Tutorial.IgnoreCameraDrag = true;
            GlobalFunction.GetUIManager().SetUIActive(1704, 0, UIInfo.EXPLORE_UI, false, true);
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.Recruit);

            if (ta != null)
            {
                ta.DestroySelf();
            }
            ta = UITutorialArrow.Create(recruitBtn, recruitBtn.transform);
            recruitBtnArrow.SetActive(true);

            FeatureTutorial.NextStep += SelBlank;
        }
    }

    /// <summary>
    /// Subscribes SelJob first, then switches the troop control into its blank-slot highlight and
    /// points at the second unit portrait.
    /// </summary>
    public void SelBlank()
    {
        FeatureTutorial.NextStep += SelJob;
        UITroopControl.Active.selectBlank.SetActive(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UITroopControl.Active.ArmyUnitPortrait2, UITroopControl.Active.ArmyUnitPortrait2.transform.parent);
        UITroopControl.Active.tutorialOld.SetActive(false);
        UIUnitGeneral.Active.recruitBtnArrow.SetActive(false);
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        recruitBtnArrow.SetActive(false);
    }

    public void SelJob()
    {
        // Selects class 24 on troop control before the class change event is raised.
        UITroopControl.Active.ChooseClass(24);
        //这里触发兵种的兵种卡表改变
        DataManager.Active.TriggerEvent(DataManager.DataEventType.ChooseClassChange, 0);
        UITroopControl.Active.selectBlank.SetActive(false);
        UITroopControl.Active.selectJob.SetActive(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UITroopControl.Active.mageJobBtn, UITroopControl.Active.mageJobBtn.transform);
        FeatureTutorial.NextStep += SelAddNum;
    }

    public void SelAddNum()
    {
        FeatureTutorial.NextStep += SelConfirm;
        UITroopControl.Active.selectJob.SetActive(false);
        UITroopControl.Active.selAddNumBtn.SetActive(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UITroopControl.Active.addNumBtn, UITroopControl.Active.addNumBtn.transform);
    }

    public void SelConfirm()
    {
        FeatureTutorial.NextStep += SelConfirm2;
        UITroopControl.Active.selAddNumBtn.SetActive(false);
        UITroopControl.Active.selConfirmBtn.SetActive(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UITroopControl.Active.confirmBtn, UITroopControl.Active.confirmBtn.transform);
    }

    /// <summary>
    /// Marks the recruit tutorial finished and reports progress 6. The chain still goes on to the
    /// position switch and close steps.
    /// </summary>
    public void SelConfirm2()
    {
        FeatureTutorial.NextStep += SwitchPostion;
        UITroopControl.Active.selConfirmBtn.SetActive(false);
        UITroopControl.Active.selConfirmBtn2.SetActive(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UITroopControl.Active.confirmBtn2, UITroopControl.Active.confirmBtn2.transform);
        FeatureTutorial.FinishTutorial(FeatureTutorial.Type.Recruit);
        NetworkMisc.UpdateTutorialProgress(6);
    }

    public void SwitchPostion()
    {
        GlobalFunction.GetUIManager().SetUIActive(1706, -1, UIInfo.EXPLORE_UI, false, true);
        UITroopControl.Active.selConfirmBtn2.SetActive(false);
        UITroopControl.Active.changePostionBtnArrow.SetActive(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UITroopControl.Active.changePostionBtn, UITroopControl.Active.changePostionBtn.transform);
        FeatureTutorial.NextStep += SelClose;
    }

    public void SelClose()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        UITroopControl.Active.changePostionBtnArrow.SetActive(false);
        UITroopControl.Active.selCloseBtn.SetActive(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UITroopControl.Active.closeBtn, UITroopControl.Active.closeBtn.transform);
        FeatureTutorial.NextStep += EndRecruit;
    }

    /// <summary>
    /// Clears the locks, then still places a new arrow on the close button before closing the unit
    /// general UI and ending the tutorial.
    /// </summary>
    public void EndRecruit()
    {
        RecoverTutorials();
        UITroopControl.Active.selCloseBtn.SetActive(false);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UITroopControl.Active.closeBtn, UITroopControl.Active.closeBtn.transform);
        UIUnitGeneral.Active.CloseUI();
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.Recruit);

        Tutorial.CheckTutorialProgress();
    }
    //征兵教学end
    //体验副本教学start
    public void CheckStartPveTutorial()
    {
        // PVE tutorial. It uses the portal foothold like the raid tutorial but sets the world map
        // to its PVE position. A portal foothold must exist.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.PVE))
        {
            EnableEventReceiver(false);
            Tutorial.IgnoreCameraDrag = true;
            NwFoothold nfh = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.PortalBuildingKind);
            Tutorial.IgnoreOperationButFh(nfh.m_id);
            SlgGame.Active.ShowFootholdIndicator(nfh.GetOwner().NodeHead.transform.position + new Vector3(0, -1.5f, 0), true);
            SlgCameraControl.Active.StartNearFocus(nfh.GetOwner().transform.position);

            GlobalFunction.GetUIManager().SetUIActive(1707, 0, UIInfo.EXPLORE_UI, false, true);

            FeatureTutorial.StartTutorial(FeatureTutorial.Type.PVE);
            if (UIWorldMapManager.Active)
            {
                UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.PVE);
            }
            FeatureTutorial.NextStep += SelPortraitPve;
        }
    }

    public void SelPortraitPve()
    {
        SlgGame.Active.HideFootholdIndicator();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        GlobalFunction.GetUIManager().SetUIActive(1708, 0, UIInfo.EXPLORE_UI, false, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIWorldMapManager.Active.PveTutorialObj, UIWorldMapManager.Active.PveTutorialObj.transform);
        UIWorldMapManager.Active.PveTutorialObjArrow.SetActive(true);
        FeatureTutorial.NextStep += EnterPve;
    }

    public void EnterPve()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIWorldMapManager.Active.tutorialEnterBtn2, UIWorldMapManager.Active.tutorialEnterBtn2.transform);
        UIWorldMapManager.Active.PveTutorialObjArrow.SetActive(false);
        UIWorldMapManager.Active.tutorialEnter2.SetActive(true);
        FeatureTutorial.NextStep += FinishEnterPve;
    }

    /// <summary>
    /// Removes the arrow and the enter marker, marks the PVE tutorial finished and reports progress
    /// 7.
    /// </summary>
    public void FinishEnterPve()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        UIWorldMapManager.Active.tutorialEnter2.SetActive(false);
        FeatureTutorial.FinishTutorial(FeatureTutorial.Type.PVE);
        NetworkMisc.UpdateTutorialProgress(7);
    }
    //体验副本教学end
    //抽宝箱教学start
    public void CheckGachaTutorial()
    {
        // Gacha tutorial. It uses the first gacha foothold with the same locks and indicator as
        // the other building tutorials.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.Gacha))
        {
            EnableEventReceiver(false);
            Tutorial.IgnoreCameraDrag = true;
            NwFoothold nfh = GlobalFunction.FindFirstFhByBuildKind(DataTables.GameConst.GachaBuildingKind);
            Tutorial.IgnoreOperationButFh(nfh.m_id);
            SlgGame.Active.ShowFootholdIndicator(nfh.GetOwner().NodeHead.transform.position + new Vector3(0, -1.5f, 0), true);
            SlgCameraControl.Active.StartNearFocus(nfh.GetOwner().transform.position);

            GlobalFunction.GetUIManager().SetUIActive(1709, 0, UIInfo.EXPLORE_UI, false, true);

            FeatureTutorial.StartTutorial(FeatureTutorial.Type.Gacha);
            FeatureTutorial.NextStep += ClickGacha;
        }
    }

    /// <summary>
    /// Fully unlocks input so that the chest UI can be used, then points at the first chest's show
    /// button.
    /// </summary>
    void ClickGacha()
    {
        SlgGame.Active.HideFootholdIndicator();
        Tutorial.IgnoreCameraDrag = false;
        EnableEventReceiver(true);
        Tutorial.EnableOperation();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIChestGacha.Active.chest1ShowBtn, UIChestGacha.Active.chest1ShowBtn.transform);
        UIChestGacha.Active.chest1ShowBtnArrow.SetActive(true);
        FeatureTutorial.NextStep += SelGacha;
    }

    public void SelGacha()
    {
        // Blocks camera drag again while the arrow points at the ten-draw button.
        Tutorial.IgnoreCameraDrag = true;
        UITroopControl.Active.selectBlank.SetActive(true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIChestGacha.Active.chest1TenBtn, UIChestGacha.Active.chest1TenBtn.transform);
        UIChestGacha.Active.chest1ShowBtnArrow.SetActive(false);
        UIChestGacha.Active.chest1TenBtnArrow.SetActive(true);
        FeatureTutorial.NextStep += FinishGacha;
    }

    public void FinishGacha()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIChestGacha.Active.confirmResultBtn, UIChestGacha.Active.confirmResultBtn.transform);
        UIChestGacha.Active.chest1TenBtnArrow.SetActive(false);
        UIChestGacha.Active.confirmResultBtnArrow.SetActive(true);
        FeatureTutorial.FinishTutorial(FeatureTutorial.Type.Gacha);
        NetworkMisc.UpdateTutorialProgress(8);
        FeatureTutorial.NextStep += CloseGacha;
    }

    /// <summary>
    /// Clears the feature tutorial data, removes the arrow, quits the chest UI and lets the main
    /// tutorial check its progress again.
    /// </summary>
    public void CloseGacha()
    {
        FeatureTutorial.ClearData();
        if (ta != null)
        {
            ta.DestroySelf();
        }
        UIChestGacha.Active.confirmResultBtnArrow.SetActive(false);
        UIChestGacha.Active.OnQuit();

        Tutorial.CheckTutorialProgress();
    }
    //抽宝箱教学end

    //强化教学start
    public void CheckEquipEnhanceTutorial()
    {
        // Enhance tutorial. It starts unlocked, points at the hero button and opens an explore
        // page.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.EquipEnhance))
        {
            Tutorial.IgnoreCameraDrag = false;
            EnableEventReceiver(true);
            Tutorial.EnableOperation();
            if (ta != null)
            {
                ta.DestroySelf();
            }
            ta = UITutorialArrow.Create(HeroBtn, HeroBtn.transform);
            HeroBtnTutorial.SetActive(true);
            GlobalFunction.GetUIManager().SetUIActive(1710, 0, UIInfo.EXPLORE_UI, false, true);

            FeatureTutorial.StartTutorial(FeatureTutorial.Type.EquipEnhance);
            FeatureTutorial.NextStep += SelEquipEnhance;
        }
    }

    public void SelEquipEnhance()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        GlobalFunction.GetUIManager().SetUIActive(1711, 0, UIInfo.EXPLORE_UI, false, true);

        //找出最高等级的英雄
        NwHero maxLevelHero = null;
        // Picks the hero with the highest level and keeps the first one on ties. At least one hero
        // must exist, because its save ID is read afterwards.
        foreach (NwHero nh in LobbyNetworkManager.playerHero.heroLists)
        {
            if (maxLevelHero == null || maxLevelHero.GetHeroLevel() < nh.GetHeroLevel())
            {
                maxLevelHero = nh;
            }
        }
        UIHeroGeneral.Active.OpenHero(maxLevelHero.HeroDbSaveId.ToString());
        UIHeroPanel.Active.ShowEquipment(Global.HeroEquipList.Weapon.ToString());

        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIEquipment.Active.equipEnhance, UIEquipment.Active.equipEnhance.transform);
        HeroBtnTutorial.SetActive(false);
        UIEquipment.Active.equipEnhanceArrow.SetActive(true);
        FeatureTutorial.NextStep += SelEnhancePart;
    }

    public void SelEnhancePart()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIEquipment.Active.equipEnhanceAutoSel, UIEquipment.Active.equipEnhanceAutoSel.transform);
        UIEquipment.Active.equipEnhanceArrow.SetActive(false);
        UIEquipment.Active.equipEnhanceAutoSelArrow.SetActive(true);
        FeatureTutorial.NextStep += EnhanceConfirm;
    }

    public void EnhanceConfirm()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UIEquipment.Active.equipEnhanceConfirm, UIEquipment.Active.equipEnhanceConfirm.transform);
        UIEquipment.Active.equipEnhanceAutoSelArrow.SetActive(false);
        UIEquipment.Active.equipEnhanceConfirmArrow.SetActive(true);
        FeatureTutorial.NextStep += DoEquipEnhance;
    }

    /// <summary>
    /// Hides the confirm arrow, ends the enhance tutorial and reports progress 9.
    /// </summary>
    public void DoEquipEnhance()
    {
        //强化
        UIEquipment.Active.equipEnhanceConfirmArrow.SetActive(false);
        if (ta != null)
        {
            ta.DestroySelf();
        }

        FeatureTutorial.EndTutorial(FeatureTutorial.Type.EquipEnhance);
        NetworkMisc.UpdateTutorialProgress(9);
    }
    //强化教学end
    //开启战阵页签教学start
    public void CheckBossRushTutorial()
    {
        // Battle guide tutorial. It starts unlocked and points at the portal button. The next step
        // ends it.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleGuide))
        {
            Tutorial.IgnoreCameraDrag = false;
            EnableEventReceiver(true);
            Tutorial.EnableOperation();
            if (ta != null)
            {
                ta.DestroySelf();
            }
            ta = UITutorialArrow.Create(portalButton, portalButton.transform);
            battleBtnArrow.SetActive(true);
            GlobalFunction.GetUIManager().SetUIActive(1713, 0, UIInfo.EXPLORE_UI, false, true);

            FeatureTutorial.StartTutorial(FeatureTutorial.Type.BattleGuide);

            FeatureTutorial.NextStep += EndBattleGuideTutorial;
        }
    }
    /// <summary>
    /// Ends the battle guide tutorial, reports progress 10, closes the explore page and hides the
    /// battle button arrow.
    /// </summary>
    void EndBattleGuideTutorial()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }

        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleGuide);
        NetworkMisc.UpdateTutorialProgress(10);

        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        battleBtnArrow.SetActive(false);
    }
    //开启战阵页签教学end

    #endregion
}
