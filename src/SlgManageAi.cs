/// <summary>
/// Picks target footholds for one owner and sends its registered armies to them, one army at a
/// time. Entering GetNodeInfo rebuilds NodeList with candidate footholds and their weights, then
/// switches straight to SendArmy, which clears every sent flag. In SendArmy, Update sends one
/// unsent army after each random delay: the army with the shortest path goes to the
/// highest-weighted node, or, when no node weighs at least 1, an army acts on its own. After each
/// dispatch the chosen node's adjusted weight drops. Once no army can be sent, the state becomes
/// Waiting until OwnerChange or BattleEnd start a new round.
/// </summary>
public class SlgManageAi : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// One candidate target foothold. m_weight comes from SlgGame.Active.GetFootholdWeight, and
    /// m_adjustedWeight starts equal to it and drops each time an army is sent there.
    /// </summary>
    public class NodeInfo
    {
        public byte m_id;
        public float m_weight;
        public float m_adjustedWeight;
    }
    public enum State
    {
        None,
        Waiting,
        GetNodeInfo,
        SendArmy
    }
    public Global.FthOwnerType OwnerType;

    /// <summary>
    /// Parallel to ArmySent: index i of both lists refers to the same army, so AddArmyAi and
    /// ClearArmyAi always change both together.
    /// </summary>
    private System.Collections.Generic.List<SlgArmyAi> ArmyAiList = new System.Collections.Generic.List<SlgArmyAi>();
    public System.Collections.Generic.Dictionary<byte, SlgManageAi.NodeInfo> NodeList = new System.Collections.Generic.Dictionary<byte, SlgManageAi.NodeInfo>();
    private System.Collections.Generic.List<bool> ArmySent = new System.Collections.Generic.List<bool>();

    private SlgManageAi.State m_currentState;

    private int DisposeFhIndex;
    /// <summary>
    /// Upper bound, in seconds, of the random pause between two dispatches.
    /// </summary>
    private float m_waitingTime = 2f;
    private float m_waitingTimer;

    public void AddArmyAi(SlgArmyAi ai)
    {
        ArmyAiList.Add(ai);
        ArmySent.Add(false);
    }
    public void ClearArmyAi()
    {
        ArmyAiList.Clear();
        ArmySent.Clear();
    }

    /// <summary>
    /// The setter's first switch does nothing, and the second runs the entry action of the new
    /// state. Assigning GetNodeInfo recalculates the nodes and then assigns SendArmy from inside
    /// the setter, so callers afterwards see SendArmy.
    /// </summary>
    public SlgManageAi.State CurrentState
    {
        get
        {
            return m_currentState;
        }
        set
        {
            switch (m_currentState)
            {
                case SlgManageAi.State.None:
                case SlgManageAi.State.Waiting:
                    break;
                case SlgManageAi.State.GetNodeInfo:
                    break;
                case SlgManageAi.State.SendArmy:
                    break;
                default:
                    break;
            }
            m_currentState = value;
            switch (m_currentState)
            {
                case SlgManageAi.State.None:
                case SlgManageAi.State.Waiting:
                    break;
                case SlgManageAi.State.GetNodeInfo:
                    // The node list must be rebuilt before SendArmy starts choosing targets from
                    // it.
                    CalcNodeList();
                    CurrentState = SlgManageAi.State.SendArmy;
                    break;
                case SlgManageAi.State.SendArmy:
                    // Every army becomes available again for the new round of dispatches.
                    ResetArmySent();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The state starts as None, the enum default, so this kicks off the first planning round.
    /// </summary>
    private void Start()
    {
        Reset();
    }
    private void Reset()
    {
        CurrentState = SlgManageAi.State.GetNodeInfo;
    }

    private void Update()
    {
        // While paused, neither the dispatch delay nor the sending advances.
        if (SlgManager.IsPaused)
        {
            return;
        }
        switch (CurrentState)
        {
            case SlgManageAi.State.None:
            case SlgManageAi.State.Waiting:
                break;
            case SlgManageAi.State.GetNodeInfo:
                break;
            case SlgManageAi.State.SendArmy:
                UpdateSendArmy();
                break;
            default:
                break;
        }
    }

    public void SetDontDestroy()
    {
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
    }
    public void DestroySelf()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// The arguments are not used. Only a manager in Waiting replans, so changes that happen
    /// mid-dispatch do not restart the current round.
    /// </summary>
    public void OwnerChange(byte id, Global.FthOwnerType lastType, Global.FthOwnerType currentType)
    {
        if (CurrentState != SlgManageAi.State.Waiting)
        {
            return;
        }
        CurrentState = SlgManageAi.State.GetNodeInfo;
    }
    public void BattleEnd(byte id, Global.FthOwnerType type)
    {
        if (CurrentState != SlgManageAi.State.Waiting)
        {
            return;
        }
        CurrentState = SlgManageAi.State.GetNodeInfo;
    }

    /// <summary>
    /// A foothold becomes a candidate by any of three independent tests: it is not owned but
    /// borders an owned foothold, it matches an entrance rule, or a thief stands on it. A foothold
    /// that matches more than one test is simply written again.
    /// </summary>
    private void CalcNodeList()
    {
        NodeList.Clear();
        System.Collections.Generic.List<NwFoothold> fhData = SlgManager.GetFhData();
        for (int i = 0; i < fhData.Count; i++)
        {
            NwFoothold fh = fhData[i];
            // Only the first owned neighbour matters; the break stops the search after it has been
            // added.
            if (OwnerType != fh.m_currentOwnerType)
            {
                for (int j = 0; j < fh.m_linkFT.Count; j++)
                {
                    NwFoothold nwFoothold2 = SlgManager.FindFhDataById(fh.m_linkFT[j]);
                    if (nwFoothold2 != null && nwFoothold2.m_currentOwnerType == OwnerType)
                    {
                        AddNodeList(fh);
                        break;
                    }
                }
            }
            VelbeRio.Table.Tab_BattleAttribute slgBuildBattleAttributeData = DataTables.GetSlgBuildBattleAttributeData(fh.m_currentBuildId);
            if (slgBuildBattleAttributeData != null)
            {
                // The foothold's Entrance matches this owner but someone else holds it.
                if (slgBuildBattleAttributeData.Entrance == (int)OwnerType && fh.m_currentOwnerType != OwnerType)
                {
                    AddNodeList(fh);
                }
                // The foothold is held by this owner, but its Entrance is non-zero and belongs to
                // another owner.
                if (slgBuildBattleAttributeData.Entrance != 0 && slgBuildBattleAttributeData.Entrance != (int)OwnerType && fh.m_currentOwnerType == OwnerType)
                {
                    AddNodeList(fh);
                }
            }
            // A thief's current foothold is added whatever its owner is.
            for (int k = 0; k < SlgManager.m_thiefList.Count; k++)
            {
                if (SlgManager.m_thiefList[k].playerData.m_curFhId == fh.m_id)
                {
                    AddNodeList(fh);
                    break;
                }
            }
        }
    }
    private void AddNodeList(NwFoothold fh)
    {
        SlgManageAi.NodeInfo nodeInfo = new SlgManageAi.NodeInfo();
        nodeInfo.m_id = fh.m_id;
        nodeInfo.m_weight = SlgGame.Active.GetFootholdWeight(fh, OwnerType);
        nodeInfo.m_adjustedWeight = nodeInfo.m_weight;
        // A repeated id replaces the entry with a fresh weight, which also resets any earlier drop
        // in the adjusted weight.
        if (!NodeList.ContainsKey(fh.m_id))
        {
            NodeList.Add(fh.m_id, nodeInfo);
        }
        else
        {
            NodeList[fh.m_id] = nodeInfo;
        }
    }
    /// <summary>
    /// Returns null when NodeList is empty. On equal weights the first entry in enumeration order
    /// wins, because only a strictly greater weight replaces it.
    /// </summary>
    private SlgManageAi.NodeInfo GetNodeOfHighestWeight()
    {
        SlgManageAi.NodeInfo nodeInfo = null;
        foreach (System.Collections.Generic.KeyValuePair<byte, SlgManageAi.NodeInfo> current in NodeList)
        {
            if (nodeInfo == null)
            {
                nodeInfo = current.Value;
            }
            else
            {
                if (current.Value.m_adjustedWeight > nodeInfo.m_adjustedWeight)
                {
                    nodeInfo = current.Value;
                }
            }
        }
        return nodeInfo;
    }

    /// <summary>
    /// DisposeFhIndex cycles 0→1→2→0 through the entrance, barrack and town footholds. It only
    /// moves on when a dispatch reports success.
    /// </summary>
    private NwFoothold GetCurrentDisposeFh()
    {
        NwFoothold result = null;
        switch (DisposeFhIndex)
        {
            case 0:
                result = SlgManager.GetEntranceFh(OwnerType);
                break;
            case 1:
                result = SlgManager.GetFhViaBuildingKind(DataTables.GameConst.BarrackBuildingKind);
                break;
            case 2:
                result = SlgManager.GetFhViaBuildingKind(DataTables.GameConst.TownBuildingKind);
                break;
        }
        return result;
    }

    private void UpdateCurrentDisposeFh()
    {
        this.DisposeFhIndex++;
        if (this.DisposeFhIndex >= 3)
        {
            this.DisposeFhIndex = 0;
        }
    }

    public void ResetArmySent()
    {
        for (int i = 0; i < ArmySent.Count; i++)
        {
            ArmySent[i] = false;
        }
    }
    private bool HasUnsentArmy()
    {
        for (int i = 0; i < ArmySent.Count; i++)
        {
            if (!ArmySent[i])
            {
                return true;
            }
        }
        return false;
    }
    private System.Collections.Generic.List<SlgArmyAi> GetUnsentArmyList()
    {
        System.Collections.Generic.List<SlgArmyAi> list = new System.Collections.Generic.List<SlgArmyAi>();
        for (int i = 0; i < ArmySent.Count; i++)
        {
            if (!ArmySent[i])
            {
                list.Add(ArmyAiList[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Worked example: with a timer of 0.5 and frames of 0.2 s, the timer goes 0.3, then 0.1, then
    /// clamps to 0. Dispatching resumes on the next frame after that.
    /// </summary>
    private void UpdateSendArmy()
    {
        if (m_waitingTimer > 0f)
        {
            m_waitingTimer -= UnityEngine.Time.deltaTime;
            if (m_waitingTimer <= 0f)
            {
                m_waitingTimer = 0f;
            }
            return;
        }
        if (!HasUnsentArmy())
        {
            CurrentState = SlgManageAi.State.Waiting;
            return;
        }
        SlgManageAi.NodeInfo nodeInfo = GetNodeOfHighestWeight();
        // Nodes below 1 are not worth a targeted attack, so the code falls through to independent
        // actions.
        if (nodeInfo != null && nodeInfo.m_adjustedWeight >= 1f)
        {
            int num = -1;
            // Path lengths are compared against 100 to start with. An army whose path has 100 or
            // more steps can never be chosen.
            int num2 = 100;
            for (int i = 0; i < ArmySent.Count; i++)
            {
                if (!ArmySent[i])
                {
                    if (CanBeSent(ArmyAiList[i]))
                    {
                        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
                        int startToIndex = 0;
                        // The path list's length is used as the distance from this army to the
                        // target node.
                        SlgManager.FindFootHoldPath(ArmyAiList[i].m_armyInfo, (int)nodeInfo.m_id, ref list, ref startToIndex, true, false);
                        if (list.Count < num2)
                        {
                            num = i;
                            num2 = list.Count;
                        }
                    }
                }
            }
            // Unsent armies remain, but none qualifies for this target, so the round ends.
            if (num == -1)
            {
                CurrentState = SlgManageAi.State.Waiting;
                return;
            }
            // The army counts as sent even if MoveToFoothold returns false, so it is not tried
            // again this round.
            ArmySent[num] = true;
            NwFoothold nwFoothold = SlgManager.FindFhDataById(nodeInfo.m_id);
            if (ArmyAiList[num].MoveToFoothold(nwFoothold, GetCurrentDisposeFh()))
            {
                UpdateCurrentDisposeFh();
            }
            // This maps w to (w+1)/4−1, which pulls the weight towards −1. A node of 3 drops to 0,
            // so it gets one army. A node of 7 drops to 1 and then to −0.5, so it gets two armies.
            nodeInfo.m_adjustedWeight = (nodeInfo.m_adjustedWeight + 1f) * 0.25f - 1f;
            // The next dispatch waits a random time between 0 and m_waitingTime seconds.
            m_waitingTimer = UnityEngine.Random.Range(0f, m_waitingTime);
            return;
        }
        // Fallback: the first unsent army in list order acts on its own, one army per delay.
        for (int j = 0; j < ArmySent.Count; j++)
        {
            if (!ArmySent[j])
            {
                ArmySent[j] = true;
                if (ArmyAiList[j].IndependentAction(GetCurrentDisposeFh()))
                {
                    UpdateCurrentDisposeFh();
                }
                m_waitingTimer = UnityEngine.Random.Range(0f, m_waitingTime);
                return;
            }
        }
    }

    /// <summary>
    /// A routed army is never sent. A reorganizing army can be sent only while its logicTime is
    /// under 5, and any other state allows sending.
    /// </summary>
    private bool CanBeSent(SlgArmyAi ai)
    {
        if (ai.m_armyInfo.ArmyState == NwSlgArmy.State.ROUT)
        {
            return false;
        }
        if (ai.m_armyInfo.ArmyState == NwSlgArmy.State.REORGANIZE)
        {
            if (ai.m_armyInfo.logicTime < 5f)
            {
                return true;
            }
            return false;
        }
        else
        {
            return true;
        }
    }
}
