/*
 * Drives a panel that shows the enabled extra enemies from NetworkExtraEnemy one page at a time.
 * It has an info view (boss card, kill ranking or drop list) and a detail view (boss card plus the
 * player's armies to attack with). curIndex and curExtraEnemyId together pick the enemy on screen.
 * Show or InitUIData build the view, Refresh routes on curType to RefreshInfo or RefreshDetail,
 * and Update ticks countdown labels and the attack cooldown every frame. Rank rewards come from
 * the bonus table through GetGiftListByRank, GetRankIndexByRank and UpdateRankText, and gift slots
 * are filled through UpdateGiftObj. The static Active reference lets outside code refresh, hide or
 * silence the open panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelbeRio.Table;

public class UIExtraEnemy : UIControl
{
    /// <summary>
    /// Last instance to run Awake; static helpers such as Show, EnableCamera and CanShowChannel
    /// reach the live panel through it and check it for null first.
    /// </summary>
    public static UIExtraEnemy Active = null;
    void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// Selects which refresh path Refresh takes: Info shows the boss card with the rank or drop
    /// list, and Detail shows the boss info and army picker.
    /// </summary>
    enum ShowType
    {
        Info,
        Detail,
    }

    /// <summary>
    /// Full width in local scale units that ShowSlider gives the slider and multiplies each segment
    /// rate by, so a rate of 0.25 becomes a width of 98.5.
    /// </summary>
    private const float MAX_SLIDER_VALUE = 394f;
    /// <summary>
    /// Highest rank that FocusTopList will try to scroll to in the top grid; ranks above it only
    /// reposition the grid.
    /// </summary>
    private const int MAX_TOP_NUM = 10;
    private const int GIRD_CREATER_NAME = 19270;
    private const int HERO_LEVEL = 20947;
    private const int BUTTION_TEXT_ATTACK = 256;
    /// <summary>
    /// Delay in seconds between starting the disappear animation of the recruit tips and
    /// deactivating them in CloseArmyRecruit.
    /// </summary>
    private const float HIDE_SOLDIER_TIPS_TIME = 0.8f;

    private ShowType curType;

    public GameObject boss;
    public GameObject detail;
    public GameObject bossInfo;

    public GameObject armyRecuitTips;

    public GameObject commandObj;

    public UIGrid switchGrid;
    public GameObject switchPage;

    public UIGrid topGrid;
    public GameObject myRank;
    public GameObject rankListObj;

    public GameObject dropListObj;
    public UIGrid dropListGrid;

    public GameObject toDropBtn;
    public GameObject toRankBtn;

    public UILabel attackBtn;

    /// <summary>
    /// Zero-based position of the shown enemy in NetworkExtraEnemy.GetEnableExtraEnemyList(); it is
    /// kept in step with curExtraEnemyId wherever either changes.
    /// </summary>
    private int curIndex;

    /// <summary>
    /// If the panel is already open and active it only redraws, keeping the current page and view;
    /// otherwise the UI manager opens it and passes isInit on as 1 or 0, which later reaches
    /// InitUIData.
    /// </summary>
    public static void Show(bool isInit = true)
    {
        int isInitInt = isInit ? 1 : 0;
        if (Active && Active.gameObject.activeInHierarchy)
        {
            Active.Refresh();
        }
        else
        {
            GlobalFunction.GetUIManager().SetUIActive(isInitInt, 0, 42, false, true);
        }
    }

    public static void Hide()
    {
        GlobalFunction.GetUIManager().CloseUI(42, true);
    }

    /// <summary>
    /// Entry point when the UI manager opens the panel. Init runs only when isInit is 1, so a
    /// reopen with 0 keeps the previous page, view type and selection. The panel then redraws,
    /// shows the drop list by default, asks the server for fresh enemy data and hides any leftover
    /// recruit tips.
    /// </summary>
    public override void InitUIData(int isInit, int dbIndex)
    {
        base.InitUIData(isInit, dbIndex);
        if (isInit == 1)
        {
            Init();
        }

        Refresh();
        OnShowDropList();

        UpdateServerExtraEnemy();
        CloseArmyRecruit();
    }

    /// <summary>
    /// Resets to the info view on the first enabled enemy. The list is indexed without a count
    /// check, so this needs at least one enabled enemy.
    /// </summary>
    private void Init()
    {
        curType = ShowType.Info;
        curExtraEnemyId = 0;
        curIndex = 0;
        curExtraEnemyId = NetworkExtraEnemy.GetEnableExtraEnemyList()[curIndex].id;

        // The rule popup is closed but its reward rows are still built here, so they are ready
        // before OnRule opens it.
        CloseRule();

        UpdateRule();
    }

    private void UpdateServerExtraEnemy()
    {
        NetworkExtraEnemy.SendExtraEnemy();
    }

	// Update is called once per frame
	void Update ()
    {
        UpdateLeftTime();
        UpdateAttackBtnCD();
	}

    /// <summary>
    /// Sets up star icons for a staged enemy: icons before the current stage hide both child
    /// sprites (stage cleared), the current stage shows Icon_Current, and later stages show
    /// Icon_Default. For example, with totalNum 5 and curNum 3, icons 0 and 1 are bare, icon 2 is
    /// current, and icons 3 and 4 are default. Icons at or beyond totalNum are hidden, and stages
    /// beyond the list length get no icon.
    /// </summary>
    private void ShowEnemyStar(List<GameObject> iconList, int totalNum, int curNum)
    {
        for (int i = 0; i < iconList.Count; i++)
        {
            GameObject iconObj = iconList[i];

            if (i < totalNum)
            {
                iconObj.SetActive(true);

                if (i < curNum - 1)
                {
                    iconObj.transform.FindChild("Icon_Current").gameObject.SetActive(false);
                    iconObj.transform.FindChild("Icon_Default").gameObject.SetActive(false);
                }
                else if (i == curNum - 1)
                {
                    iconObj.transform.FindChild("Icon_Current").gameObject.SetActive(true);
                    iconObj.transform.FindChild("Icon_Default").gameObject.SetActive(false);
                }
                else
                {
                    iconObj.transform.FindChild("Icon_Current").gameObject.SetActive(false);
                    iconObj.transform.FindChild("Icon_Default").gameObject.SetActive(true);
                }
            }
            else
            {
                iconObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sizes the soldier and boss background segments by their rate times MAX_SLIDER_VALUE, then
    /// sets the slider value to 1 minus curValue so the fill shows what is already gone. For
    /// example, 300 of 1000 troops left gives curValue 0.3 and a slider value of 0.7. Callers
    /// compute curValue with float division, so a zero stage size gives infinity or NaN and no
    /// exception.
    /// </summary>
    private void ShowSlider(UISlider slider, float soliderRate, float bossRate, float curValue)
    {
        Transform soliderTrans = slider.transform.FindChild("Background/1_Soldier");
        Transform bossTrans = slider.transform.FindChild("Background/3_Boss");

        soliderTrans.localScale = new Vector3(soliderRate * MAX_SLIDER_VALUE, soliderTrans.localScale.y, soliderTrans.localScale.z);
        bossTrans.localScale = new Vector3(bossRate * MAX_SLIDER_VALUE, soliderTrans.localScale.y, soliderTrans.localScale.z);

        slider.fullSize = new Vector2(MAX_SLIDER_VALUE, slider.foreground.transform.localScale.y);
        slider.sliderValue = 1 - curValue;
    }

    public void Refresh()
    {
        if (curType == ShowType.Info)
        {
            RefreshInfo();
        }
        else if (curType == ShowType.Detail)
        {
            RefreshDetail();
        }
    }

    /// <summary>
    /// Steps to the next enabled enemy and wraps to the first after the last; with 3 enemies, index
    /// 2 goes to 0. After redrawing it starts FocusTopList so the ranking scrolls to the player's
    /// row for the new enemy.
    /// </summary>
    public void SwitchPage()
    {
        if (curIndex < NetworkExtraEnemy.GetEnableExtraEnemyList().Count - 1)
        {
            curIndex++;
        }
        else
        {
            curIndex = 0;
        }

        curExtraEnemyId = NetworkExtraEnemy.GetEnableExtraEnemyList()[curIndex].id;

        Refresh();
        StartCoroutine(FocusTopList());
    }

    /// <summary>
    /// Waits one frame so the grid rebuilt by Refresh has its rows in place, then centres the row
    /// named by the zero-based rank in two digits (rank 4 finds "03"). When the player has no entry
    /// or ranks above MAX_TOP_NUM, the grid is only repositioned.
    /// </summary>
    IEnumerator FocusTopList()
    {
        yield return null;

        NwPlayerExtraEnemy pee = LobbyNetworkManager.playerExtraEnemy.GetDataByEnemyId(curExtraEnemyId);
        if (pee != null && pee.curRank <= MAX_TOP_NUM)
        {
            Transform childTrans = topGrid.transform.FindChild((pee.curRank - 1).ToString("00"));
            if (childTrans != null)
            {
                UIPlayerAchievement.CenterAchievementItem(childTrans, topGrid.transform.parent.GetComponent<UIDraggablePanel>());
            }
        }
        else
        {
            topGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// detail is deactivated before UIChannelManager.RefeshUIShow runs, because CanShowChannel
    /// reads detail's active state to decide whether the channel may show.
    /// </summary>
    private void RefreshInfo()
    {
        detail.SetActive(false);
        UIChannelManager.RefeshUIShow();

        RefreshEnemyInfo();
        RefreshTopInfo();
        RefreshDropList();
    }

    /// <summary>
    /// Clamps curIndex back to 0 when the enabled list has shrunk under it, so a vanished enemy
    /// never indexes out of range. With an empty list the boss card is hidden. The page label shows
    /// a one-based position, for example "2" of "3".
    /// </summary>
    private void RefreshEnemyInfo()
    {
        List<ServerExtraEnemy> enableList = NetworkExtraEnemy.GetEnableExtraEnemyList();

        if (curIndex >= enableList.Count)
        {
            curIndex = 0;
        }

        if (enableList.Count > 0)
        {
            boss.SetActive(true);
            curExtraEnemyId = enableList[curIndex].id;
            // updateTimeList only ever holds the boss card for the current page, so it is cleared
            // before AddEnemyInfo adds it again. Otherwise each refresh would add another copy for
            // UpdateLeftTime to tick.
            updateTimeList.Clear();
            AddEnemyInfo(boss, enableList[curIndex]);
        }
        else
        {
            boss.SetActive(false);
        }

        switchPage.SetActive(NetworkExtraEnemy.GetEnableExtraEnemyList().Count > 1);
        switchGrid.repositionNow = true;
        UILabel switchPageLabel = switchPage.transform.FindChild("Label").GetComponent<UILabel>();
        switchPageLabel.text = string.Format(LabelString.GetString(switchPageLabel), curIndex + 1, NetworkExtraEnemy.GetEnableExtraEnemyList().Count);
    }

    /// <summary>
    /// Objects whose countdown UpdateLeftTime refreshes each frame; each is named after its enemy
    /// id so the enemy can be looked up again from the name.
    /// </summary>
    List<GameObject> updateTimeList = new List<GameObject>();
    
    /// <summary>
    /// Fills a boss card from server data and table rows. The object's name becomes the enemy id so
    /// UpdateLeftTime can find the enemy again. The id is also put on the Detail button and the
    /// portrait button as their string parameter.
    /// </summary>
    private void AddEnemyInfo(GameObject go, ServerExtraEnemy see)
    {
        go.name = see.id.ToString();
        updateTimeList.Add(go);

        WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
        UILabel level = structure.GetObj<UILabel>("level");
        UISprite portrait = structure.GetObj<UISprite>("portrait");
        UILabel name = structure.GetObj<UILabel>("name");
        UISlider progressBar = structure.GetObj<UISlider>("progressBar");
        UILabel createName = structure.GetObj<UILabel>("createName");
        UIButtonMessage detail = structure.GetObj<UIButtonMessage>("Detail");

        UILabel leftTime = structure.GetObj<UILabel>("leftTime");
        UILabel progressNum = structure.GetObj<UILabel>("progressNum");

        GameObject star1 = structure.GetObj<GameObject>("star1");
        GameObject star2 = structure.GetObj<GameObject>("star2");
        GameObject star3 = structure.GetObj<GameObject>("star3");
        GameObject star4 = structure.GetObj<GameObject>("star4");
        GameObject star5 = structure.GetObj<GameObject>("star5");

        List<GameObject> iconList = new List<GameObject>();
        iconList.Add(star1);
        iconList.Add(star2);
        iconList.Add(star3);
        iconList.Add(star4);
        iconList.Add(star5);

        // The sum of troops across all stages is the figure compared against the config thresholds
        // to choose the difficulty text.
        int totalNum = 0;
        foreach (int arrayNum in see.stageArmyNum)
        {
            totalNum += arrayNum;
        }

        Tab_GameConfig gameConfig34 = TableManager.GetGameConfigByID(34);
        Tab_GameConfig gameConfig35 = TableManager.GetGameConfigByID(35);

        // Config 34 holds ascending troop thresholds and config 35 holds string ids at matching
        // indexes. The first threshold above totalNum wins, and the last index serves as a
        // catch-all. With thresholds 1000 and 5000, a total of 3000 picks index 1 and a total of
        // 9000 also falls to index 1 because it is the last.
        for (int i = 0; i < gameConfig34.GetParamCount(); i++)
        {
            int maxNum = int.Parse(gameConfig34.GetParambyIndex(i));
            if (totalNum < maxNum || i == gameConfig34.GetParamCount() - 1)
            {
                level.text = Global.GetString(int.Parse(gameConfig35.GetParambyIndex(i)));
                break;
            }
        }

        Tab_ExtraEnemyGroup extraEnemyGroup = TableManager.GetExtraEnemyGroupByID(see.groupId);
        GlobalFunction.ChangeSpriteAtlas(portrait, extraEnemyGroup.Icon);
        name.text = Global.GetString(extraEnemyGroup.Name);
        createName.text = string.Format(Global.GetString(GIRD_CREATER_NAME), see.createPlayerName);
        detail.strParam = see.id.ToString();

        UIButtonMessage buttonMsg = portrait.GetComponent<UIButtonMessage>();
        if (buttonMsg != null)
        {
            buttonMsg.strParam = see.id.ToString();
        }

        // Seconds left are the enemy's leave time minus the current server time, clamped at 0 so
        // an expired enemy shows zero and not a negative time.
        int leftEliminateTimes = see.leaveTime - (int)Global.GetCurServerTime();
        if (leftEliminateTimes < 0)
        {
            leftEliminateTimes = 0;
        }
        leftTime.text = string.Format(LabelString.GetString(leftTime), GlobalFunction.GetTimeStr(leftEliminateTimes));

        // curStage is zero-based while ShowEnemyStar takes a one-based current stage, hence the
        // plus one.
        ShowEnemyStar(iconList, see.stageArmyNum.Count, see.curStage + 1);

        float soldierCount = see.curArmyNum;
        for (int i = see.curStage + 1; i < see.stageArmyNum.Count; i++)
        {
            soldierCount += see.stageArmyNum[i];
        }

        float eliteRate = extraEnemyGroup.GetEliteProbyIndex(see.curStage);
        float bossRate = extraEnemyGroup.GetBOSSProbyIndex(see.curStage);
        // The soldier share is what remains after the elite and boss shares for the current stage.
        // For example, elite 0.2 and boss 0.1 leave 0.7 for soldiers.
        float soliderRate = 1 - eliteRate - bossRate;

        ShowSlider(progressBar, soliderRate, bossRate, ((float)see.curArmyNum / (float)see.stageArmyNum[see.curStage]));
        progressNum.text = string.Format(LabelString.GetString(progressNum), see.curArmyNum, see.stageArmyNum[see.curStage]);
    }

    /// <summary>
    /// Per-frame countdown refresh. Inactive cards are skipped, and names that do not parse as an
    /// int are ignored. The boss info block in the detail view is ticked separately through the
    /// current enemy.
    /// </summary>
    private void UpdateLeftTime()
    {
        foreach (GameObject go in updateTimeList)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }

            int enumIndex = 0;
            if (int.TryParse(go.name, out enumIndex))
            {
                ServerExtraEnemy see = NetworkExtraEnemy.GetExtraEnemyById(int.Parse(go.name));
                if (see != null)
                {
                    UpdateBossTime(go, see);
                }
            }
        }

        if (bossInfo.activeInHierarchy)
        {
            // GetCurExtraEnemy indexes the enabled list directly with curIndex, so this expects
            // the list to still hold that position while the detail view is open.
            ServerExtraEnemy curData = GetCurExtraEnemy();
            UpdateBossTime(bossInfo, curData);
        }
    }

    private ServerExtraEnemy GetCurExtraEnemy()
    {
        List<ServerExtraEnemy> enableList = NetworkExtraEnemy.GetEnableExtraEnemyList();
        return enableList[curIndex];
    }

    /// <summary>
    /// Recomputes only the countdown label of a card, using the same clamped leave-time arithmetic
    /// as AddEnemyInfo.
    /// </summary>
    private void UpdateBossTime(GameObject go, ServerExtraEnemy see)
    {
        WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
        UILabel leftTime = structure.GetObj<UILabel>("leftTime");

        Tab_ExtraEnemyGroup enemyGroup = TableManager.GetExtraEnemyGroupByID(see.groupId);

        int leftEliminateTimes = see.leaveTime - (int)Global.GetCurServerTime();
        if (leftEliminateTimes < 0)
        {
            leftEliminateTimes = 0;
        }

        leftTime.text = string.Format(LabelString.GetString(leftTime), GlobalFunction.GetTimeStr(leftEliminateTimes));
    }

    private void GoToShopGift()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_TYPE_SECOND, false, true);
        UiShop.Active.ShowPackagePanel(UiShop.Category.Award);
    }

    /// <summary>
    /// Fills the two reward slots of a row from the first two gift ids; any further ids are
    /// ignored. Item gifts use the Icon_Item/Icon sprite and hide the group icon, while other gift
    /// types use Icon_Group and hide the item frame. A slot with no gift hides both icons and its
    /// number.
    /// </summary>
    private void AddAwardInfo(GameObject go, List<int> giftIdList)
    {
        WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
        GameObject reward1Obj = structure.GetObj<GameObject>("reward1");
        GameObject reward2Obj = structure.GetObj<GameObject>("reward2");

        GameObject sprite1Obj = reward1Obj.transform.FindChild("Icon_Group").gameObject;
        GameObject sprite1ItemObj = reward1Obj.transform.FindChild("Icon_Item/Icon").gameObject;

        GameObject sprite2Obj = reward2Obj.transform.FindChild("Icon_Group").gameObject;
        GameObject sprite2ItemObj = reward2Obj.transform.FindChild("Icon_Item/Icon").gameObject;

        UILabel num1Label = reward1Obj.transform.FindChild("Label_NUM").GetComponent<UILabel>();
        UILabel num2Label = reward2Obj.transform.FindChild("Label_NUM").GetComponent<UILabel>();

        if (giftIdList.Count >= 1)
        {
            Tab_Gift gift = TableManager.GetGiftByID(giftIdList[0]);
            if (gift.GiftType == (int)Global.GiftType.Item)
            {
                sprite1Obj.gameObject.SetActive(false);
                sprite1ItemObj.transform.parent.gameObject.SetActive(true);
                UpdateGiftObj(sprite1ItemObj, num1Label, giftIdList[0]);
            }
            else
            {
                sprite1Obj.gameObject.SetActive(true);
                num1Label.gameObject.SetActive(true);
                sprite1ItemObj.transform.parent.gameObject.SetActive(false);
                UpdateGiftObj(sprite1Obj, num1Label, giftIdList[0]);
            }
        }
        else
        {
            sprite1Obj.gameObject.SetActive(false);
            num1Label.gameObject.SetActive(false);
            sprite1ItemObj.transform.parent.gameObject.SetActive(false);
        }

        if (giftIdList.Count >= 2)
        {
            Tab_Gift gift = TableManager.GetGiftByID(giftIdList[1]);
            if (gift.GiftType == (int)Global.GiftType.Item)
            {
                sprite2Obj.gameObject.SetActive(false);
                sprite2ItemObj.transform.parent.gameObject.SetActive(true);
                UpdateGiftObj(sprite2ItemObj, num2Label, giftIdList[1]);
            }
            else
            {
                sprite2Obj.gameObject.SetActive(true);
                num2Label.gameObject.SetActive(true);
                sprite2ItemObj.transform.parent.gameObject.SetActive(false);
                UpdateGiftObj(sprite2Obj, num2Label, giftIdList[1]);
            }
        }
        else
        {
            sprite2Obj.gameObject.SetActive(false);
            num2Label.gameObject.SetActive(false);
            sprite2ItemObj.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resolves a gift row into an icon and an amount. Gift types 1 and 2 read a resource id from
    /// parameter 0 and ask GlobalFunction for the amount. The Hc type takes its amount directly
    /// from parameter 0. The Item type reads the item id from parameter 0 and the count from
    /// parameter 1, then swaps the sprite and tints the frame by item rank when the item row
    /// exists.
    /// </summary>
    private void UpdateGiftObj(GameObject sprite, UILabel numLabel, int giftId)
    {
        Tab_Gift gift = TableManager.GetGiftByID(giftId);

        int spriteName = 0;
        int num = 0;

        switch (gift.GiftType)
        {
            case 1:
            case 2:
                int resId = int.Parse(gift.GetGiftParbyIndex(0));
                spriteName = TableManager.GetResourcesSettingByID(resId).Icon;
                num = GlobalFunction.GetGiftResNum(gift);
                break;
            case (int)Global.GiftType.Hc:
                spriteName = 109;
                num = int.Parse(gift.GetGiftParbyIndex(0));
                break;
            case (int)Global.GiftType.Item:
                spriteName = 600;
                int itemId = int.Parse(gift.GetGiftParbyIndex(0));
                num = int.Parse(gift.GetGiftParbyIndex(1));

                Tab_Item item = TableManager.GetItemByID(itemId);
                if (item != null)
                {
                     spriteName = item.HaveIcon;
                     GlobalFunction.ChangeSpriteAtlas(sprite.GetComponent<UISprite>(), spriteName);

                     UISprite bgSprite = sprite.transform.parent.FindChild("BG/BG").GetComponent<UISprite>();
                     bgSprite.color = UIEquipment.GetEquipColorByRank(item.Rank);
                }
                break;
        }

        // Non-item gifts share one group object holding four currency icons. Exactly one is turned
        // on according to the gift's resource type, or none if the type matches none of them.
        // Parameter 0 serves here as the resource type, just as it served as the resource setting
        // id above.
        if (gift.GiftType != (int)Global.GiftType.Item)
        {
            GameObject coinObj = sprite.transform.FindChild("Icon_Coin").gameObject;
            GameObject hcObj = sprite.transform.FindChild("Icon_HC").gameObject;
            GameObject soulObj = sprite.transform.FindChild("Icon_Soul").gameObject;
            GameObject metalObj = sprite.transform.FindChild("Icon_Matel").gameObject;

            bool showCoin = false;
            bool showHC = false;
            bool showSoul = false;
            bool showMetal = false;
            if (gift.GiftType == (int)Global.GiftType.Hc)
            {
                showHC = true;
            }
            else
            {
                int resType = int.Parse(gift.GetGiftParbyIndex(0));
                if (resType == (int)PlayerRes.RES_TYPE.SOUL_GEM)
                {
                    showSoul = true;
                }
                else if (resType == (int)PlayerRes.RES_TYPE.GOLD)
                {
                    showCoin = true;
                }
                else if (resType == (int)PlayerRes.RES_TYPE.METAL)
                {
                    showMetal = true;
                }
            }

            coinObj.SetActive(showCoin);
            hcObj.SetActive(showHC);
            soulObj.SetActive(showSoul);
            metalObj.SetActive(showMetal);
        }

        numLabel.text = num.ToString();
    }

    /// <summary>
    /// Maps a rank to the gift ids of its reward bracket. Bonus rows are keyed by their Rank upper
    /// bound in a SortedDictionary, so two rows with the same Rank make Add throw. For example,
    /// with bounds 1, 3 and 10, rank 2 fails the first bound and lands in the bracket ending at 3,
    /// while rank 15 matches none and drops to the last bracket. At least one bonus row is
    /// expected, because GiftID is read from the chosen row.
    /// </summary>
    public static List<int> GetGiftListByRank(int rank)
    {
        Tab_ExtraEnemyBonus enemyBonus = null;

        SortedDictionary<int, int> rankDic = new SortedDictionary<int, int>();
        foreach (Tab_ExtraEnemyBonus bonus in TableManager.GetExtraEnemyBonus().Values)
        {
            rankDic.Add(bonus.Rank, bonus.ID);
        }

        List<int> rankList = new List<int>(rankDic.Keys);

        for (int i = 0; i < rankList.Count; i++)
        {
            // Because the bounds are sorted ascending, rank already exceeds every earlier bound
            // once the loop reaches i, so this check and the next one pick the first bound at or
            // above rank.
            if (i == 0 || rank > rankList[i - 1])
            {
                if (rank <= rankList[i])
                {
                    enemyBonus = TableManager.GetExtraEnemyBonusByID(rankDic[rankList[i]]);
                    break;
                }
            }
        }

        // A rank above the largest bound falls into the last, open-ended bracket.
        if (enemyBonus == null && rankList.Count > 0)
        {
            enemyBonus = TableManager.GetExtraEnemyBonusByID(rankDic[rankList[rankList.Count - 1]]);
        }
        List<int> giftIdList = new List<int>();

        // GiftID is a pipe-separated list of gift ids; every piece goes through int.Parse,
        // including any empty piece.
        string[] giftIdStrList = enemyBonus.GiftID.Split('|');

        foreach (string giftIdStr in giftIdStrList)
        {
            giftIdList.Add(int.Parse(giftIdStr));
        }

        return giftIdList;
    }

    /// <summary>
    /// Rebuilds the top list by cloning the grid's first child once per entry in the current
    /// enemy's top list. The player's own rank row is refreshed afterwards. Nothing happens when no
    /// enemy is enabled.
    /// </summary>
    private void RefreshTopInfo()
    {
        if (NetworkExtraEnemy.GetEnableExtraEnemyList().Count == 0)
        {
            return;
        }

        ServerExtraEnemy curData = GetCurExtraEnemy();

        List<NwPlayerExtraEnemy> topList = curData.topList;
        GlobalFunction.AddCopyChild<NwPlayerExtraEnemy>(topGrid.gameObject, topGrid.transform.GetChild(0).gameObject, topList, UpdateTopInfo);
        topGrid.repositionNow = true;

        UpdateMyRank();
    }

    /// <summary>
    /// Fills one ranking row. The player uuid goes on the row button so OnPlayerInfo can open that
    /// lord's info. The highlight background is chosen by comparing player names. Ranks 1 to 3 get
    /// medal objects and higher ranks a number label. The VIP label and icon show only for vip
    /// above 0; otherwise the noVIP label takes their place.
    /// </summary>
    private void UpdateTopInfo(GameObject go, NwPlayerExtraEnemy pee)
    {
        go.GetComponent<UIButtonMessage>().strParam = pee.uuid;
        WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
        GameObject rank1Obj = structure.GetObj<GameObject>("rank1");
        GameObject rank2Obj = structure.GetObj<GameObject>("rank2");
        GameObject rank3Obj = structure.GetObj<GameObject>("rank3");
        GameObject rankLabelObj = structure.GetObj<GameObject>("rankLabel");

        UISprite portraitSprite = structure.GetObj<UISprite>("portrait");
        UILabel vipLabel = structure.GetObj<UILabel>("vip");
        UILabel nameLabel = structure.GetObj<UILabel>("name");
        UILabel killNumLabel = structure.GetObj<UILabel>("killNum");

        GameObject item1Obj = structure.GetObj<GameObject>("reward1");
        GameObject item2Obj = structure.GetObj<GameObject>("reward2");

        GameObject myBGObj = structure.GetObj<GameObject>("MyBG");
        GameObject normBGObj = structure.GetObj<GameObject>("NormalBG");
        myBGObj.SetActive(pee.playerName.Equals(SlgManager.GetMySelfName()));
        normBGObj.SetActive(!pee.playerName.Equals(SlgManager.GetMySelfName()));

        int rank = pee.curRank;

        rank1Obj.SetActive(rank == 1);
        rank2Obj.SetActive(rank == 2);
        rank3Obj.SetActive(rank == 3);
        rankLabelObj.SetActive(rank > 3);
        rankLabelObj.GetComponent<UILabel>().text = rank.ToString();

        GlobalFunction.ChangeSpriteAtlas(portraitSprite, GlobalFunction.GetLordPotraitId(pee.portraitId));
        vipLabel.text = GlobalFunction.GetVipLevelStr(pee.vip);
        UILabel noVipLabel = vipLabel.transform.parent.FindChild("Label_noVIP").GetComponent<UILabel>();
        GameObject vipIcon = vipLabel.transform.parent.FindChild("VIP_Icon").gameObject;
        noVipLabel.text = GlobalFunction.GetVipLevelStr(pee.vip);
        vipLabel.gameObject.SetActive(pee.vip > 0);
        vipIcon.SetActive(pee.vip > 0);
        noVipLabel.gameObject.SetActive(pee.vip <= 0);
        nameLabel.text = pee.playerName;
        killNumLabel.text = pee.killNum.ToString();

        List<int> giftIdList = GetGiftListByRank(rank);

        AddAwardInfo(go, giftIdList);
    }

    /// <summary>
    /// Fills the fixed "my rank" row. With no ranking entry for the current enemy, the reward block
    /// and the rank group under rank1's parent are hidden and "notIn" is shown with a kill count of
    /// 0. Otherwise it mirrors UpdateTopInfo and also writes the bracket text for the player's
    /// rank.
    /// </summary>
    private void UpdateMyRank()
    {
        WalnutUiStructure structure = myRank.GetComponent<WalnutUiStructure>();
        GameObject rank1Obj = structure.GetObj<GameObject>("rank1");
        GameObject rank2Obj = structure.GetObj<GameObject>("rank2");
        GameObject rank3Obj = structure.GetObj<GameObject>("rank3");
        UILabel rankLabel = structure.GetObj<UILabel>("rankLabel");

        UILabel killNumLabel = structure.GetObj<UILabel>("killNum");

        UILabel rewardLabel = structure.GetObj<UILabel>("rewardLabel");
        GameObject item1Obj = structure.GetObj<GameObject>("reward1");
        GameObject item2Obj = structure.GetObj<GameObject>("reward2");

        GameObject rewardObj = structure.GetObj<GameObject>("reward");
        GameObject notInObj = structure.GetObj<GameObject>("notIn");

        NwPlayerExtraEnemy pee = LobbyNetworkManager.playerExtraEnemy.GetDataByEnemyId(curExtraEnemyId);
        if (pee == null)
        {
            rewardObj.SetActive(false);
            notInObj.SetActive(true);

            rank1Obj.transform.parent.gameObject.SetActive(false);
            killNumLabel.text = "0";
        }
        else
        {
            rewardObj.SetActive(true);
            notInObj.SetActive(false);

            rank1Obj.transform.parent.gameObject.SetActive(true);
            int rank = pee.curRank;

            rank1Obj.SetActive(rank == 1);
            rank2Obj.SetActive(rank == 2);
            rank3Obj.SetActive(rank == 3);
            rankLabel.gameObject.SetActive(rank > 3);
            rankLabel.text = rank.ToString();

            killNumLabel.text = pee.killNum.ToString();

            List<int> giftIdList = GetGiftListByRank(rank);

            AddAwardInfo(myRank, giftIdList);

            // GetRankIndexByRank returns a one-based position in the bonus table, and
            // UpdateRankText uses that position as a bonus id.
            int csvId = GetRankIndexByRank(pee.curRank);

            int startNum = 0;
            int endNum = 0;

            UpdateRankText(csvId, rewardLabel, ref startNum, ref endNum);
        }
    }

    /// <summary>
    /// Builds the bracket text for bonus id index from its neighbours. The start is the previous
    /// row's Rank plus one, or 1 when there is no previous row. The end is this row's Rank, or 0
    /// when there is no next row. With bounds 1, 3 and 10 at ids 1 to 3: id 1 gives 1..1 and a
    /// one-argument format, id 2 gives 2..3 and a two-argument format, and id 3 gives start 4 with
    /// end 0, so the description is used as is for the open last bracket. startNum and endNum go
    /// back to the caller for highlighting, and they are left untouched when the id has no row.
    /// </summary>
    private void UpdateRankText(int index, UILabel uILabelRewardLabel, ref int startNum, ref int endNum)
    {
        Tab_ExtraEnemyBonus enemyBonus = TableManager.GetExtraEnemyBonusByID(index);
        Tab_ExtraEnemyBonus frontBonus = TableManager.GetExtraEnemyBonusByID(index - 1);
        Tab_ExtraEnemyBonus nextBonus = TableManager.GetExtraEnemyBonusByID(index + 1);

        if (enemyBonus != null)
        {
            startNum = 0;
            endNum = 0;
            startNum = enemyBonus.Rank;

            if (frontBonus == null)
            {
                startNum = 1;
            }
            else
            {
                startNum = frontBonus.Rank + 1;
            }

            if (nextBonus == null)
            {
                endNum = 0;
            }
            else
            {
                endNum = enemyBonus.Rank;
            }

            if(startNum == endNum)
            {
                uILabelRewardLabel.text = string.Format(Global.GetString(enemyBonus.Desc), startNum);
            }
            else if(startNum < endNum)
            {
                uILabelRewardLabel.text = string.Format(Global.GetString(enemyBonus.Desc), startNum, endNum);
            }
            else
            {
                uILabelRewardLabel.text = Global.GetString(enemyBonus.Desc);
            }
        }
    }

    /// <summary>
    /// Drop items come from the enemy group's DropShow, split on pipes with empty entries dropped,
    /// so a trailing separator is harmless. Each item id fills a clone of the grid's first child.
    /// </summary>
    private void RefreshDropList()
    {
        ServerExtraEnemy see = NetworkExtraEnemy.GetExtraEnemyById(curExtraEnemyId);
        Tab_ExtraEnemyGroup group = TableManager.GetExtraEnemyGroupByID(see.groupId);

        List<int> dropList = new List<int>();
        string[] dropListStr = group.DropShow.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string dropStr in dropListStr)
        {
            dropList.Add(int.Parse(dropStr));
        }

        GlobalFunction.AddCopyChild<int>(dropListGrid.gameObject, dropListGrid.transform.GetChild(0).gameObject, dropList, UpdateDropObj);
        dropListGrid.repositionNow = true;
    }

    /// <summary>
    /// Fills one drop row. The item name is wrapped in the NGUI hex colour of its rank and closed
    /// with "[-]", and the description label is hidden when the item has no explain string id.
    /// </summary>
    private void UpdateDropObj(GameObject obj, int itemId)
    {
        WalnutUiStructure structure = obj.GetComponent<WalnutUiStructure>();
        UISprite iconSprite = structure.GetObj<UISprite>("icon");
        UISprite rankSprite = structure.GetObj<UISprite>("bgRank");
        UILabel nameLabel = structure.GetObj<UILabel>("name");
        UILabel descLabel = structure.GetObj<UILabel>("desc");

        Tab_Item item = TableManager.GetItemByID(itemId);

        GlobalFunction.ChangeSpriteAtlas(iconSprite, item.HaveIcon);
        UIEquipment.SetSpriteColorByRank(item.Rank, rankSprite);

        Color itemColor = UIEquipment.GetEquipColorByRank(item.Rank);
        string name = string.Format(GlobalFunction.ColorToUIHex(itemColor) + "{0}[-]", Global.GetString(item.Name));
        nameLabel.text = name;

        if (item.Explain > 0)
        {
            descLabel.gameObject.SetActive(true);
            descLabel.text = Global.GetString(item.Explain);
        }
        else
        {
            descLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches the lower panel to the ranking: the button that leads back to drops is shown, the
    /// list is rebuilt, and then FocusTopList scrolls to the player.
    /// </summary>
    private void OnShowRankList()
    {
        toDropBtn.SetActive(true);
        toRankBtn.SetActive(false);

        rankListObj.SetActive(true);
        dropListObj.SetActive(false);

        RefreshTopInfo();
        StartCoroutine(FocusTopList());
    }

    /// <summary>
    /// Switches the lower panel to the drop list and resets the scroll panel to the top after the
    /// rebuild.
    /// </summary>
    private void OnShowDropList()
    {
        toDropBtn.SetActive(false);
        toRankBtn.SetActive(true);

        rankListObj.SetActive(false);
        dropListObj.SetActive(true);

        RefreshDropList();
        dropListGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Enters the detail view for the enemy on the current page. curExtraEnemyId is taken again
    /// from curIndex so both point at the same enemy.
    /// </summary>
    public void ShowEnemyDetail()
    {
        curExtraEnemyId = NetworkExtraEnemy.GetEnableExtraEnemyList()[curIndex].id;
        curType = ShowType.Detail;
        Refresh();
    }

    /// <summary>
    /// Falls back to the info view when the enemy has left the server data. Otherwise the detail is
    /// activated before the channel refresh for the same reason as in RefreshInfo. The army list is
    /// built before SetDefaultSelArmy, which reads its children.
    /// </summary>
    private void RefreshDetail()
    {
        ServerExtraEnemy see = NetworkExtraEnemy.GetExtraEnemyById(curExtraEnemyId);

        if(see == null)
        {
            ChangeToInfo();
            return;
        }

        detail.SetActive(true);

        RefreshBossInfo();
        UIChannelManager.RefeshUIShow();

        boss.SetActive(false);

        Tab_ExtraEnemyGroup group = TableManager.GetExtraEnemyGroupByID(see.groupId);

        RefreshArmy();
        SetDefaultSelArmy();

        CheckArmyRecuitUI();
    }

    /// <summary>
    /// Fills the detail view's boss block the same way AddEnemyInfo fills a boss card, taking the
    /// enemy from curIndex and not from curExtraEnemyId.
    /// </summary>
    private void RefreshBossInfo()
    {
        WalnutUiStructure structure = bossInfo.GetComponent<WalnutUiStructure>();
        UISprite portrait = structure.GetObj<UISprite>("portrait");

        UILabel name = structure.GetObj<UILabel>("name");
        UISlider progressBar = structure.GetObj<UISlider>("progressBar");
        UILabel leftTime = structure.GetObj<UILabel>("leftTime");
        UILabel progressNum = structure.GetObj<UILabel>("progressNum");

        GameObject star1 = structure.GetObj<GameObject>("star1");
        GameObject star2 = structure.GetObj<GameObject>("star2");
        GameObject star3 = structure.GetObj<GameObject>("star3");
        GameObject star4 = structure.GetObj<GameObject>("star4");
        GameObject star5 = structure.GetObj<GameObject>("star5");

        List<GameObject> iconList = new List<GameObject>();
        iconList.Add(star1);
        iconList.Add(star2);
        iconList.Add(star3);
        iconList.Add(star4);
        iconList.Add(star5);

        ServerExtraEnemy curData = GetCurExtraEnemy();

        int totalNum = 0;
        foreach (int arrayNum in curData.stageArmyNum)
        {
            totalNum += arrayNum;
        }

        Tab_GameConfig gameConfig34 = TableManager.GetGameConfigByID(34);
        Tab_GameConfig gameConfig35 = TableManager.GetGameConfigByID(35);

        Tab_ExtraEnemyGroup extraEnemyGroup = TableManager.GetExtraEnemyGroupByID(curData.groupId);
        GlobalFunction.ChangeSpriteAtlas(portrait, extraEnemyGroup.Icon);
        name.text = Global.GetString(extraEnemyGroup.Name);

        UIButtonMessage buttonMsg = portrait.GetComponent<UIButtonMessage>();
        if (buttonMsg != null)
        {
            buttonMsg.strParam = curData.id.ToString();
        }

        int leftEliminateTimes = curData.leaveTime - (int)Global.GetCurServerTime();
        if(leftEliminateTimes < 0)
        {
            leftEliminateTimes = 0;
        }

        leftTime.text = string.Format(LabelString.GetString(leftTime), GlobalFunction.GetTimeStr(leftEliminateTimes));

        ShowEnemyStar(iconList, curData.stageArmyNum.Count, curData.curStage + 1);

        float soldierCount = curData.curArmyNum;
        for (int i = curData.curStage + 1; i < curData.stageArmyNum.Count; i++)
        {
            soldierCount += curData.stageArmyNum[i];
        }

        float eliteRate = extraEnemyGroup.GetEliteProbyIndex(curData.curStage);
        float bossRate = extraEnemyGroup.GetBOSSProbyIndex(curData.curStage);
        float soliderRate = 1 - eliteRate - bossRate;

        ShowSlider(progressBar, soliderRate, bossRate, ((float)curData.curArmyNum / (float)curData.stageArmyNum[curData.curStage]));

        
        progressNum.text = string.Format(LabelString.GetString(progressNum), curData.curArmyNum, curData.stageArmyNum[curData.curStage]);
    }

    /// <summary>
    /// Clones army1 once per army the player owns, and AddArmyInfo puts the army id on each clone's
    /// button.
    /// </summary>
    private void RefreshArmy()
    {
        GlobalFunction.AddCopyChild<NwSlgArmy>(armyGrid.gameObject, army1.gameObject, LobbyNetworkManager.playerArmy.GetArmyList(), AddArmyInfo);
        armyGrid.repositionNow = true;
    }

    private void AddArmyInfo(GameObject go, NwSlgArmy army)
    {
        go.GetComponent<UIButtonMessage>().strParam = army.m_armyId.ToString();

        UISprite heroSprite = go.transform.FindChild("Sellect/Hero").GetComponent<UISprite>();
        UILabel level = go.transform.FindChild("Sellect/Label_LV").GetComponent<UILabel>();
        UILabel power = go.transform.FindChild("Label_Power").GetComponent<UILabel>();

        GlobalFunction.ChangeSpriteAtlas(heroSprite, army.m_newHero.PortraitId);
        level.text = string.Format(Global.GetString(HERO_LEVEL), army.m_newHero.GetHeroLevel());
        power.text = string.Format(LabelString.GetString(power), army.GetArmyPointForShow());

        GameObject soldier1Obj = go.transform.FindChild("Sellect/Troop_1").gameObject;

        // A troop slot whose unitId is 0 or less counts as empty and shows the Empty placeholder;
        // otherwise the unit's portrait, count, level and name are filled from the unit and prefab
        // tables.
        if (army.m_unit_1.unitId > 0)
        {
            soldier1Obj.transform.FindChild("Empty").gameObject.SetActive(false);
            soldier1Obj.transform.FindChild("Troop").gameObject.SetActive(true);
            UISprite soldier1Icon = go.transform.FindChild("Sellect/Troop_1/Troop/Icon").GetComponent<UISprite>();
            UILabel soldier1Num = go.transform.FindChild("Sellect/Troop_1/Troop/Label_Number").GetComponent<UILabel>();
            UILabel soldier1Level = go.transform.FindChild("Sellect/Troop_1/Troop/Label_LV").GetComponent<UILabel>();
            UILabel soldier1Name = go.transform.FindChild("Sellect/Troop_1/Troop/Label_Name").GetComponent<UILabel>();

            Tab_UnitAttribute unitAttr1 = TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
            Tab_ActorPrefab actor1 = TableManager.GetActorPrefabByID(unitAttr1.Prefab);

            GlobalFunction.ChangeSpriteAtlas(soldier1Icon, actor1.Portrait);
            soldier1Num.text = "x " + army.m_unit_1.unitCount.ToString();
            soldier1Level.text = string.Format(Global.GetString(HERO_LEVEL), unitAttr1.Level);
            soldier1Name.text = GlobalFunction.GetMySelfUnitName(unitAttr1);
        }
        else
        {
            soldier1Obj.transform.FindChild("Empty").gameObject.SetActive(true);
            soldier1Obj.transform.FindChild("Troop").gameObject.SetActive(false);
        }

        GameObject soldier2Obj = go.transform.FindChild("Sellect/Troop_2").gameObject;
        if (army.m_unit_2.unitId > 0)
        {
            soldier2Obj.transform.FindChild("Empty").gameObject.SetActive(false);
            soldier2Obj.transform.FindChild("Troop").gameObject.SetActive(true);
            UISprite soldier2Icon = go.transform.FindChild("Sellect/Troop_2/Troop/Icon").GetComponent<UISprite>();
            UILabel soldier2Num = go.transform.FindChild("Sellect/Troop_2/Troop/Label_Number").GetComponent<UILabel>();
            UILabel soldier2Level = go.transform.FindChild("Sellect/Troop_2/Troop/Label_LV").GetComponent<UILabel>();
            UILabel soldier2Name = go.transform.FindChild("Sellect/Troop_2/Troop/Label_Name").GetComponent<UILabel>();

            Tab_UnitAttribute unitAttr2 = TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
            Tab_ActorPrefab actor2 = TableManager.GetActorPrefabByID(unitAttr2.Prefab);

            GlobalFunction.ChangeSpriteAtlas(soldier2Icon, actor2.Portrait);
            soldier2Num.text = "x " + army.m_unit_2.unitCount.ToString();
            soldier2Level.text = string.Format(Global.GetString(HERO_LEVEL), unitAttr2.Level);
            soldier2Name.text = GlobalFunction.GetMySelfUnitName(unitAttr2);
        }
        else
        {
            soldier2Obj.transform.FindChild("Empty").gameObject.SetActive(true);
            soldier2Obj.transform.FindChild("Troop").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The saved selection is a one-based child position in armyGrid, and 0 means nothing was
    /// saved. A saved position is restored only if that child is active. Without one, each active
    /// child in turn is checked and passed to OnSelArmy.
    /// </summary>
    private void SetDefaultSelArmy()
    {
        int savePos = PlayerSetting.LoadSelArmyInExtraEnemy();
        if (savePos > 0)
        {
            UICheckbox armyCheckbox = armyGrid.transform.GetChild(savePos - 1).GetComponent<UICheckbox>();
            if (armyCheckbox.gameObject.activeInHierarchy)
            {
                armyCheckbox.isChecked = true;
                OnSelArmy(savePos.ToString());
            }
        }
        else
        {
            for (int i = 0; i < armyGrid.transform.childCount; i++)
            {
                UICheckbox armyCheckbox = armyGrid.transform.GetChild(i).GetComponent<UICheckbox>();
                if (armyCheckbox.gameObject.activeInHierarchy)
                {
                    armyCheckbox.isChecked = true;
                    OnSelArmy((i + 1).ToString());
                }
            }
        }
    }
    /// <summary>
    /// Id of the enemy that attack, rank and reward lookups refer to; it matches the entry at
    /// curIndex after every page change.
    /// </summary>
    private int curExtraEnemyId;

    /// <summary>
    /// One-based army position chosen in the detail view; 0 means none, and OnAttack does nothing
    /// in that case.
    /// </summary>
    private int curSelArmy;

    /// <summary>
    /// Stores the selection and saves it through PlayerSetting, so SetDefaultSelArmy restores it
    /// the next time the detail opens.
    /// </summary>
    private void OnSelArmy(string id)
    {
        int selIndex = int.Parse(id);
        curSelArmy = selIndex;
        PlayerSetting.SaveSelArmyInExtraEnemy(selIndex);
    }

    public UIGrid armyGrid;
    public UICheckbox army1;
    public UILabel attackBtnDetail;
    public GameObject attackEnableBtn;
    public GameObject attackCDBtn;

    /// <summary>
    /// Runs every frame. The cooldown counts up toward totalCD, so reaching it means the attack is
    /// ready. While cooling, both labels show the remaining time, and the cooldown button shows the
    /// second parameter of the cooldown config, which OnAttack also uses as the HC cost of skipping
    /// the wait. For example, totalCD 300 and curCD 120 show 180 seconds left.
    /// </summary>
    private void UpdateAttackBtnCD()
    {
        int totalCD = Global.GetGameConfigInt(Global.GameConfigType.ExtraEnemyBattleCD, 0);
        int curCD = LobbyNetworkManager.playerGameInfo.GetExtraEnemyBattleCD();
        if (curCD >= totalCD)
        {
            attackBtn.text = Global.GetString(BUTTION_TEXT_ATTACK);
            attackBtnDetail.text = GlobalFunction.GetTimeStrMS(totalCD);

            attackEnableBtn.SetActive(true);
            attackCDBtn.SetActive(false);
        }
        else
        {
            attackEnableBtn.SetActive(false);
            attackCDBtn.SetActive(true);

            attackCDBtn.transform.FindChild("Num").GetComponent<UILabel>().text = Global.GetGameConfigInt(Global.GameConfigType.ExtraEnemyBattleCD, 1).ToString();

            attackBtn.text = GlobalFunction.GetTimeStrMS(totalCD - curCD);
            attackBtnDetail.text = GlobalFunction.GetTimeStrMS(totalCD - curCD);
        }
    }

    /// <summary>
    /// Acts only with an army selected and a valid enemy, and only when the player created the
    /// enemy or its status is no longer Appear. During cooldown the player needs the buy-cooldown
    /// privilege, or a VIP warning is shown. With the privilege, a failed HC check opens the HC
    /// purchase prompt, which is bound to SendHCBuyCD by name. When ready and the command check
    /// passes, the create request is sent with the chosen army and enemy.
    /// </summary>
    private void OnAttack()
    {
        if(curSelArmy == 0)
        {
            return;
        }

        ServerExtraEnemy see = NetworkExtraEnemy.GetExtraEnemyById(curExtraEnemyId);
        if (see != null && see.valid > 0)
        {
            if (see.createUuid == LobbyNetworkManager.playerInfo.GetUUID() || see.status != GameDefineGuild.ExtraEnemyStatus.Appear)
            {
                int totalCD = Global.GetGameConfigInt(Global.GameConfigType.ExtraEnemyBattleCD, 0);
                int curCD = LobbyNetworkManager.playerGameInfo.GetExtraEnemyBattleCD();

                if(curCD < totalCD)
                {
                    if (!LobbyNetworkManager.playerPrivilege.IsCanBuyExtraEnemyBattleCD())
                    {
                        UIWarningPanel.Show(UIWarningPanel.ShowType.Vip, ((int)PlayerPrivilege.NewPrivilegeType.ExtraEnemyBuyCD).ToString());
                        return;
                    }

                    int needHC = Global.GetGameConfigInt(Global.GameConfigType.ExtraEnemyBattleCD, 1);
                    if (!GlobalFunction.CheckGotoBuyHC(needHC))
                    {
                        UIGlobalManager.Active.ShowHCBuy(gameObject, "SendHCBuyCD", string.Empty, needHC);
                    }
                }
                else
                {
                    if(GlobalFunction.CheckCommandOK(Global.EXTRA_ENEMY_BATTLE_COMMOND, true))
                    {
                        NetworkExtraEnemy.SendExtraEnemyCreate(curSelArmy, curExtraEnemyId, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Named as a string in OnAttack's HC purchase prompt, so renaming it would break that link.
    /// </summary>
    private void SendHCBuyCD()
    {
        NetworkExtraEnemy.SendExtraEnemyBuyCD();
    }

    /// <summary>
    /// curSelArmy is one-based while the troop control index is zero-based, hence the minus one.
    /// This panel's camera is turned off while the troop control UI is open.
    /// </summary>
    private void OnRecruit()
    {
        UITroopControl.DefaultSelectIndex = curSelArmy - 1;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_TROOPCONTROL, false, true);
        EnableCamera(false);
        HideArmyRecruit();
    }
    private void ChangeToInfo()
    {
        curType = ShowType.Info;
        Refresh();
    }

    public UIGrid rewardGrid;
    public GameObject ruleObj;

    /// <summary>
    /// Opens the reward rules, rebuilds their rows so the player highlight matches the current
    /// enemy, and starts scrolling to the player's bracket.
    /// </summary>
    private void OnRule()
    {
        ruleObj.SetActive(true);
        UpdateRule();
        StartCoroutine(FocusRewardList());
    }

    private void CloseRule()
    {
        ruleObj.SetActive(false);
    }

    /// <summary>
    /// Builds one reward row for each bonus table key, in the order the table's key collection
    /// yields them.
    /// </summary>
    private void UpdateRule()
    {
        List<int> enemyBonusIDList = new List<int>(TableManager.GetExtraEnemyBonus().Keys);
        GlobalFunction.AddCopyChild<int>(rewardGrid.gameObject, rewardGrid.transform.GetChild(0).gameObject, enemyBonusIDList, RefeshReward);
    }

    /// <summary>
    /// Fills one rule row for a bonus id: the bracket text from UpdateRankText, up to two gift
    /// slots, and a highlight. The row is highlighted when the player's rank is at least the
    /// bracket start and either at most its end or the end is 0, which marks the open last bracket.
    /// With brackets 2..3 and 4 onward, rank 7 highlights only the 4-onward row.
    /// </summary>
    private void RefeshReward(GameObject go, int id)
    {
        Tab_ExtraEnemyBonus bonus = TableManager.GetExtraEnemyBonusByID(id);
        if (bonus != null)
        {
            WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();

            GameObject item1Obj = structure.GetObj<GameObject>("Icon_Group1");
            GameObject icon1Obj = structure.GetObj<UISprite>("itemIcon1").gameObject;
            UILabel num1Label = structure.GetObj<UILabel>("num1");

            GameObject item2Obj = structure.GetObj<GameObject>("Icon_Group2");
            GameObject icon2Obj = structure.GetObj<UISprite>("itemIcon2").gameObject;
            UILabel num2Label = structure.GetObj<UILabel>("num2");

            UILabel desc = structure.GetObj<UILabel>("desc");
            GameObject myBGObj = structure.GetObj<GameObject>("myBG");
            GameObject normBGObj = structure.GetObj<GameObject>("normalBG");

            int beginRank = 0;
            int endRank = 0;
            UpdateRankText(id, desc, ref beginRank, ref endRank);

            List<int> giftIdList = new List<int>();

            string[] giftIdStrList = bonus.GiftID.Split('|');

            foreach (string giftIdStr in giftIdStrList)
            {
                giftIdList.Add(int.Parse(giftIdStr));
            }

            if (giftIdList.Count >= 1)
            {
                item1Obj.transform.parent.gameObject.SetActive(true);
                Tab_Gift gift = TableManager.GetGiftByID(giftIdList[0]);
                if (gift.GiftType == (int)Global.GiftType.Item)
                {
                    item1Obj.gameObject.SetActive(false);
                    icon1Obj.transform.parent.gameObject.SetActive(true);
                    UpdateGiftObj(icon1Obj, num1Label, giftIdList[0]);
                }
                else
                {
                    item1Obj.gameObject.SetActive(true);
                    icon1Obj.transform.parent.gameObject.SetActive(false);
                    UpdateGiftObj(item1Obj, num1Label, giftIdList[0]);
                }
            }
            else
            {
                item1Obj.transform.parent.gameObject.SetActive(false);
            }

            if (giftIdList.Count >= 2)
            {
                item2Obj.transform.parent.gameObject.SetActive(true);
                Tab_Gift gift = TableManager.GetGiftByID(giftIdList[1]);
                if (gift.GiftType == (int)Global.GiftType.Item)
                {
                    item2Obj.gameObject.SetActive(false);
                    icon2Obj.transform.parent.gameObject.SetActive(true);
                    UpdateGiftObj(icon2Obj, num2Label, giftIdList[1]);
                }
                else
                {
                    item2Obj.gameObject.SetActive(true);
                    icon2Obj.transform.parent.gameObject.SetActive(false);
                    UpdateGiftObj(item2Obj, num2Label, giftIdList[1]);
                }
            }
            else
            {
                item2Obj.transform.parent.gameObject.SetActive(false);
            }

            NwPlayerExtraEnemy pee = LobbyNetworkManager.playerExtraEnemy.GetDataByEnemyId(curExtraEnemyId);
            if (pee != null && beginRank <= pee.curRank && (endRank >= pee.curRank || endRank == 0))
            {
                myBGObj.SetActive(true);
                normBGObj.SetActive(false);
            }
            else
            {
                myBGObj.SetActive(false);
                normBGObj.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Computes the player's bracket position before waiting a frame for the rebuilt rows. It then
    /// centres the row named by that position minus one in two digits, so position 3 finds "02".
    /// Without ranking data it only repositions the grid.
    /// </summary>
    IEnumerator FocusRewardList()
    {
        NwPlayerExtraEnemy pee = LobbyNetworkManager.playerExtraEnemy.GetDataByEnemyId(curExtraEnemyId);

        if (pee != null)
        {
            int curRankIndex = GetRankIndexByRank(pee.curRank);

            yield return null;

            Transform childTrans = rewardGrid.transform.FindChild((curRankIndex - 1).ToString("00"));

            if (childTrans != null)
            {
                UIPlayerAchievement.CenterAchievementItem(childTrans, rewardGrid.transform.parent.GetComponent<UIDraggablePanel>());
            }
        }
        else
        {
            rewardGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Walks bonus rows in the table's enumeration order and counts them. It stops at the first row
    /// whose Rank reaches rank and is above the previous row's Rank. If none does, the count of all
    /// rows is returned. With bounds 1, 3 and 10, rank 5 returns 3 and rank 1 returns 1. The result
    /// lines up with bonus ids only when ids run 1, 2, 3 in that order.
    /// </summary>
    private int GetRankIndexByRank(int rank)
    {
        Tab_ExtraEnemyBonus frontBonus = null;
        int retIndex = 0;

        foreach (Tab_ExtraEnemyBonus bonus in TableManager.GetExtraEnemyBonus().Values)
        {
            retIndex++;
            if(bonus.Rank >= rank && (frontBonus == null || frontBonus.Rank < bonus.Rank))
            {
                break;
            }
            frontBonus = bonus;
        }

        return retIndex;
    }

    private static bool NeedUpdate()
    {
        return Active != null && Active.gameObject.activeInHierarchy;
    }

    public Camera uicamera;

    /// <summary>
    /// Static so other UIs can silence this panel's camera; it does nothing when no panel instance
    /// exists.
    /// </summary>
    public static void EnableCamera(bool isEnable)
    {
        if (Active)
        {
            Active.uicamera.enabled = isEnable;
        }
    }

    private void OpenItemShop()
    {
        UIManager.Active.SetUIActive(UIInfo.UI_ITEM_SHOP, false, true);
        EnableCamera(false);
    }

    private void OpenHeroGeneral()
    {
        UIManager.Active.SetUIActive(UIInfo.Inside_HeroGeneral_Person, false, true);
        EnableCamera(false);
    }

    /// <summary>
    /// Each of these openers turns this panel's camera off once the other UI opens on top.
    /// </summary>
    private void OnBuyCommand()
    {
        GlobalFunction.GetUIManager().SetUIActive(121, 1, UIInfo.UI_TYPE_SECOND, false, true);
        EnableCamera(false);
    }

    /// <summary>
    /// After closing, a pending battle guide is resumed only if the panel was entered from it and
    /// the guide UI still exists.
    /// </summary>
    private void OnQuit()
    {
        Hide();
        if (UiBattleGuide.EntryFormBattleGuild && UiBattleGuide.Active != null)
        {
            UiBattleGuide.Active.ResumeBattleGuide();
        }
    }

    /// <summary>
    /// Shows the not-enough-troops tip with its appear animation. Any pending CloseArmyRecruit call
    /// is cancelled so an earlier hide cannot switch off the newly shown tip.
    /// </summary>
    private void CheckArmyRecuitUI()
    {
        if (GlobalFunction.CheckNeedArmyNotEnoughTips())
        {
            armyRecuitTips.SetActive(true);
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
            CancelInvoke("CloseArmyRecruit");
        }
    }

    // 士兵不足提示消失
    public void HideArmyRecruit()
    {
        // Only an active tip is animated out; CloseArmyRecruit then runs by name after
        // HIDE_SOLDIER_TIPS_TIME, giving the disappear animation time to play.
        if (armyRecuitTips.activeInHierarchy)
        {
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
            Invoke("CloseArmyRecruit", (float)HIDE_SOLDIER_TIPS_TIME);
        }
    }

    // 关闭士兵不足提示
    public void CloseArmyRecruit()
    {
        armyRecuitTips.SetActive(false);
    }

    private void OnPlayerInfo(string uuid)
    {
        GlobalFunction.ShowLordInfo(uuid);
    }

    /// <summary>
    /// The channel may show when no panel exists or when the detail view is inactive; this is why
    /// the refresh paths toggle detail before calling UIChannelManager.RefeshUIShow.
    /// </summary>
    public static bool CanShowChannel()
    {
        return !Active || !Active.detail.activeInHierarchy;
    }

    /// <summary>
    /// After releasing, the channel display is refreshed so it no longer follows this panel's
    /// state.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        UIChannelManager.RefeshUIShow();
    }
}
