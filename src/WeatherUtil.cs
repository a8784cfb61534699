/*
 * Static helpers that pick scenes and visuals from tables. GetSlgSceneName and GetBattleSceneName
 * map a terrain id through the map template to a scene row, return its day or night scene name and
 * randomly draw an effect group id into the out parameter. GetDayOrNight chooses which variant to
 * ask for, GetEffectByName instantiates an effect prefab from Resources, and GetMaterial loads the
 * building material set for the terrain's SLG scene.
 */
using UnityEngine;
using VelbeRio.Table;

public class WeatherUtil {
	const string WeatherEffectPath="Effect/Dynamic Climate Effect/";
	const string BuildingMaterialPath = "BuildingMaterials/";
	public enum DayOrNight
	{
		UnDefine=0,
		Day=1,
		Night=2
	}

    

    /// <summary>
    /// When the terrain id is missing from the map template table, an error is logged and terrain 1
    /// is used instead. Effect ids are counted only up to the first non-positive entry: for ids 5,
    /// 8, 0, 7, len is 2 and the pick is 5 or 8, never 7. If the first entry is not positive,
    /// Range(0,0) yields 0 and entry 0 is returned as it is.
    /// </summary>
    public static string GetSlgSceneName(int _terrid, DayOrNight _dayOrNight, out int sceneEffectGroup)
	{
		string name = string.Empty;
		
		Tab_MapTemplet tabMapTemplet = TableManager.GetMapTempletByID(_terrid);
		if(tabMapTemplet==null){
			Debug.LogError(string.Format("terrid {0} not in map templet",_terrid));
			_terrid = 1;
			tabMapTemplet = TableManager.GetMapTempletByID(_terrid);
		}
		Tab_SLGSence tabSLGSence = TableManager.GetSLGSenceByID(tabMapTemplet.SLGSenceID);
		name = tabSLGSence.SenceName;	
		int len = 0;
		for(int i=0;i<tabSLGSence.GetSceneEffectIDCount();i++)
		{
			if(tabSLGSence.GetSceneEffectIDbyIndex(i)>0)
				len++;
			else break;
		}
		int index = Random.Range(0,len);
		sceneEffectGroup = tabSLGSence.GetSceneEffectIDbyIndex(index);

        // For night, the scene name and the effect group are replaced from the night columns; the
        // day draw above still runs first.
        if (_dayOrNight == DayOrNight.Night)
        {
            name = tabSLGSence.SenceNameNight;
            len = 0;
            for (int i = 0; i < tabSLGSence.GetSceneEffectNightIDCount(); i++)
            {
                if (tabSLGSence.GetSceneEffectNightIDbyIndex(i) > 0)
                    len++;
                else break;
            }
            index = Random.Range(0, len);
            sceneEffectGroup = tabSLGSence.GetSceneEffectNightIDbyIndex(index);
        }
		
		return name;
	}

	//获得战场场景
	public static string GetBattleSceneName(int _terrid, DayOrNight _dayOrNight ,out int sceneEffectGroup)
	{
		string name = string.Empty;

		Tab_MapTemplet tabMapTemplet = TableManager.GetMapTempletByID(_terrid);
		if(tabMapTemplet==null){
			Debug.LogError(string.Format("terrid {0} not in map templet",_terrid));
			_terrid = 1;
			tabMapTemplet = TableManager.GetMapTempletByID(_terrid);
		}
		//新手教程第一次战斗特殊处理
		Tab_BattleSence tabBattleScene = null;
		// The checks run in a fixed order: tutorial first battle, ancient tower, new raid, extra,
		// boss rush, then ladder. The map template's own battle scene is used only when none of
		// these applies.
		if (Tutorial.IsFirstBattle()) {	
			tabBattleScene = TableManager.GetBattleSenceByID(Global.ANCIENT_TOWER_BATTLE_SCENE_BOSS_DRAGON_GREEN);
		}
		else if(SlgManager.isAncientTowerBattle)
		{
			// The dragon check looks at the army that is not the player's own: the defender when
			// the player attacks, otherwise the attacker.
			NwSlgArmy army;
			if(SlgManager.Attacker.m_isMyself)
			{
				army = SlgManager.BeAttacker;
			}
			else
			{
				army = SlgManager.Attacker;
			}
			bool haveDragon = GlobalFunction.CheckArmyHaveDragon(army);
			if(haveDragon)
			{
				var unitAttribute = TableManager.GetUnitAttributeByID(army.m_newHero.UnitId);
				// Only DBSaveId values 31, 32 and 33 select a dragon scene. Any other dragon
				// falls back to the boss or normal tower scene.
				if(unitAttribute.DBSaveId == 31)
				{
					tabBattleScene = TableManager.GetBattleSenceByID(Global.ANCIENT_TOWER_BATTLE_SCENE_BOSS_DRAGON_GREEN);
				}
				else if(unitAttribute.DBSaveId == 32)
				{
					tabBattleScene = TableManager.GetBattleSenceByID(Global.ANCIENT_TOWER_BATTLE_SCENE_BOSS_DRAGON_BLUE);
				}
				else if(unitAttribute.DBSaveId == 33)
				{
					tabBattleScene = TableManager.GetBattleSenceByID(Global.ANCIENT_TOWER_BATTLE_SCENE_BOSS_DRAGON_BLACK);
				}
				else if(LobbyNetworkManager.playerAncientTower.GetCurEnemy().isBoss == 1)
				{
					tabBattleScene = TableManager.GetBattleSenceByID(Global.ANCIENT_TOWER_BATTLE_SCENE_BOSS);
				}
				else
				{
					tabBattleScene = TableManager.GetBattleSenceByID(Global.ANCIENT_TOWER_BATTLE_SCENE_NORMAL);
				}
			}
			else if(LobbyNetworkManager.playerAncientTower.GetCurEnemy().isBoss == 1)
			{
				tabBattleScene = TableManager.GetBattleSenceByID(Global.ANCIENT_TOWER_BATTLE_SCENE_BOSS);
			}
			else
			{
				tabBattleScene = TableManager.GetBattleSenceByID(Global.ANCIENT_TOWER_BATTLE_SCENE_NORMAL);
			}
		}
		 else if (SlgManager.IsInNewRaid)
		{
			tabBattleScene = TableManager.GetBattleSenceByID(Global.RAID_BATTLE_SCENE);
		} 
		else if(SlgManager.isExtraBattle)
		{
			tabBattleScene = TableManager.GetBattleSenceByID(Global.EXTRA_ENEMY_BATTLE_SCENE);
		}
		else if(SlgManager.isBossRushBattle)
		{
			Tab_BossRush tabBossRush = TableManager.GetBossRushByID(SlgManager.selBossRushId);
			tabBattleScene = TableManager.GetBattleSenceByID(tabBossRush.BattleSence);
		}
		else if(SlgManager.isLadderBattle)
		{
			tabBattleScene = TableManager.GetBattleSenceByID(Global.LADDER_BATTLE_SCENE);
		}
		else
		{
			tabBattleScene = TableManager.GetBattleSenceByID(tabMapTemplet.BattleSenceID);
		}
		// Day and night effect groups are drawn the same way as in GetSlgSceneName, counting only
		// the leading positive ids.
		name = tabBattleScene.SenceName;
		int len = 0;
		for(int i=0;i<tabBattleScene.GetSceneEffectIDCount();i++)
		{
			if(tabBattleScene.GetSceneEffectIDbyIndex(i)>0)
				len++;
			else break;
		}
		int index = Random.Range(0,len);
		sceneEffectGroup = tabBattleScene.GetSceneEffectIDbyIndex(index);
		if(_dayOrNight==DayOrNight.Night)
		{
			name = tabBattleScene.SenceNameNight;
			len = 0;
			for(int i=0;i<tabBattleScene.GetSceneEffectNightIDCount();i++)
			{
				if(tabBattleScene.GetSceneEffectNightIDbyIndex(i)>0)
					len++;
				else break;
			}
			index = Random.Range(0,len);
			sceneEffectGroup = tabBattleScene.GetSceneEffectNightIDbyIndex(index);
		}
		if(DebugController.Inst.weatherDebug)
			Debug.Log("sceneEffectGroup "+sceneEffectGroup);
		
		return name;
	}

	public static DayOrNight GetDayOrNight()
	{
		var hour = System.DateTime.Now.Hour;
		DayOrNight _dayOrNight = DayOrNight.Night;
		if(hour >= 7 && hour <=17 ){
			_dayOrNight = DayOrNight.Day;
		}

        // Sets Day whatever the hour test above chose, so every call returns Day.
        _dayOrNight = DayOrNight.Day;

		return _dayOrNight;
	}

    /// <summary>
    /// Loads the named prefab from the weather effect folder in Resources and returns a new
    /// instance on each call, or null if no prefab of that name loads.
    /// </summary>
    public static GameObject GetEffectByName(string _name)
    {
        GameObject prefab = Resources.Load(WeatherEffectPath + _name) as GameObject;
        if (prefab != null)
        {
            GameObject gobj = Object.Instantiate(prefab) as GameObject;
            return gobj;
        }
        return null;
    }

    /// <summary>
    /// Finds the position in the material row whose SLG scene matches the terrain's scene, taking
    /// the last match because the loop runs to the end. It then loads the day or night material set
    /// at that same position from the building materials folder. Returns null when the material
    /// row, the template, a scene match or the material set is missing.
    /// </summary>
    public static Material GetMaterial(int materialId, int _terrid, DayOrNight _dayOrNight)
    {
        Material mtl = null;
        Tab_BuildingBaseMaterial tabMaterial = TableManager.GetBuildingBaseMaterialByID(materialId);
        if (tabMaterial != null)
        {
            Tab_MapTemplet tabMapTemplet = TableManager.GetMapTempletByID(_terrid);
            if (tabMapTemplet != null)
            {
                int sceneId = tabMapTemplet.SLGSenceID;
                int index = -1;
                for (int j = 0; j < tabMaterial.GetSLGSceneIDCount(); j++)
                {
                    if (tabMaterial.GetSLGSceneIDbyIndex(j) == sceneId)
                    {
                        index = j;
                    }
                }
                if (index != -1)
                {
                    int materialIndex = tabMaterial.GetMaterialSetDaybyIndex(index);
                    if (_dayOrNight == DayOrNight.Night)
                    {
                        materialIndex = tabMaterial.GetMaterialSetNightbyIndex(index);
                    }
                    Tab_MaterialSet tabMtlSet = TableManager.GetMaterialSetByID(materialIndex);
                    if (tabMtlSet != null)
                    {
                        mtl = Resources.Load(BuildingMaterialPath + tabMtlSet.Material) as Material;
                    }
                }
            }
        }
        return mtl;
    }
}
