// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Top of a UI: the UI under it is laid out for a screen activeHeight pixels high.
/// </summary>
public class UIRoot : MonoBehaviour
{
	/// <summary>
	/// The height the UI is laid out for: the screen's.
	/// </summary>
	public int activeHeight { get { return Screen.height; } }
}
