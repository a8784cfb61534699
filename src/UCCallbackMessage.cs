using UnityEngine;

/// <summary>
/// Uc callback message.
/// </summary>
public class UCCallbackMessage : MonoBehaviour
{
}
