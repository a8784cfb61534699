/*
 * Holds the client's copies of player state: city footholds, armies, troop types, ancient tower
 * progress, command slots, daily sign-in and ban data. Each container keeps a plain list or a set
 * of fields, and its FromSFSObject or FromSFSArray method rebuilds that state from Sfs2X data,
 * clearing or overwriting the old contents first. Most other methods scan these lists in order and
 * return a match, or null or zero when nothing matches. Many lookups read TableManager or
 * DataTables rows keyed by ids stored on the entries. Some updates also refresh UI singletons, log
 * analytics or persist through PlayerSetting.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using VelbeRio.Table;

/// <summary>
/// Owns the foothold list of one city; GetFootholdList hands out the live list, so changes callers
/// make to it show up here.
/// </summary>
public class PlayerCity
{
    /// <summary>
    /// Filled by FromSFSArray or by one of the copy paths; entries are looked up by m_id, by index
    /// or by building kind.
    /// </summary>
    List<NwFoothold> fhList = new List<NwFoothold>();
    public PlayerCity()
    {
    }

    /// <summary>
    /// Copies only the list: the new city holds the same NwFoothold instances as the source, so a
    /// change made to a foothold through either city is seen by both.
    /// </summary>
    public PlayerCity(PlayerCity city)
    {
        fhList.Clear();
        for (int i = 0; i < city.fhList.Count; i++)
        {
            fhList.Add(city.fhList[i]);
        }
    }

    public List<NwFoothold> GetFootholdList()
    {
        return fhList;
    }

    /// <summary>
    /// Unlike the copy constructor, each entry is a new NwFoothold filled by its own Clone. Setting
    /// the owner type below therefore changes only these new instances and never the source city's
    /// entries.
    /// </summary>
    public void Clone(PlayerCity city, Global.FthOwnerType type)
    {
        fhList.Clear();
        for (int i = 0; i < city.fhList.Count; i++)
        {
            NwFoothold fh = new NwFoothold();
            fh.Clone(city.fhList[i]);
            fhList.Add(fh);
        }
        // Every copied foothold gets the given owner type, whatever owner the source recorded.
        for (int i = 0; i < fhList.Count; i++)
        {
            fhList[i].m_currentOwnerType = type;
        }
    }

    /// <summary>
    /// Sets both the path and the operation flag on every foothold; nothing in this class clears
    /// them again.
    /// </summary>
    public void EnableAllFootholdPath()
    {
        for (int i = 0; i < fhList.Count; i++)
        {
            fhList[i].m_pathActive = true;
            fhList[i].m_operatActive = true;
        }
    }

    /// <summary>
    /// Only footholds whose build id maps to a battle attribute row with Entrance equal to Castle
    /// change owner; build ids with no row are skipped.
    /// </summary>
    public void ChangeEntranceOwnerType(Global.FthOwnerType type)
    {
        for (int i = 0; i < fhList.Count; i++)
        {
            Tab_BattleAttribute battleAttribute = DataTables.GetSlgBuildBattleAttributeData(fhList[i].m_currentBuildId);
            if (battleAttribute != null && battleAttribute.Entrance == (int)Global.MapEntranceType.Castle)
            {
                fhList[i].m_currentOwnerType = type;
            }
        }
    }

    /// <summary>
    /// Returns the first foothold in list order whose building base row has the given Kind, or
    /// null; null entries and build ids missing from the table are skipped.
    /// </summary>
    public NwFoothold GetFootholdInfoByKind(int kind)
    {
        for (int i = 0; i < fhList.Count; i++)
        {
            NwFoothold fh = fhList[i];
            if (fh != null)
            {
                Tab_BuildingBase buildingbase = TableManager.GetBuildingBaseByID(fh.m_currentBuildId);
                if (buildingbase != null && buildingbase.Kind == kind)
                {
                    return fh;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Every foothold with this id is changed, not just the first one found.
    /// </summary>
    public void ChangeNodeOwnerTypeWithId(Global.FthOwnerType type, byte id)
    {
        for (int i = 0; i < fhList.Count; i++)
        {
            if (id == fhList[i].m_id)
            {
                fhList[i].m_currentOwnerType = type;
            }
        }
    }

    public int GetFootholdSize()
    {
        return fhList.Count;
    }

    public NwFoothold GetFootholdInfoByIndex(int index)
    {
        if (index >= 0 && index < fhList.Count)
        {
            return fhList[index];
        }
        return null;
    }

    /// <summary>
    /// Ids of zero or below return null without scanning; otherwise the first foothold with a
    /// matching m_id is returned.
    /// </summary>
    public NwFoothold GetFootholdInfoById(int id)
    {
        if (id > 0)
        {
            for (int i = 0; i < fhList.Count; i++)
            {
                if (id == fhList[i].m_id)
                {
                    return fhList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Writes one object per foothold in list order, so FromSFSArray on the result rebuilds a list
    /// of the same length and order.
    /// </summary>
    public ISFSArray ToSFSArray()
    {
        ISFSArray data = new SFSArray();
        for (int i = 0; i < fhList.Count; i++)
        {
            data.AddSFSObject(fhList[i].ToSFSObject());
        }
        return data;
    }

    /// <summary>
    /// Replaces the whole list; an empty array leaves the city with no footholds.
    /// </summary>
    public void FromSFSArray(ISFSArray data)
    {
        fhList.Clear();

        for (int i = 0; i < data.Size(); i++)
        {
            NwFoothold fh = new NwFoothold();
            fh.FromSFSObject(data.GetSFSObject(i));

            fhList.Add(fh);
        }
    }

    /// <summary>
    /// Unknown ids are ignored and no foothold is added.
    /// </summary>
    public void UpdateFhFun(int id, ISFSObject sfsobj)
    {
        NwFoothold fh = GetFootholdInfoById(id);
        if (fh != null)
        {
            fh.FromFunctionSFSObject(sfsobj);
        }
    }

    /// <summary>
    /// The build id is set before the function data is read, so FromFunctionSFSObject runs on a
    /// foothold that already carries the new building.
    /// </summary>
    public void UpdateFhBuild(int fhid, int buildId, ISFSObject sfsobj)
    {
        NwFoothold fh = GetFootholdInfoById(fhid);
        if (fh != null)
        {
            fh.m_currentBuildId = buildId;
            fh.FromFunctionSFSObject(sfsobj);
        }
    }
}

/// <summary>
/// Owns the player's armies. GetArmyList returns the live list, and the update methods either swap
/// whole entries or copy chosen fields into the stored armies.
/// </summary>
public class PlayerArmy
{
    List<NwSlgArmy> m_armyList = new List<NwSlgArmy>();

    public PlayerArmy()
    {
    }

    public void DebugLog()
    {
        Debug.Log("PlayerArmy Debug~~~~");
        foreach (NwSlgArmy army in m_armyList)
        {
            Debug.Log(army.m_armyId);
            Debug.Log(army.GetArmyNum());
        }
    }

    /// <summary>
    /// Rebuilds the list with one army, copied from the first army of realArmy through an SFS
    /// object round trip, so the stored army is a new instance rather than the one in realArmy;
    /// realArmy must hold at least one army.
    /// </summary>
    public void InitTutorialArmy(string name, PlayerArmy realArmy)
    {
        m_armyList.Clear();
        for (int i = 0; i < 1; i++)
        {
            NwSlgArmy army = new NwSlgArmy();
            NwSlgArmyUnit u1 = new NwSlgArmyUnit();
            NwSlgArmyUnit u2 = new NwSlgArmyUnit();
            NwSlgArmyHero h = new NwSlgArmyHero();
            NwHero newHero = new NwHero();
            army.FromSFSObject(realArmy.m_armyList[i].ToSFSObject());
            m_armyList.Add(army);
        }
    }

    public void SetOwnerType(Global.FthOwnerType type)
    {
        for (int i = 0; i < m_armyList.Count; i++)
        {
            m_armyList[i].ArmyOwnerType = type;
        }
    }

    public int GetArmyNum()
    {
        return m_armyList.Count;
    }

    public List<NwSlgArmy> GetArmyList()
    {
        return m_armyList;
    }

    /// <summary>
    /// Keeps scanning after a hit, so with duplicate ids the last matching army is returned; null
    /// when none match.
    /// </summary>
    public NwSlgArmy GetArmy(int id)
    {
        NwSlgArmy army = null;
        for (int i = 0; i < m_armyList.Count; i++)
        {
            if (m_armyList[i].GetArmyId() == id)
            {
                army = m_armyList[i];
            }
        }
        return army;
    }

    /// <summary>
    /// Sums GetArmyPointForShow over all armies; an empty list gives 0.
    /// </summary>
    public int GetArmyTotalPoint()
    {
        int totalPoint = 0;
        for (int i = 0; i < m_armyList.Count; i++)
        {
            totalPoint += m_armyList[i].GetArmyPointForShow();
        }
        return totalPoint;
    }


    /// <summary>
    /// Adds healthy and hurt troops of the first army with this id, e.g. 300 plus 20 hurt gives
    /// 320; returns 0 when no army matches.
    /// </summary>
    public int GetArmyCount(int id)
    {
        for (int i = 0; i < m_armyList.Count; i++)
        {
            if (m_armyList[i] != null && m_armyList[i].m_armyId == id)
            {
                return m_armyList[i].GetArmyNum() + m_armyList[i].GetHurtArmyNum();
            }
        }
        return 0;
    }

    /// <summary>
    /// True when either unit slot of any army uses the unit id; every army is expected to have both
    /// m_unit_1 and m_unit_2 set.
    /// </summary>
    public bool HaveArmyRecriut(int unitId)
    {
        bool isFind = false;
        foreach (NwSlgArmy army in m_armyList)
        {
            if (army.m_unit_1.unitId == unitId)
            {
                isFind = true;
                break;
            }
            else if (army.m_unit_2.unitId == unitId)
            {
                isFind = true;
                break;
            }
        }
        return isFind;
    }

    /// <summary>
    /// Needs an army with id 1 in the list; GetArmy returns null otherwise, and reading m_newHero
    /// from null throws.
    /// </summary>
    public int GetHeroId()
    {
        return GetArmy(1).m_newHero.PortraitId;
    }

    /// <summary>
    /// Returns the first army whose hero has this race, or null.
    /// </summary>
    public NwSlgArmy ArmyByHeroRace(int race)
    {
        NwSlgArmy resultArmy = null;
        foreach (NwSlgArmy army in m_armyList)
        {
            if (army.m_newHero.Race == race)
            {
                resultArmy = army;
                break;
            }
        }
        return resultArmy;
    }

    /// <summary>
    /// Puts the new object in by reference at each position whose army id matches; an id not
    /// already in the list is not added.
    /// </summary>
    public void UpdateArmy(NwSlgArmy newArmy)
    {
        for (int i = 0; i < m_armyList.Count; i++)
        {
            NwSlgArmy army = m_armyList[i];
            if (army != null && army.m_armyId == newArmy.m_armyId)
            {
                m_armyList[i] = newArmy;
            }
        }
    }

    /// <summary>
    /// Unlike UpdateArmy, the stored army object is kept and only its hero's max SP and leadership
    /// are copied over, so other references to that army see the new values.
    /// </summary>
    public void UpdateSingleArmyHeroSpLeadership(NwSlgArmy updateArmy)
    {
        for (int i = 0; i < m_armyList.Count; i++)
        {
            NwSlgArmy army = m_armyList[i];
            if (army != null && army.m_armyId == updateArmy.m_armyId)
            {
                army.m_newHero.InitMaxSp = updateArmy.m_newHero.InitMaxSp;
                army.m_newHero.InitLeadShip = updateArmy.m_newHero.InitLeadShip;
            }
        }
    }

    /// <summary>
    /// Copies only the two units' itemSacristyCount values into the matching stored army.
    /// </summary>
    public void UpdateSingleArmyUnitSacristyCount(NwSlgArmy updateArmy)
    {
        for (int i = 0; i < m_armyList.Count; i++)
        {
            NwSlgArmy army = m_armyList[i];
            if (army != null && army.m_armyId == updateArmy.m_armyId)
            {
                army.m_unit_1.itemSacristyCount = updateArmy.m_unit_1.itemSacristyCount;
                army.m_unit_2.itemSacristyCount = updateArmy.m_unit_2.itemSacristyCount;
            }
        }
    }

    /// <summary>
    /// Copies the unit and hurt counts of both unit slots; all other army fields keep their values.
    /// </summary>
    public void UpdateSingleArmyUnitCountAndHurtCount(NwSlgArmy updateArmy)
    {
        for (int i = 0; i < m_armyList.Count; i++)
        {
            NwSlgArmy army = m_armyList[i];
            if (army != null && army.m_armyId == updateArmy.m_armyId)
            {
                army.m_unit_1.unitCount = updateArmy.m_unit_1.unitCount;
                army.m_unit_1.hurtCount = updateArmy.m_unit_1.hurtCount;
                army.m_unit_2.unitCount = updateArmy.m_unit_2.unitCount;
                army.m_unit_2.hurtCount = updateArmy.m_unit_2.hurtCount;
            }
        }
    }


    public ISFSArray ToSFSArray()
    {
        ISFSArray data = new SFSArray();
        for (int i = 0; i < m_armyList.Count; i++)
        {
            data.AddSFSObject(m_armyList[i].ToSFSObject());
        }
        return data;
    }

    /// <summary>
    /// Replaces every stored army with a new instance, so references to the old entries held
    /// elsewhere no longer point into this list.
    /// </summary>
    public void FromSFSArray(ISFSArray data)
    {
        m_armyList.Clear();

        for (int i = 0; i < data.Size(); i++)
        {
            NwSlgArmy army = new NwSlgArmy();
            army.FromSFSObject(data.GetSFSObject(i));

            m_armyList.Add(army);
        }
    }

    /// <summary>
    /// Puts every army back to IDLE and clears its rout flag; null entries are skipped.
    /// </summary>
    public void ResetArmyState()
    {
        for (int i = 0; i < m_armyList.Count; i++)
        {
            NwSlgArmy army = m_armyList[i];
            if (army != null)
            {
                army.ArmyState = NwSlgArmy.State.IDLE;
                army.HasRout = false;
            }
        }
    }
}

[System.Serializable()]
public class PlayerArmyTroop
{
    /// <summary>
    /// Troop entries are keyed by m_id, m_troopId groups them into types, and m_enable equal to 1
    /// marks a troop as usable.
    /// </summary>
    List<NwArmyTroop> troopList = new List<NwArmyTroop>();

    public PlayerArmyTroop()
    {
    }

    /// <summary>
    /// Ids of zero or below return null at once.
    /// </summary>
    public NwArmyTroop GetArmyTroopById(int id)
    {
        if (id <= 0) return null;
        for (int i = 0; i < troopList.Count; i++)
        {
            NwArmyTroop troop = troopList[i];
            if (troop != null && troop.m_id == id)
            {
                return troop;
            }
        }
        return null;
    }

    public List<NwArmyTroop> GetArmyTroopList()
    {
        return troopList;
    }

    /// <summary>
    /// The old entry is looked up before it is replaced, so its enable flag can be compared with
    /// the new one. A troop going from 0 to 1 shows the unlock message. The analytics event gets
    /// both the old and the new state, so it must run before the list slot is overwritten. A
    /// troop whose id is not listed yet is added without the message.
    /// </summary>
    public void UpdateArmyTroop(NwArmyTroop newTroop)
    {
        // oldTroop is null for an id not yet listed, and that null is passed to the analytics call
        // as the old state.
        NwArmyTroop oldTroop = troopList.Find(s => s.m_id == newTroop.m_id);
        if (oldTroop != null && oldTroop.m_enable == 0 && newTroop.m_enable == 1)
        {
            UiUnlockMessage.Show(UiUnlockMessage.UnlockType.Troop, newTroop.m_UnitAttributeid.ToString());
        }
        AnalyticsManager.LogEvent_ArmyTroop_LevelUp(oldTroop, newTroop, false);
        for (int i = 0; i < troopList.Count; i++)
        {
            NwArmyTroop troop = troopList[i];
            if (troop != null && troop.m_id == newTroop.m_id)
            {
                troopList[i] = newTroop;
                return;
            }
        }

        //只有当upgrade的时候会触发，是一个新的兵种
        troopList.Add(newTroop);
    }

    /// <summary>
    /// unitId is written only on a match, so when false is returned the caller's value is
    /// unchanged; the first troop carrying the relic wins.
    /// </summary>
    public bool IsEquipRelic(int relicId, ref int unitId)
    {
        bool isEquip = false;
        for (int i = 0; i < troopList.Count; i++)
        {
            NwArmyTroop troop = troopList[i];
            if (troop != null && troop.itemSacristyId == relicId)
            {
                isEquip = true;
                unitId = troop.m_UnitAttributeid;
                break;
            }
        }
        return isEquip;
    }

    /// <summary>
    /// Replaces the whole list with new troops, in array order.
    /// </summary>
    public void FromSFSArray(ISFSArray data)
    {
        troopList.Clear();

        for (int i = 0; i < data.Size(); i++)
        {
            NwArmyTroop troop = new NwArmyTroop();
            troop.FromSFSObject(data.GetSFSObject(i));

            troopList.Add(troop);
        }
    }

    /// <summary>
    /// A troop must be enabled and match both the troop type and the unit attribute id; returns the
    /// first match or null.
    /// </summary>
    public NwArmyTroop GetEnableArmyTroop(int troopId, int unitId)
    {
        for (int i = 0; i < troopList.Count; i++)
        {
            NwArmyTroop troop = troopList[i];
            if (troop != null && troop.m_enable == 1 && troop.m_troopId == troopId && troop.m_UnitAttributeid == unitId)
            {
                return troop;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the enabled troops of one type in list order, or an empty list (never null) when
    /// none match.
    /// </summary>
    public List<NwArmyTroop> GetTrainEnableArmyTroopList(int troopId)
    {
        List<NwArmyTroop> result = new List<NwArmyTroop>();
        for (int i = 0; i < troopList.Count; i++)
        {
            NwArmyTroop troop = troopList[i];
            if (troop != null && troop.m_enable == 1 && troop.m_troopId == troopId)
            {
                result.Add(troop);
            }
        }
        return result;
    }

    /// <summary>
    /// Same filter as GetTrainEnableArmyTroopList but without the enable check, so locked troops
    /// are included.
    /// </summary>
    public List<NwArmyTroop> GetArmyTroopListByClass(int classId)
    {
        List<NwArmyTroop> result = new List<NwArmyTroop>();
        for (int i = 0; i < troopList.Count; i++)
        {
            NwArmyTroop troop = troopList[i];
            if (troop != null && troop.m_troopId == classId)
            {
                result.Add(troop);
            }
        }
        return result;
    }

    public List<NwArmyTroop> GetRecruitEnableArmyTroopList()
    {
        List<NwArmyTroop> result = new List<NwArmyTroop>();
        for (int i = 0; i < troopList.Count; i++)
        {
            NwArmyTroop troop = troopList[i];
            if (troop != null && troop.m_enable == 1)
            {
                result.Add(troop);
            }
        }
        return result;
    }

    /// <summary>
    /// Maps each troop type to its number of enabled troops; enabled troops of types 1, 1 and 3
    /// give {1: 2, 3: 1}. A type with no enabled troop has no key at all rather than a count of 0.
    /// </summary>
    public Dictionary<int, int> GetEnableArmyTroopType()
    {
        Dictionary<int, int> enableTroopType = new Dictionary<int, int>();
        foreach (NwArmyTroop troop in troopList)
        {
            if (troop == null || troop.m_enable != 1)
            {
                continue;
            }
            else
            {
                if (enableTroopType.ContainsKey(troop.m_troopId))
                {
                    enableTroopType[troop.m_troopId] = enableTroopType[troop.m_troopId] + 1;
                }
                else
                {
                    enableTroopType[troop.m_troopId] = 1;
                }
            }
        }
        return enableTroopType;
    }

    /// <summary>
    /// Collects the distinct DBSaveId values of enabled troops of one type. Each such troop's unit
    /// attribute row must exist, since its DBSaveId is read without a null check.
    /// </summary>
    public List<int> GetEnableArmyTroopClass(int typeID)
    {
        List<int> enableTroopClass = new List<int>();
        foreach (NwArmyTroop troop in troopList)
        {
            if (typeID == troop.m_troopId && troop.m_enable == 1)
            {
                Tab_UnitAttribute unitdata = TableManager.GetUnitAttributeByID(troop.m_UnitAttributeid);
                if (!enableTroopClass.Contains(unitdata.DBSaveId))
                {
                    enableTroopClass.Add(unitdata.DBSaveId);
                }
            }
        }
        return enableTroopClass;
    }
    /// <summary>
    /// Works like GetEnableArmyTroopClass across all types; list entries and their table rows must
    /// not be null here.
    /// </summary>
    public List<int> GetEnableArmyTroopDBSaveId()
    {
        List<int> enableTroopDBSaveId = new List<int>();
        foreach (NwArmyTroop troop in troopList)
        {
            if (troop.m_enable == 1)
            {
                Tab_UnitAttribute unitdata = TableManager.GetUnitAttributeByID(troop.m_UnitAttributeid);
                if (!enableTroopDBSaveId.Contains(unitdata.DBSaveId))
                {
                    enableTroopDBSaveId.Add(unitdata.DBSaveId);
                }
            }
        }
        return enableTroopDBSaveId;
    }



    /// <summary>
    /// Returns the highest table Level among all listed troops, enabled or not; 0 when the list is
    /// empty or no row is found.
    /// </summary>
    public int GetArmyHighestLevel()
    {
        int highestLevel = 0;
        for (int i = 0; i < troopList.Count; i++)
        {
            NwArmyTroop troop = troopList[i];
            if (troop != null)
            {
                Tab_UnitAttribute unitAttributeData = TableManager.GetUnitAttributeByID(troop.m_UnitAttributeid);
                if (unitAttributeData != null)
                {
                    int level = unitAttributeData.Level;
                    if (level > highestLevel)
                    {
                        highestLevel = level;
                    }
                }
            }
        }
        return highestLevel;
    }
}

/// <summary>
/// Ancient tower state as sent by the server; the reset and cost getters combine it with game
/// config, VIP privileges and server time.
/// </summary>
public class PlayerAncientTower
{
    public string uuid;	                                        //玩家uuid
    int resetNum = 0;                                           //允许重置次数
    int resetRecoverTime = 0;                                   //重置次数恢复时间
    public int curPower = 0;                                    //当前体力, 每日四点恢复
    public int curFloor = 0;                                    //当前进度层
    public int unit1LeftNum = 0;
    public int unit2LeftNum = 0;
    int heroLeftHp = 0;                                         //武将剩余血量
    public List<int> failHeroList = new List<int>();            //失败武将列表
    public List<AncientTowerEnemy> enemyList = new List<AncientTowerEnemy>();       //敌人列表
    public int useResetNum = 0;                                 //已经消耗的重置次数
    public int useHeroReliveNum = 0;                            //已经消耗的复活购买次数
    public int resetHeroNum = 0;                                //已经重置次数

    /// <summary>
    /// Divides the stored value by 10000, so 7500 gives 0.75.
    /// </summary>
    public float GetHeroHpLeftPercent()
    {
        return (float)heroLeftHp / 10000f;
    }

    /// <summary>
    /// 获取在爬塔处显示的剩余重置次数，此处若是直接向后推移了重置时间，则剩余次数改成免费次数
    /// </summary>
    /// <returns></returns>
    public int GetResetNum()
    {
        // Once server time passes resetRecoverTime, the count shown is the base free count from
        // config, raised to the VIP maximum when VIP is in effect and that maximum is larger; base
        // 1 with VIP 3 gives 3. This branch also zeroes useResetNum, which GetResetHcCost uses as
        // its table index.
        int curTime = (int)Global.GetCurServerTime();
        if (curTime > resetRecoverTime)//已经恢复了
        {
            int freeNum = (int)Global.GetGameConfig(Global.GameConfigType.AncientTowerConfig, (int)Global.AncientTowerConfig.BaseResetNum);
            int vipEffect = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            if (vipEffect > 0)
            {//vip起作用
                int vipResetNum = LobbyNetworkManager.playerPrivilege.GetVipAncientTowerResetMaxNum();
                if (vipResetNum > freeNum)
                {
                    freeNum = vipResetNum;
                }
            }
            useResetNum = 0;
            return freeNum;
        }
        // Before the recovery time, the server's resetNum is shown unchanged.
        return resetNum;
    }

    /// <summary>
    /// Overwrites every field. failHeroList becomes a new list, and the enemy list is rebuilt from
    /// the array stored under the enemyArray key.
    /// </summary>
    public void FromSFSObject(ISFSObject data)
    {
        uuid = data.GetUtfString("uuid");
        resetNum = data.GetInt("resetNum");
        resetRecoverTime = data.GetInt("resetRecoverTime");
        curPower = data.GetInt("curPower");
        curFloor = data.GetInt("curFloor");
        unit1LeftNum = data.GetInt("unit1LeftNum");
        unit2LeftNum = data.GetInt("unit2LeftNum");
        heroLeftHp = data.GetInt("heroLeftHp");
        failHeroList = new List<int>(data.GetIntArray("failHeroList"));
        useResetNum = data.GetInt("useResetNum");
        useHeroReliveNum = data.GetInt("useHeroReliveNum");
        resetHeroNum = data.GetInt("resetHeroNum");

        ISFSArray enemyListArray = data.GetSFSArray("enemyArray");
        enemyList.Clear();
        for (int i = 0; i < enemyListArray.Size(); i++)
        {
            ISFSObject enemyObj = enemyListArray.GetSFSObject(i);
            AncientTowerEnemy tmpEnemy = new AncientTowerEnemy();
            tmpEnemy.FromSFSObject(enemyObj);
            enemyList.Add(tmpEnemy);
        }
    }

    /// <summary>
    /// Returns the last enemy in the list with this floor number, or null.
    /// </summary>
    public AncientTowerEnemy GetEnemyByFloorNum(int floorNum)
    {
        AncientTowerEnemy ret = null;
        foreach (AncientTowerEnemy enemy in enemyList)
        {
            if (enemy.floorNum == floorNum)
            {
                ret = enemy;
            }
        }
        return ret;
    }

    /// <summary>
    /// Runs the same last-match scan as GetEnemyByFloorNum, using curFloor.
    /// </summary>
    public AncientTowerEnemy GetCurEnemy()
    {
        AncientTowerEnemy ret = null;
        foreach (AncientTowerEnemy enemy in enemyList)
        {
            if (enemy.floorNum == curFloor)
            {

                ret = enemy;
            }
        }
        return ret;
    }

    /// <summary>
    /// True only while no enemy data has been received.
    /// </summary>
    public bool IsFirstBattle()
    {
        return (enemyList.Count == 0);
    }

    public void DebugInfo()
    {
        Debug.Log(uuid);
        Debug.Log("resetNum:" + resetNum);
        Debug.Log(resetRecoverTime);
        // Calling GetResetNum here also zeroes useResetNum when the recovery time has passed.
        Debug.Log(GetResetNum());
        Debug.Log("curPower:" + curPower);
        Debug.Log("curFloor:" + curFloor);
        Debug.Log("unit1LeftNum:" + unit1LeftNum);
        Debug.Log("unit2LeftNum:" + unit2LeftNum);
        Debug.Log("heroLeftHp:" + heroLeftHp);

        for (int i = 0; i < enemyList.Count; i++)
        {
            Debug.Log(i + ":" + enemyList[i].floorNum);
            Debug.Log(i + ":" + enemyList[i].dataText);
            Debug.Log(i + ":" + enemyList[i].reward);
        }

        // resetRecoverTime is read as seconds since the 1970 epoch and printed in local time.
        System.DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0);
        startTime = startTime.AddSeconds(resetRecoverTime);
        startTime = startTime.ToLocalTime();
        string ret = startTime.ToString("yyyy/MM/dd HH:mm:ss");
        Debug.Log(ret);
    }

    //查表获取重置所需HC
    public int GetResetHcCost()
    {
        int resetHc = 0;
        Tab_GameConfig hcTable = TableManager.GetGameConfigByID((int)Global.GameConfigType.AncientTowerVipReset);
        if (hcTable != null)
        {
            // useResetNum picks the cost entry, clamped to the last one: with 3 params and 5
            // resets used the index is 2, so the cost stops rising at the end of the table. A
            // missing config row gives 0.
            int index = useResetNum;
            int maxIndex = hcTable.GetParamCount() - 1;
            if (index > maxIndex)
            {
                index = maxIndex;
            }
            resetHc = (int)Global.GetGameConfig(Global.GameConfigType.AncientTowerVipReset, index);
        }
        return resetHc;
    }

    public int GetHeroReliveHcCost()
    {
        int resetHc = 0;
        Tab_GameConfig hcTable = TableManager.GetGameConfigByID((int)Global.GameConfigType.AncientTowerVipHeroRelive);
        if (hcTable != null)
        {
            // Unlike GetResetHcCost, the clamp is written back into useHeroReliveNum, so calling
            // this can change the field.
            int maxIndex = hcTable.GetParamCount() - 1;
            if (useHeroReliveNum > maxIndex)
            {
                useHeroReliveNum = maxIndex;
            }
            resetHc = (int)Global.GetGameConfig(Global.GameConfigType.AncientTowerVipHeroRelive, useHeroReliveNum);
        }
        return resetHc;
    }
}

/// <summary>
/// Combines the command slots sent by the server with a local history of finished orders that is
/// saved through PlayerSetting.
/// </summary>
public class PlayerCommandSlot
{
    public List<CommandSlot> commandSlotList = new List<CommandSlot>();
    /// <summary>
    /// Kept newest first, capped at MaxFinishedOrderNumber and free of entries that
    /// CommandSlot.Equals treats as the same.
    /// </summary>
    public List<CommandSlot> FinishedOrders = new List<CommandSlot>();

    /// <summary>
    /// Returns the first slot whose slotIndex matches, or null.
    /// </summary>
    public CommandSlot GetCommandSlotByIndex(int index)
    {
        CommandSlot cs = null;
        foreach (CommandSlot c in commandSlotList)
        {
            if (c.slotIndex == index)
            {
                cs = c;
                break;
            }
        }

        return cs;
    }

    /// <summary>
    /// All seven values must match. Leaving the optional ones out matches only slots whose params
    /// are 0 and whose string params are empty.
    /// </summary>
    public CommandSlot GetCommandSlotByParam(Global.CommandSlotType type, int id, int param1 = 0, int param2 = 0,
        int param3 = 0, string strParam1 = "", string strParam2 = "")
    {
        CommandSlot cs = null;
        foreach (CommandSlot c in commandSlotList)
        {
            if (c.type == (int)type &&
                c.id == id &&
                c.param1 == param1 &&
                c.param2 == param2 &&
                c.param3 == param3 &&
                c.strParam1 == strParam1 &&
                c.strParam2 == strParam2)
            {
                cs = c;
                break;
            }
        }

        return cs;
    }

    /// <summary>
    /// Finds the busy BuildLevelUp slot whose param1 is the given foothold id, or null.
    /// </summary>
    public CommandSlot GetInUsedBuildingCommandSlot(int fhid)
    {
        CommandSlot cs = null;
        foreach (CommandSlot c in commandSlotList)
        {
            if (c.type == (int)Global.CommandSlotType.BuildLevelUp &&
                c.param1 == fhid &&
                c.isUse != 0)
            {
                cs = c;
                break;
            }
        }

        return cs;
    }


    /// <summary>
    /// Returns the first slot with isUse equal to 0, or null when every slot is busy.
    /// </summary>
    public CommandSlot GetEmptyCommandSlot()
    {
        CommandSlot cs = null;
        foreach (CommandSlot c in commandSlotList)
        {
            if (c.isUse == 0)
            {
                cs = c;
                break;
            }
        }
        return cs;
    }

    //有些命令即使已经使用也无所谓
    public int GetOccupiedCommandSlotNumber()
    {
        int ret = 0;
        foreach (CommandSlot c in commandSlotList)
        {
            if (c.isUse != 0)
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// Counts all slots, busy or free.
    /// </summary>
    public int GetMaxCommandSlotNumber()
    {
        return commandSlotList.Count;
    }

    /// <summary>
    /// A null array leaves the list empty instead of throwing.
    /// </summary>
    public void FromSFSArray(ISFSArray data)
    {
        commandSlotList.Clear();
        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                CommandSlot slot = new CommandSlot();
                slot.FromSFSObject(data.GetSFSObject(i));

                commandSlotList.Add(slot);
            }
        }
    }

    public void DebugLog()
    {
        foreach (CommandSlot c in commandSlotList)
        {
            Debug.Log(c.slotIndex + ":" + (Global.CommandSlotType)c.type + "," + c.isUse + "," + c.id);
        }
    }

    public int GetFinishedOrderNumber()
    {
        return FinishedOrders.Count;
    }

    static int MaxFinishedOrderNumber = 10;

    /// <summary>
    /// Joins each order's SaveAsString with '|', the separator that FinishedOrderFromString splits
    /// on; an empty history gives an empty string.
    /// </summary>
    public string GetFinishedOrderString()
    {
        string strFinishedOrders = string.Empty;
        for (int i = 0; i < FinishedOrders.Count; i++)
        {
            if (i > 0)
            {
                strFinishedOrders += "|";
            }
            strFinishedOrders += FinishedOrders[i].SaveAsString();
        }
        return strFinishedOrders;
    }

    /// <summary>
    /// Empty pieces are skipped. Each order goes through AddFinishedOrder, so duplicate removal and
    /// the cap apply while loading, and every added order triggers a save.
    /// </summary>
    public void FinishedOrderFromString(string str)
    {
        string[] orderList = str.Split('|');
        if (orderList != null && orderList.Length > 0)
        {
            for (int i = 0; i < orderList.Length; i++)
            {
                if (!string.IsNullOrEmpty(orderList[i]))
                {
                    CommandSlot cs = new CommandSlot();
                    cs.FromString(orderList[i]);
                    AddFinishedOrder(cs);
                }
            }
        }
    }

    /// <summary>
    /// The history is cleared before loading so a later login does not merge into the previous
    /// history. Pruning runs after the load so the loaded entries are checked too.
    /// </summary>
    public void OnLogin()
    {
        FinishedOrders.Clear();
        PlayerSetting.LoadFinishedOrder();
        RemoveCommandSlotWherEquipNotExistOrRecast();
    }

    public void AddFinishedOrder(CommandSlot cs)
    {
        //重复去除
        for (int i = 0; i < FinishedOrders.Count; i++)
        {
            if (cs.Equals(FinishedOrders[i]))
            {
                return;
            }
        }

        // New orders go to the front; when an 11th order arrives, the entry left at index 10, the
        // oldest, is dropped.
        FinishedOrders.Insert(0, cs);
        if (FinishedOrders.Count > MaxFinishedOrderNumber)
        {
            for (int i = 0; i < FinishedOrders.Count - MaxFinishedOrderNumber; i++)
            {
                FinishedOrders.RemoveAt(MaxFinishedOrderNumber);
            }
        }


        // Saves on every add, then refreshes the active city's order reminder when a city UI
        // exists.
        PlayerSetting.SaveFinishedOrder();

        if (UiSlgManager.ActiveNewCity)
            UiSlgManager.ActiveNewCity.RefreshOrderReminder();
    }

    /// <summary>
    /// 最高等级提醒和装备打造重置的时候要删除这个厅的历史记录
    /// </summary>
    public void RemoveCommandSlotWherEquipNotExistOrRecast()
    {
        // Marks EquipRefine entries whose equipment uuid, kept in strParam1, is no longer owned or
        // whose refineTime is 0.
        CommandSlot removeCs = null;
        for (int i = 0; i < FinishedOrders.Count; i++)
        {
            CommandSlot cs = FinishedOrders[i];
            if (cs.type == (int)Global.CommandSlotType.EquipRefine)
            {
                string equipUuid = cs.strParam1;
                EquipItem ei = LobbyNetworkManager.playerEquip.GetEquipItemByUuid(equipUuid);
                if (ei == null)
                {
                    removeCs = cs;
                }
                else
                {
                    if (ei.refineTime == 0)
                    {
                        removeCs = cs;
                    }
                }
            }
        }

        if (removeCs != null)
        {
            FinishedOrders.Remove(removeCs);
        }
    }

    /// <summary>
    /// Clears the list and saves it, so the empty history persists.
    /// </summary>
    public void ClearFinishedOrder()
    {
        FinishedOrders.Clear();
        PlayerSetting.SaveFinishedOrder();
    }
}

/// <summary>
/// Holds daily sign-in and VIP collect state; parsing new data refreshes the sign-in and SLG UIs
/// when they are open.
/// </summary>
public class PlayerDailySignIn
{
    public string uuid;//玩家uuid
    public int lastTime;//上次签到时间
    public int count;//可以签到几次
    /// <summary>
    /// Reward entries come from a string with '|' between entries and ',' between each entry's
    /// seven fields.
    /// </summary>
    public List<DailySignInData> rewards;

    public int vipCollectTime;
    /// <summary>
    /// Indexes of the VIP collect slots already claimed today; CalculationVipCollect clears them
    /// when the day changes.
    /// </summary>
    public List<int> vipCollectRewards;
    public PlayerDailySignIn()
    {
        lastTime = 0;
        count = 0;
        rewards = new List<DailySignInData>();
        vipCollectTime = 0;
        vipCollectRewards = new List<int>();
    }

    public void FromSFSObject(ISFSObject data)
    {
        uuid = data.GetUtfString("uuid");
        lastTime = data.GetInt("lastTime");
        count = data.GetInt("count");
        rewards.Clear();
        rewards.AddRange(ConvertStringToList(data.GetUtfString("rewards")));

        vipCollectTime = data.GetInt("vipCollectTime");
        vipCollectRewards.Clear();
        // A missing array leaves the claimed list empty.
        int[] temp = data.GetIntArray("vipCollectRewards");
        if (temp != null)
        {
            for (int j = 0; j < temp.Length; j++)
            {
                vipCollectRewards.Add(temp[j]);
            }
        }

        // The UI refresh runs after all fields are set, so the panels read the new values.
        if (UiDailySignIn.Active)
            UiDailySignIn.Active.RefreshSignInInfo();
        if (UiSlgManager.Active)
            UiSlgManager.Active.RefreshDailySignInReminder();
    }

    /// <summary>
    /// Writes only uuid, lastTime, count and rewards; the VIP collect fields are not included.
    /// </summary>
    public ISFSObject ToSFSObject()
    {
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutUtfString("uuid", uuid);
        obj.PutInt("lastTime", lastTime);
        obj.PutInt("count", count);
        obj.PutUtfString("rewards", ConvertListToString(rewards));
        return obj;
    }

    private List<DailySignInData> ConvertStringToList(string data)
    {
        List<DailySignInData> list = new List<DailySignInData>();
        if (!string.IsNullOrEmpty(data))
        {
            string[] rList = data.Split('|');
            for (int i = 0; i < rList.Length; i++)
            {
                DailySignInData rewardData = new DailySignInData();
                // Entries without exactly seven fields keep the DailySignInData defaults,
                // including rewardRank 1; int.Parse throws on a non-numeric field.
                string[] curReward = rList[i].Split(',');
                if (curReward.Length == 7)
                {
                    rewardData.rewardId = int.Parse(curReward[0]);
                    rewardData.rewardType = int.Parse(curReward[1]);
                    rewardData.rewardNum = int.Parse(curReward[2]);
                    rewardData.rewardIcon = int.Parse(curReward[3]);
                    rewardData.rewardName = int.Parse(curReward[4]);
                    rewardData.rewardRank = int.Parse(curReward[5]);
                    rewardData.rewardVipRank = int.Parse(curReward[6]);
                }
                // Each decoded entry is appended directly to the rewards field.
                rewards.Add(rewardData);
            }
        }
        return list;
    }

    private string ConvertListToString(List<DailySignInData> data)
    {
        // Fields are written in the order ConvertStringToList reads them. A reward with id 7, type
        // 2, count 100, icon 5, name 9, rank 3 and VIP rank 0 becomes "7,2,100,5,9,3,0", and
        // entries are joined by '|' with no trailing separator.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                sb.Append(data[i].rewardId + ",");
                sb.Append(data[i].rewardType + ",");
                sb.Append(data[i].rewardNum + ",");
                sb.Append(data[i].rewardIcon + ",");
                sb.Append(data[i].rewardName+",");
                sb.Append(data[i].rewardRank+",");
                sb.Append(data[i].rewardVipRank);
                if (i < data.Count - 1)
                {
                    sb.Append("|");
                }
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Counts whole days between the last sign-in and server time, using day numbers since 1970:
    /// last day 100 and today 103 gives 3. The same day, or a last time in the future, gives 0.
    /// </summary>
    public int GetCanSignInCount()
    {
        int lastDay = GlobalFunction.GetDaySince1970FromTime(lastTime);
        int nowDay = GlobalFunction.GetDaySince1970FromTime((int)Global.GetCurServerTime());
        int offset = nowDay - lastDay;
        if (offset > 0)
        {
			return offset;
        }
        return 0;
    }

    /// <summary>
    /// 判断当天是否能够签到
    /// </summary>
    /// <returns></returns>
    public bool CanSignIn()
    {
        // Compares only the day of year, unlike GetCanSignInCount; any difference allows signing
        // in.
        int lastDay = GlobalFunction.GetDayOfYearFromTime(lastTime);
        int nowDay = GlobalFunction.GetDayOfYearFromTime((int)Global.GetCurServerTime());
        if (lastDay != nowDay)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// When the server's current day differs from the stored collect day, the collect time moves to
    /// now and the claimed list is cleared.
    /// </summary>
    public void CalculationVipCollect()
    {
        int curServerTime = (int)Global.GetCurServerTime();
        string nowDay = GlobalFunction.GetDayByTime(curServerTime);
        string oldDay = GlobalFunction.GetDayByTime(vipCollectTime);
        if (nowDay != oldDay)
        {
            vipCollectTime = curServerTime;
            vipCollectRewards.Clear();
        }
    }

    /// <summary>
    /// Clears stale claims first. An index of -1 checks every slot and returns true if any is open;
    /// any other index checks only that slot.
    /// </summary>
    public bool IsEnableVipCollect(int index = -1)
    {
        CalculationVipCollect();
        Tab_GameConfig data = TableManager.GetGameConfigByID((int)Global.GameConfigType.VipCollect);
        if (data != null)
        {
            for (int i = 0; i < data.GetParamCount(); i++)
            {
                string strParam = data.GetParambyIndex(i);
                if (index == -1 || index == i)
                {
                    //0领取时间 0-4 开始时间 结束时间 奖励id 几个条件
                    if (!string.IsNullOrEmpty(strParam) && strParam != "0")
                    {
                        // Each usable param holds a begin hour and an end hour separated by '|'.
                        // With "10|14" the slot is open from hour 10 up to but not including 14,
                        // as long as its index has not been claimed.
                        string[] arrayParam = strParam.Split('|');
                        int beginHour = int.Parse(arrayParam[0]);
                        int endHour = int.Parse(arrayParam[1]);
                        int nowHour = GlobalFunction.GetHourOfDayFromTime((int)Global.GetCurServerTime());
                        if (nowHour >= beginHour && nowHour < endHour && !IsVipCollectAlreadyGain(i))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public bool IsVipCollectAlreadyGain(int index)
    {
        if (vipCollectRewards.Contains(index))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Ban state for login and global chat, as sent by the server.
/// </summary>
public class PlayerBanInfo
{
    public string banLoginReadson = string.Empty;
    public int banLoginTime = 0;

    public string banGlobalChatReason = string.Empty;
    public int banGlobalChatTime = 0;

    public void FromSFSObject(ISFSObject data)
    {
        // The login ban time is read from the key "loginTime", while its reason uses the key
        // "banLoginReadson".
        banLoginTime = data.GetInt("loginTime");
        banLoginReadson = data.GetUtfString("banLoginReadson");

        banGlobalChatTime = data.GetInt("banGlobalChatTime");
        banGlobalChatReason = data.GetUtfString("banGlobalChatReason");
    }
}

/// <summary>
/// One daily sign-in reward as carried in the '|' and ',' encoded rewards string.
/// </summary>
public class DailySignInData
{
	public int rewardId = 0;
	public int rewardType = 0;
	public int rewardNum = 0;
	public int rewardIcon = 0;	  //商店icon
	public int rewardName = 0;    //商店名字
	public int rewardRank = 1;    //1未开始 2已领取 3可领取 4已过期 5vip领取
	public int rewardVipRank = 0;    //vip阶级
}
