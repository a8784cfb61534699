// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A text field; text is what it holds, and it writes its text into its label, where screens read it.
/// </summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;

	[SerializeField] string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? string.Empty;
			if (label != null) label.text = mText;
		}
	}
}
