using UnityEngine;

/// <summary>
/// Very simple script that makes the object spin as it's being dragged horizontally.
/// The script is applied to the object that's supposed to spin when used with a model preview panel.
/// </summary>

[AddComponentMenu("NGUI/Examples/Spin With Mouse")]
public class SpinWithMouse : MonoBehaviour
{
	public Transform target;
	public float speed = 1f;

	Transform mTrans;

	void Start () { mTrans = transform; }

	void OnDrag (Vector2 delta)
	{
		// Clearing the notification keeps a drag from also counting as a click on release.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

		if (target != null)
		{
			// Pre-multiplying spins the target about its parent's Y axis, by 0.5 × speed degrees
			// per pixel dragged.
			target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
		}
		else
		{
			mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
		}
	}
}
