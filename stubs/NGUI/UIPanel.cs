// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Holds the widgets under it and the area they are clipped to.
/// </summary>
public class UIPanel : MonoBehaviour
{
	/// <summary>
	/// The clipping area in the panel's local space: centre x and y, then width and height (no clipping
	/// while either is 0).
	/// </summary>
	public Vector4 clipRange;

	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Redraws the widgets under the panel; nothing is drawn here.
	/// </summary>
	public void Refresh()
	{
	}
}
