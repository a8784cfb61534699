using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseManager : MonoBehaviour
{
	// Local static active instance
	public static PurchaseManager Active = null;

    // Dynamically Create the PurchaseManager
	public static void Init()
	{
		if (Active == null)
		{
            GameObject instanceObject = Instantiate(Resources.Load("InAppPurchase/PurchaseManager")) as GameObject;
		}

		return;
	}

	public static void DestroySelf()
	{
		// Destroy self
		if (Active != null)
		{
			DestroyObject(Active.gameObject);
		}
	}

	/////////////////////////////////////////////////////////////////
	// MonoBehaviour Functions
	/////////////////////////////////////////////////////////////////
	// Awake
	private void Awake()
	{
		if (Active == null)
		{
			// Active self
			DontDestroyOnLoad(this.gameObject);
			Active = this;

		} else
		{
			Destroy(this.gameObject);
		}
	}
    
    public enum InAppPackage {
        Invalid,
        MonthCard,
        HC1,
        HC2,
        HC3,
        HC4,
        HC5,
        HC6,
        HC7,

        MAX = HC7,
    }

	public enum HCButtonShowType {
        Enable,
        Disable,
        NaverDisable,
    }

    public string GetPriceViaPackageId(int packageId)
    {
        int priceUsd = GetChinaRealCostForPayByPackageId(packageId);
        if (priceUsd > 0) {
            return priceUsd.ToString();
        }
        return string.Empty;
    }

    public HCButtonShowType GetHCButtonShowType(InAppPackage package) {
        HCButtonShowType showType = HCButtonShowType.Disable;

        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.WindowsPlayer) {
            showType = HCButtonShowType.Enable;
        }
        else{
    		showType = HCButtonShowType.Enable;
        }

        return showType;
    }

    public void HandleNaverDisable() {
   
    }

    public void BuyInAppPackage(InAppPackage package){
        if(Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.WindowsPlayer) {
            BuyInAppPackageResult(true, package);
            return;
        }

        StartGetServerOderId((int)package);
    }

    public void HandlerGainServerUUID(string uuid, int packageId=0){
        if(!string.IsNullOrEmpty(uuid)){
            if(packageId > 0) {
                int price = GetPayPrice(packageId);
                string unitName = GetPayUnitName(packageId);
                int unitCount = GetPayUnitCount(packageId);
                string calbackInfo = GetPayCallbackInfo(packageId, uuid);
                string cpUrl = GetPayCallbackUrl();
                SdkLjManager.Active.Pay(price, unitName , unitCount, calbackInfo, cpUrl);
            }
        }else{
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(981), DataTables.GameConst.Color_Red_Negative);
        }
    }
    
    public void StartGetServerOderId(int packageId)
    {
        StartCoroutine("GetServerOderId", packageId);
    }

    IEnumerator GetServerOderId(int packageId)
    {
        WWW wwwUUID = new WWW(Global.WWWServerUUIDAdress + "?t=" + Random.Range(0, 1234567890));
        yield return wwwUUID;

        if (string.IsNullOrEmpty(wwwUUID.error))
        {
            HandlerGainServerUUID(wwwUUID.text, packageId);
        }
        else
        {
            HandlerGainServerUUID(string.Empty);
        }
    }

    public static int GetChinaRealCostForPayByPackageId(int packageId) {
        VelbeRio.Table.Tab_Shop tabShop = VelbeRio.Table.TableManager.GetShopByID(packageId);
        if (tabShop != null) {
            int index = tabShop.GetItembyIndex(0);
            int channelIndex = index > 7 ? 7 : index - 1;
            return Global.GetGameConfigInt(Global.GameConfigType.HcPriceUsd_S1_Default, channelIndex);
        }

        Debug.LogError("not find shopTab,packageId:" + packageId);
        return -1;
    }

    int GetPayPrice(int packageId) {
        int priceUsd = GetChinaRealCostForPayByPackageId(packageId);
        return priceUsd * 100; //以分为单位
    }

    // 15 characters, letters+numbers+blank, including Chinese char
    string GetPayUnitName(int packageId) {
        string unitName = string.Empty;
        VelbeRio.Table.Tab_Shop tabShop = VelbeRio.Table.TableManager.GetShopByID(packageId);
        if (tabShop != null) {
            if (tabShop.Class == (int)VelbeRio.Table.ShopClassType.DAILY_HC) {
                int cardNum = Global.GetGameConfigInt(Global.GameConfigType.MonthCard, 3);
                unitName = string.Format(Global.GetString(tabShop.Name), cardNum);
            } else if (tabShop.Class == (int)VelbeRio.Table.ShopClassType.HARD_CURRENCY) {
                unitName =  Global.GetString(tabShop.Name);
            }
        }

        return unitName;
    }

    int GetPayUnitCount(int packageId) {
        int packageNum = 0;
        VelbeRio.Table.Tab_Shop tabShop = VelbeRio.Table.TableManager.GetShopByID(packageId);
        if (tabShop != null) {
            packageNum = GlobalFunction.GetShopPackageNum(tabShop);
        }

        return packageNum;
    }

    // cp extern data, exmple:  uuid|packageId|uid|areaId|prodcutId|cpOrderNumber 
    string GetPayCallbackInfo(int packageId, string cpOrderId) {
        return LobbyNetworkManager.playerInfo.GetUUID() + '|' + packageId + '|' + LobbyNetworkManager.ServerUniqueIdentifier() + '|' + LobbyNetworkManager.serverName + '|' + Global.Iap_Android_Lj_Platform + '|' + cpOrderId;
    }

    string GetPayCallbackUrl() {
        return Global.SdkLjPayCallbackUrl;
    }

    public void BuyInAppPackageResult(bool success, InAppPackage package = InAppPackage.Invalid)
    {
        if (success)
        {
            NetworkShop.SendBuyHcShopPackageWithOther((int)package);
        }
        else
        {
            if (UiShop.Active)
            {
                UiShop.Active.ShowDialog(false, 0, string.Empty);
            }

            if (UiHardCurrencyPromote.Active)
            {
                UiHardCurrencyPromote.Active.ShowDialog(false, 0, string.Empty);
            }
        }
    }
}
