using System.Collections.Generic;

/// <summary>
/// One response of an AiState, set in the inspector. m_checkedResult[j] set means the result
/// (AiConditionData.ConditionResultType)j must be among the state's condition results. When all
/// checked results are there, Respond switches the AI to m_goToStateName.
/// </summary>
[System.Serializable]
public class ConditionRespond
{
	public List<bool> m_checkedResult = new List<bool>();
	public string m_goToStateName = "None";

	/// <summary>
	/// True when a state of that name was found and entered. On false AiState tries its next
	/// respond, then its FinishedGoToStateName.
	/// </summary>
	public bool Respond(AiManager manager)
	{
		return manager.ChangeState(m_goToStateName) != null;
	}
}
