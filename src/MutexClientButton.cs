/*
 * Relays EndAnimationIsOver and BeginAnimationIsOver to the linked MutexButton, and does nothing
 * while none is linked.
 */
using UnityEngine;

public class MutexClientButton : MonoBehaviour {

	public MutexButton m_mutexButton;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void EndAnimationIsOver()
	{
		if( m_mutexButton != null )
		{
			m_mutexButton.EndAnimationIsOver();
		}
	}

	void BeginAnimationIsOver()
	{
		if( m_mutexButton != null )
		{
			m_mutexButton.BeginAnimationIsOver();
		}
	}
}
