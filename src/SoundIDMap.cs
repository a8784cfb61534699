using UnityEngine;

/// <summary>
/// AudioID映射表
/// </summary>
public class SoundIDMap : ScriptableObject
{
    /// <summary>
    /// 音效音频
    /// </summary>
    public AudioClip[] SfxList;

    /// <summary>
    /// 背景音乐
    /// </summary>
    public AudioClip[] BackgroundList;
     
    void OnEnable()
    {
    }

    /// <summary>
    /// Only the sound effect list is looked up here; ids outside its range return null.
    /// </summary>
    public AudioClip GetAudioClip(int id)
    {
        if (id >= 0 && id < SfxList.Length)
            return SfxList[id];

        return null;
    }
}
