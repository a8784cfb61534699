/*
 * Turns its object toward the main camera every frame, using the parent's current forward as the
 * up hint. It then zeroes each world Euler angle whose freeze flag is set. It does nothing unless
 * a main camera existed at Start and the object had a parent then.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public bool freezeX;
    public bool freezeY;
    public bool freezeZ;

    Transform m_camera;
    Transform m_parent;

    void Start ()
    {
        if (Camera.mainCamera)
        {
            m_camera = Camera.mainCamera.transform;
            m_parent = transform.parent;

            UpdateFix();
        }
    }

    void Update ()
    {
        UpdateFix();
    }

    void UpdateFix()
    {
        if (m_camera && m_parent)
        {
            transform.LookAt(m_camera.gameObject.transform.position, transform.parent.forward);

            if (freezeX || freezeY || freezeZ)
            {
                transform.eulerAngles = new Vector3(freezeX ? 0 : transform.eulerAngles.x,
                    freezeY ? 0 : transform.eulerAngles.y,
                    freezeZ ? 0 : transform.eulerAngles.z );
            }
        }
    }   
}
