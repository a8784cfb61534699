/*
 * Static battle helpers that pick skill targets and then apply skill effects to them.
 * FindSkillTargetList uses FindCheckLayer to turn a skill row's side setting into a layer bit
 * mask. It then either takes one direct target or scans the active BattleScene's actor lists with
 * a sphere, column or sector test, shuffles the hits and trims them to a limit. The Apply and Do
 * methods read their settings from strings with TryParse, so empty or unparseable text becomes
 * zero, and then hand the work to Actor, TroopInfo, PublicAttribute and
 * DoSkillBehavior/DoFunction. BattleScene.Active, Spawner.Active and TroopInfo's SP totals are
 * read or changed along the way.
 */
using System;
using System.Globalization;
using UnityEngine;
using VelbeRio.Table;

public static partial class GlobalFunction
{
	/// <summary>
	/// A single static list shared by every caller for the life of the process; entries persist
	/// until some code removes them.
	/// </summary>
	public static System.Collections.Generic.List<int> loadedUIId = new System.Collections.Generic.List<int>();
	/// <summary>
	/// A mutable static rather than a const, so any code can change it at run time and all later
	/// readers see the new value.
	/// </summary>
	public static float MinUnitDeadthRate = 0.2f;
	public static int activityLastCheckTime = 0;
	/// <summary>
	/// Fixed at 25 slots, so valid indices are 0 to 24 and index 25 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static bool[] activityIsChangeArray = new bool[25];

	/// <summary>
	/// Compares two ints using an operator given as text; any operator string other than the six
	/// listed, including null or one with spaces, yields false.
	/// </summary>
	public static bool compareOperationData(int param1, int param2, string operation)
	{
		if(operation == "==")
		{
			if(param1 == param2)
				return true;
			else return false;
		}
		else if(operation == ">")
		{
			if(param1 > param2)
				return true;
			else return false;
		}
		else if(operation == "<")
		{
			if(param1 < param2)
				return true;
			else return false;
		}
		else if(operation == ">=")
		{
			if(param1 >= param2)
				return true;
			else return false;
		}
		else if(operation == "<=")
		{
			if(param1 <= param2)
				return true;
			else return false;
		}
		else if(operation == "!=")
		{
			if(param1 != param2)
				return true;
			else return false;
		}
		return false;
	}
	
	/// <summary>
	/// Builds the layer bit mask a skill may hit, seen from the caster's side, and reports whether
	/// the caster itself may be included. Both results are written through ref and reset first, so
	/// earlier values never carry over.
	/// </summary>
	public static void FindCheckLayer(int myLayer, ref bool isHaveMyself, ref int checkLayer, int selectLogicType)
	{
		int selfLayer = Global.LAYER_MYSELF;
		int enemyLayer = Global.LAYER_ENEMY;
		int selfLayerSp = Global.LAYER_MYSELF_SPECIAL;
		int enemyLayerSp = Global.LAYER_ENEMY_SPECIAL;
		// Layers are named from the player's side; when the caster is on the enemy layer, self and
		// enemy are swapped so "own side" still means the caster's side.
		if(myLayer == enemyLayer)
		{
			selfLayer = Global.LAYER_ENEMY;
			enemyLayer = Global.LAYER_MYSELF;
			selfLayerSp = Global.LAYER_ENEMY_SPECIAL;
			enemyLayerSp = Global.LAYER_MYSELF_SPECIAL;
		}
		checkLayer = 0;
		
		isHaveMyself = false;
		// Types 0, 1 and any value outside 0 to 7 leave the mask at 0, and with a 0 mask
		// CheckLayer rejects every layer. Types 5 to 7 use the same masks as 2 to 4 but also allow
		// the caster.
		switch(selectLogicType)
		{
		case 0:
			break;
		case 1:
			//default
			break;
		case 2:
			//te
			checkLayer = (1 << selfLayer) | (1 << selfLayerSp);
			break;
		case 3:
			//di
			checkLayer = (1 << enemyLayer) | (1 << enemyLayerSp);
			break;
		case 4:
			//te&&di
			checkLayer = (1 << selfLayer) | (1 << enemyLayer) | (1 << selfLayerSp) | (1 << enemyLayerSp);
			break;
		case 5:
			//te&&bao
			isHaveMyself = true;
			checkLayer = (1 << selfLayer) | (1 << selfLayerSp);
			break;
		case 6:
			//di&&bao
			isHaveMyself = true;
			checkLayer = (1 << enemyLayer) | (1 << enemyLayerSp);
			break;
		case 7:
			//all
			isHaveMyself = true;
			checkLayer = (1 << selfLayer) | (1 << enemyLayer) | (1 << selfLayerSp) | (1 << enemyLayerSp);
			break;
		}
	}

	/// <summary>
	/// Tests one bit of the mask; for example a mask of (1&lt;&lt;3)|(1&lt;&lt;5) = 40 with layer 5
	/// gives 40 &amp; 32 != 0, so true, while layer 4 gives 40 &amp; 16 = 0, so false.
	/// </summary>
	public static bool CheckLayer(int checkLayer, int beCheckLayer)
	{
		if((checkLayer & (1 << beCheckLayer)) == 0)
			return false;
		return true;
	}
	
	/// <summary>
	/// Appends targets to list without clearing it, so whatever the caller already put there stays.
	/// Returns early, adding nothing, when owner data or the sending object is missing.
	/// </summary>
	public static void FindSkillTargetList(Actor sender, GameObject sendObj, ActorData OwnerData, Tab_SkillBehavior data, 
	                                       Actor InputTarget, ref System.Collections.Generic.List<Actor> list, bool needCheckLimit)
	{
		if(OwnerData == null || sendObj == null)
			return;
		int checkLayer = 0;
		bool myself = false;
		FindCheckLayer(OwnerData.m_layer, ref myself, ref checkLayer, data.Target);
		// 1 takes the sender with no layer check, 2 the given target, 3 the owner's current
		// target, and 4 to 6 every actor inside a table shape. Other values add nothing.
		switch(data.TargetSelectLogic)
		{
		case 0:
			break;
		case 1:
			if(sender)
				list.Add(sender);
			break;
		case 2:
			// A single target must be unity-alive, on a layer in the mask and not in god state.
			// The owner itself passes only when the mask type allowed the caster.
			if(InputTarget && CheckLayer(checkLayer, InputTarget.gameObject.layer) && !InputTarget.m_isGod)
			{
				if(InputTarget != OwnerData.m_ownerActor)
				{
					list.Add(InputTarget);
				}
				else
				{
					if(myself)
						list.Add(OwnerData.m_ownerActor);
				}
			}
			break;
		case 3:
			if(OwnerData.m_curTarget && CheckLayer(checkLayer, OwnerData.m_curTarget.gameObject.layer) && !OwnerData.m_curTarget.m_isGod)
			{
				if(OwnerData.m_curTarget != OwnerData.m_ownerActor)
				{
					list.Add(OwnerData.m_curTarget);
				}
				else
				{
					if(myself)
						list.Add(OwnerData.m_ownerActor);
				}
			}
			break;
		case 4:
		case 5:
		case 6:
			// The shape row's first three values are a local offset. Logic 4 places it relative to
			// the sending object, 5 relative to the input target and 6 relative to the current
			// target, so the shape turns and moves with that object.
			Tab_SkillShape selectShapeData = DataTables.GetSkillShapeData(data.Shape);
			System.Collections.Generic.List<Actor> targetList = new System.Collections.Generic.List<Actor>();
			Vector3 shapeCenter = Vector3.zero;
			if(data.TargetSelectLogic == 4)
			{
				shapeCenter = sendObj.transform.TransformPoint(new Vector3(selectShapeData.GetParbyIndex(0), selectShapeData.GetParbyIndex(1), selectShapeData.GetParbyIndex(2)));
			}
			else if(data.TargetSelectLogic == 5)
			{
				if(InputTarget != null)
				{
					shapeCenter = InputTarget.transform.TransformPoint(new Vector3(selectShapeData.GetParbyIndex(0), selectShapeData.GetParbyIndex(1), selectShapeData.GetParbyIndex(2)));
				}
				else
				{
					// This break leaves the whole switch, so a missing anchor adds no targets and
					// plays no effect.
					break;
				}

			}
			else if(data.TargetSelectLogic == 6)
			{
				if(OwnerData.m_curTarget != null)
				{
					shapeCenter = OwnerData.m_curTarget.transform.TransformPoint(new Vector3(selectShapeData.GetParbyIndex(0), selectShapeData.GetParbyIndex(1), selectShapeData.GetParbyIndex(2)));
				}
				else
				{
					break;
				}
			}
			
			if(data != null && (data.ShapeAnimationEffect > 0))
			{
				Tab_AnimationEffect aniEffectData = DataTables.GetAnimationEffectData(data.ShapeAnimationEffect, sender);
				if(aniEffectData != null)
				{
					// The effect spawns 0.2 units above the shape centre; only the effect's
					// position is raised, because shapeCenter is a local copy.
					shapeCenter.y += 0.2f;
					// DirectionMode 0 aligns the effect with the sender's facing; any other mode
					// uses no rotation.
					if(aniEffectData.DirectionMode == 0)
					{
						CreateEffectObjFromResource(aniEffectData.EffectPath, shapeCenter, sendObj.transform.rotation);
					}
					else
					{
						CreateEffectObjFromResource(aniEffectData.EffectPath, shapeCenter, Quaternion.identity);
					}
					if(aniEffectData.CameraEffect > 0 && BattleProcess.Active)
						BattleProcess.Active.PlayShake(aniEffectData.CameraEffect);
				}
			}
			if(selectShapeData != null)
			{
				// Shape type 0 uses the first value as radius, type 1 radius and height, type 2
				// radius, height and angle. A zero direction makes the sector face the sender's
				// forward, and any other shape type leaves the list empty.
				switch(selectShapeData.ShapeType)
				{
				case 0:
					targetList = FindShapeSphere(shapeCenter, selectShapeData.GetParabyIndex(0), checkLayer);
					break;
				case 1:
					targetList = FindShapeColumn(shapeCenter, selectShapeData.GetParabyIndex(0), selectShapeData.GetParabyIndex(1), checkLayer);
					break;
				case 2:
					targetList = FindShapeSector(sendObj, shapeCenter, selectShapeData.GetParabyIndex(0), selectShapeData.GetParabyIndex(1), selectShapeData.GetParabyIndex(2), checkLayer, Vector3.zero);
					break;
				}
			}
			if(targetList.Count > 1)
			{
				// Shuffling before the limit is applied makes the kept subset random; without it
				// the first actors in scene order would always be chosen.
				targetList = GetRandomList<Actor>(targetList);
			}
			if(needCheckLimit && data.TargetLimited > 0 && targetList.Count > data.TargetLimited)
			{
				// The limit applies only when the caller asks for it and the table value is
				// positive; for example 5 hits with a limit of 3 keeps the first 3 of the shuffled
				// list.
				targetList = targetList.GetRange(0, data.TargetLimited);
			}
			list.AddRange(targetList.ToArray());
			if(!myself && OwnerData.m_ownerActor != null)
			{
				// List.Remove takes out only the first occurrence, which is enough because the
				// shape finders visit each scene actor once.
				list.Remove(OwnerData.m_ownerActor);
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns a new list in random order and leaves the input as it is. It works on a copy,
	/// repeatedly drawing an index in [0, Count) because the int Range excludes its maximum, then
	/// moving that element to the output.
	/// </summary>
	public static System.Collections.Generic.List<T> GetRandomList<T>(System.Collections.Generic.List<T> inputList)
	{
		T[] tempArray = new T[inputList.Count];
		inputList.CopyTo(tempArray);
		System.Collections.Generic.List<T> tempList = new System.Collections.Generic.List<T>();
		tempList.AddRange(tempArray);
		
		System.Collections.Generic.List<T> outputList = new System.Collections.Generic.List<T>();
		while(tempList.Count > 0)
		{
			int selectIndex = UnityEngine.Random.Range(0, tempList.Count);
			T selectObj = tempList[selectIndex];
			// Remove takes out the first element equal to the one drawn; with duplicates that is
			// an equal value, so the output still holds the same elements.
			tempList.Remove(selectObj);
			outputList.Add(selectObj);
		}
		return outputList;
	}
	
	/// <summary>
	/// Scans only the player and enemy actor lists picked by the mask's two normal layer bits;
	/// special layer bits add no actors here. Returns an empty list when no BattleScene is active.
	/// </summary>
	public static System.Collections.Generic.List<Actor> FindShapeSphere(Vector3 shapeCenter, float radius, int checkLayer)
	{
		System.Collections.Generic.List<Actor> targetList = new System.Collections.Generic.List<Actor>();
		System.Collections.Generic.List<Actor> totalList = new System.Collections.Generic.List<Actor>();
		if(BattleScene.Active)
		{
			if(CheckLayer(checkLayer, Global.LAYER_MYSELF))
				totalList.AddRange(BattleScene.Active.MyselfActors.ToArray());
			if(CheckLayer(checkLayer, Global.LAYER_ENEMY))
				totalList.AddRange(BattleScene.Active.EnemyActors.ToArray());

			foreach (var ele in totalList)
			{
				if(ele)
				{
					// Dragon bosses supply their own point for distance, based on the shape
					// centre, instead of their position.
					Vector3 elePostion = ele.IsDragonBoss ? ele.DragonBossShapePosition(shapeCenter) : ele.Position;
					float distance = (elePostion - shapeCenter).sqrMagnitude;
					// Squared distances avoid a square root. The test is strict, so with radius 3
					// (limit 9) an actor exactly 3 units away is left out, and God-state actors
					// are always left out.
					if(distance < radius*radius && !ele.m_isGod)
					{
						targetList.Add(ele);
					}
				}
			}
		}
		return targetList;
	}
	
	/// <summary>
	/// A vertical cylinder test: distance is measured on the XZ plane only, so actors at any height
	/// within the radius count, subject to the height check.
	/// </summary>
	public static System.Collections.Generic.List<Actor> FindShapeColumn(Vector3 shapeCenter, float radius, float height, int checkLayer)
	{
		System.Collections.Generic.List<Actor> targetList = new System.Collections.Generic.List<Actor>();
		System.Collections.Generic.List<Actor> totalList = new System.Collections.Generic.List<Actor>();
		if(BattleScene.Active)
		{
			if(CheckLayer(checkLayer, Global.LAYER_MYSELF))
				totalList.AddRange(BattleScene.Active.MyselfActors.ToArray());
			if(CheckLayer(checkLayer, Global.LAYER_ENEMY))
				totalList.AddRange(BattleScene.Active.EnemyActors.ToArray());
			
			foreach (var ele in totalList)
			{
				if(ele)
				{
					Vector2 shapeCenter2 = new Vector2(shapeCenter.x, shapeCenter.z);
					Vector3 elePostion = ele.IsDragonBoss ? ele.DragonBossShapePosition(shapeCenter) : ele.Position;
					Vector2 elePostion2 = new Vector2(elePostion.x, elePostion.z);
					float distance = (elePostion2 - shapeCenter2).sqrMagnitude;
					// Height is compared to the actor's world y, not to y relative to the shape
					// centre.
					if(distance < radius*radius && elePostion.y <= height && !ele.m_isGod)
					{
						targetList.Add(ele);
					}
				}
			}
		}
		return targetList;
	}
	
	/// <summary>
	/// Uses the column test first and then an angle test against a facing direction. angel is a
	/// half-width, because Vector3.Angle returns 0 to 180 degrees, so 60 admits a 120-degree wedge.
	/// </summary>
	public static System.Collections.Generic.List<Actor> FindShapeSector(GameObject sender, Vector3 shapeCenter, float radius, float height, float angel, int checkLayer, Vector3 inputDirect)
	{
		System.Collections.Generic.List<Actor> targetList = new System.Collections.Generic.List<Actor>();
		System.Collections.Generic.List<Actor> totalList = new System.Collections.Generic.List<Actor>();
		if(BattleScene.Active)
		{
			if(CheckLayer(checkLayer, Global.LAYER_MYSELF))
				totalList.AddRange(BattleScene.Active.MyselfActors.ToArray());
			if(CheckLayer(checkLayer, Global.LAYER_ENEMY))
				totalList.AddRange(BattleScene.Active.EnemyActors.ToArray());
			
			foreach (var ele in totalList)
			{
				if(ele)
				{
					Vector2 shapeCenter2 = new Vector2(shapeCenter.x, shapeCenter.z);
					Vector3 elePostion = ele.IsDragonBoss ? ele.DragonBossShapePosition(shapeCenter) : ele.Position;
					Vector2 elePostion2 = new Vector2(elePostion.x, elePostion.z);
					float distance = (elePostion2 - shapeCenter2).sqrMagnitude;
					if(distance < radius*radius && elePostion.y <= height)
					{
						Vector3 faceDirect = sender.transform.forward;
						// A non-zero inputDirect replaces the sender's forward;
						// FindSkillTargetList always passes zero, so there the sender's facing is
						// used.
						if(inputDirect != Vector3.zero)
						{
							faceDirect = inputDirect;
						}
						// The angle uses the actor's transform position in full 3D, so height
						// differences add to the angle.
						Vector3 elePostion3D = ele.transform.position - shapeCenter;
						float faceAngle = Vector3.Angle(faceDirect, elePostion3D);
						if(faceAngle < angel && !ele.m_isGod)
						{
							targetList.Add(ele);
						}
					}
				}
			}
		}
		return targetList;
	}

	/// <summary>
	/// Param1 is a flat SP amount and Param2 a percentage, divided by 100 here, so "50" becomes 0.5
	/// before reaching TroopInfo.AddSp.
	/// </summary>
	public static void ApplyAddSp(Actor sender, Actor accepter, ActorData data,
	                              string Param1,
	                              string Param2,
	                              string Param3)
	{
		float cure = 0f;
		float percent = 0f;
		float.TryParse(Param1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out cure);
		float.TryParse(Param2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out percent);
		if(accepter)
		{
			TroopInfo.AddSp(accepter, cure, percent / 100f, accepter.m_isHero);
		}
	}

	/// <summary>
	/// Turns twelve string settings into one hit: base value plus a stat-based share, optional
	/// critical, ±5% spread, then optional defence. It also shows floating text, updates SP for
	/// both sides and records stats. It returns the damage the accepter reports, or 0 when the
	/// accepter is missing or in god state.
	/// </summary>
	public static float ApplyDamage(Actor sender, Actor accepter, ActorData data,
	                               string Param1,
	                               string Param2,
	                               string Param3,
	                               string Param4,
	                               string Param5,
	                               string Param6,
	                               string Param7,
	                               string Param8,
	                               string Param9,
	                               string Param10,
	                               string Param11,
	                               string Param12)
	{
		if(accepter)
		{
			if(accepter.BufferCareGod())
				return 0f;
			// 0：伤害值
			float damage = 0f;
			// 1：伤害类型
			int damageType = 0;
			// 2：换算系数
			float factor = 0f;
			float floatType = 0f;

			int critical = 0;

			int rand = 0;

			int attackType = 0;
			int defense = 0;
			int shield = 0;
            int reboundDamage = 0;
            int applyDamageType = 0;
            float gotSpFactor = 0f;
            float gotSpHitFactor = 0f;

			// Failed parses leave each value 0, which turns off that feature; for example an empty
			// Param5 means no critical roll.
			float.TryParse(Param1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out damage);
			int.TryParse(Param2, out damageType);
			float.TryParse(Param3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out factor);
			int.TryParse(Param4, out attackType);

			int.TryParse(Param5, out critical);
			int.TryParse(Param6, out rand);
			int.TryParse(Param7, out defense);
			int.TryParse(Param8, out shield);
			int.TryParse(Param9, out reboundDamage);
			int.TryParse(Param10, out applyDamageType);
            float.TryParse(Param11, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out gotSpHitFactor);
            float.TryParse(Param12, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out gotSpFactor);
			
			// The shield and rebound flags are stored on the attacker data before the accepter
			// processes the hit.
			data.canShield = shield;
			data.canReboundDamage = reboundDamage;

            if(sender.m_isGod && Spawner.Active && Spawner.Active.IsLadderBattle)
			{
				// In ladder battles, damage from a god-state sender is scaled by a table constant
				// before any stat share is added.
				damage *= DataTables.GameConst.LadderGodDamageFixedNum;
			}

			// 比例伤害
			switch(damageType)
			{
			case 0:
				break;
			// 攻击力
			case 1:
				// factor is a percent of the chosen stat. Example: damage 100, type 1, factor 50,
				// attack 400 gives 100 + 400 * 50 / 100 = 300.
				damage += data.m_attack * factor / 100f;
				break;
			// 剩余生命
			case 2:
				damage += data.m_curHp * factor / 100f;
				break;
			// 最大生命
			case 3:
				damage += data.m_MaxHp * factor / 100f;
				break;
			// 上次伤害
			case 4:
				if(data != null)
					damage += data.m_lastHurtDamage * factor / 100f;
				break;
			// BOOS血上限
			case 5:
				damage += accepter.MAX_HP * factor / 100f;
                // A share of at least 100% of the target's max HP also shows text style 8 with no
                // number.
                if (factor >= 100)
                {				
					GameObject changeDpsObj = accepter.m_animationViewer.GetNodeObjByName(accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
					CreateAndShowBattleInfoText(changeDpsObj, string.Empty, 8, data.m_layer);
				}
				break;
			// 目标当前血量
			case 6:
				damage += accepter.HP * factor / 100f;
				break;
			}

			float realDamage = damage;
			float afterCriticalDamage = realDamage;
			bool isCritical = false;
			// 计算暴击
			if(critical == 1)
			{
				realDamage = PublicAttribute.GetCriticalDamage(realDamage, data, accepter, sender);
				// Only a real increase counts as a critical, so a critical roll that changes
				// nothing neither marks the hit nor triggers the sender's critical buffers.
				if(realDamage > afterCriticalDamage)
				{
					if(sender != null)
					{
						sender.BufferCritTrigger (accepter);
					}
					isCritical = true;
				}
			}
			// 比例浮动
			if(rand == 1)
			{
				// The spread is ±5%; 300 becomes a value from 285 to 315.
				realDamage = UnityEngine.Random.Range(realDamage * 0.95f, 
				                                      realDamage * 1.05f);
			}
			// The value before defence is kept and passed on to OnApplyDamage along with the
			// reduced value.
			float beforeAttackReduceDamage = realDamage;
			// 确认物理还是魔法攻击
			if(attackType < 0 || attackType >= 4)
			{
				attackType = 0;
			}
			PublicAttribute.AttackType eAttackType = PublicAttribute.AttackType.None;
			if(attackType == 0)
			{
				eAttackType = PublicAttribute.GetAttackType(data.m_unitAttributId);
			}
			else
			{
				eAttackType = (PublicAttribute.AttackType)attackType;
			}
			// 计算防御伤害减免
			if(defense == 1)
			{
				realDamage = PublicAttribute.GetDefenceReducedDamage(realDamage, accepter, eAttackType, data);
			}
			// 飘字
			if(isCritical || sender.m_isGod)
			{
				GameObject changeDpsObj = accepter.m_animationViewer.GetNodeObjByName(accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
				if(sender.IsBoss() || sender.m_isHero || sender.m_isGod)
				{
					CreateAndShowBattleInfoText(changeDpsObj, string.Empty + (int)realDamage, 10, data.m_layer);
				}
				else
				{
					CreateAndShowBattleInfoText(changeDpsObj, string.Empty + (int)realDamage, 1, data.m_layer);
				}
			}
			else if(BattleScene.Active.IsShowHpBar)
			{
				if(sender.IsBoss() || sender.m_isHero)
				{
					GameObject changeDpsObj = accepter.m_animationViewer.GetNodeObjByName(accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
					CreateAndShowBattleInfoText(changeDpsObj, string.Empty + (int)realDamage, 9, data.m_layer);
				}
			}
			
			// Both sides' SP is read before the hit and beat gains and read again afterwards; the
			// difference is what each side's battle detail records as gained.
			float oldSp = TroopInfo.GetHeroSpByTag(data.m_tag);
			float accepterOldSp = TroopInfo.GetHeroSpByTag(accepter.tag);
			TroopInfo.AddHitSp(sender, accepter, gotSpHitFactor);

			TroopInfo.AddBeatSp(sender, accepter, gotSpFactor); 
			if(data.battleDetail != null)
				data.battleDetail.gotSP += TroopInfo.GetHeroSpByTag(data.m_tag) - oldSp;
			if(accepter.BattleDetail != null)
				accepter.BattleDetail.gotSP += TroopInfo.GetHeroSpByTag(accepter.tag) - accepterOldSp;

			float finalDamage = accepter.OnApplyDamage(realDamage, sender, data, applyDamageType, beforeAttackReduceDamage, eAttackType);
			// 统计伤害值
			if(sender != null && finalDamage > 0)
			{
				// The sender's vampire buffers react only to damage above zero that the accepter
				// actually took.
				sender.BufferCareVampire(finalDamage);
			}
			if(data.battleDetail != null)
			{
				data.battleDetail.trueDamage += finalDamage;
				if(isCritical)
				{
					data.battleDetail.critDamage += finalDamage;
				}
				// The accepter's taken damage is recorded only inside the attacker-detail check,
				// so it is skipped whenever the attacker has no battle detail.
				if(accepter.BattleDetail != null)
				{
					accepter.BattleDetail.takeDamage += finalDamage;
				}
			}
			return finalDamage;
		}
		return 0f;
	}
	
	/// <summary>
	/// Same pipeline as ApplyDamage for healing, without defence, attack type or SP. Param4 is not
	/// read, and damage types other than 1 to 3 leave the flat value unchanged.
	/// </summary>
	public static void ApplyCure(Actor sender, Actor accepter, ActorData data,
	                            string Param1,
	                            string Param2,
	                            string Param3,
	                            string Param4,
	                            string Param5,
	                            string Param6)
	{
		if(accepter)
		{
			// 0：治疗值
			float cure = 0f;
			// 1：伤害类型
			int damageType = 0;
			// 2：换算系数
			float factor = 0f;
			float floatType = 0f;

			int critical = 0;

			int rand = 0;

			
			float.TryParse(Param1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out cure);
			int.TryParse(Param2, out damageType);
			float.TryParse(Param3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out factor);
			int.TryParse(Param5, out critical);
			int.TryParse(Param6, out rand);
			
			// 比例治疗
			switch(damageType)
			{
				// 攻击力
			case 1:
				cure += data.m_attack * factor / 100f;
				break;
				// 剩余生命
			case 2:
				cure += data.m_curHp * factor / 100f;
				break;
				// 最大生命
			case 3:
				cure += data.m_MaxHp * factor / 100f;
				break;
			}
			
			float realCure = cure;
			float afterCriticalDamage = realCure;
			bool isCritical = false;
			// 计算暴击
			if(critical == 1)
			{
				realCure = PublicAttribute.GetCriticalDamage(realCure, data, accepter, sender);
				if(realCure > afterCriticalDamage)
				{
					if(sender != null)
					{
						sender.BufferCritTrigger (accepter);
					}
					isCritical = true;
				}
			}
			// 比例浮动
			if(rand == 1)
			{
				realCure = UnityEngine.Random.Range(realCure * 0.95f, 
				                                      realCure * 1.05f);
			}
			// 飘字
			if(isCritical)
			{
				GameObject changeDpsObj = accepter.m_animationViewer.GetNodeObjByName(accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
				CreateAndShowBattleInfoText(changeDpsObj, string.Empty + (int)realCure, 3, accepter.gameObject.layer);
			}
			else
			{
				GameObject changeDpsObj = accepter.m_animationViewer.GetNodeObjByName(accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
				CreateAndShowBattleInfoText(changeDpsObj, string.Empty + (int)realCure, 2, accepter.gameObject.layer);
			}
			accepter.OnApplyCure(realCure, sender);
			// Healing done is added to the healer's damageReduction stat.
			if(data.battleDetail != null)
			{
				data.battleDetail.damageReduction += realCure;
			}
		}
	}
	
	public static void ApplyDie(Actor sender, Actor accepter, ActorData data)
	{
		if(accepter)
		{
			accepter.OnApplyToDie(sender, data);
		}
	}
	
	/// <summary>
	/// Returns false when the accepter is missing, in god state or the hurt type has no case here;
	/// otherwise it returns whatever the matching Actor method reports.
	/// </summary>
	public static bool ApplyHurtState(HurtManager.HurtType hurtType, Actor sender, Actor accepter, float maxTime) 
	{
		if(accepter)
		{
			if(accepter.BufferCareGod())
				return false;
			switch(hurtType)
			{
			case HurtManager.HurtType.Stun:
				return accepter.ApplyStun(maxTime, sender, accepter);
			case HurtManager.HurtType.Paralyze:
				return accepter.ApplyParalyze(maxTime, sender);
			case HurtManager.HurtType.FreezeHit:
				return accepter.AppplyFreezeHit(maxTime, sender);
			case HurtManager.HurtType.FreezKneeHit:
				return accepter.AppplyFreezKneeHit(maxTime, sender);
			case HurtManager.HurtType.Dread:
				return accepter.ApplyDread(maxTime, sender, accepter);
			}
		}
		return false;
	}
	
	/// <summary>
	/// The three strings are force, duration and a damage share. Returns true once the accepter is
	/// handed the knock, whatever that call does with it.
	/// </summary>
	public static bool ApplyKnockFlyOrBack(Actor sender, Actor accepter, 
	                                         string param1, string param2, string param3)
	{
		if(accepter)
		{
			if(accepter.BufferCareGod())
				return false;
			float flyback = 0f;
			float time = 0f;
			float damagePer = 0f;
			float.TryParse(param1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out flyback);
			float.TryParse(param2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out time);
			float.TryParse(param3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out damagePer);
			accepter.ApplyKnockFlyOrBack(flyback, time, damagePer, sender);
			return true;
		}
		return false;
	}
	
	public static bool ApplyKnockUp(Actor sender, Actor accepter, 
	                                  string param1, string param2, string param3)
	{
		if(accepter)
		{
			if(accepter.BufferCareGod())
				return false;
			float lift = 0f;
			float time = 0f;
			float damagePer = 0f;
			float.TryParse(param1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out lift);
			float.TryParse(param2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out time);
			float.TryParse(param3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out damagePer);
			accepter.ApplyKnockUp(lift, time, damagePer, sender);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// param1 is a buffer id, 0 if unparseable. Returns the accepter's new buffer, or null when
	/// there is no accepter.
	/// </summary>
	public static Buffer AddBufferToActor(GameObject senderObj, Actor accepter, 
	                                        string param1, ActorData actorData)
	{
		if(accepter)
		{
			int bufferId = 0;
			int.TryParse(param1, out bufferId);
			return accepter.AddBuffer(bufferId, senderObj, actorData);
		}
		return null;
	}
	 
	public static void RemoveBufferToActorByGroupId(GameObject senderObj, 
	                                                  Actor accepter, 
	                                                  string param1, ActorData actorData)
	{
		if(accepter)
		{
			int groupId = 0;
			int.TryParse(param1, out groupId);
			accepter.RemoveBufferWithGroupId(groupId);
		}
	}
	
	/// <summary>
	/// The parsed value is passed as a buffer subtype, not a group id.
	/// </summary>
	public static void RemoveBufferToActorBySubTypeId(GameObject senderObj, 
	                                                  Actor accepter, 
	                                                  string param1, ActorData actorData)
	{
		if(accepter)
		{
			int groupId = 0;
			int.TryParse(param1, out groupId);
			accepter.RemoveBufferWithSubType(groupId);
		}
	}

	public static void ActorTeleport(Actor accepter, string param1, string param2)
	{
		if(accepter)
		{
			float distance = 0f;
			float angle = 0f;
			float.TryParse(param1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out distance);
			float.TryParse(param2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out angle);
			accepter.Teleport(distance, angle);
		}
	}
	
	public static void ChangeActorMaterial(Actor accepter, string param1)
	{
		if(accepter)
		{
			int index = 0;
			int.TryParse(param1, out index);
			accepter.ChangeMaterial(index);
		}
	}
	
	/// <summary>
	/// Throws if the object has no SkinnedMeshRenderer. Setting material instead of sharedMaterial
	/// changes only this renderer.
	/// </summary>
	public static void ChangeMeshMaterial(GameObject mesh, Material selectMatt)
	{
		SkinnedMeshRenderer ren = mesh.GetComponent<SkinnedMeshRenderer>();
		ren.renderer.material = selectMatt;
	}
	
	/// <summary>
	/// param1 is a buffer group; param2 and param3 are behavior ids to run when the accepter has a
	/// buffer of that group or does not. The matching case also shows text style 7 on the accepter.
	/// </summary>
	public static void DoSkillBehaviorWithGroupId(Actor sender, GameObject sendObj, ActorData data, Actor accepter,
	                                        string param1, string param2, string param3)
	{
		int groupId = 0;
		int paramId1 = 0;
		int paramId2 = 0;
		int.TryParse(param1, out groupId);
		int.TryParse(param2, out paramId1);
		int.TryParse(param3, out paramId2);
		if(accepter != null)
		{
			if(accepter.CheckHaveGourpIdBuffer(groupId))
			{
				GameObject changeDpsObj = accepter.m_animationViewer.GetNodeObjByName(accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
				CreateAndShowBattleInfoText(changeDpsObj, string.Empty, 7, sender.gameObject.layer);

				DoSkillBehavior(sender, sendObj, data, paramId1, accepter.gameObject);
			}
			else
			{
				DoSkillBehavior(sender, sendObj, data, paramId2, accepter.gameObject);
			}
		}
	}

	public static void DoDotDetonateEffectWithGroupId(Actor sender, GameObject sendObj, ActorData data, Actor accepter,
	                                              string param1,
	                                              string param2,
	                                              string param3)
	{
		int groupId = 0;
		int.TryParse(param1, out groupId);
		if(accepter != null)
		{
			accepter.DotDetonateEffect(groupId);
		}
	}
	
	/// <summary>
	/// param1 selects which side to steal from and param2 a percentage, scaled by a table constant
	/// in ladder battles. The SP change is added to the owner's battle detail, and a drop is logged
	/// with before and after values.
	/// </summary>
	public static void StealSp(GameObject senderObj, 
	                                   string param1,
	                                   string param2, ActorData actorData)
	{
		int targetType = 0;
		float stealSpPercent = 0f;
		int.TryParse(param1, out targetType);
		float.TryParse(param2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out stealSpPercent);
		if(Spawner.Active.IsLadderBattle)
			stealSpPercent *= DataTables.GameConst.LadderSpGotFixedNum;
		float oldSp = TroopInfo.GetHeroSpByTag(actorData.m_tag);
		TroopInfo.StealSp(actorData, targetType, stealSpPercent);
		if(actorData.m_ownerActor.BattleDetail != null)
			actorData.m_ownerActor.BattleDetail.gotSP += TroopInfo.GetHeroSpByTag(actorData.m_tag) - oldSp;
		if(TroopInfo.GetHeroSpByTag(actorData.m_tag) - oldSp < 0)
		{
			Debug.Log(actorData.m_unitAttributId + ":" + TroopInfo.GetHeroSpByTag(actorData.m_tag) + " - " + oldSp);
		}
	}
	
	// paramId 为 TabSkillBehaviorPara.csv 表中的参数ID
	public static void DoSkillBehaviorList(Actor sender, GameObject sendObj, ActorData data, int paramId, 
	                                          GameObject InputTarget)
	{
		Tab_SkillBehaviorPara behaviorPara = DataTables.GetSkillBehaviorParaData(paramId);
		if(behaviorPara != null)
		{
			// A parameter row holds up to ten behavior ids. They run in column order, and zero,
			// negative or unparseable entries are skipped.
			int[] behaviorIdArray = new int[10];
			for(int i = 0; i < behaviorIdArray.Length; ++i)
			{
				int.TryParse(behaviorPara.GetParabyIndex(i), out behaviorIdArray[i]);
			}
			foreach(int behaviorId in behaviorIdArray)
			{
				if(behaviorId > 0)
				{
					DoSkillBehavior(sender, sendObj, data, behaviorId, InputTarget);
				}
			}
		}
	}

	public static void DoRandomSkillBehaviorList(Actor sender, GameObject sendObj, ActorData data, int paramId,
	                                               GameObject InputTarget)
	{
		Tab_SkillBehaviorPara behaviorPara = DataTables.GetSkillBehaviorParaData(paramId);
		if(behaviorPara != null)
		{
			// Columns are read as five (behavior id, weight) pairs against a roll of 0 to 99,
			// where each pair covers its start through start plus weight. With weights 30 and 70,
			// rolls 0 to 30 pick the first id and 31 to 99 the second. If the weights add to 50, a
			// roll of 80 runs nothing.
			int[] paramArray = new int[10];
			for(int i = 0; i < paramArray.Length; ++i)
			{
				int.TryParse(behaviorPara.GetParabyIndex(i), out paramArray[i]);
			}
			int randNum = UnityEngine.Random.Range(0, 100);
			int tempSpringboard = 0;
			for(int i = 0; i < paramArray.Length; i += 2)
			{
				if(randNum >= tempSpringboard && randNum <= paramArray[i + 1] + tempSpringboard)
				{
					DoSkillBehavior(sender, sendObj, data, paramArray[i], InputTarget);
					return;
				}
				tempSpringboard += paramArray[i + 1];
			}
		}
	}

	/// <summary>
	/// Column 0 of the row is used when at least one target was found and column 1 otherwise; a
	/// null list counts as empty and is still passed to DoFunction.
	/// </summary>
	public static void DoSelectSkillBehaviorParamWithTarget(Actor sender, GameObject sendObj, System.Collections.Generic.List<Actor> selectTargetList, int behaviorParaId, 
	                                   ActorData data, GameObject InputTarget, Tab_SkillBehavior behaviorData)
	{
		Tab_SkillBehaviorPara behaviorPara = DataTables.GetSkillBehaviorParaData(behaviorParaId);
		if(behaviorPara != null)
		{
			int paramId = 0;
			int paramId2 = 0;
			int.TryParse(behaviorPara.GetParabyIndex(0), out paramId);
			int.TryParse(behaviorPara.GetParabyIndex(1), out paramId2);
			if(selectTargetList != null && selectTargetList.Count > 0)
			{
				DoFunction(sender, sendObj, selectTargetList, paramId, data, InputTarget, behaviorData);
			}
			else
			{
				DoFunction(sender, sendObj, selectTargetList, paramId2, data, InputTarget, behaviorData);
			}
		}
	}
}
