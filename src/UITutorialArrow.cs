/*
 * Shows a tutorial arrow prefab and moves one or two target box colliders 100 units toward
 * negative z. Create instantiates the prefab, stores the targets and calls Reset. DestroySelf goes
 * through RecoverData, which puts the saved centers back before destroying the arrow. Reset must
 * run before RecoverData, because the saved centers start at zero.
 */
using UnityEngine;

public class UITutorialArrow : MonoBehaviour {

    public BoxCollider m_BGCollider;
    public BoxCollider m_ColliderObj;
    public BoxCollider m_ColliderObj2;
    public Transform parent;

    Vector3 originalCenter = Vector3.zero;
    Vector3 originalCenter2 = Vector3.zero;
	
    public static UITutorialArrow Create(GameObject colliderObj, Transform parent, GameObject colliderObj2 = null)
    {
        GameObject prefab = Resources.Load("SlgRes/SlgResMode/UI_RES/UI_TutorialArrow") as GameObject;
        UITutorialArrow arrow = (Instantiate(prefab) as GameObject).GetComponent<UITutorialArrow>();
        // With no first target, the arrow is returned unparented and Reset is skipped, so no
        // collider is shifted.
        if (colliderObj != null)
        {
            BoxCollider col = colliderObj.GetComponent<BoxCollider>();
            arrow.m_ColliderObj = col;

            if (colliderObj2 != null)
            {
                BoxCollider col2 = colliderObj2.GetComponent<BoxCollider>();
                arrow.m_ColliderObj2 = col2;
            }
            arrow.parent = parent;
            arrow.Reset();
        }
        return arrow;
    }

    public void RecoverData()
    {
        if (m_ColliderObj != null)
        {
            // restore boxes
            m_ColliderObj.center = originalCenter;
        }
        if (m_ColliderObj2 != null)
        {
            // restore boxes
            m_ColliderObj2.center = originalCenter2;
        }

        Destroy(gameObject);
    }

    public void Reset()
    {
        transform.parent = parent;
        transform.localPosition = new Vector3(0, 0, -80);
        transform.localScale = new Vector3(1, 1, 1);
        m_BGCollider.enabled = true;

        // offset box1
        originalCenter = m_ColliderObj.center;
        // The center is saved first so RecoverData can undo the shift. Calling Reset twice would
        // save the already shifted center.
        m_ColliderObj.center += new Vector3(0, 0, -100);

        if (m_ColliderObj2 != null)
        {
            // offset box2
            originalCenter2 = m_ColliderObj2.center;
            m_ColliderObj2.center += new Vector3(0, 0, -100);
        }
    }

    public void DestroySelf()
    {
        RecoverData();
    }
}
