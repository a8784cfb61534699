/*
 * Computes shop prices, hard-currency exchange costs and activity chat notices, plus small UI,
 * time, string and drop helpers. Shop pricing starts at GetItemPrice, which branches on the item
 * type. Resource items go through GetResPercentPrice: GetPercentNumber decides how many units the
 * purchase adds against the lord-level cap, GetPercentPrice divides that by the summed price
 * fields with ceiling rounding, and CheckHcBuyOrExchangeCheapNum takes off any HcExchange activity
 * discount. Activity checks either compare two ServerActivityManager snapshots or compare each
 * type's validity at the previous and current server time, then queue messages through
 * UIChannelManager. CheckActivitIsChange reads and writes the shared activityLastCheckTime and
 * activityIsChangeArray, so each call reports only changes since the previous call.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;



/// <summary>
///  全局的一些参数和函数的封装
/// </summary>
public static partial class GlobalFunction
{
    /// <summary>
    /// Returns -1 for types not priced here and 0 for an unknown type or a purchase that would
    /// exceed a cap. Otherwise the price comes from the item row, or from the player's current
    /// resources and buy limits.
    /// </summary>
    public static float GetItemPrice(Tab_ShopItem item)
    {
        switch ((UiShop.ItemType)item.ItemType)
        {
            case UiShop.ItemType.HardCurrency:
            case UiShop.ItemType.MonthCard:
                // Hard currency and month cards return -1, a value separate from the 0 returned
                // for blocked purchases.
                return -1;
            case UiShop.ItemType.Gold:
                // Each resource item type maps to one PlayerRes type; ArmyExp maps to EXP.
                return GetResPercentPrice(item, PlayerRes.RES_TYPE.GOLD);
            case UiShop.ItemType.Stone:
                return GetResPercentPrice(item, PlayerRes.RES_TYPE.STONE);
            case UiShop.ItemType.Wood:
                return GetResPercentPrice(item, PlayerRes.RES_TYPE.WOOD);
            case UiShop.ItemType.Metal:
                return GetResPercentPrice(item, PlayerRes.RES_TYPE.METAL);
            case UiShop.ItemType.Soldier:
                return GetResPercentPrice(item, PlayerRes.RES_TYPE.SOLDIER);
            case UiShop.ItemType.ArmyExp:
                return GetResPercentPrice(item, PlayerRes.RES_TYPE.EXP);
            case UiShop.ItemType.CommandPoint:
                // Command points are capped by how many the player may buy at the current time, so
                // the price scales with the smaller of the offered amount and that cap.
                PlayerInfo playerInfo = LobbyNetworkManager.playerInfo;
                int maxNum = playerInfo.GetCurrentTimeCanBuyCommondMaxNum();
                return GetCMPrice(item, maxNum);
            case UiShop.ItemType.Shield:
            case UiShop.ItemType.Vip:
            case UiShop.ItemType.Privilege:
                // These types use the flat sum of SellPrice and FixSellPrice, with no cap and no
                // activity discount.
                return item.SellPrice + item.FixSellPrice;
            case UiShop.ItemType.FreeMetal:
            case UiShop.ItemType.FreeSoulStone:
                return -1;
            case UiShop.ItemType.HpPoint:
                // HP, MP and limit-stone items share one rule: the price is SellPrice only if
                // current holdings plus SellNum stay within the item's HoldLimit; a missing item
                // row or an overflow gives 0. Example: HoldLimit 100, holding 95, SellNum 10 gives
                // 105 > 100, so 0.
                Tab_Item itemInfoHp = TableManager.GetItemByID(Global.HpPointItemId);
                if (itemInfoHp != null)
                {
                    int limitHp = itemInfoHp.HoldLimit;
                    int hasHp = PlayerItem.Inst.GetMaterialNumByID(Global.HpPointItemId);
                    int sellHp = (int)item.SellNum;
                    if (hasHp + sellHp <= limitHp)
                        return item.SellPrice;
                }
                return 0;
            case UiShop.ItemType.MpPoint:
                // Same hold-limit rule as the HP case, applied to the MP item.
                Tab_Item itemInfoMp = TableManager.GetItemByID(Global.MpPointItemId);
                if (itemInfoMp != null)
                {
                    int limitMp = itemInfoMp.HoldLimit;
                    int hasMp = PlayerItem.Inst.GetMaterialNumByID(Global.MpPointItemId);
                    int sellMp = (int)item.SellNum;
                    if (hasMp + sellMp <= limitMp)
                        return item.SellPrice;
                }
                return 0;
            case UiShop.ItemType.LimitStone:
                // Same hold-limit rule, applied to the limit-stone item.
                Tab_Item itemInfoLs = TableManager.GetItemByID(Global.LimitStoneItemId);
                if (itemInfoLs != null)
                {
                    int limitLs = itemInfoLs.HoldLimit;
                    int hasLs = PlayerItem.Inst.GetMaterialNumByID(Global.LimitStoneItemId);
                    int sellLs = (int)item.SellNum;
                    if (hasLs + sellLs <= limitLs)
                        return item.SellPrice;
                }
                return 0;
            case UiShop.ItemType.EquipPack:
                {
                    // A single pack expansion is priced only when the resulting equipment capacity
                    // stays inside the configured inclusive range.
                    bool bPackOK = IsValidEquipPackAddNum((int)item.SellNum);
                    if (bPackOK)
                    {
                        return item.SellPrice;
                    }
                    return 0;
                }
            case UiShop.ItemType.EquipPackFull:
                {
                    int canAddNum, unitAddNum;
                    // The full expansion charges for all remaining capacity in SellNum-sized
                    // blocks, using integer division, and only when more than the smallest single
                    // EquipPack step remains. Example: 45 slots left, SellNum 10, SellPrice 3
                    // gives 45 / 10 * 3 = 12.
                    GetEquipPackCanAddNum(out canAddNum, out unitAddNum);
                    if (canAddNum > unitAddNum)
                    {
                        return canAddNum / (int)item.SellNum * (int)item.SellPrice;
                    }
                    else
                    {
                        return 0;
                    }

                }
            default:
                return 0;
        }
    }

    /// <summary>
    /// The cap comes from GetResMaxNum at the lord level with 0 for the last two arguments. The
    /// bought amount comes from GetPercentNumber measured against the player's current stock, and
    /// the result is turned into a price before the discount is applied.
    /// </summary>
    public static float GetResPercentPrice(Tab_ShopItem item, PlayerRes.RES_TYPE res)
    {
        PlayerInfo playerInfo = LobbyNetworkManager.playerInfo;
        int playerMaxLevel = playerInfo.GetLordLevel();
        int maxNum = GetResMaxNum(playerMaxLevel, res, 0, 0);

        PlayerRes playerRes = LobbyNetworkManager.playerRes;
        int curResNum = playerRes.GetResNum(res);
        float percentPrice = GetPercentPrice(item, maxNum, curResNum);

        //兑换折扣
        if (percentPrice >= 1)
        {
            // The discount applies only to prices of at least 1, and the result never drops below
            // 1. Example: price 10 with a 30 percent activity gives ceil(3) = 3 off, so 7. Price 1
            // with 50 percent gives ceil(0.5) = 1 off, clamped back to 1.
            int cheapnum = CheckHcBuyOrExchangeCheapNum(percentPrice);
            percentPrice -= cheapnum;
            if (percentPrice < 1)
            {
                percentPrice = 1;
            }
        }
        return percentPrice;
    }

    /// <summary>
    /// Returns how many hard-currency units to deduct from a price while an HcExchange activity is
    /// valid. The activity's first parameter is read as a percentage and applied with ceiling
    /// rounding, so any nonzero percentage removes at least 1 from a positive price. Returns 0 when
    /// there is no such activity or table row.
    /// </summary>
    public static int CheckHcBuyOrExchangeCheapNum(float price)
    {
        float num = 0; //原始值
        ServerActivity serverActivity = LobbyNetworkManager.serverActivityManager.FindValidAtivityWithType(Global.ActivityType.HcExchange);
        if (serverActivity != null)
        {
            Tab_Activity activity = TableManager.GetActivityByID(serverActivity.tableId);
            if (activity != null)
            {
                // InvariantCulture makes the decimal parsing independent of the device locale.
                num = float.Parse(activity.GetActivityParbyIndex(0), CultureInfo.InvariantCulture);

                num = Mathf.Ceil(price * num / 100);
            }
        }

        return (int)num;
    }

    /// <summary>
    /// Does the same computation as the two-argument overload but skips the discount step. It also
    /// writes the resource amount being bought into resNum.
    /// </summary>
    public static float GetResPercentPrice(Tab_ShopItem item, PlayerRes.RES_TYPE res, ref int resNum)
    {
        PlayerInfo playerInfo = LobbyNetworkManager.playerInfo;
        int playerMaxLevel = playerInfo.GetLordLevel();
        int maxNum = GetResMaxNum(playerMaxLevel, res, 0, 0);

        PlayerRes playerRes = LobbyNetworkManager.playerRes;
        int curResNum = playerRes.GetResNum(res);

        resNum = GetPercentNumber(item, maxNum, curResNum);
        return GetPercentPrice(item, maxNum, curResNum);
    }

    /// <summary>
    /// Turns a unit count into a price by dividing it by the summed price fields and rounding up,
    /// so those fields act as units per currency point. Example: 2500 units at 1000 gives ceil(2.5)
    /// = 3.
    /// </summary>
    private static float GetPercentPrice(Tab_ShopItem item, int maxNum, int curNum)
    {
        int num = GetPercentNumber(item, maxNum, curNum);
        float price = item.SellPrice + item.FixSellPrice;
        return Mathf.Ceil(num / (float)price);
    }

    /// <summary>
    /// Public variant that also exposes the computed unit count through resNum.
    /// </summary>
    public static float GetPercentPrice(Tab_ShopItem item, int maxNum, int curNum, ref int resNum)
    {
        resNum = GetPercentNumber(item, maxNum, curNum);
        return Mathf.Ceil(resNum / (float)(item.SellPrice + item.FixSellPrice));
    }

    /// <summary>
    /// The amount is SellNum plus FixSellNum, cut to maxCanBuyNum, then divided by the summed price
    /// fields and rounded up. Example: 50 offered, cap 30, price 10 gives ceil(3) = 3.
    /// </summary>
    public static float GetCMPrice(Tab_ShopItem item, int maxCanBuyNum)
    {
        float num = item.SellNum + item.FixSellNum;

        if (num > maxCanBuyNum)
        {
            num = maxCanBuyNum;
        }

        float price = item.SellPrice + item.FixSellPrice;
        return Mathf.Ceil(num / (float)(price));
    }

    /// <summary>
    /// Returns, as an integer, the same capped amount that GetCMPrice prices.
    /// </summary>
    public static int GetCMNum(Tab_ShopItem item, int maxCanBuyNum)
    {
        int num = (int)(item.SellNum + item.FixSellNum);

        if (num > maxCanBuyNum)
        {
            num = maxCanBuyNum;
        }
        return num;
    }

    public static bool IsValidEquipPackAddNum(int sellNum)
    {
        // Indexes 0 and 1 of the EquipPackageSize config act as the lower and upper bound, and
        // both ends are inclusive.
        int minValue = Global.GetGameConfigInt(Global.GameConfigType.EquipPackageSize, 0);
        int maxValue = Global.GetGameConfigInt(Global.GameConfigType.EquipPackageSize, 1);
        PlayerMisc misc = LobbyNetworkManager.playerMisc;
        int equipCount = misc.GetEquipSize();
        int curCount = equipCount + sellNum;
        if (curCount >= minValue && curCount <= maxValue)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// canAddNum is the room left below the configured maximum. unitAddNum becomes the smallest
    /// SellNum among all EquipPack rows in the shop table, and stays 10000 when there are no such
    /// rows or none is smaller.
    /// </summary>
    public static void GetEquipPackCanAddNum(out int canAddNum, out int unitAddNum)
    {
        int maxValue = Global.GetGameConfigInt(Global.GameConfigType.EquipPackageSize, 1);
        PlayerMisc misc = LobbyNetworkManager.playerMisc;
        int equipCount = misc.GetEquipSize();
        canAddNum = maxValue - equipCount;
        unitAddNum = 10000;

        foreach (Tab_ShopItem d in TableManager.GetShopItem().Values)
        {
            if (d.ItemType == (int)UiShop.ItemType.EquipPack)
            {
                int sellNum = (int)(d.SellNum);
                if (sellNum < unitAddNum)
                {
                    unitAddNum = sellNum;
                }
            }
        }

    }

    /// <summary>
    /// SellNum plus FixSellNum is treated as a percentage of maxNum, capped at 100. When that share
    /// exceeds the free room (maxNum minus curNum), only a 100 percent item still sells, and it
    /// fills exactly the free room; smaller percentages return 0. Example: max 1000, current 800,
    /// 30 percent gives 300 &gt; 200, so 0; 100 percent gives 200.
    /// </summary>
    public static int GetPercentNumber(Tab_ShopItem item, int maxNum, int curNum)
    {
        int num = (int)(item.SellNum + item.FixSellNum);
        int sellNum = num;

        int resPercent = sellNum > 100 ? 100 : sellNum;

        int percentMax = maxNum * resPercent / 100;
        int percentCur = maxNum - curNum;
        if (percentMax > percentCur)
        {
            if (resPercent == 100)
            {
                return percentCur;
            }
            return 0;
        }

        return percentMax;
    }

    /// <summary>
    /// Treats SellNum plus FixSellNum as an absolute amount and clips it to the free room. If
    /// curNum exceeds maxNum, the result is negative.
    /// </summary>
    public static int GetValueNumber(Tab_ShopItem item, int maxNum, int curNum)
    {
        int num = (int)(item.SellNum + item.FixSellNum);

        int percentCur = maxNum - curNum;
        return Mathf.Min(num, percentCur);
    }

    /// <summary>
    /// Returns the hero row's icon, or -1 when the hero ID has no row.
    /// </summary>
    public static int GetLordPotraitId(int heroID)
    {
        Tab_HeroAttribute hero = TableManager.GetHeroAttributeByID(heroID);
        if (hero != null)
        {
            return hero.Icon;
        }
        return -1;
    }

    public static void ChangeArmyLordPotrait(NwSlgArmy armyData, UISprite portraitIcon)
    {
        if (armyData.GetArmyName() != SlgManager.GetMySelfName())
        {
            ChangeSpriteAtlas(portraitIcon, armyData.m_newHero.PortraitId);
        }
        else
        {
            ChangeSpriteAtlas(portraitIcon, armyData.m_newHero.PortraitId);
        }
    }

    /// <summary>
    /// Keeps at most one lord model as the first child of lordRoot. A first child whose name
    /// contains the model name for vipLevel is reused; any other first child is destroyed, and a
    /// fresh instance is loaded from Resources. vipLevel must be 0 through 5 to index the name
    /// table.
    /// </summary>
    public static GameObject CreateOrUpdateUILordMesh(GameObject lordRoot, int vipLevel, string animationName,bool enableCollider = false)
    {
        string path = "Art/UI_Art/";
        string[] names = new string[] { "UIPivot_Lord_0", "UIPivot_Lord_1", "UIPivot_Lord_2", "UIPivot_Lord_3", "UIPivot_Lord_4", "UIPivot_Lord_5" };

        Transform controlTransform = null;
        if (lordRoot.transform.childCount > 0)
        {
            controlTransform = lordRoot.transform.GetChild(0);
        }

        string modelName = names[vipLevel];

        bool isDiff = false;
        GameObject lordTemplate = null;

        if (controlTransform == null) //根下无对象
        {
            isDiff = true;
        }
        else if (controlTransform.name.Contains(modelName))
        {
            lordTemplate = controlTransform.gameObject;
        }
        else
        {
            isDiff = true;
            // Destroy takes effect at the end of the frame, so the old object still counts as a
            // child until then.
            UnityEngine.Object.Destroy(controlTransform.gameObject);
        }

        if (isDiff)
        {
            lordTemplate = (GameObject)Resources.Load(path + modelName);
            lordTemplate = (GameObject)GameObject.Instantiate(lordTemplate);

            //模型缩放大小等插值调整
            Vector3 unitVector3 = lordTemplate.transform.localScale;
            // Scale and rotation are captured before reparenting and written back afterwards,
            // because assigning parent keeps the world transform and would otherwise change the
            // local values.
            Quaternion unitQ = lordTemplate.transform.localRotation;
            lordTemplate.transform.parent = lordRoot.transform;
            lordTemplate.transform.localPosition = Vector3.zero;
            lordTemplate.transform.localScale = unitVector3;
            lordTemplate.transform.localRotation = unitQ;
        }

        if (lordTemplate != null)
        {
            // Every model, new or reused, is turned 180 degrees around Y, and its
            // ActionManagerGuider is reinitialised before the looping animation starts.
            lordTemplate.transform.localRotation = Quaternion.Euler(0, 180, 0);
            ActionManagerGuider mg = lordTemplate.GetComponentInChildren<ActionManagerGuider>();
            mg.InitActionManager();
            mg.m_actionManager.PlayLoop(animationName);
        }

        // The collider state is set on every call, so passing false turns off a collider enabled
        // by an earlier call.
        lordTemplate.collider.enabled = enableCollider;

        return lordTemplate;
    }
    ////根据地图ID获取排序信息////
    public static int GetSortIndexViaAtlasId(int atlasid)
    {
        // Atlas IDs with no row sort as 0.
        Tab_MapAtlas atlasTab = TableManager.GetMapAtlasByID(atlasid);
        if (atlasTab != null)
        {
            return atlasTab.SortIndex;
        }
        return 0;
    }
    ////////////////////
    public static string GetPrefabNameWithColor(Tab_ActorPrefab ap)
    {
        // Wraps the localized costume name in NGUI color markup; for example, a NameColor of
        // ff0000 gives "[ff0000]Name[-]". Null input gives an empty string.
        string str = string.Empty;
        if (ap != null)
        {
            str = string.Format("[{0}]{1}[-]", ap.NameColor, Global.GetString(ap.CostumeName));
        }
        return str;
    }

    //是否为新手教学相关展示数据
    public static bool IsRaidTutorialData()
    {
      
        return false;
    }

    //统计资源
    public static int CountResMaxTime(PlayerCity playerCity, PlayerRes.RES_TYPE resType)
    {
        // Returns the longest remaining time, in seconds, until a producing foothold of resType
        // reaches its cap. Only buildings whose function ID is 1001 count, and the result is 0
        // when none qualify or all have reached their cap.
        int maxSec = 0;
        for (int i = 0; i < playerCity.GetFootholdSize(); i++)
        {
            NwFoothold fhData = playerCity.GetFootholdInfoByIndex(i);
            if (fhData != null)
            {
                Tab_BuildingBase basbuild = TableManager.GetBuildingBaseByID(fhData.m_currentBuildId);
                if (basbuild != null)
                {
                    Tab_NodeFunction nodeFuntion = TableManager.GetNodeFunctionByID(basbuild.OtherFunction);
                    if (nodeFuntion != null)
                    {
                        if (nodeFuntion.FunctionID == 1001) //产量
                        {
                            long createTimeSec = 0;
                            // TryParse sets createTimeSec to 0 when the stored value is missing or
                            // unparsable.
                            long.TryParse(fhData.FunctionDefaultP1, out createTimeSec); //建造时间

                            int CoolingTime = nodeFuntion.CoolingTime;
                            int GetResType = nodeFuntion.GetParbyIndex(0);
                            int increaseCTime = nodeFuntion.GetParbyIndex(2);
                            int increaseResMax = nodeFuntion.GetParbyIndex(3);
                            if (GetResType == (int)resType)
                            {
                                long passTime = Global.GetServerTimeInterval(createTimeSec);
                                // Counts the whole cooling cycles elapsed. The cap is reached
                                // after increaseResMax / increaseCTime cycles, and the remaining
                                // cycles times CoolingTime give the seconds left. Example:
                                // CoolingTime 60, 300 seconds passed, cap 1000, step 100 gives 5
                                // cycles done and 10 needed, so (10 - 5) * 60 = 300 seconds.
                                int curTime = (int)(passTime / CoolingTime);
                                int timeMax = increaseResMax / increaseCTime;
                                int timeLeft = (timeMax - curTime) * CoolingTime;
                                if (timeLeft > maxSec)
                                {
                                    maxSec = timeLeft;
                                }
                            }
                        }
                    }
                }
            }

        }
        return maxSec;
    }

    //取技能等级
    public static int GetSkillLv(int skillItemID)
    {
        // Returns 0 when the ID has no item row.
        Tab_Item tabItem = TableManager.GetItemByID(skillItemID);
        if (tabItem != null)
            return tabItem.LV;
        return 0;
    }

    public static string ColorToString(Color color)
    {
        // Writes the channels in alpha, red, green, blue order; StringToColor reads them back in
        // the same order.
        return "" + color.a + "," + color.r + "," + color.g + "," + color.b;
    }

    public static Color StringToColor(string str)
    {
        // Expects four comma-separated floats in the order ColorToString writes them and reorders
        // them into the Color constructor's r, g, b, a arguments.
        string[] strArr = str.Split(',');
        float a = float.Parse(strArr[0]);
        float r = float.Parse(strArr[1]);
        float g = float.Parse(strArr[2]);
        float b = float.Parse(strArr[3]);
        return new Color(r, g, b, a);
    }

    public static void ChangeFlagIcon(UISprite fg, UISprite bg, string flagStr)
    {
        // An empty flag string shows the question-mark icon in red on white. Otherwise the string
        // holds three '|'-separated IDs: the flag icon, the background color and the foreground
        // color.
        if (flagStr == string.Empty)
        {
            fg.spriteName = "Guildicon_Questionmark";
            bg.color = Color.white;
            fg.color = Color.red;
        }
        else
        {
            string[] str = flagStr.Split('|');
            int id1 = int.Parse(str[0]);
            int id2 = int.Parse(str[1]);
            int id3 = int.Parse(str[2]);
            Tab_FlagSetting flagInfo = TableManager.GetFlagSettingByID(id1);
            Tab_FlagColorSetting buttomColor = TableManager.GetFlagColorSettingByID(id2);
            Tab_FlagColorSetting toppColor = TableManager.GetFlagColorSettingByID(id3);
            fg.spriteName = flagInfo.FlagIcon;
            // Color table components stored as 0 to 255 are divided by 255 to fit Unity's 0 to 1
            // range.
            bg.color = new Color(buttomColor.R / 255f, buttomColor.G / 255f, buttomColor.B / 255f, buttomColor.A / 255f);
            fg.color = new Color(toppColor.R / 255f, toppColor.G / 255f, toppColor.B / 255f, toppColor.A / 255f);
        }
    }


    //检测新增加活动条目
    public static void CheckAndMsgNewAtivity(ServerActivityManager oldManager, ServerActivityManager newManger)
    {
        // Announces each of the first 25 activity types that is valid in newManger but not in
        // oldManager; types that ended or stayed valid produce no message. Both flag sets are
        // filled first, and messages are queued only while a UIChannelManager is active.
        bool[] oldCheck = new bool[25];
        bool[] newCheck = new bool[25];
        for (int i = 0; i < 25; i++)
        {
            ServerActivity oldActivity = oldManager.FindValidAtivityWithType((Global.ActivityType)i);
            oldCheck[i] = oldActivity != null ? true : false;
            ServerActivity newActivity = newManger.FindValidAtivityWithType((Global.ActivityType)i);
            newCheck[i] = newActivity != null ? true : false;
        }
        for (int i = 0; i < 25; i++)
        {
            if (!oldCheck[i] && newCheck[i])
            {
                ServerActivity newActivity = newManger.FindValidAtivityWithType((Global.ActivityType)i);
                Tab_Activity tab = TableManager.GetActivityByID(newActivity.tableId);
                if (tab != null)
                {
                    if (UIChannelManager.Active)
                    {
                        string msg = Global.GetString(tab.ActivityGameInfo);
                        // The same text goes to the message queue and to its panel, and then the
                        // detailed GameInfo view is refreshed.
                        UIChannelManager.Active.AddToMessageQueue(UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty);
                        UIChannelManager.Active.AddToMessageQueuePanel(UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty);
                        UIChannelManager.Active.RefreshDetailedInfo(UIChannelManager.CheckType.GameInfo, string.Empty, string.Empty);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets each slot of the shared activityIsChangeArray and marks a type as changed when its
    /// validity differs between the previous check time and now. The returned array is the shared
    /// static instance, so the next call overwrites what an earlier caller holds.
    /// </summary>
    public static bool[] CheckActivitIsChange(ServerActivityManager manager)        ////检测特殊变动
    {
        //读取上次检测时间
        int lastTime = activityLastCheckTime;
        int curTime = (int)Global.GetCurServerTime();

        for (int i = 0; i < 25; i++)
        {
            activityIsChangeArray[i] = false;
            //限时活动
            if (i == 0 || i == 7 || i == 3 || i == 14 || i == 15 || i == 11 || i == 12 || i == 13 || i == 19 || i == 20 || i == 21 || i == 22 || i == 23 || i == 24)
            {
                // These indexes are skipped and stay false in the returned array.
                continue;
            }
            bool lastValid = manager.CheckActivityIsValid(i, lastTime);
            bool validNow = manager.CheckActivityIsValid(i, curTime);

            bool setByValid = false;

            // setByValid is true only when an activity opens; when one closes, the flag is set
            // with setByValid false, which selects the closing text below.
            if (lastValid == false && validNow == true)
            {
                activityIsChangeArray[i] = true;
                setByValid = true;
            }
            if (lastValid == true && validNow == false)
            {
                activityIsChangeArray[i] = true;
                setByValid = false;
            }

            if (UIChannelManager.Active && activityIsChangeArray[i])
            {
                //缓存活动聊天信息
                ServerActivity serverActivity = manager.FindWithTypeNotCheckValid(i);
                if (serverActivity != null)
                {
                    Tab_Activity tab = TableManager.GetActivityByID(serverActivity.tableId);
                    string msg = string.Empty;
                    if (setByValid)
                    {
                        // Opening text comes from ActivityGameInfo. For activity types other than
                        // 1, 7 and 8, it is a format string filled with the server activity's name
                        // and description.
                        string msgOpen = Global.GetString(tab.ActivityGameInfo);
                        if (tab.ActivityType == 1 || tab.ActivityType == 7 || tab.ActivityType == 8)	//投降大冲突，跃进冲突，异民族冲突
                        {
                            msg = msgOpen;
                        }
                        else
                        {
							msg = string.Format(msgOpen, serverActivity.name, serverActivity.desc);
                        }
                    }
                    else
                    {
                        // Closing text comes from CloseInfo and, outside types 1, 7 and 8, is
                        // formatted with the name only.
                        string msgOpen = Global.GetString(tab.CloseInfo);
                        if (tab.ActivityType == 1 || tab.ActivityType == 7 || tab.ActivityType == 8)	//投降大冲突，跃进冲突，异民族冲突
                        {
                            msg = msgOpen;
                        }
                        else
                        {
							msg = string.Format(msgOpen, serverActivity.name);
                        }
                    }

                    if (setByValid && i == 6)        /////////////每日在线领取修改,打活动信息之前
                    {
                        NetworkDailyAward.CheckOnlineAward();
                    }

                    // shieldMsg true means the message is shown. Only the closing of index 8, and
                    // the closing of index 10 when param6 equals RunTag, are kept out of the chat.
                    bool shieldMsg = true;
                    if (setByValid)
                    {

                    }
                    else
                    {
                        if (i == 8) //和谐度
                        {
                            shieldMsg = false;
                        }
                        else if (i == 10) //跳动作不输出聊天栏
                        {
                            if (serverActivity.param6.Equals(ServerActivityManager.RunTag))
                            {
                                shieldMsg = false;
                            }

                        }
                    }



                    if (shieldMsg)
                    {
                        UIChannelManager.Active.AddToMessageQueue(UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty);
                        UIChannelManager.Active.AddToMessageQueuePanel(UIChannelManager.CheckType.GameInfo, string.Empty, msg, string.Empty);
                        UIChannelManager.Active.RefreshDetailedInfo(UIChannelManager.CheckType.GameInfo, string.Empty, string.Empty);
                    }
                }

            }
        }
        //保存这次检测时间
        activityLastCheckTime = curTime;
        return activityIsChangeArray;
    }
    ////获取天数
    public static int GetDaySince1970FromTime(int time)
    {
        // Integer division by 86400 seconds gives whole days since the epoch, plus one so the
        // first day counts as day 1. Example: time 90000 gives 1 + 1 = 2.
        return time / 86400 + 1;
    }

    ////得到一年的天数////
    public static int GetDayOfYearFromTime(int time)
    {
        // No local-time conversion is applied, so the day of year follows the calendar of the
        // epoch-based input, that is UTC.
        DateTime d = new DateTime(1970, 1, 1, 0, 0, 0);
        d = d.AddSeconds(time);
        return d.DayOfYear;
    }

    public static int GetHourOfDayFromTime(int time)
    {
        // The hour follows the same epoch-based calendar, with no time-zone shift.
        DateTime d = new DateTime(1970, 1, 1, 0, 0, 0);
        d = d.AddSeconds(time);
        return d.Hour;
    }


    public static string GetDayByTime(int time)
    {
        if (time == 0)
        {
            // A time of 0 is replaced by the current server time minus 10000 seconds.
            // ToShortDateString uses the current culture's date format.
            time = (int)Global.GetCurServerTime() - 10000;
        }
        DateTime d = new DateTime(1970, 1, 1, 0, 0, 0);
        d = d.AddSeconds(time);
        return d.ToShortDateString();
    }

    public static void GetAllArmyNum(ref int curNum, ref int totalNum)
    {
        // Adds to the caller's values instead of resetting them, so both refs must start at 0 to
        // get plain totals.
        foreach (NwSlgArmy data in LobbyNetworkManager.playerArmy.GetArmyList())
        {
            totalNum += data.GetMaxArmyNum();
            curNum += data.GetArmyNum();
        }
    }

    public static int GetResourcePrice(List<int> exChangeIndex, List<int> needNum)
    {
        int outPrice = 0;
        for (int i = 0; i < exChangeIndex.Count; i++)
        {
            Tab_HcExchangeRate exchangeInfo = TableManager.GetHcExchangeRateByID(exChangeIndex[i]);
            float fprice = (float)needNum[i] / exchangeInfo.ExchangeRate;
            int price = (int)Mathf.Ceil(fprice);

            if (exchangeInfo.ID >= 1 && exchangeInfo.ID <= 6 && price >= 1)
            {
                int cheapnum = CheckHcBuyOrExchangeCheapNum(price);
                if (cheapnum > 0)
                {
                    price -= cheapnum;

                    if (price < 1)
                    {
                        price = 1;
                    }
                }
            }

            outPrice += price;
        }
        return outPrice;
    }

    public static bool ArmyCanUpdate(int unitId, Tab_BuildingBase buildData)
    {
        // Looks up the next unit level (unitId + 1). It is upgradable only if that level belongs
        // to this building's class, the player holds enough EXP for it, and the EXP cap at the
        // current lord level can store that amount.
        bool canUpdate = false;
        int exp = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
        Tab_UnitAttribute unitAttr = TableManager.GetUnitAttributeByID(unitId + 1);
        if (unitAttr != null)
        {
            Tab_DBArmyTroopSave saveTroopInfo = TableManager.GetDBArmyTroopSaveByID(unitAttr.DBSaveId);
            if (saveTroopInfo != null)
            {
                if (saveTroopInfo.UnitSaveId == buildData.Class && exp >= unitAttr.Exp)
                {
                    bool isLordStore = GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.EXP, 0, 0) >= unitAttr.Exp;
                    if (isLordStore)
                    {
                        canUpdate = true;
                    }
                }
            }
        }
        return canUpdate;
    }

    public static bool ArmyCanUpdate(int unitId)
    {
        // Finds the player's foothold for the unit's class, loads its current building row and
        // hands off to the two-argument overload. Returns false when any lookup fails.
        bool canUpdate = false;
        int exp = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
        Tab_UnitAttribute unitAttr = TableManager.GetUnitAttributeByID(unitId + 1);
        if (unitAttr != null)
        {
            Tab_DBArmyTroopSave saveTroopInfo = TableManager.GetDBArmyTroopSaveByID(unitAttr.DBSaveId);
            if (saveTroopInfo != null)
            {
                ClientFoothold city = SlgManager.GetClientFootHold(saveTroopInfo.UnitSaveId);
                if (city != null)
                {
                    Tab_BuildingBase data = DataTables.GetSlgBuildBaseData(city.data.m_currentBuildId);
                    if (data != null)
                    {
                        canUpdate = ArmyCanUpdate(unitId, data);
                    }
                }
            }
        }
        return canUpdate;
    }
    /// <summary>
    /// 获取礼物的资源值
    /// </summary>
    /// <param name="giftTab"></param>
    /// <returns></returns>
    public static int GetGiftResNum(Tab_Gift giftTab)
    {
        // GiftType 1 returns parameter 1 as a plain integer. GiftType 2 reads parameter 0 as a
        // resource type and parameter 1 as a percentage, then returns that share of the resource
        // cap for the current lord, main-city and barrack levels. Example: cap 20000 and parameter
        // 25 gives 5000. Other types or a null gift give 0.
        int ret = 0;
        if (giftTab != null)
        {
            switch (giftTab.GiftType)
            {
                case 1://纯数字的情况
                    ret = int.Parse(giftTab.GetGiftParbyIndex(1));
                    break;
                case 2://资源兑换比例的情况
                    {
                        int resType = int.Parse(giftTab.GetGiftParbyIndex(0));
                        float resVal = float.Parse(giftTab.GetGiftParbyIndex(1), CultureInfo.InvariantCulture) / 100f;
                        int playerMaxLevel = LobbyNetworkManager.playerInfo.GetLordLevel();
                        int cityLv = GlobalFunction.GetMainCityLv();
                        // Only the first level returned for the barrack building kind is used.
                        int warehouseLv = GlobalFunction.FindBuildLvListForBuildKind(DataTables.GameConst.BarrackBuildingKind, 0, 0)[0];
                        int maxNum = GetResMaxNum((PlayerRes.RES_TYPE)resType, playerMaxLevel, cityLv, warehouseLv);
                        ret = (int)(maxNum * resVal);
                        break;
                    }
            }
        }
        return ret;
    }

    /// <summary>
    /// 找到第一个港口据点信息
    /// </summary>
    /// <returns></returns>
    public static NwFoothold FindFirstPortal()
    {
        // Returns the first foothold, in GetFhData order, whose current building kind is the
        // portal kind, or null if there is none.
        NwFoothold foothold = null;
        foreach (NwFoothold fh in SlgManager.GetFhData())
        {
            Tab_BuildingBase build = TableManager.GetBuildingBaseByID(fh.m_currentBuildId);
            if (build.Kind == DataTables.GameConst.PortalBuildingKind)
            {
                foothold = fh;
                break;
            }
        }
        return foothold;
    }
    /// <summary>
    /// 获得支持指定资源总量需要军营达到的等级
    /// </summary>
    /// <param name="exp"></param>
    public static int GetNeedBarrackLvForExp(int exp)
    {
        // Subtracts the lord level row's value at index 5 from exp. It then returns the 1-based
        // position of the first level threshold that covers the remainder. Example: thresholds
        // 100, 300, 600 and a remainder of 250 give 2. Returns 0 when no threshold is large enough
        // or the row is missing.
        Tab_LordLvAttribute d = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());

        int resNum = exp - d.GetResNumbyIndex(5);
        int needLv = 0;

        Tab_ResourcesRevise resRevTab = TableManager.GetResourcesReviseByID(6); // 资源上限
        if (resRevTab != null)
        {
            for (int i = 0; i < resRevTab.GetLvCount(); i++)
            {
                int resLv = resRevTab.GetLvbyIndex(i);
                if (resNum <= resLv)
                {
                    needLv = i + 1;
                    break;
                }
            }
        }
        return needLv;
    }

    /// <summary>
    /// 检查新兵种是否解锁
    /// </summary>
    /// <returns></returns>
    public static bool CheckArmyUnlock()
    {
        bool isNew = false;
        return isNew;
    }
    /// <summary>
    /// 检查新服饰是否解开锁
    /// </summary>
    public static bool CheckCostumeUnlock()
    {
        bool isNew = false;        
        return isNew;
    }
    /// <summary>
    /// 根据拟定数量添加预设物体的拷贝，并调用回调函数更新对应参数
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <param name="list"></param>
    /// <param name="RefreshItem"></param>
    public static void AddCopyChild<T>(GameObject parent, GameObject child, List<T> list, RefreshChildDelegate<T> RefreshItem)
    {
        // Creates copies of child only when parent has fewer children than the list has items.
        // Extra children are deactivated, not destroyed, so they are reused on later calls.
        // Example: 5 children and 3 items leave 00 to 02 active and hide the last two.
        if (parent.transform.childCount < list.Count)
        {
            int copyCount = list.Count - parent.transform.childCount;
            for (int i = 0; i < copyCount; ++i)
            {
                GameObject copy = NGUITools.AddChild(parent, child, false);
                // The copy gets the template's local scale, whatever scale it had after AddChild.
                copy.transform.localScale = child.transform.localScale;
            }
        }

        for (int i = 0; i < parent.transform.childCount; ++i)
        {
            GameObject copy = parent.transform.GetChild(i).gameObject;
            if (i < list.Count)
            {
                copy.SetActive(true);
                // Each active copy is renamed to its two-digit index before RefreshItem receives
                // it with the matching list item.
                copy.name = i.ToString("00");
                RefreshItem(copy, list[i]);
            }
            else
            {
                copy.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 根据剩余时间计算指挥部槽位所需钻石
    /// </summary>
    public static int GetCommandSlotHCNumByTime(int leftTime, Global.CommandSlotType type)
    {
        // The cost is leftTime divided by the BUILD_CD row's exchange rate and rounded up. type is
        // not read.
        Tab_HcExchangeRate rate = TableManager.GetHcExchangeRateByID((int)PlayerRes.RES_TYPE.BUILD_CD); // 指挥官 基础数值

        int hcNum = 1 * (Mathf.CeilToInt(leftTime / rate.ExchangeRate));  //每1小时多少钻石

        return hcNum;
    }

    /// <summary>
    /// 获取可以升级的据点?必须是友军
    /// </summary>
    public static List<int> GetUpgradableFootholdIds()
    {
        // Outside self mode, the list stays empty. In self mode, it collects the IDs of footholds
        // whose building level is above 0 and sorts them in ascending order.
        List<int> footholdIds = new List<int>();

        if (SlgManager.IsInSelfMode())
        {
            for (int i = 0; i < SlgManager.GetFhData().Count; ++i)
            {
                Tab_BuildingBase building = TableManager.GetBuildingBaseByID(SlgManager.GetFhData()[i].m_currentBuildId);
                if (building != null && building.Level > 0)
                {
                    footholdIds.Add((int)SlgManager.GetFhData()[i].m_id);
                }
            }

            footholdIds.Sort();
        }

        return footholdIds;
    }

    public static string GetVersionNumber()
    {
        string ver = string.Empty;

        // On Android, the version name is read through JNI from a Java helper class, passing the
        // current activity; on other platforms the result is an empty string.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaClass utilClass = new AndroidJavaClass("com.walnut.baidupush.Utils");
            AndroidJavaObject objActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            ver = utilClass.CallStatic<string>("getVersionName", objActivity);
        }

        return ver;
    }

    public static string MapToString_Int_Int(Dictionary<int, int> _map)
    {
        // Flattens the map into alternating key,value pairs joined by commas, in dictionary
        // enumeration order. Example: {1:5, 2:7} gives "1,5,2,7". A null or empty map gives an
        // empty string.
        string retStr = string.Empty;
        if (_map != null && _map.Count > 0)
        {
            foreach (int i in _map.Keys)
            {
                int val = _map[i];
                if (retStr == string.Empty)
                {
                    retStr += (string.Empty + i + "," + val);
                }
                else
                {
                    retStr += ("," + i + "," + val);
                }
            }
        }
        return retStr;
    }

    public static string MapToString_Int_Str(Dictionary<int, string> _map)
    {
        // Uses the same key,value layout as MapToString_Int_Int, with string values.
        string retStr = string.Empty;
        if (_map != null && _map.Count > 0)
        {
            foreach (int i in _map.Keys)
            {
                string val = _map[i];
                if (retStr == string.Empty)
                {
                    retStr += (string.Empty + i + "," + val);
                }
                else
                {
                    retStr += ("," + i + "," + val);
                }
            }
        }
        return retStr;
    }

    //时分秒保持2位
    public static string GetBuildLeftTimeString(int second)
    {
        // Formats hours, minutes and seconds with two-digit minutes and seconds. A negative
        // seconds field is clamped to 0. Example: 3725 gives 01:02:05 and 40000 gives 11:06:40.
        if ((second / 3600) >= 10)
        {
            return string.Format("{0}:{1:D2}:{2:D2}", (second / 3600), (second / 60) % 60, second % 60 < 0 ? 0 : second % 60);
        }

        return string.Format("{0:D2}:{1:D2}:{2:D2}", (second / 3600), (second / 60) % 60, second % 60 < 0 ? 0 : second % 60);
    }

    //勿删整体算法，扩展时为了保证参数唯一性，需按照此方法。
    public static int ItemUseTypeTransformationToEquipType(int itemUseType)
    {
        // Results below 0 clamp to 0, so every use type below the offset maps to equip type 0.
        // EquipTypeTransformationToItemUseType reverses the mapping only for use types at or above
        // the offset.
        int equipType = itemUseType - Global.EquipUseTypeOffset;
        if (equipType < 0)
            equipType = 0;
        return equipType;
    }
    //勿删整体算法，扩展时为了保证参数唯一性，需按照此方法。
    public static int EquipTypeTransformationToItemUseType(int equipType)
    {
        int itemUseType = equipType + Global.EquipUseTypeOffset;
        return itemUseType;
    }

    //生成装备分解掉落
    public static bool CreatEquipmentDecomposeDrop(EquipItem equipItem, out List<int> resIdArray, out List<int> resNumArray, out List<int> itemIdArray, out List<int> itemNumArray)
    {
        // The output lists are created before any lookup, so callers receive empty lists when the
        // decompose row is missing.
        resIdArray = new List<int>();
        itemIdArray = new List<int>();
        resNumArray = new List<int>();
        itemNumArray = new List<int>();

        Tab_EquipmentDecompose equipmentDecomposeTable = TableManager.GetEquipmentDecomposeByID(equipItem.origLv);
        if (equipmentDecomposeTable != null)
        {
            // rank is 1-based when it picks the drop ID from the row keyed by the original level.
            // CreateDrop then receives origLv as point, totalEnforceTime + 1 as fhid and battle
            // end type 3.
            int dropId = equipmentDecomposeTable.GetDropbyIndex(equipItem.rank - 1);
            bool createDropIsPass = GlobalFunction.CreateDrop(dropId, equipItem.origLv, equipItem.totalEnforceTime + 1, 3, 0, 0, out resIdArray, out resNumArray, out itemIdArray, out itemNumArray);
            if (createDropIsPass)
            {
                return true;
            }
        }
        return false;
    }

    //生成物品掉落
    public static bool CreateDrop(int dropId, int point, int fhid, int battleEndType, float exCoefficientRS, float exCoefficientP, out List<int> resIdArray, out List<int> resNumArray, out List<int> itemIdArray, out List<int> itemNumArray)
    {
        // The out lists are created first, so every out parameter holds a list before the helpers
        // run.
        resIdArray = new List<int>();
        itemIdArray = new List<int>();
        resNumArray = new List<int>();
        itemNumArray = new List<int>();
        try
        {
            //生成资源掉落(攻城血战中掉落资源不能受联盟科技的加成)
            bool isDropRes = GlobalFunction.CreateDropRes(dropId, point, fhid, battleEndType, exCoefficientRS, out resIdArray, out resNumArray);

            //生成道具掉落
            bool isDropItem = GlobalFunction.CreateDropItem(dropId, point, fhid, battleEndType, exCoefficientP, out itemIdArray, out itemNumArray);

            // True when either resources or items dropped.
            return isDropRes || isDropItem ? true : false;
        }
        catch (Exception e)
        {
            // An exception from either helper is logged, and the method then returns false.
            Debug.LogError(e.ToString());
        }
        return false;
    }
}
