/*
 * Each LateUpdate, lays out the active widgets in formatList in one row, spaced by scaled width
 * plus cellWidth. The row is shifted so its left edge, centre or right edge sits at local x 0;
 * inactive widgets are skipped and take no space.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAlignFormat : MonoBehaviour {
	public List<UIWidget> formatList = new List<UIWidget>();
	public float cellWidth;
	
	public enum AlignType
	{
		LEFT = 0,
		CENTER,
		RIGHT,
	}
	
	public AlignType alignType; 
	
	public void Format()
	{
		float totalWidth = 0;
		foreach(UIWidget w in formatList)
		{
			if (w.gameObject.activeInHierarchy)
			{
                // A left pivot makes each localPosition x the widget's left edge.
                w.pivot = UIWidget.Pivot.Left;
				totalWidth += w.relativeSize.x * w.transform.localScale.x + cellWidth;
			}
		}
		// Removes the trailing gap: widths 100 and 50 with cellWidth 10 total 160, so CENTER
		// shifts the row by -80.
		totalWidth -= cellWidth;
		
		float move = 0;
		switch(alignType)
		{
			case AlignType.LEFT:
				move = 0;
				break;
			case AlignType.CENTER:
				move = -totalWidth/2;
				break;
			case AlignType.RIGHT:
				move = -totalWidth;
				break;
		}
		
		float x = 0;
		foreach(UIWidget w in formatList)
		{
			if (w.gameObject.activeInHierarchy)
			{
				w.transform.localPosition =  new Vector3(x + move, w.transform.localPosition.y, w.transform.localPosition.z);
				x += w.relativeSize.x * w.transform.localScale.x + cellWidth;
			}
		}
	}

    public void LateUpdate()
    {
        Format();
    }
}
