/*
 * Keeps the territory selection screen scaled to the screen. At start, and whenever the screen
 * size differs from the last recorded size, it rescales the orthographic UI camera by the change
 * in resolution ratio and stretches the background to cover the screen.
 */
using UnityEngine;

public class UiSelectTerritory : MonoBehaviour {

    public Camera UiCamera;

    public GameObject Background;

    public GameObject heroModelAnchor;

    /// <summary>
    /// Static, so every instance shares the last applied size; it is only recorded when
    /// Global.UiNeedScale is set.
    /// </summary>
    public static int m_width = 0;
    public static int m_height = 0;

    private Vector3 m_scale = Vector3.zero;
    private float lastRatio = 1.0f;
    // Use this for initialization
    void Start()
    {
        CheckResolution();
    }

    void UpdateOrientation()
    {
        if (Screen.width != m_width || Screen.height != m_height)
        {
            CheckResolution(); 
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateOrientation();
    }

    private void CheckResolution()
    {
        if (Global.UiNeedScale)
        {
            if (UiCamera != null && UiCamera.isOrthoGraphic)
            {
                float ratio = GlobalFunction.GetResolutionRatio();
                // lastRatio holds the ratio last applied, so each call multiplies the camera scale
                // by the change rather than by the full ratio.
                float scale = ratio / lastRatio;
                lastRatio = ratio;
                Vector3 oldScale = UiCamera.transform.localScale;
                UiCamera.transform.localScale = new Vector3(oldScale.x * scale, oldScale.y * scale, oldScale.z);
            }

            if (Background)
            {
                // A zero m_scale means the background's original scale has not been captured yet,
                // so it is captured on the first pass only.
                if (m_scale == Vector3.zero)
                {
                    m_scale = Background.transform.localScale;
                }
                // The larger factor makes the background cover both dimensions: with an original
                // scale of 1000x500 and a 1920x1080 screen, x = 1.92 and y = 2.16, giving
                // 2160x1080.
                float x = Screen.width / m_scale.x;
                float y = Screen.height / m_scale.y;
                float scale = x > y ? x : y;
                Background.transform.localScale = new Vector3(m_scale.x * scale, m_scale.y * scale, m_scale.z);
            }

            m_width = Screen.width;
            m_height = Screen.height;
        }
    }
}
