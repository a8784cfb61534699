/*
 * Shows the player's troop types as a scrolling grid of cloned items, each with portrait, level,
 * skills, an in-army mark, a training countdown and unlock information. InitTroopList fills the
 * shared sortedList. RefeshVipTips and RefreshTroopNoRepostion read that list, and the per-item
 * callback RefreshTroopItem appends to allList and trainingList. Update then re-renders the items
 * in trainingList every frame until their level-up slot runs out. Changing the sort order rebuilds
 * the whole grid, while changing the show mode only refills the existing items. Opening another
 * panel turns off both cameras and sets the static NeedRecovery flag, and RecoverUI turns the
 * cameras back on once none of the listed panels is active.
 */
using VelbeRio.Table;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIUnitGeneral : UIControl
{
    /// <summary>
    /// Static handle set in Awake. The static methods RecoverUI and CloseUIWithoutBG reach the
    /// cameras through it, so the most recently awakened instance is the one they act on.
    /// </summary>
    public static UIUnitGeneral Active = null;

    public Camera cameraUI;
    /// <summary>
    /// Renders the troop grid. ResetCamera moves it to local y 100 and clamps it to the drag
    /// bounds. CloseUIWithoutBG and RecoverUI switch it together with cameraUI.
    /// </summary>
    public Camera cameraUIItem;

    /// <summary>
    /// Template object that is copied into unlockGrid once per entry of sortedList.
    /// </summary>
    public GameObject unlockItem;
    public UIGrid unlockGrid;
    /// <summary>
    /// Its text is the label's own localized format string filled with the unlocked count and the
    /// total count, for example 7 and 10.
    /// </summary>
    public UILabel unlockProgress;

    public GameObject switchSortBtn;

    /// <summary>
    /// Only one of these two tips is shown at a time, and only while some troop is still locked.
    /// Each tip offers the show mode that is not current.
    /// </summary>
    public GameObject vip_tips_buy;
    public GameObject vip_tips_achievement;

    /// <summary>
    /// The field is static, but InitUIData resets it to Unlock every time the panel opens, so a
    /// chosen sort lasts only until the next open.
    /// </summary>
    private static SortType curSortType;
    /// <summary>
    /// Decides whether a locked item shows achievement progress or a VIP buy button with its price.
    /// </summary>
    private ShowArmyMode showArmyMode;

    /// <summary>
    /// The grid order follows this list. InitTroopList rebuilds it, and the same instance is
    /// returned to callers rather than a copy.
    /// </summary>
    private List<NwArmyTroop> sortedList = new List<NwArmyTroop>();

    /// <summary>
    /// Links a cloned grid item to the troop it displays, so the item can be redrawn without
    /// searching the grid.
    /// </summary>
    private class TrainningUpdate
    {
        public GameObject item;
        public NwArmyTroop armyTroop;
    }

    /// <summary>
    /// Items whose level-up countdown is running; UpdateTrainning redraws them every frame. allList
    /// holds every item built by RefreshTroopItem and is what AddNewTrainning searches.
    /// </summary>
    private List<TrainningUpdate> trainingList = new List<TrainningUpdate>();
    private List<TrainningUpdate> allList = new List<TrainningUpdate>();

    public enum ShowArmyMode
    {
        Army_Achievement = 0,       //成就解锁
        Army_VipBuy = 1             //VIP购买
    }
    private enum SortType
    {
        Unlock = 0,
        Race = 1,
    }
	void Awake() 
	{
		Active = this;

	}
    /// <summary>
    /// The show mode and sort order are reset before RefreshTroop builds the items. CheckHaveUpgrad
    /// runs after that because it scans the grid children those items create. RecoverUI re-enables
    /// the cameras if they were left off by an earlier CloseUIWithoutBG.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        RecoverTutorialDatas();
        showArmyMode = ShowArmyMode.Army_Achievement;
        SetDefaultSort();
        RefreshTroop();
        CheckHaveUpgrad();
        UIBlackBG.Show();
        StartCoroutine(ResetCamera());

        RecoverUI();
    }

    /// <summary>
    /// Yields one frame before moving the camera, so the move happens after the InitUIData call
    /// that started this coroutine has built and laid out the grid.
    /// </summary>
    private IEnumerator ResetCamera()
    {
        yield return null;
        // 让UIItemCamera显示从头开始，否则会缺很多东西
        cameraUIItem.transform.localPosition = new Vector3(cameraUIItem.transform.localPosition.x, 100, cameraUIItem.transform.localPosition.z);
        UIDraggableCamera dc = cameraUIItem.GetComponent<UIDraggableCamera>();
        dc.ConstrainToBounds(true);
    }

    private void SetDefaultSort()
    {
        curSortType = SortType.Unlock;
    }

    /// <summary>
    /// Troops used in any army come first, taken from each army's two unit slots in army order. In
    /// Unlock mode that head is sorted on its own, then the unused enabled troops are added, then
    /// the unused locked ones, each group sorted with the same function. For example, if armies use
    /// A and B, C is enabled and D is locked, the result is sort(A,B), C, D. In Race mode the whole
    /// list is sorted by race, so the in-army-first order is not kept.
    /// </summary>
    public List<NwArmyTroop> InitTroopList()
    {
        List<NwArmyTroop> enableList = new List<NwArmyTroop>();
        List<NwArmyTroop> unableList = new List<NwArmyTroop>();
        sortedList.Clear();
        // 使用中的优先级最高
        foreach (NwSlgArmy army in LobbyNetworkManager.playerArmy.GetArmyList())
        {
            Tab_UnitAttribute unitAttribute1 = VelbeRio.Table.TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
            if (unitAttribute1 != null)
            {
                NwArmyTroop troop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(unitAttribute1.DBSaveId);
                // Two armies can use the same unit type, and this check keeps that troop in the
                // list only once.
                if (!sortedList.Contains(troop))
                    sortedList.Add(troop);
            }

            Tab_UnitAttribute unitAttribute2 = VelbeRio.Table.TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
            if (unitAttribute2 != null)
            {
                NwArmyTroop troop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(unitAttribute2.DBSaveId);
                if (!sortedList.Contains(troop))
                    sortedList.Add(troop);
            }
        }
        // 未使用的
        if (curSortType == SortType.Unlock)
        {
            sortedList.Sort(GlobalFunction.SortArmyTroopUnlockFunc);
            foreach (NwArmyTroop troop in LobbyNetworkManager.playerArmyTroop.GetArmyTroopList())
            {
                // Skips troops already placed in the in-army head, so each troop appears once.
                if (!sortedList.Contains(troop))
                {
                    if (troop.m_enable == 1)
                        enableList.Add(troop);
                    else
                        unableList.Add(troop);
                }
            }
            enableList.Sort(GlobalFunction.SortArmyTroopUnlockFunc);
            unableList.Sort(GlobalFunction.SortArmyTroopUnlockFunc);
            foreach (NwArmyTroop troop in enableList)
                sortedList.Add(troop);
            foreach (NwArmyTroop troop in unableList)
                sortedList.Add(troop);
        }
        else if (curSortType == SortType.Race)
        {
            foreach (NwArmyTroop troop in LobbyNetworkManager.playerArmyTroop.GetArmyTroopList())
            {
                if (!sortedList.Contains(troop))
                    sortedList.Add(troop);
            }
            sortedList.Sort(GlobalFunction.SortArmyTroopRaceFunc);
        }
        return sortedList;
    }

    /// <summary>
    /// Counts the enabled troops in sortedList. If any troop is locked, it shows the tip that
    /// offers the other show mode; otherwise it hides both tips. For example, 7 enabled out of 10
    /// gives 7 &gt;= 10, which is false, so a tip is shown. An empty list gives 0 &gt;= 0, so both
    /// tips are hidden.
    /// </summary>
    public void RefeshVipTips()
    {
        List<NwArmyTroop> enableList = sortedList.FindAll(delegate(NwArmyTroop s) { return s.m_enable == 1; });
        bool isSameNum = ((enableList.Count) >= sortedList.Count);

        if (!isSameNum)
        {
            if (showArmyMode == ShowArmyMode.Army_Achievement)
            {
                vip_tips_buy.SetActive(true);
                vip_tips_achievement.SetActive(false);
            }
            else
            {
                vip_tips_buy.SetActive(false);
                vip_tips_achievement.SetActive(true);
            }
        }
        else
        {
            vip_tips_buy.SetActive(false);
            vip_tips_achievement.SetActive(false);
        }
    }

    //设置显示皇家兵种为 vip购买 模式
    public void OnChangeShowArmyModeToVipBuy()
    {
        vip_tips_buy.SetActive(false);
        vip_tips_achievement.SetActive(true);
        showArmyMode = ShowArmyMode.Army_VipBuy;
        RefreshTroopNoRepostion();
    }

    //设置显示皇家兵种为 成就解锁 模式
    public void OnChangeShowArmyModeToAchievement()
    {
        vip_tips_buy.SetActive(true);
        vip_tips_achievement.SetActive(false);
        showArmyMode = ShowArmyMode.Army_Achievement;
        RefreshTroopNoRepostion();
    }

    //vip购买解锁的兵种
    public void OnVipBuyArmy(string param)
    {
        Debug.Log("OnVipBuyArmy::"+param);

        //验证是否有VIP权限解锁免费兵种
        if (!LobbyNetworkManager.playerPrivilege.IsCanUnlockArmyTroop())
        {
            UIWarningPanel.Show(UIWarningPanel.ShowType.Vip, 11.ToString());
            return;
        }

        int unitAttributeId = int.Parse(param);
        Tab_DBArmyTroopSave dbArmyTroopsave = TableManager.GetDBArmyTroopSaveByID(unitAttributeId);
        if (dbArmyTroopsave != null)
        {
            int vipCost = dbArmyTroopsave.VipUnlockCost;
            //验证是否足够购买
            if (!GlobalFunction.CheckGotoBuyHC(vipCost))
                UIGlobalManager.Active.ShowHCBuy(gameObject, "OnVipBuyArmyConfirm", param, vipCost);
        }
        
    }

    //确认vip购买的兵种
    public void OnVipBuyArmyConfirm(string param)
    {
        int id = int.Parse(param);
        NetworkShop.SendVipBuyHeroOrArmy(2, id);   
    }


    /// <summary>
    /// The list must be built before the tips and items read it. Both update lists are cleared
    /// first because the item callback appends to them. repositionNow then makes the grid lay out
    /// the new set of children.
    /// </summary>
    public void RefreshTroop()
    {
        // 当Refresh时，先复制加载Item，然后再设置
        InitTroopList();
        RefeshVipTips();
        trainingList.Clear();
        allList.Clear();
        RefreshTroopNoRepostion();
        unlockGrid.repositionNow = true;
    }

    /// <summary>
    /// Clones one item per entry of sortedList and fills each through RefreshTroopItem. The
    /// progress label is then set from the enabled count over the total count.
    /// </summary>
    public void RefreshTroopNoRepostion()
    {
        // 当Refresh时，先复制加载Item，然后再设置
        GlobalFunction.AddCopyChild(unlockGrid.gameObject, unlockItem, sortedList, RefreshTroopItem);
        List<NwArmyTroop> enableList = sortedList.FindAll(delegate(NwArmyTroop s) { return s.m_enable == 1; });
        unlockProgress.text = string.Format(LabelString.GetString(unlockProgress), enableList.Count, sortedList.Count);
    }

    /// <summary>
    /// Fully draws one grid item and records it in allList. If its level-up slot still has time
    /// left, the item is also added to trainingList. Locked troops (m_enable != 1) get a red tint,
    /// hidden level, Common and skill parts, and the unlock panel.
    /// </summary>
    private void RefreshTroopItem(GameObject go, NwArmyTroop troop)
    {
        // 重新设置
        TrainningUpdate tu = new TrainningUpdate();
        tu.item = go;
        tu.armyTroop = troop;
        allList.Add(tu);

        bool isNotUnlock = troop.m_enable != 1;

        // The unit attribute id stored here is parsed later by OpenTrain and CheckHaveUpgrad.
        go.transform.GetComponent<UIButtonMessage>().strParam = troop.m_UnitAttributeid.ToString();

        UISprite portrait = go.transform.FindChild("Portrait/Portrait").GetComponent<UISprite>();
        UISprite icon = go.transform.FindChild("Portrait/Icon").GetComponent<UISprite>();
        UILabel name = go.transform.FindChild("Portrait/Name").GetComponent<UILabel>();
        UILabel level = go.transform.FindChild("Portrait/Level/Level Title").GetComponent<UILabel>();

        Tab_DBArmyTroopSave dbInfo = TableManager.GetDBArmyTroopSaveByID((int)troop.m_id);
        Tab_UnitAttribute unitInfo = TableManager.GetUnitAttributeByID((int)troop.m_UnitAttributeid);
        Tab_ActorPrefab prefabInfo = TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(unitInfo));

        GlobalFunction.ChangeSpriteAtlas(portrait, prefabInfo.Portrait);
        GlobalFunction.ChangeSpriteAtlas(icon, unitInfo.Portrait);
        name.text = GlobalFunction.GetMySelfUnitName(unitInfo);
        level.text = string.Format(Global.GetString(20947), unitInfo.Level.ToString());

        portrait.color = isNotUnlock ? new Color(1f, 0, 0, 1f) : Color.white;
        icon.color = isNotUnlock ? new Color(1f, 0, 0, 1f) : Color.white;
        level.transform.parent.gameObject.SetActive(!isNotUnlock);

        go.transform.FindChild("Common").gameObject.SetActive(!isNotUnlock);

        GameObject using_object  = go.transform.FindChild("Using").gameObject;

        WalnutUiStructure us = go.GetComponent<WalnutUiStructure>();

        GameObject achievement = us.GetObj<GameObject>("achievement");

        GameObject newObject = us.GetObj<GameObject>("new");
        // Shows the new badge while the player setting for this troop id is still flagged;
        // OpenTrain clears that flag.
        newObject.SetActive(PlayerSetting.GetUnlockIsNew(GlobalUnlockIsNewType.TroopInBarrack, troop.m_id.ToString()));

        // Stops at the first army that uses this troop in either unit slot.
        bool haveInArmy = false;
        foreach (NwSlgArmy army in LobbyNetworkManager.playerArmy.GetArmyList())
        {
            Tab_UnitAttribute unitAttribute1 = VelbeRio.Table.TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
            Tab_UnitAttribute unitAttribute2 = VelbeRio.Table.TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
            if (unitAttribute1 != null && unitAttribute1.DBSaveId == troop.m_id)
            {
                haveInArmy = true;
                break;
            }
            if (unitAttribute2 != null && unitAttribute2.DBSaveId == troop.m_id)
            {
                haveInArmy = true;
                break;
            }
        }
        using_object.SetActive(haveInArmy);

        GameObject trainning = go.transform.FindChild("Training").gameObject;
        // The level-up slot is looked up by unit attribute id, and the item counts as training
        // only while the slot's remaining time is above zero.
        CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(Global.CommandSlotType.TroopLevelUp, troop.m_UnitAttributeid);
        bool isUpgrading = cs != null && cs.GetLeftTimeFixed() > 0;
        trainning.SetActive(isUpgrading);
        if (isUpgrading)
        {
            UILabel trainingTime = trainning.transform.FindChild("Progress Bar/Label_Time").GetComponent<UILabel>();
            trainingTime.text = GlobalFunction.GetCommandSlotTimeStr(cs.GetLeftTimeFixed());
            //添加训练队列
            TrainningUpdate tu2 = new TrainningUpdate();
            tu2.item = go;
            tu2.armyTroop = troop;
            trainingList.Add(tu2);
        }
        // 有被动技能和命令技能就显示
        GameObject skill_go = go.transform.FindChild("Skill").gameObject;
        // Skills show only for unlocked troops that are not training. Slot 1 uses the first auto
        // skill. Slots 2 and 3 use the second auto skill and the first command skill when the unit
        // has them. Otherwise they show the table's item for that slot, drawn red with no level.
        if (!isNotUnlock && !isUpgrading)
        {
            skill_go.SetActive(true);
            List<int> autoSkill = new List<int>();
            List<int> cmdSkill = new List<int>();
            UIUnitSkillControl.GetSkillDataByAttribute(ref autoSkill, ref cmdSkill, unitInfo);
            GameObject skill_1 = go.transform.FindChild("Skill/SKill_1").gameObject;
            GameObject skill_2 = go.transform.FindChild("Skill/SKill_2").gameObject;
            GameObject skill_3 = go.transform.FindChild("Skill/SKill_3").gameObject;
            RefreshSkillItem(skill_1, autoSkill[0], true);
            if (autoSkill.Count > 1) RefreshSkillItem(skill_2, autoSkill[1], true);
            else RefreshSkillItem(skill_2, dbInfo.GetAutoSkillItembyIndex(1), false);
            if (cmdSkill.Count > 0) RefreshSkillItem(skill_3, cmdSkill[0], true);
            else RefreshSkillItem(skill_3, dbInfo.CommandSkillItem, false);
        }
        else
        {
            skill_go.SetActive(false);
        }

        achievement.SetActive(isNotUnlock);

        GameObject unlock = go.transform.FindChild("Unlock").gameObject;
        if (isNotUnlock)
        {
            unlock.SetActive(true);
            UILabel desc = go.transform.FindChild("Unlock/Label").GetComponent<UILabel>();
            Tab_Achievements aina = TableManager.GetAchievementsByID(dbInfo.UnlockAchievement);
            if (aina != null)
            {
                desc.text = string.Format(LabelString.GetString(desc), Global.GetString(aina.AchievementName));

                UISlider processBar = us.GetObj<UISlider>("processBar");
                UILabel processBarLabel = us.GetObj<UILabel>("processBarLabel");
                UILabel achievementLabel = us.GetObj<UILabel>("achievementLabel");
                GameObject unlockAchievement = us.GetObj<GameObject>("unlock_achievement");
                GameObject unlockBuy = us.GetObj<GameObject>("unlock_buy");
                UILabel unlockBuyNum = us.GetObj<UILabel>("unlock_buy_num");
                UIButtonMessage unlockBuyBtn = us.GetObj<UIButtonMessage>("unclok_buyBtn");
                // Achievement mode shows the unlock progress. VIP mode shows a buy button carrying
                // the troop id and the VIP unlock cost.
                if (showArmyMode == ShowArmyMode.Army_Achievement)
                {
                    unlockAchievement.SetActive(true);
                    unlockBuy.SetActive(false);
                }
                else
                {
                    unlockAchievement.SetActive(false);
                    unlockBuy.SetActive(true);
                    unlockBuyBtn.strParam = "" + troop.m_id;
                    Tab_DBArmyTroopSave troopSave = TableManager.GetDBArmyTroopSaveByID((int)troop.m_id);
                    if (troopSave != null)
                    {
                        unlockBuyNum.text = "" + troopSave.VipUnlockCost;
                    }
                }
                // GetDescAndValue supplies the description, and returns the slider value and
                // progress text through its out parameters.
                float progress = 0;
                string progressText = string.Empty;
                string description = UIPlayerAchievementItem.GetDescAndValue(aina, out progress, out progressText);
                achievementLabel.text = description;
                processBar.sliderValue = progress;
                processBarLabel.text = progressText;
            }
        }
        else
        {
            unlock.SetActive(false);
        }

        GameObject Levelup = go.transform.FindChild("Levelup").gameObject;
        // Kept hidden here; StartUpgradEffect shows it only for the length of the effect.
        Levelup.SetActive(false);
    }

    /// <summary>
    /// Lighter redraw used every frame by UpdateTrainning. It does not touch the achievement, buy,
    /// Common or Levelup parts, and it adds nothing to the update lists. When the countdown ends,
    /// the same call hides the training bar and shows the skills.
    /// </summary>
    private void RefreshTrainningItem(GameObject go, NwArmyTroop troop)
    {
        bool isNotUnlock = troop.m_enable != 1;

        go.transform.GetComponent<UIButtonMessage>().strParam = troop.m_UnitAttributeid.ToString();
        UISprite portrait = go.transform.FindChild("Portrait/Portrait").GetComponent<UISprite>();
        UISprite icon = go.transform.FindChild("Portrait/Icon").GetComponent<UISprite>();
        UILabel name = go.transform.FindChild("Portrait/Name").GetComponent<UILabel>();
        UILabel level = go.transform.FindChild("Portrait/Level/Level Title").GetComponent<UILabel>();

        Tab_DBArmyTroopSave dbInfo = TableManager.GetDBArmyTroopSaveByID((int)troop.m_id);
        Tab_UnitAttribute unitInfo = TableManager.GetUnitAttributeByID((int)troop.m_UnitAttributeid);
        Tab_ActorPrefab prefabInfo = TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(unitInfo));

        GlobalFunction.ChangeSpriteAtlas(portrait, prefabInfo.Portrait);
        GlobalFunction.ChangeSpriteAtlas(icon, unitInfo.Portrait);
        name.text = GlobalFunction.GetMySelfUnitName(unitInfo);
        level.text = string.Format(Global.GetString(20947), unitInfo.Level);

        portrait.color = isNotUnlock ? new Color(1f, 0, 0, 1f) : Color.white;
        icon.color = isNotUnlock ? new Color(1f, 0, 0, 1f) : Color.white;

        GameObject using_object = go.transform.FindChild("Using").gameObject;

        bool haveInArmy = false;
        foreach (NwSlgArmy army in LobbyNetworkManager.playerArmy.GetArmyList())
        {
            Tab_UnitAttribute unitAttribute1 = VelbeRio.Table.TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
            Tab_UnitAttribute unitAttribute2 = VelbeRio.Table.TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
            if (unitAttribute1 != null && unitAttribute1.DBSaveId == troop.m_id)
            {
                haveInArmy = true;
                break;
            }
            if (unitAttribute2 != null && unitAttribute2.DBSaveId == troop.m_id)
            {
                haveInArmy = true;
                break;
            }
        }
        using_object.SetActive(haveInArmy);

        WalnutUiStructure us = go.GetComponent<WalnutUiStructure>();

        GameObject newObject = us.GetObj<GameObject>("new");
        newObject.SetActive(PlayerSetting.GetUnlockIsNew(GlobalUnlockIsNewType.TroopInBarrack, troop.m_id.ToString()));

        GameObject trainning = go.transform.FindChild("Training").gameObject;
        CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(Global.CommandSlotType.TroopLevelUp, troop.m_UnitAttributeid);
        bool isUpgrading = cs != null && cs.GetLeftTimeFixed() > 0;
        trainning.SetActive(isUpgrading);
        if (isUpgrading)
        {
            UILabel trainingTime = trainning.transform.FindChild("Progress Bar/Label_Time").GetComponent<UILabel>();
            trainingTime.text = GlobalFunction.GetCommandSlotTimeStr(cs.GetLeftTimeFixed());
        }

        // 有被动技能和命令技能就显示
        GameObject skill_go = go.transform.FindChild("Skill").gameObject;
        if (!isNotUnlock && !isUpgrading)
        {
            skill_go.SetActive(true);
            List<int> autoSkill = new List<int>();
            List<int> cmdSkill = new List<int>();
            UIUnitSkillControl.GetSkillDataByAttribute(ref autoSkill, ref cmdSkill, unitInfo);
            GameObject skill_1 = go.transform.FindChild("Skill/SKill_1").gameObject;
            GameObject skill_2 = go.transform.FindChild("Skill/SKill_2").gameObject;
            GameObject skill_3 = go.transform.FindChild("Skill/SKill_3").gameObject;
            RefreshSkillItem(skill_1, autoSkill[0], true);
            if (autoSkill.Count > 1) RefreshSkillItem(skill_2, autoSkill[1], true);
            else RefreshSkillItem(skill_2, dbInfo.GetAutoSkillItembyIndex(1), false);
            if (cmdSkill.Count > 0) RefreshSkillItem(skill_3, cmdSkill[0], true);
            else RefreshSkillItem(skill_3, dbInfo.CommandSkillItem, false);
        }
        else
        {
            skill_go.SetActive(false);
        }

        GameObject unlock = go.transform.FindChild("Unlock").gameObject;
        if (isNotUnlock)
        {
            unlock.SetActive(true);
            UILabel desc = go.transform.FindChild("Unlock/Label").GetComponent<UILabel>();
            Tab_Achievements aina = TableManager.GetAchievementsByID(dbInfo.UnlockAchievement);
            if (aina != null)
                desc.text = string.Format(LabelString.GetString(desc), Global.GetString(aina.AchievementName));
        }
        else
        {
            unlock.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame so the training countdowns keep ticking while the panel is active.
    /// </summary>
    void Update()
    {
        UpdateTrainning();
    }

    /// <summary>
    /// Starts per-frame updates for the first built item whose troop id matches. If no item
    /// matches, nothing is added.
    /// </summary>
    public void AddNewTrainning(int troopId)
    {
        foreach (TrainningUpdate tu in allList)
        {
            if (tu.armyTroop.m_id == troopId)
            {
                trainingList.Add(tu);
                break;
            }
        }
    }
    /// <summary>
    /// Redraws every training item, including on the frame its slot ends, so the item switches to
    /// its finished look. Finished entries are removed after the loop, because removing from a List
    /// during foreach throws InvalidOperationException.
    /// </summary>
    private void UpdateTrainning()
    {
        List<TrainningUpdate> deleteList = new List<TrainningUpdate>();

        foreach (TrainningUpdate tu in trainingList)
        {
            CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(Global.CommandSlotType.TroopLevelUp, tu.armyTroop.m_UnitAttributeid);
            RefreshTrainningItem(tu.item, tu.armyTroop);
            if (cs == null || cs.GetLeftTimeFixed() <= 0)
            {
                deleteList.Add(tu);
            }
        }
        foreach (TrainningUpdate tu in deleteList)
        {
            trainingList.Remove(tu);
        }
    }

    /// <summary>
    /// haveItem false means the skill is only previewed: the icon turns red and the level badge is
    /// hidden.
    /// </summary>
    private void RefreshSkillItem(GameObject go, int skillId, bool haveItem)
    {
        Tab_Item skillItem = TableManager.GetItemByID(skillId);
        UISprite icon = go.transform.FindChild("Icon").GetComponent<UISprite>();
        UILabel level = go.transform.FindChild("LV/Label").GetComponent<UILabel>();
        GlobalFunction.ChangeSpriteAtlas(icon, skillItem.HaveIcon);
        level.text = GlobalFunction.GetSkillLv(skillId).ToString();
        level.transform.parent.gameObject.SetActive(haveItem);

        icon.color = haveItem ? Color.white : new Color(1f, 0, 0, 1f);
    }

    /// <summary>
    /// Walks the grid children in order, skipping those without a UIButtonMessage and those not
    /// active in the hierarchy. For the first troop whose class-upgrade flag is set, it clears the
    /// flag, starts the effect and stops the scan. Stopping early leaves i below childCount, which
    /// schedules another pass 0.8 s later. For example, with 5 children and child 2 flagged, i is 2
    /// and the method runs again; a pass that finds nothing ends with i at 5 and stops.
    /// </summary>
    public void CheckHaveUpgrad()
    {
        int i = 0;
        for (; i < unlockGrid.transform.childCount; i++)
        {
            GameObject go = unlockGrid.transform.GetChild(i).gameObject;

            UIButtonMessage um = go.GetComponent<UIButtonMessage>();
            if (um != null)
            {
                if(!go.activeInHierarchy)
                    continue;
                int unitAttrId = int.Parse(um.strParam);
                int dbId = TableManager.GetUnitAttributeByID(unitAttrId).DBSaveId;

                bool haveClassUpgrad = PlayerSetting.GetClassUpgradNew(dbId);
                if(haveClassUpgrad)
                {
                    PlayerSetting.SetClassUpgradNew(dbId, 0);
                    StartCoroutine(StartUpgradEffect(go));                    
                    break;
                }
            }
        }
        // 当前没有更新了，不用处理
        if (i != unlockGrid.transform.childCount)
            Invoke("CheckHaveUpgrad", 0.8f);
    }

    /// <summary>
    /// Swaps the level badge for the Levelup object, plays its clip, waits for the clip's length,
    /// and then restores the badge.
    /// </summary>
    private IEnumerator StartUpgradEffect(GameObject go)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");

        GameObject level = go.transform.FindChild("Portrait/Level").gameObject;
        GameObject levelup = go.transform.FindChild("Levelup").gameObject;

        level.SetActive(false);
        levelup.SetActive(true);

        float animLength = levelup.animation.GetClip("Levelup").length;

        ActiveAnimation.Play(levelup.animation, "Levelup", AnimationOrTween.Direction.Forward);

        yield return new WaitForSeconds(animLength);

        level.SetActive(true);
        levelup.SetActive(false);
    }

    /// <summary>
    /// Opens the recruit panel and turns off this panel's cameras instead of closing it, so
    /// RecoverUI can show it again later.
    /// </summary>
    private void OpenRecruit()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_RECRUIT_TROOP, false, true);
        CloseUIWithoutBG();
    }
    /// <summary>
    /// unitId is the unit attribute id taken from the item's button. Opening the training panel
    /// clears the troop's new flag and passes the troop's DBSaveId to the train panel.
    /// </summary>
    public void OpenTrain(string unitId)
    {
        int unitIdInt = int.Parse(unitId);
        Tab_UnitAttribute attribute = TableManager.GetUnitAttributeByID(unitIdInt);
        //UI界面操作废弃New状态
        PlayerSetting.SetUnlockIsNew(GlobalUnlockIsNewType.TroopInBarrack, attribute.DBSaveId.ToString(), false);
        UITrainControl.SetDefaultIndexByUnitId(unitIdInt);
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_TRAIN_TROOP, attribute.DBSaveId, 1, false, true);
        CloseUIWithoutBG();
    }
    /// <summary>
    /// Toggles between the two sort orders, rebuilds the grid and shows a localized alert.
    /// </summary>
    private void SwitchSort()
    {
        if (curSortType == SortType.Unlock)
        {
            SetSort(SortType.Race);
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(24215));
        }
        else
        {
            SetSort(SortType.Unlock);
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(24214));
        }
    }

    /// <summary>
    /// Rebuilds everything, so the grid resets to the start of the new order.
    /// </summary>
    private void SetSort(SortType type)
    {
        curSortType = type;
        // 设置好排序类型后要立刻更新一次显示
        RefreshTroop();
    }

    /// <summary>
    /// Hides the panel by turning off both cameras through Active; the grid objects stay alive.
    /// NeedRecovery tells RecoverUI to turn the cameras on again.
    /// </summary>
    public void CloseUIWithoutBG()
    {
        NeedRecovery = true;
        Active.cameraUI.enabled = false;
        Active.cameraUIItem.enabled = false;
    }

    /// <summary>
    /// Fully closes the panel, resets the build manager state and removes the black background that
    /// InitUIData showed.
    /// </summary>
    public void CloseUI()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_UNIT_GENERAL, true);

        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
        UIBlackBG.Close();
    }
    //是否正在下开启界面中。
    public static bool NeedRecovery = false;
    /// <summary>
    /// While the medal, troop or train panel is active, it returns with the flag still set, so a
    /// later call can try again. Otherwise it clears the flag and turns both cameras back on,
    /// provided an instance exists.
    /// </summary>
    public static void RecoverUI()
    {
        if(NeedRecovery)
        {
            if (UIPlayerMedal.Active && UIPlayerMedal.Active.gameObject.activeInHierarchy)
            {               
                return;
            }
            if (UITroopControl.Active && UITroopControl.Active.gameObject.activeInHierarchy)
            {
                return;
            }
            if (UITrainControl.Active && UITrainControl.Active.gameObject.activeInHierarchy)
            {
                return;
            }

            NeedRecovery = false;
            if (Active)
            {
                Active.cameraUI.enabled = true;
                Active.cameraUIItem.enabled = true;
            }
        }        
    }

    public override void ReleaseMemory()
    {
        base.ReleaseMemory();
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

    /// <summary>
    /// Hides the recruit button arrow whenever the panel opens.
    /// </summary>
    private void RecoverTutorialDatas()
    {
        recruitBtnArrow.SetActive(false);
    }

    public GameObject recruitBtn;
    public GameObject recruitBtnArrow;
}
