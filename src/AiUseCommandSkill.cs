/*
 * Runs one AI state that asks the AiManager for a command skill, moves into the skill's distance
 * range and turns within its angle when its AI table row asks, then casts on the current skill
 * target. All progress is kept as flags on the shared AiManager, so BehaviourInit must run first,
 * BehaviourUpdate each frame after it, and BehaviourEnd last to detach the handlers added to the
 * actor's events. Finished moves and rotations reach those flags through DoAction, which reads
 * MoveCompleted and LastMovement, and through polling the movement manager. The state ends when
 * the cast finishes or fails, no skill or target exists, the target stays out of range, or the
 * timer runs out.
 */
using VelbeRio.Table;

public class AiUseCommandSkill : AiBehaviour
{
	/// <summary>
	/// When the timer expires, true stops any movement and casts at once; false ends the state.
	/// </summary>
	public bool m_tryCastingWhenTimeOver = false;
	/// <summary>
	/// False skips the distance check, so the actor only turns toward the target before casting.
	/// </summary>
	public bool m_canMove = true;

	public float m_behaviourTime = 15.0f;
	/// <summary>
	/// Number of AdjustDistance moves allowed before the range check stops moving and either casts
	/// or gives up.
	/// </summary>
	public int m_distanceCheckCount = 1;

	public override void BehaviourInit(AiManager manager, AiState m_aiState)
	{
		manager.DistanceCheckCounter = m_distanceCheckCount;
		manager.HasAdjustDirection = false;
		manager.LastTime = m_behaviourTime;

		manager.CommandSkillId = manager.GetCommandSkill();
		// Without a command skill nothing is subscribed and the state ends on the first update.
		if (manager.CommandSkillId == Global.INVALID_SKILL_ID)
		{
			manager.IsEnded = true;
		}
		else
		{
			// An interrupted move goes to the same handler as a finished one, so either leads to a
			// fresh distance check.
			manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
			manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;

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
		Tab_AIData aiData = TableManager.GetAIDataByID(TableManager.GetSkillByID(manager.CommandSkillId).AIData);

		if (aiData != null)
		{
			if (manager.CurrentSkillTarget != null)
			{
				// A TacticalType of 5 skips both the distance and the angle checks.
				if (aiData.TacticalType == 5)
				{
					Cast(manager);
					return;
				}

				// 与敌人的距离
				UnityEngine.Vector3 orgPosition = manager.m_actor.Position;
				UnityEngine.Vector3 curPosition = manager.GetCurrentSkillTargetPostion();

				// Squared lengths avoid a square root: with MinDistance 2 and MaxDistance 5, a
				// target 3 units away gives 9, inside 4 to 25, so the angle is checked next.
				float distance = (orgPosition - curPosition).sqrMagnitude;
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
					// With no moves left a target beyond MaxDistance ends the state, while one too
					// close falls to the else branch and is cast on.
					manager.IsEnded = true;
				}
				else
				{
					CheckDirectionAndCast(manager);
				}
			}
			else
			{
				Cast(manager);
			}
		}
		else
		{
			CheckDirectionAndCast(manager);
		}
	}

	void CheckDirectionAndCast(AiManager manager)
	{
		Tab_AIData aiData = TableManager.GetAIDataByID(TableManager.GetSkillByID(manager.CommandSkillId).AIData);

		if (aiData != null)
		{
			int angle = aiData.Angle;

			// -1 means no facing check; other negative values start nothing, leaving the state to
			// wait for its timer.
			if (angle == -1)
			{
				Cast(manager);
			}
			else if (angle >= 0)
			{
				// Angle is the full cone width: 90 lets the target sit up to 45 degrees off
				// forward.
				float halfAngle = angle / 2f;

				if (manager.CurrentSkillTarget != null)
				{
					// 与敌人的角度
					UnityEngine.Vector3 orgPosition = manager.m_actor.Position;
					UnityEngine.Vector3 curPosition = manager.GetCurrentSkillTargetPostion();

					float curAngle = UnityEngine.Vector3.Angle(curPosition - orgPosition, manager.m_actor.transform.forward);
					if (curAngle <= halfAngle)
					{
						Cast(manager);
					}
					else if (manager.HasAdjustDirection)
					{
						// The second miss snaps the facing with LookAt, so at most one RotateTo is
						// started per run of this state.
						manager.m_actor.transform.LookAt(manager.CurrentSkillTarget.transform);
						manager.m_actor.FixRotation();
						Cast(manager);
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
					Cast(manager);
				}
			}
		}
		else
		{
			Cast(manager);
		}
	}

	void Cast(AiManager manager)
	{
		if (manager.CurrentSkillTarget == null)
		{
			manager.IsEnded = true;
			return;
		}

		// Only a SKILL_USE_OK result waits for SkillOver or SkillStop; any other result ends the
		// state.
		if (manager.m_actor.UseCommandSkill(manager.CommandSkillId, manager.CurrentSkillTarget, true) == SkillManager.UseSkillResult.SKILL_USE_OK)
		{
			manager.CastStarted = true;

			// 等待施法结束事件
			manager.m_actor.m_eventManager.SkillOver += manager.CommandSkillOver;
			manager.m_actor.m_eventManager.SkillStop += manager.CommandSkillOver;
		}
		else
		{
			manager.IsEnded = true;
		}
	}

	/// <summary>
	/// Order per frame: timer, end check, DoAction, react to an ended rotate or move, poll for
	/// stopped movement, then detect a finished cast.
	/// </summary>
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
					// Clearing every movement flag keeps a late move or rotate result from
					// starting another check after this forced cast.
					manager.MoveStarted = false;
					manager.MoveEnded = false;
					manager.RotateStarted = false;
					manager.RotateEnded = false;
					manager.MoveCompleted = false;

					// 施放
					Cast(manager);
				}
				else
				{
					manager.IsEnded = true;
				}
			}
		}

		// 结束
		if (manager.IsEnded)
		{
			// Reset before returning, since BehaviourInit does not clear it and the next run would
			// otherwise end at once.
			manager.IsEnded = false;
			return AiManager.StateExecutionResult.State_End;
		}

		// 行为处理
		DoAction(manager);

		// 旋转结束
		if (manager.RotateEnded)
		{
			// Because of the else, a move that ended in the same frame stays flagged and is
			// handled next frame.
			manager.RotateEnded = false;
			CheckDirectionAndCast(manager);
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
			// Polling catches a move that stopped without raising an event; the ended flag is
			// acted on next frame.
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
			// Leaving the SKILL state marks the cast as finished and ends the state on the next
			// update.
			manager.CastStarted = false;
			manager.IsEnded = true;
		}

		// 中断关闭武器盒子
		if (manager.MoveStarted && !manager.MoveEnded)
		{
			manager.m_actor.CloseAllWeaponBox();
		}

		return AiManager.StateExecutionResult.State_Normal;
	}

	public override void BehaviourEnd(AiManager manager, AiState m_aiState)
	{
		// Removing a handler that was never added is a no-op for ordinary C# events, so this holds
		// after any exit path.
		manager.CommandSkillId = Global.INVALID_SKILL_ID;
		manager.CurrentSkillTarget = null;

		manager.m_actor.m_eventManager.SkillOver -= manager.CommandSkillOver;
		manager.m_actor.m_eventManager.SkillStop -= manager.CommandSkillOver;
		
		manager.m_actor.m_eventManager.MovementCompleted -= manager.TriggerMoveCompleted;
		manager.m_actor.m_eventManager.MovementInterrupted -= manager.TriggerMoveCompleted;
	}

	/// <summary>
	/// Turns a completed movement event into MoveEnded or RotateEnded by the kind of movement last
	/// run; any other kind only clears the flag.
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
