/// <summary>
/// Per-button data for the unit-type panel: class save id, state objects, loaded flag.
/// </summary>
public class UITrainControlTypeChangeUnit : UnityEngine.MonoBehaviour
{
    public int unitSaveId;
    public UnityEngine.GameObject disableObj;
    public UnityEngine.GameObject enableObj;
    public UnityEngine.GameObject updradeObj;

    public bool isLoaded;
}
