/*
 * Holds three queues of notices (broken relics, missions, PvE missions) on the single live
 * instance and shows them one at a time. CheckPopupShow picks the next notice by priority, sets
 * curType, shows only the matching animation anchor and asks the UI manager to open this popup
 * with the notice's ids. InitUIData then branches on curType to a Show method, which stores the
 * ids and fills the labels and plays the appear clip after a 0.2 s delay. When the appear clip
 * ends, DoClose is scheduled 3 s later; when the disappear clip ends, CloseUI closes the popup and
 * calls CheckPopupShow again, so the queue drains in turn. Adding a notice only queues it; nothing
 * is shown until CheckPopupShow runs.
 */
using UnityEngine;
using System.Collections.Generic;
using VelbeRio.Table;

/// <summary>
/// Queues relic-broken and mission-complete notices and shows them one at a time through the UI
/// manager.
/// </summary>
public class UIPopupMsgManager : UIControl
{
    /// <summary>
    /// Set in Awake and cleared in ReleaseMemory; every static add and check method does nothing or
    /// returns false while it is null, so notices added then are lost.
    /// </summary>
    public static UIPopupMsgManager Active = null;

    public GameObject relicNode;
    public UISprite armyIcon;
    public UILabel armyName;
    public UISprite relicIcon;
    public Animation relicAnimAnchor;

    public GameObject missionNode;
    public UILabel missionName;
    public Animation missionAnimAchor;

    public Animation pveMissionAnimAchor;
    public UISprite pveMissionSprite;
    public UILabel pveMissionName;
    public UILabel pveMissionMapName;

    /// <summary>
    /// Keyed by relic id, so adding the same relic again before it is shown replaces the earlier entry.
    /// </summary>
    public Dictionary<int, int> relicList = new Dictionary<int, int>();
    /// <summary>
    /// Unlike relicList these lists keep duplicates, so a mission id added twice is shown twice, in
    /// the order it was added.
    /// </summary>
    public List<int> missionList = new List<int>();
    public List<int> pveMissionList = new List<int>();

    public enum PopupType
    {
        RelicBroken = 0,
        MissionComplete = 1,
        PVEMissionComplete = 2,
    }

    /// <summary>
    /// Set just before SetUIActive so InitUIData knows which notice to build.
    /// </summary>
    public PopupType curType = PopupType.RelicBroken;

    /// <summary>
    /// rID and uID carry the ids from ShowRelicBrokenUI to its delayed fill, because Invoke calls
    /// the method with no arguments.
    /// </summary>
    int rID;
    int uID;

    /// <summary>
    /// Both mission paths share this field, since only one popup is on screen at a time.
    /// </summary>
    int missionID;

    void Awake()
    {
        Active = this;
    }

    public override void ReleaseMemory()
    {
        Active = null;
    }

    /// <summary>
    /// Only empties the queues; a notice already on screen still runs its close sequence.
    /// </summary>
    public void Clear()
    {
        relicList.Clear();
        missionList.Clear();
        pveMissionList.Clear();

    }

    /// <summary>
    /// The table's DisplayType picks the queue: 0 goes to missionList and 1 to pveMissionList. Any
    /// other value, or an id with no table row, is dropped without a message.
    /// </summary>
    public static void AddMissionMsgBase(int missionID)
    {
        Tab_TaskList taskItem = TableManager.GetTaskListByID(missionID);
        if (taskItem != null)
        {
            if (taskItem.DisplayType == 0)
            {
                AddMissionMsg(missionID);
            }
            else if (taskItem.DisplayType == 1)
            {
                AddPVEMissionMsg(missionID);
            }
        }
    }

    static void AddPVEMissionMsg(int missionID)
    {
        if (Active != null)
        {
            Active.pveMissionList.Add(missionID);
        }
    }

    static void AddMissionMsg(int missionID)
    {
        if (Active != null)
        {
            Active.missionList.Add(missionID);
        }
    }

    public static void AddRelicBroken(int relicID, int unitID)
    {
        if (Active != null)
        {
            Active.relicList[relicID] = unitID;
        }
    }

    /// <summary>
    /// Shows the first queued relic and removes it; the return right after Remove keeps the foreach
    /// from running on after the change.
    /// </summary>
    static bool CheckRelicBrokenShow()
    {
        if (Active != null && Active.relicList.Count > 0)
        {
            foreach (int key in Active.relicList.Keys)
            {
                Active.curType = PopupType.RelicBroken;
                Active.relicAnimAnchor.gameObject.SetActive(true);
                Active.missionAnimAchor.gameObject.SetActive(false);
                Active.pveMissionAnimAchor.gameObject.SetActive(false);
                GlobalFunction.GetUIManager().SetUIActive(key, Active.relicList[key], UIInfo.PopupMsgManager, false, true);
                Active.relicList.Remove(key);
                return true;
            }
        }

        return false;
    }

    static bool CheckMissionFinishShow()
    {
        if (Active != null && Active.missionList.Count > 0)
        {
            // A List is walked in insertion order, so missions are shown first in, first out.
            foreach (int itemID in Active.missionList)
            {
                Active.curType = PopupType.MissionComplete;
                Active.relicAnimAnchor.gameObject.SetActive(false);
                Active.missionAnimAchor.gameObject.SetActive(true);
                Active.pveMissionAnimAchor.gameObject.SetActive(false);
                // Mission notices pass 0 as the unit id because only the mission id is used to
                // fill them.
                GlobalFunction.GetUIManager().SetUIActive(itemID, 0, UIInfo.PopupMsgManager, false, true);
                Active.missionList.Remove(itemID);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// PvE notices are only shown in PvE mode; outside it they are dropped, not kept.
    /// </summary>
    static bool CheckPVEMissionFinishShow()
    {
        bool ret = false;
        if (Active != null && Active.pveMissionList.Count > 0)
        {
            if(SlgManager.IsInPvEMode())
            {
                // Only the first entry is taken; break leaves the loop before it can run on after
                // Remove changes the list.
                foreach (int itemID in Active.pveMissionList)
                {
                    Active.curType = PopupType.PVEMissionComplete;
                    Active.relicAnimAnchor.gameObject.SetActive(false);
                    Active.missionAnimAchor.gameObject.SetActive(false);
                    Active.pveMissionAnimAchor.gameObject.SetActive(true);
                    GlobalFunction.GetUIManager().SetUIActive(itemID, 0, UIInfo.PopupMsgManager, false, true);
                    ret = true;
                    Active.pveMissionList.Remove(itemID);
                    break;
                }
            }
            else
            {
                ret = false;
                Active.pveMissionList.Clear();
            }
        }
        return ret;
    }

    public override void InitUIData(int ID, int unitID)
    {
        base.InitUIData(ID, unitID);

        // curType is the only thing that tells the three notice kinds apart, because all of them
        // open the same popup through the UI manager.
        if (curType == PopupType.RelicBroken)
        {
            ShowRelicBrokenUI(ID, unitID);
        }
        else if (curType == PopupType.MissionComplete)
        {
            ShowMissionFinishUI(ID);
        }
        else if (curType == PopupType.PVEMissionComplete)
        {
            ShowPVEMissionFinishUI(ID);
        }

    }

    void ShowRelicBrokenUI(int relicID, int unitID)
    {
        rID = relicID;
        uID = unitID;

        // The 0.2 s delay runs the fill after the UI manager has activated the popup.
        Invoke("DelayShowRelicBrokenUI", 0.2f);
    }

    public void DelayShowRelicBrokenUI()
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Pop_menu_Bad");

        Tab_Item itemTemplate = TableManager.GetItemByID(rID);
        Tab_UnitAttribute unitAttrTemplate = TableManager.GetUnitAttributeByID(uID);

        GlobalFunction.ChangeSpriteAtlas(relicIcon, itemTemplate.HaveIcon);
        GlobalFunction.ChangeSpriteAtlas(armyIcon, unitAttrTemplate.Portrait);
        // The localized format string gets the unit's localized display name as its argument.
        armyName.text = string.Format(Global.GetString(20091), Global.GetString(unitAttrTemplate.DisplayName));

        // If Play returns null, no onFinished is set, so the 3 s auto close is never scheduled for
        // this notice.
        ActiveAnimation aa = ActiveAnimation.Play(relicAnimAnchor, "RelicBroken_Appear", AnimationOrTween.Direction.Forward);

        if (aa != null)
        {
            aa.onFinished = AutoClose;
        }
    }

    void ShowMissionFinishUI(int ID)
    {
        missionID = ID;

        Invoke("DelayShowMissionFinishUI", 0.2f);
    }

    public void DelayShowMissionFinishUI()
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");

        Tab_TaskList taskListTemplate = TableManager.GetTaskListByID(missionID);

        missionName.text = Global.GetString(taskListTemplate.Name);

        // The mission and PvE notices reuse the relic clip names, but each plays them on its own
        // anchor.
        ActiveAnimation aa = ActiveAnimation.Play(missionAnimAchor, "RelicBroken_Appear", AnimationOrTween.Direction.Forward);

        if (aa != null)
        {
            aa.onFinished = AutoClose;
        }
    }

    void ShowPVEMissionFinishUI(int ID)
    {
        missionID = ID;

        Invoke("DelayShowPveMissionFinishUI", 0.2f);
    }

    public void DelayShowPveMissionFinishUI()
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");

        Tab_TaskList taskListTemplate = TableManager.GetTaskListByID(missionID);

        pveMissionName.text = Global.GetString(taskListTemplate.Name);

        // The map name and thumbnail come from the map that the mission id belongs to.
        var mapAtlasItem = GlobalFunction.FindMapAtlasByMissionID(missionID);
        pveMissionMapName.text = Global.GetString(mapAtlasItem.Name);
        GlobalFunction.ChangeSpriteAtlas(pveMissionSprite, mapAtlasItem.Thumbnail);

        ActiveAnimation aa = ActiveAnimation.Play(pveMissionAnimAchor, "RelicBroken_Appear", AnimationOrTween.Direction.Forward);

        if (aa != null)
        {
            aa.onFinished = AutoClose;
        }
    }

    public void AutoClose(ActiveAnimation aa)
    {
        // Keep the notice up 3 s after it finishes appearing.
        Invoke("DoClose", 3f);
    }

    /// <summary>
    /// Set by DoClose, and cleared by CloseUI when the disappear clip ends or by ReleaseUIData.
    /// </summary>
    bool isClosing;

    public void DoClose()
    {
        // isClosing stops a second disappear animation if DoClose is called again.
        if (isClosing)
            return;

        isClosing = true;

        // DoClose can also be called directly before the 3 s timer fires; cancelling here keeps
        // that pending call from firing later and closing the next notice early.
        CancelInvoke("DoClose");

        ActiveAnimation aa = null;

        // The disappear clip must play on the same anchor that showed the appear clip, so it
        // follows curType just as InitUIData did.
        if (curType == PopupType.RelicBroken)
        {
            aa = ActiveAnimation.Play(relicAnimAnchor, "RelicBroken_Disappear", AnimationOrTween.Direction.Forward);
        }
        else if (curType == PopupType.MissionComplete)
        {
            aa = ActiveAnimation.Play(missionAnimAchor, "RelicBroken_Disappear", AnimationOrTween.Direction.Forward);
        }
        else if (curType == PopupType.PVEMissionComplete)
        {
            aa = ActiveAnimation.Play(pveMissionAnimAchor, "RelicBroken_Disappear", AnimationOrTween.Direction.Forward);
        }

        // If no clip could be played, CloseUI never runs and isClosing stays true until
        // ReleaseUIData resets it.
        if (aa != null)
        {
            aa.onFinished = CloseUI;
        }
    }

    public void CloseUI(ActiveAnimation aa)
    {
        // Reset the appear clips so the next popup starts from their first frame.
        ActiveAnimation.Recover(relicAnimAnchor, "RelicBroken_Appear");
        ActiveAnimation.Recover(missionAnimAchor, "RelicBroken_Appear");
        ActiveAnimation.Recover(pveMissionAnimAchor, "RelicBroken_Appear");

        isClosing = false;

        // This close has to come before CheckPopupShow, which returns early while this object is
        // still active in the hierarchy.
        GlobalFunction.GetUIManager().CloseUI(UIInfo.PopupMsgManager, true);

        // Chain to the next queued notice once this one has closed.
        CheckPopupShow();
    }

    public static void CheckPopupShow()
    {
        // Do nothing while a notice is showing; CloseUI calls back in when it ends.
        if (Active != null && Active.gameObject.activeInHierarchy)
            return;

        // Priority: relics first, then PvE missions, then other missions.
        if (!CheckRelicBrokenShow() && !CheckPVEMissionFinishShow())
        {
            CheckMissionFinishShow();
        }
    }

    public override void ReleaseUIData()
    {
        // Stops a pending timed close and resets the guard, so a popup released while showing
        // can't fire DoClose later or stay blocked when it opens again.
        CancelInvoke("DoClose");
        isClosing = false;
        base.ReleaseUIData();
    }
}
