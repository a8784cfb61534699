/*
 * Drives the hero attribute-limit panel, where the player raises one of four percentage bonuses on
 * a hero (attack, max HP, army AP, army STA) by paying gold and, optionally, a limit stone.
 * RefeshUI reads the hero's current bonuses against per-attribute caps from config.
 * RefeshPreviewOrDetail then either keeps a non-maxed attribute selected and shows its cost/chance
 * preview, or shows a detail view when every attribute is maxed. OnClickEvolve sends the upgrade
 * request and locks the panel until HandleEvolveResult shows the outcome and FinishedShowReuslt
 * refreshes and unlocks it. The lists of labels, buttons and flags are parallel and indexed by
 * that same attribute index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;
using static DataTables;

public class UIHeroLimitAttribute : UIControl
{
    /// <summary>
    /// Set in Awake to the most recently awoken instance, so other code can reach the open panel.
    /// </summary>
    public static UIHeroLimitAttribute Active;

    public UILabel Lab_GoldNum;

    public UISprite Spr_LimitItemIcon;
    public UILabel Lab_LimitItemNum;

    public UISprite Spr_HeroIcon;
    public UILabel Lab_HeroName;

    public GameObject Preview_Content;
    public GameObject Detail_Content;
    public GameObject Detail_Btn;
    public GameObject Detail_NormalTitle;
    public GameObject Detail_MaxTitle;
    public UILabel HeroGoldCostLab;
    public UILabel HeroItemCostLab;
    public UISprite HeroItemCostIcon;
    public List<UILabel> Detail_AttrList = new List<UILabel>();
    public List<GameObject> AnchorList;

    public GameObject LimitItemCheckBox;
    public GameObject LimitItemBuy;

    public UILabel Lab_AttrUpNum;
    public UILabel Lab_AttrUpSuccessRate;
    public UILabel Lab_EvolveGoldCostNum;

    public GameObject Preview_Titel;
    public GameObject Preview_Succes;
    public GameObject Preview_Falied;
    public GameObject Preview_Effect1;
    public GameObject Preview_Effect2;
    public GameObject Preview_DisableAllBox;

    /// <summary>
    /// Stays -1 until InitUIData or SwitchHero supplies the hero being edited.
    /// </summary>
    int curHeroDbSaveId = -1;

    /// <summary>
    /// Index of the attribute shown in the preview; -1 means none is selected, which
    /// RefeshPreviewOrDetail treats as "all maxed" and answers with the detail view.
    /// </summary>
    public int curSelectIndex = -1;
    /// <summary>
    /// Parallel to attrLimitLabNum, attrLimitLabMax, attrLimitBtn and attrLimitMax; true once the
    /// hero's bonus for that index has reached its configured cap.
    /// </summary>
    public List<bool> attrLimitIsMax = new List<bool>();
    public List<UILabel> attrLimitLabNum = new List<UILabel>();
    public List<UILabel> attrLimitLabMax = new List<UILabel>();
    public List<GameObject> attrLimitBtn = new List<GameObject>();
    public List<GameObject> attrLimitMax = new List<GameObject>();

    /// <summary>
    /// Set when an evolve request is sent and cleared by ClearAll or FinishedShowReuslt; while
    /// true, OnClickEvolve ignores clicks.
    /// </summary>
    bool isInWaitingShowResult = false;

    public GameObject UpgradeUnlockBtn;
    public GameObject UpgradeLockBtn;
    public UIGrid ButtonGrid;
    public GameObject FacebookButton;
    /// <summary>
    /// 教學用Object
    /// </summary>
    public GameObject tutorial1;
    public GameObject tutorial2;
    public GameObject tutorial3;

    private void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// Tutorial objects are hidden first so a previous run leaves none on screen; ClearAll must run
    /// before RefeshUI because the selection logic only picks a fresh attribute when curSelectIndex
    /// is -1.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        RecoveryTutorial();
        
        HideFacebookButton();
        this.curHeroDbSaveId = dbIndex;

        ClearAll();

        RefeshUI(curHeroDbSaveId);

        CheckTutorial();
    }

    /// <summary>
    /// Resets per-hero interaction state: the stone checkbox is unticked, any pending result lock
    /// is dropped and the selection goes back to -1.
    /// </summary>
    public void ClearAll()
    {
        LimitItemCheckBox.GetComponent<UICheckbox>().isChecked = false;
        isInWaitingShowResult = false;
        this.Preview_DisableAllBox.SetActive(false);
        this.curSelectIndex = -1;
    }

    public void RefeshUI()
    {
        RefeshUI(curHeroDbSaveId);
    }

    /// <summary>
    /// Order matters: RefeshLimitAttr fills attrLimitIsMax and then chooses the preview or detail
    /// view, which needs those flags to be current.
    /// </summary>
    public void RefeshUI(int heroDbSaveId)
    {
        this.curHeroDbSaveId = heroDbSaveId;

        RefeshLimitAttr();
        RefeshBaseInfo();
        RefreshUpgradeBtn();
    }

    /// <summary>
    /// Used when gold or items change, so only counts and the cost preview are redrawn and the
    /// selected attribute stays as it is.
    /// </summary>
    public void RefeshUIWhenResOrItemChange()
    {
        RefeshBaseInfo();
        RefeshPreviewUI();
    }

    public void OpenEffect()
    {
        Preview_Effect1.SetActive(true);
        Preview_Effect2.SetActive(true);
    }

    public void CloseEffect()
    {
        Preview_Effect1.SetActive(false);
        Preview_Effect2.SetActive(false);
    }

    /// <summary>
    /// The outcome banner stays up for 1.5 seconds before FinishedShowReuslt restores the title,
    /// refreshes values and unlocks the panel; Invoke finds the method by this exact string.
    /// </summary>
    public void HandleEvolveResult(bool result)
    {
        if (result)
        {
            SoundManager.Active.PlaySoundEffect("UI_Reward_pop_2");
            Preview_Succes.SetActive(true);
            Preview_Falied.SetActive(false);
        }
        else
        {
            Preview_Succes.SetActive(false);
            Preview_Falied.SetActive(true);
        }
        Invoke("FinishedShowReuslt", 1.5f);
    }

    public void FinishedShowReuslt()
    {
        Preview_Succes.SetActive(false);
        Preview_Falied.SetActive(false);
        Preview_Titel.SetActive(true);

        RefeshUI();
        isInWaitingShowResult = false;
        this.Preview_DisableAllBox.SetActive(false);
    }

    /// <summary>
    /// Does nothing unless both the limit stone item row and the hero are found.
    /// </summary>
    public void RefeshBaseInfo()
    {
        Tab_Item itemInfo = TableManager.GetItemByID(Global.LimitStoneItemId);
        NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId);

        if (itemInfo != null && hero != null)
        {
            Lab_GoldNum.text = "" + LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);

            GlobalFunction.ChangeSpriteAtlas(Spr_LimitItemIcon, itemInfo.HaveIcon);
            Lab_LimitItemNum.text = "" + PlayerItem.Inst.GetMaterialNumByID(itemInfo.ID);

            GlobalFunction.ChangeSpriteAtlas(Spr_HeroIcon, hero.PortraitId);
            Lab_HeroName.text = hero.GetHeroName();
        }
    }


    /// <summary>
    /// The upgrade button is unlocked once the hero's level reaches AttributeUnlockLV; otherwise
    /// the lock label's localized text is formatted with that level, e.g. a format with {0} and a
    /// level of 30 shows 30.
    /// </summary>
    public void RefreshUpgradeBtn()
    {
        Tab_DBHeroSave heroDB = TableManager.GetDBHeroSaveByID(curHeroDbSaveId);

        if (LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId).GetHeroLevel() >= heroDB.AttributeUnlockLV)
        {
            UpgradeLockBtn.SetActive(false);
            UpgradeUnlockBtn.SetActive(true);
        }
        else
        {
            UpgradeLockBtn.SetActive(true);
            UpgradeUnlockBtn.SetActive(false);
            UILabel lockLab = (UILabel)UpgradeLockBtn.transform.FindChild("Label").GetComponent<UILabel>();
            lockLab.text = string.Format(LabelString.GetString(lockLab), heroDB.AttributeUnlockLV);
        }
    }

    /// <summary>
    /// Closes this panel and, if the hero panel still exists, turns its model cameras back on.
    /// </summary>
    public void OnClose()
    {
        UIManager.Active.CloseUI(UIInfo.Hero_Limit_Attr_Panel, true);

        if (UIHeroPanel.Active != null)
        {
            UIHeroPanel.Active.EnableModeCameras(true);
        }
    }

    public void GotoGoldShop()
    {
        GlobalFunction.GetUIManager().SetUIActive(100, 1, UIInfo.UI_TYPE_SECOND, false,true);
    }

    public void GotoLimitItemShop()
    {
        GlobalFunction.GetUIManager().SetUIActive(48, false,true);
    }

    /// <summary>
    /// param is the attribute index as text, e.g. "2"; int.Parse throws on non-numeric input and
    /// out-of-range indices are ignored.
    /// </summary>
    public void OnSelectAttr(string param)
    {
        int index = int.Parse(param);
        int origIndex = curSelectIndex;

        if (index >= 0 && index < AnchorList.Count)
        {
            curSelectIndex = index;
            // Unity keeps world position when transform.parent is assigned, so the preview is
            // first placed at (54, 50, 0) relative to the anchor's parent and then moved under the
            // anchor without shifting on screen.
            this.Preview_Content.transform.parent = AnchorList[curSelectIndex].transform.parent;
            this.Preview_Content.transform.localScale = Vector3.one;
            this.Preview_Content.transform.localPosition = new Vector3(54, 50, 0);
            this.Preview_Content.transform.parent = AnchorList[curSelectIndex].transform;

            RefeshPreviewUI();
            // The appear animation is skipped only when a result is pending and the same attribute
            // is reselected, so it does not replay while the panel is locked.
            if (!isInWaitingShowResult || origIndex != curSelectIndex)
            {
                ActiveAnimation.Play(AnchorList[curSelectIndex].animation, "Panel_Appear", AnimationOrTween.Direction.Forward);
            }
        }
    }

    /// <summary>
    /// Reads each cap from the parameters of game config row 76, one per attribute index; caps of
    /// zero or less, or indices past attrLimitIsMax, are skipped and keep their previous state.
    /// </summary>
    void RefeshLimitAttr()
    {
        Tab_GameConfig powerCfg = TableManager.GetGameConfigByID(76);
        NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId);

        if (hero != null && powerCfg != null)
        {
            for (int i = 0; i < powerCfg.GetParamCount(); i++)
            {
                int limitValue = int.Parse(powerCfg.GetParambyIndex(i));

                if(limitValue > 0 && i < attrLimitIsMax.Count)
                {
                    int heroValue = GetHeroAttrValueByIndex(i, hero);

                    // An attribute counts as maxed once the hero's bonus equals or passes its cap,
                    // e.g. bonus 15 with cap 15 hides the upgrade button and shows the max marker.
                    if (heroValue < limitValue)
                    {
                        attrLimitIsMax[i] = false;
                        attrLimitBtn[i].SetActive(true);
                        attrLimitMax[i].SetActive(false);
                    }
                    else
                    {
                        attrLimitIsMax[i] = true;
                        attrLimitBtn[i].SetActive(false);
                        attrLimitMax[i].SetActive(true);
                    }

                    attrLimitLabNum[i].text = " + " + heroValue + "%";
                    attrLimitLabMax[i].text = " ( Max " + limitValue + "% )";
                }
            }
        }
        RefeshPreviewOrDetail();
    }

    /// <summary>
    /// Splits a hero's final stat into a base part and the bonus added by its percentage fix; type
    /// 0 returns the base, any other type returns the bonus. An index outside 0 to 3 or a null hero
    /// leaves both the stat and the fix at 0.
    /// </summary>
    public static int GetHeroBaseValueByIndex(int index, int type, NwHero hero) //0: 基本值 1: 加成值
    {
        int baseValue = 0;
        float FinalFixed = 0;
        int percentFix = GetHeroAttrValueByIndex(index, hero);

        if (hero != null)
        {
            switch (index)
            {
                case 0:
                    FinalFixed = hero.GetHeroAttribute(Global.HeroAttribute.Battle_Attack);
                    percentFix = hero.FinalPowerFix;
                    break;
                case 1:
                    FinalFixed = hero.GetHeroAttribute(Global.HeroAttribute.Battle_MaxHp);
                    percentFix = hero.FinalMaxHpFix;
                    break;
                case 2:
                    FinalFixed = hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_AP);
                    percentFix = hero.FinalArmyApFix;
                    break;
                case 3:
                    FinalFixed = hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_STA);
                    percentFix = hero.FinalArmyStaFix;
                    break;
            }
        }

        // Removes the percentage fix from the final stat; e.g. stat 130 with fix 15 gives orig =
        // 130 / 115 * 100 ≈ 113.04, trunced 113 and roundup (int)(17 + 0.5) = 17, so base 113 and
        // bonus 17.
        float orig = FinalFixed / (100 + percentFix) * 100f;
        int trunced = (int)orig;
        int roundup = (int)(FinalFixed - trunced + 0.5f);

        if(type == 0)
        {
            baseValue = trunced;
            // With no fix, orig equals the stat, so the base is that stat rounded to nearest and
            // the bonus is 0.
            if (percentFix == 0)
            {
				baseValue = (int)(orig + 0.5f);
            }
        }
        else
        {
            baseValue = roundup;
            if (percentFix == 0)
            {
                baseValue = 0;
            }
        }

        return baseValue;
    }

    /// <summary>
    /// Returns the hero's percentage bonus for an attribute index; a null hero or an index outside
    /// 0 to 3, such as -1, yields 0.
    /// </summary>
    public static int GetHeroAttrValueByIndex(int index, NwHero hero)
    {
        int value = 0;

        if (hero != null)
        {
            switch (index)
            {
                case 0:
                    value = hero.FinalPowerFix;
                    break;
                case 1:
                    value = hero.FinalMaxHpFix;
                    break;
                case 2:
                    value = hero.FinalArmyApFix;
                    break;
                case 3:
                    value = hero.FinalArmyStaFix;
                    break;
            }
        }

        return value;
    }

    /// <summary>
    /// Also the onFinished callback of the detail-closing animation, whose argument is not used;
    /// with no selection it does nothing.
    /// </summary>
    public void ShowPreviewUI(ActiveAnimation ani) //播放动画的callback
    {
        if (curSelectIndex != -1)
        {
            for(int i=0; i< attrLimitBtn.Count; i++)
            {
                if (attrLimitIsMax[i])
                {
                    attrLimitBtn[i].SetActive(false);
                    attrLimitMax[i].SetActive(true);
                }
                else
                {
                    attrLimitBtn[i].SetActive(true);
                    attrLimitMax[i].SetActive(false);
                }
            }

            Detail_Btn.SetActive(true);
            Preview_Content.SetActive(true);
            Detail_Content.SetActive(false);
            
            OnSelectAttr("" + curSelectIndex);

            // Clearing and then setting the checkbox makes the final assignment an actual state
            // change, even when the box was already checked.
            attrLimitBtn[curSelectIndex].GetComponent<UICheckbox>().isChecked = false;
            attrLimitBtn[curSelectIndex].GetComponent<UICheckbox>().isChecked = true;
        }
    }

    /// <summary>
    /// With no selection every attribute is maxed, so the max title is shown; otherwise the
    /// selected checkbox is cleared and all per-attribute buttons and markers are hidden behind the
    /// detail view.
    /// </summary>
    public void ShowDetailUI()
    {
        Preview_Titel.SetActive(true);
        Preview_Succes.SetActive(false);
        Preview_Falied.SetActive(false);

        if (curSelectIndex == -1)
        {
            Detail_Btn.SetActive(false);
            Detail_NormalTitle.SetActive(false);
            Detail_MaxTitle.SetActive(true);
        }
        else
        {
            attrLimitBtn[curSelectIndex].GetComponent<UICheckbox>().isChecked = false;
            for (int i = 0; i < attrLimitBtn.Count; i++)
            {
                attrLimitBtn[i].SetActive(false);
                attrLimitMax[i].SetActive(false);
            }

            Detail_Btn.SetActive(false);
            Detail_NormalTitle.SetActive(true);
            Detail_MaxTitle.SetActive(false);
        }

        Preview_Content.SetActive(false);
        Detail_Content.SetActive(true);

        RefeshDetailUI();
        ActiveAnimation.Play(Detail_Content.animation, "Detail_Appear", AnimationOrTween.Direction.Forward);
    }

    /// <summary>
    /// After the detail panel's disappear animation ends, ShowPreviewUI restores the preview for
    /// the current selection.
    /// </summary>
    public void CloseDetailUI()
    {
        ActiveAnimation.Play(Detail_Content.animation, "Detail_Disappear", AnimationOrTween.Direction.Forward).onFinished = ShowPreviewUI;
    }

    /// <summary>
    /// The checkbox is offered only while the player has at least one limit stone; otherwise a buy
    /// button takes its place.
    /// </summary>
    public void RefeshPreviewUI()
    {
        int hasItem = PlayerItem.Inst.GetMaterialNumByID(Global.LimitStoneItemId);
        if (hasItem > 0) 
        {
            LimitItemCheckBox.SetActive(true);
            LimitItemBuy.SetActive(false);
        }
        else
        {
            LimitItemCheckBox.SetActive(false);
            LimitItemBuy.SetActive(true);
        }

        NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId);

        // Reading the flag also unticks the checkbox if the player has run out of stones.
        bool isUseLimitItem = GetUseLimitItemFlag();

        int curValue = GetHeroAttrValueByIndex(curSelectIndex, hero);
        int nextValue = curValue;

        // The displayed gain is capped at the configured limit for the selected attribute.
        int upgradMax = Global.GetGameConfigInt(Global.GameConfigType.HeroAttrLimit, curSelectIndex);

        // Example: current 5, stone effect 3, cap 7 gives next 8, capped to 7, so the label shows
        // 2%; without the stone next is 6 and shows 1%.
        if (isUseLimitItem)
        {
            Tab_Item limitItem = TableManager.GetItemByID(Global.LimitStoneItemId);
            
            if (limitItem != null)
            {
                nextValue = curValue + limitItem.GetUseEffectProbyIndex(0);
            }

            Lab_AttrUpNum.color = GameConst.Color_Green_Positive;
            Lab_AttrUpSuccessRate.color = GameConst.Color_Green_Positive;
        }
        else
        {
            nextValue = curValue + 1;

            Lab_AttrUpNum.color = GameConst.Color_Gloden_Positive;
            Lab_AttrUpSuccessRate.color = GameConst.Color_Gloden_Positive;
        }

        if (nextValue > upgradMax)
        {
            nextValue = upgradMax;
        }

        Tab_HeroLimitPowerCost limitInfo = TableManager.GetHeroLimitPowerCostByID(nextValue);
        // Cost and chance are read from the row the evolve checks, current + 1.
        Tab_HeroLimitPowerCost lastLimitInfo = TableManager.GetHeroLimitPowerCostByID(curValue + 1);

        int upgradeValue = nextValue - curValue;
        int goldCost = lastLimitInfo.GetCostCionbyIndex(curSelectIndex);
        // Table chance is a fraction, e.g. 0.5 becomes 50; using the stone shows 100, while
        // without it the shown value is scaled by 0.9 and truncated, so 50 shows 45.
        int successRate = (int)(lastLimitInfo.GetProbyIndex(curSelectIndex) * 100f);

        if (isUseLimitItem)
        {
            successRate = 100;
        }
        else
        {
            successRate = (int)(successRate * 0.9f);
        }

        Lab_AttrUpNum.text = "" + upgradeValue + "%";
        Lab_AttrUpSuccessRate.text = "" + successRate + "%";
        Lab_EvolveGoldCostNum.text = "" + goldCost;
        // The cost turns red when the player's gold is below it.
        if (LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD) >= goldCost)
        {
            Lab_EvolveGoldCostNum.color = GameConst.Color_Gloden_Positive;
        }
        else
        {
            Lab_EvolveGoldCostNum.color = GameConst.Color_Red_Negative;
        }
    }

    /// <summary>
    /// Each detail label gets the attribute's base and bonus parts through localized string 21072;
    /// the cost labels and icon are filled only when the hero and stone item are found.
    /// </summary>
    public  void RefeshDetailUI()
    {
        NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId);

        for(int i = 0; i < Detail_AttrList.Count; i ++)
        {
            Detail_AttrList[i].text = string.Format(Global.GetString(21072), GetHeroBaseValueByIndex(i, 0, hero), GetHeroBaseValueByIndex(i, 1, hero));
        }

        Tab_Item itemInfo = TableManager.GetItemByID(Global.LimitStoneItemId);

        if (itemInfo != null && hero != null)
        {
            GlobalFunction.ChangeSpriteAtlas(HeroItemCostIcon, itemInfo.HaveIcon);
            HeroGoldCostLab.text = "" + hero.LimitGoldCost;
            HeroItemCostLab.text = "" + hero.LimitItemCost;
        }
    }

    /// <summary>
    /// Keeps the current selection unless that attribute is now maxed, in which case, or when
    /// nothing was selected, it picks the lowest non-maxed index; if none remains the detail view
    /// is shown, otherwise the preview.
    /// </summary>
    public void RefeshPreviewOrDetail()
    {
        if (curSelectIndex == -1)
        {
            for (int i = 0; i < attrLimitIsMax.Count; i++)
            {
                if (!attrLimitIsMax[i])
                {
                    curSelectIndex = i;
                    break;
                }
            }
        }
		else
		{
			if (attrLimitIsMax[curSelectIndex])
			{
				curSelectIndex = -1;
				for (int i = 0; i < attrLimitIsMax.Count; i++)
				{
					if (!attrLimitIsMax[i])
					{
						curSelectIndex = i;
						break;
					}
				}
			}
		}

        if (curSelectIndex == -1)
        {
            ShowDetailUI();
        }
        else
        {
            ShowPreviewUI(null);
        }
    }

    /// <summary>
    /// Maps the panel's attribute index to the enum sent in the upgrade request; other indices give
    /// NONE.
    /// </summary>
    public Global.HeroAttribute GetHeroAttrEnumByIndex(int index)
    {
        Global.HeroAttribute attrType = Global.HeroAttribute.NONE;

        switch (index)
        {
            case 0:
                attrType = Global.HeroAttribute.Battle_Attack;
                break;
            case 1:
                attrType = Global.HeroAttribute.Battle_MaxHp;
                break;
            case 2:
                attrType = Global.HeroAttribute.ArmyFix_AP;
                break;
            case 3:
                attrType = Global.HeroAttribute.ArmyFix_STA;
                break;
        }

        return attrType;
    }

    /// <summary>
    /// Nothing is sent while a previous result is pending or no attribute is selected.
    /// </summary>
    public void OnClickEvolve()
    {
        if(isInWaitingShowResult)
        {
            return;
        }
        if (curSelectIndex >= 0)
        {
            NwHero hero = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(curHeroDbSaveId);

            // The cost row here is looked up at current + 1, as RefeshPreviewUI shows it.
            int curValue = GetHeroAttrValueByIndex(curSelectIndex, hero) + 1;
            Tab_HeroLimitPowerCost limitInfo = TableManager.GetHeroLimitPowerCostByID(curValue);
            int goldCost = limitInfo.GetCostCionbyIndex(curSelectIndex);
            int myGold = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);

            bool isUseLimitItem = GetUseLimitItemFlag();

            int needGold = goldCost - myGold;
            int maxGold = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.GOLD);
            // extraGold < needGold reduces to goldCost > maxGold: the cost exceeds the gold cap
            // for the lord's level, so no exchange could cover it and only an alert is shown.
            int extraGold = maxGold - myGold;

            if (extraGold < needGold)
            {
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(25112), GameConst.Color_Red_Negative);
                return;
            }
            else
            {
                // Example: cost 5000, gold 2000, cap 10000 gives needGold 3000, so the exchange
                // dialog opens for 3000; with gold 6000 needGold is negative and the request goes
                // out.
                if (needGold > 0)
                {
                    UIGlobalManager.Active.ShowExchangeWarningDialog(1, needGold, "", "", null);
                }
                else
                {
                    // The stone ID is sent only when the stone is used, otherwise 0; the panel is
                    // then locked until HandleEvolveResult and FinishedShowReuslt run.
                    NetworkHero.SendHeroChangeAttrLimit(curHeroDbSaveId, GetHeroAttrEnumByIndex(curSelectIndex), isUseLimitItem ? Global.LimitStoneItemId : 0);
                    isInWaitingShowResult = true;
                    Preview_Titel.SetActive(false);
                    Preview_DisableAllBox.SetActive(true);
                }
            }
        }
    }

    void OnSelectHero()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_SelectionHeroOrArmy, false,true);
        UISelectionHeroOrArmy.Active.ShowHeroList();
    }

    /// <summary>
    /// Reselecting the hero already shown does nothing; otherwise state is reset before the
    /// refresh, in the same order as InitUIData.
    /// </summary>
    public void SwitchHero(int heroDbSaveId)
    {
        if (heroDbSaveId != curHeroDbSaveId)
        {
            curHeroDbSaveId = heroDbSaveId;

            ClearAll();
            RefeshUI(curHeroDbSaveId);

            CheckTutorial();
        }
    }

    /// <summary>
    /// The checkbox alone is not trusted: if it is ticked while the player holds no stones, it is
    /// unticked and false is returned.
    /// </summary>
    public bool GetUseLimitItemFlag()
    {
        bool isUseLimitItem = LimitItemCheckBox.GetComponent<UICheckbox>().isChecked;

        if (isUseLimitItem && PlayerItem.Inst.GetMaterialNumByID(Global.LimitStoneItemId) <= 0)
        {
            LimitItemCheckBox.GetComponent<UICheckbox>().isChecked = false;
            isUseLimitItem = false;
        }

        return isUseLimitItem;
    }

    /// <summary>
    /// When the stone is in use the highlight effects play for one second before CloseEffect hides
    /// them; the preview is refreshed either way.
    /// </summary>
    public void OnClickUseItem()
    {
        if (GetUseLimitItemFlag())
        {
            OpenEffect();
            //播放特效 1秒 之后关闭
            Invoke("CloseEffect", 1f);
        }

        RefeshPreviewUI();
    }
    void OpenShareUI()
    {

    }

    /// <summary>
    /// Once the share button's visibility is set, the grid is told to lay out its buttons again so
    /// the rest close up.
    /// </summary>
    private void HideFacebookButton()
    {
        UiShare.HideFacebookButton(FacebookButton);
        if (ButtonGrid)
        {
            ButtonGrid.repositionNow = true;
        }
    }

    private void DoNextStep()
    {
        FeatureTutorial.DoNextStep();
    }

    private void RecoveryTutorial()
    {
        tutorial1.SetActive(false);
        tutorial2.SetActive(false);
        tutorial3.SetActive(false);
    }
    /// <summary>
    /// The tutorial starts only when it is pending and the hero from the hero panel has reached
    /// SkillUnlockLV; each step then registers the next step's handler on FeatureTutorial.NextStep.
    /// </summary>
    private void CheckTutorial()
    {
		if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.HeroAttributeUpgrade))
		{
			NwHero item = UIHeroPanel.Active.GetCurHero();
			Tab_DBHeroSave _DbHeroSave = TableManager.GetDBHeroSaveByID(item.HeroDbSaveId);

			if (item.GetHeroLevel() >= _DbHeroSave.SkillUnlockLV)
			{
				FeatureTutorial.StartTutorial(FeatureTutorial.Type.HeroAttributeUpgrade);
				tutorial1.SetActive(true);
				FeatureTutorial.NextStep += TutorialDialog2;
			}
		}
    }

    /// <summary>
    /// Second step: swaps the first tutorial object for the second and registers the third step for
    /// the next NextStep.
    /// </summary>
    private void TutorialDialog2()
    {
        tutorial1.SetActive(false);
        tutorial2.SetActive(true);
        FeatureTutorial.NextStep += TutorialDialog3;
    }

    private void TutorialDialog3()
    {
        tutorial2.SetActive(false);
        tutorial3.SetActive(true);
        FeatureTutorial.NextStep += EndTutorial;
    }

    /// <summary>
    /// Last step: hides the final tutorial object and marks the attribute-upgrade tutorial as
    /// finished.
    /// </summary>
    private void EndTutorial()
    {
        tutorial3.SetActive(false);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.HeroAttributeUpgrade);
    }
}
