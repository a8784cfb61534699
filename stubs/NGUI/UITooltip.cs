// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// The UI's one tooltip: ShowText puts the text in its label, shown when there is text.
/// </summary>
public class UITooltip : MonoBehaviour
{
	public UILabel text;

	static UITooltip mInstance;

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	public static void ShowText(string tooltipText)
	{
		if (mInstance == null || mInstance.text == null) return;
		mInstance.text.text = tooltipText;
		NGUITools.SetActive(mInstance.text.gameObject, !string.IsNullOrEmpty(tooltipText));
	}
}
