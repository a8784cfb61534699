/*
 * Holds the actor idle for a random time, then ends. BehaviourInit draws the time into
 * manager.LastTime and passes the same value to StayIdle. The behaviour ends when the countdown
 * reaches zero or when the movement manager reports the Idle movement finished, whichever comes
 * first. A skill command ends it early after the skill id is queued.
 */
using UnityEngine;

public class AiBattleMove5 : AiBehaviour
{
    public float m_stayDurationMin = 3;
    public float m_stayDurationMax = 5;

    public override void BehaviourInit(AiManager manager, AiState m_aiState)
    {
        // IsEnded is cleared up front so that a flag left on the shared manager cannot end this
        // behaviour on its first update.
        manager.IsEnded = false;

        manager.LastTime = Random.Range(m_stayDurationMin, m_stayDurationMax);

        manager.m_actor.m_movementManager.StayIdle(manager.LastTime);

        manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
        manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;
    }

    public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
    {
        DoAction(manager);

        if (manager.LastTime > 0)
        {
            manager.LastTime -= Time.deltaTime;

            if (manager.LastTime <= 0)
            {
                manager.IsEnded = true;
            }
        }

        object value = -1;
        if (manager.HasEvent(AiManager.AIEvent.CommandSkill, out value))
        {
            manager.PushCommandSkill((int)value);
            manager.IsEnded = true;
        }

        if (manager.IsEnded)
        {
            manager.IsEnded = false;
            return AiManager.StateExecutionResult.State_End;
        }

        return AiManager.StateExecutionResult.State_Normal;
    }

    public override void BehaviourEnd(AiManager manager, AiState m_aiState)
    {
        manager.m_actor.m_eventManager.MovementCompleted -= manager.TriggerMoveCompleted;
        manager.m_actor.m_eventManager.MovementInterrupted -= manager.TriggerMoveCompleted;
    }

    /// <summary>
    /// Only the end of an Idle movement ends the behaviour; every other movement kind is ignored.
    /// </summary>
    private void DoAction(AiManager manager)
    {
        if (manager.MoveCompleted)
        {
            manager.MoveCompleted = false;

            switch (manager.LastMovement)
            {
                case MovementManager.Movement.Idle:
                    manager.IsEnded = true;
                    break;
            }
        }
    }

}
