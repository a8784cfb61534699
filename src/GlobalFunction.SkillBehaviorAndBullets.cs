/*
 * Turns skill-table rows into in-game effects. DoSkillBehavior looks up a behavior row, gathers
 * its targets, plays the caster-side effect and hands off to DoFunction. DoFunction resolves the
 * parameter row, per skill level when flagged, and dispatches on its function id to damage,
 * healing, crowd-control, buffer, bullet or nested-behavior handlers. Case 23 routes back into
 * DoSkillBehavior, so behavior rows can chain through the tables. Visual effects are spawned from
 * Resources prefabs at bone nodes, or played as colour flashes for ids in a reserved range, and
 * bullets fan out from a launch node with per-missile aiming. Smaller helpers snapshot an attacker
 * into ActorData, shift ints and floats by a fixed offset in a random direction and back, and
 * dispatch building-table functions.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Collections.Generic;

using VelbeRio.Table;

public static partial class GlobalFunction {



	/// <summary>
	/// Picks a behavior id for each target from the target's class and runs it. Parameter columns 0
	/// to 3 hold the ids for ordinary, elite, boss and hero targets. Checks go hero, boss, elite,
	/// then ordinary, so a hero that is also a boss uses column 3. Every target triggers one
	/// DoSkillBehavior, so three ordinary targets run the ordinary id three times. The target only
	/// selects the id: the nested call receives InputTarget, not the target, and gathers its own
	/// targets.
	/// </summary>
	public static void DoSelectSkillBehaviorParamWithTargetType(
		Actor sender,
		GameObject sendObj,
		List<Actor> selectTargetList,
		int behaviorParaId,
		ActorData data,
		GameObject InputTarget,
		Tab_SkillBehavior behaviorData)
	{
		Tab_SkillBehaviorPara para = DataTables.GetSkillBehaviorParaData (behaviorParaId);

		if (para != null) {
			int targetType = 0;
			int itemType = 0;
			int bossType =  0;
			int heroType = 0;

			// A column that does not parse as an integer leaves its id at 0, and DoSkillBehavior
			// returns at once for ids at or below 0, so that target class gets nothing.
			int.TryParse (para.GetParabyIndex(0), out targetType);
			int.TryParse (para.GetParabyIndex(1), out itemType);
			int.TryParse (para.GetParabyIndex(2), out bossType);
			int.TryParse (para.GetParabyIndex(3), out heroType);


			if (selectTargetList != null && selectTargetList.Count > 0 ) {
				foreach (Actor select in selectTargetList) {
					if( select != null)
					{
						if( select.m_isHero)
						{
							DoSkillBehavior (sender, sendObj, data, heroType, InputTarget);
						}
						else if(select.IsBoss())
						{
							DoSkillBehavior (sender, sendObj, data, bossType, InputTarget);
						}
						else if(select.IsElite())
						{
							DoSkillBehavior (sender, sendObj, data, itemType, InputTarget);
						}
						else
						{
							DoSkillBehavior (sender, sendObj, data, targetType, InputTarget);
						}
					}
				}
				
				
			}
		}
	}

	/// <summary>
	/// Entry point for one behavior row. It resolves the optional explicit target, collects the
	/// affected actors, plays the caster-side effect and passes the row's Expansion to DoFunction
	/// as the parameter-row id. It returns early when sendObj is null or id is 0 or negative, and
	/// does nothing when the row is not found.
	/// </summary>
	public static void DoSkillBehavior( Actor sender , GameObject sendObj , ActorData data , int id , GameObject InputTarget = null )
	{
		if (sendObj == null)
		{
			return;
		}

		Actor Accepter = null;

		// InputTarget may be an object without an Actor, in which case Accepter stays null and is
		// passed on as null.
		if (InputTarget != null) {
			Accepter = InputTarget.GetComponent<Actor>();
		}

		if (id <= 0)
			return;


		Tab_SkillBehavior skillBehavior = DataTables.GetSkillBehaviorData (id);

		if (skillBehavior != null) {

			// FindSkillTargetList fills this list through ref. DoFunction iterates it for every
			// per-target case, so an empty list leaves those cases without effect.
			List<Actor> selectTargetList = new List<Actor> ();
			// 发起者效果
			FindSkillTargetList (sender, sendObj, data, skillBehavior, Accepter, ref selectTargetList, true);

			// 修改成原地施法
			ProductAnimEffectToObj(sendObj,skillBehavior.SourceAnimationEffect );

			// 目标受影响效果
			Tab_AnimationEffect shapeAnimation = DataTables.GetAnimationEffectData (skillBehavior.TargetAnimationEffect,sender);

			DoFunction( sender, sendObj, selectTargetList , skillBehavior.Expansion , data , InputTarget,skillBehavior);
		}
	}

	/// <summary>
	/// Plays a colour flash instead of a particle effect. EffectPath is split on '*'. With two
	/// parts, the first part and a duration are passed on, so "X*1.5" calls
	/// FlashActorWithColor("X", 1.5). A single part flashes with infinite duration, and three or
	/// more parts do nothing. The object must carry an Actor.
	/// </summary>
	public static void ProductFlashEffectToObj(GameObject accepter,
	                                           int Id)
	{
		Tab_AnimationEffect shapeAnimation = DataTables.GetAnimationEffectData (Id,accepter == null ? null : accepter.GetComponent<Actor>());
		
		if (shapeAnimation != null && accepter != null) {
			string s = shapeAnimation.EffectPath;
			string[] paras = s.Split('*');
			Actor actorSender = accepter.GetComponent<Actor>();
			
			if (actorSender)  
			{
				// 是否指定时间
				if( paras.Length == 2)
				{
					float time = 0;

					// Invariant culture makes "1.5" parse the same on devices whose locale uses a
					// comma as the decimal separator. An unparsable time leaves 0.
					float.TryParse(paras[1],NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out time);

					actorSender.FlashActorWithColor(paras[0],time);
				}else if( paras.Length == 1)
				{
					actorSender.FlashActorWithColor(paras[0], float.PositiveInfinity);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Spawns the effect at a world position with no actor context. The identity rotation makes
	/// CreateGameObjFromResource keep the prefab's own rotation. Unlike the bone-attached path,
	/// EffectPath is loaded as given, without the "Effect/" prefix.
	/// </summary>
	public static GameObject ProductAnimEffectOnPostion(Vector3 pos , int Id)
	{
		Tab_AnimationEffect shapeAnimation = DataTables.GetAnimationEffectData (Id, null);
		GameObject effGo = null;
		
		if (shapeAnimation != null) {
			effGo = CreateGameObjFromResource(shapeAnimation.EffectPath , pos , Quaternion.Euler (0, 0, 0));
		}
		
		return effGo;
	}
	
	
	/// <summary>
	/// Plays an animation-effect row on an object and returns the spawned instance. It returns null
	/// for flashes, missing rows, a failed chance roll or no matching node. Ids inside the
	/// inclusive flash range are rerouted to ProductFlashEffectToObj before any other check.
	/// </summary>
	public static GameObject ProductAnimEffectToObj(GameObject sendObj , int Id)
	{
		// 如果位闪烁效果
		// 把特效作为参数去播放闪烁信息
		if (Id >= Global.MinFlashEffectId && Id <= Global.MaxFlashEffectId) 
		{
			ProductFlashEffectToObj(sendObj,Id);
			return null;
		}


		GameObject effGo = null;

		Tab_AnimationEffect shapeAnimation = DataTables.GetAnimationEffectData (Id, sendObj == null ? null : sendObj.GetComponent<Actor>());
		Quaternion qua = Quaternion.identity;

		if (shapeAnimation == null) return effGo;
		if (sendObj == null) return effGo;

		// Range with int arguments yields 0 to 99, so Rate is a percentage chance. Rate 30 spawns
		// on rolls 0 to 29, Rate 100 or more always spawns, and Rate 0 or less never does.
		int percent = UnityEngine.Random.Range( 0, 100 );

		if( percent >= shapeAnimation.Rate)
		{
			return effGo;
		}

		// 取sendObj的骨点
		Actor actorSender = sendObj.GetComponent<Actor>();

		List<GameObject> nodeList;

		// For actors, UI models read nodes from the UI pivot viewer and other models from the
		// animation viewer. One effect is spawned for each node carrying that name, and only the
		// last one is returned.
		if (actorSender) {
			if( actorSender.m_modelType == Actor.ModelType.UIModel)
			{
				nodeList = actorSender.m_uiPivotvBindViewer.GetNodeListByName(shapeAnimation.NodeName);
			}
			else
			{
				nodeList = actorSender.m_animationViewer.GetNodeListByName (shapeAnimation.NodeName);

			}

			if( nodeList != null)
			foreach(GameObject node in nodeList)
			{
				if (node) 
				{
					Vector3 pos = node.transform.position;
					
					if( shapeAnimation.NodeName == Global.NodeRoot)
					{
						pos.y += 0.2f;	
					}
					
					// DirectionMode 0 copies the node's rotation. Any other mode keeps identity,
					// which makes the spawn use the prefab's rotation.
					if (shapeAnimation.DirectionMode == 0) 
					{
						qua = node.transform.rotation;
					}
					
					effGo = CreateEffectObjFromResource (shapeAnimation.EffectPath, pos, qua);
					
					if (effGo) {
						//跟随骨骼
						if (shapeAnimation.FollowMode == 1) {
							
							// FollowMode 1 parents the effect to the node so it moves with it.
							// Mode 2 keeps it unparented and adds FollowObj to track the node.
							// Other values leave the effect where it spawned.
							effGo.transform.parent = node.transform;
							
							if( actorSender.m_modelType == Actor.ModelType.UIModel)
							{
								// Under UI models, the particle start size is multiplied by the
								// pivot's y scale and the local scale is reset to one. The size
								// then follows the pivot through start size rather than through
								// the transform: start size 2 under pivot scale 0.5 becomes 1.
								ParticleSystem par = effGo.GetComponent<ParticleSystem>();
								
								
								par.startSize = par.startSize * actorSender.m_uiPivotObject.transform.localScale.y;
								effGo.transform.localScale = Vector3.one;
							}
						}
						else if (shapeAnimation.FollowMode == 2) {
							FollowObj script = effGo.AddComponent<FollowObj> ();
							script.SetFollowObj (node);
						}
					}
				}
			}
		} 
		else {
			// For objects without an Actor, the anchor is searched in this order: the object
			// itself when NodeName is "Root", the first named node from an AnimationAndBindViewer,
			// then a direct child with that name. If none is found, nothing spawns.
			Transform transform = null;
			Vector3 pos = sendObj.transform.position;


			AnimationAndBindViewer viewer = sendObj.GetComponent<AnimationAndBindViewer>();

			if( shapeAnimation.NodeName == "Root")
			{
				transform = sendObj.transform;
			}

			if( transform == null && viewer != null)
			{
				nodeList = viewer.GetNodeListByName( shapeAnimation.NodeName );

				if( nodeList.Count > 0)
				{
					transform = nodeList[0].transform;
				}
			}

			if( transform == null)
			{
				transform = sendObj.transform.FindChild( shapeAnimation.NodeName );
			}

			if( transform)
			{
				pos	= transform.position;

				// In a battle scene the spawn height is kept at 0.1 or above.
				if( BattleScene.Active && pos.y < 0.1f)
				{
					pos.y = 0.1f;
				}

				if (shapeAnimation.DirectionMode == 0) 
				{
					qua = transform.rotation;
				}
				
				effGo = CreateEffectObjFromResource (shapeAnimation.EffectPath, pos, qua);

				if (effGo) {
					//跟随骨骼
					if (shapeAnimation.FollowMode == 1) {
						
						effGo.transform.parent = transform.transform;
					}
					else if (shapeAnimation.FollowMode == 2) {
						FollowObj script = effGo.AddComponent<FollowObj> ();
						script.SetFollowObj (transform.gameObject);
					}
				}
			}
				
			}
			
			// 如果有镜头震动
			if( shapeAnimation.CameraEffect > 0 && BattleProcess.Active)
			{
				// This runs after either branch whenever the chance roll passed, even if no node
				// matched and nothing spawned. Shaking also needs an active BattleProcess.
				BattleProcess.Active.PlayShake(shapeAnimation.CameraEffect);
			}
		
		return effGo;
	}

	// 清除受击特效

	public static void DestroyAnimEffects( Actor actor )
	{
		// Removes every child object under each bind point of the actor's animation viewer,
		// whatever that child is. Children are gathered into a list first, so destroying them does
		// not disturb the index loop over the children.
		if (actor && actor.m_animationViewer != null) {

			foreach( BoxAndBindPoint box in actor.m_animationViewer.BoxAndPointList)
			{
				if( box.go != null)
				{
					List<GameObject> removeList = new List<GameObject>();

					for( int i = 0; i < box.go.transform.GetChildCount(); i++)
					{
						removeList.Add (box.go.transform.GetChild( i ).gameObject);
					}

					for( int i = 0; i < removeList.Count; i++)
					{
						GameObject.Destroy(removeList[i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Resolves a parameter row into a function id and string parameters. When LvUpFlag is
	/// positive, the row comes from the level-up table keyed by behaviorParaId * 100 + skill level:
	/// id 1203 at level 5 gives 120305, so keys stay distinct only for levels 0 to 99. It returns
	/// null only when that level row is missing. An unknown behaviorParaId returns a fresh,
	/// unfilled SkillBehaviorParaData. Parameters are copied by index, so m_Param must hold at
	/// least GetParaCount entries.
	/// </summary>
	public static SkillBehaviorParaData CreateSkillParaData(int behaviorParaId,ActorData data)
	{

		Tab_SkillBehaviorPara sbpData = DataTables.GetSkillBehaviorParaData (behaviorParaId);
		SkillBehaviorParaData para = new SkillBehaviorParaData ();

		if (sbpData != null) {
			if(sbpData.LvUpFlag > 0)
			{
				//按技能等级查数据行

				Tab_SkillBehaviorLvUp skillLvUpTable = TableManager.GetSkillBehaviorLvUpByID( behaviorParaId * 100 +data.m_skillLv);
				if(skillLvUpTable == null)
				{
					if (DebugController.Inst.skillDebug)
					{
						Debug.LogError("DoFunction Lv Data Not Find! SkillId:"+data.m_skillId +"SkillLv:"+ data.m_skillLv);
					}
					return null;
				}
				
				para.m_FunctionId = skillLvUpTable.Function;
				
				// 给参数列表赋值
				for(int i=0; i < skillLvUpTable.GetParaCount();i++)
				{
					para.m_Param[i] = skillLvUpTable.GetParabyIndex(i);
				}	
			}
			else
			{
				//查表
				para.m_FunctionId = sbpData.Function;
				
				// 给参数列表赋值
				for(int i=0; i < sbpData.GetParaCount();i++)
				{
					para.m_Param[i] = sbpData.GetParabyIndex(i);
				}				
			}
		}
		return para;
	}

	/// <summary>
	/// Executes one parameter row against the collected targets. Target-side animation effects play
	/// on every target first, then the owner's buffers are told the function id, then the switch
	/// dispatches. Unknown function ids stop after those two steps. A missing level row makes para
	/// null and skips everything. Most cases loop over selectTargetList and pass the string
	/// parameters to their handler unparsed.
	/// </summary>
	public static void DoFunction( Actor sender , GameObject sendObj , List<Actor> selectTargetList , int behaviorParaId , ActorData data , GameObject InputTarget , Tab_SkillBehavior behaviorData)
	{
		SkillBehaviorParaData para = CreateSkillParaData (behaviorParaId, data);
		
		
		// 处理技能
		if (para != null) {
			int functionId = para.m_FunctionId;

			Tab_AnimationEffect shapeAnimation = DataTables.GetAnimationEffectData (behaviorData.Shape, sender);


			foreach(Actor select in selectTargetList)
			{
				if(select )
				{
					ProductAnimEffectToObj(select.gameObject,behaviorData.TargetAnimationEffect );
				}
			}
			// 把技能放入buffer里去走
			if (data.m_ownerActor != null)
			{
				// This runs before the switch, so it happens even for function ids the switch
				// ignores. It is skipped when data has no owner actor.
				data.m_ownerActor.BufferCareDoFunction(functionId);
			}

			switch( functionId )
			{
			//伤害行为
			case 1:
				foreach(Actor select in selectTargetList)
				{
					// Parameters 0 to 11 go to ApplyDamage by position; case 3 uses the same
					// mapping.
					ApplyDamage( data.m_ownerActor , select , data
					            ,para.GetParam(0)
					            ,para.GetParam(1)
					            ,para.GetParam(2)
					            ,para.GetParam(3)
					            ,para.GetParam(4)
					            ,para.GetParam(5)
					            ,para.GetParam(6)
					            ,para.GetParam(7)
					            ,para.GetParam(8)
					            ,para.GetParam(9)
					            ,para.GetParam(10)
					            ,para.GetParam(11)
					);
				}
				break;
				
				//回复行为
			case 2:
				
				foreach(Actor select in selectTargetList)
				{
					ApplyCure( data.m_ownerActor , select , data
					          ,para.GetParam(0)
					          ,para.GetParam(1)
					          ,para.GetParam(2)
					          ,para.GetParam(3)
					          ,para.GetParam(4)
					          ,para.GetParam(5)
					);
				}
				break;
				
				//根据距离给伤害行为 
			case 3:
				
				foreach(Actor select in selectTargetList)
				{
					// 伤害
					float damage = ApplyDamage( data.m_ownerActor , select , data
					                           ,para.GetParam(0)
					                           ,para.GetParam(1)
					                           ,para.GetParam(2)
					                           ,para.GetParam(3)
					                           ,para.GetParam(4)
					                           ,para.GetParam(5)
					                           ,para.GetParam(6)
					                           ,para.GetParam(7)
					                           ,para.GetParam(8)
					                           ,para.GetParam(9)
					                           ,para.GetParam(10)
					                           ,para.GetParam(11)
					                           );
					
					// Unlike case 1, the returned damage is also applied through AddBeHitHp, using
					// the attack type of sender rather than of the data's owner. A successful hit
					// raises BeHit on the target with sendObj as the source.
					PublicAttribute.AttackType atkType = PublicAttribute.GetAttackType(sender.m_unitAttributId);
					
					bool succeeded = select.AddBeHitHp(damage,atkType);

					if( succeeded)
					{
						// 触发被击事件
						select.m_eventManager.RespondEvent(EventManager.Event_Type.BeHit,sendObj);
					}

					// 连击数
					if( data.m_ownerActor == Spawner.Active.myselfHeroActor || data.m_ownerActor == Spawner.Active.MySelfGodActor )
					{
						// One combo point is added per target, only when the owner is the local
						// hero or god actor and the target's current hurt state does not avoid
						// damage.
						if(!select.m_hurtManager.CurrTypeIsAvoidDamage() && UiBattleScene.Active)
						{
							UiBattleScene.Active.AddCombo(1);
						}
					}
				}
				break;
				
				//加怒气值
			case 4:
				
				foreach(Actor select in selectTargetList)
				{
					ApplyAddSp( data.m_ownerActor , select , data
					           ,para.GetParam(0)
					           ,para.GetParam(1)
					           ,para.GetParam(2)
					);
				}
				break;
				
				//致死
			case 5:
				
				foreach(Actor select in selectTargetList)
				{
					ApplyDie( data.m_ownerActor , select , data );
				}
				break;
				
				// 子弹机制 --单发
			case 10:
				
				// Parameter 0 is the missile id. Missiles that move without a target get a single
				// volley with a null accepter; all others get one volley per target, aimed at it.
				// The launch is always from sendObj.
				if(GetBulletMoveTypeIsNeedAccepter(para.GetParam(0)))
				{
					foreach(Actor select in selectTargetList)
					{
						CreateMultiBullet(select,data,sendObj , Vector3.zero
						                  ,para.GetParam(0)
						                  ,para.GetParam(1)
						                  ,para.GetParam(2)
						                  ,para.GetParam(3)
						                  ,para.GetParam(4)
						                  ,para.GetParam(5)
						                  ,para.GetParam(6)
						                  ,para.GetParam(7)
						                  ,para.GetParam(8)
						                  ,para.GetParam(9)
						                  );
					}
				}
				else
				{
					CreateMultiBullet(null,data,sendObj , Vector3.zero
					                  ,para.GetParam(0)
					                  ,para.GetParam(1)
					                  ,para.GetParam(2)
					                  ,para.GetParam(3)
					                  ,para.GetParam(4)
					                  ,para.GetParam(5)
					                  ,para.GetParam(6)
					                  ,para.GetParam(7)
					                  ,para.GetParam(8)
					                  ,para.GetParam(9)
					                  );
				}
				break;
				
				// 子弹机制 --扩散
			case 11:
				
				foreach(Actor select in selectTargetList)
				{
					// Roles are swapped here: each target's object is the launch point, and sender
					// is passed as the accepter.
					CreateMultiBullet(sender,data,select.gameObject , Vector3.zero
					                  ,para.GetParam(0)
					                  ,para.GetParam(1)
					                  ,para.GetParam(2)
					                  ,para.GetParam(3)
					                  ,para.GetParam(4)
					                  ,para.GetParam(5)
					                  ,para.GetParam(6)
					                  ,para.GetParam(7)
					                  ,para.GetParam(8)
					                  ,para.GetParam(9)
					                  );
				}
				break;
				
				//执行技能行为
			case 20:
				
				// Cases 20 to 23 pass this parameter row's id on to nested behavior runners. Case
				// 23 reaches DoSkillBehavior again, so behavior rows can chain.
				DoSkillBehaviorList( sender, sendObj, data , behaviorParaId, InputTarget );
				break;
				
				//随机选择一个技能行为
			case 21:
				
				DoRandomSkillBehaviorList( sender, sendObj, data , behaviorParaId, InputTarget );
				break;
				
				// 根据实体技能不同而 执行技能行为
			case 22:
				DoSelectSkillBehaviorParamWithTarget( sender, sendObj, selectTargetList, behaviorParaId, data , InputTarget , behaviorData);
				break;
				
				// 根据实体类型而执行技能行为
			case 23:
				
				
				DoSelectSkillBehaviorParamWithTargetType( sender, sendObj,selectTargetList,behaviorParaId,data, InputTarget , behaviorData);
				break;
				
				// 增益Debuff
			case 30:
				// A resist check comes first for each target. If the target does not resist and
				// parameter 0 names an existing buffer row, the buffer is added and then a stun
				// lasting the row's BuffTime is applied. The restriction counter rises only when
				// both succeed. A resisting target instead shows a blank battle text of kind 5
				// over its head node.
				foreach(Actor select in selectTargetList)
				{
					// 加入抗性的判定
					if( !PublicAttribute.CheckResist( functionId , select) )
					{
						int  id = 0;
						
						Int32.TryParse( para.GetParam(0) , out id );

						Tab_Buffer Tbuff= TableManager.GetBufferByID(id);
						
						Buffer buff;

						if (Tbuff != null) {
							buff= AddBufferToActor( sendObj , select , para.GetParam(0) , data );

							if( buff != null && ApplyHurtState( HurtManager.HurtType.Stun , sender , select , Tbuff.BuffTime) )
							{
								if(data.battleDetail != null)
								{
									data.battleDetail.astrictCount += 1;
								}
							}
						}

					}
					else
					{
						// Dragon bosses use a separate node for this text. The layer depends on
						// whether the target is the player's own actor.
						GameObject obj = select.m_animationViewer.GetNodeObjByName(select.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);

						int layer = Global.LAYER_MYSELF;


						if (!select.ActorIsMySelf()) {

							layer = Global.LAYER_ENEMY;
						}



						CreateAndShowBattleInfoText(obj, " ",5 , layer);
					}

				}
				break;
			
			//击飞/后退行为
			case 31:
				// Same resist handling as case 30. Parameters 0 to 2 go to ApplyKnockFlyOrBack,
				// and each successful knock counts as one restriction.
				foreach(Actor select in selectTargetList)
				{
					// 加入抗性的判定
					if( !PublicAttribute.CheckResist( functionId , select) )
					{

						if( ApplyKnockFlyOrBack( sender, select
					                              , para.GetParam(0)
					                              , para.GetParam(1)
					                              , para.GetParam(2) ))
						{
							if(data.battleDetail != null)
							{
								data.battleDetail.astrictCount += 1;
							}
						}
					}
					else
					{
						GameObject obj = select.m_animationViewer.GetNodeObjByName(select.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);

						int layer = Global.LAYER_MYSELF;
						
						if (!select.ActorIsMySelf()) {
							
							layer = Global.LAYER_ENEMY;
						}

						CreateAndShowBattleInfoText(obj, " ",5 , layer);
					}
				}
				break;
			
			//定身
			case 32:
				
				// Unlike case 30, there is no resist check, and the hurt state is applied first.
				// The buffer is added only when the hurt state succeeds, so a target that refuses
				// it gets neither. Cases 35 to 37 follow the same order, but 35 and 37 leave the
				// restriction counter alone.
				foreach(Actor select in selectTargetList)
				{
					int  id = 0;
					
					Int32.TryParse( para.GetParam(0) , out id );

					Tab_Buffer Tbuff= TableManager.GetBufferByID(id);

					if ((Tbuff!=null)&&ApplyHurtState( HurtManager.HurtType.Paralyze , sender , select , Tbuff.BuffTime)) 
					{

						Buffer buff= AddBufferToActor( sendObj , select , para.GetParam(0) , data );

						if(data.battleDetail != null)
						{
							data.battleDetail.astrictCount += 1;
						}
					}



				}
				break;

			//击飞行为
			case 33:
				foreach(Actor select in selectTargetList)
				{

					if( ApplyKnockUp( sender , select 
					                  , para.GetParam(0)
					                  , para.GetParam(1)
					                  , para.GetParam(2)   ) )
					{
						if(data.battleDetail != null)
						{
							data.battleDetail.astrictCount += 1;
						}
					}

				}
				break;
				
				//碰撞击飞
			case 34:
				foreach(Actor select in selectTargetList)
				{
					// Parameters 0 and 1 go straight to ActorBeTinyHit, with sendObj as the
					// source.
					select.ActorBeTinyHit(sendObj , para.GetParam(0) , para.GetParam(1));
				}
				break;
				
				//冰冻效果
			case 35:
				foreach(Actor select in selectTargetList)
				{
					
					
					int  id = 0;
					
					Int32.TryParse( para.GetParam(0) , out id );
					
					Tab_Buffer Tbuff= TableManager.GetBufferByID(id);

					if( Tbuff!=null&&ApplyHurtState( HurtManager.HurtType.FreezeHit , sender , select , Tbuff.BuffTime) )
					{

						Buffer buff= AddBufferToActor( sendObj , select , para.GetParam(0) , data );

					}
				}
				break;
				
				
				//恐惧行为
			case 36:
				foreach(Actor select in selectTargetList)
				{
					int  id = 0;
					
					Int32.TryParse( para.GetParam(0) , out id );
					
					Tab_Buffer Tbuff= TableManager.GetBufferByID(id);

					if( Tbuff!=null&&ApplyHurtState( HurtManager.HurtType.Dread , sender , select , Tbuff.BuffTime) )
					{
						
						Buffer buff= AddBufferToActor( sendObj , select , para.GetParam(0) , data );
						

						if(data.battleDetail != null)
						{
							data.battleDetail.astrictCount += 1;
						}
					}
				}
				break;
				
				//被冰冻后重击
			case 37:
				
				foreach(Actor select in selectTargetList)
				{
					int  id = 0;
					
					Int32.TryParse( para.GetParam(0) , out id );
					
					Tab_Buffer Tbuff= TableManager.GetBufferByID(id);

					if( Tbuff!=null&&ApplyHurtState( HurtManager.HurtType.FreezKneeHit , sender , select ,Tbuff.BuffTime) )
					{
						
						Buffer buff= AddBufferToActor( sendObj , select , para.GetParam(0) , data );

					}
				}	
				
				break;
				//尝试增加BUFF
			case 40:	
				// Adds the buffer named by parameter 0 with no hurt state and no resist check.
				foreach(Actor select in selectTargetList)
				{
					AddBufferToActor( sendObj , select , para.GetParam(0) , data );
				}
				break;
				
				//移除BUFF
			case 41:
				foreach(Actor select in selectTargetList)
				{
					// Parameter 0 is the group id to remove; case 43 removes by sub-type instead.
					RemoveBufferToActorByGroupId( sendObj , select , para.GetParam(0) , data );
				}
				break;
				
				//吸取MP
			case 42:
				
				// This case is not per target: StealSp receives only sendObj and the two
				// parameters.
				StealSp( sendObj , para.GetParam(0) , para.GetParam(1) , data );
				break;
				
				//根据类型移除BUFF
			case 43:
				foreach(Actor select in selectTargetList)
				{
					RemoveBufferToActorBySubTypeId( sendObj , select , para.GetParam(0) , data );
				}
				break;
				//短途传送
			case 44:
				foreach(Actor select in selectTargetList)
				{
					ActorTeleport(select,para.GetParam(0),para.GetParam(1));
				}
				break;
				// 拉取大火球 发技能行为
			case 45:
				foreach( Actor select in selectTargetList)
				{
					// Each target is handed, with parameters 0 to 2, to a group-based behavior
					// handler along with sender, sendObj and data.
					DoSkillBehaviorWithGroupId( sender,sendObj,data,select,para.GetParam(0) ,para.GetParam(1) ,para.GetParam(2));
				}
				break;
				// 更换角色表面材质
			case 46:
				foreach( Actor select in selectTargetList)
				{
					ChangeActorMaterial( select,para.GetParam(0) );
				}
				break;
			case 49:
				foreach( Actor select in selectTargetList)
				{
					// Like case 45, each target goes with parameters 0 to 2 to a group-based
					// handler, here DoDotDetonateEffectWithGroupId.
					DoDotDetonateEffectWithGroupId( sender,sendObj,data,select,para.GetParam(0) ,para.GetParam(1) ,para.GetParam(2));
				}
				break;
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Returns false when the missile row's MovePath is one of four types: no motion, straight
	/// line, targetless parabola or targetless ray. Any other path returns true, and an id with no
	/// row returns false.
	/// </summary>
	public static bool GetBulletMoveTypeIsNeedAccepter(string  param)
	{
		int typeId = 0;
		
		Int32.TryParse( param , out typeId);
		
		Tab_Missile missile = DataTables.GetMissileData(typeId);
		
		if (missile != null) {
			//自己节点--自己方向
			if (missile.MovePath == (int)Bullet.Type.NO_MOTION || missile.MovePath == (int)Bullet.Type.RECTILINEAR_MOTION || missile.MovePath == (int)Bullet.Type.PARABOLA_MOTION_NO_TARGET || missile.MovePath == (int)Bullet.Type.RAY_MOTION_NO_TARGET) 
			{
				return	false;
			}
			else
			{
				return	true;
			}
		}

		return false;
	}



	/// <summary>
	/// Snapshots the caster for the skill handlers. It records attack, HP, crit ratios counted from
	/// buffers, last damage, five reduction attributes read at index 0, layer, tag, skill id and
	/// level, and the current target. It returns null when actor is null or destroyed. The battle
	/// detail comes from BattleScene.Active, which is dereferenced directly, so an active battle
	/// scene is expected.
	/// </summary>
	public static ActorData CreateActorData( Actor actor , Actor traget , int skillId , int skillLv )
	{
		if (actor) {
			ActorData data = new ActorData ();
			
			data.m_layer = actor.gameObject.layer;
			data.m_tag = actor.gameObject.tag;
			
			data.m_attack = actor.ATTACK;
			
			data.m_curHp = actor.HP;
			data.m_MaxHp = actor.MAX_HP;
			
			data.m_skillId = skillId;
			
			data.m_skillLv = skillLv;
			
			data.m_curTarget = traget;
			
			data.m_ownerActor = actor;

			
			data.m_unitAttributId = actor.m_unitAttributId;
			
			
			data.m_ExCriticalRatio = actor.CountBufferCriticalRatio();

			data.m_ExCriticalDamageRatio = actor.CountBufferCriticalDamageRatio();
			
			data.m_lastHurtDamage = actor.LAST_DAMAGE;
			
			data.m_reduceMeleeDefine	= actor.GetAttribute(0,Actor.ActorAttribute.REDUCE_MELEE_DEFINE);
			data.m_reduceRangeDefine = actor.GetAttribute(0,Actor.ActorAttribute.REDUCE_RANGE_DEFINE);
			data.m_reduceMagicDefine	= actor.GetAttribute(0,Actor.ActorAttribute.REDUCE_MAGIC_DEFINE);
			data.m_reduceOffsetRatio	= actor.GetAttribute(0,Actor.ActorAttribute.REDUCE_OFFSET_RATIO);
			data.m_reduceDodgeRation = actor.GetAttribute(0,Actor.ActorAttribute.REDUCE_DODGE_RATION);


			data.battleDetail = BattleScene.Active.GetBattleDetailByActor(actor);

			return data;
		}
			
		return	null;
	}


	/// <summary>
	/// Fires a volley of bullets. The string parameters are, in order: missile id, speed, fly time,
	/// two init values, count, first yaw angle, yaw step, x fix angle and forward shift. It returns
	/// null when actorData or SendObj is null.
	/// </summary>
	public static Bullet CreateMultiBullet(Actor accepter,
	                                 		ActorData actorData,
	                                 		GameObject SendObj , Vector3 specialPos,
	                                 		string param1,
	                                 		string param2,
	                                 		string param3,
	                                 		string param4,
	                                 		string param5,
	                                 		string param6,
	                                 		string param7,
	                                 		string param8,
                                     		string param9,
                                     		string param10)
	{
		
		if (actorData == null || SendObj == null) {
			return null;
		}
		
		int typeId = 0;
		
		Int32.TryParse( param1 , out typeId);
		
		float speed = 0.0f;
		
		// Floats parse with invariant culture. Any parameter that fails to parse stays 0, so an
		// unparsable count fires no bullets.
		float.TryParse(param2 , NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out speed);
		
		// 抛物线时间
		float flyTime = 0;
		// 火球个数
		int flyCount = 0;
		
		int initParam1 = 0;
		
		int initParam2 = 0;
		
		// 子弹角度
		float yAngle = 0f;
		
		// 左右偏角度
		float offSetAngle = 0f;
		
		// 修正X轴角度
		float xAngle = 0f;
		
		// xz修正距离
		float xzCorrect = 0;

		float.TryParse(param3 , NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out flyTime);

		int.TryParse(param4 , out initParam1);
		
		int.TryParse(param5 , out initParam2);

		int.TryParse(param6,out flyCount);



		float.TryParse(param7 , NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out yAngle);
		
		float.TryParse(param8 , NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out offSetAngle);
		
		float.TryParse(param9 , NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out xAngle);


		float.TryParse(param10,NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out xzCorrect);


					Vector3 pos = Vector3.zero;
					Quaternion qua = Quaternion.identity;
					GameObject launchObj = null;
		Tab_Missile missile = DataTables.GetMissileData(typeId);
		Bullet bullet = null;
		// The launch point is the first node named by the missile's animation effect on the
		// sender's animation viewer. Without such a node, the sender's own transform is used. That
		// object is also passed to every bullet as its launch object.
		if (missile != null) {
			Tab_AnimationEffect shapeAnimation = DataTables.GetAnimationEffectData (missile.AnimationEffect, SendObj.GetComponent<Actor>());
			if (shapeAnimation == null) return null;
			// 取sendObj的骨点
			Actor actorSender = SendObj.GetComponent<Actor>();
			List<GameObject> node = null;
			if (actorSender) node = actorSender.m_animationViewer.GetNodeListByName (shapeAnimation.NodeName);
			if (node != null && node.Count > 0 && node[0] != null) {
					pos = node[0].gameObject.transform.position;
					qua = node[0].gameObject.transform.rotation;
					launchObj=node[0].gameObject;
					// 如果该角色指定为位移面向目标方向--1
					CountRoationForBullet(SendObj , missile.DirectionMode , pos , ref qua , xAngle , accepter ); 
			}
			else
			{
				pos = SendObj.transform.position;
				qua = SendObj.transform.rotation;
				launchObj = SendObj;
				// 如果该角色指定为位移面向目标方向--1
				CountRoationForBullet(SendObj , missile.DirectionMode , pos , ref qua , xAngle , accepter );
			}
			// Rotations accumulate: the first bullet turns by yAngle and each later one by a
			// further offSetAngle. With count 3, yAngle -20 and offset 20, the bullets face -20, 0
			// and +20 degrees from the aimed direction.
			for( int i = 0 ; i < flyCount ; i++)
			{
				if( i == 0 ) 
				{
					qua *= Quaternion.Euler (0, yAngle, 0);
				}
				else
				{
					qua *= Quaternion.Euler (0, offSetAngle, 0);
				}

				// A non-zero specialPos replaces the launch point for every bullet. Vector3.zero
				// means "none", so the world origin itself cannot be requested.
				if( specialPos != Vector3.zero)
				{
					pos = specialPos;
				}

				GameObject go = CreateEffectObjFromResource (shapeAnimation.EffectPath, pos, qua);
				if(go) 
				{
					// Each bullet is moved xzCorrect units along its own forward in world space
					// before it is initialised. Only the last bullet is returned. The result is
					// null when the count is 0, a row is missing, or no prefab loads.
					go.transform.Translate(go.transform.forward*xzCorrect,Space.World);
					bullet = go.GetComponent<Bullet> ();
					if (bullet != null) {
						bullet.InitBullet (accepter, typeId, actorData, (Bullet.Type)missile.MovePath, missile.Penetrate, speed, flyTime, initParam1, initParam2, launchObj);
					}
				}
			}
		}
		return	bullet;
	}
	

	//创建一个obj
	public static GameObject CreateEffectObjFromResource( string path , Vector3 pos , Quaternion rotation )
	{
		// Effect prefabs are loaded from the "Effect/" folder of Resources.
		return CreateGameObjFromResource("Effect/" + path , pos , rotation);
	}
	

	/// <summary>
	/// Loads a prefab by its Resources path and instantiates it at pos; returns null when nothing
	/// loads. Identity rotation is read as "keep the prefab's rotation", so callers cannot force
	/// identity on a prefab that is rotated.
	/// </summary>
	public static GameObject CreateGameObjFromResource( string path , Vector3 pos , Quaternion rotation )
	{
		GameObject effect =(GameObject)Resources.Load (path);
		GameObject go = null;
		
		if (effect) {
			
			if(rotation == Quaternion.identity)
			{
				go = (GameObject)GameObject.Instantiate (effect, pos, effect.transform.rotation);
			}
			else
			{
				go = (GameObject)GameObject.Instantiate (effect, pos, rotation);
			}
		}

		return go;
	}



	/// <summary>
	/// Adjusts the launch rotation by the missile's DirectionMode. Mode 0 keeps only the sender's
	/// yaw, then pitches by xFixAngel. Mode 1 keeps the rotation as given. Mode 2 turns toward the
	/// accepter's collider centre, or its position without a collider, yaw only. Mode 3 looks fully
	/// at the collider centre, pitch included, only when a collider exists. Without an accepter,
	/// and for other values, the rotation is unchanged.
	/// </summary>
	public static void CountRoationForBullet( GameObject sendObj , int type , Vector3 pos , ref Quaternion rotation , float xFixAngel , Actor accepter )
	{
		switch( type )
		{
			// 角色自身面向direction朝向
		case 0:
			rotation = sendObj.transform.rotation;
			rotation = Quaternion.Euler (0, rotation.eulerAngles.y, 0);
			rotation = rotation * Quaternion.Euler (xFixAngel, 0, 0);
			break;
			
			// 角色自身面向direction朝向--无
		case 1:
			
			
			break;
			
			// 目标坐标的朝向
		case 2:
			if( accepter) 
			{
				Vector3 v = Vector3.zero;
				
				if( accepter.transform.collider)
				{
					v = (accepter.transform.collider.bounds.center - pos).normalized;
				}
				else
				{
					v = (accepter.transform.position - pos).normalized;
				}
				
				rotation = Quaternion.LookRotation (v);
				rotation = Quaternion.Euler (0, rotation.eulerAngles.y, 0);
			}
			break;
			
			// 目标物理中心的朝向
		case 3:
			
			if( accepter)
			{
				if(accepter.transform.collider)
				{
					Vector3 v = Vector3.zero;
					
					if( accepter.transform.collider)
					{
						v = (accepter.transform.collider.bounds.center - pos).normalized;
					}
					else
					{
						v = (accepter.transform.position - pos).normalized;
					}
					
					rotation = Quaternion.LookRotation (v);
				}
			}
			break;
		}
	}

	/// <summary>
	///  随机加解密
	/// </summary>
	public static int EncodeInt(int num ,ref int cheatCode )
	{
		// Shifts num by the fixed offset UnCheatCode, up or down with even odds, and records the
		// direction in cheatCode. With offset K, 100 becomes 100 + K with CHEAT_CODE_LEFT, or 100
		// − K with CHEAT_CODE_RIGHT.
		int randomNum = UnityEngine.Random.Range(0,10);
		
		if( randomNum < 5)
		{
			cheatCode = Global.CHEAT_CODE_LEFT;
			
			return num + Global.UnCheatCode;
		}
		else
		{
			cheatCode = Global.CHEAT_CODE_RIGHT;
			
			return num - Global.UnCheatCode;
		}
	}
	
	/// <summary>
	/// Undoes EncodeInt by the recorded direction. Any other cheatCode returns num unchanged, so
	/// the value and its code must be kept together.
	/// </summary>
	public static int DecodeInt(int num,int cheatCode )
	{
		if( cheatCode == Global.CHEAT_CODE_LEFT )
		{
			num = num - Global.UnCheatCode;
		}
		else if( cheatCode == Global.CHEAT_CODE_RIGHT)
		{
			num = num + Global.UnCheatCode;
		}
		
		return num;
	}
	
	/// <summary>
	/// Float counterpart of EncodeInt using UnCheatCodeFloat. The direction flag is held in a
	/// float, and DecodeFloat compares it exactly against the same constants.
	/// </summary>
	public static float EncodeFloat(float num ,ref float cheatCode )
	{
		int randomNum = UnityEngine.Random.Range(0,10);
		
		if( randomNum < 5)
		{
			cheatCode = Global.CHEAT_CODE_LEFT;
			
			return num + Global.UnCheatCodeFloat;
		}
		else
		{
			cheatCode = Global.CHEAT_CODE_RIGHT;
			
			return num - Global.UnCheatCodeFloat;
		}
	}
	
	public static float DecodeFloat(float num,float cheatCode )
	{

		if( cheatCode == Global.CHEAT_CODE_LEFT )
		{
			num = num - Global.UnCheatCodeFloat;
		}
		else if( cheatCode == Global.CHEAT_CODE_RIGHT)
		{
			num = num + Global.UnCheatCodeFloat;
		}
		
		return num;
	}
	///< summary>
	///<建筑对应的表格处理方法/>
	public static void DoTableFunction(int functionID, BuildEventParam param)
	{
		//实例化结构    
		BuildFunctionClass buildFunction=new BuildFunctionClass();
		//为其相应属性赋值
		buildFunction.m_fhId = param.fhid;//不同的地穴
		buildFunction.m_tableId = functionID;//地穴具体的功能序号

		//得到对应的表格数据
		buildFunction.m_TableData=DataTables.GetBuildFunctionData(functionID);
		
		// m_TableData is dereferenced right after this, so functionID must name an existing
		// build-function row. DoBuildFunction then receives the filled structure, 0 and the
		// original param.
		buildFunction.m_funIndex = param.funIndex;
		
		//类型为对战不需要关闭建筑框
		if(buildFunction.m_TableData.FunctionID != 75 && buildFunction.m_TableData.FunctionID != 72)
		{
			GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
		}
				
		//做具体的表格功能
		DoBuildFunction(buildFunction, 0, param);
	}
}
