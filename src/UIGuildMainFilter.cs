/*
 * Shows one sort column header as active, with an arrow for the direction and a green label, or as
 * inactive with its default background and a white label.
 */
using UnityEngine;

public class UIGuildMainFilter : MonoBehaviour
{
	public GameObject Arrow_Down;

	public GameObject Arrow_Up;

	public GameObject BG_Default;

	private UILabel label;

	private Color selectColor = new Color(0f, 204f / 255f, 21f / 255f);

	/// <summary>
	/// A down arrow means descending and an up arrow means ascending.
	/// </summary>
	public void Select(bool isDown)
	{
		NGUITools.SetActiveSelf(this.Arrow_Down, isDown);
		NGUITools.SetActiveSelf(this.Arrow_Up, !isDown);
		NGUITools.SetActiveSelf(this.BG_Default, false);
		this.SetLabelColor(true);
	}

	public void UnSelect()
	{
		NGUITools.SetActiveSelf(this.Arrow_Down, false);
		NGUITools.SetActiveSelf(this.Arrow_Up, false);
		NGUITools.SetActiveSelf(this.BG_Default, true);
		this.SetLabelColor(false);
	}

	private void SetLabelColor(bool select)
	{
		// The label is looked up in the children on first use and cached, and the color change is
		// skipped if none exists.
		if (this.label == null)
		{
			this.label = base.GetComponentInChildren<UILabel>();
		}
		if (this.label != null)
		{
			this.label.color = (select ? this.selectColor : Color.white);
		}
	}
}
