/*
 * Gives the client static access to its config tables and runs one-time startup as a scene
 * component. The first instance to wake loads the GlobalConst asset, records its inspector font as
 * the global font and starts asset bundle setup; RefreshFontMaterial later marks that font dirty.
 * The getters look rows up in TableManager by id. GetAnimationEffectData can also swap the effect
 * row for one chosen by the actor's model id and whether it is a boss or hero. Statics are shared
 * by all instances, so GameConst and the font come from whichever instance woke first.
 */
using System;
using UnityEngine;
using VelbeRio;
using VelbeRio.Updater;
using VelbeRio.Table;


public class DataTables : MonoBehaviour
{
    public static GlobalConst GameConst = null;

    private static SkillAiData[] SkillAiDataTable; // AI table
    private static UnitAttributeData[] UnitAttributeTable;

    public UIFont font; // 要设置全局的字体资源
    private static UIFont globalFont; // 要设置全局的字体资源

    private string LanguagesTablePath = "Table/client/Languages";
    private string GlobalConstPath = "Assert/GlobalConst";

    private static bool IsInitTableManager = false;

    private static int IndexOffSet = 3;

    public class BattleMapData { public enum EType { PvE = 1 } }   // map template ids (Tab_MapTemplet)

    /// <summary>
    /// Makes the labels drawn with the global font refresh, e.g. after the language changed.
    /// </summary>
    public static void RefreshFontMaterial()
    {
        if (globalFont != null)
        {
            globalFont.MarkAsDirty();
        }
    }

    /// <summary>
    /// The static flag makes only the first DataTables instance initialise; later instances skip
    /// loading and do not replace globalFont.
    /// </summary>
    void Awake()
    {
        if (IsInitTableManager==true)
        {
            return;
        }
        IsInitTableManager = true;

        if (GameConst == null)
        {
            // If nothing loads at this path, GameConst stays null, and the flag above keeps later
            // instances from trying again.
            GameConst = (GlobalConst)Resources.Load(this.GlobalConstPath);
        }
        // The font is stored even when the inspector field is empty; RefreshFontMaterial then does
        // nothing.
        globalFont = this.font;

        FileManager.ProcessAssetBundleInit();
        IsInitTableManager = true;
    }

    /// <summary>
    /// The getters from here pass the id unchanged to the matching TableManager lookup and return
    /// its result as is.
    /// </summary>
    public static Tab_SkillCommond GetSkillCommondData(int Id)
    {
        return TableManager.GetSkillCommondByID(Id);
    }

    public static Tab_SkillAction GetSkillActionData(int Id)
    {
        return TableManager.GetSkillActionByID(Id);
    }

    public static Tab_SkillEvent GetSkillEventData(int Id)
    {
        return TableManager.GetSkillEventByID(Id);
    }

    public static Tab_SkillBehavior GetSkillBehaviorData(int Id)
    {
        return TableManager.GetSkillBehaviorByID(Id);
    }

    public static Tab_SkillBehaviorPara GetSkillBehaviorParaData(int Id)
    {
        return TableManager.GetSkillBehaviorParaByID(Id);
    }

    public static Tab_SkillShape GetSkillShapeData(int Id)
    {
        return TableManager.GetSkillShapeByID(Id);
    }

    public static Tab_Buffer GetBufferData(int Id)
    {
        return TableManager.GetBufferByID(Id);
    }

    /// <summary>
    /// When the actor's model id appears in a '|' separated check list, a boss or hero gets the
    /// boss/hero effect and any other actor the normal one; with no match the defaults are used.
    /// Ids that fail to parse become 0.
    /// </summary>
    public static Tab_AnimationEffect GetAnimationEffectData(int Id, Actor actor=null)
    {
        Tab_AnimationEffect effectInfo = TableManager.GetAnimationEffectByID(Id);
        // Without an actor, or with PrefabCheck at 0 or below, the base effect is returned
        // unchanged.
        if (actor != null && effectInfo != null && effectInfo.PrefabCheck > 0)
        {
            // Only used when a change row exists; a row with no matching entry falls through to
            // that row's defaults.
            int finalPresetID = 0;
            Tab_PrefabEffectChange EffectChangeInfo = TableManager.GetPrefabEffectChangeByID(effectInfo.PrefabCheck);
            // Also reached with a missing change row: the base effect is then returned by the
            // final line.
            if (EffectChangeInfo != null)
            {
                for (int i = 0; i < EffectChangeInfo.GetCheckPrefabCount() ; i++)
                {
                    string strPresetID = EffectChangeInfo.GetCheckPrefabbyIndex(i);
                    int normalPresetID = EffectChangeInfo.GetEffectNormalbyIndex(i);
                    int bossHeroPresetID = EffectChangeInfo.GetEffectBossHerobyIndex(i);
                    // Entries whose check string is empty or "0" are skipped.
                    if (strPresetID != string.Empty && strPresetID!="0")
                    {
                        // For a check string "101|205", an actor whose m_unitModeId is 205 and
                        // that is a hero gets this entry's boss/hero effect id.
                        string[] checkID = strPresetID.Split('|');
                        for (int j = 0; j < checkID.Length; j++)
                        {
                            int tempID = 0;
                            int.TryParse(checkID[j],out tempID);
                            if (actor.m_unitModeId == tempID)
                            {
                                if (actor.IsBoss() || actor.m_isHero)
                                {
                                    finalPresetID = bossHeroPresetID;
                                }
                                else
                                {
                                    finalPresetID = normalPresetID;
                                }
                                // The first match wins, scanning entries in order and then ids in
                                // order. The chosen id is looked up anew, so the base effect is
                                // not used as a fallback here.
                                return TableManager.GetAnimationEffectByID(finalPresetID);
                            }
                        }
                    }
                }
                //找不到有的配置 增加默认配置
                if (actor.IsBoss() || actor.m_isHero)
                {
                    // Defaults follow the same boss-or-hero rule as the matched case.
                    finalPresetID = EffectChangeInfo.DefaultEffectBossHero;
                }
                else
                {
                    finalPresetID = EffectChangeInfo.DefaultEffectNormal;
                }
                return TableManager.GetAnimationEffectByID(finalPresetID);
            }
        }
        return effectInfo;
    }

    public static Tab_CameraEffect GetCameraEffectData(int Id)
    {
        return TableManager.GetCameraEffectByID(Id);
    }

    public static Tab_Missile GetMissileData(int Id)
    {
        return TableManager.GetMissileByID(Id);
    }

    /// <summary>
    /// The extra level itself is the row key.
    /// </summary>
    public static Tab_ExtraLv GetExtraLevelData(int extraLevel)
    {
        return TableManager.GetExtraLvByID(extraLevel);
    }

    ///<summary>
    /// SLG AREA
    ///</summary>
    public static Tab_BuildingBase GetSlgBuildBaseData(int Id)
    {
        // These SLG getters read building, consumption, relationship and battle attribute rows,
        // each keyed by the caller's id.
        return TableManager.GetBuildingBaseByID(Id);
    }

    public static Tab_BuildConsumption GetSlgBuildConditionData(int Id)
    {
        return TableManager.GetBuildConsumptionByID(Id);
    }

    public static Tab_BuildRelationship GetSlgBuildOperateData(int Id)
    {
        return TableManager.GetBuildRelationshipByID(Id);
    }

    public static Tab_BattleAttribute GetSlgBuildBattleAttributeData(int Id)
    {
        return TableManager.GetBattleAttributeByID(Id);
    }

    /// <summary>
    /// Reads the node function table, not a building table, even though the name says build.
    /// </summary>
    public static Tab_NodeFunction GetBuildFunctionData(int Id)
    {
        return TableManager.GetNodeFunctionByID(Id);
    }

    public static Tab_ResourcesSetting GetResourcesSetting(int id)
    {
        return TableManager.GetResourcesSettingByID(id);
    }

    /// <summary>
    /// The id goes to the lord level attribute table as given, so callers supply that table's key.
    /// </summary>
    public static Tab_LordLvAttribute GetLordAttribute(int id)
    {
        return TableManager.GetLordLvAttributeByID(id);
    }
}
