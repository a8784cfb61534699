using UnityEngine;

/// <summary>
/// Very simple script that rotates the object, panning through the scene as the mouse moves around the screen.
/// </summary>

[AddComponentMenu("NGUI/Examples/Pan With Mouse")]
public class PanWithMouse : IgnoreTimeScale
{
	Transform mTrans;
	Quaternion mStart;
	Vector2 mRot = Vector2.zero;

	/// <summary>
	/// Maximum rotation angle in both directions.
	/// </summary>
	
	public Vector2 degrees = new Vector2(5f, 3f);

	/// <summary>
	/// How far the mouse must move on screen before rotation starts to take effect.
	/// </summary>

	public float range = 1f;

	/// <summary>
	/// Cache the transform and the starting rotation.
	/// </summary>

	void Start ()
	{
		mTrans = transform;
		mStart = mTrans.localRotation;
	}

	/// <summary>
	/// Pan the object as the mouse moves.
	/// </summary>

	void Update ()
	{
		// Rotation follows the eased offset mRot, which closes delta × 5 of the gap to the mouse
		// offset each frame and is applied relative to the starting rotation.
		float delta = UpdateRealTimeDelta();
		Vector3 mp = Input.mousePosition;

		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;
		// Floored at 0.1 so the division below never hits zero or flips sign.
		if (range < 0.1f) range = 0.1f;

		// Horizontal and vertical offsets -- [-1, 1]
		float x = Mathf.Clamp((mp.x - halfWidth) / halfWidth / range, -1f, 1f);
		float y = Mathf.Clamp((mp.y - halfHeight) / halfHeight / range, -1f, 1f);

		// Horizontal and vertical rotation
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), delta * 5f);

		// Apply the rotation
		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * degrees.y, mRot.x * degrees.x, 0f);
	}
}
