/*
 * Sends shop, VIP and balance requests to the lobby server and applies the replies registered in
 * Init. Each reply handler first copies SFSObject sections into LobbyNetworkManager's player data.
 * Only then does it refresh whichever UI panels are active, found through their static Active
 * fields. HandleShopBuy is the largest path. It compares VIP level and GetHc before and after the
 * update to report level changes and bought amounts to analytics. Then it walks the bought shop's
 * items to log spending by item type.
 */
using UnityEngine;
using System;
using Sfs2X.Entities.Data;
using VelbeRio.Table;

public class NetworkShop
{
	/// <summary>
	/// Registers the five reply handlers; none of them runs until this has been called.
	/// </summary>
	public static void Init()
	{
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_ShopBuy, HandleShopBuy); 
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Update_Privilege, UpdatePrivilege);
        
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Client_S_C_Vip_Buy_Order_Finished, HandleVipBuyOderFinished);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Client_S_C_Vip_Buy_HeroOrArmy_Finished, HandleVipBuyHeroOrArmyFinished);
        LobbyNetworkManager.RegisterResponseHandler(GameMessageDefine.CMD_Lobby_S_C_Query_TencentBalances, HandleQueryTencentBalances);
	}

    /// <summary>
    /// modeId and dbSaveId are sent as given. The Vip_Buy_HeroOrArmy_Finished reply is applied by
    /// HandleVipBuyHeroOrArmyFinished.
    /// </summary>
    public static void SendVipBuyHeroOrArmy(int modeId, int dbSaveId)
    {
        ISFSObject param = SFSObject.NewInstance();
        param.PutInt("modeId", modeId);
        param.PutInt("dbSaveId", dbSaveId);
		LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Vip_Buy_HeroOrArmy, param, null);
	}
    
    private static void HandleVipBuyHeroOrArmyFinished(ISFSObject dt)
    {
		// On IsOk, only player info is replaced and its UI refreshed. A false IsOk leaves the
		// client unchanged.
		bool IsOk = dt.GetBool("IsOk");
		
		if (IsOk)
		{
	        LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
	        LobbyNetworkManager.UpdatePlayerInfoUI();	
		}
        
    }
	
    /// <summary>
    /// curSize and hcCostNum are sent exactly as passed in; nothing is checked locally before
    /// sending.
    /// </summary>
    public static void SendVipBuyOrder(int curSize, int hcCostNum)
    {
        ISFSObject param = SFSObject.NewInstance();
        param.PutInt("curSize", curSize);
        param.PutInt("hcCostNum", hcCostNum);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Vip_Buy_Order, param, null);
    }
    
    private static void HandleVipBuyOderFinished(ISFSObject dt)
    {
		bool IsOk = dt.GetBool("IsOk");
		
		if (IsOk)
		{
	        // Order slots come from the "commond" array and player info from "pInfo". Both are
	        // applied before any UI refresh, so UiOrder and UiSlgManager redraw from the new
	        // values.
	        LobbyNetworkManager.playerCommandSlot.FromSFSArray(dt.GetSFSArray("commond"));
	        LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
	        LobbyNetworkManager.UpdatePlayerInfoUI();
			
			if(UiOrder.Active)
			{
	            UiOrder.Active.RefreshOrderInfo();
	            UiOrder.Active.RefreshOrderList();
	        }
			
			if(UiSlgManager.Active)
	        {
	            UiSlgManager.Active.RefreshOrderNum();
	        }
		}		
    }
	
	private static void HandleQueryTencentBalances(ISFSObject dt)
	{

	}
	
	//购买套餐(附送其他)
    public static void SendBuyHcShopPackageWithOther(int packageId)
    {
        // This differs from SendBuyShopPackage only by adding Global.Iap_Test_Platform under
        // "IapPlateForm". Both use CMD_Client_C_S_BUY_SHOP_PACKAGE.
        ISFSObject param = SFSObject.NewInstance();
        param.PutInt("id", packageId);
        param.PutUtfString("IapPlateForm", Global.Iap_Test_Platform);  //平台
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_BUY_SHOP_PACKAGE, param, null);
	}
	
	//购买套餐
    public static void SendBuyShopPackage(int packageId)
    {
        ISFSObject param = SFSObject.NewInstance();
        param.PutInt("id", packageId);
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_BUY_SHOP_PACKAGE, param, null);
    }

	//免费套餐
    public static void SendFreeShopPackage(int packageId)
    {
        ISFSObject param = SFSObject.NewInstance();
        param.PutInt("id", packageId);
        // Free packages go out under their own command, CMD_Client_C_S_Free_SHOP_PACKAGE, carrying
        // only the package id.
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Free_SHOP_PACKAGE, param, null);
    }
	
    private static void HandleShopBuy(ISFSObject dt)
    {
        // The waiting indicator is hidden first, so it goes away on success and on failure alike.
        UIWaiting.HideWaiting(false);

        // The success key here is "IsOK" with a capital K, unlike the "IsOk" read by the other
        // handlers.
        bool IsOk = dt.GetBool("IsOK");
		
		Debug.Log("IsOk:" + IsOk + "HandleShopBuy:" + dt.GetDump());
		
        if (IsOk)
        {
			//VIP 等级再充值前
			int beforeHcBuy = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
			int beforeHcNum = LobbyNetworkManager.playerInfo.GetHc();
            LobbyNetworkManager.playerInfo.FromSFSObject(dt.GetSFSObject("pInfo"));
            LobbyNetworkManager.playerRes.FromSFSObject(dt.GetSFSObject("pRes"));
            LobbyNetworkManager.playerPrivilege.FromSFSObject(dt.GetSFSObject("pPrivilege"));
            //更新时需要判断时间，本服务器时间为长时间未登录状态，需要清除特定时间状态
            LobbyNetworkManager.playerMisc.FromSFSObject(dt.GetSFSObject("pMisc"), false);
            PlayerItem.Inst.MaterialFromSFSObject(dt.GetSFSObject("pItemMaterials"));
            
            // The month card and game record sections are optional and applied only when present.
            // The other five sections are read unconditionally.
            if (dt.ContainsKey("pMonthCard"))//月卡信息
            {
                LobbyNetworkManager.playerMonthCard.FromSFSObject(dt.GetSFSObject("pMonthCard"));
            }
			
			if (dt.ContainsKey("pGameRecode"))
			{
				LobbyNetworkManager.playerGameRecode.FromSFSObject(dt.GetSFSObject("pGameRecode"));
			}

            LobbyNetworkManager.UpdatePlayerInfoUI();
            LobbyNetworkManager.UpdatePlayerResUI();
            LobbyNetworkManager.UpdateSlgPrivilegeUI();

            //更新活动表现数据
            if (UiWorldActivity.Active != null && UiWorldActivity.Active.gameObject.activeInHierarchy)
            {
                // Only the FirstCharge view passes true as the second argument and keeps its type.
                // Any other view reloads with ActivityShowType.None. The HcNum view also redraws
                // its own panel.
                if(UiWorldActivity.Active.curActivityShowType == Global.ActivityShowType.FirstCharge)
                    UiWorldActivity.Active.RefreshActivityList(true,true,Global.ActivityShowType.FirstCharge);
                else
					UiWorldActivity.Active.RefreshActivityList(true,false,Global.ActivityShowType.None);

				if (UiWorldActivity.Active.curActivityShowType == Global.ActivityShowType.HcNum)
				{
					UiWorldActivity.Active.RefreshHcNumPanel();
				}
            }
			
			int afterHcBuy = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
			int afterHcNum = LobbyNetworkManager.playerInfo.GetHc();
			// For example, 100 Hc before and 400 after gives buyHcNum 300. It is 0 when the
			// purchase added no Hc.
			int buyHcNum = afterHcNum - beforeHcNum;
			
			// PlayerVipLvChange runs only on an actual level change, while LogEventVipSales is
			// logged on every successful purchase.
			if (beforeHcBuy != afterHcBuy)
			{
				LobbyNetworkManager.PlayerVipLvChange(beforeHcBuy, afterHcBuy);
			}
            AnalyticsManager.LogEventVipSales(beforeHcBuy, afterHcBuy);
			
			//更新礼包CD时间
			if (dt.ContainsKey("ShopCd"))
			{
				// ShopCd arrives as a UTF string and is passed to UpdateShopCd unparsed.
				LobbyNetworkManager.playerMisc.UpdateShopCd(dt.GetUtfString("ShopCd"));
			}
			
			// ShopId names the purchased Tab_Shop row. Each of its item ids is looked up, and ids
			// not found in the item table are skipped.
			int purId = dt.GetInt("ShopId");
		   Tab_Shop shop = TableManager.GetShopByID(purId);
			
			for(int i=0; i<shop.GetItemCount(); ++i)
            {
				Tab_ShopItem shopItem = TableManager.GetShopItemByID(shop.GetItembyIndex(i));
				
				if (shopItem == null)
				{
					continue;
				}
								
			  	// val, type and num stay 0 for item types without a resource price, so the check
			  	// after the switch logs nothing for them.
			  	float val = 0f;
				int type = 0;
			   	int num = 0;
			   	
			   	switch ((UiShop.ItemType)shopItem.ItemType)
				{
					// Resource items get a type code that becomes the suffix of the logged event,
					// so Wood gives "resource_3". GetResPercentPrice returns val and fills num
					// through ref.
					case UiShop.ItemType.Gold:
						val = GlobalFunction.GetResPercentPrice(shopItem, PlayerRes.RES_TYPE.GOLD, ref num);
					   	type = 1;
						break;
					case UiShop.ItemType.Stone:
					  	val = GlobalFunction.GetResPercentPrice(shopItem, PlayerRes.RES_TYPE.STONE, ref num);
					  	type = 2;
					   	break;
					case UiShop.ItemType.Wood:
					  	val = GlobalFunction.GetResPercentPrice(shopItem, PlayerRes.RES_TYPE.WOOD, ref num);
					   	type = 3;
						break;
					case UiShop.ItemType.Metal:
						val =GlobalFunction.GetResPercentPrice(shopItem, PlayerRes.RES_TYPE.METAL, ref num);
						type = 4;
					 	break;
					case UiShop.ItemType.Soldier:
						val = GlobalFunction.GetResPercentPrice(shopItem, PlayerRes.RES_TYPE.SOLDIER, ref num);
						type = 5;
						break;
					case UiShop.ItemType.ArmyExp:
						val = GlobalFunction.GetResPercentPrice(shopItem, PlayerRes.RES_TYPE.EXP, ref num);
						type = 6;
						break;
					case UiShop.ItemType.CommandPoint:
						// Command points are priced from the player's current and maximum points
						// rather than from a resource type, and use type code 8.
						int playerCmdPoint = LobbyNetworkManager.playerInfo.CommandPoint;
						int playerCmdPointMax = GlobalFunction.GetMaxCommandPoint();
						val = GlobalFunction.GetPercentPrice(shopItem, playerCmdPointMax, playerCmdPoint, ref num);
						type = 8;
						break;
					case UiShop.ItemType.Shield:
						// Shield, VIP and privilege items log one unit costing SellPrice +
						// FixSellPrice under an id built from the shop id, e.g. "shield_12" for
						// ShopId 12. Shield and VIP also schedule a push notification when
						// PushNotificationManager is active.
						AnalyticsManager.HardCurrencyConsume("shield_"+purId, 1, shopItem.SellPrice + shopItem.FixSellPrice);
						
						if(PushNotificationManager.Active)
						{
							PushNotificationManager.Active.ScheduleShieldNotification();
						}
						
						break;
					case UiShop.ItemType.Vip:
						AnalyticsManager.HardCurrencyConsume("vip_"+purId, 1, shopItem.SellPrice + shopItem.FixSellPrice);
					
						if(PushNotificationManager.Active)
						{
							PushNotificationManager.Active.ScheduleVipNotification();
						}
						break;
					case UiShop.ItemType.Privilege:
						AnalyticsManager.HardCurrencyConsume("privilege_"+purId, 1, shopItem.SellPrice + shopItem.FixSellPrice);
						break;
					case UiShop.ItemType.HardCurrency:
					case UiShop.ItemType.MonthCard:
						// A charge is logged only if the player's Hc rose. A fresh random GUID
						// string is used as the order id passed to analytics.
						if (buyHcNum > 0)
						{
							string IapOrderId = System.Guid.NewGuid().ToString();
							
							AnalyticsManager.HardCurrencyCharegeOK (IapOrderId, shopItem.ID.ToString(), buyHcNum);
						}					
					   	break;
					default:
					   break;
					}
							
			  	  	// Logs num units at val/num each. For example, val 50 with num 10 gives 5 per
			  	  	// unit.
			  	  	if (val > 0)
			  	  	{
						AnalyticsManager.HardCurrencyConsume("resource_"+type, num, val/num);
					}
            }		

          // The promote dialog appears only for HardCurrency or MonthCard packages, with buyHcNum
          // as the amount. The battle result refresh happens only inside this block, that is, only
          // while the promote panel is active.
          if (UiHardCurrencyPromote.Active != null)
          {
                UiHardCurrencyPromote.Active.Refresh();
				
				if (shop != null)
				{
	                UiShop.ItemType packType = GlobalFunction.GetPackageType(shop);
	                if (packType == UiShop.ItemType.HardCurrency || packType == UiShop.ItemType.MonthCard)
	                    UiHardCurrencyPromote.Active.ShowDialog(true, buyHcNum, string.Empty);
				}
			    if (UiBattleResult.Active != null)
                  UiBattleResult.Active.RefreshRetryHcOwned();
          }

                // Equip packs refresh the package panel with repositioning, and other types
                // refresh it without. The purchase dialog again appears only for HardCurrency or
                // MonthCard packages.
                if(UiShop.Active != null)
                {
                    UiShop.Active.RefreshCategoryPanel();
					
					if (shop != null)
					{
	                    UiShop.ItemType packType = GlobalFunction.GetPackageType(shop);
	                    if (packType == UiShop.ItemType.HardCurrency || packType == UiShop.ItemType.MonthCard)
	                        UiShop.Active.ShowDialog(true, buyHcNum, string.Empty);
	                    
	                    if (UiShop.Active != null)
	                    {
	                        if(packType == UiShop.ItemType.EquipPack || packType == UiShop.ItemType.EquipPackFull)
	                        {
	                            UiShop.Active.RefeshPackagePanelWithReposition();
	                        }
	                        else
	                        {
	                            UiShop.Active.RefeshPackagePanel();
	                        }
	                    }
					}
                }

			// The reward sound plays only on success, after all data and UI updates.
			GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
        }
        else
        {
            // On failure, each active shop dialog gets a false result, amount 0 and an empty text.
            // No player data changes.
            string errorText = string.Empty;

            if (UiShop.Active != null)
            {
                UiShop.Active.ShowDialog(false, 0, errorText);
            }
            
            if (UiHardCurrencyPromote.Active != null)
            {
                UiHardCurrencyPromote.Active.ShowDialog(false, 0, errorText);
            }
        }
    }
    
    /// <summary>
    /// Privilege data arrives on its own command. After it is replaced, the order list is refreshed
    /// and the order selection hidden, then the Slg order count is updated.
    /// </summary>
    private static void UpdatePrivilege(ISFSObject dt)
    {
        LobbyNetworkManager.playerPrivilege.FromSFSObject(dt.GetSFSObject("pPrivilege"));
        LobbyNetworkManager.UpdateSlgPrivilegeUI();

	    // 刷新军令页面
	    if (UiOrder.Active != null)
	    {
	        UiOrder.Active.RefreshOrderList();
	        UiOrder.Active.HideOrderSelect();
	    }

	    // 刷新 UiSlg
	    if (UiSlgManager.Active != null)
	    {
	        UiSlgManager.Active.RefreshOrderNum();
	    }
    }

    internal static void SendQueryIapPayResult()
    {
    }

    public static void SendSaveIapPayResult(ISFSObject sfsObj)
    {
    }

    public static void SendCancelIapPayResult(ISFSObject sfsObj)
    {
    }

    /**
     * 向服务器发送查询余额的信息
     */
    public static void SendQueryTencentBalances(ISFSObject sfsObj)
    {
        // A null request object is dropped without sending anything.
        if (sfsObj != null)
        {
            LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Query_TencentBalances, sfsObj, null);
        }
    }

    /**
     * 不存在订单号
     */
    private static bool IsNotOrderId(string str)
    {
    	string strCopy = str;
    	strCopy = strCopy.Replace("|", string.Empty);
    
    	return string.IsNullOrEmpty(strCopy);
    }
}
