using UnityEngine;

/// <summary>
/// Sample script showing how it's possible to use delegates to perform drag & drop operations, reparenting dragged
/// objects to be children of this object. Having such a 'root' simplifies it's usage as dragged items don't have
/// to know anything about the rest of the UI -- this script is all that it takes to make it work.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag & Drop Root")]
public class DragDropRoot : MonoBehaviour
{
	static public Transform root;

	/// <summary>
	/// Static field: the last instance to wake replaces any earlier root, and nothing here clears
	/// it.
	/// </summary>
	void Awake () { root = transform; }
}
