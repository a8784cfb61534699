// Part of the replacement of NGUI.
using UnityEngine;

/// <summary>
/// A button that, when clicked, sends functionName to target (this object when none): with strParam as
/// the argument when strParam is set, else with this button's object.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public string strParam = string.Empty;

	public void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		if (string.IsNullOrEmpty(strParam)) receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(functionName, strParam, SendMessageOptions.DontRequireReceiver);
	}
}
