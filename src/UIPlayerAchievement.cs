/*
 * Builds and refreshes the achievement list. Table rows of type 0 are grouped by GroupID into a
 * static dictionary, with groups that have an in-progress achievement first and the rest by
 * DisplayIndex. One pooled row object per group sits under a grid and is kept in a static map from
 * group to row. Static methods also count in-progress, finished and total achievements, update the
 * badge and tab reminders, and scroll the list to center a row. One instance is held in Inst, and
 * the static updates touch its widgets only while it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UIPlayerAchievement : UIControl
{
    public static UIPlayerAchievement Inst;
    public UIMissionAchievement UIMissionAchievementScript;
    public UILabel completeNum;
    public UILabel totalScore;
    public UIDraggablePanel listPanel;
    public UIGrid achievementItemGrid;
    public UIPlayerAchievementItem achievementItemPrefab;
    public GameObject achievementReminder;
    public UILabel achievementReminderText;
    public bool isShowing;
    public UIPlayerMissionReminder reminder;
    public float springStrength;
    /// <summary>
    /// Maps group id to its row. InitDictionary and ReleaseMemory clear it, and an empty map makes
    /// UpdateAchievementUI rebuild the rows.
    /// </summary>
    public static Dictionary<int, UIPlayerAchievementItem> achievementItemList;
    public static Dictionary<int, List<int>> achievementDictionary;
    /// <summary>
    /// Pooled row objects, reused by position on each rebuild; only ReleaseMemory clears the pool.
    /// </summary>
    private static List<GameObject> achievementItems;
    /// <summary>
    /// UpdateAchievementCountUI does its work only while this is set, and clears it afterwards.
    /// </summary>
    public static bool needUpdateUI;

    static UIPlayerAchievement()
    {
        achievementItemList = new Dictionary<int, UIPlayerAchievementItem>();
        achievementDictionary = new Dictionary<int, List<int>>();
        achievementItems = new List<GameObject>();
        needUpdateUI = true;
    }

    public UIPlayerAchievement()
    {
        this.springStrength = 800f;
    }

    /// <summary>
    /// Keeps the first instance as Inst and destroys any later one.
    /// </summary>
    private void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
        }
        if (Inst != this)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    public void CloseAchievement()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
    }

    private static void InitDictionary()
    {
        achievementDictionary.Clear();
        Dictionary<int, Tab_Achievements> achievements = TableManager.GetAchievements();
        List<int> indexList = new List<int>();
        // Each group's id list is sorted after every add, so its first entry is always the
        // smallest id.
        foreach (Tab_Achievements table in achievements.Values)
        {
            if (table.AchievementType == 0)
            {
                List<int> list = null;
                if (!achievementDictionary.TryGetValue(table.GroupID, out list))
                {
                    list = new List<int>();
                    achievementDictionary.Add(table.GroupID, list);
                    indexList.Add(table.GroupID);
                }
                list.Add(table.ID);
                list.Sort();
            }
        }
        // Sort reads achievementDictionary, so the group order is worked out while the dictionary
        // is still filled; the dictionary is then refilled from a copy, one group at a time in
        // that order.
        indexList.Sort(new Comparison<int>(Sort));
        Dictionary<int, List<int>> newDictionary = new Dictionary<int, List<int>>(achievementDictionary);
        achievementDictionary.Clear();
        foreach (int id in indexList)
        {
            achievementDictionary.Add(id, newDictionary[id]);
        }
        // Clearing the row map forces the next UpdateAchievementUI to reassign rows to groups.
        achievementItemList.Clear();
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        UpdateAchievementUI(true);
        this.listPanel.panel.Refresh();
    }

    public override void ReleaseMemory()
    {
        Inst = null;
        achievementItemList.Clear();
        achievementItems.Clear();
    }

    private void ReceiveAchievementForce()
    {
        // Asks for the reminder's achievement to be received, hides the reminder, shows the
        // reconnect wait for 1 second and registers the achievement-change message with UIWaiting.
        NetworkAchievement.Receive(this.reminder.achievementId);
        NGUITools.SetActive(this.reminder.gameObject, false);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Achievement_Change);
    }

    public void SelectAchievementAchievementId(List<int> _achievementList)
    {
        // Switches to the achievement tab, then highlights the given achievements in a coroutine.
        this.UIMissionAchievementScript.SetAchievementChecked();
        UiSlgManager.Active.OnClickAchievement();
        base.StartCoroutine(this.ECenterAchievementItem(_achievementList));
    }

    /// <summary>
    /// Compares group ids. A group with any id in PlayerAchievement.Inst.doing comes first;
    /// otherwise groups are ordered by DisplayIndex of their first id, ascending. If group A is in
    /// progress with index 5 and group B is idle with index 1, A comes first; if neither is in
    /// progress, B does.
    /// </summary>
    private static int Sort(int a, int b)
    {
        List<int> aList;
        List<int> bList;
        achievementDictionary.TryGetValue(a, out aList);
        achievementDictionary.TryGetValue(b, out bList);
        int aPriority = 0;
        Tab_Achievements aTable = null;
        foreach (int id in aList)
        {
            if (aTable == null)
            {
                aTable = TableManager.GetAchievementsByID(id);
            }
            if (PlayerAchievement.Inst.doing.Contains(id))
            {
                aPriority = 1;
                break;
            }
        }
        int bPriority = 0;
        Tab_Achievements bTable = null;
        foreach (int id in bList)
        {
            if (bTable == null)
            {
                bTable = TableManager.GetAchievementsByID(id);
            }
            if (PlayerAchievement.Inst.doing.Contains(id))
            {
                bPriority = 1;
                break;
            }
        }
        if (aPriority > 0 && bPriority == 0)
        {
            return -1;
        }
        if (aPriority == 0 && bPriority > 0)
        {
            return 1;
        }
        return aTable.DisplayIndex > bTable.DisplayIndex ? 1 : (aTable.DisplayIndex < bTable.DisplayIndex ? -1 : 0);
    }

    public static void UpdateAchievementCountUI()
    {
        if (UiSlgManager.Active == null || !needUpdateUI)
        {
            return;
        }
        // The lobby badge shows missions plus achievements, capped at 99; 80 and 30 give 99, and
        // the badge is hidden when the sum is 0.
        int achievementCount = GetDoingAchievementCount();
        int missionCountTotal = 0;
        int missionCount = UIPlayerMission.GetDoingMissionCount(out missionCountTotal);
        // The out value goes to the daily reminder and the remainder to the mission reminder; 7
        // missions with an out value of 3 show 3 and 4.
        int reminderTotal = missionCount - missionCountTotal;
        NGUITools.SetActive(UiSlgManager.Active.achievementRecieveCount.transform.parent.gameObject, (missionCount + achievementCount) > 0);
        UiSlgManager.Active.achievementRecieveCount.text = Mathf.Min(99, missionCount + achievementCount).ToString();
        if (Inst != null)
        {
            if (achievementCount <= 0)
            {
                Inst.achievementReminder.SetActive(false);
            }
            else
            {
                Inst.achievementReminder.SetActive(true);
                Inst.achievementReminderText.text = achievementCount.ToString();
            }
            if (UIPlayerMission.Inst != null)
            {
                if (missionCount <= 0)
                {
                    UIPlayerMission.Inst.missionReminder.SetActive(false);
                    UIPlayerMission.Inst.dailyMissionReminder.SetActive(false);
                }
                else
                {
                    if (missionCountTotal > 0)
                    {
                        UIPlayerMission.Inst.dailyMissionReminder.SetActive(true);
                        UIPlayerMission.Inst.dailyMissionReminderText.text = missionCountTotal.ToString();
                    }
                    else
                    {
                        UIPlayerMission.Inst.dailyMissionReminder.SetActive(false);
                    }
                    if (reminderTotal > 0)
                    {
                        UIPlayerMission.Inst.missionReminder.SetActive(true);
                        UIPlayerMission.Inst.missionReminderText.text = reminderTotal.ToString();
                    }
                    else
                    {
                        UIPlayerMission.Inst.missionReminder.SetActive(false);
                    }
                }
            }
        }
        // Once the lobby manager exists, the flag is cleared even when Inst is null, so another
        // refresh needs needUpdateUI set again.
        needUpdateUI = false;
    }

    public static int GetDoingAchievementCount()
    {
        // Counts only in-progress ids whose table row exists and has type 0.
        int count = 0;
        foreach (int id in PlayerAchievement.Inst.doing)
        {
            Tab_Achievements table = TableManager.GetAchievementsByID(id);
            if (table != null && table.AchievementType == 0)
            {
                count++;
            }
        }
        return count;
    }

    public static int GetDoneAchievementCount()
    {
        int count = 0;
        foreach (int id in PlayerAchievement.Inst.done)
        {
            Tab_Achievements table = TableManager.GetAchievementsByID(id);
            if (table != null && table.AchievementType == 0)
            {
                count++;
            }
        }
        return count;
    }

    public static int GetAchievementsTotalCount()
    {
        int count = 0;
        foreach (Tab_Achievements table in TableManager.GetAchievements().Values)
        {
            if (table.AchievementType == 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Waits one frame before looking up rows. For each id whose group has a row, it sets the row's
    /// star and selects it, and it centers the list only when the first id's group has a row.
    /// </summary>
    private IEnumerator ECenterAchievementItem(List<int> _achievementList)
    {
        yield return null;
        int i = 0;
        while (i < _achievementList.Count)
        {
            Tab_Achievements tabAchievement = TableManager.GetAchievementsByID(_achievementList[i]);
            if (tabAchievement != null)
            {
                int groupId = tabAchievement.GroupID;
                UIPlayerAchievementItem uiPlayerAchievementItem = null;
                if (achievementItemList.TryGetValue(groupId, out uiPlayerAchievementItem))
                {
                    this.UpdateAchievementDataByStar(tabAchievement.ID);
                    if (i == 0)
                    {
                        CenterAchievementItem(uiPlayerAchievementItem.transform, this.listPanel);
                    }
                    uiPlayerAchievementItem.Select(true);
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Scrolls a clipped panel so _tran sits at the clip center. The item and the clip center are
    /// both taken into panel space, the panel moves back by their offset and the clip range moves
    /// forward by it. For an item 120 below center, the offset y is -120, so the panel rises 120
    /// and the clip y drops 120.
    /// </summary>
    public static void CenterAchievementItem(Transform _tran, UIDraggablePanel uIDraggablePanel)
    {
        // After resetting the position, nothing moves if the content needs no scrolling on either
        // axis.
        uIDraggablePanel.ResetPosition();
        if (!uIDraggablePanel.shouldMoveHorizontally && !uIDraggablePanel.shouldMoveVertically)
        {
            return;
        }
        Vector4 clipRange = uIDraggablePanel.panel.clipRange;
        Transform panelTransform = uIDraggablePanel.panel.cachedTransform;
        Vector3 panelCenter = panelTransform.localPosition;
        panelCenter.x += clipRange.x;
        panelCenter.y += clipRange.y;
        panelCenter = panelTransform.parent.TransformPoint(panelCenter);
        // Momentum is zeroed so the panel does not keep drifting after the jump.
        uIDraggablePanel.currentMomentum = Vector3.zero;
        Vector3 itemLocal = panelTransform.InverseTransformPoint(_tran.position);
        Vector3 centerLocal = panelTransform.InverseTransformPoint(panelCenter);
        Vector3 offset = itemLocal - centerLocal;
        // Axes the panel cannot drag keep a zero offset, and RestrictWithinBounds pulls the panel
        // back if centering overshoots the content.
        if (uIDraggablePanel.scale.x == 0f)
        {
            offset.x = 0f;
        }
        if (uIDraggablePanel.scale.y == 0f)
        {
            offset.y = 0f;
        }
        if (uIDraggablePanel.scale.z == 0f)
        {
            offset.z = 0f;
        }
        uIDraggablePanel.transform.localPosition = panelTransform.localPosition - offset;
        Vector4 newClipRange = uIDraggablePanel.panel.clipRange;
        newClipRange.x += offset.x;
        newClipRange.y += offset.y;
        uIDraggablePanel.panel.clipRange = newClipRange;
        uIDraggablePanel.RestrictWithinBounds(true);
    }

    public void UpdateAchievementDataByStar(int _achievementID)
    {
        // Shows the star for the achievement's level on its group's row, if that row exists.
        Tab_Achievements tabAchievement = TableManager.GetAchievementsByID(_achievementID);
        if (tabAchievement != null)
        {
            int groupId = tabAchievement.GroupID;
            UIPlayerAchievementItem uiPlayerAchievementItem = null;
            if (achievementItemList.TryGetValue(groupId, out uiPlayerAchievementItem))
            {
                uiPlayerAchievementItem.SelectStar(tabAchievement.AchievementLv.ToString());
            }
        }
    }

    public static void UpdateAchievementScore()
    {
        int score = AchievementLogic.CountAchievementScore();
        if (Inst != null)
        {
            // Fills format string 2477 with the finished and total achievement counts.
            Inst.completeNum.text = string.Format(Global.GetString(2477), GetDoneAchievementCount(), GetAchievementsTotalCount());
            if (Inst.totalScore != null)
            {
                Inst.totalScore.text = string.Format("{0}", score.ToString());
            }
        }
    }

    public static void UpdateAchievementUI(bool init = false)
    {
        if (Inst == null)
        {
            return;
        }
        // A full init rebuilds the grouping, which also empties the row map, and hides the
        // reminder.
        if (init)
        {
            InitDictionary();
            NGUITools.SetActive(Inst.reminder.gameObject, false);
        }
        // Rows are built only when the map is empty; otherwise the existing rows are just
        // refreshed.
        if (achievementItemList.Values.Count == 0)
        {
            int index = 0;
            // The prefab is active only while cloning, so clones start active. Each row is named
            // by its zero-padded index, such as 03, so the sorted grid lays the rows out in
            // dictionary order.
            Inst.achievementItemPrefab.gameObject.SetActive(true);
            foreach (int groupId in achievementDictionary.Keys)
            {
                GameObject obj1;
                if (index < achievementItems.Count)
                {
                    obj1 = achievementItems[index];
                }
                else
                {
                    obj1 = NGUITools.AddChild(Inst.achievementItemGrid.gameObject, Inst.achievementItemPrefab.gameObject, false);
                    achievementItems.Add(obj1);
                }
                obj1.SetActive(true);
                UIPlayerAchievementItem item = obj1.GetComponent<UIPlayerAchievementItem>();
                item.groupId = groupId;
                item.name = string.Format("{0:D2}", index);
                achievementItemList.Add(groupId, item);
                index++;
            }
            Inst.achievementItemPrefab.gameObject.SetActive(false);
            Inst.achievementItemGrid.hideInactive = false;
            Inst.achievementItemGrid.sorted = true;
            Inst.achievementItemGrid.repositionNow = true;
            if (init)
            {
                Inst.achievementItemGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
            }
        }
        foreach (UIPlayerAchievementItem item2 in achievementItemList.Values)
        {
            item2.UpdateData();
        }
    }

    public static void UpdateAchievementUI(int _achievementID)
    {
        // The dictionary is rebuilt and the item map cleared here, then UpdateAchievementUI rebuilds
        // the map so the row lookup below can find the row.
        InitDictionary();
        UpdateAchievementUI(false);
        Tab_Achievements tabAchievement = TableManager.GetAchievementsByID(_achievementID);
        if (tabAchievement != null)
        {
            int groupId = tabAchievement.GroupID;
            UIPlayerAchievementItem uiPlayerAchievementItem = null;
            if (achievementItemList.TryGetValue(groupId, out uiPlayerAchievementItem))
            {
                uiPlayerAchievementItem.UpdateData();
            }
        }
    }
}
