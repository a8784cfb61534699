/// <summary>
/// Uc sdk manager.
/// </summary>
public class SdkUcManager : UnityEngine.MonoBehaviour
{
}
