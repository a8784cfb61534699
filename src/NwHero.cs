/*
 * Holds one hero's data in the client: base stats from a table row or the server, bonus stats,
 * skill slots and five equipment slots. It turns these into battle numbers. Data arrives through
 * InitDataFromTable or FromSFSObject, leaves through ToSFSObject, and CloneTo copies it into
 * another hero. equipMap stores the uuid in each slot, and equipList holds a local copy of the
 * item in the same slot, so code that changes one usually has to change the other. The attribute
 * getters add table values, hero fields and sums from equipList, and the composite and weight
 * methods build on those getters.
 */
using System.Collections.Generic;
using UnityEngine;

public class NwHero
{
	/// <summary>
	/// Number of equipment slots. It sizes equipList in the constructor, the default equipMap built
	/// from a table row, and the slot scans in CheckHeroHaveEquip and InitEquipList.
	/// </summary>
	private const int BaseHeroEquipNum = 5;
	/// <summary>
	/// Number of skill-book slots that InitDataFromTable creates, each starting at 0.
	/// </summary>
	private const int BaseHeroBookSkillNum = 8;

	private string uuid = string.Empty;
	private int heroDbSaveId;
	private int unitId;
	private int race;
	private int heroNameId;
	private int portraitId;
	private int prefabId;
	/// <summary>
	/// Percentage multipliers used by GetHeroAttribute: ratePower and rateHp scale the unit table's
	/// Power and Hp, and rateAp and rateSta scale the AP and STA main-property sums from equipment.
	/// </summary>
	private int rateAp;
	private int rateSta;
	private int ratePower;
	private int rateHp;
	/// <summary>
	/// Base stats from the hero's table row or the server. Rate, dodge, defence and crit values are
	/// stored in hundredths and divided by 100 when GetHeroAttribute reads them.
	/// </summary>
	private int initLeadShip;
	private int initMaxSp;
	private int initPower;
	private int initHp;
	private int initDodge;
	private int initDefMelee;
	private int initDefRange;
	private int initDefMagic;
	private int initCritRate;
	private int initCritDamage;
	private int battleResRate;
	private int battleItemRate;
	private int exploreResRate;
	private int exploreItemRate;
	/// <summary>
	/// Starting skills, mapping slot index to a skill item id. Filled from the table row's skill
	/// list or from the "initialSkillMap" string on the server.
	/// </summary>
	public Dictionary<int, int> initialSkillMap = new Dictionary<int, int>();
	private bool heroNeedFight = true;
	/// <summary>
	/// Power level that GlobalFunction turns into a level and point weight, used only when the unit
	/// is flagged as an NPC.
	/// </summary>
	private int heroNpcPowLv = 1;

	/// <summary>
	/// Extra bonus stats added on top of the base stats. Apart from exPower and exHp, they are in
	/// hundredths like their base counterparts.
	/// </summary>
	private int exPower;
	private int exHp;
	private int exDodge;
	private int exCritRate;
	private int exCritDamage;
	private int exDefMelee;
	private int exDefRange;
	private int exDefMagic;
	private int exStunResist;
	private int exBlowResist;
	
	private int exp;
	
	/// <summary>
	/// Skill-book slots, mapping slot index to a skill item id; 0 marks an empty slot, which
	/// GetHeroAllSkillItemList skips.
	/// </summary>
	public Dictionary<int, int> bookSkillMap = new Dictionary<int, int>();
	
	/// <summary>
	/// Equipment slots, mapping slot index to an equipment uuid. A table-created hero has "0" in
	/// all five slots.
	/// </summary>
	public Dictionary<int, string> equipMap = new Dictionary<int, string>();
	/// <summary>
	/// Per-slot copies of the worn items, indexed the same way as equipMap. The attribute, score
	/// and skill methods read these copies rather than the player's inventory.
	/// </summary>
	public List<EquipItem> equipList;

	/// <summary>
	/// Percentage boosts applied as (100 + fix) / 100; for example, finalPowerFix 10 multiplies
	/// Battle_Attack by 1.1. GetLimitCount adds all four together.
	/// </summary>
	private int finalPowerFix;
	private int finalMaxHpFix;
	private int finalArmyApFix;
	private int finalArmyStaFix;
	
	private int limitGoldCost;
	private int limitItemCost;
	
	public NwHero()
	{
		// The maps are re-created here even though the field initializers already made them.
		// equipMap starts empty, so CheckHeroHaveEquip would throw until a load fills keys 0 to 4.
		initialSkillMap = new Dictionary<int, int>();
		bookSkillMap = new Dictionary<int, int>();
		equipMap = new Dictionary<int, string>();
		equipList = new List<EquipItem>();
		// Pre-fills one blank EquipItem per slot, so code can index equipList[slot] and copy into
		// it in place without adding items.
		for (int i=0; i<BaseHeroEquipNum; i++)
		{
			EquipItem tempEquip = new EquipItem();
			equipList.Add(tempEquip);
		}
	}
	
	public bool CheckHeroHaveEquip(string uuid)
	{
		// Checks only keys 0 to BaseHeroEquipNum-1 and reads them with the indexer, so every one
		// of those keys must exist. After InitDataFromTable they all do; after a server load they
		// exist only if the equipMap string held all five.
		for(int i=0;i<BaseHeroEquipNum;i++)
		{
			string tmpUuid = equipMap[i];
			if(uuid==tmpUuid)
			{
				return true;
			}
		}
		return false;
	}
	
	public void InitEquipList(PlayerEquip playerEquip)
	{
		// Refreshes each slot copy from the player's inventory using the uuid in equipMap. A uuid
		// the inventory cannot find clears the copy, and a slot missing from equipMap keeps its
		// old copy.
		for (int i=0; i<BaseHeroEquipNum; i++)
		{
			if(equipMap.ContainsKey(i))
			{
				string strUUID = equipMap[i];
				EquipItem item = playerEquip.GetEquipItemByUuid(strUUID);
				EquipItem equip = equipList[i];
				if(item!=null)
				{
					// Copies into the existing EquipItem rather than storing the inventory object,
					// so later changes to the inventory do not reach this hero until the next
					// refresh.
					equip.CloneFrom(item);
				} else
				{
					equip.Clear();
				}
			}
		}
	}
	
	public EquipItem GetEquipItemByTypeFromHeroEquips(Global.HeroEquipList type)
	{
		PlayerEquip equip = LobbyNetworkManager.playerEquip;
		EquipItem target = null;
		// Scans the local slot copies by equipPart, not by slot index. If more than one copy
		// matches, the last one wins; if none matches, the result is null.
		foreach(EquipItem tmpEquip in equipList)
		{
			if(tmpEquip.equipPart==(int)type)
			{
				target = tmpEquip;
			}
		}
		return target;
	}
	
	public EquipItem GetEquipItemByType(Global.HeroEquipList type)
	{
		// Uses the player inventory held by LobbyNetworkManager, so the result reflects the
		// current inventory rather than the local slot copy.
		PlayerEquip playerEquip = LobbyNetworkManager.playerEquip;
		return GetEquipItemByTypeAndEquip(type, playerEquip);
	}
	
	public EquipItem GetEquipItemByTypeAndEquip(Global.HeroEquipList type,PlayerEquip playerEquip)
	{
		// The enum's integer value is used directly as the equipMap key, so this assumes
		// HeroEquipList values line up with slot indexes 0 to 4. A missing key logs an error and
		// returns null.
		int index = (int)type;
		if(equipMap.ContainsKey(index))
		{
			string strUUID = equipMap[index];
			
			EquipItem item = playerEquip.GetEquipItemByUuid(strUUID);
			return item;
		}else
		{
			Debug.LogError("error equip type");
			return null;
		}
	}
	
	public List<EquipItem> GetEquipsItemByType(Global.HeroEquipList type,PlayerEquip playerEquip)
	{
		// Same as the filter below, but items worn by other heroes are kept in the result.
		return GetCanWearEquipsItemByType(type,playerEquip,true);
	}
	
	/// <summary>
	/// Collects the inventory items whose equipPart matches the requested slot and sorts them for a
	/// selection list. When isContainsOtherHeroWear is false, items on another hero are left out.
	/// The default is false.
	/// </summary>
	public List<EquipItem> GetCanWearEquipsItemByType(Global.HeroEquipList type, PlayerEquip playerEquip, bool isContainsOtherHeroWear = false)
	{
		List<EquipItem> ret = new List<EquipItem>();
		List<NwHero> lstHero = LobbyNetworkManager.playerHero.heroLists;
		
		List<EquipItem> playerEquipList = playerEquip.GetEquipList();
		int iEquipType = (int)type;
		
		for(int i=0;i<playerEquipList.Count;i++)
		{
			EquipItem tmpEquip = playerEquipList[i];
			// The filter treats a returned id of 0 as worn by nobody. Items worn by this hero
			// (matching HeroDbSaveId) stay in the list.
			int iWearHeroSaveId = LobbyNetworkManager.playerHero.FindHeroDbSaveIdWhoEquip(tmpEquip.equipUuid);
			
			if(!isContainsOtherHeroWear && (iWearHeroSaveId != 0 && iWearHeroSaveId != HeroDbSaveId))
				continue;
			
			if(tmpEquip.equipPart == iEquipType)
			{
				ret.Add(tmpEquip);
			}
		}
		// Sort keys in priority order: worn items first, then items this hero's unit can wear,
		// then higher rank, then higher item-table Type, then higher GetScore. For example, two
		// unworn, wearable items of rank 3 and 5 put the rank 5 item first, because the comparison
		// is after against before.
		ret.Sort((EquipItem before,EquipItem after)=>{
			
			bool wearBefore = false;
			bool wearAfter = false;
			// "Worn" means worn by any hero when other heroes' items are included, and worn by
			// this hero otherwise, matching the filter above.
			if(isContainsOtherHeroWear)
			{
				wearBefore = GlobalFunction.IsEquipmenting(before.equipUuid);
				wearAfter = GlobalFunction.IsEquipmenting(after.equipUuid);
			}
			else
			{
				wearBefore = CheckHeroHaveEquip(before.equipUuid);
				wearAfter = CheckHeroHaveEquip(after.equipUuid);
			}
			
			if((wearBefore && wearAfter)||(!wearBefore && !wearAfter))
			{
				if((IsHeroUnitCanWearEquipment(before) && IsHeroUnitCanWearEquipment(after))
				|| (!IsHeroUnitCanWearEquipment(before) && !IsHeroUnitCanWearEquipment(after)))
				{
					// Comparing after against before gives descending order, the reverse of the
					// usual ascending CompareTo.
					int compareResult = after.rank.CompareTo(before.rank);
					if(compareResult==0)
					{
						VelbeRio.Table.Tab_Item itemBefore = VelbeRio.Table.TableManager.GetItemByID(before.id);
						VelbeRio.Table.Tab_Item itemAfter = VelbeRio.Table.TableManager.GetItemByID(after.id);
						if(itemBefore==null || itemAfter==null)
						{
							Debug.LogError("item is null");
							// If either item has no table row, the comparison reports before as
							// smaller, placing it earlier.
							return -1;
						}
						
						compareResult = itemAfter.Type.CompareTo( itemBefore.Type );
						if(compareResult==0)
						{
							compareResult = after.GetScore().CompareTo(before.GetScore());
						}
					}
					return compareResult;
				}
				else
				{
					if(IsHeroUnitCanWearEquipment(before))
					{
						return -1;
					}
					else
					{
						return 1;
					}
				}
			}
			else
			{
				if(wearBefore)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		});
		return ret;
	}
	
	public bool IsHeroUnitCanWearEquipment(EquipItem equip)
	{
		// Follows item id, then the item's Type, then the job-setting row, then this hero's unit
		// attribute row. If any lookup fails, the result is false.
		VelbeRio.Table.Tab_Item dbItem = VelbeRio.Table.TableManager.GetItemByID(equip.id);
		if(dbItem!=null)
		{
			VelbeRio.Table.Tab_EquipmentJobSetting setting = VelbeRio.Table.TableManager.GetEquipmentJobSettingByID(dbItem.Type);
			if(setting!=null)
			{
				VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
				if(unitAttribute!=null)
				{
					// The job setting is read at index DBSaveId-1 and must hold DBSaveId itself.
					// For example, a unit whose DBSaveId is 3 can wear the item only if entry 2 of
					// the setting is 3; a 0 there blocks it.
					int jobValue = setting.GetJobbyIndex(unitAttribute.DBSaveId-1);
					if(jobValue>0 && jobValue == unitAttribute.DBSaveId)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Overwrites every field from a server object whose keys match the ones ToSFSObject writes.
	/// The three maps are cleared and rebuilt, while equipList is updated in place.
	/// </summary>
	public void FromSFSObject(Sfs2X.Entities.Data.ISFSObject data)
    {
        uuid = data.GetUtfString("uuid");
        heroDbSaveId = data.GetInt("heroDbSaveId");
        unitId = data.GetInt("unitId");
		race = data.GetInt("race");
        heroNameId = data.GetInt("heroNameId");
        portraitId = data.GetInt("portraitId");
        prefabId = data.GetInt("prefabId");
        rateAp = data.GetInt("rateAp");
        rateSta = data.GetInt("rateSta");
        ratePower = data.GetInt("ratePower");
        rateHp = data.GetInt("rateHp");
        initLeadShip = data.GetInt("leadShip");
        initMaxSp = data.GetInt("maxSp");
        initPower = data.GetInt("power");
        initHp = data.GetInt("hp");
		initDodge = data.GetInt("dodge");
        initDefMelee = data.GetInt("defMelee");
        initDefRange = data.GetInt("defRange");
        initDefMagic = data.GetInt("defMagic");
        initCritRate = data.GetInt("critRate");
        initCritDamage = data.GetInt("critDamage");
        battleResRate = data.GetInt("battleResRate");
        battleItemRate = data.GetInt("battleItemRate");
        exploreResRate = data.GetInt("exploreResRate");
        exploreItemRate = data.GetInt("exploreItemRate");

        //初始技能
        string strSkill = string.Empty;
        initialSkillMap.Clear();
        // The map string holds flat key,value pairs: "0,1001,1,1002" becomes {0:1001, 1:1002}.
        // int.Parse throws on non-numeric text, an odd number of items fails on the missing value,
        // and a repeated key throws from Dictionary.Add.
        strSkill = data.GetUtfString("initialSkillMap");
        if (!strSkill.Equals(string.Empty))
        {
            string[] str = strSkill.Split(',');
            for (int i = 0; i < str.Length; i = i + 2)
            {
                int index = int.Parse(str[i]);
                int value = int.Parse(str[i + 1]);
                initialSkillMap.Add(index, value);
            }
        }

        //技能书
        bookSkillMap.Clear();
        // Same pair format as the starting skills. An empty string leaves the book map empty
        // rather than filled with zeros.
        strSkill = data.GetUtfString("bookSkillMap");
        if (!strSkill.Equals(string.Empty))
        {
            string[] str = strSkill.Split(',');
            for (int i = 0; i < str.Length; i = i + 2)
            {
                int index = int.Parse(str[i]);
                int value = int.Parse(str[i + 1]);
                bookSkillMap.Add(index, value);
            }
        }

		//装备
		equipMap.Clear();
		// Values stay strings because they are equipment uuids; only the slot keys are parsed as
		// integers.
		string strEquipMap = data.GetUtfString("equipMap");
		if(!strEquipMap.Equals(string.Empty))
		{
            string[] str = strEquipMap.Split(',');
            for (int i = 0; i < str.Length; i = i + 2)
            {
				int index = int.Parse(str[i]);
				string value = str[i+1];
				equipMap.Add(index,value);
            }
        }
		
		heroNeedFight = data.GetBool("needFight");
		heroNpcPowLv = data.GetInt("heroNpcPowLv");
		exPower = data.GetInt("exPower");
        exHp = data.GetInt("exHp");
        exDodge = data.GetInt("exDodge");
        exCritRate = data.GetInt("exCritRate");
        exCritDamage = data.GetInt("exCritDamage");
        exDefMelee = data.GetInt("exDefMelee");
        exDefRange = data.GetInt("exDefRange");
        exDefMagic = data.GetInt("exDefMagic");
		exStunResist = data.GetInt("exStunResist");
		exBlowResist = data.GetInt("exBlowResist");
		
		finalPowerFix = data.GetInt("finalPowerFix");
		finalMaxHpFix = data.GetInt("finalMaxHpFix");
		finalArmyApFix = data.GetInt("finalArmyApFix");
		finalArmyStaFix = data.GetInt("finalArmyStaFix");

		limitGoldCost = data.GetInt("limitGoldCost");
		limitItemCost = data.GetInt("limitItemCost");
		
        exp = data.GetInt("exp");
		
		// The equipment array is optional. When present, each element is decoded into the existing
		// slot copy at the same index, keeping the instances created in the constructor.
		if(data.ContainsKey("equipList"))
		{
			Sfs2X.Entities.Data.ISFSArray equipItemArray = data.GetSFSArray("equipList");
			
			// A size mismatch is only logged; the loop still decodes by the array's count.
			if(equipItemArray.Size() != equipList.Count)
			{
				Debug.LogError(string.Format("equipItemArray.Size():{0},equipList.Count:{1}",equipItemArray.Size(),equipList.Count));
			}
			
			for(int i =0;i<equipItemArray.Count;i++)
			{
				EquipItem equip = equipList[i];
				if(equip!=null)
				{
					equip.FromSFSObject(equipItemArray.GetSFSObject(i));
				}
			}
		}
	}

    /// <summary>
    /// Writes every field under the keys FromSFSObject reads. Maps are flattened to strings by
    /// GlobalFunction, and each slot copy becomes one element of the "equipList" array.
    /// </summary>
    public Sfs2X.Entities.Data.ISFSObject ToSFSObject()
    {
        Sfs2X.Entities.Data.ISFSObject so = new Sfs2X.Entities.Data.SFSObject();
        so.PutUtfString("uuid", uuid);
        so.PutInt("heroDbSaveId", heroDbSaveId);
        so.PutInt("unitId", unitId);
		so.PutInt("race", race);
        so.PutInt("heroNameId", heroNameId);
        so.PutInt("portraitId", portraitId);
        so.PutInt("prefabId", prefabId);
        so.PutInt("rateAp", rateAp);
        so.PutInt("rateSta", rateSta);
        so.PutInt("ratePower", ratePower);
        so.PutInt("rateHp", rateHp);
        so.PutInt("leadShip", initLeadShip);
        so.PutInt("maxSp", initMaxSp);
        so.PutInt("power", initPower);
        so.PutInt("hp", initHp);
		so.PutInt("dodge", initDodge);
        so.PutInt("defMelee", initDefMelee);
        so.PutInt("defRange", initDefRange);
        so.PutInt("defMagic", initDefMagic);
        so.PutInt("critRate", initCritRate);
        so.PutInt("critDamage", initCritDamage);
        so.PutInt("battleResRate", battleResRate);
        so.PutInt("battleItemRate", battleItemRate);
        so.PutInt("exploreResRate", exploreResRate);
        so.PutInt("exploreItemRate", exploreItemRate);
        so.PutUtfString("initialSkillMap", GlobalFunction.MapToString_Int_Int(initialSkillMap));
		so.PutUtfString("bookSkillMap", GlobalFunction.MapToString_Int_Int(bookSkillMap));
		so.PutUtfString("equipMap", GlobalFunction.MapToString_Int_Str(equipMap));
		
		so.PutBool("needFight", heroNeedFight);
		so.PutInt("heroNpcPowLv", heroNpcPowLv);
		so.PutInt("exPower", exPower);
        so.PutInt("exHp", exHp);
        so.PutInt("exDodge", exDodge);
        so.PutInt("exCritRate", exCritRate);
        so.PutInt("exCritDamage", exCritDamage);
        so.PutInt("exDefMelee", exDefMelee);
        so.PutInt("exDefRange", exDefRange);
        so.PutInt("exDefMagic", exDefMagic);
		so.PutInt("exStunResist", exStunResist);
		so.PutInt("exBlowResist", exBlowResist);
        so.PutInt("exp", exp);
		
		so.PutInt("finalPowerFix", finalPowerFix);
		so.PutInt("finalMaxHpFix", finalMaxHpFix);
		so.PutInt("finalArmyApFix", finalArmyApFix);
		so.PutInt("finalArmyStaFix", finalArmyStaFix);

		so.PutInt("limitGoldCost", limitGoldCost);
		so.PutInt("limitItemCost", limitItemCost);

		Sfs2X.Entities.Data.ISFSArray sfsArrayTemp = Sfs2X.Entities.Data.SFSArray.NewInstance();
		for (int i = 0; i < equipList.Count; i++)
		{
			sfsArrayTemp.AddSFSObject(equipList[i].ToSFSObject());
		}
		so.PutSFSArray("equipList", sfsArrayTemp);
		
        return so;
    }

    //深拷贝
    public void CloneTo(NwHero inputHero)
    {
        // Copies every value field into the target, then rebuilds its maps and equipment list.
        // Afterwards the two heroes share no map or EquipItem instance.
        inputHero.uuid = uuid;
        inputHero.heroDbSaveId = heroDbSaveId;
        inputHero.unitId = unitId;
		inputHero.race = race;
        inputHero.heroNameId = heroNameId;
        inputHero.portraitId = portraitId;
        inputHero.prefabId = prefabId;
        inputHero.rateAp = rateAp;
        inputHero.rateSta = rateSta;
        inputHero.ratePower = ratePower;
        inputHero.rateHp = rateHp;
        inputHero.initLeadShip = initLeadShip;
        inputHero.initMaxSp = initMaxSp;
        inputHero.initPower = initPower;
        inputHero.initHp = initHp;
		inputHero.initDodge = initDodge;
        inputHero.initDefMelee = initDefMelee;
        inputHero.initDefRange = initDefRange;
        inputHero.initDefMagic = initDefMagic;
        inputHero.initCritRate = initCritRate;
        inputHero.initCritDamage = initCritDamage;
        inputHero.battleResRate = battleResRate;
        inputHero.battleItemRate = battleItemRate;
        inputHero.exploreResRate = exploreResRate;
        inputHero.exploreItemRate = exploreItemRate;
        
		inputHero.heroNeedFight = heroNeedFight;
		inputHero.heroNpcPowLv = heroNpcPowLv;
		inputHero.exPower = exPower;
        inputHero.exHp = exHp;
        inputHero.exDodge = exDodge;
        inputHero.exCritRate = exCritRate;
        inputHero.exCritDamage = exCritDamage;
        inputHero.exDefMelee = exDefMelee;
        inputHero.exDefRange = exDefRange;
        inputHero.exDefMagic = exDefMagic;
		inputHero.exStunResist = exStunResist;
		inputHero.exBlowResist = exBlowResist;
        inputHero.exp = exp;
		
		inputHero.finalPowerFix = finalPowerFix;
		inputHero.finalMaxHpFix = finalMaxHpFix;
		inputHero.finalArmyApFix = finalArmyApFix;
		inputHero.finalArmyStaFix = finalArmyStaFix;

		inputHero.limitGoldCost = limitGoldCost;
		inputHero.limitItemCost = limitItemCost;
        
        // The target's collections are cleared before filling, so any keys or slots it had before
        // do not survive the copy.
        inputHero.initialSkillMap.Clear();
        inputHero.bookSkillMap.Clear();
        inputHero.equipMap.Clear();
        inputHero.equipList.Clear();
        // The maps are copied by key 0 to Count-1, so their keys must be consecutive from 0. That
        // is true for maps built by InitDataFromTable; a gap would make the indexer throw
        // KeyNotFoundException.
        for (int i = 0; i < initialSkillMap.Count; i++)
        {
            inputHero.initialSkillMap.Add(i, initialSkillMap[i]);
        }
        for (int i = 0; i < bookSkillMap.Count; i++)
        {
            inputHero.bookSkillMap.Add(i, bookSkillMap[i]);
        }
        for(int i=0;i<equipMap.Count;i++)
        {
            inputHero.equipMap.Add(i, equipMap[i]);
        }
		// Each slot is copied into a new EquipItem, so the target's equipList ends up the same
		// length as the source's.
		for(int i=0;i<equipList.Count;i++)
		{
			EquipItem equipItem = equipList[i];
			EquipItem inputEquip = new EquipItem();
			inputEquip.CloneFrom(equipItem);
			inputHero.equipList.Add(inputEquip);
		}
    }

	//DB數據
	public bool InitDataFromTable(int _tableId)
	{
		// Loads a fresh hero from its table row. Returns false with nothing changed when the id
		// has no row. uuid, the bonus stats, exp and equipList are left untouched.
		VelbeRio.Table.Tab_DBHeroSave dBHeroSave = VelbeRio.Table.TableManager.GetDBHeroSaveByID(_tableId);
		if(dBHeroSave == null)
		{
			return false;
		}
		
		heroDbSaveId = dBHeroSave.ID;
		unitId = dBHeroSave.JobUnitIndex;
		race = dBHeroSave.Race;
        heroNameId = dBHeroSave.HeroName;
        portraitId = dBHeroSave.Portrait;
        prefabId = dBHeroSave.Prefab;
        rateAp = dBHeroSave.RateAP;
        rateSta = dBHeroSave.RateSTA;
        ratePower = dBHeroSave.RatePower;
        rateHp = dBHeroSave.RateHP;
        initLeadShip = dBHeroSave.LeadShip;
        initMaxSp = dBHeroSave.MaxSP;
        initPower = dBHeroSave.Power;
        initHp = dBHeroSave.HP;
		initDodge = dBHeroSave.Dodge;
        initDefMelee = dBHeroSave.DefMelee;
        initDefRange = dBHeroSave.DefRange;
        initDefMagic = dBHeroSave.DefMagic;
        initCritRate = dBHeroSave.CritRate;
        initCritDamage = dBHeroSave.CritDamage;
        battleResRate = dBHeroSave.BattleResRate;
        battleItemRate = dBHeroSave.BattleItemRate;
        exploreResRate = dBHeroSave.ExploreResRate;
        exploreItemRate = dBHeroSave.ExploreItemRate;

        //初始技能
        initialSkillMap.Clear();
		// Starting skills take keys 0 to n-1 in the row's own order, which meets the
		// consecutive-key rule CloneTo relies on.
		for (int i = 0; i < dBHeroSave.GetSkillItemCount(); i++)
        {
			int value = dBHeroSave.GetSkillItembyIndex(i);
            initialSkillMap.Add(i, value);
        }
        
		//技能书
        bookSkillMap.Clear();
		// Book slots and equipment slots start empty: 0 for skills and the string "0" for uuids,
		// one entry per slot.
		for (int i = 0; i < BaseHeroBookSkillNum; i++)
        {
            bookSkillMap.Add(i, 0);
        }
		
        equipMap.Clear();
		for (int i = 0; i < BaseHeroEquipNum; i++)
        {
            equipMap.Add(i, "0");
        }
		return true;
	}
	
	#region 赋值取值函数
	//HeroUUID
	public string Uuid
	{
		get
		{
			return uuid;
		}
		set
		{
			uuid = value;
		}
	}
	
	//heroDbSaveId
	public int HeroDbSaveId
	{
		get
		{
			return heroDbSaveId;
		}
		set
		{
			heroDbSaveId = value;
		}
	}
	
	//unitId
	public int UnitId
	{
		get
		{
			return unitId;
		}
		set
		{
			unitId = value;
		}
	}
	
	//种族
	public int Race
	{
		get
		{
			// A stored race of 0 is resolved each time through the unit attribute row and then the
			// army-troop row, and the troop's UnitSaveId is returned. The result is not cached,
			// and if a row is missing the 0 is returned.
			if(race==0)
			{
				VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(UnitId);
				if(unitAttribute!=null)
				{
					VelbeRio.Table.Tab_DBArmyTroopSave dbArmySave = VelbeRio.Table.TableManager.GetDBArmyTroopSaveByID(unitAttribute.DBSaveId);
					if(dbArmySave!=null)
					{
						return dbArmySave.UnitSaveId;
					}
				}
			}
			return race;
		}
		set
		{
			race = value ;
		}
	}
	
	//HeroName
	public int HeroNameId
	{
        get
        {
            return heroNameId;
        }

        set
        {
            heroNameId = value;
        }
	}
	
	//portraitId
	public int PortraitId
	{
		get
		{
			return portraitId;
		}
		set
		{
			portraitId=value;
		}
	}
	
	//perfabId	
	public int PerfabId
	{
		get
		{
			return prefabId;
		}
		set
		{
			prefabId=value;
		}
	}
	
	//Rate
	public int RateAp
	{
		get
		{
			return rateAp;
		}
		set
		{
			rateAp = value;
		}
	}
	
	public int RateSta
	{
		get
		{
			return rateSta;
		}
		set
		{
			rateSta = value;
		}
	}
	
	public int RatePower
	{
		get
		{
			return ratePower;
		}
		set
		{
			ratePower = value;
		}
	}
	
	public int RateHp
	{
		get
		{
			return rateHp;
		}
		set
		{
			rateHp = value;
		}
	}
	
	//initLeadShip
	public int InitLeadShip
	{
		get
		{
			return initLeadShip;
		}
		set
		{
			initLeadShip = value;
		}
	}
	
	//initMaxSp
	public int InitMaxSp
	{
		get
		{
			return initMaxSp;
		}
		set
		{
			initMaxSp = value;
		}
	}
	
	//initPower
	public int InitPower
	{
		get
		{
			return initPower;
		}
		set
		{
			initPower=value;
		}
	}
	
	//initHp
	public int InitHp
	{
		get
		{
			return initHp;
		}
		set
		{
			initHp=value;
		}
	}
	
	public int InitDodge
	{
		get
		{
			return initDodge;
		}
		set
		{
			initDodge=value;
		}
	}
	
	//initDefMelee
	public int InitDefMelee
	{
		get
		{
			return initDefMelee;
		}
		set
		{
			initDefMelee=value;
		}
	}
	
	//initDefRange
	public int InitDefRange
	{
		get
		{
			return initDefRange;
		}
		set
		{
			initDefRange=value;
		}
	}
	
	//initDefMagic
	public int InitDefMagic
	{
		get
		{
			return initDefMagic;
		}
		set
		{
			initDefMagic=value;
		}
	}
	
	//initCritRate
	public int InitCritRate
	{
		get
		{
			return initCritRate;
		}
		set
		{
			initCritRate=value;
		}
	}
	
	//initCritDamage
	public int InitCritDamage
	{
		get
		{
			return initCritDamage;
		}
		set
		{
			initCritDamage=value;
		}
	}
	
	//battleResRate
	public int BattleResRate
	{
		get
		{
			return battleResRate;
		}
		set
		{
			battleResRate=value;
		}
	}
	
	//battleItemRate
	public int BattleItemRate
	{
		get
		{
			return battleItemRate;
		}
		set
		{
			battleItemRate=value;
		}
	}
	
	//exploreResRate
	public int ExploreResRate
	{
		get
		{
			return exploreResRate;
		}
		set
		{
			exploreResRate=value;
		}
	}
	
	//exploreItemRate
	public int ExploreItemRate
	{
		get
		{
			return exploreItemRate;
		}
		set
		{
			exploreItemRate=value;
		}
	}
	
	
	//heroNeedFight
	public bool HeroNeedFight
	{
		get
		{
			return heroNeedFight;
		}
		set
		{
			heroNeedFight=value;
		}
	}
	
	//heroNpcPowLv
	public int HeroNpcPowLv
	{
		get
		{
			return heroNpcPowLv;
		}
		set
		{
			heroNpcPowLv=value;
		}
	}
	
	public int ExPower
	{
		get
		{
			return exPower;
		}
		set
		{
			exPower=value;
		}
	}
	
	public int ExHp
	{
		get
		{
			return exHp;
		}
		set
		{
			exHp=value;
		}
	}
	
	public int ExDodge
	{
		get
		{
			return exDodge;
		}
		set
		{
			exDodge=value;
		}
	}
	
	public int ExCritRate
	{
		get
		{
			return exCritRate;
		}
		set
		{
			exCritRate=value;
		}
	}
	
	public int ExCritDamage
	{
		get
		{
			return exCritDamage;
		}
		set
		{
			exCritDamage=value;
		}
	}
	
	public int ExDefMelee
	{
		get
		{
			return exDefMelee;
		}
		set
		{
			exDefMelee=value;
		}
	}
	
	public int ExDefRange
	{
		get
		{
			return exDefRange;
		}
		set
		{
			exDefRange=value;
		}
	}
	
	public int ExDefMagic
	{
		get
		{
			return exDefMagic;
		}
		set
		{
			exDefMagic=value;
		}
	}
	
	public int ExStunResist
	{
		get
		{
			return exStunResist;
		}
		set
		{
			exStunResist=value;
		}
	}
	
	public int ExBlowResist
	{
		get
		{
			return exBlowResist;
		}
		set
		{
			exBlowResist=value;
		}
	}
	
	public int Exp
	{
		get
		{
			return exp;
		}
		set
		{
			exp = value;
		}
	}
	
	public int FinalPowerFix
	{
		get
		{
			return finalPowerFix;
		}
		set
		{
			finalPowerFix = value;
		}
	}
	
	public int FinalMaxHpFix
	{
		get
		{
			return finalMaxHpFix;
		}
		set
		{
			finalMaxHpFix = value;
		}
	}
	
	public int FinalArmyApFix
	{
		get
		{
			return finalArmyApFix;
		}
		set
		{
			finalArmyApFix = value;
		}
	}
	
	public int FinalArmyStaFix
	{
		get
		{
			return finalArmyStaFix;
		}
		set
		{
			finalArmyStaFix = value;
		}
	}
	
	public int LimitGoldCost
	{
		get
		{
			return limitGoldCost;
		}
		set
		{
			limitGoldCost = value;
		}
	}
	
	public int LimitItemCost
	{
		get
		{
			return limitItemCost;
		}
		set
		{
			limitItemCost = value;
		}
	}	
	#endregion
	
	/// <summary>
	/// Adds up one stat across the equipped slot copies. stType picks which main or extra property
	/// id to match, and fixType picks the scale: 0 adds the raw value and 1 divides by 100. For
	/// example, ep1Value 250 on a rate-type stat adds 2.5.
	/// </summary>
	public float GetEquipAttribute(Global.HeroAttribute type)
	{
		int stType = 0;
		float value = 0f;
		int fixType = 0;
		switch(type)
		{
		    case Global.HeroAttribute.LeaderShip:
		    	stType = (int)Global.EquipmentExtraProperty.LeaderShip;
		    	fixType=0;
		        break;
		    case Global.HeroAttribute.MaxSp:
		    	stType = (int)Global.EquipmentExtraProperty.MaxSp;
		    	fixType=0;
		        break;
		    case Global.HeroAttribute.BattleResRate:
		    	stType = (int)Global.EquipmentExtraProperty.BattleResRate;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.BattleItemRate:
		    	stType = (int)Global.EquipmentExtraProperty.BattleItemRate;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ExploreResRate:
		    	stType = (int)Global.EquipmentExtraProperty.ExploreResRate;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ExploreItemRate:
		    	stType = (int)Global.EquipmentExtraProperty.ExploreItemRate;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ArmyDeathRate:
		    	stType = (int)Global.EquipmentExtraProperty.ArmyDeathRate;
		    	fixType=1;
		        break;
		    
		    case Global.HeroAttribute.Battle_Attack:
		    	stType = (int)Global.EquipMainProperty.AP;
		    	fixType=0;
		        break;
		    case Global.HeroAttribute.Battle_MaxHp:
		    	stType = (int)Global.EquipMainProperty.STA;
		    	fixType=0;
		        break;
		    case Global.HeroAttribute.Battle_Dodge:
		    	stType = (int)Global.EquipmentExtraProperty.Battle_Dodge;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.Battle_DefMelee:
		    	stType = (int)Global.EquipmentExtraProperty.Battle_DefMelee;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.Battle_DefRange:
		    	stType = (int)Global.EquipmentExtraProperty.Battle_DefRange;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.Battle_DefMagic:
		    	stType = (int)Global.EquipmentExtraProperty.Battle_DefMagic;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.Battle_CritRate:
		    	stType = (int)Global.EquipmentExtraProperty.Battle_CritRate;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.Battle_CritDamage:
		    	stType = (int)Global.EquipmentExtraProperty.Battle_CritDamage;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ArmyFix_AP:
		    	stType = (int)Global.EquipMainProperty.TAP;
		    	fixType=0;
		        break;
		    case Global.HeroAttribute.ArmyFix_STA:
		    	stType = (int)Global.EquipMainProperty.TSTA;
		    	fixType=0;
		        break;
		    case Global.HeroAttribute.ArmyFix_Dodge:
		    	stType = (int)Global.EquipmentExtraProperty.ArmyFix_Dodge;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ArmyFix_DefMelee:
		    	stType = (int)Global.EquipmentExtraProperty.ArmyFix_DefMelee;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ArmyFix_DefRange:
		    	stType = (int)Global.EquipmentExtraProperty.ArmyFix_DefRange;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ArmyFix_DefMagic:
		    	stType = (int)Global.EquipmentExtraProperty.ArmyFix_DefMagic;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ArmyFix_CritRate:
		    	stType = (int)Global.EquipmentExtraProperty.ArmyFix_CritRate;
		    	fixType=1;
		        break;
		    case Global.HeroAttribute.ArmyFix_CritDamage:
		    	stType = (int)Global.EquipmentExtraProperty.ArmyFix_CritDamage;
		    	fixType=1;
		        break;
		    
		    case Global.HeroAttribute.ArmyFix_Offset:
		    	stType = (int)Global.EquipmentExtraProperty.ArmyFix_Offset;
		    	fixType=1;
		        break;
		    // The threshold and resist cases leave stType at 0. These, and any attribute not
		    // listed in this switch, return 0 from equipment.
		    case Global.HeroAttribute.ArmyFix_threshold:
		        break;
		    case Global.HeroAttribute.ArmyFix_thresholdPhyMelee:
		        break;
		    case Global.HeroAttribute.ArmyFix_thresholdPhyRange:
		        break;
		    case Global.HeroAttribute.ArmyFix_thresholdMagic:
		        break;
		    case Global.HeroAttribute.ArmyFix_stunResist:
		        break;
		    case Global.HeroAttribute.ArmyFix_blowResist:
		        break;
		}
		// An id of 0 also marks "no property" on the items, so a property enum whose value is 0
		// could never be matched here.
		if(stType>0)
		{
			for (int i = 0; i < equipList.Count; i++)
	       	{
				EquipItem temEquip = equipList[i];
				// Slots with id 0 are empty copies, as left by Clear or the constructor, and are
				// skipped.
				if(temEquip!=null && temEquip.id>0)
				{
					float calulateValue = 0f;
					// One item can add the same stat several times if its main property and one or
					// more extra properties all match stType.
					if(temEquip.mainProperty ==stType)
					{
						if(fixType==0)
						{
							calulateValue = temEquip.mpValue;
						}else
						{
							calulateValue = temEquip.mpValue / 100f;
						}
						value+=calulateValue;
					}
					if(temEquip.extraProperty1 ==stType)
					{
						if(fixType==0)
						{
							calulateValue = temEquip.ep1Value;
						}else
						{
							calulateValue = temEquip.ep1Value / 100f;
						}
						value+=calulateValue;
					}
					if(temEquip.extraProperty2 ==stType)
					{
						if(fixType==0)
						{
							calulateValue = temEquip.ep2Value;
						}else
						{
							calulateValue = temEquip.ep2Value / 100f;
						}
						value+=calulateValue;
					}
					if(temEquip.extraProperty3 ==stType)
					{
						if(fixType==0)
						{
							calulateValue = temEquip.ep3Value;
						}else
						{
							calulateValue = temEquip.ep3Value / 100f;
						}
						value+=calulateValue;
					}
					if(temEquip.extraProperty4 ==stType)
					{
						if(fixType==0)
						{
							calulateValue = temEquip.ep4Value;
						}else
						{
							calulateValue = temEquip.ep4Value / 100f;
						}
						value+=calulateValue;
					}
				}
	    	}
		}
		
		return value;
	}
	
	/// <summary>
	/// Returns 0 for any type when the unit attribute row or its public attribute row is missing,
	/// and for any type this switch does not list.
	/// </summary>
	public float GetHeroAttribute(Global.HeroAttribute type)
	{
		VelbeRio.Table.Tab_UnitAttribute unitAtt = null;
		VelbeRio.Table.Tab_PublicAttribute publicAtt = null;
		unitAtt = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
		if(unitAtt != null)
		{
			publicAtt = VelbeRio.Table.TableManager.GetPublicAttributeByID(unitAtt.PublicAttribute);
		}
		if(unitAtt != null && publicAtt != null)
		{
			switch(type)
			{
			    case Global.HeroAttribute.LeaderShip:
			        return (float)(initLeadShip + unitAtt.LeadShip) + GetEquipAttribute(type);
			    case Global.HeroAttribute.MaxSp:
			        return (float)(initMaxSp + unitAtt.MaxSP) + GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyDeathRate:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.BattleResRate:
			        return (float)(battleResRate)/100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.BattleItemRate:
			        return (float)(battleItemRate)/100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.ExploreResRate:
			        return (float)(exploreResRate)/100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.ExploreItemRate:
			        return (float)(exploreItemRate)/100f + GetEquipAttribute(type);
			    
			    case Global.HeroAttribute.Battle_Attack:
			        // Worked example: initPower 100, exPower 20, table Power 200 at ratePower 150
			        // gives 300; an equipment AP sum of 50 at rateAp 120 gives 60. The total of
			        // 480 is multiplied by (100+10)/100 for finalPowerFix 10, giving 528.
			        return ((initPower + exPower + (unitAtt.Power * ratePower / 100f)) + (GetEquipAttribute(type)*rateAp/100f))*((100+finalPowerFix)/100f);
			    case Global.HeroAttribute.Battle_MaxHp:
			        return ((initHp + exHp + (unitAtt.Hp * rateHp / 100f)) + (GetEquipAttribute(type)*rateSta/100f))*((100+finalMaxHpFix)/100f);
			    case Global.HeroAttribute.Battle_Dodge:
			        // The rate-type stats add hero, bonus and public-table values, each divided by
			        // 100, plus the equipment sum, which GetEquipAttribute already divides by 100.
			        return (float)(initDodge)/100f + (float)(exDodge)/100f + publicAtt.Dodge / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_DefMelee:
			        return (float)(initDefMelee)/100f + (float)(exDefMelee)/100f + publicAtt.DefPhyMelee / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_DefRange:
			        return (float)(initDefRange)/100f + (float)(exDefRange)/100f + publicAtt.DefPhyRange / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_DefMagic:
			        return (float)(initDefMagic)/ 100f + (float)(exDefMagic)/ 100f + publicAtt.DefMagic / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_CritRate:
			        return (float)(initCritRate)/ 100f + (float)(exCritRate)/ 100f + publicAtt.CritRate / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_CritDamage:
			        return (float)(initCritDamage)/ 100f + (float)(exCritDamage)/ 100f + publicAtt.CritDamage / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_Offset:
			        return publicAtt.Offset / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_threshold:
			        return publicAtt.Threshold / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_thresholdPhyMelee:
			        return publicAtt.ThresholdPhyMelee / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_thresholdPhyRange:
			        return publicAtt.ThresholdPhyRange / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_thresholdMagic:
			        return publicAtt.ThresholdMagic / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_stunResist:
			        return (float)(exStunResist) / 100f + publicAtt.StunResist / 100f + GetEquipAttribute(type);
			    case Global.HeroAttribute.Battle_blowResist:
			        return (float)(exBlowResist) / 100f + publicAtt.BlowResist / 100f + GetEquipAttribute(type);
			    
			    case Global.HeroAttribute.ArmyFix_AP:
			        // The army AP and STA sums come only from equipment and are scaled by the
			        // matching final fix percentage, for example 200 * 1.05 when finalArmyApFix is
			        // 5.
			        return (GetEquipAttribute(type))*((100+finalArmyApFix)/100f);
			    case Global.HeroAttribute.ArmyFix_STA:
			        return (GetEquipAttribute(type))*((100+finalArmyStaFix)/100f);
			    case Global.HeroAttribute.ArmyFix_Dodge:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_DefMelee:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_DefRange:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_DefMagic:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_CritRate:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_CritDamage:
			        return GetEquipAttribute(type);
			    
			    case Global.HeroAttribute.ArmyFix_Offset:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_threshold:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_thresholdPhyMelee:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_thresholdPhyRange:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_thresholdMagic:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_stunResist:
			        return GetEquipAttribute(type);
			    case Global.HeroAttribute.ArmyFix_blowResist:
			        return GetEquipAttribute(type);
			}
		}
		return 0f;
	}
	
	public float GetHeroCompositeAttribute(Global.HeroCompositeAttribute type)
	{
		switch(type)
		{
		    case Global.HeroCompositeAttribute.Combat:
		    {
		    	// Passes the hero's attack, crit rate and crit damage, in that order, to
		    	// GlobalFunction.CountGeneralPower; the local names do not describe these values.
		    	float dodge = GetHeroAttribute(Global.HeroAttribute.Battle_Attack);
        		float offset = GetHeroAttribute(Global.HeroAttribute.Battle_CritRate);
        		float maxHp = GetHeroAttribute(Global.HeroAttribute.Battle_CritDamage);
		    	return GlobalFunction.CountGeneralPower(dodge,offset,maxHp);
		    }
		    case Global.HeroCompositeAttribute.Survival:
		    {
				float dodge = GetHeroAttribute(Global.HeroAttribute.Battle_Dodge);
		        float offset = GetHeroAttribute(Global.HeroAttribute.Battle_Offset);
		        float maxHp = GetHeroAttribute(Global.HeroAttribute.Battle_MaxHp);
		        float defMelee = GetHeroAttribute(Global.HeroAttribute.Battle_DefMelee);
		        float defRange = GetHeroAttribute(Global.HeroAttribute.Battle_DefRange);
	        	float defMagic = GetHeroAttribute(Global.HeroAttribute.Battle_DefMagic);
	        	
				return GlobalFunction.CountGeneralSurvive(dodge, offset, maxHp, defMelee, defRange, defMagic);
			}
		    case Global.HeroCompositeAttribute.ArmyFix_Combat:
		    {
	        	float ap = GetHeroAttribute(Global.HeroAttribute.ArmyFix_AP);
	        	float critRate = GetHeroAttribute(Global.HeroAttribute.ArmyFix_CritRate);
	        	float critDamage = GetHeroAttribute(Global.HeroAttribute.ArmyFix_CritDamage);
	        	// Worked example: ap 100, crit rate 0.2 and crit damage 1.5 give 100 * (1 + 0.3) =
	        	// 130.
	        	return ap * (1 + critRate*critDamage);
			}
		    case Global.HeroCompositeAttribute.ArmyFix_Survival:
		    {
		    	float dodge = GetHeroAttribute(Global.HeroAttribute.ArmyFix_Dodge);
		        float offset = GetHeroAttribute(Global.HeroAttribute.ArmyFix_Offset);
		        float defMelee = GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefMelee);
		        float defRange = GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefRange);
	        	float defMagic = GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefMagic);
	        	float threshold = GetHeroAttribute(Global.HeroAttribute.ArmyFix_threshold);
	        	float heroLogicFixTemp;
				float heroAppearFixTemp;
				float heroDefFixTemp;
				float heroThreshold;
				
				// Effective army HP: ten times STA, divided by the share of hits left after dodge
				// and offset, then by defence, then by threshold. Dodge is capped at 1 and
				// weighted 0.7; offset applies to what dodge leaves, capped at 1 and weighted 0.9.
				heroLogicFixTemp = Mathf.Min(dodge, 1)* 0.7f;
        		heroAppearFixTemp = Mathf.Min((1-heroLogicFixTemp)* offset,1) * 0.9f;
        		heroDefFixTemp = (defMelee + defRange + defMagic) / 3 * (1 - heroLogicFixTemp - heroAppearFixTemp);
        		heroThreshold = Mathf.Min(threshold,1) * 0.9f;
        		// Worked example: dodge 0.5 gives 0.35, and offset 0.4 gives min(0.65*0.4, 1)*0.9
        		// = 0.234, leaving 0.416. The defence average 0.3 gives 0.1248, and threshold 0.2
        		// gives 0.18. With STA 100: 1000 / 0.416 / 0.8752 / 0.82 ≈ 3349.5.
        		float maxHp1 = GetHeroAttribute(Global.HeroAttribute.ArmyFix_STA) * 10;
        		float maxHp2 = maxHp1 / (1 - heroLogicFixTemp - heroAppearFixTemp);
        		float maxHp3 = maxHp2 / (1 - heroDefFixTemp);
        		float maxHp4 = maxHp3 / (1 - heroThreshold);
        		return maxHp4;	
			}
		    default:
		        break;
		}
		return 0f;
	}
	
	/// <summary>
	/// Fills three pairs of parallel lists (auto, command and passive skill ids with their levels),
	/// clearing them first, so index i of an id list matches index i of its level list. If the unit
	/// row is missing, all six lists are left empty.
	/// </summary>
	public void GetHeroSkillList(ref List<int> m_AutoSkillIdList, ref List<int> m_AutoSkillLvList
    		, ref List<int> m_CommandSkillIdList, ref List<int> m_CommandSkillLvList
    		, ref List<int> m_PassiveSkillIdList, ref List<int> m_PassiveSkillLvList )
	{
		List<int> skillItemIdList = new List<int>();
		
		m_AutoSkillIdList.Clear();
		m_AutoSkillLvList.Clear();
		m_CommandSkillIdList.Clear();
		m_CommandSkillLvList.Clear();
		m_PassiveSkillIdList.Clear();
		m_PassiveSkillLvList.Clear();
		
		VelbeRio.Table.Tab_UnitAttribute unitAtt = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
		if(unitAtt != null)
		{
			// IsNpc 0 means a player hero, whose skills come from skill items; a nonzero IsNpc is
			// used directly as the id of the NPC setting row.
			if(unitAtt.IsNpc==0)
			{
				foreach(KeyValuePair<int,int> pair in initialSkillMap)
				{
					// Skill item ids from the starting and book maps are de-duplicated here, but
					// the equipment skill ids added below are not.
					if(!skillItemIdList.Contains(pair.Value))
					{
						skillItemIdList.Add(pair.Value);
					}
				}
				
				foreach(KeyValuePair<int,int> pair in bookSkillMap)
				{
					if(!skillItemIdList.Contains(pair.Value))
					{
						skillItemIdList.Add(pair.Value);
					}
				}
				
				for (int i = 0; i < equipList.Count; i++)
				{
					int iTemSkillId = equipList[i].skillId;
					if(iTemSkillId>0)
					{
						skillItemIdList.Add(iTemSkillId);
					}
				}
				
				// Each item's effect type chooses the list, effect entry 0 gives the skill id and
				// entry 1 gives its level. Items whose type matches none of the three skill types
				// are dropped.
				foreach(var itemId in skillItemIdList)
				{
					VelbeRio.Table.Tab_Item dbItem = VelbeRio.Table.TableManager.GetItemByID(itemId);
					if(dbItem!=null)
					{
						int effectType = dbItem.EquipEffectType;
						int effectId = dbItem.GetEquipEffectProbyIndex(0);
						int effectLv = dbItem.GetEquipEffectProbyIndex(1);
						
						if(effectType == (int)ArmyTroopEquipType.AutoSkill)
						{
							m_AutoSkillIdList.Add(effectId);
							m_AutoSkillLvList.Add(effectLv);
						}
						
						if(effectType == (int)ArmyTroopEquipType.ConmondSkill)
						{
							m_CommandSkillIdList.Add(effectId);
							m_CommandSkillLvList.Add(effectLv);
						}
						
						if(effectType == (int)ArmyTroopEquipType.PassiveSkill)
						{
							m_PassiveSkillIdList.Add(effectId);
							m_PassiveSkillLvList.Add(effectLv);
						}
					}
				}
			}else
			{
				VelbeRio.Table.Tab_NpcUnitSetting npcSetting = VelbeRio.Table.TableManager.GetNpcUnitSettingByID(unitAtt.IsNpc);
				if(npcSetting!=null)
				{
					int tempSkillId = 0;
					int tempSkillLv = 0;
					// NPC skills come from the setting row, and ids of 0 or less are skipped so
					// the parallel lists stay aligned.
					for(int i=0;i<npcSetting.GetAutoSkillCount();i++)
					{
						tempSkillId = npcSetting.GetAutoSkillbyIndex(i);
						tempSkillLv = npcSetting.GetAutoSkillLvbyIndex(i);
						if(tempSkillId>0)
						{
							m_AutoSkillIdList.Add(tempSkillId);
							m_AutoSkillLvList.Add(tempSkillLv);
						}
					}
					
					tempSkillId = npcSetting.CommondSkill;
					tempSkillLv = npcSetting.CommondSkillLv;
					if(tempSkillId>0)
					{
						m_CommandSkillIdList.Add(tempSkillId);
						m_CommandSkillLvList.Add(tempSkillLv);
					}
					
					tempSkillId = npcSetting.PassiveSkill;
					tempSkillLv = npcSetting.PassiveSkillLv;
					if(tempSkillId>0)
					{
						m_PassiveSkillIdList.Add(tempSkillId);
						m_PassiveSkillLvList.Add(tempSkillLv);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns 0 when the skill is not found. For player heroes only the starting and book skill
	/// items are searched, not equipment skills, and the level comes from the item's LV field.
	/// </summary>
	public int GetHeroSkillLevel(int id)
	{
		int value = 0;
		VelbeRio.Table.Tab_UnitAttribute unitAtt = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
		if(unitAtt != null)
		{
			if(unitAtt.IsNpc==0)
			{
				List<int> skillItemIdList = new List<int>();
				
				foreach(KeyValuePair<int,int> pair in initialSkillMap)
				{
					if(!skillItemIdList.Contains(pair.Value))
					{
						skillItemIdList.Add(pair.Value);
					}
				}
				
				foreach(KeyValuePair<int,int> pair in bookSkillMap)
				{
					if(!skillItemIdList.Contains(pair.Value))
					{
						skillItemIdList.Add(pair.Value);
					}
				}
				
				foreach(var itemId in skillItemIdList)
				{
					VelbeRio.Table.Tab_Item dbItem = VelbeRio.Table.TableManager.GetItemByID(itemId);
					if(dbItem!=null)
					{
						int effectType = dbItem.EquipEffectType;
						int effectId = dbItem.GetEquipEffectProbyIndex(0);
						
						if(effectId == id)
						{
							value = dbItem.LV;
							break;
						}
					}
				}
			}else
			{
				VelbeRio.Table.Tab_NpcUnitSetting npcSetting = VelbeRio.Table.TableManager.GetNpcUnitSettingByID(unitAtt.IsNpc);
				if(npcSetting!=null)
				{
					int tempSkillId = 0;
					for(int i=0;i<npcSetting.GetAutoSkillCount();i++)
					{
						tempSkillId = npcSetting.GetAutoSkillbyIndex(i);
						if(tempSkillId == id)
						{
							value = npcSetting.GetAutoSkillLvbyIndex(i);
							break;
						}
					}
					
					// For NPCs, a match on the command or passive skill replaces a level already
					// found among the auto skills.
					tempSkillId = npcSetting.CommondSkill;
					if(tempSkillId == id)
					{
						value = npcSetting.CommondSkillLv;
					}
					
					tempSkillId = npcSetting.PassiveSkill;
					if(tempSkillId == id)
					{
						value = npcSetting.PassiveSkillLv;
					}
				}
			}
		}
		return value;
	}
	
	/// <summary>
	/// Uses the hero's own name id when it is positive and otherwise the unit's display name.
	/// Existing colour markup is stripped and the name is re-wrapped as "[colour]name[-]" using the
	/// prefab's NameColor.
	/// </summary>
	public string GetHeroName()
	{
    	string name = string.Empty;
    	if(heroNameId>0)
    	{
    		name = Global.GetString(heroNameId);
    	}else
    	{
    		VelbeRio.Table.Tab_UnitAttribute unAtt = VelbeRio.Table.TableManager.GetUnitAttributeByID(UnitId);
    		name = Global.GetString(unAtt.DisplayName);
    	}
		name = GlobalFunction.GetNameWithoutColor(name);
    	name = string.Format("[{0}]{1}[-]",VelbeRio.Table.TableManager.GetActorPrefabByID(PerfabId).NameColor,name);
    	return name;
	}
	
	/// <summary>
	/// Distinct, positive skill item ids from the starting and book maps in first-seen order.
	/// Equipment skills are not included.
	/// </summary>
	public List<int> GetHeroAllSkillItemList()
	{
		List<int> skillItemIdList = new List<int>();
		
		foreach(KeyValuePair<int,int> pair in initialSkillMap)
		{
			if(pair.Value>0 && !skillItemIdList.Contains(pair.Value))
			{
				skillItemIdList.Add(pair.Value);
			}
		}
		
		foreach(KeyValuePair<int,int> pair in bookSkillMap)
		{
			if(pair.Value>0 && !skillItemIdList.Contains(pair.Value))
			{
				skillItemIdList.Add(pair.Value);
			}
		}
    	return skillItemIdList;
	}
	
	//计算你有的所有装备的得分
	public float CountEquipAllPoint()
	{
		// Raw sum of GetScore over all slot copies, including empty ones, which add whatever
		// GetScore returns for them.
		float value = 0f;
		for (int i = 0; i < equipList.Count; i++)
		{
			EquipItem temEquip = equipList[i];
			if(temEquip!=null)
			{
				value+=temEquip.GetScore();
			}
		}
		return value;
	}
	
	//计算你有的所有装备的评分
	public float CountEquipPoint()
	{
		// Sums GetScoreForCalulate and always divides by 5 whatever the number of equipped items;
		// for example, a total of 600 gives 120.
		float value = 0f;
		for (int i = 0; i < equipList.Count; i++)
		{
			EquipItem temEquip = equipList[i];
			if(temEquip!=null)
			{
				value+=temEquip.GetScoreForCalulate();
			}
		}
		
		int curEquipCount = 5;
		
		float realValue = value / (float)curEquipCount;
		return realValue;
	}
	
	public float CountEquipWeight()
	{
		// An unknown unit is treated as a player hero here, while IsNpc treats it as an NPC.
		bool isNpc = false;
		VelbeRio.Table.Tab_UnitAttribute heroUnitAtt = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
		if(heroUnitAtt!=null)
		{
			if(heroUnitAtt.IsNpc>0)
			{
				isNpc = true;
			}
		}
		
		if(isNpc)
		{
			return GlobalFunction.CountFinalPointLv(unitId, heroNpcPowLv);
		}
		
		//基础权重
		float basePointWeight = Global.GetGameConfig(Global.GameConfigType.BattlePointWeight, 1);
		
		//计算装备点数
		float totalEquipPoint = CountEquipPoint();
		
		// Worked example: base weight 1 and equipment points 300 give 1 + 200*0.2 + 300*0.05 = 56.
		// Points beyond 200 add only through the 0.05 term, and beyond 2000 they add nothing.
		float weight = basePointWeight 
		+ Mathf.Min(totalEquipPoint, 200f) * 0.2f
        + Mathf.Min(totalEquipPoint, 2000f) * 0.05f;
		return weight;
	}
	
	public int GetHeroLevel()
	{
		// Player heroes take the level stored in their unit row. NPC levels are computed from the
		// unit and heroNpcPowLv, and an unknown unit gives 1.
		VelbeRio.Table.Tab_UnitAttribute heroUnitAtt = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
		if(heroUnitAtt!=null)
		{
			if(heroUnitAtt.IsNpc==0)
			{
				return heroUnitAtt.Level;
			}else
			{
				return GlobalFunction.CountUnitLevel(unitId, HeroNpcPowLv);
			}
		}
		return 1;
	}
	
	/// <summary>
	/// Puts an inventory item into the slot derived from its item-table UseType, updating both
	/// equipMap and the slot copy. Returns false, with nothing changed, when the item, its table
	/// row or a valid slot is missing.
	/// </summary>
	public bool SetEquipItem(string equipUuid,PlayerEquip playerEquip)
    {
    	EquipItem tempItem = playerEquip.GetEquipItemByUuid(equipUuid);
    	if(tempItem!=null)
    	{
    		VelbeRio.Table.Tab_Item dbItem = VelbeRio.Table.TableManager.GetItemByID(tempItem.id);
    		if(dbItem!=null)
    		{
    			int equipIndex = GlobalFunction.ItemUseTypeTransformationToEquipType(dbItem.UseType);
    			if(equipIndex>=0 && equipIndex<equipList.Count)
    			{
    				EquipItem equip = equipList[equipIndex];
    				if(equip!=null)
    				{
    					equipMap[equipIndex] = equipUuid;
						equip.CloneFrom(tempItem);
						return true;
    				}
    			}
    		}
    	}
    	return false;
    }
	
	public bool IsNpc()
	{
		// Defaults to true when the unit attribute row is missing.
		bool isNpc = true;
		VelbeRio.Table.Tab_UnitAttribute heroUnitAtt = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitId);
		if(heroUnitAtt!=null)
		{
			isNpc = heroUnitAtt.IsNpc>0;
		}
		return isNpc;
	}
	
	//检查英雄的当前等级是否已经达到玩家等级允许的最大值
	public bool CheckHeroCurLvIsMax()
	{
		// True when the hero's level has reached or passed the current cap from GlobalFunction.
		int maxLevel = GlobalFunction.GetCurHeroLvMax();
		return GetHeroLevel()>= maxLevel;
	}
	
	public void AddHeroExpPreview(int addExpValue,ref int finalExp,ref int finalLv,ref bool isLimit,ref int finalUnitId)
	{
		// Walks the unit upgrade chain without changing the hero. Each step with enough exp pays
		// the current unit's Exp and moves to its Next unit, and leftover exp carries into the
		// next step.
		int tempUnitId = UnitId;
		finalExp = Exp + addExpValue;
		isLimit = false;
		while(true)
		{
			VelbeRio.Table.Tab_UnitAttribute unitAtt = VelbeRio.Table.TableManager.GetUnitAttributeByID(tempUnitId);
			int iMaxLevel = GlobalFunction.GetCurHeroLvMax();
			if(unitAtt!=null)
			{
				int nextUnitId = unitAtt.Next;
				int needExp = unitAtt.Exp;
				// Worked example: Exp 50 plus 100 gives 150. Unit A (level 1, needs 100) moves to
				// B with 50 left; B needs 80, so the walk stops at B with finalExp 50 and isLimit
				// false. Reaching the level cap or a unit with no Next sets isLimit true instead.
				if(unitAtt.Level < iMaxLevel && nextUnitId > 0)
				{
					if(finalExp >= needExp)
					{
						finalExp = finalExp - needExp;
						tempUnitId = nextUnitId;
					}else
					{
						finalUnitId = unitAtt.Id;
						finalLv = unitAtt.Level;
						isLimit = false;
						break;
					}
				}else
				{
					finalUnitId = unitAtt.Id;
					finalLv = unitAtt.Level;
					isLimit = true;
					break;
				}
			}
			else
			{
				// If a unit row is missing, the loop stops without writing finalUnitId or finalLv,
				// so they keep the caller's values while finalExp may already be reduced.
				break;
			}
		}
	}
	
	//获取英雄一共加点数
	public int GetLimitCount()
	{
		// Total of the four final fix percentages.
		return finalPowerFix+finalMaxHpFix+finalArmyApFix+finalArmyStaFix;
	}
	
	public float GetEquipTotalValueByMainType(Global.EquipMainProperty type)
	{
		// Adds raw main-property values with no division by 100. Extra properties are ignored, and
		// any non-null slot copy counts, including empty slots.
		float value = 0;
		foreach(EquipItem tmpEquip in equipList)
		{
			if(tmpEquip != null)
			if(tmpEquip.mainProperty==(int)type)
			{
				value+=tmpEquip.mpValue;
			}
			
		}
		return value;
	}
}
