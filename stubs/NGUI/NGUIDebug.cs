// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// NGUI's on-screen debug lines; here they go to the log.
/// </summary>
public static class NGUIDebug
{
	public static void Log(string text)
	{
		Debug.Log(text);
	}
}
