// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Base of the NGUI widgets: holds the colour, the pivot and the size the widget is laid out with.
/// Nothing is drawn. Sizes are in the widget's local units, which its transform scales to pixels.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Left,
		Center,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	Transform mTrans;

	public Color color { get { return mColor; } set { mColor = value; } }

	public Pivot pivot { set { mPivot = value; } }

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Size in local units: one unit square, which the transform's scale turns into pixels.
	/// </summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>
	/// The rectangle the widget covers in its own local space, placed around the pivot.
	/// </summary>
	internal void GetLocalCorners(out Vector3 min, out Vector3 max)
	{
		Vector2 size = relativeSize;
		float px = mPivot == Pivot.Left ? 0f : 0.5f;
		min = new Vector3(-px * size.x, -0.5f * size.y, 0f);
		max = new Vector3((1f - px) * size.x, 0.5f * size.y, 0f);
	}
}
