// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Tweens the alpha of the widget on this object (or the first one under it) from "from" to "to".
/// The project's own TweenAlpha is a separate script.
/// </summary>
public class NGUITweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;

	UIWidget widget
	{
		get
		{
			if (mWidget == null)
			{
				mWidget = GetComponent<UIWidget>();
				if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			}
			return mWidget;
		}
	}

	/// <summary>
	/// The widget's alpha; 0 with no widget.
	/// </summary>
	public float alpha
	{
		get
		{
			UIWidget w = widget;
			return w != null ? w.color.a : 0f;
		}
		set
		{
			UIWidget w = widget;
			if (w != null)
			{
				Color c = w.color;
				c.a = value;
				w.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from + (to - from) * factor;
	}
}
