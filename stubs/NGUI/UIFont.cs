// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A bitmap font that labels print with.
/// </summary>
public class UIFont : MonoBehaviour
{
	/// <summary>
	/// How a label shows the emoticon symbols of its font.
	/// </summary>
	public enum SymbolStyle
	{
		None,
		Uncolored,
	}

	/// <summary>
	/// Asks the labels printed with this font to rebuild; nothing is drawn here, so nothing is rebuilt.
	/// </summary>
	public void MarkAsDirty()
	{
	}
}
