/*
 * Tracks free chest draws for two chest tiers. Bronze maps to the chests1 fields and Gold to the
 * chests3 fields, while None and Silver have no state and return 0 from every switch. Cooldown end
 * times are server timestamps compared against Global.GetCurServerTime, and IsCanFreeChest reports
 * whether either tier has a free draw left with its cooldown over. GetTotalNeedCostCount turns a
 * chest type and a buy type into a price, using the gacha settings table and the lord level table.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using VelbeRio.Table;

public class PlayerGacha 
{
    private string uuid;
    private int chests1CdEndTime;
    private int chests3CdEndTime;
    private int chests1RemainFreeCount;
    private int chests3RemainFreeCount;
    private int lastTime;

	public PlayerGacha()
    {
        chests1CdEndTime = 0;
        chests3CdEndTime = 0;
        // These defaults hold only until FromSFSObject overwrites every field from the server
        // data.
        chests1RemainFreeCount = 5;
        chests3RemainFreeCount = 1;
        lastTime = 0;
    }

    public void FromSFSObject(ISFSObject data)
    {
        uuid = data.GetUtfString("uuid");
        chests1CdEndTime = data.GetInt("chests1CdEndTime");
        chests3CdEndTime = data.GetInt("chests3CdEndTime");
        chests1RemainFreeCount = data.GetInt("chests1RemainFreeCount");
        chests3RemainFreeCount = data.GetInt("chests3RemainFreeCount");
        lastTime = data.GetInt("lastTime");
    }

    public int GetChests1CdEndTime()
    {
        return chests1CdEndTime;
    }

    public int GetChests1RemainFreeCount()
    {
        return chests1RemainFreeCount;
    }

    public int GetChests3CdEndTime()
    {
        return chests3CdEndTime;
    }

    public int GetChests3RemainFreeCount()
    {
        return chests3RemainFreeCount;
    }

    public void SubChests1RemainFreeCount()
    {
        // Changes only the local count; the next FromSFSObject replaces it.
        chests1RemainFreeCount--;
    }

    public void SubChests3RemainFreeCount()
    {
        chests3RemainFreeCount--;
    }

    /// <summary>
    /// Bronze takes its maximum from the table's ResetPar1 and Gold is fixed at 1. The table row is
    /// fetched for every type but read only for Bronze.
    /// </summary>
    public int GetChestMaxFreeCount(Global.ChestGachaType type)
    {
        int maxCount = 0;
        Tab_GachaSetting gachaTableData = TableManager.GetGachaSettingByID((int)type);
        switch (type)
        {
            case Global.ChestGachaType.None:
                break;
            case Global.ChestGachaType.Bronze:
                maxCount = gachaTableData.ResetPar1;
                break;
            case Global.ChestGachaType.Silver:
                break;
            case Global.ChestGachaType.Gold:
                maxCount = 1;
                break;
            default:
                break;
        }
        return maxCount;
    }

    public int GetChestRemainFreeCount(Global.ChestGachaType type)
    {
        int remainCount = 0;
        switch (type)
        {
            case Global.ChestGachaType.None:
                break;
            case Global.ChestGachaType.Bronze:
                remainCount = chests1RemainFreeCount;
                break;
            case Global.ChestGachaType.Silver:
                break;
            case Global.ChestGachaType.Gold:
                remainCount =chests3RemainFreeCount;
                break;
            default:
                break;
        }
        return remainCount;
    }

    public bool IsCanFreeChest()
    {
        bool canTwo = false;
        bool canFour = false;

        if (chests1RemainFreeCount > 0)
        {
            // A tier is ready when it has draws left and its cooldown end is at or before the
            // current server time.
            canTwo = (GetLeftCDTime(Global.ChestGachaType.Bronze) <= 0);
        }

        if (chests3RemainFreeCount > 0)
        {
            canFour = (GetLeftCDTime(Global.ChestGachaType.Gold) <= 0);
        }

        if (canTwo || canFour)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetLeftCDTime(Global.ChestGachaType type)
    {
        int leftTime = 0;
        switch (type)
        {
            case Global.ChestGachaType.None:
                break;
            case Global.ChestGachaType.Bronze:
                // Remaining time is the end stamp minus the current server time, so zero or less
                // means the cooldown is over. Example: an end of 1000 at time 940 leaves 60.
                leftTime = GetChests1CdEndTime() - (int)Global.GetCurServerTime();
                break;
            case Global.ChestGachaType.Silver:
                break;
            case Global.ChestGachaType.Gold:
                leftTime = GetChests3CdEndTime() - (int)Global.GetCurServerTime();
                break;
            default:
                break;
        }
        return leftTime;
    }

    public int GetTotalNeedCostCount(Global.ChestGachaType type, Global.ChestGachaBuyType buyType, out Global.ChestGachaCostType costType)
    {
        int totalCount = 0;
        Tab_GachaSetting gachaTab = TableManager.GetGachaSettingByID((int)type);
        // costType is set from the table before the lord level check, so it is filled in even when
        // the total stays 0.
        costType = (Global.ChestGachaCostType)gachaTab.CostType;
        Tab_LordLvAttribute lordLvTab = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
        // When there is no lord level row, the total stays 0 for every buy type.
        if (lordLvTab != null)
        {
            int singleCount = GetNeedCostCount(gachaTab);

            switch (buyType)
            {
                case Global.ChestGachaBuyType.Free:
                    break;
                case Global.ChestGachaBuyType.Single:
                    totalCount = singleCount;
                    break;
                case Global.ChestGachaBuyType.Ten:
                    //单抽十连折扣率
                    float gachaTenBuyRate = 1;
                    // Only Gold applies the configured ten-draw rate (fallback 0); other types pay
                    // full price for ten, so a single cost of 15 gives 150.
                    if (type == Global.ChestGachaType.Gold)
                    {
                        gachaTenBuyRate = Global.GetGameConfig(Global.GameConfigType.GachaTenBuyRate, 0);
                    }

                    // The product is rounded to the nearest whole count when a discount leaves a
                    // fraction, for example 15 times 10 times 0.95.
                    totalCount = Mathf.RoundToInt(singleCount * 10 * gachaTenBuyRate);

                    break;
                default:
                    break;
            }
        }
        return totalCount;
    }

    private int GetNeedCostCount(Tab_GachaSetting gachaTab)
    {
        int count = 0;
        Global.ChestGachaCostType costType = (Global.ChestGachaCostType)gachaTab.CostType;
        switch (costType)
        {
            case Global.ChestGachaCostType.FloatGold:
                // FloatGold scales with lord level: the level row's RewardCoin times cost
                // parameter 0, so 500 times 3 gives 1500.
                Tab_LordLvAttribute lordLvTab = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
                if (lordLvTab != null)
                {
                    count = lordLvTab.RewardCoin * gachaTab.GetCostParbyIndex(0);
                }
                break;
            case Global.ChestGachaCostType.SpecialItem:
                // For SpecialItem, parameter 0 is an item id that must exist in the item table and
                // parameter 1 is the count; HC uses parameter 0 directly as the count.
                Tab_Item itemTab = TableManager.GetItemByID(gachaTab.GetCostParbyIndex(0));
                if (itemTab != null)
                {
                    count = gachaTab.GetCostParbyIndex(1);
                }
                break;
            case Global.ChestGachaCostType.HC:
                count = gachaTab.GetCostParbyIndex(0);
                break;
            default:
                break;
        }
        return count;
    }
}
