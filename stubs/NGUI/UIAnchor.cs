// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Keeps the object at the centre of the view of the camera it sits under, moved by relativeOffset times
/// the view's size.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;

	/// <summary>
	/// Puts the object in its place now (it is also done every frame).
	/// </summary>
	public void Update()
	{
		Camera uiCamera = NGUITools.FindInParents<Camera>(gameObject);
		if (uiCamera == null) return;

		Rect rect = uiCamera.pixelRect;
		float x = rect.x + rect.width * 0.5f + relativeOffset.x * rect.width;
		float y = rect.y + rect.height * 0.5f + relativeOffset.y * rect.height;

		// Kept at its distance from the camera.
		float z = uiCamera.WorldToScreenPoint(transform.position).z;
		transform.position = uiCamera.ScreenToWorldPoint(new Vector3(x, y, z));
	}
}
