/*
 * Destroys its GameObject on the first frame its legacy Animation is not playing.
 */
using UnityEngine;

public class AutoRemoveWhenAnimationOver : MonoBehaviour 
{
    void Start () {
    }

    void Update () {
        if (!animation.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
