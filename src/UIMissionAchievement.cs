/*
 * Tab container for the mission and achievement views. Three checkboxes choose achievements,
 * missions or daily missions, and the Init methods set isShowing on the shared UIPlayerAchievement
 * and UIPlayerMission instances so that only one of them is marked as showing. ShowMissionObj
 * shows or hides the mission object, while the achievement object is never toggled here. Each call
 * to InitUIData ends on the daily mission tab.
 */
using UnityEngine;

public class UIMissionAchievement : UIControl
{
    public UIControl achievement;
    public UIControl mission;
    public UICheckbox missionCheckBox;
    public UICheckbox achievementCheckBox;
    public UICheckbox dailyMissionCheckBox;

    /// <summary>
    /// Passes data only to child views that are already active in the hierarchy.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        if (this.achievement.gameObject.activeInHierarchy)
        {
            this.achievement.InitUIData(fhId, dbIndex);
        }
        if (this.mission.gameObject.activeInHierarchy)
        {
            this.mission.InitUIData(fhId, dbIndex);
        }
        this.SetDailyMissionChecked();
    }

    private void InitAchievement()
    {
        // Hides the mission view and rebuilds the achievement list only if achievements are not
        // already marked as showing.
        this.ShowMissionObj(false);
        if (!UIPlayerAchievement.Inst.isShowing)
        {
            UIPlayerAchievement.Inst.isShowing = true;
            UIPlayerMission.Inst.isShowing = false;
            UIPlayerAchievement.UpdateAchievementUI(true);
        }
    }

    /// <summary>
    /// Daily and normal missions share UIPlayerMission and differ only by isShowDailyMission. If
    /// missions are already showing, the view is only refreshed; otherwise it is fully initialised.
    /// </summary>
    private void InitDailyMission()
    {
        this.ShowMissionObj(true);
        UIPlayerMission.Inst.isShowDailyMission = true;
        if (!UIPlayerMission.Inst.isShowing)
        {
            UIPlayerMission.Inst.isShowing = true;
            UIPlayerAchievement.Inst.isShowing = false;
            UIPlayerMission.Inst.InitUIData(0, 0);
        }
        else
        {
            UIPlayerMission.Inst.UpdateMissionUI();
        }
    }

    private void InitMission()
    {
        this.ShowMissionObj(true);
        UIPlayerMission.Inst.isShowDailyMission = false;
        if (!UIPlayerMission.Inst.isShowing)
        {
            UIPlayerMission.Inst.isShowing = true;
            UIPlayerAchievement.Inst.isShowing = false;
            UIPlayerMission.Inst.InitUIData(0, 0);
        }
        else
        {
            UIPlayerMission.Inst.UpdateMissionUI();
        }
    }

    /// <summary>
    /// After closing the feature, re-enables the cameras of the train and hero panels if they are
    /// active, and resumes the battle guide when the guide opened this screen.
    /// </summary>
    private void OnQuit()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UIFeature_Mission, true);
        if (UITrainControl.Active)
        {
            UITrainControl.Active.EnableCamera(true);
        }
        if (UIHeroPanel.Active)
        {
            UIHeroPanel.Active.EnableCamera(true);
        }
        if (UiBattleGuide.EntryFormBattleGuild && UiBattleGuide.Active)
        {
            UiBattleGuide.Active.ResumeBattleGuide();
        }
    }

    public override void ReleaseMemory()
    {
        UIPlayerAchievement.Inst.ReleaseMemory();
        UIPlayerMission.Inst.ReleaseMemory();
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        // Resets to the daily tab and clears both flags, so the next open starts fresh.
        this.dailyMissionCheckBox.isChecked = true;
        UIPlayerMission.Inst.isShowing = false;
        UIPlayerAchievement.Inst.isShowing = false;
    }

    public void SetAchievementChecked()
    {
        this.missionCheckBox.isChecked = false;
        this.achievementCheckBox.isChecked = true;
        this.dailyMissionCheckBox.isChecked = false;
        UIPlayerAchievement.Inst.isShowing = true;
        UIPlayerMission.Inst.isShowing = false;
    }

    /// <summary>
    /// Both flags are cleared before InitDailyMission, so it always takes the full InitUIData path
    /// rather than the refresh path.
    /// </summary>
    public void SetDailyMissionChecked()
    {
        this.missionCheckBox.isChecked = false;
        this.achievementCheckBox.isChecked = false;
        this.dailyMissionCheckBox.isChecked = true;
        UIPlayerAchievement.Inst.isShowing = false;
        UIPlayerMission.Inst.isShowing = false;
        this.InitDailyMission();
    }

    private void ShowMissionObj(bool isShow)
    {
        if (isShow)
        {
            if (!this.mission.gameObject.activeInHierarchy)
            {
                this.mission.gameObject.SetActive(true);
            }
        }
        else if (this.mission.gameObject.activeInHierarchy)
        {
            this.mission.gameObject.SetActive(false);
        }
    }
}
