// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Scrolls the contents of its UIPanel: moving the panel's object by some amount moves its clip area
/// back by the same amount, so the contents slide under a fixed window. "scale" says along which axes
/// it moves. With restrictWithinPanel the contents are brought back inside the window after a scroll
/// or a glide (currentMomentum, which wears off over time).
/// </summary>
public class UIDraggablePanel : IgnoreTimeScale
{
	public bool restrictWithinPanel = true;
	/// <summary>
	/// No dragging or scrolling when the contents fit in the window.
	/// </summary>
	public bool disableDragIfFits = false;
	public Vector3 scale = new Vector3(1f, 0f, 0f);

	UIPanel mPanel;
	Vector3 mMomentum = Vector3.zero;
	bool mRestrict = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public Vector3 currentMomentum { set { mMomentum = value; } }

	// The contents' widgets, in the panel's space.
	Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform); } }

	// The window: centre and size of the clip area (the screen when unclipped).
	void GetClipArea(out Vector2 min, out Vector2 max)
	{
		Vector4 clip = panel != null ? panel.clipRange : new Vector4();
		float w = clip.z > 0f ? clip.z : Screen.width;
		float h = clip.w > 0f ? clip.w : Screen.height;
		min = new Vector2(clip.x - w * 0.5f, clip.y - h * 0.5f);
		max = new Vector2(clip.x + w * 0.5f, clip.y + h * 0.5f);
	}

	/// <summary>
	/// Whether the contents are wider than the window.
	/// </summary>
	public bool shouldMoveHorizontally
	{
		get
		{
			Vector2 min, max;
			GetClipArea(out min, out max);
			return bounds.size.x > max.x - min.x;
		}
	}

	/// <summary>
	/// Whether the contents are taller than the window.
	/// </summary>
	public bool shouldMoveVertically
	{
		get
		{
			Vector2 min, max;
			GetClipArea(out min, out max);
			return bounds.size.y > max.y - min.y;
		}
	}

	bool shouldMove { get { return !disableDragIfFits || shouldMoveHorizontally || shouldMoveVertically; } }

	/// <summary>
	/// Whether the panel is held down (the stand-in takes no input: never).
	/// </summary>
	public bool Pressed()
	{
		return false;
	}

	/// <summary>
	/// Whether the panel has been dragged since it was pressed (never, as above).
	/// </summary>
	public bool DragStarted()
	{
		return false;
	}

	/// <summary>
	/// Scrolls the contents by delta along the panel's axes (a negative delta moves them up, or right).
	/// </summary>
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || !shouldMove) return;
		mMomentum = Vector3.zero;
		MoveRelative(new Vector3(-delta * scale.x, -delta * scale.y, 0f));
		mRestrict = true;
	}

	/// <summary>
	/// Moves the contents by relative, in the panel's space.
	/// </summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 clip = p.clipRange;
			clip.x -= relative.x;
			clip.y -= relative.y;
			p.clipRange = clip;
		}
	}

	/// <summary>
	/// Moves the contents by absolute, in world space.
	/// </summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>
	/// Brings the contents back inside the window along the panel's axes. True when they had to move.
	/// The move is made at once.
	/// </summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector2 min, max;
		GetClipArea(out min, out max);
		Vector3 offset = new Vector3(
			scale.x != 0f ? NGUIMath.ConstrainOffset(b.min.x, b.max.x, min.x, max.x) : 0f,
			scale.y != 0f ? NGUIMath.ConstrainOffset(b.min.y, b.max.y, min.y, max.y) : 0f,
			0f);
		if (offset.sqrMagnitude < 0.000001f) return false;
		mMomentum = Vector3.zero;
		MoveRelative(offset);
		return true;
	}

	/// <summary>
	/// Keeps the bottom of the contents from rising above the bottom of the window (for contents that
	/// scroll upwards on their own).
	/// </summary>
	public void RestrictWithinBoundsLower()
	{
		Bounds b = bounds;
		Vector2 min, max;
		GetClipArea(out min, out max);
		if (b.min.y > min.y) MoveRelative(new Vector3(0f, min.y - b.min.y, 0f));
	}

	/// <summary>
	/// Scrolls to the given place: x from 0 (left end) to 1 (right end), y from 0 (top) to 1 (bottom),
	/// along the panel's axes. Contents that fit the window are put at its left and top.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector2 min, max;
		GetClipArea(out min, out max);
		float hx = (max.x - min.x) * 0.5f;
		float hy = (max.y - min.y) * 0.5f;

		// Where the window's centre can go while staying over the contents.
		float left = b.min.x + hx;
		float right = Mathf.Max(left, b.max.x - hx);
		float top = b.max.y - hy;
		float bottom = Mathf.Min(top, b.min.y + hy);

		Vector2 centre = new Vector2(min.x + hx, min.y + hy);
		Vector2 target = new Vector2(left + (right - left) * x, top + (bottom - top) * y);
		Vector3 offset = new Vector3(
			scale.x != 0f ? centre.x - target.x : 0f,
			scale.y != 0f ? centre.y - target.y : 0f,
			0f);
		mMomentum = Vector3.zero;
		MoveRelative(offset);
	}

	/// <summary>
	/// Back to the start: the left end and the top.
	/// </summary>
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	void LateUpdate()
	{
		float delta = UpdateRealTimeDelta();
		if (mMomentum.sqrMagnitude > 0.0001f)
		{
			MoveRelative(NGUIMath.SpringDampen(ref mMomentum, 9f, delta));
			if (mMomentum.sqrMagnitude <= 0.0001f)
			{
				mMomentum = Vector3.zero;
				mRestrict = true;
			}
			return;
		}

		if (mRestrict)
		{
			mRestrict = false;
			if (restrictWithinPanel) RestrictWithinBounds(false);
		}
	}
}
