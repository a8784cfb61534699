/*
 * Builds and holds a unit's display and battle data, and renders its 3D model into UI icon
 * textures. One of the Init overloads must be called first: it sets the id and fills stats from
 * the unit attribute table. It then fills the parallel skill id and level lists from one of three
 * sources: the player's own troop data, the enemy army unit, or the NPC settings table. The icon
 * methods read that id to find a prefab name and share one cached Actor per prefab through
 * UITroopControl.Active.m_iconActorMap. The icon's camera renders the Actor into a texture slot
 * picked by index.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

public class Unit
{
	/// <summary>
	/// Result of CreateIconObj: Failure when no attribute row exists or the prefab has no Actor,
	/// CreateNew when an Actor was just instantiated and cached, AlreadyExist when a cached one was
	/// reused.
	/// </summary>
	public enum CreateRes { Failure = 0, CreateNew, AlreadyExist };
	
	/// <summary>
	/// Folder prefix joined with a prefab name for Resources.Load.
	/// </summary>
	static public string Path = "Actor/" ;
	public int			                    id ;
	
	public int 				                troopClass 	;
	public int 				                extraId1 	;
	public int 				                extraId2 	;
	public int				                name 		;
	public int				                level 		;
	public int				                headIcon 	;
	public int				                hp 			;
	public int				                power 		;
	public float                               death 		;
	public int				                coinCost 	;
	public int				                soulCost	;
	public int				                soldierCost ;
	/// <summary>
	/// The skill lists are parallel by position: entry i of an id list pairs with entry i of the
	/// matching Lv list, and of autoSkillItemIdList for auto skills.
	/// </summary>
	public List<int>			            autoSkillIdList		= new List<int> ();
	public List<int>			            autoSkillLvList		= new List<int> ();
	public List<int>			            autoSkillItemIdList	= new List<int> ();
	public List<int>			            commandSkillIdList	= new List<int> ();
	public List<int>			            commandSkillLvList	= new List<int> ();
	public List<int>			            passiveSkillIdList	= new List<int> ();
	public List<int>			            passiveSkillLvList	= new List<int> ();
	public List<int>			            costumeSkillIdList	= new List<int> ();
	public List<int>			            costumeSkillLvList	= new List<int> ();
	
	public int npcPointLv;
	public int model;
	
	public int                                 itemCommondId;
	public int                                 itemSacristyId ;
	public int                                 itemSacristyCount ;
	public int 				                num ;
	public Actor				            iconActor;
	public bool				                isNew = false;
	
	/// <summary>
	/// Looping action played on a freshly created icon Actor.
	/// </summary>
	private string							m_idleActionName = Global.ActionIdleUI;

    /// <summary>
    /// Copies stats and the auto and command skill id lists into new lists, so later edits to
    /// either unit do not affect the other. The other skill lists keep this unit's contents. The
    /// Actor reference is shared, not cloned, and num is reset to 0.
    /// </summary>
    public void Copy(Unit unit){
		id 			                = unit.id;
		troopClass 	                = unit.troopClass;
		extraId1 	                = unit.extraId1;
		extraId2 	                = unit.extraId2;
		name 		                = unit.name;
		level 		                = unit.level;
		headIcon 	                = unit.headIcon;
		hp 			                = unit.hp;
		power 		                = unit.power;
		coinCost 	                = unit.coinCost;
		soulCost 	                = unit.soulCost;
		soldierCost 	            = unit.soldierCost;
		
		autoSkillIdList             = new List<int>(unit.autoSkillIdList);
		commandSkillIdList	        = new List<int>(unit.commandSkillIdList);

		num 		                = 0;
		death                       = unit.death;
		iconActor 	                = unit.iconActor;
		isNew 		                = unit.isNew;
		npcPointLv = unit.npcPointLv;
    }

    /// <summary>
    /// All shorter Init overloads end here. The id must be set before InitUnitData, because every
    /// table lookup there is keyed by it.
    /// </summary>
    public void Init(int _Id, int _troopClass, NwSlgArmyUnit armyUnit, bool createActor = false)
    {
	    id = _Id;
	    troopClass = _troopClass;
	    
	    InitUnitData(armyUnit, createActor);
    }
	
	/// <summary>
	/// If the attribute row for the id is missing, nothing is changed. Otherwise stats come from
	/// the row and the skill lists are rebuilt from scratch. Which source fills them depends on
	/// armyUnit: null or own army, enemy army, or an NPC row.
	/// </summary>
	void InitUnitData(NwSlgArmyUnit armyUnit, bool createActor)
	{
		Tab_UnitAttribute 	attrTable 	= TableManager.GetUnitAttributeByID(id);
		
		if(attrTable != null){
			name 		                = attrTable.DisplayName;
			level 		                = attrTable.Level;
			headIcon 	                = attrTable.Portrait;
			hp 			                = attrTable.Hp;
			power 		                = attrTable.Power;
			coinCost 	                = attrTable.Coin;
			soulCost 	                = attrTable.Soul;
			soldierCost 	            = attrTable.Soldier;
			death 		                = attrTable.Death;
			num 		                = 0;
				
			Actor	actor = null;
			if(createActor){
				
				// A null armyUnit or any armyType other than 2 uses the player's prefab. Type 2
				// uses the enemy prefab picked from the unit's model.
				string prefabName = (armyUnit == null || armyUnit.armyType != 2)? GlobalFunction.GetMySelfPrefabName(attrTable) : GlobalFunction.GetEnemyPrefabName(armyUnit.model ,attrTable);
				
				// Only the prefab asset is loaded, not instantiated. The Actor it yields serves
				// only as the gate below: with createActor set, skills are filled only if that
				// prefab has an Actor.
				GameObject actorObj = (GameObject)Resources.Load(Path + prefabName);
				actor = actorObj.GetComponent<Actor>();
			}
			
			// Cleared first so repeated Init calls on the same instance do not pile up skills.
			autoSkillIdList.Clear();
			autoSkillLvList.Clear();
			autoSkillItemIdList.Clear();
			commandSkillIdList.Clear();
			commandSkillLvList.Clear();
			passiveSkillIdList.Clear();
			passiveSkillLvList.Clear();
			costumeSkillIdList.Clear();
			costumeSkillLvList.Clear();
			
			// A null armyUnit is treated as the player's own unit, so the enemy and NPC branches
			// are only reached with a non-null armyUnit.
			if(armyUnit == null || armyUnit.IsMySelfArmy()){
				
				PlayerArmyTroop 	PArmyTroop 	            = LobbyNetworkManager.playerArmyTroop;
				// The player's saved troop is keyed by the attribute row's DBSaveId, not by the
				// unit id. If no saved troop is found, the skill lists stay empty.
				NwArmyTroop	      	armtyroop 	            = PArmyTroop.GetArmyTroopById(attrTable.DBSaveId);
				
				
				if(actor != null || createActor == false){
					
					if(armtyroop != null){
				
						if(Tutorial.IsFirstBattle() == true) {
							autoSkillIdList.AddRange(armtyroop.m_autoskillid);
							autoSkillLvList.AddRange(armtyroop.m_autoskillLv);
							autoSkillItemIdList.AddRange(armtyroop.m_autoskillItemId);
							commandSkillIdList.AddRange(armtyroop.GetEffectCommandSkillId());
							commandSkillLvList.AddRange(armtyroop.m_commondskillLv);
							passiveSkillIdList.AddRange(armtyroop.m_passiveskillid);
							passiveSkillLvList.AddRange(armtyroop.m_passiveskillLv);
							
							itemCommondId = armtyroop.itemCommondId;
							itemSacristyId = armtyroop.itemSacristyId;
							itemSacristyCount = armtyroop.itemSacristyCount;
						} else {
							autoSkillIdList.AddRange(armtyroop.m_autoskillid);
							autoSkillLvList.AddRange(armtyroop.m_autoskillLv);
							autoSkillItemIdList.AddRange(armtyroop.m_autoskillItemId);
							commandSkillIdList.AddRange(armtyroop.GetEffectCommandSkillId());
							commandSkillLvList.AddRange(armtyroop.m_commondskillLv);
							passiveSkillIdList.AddRange(armtyroop.m_passiveskillid);
							passiveSkillLvList.AddRange(armtyroop.m_passiveskillLv);

							itemCommondId = armtyroop.itemCommondId;
							itemSacristyId = armtyroop.itemSacristyId;
							itemSacristyCount = armtyroop.itemSacristyCount;
						}
						
						// A positive model id leads to a costume skill. The id is looked up in the
						// actor prefab table, whose CostumeSkill names an item. That item's equip
						// effect index 0 is used as the skill id and index 1 as its level.
						model = armtyroop.GetMySelfEffectModelId();
						
						if(model > 0){
							Tab_ActorPrefab modelTable = TableManager.GetActorPrefabByID(model);
							
							if(modelTable != null){
								Tab_Item equipEffect = TableManager.GetItemByID(modelTable.CostumeSkill);
								
								if(equipEffect != null){
									costumeSkillIdList.Add(equipEffect.GetEquipEffectProbyIndex(0));
									costumeSkillLvList.Add(equipEffect.GetEquipEffectProbyIndex(1));
								}
							}
						}
					}
				}
			
			} else if(armyUnit.IsEnemyArmy()){
			
				// Enemy skills and items are taken straight from the network army unit rather than
				// from local player data.
				if(actor != null || createActor == false){
					
					if (armyUnit != null) {
					
						autoSkillIdList.AddRange(armyUnit.autoSkillList);
						autoSkillLvList.AddRange(armyUnit.autoSkillLvList);
						autoSkillItemIdList.AddRange(armyUnit.autoSkillItemIdList);
						commandSkillIdList.AddRange(armyUnit.commondSkillList);
						commandSkillLvList.AddRange(armyUnit.commondSkillLvList);
						passiveSkillIdList.AddRange(armyUnit.passiveSkillList);
						passiveSkillLvList.AddRange(armyUnit.passiveSkillLvList);
						
						itemCommondId = armyUnit.itemCommondId;
						itemSacristyId = armyUnit.itemSacristyId;
						itemSacristyCount = armyUnit.itemSacristyCount;
	
						// The enemy's model field drives the same costume skill lookup as for the
						// player's own troop.
						model = armyUnit.model;
						
							if(model > 0){
								Tab_ActorPrefab modelTable = TableManager.GetActorPrefabByID(model);
								
								if(modelTable != null){
									Tab_Item equipEffect = TableManager.GetItemByID(modelTable.CostumeSkill);
									
									if(equipEffect != null){
										costumeSkillIdList.Add(equipEffect.GetEquipEffectProbyIndex(0));
										costumeSkillLvList.Add(equipEffect.GetEquipEffectProbyIndex(1));
									}
								}
							}
					}
				}
				
			} else if(attrTable.IsNpc > 0){
				
				// The NPC point level later feeds the level computation. With no army unit it
				// keeps its earlier value, which is 0 on a fresh instance.
				if (armyUnit != null) {
					npcPointLv = armyUnit.powLv;
				}
				
				Tab_NpcUnitSetting	unitSettingTable	= TableManager.GetNpcUnitSettingByID(attrTable.IsNpc);
				
				if(unitSettingTable != null){
					
					// Slots with a non-positive skill id are skipped. Each kept slot adds to all
					// three auto lists, with item id 0, so the lists stay the same length.
					int count = unitSettingTable.GetAutoSkillCount();
					
					for(int i=0; i < count; i++){
						int skillId = unitSettingTable.GetAutoSkillbyIndex(i);
						int skillLv = unitSettingTable.GetAutoSkillLvbyIndex(i);
						
						if(skillId > 0){
							autoSkillIdList.Add(skillId);
							autoSkillLvList.Add(skillLv);
							autoSkillItemIdList.Add(0);
						}
						
					}
					
					if(unitSettingTable.CommondSkill > 0){
						commandSkillIdList.Add(unitSettingTable.CommondSkill);
						commandSkillLvList.Add(unitSettingTable.CommondSkillLv);
					}

					if(unitSettingTable.PassiveSkill > 0){
						passiveSkillIdList.Add(unitSettingTable.PassiveSkill);
						passiveSkillLvList.Add(unitSettingTable.PassiveSkillLv);
					}
					
					itemSacristyCount = 1; //NPC owner will get all npc resource.
				}
				
				// NPC level overrides the table level. It is computed from the unit id and
				// npcPointLv.
				level = GlobalFunction.CountUnitLevel(id, npcPointLv);
			}
			
			// Runs for every branch once the attribute row exists, keyed by DBSaveId like the
			// troop lookup.
			isNew = LobbyNetworkManager.playerUnlock.SoldierIsNew(attrTable.DBSaveId);
		}
	}

    /// <summary>
    /// Shorthand for troop class 0, no army unit and no actor check, which takes the own-army
    /// branch of InitUnitData.
    /// </summary>
    public void Init(int _Id)
    {
	    Init(_Id, 0, null);
    }
    
    public void Init(int _Id, int _TroopClass)
    {
	    Init(_Id, _TroopClass, null);
    }
    
    /// <summary>
    /// With a non-null army unit, the enemy or NPC branch may be chosen. Troop class is left at 0.
    /// </summary>
    public void Init(int _Id, NwSlgArmyUnit armyUnit)
    {
		Init(_Id, 0, armyUnit);
    }

    /// <summary>
    /// Returns true only when the attribute row exists, its IsNpc value finds an NPC settings row,
    /// and that row's IsBoss equals 1.
    /// </summary>
    public bool IsBoss()
    {
		Tab_UnitAttribute 	attrTable 	= TableManager.GetUnitAttributeByID(id);
		if(attrTable != null){
			Tab_NpcUnitSetting npcSettingTable = TableManager.GetNpcUnitSettingByID(attrTable.IsNpc);
			if(npcSettingTable != null && npcSettingTable.IsBoss == 1){
				return true;
			}
		}
		return false;
    }
	
	/// <summary>
	/// Reuses an icon Actor per prefab name. A new one is made when the name is absent or its
	/// cached entry has been destroyed, since Unity objects compare equal to null then.
	/// </summary>
	public CreateRes CreateIconObj()
	{
		Tab_UnitAttribute 	attrTable 	= TableManager.GetUnitAttributeByID(id);
		
		if(attrTable != null){
			string prefabName = GlobalFunction.GetMySelfPrefabName(attrTable);
			
			// Keyed by prefab name, not unit id, so different units sharing a prefab share one
			// icon Actor.
			if(!UITroopControl.Active.m_iconActorMap.ContainsKey(prefabName) || UITroopControl.Active.m_iconActorMap[prefabName] == null)
			{
				GameObject 	loadActorAsset 	= (GameObject)Resources.Load(Path + prefabName);
				GameObject 	iconObj 		= (GameObject)GameObject.Instantiate(loadActorAsset);

				iconActor 			        = iconObj.GetComponent<Actor>();

				if(iconActor == null){
					return CreateRes.Failure;
				}
			
				// The Actor is made kinematic so physics does not move it while it sits in the
				// icon area.
				iconActor.CreateManagersMini();
				iconActor.rigidbody.isKinematic = true;
				UITroopControl.Active.m_iconActorMap[prefabName] = iconActor;
				
				int numberOfIconActor = UITroopControl.Active.m_iconActorMap.Count;
				// Each new icon Actor is stacked 100 units higher than the last, using the map
				// count after insertion. For example, the third cached Actor lands at (500, 800,
				// 0).
				iconObj.transform.position = new Vector3(500, 500+(100*numberOfIconActor), 0);
				// Left inactive and not playing, so callers decide when to show and animate it.
				iconObj.SetActive(false);
				iconActor.m_actionManager.m_isPlaying = false;
				
				return CreateRes.CreateNew;
				
			} else {
				
				iconActor = UITroopControl.Active.m_iconActorMap[prefabName];
				
				// A reused but hidden Actor has its action playback stopped before the caller
				// reactivates it.
				if(!iconActor.gameObject.activeSelf){
					iconActor.m_actionManager.m_isPlaying = false;
				}
				
				return CreateRes.AlreadyExist;
			}
		}
		
		return CreateRes.Failure;
		
	}
	
	
	/// <summary>
	/// Shows this unit's Actor and points its icon camera at it. The result is rendered into slot
	/// index of ChooseUnitIconTexture.
	/// </summary>
	public void CreateIconObj(int index)
	{
		CreateRes createRes = CreateIconObj();
		
		if(createRes != CreateRes.Failure) {

			if(!iconActor)
			{
				return;
			}

			if(iconActor.gameObject){
				iconActor.gameObject.SetActive(true);
			}

            // The camera instance is created once per Actor and kept on it, so cached Actors reuse
            // it.
            if(iconActor.m_iconCameraObj == null)
    		{
	            iconActor.m_iconCameraObj = (GameObject)GameObject.Instantiate(iconActor.m_iconCameraPrefab);
            }

			if(iconActor.m_iconCameraObj)
			{
                iconActor.m_iconCameraObj.transform.parent = iconActor.m_meshObject.transform;
				// The prefab's world position is used as a local offset under the mesh object.
				iconActor.m_iconCameraObj.transform.localPosition = iconActor.m_iconCameraPrefab.transform.position;

				AnimationAndBindViewer temp = iconActor.m_uiPivotObject.GetComponentInChildren<AnimationAndBindViewer>();
				if(temp)
				{
					// When the model has a CameraTarget child, the camera looks at it and takes
					// its local height.
					Transform lookAtTrans = temp.gameObject.transform.FindChild("CameraTarget");
					GameObject lookAtObj = lookAtTrans != null ? lookAtTrans.gameObject : null;
					if (lookAtObj != null)
					{
						iconActor.m_iconCameraObj.GetComponent<CameraLookAt>().lookObj = lookAtObj;
					    Vector3 tempPos = iconActor.m_iconCameraObj.transform.localPosition;
					    tempPos.y = lookAtObj.transform.localPosition.y;
					    iconActor.m_iconCameraObj.transform.localPosition = tempPos;
						Camera camera = iconActor.m_iconCameraObj.GetComponent<Camera>();
						Camera camera1 = iconActor.m_iconCameraPrefab.GetComponent<Camera>();
						// Scales the prefab camera's size by pivot scale over mesh prefab scale.
						// For example, pivot scale 2, prefab size 1.5 and mesh prefab scale 1 give
						// a size of 3.
						camera.orthographicSize = iconActor.m_uiPivotObject.transform.localScale.x * camera1.orthographicSize / iconActor.m_meshModePrefab.transform.localScale.x  ;
					}
				}
			}

			if(iconActor.m_iconCameraObj)
			{
                // The idle loop is started only on a newly created Actor. A reused Actor keeps
                // whatever it was playing.
                if(createRes == CreateRes.CreateNew)
                {
                    iconActor.m_actionManager.PlayLoop(m_idleActionName);
                }
                GlobalFunction.SetRenderTexture(iconActor.m_iconCameraObj.GetComponent<Camera>(), UITroopControl.Active.ChooseUnitIconTexture[index], 0.1f, iconActor.m_actionManager);
			}

			// Toggling the camera off and on runs its OnDisable and OnEnable handlers again after
			// the target changes.
			iconActor.m_iconCameraObj.SetActive(false);
			iconActor.m_iconCameraObj.SetActive(true);
		}
	}
	
    /// <summary>
    /// Rebinds an existing icon camera to a choose-unit texture slot, passing no action manager. It
    /// needs iconActor set by an earlier CreateIconObj.
    /// </summary>
    public void RefreshChooseUnit(int index)
    {
        if (iconActor.m_iconCameraObj)
        {
            GlobalFunction.SetRenderTexture(iconActor.m_iconCameraObj.GetComponent<Camera>(), UITroopControl.Active.ChooseUnitIconTexture[index], 0.1f, null);
            iconActor.m_iconCameraObj.SetActive(false);
            iconActor.m_iconCameraObj.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the Actor and detaches the camera's render target, so it stops drawing into the UI
    /// texture.
    /// </summary>
    public void StopCameraRender()
    {
        if (iconActor)
        {
            if (iconActor.gameObject)
            {
                iconActor.gameObject.SetActive(false);
            }

            if (iconActor.m_iconCameraObj)
            {
                Camera unitcamera = iconActor.m_iconCameraObj.GetComponent<Camera>();
                unitcamera.targetTexture = null;
            }
        }
    }

    /// <summary>
    /// Army slots are numbered two per army: army 1, unit 1 gives index 3.
    /// </summary>
    public void CreateArmyUnitObj(int indexArmy,int indexUnit)
    {
        CreateRes createRes = CreateIconObj();
        int index = indexArmy * 2 + indexUnit;

        if (createRes != CreateRes.Failure)
        {
            if (iconActor.gameObject)
            {
                iconActor.gameObject.SetActive(true);
            }

            if (iconActor.m_iconCameraObj == null)
            {
                iconActor.m_iconCameraObj = (GameObject)GameObject.Instantiate(iconActor.m_iconCameraPrefab);
            }

            if (iconActor.m_iconCameraObj)
            {
                iconActor.m_iconCameraObj.transform.parent = iconActor.m_meshObject.transform;
                iconActor.m_iconCameraObj.transform.localPosition = iconActor.m_iconCameraPrefab.transform.position;

                AnimationAndBindViewer temp = iconActor.m_uiPivotObject.GetComponentInChildren<AnimationAndBindViewer>();
                if (temp)
                {
                    Transform lookAtTrans = temp.gameObject.transform.FindChild("CameraTarget");
                    GameObject lookAtObj = lookAtTrans != null ? lookAtTrans.gameObject : null;
                    if (lookAtObj != null)
                    {
                        iconActor.m_iconCameraObj.GetComponent<CameraLookAt>().lookObj = lookAtObj;
                        Vector3 tempPos = iconActor.m_iconCameraObj.transform.localPosition;
                        tempPos.y = lookAtObj.transform.localPosition.y;
                        iconActor.m_iconCameraObj.transform.localPosition = tempPos;
                        Camera camera = iconActor.m_iconCameraObj.GetComponent<Camera>();
                        Camera camera1 = iconActor.m_iconCameraPrefab.GetComponent<Camera>();
                        camera.orthographicSize = iconActor.m_uiPivotObject.transform.localScale.x * camera1.orthographicSize / iconActor.m_meshModePrefab.transform.localScale.x;
                    }
                }

                Camera cameraObj = iconActor.m_iconCameraObj.GetComponent<Camera>();
                if (cameraObj != null)
                {
                    if (createRes == CreateRes.CreateNew)
                    {
                        iconActor.m_actionManager.PlayLoop(m_idleActionName);
                    }
                    
                    // If the unit also has a choose-unit slot, that texture is used. Otherwise the
                    // army slot texture is used.
                    int indexPic = UITroopControl.Active.GetIndex(id);
                    
                    if(indexPic >= 0 )
                        GlobalFunction.SetRenderTexture(cameraObj, UITroopControl.Active.ChooseUnitIconTexture[indexPic], 0.1f, iconActor.m_actionManager);
                    else
                        GlobalFunction.SetRenderTexture(cameraObj, UITroopControl.Active.ArmyUnitIconTexture[index], 0.1f, iconActor.m_actionManager);
                }
            }

            // Records the camera under the army slot index in m_armyUnitCameraMap.
            UITroopControl.Active.m_armyUnitCameraMap[index] = iconActor.m_iconCameraObj;

            iconActor.m_iconCameraObj.SetActive(false);
            iconActor.m_iconCameraObj.SetActive(true);
        }
    }
	
}
