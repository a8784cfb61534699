/*
 * Represents one state of an AiManager-driven AI: a GameObject holding an AiBehaviour, an optional
 * GameObject holding an AiCondition, and an ordered list of condition responses. Init resolves the
 * behaviour, and the other lifecycle methods forward to it together with the manager. When the
 * state ends, each configured condition is evaluated into a list of result values. The first
 * eligible response that accepts then takes over. Otherwise the state moves to
 * FinishedGoToStateName, or, if that fails, the actor idles indefinitely.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AiState {
	[HideInInspector]
	public AiBehaviour m_behaviour;
	public GameObject m_conditionObject;
	public GameObject MyBehaviour;
	public string Name = "StateName";
	public bool m_canBeInterrupted = true;
	public int PriorityLevel = 1;
	public string FinishedGoToStateName = "None";

	public List<ConditionRespond> m_conditionResponds = new List<ConditionRespond>();
	public bool IsEditorShowFlag;

	public AiState() {
		IsEditorShowFlag = true;
	}

	/// <summary>
	/// The component is looked up only when none is assigned; in that case MyBehaviour must not be
	/// null.
	/// </summary>
	public void Init() {
		if(m_behaviour == null)
			m_behaviour = MyBehaviour.GetComponent<AiBehaviour>();
	}

	public void AddResponds(ConditionRespond respond)
	{
		m_conditionResponds.Add(respond);
	}

	public void BehaviourInit(AiManager manager) {
		if(m_behaviour) {
			m_behaviour.BehaviourInit(manager, this);
		}
	}

	/// <summary>
	/// Only an AiStart behaviour has an effect: for each of the manager's enable-event slots, it
	/// copies the behaviour's flag at the same index.
	/// </summary>
	public void	StateInit(AiManager manager)
	{
		if(m_behaviour) {
			for(int i=0; i <manager.GetEnableEventsLen(); i++)
			{
				if(m_behaviour is AiStart)
					manager.SetEnableEvent(i, ((AiStart)m_behaviour).GetEnableEvent(i)); // enable trigger
			}
		}
	}

	public AiManager.StateExecutionResult StateUpdate(AiManager aimanager) 
	{
		if(m_behaviour) {
			return m_behaviour.BehaviourUpdate(aimanager, this);
		}

		return AiManager.StateExecutionResult.State_Normal;
	}

	public void StateInterrupted(AiManager aimanager)
	{
		if(m_behaviour)
			m_behaviour.BehaviourEnd(aimanager, this);
	}

	public void	StateEnd(AiManager manager)
	{
		if(m_behaviour) {
			m_behaviour.BehaviourEnd(manager, this);
		}

		// Records whether a condition response took over the transition; if none did, the fallback
		// below runs.
		bool isResponded = false;
		if(m_conditionObject)
		{
			AiCondition cond = m_conditionObject.GetComponent<AiCondition>();
			if(cond.AiConditionDataList.Count > 0)
			{				
				// Holds one result per condition entry. Entry types without a case add nothing,
				// and the same result may appear more than once.
				List<AiConditionData.ConditionResultType> conditionResult = new List<AiConditionData.ConditionResultType>();
				for(int i=0; i<cond.AiConditionDataList.Count; i++)
				{
					switch(cond.AiConditionDataList[i].CheckConditionType)
					{
						case AiConditionData.ConditionType.CheckHitpoint:
							conditionResult.Add(manager.CheckHitpoint(cond.AiConditionDataList[i].MinHp, cond.AiConditionDataList[i].MaxHp));
							break;
						case AiConditionData.ConditionType.CheckChangeStateEvent:
							conditionResult.Add(manager.CheckChangeStateEvent());
							break;
						case AiConditionData.ConditionType.CheckSkill:
							conditionResult.Add(manager.CheckSkill(
								cond.AiConditionDataList[i].SkillCheckRatio, 
								cond.AiConditionDataList[i].HealAlertPercent, 
								cond.AiConditionDataList[i].InDangerAlertPercent, 
								cond.AiConditionDataList[i].LowCoolDownBound));
							break;
						case AiConditionData.ConditionType.CheckEnemyExist:
							conditionResult.Add(manager.CheckEnemyExist());
							break;
						case AiConditionData.ConditionType.CheckTargetExist:
							conditionResult.Add(manager.CheckTargetExist());
							break;
						case AiConditionData.ConditionType.CheckFocusExist:
							conditionResult.Add(manager.CheckFocusExist());
							break;
						case AiConditionData.ConditionType.CheckHasAllyToHeal:
							conditionResult.Add(manager.CheckHasAllyToHeal());
							break;
						case AiConditionData.ConditionType.CheckFarAwayFromHomePosition:
							conditionResult.Add(manager.CheckFarAwayFromHomePosition());
							break;
						case AiConditionData.ConditionType.CheckDistanceWithTarget:
							conditionResult.Add(manager.CheckDistanceFromTarget(cond.AiConditionDataList[i].DistanceMin, cond.AiConditionDataList[i].DistanceMax, cond.AiConditionDataList[i].CurrentTargetType));
							break;
						case AiConditionData.ConditionType.CheckCommandSkill:
							conditionResult.Add(manager.CheckCommandSkill());
							break;
					}
				}

				// A response is eligible when every index j flagged true in its m_checkedResult,
				// cast to ConditionResultType, is among the collected results. For example, flags
				// [false, true] require result type 1, and a response with no true flags is always
				// eligible. Responses are tried in list order, and the first whose Respond returns
				// true ends the search.
				for(int i=0; i<m_conditionResponds.Count; i++)
				{
					bool eligable = true;
					for(int j=0; j<m_conditionResponds[i].m_checkedResult.Count; j++)
					{
						if(m_conditionResponds[i].m_checkedResult[j] == true)
						{
							if(conditionResult.Contains((AiConditionData.ConditionResultType)j) == false)
							{
								eligable = false;
								break;
							}
						}
					}
					if(eligable == true)
					{
						if(m_conditionResponds[i].Respond(manager) == true){
							isResponded = true;
							break;
						}
					}
				}
			}
		}

		if(!isResponded)
		{
			// A null result from ChangeState counts as no switch. A warning is logged unless the
			// actor's object name contains Flag, and the actor stays idle for an infinite
			// duration.
			if(manager.ChangeState(FinishedGoToStateName) == null) {
				if(!manager.m_actor.gameObject.name.Contains("Flag")) {
					Debug.LogWarning("Warning! You didn't switch to any state when state " + Name + " ends in game object: " + manager.m_actor.gameObject.name);
				}
				manager.m_actor.m_movementManager.StayIdle(float.PositiveInfinity);
			}
		}
	}
}
