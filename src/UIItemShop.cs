/*
 * Drives a lobby shop panel with three parts: HC and metal totals with shortcuts to buy more,
 * fixed shop packages of HP and MP point items, and a quantity picker that buys more of the item
 * currently equipped on the turret and on the cure fountain, paid in a resource. A sub-panel lists
 * the skill items each building has unlocked and lets the player pick one to equip. InitUIData
 * resets the quantities, redraws everything and hides the sub-panel. The plus and minus handlers
 * only change ArrowAddNum and CureAddNum; UpdateArrowAndCure then caps them and writes the capped
 * values back. Skill picks are held in fields and sent only when the sub-panel is closed through
 * its close handler.
 */
using UnityEngine;

public class UIItemShop : UIControl
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static UIItemShop Active;

	public GameObject turretUnlock;
	public GameObject turretLock;
	public UILabel turretUnockLabel;
	public GameObject curefountainUnlock;
	public GameObject curefountainLock;
	public UILabel curefountainUnlockLabel;

	public UILabel HcNum;
	public UILabel MetalNum;
	public UILabel HpItemNum;
	public UILabel SpItemNum;
	public UISprite ArrowIcon;
	public UISprite CureIcon;
	public UILabel ArrowItemNum;
	public UILabel CureItemNum;
	public UILabel HpItemName;
	public UILabel SpItemName;
	public UILabel ArrowItemName;
	public UILabel CureItemName;
	public UILabel ArrowItemLv;
	public UILabel CureItemLv;

	public GameObject HpMaxObj;
	public GameObject MpMaxObj;
	public GameObject HpSingleEnableBtnObj;
	public GameObject HpSingleDisableBtnObj;
	public GameObject HpPackageEnableBtnObj;
	public GameObject HpPackageDisableBtnObj;
	public GameObject MpSingleEnableBtnObj;
	public GameObject MpSingleDisableBtnObj;
	public GameObject MpPackageEnableBtnObj;
	public GameObject MpPackageDisableBtnObj;
	public UILabel HpSingleEnableDesc;
	public UILabel HpSingleEnablePrice;
	public UILabel HpSingleDisableDesc;
	public UILabel HpSingleDisablePrice;
	public UILabel HpPackageEnableDesc;
	public UILabel HpPackageEnablePrice;
	public UILabel HpPackageDisableDesc;
	public UILabel HpPackageDisablePrice;
	public UILabel MpSingleEnableDesc;
	public UILabel MpSingleEnablePrice;
	public UILabel MpSingleDisableDesc;
	public UILabel MpSingleDisablePrice;
	public UILabel MpPackageEnableDesc;
	public UILabel MpPackageEnablePrice;
	public UILabel MpPackageDisableDesc;
	public UILabel MpPackageDisablePrice;

	public GameObject ArrowPlusBtnEnable;
	public GameObject ArrowPlusBtnDisable;
	public GameObject ArrowMinusBtnEnable;
	public GameObject ArrowMinusBtnDisable;
	public GameObject ArrowBuyBtnEnable;
	public GameObject ArrowBuyBtnDisable;
	public UILabel ArrowBuyNum;
	public UILabel ArrowCostNumEnable;
	public UILabel ArrowCostNumDisable;
	/// <summary>
	/// Pending quantity of the turret's equipped item to buy. It is reset to zero by InitUIData,
	/// when the item is at its hold limit, and after a purchase is sent, and it can be lowered by
	/// the resource cap in CheckCostNumAndSetNumAndColor.
	/// </summary>
	private int ArrowAddNum;

	public GameObject CurePlusBtnEnable;
	public GameObject CurePlusBtnDisable;
	public GameObject CureMinusBtnEnable;
	public GameObject CureMinusBtnDisable;
	public GameObject CureBuyBtnEnable;
	public GameObject CureBuyBtnDisable;
	public UILabel CureBuyNum;
	public UILabel CureCostNumEnable;
	public UILabel CureCostNumDisable;
	/// <summary>
	/// Same role as ArrowAddNum, for the cure fountain's equipped item.
	/// </summary>
	private int CureAddNum;

	public GameObject ChangeAssistantSkillPanel;
	public Animation ChangeAssistantSkillAnimation;
	public GameObject AssistantArrowChangeBtn;
	public GameObject AssistantCureChangeBtn;
	public UILabel AssistantTitle;
	public GameObject AssistantArrowBtn;
	public GameObject AssistantCureBtn;
	public UILabel AssistantDesc;
	public UILabel AssistantName;
	public UIGrid AssistantAllGrid;
	public UIGrid AssistantLine1Grid;
	public UIGrid AssistantLine2Grid;
	public GameObject AssistantItem;

	/// <summary>
	/// Filled by ReSetAssistantParam with the item the building has equipped right now.
	/// </summary>
	private int ChangeAssistantDefaultEquipItemId;
	/// <summary>
	/// Starts equal to the equipped item and decides which entry RefeshAssistantSkillUI shows as
	/// checked and described.
	/// </summary>
	private int ChangeAssistantSelectEquipItemId;
	/// <summary>
	/// Last turret pick from OnSelectSkill; zero or less means no pick. CheckAndSendEquipSkillItem
	/// compares it with the equipped item when the panel closes.
	/// </summary>
	private int ChangeAssistantFinalArrowSelectItemId;
	private int ChangeAssistantFinalCureSelectItemId;
	/// <summary>
	/// Foothold of the building on the current page; while it is null, RefeshAssistantSkillUI
	/// builds no entries.
	/// </summary>
	private NwFoothold ChangeAssistantFh;
	/// <summary>
	/// 1 selects the turret page; any other value selects the cure fountain page.
	/// </summary>
	private int ChangeAssistantSkillType = 1;

	private void Awake()
	{
		Active = this;
	}

	/// <summary>
	/// The quantities are cleared before the refresh so the pickers redraw from zero. The sub-panel
	/// is then hidden directly, which skips the equip request that OnCloseAssistantSkillPanel would
	/// send.
	/// </summary>
	public override void InitUIData(int fhId, int dbIndex)
	{
		base.InitUIData(fhId, dbIndex);
		ClearAddNum();
		RefeshUI();
		CloseAssistantSkillPanel(null);
	}

	private void ClearAddNum()
	{
		ArrowAddNum = 0;
		CureAddNum = 0;
	}

	/// <summary>
	/// The assistant sub-panel is rebuilt only while it is visible. ReSetAssistantParam runs first
	/// so the checked entry follows the item the building has equipped now.
	/// </summary>
	public void RefeshUI()
	{
		UpdateRes();
		UpdateHpAndMp();
		UpdateArrowAndCure();
		InitUnlock();
		if (ChangeAssistantSkillPanel.activeInHierarchy)
		{
			ReSetAssistantParam();
			RefeshAssistantSkillUI();
		}
	}

	/// <summary>
	/// Both description labels are filled whether or not the building is locked. The turret uses
	/// entry 2 of the UnlockAchievement config and the cure fountain uses entry 3.
	/// </summary>
	private void InitUnlock()
	{
		turretUnlock.SetActive(GlobalFunction.CheckTurretUnlock());
		turretLock.SetActive(!GlobalFunction.CheckTurretUnlock());
		turretUnockLabel.text = UIPlayerAchievementItem.GetDescOnly(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 2), false);
		curefountainUnlock.SetActive(GlobalFunction.CheckCureFountainUnlock());
		curefountainLock.SetActive(!GlobalFunction.CheckCureFountainUnlock());
		curefountainUnlockLabel.text = UIPlayerAchievementItem.GetDescOnly(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 3), false);
	}

	private void UpdateRes()
	{
		HcNum.text = string.Empty + LobbyNetworkManager.playerInfo.GetHc();
		MetalNum.text = string.Empty + LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
	}

	/// <summary>
	/// Shop ids 300 to 303 are the single and package offers for HP and for MP. A Max marker
	/// appears for a kind only when neither of its two offers fits under the hold limit.
	/// </summary>
	private void UpdateHpAndMp()
	{
		int hpSingleShopId = 300;
		int hpPackageShopId = 301;
		int mpSingleShopId = 302;
		int mpPackageShopId = 303;

		HpItemNum.text = PlayerItem.Inst.GetMaterialNumByID(Global.HpPointItemId).ToString();
		SpItemNum.text = PlayerItem.Inst.GetMaterialNumByID(Global.MpPointItemId).ToString();
		HpItemName.text = Global.GetString(VelbeRio.Table.TableManager.GetItemByID(Global.HpPointItemId).Name);
		SpItemName.text = Global.GetString(VelbeRio.Table.TableManager.GetItemByID(Global.MpPointItemId).Name);

		bool hpSingleBuyable = UpdateHpOrMpItemState(hpSingleShopId, HpSingleEnableBtnObj, HpSingleDisableBtnObj, HpSingleEnableDesc, HpSingleDisableDesc, HpSingleEnablePrice, HpSingleDisablePrice);
		bool hpPackageBuyable = UpdateHpOrMpItemState(hpPackageShopId, HpPackageEnableBtnObj, HpPackageDisableBtnObj, HpPackageEnableDesc, HpPackageDisableDesc, HpPackageEnablePrice, HpPackageDisablePrice);
		bool mpSingleBuyable = UpdateHpOrMpItemState(mpSingleShopId, MpSingleEnableBtnObj, MpSingleDisableBtnObj, MpSingleEnableDesc, MpSingleDisableDesc, MpSingleEnablePrice, MpSingleDisablePrice);
		bool mpPackageBuyable = UpdateHpOrMpItemState(mpPackageShopId, MpPackageEnableBtnObj, MpPackageDisableBtnObj, MpPackageEnableDesc, MpPackageDisableDesc, MpPackageEnablePrice, MpPackageDisablePrice);

		HpMaxObj.SetActive(!(hpSingleBuyable || hpPackageBuyable));
		MpMaxObj.SetActive(!(mpSingleBuyable || mpPackageBuyable));
	}

	/// <summary>
	/// Reads the first item of the shop row and picks the HP point item when its ItemType is 15,
	/// otherwise the MP point item. Both label pairs get the same text, so the enabled and disabled
	/// variants look alike. If a table row is missing, it returns false and leaves the buttons as
	/// they were. Example: owned 95, SellNum 10, HoldLimit 100 gives 105, which is over the limit,
	/// so the disabled button is shown.
	/// </summary>
	private bool UpdateHpOrMpItemState(int shopId, GameObject btnEnableObj, GameObject btnDisableObj, UILabel addNum1, UILabel addNum2, UILabel price1, UILabel price2)
	{
		bool canBuy = false;
		VelbeRio.Table.Tab_Shop shop = VelbeRio.Table.TableManager.GetShopByID(shopId);
		if (shop == null)
			return canBuy;

		VelbeRio.Table.Tab_ShopItem shopItem = VelbeRio.Table.TableManager.GetShopItemByID(shop.GetItembyIndex(0));
		if (shopItem == null)
			return canBuy;

		int itemId = shopItem.ItemType == 15 ? Global.HpPointItemId : Global.MpPointItemId;
		VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
		if (item == null)
			return canBuy;

		int ownedNum = PlayerItem.Inst.GetMaterialNumByID(itemId);
		int holdLimit = item.HoldLimit;
		int sellNum = (int)shopItem.SellNum;
		int sellPrice = (int)shopItem.SellPrice;

		addNum1.text = string.Format(Global.GetString(20957), sellNum);
		addNum2.text = string.Format(Global.GetString(20957), sellNum);
		price1.text = sellPrice.ToString();
		price2.text = sellPrice.ToString();
		// The enabled button hands this shop id back to OnBuyHpAndMp as its string parameter.
		btnEnableObj.GetComponent<UIButtonMessage>().strParam = string.Empty + shopId;

		canBuy = ownedNum + sellNum <= holdLimit;
		btnEnableObj.SetActive(canBuy);
		btnDisableObj.SetActive(!canBuy);
		return canBuy;
	}

	/// <summary>
	/// The parameter is the shop id from the button; int.Parse throws on text that is not a number.
	/// When CheckGotoBuyHC(price) returns true nothing more happens here. Otherwise a confirmation
	/// dialog opens, which calls OnBuyHpAndMpConfirm with the same id.
	/// </summary>
	private void OnBuyHpAndMp(string param)
	{
		int shopId = int.Parse(param);
		VelbeRio.Table.Tab_Shop shop = VelbeRio.Table.TableManager.GetShopByID(shopId);
		if (shop == null)
			return;

		VelbeRio.Table.Tab_ShopItem shopItem = VelbeRio.Table.TableManager.GetShopItemByID(shop.GetItembyIndex(0));
		if (shopItem == null)
			return;

		int price = (int)shopItem.SellPrice;
		if (!GlobalFunction.CheckGotoBuyHC(price))
		{
			UIGlobalManager.Active.ShowHCBuy(gameObject, "OnBuyHpAndMpConfirm", shopId.ToString(), price);
		}
	}

	/// <summary>
	/// Sends the purchase and shows a waiting overlay, which is registered to hide when the ShopBuy
	/// response message arrives. No local counts are changed here.
	/// </summary>
	public void OnBuyHpAndMpConfirm(string param)
	{
		int shopId = int.Parse(param);
		VelbeRio.Table.Tab_Shop shop = VelbeRio.Table.TableManager.GetShopByID(shopId);
		if (shop != null)
		{
			NetworkShop.SendBuyShopPackage(shopId);
			UIGlobalManager.Active.ShowReconnectWaiting(1f);
			UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_ShopBuy);
		}
	}

	public void OnShowChangeItemPanle(int type)
	{
	}

	/// <summary>
	/// Runs the same steps for the turret and then for the cure fountain. If the building or its
	/// equipped item is missing, that half of the UI is left untouched. At the hold limit the
	/// quantity is forced to zero, then the cost check may lower it further. Plus stays enabled
	/// only while owned plus quantity is below the limit. Example: limit 10, owned 7, quantity 3
	/// gives 10, which is not below 10, so plus is disabled. Minus and Buy are enabled only when
	/// the quantity is above zero.
	/// </summary>
	private void UpdateArrowAndCure()
	{
		// The change button appears only when the building has at least two unlocked skill items.
		AssistantArrowChangeBtn.SetActive(CheckCanChangeSkill(DataTables.GameConst.TurretBuildingKind));
		NwFoothold foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.TurretBuildingKind);
		if (foothold != null)
		{
			int itemId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(foothold.m_id);
			VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
			if (item != null)
			{
				GlobalFunction.ChangeSpriteAtlas(ArrowIcon, item.HaveIcon);
				ArrowItemNum.text = PlayerItem.Inst.GetMaterialNumByID(itemId).ToString();
				ArrowItemName.text = Global.GetString(item.Name);
				ArrowItemLv.text = string.Format(Global.GetString(20947), item.LV);

				int ownedNum = PlayerItem.Inst.GetMaterialNumByID(itemId);
				int holdLimit = item.HoldLimit;
				int addNum = ArrowAddNum;
				bool isFull = ownedNum >= holdLimit;
				if (isFull)
				{
					ArrowAddNum = 0;
					addNum = 0;
				}
				CheckCostNumAndSetNumAndColor(ArrowCostNumEnable, itemId, ref addNum);
				// Stores the capped quantity, so the next plus or minus starts from it.
				ArrowAddNum = addNum;

				bool canAddMore = !isFull && ownedNum + addNum < holdLimit;
				ArrowPlusBtnEnable.SetActive(canAddMore);
				ArrowPlusBtnDisable.SetActive(!canAddMore);

				bool hasAddNum = addNum > 0;
				ArrowMinusBtnEnable.SetActive(hasAddNum);
				ArrowMinusBtnDisable.SetActive(!hasAddNum);
				ArrowBuyBtnEnable.SetActive(hasAddNum);
				ArrowBuyBtnDisable.SetActive(!hasAddNum);
				ArrowBuyNum.color = hasAddNum ? DataTables.GameConst.Color_Green_Positive : DataTables.GameConst.Color_White_Neutral;

				// The disabled cost label is shown only when the quantity is zero, so it always
				// reads zero.
				ArrowCostNumDisable.text = "0";
				ArrowBuyNum.text = "x " + addNum.ToString();
			}
		}

		// Same steps as the turret block, on the cure fountain's foothold and the Cure fields.
		AssistantCureChangeBtn.SetActive(CheckCanChangeSkill(DataTables.GameConst.CureFountainBuildingKind));
		foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.CureFountainBuildingKind);
		if (foothold != null)
		{
			int itemId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(foothold.m_id);
			VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
			if (item != null)
			{
				GlobalFunction.ChangeSpriteAtlas(CureIcon, item.HaveIcon);
				CureItemNum.text = PlayerItem.Inst.GetMaterialNumByID(itemId).ToString();
				CureItemName.text = Global.GetString(item.Name);
				CureItemLv.text = string.Format(Global.GetString(20947), item.LV);

				int ownedNum = PlayerItem.Inst.GetMaterialNumByID(itemId);
				int holdLimit = item.HoldLimit;
				int addNum = CureAddNum;
				bool isFull = ownedNum >= holdLimit;
				if (isFull)
				{
					CureAddNum = 0;
					addNum = 0;
				}
				CheckCostNumAndSetNumAndColor(CureCostNumEnable, itemId, ref addNum);
				CureAddNum = addNum;

				bool canAddMore = !isFull && ownedNum + addNum < holdLimit;
				CurePlusBtnEnable.SetActive(canAddMore);
				CurePlusBtnDisable.SetActive(!canAddMore);

				bool hasAddNum = addNum > 0;
				CureMinusBtnEnable.SetActive(hasAddNum);
				CureMinusBtnDisable.SetActive(!hasAddNum);
				CureBuyBtnEnable.SetActive(hasAddNum);
				CureBuyBtnDisable.SetActive(!hasAddNum);
				CureBuyNum.color = hasAddNum ? DataTables.GameConst.Color_Green_Positive : DataTables.GameConst.Color_White_Neutral;

				CureCostNumDisable.text = "0";
				CureBuyNum.text = "x " + addNum.ToString();
			}
		}
	}

	/// <summary>
	/// Counts group entries that have a positive item id and a lock level no higher than the
	/// building's level. Example: building level 5 with lock levels 1, 3 and 7 gives two unlocked
	/// entries, so the result is true. A missing foothold, building or group gives false.
	/// </summary>
	private bool CheckCanChangeSkill(int type)
	{
		NwFoothold foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(type);
		if (foothold == null)
			return false;

		VelbeRio.Table.Tab_BuildingBase building = VelbeRio.Table.TableManager.GetBuildingBaseByID(foothold.m_currentBuildId);
		if (building == null)
			return false;

		VelbeRio.Table.Tab_BuildSkillItemGroup group = VelbeRio.Table.TableManager.GetBuildSkillItemGroupByID(building.SkillItemGroup);
		if (group == null)
			return false;

		int level = building.Level;
		int unlockedCount = 0;
		for (int index = 0; index < group.GetItemCount(); index++)
		{
			int itemId = group.GetItembyIndex(index);
			int lockLevel = group.GetLockbyIndex(index);
			if (itemId > 0 && level >= lockLevel)
			{
				unlockedCount++;
			}
		}
		return unlockedCount >= 2;
	}

	/// <summary>
	/// No bounds check here; UpdateArrowAndCure caps the new value and sets which buttons are
	/// enabled.
	/// </summary>
	public void OnArrowPlus()
	{
		ArrowAddNum++;
		UpdateArrowAndCure();
	}

	public void OnArrowMinus()
	{
		ArrowAddNum--;
		UpdateArrowAndCure();
	}

	public void OnCurePlus()
	{
		CureAddNum++;
		UpdateArrowAndCure();
	}

	public void OnCureMinus()
	{
		CureAddNum--;
		UpdateArrowAndCure();
	}

	/// <summary>
	/// Recomputes the cost from the current quantity. The shortfall is lowered to the free room
	/// below the metal cap for the lord level. Example: cost 500, owned 300, cap 1000 gives a
	/// shortfall of 200 with room 700, so an exchange dialog offers 200. With no shortfall, the
	/// purchase is sent and the quantity reset. The pickers are not redrawn here.
	/// </summary>
	public void OnBuyArrow()
	{
		NwFoothold foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.TurretBuildingKind);
		if (foothold == null)
			return;

		int itemId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(foothold.m_id);
		VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
		if (item == null)
			return;

		int ownedRes = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)item.EnergySupplementRes);
		int cost = ArrowAddNum * item.SupplementConsumption;
		int lacking = cost - ownedRes;
		int maxRes = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, 0, 0);
		int freeCapacity = maxRes - ownedRes;
		if (freeCapacity < lacking)
		{
			lacking = freeCapacity;
		}

		if (lacking > 0)
		{
			UIGlobalManager.Active.ShowExchangeWarningDialog(item.EnergySupplementRes, lacking, string.Empty, string.Empty, null, string.Empty, string.Empty);
		}
		else
		{
			NetworkBuildSkill.SendBuyItem(foothold.m_id, itemId, ArrowAddNum);
			ArrowAddNum = 0;
			UIGlobalManager.Active.ShowReconnectWaiting(1f);
			UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_BuildSkill_BuyItem);
		}
	}

	/// <summary>
	/// Same steps as OnBuyArrow, for the cure fountain and CureAddNum.
	/// </summary>
	public void OnBuyCure()
	{
		NwFoothold foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.CureFountainBuildingKind);
		if (foothold == null)
			return;

		int itemId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(foothold.m_id);
		VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
		if (item == null)
			return;

		int ownedRes = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)item.EnergySupplementRes);
		int cost = CureAddNum * item.SupplementConsumption;
		int lacking = cost - ownedRes;
		int maxRes = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, 0, 0);
		int freeCapacity = maxRes - ownedRes;
		if (freeCapacity < lacking)
		{
			lacking = freeCapacity;
		}

		if (lacking > 0)
		{
			UIGlobalManager.Active.ShowExchangeWarningDialog(item.EnergySupplementRes, lacking, string.Empty, string.Empty, null, string.Empty, string.Empty);
		}
		else
		{
			NetworkBuildSkill.SendBuyItem(foothold.m_id, itemId, CureAddNum);
			CureAddNum = 0;
			UIGlobalManager.Active.ShowReconnectWaiting(1f);
			UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_BuildSkill_BuyItem);
		}
	}

	/// <summary>
	/// When the shortfall is larger than the free room below the cap, it shows an alert and lowers
	/// the quantity to cap divided by unit cost, using integer division. Example: owned 800, cap
	/// 1000, unit 30, quantity 40 gives cost 1200, shortfall 400, room 200, so the quantity becomes
	/// 33 and the cost 990. The label turns red because 990 is more than 800. If the item is
	/// missing, the quantity and the label are left as they were.
	/// </summary>
	private void CheckCostNumAndSetNumAndColor(UILabel buyCostNum, int itemId, ref int addBuyNum)
	{
		VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
		if (item == null)
			return;

		int ownedRes = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)item.EnergySupplementRes);
		int cost = addBuyNum * item.SupplementConsumption;
		int lacking = cost - ownedRes;
		int maxRes = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, 0, 0);
		int freeCapacity = maxRes - ownedRes;
		if (freeCapacity < lacking)
		{
			UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25112), DataTables.GameConst.Color_Red_Negative);
			addBuyNum = maxRes / item.SupplementConsumption;
			cost = addBuyNum * item.SupplementConsumption;
		}

		if (buyCostNum != null)
		{
			buyCostNum.text = string.Empty + cost;
			if (cost > ownedRes)
			{
				buyCostNum.color = DataTables.GameConst.Color_Red_Negative;
			}
			else
			{
				// Fixed dark tone used when the resource on hand covers the cost.
				buyCostNum.color = new Color(0.11764706f, 0.2f, 0.21176471f, 1f);
			}
		}
	}

	/// <summary>
	/// Closes this UI, calls RecoveryUI on two other UIs and turns the extra-enemy camera back on.
	/// Pending skill picks are not sent from here.
	/// </summary>
	private void OnClose()
	{
		UIManager.Active.CloseUI(UIInfo.UI_ITEM_SHOP, true);
		UIAncientTower.RecoveryUI();
		UIBossRush.RecoveryUI();
		UIExtraEnemy.EnableCamera(true);
	}

	/// <summary>
	/// Opens a second-level UI through the UI manager. OnBuyHc and OnBuyMetal differ only in the UI
	/// id they pass.
	/// </summary>
	private void OnBuyHc()
	{
		GlobalFunction.GetUIManager().SetUIActive(1, 1, UIInfo.UI_TYPE_SECOND, false, true);
	}

	private void OnBuyMetal()
	{
		GlobalFunction.GetUIManager().SetUIActive(110, 1, UIInfo.UI_TYPE_SECOND, false, true);
	}

	/// <summary>
	/// The panel is activated before the rebuild, so later RefeshUI calls also rebuild it. Then the
	/// appear animation plays.
	/// </summary>
	private void OnShowAssistantSkillPanel(string param)
	{
		ChangeAssistantSkillType = int.Parse(param);
		ChangeAssistantSkillPanel.SetActive(true);
		ReSetAssistantParam();
		RefeshAssistantSkillUI();
		ActiveAnimation.Play(ChangeAssistantSkillAnimation, "ChangeSkill_Panel_Appear", AnimationOrTween.Direction.Forward);
	}

	/// <summary>
	/// Sends any changed picks first, then plays the disappear animation. The panel is deactivated
	/// in the finish callback, so it stays active while the animation runs.
	/// </summary>
	private void OnCloseAssistantSkillPanel()
	{
		CheckAndSendEquipSkillItem();
		ActiveAnimation.Play(ChangeAssistantSkillAnimation, "ChangeSkill_Panel_Disappear", AnimationOrTween.Direction.Forward).onFinished = new ActiveAnimation.OnFinished(CloseAssistantSkillPanel);
	}

	/// <summary>
	/// For each building, the equip request goes out only when a pick exists and differs from the
	/// equipped item. The pick fields are not cleared afterwards.
	/// </summary>
	private void CheckAndSendEquipSkillItem()
	{
		NwFoothold foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.TurretBuildingKind);
		int arrowEquipItemId = foothold != null ? LobbyNetworkManager.playerMisc.GetBuildEquipItemId(foothold.m_id) : 0;
		if (foothold != null && ChangeAssistantFinalArrowSelectItemId > 0 && ChangeAssistantFinalArrowSelectItemId != arrowEquipItemId)
		{
			NetworkBuildSkill.SendEquipItem(foothold.m_id, ChangeAssistantFinalArrowSelectItemId);
		}

		foothold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.CureFountainBuildingKind);
		int cureEquipItemId = foothold != null ? LobbyNetworkManager.playerMisc.GetBuildEquipItemId(foothold.m_id) : 0;
		if (foothold != null && ChangeAssistantFinalCureSelectItemId > 0 && ChangeAssistantFinalCureSelectItemId != cureEquipItemId)
		{
			NetworkBuildSkill.SendEquipItem(foothold.m_id, ChangeAssistantFinalCureSelectItemId);
		}
	}

	/// <summary>
	/// The animation parameter is unused. Making it optional lets the method serve both as the
	/// onFinished callback and as a direct call.
	/// </summary>
	private void CloseAssistantSkillPanel(ActiveAnimation animtion = null)
	{
		ChangeAssistantSkillPanel.SetActive(false);
	}

	/// <summary>
	/// Switches to the turret page and rebuilds the list for that building.
	/// </summary>
	private void OnSelectArrowPage()
	{
		ChangeAssistantSkillType = 1;
		ReSetAssistantParam();
		RefeshAssistantSkillUI();
	}

	/// <summary>
	/// Switches to the cure fountain page and rebuilds the list for that building.
	/// </summary>
	private void OnSelectCurePage()
	{
		ChangeAssistantSkillType = 2;
		ReSetAssistantParam();
		RefeshAssistantSkillUI();
	}

	/// <summary>
	/// The parameter has the form "itemId|pageType", as built in RefeshAssistantSkillUI. For
	/// example, "42|2" records item 42 as the cure fountain pick. ChangeAssistantSelectEquipItemId
	/// is not changed, so a rebuild checks the equipped item again.
	/// </summary>
	private void OnSelectSkill(string param)
	{
		string[] parts = param.Split('|');
		int itemId = int.Parse(parts[0]);
		int skillType = int.Parse(parts[1]);
		RefeshDescItemId(itemId);
		if (skillType == 1)
		{
			ChangeAssistantFinalArrowSelectItemId = itemId;
		}
		else
		{
			ChangeAssistantFinalCureSelectItemId = itemId;
		}
	}

	/// <summary>
	/// An unknown id leaves the previous name and description in place.
	/// </summary>
	private void RefeshDescItemId(int itemId)
	{
		VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
		if (item != null)
		{
			AssistantDesc.text = GlobalFunction.GetBuildSkillDesc(itemId, false);
			AssistantName.text = Global.GetString(item.Name);
		}
	}

	/// <summary>
	/// The button for the current page is hidden and the other page's button is shown. If the
	/// building has no foothold, the equipped and selected ids keep their earlier values.
	/// </summary>
	private void ReSetAssistantParam()
	{
		int buildingKind;
		if (ChangeAssistantSkillType == 1)
		{
			buildingKind = DataTables.GameConst.TurretBuildingKind;
			AssistantArrowBtn.SetActive(false);
			AssistantCureBtn.SetActive(true);
		}
		else
		{
			buildingKind = DataTables.GameConst.CureFountainBuildingKind;
			AssistantArrowBtn.SetActive(true);
			AssistantCureBtn.SetActive(false);
		}

		ChangeAssistantFh = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(buildingKind);
		if (ChangeAssistantFh != null)
		{
			ChangeAssistantDefaultEquipItemId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(ChangeAssistantFh.m_id);
			ChangeAssistantSelectEquipItemId = ChangeAssistantDefaultEquipItemId;
		}
	}

	/// <summary>
	/// Hides every existing entry in both rows, then shows one entry per unlocked item in group
	/// order. The first four go to row one and the rest to row two. Example: six unlocked items
	/// fill row one's four slots and row two's first two. Entries left over from an earlier build
	/// stay hidden. With no foothold it returns before the grids are told to reposition.
	/// </summary>
	private void RefeshAssistantSkillUI()
	{
		NwFoothold foothold = ChangeAssistantFh;
		if (foothold == null)
			return;

		VelbeRio.Table.Tab_BuildingBase building = VelbeRio.Table.TableManager.GetBuildingBaseByID(foothold.m_currentBuildId);
		if (building != null)
		{
			int level = building.Level;
			AssistantTitle.text = Global.GetString(building.Name);
			VelbeRio.Table.Tab_BuildSkillItemGroup group = VelbeRio.Table.TableManager.GetBuildSkillItemGroupByID(building.SkillItemGroup);
			if (group != null)
			{
				int shownCount = 0;
				Transform line1 = AssistantLine1Grid.gameObject.transform;
				Transform line2 = AssistantLine2Grid.gameObject.transform;
				NGUITools.SetActiveChildren(line1.gameObject, false);
				NGUITools.SetActiveChildren(line2.gameObject, false);

				for (int index = 0; index < group.GetItemCount(); index++)
				{
					int itemId = group.GetItembyIndex(index);
					int lockLevel = group.GetLockbyIndex(index);
					if (itemId <= 0 || level < lockLevel)
						continue;

					VelbeRio.Table.Tab_Item item = VelbeRio.Table.TableManager.GetItemByID(itemId);
					if (item == null)
						continue;

					// The count rises only for items that pass both checks, so skipped entries
					// leave no gaps.
					shownCount++;
					int itemsPerLine = 4;
					Transform line = shownCount <= itemsPerLine ? line1 : line2;
					int slot = shownCount <= itemsPerLine ? shownCount : shownCount - itemsPerLine;

					GameObject entry;
					// Slots are filled in order, so an existing child at slot minus one is reused;
					// a new copy of the template is made only when the row has no child there yet.
					if (line.childCount >= slot)
					{
						entry = line.GetChild(slot - 1).gameObject;
					}
					else
					{
						entry = (GameObject)Object.Instantiate(AssistantItem);
						entry.transform.parent = line;
						entry.transform.localScale = Vector3.one;
					}

					WalnutUiStructure structure = entry.GetComponent<WalnutUiStructure>();
					UISprite icon = structure.GetObj<UISprite>("icon");
					UILabel lvLabel = structure.GetObj<UILabel>("lv");
					UILabel numLabel = structure.GetObj<UILabel>("num");
					UICheckbox checkbox = entry.GetComponent<UICheckbox>();
					UIButtonMessage buttonMessage = entry.GetComponent<UIButtonMessage>();

					GlobalFunction.ChangeSpriteAtlas(icon, item.HaveIcon);
					lvLabel.text = string.Format(Global.GetString(20947), item.LV);
					numLabel.text = string.Empty + PlayerItem.Inst.GetMaterialNumByID(item.ID);

					// The checked entry also fills the name and description area.
					if (ChangeAssistantSelectEquipItemId == item.ID)
					{
						checkbox.isChecked = true;
						RefeshDescItemId(item.ID);
					}
					else
					{
						checkbox.isChecked = false;
					}

					// Encodes the item id and page type for OnSelectSkill to split on the bar.
					buttonMessage.strParam = string.Empty + item.ID + "|" + ChangeAssistantSkillType;
					entry.SetActive(true);
				}
			}
		}

		// Asks the NGUI grids to lay out their visible children again on their next update.
		AssistantLine1Grid.repositionNow = true;
		AssistantLine2Grid.repositionNow = true;
		AssistantAllGrid.repositionNow = true;
	}
}
