/*
 * Keeps an actor busy near its target, mixing evasive moves, side steps, idling and locking on,
 * while staying near the spot where it started. BehaviourInit stores that spot in
 * manager.HomePosition, draws a total time into manager.LastTime, clears manager.ActionLastTime
 * and picks a first action. Each action gets its own random duration in ActionLastTime.
 * BehaviourUpdate counts that duration down and picks again through CheckTarget and ChangeState
 * when it expires, and DoAction picks again when a directional move or a lock reports completion.
 * The current action is kept in manager.Bm4State.
 */
using UnityEngine;

public class AiBattleMove4: AiBehaviour
{
    public enum State
    {
        Init = 0,

        Avoid = 1,
        Stay = 2,

        LockTarget = 3,

        MoveLeft = 4,
        MoveRight = 5,
    }

    /// <summary>
    /// A target within this many units triggers Avoid without any random roll.
    /// </summary>
    public float m_checkDistance = 10;

    /// <summary>
    /// This is the leash radius around HomePosition: inside it Avoid backs away at a slant, and
    /// outside it Avoid steers the actor back toward home.
    /// </summary>
    public float m_movingDistance = 15;

    /// <summary>
    /// These are percent weights for the roll in CheckTarget, and whatever remains of 100 after
    /// lock and side steps goes to Stay. With the defaults the split is 30 lock, 20 left, 20 right
    /// and 30 stay.
    /// </summary>
    public float m_ratioMoveSideways = 40;
    public float m_ratioLockTarget = 30;

    public float m_actionDurationMin = 1;
    public float m_actionDurationMax = 2;

    public float m_totalDurationMin = 3;
    public float m_totalDurationMax = 5;


    /// <summary>
    /// Starts the movement for state and records the state in Bm4State only if the movement starts.
    /// If MoveAlongDirection returns false, or state has no case (such as Init), it falls back to
    /// LockTarget. LockTarget always reports success, so the recursion goes only one level deep.
    /// </summary>
    private void ChangeState(State state, AiManager manager)
    {
        if (manager.CUR_TARGET == null)
        {
            manager.IsEnded = true;
            return;
        }

        bool actionSuccessed = false;
        switch (state)
        {
            case State.Avoid:
                manager.ActionLastTime = Random.Range(m_actionDurationMin, m_actionDurationMax);

                Vector3 ActorPos = manager.m_actor.Position;
                Vector3 TargetPos = manager.GetCurTargetPostion();

                // Within the leash the actor moves away from the target, turned 45 degrees left or
                // right at random about the vertical axis, so it retreats at a slant rather than
                // straight back.
                if ((manager.HomePosition - ActorPos).sqrMagnitude < m_movingDistance * m_movingDistance)
                {
                    Vector3 TargetDirection = ActorPos - TargetPos;
                    float angle = 0;
                    int hand = Random.Range(0, 2);
                    if (hand == 0)
                    {
                        angle = 45f;
                    }
                    else
                    {
                        angle = -45f;
                    }
                    Vector3 moveDirection = Quaternion.Euler(0, angle, 0) * TargetDirection;
                    actionSuccessed = manager.m_actor.m_movementManager.MoveAlongDirection(moveDirection,
                        Space.World, manager.ActionLastTime);
                }
                else
                {
                    // Outside the leash, the move depends on where the target lies relative to the
                    // direction home.
                    Vector3 HomeDir = manager.HomePosition - ActorPos;
                    Vector3 TargetDir = TargetPos - ActorPos;
                    float angleBetween = Vector3.Angle(HomeDir, TargetDir);

                    // If the target is within 90 degrees of the home direction, heading straight
                    // home would close in on it. The actor instead steps perpendicular to the
                    // target, on whichever side is nearer to home.
                    if (angleBetween <= 90f)
                    {
                        // Vec1 and Vec2 are TargetDir turned 90 degrees each way about Y, with y
                        // kept. For a TargetDir of (0, 0, 1) they are (-1, 0, 0) and (1, 0, 0).
                        Vector3 Vec1 = new Vector3(-TargetDir.z, TargetDir.y, TargetDir.x);
                        Vector3 Vec2 = new Vector3(TargetDir.z, TargetDir.y, -TargetDir.x);
                        float eachAngle = Vector3.Angle(Vec1, HomeDir);
                        float eachAngle2 = Vector3.Angle(Vec2, HomeDir);

                        if (eachAngle <= eachAngle2)
                        {
                            actionSuccessed = manager.m_actor.m_movementManager.MoveAlongDirection(Vec1,
                                Space.World, manager.ActionLastTime);
                        }
                        else
                        {
                            actionSuccessed = manager.m_actor.m_movementManager.MoveAlongDirection(Vec2,
                                Space.World, manager.ActionLastTime);
                        }
                    }
                    else
                    {
                        // If the target is more than 90 degrees from the home direction, the way
                        // home already leads away from it, so the actor moves straight home.
                        actionSuccessed = manager.m_actor.m_movementManager.MoveAlongDirection(HomeDir,
                                Space.World, manager.ActionLastTime);
                    }
                }

                break;

            case State.Stay:
                manager.ActionLastTime = Random.Range(m_actionDurationMin, m_actionDurationMax);
                // The idle has no end of its own; only the ActionLastTime countdown in
                // BehaviourUpdate replaces it.
                manager.m_actor.m_movementManager.StayIdle(float.PositiveInfinity);
                actionSuccessed = true;
                break;

            case State.LockTarget:
                manager.ActionLastTime = Random.Range(m_actionDurationMin, m_actionDurationMax);
                // The lock gets the same duration as ActionLastTime. It is replaced in DoAction
                // when the movement manager reports it finished, not by the countdown.
                manager.m_actor.m_movementManager.LockTarget(manager.CUR_TARGET.gameObject, 
                    float.PositiveInfinity, manager.ActionLastTime);
                actionSuccessed = true;
                break;

            case State.MoveLeft:
                manager.ActionLastTime = Random.Range(m_actionDurationMin, m_actionDurationMax);

                Vector3 MyPos  = manager.m_actor.Position;
                Vector3 Target = manager.GetCurTargetPostion();
                Vector3 TargetDir1 = Target - MyPos;
                // This uses the same left-turn formula as Vec1 in Avoid, and MoveRight uses the
                // mirrored one.
                Vector3 moveDir1 = new Vector3(-TargetDir1.z, TargetDir1.y, TargetDir1.x);

                actionSuccessed = manager.m_actor.m_movementManager.MoveAlongDirection(moveDir1,
                    Space.World, manager.ActionLastTime);
                break;

            case State.MoveRight:
                manager.ActionLastTime = Random.Range(m_actionDurationMin, m_actionDurationMax);

                Vector3 MyPos2 = manager.m_actor.Position;
                Vector3 Target2 = manager.GetCurTargetPostion();
                Vector3 TargetDir2 = Target2 - MyPos2;
                Vector3 moveDir2 = new Vector3(TargetDir2.z, TargetDir2.y, -TargetDir2.x);

                actionSuccessed = manager.m_actor.m_movementManager.MoveAlongDirection(moveDir2,
                    Space.World, manager.ActionLastTime);

                break;

            default:
                break;
        }

        if (!actionSuccessed)
        {
            ChangeState(State.LockTarget, manager);
        }
        else
        {
            manager.Bm4State = state;
        }
    }

    /// <summary>
    /// Chooses the next action. While ActionLastTime is still positive it returns LockTarget, so an
    /// action that finishes early is followed by a lock rather than a new roll. A missing target
    /// sets IsEnded and yields Init.
    /// </summary>
    public State CheckTarget(AiManager manager)
    {
        if (manager.CUR_TARGET == null)
        {
            manager.IsEnded = true;
            return State.Init;
        }

        if (manager.ActionLastTime > 0)
        {
            return State.LockTarget;
        }

        Vector3 actorPos = manager.m_actor.Position;
        Vector3 targetPos = manager.GetCurTargetPostion();

        // Squared distances avoid a square root. With the default of 10 units, any target under
        // 100 squared units away is avoided.
        if ((targetPos - actorPos).sqrMagnitude <= m_checkDistance * m_checkDistance)
        {
            return State.Avoid;
        }

        // A single roll from 0 to 100 is checked against cumulative limits, which are 30, 50 and
        // 70 with the defaults. A roll of 62 passes the first two limits and lands in MoveRight.
        float ratio = Random.Range(0f, 100f);
        if (ratio <= m_ratioLockTarget)
        {
            return State.LockTarget;
        }

        if (ratio <= m_ratioLockTarget + m_ratioMoveSideways * 0.5f)
        {
            return State.MoveLeft;
        }

        if (ratio <= m_ratioLockTarget + m_ratioMoveSideways)
        {
            return State.MoveRight;
        }

        return State.Stay;
    }

    public override void BehaviourInit(AiManager manager, AiState m_aiState)
    {
        if (manager.CUR_TARGET != null)
        {
            manager.LastTime = Random.Range(m_totalDurationMin, m_totalDurationMax);

            manager.m_actor.m_eventManager.MovementCompleted += manager.TriggerMoveCompleted;
            manager.m_actor.m_eventManager.MovementInterrupted += manager.TriggerMoveCompleted;

            manager.m_actor.m_SkillManager.SkillReady += manager.SkillReady;

            // HomePosition is taken here, so the leash is centred on where the actor stood when
            // this behaviour began.
            manager.HomePosition = manager.m_actor.Position;
            // ActionLastTime is cleared so that the first CheckTarget rolls a fresh action instead
            // of returning LockTarget because of leftover time.
            manager.ActionLastTime = 0;
            State tempState = CheckTarget(manager);
            if (tempState != State.Init)
            {
                ChangeState(tempState, manager);
            }

        }
        else
        {
            manager.IsEnded = true;
        }
    }

    public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
    {
        DoAction(manager);
        object value;

        if (manager.HasEvent(AiManager.AIEvent.TargetDie, out value))
        {
            manager.IsEnded = true;
        }

        object value2 = -1;
        if (manager.HasEvent(AiManager.AIEvent.CommandSkill, out value2))
        {
            manager.PushCommandSkill((int)value2);
            manager.IsEnded = true;
        }

        // The end is flagged in the same frame that LastTime drops to zero or below. If LastTime
        // is already at or below zero, it never ends the behaviour.
        if (manager.LastTime > 0)
        {
            manager.LastTime -= Time.deltaTime;

            if (manager.LastTime <= 0)
            {
                manager.IsEnded = true;
            }
        }

        // An Init state also counts as finished.
        if (manager.IsEnded || manager.Bm4State == State.Init)
        {
            manager.IsEnded = false;
            return AiManager.StateExecutionResult.State_End;
        }

        // Counts down the current action, and when it expires, time-limited actions are picked
        // again here. LockTarget is left out because DoAction replaces it when it completes.
        if (manager.ActionLastTime > 0)
        {
            manager.ActionLastTime -= Time.deltaTime;
            if (manager.ActionLastTime <= 0)
            {
                switch (manager.Bm4State)
                {
                    case State.Avoid:
                    case State.Stay:
                    case State.MoveLeft:
                    case State.MoveRight:
                        State tempState = CheckTarget(manager);
                        if (tempState != State.Init)
                        {
                            ChangeState(tempState, manager);
                        }
                        break;
                    default:
                        break;
                }
            }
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
    /// Picks again when a MoveAlongDirection or LockTarget movement reports completion. CheckTarget
    /// runs before ActionLastTime is zeroed, so a move that finishes with time left (say 0.4 s) is
    /// followed by LockTarget, which then draws a new duration.
    /// </summary>
    private void DoAction(AiManager manager)
    {
        if (manager.MoveCompleted)
        {
            manager.MoveCompleted = false;

            switch (manager.LastMovement)
            {
                case MovementManager.Movement.MoveAlongDirection:
                case MovementManager.Movement.LockTarget:
                    State state = CheckTarget(manager);
                    manager.ActionLastTime = 0;
                    if (state != State.Init)
                    {
                        ChangeState(state, manager);
                    }
                
                    break;
                default:
                    break;
            }
        }
    }
}
