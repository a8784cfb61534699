// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A widget showing one sprite of an atlas, named by spriteName.
/// </summary>
public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Tiled,
	}

	public UIAtlas atlas;
	public string spriteName;
	/// <summary>
	/// Whether the panel's clipping lets the sprite show.
	/// </summary>
	public bool mVisibleByPanel = true;

	public virtual Type type { get { return Type.Simple; } }

	/// <summary>
	/// Snaps the position and the scale (the size in pixels) to whole pixels.
	/// </summary>
	public void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		Vector3 scale = t.localScale;
		t.localScale = new Vector3(Mathf.Max(1f, Mathf.Round(scale.x)), Mathf.Max(1f, Mathf.Round(scale.y)), 1f);
	}
}
