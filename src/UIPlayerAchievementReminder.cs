/*
 * Pops up a banner for newly completed achievements, one at a time. UpdateNewAchievement is called
 * from outside and compares PlayerAchievement.Inst.doing with the ids already recorded in
 * lastAchievementDictionary. It queues unseen ids in the static newAchievementList and activates
 * the instance. Update runs a three-state machine in animationIndex. At -1 it waits for a queued
 * id, no pending popup missions and an inactive popup manager, then after delayShowTime shows the
 * next valid id. At 0 it waits for the show animation plus hideDelayTime before hiding. At 1 it
 * waits for the hide animation plus showDelayTime before returning to -1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelbeRio.Table;

public class UIPlayerAchievementReminder : UIControl
{
    const string SHOW_ANIMATION = "Achievement_Reminder";
    const string HIDE_ANIMATION = "Achievement_Reminder_Remove";
    /// <summary>
    /// Achievement ids waiting to be shown. Awake replaces the list, which discards any ids queued
    /// before the instance awoke.
    /// </summary>
    static List<int> newAchievementList = new List<int>();

    static UIPlayerAchievementReminder Inst;

    WalnutUiStructure uiStructure;
    /// <summary>
    /// State of the banner sequence: -1 idle, 0 shown and waiting to hide, 1 hidden and waiting
    /// before it may show again.
    /// </summary>
    int animationIndex = -1;
    GameObject gameObjectAnimationObj;

    public float hideDelayTime = 1f;
    public float showDelayTime = 1f;
    float delayTime;

    ActiveAnimation showAmination;
    ActiveAnimation hideAmination;
    /// <summary>
    /// Set by the animation finish callbacks; the countdowns in Update only run while it is true.
    /// </summary>
    bool animationFinished = false;

    /// <summary>
    /// Ids already seen in doing; only the keys are used. Once an id is added it is never queued
    /// again.
    /// </summary>
    public static Dictionary<int, bool> lastAchievementDictionary = new Dictionary<int, bool>();
    /// <summary>
    /// The first UpdateNewAchievement call only records ids, so achievements already present at
    /// that point do not pop up.
    /// </summary>
    public static bool firstProcess = true;
    /// <summary>
    /// Reset to 1 s on every UpdateNewAchievement call, so a burst of calls delays the next banner
    /// until 1 s after the last call.
    /// </summary>
    static float delayShowTime = 0f;
    void Awake()
    {
        newAchievementList = new List<int>();
        uiStructure = this.GetComponent<WalnutUiStructure>();
        gameObjectAnimationObj = uiStructure.GetObj<GameObject>("animationObj");
        Inst = this;
        showAmination = null;
        hideAmination = null;
        // The banner stays unclickable until its show animation has finished.
        gameObjectAnimationObj.collider.enabled = false;
    }

    void InitDebugData()
    {
        // The loop runs once and queues id 1.
        for (int i = 1; i < 2; ++i)
        {
            newAchievementList.Add(i);
        }
    }

    public override void ReleaseMemory()
    {
        Inst = null;
    }

    void Update()
    {
        if (animationIndex == -1)
        {
            // step 0 : check the begin show animation condition
            if (newAchievementList.Count > 0 && 
                UIPopupMsgManager.Active.missionList.Count <1 &&
                UIPopupMsgManager.Active.gameObject.activeInHierarchy == false)
            {
                // The countdown pauses, without resetting, while any of the three conditions
                // fails. After it drops below zero it stays there until UpdateNewAchievement
                // resets it, so later banners start as soon as the state returns to -1.
                delayShowTime -= Time.deltaTime;
                if (delayShowTime < 0f)
                {
                    // If no queued id has a table row, the queue ends up empty and the state stays
                    // at -1.
                    if (InitData())
                    {
                        animationIndex = 0;
                        animationFinished = false;
                        // With hideDelayTime 1, the banner stays up 1 s after its show animation
                        // ends before it starts hiding.
                        delayTime = hideDelayTime;
                        Show();
                    }
                }
            }
        }
        else if(animationIndex == 0)
        {
            //step 1 : delay and hide
            if (animationFinished)
            {
                delayTime -= Time.deltaTime;
                if (delayTime <= 0f)
                {
                    animationIndex = 1;
                    animationFinished = false;
                    delayTime = showDelayTime;
                    Hide();
                }
            }
        }
        else if(animationIndex == 1)
        {
            //delay and check
            if (animationFinished)
            {
                delayTime -= Time.deltaTime;
                if (delayTime <= 0f)
                {
                    animationIndex = -1;
                    animationFinished = false;
                }
            }
        }
    }

    bool InitData()
    {
        bool inited = false;
        // Ids are taken from the queue until one has an achievement row. Ids without a row are
        // dropped, and false is returned if the queue runs out first.
        while (newAchievementList.Count > 0)
        {
            int newAchievementId = newAchievementList[0];
            newAchievementList.RemoveAt(0);
            Tab_Achievements t = TableManager.GetAchievementsByID(newAchievementId);
            if (t != null)
            {
                UILabel finishScoreLabel = uiStructure.GetObj<UILabel>("achievementPoint");
                UILabel nameLabel = uiStructure.GetObj<UILabel>("achievementName");
                finishScoreLabel.text = t.Score.ToString();
                nameLabel.text = Global.GetString(t.AchievementName);
                SetStar(t.AchievementLv);
                inited = true;
                break;
            }
        }
        return inited;
    }

    void SetStar(int star)
    {
        GameObject star1Enable = uiStructure.GetObj<GameObject>("star1Enable");
        GameObject star1Disable = uiStructure.GetObj<GameObject>("star1Disable");
        GameObject star2Enable = uiStructure.GetObj<GameObject>("star2Enable");
        GameObject star2Disable = uiStructure.GetObj<GameObject>("star2Disable");
        GameObject star3Enable = uiStructure.GetObj<GameObject>("star3Enable");
        GameObject star3Disable = uiStructure.GetObj<GameObject>("star3Disable");
        // A level of n enables stars 1 to n and shows the disabled sprite for the rest. For
        // example, 2 lights stars 1 and 2 and greys star 3. Zero or less shows all stars disabled,
        // and more than 3 lights all three.
        NGUITools.SetActive(star1Enable, star>=1);
        NGUITools.SetActive(star1Disable, !(star >= 1));
        NGUITools.SetActive(star2Enable, star>=2);
        NGUITools.SetActive(star2Disable, !(star >= 2));
        NGUITools.SetActive(star3Enable, star>=3);
        NGUITools.SetActive(star3Disable, !(star >= 3));
    }

    void Show()
    {
        // The banner is moved back to local (-260, 250) so every show animation starts from the
        // same place.
        ResetPos();
        showAmination = ActiveAnimation.Play(gameObjectAnimationObj.animation,
                                             SHOW_ANIMATION,
                                             AnimationOrTween.Direction.Forward);
        showAmination.onFinished += this.ShowAnimationFinish;
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
    }

    void ShowAnimationFinish(ActiveAnimation anim)
    {
        this.animationFinished = true;
        this.showAmination = null;
        this.gameObjectAnimationObj.collider.enabled = true;
    }

    void Hide()
    {
        ActiveAnimation animation = ActiveAnimation.Play(gameObjectAnimationObj.animation,
                                                         HIDE_ANIMATION,
                                                         AnimationOrTween.Direction.Forward);
        animation.onFinished += this.HideAnimationFinish;
        gameObjectAnimationObj.collider.enabled = false;
    }
    void HideAnimationFinish(ActiveAnimation anim)
    {
        this.animationFinished = true;
        this.hideAmination = null;
    }

    void OnDisable()
    {
        // Resetting to idle means reactivation starts by checking the queue rather than resuming a
        // half-finished show or hide.
        animationIndex = -1;
        ResetPos();
    }

    void ResetPos()
    {
        Vector3 p = gameObjectAnimationObj.transform.localPosition;
        p.y = 250f;
        p.x = -260f;
        gameObjectAnimationObj.transform.localPosition = p;
    }

    /////////////////////////////////////////////////////////////////////////////
    // should call by outside
    public static void UpdateNewAchievement(bool checkDelay = true)
    {
        bool hasNewAchievement = false;
        delayShowTime = 1f;
        foreach (int doing in PlayerAchievement.Inst.doing)
        {
            Tab_Achievements t;
            // Delayed achievements are skipped without being recorded. A later call with
            // checkDelay false can therefore still record and queue them.
            if (DealySomeAchiement(checkDelay, doing, out t))
            {

            }
            else if (!lastAchievementDictionary.ContainsKey(doing))
            {
                lastAchievementDictionary.Add(doing, true);
                // An id is queued only after the first call, only once, and only when its row
                // exists with AchievementType 0.
                if (firstProcess==false && !newAchievementList.Contains(doing) && t!=null && t.AchievementType == 0)
                {
                    newAchievementList.Add(doing);
                    hasNewAchievement = true;
                }
            }
        }

        if (hasNewAchievement && Inst != null)
        {
            // Needs Inst to be set; after ReleaseMemory nulls it, the ids stay queued and no
            // pop-up is activated.
            NGUITools.SetActive(Inst.gameObject, hasNewAchievement);
        }
        // This is cleared after the first call whether or not anything was queued.
        firstProcess = false;
    }

    /// <summary>
    /// Returns true only when the row exists, its AchievementType is 0, checkDelay is set and its
    /// finish mode is one of the delayed modes. The looked-up row is passed out in every case so
    /// the caller can reuse it.
    /// </summary>
    static bool DealySomeAchiement(bool checkDelay, int doing, out Tab_Achievements tabAchievement)
    {
        bool ret = false;
        tabAchievement = TableManager.GetAchievementsByID(doing);
        if(tabAchievement != null && tabAchievement.AchievementType == 0 && checkDelay)
        {
            bool b = GetIsDealySomeAchiement(tabAchievement);
            if (b) {
                ret = true;
            }
        }
        return ret;
    }

    static bool GetIsDealySomeAchiement(Tab_Achievements tabAchievement)
    {
        bool ret = false;
        // FinishMode is read as an AchievementMode. KillRecord, UseArmyDefeatBoss,
        // UseHeroDefeatBoss and NStarEvaluateCombat count as delayed, and every other mode does
        // not.
        AchievementMode mode = (AchievementMode)tabAchievement.FinishMode;
        switch(mode)
        {
            case AchievementMode.KillRecord:
            {
                ret = true;
                break;
            }
            case AchievementMode.UseArmyDefeatBoss:
            {
                ret = true;
                break;
            }
            case AchievementMode.UseHeroDefeatBoss:
            {
                ret = true;
                break;
            }
            case AchievementMode.NStarEvaluateCombat:
            {
                ret = true;
                break;
            }
            default:
            {
                ret = false;
                break;
            }
        }
        return ret;
    }

    public void OnItemClick()
    {
        gameObjectAnimationObj.collider.enabled = false;
        // Zeroing the countdown makes the current wait end on the next Update: a shown banner
        // starts hiding, and a hidden one skips its pause before the next banner.
        delayTime = 0f;
    }
}
