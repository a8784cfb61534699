using UnityEngine;

/// <summary>
/// Floating text that rises one pixel per frame from 120 and destroys itself once it passes 300,
/// about 180 frames.
/// </summary>
public class GuiTextUpScript : MonoBehaviour 
{
    GameObject m_lockObj = null;
    float yfix = 0;
    float startYfix = 120;
    float MaxYfix = 300;
    // Use this for initialization
    void Start()
    {
        yfix = startYfix;
    }

    // Update is called once per frame
    void Update()
    {
            // Only a destroyed target is checked: SetLockObj must be called before the first Update,
            // or this throws.
            if (!ReferenceEquals(m_lockObj, null) && m_lockObj == null)
            {
                Destroy(this.gameObject);
                return;
            }
            Vector3 pos = Camera.main.WorldToScreenPoint(m_lockObj.transform.position);
            guiText.pixelOffset = new Vector2(pos.x, pos.y + yfix);
            yfix += 1;
            
            if(yfix > MaxYfix)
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
}
