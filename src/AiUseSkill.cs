/*
 * Runs one AI state that casts the skill already stored in AiManager.CurrentSkillId on
 * CurrentSkillTarget, first moving into the skill's distance range and turning within its angle
 * when its AI table row asks. It keeps its progress in the same AiManager flags and needs the same
 * call order: BehaviourInit, then BehaviourUpdate each frame, then BehaviourEnd to detach
 * handlers. It also ends as soon as the target is lost, waits on animation events as well as skill
 * events, and during an approach move can switch to an enemy that collides with the actor.
 */
using VelbeRio.Table;

public class AiUseSkill : AiBehaviour
{
	public bool m_tryCastingWhenTimeOver = false;

	/// <summary>
	/// When true, an enemy that collides with the actor during an approach move can replace the
	/// target.
	/// </summary>
	public bool m_autoAttackCollision = false;
	public bool m_canMove = true;

	public float m_behaviourTime = 15.0f;
	public int m_distanceCheckCount = 1;

	public override void BehaviourInit(AiManager manager, AiState m_aiState)
	{
		manager.DistanceCheckCounter = m_distanceCheckCount;
		manager.HasAdjustDirection = false;
		manager.LastTime = m_behaviourTime;
		// Cleared here so End can switch targets at most once per run of this state.
		manager.HasAutoAttack = false;

		// The skill is chosen outside this state; an invalid id ends it on the first update.
		if (manager.CurrentSkillId == Global.INVALID_SKILL_ID)
		{
			manager.IsEnded = true;
		}
		else
		{
			manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
			manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;
			// Collisions during this state reach the manager's handler; BehaviourUpdate then reads
			// UseSkillEnemyEnterActor each frame.
			manager.m_actor.EnemyEnterCollisionEvent += manager.EnemyEnterCollisionEvent;

			if (manager.CurrentSkillTarget == null || manager.CurrentSkillTarget == manager.m_actor)
			{
				Cast(manager);
			}
			else if (!m_canMove)
			{
				CheckDirectionAndCast(manager);
			}
			else
			{
				CheckDistanceAndAction(manager);
			}
		}	
	}

	void CheckDistanceAndAction(AiManager manager)
	{
		Tab_AIData aiData = TableManager.GetAIDataByID(TableManager.GetSkillByID(manager.CurrentSkillId).AIData);

		if (aiData != null)
		{
			if (manager.CurrentSkillTarget != null)
			{
				// 与敌人的距离
				UnityEngine.Vector3 orgPosition = manager.m_actor.Position;
				UnityEngine.Vector3 curPosition = manager.GetCurrentSkillTargetPostion();

				float distance = (orgPosition - curPosition).sqrMagnitude;
				// Squared lengths: with MinDistance 1 and MaxDistance 4, a target 6 units away
				// gives 36, above 16, so the actor moves if a move remains.
				if (distance >= aiData.MinDistance * aiData.MinDistance && distance <= aiData.MaxDistance * aiData.MaxDistance)
				{
					CheckDirectionAndCast(manager);
				}
				else if (manager.DistanceCheckCounter > 0)
				{
					manager.MoveStarted = true;
					manager.DistanceCheckCounter--;
					manager.m_actor.m_movementManager.AdjustDistance(manager.CurrentSkillTarget.gameObject, aiData.MinDistance, aiData.MaxDistance, 1f);
				}
				else if (distance > aiData.MaxDistance * aiData.MaxDistance)
				{
					// With no moves left only a target beyond MaxDistance ends the state; one too
					// close is still cast on.
					manager.IsEnded = true;
				}
				else
				{
					CheckDirectionAndCast(manager);
				}
			}
			else
			{
				TryCast(manager);
			}
		}
		else
		{
			CheckDirectionAndCast(manager);
		}
	}

	void CheckDirectionAndCast(AiManager manager)
	{
		Tab_AIData aiData = TableManager.GetAIDataByID(TableManager.GetSkillByID(manager.CurrentSkillId).AIData);

		if (aiData != null)
		{
			int angle = aiData.Angle;

			// -1 casts with no facing check; other negative values start nothing, so the state
			// waits for its timer or for target loss.
			if (angle == -1)
			{
				TryCast(manager);
			}
			else if (angle >= 0)
			{
				float halfAngle = angle / 2f;

				if (manager.CurrentSkillTarget != null)
				{
					// 与敌人的角度
					UnityEngine.Vector3 orgPosition = manager.m_actor.Position;
					UnityEngine.Vector3 curPosition = manager.GetCurrentSkillTargetPostion();

					// Angle 60 gives halfAngle 30, so a target 40 degrees off forward fails and
					// starts one RotateTo with 15; a later failed check snaps with LookAt.
					float curAngle = UnityEngine.Vector3.Angle(curPosition - orgPosition, manager.m_actor.transform.forward);
					if (curAngle <= halfAngle)
					{
						TryCast(manager);
					}
					else if (manager.HasAdjustDirection)
					{
						manager.m_actor.transform.LookAt(manager.CurrentSkillTarget.transform);
						manager.m_actor.FixRotation();
						TryCast(manager);
					}
					else
					{
						manager.RotateStarted = true;
						manager.HasAdjustDirection = true;
						manager.m_actor.m_movementManager.RotateTo(manager.CurrentSkillTarget.gameObject, halfAngle / 2);
					}
				}
				else
				{
					TryCast(manager);
				}
			}
		}
		else
		{
			TryCast(manager);
		}
	}

	/// <summary>
	/// Every cast path goes through here so a null target ends the state instead of reaching
	/// UseSkill.
	/// </summary>
	void TryCast(AiManager manager)
	{
		if (manager.CurrentSkillTarget == null)
		{
			manager.IsEnded = true;
			return;
		}

		Cast(manager);
	}

	void Cast(AiManager manager)
	{
		// On SKILL_USE_OK the skill and both animation events are watched until BehaviourEnd
		// removes them; any other result ends the state.
		if (manager.m_actor.UseSkill(manager.CurrentSkillId, manager.CurrentSkillTarget) == SkillManager.UseSkillResult.SKILL_USE_OK)
		{
			manager.CastStarted = true;

			// 等待施法结束事件
			manager.m_actor.m_eventManager.SkillOver += manager.UseSkillOver;
			manager.m_actor.m_eventManager.SkillStop += manager.UseSkillOver;
			manager.m_actor.m_eventManager.AnimationPlayNextEvent += manager.UseSkillAnimationOver;
			manager.m_actor.m_eventManager.AnimationOverEvent += manager.UseSkillAnimationOver;
		}
		else
		{
			manager.IsEnded = true;
		}
	}

	public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
	{
		// 延时到期
		if (manager.LastTime > 0)
		{
			manager.LastTime -= UnityEngine.Time.deltaTime;

			if (manager.LastTime <= 0)
			{
				manager.LastTime = 0;

				// 是否需要继续尝试施法, 而不是跳转下一状态
				if (m_tryCastingWhenTimeOver)
				{
					// 中断移动
					manager.m_actor.m_movementManager.Interrupt();
					// Clearing the flags keeps a late move or rotate result from triggering
					// another check after this forced cast.
					manager.MoveStarted = false;
					manager.MoveEnded = false;
					manager.RotateStarted = false;
					manager.RotateEnded = false;
					manager.MoveCompleted = false;

					// 施放
					TryCast(manager);
				}
				else
				{
					manager.IsEnded = true;
				}
			}
		}

		// 目标丢失
		if (manager.CurrentSkillTarget == null)
		{
			// Checked every frame, so losing the target ends the state even mid-move or mid-cast.
			manager.IsEnded = true;
		}

		// 结束
		if (manager.IsEnded)
		{
			manager.IsEnded = false;
			return AiManager.StateExecutionResult.State_End;
		}

		// 行为处理
		DoAction(manager);

		// 旋转结束
		if (manager.RotateEnded)
		{
			// After a rotation the cast is tried at once, without rechecking the angle.
			manager.RotateEnded = false;
			TryCast(manager);
		}
		// 移动结束
		else if (manager.MoveEnded)
		{
			manager.MoveEnded = false;
			CheckDistanceAndAction(manager);
		}

		// 移动结束
		if (manager.MoveStarted && !manager.MoveEnded && manager.m_actor.m_movementManager.GetMovement() == MovementManager.Movement.None)
		{
			// Polling catches movement that stopped without an event; the ended flag is acted on
			// next frame.
			manager.MoveStarted = false;
			manager.MoveEnded = true;
		}
		// 旋转结束
		if (manager.RotateStarted && !manager.RotateEnded && manager.m_actor.m_movementManager.GetMovement() == MovementManager.Movement.None)
		{
			manager.RotateStarted = false;
			manager.RotateEnded = true;
		}
		// 施法结束
		if (manager.CastStarted && manager.m_actor.ActorState != Actor.Actor_State.SKILL)
		{
			manager.CastStarted = false;
			manager.IsEnded = true;
		}

		// 自动攻击
		if (manager.UseSkillEnemyEnterActor != null)
		{
			// The colliding actor is consumed once and cleared whether or not End switches to it.
			End(manager.UseSkillEnemyEnterActor, manager);
			manager.UseSkillEnemyEnterActor = null;
		}

		return AiManager.StateExecutionResult.State_Normal;
	}

	public override void BehaviourEnd(AiManager manager, AiState m_aiState)
	{
		manager.CurrentSkillId = Global.INVALID_SKILL_ID;
		manager.CurrentSkillTarget = null;

		// Removing a handler that was never added is a no-op for ordinary C# events, so this holds
		// even if Init ended early or Cast failed.
		manager.m_actor.m_eventManager.MovementCompleted -= manager.TriggerMoveCompleted;
		manager.m_actor.m_eventManager.MovementInterrupted -= manager.TriggerMoveCompleted;

		manager.m_actor.m_eventManager.SkillOver -= manager.UseSkillOver;
		manager.m_actor.m_eventManager.SkillStop -= manager.UseSkillOver;
		
		manager.m_actor.m_eventManager.AnimationPlayNextEvent -= manager.UseSkillAnimationOver;
		manager.m_actor.m_eventManager.AnimationOverEvent -= manager.UseSkillAnimationOver;

		manager.m_actor.EnemyEnterCollisionEvent -= manager.EnemyEnterCollisionEvent;
	}

	/// <summary>
	/// Switches target only during an approach move, before any cast or earlier switch, to a
	/// different actor on the target's layer for which HasVanishBuff with this actor is false; it
	/// then restores the timer, move budget and facing flag as BehaviourInit does and reruns the
	/// range check.
	/// </summary>
	void End(Actor actor, AiManager manager)
	{
		// 是否追击
		if(m_autoAttackCollision
			&& !manager.HasAutoAttack
			&& !manager.CastStarted
			&& manager.MoveStarted
			&& !manager.MoveCompleted
			&& actor
			&& !actor.HasVanishBuff(manager.m_actor)
			&& manager.CurrentSkillTarget 
			&& manager.CurrentSkillTarget.gameObject.layer == actor.gameObject.layer
			&& actor != manager.CurrentSkillTarget
			)
		{
			manager.HasAutoAttack = true;
			manager.DistanceCheckCounter = m_distanceCheckCount;
			manager.HasAdjustDirection = false;
			manager.LastTime = m_behaviourTime;
			manager.CurrentSkillTarget = actor;

			CheckDistanceAndAction(manager);
		}
	}

	/// <summary>
	/// Maps a completed movement event to MoveEnded or RotateEnded by LastMovement; other movement
	/// kinds only clear MoveCompleted.
	/// </summary>
	void DoAction(AiManager manager)
	{
		// 移动类事件
		if (manager.MoveCompleted)
		{
			manager.MoveCompleted = false;

			// 移动到技能的攻击范围
			if (manager.LastMovement == MovementManager.Movement.AdjustDistance)
			{
				manager.MoveStarted = false;
				manager.MoveEnded = true;
			}
			// 旋转到技能的攻击范围
			else if (manager.LastMovement == MovementManager.Movement.RotateTo)
			{
				manager.RotateStarted = false;
				manager.RotateEnded = true;
			}
		}
	}
}
