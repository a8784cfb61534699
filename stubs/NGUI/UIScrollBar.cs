// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A scroll bar whose position, from 0 to 1, is scrollValue.
/// </summary>
public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mScroll = 0f;

	public float scrollValue
	{
		get { return mScroll; }
		set { mScroll = Mathf.Clamp01(value); }
	}
}
