/*
 * Lets the player pick counts of experience items for one hero, preview the resulting level and
 * stats, and send the choice to the server. Game config 77 lists the item ids by slot, and
 * itemUsedNums and the icon, label and button lists are indexed by that same slot. The plus and
 * minus handlers change a slot's count and call RefeshUI, which totals the added experience,
 * previews the level, and then refreshes the stat and button panels. OnUseExpItem records the
 * hero's unit id and sends the counts; RefeshUIWhenHandleOk compares against that id to show a
 * level-up notice.
 */
using UnityEngine;
using System.Collections.Generic;

using VelbeRio.Table;


public class UIHeroExp : UIControl
{
    public static UIHeroExp Active;

    /// <summary>
    /// Identifies the hero being fed; RefeshUI looks up curHero from it on every refresh.
    /// </summary>
    int curHeroDbSaveId;
    NwHero curHero;

    public GameObject nxtLvObj;
    public UILabel nxtLvLabel;

    public UISprite heroIcon;
    public UILabel heroName;
    public UILabel curLv;
    public UILabel addlv;
    public UISlider expSlider;
    public UISlider expAddSlider;
    public UILabel expNum;



    public UILabel attrCurLv;
    public UILabel attrUpLv;
    public UILabel attrAtk;
    public UILabel attrHp;
    public UILabel attrLeadShip;
    public UILabel attrSp;
    public UIGrid attrGrid;

    public List<int> itemUsedNums;
    public List<UISprite> itemIcons;
    public List<UILabel> itemNums;
    public List<UILabel> itemExps;
    public List<UILabel> itemAddNums;
    public List<GameObject> itemPlusEnables;
    public List<GameObject> itemPlusDisable;
    public List<GameObject> itemMinusEnables;
    public List<GameObject> itemMinusDisable;

    public GameObject itemUseBtnEnable;
    public GameObject itemUseBtnDisable;

    public Animation panelAnimation;


    /// <summary>
    /// The sum over slots of chosen count times the item's experience, rebuilt by
    /// UpdateItemAddExpValue.
    /// </summary>
    int itemAddExpValue=0;
    /// <summary>
    /// True when the hero is at its level cap or the preview reaches it; it disables every plus
    /// button.
    /// </summary>
    bool heroLvIsMax = false;

    /// <summary>
    /// Unit id captured just before sending; a different unit id afterwards means the hero levelled
    /// up.
    /// </summary>
    int heroRecodeUnitId;

    void Awake()
    {
        Active = this;
    }


    /// <summary>
    /// Starts from an empty selection for the given hero, plays the appear animation and may start
    /// the potion tutorial.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        curHeroDbSaveId = dbIndex;
        ClearAll();
        RefeshUI(curHeroDbSaveId);
        ActiveAnimation.Play(panelAnimation, "Appear", AnimationOrTween.Direction.Forward);
        CheckExpPotionInfoTutorial();
    }

    void InitNxtLv()
    {
        int maxLv = GlobalFunction.GetCurHeroLvMax();

        int nxtLvId = 0;
        // Returns the city level needed for the next hero cap and fills nxtLvId; the note shows
        // only when that level is positive.
        int reLv = GlobalFunction.GetNxtCityLvForHero(ref nxtLvId);

        if (reLv > 0)
        {
            nxtLvObj.SetActive(true);
            // The label's own localized text is the format, filled with the current cap, the
            // required level and nxtLvId.
            nxtLvLabel.text = string.Format(LabelString.GetString(nxtLvLabel),maxLv,reLv,nxtLvId);
        }else
        {
            nxtLvObj.SetActive(false);
        }
    
    }

    public void RefeshUIWhenHandleOk()
    {
        NwHero curshowHero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId);

        if (curshowHero != null)
        {
            // The unit id differs from the one OnUseExpItem recorded, so the popup gets one entry
            // describing the old and the new unit.
            if (curshowHero.UnitId != heroRecodeUnitId)
            {
                List<UiHeroLvUp> tempItemList = new List<UiHeroLvUp>();

                UiHeroLvUp aitem = new UiHeroLvUp();
                aitem.portraitId = curshowHero.PortraitId;
                aitem.lastUnitId = heroRecodeUnitId;
                aitem.curUnitId = curshowHero.UnitId;
                aitem.armyId = 0;
                aitem.nameId = curshowHero.HeroNameId;
                aitem.perfabId = curshowHero.PerfabId;
                aitem.dbSaveId = curshowHero.HeroDbSaveId;

                tempItemList.Add(aitem);
                UIPlayerLordUp.Active.ShowLordUp(tempItemList);
                GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
            }
        }

        // Selections are reset after every handled use, whether or not a level was gained.
        ClearAll();
        RefeshUI(curHeroDbSaveId);
    }


    public void ClearAll()
    {
        itemAddExpValue = 0;
        heroLvIsMax = false;

        // Counts are zeroed in place, and the list keeps its length of one entry per config slot.
        for (int i = 0; i < itemUsedNums.Count; i++)
        {
            itemUsedNums[i] = 0;
        }
    }


    public void RefeshUI(int heroDbSaveID)
    {
        InitNxtLv();
        heroLvIsMax = false;
        curHeroDbSaveId = heroDbSaveID;
        // If the hero is missing or has no attribute row, none of the widgets below are updated.
        curHero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId);

        if (curHero != null)
        {
            Tab_UnitAttribute CurHeroStates = TableManager.GetUnitAttributeByID(curHero.UnitId);
            Tab_UnitAttribute TtxtUnitAttribute = CurHeroStates;

            if (CurHeroStates != null)
            {
                // Must run before the branches below, which depend on itemAddExpValue.
                UpdateItemAddExpValue();

                GlobalFunction.ChangeSpriteAtlas(heroIcon, curHero.PortraitId);
                heroName.text = curHero.GetHeroName();
                curLv.text = string.Format(Global.GetString(20947), CurHeroStates.Level);

                if (curHero.CheckHeroCurLvIsMax())
                {
                    addlv.text = string.Empty;
                    expNum.text = Global.GetString(296);
                    expSlider.sliderValue = 1.0f;
                    expAddSlider.sliderValue = 1.0f;

                    expSlider.gameObject.SetActive(true);
                    expAddSlider.gameObject.SetActive(false);
                    heroLvIsMax = true;
                }else if(itemAddExpValue > 0)
                {
                    int lastExp = 0;
                    int lastlevel = 0;
                    int lastUnit = 0;
                    bool lastLv = false;
                    // Fills, by reference, the experience and level the hero would end at, the
                    // resulting unit id, and whether the cap is reached.
                    curHero.AddHeroExpPreview(itemAddExpValue, ref lastExp, ref lastlevel, ref lastLv, ref lastUnit);

                    TtxtUnitAttribute = TableManager.GetUnitAttributeByID(lastUnit);
                    // For example, a level 10 hero previewed at level 12 shows " +2".
                    int offsetLv = lastlevel - CurHeroStates.Level;

                    if(offsetLv > 0)
                    {
                        addlv.text = " +" + offsetLv;
                    }else
                    {
                        addlv.text = string.Empty;
                    }

                    if(lastLv)
                    {
                        // Reaching the cap in the preview disables further plus presses in
                        // UpdateBtnPanle.
                        heroLvIsMax = true;
                        expNum.text = Global.GetString(296);
                        expSlider.sliderValue = 1.0f;
                        expAddSlider.sliderValue = 1.0f;
                    }else
                    {
                        expNum.text = string.Empty + lastExp + "/" + TtxtUnitAttribute.Exp;
                        // Progress is measured against the previewed unit's experience
                        // requirement, not the current unit's.
                        expSlider.sliderValue = (float)lastExp * 1.0f / (float)TtxtUnitAttribute.Exp;
                        expAddSlider.sliderValue = (float)lastExp * 1.0f / (float)TtxtUnitAttribute.Exp;
                    }

                    // With items chosen, only the add slider is visible, though both sliders get
                    // the same value.
                    expSlider.gameObject.SetActive(false);
                    expAddSlider.gameObject.SetActive(true);

                }else
                {
                    addlv.text = string.Empty;
                    expNum.text = string.Empty + curHero.Exp + "/" + CurHeroStates.Exp;
                    // For example, 30 of 120 experience gives 0.25.
                    expSlider.sliderValue = (float)curHero.Exp * 1.0f / (float)CurHeroStates.Exp;
                    expAddSlider.sliderValue = (float)curHero.Exp * 1.0f / (float)CurHeroStates.Exp; 
                    expSlider.gameObject.SetActive(true);
                    expAddSlider.gameObject.SetActive(false);
                }

                // Outside the preview branch both ids are the current unit, so every stat shows a
                // difference of zero.
                UpdateAttrPanel(CurHeroStates.Id, TtxtUnitAttribute.Id);

                // Runs last so that the plus buttons see the final heroLvIsMax.
                UpdateBtnPanle();
            }
        }
    }

    

    /// <summary>
    /// Shows the level of both units and, for each stat, the current value with the difference to
    /// the second unit; Power going from 100 to 130, for example, shows 100 with 30.
    /// </summary>
    public void UpdateAttrPanel(int curUnitId, int upUnitId)
    {
        Tab_UnitAttribute txtUnitAttribute = TableManager.GetUnitAttributeByID(curUnitId);
        Tab_UnitAttribute txtUnitAttribute2 = TableManager.GetUnitAttributeByID(upUnitId);

        attrCurLv.text = string.Format(Global.GetString(20947), txtUnitAttribute.Level);
        attrUpLv.text = string.Format(Global.GetString(20947), txtUnitAttribute2.Level);

        int offsetPower = txtUnitAttribute2.Power - txtUnitAttribute.Power;
        int offsetHp = txtUnitAttribute2.Hp - txtUnitAttribute.Hp;
        int offsetLeadship = txtUnitAttribute2.LeadShip - txtUnitAttribute.LeadShip;
        int offsetSp = txtUnitAttribute2.MaxSP - txtUnitAttribute.MaxSP;

        attrAtk.text = string.Format(Global.GetString(20897), Global.GetString(20911), txtUnitAttribute.Power,offsetPower);
        attrAtk.gameObject.SetActive(true);

        attrHp.text = string.Format(Global.GetString(20897), Global.GetString(20910), txtUnitAttribute.Hp, offsetHp);
        attrHp.gameObject.SetActive(true);

        attrLeadShip.text = string.Format(Global.GetString(20897), Global.GetString(20912), txtUnitAttribute.LeadShip, offsetLeadship);
        attrLeadShip.gameObject.SetActive(true);

        attrSp.text = string.Format(Global.GetString(20897), Global.GetString(20913), txtUnitAttribute.MaxSP, offsetSp);
        attrSp.gameObject.SetActive(true);

        attrGrid.repositionNow = true;
    }

    void UpdateItemAddExpValue()
    {
        itemAddExpValue = 0;
        Tab_GameConfig temConfig = TableManager.GetGameConfigByID(77);

        if (temConfig != null)
        {
            for (int i = 0; i < temConfig.GetParamCount(); i++)
            {
                // Each config parameter is an item id parsed with int.Parse, which throws on a
                // non-numeric value.
                int itemId = int.Parse(temConfig.GetParambyIndex(i));

                if (itemId > 0)
                {
                    Tab_Item temItem = TableManager.GetItemByID(itemId);

                    if (temItem != null)
                    {
                        // itemUsedNums needs at least as many entries as the config has
                        // parameters. For example, 3 items worth 100 and 1 worth 500 give 800.
                        int anAddNum = itemUsedNums[i];
                        int aexp = temItem.GetUseEffectProbyIndex(1);

                        itemAddExpValue += anAddNum * aexp;                    
                    }
                }
            }
        }

        // The use button is enabled only when something is selected.
        if(itemAddExpValue > 0)
        {
            itemUseBtnEnable.SetActive(true);
            itemUseBtnDisable.SetActive(false);

        }else
        {
            itemUseBtnEnable.SetActive(false);
            itemUseBtnDisable.SetActive(true);
        }
    
    }



    void UpdateBtnPanle()
    {
        Tab_GameConfig temConfig = TableManager.GetGameConfigByID(77);

        if (temConfig != null)
        {
            for (int i = 0; i < temConfig.GetParamCount(); i++)
            {
                int itemId = int.Parse(temConfig.GetParambyIndex(i));                

                if (itemId > 0)
                {
                    Tab_Item temItem = TableManager.GetItemByID(itemId);

                    if (temItem != null)
                    {

                        int anAddNum = itemUsedNums[i];
                        int aHaveNum = PlayerItem.Inst.GetMaterialNumByID(itemId);
                        int aexp = temItem.GetUseEffectProbyIndex(1);


                        GlobalFunction.ChangeSpriteAtlas(itemIcons[i], temItem.HaveIcon);
                        // Shows the owned count minus the selected count; 5 owned with 2 selected
                        // shows 3.
                        itemNums[i].text = string.Empty + (aHaveNum - anAddNum);
                        itemExps[i].text = "+" + aexp;
                        itemAddNums[i].text = string.Empty + anAddNum;

                        // Plus is disabled once the selection reaches the owned count or the hero
                        // is, or would be, at the level cap.
                        if (anAddNum >= aHaveNum || heroLvIsMax)
                        {
                            itemPlusEnables[i].SetActive(false);
                            itemPlusDisable[i].SetActive(true);
                        }else
                        {
                            itemPlusEnables[i].SetActive(true);
                            itemPlusDisable[i].SetActive(false);
                        }


                        // Minus is enabled only while the slot has a selection.
                        if (itemUsedNums[i] > 0)
                        {
                            itemMinusEnables[i].SetActive(true);
                            itemMinusDisable[i].SetActive(false);
                        }else
                        {
                            itemMinusEnables[i].SetActive(false);
                            itemMinusDisable[i].SetActive(true);
                        }


                    }
                }
            }
        }
    }

    public void OnPlugUsedExpItem(int index)
    {
        Tab_GameConfig temConfig = TableManager.GetGameConfigByID(77);

        if (temConfig != null)
        {
            int itemId = int.Parse(temConfig.GetParambyIndex(index));

            if (itemId > 0)
            {
                // The count is incremented first and then clamped to the owned count, so a press
                // at 2 of 2 stays at 2 and owning none keeps 0.
                itemUsedNums[index] ++;

                int aHaveNum = PlayerItem.Inst.GetMaterialNumByID(itemId);

                if (itemUsedNums[index] > aHaveNum)
                    itemUsedNums[index] = aHaveNum;

                RefeshUI(curHeroDbSaveId);
            }
        }
    }

    public void OnMinusUsedExpItem(int index)
    {

        // The count is decremented and then floored at 0, so it never goes negative.
        itemUsedNums[index] --;

        if (itemUsedNums[index] < 0)
            itemUsedNums[index] = 0;


        RefeshUI(curHeroDbSaveId);
        
    }




    void OnCloseUI()
    {
        // CloseUI runs from onFinished, so the panel closes only after the disappear animation
        // ends.
        ActiveAnimation aa = ActiveAnimation.Play(panelAnimation, "Disappear", AnimationOrTween.Direction.Forward);
        aa.onFinished = CloseUI;
    }

    void CloseUI(ActiveAnimation aa)
    {

        UIManager.Active.CloseUI(UIInfo.Hero_Add_Exp_Panel, true);


    }
    /// <summary>
    /// Closes this panel and two hero panels before activating another UI by id.
    /// </summary>
    void GoToGacha()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.Hero_Add_Exp_Panel, true);
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_HeroPanel, true);
        GlobalFunction.GetUIManager().CloseUI(UIInfo.Inside_HeroGeneral_Person, true);
        GlobalFunction.GetUIManager().SetUIActive(48, false, true);
    }


    void OnChangeHero()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_SelectionHeroOrArmy, false, true);
        UISelectionHeroOrArmy.Active.ShowHeroList();
    }

    public void SwitchHero(int heroDbSaveId)
    {
        // Picking the same hero does nothing; a different hero clears all selections before the
        // refresh.
        if (heroDbSaveId != curHeroDbSaveId)
        {
            curHeroDbSaveId = heroDbSaveId;
            ClearAll();
            RefeshUI(curHeroDbSaveId);
            
            CheckExpPotionInfoTutorial();
        }
    
    }

    void OnUseExpItem()
    {
        heroRecodeUnitId = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId).UnitId;

        // The full count array is sent, one entry per config slot, zeros included.
        NetworkHero.SendHeroUseExpItem(curHeroDbSaveId, itemUsedNums.ToArray());
        // Using items ends both potion tutorials, as EndExpPotionInfoTutorial also does.
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.ExpPotionInfo);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.ExpPotionGuide);
    }

    public void CheckExpPotionInfoTutorial()
    {
        // Starts only when the tutorial check passes and the player owns at least three heroes;
        // its next step calls EndExpPotionInfoTutorial.
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.ExpPotionInfo)
         && (LobbyNetworkManager.playerHero.heroLists.Count >= 3))
        {
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.ExpPotionInfo);
            GlobalFunction.GetUIManager().SetUIActive(1722, -1, UIInfo.EXPLORE_UI, false, true);
            FeatureTutorial.NextStep += EndExpPotionInfoTutorial;
        }
    }
    void EndExpPotionInfoTutorial()
    {
        // Closes the tutorial UI that CheckExpPotionInfoTutorial opened.
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.ExpPotionInfo);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.ExpPotionGuide);
    }
}
