/*
 * Drives the tower-mode screen: a scrolling column of enemy floors, a detail panel for the
 * selected floor, that floor's rewards, an army picker for attacking, and dialogs for resetting
 * the tower and reviving defeated heroes. InitUIData builds everything by calling Refresh, which
 * fills the reset button, rebuilds one grid child per enemy through UpdateArmy, and redraws the
 * detail panel. After that it either plays the climb animation or picks a default floor one frame
 * later. Static fields (Active, curSelFloor, curSelArmy, lastFloorNum) keep the selection and the
 * last seen floor across openings. Button handlers check local limits first, then send a network
 * request and show a waiting overlay keyed to that request's response message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static DataTables;
using VelbeRio.Table;

public class UIAncientTower : UIControl {

    /// <summary>
    /// Set in Awake; the static helpers HideUI, RecoveryUI and CanShowChannel test it before
    /// touching the instance, so they do nothing while no screen exists.
    /// </summary>
    public static UIAncientTower Active;
    public Camera cameraUI;
    public GameObject preparePanel;
    public GameObject prepareGo;
    public GameObject prepareBack;
    public GameObject resetWarning;
    public GameObject resetHeroWarning;
    public GameObject resetArrow;
    public GameObject resetHc;
    public UILabel resetHcLab;
    public GameObject leftArmy;
    public UILabel unclaimedNum;
    public UIGrid enemyGrid;
    public GameObject enemyInfo;
    public GameObject enemyReward;
    public GameObject attackBtn;
    public GameObject lockBtn;
    public GameObject nextBtn;
    public GameObject rewardBtn;
    public GameObject resetBtn;
    public GameObject resetCancelBtn;
    public GameObject resetRewardBtn;
    public GameObject clearTips;
    public GameObject attackPanel;
    public UILabel commandCost;
    /// <summary>
    /// Zero-based floor index, also used directly as the child index in enemyGrid, so the grid's
    /// children must stay in floor order. Being static, it keeps its value between openings.
    /// </summary>
    public  static int curSelFloor;
    /// <summary>
    /// One-based army id: OnSelArmy reads armyGoList[curSelArmy - 1], and OnRecruit passes
    /// curSelArmy - 1 as the troop screen's default index.
    /// </summary>
    public static int curSelArmy;
    /// <summary>
    /// One slot per army, matched by position to SlgManager.GetArmyList(); RefreshAttackPanel hides
    /// slots beyond that list, and it reaches the grid through element 0, so at least one slot is
    /// required.
    /// </summary>
    public List<GameObject> armyGoList = new List<GameObject>();
    /// <summary>
    /// Floor recorded at the last opening; -1 means none yet (start or after Clear).
    /// CheckStartFloorUpAnim compares it with the current floor: for example, 3 stored and curFloor
    /// now 4 starts the climb animation once, then 4 is stored.
    /// </summary>
    static int lastFloorNum = -1;
    public GameObject armyRecuitTips;
	public GameObject equipPackageTips;

    public GameObject commandObj;
    /// <summary>
    /// Army id whose hero was last sent for revival, set in OnResetHeroReliveConfrim and reselected
    /// by RefreshReliveHero.
    /// </summary>
    public int lastReliveHero;
    /// <summary>
    /// Reward tile that last received a bubble in OnRewardInfo; it is handed to
    /// UiItemBubbleManager.IsHaveSameTarget before the equip tips open.
    /// </summary>
    GameObject lastItemBubble;
    public GameObject FacebookButton;

    /// <summary>
    /// just for display
    /// </summary>
    private class RewardInfo
    {
        /// <summary>
        /// Position inside its own kind's array (resources, items or equip slots); every copy of
        /// one equip slot shares the slot's index. It is the first field of the tile's click
        /// parameter.
        /// </summary>
        public int index;
        public RewardType type;
        public int id;
        /// <summary>
        /// For equip tiles this is the slot's whole copy count, repeated on each copy's tile, not
        /// 1.
        /// </summary>
        public int num;
        /// <summary>
        /// Copied from the enemy's received flag, so every tile of one floor has the same value.
        /// </summary>
        public bool received;        
        public bool isBoss;
        /// <summary>
        /// Null for resources and items, and for equip copies beyond the enemy's equipItemList
        /// count.
        /// </summary>
        public EquipItem equipItem;

        public RewardInfo(int index,RewardType type, int id, int num,bool received,bool isBoss, EquipItem equipItem)
        {
            this.index = index;
            this.type = type;
            this.id = id;
            this.num = num;
            this.received = received;
            this.equipItem = equipItem;
            this.isBoss = isBoss;
        }
    }

    /// <summary>
    /// The numeric value is written into each tile's click parameter and cast back in OnRewardInfo,
    /// so member order must not change.
    /// </summary>
    enum RewardType
    {
        Resource,
        Item,
        Equip,
    }
    
    /// <summary>
    /// Registers this instance for the static accessors before InitUIData runs.
    /// </summary>
    void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// Redraws the command point countdown every frame; RefreshCommandObj skips all work while
    /// commandObj is inactive.
    /// </summary>
    void Update()
    {
        RefreshCommandObj(commandObj);
    }
    
    /// <summary>
    /// Order matters: Refresh creates the floor children before the climb animation or the default
    /// floor selection indexes them with GetChild. The three dialogs are forced hidden, and
    /// RecoveryUI turns the camera back on in case HideUI turned it off when another screen opened.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        HideFacebookButton();
        InitPreparaPanel();
        Refresh();
        resetWarning.SetActive(false);
        resetHeroWarning.SetActive(false);
        attackPanel.SetActive(false);
        UIChannelManager.RefeshUIShow();
        RecoveryUI();
        // When the climb animation starts, FloorUpPlay focuses the floor itself, so the default
        // selection runs only when no climb happened.
        if (!CheckStartFloorUpAnim())
        { 
            StartCoroutine(SetDefaultSelFloor()); 
        }        
        CloseArmyRecruit();
        CloseEquipPackageFull();
    }

    /// <summary>
    /// Waits one frame, then chooses the army. A saved id of 0 gives army 1 without checking
    /// defeats. Otherwise it keeps the saved army if its hero is not in failHeroList, else takes
    /// the first army whose hero is not. Example: saved 2, army 2's hero defeated, armies 1 and 3
    /// fine gives army 1. If every hero is defeated, nothing is selected.
    /// </summary>
    IEnumerator SetDefaultSelArmy()
    {
        yield return null;

        int lastSelArmyId = PlayerSetting.LoadSelArmyInAncientTower();
        int armyId = 0;
        if (lastSelArmyId == 0)
        {
            armyId = 1;//default
        }
        else
        {
            List<int> enableArmyList = new List<int>();
            foreach (NwSlgArmy army in LobbyNetworkManager.playerArmy.GetArmyList())
            {
                if (!LobbyNetworkManager.playerAncientTower.failHeroList.Contains(army.m_newHero.HeroDbSaveId))
                {
                    enableArmyList.Add(army.m_armyId);
                }
            }
            if (enableArmyList.Contains(lastSelArmyId))
            {
                armyId = lastSelArmyId;
            }
            else if (enableArmyList.Count > 0)
            {
                armyId = enableArmyList[0];
            }
        }
        if (armyId > 0)
        {
            OnSelArmy(armyId.ToString());    
        }
    }

    /// <summary>
    /// Called after a revival succeeds: selects the army remembered in lastReliveHero and redraws
    /// the slots so its Defeated view turns back to Select.
    /// </summary>
    public void RefreshReliveHero()
    {
        OnSelArmy(lastReliveHero.ToString());
        RefreshAttackPanel();
    }

    /// <summary>
    /// Returns true only when it started the animation. It always stores the current floor
    /// afterward, so each floor advance animates once, and the first opening (stored -1) never
    /// does.
    /// </summary>
    bool CheckStartFloorUpAnim()
    {
        bool IsPlay = false;
        if(lastFloorNum != - 1 && lastFloorNum < LobbyNetworkManager.playerAncientTower.curFloor)
        {
            StartFloorUpAnim();
            IsPlay = true;
        }
        lastFloorNum = LobbyNetworkManager.playerAncientTower.curFloor;
        return IsPlay;
    }
    
    /// <summary>
    /// On the first battle the panel opens with the start button; otherwise it is closed and primed
    /// with the back button for when the intro is reopened.
    /// </summary>
    void InitPreparaPanel()
    {
        if (LobbyNetworkManager.playerAncientTower.IsFirstBattle())
        {
            preparePanel.SetActive(true);
            prepareGo.SetActive(true);
            prepareBack.SetActive(false);
        }
        else
        {
            preparePanel.SetActive(false);
            prepareGo.SetActive(false);
            prepareBack.SetActive(true);
        }        
    }

    /// <summary>
    /// Runs after a reset succeeds. It toggles the preparation panel, closes the warning, and
    /// records the current floor so the next opening does not treat the post-reset floor as a
    /// climb. It then rebuilds and selects floor 0.
    /// </summary>
    public void OnResetOK()
    {
        if (preparePanel.activeInHierarchy)
        {
            preparePanel.SetActive(false);
        }
        else
        {
            InitPreparaPanel();
            preparePanel.SetActive(true);
        }
        resetWarning.SetActive(false);
        lastFloorNum = LobbyNetworkManager.playerAncientTower.curFloor;
        Refresh();
        OnSelFloor("0");
        FocusFloor(curSelFloor);
    }

    #region update enemies info
    /// <summary>
    /// Refresh all UI component
    /// </summary>
    public void Refresh()
    {
        // Counts floors that are passed but not yet claimed; the badge holding the count is hidden
        // at zero.
        int count = 0;
        foreach(AncientTowerEnemy ate in LobbyNetworkManager.playerAncientTower.enemyList)
        {
            if(ate.passed==1 && ate.received == 0)
            {
                count++;
            }
        }
        unclaimedNum.transform.parent.gameObject.SetActive(count > 0);
        unclaimedNum.text = count.ToString();
        RefreshResetBtn();
        RefreshArmy();
        RefreshInfoPanel();
    }

    void RefreshResetBtn()
    {
        // The label's own text is used as the format string, with the remaining reset count filled
        // in.
        UILabel resetBtnLab = resetBtn.transform.FindChild("Label").GetComponent<UILabel>();
        resetBtnLab.text = string.Format(resetBtnLab.GetString(), LobbyNetworkManager.playerAncientTower.GetResetNum());
        // The arrow shows only when resets remain, the current floor is the last one (Count ==
        // curFloor + 1) and it is passed. Example: 10 floors, curFloor 9 passed and 1 reset left
        // shows it.
        resetArrow.SetActive(LobbyNetworkManager.playerAncientTower.GetResetNum() > 0 
            && LobbyNetworkManager.playerAncientTower.enemyList.Count > 0
            && LobbyNetworkManager.playerAncientTower.enemyList.Count == LobbyNetworkManager.playerAncientTower.curFloor+1
            && LobbyNetworkManager.playerAncientTower.GetCurEnemy().passed == 1);
    }
    /// <summary>
    /// Refresh all enemy for others player
    /// </summary>
    void RefreshArmy()
    {
        // Creates or reuses one child of enemyGrid per enemy from the leftArmy template and fills
        // each through UpdateArmy; repositionNow lays the grid out again.
        GlobalFunction.AddCopyChild<AncientTowerEnemy>(enemyGrid.gameObject, leftArmy, 
            LobbyNetworkManager.playerAncientTower.enemyList, UpdateArmy);
        enemyGrid.repositionNow = true;
    }

    /// <summary>
    /// Fills one floor entry. Its name is zero-padded, so floor 3 becomes "level03". Even floors
    /// put the button at LeftPos with the left arrow, odd floors at RightPos with the right arrow.
    /// The shown level is floorNum + 1, so floor 0 reads as level 1. Re-enabling the collider here
    /// undoes FloorUpPlay's disabling whenever Refresh runs.
    /// </summary>
    void UpdateArmy(GameObject go, AncientTowerEnemy ate)
    {
        int floorNum = ate.floorNum;
        go.name = "level" + floorNum.ToString("00");
        GameObject leftArrow = go.transform.FindChild("Left").gameObject;
        GameObject rightArrow = go.transform.FindChild("Right").gameObject;
        GameObject btn = go.transform.FindChild("Button").gameObject;
        Transform leftPos = go.transform.FindChild("LeftPos");
        Transform rightPos = go.transform.FindChild("RightPos");
        btn.collider.enabled = true;
        if (floorNum % 2 == 0)
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
            btn.transform.localPosition = leftPos.localPosition;
        }
        else
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
            btn.transform.localPosition = rightPos.localPosition;
        }
        // Floors above the current one cannot be checked, so the selection highlight only reaches
        // floors already unlocked.
        btn.GetComponent<UICheckbox>().enabled = LobbyNetworkManager.playerAncientTower.curFloor >= floorNum;
        GameObject battle = btn.transform.FindChild("Battle").gameObject;
        GameObject defeat = btn.transform.FindChild("Defeat").gameObject;
        GameObject chest = btn.transform.FindChild("Unclaimed").gameObject;
        GameObject chestEffect = btn.transform.FindChild("Unclaimed/Effect").gameObject;
        GameObject rewardBtn = btn.transform.FindChild("Unclaimed/Button_Reward").gameObject;
        GameObject bossTips = btn.transform.FindChild("Boss").gameObject;
        GameObject playerTips = btn.transform.FindChild("Player").gameObject;

        // Boss and player markers appear only on the current floor while it is unpassed; a boss
        // floor shows the boss marker, and a non-NPC enemy shows the player marker.
        bossTips.SetActive(ate.passed == 0 && LobbyNetworkManager.playerAncientTower.curFloor == floorNum && ate.isBoss == 1);
        playerTips.SetActive(ate.passed == 0 && LobbyNetworkManager.playerAncientTower.curFloor == floorNum && !ate.armyData.IsNpcArmy());

        defeat.SetActive(ate.passed == 1);
        // The chest shows on passed, unclaimed floors; its reward button carries the floor number,
        // which OnShortReward receives.
        chest.SetActive(ate.passed == 1 && ate.received != 1);
        rewardBtn.transform.GetComponent<UIButtonMessage>().strParam = floorNum.ToString();
        ActiveAnimation.Recover(chest.animation);
        // The chest effect starts off; RewardGotPlay turns it on for the claim animation, and the
        // next Refresh turns it off again.
        chestEffect.SetActive(false);
        battle.SetActive(LobbyNetworkManager.playerAncientTower.curFloor == floorNum);
        UISprite portrait = btn.transform.FindChild("Enemy/Icon_Portrait").GetComponent<UISprite>();
        UILabel levelLabel = btn.transform.FindChild("Label_Level").GetComponent<UILabel>();
        UILabel leLabel = btn.transform.FindChild("Selected/Label_Level").GetComponent<UILabel>();
        levelLabel.text = string.Format(Global.GetString(25007), floorNum+1);
        leLabel.text = string.Format(Global.GetString(25007), floorNum+1);
        
        UIButtonMessage message = btn.GetComponent<UIButtonMessage>();
        // The floor number is passed to OnSelFloor when the entry is clicked.
        message.strParam = floorNum.ToString();
        GlobalFunction.ChangeSpriteAtlas(portrait, ate.armyData.m_newHero.PortraitId);

        // Arrows link a passed floor to the next one, so they are cleared on the current floor,
        // any later floor and the top floor.
        if (floorNum>=LobbyNetworkManager.playerAncientTower.curFloor
            ||floorNum == LobbyNetworkManager.playerAncientTower.enemyList.Count-1)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
        }        
    }    
    #endregion
    #region anim

    /// <summary>
    /// Starts the climb animation as a coroutine so it can wait for loading and for the clip to
    /// finish.
    /// </summary>
    void StartFloorUpAnim()
    {
        StartCoroutine(FloorUpPlay());
    }

    /// <summary>
    /// This local shadows the static lastFloorNum and holds the floor just left (curFloor - 1); the
    /// battle icon is first put back on that floor, and the new floor's markers are hidden until
    /// the climb ends.
    /// </summary>
    IEnumerator FloorUpPlay()
    {
        int lastFloorNum = LobbyNetworkManager.playerAncientTower.curFloor - 1;
        FocusFloor(lastFloorNum);
        // Child index equals floor number, as in the rest of the class.
        Transform lastFloorTrans = enemyGrid.transform.GetChild(lastFloorNum);
        Transform curFloorTrans = enemyGrid.transform.GetChild(LobbyNetworkManager.playerAncientTower.curFloor);
        AncientTowerEnemy ate = LobbyNetworkManager.playerAncientTower.GetEnemyByFloorNum(LobbyNetworkManager.playerAncientTower.curFloor);
        GameObject lastBattleIcon = lastFloorTrans.transform.FindChild("Button/Battle").gameObject;
        GameObject curBattleIcon = curFloorTrans.transform.FindChild("Button/Battle").gameObject;
        GameObject lastArrow = null;
        GameObject lastLeftArrow = lastFloorTrans.transform.FindChild("Left").gameObject;
        GameObject lastRightArrow = lastFloorTrans.transform.FindChild("Right").gameObject;
        GameObject bossTips = curFloorTrans.FindChild("Button/Boss").gameObject;
        GameObject playerTips = curFloorTrans.FindChild("Button/Player").gameObject;
        lastBattleIcon.SetActive(true);
        curBattleIcon.SetActive(false);
        lastLeftArrow.SetActive(false);
        lastRightArrow.SetActive(false);
        bossTips.SetActive(false);
        playerTips.SetActive(false);
        // The animation only continues once the loading screen has closed.
        while (UiLoading.isLoadingUI)
        {
            yield return null;
        }
        // The arrow that plays follows the same parity rule as UpdateArmy: even floors use the
        // left arrow, odd floors the right.
        if (lastFloorNum % 2 == 0)
        {
            lastArrow = lastLeftArrow;
            lastLeftArrow.SetActive(true);
            lastRightArrow.SetActive(false);
        }
        else
        {
            lastArrow = lastRightArrow;
            lastLeftArrow.SetActive(false);
            lastRightArrow.SetActive(true);
        }

        // Disables clicks on every floor while the climb plays; the Refresh call after the clip
        // re-enables them through UpdateArmy.
        for (int i = 0; i < enemyGrid.transform.childCount;++i )
        {
            enemyGrid.transform.GetChild(i).FindChild("Button").collider.enabled = false;
        }
        
        ActiveAnimation.Play(lastArrow.animation, "upstair",AnimationOrTween.Direction.Forward);
        // Waits the full length of the "upstair" clip before moving the battle icon to the new
        // floor.
        yield return new WaitForSeconds(lastArrow.animation.GetClip("upstair").length);
        lastBattleIcon.SetActive(false);
        curBattleIcon.SetActive(true);
        Refresh();
        // A boss floor plays the boss marker's entry; otherwise a non-NPC enemy plays the player
        // marker's. NPC floors play neither.
        if(ate.isBoss == 1)
        {
            ActiveAnimation.Play(bossTips.animation, "Meet", AnimationOrTween.Direction.Forward);
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Skill_Name_Appear_2");
        }
        else if(!ate.armyData.IsNpcArmy())
        {
            ActiveAnimation.Play(playerTips.animation, "Meet", AnimationOrTween.Direction.Forward);
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Skill_Name_Appear_2");
        }        
    }
    #endregion
    #region floor info
    /// <summary>
    /// Redraws the detail panel for curSelFloor; if no enemy exists for that floor, the panel is
    /// left as it was.
    /// </summary>
    void RefreshInfoPanel()
    {
        AncientTowerEnemy ate = LobbyNetworkManager.playerAncientTower.GetEnemyByFloorNum(curSelFloor);
        if(ate!=null)
        {
            // Attack appears only on the current, unpassed floor. Next appears on earlier floors
            // once claimed, and lock on floors above the current one. Reward appears on passed,
            // unclaimed floors, and the clear tip on the top floor once claimed.
            attackBtn.SetActive(curSelFloor == LobbyNetworkManager.playerAncientTower.curFloor&&ate.passed == 0);
            nextBtn.SetActive(curSelFloor < LobbyNetworkManager.playerAncientTower.curFloor && ate.received == 1);
            lockBtn.SetActive(curSelFloor > LobbyNetworkManager.playerAncientTower.curFloor);
            rewardBtn.SetActive(ate.passed == 1 && ate.received == 0);
            clearTips.SetActive(curSelFloor == (LobbyNetworkManager.playerAncientTower.enemyList.Count-1) && ate.received == 1);
            attackBtn.transform.parent.GetComponent<UIGrid>().repositionNow = true;
            
            enemyInfo.SetActive(true);
            UILabel floorLabel = enemyInfo.transform.parent.FindChild("Label_Floor").GetComponent<UILabel>();
            Tab_UnitAttribute unitAttr = TableManager.GetUnitAttributeByID(ate.armyData.m_newHero.UnitId);
            UISprite portrait = enemyInfo.transform.FindChild("Portrait/Icon_Portrait").GetComponent<UISprite>();
            UILabel nameLabel = enemyInfo.transform.FindChild("Portrait/Label_Name").GetComponent<UILabel>();
            UILabel bossLabel = enemyInfo.transform.FindChild("Portrait/Label_Name_Boss").GetComponent<UILabel>();
            UILabel npcLabel = enemyInfo.transform.FindChild("Portrait/Label_Name_Npc").GetComponent<UILabel>();
            UILabel levelLabel = enemyInfo.transform.FindChild("Portrait/Label_LV").GetComponent<UILabel>();
            UISlider hpbar = enemyInfo.transform.FindChild("Portrait/HP Bar").GetComponent<UISlider>();
            UILabel guildLabel = enemyInfo.transform.FindChild("Grid/Label_Guild").GetComponent<UILabel>();
            UILabel powLabel = enemyInfo.transform.FindChild("Grid/Label_Power").GetComponent<UILabel>();            
            GameObject defeatedTips = enemyInfo.transform.FindChild("Defeated").gameObject;
            GameObject vip = enemyInfo.transform.FindChild("Portrait/VIP").gameObject;
            
            GameObject bossTips = enemyInfo.transform.FindChild("BOSS").gameObject;
            GameObject bossRewardObj = enemyInfo.transform.parent.FindChild("Reward/BG/Boss").gameObject;
            GameObject normalRewardObj = enemyInfo.transform.parent.FindChild("Reward/BG/Normal").gameObject;
            // Boss floors swap in the boss reward header. Each header's "got" label replaces its
            // plain label once the reward is claimed.
            bossTips.SetActive(ate.isBoss == 1);
            bossRewardObj.SetActive(ate.isBoss == 1);
            normalRewardObj.SetActive(ate.isBoss != 1);
            bossRewardObj.transform.FindChild("Label").gameObject.SetActive(ate.received != 1);
            bossRewardObj.transform.FindChild("Sprite").gameObject.SetActive(ate.received != 1);
            bossRewardObj.transform.FindChild("Label_Got").gameObject.SetActive(ate.received == 1);
            normalRewardObj.transform.FindChild("Label").gameObject.SetActive(ate.received != 1);
            normalRewardObj.transform.FindChild("Label_Got").gameObject.SetActive(ate.received == 1);

            // VIP details are shown only for player armies; the icon needs a VIP level above 0,
            // while the title text is always set.
            if (ate.armyData.IsNpcArmy())
            {
                vip.SetActive(false);
            }
            else
            {
                vip.SetActive(true);
                vip.transform.FindChild("VIP_Label").GetComponent<UILabel>().text = GlobalFunction.GetVipTitleStr(ate.armyData.m_ShadowVipLv);
                vip.transform.FindChild("VIP_Icon").gameObject.SetActive(ate.armyData.m_ShadowVipLv > 0);
            }
            
            defeatedTips.SetActive(ate.passed == 1);            
            floorLabel.text = string.Format(floorLabel.GetString(), ate.floorNum + 1);
            GlobalFunction.ChangeSpriteAtlas(portrait, ate.armyData.m_newHero.PortraitId);
            levelLabel.text = string.Format(levelLabel.GetString(), ate.armyData.m_newHero.GetHeroLevel());
            // The bar shows 0% for passed floors and 100% for floors above the current one. The
            // current floor shows GetHeroHpLeftPercent as a fraction, for example 0.4567 becomes
            // "45.67%". Any other floor leaves the bar unchanged.
            float hp = LobbyNetworkManager.playerAncientTower.GetHeroHpLeftPercent();
            if (ate.passed == 1)
            {
                hpbar.sliderValue = 0;
                hpbar.transform.FindChild("Label_HP").GetComponent<UILabel>().text = 0 + "%";
            }
            else if (ate.floorNum > LobbyNetworkManager.playerAncientTower.curFloor)
            {
                hpbar.sliderValue = 1;
                hpbar.transform.FindChild("Label_HP").GetComponent<UILabel>().text = 100 + "%";
            }
            else if (ate.floorNum == LobbyNetworkManager.playerAncientTower.curFloor)
            {
                hpbar.sliderValue = hp;
                hpbar.transform.FindChild("Label_HP").GetComponent<UILabel>().text = (hp * 100).ToString("0.##")+ "%";
            }
            nameLabel.text = ate.armyData.GetArmyName();
            bossLabel.text = ate.armyData.GetArmyName();
            npcLabel.text = ate.armyData.GetArmyName();
            // Exactly one name label is visible: the boss label on boss floors, otherwise the NPC
            // or the player label.
            nameLabel.gameObject.SetActive(ate.isBoss != 1 && !ate.armyData.IsNpcArmy());
            bossLabel.gameObject.SetActive(ate.isBoss == 1);
            npcLabel.gameObject.SetActive(ate.isBoss != 1 && ate.armyData.IsNpcArmy());
            guildLabel.text = string.Format(Global.GetString(25006), ate.guildName);
            // Boss floors show a fixed text in place of the army's power.
            if (ate.isBoss == 1)
            {
                powLabel.text = Global.GetString(25040);
            }
            else
            {
                powLabel.text = string.Format(Global.GetString(25008), ate.armyData.GetArmyPointForShow().ToString());
            }            
            // The guild line is hidden when the enemy has no guild name, and its grid is re-laid
            // so the power line moves up.
            guildLabel.gameObject.SetActive(!ate.guildName.Equals(string.Empty));
            guildLabel.transform.parent.GetComponent<UIGrid>().repositionNow = true;
            //add troop
            GameObject troop01 = enemyInfo.transform.FindChild("Troop/Troop_1").gameObject;
            GameObject troop02 = enemyInfo.transform.FindChild("Troop/Troop_2").gameObject;
            // Each of the army's two unit slots is filled or hidden by UpdateEnemyTroopInfo.
            UpdateEnemyTroopInfo(troop01, ate.armyData.m_unit_1, ate.armyData.IsNpcArmy());
            UpdateEnemyTroopInfo(troop02, ate.armyData.m_unit_2, ate.armyData.IsNpcArmy());
            RefreshReward(ate);

        }
    }

    /// <summary>
    /// Rebuilds the reward tiles, repositions the grid at once rather than next frame, and scrolls
    /// its panel back to the start.
    /// </summary>
    void RefreshReward(AncientTowerEnemy ate)
    {
        RefreshRewardIcon(ate);
        enemyReward.GetComponent<UIGrid>().repositionNow = true;
        enemyReward.GetComponent<UIGrid>().Reposition();
        enemyReward.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();        
    }
    /// <summary>
    /// The first existing child of enemyReward is the template copied for every tile, so that child
    /// must be present.
    /// </summary>
    void RefreshRewardIcon(AncientTowerEnemy ate)
    {
        List<RewardInfo> rewardList = GetRewardList(ate);
        GlobalFunction.AddCopyChild<RewardInfo>(enemyReward, 
            enemyReward.transform.GetChild(0).gameObject, rewardList, UpdateRewardInfo);
    }
    /// <summary>
    /// A unit id of 0 or below hides the slot. NPC units show a level computed from the unit id and
    /// powLv, while player units show the level from the unit table.
    /// </summary>
    void UpdateEnemyTroopInfo(GameObject go,NwSlgArmyUnit armyUnit,bool isNpc)
    {
        if(armyUnit.unitId>0)
        {
            go.SetActive(true);
            Tab_UnitAttribute unitAttr = TableManager.GetUnitAttributeByID(armyUnit.unitId);
            Tab_ActorPrefab prefab = GlobalFunction.GetEnemyActorPrefab(unitAttr, armyUnit.model);
            UISprite icon = go.transform.FindChild("Button/Icon").GetComponent<UISprite>();
            UILabel lv = go.transform.FindChild("Button/Label_Lv").GetComponent<UILabel>();
            UILabel num = go.transform.FindChild("Button/Label_Number").GetComponent<UILabel>();
            UILabel name = go.transform.FindChild("Button/Label_Name").GetComponent<UILabel>();
            GlobalFunction.ChangeSpriteAtlas(icon, prefab.Portrait);
            if(isNpc)
            {
                lv.text = string.Format(lv.GetString(), GlobalFunction.CountUnitLevel(armyUnit.unitId, armyUnit.powLv));
            }
            else
            {
                lv.text = string.Format(lv.GetString(), unitAttr.Level);
            }
            num.text = "x "+armyUnit.unitCount.ToString();
            name.text = GlobalFunction.GetPrefabNameWithColor(prefab);
        }
        else
        {
            go.SetActive(false);
        }
        
    }

    /// <summary>
    /// Tiles are built in a fixed order: resources, then items, then one tile per equip copy. Each
    /// count array must be at least as long as its id array. Example: two resources, one item and
    /// equip slots with counts [2, 1] give 6 tiles. The equip tiles carry indexes 0, 0 and 1.
    /// </summary>
    List<RewardInfo> GetRewardList(AncientTowerEnemy ate)
    {
        List<RewardInfo> rewardList = new List<RewardInfo>();
        for (int i = 0; i < ate.resList.Length; i++)
        {
            RewardInfo ri = new RewardInfo(i,RewardType.Resource, ate.resList[i], ate.resNumList[i],ate.received == 1,ate.isBoss == 1,null);
            rewardList.Add(ri);
        }
        for (int i = 0; i < ate.itemList.Length; i++)
        {
            RewardInfo ri = new RewardInfo(i,RewardType.Item, ate.itemList[i], ate.itemNumList[i],ate.received == 1, ate.isBoss == 1,null);
            rewardList.Add(ri);
        }
        if (ate.equipIdList != null)
        {
            int equipIndex = 0;
            for (int i = 0; i < ate.equipIdList.Length; i++)
            {
                for (int k = 0; k < ate.equipNumList[i];k++ )
                {
                    EquipItem equipItem = null;
                    // Guarded by the equip item count; a missing equip item leaves equipItem null,
                    // which later shows "0" as the uuid in the click parameter.
                    if(ate.equipItemList.Count>equipIndex)
                    {
                        // Index counts every copy of every slot in order, so each tile gets its
                        // own equip item. Example: two slots of 2 copies give indexes 0 to 3.
                        equipItem = ate.equipItemList[equipIndex];
                    }
                    equipIndex++;
                    RewardInfo ri = new RewardInfo(i, RewardType.Equip, ate.equipIdList[i], ate.equipNumList[i], ate.received == 1, ate.isBoss == 1, equipItem);
                    rewardList.Add(ri);
                }
            }
        }
        return rewardList;
    }

    /// <summary>
    /// Unclaimed equipment shows one of two fixed placeholder icons chosen by isBoss; claimed
    /// equipment and all other kinds use the icon from their table.
    /// </summary>
    void UpdateRewardInfo(GameObject go, RewardInfo ri)
    {
        int icon = 0;
        int num = ri.num;
        switch(ri.type)
        {
            case RewardType.Resource:
                {
                    icon = TableManager.GetResourcesSettingByID(ri.id).BonusIcon;
                    break;
                }            
            case RewardType.Item:
                {
                    icon = TableManager.GetItemByID(ri.id).HaveIcon;
                    break;
                }
            case RewardType.Equip:
                {
                    icon= ri.received ? TableManager.GetItemByID(ri.id).HaveIcon : 
                        (ri.isBoss ? 3501 : 3500);
                    break;
                }
        }

        UISprite sprite = go.transform.FindChild("Sprite").GetComponent<UISprite>();
        UILabel label = go.transform.FindChild("Label").GetComponent<UILabel>();
        GameObject gotObj = go.transform.FindChild("Got").gameObject;
        GameObject effectObj = go.transform.FindChild("Effect").gameObject;
        GameObject bgRank = go.transform.FindChild("BG_Rank").gameObject;
        GameObject equipInfo = go.transform.FindChild("Equip").gameObject;
        effectObj.SetActive(false);
        gotObj.SetActive(true);
        // The "got" mark is always active but fully transparent until the floor is claimed.
        gotObj.transform.FindChild("Sprite").GetComponent<UISprite>().color = ri.received ? Color.white : new Color(1, 1, 1, 0);
        GlobalFunction.ChangeSpriteAtlas(sprite, icon);
        label.gameObject.SetActive(ri.type != RewardType.Equip);
        if(ri.type == RewardType.Equip)
        {
            GameObject normal = equipInfo.transform.FindChild("Label_Normal").gameObject;
            GameObject boss = equipInfo.transform.FindChild("Label_Boss").gameObject;
            UILabel score = equipInfo.transform.FindChild("Label_Score").GetComponent<UILabel>();
            UILabel name = equipInfo.transform.FindChild("Label_Name").GetComponent<UILabel>();
            equipInfo.SetActive(true);
            // Claimed equipment shows its name and the score of its equip item, so these tiles
            // need equipItem to be set; unclaimed tiles show one of two labels instead.
            if(ri.received)
            {
                normal.SetActive(false);
                boss.SetActive(false);
                score.gameObject.SetActive(true);
                name.gameObject.SetActive(true);
                name.text = Global.GetString(TableManager.GetItemByID(ri.id).Name);
                score.text = string.Format(score.GetString(),ri.equipItem.GetScore().ToString());
            }
            else if(ri.isBoss)
            {
                normal.SetActive(true);
                boss.SetActive(false);
                score.gameObject.SetActive(false);
                name.gameObject.SetActive(false);
            }
            else
            {
                normal.SetActive(false);
                boss.SetActive(true);
                score.gameObject.SetActive(false);
                name.gameObject.SetActive(false);
            }
            
        }
        else
        {
            equipInfo.SetActive(false);
        }
        

        // Claimed equipment gets a background tinted by the equip item's rank. Unclaimed equipment
        // has no background, and resources and items get a white one.
        if(ri.type== RewardType.Equip && ri.received)
        {
            bgRank.SetActive(true);
            UISprite sp = bgRank.transform.FindChild("BG_Rank").GetComponent<UISprite>();
            UIEquipment.SetSpriteColorByRank(ri.equipItem, sp);
        }
        else if (ri.type == RewardType.Equip && !ri.received)
        {
            bgRank.SetActive(false);
        }
        else
        {
            bgRank.SetActive(true);
            UISprite sp = bgRank.transform.FindChild("BG_Rank").GetComponent<UISprite>();
            sp.color = Color.white;
        }
        label.text = num.ToString();
        string euid = ri.equipItem == null ? "0" : ri.equipItem.equipUuid;
        // Six comma-separated fields: index, type as an int, id, received and isBoss as "True" or
        // "False", then the equip uuid or "0". OnRewardInfo splits this string and also finds the
        // tile again by comparing the whole string. Example: "0,2,40,False,True,0".
        go.GetComponent<UIButtonMessage>().strParam = ri.index + "," + (int)ri.type + "," + ri.id + "," + ri.received + "," + ri.isBoss + ","+euid;
    }

    public void StartRewardGotPlay()
    {
        StartCoroutine(RewardGotPlay());
    }

    /// <summary>
    /// Plays the claim on the selected floor. The chest vanishes, and every active reward tile
    /// plays its "Reward" clip. Halfway through that time the tiles are redrawn with the claimed
    /// look, and at the end the whole screen refreshes. animTime is the last active tile's clip
    /// length; with no active tiles, both waits are zero seconds.
    /// </summary>
    IEnumerator RewardGotPlay()
    {
        
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
        rewardBtn.SetActive(false);
        GameObject enemyObj = enemyGrid.transform.GetChild(curSelFloor).gameObject;
        GameObject unclaimedEffect = enemyObj.transform.FindChild("Button/Unclaimed/Effect").gameObject;
        GameObject unclaimed = enemyObj.transform.FindChild("Button/Unclaimed").gameObject;
        unclaimed.SetActive(true);
        unclaimedEffect.SetActive(true);
        unclaimedEffect.transform.FindChild("dailybonus_transform").particleSystem.Play(true);        
        ActiveAnimation.Play(unclaimed.animation, "Chest_Disapear", AnimationOrTween.Direction.Forward);
        float animTime = 0;
        for (int i = 0; i < enemyReward.transform.childCount;++i )
        {
            Transform rewardTrans = enemyReward.transform.GetChild(i);
            if(rewardTrans.gameObject.activeInHierarchy)
            {
                rewardTrans.FindChild("Effect").gameObject.SetActive(true);
                rewardTrans.FindChild("Effect/dailybonus_transform").particleSystem.Play(true);
                ActiveAnimation.Play(rewardTrans.animation, "Reward", AnimationOrTween.Direction.Forward);
                animTime = rewardTrans.animation.GetClip("Reward").length;
            }           
        }
        yield return new WaitForSeconds(animTime / 2);
        AncientTowerEnemy ate = LobbyNetworkManager.playerAncientTower.GetEnemyByFloorNum(curSelFloor);
        RefreshRewardIcon(ate);
        yield return new WaitForSeconds(animTime / 2);
        Refresh();
    }

    /// <summary>
    /// Handles a tile click. A parameter that does not split into exactly six fields is ignored.
    /// </summary>
    void OnRewardInfo(string pstr)
    {
        string[] paramList = pstr.Split(new char[] { ',' });
        if (paramList != null && paramList.Length == 6)
        {
            int index = int.Parse(paramList[0]);
            RewardType type = (RewardType)int.Parse(paramList[1]);
            int id = int.Parse(paramList[2]);
            bool received = bool.Parse(paramList[3]);
            bool isBoss = bool.Parse(paramList[4]);
            string equipUuid = paramList[5];
            string str = string.Empty;
            switch (type)
            {
                case RewardType.Resource:
                    {
                        str = Global.GetString(TableManager.GetResourcesSettingByID(id).Name);
                        break;
                    }                    
                case RewardType.Item:
                    {
                        str = Global.GetString(TableManager.GetItemByID(id).Name);
                        break;
                    }                    
                // Claimed equipment is looked up by uuid in the selected floor's equip items and
                // opens the equip tips instead of a bubble. If no uuid matches, the text stays
                // empty and an empty bubble is shown.
                case RewardType.Equip:
                    {
                        if (received)
                        {
                            EquipItem ei = null;
                            AncientTowerEnemy ate = LobbyNetworkManager.playerAncientTower.GetEnemyByFloorNum(curSelFloor);
                            foreach(var aei in ate.equipItemList)
                            {
                                if(aei.equipUuid == equipUuid)
                                {
                                    ei = aei;
                                    break;
                                }
                            }
                            if(ei!=null)
                            {
                                if (lastItemBubble != null)
                                {
                                    UiItemBubbleManager.IsHaveSameTarget(lastItemBubble);
                                }
                                UIEquipTips.Active.ShowEquip(ei);
                                return;
                            }
                        }
                        else
                        {
                            if (isBoss)
                            {
                                str = Global.GetString(25026);
                            }
                            else
                            {
                                str = Global.GetString(25031);
                            }
                        }
                        
                        break;
                    }                    
            }
            // The bubble is attached to the first tile whose parameter equals the clicked one.
            for (int i = 0; i < enemyReward.transform.childCount; ++i)
            {
                UIButtonMessage uiMsg = enemyReward.transform.GetChild(i).GetComponent<UIButtonMessage>();
                if (uiMsg != null && uiMsg.strParam.Equals(pstr))
                {
                    UiItemBubbleManager.CreateItemBubble(uiMsg.gameObject, str, false, true, new Vector3(0, 0.1f, 0));
                    lastItemBubble = uiMsg.gameObject;
                    break;
                }
            }
        }
    }
    #endregion
    #region btn event
    /// <summary>
    /// Starts the tower from the preparation panel by sending a reset without the HC check; the
    /// waiting overlay is tied to the reset response message.
    /// </summary>
    void OnPrepareGo()
    {
        NetworkAncientTower.SendReset();
        UIGlobalManager.Active.ShowReconnectWaiting(1);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Reset);
    }
    /// <summary>
    /// With resets left, the warning opens. If some floor is passed but unclaimed, the first such
    /// floor replaces cancel with a go-claim button, and the text names it as floorNum + 1 along
    /// with the reset count. The HC cost line appears only for a cost above 0. With no resets left,
    /// only an alert is shown.
    /// </summary>
    void OnReset()
    {
        int resetNum = LobbyNetworkManager.playerAncientTower.GetResetNum();
        if (resetNum>0)
        {
            resetWarning.SetActive(true);
            AncientTowerEnemy ate = LobbyNetworkManager.playerAncientTower.enemyList.Find(s => s.received == 0 && s.passed == 1);
            if (ate!=null)
            {
                resetCancelBtn.SetActive(false);
                resetRewardBtn.SetActive(true);
                resetWarning.transform.FindChild("Label_Descrip").GetComponent<UILabel>().text = string.Format(Global.GetString(25023), (ate.floorNum + 1), resetNum);
            }
            else
            {
                resetCancelBtn.SetActive(true);
                resetRewardBtn.SetActive(false);
                resetWarning.transform.FindChild("Label_Descrip").GetComponent<UILabel>().text = string.Format(Global.GetString(25014), resetNum);
            }
            int hcCost = LobbyNetworkManager.playerAncientTower.GetResetHcCost();
            resetHcLab.text = string.Format(Global.GetString(25034), hcCost);
            resetHc.SetActive(hcCost > 0 ? true : false);
            resetCancelBtn.transform.parent.GetComponent<UIGrid>().Reposition();
        }
        else
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25015));
            resetHc.SetActive(false);
        }
        
    }

    /// <summary>
    /// The reset request is sent only when CheckGotoBuyHC returns false for the current cost.
    /// </summary>
    void OnResetConfrim()
    {
        int hcCost = LobbyNetworkManager.playerAncientTower.GetResetHcCost();
        if (!GlobalFunction.CheckGotoBuyHC(hcCost)) 
        {
            NetworkAncientTower.SendReset();
            UIGlobalManager.Active.ShowReconnectWaiting(1);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Reset);
        }
    }

    /// <summary>
    /// The parameter is a hero database id. The army holding that hero is remembered for
    /// RefreshReliveHero, and the last match wins. If none matches, the previous value stays. The
    /// request is sent only when CheckGotoBuyHC returns false.
    /// </summary>
    void OnResetHeroReliveConfrim(string param)
    {
        int dbHeroId = int.Parse(param);
        foreach(var armyIter in LobbyNetworkManager.playerArmy.GetArmyList())
        {
            if(armyIter.m_newHero.HeroDbSaveId == dbHeroId)
            {
                lastReliveHero = armyIter.m_armyId;
            }
        }
        int hcCost = LobbyNetworkManager.playerAncientTower.GetHeroReliveHcCost();
        if (!GlobalFunction.CheckGotoBuyHC(hcCost))
        {
            NetworkAncientTower.SendHeroReset(dbHeroId);
            resetHeroWarning.SetActive(false);
        }
    }

    void OnResetHeroReliveCancel()
    {
        resetHeroWarning.SetActive(false);
    }
    void OnResetCancel()
    {
        resetWarning.SetActive(false);
    }
    /// <summary>
    /// This button is only shown by OnReset when a passed, unclaimed floor exists; it closes the
    /// warning and jumps to the first such floor.
    /// </summary>
    void OnResetReward()
    {
        resetWarning.SetActive(false);
        AncientTowerEnemy ate = LobbyNetworkManager.playerAncientTower.enemyList.Find(s => s.received == 0 && s.passed == 1);
        OnSelFloor(ate.floorNum.ToString());
        FocusFloor(curSelFloor);
    }

    
    /// <summary>
    /// Army selection is deferred one frame by SetDefaultSelArmy, while the slots are drawn
    /// immediately. Open bubbles are closed, and the recruit tip may appear.
    /// </summary>
    void OpenAttack()
    {
        attackPanel.SetActive(true);
        StartCoroutine(SetDefaultSelArmy());
        UIChannelManager.RefeshUIShow();
        RefreshAttackPanel();
        UiItemBubbleManager.DestroyAll();
        CheckArmyRecuitUI();
    }
    /// <summary>
    /// Channel visibility is refreshed because CanShowChannel depends on this panel being shown.
    /// </summary>
    void CloseAttack()
    {
        attackPanel.SetActive(false);
        UIChannelManager.RefeshUIShow();
    }
    /// <summary>
    /// Fills each army slot against the enemy of curSelFloor, which must exist. A defeated hero
    /// shows the Defeated view with a red portrait; others show Select. The race relation to the
    /// enemy picks the good or bad hint. The revive button appears only when the VIP revive limit
    /// is above 0, and its label shows the revives left.
    /// </summary>
    public void RefreshAttackPanel()
    {
        List<NwSlgArmy> armylist = SlgManager.GetArmyList();
        for(int i =0;i < armyGoList.Count;i++)
        {            
            GameObject armygo = armyGoList[i];
            if (i < armylist.Count)
            {
                NwSlgArmy army = armylist[i];
                armygo.SetActive(true);                
                GameObject defeat = armygo.transform.FindChild("Defeated").gameObject;
                GameObject select = armygo.transform.FindChild("Select").gameObject;
                GameObject heal = armygo.transform.FindChild("Heal").gameObject;
                bool isFailHero = LobbyNetworkManager.playerAncientTower.failHeroList.Contains(army.m_newHero.HeroDbSaveId);
                defeat.SetActive(isFailHero);
                select.SetActive(!isFailHero);
                heal.SetActive(false);                
                UISprite selHero = armygo.transform.FindChild("Select/Hero/Icon_Hero").GetComponent<UISprite>();
                UISprite defeatHero = armygo.transform.FindChild("Defeated/Hero/Icon_Hero").GetComponent<UISprite>();
                UILabel selHeroLabel = armygo.transform.FindChild("Select/Hero/Label_LV").GetComponent<UILabel>();
                UILabel selHeroPow = armygo.transform.FindChild("Select/Label_Power").GetComponent<UILabel>();
                GameObject unitObj01 = armygo.transform.FindChild("Select/Troops_Grid/Troop_1").gameObject;
                GameObject unitObj02 = armygo.transform.FindChild("Select/Troops_Grid/Troop_2").gameObject;
                UILabel unitObj01Lab = armygo.transform.FindChild("Select/Troops_Grid/Troop_1/Label_LV").GetComponent<UILabel>();
                UILabel unitObj02Lab = armygo.transform.FindChild("Select/Troops_Grid/Troop_2/Label_LV").GetComponent<UILabel>();
                UISprite unitObj01Icon = armygo.transform.FindChild("Select/Troops_Grid/Troop_1/Icon").GetComponent<UISprite>();
                UISprite unitObj02Icon = armygo.transform.FindChild("Select/Troops_Grid/Troop_2/Icon").GetComponent<UISprite>();
                UILabel unitObj01Num = armygo.transform.FindChild("Select/Troops_Grid/Troop_1/Label_Number").GetComponent<UILabel>();
                UILabel unitObj02Num = armygo.transform.FindChild("Select/Troops_Grid/Troop_2/Label_Number").GetComponent<UILabel>();
                UILabel unitObj01Name = armygo.transform.FindChild("Select/Troops_Grid/Troop_1/Label_Name").GetComponent<UILabel>();
                UILabel unitObj02Name = armygo.transform.FindChild("Select/Troops_Grid/Troop_2/Label_Name").GetComponent<UILabel>();

                GameObject goodObj = armygo.transform.FindChild("Suggestion/Label_Good").gameObject;
                GameObject badObj = armygo.transform.FindChild("Suggestion/Label_Bad").gameObject;
                AncientTowerEnemy curEnemy = LobbyNetworkManager.playerAncientTower.GetEnemyByFloorNum(curSelFloor);
                Global.HeroRelation heroRelation = GlobalFunction.GetHeroReleation(army.m_newHero.Race, curEnemy.armyData.m_newHero.Race);           
                goodObj.SetActive(heroRelation== Global.HeroRelation.GOOD);
                badObj.SetActive(heroRelation == Global.HeroRelation.BAD);

                int vipHeroRestoreMaxNum = LobbyNetworkManager.playerPrivilege.GetVipAncientTowerResetHeroMaxNum();
                int countHeroRestoreNum = LobbyNetworkManager.playerAncientTower.resetHeroNum;
                GameObject itemObj = defeat.transform.FindChild("Button_Revive").gameObject;
                UIButtonMessage messageItem = itemObj.GetComponent<UIButtonMessage>();
                UILabel items = itemObj.transform.Find("Label").GetComponent<UILabel>();

                // The revive button carries the hero's database id to OnReliveHero.
                messageItem.strParam = "" + army.m_newHero.HeroDbSaveId;
                items.text = string.Format(Global.GetString(25036), countHeroRestoreNum);
                if (vipHeroRestoreMaxNum > 0)
                {
                    itemObj.SetActive(true);
                }
                else
                {
                    itemObj.SetActive(false);
                }

                GlobalFunction.ChangeSpriteAtlas(selHero, SlgManager.GetArmyHeadIcon(army.m_armyId));
                GlobalFunction.ChangeSpriteAtlas(defeatHero, SlgManager.GetArmyHeadIcon(army.m_armyId));
                selHero.color = isFailHero ? Color.red : Color.white;
                defeatHero.color = isFailHero ? Color.red : Color.white;
                selHeroLabel.text = string.Format(selHeroLabel.GetString(), army.m_newHero.GetHeroLevel());
                selHeroPow.text = string.Format(selHeroPow.GetString(), army.GetArmyPointForShow());
                // A unit slot with id 0 or below is hidden; otherwise its icon and name come from
                // the player's own prefab for that unit.
                if(army.m_unit_1.unitId>0)
                {
                    unitObj01.SetActive(true);
                    Tab_UnitAttribute ua01 = TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
                    unitObj01Lab.text = string.Format(unitObj01Lab.GetString(), ua01.Level);
                    unitObj01Num.text = "x " + army.m_unit_1.unitCount.ToString();
                    int prefabId = GlobalFunction.GetMySelfPrefabID(army.m_unit_1.unitId);
                    Tab_ActorPrefab ap01 = TableManager.GetActorPrefabByID(prefabId);
                    GlobalFunction.ChangeSpriteAtlas(unitObj01Icon, ap01.Portrait);                    
                    unitObj01Name.text = GlobalFunction.GetPrefabNameWithColor(ap01);
                }
                else
                {
                    unitObj01.SetActive(false);
                }
                
                if(army.m_unit_2.unitId>0)
                {
                    unitObj02.SetActive(true);
                    Tab_UnitAttribute ua02 = TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
                    unitObj02Lab.text = string.Format(unitObj02Lab.GetString(), ua02.Level);
                    unitObj02Num.text = "x " + army.m_unit_2.unitCount.ToString();
                    int prefabId = GlobalFunction.GetMySelfPrefabID(army.m_unit_2.unitId);
                    Tab_ActorPrefab ap02 = TableManager.GetActorPrefabByID(prefabId);
                    GlobalFunction.ChangeSpriteAtlas(unitObj02Icon, ap02.Portrait);                    
                    unitObj02Name.text = GlobalFunction.GetPrefabNameWithColor(ap02);
                }
                else
                {
                    unitObj02.SetActive(false);
                }
            }
            else
            {
                armygo.SetActive(false);
            }
        }
        armyGoList[0].transform.parent.GetComponent<UIGrid>().repositionNow = true;
        RefreshCommandPoint();
    }

    /// <summary>
    /// The cost comes from the lord-level table and turns red when current command points are below
    /// it.
    /// </summary>
    public void RefreshCommandPoint()
    {
        Tab_LordLvAttribute lordLvData = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
        commandCost.text = lordLvData.CommandConsumeTower.ToString();
        commandCost.color = LobbyNetworkManager.playerInfo.CommandPoint < lordLvData.CommandConsumeTower ?
            GameConst.Color_Red_Negative : GameConst.Color_White_Neutral;
    }

    /// <summary>
    /// Returns true when every hero is in failHeroList, including when the hero list is empty.
    /// </summary>
    bool AllHeroFail()
    {
        bool result = true;
        foreach(NwHero nwHero in LobbyNetworkManager.playerHero.heroLists)
        {
            if(!LobbyNetworkManager.playerAncientTower.failHeroList.Contains(nwHero.HeroDbSaveId))
            {
                result = false;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Blocked when every hero is defeated. Otherwise it hides this camera and opens troop control
    /// with the selected army preset and the enemy's race, then fades out the recruit tip.
    /// </summary>
    void OnRecruit()
    {
        if(AllHeroFail())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25028));
            return;
        }
        HideUI();
        UITroopControl.SetAncientTowerHeroOpen(0);
        UITroopControl.DefaultSelectIndex = curSelArmy - 1;
        AncientTowerEnemy ate = LobbyNetworkManager.playerAncientTower.GetEnemyByFloorNum(curSelFloor);
        UITroopControl.CurEnemyRaceID = ate.armyData.m_newHero.Race;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_TROOPCONTROL, false, true);
        HideArmyRecruit();
    }

    /// <summary>
    /// Same gate as OnRecruit, but opens troop control on the army id carried by the button.
    /// </summary>
    void OnRecruitHero(string armyid)
    {
        if (AllHeroFail())
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25028));
            return;
        }
        int id = int.Parse(armyid);
        Debug.Log(id);
        HideUI();
        UITroopControl.SetAncientTowerHeroOpen(id);
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_TROOPCONTROL, false, true);
    }

    /// <summary>
    /// OnSelFloor refuses floors above the current one, in which case the focus stays on the
    /// unchanged selection.
    /// </summary>
    void OnNextFloor()
    {
        OnSelFloor((curSelFloor+1).ToString());
        FocusFloor(curSelFloor);
    }

    /// <summary>
    /// Selects the floor whose chest was pressed and claims it; if the selection is refused, the
    /// claim applies to the floor already selected.
    /// </summary>
    void OnShortReward(string indexStr)
    {
        OnSelFloor(indexStr);
        OnReward();
    }

    /// <summary>
    /// Claims the selected floor only if everything fits. Each resource must stay within its cap:
    /// holding 900 with a cap of 1000 and a reward of 200 gives 1100 and blocks the claim, while
    /// landing exactly on the cap is allowed. Only the first overflowing resource is named.
    /// </summary>
    void OnReward()
    {
        bool CheckHaveEnoughRoom = true;
        AncientTowerEnemy ateData = LobbyNetworkManager.playerAncientTower.GetEnemyByFloorNum(curSelFloor);

        for (int i = 0; i < ateData.resList.Length; i++)
        {
            int tmp_type = ateData.resList[i];
            int tmp_resVal = ateData.resNumList[i];
            

            if(LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)tmp_type) + tmp_resVal
                > GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), (PlayerRes.RES_TYPE)tmp_type, 0, 0))
            {
                CheckHaveEnoughRoom = false;
                UIGlobalManager.Active.AddAndShowAlertMessage(string.Format(Global.GetString(25019), 
                    Global.GetString(TableManager.GetResourcesSettingByID(tmp_type).Name)));
                break;
            }
        }
        if (CheckHaveEnoughRoom)
        {
            // The bag check counts every equip copy across all slots, for example counts [2, 1]
            // need 3 free spaces.
            int totalEquipNum = 0;
            if (ateData.equipIdList != null)
            {
                for(int i = 0; i < ateData.equipIdList.Length; i++)
                {
                    totalEquipNum += ateData.equipNumList[i];
                }
            }

            if(!LobbyNetworkManager.playerEquip.CheckIsHaveEnoughSize(totalEquipNum,LobbyNetworkManager.playerMisc))
            {
                CheckHaveEnoughRoom = false;
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25018));
            }

        }

        if(CheckHaveEnoughRoom)
        {
            NetworkAncientTower.SendReward(curSelFloor);
            UIGlobalManager.Active.ShowReconnectWaiting(1);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Reward);
        }
        
    }

    /// <summary>
    /// A selected army whose hero is defeated gets an alert. Otherwise the battle is sent once
    /// CheckCommandOK accepts the floor's command cost. When the army id is not found, it goes
    /// straight to the command check.
    /// </summary>
    void OnAttack()
    {
        NwSlgArmy armyData = LobbyNetworkManager.playerArmy.GetArmy(curSelArmy);
        if (armyData != null && LobbyNetworkManager.playerAncientTower.failHeroList.Contains(armyData.m_newHero.HeroDbSaveId))
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25016));
        }
        else
        {
            Tab_LordLvAttribute lordLvData = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
            if (GlobalFunction.CheckCommandOK(lordLvData.CommandConsumeTower))
            {
                NetworkAncientTower.SendBattle(curSelFloor, curSelArmy);
                UIGlobalManager.Active.ShowReconnectWaiting(1);
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_AncientTower_Battle);
            }
        }
        
    }

    void OnAttackDisable()
    {
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25013));
    }

    /// <summary>
    /// The id must be between 1 and armyGoList.Count; it is saved so SetDefaultSelArmy restores it
    /// next time.
    /// </summary>
    public void OnSelArmy(string armyIdstr)
    {
        int armyId = int.Parse(armyIdstr);
        curSelArmy = armyId;
        armyGoList[curSelArmy-1].GetComponent<UICheckbox>().isChecked = true;
        PlayerSetting.SaveSelArmyInAncientTower(armyId);
    }

    void OnPrepareBack()
    {
        preparePanel.SetActive(false);
    }

    /// <summary>
    /// Reopens the preparation panel as an intro: the start button is hidden and the back button
    /// shown, whatever the battle state.
    /// </summary>
    void OnIntroBtn()
    {
        InitPreparaPanel();
        preparePanel.SetActive(true);
        prepareGo.SetActive(false);
        prepareBack.SetActive(true);
        UiItemBubbleManager.DestroyAll();
    }

    #endregion
    /// <summary>
    /// One frame after opening, it picks a floor. Below the top floor, the current floor is chosen.
    /// On the top floor, the first passed but unclaimed floor is chosen, else the top floor.
    /// Example: 10 floors, curFloor 4 gives 4; curFloor 9 with floor 6 unclaimed gives 6.
    /// </summary>
    IEnumerator SetDefaultSelFloor()
    {
        yield return null;
        int defaultFloorNum = 0;
        if (LobbyNetworkManager.playerAncientTower.curFloor + 1 != LobbyNetworkManager.playerAncientTower.enemyList.Count)
        {
            defaultFloorNum = LobbyNetworkManager.playerAncientTower.curFloor;
        }
        else
        {
            AncientTowerEnemy ate = LobbyNetworkManager.playerAncientTower.enemyList.Find(s => s.received == 0 && s.passed == 1);
            if (ate != null)
            {
                defaultFloorNum = ate.floorNum;
            }
            else
            {
                defaultFloorNum = LobbyNetworkManager.playerAncientTower.enemyList.Count - 1;
            }
        }
        OnSelFloor(defaultFloorNum.ToString());
        FocusFloor(curSelFloor);
    }

    /// <summary>
    /// Floors above the current one are refused with an alert and the selection is kept; otherwise
    /// the detail panel is redrawn, the floor's checkbox is checked and open bubbles are closed.
    /// </summary>
    void OnSelFloor(string _floor)
    {
        int floor = int.Parse(_floor);
        if(floor > LobbyNetworkManager.playerAncientTower.curFloor)
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25013));
            return;
        }
        curSelFloor = floor;
        RefreshInfoPanel();
        enemyGrid.transform.GetChild(curSelFloor).FindChild("Button").GetComponent<UICheckbox>().isChecked=true;
        UiItemBubbleManager.DestroyAll();
    }

    /// <summary>
    /// Scrolls the floor list so the given floor's entry is centered in its draggable panel.
    /// </summary>
    void FocusFloor(int floorNum)
    {
        Transform currentFloorGo = enemyGrid.transform.GetChild(floorNum);
        if(currentFloorGo!=null)
        {
            UIPlayerAchievement.CenterAchievementItem(currentFloorGo, enemyGrid.transform.parent.GetComponent<UIDraggablePanel>());
        }
    }
    /// <summary>
    /// Static so screens opened from here can be called without a reference; the camera comes back
    /// through RecoveryUI in InitUIData.
    /// </summary>
    public static void HideUI()
    {
        if (Active)
        {
            Active.cameraUI.enabled = false;
        }
    }
    public static void RecoveryUI()
    {
        if (Active)
        {
            Active.cameraUI.enabled = true;
        }
    }

    /// <summary>
    /// Besides closing the screen, it resets the build manager state and resumes the battle guide
    /// if the screen was entered from it.
    /// </summary>
    void CloseUI()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Ancient_Tower_Main, true);
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);

        if (UiBattleGuide.EntryFormBattleGuild && UiBattleGuide.Active)
        {
            UiBattleGuide.Active.ResumeBattleGuide();
        }
    }

    /// <summary>
    /// Forgets the recorded floor, so the next opening selects a floor without the climb animation.
    /// </summary>
    public static void Clear()
    {
        UIAncientTower.lastFloorNum = -1;
    }

    #region Facebook

    void OpenShareUI()
    {

    }

    void HideFacebookButton()
    {
        UiShare.HideFacebookButton(FacebookButton);
    }
    #endregion

    #region newbie check

    /// <summary>
    /// Shows the recruit tip when there are not enough armies, and cancels any pending
    /// CloseArmyRecruit from an earlier fade-out so it cannot hide the tip just shown.
    /// </summary>
    void CheckArmyRecuitUI()
    {
        if (GlobalFunction.CheckNeedArmyNotEnoughTips())
        { 
            armyRecuitTips.SetActive(true);
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
            CancelInvoke("CloseArmyRecruit");
        }
    }

    /// <summary>
    /// Plays the fade-out and closes the tip 0.8 seconds later through Invoke, which finds the
    /// method by its name string.
    /// </summary>
    public void HideArmyRecruit()
    {
        if (armyRecuitTips.activeInHierarchy)
        {
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
            Invoke("CloseArmyRecruit",0.8f);
        }
    }

    public void CloseArmyRecruit()
    {
        armyRecuitTips.SetActive(false);
    }

	public void CloseEquipPackageFull()
	{
		equipPackageTips.SetActive(false);
	}

    /// <summary>
    /// Opening another screen also switches this screen's camera off.
    /// </summary>
    void OpenItemShop()
    {
        UIManager.Active.SetUIActive(UIInfo.UI_ITEM_SHOP, false, true);
        HideUI();
    }

    void OpenHeroGeneral()
    {
        UIManager.Active.SetUIActive(UIInfo.Inside_HeroGeneral_Person, false, true);
        HideUI();
    }
    #endregion

    #region Channel
    /// <summary>
    /// Returns false only while the screen exists and its attack panel is shown.
    /// </summary>
    public static bool CanShowChannel()
    {
        
        return !(Active && Active.attackPanel.activeInHierarchy);
    }

    /// <summary>
    /// Channels are refreshed after release so they can reappear.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        UIChannelManager.RefeshUIShow();
    }

    #endregion

    #region Hero Item Resurrection
    /// <summary>
    /// Opens the revive warning only while revives remain; otherwise it alerts.
    /// </summary>
    public void OnReliveHero(string param)
    {
        int countHeroRestoreNum = LobbyNetworkManager.playerAncientTower.resetHeroNum;
        if(countHeroRestoreNum > 0)
        {
            int dbHeroId = int.Parse(param);
            ShowHeroResetWarning(dbHeroId);
        }
        else
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25037));
        }
    }

    /// <summary>
    /// The warning's labels and confirm button are found by name through WalnutUiStructure, and the
    /// confirm button carries the hero id to OnResetHeroReliveConfrim. The panel opens even when
    /// that component is absent.
    /// </summary>
    public void ShowHeroResetWarning(int dbHeroId)
    {
        WalnutUiStructure warnUi = resetHeroWarning.GetComponent<WalnutUiStructure>();
        if(warnUi!=null)
        {
            UILabel descLab = warnUi.GetObj<UILabel>("desc");
            UILabel cost = warnUi.GetObj<UILabel>("hcCost");
            UIButtonMessage confrimMsg = warnUi.GetObj<UIButtonMessage>("confrimBtn");
            descLab.text = string.Format(Global.GetString(25002), LobbyNetworkManager.playerAncientTower.resetHeroNum);
            cost.text = string.Format(Global.GetString(25035), LobbyNetworkManager.playerAncientTower.GetHeroReliveHcCost());
            confrimMsg.strParam = "" + dbHeroId;
        }
        resetHeroWarning.SetActive(true);
    }

    #endregion
   
    /// <summary>
    /// Opens the purchase screen on the diamond tab and hides this camera.
    /// </summary>
    void OnBuyCommand()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_GENERALPKG, (int)UIManager.ThreeCoinType.Diamond, UIInfo.UI_TYPE_SECOND, false, true);
        HideUI();
    }

    /// <summary>
    /// Below the maximum command points, it shows the time to the next point. That time is the
    /// restore period minus the time elapsed since the last restore, formatted as hours:MM:SS with
    /// unpadded hours. Example: a period of 1800 with 725 elapsed leaves 1075, shown as "0:17:55".
    /// At the maximum, the timer is hidden. The point count label is updated either way.
    /// </summary>
    public static void RefreshCommandObj(GameObject cmdObj)
    {
        if (cmdObj.activeInHierarchy)
        {
            WalnutUiStructure ui = cmdObj.GetComponent<WalnutUiStructure>();
            GameObject timeObj = ui.GetObj<GameObject>("timeObj");
            UILabel timeLabel = ui.GetObj<UILabel>("timeLabel");
            GameObject buyObj = ui.GetObj<GameObject>("buyObj");
            UILabel numLabel = ui.GetObj<UILabel>("numLabel");

            if (LobbyNetworkManager.playerInfo.CommandPoint < GlobalFunction.GetMaxCommandPoint())
            {
                NGUITools.SetActive(timeObj, true);

                long nowTime = Global.GetCurServerTime();
                float difTime = nowTime - LobbyNetworkManager.playerInfo.CommandPointLastTime;

                int maxCommondPoint = GlobalFunction.GetMaxCommandPoint();
                int leftTime = (int)(GlobalFunction.GetCommondRestoreTime() - difTime);
                int leftHour = leftTime / 3600;
                int leftMin = (leftTime / 60) % 60;
                string leftMinStr;
                if (leftMin < 10)
                {
                    leftMinStr = "0" + leftMin;
                }
                else
                {
                    leftMinStr = leftMin.ToString();
                }

                int leftSecond = (leftTime % 60);
                string leftSecondStr;
                if (leftSecond < 10)
                {
                    leftSecondStr = "0" + leftSecond;
                }
                else
                {
                    leftSecondStr = leftSecond.ToString();
                }

                string leftStr = leftHour + ":" + leftMinStr + ":" + leftSecondStr;
                timeLabel.text = leftStr;
            }
            else
            {
                NGUITools.SetActive(timeObj, false);
            }

            UiSlgBaseManager.UpdateCommandPointLabel(numLabel);
        }
        
    }
    
}
