// Part of the replacement of NGUI.
using System.Reflection;
using UnityEngine;

/// <summary>
/// A button that, when clicked, sends functionName to target (this object when none): with strParam as
/// the argument when strParam is set or when the handler takes a string and not this button's object,
/// else with this button's object.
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
		if (string.IsNullOrEmpty(strParam) && (Takes(receiver, gameObject) || !Takes(receiver, string.Empty))) receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(functionName, strParam, SendMessageOptions.DontRequireReceiver);
	}

	// Whether a behaviour of the receiver has a one-parameter handler of that name whose parameter takes the value.
	bool Takes(GameObject receiver, object value)
	{
		foreach (MonoBehaviour behaviour in receiver.GetComponents<MonoBehaviour>())
			for (System.Type t = behaviour.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == functionName && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) return true;
		return false;
	}
}
