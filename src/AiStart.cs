/// <summary>
/// Entry behaviour that, at state entry, copies its watch, unwatch and threat-list switches onto
/// the AiManager, then ends the state on its first update. It also holds seven event enable flags,
/// all true by default, read and written by index through accessors that rely on the array's own
/// bounds check.
/// </summary>
public class AiStart : AiBehaviour
{
    public bool m_watchOpponentTargets = true;
    public bool m_watchFriendlyTargets;
    public bool m_detectWatchRadius;
    public bool m_detectUnwatchRadius;
    public bool m_isUpdateThreatList;
	
	private bool[] m_enableEvents = new bool[]{true,true,true,true,true,true,true};
	
	public int GetEnableEventLen()
	{
		return m_enableEvents.Length;
	}
	
	public bool GetEnableEvent(int i)
	{
		return m_enableEvents[i];
	}
	
	public void SetEnableEvent(int i, bool val)
	{
		m_enableEvents[i] = val;
	}
	
	public override void BehaviourInit(AiManager manager, AiState m_aiState)
	{
	    manager.SetWatchFriendly(m_watchFriendlyTargets);
        manager.SetWatchOpponent(m_watchOpponentTargets);
        manager.SwitchWatch(m_detectWatchRadius);
        manager.SwitchUnwatch(m_detectUnwatchRadius);
		manager.SetUpdateThreatList(m_isUpdateThreatList);
	}
	
	public override AiManager.StateExecutionResult BehaviourUpdate(AiManager manager, AiState m_aiState)
	{
		return AiManager.StateExecutionResult.State_End;
	}
	
	public override void BehaviourEnd(AiManager manager, AiState m_aiState)
	{
	}
}
