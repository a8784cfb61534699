/*
 * Drives one equipment screen for a hero: a type column of five checkboxes, a bag of item cards
 * named "Item_<uuid>", an info panel for the selected item, and popups for strengthening,
 * refining, decomposing and resetting. A view starts with InitUIData, which clears everything, and
 * then ShowEquipmentByType, which stores the hero and goes through OnChooseEquipment and ShowEquip
 * to ShowEquipItemsByType; that builds the cards and selects the worn or previously selected item
 * through OnClickItem. m_currentHero and m_currentEquipItem are the shared state that nearly every
 * method reads, and most actions send a NetworkEquip request and show the waiting screen. The
 * public Refresh...After... methods then read the item back from LobbyNetworkManager.playerEquip
 * to redraw. Update drives the experience bar animation and the reset number animation, and it
 * fires the post-strengthen refresh once both the reply flag and the animation flag are set.
 */
using System.Collections.Generic;
using System.Text;
using System;


using UnityEngine;
using System.Linq;

/// <summary>
/// One screen controller. Awake publishes the instance through the static Active field, and buttons
/// reach the private handlers by name. Most visible parts are found at run time through
/// WalnutUiStructure.GetObj with string keys, so renaming an object in the prefab breaks the
/// lookup.
/// </summary>
public class UIEquipment : UIControl
{
    /// <summary>
    /// Holds the instance that ran Awake last. Public Refresh methods are reached through it.
    /// </summary>
    public static UIEquipment Active;

    //装备类型选择
    public UICheckbox Cb_Weapon;    //武器
    public UICheckbox Cb_Armor;    //护甲
    public UICheckbox Cb_Horn;    //号角
    public UICheckbox Cb_Flag;    //军旗
    public UICheckbox Cb_Ornaments; //饰品

    //背包上方类型按钮
    public UISprite Sp_TopEquipmentIcon;
    public UILabel Lb_EquipSize;    //装备栏上方装备装备数量

    /// <summary>
    /// Template passed to UITools.GetNewItemObj when ShowEquipItems needs more cards than Grid_Item
    /// already holds.
    /// </summary>
    public GameObject Obj_ItemFirst;    //装备背包中模版

    /// <summary>
    /// Template for the empty bag slots that InitEquipBag lays out, one for each unit of bag size.
    /// </summary>
    public GameObject Obj_BagFirst;     //背包空置位置的模版
    /// <summary>
    /// Parent of the item cards. Each child's name carries the item uuid after "_", which
    /// SetSelectItem, GetCurrentSelectItem and OnClickItem read back.
    /// </summary>
    public UIGrid Grid_Item;    //背包中的装备
    public UIGrid Grid_Bag;     //背包布局  空置格子用

    /// <summary>
    /// Shown exactly when the info panels are hidden. SetEquipPropertyInfoActive sets it to the
    /// opposite of the panels.
    /// </summary>
    public GameObject Obj_Empty;

    /// <summary>
    /// Main info panel with property rows, score, level need and unit need. ShowEquipmentInfo fills
    /// it, and the reset number animation writes into its labels.
    /// </summary>
    public GameObject Obj_Properties;
    /// <summary>
    /// Holds the refine button, the three refine stars, the countdown label and both reset buttons.
    /// CheckIsShowRefineOrRecast and ShowRefiningEffect switch parts of it on and off.
    /// </summary>
    public GameObject Obj_Property_Refine;

    /// <summary>
    /// Refine popup opened by RefineEquip and closed by ShowRefineEnd or CloseRefineWindow.
    /// </summary>
    public GameObject Obj_Refine;

    /// <summary>
    /// Experience bar, level label and strengthen button for the selected item.
    /// </summary>
    public GameObject Obj_Experience;   //经验条
    public GameObject Obj_Strengthen;   //材料选择界面

    public GameObject Obj_Normal;       //普通界面
    public GameObject Obj_TopItem;      //上方图标
    public GameObject Obj_CheckBox;     //左边类型栏位置的复选框
    public GameObject Obj_StrengthenMaterial;   //装备材料

    /// <summary>
    /// Reset popup. ResetRecastUI hides it, and ShowRecastUi and BeginEquipRecast show it.
    /// </summary>
    public GameObject Obj_Recast;
    /// <summary>
    /// Hero portrait with the switch button. ShowSwitchHero keeps it hidden whenever IsFromOrder is
    /// true, whatever the caller asks.
    /// </summary>
    public GameObject Obj_Hero;
    public UISprite Sp_HeroIcon;

    //--精炼界面--
    private UILabel m_lbRefineTime;
    /// <summary>
    /// Set by ShowEquipmentByType. RefreshCurrentHero replaces it with the object in
    /// playerHero.heroLists that has the same save id. Most display paths dereference it, so a hero
    /// must be shown before items are clicked.
    /// </summary>
    private NwHero m_currentHero;   //当前装备武将
    /// <summary>
    /// The selected item. ClearSelectItem sets it to null, and OnClickItem,
    /// ShowWearingEquipItemInfo and the refresh methods set it again, often re-read from
    /// playerEquip by uuid so the data is current.
    /// </summary>
    private EquipItem m_currentEquipItem;   //当前选中的装备
    /// <summary>
    /// InitUIData resets this to false at its end. A caller opening the screen from the order
    /// screen must therefore set it after InitUIData and before ShowEquipmentByType.
    /// </summary>
    public bool IsFromOrder = false;    //是否从出阵界面打开装备界面
    /// <summary>
    /// Changed only in ShowEquip, after CheckIsErrorType accepted the type.
    /// ShowEquipmentByCurrentType reuses it to reopen the same slot.
    /// </summary>
    private Global.HeroEquipList m_currentEquipmentType;    //当前显示装备的种类
    private float m_initialPanelPositionX;  //装备背包起始位置

    //强化
    private bool m_isServerSendStrengthenInfo = false;  //服务器是否发送强化信息
    /// <summary>
    /// Set by ShowStrengthenItemAnimaion three seconds after the strengthen animation starts.
    /// </summary>
    private bool m_isStrengthenAnimationFinished = false;   //强化动画播放完毕
    /// <summary>
    /// Set when a strengthen reply is marked automatic. On its own it makes Update refresh without
    /// the strengthen panel animation. OnBtnClose, InitUIData and the refresh itself clear it.
    /// </summary>
    private bool m_isAutoStrengthenAfterRefine;   //是否自动验收，精炼时
    /// <summary>
    /// The strengthen materials currently ticked, at most six. OnClickMaterialItem enforces the
    /// limit and ReloadSelectMaterial rebuilds the list from the card markers.
    /// </summary>
    private List<EquipItem> m_selectedMaterials = new List<EquipItem>();    //选中的强化材料

    //精炼倒计时
    private int m_totalRefineTime = -1;
    private int m_remainRefineTime = -1;

    #region 经验条动画
    /// <summary>
    /// True while UpdateSliderAnim is walking through m_needExpList.
    /// </summary>
    bool isPlayExpSliderAnimation = false;
    /// <summary>
    /// Progress through the current list entry, from 0 to 1, one second per entry.
    /// </summary>
    float curMoveTime = 0f;
    private UILabel m_lbExpForAni;
    private UISlider m_expSliderForAni;
    /// <summary>
    /// The score and main value label fields are shared with the reset number animation.
    /// StartRecastNumAim overwrites them, so the two animations cannot run at the same time on
    /// different labels.
    /// </summary>
    private UILabel m_lbScore;
    private UILabel m_lbMainPropValue;
    private UILabel m_lbLevel;
    /// <summary>
    /// Queue of experience needs, one entry per level passed. UpdateSliderAnim removes the head
    /// each second.
    /// </summary>
    private List<int> m_needExpList = new List<int>();
    /// <summary>
    /// Preview items in step with m_needExpList. The head supplies the score and main value shown
    /// at the end of each second.
    /// </summary>
    private List<EquipItem> m_dummyStengthenEquipItems = new List<EquipItem>();
    #endregion

    //复位
    private bool m_isRecastBack;
    /// <summary>
    /// While true, UpdateRecastNumAim moves the labels from m_dummyCurrentItem towards
    /// m_dummyRecastItem.
    /// </summary>
    private bool m_isPlayRecastAnimation;
    /// <summary>
    /// Elapsed time of the reset number animation, in seconds. It is also the blend factor, since
    /// the animation lasts m_recastAnimaionMaxTime.
    /// </summary>
    private float m_recastAnimaionTime;
    /// <summary>
    /// The item after the reset, taken from playerEquip in CloseReforge.
    /// </summary>
    private EquipItem m_dummyRecastItem;
    /// <summary>
    /// Copy of the item before the reset. UpdateRecastNumAim does nothing while it is null.
    /// </summary>
    private EquipItem m_dummyCurrentItem;
    private UILabel m_lbStrengthenMaxNum;
    private UILabel m_lbLimitLv;

    //tutorial
    public GameObject equipItemTutorial;
    public GameObject equipItemTutorialArrow;
    public GameObject equipConfirmTutorial;
    public GameObject equipConfirmTutorialArrow;
    public GameObject equipCloseTutorial;
    public GameObject equipCloseTutorialArrow;
    public GameObject equipEnhance;
    public GameObject equipEnhanceArrow;
    public GameObject equipEnhanceConfirm;
    public GameObject equipEnhanceConfirmArrow;
    public GameObject equipEnhanceAutoSel;
    public GameObject equipEnhanceAutoSelArrow;
    /// <summary>
    /// The tutorial arrow currently shown. ShowNxtMeterialSelected destroys it before creating the
    /// next one.
    /// </summary>
    UITutorialArrow ta;
    /// <summary>
    /// Up to six material cards, in grid order, filled by ShowMaterials. curTutorialMaterialIdx is
    /// the next one to highlight.
    /// </summary>
    List<GameObject> EquipMaterialListTutorial = new List<GameObject>();
    int curTutorialMaterialIdx = 0;

    /// <summary>
    /// Runs before any other method, so Active is set as soon as the object exists.
    /// </summary>
    void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    void OnBtnClose()
    {
        // The strengthen view hides the type column, so closing brings it back before the screen
        // goes away.
        ShowCheckBox(true);
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_EQUIPMENT_ENHANCE, true);
        // Clears a pending automatic refresh, so Update does not redraw a screen that is closing.
        m_isAutoStrengthenAfterRefine = false;
        // Switches the info panel out of its refining state, which also stops the card's star from
        // blinking.
        HideRefiningEffect();

        // The hero panel below is refreshed only when it is active in the hierarchy, so a hidden
        // panel is left alone.
        if (UIHeroPanel.Active && UIHeroPanel.Active.gameObject.activeInHierarchy)
        {
            UIHeroPanel.Active.Refresh();
            UIHeroPanel.Active.EnableCamera(true);
        }

        // The tutorial moves on whether or not a tutorial is running. FeatureTutorial.DoNextStep
        // decides if the step applies.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.WeaponEquip, FeatureTutorial.Step.Step6);
    }

    /// <summary>
    /// 切换武将
    /// </summary>
    void OnSwitchHero()
    {
        // Opens the hero picker with the list of heroes. Which hero is shown next depends on that
        // screen calling back.
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_SelectionHeroOrArmy, false, true);
        UISelectionHeroOrArmy.Active.ShowHeroList();
    }

    #region InitUIData
    /// <summary>
    /// Resets the screen to an empty state: tutorial arrows hidden, no type ticked, bag counter
    /// updated, no selection and no popups. ShowEquipmentByType must be called afterwards to list
    /// anything.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        //tutorial
        RecoverTutorialDatas();

        //复选框
        InitEquipmentCheckBox();
        //背包刷新
        RefreshEquipBag();

        //精炼
        WalnutUiStructure PropertyStruc = Obj_Property_Refine.GetComponent<WalnutUiStructure>();
        // The countdown label is cached here once. Later refine paths write to it without looking
        // it up again.
        m_lbRefineTime = PropertyStruc.GetObj<UILabel>("refineTime");

        // Clears the selection markers and sets m_currentEquipItem to null, so no stale item
        // carries over from the last time the screen was open.
        ClearSelectItem();
        SetEquipPropertyInfoActive(false);
        // With a null item and false, the comparison and warning are both hidden before any item
        // exists to compare.
        ShowContrastInfoOrAlertInfo(null, false);

        ResetRefineUI();

        // Rewinds the reset animations and hides the reset popup, then hides both reset buttons.
        ResetRecastUI();
        HideRecastBtn();

        // False shows the cost button and hides the refine button in the strengthen view.
        ShowRefineBtnAfterStrengthen(false);

        m_isAutoStrengthenAfterRefine = false;

        // Leaving it false here means a later caller must opt in to the order-screen behaviour.
        IsFromOrder = false;
    }
    #endregion

    #region ShowEquipment

    /// <summary>
    /// 刷新装备栏上方装备信息
    /// </summary>
    public void RefreshEquipBag()
    {
        // Shown as "items owned/bag size".
        Lb_EquipSize.text = LobbyNetworkManager.playerEquip.GetEquipList().Count + "/" +
            LobbyNetworkManager.playerMisc.GetEquipSize();
    }

    /// <summary>
    /// 初始化背包列表
    /// </summary>
    private void InitEquipBag()
    {
        //装备格子
        int count = LobbyNetworkManager.playerMisc.GetEquipSize();
        // Existing children of the bag grid are collected first so they are reused. Those still
        // unused after the loop are passed to UnActiveUnuseItem.
        List<GameObject> canUseItems = UITools.GetCanUseItemList(Grid_Bag.gameObject);
        // One slot per unit of bag size. A size of 0 lays out no slots.
        for (int i = 0; i < count; ++i)
        {
            GameObject go = UITools.GetNewItemObj(canUseItems, Grid_Bag.gameObject, Obj_BagFirst);
            // The index is padded to two digits, so slot 7 is named "Bag_07" and slot 123 is named
            // "Bag_123".
            go.name = "Bag_" + i.ToString("00");
        }
        UITools.UnActiveUnuseItem(canUseItems);
        // Asks the grid to lay out its children again, and then the scroll view returns to its
        // start.
        Grid_Bag.repositionNow = true;
        NGUITools.FindInParents<UIDraggablePanel>(Grid_Bag.gameObject).ResetPosition();
    }

    /// <summary>
    /// 复选框状态初始化
    /// </summary>
    private void InitEquipmentCheckBox()
    {
        // All five boxes are cleared so that ShowEquipmentByType can tick exactly one.
        Cb_Weapon.isChecked = false;    //武器
        Cb_Armor.isChecked = false;     //护甲
        Cb_Horn.isChecked = false;      //号角
        Cb_Flag.isChecked = false;      //军旗
        Cb_Ornaments.isChecked = false; //饰品
    }

    /// <summary>
    /// 显示当前武将的装备
    /// </summary>
    /// <param name="currentHero"></param>
    public void ShowEquipmentByCurrentType(NwHero currentHero)
    {
        // Reopens whatever slot was last shown, for the given hero.
        ShowEquipmentByType(m_currentEquipmentType, currentHero);
    }

    /// <summary>
    /// 显示指定类别的装备
    /// </summary>
    /// <param name="type"></param>
    public void ShowEquipmentByType(Global.HeroEquipList type, NwHero currentHero)
    {
        // The hero is stored first because every helper below reads m_currentHero.
        m_currentHero = currentHero;
        //出战进入就不用隐藏和显示这两个按钮了
        HideOrShowWearAndUnWearButton();
        //显示复选框
        ShowCheckBox(true);
        //显示武将以及切换按钮
        ShowHeroIcon(!IsFromOrder);

        //左边类型栏，复选框位置选中
        switch (type)
        {
            case Global.HeroEquipList.Weapon:
                Cb_Weapon.isChecked = true;
                break;
            case Global.HeroEquipList.Armor:
                Cb_Armor.isChecked = true;
                break;
            case Global.HeroEquipList.Horn:
                Cb_Horn.isChecked = true;
                break;
            case Global.HeroEquipList.Flag:
                Cb_Flag.isChecked = true;
                break;
            case Global.HeroEquipList.Ornaments:
                Cb_Ornaments.isChecked = true;
                break;
            default:
                // An unknown type ticks no box. It is still passed on, and ShowEquip rejects it
                // through CheckIsErrorType.
                Debug.LogError("error type");
                break;
        }

        // The enum name is passed as text, the same form a type button sends. ShowEquip parses it
        // back with Enum.Parse.
        OnChooseEquipment(type.ToString());

        // Updates the "new" count next to each type after the list was drawn.
        RefreshEquipCheckStateOfNew();
    }

    /// <summary>
    /// 显示武将以及切换按钮
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowHeroIcon(bool isShow = true)
    {
        // When shown, the portrait is updated only if a hero is set, so a null hero keeps the
        // previous picture.
        if (isShow)
        {
            ShowSwitchHero(true);
            if (m_currentHero != null)
            {
                GlobalFunction.ChangeSpriteAtlas(Sp_HeroIcon, m_currentHero.PortraitId);
            }
        }
        else
        {
            ShowSwitchHero(false);
        }
    }

    /// <summary>
    /// 显示武将左下角切换按钮
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowSwitchHero(bool isShow)
    {
        // IsFromOrder wins over the argument, so callers that pass true still get a hidden
        // portrait on the order screen.
        if (IsFromOrder)
        {
            Obj_Hero.SetActive(false);
        }
        else
        {
            Obj_Hero.SetActive(isShow);
        }
    }

    /// <summary>
    /// 如果从出阵界面打开装备界面显示按钮中规定的按钮
    /// </summary>
    private void HideOrShowWearAndUnWearButton()
    {
        // The same WalnutUiStructure keys are used by SetUnEquipmentShow, so the two methods must
        // agree on "btnEquip" and "btnUnEquip".
        WalnutUiStructure NormalStruc = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject btnEquip = NormalStruc.GetObj<GameObject>("btnEquip");
        GameObject btnUnEquip = NormalStruc.GetObj<GameObject>("btnUnEquip");
        if (IsFromOrder)
        {
            btnEquip.SetActive(false);
            btnUnEquip.SetActive(false);
            return;
        }

        // Only the wear button is turned on. Whether unequip replaces it is decided later by
        // SetUnEquipmentShow once an item is selected.
        btnEquip.SetActive(true);
    }

    /// <summary>
    /// 扩充背包
    /// </summary>
    private void ExpansionBag()
    {
        // The shop entry for a bag pack is looked up. Only a positive id opens the purchase
        // window, so 0 or a negative id does nothing.
        int equipID = GlobalFunction.GetEquipPackIdInShop();
        // One pack is offered.
        int count = 1;
        if (equipID > 0)
        {
            GlobalFunction.GetUIManager().SetUIActive(equipID, count, UIInfo.UI_TYPE_SECOND, false, true);
        }
    }

    /// <summary>
    /// 点击装备类别大按钮
    /// </summary>
    /// <param name="param">装备类别名称，宏类型名称。词当Btn的Param</param>
    private void OnChooseEquipment(string param)
    {
        //是否retrun由点击装备分解按钮决定
        //特判装备分解按钮执行时会调用此方法，而不return
        if (param.Contains("|"))
        {
            // For a parameter such as "Weapon|isDecompose", only "Weapon" is parsed. Any text
            // after "|" only switches on decompose mode.
            ShowEquip(param.Split('|')[0], true);
        }
        else
        {
            // A plain type name opens that slot normally.
            ShowEquip(param);
        }
    }

    /// <summary>
    /// 显示装备信息以及列表
    /// </summary>
    /// <param name="param"></param>
    private void ShowEquip(string param, bool isDecompose = false)
    {
        // Empty text logs and stops before Enum.Parse, which would throw on it.
        if (string.IsNullOrEmpty(param))
        {
            Debug.LogError("error param");
            return;
        }
        // The parameter must be the exact name of a Global.HeroEquipList value. Enum.Parse throws
        // on any other text.
        Global.HeroEquipList type = (Global.HeroEquipList)System.Enum.Parse(typeof(Global.HeroEquipList), param);
        // A value outside the five slots stops here, before the stored type or the view changes.
        if (CheckIsErrorType(type))
        {
            return;
        }
        // The type is stored only after validation, so ShowEquipmentByCurrentType never reuses an
        // invalid one.
        m_currentEquipmentType = type;

        //删除卡片
        if (isDecompose)
        {
            // The card is found by m_currentEquipItem's uuid, so this must run before
            // ClearSelectItem clears it.
            GameObject selectItem = GetCurrentSelectItem();
            // Destroy takes effect at the end of the frame. ShowEquipItemsByType then only lays
            // out the grid again instead of rebuilding it.
            UnityEngine.Object.Destroy(selectItem);
        }

        // From here the screen is put into its "nothing selected" state. ShowWearingEquipItemInfo
        // may select an item again at the end.
        ClearSelectItem();
        HideRecastBtn();
        SetEquipPropertyInfoActive(false);
        // The sale block stays hidden until an item is clicked, when RefreshEquipBtnAbout shows
        // it.
        SetSaleShow(false);
        // Leaves the strengthen view and clears any ticked materials, so switching slots always
        // returns to the normal panel.
        ShowStrengthen(false);
        ShowContrastInfoOrAlertInfo(null, false);

        // With nothing selected, the buttons are set to their neutral state: wear disabled,
        // unequip hidden, decompose hidden.
        InitEquipBtnAbout();
        // The top rank block is reset to the white colour until an item is shown.
        InitTopItemRank();
        HideTopRefineStarInNoraml();

        // Passes isSort true, so the list is rebuilt unless this is the decompose path.
        ShowEquipItemsByType(type,true,isDecompose);
    }

    /// <summary>
    /// 隐藏普通界面装备精炼信息
    /// </summary>
    private void HideTopRefineStarInNoraml()
    {
        // Hides the star on the normal panel. RefreshRefineStarInNoraml shows it again when a
        // refined item is selected.
        WalnutUiStructure NormalStruc = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject refineStarObj = NormalStruc.GetObj<GameObject>("star");
        refineStarObj.SetActive(false);
    }

    /// <summary>
    /// 初始化精炼等级的底色
    /// </summary>
    private void InitTopItemRank()
    {
        WalnutUiStructure TopItemStruc = Obj_TopItem.GetComponent<WalnutUiStructure>();
        UISprite spRank = TopItemStruc.GetObj<UISprite>("rank");
        // White is used as the neutral colour while no item is selected.
        spRank.color = GetEquipColorByRank((int)Global.EquipmentRank.White);
    }

    /// <summary>
    /// 判断选择的类型，没问题，就显示指定类别的装备
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isSort"></param>
    private void ShowEquipItemsByType(Global.HeroEquipList type, bool isSort = true,bool isDecompose=false)
    {
        //装备列表排序
        if (isSort)
        {
            // The list is only fetched and shown when isSort is true. With false, the cards stay
            // as they are and only the selection is updated.
            List<EquipItem> equips = new List<EquipItem>();

            // From the order screen every item of the type is listed. Otherwise only items this
            // hero can wear are listed.
            if (IsFromOrder)
            {
                //出战
                equips = m_currentHero.GetEquipsItemByType(type, LobbyNetworkManager.playerEquip);
            }
            else
            {
                // Items the hero cannot wear are not listed off the order screen.
                equips = m_currentHero.GetCanWearEquipsItemByType(type, LobbyNetworkManager.playerEquip);
            }
            // After a decompose, only the grid is laid out again, because the card was already
            // destroyed. The other cards stay as they are.
            if (isDecompose)
            {
                Grid_Item.repositionNow = true;
            }
            else
            {
                // Cards are reused or created for each item, and surplus cards are deactivated.
                ShowEquipItems(equips);
                // Scrolls the bag back to where it first was, so a new list starts at the top.
                ResetGridPanelPosition();
            }
        }

        // isSort chooses how the selection is redrawn: SetSelectItem only moves the marker, while
        // the other path also updates the worn markers.
        ShowWearingEquipItemInfo(type, isSort);
    }

    /// <summary>
    /// 复位装备背包的位置
    /// </summary>
    private void ResetGridPanelPosition()
    {
        // The clip range of the bag's parent UIPanel holds the scroll position.
        UIPanel panel = Grid_Item.transform.parent.GetComponent<UIPanel>();
        // The first call stores the clip X, using 0 to mean "not stored yet". Later calls scroll
        // the bag back to that stored X.
        if (m_initialPanelPositionX == 0)
        {
            // A clip X that is exactly 0 cannot be told apart from "not stored", so in that case
            // it is simply read again.
            m_initialPanelPositionX = panel.clipRange.x;
        }
        else
        {
            if (panel.clipRange.x != m_initialPanelPositionX)
            {
                // Only X is replaced. Y, width and height keep their current values.
                panel.clipRange = new Vector4(m_initialPanelPositionX, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w);
            }
        }
    }

    /// <summary>
    /// 显示穿戴信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isSort"></param>
    private void ShowWearingEquipItemInfo(Global.HeroEquipList type, bool isSort)
    {
        //得到英雄穿戴中的装备
        EquipItem eq = m_currentHero.GetEquipItemByType(type);
        // Nothing was worn and nothing was selected, so nothing is shown.
        if (eq == null && m_currentEquipItem == null)
        {
            // Returning here leaves the info panel hidden, as ShowEquip left it.
            return;
        }
        //检查当前是否正在穿戴
        if (eq == null)
        {
            // With nothing worn, the earlier selection is kept but re-read from playerEquip by
            // uuid so its data is current.
            m_currentEquipItem = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(m_currentEquipItem.equipUuid);
        }
        else
        {
            // An item worn in this slot always wins over the earlier selection.
            m_currentEquipItem = eq;
        }

        // The card for the chosen item is found by uuid in Grid_Item. go is null when no card
        // carries that uuid.
        GameObject go = null;
        if (isSort)
        {
            //选中
            go = SetSelectItem();
        }
        else
        {
            // Used after wear or unwear, where the worn markers may have changed without the list
            // being rebuilt.
            go = SetSelectItemEquipmentingOrNot();
        }
        //显示选中物件信息
        OnClickItem(go);
    }

    /// <summary>
    /// Walks every card, marks only the one whose uuid matches m_currentEquipItem as selected and
    /// sets its worn marker. Every other card has its worn marker switched off, because
    /// isEquipmenting stays false for them. Returns the selected card, or null when none matches.
    /// </summary>
    private GameObject SetSelectItemEquipmentingOrNot()
    {
        GameObject selectItem = null; ;
        for (int i = 0; i < Grid_Item.transform.childCount; ++i)
        {
            GameObject go = Grid_Item.transform.GetChild(i).gameObject;
            // Cards are named "Item_<uuid>". The uuid is read back from the name, so it must not
            // contain "_".
            if (go.name.Contains("_"))
            {
                string[] p = go.name.Split('_');
                // For the name "Item_abc", p[1] is "abc".
                string uuid = p[1];
                bool isEquipmenting = false;
                WalnutUiStructure structure = null;
                if (uuid == m_currentEquipItem.equipUuid)
                {
                    // SetItemSelected returns the card's WalnutUiStructure, which is reused below
                    // for the worn marker.
                    structure = SetItemSelected(go, true);
                    if (IsFromOrder)
                    {
                        isEquipmenting = GlobalFunction.IsEquipmenting(uuid);
                    }
                    else
                    {
                        isEquipmenting = m_currentHero.CheckHeroHaveEquip(uuid);
                    }
                    selectItem = go;
                }
                else
                {
                    structure = SetItemSelected(go, false);
                }
                GameObject Obj_isEquiping = structure.GetObj<GameObject>("equip");
                Obj_isEquiping.SetActive(isEquipmenting);
            }
        }
        // Null when the selected item has no card in the grid.
        return selectItem;
    }

    /// <summary>
    /// 检查是否规定的装备类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static bool CheckIsErrorType(Global.HeroEquipList type)
    {
        // Returns true for anything other than the five slot types, and logs it. Callers stop on
        // true.
        bool isError = false;
        switch (type)
        {
            case Global.HeroEquipList.Weapon:
            case Global.HeroEquipList.Armor:
            case Global.HeroEquipList.Horn:
            case Global.HeroEquipList.Flag:
            case Global.HeroEquipList.Ornaments:
                break;
            default:
                Debug.LogError("error type");
                isError = true;
                break;
        }
        return isError;
    }

    /// <summary>
    /// 显示装备列表中所有装备
    /// </summary>
    /// <param name="equips"></param>
    private void ShowEquipItems(List<EquipItem> equips)
    {
        // Existing children are collected so they can be reused before new cards are made from
        // Obj_ItemFirst.
        List<GameObject> canUseItems = UITools.GetCanUseItemList(Grid_Item.gameObject);
        // Cards are filled in list order, so the bag shows the items in the order the hero methods
        // returned them.
        for (int i = 0; i < equips.Count; ++i)
        {
            EquipItem eq = equips[i];
            GameObject go = UITools.GetNewItemObj(canUseItems, Grid_Item.gameObject, Obj_ItemFirst);
            // The uuid in the name is the only link from a card back to its item. Every lookup
            // splits on "_".
            go.name = "Item_" + eq.equipUuid;
            // Assigning, not adding, the handler means a reused card never calls OnClickItem
            // twice.
            UIEventListener.Get(go).onClick = OnClickItem;

            //显示物体状态
            WalnutUiStructure Structure = go.GetComponent<WalnutUiStructure>();
            //精炼
            GameObject star = Structure.GetObj<GameObject>("star");
            // The star shows the refine count only when at least one refine was done. For example,
            // refineTime 2 shows the star with "2".
            if (eq.refineTime > 0)
            {
                star.SetActive(true);
                UILabel lbRefineNum = Structure.GetObj<UILabel>("refineNum");
                lbRefineNum.text = eq.refineTime.ToString();
            }
            else
            {
                star.SetActive(false);
            }

            // The "new" marker follows the item's own flag. OnClickItem clears both the marker and
            // the flag.
            SetItemNew(go, eq.IsNew());

            //精炼中
            bool isStrengthen = eq.refining > 0 ? true : false;
            // The refining marker is on while refining is above 0, meaning a refine is running.
            GameObject Obj_isStrengthen = Structure.GetObj<GameObject>("refine");
            Obj_isStrengthen.SetActive(isStrengthen);

            //已装备
            bool isEquipmenting = false;
            // The worn marker uses GlobalFunction.IsEquipmenting on the order screen. Elsewhere
            // only this hero's own equipment counts.
            if (IsFromOrder)
            {
                isEquipmenting = GlobalFunction.IsEquipmenting(eq.equipUuid);
            }
            else
            {
                isEquipmenting = m_currentHero.CheckHeroHaveEquip(eq.equipUuid);
            }
            GameObject Obj_isEquiping = Structure.GetObj<GameObject>("equip");
            Obj_isEquiping.SetActive(isEquipmenting);

            //图标
            UISprite spItemIcon = Structure.GetObj<UISprite>("itemIcon");
            VelbeRio.Table.Tab_Item tItem = VelbeRio.Table.TableManager.GetItemByID(eq.id);
            // The icon sprite comes from the item table by item id, through its HaveIcon field.
            GlobalFunction.ChangeSpriteAtlas(spItemIcon, tItem.HaveIcon);

            //精炼等级色块
            UISprite spRank = Structure.GetObj<UISprite>("rank");
            // The rank colour block uses the item's rank through GetEquipColorByRank.
            SetSpriteColorByRank(eq,spRank);

            //是否可以穿戴
            GameObject Obj_isLock = Structure.GetObj<GameObject>("lock");
            // The lock means the hero's unit type fits but the hero level is too low. The cross
            // means the unit type does not fit. Neither is shown on the order screen.
            if (m_currentHero.IsHeroUnitCanWearEquipment(eq) && m_currentHero.GetHeroLevel() < eq.limitLv && !IsFromOrder)
            {
                Obj_isLock.SetActive(true);
            }
            else
            {
                Obj_isLock.SetActive(false);
            }

            GameObject Obj_isCanEquip = Structure.GetObj<GameObject>("cross");
            // Shown when the hero's unit cannot use the item. The lock above is for the level
            // only, so at most one of the two can be on.
            if (!m_currentHero.IsHeroUnitCanWearEquipment(eq) && !IsFromOrder)
            {
                Obj_isCanEquip.SetActive(true);
            }
            else
            {
                Obj_isCanEquip.SetActive(false);
            }

            // Every card's tutorial marker is hidden first. Only the matching card is remembered
            // as the tutorial target.
            GameObject tutorial = Structure.GetObj<GameObject>("tutorial");
            tutorial.SetActive(false);
            // The card for this item id becomes the tutorial's target.
            if (eq.id == 59343)
            {
                equipItemTutorial = go;
                equipItemTutorialArrow = tutorial;
            }
        }
        // Cards left unused from an earlier, longer list are deactivated, not destroyed.
        UITools.UnActiveUnuseItem(canUseItems);
        Grid_Item.repositionNow = true;
        // The scroll view is reset so the first card is visible.
        NGUITools.FindInParents<UIDraggablePanel>(Grid_Item.gameObject).ResetPosition();
    }

    /// <summary>
    /// 显示装备按钮
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="isShow"></param>
    private void SetEquipmentBtnShow(EquipItem eq, bool isShow = true)
    {
        // With no hero, neither wear button is touched.
        if (m_currentHero == null)
        {
            return;
        }
        // "enableEquip" and "disableEquip" are two versions of the same button, and exactly one of
        // them is active after this method.
        WalnutUiStructure NormalStruc = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject enableEquipGO = NormalStruc.GetObj<GameObject>("enableEquip");
        GameObject disableEquipGO = NormalStruc.GetObj<GameObject>("disableEquip");

        //是否显示
        if (!isShow)
        {
            enableEquipGO.SetActive(false);
            disableEquipGO.SetActive(true);
            return;
        }
        // Both unit and level must fit. For example, a level 20 hero and an item limited to level
        // 25 get the disabled button.
        if (!m_currentHero.IsHeroUnitCanWearEquipment(eq) || m_currentHero.GetHeroLevel() < eq.limitLv)
        {
            enableEquipGO.SetActive(false);
            disableEquipGO.SetActive(true);
        }
        else
        {
            enableEquipGO.SetActive(true);
            disableEquipGO.SetActive(false);
        }
    }

    /// <summary>
    /// 显示装备信息以及装备专属的按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnClickItem(GameObject go)
    {
        //选中的物体处理
        ClearSelectItem();
        // The refine button, star row and white-item alert are restored to defaults before
        // CheckIsShowRefineOrRecast decides for this item.
        ResetNoNeedRefineUI();
        // The marker is set on the clicked card right after every card was cleared, so only one
        // card stays marked.
        SetItemSelected(go, true);
        // The card's "new" marker goes off at once, before the server is told.
        SetItemNew(go, false);

        //装备信息界面
        SetEquipPropertyInfoActive(true);

        // The name is split before the check. A name without "_" gives one part, and the check
        // below returns before that part is used.
        string[] p = go.name.Split('_');

        if (!go.name.Contains("_"))
        {
            Debug.LogError("wrong item name");
            return;
        }

        // For "Item_abc", the uuid is "abc".
        string uuid = p[1];

        //装备实例
        EquipItem eq = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(uuid);
        // The "new" flag is cleared locally and on the server as soon as the item is selected.
        eq.SetNotNew();
        // Stored before ShowEquipmentInfo, because the refine helpers it calls read
        // m_currentEquipItem.
        m_currentEquipItem = eq;
        NetworkEquip.SendEquipNotNew(eq.equipUuid);

        // Fills every part of the info panel and may send an automatic strengthen request.
        ShowEquipmentInfo(eq);

        // Runs after SetNotNew, so the type counter already counts this item as seen.
        RefreshEquipCheckStateOfNew();

        // Decides between the refine button, the reset button and the white-item alert.
        CheckIsShowRefineOrRecast(eq);

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.WeaponEquip, FeatureTutorial.Step.Step4);
    }

    /// <summary>
    /// 检查是否显示复位按钮或精炼按钮
    /// </summary>
    /// <param name="eq"></param>
    private void CheckIsShowRefineOrRecast(EquipItem eq)
    {
        // Works on Obj_Property_Refine, whose parts ResetNoNeedRefineUI turned on just before.
        Debug.Log("CheckIsShowRefineOrRecast");
        WalnutUiStructure PropertyStruc = Obj_Property_Refine.GetComponent<WalnutUiStructure>();
        GameObject btnRecast = PropertyStruc.GetObj<GameObject>("btnRecast");
        GameObject btnRecastDisable = PropertyStruc.GetObj<GameObject>("btnRecastDisable");

        //白装和可以复位的装备不显示精炼
        if (eq.IsWhiteEquip() || eq.IsCanRecast())
        {
            // White items get the alert and no reset button. Items that can be reset get the
            // active reset button.
            if (eq.IsWhiteEquip())
            {
                GameObject objAlert = PropertyStruc.GetObj<GameObject>("objAlert");
                objAlert.SetActive(true);
                btnRecast.SetActive(false);
            }
            else
            {
                btnRecast.SetActive(true);
            }

            // In both cases refine is hidden and the disabled reset button is not needed.
            btnRecastDisable.SetActive(false);
            GameObject btnRefine = PropertyStruc.GetObj<GameObject>("btnRefine");
            btnRefine.SetActive(false);
            GameObject refineStarObj = PropertyStruc.GetObj<GameObject>("refineStarObj");
            refineStarObj.SetActive(false);
        }
        else
        {
            // For other items, the disabled reset button is shown until IsReachMaxNeedLevel holds.
            if (eq.IsReachMaxNeedLevel())
            {
                // At the needed level nothing is shown for reset, because the active button stays
                // hidden below too.
                btnRecastDisable.SetActive(false);
            }
            else
            {
                btnRecastDisable.SetActive(true);
            }
            // The active reset button is used only for items that can be reset.
            btnRecast.SetActive(false);
        }
    }

    /// <summary>
    /// 是否是新装备
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    private static void SetItemNew(GameObject go, bool isActive)
    {
        // The marker is the card's "new" child object, found through its WalnutUiStructure.
        WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
        GameObject Obj_New = structure.GetObj<GameObject>("new");
        Obj_New.SetActive(isActive);
    }

    /// <summary>
    /// 刷新左侧复选框的new状态
    /// </summary>
    private void RefreshEquipCheckStateOfNew()
    {
        // Looks up the five markers and five count labels of the type column.
        WalnutUiStructure CheckBoxStruc = Obj_CheckBox.GetComponent<WalnutUiStructure>();
        GameObject Obj_WeaponNew = CheckBoxStruc.GetObj<GameObject>("weaponNew");
        GameObject Obj_ArmorNew = CheckBoxStruc.GetObj<GameObject>("armorNew");
        GameObject Obj_HornNew = CheckBoxStruc.GetObj<GameObject>("hornNew");
        GameObject Obj_FlagNew = CheckBoxStruc.GetObj<GameObject>("flagNew");
        GameObject Obj_OrnamentsNew = CheckBoxStruc.GetObj<GameObject>("ornamentsNew");

        UILabel lbWeaoponNewNum = CheckBoxStruc.GetObj<UILabel>("weaponNewNum");
        UILabel lbArmorNewNum = CheckBoxStruc.GetObj<UILabel>("armorNewNum");
        UILabel lbHornNewNum = CheckBoxStruc.GetObj<UILabel>("hornNewNum");
        UILabel lbFlagNewNum = CheckBoxStruc.GetObj<UILabel>("flagNewNum");
        UILabel lbOrnamentsNewNum = CheckBoxStruc.GetObj<UILabel>("ornamentsNewNum");

        // Every enum value is visited. Values outside the five slots are counted but nothing is
        // shown for them.
        foreach (Global.HeroEquipList type in System.Enum.GetValues(typeof(Global.HeroEquipList)))
        {
            // Counts use the list of items this hero can wear of each type.
            List<EquipItem> equips = m_currentHero.GetCanWearEquipsItemByType(type, LobbyNetworkManager.playerEquip);
            int newCount = 0;
            // For example, two new weapons show the weapon marker with "2".
            equips.ForEach((EquipItem i) => 
            {
                if (i.IsNew())
                {
                    newCount++;
                }
            });
            switch (type)
            {
                case Global.HeroEquipList.Weapon:
                    SetNewStateNum(Obj_WeaponNew, lbWeaoponNewNum, newCount);
                    break;
                case Global.HeroEquipList.Armor:
                    SetNewStateNum(Obj_ArmorNew, lbArmorNewNum, newCount);
                    break;
                case Global.HeroEquipList.Horn:
                    SetNewStateNum(Obj_HornNew, lbHornNewNum, newCount);
                    break;
                case Global.HeroEquipList.Flag:
                    SetNewStateNum(Obj_FlagNew, lbFlagNewNum, newCount);
                    break;
                case Global.HeroEquipList.Ornaments:
                    SetNewStateNum(Obj_OrnamentsNew, lbOrnamentsNewNum, newCount);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 设置NEW标记以及数量
    /// </summary>
    /// <param name="objNew"></param>
    /// <param name="objNewNum"></param>
    /// <param name="newCount"></param>
    private static void SetNewStateNum(GameObject objNew, UILabel objNewNum, int newCount)
    {
        // The count is written even when it is 0. Only the marker object is hidden then.
        objNew.SetActive(newCount > 0);
        objNewNum.text = newCount.ToString();
    }

    /// <summary>
    /// 显示装备信息
    /// </summary>
    /// <param name="eq"></param>
    private void ShowEquipmentInfo(EquipItem eq)
    {
        // Shows everything about one item: buttons, top block, experience bar, properties,
        // comparison, needs, score, stars, decompose yield, and the refining state.
        VelbeRio.Table.Tab_Item tItem = VelbeRio.Table.TableManager.GetItemByID(eq.id);
        //显示装备状态
        m_currentEquipItem = eq;
        //回复根据精炼完成时的次数进行了强化的部分
        //当未强化完成，且未到达强化上限时，自动进行强化
        //必须是不满级的
        if (m_currentEquipItem.CheckRemainExpCanStrengthen())
        {
            // An item at its overall strengthen maximum is never sent for an automatic strengthen.
            if (!m_currentEquipItem.IsReachStrengthenMaxTimes())
            {
                // An empty material list is sent with the automatic flag, so only experience the
                // item already holds is used.
                SendStrengthenEquipmentMsgToServer(m_currentEquipItem, new List<EquipItem>(), true);
            }
        }

        // Wear, unequip, decompose and sale are set from this item's state.
        RefreshEquipBtnAbout(eq);

        WalnutUiStructure TopItemStruc = Obj_TopItem.GetComponent<WalnutUiStructure>();
        //物品图标
        UISprite spIcon = TopItemStruc.GetObj<UISprite>("icon");
        // The top icon uses the same table lookup as the card.
        GlobalFunction.ChangeSpriteAtlas(spIcon, tItem.HaveIcon);

        //精炼等级
        UISprite spRank = TopItemStruc.GetObj<UISprite>("rank");
        // The colour block and the name below share the rank colour.
        SetSpriteColorByRank(eq, spRank);

        //名称
        UILabel lbName = TopItemStruc.GetObj<UILabel>("name");
        lbName.text = Global.GetString(tItem.Name);
        // The name text takes the rank colour from GetEquipColorByRank.
        SetNameColorByRank(eq, lbName);

        //精炼星级
        RefreshRefineStarInNoraml();

        //经验条
        WalnutUiStructure ExperienceStruc = Obj_Experience.GetComponent<WalnutUiStructure>();
        // The bar and level label come from the item's experience and strengthen counts.
        ShowStrengthenValue(eq, ExperienceStruc);

        //播放等级变化动画
        PlayExpAndLevelAnimation(ExperienceStruc);

        //属性
        WalnutUiStructure PropertyStruc = Obj_Properties.GetComponent<WalnutUiStructure>();
        // true adds the maximum-value preview below the main value.
        ShowMainPropertyInfo(eq, PropertyStruc, true);

        ShowExtraPropertyInfo(eq, PropertyStruc);

        UILabel lbRecast = PropertyStruc.GetObj<UILabel>("lbRecast");
        // The reset count label is gold while resets remain and grey at 0.
        ShowRecastInfo(eq, lbRecast);

        // The comparison shows how the hero's four totals change if this item is worn.
        ShowContrastInfoOrAlertInfo(eq);

        // The skill row is hidden when the item has no skill in the table.
        ShowSkillInfo(eq, PropertyStruc);

        // The property grid is laid out again because rows may have been hidden or shown.
        RefreshPropertyGrid(PropertyStruc);

        GameObject needUnitObj = PropertyStruc.GetObj<GameObject>("needUnit");
        // Weapons and accessories show one text line. Body armour shows one of three icons.
        UpdateNeedUnitInfoByType(needUnitObj, eq.id);

        UILabel lbNeedLv = PropertyStruc.GetObj<UILabel>("needLv");
        // The label's own text is the format string, and the level fills its placeholder.
        lbNeedLv.text = string.Format(LabelString.GetString(lbNeedLv), eq.limitLv);
        // The level is red when the hero is below it, except on the order screen.
        ChangeNeedLevelColor(eq, lbNeedLv);

        UILabel lbScore = PropertyStruc.GetObj<UILabel>("score");
        // The score label works the same way, with GetScore filling the placeholder.
        lbScore.text = string.Format(LabelString.GetString(lbScore), eq.GetScore());

        // Sets the three stars of Obj_Property_Refine from the refine count and stops any
        // blinking.
        ShowRefineStar(eq);

        // Writes the metal yield into the sale labels when decomposing yields metal first.
        ShowDecomposeInfo(eq);

        // While refining, the post-refine preview is shown and a countdown polls the command slot
        // five times a second.
        if (eq.refining > 0)
        {
            // The preview is the item as it will be after the running refine.
            EquipItem previewAfterRefine = GlobalFunction.GetEquipmentAfterRefine(m_currentEquipItem);
            if (previewAfterRefine == null)
            {
                Debug.LogError("GetEquipmentAfterRefine error");
                return;
            }
            // Switches the panel to the refining state with the preview properties.
            ShowRefiningEffect(previewAfterRefine);
            //物品已经进行精炼
            InvokeRepeating("UpdateRefineCountdown", 0f, 0.2f);
        }
        else
        {
            // Switches the panel back to normal and redraws the item's own properties.
            HideRefiningEffect();
        }
    }
    /// <summary>
    /// 显示装备分解出来的东西
    /// </summary>
    private void ShowDecomposeInfo(EquipItem eq)
    {
        // These starting lists are replaced by the out arguments of CreatEquipmentDecomposeDrop.
        List<int> resType = new List<int>();
        List<int> resNumList = new List<int>();
        List<int> itemId = new List<int>();
        List<int> itemNumList = new List<int>();
        // When ret is false, the sale labels keep their previous text.
        bool ret = GlobalFunction.CreatEquipmentDecomposeDrop(eq, out resType, out resNumList, out itemId, out itemNumList);
        if (ret)
        {
            WalnutUiStructure normalStructure = Obj_Normal.GetComponent<WalnutUiStructure>();
            UILabel lb = normalStructure.GetObj<UILabel>("saleNum");
            UILabel lb2 = normalStructure.GetObj<UILabel>("saleNum2");
            // Only the first resource entry is read, and only a METAL entry writes the labels.
            // Other types leave the text unchanged.
            if (resType.Count > 0)
            {
                PlayerRes.RES_TYPE resTp = (PlayerRes.RES_TYPE)resType[0];
                switch (resTp)
                {
                    case PlayerRes.RES_TYPE.NONE:
                        break;
                    case PlayerRes.RES_TYPE.GOLD:
                        break;
                    case PlayerRes.RES_TYPE.STONE:
                        break;
                    case PlayerRes.RES_TYPE.WOOD:
                        break;
                    case PlayerRes.RES_TYPE.METAL:
                        // The label's own text is the format string, and the amount fills it.
                        lb.text = string.Format(LabelString.GetString(lb), resNumList[0]);
                        lb2.text = string.Format(LabelString.GetString(lb), resNumList[0]);
                        break;
                    case PlayerRes.RES_TYPE.SOLDIER:
                        break;
                    case PlayerRes.RES_TYPE.EXP:
                        break;
                    case PlayerRes.RES_TYPE.LORD_EXP:
                        break;
                    case PlayerRes.RES_TYPE.COMMOND_POINT:
                        break;
                    case PlayerRes.RES_TYPE.TREASURE:
                        break;
                    case PlayerRes.RES_TYPE.SOUL_GEM:
                        break;
                    case PlayerRes.RES_TYPE.BUILD_CD:
                        break;
                    case PlayerRes.RES_TYPE.KNIGHT_RES:
                        break;
                    case PlayerRes.RES_TYPE.CATAPULT_RES:
                        break;
                    case PlayerRes.RES_TYPE.OTHER:
                        break;
                    case PlayerRes.RES_TYPE.RAID_AVALIBAL_GLOD:
                        break;
                    case PlayerRes.RES_TYPE.RAID_AVALIBAL_STONE:
                        break;
                    case PlayerRes.RES_TYPE.RAID_AVALIBAL_WOOD:
                        break;
                    case PlayerRes.RES_TYPE.RAID_AVALIBAL_METAL:
                        break;
                    case PlayerRes.RES_TYPE.HC:
                        break;
                    case PlayerRes.RES_TYPE.MAX_NUM:
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 显示复位次数信息
    /// </summary>
    /// <param name="propertyStructure"></param>
    /// <param name="eq"></param>
    public static void ShowRecastInfo(EquipItem eq,UILabel lbRecast)
    {
        // A missing label is skipped. The Unity object check is also false for a destroyed label.
        if (lbRecast)
        {
            // For example, recastTime 0 writes 0 into the label and colours it grey.
            lbRecast.text = string.Format(LabelString.GetString(lbRecast), eq.recastTime);

            //可以采用复位功能 金色
            lbRecast.color = eq.recastTime > 0 ? DataTables.GameConst.Color_Gloden_Positive : DataTables.GameConst.Color_Grey_Negative;
        }
    }

    /// <summary>
    /// 显示强化等级
    /// </summary>
    /// <param name="strengthenStruc"></param>
    public static void ShowStrengthenValue(EquipItem eq, WalnutUiStructure expStructure)
    {
        UILabel lbExp = expStructure.GetObj<UILabel>("exp");
        UISlider slExp = expStructure.GetObj<UISlider>("expSlider");
        //显示经验百分比，不管强化精炼到了什么程度
        int expMax = 0;
        // When the item is at its strengthen maximum, or is refining, the bar is measured against
        // the last level's need instead of the next one.
        if (eq.IsReachStrengthenMaxTimes() || eq.refining > 0)
        {
            //需要显示下一级需要的剩余经验
            expMax = eq.GetLastStrengthenNeedExp();
        }
        else
        {
            // With false passed, this is the need for the next level, which is the usual bar
            // maximum.
            expMax = eq.GetStrengthenNeedExp(false);
        }
        // At the round maximum, or while refining, the bar is drawn full (expMax/expMax) whatever
        // experience is stored, until the refined data arrives.
        if (eq.IsReachStrengthenMaxTimesInOneRound() || eq.refining > 0)
        {
            //延轴方向的精炼数据还未发回时做临时处理
            lbExp.text = expMax + "/" + expMax;
            slExp.sliderValue = (float)expMax / (float)expMax;
        }
        else
        {
            lbExp.text = eq.exp + "/" + expMax;
            // For example, exp 30 with a need of 120 writes "30/120" and sets the slider to 0.25.
            slExp.sliderValue = (float)eq.exp / (float)expMax;
        }
        UILabel lbLevel = expStructure.GetObj<UILabel>("lv");
        // For example, 4 levels against a round maximum of 5 shows "4/5".
        lbLevel.text = GetStrengthenShowLevel(eq);
    }

    /// <summary>
    /// 播放等级上升动画
    /// </summary>
    /// <param name="strengthenStruc"></param>
    private void PlayExpAndLevelAnimation(WalnutUiStructure expStructure)
    {
        // Both animated objects are found by key, and their Animation components sit on children.
        GameObject lvObj = expStructure.GetObj<GameObject>("lvObj");
        GameObject expObj = expStructure.GetObj<GameObject>("expObj");
        Animation lvAnimation = lvObj.transform.GetComponentInChildren<Animation>();
        Animation expAnimation = expObj.transform.GetComponentInChildren<Animation>();
        // A missing level animation means nothing is started. The experience animation only starts
        // when the level animation finishes.
        if (lvAnimation)
        {
            // Both animations are reset to their first frame before the loop starts again from the
            // level animation.
            ActiveAnimation.Recover(lvAnimation, "Strengthen_Lv");
        }
        if (expAnimation)
        {
            ActiveAnimation.Recover(expAnimation, "Strengthen_ Experience");
        }
        if (lvAnimation)
        {
            // Level goes first. Its onFinished starts the experience animation, which in turn
            // starts the level again.
            ActiveAnimation anim = ActiveAnimation.Play(lvAnimation.animation, "Strengthen_Lv", AnimationOrTween.Direction.Forward);
            anim.onFinished = WhenLevelAnimationPlayOver;
        }
    }

    /// <summary>
    /// 刷新属性列表的布局
    /// </summary>
    /// <param name="propertyStructure"></param>
    public static void RefreshPropertyGrid(WalnutUiStructure propertyStructure)
    {
        // A missing grid only logs. Property rows then keep their old layout.
        UIGrid grid = propertyStructure.GetObj<UIGrid>("propGrid");
        if (grid == null)
        {
            Debug.Log("grid is null");
            return;
        }
        // The grid lays out its rows again on its next update.
        grid.repositionNow = true;
    }

    /// <summary>
    /// 显示物品信息界面
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="isShow"></param>
    private void SetEquipPropertyInfoActive(bool isActive)
    {
        // The empty placeholder is shown exactly when the panels are hidden.
        Obj_Empty.SetActive(!isActive);
        Obj_Properties.SetActive(isActive);
        Obj_Property_Refine.SetActive(isActive);
        Obj_Experience.SetActive(isActive);
        Obj_TopItem.SetActive(isActive);
    }

    /// <summary>
    /// 刷新对比装备和警告提示
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="isShow"></param>
    private void ShowContrastInfoOrAlertInfo(EquipItem eq, bool isShow = true)
    {
        // The comparison sits inside the "info" child of the normal panel.
        WalnutUiStructure normalStructure = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject go = normalStructure.GetObj<GameObject>("info");
        WalnutUiStructure infoStructure = go.GetComponent<WalnutUiStructure>();
        UILabel lb = infoStructure.GetObj<UILabel>("info");
        GameObject Obj_contrast = infoStructure.GetObj<GameObject>("contrast");

        // Four totals are compared: hero combat and survival, and the army-adjusted combat and
        // survival.
        UILabel lbCombat = infoStructure.GetObj<UILabel>("combat");
        UILabel lbSurvival = infoStructure.GetObj<UILabel>("survival");
        UILabel lbArmyCombat = infoStructure.GetObj<UILabel>("armyCombat");
        UILabel lbArmySurvival = infoStructure.GetObj<UILabel>("armySurvival");

        // The order screen has no single hero to compare against, so the comparison is hidden
        // there.
        if (isShow && !IsFromOrder)
        {
            // When the item cannot be worn by this hero, a warning is shown instead of the
            // comparison.
            if (!m_currentHero.IsHeroUnitCanWearEquipment(eq))
            {
                // The warning label takes the place of the four comparison labels.
                lb.gameObject.SetActive(true);
                Obj_contrast.SetActive(false);
                lb.text = Global.GetString(24357);
            }
            else
            {
                // Comparison mode: the four labels are shown and the warning is hidden.
                Obj_contrast.SetActive(true);
                lb.gameObject.SetActive(false);

                if (m_currentHero == null)
                {
                    Debug.LogError("m_currentHero is null");
                    return;
                }
                // Each attribute is rounded to a whole number by formatting with "0" before the
                // comparison, so changes that only differ in decimals count as no change.
                int preCombat = int.Parse(m_currentHero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.Combat).ToString("0"));
                int preSurvival = int.Parse(m_currentHero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.Survival).ToString("0"));
                int preArmyCom = int.Parse(m_currentHero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Combat).ToString("0"));
                int preArmySur = int.Parse(m_currentHero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Survival).ToString("0"));

                // The hero is cloned and the item is put on the clone, so the preview never
                // changes the real hero.
                NwHero after = new NwHero();
                // CloneTo copies the hero into a new NwHero, so equipping the copy leaves the real
                // hero as it was.
                m_currentHero.CloneTo(after);
                // The item is placed on the copy by uuid, using playerEquip.
                after.SetEquipItem(eq.equipUuid, LobbyNetworkManager.playerEquip);

                // The values after are rounded the same way as the values before, so both sides
                // compare equally.
                int afterCombat = int.Parse(after.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.Combat).ToString("0"));
                int afterSurvival = int.Parse(after.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.Survival).ToString("0"));
                int afterArmyCom = int.Parse(after.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Combat).ToString("0"));
                int afterArmySur = int.Parse(after.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Survival).ToString("0"));

                // Percent change per total. For example, combat 200 rising to 230 gives 15.
                float diffCombat = GetRatio(preCombat, afterCombat);
                float diffSurvival = GetRatio(preSurvival, afterSurvival);
                float diffArmyCom = GetRatio(preArmyCom, afterArmyCom);
                float diffArmySur = GetRatio(preArmySur, afterArmySur);

                // The text is the localised name, a space, and a signed percent such as "+15.0%".
                lbCombat.text = Global.GetString(20923) + " " + GetPercentString(diffCombat);
                // Green, neutral or red colour follows the sign of the change.
                SetHeroCompositeAttributeColorByDiffValue(diffCombat, lbCombat);

                lbSurvival.text = Global.GetString(20924) + " " + GetPercentString(diffSurvival);
                SetHeroCompositeAttributeColorByDiffValue(diffSurvival, lbSurvival);

                lbArmyCombat.text = Global.GetString(20925) + " " + GetPercentString(diffArmyCom);
                SetHeroCompositeAttributeColorByDiffValue(diffArmyCom, lbArmyCombat);

                lbArmySurvival.text = Global.GetString(20926) + " " + GetPercentString(diffArmySur);
                SetHeroCompositeAttributeColorByDiffValue(diffArmySur, lbArmySurvival);
            }
        }
        else
        {
            // Without a comparison, both the warning and the comparison block are hidden.
            Obj_contrast.SetActive(false);
            lb.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Percent change from current to after. No change gives 0; a change from a base of 0 gives
    /// 100. Example: 200 to 230 gives 15.
    /// </summary>
    private static float GetRatio(int current, int after)
    {
        // No change gives 0 before the division, so an unchanged value of 0 never divides by zero.
        if (after - current == 0)
        {
            return 0;
        }

        // Growth from 0 has no real percentage and is shown as 100.
        if (current == 0)
        {
            return 100f;
        }

        // The difference is turned into a float before the division, so 200 to 150 gives -25
        // rather than a rounded whole number.
        return (float)(after - current) * 100 / current;
    }

    /// <summary>
    /// Signed text for a whole number: 0 gives "+0", 5 gives "+5" and -3 gives "-3".
    /// </summary>
    private string GetPlusStrOrNot(int diffValue)
    {
        if (diffValue >= 0)
        {
            return "+" + diffValue;
        }
        else
        {
            return diffValue.ToString();
        }
    }

    /// <summary>
    /// Always one decimal with a percent sign: 0 gives "+0.0%" and -25 gives "-25.0%".
    /// </summary>
    private string GetPercentString(float diffValue)
    {
        if (diffValue >= 0)
        {
            return "+" + diffValue.ToString("0.0") + "%";
        }
        else
        {
            return diffValue.ToString("0.0") + "%";
        }
    }

    /// <summary>
    /// 通过对比结果来设置康华的颜色
    /// </summary>
    /// <param name="diffCombat"></param>
    /// <param name="label"></param>
    private void SetHeroCompositeAttributeColorByDiffValue(int diffCombat, UILabel label)
    {
        // Whole-number version of the colour rule. Above 0 is "More", exactly 0 is "Equal", below
        // 0 is "Less".
        if (diffCombat > 0)
        {
            label.color = DataTables.GameConst.Color_HeroCompositeAttribute_More;
        }
        else if (diffCombat == 0)
        {
            label.color = DataTables.GameConst.Color_HeroCompositeAttribute_Equal;
        }
        else
        {
            label.color = DataTables.GameConst.Color_HeroCompositeAttribute_Less;
        }
    }

    /// <summary>
    /// Float version, used by the comparison because GetRatio returns a float. An exact 0 picks the
    /// equal colour.
    /// </summary>
    private void SetHeroCompositeAttributeColorByDiffValue(float diffCombat, UILabel label)
    {
        if (diffCombat > 0)
        {
            label.color = DataTables.GameConst.Color_HeroCompositeAttribute_More;
        }
        else if (diffCombat == 0)
        {
            label.color = DataTables.GameConst.Color_HeroCompositeAttribute_Equal;
        }
        else
        {
            label.color = DataTables.GameConst.Color_HeroCompositeAttribute_Less;
        }
    }

    /// <summary>
    /// 显示技能
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="items"></param>
    public static void ShowSkillInfo(EquipItem eq, WalnutUiStructure structure)
    {
        // The skill label's parent is the whole row, so hiding the parent hides the row.
        UILabel lbSkill = structure.GetObj<UILabel>("skill");
        // The skill id is looked up in the item table. A null result means the item has no skill
        // row to show.
        VelbeRio.Table.Tab_Item skillItem = VelbeRio.Table.TableManager.GetItemByID(eq.skillId);
        if (skillItem != null)
        {
            // The text is the skill's explain string with its parameters filled in.
            lbSkill.text = GetSkillExplanText(skillItem);
            lbSkill.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbSkill.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示额外属性
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="items"></param>
    public static void ShowExtraPropertyInfo(EquipItem eq, WalnutUiStructure structure)
    {
        // The panel has four rows for extra properties.
        UILabel lbExtraProperty1 = structure.GetObj<UILabel>("extraProp1");
        UILabel lbExtraProperty2 = structure.GetObj<UILabel>("extraProp2");
        UILabel lbExtraProperty3 = structure.GetObj<UILabel>("extraProp3");
        UILabel lbExtraProperty4 = structure.GetObj<UILabel>("extraProp4");

        int[] ids;
        // The values are returned sorted, with the matching property ids through ids. Index i of
        // both arrays belongs to the same property.
        float[] vals = eq.GetSortedExtraPropertyValues(out ids);

        // Each row is filled only when that many properties exist. For example, two ids fill rows
        // 1 and 2 and hide rows 3 and 4. A fifth property would not be shown.
        if (ids.Length > 0)
        {
            lbExtraProperty1.text = GetEquipmentExplainStringById(ids[0], vals[0]);
            lbExtraProperty1.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbExtraProperty1.transform.parent.gameObject.SetActive(false);
        }
        if (ids.Length > 1)
        {
            lbExtraProperty2.text = GetEquipmentExplainStringById(ids[1], vals[1]);
            lbExtraProperty2.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbExtraProperty2.transform.parent.gameObject.SetActive(false);
        }
        if (ids.Length > 2)
        {
            lbExtraProperty3.text = GetEquipmentExplainStringById(ids[2], vals[2]);
            lbExtraProperty3.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbExtraProperty3.transform.parent.gameObject.SetActive(false);
        }
        if (ids.Length > 3)
        {
            lbExtraProperty4.text = GetEquipmentExplainStringById(ids[3], vals[3]);
            lbExtraProperty4.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbExtraProperty4.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示主要属性
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="items"></param>
    public static void ShowMainPropertyInfo(EquipItem eq, WalnutUiStructure structure, bool isShowStrengthenMax = false, bool isShowStrengthenMaxWithOutReachMax = false)
    {
        // The value label key is "maiPropValue". It must match the key in the prefab.
        UILabel lbMainProperty = structure.GetObj<UILabel>("mainProp");
        UILabel lbMainPropValue = structure.GetObj<UILabel>("maiPropValue");
        // The main property name comes from the attribute explain table by the item's mainProperty
        // id.
        lbMainProperty.text = GetEquipmentMainAttrbuteExplain(eq.mainProperty);
        // For example, 12.345 shows as "12.3".
        lbMainPropValue.text = eq.mpValue.ToString("0.0");

        // The maximum-value preview appears only when requested. The strengthen and refine panels
        // leave it off.
        if (isShowStrengthenMax)
        {
            UILabel lbStrengthenMaxNum = structure.GetObj<UILabel>("lbStrengthenMaxNum");
            UILabel lbStrengthenMax = structure.GetObj<UILabel>("lbStrengthenMax");
            ShowStrengthenMaxInfo(eq, lbStrengthenMaxNum, lbStrengthenMax, isShowStrengthenMaxWithOutReachMax);
        }
    }

    /// <summary>
    /// 减时装备强化展望值
    /// </summary>
    /// <param name="eq"></param>
    private static void ShowStrengthenMaxInfo(EquipItem eq, UILabel lbStrengthenMaxNum, UILabel lbStrengthenMax, bool isShowStrengthenMaxWithOutReachMax = false)
    {
        // Decides whether the preview is hidden: hidden only when the item is at its maximum and
        // the last argument is false.
        bool isReachStrengthenMax = false;
        // For rank 1, only the round maximum counts, so the preview hides after one round. Other
        // ranks hide it only at the overall maximum. The last argument can keep it visible anyway.
        if (eq.rank == 1)
        {
            if (eq.IsReachStrengthenMaxTimesInOneRound())
            {
                isReachStrengthenMax = true;
            }
        }
        else
        {
            isReachStrengthenMax = eq.IsReachStrengthenMaxTimes();
        }
        // The reset preview passes true for the last argument, so its maximum value shows even on
        // a maxed item.
        if (isReachStrengthenMax && !isShowStrengthenMaxWithOutReachMax)
        {
            lbStrengthenMax.gameObject.SetActive(false);
            lbStrengthenMaxNum.gameObject.SetActive(false);
        }
        else
        {
            {
                // The value is the main property at full strengthen, from GlobalFunction.
                lbStrengthenMaxNum.text = GlobalFunction.GetEquipmentStrengthenMaxMainPropertyValue(eq).ToString("0.0");
                lbStrengthenMaxNum.gameObject.SetActive(true);
                lbStrengthenMax.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 获取强化等级的显示等级
    /// </summary>
    /// <param name="eq"></param>
    /// <returns></returns>
    private static string GetStrengthenShowLevel(EquipItem eq)
    {
        // A null item returns an empty string after logging, so the label goes blank.
        if (eq == null)
        {
            Debug.LogError("eq is null");
            return string.Empty;
        }
        // Shown as "strengthened levels/maximum levels for the current round".
        return eq.totalEnforceTime + "/" + eq.GetCurrentRoundCanStrengthenMaxTime();
    }

    /// <summary>
    /// 显示精炼星级
    /// </summary>
    /// <param name="eq"></param>
    private void ShowRefineStar(EquipItem eq)
    {
        // The stars belong to Obj_Property_Refine, which also holds the refine button.
        WalnutUiStructure PropertyStruc = Obj_Property_Refine.GetComponent<WalnutUiStructure>();
        GameObject obj1 = PropertyStruc.GetObj<GameObject>("refineStar1");
        GameObject obj2 = PropertyStruc.GetObj<GameObject>("refineStar2");
        GameObject obj3 = PropertyStruc.GetObj<GameObject>("refineStar3");
        // Blinking from the refining state is stopped first, and alpha returns to 1.
        ShowRefineStarBlink(obj1, false);
        ShowRefineStarBlink(obj2, false);
        ShowRefineStarBlink(obj3, false);
        // Up to three stars, one for each refine. Any other count leaves the stars as they were.
        switch (eq.refineTime)
        {
            case 0:
                obj1.SetActive(false);
                obj2.SetActive(false);
                obj3.SetActive(false);
                break;
            case 1:
                obj1.SetActive(true);
                obj2.SetActive(false);
                obj3.SetActive(false);
                break;
            case 2:
                obj1.SetActive(true);
                obj2.SetActive(true);
                obj3.SetActive(false);
                break;
            case 3:	// 最高精炼等级
                obj1.SetActive(true);
                obj2.SetActive(true);
                obj3.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 刷新装备操作按钮
    /// </summary>
    /// <param name="eq"></param>
    private void RefreshEquipBtnAbout(EquipItem eq)
    {
        //装备
        SetEquipmentBtnShow(eq);

        //卸下
        SetUnEquipmentShow(eq);

        //分解
        SetDisassembleEquipmentBtnShow(eq);

        //普通界面出售
        SetSaleShow(true);
    }

    /// <summary>
    /// 装备信息界面初始化 没有选中物件时
    /// </summary>
    private void InitEquipBtnAbout()
    {
        // With isShow false, each of the three methods returns before eq is used, so null is fine
        // here.
        SetEquipmentBtnShow(null, false);

        SetUnEquipmentShow(null, false);

        SetDisassembleEquipmentBtnShow(null, false);
    }

    /// <summary>
    /// 等级动画播放完毕
    /// </summary>
    /// <param name="anim"></param>
    private void WhenLevelAnimationPlayOver(ActiveAnimation anim)
    {
        // Finding the objects again on each finish means the callback needs no stored state.
        WalnutUiStructure expStructure = Obj_Experience.GetComponent<WalnutUiStructure>();
        GameObject expObj = expStructure.GetObj<GameObject>("expObj");
        // The experience Animation sits on a child of "expObj".
        Animation expAnimation = expObj.transform.GetComponentInChildren<Animation>();
        // The level and experience animations start each other when they finish, so they alternate
        // in a loop until they are recovered.
        ActiveAnimation experienceAnim = ActiveAnimation.Play(expAnimation.animation, "Strengthen_ Experience", AnimationOrTween.Direction.Forward);
        experienceAnim.onFinished = WhenExpAnimationPlayOver;
    }

    /// <summary>
    /// 当经验值动画播放完毕
    /// </summary>
    /// <param name="anim"></param>
    private void WhenExpAnimationPlayOver(ActiveAnimation anim)
    {
        WalnutUiStructure expStructure = Obj_Experience.GetComponent<WalnutUiStructure>();
        GameObject lvObj = expStructure.GetObj<GameObject>("lvObj");
        Animation lvAnimation = lvObj.transform.GetComponentInChildren<Animation>();
        // Restarts the level animation, which completes the two-animation loop.
        ActiveAnimation levelAnim = ActiveAnimation.Play(lvAnimation.animation, "Strengthen_Lv", AnimationOrTween.Direction.Forward);
        levelAnim.onFinished = WhenLevelAnimationPlayOver;
    }

    /// <summary>
    /// 显示卸下装备按钮
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="isShow"></param>
    private void SetUnEquipmentShow(EquipItem eq, bool isShow = true)
    {
        // With no hero, neither button changes.
        if (m_currentHero == null)
        {
            return;
        }
        WalnutUiStructure normalStructure = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject btnEquip = normalStructure.GetObj<GameObject>("btnEquip");
        GameObject btnUnEquip = normalStructure.GetObj<GameObject>("btnUnEquip");

        //是否显示
        if (!isShow)
        {
            // With nothing selected, the equip button is shown and unequip is hidden.
            btnEquip.SetActive(true);
            btnUnEquip.SetActive(false);
            return;
        }

        // On the order screen both wear buttons stay hidden, as HideOrShowWearAndUnWearButton
        // does.
        if (IsFromOrder)
        {
            // On the order screen this hides both wear buttons and returns.
            HideOrShowWearAndUnWearButton();
            return;
        }
        // The buttons swap: a worn item shows unequip, any other shows wear.
        bool haveEquip = m_currentHero.CheckHeroHaveEquip(eq.equipUuid);
        if (haveEquip)
        {
            btnEquip.SetActive(false);
            btnUnEquip.SetActive(true);
        }
        else
        {
            btnEquip.SetActive(true);
            btnUnEquip.SetActive(false);
        }
    }

    /// <summary>
    /// 显示分解装备按钮
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="isShow"></param>
    private void SetDisassembleEquipmentBtnShow(EquipItem eq, bool isShow = true)
    {
        // With no hero, the decompose button keeps its previous state.
        if (m_currentHero == null)
        {
            return;
        }
        WalnutUiStructure normalStructure = Obj_Normal.GetComponent<WalnutUiStructure>();
        // The object named "enableSale" controls decompose. It is hidden when the item is worn or
        // being refined.
        GameObject disableSaleGO = normalStructure.GetObj<GameObject>("enableSale");
        //是否显示
        if (!isShow)
        {
            disableSaleGO.SetActive(false);
            return;
        }

        // Worn is judged as for the card marker: GlobalFunction.IsEquipmenting on the order
        // screen, this hero's equipment elsewhere.
        bool isEquipmenting = false;
        if (IsFromOrder)
        {
            isEquipmenting = GlobalFunction.IsEquipmenting(eq.equipUuid);
        }
        else
        {
            isEquipmenting = m_currentHero.CheckHeroHaveEquip(eq.equipUuid);
        }
        // A worn item or one being refined cannot be decomposed. DisassembleEquipment checks the
        // same rules again.
        if (isEquipmenting || eq.refining > 0)
        {
            disableSaleGO.SetActive(false);
        }
        else
        {
            disableSaleGO.SetActive(true);
        }
    }

    /// <summary>
    /// 通过精炼等级来设置SPRITE的颜色
    /// </summary>
    /// <param name="rank"></param>
    /// <param name="spRank"></param>
    public static void SetSpriteColorByRank(int rank, UISprite spRank)
    {
        // Overload for a bare rank, used where no EquipItem is at hand.
        spRank.color = GetEquipColorByRank(rank);
    }

    /// <summary>
    /// 精炼等级转换为颜色
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="spRank"></param>
    public static void SetSpriteColorByRank(EquipItem eq, UISprite spRank)
    {
        // Uses the item's own rank, as the cards and the top block do.
        spRank.color = GetEquipColorByRank(eq.rank);
    }

    /// <summary>
    /// 精炼等级转换为颜色
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="lbName"></param>
    public static void SetNameColorByRank(EquipItem eq, UILabel lbName)
    {
        // The name label takes the same rank colour as the colour block.
        lbName.color = GetEquipColorByRank(eq.rank);
    }

    /// <summary>
    /// 精炼等级转换为颜色
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public static Color GetEquipColorByRank(int rank)
    {
        // White is the starting value, so None and unknown ranks return white after logging.
        Color col = Color.white;
        // Out-of-range values log an error and give white (or the first rank's hex colour).
        Global.EquipmentRank eqRank = (Global.EquipmentRank)rank;
        switch (eqRank)
        {
            // None is a valid enum value but means no rank, so it is logged as an error.
            case Global.EquipmentRank.None:
                Debug.LogError("Global.EquipmentRank.None");
                break;
            case Global.EquipmentRank.White:
                col = DataTables.GameConst.Color_Equipment_Rank1;
                break;
            case Global.EquipmentRank.Green:
                col = DataTables.GameConst.Color_Equipment_Rank2;
                break;
            case Global.EquipmentRank.Blue:
                col = DataTables.GameConst.Color_Equipment_Rank3;
                break;
            case Global.EquipmentRank.Purple:
                col = DataTables.GameConst.Color_Equipment_Rank4;
                break;
            case Global.EquipmentRank.Orange:
                col = DataTables.GameConst.Color_Equipment_Rank5;
                break;
            default:
                Debug.LogError("Global.EquipmentRank is wrong");
                break;
        }
        return col;
    }


    /// <summary>
    /// 颜色HEX
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public static string GetEquipColorHexByRank(int rank)
    {
        // Starts with the first rank's hex colour, so None and unknown ranks fall back to it. For
        // example, rank 4 gives Color_Hex_Equipment_Rank4.
        string col = DataTables.GameConst.Color_Hex_Equipment_Rank1;
        // The rank is cast to the enum without a range check, so any int reaches the switch.
        Global.EquipmentRank eqRank = (Global.EquipmentRank)rank;
        switch (eqRank)
        {
            case Global.EquipmentRank.None:
                Debug.LogError("Global.EquipmentRank.None");
                break;
            case Global.EquipmentRank.White:
                col = DataTables.GameConst.Color_Hex_Equipment_Rank1;
                break;
            case Global.EquipmentRank.Green:
                col = DataTables.GameConst.Color_Hex_Equipment_Rank2;
                break;
            case Global.EquipmentRank.Blue:
                col = DataTables.GameConst.Color_Hex_Equipment_Rank3;
                break;
            case Global.EquipmentRank.Purple:
                col = DataTables.GameConst.Color_Hex_Equipment_Rank4;
                break;
            case Global.EquipmentRank.Orange:
                col = DataTables.GameConst.Color_Hex_Equipment_Rank5;
                break;
            default:
                Debug.LogError("Global.EquipmentRank is wrong");
                break;
        }
        return col;
    }


    /// <summary>
    /// 显示需要装备的兵种
    /// </summary>
    /// <param name="go"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static string GetNeedUnitStringByType(int itemId)
    {
        // A missing item leaves str at 0.
        VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
        // If the item is unknown or has an unmapped type, string id 0 is looked up.
        int str = 0;

        if (item != null)
        {
            // The table's Type field is cast to EquipmentType, and each type picks one localised
            // string id.
            Global.EquipmentType type = (Global.EquipmentType)item.Type;
            switch (type)
            {
                case Global.EquipmentType.Sword:
                    str = 24335;
                    break;
                case Global.EquipmentType.WarHammer:
                    str = 24336;
                    break;
                case Global.EquipmentType.Battleax:
                    str = 24337;
                    break;
                case Global.EquipmentType.Coutel:
                    str = 24338;
                    break;
                case Global.EquipmentType.Katar:
                    str = 24339;
                    break;
                case Global.EquipmentType.TrueshotGun:
                    str = 24340;
                    break;
                case Global.EquipmentType.RapidShotGun:
                    str = 24341;
                    break;
                case Global.EquipmentType.Wand:
                    str = 24342;
                    break;
                case Global.EquipmentType.Halberd:
                    str = 24343;
                    break;
                case Global.EquipmentType.HeavyHammer:
                    str = 24344;
                    break;
                case Global.EquipmentType.Armour:
                    str = 24345;
                    break;
                case Global.EquipmentType.Clothes:
                    str = 24346;
                    break;
                case Global.EquipmentType.Robe:
                    str = 24347;
                    break;
                case Global.EquipmentType.Horn:
                    str = 24348;
                    break;
                case Global.EquipmentType.Flag:
                    str = 24349;
                    break;
                case Global.EquipmentType.Ornaments:
                    str = 24350;
                    break;
                default:
                    Debug.LogError("wrong item savetype");
                    break;
            }
        }
        // The id chosen above, or 0, is turned into text.
        return Global.GetString(str);
    }

    /// <summary>
    /// 根据装备类型刷新UI显示
    /// </summary>
    /// <param name="go"></param>
    /// <param name="itemId"></param>
    public static void UpdateNeedUnitInfoByType(GameObject go, int itemId)
    {
        // The need block has one label for a unit text and a title with three icons for body
        // armour.
        WalnutUiStructure needStructure = go.GetComponent<WalnutUiStructure>();
        UILabel lb = needStructure.GetObj<UILabel>("InfoLabel");
        GameObject title = needStructure.GetObj<GameObject>("InfoTitle");
        GameObject group = needStructure.GetObj<GameObject>("InfoGroup");
        GameObject armour = needStructure.GetObj<GameObject>("armour");
        GameObject clothes = needStructure.GetObj<GameObject>("clothes");
        GameObject robe = needStructure.GetObj<GameObject>("robe");

        // A missing item changes nothing in the block.
        VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
        if (item != null)
        {
            // Armour, Clothes and Robe each show one icon. All other known types show the text
            // label.
            Global.EquipmentType type = (Global.EquipmentType)item.Type;
            switch (type)
            {
                // Weapons, horns, flags and ornaments share the text form, with the unit text from
                // GetNeedUnitStringByType.
                case Global.EquipmentType.Sword:
                case Global.EquipmentType.WarHammer:
                case Global.EquipmentType.Battleax:
                case Global.EquipmentType.Coutel:
                case Global.EquipmentType.Katar:
                case Global.EquipmentType.TrueshotGun:
                case Global.EquipmentType.RapidShotGun:
                case Global.EquipmentType.Wand:
                case Global.EquipmentType.Halberd:
                case Global.EquipmentType.HeavyHammer:
                case Global.EquipmentType.Horn:
                case Global.EquipmentType.Flag:
                case Global.EquipmentType.Ornaments:
                    lb.gameObject.SetActive(true);
                    title.SetActive(false);
                    group.SetActive(false);
                    lb.text = GetNeedUnitStringByType(itemId);
                    break;
                // Body-armour types hide the text and show exactly one of the three icons.
                case Global.EquipmentType.Armour:
                    lb.gameObject.SetActive(false);
                    title.SetActive(true);
                    group.SetActive(true);
                    armour.SetActive(true);
                    clothes.SetActive(false);
                    robe.SetActive(false);
                    break;
                case Global.EquipmentType.Clothes:
                    lb.gameObject.SetActive(false);
                    title.SetActive(true);
                    group.SetActive(true);
                    armour.SetActive(false);
                    clothes.SetActive(true);
                    robe.SetActive(false);
                    break;
                case Global.EquipmentType.Robe:
                    lb.gameObject.SetActive(false);
                    title.SetActive(true);
                    group.SetActive(true);
                    armour.SetActive(false);
                    clothes.SetActive(false);
                    robe.SetActive(true);
                    break;
                // Unknown types are logged and leave the block as it was.
                default:
                    Debug.LogError("wrong item savetype");
                    break;
            }
        }
    }

    /// <summary>
    /// 技能描述
    /// </summary>
    /// <param name="skillItem"></param>
    /// <returns></returns>
    public static string GetSkillExplanText(VelbeRio.Table.Tab_Item skillItem)
    {
        // One slot per explain parameter. For example, two parameters fill {0} and {1}.
        object[] pars = new object[skillItem.GetExplainParCount()];
        for (int i = 0; i < skillItem.GetExplainParCount(); ++i)
        {
            // Parameters are taken in index order, matching the placeholders.
            object o = skillItem.GetExplainParbyIndex(i);
            pars[i] = o;
        }
        // The item's explain parameters fill the placeholders of its localised text, in order.
        return string.Format(Global.GetString(skillItem.Explain), pars);
    }

    #region EquipItem

    /// <summary>
    /// 清除物品的选择状态
    /// </summary>
    /// <param name="go"></param>
    private void ClearSelectItem(bool isSetCurrentItemNull = true)
    {
        // Every child is cleared, including inactive reused cards.
        for (int i = 0; i < Grid_Item.transform.childCount; ++i)
        {
            GameObject go = Grid_Item.transform.GetChild(i).gameObject;
            SetItemSelected(go, false);
        }
        // Passing false keeps m_currentEquipItem, which RefreshEquipmentItemAfterUnWear needs
        // afterwards.
        if (isSetCurrentItemNull)
        {
            m_currentEquipItem = null;
        }
    }

    /// <summary>
    /// 装备选中状态
    /// </summary>
    private GameObject SetSelectItem()
    {
        // Moves only the selection marker. m_currentEquipItem must not be null, because its uuid
        // is read for each card.
        GameObject selectItem = null;
        for (int i = 0; i < Grid_Item.transform.childCount; ++i)
        {
            GameObject go = Grid_Item.transform.GetChild(i).gameObject;
            if (go.name.Contains("_"))
            {
                // Names without "_" are skipped, so only item cards are compared.
                string uuid = go.name.Split('_')[1];
                if (uuid == m_currentEquipItem.equipUuid)
                {
                    SetItemSelected(go, true);
                    selectItem = go;
                }
                else
                {
                    SetItemSelected(go, false);
                }
            }
        }
        // Null when no card matches, for example when the item is not in the shown type.
        return selectItem;
    }

    /// <summary>
    /// 获取装备说明
    /// </summary>
    /// <param name="explainId"></param>
    /// <returns></returns>
    public static string GetEquipmentExplainStringById(int explainId, float value)
    {
        // The explain text is taken from the attribute table by property id.
        VelbeRio.Table.Tab_EQAttributeExplain explainTable = VelbeRio.Table.TableManager.GetEQAttributeExplainByID(explainId);

        // Rounds down to one decimal. Example: 12.37 gives 12.3.
        double newValue = System.Math.Floor((double)(value * 10)) / 10;

        // The rounded value fills the placeholder of the localised text.
        return string.Format(Global.GetString(explainTable.Explain), newValue);
    }

    /// <summary>
    /// 获取装备主属性说明
    /// </summary>
    /// <param name="explainId"></param>
    /// <returns></returns>
    public static string GetEquipmentMainAttrbuteExplain(int explainId)
    {
        // The same table as for extra properties, but the text is used without a value.
        VelbeRio.Table.Tab_EQAttributeExplain explainTable = VelbeRio.Table.TableManager.GetEQAttributeExplainByID(explainId);

        return Global.GetString(explainTable.Explain);
    }

    #endregion

    #region 屏幕中央提示信息

    /// <summary>
    /// 屏幕中央的提示信息
    /// </summary>
    /// <param name="alertStr"></param>
    private void ShowAlertMsg(int languageId, bool isGreen = false)
    {
        // Green is used for success messages such as the decompose confirmation. Red is the
        // default.
        if (isGreen)
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(languageId), Color.green);
        }
        else
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(languageId), Color.red);
        }
    }

    /// <summary>
    /// 当前装备是否正在精炼
    /// </summary>
    /// <returns></returns>
    private bool CurrentIsRefining()
    {
        // With no item selected, the item counts as refining, so callers refuse the action.
        if (m_currentEquipItem == null)
        {
            Debug.LogError("m_currentEquipItem is null");
            return true;
        }
        // refining above 0 means a refine is running.
        return m_currentEquipItem.refining > 0;
    }

    #endregion

    #endregion

    #region EquipItem_Common

    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isSelect"></param>
    private WalnutUiStructure SetItemSelected(GameObject go, bool isSelect)
    {
        // The selection marker is the child stored under "select1".
        WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
        GameObject obj_isQuhao = structure.GetObj<GameObject>("select1");
        obj_isQuhao.SetActive(isSelect);
        // The structure is returned so callers can read more parts of the same card without
        // another GetComponent.
        return structure;
    }

    /// <summary>
    /// 显示/隐藏出售信息
    /// </summary>
    /// <param name="isShow"></param>
    private void SetSaleShow(bool isShow)
    {
        // The sale block sits in the normal panel. RefreshEquipBtnAbout shows it and ShowEquip
        // hides it.
        WalnutUiStructure normalStructure = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject saleObj = normalStructure.GetObj<GameObject>("saleObj");
        saleObj.SetActive(isShow);
    }

    #endregion

    #region 强化相关

    /// <summary>
    /// 显示/隐藏强化界面
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowStrengthen(bool isShow)
    {
        // The normal and strengthen panels are mutually exclusive, so one call always switches
        // both.
        Obj_Normal.SetActive(!isShow);
        Obj_Strengthen.SetActive(isShow);

        //清楚选择物品
        ClearSelectMaterial();
    }

    /// <summary>
    /// 清除选择的物品
    /// </summary>
    private void ClearSelectMaterial()
    {
        // The list and the card markers are cleared together, so they cannot disagree afterwards.
        m_selectedMaterials.Clear();
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UIGrid itemGrid = strengthenStructure.GetObj<UIGrid>("itemGrid");
        // Every material card, the template included, has its "select" marker turned off.
        for (int i = 0; i < itemGrid.gameObject.transform.childCount; ++i)
        {
            GameObject go = itemGrid.gameObject.transform.GetChild(i).gameObject;
            WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
            GameObject isChooseObj = structure.GetObj<GameObject>("select");
            isChooseObj.SetActive(false);
        }
    }

    #region 强化界面显示

    /// <summary>
    /// 显示强化界面
    /// </summary>
    private void ShowStrengthenItem()
    {
        // Checks run in order: refining, no item, round maximum. The first that applies shows its
        // message and stops.
        if (CurrentIsRefining())
        {
            ShowAlertMsg(24352);
            return;
        }
        if (m_currentEquipItem == null)
        {
            Debug.LogError("m_currentEquipItem is null");
            return;
        }
        //无法强化返回
        if (m_currentEquipItem.IsReachStrengthenMaxTimesInOneRound())
        {
            // At the round maximum, the message depends on whether refining is still possible.
            if (m_currentEquipItem.IsReachRefineMaxTimes())
            {
                ShowAlertMsg(24358);
                return;
            }
            else
            {
                ShowAlertMsg(24362);
                return;
            }
        }

        // The strengthen view opens with the cost button and without the refine button.
        ShowRefineBtnAfterStrengthen(false);

        //必须有明确的装备武将
        ShowSwitchHero(false);

        // The view is switched first, then counts, cost and material info are reset and the
        // strengthen animation is hidden.
        InitStrengthenShow();

        // The type column is hidden while strengthening, so the slot cannot change in the middle
        // of it.
        ShowCheckBox(false);

        // The item table row gives the icon and name used below.
        VelbeRio.Table.Tab_Item tItem = VelbeRio.Table.TableManager.GetItemByID(m_currentEquipItem.id);

        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        //强化
        UILabel lbMaterialsNum = strengthenStructure.GetObj<UILabel>("chooseNum");
        //装备和物品最大空间大小
        UIGrid itemGrid = strengthenStructure.GetObj<UIGrid>("itemGrid");
        GameObject go = strengthenStructure.GetObj<GameObject>("itemFirst");
        //金币
        UILabel lbCostGold = strengthenStructure.GetObj<UILabel>("costGold");
        //可给于的经验值
        UILabel lbProvideExp = strengthenStructure.GetObj<UILabel>("provideExp");
        //图标
        UISprite spTopItemIcon = strengthenStructure.GetObj<UISprite>("itemIcon");
        // The top block of the strengthen view repeats the icon, rank colour and name of the item.
        GlobalFunction.ChangeSpriteAtlas(spTopItemIcon, tItem.HaveIcon);
        //精炼
        UISprite spRank = strengthenStructure.GetObj<UISprite>("rank");
        SetSpriteColorByRank(m_currentEquipItem, spRank);
        //名称
        UILabel lbName = strengthenStructure.GetObj<UILabel>("topItemName");
        lbName.text = Global.GetString(tItem.Name);
        SetNameColorByRank(m_currentEquipItem, lbName);

        //战力展望
        UILabel lbScore = strengthenStructure.GetObj<UILabel>("score");
        // The score label's own text is the format string.
        lbScore.text = string.Format(LabelString.GetString(lbScore), m_currentEquipItem.GetScore());

        //复位次数
        UILabel lbRecast = strengthenStructure.GetObj<UILabel>("lbRecast");
        // The reset count line follows the same gold and grey rule as the info panel.
        ShowRecastInfo(m_currentEquipItem, lbRecast);

        //属性展望(强化等级)
        UILabel lbStrengthenMaxNum = strengthenStructure.GetObj<UILabel>("lbStrengthenMaxNum");
        UILabel lbStrengthenMax = strengthenStructure.GetObj<UILabel>("lbStrengthenMax");
        // The maximum-value preview uses the same rank rules as in the info panel.
        ShowStrengthenMaxInfo(m_currentEquipItem, lbStrengthenMaxNum, lbStrengthenMax);

        //精炼星级
        GameObject star = strengthenStructure.GetObj<GameObject>("star");
        
        UILabel lbRefineNum = strengthenStructure.GetObj<UILabel>("refineNum");
        // Three-argument overload: one star object with a number, not three separate stars.
        ShowRefineStar(m_currentEquipItem, star, lbRefineNum);	// 显示精炼星级

        UILabel lbExp = strengthenStructure.GetObj<UILabel>("exp");
        // The need for the next level is the bar maximum here.
        int maxExp = m_currentEquipItem.GetStrengthenNeedExp(false);
        // For example, exp 90 and need 120 gives "90/120".
        lbExp.text = m_currentEquipItem.exp + "/" + maxExp;
        UILabel lbLevel = strengthenStructure.GetObj<UILabel>("level");
        lbLevel.text = GetStrengthenShowLevel(m_currentEquipItem);

        UISlider slExp = strengthenStructure.GetObj<UISlider>("expSlider");
        // The ratio is capped at 1 when the stored experience is above this level's need.
        slExp.sliderValue = m_currentEquipItem.exp > maxExp ? 1f : (float)m_currentEquipItem.exp / (float)maxExp;

        //更新强化需要的进度条
        UISlider slExpUpdate = strengthenStructure.GetObj<UISlider>("expUpdateTip");
        // The tip slider starts where the real slider is. PreviewEquipmentStrengthenEffect moves
        // it when materials are ticked.
        slExpUpdate.sliderValue = m_currentEquipItem.exp > maxExp ? 1f : (float)m_currentEquipItem.exp / (float)maxExp;

        //属性
        ShowMainPropertyInfo(m_currentEquipItem, strengthenStructure);
        // Extra properties, skill and grid layout are drawn as in the info panel.
        ShowExtraPropertyInfo(m_currentEquipItem, strengthenStructure);
        ShowSkillInfo(m_currentEquipItem, strengthenStructure);
        RefreshPropertyGrid(strengthenStructure);

        // The level need is drawn as in the info panel, including the red colour when the hero is
        // too low.
        UILabel lbNeedLv = strengthenStructure.GetObj<UILabel>("needLv");
        lbNeedLv.text = string.Format(LabelString.GetString(lbNeedLv), m_currentEquipItem.limitLv);
        ChangeNeedLevelColor(m_currentEquipItem, lbNeedLv);

        GameObject needUnitObj = strengthenStructure.GetObj<GameObject>("needUnit");
        // Unit need text or icon, as in the info panel.
        UpdateNeedUnitInfoByType(needUnitObj, m_currentEquipItem.id);

        //显示材料
        ShowMaterials();

        // The tutorial step moves on once the strengthen view is open.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.EquipEnhance, FeatureTutorial.Step.Step2);
    }

    /// <summary>
    /// 显示左侧类型复选框
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowCheckBox(bool isShow)
    {
        // The type column on the left. It is hidden during strengthening.
        Obj_CheckBox.SetActive(isShow);
    }

    /// <summary>
    /// 强化界面初始化
    /// </summary>
    private void InitStrengthenShow()
    {
        // ShowStrengthen also clears the selected materials, so the counters below start from 0.
        ShowStrengthen(true);

        // Shows 0 selected, because the list was just cleared.
        ShowSelectMaterialCount();

        // Zero experience and zero cost. A cost of 0 is always affordable, so the cost label turns
        // neutral.
        ShowProvideExpAndCostCoin(0, 0);

        // The strengthen animation block is hidden until a strengthen is sent.
        ShowStrengthenItemAnimation(false);

        // With nothing chosen, the material detail shows its empty placeholder.
        ShowMaterialInfo(null, false);
    }

    /// <summary>
    /// 显示背包中可做为材料的装备
    /// </summary>
    private void ShowMaterials()
    {
        // The tutorial highlights at most the first six material cards, and starts again with each
        // rebuild.
        curTutorialMaterialIdx = 0;
        // The old tutorial list is cleared before the cards are rebuilt.
        EquipMaterialListTutorial.Clear();
        // Any earlier selection, count and cost are cleared before the cards are rebuilt.
        ClearSelecteMaterialInfo();

        //得到可以做为材料的装备实例
        List<EquipItem> materials = GlobalFunction.GetEquipmentsWhichCanBeMaterials(m_currentEquipItem.equipUuid);

        // The material grid and its template both come from the strengthen structure.
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UIGrid itemGrid = strengthenStructure.GetObj<UIGrid>("itemGrid");
        GameObject itemFirst = strengthenStructure.GetObj<GameObject>("itemFirst");

        // All copies from the last time are detached now, so the grid holds only the template
        // before cloning.
        DestroyAllMaterial();

        //为了显示特效改成了动态生成
        for (int i = 0; i < materials.Count; ++i)
        {
            // Each pass clones child 0, the hidden template, so after this loop the grid holds the
            // template plus one copy per material, in the same order as the materials list.
            NGUITools.AddChild(itemGrid.gameObject, itemGrid.gameObject.transform.GetChild(0).gameObject);
        }
        // All children are visited, template included, which is why i starts at 0 and skips 0.
        for (int i = 0; i < itemGrid.transform.childCount; ++i)
        {
            GameObject go = itemGrid.transform.GetChild(i).gameObject;
            // Child 0 is the template and stays hidden, so child i shows materials[i - 1].
            if (i == 0)
            {
                go.SetActive(false);
                continue;
            }
            // Clones of the inactive template start inactive, so each one is switched on here.
            go.SetActive(true);
            // For example, child 3 shows materials[2].
            EquipItem eq = materials[i - 1];
            if (EquipMaterialListTutorial.Count < 6)
            {
                EquipMaterialListTutorial.Add(go);
            }
            // Same naming as the bag cards. OnClickMaterialItem reads the uuid back from it.
            go.name = "Item_" + eq.equipUuid;
            // Replaces the handler cloned from the template.
            UIEventListener.Get(go).onClick = OnClickMaterialItem;

            WalnutUiStructure stru = go.GetComponent<WalnutUiStructure>();
            // Each card's tutorial marker starts hidden. ShowNxtMeterialSelected turns one on at a
            // time.
            stru.GetObj<GameObject>("tutorial").SetActive(false);

            //精炼次数
            GameObject star = stru.GetObj<GameObject>("star");

            // The star and count follow the same rule as the bag cards.
            if (eq.refineTime > 0)
            {
                star.SetActive(true);
                UILabel lbRefineNum = stru.GetObj<UILabel>("refineNum");
                lbRefineNum.text = eq.refineTime.ToString();
            }
            else
            {
                star.SetActive(false);
            }

            //图标
            UISprite icon = stru.GetObj<UISprite>("icon");
            // Icon and rank colour come from the material's own item row.
            VelbeRio.Table.Tab_Item tItem = VelbeRio.Table.TableManager.GetItemByID(eq.id);
            GlobalFunction.ChangeSpriteAtlas(icon, tItem.HaveIcon);

            //精炼等级色块
            UISprite spRank = stru.GetObj<UISprite>("rank");
            SetSpriteColorByRank(eq, spRank);

            //是否可以穿戴
            GameObject isLock = stru.GetObj<GameObject>("lock");
            // Lock and cross use the same rules as the bag cards, judged against the current hero.
            if (m_currentHero.IsHeroUnitCanWearEquipment(eq) && m_currentHero.GetHeroLevel() < eq.limitLv && !IsFromOrder)
            {
                isLock.SetActive(true);
            }
            else
            {
                isLock.SetActive(false);
            }

            //能否穿戴
            GameObject isCanEquip = stru.GetObj<GameObject>("cross");
            if (!m_currentHero.IsHeroUnitCanWearEquipment(eq) && !IsFromOrder)
            {
                isCanEquip.SetActive(true);
            }
            else
            {
                isCanEquip.SetActive(false);
            }
        }
        // The grid is laid out again next update. The scroll view, if present, returns to its
        // start.
        itemGrid.repositionNow = true;
        // The draggable panel is looked up on the grid's direct parent. If there is none, the
        // scroll position is left alone.
        UIDraggablePanel dp = itemGrid.transform.parent.GetComponent<UIDraggablePanel>();
        if (dp) {   
            dp.ResetPosition();
        }
    }

    /// <summary>
    /// 清除所有动态生成的材料
    /// </summary>
    private void DestroyAllMaterial()
    {
        // The grid is found through the strengthen structure, like in ShowMaterials.
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UIGrid itemGrid = strengthenStructure.GetObj<UIGrid>("itemGrid");
        // Walks backwards so that detaching a child does not shift the index of children not yet
        // visited. Child 0, the template, is always kept.
        for (int i = itemGrid.transform.childCount - 1; i >= 0; --i)
        {
            if (i == 0)
            {
                continue;
            }
            // Destroy only takes effect at the end of the frame, so the child is also detached
            // right away. Without that, ShowMaterials would still count the old cards when it
            // rebuilds the grid in the same frame, and the grid indices would no longer line up
            // with the materials list.
            UnityEngine.Object.Destroy(itemGrid.transform.GetChild(i).gameObject);
            itemGrid.transform.GetChild(i).parent = null;
        }
    }

    #endregion

    #region 强化相关点击

    /// <summary>
    /// 强化装备
    /// </summary>
    private void StrengthenItem()
    {
        // Checks run in order: no materials, round maximum, coins, then high-rank confirmation.
        // Only the last path sends.
        if (m_selectedMaterials.Count == 0)
        {
            ShowAlertMsg(24308);
            return;
        }

        //无法强化返回
        if (m_currentEquipItem.IsReachStrengthenMaxTimesInOneRound())
        {
            // Inside the round maximum, the message depends on IsReachStrengthenMaxTimes.
            if (m_currentEquipItem.IsReachStrengthenMaxTimes())
            {
                ShowAlertMsg(24358);
                return;
            }
            else
            {
                ShowAlertMsg(24362);
                return;
            }
        }

        //获取消耗金币是否足够
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        // The cost label is the only record of the cost, so it is read back instead of recomputed.
        UILabel lbCostGold = strengthenStructure.GetObj<UILabel>("costGold");
        int totalNeedCoin;
        // The cost is read back from the label that ShowProvideExpAndCostCoin wrote. The label
        // text must stay a plain integer for this parse to work.
        bool ret = int.TryParse(lbCostGold.text, out totalNeedCoin);
        // After a failed parse, totalNeedCoin is 0 and only a log is written, so the coin check
        // below passes.
        if (!ret)
        {
            Debug.LogError("Wrong coin num");
        }
        // For example, a cost of 800 with 500 coins opens the exchange dialog for 300.
        if (!IsCoinEnough(totalNeedCoin))
        {
            //金币跳转
            int curCoin = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
            // A lack of coins opens the exchange dialog for exactly the missing amount, and
            // nothing is sent.
            UIGlobalManager.Active.ShowExchangeWarningDialog(1, (totalNeedCoin - curCoin), string.Empty, string.Empty, null, string.Empty, string.Empty);
            return;
        }

        //是否使用了高品质装备
        if (CheckHasHighRankEquipment())
        {
            // A rank 3 or higher material shows the confirmation instead.
            // EnsureHighRankEquipmentAsMaterial sends later.
            SetEnsureStrengthenShow(true);
        }
        else
        {
            //播放强化的动画
            ShowStrengthenItemAnimation(true);
            //向服务器发送消息
            SendStrengthenEquipmentMsgToServer(m_currentEquipItem, m_selectedMaterials, false);
        }

        // The tutorial moves on even when the confirmation was opened instead of sending.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.EquipEnhance, FeatureTutorial.Step.Step4);
    }

    /// <summary>
    /// 发送强化装备消息给服务器
    /// </summary>
    private void SendStrengthenEquipmentMsgToServer(EquipItem m_currentEquipItem, List<EquipItem> m_selectedMaterials, bool isAutoStrengthen = false)
    {
        // The parameters hide the fields of the same names, so exactly the passed item and list
        // are sent. Automatic strengthens pass an empty list.
        NetworkEquip.SendEquipEnforce(m_currentEquipItem, m_selectedMaterials, isAutoStrengthen);
        // The screen waits for the server. UIWaiting.AddHideMessage lets the matching reply hide
        // the waiting screen.
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_EquipEnforce);
    }

    /// <summary>
    /// 强化后刷新强化界面上的物品
    /// </summary>
    public void RefreshEquipmentItemAfterStrengthen(bool isAutoStrengthen)
    {
        // Refreshes bag and counters at once. The item redraw itself waits for Update.
        Debug.Log("RefreshEquipmentItemAfterStrengthen");
        // Marks the server part of the strengthen as done. Update waits until the animation is
        // done too.
        m_isServerSendStrengthenInfo = true;
        // For an automatic strengthen this flag alone lets Update redraw, without waiting for an
        // animation.
        if (isAutoStrengthen)
        {
            m_isAutoStrengthenAfterRefine = true;
        }
        // Consumed materials have left playerEquip, so the bag counter is updated.
        RefreshEquipBag();
        RefreshEquipCheckStateOfNew();
        // The detail of the last tapped material is cleared, because that item may be gone.
        ShowMaterialInfo(null, false);
        // Swaps the cost button for the refine button when the round is now full.
        RefereshRefineBtnInStrengthen();

        //清除无用装备素材
        ClearUseLessMaterial();
    }

    /// <summary>
    /// 强化5次显示精炼按钮
    /// </summary>
    private void RefereshRefineBtnInStrengthen()
    {
        // The item is re-read from playerEquip so the new counts are checked, not the copy on
        // screen.
        EquipItem eq = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(m_currentEquipItem.equipUuid);
        // If the item is gone, the buttons are left unchanged.
        if (eq != null)
        {
            // Below the round maximum nothing changes here.
            if (eq.IsReachStrengthenMaxTimesInOneRound())
            {
                // Rank 1 items and items at the refine maximum cannot refine, so both buttons are
                // hidden. Otherwise the refine button takes the place of the cost button.
                if (eq.rank == 1 || eq.IsReachRefineMaxTimes())
                {
                    ShowRefineBtnAfterStrengthen(false, true);
                }
                else
                {
                    ShowRefineBtnAfterStrengthen(true);
                }
            }
        }
    }

    /// <summary>
    /// 强化5次显示HC精炼按钮
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="isAllNotShow"></param>
    private void ShowRefineBtnAfterStrengthen(bool isShow, bool isAllNotShow = false)
    {
        // Both buttons sit in the material block of the strengthen view.
        WalnutUiStructure costProvideStrucure = Obj_StrengthenMaterial.GetComponent<WalnutUiStructure>();
        GameObject btnCost = costProvideStrucure.GetObj<GameObject>("btnCost");
        GameObject btnRefine = costProvideStrucure.GetObj<GameObject>("btnRefine");
        // isAllNotShow wins over isShow, and both buttons are hidden.
        if (isAllNotShow)
        {
            btnCost.SetActive(false);
            btnRefine.SetActive(false);
        }
        else
        {
            // Otherwise exactly one of cost and refine is shown.
            btnCost.SetActive(!isShow);
            btnRefine.SetActive(isShow);
        }
    }

    /// <summary>
    /// 强化动画结束后刷新强化界面和装备背包的物品
    /// </summary>
    private void RefreshequipmentItemAfterStengthenAnimation(bool isRefreshStrengthen = true)
    {
        // Runs once per server reply, called by Update.
        Debug.Log("RefreshequipmentItemAfterStengthenAnimation");
        // All three flags are cleared first, so Update fires this refresh only once for each
        // server reply.
        m_isServerSendStrengthenInfo = false;
        m_isStrengthenAnimationFinished = false;
        m_isAutoStrengthenAfterRefine = false;
        // The updated item is read from playerEquip. If it is missing, only the material selection
        // is cleared.
        EquipItem eq = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(m_currentEquipItem.equipUuid);
        if (eq != null)
        {
            //之前的内容
            EquipItem oldEquipItem = new EquipItem();
            // The old values are copied before m_currentEquipItem is replaced.
            // GetDummyStengthenEquipItems needs both to work out the levels gained.
            oldEquipItem.CloneFrom(m_currentEquipItem);
            //刷新内容来源于playerEquip
            m_currentEquipItem = eq;
            //刷新后变化的内容
            m_currentHero.InitEquipList(LobbyNetworkManager.playerEquip);
            // Automatic strengthens pass false and skip the strengthen panel animation.
            if (isRefreshStrengthen)
            {
                RefreshStrengthenPanel(oldEquipItem);
            }
            //刷新背包和物品
            ShowEquipmentInfo(m_currentEquipItem);

            // The slot to list again comes from the item's equipPart.
            Global.HeroEquipList type = (Global.HeroEquipList)m_currentEquipItem.equipPart;
            List<EquipItem> equips = new List<EquipItem>();
            // Rebuilds the cards with the list of items this hero can wear.
            equips = m_currentHero.GetCanWearEquipsItemByType(type, LobbyNetworkManager.playerEquip);
            ShowEquipItems(equips);
        }
        // Clears ticks on the material cards, which ShowMaterials rebuilt when the panel was
        // refreshed.
        ClearSelectMaterial();
    }

    /// <summary>
    /// Replays the strengthen result on the strengthen view: hides the preview slider, animates the
    /// bar through each level gained, and then rebuilds the material cards, since consumed ones are
    /// gone.
    /// </summary>
    private void RefreshStrengthenPanel(EquipItem oldEquipItem)
    {
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UILabel lbScore = strengthenStructure.GetObj<UILabel>("score");
        UILabel lbLevel = strengthenStructure.GetObj<UILabel>("level");
        UISlider slExpUpdate = strengthenStructure.GetObj<UISlider>("expUpdateTip");
        // The tip slider from the preview is hidden, so only the animated bar is seen.
        slExpUpdate.gameObject.SetActive(false);
        UILabel lbMainProp = strengthenStructure.GetObj<UILabel>("mainProp");
        UILabel lbMainPropValue = strengthenStructure.GetObj<UILabel>("maiPropValue");
        // The property name is set now. The value follows step by step through the animation.
        lbMainProp.text = GetEquipmentMainAttrbuteExplain(m_currentEquipItem.mainProperty);
        UILabel lbExp = strengthenStructure.GetObj<UILabel>("exp");
        UISlider slExp = strengthenStructure.GetObj<UISlider>("expSlider");

        List<EquipItem> dummyStengthenEquipItems = new List<EquipItem>();
        // One entry for each level passed since the old totalEnforceTime. The slider animation
        // fills a full bar for each entry.
        List<int> expList = m_currentEquipItem.GetStrengthenNeedExpList(oldEquipItem.totalEnforceTime);
        // One preview item per level gained, used for the score and value shown at each step.
        dummyStengthenEquipItems = GetDummyStengthenEquipItems(oldEquipItem, expList);

        // UpdateSliderAnim then runs the animation from Update.
        StartSliderAnim(lbExp, slExp, expList, dummyStengthenEquipItems, lbScore, lbMainPropValue, lbLevel);
        // Consumed items are no longer offered as materials.
        ShowMaterials();
    }

    /// <summary>
    /// Builds one preview item for each level gained, each from the old item plus the experience
    /// needed so far. Returns null when the level count exceeds the list of needs.
    /// </summary>
    private List<EquipItem> GetDummyStengthenEquipItems(EquipItem oldEquipItem, List<int> needExpList)
    {
        // Number of levels gained by this strengthen. Example: the old total was 2 and the new
        // total is 5, so 3 preview items are built, with cumulative experience need[0],
        // need[0]+need[1] and need[0]+need[1]+need[2].
        int strengthenTimes = m_currentEquipItem.totalEnforceTime - oldEquipItem.totalEnforceTime;
        List<EquipItem> dummyStengthenEquipItems = new List<EquipItem>();
        int expAdd = 0;

        // If more levels were gained than there are experience entries, the preview cannot be
        // built and null is returned.
        if (strengthenTimes > needExpList.Count)
        {
            Debug.LogError("totalEnforceTime count more then needExpList count");
            return null;
        }

        for (int i = 0; i < strengthenTimes; ++i)
        {
            // Experience adds up, so each preview item shows the stats after one more level,
            // starting from the old item.
            expAdd += needExpList[i];
            // Each preview starts from the old item, not from the previous preview, with the
            // running total of experience.
            EquipItem item = GlobalFunction.StrengthenEquipment(oldEquipItem, expAdd);
            dummyStengthenEquipItems.Add(item);
        }
        return dummyStengthenEquipItems;
    }

    /// <summary>
    /// Runs every frame. The two animations advance before the strengthen refresh check.
    /// </summary>
    void Update()
    {
        // Moves the experience bar while a strengthen result is animating.
        UpdateSliderAnim();

        // Moves the reset numbers while a reset is animating.
        UpdateRecastNumAim();
        // The refresh after strengthening needs both the server reply
        // (m_isServerSendStrengthenInfo) and the end of the animation. Whichever comes last
        // triggers it, so the new numbers never show before the animation is over.
        if (m_isServerSendStrengthenInfo && m_isStrengthenAnimationFinished)
        {
            // This refresh clears both flags, so it runs once for each reply.
            RefreshequipmentItemAfterStengthenAnimation();
        }
        else if (m_isAutoStrengthenAfterRefine)
        {
            // The automatic path refreshes without the strengthen panel animation.
            RefreshequipmentItemAfterStengthenAnimation(false);
        }
    }

    #endregion

    #region 经验条动画

    /// <summary>
    /// 更新经验条动画
    /// </summary>
    private void UpdateSliderAnim()
    {
        // Without an item there is nothing to animate, and the frame is skipped.
        if (m_currentEquipItem == null)
        {
            return;
        }
        if (!isPlayExpSliderAnimation)
        {
            return;
        }

        if (isPlayExpSliderAnimation)
        {
            // Time advances before the labels are drawn, so the first frame already shows a little
            // progress.
            curMoveTime += Time.deltaTime;
            // Each list entry fills the bar over one second. curMoveTime goes from 0 to 1 and is
            // capped at 1, so the exact check below is reached.
            if (curMoveTime > 1)
            {
                curMoveTime = 1;
            }

            // An empty queue ends the animation. StartSliderAnim can hand over an empty list when
            // no level was gained.
            if (m_needExpList.Count == 0)
            {
                isPlayExpSliderAnimation = false;
                StopSliderAnim();
                return;
            }

            // Decided per frame, because the list may drop to one entry during the animation.
            int needExp = 0;
            // While more than one entry is left, the current level is passed completely, so the
            // bar fills to that level's full need.
            if (m_needExpList.Count > 1)
            {
                //不精炼，显示最大经验值
                needExp = m_needExpList[0];
            }
            else
            {
                // On the last entry the bar stops at the item's leftover experience, unless the
                // round is at its maximum, where it shows as full.
                needExp = m_currentEquipItem.IsReachStrengthenMaxTimesInOneRound() ? m_needExpList[0] : m_currentEquipItem.exp;
            }

            // For example, a need of 120 halfway through the second shows "60/120".
            m_lbExpForAni.text = (curMoveTime * needExp).ToString("0") + "/" + m_needExpList[0];
            // The slider ratio is capped at 1 when the shown experience reaches or passes the
            // level's need.
            float expValue = needExp >= m_needExpList[0] ? 1f : (float)needExp / (float)m_needExpList[0];
            // For example, 30 left over on a need of 120 gives a ratio of 0.25, so the bar fills
            // from 0 to 0.25 over the second.
            m_expSliderForAni.sliderValue = expValue * curMoveTime;

            // At the end of each second, the score and main value of the next preview item are
            // shown, and both queues move on by one.
            if (curMoveTime == 1f)
            {
                // The preview queue can be shorter than the need queue. Then the score and value
                // stay as they were.
                if (m_dummyStengthenEquipItems.Count > 0)
                {
                    m_lbScore.text = string.Format(LabelString.GetString(m_lbScore), m_dummyStengthenEquipItems[0].GetScore());
                    m_lbMainPropValue.text = m_dummyStengthenEquipItems[0].mpValue.ToString("0.0");
                    // The level label shows the item's final level at every step, not each level
                    // in between.
                    m_lbLevel.text = GetStrengthenShowLevel(m_currentEquipItem);
                }

                // Resets time for the next entry before both queues drop their head.
                curMoveTime = 0;
                if (m_needExpList.Count > 0)
                {
                    m_needExpList.RemoveAt(0);
                }
                if (m_dummyStengthenEquipItems.Count > 0)
                {
                    m_dummyStengthenEquipItems.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// 开始播放游标动画
    /// </summary>
    /// <param name="lbExp"></param>
    /// <param name="slExp"></param>
    /// <param name="expList"></param>
    /// <param name="dummyStengthenEquipItems"></param>
    /// <param name="lbLevel"></param>
    private void StartSliderAnim(UILabel lbExp, UISlider slExp, List<int> expList, List<EquipItem> dummyStengthenEquipItems, UILabel lbScore, UILabel lbMainPropValue, UILabel lbLevel)
    {
        // Labels are stored so Update can write to them later.
        m_lbExpForAni = lbExp;
        m_expSliderForAni = slExp;
        // The lists are kept by reference. StopSliderAnim clears them, which also empties the
        // lists passed in here.
        m_needExpList = expList;
        m_dummyStengthenEquipItems = dummyStengthenEquipItems;

        // These label fields are shared with the reset number animation.
        m_lbScore = lbScore;
        m_lbMainPropValue = lbMainPropValue;
        m_lbLevel = lbLevel;

        // Starts at time 0. The next Update begins filling the first entry.
        isPlayExpSliderAnimation = true;
        curMoveTime = 0;
    }

    /// <summary>
    /// 关闭游标动画
    /// </summary>
    private void StopSliderAnim()
    {
        // Stops the animation before the queues are emptied, so Update no longer reads them.
        isPlayExpSliderAnimation = false;

        // Clearing also empties the lists the caller passed to StartSliderAnim.
        m_needExpList.Clear();
        m_dummyStengthenEquipItems.Clear();
    }

    #endregion

    /// <summary>
    /// 仅仅刷新资源数据
    /// </summary>
    public void RefreshResOnly()
    {
        // Called after resources change, so cost labels that were red can turn neutral.
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UILabel lbCostGold = strengthenStructure.GetObj<UILabel>("costGold");

        // These parses expect the cost labels to hold plain integers, as written by
        // ShowProvideExpAndCostCoin and RefineEquip. Only the colour goes back to neutral here; a
        // red colour is never set again.
        int totalNeedCoin = int.Parse(lbCostGold.text);
        if (IsCoinEnough(totalNeedCoin))
        {
            lbCostGold.color = DataTables.GameConst.Color_White_Neutral;
        }

        // The refine costs are checked the same way, from the labels RefineEquip wrote.
        WalnutUiStructure refineStructure = Obj_Refine.GetComponent<WalnutUiStructure>();
        UILabel lbNeedGold = refineStructure.GetObj<UILabel>("needGold");
        UILabel lbNeedMetal = refineStructure.GetObj<UILabel>("needMetal");
        // Both labels must already hold plain numbers. Before RefineEquip has run, they hold
        // whatever text the prefab has.
        int needGold = int.Parse(lbNeedGold.text);
        int needMetal = int.Parse(lbNeedMetal.text);
        if (IsCoinEnough(needGold))
        {
            lbNeedGold.color = DataTables.GameConst.Color_White_Neutral;
        }
        if (IsMetalEnough(needMetal))
        {
            lbNeedMetal.color = DataTables.GameConst.Color_White_Neutral;
        }
    }

    #region 强化前确认

    /// <summary>
    /// 强化前的提示
    /// </summary>
    /// <param name="isShow"></param>
    private void SetEnsureStrengthenShow(bool isShow)
    {
        // The confirmation dialog sits in the strengthen structure under "ensure".
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        GameObject ensureObj = strengthenStructure.GetObj<GameObject>("ensure");
        ensureObj.SetActive(isShow);
    }

    /// <summary>
    /// 确认使用高品质装备
    /// </summary>
    private void EnsureHighRankEquipmentAsMaterial()
    {
        // Closes the dialog, then does what StrengthenItem does when no confirmation is needed.
        CloseEnsureStrengthen();
        // The animation starts at the same time as the request, as in StrengthenItem.
        ShowStrengthenItemAnimation(true);
        SendStrengthenEquipmentMsgToServer(m_currentEquipItem, m_selectedMaterials, false);
        Debug.Log("EnsureHighRankEquipmentAsMaterial");
    }

    /// <summary>
    /// 关闭强化前确认
    /// </summary>
    private void CloseEnsureStrengthen()
    {
        // Only hides the dialog. The selected materials stay ticked.
        Debug.Log("CloseEnsureStrengthen");

        SetEnsureStrengthenShow(false);
    }

    #endregion

    #region 强化动画

    /// <summary>
    /// 是否显示强化动画
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowStrengthenItemAnimation(bool isShow)
    {
        // The animation block sits in the strengthen structure under "show".
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        GameObject showObj = strengthenStructure.GetObj<GameObject>("show");
        // Hiding needs only this line. Everything below fills the slots when showing.
        showObj.SetActive(isShow);

        if (isShow)
        {
            WalnutUiStructure showStruc = showObj.GetComponent<WalnutUiStructure>();

            // Six icon, six empty and six rank slots, in the same order.
            List<UISprite> spItems = GetSpItems(showStruc);
            List<GameObject> emptyItems = GetEmptyItems(showStruc);
            List<UISprite> rankItems = GetSpRanks(showStruc);

            // The animation has a fixed number of slots. If more materials were selected than
            // there are slots, filling them in would index past the end of the slot lists.
            if (m_selectedMaterials.Count > spItems.Count || m_selectedMaterials.Count > rankItems.Count)
            {
                Debug.LogError("m_selectedMaterials.Count > spItems.Count");
                return;
            }

            // The loop covers all six slots, so unused ones show their empty frame.
            for (int i = 0; i < rankItems.Count; ++i)
            {
                // For example, with 4 materials, slots 1 to 4 show icons and slots 5 and 6 show
                // empty frames.
                if (i < m_selectedMaterials.Count)
                {
                    spItems[i].transform.parent.gameObject.SetActive(true);
                    emptyItems[i].gameObject.SetActive(false);
                    EquipItem eq = m_selectedMaterials[i];
                    // The icon id comes from the material's item row.
                    GlobalFunction.ChangeSpriteAtlas(spItems[i], GetEquipmentItemIcon(eq.id));
                    SetSpriteColorByRank(eq, rankItems[i]);
                }
                else
                {
                    spItems[i].transform.parent.gameObject.SetActive(false);
                    emptyItems[i].gameObject.SetActive(true);
                }
            }

            // The centre shows the item being strengthened.
            UISprite spMain = showStruc.GetObj<UISprite>("main");
            UISprite spMainRank = showStruc.GetObj<UISprite>("mainRank");

            GlobalFunction.ChangeSpriteAtlas(spMain, GetEquipmentItemIcon(m_currentEquipItem.id));
            SetSpriteColorByRank(m_currentEquipItem, spMainRank);

            GameObject other = showStruc.GetObj<GameObject>("other");

            Animation anim = other.GetComponent<Animation>();
            // The rotation animation starts together with the sound. The two timers below end the
            // sequence.
            ActiveAnimation aa = ActiveAnimation.Play(anim.animation, "Strengthen_Rotation", AnimationOrTween.Direction.Forward);
            // The sound name is passed to the sound manager through PlaySound.
            PlaySound("UI_Equipment_Enhance");

            // The animation runs on timers: 2 s later the end particles play, and 1 s after that
            // ShowStrengthenItemAnimaion sets m_isStrengthenAnimationFinished.
            Invoke("ShowStrengthenProcess", 2);
        }
    }

    /// <summary>
    /// 获取强化动画中材料的等级色块
    /// </summary>
    private static List<UISprite> GetSpRanks(WalnutUiStructure showStruc)
    {
        // The six rank sprites are read in fixed order, matching the six-material limit.
        List<UISprite> rankItems = new List<UISprite>();

        UISprite rank1 = showStruc.GetObj<UISprite>("rank1");
        UISprite rank2 = showStruc.GetObj<UISprite>("rank2");
        UISprite rank3 = showStruc.GetObj<UISprite>("rank3");
        UISprite rank4 = showStruc.GetObj<UISprite>("rank4");
        UISprite rank5 = showStruc.GetObj<UISprite>("rank5");
        UISprite rank6 = showStruc.GetObj<UISprite>("rank6");
        rankItems.Add(rank1);
        rankItems.Add(rank2);
        rankItems.Add(rank3);
        rankItems.Add(rank4);
        rankItems.Add(rank5);
        rankItems.Add(rank6);
        return rankItems;
    }

    /// <summary>
    /// The six empty frames, in the same order as the icons and rank sprites.
    /// </summary>
    private static List<GameObject> GetEmptyItems(WalnutUiStructure showStruc)
    {
        List<GameObject> emptyItems = new List<GameObject>();
        GameObject empty1 = showStruc.GetObj<GameObject>("empty1");
        GameObject empty2 = showStruc.GetObj<GameObject>("empty2");
        GameObject empty3 = showStruc.GetObj<GameObject>("empty3");
        GameObject empty4 = showStruc.GetObj<GameObject>("empty4");
        GameObject empty5 = showStruc.GetObj<GameObject>("empty5");
        GameObject empty6 = showStruc.GetObj<GameObject>("empty6");
        emptyItems.Add(empty1);
        emptyItems.Add(empty2);
        emptyItems.Add(empty3);
        emptyItems.Add(empty4);
        emptyItems.Add(empty5);
        emptyItems.Add(empty6);
        return emptyItems;
    }

    /// <summary>
    /// The six icon sprites. Their parents are shown or hidden per slot.
    /// </summary>
    private static List<UISprite> GetSpItems(WalnutUiStructure showStruc)
    {
        List<UISprite> spItems = new List<UISprite>();
        UISprite item1 = showStruc.GetObj<UISprite>("item1");
        UISprite item2 = showStruc.GetObj<UISprite>("item2");
        UISprite item3 = showStruc.GetObj<UISprite>("item3");
        UISprite item4 = showStruc.GetObj<UISprite>("item4");
        UISprite item5 = showStruc.GetObj<UISprite>("item5");
        UISprite item6 = showStruc.GetObj<UISprite>("item6");
        spItems.Add(item1);
        spItems.Add(item2);
        spItems.Add(item3);
        spItems.Add(item4);
        spItems.Add(item5);
        spItems.Add(item6);
        return spItems;
    }

    /// <summary>
    /// First timer step, two seconds after the start: particles play, then one second later the
    /// animation ends.
    /// </summary>
    private void ShowStrengthenProcess()
    {
        PlayStrengthenEndParticleSystem();
        Invoke("ShowStrengthenItemAnimaion", 1);
    }

    /// <summary>
    /// Hides the animation and marks it finished. Update then refreshes once the reply has also
    /// arrived.
    /// </summary>
    private void ShowStrengthenItemAnimaion()
    {
        ShowStrengthenItemAnimation(false);
        m_isStrengthenAnimationFinished = true;
    }

    /// <summary>
    /// The end burst sits under "end" in the animation block.
    /// </summary>
    private void PlayStrengthenEndParticleSystem()
    {
        Debug.Log("PlayStrengthenEndParticleSystem");
        GameObject end = GetStrengthenEndObj();
        ParticleSystem particle = end.GetComponent<ParticleSystem>();
        // Stop and then Play restarts the particles even if the last burst is still running.
        particle.Stop();
        particle.Play();
        PlaySound("UI_Reward_pop_1");
    }

    /// <summary>
    /// 获取特效父物体
    /// </summary>
    /// <returns></returns>
    private GameObject GetStrengthenEndObj()
    {
        // The "end" object is found through two structures: strengthen, then its "show" child.
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        GameObject showObj = strengthenStructure.GetObj<GameObject>("show");
        WalnutUiStructure showStruc = showObj.GetComponent<WalnutUiStructure>();
        GameObject end = showStruc.GetObj<GameObject>("end");
        return end;
    }

    /// <summary>
    /// 获取物品id的图标
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    private int GetEquipmentItemIcon(int itemId)
    {
        // A missing table row would make this line fail, because tItem is dereferenced directly.
        VelbeRio.Table.Tab_Item tItem = VelbeRio.Table.TableManager.GetItemByID(itemId);
        return tItem.HaveIcon;
    }

    #endregion

    #region 强化材料/装备

    /// <summary>
    /// 当前装备是否有高等级的
    /// </summary>
    /// <returns></returns>
    private bool CheckHasHighRankEquipment()
    {
        // Materials of rank 3 or higher count as high quality. Blue is assumed to be the third
        // colour in Global.EquipmentRank, going by GetEquipColorByRank.
        int highRank = 3;
        // Find returns the first match or null. The lambda captures highRank.
        EquipItem eq = m_selectedMaterials.Find((EquipItem s) =>
        {
            return s.rank >= highRank;
        });
        // True when at least one selected material reaches rank 3.
        return eq == null ? false : true;
    }

    /// <summary>
    /// 清除选择的材料信息
    /// </summary>
    private void ClearSelecteMaterialInfo()
    {
        // Clears the ticks, shows count 0, and zeroes experience and cost.
        ClearSelectMaterial();
        ShowSelectMaterialCount();
        ShowProvideExpAndCostCoin(0, 0);
    }

    /// <summary>
    /// 点击强化装备
    /// </summary>
    /// <param name="go"></param>
    private void OnClickMaterialItem(GameObject go)
    {
        // Material cards use the same name format as bag cards.
        if (!go.name.Contains("_"))
        {
            Debug.LogError("wrong item name");
            return;
        }

        // For "Item_abc", p[1] is "abc".
        string[] p = go.name.Split('_');
        string uuid = p[1];

        //装备实例
        EquipItem eq = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(uuid);
        // The detail is shown before the toggle, so it also appears when a card is unticked.
        ShowMaterialInfo(eq);
        WalnutUiStructure strengthenStructure = go.GetComponent<WalnutUiStructure>();

        // The card's "select" marker is the source of truth for the toggle.
        GameObject goSelect = strengthenStructure.GetObj<GameObject>("select");
        //取消选择
        if (goSelect.activeInHierarchy)
        {
            // Unticking: the marker goes off and the item leaves the list.
            goSelect.SetActive(false);
            m_selectedMaterials.Remove(eq);
        }
        else
        {
            //材料装备个数限制
            if (m_selectedMaterials.Count == 6)
            {
                // At six materials, ticking stops with a message. Unticking is still allowed
                // above.
                ShowAlertMsg(24365);
                return;
            }
            //检查强化是否可以继续
            if (CheckStrengthenItem())
            {
                return;
            }
            // Only ticks that passed both checks reach the list.
            goSelect.SetActive(true);
            m_selectedMaterials.Add(eq);
        }

        // The count label follows the list size.
        ShowSelectMaterialCount();

        // Experience and coin cost are recomputed from the whole selection on every tap, not
        // adjusted step by step, so adding and removing cards can never drift.
        int provideTotalExp = 0;
        for (int i = 0; i < m_selectedMaterials.Count; ++i)
        {
            EquipItem equipMaterial = m_selectedMaterials[i];
            // Each material gives its own experience when consumed.
            int provideExp = equipMaterial.GetProvideExpAsMaterial();
            provideTotalExp += provideExp;
        }
        // For example, materials giving 50 and 70 experience make 120, and the coin cost is
        // computed from 120.
        int totalNeedCoin = m_currentEquipItem.GetStengthenNeedCostCoinByProvidExp(provideTotalExp);
        ShowProvideExpAndCostCoin(provideTotalExp, totalNeedCoin);

        // The preview labels follow the new total.
        PreviewEquipmentStrengthenEffect(provideTotalExp);
    }

    /// <summary>
    /// 检查强化是否可以继续
    /// </summary>
    /// <returns></returns>
    private bool CheckStrengthenItem()
    {
        // Only the round count is compared, with ==. Any other value lets the tick through.
        bool isReachMax = false;
        // Strengthening is blocked once the round count reaches its maximum. The message depends
        // on whether refining is still possible (24362) or the refine count is also at its maximum
        // (24358).
        if (m_currentEquipItem.enforceTime == Global.EquipmentStrengthenMaxTimesInOneRound)
        {
            if (m_currentEquipItem.refineTime < Global.EquipmentRefineMaxTimes)
            {
                ShowAlertMsg(24362);
            }
            else
            {
                ShowAlertMsg(24358);
            }
            isReachMax = true;
        }
        // True means "stop": the caller returns without ticking.
        return isReachMax;
    }

    /// <summary>
    /// 显示选中的材料信息
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="isShow"></param>
    private void ShowMaterialInfo(EquipItem eq, bool isShow = true)
    {
        // The detail block sits under "material" in the strengthen structure.
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        GameObject materialObj = strengthenStructure.GetObj<GameObject>("material");
        WalnutUiStructure materialStructure = materialObj.GetComponent<WalnutUiStructure>();
        GameObject infoObj = materialStructure.GetObj<GameObject>("info");
        GameObject emptyObj = materialStructure.GetObj<GameObject>("empty");

        //物品图标
        UISprite spIcon = materialStructure.GetObj<UISprite>("icon");
        //精炼等级
        UISprite spRank = materialStructure.GetObj<UISprite>("rank");

        GameObject needUnit = materialStructure.GetObj<GameObject>("needUnit");
        UILabel lbNeedLv = materialStructure.GetObj<UILabel>("needlevel");
        UILabel lbScore = materialStructure.GetObj<UILabel>("score");

        GameObject star = materialStructure.GetObj<GameObject>("star");
        UILabel lbRefineNum = materialStructure.GetObj<UILabel>("refineNum");

        UILabel lbName = materialStructure.GetObj<UILabel>("name");

        // With isShow false, the empty placeholder is shown and eq is not read.
        if (isShow)
        {
            if (eq == null)
            {
                Debug.LogError("material is null");
                return;
            }

            // The table row gives icon and name.
            VelbeRio.Table.Tab_Item tItem = VelbeRio.Table.TableManager.GetItemByID(eq.id);
            infoObj.SetActive(true);
            emptyObj.SetActive(false);

            GlobalFunction.ChangeSpriteAtlas(spIcon, tItem.HaveIcon);
            SetSpriteColorByRank(eq, spRank);
            //精炼星级
            ShowRefineStar(eq, star, lbRefineNum);

            // The unit need is drawn before its label is coloured below.
            UpdateNeedUnitInfoByType(needUnit, eq.id);

            lbNeedLv.text = string.Format(LabelString.GetString(lbNeedLv), eq.limitLv);
            ChangeNeedLevelColor(eq, lbNeedLv);

            // The unit label inside the need block is coloured red when the hero's unit cannot use
            // the material.
            UILabel lbInfoLabel = needUnit.GetComponent<WalnutUiStructure>().GetObj<UILabel>("InfoLabel");
            //增加需要兵种的颜色
            ChangeNeedUnitColor(eq, lbInfoLabel);

            lbScore.text = string.Format(LabelString.GetString(lbScore), eq.GetScore());
            lbName.text = Global.GetString(tItem.Name);
            // The name takes the colour already set on the rank sprite.
            lbName.color = spRank.color;
        }
        else
        {
            // The placeholder takes the place of all the details.
            infoObj.SetActive(false);
            emptyObj.SetActive(true);
        }
    }

    /// <summary>
    /// 精炼等级显示
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="star"></param>
    private static void ShowRefineStar(EquipItem eq, GameObject refineStar, UILabel lbRefineNum)
    {
        // For example, refineTime 2 shows the star with "2". A count of 0 hides the star.
        if (eq.refineTime > 0)
        {
            refineStar.SetActive(true);
            lbRefineNum.text = eq.refineTime.ToString();
        }
        else
        {
            refineStar.SetActive(false);
        }
    }

    /// <summary>
    /// 修改需要等级颜色
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="lbNeedLevel"></param>
    private void ChangeNeedLevelColor(EquipItem eq, UILabel lbNeedLevel)
    {
        // The required level is shown in red when the hero is too low, except on the order screen.
        if (m_currentHero.GetHeroLevel() < eq.limitLv && !IsFromOrder)
        {
            lbNeedLevel.color = DataTables.GameConst.Color_Red_Negative;
        }
        else
        {
            lbNeedLevel.color = DataTables.GameConst.Color_White_Neutral;
        }
    }

    /// <summary>
    /// 修改需要兵种颜色
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="lbNeedLevel"></param>
    private void ChangeNeedUnitColor(EquipItem eq, UILabel lbNeedUnit)
    {
        // Red when the current hero's unit cannot use the item. On the order screen it stays
        // neutral.
        if (!m_currentHero.IsHeroUnitCanWearEquipment(eq) && !IsFromOrder)
        {
            lbNeedUnit.color = DataTables.GameConst.Color_Red_Negative;
        }
        else
        {
            lbNeedUnit.color = DataTables.GameConst.Color_White_Neutral;
        }
    }

    /// <summary>
    /// 计算强化提升结果
    /// </summary>
    /// <param name="selectedMaterials"></param>
    private void PreviewEquipmentStrengthenEffect(int provideTotalExp)
    {
        // The next level's need decides whether the selection reaches a level.
        int needExp = m_currentEquipItem.GetStrengthenNeedExp(false);
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UISlider slExpSlider = strengthenStructure.GetObj<UISlider>("expSlider");
        // The real slider is set to 0, so only the tip slider shows the projected fill.
        slExpSlider.sliderValue = 0;

        UISlider slExpUpdate = strengthenStructure.GetObj<UISlider>("expUpdateTip");
        // The tip slider is shown again, since RefreshStrengthenPanel hid it.
        slExpUpdate.gameObject.SetActive(true);

        //属性提示
        UILabel lbScore = strengthenStructure.GetObj<UILabel>("score");
        UILabel lbLv = strengthenStructure.GetObj<UILabel>("level");
        UILabel lbMainPropValue = strengthenStructure.GetObj<UILabel>("maiPropValue");
        UILabel lbExp = strengthenStructure.GetObj<UILabel>("exp");

        // For example, stored exp 40 plus 100 from materials gives 140. Against a need of 120, a
        // strengthened copy is built.
        int afterProvideTotalExp = provideTotalExp + m_currentEquipItem.exp;

        // Only when the selected experience reaches the next level is a strengthened copy built
        // and the "+" differences shown. Below that threshold only the bar moves, and any old "+"
        // text is removed.
        if (afterProvideTotalExp >= needExp)
        {
            // A preview copy is built from the item and the selected experience, so the real item
            // keeps its values.
            EquipItem strengthened = GlobalFunction.StrengthenEquipment(m_currentEquipItem, provideTotalExp);
            // The gains are worked out as strengthened minus current, for main value, score and
            // level.
            float diffMainVal = strengthened.mpValue - m_currentEquipItem.mpValue;
            int diffScore = strengthened.GetScore() - m_currentEquipItem.GetScore();
            // The level gain shown is the difference of enforceTime.
            int diffLevel = strengthened.enforceTime-m_currentEquipItem.enforceTime;
            // Under 3 strengthen levels, the preview shows progress towards the next level. From 3
            // on, it adds the last level's need to the leftover experience, so the overflow check
            // below shows the bar as full.
            int currentNeedExp = strengthened.enforceTime<3?strengthened.GetStrengthenNeedExp(false):strengthened.GetLastStrengthenNeedExp();
            int currentExp = strengthened.enforceTime<3?strengthened.exp:(currentNeedExp + strengthened.exp);
            // The tip is shown only when both score and main value go up. Otherwise the labels
            // keep the text they had.
            if (diffScore > 0 && diffMainVal > 0)
            {
                // NGUI colour markup: the text inside [00ff00] ... [-] is drawn in green.
                // GetStrengthenTipValue and RemoveStrengthenTipValue find the tip by looking for "
                // [00ff00]".
                string strengthenTipTemplate = " [00ff00]+{0}[-]";

                //漏出的更新后的经验值
                if (currentExp > currentNeedExp)
                {
                    //显示下一级经验条上限的经验值
                    lbExp.text = string.Format("{0}/{1}", currentNeedExp, currentNeedExp);
                }
                else
                {
                    lbExp.text = string.Format("{0}/{1}", currentExp,currentNeedExp);
                }

                // The tip slider is capped at 1 when the projection passes the level's need.
                slExpUpdate.sliderValue = currentExp > currentNeedExp ? 1f : (float)currentExp / (float)currentNeedExp;

                //具体提示信息
                lbScore.text = GetStrengthenTipValue(lbScore.text, strengthenTipTemplate, diffScore.ToString());
                lbLv.text = GetStrengthenTipValue(lbLv.text, strengthenTipTemplate, diffLevel.ToString());
                lbMainPropValue.text = GetStrengthenTipValue(lbMainPropValue.text, strengthenTipTemplate, diffMainVal.ToString("0.0"));
            }
            else if (m_currentEquipItem.enforceTime == 3)
            {
                // With no gain at enforceTime 3, only a log is written and the labels keep their
                // text.
                Debug.Log("max enforceTime");
            }
            else
            {
                Debug.LogError("StrengthenEquipment false");
            }
        }
        else
        {
            // For example, 40 stored plus 30 selected against a need of 120 shows "70/120".
            lbExp.text = string.Format("{0}/{1}", afterProvideTotalExp, needExp);
            // The ratio is not capped here, since below the threshold it is under 1 whenever the
            // need is positive.
            slExpUpdate.sliderValue = (float)afterProvideTotalExp / (float)needExp;

            //去除总提示
            lbScore.text = RemoveStrengthenTipValue(lbScore.text);
            lbLv.text = RemoveStrengthenTipValue(lbLv.text);
            lbMainPropValue.text = RemoveStrengthenTipValue(lbMainPropValue.text);
        }
    }

    /// <summary>
    /// 替换已存在的文字标识
    /// </summary>
    /// <param name="current"></param>
    /// <param name="template"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    private string GetStrengthenTipValue(string current, string template, string value)
    {
        // Empty text returns the word "error", which then shows in the label.
        if (string.IsNullOrEmpty(current))
        {
            return "error";
        }
        // For example, "5/8" becomes "5/8 [00ff00]+1[-]". A later call with 2 turns it into "5/8
        // [00ff00]+2[-]".
        int tipIndex = -1;
        if (!current.Contains("[00ff00]"))
        {
            return current + string.Format(template, value);
        }
        else
        {
            // The tip starts at the space before the colour tag. Cutting there replaces an earlier
            // tip instead of adding a second one.
            tipIndex = current.IndexOf(" [00ff00]");
            // Index 0 would mean the label is nothing but a tip, with no base text to keep, so it
            // falls through to "error".
            if (tipIndex > 0)
            {
                string before = current.Substring(0, tipIndex);
                return before + string.Format(template, value);
            }
        }
        return "error";
    }

    private string RemoveStrengthenTipValue(string current)
    {
        // Empty text gives "error", as in GetStrengthenTipValue.
        if (string.IsNullOrEmpty(current))
        {
            return "error";
        }
        int tipIndex = -1;
        // For example, "5/8 [00ff00]+1[-]" goes back to "5/8".
        if (current.Contains("[00ff00]"))
        {
            tipIndex = current.IndexOf(" [00ff00]");
            if (tipIndex > 0)
            {
                string before = current.Substring(0, tipIndex);
                return before;
            }
        }
        // Text without a tip, or with the tip at index 0, is returned unchanged.
        return current;
    }

    /// <summary>
    /// 显示经验以及经验转换为的金币数量
    /// </summary>
    /// <param name="provideTotalExp"></param>
    /// <param name="totalNeedCoin"></param>
    private void ShowProvideExpAndCostCoin(int provideTotalExp, int totalNeedCoin)
    {
        // Both labels sit in the strengthen structure, despite the variable name.
        WalnutUiStructure provideCostStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UILabel lbProvideExp = provideCostStructure.GetObj<UILabel>("provideExp");
        lbProvideExp.text = string.Format(LabelString.GetString(lbProvideExp), provideTotalExp);
        UILabel lbCostGold = provideCostStructure.GetObj<UILabel>("costGold");
        // Written as a plain number, so StrengthenItem and RefreshResOnly can parse it back.
        lbCostGold.text = totalNeedCoin.ToString();
        // Red when the player's coins are below the cost. A cost of 0 is always neutral.
        if (IsCoinEnough(totalNeedCoin))
        {
            lbCostGold.color = DataTables.GameConst.Color_White_Neutral;
        }
        else
        {
            lbCostGold.color = DataTables.GameConst.Color_Red_Negative;
        }
    }

    /// <summary>
    /// 金币是否足够
    /// </summary>
    /// <param name="totalNeedCoin"></param>
    /// <returns></returns>
    private bool IsCoinEnough(int totalNeedCoin)
    {
        // Equal counts as enough. For example, 500 coins cover a cost of 500.
        int curCoin = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        return curCoin >= totalNeedCoin;
    }

    /// <summary>
    /// 金属是否足够
    /// </summary>
    /// <param name="totalNeedCoin"></param>
    /// <returns></returns>
    private bool IsMetalEnough(int needMetal)
    {
        // Same rule as for coins, using the METAL resource.
        int curMetal = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
        return curMetal >= needMetal;
    }

    /// <summary>
    /// 显示选择的强化次数
    /// </summary>
    private void ShowSelectMaterialCount()
    {
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UILabel lbChooseNum = strengthenStructure.GetObj<UILabel>("chooseNum");
        // The label's own text is the format string, and the count fills it.
        lbChooseNum.text = string.Format(LabelString.GetString(lbChooseNum), m_selectedMaterials.Count);
    }

    #region 强化相关点击

    /// <summary>
    /// 关闭强化
    /// </summary>
    private void CloseStrengthen()
    {
        // Leaving the strengthen view also clears the material ticks.
        ShowStrengthen(false);
        // The info panel is redrawn only when an item is still selected.
        if (m_currentEquipItem != null)
        {
            ShowEquipmentInfo(m_currentEquipItem);
            // The card marker is set again for the current item, without rebuilding the list.
            SetSelectItem();
            // The refine and reset buttons are decided again after the redraw.
            CheckIsShowRefineOrRecast(m_currentEquipItem);
        }
        // The type column and the hero portrait come back. The portrait is still hidden on the
        // order screen.
        ShowCheckBox(true);
        ShowSwitchHero(true);
    }

    /// <summary>
    /// 自动选择装备
    /// </summary>
    private void QuickChooseMaterial()
    {
        // Destroys cards that were deactivated earlier, so the counts below only see live cards.
        // ReloadSelectMaterial then rebuilds the selection list from the cards that are marked as
        // selected.
        ClearUseLessMaterial();
        // Ticked cards that were already counted are read back, so the free slots below are
        // correct.
        ReloadSelectMaterial();
        // The grid holds the template at child 0 and one card per material.
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UIGrid itemGrid = strengthenStructure.GetObj<UIGrid>("itemGrid");

        // The remaining free slots, up to the six-material limit.
        int chooseCount = 6 - m_selectedMaterials.Count;
        // Cards left in the grid, not counting the template and the already selected ones.
        // Example: 9 children with 2 selected gives 9 - 2 - 1 = 6 candidates, while chooseCount is
        // 6 - 2 = 4, so 4 cards get picked.
        int itemCount = itemGrid.transform.childCount - m_selectedMaterials.Count - 1;
        // The choice is capped at the number of unticked cards.
        chooseCount = chooseCount > itemCount ? itemCount : chooseCount;
        // With nothing to pick, the tutorial step is not advanced.
        if (chooseCount == 0)
        {
            return;
        }

        // Walks from the first card. Ticked cards are skipped and do not reduce chooseCount.
        for (int i = 0; i < itemGrid.transform.childCount; ++i)
        {
            if (chooseCount <= 0)
            {
                break;
            }
            // The +1 skips the template at child 0. The loop stops through chooseCount, which was
            // capped at the number of free cards above.
            GameObject go = itemGrid.transform.GetChild(i + 1).gameObject;
            WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
            GameObject isChooseObj = structure.GetObj<GameObject>("select");
            if (!isChooseObj.activeInHierarchy)
            {
                // Stops all picking once the round maximum is reached.
                if (CheckStrengthenItem())
                {
                    return;
                }
                // Picks through the same handler as a tap, so the selection list, experience, coin
                // and preview labels are all updated the same way.
                OnClickMaterialItem(go);
                chooseCount--;
            }
        }

        // The tutorial moves on only after a pick run that did not stop early.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.EquipEnhance, FeatureTutorial.Step.Step3);
    }

    /// <summary>
    /// 重新选中2次的可使用的物品
    /// </summary>
    private void ReloadSelectMaterial()
    {
        // The list is cleared and rebuilt from the "select" markers, so list and markers match.
        m_selectedMaterials.Clear();
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UIGrid itemGrid = strengthenStructure.GetObj<UIGrid>("itemGrid");
        for (int i = 0; i < itemGrid.transform.childCount; ++i)
        {
            if (i == 0)
            {
                continue;
            }
            GameObject go = itemGrid.transform.GetChild(i).gameObject;
            WalnutUiStructure structure = go.GetComponent<WalnutUiStructure>();
            GameObject isChooseObj = structure.GetObj<GameObject>("select");

            // A card with a bad name stops the rebuild, and the list holds only the cards seen
            // before it.
            if (!go.name.Contains("_"))
            {
                Debug.LogError("wrong item name");
                return;
            }

            string[] p = go.name.Split('_');
            string uuid = p[1];
            //装备实例
            EquipItem eq = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(uuid);

            // Only ticked cards are added, in grid order.
            if (isChooseObj.activeInHierarchy)
            {
                m_selectedMaterials.Add(eq);
            }
        }
    }

    /// <summary>
    /// 清除用不到的材料
    /// </summary>
    private void ClearUseLessMaterial()
    {
        WalnutUiStructure strengthenStructure = Obj_Strengthen.GetComponent<WalnutUiStructure>();
        UIGrid itemGrid = strengthenStructure.GetObj<UIGrid>("itemGrid");
        // The child count is taken once. Destroy only takes effect at the end of the frame, so the
        // indices stay valid during the loop.
        int childCount = itemGrid.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            if (i == 0)
            {
                continue;
            }
            GameObject go = itemGrid.transform.GetChild(i).gameObject;
            // Only inactive cards are destroyed here. Child 0 is inactive as well, but it is
            // skipped above because it is the template.
            if (!go.activeInHierarchy)
            {
                // Inactive cards are destroyed later in the frame and stay children until then.
                UnityEngine.Object.Destroy(go);
            }
        }
    }

    #endregion
    #endregion
    #endregion

    #region 分解
    /// <summary>
    /// 分解装备
    /// </summary>
    private void DisassembleEquipment()
    {
        // Checks run in order: no item, worn, refining. Only after all pass is the confirmation
        // shown.
        if (m_currentEquipItem == null)
        {
            return;
        }

        //当前武将有装备的武器情况下，不能分解
        if (IsFromOrder)
        {
            // Worn is judged the same way as for the decompose button.
            if (GlobalFunction.IsEquipmenting(m_currentEquipItem.equipUuid))
            {
                ShowAlertMsg(24351);
                return;

            }
        }
        else
        {
            if (m_currentHero.CheckHeroHaveEquip(m_currentEquipItem.equipUuid))
            {
                ShowAlertMsg(24351);
                return;

            }
        }

        // A running refine blocks decomposing, with its own message.
        if (CurrentIsRefining())
        {
            ShowAlertMsg(24352);
            return;
        }

        // Shows the confirmation. EnsureDecompose sends the request from it.
        ShowEnsureDecompose(true);
        // The comparison is hidden while the confirmation is open.
        ShowContrastInfoOrAlertInfo(null, false);
    }

    /// <summary>
    /// 显示和隐藏确认分解
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowEnsureDecompose(bool isShow)
    {
        // The confirmation is the "warn" child of the normal panel.
        WalnutUiStructure normalStructure = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject obj_Warn = normalStructure.GetObj<GameObject>("warn");
        obj_Warn.SetActive(isShow);
    }

    /// <summary>
    /// 确认分解
    /// </summary>
    private void EnsureDecompose()
    {
        // The confirmation message is shown right after sending, before the server replies. The
        // list is refreshed later in RefreshEquipmentItemAfterDecompose.
        NetworkEquip.SendEquipDecompose(m_currentEquipItem.equipUuid);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_EquipDecompose);

        // The dialog closes right after sending, without waiting for the reply.
        ShowEnsureDecompose(false);
        // Green marks a success message.
        ShowAlertMsg(24353, true);
    }

    /// <summary>
    /// 关闭分解确认
    /// </summary>
    private void CloseEnsureDecompose()
    {
        // Closes without sending anything.
        ShowEnsureDecompose(false);
    }

    #endregion

    #region 细化相关点击处理

    /// <summary>
    /// 穿戴武器
    /// </summary>
    private void WearEquipment()
    {
        if (m_currentEquipItem == null)
        {
            return;
        }

        // The same two checks as the wear button. The level is checked first, so a wrong unit at
        // too low a level shows the level message.
        if (m_currentHero.GetHeroLevel() < m_currentEquipItem.limitLv)
        {
            ShowAlertMsg(24328);
            return;
        }

        // Shown when the hero's unit cannot use the item at all.
        if (!m_currentHero.IsHeroUnitCanWearEquipment(m_currentEquipItem))
        {
            ShowAlertMsg(24357);
            return;
        }

        // The request names the item by uuid and the hero by save id. The reply's waiting screen
        // is registered below.
        NetworkEquip.SendEquipWear(m_currentEquipItem.equipUuid, m_currentHero.HeroDbSaveId, true);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_EquipWear);

        // The tutorial step moves on when the request is sent, not when the reply arrives.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.WeaponEquip, FeatureTutorial.Step.Step5);
    }

    /// <summary>
    /// 卸下装备
    /// </summary>
    private void UnWearEquipment()
    {
        // Both item and hero are needed for the request.
        if (m_currentEquipItem == null || m_currentHero == null)
        {
            Debug.LogError("m_currentEquipItem is null or m_currentHero is null");
            return;
        }

        // Same pattern as wearing: request, waiting screen, then the reply hides it.
        NetworkEquip.SendEquipUnWear(m_currentEquipItem.equipUuid, m_currentHero.HeroDbSaveId);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_EquipUnWear);
    }

    /// <summary>
    /// 刷新卸载后的武将装备信息
    /// </summary>
    public void RefreshEquipmentItemAfterUnWear(bool isNeedUnWear = true)
    {
        // The hero must be set before the fresh copy can be found by save id.
        if (m_currentHero == null)
        {
            Debug.LogError("m_currentHero is null");
            return;
        }
        // If the hero is no longer in the list, nothing is redrawn.
        if (!RefreshCurrentHero())
        {
            return;
        }

        string uuid = m_currentEquipItem.equipUuid;
        // The selection markers are cleared but m_currentEquipItem is kept, because the lines
        // below need it.
        ClearSelectItem(false);
        // isSort false: the cards are not rebuilt. Only the selection, the worn markers and the
        // info panel are redrawn.
        ShowEquipItemsByType((Global.HeroEquipList)m_currentEquipItem.equipPart, false);
        // The marker is set again on the card of the current item.
        SetSelectItem();
        // Wear, unequip and decompose buttons follow the new worn state.
        RefreshEquipBtnAbout(m_currentEquipItem);
        // Passing true rebuilds the whole slot list, which clears the current item again.
        if (isNeedUnWear)
        {
            OnChooseEquipment(((Global.HeroEquipList)m_currentEquipItem.equipPart).ToString());
        }
        // Looked up again at the end, because OnChooseEquipment may have cleared the current item.
        m_currentEquipItem = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(uuid);
    }

    /// <summary>
    /// Replaces m_currentHero with the object in playerHero.heroLists that has the same save id,
    /// and returns true. If none matches, it logs, leaves m_currentHero unchanged and returns
    /// false.
    /// </summary>
    private bool RefreshCurrentHero()
    {
        bool ret = false;
        //刷新武将和当前装备
        List<NwHero> heros = LobbyNetworkManager.playerHero.heroLists;
        // The hero is matched by save id, so the screen uses the new hero object that came with
        // the server update.
        NwHero hero = heros.Find((NwHero s) => { return s.HeroDbSaveId == m_currentHero.HeroDbSaveId; });
        if (hero == null)
        {
            Debug.LogError("no find hero");
            return ret;
        }
        m_currentHero = hero;
        ret = true;
        return ret;
    }

    /// <summary>
    /// 刷新穿戴后的装备
    /// </summary>
    public void RefreshEquipmentItemAfterWear()
    {
        // Wearing redraws by the same path as unequipping, with the full rebuild, and then plays a
        // sound.
        RefreshEquipmentItemAfterUnWear(true);
        PlaySound("resource_get_wood");
    }

    /// <summary>
    /// 刷新分解后的装备
    /// </summary>
    public void RefreshEquipmentItemAfterDecompose()
    {
        // Reopens the same slot with the decompose marker, so the destroyed card's slot is updated
        // without a full rebuild.
        Global.HeroEquipList type = (Global.HeroEquipList)m_currentEquipItem.equipPart;
        // The "|isDecompose" suffix tells ShowEquip to destroy the selected card instead of
        // rebuilding the list.
        OnChooseEquipment(type.ToString() + "|isDecompose");

        // The bag counter drops by the decomposed item.
        RefreshEquipBag();
        PlaySound("Click_Quarry");
    }

    /// <summary>
    /// Plays a named sound effect through the game's sound manager.
    /// </summary>
    private void PlaySound(string name)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect(name);
    }

    #endregion

    #region 精炼

    /// <summary>
    /// 精炼装备
    /// </summary>
    private void RefineEquip()
    {
        // Opens the refine popup for the selected item, with preview, stars, costs and time.
        // BeginRefineEquip sends the request.
        if (m_currentEquipItem == null)
        {
            Debug.LogError("m_currentEquipItem is null");
            return;
        }

        // An item at its refine maximum does not open the popup.
        if (m_currentEquipItem.IsReachRefineMaxTimes())
        {
            ShowAlertMsg(24360);
            return;
        }

        // The star fly and result objects from the last refine are hidden first.
        ResetRefineUI();
        // The popup is shown before its contents are filled.
        Obj_Refine.SetActive(true);
        WalnutUiStructure RefineStruc = Obj_Refine.GetComponent<WalnutUiStructure>();
        GameObject Obj_icon = RefineStruc.GetObj<GameObject>("equipObj");
        Obj_icon.SetActive(true);
        Animation iconAni = Obj_icon.GetComponent<Animation>();
        // The icon animation is set back to its start, so a second refine plays it from the
        // beginning.
        ActiveAnimation.Recover(iconAni);

        GameObject Obj_tips = RefineStruc.GetObj<GameObject>("tips");
        GameObject Obj_btnRefine = RefineStruc.GetObj<GameObject>("btnRefine");
        // The refine button appears only at the round maximum. Before that, a tip takes its place.
        if (!m_currentEquipItem.IsReachStrengthenMaxTimesInOneRound())
        {
            Obj_tips.SetActive(true);
            Obj_btnRefine.SetActive(false);
        }
        else
        {
            Obj_tips.SetActive(false);
            Obj_btnRefine.SetActive(true);
        }

        //装备
        EquipItem eq = m_currentEquipItem;
        // The table row gives icon and name for the popup's top block.
        VelbeRio.Table.Tab_Item tItem = VelbeRio.Table.TableManager.GetItemByID(eq.id);
        UISprite spIcon = RefineStruc.GetObj<UISprite>("icon");
        GlobalFunction.ChangeSpriteAtlas(spIcon, tItem.HaveIcon);
        UISprite spRank = RefineStruc.GetObj<UISprite>("rank");
        SetSpriteColorByRank(eq, spRank);
        UILabel lbName = RefineStruc.GetObj<UILabel>("name");
        lbName.text = Global.GetString(tItem.Name);
        SetNameColorByRank(eq, lbName);

        UILabel lbStrengthenLv = RefineStruc.GetObj<UILabel>("strengthenLv");

        UILabel lbStrengthenLv2 = RefineStruc.GetObj<UILabel>("strengthenLv2");

        // At the overall maximum, both level labels keep their old text.
        if (!eq.IsReachStrengthenMaxTimes())
        {
            lbStrengthenLv.text = GetStrengthenShowLevel(eq);
            // The second label shows the same total against the current round's maximum plus 3,
            // which is the maximum the next round would reach after refining.
            lbStrengthenLv2.text = string.Format("[1e90ff]{0}/{1}[-]", eq.totalEnforceTime, eq.GetCurrentRoundCanStrengthenMaxTime() + 3);
        }

        // Unit need, level need and score are drawn as in the info panel, without the red level
        // colour.
        GameObject needUnitObj = RefineStruc.GetObj<GameObject>("needUnit");
        UpdateNeedUnitInfoByType(needUnitObj, eq.id);
        UILabel lbNeedLv = RefineStruc.GetObj<UILabel>("needLv");
        lbNeedLv.text = string.Format(LabelString.GetString(lbNeedLv), eq.limitLv);
        UILabel lbScore = RefineStruc.GetObj<UILabel>("score");
        lbScore.text = string.Format(LabelString.GetString(lbScore), eq.GetScore());

        // The main property is drawn without the maximum-value preview.
        ShowMainPropertyInfo(eq, RefineStruc);
        // The preview is the item as it will be after refining. Without it the popup stops here,
        // and the costs below are not drawn.
        EquipItem previewItemAfterRefine = GlobalFunction.GetEquipmentAfterRefine(eq);
        if (previewItemAfterRefine == null)
        {
            Debug.LogError("GetEquipmentAfterRefine error");
            return;
        }
        // Each extra property shows its current value and a blue "+" gain.
        SetExtraPropShowPreviewAfterRefine(eq, RefineStruc, previewItemAfterRefine);
        ShowSkillInfo(eq, RefineStruc);

        RefreshPropertyGrid(RefineStruc);

        GameObject star1, star2, star3;
        // The popup's own three stars are used here, not the info panel's stars.
        GetStarByStructure(out star1, out star2, out star3);
        // The next star to be gained blinks.
        ShowRefineStarBilnk(eq, star1, star2, star3);

        UILabel lbNeedGold = RefineStruc.GetObj<UILabel>("needGold");
        UILabel lbNeedMetal = RefineStruc.GetObj<UILabel>("needMetal");
        UILabel lbNeedTime = RefineStruc.GetObj<UILabel>("needTime");
        // The price row is chosen by the item's original level, origLv.
        VelbeRio.Table.Tab_RefinePrice refinePriceItem = VelbeRio.Table.TableManager.GetRefinePriceByID(eq.origLv);
        // The coin and metal costs are the table base scaled by a factor for the item's rank.
        int needGold = GetRefinePriceNeedGold(refinePriceItem, eq.rank);
        int needMetal = GetRefinePriceNeedMetal(refinePriceItem, eq.rank);
        lbNeedGold.text = needGold.ToString();
        // The cost labels turn red when the player has less than the cost.
        lbNeedGold.color = IsCoinEnough(needGold) ? DataTables.GameConst.Color_White_Neutral : DataTables.GameConst.Color_Red_Negative;
        lbNeedMetal.text = needMetal.ToString();
        lbNeedMetal.color = IsMetalEnough(needMetal) ? DataTables.GameConst.Color_White_Neutral : DataTables.GameConst.Color_Red_Negative;
        // The refine time is shown as hours:minutes:seconds.
        lbNeedTime.text = GetTimeStringBySeconds(refinePriceItem.NeedTime);

        UILabel lbStrengthenMaxNum = RefineStruc.GetObj<UILabel>("lbStrengthenMaxNum");
        UILabel lbStrengthenMax = RefineStruc.GetObj<UILabel>("lbStrengthenMax");
        // The maximum-value preview follows the same rank rules as elsewhere.
        ShowStrengthenMaxInfo(eq, lbStrengthenMaxNum, lbStrengthenMax);
    }

    /// <summary>
    /// 显示精炼后的属性列表的星级闪烁
    /// </summary>
    /// <param name="eq"></param>
    private void ShowPropertyRefineStarBilnk(EquipItem eq)
    {
        // Uses the info panel's three stars, unlike the static ShowRefineStarBilnk, which takes
        // any three.
        WalnutUiStructure PropertyStruc = Obj_Property_Refine.GetComponent<WalnutUiStructure>();
        GameObject star1 = PropertyStruc.GetObj<GameObject>("refineStar1");
        GameObject star2 = PropertyStruc.GetObj<GameObject>("refineStar2");
        GameObject star3 = PropertyStruc.GetObj<GameObject>("refineStar3");
        // Makes the next star blink: the star that refining will add. At 3 refines nothing
        // changes.
        switch (eq.refineTime)
        {
            case 0:
                star1.SetActive(true);
                ShowRefineStarBlink(star1);
                star2.SetActive(false);
                star3.SetActive(false);
                break;
            case 1:
                star1.SetActive(true);
                star2.SetActive(true);
                ShowRefineStarBlink(star2);
                star3.SetActive(false);
                break;
            case 2:
                star1.SetActive(true);
                star2.SetActive(true);
                star3.SetActive(true);
                ShowRefineStarBlink(star3);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示精炼后星级闪烁
    /// </summary>
    /// <param name="eq"></param>
    public static void ShowRefineStarBilnk(EquipItem eq, GameObject star1, GameObject star2, GameObject star3)
    {
        // All three stars stop blinking first, so only the chosen star blinks afterwards.
        ShowRefineStarBlink(star1, false);
        ShowRefineStarBlink(star2, false);
        ShowRefineStarBlink(star3, false);
        switch (eq.refineTime)
        {
            case 0:
                star1.SetActive(true);
                ShowRefineStarBlink(star1);
                star2.SetActive(false);
                star3.SetActive(false);
                break;
            case 1:
                star1.SetActive(true);
                star2.SetActive(true);
                ShowRefineStarBlink(star2);
                star3.SetActive(false);
                break;
            case 2:
                star1.SetActive(true);
                star2.SetActive(true);
                star3.SetActive(true);
                ShowRefineStarBlink(star3);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 通过结构体得到装备属性的星级图标
    /// </summary>
    /// <param name="star1"></param>
    /// <param name="star2"></param>
    /// <param name="star3"></param>
    private void GetStarByStructure(out GameObject star1, out GameObject star2, out GameObject star3)
    {
        // The popup's three stars, read through the out arguments.
        WalnutUiStructure RefineStruc = Obj_Refine.GetComponent<WalnutUiStructure>();
        star1 = RefineStruc.GetObj<GameObject>("star1");
        star2 = RefineStruc.GetObj<GameObject>("star2");
        star3 = RefineStruc.GetObj<GameObject>("star3");
    }

    /// <summary>
    /// 精炼部分显示技能和属性
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="items"></param>
    private void SetExtraPropShowPreviewAfterRefine(EquipItem eq, WalnutUiStructure stru, EquipItem afterRefineItem)
    {
        // The refine popup and the info panel both have these keys, so either structure works.
        UILabel lbExtraPropery1 = stru.GetObj<UILabel>("extraProp1");
        UILabel lbExtraPropery2 = stru.GetObj<UILabel>("extraProp2");
        UILabel lbExtraPropery3 = stru.GetObj<UILabel>("extraProp3");
        UILabel lbExtraPropery4 = stru.GetObj<UILabel>("extraProp4");
        GameObject extraPropIcon1 = stru.GetObj<GameObject>("extraPropIcon1");
        GameObject extraPropIcon2 = stru.GetObj<GameObject>("extraPropIcon2");
        GameObject extraPropIcon3 = stru.GetObj<GameObject>("extraPropIcon3");
        GameObject extraPropIcon4 = stru.GetObj<GameObject>("extraPropIcon4");

        // One builder per row. Rows 2 to 4 start a new one.
        StringBuilder sb = new StringBuilder();
        // NGUI colour markup for the gain after refining. A "%" is added only when the property's
        // own text has one, as chosen by GetRefineTipTemplate.
        string preTemp = "[4169e1]+{0}%[-]";
        int[] ids;
        // Current values, sorted with their ids.
        float[] vals = eq.GetSortedExtraPropertyValues(out ids);
        int[] idsAfterRefine;
        // Values after refining, sorted the same way. Row i pairs vals[i] with valsAfterRefine[i].
        float[] valsAfterRefine = afterRefineItem.GetSortedExtraPropertyValues(out idsAfterRefine);
        // Rows are filled only while the current item has that many properties. Missing rows are
        // hidden.
        if (vals.Length > 0)
        {
            string vPre = GetEquipmentExplainStringById(ids[0], vals[0]);
            // The template is chosen per row from the row's own text.
            preTemp = GetRefineTipTemplate(vPre, preTemp);

            sb.Append(vPre);
            sb.Append(" ");
            // For example, 12.0 rising to 13.5 appends "+1.5", with "%" when the row's text has
            // one.
            sb.Append(string.Format(preTemp, KeepOneDecimaPlace(valsAfterRefine[0] - vals[0])));
            lbExtraPropery1.text = sb.ToString();
            lbExtraPropery1.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbExtraPropery1.transform.parent.gameObject.SetActive(false);
        }
        if (vals.Length > 1)
        {
            string vPre = GetEquipmentExplainStringById(ids[1], vals[1]);
            preTemp = GetRefineTipTemplate(vPre, preTemp);

            sb = new StringBuilder();
            sb.Append(vPre);
            sb.Append(" ");
            sb.Append(string.Format(preTemp, KeepOneDecimaPlace(valsAfterRefine[1] - vals[1])));
            lbExtraPropery2.text = sb.ToString();
            lbExtraPropery2.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbExtraPropery2.transform.parent.gameObject.SetActive(false);
        }
        if (vals.Length > 2)
        {
            string vPre = GetEquipmentExplainStringById(ids[2], vals[2]);
            preTemp = GetRefineTipTemplate(vPre, preTemp);

            sb = new StringBuilder();
            sb.Append(vPre);
            sb.Append(" ");
            sb.Append(string.Format(preTemp, KeepOneDecimaPlace(valsAfterRefine[2] - vals[2])));
            lbExtraPropery3.text = sb.ToString();
            lbExtraPropery3.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbExtraPropery3.transform.parent.gameObject.SetActive(false);
        }
        if (vals.Length > 3)
        {
            string vPre = GetEquipmentExplainStringById(ids[3], vals[3]);
            preTemp = GetRefineTipTemplate(vPre, preTemp);

            sb = new StringBuilder();
            sb.Append(vPre);
            sb.Append(" ");
            sb.Append(string.Format(preTemp, KeepOneDecimaPlace(valsAfterRefine[3] - vals[3])));
            lbExtraPropery4.text = sb.ToString();
            lbExtraPropery4.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            lbExtraPropery4.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The passed template is only used as a variable. The result depends only on whether text
    /// contains "%".
    /// </summary>
    private static string GetRefineTipTemplate(string text, string addTemplate)
    {
        if (!text.Contains("%"))
        {
            addTemplate = "[4169e1]+{0}[-]";
        }
        else
        {
            addTemplate = "[4169e1]+{0}%[-]";
        }
        return addTemplate; ;
    }

    /// <summary>
    /// Always one decimal, for example 1.5 becomes "1.5" and 2 becomes "2.0".
    /// </summary>
    private string KeepOneDecimaPlace(float value)
    {
        return value.ToString("0.0");
    }

    /// <summary>
    /// Turns a count of seconds into "hh:mm:ss".
    /// </summary>
    private string GetTimeStringBySeconds(int second)
    {
        // TotalHours is used for the hours, so times over a day keep counting hours instead of
        // wrapping. Example: 90061 s gives "25:01:01".
        TimeSpan ts = new TimeSpan(0, 0, second);
        string hour = ((int)(ts.TotalHours)).ToString("00");
        string min = ts.Minutes.ToString("00");
        string sec = ts.Seconds.ToString("00");
        return hour + ":" + min + ":" + sec;
    }

    /// <summary>
    /// Starts or stops the alpha tween on a star. Stopping sets alpha back to 1, so the star never
    /// stays half faded.
    /// </summary>
    private static void ShowRefineStarBlink(GameObject obj, bool isShow = true)
    {
        // The star must carry an NGUITweenAlpha component.
        NGUITweenAlpha ntwa = obj.GetComponent<NGUITweenAlpha>();
        if (!isShow)
        {
            ntwa.alpha = 1;
        }
        ntwa.enabled = isShow;
    }

    /// <summary>
    /// Closes the strengthen view first so the refine popup opens over the normal panel.
    /// </summary>
    private void CloseStrengthenShowRefine()
    {
        CloseStrengthen();
        RefineEquip();
    }

    #region 精炼界面打开和关闭

    /// <summary>
    /// Closing only hides the popup and shows the portrait again. Nothing is sent.
    /// </summary>
    private void CloseRefineWindow()
    {
        Obj_Refine.SetActive(false);
        ShowSwitchHero(true);
    }

    /// <summary>
    /// Checks and sends the refine request, then plays the refine animation. The star animation and
    /// popup close follow through finish callbacks.
    /// </summary>
    private void BeginRefineEquip()
    {
        // The same price row and rank factors as the popup shows.
        VelbeRio.Table.Tab_RefinePrice refinePriceItem = VelbeRio.Table.TableManager.GetRefinePriceByID(m_currentEquipItem.origLv);
        int needGold = GetRefinePriceNeedGold(refinePriceItem, m_currentEquipItem.rank);
        int needMetal = GetRefinePriceNeedMetal(refinePriceItem, m_currentEquipItem.rank);

        // Refining takes a free command slot. Without one, a warning is shown and the resource
        // checks are never reached.
        CommandSlot emptyCommandSlot = LobbyNetworkManager.playerCommandSlot.GetEmptyCommandSlot();
        if (emptyCommandSlot == null)
        {
            UIWarningPanel.Show(UIWarningPanel.ShowType.CommandSlot, "");
            return;
        }

        // Checks run in a fixed order: free slot, then coins, then metal. Only the first missing
        // one is reported, with the exchange dialog for its shortfall (type 1 for coins, type 4
        // for metal).
        if (!IsCoinEnough(needGold))
        {
            int curCoin = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
            UIGlobalManager.Active.ShowExchangeWarningDialog(1, needGold - curCoin, string.Empty, string.Empty, null, string.Empty, string.Empty);
            return;
        }
        if(!IsMetalEnough(needMetal))
        {
            int curMetal = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
            UIGlobalManager.Active.ShowExchangeWarningDialog(4, needMetal - curMetal, string.Empty, string.Empty, null, string.Empty, string.Empty);
            return;
        }
        // Sent only after slot, coins and metal have all passed.
        NetworkEquip.SendEquipRefine(m_currentEquipItem.equipUuid);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_EquipRefine);

        WalnutUiStructure RefineStruc = Obj_Refine.GetComponent<WalnutUiStructure>();
        GameObject Obj_icon = RefineStruc.GetObj<GameObject>("equipObj");
        // The icon is shown again in case a previous animation hid it.
        Obj_icon.SetActive(true);
        //播放动画
        Animation iconAni = Obj_icon.GetComponent<Animation>();
        // The refine animation starts before the server replies. The star animation after it uses
        // the refineTime known at this point.
        ActiveAnimation aa = ActiveAnimation.Play(iconAni.animation, "Refine", AnimationOrTween.Direction.Forward);
        // When the icon animation ends, ShowRefineAnimation swaps to the star fly.
        aa.onFinished = ShowRefineAnimation;
        // The portrait comes back, still hidden on the order screen.
        ShowSwitchHero(true);
    }

    #endregion

    #region 精炼界面动画

    /// <summary>
    /// Second stage of the refine animation: hides the icon, shows the result with particles, and
    /// flies the next star. ShowRefineEnd follows when it finishes.
    /// </summary>
    private void ShowRefineAnimation(ActiveAnimation anim)
    {
        WalnutUiStructure RefineStruc = Obj_Refine.GetComponent<WalnutUiStructure>();
        GameObject Obj_icon = RefineStruc.GetObj<GameObject>("equipObj");
        // The icon block and the result block swap.
        Obj_icon.SetActive(false);
        GameObject Obj_showObj = RefineStruc.GetObj<GameObject>("showObj");
        Obj_showObj.SetActive(true);

        GameObject Obj_particle = RefineStruc.GetObj<GameObject>("particle");
        ParticleSystem ps = Obj_particle.GetComponent<ParticleSystem>();
        // Particles start together with the sound.
        ps.Play();
        GameObject Obj_moveStar = RefineStruc.GetObj<GameObject>("moveStar");
        // The flying star is shown before its animation is chosen.
        Obj_moveStar.SetActive(true);
        PlaySound("UI_Reward_pop_1");
        //播放动画
        Animation iconAni = Obj_moveStar.GetComponent<Animation>();
        // Uses the refine count from before the reply: with 0 done, the first star flies. With 3
        // done there is no animation name, and an error is logged.
        string aniName = GetRefineAnimationNameByRefineTime(m_currentEquipItem.refineTime);
        ActiveAnimation aa = ActiveAnimation.Play(iconAni.animation, aniName, AnimationOrTween.Direction.Forward);
        // When the star lands, ShowRefineEnd marks the star and closes the popup.
        aa.onFinished = ShowRefineEnd;
    }

    /// <summary>
    /// 重置精炼界面UI
    /// </summary>
    private void ResetRefineUI()
    {
        // Hides the result block and flying star, then restores the refine-related parts of the
        // info panel.
        WalnutUiStructure structure = Obj_Refine.GetComponent<WalnutUiStructure>();
        GameObject showObj = structure.GetObj<GameObject>("showObj");
        showObj.SetActive(false);
        GameObject moveStar = structure.GetObj<GameObject>("moveStar");
        moveStar.SetActive(false);
        // Turns the refine button and stars back on and hides the white-item alert.
        ResetNoNeedRefineUI();
    }

    /// <summary>
    /// 重置不需要精炼UI的界面
    /// </summary>
    private void ResetNoNeedRefineUI()
    {
        // Defaults before CheckIsShowRefineOrRecast: alert hidden, refine button and stars shown.
        WalnutUiStructure PropertyStruc = Obj_Property_Refine.GetComponent<WalnutUiStructure>();
        GameObject objAlert = PropertyStruc.GetObj<GameObject>("objAlert");
        objAlert.SetActive(false);
        GameObject btnRefine = PropertyStruc.GetObj<GameObject>("btnRefine");
        btnRefine.SetActive(true);
        GameObject refineStarObj = PropertyStruc.GetObj<GameObject>("refineStarObj");
        refineStarObj.SetActive(true);
    }

    /// <summary>
    /// 得到精炼动画名称
    /// </summary>
    /// <returns></returns>
    private string GetRefineAnimationNameByRefineTime(int refineTime)
    {
        // Maps the current refine count to the next star's animation: 0 to the first, 1 to the
        // second, 2 to the third.
        string name = string.Empty;
        switch (refineTime)
        {
            case 0:
                name = "Star_Fly_1";
                break;
            case 1:
                name = "Star_Fly_2";
                break;
            case 2:
                name = "Star_Fly_3";
                break;
            // A count of 3 or any other value returns an empty name after logging.
            case 3:
                Debug.LogError("has max refineTime");
                break;
            default:
                Debug.LogError("refineTime is error:" + refineTime);
                break;
        }
        return name;
    }

    /// <summary>
    /// Makes the gained star blink on the info panel and closes the popup.
    /// </summary>
    private void ShowRefineEnd(ActiveAnimation anim)
    {
        //显示精炼星级
        ShowPropertyRefineStarBilnk(m_currentEquipItem);
        // The popup closes after the stars are set.
        Obj_Refine.SetActive(false);
        Debug.Log("ShowRefineEnd end");
    }

    #endregion

    #region 精炼相关调用

    /// <summary>
    /// 精炼后的装备刷新
    /// </summary>
    /// <param name="eq"></param>
    /// <param name="refineCountdownTime"></param>
    public void RefreshEquipmentItemAfterRefine(int refineCountdownTime)
    {
        // Updates the selected item, switches to the refining state and starts the countdown.
        Debug.Log("RefreshEquipmentItemAfterRefine begin");
        // The item is re-read by uuid, so the refining state comes from playerEquip.
        EquipItem eq = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(m_currentEquipItem.equipUuid);
        if (eq != null)
        {
            m_currentEquipItem = eq;
        }
        else
        {
            Debug.LogError("no find m_currentEquipItem");
            return;
        }

        // Without a preview, the countdown is not started either.
        EquipItem previewItemAfterRefine = GlobalFunction.GetEquipmentAfterRefine(m_currentEquipItem);
        if (previewItemAfterRefine == null)
        {
            Debug.LogError("GetEquipmentAfterRefine error");
            return;
        }

        // The preview properties and refining buttons replace the normal view.
        ShowRefiningEffect(previewItemAfterRefine);

        Debug.Log("refineCountdownTime:" + refineCountdownTime);
        // Both fields take the server's countdown.
        m_totalRefineTime = refineCountdownTime;
        m_remainRefineTime = refineCountdownTime;
        // Ticks five times a second, starting now. UpdateRefineCountdown cancels itself when the
        // time runs out.
        InvokeRepeating("UpdateRefineCountdown", 0f, 0.2f);

    }

    /// <summary>
    /// 显示精炼中的效果
    /// </summary>
    private void ShowRefiningEffect(EquipItem previewItemAfterRefine)
    {
        // Without an item, neither state is drawn.
        if (m_currentEquipItem == null)
        {
            return;
        }

        WalnutUiStructure propertyStructure = Obj_Properties.GetComponent<WalnutUiStructure>();
        WalnutUiStructure propertyRefineStructure = Obj_Property_Refine.GetComponent<WalnutUiStructure>();
        // Refine, progress and speed-up buttons all sit in Obj_Property_Refine.
        GameObject btnRefine = propertyRefineStructure.GetObj<GameObject>("btnRefine");
        GameObject showRefine = propertyRefineStructure.GetObj<GameObject>("refinObj");
        GameObject btnFinish = propertyRefineStructure.GetObj<GameObject>("btnAccelerate");

        WalnutUiStructure experienceStructure = Obj_Experience.GetComponent<WalnutUiStructure>();
        GameObject Obj_btnStrengthen = experienceStructure.GetObj<GameObject>("btnStrengthen");
        UILabel lbExp = experienceStructure.GetObj<UILabel>("exp");
        UILabel lbLevel = experienceStructure.GetObj<UILabel>("lv");
        UISlider slExp = experienceStructure.GetObj<UISlider>("expSlider");
        // The level label is set in both states. Only its colour differs.
        lbLevel.text = GetStrengthenShowLevel(m_currentEquipItem);

        // A null preview (from HideRefiningEffect) switches the panel back to its normal state. A
        // non-null preview shows the refining state.
        bool isShowPreviewAfterRefine = previewItemAfterRefine != null ? true : false;

        if (isShowPreviewAfterRefine)
        {
            //精炼预览
            SetExtraPropShowPreviewAfterRefine(m_currentEquipItem, propertyStructure, previewItemAfterRefine);

            // Refining: the refine button gives way to the progress block and the speed-up button.
            btnRefine.SetActive(false);
            showRefine.SetActive(true);
            btnFinish.SetActive(true);
            // Strengthening is not offered while refining.
            Obj_btnStrengthen.SetActive(false);
            ShowPropertyRefineStarBilnk(m_currentEquipItem);

            // The level label takes a separate colour during refining.
            lbLevel.color = DataTables.GameConst.Color_Equipment_StrengthenLvAfterRefine;

            // The selected card's star blinks while refining.
            ShowRefineStarBlinkOfItem(true);
            // Both reset buttons are hidden while refining.
            HideRecastBtn();
        }
        else
        {
            //原生效果
            ShowExtraPropertyInfo(m_currentEquipItem, propertyStructure);

            // Normal state: refine button back, progress and speed-up hidden, strengthen button
            // shown.
            btnRefine.SetActive(true);
            showRefine.SetActive(false);
            btnFinish.SetActive(false);
            Obj_btnStrengthen.SetActive(true);
            lbExp.gameObject.SetActive(true);
            // Experience text is rewritten here only for an item with no strengthen levels yet.
            // Otherwise ShowStrengthenValue has already set it.
            if (m_currentEquipItem.enforceTime == 0)
            {
                int maxExp = m_currentEquipItem.GetStrengthenNeedExp(false);
                lbExp.text = m_currentEquipItem.exp + "/" + maxExp;
                slExp.sliderValue = m_currentEquipItem.exp > maxExp ? 1f : (float)m_currentEquipItem.exp / (float)maxExp;
            }

            // Stars are set from the refine count, and blinking stops.
            ShowRefineStar(m_currentEquipItem);
            lbLevel.color = DataTables.GameConst.Color_White_Neutral;
            // The card's star stops blinking.
            ShowRefineStarBlinkOfItem(false);
        }
    }

    /// <summary>
    /// 隐藏精炼时的效果
    /// </summary>
    private void HideRefiningEffect()
    {
        // A null preview selects the normal branch of ShowRefiningEffect.
        ShowRefiningEffect(null);
    }

    /// <summary>
    /// 精炼结束后刷新当前显示装备
    /// </summary>
    /// <param name="uuid"></param>
    public void RefreshEquipmentItemAfterRefineEnd()
    {
        // Runs when a refine has finished. It redraws the item and may send an automatic
        // strengthen.
        Debug.Log("RefreshEquipmentItemAfterRefineEnd");
        // With nothing selected, nothing is redrawn.
        if (m_currentEquipItem == null)
        {
            return;
        }
        // The finished item is re-read by uuid, so refineTime and the stats are current.
        EquipItem eg = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(m_currentEquipItem.equipUuid);
        if (eg != null)
        {
            m_currentEquipItem = eg;
        }
        else
        {
            Debug.LogError("no find m_currentEquipItem");
            return;
        }
        // The refining state is switched off before the stars are redrawn.
        HideRefiningEffect();
        // The popup's result objects are hidden too.
        ResetRefineUI();
        // The card marker is set on the refined item.
        SetSelectItem();

        // The normal panel's star and count show the new refineTime.
        RefreshRefineStarInNoraml();

        // Refine or reset buttons are decided for the new state.
        CheckIsShowRefineOrRecast(m_currentEquipItem);

        WalnutUiStructure expStructure = Obj_Experience.GetComponent<WalnutUiStructure>();    
        // The level and experience pulse starts again.
        PlayExpAndLevelAnimation(expStructure);

        //回复根据精炼完成时的次数进行了强化的部分
        //当未强化完成，且未到达强化上限时，自动进行强化
        //必须是不满级的
        if (m_currentEquipItem.CheckRemainExpCanStrengthen())
        {
            // Only an item below its overall strengthen maximum is sent.
            if (!m_currentEquipItem.IsReachStrengthenMaxTimes())
            {
                // An empty material list with the automatic flag, as in ShowEquipmentInfo.
                SendStrengthenEquipmentMsgToServer(m_currentEquipItem, new List<EquipItem>(), true);
            }
        }
    }

    /// <summary>
    /// 精炼后刷新星级
    /// </summary>
    private void RefreshRefineStarInNoraml()
    {
        // Uses the normal panel's "star" and "refineNum", not the info panel's stars.
        WalnutUiStructure normalStructure = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject refineStarObj = normalStructure.GetObj<GameObject>("star");
        UILabel refineStarNumObj = normalStructure.GetObj<UILabel>("refineNum");
        ShowRefineStar(m_currentEquipItem, refineStarObj, refineStarNumObj);
    }

    /// <summary>
    /// 精炼时的星级闪烁效果
    /// </summary>
    /// <param name="isBlink"></param>
    private void ShowRefineStarBlinkOfItem(bool isBlink)
    {
        // The card of the selected item. Without one, nothing blinks.
        GameObject selectItem = GetCurrentSelectItem();
        if (selectItem == null)
        {
            Debug.LogError("no find select item");
            return;
        }

        WalnutUiStructure structure = selectItem.GetComponent<WalnutUiStructure>();
        // The card's star is forced on while refining, even for an item with no refines yet.
        if (m_currentEquipItem.refining > 0)
        {
            Debug.Log("ShowRefineStarBlink");
            GameObject starObj = structure.GetObj<GameObject>("star");
            starObj.SetActive(true);
            // The "Full" child of the star blinks.
            GameObject FullObj = starObj.transform.FindChild("Full").gameObject;
            if (FullObj != null)
            {
                ShowRefineStarBlink(FullObj, isBlink);

            }
        }
        UILabel lbRefineNum = structure.GetObj<UILabel>("refineNum");
        // The count is rewritten for every call, refining or not.
        lbRefineNum.text = m_currentEquipItem.refineTime.ToString();

        //闪烁
        GameObject StarAniObj = structure.GetObj<GameObject>("starAniObj");
        // A second tween, on "starAniObj", follows the same on/off rule.
        NGUITweenAlpha tweenAlpha = StarAniObj.GetComponent<NGUITweenAlpha>();
        if (!isBlink)
        {
            tweenAlpha.alpha = 1;
        }
        // Stopping resets alpha to 1 first, so the object is fully visible.
        tweenAlpha.enabled = isBlink;
    }

    /// <summary>
    /// 显示加速精炼界面
    /// </summary>
    private void ShowAccelerateRefine()
    {
        // Looks up the refine slot for the selected item and offers to finish it with hard
        // currency.
        Debug.Log("ShowAccelerateRefine");
        if (m_currentEquipItem == null)
        {
            Debug.LogError("m_currentEquipItem is null");
            return;
        }

        // The slot is found by type and item uuid. The zeros fill the unused parameters.
        CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(
            Global.CommandSlotType.EquipRefine, 0, 0, 0, 0,
            m_currentEquipItem.equipUuid, string.Empty);
        // Speed-up is offered only when the slot exists and is in use.
        if (commandSlot != null && commandSlot.isUse != 0)
        {
            // The speed-up price comes from the fixed time left on the refine command slot. The
            // buy dialog sends the slot index back as a string to SendCommandSlotHCFinish.
            int hc = GlobalFunction.GetCommandSlotHCNumByTime(commandSlot.GetLeftTimeFixed(), Global.CommandSlotType.EquipRefine);
            // When CheckGotoBuyHC returns true, no dialog is opened here.
            if (!GlobalFunction.CheckGotoBuyHC(hc))
            {
                // The dialog calls SendCommandSlotHCFinish on this object with the slot index as
                // text.
                UIGlobalManager.Active.ShowHCBuy(this.gameObject, "SendCommandSlotHCFinish", commandSlot.slotIndex.ToString(), hc);
            }
        }
        else
        {
            Debug.LogError("CommandSlot is null or is use");
        }
    }

    /// <summary>
    /// 发送精炼加速完成
    /// </summary>
    /// <param name="str"></param>
    private void SendCommandSlotHCFinish(string str)
    {
        // The string is the slot index that ShowHCBuy passed along, so it always parses as an
        // integer.
        NetworkCommandSlot.SendCommandSlotHCFinish(int.Parse(str));
    }

    /// <summary>
    /// 得到当前选中的物体
    /// </summary>
    /// <returns></returns>
    private GameObject GetCurrentSelectItem()
    {
        // Returns the first card whose uuid matches the selected item, or null.
        for (int i = 0; i < Grid_Item.transform.childCount; ++i)
        {
            GameObject go = Grid_Item.transform.GetChild(i).gameObject;
            if (go.name.Contains("_"))
            {
                string uuid = go.name.Split('_')[1];
                if (uuid == m_currentEquipItem.equipUuid)
                {
                    return go;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 更新冷却时间并刷新显示
    /// </summary>
    private void UpdateRefineCountdown()
    {
        // Without a selected item the repeating call stops, so it cannot run forever.
        if (m_currentEquipItem == null)
        {
            CancelInvoke("UpdateRefineCountdown");
            return;
        }
        // 0 is used when no slot is found, which ends the countdown below.
        int leftTime = 0;
        // The time left is read from the command slot on every tick, not counted down locally.
        CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(
            Global.CommandSlotType.EquipRefine, 0, 0, 0, 0,
            m_currentEquipItem.equipUuid, string.Empty);
        if (commandSlot != null)
        {
            leftTime = commandSlot.GetLeftTimeFixed();
            // For example, 3725 seconds left shows "01:02:05".
            m_lbRefineTime.text = GetTimeStringBySeconds(leftTime);
        }
        // If the command slot is missing, leftTime stays 0 and the countdown stops on the first
        // tick.
        if (leftTime <= 0)
        {
            // At 0 the portrait comes back, a sound plays and ticking stops.
            ShowSwitchHero(true);
            PlaySound("Building_Upgrade");
            CancelInvoke("UpdateRefineCountdown");
        }
    }

    /// <summary>
    /// 得到精炼需要的基础金币消耗
    /// </summary>
    /// <param name="refineTab"></param>
    /// <returns></returns>
    public int GetRefinePriceNeedGold(VelbeRio.Table.Tab_RefinePrice refineTab, int Rank)
    {
        // Base cost from the table for the item's original level, scaled by a config factor picked
        // by rank; rank 1 uses config index 0. The result is cut to a whole number. Example: 1000
        // × 1.5 = 1500.
        return (int)(refineTab.NeedCoin * Global.GetGameConfig(Global.GameConfigType.EquipRefinePriceGlod, Rank - 1)); ;
    }

    /// <summary>
    /// Same rule as the coin cost, with the metal base and the metal factor for the rank.
    /// </summary>
    public int GetRefinePriceNeedMetal(VelbeRio.Table.Tab_RefinePrice refineTab, int Rank)
    {
        // Rank 1 uses config index 0. The result is cut to a whole number.
        return (int)(refineTab.NeedMetal * Global.GetGameConfig(Global.GameConfigType.EquipRefinePriceMetal, Rank - 1));
    }

    #endregion

    #endregion

    #region tutorial
    /// <summary>
    /// Hides four of the tutorial arrows when the screen is set up.
    /// </summary>
    private void RecoverTutorialDatas()
    {
        // The arrows start hidden. Tutorial steps show them.
        equipConfirmTutorialArrow.SetActive(false);
        equipCloseTutorialArrow.SetActive(false);
        equipEnhanceArrow.SetActive(false);
        equipEnhanceConfirmArrow.SetActive(false);
    }
    /// <summary>
    /// Each call highlights the next tutorial material card. After the last one, it moves the
    /// tutorial on.
    /// </summary>
    public void ShowNxtMeterialSelected()
    {
        // Only one tutorial arrow exists at a time. The old one is removed before the next is
        // made.
        if (ta != null) ta.DestroySelf();

        // The previous card's highlight is hidden before the next is shown.
        if(curTutorialMaterialIdx > 0)
            EquipMaterialListTutorial[curTutorialMaterialIdx - 1].GetComponent<WalnutUiStructure>().GetObj<GameObject>("tutorial").SetActive(false);

        // When every listed material has been highlighted, the tutorial moves on to the next step.
        if (curTutorialMaterialIdx == EquipMaterialListTutorial.Count)
        {
            FeatureTutorial.DoNextStep(FeatureTutorial.Type.EquipEnhance, FeatureTutorial.Step.Step3);
            return;
        }
        else
        {
            // The arrow is created for the current card and anchored to the first card's
            // transform.
            ta = UITutorialArrow.Create(EquipMaterialListTutorial[curTutorialMaterialIdx], EquipMaterialListTutorial[0].transform);
            // The card's own tutorial marker is shown with the arrow.
            EquipMaterialListTutorial[curTutorialMaterialIdx].GetComponent<WalnutUiStructure>().GetObj<GameObject>("tutorial").SetActive(true);
            // For example, with 3 cards, calls 1 to 3 highlight cards 1 to 3, and call 4 advances
            // the tutorial.
            ++curTutorialMaterialIdx;
        }
    }
    #endregion

    #region 装备复位

    /// <summary>
    /// 重置复位界面
    /// </summary>
    private void ResetRecastUI()
    {
        // Rewinds every reset animation, hides the reset parts and closes the popup.
        // m_isRecastBack is cleared too.
        Debug.Log("ResetRecastUI");
        // A reset reply from before this call no longer starts the number animation.
        m_isRecastBack = false;

        WalnutUiStructure reforgeStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject tipObj = reforgeStruc.GetObj<GameObject>("tip");
        GameObject btnTipObj = reforgeStruc.GetObj<GameObject>("btnTip");
        GameObject equipInfo = reforgeStruc.GetObj<GameObject>("equipInfo");
        GameObject showObj = reforgeStruc.GetObj<GameObject>("warn");
        GameObject recastObj = reforgeStruc.GetObj<GameObject>("show");

        Animation btnTipAni = btnTipObj.transform.GetComponent<Animation>();
        Animation tipAni = tipObj.transform.GetComponentInChildren<Animation>();

        WalnutUiStructure normalStruc = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject recastGo = normalStruc.GetObj<GameObject>("recast");
        GameObject recastStep1Go = normalStruc.GetObj<GameObject>("recastStep1");
        GameObject recastStep2Go = normalStruc.GetObj<GameObject>("recastStep2");

        Animation lightAni = recastStep1Go.GetComponentInChildren<Animation>();
        Animation recastAni = equipInfo.GetComponent<Animation>();

        // Each animation is rewound only when present.
        if (btnTipAni) {
            Debug.Log("btnTipAni");
            ActiveAnimation.Recover(btnTipAni, "WhatIsReforge_Appear");
            ActiveAnimation.Recover(btnTipAni, "WhatIsReforge_Disappear");
        }

        if (recastAni) {
            Debug.Log("recastAni");
            ActiveAnimation.Recover(recastAni, "Reforge");
        }

        if (lightAni) {
            Debug.Log("lightAni");
            ActiveAnimation.Recover(lightAni, "Light");
        }

        // The normal panel's light and second-step effects are hidden too.
        recastStep2Go.SetActive(false);
        recastGo.SetActive(false);
        recastObj.SetActive(false);
        showObj.SetActive(false);
        tipObj.SetActive(false);
        btnTipObj.SetActive(false);
        // Every child of the item block is switched on before the cost is hidden and the flag
        // shown.
        NGUITools.SetActiveChildren(equipInfo, true);
        // Finds a child by path. The path must exist under equipInfo for this lookup to work.
        GameObject costGo = equipInfo.transform.FindChild("Cost").gameObject;
        if (costGo)
        {
            costGo.SetActive(false);
        }
        // Same path lookup as for "Cost". The path must exist under equipInfo.
        GameObject flag = equipInfo.transform.FindChild("Item/BG_Flag").gameObject;
        if (flag)
        {
            flag.SetActive(true);
        }

        // The popup closes last, after its parts were reset.
        Obj_Recast.SetActive(false);
    }

    /// <summary>
    /// 复位之后刷新装备信息
    /// </summary>
    public void RefreshEquipmentItemAfterRecast(string equipUuid, bool isNeedUnWear, bool isRefreshAtOnce = false)
    {
        // Marks that the reset reply arrived. With isRefreshAtOnce, the whole slot is also redrawn
        // with the reset item selected.
        Debug.Log("RefreshEquipmentItemAfterRecast");
        // CloseReforge reads this flag to start the number animation.
        m_isRecastBack = true;
        // Only the number animation's end passes true here.
        if (isRefreshAtOnce)
        {
            Debug.Log("isRefreshAtOnce");

            //刷新武将和当前装备
            if (!RefreshCurrentHero())
            {
                return;
            }
            // The item is looked up again after OnChooseEquipment, because that call clears
            // m_currentEquipItem through ClearSelectItem.
            m_currentEquipItem = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(equipUuid);
            OnChooseEquipment(((Global.HeroEquipList)m_currentEquipItem.equipPart).ToString());
            m_currentEquipItem = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(equipUuid);
            // The marker is set on the item's card, which OnClickItem then redraws in full.
            GameObject go = SetSelectItem();
            // A full click also clears the "new" flag and may send an automatic strengthen.
            OnClickItem(go);
        }
    }

    /// <summary>
    /// Hides the refine star on the selected item's card.
    /// </summary>
    private void HideSelectItemRefineStar()
    {
        // The selected card must exist, because go is used directly.
        GameObject go = SetSelectItem();
        WalnutUiStructure strucuture = go.GetComponent<WalnutUiStructure>();
        if (strucuture)
        {
            GameObject starObj = strucuture.GetObj<GameObject>("star");
            starObj.SetActive(false);
        }
    }

    /// <summary>
    /// 装备复位
    /// </summary>
    private void EquipRecast()
    {
        // Asks the server for a preview of the reset. The real reset is sent by DoEquipRecast.
        Debug.Log("EquipRecast");
        // A full bag stops the request.
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }
        // Without a selected item, nothing is sent.
        if (m_currentEquipItem == null)
        {
            return;
        }

        // The popup is cleared before the preview arrives.
        ResetRecastUI();
        // The final argument is true here, while DoEquipRecast sends false for the real reset. The
        // reply for this call drives ShowRecastDummyItem, going by its name and summary.
        NetworkEquip.SendEquipRecast(m_currentEquipItem.equipUuid, m_currentHero.HeroDbSaveId, true);
        // The waiting screen hides on the reset reply.
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_EquipRecast);
    }

    /// <summary>
    /// Opens the reset popup in one of two layouts, explanation or item info, depending on whether
    /// this is the player's first reset.
    /// </summary>
    private void ShowRecastUi()
    {
        // The popup is shown before its children are switched.
        Obj_Recast.SetActive(true);
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject tipObj = recastStruc.GetObj<GameObject>("tip");
        GameObject btnTipObj = recastStruc.GetObj<GameObject>("btnTip");
        GameObject infoObj = recastStruc.GetObj<GameObject>("equipInfo");
        GameObject warnObj = recastStruc.GetObj<GameObject>("warn");

        //首次进入时自动弹框
        if (PlayerSetting.IsFirstRecast())
        {
            // The first reset shows the explanation straight away. Later resets show its button
            // and the item info.
            tipObj.SetActive(true);
            btnTipObj.SetActive(false);
            infoObj.SetActive(false);

            ShowEquipRecastTip(null);
        }
        else
        {
            tipObj.SetActive(false);
            btnTipObj.SetActive(true);
            infoObj.SetActive(true);

            ShowRecastWarnTip(recastStruc);
        }
    }

    /// <summary>
    /// 显示复位后的临时效果
    /// </summary>
    /// <param name="dummyItem"></param>
    public void ShowRecastDummyItem(EquipItem dummyItem)
    {
        // Opens the popup and fills it with the item as it would be after the reset.
        ShowRecastUi();

        // The preview item comes from the caller. The real item stays unchanged.
        ShowRecastEquipInfo(dummyItem);    
    }

    /// <summary>
    /// Fills the reset popup's top block and properties from the preview item, and marks changed
    /// values with arrows.
    /// </summary>
    private void ShowRecastEquipInfo(EquipItem dummyItem)
    {
        // A null preview only logs, and the popup stays as ShowRecastUi left it.
        if (dummyItem == null)
        {
            Debug.LogError("m_dummyRecastPreviewItem is null");
            return;
        }
        // The top block and property block are children of the popup structure.
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        //装备实例
        GameObject topGO = recastStruc.GetObj<GameObject>("top");
        WalnutUiStructure topStruc = topGO.GetComponent<WalnutUiStructure>();
        VelbeRio.Table.Tab_Item tItem = VelbeRio.Table.TableManager.GetItemByID(dummyItem.id);
        UISprite spIcon = topStruc.GetObj<UISprite>("icon");
        GlobalFunction.ChangeSpriteAtlas(spIcon, tItem.HaveIcon);
        UISprite spRank = topStruc.GetObj<UISprite>("rank");
        SetSpriteColorByRank(dummyItem, spRank);
        UILabel lbName = topStruc.GetObj<UILabel>("name");
        lbName.text = Global.GetString(tItem.Name);
        SetNameColorByRank(dummyItem, lbName);

        GameObject propertyGo = recastStruc.GetObj<GameObject>("prop");
        WalnutUiStructure propertyStruc = propertyGo.GetComponent<WalnutUiStructure>();

        // The last two arguments show the maximum value even when the item is at its maximum.
        ShowMainPropertyInfo(dummyItem, propertyStruc, true, true);

        ShowExtraPropertyInfo(dummyItem, propertyStruc);

        ShowSkillInfo(dummyItem, propertyStruc);

        // NGUI colour markup. The level and score below are wrapped in this yellow and closed with
        // "[-]".
        string strColor = "[f5ff15]";

        UILabel lbNeedLv = propertyStruc.GetObj<UILabel>("needLv");
        // For example, a level need of 50 fills the placeholder with "[f5ff15]50[-]".
        lbNeedLv.text = string.Format(LabelString.GetString(lbNeedLv), strColor + dummyItem.limitLv + "[-]");
        ChangeNeedLevelColor(dummyItem, lbNeedLv);

        UILabel lbScore = propertyStruc.GetObj<UILabel>("score");
        lbScore.text = string.Format(LabelString.GetString(lbScore), strColor + dummyItem.GetScore() + "[-]");
        // Arrows compare the preview with the current item.
        ShowRecastArrow(dummyItem, propertyStruc);
    }

    /// <summary>
    /// Shows an arrow for level need, score and maximum main value, each only when the preview's
    /// value is higher than the current item's.
    /// </summary>
    private void ShowRecastArrow(EquipItem dummyItem, WalnutUiStructure propertyStructure)
    {
        GameObject arrowLv= propertyStructure.GetObj<GameObject>("arrowLv");
        GameObject arrowMax = propertyStructure.GetObj<GameObject>("arrowMax");
        GameObject arrowScore = propertyStructure.GetObj<GameObject>("arrowScore");

        // Each arrow shows only when the reset makes that value go up.
        arrowLv.SetActive((dummyItem.limitLv - m_currentEquipItem.limitLv) > 0);
        arrowScore.SetActive((dummyItem.GetScore() - m_currentEquipItem.GetScore()) > 0);
        arrowMax.SetActive((GlobalFunction.GetEquipmentStrengthenMaxMainPropertyValue(dummyItem)
            - GlobalFunction.GetEquipmentStrengthenMaxMainPropertyValue(m_currentEquipItem)) > 0);
    }

    /// <summary>
    /// 复位后装备会变身，需要增加的等级
    /// </summary>
    /// <param name="equipItem"></param>
    private int GetRecastNeedAddLevel(EquipItem equipItem)
    {
        // No item adds no levels.
        if (equipItem == null)
        {
            return 0;
        }

        // Adds the configured number of levels, but never more than would take the item past the
        // hero level limit. Example: limit 80, item 75, configured 10, so 5 levels are added.
        int max = Global.GetGameConfigInt(Global.GameConfigType.HeroLimitLv, 0) - equipItem.limitLv;
        int curNeed = Global.GetGameConfigInt(Global.GameConfigType.EquipRecastAddLimitLv, 0);
        // When the item is already above the hero level limit, max is negative and so is the
        // result. For example, limit 80 and item 85 gives -5.
        int addLv = max >= curNeed ? curNeed : max;
        return addLv;
    }

    /// <summary>
    /// 隐藏装备复位提示
    /// </summary>
    private void HideRecastTip()
    {
        // Plays the explanation's disappear animation. ShowEquipRecastInfo swaps to the item info
        // when it ends.
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject tipObj = recastStruc.GetObj<GameObject>("tip");
        Animation tipAni = tipObj.transform.GetComponentInChildren<Animation>();
        // The tip's Animation sits on a child, found with GetComponentInChildren.
        ActiveAnimation aa = ActiveAnimation.Play(tipAni.animation, "WhatIsReforge_Disappear", AnimationOrTween.Direction.Forward);
        // The swap happens only after the animation finishes.
        aa.onFinished = ShowEquipRecastInfo;
    }

    /// <summary>
    /// 显示复位条件
    /// </summary>
    private void ShowRecastTip()
    {
        // The explain button disappears first. ShowEquipRecastTip then shows the explanation.
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject btnTipObj = recastStruc.GetObj<GameObject>("btnTip");
        Animation btnTipAni = btnTipObj.transform.GetComponent<Animation>();

        // Uses the same disappear clip as the explanation, on the button.
        ActiveAnimation aa = ActiveAnimation.Play(btnTipAni.animation, "WhatIsReforge_Disappear", AnimationOrTween.Direction.Forward);
        aa.onFinished = ShowEquipRecastTip;
    }

    /// <summary>
    /// 显示复位条件
    /// </summary>
    /// <param name="aa"></param>
    private void ShowEquipRecastTip(ActiveAnimation aa)
    {
        // The argument is not read, so ShowRecastUi passes null.
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject tipObj = recastStruc.GetObj<GameObject>("tip");
        GameObject btnTipObj = recastStruc.GetObj<GameObject>("btnTip");
        GameObject infoObj = recastStruc.GetObj<GameObject>("equipInfo");

        // Explanation on, button and item info off.
        btnTipObj.SetActive(false);
        tipObj.SetActive(true);
        infoObj.SetActive(false);

        Animation tipAni = tipObj.transform.GetComponentInChildren<Animation>();
        // The explanation plays its appear clip.
        ActiveAnimation.Play(tipAni.animation, "WhatIsReforge_Appear", AnimationOrTween.Direction.Forward);
    }

    /// <summary>
    /// 动画切换完毕，显示效果层
    /// </summary>
    /// <param name="aa"></param>
    private void ShowEquipRecastInfo(ActiveAnimation aa)
    {
        // Button and item info on, explanation off, followed by the warning check and the button's
        // appear clip.
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject tipObj = recastStruc.GetObj<GameObject>("tip");
        GameObject btnTipObj = recastStruc.GetObj<GameObject>("btnTip");
        GameObject infoObj = recastStruc.GetObj<GameObject>("equipInfo");

        // The item info returns together with the button.
        btnTipObj.SetActive(true);
        infoObj.SetActive(true);
        tipObj.SetActive(false);

        // Decides between the reset button and its warning for the selected item.
        ShowRecastWarnTip(recastStruc);

        Animation tipAni = btnTipObj.transform.GetComponent<Animation>();
        // The button plays its appear clip.
        ActiveAnimation.Play(tipAni.animation, "WhatIsReforge_Appear", AnimationOrTween.Direction.Forward);
    }

    /// <summary>
    /// Shows the reset button, or a warning in its place, depending on the selected item's
    /// strengthen total. Does nothing without a selected item.
    /// </summary>
    private void ShowRecastWarnTip(WalnutUiStructure recastStruc)
    {
        // Without an item, both parts keep their state.
        if (m_currentEquipItem == null)
        {
            return;
        }

        GameObject warnTip = recastStruc.GetObj<GameObject>("warnTip");
        GameObject btnRecast = recastStruc.GetObj<GameObject>("btnRecast");

        // The reset button appears only after the item has reached its overall strengthen maximum.
        // Before that, a warning takes its place.
        if (m_currentEquipItem.totalEnforceTime < Global.EquipmentStrengthenMaxTimes)
        {
            warnTip.SetActive(true);
            btnRecast.SetActive(false);
        }
        else
        {
            warnTip.SetActive(false);
            btnRecast.SetActive(true);
        }
    }

    /// <summary>
    /// 禁用按钮复位
    /// </summary>
    private void EquipRecastDisable()
    {
        // Same as EquipRecast. This handler belongs to the disabled reset button.
        EquipRecast();
    }

    /// <summary>
    /// 开始进行装备复位并播放动画
    /// </summary>
    private void BeginEquipRecast()
    {
        // Starts the real reset unless the required level would go above the hero's level.
        if (m_currentEquipItem == null)
        {
            return;
        }

        // The popup is shown so that the warning, if any, is visible.
        Obj_Recast.SetActive(true);
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject warn = recastStruc.GetObj<GameObject>("warn");
        UILabel lbWarn = recastStruc.GetObj<UILabel>("warnText");
        int recastLevel;
        // Resetting raises the item's required level. If that would go above the hero's level, a
        // warning with both levels is shown and nothing is sent.
        if (IsRecastLevelMoreThanHeroLevel(out recastLevel))
        {
            warn.SetActive(true);
            lbWarn.text = string.Format(LabelString.GetString(lbWarn), recastLevel, m_currentHero.GetHeroLevel());
            return;
        }

        // The real request and its animation sequence.
        DoEquipRecast();
    }

    /// <summary>
    /// Sends the real reset and starts its timed animation. The number animation follows from
    /// CloseReforge.
    /// </summary>
    private void DoEquipRecast()
    {
        // Item and hero are both needed for the request.
        if (m_currentEquipItem == null || m_currentHero == null)
        {
            Debug.Log("m_currentEquipItem == null || m_currentHero == null");
            return;
        }
        // false marks the real reset, unlike the preview request in EquipRecast.
        NetworkEquip.SendEquipRecast(m_currentEquipItem.equipUuid, m_currentHero.HeroDbSaveId, false);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_EquipRecast);

        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject warn = recastStruc.GetObj<GameObject>("warn");
        // The warning and explain button are hidden for the animation.
        warn.SetActive(false);
        GameObject tipObj = recastStruc.GetObj<GameObject>("btnTip");
        // The explain button stays hidden during the reset animation.
        tipObj.SetActive(false);
        GameObject recastObj = recastStruc.GetObj<GameObject>("equipInfo");
        GameObject recastShowObj = recastStruc.GetObj<GameObject>("show");

        Animation ani = recastObj.GetComponentInChildren<Animation>();
        // The reset clip plays on the item block's child animation.
        ActiveAnimation.Play(ani, "Reforge", AnimationOrTween.Direction.Forward);

        // Timed steps: the smoke and screen shake at 1.5 s, then at 2.5 s CloseReforge starts the
        // light animation and the number animation.
        Invoke("PlaySmokeParticleSystem", 1.5f);
        Invoke("CloseReforge", 2.5f);
    }

    /// <summary>
    /// Closes the level warning and the popup without sending anything.
    /// </summary>
    private void CloseRecastWarn()
    {
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject warn = recastStruc.GetObj<GameObject>("warn");
        warn.SetActive(false);
        Obj_Recast.SetActive(false);
    }

    /// <summary>
    /// 该装备复位后需要的等级是否超过了当前英雄等级
    /// </summary>
    /// <returns></returns>
    private bool IsRecastLevelMoreThanHeroLevel(out int recastLevel)
    {
        // recastLevel is 0 when the method returns early.
        recastLevel = 0;
        // Without a hero, true is returned, so the reset is refused.
        if (m_currentHero == null)
        {
            Debug.LogError("m_currentHero is null");
            return true;
        }

        // Levels added by the reset, capped by the hero level limit.
        int nextLevel = GetRecastNeedAddLevel(m_currentEquipItem); 
        // For example, an item at level 40 with 10 added needs level 50.
        recastLevel = nextLevel + m_currentEquipItem.limitLv;

        // With 50 needed and a hero at level 45, true is returned and the reset is refused.
        return recastLevel > m_currentHero.GetHeroLevel();   
    }

    /// <summary>
    /// Closes the reset popup, plays the light on the normal panel, and starts the number animation
    /// if the reply is in.
    /// </summary>
    private void CloseReforge()
    {
        // The popup is hidden before the light shows on the normal panel.
        CloseRecast();

        WalnutUiStructure normalStruc = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject recastGo = normalStruc.GetObj<GameObject>("recast");
        GameObject recastStep1Go = normalStruc.GetObj<GameObject>("recastStep1");
        GameObject recastStep2Go = normalStruc.GetObj<GameObject>("recastStep2");

        // The light block is switched on before its clip plays.
        recastGo.SetActive(true);
        Animation lightAni = recastStep1Go.GetComponentInChildren<Animation>();
        // The light clip plays forward from its current frame.
        ActiveAnimation light = ActiveAnimation.Play(lightAni, "Light", AnimationOrTween.Direction.Forward);

        // When the light ends, the second effect appears.
        light.onFinished = PlayRecastStep2ParticleSystem;

        // The updated item, looked up by uuid.
        EquipItem recastItem = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(m_currentEquipItem.equipUuid);
        // The number animation runs only after the reset reply has set m_isRecastBack, and only
        // when the item still exists.
        if (recastItem != null && m_isRecastBack)
        {
            //复位前的装备
            m_dummyCurrentItem = new EquipItem();
            // Copied before the field is replaced, so the animation can start from the old values.
            m_dummyCurrentItem.CloneFrom(m_currentEquipItem);
            // The current item becomes the reset item, which StopRecastNumAim uses for its redraw.
            m_currentEquipItem = recastItem;

            WalnutUiStructure propertyStruc = Obj_Properties.GetComponent<WalnutUiStructure>();
            UILabel lbStrengthenMaxNum = propertyStruc.GetObj<UILabel>("lbStrengthenMaxNum");
            UILabel lbNeedLv = propertyStruc.GetObj<UILabel>("needLv");
            UILabel lbScore = propertyStruc.GetObj<UILabel>("score");
            UILabel lbMainPropValue = propertyStruc.GetObj<UILabel>("maiPropValue");

            // The info panel's labels are animated from the old values to the new ones.
            StartRecastNumAim(recastItem, lbStrengthenMaxNum, lbNeedLv, lbScore, lbMainPropValue);
        }
    }

    /// <summary>
    /// Shows the second-step effect of the reset, then hides the popup's effect 0.4 seconds later.
    /// </summary>
    private void PlayRecastStep2ParticleSystem(ActiveAnimation ani)
    {
        WalnutUiStructure normalStruc = Obj_Normal.GetComponent<WalnutUiStructure>();
        GameObject recastGo = normalStruc.GetObj<GameObject>("recast");
        GameObject recastStep1Go = normalStruc.GetObj<GameObject>("recastStep1");
        GameObject recastStep2Go = normalStruc.GetObj<GameObject>("recastStep2");
        // Second effect on, then the timer below.
        recastStep2Go.SetActive(true);

       
        // The popup's effect block is hidden 0.4 seconds later.
        Invoke("CloseReforgeShow", 0.4f);
    }

    /// <summary>
    /// Hides the reset effect in the popup.
    /// </summary>
    private void CloseReforgeShow()
    {
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject recastShowObj = recastStruc.GetObj<GameObject>("show");
        recastShowObj.SetActive(false);
    }

    /// <summary>
    /// 播放爆炸特效
    /// </summary>
    private void PlaySmokeParticleSystem()
    {
        Debug.Log("PlaySmokeParticleSystem");
        // The panel shakes at the same moment the smoke appears.
        PlayPanelShakeAnimaion();

        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject recastShowObj = recastStruc.GetObj<GameObject>("show");

        // The effect block is shown with the smoke.
        recastShowObj.SetActive(true);
    }

    /// <summary>
    /// Plays the panel's "Shake" clip, or rewinds it when isRecover is true.
    /// </summary>
    private void PlayPanelShakeAnimaion(bool isRecover=false)
    {
        // The shake animation lives on the Camera/Panel child of this screen.
        GameObject camera = this.gameObject.transform.FindChild("Camera/Panel").gameObject;
        if (camera)
        {
            Animation disappearAni = camera.GetComponent<Animation>();
            if (isRecover)
            {
                ActiveAnimation.Recover(disappearAni,"Shake");
            }
            else
            {
                ActiveAnimation.Play(disappearAni, "Shake", AnimationOrTween.Direction.Forward);
            }
        }
    }

    /// <summary>
    /// Rewinds the shake by calling with true.
    /// </summary>
    private void RecoverPanelShakeAnimaion()
    {
        PlayPanelShakeAnimaion(true);
    }

    /// <summary>
    /// 关闭进行装备复位的界面
    /// </summary>
    private void CloseRecast()
    {
        // Hides the explain button and the reset popup.
        WalnutUiStructure recastStruc = Obj_Recast.GetComponent<WalnutUiStructure>();
        GameObject tipObj = recastStruc.GetObj<GameObject>("tip");
        GameObject btnTipObj = recastStruc.GetObj<GameObject>("btnTip");
        // The explain button is hidden before the popup closes.
        btnTipObj.SetActive(false);
        Obj_Recast.SetActive(false);
    }

    /// <summary>
    /// Hides both reset buttons on the refine part of the info panel.
    /// </summary>
    private void HideRecastBtn()
    {
        WalnutUiStructure propertyRefineStruc = Obj_Property_Refine.GetComponent<WalnutUiStructure>();
        GameObject btnRecast = propertyRefineStruc.GetObj<GameObject>("btnRecast");
        btnRecast.SetActive(false);

        GameObject btnRecastDisable = propertyRefineStruc.GetObj<GameObject>("btnRecastDisable");
        btnRecastDisable.SetActive(false);
    }

    #endregion

    #region 复位属性动画

    /// <summary>
    /// 开始播放复位数值动画
    /// </summary>
    /// <param name="dummyRecastItem"></param>
    /// <param name="lbStrengthenMaxNum"></param>
    /// <param name="lbLimitLv"></param>
    /// <param name="lbScore"></param>
    /// <param name="lbMainPropValue"></param>
    private void StartRecastNumAim(EquipItem dummyRecastItem, UILabel lbStrengthenMaxNum, UILabel lbLimitLv, UILabel lbScore, UILabel lbMainPropValue)
    {
        // Sets the flag, the item after the reset, and the four labels. m_dummyCurrentItem must
        // already hold the old values.
        m_isPlayRecastAnimation = true;
        m_dummyRecastItem = dummyRecastItem;
        m_lbStrengthenMaxNum = lbStrengthenMaxNum;
        m_lbLimitLv = lbLimitLv;
        m_lbScore = lbScore;
        m_lbMainPropValue = lbMainPropValue;
    }

    /// <summary>
    /// The number animation lasts this many seconds.
    /// </summary>
    private float m_recastAnimaionMaxTime = 1f;

    /// <summary>
    /// 更新复位数值动画
    /// </summary>
    private void UpdateRecastNumAim()
    {

        // Three guards: no old values, no flag, or no target item. Any of them skips the frame.
        if (m_dummyCurrentItem == null)
        {
            return;
        }

        // The flag is the main switch. The item guards above and below only protect the reads.
        if (!m_isPlayRecastAnimation)
        {
            return;
        }

        // The target comes from StartRecastNumAim.
        if (m_dummyRecastItem == null)
        {
            return;
        }

        //计算
        float mpValue = m_dummyCurrentItem.mpValue + (m_dummyRecastItem.mpValue - m_dummyCurrentItem.mpValue) * m_recastAnimaionTime;
        // Score blends the same way. The values are float, so the label is rounded when written.
        float score = m_dummyCurrentItem.GetScore() + (m_dummyRecastItem.GetScore() - m_dummyCurrentItem.GetScore()) * m_recastAnimaionTime;
        // The level need blends the same way.
        float limitLv = m_dummyCurrentItem.limitLv + (m_dummyRecastItem.limitLv - m_dummyCurrentItem.limitLv) * m_recastAnimaionTime;
        // The maximum label starts at the old main value, not the old maximum, and ends at the new
        // item's maximum.
        float maxValue = m_dummyCurrentItem.mpValue + (GlobalFunction.GetEquipmentStrengthenMaxMainPropertyValue(m_dummyRecastItem) - m_dummyCurrentItem.mpValue) * m_recastAnimaionTime;

        //刷新
        m_lbScore.text = string.Format(LabelString.GetString(m_lbScore), score.ToString("0"));
        // The blended values are written with the same formats as the static labels.
        m_lbMainPropValue.text = mpValue.ToString("0.0");
        // The level label's own text is the format string.
        m_lbLimitLv.text = string.Format(LabelString.GetString(m_lbLimitLv), limitLv.ToString("0"));
        // One decimal, as in ShowStrengthenMaxInfo.
        m_lbStrengthenMaxNum.text = maxValue.ToString("0.0");

        // Time advances after drawing, so the last frame drawn may stop just below the final
        // values. The redraw in StopRecastNumAim sets the exact values.
        m_recastAnimaionTime += Time.deltaTime;
        // Stops once time passes one second.
        if (m_recastAnimaionTime > m_recastAnimaionMaxTime)
        {
            StopRecastNumAim();
        }
    }

    /// <summary>
    /// 关闭复位数值动画
    /// </summary>
    private void StopRecastNumAim()
    {
        // The flag, the time and m_isRecastBack are all cleared before the redraw.
        m_isPlayRecastAnimation = false;
        // Time goes back to 0 for the next reset.
        m_recastAnimaionTime = 0;
        // A later CloseReforge needs a new reply before it animates again.
        m_isRecastBack = false;
        // When the animation ends, the screen is rebuilt from the server's item at once, and the
        // new item is selected again.
        RefreshEquipmentItemAfterRecast(m_currentEquipItem.equipUuid, true, true);
    }

    #endregion
}
