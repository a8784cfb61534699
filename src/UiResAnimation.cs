/*
 * Plain data holder that groups Unity UI object references with integer and float values, and has
 * no methods.
 */
using UnityEngine;

public class UiResAnimation {
	public GameObject icon;
	public UILabel lable;
	public UISlider slider;
	public UILabel heroLevel;
	public UILabel percentLabel;
	public int type;
	public int old;
	public int target;
	public int max;
	public float time;
}
