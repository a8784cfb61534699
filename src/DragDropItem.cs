using UnityEngine;

/// <summary>
/// An item that can be dragged onto a DragDropSurface, which places a copy of prefab there.
/// </summary>
[AddComponentMenu("NGUI/Examples/Drag & Drop Item")]
public class DragDropItem : MonoBehaviour
{
	public GameObject prefab;
}
