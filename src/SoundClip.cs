using UnityEngine;

/// <summary>
/// One named sound of a SoundClipList, set in the inspector. SoundManager plays it by _name.
/// </summary>
[System.Serializable]
public class SoundClip
{
	public string _name;
	// Resources path, loaded when Clip is not set.
	public string _path;
	public AudioClip Clip;
	// Percent chance that a request plays the effect (100 or more: always).
	public int _rate;
	// AudioSource priority of the channel that plays it.
	public int _priority;
	// 0: never two copies at once. Otherwise a new copy starts once every playing copy has run
	// _repeateTime seconds.
	public int _repeate;
	public float _repeateTime;
}
