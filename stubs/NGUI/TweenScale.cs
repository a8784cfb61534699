// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Tweens the local scale from "from" to unit scale.
/// </summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + Vector3.one * factor;
	}
}
