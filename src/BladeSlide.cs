using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Blade trail of a weapon box. While enabled it records the points the blade passes, one
/// fragment per frame; the trail runs along these points. AnimationAndBindViewer clears them when
/// a trail starts and ends, so each swing has its own trail.
/// </summary>
public class BladeSlide : MonoBehaviour
{
	/// <summary>
	/// Turned on when the attack animation starts a blade trail and off when it ends.
	/// </summary>
	public bool SetEffectEnable = false;

	private List<Vector3> m_fragments = new List<Vector3>();

	void LateUpdate()
	{
		if (SetEffectEnable)
		{
			m_fragments.Add(transform.position);
		}
	}

	public void ClearFragment()
	{
		m_fragments.Clear();
	}
}
