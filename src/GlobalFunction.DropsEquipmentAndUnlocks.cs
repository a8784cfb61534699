/*
 * Static game helpers that read config rows from TableManager and DataTables and live player state
 * from LobbyNetworkManager. They roll stage drops into parallel id and count lists, and run
 * equipment strengthening and refinement on a new EquipItem filled by CloneFrom. They also build
 * skill description text, filter and sort equipment and units, check feature unlocks and work out
 * NvN schedule times. The methods keep no state of their own. The skill text helpers chain
 * together: a description call formats three parameter strings, and each one starts from an
 * integer computed by GetSkillDescIntByType.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Text;

using VelbeRio.Table;

public static partial class GlobalFunction
{
    /// <summary>
    /// Rolls item drops for one node of a drop setting. Both out lists start empty and grow in
    /// step, so index k in idArray pairs with index k in numArray. The method returns true on every
    /// path, so callers learn the outcome from the lists, which stay empty when the ids are not
    /// positive, a table row is missing or nodeId is beyond the node count. nodeId is 1-based: node
    /// 1 reads GetNodebyIndex(0).
    /// </summary>
    public static bool CreateDropItem(int dropId, int powerId, int nodeId, int starNum, float exCoefficientP, out List<int> idArray, out List<int> numArray)
    {
        idArray = new List<int>();
        numArray = new List<int>();
        //获得
        if (dropId > 0 &&
            nodeId > 0)
        {
            //根据掉落ID获得掉落 表格
            Tab_DropSetting dropSetting = TableManager.GetDropSettingByID(dropId);
            //如果 dropSetting 不为空 并且节点ID小于等于 掉落表中掉落节点的数量
            if (dropSetting != null && nodeId <= dropSetting.GetNodeCount())
            {
                //根据节点的ID，从 掉落表中 找到 掉落组的ID
                int dropGroupID = dropSetting.GetNodebyIndex(nodeId - 1);
                //根据掉落组ID 找到 掉落组表
                Tab_DropGroup dropGroup = TableManager.GetDropGroupByID(dropGroupID);

                //如果掉落组表不为空
                if (dropGroup != null)
                {
                    // Each group entry is rolled on its own, so one call can yield any number of
                    // items from zero to the group's item count, and the same id can appear more
                    // than once if the group lists it twice.
                    for (int i = 0; i < dropGroup.GetItemCount(); ++i)
                    {
                        //接下来是，判断 道具的掉落
                        //对物品列表进行遍历，如果 ID 大于0，说明物品可以掉落
                        if (dropGroup.GetItembyIndex(i) > 0)
                        {
                            //掉落的物品id获得
                            int itemDropId = dropGroup.GetItembyIndex(i);
                            //基础数值
                            float baseNum = dropGroup.GetBaseNumbyIndex(i);
                            //额外数值生成
                            float extraNum = UnityEngine.Random.Range(0.0f, 1.0f) * dropGroup.GetExtraNumbyIndex(i);
                            //*战斗节点掉落系数_I
                            int itemDropNum = (int)((baseNum + extraNum) * dropSetting.CoefficientIS);

                            // The count is truncated to int before this check. For example, base
                            // 0.6 plus extra 0.3 with CoefficientIS 1 gives (int)0.9 = 0, so the
                            // entry is skipped without any probability roll.
                            if (itemDropNum > 0)
                            {
                                //作为 掉落几率中的 系数E
                                float tempStarCoefficient = 0.0f;
                                //根据星级，在表格中获取到 系数E
                                if (starNum > -1 && starNum < TableManager.GetResultRatioFromStarCount())
                                {
                                    // The row is looked up by starNum used directly as its ID,
                                    // which assumes the star table's IDs run 0..count-1 in step
                                    // with GetResultRatioFromStarCount.
                                    Tab_ResultRatioFromStar tempStar = TableManager.GetResultRatioFromStarByID(starNum);
                                    tempStarCoefficient = tempStar.Ratio;
                                }
                                // The chance is the sum of the setting's and the extra P
                                // coefficients, times the star ratio, times the entry's
                                // probability. If starNum is out of range the ratio stays 0, so
                                // nothing can drop. Example: (0.5 + 0.1) * 1.2 * 0.5 = 0.36, which
                                // succeeds when the 0..1 random draw is below 0.36.
                                float dropP = (dropSetting.CoefficientP + exCoefficientP) * tempStarCoefficient * dropGroup.GetProbyIndex(i);
                                //如果新产生的道具掉落几率大于 0～1
                                if (dropP > UnityEngine.Random.Range(0.0f, 1.0f))
                                {
                                    // 将 道具ID idArray，数量 numArray
                                    idArray.Add(itemDropId);
                                    numArray.Add(itemDropNum);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Reached on every path, including when the inputs are rejected.
        return true;
    }

    /// <summary>
    /// Builds resource drops for one node. Unlike CreateDropItem it also requires a positive
    /// powerId, and it rolls no probability, so every positive resource entry produces an amount.
    /// The bool returned is false on every exit, including the normal end, so the result lives only
    /// in the two parallel lists.
    /// </summary>
    public static bool CreateDropRes(int dropId, int powerId, int nodeId, int starNum, float exCoefficientRS, out List<int> idArray, out List<int> numArray)
    {
        idArray = new List<int>();
        numArray = new List<int>();
        //如果 掉落ID、势力ID、关卡ID 都不为0
        if (dropId > 0 &&
            powerId > 0 &&
            nodeId > 0)
        {
            //从掉落配置表中获得道具掉落配置数据
            Tab_DropSetting dropSetting = TableManager.GetDropSettingByID(dropId);
            //如果dropSetting不为空并且节点ID小于等于该掉落配置中节点数量
            if (dropSetting != null && nodeId <= dropSetting.GetNodeCount())
            {
                //临时变量 ： 根据节点的ID，找到掉落组的ID，找到掉落组表，根据掉落组ID查找掉落配置表
                int dropGroupID = dropSetting.GetNodebyIndex(nodeId - 1);
                // nodeId is 1-based here as well: the node at index nodeId - 1 chooses the drop
                // group.
                Tab_DropGroup dropGroup = TableManager.GetDropGroupByID(dropGroupID);

                //如果掉落资源不为空
                if (dropGroup != null)
                {
                    //计算资源实际掉落数量
                    //对资源数量进行遍历
                    for (int i = 0; i < dropGroup.GetResCount(); ++i)
                    {
                        //判断资源是否可以掉落:如果掉落列表中 ，第i个资源，大于0
                        if (dropGroup.GetResbyIndex(i) > 0)
                        {
                            //将掉落的资源的ID赋值给resourceType
                            int resourceType = dropGroup.GetResbyIndex(i);
                            //获取掉落资源的数量
                            float dropResNum = dropGroup.GetNumbyIndex(i);

                            // Keeps the raw table value, because a negative value is read later as
                            // a fraction of the faction's production rather than as a fixed
                            // amount.
                            float tempResNum = dropResNum;

                            // The id goes in together with its amount, so idArray and numArray
                            // stay the same length even when an early return below fires.

                            //如果dropResNum 掉落资源数量 为正值
                            if (dropResNum > 0)
                            {
                                //掉落资源直接放到术前小箱子里面
                                dropResNum = (int)(dropResNum * (dropSetting.CoefficientRS + exCoefficientRS));
                                // Positive table amounts are fixed: amount times (CoefficientRS +
                                // exCoefficientRS), truncated. Example: 150 * 1.2 = 180. This
                                // branch ignores the star count.
                                idArray.Add(resourceType);
                                numArray.Add((int)dropResNum);
                            }
                            else
                            {                             
                                // A non-positive table amount flips to its magnitude and acts as a
                                // multiplier on the powerId faction's production of this resource.
                                // For example, -0.5 means half of that production.
                                tempResNum = Math.Abs(tempResNum);
                                
                                //掉落资源由势力得来
                                //根据势力ID获取势力表
                                Tab_ResourcesProduction powerMap = TableManager.GetResourcesProductionByID(powerId);
                                // A missing faction row stops the whole loop, so entries after
                                // this one are not processed, while those already added stay in
                                // the lists.
                                if (powerMap != null)
                                {
                                    //如果资源 ID 大于0，并且小于资源总数量，
                                    if (resourceType > 0 && resourceType < powerMap.GetResourcesCount())
                                    {
                                        //获取到了掉落势力的数量
                                        dropResNum = powerMap.GetResourcesbyIndex(resourceType);
                                        //根据 tempResNum百分比 乘以 dropResNum掉落资源数量 ← 
                                        dropResNum *= tempResNum;
                                        //掉落资源直接放到术前小箱子里面
                                        dropResNum = (int)(dropResNum * (dropSetting.CoefficientRS + exCoefficientRS));

                                        //作为 掉落几率中的 系数E
                                        float tempStarCoefficient = 0.0f;
                                        //根据星级，在表格中获取到 系数E
                                        if (starNum > -1 && starNum < TableManager.GetResultRatioFromStarCount())
                                        {
                                            // As in CreateDropItem, starNum is used directly as
                                            // the row ID of the star ratio table. An out-of-range
                                            // star leaves the ratio at 0.
                                            Tab_ResultRatioFromStar tempStar = TableManager.GetResultRatioFromStarByID(starNum);
                                            tempStarCoefficient = tempStar.Ratio;
                                        }
                                        
                                        //如果 starNum 大于等于0
                                        if (starNum >= 0)
                                        {
                                            // Worked through: production 400 times 0.5 gives 200,
                                            // times coefficient 1.2 gives 240, times star ratio
                                            // 1.5 gives 360. Each stage is truncated to int, so
                                            // small fractions can shrink to 0, and a zero amount
                                            // is still added to the lists.
                                            dropResNum = (int)(dropResNum * tempStarCoefficient);
                                            idArray.Add(resourceType);
                                            numArray.Add((int)dropResNum);
                                        }
                                        else
                                        {
                                            // A negative star count aborts with whatever entries
                                            // were collected so far.
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // resourceType must be a valid index strictly between 0
                                        // and the faction's resource count, because it is used as
                                        // the index into GetResourcesbyIndex.
                                        return false;
                                    }
                                }
                                else//powerMap为空，返回false
                                {
                                    // No faction production row means the remaining group entries
                                    // are not rolled.
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Normal completion also reports false, so the bool does not separate success from the
        // early exits.
        return false;
    }

    //T_star 强化大师
    //强化装备的功能
    public static EquipItem StrengthenEquipment(EquipItem equipItem, int totalExp)
    {
        // The work happens on a new EquipItem filled by CloneFrom, and that copy is returned, so
        // the caller decides whether to keep the preview result.
        EquipItem tempItem = new EquipItem();
        tempItem.CloneFrom(equipItem);
        if (tempItem != null)
        {
            //装备起初的等级
            int equipLv = tempItem.origLv;
            //装备主属性枚举类型
            Global.EquipMainProperty type = (Global.EquipMainProperty)tempItem.mainProperty;
            //装备强化次数
            int originEnforceTime = tempItem.enforceTime;
            //强化达到三次就不让它强化了
            if (originEnforceTime < 3)
            {
                //根据装备起初的等级查询出 装备提升数值表
                Tab_EQMainAttrLvUp temp = TableManager.GetEQMainAttrLvUpByID(equipLv);
                // Without an upgrade row for the equipment's original level, the clone comes back
                // unchanged and totalExp is not added.
                if (temp != null)
                {
                    //装备的基础经验值从表格中获得
                    int needExp = tempItem.GetStrengthenNeedExp();
                    // The experience is added only when the item is below three strengthenings in
                    // this round. Otherwise the copy returns without the added experience.
                    tempItem.exp += totalExp;

                    //小于表格中的基础经验值，并且强化次数要小于强化的最大次数
                    while (tempItem.exp >= needExp && tempItem.enforceTime < Global.EquipmentStrengthenMaxTimesInOneRound)
                    {
                        //主属性类型中加成的主属性数值
                        int enforceNum = 0;
                        // The gain is read at index totalEnforceTime, so the Nth strengthening
                        // across all rounds always takes the Nth column of the level row,
                        // whichever main property applies. An unlisted property type leaves the
                        // gain at 0 but still uses up experience.
                        switch (type)
                        {
                            case Global.EquipMainProperty.AP:
                                enforceNum = temp.GetUpAPbyIndex(tempItem.totalEnforceTime);
                                break;
                            case Global.EquipMainProperty.STA:
                                enforceNum = temp.GetUpSTAbyIndex(tempItem.totalEnforceTime);
                                break;
                            case Global.EquipMainProperty.TAP:
                                enforceNum = temp.GetUpTAPbyIndex(tempItem.totalEnforceTime);
                                break;
                            case Global.EquipMainProperty.TSTA:
                                enforceNum = temp.GetUpTSTAbyIndex(tempItem.totalEnforceTime);
                                break;
                        }
                        // Each step spends needExp and then recomputes it from the updated item.
                        // Example: exp 50 plus 120 gives 170. With a need of 100, one step leaves
                        // 70; if the recomputed need is 150 the loop stops with 70 carried over.
                        tempItem.mpValue += tempItem.mpEnforceRate * enforceNum;
                        tempItem.exp -= needExp;
                        tempItem.enforceTime++;
                        tempItem.totalEnforceTime++;
                        needExp = tempItem.GetStrengthenNeedExp();
                    }
                }
            }
        }
        // The returned copy keeps any leftover experience, together with the updated enforceTime
        // and totalEnforceTime counters.
        return tempItem;
    }

    /// <summary>
    /// 在当前装备基础上计算强化后该装备的最大主属性值
    /// </summary>
    public static float GetEquipmentStrengthenMaxMainPropertyValue(EquipItem equipItem)
    {
        // This is a what-if on a copy: it applies every remaining strengthening with no experience
        // cost, to show the ceiling of the main property value.
        EquipItem tempItem = new EquipItem();
        tempItem.CloneFrom(equipItem);
        if (tempItem != null)
        {
            //装备起初的等级
            int equipLv = tempItem.origLv;
            //装备主属性枚举类型
            Global.EquipMainProperty type = (Global.EquipMainProperty)tempItem.mainProperty;
            Tab_EQMainAttrLvUp temp = TableManager.GetEQMainAttrLvUpByID(equipLv);
            int targetMaxEnforceTime = 0;
            // White rank items are capped at one round's worth of strengthenings. Every other rank
            // uses the overall maximum. Both limits are compared with totalEnforceTime, not the
            // per-round count.
            if (tempItem.rank == (int)Global.EquipmentRank.White)
            {
                targetMaxEnforceTime = Global.EquipmentStrengthenMaxTimesInOneRound;
            }
            else
            {
                targetMaxEnforceTime = Global.EquipmentStrengthenMaxTimes;
            }

            // With no upgrade row for the level, the current mpValue is returned as is.
            if (temp != null)
            {
                // The loop starts from the item's existing totalEnforceTime, so past
                // strengthenings are not counted again. It does nothing when the item is already
                // at or over the cap.
                while (tempItem.totalEnforceTime < targetMaxEnforceTime)
                {
                    //主属性类型中加成的主属性数值
                    int enforceNum = 0;
                    // The same index rule as StrengthenEquipment: step N reads column N of the row
                    // for the original level.
                    switch (type)
                    {
                        case Global.EquipMainProperty.AP:
                            enforceNum = temp.GetUpAPbyIndex(tempItem.totalEnforceTime);
                            break;
                        case Global.EquipMainProperty.STA:
                            enforceNum = temp.GetUpSTAbyIndex(tempItem.totalEnforceTime);
                            break;
                        case Global.EquipMainProperty.TAP:
                            enforceNum = temp.GetUpTAPbyIndex(tempItem.totalEnforceTime);
                            break;
                        case Global.EquipMainProperty.TSTA:
                            enforceNum = temp.GetUpTSTAbyIndex(tempItem.totalEnforceTime);
                            break;
                    }
                    // Accumulates rate times the table gain per step. Example: rate 1.5 with gains
                    // 10 and 12 adds 15 + 18 = 33.
                    tempItem.mpValue += tempItem.mpEnforceRate * enforceNum;
                    tempItem.totalEnforceTime++;
                }
            }
            // The result is only the projected main value. The copy itself is thrown away.
            return tempItem.mpValue;
        }
        else
        {
            // Returns 0 when no copy is available to project from.
            return 0.0f;
        }
    }

    /// <summary>
    /// Previews one refinement step on a copy. Each of the four extra properties is looked up by
    /// its own property id, and the row's entry at the current refineTime is scaled by that
    /// property's enforce rate and added to its value.
    /// </summary>
    public static EquipItem GetEquipmentAfterRefine(EquipItem oldItem)
    {
        EquipItem finalItem = new EquipItem();
        finalItem.CloneFrom(oldItem);

        // isOk picks between the refined copy and null as the return value.
        bool isOk = false;
        if (finalItem != null)
        {
            //装备的精练等级
            int refineLv = finalItem.refineTime;

            //表格操作
            Tab_EQAdditionalAttrLvUp temp = TableManager.GetEQAdditionalAttrLvUpByID(finalItem.extraProperty1);
            // An extra property whose id has no table row is left unchanged, while the others are
            // still refined.
            if (temp != null)
            {
                // Example: a table value of 8 with ep1EnforceRate 1.25 adds 10 to ep1Value.
                float enforceNum = temp.GetRefinebyIndex(refineLv);
                finalItem.ep1Value += enforceNum * finalItem.ep1EnforceRate;
            }

            temp = TableManager.GetEQAdditionalAttrLvUpByID(finalItem.extraProperty2);
            if (temp != null)
            {
                float enforceNum = temp.GetRefinebyIndex(refineLv);
                finalItem.ep2Value += enforceNum * finalItem.ep2EnforceRate;
            }

            temp = TableManager.GetEQAdditionalAttrLvUpByID(finalItem.extraProperty3);
            if (temp != null)
            {
                float enforceNum = temp.GetRefinebyIndex(refineLv);
                finalItem.ep3Value += enforceNum * finalItem.ep3EnforceRate;
            }

            temp = TableManager.GetEQAdditionalAttrLvUpByID(finalItem.extraProperty4);
            if (temp != null)
            {
                float enforceNum = temp.GetRefinebyIndex(refineLv);
                finalItem.ep4Value += enforceNum * finalItem.ep4EnforceRate;
            }

            isOk = true;
        }
        // Returns the refined copy, or null when no copy is available.
        return isOk ? finalItem : null;
    }

    /// <summary>
    /// Fills the skill's localized explain template, which can hold {0} to {2}, with three
    /// parameter strings built for slots 0, 1 and 2. troopId means a hero's HeroDbSaveId when
    /// isHeroSkill is true, and an army troop id otherwise.
    /// </summary>
    public static string GetSkillDesc(int skillItemId, int troopId, bool haveSkill, bool isHeroSkill)
    {
        Tab_Item skill = TableManager.GetItemByID(skillItemId);
        // The template text is localized through Global.GetString using the item's Explain key.
        string desc = Global.GetString(skill.Explain);
        string explainIndex_0 = GetSkillDescByType(skill, 0, troopId, haveSkill, isHeroSkill);
        string explainIndex_1 = GetSkillDescByType(skill, 1, troopId, haveSkill, isHeroSkill);
        string explainIndex_2 = GetSkillDescByType(skill, 2, troopId, haveSkill, isHeroSkill);

        // Placeholders the template does not use are ignored by string.Format, so all three slots
        // are always computed even when fewer appear.
        desc = string.Format(desc, explainIndex_0, explainIndex_1, explainIndex_2);
        return desc;
    }

    /// <summary>
    /// Turns one skill parameter into display text. When the skill has a reinforced version, it
    /// appends the gain as colored "+N" markup.
    /// </summary>
    public static string GetSkillDescByType(Tab_Item skill, int index, int troopId, bool haveSkill, bool isHeroSkill)
    {
        // The base number is computed first. It stays as plain digits unless a reinforced row
        // exists and the slot's type is not NONE.
        int skillParam = GetSkillDescIntByType(skill, index, troopId, isHeroSkill);

        string skillStr = skillParam.ToString();
        Tab_Item reinforceSkill = null;
        // The reinforced form is found through UIUnitSkillControl.GetReinforceId for this skill,
        // and the first target item of that row supplies the upgraded values.
        Tab_ReinforcedItem reinforceIdTable = TableManager.GetReinforcedItemByID(UIUnitSkillControl.GetReinforceId(skill.ID));
        if (reinforceIdTable != null && skill.GetParameterTypebyIndex(index) != (int)UIUnitSkillControl.SkillParamExplainType.NONE)
        {
            reinforceSkill = TableManager.GetItemByID(reinforceIdTable.GetTargetItembyIndex(0));
            int reinforceExplainIndex = GetSkillDescIntByType(reinforceSkill, index, troopId, isHeroSkill);
            // The gain is shown only when the reinforced value beats the base by at least 1.
            // Example: 20 and 25 for a PERCENT slot gives "20%  [69ff69]+ 5%[-]".
            if (reinforceExplainIndex - skillParam >= 1)
            {
                if (skill.GetParameterTypebyIndex(index) == (int)UIUnitSkillControl.SkillParamExplainType.PERCENT)
                {
                    skillStr = string.Format("{0}%  [69ff69]+ {1}%[-]", skillParam, reinforceExplainIndex - skillParam);
                }
                else
                {
                    // Non-percent slots show the same markup without the percent signs, for
                    // example "120  [69ff69]+ 30 [-]".
                    skillStr = string.Format("{0}  [69ff69]+ {1} [-]", skillParam, reinforceExplainIndex - skillParam);
                }
                
            }
            else
            {
                // With no gain, a PERCENT slot still gets its "%" suffix. Without a reinforced
                // row, though, the value stays plain digits with no suffix.
                if (skill.GetParameterTypebyIndex(index) == (int)UIUnitSkillControl.SkillParamExplainType.PERCENT)
                {
                    skillStr = string.Empty + skillParam + "%";
                }
            }
        }
        return skillStr;
    }

    /// <summary>
    /// Computes the integer shown for one skill parameter, always rounded up. NONE, PERCENT and ABS
    /// take the table value as it is. HP and ATTACK treat that value as a percentage of the unit's
    /// stat.
    /// </summary>
    public static int GetSkillDescIntByType(Tab_Item skill, int index, int troopId, bool isHeroSkill)
    {
        int numResult = 0;
        switch ((UIUnitSkillControl.SkillParamExplainType)skill.GetParameterTypebyIndex(index))
        {
            case UIUnitSkillControl.SkillParamExplainType.NONE:
                // Example: 12.2 is shown as 13, because CeilToInt rounds up.
                numResult = Mathf.CeilToInt(skill.GetExplainParbyIndex(index));
                break;
            case UIUnitSkillControl.SkillParamExplainType.HP:
                //计算HP,单位能力表 Hp 基础血量
                int hp = 0;
                // For a hero, troopId is matched against HeroDbSaveId among all heroes, and the
                // hero's battle max HP is used.
                if (isHeroSkill)
                {
                    List<NwHero> heroList = UIHeroPanel.GetAllHeros();
                    NwHero hero = heroList.Find(s => s.HeroDbSaveId == troopId);

                    hp = (int)hero.GetHeroAttribute(Global.HeroAttribute.Battle_MaxHp);
                }
                else
                {
                    // For a troop, the base HP from its unit attribute row plus the costume fix
                    // from UITrainControl gives the HP. If the player has no troop with this id,
                    // HP stays 0 and so does the result.
                    NwArmyTroop troop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(troopId);
                    if (troop != null)
                    {
                        Tab_UnitAttribute temp = TableManager.GetUnitAttributeByID((int)troop.m_UnitAttributeid);
                        int finalHp = temp.Hp;
                        int hpFix = (int)UITrainControl.GetAttributeFixByCostume(finalHp, troop.GetMySelfEffectModelId(), 0);
                        hp = finalHp + hpFix;
                    }
                }
                // Example: HP 1200 with parameter 15 gives ceil(1200 * 15 / 100) = 180.
                numResult = Mathf.CeilToInt(hp * skill.GetExplainParbyIndex(index) / 100.0f);
                break;
            case UIUnitSkillControl.SkillParamExplainType.ATTACK:
                //计算Attack,单位能力表 Power 基础伤害
                int power = 0;
                if (isHeroSkill)
                {
                    List<NwHero> heroList = UIHeroPanel.GetAllHeros();
                    NwHero hero = heroList.Find(s => s.HeroDbSaveId == troopId);

                    // Heroes use the Battle_Attack attribute; troops use the unit row's Power plus
                    // the costume fix for the Attack attribute.
                    power = (int)hero.GetHeroAttribute(Global.HeroAttribute.Battle_Attack);
                }
                else
                {
                    NwArmyTroop troop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(troopId);
                    if (troop != null)
                    {
                        Tab_UnitAttribute temp = TableManager.GetUnitAttributeByID((int)troop.m_UnitAttributeid);
                        int finalPower = temp.Power;
                        int powerFix = (int)UITrainControl.GetAttributeFixByCostume(finalPower, troop.GetMySelfEffectModelId(), (int)Global.BattleAttribute.Attack);
                        power = finalPower + powerFix;
                    }
                }
                // Same percentage rule as HP. Example: power 350 with parameter 20 gives 70.
                numResult = Mathf.CeilToInt(power * skill.GetExplainParbyIndex(index) / 100.0f);
                break;
            case UIUnitSkillControl.SkillParamExplainType.PERCENT:
                numResult = Mathf.CeilToInt(skill.GetExplainParbyIndex(index));
                break;
            case UIUnitSkillControl.SkillParamExplainType.ABS:
                numResult = Mathf.CeilToInt(skill.GetExplainParbyIndex(index));
                break;
        }
        return numResult;
    }

    /// <summary>
    /// Building skill version of GetSkillDesc. It fills the explain template from slots 0 to 2 and
    /// can show the gain the next level would bring.
    /// </summary>
    public static string GetBuildSkillDesc(int skillItemId, bool needNextLv)
    {
        Tab_Item skill = TableManager.GetItemByID(skillItemId);
        string desc = Global.GetString(skill.Explain);
        string explainIndex_0 = GetBuildSkillDescByType(skill, 0, needNextLv);
        string explainIndex_1 = GetBuildSkillDescByType(skill, 1, needNextLv);
        string explainIndex_2 = GetBuildSkillDescByType(skill, 2, needNextLv);

        desc = string.Format(desc, explainIndex_0, explainIndex_1, explainIndex_2);
        return desc;
    }

    /// <summary>
    /// Unit stats do not apply here: the parameter is computed with troopId 0 and isHeroSkill
    /// false, so HP and ATTACK slots resolve through the troop path with id 0.
    /// </summary>
    public static string GetBuildSkillDescByType(Tab_Item skill, int index, bool needNextLv)
    {
        string skillStr = string.Empty;

        int thisSkillParam = GetSkillDescIntByType(skill, index, 0, false);
        int nextSkillParam = 0;
        skillStr = thisSkillParam.ToString();

        // NONE slots always stay as plain digits. Other slots may get a next-level gain or a "%"
        // suffix.
        if (skill.GetParameterTypebyIndex(index) != (int)UIUnitSkillControl.SkillParamExplainType.NONE)
        {
            int nextReinforceExplainIndex = 0;
            // The next level is the item named by ItemNextLv. The gain is shown only when that
            // item exists and the caller asked for it through needNextLv.
            Tab_Item nextReinforceSkill = TableManager.GetItemByID(skill.ItemNextLv);
            
            if (nextReinforceSkill != null && needNextLv)
            {
                nextReinforceExplainIndex = GetSkillDescIntByType(nextReinforceSkill, index, 0, false);
                nextSkillParam = nextReinforceExplainIndex - thisSkillParam;

                // The same rule as reinforced unit skills: a next-level increase of at least 1 is
                // shown in green markup.
                if (nextSkillParam >= 1)
                {
                    if (skill.GetParameterTypebyIndex(index) == (int)UIUnitSkillControl.SkillParamExplainType.PERCENT)
                    {
                        skillStr = string.Format("{0}%  [69ff69]+ {1}%[-]", thisSkillParam, nextSkillParam);
                    }
                    else
                    {
                        skillStr = string.Format("{0}  [69ff69]+ {1} [-]", thisSkillParam, nextSkillParam);
                    }
                }
                else
                {
                    if (skill.GetParameterTypebyIndex(index) == (int)UIUnitSkillControl.SkillParamExplainType.PERCENT)
                    {
                        skillStr = string.Empty + thisSkillParam + "%";
                    }
                }
            }
            else
            {
                // If the next level is missing or not wanted, PERCENT slots still get "%". In this
                // method that happens even without a next-level row.
                if (skill.GetParameterTypebyIndex(index) == (int)UIUnitSkillControl.SkillParamExplainType.PERCENT)
                {
                    skillStr = string.Empty + thisSkillParam + "%";
                }
            }
        }
        return skillStr;
    }

    /// <summary>
    /// 获取可强化列表
    /// </summary>
    /// <returns></returns>
    public static List<EquipItem> GetEquipmentsWhichCanBeMaterials(string needStrengthenUuid)
    {
        // Lists the player's equipment that may be fed into strengthening another item. The target
        // itself, equipment being refined and equipment any hero is wearing are all excluded.
        List<EquipItem> origEquipArray = LobbyNetworkManager.playerEquip.GetEquipList();

        List<EquipItem> result = new List<EquipItem>();
        for (int i = 0; i < origEquipArray.Count; i++)
        {
            EquipItem tempEquip = origEquipArray[i];

            //精炼中...的装备，不用选择
            if (tempEquip.refining > 0)
            {
                continue;
            }

            // IsEquipmenting reports true for a null or empty uuid, so such entries are skipped as
            // well.
            if (IsEquipmenting(tempEquip.equipUuid))
            {
                continue;
            }

            if (tempEquip.equipUuid == needStrengthenUuid)
            {
                continue;
            }

            result.Add(tempEquip);
        }

        // Sorts ascending by rank, then by score within a rank, so the lowest rank and lowest
        // score items come first.
        result.Sort(delegate (EquipItem before, EquipItem after)
        {
            int compareResult = before.rank.CompareTo(after.rank);
            if (compareResult == 0)
            {
                compareResult = before.GetScore().CompareTo(after.GetScore());
            }
            return compareResult;
        });

        return result;
    }

    /// <summary>
    /// 如果装备正在佩戴中，那么返回true
    /// </summary>
    /// <param name="equipUuid"></param>
    /// <returns></returns>
    public static bool IsEquipmenting(string equipUuid)
    {
        // An empty uuid is logged and treated as worn, which keeps it out of selection lists.
        if (string.IsNullOrEmpty(equipUuid))
        {
            Debug.LogError("error equipUuid");
            return true;
        }

        PlayerHero heroes = LobbyNetworkManager.playerHero;

        return heroes.CheckSomeHeroUseEquip(equipUuid);
    }

    public static int GetMyHeroSlotNum()
    {
        // Available hero slots are the lord level's HeroNum plus any extra slots recorded in
        // playerMisc.
        Tab_LordLvAttribute temp = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
        return temp.HeroNum + LobbyNetworkManager.playerMisc.extraHeroNum;
    }

    public static int GetMyHeroSlotUnlockLv(int slotNum)
    {
        // Returns the lord level ID of the first row met whose HeroNum equals slotNum, or 0 when
        // no row has exactly that count.
        foreach (Tab_LordLvAttribute temp in TableManager.GetLordLvAttribute().Values)
        {
            if (slotNum == temp.HeroNum)
            {
                return temp.LvID;
            }
        }

        return 0;
    }

    public static float CountGeneralPower(float basePower, float critRate, float critDamage)
    {
        // Damage including crits. Example: 100 * (1 + 0.2 * 1.5) = 130.
        return basePower * (1 + critRate * critDamage);
    }

    public static float CountGeneralSurvive(float dodge, float offset, float hp, float defMelee, float defRange, float defMagic)
    {
        // Dodge is capped at 1 and weighted by 0.7. The offset chance applies only to hits that
        // are not dodged, capped at 1 and weighted by 0.9.
        float dodgeRate = Mathf.Min(dodge, 1) * 0.7f;
        float offsetRate = Mathf.Min((1 - dodgeRate) * offset, 1) * 0.9f;
        // Average defense over the three damage kinds, scaled by the share of hits that are
        // neither dodged nor offset.
        float deductRate = (defMelee + defRange + defMagic) / 3 * (1 - dodgeRate - offsetRate);
        // Effective HP. Example: dodge 0.5 gives 0.35; offset 0.2 gives 0.117; defenses of 0.3
        // give a deduction of 0.3 * 0.533 = 0.160. So 1000 / 0.533 / 0.840 is about 2233.
        return hp / (1 - dodgeRate - offsetRate) / (1 - deductRate);
    }

    /// <summary>
    /// Goods types 1, 2 and 4 always count as White. Types 3 and 5 take the item row's Rank, and 0
    /// there also becomes White. Unknown types are logged and return White.
    /// </summary>
    public static int GetRankByGoodsType(int goodsType, int goodsId)
    {
        int rank = (int)Global.EquipmentRank.White;
        switch (goodsType)
        {
            case 1:
            case 2:
            case 4:
                rank = (int)Global.EquipmentRank.White;
                break;
            case 3:
            case 5:
                Tab_Item temp = TableManager.GetItemByID(goodsId);
                if (temp.Rank == 0)
                {
                    rank = (int)Global.EquipmentRank.White;
                }
                else
                {
                    rank = temp.Rank;
                }
                break;
            default:
                Debug.LogError("goodsType is error:" + goodsType);
                break;
        }

        return rank;
    }

    /// <summary>
    /// 当前的部队数量不等于出征的数量ⅹ 当前用于自动扫荡需要补充部队，攻打关卡和世界首领出征也要补充部队
    /// </summary>
    public static bool CheckNeedArmyNotEnoughTips()
    {
        int needArmyNum = 0;
        int curArmyNum = 0;
        // GetAllArmyNum fills both counts through ref parameters, so they start at 0 here.
        GetAllArmyNum(ref curArmyNum, ref needArmyNum);

        // Reinforcement is suggested when the current troops fall below the required number times
        // the configured rate. For example, with 100 needed and a rate of 0.8, it is true below
        // 80.
        if (curArmyNum < needArmyNum * DataTables.GameConst.needRecruitRate)
        {
            //需要补充部队
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否装备已满
    /// </summary>
    public static bool CheckEquipPackageFull()
    {
        // The check ignores temporary items, as the method name says. When the bag is full the
        // alert is shown before returning, so callers only need to act on the bool.
        bool isFull = LobbyNetworkManager.playerEquip.CheckIsFull_NotContainTemp(LobbyNetworkManager.playerMisc);
        if (isFull)
        {
            //显示装备背包已满
            UIGlobalManager.Active.AddAndShowAlertMessage(
                Global.GetString(24364), DataTables.GameConst.Color_Red_Negative);
        }

        return isFull;
    }

    public static void ShowLordInfo(string uuid)
    {
        // The request is sent first, then a waiting overlay is shown. UIWaiting is told to hide it
        // when the matching GetAnyPlayerInfo response message arrives.
        NetworkMisc.SendGetAnyPlayerInfo(uuid);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_GetAnyPlayerInfo);
    }

    public static int SortArmyTroopUnlockFunc(NwArmyTroop before, NwArmyTroop after)
    {
        // Comparison delegate for List.Sort. It orders troops by the Order column of their save
        // table rows. A missing row for either id would throw.
        Tab_DBArmyTroopSave beforeDBTible = TableManager.GetDBArmyTroopSaveByID((int)before.m_id);
        Tab_DBArmyTroopSave afterDBTible = TableManager.GetDBArmyTroopSaveByID((int)after.m_id);
        return beforeDBTible.Order.CompareTo(afterDBTible.Order);
    }

    public static int SortHeroUnlockFunc(NwHero before, NwHero after)
    {
        // Orders heroes by the Order column of their hero save rows.
        Tab_DBHeroSave beforeDBTible = TableManager.GetDBHeroSaveByID(before.HeroDbSaveId);
        Tab_DBHeroSave afterDBTible = TableManager.GetDBHeroSaveByID(after.HeroDbSaveId);
        int compareValue = beforeDBTible.Order.CompareTo(afterDBTible.Order);

        return compareValue;
    }

    public static int SortArmyTroopRaceFunc(NwArmyTroop before, NwArmyTroop after)
    {
        Tab_DBArmyTroopSave beforeDBTible = TableManager.GetDBArmyTroopSaveByID((int)before.m_id);
        Tab_DBArmyTroopSave afterDBTible = TableManager.GetDBArmyTroopSaveByID((int)after.m_id);
        // Groups troops by UnitSaveId and then uses the row Id to break ties, so each pair of
        // distinct rows gets a fixed order.
        if (beforeDBTible.UnitSaveId != afterDBTible.UnitSaveId)
        {
            return beforeDBTible.UnitSaveId.CompareTo(afterDBTible.UnitSaveId);
        }
        else
        {
            return beforeDBTible.Id.CompareTo(afterDBTible.Id);
        }
    }

    public static int SortHeroRaceFunc(NwHero before, NwHero after)
    {
        Tab_DBHeroSave beforeDBTible = TableManager.GetDBHeroSaveByID(before.HeroDbSaveId);
        Tab_DBHeroSave afterDBTible = TableManager.GetDBHeroSaveByID(after.HeroDbSaveId);
        // Groups heroes by Race, then by row ID within a race.
        if (beforeDBTible.Race != afterDBTible.Race)
        {
            return beforeDBTible.Race.CompareTo(afterDBTible.Race);
        }
        else
        {
            return beforeDBTible.ID.CompareTo(afterDBTible.ID);
        }
    }

    public static int GetCommondRestoreTime()
    {
        // Returns the command restore value for the current lord level, or 0 when that level has
        // no row.
        Tab_LordLvAttribute temp = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
        if (temp != null)
        {
            return temp.CommandRestore;
        }
        return 0;
    }

    public static int GetNvNUnlockLv()
    {
        return 1;
    }

    public static bool CheckNvNUnlock()
    {
        // Each unlock check below reads an achievement id from game config and asks
        // PlayerAchievement whether it is finished. This one uses entry 1 of UnlockAchievement.
        return PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 1));
    }

    public static bool CheckFriendUnlock()
    {
        return Tutorial.TutorialFinished();
    }

    public static bool CheckAncientTowerUnlock()
    {
        // This check reads index 0 of AncientTowerConfig instead of UnlockAchievement.
        return PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.AncientTowerConfig, 0));
    }

    public static bool CheckTurretUnlock()
    {
        return PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 2));
    }

    public static bool CheckCureFountainUnlock()
    {
        return PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 3));
    }

    public static bool CheckBossRushUnlock()
    {
        return PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 5));
    }

    public static bool CheckLadderUnlock()
    {
        return PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 6));
    }    

    //NvN是否开始
    public static bool CheckIsNvNOpen()
    {
        bool isOpen = false;
        // The loop goes through every entry without stopping early. It is true when any NvN map
        // reports status 1.
        foreach (NwServerNvnInfo info in NetworkNVN.serverNvnInfo.GetMapAtlasInfoList().Values)
        {
            if (info.m_status == 1)
            {
                isOpen = true;
            }
        }

        return isOpen;
    }
    //找到正在pk中的NvN
    public static NwServerNvnInfo FindFightNvn()
    {
        // Returns the first entry with status 1, the same test CheckIsNvNOpen uses, or null when
        // none is running.
        foreach (NwServerNvnInfo info in NetworkNVN.serverNvnInfo.GetMapAtlasInfoList().Values)
        {
            if (info.m_status == 1)
            {
                return info;
            }
        }

        return null;
    }

    //NvN剩余时间
    public static int GetFightNvnLeftTime(NwServerNvnInfo nvnInfo)
    {
        int leftSec = 0;
        if (nvnInfo != null)
        {
            //剩余时间恒等于营地时间减去已战斗时间
            Tab_Map campMap = TableManager.GetMapByID(nvnInfo.m_mapid);
            if (campMap != null)
            {
                // Remaining seconds are the map's WarTime minutes in seconds minus the time since
                // m_fighttime. Example: 30 minutes gives 1800; after 500 seconds it is 1300. The
                // result is clamped at 0 once time runs out.
                leftSec = campMap.WarTime * 60 - ((int)Global.GetCurServerTime() - nvnInfo.m_fighttime);
                if (leftSec <= 0)
                {
                    leftSec = 0;
                }
            }
        }
        return leftSec;
    }

    public static int GetNvnStartTime()
    {
        // Stays -1 when the default NvN atlas row is missing. A string that fails to parse sets
        // the result to 0, because TryParse writes 0 on failure.
        int startTime = -1;
        Tab_MapAtlas tempMapTable = TableManager.GetMapAtlasByID(Global.DEFAULT_NVN_MAP_ATLARS_ID);
        if (tempMapTable != null)
        {
            string sendhour = tempMapTable.GetWorldConditionProbyIndex(0);
            // The config holds one hour or several hours separated by '|'. Only the first is taken
            // as the start.
            if (sendhour.Contains("|"))
            {
                int.TryParse(sendhour.Split('|')[0], out startTime);
            }
            else
            {
                int.TryParse(sendhour, out startTime);
            }
        }

        return startTime;
    }

    public static string GetNextNvnStartTimeStr()
    {
        int hour = 0;
        Tab_MapAtlas tempMapTable = TableManager.GetMapAtlasByID(Global.DEFAULT_NVN_MAP_ATLARS_ID);
        if (tempMapTable != null)
        {

            // Server time is counted in seconds from the Unix epoch, and only its Hour is compared
            // with the configured start hours.
            DateTime now = new DateTime(1970, 1, 1, 0, 0, 0);
            now = now.AddSeconds(Global.GetCurServerTime());

            string[] sendhourStr = tempMapTable.GetWorldConditionProbyIndex(0).Split('|');
            // Picks the first listed hour at or after the current hour. Example: with "8|14|20" at
            // 15:xx it picks 20. At 21:xx no hour matches, so the last parsed value, 20, is kept.
            for (int index = 0; index < sendhourStr.Length; ++index)
            {
                int.TryParse(sendhourStr[index], out hour);
                if (hour >= now.Hour)
                {
                    break;
                }
            }
        }

        // The hour is shown as "H:00" inside localized format string 410. If the atlas row is
        // missing, the hour is 0.
        return string.Format(Global.GetString(410), string.Format("{0}:00", hour));
    }

    public static bool CheckNeedShowWearEquipTip(NwHero hero)
    {
        bool showTip = false;

        if (hero == null)
        {
            return showTip;
        }

        // Only heroes the player actually owns are checked, matched by HeroDbSaveId.
        if (LobbyNetworkManager.playerHero.heroLists.Exists(s => s.HeroDbSaveId == hero.HeroDbSaveId))
        {
            // Looks at every equipment slot. Filled slots are skipped, and the result is true as
            // soon as any empty slot has a piece the hero can wear at its current level.
            for (int j = 0; j < (int)Global.HeroEquipList.MaxNum; j++)
            {
                Global.HeroEquipList equipType = (Global.HeroEquipList)j;
                EquipItem oldItem = hero.GetEquipItemByType(equipType);
                if (oldItem != null)
                {
                    continue;
                }

                List<EquipItem> equipList = hero.GetCanWearEquipsItemByType((Global.HeroEquipList)j, LobbyNetworkManager.playerEquip);
                if (equipList.Count > 0)
                {
                    for (int i = 0; i < equipList.Count; ++i)
                    {
                        EquipItem tempEquipItem = equipList[i];
                        // Both the unit type rule and the level limit must pass. Example: a level
                        // 20 hero cannot take an item with limitLv 25.
                        if (hero.IsHeroUnitCanWearEquipment(tempEquipItem) && hero.GetHeroLevel() >= tempEquipItem.limitLv)
                        {
                            showTip = true;
                            break;
                        }
                    }

                    if (showTip)
                    {
                        break;
                    }
                }
            }
        }

        return showTip;
    }

    public static bool CheckNeedShowWearEquipTipByType(NwHero hero, Global.HeroEquipList type)
    {
        bool showTip = false;

        if (hero == null)
        {
            return showTip;
        }

        if (LobbyNetworkManager.playerHero.heroLists.Exists(s => s.HeroDbSaveId == hero.HeroDbSaveId))
        {
            // Single-slot version of CheckNeedShowWearEquipTip. An occupied slot never prompts.
            EquipItem oldItem = hero.GetEquipItemByType(type);
            if (oldItem != null)
            {
                return showTip;
            }

            List<EquipItem> equipList = hero.GetCanWearEquipsItemByType((Global.HeroEquipList)type, LobbyNetworkManager.playerEquip);
            if (equipList.Count > 0)
            {
                for (int i = 0; i < equipList.Count; ++i)
                {
                    EquipItem tempEquipItem = equipList[i];
                    if (hero.IsHeroUnitCanWearEquipment(tempEquipItem) && hero.GetHeroLevel() >= tempEquipItem.limitLv)
                    {
                        return true;
                    }
                }
            }
        }

        return showTip;
    }

    public static bool CheckNeedShowWearEquipReminderByType(NwHero hero, Global.HeroEquipList type)
    {
        bool showTip = false;

        if (hero == null)
        {
            return showTip;
        }

        // Unlike the tip checks, this one also prompts for slots that are already filled, but only
        // for items flagged as new.
        if (LobbyNetworkManager.playerHero.heroLists.Exists(s => s.HeroDbSaveId == hero.HeroDbSaveId))
        {
            List<EquipItem> equipList = hero.GetCanWearEquipsItemByType((Global.HeroEquipList)type, LobbyNetworkManager.playerEquip);
            for (int i = 0; i < equipList.Count; ++i)
            {
                EquipItem tempEquipItem = equipList[i];
                if (tempEquipItem.IsNew() && hero.IsHeroUnitCanWearEquipment(tempEquipItem) && hero.GetHeroLevel() >= tempEquipItem.limitLv)
                {
                    return true;
                }
            }
        }

        return showTip;
    }

    public static string GetNVNBeginAndEndTime()
    {
        int beginTime = -1;
        int endTime = -1;
        Tab_MapAtlas tempMapTable = TableManager.GetMapAtlasByID(Global.DEFAULT_NVN_MAP_ATLARS_ID);
        // The end time comes from WarTime of the first map in the default NvN atlas, and the begin
        // hour is the first '|' separated entry of the atlas config.
        Tab_Map tempMap = TableManager.GetMapByID(tempMapTable.GetMapIDbyIndex(0));
        if (tempMapTable != null && tempMap != null)
        {
            string sendhour = tempMapTable.GetWorldConditionProbyIndex(0);
            if (sendhour.Contains("|"))
            {
                beginTime = int.Parse(sendhour.Split('|')[0]);
            }
            else
            {
                beginTime = int.Parse(sendhour);
            }

            // WarTime minutes are split into whole hours, added to the begin hour, and a minute
            // remainder. Example: begin 20 and 330 minutes give an end hour of 25 and 30 minutes.
            int campLastMins = tempMap.WarTime;
            int mins = campLastMins % 60;
            int hour = campLastMins / 60;
            endTime = beginTime + hour;
            // End hours beyond 24, 48 or 72 are reduced by that many hours and prefixed with the
            // localized label for that band. For example, an end of 25 is shown as "20:00-<label>
            // 1:30".
            if (endTime > 24)
            {
                if (endTime > 48)
                {
                    if (endTime > 72)
                    {
                        return string.Format("{0}:00-{1} {2}:{3}", beginTime, Global.GetString(20900), endTime - 72, mins.ToString("00"));
                    }
                    else
                    {
                        return string.Format("{0}:00-{1} {2}:{3}", beginTime, Global.GetString(20899), endTime - 48, mins.ToString("00"));
                    }
                }
                else
                {
                    return string.Format("{0}:00-{1} {2}:{3}", beginTime, Global.GetString(20898), endTime - 24, mins.ToString("00"));
                }
            }
            else
            {
                // Ends up to hour 24 are shown on the same day, with minutes padded to two digits.
                return string.Format("{0}:00-{1}:{2}", beginTime, endTime, mins.ToString("00"));
            }
            
        }
        // Returned when either table row is missing.
        return "error time";
    }

    public static bool CheckArmyHaveDragon(NwSlgArmy army)
    {
        bool have = false;
        // A hero with no unit id never matches. Otherwise the hero's unit row leads to its army
        // troop row, and only UnitSaveId 19 gives true.
        if (army.m_newHero.UnitId > 0)
        {
            Tab_UnitAttribute heroUnitTable = TableManager.GetUnitAttributeByID(army.m_newHero.UnitId);
            Tab_DBArmyTroopSave armyTable = TableManager.GetDBArmyTroopSaveByID(heroUnitTable.DBSaveId);
            if (armyTable.UnitSaveId == 19)
            {
                have = true;
            }
        }

        return have;
    }

    public static bool CheckPlatformIsMobile()
    {
        // Only Android and iPhone player builds count as mobile. The editor and desktop platforms
        // return false.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return true;
        }

        return false;
    }

    public static int GetRaidSearhGoldNum()
    {
        // The cost comes only from the current lord level row, and it is 0 when that row is
        // missing. The player's gold amount does not change the result.
        Tab_LordLvAttribute lordLvTable = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
        int goldNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);

        int baseGoldNum = 0;
        if (lordLvTable != null)
        {
            baseGoldNum = lordLvTable.RaidSearchGoldCost;
        }
        return baseGoldNum;
    }

    public static int GetCurHeroLvMax()
    {
        int curLordLv = LobbyNetworkManager.playerInfo.GetLordLevel();
        // The hero level cap comes from the current lord level row.
        return TableManager.GetLordLvAttributeByID(curLordLv).HeroLevelLimit;
    }

    public static int GetNxtCityLvForHero(ref int nxtHeroLv)
    {
        int nxtBuildingLv = 0;
        nxtHeroLv = 0;
        //城市建筑
        NwFoothold cityBuilding = FindFirstFhDataByBuildKind(DataTables.GameConst.CityBuildingKind);
        if (cityBuilding == null)
        {
            return nxtBuildingLv;
        }

        Tab_BuildRelationship thisBuildRelationTable = TableManager.GetBuildRelationshipByID(cityBuilding.m_currentBuildId);//建筑基本属性表
        if (thisBuildRelationTable.LevelUp <= 0)
        {
            //已经到头了
            return nxtBuildingLv;
        }

        int curLordLv = LobbyNetworkManager.playerInfo.GetLordLevel();
        int curHeroLv = TableManager.GetLordLvAttributeByID(curLordLv).HeroLevelLimit;

        // Scans the lord level rows for the first one above the current level that raises the hero
        // level cap. It returns that level and sets nxtHeroLv to the new cap, or leaves both at 0
        // when no row does.
        foreach (Tab_LordLvAttribute temp in TableManager.GetLordLvAttribute().Values)
        {
            if (temp.LvID > curLordLv && temp.HeroLevelLimit > curHeroLv)
            {
                nxtBuildingLv = temp.LvID;
                nxtHeroLv = temp.HeroLevelLimit;
                break;
            }
        }

        return nxtBuildingLv;
    }

    public static Global.HeroRelation GetHeroReleation(int srcHero, int tarHero)
    {
        Global.HeroRelation result = Global.HeroRelation.NONE;
        // Goes through the configured relations in order and the first match wins. GOOD means
        // srcHero lists tarHero as an advantage; BAD means tarHero lists srcHero. With no match
        // the result is NONE.
        foreach (HeroRelation rel in DataTables.GameConst.heroRelation)
        {
            if (rel.heroId == srcHero && rel.advantageHeroIds.Contains(tarHero))
            {
                result = Global.HeroRelation.GOOD;
                break;
            }
            else if (rel.heroId == tarHero && rel.advantageHeroIds.Contains(srcHero))
            {
                result = Global.HeroRelation.BAD;
                break;
            }
        }
        return result;
    }
    
}
