/*
 * Logs a line to the Unity console each time this component is enabled or disabled.
 */
using UnityEngine;

public class DisableDebug : MonoBehaviour 
{
    void OnDisable()
    {
        Debug.Log("OnDisable");
    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
    }
}
