using UnityEngine;

/// <summary>
/// Same part lookup as WalnutUiStructure, for the prefabs that carry this component instead.
/// </summary>
public class WelriBexStructure : MonoBehaviour
{
	public T GetObj<T>(string objName) where T : Object
	{
		GameObject obj = WalnutUiStructure.FindPart(transform, objName);
		if (obj == null)
		{
			return null;
		}
		if (typeof(T) == typeof(GameObject))
		{
			return obj as T;
		}
		return obj.GetComponent(typeof(T)) as T;
	}
}
