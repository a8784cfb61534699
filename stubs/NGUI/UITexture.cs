// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A widget showing a whole texture through its material.
/// </summary>
public class UITexture : UIWidget
{
	public Material material;
}
