/*
 * Drives a panel for choosing a force on an NvN map. InitUIData looks up the server war info and
 * the map, template and atlas tables by atlas id, then resets the force checkboxes, fills icons
 * for the usable forces and starts the tutorial if it is pending. OnChooseForce receives the
 * template index stored in a checkbox's button message and shows that force's stats and
 * contribution items. OnSelForce then sends that index to the server, or reopens atlas selection
 * once war time is over. Each frame Update refreshes the countdown, runs the tutorial slider demo
 * and hides item bubbles when the item list scrolls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using VelbeRio.Table;

public class UINvNForceManager : UIControl
{
    /// <summary>
    /// Slots for force icons, filled from index 0 in template order; the list needs at least as
    /// many entries as usable forces, and the parent of checkBox[0] must hold the UIGrid.
    /// </summary>
    public List<GameObject> checkBox = new List<GameObject>();
    public UILabel endTime;
    public GameObject defaultPanel;
    public UILabel mapName;
    public UILabel mapInfo;

    public GameObject forceInfoPanel;
    public GameObject LabelInfo;
    public UILabel forceName;
    public UILabel forceExplanation;
    public UIGrid forceContributeItemGrid;
    
    NwServerNvnInfo nwNvnInfo;
    Tab_Map map;
    Tab_MapAtlas mapAtlas;
    Tab_MapTemplet mapTemplet;

    /// <summary>
    /// An index into the map template's force list, not a force id; -1 means none is chosen, and
    /// OnSelForce sends nothing while it stays -1.
    /// </summary>
    int curChoseForceIndex = -1;

    public UISlider nvnForceProgress;
    public UISprite forceIcon;
    public UILabel forceValue;
    public UILabel forceActivityRate;

    /// <summary>
    /// Local position of the item grid's parent when the last bubble was shown; UpdateHideItemInfo
    /// measures scrolling from here.
    /// </summary>
    Vector3 lastPosContribute;
    UITutorialArrow ta;

    public GameObject UITeach1;
    public GameObject UITeach2;
    public GameObject UITeach3;

    public GameObject ForceCheckBox1;
    public GameObject BattleBtn;
    /// <summary>
    /// Tutorial slider demo state: the two flags give the direction, curMoveTime runs between 0 and
    /// maxMoveTime, and waitTime is the pause at each end.
    /// </summary>
    bool isSliderForward = false;
    bool isSliderBack = false;
    float curMoveTime = 0;
    float maxMoveTime = 1;
    float waitTime = 0;

    public override void InitUIData(int atlasId, int param)
    {
        base.InitUIData(atlasId, param);

        // Reset so a reopened panel starts with no force selected.
        curChoseForceIndex = -1;
        // Each lookup depends on the one before it: the map comes from the war info's map id, and
        // the template comes from the map.
        nwNvnInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(atlasId);
        map = TableManager.GetMapByID(nwNvnInfo.m_mapid);
        mapTemplet = TableManager.GetMapTempletByID(map.MapTempletID);
        mapAtlas = TableManager.GetMapAtlasByID(nwNvnInfo.m_mapatlas);

        InitDefaultInfo();
        InitForceIcon();
        InitTutorial();
    }

    void Update()
    {
        UpdateLeftTime();
        UpdateSliderAnim();
        UpdateHideItemInfo();
    }

    void UpdateLeftTime()
    {
        // nwNvnInfo stays null until InitUIData runs, so no countdown is drawn before then.
        if(nwNvnInfo != null)
        {
            // WarTime is in minutes and is turned into seconds, then the seconds since m_fighttime
            // are subtracted; for example WarTime 30 with 1000 s elapsed gives 800 s, shown as
            // 0:13:20.
            int remainingTime = map.WarTime * 60 - ((int)Global.GetCurServerTime() - nwNvnInfo.m_fighttime);
            if(remainingTime < 0)
            {
                remainingTime = 0;
            }
            int timeHour = remainingTime / 3600;
            int timeMinute = (remainingTime / 60) % 60;
            string timeMinuteStr = timeMinute < 10 ? "0" + timeMinute : timeMinute.ToString();
            int timeSecond = remainingTime % 60;
            string timeSecondStr = timeSecond < 10 ? "0" + timeSecond : timeSecond.ToString();
            
            // Hours are not zero-padded. The h:mm:ss text is put into the format string fetched
            // for this label.
            endTime.text = string.Format(LabelString.GetString(endTime), timeHour + ":" + timeMinuteStr + ":" + timeSecondStr);
        }
    }

    void InitDefaultInfo()
    {
        defaultPanel.SetActive(true);
        
        // Three passes: every box first allows an empty group and instant tweens, so unchecking
        // them all takes effect at once with no animation; the normal settings come back
        // afterwards.
        foreach(var checkBoxItem in checkBox)
        {
            var uiCheckBox = checkBoxItem.GetComponent<UICheckbox>();
            uiCheckBox.instantTween = true;
            uiCheckBox.optionCanBeNone = true;
        }
        foreach(var checkBoxItem in checkBox)
        {
            var uiCheckBox = checkBoxItem.GetComponent<UICheckbox>();
            uiCheckBox.isChecked = false;
        }
        foreach(var checkBoxItem in checkBox)
        {
            var uiCheckBox = checkBoxItem.GetComponent<UICheckbox>();
            uiCheckBox.instantTween = false;
            uiCheckBox.optionCanBeNone = false;
        }
        mapName.text = Global.GetString(mapAtlas.Name);
        mapInfo.text = Global.GetString(mapAtlas.Explain);

        forceInfoPanel.SetActive(false);
    }

    void InitForceIcon()
    {
        int visibleItemCount = 0;

        // Only forces with a positive id and PlayerCanUse equal to 0 take a slot, and slots stay
        // packed. For example, template forces [5, 0, 7] fill slot 0 with index "0" and slot 1
        // with index "2".
        for (int childIndex = 0; childIndex < mapTemplet.GetForcesCount(); childIndex++)
        {
            int npcForceId = mapTemplet.GetForcesbyIndex(childIndex);
            if (npcForceId > 0)
            {
                // The slot is turned on before the PlayerCanUse check. If the force is skipped,
                // the next usable force reuses the same slot, or the loop below hides it.
                checkBox[visibleItemCount].SetActive(true);
                var childBg = checkBox[visibleItemCount].transform.FindChild("Icon").GetComponent<UISprite>();
                var disBg = checkBox[visibleItemCount].transform.FindChild("Disable").GetComponent<UISprite>();
                var childSelectBg = checkBox[visibleItemCount].transform.FindChild("Checkmark").GetComponent<UISprite>();
                Tab_NPCForce npcForce = TableManager.GetNPCForceByID(npcForceId);
                GlobalFunction.ChangeSpriteAtlas(childBg, npcForce.Icon);
                GlobalFunction.ChangeSpriteAtlas(childSelectBg, npcForce.SelectIcon);
                if ((int)npcForce.PlayerCanUse == 0)
                {
                    NGUITools.SetActive(childBg.gameObject, true);
                    NGUITools.SetActive(childSelectBg.gameObject, true);
                    NGUITools.SetActive(disBg.gameObject, false);
                    UIButtonMessage message = checkBox[visibleItemCount].GetComponent<UIButtonMessage>();
                    // The template index is stored, not the slot number, because OnChooseForce
                    // passes it straight to GetForcesbyIndex.
                    message.strParam = childIndex.ToString();

					visibleItemCount++;
                }
            }
        }

        // Slots left over are hidden and set to their disabled look.
        for (int childIndex = visibleItemCount; childIndex < checkBox.Count; childIndex++)
        {
            checkBox[childIndex].SetActive(false);
            var childBg = checkBox[childIndex].transform.FindChild("Icon").GetComponent<UISprite>();
            var disBg = checkBox[childIndex].transform.FindChild("Disable").GetComponent<UISprite>();
            var childSelectBg = checkBox[childIndex].transform.FindChild("Checkmark").GetComponent<UISprite>();
			NGUITools.SetActive(childBg.gameObject, false);
			NGUITools.SetActive(childSelectBg.gameObject, false);
			NGUITools.SetActive(disBg.gameObject, true);
        }

        // Repositioning lets the grid close the gaps left by hidden slots.
        checkBox[0].transform.parent.GetComponent<UIGrid>().repositionNow = true;
    }

    void InitForceItem()
    {
        int npcForceId = mapTemplet.GetForcesbyIndex(curChoseForceIndex);
        Tab_NPCForce npcForce = TableManager.GetNPCForceByID(npcForceId);

        int nAddChildCount = 0;
        int contributeDrop = npcForce.ContributionDrop;
        Tab_ForceShop forceShopItem = TableManager.GetForceShopByID(contributeDrop);

        // GoodsShow is a '|' separated list of item ids, with empty entries dropped.
        var contributeArrray = forceShopItem.GoodsShow.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

        // The grid grows by cloning its first child, so it needs at least one child. It never
        // shrinks; extra children are hidden in the loop below.
        if (forceContributeItemGrid.transform.childCount < contributeArrray.Length)
        {
            nAddChildCount = contributeArrray.Length - forceContributeItemGrid.transform.childCount;
            for (int i = 0; i < nAddChildCount; i++)
            {
                NGUITools.AddChild(forceContributeItemGrid.gameObject, forceContributeItemGrid.transform.GetChild(0).gameObject, false);
            }
        }

        for (int childIndex = 0; childIndex < forceContributeItemGrid.transform.childCount; childIndex++)
        {
            GameObject childItem = forceContributeItemGrid.transform.GetChild(childIndex).gameObject;
            childItem.name = childIndex.ToString("00");
			if (contributeArrray.Length > childIndex)
			{
				// int.Parse throws on any entry that is not a number; ids of 0 or less hide the
				// slot.
				int itemId = int.Parse(contributeArrray[childIndex]);
				if(itemId > 0)
				{
					childItem.SetActive(true);
					Tab_Item tabItem = TableManager.GetItemByID(itemId);
					var childBg = childItem.transform.FindChild("Item_Icon").GetComponent<UISprite>();
					GlobalFunction.ChangeSpriteAtlas(childBg, tabItem.HaveIcon);
					childItem.transform.FindChild("BG_0").gameObject.SetActive(false);
					childItem.transform.FindChild("BG_1").gameObject.SetActive(true);
					var bgItem = childItem.transform.FindChild("BG_Scale/Equip_Frame").GetComponent<UISprite>();
					// A rank of 0 is treated as rank 1 when picking the frame colour.
					int tabRank = tabItem.Rank == 0 ? 1 : tabItem.Rank;
					bgItem.color = UIEquipment.GetEquipColorByRank(tabRank);
					var itemMessage = childItem.GetComponent<UIButtonMessage>();
					// Uses ShowItemInfo's format kind|id|anchor|index: kind "1" means a table
					// item, and anchor "1" attaches the bubble to the grid child at this index.
					itemMessage.strParam = "1|" + itemId + "|1|" + childIndex;
				}
				else
				{
					childItem.SetActive(false);
				}
			}
			else
			{
				childItem.SetActive(false);
			}
        }

        forceContributeItemGrid.repositionNow = true;
    }

    public void OnBtnClose()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.NVNForceManager, true);
        if (UIWorldMapManager.Active) UIWorldMapManager.Active.ShowQuitAndBattleButton();
    }

    public void OnSelForce()
    {
        // On the tutorial atlas the server is skipped: the step is marked done, the scene fields
        // are set and the fixed tutorial scene and force are entered directly.
        if (mapAtlas.ID == NVNTutorial.NVNTutorialSceneMapAtlasId)
        {
            NVNTutorial.FinishTutorial(NVNTutorial.NvNTutorialStep.SELECT_FORCE);

            FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNSelForce, FeatureTutorial.Step.Step6);

            LobbyNetworkManager.playerNvnInfo.AddNVNTutorialInfo();
            SlgManager.NVN_MAP_ATLARS = NVNTutorial.NVNTutorialSceneMapAtlasId;
            SlgManager.NVN_MAP_WARINDEX = NVNTutorial.NVNTutorialSceneMapWarIndex;
            SlgManager.MyselfToNvNScene(NVNTutorial.NVNTutorialSceneMapId, NVNTutorial.SelForceID);
            return;
        }

        // Same countdown as UpdateLeftTime. With exactly 0 seconds left the selection is still
        // sent.
        int remainingTime = map.WarTime * 60 - ((int)Global.GetCurServerTime() - nwNvnInfo.m_fighttime);
        if(remainingTime < 0)
        {
            GlobalFunction.GetUIManager().CloseUI(UIInfo.NVNForceManager, true);
            UIWorldMapManager.Active.OnSelectMapAtlas(mapAtlas.ID.ToString());
        }
        else
        {
            if (curChoseForceIndex != -1)
            {
                NetworkNVN.SendNvnSelectForce(nwNvnInfo.m_mapatlas, curChoseForceIndex, nwNvnInfo.m_warindex);
                // The waiting overlay is hidden when the select-force OK message arrives.
                UIGlobalManager.Active.ShowReconnectWaiting(1f);
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_NVN_SELECT_FORCE_OK);
            }
        }
    }

    public void OnChooseForce(string index)
    {
        LabelInfo.GetComponent<TweenAlpha>().FadeIn();
        curChoseForceIndex = int.Parse(index);
        int npcForceId = mapTemplet.GetForcesbyIndex(curChoseForceIndex);
        Tab_NPCForce npcForce = TableManager.GetNPCForceByID(npcForceId);
        defaultPanel.SetActive(false);
        forceInfoPanel.SetActive(true);
        forceName.text = Global.GetString(npcForce.Name);
        forceExplanation.text = Global.GetString(npcForce.Explain);
        
        float rangeValue = NetworkNVN.serverNvnInfo.GetForceRangeValue(nwNvnInfo.m_mapatlas, curChoseForceIndex);
        float activityRate = NetworkNVN.serverNvnInfo.GetForceVitalityRatio(nwNvnInfo.m_mapatlas, curChoseForceIndex);
        // The ratio is clamped to [0.3, 0.7] so the bar never looks empty or full; 0.9 shows as
        // 0.7 and 0.1 as 0.3.
        float progress = Mathf.Max(0.3f, Mathf.Min(0.7f, NetworkNVN.serverNvnInfo.GetForceRangeRatio(nwNvnInfo.m_mapatlas, curChoseForceIndex)));
        forceValue.text = rangeValue.ToString("0");
        nvnForceProgress.sliderValue = progress;
        forceActivityRate.text = "+" + NetworkNVN.serverNvnInfo.GetCreditsByForceValue(nwNvnInfo.m_mapatlas, curChoseForceIndex, true);
        GlobalFunction.ChangeSpriteAtlas(forceIcon, npcForce.SelectIcon);

        InitForceItem();

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNSelForce, FeatureTutorial.Step.Step1);
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();

        // Destroys any tutorial arrow and clears the shared tutorial data when the panel closes.
        ClearTutorail();
    }

    void UpdateHideItemInfo()
    {
        // Moving more than 10 units since a bubble was shown counts as scrolling and dismisses all
        // bubbles. Before any bubble, the distance is measured from the zero vector.
        if (Vector3.Distance(forceContributeItemGrid.transform.parent.localPosition, lastPosContribute) > 10)
        {
            UiItemBubbleManager.PlayAllAniDisappear();
        }
    }

    void ShowItemInfo(string param)
    {
        // Expects at least three '|' fields, and four when anchor is "1". Kind "0" reads a
        // resource setting and kind "1" an item; any other kind leaves the name empty.
        string[] arr = param.Split('|');

        GameObject parent = null;
        var name = string.Empty;

        if (arr[0] == "0")
        {
            int itemType = int.Parse(arr[1]);
            Tab_ResourcesSetting resTemplate = TableManager.GetResourcesSettingByID(itemType);
            name = Global.GetString(resTemplate.Name);
        }
        else if (arr[0] == "1")
        {
            int itemBaseId = int.Parse(arr[1]);
            Tab_Item itemBaseTemplate = TableManager.GetItemByID(itemBaseId);
            name = Global.GetString(itemBaseTemplate.Name);
        }

        // If anchor is not "1", parent stays null when the bubble is created.
        if (arr[2] == "1")
        {
            int childIndex = int.Parse(arr[3]);
            parent = forceContributeItemGrid.transform.GetChild(childIndex).gameObject;
        }

        UiItemBubbleManager.CreateItemBubble(parent, name, false, true, new Vector3(0f, 0.1f, 0f));

        // Saved so UpdateHideItemInfo can tell when the list has moved.
        lastPosContribute = forceContributeItemGrid.transform.parent.localPosition;
    }

    ////////////////////////////////////////////////////////////Tutorail Func
    void InitTutorial()
    {
        ClearTutorail();


        // The tutorial runs only on the tutorial atlas while the select-force step is still
        // pending.
        if (mapAtlas.ID == NVNTutorial.NVNTutorialSceneMapAtlasId && NVNTutorial.CheckIsInNVNTutorial(NVNTutorial.NvNTutorialStep.SELECT_FORCE))
        {
            StartSelForce();
            return;
        }
    }

    public void StartSelForce()
    {
        UITeach1.SetActive(true);
        FeatureTutorial.StartTutorial(FeatureTutorial.Type.NVNSelForce);

        ta = UITutorialArrow.Create(ForceCheckBox1, transform, null);

        // Each handler subscribes the next one, so successive NextStep events run
        // SliderDialog1Delay, SliderDialog1, SliderDialog2, SliderDialog3, SliderDialog4, then
        // after a delay ShowDialogBalance, GotoBattle and EndTutorial.
        FeatureTutorial.NextStep += SliderDialog1Delay;
    }

    public void SliderDialog1Delay()
    {
        // Invoke finds the method by its name string, so renaming SliderDialog1 breaks this
        // silently.
        Invoke("SliderDialog1", 1f);
    }

    public void SliderDialog1()
    {
        UITeach1.SetActive(false);
        UITeach2.SetActive(true);
        GlobalFunction.GetUIManager().SetUIActive(2000, -1, UIInfo.NVNSeletForceTutorial, false, true);
        FeatureTutorial.NextStep += SliderDialog2;
    }

    public void SliderDialog2()
    {
        GlobalFunction.GetUIManager().SetUIActive(2001, -1, UIInfo.NVNSeletForceTutorial, false, true);
        FeatureTutorial.NextStep += SliderDialog3;
    }

    public void SliderDialog3()
    {
        GlobalFunction.GetUIManager().SetUIActive(2002, -1, UIInfo.NVNSeletForceTutorial, false, true);
        FeatureTutorial.NextStep += SliderDialog4;
    }

    public void SliderDialog4()
    {
        // The demo starts first, and the balance dialog appears two seconds later while it loops.
        StartSliderAnim();
        Invoke("ShowDialogBalance", 2f);
    }

    public void ShowDialogBalance()
    {
        GlobalFunction.GetUIManager().SetUIActive(2003, -1, UIInfo.NVNSeletForceTutorial, false, true);

        FeatureTutorial.NextStep += GotoBattle;
    }

    public void GotoBattle()
    {
        StopSliderAnim();
        UITeach2.SetActive(false);
        UITeach3.SetActive(true);

        // The arrow on the first checkbox is removed before a new one points at the battle button.
        if (ta)
        {
            ta.DestroySelf();
        }

        ta = UITutorialArrow.Create(BattleBtn, transform, null);
        GlobalFunction.GetUIManager().SetUIActive(2004, -1, UIInfo.NVNSeletForceTutorial, false, true);

        FeatureTutorial.NextStep += EndTutorial;
    }

    public void EndTutorial()
    {
        if (ta)
        {
            ta.DestroySelf();
        }

        FeatureTutorial.EndTutorial(FeatureTutorial.Type.NVNSelForce);
    }

    /// <summary>
    /// Runs on init and on release, so no teach panel, arrow or running slider demo carries over.
    /// </summary>
    void ClearTutorail()
    {
        if (ta)
        {
            ta.DestroySelf();
        }
        UITeach1.SetActive(false);
        UITeach2.SetActive(false);
        UITeach3.SetActive(false);
        FeatureTutorial.ClearData();
        isSliderForward = false;
        isSliderBack = false;
    }

    /// <summary>
    /// 更新滑动条Anim
    /// </summary>
    void UpdateSliderAnim()
    {
        // curMoveTime ramps from 0 to 1 over maxMoveTime seconds, pauses 1 s, then ramps back. At
        // 0 the demo shows value 40, rate +10 and slider 0.7; at 1 it shows value 0, rate +80 and
        // slider 0.3.
        if (isSliderForward || isSliderBack)
        {
            waitTime -= Time.deltaTime;
            if (waitTime > 0)
            {
                return;
            }

            if (isSliderForward)
            {
                curMoveTime += Time.deltaTime;
                // Clamp at the end, reverse direction and pause before moving back.
                if (curMoveTime > maxMoveTime)
                {
                    curMoveTime = maxMoveTime;
                    isSliderForward = false;
                    isSliderBack = true;
                    waitTime = 1;
                }
            }
            else
            {
                curMoveTime -= Time.deltaTime;
                if (curMoveTime < 0)
                {
                    curMoveTime = 0;
                    isSliderForward = true;
                    isSliderBack = false;
                    waitTime = 1;
                }
            }

            // These demo numbers overwrite the real values set by OnChooseForce.
            forceValue.text = ((1 - curMoveTime) * 40).ToString("0");
            forceActivityRate.text = "+" + (10 + curMoveTime * 70).ToString("0");
            nvnForceProgress.sliderValue = 1 - (0.3f + 0.4f * curMoveTime);
        }
    }

    void StartSliderAnim()
    {
        // Starts moving forward from 0 with no initial pause.
        isSliderForward = true;
        isSliderBack = false;
        curMoveTime = 0;
        waitTime = 0;
    }

    void StopSliderAnim()
    {
        // curMoveTime is not reset, so the labels keep the last demo values.
        isSliderForward = false;
        isSliderBack = false;
    }
}
