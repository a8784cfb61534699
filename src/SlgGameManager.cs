/*
 * Builds per-foothold "build functions" from data tables, fires them when game events or cooldowns
 * call for it, and routes named map-function events to a handler. BuildFunctionManager fills
 * m_listBF with BuildFunctionClass entries, using location tables in PvE mode and building tables
 * in Self or Raid mode. UpdateManager polls cooling-time entries once per interval and passes the
 * ones that are due to SlgManager. ProductEvent runs every entry whose trigger, condition and
 * count/lifetime checks all pass. MapFunctionLisener keeps a static event-name-to-delegate
 * dictionary, and PveFunctionLisener registers one handler for twelve names and tracks the current
 * explore step in static m_curParam. Registration must come after a clear, because Dictionary.Add
 * throws on a key that is already present.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

/// <summary>
/// Holds every active build-function entry of the map in one flat list and decides when each one
/// fires. Entries are found again by foothold id plus slot index (m_funIndex), but nothing stops
/// two entries from sharing that pair.
/// </summary>
public class BuildFunctionManager
{
 	#region class members
	/// <summary>
	/// Starts at 0, so the first UpdateManager call runs a cooldown scan at once, because 0 minus
	/// any positive deltaTime is &lt;= 0.
	/// </summary>
	private float m_timer;
    /// <summary>
    /// Entries from every foothold and every slot live here together; ClearFunction removes them by
    /// foothold id.
    /// </summary>
    private List<BuildFunctionClass> m_listBF = new List<BuildFunctionClass>();
    /// <summary>
    /// Same unit as the deltaTime passed to UpdateManager; with 1f and Unity frame seconds,
    /// cooldowns are checked about once a second.
    /// </summary>
    private float m_timeInterval = 1f;
	#endregion
	
	#region public methods

	public BuildFunctionManager()
	{
	}

    /// <summary>
    /// Replaces the whole entry set for the current mode. Each branch clears the list before
    /// filling it, but a null FhList leaves the existing entries in place.
    /// </summary>
    public void InitBuildFunctionManager(List<NwFoothold> FhList)
    {
        if (SlgManager.IsInPvEMode())
        {
            if (FhList != null)
            {
                m_listBF.Clear();
                for (int i = 0; i < FhList.Count; i++)
                {
                    // In PvE the foothold's m_currentBuildId is passed on as the location table
                    // id.
                    AddLocationFunction(FhList[i].m_id, FhList[i].m_currentBuildId);
                }
            }
        }

        if (SlgManager.IsInSelfMode() || SlgManager.IsInRaidMode())
        {
            if (FhList != null)
            {
                m_listBF.Clear();
                for (int i = 0; i < FhList.Count; i++)
                {
                    // Self and Raid read building, battle and foothold data instead;
                    // AddBuildFunction picks the slots by mode.
                    AddBuildFunction(FhList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Adds up to seven location-driven entries for one foothold. Each entry's slot is the enum
    /// value 6 + its position in fIds. For example, the war function at position 4 becomes value
    /// 10, and the second war trigger at position 6 becomes value 12. A missing location row adds
    /// nothing.
    /// </summary>
    public void AddLocationFunction(int fhid, int locationId)
    {
        Tab_Location location = TableManager.GetLocationByID(locationId);
        if (location != null)
        {
            // The order of these Adds fixes each entry's slot index, so reordering them changes
            // which BuildFunctionIndex every function gets.
            List<int> fIds = new List<int>();

            fIds.Add(location.GetExplorebyIndex(0));
            fIds.Add(location.GetExplorebyIndex(1));

            fIds.Add(location.GetExploreTriggerbyIndex(0));
            fIds.Add(location.GetExploreTriggerbyIndex(1));

            fIds.Add(location.WarFunction);
            fIds.Add(location.GetWarTriggerbyIndex(0));
            fIds.Add(location.GetWarTriggerbyIndex(1));

            // Whole seconds since startup; the same value is passed as both time arguments to
            // InitParam, so the cooldown and lifetime start together.
            long time = (long)Time.realtimeSinceStartup;

            for (int i = 0; i < fIds.Count; i++)
            {
                int fId = fIds[i];
                // A zero or negative id marks an empty slot. It is skipped, but i still advances,
                // so later slots keep their fixed index.
                if (fId > 0)
                {
                    var bf = DataTables.GetBuildFunctionData(fId);
                    if (bf != null)
                    {
                        BuildFunctionClass bfc = new BuildFunctionClass();
                        bfc.m_fhId = fhid;
                        bfc.m_tableId = fId;

                        bfc.m_triggerType = (Global.BF_Trigger)bf.Trigger;
                        bfc.m_conditionType = (Global.BF_Condition)bf.Condition;
                        bfc.m_TableData = bf;

                        bfc.CDTime = bf.CoolingTime;
                        // The default of 1 is kept for non-explore slots; only the two explore
                        // slots below read a limit from the location row.
                        bfc.exploreLimit = 1;

                        // The cast depends on the enum placing the location slots right after the
                        // six building slots (0..5) used by AddBuildFunction.
                        BuildFunctionClass.BuildFunctionIndex index = (BuildFunctionClass.BuildFunctionIndex)(int)(6 + i);
                        // The first argument is false here, while the foothold-supplied slots in
                        // AddBuildFunction pass true along with parsed values.
                        bfc.InitParam(false, time, bf.Counter, time, index);

                        if(index == BuildFunctionClass.BuildFunctionIndex.EXPLORE1)
                        {
                            bfc.exploreLimit = location.GetLimitbyIndex(0);
                        }
                        else if(index == BuildFunctionClass.BuildFunctionIndex.EXPLORE2)
                        {
                            bfc.exploreLimit = location.GetLimitbyIndex(1);
                        }

                        // Only an explore slot can reach this log, because every other slot keeps
                        // exploreLimit 1; it reports a location row whose limit is 0.
                        if (bfc.exploreLimit == 0)
                        {
                            Debug.Log("fh:" + fhid + "LocationId:" + location.ID);
                        }

                        // Only the two explore slots get extra explore setup; all other location
                        // slots are added as InitParam left them.
                        switch (index)
                        {
                            case BuildFunctionClass.BuildFunctionIndex.EXPLORE1:
                            case BuildFunctionClass.BuildFunctionIndex.EXPLORE2:
                                {
                                    bfc.InitExploreParam(true,index);

                                }
                                break;
                            default:
                                break;
                        }
                         
                        m_listBF.Add(bfc);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds up to six building-driven entries for one foothold, where the position in fIds is also
    /// the BuildFunctionIndex value (0..5). Both the building-base and the battle-attribute rows
    /// must exist, or nothing is added at all. In Self mode a building that links a location also
    /// gets the location entries.
    /// </summary>
    public void AddBuildFunction(NwFoothold fh)
    {
        if (fh != null)
        {
            int buildId = fh.m_currentBuildId;

            long time = (long)Time.realtimeSinceStartup;
            Tab_BuildingBase buildTab = DataTables.GetSlgBuildBaseData(buildId);
            Tab_BattleAttribute battleTab = DataTables.GetSlgBuildBattleAttributeData(buildId);
            if (buildTab != null && battleTab != null)
            {
                int useFun = buildTab.UseFunction;
                int intoFun = buildTab.IntoFunction;
                int defFun = fh.FunctionDefaultId;
                int addFun = fh.FunctionAdditionId;
                int warFun = battleTab.GetBFunctionbyIndex(0);
                int warFun2 = battleTab.GetBFunctionbyIndex(1);

                List<int> fIds = new List<int>();
                // Self mode fills the use, into, default and addition slots. Zeros keep the two
                // war slots empty so their indices 4 and 5 stay reserved.
                if (SlgManager.IsInSelfMode())
                {
                    fIds.Add(useFun);
                    fIds.Add(intoFun);
                    fIds.Add(defFun);
                    fIds.Add(addFun);
                    fIds.Add(0);
                    fIds.Add(0);
                }
                else if (SlgManager.IsInRaidMode())
                {
                    // Raid mode leaves the use and into slots empty and fills the default,
                    // addition and both war slots. In any other mode fIds stays empty and the loop
                    // adds nothing.
                    fIds.Add(0);
                    fIds.Add(0);
                    fIds.Add(defFun);
                    fIds.Add(addFun);
                    fIds.Add(warFun);
                    fIds.Add(warFun2);
                }

                // i is both the slot position and the value cast to BuildFunctionIndex in
                // InitParam.
                for (int i = 0; i < fIds.Count; i++)
                {
                    int fId = fIds[i];
                    if (fId > 0)
                    {
                        var bf = DataTables.GetBuildFunctionData(fId);
                        if (bf != null)
                        {
                            BuildFunctionClass bfc = new BuildFunctionClass();
                            bfc.m_fhId = fh.m_id;
                            bfc.m_tableId = fId;

                            bfc.m_triggerType = (Global.BF_Trigger)bf.Trigger;
                            bfc.m_conditionType = (Global.BF_Condition)bf.Condition;
                            bfc.m_TableData = bf;

                            bfc.CDTime = bf.CoolingTime; 
                            // Slots 0, 1, 4 and 5 start their timers now with the table counter.
                            // Slots 2 and 3 instead take their number, count and lifetime from the
                            // foothold's string fields.
                            switch (i)
                            {
                                case 0:
                                case 1:
                                case 4:
                                case 5:
                                    {
                                        bfc.InitParam(false, time, bf.Counter, time, (BuildFunctionClass.BuildFunctionIndex)i);

                                    }
                                    break;
                                case 2:
                                    {
                                        long number;
                                        int count;
                                        long lifeTime;
                                        // TryParse leaves the out value at 0 on bad or empty text.
                                        // For example, a P2 of "abc" gives count 0, which
                                        // CheckFunctionParamOk rejects when CheckCount is set.
                                        long.TryParse(fh.FunctionDefaultP1, out number);
                                        int.TryParse(fh.FunctionDefaultP2, out count);
                                        long.TryParse(fh.FunctionDefaultP3, out lifeTime);
                                        bfc.InitParam(true, number, count, lifeTime, (BuildFunctionClass.BuildFunctionIndex)i);
 
                                    }
                                    break;
                                case 3:
                                    {
                                        long number;
                                        int count;
                                        long lifeTime;
                                        long.TryParse(fh.FunctionAdditionP1, out number);
                                        int.TryParse(fh.FunctionAdditionP2, out count);
                                        long.TryParse(fh.FunctionAdditionP3, out lifeTime);
                                        bfc.InitParam(true, number,count, lifeTime, (BuildFunctionClass.BuildFunctionIndex)i);

                                    }
                                    break;
                            } 

                            m_listBF.Add(bfc);
                        }
                    }
                }

                // The location entries are stored under the same foothold id, at indices 6 and up,
                // so they do not collide with the building slots 0..5.
                if (buildTab.LocationID > 0 && SlgManager.IsInSelfMode())
                {
                    AddLocationFunction(fh.m_id, buildTab.LocationID);
                }
            }
        }
    }

    public void ClearAllFunction()
    {
        if (m_listBF != null)
        {
            m_listBF.Clear();
        }
    }

    /// <summary>
    /// Removes every entry of one foothold. Matches are collected first and removed afterwards,
    /// because removing inside the index loop would shift later items and skip some.
    /// </summary>
    public void ClearFunction(NwFoothold fh)
    {
        if (m_listBF != null && fh != null)
        {
            List<BuildFunctionClass> temList = new List<BuildFunctionClass>();
            for (int i = 0; i < m_listBF.Count; i++)
            {
                if ((m_listBF[i].m_fhId == fh.m_id))
                {
                    temList.Add(m_listBF[i]);
                }
            }
            foreach (var item in temList)
            {
                m_listBF.Remove(item);
            }
            temList.Clear();
        }
    }

    /// <summary>
    /// Rebuilds one foothold's entries after its build changes. Every mode except PvE goes through
    /// AddBuildFunction, which adds nothing unless the mode is Self or Raid.
    /// </summary>
    public void ReSetFunction(NwFoothold fh)
    {
        ClearFunction(fh);

        if (SlgManager.IsInPvEMode())
        {
            AddLocationFunction(fh.m_id,fh.m_currentBuildId);
        }
        else
        {
            AddBuildFunction(fh);
        } 
    }

	/// <summary>
	/// Counts down by deltaTime and, once the interval has passed, scans the list for cooling-time
	/// entries that are due. For each one it sends SlgManager a CoolingTime event holding the
	/// number of whole cooldown cycles that have elapsed.
	/// </summary>
	public void UpdateManager(float deltaTime)
    {
        m_timer -= deltaTime;
        if (m_timer <= 0f)
        {
            // Resets to the full interval rather than carrying the overshoot forward, so a long
            // frame does not shorten the next wait.
            m_timer = m_timeInterval;
            for (int i = 0; i < m_listBF.Count; i++)
            {
                if (m_listBF[i].m_triggerType == Global.BF_Trigger.CoolingTime)
                {
                    // Skipping entries with CDTime <= 0 also keeps the division below from ever
                    // dividing by zero.
                    if (m_listBF[i].CDTime > 0)
                    {

                        long time = 0;
                        // Elapsed time since m_coolingTime is measured against server or client
                        // time, depending on the entry.
                        if (m_listBF[i].isServerFunction)
                        {
                            time = Global.GetServerTimeInterval(m_listBF[i].m_coolingTime);

                        }
                        else
                        {
                            time = Global.GetClientTimeInterval(m_listBF[i].m_coolingTime);
                        }

                        // Strictly greater, so an elapsed time equal to CDTime waits one more
                        // scan. For example, elapsed 25 with CDTime 10 gives count 2.
                        if (time > m_listBF[i].CDTime)
                        {
                            int count = (int)(time / m_listBF[i].CDTime);
                            BuildEventParam param = new BuildEventParam();
                            param.fhid = m_listBF[i].m_fhId;
                            param.tableId = m_listBF[i].m_tableId;
                            param.count = count;
                            // These three fields must match the entry exactly, because
                            // CheckTriggerParam's CoolingTime case compares fhid, tableId and
                            // funIndex.
                            param.funIndex = m_listBF[i].m_funIndex;
                            SlgManager.ProcessProductBuildEvent(Global.BF_Trigger.CoolingTime, param);
                        } 
                    }
                }
            }
        }
    }


    /// <summary>
    /// Linear search that returns the first entry with this foothold and slot, or null if none
    /// exists.
    /// </summary>
    public BuildFunctionClass GetBuildFunction(int fhID,BuildFunctionClass.BuildFunctionIndex indexID)
    {
        for (int i = 0; i < m_listBF.Count; i++)
        {
            if (m_listBF[i].m_fhId == fhID && m_listBF[i].m_funIndex == indexID)
            {
                return m_listBF[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Fires every entry that passes, not just the first. The checks short-circuit in this order:
    /// trigger type, trigger parameters, condition, then count and lifetime. param.count is read
    /// for each match, so param must be non-null whenever any entry passes.
    /// </summary>
    public void ProductEvent(Global.BF_Trigger trigger, BuildEventParam param)
    {
        for (int i = 0; i < m_listBF.Count; i++)
        {
            if (m_listBF[i].m_triggerType == trigger && CheckTriggerParam(m_listBF[i], trigger, param) && CheckConditionOk(m_listBF[i]) && CheckFunctionParamOk(m_listBF[i]))
            {
                GlobalFunction.DoBuildFunction(m_listBF[i],param.count,param);
            }
        }
    }

    /// <summary>
    /// Returns false for a null entry, a trigger mismatch, or any trigger type not listed in the
    /// switch.
    /// </summary>
    public bool CheckTriggerParam(BuildFunctionClass bfc, Global.BF_Trigger trigger, BuildEventParam param)
    {
        bool ret = false;
        if (bfc != null && bfc.m_triggerType == trigger)
        {
            switch (trigger)
            {
                case Global.BF_Trigger.SlgInit:
                    {
                        ret = true;
                    }
                    break;
                case Global.BF_Trigger.SpecifyId:
                    // The foothold and table id must both match. For the two explore slots the
                    // slot index must match too, since the same table id can sit in both slots.
                    if (param != null && bfc.m_fhId == param.fhid && bfc.m_tableId == param.tableId)
                    {
                        if (param.funIndex == BuildFunctionClass.BuildFunctionIndex.EXPLORE1 || param.funIndex == BuildFunctionClass.BuildFunctionIndex.EXPLORE2)
                        {
                            return (bfc.m_funIndex == param.funIndex);
                        }
                        ret = true;
                    }
                    break;
                case Global.BF_Trigger.CoolingTime:
                    {
                        // Requires all three keys, which is the parameter shape UpdateManager
                        // builds.
                        if (param != null && bfc.m_fhId == param.fhid && bfc.m_tableId == param.tableId && bfc.m_funIndex == param.funIndex)
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Trigger.ArmyEntry:
                case Global.BF_Trigger.ArmyLeave:
                case Global.BF_Trigger.OwnerChange:
                case Global.BF_Trigger.AttackEnd:
                    {
                        // Army and ownership triggers match on foothold id alone, so every entry
                        // of that foothold with this trigger passes.
                        if (param != null && bfc.m_fhId == param.fhid)
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Trigger.OperateChange:
                case Global.BF_Trigger.BuildChangeFunctionEffect:
                    {
                        if (param != null && bfc.m_fhId == param.fhid )
                        {
                            ret = true;
                        }
                    }
                    break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Evaluates the entry's table condition, passing the row's condition parameters 0 and 1 to the
    /// matching SlgManager check. Any condition type not listed returns false.
    /// </summary>
    public bool CheckConditionOk(BuildFunctionClass bfc)
    {
        bool ret = false;

        if (bfc != null)
        {
            switch (bfc.m_conditionType)
            {
                case Global.BF_Condition.NONE:
                    {
                        ret = true;
                    }
                    break;
                // DefaultOccupy and EnemyOccupy use two separate SlgManager checks, not one check
                // negated.
                case Global.BF_Condition.DefaultOccupy:
                    {
                        if (SlgManager.CheckOccupierIsDefault(bfc.m_fhId))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.EnemyOccupy:
                    {
                        if (SlgManager.CheckOccupierIsNotDefault(bfc.m_fhId))
                        {
                            ret = true;
                        }
                    }
                    break;

                case Global.BF_Condition.ArmyInFoothold:
                    {
                        if (SlgManager.CheckAnyArmyInFoothold(bfc.m_fhId))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.FriendArmyInFoothold:
                    {
                        if (SlgManager.CheckFriendArmyInFoothold(bfc.m_fhId))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.EnemyArmyInFoothold:
                    {
                        if (SlgManager.CheckEnemyArmyInFoothold(bfc.m_fhId))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.Achievement:
                    {
                        if (SlgManager.CheckFinishedAchievement(bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break; 
                case Global.BF_Condition.NodeOwnerNpcForceId:
                    {
                        if (SlgManager.CheckFootholdOwnerForce(bfc.m_fhId, bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.PlayerLordLevel:
                    {
                        if (SlgManager.CheckLordLevel(bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.NodeBuildIdCheckYes:
                    {
                        if (SlgManager.CheckNodeBuildId(bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
                // Each "No" variant is the negation of the same call its "Yes" variant makes.
                case Global.BF_Condition.NodeBuildIdCheckNo:
                    {
                        if (!SlgManager.CheckNodeBuildId(bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.CheckAllMapBuildIdYes:
                    {
                        if (SlgManager.CheckAllMapBuildId(bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.CheckAllMapBuildIdNo:
                    {
                        if (!SlgManager.CheckAllMapBuildId(bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.CheckLinkBuildIdYes:
                    {
                        if (SlgManager.CheckLinkNodeBuildId(bfc.m_fhId, bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.CheckLinkBuildIdNo:
                    {
                        if (!SlgManager.CheckLinkNodeBuildId(bfc.m_fhId, bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
                case Global.BF_Condition.CheckArmyPower:
                    {
                        // Passes only when the foothold does not belong to the player's own force
                        // and its current explore count is 0.
                        if (!SlgManager.IsSelfForce(bfc.m_fhId))
                        {
                            var f = SlgManager.GetCurExploreFunction(bfc.m_fhId);
                            if (f.curExploreCount == 0)
                            {
                                ret = true;
                            }
                        }
                    }
                    break;
                case Global.BF_Condition.PlayerHeroHighest:
                    {
                        if (SlgManager.CheckHeroHighest(bfc.m_TableData.GetCParbyIndex(0), bfc.m_TableData.GetCParbyIndex(1)))
                        {
                            ret = true;
                        }
                    }
                    break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns false for a null entry or an entry without table data. Otherwise it rejects an entry
    /// whose counter is used up or whose lifetime has run out.
    /// </summary>
    public bool CheckFunctionParamOk(BuildFunctionClass bfc)
    {
        if (bfc != null && bfc.m_TableData != null)
        {
            if (bfc.CheckCount)
            {
                if (bfc.m_count <= 0)
                {
                    return false;
                } 
            }

            // Elapsed time since m_lifeTime is measured on server or client time, like the
            // cooldown in UpdateManager.
            if (bfc.CheckLifeTime)
            {
                long time = 0;
                if (bfc.isServerFunction)
                {
                     time = Global.GetServerTimeInterval(bfc.m_lifeTime);
                }
                else
                {
                    time = Global.GetClientTimeInterval(bfc.m_lifeTime);
                }

                // Expiry includes equality: with Lifespan 60, an elapsed time of exactly 60
                // already fails.
                if (time >= bfc.m_TableData.Lifespan)
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }
	#endregion
}

/// <summary>
/// Payload passed to map-function event handlers; funIndex holds a BuildFunctionIndex value as an
/// int.
/// </summary>
public class MapFunParam
{
    public int fhid;
    public int funTableId;
    public int funTypeId;
    public int funIndex;
    public bool result;

    public int param_1;
    public int param_2;
    public int param_3;
    public int param_4;

    public MapFunParam() { }
}

/// <summary>
/// Static registry from event name to one handler; all of its members are static even though it
/// derives from ScriptableObject.
/// </summary>
public class MapFunctionLisener : ScriptableObject
{
    public delegate void HandleResponseDelegate(string eventName, MapFunParam param, MapFunParam nextParam);

    public static string LOSE_ARMY_EVENT = "LOSE_ARMY_EVENT";
    public static string CREATE_SYSY_ENEMY_EVENT = "CREATE_SYSY_ENEMY_EVENT";
    public static string DROP_ONCE_EVENT = "DROP_ONCE_EVENT";
    public static string PVE_BATTLE_END_EVENT = "PVE_BATTLE_END_EVENT";
    public static string RESUME_FRIEND_ARMY_EVENT = "RESUME_FRIEND_ARMY_EVENT";
    public static string RANDM_EVENT = "RANDM_EVENT";
    public static string EXPLORE_EVENT = "EXPLORE_EVENT";
    public static string SHOW_DIALOG_EVENT = "SHOW_DIALOG_EVENT";
    public static string CLIENT_PALY_TIME_EVENT = "CLIENT_PALY_TIME_EVENT";
    public static string CLIENT_PALY_TIME_OVER_EVENT = "CLIENT_PALY_TIME_OVER_EVENT";
    public static string PVE_EXPLORE_FINISH_EVENT = "PVE_EXPLORE_FINISH_EVENT";
    public static string FUNCTION_TRIGGER_ACHIEVEMENTS_EVENT = "FUNCTION_TRIGGER_ACHIEVEMENTS_EVENT";

    /// <summary>
    /// Holds exactly one handler per event name; the Register* methods empty it before any
    /// re-registration.
    /// </summary>
    private static Dictionary<string, HandleResponseDelegate> handlerResponse = new Dictionary<string, HandleResponseDelegate>();

    public static void ClearAllRegister()
    {
        handlerResponse.Clear();
    }

    /// <summary>
    /// PvE and Self modes install the PvE handlers. The Nvn and Raid variants only clear the
    /// registry, so HandleResponse ignores every event in those modes.
    /// </summary>
    public static void RegisterPveLisener()
    {
        handlerResponse.Clear();
        PveFunctionLisener.Register();
    }

    public static void RegisterNvnLisener()
    {
        handlerResponse.Clear();
    }


    public static void RegisterRaidLisener()
    {
        handlerResponse.Clear();
    }

    public static void RegisterSelfLisener()
    {
        handlerResponse.Clear();
        PveFunctionLisener.Register();
    }

    public static void RegisterResponseHandler(string _event, HandleResponseDelegate _handler)
    {
        // Dictionary.Add throws ArgumentException when the name is already registered, so
        // registering twice without a clear fails.
        handlerResponse.Add(_event, _handler);
    }

    /// <summary>
    /// An event with no registered handler is dropped without any error.
    /// </summary>
    public static void HandleResponse(string eventName, MapFunParam param,MapFunParam nextParam = null)
    {
        HandleResponseDelegate handle;
        if (handlerResponse.TryGetValue(eventName, out handle))
        {
            handle(eventName, param,nextParam);
        }
    } 
}

/// <summary>
/// Handles the chain of steps in a PvE or Self exploration. Static m_curParam records the current
/// step, and FinshedFunction closes the exploration.
/// </summary>
public class PveFunctionLisener : MonoBehaviour
{
    /// <summary>
    /// The step that DROP_ONCE and PVE_EXPLORE_FINISH events must match on fhid and funTableId. It
    /// is null after Register and after a finish event.
    /// </summary>
    public static MapFunParam m_curParam;

    /// <summary>
    /// Resets the current step and binds all twelve event names to the same HandleEvent. The caller
    /// must clear the registry first.
    /// </summary>
    public static void Register()
    {
        m_curParam = null;
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.LOSE_ARMY_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.PVE_BATTLE_END_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.DROP_ONCE_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.CREATE_SYSY_ENEMY_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.RESUME_FRIEND_ARMY_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.RANDM_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.EXPLORE_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.SHOW_DIALOG_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.CLIENT_PALY_TIME_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.CLIENT_PALY_TIME_OVER_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.PVE_EXPLORE_FINISH_EVENT, HandleEvent);
        MapFunctionLisener.RegisterResponseHandler(MapFunctionLisener.FUNCTION_TRIGGER_ACHIEVEMENTS_EVENT, HandleEvent);
    }

    /// <summary>
    /// Acts only in PvE or Self mode and dispatches on the event name. Events not named in the
    /// early branches, which are DROP_ONCE and PVE_EXPLORE_FINISH, are accepted only when they
    /// match the current step. Anything else is logged and ends the exploration as a failure.
    /// </summary>
    static void HandleEvent(string eventName, MapFunParam param, MapFunParam nextParam)
    {
        if (SlgManager.IsInPvEMode() || SlgManager.IsInSelfMode())
        {
            if (eventName == MapFunctionLisener.EXPLORE_EVENT)
            {
                // Only records the step to expect next; nothing runs yet.
                m_curParam = nextParam;
            }
            else if (eventName == MapFunctionLisener.PVE_BATTLE_END_EVENT)
            {
                // A win hides army names and advances to the next explore function. A loss ends
                // the exploration without adding to the explore count.
                if (param.result)
                {

                    if (SlgGame.Active)
                    {
                        SlgGame.Active.HideAllArmyName();
                    }
                    SlgManager.DoNextExploreFunc(param.result);
                }
                else
                {
                    FinshedFunction(param.result);
                }
            }
            else if(eventName == MapFunctionLisener.CLIENT_PALY_TIME_EVENT)
            {
                GlobalFunction.GetUIManager().CloseUI((int)UIInfo.TipsUI, true);
            }
            else if (eventName == MapFunctionLisener.CLIENT_PALY_TIME_OVER_EVENT)
            {
                SlgManager.DoNextExploreFunc(true);
            }
            else if (eventName == MapFunctionLisener.FUNCTION_TRIGGER_ACHIEVEMENTS_EVENT)
            { 
                // The dialog, achievement, enemy-creation and random events share this pattern:
                // move to nextParam when one is given, otherwise keep the current step, then
                // publish that step as the latest tips parameter.
                if (nextParam != null)
                {
                    m_curParam = nextParam;
                } 
                SlgManager.lastTipsMapFunParam = m_curParam;
            }
            else if (eventName == MapFunctionLisener.SHOW_DIALOG_EVENT)
            {
                if (nextParam != null)
                {
                    m_curParam = nextParam;
                }
                SlgManager.lastTipsMapFunParam = m_curParam;
            }
            else if (eventName == MapFunctionLisener.CREATE_SYSY_ENEMY_EVENT)
            {
                if (nextParam != null)
                {
                    m_curParam = nextParam;
                }
                SlgManager.lastTipsMapFunParam = m_curParam;
            }
            else if (eventName == MapFunctionLisener.RESUME_FRIEND_ARMY_EVENT)
            {
                // A RESUME_FRIEND_ARMY event in an explore slot heals the exploring army and
                // counts a successful finish. In any other slot it heals every army in the
                // foothold that has a positive RESUME_HURT_NUM, and the exploration stays open.
                if (param.funIndex == (int)BuildFunctionClass.BuildFunctionIndex.EXPLORE1 
                    || param.funIndex == (int)BuildFunctionClass.BuildFunctionIndex.EXPLORE2)
                {
                    m_curParam = param;  
                    SlgManager.lastTipsMapFunParam = m_curParam; 
                    SlgManager.StartRecoverArmy(SlgManager.GetExploreArmy().m_clientPlayer, SlgManager.GetExploreArmy().m_clientPlayer.RESUME_HURT_NUM);
                    FinshedFunction(true);
                }
                else
                {

                    List<NwSlgArmy> list = SlgManager.FindArmyListInFh(param.fhid);
                    foreach (var v in list)
                    {
                        if (v.m_clientPlayer.RESUME_HURT_NUM > 0)
                        {
                            SlgManager.StartRecoverArmy(v.m_clientPlayer, v.m_clientPlayer.RESUME_HURT_NUM);
                        }
                    }

                }
                
            }
            else if (eventName == MapFunctionLisener.LOSE_ARMY_EVENT)
            {
                // The lost amount comes from param_1, and it is applied only if an exploring army
                // exists.
                m_curParam = param;
                SlgManager.lastTipsMapFunParam = m_curParam; 
                NwSlgArmy curArmy = SlgManager.GetExploreArmy();
                if (curArmy != null)
                { 
                    SlgManager.StartLossArmy(curArmy.m_clientPlayer, param.param_1);
                }
            }
            else if (eventName == MapFunctionLisener.RANDM_EVENT)
            {
                if (nextParam != null)
                {
                    m_curParam = nextParam;
                }
                SlgManager.lastTipsMapFunParam = m_curParam;
            }
            else if (m_curParam != null && m_curParam.fhid == param.fhid && m_curParam.funTableId == param.funTableId)
            { 
                if (nextParam != null)
                {
                    m_curParam = nextParam;
                }
                else if (eventName == MapFunctionLisener.DROP_ONCE_EVENT)
                {
                    m_curParam = param;
                    SlgManager.lastTipsMapFunParam = m_curParam;
                    SlgManager.StartGainDrop(); 
                }
                else if (eventName == MapFunctionLisener.PVE_EXPLORE_FINISH_EVENT)
                {
                    // A finish uses the result carried in the event and clears the step, so a
                    // later step event falls through to the warning branch.
                    FinshedFunction(param.result);
                    m_curParam = null;
                }
            } 
            else
            {
                // A step event with no current step, or one from a different foothold or table, is
                // treated as an out-of-order event: it is logged and the exploration ends as a
                // failure.
                Debug.LogWarning("unnormal explore event!EventName:" + eventName + " FhId:" + param.fhid + " TableId:" + param.funTableId);
                if (m_curParam != null)
                {
                    Debug.LogWarning("m_curParam.fhid" + m_curParam.fhid + "m_curParam.funTableId" + m_curParam.funTableId);
                }
                FinshedFunction(false);
            }
        }
    }


    /// <summary>
    /// Closes the tips UI, marks the exploration finished and clears the exploring flag on the
    /// foothold owner. Success adds to the explore count and runs the completion checks; failure
    /// sends a mission event instead. Both paths then refresh the explore icon and show army names
    /// again.
    /// </summary>
    public static void FinshedFunction(bool needAdd)
    { 
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.TipsUI, true);
         
        BuildFunctionClass.ExploreFinished = true;


        NwSlgArmy curArmy = SlgManager.GetExploreArmy();

        if (curArmy != null)
        {
            NwFoothold fh = SlgManager.FindFhDataById(curArmy.m_curFhId);
            if (fh != null)
            {
                fh.GetOwner().SetExploring(false);
            }
        }

        if (needAdd)
        {
            SlgManager.AddCurExploreCount();
            SlgManager.CheckExploreAllOver(true);

            // The army-switch tutorial is only checked when that foothold's exploration is over,
            // the foothold id is 2 and the PvE UI manager is active.
            if (curArmy != null && SlgManager.CheckExploreOver(curArmy.m_curFhId) && curArmy.m_curFhId == 2 && UiPVEManager.Active)
            {
                UiPVEManager.Active.CheckShowSwtichArmyTutorial();
            }
        }
        else
        {
            if (SlgMissionManager.Active && curArmy != null)
            {
                // Failure reports the foothold id to the active mission manager as a tutorial
                // explore failure.
                SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_EXPLORE_END_FAIL, (int)curArmy.m_curFhId);
            }
        }

        SlgManager.UpdateExploreIcon(false);

        if (SlgGame.Active)
        {
            SlgGame.Active.ShowAllArmyName();
        }
    }
}
