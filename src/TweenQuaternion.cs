/*
 * Tweens an object's local rotation between two sets of Euler angles, driven by the UITweener
 * factor.
 */
using UnityEngine;

/// <summary>
/// Tween the object's rotation.
/// </summary>

[AddComponentMenu("NGUI/Tween/Quaternion")]
public class TweenQuaternion : UITweener
{
	public Vector3 from;
	public Vector3 to;
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public Quaternion rotation { get { return cachedTransform.localRotation; } set { cachedTransform.localRotation = value; } }

	/// <summary>
	/// Interpolates the Euler-angle vectors with Vector3.Slerp, then turns the result into a
	/// rotation.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished) { cachedTransform.localRotation = Quaternion.Euler(Vector3.Slerp(from, to, factor)); }

	/// <summary>
	/// Starts from the current rotation's Euler angles. A duration of zero or less jumps straight
	/// to the end pose and disables the tween.
	/// </summary>
	static public TweenQuaternion Begin (GameObject go, float duration, Quaternion rot)
	{
		TweenQuaternion comp = UITweener.Begin<TweenQuaternion>(go, duration);
		comp.from = comp.rotation.eulerAngles;
		comp.to = rot.eulerAngles;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
