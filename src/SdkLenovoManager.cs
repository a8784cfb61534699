using UnityEngine;

public class SdkLenovoManager : MonoBehaviour
{
    
}
