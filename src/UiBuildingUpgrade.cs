/*
 * Shows one of two views for a single foothold building: a locked-building view or an upgrade
 * view. InitUIData looks up the foothold and picks the lock view when dbIndex is positive,
 * otherwise the upgrade view. Both views share one cached 3D model instance, keyed by the
 * building's icon id, that is reused or replaced and then reparented under the active view's
 * anchor. The upgrade view fills name, level, cost and requirement widgets, then a next-level
 * section chosen by building kind. The enabled upgrade button carries a pipe-separated string that
 * StartBuildingUpgrade parses to either open an exchange dialog or send the upgrade request.
 */
using System;
using UnityEngine;
using static DataTables;
using VelbeRio.Table;

public class UiBuildingUpgrade : UIControl
{
    /// <summary>
    /// Set from SlgManager in InitUIData and read by every refresh; RefreshUpgrade returns without
    /// changes while it is null, and OnOpenAssistantSkillUi does nothing while it is null.
    /// </summary>
    private NwFoothold m_foothold;

    /// <summary>
    /// Root and widgets of the lock view; ShowLockInfo and ShowUpgrade toggle this root and Upgrade
    /// in opposite directions, so only one view is active.
    /// </summary>
    public GameObject BuildingLockInfo;
    public GameObject BuildingLockModelPostion;
    public UILabel BuildingLockBriefing;
    public UILabel BuildingLockTitle;
    public UILabel BuildingLockTip;

    /// <summary>
    /// Root of the upgrade view; RefreshUpgrade does nothing while this is not active in the
    /// hierarchy, so it must be activated before refreshing.
    /// </summary>
    public GameObject Upgrade;
    public GameObject UpgradeBuildingPoint;
    public UILabel UpgradeBuildingName;
    public UILabel UpgradeBuildingLevel;
    public UILabel UpgradeBuildingNextLevel;
    public UISprite UpgradeBuildingIcon;
    public UILabel UpgradeBuildingIntro;

    /// <summary>
    /// Exactly one of these two is active after a refresh; cityDisplay is chosen only for the city
    /// kind when a positive next city level for heroes is found.
    /// </summary>
    public GameObject normalDisplay;
    public GameObject cityDisplay;
    public UILabel nxtCityLvForHero;
    public UILabel nxtHeroLv;

    /// <summary>
    /// Enabled and disabled requirement groups; RefreshUpgrade activates exactly one, based on
    /// whether the core building has reached the required level.
    /// </summary>
    public GameObject UpgradeRequirementsEnable;
    public UILabel UpgradeRequirementsEnableLevel;
    public UILabel UpgradeRequirementsEnableDuration;
    public UILabel UpgradeRequirementsEnablePrice;
    /// <summary>
    /// Its strParam is filled by RefreshUpgrade with six pipe-separated fields, in the order
    /// StartBuildingUpgrade reads them.
    /// </summary>
    public UIButtonMessage UpgradeRequirementsEnableButton;
    public GameObject UpgradeRequirementsDisable;
    public UILabel UpgradeRequirementsDisableLevel;
    public UILabel UpgradeRequirementsDisableDuration;
    public UILabel UpgradeRequirementsDisablePrice;
    /// <summary>
    /// Outer next-level grid; its parent is activated only for the city, mine, barrack, turret and
    /// cure fountain kinds, and other kinds leave it as the previous refresh set it.
    /// </summary>
    public UIGrid UpgradeNextLevelGrid;

    /// <summary>
    /// Holds the capacity and production rows; it is repositioned right after rows are toggled so
    /// hidden rows leave no gaps.
    /// </summary>
    public UIGrid UpgradeNextLevelNumberGrid;
    public GameObject UpgradeNextLevelCityGoldCapacity;
    public UILabel UpgradeNextLevelCityGoldCapacityLabel;
    public GameObject UpgradeNextLevelCityMetalCapacity;
    public UILabel UpgradeNextLevelCityMetalCapacityLabel;
    public GameObject UpgradeNextLevelMineProductionRate;
    public UILabel UpgradeNextLevelMineProductionRateLabel;
    public GameObject UpgradeNextLevelMineProductionCapacity;
    public UILabel UpgradeNextLevelMineProductionCapacityLabel;
    public GameObject UpgradeNextLevelSpecial;
    public UILabel UpgradeNextLevelSpecialMaxBuildingLevel;
    public GameObject UpgradeNextLevelSpecialNewBuilding;
    public UISprite UpgradeNextLevelSpecialNewBuildingIcon;
    public UILabel UpgradeNextLevelSpecialNewBuildingName;

    /// <summary>
    /// Parent of the skill cells, each carrying a WalnutUiStructure; cells are all deactivated and
    /// then reactivated one per shown skill slot.
    /// </summary>
    public GameObject UpgradeNextLevelSkill;

    /// <summary>
    /// Hidden at the start of each upgrade refresh and shown again only for the turret and cure
    /// fountain kinds.
    /// </summary>
    public GameObject Button_AssistantSkill;

    /// <summary>
    /// Model instance shared by both views; it is moved under whichever anchor the current view
    /// uses rather than being created per view.
    /// </summary>
    private GameObject UpgradeCurrentBuilding = null;
    /// <summary>
    /// Icon id that the cached model was created from; 0 at start, but the first refresh still
    /// instantiates because the cached instance is null.
    /// </summary>
    private int UpgradeModel = 0;

    /// <summary>
    /// Set in Awake to the most recently awakened instance; nothing in this class clears it.
    /// </summary>
    public static UiBuildingUpgrade Active = null;
    private void Awake()
    {
        Active = this;
    }
    // Use this for initialization.
    public override void InitUIData(int fhId, int dbIndex)
    {
        // The base call runs first, then the tutorial arrow is reset before any view is filled.
        base.InitUIData(fhId, dbIndex);

        RecoverTutorialDatas();

        m_foothold = SlgManager.FindFhDataById(fhId);
        // A positive dbIndex selects the lock view; zero or negative selects the upgrade view.
        if (dbIndex > 0)
        {
            ShowLockInfo();
        }
        else
        {
            ShowUpgrade();
        }
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

    public static void ShowLockMessage(int fhId)
    {
        // Opens this panel for foothold fhId through UIManager with the BUILDING_BUILD status; the
        // two trailing flags are passed as given.
        UIManager.Active.SetUIActive(fhId, (int)Global.FootholdStatusMsg.BUILDING_BUILD, (int)UIInfo.UI_Building_Upgrade, false, true);
    }
    private void ShowLockInfo()
    {
        // Deactivating Upgrade first also makes any later RefreshUpgrade call return early while
        // the lock view is shown.
        Upgrade.SetActive(false);
        BuildingLockInfo.SetActive(true);

        RefreshUnlockInfo();
    }
    private void RefreshUnlockInfo()
    {
        NwFoothold foothold = m_foothold;

        Tab_BuildingBase tabBuilding = TableManager.GetBuildingBaseByID(foothold.m_currentBuildId);
        // Stays 0 unless the locked mine or guild rule below sets it, and is only used by the
        // default briefing text.
        int buildLv = 0;
        // For the locked mine, the two config rows are parallel lists: the foothold id at index i
        // pairs with the city level at index i. Example: ids "11","12" with levels "5","8" and
        // m_id 12 gives buildLv 8. int.Parse throws FormatException on a non-integer parameter.
        if (foothold.m_currentBuildId == GameConst.LockedMineBuildingId)
        {
            Tab_GameConfig tab_lv = TableManager.GetGameConfigByID((int)(Global.GameConfigType.CityLevelForMineUnlock));
            Tab_GameConfig tab_id = TableManager.GetGameConfigByID((int)Global.GameConfigType.MineUnlockFootholdId);
            if (tab_lv != null && tab_id != null)
            {
                for(int i = 0; i < tab_lv.GetParamCount(); ++i)
                {
                    if (int.Parse(tab_id.GetParambyIndex(i)) == foothold.m_id)
                    {
                        buildLv = int.Parse(tab_lv.GetParambyIndex(i));
                        break;
                    }
                }
            }
        }
        else if (tabBuilding.Kind == GameConst.GuildBuildingKind)
        {
            // Guild buildings take their required level from the GuildCondition config value, cast
            // to int.
            buildLv = (int)Global.GetGameConfig(Global.GameConfigType.GuildCondition);
        }

        // These kinds describe their unlock condition with an achievement description instead of a
        // level; each reads its config with its own second argument and passes the int result to
        // GetDescOnly.
        if (tabBuilding.Kind == GameConst.AncientTowerBuildingKind)
        {
            string content = UIPlayerAchievementItem.GetDescOnly((int)Global.GetGameConfigInt(Global.GameConfigType.AncientTowerConfig));

            BuildingLockBriefing.text = content;
        }
        else if (tabBuilding.Kind == GameConst.TurretBuildingKind)
        {
            string content = UIPlayerAchievementItem.GetDescOnly((int)Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 2));

            BuildingLockBriefing.text = content;
        }
        else if (tabBuilding.Kind == GameConst.CureFountainBuildingKind)
        {
            string content = UIPlayerAchievementItem.GetDescOnly((int)Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 3));

            BuildingLockBriefing.text = content;
        }
        else if (tabBuilding.Kind == GameConst.BossRushBuildingKind)
        {
            string content = UIPlayerAchievementItem.GetDescOnly((int)Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 5));

            BuildingLockBriefing.text = content;
        }
        else if (tabBuilding.Kind == GameConst.ArenaBuildingKind)
        {
            string content = UIPlayerAchievementItem.GetDescOnly((int)Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 6));

            BuildingLockBriefing.text = content;
        }
        else
        {
            // Default briefing: the format string receives buildLv, which is 0 when neither the
            // mine nor the guild rule matched.
            BuildingLockBriefing.text = string.Format(Global.GetString(420), buildLv);
        }

        BuildingLockTitle.text = Global.GetString(tabBuilding.Name);
        BuildingLockTip.text = Global.GetString(tabBuilding.TipsID);

        if (tabBuilding != null)
        {
            // Model caching: when a model exists but was made from a different icon, it is
            // destroyed and replaced. Example: cached icon 1001 and new icon 1002 destroy and
            // reload, while the same icon only reparents the existing instance.
            if (UpgradeCurrentBuilding != null && UpgradeModel != tabBuilding.Icon)
            {
                GameObject currentTemp = UpgradeCurrentBuilding;
                GameObject.Destroy(currentTemp);
            }

            // Unity's overloaded null check is also true for an instance that was destroyed
            // elsewhere, so a destroyed model is reloaded here.
            if (UpgradeCurrentBuilding == null || UpgradeModel != tabBuilding.Icon)
            {
                Tab_SLGResouces tab_SLGResouces = TableManager.GetSLGResoucesByID(tabBuilding.Icon);
                // The resource path comes from the SLG resource table row keyed by the building's
                // icon id; Instantiate returns an Object, hence the cast.
                UpgradeCurrentBuilding = (GameObject)GameObject.Instantiate(Resources.Load(tab_SLGResouces.Path));
                UpgradeModel = tabBuilding.Icon;
            }

            // Setting transform.parent keeps the world position, so localPosition is reset
            // afterwards to place the model exactly on the anchor.
            UpgradeCurrentBuilding.transform.parent = BuildingLockModelPostion.transform;
            UpgradeCurrentBuilding.transform.localPosition = Vector3.zero;
        }
    }

    public void CloseUI()
    {
        // Closes this panel by its UI id through UIManager.
        UIManager.Active.CloseUI((int)UIInfo.UI_Building_Upgrade);
    }
    private void ShowUpgrade()
    {
        // Upgrade must be active before RefreshUpgrade, or its activeInHierarchy guard would
        // return without filling anything.
        Upgrade.SetActive(true);
        BuildingLockInfo.SetActive(false);

        RefreshUpgrade();
    }

    public void RefreshUpgrade()
    {
        // activeInHierarchy is also false when any parent is inactive, so refreshes while the
        // panel is hidden are ignored.
        if (!Upgrade.activeInHierarchy)
        {
            return;
        }

        NwFoothold foothold = m_foothold;
        if (foothold != null)
        {
            Tab_BuildingBase tabBuilding = TableManager.GetBuildingBaseByID(foothold.m_currentBuildId);
            if (tabBuilding != null)
            {
                // LevelUp is the building id of the next level; the consumption row is looked up
                // by that id, so costs shown are the cost of reaching the next level.
                Tab_BuildRelationship tabRelationship = TableManager.GetBuildRelationshipByID(foothold.m_currentBuildId);
                Tab_BuildingBase tabBuildingNext = TableManager.GetBuildingBaseByID(tabRelationship.LevelUp);
                Tab_BuildConsumption tabConsump = TableManager.GetBuildConsumptionByID(tabRelationship.LevelUp);

                // Without a next-level building row the whole refresh is skipped, leaving widgets
                // as they were.
                if (tabBuildingNext != null)
                {
                    // Same caching rule as the lock view, keyed by the current building's icon,
                    // but anchored under UpgradeBuildingPoint.
                    if (UpgradeCurrentBuilding != null && UpgradeModel != tabBuilding.Icon)
                    {
                        GameObject currentTemp = UpgradeCurrentBuilding;
                        GameObject.Destroy(currentTemp);
                    }

                    if (UpgradeCurrentBuilding == null || UpgradeModel != tabBuilding.Icon)
                    {
                        Tab_SLGResouces tab_SLGResouces = TableManager.GetSLGResoucesByID(tabBuilding.Icon);
                        UpgradeCurrentBuilding = (GameObject)GameObject.Instantiate(Resources.Load(tab_SLGResouces.Path));
                        UpgradeModel = tabBuilding.Icon;
                    }

                    UpgradeCurrentBuilding.transform.parent = UpgradeBuildingPoint.transform;
                    UpgradeCurrentBuilding.transform.localPosition = Vector3.zero;
                    UpgradeBuildingName.text = Global.GetString(tabBuilding.Name);
                    UpgradeBuildingLevel.text = string.Format(Global.GetString(20947), tabBuilding.Level);
                    UpgradeBuildingNextLevel.text = string.Format(Global.GetString(25109), tabBuildingNext.Level);
                    UpgradeBuildingIntro.text = Global.GetString(tabBuilding.TipsID);

                    if (tabBuilding.Kind == GameConst.CityBuildingKind)
                    {
                        int tHeroLv = 0;
                        // Returns the next city level that raises the hero level and writes that
                        // hero level through the ref argument; a non-positive result falls back to
                        // the normal display.
                        int tCityLv = GlobalFunction.GetNxtCityLvForHero(ref tHeroLv);
                        if (tCityLv > 0)
                        {
                            cityDisplay.SetActive(true);
                            normalDisplay.SetActive(false);

                            // Each label's own text, read through LabelString, serves as the
                            // format string for its number.
                            nxtCityLvForHero.text = string.Format(LabelString.GetString(nxtCityLvForHero), tCityLv);
                            nxtHeroLv.text = string.Format(LabelString.GetString(nxtHeroLv), tHeroLv);
                        }
                        else
                        {
                            cityDisplay.SetActive(false);
                            normalDisplay.SetActive(true);
                        }
                    }
                    else
                    {
                        cityDisplay.SetActive(false);
                        normalDisplay.SetActive(true);
                    }

                    // The icon shows the next level's 2D icon, while the model and name show the
                    // current level.
                    GlobalFunction.ChangeSpriteAtlas(UpgradeBuildingIcon, tabBuildingNext.Icon2D);

                    // Compares the required core level with the level of the building currently on
                    // the core foothold. Example: requirement 5 and core at level 5 enable the
                    // upgrade; requirement 6 shows the disabled group.
                    if (tabConsump.CoreBuildingLV <= TableManager.GetBuildingBaseByID(SlgManager.FindFhDataById(LobbyNetworkManager.TerrCoreBuildId).m_currentBuildId).Level)
                    {
                        UpgradeRequirementsEnable.SetActive(true);
                        UpgradeRequirementsDisable.SetActive(false);

                        // The city kind hides the core-level line, since the line's parent object
                        // is deactivated.
                        if (tabBuilding.Kind == GameConst.CityBuildingKind)
                        {
                            UpgradeRequirementsEnableLevel.transform.parent.gameObject.SetActive(false);
                        }
                        else
                        {
                            UpgradeRequirementsEnableLevel.transform.parent.gameObject.SetActive(true);
                            UpgradeRequirementsEnableLevel.text = Global.GetString(201) + " " + tabConsump.CoreBuildingLV;
                        }
                        
                        UpgradeRequirementsEnableDuration.text = GlobalFunction.GetCommandSlotTimeStr(tabConsump.BuildTime).ToString();

                        // Only the first resource entry of the consumption row is shown, checked
                        // and passed on.
                        int requirement = tabConsump.GetQuantitybyIndex(0);
                        int value = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)tabConsump.GetResbyIndex(0));

                        UpgradeRequirementsEnablePrice.text = requirement.ToString();

                        // Red marks a shortfall. Example: requirement 500 with 300 held is red,
                        // while 500 with 500 is white.
                        if (requirement > value)
                        {
                            UpgradeRequirementsEnablePrice.color = GameConst.Color_Red_Negative;
                        }
                        else
                        {
                            UpgradeRequirementsEnablePrice.color = GameConst.Color_White_Neutral;
                        }

                        // Six fields: current build id, foothold m_id, core foothold id, required
                        // amount, amount held at refresh time, resource type. Example:
                        // "…|500|300|2". The held amount is a snapshot and is not updated until
                        // the next refresh.
                        UpgradeRequirementsEnableButton.strParam = foothold.m_currentBuildId.ToString() + "|" + foothold.m_id + "|" + LobbyNetworkManager.TerrCoreBuildId + "|" + requirement + "|" + value + "|" + tabConsump.GetResbyIndex(0);
                    }
                    else
                    {
                        // Mirrors the enabled branch for display only; no strParam is written
                        // here.
                        UpgradeRequirementsEnable.SetActive(false);
                        UpgradeRequirementsDisable.SetActive(true);

                        if (tabBuilding.Kind == GameConst.CityBuildingKind)
                        {
                            UpgradeRequirementsDisableLevel.transform.parent.gameObject.SetActive(false);
                        }
                        else
                        {
                            UpgradeRequirementsDisableLevel.transform.parent.gameObject.SetActive(true);
                            UpgradeRequirementsDisableLevel.text = Global.GetString(201) + " " + tabConsump.CoreBuildingLV;
                        }

                        UpgradeRequirementsDisableDuration.text = GlobalFunction.GetCommandSlotTimeStr(tabConsump.BuildTime).ToString();

                        int requirement = tabConsump.GetQuantitybyIndex(0);
                        int value = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)tabConsump.GetResbyIndex(0));

                        UpgradeRequirementsDisablePrice.text = requirement.ToString();

                        if (requirement > value)
                        {
                            UpgradeRequirementsDisablePrice.color = GameConst.Color_Red_Negative;
                        }
                        else
                        {
                            UpgradeRequirementsDisablePrice.color = GameConst.Color_White_Neutral;
                        }
                    }

                    Button_AssistantSkill.SetActive(false);

                    if (tabBuilding.Kind == GameConst.CityBuildingKind)
                    {
                        UpgradeNextLevelGrid.transform.parent.gameObject.SetActive(true);

                        UpgradeNextLevelNumberGrid.gameObject.SetActive(true);
                        UpgradeNextLevelSkill.SetActive(false);
                        UpgradeNextLevelCityGoldCapacity.SetActive(true);
                        UpgradeNextLevelCityMetalCapacity.SetActive(true);
                        UpgradeNextLevelMineProductionRate.SetActive(false);
                        UpgradeNextLevelMineProductionCapacity.SetActive(false);

                        {
                            // Compares maximum gold at the current lord level with the maximum
                            // computed for the next building level on this foothold. Example:
                            // 10000 now and 12000 next put 10000 and an increase of 2000 into the
                            // label.
                            int tMaxCurrent = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.GOLD);
                            int tMaxNext = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.GOLD, tabBuildingNext.Level, (int)foothold.m_id);
                            UpgradeNextLevelCityGoldCapacityLabel.text = string.Format(Global.GetString(414), tMaxCurrent, tMaxNext - tMaxCurrent);
                        }

                        {
                            int tMaxCurrent = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL);
                            int tMaxNext = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, tabBuildingNext.Level, (int)foothold.m_id);
                            UpgradeNextLevelCityMetalCapacityLabel.text = string.Format(Global.GetString(414), tMaxCurrent, tMaxNext - tMaxCurrent);
                        }

                        // The number grid is repositioned immediately; the outer grid only gets
                        // repositionNow set, which it handles on its own update.
                        UpgradeNextLevelNumberGrid.Reposition();

                        UpgradeNextLevelSpecial.SetActive(true);
                        // A positive result shows the initial mine building as the new building
                        // this city level unlocks.
                        int unlocked = Global.HasUnlockedMine(tabBuildingNext.Level);
                        if (unlocked > 0)
                        {
                            UpgradeNextLevelSpecialNewBuilding.SetActive(true);

                            Tab_BuildingBase tab_BuildingBase3 = TableManager.GetBuildingBaseByID((int)Global.GetGameConfigInt(Global.GameConfigType.InitialMineBuildingId));
                            GlobalFunction.ChangeSpriteAtlas(UpgradeNextLevelSpecialNewBuildingIcon, tab_BuildingBase3.Icon2D);
                            UpgradeNextLevelSpecialNewBuildingName.text = Global.GetString(tab_BuildingBase3.Name);
                        }
                        else
                        {
                            UpgradeNextLevelSpecialNewBuilding.SetActive(false);
                        }

                        UpgradeNextLevelSpecialMaxBuildingLevel.text = Global.GetString(21052);

                        UpgradeNextLevelGrid.repositionNow = true;
                    }
                    else if (tabBuilding.Kind == GameConst.MineBuildingKind)
                    {
                        UpgradeNextLevelGrid.transform.parent.gameObject.SetActive(true);

                        UpgradeNextLevelNumberGrid.gameObject.SetActive(true);
                        UpgradeNextLevelSkill.SetActive(false);

                        UpgradeNextLevelCityGoldCapacity.SetActive(false);
                        UpgradeNextLevelCityMetalCapacity.SetActive(false);
                        UpgradeNextLevelMineProductionRate.SetActive(true);
                        UpgradeNextLevelMineProductionCapacity.SetActive(true);

                        // Production figures come from each level's node function row; if either
                        // row is missing, both labels keep their previous text.
                        Tab_NodeFunction tabFunction = TableManager.GetNodeFunctionByID(tabBuilding.OtherFunction);
                        Tab_NodeFunction tabFunctionNext = TableManager.GetNodeFunctionByID(tabBuildingNext.OtherFunction);

                        if (tabFunction != null && tabFunctionNext != null)
                        {
                            double minute = tabFunction.CoolingTime;
                            double minuteNext = tabFunctionNext.CoolingTime;

                            // Hourly rate = parameter 2 × 3600 / CoolingTime. Example: 10 per
                            // cycle with CoolingTime 60 gives 600; the shown increase is the floor
                            // of next rate minus current rate.
                            double productionRate = (double)tabFunction.GetParbyIndex(2) * 3600 / minute;
                            double storage = (double)tabFunction.GetParbyIndex(3);

                            double productionRateNext = (double)tabFunctionNext.GetParbyIndex(2) * 3600 / minuteNext;
                            // Storage is parameter 3; the current value is a double and the next
                            // an int, so the difference passed to the label is a double.
                            int storageNext = (int)tabFunctionNext.GetParbyIndex(3);

                            UpgradeNextLevelMineProductionRateLabel.text = string.Format(Global.GetString(413), (int)Math.Floor(productionRate), (int)Math.Floor(productionRateNext - productionRate));
                            UpgradeNextLevelMineProductionCapacityLabel.text = string.Format(Global.GetString(415), storage, storageNext - storage);
                        }

                        UpgradeNextLevelNumberGrid.Reposition();

                        UpgradeNextLevelSpecial.SetActive(false);

                        UpgradeNextLevelGrid.repositionNow = true;
                    }
                    else if (tabBuilding.Kind == GameConst.BarrackBuildingKind)
                    {
                        // Barracks show only the special text: the number rows and the
                        // new-building entry are hidden.
                        UpgradeNextLevelGrid.transform.parent.gameObject.SetActive(true);

                        UpgradeNextLevelSkill.SetActive(false);
                        UpgradeNextLevelNumberGrid.gameObject.SetActive(false);
                        UpgradeNextLevelSpecial.SetActive(true);
                        UpgradeNextLevelSpecialNewBuilding.SetActive(false);
                        UpgradeNextLevelSpecialMaxBuildingLevel.text = Global.GetString(21053);

                        UpgradeNextLevelGrid.repositionNow = true;
                    }
                    else if (tabBuilding.Kind == GameConst.TurretBuildingKind || tabBuilding.Kind == GameConst.CureFountainBuildingKind)
                    {
                        // Turret and cure fountain show the assistant skill button and the skill
                        // cells; the outer grid is not flagged for repositioning here, only the
                        // skill grid inside UpdateBuildSkillLevleUpItem.
                        UpgradeNextLevelGrid.transform.parent.gameObject.SetActive(true);

                        Button_AssistantSkill.SetActive(true); ;

                        UpgradeNextLevelNumberGrid.gameObject.SetActive(false);
                        UpgradeNextLevelSpecial.SetActive(false);
                        UpgradeNextLevelSkill.SetActive(true);
                        UpdateBuildSkillLevleUpItem(tabBuilding);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares the skill groups of the current and next level slot by slot and fills one free
    /// skill cell for each slot that changes. A slot is shown when its item id changes, with the
    /// new item's level, or when it keeps its id but its lock level equals the next building level,
    /// with the unlock marker.
    /// </summary>
    void UpdateBuildSkillLevleUpItem(Tab_BuildingBase bb)
    {
        if(bb != null)
        {
            Tab_BuildRelationship tabRelationship = TableManager.GetBuildRelationshipByID(bb.ID);

            // LevelUp of 0 or less means no next level exists, so the skill area is hidden.
            if(tabRelationship.LevelUp <= 0)
            {
                UpgradeNextLevelSkill.SetActive(false);
                return;
            }
            else//以UpgradeNextLevelSkill为父节点的技能升级格子.与实际建筑等级对应技能id及实际建筑升级后对应技能id不相同时显示技能升级(上次技能大于该表对应组)
            {
                Tab_BuildingBase bbNext = TableManager.GetBuildingBaseByID(tabRelationship.LevelUp);
                int nextlevel = bbNext.Level;
                Tab_BuildSkillItemGroup  tabsig = TableManager.GetBuildSkillItemGroupByID(bb.SkillItemGroup);
                Tab_BuildSkillItemGroup tabsignext = TableManager.GetBuildSkillItemGroupByID(bbNext.SkillItemGroup);

                // Every cell is deactivated first, so an inactive cell below means a free cell for
                // this refresh.
                NGUITools.SetActiveChildren(UpgradeNextLevelSkill, false);

                if(bbNext != null)
                {
                    // The loop runs over the current group's count and reads the next group with
                    // the same index.
                    for (int i = 0; i < tabsig.GetItemCount(); ++i)
                    {
                        int id = tabsig.GetItembyIndex(i);
                        int lv = tabsig.GetLockbyIndex(i);

                        int idnext = tabsignext.GetItembyIndex(i);
                        int lvnext = tabsignext.GetLockbyIndex(i);

                        // Both ids 0 ends the loop, so slots after the first empty pair are never
                        // examined.
                        if (id == 0 && idnext == 0)
                        { // all not open
                            break;
                        }
                        // Example: slot item 301 in both groups with lock level 5 is skipped at
                        // next level 4 but shown as an unlock at next level 5.
                        if (idnext == id && lvnext != nextlevel)
                        { // zheng chang sheng ji
                            continue;
                        }

                        //找一个首次使用的格子
                        for (int skillchild = 0; skillchild < UpgradeNextLevelSkill.transform.childCount; skillchild++)
                        {
                            // Takes the first inactive child; when every cell is already used, the
                            // slot is not shown. Cells without a WalnutUiStructure, or a missing
                            // item row, leave the search on the next child.
                            Transform skillgrid = UpgradeNextLevelSkill.transform.GetChild(skillchild);
                            if (skillgrid != null && skillgrid.gameObject.activeSelf == false)
                            {
                                WalnutUiStructure skillgridObj = skillgrid.gameObject.GetComponent<WalnutUiStructure>();
                                if (skillgridObj != null)
                                {
                                    Tab_Item tabitem = TableManager.GetItemByID(idnext);
                                    if (tabitem != null)
                                    {
                                        UILabel lbl = skillgridObj.GetObj<UILabel>("lv");
                                        UISprite spr = skillgridObj.GetObj<UISprite>("icon");
                                        GameObject lvObj = skillgridObj.GetObj<GameObject>("lvObj");
                                        GameObject unlockObj = skillgridObj.GetObj<GameObject>("unlockObj");

                                        if (idnext != id)
                                        {// id may nor be the same.it means the last item is 0.not need check
                                            lbl.text = string.Format(Global.GetString(20947), tabitem.LV);
                                            lvObj.SetActive(true);
                                            unlockObj.SetActive(false);
                                        }
                                        else
                                        {
                                            lvObj.SetActive(false);
                                            unlockObj.SetActive(true);
                                        }
                                        // The cell icon always comes from the next level's item.
                                        GlobalFunction.ChangeSpriteAtlas(spr, tabitem.HaveIcon);

                                        skillgrid.gameObject.SetActive(true);

                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Requires a UIGrid on UpgradeNextLevelSkill; the flag lets the grid lay out
                    // the cells just activated.
                    UpgradeNextLevelSkill.GetComponent<UIGrid>().repositionNow = true;
                }
            }
        }
    }

    /// <summary>
    /// Handles the upgrade request. With no empty command slot it shows a warning and stops before
    /// parsing. Otherwise it parses the six fields from RefreshUpgrade and either opens an exchange
    /// dialog for the shortfall or sends the request.
    /// </summary>
    void StartBuildingUpgrade(string str)
    {
        if (LobbyNetworkManager.playerCommandSlot.GetEmptyCommandSlot() == null)
        {
            UIWarningPanel.Show(UIWarningPanel.ShowType.CommandSlot, string.Empty);
            return;
        }

        // Fewer than six fields throw IndexOutOfRangeException, and a non-integer field throws
        // FormatException.
        string[] para = str.Split('|');
        int buildingID = int.Parse(para[0]);
        int dbIndex = int.Parse(para[1]);

        // The three ids are forwarded in the order they were written: current build id, foothold
        // m_id, core foothold id.
        int fhId = int.Parse(para[2]);

        int requirement = int.Parse(para[3]);
        int value = int.Parse(para[4]);
        int res = int.Parse(para[5]);

        if (requirement > value)
        {
            // The shortfall is computed from the amounts in the string. Example: 500 required and
            // 300 held ask the exchange dialog for 200 of resource type res.
            UIGlobalManager.Active.ShowExchangeWarningDialog(res, requirement - value, string.Empty, string.Empty, null, string.Empty);
        }
        else
        {
            NetworkBuilding.SendStartBuildingUpgrade(buildingID, dbIndex, fhId);

            // A one-second waiting indicator is shown, and the build-start response command is
            // registered with UIWaiting.
            UIGlobalManager.Active.ShowReconnectWaiting(1f);

            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Build_Start_Response);
        }

        // Both tutorial sequences are advanced on either branch, whatever the building kind, but
        // not when no command slot was free.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradBarrack, FeatureTutorial.Step.Step3);
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.UpgradCity, FeatureTutorial.Step.Step3);
    }


    public void OnOpenAssistantSkillUi()
    {
        if (m_foothold != null)
        {
            // Closes this panel before opening the assist tool for the same foothold with the
            // BUILDING_UPGRADE status.
            UIManager.Active.CloseUI((int)UIInfo.UI_Building_Upgrade);
            UIManager.Active.SetUIActive((int)m_foothold.m_id, (int)Global.FootholdStatusMsg.BUILDING_UPGRADE, (int)UIInfo.UI_AssistTool, false, true);
        }
    }

    public GameObject upgradBtn;
    public GameObject upgradBtnArrow;
    /// <summary>
    /// Called at the start of InitUIData, so the tutorial arrow is hidden each time the panel is
    /// opened.
    /// </summary>
    void RecoverTutorialDatas()
    {
        upgradBtnArrow.SetActive(false);
    }
}
