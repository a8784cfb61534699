/*
 * Loads tab-separated configuration tables into static dictionaries keyed by integer ID and
 * answers lookups from them. ReaderPList splits a text file into rows, fills empty cells with a
 * default chosen by the column's type, and hands each data row with its integer key to a per-table
 * callback that writes into a Dictionary<int, object>. Each InitTable_ method has its Tab_ class
 * load rows into a staging dictionary, then casts and copies them into its own static field.
 * InitTable loads every table in one pass. The ByID and whole-table getters load their table first
 * when it is still empty; the Count getters only read the current size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Updater;
namespace VelbeRio.Table
{
/// <summary>
/// Every field and method below is static, so serializing an instance of this class carries none of
/// the loaded table data.
/// </summary>
[Serializable]
public class TableManager
{
    /// <summary>
    /// Row buffer shared by every ReaderPList call: it is cleared and refilled for each data row
    /// and passed to the callback, so a callback that keeps this reference sees it overwritten by
    /// the next row and must copy the values out during the call.
    /// </summary>
    private static ArrayList m_Value = new ArrayList();
    /// <summary>
    /// One dictionary per table, keyed by the ID that the matching Tab_ loader supplies. Each
    /// starts empty, and the getters treat an empty dictionary as not yet loaded, so a table whose
    /// loader yields no rows looks unloaded forever.
    /// </summary>
    private static Dictionary<int, Tab_RandomName> g_RandomName = new Dictionary<int, Tab_RandomName>();
    private static Dictionary<int, Tab_ClassTips> g_ClassTips = new Dictionary<int, Tab_ClassTips>();
    private static Dictionary<int, Tab_FlagColorSetting> g_FlagColorSetting = new Dictionary<int, Tab_FlagColorSetting>();
    private static Dictionary<int, Tab_FlagSetting> g_FlagSetting = new Dictionary<int, Tab_FlagSetting>();
    private static Dictionary<int, Tab_Icon> g_Icon = new Dictionary<int, Tab_Icon>();
    private static Dictionary<int, Tab_Remind> g_Remind = new Dictionary<int, Tab_Remind>();
    private static Dictionary<int, Tab_UIRoot> g_UIRoot = new Dictionary<int, Tab_UIRoot>();
    private static Dictionary<int, Tab_AI> g_AI = new Dictionary<int, Tab_AI>();
    private static Dictionary<int, Tab_ExtraLv> g_ExtraLv = new Dictionary<int, Tab_ExtraLv>();
    private static Dictionary<int, Tab_MedalPrefab> g_MedalPrefab = new Dictionary<int, Tab_MedalPrefab>();
    private static Dictionary<int, Tab_BuildingBaseMaterial> g_BuildingBaseMaterial = new Dictionary<int, Tab_BuildingBaseMaterial>();
    private static Dictionary<int, Tab_EffectOperater> g_EffectOperater = new Dictionary<int, Tab_EffectOperater>();
    private static Dictionary<int, Tab_EffectSequence> g_EffectSequence = new Dictionary<int, Tab_EffectSequence>();
    private static Dictionary<int, Tab_ItemBook> g_ItemBook = new Dictionary<int, Tab_ItemBook>();
    private static Dictionary<int, Tab_BattleSence> g_BattleSence = new Dictionary<int, Tab_BattleSence>();
    private static Dictionary<int, Tab_MissionManager> g_MissionManager = new Dictionary<int, Tab_MissionManager>();
    private static Dictionary<int, Tab_SLGResouces> g_SLGResouces = new Dictionary<int, Tab_SLGResouces>();
    private static Dictionary<int, Tab_SLGSence> g_SLGSence = new Dictionary<int, Tab_SLGSence>();
    private static Dictionary<int, Tab_AchievementMessage> g_AchievementMessage = new Dictionary<int, Tab_AchievementMessage>();
    private static Dictionary<int, Tab_AIData> g_AIData = new Dictionary<int, Tab_AIData>();
    private static Dictionary<int, Tab_AnimationEffect> g_AnimationEffect = new Dictionary<int, Tab_AnimationEffect>();
    private static Dictionary<int, Tab_Buffer> g_Buffer = new Dictionary<int, Tab_Buffer>();
    private static Dictionary<int, Tab_CameraEffect> g_CameraEffect = new Dictionary<int, Tab_CameraEffect>();
    private static Dictionary<int, Tab_DynamicTextEffect> g_DynamicTextEffect = new Dictionary<int, Tab_DynamicTextEffect>();
    private static Dictionary<int, Tab_FunctionResist> g_FunctionResist = new Dictionary<int, Tab_FunctionResist>();
    private static Dictionary<int, Tab_Missile> g_Missile = new Dictionary<int, Tab_Missile>();
    private static Dictionary<int, Tab_PrefabEffectChange> g_PrefabEffectChange = new Dictionary<int, Tab_PrefabEffectChange>();
    private static Dictionary<int, Tab_SkillAction> g_SkillAction = new Dictionary<int, Tab_SkillAction>();
    private static Dictionary<int, Tab_SkillBehavior> g_SkillBehavior = new Dictionary<int, Tab_SkillBehavior>();
    private static Dictionary<int, Tab_SkillBehaviorLvUp> g_SkillBehaviorLvUp = new Dictionary<int, Tab_SkillBehaviorLvUp>();
    private static Dictionary<int, Tab_SkillBehaviorPara> g_SkillBehaviorPara = new Dictionary<int, Tab_SkillBehaviorPara>();
    private static Dictionary<int, Tab_SkillCommond> g_SkillCommond = new Dictionary<int, Tab_SkillCommond>();
    private static Dictionary<int, Tab_SkillEvent> g_SkillEvent = new Dictionary<int, Tab_SkillEvent>();
    private static Dictionary<int, Tab_SkillShape> g_SkillShape = new Dictionary<int, Tab_SkillShape>();
    private static Dictionary<int, Tab_Fog> g_Fog = new Dictionary<int, Tab_Fog>();
    private static Dictionary<int, Tab_FogGroup> g_FogGroup = new Dictionary<int, Tab_FogGroup>();
    private static Dictionary<int, Tab_MaterialSet> g_MaterialSet = new Dictionary<int, Tab_MaterialSet>();
    private static Dictionary<int, Tab_SceneEffect> g_SceneEffect = new Dictionary<int, Tab_SceneEffect>();
    private static Dictionary<int, Tab_WeatherDefine> g_WeatherDefine = new Dictionary<int, Tab_WeatherDefine>();
    private static Dictionary<int, Tab_WeatherGroup> g_WeatherGroup = new Dictionary<int, Tab_WeatherGroup>();
    private static Dictionary<int, Tab_WeatherSequence> g_WeatherSequence = new Dictionary<int, Tab_WeatherSequence>();
    private static Dictionary<int, Tab_SensitiveWord> g_SensitiveWord = new Dictionary<int, Tab_SensitiveWord>();
    private static Dictionary<int, Tab_Languages> g_Languages = new Dictionary<int, Tab_Languages>();
    private static Dictionary<int, Tab_Activity> g_Activity = new Dictionary<int, Tab_Activity>();
    private static Dictionary<int, Tab_Tower> g_Tower = new Dictionary<int, Tab_Tower>();
    private static Dictionary<int, Tab_Arena> g_Arena = new Dictionary<int, Tab_Arena>();
    private static Dictionary<int, Tab_ActorPrefab> g_ActorPrefab = new Dictionary<int, Tab_ActorPrefab>();
    private static Dictionary<int, Tab_CareerFeature> g_CareerFeature = new Dictionary<int, Tab_CareerFeature>();
    private static Dictionary<int, Tab_DBArmyTroopSave> g_DBArmyTroopSave = new Dictionary<int, Tab_DBArmyTroopSave>();
    private static Dictionary<int, Tab_EnemyGroup> g_EnemyGroup = new Dictionary<int, Tab_EnemyGroup>();
    private static Dictionary<int, Tab_GroupPattern> g_GroupPattern = new Dictionary<int, Tab_GroupPattern>();
    private static Dictionary<int, Tab_NpcUnitAttribute> g_NpcUnitAttribute = new Dictionary<int, Tab_NpcUnitAttribute>();
    private static Dictionary<int, Tab_NpcUnitSetting> g_NpcUnitSetting = new Dictionary<int, Tab_NpcUnitSetting>();
    private static Dictionary<int, Tab_PointTable> g_PointTable = new Dictionary<int, Tab_PointTable>();
    private static Dictionary<int, Tab_PublicAttribute> g_PublicAttribute = new Dictionary<int, Tab_PublicAttribute>();
    private static Dictionary<int, Tab_SkillCoefficient> g_SkillCoefficient = new Dictionary<int, Tab_SkillCoefficient>();
    private static Dictionary<int, Tab_UnitAttribute> g_UnitAttribute = new Dictionary<int, Tab_UnitAttribute>();
    private static Dictionary<int, Tab_BossRush> g_BossRush = new Dictionary<int, Tab_BossRush>();
    private static Dictionary<int, Tab_BattleAttribute> g_BattleAttribute = new Dictionary<int, Tab_BattleAttribute>();
    private static Dictionary<int, Tab_BuildConsumption> g_BuildConsumption = new Dictionary<int, Tab_BuildConsumption>();
    private static Dictionary<int, Tab_BuildRelationship> g_BuildRelationship = new Dictionary<int, Tab_BuildRelationship>();
    private static Dictionary<int, Tab_BuildSkillItemGroup> g_BuildSkillItemGroup = new Dictionary<int, Tab_BuildSkillItemGroup>();
    private static Dictionary<int, Tab_BuildingBase> g_BuildingBase = new Dictionary<int, Tab_BuildingBase>();
    private static Dictionary<int, Tab_NodeFunction> g_NodeFunction = new Dictionary<int, Tab_NodeFunction>();
    private static Dictionary<int, Tab_ResourcesRevise> g_ResourcesRevise = new Dictionary<int, Tab_ResourcesRevise>();
    private static Dictionary<int, Tab_GameConfig> g_GameConfig = new Dictionary<int, Tab_GameConfig>();
    private static Dictionary<int, Tab_NameList> g_NameList = new Dictionary<int, Tab_NameList>();
    private static Dictionary<int, Tab_ResultRatioFromStar> g_ResultRatioFromStar = new Dictionary<int, Tab_ResultRatioFromStar>();
    private static Dictionary<int, Tab_DropGroup> g_DropGroup = new Dictionary<int, Tab_DropGroup>();
    private static Dictionary<int, Tab_DropSetting> g_DropSetting = new Dictionary<int, Tab_DropSetting>();
    private static Dictionary<int, Tab_ItemGroup> g_ItemGroup = new Dictionary<int, Tab_ItemGroup>();
    private static Dictionary<int, Tab_EQAdditionalAttrLvUp> g_EQAdditionalAttrLvUp = new Dictionary<int, Tab_EQAdditionalAttrLvUp>();
    private static Dictionary<int, Tab_EQAdditionalAttrSetting> g_EQAdditionalAttrSetting = new Dictionary<int, Tab_EQAdditionalAttrSetting>();
    private static Dictionary<int, Tab_EQAttributeExplain> g_EQAttributeExplain = new Dictionary<int, Tab_EQAttributeExplain>();
    private static Dictionary<int, Tab_EQAttributeRandom> g_EQAttributeRandom = new Dictionary<int, Tab_EQAttributeRandom>();
    private static Dictionary<int, Tab_EQMainAttrLvUp> g_EQMainAttrLvUp = new Dictionary<int, Tab_EQMainAttrLvUp>();
    private static Dictionary<int, Tab_EQMainAttrSetting> g_EQMainAttrSetting = new Dictionary<int, Tab_EQMainAttrSetting>();
    private static Dictionary<int, Tab_EquipmentDecompose> g_EquipmentDecompose = new Dictionary<int, Tab_EquipmentDecompose>();
    private static Dictionary<int, Tab_EquipmentJobSetting> g_EquipmentJobSetting = new Dictionary<int, Tab_EquipmentJobSetting>();
    private static Dictionary<int, Tab_EquipmentLvCheck> g_EquipmentLvCheck = new Dictionary<int, Tab_EquipmentLvCheck>();
    private static Dictionary<int, Tab_EquipmentLvUpNeedExp> g_EquipmentLvUpNeedExp = new Dictionary<int, Tab_EquipmentLvUpNeedExp>();
    private static Dictionary<int, Tab_EquipmentProvideExp> g_EquipmentProvideExp = new Dictionary<int, Tab_EquipmentProvideExp>();
    private static Dictionary<int, Tab_JobEquipmentSetting> g_JobEquipmentSetting = new Dictionary<int, Tab_JobEquipmentSetting>();
    private static Dictionary<int, Tab_PointToLevel> g_PointToLevel = new Dictionary<int, Tab_PointToLevel>();
    private static Dictionary<int, Tab_RandomEquipment> g_RandomEquipment = new Dictionary<int, Tab_RandomEquipment>();
    private static Dictionary<int, Tab_RefinePrice> g_RefinePrice = new Dictionary<int, Tab_RefinePrice>();
    private static Dictionary<int, Tab_ExtraEnemyBonus> g_ExtraEnemyBonus = new Dictionary<int, Tab_ExtraEnemyBonus>();
    private static Dictionary<int, Tab_ExtraEnemyGroup> g_ExtraEnemyGroup = new Dictionary<int, Tab_ExtraEnemyGroup>();
    private static Dictionary<int, Tab_ExtraEnemyList> g_ExtraEnemyList = new Dictionary<int, Tab_ExtraEnemyList>();
    private static Dictionary<int, Tab_SenceExtraEnemySetting> g_SenceExtraEnemySetting = new Dictionary<int, Tab_SenceExtraEnemySetting>();
    private static Dictionary<int, Tab_ForceShop> g_ForceShop = new Dictionary<int, Tab_ForceShop>();
    private static Dictionary<int, Tab_Goods> g_Goods = new Dictionary<int, Tab_Goods>();
    private static Dictionary<int, Tab_FriendFavor> g_FriendFavor = new Dictionary<int, Tab_FriendFavor>();
    private static Dictionary<int, Tab_GachaLotteryPackageSetting> g_GachaLotteryPackageSetting = new Dictionary<int, Tab_GachaLotteryPackageSetting>();
    private static Dictionary<int, Tab_GachaLotterySetting> g_GachaLotterySetting = new Dictionary<int, Tab_GachaLotterySetting>();
    private static Dictionary<int, Tab_GachaSetting> g_GachaSetting = new Dictionary<int, Tab_GachaSetting>();
    private static Dictionary<int, Tab_Gift> g_Gift = new Dictionary<int, Tab_Gift>();
    private static Dictionary<int, Tab_GiftPackage> g_GiftPackage = new Dictionary<int, Tab_GiftPackage>();
    private static Dictionary<int, Tab_LoginReward> g_LoginReward = new Dictionary<int, Tab_LoginReward>();
    private static Dictionary<int, Tab_DBHeroSave> g_DBHeroSave = new Dictionary<int, Tab_DBHeroSave>();
    private static Dictionary<int, Tab_HeroAttribute> g_HeroAttribute = new Dictionary<int, Tab_HeroAttribute>();
    private static Dictionary<int, Tab_JobCoefficient> g_JobCoefficient = new Dictionary<int, Tab_JobCoefficient>();
    private static Dictionary<int, Tab_HeroLimitPowerCost> g_HeroLimitPowerCost = new Dictionary<int, Tab_HeroLimitPowerCost>();
    private static Dictionary<int, Tab_ExchangeRate> g_ExchangeRate = new Dictionary<int, Tab_ExchangeRate>();
    private static Dictionary<int, Tab_HcExchangeRate> g_HcExchangeRate = new Dictionary<int, Tab_HcExchangeRate>();
    private static Dictionary<int, Tab_NewPrivilege> g_NewPrivilege = new Dictionary<int, Tab_NewPrivilege>();
    private static Dictionary<int, Tab_NewVip> g_NewVip = new Dictionary<int, Tab_NewVip>();
    private static Dictionary<int, Tab_Privilege> g_Privilege = new Dictionary<int, Tab_Privilege>();
    private static Dictionary<int, Tab_Shop> g_Shop = new Dictionary<int, Tab_Shop>();
    private static Dictionary<int, Tab_ShopItem> g_ShopItem = new Dictionary<int, Tab_ShopItem>();
    private static Dictionary<int, Tab_Vip> g_Vip = new Dictionary<int, Tab_Vip>();
    private static Dictionary<int, Tab_Item> g_Item = new Dictionary<int, Tab_Item>();
    private static Dictionary<int, Tab_ReinforcedItem> g_ReinforcedItem = new Dictionary<int, Tab_ReinforcedItem>();
    private static Dictionary<int, Tab_ReplaceItemList> g_ReplaceItemList = new Dictionary<int, Tab_ReplaceItemList>();
    private static Dictionary<int, Tab_SuiteItem> g_SuiteItem = new Dictionary<int, Tab_SuiteItem>();
    private static Dictionary<int, Tab_Achievements> g_Achievements = new Dictionary<int, Tab_Achievements>();
    private static Dictionary<int, Tab_LordLvAttribute> g_LordLvAttribute = new Dictionary<int, Tab_LordLvAttribute>();
    private static Dictionary<int, Tab_Reputation> g_Reputation = new Dictionary<int, Tab_Reputation>();
    private static Dictionary<int, Tab_TaskList> g_TaskList = new Dictionary<int, Tab_TaskList>();
    private static Dictionary<int, Tab_EverydayLottery> g_EverydayLottery = new Dictionary<int, Tab_EverydayLottery>();
    private static Dictionary<int, Tab_LotteryEvent> g_LotteryEvent = new Dictionary<int, Tab_LotteryEvent>();
    private static Dictionary<int, Tab_LotteryPackage> g_LotteryPackage = new Dictionary<int, Tab_LotteryPackage>();
    private static Dictionary<int, Tab_OnLineReward> g_OnLineReward = new Dictionary<int, Tab_OnLineReward>();
    private static Dictionary<int, Tab_ToyLotterySetting> g_ToyLotterySetting = new Dictionary<int, Tab_ToyLotterySetting>();
    private static Dictionary<int, Tab_ToyRefreshSetting> g_ToyRefreshSetting = new Dictionary<int, Tab_ToyRefreshSetting>();
    private static Dictionary<int, Tab_AwardLvSetting> g_AwardLvSetting = new Dictionary<int, Tab_AwardLvSetting>();
    private static Dictionary<int, Tab_Location> g_Location = new Dictionary<int, Tab_Location>();
    private static Dictionary<int, Tab_Map> g_Map = new Dictionary<int, Tab_Map>();
    private static Dictionary<int, Tab_MapAtlas> g_MapAtlas = new Dictionary<int, Tab_MapAtlas>();
    private static Dictionary<int, Tab_MapEvent> g_MapEvent = new Dictionary<int, Tab_MapEvent>();
    private static Dictionary<int, Tab_MapInfo> g_MapInfo = new Dictionary<int, Tab_MapInfo>();
    private static Dictionary<int, Tab_MapTemplet> g_MapTemplet = new Dictionary<int, Tab_MapTemplet>();
    private static Dictionary<int, Tab_NPCForce> g_NPCForce = new Dictionary<int, Tab_NPCForce>();
    private static Dictionary<int, Tab_NPCHero> g_NPCHero = new Dictionary<int, Tab_NPCHero>();
    private static Dictionary<int, Tab_CityLvUpMessage> g_CityLvUpMessage = new Dictionary<int, Tab_CityLvUpMessage>();
    private static Dictionary<int, Tab_PushCampaign> g_PushCampaign = new Dictionary<int, Tab_PushCampaign>();
    private static Dictionary<int, Tab_PushReward> g_PushReward = new Dictionary<int, Tab_PushReward>();
    private static Dictionary<int, Tab_ResourcesProduction> g_ResourcesProduction = new Dictionary<int, Tab_ResourcesProduction>();
    private static Dictionary<int, Tab_ResourcesSetting> g_ResourcesSetting = new Dictionary<int, Tab_ResourcesSetting>();
    private static Dictionary<int, Tab_Skill> g_Skill = new Dictionary<int, Tab_Skill>();
    private static Dictionary<int, Tab_SkillLotteryConfig> g_SkillLotteryConfig = new Dictionary<int, Tab_SkillLotteryConfig>();

    /// <summary>
    /// Parses a text table and calls _fun once for each data row, passing the row's cells, its
    /// integer key from the first cell, and the caller's _object dictionary. Example: a type row
    /// "INT\tSTRING\tBOOLEAN" and a data row "7\t\t" produce key 7 and the values "7", "" and
    /// "FALSE". The method returns true whenever it finishes; a bad file surfaces as an exception
    /// instead.
    /// </summary>
    public static bool ReaderPList(string xmlFile, SerializableTable _fun, Dictionary<int, object> _object)
    {
        string text = FileManager.GetFileString(xmlFile, false);
        // CRLF pairs collapse to a single CR and the text is split on CR, so "a\r\nb" becomes "a"
        // and "b". Lines must end in CR or CRLF: a file with only LF endings stays one element,
        // and the array[1] read below then has no second line to read.
        string[] array = text.Replace("\r\n", "\r").Split(new char[] { '\r' });
        // The second line is the column-type row; its cell count sets how many cells are read from
        // every data row, and its type names choose the defaults for empty cells.
        string text2 = array[ 1 ];
        if(text2[ text2.Length - 1 ] == '\r')
        {
            text2 = text2.Remove(text2.Length - 1);
        }

        // Column types, one per tab-separated cell, compared case-insensitively further down.
        string[] array2 = text2.Split(new char[] { '\t' });
        // 1-based line counter covering every line, blank ones included, so the header skip below
        // counts physical lines.
        int num = 0;
        string[] array3 = array;
        for(int i = 0; i < array3.Length; i++)
        {
            string value = array3[ i ];
            if(++num >= 4 && !string.IsNullOrEmpty(value))
            {
                string text3 = value;
                if(text3[ value.Length - 1 ] == '\r')
                {
                    text3 = text3.Remove(value.Length - 1);
                }

                string[] array4 = text3.Split(new char[] { '\t' });
                if(array4.Length != 0)
                {
                    // The key is parsed before any defaulting, so an empty first cell throws
                    // FormatException even when its column type is int, and so does any
                    // non-numeric text such as "abc". Surrounding spaces are accepted by
                    // int.Parse.
                    int iKey = int.Parse(array4[ 0 ]);
                    // Clearing the shared buffer here keeps the previous row's cells out of this
                    // row.
                    m_Value.Clear();
                    // Reads exactly as many cells as the type row has columns. A data row needs at
                    // least that many tab-separated cells or the index below goes out of range;
                    // cells beyond that count are ignored.
                    for(int j = 0; j < array2.Length; j++)
                    {
                        // Only an empty cell is replaced; a cell holding just spaces is not empty
                        // and passes through as it is.
                        if(string.IsNullOrEmpty(array4[ j ]))
                        {
                            // ToLower makes "BOOLEAN", "Boolean" and "boolean" all match; a type
                            // spelled differently, such as "bool", falls through to the
                            // empty-string default.
                            if(array2[ j ].ToLower().Equals("boolean"))
                            {
                                // A missing boolean becomes "FALSE", so a callback that parses it
                                // with bool.Parse gets false.
                                array4[ j ] = "FALSE";
                            }
                            else if(array2[ j ].ToLower().Equals("int"))
                            {
                                // A missing int becomes "0", so an int.Parse in the callback reads
                                // zero instead of throwing.
                                array4[ j ] = "0";
                            }
                            else
                            {
                                // Every other column type gets an empty string; turning it into a
                                // value is left to the callback.
                                array4[ j ] = string.Empty;
                            }
                        }

                        // The key cell itself is included as element 0, so the buffer's positions
                        // line up with the type row's columns.
                        m_Value.Add(array4[ j ]);
                    }

                    // The same _object dictionary is passed for every row, so the callback decides
                    // how rows are stored and what happens when two rows share a key.
                    _fun(m_Value, iKey, _object);
                }
            }
        }

        // No result other than true is produced; a missing file, a bad key or a short row shows up
        // as an exception from the steps above.
        return true;
    }

    /// <summary>
    /// Rebuilds g_RandomName from scratch: the field is cleared, Tab_RandomName.LoadTable fills a
    /// staging dictionary, and the entries are cast and copied only when the loader reports
    /// success, so a failed load leaves g_RandomName empty rather than half filled.
    /// </summary>
    public static bool InitTable_RandomName()
    {
        // Clearing first means the Add below never meets an existing key, because the staging
        // dictionary already holds each key once; a second call replaces the rows instead of
        // merging with them.
        g_RandomName.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_RandomName.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                // Each staged value must be a Tab_RandomName or null; any other object throws
                // InvalidCastException here and leaves the rows copied so far in g_RandomName.
                g_RandomName.Add(current.Key, (Tab_RandomName)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Fills g_ClassTips through the same clear, stage and copy steps, and returns
    /// Tab_ClassTips.LoadTable's own result, which InitTable folds into its overall flag.
    /// </summary>
    public static bool InitTable_ClassTips()
    {
        g_ClassTips.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        // If the loader throws, the exception leaves this method with g_ClassTips already cleared,
        // so the table reads as empty and the next lazy getter tries the load again.
        if(Tab_ClassTips.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ClassTips.Add(current.Key, (Tab_ClassTips)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: if Tab_FlagColorSetting.LoadTable stages keys 10 and 20 and returns true,
    /// g_FlagColorSetting ends up holding exactly those two rows and the method returns true; if
    /// the loader returns false, nothing is copied and false is returned.
    /// </summary>
    public static bool InitTable_FlagColorSetting()
    {
        g_FlagColorSetting.Clear();
        // A new staging dictionary on every call keeps rows from a load that reports failure out
        // of g_FlagColorSetting.
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_FlagColorSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_FlagColorSetting.Add(current.Key, (Tab_FlagColorSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Replaces the contents of g_FlagSetting with whatever Tab_FlagSetting.LoadTable produces;
    /// calling it again reloads the table rather than adding to it.
    /// </summary>
    public static bool InitTable_FlagSetting()
    {
        g_FlagSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_FlagSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                // The cast runs once per entry, so a wrong-typed value stops the copy part-way
                // with InvalidCastException.
                g_FlagSetting.Add(current.Key, (Tab_FlagSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_Icon; when Tab_Icon.LoadTable throws, g_Icon has already been emptied, which makes
    /// the next GetIcon or GetIconByID call retry the load.
    /// </summary>
    public static bool InitTable_Icon()
    {
        // Without this Clear, a second load would hit an existing key on Add and throw
        // ArgumentException.
        g_Icon.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Icon.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Icon.Add(current.Key, (Tab_Icon)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Stages the rows from Tab_Remind.LoadTable in a local dictionary and moves them into g_Remind
    /// only on success; on failure g_Remind stays empty and false is returned.
    /// </summary>
    public static bool InitTable_Remind()
    {
        g_Remind.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Remind.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Remind.Add(current.Key, (Tab_Remind)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds g_UIRoot; because the field is cleared first and the staged keys are unique, the
    /// Add calls cannot collide.
    /// </summary>
    public static bool InitTable_UIRoot()
    {
        g_UIRoot.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        // The loader's bool decides both whether anything is copied and what this method returns.
        if(Tab_UIRoot.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_UIRoot.Add(current.Key, (Tab_UIRoot)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: staged keys 1, 2 and 5 from Tab_AI.LoadTable leave g_AI with three entries; the
    /// same call made again yields the same three, not six.
    /// </summary>
    public static bool InitTable_AI()
    {
        g_AI.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_AI.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_AI.Add(current.Key, (Tab_AI)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_ExtraLv; every staged value has to be castable to Tab_ExtraLv, otherwise the copy
    /// throws after some rows are already in.
    /// </summary>
    public static bool InitTable_ExtraLv()
    {
        g_ExtraLv.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ExtraLv.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ExtraLv.Add(current.Key, (Tab_ExtraLv)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_MedalPrefab; an exception from Tab_MedalPrefab.LoadTable propagates to the caller
    /// and leaves g_MedalPrefab empty.
    /// </summary>
    public static bool InitTable_MedalPrefab()
    {
        g_MedalPrefab.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        // On false the foreach is skipped entirely, so rows the loader staged before failing are
        // thrown away with the local dictionary.
        if(Tab_MedalPrefab.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_MedalPrefab.Add(current.Key, (Tab_MedalPrefab)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Refills g_BuildingBaseMaterial by staging through Tab_BuildingBaseMaterial.LoadTable and
    /// copying on success; a failed load returns false with the field left empty.
    /// </summary>
    public static bool InitTable_BuildingBaseMaterial()
    {
        g_BuildingBaseMaterial.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_BuildingBaseMaterial.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_BuildingBaseMaterial.Add(current.Key, (Tab_BuildingBaseMaterial)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clearing g_EffectOperater before copying turns a repeat call into a reload; the staged keys
    /// are already unique, so Add cannot throw for a duplicate.
    /// </summary>
    public static bool InitTable_EffectOperater()
    {
        g_EffectOperater.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EffectOperater.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EffectOperater.Add(current.Key, (Tab_EffectOperater)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: if the loader stages one row under key 300 and returns true, g_EffectSequence holds
    /// only key 300 afterwards, whatever it held before.
    /// </summary>
    public static bool InitTable_EffectSequence()
    {
        g_EffectSequence.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EffectSequence.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EffectSequence.Add(current.Key, (Tab_EffectSequence)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Copies into g_ItemBook with a cast per entry; a staged object of another type raises
    /// InvalidCastException partway through the copy.
    /// </summary>
    public static bool InitTable_ItemBook()
    {
        g_ItemBook.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ItemBook.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ItemBook.Add(current.Key, (Tab_ItemBook)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Any exception from Tab_BattleSence.LoadTable escapes with g_BattleSence already cleared, so
    /// the lazy getters will retry on their next call.
    /// </summary>
    public static bool InitTable_BattleSence()
    {
        g_BattleSence.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_BattleSence.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_BattleSence.Add(current.Key, (Tab_BattleSence)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_MissionManager through a staging dictionary, so a false from the loader leaves the
    /// field empty and not partly filled.
    /// </summary>
    public static bool InitTable_MissionManager()
    {
        g_MissionManager.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_MissionManager.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_MissionManager.Add(current.Key, (Tab_MissionManager)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds g_SLGResouces; the Clear makes the copy a replacement, and Add cannot hit a
    /// duplicate because it copies from a dictionary.
    /// </summary>
    public static bool InitTable_SLGResouces()
    {
        g_SLGResouces.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SLGResouces.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SLGResouces.Add(current.Key, (Tab_SLGResouces)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: keys 4 and 8 staged with a true result give g_SLGSence two rows; a false result
    /// gives zero rows and a false return.
    /// </summary>
    public static bool InitTable_SLGSence()
    {
        g_SLGSence.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SLGSence.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SLGSence.Add(current.Key, (Tab_SLGSence)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each staged value is cast to Tab_AchievementMessage on copy; a value of another type stops
    /// the copy partway with InvalidCastException.
    /// </summary>
    public static bool InitTable_AchievementMessage()
    {
        g_AchievementMessage.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_AchievementMessage.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_AchievementMessage.Add(current.Key, (Tab_AchievementMessage)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// If Tab_AIData.LoadTable throws, nothing is caught here; g_AIData stays empty and later
    /// getters retry.
    /// </summary>
    public static bool InitTable_AIData()
    {
        g_AIData.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_AIData.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_AIData.Add(current.Key, (Tab_AIData)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Stages then copies into g_AnimationEffect, and returns the loader's success so InitTable can
    /// report a failed table.
    /// </summary>
    public static bool InitTable_AnimationEffect()
    {
        g_AnimationEffect.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_AnimationEffect.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_AnimationEffect.Add(current.Key, (Tab_AnimationEffect)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reloads g_Buffer from scratch; the earlier contents are dropped even when the new load
    /// fails.
    /// </summary>
    public static bool InitTable_Buffer()
    {
        g_Buffer.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Buffer.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Buffer.Add(current.Key, (Tab_Buffer)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: with staged keys 2 and 3 the copy adds two entries to the just-cleared
    /// g_CameraEffect and returns true.
    /// </summary>
    public static bool InitTable_CameraEffect()
    {
        g_CameraEffect.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_CameraEffect.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_CameraEffect.Add(current.Key, (Tab_CameraEffect)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The copy into g_DynamicTextEffect casts each value, so the loader must stage
    /// Tab_DynamicTextEffect objects or nulls.
    /// </summary>
    public static bool InitTable_DynamicTextEffect()
    {
        g_DynamicTextEffect.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_DynamicTextEffect.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_DynamicTextEffect.Add(current.Key, (Tab_DynamicTextEffect)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A throw inside Tab_FunctionResist.LoadTable leaves g_FunctionResist cleared, which the
    /// getters then read as not loaded.
    /// </summary>
    public static bool InitTable_FunctionResist()
    {
        g_FunctionResist.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_FunctionResist.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_FunctionResist.Add(current.Key, (Tab_FunctionResist)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_Missile, copying only after the loader reports success; otherwise the field stays
    /// empty and false is returned.
    /// </summary>
    public static bool InitTable_Missile()
    {
        g_Missile.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Missile.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Missile.Add(current.Key, (Tab_Missile)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clearing g_PrefabEffectChange first means a reload never merges old and new rows.
    /// </summary>
    public static bool InitTable_PrefabEffectChange()
    {
        g_PrefabEffectChange.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_PrefabEffectChange.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_PrefabEffectChange.Add(current.Key, (Tab_PrefabEffectChange)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: if Tab_SkillAction.LoadTable stages 50 rows and returns true, g_SkillAction ends
    /// with those 50 rows and the method returns true.
    /// </summary>
    public static bool InitTable_SkillAction()
    {
        g_SkillAction.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillAction.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillAction.Add(current.Key, (Tab_SkillAction)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each staged value is cast to Tab_SkillBehavior; an object of another type stops the copy
    /// partway with InvalidCastException.
    /// </summary>
    public static bool InitTable_SkillBehavior()
    {
        g_SkillBehavior.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillBehavior.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillBehavior.Add(current.Key, (Tab_SkillBehavior)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Exceptions from the loader are not caught, so a bad source file leaves g_SkillBehaviorLvUp
    /// empty and reports through the thrown exception, not through false.
    /// </summary>
    public static bool InitTable_SkillBehaviorLvUp()
    {
        g_SkillBehaviorLvUp.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillBehaviorLvUp.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillBehaviorLvUp.Add(current.Key, (Tab_SkillBehaviorLvUp)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_SkillBehaviorPara through a local staging dictionary that is dropped when the loader
    /// returns false.
    /// </summary>
    public static bool InitTable_SkillBehaviorPara()
    {
        g_SkillBehaviorPara.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillBehaviorPara.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillBehaviorPara.Add(current.Key, (Tab_SkillBehaviorPara)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds g_SkillCommond; because of the Clear a second call replaces the table instead of
    /// failing on duplicate keys.
    /// </summary>
    public static bool InitTable_SkillCommond()
    {
        g_SkillCommond.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillCommond.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillCommond.Add(current.Key, (Tab_SkillCommond)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: staged keys 11 and 12 give g_SkillEvent exactly two rows after a true result.
    /// </summary>
    public static bool InitTable_SkillEvent()
    {
        g_SkillEvent.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillEvent.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillEvent.Add(current.Key, (Tab_SkillEvent)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The per-entry cast requires Tab_SkillShape values; anything else throws while copying.
    /// </summary>
    public static bool InitTable_SkillShape()
    {
        g_SkillShape.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillShape.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillShape.Add(current.Key, (Tab_SkillShape)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A throw from Tab_Fog.LoadTable escapes with g_Fog empty, and GetFogByID will attempt the
    /// load again.
    /// </summary>
    public static bool InitTable_Fog()
    {
        g_Fog.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Fog.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Fog.Add(current.Key, (Tab_Fog)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Stages rows for g_FogGroup and copies only on success, so a failed load leaves no partial
    /// table behind.
    /// </summary>
    public static bool InitTable_FogGroup()
    {
        g_FogGroup.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_FogGroup.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_FogGroup.Add(current.Key, (Tab_FogGroup)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears g_MaterialSet before copying; Add then cannot meet a duplicate because the source
    /// keys are unique.
    /// </summary>
    public static bool InitTable_MaterialSet()
    {
        g_MaterialSet.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_MaterialSet.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_MaterialSet.Add(current.Key, (Tab_MaterialSet)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: loader true with keys 1..3 gives g_SceneEffect three rows; loader false gives an
    /// empty table and false.
    /// </summary>
    public static bool InitTable_SceneEffect()
    {
        g_SceneEffect.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SceneEffect.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SceneEffect.Add(current.Key, (Tab_SceneEffect)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Copies each value with a cast to Tab_WeatherDefine; a mistyped value throws after earlier
    /// rows are already in.
    /// </summary>
    public static bool InitTable_WeatherDefine()
    {
        g_WeatherDefine.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_WeatherDefine.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_WeatherDefine.Add(current.Key, (Tab_WeatherDefine)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// An exception from the loader propagates and leaves g_WeatherGroup cleared, so the next lazy
    /// getter retries.
    /// </summary>
    public static bool InitTable_WeatherGroup()
    {
        g_WeatherGroup.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_WeatherGroup.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_WeatherGroup.Add(current.Key, (Tab_WeatherGroup)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_WeatherSequence via staging; the return value is the loader's own success flag.
    /// </summary>
    public static bool InitTable_WeatherSequence()
    {
        g_WeatherSequence.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_WeatherSequence.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_WeatherSequence.Add(current.Key, (Tab_WeatherSequence)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reloading g_SensitiveWord replaces its rows; without the Clear, the Add loop would throw on
    /// keys already present.
    /// </summary>
    public static bool InitTable_SensitiveWord()
    {
        g_SensitiveWord.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SensitiveWord.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SensitiveWord.Add(current.Key, (Tab_SensitiveWord)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: staged keys 100 and 101 leave g_Languages with two rows after a successful load.
    /// </summary>
    public static bool InitTable_Languages()
    {
        g_Languages.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Languages.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Languages.Add(current.Key, (Tab_Languages)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Entries are cast to Tab_Activity one by one, so a wrong type aborts the copy partway
    /// through.
    /// </summary>
    public static bool InitTable_Activity()
    {
        g_Activity.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Activity.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Activity.Add(current.Key, (Tab_Activity)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A throw inside Tab_Tower.LoadTable leaves g_Tower empty, and the getters treat empty as not
    /// loaded.
    /// </summary>
    public static bool InitTable_Tower()
    {
        g_Tower.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Tower.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Tower.Add(current.Key, (Tab_Tower)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_Arena, discarding the staged rows when the loader returns false.
    /// </summary>
    public static bool InitTable_Arena()
    {
        g_Arena.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Arena.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Arena.Add(current.Key, (Tab_Arena)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds g_ActorPrefab so that each call mirrors the latest load, never a union of loads.
    /// </summary>
    public static bool InitTable_ActorPrefab()
    {
        g_ActorPrefab.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ActorPrefab.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ActorPrefab.Add(current.Key, (Tab_ActorPrefab)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: one staged row under key 0 gives g_CareerFeature a single entry with key 0.
    /// </summary>
    public static bool InitTable_CareerFeature()
    {
        g_CareerFeature.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_CareerFeature.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_CareerFeature.Add(current.Key, (Tab_CareerFeature)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Values are cast to Tab_DBArmyTroopSave when copied; the loader must stage that type or null.
    /// </summary>
    public static bool InitTable_DBArmyTroopSave()
    {
        g_DBArmyTroopSave.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_DBArmyTroopSave.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_DBArmyTroopSave.Add(current.Key, (Tab_DBArmyTroopSave)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Exceptions from Tab_EnemyGroup.LoadTable are not caught; g_EnemyGroup stays cleared after
    /// one.
    /// </summary>
    public static bool InitTable_EnemyGroup()
    {
        g_EnemyGroup.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EnemyGroup.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EnemyGroup.Add(current.Key, (Tab_EnemyGroup)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Staged rows reach g_GroupPattern only after the loader reports success.
    /// </summary>
    public static bool InitTable_GroupPattern()
    {
        g_GroupPattern.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_GroupPattern.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_GroupPattern.Add(current.Key, (Tab_GroupPattern)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The Clear on g_NpcUnitAttribute keeps the Add loop from meeting keys of an earlier load.
    /// </summary>
    public static bool InitTable_NpcUnitAttribute()
    {
        g_NpcUnitAttribute.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_NpcUnitAttribute.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_NpcUnitAttribute.Add(current.Key, (Tab_NpcUnitAttribute)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: keys 7, 8, 9 staged and true returned give g_NpcUnitSetting three rows and a true
    /// result.
    /// </summary>
    public static bool InitTable_NpcUnitSetting()
    {
        g_NpcUnitSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_NpcUnitSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_NpcUnitSetting.Add(current.Key, (Tab_NpcUnitSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each copied value is cast to Tab_PointTable; a mistyped value throws midway through the
    /// copy.
    /// </summary>
    public static bool InitTable_PointTable()
    {
        g_PointTable.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_PointTable.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_PointTable.Add(current.Key, (Tab_PointTable)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// If the loader throws, g_PublicAttribute is left empty and the lazy getters will retry on
    /// their next call.
    /// </summary>
    public static bool InitTable_PublicAttribute()
    {
        g_PublicAttribute.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_PublicAttribute.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_PublicAttribute.Add(current.Key, (Tab_PublicAttribute)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_SkillCoefficient via staging, returning false and leaving the table empty when the
    /// loader fails.
    /// </summary>
    public static bool InitTable_SkillCoefficient()
    {
        g_SkillCoefficient.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillCoefficient.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillCoefficient.Add(current.Key, (Tab_SkillCoefficient)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reloads g_UnitAttribute as a full replacement of its previous rows.
    /// </summary>
    public static bool InitTable_UnitAttribute()
    {
        g_UnitAttribute.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_UnitAttribute.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_UnitAttribute.Add(current.Key, (Tab_UnitAttribute)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: a true load staging keys 1 and 2 gives g_BossRush two rows; a false load gives
    /// none.
    /// </summary>
    public static bool InitTable_BossRush()
    {
        g_BossRush.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_BossRush.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_BossRush.Add(current.Key, (Tab_BossRush)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The cast to Tab_BattleAttribute is applied per entry while copying and throws on any other
    /// type.
    /// </summary>
    public static bool InitTable_BattleAttribute()
    {
        g_BattleAttribute.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_BattleAttribute.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_BattleAttribute.Add(current.Key, (Tab_BattleAttribute)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A throw from Tab_BuildConsumption.LoadTable leaves g_BuildConsumption cleared and propagates
    /// to the caller.
    /// </summary>
    public static bool InitTable_BuildConsumption()
    {
        g_BuildConsumption.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_BuildConsumption.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_BuildConsumption.Add(current.Key, (Tab_BuildConsumption)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Copies into g_BuildRelationship only after a successful load; otherwise the staged rows are
    /// dropped.
    /// </summary>
    public static bool InitTable_BuildRelationship()
    {
        g_BuildRelationship.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_BuildRelationship.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_BuildRelationship.Add(current.Key, (Tab_BuildRelationship)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clearing g_BuildSkillItemGroup first makes repeated calls reload the table without
    /// duplicate-key errors.
    /// </summary>
    public static bool InitTable_BuildSkillItemGroup()
    {
        g_BuildSkillItemGroup.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_BuildSkillItemGroup.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_BuildSkillItemGroup.Add(current.Key, (Tab_BuildSkillItemGroup)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: five staged rows and a true result give g_BuildingBase five entries.
    /// </summary>
    public static bool InitTable_BuildingBase()
    {
        g_BuildingBase.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_BuildingBase.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_BuildingBase.Add(current.Key, (Tab_BuildingBase)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Every staged value must cast to Tab_NodeFunction or the copy stops with
    /// InvalidCastException.
    /// </summary>
    public static bool InitTable_NodeFunction()
    {
        g_NodeFunction.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_NodeFunction.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_NodeFunction.Add(current.Key, (Tab_NodeFunction)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Exceptions from the loader escape; g_ResourcesRevise is then empty, and the getters retry on
    /// their next call.
    /// </summary>
    public static bool InitTable_ResourcesRevise()
    {
        g_ResourcesRevise.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ResourcesRevise.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ResourcesRevise.Add(current.Key, (Tab_ResourcesRevise)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_GameConfig via a staging dictionary and returns the loader's success flag.
    /// </summary>
    public static bool InitTable_GameConfig()
    {
        g_GameConfig.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_GameConfig.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_GameConfig.Add(current.Key, (Tab_GameConfig)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reloading g_NameList replaces its previous rows entirely.
    /// </summary>
    public static bool InitTable_NameList()
    {
        g_NameList.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_NameList.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_NameList.Add(current.Key, (Tab_NameList)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: one staged row under key 3 leaves g_ResultRatioFromStar holding only key 3.
    /// </summary>
    public static bool InitTable_ResultRatioFromStar()
    {
        g_ResultRatioFromStar.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ResultRatioFromStar.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ResultRatioFromStar.Add(current.Key, (Tab_ResultRatioFromStar)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Copies with a cast to Tab_DropGroup, so the loader must stage that type.
    /// </summary>
    public static bool InitTable_DropGroup()
    {
        g_DropGroup.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_DropGroup.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_DropGroup.Add(current.Key, (Tab_DropGroup)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A throw from Tab_DropSetting.LoadTable leaves g_DropSetting empty.
    /// </summary>
    public static bool InitTable_DropSetting()
    {
        g_DropSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_DropSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_DropSetting.Add(current.Key, (Tab_DropSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Staged rows for g_ItemGroup are dropped when the loader returns false.
    /// </summary>
    public static bool InitTable_ItemGroup()
    {
        g_ItemGroup.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ItemGroup.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ItemGroup.Add(current.Key, (Tab_ItemGroup)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clearing g_EQAdditionalAttrLvUp first means the copy replaces, not appends.
    /// </summary>
    public static bool InitTable_EQAdditionalAttrLvUp()
    {
        g_EQAdditionalAttrLvUp.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EQAdditionalAttrLvUp.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EQAdditionalAttrLvUp.Add(current.Key, (Tab_EQAdditionalAttrLvUp)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: keys 1 and 2 staged with true give g_EQAdditionalAttrSetting two rows.
    /// </summary>
    public static bool InitTable_EQAdditionalAttrSetting()
    {
        g_EQAdditionalAttrSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EQAdditionalAttrSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EQAdditionalAttrSetting.Add(current.Key, (Tab_EQAdditionalAttrSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each value is cast to Tab_EQAttributeExplain when copied; a wrong type throws midway.
    /// </summary>
    public static bool InitTable_EQAttributeExplain()
    {
        g_EQAttributeExplain.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EQAttributeExplain.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EQAttributeExplain.Add(current.Key, (Tab_EQAttributeExplain)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// If the loader throws, g_EQAttributeRandom stays cleared and later getters retry.
    /// </summary>
    public static bool InitTable_EQAttributeRandom()
    {
        g_EQAttributeRandom.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EQAttributeRandom.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EQAttributeRandom.Add(current.Key, (Tab_EQAttributeRandom)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_EQMainAttrLvUp through staging, returning false with an empty table on failure.
    /// </summary>
    public static bool InitTable_EQMainAttrLvUp()
    {
        g_EQMainAttrLvUp.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EQMainAttrLvUp.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EQMainAttrLvUp.Add(current.Key, (Tab_EQMainAttrLvUp)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Repeated calls rebuild g_EQMainAttrSetting from scratch.
    /// </summary>
    public static bool InitTable_EQMainAttrSetting()
    {
        g_EQMainAttrSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EQMainAttrSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EQMainAttrSetting.Add(current.Key, (Tab_EQMainAttrSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: a true load with three staged rows gives g_EquipmentDecompose three entries.
    /// </summary>
    public static bool InitTable_EquipmentDecompose()
    {
        g_EquipmentDecompose.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EquipmentDecompose.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EquipmentDecompose.Add(current.Key, (Tab_EquipmentDecompose)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The cast to Tab_EquipmentJobSetting is checked per entry during the copy.
    /// </summary>
    public static bool InitTable_EquipmentJobSetting()
    {
        g_EquipmentJobSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EquipmentJobSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EquipmentJobSetting.Add(current.Key, (Tab_EquipmentJobSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Exceptions from Tab_EquipmentLvCheck.LoadTable propagate with g_EquipmentLvCheck empty.
    /// </summary>
    public static bool InitTable_EquipmentLvCheck()
    {
        g_EquipmentLvCheck.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EquipmentLvCheck.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EquipmentLvCheck.Add(current.Key, (Tab_EquipmentLvCheck)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Copies into g_EquipmentLvUpNeedExp only on a successful load.
    /// </summary>
    public static bool InitTable_EquipmentLvUpNeedExp()
    {
        g_EquipmentLvUpNeedExp.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EquipmentLvUpNeedExp.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EquipmentLvUpNeedExp.Add(current.Key, (Tab_EquipmentLvUpNeedExp)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The Clear keeps the Add loop for g_EquipmentProvideExp free of keys from a previous load.
    /// </summary>
    public static bool InitTable_EquipmentProvideExp()
    {
        g_EquipmentProvideExp.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EquipmentProvideExp.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EquipmentProvideExp.Add(current.Key, (Tab_EquipmentProvideExp)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: staged keys 10 and 11 with true give g_JobEquipmentSetting two rows.
    /// </summary>
    public static bool InitTable_JobEquipmentSetting()
    {
        g_JobEquipmentSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_JobEquipmentSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_JobEquipmentSetting.Add(current.Key, (Tab_JobEquipmentSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Values must cast to Tab_PointToLevel; any other type throws during the copy.
    /// </summary>
    public static bool InitTable_PointToLevel()
    {
        g_PointToLevel.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_PointToLevel.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_PointToLevel.Add(current.Key, (Tab_PointToLevel)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A loader exception leaves g_RandomEquipment cleared and unloaded.
    /// </summary>
    public static bool InitTable_RandomEquipment()
    {
        g_RandomEquipment.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_RandomEquipment.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_RandomEquipment.Add(current.Key, (Tab_RandomEquipment)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Staging means a false from Tab_RefinePrice.LoadTable leaves g_RefinePrice empty.
    /// </summary>
    public static bool InitTable_RefinePrice()
    {
        g_RefinePrice.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_RefinePrice.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_RefinePrice.Add(current.Key, (Tab_RefinePrice)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds g_ExtraEnemyBonus in full on each call.
    /// </summary>
    public static bool InitTable_ExtraEnemyBonus()
    {
        g_ExtraEnemyBonus.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ExtraEnemyBonus.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ExtraEnemyBonus.Add(current.Key, (Tab_ExtraEnemyBonus)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: one staged row and true give g_ExtraEnemyGroup one entry.
    /// </summary>
    public static bool InitTable_ExtraEnemyGroup()
    {
        g_ExtraEnemyGroup.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ExtraEnemyGroup.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ExtraEnemyGroup.Add(current.Key, (Tab_ExtraEnemyGroup)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Copying casts each value to Tab_ExtraEnemyList; a mistyped value stops the copy.
    /// </summary>
    public static bool InitTable_ExtraEnemyList()
    {
        g_ExtraEnemyList.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ExtraEnemyList.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ExtraEnemyList.Add(current.Key, (Tab_ExtraEnemyList)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// If the loader throws, g_SenceExtraEnemySetting remains empty.
    /// </summary>
    public static bool InitTable_SenceExtraEnemySetting()
    {
        g_SenceExtraEnemySetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SenceExtraEnemySetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SenceExtraEnemySetting.Add(current.Key, (Tab_SenceExtraEnemySetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_ForceShop via staging and reports the loader's result.
    /// </summary>
    public static bool InitTable_ForceShop()
    {
        g_ForceShop.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ForceShop.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ForceShop.Add(current.Key, (Tab_ForceShop)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clearing g_Goods first means each call reflects only the latest load.
    /// </summary>
    public static bool InitTable_Goods()
    {
        g_Goods.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Goods.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Goods.Add(current.Key, (Tab_Goods)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: keys 5 and 6 staged with true leave g_FriendFavor with two rows.
    /// </summary>
    public static bool InitTable_FriendFavor()
    {
        g_FriendFavor.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_FriendFavor.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_FriendFavor.Add(current.Key, (Tab_FriendFavor)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each staged value must be a Tab_GachaLotteryPackageSetting or null for the cast to succeed.
    /// </summary>
    public static bool InitTable_GachaLotteryPackageSetting()
    {
        g_GachaLotteryPackageSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_GachaLotteryPackageSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_GachaLotteryPackageSetting.Add(current.Key, (Tab_GachaLotteryPackageSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A throw from the loader leaves g_GachaLotterySetting cleared.
    /// </summary>
    public static bool InitTable_GachaLotterySetting()
    {
        g_GachaLotterySetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_GachaLotterySetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_GachaLotterySetting.Add(current.Key, (Tab_GachaLotterySetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Staged rows reach g_GachaSetting only if the loader reports success.
    /// </summary>
    public static bool InitTable_GachaSetting()
    {
        g_GachaSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_GachaSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_GachaSetting.Add(current.Key, (Tab_GachaSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reloading g_Gift replaces its rows, with no risk of duplicate-key Add.
    /// </summary>
    public static bool InitTable_Gift()
    {
        g_Gift.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Gift.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Gift.Add(current.Key, (Tab_Gift)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: three staged rows and true give g_GiftPackage three entries.
    /// </summary>
    public static bool InitTable_GiftPackage()
    {
        g_GiftPackage.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_GiftPackage.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_GiftPackage.Add(current.Key, (Tab_GiftPackage)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The copy into g_LoginReward casts every value and throws on a wrong type.
    /// </summary>
    public static bool InitTable_LoginReward()
    {
        g_LoginReward.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_LoginReward.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_LoginReward.Add(current.Key, (Tab_LoginReward)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Exceptions from Tab_DBHeroSave.LoadTable escape and leave g_DBHeroSave empty.
    /// </summary>
    public static bool InitTable_DBHeroSave()
    {
        g_DBHeroSave.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_DBHeroSave.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_DBHeroSave.Add(current.Key, (Tab_DBHeroSave)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_HeroAttribute through staging, dropping the rows on a false result.
    /// </summary>
    public static bool InitTable_HeroAttribute()
    {
        g_HeroAttribute.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_HeroAttribute.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_HeroAttribute.Add(current.Key, (Tab_HeroAttribute)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The Clear makes g_JobCoefficient a fresh copy of the latest load.
    /// </summary>
    public static bool InitTable_JobCoefficient()
    {
        g_JobCoefficient.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_JobCoefficient.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_JobCoefficient.Add(current.Key, (Tab_JobCoefficient)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: two staged keys and true give g_HeroLimitPowerCost two rows.
    /// </summary>
    public static bool InitTable_HeroLimitPowerCost()
    {
        g_HeroLimitPowerCost.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_HeroLimitPowerCost.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_HeroLimitPowerCost.Add(current.Key, (Tab_HeroLimitPowerCost)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Values are cast to Tab_ExchangeRate as they are copied.
    /// </summary>
    public static bool InitTable_ExchangeRate()
    {
        g_ExchangeRate.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ExchangeRate.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ExchangeRate.Add(current.Key, (Tab_ExchangeRate)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// If the loader throws, g_HcExchangeRate stays empty and later getters retry.
    /// </summary>
    public static bool InitTable_HcExchangeRate()
    {
        g_HcExchangeRate.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_HcExchangeRate.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_HcExchangeRate.Add(current.Key, (Tab_HcExchangeRate)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Staged rows reach g_NewPrivilege only after the loader reports success.
    /// </summary>
    public static bool InitTable_NewPrivilege()
    {
        g_NewPrivilege.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_NewPrivilege.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_NewPrivilege.Add(current.Key, (Tab_NewPrivilege)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reloads g_NewVip as a replacement of its earlier contents.
    /// </summary>
    public static bool InitTable_NewVip()
    {
        g_NewVip.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_NewVip.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_NewVip.Add(current.Key, (Tab_NewVip)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: keys 1..4 staged with true give g_Privilege four entries.
    /// </summary>
    public static bool InitTable_Privilege()
    {
        g_Privilege.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Privilege.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Privilege.Add(current.Key, (Tab_Privilege)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each value copied into g_Shop must cast to Tab_Shop.
    /// </summary>
    public static bool InitTable_Shop()
    {
        g_Shop.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Shop.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Shop.Add(current.Key, (Tab_Shop)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A loader exception leaves g_ShopItem cleared.
    /// </summary>
    public static bool InitTable_ShopItem()
    {
        g_ShopItem.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ShopItem.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ShopItem.Add(current.Key, (Tab_ShopItem)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_Vip via staging and returns the loader's flag.
    /// </summary>
    public static bool InitTable_Vip()
    {
        g_Vip.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Vip.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Vip.Add(current.Key, (Tab_Vip)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clearing g_Item first keeps repeated loads from colliding on Add.
    /// </summary>
    public static bool InitTable_Item()
    {
        g_Item.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Item.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Item.Add(current.Key, (Tab_Item)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: one staged row under key 9 leaves g_ReinforcedItem with key 9 only.
    /// </summary>
    public static bool InitTable_ReinforcedItem()
    {
        g_ReinforcedItem.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ReinforcedItem.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ReinforcedItem.Add(current.Key, (Tab_ReinforcedItem)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The per-entry cast requires Tab_ReplaceItemList values.
    /// </summary>
    public static bool InitTable_ReplaceItemList()
    {
        g_ReplaceItemList.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ReplaceItemList.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ReplaceItemList.Add(current.Key, (Tab_ReplaceItemList)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// If the loader throws, g_SuiteItem remains empty.
    /// </summary>
    public static bool InitTable_SuiteItem()
    {
        g_SuiteItem.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SuiteItem.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SuiteItem.Add(current.Key, (Tab_SuiteItem)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Staged rows for g_Achievements are discarded when the loader returns false.
    /// </summary>
    public static bool InitTable_Achievements()
    {
        g_Achievements.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Achievements.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Achievements.Add(current.Key, (Tab_Achievements)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds g_LordLvAttribute wholly on each call.
    /// </summary>
    public static bool InitTable_LordLvAttribute()
    {
        g_LordLvAttribute.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_LordLvAttribute.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_LordLvAttribute.Add(current.Key, (Tab_LordLvAttribute)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: two staged rows and true give g_Reputation two entries.
    /// </summary>
    public static bool InitTable_Reputation()
    {
        g_Reputation.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Reputation.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Reputation.Add(current.Key, (Tab_Reputation)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Copying casts to Tab_TaskList and throws on any other type.
    /// </summary>
    public static bool InitTable_TaskList()
    {
        g_TaskList.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_TaskList.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_TaskList.Add(current.Key, (Tab_TaskList)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Exceptions from the loader leave g_EverydayLottery cleared.
    /// </summary>
    public static bool InitTable_EverydayLottery()
    {
        g_EverydayLottery.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_EverydayLottery.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_EverydayLottery.Add(current.Key, (Tab_EverydayLottery)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_LotteryEvent through staging, copying only on success.
    /// </summary>
    public static bool InitTable_LotteryEvent()
    {
        g_LotteryEvent.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_LotteryEvent.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_LotteryEvent.Add(current.Key, (Tab_LotteryEvent)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clearing g_LotteryPackage makes the copy a replacement.
    /// </summary>
    public static bool InitTable_LotteryPackage()
    {
        g_LotteryPackage.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_LotteryPackage.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_LotteryPackage.Add(current.Key, (Tab_LotteryPackage)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: keys 1 and 3 staged with true give g_OnLineReward two rows.
    /// </summary>
    public static bool InitTable_OnLineReward()
    {
        g_OnLineReward.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_OnLineReward.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_OnLineReward.Add(current.Key, (Tab_OnLineReward)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each value is cast to Tab_ToyLotterySetting during the copy.
    /// </summary>
    public static bool InitTable_ToyLotterySetting()
    {
        g_ToyLotterySetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ToyLotterySetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ToyLotterySetting.Add(current.Key, (Tab_ToyLotterySetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A throw from the loader leaves g_ToyRefreshSetting empty.
    /// </summary>
    public static bool InitTable_ToyRefreshSetting()
    {
        g_ToyRefreshSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ToyRefreshSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ToyRefreshSetting.Add(current.Key, (Tab_ToyRefreshSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Staged rows reach g_AwardLvSetting only on a successful load.
    /// </summary>
    public static bool InitTable_AwardLvSetting()
    {
        g_AwardLvSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_AwardLvSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_AwardLvSetting.Add(current.Key, (Tab_AwardLvSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reloads g_Location as a full replacement.
    /// </summary>
    public static bool InitTable_Location()
    {
        g_Location.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Location.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Location.Add(current.Key, (Tab_Location)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: one staged row and true give g_Map one entry.
    /// </summary>
    public static bool InitTable_Map()
    {
        g_Map.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Map.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Map.Add(current.Key, (Tab_Map)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Values must cast to Tab_MapAtlas or the copy throws.
    /// </summary>
    public static bool InitTable_MapAtlas()
    {
        g_MapAtlas.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_MapAtlas.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_MapAtlas.Add(current.Key, (Tab_MapAtlas)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// If the loader throws, g_MapEvent stays cleared.
    /// </summary>
    public static bool InitTable_MapEvent()
    {
        g_MapEvent.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_MapEvent.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_MapEvent.Add(current.Key, (Tab_MapEvent)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_MapInfo through staging and returns the loader's result.
    /// </summary>
    public static bool InitTable_MapInfo()
    {
        g_MapInfo.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_MapInfo.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_MapInfo.Add(current.Key, (Tab_MapInfo)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The Clear keeps a reload of g_MapTemplet from hitting existing keys.
    /// </summary>
    public static bool InitTable_MapTemplet()
    {
        g_MapTemplet.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_MapTemplet.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_MapTemplet.Add(current.Key, (Tab_MapTemplet)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: three staged rows and true give g_NPCForce three entries.
    /// </summary>
    public static bool InitTable_NPCForce()
    {
        g_NPCForce.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_NPCForce.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_NPCForce.Add(current.Key, (Tab_NPCForce)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each copied value must be a Tab_NPCHero or null.
    /// </summary>
    public static bool InitTable_NPCHero()
    {
        g_NPCHero.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_NPCHero.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_NPCHero.Add(current.Key, (Tab_NPCHero)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A loader exception leaves g_CityLvUpMessage empty.
    /// </summary>
    public static bool InitTable_CityLvUpMessage()
    {
        g_CityLvUpMessage.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_CityLvUpMessage.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_CityLvUpMessage.Add(current.Key, (Tab_CityLvUpMessage)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Staged rows for g_PushCampaign are dropped on a false result.
    /// </summary>
    public static bool InitTable_PushCampaign()
    {
        g_PushCampaign.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_PushCampaign.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_PushCampaign.Add(current.Key, (Tab_PushCampaign)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds g_PushReward from scratch on every call.
    /// </summary>
    public static bool InitTable_PushReward()
    {
        g_PushReward.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_PushReward.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_PushReward.Add(current.Key, (Tab_PushReward)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: keys 2 and 4 staged with true give g_ResourcesProduction two rows.
    /// </summary>
    public static bool InitTable_ResourcesProduction()
    {
        g_ResourcesProduction.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ResourcesProduction.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ResourcesProduction.Add(current.Key, (Tab_ResourcesProduction)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The cast to Tab_ResourcesSetting is applied per entry while copying.
    /// </summary>
    public static bool InitTable_ResourcesSetting()
    {
        g_ResourcesSetting.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_ResourcesSetting.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_ResourcesSetting.Add(current.Key, (Tab_ResourcesSetting)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// If Tab_Skill.LoadTable throws, g_Skill stays empty and later getters retry.
    /// </summary>
    public static bool InitTable_Skill()
    {
        g_Skill.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_Skill.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_Skill.Add(current.Key, (Tab_Skill)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads g_SkillLotteryConfig through staging; it is the last table InitTable loads.
    /// </summary>
    public static bool InitTable_SkillLotteryConfig()
    {
        g_SkillLotteryConfig.Clear();
        Dictionary<int, object> dictionary = new Dictionary<int, object>();
        if(Tab_SkillLotteryConfig.LoadTable(dictionary))
        {
            foreach(KeyValuePair<int, object> current in dictionary)
            {
                g_SkillLotteryConfig.Add(current.Key, (Tab_SkillLotteryConfig)current.Value);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads every table declared above, in field order. The &amp;= operator evaluates every call,
    /// so a failed table does not stop the later ones from loading. Example: if only InitTable_Icon
    /// returns false, every other table is still loaded and the result is false, with no indication
    /// of which table failed.
    /// </summary>
    public static bool InitTable()
    {
        // Starts at true so the result is true only when every InitTable_ call succeeds.
        bool flag = true;
        flag &= TableManager.InitTable_RandomName();
        flag &= TableManager.InitTable_ClassTips();
        flag &= TableManager.InitTable_FlagColorSetting();
        flag &= TableManager.InitTable_FlagSetting();
        flag &= TableManager.InitTable_Icon();
        flag &= TableManager.InitTable_Remind();
        flag &= TableManager.InitTable_UIRoot();
        flag &= TableManager.InitTable_AI();
        flag &= TableManager.InitTable_ExtraLv();
        flag &= TableManager.InitTable_MedalPrefab();
        flag &= TableManager.InitTable_BuildingBaseMaterial();
        flag &= TableManager.InitTable_EffectOperater();
        flag &= TableManager.InitTable_EffectSequence();
        flag &= TableManager.InitTable_ItemBook();
        flag &= TableManager.InitTable_BattleSence();
        flag &= TableManager.InitTable_MissionManager();
        flag &= TableManager.InitTable_SLGResouces();
        flag &= TableManager.InitTable_SLGSence();
        flag &= TableManager.InitTable_AchievementMessage();
        flag &= TableManager.InitTable_AIData();
        flag &= TableManager.InitTable_AnimationEffect();
        flag &= TableManager.InitTable_Buffer();
        flag &= TableManager.InitTable_CameraEffect();
        flag &= TableManager.InitTable_DynamicTextEffect();
        flag &= TableManager.InitTable_FunctionResist();
        flag &= TableManager.InitTable_Missile();
        flag &= TableManager.InitTable_PrefabEffectChange();
        flag &= TableManager.InitTable_SkillAction();
        flag &= TableManager.InitTable_SkillBehavior();
        flag &= TableManager.InitTable_SkillBehaviorLvUp();
        flag &= TableManager.InitTable_SkillBehaviorPara();
        flag &= TableManager.InitTable_SkillCommond();
        flag &= TableManager.InitTable_SkillEvent();
        flag &= TableManager.InitTable_SkillShape();
        flag &= TableManager.InitTable_Fog();
        flag &= TableManager.InitTable_FogGroup();
        flag &= TableManager.InitTable_MaterialSet();
        flag &= TableManager.InitTable_SceneEffect();
        flag &= TableManager.InitTable_WeatherDefine();
        flag &= TableManager.InitTable_WeatherGroup();
        flag &= TableManager.InitTable_WeatherSequence();
        flag &= TableManager.InitTable_SensitiveWord();
        flag &= TableManager.InitTable_Languages();
        flag &= TableManager.InitTable_Activity();
        flag &= TableManager.InitTable_Tower();
        flag &= TableManager.InitTable_Arena();
        flag &= TableManager.InitTable_ActorPrefab();
        flag &= TableManager.InitTable_CareerFeature();
        flag &= TableManager.InitTable_DBArmyTroopSave();
        flag &= TableManager.InitTable_EnemyGroup();
        flag &= TableManager.InitTable_GroupPattern();
        flag &= TableManager.InitTable_NpcUnitAttribute();
        flag &= TableManager.InitTable_NpcUnitSetting();
        flag &= TableManager.InitTable_PointTable();
        flag &= TableManager.InitTable_PublicAttribute();
        flag &= TableManager.InitTable_SkillCoefficient();
        flag &= TableManager.InitTable_UnitAttribute();
        flag &= TableManager.InitTable_BossRush();
        flag &= TableManager.InitTable_BattleAttribute();
        flag &= TableManager.InitTable_BuildConsumption();
        flag &= TableManager.InitTable_BuildRelationship();
        flag &= TableManager.InitTable_BuildSkillItemGroup();
        flag &= TableManager.InitTable_BuildingBase();
        flag &= TableManager.InitTable_NodeFunction();
        flag &= TableManager.InitTable_ResourcesRevise();
        flag &= TableManager.InitTable_GameConfig();
        flag &= TableManager.InitTable_NameList();
        flag &= TableManager.InitTable_ResultRatioFromStar();
        flag &= TableManager.InitTable_DropGroup();
        flag &= TableManager.InitTable_DropSetting();
        flag &= TableManager.InitTable_ItemGroup();
        flag &= TableManager.InitTable_EQAdditionalAttrLvUp();
        flag &= TableManager.InitTable_EQAdditionalAttrSetting();
        flag &= TableManager.InitTable_EQAttributeExplain();
        flag &= TableManager.InitTable_EQAttributeRandom();
        flag &= TableManager.InitTable_EQMainAttrLvUp();
        flag &= TableManager.InitTable_EQMainAttrSetting();
        flag &= TableManager.InitTable_EquipmentDecompose();
        flag &= TableManager.InitTable_EquipmentJobSetting();
        flag &= TableManager.InitTable_EquipmentLvCheck();
        flag &= TableManager.InitTable_EquipmentLvUpNeedExp();
        flag &= TableManager.InitTable_EquipmentProvideExp();
        flag &= TableManager.InitTable_JobEquipmentSetting();
        flag &= TableManager.InitTable_PointToLevel();
        flag &= TableManager.InitTable_RandomEquipment();
        flag &= TableManager.InitTable_RefinePrice();
        flag &= TableManager.InitTable_ExtraEnemyBonus();
        flag &= TableManager.InitTable_ExtraEnemyGroup();
        flag &= TableManager.InitTable_ExtraEnemyList();
        flag &= TableManager.InitTable_SenceExtraEnemySetting();
        flag &= TableManager.InitTable_ForceShop();
        flag &= TableManager.InitTable_Goods();
        flag &= TableManager.InitTable_FriendFavor();
        flag &= TableManager.InitTable_GachaLotteryPackageSetting();
        flag &= TableManager.InitTable_GachaLotterySetting();
        flag &= TableManager.InitTable_GachaSetting();
        flag &= TableManager.InitTable_Gift();
        flag &= TableManager.InitTable_GiftPackage();
        flag &= TableManager.InitTable_LoginReward();
        flag &= TableManager.InitTable_DBHeroSave();
        flag &= TableManager.InitTable_HeroAttribute();
        flag &= TableManager.InitTable_JobCoefficient();
        flag &= TableManager.InitTable_HeroLimitPowerCost();
        flag &= TableManager.InitTable_ExchangeRate();
        flag &= TableManager.InitTable_HcExchangeRate();
        flag &= TableManager.InitTable_NewPrivilege();
        flag &= TableManager.InitTable_NewVip();
        flag &= TableManager.InitTable_Privilege();
        flag &= TableManager.InitTable_Shop();
        flag &= TableManager.InitTable_ShopItem();
        flag &= TableManager.InitTable_Vip();
        flag &= TableManager.InitTable_Item();
        flag &= TableManager.InitTable_ReinforcedItem();
        flag &= TableManager.InitTable_ReplaceItemList();
        flag &= TableManager.InitTable_SuiteItem();
        flag &= TableManager.InitTable_Achievements();
        flag &= TableManager.InitTable_LordLvAttribute();
        flag &= TableManager.InitTable_Reputation();
        flag &= TableManager.InitTable_TaskList();
        flag &= TableManager.InitTable_EverydayLottery();
        flag &= TableManager.InitTable_LotteryEvent();
        flag &= TableManager.InitTable_LotteryPackage();
        flag &= TableManager.InitTable_OnLineReward();
        flag &= TableManager.InitTable_ToyLotterySetting();
        flag &= TableManager.InitTable_ToyRefreshSetting();
        flag &= TableManager.InitTable_AwardLvSetting();
        flag &= TableManager.InitTable_Location();
        flag &= TableManager.InitTable_Map();
        flag &= TableManager.InitTable_MapAtlas();
        flag &= TableManager.InitTable_MapEvent();
        flag &= TableManager.InitTable_MapInfo();
        flag &= TableManager.InitTable_MapTemplet();
        flag &= TableManager.InitTable_NPCForce();
        flag &= TableManager.InitTable_NPCHero();
        flag &= TableManager.InitTable_CityLvUpMessage();
        flag &= TableManager.InitTable_PushCampaign();
        flag &= TableManager.InitTable_PushReward();
        flag &= TableManager.InitTable_ResourcesProduction();
        flag &= TableManager.InitTable_ResourcesSetting();
        flag &= TableManager.InitTable_Skill();
        flag &= TableManager.InitTable_SkillLotteryConfig();
        // An exception from any loader ends this method early, leaving the tables after it in
        // whatever state they were in before.
        return flag;
    }

    /// <summary>
    /// Lazy lookup: an empty g_RandomName is taken to mean not loaded, so the first call loads it.
    /// A missing key returns null instead of throwing. Example: with rows 1 and 2 loaded, key 2
    /// returns its row and key 3 returns null.
    /// </summary>
    public static Tab_RandomName GetRandomNameByID(int sKey)
    {
        if(TableManager.g_RandomName.Count == 0)
        {
            // The load's bool result is discarded, so a failed load shows up here only as null
            // results.
            TableManager.InitTable_RandomName();
        }

        if(TableManager.g_RandomName.ContainsKey(sKey))
        {
            return TableManager.g_RandomName[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live static dictionary, not a copy; adding or removing entries through it
    /// changes what every later lookup sees.
    /// </summary>
    public static Dictionary<int, Tab_RandomName> GetRandomName()
    {
        if(TableManager.g_RandomName.Count == 0)
        {
            TableManager.InitTable_RandomName();
        }

        return TableManager.g_RandomName;
    }

    /// <summary>
    /// Does not trigger a load, so it reads 0 until another getter or InitTable has filled
    /// g_RandomName.
    /// </summary>
    public static int GetRandomNameCount()
    {
        return TableManager.g_RandomName.Count;
    }

    /// <summary>
    /// If Tab_ClassTips.LoadTable yields no rows, g_ClassTips stays at Count 0 and every call here
    /// runs the load again.
    /// </summary>
    public static Tab_ClassTips GetClassTipsByID(int sKey)
    {
        if(TableManager.g_ClassTips.Count == 0)
        {
            TableManager.InitTable_ClassTips();
        }

        if(TableManager.g_ClassTips.ContainsKey(sKey))
        {
            return TableManager.g_ClassTips[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// After a load, clearing the returned dictionary makes the next getter reload it, because the
    /// getters treat empty as not loaded.
    /// </summary>
    public static Dictionary<int, Tab_ClassTips> GetClassTips()
    {
        if(TableManager.g_ClassTips.Count == 0)
        {
            TableManager.InitTable_ClassTips();
        }

        return TableManager.g_ClassTips;
    }

    /// <summary>
    /// Reads the size without loading, so it can report 0 while rows sit unread in the source.
    /// </summary>
    public static int GetClassTipsCount()
    {
        return TableManager.g_ClassTips.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer, so an absent sKey returns null and never raises
    /// KeyNotFoundException; no range check is applied, so zero or negative keys are looked up like
    /// any other.
    /// </summary>
    public static Tab_FlagColorSetting GetFlagColorSettingByID(int sKey)
    {
        if(TableManager.g_FlagColorSetting.Count == 0)
        {
            TableManager.InitTable_FlagColorSetting();
        }

        if(TableManager.g_FlagColorSetting.ContainsKey(sKey))
        {
            return TableManager.g_FlagColorSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if empty, then returns the field; after a failed load this is an empty dictionary,
    /// never null.
    /// </summary>
    public static Dictionary<int, Tab_FlagColorSetting> GetFlagColorSetting()
    {
        if(TableManager.g_FlagColorSetting.Count == 0)
        {
            TableManager.InitTable_FlagColorSetting();
        }

        return TableManager.g_FlagColorSetting;
    }

    /// <summary>
    /// Counts rows already in g_FlagColorSetting; call GetFlagColorSetting first if a load must
    /// happen.
    /// </summary>
    public static int GetFlagColorSettingCount()
    {
        return TableManager.g_FlagColorSetting.Count;
    }

    /// <summary>
    /// Loads g_FlagSetting on first use, then returns the row or null. Example: key 12 present
    /// returns its row; key 13 absent returns null.
    /// </summary>
    public static Tab_FlagSetting GetFlagSettingByID(int sKey)
    {
        if(TableManager.g_FlagSetting.Count == 0)
        {
            // A failed load here is not reported, so every lookup afterwards returns null until a
            // load succeeds.
            TableManager.InitTable_FlagSetting();
        }

        if(TableManager.g_FlagSetting.ContainsKey(sKey))
        {
            return TableManager.g_FlagSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The returned object is g_FlagSetting itself; edits through it are shared by every caller.
    /// </summary>
    public static Dictionary<int, Tab_FlagSetting> GetFlagSetting()
    {
        if(TableManager.g_FlagSetting.Count == 0)
        {
            TableManager.InitTable_FlagSetting();
        }

        return TableManager.g_FlagSetting;
    }

    /// <summary>
    /// Reports 0 before any load, because it skips the empty check the other getters make.
    /// </summary>
    public static int GetFlagSettingCount()
    {
        return TableManager.g_FlagSetting.Count;
    }

    /// <summary>
    /// When the icon source has no rows, g_Icon stays empty and each call here repeats the load.
    /// </summary>
    public static Tab_Icon GetIconByID(int sKey)
    {
        if(TableManager.g_Icon.Count == 0)
        {
            TableManager.InitTable_Icon();
        }

        if(TableManager.g_Icon.ContainsKey(sKey))
        {
            return TableManager.g_Icon[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the dictionary returned here causes the next getter call to reload it.
    /// </summary>
    public static Dictionary<int, Tab_Icon> GetIcon()
    {
        if(TableManager.g_Icon.Count == 0)
        {
            TableManager.InitTable_Icon();
        }

        return TableManager.g_Icon;
    }

    /// <summary>
    /// Size of g_Icon as it stands, with no load attempted.
    /// </summary>
    public static int GetIconCount()
    {
        return TableManager.g_Icon.Count;
    }

    /// <summary>
    /// Two lookups, ContainsKey then the indexer; an unknown ID yields null, not an exception.
    /// </summary>
    public static Tab_Remind GetRemindByID(int sKey)
    {
        if(TableManager.g_Remind.Count == 0)
        {
            TableManager.InitTable_Remind();
        }

        if(TableManager.g_Remind.ContainsKey(sKey))
        {
            return TableManager.g_Remind[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if empty and returns g_Remind; after a failed load the caller gets an empty
    /// dictionary.
    /// </summary>
    public static Dictionary<int, Tab_Remind> GetRemind()
    {
        if(TableManager.g_Remind.Count == 0)
        {
            TableManager.InitTable_Remind();
        }

        return TableManager.g_Remind;
    }

    /// <summary>
    /// Does not load, so it returns 0 until g_Remind has been filled.
    /// </summary>
    public static int GetRemindCount()
    {
        return TableManager.g_Remind.Count;
    }

    /// <summary>
    /// Example: with rows 1 and 5 in g_UIRoot, key 5 returns its row and key 2 returns null; an
    /// empty table is loaded before the check.
    /// </summary>
    public static Tab_UIRoot GetUIRootByID(int sKey)
    {
        if(TableManager.g_UIRoot.Count == 0)
        {
            // The bool from the load is ignored, so a failure means null for every key.
            TableManager.InitTable_UIRoot();
        }

        if(TableManager.g_UIRoot.ContainsKey(sKey))
        {
            return TableManager.g_UIRoot[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_UIRoot instance, not a copy.
    /// </summary>
    public static Dictionary<int, Tab_UIRoot> GetUIRoot()
    {
        if(TableManager.g_UIRoot.Count == 0)
        {
            TableManager.InitTable_UIRoot();
        }

        return TableManager.g_UIRoot;
    }

    /// <summary>
    /// Reads the current size with no load.
    /// </summary>
    public static int GetUIRootCount()
    {
        return TableManager.g_UIRoot.Count;
    }

    /// <summary>
    /// Each call on an empty g_AI runs the load again, so a source with zero rows is reloaded on
    /// every lookup.
    /// </summary>
    public static Tab_AI GetAIByID(int sKey)
    {
        if(TableManager.g_AI.Count == 0)
        {
            TableManager.InitTable_AI();
        }

        if(TableManager.g_AI.ContainsKey(sKey))
        {
            return TableManager.g_AI[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary triggers a reload on the next getter call.
    /// </summary>
    public static Dictionary<int, Tab_AI> GetAI()
    {
        if(TableManager.g_AI.Count == 0)
        {
            TableManager.InitTable_AI();
        }

        return TableManager.g_AI;
    }

    /// <summary>
    /// Returns 0 before g_AI is loaded by some other call.
    /// </summary>
    public static int GetAICount()
    {
        return TableManager.g_AI.Count;
    }

    /// <summary>
    /// Guards the indexer with ContainsKey, so a missing ID returns null.
    /// </summary>
    public static Tab_ExtraLv GetExtraLvByID(int sKey)
    {
        if(TableManager.g_ExtraLv.Count == 0)
        {
            TableManager.InitTable_ExtraLv();
        }

        if(TableManager.g_ExtraLv.ContainsKey(sKey))
        {
            return TableManager.g_ExtraLv[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_ExtraLv after loading if needed; an empty dictionary after a failed load, never
    /// null.
    /// </summary>
    public static Dictionary<int, Tab_ExtraLv> GetExtraLv()
    {
        if(TableManager.g_ExtraLv.Count == 0)
        {
            TableManager.InitTable_ExtraLv();
        }

        return TableManager.g_ExtraLv;
    }

    /// <summary>
    /// Size only; no load is attempted.
    /// </summary>
    public static int GetExtraLvCount()
    {
        return TableManager.g_ExtraLv.Count;
    }

    /// <summary>
    /// Example: key 1 present in g_MedalPrefab returns its row; key 99 absent returns null.
    /// </summary>
    public static Tab_MedalPrefab GetMedalPrefabByID(int sKey)
    {
        if(TableManager.g_MedalPrefab.Count == 0)
        {
            // The load result is discarded, so failure shows only as null returns.
            TableManager.InitTable_MedalPrefab();
        }

        if(TableManager.g_MedalPrefab.ContainsKey(sKey))
        {
            return TableManager.g_MedalPrefab[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The returned dictionary is the live g_MedalPrefab; changes made through it persist.
    /// </summary>
    public static Dictionary<int, Tab_MedalPrefab> GetMedalPrefab()
    {
        if(TableManager.g_MedalPrefab.Count == 0)
        {
            TableManager.InitTable_MedalPrefab();
        }

        return TableManager.g_MedalPrefab;
    }

    /// <summary>
    /// Counts g_MedalPrefab without loading it.
    /// </summary>
    public static int GetMedalPrefabCount()
    {
        return TableManager.g_MedalPrefab.Count;
    }

    /// <summary>
    /// A source with no rows keeps g_BuildingBaseMaterial empty, so this reloads on every call.
    /// </summary>
    public static Tab_BuildingBaseMaterial GetBuildingBaseMaterialByID(int sKey)
    {
        if(TableManager.g_BuildingBaseMaterial.Count == 0)
        {
            TableManager.InitTable_BuildingBaseMaterial();
        }

        if(TableManager.g_BuildingBaseMaterial.ContainsKey(sKey))
        {
            return TableManager.g_BuildingBaseMaterial[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary forces a reload on the next getter call.
    /// </summary>
    public static Dictionary<int, Tab_BuildingBaseMaterial> GetBuildingBaseMaterial()
    {
        if(TableManager.g_BuildingBaseMaterial.Count == 0)
        {
            TableManager.InitTable_BuildingBaseMaterial();
        }

        return TableManager.g_BuildingBaseMaterial;
    }

    /// <summary>
    /// Returns 0 until g_BuildingBaseMaterial has been filled elsewhere.
    /// </summary>
    public static int GetBuildingBaseMaterialCount()
    {
        return TableManager.g_BuildingBaseMaterial.Count;
    }

    /// <summary>
    /// ContainsKey then index; an absent key yields null, not KeyNotFoundException.
    /// </summary>
    public static Tab_EffectOperater GetEffectOperaterByID(int sKey)
    {
        if(TableManager.g_EffectOperater.Count == 0)
        {
            TableManager.InitTable_EffectOperater();
        }

        if(TableManager.g_EffectOperater.ContainsKey(sKey))
        {
            return TableManager.g_EffectOperater[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if empty and returns g_EffectOperater, which may still be empty after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_EffectOperater> GetEffectOperater()
    {
        if(TableManager.g_EffectOperater.Count == 0)
        {
            TableManager.InitTable_EffectOperater();
        }

        return TableManager.g_EffectOperater;
    }

    /// <summary>
    /// Size without a load.
    /// </summary>
    public static int GetEffectOperaterCount()
    {
        return TableManager.g_EffectOperater.Count;
    }

    /// <summary>
    /// Example: rows 100 and 200 loaded; key 200 returns its row, key 150 returns null.
    /// </summary>
    public static Tab_EffectSequence GetEffectSequenceByID(int sKey)
    {
        if(TableManager.g_EffectSequence.Count == 0)
        {
            // Failure inside the load goes unreported, leaving only null results.
            TableManager.InitTable_EffectSequence();
        }

        if(TableManager.g_EffectSequence.ContainsKey(sKey))
        {
            return TableManager.g_EffectSequence[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared dictionary, not a copy.
    /// </summary>
    public static Dictionary<int, Tab_EffectSequence> GetEffectSequence()
    {
        if(TableManager.g_EffectSequence.Count == 0)
        {
            TableManager.InitTable_EffectSequence();
        }

        return TableManager.g_EffectSequence;
    }

    /// <summary>
    /// Returns 0 before g_EffectSequence is loaded.
    /// </summary>
    public static int GetEffectSequenceCount()
    {
        return TableManager.g_EffectSequence.Count;
    }

    /// <summary>
    /// An empty g_ItemBook triggers a load on each call, including when the source has no rows.
    /// </summary>
    public static Tab_ItemBook GetItemBookByID(int sKey)
    {
        if(TableManager.g_ItemBook.Count == 0)
        {
            TableManager.InitTable_ItemBook();
        }

        if(TableManager.g_ItemBook.ContainsKey(sKey))
        {
            return TableManager.g_ItemBook[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing what this returns makes the next getter reload g_ItemBook.
    /// </summary>
    public static Dictionary<int, Tab_ItemBook> GetItemBook()
    {
        if(TableManager.g_ItemBook.Count == 0)
        {
            TableManager.InitTable_ItemBook();
        }

        return TableManager.g_ItemBook;
    }

    /// <summary>
    /// Counts rows already present; no load.
    /// </summary>
    public static int GetItemBookCount()
    {
        return TableManager.g_ItemBook.Count;
    }

    /// <summary>
    /// Two-step lookup; a missing scene ID gives null.
    /// </summary>
    public static Tab_BattleSence GetBattleSenceByID(int sKey)
    {
        if(TableManager.g_BattleSence.Count == 0)
        {
            TableManager.InitTable_BattleSence();
        }

        if(TableManager.g_BattleSence.ContainsKey(sKey))
        {
            return TableManager.g_BattleSence[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_BattleSence after loading if empty; never null itself.
    /// </summary>
    public static Dictionary<int, Tab_BattleSence> GetBattleSence()
    {
        if(TableManager.g_BattleSence.Count == 0)
        {
            TableManager.InitTable_BattleSence();
        }

        return TableManager.g_BattleSence;
    }

    /// <summary>
    /// Size of g_BattleSence as it stands.
    /// </summary>
    public static int GetBattleSenceCount()
    {
        return TableManager.g_BattleSence.Count;
    }

    /// <summary>
    /// Example: key 3 present returns its row, key 4 absent returns null; the table loads first if
    /// empty.
    /// </summary>
    public static Tab_MissionManager GetMissionManagerByID(int sKey)
    {
        if(TableManager.g_MissionManager.Count == 0)
        {
            // The load's success flag is ignored here.
            TableManager.InitTable_MissionManager();
        }

        if(TableManager.g_MissionManager.ContainsKey(sKey))
        {
            return TableManager.g_MissionManager[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Hands out the live g_MissionManager.
    /// </summary>
    public static Dictionary<int, Tab_MissionManager> GetMissionManager()
    {
        if(TableManager.g_MissionManager.Count == 0)
        {
            TableManager.InitTable_MissionManager();
        }

        return TableManager.g_MissionManager;
    }

    /// <summary>
    /// Returns 0 until something has loaded g_MissionManager.
    /// </summary>
    public static int GetMissionManagerCount()
    {
        return TableManager.g_MissionManager.Count;
    }

    /// <summary>
    /// A zero-row source makes every call here attempt the load again.
    /// </summary>
    public static Tab_SLGResouces GetSLGResoucesByID(int sKey)
    {
        if(TableManager.g_SLGResouces.Count == 0)
        {
            TableManager.InitTable_SLGResouces();
        }

        if(TableManager.g_SLGResouces.ContainsKey(sKey))
        {
            return TableManager.g_SLGResouces[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload on the next access.
    /// </summary>
    public static Dictionary<int, Tab_SLGResouces> GetSLGResouces()
    {
        if(TableManager.g_SLGResouces.Count == 0)
        {
            TableManager.InitTable_SLGResouces();
        }

        return TableManager.g_SLGResouces;
    }

    /// <summary>
    /// No lazy load on this path.
    /// </summary>
    public static int GetSLGResoucesCount()
    {
        return TableManager.g_SLGResouces.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer, so unknown keys return null.
    /// </summary>
    public static Tab_SLGSence GetSLGSenceByID(int sKey)
    {
        if(TableManager.g_SLGSence.Count == 0)
        {
            TableManager.InitTable_SLGSence();
        }

        if(TableManager.g_SLGSence.ContainsKey(sKey))
        {
            return TableManager.g_SLGSence[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if empty and returns g_SLGSence, possibly empty after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_SLGSence> GetSLGSence()
    {
        if(TableManager.g_SLGSence.Count == 0)
        {
            TableManager.InitTable_SLGSence();
        }

        return TableManager.g_SLGSence;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetSLGSenceCount()
    {
        return TableManager.g_SLGSence.Count;
    }

    /// <summary>
    /// Example: with keys 1..10 loaded, key 10 returns a row and key 11 returns null.
    /// </summary>
    public static Tab_AchievementMessage GetAchievementMessageByID(int sKey)
    {
        if(TableManager.g_AchievementMessage.Count == 0)
        {
            // A failed load is not reported; lookups then return null.
            TableManager.InitTable_AchievementMessage();
        }

        if(TableManager.g_AchievementMessage.ContainsKey(sKey))
        {
            return TableManager.g_AchievementMessage[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The result is the live dictionary shared by all callers.
    /// </summary>
    public static Dictionary<int, Tab_AchievementMessage> GetAchievementMessage()
    {
        if(TableManager.g_AchievementMessage.Count == 0)
        {
            TableManager.InitTable_AchievementMessage();
        }

        return TableManager.g_AchievementMessage;
    }

    /// <summary>
    /// Returns 0 before g_AchievementMessage is loaded.
    /// </summary>
    public static int GetAchievementMessageCount()
    {
        return TableManager.g_AchievementMessage.Count;
    }

    /// <summary>
    /// If the source yields nothing, g_AIData stays empty and each call reloads it.
    /// </summary>
    public static Tab_AIData GetAIDataByID(int sKey)
    {
        if(TableManager.g_AIData.Count == 0)
        {
            TableManager.InitTable_AIData();
        }

        if(TableManager.g_AIData.ContainsKey(sKey))
        {
            return TableManager.g_AIData[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload next time.
    /// </summary>
    public static Dictionary<int, Tab_AIData> GetAIData()
    {
        if(TableManager.g_AIData.Count == 0)
        {
            TableManager.InitTable_AIData();
        }

        return TableManager.g_AIData;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetAIDataCount()
    {
        return TableManager.g_AIData.Count;
    }

    /// <summary>
    /// Two lookups; an absent key returns null instead of throwing.
    /// </summary>
    public static Tab_AnimationEffect GetAnimationEffectByID(int sKey)
    {
        if(TableManager.g_AnimationEffect.Count == 0)
        {
            TableManager.InitTable_AnimationEffect();
        }

        if(TableManager.g_AnimationEffect.ContainsKey(sKey))
        {
            return TableManager.g_AnimationEffect[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_AnimationEffect after any needed load; never null.
    /// </summary>
    public static Dictionary<int, Tab_AnimationEffect> GetAnimationEffect()
    {
        if(TableManager.g_AnimationEffect.Count == 0)
        {
            TableManager.InitTable_AnimationEffect();
        }

        return TableManager.g_AnimationEffect;
    }

    /// <summary>
    /// Current size only.
    /// </summary>
    public static int GetAnimationEffectCount()
    {
        return TableManager.g_AnimationEffect.Count;
    }

    /// <summary>
    /// Example: row 7 loaded, key 7 returns it, key 8 returns null.
    /// </summary>
    public static Tab_Buffer GetBufferByID(int sKey)
    {
        if(TableManager.g_Buffer.Count == 0)
        {
            // The bool result of the load is dropped.
            TableManager.InitTable_Buffer();
        }

        if(TableManager.g_Buffer.ContainsKey(sKey))
        {
            return TableManager.g_Buffer[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_Buffer, not a copy.
    /// </summary>
    public static Dictionary<int, Tab_Buffer> GetBuffer()
    {
        if(TableManager.g_Buffer.Count == 0)
        {
            TableManager.InitTable_Buffer();
        }

        return TableManager.g_Buffer;
    }

    /// <summary>
    /// Returns 0 until g_Buffer is filled.
    /// </summary>
    public static int GetBufferCount()
    {
        return TableManager.g_Buffer.Count;
    }

    /// <summary>
    /// An empty g_CameraEffect is reloaded on each call.
    /// </summary>
    public static Tab_CameraEffect GetCameraEffectByID(int sKey)
    {
        if(TableManager.g_CameraEffect.Count == 0)
        {
            TableManager.InitTable_CameraEffect();
        }

        if(TableManager.g_CameraEffect.ContainsKey(sKey))
        {
            return TableManager.g_CameraEffect[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary makes the next getter reload it.
    /// </summary>
    public static Dictionary<int, Tab_CameraEffect> GetCameraEffect()
    {
        if(TableManager.g_CameraEffect.Count == 0)
        {
            TableManager.InitTable_CameraEffect();
        }

        return TableManager.g_CameraEffect;
    }

    /// <summary>
    /// No load is made here.
    /// </summary>
    public static int GetCameraEffectCount()
    {
        return TableManager.g_CameraEffect.Count;
    }

    /// <summary>
    /// ContainsKey before indexing; missing IDs give null.
    /// </summary>
    public static Tab_DynamicTextEffect GetDynamicTextEffectByID(int sKey)
    {
        if(TableManager.g_DynamicTextEffect.Count == 0)
        {
            TableManager.InitTable_DynamicTextEffect();
        }

        if(TableManager.g_DynamicTextEffect.ContainsKey(sKey))
        {
            return TableManager.g_DynamicTextEffect[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if empty; the result may be empty after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_DynamicTextEffect> GetDynamicTextEffect()
    {
        if(TableManager.g_DynamicTextEffect.Count == 0)
        {
            TableManager.InitTable_DynamicTextEffect();
        }

        return TableManager.g_DynamicTextEffect;
    }

    /// <summary>
    /// Size of g_DynamicTextEffect as it stands.
    /// </summary>
    public static int GetDynamicTextEffectCount()
    {
        return TableManager.g_DynamicTextEffect.Count;
    }

    /// <summary>
    /// Example: keys 1 and 2 loaded; key 2 returns a row, key 0 returns null.
    /// </summary>
    public static Tab_FunctionResist GetFunctionResistByID(int sKey)
    {
        if(TableManager.g_FunctionResist.Count == 0)
        {
            // Load failure is silent here.
            TableManager.InitTable_FunctionResist();
        }

        if(TableManager.g_FunctionResist.ContainsKey(sKey))
        {
            return TableManager.g_FunctionResist[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live g_FunctionResist.
    /// </summary>
    public static Dictionary<int, Tab_FunctionResist> GetFunctionResist()
    {
        if(TableManager.g_FunctionResist.Count == 0)
        {
            TableManager.InitTable_FunctionResist();
        }

        return TableManager.g_FunctionResist;
    }

    /// <summary>
    /// Returns 0 before any load.
    /// </summary>
    public static int GetFunctionResistCount()
    {
        return TableManager.g_FunctionResist.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_Missile empty, so this loads again on every call.
    /// </summary>
    public static Tab_Missile GetMissileByID(int sKey)
    {
        if(TableManager.g_Missile.Count == 0)
        {
            TableManager.InitTable_Missile();
        }

        if(TableManager.g_Missile.ContainsKey(sKey))
        {
            return TableManager.g_Missile[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying what this returns forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_Missile> GetMissile()
    {
        if(TableManager.g_Missile.Count == 0)
        {
            TableManager.InitTable_Missile();
        }

        return TableManager.g_Missile;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetMissileCount()
    {
        return TableManager.g_Missile.Count;
    }

    /// <summary>
    /// Null for unknown keys, via the ContainsKey check.
    /// </summary>
    public static Tab_PrefabEffectChange GetPrefabEffectChangeByID(int sKey)
    {
        if(TableManager.g_PrefabEffectChange.Count == 0)
        {
            TableManager.InitTable_PrefabEffectChange();
        }

        if(TableManager.g_PrefabEffectChange.ContainsKey(sKey))
        {
            return TableManager.g_PrefabEffectChange[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_PrefabEffectChange, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_PrefabEffectChange> GetPrefabEffectChange()
    {
        if(TableManager.g_PrefabEffectChange.Count == 0)
        {
            TableManager.InitTable_PrefabEffectChange();
        }

        return TableManager.g_PrefabEffectChange;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetPrefabEffectChangeCount()
    {
        return TableManager.g_PrefabEffectChange.Count;
    }

    /// <summary>
    /// Example: with keys 20 and 21 present, key 21 returns its row and key 22 returns null.
    /// </summary>
    public static Tab_SkillAction GetSkillActionByID(int sKey)
    {
        if(TableManager.g_SkillAction.Count == 0)
        {
            // The load's result is not checked.
            TableManager.InitTable_SkillAction();
        }

        if(TableManager.g_SkillAction.ContainsKey(sKey))
        {
            return TableManager.g_SkillAction[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The shared g_SkillAction instance is returned.
    /// </summary>
    public static Dictionary<int, Tab_SkillAction> GetSkillAction()
    {
        if(TableManager.g_SkillAction.Count == 0)
        {
            TableManager.InitTable_SkillAction();
        }

        return TableManager.g_SkillAction;
    }

    /// <summary>
    /// Reads 0 until g_SkillAction is loaded.
    /// </summary>
    public static int GetSkillActionCount()
    {
        return TableManager.g_SkillAction.Count;
    }

    /// <summary>
    /// Each call on an empty g_SkillBehavior repeats the load.
    /// </summary>
    public static Tab_SkillBehavior GetSkillBehaviorByID(int sKey)
    {
        if(TableManager.g_SkillBehavior.Count == 0)
        {
            TableManager.InitTable_SkillBehavior();
        }

        if(TableManager.g_SkillBehavior.ContainsKey(sKey))
        {
            return TableManager.g_SkillBehavior[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary leads to a reload on the next call.
    /// </summary>
    public static Dictionary<int, Tab_SkillBehavior> GetSkillBehavior()
    {
        if(TableManager.g_SkillBehavior.Count == 0)
        {
            TableManager.InitTable_SkillBehavior();
        }

        return TableManager.g_SkillBehavior;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetSkillBehaviorCount()
    {
        return TableManager.g_SkillBehavior.Count;
    }

    /// <summary>
    /// Two lookups; an absent key returns null.
    /// </summary>
    public static Tab_SkillBehaviorLvUp GetSkillBehaviorLvUpByID(int sKey)
    {
        if(TableManager.g_SkillBehaviorLvUp.Count == 0)
        {
            TableManager.InitTable_SkillBehaviorLvUp();
        }

        if(TableManager.g_SkillBehaviorLvUp.ContainsKey(sKey))
        {
            return TableManager.g_SkillBehaviorLvUp[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed, then returns g_SkillBehaviorLvUp; never null.
    /// </summary>
    public static Dictionary<int, Tab_SkillBehaviorLvUp> GetSkillBehaviorLvUp()
    {
        if(TableManager.g_SkillBehaviorLvUp.Count == 0)
        {
            TableManager.InitTable_SkillBehaviorLvUp();
        }

        return TableManager.g_SkillBehaviorLvUp;
    }

    /// <summary>
    /// Current size of g_SkillBehaviorLvUp.
    /// </summary>
    public static int GetSkillBehaviorLvUpCount()
    {
        return TableManager.g_SkillBehaviorLvUp.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key -1 is looked up like any other key and returns
    /// null.
    /// </summary>
    public static Tab_SkillBehaviorPara GetSkillBehaviorParaByID(int sKey)
    {
        if(TableManager.g_SkillBehaviorPara.Count == 0)
        {
            // A failed load is silent; results become null.
            TableManager.InitTable_SkillBehaviorPara();
        }

        if(TableManager.g_SkillBehaviorPara.ContainsKey(sKey))
        {
            return TableManager.g_SkillBehaviorPara[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public static Dictionary<int, Tab_SkillBehaviorPara> GetSkillBehaviorPara()
    {
        if(TableManager.g_SkillBehaviorPara.Count == 0)
        {
            TableManager.InitTable_SkillBehaviorPara();
        }

        return TableManager.g_SkillBehaviorPara;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetSkillBehaviorParaCount()
    {
        return TableManager.g_SkillBehaviorPara.Count;
    }

    /// <summary>
    /// A source with no rows makes every lookup here retry the load.
    /// </summary>
    public static Tab_SkillCommond GetSkillCommondByID(int sKey)
    {
        if(TableManager.g_SkillCommond.Count == 0)
        {
            TableManager.InitTable_SkillCommond();
        }

        if(TableManager.g_SkillCommond.ContainsKey(sKey))
        {
            return TableManager.g_SkillCommond[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_SkillCommond> GetSkillCommond()
    {
        if(TableManager.g_SkillCommond.Count == 0)
        {
            TableManager.InitTable_SkillCommond();
        }

        return TableManager.g_SkillCommond;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetSkillCommondCount()
    {
        return TableManager.g_SkillCommond.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer, so a missing event ID gives null.
    /// </summary>
    public static Tab_SkillEvent GetSkillEventByID(int sKey)
    {
        if(TableManager.g_SkillEvent.Count == 0)
        {
            TableManager.InitTable_SkillEvent();
        }

        if(TableManager.g_SkillEvent.ContainsKey(sKey))
        {
            return TableManager.g_SkillEvent[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_SkillEvent after loading if empty; may be empty.
    /// </summary>
    public static Dictionary<int, Tab_SkillEvent> GetSkillEvent()
    {
        if(TableManager.g_SkillEvent.Count == 0)
        {
            TableManager.InitTable_SkillEvent();
        }

        return TableManager.g_SkillEvent;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetSkillEventCount()
    {
        return TableManager.g_SkillEvent.Count;
    }

    /// <summary>
    /// Example: rows 5 and 6 loaded; key 6 returns a row, key 7 returns null.
    /// </summary>
    public static Tab_SkillShape GetSkillShapeByID(int sKey)
    {
        if(TableManager.g_SkillShape.Count == 0)
        {
            // The load's bool is ignored.
            TableManager.InitTable_SkillShape();
        }

        if(TableManager.g_SkillShape.ContainsKey(sKey))
        {
            return TableManager.g_SkillShape[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_SkillShape.
    /// </summary>
    public static Dictionary<int, Tab_SkillShape> GetSkillShape()
    {
        if(TableManager.g_SkillShape.Count == 0)
        {
            TableManager.InitTable_SkillShape();
        }

        return TableManager.g_SkillShape;
    }

    /// <summary>
    /// Returns 0 until g_SkillShape is filled.
    /// </summary>
    public static int GetSkillShapeCount()
    {
        return TableManager.g_SkillShape.Count;
    }

    /// <summary>
    /// An empty g_Fog is reloaded on every call.
    /// </summary>
    public static Tab_Fog GetFogByID(int sKey)
    {
        if(TableManager.g_Fog.Count == 0)
        {
            TableManager.InitTable_Fog();
        }

        if(TableManager.g_Fog.ContainsKey(sKey))
        {
            return TableManager.g_Fog[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary forces a reload later.
    /// </summary>
    public static Dictionary<int, Tab_Fog> GetFog()
    {
        if(TableManager.g_Fog.Count == 0)
        {
            TableManager.InitTable_Fog();
        }

        return TableManager.g_Fog;
    }

    /// <summary>
    /// No load on this path.
    /// </summary>
    public static int GetFogCount()
    {
        return TableManager.g_Fog.Count;
    }

    /// <summary>
    /// Two-step lookup; unknown keys yield null.
    /// </summary>
    public static Tab_FogGroup GetFogGroupByID(int sKey)
    {
        if(TableManager.g_FogGroup.Count == 0)
        {
            TableManager.InitTable_FogGroup();
        }

        if(TableManager.g_FogGroup.ContainsKey(sKey))
        {
            return TableManager.g_FogGroup[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_FogGroup, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_FogGroup> GetFogGroup()
    {
        if(TableManager.g_FogGroup.Count == 0)
        {
            TableManager.InitTable_FogGroup();
        }

        return TableManager.g_FogGroup;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetFogGroupCount()
    {
        return TableManager.g_FogGroup.Count;
    }

    /// <summary>
    /// Example: key 2 present returns its row, key 3 absent returns null.
    /// </summary>
    public static Tab_MaterialSet GetMaterialSetByID(int sKey)
    {
        if(TableManager.g_MaterialSet.Count == 0)
        {
            // Load failure goes unreported.
            TableManager.InitTable_MaterialSet();
        }

        if(TableManager.g_MaterialSet.ContainsKey(sKey))
        {
            return TableManager.g_MaterialSet[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The returned dictionary is the live g_MaterialSet.
    /// </summary>
    public static Dictionary<int, Tab_MaterialSet> GetMaterialSet()
    {
        if(TableManager.g_MaterialSet.Count == 0)
        {
            TableManager.InitTable_MaterialSet();
        }

        return TableManager.g_MaterialSet;
    }

    /// <summary>
    /// Returns 0 before any load.
    /// </summary>
    public static int GetMaterialSetCount()
    {
        return TableManager.g_MaterialSet.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_SceneEffect empty and reloading.
    /// </summary>
    public static Tab_SceneEffect GetSceneEffectByID(int sKey)
    {
        if(TableManager.g_SceneEffect.Count == 0)
        {
            TableManager.InitTable_SceneEffect();
        }

        if(TableManager.g_SceneEffect.ContainsKey(sKey))
        {
            return TableManager.g_SceneEffect[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes the next getter to reload.
    /// </summary>
    public static Dictionary<int, Tab_SceneEffect> GetSceneEffect()
    {
        if(TableManager.g_SceneEffect.Count == 0)
        {
            TableManager.InitTable_SceneEffect();
        }

        return TableManager.g_SceneEffect;
    }

    /// <summary>
    /// Size without a load.
    /// </summary>
    public static int GetSceneEffectCount()
    {
        return TableManager.g_SceneEffect.Count;
    }

    /// <summary>
    /// ContainsKey first; an absent key gives null, not an exception.
    /// </summary>
    public static Tab_WeatherDefine GetWeatherDefineByID(int sKey)
    {
        if(TableManager.g_WeatherDefine.Count == 0)
        {
            TableManager.InitTable_WeatherDefine();
        }

        if(TableManager.g_WeatherDefine.ContainsKey(sKey))
        {
            return TableManager.g_WeatherDefine[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed and returns g_WeatherDefine; never null.
    /// </summary>
    public static Dictionary<int, Tab_WeatherDefine> GetWeatherDefine()
    {
        if(TableManager.g_WeatherDefine.Count == 0)
        {
            TableManager.InitTable_WeatherDefine();
        }

        return TableManager.g_WeatherDefine;
    }

    /// <summary>
    /// Reads the current size only.
    /// </summary>
    public static int GetWeatherDefineCount()
    {
        return TableManager.g_WeatherDefine.Count;
    }

    /// <summary>
    /// Example: keys 1..3 loaded; key 3 returns a row, key 4 returns null.
    /// </summary>
    public static Tab_WeatherGroup GetWeatherGroupByID(int sKey)
    {
        if(TableManager.g_WeatherGroup.Count == 0)
        {
            // The result of the load is discarded.
            TableManager.InitTable_WeatherGroup();
        }

        if(TableManager.g_WeatherGroup.ContainsKey(sKey))
        {
            return TableManager.g_WeatherGroup[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_WeatherGroup.
    /// </summary>
    public static Dictionary<int, Tab_WeatherGroup> GetWeatherGroup()
    {
        if(TableManager.g_WeatherGroup.Count == 0)
        {
            TableManager.InitTable_WeatherGroup();
        }

        return TableManager.g_WeatherGroup;
    }

    /// <summary>
    /// Returns 0 until g_WeatherGroup is loaded.
    /// </summary>
    public static int GetWeatherGroupCount()
    {
        return TableManager.g_WeatherGroup.Count;
    }

    /// <summary>
    /// An empty g_WeatherSequence causes a load on each call.
    /// </summary>
    public static Tab_WeatherSequence GetWeatherSequenceByID(int sKey)
    {
        if(TableManager.g_WeatherSequence.Count == 0)
        {
            TableManager.InitTable_WeatherSequence();
        }

        if(TableManager.g_WeatherSequence.ContainsKey(sKey))
        {
            return TableManager.g_WeatherSequence[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_WeatherSequence> GetWeatherSequence()
    {
        if(TableManager.g_WeatherSequence.Count == 0)
        {
            TableManager.InitTable_WeatherSequence();
        }

        return TableManager.g_WeatherSequence;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetWeatherSequenceCount()
    {
        return TableManager.g_WeatherSequence.Count;
    }

    /// <summary>
    /// Two lookups; missing keys return null.
    /// </summary>
    public static Tab_SensitiveWord GetSensitiveWordByID(int sKey)
    {
        if(TableManager.g_SensitiveWord.Count == 0)
        {
            TableManager.InitTable_SensitiveWord();
        }

        if(TableManager.g_SensitiveWord.ContainsKey(sKey))
        {
            return TableManager.g_SensitiveWord[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_SensitiveWord, possibly empty after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_SensitiveWord> GetSensitiveWord()
    {
        if(TableManager.g_SensitiveWord.Count == 0)
        {
            TableManager.InitTable_SensitiveWord();
        }

        return TableManager.g_SensitiveWord;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetSensitiveWordCount()
    {
        return TableManager.g_SensitiveWord.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row, key 2 absent returns null.
    /// </summary>
    public static Tab_Languages GetLanguagesByID(int sKey)
    {
        if(TableManager.g_Languages.Count == 0)
        {
            // Load failure is not surfaced here.
            TableManager.InitTable_Languages();
        }

        if(TableManager.g_Languages.ContainsKey(sKey))
        {
            return TableManager.g_Languages[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_Languages is returned, not a copy.
    /// </summary>
    public static Dictionary<int, Tab_Languages> GetLanguages()
    {
        if(TableManager.g_Languages.Count == 0)
        {
            TableManager.InitTable_Languages();
        }

        return TableManager.g_Languages;
    }

    /// <summary>
    /// Returns 0 before g_Languages is loaded.
    /// </summary>
    public static int GetLanguagesCount()
    {
        return TableManager.g_Languages.Count;
    }

    /// <summary>
    /// A zero-row source makes each call here reload g_Activity.
    /// </summary>
    public static Tab_Activity GetActivityByID(int sKey)
    {
        if(TableManager.g_Activity.Count == 0)
        {
            TableManager.InitTable_Activity();
        }

        if(TableManager.g_Activity.ContainsKey(sKey))
        {
            return TableManager.g_Activity[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload on the next call.
    /// </summary>
    public static Dictionary<int, Tab_Activity> GetActivity()
    {
        if(TableManager.g_Activity.Count == 0)
        {
            TableManager.InitTable_Activity();
        }

        return TableManager.g_Activity;
    }

    /// <summary>
    /// No load is attempted.
    /// </summary>
    public static int GetActivityCount()
    {
        return TableManager.g_Activity.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer; an unknown key returns null.
    /// </summary>
    public static Tab_Tower GetTowerByID(int sKey)
    {
        if(TableManager.g_Tower.Count == 0)
        {
            TableManager.InitTable_Tower();
        }

        if(TableManager.g_Tower.ContainsKey(sKey))
        {
            return TableManager.g_Tower[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_Tower after loading if empty; never null.
    /// </summary>
    public static Dictionary<int, Tab_Tower> GetTower()
    {
        if(TableManager.g_Tower.Count == 0)
        {
            TableManager.InitTable_Tower();
        }

        return TableManager.g_Tower;
    }

    /// <summary>
    /// Current size of g_Tower.
    /// </summary>
    public static int GetTowerCount()
    {
        return TableManager.g_Tower.Count;
    }

    /// <summary>
    /// Example: rows 1 and 2 loaded; key 1 returns a row, key 9 returns null.
    /// </summary>
    public static Tab_Arena GetArenaByID(int sKey)
    {
        if(TableManager.g_Arena.Count == 0)
        {
            // The load's bool is not checked.
            TableManager.InitTable_Arena();
        }

        if(TableManager.g_Arena.ContainsKey(sKey))
        {
            return TableManager.g_Arena[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_Arena.
    /// </summary>
    public static Dictionary<int, Tab_Arena> GetArena()
    {
        if(TableManager.g_Arena.Count == 0)
        {
            TableManager.InitTable_Arena();
        }

        return TableManager.g_Arena;
    }

    /// <summary>
    /// Returns 0 until g_Arena is filled.
    /// </summary>
    public static int GetArenaCount()
    {
        return TableManager.g_Arena.Count;
    }

    /// <summary>
    /// An empty g_ActorPrefab is reloaded on every call.
    /// </summary>
    public static Tab_ActorPrefab GetActorPrefabByID(int sKey)
    {
        if(TableManager.g_ActorPrefab.Count == 0)
        {
            TableManager.InitTable_ActorPrefab();
        }

        if(TableManager.g_ActorPrefab.ContainsKey(sKey))
        {
            return TableManager.g_ActorPrefab[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_ActorPrefab> GetActorPrefab()
    {
        if(TableManager.g_ActorPrefab.Count == 0)
        {
            TableManager.InitTable_ActorPrefab();
        }

        return TableManager.g_ActorPrefab;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetActorPrefabCount()
    {
        return TableManager.g_ActorPrefab.Count;
    }

    /// <summary>
    /// Two lookups; an absent key gives null.
    /// </summary>
    public static Tab_CareerFeature GetCareerFeatureByID(int sKey)
    {
        if(TableManager.g_CareerFeature.Count == 0)
        {
            TableManager.InitTable_CareerFeature();
        }

        if(TableManager.g_CareerFeature.ContainsKey(sKey))
        {
            return TableManager.g_CareerFeature[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed; the result may be empty.
    /// </summary>
    public static Dictionary<int, Tab_CareerFeature> GetCareerFeature()
    {
        if(TableManager.g_CareerFeature.Count == 0)
        {
            TableManager.InitTable_CareerFeature();
        }

        return TableManager.g_CareerFeature;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetCareerFeatureCount()
    {
        return TableManager.g_CareerFeature.Count;
    }

    /// <summary>
    /// Example: key 10 present returns its row; key 11 absent returns null.
    /// </summary>
    public static Tab_DBArmyTroopSave GetDBArmyTroopSaveByID(int sKey)
    {
        if(TableManager.g_DBArmyTroopSave.Count == 0)
        {
            // A failed load leaves every lookup returning null.
            TableManager.InitTable_DBArmyTroopSave();
        }

        if(TableManager.g_DBArmyTroopSave.ContainsKey(sKey))
        {
            return TableManager.g_DBArmyTroopSave[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_DBArmyTroopSave is returned.
    /// </summary>
    public static Dictionary<int, Tab_DBArmyTroopSave> GetDBArmyTroopSave()
    {
        if(TableManager.g_DBArmyTroopSave.Count == 0)
        {
            TableManager.InitTable_DBArmyTroopSave();
        }

        return TableManager.g_DBArmyTroopSave;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetDBArmyTroopSaveCount()
    {
        return TableManager.g_DBArmyTroopSave.Count;
    }

    /// <summary>
    /// A source with no rows makes this reload g_EnemyGroup on each call.
    /// </summary>
    public static Tab_EnemyGroup GetEnemyGroupByID(int sKey)
    {
        if(TableManager.g_EnemyGroup.Count == 0)
        {
            TableManager.InitTable_EnemyGroup();
        }

        if(TableManager.g_EnemyGroup.ContainsKey(sKey))
        {
            return TableManager.g_EnemyGroup[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_EnemyGroup> GetEnemyGroup()
    {
        if(TableManager.g_EnemyGroup.Count == 0)
        {
            TableManager.InitTable_EnemyGroup();
        }

        return TableManager.g_EnemyGroup;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetEnemyGroupCount()
    {
        return TableManager.g_EnemyGroup.Count;
    }

    /// <summary>
    /// ContainsKey first, so an unknown key returns null.
    /// </summary>
    public static Tab_GroupPattern GetGroupPatternByID(int sKey)
    {
        if(TableManager.g_GroupPattern.Count == 0)
        {
            TableManager.InitTable_GroupPattern();
        }

        if(TableManager.g_GroupPattern.ContainsKey(sKey))
        {
            return TableManager.g_GroupPattern[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_GroupPattern; after a failed load it is empty, not null.
    /// </summary>
    public static Dictionary<int, Tab_GroupPattern> GetGroupPattern()
    {
        if(TableManager.g_GroupPattern.Count == 0)
        {
            TableManager.InitTable_GroupPattern();
        }

        return TableManager.g_GroupPattern;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetGroupPatternCount()
    {
        return TableManager.g_GroupPattern.Count;
    }

    /// <summary>
    /// Example: keys 1 and 4 loaded; key 4 returns a row, key 2 returns null.
    /// </summary>
    public static Tab_NpcUnitAttribute GetNpcUnitAttributeByID(int sKey)
    {
        if(TableManager.g_NpcUnitAttribute.Count == 0)
        {
            // The load result is ignored.
            TableManager.InitTable_NpcUnitAttribute();
        }

        if(TableManager.g_NpcUnitAttribute.ContainsKey(sKey))
        {
            return TableManager.g_NpcUnitAttribute[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_NpcUnitAttribute.
    /// </summary>
    public static Dictionary<int, Tab_NpcUnitAttribute> GetNpcUnitAttribute()
    {
        if(TableManager.g_NpcUnitAttribute.Count == 0)
        {
            TableManager.InitTable_NpcUnitAttribute();
        }

        return TableManager.g_NpcUnitAttribute;
    }

    /// <summary>
    /// Returns 0 until g_NpcUnitAttribute is loaded.
    /// </summary>
    public static int GetNpcUnitAttributeCount()
    {
        return TableManager.g_NpcUnitAttribute.Count;
    }

    /// <summary>
    /// An empty g_NpcUnitSetting triggers a load on every call.
    /// </summary>
    public static Tab_NpcUnitSetting GetNpcUnitSettingByID(int sKey)
    {
        if(TableManager.g_NpcUnitSetting.Count == 0)
        {
            TableManager.InitTable_NpcUnitSetting();
        }

        if(TableManager.g_NpcUnitSetting.ContainsKey(sKey))
        {
            return TableManager.g_NpcUnitSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary causes a reload.
    /// </summary>
    public static Dictionary<int, Tab_NpcUnitSetting> GetNpcUnitSetting()
    {
        if(TableManager.g_NpcUnitSetting.Count == 0)
        {
            TableManager.InitTable_NpcUnitSetting();
        }

        return TableManager.g_NpcUnitSetting;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetNpcUnitSettingCount()
    {
        return TableManager.g_NpcUnitSetting.Count;
    }

    /// <summary>
    /// Two lookups; a missing key returns null.
    /// </summary>
    public static Tab_PointTable GetPointTableByID(int sKey)
    {
        if(TableManager.g_PointTable.Count == 0)
        {
            TableManager.InitTable_PointTable();
        }

        if(TableManager.g_PointTable.ContainsKey(sKey))
        {
            return TableManager.g_PointTable[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if empty and returns g_PointTable; never null.
    /// </summary>
    public static Dictionary<int, Tab_PointTable> GetPointTable()
    {
        if(TableManager.g_PointTable.Count == 0)
        {
            TableManager.InitTable_PointTable();
        }

        return TableManager.g_PointTable;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetPointTableCount()
    {
        return TableManager.g_PointTable.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key 5 absent returns null.
    /// </summary>
    public static Tab_PublicAttribute GetPublicAttributeByID(int sKey)
    {
        if(TableManager.g_PublicAttribute.Count == 0)
        {
            // Failure of the load is silent.
            TableManager.InitTable_PublicAttribute();
        }

        if(TableManager.g_PublicAttribute.ContainsKey(sKey))
        {
            return TableManager.g_PublicAttribute[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live dictionary.
    /// </summary>
    public static Dictionary<int, Tab_PublicAttribute> GetPublicAttribute()
    {
        if(TableManager.g_PublicAttribute.Count == 0)
        {
            TableManager.InitTable_PublicAttribute();
        }

        return TableManager.g_PublicAttribute;
    }

    /// <summary>
    /// Returns 0 before g_PublicAttribute is loaded.
    /// </summary>
    public static int GetPublicAttributeCount()
    {
        return TableManager.g_PublicAttribute.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_SkillCoefficient reloading on each call.
    /// </summary>
    public static Tab_SkillCoefficient GetSkillCoefficientByID(int sKey)
    {
        if(TableManager.g_SkillCoefficient.Count == 0)
        {
            TableManager.InitTable_SkillCoefficient();
        }

        if(TableManager.g_SkillCoefficient.ContainsKey(sKey))
        {
            return TableManager.g_SkillCoefficient[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_SkillCoefficient> GetSkillCoefficient()
    {
        if(TableManager.g_SkillCoefficient.Count == 0)
        {
            TableManager.InitTable_SkillCoefficient();
        }

        return TableManager.g_SkillCoefficient;
    }

    /// <summary>
    /// No load here.
    /// </summary>
    public static int GetSkillCoefficientCount()
    {
        return TableManager.g_SkillCoefficient.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer; absent keys give null.
    /// </summary>
    public static Tab_UnitAttribute GetUnitAttributeByID(int sKey)
    {
        if(TableManager.g_UnitAttribute.Count == 0)
        {
            TableManager.InitTable_UnitAttribute();
        }

        if(TableManager.g_UnitAttribute.ContainsKey(sKey))
        {
            return TableManager.g_UnitAttribute[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_UnitAttribute, possibly empty after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_UnitAttribute> GetUnitAttribute()
    {
        if(TableManager.g_UnitAttribute.Count == 0)
        {
            TableManager.InitTable_UnitAttribute();
        }

        return TableManager.g_UnitAttribute;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetUnitAttributeCount()
    {
        return TableManager.g_UnitAttribute.Count;
    }

    /// <summary>
    /// Example: rows 1 and 2 loaded; key 2 returns a row, key 3 returns null.
    /// </summary>
    public static Tab_BossRush GetBossRushByID(int sKey)
    {
        if(TableManager.g_BossRush.Count == 0)
        {
            // The load's bool is discarded.
            TableManager.InitTable_BossRush();
        }

        if(TableManager.g_BossRush.ContainsKey(sKey))
        {
            return TableManager.g_BossRush[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_BossRush.
    /// </summary>
    public static Dictionary<int, Tab_BossRush> GetBossRush()
    {
        if(TableManager.g_BossRush.Count == 0)
        {
            TableManager.InitTable_BossRush();
        }

        return TableManager.g_BossRush;
    }

    /// <summary>
    /// Returns 0 until g_BossRush is loaded.
    /// </summary>
    public static int GetBossRushCount()
    {
        return TableManager.g_BossRush.Count;
    }

    /// <summary>
    /// An empty g_BattleAttribute is reloaded on every call.
    /// </summary>
    public static Tab_BattleAttribute GetBattleAttributeByID(int sKey)
    {
        if(TableManager.g_BattleAttribute.Count == 0)
        {
            TableManager.InitTable_BattleAttribute();
        }

        if(TableManager.g_BattleAttribute.ContainsKey(sKey))
        {
            return TableManager.g_BattleAttribute[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_BattleAttribute> GetBattleAttribute()
    {
        if(TableManager.g_BattleAttribute.Count == 0)
        {
            TableManager.InitTable_BattleAttribute();
        }

        return TableManager.g_BattleAttribute;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetBattleAttributeCount()
    {
        return TableManager.g_BattleAttribute.Count;
    }

    /// <summary>
    /// Two lookups; an unknown key gives null.
    /// </summary>
    public static Tab_BuildConsumption GetBuildConsumptionByID(int sKey)
    {
        if(TableManager.g_BuildConsumption.Count == 0)
        {
            TableManager.InitTable_BuildConsumption();
        }

        if(TableManager.g_BuildConsumption.ContainsKey(sKey))
        {
            return TableManager.g_BuildConsumption[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed; returns g_BuildConsumption, never null.
    /// </summary>
    public static Dictionary<int, Tab_BuildConsumption> GetBuildConsumption()
    {
        if(TableManager.g_BuildConsumption.Count == 0)
        {
            TableManager.InitTable_BuildConsumption();
        }

        return TableManager.g_BuildConsumption;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetBuildConsumptionCount()
    {
        return TableManager.g_BuildConsumption.Count;
    }

    /// <summary>
    /// Example: key 6 present returns its row, key 7 absent returns null.
    /// </summary>
    public static Tab_BuildRelationship GetBuildRelationshipByID(int sKey)
    {
        if(TableManager.g_BuildRelationship.Count == 0)
        {
            // A failed load is not reported.
            TableManager.InitTable_BuildRelationship();
        }

        if(TableManager.g_BuildRelationship.ContainsKey(sKey))
        {
            return TableManager.g_BuildRelationship[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_BuildRelationship is returned.
    /// </summary>
    public static Dictionary<int, Tab_BuildRelationship> GetBuildRelationship()
    {
        if(TableManager.g_BuildRelationship.Count == 0)
        {
            TableManager.InitTable_BuildRelationship();
        }

        return TableManager.g_BuildRelationship;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetBuildRelationshipCount()
    {
        return TableManager.g_BuildRelationship.Count;
    }

    /// <summary>
    /// A source with no rows keeps g_BuildSkillItemGroup empty and reloading.
    /// </summary>
    public static Tab_BuildSkillItemGroup GetBuildSkillItemGroupByID(int sKey)
    {
        if(TableManager.g_BuildSkillItemGroup.Count == 0)
        {
            TableManager.InitTable_BuildSkillItemGroup();
        }

        if(TableManager.g_BuildSkillItemGroup.ContainsKey(sKey))
        {
            return TableManager.g_BuildSkillItemGroup[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload.
    /// </summary>
    public static Dictionary<int, Tab_BuildSkillItemGroup> GetBuildSkillItemGroup()
    {
        if(TableManager.g_BuildSkillItemGroup.Count == 0)
        {
            TableManager.InitTable_BuildSkillItemGroup();
        }

        return TableManager.g_BuildSkillItemGroup;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetBuildSkillItemGroupCount()
    {
        return TableManager.g_BuildSkillItemGroup.Count;
    }

    /// <summary>
    /// ContainsKey first; a missing building ID returns null.
    /// </summary>
    public static Tab_BuildingBase GetBuildingBaseByID(int sKey)
    {
        if(TableManager.g_BuildingBase.Count == 0)
        {
            TableManager.InitTable_BuildingBase();
        }

        if(TableManager.g_BuildingBase.ContainsKey(sKey))
        {
            return TableManager.g_BuildingBase[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_BuildingBase, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_BuildingBase> GetBuildingBase()
    {
        if(TableManager.g_BuildingBase.Count == 0)
        {
            TableManager.InitTable_BuildingBase();
        }

        return TableManager.g_BuildingBase;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetBuildingBaseCount()
    {
        return TableManager.g_BuildingBase.Count;
    }

    /// <summary>
    /// Example: keys 1..2 loaded; key 1 returns a row, key 3 returns null.
    /// </summary>
    public static Tab_NodeFunction GetNodeFunctionByID(int sKey)
    {
        if(TableManager.g_NodeFunction.Count == 0)
        {
            // The load's result is ignored.
            TableManager.InitTable_NodeFunction();
        }

        if(TableManager.g_NodeFunction.ContainsKey(sKey))
        {
            return TableManager.g_NodeFunction[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_NodeFunction.
    /// </summary>
    public static Dictionary<int, Tab_NodeFunction> GetNodeFunction()
    {
        if(TableManager.g_NodeFunction.Count == 0)
        {
            TableManager.InitTable_NodeFunction();
        }

        return TableManager.g_NodeFunction;
    }

    /// <summary>
    /// Returns 0 until g_NodeFunction is loaded.
    /// </summary>
    public static int GetNodeFunctionCount()
    {
        return TableManager.g_NodeFunction.Count;
    }

    /// <summary>
    /// An empty g_ResourcesRevise is reloaded on each call.
    /// </summary>
    public static Tab_ResourcesRevise GetResourcesReviseByID(int sKey)
    {
        if(TableManager.g_ResourcesRevise.Count == 0)
        {
            TableManager.InitTable_ResourcesRevise();
        }

        if(TableManager.g_ResourcesRevise.ContainsKey(sKey))
        {
            return TableManager.g_ResourcesRevise[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_ResourcesRevise> GetResourcesRevise()
    {
        if(TableManager.g_ResourcesRevise.Count == 0)
        {
            TableManager.InitTable_ResourcesRevise();
        }

        return TableManager.g_ResourcesRevise;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetResourcesReviseCount()
    {
        return TableManager.g_ResourcesRevise.Count;
    }

    /// <summary>
    /// Two lookups; an absent config key returns null.
    /// </summary>
    public static Tab_GameConfig GetGameConfigByID(int sKey)
    {
        if(TableManager.g_GameConfig.Count == 0)
        {
            TableManager.InitTable_GameConfig();
        }

        if(TableManager.g_GameConfig.ContainsKey(sKey))
        {
            return TableManager.g_GameConfig[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed and returns g_GameConfig.
    /// </summary>
    public static Dictionary<int, Tab_GameConfig> GetGameConfig()
    {
        if(TableManager.g_GameConfig.Count == 0)
        {
            TableManager.InitTable_GameConfig();
        }

        return TableManager.g_GameConfig;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetGameConfigCount()
    {
        return TableManager.g_GameConfig.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key 2 absent returns null.
    /// </summary>
    public static Tab_NameList GetNameListByID(int sKey)
    {
        if(TableManager.g_NameList.Count == 0)
        {
            // Load failure is silent.
            TableManager.InitTable_NameList();
        }

        if(TableManager.g_NameList.ContainsKey(sKey))
        {
            return TableManager.g_NameList[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live g_NameList.
    /// </summary>
    public static Dictionary<int, Tab_NameList> GetNameList()
    {
        if(TableManager.g_NameList.Count == 0)
        {
            TableManager.InitTable_NameList();
        }

        return TableManager.g_NameList;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetNameListCount()
    {
        return TableManager.g_NameList.Count;
    }

    /// <summary>
    /// A zero-row source makes every call here reload g_ResultRatioFromStar.
    /// </summary>
    public static Tab_ResultRatioFromStar GetResultRatioFromStarByID(int sKey)
    {
        if(TableManager.g_ResultRatioFromStar.Count == 0)
        {
            TableManager.InitTable_ResultRatioFromStar();
        }

        if(TableManager.g_ResultRatioFromStar.ContainsKey(sKey))
        {
            return TableManager.g_ResultRatioFromStar[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_ResultRatioFromStar> GetResultRatioFromStar()
    {
        if(TableManager.g_ResultRatioFromStar.Count == 0)
        {
            TableManager.InitTable_ResultRatioFromStar();
        }

        return TableManager.g_ResultRatioFromStar;
    }

    /// <summary>
    /// No load on this path.
    /// </summary>
    public static int GetResultRatioFromStarCount()
    {
        return TableManager.g_ResultRatioFromStar.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer; unknown keys yield null.
    /// </summary>
    public static Tab_DropGroup GetDropGroupByID(int sKey)
    {
        if(TableManager.g_DropGroup.Count == 0)
        {
            TableManager.InitTable_DropGroup();
        }

        if(TableManager.g_DropGroup.ContainsKey(sKey))
        {
            return TableManager.g_DropGroup[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_DropGroup, possibly empty.
    /// </summary>
    public static Dictionary<int, Tab_DropGroup> GetDropGroup()
    {
        if(TableManager.g_DropGroup.Count == 0)
        {
            TableManager.InitTable_DropGroup();
        }

        return TableManager.g_DropGroup;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetDropGroupCount()
    {
        return TableManager.g_DropGroup.Count;
    }

    /// <summary>
    /// Example: rows 1 and 3 loaded; key 3 returns a row, key 2 returns null.
    /// </summary>
    public static Tab_DropSetting GetDropSettingByID(int sKey)
    {
        if(TableManager.g_DropSetting.Count == 0)
        {
            // The load's bool is not checked.
            TableManager.InitTable_DropSetting();
        }

        if(TableManager.g_DropSetting.ContainsKey(sKey))
        {
            return TableManager.g_DropSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_DropSetting.
    /// </summary>
    public static Dictionary<int, Tab_DropSetting> GetDropSetting()
    {
        if(TableManager.g_DropSetting.Count == 0)
        {
            TableManager.InitTable_DropSetting();
        }

        return TableManager.g_DropSetting;
    }

    /// <summary>
    /// Returns 0 until g_DropSetting is loaded.
    /// </summary>
    public static int GetDropSettingCount()
    {
        return TableManager.g_DropSetting.Count;
    }

    /// <summary>
    /// An empty g_ItemGroup triggers a load on every call.
    /// </summary>
    public static Tab_ItemGroup GetItemGroupByID(int sKey)
    {
        if(TableManager.g_ItemGroup.Count == 0)
        {
            TableManager.InitTable_ItemGroup();
        }

        if(TableManager.g_ItemGroup.ContainsKey(sKey))
        {
            return TableManager.g_ItemGroup[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_ItemGroup> GetItemGroup()
    {
        if(TableManager.g_ItemGroup.Count == 0)
        {
            TableManager.InitTable_ItemGroup();
        }

        return TableManager.g_ItemGroup;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetItemGroupCount()
    {
        return TableManager.g_ItemGroup.Count;
    }

    /// <summary>
    /// Two lookups; an absent key returns null.
    /// </summary>
    public static Tab_EQAdditionalAttrLvUp GetEQAdditionalAttrLvUpByID(int sKey)
    {
        if(TableManager.g_EQAdditionalAttrLvUp.Count == 0)
        {
            TableManager.InitTable_EQAdditionalAttrLvUp();
        }

        if(TableManager.g_EQAdditionalAttrLvUp.ContainsKey(sKey))
        {
            return TableManager.g_EQAdditionalAttrLvUp[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed; returns g_EQAdditionalAttrLvUp, never null.
    /// </summary>
    public static Dictionary<int, Tab_EQAdditionalAttrLvUp> GetEQAdditionalAttrLvUp()
    {
        if(TableManager.g_EQAdditionalAttrLvUp.Count == 0)
        {
            TableManager.InitTable_EQAdditionalAttrLvUp();
        }

        return TableManager.g_EQAdditionalAttrLvUp;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetEQAdditionalAttrLvUpCount()
    {
        return TableManager.g_EQAdditionalAttrLvUp.Count;
    }

    /// <summary>
    /// Example: key 4 present returns its row; key 5 absent returns null.
    /// </summary>
    public static Tab_EQAdditionalAttrSetting GetEQAdditionalAttrSettingByID(int sKey)
    {
        if(TableManager.g_EQAdditionalAttrSetting.Count == 0)
        {
            // A failed load leaves lookups returning null.
            TableManager.InitTable_EQAdditionalAttrSetting();
        }

        if(TableManager.g_EQAdditionalAttrSetting.ContainsKey(sKey))
        {
            return TableManager.g_EQAdditionalAttrSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_EQAdditionalAttrSetting is returned.
    /// </summary>
    public static Dictionary<int, Tab_EQAdditionalAttrSetting> GetEQAdditionalAttrSetting()
    {
        if(TableManager.g_EQAdditionalAttrSetting.Count == 0)
        {
            TableManager.InitTable_EQAdditionalAttrSetting();
        }

        return TableManager.g_EQAdditionalAttrSetting;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetEQAdditionalAttrSettingCount()
    {
        return TableManager.g_EQAdditionalAttrSetting.Count;
    }

    /// <summary>
    /// A source with no rows keeps g_EQAttributeExplain reloading.
    /// </summary>
    public static Tab_EQAttributeExplain GetEQAttributeExplainByID(int sKey)
    {
        if(TableManager.g_EQAttributeExplain.Count == 0)
        {
            TableManager.InitTable_EQAttributeExplain();
        }

        if(TableManager.g_EQAttributeExplain.ContainsKey(sKey))
        {
            return TableManager.g_EQAttributeExplain[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload.
    /// </summary>
    public static Dictionary<int, Tab_EQAttributeExplain> GetEQAttributeExplain()
    {
        if(TableManager.g_EQAttributeExplain.Count == 0)
        {
            TableManager.InitTable_EQAttributeExplain();
        }

        return TableManager.g_EQAttributeExplain;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetEQAttributeExplainCount()
    {
        return TableManager.g_EQAttributeExplain.Count;
    }

    /// <summary>
    /// ContainsKey first; a missing key gives null.
    /// </summary>
    public static Tab_EQAttributeRandom GetEQAttributeRandomByID(int sKey)
    {
        if(TableManager.g_EQAttributeRandom.Count == 0)
        {
            TableManager.InitTable_EQAttributeRandom();
        }

        if(TableManager.g_EQAttributeRandom.ContainsKey(sKey))
        {
            return TableManager.g_EQAttributeRandom[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_EQAttributeRandom, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_EQAttributeRandom> GetEQAttributeRandom()
    {
        if(TableManager.g_EQAttributeRandom.Count == 0)
        {
            TableManager.InitTable_EQAttributeRandom();
        }

        return TableManager.g_EQAttributeRandom;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetEQAttributeRandomCount()
    {
        return TableManager.g_EQAttributeRandom.Count;
    }

    /// <summary>
    /// Example: keys 1 and 2 loaded; key 1 returns a row, key 8 returns null.
    /// </summary>
    public static Tab_EQMainAttrLvUp GetEQMainAttrLvUpByID(int sKey)
    {
        if(TableManager.g_EQMainAttrLvUp.Count == 0)
        {
            // The load result is ignored.
            TableManager.InitTable_EQMainAttrLvUp();
        }

        if(TableManager.g_EQMainAttrLvUp.ContainsKey(sKey))
        {
            return TableManager.g_EQMainAttrLvUp[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_EQMainAttrLvUp.
    /// </summary>
    public static Dictionary<int, Tab_EQMainAttrLvUp> GetEQMainAttrLvUp()
    {
        if(TableManager.g_EQMainAttrLvUp.Count == 0)
        {
            TableManager.InitTable_EQMainAttrLvUp();
        }

        return TableManager.g_EQMainAttrLvUp;
    }

    /// <summary>
    /// Returns 0 until g_EQMainAttrLvUp is loaded.
    /// </summary>
    public static int GetEQMainAttrLvUpCount()
    {
        return TableManager.g_EQMainAttrLvUp.Count;
    }

    /// <summary>
    /// An empty g_EQMainAttrSetting is reloaded on every call.
    /// </summary>
    public static Tab_EQMainAttrSetting GetEQMainAttrSettingByID(int sKey)
    {
        if(TableManager.g_EQMainAttrSetting.Count == 0)
        {
            TableManager.InitTable_EQMainAttrSetting();
        }

        if(TableManager.g_EQMainAttrSetting.ContainsKey(sKey))
        {
            return TableManager.g_EQMainAttrSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_EQMainAttrSetting> GetEQMainAttrSetting()
    {
        if(TableManager.g_EQMainAttrSetting.Count == 0)
        {
            TableManager.InitTable_EQMainAttrSetting();
        }

        return TableManager.g_EQMainAttrSetting;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetEQMainAttrSettingCount()
    {
        return TableManager.g_EQMainAttrSetting.Count;
    }

    /// <summary>
    /// Two lookups; unknown keys return null.
    /// </summary>
    public static Tab_EquipmentDecompose GetEquipmentDecomposeByID(int sKey)
    {
        if(TableManager.g_EquipmentDecompose.Count == 0)
        {
            TableManager.InitTable_EquipmentDecompose();
        }

        if(TableManager.g_EquipmentDecompose.ContainsKey(sKey))
        {
            return TableManager.g_EquipmentDecompose[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed and returns g_EquipmentDecompose.
    /// </summary>
    public static Dictionary<int, Tab_EquipmentDecompose> GetEquipmentDecompose()
    {
        if(TableManager.g_EquipmentDecompose.Count == 0)
        {
            TableManager.InitTable_EquipmentDecompose();
        }

        return TableManager.g_EquipmentDecompose;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetEquipmentDecomposeCount()
    {
        return TableManager.g_EquipmentDecompose.Count;
    }

    /// <summary>
    /// Example: key 2 present returns its row; key 3 absent returns null.
    /// </summary>
    public static Tab_EquipmentJobSetting GetEquipmentJobSettingByID(int sKey)
    {
        if(TableManager.g_EquipmentJobSetting.Count == 0)
        {
            // Load failure is silent.
            TableManager.InitTable_EquipmentJobSetting();
        }

        if(TableManager.g_EquipmentJobSetting.ContainsKey(sKey))
        {
            return TableManager.g_EquipmentJobSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public static Dictionary<int, Tab_EquipmentJobSetting> GetEquipmentJobSetting()
    {
        if(TableManager.g_EquipmentJobSetting.Count == 0)
        {
            TableManager.InitTable_EquipmentJobSetting();
        }

        return TableManager.g_EquipmentJobSetting;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetEquipmentJobSettingCount()
    {
        return TableManager.g_EquipmentJobSetting.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_EquipmentLvCheck reloading on each call.
    /// </summary>
    public static Tab_EquipmentLvCheck GetEquipmentLvCheckByID(int sKey)
    {
        if(TableManager.g_EquipmentLvCheck.Count == 0)
        {
            TableManager.InitTable_EquipmentLvCheck();
        }

        if(TableManager.g_EquipmentLvCheck.ContainsKey(sKey))
        {
            return TableManager.g_EquipmentLvCheck[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_EquipmentLvCheck> GetEquipmentLvCheck()
    {
        if(TableManager.g_EquipmentLvCheck.Count == 0)
        {
            TableManager.InitTable_EquipmentLvCheck();
        }

        return TableManager.g_EquipmentLvCheck;
    }

    /// <summary>
    /// No load here.
    /// </summary>
    public static int GetEquipmentLvCheckCount()
    {
        return TableManager.g_EquipmentLvCheck.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer; absent keys give null.
    /// </summary>
    public static Tab_EquipmentLvUpNeedExp GetEquipmentLvUpNeedExpByID(int sKey)
    {
        if(TableManager.g_EquipmentLvUpNeedExp.Count == 0)
        {
            TableManager.InitTable_EquipmentLvUpNeedExp();
        }

        if(TableManager.g_EquipmentLvUpNeedExp.ContainsKey(sKey))
        {
            return TableManager.g_EquipmentLvUpNeedExp[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_EquipmentLvUpNeedExp, possibly empty.
    /// </summary>
    public static Dictionary<int, Tab_EquipmentLvUpNeedExp> GetEquipmentLvUpNeedExp()
    {
        if(TableManager.g_EquipmentLvUpNeedExp.Count == 0)
        {
            TableManager.InitTable_EquipmentLvUpNeedExp();
        }

        return TableManager.g_EquipmentLvUpNeedExp;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetEquipmentLvUpNeedExpCount()
    {
        return TableManager.g_EquipmentLvUpNeedExp.Count;
    }

    /// <summary>
    /// Example: rows 1 and 2 loaded; key 2 returns a row, key 9 returns null.
    /// </summary>
    public static Tab_EquipmentProvideExp GetEquipmentProvideExpByID(int sKey)
    {
        if(TableManager.g_EquipmentProvideExp.Count == 0)
        {
            // The load's bool is discarded.
            TableManager.InitTable_EquipmentProvideExp();
        }

        if(TableManager.g_EquipmentProvideExp.ContainsKey(sKey))
        {
            return TableManager.g_EquipmentProvideExp[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_EquipmentProvideExp.
    /// </summary>
    public static Dictionary<int, Tab_EquipmentProvideExp> GetEquipmentProvideExp()
    {
        if(TableManager.g_EquipmentProvideExp.Count == 0)
        {
            TableManager.InitTable_EquipmentProvideExp();
        }

        return TableManager.g_EquipmentProvideExp;
    }

    /// <summary>
    /// Returns 0 until it is loaded.
    /// </summary>
    public static int GetEquipmentProvideExpCount()
    {
        return TableManager.g_EquipmentProvideExp.Count;
    }

    /// <summary>
    /// An empty g_JobEquipmentSetting is reloaded on each call.
    /// </summary>
    public static Tab_JobEquipmentSetting GetJobEquipmentSettingByID(int sKey)
    {
        if(TableManager.g_JobEquipmentSetting.Count == 0)
        {
            TableManager.InitTable_JobEquipmentSetting();
        }

        if(TableManager.g_JobEquipmentSetting.ContainsKey(sKey))
        {
            return TableManager.g_JobEquipmentSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_JobEquipmentSetting> GetJobEquipmentSetting()
    {
        if(TableManager.g_JobEquipmentSetting.Count == 0)
        {
            TableManager.InitTable_JobEquipmentSetting();
        }

        return TableManager.g_JobEquipmentSetting;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetJobEquipmentSettingCount()
    {
        return TableManager.g_JobEquipmentSetting.Count;
    }

    /// <summary>
    /// Two lookups; a missing key returns null.
    /// </summary>
    public static Tab_PointToLevel GetPointToLevelByID(int sKey)
    {
        if(TableManager.g_PointToLevel.Count == 0)
        {
            TableManager.InitTable_PointToLevel();
        }

        if(TableManager.g_PointToLevel.ContainsKey(sKey))
        {
            return TableManager.g_PointToLevel[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed; returns g_PointToLevel, never null.
    /// </summary>
    public static Dictionary<int, Tab_PointToLevel> GetPointToLevel()
    {
        if(TableManager.g_PointToLevel.Count == 0)
        {
            TableManager.InitTable_PointToLevel();
        }

        return TableManager.g_PointToLevel;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetPointToLevelCount()
    {
        return TableManager.g_PointToLevel.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key 6 absent returns null.
    /// </summary>
    public static Tab_RandomEquipment GetRandomEquipmentByID(int sKey)
    {
        if(TableManager.g_RandomEquipment.Count == 0)
        {
            // A failed load is not reported.
            TableManager.InitTable_RandomEquipment();
        }

        if(TableManager.g_RandomEquipment.ContainsKey(sKey))
        {
            return TableManager.g_RandomEquipment[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_RandomEquipment is returned.
    /// </summary>
    public static Dictionary<int, Tab_RandomEquipment> GetRandomEquipment()
    {
        if(TableManager.g_RandomEquipment.Count == 0)
        {
            TableManager.InitTable_RandomEquipment();
        }

        return TableManager.g_RandomEquipment;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetRandomEquipmentCount()
    {
        return TableManager.g_RandomEquipment.Count;
    }

    /// <summary>
    /// A source with no rows keeps g_RefinePrice reloading.
    /// </summary>
    public static Tab_RefinePrice GetRefinePriceByID(int sKey)
    {
        if(TableManager.g_RefinePrice.Count == 0)
        {
            TableManager.InitTable_RefinePrice();
        }

        if(TableManager.g_RefinePrice.ContainsKey(sKey))
        {
            return TableManager.g_RefinePrice[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload.
    /// </summary>
    public static Dictionary<int, Tab_RefinePrice> GetRefinePrice()
    {
        if(TableManager.g_RefinePrice.Count == 0)
        {
            TableManager.InitTable_RefinePrice();
        }

        return TableManager.g_RefinePrice;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetRefinePriceCount()
    {
        return TableManager.g_RefinePrice.Count;
    }

    /// <summary>
    /// ContainsKey first; unknown keys give null.
    /// </summary>
    public static Tab_ExtraEnemyBonus GetExtraEnemyBonusByID(int sKey)
    {
        if(TableManager.g_ExtraEnemyBonus.Count == 0)
        {
            TableManager.InitTable_ExtraEnemyBonus();
        }

        if(TableManager.g_ExtraEnemyBonus.ContainsKey(sKey))
        {
            return TableManager.g_ExtraEnemyBonus[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_ExtraEnemyBonus, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_ExtraEnemyBonus> GetExtraEnemyBonus()
    {
        if(TableManager.g_ExtraEnemyBonus.Count == 0)
        {
            TableManager.InitTable_ExtraEnemyBonus();
        }

        return TableManager.g_ExtraEnemyBonus;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetExtraEnemyBonusCount()
    {
        return TableManager.g_ExtraEnemyBonus.Count;
    }

    /// <summary>
    /// Example: keys 3 and 4 loaded; key 4 returns a row, key 5 returns null.
    /// </summary>
    public static Tab_ExtraEnemyGroup GetExtraEnemyGroupByID(int sKey)
    {
        if(TableManager.g_ExtraEnemyGroup.Count == 0)
        {
            // The load's result is not checked.
            TableManager.InitTable_ExtraEnemyGroup();
        }

        if(TableManager.g_ExtraEnemyGroup.ContainsKey(sKey))
        {
            return TableManager.g_ExtraEnemyGroup[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_ExtraEnemyGroup.
    /// </summary>
    public static Dictionary<int, Tab_ExtraEnemyGroup> GetExtraEnemyGroup()
    {
        if(TableManager.g_ExtraEnemyGroup.Count == 0)
        {
            TableManager.InitTable_ExtraEnemyGroup();
        }

        return TableManager.g_ExtraEnemyGroup;
    }

    /// <summary>
    /// Returns 0 until it is loaded.
    /// </summary>
    public static int GetExtraEnemyGroupCount()
    {
        return TableManager.g_ExtraEnemyGroup.Count;
    }

    /// <summary>
    /// An empty g_ExtraEnemyList triggers a load each call.
    /// </summary>
    public static Tab_ExtraEnemyList GetExtraEnemyListByID(int sKey)
    {
        if(TableManager.g_ExtraEnemyList.Count == 0)
        {
            TableManager.InitTable_ExtraEnemyList();
        }

        if(TableManager.g_ExtraEnemyList.ContainsKey(sKey))
        {
            return TableManager.g_ExtraEnemyList[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_ExtraEnemyList> GetExtraEnemyList()
    {
        if(TableManager.g_ExtraEnemyList.Count == 0)
        {
            TableManager.InitTable_ExtraEnemyList();
        }

        return TableManager.g_ExtraEnemyList;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetExtraEnemyListCount()
    {
        return TableManager.g_ExtraEnemyList.Count;
    }

    /// <summary>
    /// Two lookups; an absent key returns null.
    /// </summary>
    public static Tab_SenceExtraEnemySetting GetSenceExtraEnemySettingByID(int sKey)
    {
        if(TableManager.g_SenceExtraEnemySetting.Count == 0)
        {
            TableManager.InitTable_SenceExtraEnemySetting();
        }

        if(TableManager.g_SenceExtraEnemySetting.ContainsKey(sKey))
        {
            return TableManager.g_SenceExtraEnemySetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed and returns g_SenceExtraEnemySetting.
    /// </summary>
    public static Dictionary<int, Tab_SenceExtraEnemySetting> GetSenceExtraEnemySetting()
    {
        if(TableManager.g_SenceExtraEnemySetting.Count == 0)
        {
            TableManager.InitTable_SenceExtraEnemySetting();
        }

        return TableManager.g_SenceExtraEnemySetting;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetSenceExtraEnemySettingCount()
    {
        return TableManager.g_SenceExtraEnemySetting.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key 2 absent returns null.
    /// </summary>
    public static Tab_ForceShop GetForceShopByID(int sKey)
    {
        if(TableManager.g_ForceShop.Count == 0)
        {
            // Load failure is silent here.
            TableManager.InitTable_ForceShop();
        }

        if(TableManager.g_ForceShop.ContainsKey(sKey))
        {
            return TableManager.g_ForceShop[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live g_ForceShop.
    /// </summary>
    public static Dictionary<int, Tab_ForceShop> GetForceShop()
    {
        if(TableManager.g_ForceShop.Count == 0)
        {
            TableManager.InitTable_ForceShop();
        }

        return TableManager.g_ForceShop;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetForceShopCount()
    {
        return TableManager.g_ForceShop.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_Goods reloading on every call.
    /// </summary>
    public static Tab_Goods GetGoodsByID(int sKey)
    {
        if(TableManager.g_Goods.Count == 0)
        {
            TableManager.InitTable_Goods();
        }

        if(TableManager.g_Goods.ContainsKey(sKey))
        {
            return TableManager.g_Goods[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_Goods> GetGoods()
    {
        if(TableManager.g_Goods.Count == 0)
        {
            TableManager.InitTable_Goods();
        }

        return TableManager.g_Goods;
    }

    /// <summary>
    /// No load on this path.
    /// </summary>
    public static int GetGoodsCount()
    {
        return TableManager.g_Goods.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer; missing keys give null.
    /// </summary>
    public static Tab_FriendFavor GetFriendFavorByID(int sKey)
    {
        if(TableManager.g_FriendFavor.Count == 0)
        {
            TableManager.InitTable_FriendFavor();
        }

        if(TableManager.g_FriendFavor.ContainsKey(sKey))
        {
            return TableManager.g_FriendFavor[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_FriendFavor, possibly empty.
    /// </summary>
    public static Dictionary<int, Tab_FriendFavor> GetFriendFavor()
    {
        if(TableManager.g_FriendFavor.Count == 0)
        {
            TableManager.InitTable_FriendFavor();
        }

        return TableManager.g_FriendFavor;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetFriendFavorCount()
    {
        return TableManager.g_FriendFavor.Count;
    }

    /// <summary>
    /// Example: rows 1 and 2 loaded; key 1 returns a row, key 4 returns null.
    /// </summary>
    public static Tab_GachaLotteryPackageSetting GetGachaLotteryPackageSettingByID(int sKey)
    {
        if(TableManager.g_GachaLotteryPackageSetting.Count == 0)
        {
            // The load's bool is ignored.
            TableManager.InitTable_GachaLotteryPackageSetting();
        }

        if(TableManager.g_GachaLotteryPackageSetting.ContainsKey(sKey))
        {
            return TableManager.g_GachaLotteryPackageSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_GachaLotteryPackageSetting.
    /// </summary>
    public static Dictionary<int, Tab_GachaLotteryPackageSetting> GetGachaLotteryPackageSetting()
    {
        if(TableManager.g_GachaLotteryPackageSetting.Count == 0)
        {
            TableManager.InitTable_GachaLotteryPackageSetting();
        }

        return TableManager.g_GachaLotteryPackageSetting;
    }

    /// <summary>
    /// Returns 0 until it is loaded.
    /// </summary>
    public static int GetGachaLotteryPackageSettingCount()
    {
        return TableManager.g_GachaLotteryPackageSetting.Count;
    }

    /// <summary>
    /// An empty g_GachaLotterySetting is reloaded on every call.
    /// </summary>
    public static Tab_GachaLotterySetting GetGachaLotterySettingByID(int sKey)
    {
        if(TableManager.g_GachaLotterySetting.Count == 0)
        {
            TableManager.InitTable_GachaLotterySetting();
        }

        if(TableManager.g_GachaLotterySetting.ContainsKey(sKey))
        {
            return TableManager.g_GachaLotterySetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_GachaLotterySetting> GetGachaLotterySetting()
    {
        if(TableManager.g_GachaLotterySetting.Count == 0)
        {
            TableManager.InitTable_GachaLotterySetting();
        }

        return TableManager.g_GachaLotterySetting;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetGachaLotterySettingCount()
    {
        return TableManager.g_GachaLotterySetting.Count;
    }

    /// <summary>
    /// Two lookups; unknown keys return null.
    /// </summary>
    public static Tab_GachaSetting GetGachaSettingByID(int sKey)
    {
        if(TableManager.g_GachaSetting.Count == 0)
        {
            TableManager.InitTable_GachaSetting();
        }

        if(TableManager.g_GachaSetting.ContainsKey(sKey))
        {
            return TableManager.g_GachaSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed; returns g_GachaSetting, never null.
    /// </summary>
    public static Dictionary<int, Tab_GachaSetting> GetGachaSetting()
    {
        if(TableManager.g_GachaSetting.Count == 0)
        {
            TableManager.InitTable_GachaSetting();
        }

        return TableManager.g_GachaSetting;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetGachaSettingCount()
    {
        return TableManager.g_GachaSetting.Count;
    }

    /// <summary>
    /// Example: key 8 present returns its row; key 9 absent returns null.
    /// </summary>
    public static Tab_Gift GetGiftByID(int sKey)
    {
        if(TableManager.g_Gift.Count == 0)
        {
            // A failed load leaves null results.
            TableManager.InitTable_Gift();
        }

        if(TableManager.g_Gift.ContainsKey(sKey))
        {
            return TableManager.g_Gift[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_Gift is returned.
    /// </summary>
    public static Dictionary<int, Tab_Gift> GetGift()
    {
        if(TableManager.g_Gift.Count == 0)
        {
            TableManager.InitTable_Gift();
        }

        return TableManager.g_Gift;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetGiftCount()
    {
        return TableManager.g_Gift.Count;
    }

    /// <summary>
    /// A source with no rows keeps g_GiftPackage reloading.
    /// </summary>
    public static Tab_GiftPackage GetGiftPackageByID(int sKey)
    {
        if(TableManager.g_GiftPackage.Count == 0)
        {
            TableManager.InitTable_GiftPackage();
        }

        if(TableManager.g_GiftPackage.ContainsKey(sKey))
        {
            return TableManager.g_GiftPackage[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload.
    /// </summary>
    public static Dictionary<int, Tab_GiftPackage> GetGiftPackage()
    {
        if(TableManager.g_GiftPackage.Count == 0)
        {
            TableManager.InitTable_GiftPackage();
        }

        return TableManager.g_GiftPackage;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetGiftPackageCount()
    {
        return TableManager.g_GiftPackage.Count;
    }

    /// <summary>
    /// ContainsKey first; a missing key gives null.
    /// </summary>
    public static Tab_LoginReward GetLoginRewardByID(int sKey)
    {
        if(TableManager.g_LoginReward.Count == 0)
        {
            TableManager.InitTable_LoginReward();
        }

        if(TableManager.g_LoginReward.ContainsKey(sKey))
        {
            return TableManager.g_LoginReward[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_LoginReward, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_LoginReward> GetLoginReward()
    {
        if(TableManager.g_LoginReward.Count == 0)
        {
            TableManager.InitTable_LoginReward();
        }

        return TableManager.g_LoginReward;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetLoginRewardCount()
    {
        return TableManager.g_LoginReward.Count;
    }

    /// <summary>
    /// Example: keys 1 and 2 loaded; key 2 returns a row, key 3 returns null.
    /// </summary>
    public static Tab_DBHeroSave GetDBHeroSaveByID(int sKey)
    {
        if(TableManager.g_DBHeroSave.Count == 0)
        {
            // The load result is discarded.
            TableManager.InitTable_DBHeroSave();
        }

        if(TableManager.g_DBHeroSave.ContainsKey(sKey))
        {
            return TableManager.g_DBHeroSave[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_DBHeroSave.
    /// </summary>
    public static Dictionary<int, Tab_DBHeroSave> GetDBHeroSave()
    {
        if(TableManager.g_DBHeroSave.Count == 0)
        {
            TableManager.InitTable_DBHeroSave();
        }

        return TableManager.g_DBHeroSave;
    }

    /// <summary>
    /// Returns 0 until g_DBHeroSave is loaded.
    /// </summary>
    public static int GetDBHeroSaveCount()
    {
        return TableManager.g_DBHeroSave.Count;
    }

    /// <summary>
    /// An empty g_HeroAttribute is reloaded on each call.
    /// </summary>
    public static Tab_HeroAttribute GetHeroAttributeByID(int sKey)
    {
        if(TableManager.g_HeroAttribute.Count == 0)
        {
            TableManager.InitTable_HeroAttribute();
        }

        if(TableManager.g_HeroAttribute.ContainsKey(sKey))
        {
            return TableManager.g_HeroAttribute[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_HeroAttribute> GetHeroAttribute()
    {
        if(TableManager.g_HeroAttribute.Count == 0)
        {
            TableManager.InitTable_HeroAttribute();
        }

        return TableManager.g_HeroAttribute;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetHeroAttributeCount()
    {
        return TableManager.g_HeroAttribute.Count;
    }

    /// <summary>
    /// Two lookups; an absent key returns null.
    /// </summary>
    public static Tab_JobCoefficient GetJobCoefficientByID(int sKey)
    {
        if(TableManager.g_JobCoefficient.Count == 0)
        {
            TableManager.InitTable_JobCoefficient();
        }

        if(TableManager.g_JobCoefficient.ContainsKey(sKey))
        {
            return TableManager.g_JobCoefficient[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed and returns g_JobCoefficient.
    /// </summary>
    public static Dictionary<int, Tab_JobCoefficient> GetJobCoefficient()
    {
        if(TableManager.g_JobCoefficient.Count == 0)
        {
            TableManager.InitTable_JobCoefficient();
        }

        return TableManager.g_JobCoefficient;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetJobCoefficientCount()
    {
        return TableManager.g_JobCoefficient.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key 7 absent returns null.
    /// </summary>
    public static Tab_HeroLimitPowerCost GetHeroLimitPowerCostByID(int sKey)
    {
        if(TableManager.g_HeroLimitPowerCost.Count == 0)
        {
            // Load failure goes unreported.
            TableManager.InitTable_HeroLimitPowerCost();
        }

        if(TableManager.g_HeroLimitPowerCost.ContainsKey(sKey))
        {
            return TableManager.g_HeroLimitPowerCost[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live g_HeroLimitPowerCost.
    /// </summary>
    public static Dictionary<int, Tab_HeroLimitPowerCost> GetHeroLimitPowerCost()
    {
        if(TableManager.g_HeroLimitPowerCost.Count == 0)
        {
            TableManager.InitTable_HeroLimitPowerCost();
        }

        return TableManager.g_HeroLimitPowerCost;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetHeroLimitPowerCostCount()
    {
        return TableManager.g_HeroLimitPowerCost.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_ExchangeRate reloading.
    /// </summary>
    public static Tab_ExchangeRate GetExchangeRateByID(int sKey)
    {
        if(TableManager.g_ExchangeRate.Count == 0)
        {
            TableManager.InitTable_ExchangeRate();
        }

        if(TableManager.g_ExchangeRate.ContainsKey(sKey))
        {
            return TableManager.g_ExchangeRate[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_ExchangeRate> GetExchangeRate()
    {
        if(TableManager.g_ExchangeRate.Count == 0)
        {
            TableManager.InitTable_ExchangeRate();
        }

        return TableManager.g_ExchangeRate;
    }

    /// <summary>
    /// No load here.
    /// </summary>
    public static int GetExchangeRateCount()
    {
        return TableManager.g_ExchangeRate.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer; unknown keys give null.
    /// </summary>
    public static Tab_HcExchangeRate GetHcExchangeRateByID(int sKey)
    {
        if(TableManager.g_HcExchangeRate.Count == 0)
        {
            TableManager.InitTable_HcExchangeRate();
        }

        if(TableManager.g_HcExchangeRate.ContainsKey(sKey))
        {
            return TableManager.g_HcExchangeRate[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_HcExchangeRate, possibly empty.
    /// </summary>
    public static Dictionary<int, Tab_HcExchangeRate> GetHcExchangeRate()
    {
        if(TableManager.g_HcExchangeRate.Count == 0)
        {
            TableManager.InitTable_HcExchangeRate();
        }

        return TableManager.g_HcExchangeRate;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetHcExchangeRateCount()
    {
        return TableManager.g_HcExchangeRate.Count;
    }

    /// <summary>
    /// Example: rows 1 and 2 loaded; key 1 returns a row, key 3 returns null.
    /// </summary>
    public static Tab_NewPrivilege GetNewPrivilegeByID(int sKey)
    {
        if(TableManager.g_NewPrivilege.Count == 0)
        {
            // The load's bool is discarded.
            TableManager.InitTable_NewPrivilege();
        }

        if(TableManager.g_NewPrivilege.ContainsKey(sKey))
        {
            return TableManager.g_NewPrivilege[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_NewPrivilege.
    /// </summary>
    public static Dictionary<int, Tab_NewPrivilege> GetNewPrivilege()
    {
        if(TableManager.g_NewPrivilege.Count == 0)
        {
            TableManager.InitTable_NewPrivilege();
        }

        return TableManager.g_NewPrivilege;
    }

    /// <summary>
    /// Returns 0 until it is loaded.
    /// </summary>
    public static int GetNewPrivilegeCount()
    {
        return TableManager.g_NewPrivilege.Count;
    }

    /// <summary>
    /// An empty g_NewVip triggers a load on every call.
    /// </summary>
    public static Tab_NewVip GetNewVipByID(int sKey)
    {
        if(TableManager.g_NewVip.Count == 0)
        {
            TableManager.InitTable_NewVip();
        }

        if(TableManager.g_NewVip.ContainsKey(sKey))
        {
            return TableManager.g_NewVip[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_NewVip> GetNewVip()
    {
        if(TableManager.g_NewVip.Count == 0)
        {
            TableManager.InitTable_NewVip();
        }

        return TableManager.g_NewVip;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetNewVipCount()
    {
        return TableManager.g_NewVip.Count;
    }

    /// <summary>
    /// Two lookups; a missing key returns null.
    /// </summary>
    public static Tab_Privilege GetPrivilegeByID(int sKey)
    {
        if(TableManager.g_Privilege.Count == 0)
        {
            TableManager.InitTable_Privilege();
        }

        if(TableManager.g_Privilege.ContainsKey(sKey))
        {
            return TableManager.g_Privilege[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed; returns g_Privilege, never null.
    /// </summary>
    public static Dictionary<int, Tab_Privilege> GetPrivilege()
    {
        if(TableManager.g_Privilege.Count == 0)
        {
            TableManager.InitTable_Privilege();
        }

        return TableManager.g_Privilege;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetPrivilegeCount()
    {
        return TableManager.g_Privilege.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key 2 absent returns null.
    /// </summary>
    public static Tab_Shop GetShopByID(int sKey)
    {
        if(TableManager.g_Shop.Count == 0)
        {
            // A failed load is not surfaced.
            TableManager.InitTable_Shop();
        }

        if(TableManager.g_Shop.ContainsKey(sKey))
        {
            return TableManager.g_Shop[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_Shop is returned.
    /// </summary>
    public static Dictionary<int, Tab_Shop> GetShop()
    {
        if(TableManager.g_Shop.Count == 0)
        {
            TableManager.InitTable_Shop();
        }

        return TableManager.g_Shop;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetShopCount()
    {
        return TableManager.g_Shop.Count;
    }

    /// <summary>
    /// A source with no rows keeps g_ShopItem reloading.
    /// </summary>
    public static Tab_ShopItem GetShopItemByID(int sKey)
    {
        if(TableManager.g_ShopItem.Count == 0)
        {
            TableManager.InitTable_ShopItem();
        }

        if(TableManager.g_ShopItem.ContainsKey(sKey))
        {
            return TableManager.g_ShopItem[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload.
    /// </summary>
    public static Dictionary<int, Tab_ShopItem> GetShopItem()
    {
        if(TableManager.g_ShopItem.Count == 0)
        {
            TableManager.InitTable_ShopItem();
        }

        return TableManager.g_ShopItem;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetShopItemCount()
    {
        return TableManager.g_ShopItem.Count;
    }

    /// <summary>
    /// ContainsKey first; unknown keys give null.
    /// </summary>
    public static Tab_Vip GetVipByID(int sKey)
    {
        if(TableManager.g_Vip.Count == 0)
        {
            TableManager.InitTable_Vip();
        }

        if(TableManager.g_Vip.ContainsKey(sKey))
        {
            return TableManager.g_Vip[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_Vip, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_Vip> GetVip()
    {
        if(TableManager.g_Vip.Count == 0)
        {
            TableManager.InitTable_Vip();
        }

        return TableManager.g_Vip;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetVipCount()
    {
        return TableManager.g_Vip.Count;
    }

    /// <summary>
    /// Example: keys 1001 and 1002 loaded; key 1002 returns a row, key 1003 returns null.
    /// </summary>
    public static Tab_Item GetItemByID(int sKey)
    {
        if(TableManager.g_Item.Count == 0)
        {
            // The load's result is not checked.
            TableManager.InitTable_Item();
        }

        if(TableManager.g_Item.ContainsKey(sKey))
        {
            return TableManager.g_Item[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_Item.
    /// </summary>
    public static Dictionary<int, Tab_Item> GetItem()
    {
        if(TableManager.g_Item.Count == 0)
        {
            TableManager.InitTable_Item();
        }

        return TableManager.g_Item;
    }

    /// <summary>
    /// Returns 0 until g_Item is loaded.
    /// </summary>
    public static int GetItemCount()
    {
        return TableManager.g_Item.Count;
    }

    /// <summary>
    /// An empty g_ReinforcedItem is reloaded on each call.
    /// </summary>
    public static Tab_ReinforcedItem GetReinforcedItemByID(int sKey)
    {
        if(TableManager.g_ReinforcedItem.Count == 0)
        {
            TableManager.InitTable_ReinforcedItem();
        }

        if(TableManager.g_ReinforcedItem.ContainsKey(sKey))
        {
            return TableManager.g_ReinforcedItem[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_ReinforcedItem> GetReinforcedItem()
    {
        if(TableManager.g_ReinforcedItem.Count == 0)
        {
            TableManager.InitTable_ReinforcedItem();
        }

        return TableManager.g_ReinforcedItem;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetReinforcedItemCount()
    {
        return TableManager.g_ReinforcedItem.Count;
    }

    /// <summary>
    /// Two lookups; an absent key returns null.
    /// </summary>
    public static Tab_ReplaceItemList GetReplaceItemListByID(int sKey)
    {
        if(TableManager.g_ReplaceItemList.Count == 0)
        {
            TableManager.InitTable_ReplaceItemList();
        }

        if(TableManager.g_ReplaceItemList.ContainsKey(sKey))
        {
            return TableManager.g_ReplaceItemList[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed and returns g_ReplaceItemList.
    /// </summary>
    public static Dictionary<int, Tab_ReplaceItemList> GetReplaceItemList()
    {
        if(TableManager.g_ReplaceItemList.Count == 0)
        {
            TableManager.InitTable_ReplaceItemList();
        }

        return TableManager.g_ReplaceItemList;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetReplaceItemListCount()
    {
        return TableManager.g_ReplaceItemList.Count;
    }

    /// <summary>
    /// Example: key 5 present returns its row; key 6 absent returns null.
    /// </summary>
    public static Tab_SuiteItem GetSuiteItemByID(int sKey)
    {
        if(TableManager.g_SuiteItem.Count == 0)
        {
            // Load failure is silent.
            TableManager.InitTable_SuiteItem();
        }

        if(TableManager.g_SuiteItem.ContainsKey(sKey))
        {
            return TableManager.g_SuiteItem[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live g_SuiteItem.
    /// </summary>
    public static Dictionary<int, Tab_SuiteItem> GetSuiteItem()
    {
        if(TableManager.g_SuiteItem.Count == 0)
        {
            TableManager.InitTable_SuiteItem();
        }

        return TableManager.g_SuiteItem;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetSuiteItemCount()
    {
        return TableManager.g_SuiteItem.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_Achievements reloading.
    /// </summary>
    public static Tab_Achievements GetAchievementsByID(int sKey)
    {
        if(TableManager.g_Achievements.Count == 0)
        {
            TableManager.InitTable_Achievements();
        }

        if(TableManager.g_Achievements.ContainsKey(sKey))
        {
            return TableManager.g_Achievements[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_Achievements> GetAchievements()
    {
        if(TableManager.g_Achievements.Count == 0)
        {
            TableManager.InitTable_Achievements();
        }

        return TableManager.g_Achievements;
    }

    /// <summary>
    /// No load on this path.
    /// </summary>
    public static int GetAchievementsCount()
    {
        return TableManager.g_Achievements.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer; missing keys give null.
    /// </summary>
    public static Tab_LordLvAttribute GetLordLvAttributeByID(int sKey)
    {
        if(TableManager.g_LordLvAttribute.Count == 0)
        {
            TableManager.InitTable_LordLvAttribute();
        }

        if(TableManager.g_LordLvAttribute.ContainsKey(sKey))
        {
            return TableManager.g_LordLvAttribute[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_LordLvAttribute, possibly empty.
    /// </summary>
    public static Dictionary<int, Tab_LordLvAttribute> GetLordLvAttribute()
    {
        if(TableManager.g_LordLvAttribute.Count == 0)
        {
            TableManager.InitTable_LordLvAttribute();
        }

        return TableManager.g_LordLvAttribute;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetLordLvAttributeCount()
    {
        return TableManager.g_LordLvAttribute.Count;
    }

    /// <summary>
    /// Example: rows 1 and 2 loaded; key 2 returns a row, key 0 returns null.
    /// </summary>
    public static Tab_Reputation GetReputationByID(int sKey)
    {
        if(TableManager.g_Reputation.Count == 0)
        {
            // The load's bool is ignored.
            TableManager.InitTable_Reputation();
        }

        if(TableManager.g_Reputation.ContainsKey(sKey))
        {
            return TableManager.g_Reputation[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_Reputation.
    /// </summary>
    public static Dictionary<int, Tab_Reputation> GetReputation()
    {
        if(TableManager.g_Reputation.Count == 0)
        {
            TableManager.InitTable_Reputation();
        }

        return TableManager.g_Reputation;
    }

    /// <summary>
    /// Returns 0 until it is loaded.
    /// </summary>
    public static int GetReputationCount()
    {
        return TableManager.g_Reputation.Count;
    }

    /// <summary>
    /// An empty g_TaskList is reloaded on every call.
    /// </summary>
    public static Tab_TaskList GetTaskListByID(int sKey)
    {
        if(TableManager.g_TaskList.Count == 0)
        {
            TableManager.InitTable_TaskList();
        }

        if(TableManager.g_TaskList.ContainsKey(sKey))
        {
            return TableManager.g_TaskList[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_TaskList> GetTaskList()
    {
        if(TableManager.g_TaskList.Count == 0)
        {
            TableManager.InitTable_TaskList();
        }

        return TableManager.g_TaskList;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetTaskListCount()
    {
        return TableManager.g_TaskList.Count;
    }

    /// <summary>
    /// Two lookups; unknown keys return null.
    /// </summary>
    public static Tab_EverydayLottery GetEverydayLotteryByID(int sKey)
    {
        if(TableManager.g_EverydayLottery.Count == 0)
        {
            TableManager.InitTable_EverydayLottery();
        }

        if(TableManager.g_EverydayLottery.ContainsKey(sKey))
        {
            return TableManager.g_EverydayLottery[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed; returns g_EverydayLottery, never null.
    /// </summary>
    public static Dictionary<int, Tab_EverydayLottery> GetEverydayLottery()
    {
        if(TableManager.g_EverydayLottery.Count == 0)
        {
            TableManager.InitTable_EverydayLottery();
        }

        return TableManager.g_EverydayLottery;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetEverydayLotteryCount()
    {
        return TableManager.g_EverydayLottery.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key 4 absent returns null.
    /// </summary>
    public static Tab_LotteryEvent GetLotteryEventByID(int sKey)
    {
        if(TableManager.g_LotteryEvent.Count == 0)
        {
            // A failed load leaves null results.
            TableManager.InitTable_LotteryEvent();
        }

        if(TableManager.g_LotteryEvent.ContainsKey(sKey))
        {
            return TableManager.g_LotteryEvent[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_LotteryEvent is returned.
    /// </summary>
    public static Dictionary<int, Tab_LotteryEvent> GetLotteryEvent()
    {
        if(TableManager.g_LotteryEvent.Count == 0)
        {
            TableManager.InitTable_LotteryEvent();
        }

        return TableManager.g_LotteryEvent;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetLotteryEventCount()
    {
        return TableManager.g_LotteryEvent.Count;
    }

    /// <summary>
    /// A source with no rows keeps g_LotteryPackage reloading.
    /// </summary>
    public static Tab_LotteryPackage GetLotteryPackageByID(int sKey)
    {
        if(TableManager.g_LotteryPackage.Count == 0)
        {
            TableManager.InitTable_LotteryPackage();
        }

        if(TableManager.g_LotteryPackage.ContainsKey(sKey))
        {
            return TableManager.g_LotteryPackage[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload.
    /// </summary>
    public static Dictionary<int, Tab_LotteryPackage> GetLotteryPackage()
    {
        if(TableManager.g_LotteryPackage.Count == 0)
        {
            TableManager.InitTable_LotteryPackage();
        }

        return TableManager.g_LotteryPackage;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetLotteryPackageCount()
    {
        return TableManager.g_LotteryPackage.Count;
    }

    /// <summary>
    /// ContainsKey first; a missing key gives null.
    /// </summary>
    public static Tab_OnLineReward GetOnLineRewardByID(int sKey)
    {
        if(TableManager.g_OnLineReward.Count == 0)
        {
            TableManager.InitTable_OnLineReward();
        }

        if(TableManager.g_OnLineReward.ContainsKey(sKey))
        {
            return TableManager.g_OnLineReward[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_OnLineReward, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_OnLineReward> GetOnLineReward()
    {
        if(TableManager.g_OnLineReward.Count == 0)
        {
            TableManager.InitTable_OnLineReward();
        }

        return TableManager.g_OnLineReward;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetOnLineRewardCount()
    {
        return TableManager.g_OnLineReward.Count;
    }

    /// <summary>
    /// Example: keys 1 and 2 loaded; key 1 returns a row, key 5 returns null.
    /// </summary>
    public static Tab_ToyLotterySetting GetToyLotterySettingByID(int sKey)
    {
        if(TableManager.g_ToyLotterySetting.Count == 0)
        {
            // The load result is discarded.
            TableManager.InitTable_ToyLotterySetting();
        }

        if(TableManager.g_ToyLotterySetting.ContainsKey(sKey))
        {
            return TableManager.g_ToyLotterySetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_ToyLotterySetting.
    /// </summary>
    public static Dictionary<int, Tab_ToyLotterySetting> GetToyLotterySetting()
    {
        if(TableManager.g_ToyLotterySetting.Count == 0)
        {
            TableManager.InitTable_ToyLotterySetting();
        }

        return TableManager.g_ToyLotterySetting;
    }

    /// <summary>
    /// Returns 0 until it is loaded.
    /// </summary>
    public static int GetToyLotterySettingCount()
    {
        return TableManager.g_ToyLotterySetting.Count;
    }

    /// <summary>
    /// An empty g_ToyRefreshSetting is reloaded on each call.
    /// </summary>
    public static Tab_ToyRefreshSetting GetToyRefreshSettingByID(int sKey)
    {
        if(TableManager.g_ToyRefreshSetting.Count == 0)
        {
            TableManager.InitTable_ToyRefreshSetting();
        }

        if(TableManager.g_ToyRefreshSetting.ContainsKey(sKey))
        {
            return TableManager.g_ToyRefreshSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_ToyRefreshSetting> GetToyRefreshSetting()
    {
        if(TableManager.g_ToyRefreshSetting.Count == 0)
        {
            TableManager.InitTable_ToyRefreshSetting();
        }

        return TableManager.g_ToyRefreshSetting;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetToyRefreshSettingCount()
    {
        return TableManager.g_ToyRefreshSetting.Count;
    }

    /// <summary>
    /// Two lookups; an absent key returns null.
    /// </summary>
    public static Tab_AwardLvSetting GetAwardLvSettingByID(int sKey)
    {
        if(TableManager.g_AwardLvSetting.Count == 0)
        {
            TableManager.InitTable_AwardLvSetting();
        }

        if(TableManager.g_AwardLvSetting.ContainsKey(sKey))
        {
            return TableManager.g_AwardLvSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed and returns g_AwardLvSetting.
    /// </summary>
    public static Dictionary<int, Tab_AwardLvSetting> GetAwardLvSetting()
    {
        if(TableManager.g_AwardLvSetting.Count == 0)
        {
            TableManager.InitTable_AwardLvSetting();
        }

        return TableManager.g_AwardLvSetting;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetAwardLvSettingCount()
    {
        return TableManager.g_AwardLvSetting.Count;
    }

    /// <summary>
    /// Example: key 3 present returns its row; key 4 absent returns null.
    /// </summary>
    public static Tab_Location GetLocationByID(int sKey)
    {
        if(TableManager.g_Location.Count == 0)
        {
            // Load failure goes unreported.
            TableManager.InitTable_Location();
        }

        if(TableManager.g_Location.ContainsKey(sKey))
        {
            return TableManager.g_Location[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live g_Location.
    /// </summary>
    public static Dictionary<int, Tab_Location> GetLocation()
    {
        if(TableManager.g_Location.Count == 0)
        {
            TableManager.InitTable_Location();
        }

        return TableManager.g_Location;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetLocationCount()
    {
        return TableManager.g_Location.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_Map reloading on each call.
    /// </summary>
    public static Tab_Map GetMapByID(int sKey)
    {
        if(TableManager.g_Map.Count == 0)
        {
            TableManager.InitTable_Map();
        }

        if(TableManager.g_Map.ContainsKey(sKey))
        {
            return TableManager.g_Map[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary forces a reload.
    /// </summary>
    public static Dictionary<int, Tab_Map> GetMap()
    {
        if(TableManager.g_Map.Count == 0)
        {
            TableManager.InitTable_Map();
        }

        return TableManager.g_Map;
    }

    /// <summary>
    /// No load here.
    /// </summary>
    public static int GetMapCount()
    {
        return TableManager.g_Map.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer; unknown keys give null.
    /// </summary>
    public static Tab_MapAtlas GetMapAtlasByID(int sKey)
    {
        if(TableManager.g_MapAtlas.Count == 0)
        {
            TableManager.InitTable_MapAtlas();
        }

        if(TableManager.g_MapAtlas.ContainsKey(sKey))
        {
            return TableManager.g_MapAtlas[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_MapAtlas, possibly empty.
    /// </summary>
    public static Dictionary<int, Tab_MapAtlas> GetMapAtlas()
    {
        if(TableManager.g_MapAtlas.Count == 0)
        {
            TableManager.InitTable_MapAtlas();
        }

        return TableManager.g_MapAtlas;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetMapAtlasCount()
    {
        return TableManager.g_MapAtlas.Count;
    }

    /// <summary>
    /// Example: rows 1 and 2 loaded; key 2 returns a row, key 3 returns null.
    /// </summary>
    public static Tab_MapEvent GetMapEventByID(int sKey)
    {
        if(TableManager.g_MapEvent.Count == 0)
        {
            // The load's bool is discarded.
            TableManager.InitTable_MapEvent();
        }

        if(TableManager.g_MapEvent.ContainsKey(sKey))
        {
            return TableManager.g_MapEvent[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_MapEvent.
    /// </summary>
    public static Dictionary<int, Tab_MapEvent> GetMapEvent()
    {
        if(TableManager.g_MapEvent.Count == 0)
        {
            TableManager.InitTable_MapEvent();
        }

        return TableManager.g_MapEvent;
    }

    /// <summary>
    /// Returns 0 until it is loaded.
    /// </summary>
    public static int GetMapEventCount()
    {
        return TableManager.g_MapEvent.Count;
    }

    /// <summary>
    /// An empty g_MapInfo triggers a load on each call.
    /// </summary>
    public static Tab_MapInfo GetMapInfoByID(int sKey)
    {
        if(TableManager.g_MapInfo.Count == 0)
        {
            TableManager.InitTable_MapInfo();
        }

        if(TableManager.g_MapInfo.ContainsKey(sKey))
        {
            return TableManager.g_MapInfo[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_MapInfo> GetMapInfo()
    {
        if(TableManager.g_MapInfo.Count == 0)
        {
            TableManager.InitTable_MapInfo();
        }

        return TableManager.g_MapInfo;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetMapInfoCount()
    {
        return TableManager.g_MapInfo.Count;
    }

    /// <summary>
    /// Two lookups; a missing key returns null.
    /// </summary>
    public static Tab_MapTemplet GetMapTempletByID(int sKey)
    {
        if(TableManager.g_MapTemplet.Count == 0)
        {
            TableManager.InitTable_MapTemplet();
        }

        if(TableManager.g_MapTemplet.ContainsKey(sKey))
        {
            return TableManager.g_MapTemplet[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed; returns g_MapTemplet, never null.
    /// </summary>
    public static Dictionary<int, Tab_MapTemplet> GetMapTemplet()
    {
        if(TableManager.g_MapTemplet.Count == 0)
        {
            TableManager.InitTable_MapTemplet();
        }

        return TableManager.g_MapTemplet;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetMapTempletCount()
    {
        return TableManager.g_MapTemplet.Count;
    }

    /// <summary>
    /// Example: key 1 present returns its row; key 9 absent returns null.
    /// </summary>
    public static Tab_NPCForce GetNPCForceByID(int sKey)
    {
        if(TableManager.g_NPCForce.Count == 0)
        {
            // A failed load is not reported.
            TableManager.InitTable_NPCForce();
        }

        if(TableManager.g_NPCForce.ContainsKey(sKey))
        {
            return TableManager.g_NPCForce[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// The live g_NPCForce is returned.
    /// </summary>
    public static Dictionary<int, Tab_NPCForce> GetNPCForce()
    {
        if(TableManager.g_NPCForce.Count == 0)
        {
            TableManager.InitTable_NPCForce();
        }

        return TableManager.g_NPCForce;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetNPCForceCount()
    {
        return TableManager.g_NPCForce.Count;
    }

    /// <summary>
    /// A source with no rows keeps g_NPCHero reloading.
    /// </summary>
    public static Tab_NPCHero GetNPCHeroByID(int sKey)
    {
        if(TableManager.g_NPCHero.Count == 0)
        {
            TableManager.InitTable_NPCHero();
        }

        if(TableManager.g_NPCHero.ContainsKey(sKey))
        {
            return TableManager.g_NPCHero[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary causes a reload.
    /// </summary>
    public static Dictionary<int, Tab_NPCHero> GetNPCHero()
    {
        if(TableManager.g_NPCHero.Count == 0)
        {
            TableManager.InitTable_NPCHero();
        }

        return TableManager.g_NPCHero;
    }

    /// <summary>
    /// No lazy load.
    /// </summary>
    public static int GetNPCHeroCount()
    {
        return TableManager.g_NPCHero.Count;
    }

    /// <summary>
    /// ContainsKey first; unknown keys give null.
    /// </summary>
    public static Tab_CityLvUpMessage GetCityLvUpMessageByID(int sKey)
    {
        if(TableManager.g_CityLvUpMessage.Count == 0)
        {
            TableManager.InitTable_CityLvUpMessage();
        }

        if(TableManager.g_CityLvUpMessage.ContainsKey(sKey))
        {
            return TableManager.g_CityLvUpMessage[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns g_CityLvUpMessage, empty rather than null after a failed load.
    /// </summary>
    public static Dictionary<int, Tab_CityLvUpMessage> GetCityLvUpMessage()
    {
        if(TableManager.g_CityLvUpMessage.Count == 0)
        {
            TableManager.InitTable_CityLvUpMessage();
        }

        return TableManager.g_CityLvUpMessage;
    }

    /// <summary>
    /// Current size.
    /// </summary>
    public static int GetCityLvUpMessageCount()
    {
        return TableManager.g_CityLvUpMessage.Count;
    }

    /// <summary>
    /// Example: keys 1 and 2 loaded; key 1 returns a row, key 3 returns null.
    /// </summary>
    public static Tab_PushCampaign GetPushCampaignByID(int sKey)
    {
        if(TableManager.g_PushCampaign.Count == 0)
        {
            // The load's result is not checked.
            TableManager.InitTable_PushCampaign();
        }

        if(TableManager.g_PushCampaign.ContainsKey(sKey))
        {
            return TableManager.g_PushCampaign[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the shared g_PushCampaign.
    /// </summary>
    public static Dictionary<int, Tab_PushCampaign> GetPushCampaign()
    {
        if(TableManager.g_PushCampaign.Count == 0)
        {
            TableManager.InitTable_PushCampaign();
        }

        return TableManager.g_PushCampaign;
    }

    /// <summary>
    /// Returns 0 until it is loaded.
    /// </summary>
    public static int GetPushCampaignCount()
    {
        return TableManager.g_PushCampaign.Count;
    }

    /// <summary>
    /// An empty g_PushReward is reloaded on each call.
    /// </summary>
    public static Tab_PushReward GetPushRewardByID(int sKey)
    {
        if(TableManager.g_PushReward.Count == 0)
        {
            TableManager.InitTable_PushReward();
        }

        if(TableManager.g_PushReward.ContainsKey(sKey))
        {
            return TableManager.g_PushReward[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Clearing the returned dictionary triggers a reload.
    /// </summary>
    public static Dictionary<int, Tab_PushReward> GetPushReward()
    {
        if(TableManager.g_PushReward.Count == 0)
        {
            TableManager.InitTable_PushReward();
        }

        return TableManager.g_PushReward;
    }

    /// <summary>
    /// Counts without loading.
    /// </summary>
    public static int GetPushRewardCount()
    {
        return TableManager.g_PushReward.Count;
    }

    /// <summary>
    /// Two lookups; an absent key returns null.
    /// </summary>
    public static Tab_ResourcesProduction GetResourcesProductionByID(int sKey)
    {
        if(TableManager.g_ResourcesProduction.Count == 0)
        {
            TableManager.InitTable_ResourcesProduction();
        }

        if(TableManager.g_ResourcesProduction.ContainsKey(sKey))
        {
            return TableManager.g_ResourcesProduction[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Loads if needed and returns g_ResourcesProduction.
    /// </summary>
    public static Dictionary<int, Tab_ResourcesProduction> GetResourcesProduction()
    {
        if(TableManager.g_ResourcesProduction.Count == 0)
        {
            TableManager.InitTable_ResourcesProduction();
        }

        return TableManager.g_ResourcesProduction;
    }

    /// <summary>
    /// Size only.
    /// </summary>
    public static int GetResourcesProductionCount()
    {
        return TableManager.g_ResourcesProduction.Count;
    }

    /// <summary>
    /// Example: key 2 present returns its row; key 3 absent returns null.
    /// </summary>
    public static Tab_ResourcesSetting GetResourcesSettingByID(int sKey)
    {
        if(TableManager.g_ResourcesSetting.Count == 0)
        {
            // Load failure is silent.
            TableManager.InitTable_ResourcesSetting();
        }

        if(TableManager.g_ResourcesSetting.ContainsKey(sKey))
        {
            return TableManager.g_ResourcesSetting[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live g_ResourcesSetting.
    /// </summary>
    public static Dictionary<int, Tab_ResourcesSetting> GetResourcesSetting()
    {
        if(TableManager.g_ResourcesSetting.Count == 0)
        {
            TableManager.InitTable_ResourcesSetting();
        }

        return TableManager.g_ResourcesSetting;
    }

    /// <summary>
    /// Returns 0 before a load.
    /// </summary>
    public static int GetResourcesSettingCount()
    {
        return TableManager.g_ResourcesSetting.Count;
    }

    /// <summary>
    /// A zero-row source keeps g_Skill reloading on every call; otherwise, example: key 1 loaded
    /// returns its row and key 2 absent returns null.
    /// </summary>
    public static Tab_Skill GetSkillByID(int sKey)
    {
        if(TableManager.g_Skill.Count == 0)
        {
            TableManager.InitTable_Skill();
        }

        if(TableManager.g_Skill.ContainsKey(sKey))
        {
            return TableManager.g_Skill[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Emptying the returned dictionary forces a reload of g_Skill.
    /// </summary>
    public static Dictionary<int, Tab_Skill> GetSkill()
    {
        if(TableManager.g_Skill.Count == 0)
        {
            TableManager.InitTable_Skill();
        }

        return TableManager.g_Skill;
    }

    /// <summary>
    /// No load on this path, so it returns 0 before g_Skill is filled.
    /// </summary>
    public static int GetSkillCount()
    {
        return TableManager.g_Skill.Count;
    }

    /// <summary>
    /// ContainsKey guards the indexer, so an unknown key gives null; an empty g_SkillLotteryConfig
    /// is loaded first.
    /// </summary>
    public static Tab_SkillLotteryConfig GetSkillLotteryConfigByID(int sKey)
    {
        if(TableManager.g_SkillLotteryConfig.Count == 0)
        {
            // The bool from this load is ignored, so failure shows only as null results.
            TableManager.InitTable_SkillLotteryConfig();
        }

        if(TableManager.g_SkillLotteryConfig.ContainsKey(sKey))
        {
            return TableManager.g_SkillLotteryConfig[ sKey ];
        }

        return null;
    }

    /// <summary>
    /// Returns the live g_SkillLotteryConfig after loading if needed; it is empty, not null, after
    /// a failed load.
    /// </summary>
    public static Dictionary<int, Tab_SkillLotteryConfig> GetSkillLotteryConfig()
    {
        if(TableManager.g_SkillLotteryConfig.Count == 0)
        {
            TableManager.InitTable_SkillLotteryConfig();
        }

        return TableManager.g_SkillLotteryConfig;
    }

    /// <summary>
    /// Reads the size of g_SkillLotteryConfig without loading, so it is 0 until another call has
    /// filled it.
    /// </summary>
    public static int GetSkillLotteryConfigCount()
    {
        return TableManager.g_SkillLotteryConfig.Count;
    }
}
}
