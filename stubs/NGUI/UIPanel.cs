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
	/// Works out again which sprites under the panel the clipping area lets show (any part inside it).
	/// </summary>
	public void Refresh()
	{
		Vector4 clip = clipRange;
		bool clipped = clip.z > 0f && clip.w > 0f;
		foreach (UISprite sprite in GetComponentsInChildren<UISprite>())
		{
			if (!clipped)
			{
				sprite.mVisibleByPanel = true;
				continue;
			}
			Bounds b = NGUIMath.CalculateWidgetBounds(cachedTransform, sprite);
			sprite.mVisibleByPanel = b.max.x >= clip.x - clip.z * 0.5f && b.min.x <= clip.x + clip.z * 0.5f
				&& b.max.y >= clip.y - clip.w * 0.5f && b.min.y <= clip.y + clip.w * 0.5f;
		}
	}
}
