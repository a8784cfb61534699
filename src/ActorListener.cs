using UnityEngine;

/// <summary>
/// Sits on an actor's HP bar, which lives under the battle HP panel rather than under the actor.
/// It removes the bar once its actor has been destroyed.
/// </summary>
public class ActorListener : MonoBehaviour
{
	private GameObject m_actor;
	private bool m_isListening;

	public void SetActor(GameObject actor)
	{
		m_actor = actor;
		m_isListening = true;
	}

	void Update()
	{
		// A bar that never got an actor is left alone.
		if (m_isListening && m_actor == null)
		{
			Destroy(gameObject);
		}
	}
}
