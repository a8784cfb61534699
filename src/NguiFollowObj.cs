/*
 * Keeps its object facing the camera's direction in front of a target, drifting up on screen for
 * Duration seconds and then destroying it. Setting Duration starts the countdown, and nothing
 * happens while the timer is 0. With IsFollow false it anchors to where the target was when
 * cachedTransform was assigned.
 */
using UnityEngine;

public class NguiFollowObj : MonoBehaviour
{
    public bool IsFollow;


    private Transform m_Trans;

    public Transform cachedTransform
    {
        get
        {
            return m_Trans;
        }
        set
        {
            m_Trans = value;
            // Takes the position once, at the moment of assignment; later movement of the target
            // does not change it.
            m_TransOriginalPosition = m_Trans.position;
        }
    }

    private Vector3 m_TransOriginalPosition;


    private Transform m_cameraTrans;
    public Transform CameraTrans
    {
        get
        {
            return m_cameraTrans;
        }
        set
        {
            m_cameraTrans = value;
        }
    }

    private float m_duration;
    public float Duration
    {
        get
        {
            return m_duration;
        }
        set
        {
            m_duration = value;
            // Restarts the countdown; a Duration of 0 leaves the timer at 0, so LateUpdate returns
            // without destroying anything.
            m_timer = m_duration;
        }
    }

    private float m_timer;

    private float m_screenDistance;
    public float ScreenDistance
    {
        get
        {
            return m_screenDistance;
        }
        set
        {
            m_screenDistance = value;
        }
    }

    private TweenPosition tp;

    // Update is called once per frame
    void LateUpdate()
    {
        if (m_timer > 0)
        {
            m_timer -= Time.deltaTime;
            if (m_timer <= 0)
            {
                m_timer = 0;
                Destroy(this.gameObject);
                return;
            }
        }
        else
        {
            return;
        }

        if (m_Trans)
        {
            // CameraTrans must be set once a target is assigned.
            transform.forward = CameraTrans.forward;
            Vector3 vec = CameraTrans.position;
            Vector3 v3 = m_Trans.position;
            if (IsFollow == false)
            {
                v3 = m_TransOriginalPosition;
            }
            Vector3 sp = Camera.main.WorldToScreenPoint(v3);
            // The upward offset grows from 0 to ScreenDistance as the timer runs down (Duration 2
            // with timer 1 gives half), at the target's distance from the camera.
            Vector3 elipsePos = Camera.main.ScreenToWorldPoint(new Vector3(sp.x, sp.y + ScreenDistance * (Duration - m_timer) / Duration, Vector3.Distance(vec, v3)));
            // Pulls the point 3 units toward the camera.
            transform.position = elipsePos + (vec - elipsePos).normalized * 3;
        }
    }
}
