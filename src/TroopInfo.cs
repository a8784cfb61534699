/*
 * Holds the SP and command-skill state for both sides of a battle in static fields, so every
 * method works on the shared myselfTroopData and enemyTroopData objects. InitBattleSceneTroopData
 * fills each side with its heroes' attribute data and up to two units keyed 0 and 1. The other
 * methods read those maps, so it has to run first. The Add, AddHit, AddBeat and Steal methods add
 * SP to hero data and, for non-hero actors, to the troop pool. CostSp spends from the troop pool.
 * UseCommandSkill runs a chain of checks, spends SP, starts a shared cooldown, orders the matching
 * actors' AI to cast, and records the cast in Spawner.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

public class TroopInfo {
	/// <summary>
	/// Shared cooldown for command skills of both sides. UseCommandSkill refuses any cast while it
	/// is above zero and sets it to GameConst.publicCommandSkillCD after a successful cast. Nothing
	/// in this class lowers it.
	/// </summary>
	public static float commandSkillCD = 0;
	/// <summary>
	/// Only FillTempData appends to this list. InitBattleSceneTroopData never touches it.
	/// </summary>
	public static List<TroopData> troopData = new List<TroopData>();				// 队伍数据
	/// <summary>
	/// InitBattleSceneTroopData clears this object in place, but FillTempData replaces it with a
	/// new one. A reference cached before FillTempData therefore stops tracking this field.
	/// </summary>
	public static TroopData myselfTroopData = new TroopData();						// 我方队伍数据
	public static TroopData enemyTroopData = new TroopData();						// 敌方队伍数据
	
	public static TroopData GetMyselfTroopData(){
		return myselfTroopData;
	}
	
	public static TroopData GetEnemyTroopData(){
		return enemyTroopData;
	}

	/***************
	 * 数据初始化
	 ***************/
	public static void InitBattleSceneTroopData(NwSlgArmy slgArmyMyself, NwSlgArmy slgArmyEnemy){
		// Each side is reset with Clear before filling. A null army leaves that side as Clear left
		// it, rather than keeping the previous battle's heroes and units.
		myselfTroopData.Clear();
		if (slgArmyMyself != null) {
			InitHeroData (myselfTroopData, slgArmyMyself);
			// The troop pool starts every battle at 0. Hero SP instead starts from the army's
			// m_heroSp in InitHeroData.
			myselfTroopData.CurSp = 0;
			// A unit slot counts only when its unitId is above zero. Slot 1 becomes key 0 and slot
			// 2 becomes key 1, and these keys are the index values the SP and skill methods take.
			if(slgArmyMyself.m_unit_1.unitId > 0){
				Unit unit = new Unit();
				unit.Init(slgArmyMyself.m_unit_1.unitId, slgArmyMyself.m_unit_1);
				myselfTroopData.m_ArmyUnitMap[0] = unit;
			}
			if(slgArmyMyself.m_unit_2.unitId > 0){
				Unit unit = new Unit();
				unit.Init(slgArmyMyself.m_unit_2.unitId, slgArmyMyself.m_unit_2);
				myselfTroopData.m_ArmyUnitMap[1] = unit;
			}
		}
		
		enemyTroopData.Clear();
		if (slgArmyEnemy != null) {
			InitHeroData (enemyTroopData, slgArmyEnemy);
			enemyTroopData.CurSp = 0;
			if(slgArmyEnemy.m_unit_1.unitId > 0){
				Unit unit = new Unit();
				unit.Init(slgArmyEnemy.m_unit_1.unitId, slgArmyEnemy.m_unit_1);
				enemyTroopData.m_ArmyUnitMap[0] = unit;
			}
			if(slgArmyEnemy.m_unit_2.unitId > 0){
				Unit unit = new Unit();
				unit.Init(slgArmyEnemy.m_unit_2.unitId, slgArmyEnemy.m_unit_2);
				enemyTroopData.m_ArmyUnitMap[1] = unit;
			}
		}
	
	}

	/// <summary>
	/// Builds one HeroAttributeData per hero. All of them share the army name, VIP level and
	/// starting SP from army.m_heroSp. The first one also becomes troopData.heroData, which the SP
	/// checks read. With an empty hero list, heroData is left as it was.
	/// </summary>
	private static void  InitHeroData(TroopData troopData, NwSlgArmy army){
		troopData.heroDataList.Clear ();
		
		for (int i = 0; i < army.m_newHeroList.Count; i++) {
			NwHero hero = army.m_newHeroList[i];
			HeroAttributeData heroData = new HeroAttributeData ();
			heroData.m_displayName = army.GetArmyName ();
			heroData.m_vipLevel = army.m_ShadowVipLv;
			heroData.m_headIcon = hero.PortraitId;
			// Attribute values are cast to int, so fractions are truncated, e.g. 12.9 becomes 12.
			heroData.m_soldier = (int)hero.GetHeroAttribute (Global.HeroAttribute.LeaderShip);
			heroData.m_spMax = (int)hero.GetHeroAttribute (Global.HeroAttribute.MaxSp);
			heroData.CurSp = (int)army.m_heroSp.IntValue;
			troopData.heroDataList.Add (heroData);
			//将第一个hero的数据添加到heroData里面去
			if (i == 0) {
				troopData.heroData = heroData;
			}
		}
	}

	// 初始化游戏数据，复属副本战斗--- 已经废弃
	private static void FillTempHeroData(List<NwHero> heroList, TroopData tData, string displayName){
		// Fills only the name, portrait, a max SP of 100 and SP of 0. heroDataList is appended to
		// without being cleared first.
		for (int i = 0; i < heroList.Count; i ++) {
			NwHero hero = heroList[i];
			HeroAttributeData heroData = new HeroAttributeData();
			if(i == 0)
				tData.heroData = heroData;
			heroData.m_displayName = displayName;
			heroData.m_headIcon = hero.PortraitId;
			heroData.m_spMax = 100f;
			heroData.CurSp = 0;
			tData.heroDataList.Add(heroData);
		}
	}

	//  --- 已经废弃
	public static void FillTempData(List<NwHero> myselfHeroList, List<NwHero> enemyHeroList) {
		// 我方
		TroopData troopData = new TroopData ();
		// Builds two fixed sides and then three extra entries. It replaces the static side
		// objects, and each call adds five more entries to the troopData list because nothing here
		// clears it.
		troopData.troopName = "Nova's Super Army";
		FillTempHeroData (myselfHeroList, troopData, "111");
		TroopInfo.troopData.Add(troopData);
		myselfTroopData = troopData;

		// 敌方
		TroopData troopData2 = new TroopData ();
		troopData2.troopName = "Orion's Godlike Army";
		FillTempHeroData (enemyHeroList, troopData2, "222");
		TroopInfo.troopData.Add(troopData2);
		enemyTroopData = troopData2;

		// The extra entries write straight into temp_0.heroData, relying on the TroopData
		// constructor to provide a heroData instance.
		TroopData temp_0 = new TroopData ();
		temp_0.heroData.m_displayName = "333";
		temp_0.heroData.m_headIcon = 518;
		temp_0.heroData.m_spMax = 100f;
		temp_0.heroData.CurSp = 50;
		TroopInfo.troopData.Add(temp_0);
		
		TroopData temp_1 = new TroopData ();
		temp_1.heroData.m_displayName = "444";
		temp_1.heroData.m_headIcon = 530;
		temp_1.heroData.m_spMax = 100f;
		temp_1.heroData.CurSp = 50;
		TroopInfo.troopData.Add(temp_1);
		
		TroopData temp_3 = new TroopData ();
		temp_3.heroData.m_displayName = "555";
		temp_3.heroData.m_headIcon = 518;
		temp_3.heroData.m_spMax = 100f;
		temp_3.heroData.CurSp = 50;
		TroopInfo.troopData.Add(temp_3);
	}
	

	/***************
	 * SP计算
	 ***************/
	// 根据当前SP判断是否可以释放技能
	public static bool IsSpEnough(int index, int indexCommandSkill, string tag){
		// Returns false for a missing unit key, an out-of-range skill position, an unknown skill,
		// or any other tag. It compares the lead hero's SP (heroData.CurSp) with tab.Cost, while
		// CostSp checks and spends the troop pool. Example: hero SP 30 against cost 40 gives
		// false.
		if (tag == Global.TAG_MYSELF) {
			if (!GetMyselfTroopData ().m_ArmyUnitMap.ContainsKey (index)) {
				return false;
			}
			if (indexCommandSkill >= GetMyselfTroopData ().m_ArmyUnitMap [index].commandSkillIdList.Count) {
				return false;
			}
			Tab_Skill tab = TableManager.GetSkillByID (GetMyselfTroopData ().m_ArmyUnitMap [index].commandSkillIdList [indexCommandSkill]);
			if (tab != null && GetMyselfTroopData ().heroData.CurSp >= tab.Cost) {
				return true;
			}
		}else if (tag == Global.TAG_ENEMY) {
			if (!GetEnemyTroopData().m_ArmyUnitMap.ContainsKey (index)) {
				return false;
			}
			if (indexCommandSkill >= GetEnemyTroopData ().m_ArmyUnitMap [index].commandSkillIdList.Count) {
				return false;
			}
			Tab_Skill tab = TableManager.GetSkillByID (GetEnemyTroopData ().m_ArmyUnitMap [index].commandSkillIdList [indexCommandSkill]);
			if (tab != null && GetEnemyTroopData ().heroData.CurSp >= tab.Cost) {
				return true;
			}
		}
		return false;
	}
	
	// 判断当前Sp是否半满
	public static bool IsMySpHalf(int index, int indexCommandSkill){
		// Checks the player's side only. The threshold uses float division, so for cost 25 it is
		// 12.5: SP 12 fails and SP 13 passes.
		if (!GetMyselfTroopData().m_ArmyUnitMap.ContainsKey (index)) {
			return false;
		}
		if (indexCommandSkill >= GetMyselfTroopData ().m_ArmyUnitMap [index].commandSkillIdList.Count) {
			return false;
		}
		Tab_Skill tab = TableManager.GetSkillByID (GetMyselfTroopData ().m_ArmyUnitMap [index].commandSkillIdList [indexCommandSkill]);
		if (tab != null && GetMyselfTroopData ().heroData.CurSp >= (tab.Cost / 2f)) {
			return true;
		}
		return false;
	}
	
	// 根据ID获取当前SkillSP
	public static float SkillSP(int index, int indexCommandSkill, string tag, out float sliderValue){
		// Both outputs stay -1 unless the tag is the player's, the unit exists, the skill position
		// is in range, the unit still has soldiers (num > 0) and the skill is in the table. For
		// the enemy tag the result is always -1.
		float cost = -1;
		sliderValue = -1;
		if (tag == Global.TAG_MYSELF) {
			if (GetMyselfTroopData ().m_ArmyUnitMap.ContainsKey (index)
			    && GetMyselfTroopData ().m_ArmyUnitMap [index].commandSkillIdList.Count > indexCommandSkill && GetMyselfTroopData ().m_ArmyUnitMap [index].num > 0) {
				Tab_Skill tab = TableManager.GetSkillByID (GetMyselfTroopData ().m_ArmyUnitMap [index].commandSkillIdList [indexCommandSkill]);
				if (tab != null) {
					// The slider shows the cost as a fraction of the lead hero's max SP. For
					// example, cost 50 with m_spMax 200 gives 0.25.
					sliderValue = (float)tab.Cost / GetMyselfTroopData ().heroData.m_spMax;
					cost = tab.Cost;
				}
			}
		}
		return cost;
	}
	
	// 使用技能释放sp
	public static bool CostSp(int index, int indexCommandSkill, string tag){
		// Deducts from the troop-level pool only when it covers the whole cost. On any failure SP
		// is unchanged. Example: pool 60 and cost 40 leaves 20 and returns true; pool 30 returns
		// false.
		if (tag == Global.TAG_MYSELF) {
			if (!GetMyselfTroopData().m_ArmyUnitMap.ContainsKey (index) ||
			    GetMyselfTroopData().m_ArmyUnitMap [index].commandSkillIdList.Count <= indexCommandSkill) {
				return false;
			}
			Tab_Skill tab = TableManager.GetSkillByID (GetMyselfTroopData ().m_ArmyUnitMap [index].commandSkillIdList [indexCommandSkill]);
			if (tab != null && GetMyselfTroopData().CurSp >= tab.Cost) {
				GetMyselfTroopData().CurSp -= tab.Cost;
				return true;
			}
		}else if (tag == Global.TAG_ENEMY) {
			if (!GetEnemyTroopData().m_ArmyUnitMap.ContainsKey (index)){
				return false;
			}
			if(GetEnemyTroopData().m_ArmyUnitMap [index].commandSkillIdList.Count <= indexCommandSkill){
				return false;
			}
			Tab_Skill tab = TableManager.GetSkillByID (GetEnemyTroopData ().m_ArmyUnitMap [index].commandSkillIdList [indexCommandSkill]);
			if (tab != null && GetEnemyTroopData().CurSp >= tab.Cost) {
				GetEnemyTroopData().CurSp -= tab.Cost;
				return true;
			}
		}
		return false;
	}
	
	// 增加SP
	public static void AddSp(Actor actor, float AddNum, float Percentage, bool isHero){
		TroopData troopDataMyself = GetMyselfTroopData ();
		TroopData troopDataEnemy = GetEnemyTroopData ();
		// In ladder battles only the flat amount is multiplied by LadderSpGotFixedNum. Percentage
		// is not scaled.
		if (Spawner.Active.IsLadderBattle) {
			AddNum*=DataTables.GameConst.LadderSpGotFixedNum;
		}
		if (actor.tag == Global.TAG_MYSELF) {
			HeroAttributeData heroData = actor.GetHeroAttributeData();
			// SP grows by a share of itself plus the flat amount. For example, SP 40 with
			// Percentage 0.5 and AddNum 10 becomes 40 + 20 + 10 = 70. Hero SP is not clamped here.
			heroData.CurSp += heroData.CurSp * Percentage + AddNum;
			if(!isHero){
				// Only non-hero actors feed the troop pool, which is floored at 0 so negative
				// amounts can drain it but not push it below zero.
				troopDataMyself.CurSp +=  troopDataMyself.CurSp * Percentage + AddNum;
				if(troopDataMyself.CurSp < 0){
					troopDataMyself.CurSp = 0;
				}
			}
		}else{
			// Any tag other than the player's is treated as the enemy here, unlike the other
			// methods, which ignore unknown tags.
			HeroAttributeData heroData = actor.GetHeroAttributeData();
			heroData.CurSp += heroData.CurSp * Percentage + AddNum;
			if(!isHero){
				troopDataEnemy.CurSp +=  troopDataEnemy.CurSp * Percentage + AddNum;
				if(troopDataEnemy.CurSp < 0){
					troopDataEnemy.CurSp = 0;
				}
			}
		}
	}
	
	// 夺取SP， 在moon（重击）时调用
	public static void StealSp(ActorData actorData, int mode, float stealNum){
		TroopData troopDataMyself = GetMyselfTroopData ();
		TroopData troopDataEnemy = GetEnemyTroopData ();
		
		// In mode 2, stealNum is a percentage of the victim's current SP. In every other mode it
		// is a flat amount.
		float percent = 0;
		if (mode == 2) {
			percent = stealNum / 100;
		}
		HeroAttributeData brokerHeroData = actorData.m_ownerActor.GetHeroAttributeData();	// 经销商
		HeroAttributeData beStealHero = null;												// 倒霉蛋
		// The victim defaults to the current target's hero data. When there is no target, or it
		// yields null, the victim falls back to the opposing troop's lead hero, chosen by the
		// stealer's tag.
		if (actorData.m_curTarget != null){
			beStealHero = actorData.m_curTarget.GetHeroAttributeData();
		}
		
		if(beStealHero == null){
			Debug.Log (actorData.m_curTarget);
			if (actorData.m_tag == Global.TAG_MYSELF) {
				beStealHero = troopDataEnemy.heroData;
			} else if (actorData.m_tag == Global.TAG_ENEMY) {
				beStealHero = troopDataMyself.heroData;
			}
		}
		
		if (mode == 2) {
			// Example: mode 2 with stealNum 25 and victim SP 80 gives percent 0.25, so 20 is
			// taken.
			stealNum = beStealHero.CurSp * percent;
		}
		
		// Capping at the victim's SP keeps the victim at zero or above, and the stealer gains
		// exactly what the victim loses.
		if(stealNum > beStealHero.CurSp) {
			stealNum = beStealHero.CurSp;
		}
		
		brokerHeroData.CurSp += stealNum;
		beStealHero.CurSp -= stealNum;
	}
	
	// 击中增加SP
	public static void AddHitSp(Actor sender, Actor accepter, float hitSp){
		if (sender == null) {
			return;
		}
		// Ladder battles scale the raw hit amount before GetSpRecoverPerHit converts it.
		if (Spawner.Active.IsLadderBattle) {
			hitSp*=DataTables.GameConst.LadderSpGotFixedNum;
		}
		// The sender is credited. GetSpRecoverPerHit is called separately for the hero and for the
		// troop pool, and a tag that matches neither side changes nothing.
		if (sender.tag == Global.TAG_MYSELF) {
			HeroAttributeData heroData = sender.GetHeroAttributeData();
			heroData.CurSp += sender.GetSpRecoverPerHit (hitSp);
			if(!sender.m_isHero){
				GetMyselfTroopData().CurSp += sender.GetSpRecoverPerHit (hitSp);
			}
		}else if (sender.tag == Global.TAG_ENEMY){
			HeroAttributeData heroData = sender.GetHeroAttributeData();
			heroData.CurSp += sender.GetSpRecoverPerHit (hitSp);
			if(!sender.m_isHero){
				GetEnemyTroopData().CurSp += sender.GetSpRecoverPerHit (hitSp);
			}
		}
	}
	
	// 击败敌人增加SP
	public static void AddBeatSp(Actor sender, Actor accepter, float beatSp){
		// Unlike AddHitSp, this credits the accepter, and a null accepter means no change.
		if (accepter == null) {
			return;
		}
		if (Spawner.Active.IsLadderBattle) {
			beatSp*=DataTables.GameConst.LadderSpGotFixedNum;
		}
		if (accepter.tag == Global.TAG_MYSELF) {
			HeroAttributeData heroData = accepter.GetHeroAttributeData();
			heroData.CurSp += accepter.GetSpRecoverPerBeat (beatSp);
			if(!accepter.m_isHero){
				GetMyselfTroopData().CurSp += accepter.GetSpRecoverPerBeat (beatSp);
			}
		}else if (accepter.tag == Global.TAG_ENEMY){
			HeroAttributeData heroData = accepter.GetHeroAttributeData();
			heroData.CurSp += accepter.GetSpRecoverPerBeat (beatSp);
			if(!accepter.m_isHero){
				GetEnemyTroopData().CurSp += accepter.GetSpRecoverPerBeat (beatSp);
			}
		}
	}
	
	// 使用战斗指挥技能
	public static bool UseCommandSkill(int skillId, TeamFlag teamFlag = TeamFlag.Myself){
		// Finds the first unit with soldiers whose command list contains skillId, then calls the
		// index overload with that unit's key and the skill's position. Order follows dictionary
		// enumeration. Returns false when no unit matches or the flag is neither side.
		TroopData troopData = null;
		switch(teamFlag){
		case TeamFlag.Myself:
			troopData = GetMyselfTroopData();
			break;
		case TeamFlag.Enemy:
			troopData = GetEnemyTroopData();
			break;
		}
		if (troopData != null) {
			foreach (KeyValuePair<int, Unit> pair in troopData.m_ArmyUnitMap){
				if(pair.Value.num > 0){
					for(int i = 0; i < pair.Value.commandSkillIdList.Count; i ++){
						if(pair.Value.commandSkillIdList[i] == skillId){
							return UseCommandSkill(pair.Key, i, teamFlag);
						}
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// The checks run in order: scene present, battle not ended, soldiers remaining, cooldown, then
	/// SP. SP is deducted only after the earlier checks pass, so a rejected cast never costs SP.
	/// Alerts are shown only to the player's side.
	/// </summary>
	public static bool UseCommandSkill(int index, int indexCommand, TeamFlag teamFlag = TeamFlag.Myself) {
		if(BattleScene.Active == null) {
			return false;
		}
		if(BattleScene.Active.BattleHasEnded())
		{
			if(teamFlag == TeamFlag.Myself)
				UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(240), DataTables.GameConst.Color_Red_Negative);
			return false;
		}
		List<Actor> actorList = new List<Actor>();
		int unitId = 0;
		int itemId=0;
		string tag = string.Empty;
		if (teamFlag == TeamFlag.Myself) {
			actorList = BattleScene.Active.MyselfActors;
			// The unit map is indexed directly, so index must be an existing key here.
			unitId = GetMyselfTroopData().m_ArmyUnitMap[index].id;
			itemId = GetMyselfTroopData().m_ArmyUnitMap[index].itemCommondId;
			tag = Global.TAG_MYSELF;
			if(BattleScene.Active)
			{
				// Only the player's casts are counted.
				BattleScene.Active.BattleCommandSkillCount++;
			}
		}else if (teamFlag == TeamFlag.Enemy) {
			actorList = BattleScene.Active.EnemyActors;
			unitId = GetEnemyTroopData().m_ArmyUnitMap[index].id;
			itemId=GetEnemyTroopData().m_ArmyUnitMap[index].itemCommondId;
			tag = Global.TAG_ENEMY;
		}
		
		bool bIsMyCmdCountEnough = false;							
		//1. 使用当前指令的士兵大于0时，才能发动指令
		bIsMyCmdCountEnough = (teamFlag == TeamFlag.Myself ? Spawner.Active.m_myselfCountList : Spawner.Active.m_enemyCountList)[index] > 0;

		if( !bIsMyCmdCountEnough )
		{
			if(teamFlag == TeamFlag.Myself)
				UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(241), DataTables.GameConst.Color_Red_Negative);
			return false;
		}
		//3. 当前指令被CD
		if (commandSkillCD > 0) {
			// The cooldown alert is suppressed while either side's skill display state is active.
			if(teamFlag == TeamFlag.Myself && !BattleProcess.Active.IsShowSkillState () && !BattleProcess.Active.IsShowOpponentSkillState ())
				UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(238), DataTables.GameConst.Color_Red_Negative);
			return false;
		}
		//4. SP不足
		if (!CostSp (index, indexCommand, tag)) {
			if(teamFlag == TeamFlag.Myself)
				UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(239), DataTables.GameConst.Color_Red_Negative);
			return false;
		}
		// The cooldown is shared, so a cast by either side also blocks the other until it runs
		// out.
		commandSkillCD = DataTables.GameConst.publicCommandSkillCD;
		// Every actor on that side whose m_unitAttributId matches the unit's id is given the
		// skill's position in its command list.
		foreach (Actor temp in actorList) {
			if (unitId == temp.m_unitAttributId) {
				temp.m_aiManager.UseCommandSkill (indexCommand);
			}
		}
		if (Spawner.Active) {
			// Spawner keeps the latest cast's delay timer, unit id, side tag and skill position,
			// with timer updating switched off.
			Spawner.Active.CommandSkillTimer 		= DataTables.GameConst.CommandSkillMaxDelay;
			
			Spawner.Active.CommandSkillTimerUpdate	= false;
			Spawner.Active.CommandSkillUnitId		= unitId;
			Spawner.Active.CommandSkillUnitTag		= teamFlag == TeamFlag.Myself ? 
				Global.TAG_MYSELF : Global.TAG_ENEMY;
			Spawner.Active.CommandSkillIndex		= indexCommand;
		}

		// The cast is reported to SlgManager by the item's SaveID, only when the unit's command
		// item exists in the table.
		Tab_Item tabItem = TableManager.GetItemByID (itemId);
		if (tabItem != null) {
			SlgManager.AddCombatCommandSkill (tabItem.SaveID);
		}

		return true;
	}
	
	/// <summary>
	/// Returns Global.INVALID_SKILL_ID for a missing unit, an out-of-range position or an unknown
	/// flag. Soldier count is not checked here.
	/// </summary>
	public static int GetCommandSkillId(int index, int indexCommand, TeamFlag teamFlag = TeamFlag.Myself){
		if (teamFlag == TeamFlag.Myself) {
			TroopData troopData = GetMyselfTroopData ();
			if (!troopData.m_ArmyUnitMap.ContainsKey (index)){
				return Global.INVALID_SKILL_ID;
			}
			if (indexCommand >= troopData.m_ArmyUnitMap [index].commandSkillIdList.Count){
				return Global.INVALID_SKILL_ID;
			}
			return troopData.m_ArmyUnitMap[index].commandSkillIdList[indexCommand];
		}else if (teamFlag == TeamFlag.Enemy) {
			TroopData troopData = GetEnemyTroopData ();
			if (!troopData.m_ArmyUnitMap.ContainsKey (index)){
				return Global.INVALID_SKILL_ID;
			}
			if (indexCommand >= troopData.m_ArmyUnitMap [index].commandSkillIdList.Count){
				return Global.INVALID_SKILL_ID;
			}
			return troopData.m_ArmyUnitMap[index].commandSkillIdList[indexCommand];
		}
		return Global.INVALID_SKILL_ID;
	}
	
	/// <summary>
	/// Returns the lead hero's SP, not the troop pool, and 0 for any unknown tag.
	/// </summary>
	public static float GetHeroSpByTag(string tag){
		if (tag == Global.TAG_MYSELF) {
			return GetMyselfTroopData().heroData.CurSp;
		}else if (tag == Global.TAG_ENEMY) {
			return GetEnemyTroopData().heroData.CurSp;
		}
		return 0;
	}
	
	
}
