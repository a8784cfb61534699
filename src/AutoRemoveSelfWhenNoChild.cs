/*
 * Destroys its own GameObject at the end of any frame in which its transform has no children.
 */
using UnityEngine;

public class AutoRemoveSelfWhenNoChild : MonoBehaviour 
{
    void Start () {
    }

    void LateUpdate()
    {
        if (transform.GetChildCount() <= 0)
        {
            Destroy(gameObject);
        }
    }
}
