/*
 * Animates a slider and two numeric labels from their current values to target values over a set
 * time. StartAni takes the start values from the controls themselves, parsing each label's text
 * with any percent sign removed, and Update linearly interpolates all three every frame.
 */
using UnityEngine;

public class NvnOccupyAni : MonoBehaviour
{
    UISlider m_slider;
    UILabel m_enemyLable;
    UILabel m_mineLable;

    float m_targetSliderValue = 0;
    int m_targetEnemyValue = 0;
    int m_targetMySelfValue = 0;

    float m_time = 0;

    float m_oldSliderValue = 0;
    int m_oldEnemyValue = 0;
    int m_oldMySelfValue = 0;

    float m_timeMax = 2.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        m_time += Time.deltaTime;

        if (m_slider != null)
        {
            // Mathf.Lerp clamps t to 1, so after m_timeMax seconds the values rest at the targets;
            // e.g. with 2 s, at 0.5 s a label going from 20 to 60 shows 30.
            m_slider.sliderValue = Mathf.Lerp(m_oldSliderValue, m_targetSliderValue, m_time/m_timeMax);
        }

        if (m_enemyLable != null)
        {
            m_enemyLable.text = "" + (int)Mathf.Lerp(m_oldEnemyValue, m_targetEnemyValue, m_time / m_timeMax);
        }

        if (m_mineLable != null)
        {
            m_mineLable.text = "" + (int)Mathf.Lerp(m_oldMySelfValue, m_targetMySelfValue, m_time / m_timeMax);
        }
    }

    public void StartAni
        (   UISlider slider, 
            UILabel enemyLable,
            UILabel mineLable,
            float SliderValue,
            int enemyValue,
            int mineValue,
            float MaxTime
        )
    {
        m_slider = slider;
        m_enemyLable = enemyLable;
        m_mineLable = mineLable;

        m_targetSliderValue = SliderValue ;
        m_targetEnemyValue = enemyValue;
        m_targetMySelfValue = mineValue;

        m_timeMax = MaxTime;

        m_time = 0;

        m_oldSliderValue = m_slider.sliderValue;
        // The label text must parse as an integer once the percent sign is removed; Update later
        // writes plain numbers without it.
        m_oldEnemyValue = int.Parse(m_enemyLable.text.Replace("%", ""));
        m_oldMySelfValue = int.Parse(m_mineLable.text.Replace("%", ""));
    }
}
