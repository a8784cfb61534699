/*
 * Timed mesh effect that destroys itself after LastTime seconds and, when ProcessAlpha is on,
 * fades the material's _TintColor alpha over the last part of that time. An optimized instance is
 * destroyed at once when high effects are off.
 */
using UnityEngine;

public class AnimationMesh : MonoBehaviour
{
    public bool IsOptimizeEffect;

    [HideInInspector]
    public float m_time = 0f;

    //持续时间
    public float LastTime = 3.0f;

    //当消失的时候进入安全期的时许
    //1.0为不进入安全期
    public float MeshAlphaTime = 0.8f;

    //出生的时候播放的声音
    public string BornSound = string.Empty;

    //自动降低 alpha
    public bool ProcessAlpha = true;

	// Use this for initialization
	void Start ()
    {
        if (IsOptimizeEffect && !GlobalFunction.IsNeedHightEffect())
        {
            Destroy(gameObject);
        }
        else
        {
            m_time = LastTime;

            GlobalFunction.GetSoundManager().PlaySoundEffect(BornSound, transform.position);
        }
    }

    // Update is called once per frame
    void Update()
    {
        m_time -= Time.deltaTime;
        if (m_time <= 0.0f)
        {
            Destroy(gameObject);
        }

        if (ProcessAlpha)
        {
            // Example: LastTime 3 and MeshAlphaTime 0.8 give baseTime 0.6, so alpha falls from 1
            // to 0 over the final 0.6 seconds.
            float baseTime = LastTime * (1 - MeshAlphaTime);
            if (m_time <= baseTime)
            {
                if (renderer != null && renderer.material.HasProperty("_TintColor"))
                {
                    Color col = renderer.material.GetColor("_TintColor");
                    col.a = m_time / baseTime;
                    renderer.material.SetColor("_TintColor", col);
                }
            }
        }
    }
}
