using UnityEngine;

/// <summary>
/// Keeps an effect on a bind node without parenting it: every frame the effect moves to the
/// node's position and keeps its own rotation and scale.
/// </summary>
public class FollowObj : MonoBehaviour
{
	private GameObject m_followObj;

	public void SetFollowObj(GameObject obj)
	{
		m_followObj = obj;
		if (m_followObj != null)
		{
			transform.position = m_followObj.transform.position;
		}
	}

	void LateUpdate()
	{
		// Once the node is gone the effect stays where it was last.
		if (m_followObj != null)
		{
			transform.position = m_followObj.transform.position;
		}
	}
}
