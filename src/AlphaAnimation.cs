/*
 * Fades the renderer's _TintColor alpha to zero over the final part of the flight of the Bullet on
 * its root object. Start copies that bullet's fly time once. Update then counts it down as time
 * left, and does so only if Start found a bullet.
 */
using UnityEngine;

public class AlphaAnimation : MonoBehaviour 
{
    private float m_flyTime;
    private float m_MaxFlyTime;
    private bool m_isInit;
    public float m_animationStartTime = 0.8f;
    private Color m_StartColor;
    private Color m_EndColor;

    void Start () 
    {
        if (transform.root)
        {
            Bullet bullet = transform.root.GetComponent<Bullet>();
            if (bullet)
            {
                m_flyTime = bullet.GetFlyTime();
                // This is the length of the fade window. With the default 0.8 and a max fly time
                // of 5 s, the last 1 s fades. At 0.5 s left the lerp factor is (1 - 0.5) / 1 =
                // 0.5, so alpha is at half.
                m_MaxFlyTime = bullet.GetMaxFlyTime() * (1 - m_animationStartTime);
                m_StartColor = renderer.material.GetColor("_TintColor");
                m_EndColor = m_StartColor;
                m_EndColor.a = 0;
                m_isInit = true;
            }
        }
    }

    void Update () 
    {
        if (m_isInit)
        {
            m_flyTime -= Time.deltaTime;
            if (m_flyTime <= m_MaxFlyTime)
            {
                renderer.material.SetColor("_TintColor", Color.Lerp(m_StartColor, m_EndColor, (m_MaxFlyTime - m_flyTime)/ m_MaxFlyTime));
            }
        }
    }
}
