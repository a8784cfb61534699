//===============================================================
// 兵种数据
//===============================================================

using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data; 

/// <summary>
/// One troop of a formation as sent by the server: slot and enable flags, two short ids, skill ids
/// with their levels, sacrifice and extra-skill counters, and the model id that decides whether
/// command skills apply.
/// </summary>
[Serializable]
public class NwArmyTroop
{
    public byte m_id;                  // 在阵型中的index
    public byte m_enable;            // 是否激活该兵种 
    public short m_troopId;            // 基础信息中的兵种对应的troop表的id 用于显示
    public short m_UnitAttributeid;    // 比较重要的数据 兵种对应数值表中的id 用于做具体的数值计算
    public int[] m_autoskillid;
    public int[] m_autoskillLv;
    public int[] m_autoskillItemId;

    /// <summary>
    /// Private: outside code reaches the command skill ids only through GetEffectCommandSkillId,
    /// which hides them while no model is in effect.
    /// </summary>
    private int[] m_commondskillid;
    public int[] m_commondskillLv;

    public int[] m_passiveskillid;
    public int[] m_passiveskillLv;

    public int itemSacristyId = 0;//个人献祭的技能类型
    public int itemSacristyCount = 0;//献祭次数
    public int itemCommondId = 0;//额外的器械技能类型
    public int modelId = 0;//当前拥有的model效果类型

    /// <summary>
    /// 得到自己背包里的部队时装编号
    /// </summary>
    public int GetMySelfEffectModelId()
    {
        int effectModelId = 0;
        List<int> itemModels = PlayerItem.Inst.GetModel();
        List<int> itemEffectTimes = PlayerItem.Inst.GetModelEffectTime();
        int curTime = (int)Global.GetCurServerTime();
        // An effect time of 0 counts as never expiring; otherwise modelId is returned only while
        // the current server time has not passed it. E.g. effect time 1000: now 999 or 1000
        // returns modelId, now 1001 returns 0.
        int modelEffectTime = PlayerItem.Inst.GetEffectTimeByModelId(modelId);
        
        //时间大于当前时间或者为无限大
        if (curTime <= modelEffectTime || modelEffectTime == 0)
        {
            effectModelId = modelId;
        }
        return effectModelId;
    }

    /// <summary>
    /// Without an active model this returns a new array of the same length with every id 0, so the
    /// slot count is kept while no command skill id is exposed.
    /// </summary>
    public int[] GetEffectCommandSkillId()
    {
        if (GetMySelfEffectModelId() > 0)
        {
            return m_commondskillid;
        }
        else
        {
            return new int[m_commondskillid.Length];
        }
    }

    // 从服务器端的数据来
    public void FromSFSObject(ISFSObject data)
    {
        // Keys are short forms such as en, trid and uaid and must match what the server writes;
        // every field is overwritten, so a repeat read fully replaces the troop.
        m_id = data.GetByte("id");
        m_enable = data.GetByte("en");
        m_troopId = data.GetShort("trid");
        m_UnitAttributeid = data.GetShort("uaid");
        m_autoskillid = data.GetIntArray("autoskill");
        m_autoskillLv = data.GetIntArray("autoskillLv");
        m_autoskillItemId = data.GetIntArray("autoskillItemId");
        
        m_commondskillid = data.GetIntArray("commondskillid");
        m_commondskillLv = data.GetIntArray("commondskillLv");
        m_passiveskillid = data.GetIntArray("passiveskillid");
        m_passiveskillLv = data.GetIntArray("passiveskillLv");
        itemSacristyId = data.GetInt("itemSacristyId");
        itemSacristyCount = data.GetInt("itemSacristyCount");
        itemCommondId = data.GetInt("itemCommondId");
        modelId = data.GetInt("modelId");
    }
}
