/*
 * Static helpers open and close UI 62 through the UI manager, and IsShow reports whether the most
 * recently awakened instance is active in the hierarchy.
 */
using UnityEngine;

public class UIBlackBG : UIControl
{
    public static UIBlackBG Active = null;

    void Awake()
    {
        Active = this;
    }

    public static void Show()
    {
        GlobalFunction.GetUIManager().SetUIActive(62, false, false);
    }

    public static void Close()
    {
        GlobalFunction.GetUIManager().CloseUI(62, true);
    }

    public static bool IsShow()
    {
        return (Active != null) && Active.gameObject.activeInHierarchy;
    }
}
