/*
 * Makes a unit circle its current target for a random length of time. BehaviourInit sets the time
 * budget, starts a MoveRound and subscribes the manager's movement and skill handlers, which
 * BehaviourEnd removes again. Whenever a movement completes or is interrupted and the last
 * movement was MoveRound, DoAction starts a new circle with a newly chosen direction. The
 * behaviour ends on timeout, target death, a command-skill event or a lost target.
 */
using UnityEngine;

public class AiBattleMove2: AiBehaviour {
	//===========状态=============
	public enum State{
		Init,
		MoveRound,
	}	

	public float m_minTotalDuration = 4f;
	public float m_maxTotalDuration = 6f;


	//===========配置=============

	public float m_moveRoundPeriod = 3f;
	public float m_speedMoveRound = 0.8f;

	/// <summary>
	/// These scales are applied to the actor's WATCH_RADIUS and UNWATCH_RADIUS to get the minimum
	/// and maximum circling distance; with radii 6 and 10 and the defaults, this gives 3 and 5.
	/// </summary>
	public float m_minDisScale = 0.5f;
	public float m_maxDisScale = 0.5f;

	void ChangeState (State state, AiManager manager) {
		switch (state)
		{
			case State.MoveRound:
				float minDis = manager.m_actor.WATCH_RADIUS * m_minDisScale;
				float maxDis = manager.m_actor.UNWATCH_RADIUS * m_maxDisScale;

				// Random.Range(0, 2) yields 0 or 1, so each value of the direction flag is equally
				// likely.
				int b = Random.Range(0, 2);
				if(b == 0){
					manager.m_actor.m_movementManager.MoveRound(manager.CUR_TARGET.gameObject, true, minDis, maxDis, 1f, m_moveRoundPeriod, true, m_speedMoveRound);				
				}
				else{
					manager.m_actor.m_movementManager.MoveRound(manager.CUR_TARGET.gameObject, false, minDis, maxDis, 1f, m_moveRoundPeriod, true, m_speedMoveRound);	
				}
				break;
		}
		manager.Bm2State = state;
	}


	public override void BehaviourInit(AiManager manager, AiState m_aiState)
	{
		if(manager.CUR_TARGET != null){	
			manager.LastTime = Random.Range( m_minTotalDuration, m_maxTotalDuration );
			ChangeState(State.MoveRound ,manager);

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


		// LastTime is not clamped here, so it may end slightly below zero; the next frame's check
		// still ends the behaviour.
		if(manager.LastTime > 0.0f){
			manager.LastTime -= Time.deltaTime;
		}
		else{
			manager.IsEnded = true;
		}

		/*******************退出******************/
		if(manager.IsEnded){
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

			// The behaviour is flagged to end, and MoveRound below is skipped since it needs CUR_TARGET.
			if(manager.CUR_TARGET == null){
				manager.IsEnded = true;
				return;
			}

			// When any other kind of movement finishes, no new movement is started.
			switch (manager.LastMovement) {
			case MovementManager.Movement.MoveRound:
				ChangeState (State.MoveRound, manager);
				break;
			}
		}
	}
}
