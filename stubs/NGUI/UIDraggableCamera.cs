// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A camera over the widgets under rootForBounds, moving along the axes "scale" allows and kept over those
/// widgets by ConstrainToBounds. The stand-in takes no input, so it is never dragged.
/// </summary>
public class UIDraggableCamera : IgnoreTimeScale
{
	public Transform rootForBounds;
	public Vector2 scale = Vector2.one;

	/// <summary>
	/// Moves the camera so that what it sees stays over the widgets under rootForBounds (or, when they
	/// are smaller than the view, so that they stay in view). True when it had to move. The move is made
	/// at once.
	/// </summary>
	public bool ConstrainToBounds(bool immediate)
	{
		if (rootForBounds == null) return false;
		Camera cam = camera;
		Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(rootForBounds);
		Vector3 viewMin = cam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 viewMax = cam.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		Vector3 offset = new Vector3(
			scale.x != 0f ? NGUIMath.ConstrainOffset(b.min.x, b.max.x, viewMin.x, viewMax.x) : 0f,
			scale.y != 0f ? NGUIMath.ConstrainOffset(b.min.y, b.max.y, viewMin.y, viewMax.y) : 0f,
			0f);
		if (offset.sqrMagnitude < 0.000001f) return false;
		// Moving the view the other way is the same as moving the widgets by offset.
		transform.position -= offset;
		return true;
	}

	/// <summary>
	/// Stops any glide left from dragging; as nothing drags the camera, there is none.
	/// </summary>
	public void Reset()
	{
	}
}
