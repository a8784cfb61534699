/*
 * Holds an actor's regular, command and passive skills, and its use methods refuse to start a
 * skill while another is active. InitSkillManager rebuilds the three lists from id and level lists
 * and registers the skills with the actor's AI manager. UseSkill and UseCommandSkill start a skill
 * and store it as the active one; SkillUpdate drives only that skill, and Update clears it once
 * the skill reports OVER. Update also ticks the cooldowns of non-passive regular skills and raises
 * SkillReady when one reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour
{
	public enum UseSkillResult
	{
        SKILL_CAN_USE = 0,
        SKILL_CD,
        SKILL_EXECUTING,
        SKILL_DISABLE,
        SKILL_CONDITION_FAILED,
        SKILL_CAN_NOT_FIND,
        OTHER_SKILL_ACTIVE,
        SKILL_USE_OK,
        SKILL_SP_NOT_ENOUGH,
        
	};
    public Actor m_actor;

    /// <summary>
    /// Raised with the skill id when a cooldown reaches zero in Update, or when a stopped skill's
    /// cooldown was zeroed by a buffer.
    /// </summary>
    public event System.Action<int> SkillReady;

    public Skill m_CurActiveSkill = null;

    public List<Skill> m_SkillList = new List<Skill>();
    public List<Skill> m_CommandSkillList = new List<Skill>();
    public List<Skill> m_PassiveSkillList = new List<Skill>();

    private void Start()
    {
        if (m_actor == null)
        {
            Debug.LogError("Can not find a actor !!!" + this.gameObject.name);
        }
        m_CurActiveSkill = null;
	}

    public void Reset()
    {
        m_CurActiveSkill = null;
    }

    /// <summary>
    /// Only m_SkillList cooldowns tick here, and they pause while the actor's stop check is true;
    /// this manager does not tick command skill cooldowns. Clearing an OVER skill here is what
    /// frees the slot after a skill ends through its link phase.
    /// </summary>
    private void Update()
    {
        for(int i= 0; i<m_SkillList.Count; i++)
        {
            if (! m_SkillList[i].IsPassiveSkill() && ! m_actor.BufferCareStopAutoSkillCd() && m_SkillList[i].SkillUpdateCd())
            {
                if(SkillReady !=  null)
			        SkillReady(m_SkillList[i].GetSkillId());
			}
        }
        if ( m_CurActiveSkill != null &&  m_CurActiveSkill.getSkillState() ==  Skill.STATE.OVER)
        {
            m_CurActiveSkill = null;
        }
	}
    /// <summary>
    /// The owner must call this each frame for the active skill's phase machine to advance, because
    /// Update does not call it.
    /// </summary>
    public void SkillUpdate()
    {
        if( m_CurActiveSkill != null )
        {
            m_CurActiveSkill.SkillUpdate();
        }
    }
    
    // Manager 
    public void InitSkillManager(List<int> skillList, List<int> commandSkillList, List<int> passiveSkillList, List<int> skillLvList, List<int> commandSkillLvList, List<int> passiveSkillLvList)
    {
        // Id slots of 0 or less are skipped, and each level list is read at the same index as its
        // ids. Only the command list checks that its level list is long enough, and it skips every
        // command skill when it is not.
        ClearSkillManager();

        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i] > 0)
            {
                Skill skill = new Skill();
                if (skill.SkillInit(m_actor, skillList[i], skillLvList[i]))
                {
                    AddSkill(skill);
                }
            }
        }
        
        for (int i = 0; i < commandSkillList.Count; i++)
        {
            if (commandSkillList[i] > 0)
            {
                Skill skill = new Skill();
                if (commandSkillLvList.Count >= commandSkillList.Count && skill.SkillInit(m_actor, commandSkillList[i], commandSkillLvList[i]))
                {
                    AddCommandSkill(skill);
                }
            }
        }

        for (int i = 0; i < passiveSkillList.Count; i++)
        {
            if (passiveSkillList[i] > 0)
            {
                Skill skill = new Skill();
                if (skill.SkillInit(m_actor, passiveSkillList[i], passiveSkillLvList[i]))
                {
                    AddPassiveSkill(skill);
                }
            }
        }
    }

    void AddPassiveSkill(Skill skill)
    {
        m_PassiveSkillList.Add(skill);
    }

    void AddCommandSkill(Skill skill)
    {
        m_CommandSkillList.Add(skill);
        if(m_actor != null && m_actor.m_aiManager != null)
        {
            m_actor.m_aiManager.RegisterCommandSkill(skill );
        }
    }

    void AddSkill(Skill skill)
    {
        m_SkillList.Add(skill);
        if (m_actor != null && m_actor.m_aiManager != null)
        {
            m_actor.m_aiManager.RegisterSkill(skill);
        }
    }

    /// <summary>
    /// Calls SkillDestroy for regular skills only, then empties all three lists and clears the AI
    /// manager's registrations.
    /// </summary>
    public void ClearSkillManager()
    {
        for (int i = 0; i < m_SkillList.Count; i ++)
        {
            m_SkillList[i].SkillDestroy();
        }
        ClearSkillList();
    }

    void ClearSkillList()
    {
        m_SkillList.Clear();
        m_CommandSkillList.Clear();
        m_PassiveSkillList.Clear();

        if (m_actor.m_aiManager)
        {
            m_actor.m_aiManager.UnregisterAllSkills();
        }
    }

    /// <summary>
    /// Searches regular skills only and returns 0 for an unknown id, the same value as for a ready
    /// skill.
    /// </summary>
    public float GetSkillCdTime(int Id)
    {
        foreach (Skill skill in m_SkillList)
        {
            if (skill != null && skill.GetSkillId() == Id)
            {
                return skill.GetSkillCdTime();
            }
        }
        return 0f;
    }
    
    public float GetSkillTableCdTime(int Id)
    {
        foreach (Skill skill in m_SkillList)
        {
            if (skill != null && skill.GetSkillId() == Id)
            {
                return skill.GetSkillTableCdTime();
            }
        }
        return 0f;
    }

    // use command skill
    public UseSkillResult UseCommandSkill(int Id, Actor skillTarget, bool isNeedPublicCd)
    {
        // Command skills always respect their cooldown and, unlike UseSkill, leave the skill's own
        // public cooldown flag unchanged; success fires the command skill buffer trigger. Only the
        // first skill with a matching id is checked.
        if (m_CurActiveSkill != null)
        {
            return UseSkillResult.OTHER_SKILL_ACTIVE;
        }
        UseSkillResult result;
        foreach (Skill skill in m_CommandSkillList)
        {
            if (skill != null && skill.GetSkillId() == Id)
            {
                result = skill.CanUseSkill(false );
                if (result == UseSkillResult.SKILL_CAN_USE)
                {
                    skill.StartUseSkill( skillTarget );

                    m_CurActiveSkill = skill;

                    if (isNeedPublicCd)
                    {
                        ProcessPublicCd();
                    }
                    // 技能触发器
                    m_actor.BufferUserCommondSkillTrigger();

                    return UseSkillResult.SKILL_USE_OK;
                }
                return result;
            }
        }
        return UseSkillResult.SKILL_CAN_NOT_FIND;
    }

    // use skill
    public UseSkillResult UseSkill(int Id, Actor skillTarget, bool isNeedPublicCd, bool ignoreCurCD )
    {
        // ignoreCurCD skips only the cooldown check. With isNeedPublicCd, every other regular
        // skill is flagged so that its next StartCoolDown adds the public cooldown; without it,
        // the used skill's own flag is cleared. When the actor's buffer applies to this id, the
        // skill's cooldown is zeroed when it stops.
        if( m_CurActiveSkill != null )
        {
            return UseSkillResult.OTHER_SKILL_ACTIVE;
        }
        UseSkillResult result;
        foreach(Skill skill in m_SkillList)
        {
            if(skill != null && skill.GetSkillId() == Id)
            {
                result = skill.CanUseSkill(ignoreCurCD );
                if (result == UseSkillResult.SKILL_CAN_USE)
                {
                    skill.StartUseSkill( skillTarget );
                  
                    m_CurActiveSkill = skill;

                    if (isNeedPublicCd)
                    {
                        ProcessPublicCd();
                    }else
                    {
                        skill.SetNeedPublicCd(false);
                    }
                    // 技能触发器
                    m_actor.BufferUserAutoSkillTrigger();

                    // 监测技能CD Buffer
                    if(m_actor.BufferCareAutoSkillCd(Id))
                    {
                        skill.SetBufferCareAutoSkillCd();
                    }

                    return UseSkillResult.SKILL_USE_OK;
                }
                return result;
            }
        }
        return UseSkillResult.SKILL_CAN_NOT_FIND;
    }

    /// <summary>
    /// A read-only check that maps SKILL_CAN_USE to SKILL_USE_OK and never ignores the cooldown.
    /// </summary>
    public UseSkillResult CanUseSkill(int Id)
    {
        if (m_CurActiveSkill != null)
        {
            return UseSkillResult.OTHER_SKILL_ACTIVE;
        }
        UseSkillResult result;
        foreach (Skill skill in m_SkillList)
        {
            if (skill != null && skill.GetSkillId() == Id)
            {
                result = skill.CanUseSkill(false );
                if (result == UseSkillResult.SKILL_CAN_USE)
                {
                    return UseSkillResult.SKILL_USE_OK;
                }
                return result;
            }
        }
        return UseSkillResult.SKILL_CAN_NOT_FIND;
    }

    public bool HasActiveSkill()
    {
        if (m_CurActiveSkill != null)
            return true;
        return false;
    }

    /// <summary>
    /// The flag stays set on each skill until a UseSkill call without the public cooldown clears it
    /// for that skill.
    /// </summary>
    public void ProcessPublicCd()
    {
        if(m_CurActiveSkill != null)
        {
            foreach (Skill skill in m_SkillList)
            {
                if (skill != null && skill.GetSkillId() != m_CurActiveSkill.GetSkillId() )
                {
                    skill.SetNeedPublicCd(true);
                }
            }
        }
    }

    public void StopCurrentSkill()
    {
        if(m_CurActiveSkill != null)
        {
            // True means a buffer zeroed the cooldown. Update's countdown only fires when a
            // positive value reaches zero and would never report this, so SkillReady is raised
            // here.
            if(m_CurActiveSkill.StopSkill())
            {
                if (SkillReady != null)
                { 
                    SkillReady(m_CurActiveSkill.GetSkillId());
                }
            }
            m_CurActiveSkill = null;
        }
    }

    /// <summary>
    /// Returns -1 when no skill is active.
    /// </summary>
    public int GetCurrentSkillId()
    {
        if(m_CurActiveSkill != null )
        {
            return m_CurActiveSkill.GetSkillId();
        }
        return -1;
    }

    public void ChangeCurrentSkillTarget(Actor actor)
    {
        if (m_CurActiveSkill != null)
        {
            m_CurActiveSkill.ChangeTarget(actor);
        }
    }

    public List<Skill> GetSkillList()
    {
        return m_SkillList;
    }

    public bool IsCurSkillIsRigidBody()
    {
        if (m_CurActiveSkill != null)
            return m_CurActiveSkill.IsRigidBody();
        return false;
    }

}
