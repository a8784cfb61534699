/*
 * Static helpers that turn config-table rows (TableManager, DataTables) and the player's networked
 * state (LobbyNetworkManager) into values for the UI and game logic. Most methods look up one
 * table row by id and fall back to 0, an empty string, null or false when the row is missing. Name
 * helpers write colored names as "[color]name[-]", and GetNameWithoutColor strips that markup
 * again. VIP helpers cross-reference the Vip, Shop and ShopItem tables: a VIP level is matched to
 * the shop item of type Vip whose SellNum equals that level. None of the methods keep state
 * between calls; each one reads the tables and the player objects afresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using VelbeRio.Table;

public static partial class GlobalFunction
{
    /// <summary>
    /// Picks which unfinished-parameter slot of the achievement row holds its target count, based
    /// on the finish mode. Most modes read slot 1, and the grouped modes below read slot 0.
    /// PveFinish, PveStart, FriendNum, Store, ResourceUse and OtherAchievement have empty blocks
    /// that break out of the switch, so they fall through to the final return of 0.
    /// </summary>
    public static int GetAchievementMaxCount(int achieveID)
    {
        Tab_Achievements achievementInfo = TableManager.GetAchievementsByID(achieveID);

        AchievementMode mode = (AchievementMode)achievementInfo.FinishMode;

        switch (mode)
        {
            case AchievementMode.BuildingLevel:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.KillEnemy:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.PveFinish:
                {
                } break;

            case AchievementMode.PveStart:
                {
                } break;

            case AchievementMode.FightWin:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.ResourceGet:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.FriendNum:
                {
                } break;

            case AchievementMode.FriendFavor:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.CommandPoint:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.ArmyTroopLevel:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.Store:
                {
                } break;

            case AchievementMode.ResourceUse:
                {
                } break;

            case AchievementMode.SkillLevel:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.SkillLottery:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.SacristyLevel:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.RaidNum:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.OtherAchievement:
                {
                } break;

            case AchievementMode.ForceNum:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.triggerByFunction:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.TroopNum:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.SacristyTime:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.ForceContribution:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.SoulBurst:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            // These modes read slot 0, while the neighbouring groups read slot 1, so moving a mode
            // between groups changes which column counts as its target.
            case AchievementMode.RaidRevenge:
            case AchievementMode.CompleteAncientTower:
            case AchievementMode.KillRecord:
            case AchievementMode.ConsumeItem:
            case AchievementMode.EquipmentStrengthen:
            case AchievementMode.EquipmentRefine:
            case AchievementMode.UseArmyDefeatBoss:
            case AchievementMode.UseHeroDefeatBoss:
                {
                    return achievementInfo.GetUnfinishParbyIndex(0);
                }
            case AchievementMode.NStarEvaluateCombat:
            case AchievementMode.TotalStarsCompletePve:
            case AchievementMode.CombatTimeInPve:
                {
                    return achievementInfo.GetUnfinishParbyIndex(1);
                }
            case AchievementMode.HeroNotDieCompletePve:
            case AchievementMode.Marked:
            case AchievementMode.BossRush:
            case AchievementMode.HeroLevel:
                {
                    return achievementInfo.GetUnfinishParbyIndex(0);
                }
            case AchievementMode.ArmyUnitLevel:
				{
					return achievementInfo.GetUnfinishParbyIndex(1);
				}
        }

        // Reached by the empty-case modes and by any enum value not listed in the switch.
        return 0;
    }

    /// <summary>
    /// Returns 0 when the unit id has no attribute row; otherwise it defers to the overload that
    /// checks the player's troop.
    /// </summary>
    public static int GetMySelfPrefabID(int unitId)
    {
        Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(unitId);

        if (unitAttribute != null)
        {
            return GetMySelfPrefabID(unitAttribute);
        }

        return 0;
    }

    /// <summary>
    /// Looks up the player's own troop by the unit's DBSaveId. If the troop has a positive effect
    /// model id, that id wins; otherwise the table Prefab is used. With no troop the result is 0,
    /// even when the table Prefab is set.
    /// </summary>
    public static int GetMySelfPrefabID(Tab_UnitAttribute unitAttribute)
    {
        NwArmyTroop armyInfo = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(unitAttribute.DBSaveId);

        if (armyInfo != null)
        {
            return (armyInfo.GetMySelfEffectModelId() > 0 ? armyInfo.GetMySelfEffectModelId() : unitAttribute.Prefab);
        }

        return 0;
    }
    public static string GetMySelfUnitName(int id)
    {
        return GetMySelfUnitName(TableManager.GetUnitAttributeByID(id));
    }
    public static string GetEnemyUnitName(int id, int modelID)
    {
        return GetEnemyUnitName(TableManager.GetUnitAttributeByID(id),modelID);
    }
    /// <summary>
    /// Only non-NPC units (IsNpc == 0) that the player owns as a troop get a name. NPC units, units
    /// without a troop and prefab ids without a row all return the empty string.
    /// </summary>
    public static string GetMySelfUnitName(Tab_UnitAttribute unitAttribute)
    {
        string name = string.Empty;
        if (unitAttribute != null)
        {
            if (unitAttribute.IsNpc == 0)
            {
                NwArmyTroop armyInfo = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(unitAttribute.DBSaveId);

                if (armyInfo != null)
                {
                    int perfabId = armyInfo.GetMySelfEffectModelId();
                    Tab_ActorPrefab actorPerfab = null;
                    // A positive troop effect model overrides the table prefab, using the same
                    // choice as GetMySelfPrefabID.
                    if (perfabId > 0)
                    {
                        actorPerfab = TableManager.GetActorPrefabByID(perfabId);
                    }
                    else
                    {
                        actorPerfab = TableManager.GetActorPrefabByID(unitAttribute.Prefab);
                    }

                    if (actorPerfab != null)
                    {
                        name = Global.GetString(actorPerfab.CostumeName);
                        // Wraps the localized costume name in color markup; for example, NameColor
                        // "ff0000" with name "Knight" gives "[ff0000]Knight[-]".
                        name = System.String.Format("[{0}]{1}[-]", actorPerfab.NameColor, name);
                    }
                }
            }
        }

        return name;
    }

    /// <summary>
    /// Enemy counterpart of GetMySelfUnitName. The model id comes from the caller instead of the
    /// player's troop list. NPC units use their DisplayName string without color markup, whereas
    /// non-NPC units get the colored costume name.
    /// </summary>
    public static string GetEnemyUnitName(Tab_UnitAttribute unitAttribute, int modelID)
    {
        string name = string.Empty;
        if (unitAttribute != null)
        {
            if (unitAttribute.IsNpc == 0)
            {
                Tab_ActorPrefab actorPerfab = null;
                if (modelID > 0)
                {
                    actorPerfab = TableManager.GetActorPrefabByID(modelID);
                }
                else
                {
                    actorPerfab = TableManager.GetActorPrefabByID(unitAttribute.Prefab);
                }

                if (actorPerfab != null)
                {
                    name = Global.GetString(actorPerfab.CostumeName);
                    name = System.String.Format("[{0}]{1}[-]", actorPerfab.NameColor, name);
                }
            }
            else
            {
                name = Global.GetString(unitAttribute.DisplayName);
            }
        }
        return name;
    }

    /// <summary>
    /// Returns the table Prefab directly, with no troop override and no missing-row handling.
    /// </summary>
    public static int GetActorPerfabId(int unitId)
    {
        Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(unitId);

        return unitAttribute.Prefab;
    }

    /// <summary>
    /// Starts from the table prefab. Any positive modelID replaces it with whatever row that id
    /// resolves to, so the table prefab is not kept as a fallback once modelID is positive.
    /// </summary>
    public static Tab_ActorPrefab GetEnemyActorPrefab(Tab_UnitAttribute unitAttribute, int modelID)
    {
        Tab_ActorPrefab actorPerfab = TableManager.GetActorPrefabByID(unitAttribute.Prefab);

        if (modelID > 0)
        {
            actorPerfab = TableManager.GetActorPrefabByID(modelID);
        }

        return actorPerfab;
    }

    /// <summary>
    /// Uses the table prefab's name as the default. For non-NPC units that the player owns, it
    /// replaces the default with the name of the troop's effect model when that id resolves to a
    /// row. If the effect model id has no row, the default name stays.
    /// </summary>
    public static string GetMySelfPrefabName(Tab_UnitAttribute unitAttribute)
    {
        string prefabName = string.Empty;
        if (unitAttribute != null)
        {
            Tab_ActorPrefab actorPerfab = TableManager.GetActorPrefabByID(unitAttribute.Prefab);
            if (actorPerfab != null)
            {
                prefabName = actorPerfab.ActorPrefab;
            }

            if (unitAttribute.IsNpc < 1)
            {
                NwArmyTroop armyInfo = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(unitAttribute.DBSaveId);

                if (armyInfo != null)
                {
                    int perfabId = armyInfo.GetMySelfEffectModelId();
                    actorPerfab = TableManager.GetActorPrefabByID(perfabId);
                    if (actorPerfab != null)
                    {
                        prefabName = actorPerfab.ActorPrefab;
                    }
                }
            }
        }

        return prefabName;
    }


    /// <summary>
    /// A positive model id takes priority over the table Prefab. An unresolved id gives the empty
    /// string.
    /// </summary>
    public static string GetEnemyPrefabName(int model, Tab_UnitAttribute unitAttribute)
    {
        string prefabName = string.Empty;
        if (unitAttribute != null)
        {
            int perfabId = model > 0 ? model : unitAttribute.Prefab;

            Tab_ActorPrefab actorPerfab = TableManager.GetActorPrefabByID(perfabId);
            if (actorPerfab != null)
            {
                prefabName = actorPerfab.ActorPrefab;
            }
        }

        return prefabName;
    }



    //得到剩余的时间字符串显示XX:XX:XX
    public static string GetTimeStr(int leftTime)
    {
        // Hours are not wrapped into days and are not padded, while minutes and seconds are padded
        // to two digits. For example, 3725 gives "1:02:05" and 90000 gives "25:00:00".
        int f_hour = leftTime / 3600;
        int f_min = (leftTime / 60) % 60;
        string min_str = (f_min < 10) ? "0" + f_min : f_min.ToString();
        int f_sec = leftTime % 60;
        string sec_str = (f_sec < 10) ? "0" + f_sec : f_sec.ToString();
        string time_str = f_hour + ":" + min_str + ":" + sec_str;
        return time_str;
    }

    /// <summary>
    /// Drops only the leading zero units. Numbers are not padded, and each one is followed by a
    /// localized unit string. For example, 3605 gives 1, 0 and 5, each with its unit, so the zero
    /// minutes still appear.
    /// </summary>
    public static string GetTimeStrWithPrefix(int leftTime)
    {
        int hour = leftTime / 3600;
        int min = leftTime / 60 % 60;
        int sec = leftTime % 60;
        if (hour > 0)
        {
            return (hour + Global.GetString(397) + ":" + min + Global.GetString(398) + ":" + sec + Global.GetString(399));
        }
        else if (min > 0)
        {
            return (min + Global.GetString(398) + ":" + sec + Global.GetString(399));
        }
        else
        {
            return sec + Global.GetString(399);
        }
    }

    /// <summary>
    /// Same padding as GetTimeStr, but the hour field is left out when it is zero. For example, 125
    /// gives "02:05" and 3725 gives "1:02:05".
    /// </summary>
    public static string GetTimeStrMS(int leftTime)
    {
        int f_hour = leftTime / 3600;
        int f_min = (leftTime / 60) % 60;
        string min_str = (f_min < 10) ? "0" + f_min : f_min.ToString();
        int f_sec = leftTime % 60;
        string sec_str = (f_sec < 10) ? "0" + f_sec : f_sec.ToString();
        string time_str = string.Empty;
        if (f_hour > 0)
        {
            time_str = f_hour + ":" + min_str + ":" + sec_str;
        }
        else
        {
            time_str = min_str + ":" + sec_str;
        }
        return time_str;
    }


    /// <summary>
    /// Like GetTimeStrWithPrefix, but it also drops zero minutes and seconds after the leading
    /// unit. For example, 3605 gives the hour part followed by ":5" and the seconds unit, and 3600
    /// gives the hour part alone. An input of 0 still yields "0" plus the seconds unit.
    /// </summary>
    public static string GetTimeStrWithPrefixIgnoreZero(int leftTime)
    {
        int hour = leftTime / 3600;
        int min = leftTime / 60 % 60;
        int sec = leftTime % 60;
        if (hour > 0)
        {
            return (hour + Global.GetString(21012) + 
                (min > 0 ? (":" + min + Global.GetString(21013)) : string.Empty) + 
                (sec > 0 ? (":" + sec + Global.GetString(399)) : string.Empty));
        }
        else if (min > 0)
        {
            return (min + Global.GetString(21013) + (sec > 0 ? (":" + sec + Global.GetString(399)) : string.Empty));
        }
        else
        {
            return sec + Global.GetString(399);
        }
    }



    //得到贸易站的剩余时间
    public static string GetCommandSlotTimeStr(int leftTime, bool isTiming = false)
    {
        string time_str = string.Empty;
        // From one full day upward only whole days are shown and the remainder is dropped; for
        // example, 90000 seconds gives "1" plus the day string.
        int f_day = leftTime / (24 * 3600);
        if (f_day > 0)
        {
            string str_day = Global.GetString(400);
            time_str = f_day + str_day;
        }
        else
        {
            int f_hour = (leftTime % (24 * 3600)) / 3600;
            int f_min = (leftTime / 60) % 60;

            int f_sec = leftTime % 60;

            // With isTiming the result is a clock-style "H:MM:SS". Otherwise the nonzero units are
            // joined with no separator, so an input of 0 returns the empty string.
            if (isTiming)
            {
                string min_str = (f_min < 10) ? "0" + f_min : f_min.ToString();

                string sec_str = (f_sec < 10) ? "0" + f_sec : f_sec.ToString();

                time_str = f_hour + ":" + min_str + ":" + sec_str;
            }
            else
            {
                if (f_hour > 0)
                {
                    time_str += f_hour + Global.GetString(21012);
                }

                if (f_min > 0)
                {
                    time_str += f_min + Global.GetString(21013);
                }

                if (f_sec > 0)
                {
                    time_str += f_sec + Global.GetString(399);
                }
            }
        }
        return time_str;
    }

    /// <summary>
    /// Ranks other than 1 to 3 leave the label's current color unchanged.
    /// </summary>
    public static void ChangeSkillNameColor(UILabel skillLabel, int rank)
    {
        switch (rank)
        {
            case 1:
                skillLabel.color = DataTables.GameConst.Color_Skill_Rank1;
                break;
            case 2:
                skillLabel.color = DataTables.GameConst.Color_Skill_Rank2;
                break;
            case 3:
                skillLabel.color = DataTables.GameConst.Color_Skill_Rank3;
                break;
        }
    }


    //得到兵种被克制系数
    public static float GetDeathRate(int unitId, NwHero hero)
    {
        // Unknown unit ids return this neutral 1.0 without reading the hero.
        float coefficient = 1.0f;
        Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(unitId);
        if (unitAttribute != null)
        {
            // Death is stored as a percentage; the hero attribute is subtracted from it and the
            // result is floored at MinUnitDeadthRate. For example, Death 120 with a hero value of
            // 0.3 gives 1.2 - 0.3 = 0.9.
            coefficient = (unitAttribute.Death / 100.0f) - hero.GetHeroAttribute(Global.HeroAttribute.ArmyDeathRate);
            if(coefficient < MinUnitDeadthRate)
            {
                coefficient = MinUnitDeadthRate;
            }
        }

        return coefficient;
    }

    //得到领主府等级
    public static int GetMainCityLv()
    {
        // Returns the level of the first foothold whose current building has the city-building
        // kind. It returns 0 when no foothold has that building or when its build id has no row.
        foreach (NwFoothold foothold in LobbyNetworkManager.playerCity.GetFootholdList())
        {
            Tab_BuildingBase buildBase = DataTables.GetSlgBuildBaseData(foothold.m_currentBuildId);
            if (buildBase != null && buildBase.Kind == DataTables.GameConst.CityBuildingKind)
            {
                return buildBase.Level;
            }
        }
        return 0;
    }

    //得到某种建筑的最高等级
    public static int GetBuildingMaxLv(int kind)
    {
        int buildingLv = 0; 
        // Keeps the highest level among all footholds of the given kind, so duplicate buildings
        // don't matter; the result is 0 when none exist.
        foreach (NwFoothold foothold in LobbyNetworkManager.playerCity.GetFootholdList())
        {
            Tab_BuildingBase buildBase = DataTables.GetSlgBuildBaseData(foothold.m_currentBuildId);
            if (buildBase != null && buildBase.Kind == kind)
            {
                buildingLv = Mathf.Max(buildingLv, buildBase.Level);
            }
        }
        return buildingLv;
    }

    //当前已使用的
    public static int GetBuildingAllMine()
    {
        // Counts footholds whose current owner type is Forces_1.
        int usedNum = 0;
        foreach (NwFoothold foothold in LobbyNetworkManager.playerCity.GetFootholdList())
        {
            if(foothold.m_currentOwnerType == Global.FthOwnerType.Forces_1)
            {
                usedNum++;
            }
        }
        return usedNum;
    }
    //得到某个功能需要的等级
    public static int GetUnlockLvByType(UILvUpManager.UNLOCK_TYPE type)
    {
        // Returns the level of the first row met during enumeration whose UnlockFunction matches,
        // and 0 when no row matches.
        foreach (Tab_CityLvUpMessage info in TableManager.GetCityLvUpMessage().Values)
        {
            if (info.UnlockFunction == (int)type)
            {
                return info.Level;
            }
        }
        return 0;
    }

    //当前功能是否已经解锁
    public static bool CheckFunctionUnlock(UILvUpManager.UNLOCK_TYPE type, int buildID)
    {
        //1.检查建筑
        Dictionary<int, Tab_CityLvUpMessage> infoList = TableManager.GetCityLvUpMessage();
        // First pass: unlock by city level. A row unlocks the function when the player's level
        // reaches the row's Level and the function matches.
        foreach (Tab_CityLvUpMessage info in infoList.Values)
        {
            // Recomputed for every row, so each row scans the foothold list again.
            int playerLv = GetMainCityLv();
            //0主城 1领地
            if (info.CityOrLord == 1)
            {
                playerLv = LobbyNetworkManager.playerInfo.GetLordLevel();
            }
            else if (info.CityOrLord == 2)
            {
                continue; //自定义类型不需要匹配
            }
            
            // When buildID is 0, any matching row counts. Otherwise, only a row whose first model
            // equals buildID counts.
            if (playerLv >= info.Level && (int)type == info.UnlockFunction)
            {
                //只匹配第一个建筑
                if (buildID == 0 || info.GetModelbyIndex(0) == buildID)
                {
                    return true;
                }
            }
        }

        //2.检查成就
        Dictionary<int, Tab_AchievementMessage> infoList2 = TableManager.GetAchievementMessage();
        // Second pass: unlock by achievements. The flag is not reset for each row, so a matching
        // row whose first achievement id is not positive inherits the result left by the previous
        // matching row, or false if there was none.
        bool isAchievementFinish = false;
        foreach (Tab_AchievementMessage info in infoList2.Values)
        {
            int achievementID_1 = info.GetAchievementbyIndex(0);
            int achievementID_2 = info.GetAchievementbyIndex(1);

            if ((int)type == info.UnlockFunction)
            {
                //两个都匹配，只有一个的不需要匹配了
                if (achievementID_1 > 0)
                {
                    isAchievementFinish = PlayerAchievement.Inst.IsFinishedAchievement(achievementID_1);
                }
                // The second achievement is checked only after the first one has passed, so when
                // both ids are set, both must be finished.
                if (isAchievementFinish && achievementID_2 > 0)
                {
                    isAchievementFinish = PlayerAchievement.Inst.IsFinishedAchievement(achievementID_2);
                }

                if (isAchievementFinish)
                {
                    //只匹配第一个建筑
                    if (buildID == 0 || info.GetModelbyIndex(0) == buildID)
                    {
                        return true;
                    }
                }
            }
        }

        return false;

    }

    /// <summary>
    /// Soul rewards are granted only while today's raid count is below the configured base count
    /// plus the privilege bonus. For example, a base of 3 raids plus 1 bonus with 3 raids done
    /// passes (3 &lt; 4); a base of 5 souls with no bonus and lootNum 2 then gives 10. Otherwise
    /// the result is 0.
    /// </summary>
    public static int CountCanGainSoulNumInRaid(PlayerPrivilege playerPrivilege, int todayRaidNum, int lootNum)
    {
        float privilegeValue = 0;
        int soulNum = 0;

        //Raid_Soul_Time 裂缝中得尽灵魂的次数
        int baseRaidNum = (int)Global.GetGameConfig(Global.GameConfigType.Raid_Soul_Time, 0);
        //Raid_Soul_Num 裂缝中得尽灵魂的数量
        int baseSoulNum = (int)Global.GetGameConfig(Global.GameConfigType.Raid_Soul_Num, 0);

        int fixRaidTime = 0;
        int fixSoulNum = 0;

        // The same privilegeValue variable is passed by ref to both checks; each fix is taken only
        // when its own check returns true.
        if (playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.RaidAdditionCount, ref privilegeValue))
        {
            fixRaidTime = (int)privilegeValue;
        }

        if (playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.RaidAddtionNum, ref privilegeValue))
        {
            fixSoulNum = (int)privilegeValue;
        }

        if(todayRaidNum < (baseRaidNum + fixRaidTime))
        {
            soulNum = (baseSoulNum + fixSoulNum) * lootNum;
        }

        return soulNum;
    }

    /// <summary>
    /// Remaining soul-raid count, computed as base plus privilege bonus minus today's raids. It is
    /// not clamped, so 3 + 1 - 5 gives -1.
    /// </summary>
    public static int TodayGainSoulTimsInRaid(PlayerPrivilege playerPrivilege, int todayRaidNum)
    {
        int baseRaidNum = (int)Global.GetGameConfig(Global.GameConfigType.Raid_Soul_Time, 0);

        int fixRaidTime = 0;
        float privilegeValue = 0;
        if (playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.RaidAdditionCount, ref privilegeValue))
        {
            fixRaidTime = (int)privilegeValue;
        }

        return baseRaidNum + fixRaidTime - todayRaidNum;
    }

    public static void SetAudiovolume(System.Single value)
    {
        // Sets Unity's global listener volume, which affects all audio. Unity's range is 0 to 1.
        AudioListener.volume = value;
    }

    public static string GetVipLevelStr(int vipLv)
    {
        // VIP level names use consecutive string ids offset by the level; for example, vipLv 2
        // reads string 16953.
        return Global.GetString(16951 + vipLv);
    }

    public static string GetVipTitleStr(int vipLv)
    {
        return GetVipLevelStr(vipLv);
    }

    /// <summary>
    /// Counts the positive entries in the VIP row's privilege list; slots at zero or below are
    /// skipped. A missing row gives 0.
    /// </summary>
    public static int GetVipPrivilegeNumWithLv(int vipLv)
    {
        int num = 0;
        Tab_Vip vipInfo = TableManager.GetVipByID(vipLv);
        if (vipInfo != null)
        {
            for (int i = 0; i < vipInfo.GetPrivilegeCount(); i++)
            {
                int privilegeBuff = vipInfo.GetPrivilegebyIndex(i);
                if (privilegeBuff > 0)
                {
                    num++;
                }
            }
        }

        return num;
    }

    public static bool GetVipHotByVipId(int vipId)
    {
        // Scans shop ids from 0 up to the shop count, so only ids in that range are seen. The
        // first package containing a Vip item whose SellNum equals vipId decides the result, and a
        // Hot value of 1 means true.
        for (int shopId = 0; shopId < TableManager.GetShopCount(); shopId++)
        {
            Tab_Shop package = TableManager.GetShopByID(shopId);
            if (package != null)
            {
                for (int j = 0; j < package.GetItemCount(); j++)
                {
                    Tab_ShopItem packageItem = TableManager.GetShopItemByID(package.GetItembyIndex(j));
                    if (packageItem != null && packageItem.ItemType == (int)UiShop.ItemType.Vip && packageItem.SellNum == vipId)
                    {
                        return package.Hot == 1;
                    }
                }
            }
        }
        return false;
    }

    public static bool GetVipOffByVipId(int vipId)
    {
        // Same search as GetVipHotByVipId, but reads the package's Off flag.
        for (int shopId = 0; shopId < TableManager.GetShopCount(); shopId++)
        {
            Tab_Shop package = TableManager.GetShopByID(shopId);
            if (package != null)
            {
                for (int j = 0; j < package.GetItemCount(); j++)
                {
                    Tab_ShopItem packageItem = TableManager.GetShopItemByID(package.GetItembyIndex(j));
                    if (packageItem != null && packageItem.ItemType == (int)UiShop.ItemType.Vip && packageItem.SellNum == vipId)
                    {
                        return package.Off == 1;
                    }
                }
            }
        }
        return false;
    }

    public static int GetVipPriceByVipId(int vipId)
    {
        // Scans shop item ids from 0 up to the item count. The first Vip item for this level gives
        // SellPrice plus FixSellPrice, cast to int; no match gives 0.
        for (int shopId = 0; shopId < TableManager.GetShopItemCount(); shopId++)
        {
            Tab_ShopItem packageItem = TableManager.GetShopItemByID(shopId);
            if (packageItem != null && packageItem.ItemType == (int)UiShop.ItemType.Vip && packageItem.SellNum == vipId)
            {
                return (int)(packageItem.SellPrice + packageItem.FixSellPrice);
            }
        }
        return 0;
    }

    //得到VIP的效果时间------单位天
    public static int GetVipEffectTimeByDay(int vipId)
    {
        int effectTime = 0;
        Tab_Vip vipInfo = TableManager.GetVipByID(vipId);
        if (vipInfo != null)
        {
            // The VIP duration is stored in hours, so integer division gives whole days; for
            // example, 720 gives 30 and 71 gives 2.
            effectTime = vipInfo.Time / 24;
        }

        return effectTime;
    }

    //得到当前效果vip的剩余时间折扣钻石数
    public static int GetOffNumForEffectVip(int curVip, int leftTime)
    {
        // A negative remaining time is clamped so that the discount cannot go below zero.
        if (leftTime < 0)
        {
            leftTime = 0;
        }
        int offNum = 0;
        int vipPrice = GetVipPriceByVipId(curVip);
        float vipEffectTime = 0;
        Tab_Vip vipInfo = TableManager.GetVipByID(curVip);
        if (vipInfo != null)
        {
            // Converts the duration from hours to seconds. Because this variable is a float, the
            // division below is not integer division.
            vipEffectTime = vipInfo.Time * 3600; 
            // The discount is proportional to the unused part of the VIP period and rounded up.
            // For example, a 720-hour VIP (2,592,000 s) costing 300 with 1,296,000 s left gives
            // 0.5 × 300 = 150.
            offNum = Mathf.CeilToInt(leftTime / vipEffectTime * vipPrice);
        }

        return offNum;
    }


    public static int GetShopIdByVipId(int vipId)
    {
        // Only packages in the VipAndPrivilege category are checked, and only their first item is
        // compared with the VIP level.
        foreach (KeyValuePair<int, Tab_Shop> kv in TableManager.GetShop())
        {
            Tab_Shop packageInfo = kv.Value;
            if (packageInfo != null && (UiShop.Category)packageInfo.Class == UiShop.Category.VipAndPrivilege)
            {
                int itemActionId = packageInfo.GetItembyIndex(0);
                Tab_ShopItem itemInfo = TableManager.GetShopItemByID(itemActionId);

                if (itemInfo != null && (UiShop.ItemType)itemInfo.ItemType == UiShop.ItemType.Vip && itemInfo.SellNum == vipId)
                {
                    return packageInfo.ID;
                }
            }
        }

        return 0;
    }

    public static int GetPrivilegeIdByShopId(int shopId)
    {
        int privilege = 0;
        Tab_Shop package = TableManager.GetShopByID(shopId);
        if(package != null)
        {
            // Only the package's first item counts. Its SellNum plus FixSellNum is taken as the
            // privilege id when its type is Privilege; otherwise the result is 0.
            Tab_ShopItem itemInfo = TableManager.GetShopItemByID(package.GetItembyIndex(0));
            if (itemInfo != null && (UiShop.ItemType)itemInfo.ItemType == UiShop.ItemType.Privilege)
            {
                privilege = (int)(itemInfo.SellNum + itemInfo.FixSellNum);
            }
        }

        return privilege;
    }


    public static bool CheckArmyIsNpc(NwSlgArmy army)
    {
        int unitId_1 = army.m_unit_1.unitId;
        int unitId_2 = army.m_unit_2.unitId;

        Tab_UnitAttribute unitAttribute_1 = TableManager.GetUnitAttributeByID(unitId_1);
        Tab_UnitAttribute unitAttribute_2 = TableManager.GetUnitAttributeByID(unitId_2);

        // The army counts as an NPC army when either of its two units has a table row with a
        // positive IsNpc; missing rows count as non-NPC.
        if (unitAttribute_1 != null && unitAttribute_1.IsNpc > 0)
        {
            return true;
        }

        if (unitAttribute_2 != null && unitAttribute_2.IsNpc > 0)
        {
            return true;
        }

        return false;
    }

    //配置npc部队的时候，npc部队的index不能和敌方部队占用同一个index
    public static void GetNvnMapPlayerForceIdList(int mapTempletId, ref List<int> forceNumList, ref List<int> npcForceIdList)
    {
        Tab_MapTemplet templet = TableManager.GetMapTempletByID(mapTempletId);
        if (templet != null)
        {
            // Fills the two lists in parallel, appending to what they already hold. Each non-empty
            // force slot adds its index to forceNumList and its force id to npcForceIdList; for
            // example, force slots [0, 7, 0, 9] add 1 and 3 to one list and 7 and 9 to the other.
            for (int i = 0; i < templet.GetForcesCount(); i++)
            {
                int forceId = templet.GetForcesbyIndex(i);
                if (forceId > 0)
                {
                    forceNumList.Add(i);
                    npcForceIdList.Add(forceId);
                }
            }
        }
    }

    public static void GetNvnNpcArmyNameAndUnitIdWithNodeId(int npcForceId, ref string name, ref int unitId, ref bool isBoss)
    {
        name = string.Empty;
        // Defaults used when any lookup below fails. isBoss keeps the caller's value in that case.
        unitId = 20001;
        Tab_NPCForce forceInfo = TableManager.GetNPCForceByID(npcForceId);
        if (forceInfo != null)
        {
            int groupId = forceInfo.GetArmyGroupbyIndex(0);    //只取第一个部队

            Tab_GroupPattern groupPattern = TableManager.GetGroupPatternByID(groupId);
            if (groupPattern != null)
            {
                // Random.Range with int arguments excludes the upper bound, so one of the first
                // Amount groups is chosen. Repeated calls can return different names and heroes.
                int randomEnemyIndex = UnityEngine.Random.Range(0, groupPattern.Amount);

                int groupID = groupPattern.GetGroupbyIndex(randomEnemyIndex);

                Tab_EnemyGroup groupInfo = TableManager.GetEnemyGroupByID(groupID);
                if (groupInfo != null)
                {
                    name = Global.GetString(groupInfo.ArmyName);
                    unitId = groupInfo.Hero;
                    if (IsBoss(unitId))
                    {
                        isBoss = true;
                    }
                    else
                    {
                        isBoss = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判断raid里面的buff  命令和行军速度
    /// </summary>
    /// <returns></returns>
    public static bool RaidNeedShowPrivilege()
    {
        // Returns true when either the player or the enemy player has any positive-id privilege
        // for army speed or worker speed.
        if (   LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.MySelfArmySpeed) > 0 
            || LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.MySelfWorkerSpeed) > 0)
        {
            return true;
        }

        if ( LobbyNetworkManager.enemyPlayerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.MySelfArmySpeed) > 0 
            || LobbyNetworkManager.enemyPlayerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.MySelfWorkerSpeed) > 0)
        {
            return true;
        }

        return false;
    }

    public static string GetForceNameInMapId(int mapID, int selectForceId)
    {
        Tab_Map mapInfo = TableManager.GetMapByID(mapID);
        // The map id resolves to its template. selectForceId is an index into the template's force
        // slots, and an empty slot or an index past the end gives the empty string.
        Tab_MapTemplet templet = TableManager.GetMapTempletByID(mapInfo.MapTempletID);
        string forceName = string.Empty;
        if (selectForceId < templet.GetForcesCount())
        {
            int forceId = templet.GetForcesbyIndex(selectForceId);
            if (forceId > 0)
            {
                Tab_NPCForce forceInfo = TableManager.GetNPCForceByID(forceId);

                forceName = Global.GetString(forceInfo.Name);
            }
        }
        
        return forceName;
    }

    public static Tab_NPCForce GetForceInMapId(int mapID, int selectForceId)
    {
        // Uses the same slot lookup as GetForceNameInMapId but returns the NPC force row, or null
        // when the slot is out of range or empty.
        Tab_Map mapInfo = TableManager.GetMapByID(mapID);
        Tab_MapTemplet templet = TableManager.GetMapTempletByID(mapInfo.MapTempletID);
        string forceName = string.Empty;
        if (selectForceId < templet.GetForcesCount())
        {
            int forceId = templet.GetForcesbyIndex(selectForceId);
            if (forceId > 0)
            {
                Tab_NPCForce forceInfo = TableManager.GetNPCForceByID(forceId);

                return forceInfo;
            }
        }
        return null;
    }


    public static string GetNameWithoutColor(string name)
    {
        string result = name;
        // Each pass removes the first "[...]" segment, along with every identical copy of it
        // through Replace. For example, "[ff0000]Knight[-]" loses "[ff0000]" and then "[-]",
        // leaving "Knight".
        while (true)
        {
            int start = -1;
            int end = -1;
            start = result.IndexOf('[', 0);
            if (start != -1)
            {
                end = result.IndexOf(']', start);
            }

            // Stops once there is no '[' or no ']' after it; both indexes are then -1 or end stays
            // below start.
            if (end > start)
            {
                string subStr = result.Substring(start, (end - start + 1));
                result = result.Replace(subStr, string.Empty);
            }
            else
            {
                return result;
            }

        }
    }

    public static Color GetColorFromString(string hex)
    {
        // Accepts "RRGGBB" or "RRGGBBAA" with no leading '#'; for example, "ff8000" gives (255,
        // 128, 0, 255). Any other length returns Color.clear, and byte.Parse throws on digits that
        // are not valid hex.
        if (hex.Length == 6 || hex.Length == 8)
        {
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            if (hex.Length == 8)
            {
                byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
                return new Color32(r, g, b, a);
            }

            return new Color32(r, g, b, 255);
        }

        return Color.clear;
    }

    //检查命名
    public static bool CheckHaveSensitiveWord(string checkWord)
    {
        Dictionary<int, Tab_SensitiveWord> wordList = TableManager.GetSensitiveWord();

        // Both strings are lowercased, so the match is a case-insensitive substring test: any name
        // that contains a listed word is rejected.
        string checkWorldLower = checkWord.ToLower();
        foreach (KeyValuePair<int, Tab_SensitiveWord> kv in wordList)
        {
            string sensitiveWorldLower = kv.Value.World.ToLower();

            if (checkWorldLower.Contains(sensitiveWorldLower))
            {
                return true;
            }
        }

        return false;
    }

    public static bool CheckHaveDummyName(string checkWord)
    {
        Dictionary<int, Tab_NameList> wordList = TableManager.GetNameList();

        // Unlike the sensitive-word check, this requires an exact case-insensitive match against
        // every language variant of each reserved name.
        string checkWorldLower = checkWord.ToLower();

        foreach (KeyValuePair<int, Tab_NameList> kv in wordList)
        {
            for (int i = 0; i < kv.Value.GetLanguagesCount(); i++)
            {
                string dummyWordLower = kv.Value.GetLanguagesbyIndex(i).ToLower();
                if (checkWorldLower.Equals(dummyWordLower))
                {
                    return true;
                }
            }
        }

        return false;
    }

    //找到章节
    public static Tab_MapAtlas FindMapAtlasByMissionID(int missionID)
    {
        // Returns the first atlas whose task list contains the mission id, or null when none does.
        foreach (Tab_MapAtlas info in TableManager.GetMapAtlas().Values)
        {
            for (int i = 0; i < info.GetTaskCount(); i++)
            {
                if (info.GetTaskbyIndex(i) == missionID)
                {
                    return info;
                }
            }
        }

        return null;
    }

    //命令上限
    public static int GetMaxCommandPoint()
    {
        Tab_LordLvAttribute lordInfo = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());

        float fixCommand = 0;
        // The privilege bonus is added to the lord level's base command limit after truncation to
        // int.
        LobbyNetworkManager.playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.CommondLimit, ref fixCommand);

        return (lordInfo.Command + (int)fixCommand);
    }

    //天赋战场点数上限
    public static int GetMaxSkillPoint()
    {
        int skillPont = Global.MaxSkillPoint;

        return skillPont;
    }

    public static UiShop.HCType GetPackageHCType(Tab_Shop package)
    {
        //1.先找到对应的关系表
        Tab_ExchangeRate relationInfo = TableManager.GetExchangeRateByID(package.ID);

        if (relationInfo != null)
        {
        }

        return UiShop.HCType.None;
    }

    public static int GetPackageFakeId(Tab_Shop package, UiShop.HCType hcType)
    {
        //1.先找到对应的关系表
        Tab_ExchangeRate relationInfo = TableManager.GetExchangeRateByID(package.ID);

        if (relationInfo != null)
        {
        }

        return 0;
    }

    public static int GetShopPackageNum(Tab_Shop package)
    {
        // Only the first item that resolves to a row counts, and its SellNum plus FixSellNum is
        // returned. Any later items are ignored.
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            Tab_ShopItem itemInfo = TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (itemInfo != null)
            {
                return (int)(itemInfo.SellNum + itemInfo.FixSellNum);
            }
        }

        return 0;
    }

    public static int GetShopPackageExtraNum(Tab_Shop package)
    {
        // Returns only the FixSellNum bonus of the first item that resolves, without the base
        // SellNum.
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            Tab_ShopItem itemInfo = TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (itemInfo != null)
            {
                return (int)(itemInfo.FixSellNum);
            }
        }

        return 0;
    }
    
    /// <summary>
    /// A type is reported only when exactly one of the package's items resolves to a row. A package
    /// with two valid items, or none, gives None.
    /// </summary>
    public static UiShop.ItemType GetPackageType(Tab_Shop package)
    {
        int num = 0;
        UiShop.ItemType itemType = UiShop.ItemType.None;
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            Tab_ShopItem itemInfo = TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (itemInfo != null)
            {
                num++;
                itemType = (UiShop.ItemType)itemInfo.ItemType;
            }
        }

        if (num == 1)
        {
            return itemType;
        }

        return UiShop.ItemType.None;
    }
    
    /// <summary>
    /// Sums the price of each item that resolves. If any item price is negative, it returns -1 at
    /// once instead of a partial sum.
    /// </summary>
    public static int GetPackagePrice(Tab_Shop package)
    {
        int price = 0;
        for (int i = 0; i < package.GetItemCount(); i++)
        {
            Tab_ShopItem itemInfo = TableManager.GetShopItemByID(package.GetItembyIndex(i));
            if (itemInfo != null)
            {
                int val = (int)GetItemPrice(itemInfo);
                if (val < 0)
                {
                    return -1;
                }

                price += val;
            }
        }

        return price;
    }
}
