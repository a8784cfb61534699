using UnityEngine;

/// <summary>
/// Base of the AI state behaviours. An AiState finds its behaviour on MyBehaviour and calls
/// BehaviourInit when the state first runs after being entered, BehaviourUpdate every AI update,
/// and BehaviourEnd when the state ends or is interrupted.
/// </summary>
public abstract class AiBehaviour : MonoBehaviour
{
	public virtual void BehaviourInit(AiManager manager, AiState m_aiState)
	{
	}

	/// <summary>
	/// State_End ends the state, which then picks the next state from its condition responds. The
	/// base keeps the state running.
	/// </summary>
	public virtual AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
	{
		return AiManager.StateExecutionResult.State_Normal;
	}

	public virtual void BehaviourEnd(AiManager manager, AiState m_aiState)
	{
	}

	/// <summary>
	/// Called when the AI manager of the current state is suspended. The manager stops calling
	/// BehaviourUpdate until Resume, so the states keep no work of their own to pause here.
	/// </summary>
	public virtual void Suspend()
	{
	}

	public virtual void Resume()
	{
	}
}
