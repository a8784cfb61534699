// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A camera that is dragged over the widgets under rootForBounds, moving along the axes "scale" allows,
/// gliding on after it is let go and kept over those widgets by ConstrainToBounds.
/// </summary>
public class UIDraggableCamera : IgnoreTimeScale
{
	public Transform rootForBounds;
	public Vector2 scale = Vector2.one;

	Vector3 mMomentum = Vector3.zero;
	Vector3 mDragged = Vector3.zero;
	bool mPressed = false;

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
		mMomentum = Vector3.zero;
		return true;
	}

	/// <summary>
	/// Stops any glide left from dragging.
	/// </summary>
	public void Reset()
	{
		mMomentum = Vector3.zero;
		mDragged = Vector3.zero;
	}

	/// <summary>
	/// The camera is pressed (true) or let go (false).
	/// </summary>
	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (pressed) Reset();
		else if (mMomentum.sqrMagnitude <= 0.0001f) ConstrainToBounds(false);
	}

	/// <summary>
	/// Dragged by delta screen pixels: the view moves the other way, so what is under the pointer follows it.
	/// </summary>
	public void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		Camera cam = camera;
		Rect px = cam.pixelRect;
		Vector3 viewMin = cam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 viewMax = cam.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		float perPixelX = px.width > 0f ? (viewMax.x - viewMin.x) / px.width : 0f;
		float perPixelY = px.height > 0f ? (viewMax.y - viewMin.y) / px.height : 0f;
		Vector3 offset = new Vector3(-delta.x * scale.x * perPixelX, -delta.y * scale.y * perPixelY, 0f);
		mDragged += offset;
		transform.position += offset;
	}

	void LateUpdate()
	{
		float delta = UpdateRealTimeDelta();
		if (mPressed)
		{
			if (delta > 0f) mMomentum = mDragged / delta;
			mDragged = Vector3.zero;
			return;
		}
		if (mMomentum.sqrMagnitude > 0.0001f)
		{
			transform.position += NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
			if (mMomentum.sqrMagnitude <= 0.0001f)
			{
				mMomentum = Vector3.zero;
				ConstrainToBounds(false);
			}
		}
	}
}
