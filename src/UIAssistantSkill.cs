/*
 * Drives a panel listing the skill items available to the building on one foothold, with a detail
 * view for the highlighted item and a counter for how many to buy. InitUIData resets the buy
 * count, rebuilds the list through RefeshUi and InitSkillList, then selects the row that
 * InitSkillList found for the equipped item. Each row's UIButtonMessage strParam carries
 * "index|itemId"; OnSelectSkill parses it, sets SelectItemId through SetSkillItemState, and only
 * then runs UpdateSkillDetailCountPart and InitSkillDetailInfo, because both read SelectItemId.
 * addBuyNum is shared state: OnPlus and OnMinus change it, UpdateSkillDetailCountPart and
 * CheckCostNumAndSetNumAndColor clamp it, and OnConfirmBuy sends it.
 */
using System;
using static DataTables;
using UnityEngine;
using VelbeRio.Table;

public class UIAssistantSkill : UIControl
{
    /// <summary>
    /// Awake sets this to the most recently awakened instance, so other code can reach the panel
    /// without a reference.
    /// </summary>
    public static UIAssistantSkill Active;
    public UIGrid SkillList;
    public UILabel titelLabel;
    public GameObject SkillItem;
    public GameObject SkillDetail;
    public GameObject WarningObj;

    /// <summary>
    /// The foothold being shown, set in InitUIData; every building, equip and command-slot lookup
    /// in this class uses it.
    /// </summary>
    private int SelectFhId;
    /// <summary>
    /// The last row chosen in OnSelectSkill; RefeshAssistantSkillUI selects it again after
    /// rebuilding the list.
    /// </summary>
    private int curSelectIndex;
    /// <summary>
    /// The item id of the highlighted row; only SetSkillItemState writes it, and only when it turns
    /// a row on.
    /// </summary>
    private int SelectItemId;
    /// <summary>
    /// The item that playerMisc reports as equipped on the foothold; RefeshUi clears addBuyNum
    /// whenever this changes.
    /// </summary>
    private int EquipItemId;
    /// <summary>
    /// The row InitUIData selects; stays 0 unless InitSkillList finds the equipped item in the
    /// list.
    /// </summary>
    private int firstIndex;
    /// <summary>
    /// The highlighted row, or -1 for none; SetSkillItemState ignores negative indices, so -1 never
    /// touches a row.
    /// </summary>
    private int lastSelectIndex = -1;

    private UIButtonMessage AddNumButMsg;
    private UIButtonMessage SubNumButMsg;
    /// <summary>
    /// The quantity queued for purchase; OnMinus keeps it at 0 or above, and it is capped by
    /// HoldLimit and by the resource cap.
    /// </summary>
    private int addBuyNum;

    void Awake()
    {
        Active = this;
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        // Cleared first so a count queued on a previously shown foothold is not carried into this
        // one.
        ClearAddBuyNum();

        // With -1 the first OnSelectSkill always takes the changed-row branch, which clears the
        // count and has no previous highlight to remove.
        lastSelectIndex = -1;

        firstIndex = 0;

        SelectFhId = fhId;

        WarningObj.SetActive(false);

        RefeshUi();

        // Needs at least firstIndex + 1 rows in the grid, because GetSkillItemObjParam reads the
        // child at that position.
        OnSelectSkill(GetSkillItemObjParam(firstIndex));
    }

    /// <summary>
    /// The default 999 refreshes whatever foothold is shown; any other id refreshes only if it
    /// matches SelectFhId.
    /// </summary>
    public void RefeshAssistantSkillUI(int fhid = 999)
    {
        if (fhid == SelectFhId || fhid == 999)
        {
            RefeshUi();

            // lastSelectIndex already equals curSelectIndex here, so addBuyNum is kept unless
            // RefeshUi cleared it for an equip change.
            OnSelectSkill(GetSkillItemObjParam(curSelectIndex));
        }
    }

    public void RefshAssitantWhenHcExchangeOk()
    {
        // Only the buy counter and the confirm dialog's cost depend on resource amounts, so the
        // list and the detail text are left alone.
        UpdateSkillDetailCountPart();
        UpdateWaringMenu();
    }

    /// <summary>
    /// Returns the "index|itemId" string that InitSkillList stored on the row at that grid
    /// position.
    /// </summary>
    public string GetSkillItemObjParam(int index)
    {
        Transform grid = SkillList.gameObject.transform;
        GameObject skillItemObj = grid.GetChild(index).gameObject;
        return skillItemObj.gameObject.GetComponent<UIButtonMessage>().strParam;
    }

    private void RefeshUi()
    {
        // The previous value is kept so a change of equipped item can be detected after the new
        // value is fetched.
        int oldEquipItemId = EquipItemId;

        EquipItemId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(SelectFhId);

        if (EquipItemId != oldEquipItemId)
        {
            ClearAddBuyNum();
        }

        NwFoothold footholdInfo = LobbyNetworkManager.playerCity.GetFootholdInfoById(SelectFhId);

        // If the foothold or its building cannot be found, the title and list keep whatever they
        // showed before.
        if (footholdInfo != null)
        {
            Tab_BuildingBase buildBase = TableManager.GetBuildingBaseByID(footholdInfo.m_currentBuildId);

            if (buildBase != null)
            {
                titelLabel.text = Global.GetString(buildBase.Name);

                InitSkillList(buildBase);
            }
        }
    }

    /// <summary>
    /// Fills grid rows in order for each group entry whose id is positive and has a Tab_Item; other
    /// entries are skipped, so a row index can differ from the table index. Example: entries [0,
    /// 501, 502] give row 0 "0|501" and row 1 "1|502".
    /// </summary>
    public void InitSkillList(Tab_BuildingBase buildBase)
    {
        if (buildBase != null)
        {
            Tab_BuildSkillItemGroup buildSkillItemGroup = TableManager.GetBuildSkillItemGroupByID(buildBase.SkillItemGroup);

            if (buildSkillItemGroup != null)
            {
                int lv = buildBase.Level;

                // Hides every existing row first, so rows left over from a longer list stay
                // hidden.
                NGUITools.SetActiveChildren(SkillList.gameObject, false);

                int count = 0;

                Transform grid = SkillList.gameObject.transform;

                for (int i = 0; i < buildSkillItemGroup.GetItemCount(); i++)
                {
                    int skillItemId = buildSkillItemGroup.GetItembyIndex(i);
                    int skillItemLockLv = buildSkillItemGroup.GetLockbyIndex(i);

                    if (skillItemId > 0)
                    {
                        Tab_Item skill = TableManager.GetItemByID(skillItemId);

                        if (skill != null)
                        {
                            count++;

                            GameObject foodObj = null;

                            // Existing children are reused by position; a new row is instantiated
                            // only when the grid has fewer children than valid skills so far, e.g.
                            // two children and a third valid skill.
                            if (grid.childCount >= count)
                            {
                                foodObj = grid.GetChild(count - 1).gameObject;
                            }
                            else
                            {
                                foodObj = (GameObject) Instantiate(SkillItem);
                                // Assigning a parent keeps the world transform, so the local scale
                                // is reset to one afterwards.
                                foodObj.transform.parent = SkillList.transform;
                                foodObj.transform.localScale = Vector3.one;
                            }

                            foodObj.SetActive(true);

                            foodObj.GetComponent<UIButtonMessage>().strParam = "" + (count - 1) + "|" + skillItemId;

                            // Records the equipped item's row for InitUIData; if the same id
                            // appears in several rows, the last one wins.
                            if (skillItemId == EquipItemId)
                            {
                                firstIndex = count - 1;
                            }

                            WalnutUiStructure structIcon = foodObj.GetComponent<WalnutUiStructure>();

                            GameObject foodInfoObj = structIcon.GetObj<GameObject>("public");
                            GameObject lockLvObj = structIcon.GetObj<GameObject>("locked");
                            GameObject icon = structIcon.GetObj<GameObject>("enable");
                            GameObject pointObj = structIcon.GetObj<GameObject>("point");

                            foodInfoObj.SetActive(true);

                            WalnutUiStructure structIcon2 = foodInfoObj.GetComponent<WalnutUiStructure>();
                            UISprite foodIcon = structIcon2.GetObj<UISprite>("icon");
                            UILabel foodName = structIcon2.GetObj<UILabel>("name");

                            GameObject normalBGObj = structIcon2.GetObj<GameObject>("bg");
                            GameObject normalBGSelect = structIcon2.GetObj<GameObject>("bg_select");

                            GlobalFunction.ChangeSpriteAtlas(foodIcon, skill.HaveIcon);
                            foodName.text = Global.GetString(skill.Name);

                            // Every row starts unhighlighted here; SetSkillItemState later
                            // switches the selected row's background.
                            normalBGObj.SetActive(true);
                            normalBGSelect.SetActive(false);

                            normalBGObj.SetActive(true);
                            normalBGSelect.SetActive(false);

                            WalnutUiStructure unLockIcon = lockLvObj.GetComponent<WalnutUiStructure>();
                            UILabel lockLvLabel = unLockIcon.GetObj<UILabel>("lv");

                            // A row is locked only when its required level is above the building
                            // level; equal levels unlock it, e.g. lock 5 on a level 5 building.
                            if (skillItemLockLv > lv)
                            {
                                lockLvObj.SetActive(true);
                                lockLvLabel.text = string.Format(Global.GetString(25102), skillItemLockLv);
                            }
                            else
                            {
                                lockLvObj.SetActive(false);
                            }

                            WalnutUiStructure structLock = icon.GetComponent<WalnutUiStructure>();
                            UILabel itemLevel = structLock.GetObj<UILabel>("lv");
                            UILabel itemNum = structLock.GetObj<UILabel>("num");
                            GameObject equipFlag = structLock.GetObj<GameObject>("equip");

                            // Locked rows hide the block with level, owned count and equip flag,
                            // and show the lock label instead.
                            if (skillItemLockLv > lv)
                            {
                                icon.SetActive(false);
                            }
                            else
                            {
                                icon.SetActive(true);

                                itemLevel.text = string.Format(Global.GetString(20947), skill.LV);
                                itemNum.text = "x " + PlayerItem.Inst.GetMaterialNumByID(skill.ID);

                                if (LobbyNetworkManager.playerMisc.CheckBuildIsEquipItem(SelectFhId, skill.ID))
                                {
                                    equipFlag.SetActive(true);
                                }
                                else
                                {
                                    equipFlag.SetActive(false);
                                }
                            }

                            // The point marker starts off on every row; SetSkillItemState turns it
                            // on for the selected row.
                            pointObj.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the detail panel for itemId from the foothold's building and its skill group. Nothing
    /// is changed if the item, building or group is missing, or if the lock level found for the
    /// item is 0.
    /// </summary>
    public void InitSkillDetailInfo(int itemId)
    {
        Tab_BuildingBase buildInfo = null;
        Tab_BuildSkillItemGroup buildSkillItemGroup = null;

        bool isHaveLevelUpInBuild = false;

        NwFoothold footholdInfo = LobbyNetworkManager.playerCity.GetFootholdInfoById(SelectFhId);

        if (footholdInfo != null)
        {
            buildInfo = TableManager.GetBuildingBaseByID(footholdInfo.m_currentBuildId);

            if (buildInfo != null)
            {
                buildSkillItemGroup = TableManager.GetBuildSkillItemGroupByID(buildInfo.SkillItemGroup);

                Tab_BuildRelationship t = TableManager.GetBuildRelationshipByID(buildInfo.ID);

                // A relationship row with LevelUp 0 sets the flag that later shows skillMax
                // instead of the button.
                if (t != null && t.LevelUp == 0)
                {
                    isHaveLevelUpInBuild = true;
                }
            }
        }

        Tab_Item itemInfo = TableManager.GetItemByID(itemId);

        if (itemInfo != null && buildInfo != null && buildSkillItemGroup != null)
        {
            int lockLevel = 0;

            // Takes the lock level of the first group entry that matches itemId.
            for (int i = 0; i < buildSkillItemGroup.GetItemCount(); i++)
            {
                if (buildSkillItemGroup.GetItembyIndex(i) == itemId)
                {
                    lockLevel = buildSkillItemGroup.GetLockbyIndex(i);
                    break;
                }
            }

            // An item absent from the group and an item whose lock level is 0 both leave lockLevel
            // at 0, and neither gets a detail view.
            if (lockLevel > 0)
            {
                int lv = buildInfo.Level;

                // The same rule as in the list: unlocked when the building level is at least the
                // lock level.
                bool isUnLock = buildInfo.Level >= lockLevel ? true : false;

                SkillDetail.SetActive(true);

                WalnutUiStructure structInfo = SkillDetail.GetComponent<WalnutUiStructure>();

                GameObject descrip = structInfo.GetObj<GameObject>("descrip");
                GameObject count = structInfo.GetObj<GameObject>("count");
                GameObject unLockObj = structInfo.GetObj<GameObject>("lock");
                GameObject equipFlagObj = structInfo.GetObj<GameObject>("equip");

                descrip.SetActive(true);

                WalnutUiStructure structInfo2 = descrip.GetComponent<WalnutUiStructure>();

                UILabel descriptLabel = structInfo2.GetObj<UILabel>("descript");

                UILabel curName = structInfo2.GetObj<UILabel>("curName");

                UILabel curLv = structInfo2.GetObj<UILabel>("curLv");

                GameObject maxLv = structInfo2.GetObj<GameObject>("maxLv");

                GameObject next = structInfo2.GetObj<GameObject>("next");

                GameObject button = structInfo2.GetObj<GameObject>("button");

                UILabel nextLv = structInfo2.GetObj<UILabel>("nextLv");

                UILabel upgrading = structInfo2.GetObj<UILabel>("upgrading");
                GameObject buildButton = structInfo2.GetObj<GameObject>("buildButton");
                GameObject skillMax = structInfo2.GetObj<GameObject>("skillMax");

                descriptLabel.text = GlobalFunction.GetBuildSkillDesc(itemId, isUnLock);

                curName.text = Global.GetString(itemInfo.Name);

                curLv.text = string.Format(Global.GetString(20947), itemInfo.LV);

                CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(SelectFhId);

                // Only one of the three is shown, in priority order: an in-use command slot for
                // the foothold shows upgrading, then the LevelUp flag shows skillMax, else the
                // button.
                if (commandSlot != null)
                {
                    button.SetActive(false);
                    upgrading.gameObject.SetActive(true);
                    skillMax.SetActive(false);
                }
                else if (isHaveLevelUpInBuild)
                {
                    skillMax.SetActive(true);
                    button.SetActive(false);
                    upgrading.gameObject.SetActive(false);
                }
                else
                {
                    button.SetActive(true);
                    upgrading.gameObject.SetActive(false);
                    skillMax.SetActive(false);
                }
                
                // The next-level line appears only for an unlocked item whose ItemNextLv is
                // positive; an unlocked item without one shows maxLv, and a locked item shows
                // neither.
                if (!isUnLock)
                {
                    next.SetActive(false);
                    maxLv.SetActive(false);
                }
                else if (itemInfo.ItemNextLv > 0)
                {
                    Tab_Item nextItemInfo = TableManager.GetItemByID(itemInfo.ItemNextLv);

                    nextLv.text = string.Format(Global.GetString(25107), nextItemInfo.LV);

                    maxLv.SetActive(false);
                    next.SetActive(true);
                }
                else
                {
                    next.SetActive(false);
                    maxLv.SetActive(true);
                }

                // Uses the field rather than the itemId argument; OnSelectSkill sets SelectItemId
                // before calling this, so the two match there.
                if (SelectItemId == EquipItemId)
                {
                    equipFlagObj.SetActive(true);
                }
                else
                {
                    equipFlagObj.SetActive(false);
                }

                if (isUnLock)
                {
                    unLockObj.SetActive(false);
                }
                else
                {
                    unLockObj.SetActive(true);

                    WalnutUiStructure structLockInfo = unLockObj.GetComponent<WalnutUiStructure>();

                    UILabel lockLvLabel = structLockInfo.GetObj<UILabel>("lockLv");
                    UISprite lockIcon = structLockInfo.GetObj<UISprite>("icon");

                    lockLvLabel.text = string.Format(Global.GetString(19238), lockLevel);

                    GlobalFunction.ChangeSpriteAtlas(lockIcon, buildInfo.Icon2D);
                }
            }
        }
    }

    void Update()
    {
    }

    private void ClearAddBuyNum()
    {
        addBuyNum = 0;
    }

    /// <summary>
    /// Rebuilds the buy counter for SelectItemId. Buying is enabled only when the item is unlocked
    /// for the building and the player holds fewer than HoldLimit; addBuyNum is capped so owned
    /// plus queued stays at or under HoldLimit. Example: HoldLimit 10, owned 7, addBuyNum 5 gives
    /// allNum 12, so addBuyNum becomes 3 and plus is disabled.
    /// </summary>
    private void UpdateSkillDetailCountPart()
    {
        WalnutUiStructure structInfo = SkillDetail.GetComponent<WalnutUiStructure>();

        GameObject countObj = structInfo.GetObj<GameObject>("count");

        WalnutUiStructure structCountInfo = countObj.GetComponent<WalnutUiStructure>();

        UILabel itemNumLabel = structCountInfo.GetObj<UILabel>("itemNum");
        GameObject plusEnalbeBtnObj = structCountInfo.GetObj<GameObject>("plusEnable");
        GameObject plusDisableBtnObj = structCountInfo.GetObj<GameObject>("plusDisable");
        GameObject minusEnalbeBtnObj = structCountInfo.GetObj<GameObject>("minusEnable");
        GameObject minusDisableBtnObj = structCountInfo.GetObj<GameObject>("minusDisable");
        GameObject equipFlag = structCountInfo.GetObj<GameObject>("equip");
        GameObject buyBtn = structCountInfo.GetObj<GameObject>("buy");
        GameObject buyBtnDisable = structCountInfo.GetObj<GameObject>("buyDisable");
        UILabel buildLv = structCountInfo.GetObj<UILabel>("buildLv");
        UILabel equipLv = structCountInfo.GetObj<UILabel>("euqipLv");
        UILabel equipName = structCountInfo.GetObj<UILabel>("equipName");
        UILabel metalNum = structCountInfo.GetObj<UILabel>("metalNum");
        UISprite equipIcon = structCountInfo.GetObj<UISprite>("icon");
        UISprite buildIcon = structCountInfo.GetObj<UISprite>("buildIcon");

        AddNumButMsg = plusEnalbeBtnObj.GetComponent<UIButtonMessage>();
        SubNumButMsg = minusEnalbeBtnObj.GetComponent<UIButtonMessage>();

        NwFoothold footholdInfo = LobbyNetworkManager.playerCity.GetFootholdInfoById(SelectFhId);

        // Stays false when the foothold, building or group is missing, or when SelectItemId is not
        // in the group.
        bool check_is_can_equip = false;

        if (footholdInfo != null)
        {
            Tab_BuildingBase buildInfo = TableManager.GetBuildingBaseByID(footholdInfo.m_currentBuildId);

            if (buildInfo != null)
            {
                buildLv.text = string.Format(Global.GetString(20947), buildInfo.Level);

                GlobalFunction.ChangeSpriteAtlas(buildIcon, buildInfo.Icon2D);

                Tab_BuildSkillItemGroup buildSkillItemGroup = TableManager.GetBuildSkillItemGroupByID(buildInfo.SkillItemGroup);

                if (buildSkillItemGroup != null)
                {
                    for (int i = 0; i < buildSkillItemGroup.GetItemCount(); i++)
                    {
                        int skillItemid = buildSkillItemGroup.GetItembyIndex(i);
                        int skillItemLockLv = buildSkillItemGroup.GetLockbyIndex(i);

                        if (skillItemid == SelectItemId)
                        {
                            if (buildInfo.Level >= skillItemLockLv)
                            {
                                check_is_can_equip = true;
                            }

                            break;
                        }
                    }
                }
            }
        }

        UILabel buyCost = structCountInfo.GetObj<UILabel>("cost");

        int itemId = SelectItemId;

        int myItemNum = PlayerItem.Inst.GetMaterialNumByID(itemId);

        Tab_Item item = TableManager.GetItemByID(itemId);

        if (item != null)
        {
            int allNum = myItemNum + addBuyNum;

            bool isFull = false;

            // Holding HoldLimit or more also drops the queued count to 0, so nothing extra can be
            // bought.
            if (myItemNum >= item.HoldLimit)
            {
                isFull = true;

                addBuyNum = 0;
            }

            // When the item is locked, addBuyNum is not reset here; only the buttons are switched
            // to their disabled versions.
            if (check_is_can_equip && !isFull)
            {
                if (addBuyNum > 0)
                {
                    itemNumLabel.color = GameConst.Color_Green_Positive;

                    // Strictly greater keeps plus enabled; once owned plus queued reaches the
                    // limit, the count is set back to exactly the limit.
                    if (item.HoldLimit > allNum)
                    {
                        plusEnalbeBtnObj.SetActive(true);
                        plusDisableBtnObj.SetActive(false);
                    }
                    else
                    {
                        addBuyNum = item.HoldLimit - myItemNum;

                        allNum = myItemNum + addBuyNum;

                        plusEnalbeBtnObj.SetActive(false);
                        plusDisableBtnObj.SetActive(true);
                    }

                    minusEnalbeBtnObj.SetActive(true);
                    minusDisableBtnObj.SetActive(false);

                    buyBtn.SetActive(true);
                    buyBtnDisable.SetActive(false);
                }
                else
                {
                    // With nothing queued, buy and minus are disabled and only plus is available.
                    itemNumLabel.color = GameConst.Color_White_Neutral;

                    buyBtn.SetActive(false);
                    buyBtnDisable.SetActive(true);

                    plusEnalbeBtnObj.SetActive(true);
                    plusDisableBtnObj.SetActive(false);

                    minusEnalbeBtnObj.SetActive(false);
                    minusDisableBtnObj.SetActive(true);
                }
            }
            else
            {
                buyBtnDisable.SetActive(true);
                plusDisableBtnObj.SetActive(true);
                minusDisableBtnObj.SetActive(true);

                buyBtn.SetActive(false);
                minusEnalbeBtnObj.SetActive(false);
                plusEnalbeBtnObj.SetActive(false);
            }

            itemNumLabel.text = "x " + addBuyNum;

            // Writes the resource cost into the cost label; it can lower addBuyNum if the cost
            // would pass the resource cap.
            CheckCostNumAndSetNumAndColor(buyCost);

            // In this section the equip flag marks an item that can still be equipped, meaning
            // unlocked and not already equipped.
            if (CheckCanEquipBuildItemId(SelectFhId, SelectItemId))
            {
                equipFlag.SetActive(true);
            }
            else
            {
                equipFlag.SetActive(false);
            }

            GlobalFunction.ChangeSpriteAtlas(equipIcon, item.HaveIcon);

            equipLv.text = string.Format(Global.GetString(20947), item.LV);

            equipName.text = Global.GetString(item.Name);

            metalNum.text = "" + LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
        }
    }

    /// <summary>
    /// The parameters shadow the fields of the same names. Returns false if the item's group entry
    /// requires a higher building level, or if the item is already equipped on the foothold;
    /// otherwise true, including when a lookup fails or the item is not in the group.
    /// </summary>
    public bool CheckCanEquipBuildItemId(int SelectFhId, int SelectItemId)
    {
        NwFoothold footholdInfo = LobbyNetworkManager.playerCity.GetFootholdInfoById(SelectFhId);

        if (footholdInfo != null)
        {
            Tab_BuildingBase buildInfo = TableManager.GetBuildingBaseByID(footholdInfo.m_currentBuildId);

            if (buildInfo != null)
            {
                Tab_BuildSkillItemGroup buildSkillItemGroup = TableManager.GetBuildSkillItemGroupByID(buildInfo.SkillItemGroup);

                if (buildSkillItemGroup != null)
                {
                    for (int i = 0; i < buildSkillItemGroup.GetItemCount(); i++)
                    {
                        int skillItemId = buildSkillItemGroup.GetItembyIndex(i);
                        int skillItemLockLv = buildSkillItemGroup.GetLockbyIndex(i);

                        if (skillItemId == SelectItemId)
                        {
                            // An unlocked match stops the scan and falls through to the
                            // already-equipped check.
                            if (buildInfo.Level >= skillItemLockLv)
                            {
                                break;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }

        if (LobbyNetworkManager.playerMisc.CheckBuildIsEquipItem(SelectFhId, SelectItemId))
        {
            return false;
        }

        return true;
    }

    private void CloseWaringMenu()
    {
        WarningObj.SetActive(false);
    }

    /// <summary>
    /// The dialog is made active first, then its cost label is filled from the current addBuyNum.
    /// </summary>
    private void ShowWaringMenu()
    {
        WarningObj.SetActive(true);

        UpdateWaringMenu();
    }

    private void UpdateWaringMenu()
    {
        WalnutUiStructure structInfo = WarningObj.GetComponent<WalnutUiStructure>();

        UILabel buyNumLabel = structInfo.GetObj<UILabel>("buyNum");

        CheckCostNumAndSetNumAndColor(buyNumLabel);
    }

    /// <summary>
    /// Computes the cost as addBuyNum times SupplementConsumption in the item's EnergySupplementRes
    /// resource and writes it to the label, or only clamps when the label is null. The cap comes
    /// from the METAL maximum for the lord level. Example: cap 1000, have 200, consumption 300,
    /// addBuyNum 5 gives cost 1500, shortfall 1300 against room 800, so an alert shows and
    /// addBuyNum becomes 1000 / 300 = 3, cost 900.
    /// </summary>
    private void CheckCostNumAndSetNumAndColor(UILabel buyNum)
    {
        Tab_Item skillItemInfo = TableManager.GetItemByID(SelectItemId);

        if (skillItemInfo != null)
        {
            int haveNum = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE) skillItemInfo.EnergySupplementRes);

            int hcCost = addBuyNum * skillItemInfo.SupplementConsumption;

            // The part of the cost not covered by what the player already has; it is negative when
            // they have more than enough.
            int hcAdd = hcCost - haveNum;

            int maxCanHave = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, 0, 0);

            int maxCanAdd = maxCanHave - haveNum;

            if (maxCanAdd < hcAdd)
            {
                hcAdd = maxCanAdd;

                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25112), GameConst.Color_Red_Negative);

                // Integer division, so the count is rounded down to whole items that fit under the
                // cap.
                addBuyNum = maxCanHave / skillItemInfo.SupplementConsumption;

                hcCost = addBuyNum * skillItemInfo.SupplementConsumption;
            }

            if (buyNum != null)
            {
                if (hcCost > 0)
                {
                    buyNum.text = "" + hcCost;
                }
                else
                {
                    buyNum.text = "" + hcCost;
                }

                // Red when the cost is more than the player has, e.g. 900 against 200; white
                // otherwise.
                if (hcCost > haveNum)
                {
                    buyNum.color = GameConst.Color_Red_Negative;
                }
                else
                {
                    buyNum.color = GameConst.Color_White_Neutral;
                }
            }
        }
    }

    private void CloseUI()
    {
        // Closes this panel's UI entry through the shared UI manager.
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_AssistTool, true);
    }

    /// <summary>
    /// param must have the "index|itemId" form written by InitSkillList; int.Parse throws on
    /// anything else.
    /// </summary>
    public void OnSelectSkill(string param)
    {
        string[] equipInfo = param.Split('|');

        int index = int.Parse(equipInfo[0]);
        int itemId = int.Parse(equipInfo[1]);

        SetSkillItemState(index, itemId, true);

        // Picking the same row again keeps the queued count; picking another row removes the old
        // highlight and clears the count.
        if (lastSelectIndex != index)
        {
            SetSkillItemState(lastSelectIndex, 0, false);

            lastSelectIndex = index;

            ClearAddBuyNum();
        }

        UpdateSkillDetailCountPart();

        curSelectIndex = index;

        // Runs after SetSkillItemState, which this method depends on for SelectItemId.
        InitSkillDetailInfo(itemId);
    }

    public void OnBuild()
    {
        // This panel is closed before the UI_Building_Upgrade panel is opened for the same
        // foothold.
        CloseUI();

        GlobalFunction.GetUIManager().SetUIActive(SelectFhId, 0, UIInfo.UI_Building_Upgrade, false, true);
    }

    public void OnEquip()
    {
        // Sends the equip request for the highlighted item; no local state is changed here.
        NetworkBuildSkill.SendEquipItem(SelectFhId, SelectItemId);
    }

    public void OnBuy()
    {
        ShowWaringMenu();
    }

    /// <summary>
    /// Repeats the cost calculation without changing addBuyNum. If the player is short, an exchange
    /// dialog opens for the shortfall, capped at the room under the METAL cap, and the menu stays
    /// open; otherwise the buy request is sent and the count is cleared. Example: have 900, cost
    /// 900 gives a shortfall of 0, so the request is sent.
    /// </summary>
    public void OnConfirmBuy()
    {
        Tab_Item skillItemInfo = TableManager.GetItemByID(SelectItemId);

        if (skillItemInfo != null)
        {
            int haveNum = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE) skillItemInfo.EnergySupplementRes);

            int hcCost = addBuyNum * skillItemInfo.SupplementConsumption;

            int hcAdd = hcCost - haveNum;

            int maxCanHave = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, 0, 0);

            int maxCanAdd = maxCanHave - haveNum;

            if (maxCanAdd < hcAdd)
            {
                hcAdd = maxCanAdd;
            }

            if (hcAdd > 0)
            {
                UIGlobalManager.Active.ShowExchangeWarningDialog(skillItemInfo.EnergySupplementRes, hcAdd, "", "", null, "", "");
            }
            else
            {
                NetworkBuildSkill.SendBuyItem(SelectFhId, SelectItemId, addBuyNum);

                ClearAddBuyNum();

                CloseWaringMenu();
            }
        }
    }

    public void OnCancelBuy()
    {
        CloseWaringMenu();
    }

    public void OnPlus()
    {
        // The count can pass the limits for a moment; the two calls below bring it back down.
        addBuyNum++;

        // A null label means only the resource-cap clamp runs; UpdateSkillDetailCountPart then
        // applies the HoldLimit clamp and redraws the counter.
        CheckCostNumAndSetNumAndColor(null);

        UpdateSkillDetailCountPart();
    }

    public void OnMinus()
    {
        // Lowering the count only lowers the cost, so no cost check is needed here, only the floor
        // at 0.
        addBuyNum--;

        if (addBuyNum < 0)
        {
            addBuyNum = 0;
        }

        UpdateSkillDetailCountPart();
    }

    /// <summary>
    /// Switches a row's checkbox, point marker and background between selected and unselected. A
    /// negative index is ignored. The itemId argument is used only when state is true, which is why
    /// unselecting passes 0.
    /// </summary>
    private void SetSkillItemState(int index, int itemId, bool state)
    {
        if (index >= 0)
        {
            Transform grid = SkillList.transform.GetChild(index);

            if (grid != null)
            {
                UICheckbox checkBox = grid.gameObject.GetComponent<UICheckbox>();
                WalnutUiStructure structInfo = grid.gameObject.GetComponent<WalnutUiStructure>();

                GameObject foodInfoObj = structInfo.GetObj<GameObject>("public");

                WalnutUiStructure structInfo2 = foodInfoObj.GetComponent<WalnutUiStructure>();

                GameObject normalBGObj = structInfo2.GetObj<GameObject>("bg");
                GameObject normalBGSelect = structInfo2.GetObj<GameObject>("bg_select");

                if (checkBox != null && structInfo != null)
                {
                    checkBox.isChecked = state;

                    GameObject pointObj = structInfo.GetObj<GameObject>("point");

                    pointObj.SetActive(state);
                    
                    if (state)
                    {
                        SelectItemId = itemId;

                        normalBGObj.SetActive(false);
                        normalBGSelect.SetActive(true);
                    }
                    else
                    {
                        normalBGObj.SetActive(true);
                        normalBGSelect.SetActive(false);
                    }
                }
            }
        }
    }
}
