/*
 * Runs the in-game shop screen: InitUIData loads every valid shop row, builds a sorted category
 * list and shows one tile per category, and a deep-linked package ID can open its panel at once.
 * Choosing a category rebuilds a pool of package cards from table rows and live player state. The
 * Award category lists the player's gift packages instead of shop rows. Each card's buy button
 * carries a pipe-separated record that TryBuyPackage splits to claim, warn or buy, and the gift
 * dialog sends a claim whose equipment reply drives a reveal animation. Update ties it together
 * each frame: a two-frame counter realigns the drag camera after a repositioning refresh,
 * countdown labels tick, and the gift reminder badge is refreshed. The static Active field is set
 * at the start of InitUIData and cleared on release, and other code reaches the open shop through
 * it.
 */
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using static DataTables;
using UnityEngine;
using Sfs2X.Entities.Data;

/// <summary>
/// Screen controller built on UIControl. The lifecycle is InitUIData on open and ReleaseUIData or
/// ReleaseMemory on close, and both release paths clear the static Active.
/// </summary>
public class UiShop : UIControl
{
    public Camera UiCamera;
    public UILabel Title;
    public GameObject ButtonClose;
    public GameObject ButtonBack;

    #region 分类
    /// <summary>
    /// A category's numeric value picks its tile in CategoryPanelItems and its title string in
    /// CategoryLabelId, and it is compared against the Class column of shop rows, so the order of
    /// these members matters. None is set to 10, one past MonthCard, and RefreshPackagePanel
    /// returns at once for it.
    /// </summary>
    public enum Category
    {
        Hot = 0,
        HardCurrency,
        BuildingResource,
        ArmyResource,
        Shield,
        Package,
        VipAndPrivilege,
        Lottery,
        Award,
        MonthCard,    // 月卡
        None = 10,
    }
    /// <summary>
    /// Has only None. GetShopPackages_HC takes a value of this type as its filter argument.
    /// </summary>
    public enum HCCategory
    {
        None = 0,
    }
    /// <summary>
    /// Has only None.
    /// </summary>
    public enum HCType
    {
        None = 0,
    }
    #endregion

    #region 道具类型
    /// <summary>
    /// Matches the ItemType column of shop item rows. The numeric values index ResourceViewer,
    /// hasItemType and sortItemType, which are all sized by Max. The member names are used with
    /// ToString to find child objects such as icons and glows by name, so renaming a member changes
    /// which UI object is looked up.
    /// </summary>
    public enum ItemType
    {
        None = 0,
        HardCurrency,
        Gold,
        Stone,
        Wood,
        Metal,
        Soldier,
        ArmyExp,
        CommandPoint,
        Shield,
        Vip,
        Privilege,
        FreeMetal,
        FreeSoulStone,
        BuildCd,
        HpPoint,
		MpPoint,
        MonthCard,
        LimitStone,
        EquipPack,
        EquipPackFull,
        Max,
    }
    #endregion
    /// <summary>
    /// The category whose package list is on screen. The RefeshPackagePanel entry points rebuild
    /// this category, TryBuyPackage takes the dialog title from it, and UpdateCd ticks timers only
    /// when it is Shield or Award.
    /// </summary>
    private Category currentCategory;

    // 充值返回后提示有增加HC的消息框
    private static bool needRecoveryDialog = false;
    /// <summary>
    /// Static, so it can be set while no shop instance is open. OnClose consumes it and shows the
    /// recovery dialog. ReleaseUIData clears it without showing anything.
    /// </summary>
    public static bool NeedRcoveryMsg
    {
        get { return needRecoveryDialog; }
        set { needRecoveryDialog = value; }
    }
    /// <summary>
    /// Points at the shop instance currently open, or null when none is open.
    /// </summary>
    public static UiShop Active = null;

    /// <summary>
    /// Only clears the static reference, so a released instance is no longer reachable through
    /// Active.
    /// </summary>
    public override void ReleaseMemory()
    {
        Active = null;
    }

    /// <summary>
    /// Per-frame work. The constrict counter finishes a pending camera realignment, UpdateCd
    /// refreshes the shield and gift countdown labels, and UpdateRemining keeps the reward button's
    /// badge in step with the gift data.
    /// </summary>
    private void Update()
    {
        UpdateConstrict();
        UpdateCd();
		UpdateRemining();
    }

    public GameObject rewardBtn;
	
    /// <summary>
    /// Polled every frame, so the badge follows the gift count without any event. If the reward
    /// button has no WalnutUiStructure, nothing is changed. A count of zero or less hides the
    /// badge, and any positive count shows it with the number as its text.
    /// </summary>
    public void UpdateRemining()
    {
        WalnutUiStructure wus = rewardBtn.GetComponent<WalnutUiStructure>();
        if (wus != null)
        {
            GameObject reminder = wus.GetObj<GameObject>("Reminder");
            UILabel label = wus.GetObj<UILabel>("ReminderNum");
            int giftCount = LobbyNetworkManager.playerGiftPackage.FindReminderGiftCount();
            if (giftCount > 0)
            {
                reminder.gameObject.SetActive(true);
                label.text = "" + giftCount;
            }
            else
                reminder.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Read by ShowPackagePanel to decide whether the back button appears over a package list.
    /// </summary>
    private bool isNeedBackButton = true;

    /// <summary>
    /// fhId is a shop package ID to open directly, and values of zero or below leave the category
    /// list showing. InitData must fill m_categories before ShowCategories builds the tiles from
    /// it. The deep-link panel is opened afterwards, so it replaces the category list on screen.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        // Active is set before the base init, so code that runs during init can already find this
        // screen.
        Active = this;
        base.InitUIData(fhId, dbIndex);

        // The back button is shown only when the screen is opened with dbIndex 0.
        isNeedBackButton = dbIndex == 0 ? true : false;

        InitData();
        ShowCategories();

        if (fhId > 0)
        {
            // Kept so the package refresh can put the highlight mark on this card and record its
            // index for the scroll in UpdateConstrict.
            m_defaultPackageID = fhId;
            VelbeRio.Table.Tab_Shop sh = VelbeRio.Table.TableManager.GetShopByID(m_defaultPackageID);
            if (sh != null)
            {
                // Month-card packages have no panel of their own. A deep link to one opens the HC
                // panel, where GetShopPackages_HC includes month cards.
                Category category = (Category)sh.Class;
                if (category == Category.MonthCard)
                    category = Category.HardCurrency;
                ShowPackagePanel(category);
            }
        }

        // Turns on the colliders of every card already pooled. Cards cloned later keep whatever
        // state the template had.
        SetPackageEnable(true);
    }

    /// <summary>
    /// Calls the restore hooks of three other screens and resets the per-open state. The next open
    /// then starts with no deep-link package, no pending recovery dialog and no hidden highlight.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();

        UIExtraEnemy.EnableCamera(true);
        UIBossRush.RecoveryUI();
        UIAncientTower.RecoveryUI();
        
        Active = null;
        m_defaultPackageID = -1;

        // Any pending recovery dialog is dropped on release. Only OnClose shows it.
        NeedRcoveryMsg = false;
        isNeedHideHighlight = false;
    }
    #region data
    /// <summary>
    /// Static switch. When it is true, the deep-linked card's highlight mark stays hidden, but its
    /// index is still recorded so the list still scrolls to it. ReleaseUIData resets it to false.
    /// </summary>
    public static bool isNeedHideHighlight=false;
    /// <summary>
    /// Every table row whose Valid is 1, refilled by InitData. All package queries in this screen
    /// filter this list and never read the table directly.
    /// </summary>
    private List<VelbeRio.Table.Tab_Shop> m_shopPackages = new List<VelbeRio.Table.Tab_Shop>();
    /// <summary>
    /// Categories that get a tile, kept sorted by value. Package-class rows never add an entry.
    /// </summary>
    private List<Category> m_categories = new List<Category>();
    /// <summary>
    /// The packages of the current category in card order. Index i here belongs to
    /// m_packageItems[i], and SwitchPackageMode and UpdateCd both rely on that pairing.
    /// </summary>
    private List<VelbeRio.Table.Tab_Shop> m_showPackages = new List<VelbeRio.Table.Tab_Shop>();

    /// <summary>
    /// Title string IDs indexed by category value, from Hot at index 0 to Award at index 8.
    /// RefreshPackagePanel, RefreshPackagePanelAward and TryBuyPackage all index it with a
    /// category.
    /// </summary>
    int[] CategoryLabelId = { 4800, 4801, 4803, 4802, 4804, 4805, 20012, 0, 4871 };

    /// <summary>
    /// Pool of card objects cloned from PackagePanelItem. Cards are only deactivated and reused by
    /// index and are never destroyed, so the pool grows to the longest list shown.
    /// </summary>
    private List<GameObject> m_packageItems = new List<GameObject>();

    /// <summary>
    /// Shop package ID passed in through InitUIData, with -1 meaning none. Cleared on back and on
    /// release.
    /// </summary>
    int m_defaultPackageID = -1;

    /// <summary>
    /// Index of the card to scroll to after the next realignment, with -1 meaning none.
    /// UpdateConstrict consumes it, and InitData resets it.
    /// </summary>
    private int highLightIndex = -1;
    #endregion

    #region switch panel
    public GameObject CategoryPanel;
    public GameObject CategoryPanelGrid;
    public GameObject[] CategoryPanelItems;

    public GameObject HCCategoryPanel;
    public GameObject HCCategoryPanelGrid;
    public GameObject[] HCCategoryPanelItems;

    HCCategory currentHCCategory;

    public GameObject MyCardOnlineCategoryPanel;
    public GameObject MyCardOnlineCategoryPanelGrid;
    public GameObject MyCardOnlineCategoryPanelItem;
    
    /// <summary>
    /// PackagePanel holds the card list. PackagePanelItem is the inactive template the cards are
    /// cloned from, and PackagePanelGrid is their parent.
    /// </summary>
    public GameObject PackagePanel;
    public GameObject PackagePanelList;
    public UIDraggableCamera PackagePanelDraggableCamera;
    public GameObject PackagePanelGrid;
    public GameObject PackagePanelItem;
	public GameObject noItemGirl;
    /// <summary>
    /// Gift packages shown in the Award panel, replaced on each Award refresh. UpdateCd walks it in
    /// parallel with m_packageItems.
    /// </summary>
    private List<GiftPackage> m_giftList;                    //礼品包

    /// <summary>
    /// Frames left before the drag camera is realigned, with 0 meaning idle. Every repositioning
    /// refresh sets it to 2.
    /// </summary>
    private int constrict = 0;
    /// <summary>
    /// The flag is cleared before the dialog call, so a second close cannot show the recovery
    /// dialog again.
    /// </summary>
    private void OnClose()
    {
        if (NeedRcoveryMsg)
        {
            NeedRcoveryMsg = false;
            UIGlobalManager.Active.RecoveryDialog();
        }
		
        // Closes the shop and the second screen it opens with, both by UI id.
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_TYPE_SECOND, true);
        GlobalFunction.GetUIManager().CloseUI(33, true);
    }

    /// <summary>
    /// Button target for the back button.
    /// </summary>
    private void OnBack()
    {
        OnBackToCategoryPanel();
    }

    /// <summary>
    /// On the category list this closes the whole second-level screen. On a package list it returns
    /// to the category tiles.
    /// </summary>
    private void OnBackToCategoryPanel()
    {
        if (CategoryPanel.activeInHierarchy)
        {
            GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_TYPE_SECOND, true);
        }
        else
        {
            ShowCategories();
        }

        // Clearing the category stops UpdateCd from ticking shield and gift timers for a panel
        // that is no longer shown.
        currentCategory = Category.None;
        m_defaultPackageID = -1;
    }
    #endregion

    #region 初始化数据
    /// <summary>
    /// The highlight index is reset, so a scroll left over from an earlier open cannot run.
    /// Dictionary order does not matter here, because the category list is sorted below and every
    /// package list is sorted by Order when it is built.
    /// </summary>
    private void InitData()
    {
        highLightIndex = -1;
        m_shopPackages.Clear();
        Dictionary<int, VelbeRio.Table.Tab_Shop> dic = VelbeRio.Table.TableManager.GetShop();
        foreach (VelbeRio.Table.Tab_Shop shop in dic.Values)
        {
            if (shop.Valid == 1)
                m_shopPackages.Add(shop);//只保留可用的
        }


        m_categories.Clear();
        for (int i = 0; i < m_shopPackages.Count; i++)
        {
            Category c = (Category)m_shopPackages[i].Class;
            // Package-class rows never get a category tile. Any row marked Hot makes sure the Hot
            // category exists. The list is then sorted by enum value, which sets the tile order.
            if (!m_categories.Contains(c) && c != Category.Package)
                m_categories.Add(c);

            if (m_shopPackages[i].Hot == 1 && !(m_categories.Contains(Category.Hot)))
                m_categories.Add(Category.Hot);
        }
        m_categories.Sort();
    }

    /// <summary>
    /// Counts the package's item IDs that resolve to a shop item row, the same way
    /// IsPackageMultiRes does, and unresolved IDs are ignored. Example: three IDs where one has no
    /// row give a count of 2, so the result is true.
    /// </summary>
    private bool IsPackageCanShowDetail(VelbeRio.Table.Tab_Shop package)
    {
        int count = 0;
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (item != null)
            {
                count++;
            }
        }
        if (count > 1)
            return true;

        return false;
    }
    
    /// <summary>
    /// Read by SwitchPackageMode, and only packages with at least two resolved items switch info
    /// pages. Items in the player's free-package list are counted here, unlike in the single and
    /// multi list queries.
    /// </summary>
    private bool IsPackageMultiRes(VelbeRio.Table.Tab_Shop package)
    {
        int count = 0;
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (item != null)
            {
                count++;
            }
        }
        if (count > 1)
            return true;

        return false;
    }

    /// <summary>
    /// ShowTags uses this to decide whether the resource-discount badge may appear on a non-HC
    /// card.
    /// </summary>
    private bool IsPackageOnlyContainsRes(VelbeRio.Table.Tab_Shop package)
    {
        int count = 0;
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (item != null)
            {
                // Only Gold through ArmyExp count as resources. Any other resolved item makes the
                // package count as not pure-resource. A package with no resolved items counts as
                // pure-resource.
                if (item.ItemType < (int)ItemType.Gold ||
                    item.ItemType > (int)ItemType.ArmyExp)
                	return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns true only when every resolvable item is at its cap or has less room left than its
    /// percentage share. Items resolve to their current value and cap one by one, and the first
    /// item with room ends the loop with false.
    /// </summary>
    private bool IsPackageNeedHide(VelbeRio.Table.Tab_Shop package)
    {
        // Hiding starts as true, so a package with no resolvable items counts as hidden.
        bool isNeedHide = true;
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (item != null)
            {
                PlayerRes.RES_TYPE resType = PlayerRes.RES_TYPE.NONE;
                int curNum = 0;
                int maxNum = 0;
                // Command points take their current value and cap from player info and not from
                // the resource store.
                if (item.ItemType == (int)ItemType.CommandPoint)
                {                    
                    curNum = LobbyNetworkManager.playerInfo.CommandPoint;
                    maxNum = GlobalFunction.GetMaxCommandPoint();
                }
				else
				{
					switch ((ItemType)(item.ItemType))
	                {
	                    case ItemType.Gold:
	                        resType = PlayerRes.RES_TYPE.GOLD;
	                        break;
	                    case ItemType.Stone:
	                        resType = PlayerRes.RES_TYPE.STONE;
	                        break;
	                    case ItemType.Wood:
	                        resType = PlayerRes.RES_TYPE.WOOD;
	                        break;
	                    case ItemType.Metal:
	                        resType = PlayerRes.RES_TYPE.METAL;
	                        break;
	                    case ItemType.Soldier:
	                        resType = PlayerRes.RES_TYPE.SOLDIER;
	                        break;
	                    case ItemType.ArmyExp:
	                        resType = PlayerRes.RES_TYPE.EXP;
	                        break;
	                }

	                // The cap is read at the lord level with the two trailing arguments set to 0,
	                // the same call GetMaxNum uses.
	                int cityLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
	                maxNum = GlobalFunction.GetResMaxNum(cityLevel, resType, 0, 0);
	                curNum = LobbyNetworkManager.playerRes.GetResNum(resType);
				}

                int percent = (int)(item.SellNum + item.FixSellNum);
                // SellNum + FixSellNum is read as a percentage of the cap and clamped to 100, so
                // the comparison below cannot ask for more than the full cap.
                percent = percent > 100 ? 100 : percent;
                // A zero cap means the limit cannot be judged, so the package stays visible and
                // the loop stops at once.
                if (maxNum == 0)
                {
                    isNeedHide = false;
                    break;
                }
                else
                {
                    // A resource package is hidden only while every item is at its cap, or while
                    // the room left is less than the item's percentage share of the cap. A
                    // percentage of 100 or more never counts as "too little room". Example: with
                    // max 1000, current 950 and a percentage of 10, the room left is 50 and 10% is
                    // 100, so this item still allows hiding.
                    if (maxNum == curNum || ((maxNum - curNum) < maxNum * percent / 100 && percent < 100))
                    {
                        continue;
                    }
                    else
                    {
                        isNeedHide = false;
                        break;
                    }
                }
            }
        }
        return isNeedHide;
    }

    /// <summary>
    /// Sorts by ascending Order. A null row sorts after any non-null row, and two nulls compare
    /// equal.
    /// </summary>
    private int ComparePackagesByOrder(VelbeRio.Table.Tab_Shop a, VelbeRio.Table.Tab_Shop b)
    {
        if (a != null && b != null)
        {
            if (a.Order < b.Order) return -1;
            if (a.Order > b.Order) return 1;
            return 0;
        }
        else if (a != null && b == null)
        {
            return -1;
        }
        else if (a == null && b != null)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns every row of the category once, because the single and multi queries count items the
    /// same way and each keeps only its own side of the count.
    /// </summary>
    private List<VelbeRio.Table.Tab_Shop> GetShopPackages(Category category)
    {
        List<VelbeRio.Table.Tab_Shop> packages = GetShopMultiPackages(category);
        // Multi-item packages are listed before single-item ones, but the stable-order sort by
        // Order below decides the final order.
        packages.AddRange(GetShopSinglePackages(category).ToArray());
        packages.Sort(ComparePackagesByOrder);

        return packages;
    }

    /// <summary>
    /// Keeps rows with at most one counted item. Items in the player's freePackage list are not
    /// counted, so a package made only of free items has a count of 0 and lands here. ArmyResource
    /// rows must also pass CanAddArmyResourcePackage.
    /// </summary>
    private List<VelbeRio.Table.Tab_Shop> GetShopSinglePackages(Category category)
    {
        List<VelbeRio.Table.Tab_Shop> packages = new List<VelbeRio.Table.Tab_Shop>();
        for (int i = 0; i < m_shopPackages.Count; i++)
        {
            int count = 0;
            for (int j = 0; j < m_shopPackages[i].GetItemCount(); j++)
            {
                VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(m_shopPackages[i].GetItembyIndex(j));
                if (item != null && !LobbyNetworkManager.playerGameInfo.freePackage.Contains(item.ID))
                {
                    count++;
                }
            }

            if (count > 1)
                continue;

            // Hot rows are picked by their Hot flag whatever their Class, and they skip the
            // equipment-pack check even when their class is ArmyResource.
            if (category == Category.Hot)	//热销
            {
                if (m_shopPackages[i].Hot == 1)
                {
                    packages.Add(m_shopPackages[i]);
                }
            }
            else
            {
                Category c = (Category)m_shopPackages[i].Class;
                if (c == category)
                {
                    if (c == Category.ArmyResource)
                    {
                        bool canIsValidAdd = CanAddArmyResourcePackage(m_shopPackages[i]);
                        if (canIsValidAdd)
                        {
                            packages.Add(m_shopPackages[i]);
                        }
                    }
                    else
                    {
                        packages.Add(m_shopPackages[i]);
                    }
                }
            }
        }

        return packages;
    }

    /// <summary>
    /// Same selection as GetShopSinglePackages, but it keeps rows with two or more counted items.
    /// </summary>
    private List<VelbeRio.Table.Tab_Shop> GetShopMultiPackages(Category category)
    {
        List<VelbeRio.Table.Tab_Shop> packages = new List<VelbeRio.Table.Tab_Shop>();
        for (int i = 0; i < m_shopPackages.Count; i++)
        {
            int count = 0;
            for (int j = 0; j < m_shopPackages[i].GetItemCount(); j++)
            {
                VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(m_shopPackages[i].GetItembyIndex(j));
                // Items in the player's free-package list do not count here. The single-package
                // check excludes them the same way, so each package falls into exactly one list.
                if (item != null && !LobbyNetworkManager.playerGameInfo.freePackage.Contains(item.ID))
                {
                    count++;
                }
            }

            if (count <= 1)
                continue;

            if (category == Category.Hot)	//热销
            {
                if (m_shopPackages[i].Hot == 1)
                {
                    packages.Add(m_shopPackages[i]);
                }
            }
            else
            {
                Category c = (Category)m_shopPackages[i].Class;
                if (c == category)
                {
                    if (c == Category.ArmyResource)
                    {
                        bool canIsValidAdd = CanAddArmyResourcePackage(m_shopPackages[i]);
                        if (canIsValidAdd)
                        {
                            packages.Add(m_shopPackages[i]);
                        }
                    }
                    else
                    {
                        packages.Add(m_shopPackages[i]);
                    }
                }
            }
        }
        return packages;
    }

    /// <summary>
    /// A null row and a row with no equipment-pack items both count as valid.
    /// </summary>
    private bool CanAddArmyResourcePackage(VelbeRio.Table.Tab_Shop tab)
    {
        bool isValid = true;
        if (tab != null)
        {
            //装备校验
            for (int j = 0; j < tab.GetItemCount(); j++)
            {
                int itemId = tab.GetItembyIndex(j);
                VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(itemId);
                if (item != null)
                {
                    if ((int)item.ItemType == (int)ItemType.EquipPack
                        || (int)item.ItemType == (int)ItemType.EquipPackFull)
                    {
                        // Each equipment-pack item overwrites the result, so the last such item in
                        // the package decides whether it is valid.
                        isValid = IsValidEquipPack(item);
                    }
                }
            }
        }

        return isValid;
    }

    /// <summary>
    /// 装备包或武器包是否为无效的（是否不能买，剩余空间等显示为0，则为无效的）
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private bool IsValidEquipPack(VelbeRio.Table.Tab_ShopItem item)
    {
        // An EquipPack item asks GlobalFunction whether SellNum more slots can be added. An
        // EquipPackFull item is valid while the first out value exceeds the second. Any other item
        // type returns false.
        bool isValid = false;
        if ((int)item.ItemType == (int)ItemType.EquipPack)
        {
            isValid = GlobalFunction.IsValidEquipPackAddNum((int)item.SellNum);
        }
        else if ((int)item.ItemType == (int)ItemType.EquipPackFull)
        {
            int maxsize = 0, cursize = 0;
            GlobalFunction.GetEquipPackCanAddNum(out maxsize, out cursize);
            if (maxsize > cursize)
                isValid = true;
        }

        return isValid;
    }

    /// <summary>
    /// Builds the HC panel list. HC-class rows are filtered by ID, month-card rows are added
    /// whatever their ID, and the merged list is sorted by Order.
    /// </summary>
    private List<VelbeRio.Table.Tab_Shop> GetShopPackages_HC(HCCategory hcCategory)
    {
        List<VelbeRio.Table.Tab_Shop> packages = new List<VelbeRio.Table.Tab_Shop>();
        for (int i = 0; i < m_shopPackages.Count; i++)
        {
            Category c = (Category)m_shopPackages[i].Class;
            if (c == Category.HardCurrency)
            {
                int id = m_shopPackages[i].ID;
                // Only HC package IDs 1 to 8 are listed. Other HC-class rows are left out of this
                // panel.
                if (id > 0 && id <= 8)
                    packages.Add(m_shopPackages[i]);
            }
            if (c == Category.MonthCard)
            {
                packages.Add(m_shopPackages[i]);
            }
        }
        packages.Sort(ComparePackagesByOrder);

        return packages;
    }
    #endregion

    /// <summary>
    /// One slot per ItemType value below Max, so arrays sized by it can be indexed directly with an
    /// item's type value.
    /// </summary>
    const int MAX_RES_VIEWER = (int)ItemType.Max;
    public GameObject ResourceViewerGrid;
    /// <summary>
    /// Viewer objects indexed by ItemType, and RefreshResourceViewers skips null slots. Unity's
    /// serialized array from the scene replaces this initializer.
    /// </summary>
    public GameObject[] ResourceViewer = new GameObject[MAX_RES_VIEWER];

    #region 切分类界面Category
    /// <summary>
    /// Dialog hosts three children, DialogHcBuy, DialogGift and DialogMyCard. Each Show method
    /// turns one of them on and the other two off.
    /// </summary>
    public GameObject Dialog;
    public GameObject DialogSuccess;
    public UILabel DialogSuccessNumberLabel;
    public GameObject DialogFailure;
    public UILabel DialogFailNumberLabel;
    public GameObject DialogHcBuy;
    public GameObject DialogGift;
    public GameObject DialogMyCard;

    /// <summary>
    /// Input labels that start with a placeholder string. The click handlers compare against the
    /// same string to detect that nothing was typed.
    /// </summary>
    public UILabel CodeExInput;
    public UILabel SlogenExInput;

    // 台湾MyCard WebView相关控件
    public UILabel MyCardIdInput;
    public UILabel MyCardPwdInput;
    public UIButtonMessage MyCardButtonMessage;

    /// <summary>
    /// Switches to the category list. Only CategoryPanel stays on, the back button is hidden, and
    /// the tiles are redrawn.
    /// </summary>
    private void ShowCategories()
    {
        CategoryPanel.SetActive(true);
        HCCategoryPanel.SetActive(false);
        MyCardOnlineCategoryPanel.SetActive(false);
        PackagePanel.SetActive(false);
        PackagePanelList.SetActive(false);
        Dialog.SetActive(false);
        ButtonBack.SetActive(false);

        RefreshCategoryPanel();
    }

    /// <summary>
    /// Rewires each tile's button message on every call. The HardCurrency tile calls TapHC with no
    /// parameter. Every other tile calls ShowPackagePanel with the category's number as text, which
    /// the string overload parses back. Tiles of categories absent from m_categories are left as
    /// they were.
    /// </summary>
    public void RefreshCategoryPanel()
    {
        Title.text = Global.GetString(231);
        for (int i = 0; i < m_categories.Count; i++)
        {
            // A category whose value has no tile in CategoryPanelItems is skipped without an
            // error.
            if ((int)m_categories[i] < CategoryPanelItems.Length)
            {
                GameObject go = CategoryPanelItems[(int)m_categories[i]];
                if (go)
                {
                    UIButtonMessage uiButtonMessage = go.GetComponent<UIButtonMessage>();
                    if (m_categories[i] == Category.HardCurrency)
                    {
                        uiButtonMessage.functionName = "TapHC";
                        uiButtonMessage.strParam = null;
                    }
                    else
                    {
                        uiButtonMessage.functionName = "ShowPackagePanel";
                        uiButtonMessage.strParam = ((int)m_categories[i]).ToString();
                    }
                    WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();

                    //检查是否有打折活动
                    bool isOff = false;
                    bool isHot = false;
                    // Here the flag is read without negation. The category tile shows the off
                    // badge for HC only when firstCharge is true, and the first-charge badge when
                    // it is false.
                    bool isFirstCharge = LobbyNetworkManager.playerMisc.firstCharge;
                    if (isFirstCharge && m_categories[i] == Category.HardCurrency)
                    {
                        int resOffNum = 0;
                        // A null package makes CheckHcOffActivity fill only the off flag, so
                        // resOffNum stays 0.
                        CheckHcOffActivity(ref isOff, ref resOffNum, null);
                    }
                    // The building-resource tile gets the off badge whenever an HcExchange
                    // activity is valid, whatever its packages contain.
                    if (m_categories[i] == Category.BuildingResource)
                        CheckResOffActivity(ref isOff);

                    // 状态展示
                    GameObject offObj = wus.GetObj<GameObject>("Off");
                    GameObject hotObj = wus.GetObj<GameObject>("Hot");
                    GameObject bgHotObj = wus.GetObj<GameObject>("BgHot");
                    GameObject FirstChargeObj = wus.GetObj<GameObject>("FirstCharge");
                    
                    // Priority order for the tile badge: first charge, then discount, then hot.
                    // Only one of the three badges is shown, and the background glow is on for all
                    // three.
                    if (FirstChargeObj && !isFirstCharge)
                    {
                        if (FirstChargeObj)
                            FirstChargeObj.SetActive(true);
                        if (offObj)
                            offObj.SetActive(false);
                        if (hotObj)
                            hotObj.SetActive(false);
                        if (bgHotObj)
                            bgHotObj.SetActive(true);
                    }
                    else if (isOff)
                    {
                        if (FirstChargeObj)
                            FirstChargeObj.SetActive(false);
                        if (offObj)
                            offObj.SetActive(true);
                        if (hotObj)
                            hotObj.SetActive(false);
                        if (bgHotObj)
                            bgHotObj.SetActive(true);
                    }
                    else if (isHot)
                    {
                        if (FirstChargeObj)
                            FirstChargeObj.SetActive(false);
                        if (offObj)
                            offObj.SetActive(false);
                        if (hotObj)
                            hotObj.SetActive(true);
                        if (bgHotObj)
                            bgHotObj.SetActive(true);
                    }
                    else
                    {
                        if (FirstChargeObj)
                            FirstChargeObj.SetActive(false);
                        if (offObj)
                            offObj.SetActive(false);
                        if (hotObj)
                            hotObj.SetActive(false);
                        if (bgHotObj)
                            bgHotObj.SetActive(false);
                    }
                }
            }
        }
    }
    #endregion

    #region 切钻石分类界面
    /// <summary>
    /// Button target for the HardCurrency tile, which opens the same package panel other categories
    /// use.
    /// </summary>
    void TapHC()
    {
        ShowPackagePanel(Category.HardCurrency);
    }

    private void ShowCategories_HC()
    {
       
    }

    private void RefreshCategoryPanel_HC()
    {
        
    }
    #endregion

    #region 切商品列表界面(商品分类)

    //同一个包的是左右滑动，不同的包是上下滑动

    private int GetMaxNum(ItemType type)
    {
        // Cap for a shop item type. Resources use the lord-level cap, command points use their own
        // cap, FreeMetal uses the Metal cap and FreeSoulStone uses the soul gem cap. Any other
        // type gives -1, which RefreshPackagePanel passes straight to the amount helpers.
        int cityLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
        switch (type)
        {
            case ItemType.Gold:
                return GlobalFunction.GetResMaxNum(cityLevel, PlayerRes.RES_TYPE.GOLD, 0, 0);
            case ItemType.Stone:
                return GlobalFunction.GetResMaxNum(cityLevel, PlayerRes.RES_TYPE.STONE, 0, 0);
            case ItemType.Wood:
                return GlobalFunction.GetResMaxNum(cityLevel, PlayerRes.RES_TYPE.WOOD, 0, 0);
            case ItemType.Metal:
                return GlobalFunction.GetResMaxNum(cityLevel, PlayerRes.RES_TYPE.METAL, 0, 0);
            case ItemType.Soldier:
                return GlobalFunction.GetResMaxNum(cityLevel, PlayerRes.RES_TYPE.SOLDIER, 0, 0);
            case ItemType.ArmyExp:
                return GlobalFunction.GetResMaxNum(cityLevel, PlayerRes.RES_TYPE.EXP, 0, 0);
            case ItemType.CommandPoint:
                return GlobalFunction.GetMaxCommandPoint();
            case ItemType.FreeMetal:
                return GlobalFunction.GetResMaxNum(cityLevel, PlayerRes.RES_TYPE.METAL, 0, 0);
            case ItemType.FreeSoulStone:
                return GlobalFunction.GetResMaxNum(cityLevel, PlayerRes.RES_TYPE.SOUL_GEM, 0, 0);
            default:
                return -1;
        }
    }

    private int GetCurNum(ItemType type)
    {
        // Current amount for the same types GetMaxNum covers, with -1 for the rest. FreeMetal
        // reads the player's Metal amount.
        switch (type)
        {
            case ItemType.Gold:
                return LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
            case ItemType.Stone:
                return LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.STONE);
            case ItemType.Wood:
                return LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.WOOD);
            case ItemType.Metal:
                return LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
            case ItemType.Soldier:
                return LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOLDIER);
            case ItemType.ArmyExp:
                return LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
            case ItemType.CommandPoint:
                return LobbyNetworkManager.playerInfo.CommandPoint;
            case ItemType.FreeMetal:
                return LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
            case ItemType.FreeSoulStone:
                return LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM);
            default:
                return -1;
        }
    }

    /// <summary>
    /// 简介里。显示道具数量或者当前资源占最大值的百分比值
    /// </summary>
    private string GetShortInfo(VelbeRio.Table.Tab_Shop package, WalnutUiStructure walnutUiStructureIcon, bool showIcon, out string resIcon)
    {
        // Builds a card's short text and turns on the icon of a single-item package. Each resolved
        // item overwrites info and type, so in a multi-item package the last item decides both.
        // showIcon is true when the package has a price, and a shield item can switch it off.
        resIcon = string.Empty;
        string info = string.Empty;
        int count = 0;
        ItemType type = ItemType.None;
        bool isHC = false;
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (item != null)
            {
                count++;
                type = (ItemType)item.ItemType;
                // A shield item sets isHC, which keeps its text even on zero-cost packages. While
                // a shield is active, showIcon is turned off, so a single-shield package shows no
                // icon and a multi-item package returns the text.
                if (item.ItemType == (int)ItemType.Shield)
                {
                    isHC = true;
                    int num = (int)(item.SellNum + item.FixSellNum);
                    // One format is used when the amount is exactly 1 and another for every other
                    // amount. The same pair is used for shield icons in RefreshPackagePanel.
                    info = string.Format(num == 1 ? Global.GetString(4808) : Global.GetString(4809), num);
                    long leftTime = GlobalFunction.GetPlayerShieldLeftTime();
                    if (leftTime > 0)
                        showIcon = false;
                }
                else
                {
                    PlayerRes.RES_TYPE resType = PlayerRes.RES_TYPE.NONE;
                    int curNum = 0;
                    int maxNum = 0;
                    if (item.ItemType == (int)ItemType.CommandPoint)
                    {
                        // The amount comes from GetCMNum with the player's current buy limit. When
                        // it is 0 or less, info is not written and keeps an earlier item's text or
                        // stays empty.
                        int canBuyCmMaxNum = LobbyNetworkManager.playerInfo.GetCurrentTimeCanBuyCommondMaxNum();
                        int showNum = GlobalFunction.GetCMNum(item, canBuyCmMaxNum);
                        if (showNum > 0)
                            info = "x " + showNum.ToString();
                        
                    }
                    else if (item.ItemType == (int)ItemType.HpPoint || item.ItemType == (int)ItemType.MpPoint
                             || item.ItemType == (int)ItemType.LimitStone)
                    {
                        // These items show their raw SellNum. FixSellNum is not added, unlike for
                        // shields.
                        int num = (int)item.SellNum;
                        if (num > 0)
                            info = "x " + num.ToString();
                    }
                    else if (item.ItemType == (int)ItemType.EquipPack)
                    {
                        // An equipment-pack item shows its slot count through format string 25279,
                        // and a SellNum of 0 or less leaves info unchanged.
                        int num = (int)item.SellNum;
                        if (num > 0)
                        {
                            info = string.Format(Global.GetString(25279), num);
                        }

                    }
                    else if (item.ItemType == (int)ItemType.EquipPackFull)
                    {
                        int canAddNum = 0, canMaxNum = 0;
                        GlobalFunction.GetEquipPackCanAddNum(out canAddNum, out canMaxNum);
                        // Filled only when the first out value is greater than the second.
                        // IsValidEquipPack reads the same two outputs in the other order.
                        if (canAddNum > canMaxNum)
                        {
                            info = string.Format(Global.GetString(25279), canAddNum);
                        }

                    }
                    else
                    {
                        switch ((ItemType)(item.ItemType))
                        {
                            case ItemType.Gold:
                                resType = PlayerRes.RES_TYPE.GOLD;
                                break;
                            case ItemType.Stone:
                                resType = PlayerRes.RES_TYPE.STONE;
                                break;
                            case ItemType.Wood:
                                resType = PlayerRes.RES_TYPE.WOOD;
                                break;
                            case ItemType.Metal:
                                resType = PlayerRes.RES_TYPE.METAL;
                                break;
                            case ItemType.Soldier:
                                resType = PlayerRes.RES_TYPE.SOLDIER;
                                break;
                            case ItemType.ArmyExp:
                                resType = PlayerRes.RES_TYPE.EXP;
                                break;
                            case ItemType.FreeMetal:
                                resType = PlayerRes.RES_TYPE.METAL;
                                break;
                            case ItemType.FreeSoulStone:
                                resType = PlayerRes.RES_TYPE.SOUL_GEM;
                                break;
                        }
                        int cityLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
                        maxNum = GlobalFunction.GetResMaxNum(cityLevel, resType, 0, 0);
                        curNum = LobbyNetworkManager.playerRes.GetResNum(resType);

                        // The remaining resource types get an amount from GetPercentNumber using
                        // the item, the cap and the current value. Types outside the switch keep
                        // RES_TYPE.NONE.
                        int num = GlobalFunction.GetPercentNumber(item, maxNum, curNum);
                        if (num > 0)
                            info = "x " + num.ToString();
                    }
                }
            }
        }
        // All icon children are hidden first, so a reused card shows only the icon turned on
        // below.
        NGUITools.SetActiveChildren(walnutUiStructureIcon.gameObject, false);
        
        // For anything except shields, the short info is replaced by string 4870 when the package
        // costs nothing.
        if (!isHC)
            info = showIcon == true ? info : Global.GetString(4870);

        // A single-item package always returns its text. When its icon is shown, the type name is
        // also returned through resIcon and later appended to the buy record.
        if (count == 1)
        {
            if (showIcon)
            {
                NGUITools.SetActive(walnutUiStructureIcon.GetObj<GameObject>(type.ToString()), true);
                resIcon = type.ToString();
            }
            return info;
        }
        // Multi-item packages show no short text while the icon is visible. The per-type icons
        // show the amounts instead.
        return showIcon == true ? string.Empty : info;
    }

    /// <summary>
    /// Scans every pooled card, active or not, for the smallest world x, and the first card found
    /// wins a tie. Returns null on an empty pool, which is why UpdateConstrict calls it only when
    /// the pool has cards.
    /// </summary>
    private GameObject GetLeftPackageItem()
    {
        GameObject leftGo = null;
        for (int i = 0; i < m_packageItems.Count; i++)
        {
            if (leftGo != null)
            {
                if (m_packageItems[i].transform.position.x >= leftGo.transform.position.x)
                {
                    continue;
                }
            }
            leftGo = m_packageItems[i];
        }

        return leftGo;
    }

    /// <summary>
    /// Button target for category tiles. int.Parse throws if the parameter is not a number.
    /// </summary>
    private void ShowPackagePanel(string param)
    {
        ShowPackagePanel((Category)(int.Parse(param)));
    }

    /// <summary>
    /// VipAndPrivilege leaves this screen for the VIP HC shop, closes the second-level UI and marks
    /// the promote screen as opened from the shop. Every other category shows the package panel and
    /// rebuilds it with a reposition.
    /// </summary>
    public void ShowPackagePanel(Category category)
    {
        if (category == Category.VipAndPrivilege)
        {
            UIGlobalManager.Active.GoToVipHCShop();
            GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_TYPE_SECOND, true);
            UiHardCurrencyPromote.Active.SetIsFromShop(true);
        }
        else
        {
            currentCategory = category;
            CategoryPanel.SetActive(false);
            HCCategoryPanel.SetActive(false);
            MyCardOnlineCategoryPanel.SetActive(false);
            PackagePanel.SetActive(true);
            PackagePanelList.SetActive(true);
            Dialog.SetActive(false);
            // The back button depends on how the screen was opened, as recorded in InitUIData.
            ButtonBack.SetActive(isNeedBackButton);

            RefreshPackagePanel(category, true);
        }
    }

    /// <summary>
    /// Public refresh entry points for the current category. The Now and WithReposition variants do
    /// the same thing: they hide old cards and realign the camera over two frames.
    /// </summary>
    public void RefeshPackagePanelNow()
    {
        RefreshPackagePanel(currentCategory, true);
    }

    /// <summary>
    /// Refreshes without a reposition, so the cards keep their scroll position and no camera
    /// realignment is scheduled. UpdateCd uses this when a timer runs out.
    /// </summary>
    public void RefeshPackagePanel()
    {
        RefreshPackagePanel(currentCategory, false);
    }

    public void RefeshPackagePanelWithReposition()
    {
        RefreshPackagePanel(currentCategory, true);
    }

    /// <summary>
    /// Adds to the camera's current position, so it is meant to run right after UpdateConstrict has
    /// aligned the camera to the left-most card. ConstrainToBounds then clamps an offset that goes
    /// past the end of the list.
    /// </summary>
    private void MoveToIndex(int index)
    {
        UIGrid grid = PackagePanelGrid.GetComponent<UIGrid>();
        // The offset is index × cell width × grid scale. For example, at index 3 with a cell width
        // of 200 and a scale of 1.5, the camera moves 900 units right.
        float offsetX = grid.cellWidth * index * PackagePanelGrid.transform.localScale.x;
        PackagePanelDraggableCamera.transform.localPosition += new Vector3(offsetX, 0, 0);
        PackagePanelDraggableCamera.ConstrainToBounds(true);
    }

    /// <summary>
    /// Switches both the card collider and the buy button collider for every pooled card, active or
    /// not. InitUIData calls it with true.
    /// </summary>
    private void SetPackageEnable(bool isEnable)
    {
        for (int i = 0; i < m_packageItems.Count; i++)
        {
            m_packageItems[i].collider.enabled = isEnable;
            WalnutUiStructure structure = m_packageItems[i].GetComponent<WalnutUiStructure>();
            UIButtonMessage uiButtonMessageBuy = structure.GetObj<UIButtonMessage>("ButtonBuy");
            uiButtonMessageBuy.collider.enabled = isEnable;
        }
    }

    /// <summary>
    /// 充值内容
    /// </summary>
    /// <param name="category"></param>
    /// <param name="reposition"></param>
    private void RefreshPackagePanelAward(Category category, bool reposition)
    {
        // The grid's authored scale is saved once, so the resolution ratio is always applied to
        // the original scale and does not build up across refreshes.
        if (gridScale == Vector3.zero)
        {
            gridScale = PackagePanelGrid.transform.localScale;
        }
        // The ratio is applied to the saved original scale on every refresh.
        float resoultionRatio = GlobalFunction.GetResolutionRatio();
        PackagePanelGrid.transform.localScale = gridScale * resoultionRatio;
                
        // The Award panel is built from the player's valid gift list and not from shop rows. Cards
        // show gift text, have no cost field, and their button opens a dialog instead of buying.
        Title.text = Global.GetString(CategoryLabelId[(int)category]);

        // The template is turned on while cloning so new copies start active, and turned off again
        // after the loop so the template never shows as a card.
        PackagePanelItem.SetActive(true);
        for (int i = 0; i < m_packageItems.Count; i++)
        {
            m_packageItems[i].SetActive(false);
        }

        // Replaced on every Award refresh, and UpdateCd reads it on each frame afterwards.
        m_giftList = LobbyNetworkManager.playerGiftPackage.FindValidGiftList();
		
        // Horizontal dragging is allowed only with more than three cards. With three or fewer the
        // drag scale is zero, so the list stays still.
        PackagePanelDraggableCamera.scale = m_giftList.Count > 3 ? new Vector2(1, 0) : Vector2.zero;
        for (int i = 0; i < m_giftList.Count; i++)
        {   
            GiftPackage gift = m_giftList[i];
            GameObject packageItem = null;
            if (i < m_packageItems.Count)
            {
                m_packageItems[i].SetActive(true);
                packageItem = m_packageItems[i];
            }
            else
            {
                packageItem = NGUITools.AddChild(PackagePanelGrid, PackagePanelItem, false);
                m_packageItems.Add(packageItem);
            }
            // Card objects are pooled by index. Extra cards from an earlier, longer list were
            // disabled above, and new ones are cloned from the template.
            packageItem.name = string.Format("{0}_{1:D3}", PackagePanelItem.name,i);
            // Award cards have no card-level click action, and only the buy button responds.
            packageItem.GetComponent<UIButtonMessage>().functionName = string.Empty;
            packageItem.GetComponent<UIButtonMessage>().strParam = i.ToString();
            //Tutorial不显示
            packageItem.transform.FindChild("Tutorial").gameObject.SetActive(false);
            WalnutUiStructure wus = packageItem.GetComponent<WalnutUiStructure>();
            if (wus)
            {
                GameObject PackageInfo1Obj = wus.GetObj<GameObject>("PackageInfo1");

                // Only PackageInfo1 is used on gift cards, with all its children hidden, and the
                // other two pages are turned off.
                for (int j = 0; j < PackageInfo1Obj.transform.childCount; j++)
                {
                    PackageInfo1Obj.transform.GetChild(j).gameObject.SetActive(false);
                }

                PackageInfo1Obj.SetActive(true);
                wus.GetObj<GameObject>("PackageInfo2").SetActive(false);
                wus.GetObj<GameObject>("PackageInfo3").SetActive(false);
                
                GameObject FirstChargeObj = wus.GetObj<GameObject>("LabelFirstCharge");
                GameObject offObj = wus.GetObj<GameObject>("LabelOff");
                GameObject hotObj = wus.GetObj<GameObject>("LabelHot");
                GameObject specialObj = wus.GetObj<GameObject>("Special");
                UILabel cdTotalLabel = wus.GetObj<UILabel>("CdTotal");
                UILabel cdLabel = wus.GetObj<UILabel>("CdCountDown");
                UILabel itemNum = wus.GetObj<UILabel>("PackageItemNum");
                UILabel offItemNum = wus.GetObj<UILabel>("OffItemNumber");
                UILabel soldOutLabel = wus.GetObj<UILabel>("ItemSoldOut");
                wus.GetObj<GameObject>("PackageCostNumberObj").SetActive(false);
                wus.GetObj<GameObject>("PackageCostNumberMoneyObj").SetActive(false);
                
                FirstChargeObj.SetActive(false);
                offObj.SetActive(false);
                hotObj.SetActive(false);
                specialObj.SetActive(false);
                cdTotalLabel.gameObject.SetActive(false);
                itemNum.gameObject.SetActive(false);
                offItemNum.gameObject.SetActive(false);
                soldOutLabel.gameObject.SetActive(false);

                UILabel shortInfoLabel = wus.GetObj<UILabel>("PackageShortInfo");
                shortInfoLabel.gameObject.SetActive(false);
                GameObject info = wus.GetObj<GameObject>("Info");
                info.SetActive(false);
                UIButtonMessage uiButtonMessageBuy = wus.GetObj<UIButtonMessage>("ButtonBuy");
                // Exchange-code and slogan entries open an input dialog. Every other gift opens
                // the claim dialog through TryGainAwardGift.
                if (gift.id == PlayerGiftPackage.CodeId)
                {
                    uiButtonMessageBuy.functionName = "ShowDialogExCode";
                    uiButtonMessageBuy.strParam = "" + gift.id;

                    cdLabel.gameObject.SetActive(false);
                    wus.GetObj<GameObject>("Free").SetActive(false);
                    wus.GetObj<GameObject>("Ex").SetActive(true);
                    wus.GetObj<GameObject>("exChangeBg").SetActive(true);
                }
                else if (gift.id == PlayerGiftPackage.SlogenId)
                {
                    uiButtonMessageBuy.functionName = "ShowDialogExSlogen";
                    uiButtonMessageBuy.strParam = "" + gift.id;

                    cdLabel.gameObject.SetActive(false);
                    wus.GetObj<GameObject>("Free").SetActive(false);
                    wus.GetObj<GameObject>("Ex").SetActive(true);
                    wus.GetObj<GameObject>("exChangeBg").SetActive(true);
                }
                else
                {
                    uiButtonMessageBuy.functionName = "TryGainAwardGift";
                    uiButtonMessageBuy.strParam = "" + gift.id;
                    // Only gifts with a positive effectTime show the countdown label that UpdateCd
                    // keeps filling.
                    if (gift.effectTime > 0)
                        cdLabel.gameObject.SetActive(true);
                    else
                        cdLabel.gameObject.SetActive(false);
                    wus.GetObj<GameObject>("Free").SetActive(true);
                    wus.GetObj<GameObject>("Ex").SetActive(false);
                    wus.GetObj<GameObject>("exChangeBg").SetActive(false);
                }

                wus.GetObj<UILabel>("PackageName").text = gift.title;
                wus.GetObj<UILabel>("PackageDescription").text = gift.desc;
                uiButtonMessageBuy.gameObject.SetActive(true);
                UISprite packageIcon = wus.GetObj<UISprite>("PackageIcon");
                // Every gift card gets the same icon ID whatever the gift holds.
                GlobalFunction.ChangeSpriteAtlas(packageIcon, 1);
                packageIcon.gameObject.SetActive(true);
                WalnutUiStructure shiningBg = wus.GetObj<WalnutUiStructure>("ShiningBg");
                shiningBg.gameObject.SetActive(true);
                //5充值变星动画 4礼包星动画
                int childIndex = 5;
                // Gifts whose param1 equals the ExtraEnemy add type use glow child 4, and all
                // others use child 5. The glow is chosen by child index, so the order of
                // ShiningBg's children matters.
                if (gift.param1 == Global.GiftAddType.ExtraEnemy.ToString())
                {
                    childIndex = 4;
                }
                for (int x = 0; x < shiningBg.transform.childCount; x++)
                {
                    if (x == childIndex)
                        shiningBg.transform.GetChild(x).gameObject.SetActive(true);
                    else
                        shiningBg.transform.GetChild(x).gameObject.SetActive(false);
                }

                // A repositioning refresh resets the page fade to fully visible, so a card reused
                // in the middle of a fade does not stay transparent.
                if (reposition)
                    wus.GetObj<GameObject>("PackageInfo1").GetComponent<TweenAlpha>().alpha = 1;
            }
        }
        PackagePanelItem.SetActive(false);
        if (reposition)
        {
            PackagePanelGrid.GetComponent<UIGrid>().repositionNow = true;
            // Two frames must pass before the drag camera is realigned: one so the grid
            // repositions its children, and one so the bounds that come from the new layout are
            // valid. The camera stays disabled until UpdateConstrict turns it back on.
            constrict = 2;
            PackagePanelDraggableCamera.camera.enabled = false;

        }

		// The empty-list figure appears only for an Award panel with no gifts.
		NGUITools.SetActive(noItemGirl, m_giftList.Count == 0 && category == Category.Award);

        RefreshResourceViewers(category);
    }

    /// <summary>
    /// Zero means the grid's authored scale has not been captured yet. Both refresh paths capture
    /// it on first use.
    /// </summary>
    Vector3 gridScale = Vector3.zero;
    /// <summary>
    /// Builds the cards for every category except None, which is ignored, and Award, which is
    /// handed off. Each card gets its tags, cooldown, price, name, amount, short info, per-type
    /// icons, glow and highlight. The buy button's strParam is built step by step into the record
    /// that TryBuyPackage and the shop warning dialog receive.
    /// </summary>
    private void RefreshPackagePanel(Category category, bool reposition)
    {
        if (category == Category.None)
            return;
        if (category == Category.Award)
        {
            RefreshPackagePanelAward(category,reposition);
            return;
        }

        if (gridScale == Vector3.zero)
        {
            gridScale = PackagePanelGrid.transform.localScale;
        }
        float resoultionRatio = GlobalFunction.GetResolutionRatio();
        PackagePanelGrid.transform.localScale = gridScale * resoultionRatio;

        // CategoryLabelId has 9 entries, so category values 0–8 are covered. The MonthCard
        // category (9) always appears here as HardCurrency.
        Title.text = Global.GetString(CategoryLabelId[(int)category]);
        m_showPackages.Clear();
        // The HC list merges HC packages with IDs 1–8 and month cards, then sorts them by Order.
        if (category == Category.HardCurrency)//确保顺序
        {
            m_showPackages = GetShopPackages_HC(HCCategory.None);
        }
        else
        {
            m_showPackages = GetShopPackages(category);
        }

        PackagePanelItem.SetActive(true);
        // Without reposition, leftover cards from a longer list stay active. Only a repositioning
        // refresh hides them first.
        if (reposition)
        {
            for (int i = 0; i < m_packageItems.Count; i++)
            {
                m_packageItems[i].SetActive(false);
            }
        }
        // Same rule as in the Award panel: dragging is allowed only with more than three cards.
        PackagePanelDraggableCamera.scale = m_showPackages.Count > 3 ? new Vector2(1, 0) : Vector2.zero;

        for (int i = 0; i < m_showPackages.Count; i++)
        {
            GameObject packageItem = null;
            if (i < m_packageItems.Count)
            {
                m_packageItems[i].SetActive(true);
                packageItem = m_packageItems[i];
            }
            else
            {
                packageItem = NGUITools.AddChild(PackagePanelGrid, PackagePanelItem, false);
                m_packageItems.Add(packageItem);
            }

            packageItem.name = string.Format("{0}_{1:D3}", PackagePanelItem.name,i);
            // Tapping the card body calls SwitchPackageMode with the card index, so the index must
            // match the package's position in m_showPackages.
            packageItem.GetComponent<UIButtonMessage>().functionName = "SwitchPackageMode";
            packageItem.GetComponent<UIButtonMessage>().strParam = i.ToString();
            //Tutorial不显示
            packageItem.transform.FindChild("Tutorial").gameObject.SetActive(false);
            WalnutUiStructure wus = packageItem.GetComponent<WalnutUiStructure>();
            if (wus)
            {
                wus.GetObj<GameObject>("PackageInfo1").SetActive(true);
                wus.GetObj<GameObject>("PackageInfo2").SetActive(true);
                wus.GetObj<GameObject>("PackageInfo3").SetActive(true);
                wus.GetObj<GameObject>("Free").SetActive(false);
                wus.GetObj<GameObject>("Ex").SetActive(false);
                wus.GetObj<GameObject>("exChangeBg").SetActive(false);
                
                ShowTags(wus, m_showPackages[i]);
                ShowCd(wus, m_showPackages[i]);
                ShowMonthCardTip(wus, m_showPackages[i]);

                UIButtonMessage uiButtonMessageBuy = wus.GetObj<UIButtonMessage>("ButtonBuy");
                uiButtonMessageBuy.functionName = "TryBuyPackage";
                // strParam starts as the bare package ID. The later appends add the count, short
                // info, icon, off, hot and resource-icon fields.
                uiButtonMessageBuy.strParam = m_showPackages[i].ID.ToString();

                UILabel cpLimit = wus.GetObj<UILabel>("cpLimit");
                cpLimit.gameObject.SetActive(false);
                // Command-point packages also show how many points can still be bought today.
                if (CheckIsCommondItem(m_showPackages[i]))
                {
                    int cmNum = LobbyNetworkManager.playerInfo.GetTodayCanBuyCmPointNum();
                    cpLimit.text = string.Format(Global.GetString(28550), cmNum);
                    cpLimit.gameObject.SetActive(true);
                }

                float cost = GlobalFunction.GetPackagePrice(m_showPackages[i]);
                if (m_showPackages[i].Class == (int)(Category.HardCurrency) ||
                    m_showPackages[i].Class == (int)(Category.MonthCard))
                {
                    wus.GetObj<GameObject>("PackageCostNumberObj").SetActive(false);
                    wus.GetObj<GameObject>("PackageCostNumberMoneyObj").SetActive(true);
                    
                    bool isHideTaiwanMyCardInput = true;

                    if (isHideTaiwanMyCardInput)
                    {
                        // In the Unity editor the price label shows string 4806 without asking
                        // PurchaseManager.
                        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            wus.GetObj<UILabel>("PackageCostNumberMoney").text = Global.GetString(4806);
                        }
                        else
                        {
                            // The shop ID is cast to an in-app package value. The show type picks
                            // the label and may point the buy button at a different handler
                            // instead of TryBuyPackage.
                            PurchaseManager.HCButtonShowType type = PurchaseManager.Active.GetHCButtonShowType((PurchaseManager.InAppPackage)m_showPackages[i].ID);
                            switch (type)
                            {
                                case PurchaseManager.HCButtonShowType.Disable:
                                    wus.GetObj<UILabel>("PackageCostNumberMoney").text = Global.GetString(4806);
                                    uiButtonMessageBuy.functionName = "TryBuyHCDisable";
                                    break;
                                case PurchaseManager.HCButtonShowType.Enable:
                                    string price = string.Empty;
                                    // When the store has no price string, for example before
                                    // prices are loaded, the label falls back to the same string
                                    // as the disabled case.
                                    if (null != PurchaseManager.Active) price = PurchaseManager.Active.GetPriceViaPackageId(m_showPackages[i].ID);
                                    if (string.IsNullOrEmpty(price))
                                    {
                                        wus.GetObj<UILabel>("PackageCostNumberMoney").text = Global.GetString(4806);
                                    }
                                    else
                                    {
                                        wus.GetObj<UILabel>("PackageCostNumberMoney").text = Global.GetString(304) + " " + price;
                                    }
                                    break;
                                case PurchaseManager.HCButtonShowType.NaverDisable:
                                    wus.GetObj<UILabel>("PackageCostNumberMoney").text = Global.GetString(4806);
                                    uiButtonMessageBuy.functionName = "HandleNaverDisable";
                                    break;
                            }
                        }
                    }
                }
                else if (m_showPackages[i].Class == (int)(Category.Award))
                {
                    // Award-class rows show a fixed string in the money label instead of a price.
                    wus.GetObj<GameObject>("PackageCostNumberMoneyObj").SetActive(true);
                    wus.GetObj<GameObject>("PackageCostNumberObj").SetActive(false);

                    wus.GetObj<UILabel>("PackageCostNumberMoney").text = Global.GetString(2474);
                }
                else
                {
                    // Every other package shows its in-game cost as a plain number.
                    wus.GetObj<GameObject>("PackageCostNumberMoneyObj").SetActive(false);
                    wus.GetObj<GameObject>("PackageCostNumberObj").SetActive(true);

                    wus.GetObj<UILabel>("PackageCostNumber").text = cost.ToString();
                }
                string packageName = string.Empty;
                // Month-card names are a format string filled with the configured number of days,
                // and TryBuyPackage builds the name the same way.
                if (m_showPackages[i].Class == (int)Category.MonthCard)
                {
                    int days = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, (int)Global.MonthCardConfig.DAYS);
                    packageName = string.Format(Global.GetString(m_showPackages[i].Name), days);
                }
                else
                {
                    packageName = Global.GetString(m_showPackages[i].Name);
                }
                wus.GetObj<UILabel>("PackageName").text = packageName;
                wus.GetObj<UILabel>("PackageDescription").text = Global.GetString(m_showPackages[i].Desc);

                UILabel packageItemNum = wus.GetObj<UILabel>("PackageItemNum");
                UILabel offItemNum = wus.GetObj<UILabel>("OffItemNumber");

                // playerMisc.firstCharge being false is what marks the first-purchase bonus as
                // still available. This is the opposite meaning of the same flag in
                // RefreshCategoryPanel.
                bool isFirstCharge = !LobbyNetworkManager.playerMisc.firstCharge && m_showPackages[i].Class == (int)(Category.HardCurrency);
                // The first-charge bonus is looked up by package ID minus 2. This only gives the
                // right config slot for HC package IDs that line up with that table.
                int firstChargeExtraNum = isFirstCharge ? Global.GetGameConfigInt(Global.GameConfigType.FirstCharge_S1_Default, m_showPackages[i].ID - 2) : 0;
                // The table-based bonus for this package. Together with the first-charge bonus it
                // decides which amount label is used.
                int hcExtraNum = GlobalFunction.GetShopPackageExtraNum(m_showPackages[i]);
                if (firstChargeExtraNum + hcExtraNum > 0)
                {
                    packageItemNum.gameObject.SetActive(false);
                    offItemNum.gameObject.SetActive(true);
                    // When there is any bonus, the discounted label takes over. From here on,
                    // packageItemNum points at the off-number label, so the text set later lands
                    // on that label.
                    packageItemNum = offItemNum;
                }
                else
                {
                    packageItemNum.gameObject.SetActive(true);
                    offItemNum.gameObject.SetActive(false);
                }
                UILabel soldOutLabel = wus.GetObj<UILabel>("ItemSoldOut");
                // Whichever label packageItemNum now points to is forced on.
                packageItemNum.gameObject.SetActive(true);
                if (m_showPackages[i].Class == (int)(Category.HardCurrency))
                {

					if (!isFirstCharge)
					{
						bool isHCOff = false;
						// hcExtraNum is passed by ref and gets overwritten by the activity's
						// computed bonus. Its table-based value from above is not used after this
						// point.
						CheckHcOffActivity(ref isHCOff, ref hcExtraNum, m_showPackages[i]);
					}
                    packageItemNum.text = "x " + GlobalFunction.GetShopPackageNum(m_showPackages[i]).ToString();
                    // strParam is built as "id|count|shortInfo|icon|off|hot|resIcon".
                    // TryBuyPackage reads only the first field, but the whole string is passed on
                    // to the shop warning dialog.
                    uiButtonMessageBuy.strParam += "|" + packageItemNum.text;
                    soldOutLabel.gameObject.SetActive(false);
                    uiButtonMessageBuy.gameObject.SetActive(true);
                }
                else if (m_showPackages[i].Class == (int)(Category.MonthCard))
                {
                    packageItemNum.text = "x " + GlobalFunction.GetShopPackageNum(m_showPackages[i]).ToString();
                    uiButtonMessageBuy.strParam += "|" + packageItemNum.text;
                    soldOutLabel.gameObject.SetActive(false);
                    uiButtonMessageBuy.gameObject.SetActive(true);
                }
                else
                {
                    // Non-HC packages still add an empty count field, so every buy parameter keeps
                    // the same field positions.
                    uiButtonMessageBuy.strParam += "| ";
                }

                // The card icon comes from the row's Icon value.
                GlobalFunction.ChangeSpriteAtlas(wus.GetObj<UISprite>("PackageIcon"), m_showPackages[i].Icon);

                // The Icon structure holds one child per item type, and GetShortInfo turns on the
                // one for a single-item package.
                WalnutUiStructure popupTip = wus.GetObj<WalnutUiStructure>("Icon");
                popupTip.gameObject.SetActive(true);
                UILabel shortInfoLabel = wus.GetObj<UILabel>("PackageShortInfo");
                shortInfoLabel.gameObject.SetActive(false);
                string resIcon = string.Empty;
                // Despite its name, isFree is true when the cost is NOT zero. It is what
                // GetShortInfo receives as showIcon.
                bool isFree = !Mathf.Approximately(cost, 0);
                string shortInfo = GetShortInfo(m_showPackages[i], popupTip, isFree, out resIcon);
                // HC and month-card cards keep the amount label set above. Other cards put the
                // short info in the amount label when they are priced, or in the sold-out label
                // when they are free.
                if (m_showPackages[i].Class != (int)(Category.HardCurrency) &&
                    m_showPackages[i].Class != (int)(Category.MonthCard))
                {
                    if (isFree)
                    {
                        bool hasSet = false;
                        // Class 4 is Category.ArmyResource. A package still on its shop cooldown
                        // shows as sold out and hides its buy button.
                        if (m_showPackages[i].Class == 4 && LobbyNetworkManager.playerMisc.GetShopIdCdTime(m_showPackages[i].ID) > 0)
                        {
                            soldOutLabel.gameObject.SetActive(true);
                            NGUITools.SetActive(uiButtonMessageBuy.gameObject, false);
                            packageItemNum.text = shortInfo;
                            hasSet = true;
                        }
                        if (!hasSet)
                        {
                            packageItemNum.gameObject.SetActive(true);
                            soldOutLabel.gameObject.SetActive(false);
                            packageItemNum.text = shortInfo;
                            NGUITools.SetActive(uiButtonMessageBuy.gameObject, !Mathf.Approximately(cost, 0));
                        }
                    }
                    else
                    {
                        // Zero-cost packages show their short info in the sold-out label and hide
                        // the buy button.
                        packageItemNum.gameObject.SetActive(false);
                        soldOutLabel.gameObject.SetActive(true);
                        soldOutLabel.text = shortInfo;
                        NGUITools.SetActive(uiButtonMessageBuy.gameObject, !Mathf.Approximately(cost, 0));
                    }
                }
                // These appends complete the buy record. TryBuyPackage and the dialog split on
                // '|', so a '|' inside shortInfo would shift every later field.
                uiButtonMessageBuy.strParam += "|" + shortInfo;
                uiButtonMessageBuy.strParam += "|" + m_showPackages[i].Icon;
                uiButtonMessageBuy.strParam += "|" + m_showPackages[i].Off;
                uiButtonMessageBuy.strParam += "|" + m_showPackages[i].Hot;
                uiButtonMessageBuy.strParam += "|" + resIcon;
                GameObject info = wus.GetObj<GameObject>("Info");
                info.SetActive(false);
                //1.5星动画调整
                bool[] hasItemType = new bool[MAX_RES_VIEWER];
                int[] sortItemType = new int[MAX_RES_VIEWER];
                VelbeRio.Table.Tab_ShopItem lastItem = null;
                int itemCount = 0;
                for (int j = 0; j < m_showPackages[i].GetItemCount(); j++)
                {
                    VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(m_showPackages[i].GetItembyIndex(j));
                    if (item != null)
                    {
                        // hasItemType and sortItemType are indexed by the raw ItemType. A table
                        // value at or above ItemType.Max would overflow both arrays.
                        hasItemType[item.ItemType] = true;
                        if (item.ItemType == (int)ItemType.FreeMetal || item.ItemType == (int)ItemType.FreeSoulStone)
                        {
                            // Free metal and soul stone amounts come from GetValueNumber, using
                            // the matching resource's cap and current amount.
                            sortItemType[item.ItemType] = GlobalFunction.GetValueNumber(item, GetMaxNum((ItemType)item.ItemType), GetCurNum((ItemType)item.ItemType));                            
                        }
                        else if (item.ItemType == (int)ItemType.HpPoint || item.ItemType == (int)ItemType.MpPoint 
                                 || item.ItemType == (int)ItemType.LimitStone || item.ItemType == (int)ItemType.EquipPack)
                        {
                            // These types show their raw SellNum.
                            sortItemType[item.ItemType] = (int)item.SellNum;
                        }
                        else if (item.ItemType == (int)ItemType.EquipPackFull)
                        {
                            // For a full equipment-pack item the first out value is shown as the
                            // amount.
                            int maxsize = 0, cursize = 0;
                            GlobalFunction.GetEquipPackCanAddNum(out maxsize, out cursize);
                            sortItemType[item.ItemType] = maxsize;
                        }
                        else
                        {
                            // All other types, including those GetMaxNum maps to -1, go through
                            // GetPercentNumber.
                            sortItemType[item.ItemType] = GlobalFunction.GetPercentNumber(item, GetMaxNum((ItemType)item.ItemType), GetCurNum((ItemType)item.ItemType));
                        }
                        itemCount++;
                        lastItem = item;
                    }
                }

                WalnutUiStructure shiningBg = wus.GetObj<WalnutUiStructure>("ShiningBg");
                shiningBg.gameObject.SetActive(true);
                for (int x = 0; x < shiningBg.transform.childCount; x++)
                {
                    shiningBg.transform.GetChild(x).gameObject.SetActive(false);
                }

                // Packages with more than one item all use the Soldier glow. A single-item package
                // uses the glow named after its own item type. lastItem is null if no item
                // resolved, and that branch would then fail.
                if (itemCount > 1 && m_showPackages[i].Class != (int)(Category.Award))
                {
                    shiningBg.GetObj<GameObject>(ItemType.Soldier.ToString()).SetActive(true);
                }
                else
                {
                    shiningBg.GetObj<GameObject>(((ItemType)lastItem.ItemType).ToString()).SetActive(true);
                }

                // Index 0 (None) is skipped. A type icon is shown only if that type is present and
                // its computed amount is positive.
                for (int j = 1; j < hasItemType.Length; j++)
                {
                    string objName = ((ItemType)j).ToString();
                    GameObject tempItemObj = wus.GetObj<GameObject>(objName);
                    if (tempItemObj)
                    {
                        if (hasItemType[j] && sortItemType[j] > 0)
                        {
                            tempItemObj.SetActive(true);
                            if (tempItemObj.GetComponentInChildren<UILabel>())
                            {
                                if (j == (int)ItemType.Shield)
                                {
                                    tempItemObj.GetComponentInChildren<UILabel>()
                                               .text = string.Format(sortItemType[j] == 1 ? Global.GetString(4808) : Global.GetString(4809), (int)sortItemType[j]);
                                }
                                else
                                {
                                    tempItemObj.GetComponentInChildren<UILabel>().text = "x " + sortItemType[j];
                                }
                            }
                        }
                        else
                        {
                            tempItemObj.SetActive(false);
                        }
                    }
                }
                // The inner grid repositions the per-type icons that were just switched on or off.
                wus.GetObj<UIGrid>("PackageInfo3Grid").repositionNow = true;
                wus.GetObj<GameObject>("PackageInfo1").SetActive(true);
                if (reposition)
                    wus.GetObj<GameObject>("PackageInfo1").GetComponent<TweenAlpha>().alpha = 1;
                // Cards open on PackageInfo1. PackageInfo3 also appears for Award-class rows and
                // fades in at once, while SwitchPackageMode handles later page changes.
                wus.GetObj<GameObject>("PackageInfo2").SetActive(false);
                wus.GetObj<GameObject>("PackageInfo3").SetActive(m_showPackages[i].Class == (int)Category.Award);
                if (m_showPackages[i].Class == (int)Category.Award)
                    wus.GetObj<GameObject>("PackageInfo3").GetComponent<TweenAlpha>().FadeIn();

                //高亮
                GameObject highLightMark = wus.GetObj<GameObject>("HightLightMark");
                // The package passed in through InitUIData gets the highlight mark, and its index
                // is saved so UpdateConstrict can scroll to it.
                if (m_defaultPackageID == m_showPackages[i].ID)
                {
                    if(isNeedHideHighlight)
                        highLightMark.SetActive(false);
                    else
                        highLightMark.SetActive(true);
                    // Recorded even when the mark is hidden, so the list still scrolls to the
                    // deep-linked card.
                    highLightIndex = i;
                }
                else
                {
                    highLightMark.SetActive(false);
                }
            }
        }
        // The template goes back off once all cards are built. A repositioning refresh then starts
        // the same two-frame realignment as the Award panel.
        PackagePanelItem.SetActive(false);
        if (reposition)
        {
            PackagePanelGrid.GetComponent<UIGrid>().repositionNow = true;
            constrict = 2;
            PackagePanelDraggableCamera.camera.enabled = false;
        }

		// The empty-list figure needs both an empty list and the Award category.
		NGUITools.SetActive(noItemGirl, m_showPackages.Count == 0 && category == Category.Award);

        RefreshResourceViewers(category);
    }

    /// <summary>
    /// True when any resolved item is a CommandPoint. A null row, or a row with no such item, gives
    /// false.
    /// </summary>
    bool CheckIsCommondItem(VelbeRio.Table.Tab_Shop shopTab)
    {
        if (shopTab != null)
        {
            for (int j = 0; j < shopTab.GetItemCount(); j++)
            {
                VelbeRio.Table.Tab_ShopItem item = VelbeRio.Table.TableManager.GetShopItemByID(shopTab.GetItembyIndex(j));
                if (item != null && item.ItemType == (int)ItemType.CommandPoint)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private void UpdateConstrict()
    {
        // Counts down the frames set by a refresh that repositions. The alignment below runs only
        // on the frame the counter reaches zero, so it runs once per reposition.
        if (constrict > 0)
        {
            constrict--;
            if (constrict == 0)
            {
                // Reset clears any drag momentum first, so the position written below is not
                // overwritten by leftover motion.
                PackagePanelDraggableCamera.Reset();
                if (m_packageItems.Count > 0)
                {
                    // Cache the active view offset
                    Vector3 dragTransformPos = PackagePanelDraggableCamera.transform.position;
                    // World position of the camera's lower-left viewport corner. Its x difference
                    // from the camera position turns a wanted left edge into a camera position.
                    Vector3 dragTransformViewportPoint = PackagePanelDraggableCamera.camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
                    Vector3 localPos = PackagePanelDraggableCamera.camera.WorldToScreenPoint(GetLeftPackageItem().transform.position);
                    // The left-most card's screen x is shifted left by half a scaled cell width,
                    // so the camera lines up with that card's left edge and not its centre.
                    // Example: with a cell width of 200 and a resolution ratio of 1.5, the shift
                    // is 150 screen units.
                    localPos = new Vector3((localPos.x - PackagePanelGrid.GetComponent<UIGrid>().cellWidth * GlobalFunction.GetResolutionRatio() * 0.5f), localPos.y, localPos.z);
                    Vector3 diffOffset = PackagePanelDraggableCamera.camera.ScreenToWorldPoint(localPos);
                    // The camera moves so that its left edge sits on the card's left edge: the
                    // card edge in world x plus the offset between the camera and its corner.
                    float diff = diffOffset.x + dragTransformPos.x - dragTransformViewportPoint.x;
                    PackagePanelDraggableCamera.transform.position = new Vector3(diff, dragTransformPos.y, dragTransformPos.z);
                }

                PackagePanelDraggableCamera.ConstrainToBounds(true);
                PackagePanelDraggableCamera.camera.enabled = true;

                // The highlighted package is scrolled into view only after the camera has been
                // aligned to the left edge, because MoveToIndex adds an offset relative to that
                // left-aligned position. The index is then cleared so later frames do not scroll
                // again.
                if (highLightIndex > -1)
                {
                    MoveToIndex(highLightIndex);
                    highLightIndex = -1;
                }

                // Bounds of everything under the drag root, measured after the alignment and the
                // optional scroll above.
                Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(PackagePanelDraggableCamera.rootForBounds);

                // The camera's lower-left screen corner, taken from its viewport rect and then
                // converted to world space.
                Vector3 leftDown = new Vector3(PackagePanelDraggableCamera.camera.rect.xMin * Screen.width, PackagePanelDraggableCamera.camera.rect.yMin * Screen.height, 0);
                leftDown = PackagePanelDraggableCamera.camera.ScreenToWorldPoint(leftDown);

                // If the content starts to the right of the camera's lower-left corner, the camera
                // is moved right by the gap. This keeps a short list from leaving empty space on
                // the left.
                if (b.min.x > leftDown.x)
                {
                    PackagePanelDraggableCamera.transform.position += new Vector3(b.min.x - leftDown.x, 0, 0);
                }

            }
        }
    }

    /// <summary>
    /// Runs only while the package panel is visible. HardCurrency is always shown. Award,
    /// ArmyResource and BuildingResource each add their own viewers, and any other category shows
    /// HC alone. Each shown viewer's label is read from live player data.
    /// </summary>
    private void RefreshResourceViewers(Category category)
    {
        if (!PackagePanel.activeInHierarchy)
            return;

        bool[] shouldShow = new bool[ResourceViewer.Length];
        // HardCurrency is requested for every category, and the loop below also forces it on.
        shouldShow[(int)ItemType.HardCurrency] = true;
        if (category == Category.Award)
        {
            shouldShow[(int)ItemType.Gold] = true;
            shouldShow[(int)ItemType.Metal] = true;
            shouldShow[(int)ItemType.FreeSoulStone] = true;
            shouldShow[(int)ItemType.CommandPoint] = true;
            shouldShow[(int)ItemType.HpPoint] = true;
            shouldShow[(int)ItemType.MpPoint] = true;
            shouldShow[(int)ItemType.LimitStone] = true;
        }
        else if (category == Category.ArmyResource)
        {
            shouldShow[(int)ItemType.FreeSoulStone] = true;
            shouldShow[(int)ItemType.HpPoint] = true;
            shouldShow[(int)ItemType.MpPoint] = true;
            shouldShow[(int)ItemType.LimitStone] = true;
            shouldShow[(int)ItemType.EquipPack] = true;
        }
        else if (category == Category.BuildingResource)
        {
            shouldShow[(int)ItemType.Gold] = true;
            shouldShow[(int)ItemType.Metal] = true;
            shouldShow[(int)ItemType.CommandPoint] = true;
        }
        
        for (int i = 0; i < ResourceViewer.Length; i++)
        {
            if (ResourceViewer[i] != null)
            {
                // HardCurrency is always shown. Metal is shown again after the loop whenever Metal
                // or FreeMetal is requested.
                if (shouldShow[i] || i == (int)ItemType.HardCurrency)
                {
                    ResourceViewer[i].SetActive(true);
                    int num = 0;
                    switch ((ItemType)i)
                    {
                        case ItemType.HardCurrency:
                            num = LobbyNetworkManager.playerInfo.GetHc();
                            break;
                        case ItemType.Gold:
                            num = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
                            break;
                        case ItemType.Wood:
                            num = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.WOOD);
                            break;
                        case ItemType.Stone:
                            num = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.STONE);
                            break;
                        case ItemType.Metal:
                            num = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
                            break;
                        case ItemType.Soldier:
                            num = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOLDIER);
                            break;
                        case ItemType.ArmyExp:
                            num = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
                            break;
                        case ItemType.CommandPoint:
                            num = LobbyNetworkManager.playerInfo.CommandPoint;
                            break;
                        case ItemType.FreeMetal:
                            num = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
                            break;
                        case ItemType.FreeSoulStone:
                            num = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM);
                            break;
                        case ItemType.HpPoint:
                            num = PlayerItem.Inst.GetMaterialNumByID(Global.HpPointItemId);
                            break;
                        case ItemType.MpPoint:
                            num = PlayerItem.Inst.GetMaterialNumByID(Global.MpPointItemId);
                            break;
                        case ItemType.LimitStone:
                            num = PlayerItem.Inst.GetMaterialNumByID(Global.LimitStoneItemId);
                            break;
                        case ItemType.EquipPack:
                            num = LobbyNetworkManager.playerMisc.GetEquipSize();
                            break;
                    }
                    UILabel numLabel = ResourceViewer[i].GetComponentInChildren<UILabel>();
                    if (numLabel)
                    {
                        if (i == (int)ItemType.EquipPack)
                        {
                            // The equipment viewer shows its size through a format string, and
                            // every other viewer shows the plain number.
                            numLabel.text = string.Format(Global.GetString(25280), num);
                        }
                        else
                        {
                            numLabel.text = num.ToString();
                        }
                    }
                }
                else
                {
                    ResourceViewer[i].SetActive(false);
                }
            }
        }
        if (shouldShow[(int)ItemType.Metal] || shouldShow[(int)ItemType.FreeMetal])
        {
            ResourceViewer[(int)ItemType.Metal].SetActive(true);
        }

        ResourceViewerGrid.GetComponent<UIGrid>().repositionNow = true;
        // Resets the resource bar scroll, so a bar that changed size starts at its first entry.
        ResourceViewerGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }
    #endregion

    /// <summary>
    /// Toggles a tapped card between PackageInfo1 and a second page. Past the early return the
    /// package is multi-item, so the second page is PackageInfo3. int.Parse reads the card index
    /// that RefreshPackagePanel stored in strParam.
    /// </summary>
    private void SwitchPackageMode(string param)
    {
        int index = int.Parse(param);
        // Single-item, zero-cost and Award packages do not switch between info views.
        if (!IsPackageMultiRes(m_showPackages[index]) || Mathf.Approximately(GlobalFunction.GetPackagePrice(m_showPackages[index]),0) || m_showPackages[index].Class == (int)(Category.Award))
            return;
        WalnutUiStructure wus = m_packageItems[index].GetComponent<WalnutUiStructure>();
        if (wus)
        {
            GameObject info1 = wus.GetObj<GameObject>("PackageInfo1");
            GameObject info2 = wus.GetObj<GameObject>("PackageInfo2");
            GameObject info3 = wus.GetObj<GameObject>("PackageInfo3");
            // Tags are shown only while the first info page is about to be visible again.
            ShowTags(wus, m_showPackages[index], info1.activeSelf);
            
            if (!info1.activeSelf)
            {
                info1.SetActive(true);
                // FadeIn restarts the page's TweenAlpha, so every toggle animates again.
                info1.GetComponent<TweenAlpha>().FadeIn();
                if (!IsPackageMultiRes(m_showPackages[index]))
                {
                    info2.SetActive(false);
                }
                else
                {
                    info3.SetActive(false);
                }
            }
            else
            {
                info1.SetActive(false);
                if (!IsPackageMultiRes(m_showPackages[index]))
                {
                    info2.SetActive(true);
                    info2.GetComponent<TweenAlpha>().FadeIn();
                }
                else
                {
                    info3.SetActive(true);
                    info3.GetComponent<TweenAlpha>().FadeIn();
                }
            }
            // The outer grid repositions because the page switch can change a card's size.
            PackagePanelGrid.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    /// <summary>
    /// Runs after ShowCd on month-card rows, so it turns the total label back on over ShowCd's
    /// hidden labels and keeps the countdown off.
    /// </summary>
    private void ShowMonthCardTip(WalnutUiStructure wus, VelbeRio.Table.Tab_Shop package)
    {
        if (package.Class == (int) Category.MonthCard)
        {
            // 总计领取多少钻石
            UILabel cdTotalLabel = wus.GetObj<UILabel>("CdTotal");
            UILabel cdLabel = wus.GetObj<UILabel>("CdCountDown");
            cdTotalLabel.gameObject.SetActive(true);
            cdLabel.gameObject.SetActive(false);
            // Falls back to 50 when the month-card gift row is missing. Otherwise the first gift
            // parameter gives the total shown.
            int totalHc = 50;
            int giftId = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, (int) Global.MonthCardConfig.GIFT);
            VelbeRio.Table.Tab_Gift tab = VelbeRio.Table.TableManager.GetGiftByID(giftId);
            if (tab != null)
            {
                // A gift parameter that is not a number makes int.Parse throw.
                totalHc = int.Parse(tab.GetGiftParbyIndex(0));
            }
            cdTotalLabel.text = string.Format(Global.GetString(22205), totalHc);
        }
    }

    /// <summary>
    /// 折扣、热销信息
    /// </summary>
    /// <param name="wus"></param>
    /// <param name="package"></param>
    private void ShowTags(WalnutUiStructure wus, VelbeRio.Table.Tab_Shop package, bool parentActive = true)
    {
        // Sets the first-charge, discount and special badges and the extra-amount labels on a
        // card. When parentActive is false, all badges are hidden. SwitchPackageMode passes
        // whether the first page was visible before the toggle.
        GameObject FirstChargeObj = wus.GetObj<GameObject>("LabelFirstCharge");
        GameObject offObj = wus.GetObj<GameObject>("LabelOff");
        GameObject hotObj = wus.GetObj<GameObject>("LabelHot");
        GameObject specialObj = wus.GetObj<GameObject>("Special");
        
		bool isFirstCharge = false;
        bool isOff = false;
        bool isHot = false;
		int hcFirstChargeExtraNum = 0;
        int hcOffExtraNum = 0;
        
		// The first-charge badge is only for HC-class rows while the firstCharge flag is false.
		// Month cards never get it.
		isFirstCharge = !LobbyNetworkManager.playerMisc.firstCharge && package.Class == (int)(Category.HardCurrency);
        if (!isFirstCharge && package.Class == (int)(Category.HardCurrency))
        {
            CheckHcOffActivity(ref isOff, ref hcOffExtraNum, package);
        }
        // Only non-HC, non-month-card packages made purely of resources can get the
        // resource-discount badge.
        if (package.Class != (int)(Category.HardCurrency) &&
            package.Class != (int)(Category.MonthCard) &&
            IsPackageOnlyContainsRes(package))
        {
            CheckResOffActivity(ref isOff);
        }
        
        // Badges are set before the priority check below, which reads them back through
        // activeInHierarchy.
        FirstChargeObj.SetActive(parentActive ? isFirstCharge : false);

        offObj.SetActive(parentActive ? isOff : false);

        hotObj.SetActive(parentActive ? isHot : false);

        // activeInHierarchy is false when parentActive hid the badges. If the parent object is
        // inactive, nothing further is hidden.
        if (FirstChargeObj.activeInHierarchy)
        {
            offObj.SetActive(false);
            hotObj.SetActive(false);
        }
        else if (offObj.activeInHierarchy)
        {
            hotObj.SetActive(false);
        }

        specialObj.SetActive(parentActive ? isOff || isHot || isFirstCharge : false);

        UILabel extraLabel = wus.GetObj<UILabel>("LabelExtra");
        UILabel extraDoubleLabel = wus.GetObj<UILabel>("LabelExtraDouble");
		// With a first-charge bonus the double-bonus label wins. The plain extra label with the
		// activity amount shows only when there is no first-charge bonus.
		hcFirstChargeExtraNum = isFirstCharge ? Global.GetGameConfigInt(Global.GameConfigType.FirstCharge_S1_Default, package.ID - 2) : 0;

        extraLabel.gameObject.SetActive(false);
        extraDoubleLabel.gameObject.SetActive(false);
        if (hcFirstChargeExtraNum > 0)
        {
            extraDoubleLabel.gameObject.SetActive(true);
        }
        else if (hcOffExtraNum > 0)
        {
            extraLabel.gameObject.SetActive(true);
            extraLabel.text = string.Format(Global.GetString(4815),hcOffExtraNum);
        }
    }

    /// <summary>
    /// Static, so other screens can ask the same question. Both outputs are reset first, so values
    /// a caller passes in never leak through. isOff means a valid HcBuy activity exists right now.
    /// </summary>
    public static void CheckHcOffActivity(ref bool isOff, ref int extraNum, VelbeRio.Table.Tab_Shop package)
    {
        isOff = false;
        extraNum = 0;

        ServerActivity hcOffActivity = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.HcBuy);
        if (hcOffActivity != null)
        {
            isOff = true;
            // When package is null, only the "off" flag is reported, and extraNum stays 0.
            if (package != null)
            {
                VelbeRio.Table.Tab_Activity tabActivity = VelbeRio.Table.TableManager.GetActivityByID(hcOffActivity.tableId);
                if (tabActivity != null)
                {
                    // The first activity parameter is parsed with the invariant culture, so a '.'
                    // decimal point works whatever the device locale. A value that is not a number
                    // throws.
                    float offValue = float.Parse(tabActivity.GetActivityParbyIndex(0), CultureInfo.InvariantCulture);
                    int num = GlobalFunction.GetShopPackageNum(package);
                    // The extra amount is the package amount times the activity percentage,
                    // rounded up. Example: 105 × 15 / 100 = 15.75, so the bonus is 16.
                    extraNum = Mathf.CeilToInt(num * offValue / 100f);
                }
            }
        }
    }

    /// <summary>
    /// Sets isOff when an HcExchange activity is valid. No amount is computed, and callers show
    /// only the badge.
    /// </summary>
    public static void CheckResOffActivity(ref bool isOff)
    {
        isOff = false;
        ServerActivity resOffActivity = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.HcExchange);
        if (resOffActivity != null)
        {
            isOff = true;
        }
    }

    /// <summary>
    /// A shield package on cooldown shows the countdown label, which UpdateCd fills each frame.
    /// Otherwise the card shows the shield's total time. Other classes hide both labels.
    /// </summary>
    private void ShowCd(WalnutUiStructure wus, VelbeRio.Table.Tab_Shop package)
    {
        UILabel cdTotalLabel = wus.GetObj<UILabel>("CdTotal");
        UILabel cdLabel = wus.GetObj<UILabel>("CdCountDown");
        if (package.Class == (int)Category.Shield)
        {
            if (LobbyNetworkManager.playerMisc.GetShopIdCdTime(package.ID) > 0)
            {
                cdTotalLabel.gameObject.SetActive(false);
                cdLabel.gameObject.SetActive(true);
                
            }
            else
            {
                cdTotalLabel.gameObject.SetActive(true);
                cdLabel.gameObject.SetActive(false);
                int shieldTime = GlobalFunction.GetShopPackageNum(package);
                // The shield amount is read as hours. It is shown as whole days once it reaches 24
                // hours, so the leftover hours are dropped. Example: 36 hours shows as 1 day.
                int shieldTimeDay = shieldTime / 24;
                int shieldTimeHour = shieldTime % 24;
                // Day and hour units come from the same strings UpdateCd uses for its countdowns.
                string shieldTimeStr = shieldTimeDay > 0 ? "" + shieldTimeDay + Global.GetString(400) : "" + shieldTimeHour + Global.GetString(397); 
                cdTotalLabel.text = string.Format(Global.GetString(4816), shieldTimeStr);
            }
        }
        else
        {
            cdTotalLabel.gameObject.SetActive(false);
            cdLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame but touches only cards whose countdown label is active, so finished timers
    /// cost nothing more.
    /// </summary>
    private void UpdateCd()
    {
        #region 护盾礼包cd
        if (currentCategory == Category.Shield)
        {
            for (int i = 0; i < m_showPackages.Count; i++)
            {
                if (m_showPackages[i].Class == (int)Category.Shield)
                {
                    // m_packageItems[i] is the card built for m_showPackages[i].
                    WalnutUiStructure wus = m_packageItems[i].GetComponent<WalnutUiStructure>();
                    UILabel cdTotalLabel = wus.GetObj<UILabel>("CdTotal");
                    UILabel cdLabel = wus.GetObj<UILabel>("CdCountDown");
                    if (cdLabel.gameObject.activeInHierarchy)
                    {
                        int cd = LobbyNetworkManager.playerMisc.GetShopIdCdTime(m_showPackages[i].ID);
                        if (cd > 0)
                        {
                            string timeStr = string.Empty;
                            // The remaining seconds are split into days, hours, minutes and
                            // seconds. Zero parts are left out. Example: 3725 seconds shows as 1
                            // hour, 2 minutes, 5 seconds.
                            int day = cd / document.ONE_DAY_TIME;
                            if (day > 0)
                            {
                                timeStr += day + Global.GetString(400);
                            }
                            int hour = cd % document.ONE_DAY_TIME / document.ONE_HOUR_TIME;
                            if (hour > 0)
                            {
                                timeStr += hour + Global.GetString(397);
                            }
                            int min = cd % document.ONE_DAY_TIME % document.ONE_HOUR_TIME / document.ONE_MINUTE_TIME;
                            if (min > 0)
                            {
                                timeStr += min + Global.GetString(398);
                            }
                            int sec = cd % document.ONE_DAY_TIME % document.ONE_HOUR_TIME % document.ONE_MINUTE_TIME;
                            if (sec > 0)
                            {
                                timeStr += sec + Global.GetString(399);
                            }

                            cdLabel.text = string.Format(Global.GetString(4816), timeStr);
                        }
                        else
                        {
                            // When the cooldown ends, the total label and the buy button are
                            // restored without a full panel refresh.
                            cdTotalLabel.gameObject.SetActive(true);
                            cdLabel.gameObject.SetActive(false);
                            wus.GetObj<UIButtonMessage>("ButtonBuy").gameObject.SetActive(true);
                        }

                    }
                }
            }
        }
        #endregion
        #region 礼包tag cd
        // Gift countdowns run only while the Award panel is current and a gift list has been
        // loaded.
        if (currentCategory == Category.Award && m_giftList != null)
        {
            for (int i = 0; i < m_giftList.Count; i++)
            {
                if (m_giftList[i].id == PlayerGiftPackage.CodeId || m_giftList[i].id == PlayerGiftPackage.SlogenId)
                {
                    // Code and slogan entries have no countdown label. Once their effect time
                    // passes, the panel is rebuilt so they drop out of the gift list.
                    int timeStr = (int)(m_giftList[i].effectTime - Global.GetCurServerTime());
                    if (timeStr <= 0)
                    {
                        // RefeshPackagePanel does not reposition, so rebuilding the panel from
                        // inside this loop leaves the scroll position as it is.
                        RefeshPackagePanel();
                    }
                    continue;
                }

                // This assumes m_packageItems[i] is the card built for m_giftList[i].
                // RefreshPackagePanelAward fills them in the same order.
                WalnutUiStructure wus = m_packageItems[i].GetComponent<WalnutUiStructure>();
                UILabel cdLabel = wus.GetObj<UILabel>("CdCountDown");
                if (cdLabel.gameObject.activeInHierarchy)
                {
                    int cd = (int)(m_giftList[i].effectTime - Global.GetCurServerTime());
                    if (cd > 0)
                    {
                        string timeStr = string.Empty;
                        int day = cd / document.ONE_DAY_TIME;
                        if (day > 0)
                        {
                            timeStr += day + Global.GetString(400);
                        }
                        int hour = cd % document.ONE_DAY_TIME / document.ONE_HOUR_TIME;
                        if (hour > 0)
                        {
                            timeStr += hour + Global.GetString(397);
                        }
                        int min = cd % document.ONE_DAY_TIME % document.ONE_HOUR_TIME / document.ONE_MINUTE_TIME;
                        if (min > 0)
                        {
                            timeStr += min + Global.GetString(398);
                        }
                        int sec = cd % document.ONE_DAY_TIME % document.ONE_HOUR_TIME % document.ONE_MINUTE_TIME;
                        if (sec > 0)
                        {
                            timeStr += sec + Global.GetString(399);
                        }

                        cdLabel.text = string.Format(Global.GetString(4818), timeStr);

                    }
                    else
                    {
                        cdLabel.gameObject.SetActive(false);
                        // The label is hidden before the refresh, so an expired gift does not
                        // trigger another refresh on the next frame.
                        RefeshPackagePanel();
                    }
                }

            }
        }
        #endregion

    }

    /// <summary>
    /// Button target for gift cards, which opens the claim dialog for the gift ID.
    /// </summary>
    private void TryGainAwardGift(string _param)
    {
        ShowDialogGift(_param);
    }

    /// <summary>
    /// Reads the package ID from the record's first field. Award rows are claimed at once. HC and
    /// month-card rows log a click and open the in-app warning, whose callback is
    /// BuyHCInAppPackage. Other priced rows may be redirected to the HC shop, and otherwise open
    /// the shop warning with the full record and BuyPackage as the callback.
    /// </summary>
    private void TryBuyPackage(string _param)
    {
        bool isShowDialog = true;
        int id = -1;
        string[] ss = _param.Split('|');
        // A first field that is not a number makes the whole call do nothing.
        if (int.TryParse(ss[0], out id))
        {
            VelbeRio.Table.Tab_Shop package = VelbeRio.Table.TableManager.GetShopByID(id);

            if (package != null)
            {
                if (package.Class == (int)(Category.Award))
                {
                    // Award-class packages are claimed for free straight away, with no
                    // confirmation dialog.
                    NetworkShop.SendFreeShopPackage(id);
                    isShowDialog = false;
                }
                else if (package.Class == (int)(Category.HardCurrency) || package.Class == (int)(Category.MonthCard))//钻石包
                {
                    AnalyticsManager.LogEventClickHc(id);
                }
                //缺钻石是否显示跳转支付界面
                else
                {
                    float cost = GlobalFunction.GetPackagePrice(package);
                    // CheckGotoBuyHC returning true means the player was redirected to buy premium
                    // currency, so the purchase dialog is skipped.
                    if (cost > 0 && GlobalFunction.CheckGotoBuyHC((int)cost))
                    {
                        isShowDialog = false;
                    }
                }
            }
            if (isShowDialog)
            {
				// package is used here without a null check. An ID that passes TryParse but
				// matches no row reaches this line with null.
				if (package.Class == (int)Category.HardCurrency || package.Class == (int)(Category.MonthCard))
                {
                    string packageName = string.Empty;
                    if (package.Class == (int)Category.MonthCard)
                    {
                        int days = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, (int)Global.MonthCardConfig.DAYS);
                        packageName = string.Format(Global.GetString(package.Name), days);
                    }
                    else
                    {
                        packageName = Global.GetString(package.Name);
                    }
                    UIGlobalManager.Active.ShowBuyHCWarning(gameObject, "BuyHCInAppPackage", id.ToString(), packageName);
                }
                else
                {
                    // The dialog title comes from the category being shown, not from the package's
                    // own class.
                    UIGlobalManager.Active.ShowShopWarningDialog(Global.GetString(CategoryLabelId[(int)currentCategory]), Global.GetString(package.Name), Global.GetString(956), gameObject, "BuyPackage", _param, UIGlobalManager.WARNING_TYPE.SHOP);
                }
            }
        }
    }

    /// <summary>
    /// Sends the buy request. int.Parse throws unless the argument is a plain number.
    /// </summary>
    private void BuyPackage(string packageId)
    {
        NetworkShop.SendBuyShopPackage(int.Parse(packageId));
    }

    void HandleNaverDisable()
    {
        PurchaseManager.Active.HandleNaverDisable();
    }
    
    /// <summary>
    /// Shows the same alert whatever package was tapped.
    /// </summary>
    void TryBuyHCDisable(string packageId)
    {
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4876));
    }

    /// <summary>
    /// The shop ID is cast to an in-app package value, the same mapping RefreshPackagePanel uses
    /// for the price label.
    /// </summary>
    void BuyHCInAppPackage(string packageId)
    {
        int id = int.Parse(packageId);
        PurchaseManager.Active.BuyInAppPackage((PurchaseManager.InAppPackage)id);
    }

    /// <summary>
    /// Shows the purchase result page. On success the count label is set from num, and on failure
    /// the reason text is shown.
    /// </summary>
    public void ShowDialog(bool success, int num = 0, string failreason="")
    {
        // A failed purchase with an empty reason keeps the previous failure text on the label.
        Debug.Log("ShowDialog:"+success);
        NGUITools.SetActive(Dialog, true);
        DialogHcBuy.SetActive(true);
        DialogGift.SetActive(false);
        DialogMyCard.SetActive(false);
		if (success)
        {
            DialogSuccess.SetActive(true);
            DialogFailure.SetActive(false);
            DialogSuccessNumberLabel.text = "x " + num;
        }
        else
        {
            DialogSuccess.SetActive(false);
            DialogFailure.SetActive(true);
            if (!string.IsNullOrEmpty(failreason))
            {
                DialogFailNumberLabel.text = failreason;
            }
        }
    }

    /// <summary>
    /// Hides the whole dialog and, when the promote screen is open, its dialog too.
    /// </summary>
    public void CloseDialog()
    {
        Dialog.SetActive(false);

        // 取消跳转支付界面钻石不够弹框提示
        if (UiHardCurrencyPromote.Active)
            UiHardCurrencyPromote.Active.Dialog.SetActive(false);
    }

    /// <summary>
    /// Each call resets the code input to its placeholder and shows only the first input page.
    /// </summary>
    public void ShowDialogExCode(string param)
    {
        NGUITools.SetActive(Dialog, true);
        DialogHcBuy.SetActive(false);
        DialogGift.SetActive(true);
        DialogMyCard.SetActive(false);
        WalnutUiStructure wusGrid = DialogGift.GetComponent<WalnutUiStructure>();
        if (wusGrid != null)
        {
            // OnChlickExCode compares against this same placeholder to detect that nothing was
            // typed.
            CodeExInput.text = Global.GetString(4821);

            GameObject inputObj1 = wusGrid.GetObj<GameObject>("Input1");
            GameObject inputObj2 = wusGrid.GetObj<GameObject>("Input2");
            GameObject reward = wusGrid.GetObj<GameObject>("Reward");

            inputObj1.SetActive(true);
            inputObj2.SetActive(false);
            reward.SetActive(false);
        }
    }

    /// <summary>
    /// Same setup as the exchange-code dialog, but with the slogan placeholder and the second input
    /// page.
    /// </summary>
    public void ShowDialogExSlogen(string param)
    {
        NGUITools.SetActive(Dialog, true);
        DialogHcBuy.SetActive(false);
        DialogGift.SetActive(true);
        DialogMyCard.SetActive(false);
        WalnutUiStructure wusGrid = DialogGift.GetComponent<WalnutUiStructure>();
        if (wusGrid != null)
        {

            SlogenExInput.text = Global.GetString(4822);
            GameObject inputObj1 = wusGrid.GetObj<GameObject>("Input1");
            GameObject inputObj2 = wusGrid.GetObj<GameObject>("Input2");
            GameObject reward = wusGrid.GetObj<GameObject>("Reward");

            inputObj1.SetActive(false);
            inputObj2.SetActive(true);
            reward.SetActive(false);
        }
    }

    /// <summary>
    /// An unknown gift ID does nothing. Otherwise the Reward page is filled with the gift's title,
    /// description and one slot per gift entry, and the confirm button gets the gift ID.
    /// </summary>
    public void ShowDialogGift(string id)
    {
        GiftPackage gift = LobbyNetworkManager.playerGiftPackage.FindGiftWithId(id);
        if (gift != null)
        {
            NGUITools.SetActive(Dialog, true);
            DialogHcBuy.SetActive(false);
            DialogGift.SetActive(true);
            DialogMyCard.SetActive(false);
            WalnutUiStructure wuiGift = DialogGift.GetComponent<WalnutUiStructure>();
            if (wuiGift != null)
            {
                GameObject inputObj1 = wuiGift.GetObj<GameObject>("Input1");
                GameObject inputObj2 = wuiGift.GetObj<GameObject>("Input2");
                GameObject reward = wuiGift.GetObj<GameObject>("Reward");
                inputObj1.SetActive(false);
                inputObj2.SetActive(false);
                reward.SetActive(true);

                WalnutUiStructure wuiReward = reward.GetComponent<WalnutUiStructure>();
                UILabel rewardTitle = wuiReward.GetObj<UILabel>("title");
                UILabel rewardDesc = wuiReward.GetObj<UILabel>("desc");
                UIGrid rewardGridLayout = wuiReward.GetObj<UIGrid>("grid");


                UIButtonMessage btnConfirm = wuiReward.GetObj<UIButtonMessage>("btnConfirm");
                // The confirm button carries the gift ID, so OnConfirmGainGift can claim the right
                // gift.
                btnConfirm.strParam = gift.id;


                GameObject rewardItem = wuiReward.GetObj<GameObject>("item");

                GameObject rewardGrid = rewardGridLayout.gameObject;

                rewardTitle.text = gift.title;
                rewardDesc.text = gift.desc;

                // Every slot is hidden first, so slots left from an earlier, larger gift stay out
                // of view.
                for (int rewardIndex = 0; rewardIndex < rewardGrid.transform.childCount; rewardIndex++)
                {
                    rewardGrid.transform.GetChild(rewardIndex).gameObject.SetActive(false);
                }
                // Entries whose gift row is missing stay hidden but still use up their slot index.
                for (int i = 0; i < gift.giftList.Count; i++)
                {
                    GameObject rewardItemObj = null;
                    // Reward slots are reused by index and new ones are cloned only when needed.
                    // Slots left over from a larger gift stay hidden by the loop above.
                    if (i < rewardGrid.transform.childCount)
                    {
                        rewardItemObj = rewardGrid.transform.GetChild(i).gameObject;
                    }
                    else
                    {
                        rewardItemObj = NGUITools.AddChild(rewardGrid, rewardItem, false);
                    }
                    rewardItemObj.name = string.Format("{0}_{1:D3}", rewardGrid.name, i);

                    UIButtonMessage btnMsg = rewardItemObj.GetComponent<UIButtonMessage>();
                    btnMsg.functionName = "OnSelectGiftItem";

                    UILabel num = rewardItemObj.GetComponent<WalnutUiStructure>().GetObj<UILabel>("num");
                    UISprite icon = rewardItemObj.GetComponent<WalnutUiStructure>().GetObj<UISprite>("icon");
                    UISprite frame = rewardItemObj.GetComponent<WalnutUiStructure>().GetObj<UISprite>("frame");

                    VelbeRio.Table.Tab_Gift itemTab = VelbeRio.Table.TableManager.GetGiftByID(gift.giftList[i]);
                    if (itemTab != null)
                    {
                        switch (itemTab.GiftType)
                        {
                            // Fixed amount of a resource, shown as it is stored.
                            case (int)Global.GiftType.ResAbs:
                                {
                                    int resType = int.Parse(itemTab.GetGiftParbyIndex((int)Global.GiftResInfo.RESTYPE));
                                    int resValue = int.Parse(itemTab.GetGiftParbyIndex((int)Global.GiftGoodsInfo.RESCOUNT));
                                    int resIcon = VelbeRio.Table.TableManager.GetResourcesSettingByID(resType).BonusIcon;
                                    int resName = VelbeRio.Table.TableManager.GetResourcesSettingByID(resType).Name;

                                    num.text = "" + resValue;
                                    GlobalFunction.ChangeSpriteAtlas(icon, resIcon);
                                    frame.color = UIEquipment.GetEquipColorByRank(1);

                                    // strParam holds the slot name and the display name.
                                    // OnSelectGiftItem finds the slot again by that name.
                                    btnMsg.strParam = rewardItemObj.name + "|" + Global.GetString(resName);
                                }
                                break;
                            case (int)Global.GiftType.ResFloat:
                                {
                                    int resType = int.Parse(itemTab.GetGiftParbyIndex((int)Global.GiftResInfo.RESTYPE));
                                    // The building-resource reward is stored as a percentage of
                                    // the cap at the levels recorded in the gift. Example: a value
                                    // of 25 with a cap of 8000 shows 2000.
                                    float resValue = (float.Parse(itemTab.GetGiftParbyIndex((int)Global.GiftGoodsInfo.RESCOUNT), CultureInfo.InvariantCulture) / 100);
                                    int resIcon = VelbeRio.Table.TableManager.GetResourcesSettingByID(resType).BonusIcon;
                                    int resName = VelbeRio.Table.TableManager.GetResourcesSettingByID(resType).Name;

                                    // The cap uses the lord, city and barrack levels stored in the
                                    // gift, not the player's current levels.
                                    int maxNum = GlobalFunction.GetResMaxNum((PlayerRes.RES_TYPE)resType, gift.lordLevel, gift.cityLevel, gift.barrackLevel);
                                    num.text = "" + (int)(maxNum * resValue);
                                    GlobalFunction.ChangeSpriteAtlas(icon, resIcon);
                                    frame.color = UIEquipment.GetEquipColorByRank(1);

                                    btnMsg.strParam = rewardItemObj.name + "|" + Global.GetString(resName);
                                }
                                break;
                            // HC entries use fixed icon and name IDs, and their amount is the
                            // first gift parameter.
                            case (int)Global.GiftType.Hc:
                                {
                                    int resValue = int.Parse(itemTab.GetGiftParbyIndex(0));
                                    int resIcon = 3202;
                                    int resName = 4801;

                                    num.text = "" + resValue;
                                    GlobalFunction.ChangeSpriteAtlas(icon, resIcon);
                                    frame.color = UIEquipment.GetEquipColorByRank(1);

                                    btnMsg.strParam = rewardItemObj.name + "|" + Global.GetString(resName);
                                }
                                break;
                            // Command-point entries always show an amount of 1 with fixed icon and
                            // name IDs.
                            case (int)Global.GiftType.CommandPoint:
                                {
                                    int resValue = 1;
                                    int resIcon = 3210;
                                    int resName = 22151;

                                    num.text = "" + resValue;
                                    GlobalFunction.ChangeSpriteAtlas(icon, resIcon);
                                    frame.color = UIEquipment.GetEquipColorByRank(1);

                                    btnMsg.strParam = rewardItemObj.name + "|" + Global.GetString(resName);
                                }
                                break;
                            // When the item row is missing, or its rank is 0, the default icon ID
                            // and rank 1 are kept.
                            case (int)Global.GiftType.Item:
                                {
                                    int itemId = int.Parse(itemTab.GetGiftParbyIndex((int)Global.GiftGoodsInfo.RESTYPE));
                                    int itemNum = int.Parse(itemTab.GetGiftParbyIndex((int)Global.GiftGoodsInfo.RESCOUNT));

                                    int resIcon = 600;
                                    int resName = 0;
                                    int rank = 1;
                                    VelbeRio.Table.Tab_Item tabItem = VelbeRio.Table.TableManager.GetItemByID(itemId);
                                    if (tabItem != null)
                                    {
                                        resIcon = tabItem.HaveIcon;
                                        resName = tabItem.Name;
                                        if (tabItem.Rank > 0)
                                        {
                                            rank = tabItem.Rank;
                                        }
                                    }

                                    num.text = "" + itemNum;
                                    GlobalFunction.ChangeSpriteAtlas(icon, resIcon);
                                    frame.color = UIEquipment.GetEquipColorByRank(rank);

                                    btnMsg.strParam = rewardItemObj.name + "|" + Global.GetString(resName);
                                }
                                break;
                            // Equipment parameters give the name, icon and rarity. The extra
                            // rarity field is what PlayEquipAnimation later uses to tell equipment
                            // slots apart.
                            case (int)Global.GiftType.EquipItem:
                                {
                                    int resName = int.Parse(itemTab.GetGiftParbyIndex(2));
                                    int resIcon = int.Parse(itemTab.GetGiftParbyIndex(1));
                                    int rarity = int.Parse(itemTab.GetGiftParbyIndex(3));

                                    num.text = "";
                                    GlobalFunction.ChangeSpriteAtlas(icon, resIcon);
                                    frame.color = UIEquipment.GetEquipColorByRank(rarity);

                                    btnMsg.strParam = rewardItemObj.name + "|" + Global.GetString(resName) + "|" + rarity;
                                }
                                break;
                        }

                        // Only slots with a resolved gift row are shown.
                        rewardItemObj.SetActive(true);
                    }
                }
                // The reward grid repositions once all slots are set.
                rewardGridLayout.repositionNow = true;
            }
        }
    }
    /// <summary>
    /// Set by GetEquipItems when the server returns equipment. The next confirm then only closes
    /// the dialog and clears the flag.
    /// </summary>
    bool forceCloseDialogGift = false;
    /// <summary>
    /// Shows an item bubble with the title above the slot found by name. Slot names come from
    /// ShowDialogGift and carry the slot index, so each is unique within the grid.
    /// </summary>
    public void OnSelectGiftItem(string param)
    {
        string[] strArr = param.Split(new char[] { '|' });
        string rewardItemObjName = strArr[0];
        string title = strArr[1];

        WalnutUiStructure wusGift = DialogGift.GetComponent<WalnutUiStructure>();
        if (wusGift != null)
        {
            GameObject reward = wusGift.GetObj<GameObject>("Reward");
            WalnutUiStructure wusReward = reward.GetComponent<WalnutUiStructure>();
            UIGrid rewardGridLayout = wusReward.GetObj<UIGrid>("grid");
            GameObject rewardGrid = rewardGridLayout.gameObject;
            GameObject rewardItemObj = rewardGrid.transform.Find(rewardItemObjName).gameObject;
            UiItemBubbleManager.CreateItemBubble(rewardItemObj, title, false, true, new Vector3(0, 0.1f, 0));
        }
    }
    /// <summary>
    /// Hides the dialog and all three of its pages.
    /// </summary>
    public void CloseDialogGift()
    {
        NGUITools.SetActive(Dialog, false);
        DialogHcBuy.SetActive(false);
        DialogGift.SetActive(false);
        DialogMyCard.SetActive(false);
    }

    /// <summary>
    /// Button target for the gift dialog's close button.
    /// </summary>
    public void OnCloseGainGift(string param)
    {
        CloseDialogGift();
    }

    /// <summary>
    /// When the gift is found and CheckIsNaverGift is false, the claim is sent and a waiting
    /// overlay stays up until the gain-result message. Otherwise nothing is sent.
    /// </summary>
    public void OnConfirmGainGift(string id)
    {
        if (forceCloseDialogGift)
        {
            forceCloseDialogGift = false;
            CloseDialogGift();
        }
        else
        {
            GiftPackage gift = LobbyNetworkManager.playerGiftPackage.FindGiftWithId(id);
            if (gift != null)
            {
                if (!LobbyNetworkManager.playerGiftPackage.CheckIsNaverGift(id))
                {
                    NetworkGift.SendGainGiftWithId(id);
                    UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
                    UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Gift_Gain_Result);
                }
            }

            // The gift dialog stays open for gifts that contain equipment, so the reveal animation
            // can play after the server replies. That reply sets forceCloseDialogGift, and the
            // next confirm then only closes the dialog.
            if (!HasEquipItems(gift))
                CloseDialogGift();
        }
    }

    /// <summary>
    /// Returns false for a null gift, and stops at the first EquipItem entry.
    /// </summary>
    bool HasEquipItems(GiftPackage gift)
    {
        bool hasEquip = false;
        if (gift != null)
        {
            for (int i = 0; i < gift.giftList.Count; i++)
            {
                VelbeRio.Table.Tab_Gift itemTab = VelbeRio.Table.TableManager.GetGiftByID(gift.giftList[i]);
                if (itemTab != null)
                {
                    if ((int)Global.GiftType.EquipItem == itemTab.GiftType)
                    {
                        hasEquip = true;
                        break;
                    }
                }
            }
        }
        return hasEquip;
    }

    /// <summary>
    /// Equipment from the latest gain reply, in server order. PlayEquipAnimation and ShowEquipTip
    /// index it.
    /// </summary>
    List<EquipItem> m_equipItems = new List<EquipItem>();
    /// <summary>
    /// Takes the server's array of gained equipment. A null or empty array clears the list and
    /// starts no animation.
    /// </summary>
    public void GetEquipItems(ISFSArray gainEquipList)
    {
        m_equipItems.Clear();
        if(gainEquipList!=null)
        {
            int count = gainEquipList.Size();
            for (int i = 0; i < count; i++)
            {
                EquipItem item = new EquipItem();
                item.FromSFSObject(gainEquipList.GetSFSObject(i));
                m_equipItems.Add(item);
            }
        }

        if (m_equipItems.Count > 0)
        {
            // Set before the animation starts, so that pressing confirm on the reward dialog
            // closes it and does not send the claim again.
            forceCloseDialogGift = true;
            StartCoroutine(PlayEquipAnimation());
        }
    }

    /// <summary>
    /// Makes two passes over the reward slots. The first starts the effect and scale animation on
    /// each equipment slot. The second, after a wait, swaps each equipment icon to the real item
    /// and points its button at ShowEquipTip.
    /// </summary>
    IEnumerator PlayEquipAnimation()
    {
        WalnutUiStructure wusGift = DialogGift.GetComponent<WalnutUiStructure>();
        GameObject reward = wusGift.GetObj<GameObject>("Reward");
        WalnutUiStructure wusReward = reward.GetComponent<WalnutUiStructure>();
        UIGrid rewardGridLayout = wusReward.GetObj<UIGrid>("grid");
        GameObject rewardGrid = rewardGridLayout.gameObject;
        float animTime = 0;
        // The child count is taken once, so both passes walk the same slots.
        int cacheCount = rewardGrid.transform.childCount;
        //物品依次弹出
        for (int i = 0; i < cacheCount; i++)
        {
            Transform rewardItemTrans = rewardGrid.transform.GetChild(i);
            if (rewardItemTrans.gameObject.activeInHierarchy)
            {
                UIButtonMessage btnMsg = rewardItemTrans.gameObject.GetComponent<UIButtonMessage>();
                string[] param = btnMsg.strParam.Split(new char[] { '|' });
                // Only equipment entries have three "|" fields in strParam, because ShowDialogGift
                // adds the rarity to those alone. That field count is how the animation finds
                // them.
                if (param.Length == 3)
                {
                    rewardItemTrans.FindChild("Effect").gameObject.SetActive(true);
                    rewardItemTrans.FindChild("Effect/dailybonus_transform").particleSystem.Play();
                    ActiveAnimation.Play(rewardItemTrans.animation, "Item_Scale");
                    // Each equipment slot overwrites animTime, so the wait uses the last slot's
                    // clip length.
                    animTime = rewardItemTrans.animation.GetClip("Item_Scale").length;
                }
            }
        }

        // Waits half the length of the last scale clip, so the icons are swapped mid-animation. If
        // no equipment entry is found, animTime is 0 and the swap happens at once.
        yield return new WaitForSeconds(animTime / 2);
        //装备替换图片
        int equipIndex = 0;
        for (int i = 0; i < cacheCount; i++)
        {
            Transform rewardItemTrans = rewardGrid.transform.GetChild(i);
            if (rewardItemTrans.gameObject.activeInHierarchy)
            {
                WalnutUiStructure wusRewardItem = rewardItemTrans.gameObject.GetComponent<WalnutUiStructure>();
                UISprite icon = wusRewardItem.GetObj<UISprite>("icon");
                UIButtonMessage btnMsg = rewardItemTrans.gameObject.GetComponent<UIButtonMessage>();
                string[] param = btnMsg.strParam.Split(new char[] { '|' });
                if (param.Length == 3)
                {
                    // Equipment entries are matched to server items in grid order. This assumes
                    // the server list follows the gift's equipment order and is at least as long.
                    VelbeRio.Table.Tab_Item itemTab = VelbeRio.Table.TableManager.GetItemByID(m_equipItems[equipIndex].id);
                    if (itemTab != null)
                    {
                        GlobalFunction.ChangeSpriteAtlas(icon, itemTab.HaveIcon);
                    }

                    btnMsg.functionName = "ShowEquipTip";
                    // After the reveal, the item's strParam becomes an index into m_equipItems,
                    // and ShowEquipTip bounds-checks that index.
                    btnMsg.strParam = "" + equipIndex;
                    equipIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing for a parameter that is not a number, an index past the list, or a missing tip
    /// screen.
    /// </summary>
    private void ShowEquipTip(string param)
    {
        int index = 0;
        if (int.TryParse(param, out index))
        {
            if (UIEquipTips.Active != null && index < m_equipItems.Count)
                UIEquipTips.Active.ShowEquip(m_equipItems[index]);
        }
    }

    /// <summary>
    /// Sends whatever the input holds, then closes the whole dialog without waiting for the
    /// server's reply.
    /// </summary>
    public void OnChlickExCode()
    {
        string str = CodeExInput.text;
        // The input label still holds its placeholder text, so nothing has been typed. An alert is
        // shown and no request is sent.
        if (str == Global.GetString(4821))
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4842), GameConst.Color_Red_Negative);
            return;
        }
        NetworkGift.SendGainExchangeCode(str);
        CloseDialog();
    }

    /// <summary>
    /// Same flow as the exchange code, but with the slogan input, its placeholder and the slogan
    /// request.
    /// </summary>
    public void OnChlickSlogGenCode()
    {
        string str = SlogenExInput.text;
        // Same placeholder check as for the exchange code, using the slogan prompt string.
        if (str == Global.GetString(4822))
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(4843), GameConst.Color_Red_Negative);
            return;
        }
        NetworkGift.SendGainSlogenCode(str);
        CloseDialog();
    }
}
