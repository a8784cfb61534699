/*
 * Runs one actor's skill from table data: SkillInit loads the skill row, StartUseSkill enters
 * EXECUTE and loads a command, and each SkillUpdate call then steps a phase machine. That machine
 * plays the READY, CAST and END actions, repeats them for the command's loop count and may link to
 * a further command. Each played action subscribes handlers on the actor's event manager, so hit
 * and active events run table behaviors for that phase, and those handlers are dropped before the
 * next phase starts. A skill ends either through the link phase, which sets OVER and broadcasts
 * SkillOver, or through StopSkill, which stops movement, starts the cooldown and sets OVER. The
 * cooldown is a countdown in seconds, ticked by SkillUpdateCd and raised by the public cooldown
 * when flagged.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

public class Skill
{
    /// <summary>
    /// Besides the DISALBE default, only ENABLE, PASSIVE, EXECUTE and OVER are assigned in this
    /// class. SkillUpdate dispatches ENABLE, DISALBE, EXECUTE and PASSIVE, and does nothing in
    /// OVER.
    /// </summary>
    public enum STATE
    {
        ENABLE = 0,
        DISALBE,
        EXECUTE,
        PASSIVE,
        OVER
    }
    /// <summary>
    /// Stays DISALBE until SkillInit succeeds, so a skill whose init failed reports SKILL_DISABLE
    /// from CanUseSkill.
    /// </summary>
    private STATE m_state = STATE.DISALBE;


    /// <summary>
    /// Phase order matters because PlayActionOver, ExcuteActionUpdate and ExcuteLoopUpdate advance
    /// with ++. READY, CAST and END run in sequence, then LOOP, then LINK. The first three values
    /// also index m_CurExecute_ActionId and m_CurExecute_EventId. NONE means no command is running,
    /// and SkillExecuteUpdate does nothing in it.
    /// </summary>
    public enum EXECUTE_STATE
    {
        READY = 0,
        CAST,
        END,
        LOOP,
        LINK,
        MAX_NUM,
        NONE = -1
    }


    /// <summary>
    /// STAR starts the current phase's action and UPDATE waits for it to finish; END is never
    /// assigned in this class.
    /// </summary>
    public enum EXECUTE_SUB_STATE
    {
        STAR = 0,
        UPDATE,
        END
    }
    private EXECUTE_SUB_STATE m_executeSubState;


    private EXECUTE_STATE m_executeState = EXECUTE_STATE.NONE;

    private Tab_Skill m_skillData = null;
    /// <summary>
    /// Remaining cooldown in seconds, where 0 means ready. StartCoolDown sets it from the table and
    /// SkillUpdateCd counts it down.
    /// </summary>
    private float m_coolDownTime;
    Actor m_actor;
    Actor m_skillTarget;
    int m_lv;
    /// <summary>
    /// Indexed by (int)EXECUTE_STATE, and InitSkillExecute fills only the READY, CAST and END
    /// slots. An action id of 0 or less makes ExcuteActionUpdate skip that phase.
    /// </summary>
    int[] m_CurExecute_ActionId = new int[5];
    int[] m_CurExecute_EventId = new int[5];
    /// <summary>
    /// Holds the curve type passed to StartProgramMoveMode for the running action, or -1 when none.
    /// CloseProgramMoveMode stops the rigidbody move only for 0 or 1, and a hit ends the action
    /// early when the value is 0.
    /// </summary>
    int m_lastProgramMoveType = -1;
    /// <summary>
    /// Read by StartCoolDown to add the public cooldown. SkillManager.ProcessPublicCd sets it on
    /// the other skills, and SetNeedPublicCd(false) clears it.
    /// </summary>
    bool isNeedPublicCd = false;
    /// <summary>
    /// One-shot flag: the next StartCoolDown zeroes the cooldown and clears the flag.
    /// </summary>
    bool BufferCareAutoSkillCd = false;
    string m_curActionName = string.Empty;
    public void SetNeedPublicCd(bool flag)
    {
        isNeedPublicCd = flag;
    }

    public void SetBufferCareAutoSkillCd()
    {
        BufferCareAutoSkillCd = true;
    }
    
    /// <summary>
    /// Returns false and leaves the skill DISALBE when the actor is null or no table row exists for
    /// Id. Otherwise the table's passive flag chooses PASSIVE or ENABLE.
    /// </summary>
    public bool SkillInit(Actor actor, int Id, int Lv)
    {
        m_actor = actor;
        if ( m_actor == null)
        {
            Debug.LogError("SkillInit m_actor Error!!!");
            return false;
        }
        
        m_skillData = TableManager.GetSkillByID(Id);
        if (m_skillData == null)
        {
            Debug.LogError("SkillInit m_skillData Error!!!"+ m_actor.gameObject.name);
            return false;
        }
        if (IsPassiveSkill())
        {
            m_state = STATE.PASSIVE;
        }
        else
        {
            m_state = STATE.ENABLE;
        }
        
       
        m_executeState = EXECUTE_STATE.NONE;
        m_lv = Lv;
        return true;
    }

    public void SkillUpdate()
    {
        switch (m_state)
        {
            case STATE.ENABLE:
                SkillEnableUpdate();
                break;
            case STATE.DISALBE:
                SkillDisableUpdate();
                break;
            case STATE.EXECUTE:
                SkillExecuteUpdate();
                break;
            case STATE.PASSIVE:
                SkillPassiveUpdate();
                break;
        }
        
    }

    /// <summary>
    /// Returns true only on the frame the countdown reaches zero. With 0.05 s left and a 0.1 s
    /// frame, the value becomes -0.05, is clamped to 0 and true is returned; later frames see 0 and
    /// return false.
    /// </summary>
    public bool SkillUpdateCd()
    {
        if (m_coolDownTime > 0f)
        {
            m_coolDownTime -= Time.deltaTime;
            if (m_coolDownTime <= 0f)
            {
                m_coolDownTime = 0f;
                return true;
            }
        }
        return false;
    }

    public int GetSkillId()
    {
        return m_skillData.ID;
    }

    public float GetSkillCdTime()
    {
        return m_coolDownTime;
    }
    
    public float GetSkillTableCdTime()
    {
        return m_skillData.CDTime;
    }
    public void ZeroSkillCdTime()
    {
        m_coolDownTime = 0;
    }

    public STATE getSkillState()
    {
        return m_state;
    }

    /// <summary>
    /// Adds to the remaining time rather than replacing it, so a 5 s table cooldown becomes 5 s
    /// plus the public constant.
    /// </summary>
    public void AddPublicCd()
    {
        m_coolDownTime += DataTables.GameConst.publicCoolDownTime;
    }

    /// <summary>
    /// The checks run in this order, so a cooling skill reports SKILL_CD even while executing, and
    /// ignoreCD skips only that first check. ENABLE, PASSIVE and OVER all fall through to the table
    /// condition.
    /// </summary>
    public SkillManager.UseSkillResult CanUseSkill(bool ignoreCD)
    {
        if(m_coolDownTime > 0f && !ignoreCD)
        {
            return SkillManager.UseSkillResult.SKILL_CD;
        }
        if (m_state == STATE.DISALBE)
        {
            return SkillManager.UseSkillResult.SKILL_DISABLE;
        }
        if (m_state == STATE.EXECUTE)
        {
            return SkillManager.UseSkillResult.SKILL_EXECUTING;
        }
        if (!CheckSkillCondition())
        {
            return SkillManager.UseSkillResult.SKILL_CONDITION_FAILED;
        }

        return SkillManager.UseSkillResult.SKILL_CAN_USE;
    }

    public bool IsPassiveSkill()
    {
        if (m_skillData != null && m_skillData.IsPassiveSkill > 0)
            return true;
        return false;
    }
    public bool IsRigidBody()
    {
        if (m_skillData.IsRigidBody > 0)
            return true;
        return false;
    }

    public int GetSpCost()
    {
        return m_skillData.Cost;
    }

    // 释放一个技能
    public void StartUseSkill(Actor target)
    {
        // When the actor has an AI manager, its current skill target takes precedence over the
        // passed target.
        if (m_actor.m_aiManager != null)
        {
            m_skillTarget = m_actor.m_aiManager.CurrentSkillTarget;
        }
        else
        {
            m_skillTarget = target;
        }
        // The state is set to EXECUTE before the command loads, so the next SkillUpdate runs the
        // READY phase. If the command id has no data, the execute state stays NONE.
        m_state = STATE.EXECUTE;
        InitSkillExecute(m_skillData.CommandID);
        HandleSkillStartEvent();
    }

    /// <summary>
    /// Returns true when the buffer flag zeroed the cooldown; StopSkill passes this on so
    /// SkillManager can signal at once that the skill is ready. The public cooldown is added after
    /// the table value, and the zeroing comes last, so it cancels both.
    /// </summary>
    bool StartCoolDown()
    {
        m_coolDownTime = m_skillData.CDTime;
        if(isNeedPublicCd)
        {
            AddPublicCd();            
        }
        if (BufferCareAutoSkillCd)
        {
            ZeroSkillCdTime();
            BufferCareAutoSkillCd = false;
            return true;
        }
        return false;
    }

    // 检查技能使用条件
    public bool CheckSkillCondition()
    {
        bool bResult = false;
        // 0 表示 无条件
        if (m_skillData.Condition == 0)
        {
            bResult = true;
        }
        else
        {
            // Any non-zero Condition compares the fixed left value 1 against the table's
            // OptionData, using the table's Option as the operator.
            int LeftValue = 1;
            bResult = GlobalFunction.compareOperationData(LeftValue, m_skillData.OptionData, m_skillData.Option);
        }
        
        return bResult;
    }
    public void SkillDisableUpdate()
    {
    }

    public void SkillEnableUpdate()
    {
    }

    public void SkillPassiveUpdate()
    {
    }
    public void SkillDestroy()
    {
    }
    /// <summary>
    /// The steps run in this order: stop movement and facing, drop the event handlers, and
    /// broadcast SkillStop only if the skill had not already ended through the link phase. It then
    /// starts the cooldown, runs the table's over behavior, signals ActorOnFinishedSkill and sets
    /// OVER. Returns StartCoolDown's result.
    /// </summary>
    public bool StopSkill()
    {
        bool retVal = false;
        ResetSkillExecute();
        UnRegistereEvent();
        if (m_state != STATE.OVER)
        {
            // 技能  正常结束 不 广播 Skill_Stop
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.SkillStop, GetSkillId());
        }
        if (StartCoolDown())
        {
            retVal = true;
        }
        HandleSkillStopOverEvent();
        SkillFinished();
        m_state = STATE.OVER;
        return retVal;
    }

    /// <summary>
    /// Drops this skill's handlers for all six event types, so handlers registered for one phase do
    /// not fire in the next. Called before each action plays and when the skill ends.
    /// </summary>
    void UnRegistereEvent()
    {
        m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
        m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillHit, this);
        m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillActive,this);
        m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillActive1, this);
        m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillActive2, this);
        m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillActive3, this);
    }
    /// <summary>
    /// Behavior ids saved when the matching handler is registered. Registration happens for any id
    /// of 0 or more, but a handler runs a behavior only when its id is above 0.
    /// </summary>
    int m_lastHitBehaviorId = 0;
    int m_lastSkillActiveBehaviorId = 0;
    int m_lastSkillActive1BehaviorId = 0;
    int m_lastSkillActive2BehaviorId = 0;
    int m_lastSkillActive3BehaviorId = 0;
    /// <summary>
    /// A missing event row registers nothing. Each column of 0 or more subscribes its handler and
    /// stores its id, while columns below 0 leave both the subscription and the stored id
    /// untouched.
    /// </summary>
    void RegistereEvent(int SkillEventId)
    {
        Tab_SkillEvent eventData = DataTables.GetSkillEventData(SkillEventId);

        if (eventData != null)
        {
            if (eventData.Hit >= 0)
            {
                m_actor.m_eventManager.SkillHit += HandelHitEvent;
                m_lastHitBehaviorId = eventData.Hit;
            }
            if (eventData.SkillActive >= 0)
            {
                m_actor.m_eventManager.SkillActive += HandelSkillActiveEvent;
                m_lastSkillActiveBehaviorId = eventData.SkillActive;
            }
            if (eventData.GetActivebyIndex(0) >= 0)
            {
                m_actor.m_eventManager.SkillActive1 += HandelSkillActive1Event;
                m_lastSkillActive1BehaviorId = eventData.GetActivebyIndex(0);
            }
            if (eventData.GetActivebyIndex(1) >= 0)
            {
                m_actor.m_eventManager.SkillActive2 += HandelSkillActive2Event;
                m_lastSkillActive2BehaviorId = eventData.GetActivebyIndex(1);
            }
            if (eventData.GetActivebyIndex(2) >= 0)
            {
                m_actor.m_eventManager.SkillActive3 += HandelSkillActive3Event;
                m_lastSkillActive3BehaviorId = eventData.GetActivebyIndex(2);
            }

        }
    }

    Tab_SkillCommond m_CurExecuteCommondData = null;
    int m_CurExecuteCommondLoopTime = 0;
    Tab_SkillCommond m_skillCommondData = null;
    /// <summary>
    /// Loads a command and restarts the machine at READY and STAR with the command's loop count. It
    /// is used both to start the skill and to switch to a linked command. With no data for ID, the
    /// phase fields keep their values, and a later link check sees the null command and ends the
    /// skill.
    /// </summary>
    public void InitSkillExecute(int ID)
    {
        m_CurExecuteCommondData = DataTables.GetSkillCommondData(ID);

        if (m_CurExecuteCommondData != null)
        {
            // ExecuteTime sets how many times the READY to END sequence plays; see
            // ExcuteLoopUpdate.
            m_CurExecuteCommondLoopTime = m_CurExecuteCommondData.ExecuteTime;
            m_executeState = EXECUTE_STATE.READY;
            m_CurExecute_ActionId[ (int)EXECUTE_STATE.READY]    = m_CurExecuteCommondData.ReadyActionID;
            m_CurExecute_ActionId[ (int)EXECUTE_STATE.CAST]     = m_CurExecuteCommondData.CastActionID;
            m_CurExecute_ActionId[ (int)EXECUTE_STATE.END]      = m_CurExecuteCommondData.EndActionID;

            m_CurExecute_EventId[ (int)EXECUTE_STATE.READY]     = m_CurExecuteCommondData.ReadySkillEventID;
            m_CurExecute_EventId[ (int)EXECUTE_STATE.CAST]      = m_CurExecuteCommondData.CastSkillEventID;
            m_CurExecute_EventId[ (int)EXECUTE_STATE.END]       = m_CurExecuteCommondData.EndSkillEventID;

            m_executeState = EXECUTE_STATE.READY;
            m_executeSubState = EXECUTE_SUB_STATE.STAR;
        }
    }
    /// <summary>
    /// Returns the phase machine to NONE and stops program movement, look-at and animation
    /// movement.
    /// </summary>
    public void ResetSkillExecute()
    {
        m_executeState = EXECUTE_STATE.NONE;
        m_executeSubState = EXECUTE_SUB_STATE.STAR;
        CloseProgramMoveMode();
        CloseLookAtTarget();
        StopAnimtionRigibodyMove();
    }
    void SkillExecuteUpdate()
    {
        switch (m_executeState)
        {
            case EXECUTE_STATE.READY:
            case EXECUTE_STATE.CAST:
            case EXECUTE_STATE.END:
                ExcuteActionUpdate(); break;
            case EXECUTE_STATE.LOOP:
                ExcuteLoopUpdate(); break;
            case EXECUTE_STATE.LINK:
                ExcuteLinkUpdate(); break;
        }
    }

    /// <summary>
    /// Starts any program or animation movement and target facing before the animation plays, then
    /// applies or clears the attack slow-down according to Damp. Subscribes PlayActionOver so that
    /// the action-over event advances the phase. With no action row it only logs; the sub-state
    /// still moves to UPDATE, and the phase ends once IsPlaying is false for m_curActionName, which
    /// still holds the previous action's name.
    /// </summary>
    void PlayAction(int actionId)
    {
        Tab_SkillAction actionData = DataTables.GetSkillActionData(actionId);
        if (actionData == null)
        {
            Debug.LogError( "Skill Action Data Can not Find By:Skill ID:" + m_skillData.ID);
            return;
        }

        // Program Move
        if (actionData.MoveType > 0)
        {
            ProcessMoveType(actionData.MoveType, actionData);
        }

        // Target Lock
        if (actionData.TargetLock > 0)
        {
            ProcessRotateType(actionData.TargetLock, actionData);
        }
        // 攻击动作减速状态
        if (actionData.Damp > 0)
        {
            m_actor.OpenSlowAttackAnimSpeed();
        }
        else
        {
            m_actor.CloseSlowAttackAnimSpeed();
        }

        m_actor.m_actionManager.Play(actionData.Name, actionData.Rate, actionData.Count );
        m_curActionName = actionData.Name;
        m_actor.m_eventManager.ActionOver += PlayActionOver;
    }
    // 动作播放完毕
    void PlayActionOver(object actionName)
    {
        // Reached either from the ActionOver event or from the UPDATE poll. Unsubscribing here,
        // and resetting to STAR so the poll stops, means whichever comes first advances the phase
        // exactly once.
        m_actor.m_eventManager.ActionOver -= PlayActionOver;
        m_executeSubState = EXECUTE_SUB_STATE.STAR;
        // Moves READY to CAST, CAST to END, or END to LOOP; the argument is not used.
        m_executeState++;
        // 关闭 ProgramMove
        CloseProgramMoveMode();
        // 关闭转向
        CloseLookAtTarget();
        StopAnimtionRigibodyMove();

        m_actor.m_animationViewer.EndLoopEffect();
        m_actor.m_animationViewer.DisactiveAllWeaponBox();
    }
    /// <summary>
    /// Move type 1 moves by program at the table speed. Types 2 and 3 hand movement to the
    /// animation, with type 3 passed to the actor as true. Other values do nothing.
    /// </summary>
    void ProcessMoveType(int type, Tab_SkillAction actionData)
    {
        switch (type)
        {
            case 1:
                {
                    StartProgramMoveMode(actionData.MotionCurveType, actionData.MoveSpeed);
                }
                break;
            case 2:
            case 3:
                {
                    StartAnimtionRigibodyMove(actionData.MoveType, actionData.MotionCurveType);
                }
                break;
        }
    }

    /// <summary>
    /// Type 1 turns once toward the target's position when the action starts, and does nothing
    /// without a target. Type 2 keeps looking at the target until CloseLookAtTarget runs at the end
    /// of the action.
    /// </summary>
    void ProcessRotateType(int type, Tab_SkillAction actionData)
    {
        switch (type)
        {
            // 表示不处理
            case 0:
                break;
            // 表示Lock主角， Unity的主角朝向是反的
            case 1:
                {
                    StartRotateToTarget();
                }
                break;
            // 表示转向主角
            case 2:
                {
                    StartLookAtTarget();
                }
                break;
        }
    }

    void StartRotateToTarget()
    {
        if (m_skillTarget)
        {
            m_actor.RotateTarget(m_skillTarget.Position);
        }
   }

    void CloseRotateToTarget()
    {

    }

    void StartLookAtTarget()
    {
        m_actor.StartLookAtTarget();
    }

    void CloseLookAtTarget()
    {
        m_actor.StopLookAtTarget();
    }
    
    /*****************************************
     * 启动 程序移动模式
     *****************************************/
    void StartProgramMoveMode(int type, float speed)
    {
        // 0 and 1  表示 程序通过 刚体方式 发挥
        if(type == 0 || type == 1)
        {
            // Moves along the facing held when the action starts. The type is recorded even when
            // no move starts, so CloseProgramMoveMode and the hit handler can act on it.
            m_actor.StartRigiBodyMove(speed, m_actor.transform.forward);
        }
        // 其他情况暂时不处理
        m_lastProgramMoveType = type;
    }

    /******************************************
     * 关闭 程序移动模式
     *******************************************/
    void CloseProgramMoveMode()
    {
        // Resetting to -1 makes a second close call do nothing.
        if (m_lastProgramMoveType == 0 || m_lastProgramMoveType == 1)
        {
            m_actor.StopRigiBodyMove();
        }
        m_lastProgramMoveType = -1;
    }

    // 启动 动画 模式
    public void StartAnimtionRigibodyMove(int moveType, int  moveCureType)
    {
        // 1 regular  2 curve  朝向目标
        if (moveCureType == 2)
        {
            // Only curve type 2 passes false as the second flag; in both branches, moveType 3 sets
            // the first flag.
            m_actor.StartAnimtionRigibodyMove( moveType == 3 ? true : false, false);
        }else
        {
            // 运动方向朝向内部， 不需要选转
            m_actor.StartAnimtionRigibodyMove( moveType == 3 ? true : false, true);
        }
    }

    public void StopAnimtionRigibodyMove()
    {
        m_actor.StopAnimtionRigibodyMove();
    }
    /// <summary>
    /// Runs the READY, CAST or END phase. STAR plays the phase's action and registers its events,
    /// or skips to the next phase when the action id is 0 or less. UPDATE polls each frame until
    /// the named action stops playing. With all three ids at 0, the command reaches LOOP after
    /// three updates.
    /// </summary>
    public void ExcuteActionUpdate()
    {
        switch (m_executeSubState)
        {
            case EXECUTE_SUB_STATE.STAR:
                if (m_CurExecute_ActionId[(int)m_executeState] > 0)
                {
                    // Clears the previous phase's handlers before registering this phase's
                    // handlers, so no handler is subscribed twice.
                    UnRegistereEvent();
                    PlayAction(m_CurExecute_ActionId[(int)m_executeState]);
                    RegistereEvent( m_CurExecute_EventId[(int)m_executeState]);
                    m_executeSubState++;
                }
                else
                {
                    m_executeState++;
                }
                break;
            case EXECUTE_SUB_STATE.UPDATE:
                // Keeps the shadow following the actor while the action plays.
                if (m_actor && m_actor.m_shadow)
                {
                    m_actor.UpdateShadowPosition();
                }
                if (!  m_actor.m_actionManager.IsPlaying(m_curActionName))
                {
                    PlayActionOver(m_curActionName);
                }
                break;
            case EXECUTE_SUB_STATE.END:
                
                break;
        }
        
    }
    /// <summary>
    /// Decrements before testing, so ExecuteTime 3 plays READY to END three times: 3 to 2 replays,
    /// 2 to 1 replays, and 1 to 0 moves on to LINK. Values of 1, 0 or below play the sequence once.
    /// </summary>
    void ExcuteLoopUpdate()
    {
         m_CurExecuteCommondLoopTime--;
         if (m_CurExecuteCommondLoopTime > 0)
         {
            m_executeState = EXECUTE_STATE.READY;
            m_executeSubState = EXECUTE_SUB_STATE.STAR;
         }
         else
         {
             m_executeState++;
         }
    }
    /// <summary>
    /// LinkCondition 1 takes the default link command and 2 picks a weighted random one, and a
    /// positive result restarts the phase machine with that command. Otherwise the skill ends:
    /// handlers are dropped, the finished and SkillOver events are signalled, and the state becomes
    /// OVER, which SkillManager.Update uses to clear the active skill.
    /// </summary>
    void ExcuteLinkUpdate()
    {
        if(m_CurExecuteCommondData != null && m_CurExecuteCommondData.LinkCondition > 0 )
        {
            int Command = 0;
            if (m_CurExecuteCommondData.LinkCondition == 1)
                Command = m_CurExecuteCommondData.DefaultLinkCommand;
            else if (m_CurExecuteCommondData.LinkCondition == 2)
                Command = GetRandomCommond(m_CurExecuteCommondData);

            if (Command > 0)
            {
                InitSkillExecute(Command);
                return;
            }
        }
        UnRegistereEvent();
        SkillFinished();
        m_state = STATE.OVER;
        m_actor.m_eventManager.RespondEvent( EventManager.Event_Type.SkillOver, GetSkillId() );
        // When the actor lists this id as a command skill, its CONMOND_SKILL_GOD buffer also ends
        // here.
        if (m_actor.m_CommandSkillIdList.Contains(GetSkillId()))
        {
            m_actor.SetBufferOverByBufferType(Buffer.BufferCareType.CONMOND_SKILL_GOD);
        }
    }

    
    /// <summary>
    /// Builds running weight totals over the link commands, stopping at the first id of 0, then
    /// draws an int in [0, total). With weights 30, 50 and 20, the totals are 30, 80 and 100, so
    /// draws 0–29, 30–79 and 80–99 pick the first, second and third command. Returns 0 when there
    /// are no links or the total weight is 0, because Random.Range(0, 0) gives 0 and no total is
    /// above it.
    /// </summary>
    public int GetRandomCommond(Tab_SkillCommond CommondData)
    {
        if (CommondData == null)
            return 0;

        Dictionary<int, int> Link2Weight = new Dictionary<int, int>();
        int ConditionWeightes = 0;
        for (int i = 0; i < CommondData.GetLinkCommandCount(); i++)
        {
            int LinkCmd = CommondData.GetLinkCommandbyIndex(i);
            if (LinkCmd == 0)
                break;

            ConditionWeightes += CommondData.GetConditionParbyIndex(i);
            Link2Weight.Add(LinkCmd, ConditionWeightes);
        }

        if (Link2Weight.Count > 0)
        {
            int RandomVal = UnityEngine.Random.Range(0, ConditionWeightes);
            foreach (int key in Link2Weight.Keys)
            {
                if (RandomVal < Link2Weight[key])
                {
                    return key;
                }
            }
        }
        return 0;
    }

    // Skill Event Handle

    /**************************
     * Event Handle Hit
     **************************/
    void HandelHitEvent(object hitObject)
    {
        // hitObject is the GameObject that was hit, yet the ActorData is still built against the
        // skill target. A dodge roll below the target's dodge rate shows a dodge label, fires the
        // target's dodge buffer and counts a dodge. Otherwise the attacker's hit buffers run and
        // the hit behavior is applied to the hit object.
        if (m_lastHitBehaviorId > 0)
        {
            Actor target = ((GameObject)hitObject).GetComponent<Actor>();

            ActorData data = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.ID, m_lv);

            // Attacked
            // check Dodge
            float val = 0f;
            if (target)
            {
                val = PublicAttribute.GetDodgeRate(target, data);
            }
            bool hasDodge = false;
            if (val > 0)
            {
                float random = UnityEngine.Random.Range(0f, 1f);
                if (random < val)
                {
                    // Dragon bosses use a separate node for the label, and the layer depends on
                    // whether the target is the player's own actor.
                    GameObject dodgeObj = target.m_animationViewer.GetNodeObjByName(target.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
                    int layer = Global.LAYER_MYSELF;
                    if (!target.ActorIsMySelf())
                    {
                        layer = Global.LAYER_ENEMY;
                    }
                    GlobalFunction.CreateAndShowBattleInfoText(dodgeObj, "", (int)Global.BattleInfoType.Dodge, layer);
                    hasDodge = true;
                    target.BufferDodgeTrigger(m_actor);
                    if (target.BattleDetail != null)
                    {
                        target.BattleDetail.dodge++;
                    }
                }
            }
            if (!hasDodge)
            {
                // Buffer Process
                if (m_actor != null)
                {
                    m_actor.BufferMeleeHitTrigger(target);
                    m_actor.BufferCareWeaponBoxOrBulletHit(target);
                }
                GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, data, m_lastHitBehaviorId, (GameObject)hitObject);
            }
        }
        // With program-move curve type 0, any hit ends the action, even when there is no hit
        // behavior.
        if (m_lastProgramMoveType == 0)
        {
            PlayActionOver(string.Empty);
        }
    }
    /// <summary>
    /// The four active handlers differ only in which stored behavior id they run. Each one targets
    /// the skill target's GameObject, or null when there is no target.
    /// </summary>
    void HandelSkillActiveEvent()
    {
        if (m_lastSkillActiveBehaviorId > 0)
        {
            ActorData data = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.ID, m_lv);
            GameObject skillTargetObj = null;
            if (m_skillTarget)
            {
                skillTargetObj = m_skillTarget.gameObject;
            }
            GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, data, m_lastSkillActiveBehaviorId, skillTargetObj);
        }
    }

    void HandelSkillActive1Event()
    {
        if (m_lastSkillActive1BehaviorId > 0)
        {
            ActorData data = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.ID, m_lv);
            GameObject skillTargetObj = null;
            if (m_skillTarget)
            {
                skillTargetObj = m_skillTarget.gameObject;
            }
            GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, data, m_lastSkillActive1BehaviorId, skillTargetObj);
        }
    }

    void HandelSkillActive2Event()
    {
        if (m_lastSkillActive2BehaviorId > 0)
        {
            ActorData data = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.ID, m_lv);
            GameObject skillTargetObj = null;
            if (m_skillTarget)
            {
                skillTargetObj = m_skillTarget.gameObject;
            }
            GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, data, m_lastSkillActive2BehaviorId, skillTargetObj);
        }
    }

    void HandelSkillActive3Event()
    {
        if (m_lastSkillActive3BehaviorId > 0)
        {
            ActorData data = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.ID, m_lv);
            GameObject skillTargetObj = null;
            if (m_skillTarget)
            {
                skillTargetObj = m_skillTarget.gameObject;
            }
            GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, data, m_lastSkillActive3BehaviorId, skillTargetObj);
        }
    }

    /// <summary>
    /// Runs the table's start behavior once per StartUseSkill, after the first command has loaded.
    /// </summary>
    void HandleSkillStartEvent()
    {
        if (m_skillData.SkillStartBehavior > 0)
        {
            ActorData data = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.ID, m_lv);
            GameObject skillTargetObj = null;
            if (m_skillTarget)
            {
                skillTargetObj = m_skillTarget.gameObject;
            }
            GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, data, m_skillData.SkillStartBehavior, skillTargetObj);
        }
    }

    /// <summary>
    /// Called only from StopSkill.
    /// </summary>
    void HandleSkillStopOverEvent()
    {
        if (m_skillData.SkillOverBehavior > 0)
        {
            ActorData data = GlobalFunction.CreateActorData(m_actor, m_skillTarget, m_skillData.ID, m_lv);
            GameObject skillTargetObj = null;
            if (m_skillTarget)
            {
                skillTargetObj = m_skillTarget.gameObject;
            }
            GlobalFunction.DoSkillBehavior(m_actor, m_actor.gameObject, data, m_skillData.SkillOverBehavior, skillTargetObj);
        }
    }


    /// <summary>
    /// Broadcast both from StopSkill and at the end of the link phase.
    /// </summary>
    public void SkillFinished()
    {
        m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.ActorOnFinishedSkill, m_skillData.ID);
    }

    /// <summary>
    /// Hit and active handlers that run after this call build their data against the new target.
    /// </summary>
    public void ChangeTarget(Actor newTarget)
    {
        m_skillTarget = newTarget;
    }

}
