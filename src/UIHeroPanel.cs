/*
 * Shows one hero at a time from an ordered hero list: name, portrait, level, experience bar,
 * simple and detailed attribute panels, a pooled skill list, five equipment slots with refine-star
 * counts, and a 3D model placed under Lord. InitUIData resets the panel state and calls Refresh,
 * which reloads the list, applies any pending default hero set through the static SetDefaultHero,
 * and calls ShowHeroInfo. ShowHeroInfo rebuilds the model only when the shown index changes, then
 * refills the hero info and the equipment. BackHero, NextHero and SetCurrentHero move
 * m_currentHeroIndex and call ShowHeroInfo again. Button handlers open other panels and switch the
 * cameras off, and tutorial arrows are checked after a short delay and hidden by any left mouse
 * press.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// The static members (Active, InitHeroPrefab, ShowEquipRefineStar, ClearEquipRefineShow,
/// GetAllHeros) can be used without a panel instance; the instance methods depend on the
/// inspector-assigned objects below being set.
/// </summary>
public class UIHeroPanel : UIControl
{
    /// <summary>
    /// EnableCamera switches all three cameras together, while EnableModeCameras switches only
    /// cameraModel3D and cameraUIHigh and leaves cameraUI as it is.
    /// </summary>
    public Camera cameraUI;
    public Camera cameraUIHigh;
    public Camera  cameraModel3D;
    /// <summary>
    /// Parent of the displayed hero model; InitHeroPrefab destroys every child of it before
    /// attaching the new actor at local origin.
    /// </summary>
    public GameObject Lord;
    /// <summary>
    /// Shown only while the current hero is not owned; ShowEquipment plays its "Unlock_Scale"
    /// animation instead of opening the equipment screen for such a hero.
    /// </summary>
    public GameObject unlockInfo;
    public GameObject newMark;
    public GameObject leadTag;

    /// <summary>
    /// Skill tooltip bubble; ShowSkillInfo fills its "Label" child, stretches its "Sprite" child by
    /// line count and moves it vertically, and a second click on the same skill fades it out.
    /// </summary>
    public GameObject Skill_Explanation;
    public UILabel Skill_Explanation_Label;
    public UISprite Skill_Explanation_Sprite;

    /// <summary>
    /// Level text comes from the unit attribute row; the max label is shown only while a higher
    /// city level can still raise the level cap.
    /// </summary>
    public UILabel Hero_Level_Label;
    public UILabel Hero_Level_Max_Label;
    public GameObject Hero_Experience;
    public UILabel Hero_Name_Label;
    public UISprite Hero_Icon_Sprit;
    public UIGrid SkillsGrid;
    public GameObject SkillFirst;
    public GameObject Button_Detailed;
    public GameObject Button_Simple;
    public GameObject Property_Simple;
    public GameObject Property_Detail;
    /// <summary>
    /// The training button appears only for an owned hero below max level, the limit button for any
    /// owned hero.
    /// </summary>
    public GameObject HeroAddExpBtn;
    public GameObject HeroLimitBtn;

    /// <summary>
    /// Each of the five equipment slots has a filled object, an Empty placeholder, a Rank sprite, a
    /// Tip and a Reminder; ClearEquipmentShow resets all of them and InitEquipment then turns on
    /// only what applies.
    /// </summary>
    public GameObject Equipment_Flag;
    public GameObject Equipment_Weapon;
    public GameObject Equipment_Armor;
    public GameObject Equipment_Ornament;
    public GameObject Equipment_Horn;
    public GameObject Equipment_Flag_Empty;
    public GameObject Equipment_Weapon_Empty;
    public GameObject Equipment_Armor_Empty;
    public GameObject Equipment_Ornament_Empty;
    public GameObject Equipment_Horn_Empty;
    /// <summary>
    /// Rank sprites are tinted by the equipped item's rank, or by the rank 1 colour when the slot
    /// is empty.
    /// </summary>
    public UISprite Equipment_Flag_Rank;
    public UISprite Equipment_Weapon_Rank;
    public UISprite Equipment_Armor_Rank;
    public UISprite Equipment_Ornament_Rank;
    public UISprite Equipment_Horn_Rank;
    /// <summary>
    /// Tips are shown only on empty slots for which GlobalFunction reports a wear tip; Reminders
    /// are decided separately and can appear on filled slots too.
    /// </summary>
    public GameObject Equipment_Flag_Tip;
    public GameObject Equipment_Weapon_Tip;
    public GameObject Equipment_Armor_Tip;
    public GameObject Equipment_Ornament_Tip;
    public GameObject Equipment_Horn_Tip;
    public GameObject Equipment_Flag_Reminder;
    public GameObject Equipment_Weapon_Reminder;
    public GameObject Equipment_Armor_Reminder;
    public GameObject Equipment_Ornament_Reminder;
    public GameObject Equipment_Horn_Reminder;
    /// <summary>
    /// These four are the arrows addressed by ArrowType; HideAllArrow and Update only ever turn
    /// them off, and CheckShowTutorialArrow runs only while all four are inactive.
    /// </summary>
    public GameObject SkillArrow;
    public GameObject ExpArrow;
    public GameObject AttributeArrow;
    public GameObject EquipArrow;

    /// <summary>
    /// Must carry a WalnutUiStructure with named objects "flagStar", "weaponStar", "armorStar",
    /// "ornamentStar", "hornStar" and matching "...StarNum" labels.
    /// </summary>
    public GameObject EquipObj;

    /// <summary>
    /// Position in m_allHeros, not a hero id; BackHero and NextHero wrap it at both ends of the
    /// list.
    /// </summary>
    public int m_currentHeroIndex = 0;
    /// <summary>
    /// Matched against the unit's DBSaveId to scale the model uniformly; a unit with no entry is
    /// shown at scale 1.
    /// </summary>
    public List<HeroSize> heroSizeList = new List<HeroSize>();
    /// <summary>
    /// Replaced wholesale by GetAllHeros in Refresh and RefreshHeroInfo, so its order is whatever
    /// UIHeroGeneral.GetSortedHeroList returns.
    /// </summary>
    public List<NwHero> m_allHeros = new List<NwHero >();

    // 初始坐标
    float initTipY;
    /// <summary>
    /// Index whose model currently sits under Lord; -1 means none, which forces the next
    /// ShowHeroInfo to build a model.
    /// </summary>
    int lastCreateHeroIndex = -1;
    /// <summary>
    /// Static so SetDefaultHero can be called before the panel opens; 0 means no request, Refresh
    /// consumes it once and ReleaseUIData clears it.
    /// </summary>
    static int defaultHeroDbSaveId = 0;
    /// <summary>
    /// Id of the skill last shown in the tooltip, used to detect a repeat click on the same skill;
    /// 0 until the first click.
    /// </summary>
    int lastSkillId = 0;
    public GameObject FacebookButton;
    public GameObject skillTutorialArrow;
    public GameObject attributeTutorialArrow;
    public GameObject tutorialEquipPart;
    public GameObject tutorialEquipPartArrow;

    /// <summary>
    /// Serializable so heroSizeList can be edited as a list in the inspector.
    /// </summary>
    [Serializable]
    public class HeroSize
    {
        public int dbSaveId;
        public float size;
    }

    public enum ArrowType
    {
        Skill = 0,
        Exp = 1,
        Equip = 2,
        AttributeArrow = 3,
    }

    /// <summary>
    /// Points at the most recently awakened instance; it is never reset here, so it can refer to a
    /// closed panel.
    /// </summary>
    public static UIHeroPanel Active = null;
    private void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// Only values above 0 take effect; Refresh selects the hero with this HeroDbSaveId and then
    /// sets the field back to 0.
    /// </summary>
    public static void SetDefaultHero(int heroDbsaveId)
    {
        defaultHeroDbSaveId = heroDbsaveId;
    }

    /// <summary>
    /// Order matters: tutorial and guide arrows are hidden first, the index is reset to the first
    /// hero and lastCreateHeroIndex to -1 so Refresh always rebuilds the model, then the cameras
    /// are switched on.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        RecoverTutorialDatas();
        HideFacebookButton();
        HideAllArrow();
        m_currentHeroIndex = 0;
        lastCreateHeroIndex = -1;
        Refresh();
        EnableCamera(true);
        
        // Deferred by name through Invoke rather than called directly, so the arrow check runs a
        // moment after the hero and buttons have been set up.
        Invoke("CheckShowTutorialArrow", 0.01f);
    }

    public void Refresh()
    {
        // The list is reloaded on every Refresh, so heroes gained since the last opening appear
        // without extra work.
        m_allHeros = GetAllHeros();

        CheckHeroSize();

        if (defaultHeroDbSaveId > 0)
        {
            // The pending id is cleared right after the lookup so later calls to Refresh keep the
            // user's current selection.
            m_currentHeroIndex = m_allHeros.FindIndex(s => s.HeroDbSaveId == defaultHeroDbSaveId);
            defaultHeroDbSaveId = 0;
        }

        ShowHeroInfo(m_currentHeroIndex);

        // Every Refresh returns the attribute area to the simple view with its scroll position
        // reset.
        ShowPropertyBase();
    }

    /// <summary>
    /// Sorts in place by ascending HeroDbSaveId; ids 5, 2, 9 become 2, 5, 9.
    /// </summary>
    private void SortHeroByOrder( List<NwHero> allHeros)
    {
        allHeros.Sort(delegate(NwHero before, NwHero after){
            return  before.HeroDbSaveId.CompareTo(after.HeroDbSaveId);
        });
    }

    private void CheckHeroSize()
    {
    }

    //刷新hero
    public void RefreshHeroInfo()
    {
        // Keeps m_currentHeroIndex as a position, so after the reload it shows whichever hero now
        // sits at that position; it neither applies the default hero nor resets the attribute
        // view.
        m_allHeros = GetAllHeros();
        ShowHeroInfo(m_currentHeroIndex);
    }
    void ShowHeroInfo(int heroIndex)
    {
        // Rebuilding the model is skipped when the same index is shown again, which avoids
        // reloading the prefab on plain data refreshes, while text and equipment are always
        // refilled.
        if (lastCreateHeroIndex != heroIndex)
        {
            InitHeroPrefab(heroIndex, m_allHeros, heroSizeList, Lord);
            lastCreateHeroIndex = heroIndex;
        }
        InitHeroInfo(heroIndex);
        InitEquipment(heroIndex);
    }

    void InitHeroInfo(int heroIndex)
    {
        // Hides any tooltip left open from the previously shown hero.
        Clear();

        NwHero hero = m_allHeros[heroIndex];
        Hero_Name_Label.text = hero.GetHeroName();
        Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(hero.UnitId);
        if (unitAttribute != null)
        {
            GlobalFunction.ChangeSpriteAtlas(Hero_Icon_Sprit, unitAttribute.Portrait);
        }
        else
        {
            // On a missing unit row only the name has been updated; every other label keeps the
            // previous hero's values.
            UnityEngine.Debug.LogError("hero.UnitId is wrong");
            return;
        }

        // Ownership decides the unlock overlay and both action buttons below.
        bool isHeroActive = LobbyNetworkManager.playerHero.IsHasHeroByHeroDbSaveId(hero.HeroDbSaveId);

        unlockInfo.SetActive(!isHeroActive);
        
        // 是否显示培养按钮
        HeroAddExpBtn.SetActive(isHeroActive && !hero.CheckHeroCurLvIsMax());
        // Training is hidden at max level, while the limit button depends only on ownership.
        HeroLimitBtn.SetActive(isHeroActive);
        // 是否显示新标记图片
       
        newMark.SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, hero.HeroDbSaveId.ToString()));
        // Reading the new flag and then clearing it means the mark shows only the first time this
        // hero is viewed after unlocking.
        PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, hero.HeroDbSaveId.ToString(), false);

        // The lead tag is on when any army in the player's army list has this hero assigned.
        leadTag.SetActive(LobbyNetworkManager.playerArmy.GetArmyList().Exists(s => s.m_newHero.HeroDbSaveId == hero.HeroDbSaveId));

        //英雄等级相对此等级
        Tab_UnitAttribute nextLv = TableManager.GetUnitAttributeByID(hero.UnitId);
        // Level and required Exp come from the unit attribute row of the hero's current UnitId, so
        // a level-up that changes UnitId changes both.
        Hero_Level_Label.text = string.Format(Global.GetString(20947), nextLv.Level);

        int maxLv = GlobalFunction.GetCurHeroLvMax();
        int nexCityLv = 0;
        // GetNxtCityLvForHero fills nexCityLv by ref; a positive value means a later city level
        // still raises the cap, so the current cap maxLv is shown.
        GlobalFunction.GetNxtCityLvForHero(ref nexCityLv);
        if (nexCityLv > 0) //代表没有超过英雄等级
        {
            Hero_Level_Max_Label.gameObject.SetActive(true);
            Hero_Level_Max_Label.text = string.Format(LabelString.GetString(Hero_Level_Max_Label), maxLv);
        }
        else
        {
            Hero_Level_Max_Label.gameObject.SetActive(false);
        }
        // 经验条
        int nowExp = hero.Exp;
        // Exp from the row is used as the amount needed for this level, so the bar shows progress
        // within the level.
        int maxExp = nextLv.Exp;
        UILabel expLabel = Hero_Experience.transform.FindChild("Label").GetComponent<UILabel>();
        // At max level the label shows a fixed string and the bar is full; otherwise 150 of 600
        // gives "150/600" and a slider value of 0.25.
        if (hero.CheckHeroCurLvIsMax() == true)
        {
            expLabel.text = Global.GetString(296);
            UISlider expSlider = Hero_Experience.GetComponent<UISlider>();
            expSlider.sliderValue = 1;
        }
        else
        {
            expLabel.text = string.Format("{0}/{1}", nowExp, maxExp);
            UISlider expSlider = Hero_Experience.GetComponent<UISlider>();
            expSlider.sliderValue = (float)nowExp / (float)maxExp;
        }
        
        // 基础属性
        WalnutUiStructure propertySimple = Property_Simple.GetComponent<WalnutUiStructure>();
        // The simple panel receives only base values, while the detail panel gets base values plus
        // the detail rows, so both prefabs need the base label names.
        SetPorpertyBase(hero, propertySimple);

        //属性详细
        WalnutUiStructure propertyDetail = Property_Detail.GetComponent<WalnutUiStructure>();
        SetPorpertyDetail(hero, propertyDetail);

        // 技能
        List<int> allItemSkill = hero.GetHeroAllSkillItemList();
        // Existing skill rows are gathered once, each skill takes one via GetNewItemObj with
        // SkillFirst as template, and whatever is left is handed to UnActiveUnuseItem after the
        // loop.
        List<GameObject> cacheObjList = UITools.GetCanUseItemList(SkillsGrid.gameObject);
        float cellHeight = SkillsGrid.cellHeight;
        for (int i = 0; i < allItemSkill.Count; i++)
        {
            int itemId = allItemSkill[i];
            Tab_Item itemSkill = TableManager.GetItemByID(itemId);

            GameObject skillObj = UITools.GetNewItemObj(cacheObjList, SkillsGrid.gameObject, SkillFirst.gameObject);
            
            // Zero padding keeps names comparing in list order as strings, so position 3 becomes
            // "Skill_03" and sorts before "Skill_10".
            skillObj.name = "Skill_" + i.ToString("00");
            // The button carries its list position as a string; OpenSkill parses such a string
            // into UIUnitSkillControl.DefSkillIdx.
            skillObj.GetComponent<UIButtonMessage>().strParam = i.ToString();
            
            // 赋值
            UISprite skillIcon = skillObj.transform.FindChild("Skill_Icon").GetComponent<UISprite>();
            GlobalFunction.ChangeSpriteAtlas(skillIcon, itemSkill.HaveIcon);

            UILabel skillName = skillObj.transform.FindChild("Label_Name").GetComponent<UILabel>();
            skillName.text = Global.GetString(itemSkill.Name);

            UILabel skillLv = skillObj.transform.FindChild("Label_Lv").GetComponent<UILabel>();
            skillLv.text = itemSkill.LV.ToString();

            UILabel label = skillObj.transform.FindChild("Label").GetComponent<UILabel>();

            GameObject objBg = skillObj.transform.FindChild("BG").gameObject;
            GameObject objBgCommand = skillObj.transform.FindChild("BG_Command").gameObject;
            // Only the three handled effect types pick a background and a type label; command
            // skills get the alternate background, and any other type logs an error and leaves
            // labelId at 0.
            ArmyTroopEquipType skillType = (ArmyTroopEquipType)itemSkill.EquipEffectType;
            int labelId = 0;
            switch(skillType)
            {
                case ArmyTroopEquipType.PassiveSkill:
                    ShowCommandSkillBG(false, objBg, objBgCommand);
                    labelId = 364;
                    break;
                case ArmyTroopEquipType.ConmondSkill:
                    ShowCommandSkillBG(true, objBg, objBgCommand);
                    labelId = 363;
                    break;
                case ArmyTroopEquipType.AutoSkill:
                    ShowCommandSkillBG(false, objBg, objBgCommand);
                    labelId = 362;
                    break;
                default:
                    Debug.LogError("wrong skillType");
                    break;
            }
            label.text = Global.GetString(labelId);
        }
        // 把没用的隐藏
        UITools.UnActiveUnuseItem(cacheObjList);
        SkillsGrid.repositionNow = true;
        // 更新拉动的位置
        // CalculateBounds 会在使用repositionNow成功后自动调用
        var draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(SkillsGrid.gameObject);
        // Runs after repositionNow is set, so the scroll view is reset to its start for the newly
        // filled list.
        draggablePanel.ResetPosition();
    }

    /// <summary>
    /// Exactly one of the two backgrounds is active after each call.
    /// </summary>
    void ShowCommandSkillBG(bool isShow,GameObject objBg, GameObject objBgCommand)
    {
        objBg.SetActive(!isShow);
        objBgCommand.SetActive(isShow);
    }

    void Clear()
    {
        Skill_Explanation.SetActive(false);
    }

    void SetPorpertyDetail(NwHero hero, WalnutUiStructure structure)
    {
        // Detail panel starts with every base field, so its prefab must contain all labels that
        // SetPorpertyBase and SetHeroCompositeAttribute look up.
        SetPorpertyBase(hero, structure);
        //详情
        UILabel critRate = structure.GetObj<UILabel>("crit_Rate");
        // Ratios are shown as whole percentages: 0.153 times 100 is 15.3, formatted with "0" as
        // "15%".
        critRate.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_CritRate) * 100).ToString("0") + "%";
        UILabel critDamage = structure.GetObj<UILabel>("crit_Damage");
        critDamage.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_CritDamage) * 100).ToString("0") + "%";
        UILabel dodge = structure.GetObj<UILabel>("dodge");
        dodge.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_Dodge) * 100).ToString("0") + "%";
        UILabel defMelee = structure.GetObj<UILabel>("def_Melee");
        defMelee.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_DefMelee) * 100).ToString("0") + "%";
        UILabel defRange = structure.GetObj<UILabel>("def_Range");
        defRange.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_DefRange) * 100).ToString("0") + "%";
        UILabel defMagic = structure.GetObj<UILabel>("def_Magic");
        defMagic.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_DefMagic) * 100).ToString("0") + "%";

        UILabel battle_Offset = structure.GetObj<UILabel>("battle_Offset");
        battle_Offset.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_Offset)*100).ToString("0")+"%";

        UILabel battle_stunResist = structure.GetObj<UILabel>("battle_stunResist");
        battle_stunResist.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_stunResist)*100).ToString("0")+"%";

        UILabel battle_blowResist = structure.GetObj<UILabel>("battle_blowResist");
        battle_blowResist.text = (hero.GetHeroAttribute(Global.HeroAttribute.Battle_blowResist)*100).ToString("0")+"%";

        UILabel exploreResRate = structure.GetObj<UILabel>("exploreResRate");
        // Explore and battle reward rates keep one decimal: 0.125 becomes "12.5%".
        exploreResRate.text = (hero.GetHeroAttribute(Global.HeroAttribute.ExploreResRate) * 100).ToString("0.0") + "%";
        UILabel exploreItemRate = structure.GetObj<UILabel>("exploreItemRate");
        exploreItemRate.text = (hero.GetHeroAttribute(Global.HeroAttribute.ExploreItemRate) * 100).ToString("0.0") + "%";
        UILabel battleExp = structure.GetObj<UILabel>("battleExp");
        battleExp.text = (hero.GetHeroAttribute(Global.HeroAttribute.BattleResRate) * 100).ToString("0.0") + "%";
        UILabel battleDrop = structure.GetObj<UILabel>("battleDrop");
        battleDrop.text = (hero.GetHeroAttribute(Global.HeroAttribute.BattleItemRate) * 100).ToString("0.0") + "%";

        UILabel armyFix_blowResist = structure.GetObj<UILabel>("armyFix_blowResist"); 
        armyFix_blowResist.text = ( hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_blowResist) * 100).ToString("0" )+"%";
        UILabel armyFix_stunResist = structure.GetObj<UILabel>("armyFix_stunResist"); 
        armyFix_stunResist.text = ( hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_stunResist) * 100).ToString("0" )+"%";

        UILabel armyFix_Offset = structure.GetObj<UILabel>("armyFix_Offset");
        armyFix_Offset.text = (hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_Offset) * 100).ToString("0") + "%";
        UILabel armyDeathRate = structure.GetObj<UILabel>("armyDeathRate");
        armyDeathRate.text = (hero.GetHeroAttribute(Global.HeroAttribute.ArmyDeathRate) * 100).ToString("0") + "%";
        UILabel armyFix_DefMagic = structure.GetObj<UILabel>("armyFix_DefMagic");
        armyFix_DefMagic.text = (hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefMagic) * 100).ToString("0") + "%";
        UILabel armyFix_DefRange = structure.GetObj<UILabel>("armyFix_DefRange");
        armyFix_DefRange.text = (hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefRange) * 100).ToString("0") + "%";
        UILabel armyFix_Defmelee = structure.GetObj<UILabel>("armyFix_DefMelee");
        armyFix_Defmelee.text = (hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefMelee) * 100).ToString("0") + "%";
        UILabel armyFix_Dodge = structure.GetObj<UILabel>("armyFix_Dodge");
        armyFix_Dodge.text = (hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_Dodge) * 100).ToString("0") + "%";
        UILabel armyFix_CritDamage = structure.GetObj<UILabel>("armyFix_CritDamage");
        armyFix_CritDamage.text = (hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_CritDamage) * 100).ToString("0") + "%";
        UILabel armyFix_CritRate = structure.GetObj<UILabel>("armyFix_CritRate");
        armyFix_CritRate.text = (hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_CritRate) * 100).ToString("0") + "%";

        // Composite values are written once more at the end, after all detail rows.
        SetHeroCompositeAttribute(hero,structure);
    }

    /// <summary>
    /// Static so it needs no panel instance; each composite value is rounded to a whole number for
    /// display.
    /// </summary>
    private static void SetHeroCompositeAttribute(NwHero hero, WalnutUiStructure structure)
    {
        UILabel combat = structure.GetObj<UILabel>("combat");
        combat.text = hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.Combat).ToString("0");
        UILabel survival = structure.GetObj<UILabel>("survival");
        survival.text = hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.Survival).ToString("0");

        UILabel ArmyFix_Combat = structure.GetObj<UILabel>("armyFix_Combat");
        ArmyFix_Combat.text = hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Combat).ToString("0");
        UILabel ArmyFix_Survival = structure.GetObj<UILabel>("armyFix_Survival");
        ArmyFix_Survival.text = hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Survival).ToString("0");
    }
    void SetPorpertyBase(NwHero hero, WalnutUiStructure structure)
    {
        // Every name looked up here must exist in the given structure; the simple and detail
        // panels both pass through this method.
        SetHeroCompositeAttribute(hero, structure);
        // 基础属性
        UILabel leaderShip = structure.GetObj<UILabel>("leadShip");
        leaderShip.text = hero.GetHeroAttribute(Global.HeroAttribute.LeaderShip).ToString("0");
        UILabel anger = structure.GetObj<UILabel>("anger");
        anger.text = hero.GetHeroAttribute(Global.HeroAttribute.MaxSp).ToString("0");
        UILabel attack = structure.GetObj<UILabel>("attack");
        attack.text = hero.GetHeroAttribute(Global.HeroAttribute.Battle_Attack).ToString("0");
        UILabel hp = structure.GetObj<UILabel>("hp");
        hp.text = hero.GetHeroAttribute(Global.HeroAttribute.Battle_MaxHp).ToString("0");

        UILabel ArmyFix_AP = structure.GetObj<UILabel>("armyFix_AP");
        ArmyFix_AP.text = hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_AP).ToString("0.0");
        UILabel ArmyFix_STA = structure.GetObj<UILabel>("armyFix_STA");
        ArmyFix_STA.text = hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_STA).ToString("0.0");
       


        // Power and vitality are the equipment totals for the AP and STA main properties, shown
        // with one decimal.
        UILabel power = structure.GetObj<UILabel>("power");
        power.text = hero.GetEquipTotalValueByMainType(Global.EquipMainProperty.AP).ToString("0.0");
        UILabel vitality = structure.GetObj<UILabel>("vitality");
        vitality.text = hero.GetEquipTotalValueByMainType(Global.EquipMainProperty.STA).ToString("0.0");
    }

    // 切换武将展示，需要释放旧的缓存和获取新的武将model
    // 展示切换武将出现的问题，主要是由于旧的model或者animation中的图片被直接释放了
    // 由于artResource 是引用计数类型的后续可以通过加计数的方式来解决这个问题
    public static Actor InitHeroPrefab(int heroIndex, List<NwHero> heros, List<HeroSize> heroSizeList, GameObject lord)
    {
        // Flow: clear old models, load "Actor/" plus the prefab table name from Resources,
        // instantiate, strip navigation and physics, reset the UI pivot, parent under lord, scale,
        // then play the idle clip; the Actor is returned, or null when the object has no Actor
        // component.
        ClearHeroPrefabs(lord);
        Actor newActor = null;
        Tab_ActorPrefab heroPrefab_t = TableManager.GetActorPrefabByID(heros[heroIndex].PerfabId);
        string path = "Actor/"+heroPrefab_t.ActorPrefab;
        GameObject go = Resources.Load( path) as GameObject;
        GameObject actor = GameObject.Instantiate(go) as GameObject;

        if (heroPrefab_t != null)
        {
            
            // NavMeshAgent and Rigidbody are destroyed so the display copy is not moved by
            // navigation or physics while sitting in the UI.
            NavMeshAgent navMeshAgent = actor.GetComponent<NavMeshAgent>();
            if (navMeshAgent != null)
            {
                GameObject.Destroy(navMeshAgent);
            }

            newActor = actor.GetComponent<Actor>();
            if (newActor != null)
            {
                // CreateManagersMini runs before the pivot and scale are adjusted.
                newActor.CreateManagersMini();
                Rigidbody rigidBody = newActor.GetComponent<Rigidbody>();
                if (rigidBody != null)
                {
                    GameObject.Destroy(rigidBody);
                }

                newActor.m_uiPivotObject.transform.localPosition = Vector3.zero;
                newActor.m_uiPivotObject.transform.localScale = Vector3.one;
                ActionManagerGuider actionGuid = newActor.transform.GetComponentInChildren<ActionManagerGuider>();
                actionGuid.disableScale = true;

                newActor.transform.parent = lord.transform;
                // Local position is zeroed after parenting so the model sits exactly on lord's
                // origin.
                newActor.transform.localPosition = Vector3.zero;
                Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(heros[heroIndex].UnitId);

                // Size lookup is keyed by the unit's DBSaveId, not by the hero's HeroDbSaveId; a
                // size of 1.5 gives local scale (1.5, 1.5, 1.5).
                int unitDbsaveId = unitAttribute.DBSaveId;
                HeroSize heroSize = heroSizeList.Find(s => s.dbSaveId == unitDbsaveId);
                if (heroSize != null)
                {
                    newActor.transform.localScale = Vector3.one * heroSize.size;
                }
                else
                {
                    newActor.transform.localScale = Vector3.one;
                }
                PlayIdleAnimation(newActor, heros[heroIndex].Race);
            }
            else
            {
                Debug.LogError(path+" actor is not exist");
            }
        }
        else
        {
            Debug.LogError(path + " is not exist");
        }
        return newActor;
    }

    /// <summary>
    /// Does nothing when the actor has no mesh prefab; otherwise only the first Animation whose
    /// object name equals the mesh prefab name is stopped and restarted, with "idle_ui" for race 21
    /// and "idle" for every other race.
    /// </summary>
    private static void PlayIdleAnimation(Actor actor, int race)
    {
        bool isNinjia = race == 21;
        if (actor.m_meshModePrefab != null)
        {
            string animationName = actor.m_meshModePrefab.name;
            Animation[] animations = actor.m_uiPivotObject.GetComponentsInChildren<Animation>();
            for (int i = 0; i < animations.Length; i++)
            {
                if (animations[i].name == animationName)
                {
                    if (animations[i].isPlaying == true)
                    {
                        animations[i].Stop();
                    }
                    if (isNinjia == true)
                    {
                        animations[i].Play("idle_ui");   
                    }
                    else
                    {
                        animations[i].Play("idle");
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 清除所有英雄数据
    /// </summary>
    /// <param name="_lord"></param>
    static void ClearHeroPrefabs(GameObject _lord)
    {
        // Destroy takes effect at the end of the frame, so childCount does not drop during the
        // loop and every child index is visited.
        for (int i = 0; i < _lord.transform.childCount; i++)
        {
            GameObject.Destroy(_lord.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Returns null for an empty list or an index outside its range instead of throwing.
    /// </summary>
    public NwHero GetCurHero()
    {
        if(m_currentHeroIndex >=0 && m_allHeros.Count > m_currentHeroIndex)
        {
            return m_allHeros[m_currentHeroIndex];
        }
        
        return null;
    }

    public void SetCurrentHero(int heroDbSaveId)
    {
        // Looks up by id rather than position; lastCreateHeroIndex is left alone, so ShowHeroInfo
        // rebuilds the model only if the index really changed.
        int index = m_allHeros.FindIndex(s => s.HeroDbSaveId == heroDbSaveId);
        m_currentHeroIndex = index;
        ShowHeroInfo(m_currentHeroIndex);
    }

    public static List<NwHero> GetAllHeros()
    {
        // Sorting is delegated to UIHeroGeneral, so this panel and the hero list there share the
        // same order.
        return UIHeroGeneral.GetSortedHeroList();
    }


    public void BackHero()
    {
        // Wraps backwards: with 4 heroes, index 0 becomes 3.
        if (m_currentHeroIndex > 0)
        {
            m_currentHeroIndex -= 1;
        }
        else
        {
            m_currentHeroIndex = m_allHeros.Count - 1;
        }
        ShowHeroInfo(m_currentHeroIndex);
    }

    public void NextHero()
    {
        // Wraps forwards: with 4 heroes, index 3 becomes 0.
        if (m_currentHeroIndex < m_allHeros.Count - 1)
        {
            m_currentHeroIndex += 1;
        }
        else
        {
            m_currentHeroIndex = 0;
        }
        ShowHeroInfo(m_currentHeroIndex);
    }

    public void CLose()
    {
        // The general hero list is restored before this panel closes and refreshed afterwards only
        // if it is active in the hierarchy.
        UIHeroGeneral.RecoveryUI();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.Hero_Panel, true);
        if(UIHeroGeneral.Active && UIHeroGeneral.Active.gameObject.activeInHierarchy)
            UIHeroGeneral.Active.RefreshHeroItem();
    }

    void OnSelectHero()
    {
        // The top right panel is hidden before the selection list is shown.
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.Panel_RightTop, false, true);

        UISelectionHeroOrArmy.Active.ShowHeroList();
    }

    void ShowPropertyDetail()
    {
        // Shows the detail view and resets its scroll view when one is attached.
        ShowDetailButton(true);
        UIDraggablePanel panel = Property_Detail.GetComponent<UIDraggablePanel>();
        if ( panel)
        {
            panel.ResetPosition();
        }
    }
    void ShowDetailButton(bool isShowDetail)
    {
        // Exactly one view and the button that switches to the other view are visible at a time.
        Button_Detailed.SetActive(!isShowDetail);
        Property_Detail.SetActive(isShowDetail);
        Button_Simple.SetActive(isShowDetail);
        Property_Simple.SetActive(!isShowDetail);
    }
    void ShowPropertyBase()
    {
        // Same as ShowPropertyDetail but for the simple view.
        ShowDetailButton(false);
        UIDraggablePanel panel = Property_Simple.GetComponent<UIDraggablePanel>();
        if (panel)
        {
            panel.ResetPosition();
        }
    }

    // param-技能的id|偏移
    void ShowSkillInfo(string param)
    {
        // The parameter is "skillId|offset", for example "1201|35.5" gives item id 1201 and a
        // tooltip Y of initTipY minus 35.5.
        if (string.IsNullOrEmpty(param))
        {
            Debug.Log("param is error:" + param);
            return;
        }
        int itemId = int.Parse(param.Split('|')[0]);
        float pos = float.Parse(param.Split('|')[1]);
        // The first click seeds lastSkillId so the repeat check below has a value to compare with.
        if (lastSkillId == 0 )
        {
            lastSkillId = itemId;
        }
        // A second click on the same skill while the tooltip is visible plays the disappear clip
        // and deactivates the bubble 0.5 seconds later, leaving time for the clip.
        if (Skill_Explanation.activeInHierarchy == true && lastSkillId == itemId)
        {
            HideExplanationAnimation();
            Invoke("DisableExplanation", 0.5f);
            return;
        }
        Tab_Item itemSkill = TableManager.GetItemByID(itemId);
        UILabel label_Explanation = Skill_Explanation.transform.FindChild("Label").GetComponent<UILabel>();
        label_Explanation.text = GetPropertyExplanation(itemSkill);
        Skill_Explanation.SetActive(true);
        ShowExplanationAnimation();
        float posX = Skill_Explanation.transform.localPosition.x;
        float posZ = Skill_Explanation.transform.localPosition.z;
        Skill_Explanation.transform.localPosition = new Vector3(posX, initTipY - pos, posZ);
        GameObject label = Skill_Explanation.transform.FindChild("Sprite").gameObject;

        // The pattern matches newline characters in the label text; the bubble width is 60 plus 20
        // per newline, so two newlines give an X scale of 100.
        Regex regex = new Regex("\\n");//一个回车的长度
        int intCount = regex.Matches(label_Explanation.text).Count;
        int width = 60;
        int eachWidth = 20;
        label.transform.localScale = new Vector3( width + eachWidth * intCount, label.transform.localScale.y,label.transform.localScale.z);
        // Stored after showing, so the next click can tell whether it is a repeat.
        lastSkillId = itemId;
    }
    void HideExplanationAnimation()
    {
        Animation ani = Skill_Explanation.GetComponent<Animation>();
        ani.Play("ItemBubble_Disappear");
    }
    void ShowExplanationAnimation()
    {
        Animation ani = Skill_Explanation.GetComponent<Animation>();
        ani.Play("ItemBubble_Appear");
    }
    /// <summary>
    /// Called through Invoke from ShowSkillInfo after the disappear clip has had time to play.
    /// </summary>
    void DisableExplanation()
    {
        Skill_Explanation.SetActive(false);         
    }

    // 技能说明, 填入非零参数
    private static string GetPropertyExplanation(Tab_Item skill)
    {
        // Only non-zero explanation parameters are kept, in order, so the text's placeholders must
        // match their count: parameters (10, 0, 5) become {0} = 10 and {1} = 5, and more than
        // three non-zero values produce "Error".
        string explain = Global.GetString(skill.Explain);
        string result = string.Empty;
        List<float> paramList = new List<float>();
        for (int i = 0; i < skill.GetExplainParCount(); i++)
        {
            float value = skill.GetExplainParbyIndex(i);
            if (value != 0f)
            {
                paramList.Add(value);
            }
        }
        switch (paramList.Count)
        {
            case 0:
                result = explain;
                break;
            case 1:
                result = string.Format(explain, paramList[0]);
                break;
            case 2:
                result = string.Format(explain, paramList[0], paramList[1]);
                break;
            case 3:
                result = string.Format(explain, paramList[0], paramList[1], paramList[2]);
                break;
            default:
                Debug.LogError("wrong paramCount:" + paramList.Count);
                result = "Error";
                break;
        }
        return result;
    }

    public void InitEquipment(int heroIndex)
    {
        // 每次展示之前都先刷新
        ClearEquipmentShow();
        // The previous hero's slot state was reset just before this, so the loop below only
        // switches on what applies to this hero.
        NwHero hero =  m_allHeros[heroIndex];
        PlayerEquip playerEquip = LobbyNetworkManager.playerEquip;

        // Walks every value of HeroEquipList; MaxNum is skipped and any value without a case below
        // logs an error.
        foreach (Global.HeroEquipList type in Enum.GetValues(typeof(Global.HeroEquipList)))
        {
            if (type == Global.HeroEquipList.MaxNum)
            {
                continue;
            }
            EquipItem equip = hero.GetEquipItemByType(type);
            // A slot counts as empty when there is no item or the item reports itself invalid.
            bool isValid = equip != null && equip.IsValid();
            
            switch (type)
            {
                case Global.HeroEquipList.Weapon:
                    {
                        // Reminder is checked regardless of whether the slot is filled; the tip is
                        // checked only for an empty slot.
                        if (GlobalFunction.CheckNeedShowWearEquipReminderByType(hero, type) == true)
                        {
                            Equipment_Weapon_Reminder.SetActive(true);
                        }
                        if (isValid == false)  // 武将没有穿备
                        {
                            Equipment_Weapon.SetActive(false);
                            Equipment_Weapon_Empty.SetActive(true);
                            // 没有穿装备的话，就无颜色，所以都是一个值,第一阶
                            Equipment_Weapon_Rank.color = UIEquipment.GetEquipColorByRank(1);
                            if (GlobalFunction.CheckNeedShowWearEquipTipByType(hero, type) == true)
                            {
                                Equipment_Weapon_Tip.SetActive(true);
                            }
                        }
                        else
                        {
                            Equipment_Weapon.SetActive(true);
                            SetEquipIcon(equip, Equipment_Weapon);
                            UIEquipment.SetSpriteColorByRank(equip, Equipment_Weapon_Rank);
                        }
                        break;
                    }
                case Global.HeroEquipList.Armor:
                    {
                        if (GlobalFunction.CheckNeedShowWearEquipReminderByType(hero, type) == true)
                        {
                            Equipment_Armor_Reminder.SetActive(true);
                        }
                        if (isValid == false)  // 武将没有穿备
                        {
                            Equipment_Armor.SetActive(false);
                            Equipment_Armor_Empty.SetActive(true);
                            // 没有穿装备的话，就无颜色，所以都是一个值,第一阶
                            Equipment_Armor_Rank.color = UIEquipment.GetEquipColorByRank(1);
                            if (GlobalFunction.CheckNeedShowWearEquipTipByType(hero, type) == true)
                            {
                                Equipment_Armor_Tip.SetActive(true);
                            }
                        }
                        else
                        {
                            Equipment_Armor.SetActive(true);
                            SetEquipIcon(equip, Equipment_Armor);
                            UIEquipment.SetSpriteColorByRank(equip, Equipment_Armor_Rank);
                        }
                        break;
                    }
                case Global.HeroEquipList.Horn:
                    {
                        if (GlobalFunction.CheckNeedShowWearEquipReminderByType(hero, type) == true)
                        {
                            Equipment_Horn_Reminder.SetActive(true);
                        }
                        if (isValid == false)  // 武将没有穿备
                        {
                            Equipment_Horn.SetActive(false);
                            Equipment_Horn_Empty.SetActive(true);
                            // 没有穿装备的话，就无颜色，所以都是一个值,第一阶
                            Equipment_Horn_Rank.color = UIEquipment.GetEquipColorByRank(1);
                            if (GlobalFunction.CheckNeedShowWearEquipTipByType(hero, type) == true)
                            {
                                Equipment_Horn_Tip.SetActive(true);
                            }
                        }
                        else
                        {
                            Equipment_Horn.SetActive(true);
                            SetEquipIcon(equip, Equipment_Horn);
                            UIEquipment.SetSpriteColorByRank(equip, Equipment_Horn_Rank);
                        }
                        break;
                    }
                case Global.HeroEquipList.Flag:
                    {
                        if (GlobalFunction.CheckNeedShowWearEquipReminderByType(hero, type) == true)
                        {
                            Equipment_Flag_Reminder.SetActive(true);
                        }
                        if (isValid == false)  // 武将没有穿备
                        {
                            Equipment_Flag.SetActive(false);
                            Equipment_Flag_Empty.SetActive(true);
                            // 没有穿装备的话，就无颜色，所以都是一个值,第一阶
                            Equipment_Flag_Rank.color = UIEquipment.GetEquipColorByRank(1);
                            if (GlobalFunction.CheckNeedShowWearEquipTipByType(hero, type) == true)
                            {
                                Equipment_Flag_Tip.SetActive(true);
                            }
                        }
                        else
                        {
                            Equipment_Flag.SetActive(true);
                            SetEquipIcon(equip, Equipment_Flag);
                            UIEquipment.SetSpriteColorByRank(equip, Equipment_Flag_Rank);
                        }
                        break;
                    }
                case Global.HeroEquipList.Ornaments:
                    {
                        if (GlobalFunction.CheckNeedShowWearEquipReminderByType(hero, type) == true)
                        {
                            Equipment_Ornament_Reminder.SetActive(true);
                        }
                        if (isValid == false)  // 武将没有穿备
                        {
                            Equipment_Ornament.SetActive(false);
                            Equipment_Ornament_Empty.SetActive(true);
                            // 没有穿装备的话，就无颜色，所以都是一个值,第一阶
                            Equipment_Ornament_Rank.color = UIEquipment.GetEquipColorByRank(1);
                            if (GlobalFunction.CheckNeedShowWearEquipTipByType(hero, type) == true)
                            {
                                Equipment_Ornament_Tip.SetActive(true);
                            }
                        }
                        else
                        {
                            Equipment_Ornament.SetActive(true);
                            SetEquipIcon(equip, Equipment_Ornament);
                            UIEquipment.SetSpriteColorByRank(equip, Equipment_Ornament_Rank);
                        }
                        break;
                    }
                default:
                    Debug.LogError("wrong type");
                    break;
            }
        }
        // Stars are read from the hero's own equipment here, since neither a PlayerEquip nor the
        // ladder flag is passed.
        ShowEquipRefineStar(hero, EquipObj);
    }

    // 显示装备洗练次数星星
    public static void ShowEquipRefineStar(NwHero hero,GameObject EquipObj, 
        PlayerEquip playerEquip = null, bool isForLadder = false)
    {
        // Three equipment sources: a given playerEquip takes priority, otherwise isForLadder reads
        // the hero's own equipment list, otherwise GetEquipItemByType is used; the colour names of
        // the locals map to the slots as red flag, blue weapon, green armor, yellow ornament,
        // purple horn.
        WalnutUiStructure equipStar = EquipObj.GetComponent<WalnutUiStructure>();
        GameObject red = equipStar.GetObj<GameObject>("flagStar");
        GameObject blue = equipStar.GetObj<GameObject>("weaponStar");
        GameObject green = equipStar.GetObj<GameObject>("armorStar");
        GameObject yellow = equipStar.GetObj<GameObject>("ornamentStar");
        GameObject purple = equipStar.GetObj<GameObject>("hornStar");

        UILabel redNum = equipStar.GetObj<UILabel>("flagStarNum");
        UILabel blueNum = equipStar.GetObj<UILabel>("weaponStarNum");
        UILabel greenNum = equipStar.GetObj<UILabel>("armorStarNum");
        UILabel yellowNum = equipStar.GetObj<UILabel>("ornamentStarNum");
        UILabel purpleNum = equipStar.GetObj<UILabel>("hornStarNum");

        foreach (Global.HeroEquipList type in Enum.GetValues(typeof(Global.HeroEquipList)))
        {
            if (type == Global.HeroEquipList.MaxNum)
            {
                continue;
            }
            EquipItem equip = null;
            if (playerEquip == null)
            {
                if (isForLadder == true)
                {
                    equip = hero.GetEquipItemByTypeFromHeroEquips(type);
                }
                else
                {
                    equip = hero.GetEquipItemByType(type);
                }
            }
            else
            {
                equip = hero.GetEquipItemByTypeAndEquip(type, playerEquip);
            }
            bool isValid = equip != null && equip.IsValid();

            switch (type)
            {
                case Global.HeroEquipList.Weapon:
                    {
                        SetRefineStar(blue, blueNum, equip, isValid);
                        break;
                    }
                case Global.HeroEquipList.Armor:
                    {
                        SetRefineStar(green, greenNum,equip, isValid);
                        break;
                    }
                case Global.HeroEquipList.Horn:
                    {
                        SetRefineStar(purple, purpleNum, equip, isValid);
                        break;
                    }
                case Global.HeroEquipList.Flag:
                    {
                        SetRefineStar(red, redNum, equip, isValid);
                        break;
                    }
                case Global.HeroEquipList.Ornaments:
                    {
                        SetRefineStar(yellow, yellowNum, equip, isValid);
                        break;
                    }
                default:
                    Debug.LogError("wrong type");
                    break;
            }
        }
    }

    static void SetRefineStar(GameObject star, UILabel starNum, EquipItem equip, bool isValid)
    {
        // Star stays hidden for an empty slot or an item never refined; an item refined 3 times
        // shows the star with "3".
        if (isValid == false)  // 武将没有穿备
        {
            star.SetActive(false);
        }
        else  // 武将有穿备
        {
            if (equip.refineTime == 0)
            {
                star.SetActive(false);
            }
            else
            {
                star.SetActive(true);
                starNum.text = equip.refineTime.ToString();
            }
        }
    }

    public static void ClearEquipRefineShow(GameObject EquipObj)
    {
        // Only the star objects are hidden; their count labels keep old text until SetRefineStar
        // writes them again.
        WalnutUiStructure equipStar = EquipObj.GetComponent<WalnutUiStructure>();
        GameObject red = equipStar.GetObj<GameObject>("flagStar");
        GameObject blue = equipStar.GetObj<GameObject>("weaponStar");
        GameObject green = equipStar.GetObj<GameObject>("armorStar");
        GameObject yellow = equipStar.GetObj<GameObject>("ornamentStar");
        GameObject purple = equipStar.GetObj<GameObject>("hornStar");
        red.SetActive(false);
        blue.SetActive(false);
        green.SetActive(false);
        yellow.SetActive(false);
        purple.SetActive(false);
    }

    void ClearEquipmentShow()
    {
        // Every slot returns to its empty look and all tips, reminders and stars are hidden.
        Equipment_Weapon.SetActive(false);
        Equipment_Weapon_Empty.SetActive(true);

        Equipment_Armor.SetActive(false);
        Equipment_Armor_Empty.SetActive(true);

        Equipment_Horn.SetActive(false);
        Equipment_Horn_Empty.SetActive(true);

        Equipment_Flag.SetActive(false);
        Equipment_Flag_Empty.SetActive(true);

        Equipment_Ornament.SetActive(false);
        Equipment_Ornament_Empty.SetActive(true);

        Equipment_Flag_Tip.SetActive(false);
        Equipment_Weapon_Tip.SetActive(false);
        Equipment_Armor_Tip.SetActive(false);
        Equipment_Ornament_Tip.SetActive(false);
        Equipment_Horn_Tip.SetActive(false);

        Equipment_Flag_Reminder.SetActive(false);
        Equipment_Weapon_Reminder.SetActive(false);
        Equipment_Armor_Reminder.SetActive(false);
        Equipment_Ornament_Reminder.SetActive(false);
        Equipment_Horn_Reminder.SetActive(false);
        ClearEquipRefineShow(EquipObj);
    }

    // 有效情况下
    void SetEquipIcon(EquipItem equip, GameObject equipObj)
    {
        // Expects a valid item: the icon comes from the item table row of equip.id and is drawn on
        // the slot's "Icon" child.
        UISprite sprite = equipObj.transform.FindChild("Icon").GetComponent<UISprite>();
        Tab_Item itemEquip = TableManager.GetItemByID(equip.id);
        GlobalFunction.ChangeSpriteAtlas(sprite, itemEquip.HaveIcon);
    }
    // param-装备的位置
    public void ShowEquipment(string param)
    {
        // The parameter must be a HeroEquipList member name such as "Weapon", since Enum.Parse
        // converts it by name.
        if (string.IsNullOrEmpty(param))
        {
            UnityEngine.Debug.LogError("error param");
            return;
        }
        NwHero hero = GetCurHero();
        // An unowned hero only gets the unlock animation and the equipment screen stays closed.
        if (!LobbyNetworkManager.playerHero.IsHasHeroByHeroDbSaveId(hero.HeroDbSaveId))
        {
            Animation unLockAni = unlockInfo.GetComponent<Animation>();
            ActiveAnimation.Play(unLockAni, "Unlock_Scale", AnimationOrTween.Direction.Forward);
            return;           
        }

        Global.HeroEquipList type = (Global.HeroEquipList)Enum.Parse(typeof(Global.HeroEquipList), param);
        switch (type)
        {
            case Global.HeroEquipList.Weapon:
            case Global.HeroEquipList.Armor:
            case Global.HeroEquipList.Horn:
            case Global.HeroEquipList.Flag:
            case Global.HeroEquipList.Ornaments:
                // The equipment screen is opened first and then told which slot and hero to show;
                // the cameras are turned off so the model is not drawn over it.
                UIManager.Active.SetUIActive(UIInfo.Equipment_intensify, false, true);
                if (UIEquipment.Active != null)
                {
                    NwHero _hero = m_allHeros[m_currentHeroIndex];
                    UIEquipment.Active.ShowEquipmentByType(type, _hero);
                }
                EnableCamera(false);
                break;
            default:
                UnityEngine.Debug.LogError("error param");
                break;
        }
        // The tutorial step is advanced on every path past the ownership check, including the
        // error case.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.WeaponEquip, FeatureTutorial.Step.Step3);
    }

    public void OpenSkill(string idxParam)
    {
        // Cameras are turned off and the skill screen is put in hero mode before it opens; an
        // empty parameter keeps the previous DefSkillIdx.
        EnableCamera(false);
        UIUnitSkillControl.isHeroSkill = true;
        if ((!string.IsNullOrEmpty(idxParam)))
        {
            int index = int.Parse(idxParam);
            UIUnitSkillControl.DefSkillIdx = index;
        }
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.skill_preview_visible_align, false, true);
        skillTutorialArrow.SetActive(false);
    }

    void OnUnlockInfo()
    {
        // Acts only when the prefab names an unlock achievement above 0 that is not finished yet;
        // the achievement view is opened on it and the cameras are turned off.
        NwHero curHero = m_allHeros[m_currentHeroIndex];

        Tab_ActorPrefab actorPrefab = TableManager.GetActorPrefabByID(curHero.PerfabId);
        int achievementId = actorPrefab.UnlockAchievement;
        if (achievementId > 0 && PlayerAchievement.Inst.IsFinishedAchievement(achievementId) == false)
        {
            List<int> list = new List<int>();
            list.Add(achievementId);
            UIPlayerAchievement.Inst.SelectAchievementAchievementId(list);
            EnableCamera(false);
        }
    }

    public void EnableCamera(bool isEnable)
    {
        // Used with true when the panel initialises and with false before screens that cover it.
        cameraUI.enabled = isEnable;
        cameraModel3D.enabled = isEnable;
        cameraUIHigh.enabled = isEnable;
    }

    public void EnableModeCameras(bool isEnable)
    {
        // Used before opening the limit panel so the model and high layer stop rendering while
        // cameraUI is untouched.
        cameraModel3D.enabled = isEnable;
        cameraUIHigh.enabled = isEnable;
    }
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        // A default hero requested but never consumed does not carry over to the next opening.
        defaultHeroDbSaveId = 0;
    }

    void OpenShareUI()
    {
    }

    void HideFacebookButton()
    {
        // The share button is hidden through UiShare on every InitUIData.
        UiShare.HideFacebookButton(FacebookButton);
    }

    void OnOpenAddExpUI()
    {
        // Opens the experience panel for the current hero's HeroDbSaveId; nothing happens without
        // a current hero.
        NwHero hero = GetCurHero();
        if (hero != null)
        {
            GlobalFunction.GetUIManager().SetUIActive(0, hero.HeroDbSaveId, UIInfo.Hero_Add_Exp_Panel, false, true);
        }
    }

    public void OnOpenLimitAttrUI()
    {
        NwHero hero = GetCurHero();
        if (hero != null)
        {
            // The tutorial arrow is hidden even when there is no current hero and no panel opens.
            EnableModeCameras(false);
            GlobalFunction.GetUIManager().SetUIActive(0, hero.HeroDbSaveId, UIInfo.Hero_Limit_Attr_Panel, false, true);
        }
        attributeTutorialArrow.SetActive(false);
    }

    public void ShowArrow(ArrowType arrowType, bool isShow = true)
    {
        GameObject target = null;
        switch (arrowType)
        {
            case ArrowType.Skill:
                // Each arrow is checked through Unity's object truth test, so unassigned or
                // destroyed arrows are skipped without errors.
                if (SkillArrow)
                {
                    target = SkillArrow;
                }
                break;
            case ArrowType.Exp:
                if (ExpArrow)
                {
                    target = ExpArrow;
                }
                break;
            case ArrowType.Equip:
                if (EquipArrow)
                {
                    target = EquipArrow;
                }
                break;
            case ArrowType.AttributeArrow:
                if (AttributeArrow)
                {
                    target = AttributeArrow;
                }
                break;
            default:
                break;
        }

        if (target)
        {
            target.SetActive(isShow);
        }
    }

    /// <summary>
    /// (第一次)关闭引导, 当窗口被Enabled时会执行
    /// </summary>
    public void HideAllArrow()
    {
        // Each arrow is null-checked on its own, so panels missing some arrows still work.
        if (SkillArrow)
        {
            SkillArrow.SetActive(false);
        }
        if (ExpArrow)
        {
            ExpArrow.SetActive(false);
        }
        if (EquipArrow)
        {
            EquipArrow.SetActive(false);
        }
        if (AttributeArrow)
        {
            AttributeArrow.SetActive(false);
        }
    }

    void Update()
    {
        // Without any of the four arrows there is nothing to hide, so the per-frame input check is
        // skipped.
        if (!SkillArrow && !ExpArrow && !EquipArrow && !AttributeArrow)
        {
            return;
        }

        // Any left mouse press anywhere hides all four arrows, not just clicks on the arrows.
        if (Input.GetMouseButtonDown(0))
        {
            HideAllArrow();
        }
    }

    // 恢复教程数据到未初始化状态
    private void RecoverTutorialDatas()
    {
        // These three tutorial arrows are separate from the four ArrowType arrows and are shown
        // only by CheckShowTutorialArrow.
        tutorialEquipPartArrow.SetActive(false);
        skillTutorialArrow.SetActive(false);
        attributeTutorialArrow.SetActive(false);
    }

    public void CheckShowTutorialArrow()
    {
        // Runs only while none of the four ArrowType arrows is active, and turns on at most one
        // arrow.
        if (!SkillArrow.gameObject.activeSelf && !ExpArrow.gameObject.activeSelf &&
            !EquipArrow.gameObject.activeSelf && !AttributeArrow.gameObject.activeSelf)
        {
            // The experience arrow takes priority when its tutorial is pending and the player owns
            // at least three heroes; otherwise the skill arrow is tried before the attribute
            // arrow.
            if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.ExpPotionInfo)
                && LobbyNetworkManager.playerHero.heroLists.Count >= 3)
            {
                // 有3个英雄时，指引英雄需要培养
                ExpArrow.SetActive(true);
            }
            else
            {
                NwHero hero = GetCurHero();
                Tab_DBHeroSave db = TableManager.GetDBHeroSaveByID(hero.HeroDbSaveId);
                // Each arrow needs its tutorial pending and the hero's level at or above the
                // unlock level from the DBHeroSave row; at level 12 with SkillUnlockLV 10 the
                // skill arrow shows.
                if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.HeroSkillUpgrade)
                 && hero.GetHeroLevel() >= db.SkillUnlockLV)
                {
                    skillTutorialArrow.SetActive(true);
                }
                else if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.HeroAttributeUpgrade)
                    && hero.GetHeroLevel() >= db.AttributeUnlockLV)
                {
                    attributeTutorialArrow.SetActive(true);
                }
            }
        }
    }
}
