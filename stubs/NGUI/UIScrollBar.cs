// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A scroll bar. Nothing is drawn and nothing reads its position back, so the position set is not kept.
/// </summary>
public class UIScrollBar : MonoBehaviour
{
	public float scrollValue
	{
		set { }
	}
}
