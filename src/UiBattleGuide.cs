/*
 * Runs a battle-guide panel with four tabs (resources, equipment, lord best, stronger), each
 * showing one grid and hiding the rest, plus buttons that hide this panel and open another feature
 * screen. Leaving through a button sets the static EntryFormBattleGuild flag and deactivates the
 * object; ResumeBattleGuide, called from InitUIData, turns it back on and clears the flag. Each
 * LateUpdate while active refreshes the raid boss countdown or count labels and the NvN labels and
 * lock visuals. A first-run tutorial chains handlers on FeatureTutorial.NextStep, each handler
 * subscribing the next, and they reach this panel through the static Active.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiBattleGuide : UIControl
{
    /// <summary>
    /// Static, so it is shared by every instance and outlives this object being deactivated; set
    /// when a button leaves for another feature, cleared by ResumeBattleGuide or OnClose.
    /// </summary>
    public static bool EntryFormBattleGuild = false;

	public GameObject Equipment_Filter;
	public GameObject BeStrongerTitile;
	public GameObject Grid_Resource;
	public GameObject Grid_Equipment_WeaponArmor;
	public GameObject Grid_Equipment_FlagHornRing;
	public GameObject Grid_ProveTheBest;
	public GameObject Grid_Stronger;
	public GameObject Confirm_Panel;
    public Camera UI_Camaer;

	public UICheckbox MoreResCheckBox;
	public UICheckbox MoreEquipCheckBox;
	public UICheckbox LordBestCheckBox;
	public UICheckbox EquipWeaponAndArmorCheckBox;
	public UICheckbox EquipOtherCheckBox;
    public UIDraggablePanel DragablePanel;

    private int SelectEquipType;

    /// <summary>
    /// UpdateNvnState shows at most one of these three label groups at a time: tutorial hint, next
    /// start time, or remaining fight time.
    /// </summary>
    public List<UILabel> NVN_TutorialLab;
    public List<UILabel> NVN_ResetLab;
    public List<UILabel> NVN_EndTimeLab;
    /// <summary>
    /// RaidBossOpenObj and RaidBossCloseObj are toggled opposite to each other by SetRaidBossState;
    /// the Open time and Open num label groups are toggled opposite by UpdateRaidBossTimeAndNum.
    /// </summary>
    public List<UILabel> RaidBossOpenTime = new List<UILabel>();
    public List<UILabel> RaidBossOpenNum = new List<UILabel>();
    public List<GameObject> RaidBossOpenObj = new List<GameObject>();
    public List<GameObject> RaidBossCloseObj = new List<GameObject>();

    /// <summary>
    /// Each feature has the same trio: lock objects shown when locked, roots whose child sprites
    /// are tinted red when locked and white otherwise, and labels that receive the unlock
    /// requirement text.
    /// </summary>
    public List<GameObject> NVN_Lock;
    public List<GameObject> NVN_ColorChange;
    public List<UILabel> NVN_LockLabel;

    public List<GameObject> Tower_Lock;
    public List<GameObject> Tower_ColorChange;
    public List<UILabel> Tower_LockLabel;

    public List<GameObject> Ladder_Lock;
    public List<GameObject> Ladder_ColorChange;
    public List<UILabel> Ladder_LockLabel;

    /// <summary>
    /// Each entry is read by the keys "lockObj", "lockLabel", "icon" and "bg" in SetBossRushState.
    /// </summary>
    public List<WalnutUiStructure> bossRushList;

    // 新手教程
    public GameObject moreEquipBtn;
    public GameObject moreEquipBtnArrow;
    public GameObject checkBoxArrow;
    /// <summary>
    /// Arrow created by Dialogue1 on moreEquipBtn; RecoverTutorialDatas, SelPve and EndPveTutorial
    /// destroy it.
    /// </summary>
    private UITutorialArrow ta;

    // 显示
    public override void InitUIData(int fhId, int dbIndex)
    {
        // Tutorial arrows left over from an earlier opening are cleared before base setup, and the
        // tutorial check runs last, after the default tab is laid out.
        RecoverTutorialDatas();
        base.InitUIData(fhId, dbIndex);

        ResumeBattleGuide();

        // Defaults to the resources tab with the weapon/armor equipment filter, so ShowMoreEquipUI
        // later picks the weapon/armor grid unless the player changes the filter.
        MoreResCheckBox.isChecked = true;
        EquipWeaponAndArmorCheckBox.isChecked = true;
        SelectEquipType = 0;

        ShowMoreResUI();

        CheckBattleGuidePveTutorial();
    }
    /// <summary>
    /// Set in Awake to the most recently awakened instance; the tutorial handlers use it instead of
    /// this.
    /// </summary>
    public static UiBattleGuide Active = null;
    void Awake()
    {
        Active = this;
    }
    /// <summary>
    /// Three states: locked (all NvN labels hidden, locks shown); unlocked with the NvN tutorial
    /// unfinished (only tutorial labels); tutorial finished, where an active fight shows its
    /// remaining time and otherwise the next start time is shown. Runs every LateUpdate, so the
    /// texts tick each frame.
    /// </summary>
    void UpdateNvnState()
    {

        if (!GlobalFunction.CheckNvNUnlock())
        {
            foreach (UILabel label in NVN_TutorialLab)
            {
                label.gameObject.SetActive(false);
            }
            foreach (UILabel label in NVN_ResetLab)
            {
                label.gameObject.SetActive(false);
            }
            foreach (UILabel label in NVN_EndTimeLab)
            {
                label.gameObject.SetActive(false);
            }
            ChangeNvnLockState(true);
        }
        else
        {
            ChangeNvnLockState(false);
            if (!NVNTutorial.IsNVNTutorialEnd())
            {
                foreach (UILabel label in NVN_TutorialLab)
                {
                    label.gameObject.SetActive(true);
                }
                foreach (UILabel label in NVN_ResetLab)
                {
                    label.gameObject.SetActive(false);
                }
                foreach (UILabel label in NVN_EndTimeLab)
                {
                    label.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (UILabel label in NVN_TutorialLab)
                {
                    label.gameObject.SetActive(false);
                }
                NwServerNvnInfo nvnInfo = GlobalFunction.FindFightNvn();
                if (nvnInfo != null)
                {
                    int leftTime = GlobalFunction.GetFightNvnLeftTime(nvnInfo);
                    foreach (UILabel label in NVN_EndTimeLab)
                    {
                        label.gameObject.SetActive(true);
                        // The label's own string is used as the format template, so it needs a {0}
                        // placeholder for the time to appear.
                        label.text = string.Format(LabelString.GetString(label), GlobalFunction.GetTimeStr(leftTime));
                    }
                    foreach (UILabel label in NVN_ResetLab)
                    {
                        label.gameObject.SetActive(false);
                    }
                }
                else
                {
                    foreach (UILabel label in NVN_EndTimeLab)
                    {
                        label.gameObject.SetActive(false);
                    }
                    foreach (UILabel label in NVN_ResetLab)
                    {
                        label.gameObject.SetActive(true);
                        label.text = GlobalFunction.GetNextNvnStartTimeStr();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called from UpdateNvnState each frame, so the child sprite search and the requirement text
    /// lookup repeat every LateUpdate.
    /// </summary>
    void ChangeNvnLockState(bool IsLocked)
    {
        foreach (GameObject Lock in NVN_Lock)
        {
            Lock.SetActive(IsLocked);
        }
        foreach (GameObject ColorChange in NVN_ColorChange)
        {
            UISprite[] Sprites = ColorChange.GetComponentsInChildren<UISprite>();
            for(int i = 0; i < Sprites.Length; i++)
            {
                if (IsLocked)
                {
                    Sprites[i].color = Color.red;
                }
                else
                {
                    Sprites[i].color = Color.white;
                }
            }
        }
        // The requirement text is the description of the achievement whose id is read from the
        // UnlockAchievement config keyed by the NvnWin type.
        string labString = UIPlayerAchievementItem.GetDescOnly(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, (int)AchievementBaseType.NvnWin), false);
        foreach (UILabel label in NVN_LockLabel)
        {
            label.text = labString;
        }
    }
    void EnableCamera()
    {
        UI_Camaer.enabled = true;
    }
    void DisableCamera()
    {
        UI_Camaer.enabled = false;
    }
    /// <summary>
    /// Every open-feature handler calls this only after its own checks pass, so a blocked attempt
    /// leaves this panel visible and the flag unchanged.
    /// </summary>
    void SetEntryFromBattleGuide()
    {
        EntryFormBattleGuild = true;
        this.gameObject.SetActive(false);
    }
    public void ResumeBattleGuide()
    {
        // Does nothing unless the panel was left through a button, so a normal open never
        // force-activates it.
        if (EntryFormBattleGuild)
        {
            EntryFormBattleGuild = false;
            this.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unity calls this only while the object is active, so labels stop updating while the panel is
    /// hidden and resume when it is shown again.
    /// </summary>
    void LateUpdate()
    {
        UpdateRaidBossTimeAndNum();
        UpdateNvnState();
    }

    public void OnClose() 
    {
        UIManager.Active.CloseUI((int)UIInfo.UIFeature_Battle_Guide, true);
        // Clearing the flag means a later ResumeBattleGuide will not reactivate the panel.
        EntryFormBattleGuild = false;
    }

    void OnMoreRes()
    {
        ShowMoreResUI();
    }

    void OnMoreEquip()
    {
        ShowMoreEquipUI();
        // Reports Step2 of the BattleGuidePve tutorial in addition to switching tabs.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.BattleGuidePve, FeatureTutorial.Step.Step2);
    }

    void OnLordBest()
    {
        ShowLordBestUI();
    }

    void OnStronger()
    {
        ShowStrongerUI();
    }

	/// <summary>
	/// Refreshes lock state for raid boss, tower, boss rush and ladder entries, then repositions
	/// the grid after the visibility changes and resets the scroll panel to its start.
	/// </summary>
	void ShowMoreResUI()
	{
		Grid_Resource.SetActive(true);
		Grid_Stronger.SetActive(false);
		BeStrongerTitile.SetActive(false);
		Equipment_Filter.SetActive(false);
		Grid_Equipment_WeaponArmor.SetActive(false);
		Grid_Equipment_FlagHornRing.SetActive(false);
		Grid_ProveTheBest.SetActive(false);
        Confirm_Panel.SetActive(false);
        SetRaidBossState();
        SetAncientTowerState();
        SetBossRushState();
        SetLadderState();
        Grid_Resource.GetComponent<UIGrid>().Reposition();
        DragablePanel.ResetPosition();
	}

	/// <summary>
	/// The filter checkbox decides which of the two equipment grids is shown and repositioned; only
	/// tower and boss rush locks are refreshed here.
	/// </summary>
	void ShowMoreEquipUI()
	{
		Grid_Stronger.SetActive(false);
		BeStrongerTitile.SetActive(false);
		Equipment_Filter.SetActive(true);
		if(EquipWeaponAndArmorCheckBox.isChecked)
		{
			Grid_Equipment_WeaponArmor.SetActive(true);
			Grid_Equipment_FlagHornRing.SetActive(false);
		}
		else
		{
			Grid_Equipment_WeaponArmor.SetActive(false);
			Grid_Equipment_FlagHornRing.SetActive(true);
		}
		Grid_Resource.SetActive(false);
		Grid_ProveTheBest.SetActive(false);
		Confirm_Panel.SetActive(false);
        SetAncientTowerState();
        SetBossRushState();
		if(EquipWeaponAndArmorCheckBox.isChecked)
		{
			Grid_Equipment_WeaponArmor.GetComponent<UIGrid>().Reposition();
		}
		else
		{
			Grid_Equipment_FlagHornRing.GetComponent<UIGrid>().Reposition();
		}
		DragablePanel.ResetPosition();
	}

	/// <summary>
	/// Refreshes raid boss, ladder and tower states before repositioning the lord-best grid.
	/// </summary>
	void ShowLordBestUI()
	{
		Grid_ProveTheBest.SetActive(true);
		Grid_Resource.SetActive(false);
		Equipment_Filter.SetActive(false);
		Grid_Stronger.SetActive(false);
		BeStrongerTitile.SetActive(false);
		Grid_Equipment_WeaponArmor.SetActive(false);
		Grid_Equipment_FlagHornRing.SetActive(false);
		Confirm_Panel.SetActive(false);
        SetRaidBossState();
        SetLadderState();
        SetAncientTowerState();
		Grid_ProveTheBest.GetComponent<UIGrid>().Reposition();
		DragablePanel.ResetPosition();
	}

	/// <summary>
	/// Unlike the other tabs, refreshes no lock states and also shows the stronger title.
	/// </summary>
	void ShowStrongerUI()
	{
		Grid_Stronger.SetActive(true);
		BeStrongerTitile.SetActive(true);
		Grid_ProveTheBest.SetActive(false);
		Grid_Resource.SetActive(false);
		Equipment_Filter.SetActive(false);
		Grid_Equipment_WeaponArmor.SetActive(false);
		Grid_Equipment_FlagHornRing.SetActive(false);
		Confirm_Panel.SetActive(false);
		Grid_Stronger.GetComponent<UIGrid>().Reposition();
		DragablePanel.ResetPosition();
	}
	
	/// <summary>
	/// Has no unlock or package check, unlike the other open handlers.
	/// </summary>
	void OnOpenMisson()
	{
        SetEntryFromBattleGuide();
		GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIFeature_Mission, false, true);
	}

    void OnOpenLadder()
    {
        // When the ladder is locked the button silently does nothing.
        if (!GlobalFunction.CheckLadderUnlock())
        {
            return;
        }

        SetEntryFromBattleGuide();
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIFeature_Leeherboard, false, true);
    }

    void OnOpenRaidBoss()
    {
        // A full equipment package blocks the raid boss screen without hiding this panel.
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }

        SetEntryFromBattleGuide();

        UIExtraEnemy.Show(true);
        // The SLG manager may not exist, so its extra enemy icon is refreshed only when present.
        if (UiSlgManager.Active)
        {
            UiSlgManager.Active.UpdateExtraEnemyIcon();
        }
    }

    void OnOpenPvE()
    {
        // The entry mode is set before OnOpenWorldMap, so it is already applied even if that
        // method then returns because the package is full.
        if (UIWorldMapManager.Active)
        {
            UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.PVE);
        }

        OnOpenWorldMap();
    }

    void OnOpenNvN()
    {
        if (GlobalFunction.CheckNvNUnlock())
        {
            if (UIWorldMapManager.Active)
            {
                UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.NVN);
            }

            OnOpenWorldMap();
        }
    }

	/// <summary>
	/// Disables the SLG camera, closes any open world map UI, then opens it again keyed by the
	/// first portal's m_id.
	/// </summary>
	void OnOpenWorldMap()
	{
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }

        SetEntryFromBattleGuide();

        SlgCameraControl.Active.DisableCamera();

		GlobalFunction.GetUIManager().CloseUI((int)UIInfo.UIFeature_World_Map_UI, true);
		GlobalFunction.GetUIManager().SetUIActive((int)GlobalFunction.FindFirstPortal().m_id, 0, UIInfo.UIFeature_World_Map_UI, false, true);
	}

    /// <summary>
    /// Same steps as OnOpenWorldMap, but the RAID entry mode is set only after the package check
    /// passes.
    /// </summary>
    void OnOpenRaid()
    {
        if (GlobalFunction.CheckEquipPackageFull())
        {
            return;
        }

        SetEntryFromBattleGuide();

        SlgCameraControl.Active.DisableCamera();

        if (UIWorldMapManager.Active)
        {
            UIWorldMapManager.Active.SetWorldMapEntryMode(UIWorldMapManager.CameraPositionType.RAID);
        }

        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.UIFeature_World_Map_UI, true);
        GlobalFunction.GetUIManager().SetUIActive((int)GlobalFunction.FindFirstPortal().m_id, 0, UIInfo.UIFeature_World_Map_UI, false, true);
    }

    void OnOpenTower()
    {
        // Needs both a free equipment package and the ancient tower to be unlocked.
        if (GlobalFunction.CheckEquipPackageFull() || !GlobalFunction.CheckAncientTowerUnlock())
        {
            return;
        }

        SetEntryFromBattleGuide();

        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIMain_ArmyWin, 0, (int)UIInfo.UIFeature_Ancient_Tower_Main, false, true);
    }

    void OnOpenBossRush()
    {
        if (GlobalFunction.CheckEquipPackageFull() || !GlobalFunction.CheckBossRushUnlock())
        {
            return;
        }

        SetEntryFromBattleGuide(); 
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIMain_OrderMenu, 0, (int)UIInfo.UIFeature_BossRush, false, true);

        // Tutorial arrows are cleared after the boss rush screen is requested.
        RecoverTutorialDatas();
    }

    void SetRaidBossState()
    {
        List<ServerExtraEnemy> enemyList = NetworkExtraEnemy.GetEnableExtraEnemyList();
        // A null list is treated like an empty one: the closed objects are shown.
        if (enemyList != null && enemyList.Count > 0)
        {
            foreach (GameObject obj in RaidBossOpenObj)
            {
                obj.SetActive(true);
            }
            foreach (GameObject obj in RaidBossCloseObj)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject obj in RaidBossOpenObj)
            {
                obj.SetActive(false);
            }
            foreach (GameObject obj in RaidBossCloseObj)
            {
                obj.SetActive(true);
            }
        }
    }
    void SetLadderState()
    {
        // The lock flag is the inverse of the unlock check.
        bool isUnlock = GlobalFunction.CheckLadderUnlock();
        ChangeLadderLockState(!isUnlock);
    }
    void ChangeLadderLockState(bool IsLocked)
    {
        foreach (GameObject Lock in Ladder_Lock)
        {
            Lock.SetActive(IsLocked);
        }
        foreach (GameObject ColorChange in Ladder_ColorChange)
        {
            UISprite[] Sprites = ColorChange.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < Sprites.Length; i++)
            {
                if (IsLocked)
                {
                    Sprites[i].color = Color.red;
                }
                else
                {
                    Sprites[i].color = Color.white;
                }
            }
        }
        string labString = UIPlayerAchievementItem.GetDescOnly(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, (int)AchievementBaseType.LadderWin), false);
        foreach (UILabel label in Ladder_LockLabel)
        {
            label.text = labString;
        }
    }
    void SetAncientTowerState()
    {
        bool isUnlock = GlobalFunction.CheckAncientTowerUnlock();
        ChangeTowerLockState(!isUnlock);
    }
    void ChangeTowerLockState(bool IsLocked)
    {
        foreach (GameObject Lock in Tower_Lock)
        {
            Lock.SetActive(IsLocked);
        }
        foreach (GameObject ColorChange in Tower_ColorChange)
        {
            UISprite[] Sprites = ColorChange.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < Sprites.Length; i++)
            {
                if (IsLocked)
                {
                    Sprites[i].color = Color.red;
                }
                else
                {
                    Sprites[i].color = Color.white;
                }
            }
        }
        // Unlike the other features, the tower requirement comes from the AncientTowerConfig entry
        // at index 0.
        string labString = UIPlayerAchievementItem.GetDescOnly(Global.GetGameConfigInt(Global.GameConfigType.AncientTowerConfig, 0), false);
        foreach (UILabel label in Tower_LockLabel)
        {
            label.text = labString;
        }
    }

    void SetBossRushState()
    {
        foreach (WalnutUiStructure bossRush in bossRushList)
        {
            GameObject lockObj = bossRush.GetObj<GameObject>("lockObj");
            UILabel lockLabel = bossRush.GetObj<UILabel>("lockLabel");
            UISprite icon = bossRush.GetObj<UISprite>("icon");
            UISprite bg = bossRush.GetObj<UISprite>("bg");

            // Evaluated inside the loop, so every entry gets the same lock state and the same
            // requirement text.
            bool IsLocked = !GlobalFunction.CheckBossRushUnlock();
            lockObj.SetActive(IsLocked);
            lockLabel.text = UIPlayerAchievementItem.GetDescOnly(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, (int)AchievementBaseType.BossRush), false);
            icon.color = IsLocked ? Color.red : Color.white;
            bg.color = IsLocked ? Color.red : Color.white;
        }
    }

    /// <summary>
    /// With exactly one enemy the remaining time is shown, e.g. leaveTime 1000 at server time 940
    /// shows 60 seconds, and at 1010 the -10 is clamped to 0. With any other count, including zero,
    /// the count label is shown instead, e.g. 3 enemies show 3. A null list shows a zero time.
    /// </summary>
    void UpdateRaidBossTimeAndNum()
    {
        List<ServerExtraEnemy> enemyList = NetworkExtraEnemy.GetEnableExtraEnemyList();
        if (enemyList != null)
        {
            if (enemyList.Count == 1)
            {
                foreach (var label in RaidBossOpenTime)
                {
                    int Time = enemyList[0].leaveTime - (int)Global.GetCurServerTime();
                    if (Time < 0)
                    {
                        Time = 0;
                    }
                    label.text = string.Format(LabelString.GetString(label), GlobalFunction.GetTimeStr(Time));
                    label.gameObject.SetActive(true);
                }
                foreach (var label in RaidBossOpenNum)
                {
                    label.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (var label in RaidBossOpenTime)
                {
                    label.gameObject.SetActive(false);
                }
                foreach (var label in RaidBossOpenNum)
                {
                    label.text = string.Format(LabelString.GetString(label), enemyList.Count);
                    label.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            foreach (var label in RaidBossOpenTime)
            {
                label.text = string.Format(LabelString.GetString(label), GlobalFunction.GetTimeStr(0));
                label.gameObject.SetActive(true);
            }
            foreach (var label in RaidBossOpenNum)
            {
                label.gameObject.SetActive(false);
            }
        }
    }

    // 新手教程
    void RecoverTutorialDatas()
    {
        moreEquipBtnArrow.SetActive(false);
        checkBoxArrow.SetActive(false);
        if (ta != null)
        { 
            ta.DestroySelf();
        }
    }
    /// <summary>
    /// Starts the chain: dialogue 7 with the checkbox arrow, then Dialogue1, SelPve and
    /// EndPveTutorial, each subscribed to NextStep by the one before.
    /// </summary>
    void CheckBattleGuidePveTutorial()
    {
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleGuidePve))
        {
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.BattleGuidePve);
            GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIFeature_Battle_Guide_dialogue_7, -1, (int)UIManager.GameType.TutorialActor, false, true);
            UiBattleGuide.Active.checkBoxArrow.SetActive(true);

            FeatureTutorial.NextStep += Dialogue1;
        }
    }
    /// <summary>
    /// Moves the guide to the more-equipment button: a new arrow replaces any old one, dialogue 5
    /// opens, and the checkbox arrow is swapped for the button arrow.
    /// </summary>
    void Dialogue1()
    {
        if (ta != null)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(UiBattleGuide.Active.moreEquipBtn, UiBattleGuide.Active.moreEquipBtn.transform, null);
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIFeature_Battle_Guide_dialogue_5, -1, (int)UIManager.GameType.TutorialActor, false, true);
        UiBattleGuide.Active.checkBoxArrow.SetActive(false);
        UiBattleGuide.Active.moreEquipBtnArrow.SetActive(true);
        
        FeatureTutorial.NextStep += SelPve;
    }
    /// <summary>
    /// Shows dialogue 6 and removes both the created arrow and the button arrow before subscribing
    /// the final step.
    /// </summary>
    void SelPve()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UIFeature_Battle_Guide_dialogue_6, -1, (int)UIManager.GameType.TutorialActor, false, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        UiBattleGuide.Active.moreEquipBtnArrow.SetActive(false);

        FeatureTutorial.NextStep += EndPveTutorial;
    }
    /// <summary>
    /// Closes the tutorial actor UI, removes the arrow and marks the BattleGuidePve tutorial as
    /// ended.
    /// </summary>
    void EndPveTutorial()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIManager.GameType.TutorialActor, true);
        if (ta != null)
        {
            ta.DestroySelf();
        }
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleGuidePve);
    }

    // 英雄弓箭标
    void ShowHeroLevel()
    {
        // Each hero shortcut opens the hero panel with its arrow type, then closes this panel
        // through OnClose, which also clears the entry flag.
        UIPlayerMission.ShowHero(UIHeroPanel.ArrowType.Exp);
        OnClose();
    }
    void ShowHeroEquip()
    {
        UIPlayerMission.ShowHero(UIHeroPanel.ArrowType.Equip);
        OnClose();
    }
    void ShowHeroSkill()
    {
        UIPlayerMission.ShowHero(UIHeroPanel.ArrowType.Skill);
        OnClose();
    }
    void ShowHeroAttribute()
    {
        UIPlayerMission.ShowHero(UIHeroPanel.ArrowType.AttributeArrow);
        OnClose();
    }
    void ShowArmy()
    {
        // Opens the army screen, then closes this panel the same way.
        UIPlayerMission.ShowArmy();
        OnClose();
    }
}
