/*
 * Shows the particle system's game object and plays the configured sound effect when PlayParticle
 * is called.
 */
using UnityEngine;

public class UIAutoPlayParticle : MonoBehaviour
{
    public ParticleSystem particleSystem;
    public string soundName = "UI_Skill_Name_Appear";

    public void PlayParticle()
    {
        NGUITools.SetActive(particleSystem.gameObject, true);
        GlobalFunction.GetSoundManager().PlaySoundEffect(soundName);
    }
}
