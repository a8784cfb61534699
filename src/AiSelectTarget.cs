/*
 * Chooses one actor from a configured candidate list and stores it as target, focus and/or skill
 * target, then names the state to go to next. SelectTarget copies the chosen list, drops dead
 * actors and those excluded by the self, friendly and enemy switches, applies each configured
 * filter in order with its paired parameters, optionally prefers actors few others are targeting,
 * and finally picks one by m_condition2. BehaviourInit runs all of this once and BehaviourUpdate
 * ends the state on its first call, so the whole selection happens at entry.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;
using System;

public class AiSelectTarget : AiBehaviour
{
	public enum UseList
	{
		ThreatList,
		WatchList,
		EnemyList,
		AllyList,
	}
	public enum SelectCondition1 //Select one or more for your choice
	{
		None,
		HpPercent,
		Hp,
		Distance,
		ListRange,
		Class,
		Corps,
		AttackRadius,
		BetweenWatchRadius,
		LadderBattle,
		ConditionNumber,
	}
	public enum SelectCondition2 //Select one for your choice
	{
		Nearest,
		Farthest,
		HpPercentHighest,
		HpPercentLowest,
		HpHighest,
		HpLowest,
		ListFirst,
		ListLast,
		RandomOne,
	}
	
	
	public bool m_checkTargeted;
	/// <summary>
	/// Filters run in this order, each narrowing the previous result; entry i reads its parameters
	/// from index i of the two lists below, so they must be at least as long as this one.
	/// </summary>
	public List<SelectCondition1> m_condition1 = new List<SelectCondition1>();
	/// <summary>
	/// Lower bound or first allowed value, per filter: a percent for HpPercent, a 1-based position
	/// for ListRange, an enum value for Class and Corps.
	/// </summary>
	public List<float> m_condition1Params1 = new List<float>();
	public List<float> m_condition1Params2 = new List<float>();
	public SelectCondition2 m_condition2;
	/// <summary>
	/// With m_checkTargeted set, actors targeted by at most this many others are preferred.
	/// </summary>
	public int m_checkNumber = 2;
	public bool m_canSelectEnemy = true;
	public bool m_canSelectFriendly = false;
	public bool m_canSelectSelf = false;
	public bool m_isClearTarget = false;
	public bool m_isClearFocus = false;
	public bool m_setAsTarget = true;
	public bool m_setAsFocus = false;
	public bool m_setAsSkillTarget = false;
	public UseList m_useList;
	
	/// <summary>
	/// Written to FinishedGoToStateName after selection, depending on whether an actor was found.
	/// </summary>
	public string m_stateNameWhenSucceed = "None";
	public string m_stateNameWhenFail = "None";
	
	/// <summary>
	/// On failure the current target and focus stay as they were unless the clear switches emptied
	/// them first.
	/// </summary>
	public override void BehaviourInit(AiManager manager, AiState m_aiState)
	{
		if(m_isClearTarget)
		{
			manager.CUR_TARGET = null;
		}
		if(m_isClearFocus)
		{
			manager.CUR_FOCUS = null;
		}
		Actor selectRes = SelectTarget(manager);
		if(selectRes == null)
		{
			m_aiState.FinishedGoToStateName = m_stateNameWhenFail;
		}
		else 
		{
			if(m_setAsTarget)
			{
				manager.CUR_TARGET = selectRes;
			}
			if(m_setAsFocus)
			{
				manager.CUR_FOCUS = selectRes;
			}
			if(m_setAsSkillTarget)
			{
				manager.CurrentSkillTarget = selectRes;
			}
			m_aiState.FinishedGoToStateName = m_stateNameWhenSucceed;
		}
	}
	
	public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
	{
		return AiManager.StateExecutionResult.State_End;
	}
	
	public override void BehaviourEnd(AiManager manager, AiState m_aiState)
	{
	}

	Actor SelectTarget(AiManager manager)
	{

		// A self-only setup returns the actor itself without consulting any list.
		if(m_canSelectSelf && !m_canSelectEnemy && !m_canSelectFriendly)
		{
			return manager.m_actor;
		}

		Actor target = null;
		List<Actor> actorList = new List<Actor>();
		if (m_useList == UseList.ThreatList)
		{
			// Works on a copy so the removals below leave the manager's lists untouched.
			actorList = new List<Actor>(manager.ThreatList);
		}
		else if (m_useList == UseList.WatchList)
		{
			// The watch list is combined with the threat list; an actor in both appears twice.
			actorList = new List<Actor>(manager.WatchList);
			actorList.AddRange(manager.ThreatList.ToArray());
		}
		else if (m_useList == UseList.EnemyList)
		{
			// An actor with neither tag gets an empty list and the method returns null below.
			if (manager.m_actor.tag == Global.TAG_MYSELF)
			{
				actorList = new List<Actor>(BattleScene.Active.EnemyActors);
			}
			else if (manager.m_actor.tag == Global.TAG_ENEMY)
			{
				actorList = new List<Actor>(BattleScene.Active.MyselfActors);
			}
		}
		else if (m_useList == UseList.AllyList)
		{
			if (manager.m_actor.tag == Global.TAG_MYSELF)
			{
				actorList = new List<Actor>(BattleScene.Active.MyselfActors);
			}
			else if (manager.m_actor.tag == Global.TAG_ENEMY)
			{
				actorList = new List<Actor>(BattleScene.Active.EnemyActors);
			}
		}
		
		if (actorList == null || actorList.Count == 0)
			return null;

		// Removals are collected and applied after the loop because a List cannot change while
		// foreach walks it.
		List<Actor> delList = new List<Actor>();
		//select whether self/enemy/friend or not
		foreach (Actor item in actorList)
		{
			// Friend or enemy is judged by game-object layer, not tag. The actor itself shares its
			// own layer, so with m_canSelectSelf set but m_canSelectFriendly clear it is still
			// removed by the friendly test.
			if(item.ReadyToDie || item.ActorState == Actor.Actor_State.DIE)
			{
				delList.Add(item);
			}
			else if (item == manager.m_actor && !m_canSelectSelf)
			{
				delList.Add(item);
			}
			
			else if (item.gameObject.layer == manager.m_actor.gameObject.layer&& !m_canSelectFriendly)
			{
				delList.Add(item);
			}
			else if (item.gameObject.layer != manager.m_actor.gameObject.layer && !m_canSelectEnemy)
			{
				delList.Add(item);
			}
		}
		if(delList.Count > 0)
		{
			foreach (Actor item in delList)
			{
				actorList.Remove(item);
			}
		}
		
		Vector3 myPos = manager.m_actor.Position;
		
		for (int i = 0; i < m_condition1.Count; i++)
		{
			List<Actor> deleteList = new List<Actor>();
			switch (m_condition1[i])
			{
			case SelectCondition1.None:
				break;
			case SelectCondition1.HpPercent:
				if(actorList.Count > 0)
				{
					foreach (Actor item in actorList)
					{
						// Bounds are inclusive percents: 20 and 50 keep actors whose HP ratio lies
						// between 0.2 and 0.5.
						if ((item.HP/item.MAX_HP) < (m_condition1Params1[i]/100f) || (item.HP/item.MAX_HP) > (m_condition1Params2[i]/100f))
						{
							deleteList.Add(item);
						}
					}
				}
				break;
			case SelectCondition1.Hp:
				if(actorList.Count > 0)
				{
					foreach (Actor item in actorList)
					{
						if (item.HP < m_condition1Params1[i] || item.HP > m_condition1Params2[i])
						{
							deleteList.Add(item);
						}
					}
				}
				break;
			case SelectCondition1.Distance:
				if(actorList.Count > 0)
				{
					foreach (Actor item in actorList)
					{
						Vector3 itemPos = item.Position;
						// Compared squared: params 3 and 10 keep actors whose squared distance is
						// between 9 and 100, that is 3 to 10 units away.
						float distance = (itemPos - myPos).sqrMagnitude;
						if (distance < m_condition1Params1[i] * m_condition1Params1[i] || distance > m_condition1Params2[i] * m_condition1Params2[i])
						{
							deleteList.Add(item);
						}
					}
				}
				break;
			case SelectCondition1.ListRange:
				if(actorList.Count > 0)
				{
					int sequence = 0;
					foreach (Actor item in actorList)
					{
						// Positions are 1-based and inclusive: 2 and 3 keep only the second and
						// third entries of the current list.
						if (sequence < (int)m_condition1Params1[i] - 1 || sequence > (int)m_condition1Params2[i] - 1)
						{
							deleteList.Add(item);
						}
						sequence++;
					}
				}
				break;
			case SelectCondition1.Class:
				if(actorList.Count > 0)
				{
					foreach (Actor item in actorList)
					{
						// Kept when the class equals either parameter; giving the same value twice
						// matches a single class.
						if(item.CLASS != (Actor.Class)m_condition1Params1[i] && item.CLASS != (Actor.Class)m_condition1Params2[i])
						{
							deleteList.Add(item);
						}
					}
				}
				break;
			case SelectCondition1.Corps:
				if(actorList.Count > 0)
				{
					foreach (Actor item in actorList)
					{
						if(item.CORPS != (Actor.Corps)m_condition1Params1[i] && item.CORPS != (Actor.Corps)m_condition1Params2[i])
						{
							deleteList.Add(item);
						}
					}
				}
				break;
			case SelectCondition1.AttackRadius:
				if(actorList.Count > 0)
				{
					foreach (Actor item in actorList)
					{
						Vector3 itemPos = item.Position;						
						float distance = (itemPos - myPos).sqrMagnitude;
						// Uses the selecting actor's own attack radii; the parameters are ignored.
						if (distance < manager.m_actor.MIN_ATTACK_RADIUS * manager.m_actor.MIN_ATTACK_RADIUS || distance > manager.m_actor.MAX_ATTACK_RADIUS * manager.m_actor.MAX_ATTACK_RADIUS)
						{
							deleteList.Add(item);
						}
					}
				}
				break;
			case SelectCondition1.BetweenWatchRadius:
				if(actorList.Count > 0)
				{
					// Keeps actors within the midpoint of the watch and unwatch radii, e.g. 10 and
					// 14 give 12.
					float clipPos = (manager.m_actor.WATCH_RADIUS + manager.m_actor.UNWATCH_RADIUS) * 0.5f;
					foreach (Actor item in actorList)
					{
						Vector3 itemPos = item.Position;						
						float distance = (itemPos - myPos).sqrMagnitude;
						if (distance > clipPos * clipPos)
						{
							deleteList.Add(item);
						}
					}
				}
				break;
			case SelectCondition1.LadderBattle:
				if(actorList.Count > 0)
				{
					// Narrows actorList in place rather than through deleteList.
					LadderBattleSelect(actorList, manager);
				}
				break;
			}
			if(deleteList.Count > 0)
			{
				foreach (Actor item in deleteList)
				{
					actorList.Remove(item);
				}
			}
		}
		
		// First keeps actors targeted by at most m_checkNumber others; if none qualify, it tries
		// each higher count up to 10 and keeps the first count that has any. With 2, counts 0 to 2
		// are kept, then exactly 3, then 4 and so on. If nothing matches, the list is left
		// unchanged.
		if(m_checkTargeted)
		{
			List<Actor> ts_list = new List<Actor>();
			for(int i = 0; i < actorList.Count; i++)
			{			
				// Actors without an AI manager never enter the preferred list, but they remain
				// candidates when the list stays empty.
				if(actorList[i].m_aiManager != null && actorList[i].m_aiManager.BeTargetedList.Count <= m_checkNumber)
				{
					ts_list.Add(actorList[i]);
				}	
			}
			
			for(int i = m_checkNumber + 1; ts_list.Count == 0 && i <= 10; i++)
			{
				for(int j = 0; j < actorList.Count; j++)
				{			
					if(actorList[j].m_aiManager != null && actorList[j].m_aiManager.BeTargetedList.Count == i)
					{
						ts_list.Add(actorList[j]);
					}	
				}
			}
			
			if(ts_list.Count > 0)
			{
				actorList = ts_list;
			}
		}
		
		// Comparisons are strict, so on ties the earlier list entry wins; an empty list leaves
		// target null.
		switch (m_condition2)
		{
		case SelectCondition2.Nearest:
			for (int i = 0; i < actorList.Count; i++)
			{
				if (target == null)
				{
					target = actorList[i];
				}
				else
				{
					Vector3 itemPos = actorList[i].Position;
					Vector3 tarPos = target.Position;
					float distance = (itemPos - myPos).sqrMagnitude;
					float tarDistance = (tarPos - myPos).sqrMagnitude;
					if (distance < tarDistance)
					{
						target = actorList[i];
					}
				}
			}
			break;
		case SelectCondition2.Farthest:
			for (int i = 0; i < actorList.Count; i++)
			{
				if (target == null)
				{
					target = actorList[i];
				}
				else
				{
					Vector3 itemPos = actorList[i].Position;
					Vector3 tarPos = target.Position;
					float distance = (itemPos - myPos).sqrMagnitude;
					float tarDistance = (tarPos - myPos).sqrMagnitude;
					if (distance > tarDistance)
					{
						target = actorList[i];
					}
				}
			}
			break;
		case SelectCondition2.HpPercentHighest:
			for (int i = 0; i < actorList.Count; i++)
			{
				if (target == null)
				{
					target = actorList[i];
				}
				else
				{
					if (actorList[i].HP /actorList[i].MAX_HP > target.HP/target.MAX_HP)
					{
						target = actorList[i];
					}
				}
			}
			break;
		case SelectCondition2.HpPercentLowest:
			for (int i = 0; i < actorList.Count; i++)
			{
				if (target == null)
				{
					target = actorList[i];
				}
				else
				{
					if (actorList[i].HP / actorList[i].MAX_HP < target.HP/target.MAX_HP)
					{
						target = actorList[i];
					}
				}
			}
			break;
		case SelectCondition2.HpHighest:
			for (int i = 0; i < actorList.Count; i++)
			{
				if (target == null)
				{
					target = actorList[i];
				}
				else
				{
					if (actorList[i].HP > target.HP)
					{
						target = actorList[i];
					}
				}
			}
			break;
		case SelectCondition2.HpLowest:
			for (int i = 0; i < actorList.Count; i++)
			{
				if (target == null)
				{
					target = actorList[i];
				}
				else
				{
					if (actorList[i].HP < target.HP)
					{
						target = actorList[i];
					}
				}
			}
			break;
		case SelectCondition2.ListFirst:
			if(actorList.Count > 0)
			{
				target = actorList[0];
			}
			break;
		case SelectCondition2.ListLast:
			if(actorList.Count > 0)
			{
				target = actorList[actorList.Count - 1];
			}
			break;
		case SelectCondition2.RandomOne:
			if(actorList.Count > 0)
			{
				// The integer overload excludes the upper bound, so every index from 0 to Count -
				// 1 can be drawn.
				target = actorList[UnityEngine.Random.Range(0, actorList.Count)];
			}
			break;
		default:
			break;
		}
		
		
		return target;
	}
	
	/// <summary>
	/// Outside a ladder battle it empties the list, so this filter rejects every candidate. Inside
	/// one it keeps actors whose tag differs from the selector's, then applies rules based on the
	/// tactical type of the manager's command skill; the first rule that matches anyone replaces
	/// the list, and if none match, all kept actors remain. Each remaining candidate is expected to
	/// have an m_aiManager.
	/// </summary>
	public void LadderBattleSelect(List<Actor> inputActorList, AiManager myManager)
	{
		if (Spawner.Active && Spawner.Active.IsLadderBattle)
		{
			List<Actor> targetActorList = new List<Actor>();
			for (int i = 0; i < inputActorList.Count; i++)
			{
				
				if (inputActorList[i].tag != myManager.m_actor.tag)
				{
					targetActorList.Add(inputActorList[i]);
				}

			}
			inputActorList.Clear();
			inputActorList.AddRange(targetActorList);
			if (inputActorList.Count > 0)
			{
				Tab_Skill skill = TableManager.GetSkillByID(myManager.GetCommandSkill());
				if (skill != null)
				{
					Tab_AIData ai = TableManager.GetAIDataByID(skill.AIData);
					if (ai != null)
					{
						// artillery or jiu niang
						if (ai.TacticalType == (int)SkillAiData.TacticalType.AttackRanged || ai.TacticalType == (int)SkillAiData.TacticalType.Healer)
						{
							//select target  is my target
							targetActorList.Clear();
							// Under 30% health, prefer the actors currently targeting this one.
							if (myManager.m_actor.HP / myManager.m_actor.MAX_HP < 0.3f)
							{
								for (int i = 0; i < inputActorList.Count; i++)
								{
									Actor itemActor = inputActorList[i].m_aiManager.CUR_TARGET;
									if (itemActor != null && itemActor == myManager.m_actor)
									{
										targetActorList.Add(inputActorList[i]);
									}
								}
								if (targetActorList.Count > 0)
								{
									inputActorList.Clear();
									inputActorList.AddRange(targetActorList);
									// I return, I don't need next while
									return;
								}
							}
							// I can't find any target, go to next while
							//select health pc < 0.3 and pc -> cur_target 
							targetActorList.Clear();
							// Next, prefer actors whose target is an ally below 30% health.
							for (int i = 0; i < inputActorList.Count; i++)
							{
								Actor itemActor = inputActorList[i].m_aiManager.CUR_TARGET;
								if (itemActor != null && itemActor.tag == myManager.m_actor.tag && itemActor.HP/itemActor.MAX_HP < 0.3f)
								{
									targetActorList.Add(inputActorList[i]);
								}
							}
							if (targetActorList.Count > 0)
							{
								inputActorList.Clear();
								inputActorList.AddRange(targetActorList);
								return;
							}
							//select near range enemy  -> cur_target
							targetActorList.Clear();
							// Last, prefer melee actors whose target is a ranged or magic ally.
							for (int i = 0; i < inputActorList.Count; i++)
							{
								Actor itemSelf = inputActorList[i];
								Actor itemActor = inputActorList[i].m_aiManager.CUR_TARGET;
								if (itemActor != null && itemActor.tag == myManager.m_actor.tag)
								{
									PublicAttribute.AttackType selfAttackType = PublicAttribute.GetAttackType(itemSelf.m_unitAttributId);
									PublicAttribute.AttackType itemAttackType = PublicAttribute.GetAttackType(itemActor.m_unitAttributId);
									// melee attack
									if (selfAttackType == PublicAttribute.AttackType.Melee)
									{
										// range or magic attack
										if (itemAttackType == PublicAttribute.AttackType.Magic || itemAttackType == PublicAttribute.AttackType.Range)
										{
											targetActorList.Add(inputActorList[i]);
										}
									}
								}
							}
							if (targetActorList.Count > 0)
							{
								inputActorList.Clear();
								inputActorList.AddRange(targetActorList);
								return;
							}
						}
						else
						{
							targetActorList.Clear();
							// Other tactical types use only the low-health rule; otherwise the
							// list keeps every opposing actor.
							if (myManager.m_actor.HP / myManager.m_actor.MAX_HP < 0.3f)
							{
								for (int i = 0; i < inputActorList.Count; i++)
								{
									Actor itemActor = inputActorList[i].m_aiManager.CUR_TARGET;
									if (itemActor != null && itemActor == myManager.m_actor)
									{
										targetActorList.Add(inputActorList[i]);
									}
								}
								if (targetActorList.Count > 0)
								{
									inputActorList.Clear();
									inputActorList.AddRange(targetActorList);
									return;
								}
							}
							
						}
					}
				}
			}
		}
		else 
		{
			inputActorList.Clear();
		}
	}


}
