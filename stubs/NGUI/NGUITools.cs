// Part of the replacement of NGUI.
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers for building and switching UI objects.
/// </summary>
public static class NGUITools
{
	/// <summary>
	/// Switches the object on or off.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	/// <summary>
	/// Switches the object itself on or off.
	/// </summary>
	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	/// <summary>
	/// Switches every direct child of go on or off; go itself is left as it is.
	/// </summary>
	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			SetActive(t.GetChild(i).gameObject, state);
		}
	}

	/// <summary>
	/// Puts go and everything under it on the layer.
	/// </summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>
	/// A random whole number from min to max, both included.
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>
	/// The text without its colour codes ([RRGGBB] and [-]).
	/// </summary>
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			if (text[i] == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']')
				{
					i += 2;
					continue;
				}
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6))
				{
					i += 7;
					continue;
				}
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; ++i)
		{
			char c = s[i];
			if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))) return false;
		}
		return true;
	}

	/// <summary>
	/// The names from the top object down to go, joined by '/'.
	/// </summary>
	public static string GetHierarchy(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}

	/// <summary>
	/// Destroys the object; a GameObject leaves its parent at once, so its siblings no longer count it.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>
	/// The first T on go or on one of its parents, or null.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// A BoxCollider on go (added if missing) covering its widgets.
	/// </summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	/// <summary>
	/// A new empty object under parent, at its origin, on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Place(go, parent, null);
		return go;
	}

	/// <summary>
	/// A copy of prefab under parent, at its origin with no rotation and unit scale, on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return AddChild(parent, prefab, false);
	}

	/// <summary>
	/// A copy of prefab under parent, on its layer. With keepPrefabTransform the copy keeps the prefab's
	/// own local position, rotation and scale; otherwise it sits at the parent's origin with no rotation
	/// and unit scale.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab, bool keepPrefabTransform)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Place(go, parent, keepPrefabTransform ? prefab.transform : null);
		return go;
	}

	static void Place(GameObject go, GameObject parent, Transform localFrom)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		if (localFrom != null)
		{
			t.localPosition = localFrom.localPosition;
			t.localRotation = localFrom.localRotation;
			t.localScale = localFrom.localScale;
		}
		else
		{
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		go.layer = parent.layer;
	}
}
