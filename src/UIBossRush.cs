/*
 * Builds and runs a screen that lists bosses from the BossRush table, shows the selected boss's
 * details and drops, and lets the player pick an army and send a battle request. GetBossList reads
 * each table row's unlock condition and fills two shared lists: every boss that is shown, and the
 * unlocked subset. RefreshBossList splits the shown bosses between an upper and a lower grid by
 * the chosen equipment type. curSelBossRushId then drives RefreshBossInfo, UpdateEquip, OnItemInfo
 * and the attack panel. InitUIData must build the lists before it selects a boss, because
 * selection reads upList[0] and the grid items. The static Active reference lets HideUI,
 * RecoveryUI and CanShowChannel reach the open instance.
 */
using UnityEngine;
using System.Collections;
using VelbeRio.Table;
using System.Collections.Generic;
using System;
using System.Linq;

public class UIBossRush : UIControl
{
    /// <summary>
    /// Set in Awake and read by the static helpers. A later Awake replaces an earlier one, so these
    /// helpers reach the most recent instance.
    /// </summary>
    public static UIBossRush Active = null;
    public Camera cameraUI;
    public UIDraggablePanel RewardDraggablePanel;
    public UIGrid heroGridUp;
    public GameObject heroGridLine;
    public UIGrid heroGridDown;
    public GameObject bossInfo;
    public GameObject attackPanel;
    public GameObject typePanel;
    public GameObject itemSkill;
    public GameObject armyRecuitTips;
    public UILabel commandCost;
    public UISprite curTypeIcon;
    public GameObject commandObj;
    public List<GameObject> armyGoList = new List<GameObject>();
    public List<UIButtonMessage> typeBtnList = new List<UIButtonMessage>();
    /// <summary>
    /// Holds the same row objects as allBossList, so lock checks throughout this class use Contains
    /// on this list.
    /// </summary>
    List<Tab_BossRush> unlockBossList = new List<Tab_BossRush>();
    List<Tab_BossRush> allBossList = new List<Tab_BossRush>();
    /// <summary>
    /// Rebuilt by RefreshBossList. When the equipment type is 0, every shown boss goes to upList
    /// and downList stays empty.
    /// </summary>
    List<Tab_BossRush> upList = new List<Tab_BossRush>();
    List<Tab_BossRush> downList = new List<Tab_BossRush>();
    /// <summary>
    /// Holds a boss row ID. It is not reset in InitUIData, so reopening with fhId 1 can restore the
    /// previous selection.
    /// </summary>
    int curSelBossRushId = 0;
    int curSelArmyId = 0;
    /// <summary>
    /// 0 means no type filter. Any other value is compared against the numbers in each boss's
    /// SortingIndex.
    /// </summary>
    int curSelEquipType = 0;
    /// <summary>
    /// -1 means no drop item has been clicked yet. OnItemInfo compares the clicked index with this
    /// value to toggle the description panel closed.
    /// </summary>
    int lastItemIndex = -1;
    GameObject lastItemBubble;
    UITutorialArrow ta;
    public GameObject unlockArrow;//新boss解锁引导
    public GameObject attackArrow1;//攻击引导
    public GameObject attackArrow2;//军队引导

    /// <summary>
    /// The values match the integer UnlockCondition column of Tab_BossRush, which the code casts to
    /// this enum.
    /// </summary>
    public enum BossUnlockType
    {
        Disable = 0,
        Enable = 1,
        Achievement = 2,
        Vip = 3,
        Activity = 4
    }
    private void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// Runs each time the screen opens. The steps are ordered because each one reads state set by
    /// the one before it.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        // Clears arrows left by an earlier tutorial. The tutorial checks at the end may switch
        // them back on.
        RecoverTutorial();
        // Re-enables the UI camera in case HideUI turned it off when another screen was opened
        // from here.
        RecoveryUI();
        attackPanel.SetActive(false);
        typePanel.SetActive(false);
        itemSkill.SetActive(false);
        // allBossList must be filled before RefreshBossList, and upList must be filled before
        // SetDefaultSelected reads upList[0].
        InitBossList();
        RefreshBossList();
        CloseArmyRecruit();
        // fhId 1 restores the previous equipment type and boss. Any other value resets to type 0
        // and the first boss in upList.
        bool needRecovery = (fhId == 1);
        lastItemIndex = -1;
        SetDefaultSelected(needRecovery);
        SlgManager.CheckBossRushNew();
        CheckStartUnlockTutorial();
    }

    /// <summary>
    /// Static so other code can compute the same lists. Both lists are cleared first, so they
    /// reflect only the current table, achievement, VIP and activity state. Rows keep the table's
    /// enumeration order, and sorting happens later.
    /// </summary>
    public static void GetBossList(List<Tab_BossRush> unlockBossList, List<Tab_BossRush> allBossList)
    {
        unlockBossList.Clear();
        allBossList.Clear();
        List<int> tempAllActivityIds = new List<int>();
        // With no valid activity of this type, the ID list stays empty. Every Activity boss is
        // then locked, or left out when its UnlockHide is nonzero.
        ServerActivity activity = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.BossRush);
        if (activity != null)
        {
            // param1 is a '|'-separated list of boss row IDs. For example, "3|7|" yields 3 and 7,
            // because empty entries are dropped. A non-numeric entry makes int.Parse throw.
            string[] param1Arr = activity.param1.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in param1Arr)
            {
                tempAllActivityIds.Add(int.Parse(str));
            }
        }
        //计算unlockBossList
        foreach (Tab_BossRush br in TableManager.GetBossRush().Values)
        {
            // Disable rows and any value outside the enum are never listed. Enable rows are always
            // unlocked. The other three types are unlocked when their condition holds; otherwise
            // they are listed as locked only when UnlockHide is 0.
            switch ((BossUnlockType) br.UnlockCondition)
            {
                case BossUnlockType.Disable:
                    break;
                case BossUnlockType.Enable:
                    allBossList.Add(br);
                    unlockBossList.Add(br);
                    break;
                case BossUnlockType.Achievement:
                    // For Achievement rows, ConditionParameters1 is passed as the achievement to
                    // check. For Vip rows, it is the minimum effective VIP level.
                    if (PlayerAchievement.Inst.IsFinishedAchievement(br.ConditionParameters1))
                    {
                        unlockBossList.Add(br);
                        allBossList.Add(br);
                    } else if (br.UnlockHide == 0)
                    {
                        allBossList.Add(br);
                    }
                    break;
                case BossUnlockType.Vip:
                    if (LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel() >= br.ConditionParameters1)
                    {
                        unlockBossList.Add(br);
                        allBossList.Add(br);
                    } else if (br.UnlockHide == 0)
                    {
                        allBossList.Add(br);
                    }
                    break;
                case BossUnlockType.Activity:
                    // Activity rows are matched by their own ID, not by a condition parameter.
                    if (tempAllActivityIds.Contains(br.ID))
                    {
                        unlockBossList.Add(br);
                        allBossList.Add(br);
                    }
                    else if (br.UnlockHide == 0)
                    {
                        allBossList.Add(br);
                    }
                    break;
            }
        }
    }

    void InitBossList()
    {
        GetBossList(unlockBossList, allBossList);
    }

    /// <summary>
    /// OnSelType always ends by selecting upList[0], which overwrites curSelBossRushId. The
    /// previous ID is therefore captured first and reselected afterwards.
    /// </summary>
    void SetDefaultSelected(bool needRecovery)
    {
        int lastId = curSelBossRushId;
        if (needRecovery)
        {
            OnSelType(curSelEquipType.ToString());
            OnSelBoss(lastId.ToString());
        }
        else
        {
            OnSelType("0");
            // With type "0", upList holds every shown boss after sorting, so this selects the
            // first unlocked boss by the SortBossRush order.
            OnSelBoss(upList[0].ID.ToString());
        }
    }

    /// <summary>
    /// Rebuilds both grids from allBossList for the current equipment type, then re-lays out the
    /// grids, their parent table and the scroll panel.
    /// </summary>
    void RefreshBossList()
    {
        upList.Clear();
        downList.Clear();
        foreach (Tab_BossRush br in allBossList)
        {
            if (curSelEquipType == 0)
            {
                upList.Add(br);
            }
            else
            {
                bool isMatched = false;
                // SortingIndex lists type numbers separated by '|'. For example, with SortingIndex
                // "2|5", type 5 puts the boss in upList and type 3 puts it in downList.
                string[] dropArr = br.SortingIndex.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string dd in dropArr)
                {
                    if (int.Parse(dd) == curSelEquipType)
                    {
                        isMatched = true;
                        break;
                    }
                }

                if (isMatched)
                {
                    upList.Add(br);
                }
                else
                {
                    downList.Add(br);
                }
            }
        }

        upList.Sort(SortBossRush);
        downList.Sort(SortBossRush);
        // The first child of each grid is passed as the template, with UpdateBossItem as the
        // callback that receives each item's GameObject and its row.
        GlobalFunction.AddCopyChild(heroGridUp.gameObject, heroGridUp.transform.GetChild(0).gameObject, upList, UpdateBossItem);
        GlobalFunction.AddCopyChild(heroGridDown.gameObject, heroGridDown.transform.GetChild(0).gameObject, downList, UpdateBossItem);
        // The separator line shows only when both grids have entries. It therefore stays hidden
        // for type 0, where downList is empty.
        heroGridLine.SetActive(upList.Count != 0 && downList.Count != 0);
        heroGridUp.Reposition();
        heroGridDown.Reposition();
        // After the grids change size, the parent table is repositioned and the scroll panel is
        // reset to its start.
        heroGridUp.transform.parent.GetComponent<UITable>().Reposition();
        heroGridUp.transform.parent.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Orders unlocked bosses before locked ones, then Activity bosses before the others, then by
    /// ascending ID. For example, an unlocked Enable boss with ID 9 precedes a locked Activity boss
    /// with ID 2. Between two unlocked bosses, an Activity boss with ID 8 precedes an Enable boss
    /// with ID 3.
    /// </summary>
    int SortBossRush(Tab_BossRush b1, Tab_BossRush b2)
    {
        if (unlockBossList.Contains(b1) && !unlockBossList.Contains(b2))
        {
            return -1;
        }
        else if (!unlockBossList.Contains(b1) && unlockBossList.Contains(b2))
        {
            return 1;
        }else if (b1.UnlockCondition == (int) BossUnlockType.Activity && b2.UnlockCondition != (int) BossUnlockType.Activity)
        {
            return -1;
        }
        else if (b1.UnlockCondition != (int)BossUnlockType.Activity && b2.UnlockCondition == (int)BossUnlockType.Activity)
        {
            return 1;
        }
        else
        {
            return b1.ID.CompareTo(b2.ID);
        }
    }

    /// <summary>
    /// Sets up one boss item in a grid. Locked bosses get the lock overlay and a red-tinted
    /// portrait.
    /// </summary>
    void UpdateBossItem(GameObject go, Tab_BossRush br)
    {
        // OnSelBoss finds items in the grids by comparing this strParam with the selected ID
        // string.
        go.GetComponent<UIButtonMessage>().strParam = br.ID.ToString();
        bool isLocked = !unlockBossList.Contains(br);
        Transform locked = go.transform.FindChild("Locked");
        locked.gameObject.SetActive(isLocked);
        UISprite portrait = go.transform.FindChild("Portrait/Icon_Portrait").GetComponent<UISprite>();
        Tab_UnitAttribute ua = TableManager.GetUnitAttributeByID(br.BossUnitID);
        GlobalFunction.ChangeSpriteAtlas(portrait, ua.LeaderPortrait);
        portrait.color = isLocked ? Color.red : Color.white;
        go.transform.FindChild("Edition").gameObject.SetActive(true);
        go.transform.FindChild("Edition/VIP").gameObject.SetActive(br.UnlockCondition == (int)BossUnlockType.Vip);
        go.transform.FindChild("Edition/Activity").gameObject.SetActive(br.UnlockCondition == (int)BossUnlockType.Activity);
        if (br.UnlockCondition == (int) BossUnlockType.Activity)
        {
            UISprite icon = go.transform.FindChild("Edition/Activity/Icon").GetComponent<UISprite>();
            UISprite iconShadow = go.transform.FindChild("Edition/Activity/Icon_shadow").GetComponent<UISprite>();
            GlobalFunction.ChangeSpriteAtlas(icon, br.MiniIcon);
            GlobalFunction.ChangeSpriteAtlas(iconShadow, br.MiniIcon);
        }
        // The New badge appears only on unlocked bosses whose PlayerSetting flag is still set.
        // OnAttack clears that flag.
        go.transform.FindChild("New").gameObject.SetActive(!isLocked && PlayerSetting.GetBossRushIsNew(br.ID));
    }

    /// <summary>
    /// Fills the detail panel for curSelBossRushId. The panel's parts are fetched by key from the
    /// WalnutUiStructure on bossInfo.
    /// </summary>
    void RefreshBossInfo()
    {
        WalnutUiStructure ws = bossInfo.GetComponent<WalnutUiStructure>();
        UISprite bossPortrait = ws.GetObj<UISprite>("portrait");
        UILabel bossName = ws.GetObj<UILabel>("name");
        UISprite raceIcon = ws.GetObj<UISprite>("raceIcon");
        UILabel jobLabel = ws.GetObj<UILabel>("job");
        UIGrid equipGrid = ws.GetObj<UIGrid>("equipGrid");
        GameObject attackBtn = ws.GetObj<GameObject>("attackBtn");
        GameObject locked = ws.GetObj<GameObject>("locked");
        GameObject unlockAchievement = ws.GetObj<GameObject>("unlockAchievement");
        GameObject unlockVip = ws.GetObj<GameObject>("unlockVip");
        GameObject unlockActivity = ws.GetObj<GameObject>("unlockActivity");
        GameObject vipTip = ws.GetObj<GameObject>("vipTip");
        GameObject activityTip = ws.GetObj<GameObject>("activityTip");
        GameObject got = ws.GetObj<GameObject>("got");
        GameObject go = ws.GetObj<GameObject>("go");

        Tab_BossRush br = allBossList.Find(s => s.ID == curSelBossRushId);
        bool isLocked = !unlockBossList.Contains(br);
        // The unlock-condition marker shows whether or not the boss is locked. The tip labels
        // below show only once a VIP or Activity boss is unlocked.
        unlockAchievement.SetActive(br.UnlockCondition == (int)BossUnlockType.Achievement);
        unlockVip.SetActive(br.UnlockCondition == (int)BossUnlockType.Vip);
        unlockActivity.SetActive(br.UnlockCondition == (int)BossUnlockType.Activity);
        vipTip.SetActive(!isLocked && br.UnlockCondition == (int)BossUnlockType.Vip);
        activityTip.SetActive(!isLocked && br.UnlockCondition == (int)BossUnlockType.Activity);
        vipTip.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetString(br.UnlockDesc);
        activityTip.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetString(br.UnlockDesc);
        if (br.UnlockCondition == (int)BossUnlockType.Activity)
        {
            UISprite activityIcon = activityTip.transform.FindChild("Icon").GetComponent<UISprite>();
            UISprite unlockActivityIcon = unlockActivity.GetComponent<UISprite>();
            GlobalFunction.ChangeSpriteAtlas(activityIcon, br.MiniIcon);
            GlobalFunction.ChangeSpriteAtlas(unlockActivityIcon, br.MiniIcon);
        }

        // Disabling the collider blocks clicks on the attack button while the boss is locked, and
        // the disabled background makes that visible.
        attackBtn.collider.enabled = !isLocked;
        attackBtn.transform.FindChild("Background_Disable").gameObject.SetActive(isLocked);
        locked.SetActive(true);
        locked.transform.FindChild("Label").GetComponent<UILabel>().text = Global.GetString(br.UnlockDesc);
        got.SetActive(!isLocked);
        // The go-to button appears only for a locked boss with a ButtonCondition above 0. It also
        // needs a map atlas whose SortIndex equals that value and whose state is EXPLORE. The
        // first such atlas in table order is used.
        bool needGoto = false;
        if (isLocked && br.ButtonCondition > 0)
        {
            foreach (Tab_MapAtlas ma in TableManager.GetMapAtlas().Values)
            {
                if (ma.SortIndex == br.ButtonCondition)
                {
                    if (UIWorldMapManager.GetMapAtlasState(ma.ID) == MapAtlas.ATLAS_STATE.EXPLORE)
                    {
                        // The button carries the matched atlas's ID, which OnGotoWorldMap passes
                        // on as specPveMapAtlasId.
                        go.transform.FindChild("Button").GetComponent<UIButtonMessage>().strParam = ma.ID.ToString();
                        needGoto = true;
                        break;
                    }
                }
            }
        }
        go.SetActive(needGoto);

        Tab_UnitAttribute ua = TableManager.GetUnitAttributeByID(br.BossUnitID);
        Tab_ActorPrefab ap = TableManager.GetActorPrefabByID(ua.Prefab);
        GlobalFunction.ChangeSpriteAtlas(bossPortrait, ua.LeaderPortrait);
        bossName.text = Global.GetString(ua.DisplayName);
        GlobalFunction.ChangeSpriteAtlas(raceIcon, ua.Portrait);
        jobLabel.text = Global.GetString(TableManager.GetDBArmyTroopSaveByID(ua.DBSaveId).Name);
        // The grid is fed drop indexes, not item IDs. For example, DropShow "101|205" gives [0,
        // 1], and UpdateEquip for index 1 parses 205 back out of the same string.
        List<int> equipList = new List<int>();
        string[] dropArr = br.DropShow.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < dropArr.Length; i++)
        {
            equipList.Add(i);
        }
        GlobalFunction.AddCopyChild(equipGrid.gameObject, equipGrid.transform.GetChild(0).gameObject, equipList, UpdateEquip);
        // Sets repositionNow on the drop grid after the items are rebuilt.
        equipGrid.repositionNow = true;
    }

    /// <summary>
    /// Looks the item ID up again by index from the current boss's DropShow. It sets the rank
    /// background color and the icon, and stores the index for OnItemInfo.
    /// </summary>
    void UpdateEquip(GameObject go, int itemIdx)
    {
        Tab_BossRush br = allBossList.Find(s => s.ID == curSelBossRushId);
        string[] dropArr = br.DropShow.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        int itemId = int.Parse(dropArr[itemIdx]);
        Tab_Item itemInfo = TableManager.GetItemByID(itemId);

        UISprite equipPortrait = go.transform.FindChild("Icon").GetComponent<UISprite>();
        UISprite featureBG = go.transform.FindChild("BG_Rank/BG_Rank").GetComponent<UISprite>();
        UIEquipment.SetSpriteColorByRank(itemInfo.Rank, featureBG);
        GlobalFunction.ChangeSpriteAtlas(equipPortrait, itemInfo.HaveIcon);
        go.GetComponent<UIButtonMessage>().strParam = itemIdx.ToString();
    }

    /// <summary>
    /// Receives the boss ID as a string. The grid checkboxes are matched by that exact string, so
    /// it must match what UpdateBossItem wrote.
    /// </summary>
    void OnSelBoss(string idStr)
    {
        curSelBossRushId = int.Parse(idStr);

        for(int i=0; i<heroGridUp.transform.childCount; i++)
        {
            if (heroGridUp.transform.GetChild(i).GetComponent<UIButtonMessage>().strParam == idStr)
            {
                heroGridUp.transform.GetChild(i).GetComponent<UICheckbox>().isChecked = true;
            }
        }
        for (int i = 0; i < heroGridDown.transform.childCount; i++)
        {
            if (heroGridDown.transform.GetChild(i).GetComponent<UIButtonMessage>().strParam == idStr)
            {
                heroGridDown.transform.GetChild(i).GetComponent<UICheckbox>().isChecked = true;
            }
        }

        // Changing boss rebuilds the details, removes every item bubble and hides the description
        // panel, so no tooltip points at a drop that is gone. The drop list scroll is then reset.
        RefreshBossInfo();
        UiItemBubbleManager.DestroyAll();
        PlayItemSkillDisappear();
        WalnutUiStructure ws = bossInfo.GetComponent<WalnutUiStructure>();
        UIGrid equipGrid = ws.GetObj<UIGrid>("equipGrid");
        equipGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Leaves for the world map from the go-to button. mapAtlasId is the atlas ID that
    /// RefreshBossInfo stored on that button.
    /// </summary>
    void OnGotoWorldMap(string mapAtlasId)
    {
        Debug.Log(mapAtlasId);
        // 检测装备背包是否已满，如果已满则弹窗
        if (GlobalFunction.CheckEquipPackageFull())
            return;
        // This screen is closed before the world map is set up.
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.FU_BOSSRUSH, true);
        SlgCameraControl.Active.DisableCamera();
        if (UIWorldMapManager.Active)
        {
            // The world map receives the atlas and PVE entry mode only when its Active instance
            // exists.
            UIWorldMapManager.Active.specPveMapAtlasId = int.Parse(mapAtlasId);
            UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.PVE);
        }
        // Opens the UI whose id comes from FindFirstPortal().m_id.
        GlobalFunction.GetUIManager().SetUIActive((int)GlobalFunction.FindFirstPortal().m_id, (int)UIManager.SceneID.Game, (int)UIManager.SceneID.Lobby, true, true);
    }

    /// <summary>
    /// Pairs armyGoList slots with armies by index. Slots beyond the army count are hidden, and
    /// armies beyond the slot count are not shown.
    /// </summary>
    public void RefreshAttackPanel()
    {
        List<NwSlgArmy> armyList = SlgManager.GetArmyList();
        for (int i= 0; i < armyGoList.Count; i++)
        {
            GameObject go = armyGoList[i];
            if (i < armyList.Count)
            {
                NwSlgArmy armyInfo = armyList[i];
                go.SetActive(true);
                GameObject select = go.transform.FindChild("Select").gameObject;
                select.SetActive(true);

                UISprite heroIcon = go.transform.FindChild("Select/Hero/Icon_Hero").GetComponent<UISprite>();
                UILabel heroLevel = go.transform.FindChild("Select/Hero/Label_LV").GetComponent<UILabel>();
                UILabel armyPower = go.transform.FindChild("Select/Label_Power").GetComponent<UILabel>();

                GameObject troopBox1 = go.transform.FindChild("Select/Troops_Grid/Troop_1").gameObject;
                GameObject troopBox2 = go.transform.FindChild("Select/Troops_Grid/Troop_2").gameObject;
                UILabel troopLevel1 = go.transform.FindChild("Select/Troops_Grid/Troop_1/Label_LV").GetComponent<UILabel>();
                UILabel troopLevel2 = go.transform.FindChild("Select/Troops_Grid/Troop_2/Label_LV").GetComponent<UILabel>();
                UISprite troopIcon1 = go.transform.FindChild("Select/Troops_Grid/Troop_1/Icon").GetComponent<UISprite>();
                UISprite troopIcon2 = go.transform.FindChild("Select/Troops_Grid/Troop_2/Icon").GetComponent<UISprite>();
                UILabel troopNumber1 = go.transform.FindChild("Select/Troops_Grid/Troop_1/Label_Number").GetComponent<UILabel>();
                UILabel troopNumber2 = go.transform.FindChild("Select/Troops_Grid/Troop_2/Label_Number").GetComponent<UILabel>();
                UILabel troopName1 = go.transform.FindChild("Select/Troops_Grid/Troop_1/Label_Name").GetComponent<UILabel>();
                UILabel troopName2 = go.transform.FindChild("Select/Troops_Grid/Troop_2/Label_Name").GetComponent<UILabel>();

                GameObject good = go.transform.FindChild("Suggestion/Label_Good").gameObject;
                GameObject bad = go.transform.FindChild("Suggestion/Label_Bad").gameObject;

                Tab_BossRush bossRushTable = allBossList.Find(s => s.ID == curSelBossRushId);
                Tab_UnitAttribute bossAttribute = TableManager.GetUnitAttributeByID(bossRushTable.BossUnitID);
                Tab_DBArmyTroopSave bossTroop = TableManager.GetDBArmyTroopSaveByID(bossAttribute.DBSaveId);
                // Compares the army hero's race with the boss troop's UnitSaveId. GOOD or BAD
                // shows the matching suggestion label, and any other result shows neither.
                Global.HeroRelation bossRace = GlobalFunction.GetHeroReleation(armyInfo.m_newHero.Race, bossTroop.UnitSaveId);
                good.SetActive(bossRace == Global.HeroRelation.GOOD);
                bad.SetActive(bossRace == Global.HeroRelation.BAD);

                GlobalFunction.ChangeSpriteAtlas(heroIcon, SlgManager.GetArmyHeadIcon(armyInfo.m_armyId));
                heroLevel.text = string.Format(LabelString.GetString(heroLevel), armyInfo.m_newHero.GetHeroLevel());
                armyPower.text = string.Format(LabelString.GetString(armyPower), armyInfo.GetArmyPointForShow());
                // A troop box is shown only when its unitId is above 0. Otherwise the box is
                // hidden and its labels are left as they were.
                if (armyInfo.m_unit_1.unitId > 0)
                {
                    troopBox1.SetActive(true);
                    Tab_UnitAttribute unit_1 = TableManager.GetUnitAttributeByID(armyInfo.m_unit_1.unitId);
                    troopLevel1.text = string.Format(LabelString.GetString(troopLevel1), unit_1.Level);
                    troopNumber1.text = "x " + armyInfo.m_unit_1.unitCount.ToString();
                    int uPrefabId = GlobalFunction.GetMySelfPrefabID(armyInfo.m_unit_1.unitId);
                    Tab_ActorPrefab uPrefab = TableManager.GetActorPrefabByID(uPrefabId);
                    GlobalFunction.ChangeSpriteAtlas(troopIcon1, uPrefab.Portrait);
                    troopName1.text = GlobalFunction.GetPrefabNameWithColor(uPrefab);
                }
                else
                    troopBox1.SetActive(false);
                if (armyInfo.m_unit_2.unitId > 0)
                {
                    troopBox2.SetActive(true);
                    Tab_UnitAttribute unit_2 = TableManager.GetUnitAttributeByID(armyInfo.m_unit_2.unitId);
                    troopLevel2.text = string.Format(LabelString.GetString(troopLevel2), unit_2.Level);
                    troopNumber2.text = "x " + armyInfo.m_unit_2.unitCount.ToString();
                    int uPrefabId = GlobalFunction.GetMySelfPrefabID(armyInfo.m_unit_2.unitId);
                    Tab_ActorPrefab uPrefab = TableManager.GetActorPrefabByID(uPrefabId);
                    GlobalFunction.ChangeSpriteAtlas(troopIcon2, uPrefab.Portrait);
                    troopName2.text = GlobalFunction.GetPrefabNameWithColor(uPrefab);
                }
                else
                    troopBox2.SetActive(false);
            }
            else
            {
                go.SetActive(false);
            }
        }
        // Reads the grid from the first slot's parent, so armyGoList must have at least one entry.
        armyGoList[0].transform.parent.GetComponent<UIGrid>().repositionNow = true;

        RefreshCommandPoint();
    }

    /// <summary>
    /// Shows the selected boss's command cost. It turns red when the player's CommandPoint is below
    /// that cost; for example, a cost of 5 with 3 points shows red.
    /// </summary>
    public void RefreshCommandPoint()
    {
        Tab_BossRush bossRushTable = TableManager.GetBossRushByID(curSelBossRushId);
        commandCost.text = bossRushTable.CommandConsume.ToString();
        commandCost.color = (LobbyNetworkManager.playerInfo.CommandPoint < bossRushTable.CommandConsume ? DataTables.GameConst.Color_Red_Negative : DataTables.GameConst.Color_White_Neutral);
    }

    /// <summary>
    /// itemIndex is the drop index that UpdateEquip stored. It indexes both DropShow and the
    /// children of the drop grid.
    /// </summary>
    void OnItemInfo(string itemIndex)
    {
        int idx = int.Parse(itemIndex);
        Tab_BossRush br = allBossList.Find(s => s.ID == curSelBossRushId);
        List<int> equipList = new List<int>();
        string[] dropArr = br.DropShow.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        int itemId = int.Parse(dropArr[idx]);
        Tab_Item itemInfo = TableManager.GetItemByID(itemId);

        WalnutUiStructure ws = bossInfo.GetComponent<WalnutUiStructure>();
        UIGrid equipGrid = ws.GetObj<UIGrid>("equipGrid");
        GameObject equipGO = equipGrid.transform.GetChild(idx).gameObject;
        UnityEngine.Color rankCol = UIEquipment.GetEquipColorByRank(itemInfo.Rank);
        // Wraps the name in the item's rank color tag, and "[-]" ends the colored span.
        string itemName = string.Format(GlobalFunction.ColorToUIHex(rankCol) + "{0}[-]", Global.GetString(itemInfo.Name));
        // An item whose Explain is 0 gets only a name bubble above its icon, and the description
        // panel is hidden.
        if (itemInfo.Explain == 0)
        {
            UiItemBubbleManager.CreateItemBubble(equipGO, itemName, false, true, new Vector3(0, 0.1f, 0));
            lastItemBubble = equipGO;
            PlayItemSkillDisappear();
        }
        else
        {
            UiItemBubbleManager.IsHaveSameTarget(lastItemBubble);
            // Clicking the same drop again while the panel is visible closes it. Any other click
            // fills and opens it.
            if (lastItemIndex == idx && itemSkill.activeInHierarchy)
            {
                PlayItemSkillDisappear();
            }
            else
            {
                itemSkill.SetActive(true);
                ActiveAnimation.Finish(itemSkill.animation, "PlayItemSkillDisappear");

                UILabel itemSkillName = itemSkill.transform.FindChild("Table/02_Label_Name").GetComponent<UILabel>();
                UILabel itemSkillDes = itemSkill.transform.FindChild("Table/01_Label_Description").GetComponent<UILabel>();
                itemSkillName.text = itemName;
                itemSkillDes.text = Global.GetString(itemInfo.Explain);
                UITable itemSkillTable = itemSkill.transform.FindChild("Table").GetComponent<UITable>();
                itemSkillTable.Reposition();

                // Moves the panel to the item's world x and y while keeping its own z. It is then
                // shifted left by half the item's width and up by half its height, both scaled by
                // the item's localScale.x.
                itemSkill.transform.position = new Vector3(equipGO.transform.position.x, equipGO.transform.position.y, itemSkill.transform.position.z);

                Vector3 itemSize = NGUIMath.CalculateRelativeWidgetBounds(equipGO.transform).size;
                itemSize *= equipGO.transform.localScale.x;
                itemSkill.transform.localPosition += new Vector3(-itemSize.x / 2f, itemSize.y / 2f, 0);

                Transform bg = itemSkill.transform.FindChild("BG/BG");
                // Sizes the background to the name and description heights plus 35. For example,
                // heights 20 and 60 at scale 1 give a y-scale of 115.
                float height = itemSkillName.relativeSize.y * itemSkillName.transform.localScale.y + itemSkillDes.relativeSize.y * itemSkillDes.transform.localScale.y;
                bg.transform.localScale = new Vector3(bg.transform.localScale.x, height + 35, bg.transform.localScale.z);

                ActiveAnimation aa = ActiveAnimation.Play(itemSkill.animation, "ItemBubble_Appear", AnimationOrTween.Direction.Forward);
                // Cancels any earlier timer first, so an older click cannot hide the new panel
                // early. The panel then hides itself after five seconds.
                CancelInvoke("PlayItemSkillDisappear");
                Invoke("PlayItemSkillDisappear", 5);
            }
        }
        // Recorded in both branches, so a later click on the same index is treated as a repeat.
        lastItemIndex = idx;
    }

    /// <summary>
    /// Cancels the pending auto-hide. If the panel is visible, it plays the disappear animation,
    /// and HideItemSKill deactivates the panel when that animation finishes.
    /// </summary>
    void PlayItemSkillDisappear()
    {
        CancelInvoke("PlayItemSkillDisappear");
        if (itemSkill.activeInHierarchy)
        {
            ActiveAnimation aa = ActiveAnimation.Play(itemSkill.animation, "ItemBubble_Disappear", AnimationOrTween.Direction.Forward);
            if (aa != null)
            {
                aa.onFinished = HideItemSKill;
            }
        }
    }

    /// <summary>
    /// While the panel's animation plays, its table is repositioned every frame. Dragging the
    /// reward panel clears bubbles and the description panel. The command display is refreshed
    /// every frame.
    /// </summary>
    void Update()
    {
        if (itemSkill.activeInHierarchy)
        {
            ActiveAnimation aa = itemSkill.GetComponent<ActiveAnimation>();
            if (aa != null && aa.isPlaying)
            {
                UITable itemSkillTable = itemSkill.transform.FindChild("Table").GetComponent<UITable>();
                itemSkillTable.Reposition();
            }
        }
        if (RewardDraggablePanel.DragStarted())
        {
            UiItemBubbleManager.DestroyAll();
            PlayItemSkillDisappear();
        }
        UIAncientTower.RefreshCommandObj(commandObj);
    }

    void CloseItemSkill()
    {
        PlayItemSkillDisappear();
    }

    void HideItemSKill(ActiveAnimation aa)
    {
        itemSkill.SetActive(false);
    }

    void OnTypeOptions()
    {
        UiItemBubbleManager.DestroyAll();
        typePanel.SetActive(true);
    }

    /// <summary>
    /// typeId "0" hides the current-type icon. Any other value copies the atlas and sprite from the
    /// Icon child of the button whose strParam matches.
    /// </summary>
    void OnSelType(string typeId)
    {
        if (typeId == "0")
        {
            curTypeIcon.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            curTypeIcon.transform.parent.gameObject.SetActive(true);
            foreach (UIButtonMessage uibm in typeBtnList)
            {
                if (uibm.strParam == typeId)
                {
                    UISprite icon = uibm.transform.FindChild("Icon").GetComponent<UISprite>();
                    curTypeIcon.atlas = icon.atlas;
                    curTypeIcon.spriteName = icon.spriteName;
                    break;
                }
            }
        }
        typePanel.SetActive(false);
        // After filtering, the first entry in upList is selected. SetDefaultSelected relies on
        // this and reselects its saved boss afterwards.
        curSelEquipType = int.Parse(typeId);
        RefreshBossList();
        OnSelBoss(upList[0].ID.ToString());
    }

    void OnCloseType()
    {
        typePanel.SetActive(false);
    }

    /// <summary>
    /// Opens the attack panel and fills its slots. The saved army is selected one frame later
    /// through the coroutine, and the attack tutorial advances past Step1.
    /// </summary>
    void OpenAttack()
    {
        UiItemBubbleManager.DestroyAll();
        attackPanel.SetActive(true);
        RefreshAttackPanel();
        StartCoroutine(SelDefaulArmy());
        UIChannelManager.RefeshUIShow();

        //军队引导完成任务
        CheckArmyRecuitUI();
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.BossRushAttack, FeatureTutorial.Step.Step1);
    }

    /// <summary>
    /// A saved value of 0 falls back to army "1".
    /// </summary>
    IEnumerator SelDefaulArmy()
    {
        yield return null;
        int lastSelArmyId = PlayerSetting.LoadSelArmyInBossRush();
        if(lastSelArmyId == 0)
        {
            OnSelArmy("1");
        }
        else
        {
            OnSelArmy(lastSelArmyId.ToString());
        }
    }

    void CloseAttack()
    {
        attackPanel.SetActive(false);
        UIChannelManager.RefeshUIShow();
    }

    /// <summary>
    /// Army IDs are 1-based here, so ID n checks slot n-1 in armyGoList. The choice is saved for
    /// the next time the panel opens.
    /// </summary>
    void OnSelArmy(string armyId)
    {
        curSelArmyId = int.Parse(armyId);
        armyGoList[curSelArmyId - 1].GetComponent<UICheckbox>().isChecked = true;
        PlayerSetting.SaveSelArmyInBossRush(curSelArmyId);
    }

    /// <summary>
    /// Nothing is sent unless CheckCommandOK accepts the selected boss's command cost. On success,
    /// the boss's New flag is cleared and the battle request is sent with the current army and
    /// boss. The waiting display is registered to hide on the BossRush battle reply.
    /// </summary>
    void OnAttack()
    {
        Tab_BossRush bossRushTable = TableManager.GetBossRushByID(curSelBossRushId);
        if (GlobalFunction.CheckCommandOK(bossRushTable.CommandConsume))
        {
            PlayerSetting.SetBossRushIsNew(curSelBossRushId, false);
            NetworkBossRush.SendBossRushBattle(curSelArmyId, curSelBossRushId);
            UIGlobalManager.Active.ShowReconnectWaiting(1f);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_BossRush_Battle);
        }
    }

    /// <summary>
    /// Hands the 0-based army slot and the boss troop's UnitSaveId to UITroopControl's static
    /// fields before opening that screen. The recruit tip is then hidden.
    /// </summary>
    void OnRecruit()
    {
        HideUI();
        UITroopControl.DefaultSelectIndex = curSelArmyId - 1;
        Tab_BossRush br = allBossList.Find(s => s.ID == curSelBossRushId);
        Tab_UnitAttribute ua = TableManager.GetUnitAttributeByID(br.BossUnitID);
        Tab_DBArmyTroopSave da = TableManager.GetDBArmyTroopSaveByID(ua.DBSaveId);
        UITroopControl.CurEnemyRaceID = da.UnitSaveId;
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.FU_TROOPCONTROL, false, true);
        HideArmyRecruit();
    }

    void OpenItemShop()
    {
        UIManager.Active.SetUIActive((int)UIInfo.FU_ITEMSHOP, false, true);
        HideUI();
    }

    void OpenHeroGeneral()
    {
        UIManager.Active.SetUIActive((int)UIInfo.FU_UPGRADE, false, true);
        HideUI();
    }

    /// <summary>
    /// Cancelling a pending CloseArmyRecruit keeps an earlier HideArmyRecruit from closing the tip
    /// that was just shown.
    /// </summary>
    void CheckArmyRecuitUI()
    {
        if (GlobalFunction.CheckNeedArmyNotEnoughTips() == true)
        {
            armyRecuitTips.SetActive(true);
            ActiveAnimation aa = ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
            CancelInvoke("CloseArmyRecruit");
        }
    }

    /// <summary>
    /// Plays the disappear animation and deactivates the tip 0.8 seconds later, but only if the tip
    /// is currently visible.
    /// </summary>
    public void HideArmyRecruit()
    {
        if (armyRecuitTips.activeInHierarchy == true)
        {
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
            Invoke("CloseArmyRecruit", 0.8f);
        }
    }

    public void CloseArmyRecruit()
    {
        armyRecuitTips.SetActive(false);
    }

    /// <summary>
    /// Turns off only this screen's camera, leaving the screen open. RecoveryUI, which InitUIData
    /// calls, turns it back on. Screens opened from here call this after opening.
    /// </summary>
    public static void HideUI()
    {
        if (Active)
        {
            Active.cameraUI.enabled = false;
        }
    }

    void OnBuyCommand()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)(UIInfo.FU_GENERALPKG), (int)(UIManager.ThreeCoinType.Diamond), (int)(UIManager.SceneID.Update), false, true);
        HideUI();
    }

    public static void RecoveryUI()
    {
        if (Active)
        {
            Active.cameraUI.enabled = true;
        }
    }

    /// <summary>
    /// After closing, returns to the battle guide when this screen was entered from it and the
    /// guide is still active.
    /// </summary>
    void OnClose()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.FU_BOSSRUSH, true);
        if (UiBattleGuide.EntryFormBattleGuild)
        {
            //返回从战斗指南进入
            if (UiBattleGuide.Active)
            {
                UiBattleGuide.Active.ResumeBattleGuide();
            }
        }
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        UiItemBubbleManager.DestroyAll();
    }

    /// <summary>
    /// Returns false while the attack panel is visible. OpenAttack and CloseAttack call
    /// UIChannelManager.RefeshUIShow after changing that panel.
    /// </summary>
    public static bool CanShowChannel()
    {
        return !(Active && Active.attackPanel.activeInHierarchy);
    }

    /// <summary>
    /// Hides every tutorial arrow and destroys the UITutorialArrow left from an earlier attack
    /// tutorial.
    /// </summary>
    void RecoverTutorial()
    {
        unlockArrow.SetActive(false);
        attackArrow1.SetActive(false);
        attackArrow2.SetActive(false);
        if (ta != null)
        {
            ta.DestroySelf();
        }
    }

    /// <summary>
    /// 引导解锁新的boss
    /// </summary>
    void CheckStartUnlockTutorial()
    {
        //解锁引导
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BossRushUnlock))
        {
            // The unlock tutorial runs first. The attack tutorial starts either right away, when
            // the unlock tutorial is not due, or from EndUnlockTutorial once it ends.
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.BossRushUnlock);
            unlockArrow.SetActive(true);
            GlobalFunction.GetUIManager().SetUIActive(1719, -1, (int)UIInfo.FU_SHADE, false, true);
            // EndUnlockTutorial runs when FeatureTutorial raises NextStep.
            FeatureTutorial.NextStep += EndUnlockTutorial;
        }
        else
        {
            CheckStartAttackTutorial();
        }
    }

    /// <summary>
    /// Hides the unlock arrow, ends that tutorial and closes its shade, then checks whether the
    /// attack tutorial should follow.
    /// </summary>
    void EndUnlockTutorial()
    {
        unlockArrow.SetActive(false);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BossRushUnlock);
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.FU_SHADE, true);
        CheckStartAttackTutorial();
    }

    /// <summary>
    /// 引导攻击boss
    /// </summary>
    void CheckStartAttackTutorial()
    {
        // Shows both attack arrows and a shade, and creates a UITutorialArrow on the attack button
        // that was fetched from bossInfo. EndAttackTutorial is subscribed to NextStep to undo all
        // of this.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BossRushAttack))
        {
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.BossRushAttack);
            attackArrow1.SetActive(true);
            attackArrow2.SetActive(true);
            GlobalFunction.GetUIManager().SetUIActive(1720, -1, (int)UIInfo.FU_SHADE, false, true);
            WalnutUiStructure ws = bossInfo.GetComponent<WalnutUiStructure>();
            GameObject attackBtn = ws.GetObj<GameObject>("attackBtn");
            ta = UITutorialArrow.Create(attackBtn, attackBtn.transform.parent);
            FeatureTutorial.NextStep += EndAttackTutorial;
        }
    }

    /// <summary>
    /// Destroys the attack button arrow, hides both arrows, ends the attack tutorial and closes the
    /// shade UI.
    /// </summary>
    void EndAttackTutorial()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        attackArrow1.SetActive(false);
        attackArrow2.SetActive(false);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BossRushAttack);
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.FU_SHADE, true);
    }
}
