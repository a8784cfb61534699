/*
 * Moves an actor around its current target for a random total time and picks a new movement each
 * time the movement manager reports that a move has finished. BehaviourInit draws that total time
 * into manager.LastTime, hooks the movement and skill events, and starts the first move.
 * BehaviourUpdate calls DoAction, which turns a finished move into a new CheckTarget decision that
 * ChangeState applies. The current choice is kept in manager.Bm3State. The behaviour ends when the
 * target is lost or dies, when a skill command arrives, or when LastTime runs out, and
 * BehaviourEnd removes the same three handlers that BehaviourInit adds.
 */
using UnityEngine;

public class AiBattleMove3 : AiBehaviour
{
    public enum State
    {
        Init = 0,
       
        MoveToFriend = 1,
        MoveAwayFromEnemy = 2,
        MoveToEnemy = 3,

        TurnRound = 4,

        MoveTowards = 5,
        MoveBackwards = 6,
        KeepDistance = 7,
        MoveLeft = 8,
        MoveRight = 9,
        LockTarget = 10,
    }

    /// <summary>
    /// These set the distance band as multiples of the actor's MAX_ATTACK_RADIUS in CheckTarget and
    /// KeepDistance. With a radius of 4, the defaults give a band of 4 to 12 units.
    /// </summary>
    public float m_minDis = 1;
    public float m_maxDis = 3;

    /// <summary>
    /// These are the seconds drawn once per entry into manager.LastTime, and the behaviour ends
    /// when that time runs out.
    /// </summary>
    public float m_minTotalDuration = 2;
    public float m_maxTotalDuration = 4;

    /// <summary>
    /// These are the seconds drawn for each single side step, backward move or lock.
    /// </summary>
    public float m_minActionDuration = 1;
    public float m_maxActionDuration = 2;

    /// <summary>
    /// Starts the movement that matches state and records the state in manager.Bm3State. If there
    /// is no target, it ends the behaviour without starting anything and without changing Bm3State.
    /// A state with no case, such as Init, is still recorded.
    /// </summary>
    private void ChangeState(State state, AiManager manager)
    {  
        if (manager.CUR_TARGET == null)
        {
            manager.IsEnded = true;
            return;
        }

        switch (state)
        {
            case State.TurnRound:
                manager.m_actor.m_movementManager.Rotate(Random.Range(30f, 90f));
                break;
            case State.KeepDistance:
                manager.m_actor.m_movementManager.KeepDistance(manager.CUR_TARGET.gameObject,
                    manager.m_actor.MAX_ATTACK_RADIUS * m_minDis,
                    manager.m_actor.MAX_ATTACK_RADIUS * m_maxDis,
                    float.PositiveInfinity,
                    Random.Range(m_minActionDuration, m_maxActionDuration));
                break;

            case State.MoveBackwards:
                manager.m_actor.m_movementManager.MoveBackward(manager.CUR_TARGET,
                    Random.Range(m_minActionDuration, m_maxActionDuration));
                break;
            case State.MoveTowards:
                // The third argument is drawn between MIN_ATTACK_RADIUS + m_minDis and
                // MAX_ATTACK_RADIUS + m_maxDis, so the settings are added here rather than
                // multiplied as in CheckTarget. Radii of 2 and 4 with the defaults give 3 to 7.
                manager.m_actor.m_movementManager.MoveToObject(manager.CUR_TARGET.gameObject,
                    float.PositiveInfinity,
                    Random.Range(manager.m_actor.MIN_ATTACK_RADIUS + m_minDis, manager.m_actor.MAX_ATTACK_RADIUS + m_maxDis));
                break;
            case State.MoveLeft:
                manager.m_actor.m_movementManager.MoveLeftSide(Random.Range(m_minActionDuration, m_maxActionDuration));
                break;
            case State.MoveRight:
                manager.m_actor.m_movementManager.MoveRightSide(Random.Range(m_minActionDuration, m_maxActionDuration));
                break;

            case State.LockTarget:
                manager.m_actor.m_movementManager.LockTarget(manager.CUR_TARGET.gameObject,
                    float.PositiveInfinity, Random.Range(m_minActionDuration, m_maxActionDuration));
                break;
        }       

        manager.Bm3State = state;
    }

    /// <summary>
    /// Picks the next state from the distance to the target. It returns Init when there is no
    /// target.
    /// </summary>
    public State CheckTarget(AiManager manager)
    {
        if (manager.CUR_TARGET == null)
        {
            return State.Init;
        }

        Vector3 CURR_POS = manager.m_actor.Position;
        Vector3 targetPos = manager.GetCurTargetPostion();
        float minDist = manager.m_actor.MAX_ATTACK_RADIUS * m_minDis;
        float maxDist = manager.m_actor.MAX_ATTACK_RADIUS * m_maxDis;
        // Comparing squared lengths avoids a square root, so the band limits are squared to match;
        // a 4 to 12 band is tested as 16 and 144.
        float distSquared = (targetPos - CURR_POS).sqrMagnitude;

        // A target on the same layer gets a fixed rule: back off when closer than minDist,
        // approach when beyond maxDist, and otherwise lock on.
        if (manager.CUR_TARGET.gameObject.layer == manager.m_actor.gameObject.layer)
        {
            if (distSquared < minDist * minDist)
            {
                return State.MoveBackwards;
            }
            else if (distSquared > maxDist * maxDist)
            {
                return State.MoveTowards;
            }
            else
            {
                return State.LockTarget;
            }
        }
        else
        {
            // A target on a different layer gets a random choice in every case. Integer
            // Random.Range excludes its upper bound, so (0, 2) yields 0 or 1 with even odds.
            if (distSquared < minDist * minDist)
            {
                int moveTarget = Random.Range(0, 2);
                if (moveTarget == 0)
                {
                    return State.MoveBackwards;
                }
                else if (moveTarget == 1)
                {
                    return State.LockTarget;
                }
            }
            else if(distSquared > maxDist * maxDist)
            {
                int moveTarget = Random.Range(0, 2);
                if (moveTarget == 0)
                {
                    return State.MoveTowards;
                }
                else if (moveTarget == 1)
                {
                    return State.LockTarget;
                }
            }
            else
            {
                // Inside the band, strafing left, strafing right and locking on each get one
                // chance in three.
                int moveTarget = Random.Range(0, 3);
                if (moveTarget == 0)
                {
                    return State.MoveLeft;
                }
                else if (moveTarget == 1)
                {
                    return State.MoveRight;
                }
                else if (moveTarget == 2)
                {
                    return State.LockTarget;
                }
            }
           
        }

        return State.Init;
    }

    public override void BehaviourInit(AiManager manager, AiState m_aiState)
    {
        if (manager.CUR_TARGET != null)
        {
            manager.LastTime = Random.Range(m_minTotalDuration, m_maxTotalDuration);

            // Both a completed move and an interrupted move are routed to the same manager
            // handler, so this behaviour does not tell them apart.
            manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
            manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;

            manager.m_actor.m_SkillManager.SkillReady += manager.SkillReady;

            // An Init result ends the behaviour on its first update instead of leaving it waiting.
            State tempState = CheckTarget(manager);
            if (tempState != State.Init)
            {
                ChangeState(tempState, manager);
            }
            else
            {
                manager.IsEnded = true;
            }
        }
        else
        {
            manager.IsEnded = true;
        }
    }

    public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
    {
        // DoAction runs before the end checks so that a finished move is re-planned in the same
        // frame. If DoAction sets IsEnded, the end is still reported in this frame.
        DoAction(manager);
        object value;
        if (manager.HasEvent(AiManager.AIEvent.TargetDie, out value))
        {
            manager.IsEnded = true;
        }

        object value2 = -1;
        if (manager.HasEvent(AiManager.AIEvent.CommandSkill, out value2))
        {
            // The skill id is queued on the manager before this behaviour ends.
            manager.PushCommandSkill((int)value2);
            manager.IsEnded = true;
        }

        // LastTime is tested before it is reduced, so the end is flagged on the update after it
        // reaches zero or below.
        if (manager.LastTime > 0)
        {
            manager.LastTime -= Time.deltaTime;
        }
        else
        {
            manager.IsEnded = true;
        }

        // IsEnded lives on the manager, which the other behaviours also read, so it is reset
        // before State_End is returned.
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

		manager.m_actor.m_SkillManager.SkillReady -= manager.SkillReady;

    }

    /// <summary>
    /// Reacts once per completion: MoveCompleted is cleared first, then any of the listed movement
    /// kinds triggers a new CheckTarget decision, and all other kinds are ignored. A missing target
    /// sets IsEnded, and ChangeState also ends the behaviour in that case.
    /// </summary>
    private void DoAction(AiManager manager)
    {
        if (manager.MoveCompleted)
        {
            manager.MoveCompleted = false;

            if (manager.CUR_TARGET == null)
            {
                manager.IsEnded = true;
            }

            switch (manager.LastMovement)
            {
                case MovementManager.Movement.MoveLeftSide:
                case MovementManager.Movement.MoveRightSide:
                case MovementManager.Movement.Rotate:
                case MovementManager.Movement.KeepDistance:
                case MovementManager.Movement.LockTarget:
                case MovementManager.Movement.MoveBackward:
                case MovementManager.Movement.MoveToObject:
                    State tempState = CheckTarget(manager);
                    if (manager.Bm3State != State.Init)
                    {
                        ChangeState(tempState, manager);
                    }
                    else
                    {
                        manager.IsEnded = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
