// Part of the replacement of NGUI.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its active children out by their widgets' sizes: in rows of "columns" children (one column by
/// default, so a list from the top down), each column as wide and each row as tall as its largest child.
/// </summary>
public class UITable : MonoBehaviour
{
	public int columns = 1;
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
		if (list.Count == 0) return;

		int cols = columns > 0 ? columns : list.Count;
		int rows = (list.Count + cols - 1) / cols;
		Bounds[] bounds = new Bounds[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < list.Count; ++i)
		{
			// The child's widgets, measured in the table's space.
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(myTrans, list[i]);
			b.center -= list[i].localPosition;
			bounds[i] = b;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
		}

		float y = 0f;
		for (int row = 0; row < rows; ++row)
		{
			float x = 0f;
			for (int col = 0; col < cols; ++col)
			{
				int i = row * cols + col;
				if (i >= list.Count) break;
				Bounds b = bounds[i];
				// Top-left corner of the child's widgets at (x, y).
				list[i].localPosition = new Vector3(x - b.min.x, y - b.max.y, list[i].localPosition.z);
				x += colWidth[col];
			}
			y -= rowHeight[row];
		}
	}
}
