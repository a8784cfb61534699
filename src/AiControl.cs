/*
 * Works as a pass-through state that normally ends on its first update, but makes the actor stand
 * idle when it is re-entered too often in quick succession. Each entry records itself as
 * manager.m_currentControlState, which is the state AiGlobal switches to on interrupts, and stamps
 * manager.ControlEnterTime. An entry less than m_minimumTime after the previous one raises
 * ControlEnterCount, and a slower entry resets it. When the count reaches m_enterCount, the actor
 * idles for m_standTime, and BehaviourUpdate keeps returning State_Normal until that time is used
 * up.
 */
using UnityEngine;

public class AiControl : AiBehaviour
{
    public float m_minimumTime = 1;
    public int m_enterCount = 5;
    public float m_standTime = 2;

    public override void BehaviourInit(AiManager manager, 
        AiState m_aiState)
    {
        manager.ControlIsStanding = false;
        manager.m_currentControlState = m_aiState;

        // A ControlEnterTime of zero is treated as having no earlier entry to compare against.
        if (manager.ControlEnterTime > 0)
        {
            if (Time.time - manager.ControlEnterTime < m_minimumTime)
            {
                manager.ControlEnterCount++;

                // With the defaults, five quick re-entries in a row after a reset trigger the
                // stand, and the count starts over.
                if (manager.ControlEnterCount >= m_enterCount)
                {
                    manager.ControlEnterCount = 0;

                    manager.LastTime = m_standTime;
                    manager.m_actor.m_movementManager.StayIdle(m_standTime);
                    manager.m_actor.m_eventManager.MovementCompleted += manager.StandOver;
                    manager.m_actor.m_eventManager.MovementInterrupted += manager.StandOver;

                    manager.ControlIsStanding = true;
                }
            }
            else
            {
                manager.ControlEnterCount = 0;
            }
        }

        manager.ControlEnterTime = Time.time;
    }

    public override AiManager.StateExecutionResult 
        BehaviourUpdate(AiManager manager, AiState m_aiState)
    {
        if (manager.LastTime > 0)
        {
            manager.LastTime -= Time.deltaTime;
            if (manager.LastTime <= 0)
            {
                // LastTime is clamped to zero so that later updates skip the countdown.
                manager.LastTime = 0;
                manager.IsEnded = true;
            }
        }

        if (manager.ControlIsStanding)
        {
            if (manager.IsEnded)
            {
                manager.IsEnded = false;
                return AiManager.StateExecutionResult.State_End;
            }

            return AiManager.StateExecutionResult.State_Normal;
        }
        else
        {
            // When the actor is not standing, the state ends at once.
            return AiManager.StateExecutionResult.State_End;
        }
    }

    public override void BehaviourEnd(AiManager manager, AiState m_aiState)
    {
        manager.m_actor.m_eventManager.MovementCompleted -= manager.StandOver;
        manager.m_actor.m_eventManager.MovementInterrupted -= manager.StandOver;
    }
}
