using UnityEngine;

/// <summary>
/// Sample script showing how to create a Drag & Drop surface. A surface is a target that will accept dragged objects.
/// This script populates the surface with a prefab specified in the drag and drop item, then destroys the original.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag & Drop Surface")]
public class DragDropSurface : MonoBehaviour
{
	public bool rotatePlacedObject = false;

	/// <summary>
	/// Drag & Drop item has been dropped onto this surface.
	/// </summary>

	void OnDrop (GameObject go)
	{
		// Dropped objects without a DragDropItem are ignored and left in place.
		DragDropItem item = go.GetComponent<DragDropItem>();

		if (item != null)
		{
			// Instantiate the object
			GameObject copy = NGUITools.AddChild(gameObject, item.prefab, false);
			// Position comes from UICamera.lastHit. LookRotation aims forward along the hit
			// normal, and the extra 90 degrees about X turns the object's up axis onto the normal
			// instead.
			Transform t = copy.transform;

			// Position the object at the mouse hit position
			t.position = UICamera.lastHit.point;

			// If the object should be rotated to face the direction of the surface, there are a few things to consider:
			// 1) If you intend to use physics on the object, you should turn off the collider, and rotate the rigidbody instead
			// 2) If the parent has a non-uniform scale, you need to rotate a child of the object instead.
			// Both of these are an exercise left up to the reader, as making that work in all cases is not trivial.
			if (rotatePlacedObject)
				t.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f, 0f, 0f);

			// Destroy the item's game object
			Destroy(go);
		}
	}
}
