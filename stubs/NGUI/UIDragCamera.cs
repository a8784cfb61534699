// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Put on a widget to drag a UIDraggableCamera by it. The stand-in takes no input, so nothing is dragged.
/// </summary>
public class UIDragCamera : MonoBehaviour
{
}
