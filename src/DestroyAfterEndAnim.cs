using UnityEngine;

/// <summary>
/// Lets a map model or icon leave with an animation: PlayEndAnim plays the end clip set in the
/// inspector, and the object destroys itself when the clip has finished.
/// </summary>
public class DestroyAfterEndAnim : MonoBehaviour
{
	public string m_endAnimName;

	[HideInInspector]
	public bool m_isEndAnimBegin = false;

	public void PlayEndAnim()
	{
		m_isEndAnimBegin = true;
		if (animation != null)
		{
			animation.Play(m_endAnimName);
		}
	}

	void Update()
	{
		if (m_isEndAnimBegin && (animation == null || !animation.isPlaying))
		{
			Destroy(gameObject);
		}
	}
}
