// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Tweens the colour of the widget on this object (or else of its light, or else of its renderer's
/// material) from "from" to "to".
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color c = from * (1f - factor) + to * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = c;
			return;
		}
		Light lt = GetComponent<Light>();
		if (lt != null)
		{
			lt.color = c;
			return;
		}
		Renderer ren = GetComponent<Renderer>();
		if (ren != null) ren.material.color = c;
	}
}
