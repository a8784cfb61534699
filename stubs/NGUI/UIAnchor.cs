// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Keeps the object at one side (or the centre) of the view of uiCamera (the camera it sits under when not
/// set), moved by relativeOffset times the view's size.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	/// <summary>
	/// Puts the object in its place now (it is also done every frame).
	/// </summary>
	public void Update()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindInParents<Camera>(gameObject);
		if (uiCamera == null) return;

		Rect rect = uiCamera.pixelRect;
		float x = (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) ? rect.xMin
			: (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) ? rect.xMax : rect.x + rect.width * 0.5f;
		float y = (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) ? rect.yMin
			: (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) ? rect.yMax : rect.y + rect.height * 0.5f;
		x += relativeOffset.x * rect.width;
		y += relativeOffset.y * rect.height;

		// Kept at its distance from the camera.
		float z = uiCamera.WorldToScreenPoint(transform.position).z;
		transform.position = uiCamera.ScreenToWorldPoint(new Vector3(x, y, z));
	}
}
