/*
 * Holds one timed effect on an actor, loaded from a buffer table row. InitBuffer copies the row's
 * type, timing, effect ids and up to five integer parameters. It also spawns a looping effect and
 * subscribes to the accepter's events for any destroy-on-event rule. Each unpaused frame Update
 * counts the lifetime down: a BUFF removes itself when time runs out, and a DOT fires its effect
 * once per period until its count is used up. Other code calls the ProcessBufferCare and
 * BufferCare methods, and each acts only when the effect's care type matches. The meaning of
 * m_param1 to m_param5 depends on that care type. InitBuffer must run first, because every other
 * method reads the row, the accepter and the ActorData it stores.
 */
using UnityEngine;

public class Buffer : MonoBehaviour
{
    public BufferType BUFFER_TYPE
    {
        get { return m_BufferType; }
    }

    public BufferSubType BUFFER_SUB_TYPE
    {
        get { return m_BufferSubType; }
    }
    public int BUFFER_GROUP_ID
    {
        get { return m_BufferGroupId; }
    }
    public int PRIORITY
    {
        get { return m_Priority; }
    }

    public int BUFFER_ID
    {
        // Reads the loaded table row, so it needs a successful InitBuffer; while m_BufferData is
        // still null this getter has nothing to read.
        get { return m_BufferData.ID; }
    }

    public float BUFFER_MAX_TIME
    {
        get { return m_BufferData.BuffTime; }
    }

    //底层Get表
    public void InitBuffer(int BufferId, Actor accepter, GameObject sender, ActorData data, GameObject node)
    {
        // A missing row or a null node returns at once, leaving every field at its default and no
        // event subscribed.
        m_BufferData = DataTables.GetBufferData(BufferId);

        if (m_BufferData == null || node == null)
            return;

        // These raw table ints are cast straight to the enums. A type value outside BUFF and DOT
        // falls into Update's default case, so no timer runs at all.
        m_BufferType = (Buffer.BufferType)m_BufferData.BuffType;                //设置buffer的类型(是dot还是BUFFER)；
        m_BufferSubType = (Buffer.BufferSubType)m_BufferData.IsBuff;            //设置好坏
        // The base time is both the whole duration of a BUFF and the period of a DOT, because
        // DotUpdate resets the lifetime to it after each tick. For example, BuffTime 1.5 with
        // OtCount 4 ticks at about 1.5, 3, 4.5 and 6 seconds, and is removed on the last tick.
        m_BufferMaxLifeTime = m_BufferData.BuffTime;                            //基础时间
        m_BufferLifeTime = m_BufferMaxLifeTime;

        m_DotCount = m_BufferData.OtCount;
        m_BufferGroupId = m_BufferData.BuffGroupID;
        m_Priority = m_BufferData.Priority;

        m_loopEffectId = m_BufferData.LoopEffectId;
        m_BufferAddSuceefullEffectId = m_BufferData.BuffAddSuceefullEffect;
        m_BufferAddSuceefullDymicTextEffectId = m_BufferData.BuffAddSuceefullDymicText;
        m_BuffDestroySuceefullEffectId = m_BufferData.BuffDestroySuceefullEffect;

        m_BufferAddSuceefullAnimationId = m_BufferData.BuffAddSuceefullAnimation;
        m_BuffDestroySuceefullAnimationId = m_BufferData.BuffDestroySuceefullAnimation;
        m_DOTEffectId = m_BufferData.DOTEffect;
        m_DotDetonateEffect = m_BufferData.DOTDetonateEffect;

        m_BuffCareType = (BufferCareType)m_BufferData.BuffEffectType;
        // Indexes 0 to 4 fill m_param1 to m_param5; what each one means is decided by the care
        // type read just above.
        m_param1 = m_BufferData.GetParambyIndex(0);
        m_param2 = m_BufferData.GetParambyIndex(1);
        m_param3 = m_BufferData.GetParambyIndex(2);
        m_param4 = m_BufferData.GetParambyIndex(3);
        m_param5 = m_BufferData.GetParambyIndex(4);

        //记录类变量
        m_accepter = accepter;//接受者
        m_sender = sender;//发送者
        m_ActorData = data;//actordata
        m_bufferNode = node;

        // The looping effect is kept in m_loopEffect so that Destroy can remove it together with
        // this component.
        m_loopEffect = GlobalFunction.ProductAnimEffectToObj(accepter.gameObject, m_loopEffectId);

        // CountDestroyCare subscribes handlers to m_accepter's events, so m_accepter must already
        // be set above. Destroy unsubscribes all three handlers.
        CountDestroyCare(m_BufferData.DestroyType);
        InitBufferCare(m_BuffCareType);

        // A VANISH effect raises SkillVanish on the accepter right away, at apply time, instead of
        // waiting for Update.
        if (m_BuffCareType == BufferCareType.VANISH)
        {
            accepter.m_eventManager.RespondEvent(EventManager.Event_Type.SkillVanish, accepter);
        }
    }

    //刷新Buffer的时间
    public void BufferRefreshTime()
    {
        // Only the remaining time goes back to full; the DOT count, sender and node stay as they
        // are, unlike RefreshBuffer.
        m_BufferLifeTime = m_BufferMaxLifeTime;
    }



    public BufferCareType GetBufferCareType()
    {
        return m_BuffCareType;
    }

    /// <summary>
    /// Re-reads BuffTime and OtCount from the row and swaps in the new sender and node, so later
    /// skill behaviors run from the new node. The parameters are not reloaded: a partly used shield
    /// or spent cooldown charges carry over.
    /// </summary>
    public void RefreshBuffer(GameObject sender, GameObject node)
    {
        m_BufferLifeTime = m_BufferData.BuffTime;
        m_DotCount = m_BufferData.OtCount;
        m_sender = sender;
        m_bufferNode = node;
    }

    //一般由buff（计时器）或者DOT（计数器）管理来自己销毁
    public void Destroy()
    {
        // Plays the destroy animation and runs the destroy skill behavior first, then undoes what
        // AddBufferSuceefull applied. FREEZE and speed are mutually exclusive here, because a
        // speed effect must have the ATTRIBUTE care type.
        GlobalFunction.ProductAnimEffectToObj(m_accepter.gameObject, m_BuffDestroySuceefullAnimationId);
        GlobalFunction.DoSkillBehavior(m_ActorData.m_ownerActor, m_bufferNode, m_ActorData, m_BuffDestroySuceefullEffectId, m_accepter.gameObject);

        if (m_BuffCareType == BufferCareType.FREEZE)
        {
            m_accepter.m_hurtManager.StopFreezeState();
            m_accepter.RemoveFlashColor();
        }
        else if (BufferCareSpeed())
        {
            m_accepter.m_actionManager.RecoverAnimationSpeed(ActionData.Type.Normal);
            m_accepter.m_actionManager.RecoverAnimationSpeed(ActionData.Type.Skill);
        }

        // Only this care type clears the forces on the accepter's rigidbody when the effect ends.
        if (m_BuffCareType == BufferCareType.Destroy_Remove_All_Force)
        {
            if (m_accepter != null)
            {
                m_accepter.ClearRigibodyAddForce();
            }
        }

        // All three handlers are removed whichever ones CountDestroyCare actually added; removing
        // a handler that was never added to a C# event does nothing.
        m_accepter.m_eventManager.ActorOnUseSkill -= ActorUseSkill;
        m_accepter.m_eventManager.ActorOnApplyDamage -= ActorOnDamage;
        m_accepter.m_eventManager.ActorOnFinishedSkill -= ActorFinishedSkill;
        m_BufferDestroyCare = 0;

        // With an argument, Destroy resolves to Unity's inherited Object.Destroy, not this
        // parameterless method. Unity defers the component's removal to the end of the frame, so
        // the code after this call still runs.
        Destroy(m_loopEffect);
        Destroy(this);
    }

    //actor使用技能的时候，会调用（通过响应回调函数的方式）,注意，对应的值必须是其二进制的2的0，2的1，2的2,2的三这几种情况
    public void ActorUseSkill(object param)
    {
        // Bit 2 is set by destroy types 1 and 3 in CountDestroyCare. Each event uses its own
        // power-of-two bit so that several can be combined in one mask.
        if ((m_BufferDestroyCare & 2) != 0)
        {
            Destroy();
        }
    }

    public void ActorFinishedSkill(object param)
    {
        // Bit 8 is set only by destroy type 4.
        if ((m_BufferDestroyCare & 8) != 0)
        {
            Destroy();
        }
    }

    public void ActorOnDamage(object param)
    {
        // Bit 4 is set by destroy types 2 and 3.
        if ((m_BufferDestroyCare & 4) != 0)
        {
            Destroy();
        }
    }


    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        // While the battle is paused, neither the lifetime nor the effect cooldown counts down.
        if (BattleScene.Active != null && BattleScene.Active.IsGamePause())
            return;
        // NONE and any unknown type skip both timers, so such an effect stays until something else
        // calls Destroy.
        switch (m_BufferType)
        {
            case Buffer.BufferType.BUFF:
                BufferUpdate();
                break;
            case Buffer.BufferType.DOT:
                DotUpdate();
                break;
            default:
                break;
        }
    }

    //<在buffer处理中显示buffer的UI
    public void AddBufferSuceefull()
    {
        //加成buff成功后调用
        m_accepter.BufferCareAddGroupIdBuffer(BUFFER_GROUP_ID, m_ActorData.m_ownerActor);

        // The group id has already been passed to the accepter above. Next come the add skill
        // behavior and the add animation, then the freeze or speed change that Destroy later
        // reverses.
        GlobalFunction.DoSkillBehavior(m_ActorData.m_ownerActor, m_bufferNode, m_ActorData, m_BufferAddSuceefullEffectId, m_accepter.gameObject);
        GlobalFunction.ProductAnimEffectToObj(m_accepter.gameObject, m_BufferAddSuceefullAnimationId);//播放添加buff成功后的特效
        if (m_BuffCareType == BufferCareType.FREEZE)
        {
            m_accepter.ApplyFreeze();
        } else if (BufferCareSpeed())
        {
            // Both normal and skill animations take the accepter's current MOVE_ACTION_SPEED;
            // Destroy calls RecoverAnimationSpeed for the same two types.
            m_accepter.m_actionManager.SetAnimationSpeed(ActionData.Type.Normal, m_accepter.MOVE_ACTION_SPEED);
            m_accepter.m_actionManager.SetAnimationSpeed(ActionData.Type.Skill, m_accepter.MOVE_ACTION_SPEED);
        }
        // The floating text is shown only for a positive text effect id. It is anchored to the
        // head node, or to the dragon node when the accepter is a dragon boss, and has an empty
        // string.
        if (m_BufferAddSuceefullDymicTextEffectId > 0)
        {
            GameObject dummyObje = m_accepter.m_animationViewer.GetNodeObjByName(m_accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
            GlobalFunction.CreateAndShowBattleInfoText(dummyObje,
                string.Empty, m_BufferAddSuceefullDymicTextEffectId, m_ActorData.m_layer);
        }
    }

    public bool BufferCareSpeed()
    {
        // Treats ATTRIBUTE effects whose param1 is 3 as animation speed effects. This is the same
        // param1 that ProcessBufferCareAttribute compares with the attribute type.
        return m_BuffCareType == BufferCareType.ATTRIBUTE && m_param1 == 3;
    }

    public void DotDetonateEffect()
    {
        //引爆DOT
        if (m_BufferType == BufferType.DOT)
        {
            // Detonation works only for a DOT: it runs the detonate behavior once and then removes
            // the effect, so any remaining ticks are dropped.
            GlobalFunction.DoSkillBehavior(
               m_ActorData.m_ownerActor,//作用者
               m_bufferNode,
               m_ActorData,
               m_DotDetonateEffect,
               m_accepter.gameObject);//使用技能目标
            Destroy();
        }
    }

    /// <summary>
    /// Runs one DOT tick's skill behavior, with the owner as the actor and the accepter as the
    /// target.
    /// </summary>
    public void DoDotEffect()
    {
        //DOT特效
        GlobalFunction.DoSkillBehavior(
            m_ActorData.m_ownerActor,//作用者
            m_bufferNode,
            m_ActorData,
            m_DOTEffectId,
            m_accepter.gameObject);//使用技能目标

    }
    private void BufferUpdate()
    {
        // m_LastBufferEffectTime is the cooldown for HpChange and DoFunction. It is reduced only
        // here, so it never counts down for a DOT. It starts at 0, so the first trigger needs at
        // least one frame to pass.
        m_LastBufferEffectTime -= Time.deltaTime;
        m_BufferLifeTime -= Time.deltaTime;
        // The check uses <=, so a lifetime set to exactly 0 is removed on the next unpaused frame.
        if (m_BufferLifeTime <= 0.0f)
        {
            Destroy();
        }
    }

    public void ZeroBufferLifeTime()
    {
        // A BUFF is then destroyed on its next Update. A DOT instead ticks once on its next Update
        // and is destroyed only if its count runs out.
        m_BufferLifeTime = 0.0f;
    }

    /// <summary>
    /// Returns the amount to add to baseValue, not the new value; 0 means no change. For example,
    /// param3 = 20 with base 150 gives 30 in PERCENT mode, 20 in ABS mode, and 0.2 in PERCENT_ABS
    /// mode regardless of the base.
    /// </summary>
    public float ProcessBufferCareAttribute(float baseValue, Actor.ActorAttribute type)
    {
        float addvalue = 0.0f;
        if (m_BufferType == BufferType.BUFF && m_BuffCareType == BufferCareType.ATTRIBUTE)
        {
            // param2 selects the mode and param3 is the amount. A NONE mode or an unknown mode
            // leaves addvalue at 0.
            BufferFixMode Mode = (BufferFixMode)m_param2;
            int absValue = m_param3;

            if (m_param1 == (int)type)
            {
                switch (Mode)
                {
                    case BufferFixMode.ABS:
                        addvalue = absValue;
                        break;
                    case BufferFixMode.PERCENT:
                        addvalue = baseValue * absValue / 100.0f;
                        break;
                    case BufferFixMode.PERCENT_ABS:
                        addvalue = absValue / 100.0f;//主要针对加速这样的特性
                        break;
                }
                return addvalue;
            }
        }

        return addvalue;
    }

    public float ProcessBufferCareShield(float damage)
    {
        // For SHIELD, param1 is the remaining absorb amount and is changed in place. With a shield
        // of 50, a hit of 80 lets 30 through and removes the effect, while a hit of 30 lets 0
        // through and leaves 20.
        float applyDamage = damage;
        if (m_BufferType == BufferType.BUFF && m_BuffCareType == BufferCareType.SHIELD)
        {
            float shieldVal = m_param1;
            if (shieldVal >= damage)
            {
                shieldVal -= damage;
                applyDamage = 0;
            }
            else
            {
                applyDamage = damage - shieldVal;
                shieldVal = 0;
            }
            // Casting to int truncates the remainder: a shield of 50 hit for 10.5 keeps 39, not
            // 39.5.
            m_param1 = (int)shieldVal;

            if (m_param1 <= 0)
            {
                Destroy();
            }
            return applyDamage;
        }
        return applyDamage;
    }

    /// <summary>
    /// Returns true when one charge is used up. If param2 is 1, the skill matching this effect's
    /// own skill id is excluded and gets false. param1 holds the charges: with param1 = 2, the
    /// first two calls return true, and the third finds 0, destroys the effect and returns false.
    /// </summary>
    public bool ProcessBufferCareAutoSkillCd(int skillId)
    {
        bool isAutoSkillCd = false;
        if (m_BufferType == BufferType.BUFF && m_BuffCareType == BufferCareType.AUTO_SKILL_CD)
        {
            if (m_param2 == 1)
            {//限制技能的cd
                if (m_ActorData.m_skillId == skillId)
                {
                    return false;
                }
            }
            if (m_param1 > 0)
            {
                m_param1 -= 1;
                return true;
            }
            if (m_param1 <= 0)
            {
                Destroy();
            }
        }
        return isAutoSkillCd;
    }

    public void ProcessBufferCareMeleeHit(Actor actor, Actor hitActor)
    {
        if (m_BufferType == BufferType.BUFF && m_BuffCareType == BufferCareType.MELEE_HIT_TRIGGER)
        {
            // param1 is a percent chance and param2 the skill behavior id, which the actor casts
            // on hitActor with fresh ActorData from this effect's skill id and level. Random.Range
            // for floats includes both ends. This check uses strict <, so param1 = 0 never fires,
            // while the <= checks below can.
            float test = Random.Range(0.0f, 1.0f);
            float trgerPercent = (float)m_param1 / 100.0f;
            if (test < trgerPercent)
            {
                if (m_param2 > 0)
                {
                    ActorData status = GlobalFunction.CreateActorData(actor, actor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                    GlobalFunction.DoSkillBehavior(
                      actor,//作用者
                      actor.gameObject,
                      status,
                      m_param2,
                      hitActor.gameObject);//使用技能目标
                }
            }
        }
    }

    /// <summary>
    /// The same chance pattern as the melee hit trigger, but the target is the attacker that dealt
    /// the melee damage.
    /// </summary>
    public void ProcessBufferCareMeleeDamage(Actor actor, Actor attackActor)
    {
        if (m_BufferType == BufferType.BUFF && m_BuffCareType == BufferCareType.MELEE_DAMAGE_TRIGGER)
        {
            float test = Random.Range(0.0f, 1.0f);
            float trgerPercent = (float)m_param1 / 100.0f;
            if (test < trgerPercent)
            {
                if (m_param2 > 0)
                {
                    ActorData status = GlobalFunction.CreateActorData(actor, actor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                    GlobalFunction.DoSkillBehavior(
                      actor,//作用者
                      actor.gameObject,
                      status,
                      m_param2,
                      attackActor.gameObject);//使用技能目标
                }
            }
        }
    }

    /// <summary>
    /// The same chance pattern, fired on a critical hit against hitActor.
    /// </summary>
    public void ProcessBufferCareCrit(Actor actor, Actor hitActor)
    {
        if (m_BufferType == BufferType.BUFF && m_BuffCareType == BufferCareType.CRIT_TRIGGER)
        {
            float test = Random.Range(0.0f, 1.0f);
            float trgerPercent = (float)m_param1 / 100.0f;
            if (test < trgerPercent)
            {
                if (m_param2 > 0)
                {
                    ActorData status = GlobalFunction.CreateActorData(actor, actor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                    GlobalFunction.DoSkillBehavior(
                      actor,//作用者
                      actor.gameObject,
                      status,
                      m_param2,
                      hitActor.gameObject);//使用技能目标
                }
            }
        }
    }

    /// <summary>
    /// The roll uses &lt;=, and the behavior is cast by the actor on itself.
    /// </summary>
    public void ProcessBufferCareActorDie(Actor actor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.DIE_TRIGGER)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 > 0)
                    {
                        ActorData status = GlobalFunction.CreateActorData(actor, actor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                        GlobalFunction.DoSkillBehavior(
                          actor,//作用者
                          actor.gameObject,
                          status,
                          m_param2,
                          actor.gameObject);//使用技能目标
                    }
                }
            }
        }
    }

    /// <summary>
    /// On a dodge, the actor casts param2 on the attacker if the param1 percent roll passes.
    /// </summary>
    public void ProcessBufferCareActorDodge(Actor actor, Actor attackActor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.DODGE_TRIGGER)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 > 0)
                    {
                        ActorData status = GlobalFunction.CreateActorData(actor, actor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                        GlobalFunction.DoSkillBehavior(
                          actor,//作用者
                          actor.gameObject,
                          status,
                          m_param2,
                          attackActor.gameObject);//使用技能目标
                    }
                }
            }
        }
    }

    /// <summary>
    /// The same as the dodge trigger, for the OFFSET_TRIGGER care type.
    /// </summary>
    public void ProcessBufferCareActorOffset(Actor actor, Actor attackActor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.OFFSET_TRIGGER)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 > 0)
                    {
                        ActorData status = GlobalFunction.CreateActorData(actor, actor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                        GlobalFunction.DoSkillBehavior(
                          actor,//作用者
                          actor.gameObject,
                          status,
                          m_param2,
                          attackActor.gameObject);//使用技能目标
                    }
                }
            }
        }
    }


    /// <summary>
    /// Returns an extra amount, not a total: param1 = 50 with base 8 gives 4. Any other type gives
    /// 0.
    /// </summary>
    public float ProcessBufferCareActorSpAdd(float baseValue)
    {
        float addValue = 0.0f;
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.SP_ADD)
            {
                float spAddPercent = (float)m_param1 / 100.0f;
                addValue = spAddPercent * baseValue;
            }
        }
        return addValue;
    }

    /// <summary>
    /// When a command skill is used, the param1 percent roll fires param2, with the actor as both
    /// caster and target.
    /// </summary>
    public void ProcessBufferCareActorUseCommondSkill(Actor actor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.CMOMOND_SKILL_TRIGGER)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 > 0)
                    {
                        ActorData status = GlobalFunction.CreateActorData(actor, actor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                        GlobalFunction.DoSkillBehavior(
                          actor,//作用者
                          actor.gameObject,
                          status,
                          m_param2,
                          actor.gameObject);//使用技能目标
                    }
                }
            }
        }
    }

    /// <summary>
    /// The same as the command skill trigger, fired for auto skills.
    /// </summary>
    public void ProcessBufferCareActorUseAutoSkill(Actor actor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.AUTO_SKILL_TRIGGER)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 > 0)
                    {
                        ActorData status = GlobalFunction.CreateActorData(actor, actor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                        GlobalFunction.DoSkillBehavior(
                          actor,//作用者
                          actor.gameObject,
                          status,
                          m_param2,
                          actor.gameObject);//使用技能目标
                    }
                }
            }
        }
    }

    /// <summary>
    /// Four filters must all pass before param5 fires. param1 picks the side (0 any, 1 same tag as
    /// the accepter, 2 different tag, any other value rejects). param2 is the army save id. param3
    /// is compared with the unit's DBSaveId. param4 is the attack attribute. A 0 in param2 to
    /// param4 means any value.
    /// </summary>
    public void ProcessBufferCareActorCreate(Actor createActor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.UnitCreate)
            {
                bool SideOk = false;
                if (m_param1 == 0)
                {
                    SideOk = true;
                }
                else if (m_param1 == 1 && m_accepter.tag == createActor.tag)
                {
                    SideOk = true;
                }
                else if (m_param1 == 2 && m_accepter.tag != createActor.tag)
                {
                    SideOk = true;
                }
                if (!SideOk)
                {
                    return;
                }


                bool saveIdOK = false;
                bool templetIdOK = false;
                VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(createActor.m_unitAttributId);
                if (unitAttribute != null)
                {
                    VelbeRio.Table.Tab_DBArmyTroopSave dbArmy = VelbeRio.Table.TableManager.GetDBArmyTroopSaveByID(unitAttribute.DBSaveId);
                    if (dbArmy != null)
                    {
                        // Even when param2 is 0, saveIdOK is set only if the army row was found.
                        if (m_param2 == 0)
                        {
                            saveIdOK = true;
                        }
                        else if (m_param2 == dbArmy.UnitSaveId)
                        {
                            saveIdOK = true;
                        }
                    }

                    if (m_param3 == 0)
                    {
                        templetIdOK = true;
                    }
                    else if (m_param3 == unitAttribute.DBSaveId)
                    {
                        templetIdOK = true;
                    }
                }
                // If the unit attribute row is missing, saveIdOK stays false and this returns
                // early. That is what keeps the unitAttribute read below from running on null.
                if (!saveIdOK)
                {
                    return;
                }

                if (!templetIdOK)
                {
                    return;
                }

                bool publicAttributeIdOK = false;
                VelbeRio.Table.Tab_PublicAttribute publicAttributeData =
                    VelbeRio.Table.TableManager.GetPublicAttributeByID(unitAttribute.PublicAttribute);
                if (publicAttributeData != null)
                {
                    if (m_param4 == 0)
                    {
                        publicAttributeIdOK = true;
                    }
                    else if (m_param4 == publicAttributeData.AtkAttribute)
                    {
                        publicAttributeIdOK = true;
                    }
                }
                // A missing public attribute row fails this filter even when param4 is 0.
                if (!publicAttributeIdOK)
                {
                    return;
                }
                if (m_param5 > 0)
                {
                    ActorData status = GlobalFunction.CreateActorData(m_accepter, createActor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                    GlobalFunction.DoSkillBehavior(
                      m_accepter,//作用者
                      m_accepter.gameObject,
                      status,
                      m_param5,
                      createActor.gameObject);//使用技能目标
                }
            }
        }
    }

    /// <summary>
    /// Rolls the param1 percent chance first and then checks the side filter in param2, which uses
    /// the same codes as UnitCreate. The dead actor is used only for the tag comparison; param3 is
    /// cast by the accepter on itself.
    /// </summary>
    public void ProcessBufferCareActorDead(Actor deadActor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.UnitDead)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    bool checkRange = false;
                    if (m_param2 == 0)
                    {
                        checkRange = true;
                    }
                    else if (m_param2 == 1 && m_accepter.tag == deadActor.tag)
                    {
                        checkRange = true;
                    }
                    else if (m_param2 == 2 && m_accepter.tag != deadActor.tag)
                    {
                        checkRange = true;
                    }
                    if (!checkRange)
                    {
                        return;
                    }
                    if (m_param3 > 0)
                    {
                        ActorData status = GlobalFunction.CreateActorData(m_accepter, m_accepter, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                        GlobalFunction.DoSkillBehavior(
                          m_accepter,//作用者
                          m_accepter.gameObject,
                          status,
                          m_param3,
                          m_accepter.gameObject);//使用技能目标
                    }
                }
            }
        }
    }




    /// <summary>
    /// The chance is rolled before the group is compared, so it is rolled for every group id. It
    /// returns true only when the roll passes and groupId equals param2.
    /// </summary>
    public bool BufferCareImmuneGroupIdBuff(int groupId)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.ImmuneGroupIdBuff)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (groupId == m_param2)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// After the param1 percent roll, it heals param2 percent of the damage. For example, damage
    /// 200 with param2 = 15 heals 30 and shows "30" as text type 2 on the accepter's layer. A
    /// result of 0 or less shows nothing and heals nothing.
    /// </summary>
    public void BufferCareVampire(float damage)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.Vampire)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    float vampirePercent = (float)m_param2 / 100.0f;
                    float curecure = damage * vampirePercent;
                    if (curecure > 0)
                    {

                        GameObject dummyObje = m_accepter.m_animationViewer.GetNodeObjByName(m_accepter.IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
                        GlobalFunction.CreateAndShowBattleInfoText(dummyObje,
                             string.Empty + (int)curecure, 2, m_accepter.gameObject.layer);

                        m_accepter.OnApplyCure(curecure, m_accepter);
                    }
                }

            }
        }

    }

    /// <summary>
    /// The accepter casts param2 at the hurt actor, with ActorData pairing the accepter and that
    /// actor.
    /// </summary>
    public void BufferCareWeaponBoxOrBulletHit(Actor hurtActor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.WeaponBoxOrBulletHit)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 > 0)
                    {
                        ActorData status = GlobalFunction.CreateActorData(m_accepter, hurtActor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                        GlobalFunction.DoSkillBehavior(
                          m_accepter,//作用者
                          m_accepter.gameObject,
                          status,
                          m_param2,
                          hurtActor.gameObject);//使用技能目标
                    }
                }
            }
        }
    }

    /// <summary>
    /// On true, fixCostSp holds the new cost; on false it is left as the caller passed it. param2 =
    /// 0 makes the skill free. Otherwise the cost is scaled and truncated, so cost 35 with param2 =
    /// 50 gives 17.
    /// </summary>
    public bool BufferCareSkillCostSp(int costSp, ref int fixCostSp)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.SkillCostSp)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 == 0)
                    {
                        fixCostSp = 0;
                    }
                    else
                    {
                        fixCostSp = (int)((float)costSp * ((float)m_param2 / 100.0f));
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// param2 must equal the BufferHurtManagerCard value that was entered; param3 is then cast at
    /// the attacker.
    /// </summary>
    public void BufferCareEntryHurtManager(BufferHurtManagerCard type, Actor AttackActor)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.EntryHurtManager)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 == (int)type)
                    {
                        if (m_param3 > 0)
                        {
                            ActorData status = GlobalFunction.CreateActorData(m_accepter, AttackActor, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                            GlobalFunction.DoSkillBehavior(
                              m_accepter,//作用者
                              m_accepter.gameObject,
                              status,
                              m_param3,
                              AttackActor.gameObject);//使用技能目标
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires param3 at the sender when the group id just added equals param2. AddBufferSuceefull
    /// passes this effect's own group id through the accepter.
    /// </summary>
    public void BufferCareAddGroupIdBuffer(int groupId, Actor sender)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.AddGroupIdBuff)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (m_param2 == groupId)
                    {
                        if (m_param3 > 0)
                        {
                            ActorData status = GlobalFunction.CreateActorData(m_accepter, sender, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                            GlobalFunction.DoSkillBehavior(
                              m_accepter,//作用者
                              m_accepter.gameObject,
                              status,
                              m_param3,
                              sender.gameObject);//使用技能目标
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires only when HP falls through the param2 percent line during this change. Both
    /// percentages are truncated: with max 1000, a drop from 520 (52) to 480 (48) crosses 50. It
    /// then starts a cooldown of param3 seconds, and param4 is cast on the accepter itself.
    /// </summary>
    public void BufferCareHpChangeBuffer(float lastHp, float curHp)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.HpChange)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    int lastPercent = (int)((lastHp / m_accepter.MAX_HP) * 100.0f);
                    int curPercent = (int)((curHp / m_accepter.MAX_HP) * 100.0f);
                    if (curPercent < m_param2 && lastPercent >= m_param2)
                    {
                        // While the cooldown is 0 or more, crossings are ignored. Only
                        // BufferUpdate lowers it, so a paused battle holds it still.
                        if (m_LastBufferEffectTime < 0)
                        {
                            m_LastBufferEffectTime = m_param3;
                            if (m_param4 > 0)
                            {
                                ActorData status = GlobalFunction.CreateActorData(m_accepter, m_accepter, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                                GlobalFunction.DoSkillBehavior(
                                  m_accepter,//作用者
                                  m_accepter.gameObject,
                                  status,
                                  m_param4,
                                  m_accepter.gameObject);//使用技能目标
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches FunctionId against param2 and uses the same param3 cooldown and param4 self-cast as
    /// HpChange.
    /// </summary>
    public void BufferCareDoFunction(int FunctionId)
    {
        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.DoFunction)
            {
                float test = Random.Range(0.0f, 1.0f);
                float trgerPercent = (float)m_param1 / 100.0f;
                if (test <= trgerPercent)
                {
                    if (FunctionId == m_param2)
                    {
                        if (m_LastBufferEffectTime < 0)
                        {
                            m_LastBufferEffectTime = m_param3;
                            if (m_param4 > 0)
                            {
                                ActorData status = GlobalFunction.CreateActorData(m_accepter, m_accepter, m_ActorData.m_skillId, m_ActorData.m_skillLv);
                                GlobalFunction.DoSkillBehavior(
                                  m_accepter,//作用者
                                  m_accepter.gameObject,
                                  status,
                                  m_param4,
                                  m_accepter.gameObject);//使用技能目标
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike IsBufferCareGod, this check and the two below ignore BufferType, so a DOT row with
    /// one of these care types also reports true.
    /// </summary>
    public bool IsBufferCareDread()
    {

        if (m_BuffCareType == BufferCareType.DREAD)
        {
            return true;
        }
        return false;
    }

    public bool IsBufferCareStopAutoSkillCDUpdate()
    {

        if (m_BuffCareType == BufferCareType.STOP_AUTOSKILL_CD)
        {
            return true;
        }
        return false;
    }

    public bool IsBufferCareVanish()
    {

        if (m_BuffCareType == BufferCareType.VANISH)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both GOD and CONMOND_SKILL_GOD count here, but only on a BUFF.
    /// </summary>
    public bool IsBufferCareGod()
    {

        if (m_BufferType == BufferType.BUFF)
        {
            if (m_BuffCareType == BufferCareType.GOD || m_BuffCareType == BufferCareType.CONMOND_SKILL_GOD)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Called from InitBuffer after the destroy rules are set; its body is empty.
    /// </summary>
    public void InitBufferCare(BufferCareType careType)
    {

    }

    //<结束
    private void DotUpdate()
    {
        // A DOT ticks whenever its lifetime drops below 0. The tick fires before the count is
        // checked, so an OtCount of 0 or 1 still gives exactly one tick.
        m_BufferLifeTime -= Time.deltaTime;


        if (m_BufferLifeTime < 0.0f)
        {
            m_DotCount--;
            DoDotEffect();

            if (m_DotCount <= 0)
            {
                Destroy();
            }
            else
            {
                // The lifetime resets to the full period and any overshoot is dropped, so each
                // tick lands slightly later than a whole number of periods.
                m_BufferLifeTime = m_BufferMaxLifeTime;
            }
        }
    }

    /// <summary>
    /// These values are cast from the row's BuffEffectType, so renumbering them would change the
    /// meaning of existing table rows.
    /// </summary>
    public enum BufferCareType : int
    {
        NONE = 0,
        ATTRIBUTE = 1,
        SHIELD = 2,
        VANISH = 3,//消失
        FREEZE = 4,
        MELEE_HIT_TRIGGER = 5,//近战触发器
        DIE_TRIGGER = 6,
        SP_ADD = 7,
        CMOMOND_SKILL_TRIGGER = 8,
        GOD = 9,
        DODGE_TRIGGER = 10,

        OFFSET_TRIGGER = 11,
        AUTO_SKILL_TRIGGER = 12,
        AUTO_SKILL_CD = 13,
        MELEE_DAMAGE_TRIGGER = 14,
        CRIT_TRIGGER = 15,
        CONMOND_SKILL_GOD = 16,
        DREAD = 17,
        STOP_AUTOSKILL_CD = 18,
        Destroy_Remove_All_Force = 19,
        UnitCreate = 20,
        UnitDead = 21,
        ImmuneGroupIdBuff = 22,
        Vampire = 23,
        WeaponBoxOrBulletHit = 24,
        SkillCostSp = 25,
        EntryHurtManager = 26,
        AddGroupIdBuff = 27,
        HpChange = 28,
        DoFunction = 29,
    }

    /// <summary>
    /// CountDestroyCare switches on the raw DestroyType int from the table, not on this enum.
    /// </summary>
    public enum DestroyType : int
    {
        NONE = 0,
        USE_SKILL = 1,
        BE_DAMAGE = 2,
        FINISHED_SKILL = 3,
    }

    /// <summary>
    /// Cast from the row's IsBuff field and exposed only through BUFFER_SUB_TYPE.
    /// </summary>
    public enum BufferSubType : int
    {
        NONE = 0,
        GOOD_BUFFER = 1,
        BAD_BUFFER = 2,
        OTHER = 3,
    }

    /// <summary>
    /// Selects which Update path runs; most care methods also act only for BUFF.
    /// </summary>
    public enum BufferType : int
    {
        NONE = 0,
        BUFF = 1,
        DOT = 2,
    }

    /// <summary>
    /// Cast from param2 in ProcessBufferCareAttribute: PERCENT scales the base, ABS adds param3,
    /// and PERCENT_ABS adds param3 divided by 100.
    /// </summary>
    public enum BufferFixMode : int
    {
        NONE = 0,
        PERCENT = 1,
        ABS = 2,
        PERCENT_ABS = 3,
    }

    /// <summary>
    /// Compared with param2 in BufferCareEntryHurtManager.
    /// </summary>
    public enum BufferHurtManagerCard : int
    {
        NONE = 0,
        STUN = 1,
        Dread = 2,
        KnockUp = 3,
        KnockFlyOrBack = 4,
    }
    //Buff Group
    private int m_BufferGroupId = -1;


    private BufferSubType m_BufferSubType;//增益减益								//读表1
    /// <summary>
    /// Defaults to BUFF, so a component whose InitBuffer returned early still takes the
    /// BufferUpdate path.
    /// </summary>
    private BufferType m_BufferType = BufferType.BUFF;										//buffer or do dot   

    private float m_BufferMaxLifeTime;//BUFFER的最大的生命值
    /// <summary>
    /// Counts down by frame time: the remaining duration for a BUFF, or the time left until the
    /// next tick for a DOT.
    /// </summary>
    private float m_BufferLifeTime;//BUFF生命值 |DOT生命值

    private int m_DotCount;//DOT的次数
    private int m_Priority;//BUFFER处理的优先级








    private int m_loopEffectId;//循环特效

    private int m_BufferAddSuceefullEffectId;//添加buff的时候的特效
    private int m_BufferAddSuceefullDymicTextEffectId;//添加buff的时候的伤害数字
    private int m_BuffDestroySuceefullEffectId;//buff删除的时候的特效

    private int m_BufferAddSuceefullAnimationId;//加血成功符合动画。动画里面有骨骼动作也会被播放
    private int m_BuffDestroySuceefullAnimationId;//buff删除的时候的动画特效


    private int m_DOTEffectId;//DOT特效
    private int m_DotDetonateEffect;//引爆dot的特效


    /// <summary>
    /// A bitmask built by CountDestroyCare: 2 means removed on skill use, 4 on damage, and 8 on
    /// skill finish.
    /// </summary>
    private int m_BufferDestroyCare = 0;//用于选择是否自动Destory Buffer

    /// <summary>
    /// Decides what the five params mean. For SHIELD, m_param1 is the remaining absorb amount, and
    /// for AUTO_SKILL_CD it is the remaining charges; both change at runtime.
    /// </summary>
    private BufferCareType m_BuffCareType;
    //需要的参数，最多支持5个
    private int m_param1;
    private int m_param2;
    private int m_param3;
    private int m_param4;
    private int m_param5;


    /// <summary>
    /// The source row. RefreshBuffer reads BuffTime and OtCount from it again.
    /// </summary>
    private VelbeRio.Table.Tab_Buffer m_BufferData = null;

    //<以下为代码框架所需
    private void CountDestroyCare(int careType)
    {
        // Maps the table's raw destroy type to mask bits and subscribes the matching handlers: 1
        // is skill use, 2 is damage, 3 is both, and 4 is skill finish. Any other value leaves the
        // mask unchanged and subscribes nothing.
        switch (careType)
        {
            case 0:
                {
                    m_BufferDestroyCare = 0;
                    break;
                }
            case 1:
                {
                    //使用技能消失
                    m_BufferDestroyCare = 2;
                    m_accepter.m_eventManager.ActorOnUseSkill += ActorUseSkill;//注册回调函数
                    break;
                }
            case 2:
                {
                    //受伤消失
                    m_BufferDestroyCare = 4;
                    m_accepter.m_eventManager.ActorOnApplyDamage += ActorOnDamage;
                    break;
                }
            case 3:
                {
                    m_BufferDestroyCare = 2 | 4;
                    m_accepter.m_eventManager.ActorOnUseSkill += ActorUseSkill;
                    m_accepter.m_eventManager.ActorOnApplyDamage += ActorOnDamage;
                    break;
                }
            case 4:
                {
                    //使用技能完成
                    m_BufferDestroyCare = 8;
                    m_accepter.m_eventManager.ActorOnFinishedSkill += ActorFinishedSkill;
                    break;
                }

            default:
                break;
        }
    }

    private GameObject m_sender;//发送者或者是Skill的所有者
    private Actor m_accepter;//使用buff的actor
    private ActorData m_ActorData;//actor Data
    private GameObject m_bufferNode;
    private GameObject m_loopEffect;//循环特效
    /// <summary>
    /// Cooldown timer for HpChange and DoFunction; a trigger can fire only while it is below 0.
    /// </summary>
    private float m_LastBufferEffectTime = 0.0f;
}
