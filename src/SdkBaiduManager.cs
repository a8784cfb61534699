/*
 * Empty MonoBehaviour with only an empty constructor.
 */
using UnityEngine;
using static DataTables;

public class SdkBaiduManager : MonoBehaviour
{
    public SdkBaiduManager()
    {
    }
}
