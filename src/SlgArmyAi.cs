/*
 * Drives one AI army on the foothold graph as a per-frame state machine. Assigning CurrentState
 * runs an entry action for MoveAStep, MoveStepAlongPath and DisposeArmy. Update then runs the
 * current state's handler every frame unless the game is paused. StateControl is the hub: it
 * chooses between occupying, a one-step move toward a nearby thief or enemy, following or building
 * a path to m_targetFoothold, and picking a new target, and the other states return to it when
 * their move ends. Waiting has no handler, so the army stays there until MoveToFoothold,
 * IndependentAction or Idle changes state.
 */
using UnityEngine;

public class SlgArmyAi : MonoBehaviour
{
	public enum State
	{
		None,
		StateControl,
		Occupy,
		MoveAStep,
		FindPath,
		MoveStepAlongPath,
		FindNodeForSelf,
		DisposeArmy,
		Waiting,
		Retreat
	}

	public NwSlgArmy m_armyInfo;

	public SlgManageAi m_manageAi;

	private NwFoothold m_disposeFh;

	/// <summary>
	/// Seconds before DisposeArmy retries after a failed move; UpdateDisposeArmy counts this down
	/// with Time.deltaTime.
	/// </summary>
	private float m_waitingInteval = 5f;

	private float m_waitingTimer;

	/// <summary>
	/// Set false here whenever a move order succeeds; the move states then wait for MovingAvailable
	/// to read true before returning to StateControl.
	/// </summary>
	private bool m_movingAvailable = true;

	/// <summary>
	/// Neighbouring foothold chosen by StateControl for a single step. m_targetFoothold holds the
	/// longer-range goal, which is followed by path.
	/// </summary>
	private NwFoothold m_aroundFoothold;

	private NwFoothold m_targetFoothold;

	private State m_currentState;

	/// <summary>
	/// Records whether the last attempt could start a path step; while it is false,
	/// UpdateMoveStepAlongPath retries every frame.
	/// </summary>
	private bool MoveAStepAlongPathFlag;

	public bool MovingAvailable
	{
		get
		{
			// Also true while the army is staying at a foothold, so arriving somewhere counts as
			// available even while the stored flag is false.
			return m_movingAvailable || SlgManager.IsStayingAtFh(m_armyInfo);
		}
		set
		{
			m_movingAvailable = value;
		}
	}

	public State CurrentState
	{
		get
		{
			return m_currentState;
		}
		set
		{
			m_currentState = value;
			switch (m_currentState)
			{
			case State.StateControl:
				break;
			case State.MoveAStep:
				MoveAStep();
				break;
			case State.MoveStepAlongPath:
				MoveStepAlongPath();
				break;
			case State.DisposeArmy:
				DisposeArmy();
				break;
			}
		}
	}

	private void Start()
	{
		Reset();
	}

	private void Reset()
	{
		CurrentState = State.Waiting;
	}

	private void Update()
	{
		if (SlgManager.IsPaused)
		{
			return;
		}
		switch (CurrentState)
		{
		case State.StateControl:
			StateControl();
			break;
		case State.MoveAStep:
			UpdateMoveAStep();
			break;
		case State.FindPath:
			FindPath();
			break;
		case State.MoveStepAlongPath:
			UpdateMoveStepAlongPath();
			break;
		case State.FindNodeForSelf:
			FindNodeForSelf();
			break;
		case State.DisposeArmy:
			UpdateDisposeArmy();
			break;
		case State.Occupy:
			UpdateOccupy();
			break;
		}
	}

	/// <summary>
	/// Priority order: occupy a foothold this side does not own, unless another friendly army is
	/// already occupying it; then step toward a thief on a linked foothold; then step toward the
	/// best-weighted linked foothold holding an enemy army; then pursue or pick a long-range
	/// target.
	/// </summary>
	private void StateControl()
	{
		var nwFoothold = SlgManager.FindFhDataById(m_armyInfo.m_curFhId);
		if (nwFoothold.m_currentOwnerType != m_armyInfo.ArmyOwnerType)
		{
			var friendArmyListWithFhId = SlgManager.GetFriendArmyListWithFhId(nwFoothold.m_id, m_armyInfo.ArmyOwnerType);
			var flag = false;
			for (var i = 0; i < friendArmyListWithFhId.Count; i++)
			{
				if (friendArmyListWithFhId[i].m_armyId != m_armyInfo.m_armyId && friendArmyListWithFhId[i].ArmyState == NwSlgArmy.State.OCCUPY)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				CurrentState = State.Occupy;
				return;
			}
		}
		for (var j = 0; j < SlgManager.m_thiefList.Count; j++)
		{
			if (nwFoothold.m_linkFT.Contains(SlgManager.m_thiefList[j].playerData.m_curFhId))
			{
				m_aroundFoothold = SlgManager.FindFhDataById(SlgManager.m_thiefList[j].playerData.m_curFhId);
				CurrentState = State.MoveAStep;
				return;
			}
		}
		var list = new System.Collections.Generic.List<NwFoothold>();
		var armyList = SlgManager.GetArmyList();
		for (var k = 0; k < armyList.Count; k++)
		{
			if (armyList[k].ArmyOwnerType == m_armyInfo.ArmyOwnerType)
			{
				continue;
			}
			if (nwFoothold.m_linkFT.Contains(armyList[k].m_curFhId))
			{
				list.Add(SlgManager.FindFhDataById(armyList[k].m_curFhId));
			}
			else if (nwFoothold.m_id == armyList[k].m_curFhId && armyList[k].ArmyState == NwSlgArmy.State.IDLE)
			{
				// An idle enemy on this same foothold makes the foothold it came from a candidate.
				list.Add(SlgManager.FindFhDataById(armyList[k].m_lastFhId));
			}
		}
		if (list.Count > 0)
		{
			NwFoothold nwFoothold2 = null;
			// The first candidate is taken as it is, and a later one replaces it only with a
			// strictly higher weight, so ties keep list order.
			for (var l = 0; l < list.Count; l++)
			{
				if (nwFoothold2 == null)
				{
					nwFoothold2 = list[l];
					continue;
				}
				var footholdWeight = SlgGame.Active.GetFootholdWeight(nwFoothold2, m_armyInfo.ArmyOwnerType);
				var footholdWeight2 = SlgGame.Active.GetFootholdWeight(list[l], m_armyInfo.ArmyOwnerType);
				if (footholdWeight2 > footholdWeight)
				{
					nwFoothold2 = list[l];
				}
			}
			m_aroundFoothold = nwFoothold2;
			CurrentState = State.MoveAStep;
			return;
		}
		if (m_targetFoothold != null && m_targetFoothold.m_id == m_armyInfo.m_curFhId)
		{
			m_targetFoothold = null;
		}
		if (m_targetFoothold != null)
		{
			var movePath = m_armyInfo.m_clientPlayer.GetMovePath();
			// The stored path is reused only if it still ends at the target and its first step
			// links to where the army stands; otherwise it is cleared and a new path is searched.
			if (movePath != null && movePath.Count > 0 && movePath[movePath.Count - 1] == m_targetFoothold.m_id && nwFoothold.m_linkFT.Contains((byte)movePath[0]))
			{
				CurrentState = State.MoveStepAlongPath;
				return;
			}
			if (movePath != null && movePath.Count > 0)
			{
				m_armyInfo.m_clientPlayer.ClearMovePath();
			}
			CurrentState = State.FindPath;
		}
		else
		{
			CurrentState = State.FindNodeForSelf;
		}
	}

	private void UpdateOccupy()
	{
		if (m_armyInfo.ArmyOwnerType == SlgManager.FindFhDataById(m_armyInfo.m_curFhId).m_currentOwnerType)
		{
			CurrentState = State.StateControl;
		}
	}

	private void MoveAStep()
	{
		if (m_aroundFoothold != null && m_armyInfo.ArmyState != NwSlgArmy.State.ROB && SlgManager.ProcessPlayerMove(m_armyInfo, m_aroundFoothold, true))
		{
			MovingAvailable = false;
		}
	}

	private void UpdateMoveAStep()
	{
		if (MovingAvailable)
		{
			CurrentState = State.StateControl;
		}
	}

	private void FindPath()
	{
		var list = new System.Collections.Generic.List<int>();
		var num = 0;
		// An empty result means there is no route, so the target is dropped and the next pass
		// picks a new one through FindNodeForSelf.
		SlgManager.FindFootHoldPath(m_armyInfo, m_targetFoothold.m_id, ref list, ref num, true, false);
		if (list.Count > 0)
		{
			m_armyInfo.m_clientPlayer.SetMovePathArrow(list);
		}
		else
		{
			m_targetFoothold = null;
		}
		CurrentState = State.StateControl;
	}

	private void MoveStepAlongPath()
	{
		// No step is tried while the birth animation plays or the army is robbing; the flag stays
		// false, so the per-frame handler retries.
		if (!m_armyInfo.m_clientPlayer.IsPlaying(Global.ActionBornSlg) && m_armyInfo.ArmyState != NwSlgArmy.State.ROB)
		{
			MoveAStepAlongPathFlag = true;
			if (MovingAvailable && SlgManager.MoveAStepAlongPath(m_armyInfo))
			{
				MovingAvailable = false;
			}
		}
		else
		{
			MoveAStepAlongPathFlag = false;
		}
	}

	private void UpdateMoveStepAlongPath()
	{
		if (MoveAStepAlongPathFlag)
		{
			// A finished step shows as MovingAvailable turning true while the army is not IDLE.
			if (MovingAvailable && m_armyInfo.ArmyState != NwSlgArmy.State.IDLE)
			{
				CurrentState = State.StateControl;
			}
		}
		else if (!m_armyInfo.m_clientPlayer.IsPlaying(Global.ActionBornSlg) && m_armyInfo.ArmyState != NwSlgArmy.State.ROB)
		{
			MoveAStepAlongPathFlag = true;
			if (MovingAvailable && SlgManager.MoveAStepAlongPath(m_armyInfo))
			{
				MovingAvailable = false;
			}
		}
	}

	/// <summary>
	/// Tries candidate groups in order: footholds holding thieves, footholds of every army in
	/// GetArmyList, the manager's node list, then this foothold's neighbours. The first three
	/// groups are cut down to the shortest reachable paths, while neighbours are judged only by
	/// weight. Finding a target leaves the state unchanged, so the next frame's call sees it and
	/// returns to StateControl; if nothing is found, the search runs again next frame.
	/// </summary>
	private void FindNodeForSelf()
	{
		if (m_targetFoothold != null)
		{
			CurrentState = State.StateControl;
			return;
		}
		var list = new System.Collections.Generic.List<int>();
		for (var i = 0; i < SlgManager.m_thiefList.Count; i++)
		{
			list.Add(SlgManager.m_thiefList[i].playerData.m_curFhId);
		}
		var nwFoothold = FindNearestWeightestFoothold(list);
		if (nwFoothold != null)
		{
			m_targetFoothold = nwFoothold;
			return;
		}
		list.Clear();
		for (var j = 0; j < SlgManager.GetArmyList().Count; j++)
		{
			list.Add(SlgManager.GetArmyList()[j].m_curFhId);
		}
		nwFoothold = FindNearestWeightestFoothold(list);
		if (nwFoothold != null)
		{
			m_targetFoothold = nwFoothold;
			return;
		}
		list.Clear();
		foreach (var value in m_manageAi.NodeList.Values)
		{
			list.Add(value.m_id);
		}
		nwFoothold = FindNearestWeightestFoothold(list);
		if (nwFoothold != null)
		{
			m_targetFoothold = nwFoothold;
			return;
		}
		list.Clear();
		var nwFoothold2 = SlgManager.FindFhDataById(m_armyInfo.m_curFhId);
		var list2 = new System.Collections.Generic.List<NwFoothold>();
		for (var k = 0; k < nwFoothold2.m_linkFT.Count; k++)
		{
			list2.Add(SlgManager.FindFhDataById(nwFoothold2.m_linkFT[k]));
		}
		nwFoothold = FindWeightestFoothold(list2);
		if (nwFoothold != null)
		{
			m_targetFoothold = nwFoothold;
		}
	}

	private NwFoothold FindNearestWeightestFoothold(System.Collections.Generic.List<int> list)
	{
		var fhs = FindNearestFoothold(list);
		return FindWeightestFoothold(fhs);
	}

	/// <summary>
	/// Returns the foothold with the highest weight above zero; earlier entries win ties, and the
	/// result is null if no weight exceeds 0.
	/// </summary>
	private NwFoothold FindWeightestFoothold(System.Collections.Generic.List<NwFoothold> fhs)
	{
		if (fhs.Count > 0)
		{
			var num = 0f;
			NwFoothold result = null;
			for (var i = 0; i < fhs.Count; i++)
			{
				var footholdWeight = SlgGame.Active.GetFootholdWeight(fhs[i], m_armyInfo.ArmyOwnerType);
				if (footholdWeight > num)
				{
					result = fhs[i];
					num = footholdWeight;
				}
			}
			return result;
		}
		return null;
	}

	/// <summary>
	/// Keeps every foothold tied for the shortest non-empty path, starting from a limit of 100, so
	/// longer paths are skipped. For example, path lengths 3, 5 and 3 keep the first and third
	/// footholds.
	/// </summary>
	private System.Collections.Generic.List<NwFoothold> FindNearestFoothold(System.Collections.Generic.List<int> list)
	{
		var list2 = new System.Collections.Generic.List<NwFoothold>();
		if (list.Count > 0)
		{
			var num = 100;
			for (var i = 0; i < list.Count; i++)
			{
				var list3 = new System.Collections.Generic.List<int>();
				var num2 = 0;
				SlgManager.FindFootHoldPath(m_armyInfo, list[i], ref list3, ref num2, true, false);
				if (list3.Count <= 0)
				{
					continue;
				}
				if (list3.Count == num)
				{
					list2.Add(SlgManager.FindFhDataById(list[i]));
				}
				else if (list3.Count < num)
				{
					num = list3.Count;
					list2.Clear();
					list2.Add(SlgManager.FindFhDataById(list[i]));
				}
			}
		}
		return list2;
	}

	private void DisposeArmy()
	{
		if (!(m_waitingTimer <= 0f))
		{
			return;
		}
		if (m_disposeFh == null)
		{
			m_disposeFh = SlgManager.GetEntranceFh(m_armyInfo.ArmyOwnerType);
		}
		// On failure the army waits m_waitingInteval seconds, after which UpdateDisposeArmy calls
		// this again.
		if (SlgManager.ProcessPlayerMove(m_armyInfo, m_disposeFh, true, true))
		{
			MovingAvailable = false;
		}
		else
		{
			m_waitingTimer = m_waitingInteval;
		}
	}

	private void UpdateDisposeArmy()
	{
		// When the delay runs out, a retry happens only if moves are allowed. Once no delay
		// remains and the army can move or is staying at a foothold, control returns to
		// StateControl.
		if (m_waitingTimer > 0f)
		{
			m_waitingTimer -= Time.deltaTime;
			if (m_waitingTimer <= 0f)
			{
				m_waitingTimer = 0f;
				if (MovingAvailable)
				{
					DisposeArmy();
				}
			}
		}
		else if (MovingAvailable || SlgManager.IsStayingAtFh(m_armyInfo))
		{
			CurrentState = State.StateControl;
		}
	}

	/// <summary>
	/// Sets the goal and clears the old path. An idle army first moves to disposeFh, while a routed
	/// or reorganizing one waits. Any other state returns false but keeps the new target for later
	/// StateControl passes.
	/// </summary>
	public bool MoveToFoothold(NwFoothold fh, NwFoothold disposeFh)
	{
		m_targetFoothold = fh;
		m_armyInfo.m_clientPlayer.ClearMovePath();
		if (m_armyInfo.ArmyState == NwSlgArmy.State.IDLE)
		{
			m_disposeFh = disposeFh;
			CurrentState = State.DisposeArmy;
			return true;
		}
		if (m_armyInfo.ArmyState == NwSlgArmy.State.ROUT || m_armyInfo.ArmyState == NwSlgArmy.State.REORGANIZE)
		{
			CurrentState = State.Waiting;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Like MoveToFoothold, but drops the goal so the army picks its own; here the routed or
	/// reorganizing case also returns false.
	/// </summary>
	public bool IndependentAction(NwFoothold disposeFh)
	{
		m_targetFoothold = null;
		m_armyInfo.m_clientPlayer.ClearMovePath();
		if (m_armyInfo.ArmyState == NwSlgArmy.State.IDLE)
		{
			m_disposeFh = disposeFh;
			CurrentState = State.DisposeArmy;
			return true;
		}
		if (m_armyInfo.ArmyState == NwSlgArmy.State.REORGANIZE || m_armyInfo.ArmyState == NwSlgArmy.State.ROUT)
		{
			CurrentState = State.Waiting;
		}
		return false;
	}

	public void Reorganize()
	{
		CurrentState = State.Waiting;
	}

	public void Rout()
	{
		CurrentState = State.Waiting;
	}

	public void Idle()
	{
		// Entering DisposeArmy moves the army at once toward the stored m_disposeFh, or toward the
		// side's entrance foothold if none is stored.
		CurrentState = State.DisposeArmy;
	}
}
