// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A text field; text is what it holds.
/// </summary>
public class UIInput : MonoBehaviour
{
	[SerializeField] string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}
}
