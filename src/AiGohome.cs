/*
 * Sends the actor back to manager.HomePosition after dropping its watch, threat, target and focus
 * data as configured. BehaviourInit turns watching off and issues MoveToPoint. DoAction ends the
 * behaviour when the movement manager reports that MoveToPoint has finished. BehaviourEnd turns
 * opponent watching back on and removes the handlers.
 */
using UnityEngine;

public class AiGohome : AiBehaviour 
{
    /// <summary>
    /// Each flag chooses one piece of combat data to clear on entry, and all of them default to
    /// true.
    /// </summary>
    public bool m_needClearWatchList = true;
    public bool m_needClearThreatList = true;
    public bool m_needClearTarget = true;
    public bool m_needClearFocus = true;

    public override void BehaviourInit(AiManager manager, AiState m_aiState)
    {
        manager.SwitchWatch(false);

        if (m_needClearWatchList)
        {
            manager.ClearWatchActors();
        }

        if (m_needClearThreatList)
        {
            manager.ClearThreatList();
        }

        if (m_needClearTarget)
        {
            manager.CUR_TARGET = null;
        }

        if (m_needClearFocus)
        {
            manager.CUR_FOCUS = null;
        }

        // Outside an active battle scene no move is issued, and IsEnded is not set here.
        if (BattleScene.Active)
        {
            if (manager.HomePosition != Global.InvalidPosition)
            {
                // The second argument is half the actor's WATCH_RADIUS.
                manager.m_actor.m_movementManager.MoveToPoint(manager.HomePosition,
                    manager.m_actor.WATCH_RADIUS * 0.5f);

                manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
                manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;
            }
            else
            {
                // With no valid home position there is nowhere to go, so the behaviour ends on its
                // first update.
                manager.IsEnded = true;
            }
        }
    }

    public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
    {
        DoAction(manager);

        if (manager.IsEnded)
        {
            manager.IsEnded = false;
            return AiManager.StateExecutionResult.State_End;
        }

        return AiManager.StateExecutionResult.State_Normal;
    }

    public override void BehaviourEnd(AiManager manager, AiState m_aiState)
    {
        manager.SetWatchOpponent(true);

        manager.m_actor.m_eventManager.MovementCompleted -= manager.TriggerMoveCompleted;
        manager.m_actor.m_eventManager.MovementInterrupted -= manager.TriggerMoveCompleted;
    }

    private void DoAction(AiManager manager)
    {
        if (manager.MoveCompleted)
        {
            manager.MoveCompleted = false;

            // Only a finished MoveToPoint movement ends the behaviour; other completions are
            // ignored.
            switch (manager.LastMovement)
            {
                case MovementManager.Movement.MoveToPoint:
                 
                    manager.IsEnded = true;

                    break;

            }
        }
    }
}
