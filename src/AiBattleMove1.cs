/*
 * Keeps a unit moving around its current target during combat. BehaviourInit picks a first
 * movement from the target's distance and sets a time budget, then subscribes the manager's
 * handlers to the movement-completed, movement-interrupted and skill-ready events. BehaviourEnd
 * removes those same handlers, so the two must stay paired. Each BehaviourUpdate lets DoAction
 * re-evaluate the distance after a finished movement and start the next one. The behaviour ends on
 * timeout, target death, a command-skill event or a lost target, and all running state lives on
 * the AiManager rather than on this component.
 */
using UnityEngine;

public class AiBattleMove1: AiBehaviour {
	public enum State{
		Init,
		Back,
		Forward,
		MoveLeft,
		MoveRight,
		LockTarget,
		Approach,

	}

	/// <summary>
	/// These offsets are added to the actor's MIN_ATTACK_RADIUS and MAX_ATTACK_RADIUS to form the
	/// inner and outer edges of the band where the unit sidesteps or holds its lock.
	/// </summary>
	public float m_minDist = 1f;
	public float m_maxDist = 3f;

	public float m_minTotalDuration = 2f;
	public float m_maxTotalDuration = 4f;

	public float m_minActionDuration = 1f;
	public float m_maxActionDuration = 2f;

	/// <summary>
	/// The approach distance is added to MAX_ATTACK_RADIUS to mark the edge between Forward and
	/// Approach; the approach duration replaces the random total budget when the first move is
	/// Approach.
	/// </summary>
	public float m_approachDist = 5f;
	public float m_approachDuration = 5f;

	void ChangeState (State state, AiManager manager) {
		if(manager.CUR_TARGET == null){
			manager.IsEnded = true;
		}
		else{
			switch (state)
			{
				case State.Approach:
					// The unit stops at a random distance between the inner and outer band edges
					// that CheckTarget uses.
					manager.m_actor.m_movementManager.MoveToObject(manager.CUR_TARGET.gameObject, 0.5f, Random.Range( manager.m_actor.MIN_ATTACK_RADIUS + m_minDist, manager.m_actor.MAX_ATTACK_RADIUS + m_maxDist ));
					break;
				case State.Forward:
					manager.m_actor.m_movementManager.MoveToObject(manager.CUR_TARGET.gameObject, 0.5f, Random.Range( manager.m_actor.MIN_ATTACK_RADIUS + m_minDist, manager.m_actor.MAX_ATTACK_RADIUS + m_maxDist ));
					break;
				case State.Back:
					manager.m_actor.m_movementManager.MoveBackward( manager.CUR_TARGET, Random.Range( m_minActionDuration, m_maxActionDuration ));
					break;
				case State.MoveLeft:
					manager.m_actor.m_movementManager.MoveLeftSide( manager.CUR_TARGET, Random.Range( m_minActionDuration, m_maxActionDuration ));
					break;
				case State.MoveRight:
					manager.m_actor.m_movementManager.MoveRightSide( manager.CUR_TARGET, Random.Range( m_minActionDuration, m_maxActionDuration ));
					break;
				case State.LockTarget:
					manager.m_actor.m_movementManager.LockTarget(manager.CUR_TARGET.gameObject, 1.0f, Random.Range( m_minActionDuration, m_maxActionDuration ));
					break;
			}
		}
		// The state is recorded even when there is no target, so DoAction can tell whether the
		// last movement was an Approach.
		manager.Bm1State = state;
	}

	public State CheckTarget(AiManager manager){
		if(manager.CUR_TARGET == null){
			manager.IsEnded = true;
			return State.Init;
		}
		else{
			// With attack radii 1 and 2 and the default settings, close is 2, far is 5 and watch
			// is 7. A target 1.5 away gives Back, 4 gives a random sidestep or lock, 6 gives
			// Forward and 8 gives Approach. Squared lengths are compared, so no square root is
			// taken.
			float close = manager.m_actor.MIN_ATTACK_RADIUS + m_minDist;
			float far = manager.m_actor.MAX_ATTACK_RADIUS + m_maxDist;
			float watch = manager.m_actor.MAX_ATTACK_RADIUS + m_approachDist;
			Vector3 self = manager.m_actor.Position;
			Vector3 target = manager.GetCurTargetPostion();
			float sqrMag = (target - self).sqrMagnitude;
			if(sqrMag < close*close ){
				return State.Back;
			}
			else if(sqrMag <= far*far){
				// Integer Random.Range excludes its upper bound, so 0, 1 and 2 each pick one of
				// the three actions with equal chance.
				int k = Random.Range(0, 3);
				if(k == 0){
					return State.MoveLeft;
				}
				else if(k == 1){
					return State.MoveRight;
				}
				else{
					return State.LockTarget;
				}

			}
			else if(sqrMag < watch*watch){
				return State.Forward;
			}
			else{
				return State.Approach;
			}
		}
	}

	public override void BehaviourInit(AiManager manager, AiState m_aiState)
	{
		if(manager.CUR_TARGET != null){
			State newState = CheckTarget(manager);

			if(newState != State.Init){
				if(newState == State.Approach)
					manager.LastTime = m_approachDuration;
				else
					manager.LastTime = Random.Range( m_minTotalDuration, m_maxTotalDuration );
				
				ChangeState(newState ,manager);
			}

			manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
			manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;
			manager.m_actor.m_SkillManager.SkillReady += manager.SkillReady;
		}
		else {
			manager.IsEnded = true;
		}
	}

	public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState){
		DoAction(manager);

		object targetDie;
		if (manager.HasEvent (AiManager.AIEvent.TargetDie, out targetDie)) {
			manager.IsEnded = true;
		}

		object CommandSkillEvent = -1;
		if (manager.HasEvent (AiManager.AIEvent.CommandSkill, out CommandSkillEvent)) {
			manager.PushCommandSkill ((int)CommandSkillEvent);
			manager.IsEnded = true;
		}

		// Once the budget is spent it is clamped to zero and the behaviour ends on this frame.
		if(manager.LastTime > 0.0f){
			manager.LastTime -= Time.deltaTime;
		}
		else{
			manager.LastTime = 0.0f;
			manager.IsEnded = true;
		}

		/*******************退出******************/
		if(manager.IsEnded){
			// The flag is cleared before returning so it does not carry over into the manager's
			// next behaviour run.
			manager.IsEnded = false;
			return AiManager.StateExecutionResult.State_End;
		}

		return AiManager.StateExecutionResult.State_Normal;
	}
	
	public override void BehaviourEnd(AiManager manager, AiState m_aiState){
		manager.m_actor.m_eventManager.MovementCompleted -= manager.TriggerMoveCompleted;
		manager.m_actor.m_eventManager.MovementInterrupted -= manager.TriggerMoveCompleted;
		manager.m_actor.m_SkillManager.SkillReady -= manager.SkillReady;
	}

	void DoAction(AiManager manager){
		if(manager.MoveCompleted){
			manager.MoveCompleted = false;

			// Without a target the flow continues, but CheckTarget then returns Init and no new
			// movement is issued.
			if(manager.CUR_TARGET == null){
				manager.IsEnded = true;
			}

			// Finishing an Approach ends the behaviour instead of re-evaluating the distance.
			if(manager.Bm1State == State.Approach){
				manager.IsEnded = true;
				return;
			}

			State newState = CheckTarget(manager);
			if(newState != State.Init){
				ChangeState(newState, manager);
			}
		}
	}
}
