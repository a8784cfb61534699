using UnityEngine;

/// <summary>
/// List of sounds set in the inspector; SoundManager has one for music and one for effects.
/// </summary>
public class SoundClipList : MonoBehaviour
{
	public SoundClip[] soundList = new SoundClip[0];
}
