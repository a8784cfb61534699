// Part of the replacement of NGUI.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its children out in a row, one cell of cellWidth after another from left to right.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>
	/// Set to lay the children out again on the next frame.
	/// </summary>
	public bool repositionNow = false;
	/// <summary>
	/// Orders the children by name rather than by their place under the grid.
	/// </summary>
	public bool sorted = false;
	/// <summary>
	/// Leaves inactive children out (they take no cell).
	/// </summary>
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0;
		foreach (Transform t in list)
		{
			t.localPosition = new Vector3(cellWidth * x, 0f, t.localPosition.z);
			++x;
		}
	}
}
