/*
 * Holds plain attribute records for battle. HeroAttributeData keeps a hero's display fields plus a
 * current SP stored through EncodeFloatValue and clamped by CurSp, and UnitAttributeData is a
 * field-only record of a unit's stats, defences and resistances.
 */
using UnityEngine;
using VelbeRio;

/// <summary>
/// 英雄基本属性数据
/// </summary>
public class HeroAttributeData
{
    public EncodeFloatValue m_currSp = new EncodeFloatValue(); // current sp, encoded
    public string m_displayName;
    public int m_headIcon;
    public int m_soldier;
    public int m_vipLevel;

    public float m_spMax;

    /// <summary>
    /// The setter clamps into 0..m_spMax before storing, so with m_spMax 100 a write of 120 stores
    /// 100 and -5 stores 0. It then raises BattleSpChange with argument 0 on every write, even when
    /// the stored value is unchanged.
    /// </summary>
    public float CurSp
    {
        get
        {
            return m_currSp.FloatValue;
        }

        set
        {
            if (value < 0)
            {
                value = 0;
            }
            else if (value > m_spMax)
            {
                value = m_spMax;
            }

            m_currSp.FloatValue = value;

            DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleSpChange, 0);
        }
    }

    /// <summary>
    /// Copies name, icon, soldier and the SP cap from another record. Current SP keeps its old
    /// value until CurSp is next assigned, and that assignment clamps it to the new cap.
    /// </summary>
    public void Init(HeroAttributeData data)
    {
        m_displayName = data.m_displayName;
        m_headIcon = data.m_headIcon;
        m_soldier = data.m_soldier;
        m_spMax = data.m_spMax;
    }

    /// <summary>
    /// Writes m_currSp directly instead of through CurSp, so clearing raises no BattleSpChange
    /// event.
    /// </summary>
    public void Clear()
    {
        m_displayName = string.Empty;
        m_headIcon = 0;
        m_currSp.FloatValue = 0.0f;
        m_spMax = 0.0f;
    }
}

/// <summary>
/// 战场单位基本属性数据
/// </summary>
public class UnitAttributeData
{
    public int m_id; // unit type
    public int m_dbId; // unit DB key
    public int m_displayName;
    public int m_unit_desc; // 部队描述
    public int m_unit_feature; // 部队特点
    public int m_portrait;
    public string m_prefab;

    public int m_point;
    public int m_death;

    public int m_level;
    public int m_exp;
    public int m_coin;
    public int m_metal;
    public int m_soldier;
    public int m_power;
    public int m_powerMax;
    public int m_hp;
    public int m_hpMax;

    public float m_threshold;
    public int m_critRate;
    public int m_critDamage;
    public int m_phyDef;
    public int m_arcaneDef;
    public int m_fireDef;
    public int m_posionDef;
    public int m_thunderDef;
    public int m_iceDef;
    public int m_fireResist;
    public int m_posionResist;
    public int m_bleedResist;
    public int m_freezeResisit;
    public int m_slowResist;
    public int m_paralyzeResist;
    public int m_stunResist;
    public int m_knockbackResist;
}
