/*
 * Drives an actor toward the opposing side's base and repeatedly hits it with its normal attack,
 * through a small per-manager state machine (March, Face, Attack, Stay). BehaviourInit finds the
 * base by the actor's tag and enters March. BehaviourUpdate then advances the state each frame,
 * reading MoveCompleted, SkillOverId and related flags kept on the AiManager. ChangeState
 * subscribes the manager's handlers to movement or skill events, and the update branch that
 * consumes the flag unsubscribes them again. All progress lives on the AiManager, so this object
 * holds only tuning fields shared by every actor using it.
 */
using UnityEngine;
using VelbeRio.Table;

public class AiMarch : AiBehaviour
{
	public enum State
	{
		Init,
		March,
		Attack,
		Stay,
		Face
	};
	
	public float m_marchCriticalValue = 10.0f;
	/// <summary>
	/// Seconds to wait after a successful highest-priority skill cast before BehaviourUpdate tries
	/// another; with 2, a cast at time 10 blocks retries until time 12.
	/// </summary>
	public float m_highestPrioritySkillDetectInteval = 2f;
	
	/// <summary>
	/// Starts the action that belongs to the new state and subscribes the handlers whose flags that
	/// state's update branch waits for. Each entry adds one subscription, so each exit path removes
	/// them, either in BehaviourUpdate or in BehaviourEnd.
	/// </summary>
	private void ChangeState(State state, AiManager manager)
	{
		switch(state)
		{
		case State.March:
			{
				manager.m_actor.m_movementManager.MoveToObject(manager.Base.gameObject, 2f, manager.m_actor.MAX_ATTACK_RADIUS);	
				manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
				manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;	
			}
			break;
		case State.Attack:
			{
				manager.m_actor.m_eventManager.SkillOver += manager.MarchSkillOver;
				manager.m_actor.m_eventManager.SkillStop += manager.MarchSkillOver;
			}
			break;
		case State.Stay:
			{
				// Idle for the normal attack's cooldown plus half a second, e.g. a 1.5 s cooldown
				// gives 2 s, so the next attack attempt comes after the cooldown has run out.
				manager.StayTimer = manager.m_actor.m_SkillManager.GetSkillCdTime(manager.m_actor.NORMAL_ATTACK_ID) + 0.5f;
				
				manager.m_actor.m_movementManager.StayIdle(manager.StayTimer);
				
			}
			break;
		case State.Face:
			{
				// Face listens to the same movement events as March; DoAction tells the two apart
				// through LastMovement.
				manager.m_actor.m_movementManager.RotateTo(manager.Base.gameObject, 5f);
				manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
				manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;
			}
			break;
		}
		manager.MarchState = state;
	}
	
	/// <summary>
	/// When the auto-skill list is not empty, its first entry becomes the normal attack. Enemy
	/// actors march on the object tagged TAG_BASE and own actors on TAG_ENEMY_BASE. With no base
	/// found, MarchEnd makes the next update return State_End at once.
	/// </summary>
	public override void BehaviourInit(AiManager manager, AiState m_aiState)
	{
		if(manager.m_actor.m_AutoSkillIdList.Count > 0)
		{
			manager.m_actor.NORMAL_ATTACK_ID = manager.m_actor.m_AutoSkillIdList[0];
		}
		
		manager.ClearWatchActors();
		manager.ClearThreatList();
		
		if (BattleScene.Active)
		{
			if (manager.m_actor.tag == Global.TAG_ENEMY)
			{
				GameObject obj = GameObject.FindGameObjectWithTag(Global.TAG_BASE);
				if(obj) manager.Base = obj.GetComponent<Actor>();
			}
			//Enemy base is marked with Global.TAG_ENEMY_BASE
			else if (manager.m_actor.tag == Global.TAG_MYSELF)
			{
				GameObject obj = GameObject.FindGameObjectWithTag(Global.TAG_ENEMY_BASE);
				if(obj) manager.Base = obj.GetComponent<Actor>();
			}
			
			if(manager.Base != null)
			{
				ChangeState(State.March,manager);
			}
			else
			{
				manager.MarchEnd = true;
			}
		}
		
	}
	
	/// <summary>
	/// Each frame it may cast a highest-priority skill, ends the behaviour if the base is gone or
	/// dying, then advances the current march state.
	/// </summary>
	public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
	{
		if(manager.DetectTimer > 0f)
        {
		     manager.DetectTimer -= Time.deltaTime;
	    	 if(manager.DetectTimer <= 0f)
	         {
		 	    // Clamping to exactly zero is what lets the == 0f test below see that the wait is
		 	    // over.
		 	    manager.DetectTimer = 0f;
	     	 }
		}
        // A failed or unavailable cast leaves the timer at zero, so the attempt repeats on the
        // next frame; only a successful cast restarts the wait.
        if(manager.DetectTimer == 0f && 
            manager.CheckHasAvailableSkillViaStategy(SkillAiData.StategyType.HighestPriority) &&
            manager.m_actor.UseSkill(manager.ChooseFirstAvailableHighestPrioritySkill(), null) == SkillManager.UseSkillResult.SKILL_USE_OK)
        {
            manager.DetectTimer = m_highestPrioritySkillDetectInteval;
        }
		if(manager.Base == null || manager.Base.ReadyToDie)
		{
			manager.MarchEnd = true;
		}
		
		if(manager.MarchEnd)
		{
			// Reset so that a later run of this behaviour on the same manager does not end
			// immediately.
			manager.MarchEnd = false;
			return AiManager.StateExecutionResult.State_End;
		}
		
		manager.UpdateMarchTimer();
		
		switch(manager.MarchState)
		{
		case State.March:
			{
				DoAction(manager);
				
				if(manager.MoveEnded)
				{
					manager.MoveEnded = false;
					
					Actor m_actor = manager.m_actor;
					m_actor.m_eventManager.MovementCompleted -= manager.TriggerMoveCompleted;
					m_actor.m_eventManager.MovementInterrupted -= manager.TriggerMoveCompleted;

					// Squared distance against squared radius avoids a square root; inside reach
					// the actor turns to face the base, otherwise the move is issued again.
					if((manager.m_actor.Position - manager.Base.Position).sqrMagnitude <= manager.m_actor.MAX_ATTACK_RADIUS * manager.m_actor.MAX_ATTACK_RADIUS)
					{
						ChangeState(State.Face,manager);
					}
					else
					{
						ChangeState(State.March, manager);
					}
					
					
				}
			}
			break;
		case State.Attack:
			{
				// Only the end of the normal attack leaves Attack; other skills finishing, such as
				// the priority cast above, leave SkillOverId unmatched and the state unchanged.
				if (manager.SkillOverId == manager.m_actor.NORMAL_ATTACK_ID)
				{
					manager.SkillOverId = Global.INVALID_SKILL_ID;
					
					manager.m_actor.m_eventManager.SkillOver -= manager.MarchSkillOver;
					manager.m_actor.m_eventManager.SkillStop -= manager.MarchSkillOver;
					
					if((manager.m_actor.Position - manager.Base.Position).sqrMagnitude <= manager.m_actor.MAX_ATTACK_RADIUS * manager.m_actor.MAX_ATTACK_RADIUS)
					{
						ChangeState(State.Stay,manager);
					}
					else
					{
						ChangeState(State.March, manager);
					}
				}
			}
			break;
		case State.Stay:
			{
				manager.StayTimer -= Time.deltaTime;
				if(manager.StayTimer <= 0)
				{
					manager.StayTimer = 0.0f;
					
					if((manager.m_actor.Position - manager.Base.Position).sqrMagnitude <= manager.m_actor.MAX_ATTACK_RADIUS * manager.m_actor.MAX_ATTACK_RADIUS)
					{
						ChangeState(State.Face,manager);
					}
					else
					{
						ChangeState(State.March, manager);
					}
				}
			}
			break;
		case State.Face:
			{
				DoAction(manager);
				
				if(manager.RotateEnded)
				{
					manager.RotateEnded = false;
					
					Actor m_actor = manager.m_actor;
					m_actor.m_eventManager.MovementCompleted -= manager.TriggerMoveCompleted;
					m_actor.m_eventManager.MovementInterrupted -= manager.TriggerMoveCompleted;
					
					// If the attack cannot start, Stay waits out the cooldown and then rechecks
					// the distance.
					if(manager.m_actor.UseSkill(manager.m_actor.NORMAL_ATTACK_ID, manager.Base) == SkillManager.UseSkillResult.SKILL_USE_OK)
					{
						ChangeState(State.Attack,manager);
					}
					else
					{
						ChangeState(State.Stay,manager);
					}
				}
			}
			break;
		}
		
		return AiManager.StateExecutionResult.State_Normal;
	}
	
	/// <summary>
	/// Removes all four subscriptions whatever the current state, so ending mid-march or mid-attack
	/// leaves no handler attached.
	/// </summary>
	public override void BehaviourEnd(AiManager manager, AiState m_aiState)
	{
		manager.m_actor.m_eventManager.MovementCompleted -= manager.TriggerMoveCompleted;
		manager.m_actor.m_eventManager.MovementInterrupted -= manager.TriggerMoveCompleted;
		manager.m_actor.m_eventManager.SkillOver -= manager.MarchSkillOver;
		manager.m_actor.m_eventManager.SkillStop -= manager.MarchSkillOver;
		manager.FinishFirstMarch();
	}
	
	/// <summary>
	/// Turns the generic MoveCompleted flag into MoveEnded or RotateEnded according to
	/// LastMovement; any other movement kind consumes the flag and sets neither.
	/// </summary>
	private void DoAction(AiManager manager)
	{
		if(manager.MoveCompleted)
		{
			manager.MoveCompleted = false;
			if(manager.LastMovement == MovementManager.Movement.MoveToBase ||
				manager.LastMovement == MovementManager.Movement.MoveToObject
			)
			{
			manager.MoveEnded = true;	
			}
			if(manager.LastMovement == MovementManager.Movement.RotateTo)
			{
				manager.RotateEnded = true;
			}
		}
	}
}
