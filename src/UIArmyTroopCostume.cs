/*
 * Runs the costume browser for the troop selected in UITrainControl. It steps an index through
 * that control's prefab list and, for the chosen costume, shows the price, gem stock, stat
 * bonuses, achievement unlock progress and the buy or equip buttons. Buy and equip requests go
 * through NetworkCostume. A purchase runs in two phases: static AfterBuyCostume stores the server
 * reply and starts a preview with a progress slider, then AfterPlayAction applies the stored data
 * to player items and troops and restores the hidden UI. A confirmation step hides the controls
 * visible at that moment and later reactivates exactly those.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using VelbeRio.Table;
using System.Collections.Generic;


public class UIArmyTroopCostume : UIControl
{

	public override void ReleaseMemory()
	{
		// Clears the static reference that the static purchase callback reads.
		Active = null;
	}

    public GameObject[] closeUI;

    /// <summary>
    /// Selects TempCost or Cost as the price, is passed to BuyCostume, and makes RefreshTimedBuy
    /// show the time labels.
    /// </summary>
    public bool isTimedBuy = true;

	public GameObject effectTime1;
	public UILabel effectTime2;
	
	
    public GameObject nextButton;
    public GameObject prevButton;
    public UILabel costumeName;
    public UILabel inStock;
    public UILabel gemNeed;
    public UILabel gemNeedDisable;

    public UILabel hpPlus;
    public UILabel powerPlus;

    public GameObject exchangeProgress;

    public GameObject buttonEnable;
    public GameObject buttonDisable;
    public GameObject equipedGo;
    public GameObject learnGo;
    public GameObject gemGo;
    public GameObject equipGo;
    public GameObject Property_Normal;
    public GameObject Confirm;
    public GameObject buttonDown;
    public GameObject buttonUp;
    public GameObject disableCollider;
	public GameObject selSoulBoomBtn;
	public GameObject selTutorial2;
	public GameObject selTutorial3;

    /// <summary>
    /// Index into UITrainControl.Active.prefabList; ShowNext and ShowPrev clamp it to the list
    /// bounds.
    /// </summary>
    private int costumeIndex = 0;

    private int normalOrBoom = 0;

    /// <summary>
    /// Static because AfterBuyCostume is static; it holds one server reply until AfterPlayAction
    /// takes it and sets it back to null.
    /// </summary>
    private static ISFSObject dataFromServer;

    /// <summary>
    /// Controls hidden while the confirm dialog is open, kept so only those are reactivated.
    /// </summary>
    private List<GameObject> disabeldButton = new List<GameObject>();

    public GameObject buttonClose;

    public GameObject unlockPanel;

    public GameObject hideAnim;
    public GameObject lockPanel;


	public static UIArmyTroopCostume Active = null;

    void Update()
    {
        RefreshTimedBuy();
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        // Each time the panel opens it starts at the first costume; Finish jumps the appear
        // animation to its end state.
        costumeIndex = 0;
        normalOrBoom = 0;
        NGUITools.SetActive(Property_Normal, true);
        NGUITools.SetActive(Confirm, false);
        NGUITools.SetActive(buttonClose, true);

        disabeldButton.Clear();
        ActiveAnimation.Finish(Property_Normal.animation, "Soul_PanelAppear");

        NGUITools.SetActive(exchangeProgress, false);
        NGUITools.SetActive(prevButton.transform.parent.gameObject, true);
        NGUITools.SetActive(costumeName.gameObject, true);

        ResetPrevAndNextButton();
        AfterCostumeIndexChange();
        InitInfoPanel();
    }


    void  ResetPrevAndNextButton()
    {
        List<Tab_ActorPrefab> prefabList = UITrainControl.Active.prefabList;

		// Example: with 3 prefabs at index 2, only prev is shown; with a single prefab, neither
		// button is shown.
		bool showPrevButton = prefabList.Count != 0 && costumeIndex != 0;
		bool showNextButton = prefabList.Count != 0 && costumeIndex != prefabList.Count - 1;

        NGUITools.SetActive(prevButton, showPrevButton);
        NGUITools.SetActive(nextButton, showNextButton);
    }


    void AfterCostumeIndexChange()
    {
        ResetPrevAndNextButton();

        List<Tab_ActorPrefab> prefabList = UITrainControl.Active.prefabList;
        // The prefab list must not be empty, because the current index is read directly.
        Tab_ActorPrefab actorPrefab = prefabList[costumeIndex];

		int cost = 0;
		if(isTimedBuy)
		{
			cost = actorPrefab.TempCost;
		}
		else
		{
			cost = actorPrefab.Cost;
		}

        UITrainControl.Active.CreatePreviewActor(actorPrefab.ActorPrefab);

        costumeName.text = string.Format("[{0}]{1}[-]", actorPrefab.NameColor, Global.GetString(actorPrefab.CostumeName));

        int hasGem = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM);
        bool gemEnough = cost <= hasGem;

        NwArmyTroop nwArmyTroop = UITrainControl.Active.GetArmyTroop();
        bool hasEquiped = false;

        if (nwArmyTroop != null)
        {
            hasEquiped = nwArmyTroop.GetMySelfEffectModelId() == prefabList[costumeIndex].Id;
            Tab_UnitAttribute unitAtb = TableManager.GetUnitAttributeByID((int)nwArmyTroop.m_UnitAttributeid);
        }

        bool haveThisArmyTroop = UITrainControl.Active.IsCurrUnitHave();

        //已兌換
        bool hasBuyed = PlayerItem.Inst.GetModel().Contains(prefabList[costumeIndex].Id);

        // A bought costume counts as owned when its expiry is 0 or later than server time; an end
        // of 1000 at time 900 is owned, while an end of 800 is not.
        bool isHave = false;
        if (hasBuyed)
        {
            int effectTimeEnd = PlayerItem.Inst.GetEffectTimeByModelId(prefabList[costumeIndex].Id);
            int curServerTime = (int)Global.GetCurServerTime();

            if (effectTimeEnd > curServerTime || effectTimeEnd == 0)
            {
                isHave = true;
            }
        }

        // Example: troop owned, costume not owned, cost 80 and 50 gems gives the disabled button,
        // which OnDisableButton answers with an alert.
        NGUITools.SetActive(buttonEnable, !isHave && !hasEquiped && gemEnough && haveThisArmyTroop);
        NGUITools.SetActive(buttonDisable, !isHave && ((!hasEquiped && !gemEnough) || !haveThisArmyTroop));
        NGUITools.SetActive(equipedGo, hasEquiped && haveThisArmyTroop);


        // The skill icon is shown only for a costume that is not owned on a troop the player has.
        if (!isHave && haveThisArmyTroop)
        {
            NGUITools.SetActive(learnGo, true);

            UISprite skillIconSprite = learnGo.transform.FindChild("Skill").GetComponent<UISprite>();
            Tab_DBArmyTroopSave dbArmyTroopSave = TableManager.GetDBArmyTroopSaveByID((int)nwArmyTroop.m_id);

            Tab_Item skillItem = TableManager.GetItemByID(dbArmyTroopSave.CommandSkillItem);
            GlobalFunction.ChangeSpriteAtlas(skillIconSprite, skillItem.HaveIcon);
        }
        else
        {
            NGUITools.SetActive(learnGo, false);
        }

        NGUITools.SetActive(gemGo, !isHave);
        NGUITools.SetActive(equipGo, !hasEquiped && isHave);


        inStock.text = Global.GetString(970) + ":" + hasGem.ToString();
        gemNeed.text = cost.ToString();

        // The red colour code is prefixed in every case except enough gems while the troop is not
        // owned.
        gemNeedDisable.text = (gemEnough && !haveThisArmyTroop ? string.Empty : GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Red_Negative)) + cost.ToString();

        int skillNs = actorPrefab.CostumeSkill;
        Tab_Item normalSkill = TableManager.GetItemByID(skillNs);
        if (normalSkill != null)
        {
            // Explain parameters 0 and 1 of the costume skill item are inserted into the same
            // format string for the two bonus labels.
            hpPlus.text = string.Format(Global.GetString(289), normalSkill.GetExplainParbyIndex(0).ToString());
            powerPlus.text = string.Format(Global.GetString(289), normalSkill.GetExplainParbyIndex(1).ToString());
        }

        int skillB = actorPrefab.ExplosionSkill;

        RefreshUnlock();
    }


    void Awake()
    {
        // The first instance becomes Active, and any later instance destroys its own object.
        if (Active == null)
            Active = this;
        else if (Active != this)
        {
            Destroy(this.gameObject);
            UnityEngine.Debug.LogError("Error! Destroyed a second UIArmyTroopCostume.");
        }
    }

    void CloseCostume()
    {
        UITrainControl.Active.CloseCostume();
    }

    void OnDisableButton()
    {
        bool haveThisArmyTroop = UITrainControl.Active.IsCurrUnitHave();

        // The message string is picked by whether the player owns the current troop.
        int stringIndex = haveThisArmyTroop ? 292 : 303;
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(stringIndex));
    }


    void OnEnableButton()
    {
        // Only the controls active at this moment are recorded and hidden, so closing the dialog
        // does not reveal controls that were already hidden.
        NGUITools.SetActive(Confirm, true);

        //disable loby button
        disabeldButton.Clear();
        if (buttonClose.activeInHierarchy)
        {
            disabeldButton.Add(buttonClose);
        }

        if (Property_Normal.activeInHierarchy)
        {
            disabeldButton.Add(Property_Normal);
        }

        if (prevButton.activeInHierarchy)
        {
            disabeldButton.Add(prevButton);
        }

        if (nextButton.activeInHierarchy)
        {
            disabeldButton.Add(nextButton);
        }

        foreach (var one in disabeldButton)
        {
            NGUITools.SetActive(one, false);
        }
    }


    public void OnCancelConfirm()
    {
        ActiveDisabledGo();

        NGUITools.SetActive(Confirm, false);
    }


    public void ActiveDisabledGo()
    {
        foreach (var one in disabeldButton)
        {
            NGUITools.SetActive(one, true);
        }

        disabeldButton.Clear();
    }


    void OnConfirm()
    {
        // The UI is restored right after the request is sent, without waiting for the reply.
        NetworkCostume.BuyCostume(UITrainControl.Active.prefabList[costumeIndex].Id, isTimedBuy);
        ActiveDisabledGo();

        NGUITools.SetActive(Confirm, false);
    }

    public static void AfterBuyCostume(ISFSObject dt)
    {

        // Runs from a static context through Active, so the panel must still exist when the reply
        // arrives.
        foreach (var one in Active.closeUI)
        {
            NGUITools.SetActive(one, false);
        }

        NGUITools.SetActive(Active.exchangeProgress, true);
        UITrainControl.Active.ShowCostumePreview(Active.exchangeProgress.GetComponentInChildren<UISlider>());
 
        // Stored until the preview finishes and AfterPlayAction applies it.
        dataFromServer = dt;
        if (PositionHero.Instance)
        {
            PositionHero.Instance.heroNum = 0;
        }
        // Only whether the key is present is reported to analytics.
        bool soulBurst = dt.ContainsKey("td_armyTroop_firstSoulBurst");
        AnalyticsManager.LogEvent_ArmyTroop_SoulBurst(soulBurst);
	}
	
	
	public void AfterPlayAction ()
	{
		// The stored reply is taken and cleared first, so a repeated call does nothing.
		ISFSObject dt = dataFromServer;
		dataFromServer = null;
		if(dt !=null)
		{
	        NwArmyTroop myArmyTroop = new NwArmyTroop();
	        myArmyTroop.FromSFSObject(dt.GetSFSObject("armyTroop"));

	        ISFSObject modelData = dt.GetSFSObject("model");
	        PlayerItem.Inst.ModelFromSFSObject(modelData);

	        ISFSObject modelEffectTimeData = dt.GetSFSObject("modelEffectTime");
	        PlayerItem.Inst.ModelEffectTimeFromSFSObject(modelEffectTimeData);

	        LobbyNetworkManager.playerArmyTroop.UpdateArmyTroop(myArmyTroop);

	        UITrainControl.Active.HandleBuyCostume(myArmyTroop);

            foreach (var one in Active.closeUI)
            {
                NGUITools.SetActive(one, true);
            }

	        NGUITools.SetActive(exchangeProgress, false);
		}
	
	}
	
	public void AfterForge ()
	{
	}
	
	
    void ShowNext()
    {
        List<Tab_ActorPrefab> prefabList = UITrainControl.Active.prefabList;

        // Clamped to the last index, so with 3 prefabs, index 2 stays 2.
        costumeIndex = Mathf.Min(costumeIndex += 1, prefabList.Count - 1);

        AfterCostumeIndexChange();
    }

    void ShowPrev()
    {
        List<Tab_ActorPrefab> prefabList = UITrainControl.Active.prefabList;

        // Clamped at zero, so index 0 stays 0.
        costumeIndex = Mathf.Max(costumeIndex -= 1, 0);

        AfterCostumeIndexChange();
    }

	void RefreshTimedBuy()
	{
        // Runs every frame from Update, so the remaining time counts down live.
        if (isTimedBuy)
        {
            UILabel labelInexhaustible = effectTime1.transform.FindChild("Label").GetComponent<UILabel>();
            List<Tab_ActorPrefab> prefabList = UITrainControl.Active.prefabList;

            bool hasBuyed = PlayerItem.Inst.GetModel().Contains(prefabList[costumeIndex].Id);

            bool isHave = false;
            if (hasBuyed)
            {
                int effectTimeEnd = PlayerItem.Inst.GetEffectTimeByModelId(prefabList[costumeIndex].Id);
                int curServerTime = (int)Global.GetCurServerTime();

                if (effectTimeEnd > curServerTime || effectTimeEnd == 0)
                {
                    isHave = true;
                }
            }

            if (isHave)
            {
                effectTime1.SetActive(false);
                effectTime2.gameObject.SetActive(true);

                int curServerTime = (int)Global.GetCurServerTime();
                int dt = PlayerItem.Inst.GetEffectTimeByModelId(prefabList[costumeIndex].Id) - curServerTime;
                // Negative differences show as zero; this includes permanent ownership with an
                // expiry of 0.
                dt = dt < 0 ? 0 : dt;

                string labelText = Global.GetString(21011) + GlobalFunction.GetCommandSlotTimeStr(dt, true);

                labelInexhaustible.text = labelText;
                effectTime2.text = labelText;
            }
            else
            {
                // TempCostTime is in hours and is converted to seconds, so 24 gives 86400.
                int defaultTime = TableManager.GetActorPrefabByID(prefabList[costumeIndex].Id).TempCostTime * 3600;
                string labelText = Global.GetString(21011) + GlobalFunction.GetCommandSlotTimeStr(defaultTime, false);
                labelInexhaustible.text = labelText;
                effectTime2.text = labelText;

                effectTime1.SetActive(true);
                effectTime2.gameObject.SetActive(false);
            }
        }
        else
        {
            effectTime1.SetActive(false);
            effectTime2.gameObject.SetActive(false);
        }
	}


    #region - Show Medal -

    public void RefreshUnlock()
    {
        // The grandparent of the lock panel is switched on before either panel is chosen.
        lockPanel.transform.parent.parent.gameObject.SetActive(true);//Hide_Trigger

        if (GetCurMedalUnLock())
        {
            unlockPanel.SetActive(true);
            lockPanel.SetActive(false);
        }
        else
        {
            unlockPanel.SetActive(false);
            lockPanel.SetActive(true);

            Tab_Achievements tab_achievement = TableManager.GetAchievementsByID(UITrainControl.Active.prefabList[costumeIndex].UnlockAchievement);
            if (tab_achievement != null)
            {
                float value;
                string progress;
                // GetDescAndValue returns the requirement text and fills in the bar's value and
                // progress text.
                string requirements = UIPlayerAchievementItem.GetDescAndValue(tab_achievement, out value, out progress, false);
                UILabel requarementsLabel = lockPanel.transform.FindChild("Achievement/Label").GetComponent<UILabel>();
                UISlider progressBar = lockPanel.transform.FindChild("Achievement/Progress_Bar").GetComponent<UISlider>();
                UILabel progressLabel = lockPanel.transform.FindChild("Achievement/Progress_Bar/Label").GetComponent<UILabel>();

                requarementsLabel.text = requirements;
                progressBar.sliderValue = value;
                progressLabel.text = progress;
            }
        }
    }

    void ShowUnlockAchievement()
    {
        int id = UITrainControl.Active.prefabList[costumeIndex].UnlockAchievement;
        // Jumps to the achievement only when one is set and not yet finished.
        if (id > 0 && !PlayerAchievement.Inst.IsFinishedAchievement(id))
        {
            List<int> achievementId = new List<int>();
            achievementId.Add(id);
            UIPlayerAchievement.Inst.SelectAchievementAchievementId(achievementId);
        }
    }

    bool GetCurMedalUnLock()
    {
        bool unlock = false;
        if (UITrainControl.Active.prefabList[costumeIndex] != null)
            unlock = PlayerAchievement.Inst.IsFinishedAchievement(UITrainControl.Active.prefabList[costumeIndex].UnlockAchievement);

        return unlock;
    }
    #endregion



    void Equip()
    {
        NetworkCostume.EquipCostume(UITrainControl.Active.prefabList[costumeIndex].Id);
    }
	
    void InitInfoPanel()
    {
        // Recover resets the panel to its starting pose, and calling HideUpBtn with null sets the
        // buttons as if the up animation had just finished.
        ActiveAnimation.Recover(Property_Normal.animation, "Costume_Down");
        HideUpBtn(null);
		hideAnim.SetActive(true);
	}


    void InfoPanelDown()
    {
        // While the animation plays, disableCollider blocks input, and the finish callback swaps
        // in the up button.
        ActiveAnimation tmp = ActiveAnimation.Play(Property_Normal.animation, "Costume_Down", AnimationOrTween.Direction.Forward);
		if(tmp != null)
		{
			tmp.onFinished = HideDownBtn;
		}
        buttonDown.SetActive(false);
        disableCollider.SetActive(true);
		hideAnim.SetActive(false);
    }

    void InfoPanelUp()
    {
        // Works like InfoPanelDown in reverse; HideUpBtn runs when the animation ends and shows
        // the down button again.
        ActiveAnimation tmp = ActiveAnimation.Play(Property_Normal.animation, "Costume_Up", AnimationOrTween.Direction.Forward);
		if(tmp != null)
		{
			tmp.onFinished = HideUpBtn;
		}
        buttonUp.SetActive(false);
        disableCollider.SetActive(true);
    }

	void HideUpBtn( ActiveAnimation aa )
	{
        buttonUp.SetActive(false);
        buttonDown.SetActive(true);
        disableCollider.SetActive(false);
        
		hideAnim.SetActive(true);
	}

	void HideDownBtn( ActiveAnimation aa )
	{
        buttonUp.SetActive(true);
        buttonDown.SetActive(false);
        disableCollider.SetActive(false);
	}

}
