/*
 * Runs the timed game actions attached to one spawned effect. InitOperaterById stores the target
 * object and the shared EffectExParam, then CreateParam turns a Tab_EffectOperater row into
 * OperaterParam entries; id 7 expands into four other rows. Every Update hands each unfinished
 * entry to DoOperater, which picks a handler by funId. Most handlers count delayTime down and,
 * once it drops below zero, act once and set isOperater. The object is destroyed once every entry
 * is done and it has lived over 20 seconds.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

/// <summary>
/// One pending action. funId picks the handler, actionName feeds ids 1 and 2, delayTime is the
/// seconds left, effectTime is set only for id 6, and isOperater marks the action done.
/// </summary>
public class OperaterParam
{
    public int funId;
    public string actionName;

    public float delayTime;
    public float effectTime;
    public bool isOperater;
}

public class EffectOperater : MonoBehaviour 
{
    // Effect sequences of the building operations; each holds the action of the same number (3 rebuild, 4 level-up, 5 break-out).
    public static class EffectType { public const int SLGBUILD = 3, SLGUPDATABUILD = 4, SLGDEMOLITION = 5; }

    GameObject m_tragetObj;
    EffectExParam exParam;
    List<OperaterParam> m_operterParamList = new List<OperaterParam>();
    /// <summary>
    /// Seconds since Start, read by the 20 second destroy gate and by the 5 second check in
    /// DoShowCityLvUp.
    /// </summary>
    float m_lifeTime;

	void Start ()
    {
        m_lifeTime = 0.0f;
    }

    void Update()
    {
        // canDestroy reflects the state before this frame's handlers run, so an entry finishing
        // now allows destruction one frame later. An empty list counts as done.
        bool canDestroy = true;
        foreach (OperaterParam param in m_operterParamList)
        {
            if (!param.isOperater)
            {
                canDestroy = false;
            }
            UpdateOperaterParam(param);          
        }
        m_lifeTime += Time.deltaTime;
        // Even with every entry done, the object lingers until it has lived 20 seconds.
        if (canDestroy && m_lifeTime > 20f)
        {
            Destroy(gameObject);
        }
    }

    public void UpdateOperaterParam(OperaterParam param)
    {
        if (!param.isOperater)
        {
            DoOperater(param);
        }
    }

    void DoOperater(OperaterParam param)
    {
        // Ids with no case here, such as 9, do nothing each frame.
        switch (param.funId)
        {
            case 1://1播放角色动画,id[动作名~动作播放方式,延时时间]
                DoPlaySelfAction(param);
                break;
            case 2://2播放角色动画,id[动作名~动作播放方式,延时时间]
                DoPlayTargetAction(param);
                break;
            case 3:
                DoBuildRebuildOrUpgrade(param);
                break;
            case 4:
                DoBuildRebuildOrUpgrade(param);
                break;
            case 5:
                DoBuildBreakOut(param);
                break;
            case 6:
                DoFreeze(param);
                break;
            case 10:
                DoNextExploreResTip(param);
                break;
            case 11:
                DoRecoverArmy(param);
                break;
            case 12:
                DoLossArmy(param);
                break;
            case 13:
                DoPlayGeneralScale(param);
                break;
            case 14:
                DoShowCityLvUp(param);
                break;
            case 15:
                DoVipUnlockGoldMine(param);
                break;
        }
    }

    private void DoVipUnlockGoldMine(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        // The test is strictly below zero, so a delay of 0 fires on the first frame that advances
        // time.
        if (param.delayTime < 0)
        {
            NetworkBuilding.SendTerritoryBuildingUnlock(exParam.fid);
            param.isOperater = true;
        }
    }

    private void DoPlaySelfAction(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0)
        {
            PlayAction(param, this.gameObject);
            param.isOperater = true;
            return;
        }
    }

    /// <summary>
    /// Parses actionName as segments split by '|', each in the form name~mode, where mode "0" plays
    /// once and any other mode loops. The first segment starts at once; later ones are queued
    /// behind it. Example: "attack~0|idle~1" plays attack once, then queues idle as a loop. Nothing
    /// happens when go is null or no guider is found.
    /// </summary>
    void PlayAction(OperaterParam param, GameObject go)
    {
        if (go == null)
        {
            return;
        }

        ActionManagerGuider guider = go.GetComponent<ActionManagerGuider>();
        if (guider == null)
        {
            guider = go.GetComponentInChildren<ActionManagerGuider>();
        }
        if (guider != null)
        {
            string[] strs = param.actionName.Split('|');
            for (int i = 0; i < strs.Length; i++)
            {
                string str = strs[i];
                // Every segment needs a '~'. Without one, index is -1 and Substring(0, -1) throws
                // ArgumentOutOfRangeException.
                int index = str.IndexOf('~');
                int index1 = index + 1;
                string actionName = str.Substring(0, index);
                string actionValue = str.Substring(index1, str.Length - index1);
                bool isLoop = false;
                bool isPlayImmediately = false;
                if (actionValue.Equals("0"))
                {
                    isLoop = false;
                }
                else
                {
                    isLoop = true;
                }
                if (i == 0)
                {
                    isPlayImmediately = true;
                }
                else
                {
                    isPlayImmediately = false;
                }

                if (isPlayImmediately)
                {
                    if (isLoop)
                    {
                        guider.m_actionManager.PlayLoop(actionName);
                    }

                    else
                    {
                        guider.m_actionManager.Play(actionName);
                    }
                }

                else
                {
                    if (isLoop)
                    {
                        guider.m_actionManager.PlayQueuedLoop(actionName);
                    }

                    else
                    {
                        guider.m_actionManager.PlayQueued(actionName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as DoPlaySelfAction, but acts on m_tragetObj, the object handed to InitOperaterById.
    /// </summary>
    private void DoPlayTargetAction(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0)
        {
            PlayAction(param, m_tragetObj);
            param.isOperater = true;
            return;
        }
    }

    /// <summary>
    /// Handles ids 3 and 4. After the delay it applies the change locally through RebuildOperate,
    /// then sends the rebuild (3) or level-up (4) request when exParam exists. isOperater is set
    /// inside RebuildOperate, and only when exParam is non-null.
    /// </summary>
    private void DoBuildRebuildOrUpgrade(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0)
        {        
            RebuildOperate(param);
            if (param.funId == 3)
            {
                if (exParam != null)
                {
                    LobbyNetworkManager.SendRebuildFoothold(exParam.fid, exParam.buildId, exParam.coreId, exParam.preId1, exParam.preId2);
                }
            }
            else if (param.funId == 4)
            {
                if (exParam != null)
                {
                    LobbyNetworkManager.SendLevelUpFoothold(exParam.fid, exParam.buildId, exParam.coreId, exParam.preId1, exParam.preId2);
                }
            }
        }
    }

    public void RebuildOperate(OperaterParam param)
    {
        // Queues both tutorial build-finish events with a 1 second delay, one keyed by foothold id
        // and one by building id.
        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.DelayMissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILD_FINISH, exParam.fid, 1f);
        }

        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.DelayMissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILD_FINISH_CLASS, exParam.buildId, 1f);
        }
        if (exParam != null)
        {            
            // The foothold is changed and redrawn on the client before any server request goes
            // out. Its current building is then flagged as no longer new.
            SlgManager.ProcessFootholdChange(exParam.fid, exParam.buildId, null);
            ClientFoothold clientFoothold = SlgGame.Active.FindFhWithID(exParam.fid);
            SlgGame.Active.ChangeCleintFootholdMode(clientFoothold).PlayPointAnimation();

            LobbyNetworkManager.playerMisc.SetBuildingIsNew(clientFoothold.data.m_currentBuildId, false);
            param.isOperater = true;
        }
    }

    private void DoBuildUpgrad(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0)
        {
            SlgManager.ProcessFootholdChange(exParam.fid, exParam.buildId, null);
            ClientFoothold clientFoothold = SlgGame.Active.FindFhWithID(exParam.fid);
            SlgGame.Active.ChangeCleintFootholdMode(clientFoothold).PlayPointAnimation();
            LobbyNetworkManager.SendLevelUpFoothold(exParam.fid, exParam.buildId, exParam.coreId, exParam.preId1, exParam.preId2);
            param.isOperater = true;
        }
    }

    /// <summary>
    /// Id 5. After the delay it changes the foothold locally, removes its nearby boost effect, then
    /// sends the break-out request.
    /// </summary>
    private void DoBuildBreakOut(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0)
        {
            SlgManager.ProcessFootholdChange(exParam.fid, exParam.buildId, null);
            ClientFoothold clientFoothold = SlgGame.Active.FindFhWithID(exParam.fid);
            SlgGame.Active.ChangeCleintFootholdMode(clientFoothold);
            clientFoothold.RemoveNearBoostEffect();
            LobbyNetworkManager.SendBreakOutFoothold(exParam.fid);
            param.isOperater = true;
        }
    }

    private void DoFreeze(OperaterParam param)
    {
    }

    /// <summary>
    /// Ids 10, 11 and 12 share one pattern: wait out the delay, call the matching SlgManager
    /// routine once, then mark done. Ids 11 and 12 pass exParam.army and exParam.armyNum.
    /// </summary>
    private void DoNextExploreResTip(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0)
        {
            SlgManager.DoNextResTip();
            param.isOperater = true;
        }
    }

    private void DoRecoverArmy(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0)
        {
            SlgManager.DoRecoverArmy(exParam.army, exParam.armyNum);
            param.isOperater = true;
        }
    }

    private void DoLossArmy(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0)
        {
            SlgManager.DoLossArmy(exParam.army, exParam.armyNum);
            param.isOperater = true;
        }
    }

    /// <summary>
    /// Id 13 has no delay. It plays the fall-army animation on the target's ClientFoothold if one
    /// is present, and finishes on its first Update.
    /// </summary>
    private void DoPlayGeneralScale(OperaterParam param)
    {
        ClientFoothold clientFoothold = m_tragetObj.GetComponent<ClientFoothold>();
        if (clientFoothold)
        {
            clientFoothold.PlayAnimationAcceptFallArmy();
        }
        param.isOperater = true;
    }

    /// <summary>
    /// Id 14. After the delay, a building whose kind is the city kind waits until the main city
    /// level reaches 2 before finishing. While the level stays below 2 and lifetime exceeds 5
    /// seconds, Disconnect is called on each such frame. Other kinds finish at once. Without
    /// exParam or base data the entry never finishes.
    /// </summary>
    private void DoShowCityLvUp(OperaterParam param)
    {
        param.delayTime -= Time.deltaTime;
        if (param.delayTime < 0 && exParam != null)
        {
            Tab_BuildingBase baseData = DataTables.GetSlgBuildBaseData(exParam.buildId);
            if (baseData != null)
            {
                if (baseData.Kind == DataTables.GameConst.CityBuildingKind)
                {
                    int lv = GlobalFunction.GetMainCityLv();
                    if (lv >= 2)
                    {
                        param.isOperater = true;
                    }
                    else
                    {
                        if (m_lifeTime > 5.0f)
                        {
                            LobbyNetworkManager.Disconnect();
                        }
                    }
                }
                else
                {
                    param.isOperater = true;
                }
            }
        }
    }

    /// <summary>
    /// The target is stored before CreateParam because id 9 reads its parent. Any earlier entries
    /// are dropped.
    /// </summary>
    public void InitOperaterById(GameObject tragetObj, int id, EffectExParam exParam)
    {
        m_tragetObj = tragetObj;
        this.exParam = exParam;
        m_operterParamList.Clear();
        CreateParam(id);
    }

    /// <summary>
    /// An id without a row adds nothing. Parameter slots are table strings: slot 0 holds the delay
    /// for most ids, while ids 1 and 2 keep the action string in slot 0 and the delay in slot 1. Id
    /// 13 has no case, so its delay stays 0.
    /// </summary>
    public void CreateParam(int id)
    {
        Tab_EffectOperater data = TableManager.GetEffectOperaterByID(id);
        if (null != data)
        {
            OperaterParam param = new OperaterParam();
            string infoStr = data.GetParambyIndex(0);
            string infoStr1 = data.GetParambyIndex(1);
            string infoStr2 = data.GetParambyIndex(2);
            string infoStr3 = data.GetParambyIndex(3);
            param.funId = data.OperaterId;
            param.isOperater = false;
            switch (data.OperaterId)
            {
                case 1:
                    param.actionName = infoStr;
                    // InvariantCulture makes "0.5" parse the same under any system locale; a
                    // non-numeric string throws FormatException.
                    param.delayTime = float.Parse(infoStr1, CultureInfo.InvariantCulture);
                    break;
                case 2:
                    param.actionName = infoStr;
                    param.delayTime = float.Parse(infoStr1, CultureInfo.InvariantCulture);
                    break;
                case 3:
                    param.delayTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
                case 4:
                    param.delayTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
                case 5:
                    param.delayTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
                case 6:
                    param.effectTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
                // Id 7 is a composite. Its four slots are other operator ids, each built by a
                // recursive CreateParam call, and the 7 row itself is never added.
                case 7:
                    int effectId1 = int.Parse(infoStr);
                    int effectId2 = int.Parse(infoStr1);
                    int effectId3 = int.Parse(infoStr2);
                    int effectId4 = int.Parse(infoStr3);
                    CreateParam(effectId1);
                    CreateParam(effectId2);
                    CreateParam(effectId3);
                    CreateParam(effectId4);
                    break;
                case 9:
                    // Id 9 registers this effect object as a boost effect on the ClientFoothold of
                    // the target's parent. Its entry is still added, with funId 9.
                    ClientFoothold clientFoothold = m_tragetObj.transform.parent.GetComponent<ClientFoothold>();
                    if (clientFoothold != null)
                    {
                        clientFoothold.AddBoostEffect(this.gameObject);
                    }
                    else
                    {
                        Debug.LogError("can't find client foothold");
                    }
                    break;
                case 10:
                    param.delayTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
                case 11:
                    param.delayTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
                case 12:
                    param.delayTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
                case 14:
                    param.delayTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
                case 15:
                    param.delayTime = float.Parse(infoStr, CultureInfo.InvariantCulture);
                    break;
            }
            if (data.OperaterId != 7)
            {
                m_operterParamList.Add(param);
            }
        }
    }
}
