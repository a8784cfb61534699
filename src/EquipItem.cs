/*
 * Holds one equipment piece as plain public fields and works out scores and strengthening costs
 * from them. Clear, CloneFrom, ToSFSObject and FromSFSObject each handle the same full set of
 * fields, and the wire keys equal the field names, so a new field has to be added to all four. The
 * cost methods look up a table row by origLv and take a rank base value at index rank - 1. They
 * scale it by a ratio indexed by the strengthen count and truncate the product to int. The
 * constructor calls Clear, so a new instance has id 0 and fails IsValid until data is loaded into
 * it.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using VelbeRio.Table;

public class EquipItem
{
    /// <summary>
    /// A value above zero is what IsValid treats as a real item.
    /// </summary>
    public int id = 0;
    public int limitLv = 0;
    public int rank = 0;
    /// <summary>
    /// Row id for every table lookup in this class and the base of both scores.
    /// </summary>
    public int origLv = 0;
    /// <summary>
    /// Strengthen count within the current round, compared against
    /// Global.EquipmentStrengthenMaxTimesInOneRound.
    /// </summary>
    public int enforceTime = 0;
    /// <summary>
    /// Strengthen count across all rounds; it selects the ratio index in the exp tables and adds to
    /// the scores.
    /// </summary>
    public int totalEnforceTime = 0;
    /// <summary>
    /// Refine count; each refine adds one more round of strengthen allowance in
    /// GetCurrentRoundCanStrengthenMaxTime.
    /// </summary>
    public int refineTime = 0;
    public int refining = 0;
    /// <summary>
    /// Accumulated exp, compared with the next step's cost in CheckRemainExpCanStrengthen.
    /// </summary>
    public int exp = 0;
    public int mainProperty = 0;
    public float mpValue = 0.0f;
    public float mpEnforceRate = 0.0f;
    /// <summary>
    /// An id of zero or below marks an empty extra property slot, which
    /// GetSortedExtraPropertyValues skips.
    /// </summary>
    public int extraProperty1 = 0;
    public float ep1Value = 0.0f;
    public float ep1EnforceRate = 0.0f;
    public int extraProperty2 = 0;
    public float ep2Value = 0.0f;
    public float ep2EnforceRate = 0.0f;
    public int extraProperty3 = 0;
    public float ep3Value = 0.0f;
    public float ep3EnforceRate = 0.0f;
    public int extraProperty4 = 0;
    public float ep4Value = 0.0f;
    public float ep4EnforceRate = 0.0f;
    public int skillId = 0;
    public int equipPart = 0;
    public int isNew = 0; //0：已经不是新装备 1：是新装备
    public int recastTime = 0;

    public string equipUuid = string.Empty;

    public EquipItem()
    {
        Clear();
    }

    public int GetScore()
    {
        // The display score is ten times the base, so origLv 30 with totalEnforceTime 5 gives 40
        // and then 400.
        return GetScoreBaseForShow() * 10;
    }

    public int GetScoreBaseForShow()
    {
        // Each strengthen counts twice here but only once in GetScoreForCalulate, so origLv 30
        // with 5 strengthens gives 40 here and 35 there.
        return origLv + totalEnforceTime * 2;
    }

    public int GetScoreForCalulate()
    {
        return origLv + totalEnforceTime;
    }

    public bool IsNew()
    {
        return (isNew == 1);
    }

    public void SetNotNew()
    {
        isNew = 0;
    }

    //获取当前状态下， 强化一次(或一次强化剩余某次数)需要的经验
    public int GetStrengthenNeedExp(bool isGetLast = false)
    {
        // The row is keyed by origLv, and rank must be at least 1 because it is read at index rank
        // - 1.
        Tab_EquipmentLvUpNeedExp strengthenNeedExpTab = TableManager.GetEquipmentLvUpNeedExpByID(origLv);
        if (strengthenNeedExpTab == null)
        {
            Debug.LogError("wrong origLv");
        }
        int retValue = 0;
        // The next step uses ratio index totalEnforceTime, while isGetLast uses the index before
        // it, which gives the cost of the step just reached. Example: base 100 times ratio 1.5
        // gives 150, and the int cast drops any fraction.
        if (isGetLast == false)
            retValue = (int)(strengthenNeedExpTab.GetRankBaseExpbyIndex(rank - 1) * strengthenNeedExpTab.GetRatiobyIndex(totalEnforceTime));
        else
            retValue = (int)(strengthenNeedExpTab.GetRankBaseExpbyIndex(rank - 1) * strengthenNeedExpTab.GetRatiobyIndex(totalEnforceTime - 1));

        return retValue;
    }

    //获取，强化或精炼次数变化后，批量强化将消耗的经验值列表，按从小到大排序
    public List<int> GetStrengthenNeedExpList(int oldTotalEnforceTime)
    {
        // Builds one cost per step between oldTotalEnforceTime and the current count, using the
        // same base-times-ratio rule as GetStrengthenNeedExp.
        Tab_EquipmentLvUpNeedExp strengthenNeedExpTab = TableManager.GetEquipmentLvUpNeedExpByID(origLv);

        List<int> retValue = new List<int>();
        // Below the round cap the upcoming step is included, so the count is one larger. Example
        // with a current count of 5 and an old count of 3: below the cap, times is 3 and the ratio
        // indices are 5, 4 and 3; at the cap, times is 2 and the indices are 4 and 3.
        int times = (enforceTime < Global.EquipmentStrengthenMaxTimesInOneRound) ? (totalEnforceTime + 1 - oldTotalEnforceTime) : (totalEnforceTime - oldTotalEnforceTime);
        // A count of zero is raised to one, so an unchanged count still yields one entry. A
        // negative count makes the loop run zero times and returns an empty list.
        if (times == 0)
        {
            times = 1;
        }
        for (int i = 0; i < times; ++i)
        {
            int thisUpNeedExp = 0;
            if (enforceTime < Global.EquipmentStrengthenMaxTimesInOneRound)
            {
                thisUpNeedExp = (int)(strengthenNeedExpTab.GetRankBaseExpbyIndex(rank - 1) * strengthenNeedExpTab.GetRatiobyIndex(totalEnforceTime - i));
            }
            else
            {
                thisUpNeedExp = (int)(strengthenNeedExpTab.GetRankBaseExpbyIndex(rank - 1) * strengthenNeedExpTab.GetRatiobyIndex(totalEnforceTime - i - 1));
            }
            retValue.Add(thisUpNeedExp);
        }
        // Values are produced from the highest ratio index downward, and Sort puts them in
        // ascending order by value.
        retValue.Sort();

        return retValue;
    }

    public bool IsValid()
    {
        // Only a positive id counts, so a cleared or new item is invalid and AddEquip refuses it.
        if (id > 0)
        {
            return true;
        }
        return false;
    }

    public void Clear()
    {
        // Resets every field to the same values as the field initializers; the constructor depends
        // on this.
        equipUuid = string.Empty;
        id = 0;
        limitLv = 0;
        rank = 0;
        origLv = 0;
        enforceTime = 0;
        totalEnforceTime = 0;
        refineTime = 0;
        refining = 0;
        exp = 0;
        mainProperty = 0;
        mpValue = 0.0f;
        mpEnforceRate = 0.0f;
        extraProperty1 = 0;
        ep1Value = 0.0f;
        ep1EnforceRate = 0.0f;
        extraProperty2 = 0;
        ep2Value = 0.0f;
        ep2EnforceRate = 0.0f;
        extraProperty3 = 0;
        ep3Value = 0.0f;
        ep3EnforceRate = 0.0f;
        extraProperty4 = 0;
        ep4Value = 0.0f;
        ep4EnforceRate = 0.0f;
        skillId = 0;
        equipPart = 0;
        isNew = 0; //0：已经不是新装备 1：是新装备
        recastTime = 0;
    }

    public void CloneFrom(EquipItem equipItem)
    {
        // Every field is a value type or a string, so after the copy the two items share no
        // mutable state; a null argument throws NullReferenceException.
        equipUuid = equipItem.equipUuid;
        id = equipItem.id;
        limitLv = equipItem.limitLv;
        rank = equipItem.rank;
        origLv = equipItem.origLv;
        enforceTime = equipItem.enforceTime;
        totalEnforceTime = equipItem.totalEnforceTime;
        refineTime = equipItem.refineTime;
        refining = equipItem.refining;
        exp = equipItem.exp;
        mainProperty = equipItem.mainProperty;
        mpValue = equipItem.mpValue;
        mpEnforceRate = equipItem.mpEnforceRate;
        extraProperty1 = equipItem.extraProperty1;
        ep1Value = equipItem.ep1Value;
        ep1EnforceRate = equipItem.ep1EnforceRate;
        extraProperty2 = equipItem.extraProperty2;
        ep2Value = equipItem.ep2Value;
        ep2EnforceRate = equipItem.ep2EnforceRate;
        extraProperty3 = equipItem.extraProperty3;
        ep3Value = equipItem.ep3Value;
        ep3EnforceRate = equipItem.ep3EnforceRate;
        extraProperty4 = equipItem.extraProperty4;
        ep4Value = equipItem.ep4Value;
        ep4EnforceRate = equipItem.ep4EnforceRate;
        skillId = equipItem.skillId;
        equipPart = equipItem.equipPart;
        isNew = equipItem.isNew;
        recastTime = equipItem.recastTime;
    }

    public ISFSObject ToSFSObject()
    {
        ISFSObject sfsObject = new SFSObject();
        // FromSFSObject reads these same keys with the same Int, Float and UtfString types, so a
        // round trip restores every field.
        sfsObject.PutUtfString("equipUuid", equipUuid);
        sfsObject.PutInt("id", id);
        sfsObject.PutInt("limitLv", limitLv);
        sfsObject.PutInt("rank", rank);
        sfsObject.PutInt("origLv", origLv);
        sfsObject.PutInt("enforceTime", enforceTime);
        sfsObject.PutInt("totalEnforceTime", totalEnforceTime);
        sfsObject.PutInt("refineTime", refineTime);
        sfsObject.PutInt("refining", refining);
        sfsObject.PutInt("exp", exp);
        sfsObject.PutInt("mainProperty", mainProperty);
        sfsObject.PutFloat("mpValue", mpValue);
        sfsObject.PutFloat("mpEnforceRate", mpEnforceRate);
        sfsObject.PutInt("extraProperty1", extraProperty1);
        sfsObject.PutFloat("ep1Value", ep1Value);
        sfsObject.PutFloat("ep1EnforceRate", ep1EnforceRate);
        sfsObject.PutInt("extraProperty2", extraProperty2);
        sfsObject.PutFloat("ep2Value", ep2Value);
        sfsObject.PutFloat("ep2EnforceRate", ep2EnforceRate);
        sfsObject.PutInt("extraProperty3", extraProperty3);
        sfsObject.PutFloat("ep3Value", ep3Value);
        sfsObject.PutFloat("ep3EnforceRate", ep3EnforceRate);
        sfsObject.PutInt("extraProperty4", extraProperty4);
        sfsObject.PutFloat("ep4Value", ep4Value);
        sfsObject.PutFloat("ep4EnforceRate", ep4EnforceRate);
        sfsObject.PutInt("skillId", skillId);
        sfsObject.PutInt("equipPart", equipPart);
        sfsObject.PutInt("isNew", isNew);
        sfsObject.PutInt("recastTime", recastTime);
        return sfsObject;
    }

    public void FromSFSObject(ISFSObject data)
    {
        // Assigns every field, so no value from before the call survives.
        equipUuid = data.GetUtfString("equipUuid");
        id = data.GetInt("id");
        limitLv = data.GetInt("limitLv");
        rank = data.GetInt("rank");
        origLv = data.GetInt("origLv");
        enforceTime = data.GetInt("enforceTime");
        totalEnforceTime = data.GetInt("totalEnforceTime");
        refineTime = data.GetInt("refineTime");
        refining = data.GetInt("refining");
        exp = data.GetInt("exp");
        mainProperty = data.GetInt("mainProperty");
        mpValue = data.GetFloat("mpValue");
        mpEnforceRate = data.GetFloat("mpEnforceRate");
        extraProperty1 = data.GetInt("extraProperty1");
        ep1Value = data.GetFloat("ep1Value");
        ep1EnforceRate = data.GetFloat("ep1EnforceRate");
        extraProperty2 = data.GetInt("extraProperty2");
        ep2Value = data.GetFloat("ep2Value");
        ep2EnforceRate = data.GetFloat("ep2EnforceRate");
        extraProperty3 = data.GetInt("extraProperty3");
        ep3Value = data.GetFloat("ep3Value");
        ep3EnforceRate = data.GetFloat("ep3EnforceRate");
        extraProperty4 = data.GetInt("extraProperty4");
        ep4Value = data.GetFloat("ep4Value");
        ep4EnforceRate = data.GetFloat("ep4EnforceRate");
        skillId = data.GetInt("skillId");
        equipPart = data.GetInt("equipPart");
        isNew = data.GetInt("isNew");
        recastTime = data.GetInt("recastTime");
    }

    public int GetProvideExpAsMaterial()
    {
        // Exp this item gives when it is consumed as material, taken from a separate table that is
        // also keyed by origLv; a missing row gives 0.
        Tab_EquipmentProvideExp equipExpTab = TableManager.GetEquipmentProvideExpByID(origLv);
        if (equipExpTab == null)
        {
            return 0;
        }
        int baseValue = equipExpTab.GetRankBaseExpbyIndex(rank - 1);
        float ratio = 1.0f;
        // An item that was never strengthened uses ratio 1; otherwise the ratio at index
        // totalEnforceTime - 1 applies. Example: base 200 at ratio 1 gives 200, and with three
        // strengthens the ratio at index 2 is used.
        if (totalEnforceTime > 0)
        {
            ratio = equipExpTab.GetRatiobyIndex(totalEnforceTime - 1);
        }
        return (int)(baseValue * ratio);
    }

    public int GetStengthenNeedCostCoinByProvidExp(int exp)
    {
        // Converts an exp amount into a coin cost. The coin table's NeedCoin is treated as the
        // price of one standard step, and that step's exp is the exp table's base at index 0 times
        // its ratio at index 0.
        Tab_EQMainAttrLvUp strengthenNeedCoinTab = TableManager.GetEQMainAttrLvUpByID(origLv);
        Tab_EquipmentLvUpNeedExp strengthenNeedExpTab = TableManager.GetEquipmentLvUpNeedExpByID(origLv);
        if (strengthenNeedCoinTab == null ||
            strengthenNeedExpTab == null)
        {
            Debug.LogError("origLv is wrong");
            return 0;
        }
        int money = strengthenNeedCoinTab.NeedCoin;
        float exptStd = strengthenNeedExpTab.GetRankBaseExpbyIndex(0) * 
            strengthenNeedExpTab.GetRatiobyIndex(0);
        // Equal to exp * money / exptStd in float arithmetic, then truncated. Example: exptStd 100
        // and money 50 give 0.5 coin per exp, so 300 exp costs 150. Here the parameter exp hides
        // the exp field.
        return (int)(exp / (exptStd / money));
    }

    public bool IsReachStrengthenMaxTimesInOneRound()
    {
        // This check and the two below it compare with equality, so each is true only when its
        // counter equals its cap exactly.
        return (enforceTime == Global.EquipmentStrengthenMaxTimesInOneRound);
    }

    public bool IsReachStrengthenMaxTimes()
    {
        return (totalEnforceTime == Global.EquipmentStrengthenMaxTimes);
    }

    public bool IsReachRefineMaxTimes()
    {
        return (refineTime == Global.EquipmentRefineMaxTimes);
    }

    //获取当前轮次可以强化的强化次数
    public int GetCurrentRoundCanStrengthenMaxTime()
    {
        // Each refine unlocks one more round. Example: with a per-round cap of 10 and refineTime
        // 2, the allowance is 30.
        int times = (refineTime + 1) * Global.EquipmentStrengthenMaxTimesInOneRound;
        return times;
    }

    //获取开始强化时，最后一次需要消耗的经验
    public int GetLastStrengthenNeedExp()
    {
        //开始强化时， 还没有升级到下一次强化次数， 应取这次强化次数所需要的经验
        return GetStrengthenNeedExp(true);
    }

    //检测当前的装备剩余的经验能否继续强化
    public bool CheckRemainExpCanStrengthen()
    {
        // The comparison is strictly greater, so 150 exp against a cost of 150 returns false.
        return (exp > GetStrengthenNeedExp(false));
    }

    public float[] GetSortedExtraPropertyValues(out int[] keys)
    {
        // SortedDictionary orders the filled slots by property id, ascending; two slots with the
        // same id make Add throw ArgumentException.
        SortedDictionary<int, float> dicValues = new SortedDictionary<int, float>();
        if (extraProperty1 > 0)
        {
            dicValues.Add(extraProperty1, ep1Value);
        }
        if (extraProperty2 > 0)
        {
            dicValues.Add(extraProperty2, ep2Value);
        }
        if (extraProperty3 > 0)
        {
            dicValues.Add(extraProperty3, ep3Value);
        }
        if (extraProperty4 > 0)
        {
            dicValues.Add(extraProperty4, ep4Value);
        }

        // keys and the returned values are parallel arrays of equal length, and both are empty
        // when no slot is filled. Example: slot 1 with id 7 and slot 2 with id 3 give keys [3, 7]
        // and values [ep2Value, ep1Value].
        keys = new int[dicValues.Count];
        dicValues.Keys.CopyTo(keys, 0);

        float[] values = new float[dicValues.Count];
        dicValues.Values.CopyTo(values, 0);

        return values;
    }

    public bool IsWhiteEquip()
    {
        if (rank == 1)//1代表是白装
            return true;
        return false;
    }

    public bool IsCanRecast()
    {
        // Recast requires both the refine count and the strengthen count at their caps, while
        // limitLv is not at the configured hero limit.
        if (IsReachRefineMaxTimes()
            && IsReachStrengthenMaxTimes()
            && !IsReachMaxNeedLevel())
            return true;
        return false;
    }

    public bool IsReachMaxNeedLevel()
    {
        // Reads the HeroLimitLv game config on each call, with a fallback of 0.
        if (limitLv == Global.GetGameConfigInt(Global.GameConfigType.HeroLimitLv, 0))
            return true;
        return false;
    }
}
