/*
 * Forwards a click as a SendMessage of functionName with strParam to eventReceiver. It skips
 * sending when either is unset and does not require a receiving method.
 */
using UnityEngine;

public class WarningDialogCancelButton : MonoBehaviour {

	public GameObject eventReceiver;
	public string functionName = string.Empty;
	public string strParam = string.Empty;
	void OnClick()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, strParam, SendMessageOptions.DontRequireReceiver);
	}
}
