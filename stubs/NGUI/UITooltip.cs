// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// The UI's one tooltip. No tooltip label is set up on the stand-in, so there is nowhere to show a text.
/// </summary>
public class UITooltip : MonoBehaviour
{
	public static void ShowText(string tooltipText)
	{
	}
}
