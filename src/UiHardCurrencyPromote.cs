/*
 * Builds a popup that either sells hard-currency packages or shows VIP progress and per-level
 * privileges, switching between three layouts through ChangeUIState. InitUIData is the entry
 * point: it treats its first argument as the amount of hard currency needed, gathers and sorts the
 * valid shop packages in InitData, then opens the fast-buy layout when that amount is positive and
 * the VIP privilege layout otherwise. Every layout calls Refresh, which re-picks the best package
 * in the VIP buy state, rebuilds a pooled list of package rows, and redraws the VIP panels unless
 * in fast-buy state. Row buttons name their handler (TryBuyPackage, TryBuyHCDisable or
 * HandleNaverDisable) and pass the package id, and TryBuyPackage shows a warning that names
 * BuyHCInAppPackage. The static Active field points to the open instance between InitUIData and
 * ReleaseUIData or ReleaseMemory, and the file also declares ItemBubble, a plain holder of
 * objects, a time and a state value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using VelbeRio.Table;


/// <summary>
/// The InitUIData, ReleaseUIData and ReleaseMemory overrides of UIControl bound this panel's
/// lifetime.
/// </summary>
public class UiHardCurrencyPromote : UIControl {
    /// <summary>
    /// Set in InitUIData and cleared in ReleaseUIData and ReleaseMemory, so other code can
    /// null-check it to see whether the panel is open.
    /// </summary>
    public static UiHardCurrencyPromote Active;
    /// <summary>
    /// Starts as the fhId passed to InitUIData; a nonzero value turns on the promote highlight in
    /// Refresh, and in VipHcBuy state SetBestPackage overwrites it with the points left to the next
    /// VIP level.
    /// </summary>
    private int m_needHardCurrency=0;

    /// <summary>
    /// Index into the sorted package list; it defaults to the last entry so the largest package is
    /// chosen when none covers the need, and Refresh also derives how many leading rows to hide
    /// from it.
    /// </summary>
    private int bestIdx;

    /// <summary>
    /// The package whose row gets the pulsing promote background; it keeps its previous value when
    /// the package list is empty.
    /// </summary>
    private Tab_Shop bestPackage;

	public GameObject ButtonBack;

    public GameObject UI_Display_Commodity;
    public GameObject UI_Display_HC;
    public GameObject UI_Display_VIP_LevelUp;
    public GameObject UI_Display_VIP_Level_Info;
    public GameObject UI_Display_VIP_Level_VipBtn;
    public GameObject UI_Display_VIP_Level_HcBtn;
    public GameObject UI_Display_VIP_MAX;
    public GameObject UI_Display_VIP_Privilege;
    public GameObject UI_VIP_BG;
    public GameObject UI_VIP_ALL;

    public enum State
    {
        HcFastBuy,
        VipHcBuy,
        VipPrivilege,
    }
    /// <summary>
    /// Read by SetBestPackage and RefeshVipUi, so it must hold the new state before any Show method
    /// runs Refresh.
    /// </summary>
    private State m_state;

    // from shop
    private bool m_IsFromShop = false;
    
    /// <summary>
    /// Asks the UI manager to close UI 36, and when opened from the shop also hides the
    /// second-level UI, then clears the flag so a later close does not repeat that.
    /// </summary>
    void OnClose()
    {
        GlobalFunction.GetUIManager().CloseUI(36, true);

        if ( m_IsFromShop)
        {
            GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_TYPE_SECOND, false, true);
            m_IsFromShop = false;
        }
    }
    void OnBack()
    {
    }

    /// <summary>
    /// Filled only by InitData in sorted order; index i here matches row i in HardCurrencyItems.
    /// </summary>
    private  List<Tab_Shop> m_packages = new  List<Tab_Shop>() ;

    /// <summary>
    /// InitUIData resets this flag to false near its end, so callers must set it after opening the
    /// panel.
    /// </summary>
    public void SetIsFromShop(bool value)
    {
        m_IsFromShop = value;
    }

    public void OnOpenVipHcBuy()
    {
        ChangeUIState(State.VipHcBuy);
    }

    public void OnOpenVipPrivilege()
    {
        ChangeUIState(State.VipPrivilege);
    }

    /// <summary>
    /// The state is stored before dispatching because each Show method ends in Refresh, which reads
    /// m_state.
    /// </summary>
    public void ChangeUIState(State uiStte)
    {
        m_state = uiStte;
        switch (m_state) {
        case State.HcFastBuy:
                ShowHcFastBuy();
                break;
        case State.VipPrivilege:
                ShowVipPrivilege();
                break;
        case State.VipHcBuy:
                ShowVipHcBuy();
                break;
       default:
                break;
        }
    }


    /// <summary>
    /// Refresh runs inside InitHcPanelUI first, then the whole VIP area is hidden so only the
    /// package list shows.
    /// </summary>
    public void ShowHcFastBuy()
    {
        InitHcPanelUI();
        UI_Display_HC.SetActive(true);
        UI_VIP_ALL.SetActive(false);
    }

    /// <summary>
    /// Shows the VIP level bar and privilege pages instead of the package list; the privilege page
    /// starts at the player's effective level.
    /// </summary>
    public void ShowVipPrivilege()
    {
        int curVipLv = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
        int maxVipLv = LobbyNetworkManager.playerPrivilege.GetMaxVipLevel();
        m_curSelectVipShowLv = curVipLv;
        // Privilege pages start at level 1 (OnVipPreview clamps there too), so a level-0 player
        // sees level 1's privileges.
        if (m_curSelectVipShowLv == 0) {
            m_curSelectVipShowLv = 1;
        }
        HCCategoryPanel.SetActive(false);
        MyCardOnlineCategoryPanel.SetActive(false);
        Reminder.SetActive(false);
        Dialog.SetActive(false);
        ButtonBack.SetActive(false);
        UI_VIP_ALL.SetActive(true);
        UI_Display_Commodity.SetActive(false);
        UI_Display_HC.SetActive(false);
        UI_Display_VIP_LevelUp.SetActive(true);
        UI_Display_VIP_Privilege.SetActive(true);
        UI_VIP_BG.SetActive(true);
        UI_Display_VIP_Level_HcBtn.SetActive(true);
        UI_Display_VIP_Level_VipBtn.SetActive(false);
        // Below the top level the progress info shows; at or above it the max-level panel replaces
        // it.
        if (curVipLv < maxVipLv) {
            UI_Display_VIP_MAX.SetActive(false);
            UI_Display_VIP_Level_Info.SetActive(true);
        } else {
            UI_Display_VIP_MAX.SetActive(true);
            UI_Display_VIP_Level_Info.SetActive(false);
        }
        // Refresh ends in RefeshVipUi, which fills the level bar and the privilege page selected
        // above.
        Refresh();
    }

    /// <summary>
    /// Refresh has already run inside InitHcPanelUI, so these toggles apply on top of filled
    /// content: the package list stays, the privilege page is hidden, and the VIP button replaces
    /// the HC button.
    /// </summary>
    public void ShowVipHcBuy()
    {
        InitHcPanelUI();
        UI_Display_VIP_Level_HcBtn.SetActive(false);
        UI_Display_VIP_Level_VipBtn.SetActive(true);
        UI_Display_VIP_Privilege.SetActive(false);
        UI_Display_HC.SetActive(false);
        UI_VIP_ALL.SetActive(true);
    }

    public void InitHcPanelUI()
    {
        ShowPackagePanel();
    }

    /// <summary>
    /// Only in VipHcBuy state: picks the first package in sorted order whose amount covers the
    /// points to the next VIP level. Example: next level needs 1000, player has 700, so 300 is
    /// needed; with amounts 60, 300, 980 index 1 is chosen, and with a need of 2000 the last index
    /// stays.
    /// </summary>
    public void SetBestPackage()
    {
        if (m_state == State.VipHcBuy) { // 满足vip升级
            // Fallback when the player is already at the top level, the next level has no table
            // row, or no package is large enough.
            bestIdx = m_packages.Count-1;
            int curVipLv = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            int maxVipLv = LobbyNetworkManager.playerPrivilege.GetMaxVipLevel();
            int curVipExp = LobbyNetworkManager.playerPrivilege.GetVipExp();
            if (curVipLv < maxVipLv) {
                int nextLevel = curVipLv + 1;
                Tab_NewVip nextLevelTab = TableManager.GetNewVipByID(nextLevel);
                if (nextLevelTab != null) {
                    int nextLevelUpPoint = nextLevelTab.LevelUpPoint;
                    // Overwriting the need here also makes it nonzero in most cases, which lets
                    // Refresh draw the promote highlight for the VIP buy layout.
                    m_needHardCurrency = nextLevelUpPoint - curVipExp;
                    for (int i=0; i < m_packages.Count ; ++i) {
                        if (GlobalFunction.GetShopPackageNum((m_packages[i])) >= m_needHardCurrency) {
                            bestIdx = i;
                            break;
                        }
                    }
                } 
            }
            // With an empty list bestIdx is -1, so indexing is skipped and bestPackage keeps its
            // old value.
            if (m_packages.Count > 0) {
                bestPackage = m_packages[bestIdx];
            }
        }
    }

	//  hc category begin 
    public GameObject HCCategoryPanel;
    public GameObject HCCategoryPanelGrid;
    public GameObject[] HCCategoryPanelItems;
    private UiShop.HCCategory currentHCCategory;

    public  GameObject MyCardOnlineCategoryPanel;
    public GameObject MyCardOnlineCategoryPanelGrid;
    public GameObject MyCardOnlineCategoryPanelItem;

    public GameObject PackagePanel;

    public UILabel CurrentHardCurrencyNumber;
    public UIGrid HardCurrencyGrid;
    public GameObject HardCurrencyItem;

    public GameObject Reminder;
    public GameObject ReminderSuccess;
    public GameObject ReminderFailure;

    public GameObject Dialog;
    public GameObject DialogSuccess;
    public UILabel DialogSuccessNumberLabel;
    public GameObject DialogFailure;
    public UILabel DialogFailNumberLabel;


    private void ShowCategories_HC()
    {

    }

    private void RefreshCategoryPanel_HC()
    {
        
    }

    /// <summary>
    /// Hides the category panels, reminder, dialog and back button before Refresh so only the
    /// package list and its overlays stay.
    /// </summary>
    private void ShowPackagePanel()
    {
        HCCategoryPanel.SetActive(false);
        MyCardOnlineCategoryPanel.SetActive(false);
        PackagePanel.SetActive(true);
        Reminder.SetActive(false);
        Dialog.SetActive(false);
        ButtonBack.SetActive(false);
        Refresh();

    }

    /// <summary>
    /// Pool of row objects cloned from HardCurrencyItem under the grid; rows are reused across
    /// Refresh calls and extra ones are hidden, not destroyed.
    /// </summary>
    private  List<GameObject> HardCurrencyItems = new  List<GameObject>() ;
    
    /// <summary>
    /// fhId doubles as the needed hard currency and must be stored before InitData, which picks
    /// bestIdx from it. Example: fhId 120 opens fast buy with a highlighted package, 0 or less
    /// opens the privilege view.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        Active = this;
        base.InitUIData(fhId, dbIndex);
        m_needHardCurrency = fhId;
        InitData();
        if (m_needHardCurrency > 0) {
            ChangeUIState(State.HcFastBuy);
        } else {
            ChangeUIState(State.VipPrivilege);
        }
        SetIsFromShop(false);
        // specialVipLv is static, so it must be set before opening; it is applied after
        // ChangeUIState because ShowVipPrivilege resets the selected level, and ReleaseUIData sets
        // it back to -1.
        if (specialVipLv > 0) {
            m_curSelectVipShowLv = specialVipLv;
            RefeshVipPrivilege();
        }
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        Active = null;
        m_needHardCurrency = 0;
        specialVipLv = -1;
    }

    /// <summary>
    /// Only clears Active; the need and specialVipLv are reset in ReleaseUIData.
    /// </summary>
    public override void ReleaseMemory()
    {
        Active = null;
    }

    public static int specialVipLv=-1;

    /// <summary>
    /// Collects valid shop rows of Class 1 with IDs 1 to 8 plus every valid Class 9 row, sorts
    /// them, picks bestIdx for the current need, then replaces m_packages with the result.
    /// </summary>
    private void InitData()
    {
         List<Tab_Shop> tmpPackages = new  List<Tab_Shop>();
        Dictionary<int, Tab_Shop> hcPackages = TableManager.GetShop();

        // 收集package列表
        foreach( var package in hcPackages.Values) {
            if (package.Valid == 1) {
                if (package.Class == 1 && package.ID > 0 && package.ID <=8) {
                    tmpPackages.Add(package);
                }

                if (package.Class == 9) { // 月卡
                    tmpPackages.Add(package);
                }
            }
        }

        // Class 9 rows are moved ahead of the rest, which are ordered by ascending amount.
        tmpPackages.Sort(ComparePackagesByNum);
        bestIdx = tmpPackages.Count-1;

        // Example: amounts 60, 300, 980 and a need of 250 gives index 1; a need of 2000 finds
        // nothing and keeps the last index, 2.
        for (int i=0; i < tmpPackages.Count ; ++i) {
            if (GlobalFunction.GetShopPackageNum((tmpPackages[i])) >= m_needHardCurrency) {
                bestIdx = i;
                break;
            }
        }

        if (tmpPackages.Count > 0) {
            bestPackage = tmpPackages[bestIdx];
        }
        m_packages.Clear();
        for (int i=0; i < tmpPackages.Count;  ++i) {
            m_packages.Add(tmpPackages[i]);
        }
    }	
    
    /// <summary>
    /// If a is Class 9 it returns -1 without looking at b; otherwise a Class 9 b returns 1, and two
    /// other rows compare by their amounts.
    /// </summary>
    private int ComparePackagesByNum(Tab_Shop a, Tab_Shop b)
    {
        if (a.Class == 9) {
            return -1;
        }
        if (b.Class == 9) {
            return 1;
        }
        return GlobalFunction.GetShopPackageNum(a).CompareTo(GlobalFunction.GetShopPackageNum(b));
    }
    
    public void Refresh()
    {
        // Runs first so bestPackage is current before each row decides whether to show the promote
        // highlight.
        SetBestPackage();

        // current Hard Currency
        CurrentHardCurrencyNumber.text = LobbyNetworkManager.playerInfo.GetHc().ToString();

        // hide all item first
        for (int j = 0; j < HardCurrencyItems.Count; ++j) {
            HardCurrencyItems[j].SetActive(false);
        }

        // The template is active while clones are made so new rows start active, and it is hidden
        // again after the loop so it never shows as a row.
        HardCurrencyItem.SetActive(true);
        for (int i = 0; i < m_packages.Count; ++i) {
            GameObject currencyItem;
            if (i < HardCurrencyItems.Count) {
                currencyItem = HardCurrencyItems[i];
            }else{
                currencyItem = NGUITools.AddChild(HardCurrencyGrid.gameObject,HardCurrencyItem,false);
                HardCurrencyItems.Add(currencyItem);
            }

            currencyItem.SetActive(true);
            // The three-digit suffix keeps names in index order when compared as text; index 7
            // gives the template name plus "_007".
            currencyItem.name = string.Format("{0}_{1:D3}",HardCurrencyItem.name,i);
            WalnutUiStructure uiStructure = currencyItem.GetComponent<WalnutUiStructure>();

            // Set Promote
            if ( (m_needHardCurrency != 0) && (bestPackage != null) && (bestPackage.ID == m_packages[i].ID)) {
                uiStructure.GetObj<GameObject>("PromoteBg").SetActive(true);
                uiStructure.GetObj<TweenScale>("PromotePulse").enabled = true;
            } else {
                uiStructure.GetObj<GameObject>("PromoteBg").SetActive(false);
                uiStructure.GetObj<TweenScale>("PromotePulse").enabled = false;
            }

            // icon
            GlobalFunction.ChangeSpriteAtlas(uiStructure.GetObj<UISprite>("Icon"),m_packages[i].Icon);
            

            // buy button
            UIButtonMessage btnBuy = uiStructure.GetObj<UIButtonMessage>("ButtonBuy");
            // Default handler; the store-state switch below may replace it with a disabled-state
            // handler.
            btnBuy.functionName = "TryBuyPackage";
            bool b91 = true;
            if (b91) {
                // In the editor no store query is made: the price shows string 4806 and the button
                // keeps TryBuyPackage.
                if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
                    uiStructure.GetObj<UILabel>("Price").text = Global.GetString(4806);
                } else {
                // The shop row's ID is cast to InAppPackage; Disable and NaverDisable swap in
                // their own handlers, while Enable keeps TryBuyPackage and shows a price.
                PurchaseManager.HCButtonShowType buttonShowType = PurchaseManager.Active.GetHCButtonShowType((PurchaseManager.InAppPackage)(m_packages[i].ID));
                switch(buttonShowType) {
                case PurchaseManager.HCButtonShowType.Disable:
                        // disable
                        uiStructure.GetObj<UILabel>("Price").text = Global.GetString(4806);
                        btnBuy.functionName = "TryBuyHCDisable";
                    break;
                case PurchaseManager.HCButtonShowType.Enable:
                        {
                            string price = string.Empty;
                            if (PurchaseManager.Active) {
                                price = PurchaseManager.Active.GetPriceViaPackageId(m_packages[i].ID);
                            }
                            // Until the store returns a price the label falls back to string 4806.
                            if (string.IsNullOrEmpty(price)) { // not get price from store yet
                                uiStructure.GetObj<UILabel>("Price").text = Global.GetString(4806);
                            } else {
                                uiStructure.GetObj<UILabel>("Price").text = Global.GetString(304) + " " + price;
                            }
                        }
                    break;
                case PurchaseManager.HCButtonShowType.NaverDisable:
                        // disable
                        uiStructure.GetObj<UILabel>("Price").text = Global.GetString(4806);
                        btnBuy.functionName = "HandleNaverDisable";
                    break;
                default:
                    break;
                }
                }
            }
            // Whichever handler was chosen receives the package ID as text; TryBuyPackage parses
            // it back from the first '|' field.
            uiStructure.GetObj<UIButtonMessage>("ButtonBuy").strParam = m_packages[i].ID.ToString();

            string strTitle = string.Empty;
            string strMonthCardHc = string.Empty;
            // Month cards format their title with the day count from MonthCard config index 3, and
            // their per-day amount from the first parameter of the gift whose id is MonthCard
            // config index 2, falling back to 50 when that gift row is missing.
            if (m_packages[i].Class == 9) { // month card
                int day = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, 3);
                strTitle = string.Format(Global.GetString(m_packages[i].Name), day);

                int giftId = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, 2);
                int dayNum = 50;
                Tab_Gift tab = TableManager.GetGiftByID(giftId);
                if (tab != null) {
                    dayNum = int.Parse(tab.GetGiftParbyIndex(0));
                }

                strMonthCardHc = string.Format(Global.GetString(22205), dayNum);
            } else {
                strTitle = Global.GetString(m_packages[i].Name);
                strMonthCardHc = string.Empty;
            }

            uiStructure.GetObj<UILabel>("Title").text = strTitle;
            uiStructure.GetObj<UILabel>("MonthCard").text = strMonthCardHc;
            
            InitTag(uiStructure, m_packages[i]);
        }
        HardCurrencyItem.SetActive(false);

        // Clamps bestIdx - 1 into [0, Count - 1]: bestIdx 3 gives 2, bestIdx 0 gives 0, and with
        // an empty list the value ends at -1, so both loops below do nothing.
        int hideCount = bestIdx - 1;
        if (hideCount < 0) {
            hideCount = 0;
        }

        if (hideCount > m_packages.Count-1) {
            hideCount = m_packages.Count - 1;
        }

        // The first hideCount rows are hidden while the grid is laid out and the draggable panel
        // is reset, then shown and laid out again, so the reset is done against a layout that
        // starts at row hideCount.
        HardCurrencyGrid.Reposition();
        for (int j = 0; j < hideCount; ++j) {
            HardCurrencyItems[j].SetActive(false);
        }
        HardCurrencyGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        for (int j = 0; j < hideCount; ++j) {
            HardCurrencyItems[j].SetActive(true);
        }
        HardCurrencyGrid.Reposition();
        
        HardCurrencyGrid.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        RefeshVipUi();
    }

    /// <summary>
    /// Skipped in fast-buy state, where the VIP area is hidden.
    /// </summary>
    private void RefeshVipUi()
    {
        if (m_state != State.HcFastBuy) {
            int curVipLv = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            int maxVipLv = LobbyNetworkManager.playerPrivilege.GetMaxVipLevel();
            int curVipExp = LobbyNetworkManager.playerPrivilege.GetVipExp();
            if (curVipLv < maxVipLv) {
                RefeshNormalVipInfo(curVipLv, maxVipLv, curVipExp);
            } else {
                RefeshMaxVipInfo(curVipLv, maxVipLv, curVipExp);
            }
            RefeshVipPrivilege();
        }
    }
    
    /// <summary>
    /// Only the top level is shown; curVipLv and curExp are not read here.
    /// </summary>
    private void RefeshMaxVipInfo(int curVipLv, int maxVipLv,int curExp)
    {
        WalnutUiStructure uiStru = UI_Display_VIP_MAX.GetComponent<WalnutUiStructure>();
        if (uiStru != null) {
            UILabel maxVipLab = uiStru.GetObj<UILabel>("maxVipLab");
            maxVipLab.text = GlobalFunction.GetVipLevelStr(maxVipLv);
        }
    }
    
    /// <summary>
    /// Example: level 2 with 700 points and a next level needing 1000 shows "700/1000", a 0.7
    /// slider and 300 in string 20014; the level star is hidden at level 0.
    /// </summary>
    private void RefeshNormalVipInfo(int curVipLv, int maxVipLv,int curExp)
    {
        WalnutUiStructure uiStru = UI_Display_VIP_Level_Info.GetComponent<WalnutUiStructure>();
        if (uiStru != null) {
            int nextLevel = curVipLv + 1;
            Tab_NewVip nextLevelTab = TableManager.GetNewVipByID(nextLevel);
            if (nextLevelTab != null) {
                int nextLevelUpPoint = nextLevelTab.LevelUpPoint;
                GameObject curLevelStar = uiStru.GetObj<GameObject>("curVipIcon");
                UILabel curLevelLab = uiStru.GetObj<UILabel>("viplv");
                UILabel needMoneyLab = uiStru.GetObj<UILabel>("lvUpNeedHc");
                UILabel expLab = uiStru.GetObj<UILabel>("expLab");
                UISlider slider = uiStru.GetObj<UISlider>("slider");
                UILabel nextLevelLab = uiStru.GetObj<UILabel>("nextVipLv");
                curLevelStar.SetActive( curVipLv > 0 ? true : false);
                curLevelLab.text = GlobalFunction.GetVipLevelStr(curVipLv);
                nextLevelLab.text = GlobalFunction.GetVipLevelStr(nextLevel);
                expLab.text = "" + curExp + "/" + nextLevelUpPoint;
                slider.sliderValue = (float)curExp / nextLevelUpPoint;
                nextLevelLab.text = GlobalFunction.GetVipLevelStr(nextLevel);
                needMoneyLab.text = string.Format(Global.GetString(20014), nextLevelUpPoint - curExp);
            }
        }
    }
    
    /// <summary>
    /// The level whose privileges are shown; the paging handlers keep it between 1 and the top
    /// level.
    /// </summary>
    private int m_curSelectVipShowLv=0;
    /// <summary>
    /// Fetches the table row of the selected level (not the next one, despite the variable name),
    /// fills the title and accumulated-points text, and builds one reused table item per privilege
    /// that has a row.
    /// </summary>
    private void RefeshVipPrivilege()
    {
        WalnutUiStructure uiStru = UI_Display_VIP_Privilege.GetComponent<WalnutUiStructure>();
        if (uiStru != null) {
            int curVipLv = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            int maxVipLv = LobbyNetworkManager.playerPrivilege.GetMaxVipLevel();
            Tab_NewVip nextLevelTab = TableManager.GetNewVipByID(m_curSelectVipShowLv);
            if (nextLevelTab != null) {
                UILabel vipTitleLab = uiStru.GetObj<UILabel>("vipTitle");
                UILabel hcAccumulationLab = uiStru.GetObj<UILabel>("hcAccumulation");
                UITable table = uiStru.GetObj<UITable>("table");
                GameObject btnPre = uiStru.GetObj<GameObject>("btnPre");
                GameObject btnNext = uiStru.GetObj<GameObject>("btnNext");
                UILabel pagePreLab = uiStru.GetObj<UILabel>("pagePreLab");
                UILabel pageNextLab = uiStru.GetObj<UILabel>("pageNextLab");
                GameObject tempItem = uiStru.GetObj<GameObject>("tempItem");
                vipTitleLab.text = string.Format(Global.GetString(20016),GlobalFunction.GetVipLevelStr(m_curSelectVipShowLv));
                hcAccumulationLab.text = string.Format(Global.GetString(20017), nextLevelTab.LevelUpPoint);
                List<GameObject> itemList = UITools.GetCanUseItemList(table.gameObject);
                int itemIndex=0;
                // Privilege ids without a table row are skipped, but items are still named by i,
                // so names may skip numbers.
                for (int i = 0; i < nextLevelTab.GetPrivilegeCount(); ++i) {
                    int privilegeId = nextLevelTab.GetPrivilegebyIndex(i);
                    Tab_NewPrivilege privilegeTab = TableManager.GetNewPrivilegeByID(privilegeId);
                    if (privilegeTab != null) {
                        GameObject newObj = UITools.GetNewItemObj(itemList, table.gameObject, tempItem);
                        newObj.name = "Item_"+i.ToString("00");
                        newObj.GetComponent<WalnutUiStructure>().GetObj<UILabel>("text").text = FormateVipDesc(privilegeTab);
                    }
                }
                // Pooled items not used this time are deactivated, then the table is flagged to
                // reposition and the scroll view reset to its start.
                UITools.UnActiveUnuseItem(itemList);
                table.repositionNow = true;
                NGUITools.FindInParents<UIDraggablePanel>(table.gameObject).ResetPosition();
                pagePreLab.text = GlobalFunction.GetVipLevelStr(m_curSelectVipShowLv-1);
                pageNextLab.text = GlobalFunction.GetVipLevelStr(m_curSelectVipShowLv+1);
                // Example with a top level of 10: at level 1 the previous button is hidden, at 10
                // the next button is hidden.
                btnPre.SetActive( m_curSelectVipShowLv > 1 ? true : false);
                btnNext.SetActive( m_curSelectVipShowLv >= maxVipLv ? false : true);
            }
        }
    }
    
    /// <summary>
    /// Fills the {0} slot of the privilege description: most listed types use the first parameter,
    /// VipCollect uses the second, and unlisted types return the text unformatted.
    /// </summary>
    private string FormateVipDesc(Tab_NewPrivilege privilegeTab)
    {
        string res = Global.GetString(privilegeTab.Desc);
        int funcType = privilegeTab.Type;
        PlayerPrivilege.NewPrivilegeType type = (PlayerPrivilege.NewPrivilegeType)funcType;
        switch ( type ) {
        case PlayerPrivilege.NewPrivilegeType.OrderCanBuyNum:
                res = string.Format(res,privilegeTab.GetParambyIndex(0));
            break;	
        case PlayerPrivilege.NewPrivilegeType.ResetAncientTowerNum:
                res = string.Format(res,privilegeTab.GetParambyIndex(0));
            break;
        case PlayerPrivilege.NewPrivilegeType.ReLiveAncientTower:
                res = string.Format(res,privilegeTab.GetParambyIndex(0));
            break;
        case PlayerPrivilege.NewPrivilegeType.DaylyBuyCommondNum:
                res = string.Format(res,privilegeTab.GetParambyIndex(0));		// 特饮可购买次数
            break;
        case PlayerPrivilege.NewPrivilegeType.GoldMineNum:
                res = string.Format(res,privilegeTab.GetParambyIndex(0));		// 矿石开采次数
            break;
        case PlayerPrivilege.NewPrivilegeType.NoBattleHeroExpFix:
            {
                int p1 = privilegeTab.GetParambyIndex(0);
                // Adds the HeroExp config value scaled by 100 and truncated; a parameter of 10
                // with a config of 0.25 prints 35.
                int p2 = (int)(Global.GetGameConfig(Global.GameConfigType.HeroExp, 0) * 100);
                res = string.Format(res, p1 + p2);		// 离线经验加成
            }
            break;
        case PlayerPrivilege.NewPrivilegeType.HpAndMpCd:
                res = string.Format(res,privilegeTab.GetParambyIndex(0));		// 水果篮cd缩短
            break;
        case PlayerPrivilege.NewPrivilegeType.VipCollect:
                res = string.Format(res,privilegeTab.GetParambyIndex(1));		// 奥法塔收集
            break;
        case PlayerPrivilege.NewPrivilegeType.LadderBuyAttackCount:
                    res = string.Format(res, privilegeTab.GetParambyIndex(0));
            break;
        default:
            break;
        }
        return res;
    }
    
    /// <summary>
    /// Previous-level button handler; clamps at level 1 and redraws only the privilege page.
    /// </summary>
    void OnVipPreview()
    {
        m_curSelectVipShowLv--;
        if (m_curSelectVipShowLv<1) {
            m_curSelectVipShowLv = 1;
        }
        RefeshVipPrivilege();
    }

    /// <summary>
    /// Next-level button handler; clamps at the player's top VIP level.
    /// </summary>
    void OnVipNextview()
    {
        m_curSelectVipShowLv++;
        int maxVipLv = LobbyNetworkManager.playerPrivilege.GetMaxVipLevel();
        if (m_curSelectVipShowLv >= maxVipLv) {
            m_curSelectVipShowLv = maxVipLv;
        }
        RefeshVipPrivilege();
    }


    /// <summary>
    /// Sets the row badges and amount label: a first-charge or discount branch, a hot branch, or a
    /// plain branch, each showing "x" plus the package amount.
    /// </summary>
    private void InitTag(WalnutUiStructure wus, Tab_Shop shop)
    {
        GameObject firstCharge = wus.GetObj<GameObject>("FirstCharge");
        GameObject offIcon = wus.GetObj<GameObject>("Off");
        GameObject hotIcon = wus.GetObj<GameObject>("Hot");
        GameObject bgHotIcon = wus.GetObj<GameObject>("BgHot");

        // First charge applies only while the player has not charged yet and only to Class 1
        // packages, so month cards never get it.
        bool isFirstCharge = (!LobbyNetworkManager.playerMisc.firstCharge) && shop.Class == 1;
        bool bOff = false;
        int extraNum = 0;
        int extraOff = 0;
        if (!isFirstCharge) {
            // The discount lookup runs only without the first-charge bonus and fills bOff and
            // extraOff through ref.
            UiShop.CheckHcOffActivity(ref bOff, ref extraOff, shop);
        }
        UILabel lable4Fake = wus.GetObj<UILabel>("ExtraNum");
        UILabel lable4FakeDouble = wus.GetObj<UILabel>("ExtraNumDouble");
        UILabel numExtraLabel = wus.GetObj<UILabel>("NumExtra");
        UILabel numberLabel = wus.GetObj<UILabel>("Number");
        if (isFirstCharge || bOff) {
            if (firstCharge) {
                firstCharge.SetActive(isFirstCharge);
            }

            if (offIcon) {
                offIcon.SetActive(bOff);
            }

            if (hotIcon) {
                hotIcon.SetActive(false);
            }

            if (bgHotIcon) {
                bgHotIcon.SetActive(true);
            }

            // The bonus reads the FirstCharge_S1_Default config at index shop.ID - 2; ID 3 reads
            // index 1.
            extraNum = isFirstCharge ? Global.GetGameConfigInt(Global.GameConfigType.FirstCharge_S1_Default, shop.ID - 2) : 0;

            if (extraNum > 0) {
                lable4Fake.gameObject.SetActive(false);
                lable4FakeDouble.gameObject.SetActive(true);
                numberLabel.gameObject.SetActive(false);
                numExtraLabel.gameObject.SetActive(true);
                numExtraLabel.text = "x " + GlobalFunction.GetShopPackageNum(shop).ToString(); 
                return;
            } else if (extraOff > 0) {
                lable4Fake.gameObject.SetActive(true);
                lable4FakeDouble.gameObject.SetActive(false);
                numberLabel.gameObject.SetActive(false);
                numExtraLabel.gameObject.SetActive(true);

                numExtraLabel.text = "x " + GlobalFunction.GetShopPackageNum(shop).ToString(); 
            } else {
                lable4Fake.gameObject.SetActive(false);
                lable4FakeDouble.gameObject.SetActive(false);
                numberLabel.gameObject.SetActive(true);
                numExtraLabel.gameObject.SetActive(false);

                numberLabel.text = "x " + GlobalFunction.GetShopPackageNum(shop).ToString(); 
            }
        } else if (shop.Hot == 1) {
            if (firstCharge) {
                firstCharge.SetActive(false);
            }

            if (offIcon) {
                offIcon.SetActive(false);
            }

            if (hotIcon) {
                hotIcon.SetActive(true);
            }

            if (bgHotIcon) {
                bgHotIcon.SetActive(true);
            }

            lable4Fake.gameObject.SetActive(false);
            lable4FakeDouble.gameObject.SetActive(false);
            numberLabel.gameObject.SetActive(true);
            numExtraLabel.gameObject.SetActive(false);

            numberLabel.text = "x " + GlobalFunction.GetShopPackageNum(shop).ToString(); 
        } else {
            if (firstCharge) {
                firstCharge.SetActive(false);
            }

            if (offIcon) {
                offIcon.SetActive(false);
            }

            if (hotIcon) {
                hotIcon.SetActive(false);
            }

            if (bgHotIcon) {
                bgHotIcon.SetActive(false);
            }

            lable4Fake.gameObject.SetActive(false);
            lable4FakeDouble.gameObject.SetActive(false);
            numberLabel.gameObject.SetActive(true);
            numExtraLabel.gameObject.SetActive(false);
            numberLabel.text = "x " + GlobalFunction.GetShopPackageNum(shop).ToString(); 
        }
    }
    
    /// <summary>
    /// Takes the package id from the first '|' field, shows a buy warning titled like the row that
    /// names BuyHCInAppPackage, and logs the click whenever the id parses, even when no table row
    /// is found.
    /// </summary>
    void TryBuyPackage(string param)
    {
        int packageId = -1;
        string[] eventArray = param.Split('|');
        if (eventArray.Length > 0 && int.TryParse(eventArray[0], out packageId)) {
            Tab_Shop tabFather = TableManager.GetShopByID(packageId);
            if (tabFather != null && PurchaseManager.Active) {
                UIGlobalManager.Active.showImmediatelyFlag = true;
                UIGlobalManager.Active.needRecoverLast = true;
                
                string str = string.Empty;
                // show warning first
                    if (tabFather.Class == 9) { // 月卡
                        int day = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, 3);
                        str = string.Format(Global.GetString(tabFather.Name), day);
                    } else {
                        str = Global.GetString(tabFather.Name);
                    }
                UIGlobalManager.Active.ShowBuyHCWarning(UIGlobalManager.Active.gameObject, "BuyHCInAppPackage", packageId.ToString(), str);
            }
            AnalyticsManager.LogEventClickHc(packageId);
        }
    }

    void HandleNaverDisable()
    {
        PurchaseManager.Active.HandleNaverDisable();
    }

    /// <summary>
    /// The id argument is not read; string 4876 is shown as an alert.
    /// </summary>
    void TryBuyHCDisable(string packageId)
    {
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4876));
    }

    /// <summary>
    /// int.Parse throws on text that is not a number; the id is cast straight to the InAppPackage
    /// enum.
    /// </summary>
    void BuyHCInAppPackage(string packageId)
    {
        int id = int.Parse(packageId);
        PurchaseManager.Active.BuyInAppPackage((PurchaseManager.InAppPackage)id);
    }

    public void ShowReminder(bool success)
    {
        Reminder.SetActive(true);

        if (success)
        {
            ReminderSuccess.SetActive(true);
            ReminderFailure.SetActive(false);
        }
        else
        {
            ReminderSuccess.SetActive(false);
            ReminderFailure.SetActive(true);
        }
    }

    /// <summary>
    /// On failure the reason label changes only when a non-empty reason is given, otherwise it
    /// keeps its previous text.
    /// </summary>
    public void ShowDialog(bool success, int num = 0 , string failreason = "")
    {
        Dialog.SetActive(true);

        if (success)
        {
            DialogSuccess.SetActive(true);
            DialogFailure.SetActive(false);
            DialogSuccessNumberLabel.text = "x " +num;
        }
        else
        {
            DialogSuccess.SetActive(false);
            DialogFailure.SetActive(true);
            if (!string.IsNullOrEmpty(failreason)) {
                DialogFailNumberLabel.text = failreason;
            }
        }
    }
    
    /// <summary>
    /// Also hides the shop panel's dialog when the shop is open.
    /// </summary>
    public void CloseDialog()
    {
        Dialog.SetActive(false);
        if (UiShop.Active) {
            UiShop.Active.Dialog.SetActive(false);
        }
    }
}

/// <summary>
/// 冒泡item
/// </summary>
public class ItemBubble
{
	/// <summary>
	/// 物体
	/// </summary>
	public GameObject target;

	/// <summary>
	/// 图标
	/// </summary>
	public GameObject go;

	/// <summary>
	/// 动画
	/// </summary>
	public GameObject ani;

	/// <summary>
	/// 消失动画
	/// </summary>
	public GameObject disAni = null;

	/// <summary>
	/// 时间
	/// </summary>
	public float time;

	/// <summary>
	/// 状态
	/// </summary>
	public int state;
}
