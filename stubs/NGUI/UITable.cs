// Part of the replacement of NGUI.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its active children out from the top down by their widgets' sizes, each as tall as its widgets.
/// </summary>
public class UITable : MonoBehaviour
{
	/// <summary>
	/// Set to lay the children out again on the next frame.
	/// </summary>
	public bool repositionNow = false;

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
			if (t.gameObject.activeSelf) list.Add(t);
		}

		float y = 0f;
		foreach (Transform t in list)
		{
			// The child's widgets, measured in the table's space.
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(myTrans, t);
			b.center -= t.localPosition;
			// Top-left corner of the child's widgets at (0, y).
			t.localPosition = new Vector3(-b.min.x, y - b.max.y, t.localPosition.z);
			y -= b.size.y;
		}
	}
}
