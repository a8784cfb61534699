// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// Put on a widget with a collider: pressing and dragging it drags draggableCamera (the first one found
/// in its parents when not set). Disabled, it passes nothing on.
/// </summary>
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	void Awake()
	{
		if (draggableCamera == null) draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (enabled && draggableCamera != null) draggableCamera.Press(isPressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggableCamera != null) draggableCamera.Drag(delta);
	}
}
