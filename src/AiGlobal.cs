/*
 * Turns the manager's events into target choices and interruptions on each update. In Global_1
 * mode, an entering actor or a nearby threat can interrupt, and a threat within watch range sets
 * CUR_TARGET and possibly CUR_FOCUS. In Global_2 mode, the first entering actor on another layer,
 * or a threat, becomes the target, and death events clear the threat list. Both modes drop targets
 * that leave and route skill commands. Each switch passes the same guard (the current state exists
 * and allows interruption, and a control state is recorded) and then calls StateInterrupted before
 * ChangeState to manager.m_currentControlState.
 */
using UnityEngine;

public class AiGlobal : AiBehaviour
{
    public enum Type
    {
        Global_1 = 0,
        Global_2 = 1,
    }

    /// <summary>
    /// Selects which set of event rules BehaviourUpdate applies.
    /// </summary>
    public Type m_type;

    public override void BehaviourInit(AiManager manager,
        AiState m_aiState)
    {
    }

    public override AiManager.StateExecutionResult 
        BehaviourUpdate(AiManager manager, AiState m_aiState)
    {
        switch (m_type)
        {
            case Type.Global_1:
                object value;
                // When nothing is targeted or focused, an ActorEnter event sends an interruptible
                // state back to the control state without setting a target. The rest of the
                // Global_1 handling is then skipped for that update.
                if (manager.HasEvent(AiManager.AIEvent.ActorEnter, out value) &&
                    manager.CUR_TARGET == null &&
                    manager.CUR_FOCUS == null && manager.m_currentState != null && 
                    manager.m_currentState.m_canBeInterrupted && manager.m_currentControlState != null)
                {
                    manager.m_currentState.StateInterrupted(manager);
                    manager.ChangeState(manager.m_currentControlState);
                }
                else
                {
                    if (manager.HasEvent(AiManager.AIEvent.ThreatChange, out value))
                    {
                        Actor tempActor = (Actor)value;

                        Actor self = manager.m_actor;
                        Vector3 CURR_POS = self.Position;
                        // Comparing the squared distance with squared radii avoids a square root.
                        float distanceSeqr = (tempActor.Position - CURR_POS).sqrMagnitude;

                        bool interrupte = false;

                        // Inside WATCH_RADIUS the actor becomes both target and focus, but only
                        // when no focus exists yet, and HomePosition is recorded at that moment.
                        if (distanceSeqr <= self.WATCH_RADIUS * self.WATCH_RADIUS)
                        {
                            if (manager.CUR_FOCUS == null)
                            {
                                manager.CUR_TARGET = tempActor;
                                manager.CUR_FOCUS = tempActor;
                                manager.SwitchUnwatch(true);
                                manager.HomePosition = CURR_POS;
                                interrupte = true;
                            }
                        }
                        else if (distanceSeqr > self.WATCH_RADIUS * self.WATCH_RADIUS &&
                            distanceSeqr <= self.UNWATCH_RADIUS * self.UNWATCH_RADIUS)
                        {
                            // Between WATCH_RADIUS and UNWATCH_RADIUS the actor becomes only the
                            // target, and only when none is set. Beyond UNWATCH_RADIUS nothing
                            // changes.
                            if (manager.CUR_TARGET == null)
                            {
                                manager.CUR_TARGET = tempActor;
                                interrupte = true;
                            }

                        }
                        // After switching, break leaves the switch, so ActorLeave and CommandSkill
                        // are not looked at in that update.
                        if (interrupte && manager.m_currentState != null && 
                            manager.m_currentState.m_canBeInterrupted && 
                            manager.m_currentControlState != null)
                        {
                            manager.m_currentState.StateInterrupted(manager);
                            manager.ChangeState(manager.m_currentControlState);
                            break;
                        }
                    }
                    if (manager.HasEvent(AiManager.AIEvent.ActorLeave, out value))
                    {
                        // Target and focus are each dropped if they appear among the leaving
                        // actors; they are checked separately because they can be different
                        // actors.
                        Actor[] tempActors = (Actor[])value;

                        for (int i = 0; i < tempActors.Length; i++)
                        {
                            if (tempActors[i] == manager.CUR_TARGET)
                            {
                                manager.CUR_TARGET = null;
                            }
                            if (tempActors[i] == manager.CUR_FOCUS)
                            {
                                manager.CUR_FOCUS = null;
                            }
                        }
                    }

                    object value2 = -1;
                    // ClearEvent below runs only after the skill id is pushed and the state is
                    // switched, which happens only when the current state allows interruption.
                    if (manager.HasEvent(AiManager.AIEvent.CommandSkill, out value2, false))
                    {
                        if (manager.m_currentState != null &&
                            manager.m_currentState.m_canBeInterrupted && manager.m_currentControlState != null)
                        {
                            manager.PushCommandSkill((int)value2);

                            manager.m_currentState.StateInterrupted(manager);
                            manager.ChangeState(manager.m_currentControlState);

                            manager.ClearEvent(AiManager.AIEvent.CommandSkill);
                        }
                    }
                }

                break;

            case Type.Global_2:
                if (manager.HasEvent(AiManager.AIEvent.ActorEnter, out value))
                {
                    // In this mode ActorEnter carries an array of actors, whereas Global_1 does
                    // not read its value.
                    Actor[] tempActors = (Actor[])value;

                    if (tempActors.Length > 0)
                    {
                        foreach (Actor actor in tempActors)
                        {
                            // Layer serves as the side check: the first actor on a different layer
                            // becomes the target and the loop stops, and actors on the actor's own
                            // layer are never picked.
                            if (manager.CUR_TARGET == null &&
                                actor.gameObject.layer != manager.m_actor.gameObject.layer)
                            {
                                manager.CUR_TARGET = actor;

                                if (manager.m_currentState != null &&
                                    manager.m_currentState.m_canBeInterrupted && manager.m_currentControlState != null)
                                {
                                    manager.m_currentState.StateInterrupted(manager);
                                    manager.ChangeState(manager.m_currentControlState);
                                }

                                break;
                            }
                        }
                    }
                }

                // This is checked after ActorEnter, so if a target was picked there, it does
                // nothing in the same update.
                if (manager.HasEvent(AiManager.AIEvent.ThreatChange, out value))
                {
                    if (manager.CUR_TARGET == null)
                    {
                        manager.CUR_TARGET = (Actor)value;

                        if (manager.m_currentState != null &&
                            manager.m_currentState.m_canBeInterrupted && manager.m_currentControlState != null)
                        {
                            manager.m_currentState.StateInterrupted(manager);
                            manager.ChangeState(manager.m_currentControlState);
                        }
                    }
                }

                if (manager.HasEvent(AiManager.AIEvent.ActorLeave, out value))
                {
                    Actor[] tempActors = (Actor[])value;

                    for (int i = 0; i < tempActors.Length; i++)
                    {
                        if (tempActors[i] == manager.CUR_TARGET)
                        {
                            manager.CUR_TARGET = null;
                        }
                        if (tempActors[i] == manager.CUR_FOCUS)
                        {
                            manager.CUR_FOCUS = null;
                        }
                    }
                }

                if (manager.HasEvent(AiManager.AIEvent.TargetDie, out value))
                {
                    Actor target = (Actor)value;

                    // A target counts as gone when it is null, flagged ReadyToDie or inactive in
                    // the hierarchy, and only then is the threat list cleared.
                    if (target == null || target.ReadyToDie || !target.gameObject.activeInHierarchy)
                    {
                        manager.ClearThreatList();
                    }
                }

                if (manager.HasEvent(AiManager.AIEvent.FocusDie, out value))
                {
                    Actor focus = (Actor)value;

                    if (focus == null || focus.ReadyToDie || !focus.gameObject.activeInHierarchy)
                    {
                        manager.ClearThreatList();
                    }
                }

                object skill = -1;
                if (manager.HasEvent(AiManager.AIEvent.CommandSkill, out skill, false))
                {
                    if (manager.m_currentState != null &&
                        manager.m_currentState.m_canBeInterrupted && manager.m_currentControlState != null)
                    {
                        manager.PushCommandSkill((int)skill);

                        manager.m_currentState.StateInterrupted(manager);
                        manager.ChangeState(manager.m_currentControlState);

                        manager.ClearEvent(AiManager.AIEvent.CommandSkill);
                    }
                }

                break;
        }

        // The result is left to the default in AiBehaviour, and this method never sets IsEnded.
        return base.BehaviourUpdate(manager, m_aiState);
    }
        

    public override void BehaviourEnd(AiManager manager, AiState m_aiState)
    {
    }
}
