/*
 * Plays BornSound at its position on Start. Once its particle system is no longer alive, it
 * deactivates its GameObject rather than destroying it.
 */
using UnityEngine;

public class ParticleAutoDisable : MonoBehaviour 
{
    public string BornSound = string.Empty;
    
    void Start()
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect(BornSound, transform.position);
    }

    void LateUpdate() 
    {
        if (particleSystem && !particleSystem.IsAlive())
        {
            gameObject.SetActive(false);
        }
    }
}
