/*
 * Plays a table-driven sequence of effects, each after its own delay. CreateEffectSequenceObj
 * makes a new GameObject holding an EffectCreater and calls InitEffectCreate. That turns the
 * Tab_EffectSequence row into one EffectParam per positive effect id. Update counts each delay
 * down and spawns the effect on the creater or on an earlier spawned effect. It gives each effect
 * an EffectOperater sharing the same EffectExParam, and destroys its own object once every entry
 * is handled.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

/// <summary>
/// Context handed unchanged to every EffectOperater of a sequence. Build operators read the ids,
/// and army operators read army and armyNum.
/// </summary>
public class EffectExParam
{
    public int fid;
    public int buildId;
    public int coreId;
    public int preId1;
    public int preId2;
    public ClientArmyData army;
    public int armyNum;
}

public class EffectCreater : MonoBehaviour 
{
     
    private GameObject m_createObj;
    private EffectExParam m_exParam;
    /// <summary>
    /// Maps each spawned entry's 1-based slot index to its effect object, so later entries can
    /// target earlier ones.
    /// </summary>
    Dictionary<int, GameObject> m_effectSequenceMap = new Dictionary<int, GameObject>();
    List<EffectParam> m_effectParamList = new List<EffectParam>();

    void Start () 
    {
    }
	
	void Update ()
    {
        if (m_effectParamList.Count > 0) 
        {
            foreach (EffectParam param in m_effectParamList)
            {              
                UpdateEffectParam(param);
            }
        }

        // With an empty list CheckOver is true. A missing row, or one without positive effect ids,
        // therefore destroys the object on its first Update.
        if (CheckOver())
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 检查特效是否播放完成
    /// </summary>
    /// <returns>是否播放完成</returns>
    bool CheckOver()
    {
        foreach (EffectParam param in m_effectParamList)
        {
            if (!param.isCreate)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 逐个检查特效参数，是否到时间创建特效
    /// </summary>
    /// <param name="param">特效参数</param>
    void UpdateEffectParam(EffectParam param)
    {
        if (param.isCreate)
        {
            return;
        }
        param.delayTime -= Time.deltaTime;
        if (param.delayTime <= 0)
        {
            // A targetIndex not yet in the map, including 0, falls back to m_createObj. Example:
            // slot 2 with targetIndex 1 spawns on slot 1's effect once slot 1 exists.
            int targetIndex = param.targetIndex;
            GameObject createObj = m_createObj;
            if (m_effectSequenceMap.ContainsKey(targetIndex))
            {
                createObj = m_effectSequenceMap[targetIndex];
            }
            GameObject createEffectObj = GlobalFunction.ProductAnimEffectToObj(createObj, param.effectId);
            if (createEffectObj != null)
            {
                EffectOperater effectOperater = createEffectObj.AddComponent<EffectOperater>();
                // The operator's target is always m_createObj, even when the effect was spawned on
                // an earlier effect.
                effectOperater.InitOperaterById(m_createObj, param.operaterId, m_exParam);
                m_effectSequenceMap.Add(param.index, createEffectObj);
            }
            else
            {
                Debug.LogWarning("can't create effect error: effectID = " + param.effectId);
            }
            // Set even when spawning failed, so a failed entry counts as handled and is not
            // retried.
            param.isCreate = true;
        }
    }

    /// <summary>
    /// 由数据表初始化效果创建
    /// </summary>
    /// <param name="effectSequenceId">效果序列id</param>
    public void InitEffectCreate(GameObject creater, int effectSequenceId, EffectExParam exParam)
    {
        Tab_EffectSequence data = TableManager.GetEffectSequenceByID(effectSequenceId);
        if (null != data)
        {
            m_exParam = exParam;
            m_effectSequenceMap.Clear();
            m_effectParamList.Clear();
            for (int i = 0; i < data.GetEffectIdCount(); i++)
            {
                if (data.GetEffectIdbyIndex(i) > 0)
                {
                    EffectParam param = new EffectParam();
                    // Slots keep their table position, so skipped non-positive ids leave gaps.
                    // Valid ids at positions 0 and 2 become slots 1 and 3.
                    param.index = i + 1;
                    param.effectId = data.GetEffectIdbyIndex(i);
                    param.delayTime = data.GetDelayTimebyIndex(i);
                    param.targetIndex = data.GetTragetIndexbyIndex(i);
                    param.operaterId = data.GetOperaterIDbyIndex(i);
                    param.isCreate = false;
                    m_effectParamList.Add(param);
                }
            }
            m_createObj = creater;
        }
        // Runs one step at once, so entries with zero delay spawn during this call rather than on
        // the next frame.
        Update();
    }

    /// <summary>
    /// 向指定对象挂载创建特效机制
    /// </summary>
    /// <param name="creater">特效机制挂载对象</param>
    /// <param name="effectSequenceId">特效id</param>
    public static void CreateEffectSequenceObj(GameObject creater, int effectSequenceId, EffectExParam exParam = null)
    {
        CreateEffectSequenceObj(creater, effectSequenceId, exParam, true);
    }

    /// <summary>
    /// 向指定对象挂载创建特效机制
    /// </summary>
    /// <param name="creater">特效机制挂载对象</param>
    /// <param name="effectSequenceId">特效id</param>
    /// <param name="searchActionGuider">是否搜索ActionGuider来创建对象</param>
    public static void CreateEffectSequenceObj(GameObject creater, int effectSequenceId, EffectExParam exParam, bool searchActionGuider)
    {
        GameObject obj = new GameObject();
        EffectCreater effectCreater = obj.AddComponent<EffectCreater>();
        // If the creater has no ActionManagerGuider itself, the first child carrying one becomes
        // the creater. Otherwise the creater is kept as given.
        if (searchActionGuider)
        {
            ActionManagerGuider guider = null;
            guider = creater.GetComponent<ActionManagerGuider>();
            if (guider == null)
            {
                guider = creater.GetComponentInChildren<ActionManagerGuider>();
                if (guider != null)
                {
                    creater = guider.gameObject;
                }
            }
        }
        effectCreater.InitEffectCreate(creater, effectSequenceId, exParam);
    }
}
