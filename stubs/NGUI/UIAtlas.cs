// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A texture holding many sprites, which sprites name by spriteName.
/// </summary>
public class UIAtlas : MonoBehaviour
{
}
