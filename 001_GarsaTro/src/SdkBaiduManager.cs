using UnityEngine;
using DataTables;

public class SdkBaiduManager : MonoBehaviour
{
    /// <summary>
    /// Empty constructor; the class has no behaviour.
    /// </summary>
    public SdkBaiduManager()
    {
    }
}
