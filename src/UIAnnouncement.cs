/*
 * Shows a popup list of announcements, rebuilt from the shared UIGlobalManager text and link lists
 * each time it is shown, and rescales the UI camera when the screen size changes. Update compares
 * the screen size every frame. CheckResolution multiplies the camera's first recorded scale by a
 * resolution ratio. RefreshAnnouncement reuses pooled copies of a template item, stacks them
 * downward by each label's measured height, and hides copies left over from a longer list.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIAnnouncement : UIControl
{
    /// <summary>
    /// Screen size the camera scale was last applied for; the zero start makes the first Update run
    /// CheckResolution.
    /// </summary>
    int m_width = 0;
    int m_height = 0;
    public static UIAnnouncement Active = null;
    public Camera UiCamera;

    /// <summary>
    /// Zero means the camera's starting scale has not been captured yet, so each new ratio
    /// multiplies the original scale rather than an already scaled one.
    /// </summary>
    Vector3 m_scale = Vector3.zero;

    public UIDraggablePanel PopupAnnouncementPanel;
    public GameObject PopupAnnouncementItem;
    /// <summary>
    /// Pool of cloned items where index i shows AnnouncementText[i]; it only grows and hides its
    /// surplus.
    /// </summary>
    private List<GameObject> PopupAnnouncementItems = new List<GameObject>();

    void Awake()
    {
        Active = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        UpdateOrientation();
    }

    void UpdateOrientation()
    {
        if (Screen.width != m_width || Screen.height != m_height)
        {
            CheckResolution();
        }
    }

    void CheckResolution()
    {
        // When scaling is skipped the stored size is not updated, so this check runs again on
        // every frame.
        if(Global.UiNeedScale && UiCamera != null && UiCamera.isOrthoGraphic)
        {
            if (m_scale == Vector3.zero)
            {
                m_scale = UiCamera.transform.localScale;
            }

            float ratio = GlobalFunction.GetResolutionRatio();
            // Example: an original scale of (2,2,2) and a ratio of 0.5 give (1,1,1).
            UiCamera.transform.localScale = new Vector3(m_scale.x * ratio, m_scale.y * ratio, m_scale.z * ratio);
        
            m_width = Screen.width;
            m_height = Screen.height;
        }
    }

    public void Show()
    {
        // Items are filled and laid out before the panel becomes visible.
        RefreshAnnouncement();
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 關閉
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void RefreshAnnouncement()
    {
        // With an empty list nothing is touched, so any items shown before stay as they were.
        if (UIGlobalManager.AnnouncementText.Count > 0)
        {
            // The template is switched on so clones come out active, and it is switched off again
            // after the loop.
            PopupAnnouncementItem.SetActive(true);
            float y_Offset = 0;
            for(int i = 0; i < UIGlobalManager.AnnouncementText.Count; ++i)
            {
                GameObject newGo;
                if (i < PopupAnnouncementItems.Count)
                {
                    newGo = PopupAnnouncementItems[i];
                    newGo.SetActive(true);
                }
                else
                {
                    ///產生新物件
                    newGo = NGUITools.AddChild(PopupAnnouncementPanel.gameObject, PopupAnnouncementItem, false);
                    PopupAnnouncementItems.Add(newGo);
                }

                // D2 pads the index to two digits, so index 3 is named "Announcement_03".
                newGo.name = "Announcement_" + string.Format("{0:D2}", i);

                newGo.transform.localPosition = new Vector3(0, y_Offset, 0);

                UILabel label = newGo.transform.FindChild("Info/Label").GetComponent<UILabel>();
                label.text = UIGlobalManager.AnnouncementText[i];

                // Height is the label's scaled text height plus its vertical offset on both sides;
                // relativeSize.y 2, scale 20 and offset -5 give 40 + 10 = 50.
                float height = label.relativeSize.y * label.transform.localScale.y;
                float padding = Mathf.Abs(label.transform.localPosition.y);
                height += padding * 2;
                float v3y = newGo.transform.FindChild("Info").position.y;

                BoxCollider collider = (BoxCollider)newGo.collider;
                collider.center = new Vector3(collider.center.x, padding * 2 - height / 2, collider.center.z);
                collider.size = new Vector3(collider.size.x, height, collider.center.z);

                var v3Temp = newGo.transform.FindChild("Info/Sprite").localScale;
                newGo.transform.FindChild("Info/Sprite").localScale = new Vector3(v3Temp.x, height, v3Temp.z);

                // AnnouncementLink needs at least as many entries as AnnouncementText, because it
                // is read at the same index.
                newGo.GetComponent<UIButtonMessage>().strParam = UIGlobalManager.AnnouncementLink[i];

                // The next item starts 2 units below this one, so a 50-high item at 0 puts the
                // next at -52.
                y_Offset -= height + 2;
            }
            for (int i = UIGlobalManager.AnnouncementText.Count; i < PopupAnnouncementItems.Count; ++i)
            {
                PopupAnnouncementItems[i].SetActive(false);
            }
            PopupAnnouncementItem.SetActive(false);
        }
    }

    private void OpenHyperLink(string url)
    {
        if (url.Length >= 3)
        {
            string urlhead = "http://";
            string urlhead_secure = "https://";
            string urlhead_ftp = "ftp://";

            if (url.StartsWith(urlhead) || url.StartsWith(urlhead_secure) || url.StartsWith(urlhead_ftp))
            {
                Application.OpenURL(url);
            }
            else
            {
                Application.OpenURL(urlhead + url);
            }
        }
    }
}
