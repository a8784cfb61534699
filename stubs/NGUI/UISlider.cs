// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A bar filled to sliderValue (0 to 1): the foreground is stretched to that share of fullSize and the
/// thumb sits at its end. onValueChange hears each change.
/// </summary>
public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public Transform foreground;
	public Transform thumb;
	/// <summary>
	/// The foreground's size when full; taken from its scale the first time it is needed if not set.
	/// </summary>
	public Vector2 fullSize = Vector2.zero;
	public OnValueChange onValueChange;

	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			bool changed = val != mValue;
			mValue = val;
			UpdateVisuals();
			if (changed && onValueChange != null) onValueChange(mValue);
		}
	}

	void Start()
	{
		UpdateVisuals();
	}

	void UpdateVisuals()
	{
		if (foreground == null) return;
		if (fullSize == Vector2.zero) fullSize = foreground.localScale;
		foreground.localScale = new Vector3(fullSize.x * mValue, fullSize.y, foreground.localScale.z);
		if (thumb != null)
		{
			Vector3 pos = thumb.localPosition;
			thumb.localPosition = new Vector3(foreground.localPosition.x + fullSize.x * mValue, pos.y, pos.z);
		}
	}
}
