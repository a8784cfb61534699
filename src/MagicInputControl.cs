using UnityEngine;

public class MagicInputControl : MonoBehaviour
{
    Actor GodActor;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
