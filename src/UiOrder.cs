/*
 * Drives a two-tab order panel built from player command-slot data. The order tab shows one row
 * per command slot: waiting, in progress, buyable, or locked. It also has a popup listing finished
 * orders. The territory tab lists upgradable footholds and shows each one's upgrade state. Refresh
 * methods rebuild pooled row objects from `LobbyNetworkManager` data, and `Update` rewrites
 * progress bars, remaining time and finish cost on live rows every frame. Row buttons carry
 * `strParam` strings, such as pipe-joined slot keys or a foothold id, back into handlers like
 * `FinishOrder` and `StartBuildingUpgrade`. Finished orders shown in the popup are consumed, and
 * their `param1` values are kept until `OnClose` dismisses the matching footholds' upgrade models.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;
using static DataTables;

/// <summary>
/// Component for the order panel. Its static `Active` points at the instance that woke most
/// recently.
/// </summary>
public class UiOrder : UIControl
{
    public GameObject Tabs;
    public UICheckbox TabOrder;
    public UICheckbox TabTerritory;
    /// <summary>
    /// Root of the order tab. `ShowTabs` compares its argument against this object and `Territory`
    /// to decide which tab to show.
    /// </summary>
    public GameObject Order;
    public UIGrid OrderInfoGrid;
    public GameObject OrderInfoReminder;
    public UILabel OrderInfoReminderLabel;
    public GameObject OrderInfoButtons;
    public GameObject OrderInfoButtonEnable;
    public UILabel OrderInfoButtonEnableLabel;
    public GameObject OrderInfoButtonDisable;
    public GameObject OrderSelect;
    public UIGrid OrderListGrid;
    /// <summary>
    /// Template row for the order list. It is switched on only while `RefreshOrderList` clones it,
    /// then switched off again.
    /// </summary>
    public GameObject OrderListItem;
    public GameObject OrderFinishedOrder;
    public UIGrid OrderFinishedOrderGrid;
    public GameObject OrderFinishedOrderItem;
    public GameObject Territory;
    public UIGrid TerritoryGrid;
    public GameObject TerritoryItem;

    /// <summary>
    /// Pooled order rows, reused across refreshes. Row i always stands for command slot index i,
    /// and `UpdateOrderList` relies on that mapping.
    /// </summary>
    private List<GameObject> OrderListRuntimeItems = new List<GameObject>();
    private List<GameObject> OrderFinishedOrderRuntimeItems = new List<GameObject>();
    /// <summary>
    /// `param1` values of finished orders shown in the popup. `OnClose` matches them against each
    /// foothold's `data.m_id`.
    /// </summary>
    private List<int> FinishedBuildingOrderIds = new List<int>();

    private List<GameObject> TerritoryRuntimeItems = new List<GameObject>();
    /// <summary>
    /// Maps a slot index to the territory row showing that in-progress upgrade. It is rebuilt on
    /// each `RefreshTerritoryList` and read every frame by `UpdateTerritoryList`.
    /// </summary>
    private Dictionary<int, GameObject> TerritoryRuntimeCommandSlotIds = new Dictionary<int, GameObject>();

    /// <summary>
    /// Assigned in `Awake` so other code can reach the current panel.
    /// </summary>
    public static UiOrder Active = null;

    /// <summary>
    /// Opens on the order tab with `showReminder` false. Any finished orders pending at open are
    /// therefore shown in the popup right away and consumed.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        ShowOrder(false);
    }

    void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// Runs every frame. It only rewrites timers and costs on rows that are already built; it does
    /// not rebuild lists.
    /// </summary>
    void Update()
    {
        UpdateOrderList();
        UpdateTerritoryList();
    }

    /// <summary>
    /// Dismisses upgrade models only for footholds whose finished orders were shown while the panel
    /// was open. The list is then cleared, so a later close does not dismiss them again.
    /// </summary>
    void OnClose()
    {
        if (FinishedBuildingOrderIds.Count > 0) {
            List<ClientFoothold> fhList = SlgGame.Active.FindFhList();
            foreach (ClientFoothold item in fhList) {
                if (FinishedBuildingOrderIds.Contains((int)item.data.m_id)) {
                    item.DismissUpgradeModel();
                }
            }
            FinishedBuildingOrderIds.Clear();
        }

        UIManager.Active.CloseUI(UIInfo.Order, true);
    }

    /// <summary>
    /// `Tabs` is always activated. An object other than `Order` or `Territory` leaves both tab
    /// states untouched.
    /// </summary>
    void ShowTabs(GameObject go)
    {
        Tabs.SetActive(true);

        if (go == Order) {
            TabOrder.isChecked = true;
            TabTerritory.isChecked = false;

            Order.SetActive(true);
            Territory.SetActive(false);
        } else if (go == Territory) {
            TabOrder.isChecked = false;
            TabTerritory.isChecked = true;

            Order.SetActive(false);
            Territory.SetActive(true);
        }
    }

    /// <summary>
    /// Passes true, so pending finished orders are not popped up here; only the reminder badge with
    /// their count appears.
    /// </summary>
    void ShowOrder()
    {
        ShowOrder(true);
    }

    /// <summary>
    /// `showReminder` decides whether pending finished orders stay pending (true) or are opened and
    /// consumed (false). Either way, the order select panel and the finished popup start hidden.
    /// </summary>
    void ShowOrder(bool showReminder)
    {
        ShowTabs(Order);

        // hide order select item
        OrderSelect.SetActive(false);

        // hide finished order
        OrderFinishedOrder.SetActive(false);

        // Example: with 2 finished orders and `showReminder` false, `ShowFinishedOrder` lists and
        // clears them before the info bar is refreshed. With `showReminder` true, the orders
        // remain and the badge shows "2".
        if (GetFinishedOrders().Count > 0) {
            if (showReminder) {
                RefreshOrderInfo();
            } else {
                ShowFinishedOrder();
                RefreshOrderInfo();
            }
        } else {
            RefreshOrderInfo();
        }

        // `RefreshOrderList` calls `RefreshOrderInfo` again itself, so the info bar is current
        // however the branch above went.
        RefreshOrderList();
    }

    /// <summary>
    /// Does nothing while the panel is inactive, so outside callers can request a refresh at any
    /// time. It rebuilds one row per owned slot, plus possibly one extra row for buying or
    /// unlocking.
    /// </summary>
    public void RefreshOrderList()
    {
        if (!this.gameObject.activeInHierarchy) return;

        RefreshOrderInfo();

        // Every pooled row is hidden first. Rows beyond this refresh's count stay hidden, because
        // the loop below only reactivates indices it uses.
        for (int index = 0; index < OrderListRuntimeItems.Count; index++) {
            OrderListRuntimeItems[index].SetActive(false);
        }

        // The template must be active while `NGUITools.AddChild` clones it, so new rows come out
        // active. It is hidden again after the loop.
        OrderListItem.SetActive(true);

        int maxSlots = LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber();
        int maxGameSlots = LobbyNetworkManager.playerPrivilege.GetMaxCommondSoltNumInGameConfig();
        // Slots the player's VIP level still allows buying, minus those already bought beyond
        // `Global.INIT_COMMAND_NUM`. Example: the VIP level allows 3, `INIT_COMMAND_NUM` is 2 and
        // `maxSlots` is 4, so 3 − (4 − 2) = 1 and the extra row offers a purchase.
        int canBuy = LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyCommondSoltNum() - (maxSlots - Global.INIT_COMMAND_NUM);

        // One extra row is added only while the game cap is not reached. Example: `maxSlots` 4 and
        // `maxGameSlots` 6 give 5 rows, where row 4 has no `CommandSlot` and becomes a buy or
        // unlock row. With `maxSlots` equal to the cap, no extra row appears.
        int count = maxSlots < maxGameSlots ? maxSlots + 1 : maxSlots;

        for (int index = 0; index < count; index++) {
            GameObject go = null;
            if (index < OrderListRuntimeItems.Count) {
                go = OrderListRuntimeItems[index];
                go.SetActive(true);
            } else {
                go = NGUITools.AddChild(OrderListGrid.gameObject, OrderListItem);
                OrderListRuntimeItems.Add(go);
            }
            // The zero-padded index (for example 7 becomes "007") keeps row names in index order
            // when compared as text.
            go.name = string.Format("{0}_{1:D3}", OrderListItem.name, index);

            UIButtonMessage btnP = go.GetComponent<UIButtonMessage>();
            // Rows without a slot keep "-1". Rows with a slot get their `slotIndex` below. The
            // click handler parses this value.
            btnP.strParam = "-1";

            // Returns null for the extra row past the owned slots, which sends it to the buy or
            // unlock branch.
            CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(index);

            WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();

            GameObject goWait = wus.GetObj<GameObject>("waiting");
            GameObject goDoing = wus.GetObj<GameObject>("doing");
            GameObject goUnlock = wus.GetObj<GameObject>("unlock");
            GameObject goBuy = wus.GetObj<GameObject>("buy");

            // Pooled rows keep the state of their last use, so all four state objects are reset
            // before exactly one is turned on.
            goWait.SetActive(false);
            goDoing.SetActive(false);
            goUnlock.SetActive(false);
            goBuy.SetActive(false);

            if (cs != null) {
                btnP.strParam = cs.slotIndex.ToString();

                // `isUse` 0 marks an idle slot shown as waiting. Any other value is an order in
                // progress, whose details are filled in by `UpdateDoingOrder`.
                if (cs.isUse == 0) {
                    goWait.SetActive(true);
                } else {
                    goDoing.SetActive(true);

                    UpdateDoingOrder(wus, cs);
                }
            } else if (canBuy > 0) {
                goBuy.SetActive(true);

                UpdateBuyOrder(wus);
            } else {
                goUnlock.SetActive(true);
            }
        }

        OrderListItem.SetActive(false);
        OrderListGrid.repositionNow = true;
    }

    /// <summary>
    /// 订单查看特权
    /// </summary>
    public void OnViewVip()
    {
        UIGlobalManager.Active.GoToVipHCShop();
    }

    /// <summary>
    /// The price comes from the `VIP_Order_Buy` config entry keyed by the current slot count, so it
    /// tracks how many slots are already owned.
    /// </summary>
    int GetBuyOrderCostHc()
    {
        int activedCount = LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber();
        int hc = Global.GetGameConfigInt(Global.GameConfigType.VIP_Order_Buy, activedCount);
        return hc;
    }

    public void UpdateBuyOrder(WalnutUiStructure wus)
    {
        UILabel lblHc = wus.GetObj<UILabel>("buyHcNum");
        lblHc.text = string.Empty + GetBuyOrderCostHc();
    }
    
    /// <summary>
    /// Only when `CheckGotoBuyHC` returns false is the confirmation dialog shown. The dialog gets
    /// this object and the method name `OnBuyCommondSoltConfirm` as its callback.
    /// </summary>
    public void OnBuyCommondSolt()
    {
        int hc = GetBuyOrderCostHc();
        if (!GlobalFunction.CheckGotoBuyHC(hc)) {
            UIGlobalManager.Active.ShowHCBuy(gameObject, "OnBuyCommondSoltConfirm", string.Empty, hc);
        }
    }

    /// <summary>
    /// Recomputes the slot count and price when the player confirms and sends both values with the
    /// purchase request.
    /// </summary>
    public void OnBuyCommondSoltConfirm(string param)
    {
        int activedCount = LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber();
        int hc = Global.GetGameConfigInt(Global.GameConfigType.VIP_Order_Buy, activedCount);

        NetworkShop.SendVipBuyOrder(activedCount, hc);
    }

    /// <summary>
    /// Static, so any caller can fill a row from its own `WalnutUiStructure`. All four target/icon
    /// pairs are hidden, then only the pair matching `cs.type` is shown and filled. The finish
    /// button string depends on the type: "type|id|param1|param2" for buildings, "type|id|0|0" for
    /// troops, and six fields ending in `strParam1` for `EquipRefine`. `FinishOrder` splits these
    /// strings.
    /// </summary>
    static public void UpdateDoingOrder(WalnutUiStructure wus, CommandSlot cs)
    {
        UILabel lbl = wus.GetObj<UILabel>("name");
        lbl.color = GameConst.Color_White_Neutral;

        UILabel finishLabel = wus.GetObj<UILabel>("finish_price_label");

        GameObject bTarget = wus.GetObj<GameObject>("target_object_building");
        GameObject tTarget = wus.GetObj<GameObject>("target_object_trainning");
        GameObject eTarget = wus.GetObj<GameObject>("target_object_equipment");
        GameObject sTarget = wus.GetObj<GameObject>("target_object_treasure");

        GameObject bIcon = wus.GetObj<GameObject>("icon_building");
        GameObject tIcon = wus.GetObj<GameObject>("icon_trainning");
        GameObject eIcon = wus.GetObj<GameObject>("icon_equipment");
        GameObject sIcon = wus.GetObj<GameObject>("icon_treasure");

        bTarget.SetActive(false);
        tTarget.SetActive(false);
        eTarget.SetActive(false);
        sTarget.SetActive(false);

        bIcon.SetActive(false);
        tIcon.SetActive(false);
        eIcon.SetActive(false);
        sIcon.SetActive(false);

        // `Equipment` and `Treasure` slots only switch on their target and icon. Name, cost and
        // finish-button parameter are filled only for the building, troop and refine types.
        if (cs.type == (int)Global.CommandSlotType.BuildLevelUp) {
            bTarget.SetActive(true);
            bIcon.SetActive(true);

            UISprite iconBuilding = wus.GetObj<UISprite>("target_icon_building");
            UILabel levelBuilding = wus.GetObj<UILabel>("target_level_building");

            // The relationship row for `cs.id` gives, through `LevelUp`, the building-base row
            // that supplies the name, level and icon shown.
            Tab_BuildRelationship buildRelationshipInfo = TableManager.GetBuildRelationshipByID(cs.id);
            if (buildRelationshipInfo != null) {
                Tab_BuildingBase buildInfo = TableManager.GetBuildingBaseByID(buildRelationshipInfo.LevelUp);
                if (buildInfo != null) {
                    lbl.text = Global.GetString(buildInfo.Name);
                    // Localized string 201 is prefixed to the level number, for example "<201> 5".
                    levelBuilding.text = Global.GetString(201) + " " + buildInfo.Level;

                    GlobalFunction.ChangeSpriteAtlas(iconBuilding, buildInfo.Icon2D);

                    // The finish cost is computed from the slot's remaining time. It is painted
                    // red when it exceeds the player's current balance from `GetHc()`.
                    int hc = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), Global.CommandSlotType.BuildLevelUp);
                    finishLabel.text = hc.ToString();

                    if (hc > LobbyNetworkManager.playerInfo.GetHc()) {
                        finishLabel.color = GameConst.Color_Red_Negative;
                    } else {
                        finishLabel.color = GameConst.Color_White_Neutral;
                    }

                    UIButtonMessage btnF = wus.GetObj<UIButtonMessage>("finish_button");
                    btnF.strParam = string.Empty + cs.type +
                        "|" + cs.id +
                        "|" + cs.param1 +
                        "|" + cs.param2;
                } else {
                    UnityEngine.Debug.LogError("Building data error!");
                }
            } else {
                UnityEngine.Debug.LogError("Building data error!");
            }
        } else if (cs.type == (int)Global.CommandSlotType.TroopLevelUp) {
            tTarget.SetActive(true);
            tIcon.SetActive(true);

            UISprite iconTroop = wus.GetObj<UISprite>("target_icon_trainning");
            UILabel levelTroop = wus.GetObj<UILabel>("target_level_trainning");

            // Unit attribute row `cs.id + 1` supplies the name, level and portrait shown for a
            // troop slot.
            Tab_UnitAttribute troopInfo = TableManager.GetUnitAttributeByID(cs.id + 1);
            if (troopInfo != null) {
                lbl.text = GlobalFunction.GetMySelfUnitName(troopInfo);
                levelTroop.text = Global.GetString(201) + " " + troopInfo.Level;

                Tab_ActorPrefab ap = TableManager.GetActorPrefabByID(troopInfo.Prefab);
                GlobalFunction.ChangeSpriteAtlas(iconTroop, ap.Portrait);

                int hc = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), Global.CommandSlotType.TroopLevelUp);
                finishLabel.text = hc.ToString();

                if (hc > LobbyNetworkManager.playerInfo.GetHc()) {
                    finishLabel.color = GameConst.Color_Red_Negative;
                } else {
                    finishLabel.color = GameConst.Color_White_Neutral;
                }

                UIButtonMessage btnF = wus.GetObj<UIButtonMessage>("finish_button");
                // Troop slots put 0 in the `param1` and `param2` positions, giving `FinishOrder`
                // four fields and its short lookup branch.
                btnF.strParam = string.Empty + cs.type +
                    "|" + cs.id +
                    "|0|0";
            } else {
                UnityEngine.Debug.LogError("Troop trainning data error!");
            }
        } else if (cs.type == (int)Global.CommandSlotType.Equipment) {
            eTarget.SetActive(true);
            eIcon.SetActive(true);
        } else if (cs.type == (int)Global.CommandSlotType.Treasure) {
            sTarget.SetActive(true);
            sIcon.SetActive(true);
        } else if (cs.type == (int)Global.CommandSlotType.EquipRefine) {
            // For refine slots, `strParam1` holds the equipment uuid. If the item or its table row
            // is missing, the method returns with every target and icon still hidden.
            string itemUuid = cs.strParam1;
            EquipItem eq = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(itemUuid);
            if (eq == null) {
                UnityEngine.Debug.LogError("equipUuid is wrong");
                return;
            }
            Tab_Item it = TableManager.GetItemByID(eq.id);
            if (it == null) {
                UnityEngine.Debug.LogError("eq.id is wrong");
                return;
            }
            eTarget.SetActive(true);
            eIcon.SetActive(true);

            // The refine visuals sit in a nested `WalnutUiStructure` on `eTarget`, not on the row
            // itself.
            WalnutUiStructure wus_t = eTarget.GetComponent<WalnutUiStructure>();
            UISprite iconEquipment = wus_t.GetObj<UISprite>("icon");
            UISprite rankEquipment = wus_t.GetObj<UISprite>("rank");
            GameObject starEquipment1 = wus_t.GetObj<GameObject>("star1");
            GameObject starEquipment2 = wus_t.GetObj<GameObject>("star2");
            GameObject starEquipment3 = wus_t.GetObj<GameObject>("star3");

            lbl.text = Global.GetString(it.Name);

            int hc = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), Global.CommandSlotType.EquipRefine);
            finishLabel.text = hc.ToString();
            if (hc > LobbyNetworkManager.playerInfo.GetHc()) {
                finishLabel.color = GameConst.Color_Red_Negative;
            } else {
                finishLabel.color = GameConst.Color_White_Neutral;
            }

            GlobalFunction.ChangeSpriteAtlas(iconEquipment, it.HaveIcon);
            UIEquipment.SetSpriteColorByRank(eq, rankEquipment);
            UIEquipment.ShowRefineStarBilnk(eq, starEquipment1, starEquipment2, starEquipment3);
            UIEquipment.SetNameColorByRank(eq, lbl);
            UIButtonMessage btnF = wus.GetObj<UIButtonMessage>("finish_button");
            // Six fields with a non-empty uuid in the last position send `FinishOrder` into its
            // full lookup branch.
            btnF.strParam = string.Empty + cs.type
                + "|" + cs.id
                + "|" + cs.param1
                + "|" + cs.param2
                + "|" + cs.param3
                + "|" + cs.strParam1; //equipUUID
            UnityEngine.Debug.Log("need add doing order EquipRefine");
            
        }
    }

    /// <summary>
    /// Uses the row's index as the slot index, matching how `RefreshOrderList` built the rows.
    /// Hidden rows are skipped. The extra buy/unlock row gets a null slot, and `UpdateOrderTime`
    /// ignores it.
    /// </summary>
    void UpdateOrderList()
    {
        for (int index = 0; index < OrderListRuntimeItems.Count; index++) {
            if (!OrderListRuntimeItems[index].activeInHierarchy) continue;

            WalnutUiStructure wus = OrderListRuntimeItems[index].GetComponent<WalnutUiStructure>();

            CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(index);

            UpdateOrderTime(cs, wus);
        }
    }

    /// <summary>
    /// Acts only on in-use slots. It sets the progress bar from `GetProgress`, the time label from
    /// the remaining time, and recolours the finish cost against the player's balance, as the row
    /// builders do.
    /// </summary>
    static public void UpdateOrderTime(CommandSlot cs, WalnutUiStructure wus)
    {
        if (cs != null && cs.isUse != 0) {
            UISlider pb = wus.GetObj<UISlider>("progress_bar");
            pb.sliderValue = cs.GetProgress();

            UILabel pbl = wus.GetObj<UILabel>("progress_bar_label");
            pbl.text = GlobalFunction.GetBuildLeftTimeString(cs.GetLeftTimeFixed());

            UILabel finishLabel = wus.GetObj<UILabel>("finish_price_label");
            int hc = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), (Global.CommandSlotType)cs.type);
            finishLabel.text = hc.ToString();
            if (hc > LobbyNetworkManager.playerInfo.GetHc()) {
                finishLabel.color = GameConst.Color_Red_Negative;
            } else {
                finishLabel.color = GameConst.Color_White_Neutral;
            }
        }
    }

    /// <summary>
    /// Skipped while the panel is inactive. The badge shows the finished-order count, or hides when
    /// there is none.
    /// </summary>
    public void RefreshOrderInfo()
    {
        if (!this.gameObject.activeInHierarchy) return;

        int finishedCount = GetFinishedOrders().Count;
        if (finishedCount > 0) {
            OrderInfoReminder.SetActive(true);

            OrderInfoReminderLabel.text = finishedCount.ToString();
        } else {
            OrderInfoReminder.SetActive(false);
        }

        int occupiedSlots = LobbyNetworkManager.playerCommandSlot.GetOccupiedCommandSlotNumber();
        int maxSlots = LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber();

        // Example: 1 occupied of 3 fills localized string 20950 with 2 free and 3 total. When all
        // slots are occupied, only the disabled button shows.
        if (occupiedSlots < maxSlots) {
            OrderInfoButtonEnable.SetActive(true);
            OrderInfoButtonDisable.SetActive(false);

            OrderInfoButtonEnableLabel.text = string.Format(Global.GetString(20950), (maxSlots - occupiedSlots),
                maxSlots);
        } else {
            OrderInfoButtonEnable.SetActive(false);
            OrderInfoButtonDisable.SetActive(true);
        }

        OrderInfoGrid.repositionNow = true;
    }

    /// <summary>
    /// Opens the select panel only when at least one slot is free; otherwise the call has no
    /// visible effect.
    /// </summary>
    void ShowOrderSelect()
    {
        int occupiedSlots = LobbyNetworkManager.playerCommandSlot.GetOccupiedCommandSlotNumber();
        int maxSlots = LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber();
        if (occupiedSlots < maxSlots) {
            OrderSelect.SetActive(true);
        }
    }

    public void HideOrderSelect()
    {
        OrderSelect.SetActive(false);
    }

    /// <summary>
    /// `str` is the clicked row's `strParam`, either a slot index or "-1". Only an existing idle
    /// slot opens the panel, and only while a free slot remains.
    /// </summary>
    void ShowOrderSelectByClickPanel(string str)
    {
        int index = int.Parse(str);
        CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(index);
        if (cs != null && cs.isUse == 0) {
            int occupiedSlots = LobbyNetworkManager.playerCommandSlot.GetOccupiedCommandSlotNumber();
            int maxSlots = LobbyNetworkManager.playerCommandSlot.GetMaxCommandSlotNumber();
            if (occupiedSlots < maxSlots) {
                OrderSelect.SetActive(true);
            }
        }
    }

    public void SelectOrderTerritory()
    {
        ShowTerritory();
    }

    void SelectOrderArmy()
    {
        UIManager.Active.SetUIActive(UIInfo.NewCityArmy, false);
    }

    /// <summary>
    /// After handing off to `UIManager`, the equipment screen, if present, is marked as opened from
    /// an order and shows the weapon list of the first hero. If the player has no heroes, an error
    /// is logged and the method stops.
    /// </summary>
    void SelectOrderEquipment()
    {
        UIManager.Active.SetUIActive(UIInfo.NewCityEquipment, false);

        if (UIEquipment.Active != null) {
            List<NwHero> heros = LobbyNetworkManager.playerHero.heroLists;
            if (heros.Count == 0) {
                UnityEngine.Debug.LogError("player has no hero!");
                return;
            }

            UIEquipment.Active.IsFromOrder = true;
            UIEquipment.Active.ShowEquipmentByType(Global.HeroEquipList.Weapon, heros[0]);
        }
    }

    void SelectOrderTreasure()
    {
    }

    List<CommandSlot> GetFinishedOrders()
    {
        return LobbyNetworkManager.playerCommandSlot.FinishedOrders;
    }

    /// <summary>
    /// The order matters. The popup is filled and the `param1` values saved before
    /// `ClearFinishedOrder` runs, since both read `FinishedOrders`. Then the city reminder and the
    /// info bar are refreshed.
    /// </summary>
    void ShowFinishedOrder()
    {
        OrderFinishedOrder.SetActive(true);

        RefreshFinishedOrderList();

        for (int index = 0; index < LobbyNetworkManager.playerCommandSlot.FinishedOrders.Count; index++) {
            // Each finished order's `param1` is kept, so `OnClose` can dismiss the upgrade model
            // of the foothold whose `m_id` matches.
            FinishedBuildingOrderIds.Add(LobbyNetworkManager.playerCommandSlot.FinishedOrders[index].param1);
        }

        LobbyNetworkManager.playerCommandSlot.ClearFinishedOrder();

        if (UiSlgManager.ActiveNewCity)
        {
            UiSlgManager.ActiveNewCity.RefreshOrderReminder();
        }

        RefreshOrderInfo();
    }

    /// <summary>
    /// Uses the same pooling pattern as the order list, with one row per finished order. The shared
    /// icon and tip roots are switched on, and the per-type icon and tip are switched off before
    /// the one matching the order's type is shown.
    /// </summary>
    void RefreshFinishedOrderList()
    {
        for (int index = 0; index < OrderFinishedOrderRuntimeItems.Count; index++) {
            OrderFinishedOrderRuntimeItems[index].SetActive(false);
        }

        OrderFinishedOrderItem.SetActive(true);

        for (int index = 0; index < GetFinishedOrders().Count; index++) {
            GameObject go = null;
            if (index < OrderFinishedOrderRuntimeItems.Count) {
                go = OrderFinishedOrderRuntimeItems[index];
                go.SetActive(true);
            } else {
                go = NGUITools.AddChild(OrderFinishedOrderGrid.gameObject, OrderFinishedOrderItem);
                OrderFinishedOrderRuntimeItems.Add(go);
            }
            go.name = string.Format("{0}_{1:D3}", OrderFinishedOrderItem.name, index);

            WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();

            UILabel lbl = wus.GetObj<UILabel>("name");

            GameObject target = wus.GetObj<GameObject>("icon");
            GameObject tip = wus.GetObj<GameObject>("tip");

            GameObject bIcon = wus.GetObj<GameObject>("icon_building");
            GameObject tIcon = wus.GetObj<GameObject>("icon_trainning");
            GameObject eIcon = wus.GetObj<GameObject>("icon_equipment");
            GameObject sIcon = wus.GetObj<GameObject>("icon_treasure");

            GameObject bTip = wus.GetObj<GameObject>("tip_building");
            GameObject tTip = wus.GetObj<GameObject>("tip_trainning");
            GameObject eTip = wus.GetObj<GameObject>("tip_equipment");
            GameObject sTip = wus.GetObj<GameObject>("tip_treasure");

            target.SetActive(true);
            tip.SetActive(true);

            bIcon.SetActive(false);
            tIcon.SetActive(false);
            eIcon.SetActive(false);
            sIcon.SetActive(false);

            bTip.SetActive(false);
            tTip.SetActive(false);
            eTip.SetActive(false);
            sTip.SetActive(false);

            lbl.color = GameConst.Color_White_Neutral;

            if (GetFinishedOrders()[index].type == (int)Global.CommandSlotType.BuildLevelUp) {
                bIcon.SetActive(true);
                bTip.SetActive(true);

                UISprite iconBuilding = wus.GetObj<UISprite>("icon_building_sprite");
                UILabel levelBuilding = wus.GetObj<UILabel>("icon_building_label");

                Tab_BuildRelationship buildRelationshipInfo = TableManager.GetBuildRelationshipByID(GetFinishedOrders()[index].id);
                if (buildRelationshipInfo != null) {
                    Tab_BuildingBase buildInfo = TableManager.GetBuildingBaseByID(buildRelationshipInfo.LevelUp);
                    if (buildInfo != null) {
                        lbl.text = Global.GetString(buildInfo.Name);
                        levelBuilding.text = Global.GetString(201) + " " + buildInfo.Level;

                        GlobalFunction.ChangeSpriteAtlas(iconBuilding, buildInfo.Icon2D);

                        // Localized string 20943 is formatted with the level the building reached.
                        bTip.GetComponent<UILabel>().text = string.Format(Global.GetString(20943), buildInfo.Level);
                    } else {
                        UnityEngine.Debug.LogError("Building data error!");
                    }
                } else {
                    UnityEngine.Debug.LogError("Building data error!");
                }
            } else if (GetFinishedOrders()[index].type == (int)Global.CommandSlotType.TroopLevelUp) {
                tIcon.SetActive(true);
                tTip.SetActive(true);

                UISprite iconTroop = wus.GetObj<UISprite>("icon_trainning_sprite");
                UILabel levelTroop = wus.GetObj<UILabel>("icon_trainning_label");

                // Uses the same `id + 1` unit attribute lookup as in-progress troop rows.
                Tab_UnitAttribute troopInfo = TableManager.GetUnitAttributeByID(GetFinishedOrders()[index].id + 1);
                if (troopInfo != null) {
                    lbl.text = GlobalFunction.GetMySelfUnitName(troopInfo);
                    levelTroop.text = Global.GetString(201) + " " + troopInfo.Level;

                    Tab_ActorPrefab ap = TableManager.GetActorPrefabByID(troopInfo.Prefab);
                    GlobalFunction.ChangeSpriteAtlas(iconTroop, ap.Portrait);

                    tTip.GetComponent<UILabel>().text = string.Format(Global.GetString(20943), troopInfo.Level);
                } else {
                    UnityEngine.Debug.LogError("Troop trainning data error!");
                }
            } else if (GetFinishedOrders()[index].type == (int)Global.CommandSlotType.Equipment) {
                eIcon.SetActive(true);
                eTip.SetActive(true);
            } else if (GetFinishedOrders()[index].type == (int)Global.CommandSlotType.Treasure) {
                sIcon.SetActive(true);
                sTip.SetActive(true);
            }
            else if (GetFinishedOrders()[index].type == (int)Global.CommandSlotType.EquipRefine)
            {
                // A refine row is filled only while the equipment still exists and has a nonzero
                // `refineTime`. Otherwise the loop moves on without filling it.
                string itemUuid = GetFinishedOrders()[index].strParam1;
                EquipItem eq = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(itemUuid);
                if (eq == null) {
                    UnityEngine.Debug.Log("equipUuid is wrong");
                    continue;
                }
                if (eq.refineTime == 0) {
                    UnityEngine.Debug.Log("equip may be recast");
                    continue;
                }
                eTip.SetActive(true);
                eIcon.SetActive(true);
                Tab_Item it = TableManager.GetItemByID(eq.id);
                if (it == null) {
                    UnityEngine.Debug.LogError("eq.id is wrong");
                    return;
                }
                // Here the equipment visuals are read from a nested structure on `eIcon`, whereas
                // in-progress rows use `eTarget`.
                WalnutUiStructure wus_t = eIcon.GetComponent<WalnutUiStructure>();
                UISprite   iconEquipment = wus_t.GetObj<UISprite>("icon");
                UISprite   rankEquipment = wus_t.GetObj<UISprite>("rank");
                GameObject starEquipment = wus_t.GetObj<GameObject>("star");
                UILabel    refIcon       = wus_t.GetObj<UILabel>("refineNum");
                lbl.text = Global.GetString(it.Name);
                // Shows the equipment's `refineTime` count as the refine number.
                refIcon.text = eq.refineTime.ToString();
                GlobalFunction.ChangeSpriteAtlas(iconEquipment, it.HaveIcon);
                UIEquipment.SetSpriteColorByRank(eq, rankEquipment);
                UIEquipment.SetNameColorByRank(eq, lbl);
            }
        }

        OrderFinishedOrderItem.SetActive(false);
        OrderFinishedOrderGrid.repositionNow = true;

        // Resets the scrolling panel that holds the grid after the rows are rebuilt.
        OrderFinishedOrderGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    void HideFinishedOrders()
    {
        OrderFinishedOrder.SetActive(false);
    }

    void ShowTerritory()
    {
        ShowTabs(Territory);

        RefreshTerritoryList();
    }

    /// <summary>
    /// Runs only while the territory tab is visible. Each upgradable foothold that passes the
    /// checks gets one row in one of these states: waiting (upgradable or blocked by core level),
    /// doing (an upgrade slot in use), or max (no next-level data).
    /// </summary>
    public void RefreshTerritoryList()
    {
        if (!Territory.activeInHierarchy) return;

        for (int index = 0; index < TerritoryRuntimeItems.Count; index++) {
            TerritoryRuntimeItems[index].SetActive(false);
        }

        TerritoryItem.SetActive(true);

        List<int> fhIds = GlobalFunction.GetUpgradableFootholdIds();
        // Cleared before the rebuild, so only rows that are in progress in this pass are updated
        // each frame.
        TerritoryRuntimeCommandSlotIds.Clear();
        // Counts only rows actually used. Skipped footholds therefore leave no gaps in the pool or
        // the row names.
        int addedIndex = 0;
        for (int index = 0; index < fhIds.Count; index++) {
            NwFoothold fh = SlgManager.FindFhDataById(fhIds[index]);
            if (fh == null) continue;

            Tab_BuildingBase buildInfo = TableManager.GetBuildingBaseByID(fh.m_currentBuildId);
            // Turret and cure-fountain footholds are left out until their feature unlock checks
            // pass.
            if (buildInfo.Kind == GameConst.TurretBuildingKind && !GlobalFunction.CheckTurretUnlock()) continue;
            if (buildInfo.Kind == GameConst.CureFountainBuildingKind && !GlobalFunction.CheckCureFountainUnlock()) continue;

            GameObject go = null;
            if (addedIndex < TerritoryRuntimeItems.Count) {
                go = TerritoryRuntimeItems[addedIndex];
                go.SetActive(true);
            } else {
                go = NGUITools.AddChild(TerritoryGrid.gameObject, TerritoryItem);
                TerritoryRuntimeItems.Add(go);
            }
            go.name = string.Format("{0}_{1:D3}", TerritoryItem.name, addedIndex);

            WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();

            GameObject isWaiting = wus.GetObj<GameObject>("waiting");
            GameObject isDoing = wus.GetObj<GameObject>("doing");

            isWaiting.SetActive(false);
            isDoing.SetActive(false);

            // Looks for a `BuildLevelUp` slot keyed by the current building id, the foothold id
            // and `TerrCoreBuildId`. These are the same values the finish button packs below, so
            // `FinishOrder` finds the same slot.
            CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(Global.CommandSlotType.BuildLevelUp,
                fh.m_currentBuildId, fh.m_id, LobbyNetworkManager.TerrCoreBuildId, 0, string.Empty, string.Empty);

            Tab_BuildRelationship buildRelationshipInfo = TableManager.GetBuildRelationshipByID(fh.m_currentBuildId);

            Tab_BuildingBase buildingbaseInfo = TableManager.GetBuildingBaseByID(fh.m_currentBuildId);

            // When either current-level table row is missing, an error is logged. The row stays
            // with both waiting and doing hidden, but it still takes a position.
            if (buildRelationshipInfo != null && buildingbaseInfo != null) {
                int nextBuildId = buildRelationshipInfo.LevelUp;
                Tab_BuildingBase buildingNextInfo = TableManager.GetBuildingBaseByID(nextBuildId);
                Tab_BuildConsumption consumptionNextInfo = TableManager.GetBuildConsumptionByID(nextBuildId);
                // Both next-level rows present means another level exists. Otherwise the else
                // branch shows the max state.
                if (buildingNextInfo != null && consumptionNextInfo != null) {
                    // No slot, or an idle slot, means no upgrade is running for this foothold.
                    if (cs == null || cs.isUse == 0) {
                        isWaiting.SetActive(true);

                        GameObject goUpgrade = wus.GetObj<GameObject>("upgrade");
                        GameObject goCannotUpgrade = wus.GetObj<GameObject>("cannot_upgrade");
                        goUpgrade.SetActive(false);
                        goCannotUpgrade.SetActive(false);
                        // Compares the next level's required core level with the level of the
                        // building currently on the core foothold. Example: required 5 with the
                        // core at 4 shows the cannot-upgrade view with localized string 20948.
                        if (consumptionNextInfo.CoreBuildingLV > TableManager.GetBuildingBaseByID(SlgManager.FindFhDataById(
                            LobbyNetworkManager.TerrCoreBuildId).m_currentBuildId).Level) {
                            goCannotUpgrade.SetActive(true);
                            UILabel lblCannotUpgrade = wus.GetObj<UILabel>("name_cannot_upgrade");
                            lblCannotUpgrade.text = Global.GetString(buildingNextInfo.Name);
                            UILabel lblBuildTipCannotUpgrade = wus.GetObj<UILabel>("building_tip_cannot_upgrade");
                            lblBuildTipCannotUpgrade.text = Global.GetString(buildingNextInfo.Briefing);
                            UILabel lblUpgradeTipCannotUpgrade = wus.GetObj<UILabel>("upgrade_tip_cannot_upgrade");
                            lblUpgradeTipCannotUpgrade.text = Global.GetString(20948);
                        } else {
                            goUpgrade.SetActive(true);
                            UILabel lbl = wus.GetObj<UILabel>("name");
                            lbl.text = Global.GetString(buildingNextInfo.Name);
                            UILabel lblBuildTip = wus.GetObj<UILabel>("building_tip");
                            lblBuildTip.text = Global.GetString(buildingNextInfo.Briefing);
                            UILabel lblUpgradeTip = wus.GetObj<UILabel>("upgrade_tip");
                            // Localized string 20947 is filled with the next level number.
                            lblUpgradeTip.text = string.Format(Global.GetString(20947), buildingNextInfo.Level);
                            lblUpgradeTip.gameObject.SetActive(true);
                            GameObject arrow = wus.GetObj<GameObject>("arrow");
                            arrow.SetActive(true);

                            UIButtonMessage btnS = wus.GetObj<UIButtonMessage>("start_button");
                            // The start button carries the foothold id, which
                            // `StartBuildingUpgrade` parses.
                            btnS.strParam = fh.m_id.ToString();
                            btnS.gameObject.SetActive(true);
                        }

                        UISprite icon = wus.GetObj<UISprite>("icon");
                        GlobalFunction.ChangeSpriteAtlas(icon, buildingNextInfo.Icon2D);

                        UILabel lblLevel = wus.GetObj<UILabel>("level");
                        // The waiting row shows the current level, while the name and icon show
                        // the next level.
                        lblLevel.text = Global.GetString(201) + " " + buildingbaseInfo.Level;

                        GameObject goMax = wus.GetObj<GameObject>("max");
                        goMax.SetActive(false);
                    } else {
                        // Registers the row so `UpdateTerritoryList` refreshes its timer every
                        // frame.
                        TerritoryRuntimeCommandSlotIds.Add(cs.slotIndex, go);

                        isDoing.SetActive(true);

                        UILabel lbl = wus.GetObj<UILabel>("name_doing");
                        lbl.text = Global.GetString(buildingNextInfo.Name);

                        UISprite icon = wus.GetObj<UISprite>("icon_doing");
                        GlobalFunction.ChangeSpriteAtlas(icon, buildingNextInfo.Icon2D);

                        UILabel lblLevel = wus.GetObj<UILabel>("level_doing");
                        // The doing row shows the level being built, not the current one.
                        lblLevel.text = Global.GetString(201) + " " + buildingNextInfo.Level;

                        UILabel finishLabel = wus.GetObj<UILabel>("finish_price");
                        int hc = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), Global.CommandSlotType.BuildLevelUp);
                        finishLabel.text = hc.ToString();

                        if (hc > LobbyNetworkManager.playerInfo.GetHc()) {
                            finishLabel.color = GameConst.Color_Red_Negative;
                        } else {
                            finishLabel.color = GameConst.Color_White_Neutral;
                        }

                        UIButtonMessage btnF = wus.GetObj<UIButtonMessage>("finish_button");
                        // Four fields "type|id|fh.m_id|TerrCoreBuildId". `FinishOrder` takes its
                        // short branch with 0 and empty strings, which matches the lookup above.
                        btnF.strParam = string.Empty
                                        + cs.type + "|"
                                        + cs.id + "|"
                                        + fh.m_id + "|"
                                        + LobbyNetworkManager.TerrCoreBuildId;
                    }
                } else {
                    // Max-level state. It shows the current building's name, icon and level, hides
                    // the upgrade tip, arrow and start button, and shows the max marker.
                    isWaiting.SetActive(true);

                    GameObject goUpgrade = wus.GetObj<GameObject>("upgrade");
                    goUpgrade.SetActive(true);
                    GameObject goCannotUpgrade = wus.GetObj<GameObject>("cannot_upgrade");
                    goCannotUpgrade.SetActive(false);

                    UILabel lbl = wus.GetObj<UILabel>("name");
                    lbl.text = Global.GetString(buildingbaseInfo.Name);
                    UILabel buildTip = wus.GetObj<UILabel>("building_tip");
                    buildTip.text = Global.GetString(buildingbaseInfo.Briefing);
                    UILabel lblUpgradeTip = wus.GetObj<UILabel>("upgrade_tip");
                    lblUpgradeTip.gameObject.SetActive(false);
                    GameObject arrow = wus.GetObj<GameObject>("arrow");
                    arrow.SetActive(false);

                    UISprite icon = wus.GetObj<UISprite>("icon");
                    GlobalFunction.ChangeSpriteAtlas(icon, buildingbaseInfo.Icon2D);

                    UILabel level = wus.GetObj<UILabel>("level");
                    level.text = Global.GetString(201) + " " + buildingbaseInfo.Level;

                    UIButtonMessage btnS = wus.GetObj<UIButtonMessage>("start_button");
                    btnS.gameObject.SetActive(false);

                    GameObject goMax = wus.GetObj<GameObject>("max");
                    goMax.SetActive(true);
                }
            } else {
                UnityEngine.Debug.LogError("Building data error!");
            }

            // Advances for every foothold that passed the skip checks, including one whose table
            // data was missing.
            addedIndex++;
        }

        TerritoryItem.SetActive(false);
        TerritoryGrid.repositionNow = true;

        TerritoryGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    /// <summary>
    /// Updates only rows registered as in progress during the last territory refresh. It reads the
    /// `finish_price` label used by territory rows, and always prices the finish as `BuildLevelUp`.
    /// </summary>
    void UpdateTerritoryList()
    {
        foreach (int slotIndex in TerritoryRuntimeCommandSlotIds.Keys) {
            GameObject go = TerritoryRuntimeCommandSlotIds[slotIndex];
            WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();

            CommandSlot cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByIndex(slotIndex);

            if (cs != null && cs.isUse != 0) {
                UISlider pb = wus.GetObj<UISlider>("progress_bar");
                pb.sliderValue = cs.GetProgress();

                UILabel pbl = wus.GetObj<UILabel>("progress_bar_label");
                pbl.text = GlobalFunction.GetBuildLeftTimeString(cs.GetLeftTimeFixed());

                UILabel finishLabel = wus.GetObj<UILabel>("finish_price");
                int hc = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), Global.CommandSlotType.BuildLevelUp);
                finishLabel.text = hc.ToString();
                if (hc > LobbyNetworkManager.playerInfo.GetHc()) {
                    finishLabel.color = GameConst.Color_Red_Negative;
                } else {
                    finishLabel.color = GameConst.Color_White_Neutral;
                }
            }
        }
    }

    /// <summary>
    /// Splits a finish-button string. Example: "type|id|p1|p2|p3|uuid" has six fields and a
    /// non-empty uuid, so all six are used. A building string "type|id|p1|p2" uses four fields plus
    /// 0 and empty strings. Every button string built in this class has at least the four fields
    /// the second branch reads.
    /// </summary>
    void FinishOrder(string str)
    {
        string[] param = str.Split(new char[] { '|' });
        CommandSlot cs = null;
        if (param.Length > 5 && !string.IsNullOrEmpty(param[5])) {
            cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam((Global.CommandSlotType)int.Parse(param[0]), int.Parse(param[1]), int.Parse(param[2]),
                int.Parse(param[3]), int.Parse(param[4]), param[5], string.Empty);
        }
        else {
            cs = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam((Global.CommandSlotType)int.Parse(param[0]), int.Parse(param[1]), int.Parse(param[2]),
                int.Parse(param[3]), 0, string.Empty, string.Empty);
        }

        // Only a slot still in use continues. The cost is recomputed from the current remaining
        // time, and the confirm dialog calls `SendCommandSlotHCFinish` with the slot index.
        if (cs != null && cs.isUse != 0) {
            int hc = GlobalFunction.GetCommandSlotHCNumByTime(cs.GetLeftTimeFixed(), (Global.CommandSlotType)cs.type);
            if (!GlobalFunction.CheckGotoBuyHC(hc)) {
                UIGlobalManager.Active.ShowHCBuy(gameObject, "SendCommandSlotHCFinish", cs.slotIndex.ToString(), hc);
            }
        }
    }

    /// <summary>
    /// Receives the slot index string passed to the confirm dialog and sends the finish request for
    /// that slot.
    /// </summary>
    void SendCommandSlotHCFinish(string str)
    {
        NetworkCommandSlot.SendCommandSlotHCFinish(int.Parse(str));
    }

    /// <summary>
    /// `str` is the foothold id from the territory start button. It opens the building UI for that
    /// foothold, passing 0 as the second argument.
    /// </summary>
    void StartBuildingUpgrade(string str)
    {
        int fhId = int.Parse(str);
        UIManager.Active.SetUIActive(fhId, 0, UIInfo.Building, false);
    }
}
