using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a UI prefab's parts by name: GetObj returns the GameObject of that name below this one,
/// or its component of the asked type. Nearer parts win over deeper ones of the same name, so a
/// nested structure's parts do not shadow this one's. Null when no part has the name.
/// </summary>
public class WalnutUiStructure : MonoBehaviour
{
	public T GetObj<T>(string objName) where T : Object
	{
		GameObject obj = FindPart(transform, objName);
		if (obj == null)
		{
			return null;
		}
		if (typeof(T) == typeof(GameObject))
		{
			return obj as T;
		}
		return obj.GetComponent(typeof(T)) as T;
	}

	/// <summary>
	/// Breadth-first search of the children of root for objName.
	/// </summary>
	public static GameObject FindPart(Transform root, string objName)
	{
		Queue<Transform> queue = new Queue<Transform>();
		queue.Enqueue(root);
		while (queue.Count > 0)
		{
			Transform t = queue.Dequeue();
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				if (child.name == objName)
				{
					return child.gameObject;
				}
				queue.Enqueue(child);
			}
		}
		return null;
	}
}
