/*
 * Each frame pins this GUI text yfix pixels (80 unless SetYFix changes it) above the screen point
 * of the object passed to SetLockObj, and destroys its own GameObject when no object is set or
 * that object is gone.
 */
using UnityEngine;

public class GuiTextScript : MonoBehaviour {

    GameObject m_lockObj = null;
    float yfix = 80;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (m_lockObj)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(m_lockObj.transform.position);
            guiText.pixelOffset = new Vector2(pos.x,pos.y + yfix);
        }
        else
            Destroy(this.gameObject);
	}

    public void SetLockObj(GameObject lockObj)
    {
        m_lockObj = lockObj;
    }

    public void SetGuiText(string text)
    {
        guiText.text = text;
    }

    public void SetYFix(float y)
    {
        yfix = y;
    }
}
