/*
 * Drives a skill panel that shows and levels up either a troop's skills or a hero's skills, chosen
 * by the static isHeroSkill flag set before the panel opens. InitUIData builds the reinforce
 * lookup, picks a default skill and calls RefreshAll; after that every click handler changes the
 * selection state (m_selectAutoSkill, m_selectedSkill) and calls Refresh, which rebuilds the slot
 * list, the detail pane and the level-up button from tables and player data. Unit data comes from
 * UITrainControl.Active and hero data from UIHeroPanel.Active, so the matching panel must be alive
 * while this one is open. A level-up request stores lvupSkillIndex, and a later StartLvUpEffect
 * call plays the effect for that slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using VelbeRio.Table;

public class UIUnitSkillControl : UIControl
{
    public enum SkillParamExplainType
    {
        NONE = 0,
        HP = 1,
        ATTACK = 2,
        PERCENT = 3,
        ABS = 4,
    }

    /// <summary>
    /// Item ids of the current hero's skills, in display order; replaced on each hero refresh and
    /// indexed by m_selectedSkill in hero mode.
    /// </summary>
    List<int> heroSkillList = new List<int>();
    public UISprite skillIconDesc;
    public GameObject unitSkill;
    public GameObject heroSkill;
    public GameObject heroSkillRoot;
    public UILabel spNum;
    public UILabel spTime;
    public UILabel spCost;
    public UILabel showName;
    public GameObject unitProtrait;
    public UISprite unitIcon;
    public GameObject heroProtrait;
    public UISprite heroIcon;
    public GameObject disableCollider;
    public GameObject lvupEffectNormal;
    public GameObject preTroopBtn;
    public GameObject nxtTroopBtn;
    public GameObject levelNxt;
    public GameObject levelMax;
    public GameObject lvupNormal;
    public GameObject lvupLock;
    public GameObject lvupUpgradLock;
    public GameObject lvMax;
    public GameObject noTroop;
    public GameObject lordLevelLock;
    public GameObject skillPointRoot;
    public UILabel hcLabel;
    public UILabel expLabel;

    /// <summary>
    /// The two auto-skill slot objects, filled by RefreshUnitSkill; the effect code reads slots 0
    /// and 1 from here, so a unit refresh must run before it.
    /// </summary>
    List<GameObject> m_autoList = new List<GameObject>();
    public GameObject m_autoSkillList;
    public GameObject m_skillDesc;
    public UILabel m_skillDamageType;
    public GameObject m_commandObj;
    public GameObject m_currCommandSkill;

    /// <summary>
    /// Holds the single command-skill slot; effect code treats it as skill index 2.
    /// </summary>
    List<GameObject> m_commandList = new List<GameObject>();

    /// <summary>
    /// True when the selected index refers to the auto-skill list, false for the command list;
    /// ignored in hero mode.
    /// </summary>
    bool m_selectAutoSkill = true;
    /// <summary>
    /// Index into the auto, command or hero list picked by the mode flags; a negative value makes
    /// the refresh skip the detail pane.
    /// </summary>
    int m_selectedSkill;

    /// <summary>
    /// Slot index waiting for a level-up effect, or -1 when none; 0 and 1 are auto slots, 2 is the
    /// command slot, and hero mode uses the hero list index.
    /// </summary>
    int lvupSkillIndex = -1;

    /// <summary>
    /// Single live instance, read by other panels to reach this one.
    /// </summary>
    public static UIUnitSkillControl Active = null;
    public static bool CloseAll = false; //選擇角色頁面或者是戰術列表頁面要讓這一頁一起關掉

	//英雄技能
	public static bool isHeroSkill = false; // 是否是英雄技能
	public static int DefSkillIdx = 0;  // 英雄技能索引
    /// <summary>
    /// Keeps the first instance as Active and destroys any later copy, so only one of these panels
    /// exists at a time.
    /// </summary>
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
        else if ((Active != null)
            && (Active != this))
        {
            Destroy(this.gameObject);
            Debug.LogError("Error! Destroyed a second UIUnitSkillControl.");
        }
    }

    //切換其他UI時，將Active置為null則當Update呼叫到尚未Destory之本UI時不會引發找不到元件的異常
    public override void ReleaseMemory()
    {
        Active = null;
    }

    /// <summary>
    /// Handler for an auto-skill slot click; the string argument is parsed with int.Parse, so a
    /// non-numeric value throws FormatException. Running effects are cleared first so they do not
    /// linger over the new selection.
    /// </summary>
    void ChooseAutoSkill(string index)
    {
        RecoverEffectPlay();

        m_selectAutoSkill = true;
        m_selectedSkill = int.Parse(index);

        Refresh();
    }

    /// <summary>
    /// Same as ChooseAutoSkill but switches the selection to the command list.
    /// </summary>
    void ChooseCommandSkill(string index)
    {
        RecoverEffectPlay();

        m_selectAutoSkill = false;
        m_selectedSkill = int.Parse(index);

        Refresh();
    }

	//選擇英雄技能
	void ChooseHeroSkill(string _skillId)
	{
		int skillId = int.Parse(_skillId);
		// IndexOf yields -1 for an id not in the list, which makes the hero refresh skip the
		// detail pane.
		m_selectedSkill = heroSkillList.IndexOf(skillId);

		Refresh();
	}
    /// <summary>
    /// Equips the selected command skill on the current troop: clears its new flag, refreshes the
    /// train panel's marker and sends the equip request typed by the item's EquipEffectType.
    /// </summary>
    void EquipSkill()
    {
        VelbeRio.Table.Tab_UnitAttribute unitAttData = GetUnitAttributeData();

        List<int> autoItemList = new List<int>();
        List<int> commandItemList = new List<int>();
        GetSkillData(ref autoItemList, ref commandItemList);

        // The selected index is compared only against the command list; with no command skills
        // nothing is sent.
        if (m_selectedSkill < commandItemList.Count)//托管技能
        {
            VelbeRio.Table.Tab_Item it = TableManager.GetItemByID(commandItemList[m_selectedSkill]);
            PlayerSetting.SetSkillIsNew(it.SaveID, false);
            if(UITrainControl.Active)
            {
                UITrainControl.Active.RefreshSkillSprite();
            }
			NetworkItem.ArmyTroopEquipItem(unitAttData.DBSaveId, (ArmyTroopEquipType)it.EquipEffectType, commandItemList[m_selectedSkill]);
        }
        
    }

    /// <summary>
    /// Fills the two lists for the troop currently shown, using GetUnitAttributeData.
    /// </summary>
    void GetSkillData(ref List<int> autoItemList, ref List<int> commandItemList)
    {
        VelbeRio.Table.Tab_UnitAttribute unitAttr = GetUnitAttributeData();
        GetSkillDataByAttribute(ref autoItemList, ref commandItemList, unitAttr);
    }

    /// <summary>
    /// Appends the troop's owned skill ids to the given lists without clearing them, so callers
    /// pass new lists. A null attribute or a troop missing from ItemLogic.m_jobSkillMap leaves both
    /// lists as given.
    /// </summary>
    public static void GetSkillDataByAttribute(ref List<int> autoItemList, ref List<int> commandItemList, VelbeRio.Table.Tab_UnitAttribute attribute)
    {
        if (attribute != null)
        {
            //確認技能系統初始化成功
            if (!ItemLogic.m_jobSkillMap.ContainsKey(attribute.DBSaveId))
            {
                return;
            }

            List<SkillItem> allSkillItemList = ItemLogic.m_jobSkillMap[attribute.DBSaveId].m_skillList;
            int main = 0;
            int sub = 0;

            VelbeRio.Table.Tab_DBArmyTroopSave armyTroop = TableManager.GetDBArmyTroopSaveByID(attribute.DBSaveId);

            foreach (SkillItem item in allSkillItemList)
            {
                VelbeRio.Table.Tab_Item it = TableManager.GetItemByID(item.id);
                if (it != null)
                {
                    // Command skills are listed only while the troop's GetMySelfEffectModelId is
                    // above zero.
                    if (it.EquipEffectType == (int)ArmyTroopEquipType.ConmondSkill)
                    {
                        NwArmyTroop armyTroopNw = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(attribute.DBSaveId);
                        if (armyTroopNw.GetMySelfEffectModelId() > 0)
                        {
                            commandItemList.Add(item.id);
                        }
                    }
                    else
                    {
                        // Auto skills are matched to troop-table slot 0 or 1 by SaveID; if several
                        // items match one slot the last one wins.
                        if (it.EquipEffectType == (int)ArmyTroopEquipType.AutoSkill)
                        {
                            if (it.SaveID == armyTroop.GetAutoSkillItembyIndex(0))
                            {
                                main = it.ID;
                            }
                            else if (it.SaveID == armyTroop.GetAutoSkillItembyIndex(1))
                            {
                                sub = it.ID;
                            }
                        }
                    }
                }
            }

            // Main is added before sub, so the list follows slot order; with only a sub skill
            // owned, e.g. main 0 and sub 5, the list is [5] and that skill sits at index 0.
            if (main != 0)
            {
                autoItemList.Add(main);
            }
            if (sub != 0)
            {
                autoItemList.Add(sub);
            }
        }
    }

    /// <summary>
    /// Refresh runs before RecoverEffectPlay because the effect reset reads the slot lists that the
    /// unit refresh fills.
    /// </summary>
    public void RefreshAll()
    {
        Refresh();
        RecoverEffectPlay();
    }

    /// <summary>
    /// Rebuilds the whole panel for the current mode; the HC and soul gem labels are updated in
    /// both modes.
    /// </summary>
    public void Refresh()
    {
        unitSkill.SetActive(!isHeroSkill);
        heroSkill.SetActive(isHeroSkill);

        hcLabel.text = LobbyNetworkManager.playerInfo.GetHc().ToString();
        expLabel.text = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM).ToString();

        if (!isHeroSkill)
        {
            RefreshUnitSkill();
        }
        else
        {
            RefreshHeroSkill();
        }
    }

    /// <summary>
    /// Shows the unit or hero portrait frame and loads the given portrait sprite into it; a hero
    /// portrait is tinted red when the player does not own that hero.
    /// </summary>
    void InitPortrait(int portraitId)
    {
        if (!isHeroSkill)
        {
            unitProtrait.SetActive(true);
            heroProtrait.SetActive(false);
            GlobalFunction.ChangeSpriteAtlas(unitIcon, portraitId);
        }
        else
        {
            unitProtrait.SetActive(false);
            heroProtrait.SetActive(true);
            GlobalFunction.ChangeSpriteAtlas(heroIcon, portraitId);
            heroIcon.color = HaveCurHero() ? Color.white : Color.red;
        }
    }

    /// <summary>
    /// True when the player's hero list holds an entry with the same HeroDbSaveId as the hero
    /// panel's current hero.
    /// </summary>
    bool HaveCurHero()
    {
        return LobbyNetworkManager.playerHero.heroLists.Find((s) => { return s.HeroDbSaveId == UIHeroPanel.Active.GetCurHero().HeroDbSaveId; }) != null;
    }

    #region UnitSkill
    /// <summary>
    /// Both slot lists are rebuilt from the scene on each call, so any code reading them sees the
    /// current objects.
    /// </summary>
    void RefreshUnitSkill()
    {
        m_autoList.Clear();
        m_autoList.Add(m_autoSkillList.transform.Find("Auto_Skill_1").gameObject);
        m_autoList.Add(m_autoSkillList.transform.Find("Auto_Skill_2").gameObject);

        m_commandList.Clear();
        m_commandList.Add(m_commandObj);

        //技能背包
        List<int> autoItemList = new List<int>();
        List<int> commondItemList = new List<int>();
        GetSkillData(ref autoItemList, ref commondItemList);

        VelbeRio.Table.Tab_UnitAttribute unitAttData = GetUnitAttributeData();

        // The portrait comes from the actor prefab of the troop's attribute id.
        VelbeRio.Table.Tab_ActorPrefab actorPreFab = TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(unitAttData.Id));

        InitPortrait(actorPreFab.Portrait);
        showName.text = GlobalFunction.GetMySelfUnitName(unitAttData);

        VelbeRio.Table.Tab_DBArmyTroopSave arT = TableManager.GetDBArmyTroopSaveByID(unitAttData.DBSaveId);

        #region AutoSkill
        // An owned slot (i below the owned count) shows its item in white; any other slot shows
        // the troop table's item for that slot in red with an unlock-level text.
        for (int i = 0; i < m_autoList.Count; ++i)		//設定技能開放等級
        {
            m_autoList[i].SetActive(true);
            Transform unlockTf = m_autoList[i].transform.FindChild("Unlock");
            Transform lockLabelTf = unlockTf.FindChild("Label_Unlock");
            bool isNewSkill = false;
            unlockTf.gameObject.SetActive(true);
            VelbeRio.Table.Tab_Item item = null;

            if (i < autoItemList.Count)
            {
                if (lockLabelTf != null)
                {
                    lockLabelTf.gameObject.SetActive(false);
                }
                unlockTf.FindChild("Label_Name").gameObject.SetActive(true);
                item = TableManager.GetItemByID(autoItemList[i]);

                if (item != null)
                {
                    // The new flag is read and then cleared as soon as the slot is shown, and the
                    // train panel's marker is refreshed to match.
                    isNewSkill = PlayerSetting.GetSkillIsNew(item.SaveID);
                    PlayerSetting.SetSkillIsNew(item.SaveID, false);
                    if (UITrainControl.Active)
                    {
                        UITrainControl.Active.RefreshSkillSprite();
                    }
                }
                unlockTf.FindChild("Auto_Skill").GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                if (lockLabelTf != null)
                {
                    lockLabelTf.gameObject.SetActive(true);
                    // Every locked auto slot uses the second-slot unlock level in its text.
                    lockLabelTf.GetComponent<UILabel>().text = string.Format(LabelString.GetString(lockLabelTf.gameObject), Global.AUTO_SKILL_2_UNLOCK_LEVEL);
                    unlockTf.FindChild("Label_Name").gameObject.SetActive(false);
                }
                int itemId = arT.GetAutoSkillItembyIndex(i);
                item = TableManager.GetItemByID(itemId);
                unlockTf.FindChild("Auto_Skill").GetComponent<UISprite>().color = new Color(1, 0, 0, 1);
            }

            if (item != null)
            {
                GlobalFunction.ChangeSpriteAtlas(unlockTf.FindChild("Auto_Skill").GetComponent<UISprite>(), item.HaveIcon);
                unlockTf.FindChild("Label_Lv").GetComponent<UILabel>().text = GlobalFunction.GetSkillLv(item.ID).ToString();
                unlockTf.FindChild("Label_Name").GetComponent<UILabel>().text = Global.GetString(item.Name);
            }

            // The "Label New" marker is always hidden here.
            if (m_autoList[i].transform.FindChild("Label New") != null)
            {
                m_autoList[i].transform.FindChild("Label New").gameObject.SetActive(false);
            }
        }
        #endregion

        #region CommandSkill
        // Without train-unit data the method stops here, so the command slot, the detail pane and
        // the switch buttons keep their previous state.
        if (UITrainControl.Active == null || UITrainControl.Active.GetTrainUnitData() == null)
        {
            return;
        }
        int curCommondId = UITrainControl.Active.GetTrainUnitData().itemCommondId;
        // A value of zero or below means no command skill is equipped, so the equipped-skill
        // sprite shows the lock icon.
        if (curCommondId <= 0)
        {
            GlobalFunction.ChangeSpriteAtlas(m_currCommandSkill.GetComponent<UISprite>(), Global.SkillLockIconID);
        }

        m_commandObj.SetActive(true);
        for (int i = 0; i < m_commandList.Count; ++i)		//設定技能開放等級
        {
            Transform unlockTf = m_commandList[i].transform.FindChild("Unlock");
            bool isNewSkill = false;
            unlockTf.gameObject.SetActive(true);
            Transform lockLabelTf = unlockTf.FindChild("Label_Unlock");
            VelbeRio.Table.Tab_Item item = null;

            if (i < commondItemList.Count)
            {
                if (lockLabelTf != null)
                {
                    lockLabelTf.gameObject.SetActive(false);
                }
                unlockTf.FindChild("Label_Name").gameObject.SetActive(true);
                item = TableManager.GetItemByID(commondItemList[i]);
                isNewSkill = PlayerSetting.GetSkillIsNew(item.SaveID);
                // The equipped-skill sprite is set only for the owned command skill whose id
                // matches the train unit's equipped id.
                if (commondItemList[i] == curCommondId)
                {
                    GlobalFunction.ChangeSpriteAtlas(m_currCommandSkill.GetComponent<UISprite>(), item.HaveIcon);
                }
                unlockTf.FindChild("Command_Skill").GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                if (lockLabelTf != null)
                {
                    lockLabelTf.gameObject.SetActive(true);
                    lockLabelTf.GetComponent<UILabel>().text = string.Format(LabelString.GetString(lockLabelTf.gameObject), Global.AUTO_SKILL_2_UNLOCK_LEVEL);
                    unlockTf.FindChild("Label_Name").gameObject.SetActive(false);
                }
                // A locked command slot shows the troop table's command skill item.
                int itemId = arT.CommandSkillItem;
                item = TableManager.GetItemByID(itemId);
                unlockTf.FindChild("Command_Skill").GetComponent<UISprite>().color = new Color(1, 0, 0, 1);
            }

            if (item != null)
            {
                GlobalFunction.ChangeSpriteAtlas(unlockTf.FindChild("Command_Skill").GetComponent<UISprite>(), item.HaveIcon);
                unlockTf.FindChild("Label_Lv").GetComponent<UILabel>().text = GlobalFunction.GetSkillLv(item.ID).ToString();
                unlockTf.FindChild("Label_Name").GetComponent<UILabel>().text = Global.GetString(item.Name);
            }
        }
        #endregion

        // An index past the owned list shows the troop table's item with haveSkillItem false,
        // which makes the level-up area show the lock state. Example: one owned auto skill and
        // index 1 reads table slot 1.
        if (m_selectedSkill >= 0)
        {
            bool haveSkillItem = true;
            VelbeRio.Table.Tab_Item curSkill = null;
            if (m_selectAutoSkill)
            {
                if (m_selectedSkill < autoItemList.Count)
                {
                    int curSelectedItemId = autoItemList[m_selectedSkill];
                    curSkill = TableManager.GetItemByID(curSelectedItemId);
                }
                else
                {
                    haveSkillItem = false;
                    int curSelectedItemId = arT.GetAutoSkillItembyIndex(m_selectedSkill);
                    curSkill = TableManager.GetItemByID(curSelectedItemId);
                }
            }
            else
            {
                if (m_selectedSkill < commondItemList.Count)
                {
                    int curSelectedItemId = commondItemList[m_selectedSkill];
                    curSkill = TableManager.GetItemByID(curSelectedItemId);
                }
                else
                {
                    haveSkillItem = false;
                    int curSelectedItemId = arT.CommandSkillItem;
                    curSkill = TableManager.GetItemByID(curSelectedItemId);
                }
            }
            RefreshSkillDetail(haveSkillItem, curSkill);
        }

        RefreshSwithTroopBtn();
    }
    #endregion

    #region HeroSkill
    //英雄技能
	void RefreshHeroSkill()
	{
		UIHeroPanel.Active.Refresh();
		NwHero curHero = UIHeroPanel.Active.GetCurHero();
		InitPortrait(curHero.PortraitId);
		showName.text = curHero.GetHeroName();
        heroSkillList.Clear();
		heroSkillList = UIHeroPanel.Active.GetCurHero().GetHeroAllSkillItemList();

		GlobalFunction.AddCopyChild<int>(heroSkillRoot, heroSkillRoot.transform.GetChild(0).gameObject, heroSkillList,
			UpdateHeroSkillItem);

        // The list is indexed without a bounds check, so m_selectedSkill must be below the hero's
        // skill count.
        if (m_selectedSkill >= 0)
        {
            int curItemId = heroSkillList[m_selectedSkill];
            // A skill counts as owned when its id is a value in the hero's initialSkillMap.
            bool haveSkillItem = UIHeroPanel.Active.GetCurHero().initialSkillMap.ContainsValue(curItemId);
            Tab_Item curSkill = TableManager.GetItemByID(curItemId);
            RefreshSkillDetail(haveSkillItem, curSkill);
        }

		RefreshSwithTroopBtn();
	}


	/// <summary>
	/// Fills one cloned hero skill row: icon, name, level and a type label with a background that
	/// depends on the item's EquipEffectType; any other type leaves those parts as cloned.
	/// </summary>
	void UpdateHeroSkillItem(GameObject go, int skillItemId)
	{
		WelriBexStructure wu = go.GetComponent<WelriBexStructure>();
		GameObject cmd = wu.GetObj<GameObject>("cmdBg");
		GameObject normal = wu.GetObj<GameObject>("normalBg");
		GameObject unlock = wu.GetObj<GameObject>("unlock");
		UISprite iconSprite = wu.GetObj<UISprite>("icon");
		UILabel nameLabel = wu.GetObj<UILabel>("name");
		UILabel lv = wu.GetObj<UILabel>("lv");
		UILabel type = wu.GetObj<UILabel>("type");

		Tab_Item item = TableManager.GetItemByID(skillItemId);
		GlobalFunction.ChangeSpriteAtlas(iconSprite, item.HaveIcon);
		nameLabel.text = Global.GetString(item.Name);
		lv.text = GlobalFunction.GetSkillLv(skillItemId).ToString();
		ArmyTroopEquipType equipType = (ArmyTroopEquipType)item.EquipEffectType;
		switch (equipType)
		{
		case ArmyTroopEquipType.AutoSkill:
			cmd.SetActive(false);
			normal.SetActive(true);
			type.text = Global.GetString(362);
			break;
		case ArmyTroopEquipType.ConmondSkill:
			cmd.SetActive(true);
			normal.SetActive(false);
			type.text = Global.GetString(363);
			break;
		case ArmyTroopEquipType.PassiveSkill:
			cmd.SetActive(false);
			normal.SetActive(true);
			type.text = Global.GetString(364);
			break;
		}

		UIButtonMessage uiButtonMessage = unlock.GetComponent<UIButtonMessage>();
		// The row's button sends the skill item id, which ChooseHeroSkill parses back.
		uiButtonMessage.strParam = skillItemId.ToString();
	}

	#endregion 

    /// <summary>
    /// Fills the detail pane for one skill item; skill must not be null. Level text, level-up
    /// button, name, rank color, description and the cost and cooldown lines are all set here.
    /// </summary>
    void RefreshSkillDetail(bool haveSkill, Tab_Item skill)
    {
		GameObject detailPanel = m_skillDesc.transform.FindChild("Description Anim/Skill Desription/Enable").gameObject;

        GlobalFunction.ChangeSpriteAtlas(skillIconDesc, skill.HaveIcon);

        // At max level the next-level line is swapped for the max marker; otherwise it shows the
        // table level plus one, e.g. LV 3 shows 4.
        if (IsSkillLvMax(skill.ID))
        {
            levelNxt.SetActive(false);
            levelMax.SetActive(true);
        }
        else
        {
            levelMax.SetActive(false);
            levelNxt.SetActive(true);

            levelNxt.transform.FindChild("Level").GetComponent<UILabel>().text = string.Format(Global.GetString(20947), (skill.LV + 1).ToString());
        }

        RefreshLvupBtn(skill.ID, haveSkill);

		detailPanel.SetActive(true);
        detailPanel.transform.FindChild("Skill Name").GetComponent<UILabel>().text = Global.GetString(skill.Name);
        GlobalFunction.ChangeSkillNameColor(detailPanel.transform.FindChild("Skill Name").GetComponent<UILabel>(), skill.Rank);
        detailPanel.transform.FindChild("Skill Level Current").GetComponent<UILabel>().text = 
		    GlobalFunction.GetSkillLv(skill.ID).ToString();

		//技能敘述文字更改
		if(isHeroSkill)
		{
			detailPanel.transform.FindChild("Skill Desc/Skill Desc").GetComponent<UILabel>().text = 
				GlobalFunction.GetSkillDesc(skill.ID, UIHeroPanel.Active.GetCurHero().HeroDbSaveId, haveSkill, isHeroSkill);
		}
		else
		{
			detailPanel.transform.FindChild("Skill Desc/Skill Desc").GetComponent<UILabel>().text = 
				GlobalFunction.GetSkillDesc(skill.ID, GetUnitAttributeData().DBSaveId, haveSkill, isHeroSkill);
		}

		// Cost, cooldown and damage type come from the skill row referenced by the item's first
		// equip effect.
		VelbeRio.Table.Tab_Skill skillData = TableManager.GetSkillByID(skill.GetEquipEffectProbyIndex(0));
        m_skillDamageType.text = Global.GetString(skillData.SkillType);

        Transform skillMPTf = detailPanel.transform.FindChild("CommandOnly/Skill MP");
        Transform skillCDTf = detailPanel.transform.FindChild("AutoOnly/CD");

        skillMPTf.GetComponent<UILabel>().text = string.Format(Global.GetString(301), skillData.Cost);
        detailPanel.transform.FindChild("AutoOnly/CD").GetComponent<UILabel>().text = string.Format(Global.GetString(983), skillData.CDTime);

        // The alpha tweens are reset before being enabled or disabled so a new selection starts
        // from a clean state.
        skillMPTf.GetComponent<NGUITweenAlpha>().Reset();
        skillCDTf.GetComponent<NGUITweenAlpha>().Reset();

        // A hero skill shows the cost section when its cost is above zero and the cooldown section
        // when its cooldown is above zero, and pulses both only when both are set. A unit skill
        // shows one section by the auto or command selection and never pulses.
        if (isHeroSkill)
        {
			skillMPTf.GetComponent<NGUITweenAlpha>().enabled = skillData.Cost > 0 && skillData.CDTime > 0;
			skillCDTf.GetComponent<NGUITweenAlpha>().enabled = skillData.Cost > 0 && skillData.CDTime > 0;
            detailPanel.transform.FindChild("CommandOnly").gameObject.SetActive(skillData.Cost > 0);
            detailPanel.transform.FindChild("AutoOnly").gameObject.SetActive(skillData.CDTime > 0);
            skillMPTf.GetComponent<UILabel>().color = Color.white;
            skillCDTf.GetComponent<UILabel>().color = Color.white;
        }
        else
        {
			skillMPTf.GetComponent<NGUITweenAlpha>().enabled = false;
			skillCDTf.GetComponent<NGUITweenAlpha>().enabled = false;
            detailPanel.transform.FindChild("CommandOnly").gameObject.SetActive(!m_selectAutoSkill);
			detailPanel.transform.FindChild("AutoOnly").gameObject.SetActive(m_selectAutoSkill);
        }
        // The SP cost label is always formatted with 1.
        spCost.text = string.Format(LabelString.GetString(spCost), 1);
    }

    /// <summary>
    /// Shows the current SP count and, while it is below the maximum, the time left in parentheses;
    /// e.g. 3 of 5 shows the countdown, 5 of 5 hides it.
    /// </summary>
    public void RefreshSP(int curNum, int maxNum, int leftTime)
    {
        spNum.text = string.Format(LabelString.GetString(spNum), curNum);
        if (curNum < maxNum)
        {
            spTime.gameObject.SetActive(true);
            spTime.text = "(" + GlobalFunction.GetTimeStr(leftTime) + ")";
        }
        else
        {
            spTime.gameObject.SetActive(false);
        }

        // The grid is repositioned because the time label may have been shown or hidden; the SP
        // row's parent is then hidden.
        spTime.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        spNum.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Updates the resource labels and the cost labels of the normal level-up button without
    /// rebuilding the panel. In unit mode it returns early when the selected index is past the
    /// owned list.
    /// </summary>
    public void RefreshResOnly()
    {
        hcLabel.text = LobbyNetworkManager.playerInfo.GetHc().ToString();
        expLabel.text = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM).ToString();

        int curSkillItemId = 0;
        if (isHeroSkill)
		{
            curSkillItemId = heroSkillList[m_selectedSkill];
		}
		else
		{
			List<int> autoItemList = new List<int>();
			List<int> commandItemList = new List<int>();
			GetSkillData(ref autoItemList, ref commandItemList);
			if (m_selectAutoSkill)
			{
                if (m_selectedSkill >= autoItemList.Count)
                {
                    return;
                }
                curSkillItemId = autoItemList[m_selectedSkill];
			}
			else
			{
                if (m_selectedSkill >= commandItemList.Count)
                {
                    return;
                }
                curSkillItemId = commandItemList[m_selectedSkill];
			}
		}

        if (!IsSkillLvMax(curSkillItemId))
        {
            Tab_Item curSkillItem = TableManager.GetItemByID(curSkillItemId);
            int curReId = GetReinforceId(curSkillItemId);
            Tab_ReinforcedItem lvupReItem = TableManager.GetReinforcedItemByID(curReId);
            
            // The cost label and its not-enough twin get the same number; only the one matching
            // the player's stock is shown.
            bool enoughScroll = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)lvupReItem.UseResourceType) >= lvupReItem.UseResourceNumber;

            UILabel costLabel = lvupNormal.transform.FindChild("Label_Cost").GetComponent<UILabel>();
            UILabel costEnLabel = lvupNormal.transform.FindChild("Label_Cost_NotEnough").GetComponent<UILabel>();
            costLabel.text = lvupReItem.UseResourceNumber.ToString();
            costEnLabel.text = lvupReItem.UseResourceNumber.ToString();
            costLabel.gameObject.SetActive(enoughScroll);
            costEnLabel.gameObject.SetActive(!enoughScroll);
        }
    }

    /// <summary>
    /// Chooses which level-up state object to show, checked in order: no troop or hero owned, skill
    /// not owned, skill at max, level requirement not met, and finally the normal button with its
    /// cost.
    /// </summary>
    void RefreshLvupBtn(int skillItemId, bool haveSKill)
    {
        Tab_Item curSkillItem = TableManager.GetItemByID(skillItemId);
        // The attribute's save id is read in hero mode too, where it comes from the hero's unit.
        int unitAttrId = GetUnitAttributeData().DBSaveId;
        NwArmyTroop curTroop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(unitAttrId);

		bool haveTroop = false;
		if(isHeroSkill)
		{
			haveTroop = HaveCurHero();
		}
		else
		{
			// A troop counts as owned only when it exists and its m_enable is 1.
			haveTroop = (curTroop != null && curTroop.m_enable == 1);
		}
		if (!haveTroop)
        {
            SwitchLvupBtn(noTroop);
            skillPointRoot.SetActive(false);

			if(isHeroSkill)
			{
				noTroop.GetComponent<UILabel>().text = Global.GetString(330);
			}
			else
			{
				noTroop.GetComponent<UILabel>().text = Global.GetString(329);
			}
        }
        else if (!haveSKill)
        {
            if (!isHeroSkill)
            {
                SwitchLvupBtn(lvupLock);
                if (m_selectAutoSkill)
                {
                    lvupLock.transform.FindChild("Label_Unlock/Label_Unlock").GetComponent<UILabel>().text = string.Format(Global.GetString(21009), Global.AUTO_SKILL_2_UNLOCK_LEVEL);
                }
                else
                {
                    lvupLock.transform.FindChild("Label_Unlock/Label_Unlock").GetComponent<UILabel>().text = string.Format(Global.GetString(21010));
                }
                skillPointRoot.SetActive(false);
            }
            else
            {
                SwitchLvupBtn(noTroop);
                skillPointRoot.SetActive(false);
                noTroop.GetComponent<UILabel>().text = Global.GetString(309);//英雄技能開啟提示
            }
        }
        else if (IsSkillLvMax(skillItemId))
        {
            SwitchLvupBtn(lvMax);
            skillPointRoot.SetActive(false);
        }
        else
        {
            skillPointRoot.SetActive(true);

            int curReId = GetReinforceId(skillItemId);
            Tab_ReinforcedItem lvupReItem = TableManager.GetReinforcedItemByID(curReId);
            
            bool enoughScroll = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)lvupReItem.UseResourceType) >= lvupReItem.UseResourceNumber;
            //建築物牢房等級條件
            var bCond = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), (PlayerRes.RES_TYPE)lvupReItem.UseResourceType) >= lvupReItem.UseResourceNumber;
			bCond = true; //鎖定牢房等級開啟升級
            // Units must reach a global level before upgrading; heroes must reach the
            // SkillUnlockLV of their save table row.
            bool unlock_upgrad = true;
            if (!isHeroSkill)
            {
                Tab_UnitAttribute curUnitAttr = TableManager.GetUnitAttributeByID(curTroop.m_UnitAttributeid);
                unlock_upgrad = curUnitAttr.Level >= Global.UNIT_SKILL_UPGRAD_UNLOCK_LEVEL;
            }
            else
            {
                NwHero curHero = UIHeroPanel.Active.GetCurHero();
                Tab_DBHeroSave heroData = TableManager.GetDBHeroSaveByID(curHero.HeroDbSaveId);
                unlock_upgrad = curHero.GetHeroLevel() >= heroData.SkillUnlockLV;
            }
            if (!unlock_upgrad)
            {
                SwitchLvupBtn(lvupUpgradLock);
                UILabel costLabel = lvupUpgradLock.transform.FindChild("Label_Cost").GetComponent<UILabel>();
                costLabel.text = lvupReItem.UseResourceNumber.ToString();
                UILabel descLabel = lvupUpgradLock.transform.FindChild("Label_Desc").GetComponent<UILabel>();
                if (!isHeroSkill)
                {
                    descLabel.text = string.Format(LabelString.GetString(descLabel), Global.UNIT_SKILL_UPGRAD_UNLOCK_LEVEL);
                }
                else
                {
                    NwHero curHero = UIHeroPanel.Active.GetCurHero();
                    Tab_DBHeroSave heroData = TableManager.GetDBHeroSaveByID(curHero.HeroDbSaveId);
                    descLabel.text = string.Format(Global.GetString(27980), heroData.SkillUnlockLV);
                }
            }
            else if (!bCond)
            {
                SwitchLvupBtn(lvupLock);
                lvupLock.transform.FindChild("Label_Unlock/Label_Unlock").GetComponent<UILabel>().text = string.Format(Global.GetString(323), global::GlobalFunction.GetNeedBarrackLvForExp(lvupReItem.UseResourceNumber));
            }
            else
            {
                SwitchLvupBtn(lvupNormal);
                UILabel costLabel = lvupNormal.transform.FindChild("Label_Cost").GetComponent<UILabel>();
                UILabel costEnLabel = lvupNormal.transform.FindChild("Label_Cost_NotEnough").GetComponent<UILabel>();
                costLabel.text = lvupReItem.UseResourceNumber.ToString();
                costEnLabel.text = lvupReItem.UseResourceNumber.ToString();
                costLabel.gameObject.SetActive(enoughScroll);
                costEnLabel.gameObject.SetActive(!enoughScroll);
            }
        }
    }

    /// <summary>
    /// Shows exactly the given object among the six level-up state objects and hides the rest; any
    /// other object hides all six.
    /// </summary>
    void SwitchLvupBtn(GameObject go)
    {
        lvupNormal.SetActive(go == lvupNormal);
        lvupLock.SetActive(go == lvupLock);
        lvMax.SetActive(go == lvMax);
        noTroop.SetActive(go == noTroop);
        lordLevelLock.SetActive(go == lordLevelLock);
        lvupUpgradLock.SetActive(go == lvupUpgradLock);
    }

    /// <summary>
    /// Maps a skill item id to the id of its reinforce row, filled lazily from the reinforce table;
    /// shared by all instances and static callers.
    /// </summary>
    static Dictionary<int, int> itemReinforceDic = new Dictionary<int,int>();
    /// <summary>
    /// Returns the description of the skill of the given rank by walking PreviousSkill links down
    /// or NextSkill links up from the item's first equip skill until the rank matches, then strips
    /// leading newlines.
    /// </summary>
    string GetSkillDescByRank(int skillItemId, int rank)
    {
        string str = string.Empty;

        Tab_Item curItem = TableManager.GetItemByID(skillItemId);
        Tab_Skill curSkill = TableManager.GetSkillByID(curItem.GetEquipEffectProbyIndex(0));

        while (curSkill.SkillRank != rank)
        {
            if (curSkill.SkillRank > rank)
            {
                curSkill = TableManager.GetSkillByID(curSkill.PreviousSkill);
            }
            else
            {
                curSkill = TableManager.GetSkillByID(curSkill.NextSkill);
            }
        }

        if (curSkill != null)
        {
            str = Global.GetString(curSkill.Desc);
        }

        str = str.TrimStart('\n');
        return str;
    }

    /// <summary>
    /// The order matters: the lookup must exist before selecting, the selection must be set before
    /// the refresh reads it, and the tutorial check runs on the built panel.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        InitItemReinforceDic();
        SetDefaultSelected();
        RefreshAll();

        CheckTutorial();
    }

    /// <summary>
    /// The static flags are reset so the next opening defaults to unit mode with hero index 0.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();

        CloseAll = false;
		//英雄技能
		isHeroSkill = false;
		DefSkillIdx = 0;
    }

    /// <summary>
    /// Re-enables the camera of the panel that opened this one, then closes this UI.
    /// </summary>
    public void CloseUnitSkill()
    {
        if (!isHeroSkill && UITrainControl.Active)
        {
            UITrainControl.Active.EnableCamera(true);
        }
		else if(isHeroSkill && UIHeroPanel.Active)
		{
			UIHeroPanel.Active.EnableCamera(true);
		}
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.UI_U0208_UnitSkillPanel);
    }

    /// <summary>
    /// Hero mode selects DefSkillIdx and checks that row's checkbox. Unit mode picks the first auto
    /// skill that can level up, else the first command skill that can, else auto slot 0 when any
    /// auto skill is owned, else command slot 0.
    /// </summary>
    void SetDefaultSelected()
    {
		//英雄技能
		if(isHeroSkill)
		{
			m_selectedSkill = DefSkillIdx;
			heroSkillRoot.transform.GetChild(DefSkillIdx).FindChild("Unlock").GetComponent<UICheckbox>().isChecked = true;
		}
		else
		{
			List<int> autoItemList = new List<int>();
			List<int> commandList = new List<int>();
			GetSkillData(ref autoItemList, ref commandList);

			bool selected = false;
			for (int i = 0; i < autoItemList.Count; i++)
			{
				if (UITrainControl.CanLvup(autoItemList[i], GetUnitAttributeData().DBSaveId))
				{
					m_selectedSkill = i;
					m_selectAutoSkill = true;
					selected = true;
					// Slot objects are named from 1, so i = 1 checks "Auto_Skill_2/Unlock".
					m_autoSkillList.transform.FindChild("Auto_Skill_" + (i + 1) + "/Unlock").GetComponent<UICheckbox>().isChecked = true;
					break;
				}
			}
			if (!selected)
			{
				for (int i = 0; i < commandList.Count; i++)
				{
					if (UITrainControl.CanLvup(commandList[i], GetUnitAttributeData().DBSaveId))
					{
						m_selectedSkill = i;
						m_selectAutoSkill = false;
						selected = true;
						m_commandObj.transform.FindChild("Unlock").GetComponent<UICheckbox>().isChecked = true;
						break;
					}
				}
			}
			if (!selected)
			{
				if (autoItemList.Count > 0)
				{
					m_selectedSkill = 0;
					m_selectAutoSkill = true;
					m_autoSkillList.transform.FindChild("Auto_Skill_1/Unlock").GetComponent<UICheckbox>().isChecked = true;
				}
				else
				{
					m_selectedSkill = 0;
					m_selectAutoSkill = false;
					m_commandObj.transform.FindChild("Unlock").GetComponent<UICheckbox>().isChecked = true;
				}
			}
		}
    }

    /// <summary>
    /// Filled only when empty; for duplicate MainItem values the first reinforce row read is kept.
    /// An empty table leaves it empty, so later calls scan again.
    /// </summary>
    public static void InitItemReinforceDic()
    {
        if(itemReinforceDic.Count == 0)
        {
            foreach (Tab_ReinforcedItem item in TableManager.GetReinforcedItem().Values)
            {
                if(!itemReinforceDic.ContainsKey(item.MainItem))
                {
                    itemReinforceDic.Add(item.MainItem, item.ID);
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 when the item has no reinforce row.
    /// </summary>
    public static int GetReinforceId(int skillItemId)
    {
        InitItemReinforceDic();

        if (itemReinforceDic.ContainsKey(skillItemId))
        {
            return itemReinforceDic[skillItemId];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// A skill is at max when it has no reinforce row or its LV reaches the configured maximum
    /// skill level; e.g. LV 5 with a configured max of 5 gives true.
    /// </summary>
    public static bool IsSkillLvMax(int skillItemId)
    {
        InitItemReinforceDic();
        Tab_Item item = TableManager.GetItemByID(skillItemId);

        return !itemReinforceDic.ContainsKey(skillItemId) || (item.LV >= Global.GetGameConfig(Global.GameConfigType.MaxSkillLevel, 2));
    }

    /// <summary>
    /// Returns the selected skill's item id from the list for the current mode; the index must be
    /// within that list or the List indexer throws.
    /// </summary>
    int GetCurSkillItemId()
    {
		//英雄技能
		if(isHeroSkill)
		{
            return heroSkillList[m_selectedSkill];
		}
        List<int> autoItemList = new List<int>();
        List<int> commandItemList = new List<int>();
        GetSkillData(ref autoItemList, ref commandItemList);
        int curSkillItemId = 0;
        if (m_selectAutoSkill)
        {
            curSkillItemId = autoItemList[m_selectedSkill];
        }
        else
        {
            curSkillItemId = commandItemList[m_selectedSkill];
        }
        return curSkillItemId;
    }

    /// <summary>
    /// Sends a level-up request when the player holds enough of the reinforce row's resource,
    /// otherwise shows an alert.
    /// </summary>
    void OnSkillTrain()
    {
        int curSkillItemId = GetCurSkillItemId();
        int lvupReinforceId = GetReinforceId(curSkillItemId);
        Tab_ReinforcedItem lvupReInforceData = TableManager.GetReinforcedItemByID(lvupReinforceId);
        int reqiureLvNum = lvupReInforceData.UseResourceNumber;
        int curScrollNum = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)lvupReInforceData.UseResourceType);

        if (curScrollNum >= reqiureLvNum)
        {
			//英雄、部隊技能升等
			if(isHeroSkill)
			{
				NetworkItem.ReinforcedItem(UIHeroPanel.Active.GetCurHero().HeroDbSaveId, lvupReinforceId, 0, isHeroSkill);
				lvupSkillIndex = m_selectedSkill;
			}
			else
			{
				NetworkItem.ReinforcedItem(GetUnitAttributeData().Id, lvupReinforceId, 0, isHeroSkill);
				
				if (m_selectAutoSkill)
				{
					lvupSkillIndex = m_selectedSkill;
				}
				else
				{
					// Command skills use effect index 2, matching the slot numbering in
					// RecoverEffectPlay and LevelUpEffectNormal.
					lvupSkillIndex = 2;
				}
			}

            // A waiting overlay is shown and is set to hide when the server's reinforce reply
            // arrives.
            UIGlobalManager.Active.ShowReconnectWaiting(5f);
            UIWaiting.AddHideMessage(global::GameMessageDefine.CMD_Lobby_S_C_Item_Reinforced);
        }
        else
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(292));
        }
    }

    /// <summary>
    /// Steps to the previous troop only when the index is above 0; in hero mode the hero panel
    /// moves back. The panel is refreshed in both cases.
    /// </summary>
    void OnPreTroop()
    {
		//英雄、部隊切換
		if(!isHeroSkill)
		{
			if (UITrainControl.Active.CurrIndex > 0)
			{
				UITrainControl.Active.ChooseTrainUnit(UITrainControl.Active.CurrIndex - 1);
			}
		}
		else
		{
			UIHeroPanel.Active.BackHero();
		}

        RefreshAll();
    }

    /// <summary>
    /// Steps to the next troop only while the index is below the last, e.g. with 4 units index 3
    /// stays put; in hero mode the hero panel moves on.
    /// </summary>
    void OnNxtTroop()
    {
		//英雄、部隊切換
		if(!isHeroSkill)
		{
			if (UITrainControl.Active.CurrIndex < UITrainControl.Active.GetMaxUnitIndex() - 1)
			{
				UITrainControl.Active.ChooseTrainUnit(UITrainControl.Active.CurrIndex + 1);
			}
		}
		else
		{
			UIHeroPanel.Active.NextHero();
		}

        RefreshAll();
    }

    /// <summary>
    /// Unit buttons follow the train panel's index bounds; in hero mode both stay visible.
    /// </summary>
    void RefreshSwithTroopBtn()
    {
		//英雄、部隊切換
		if(!isHeroSkill)
		{
			nxtTroopBtn.SetActive(UITrainControl.Active.CurrIndex < UITrainControl.Active.GetMaxUnitIndex() - 1);
			preTroopBtn.SetActive(UITrainControl.Active.CurrIndex > 0);
		}
		else
		{
			nxtTroopBtn.SetActive(true);
			preTroopBtn.SetActive(true);
		}
    }

    /// <summary>
    /// Plays the stored level-up effect once and clears the index, so a second call without a new
    /// request does nothing.
    /// </summary>
    public void StartLvUpEffect()
    {
        if (lvupSkillIndex < 0)
        {
            return;
        }
        StartCoroutine(LevelUpEffectNormal(lvupSkillIndex));

        lvupSkillIndex = -1;
    }

    /// <summary>
    /// Hides the upgrade effects and labels on every slot and clears any pending effect index. Unit
    /// mode covers auto slots 0 and 1 and the command slot as index 2, and also rewinds the
    /// animations and clears the particles of the three children of the normal level-up effect;
    /// hero mode needs at least three rows under heroSkillRoot.
    /// </summary>
    void RecoverEffectPlay()
    {
        if(!isHeroSkill)
        {
            for (int i = 0; i <= 2; i++ )
            {
                Transform iconEffec = null;
                if (i == 2)
                {
                    iconEffec = m_commandList[0].transform.FindChild("Unlock/Upgrade_Effect");
                }
                else
                {
                    iconEffec = m_autoList[i].transform.FindChild("Unlock/Upgrade_Effect");
                }

                Transform iconLabel = null;
                if (i == 2)
                {
                    iconLabel = m_commandList[0].transform.FindChild("Unlock/Label_Upgrade");
                }
                else
                {
                    iconLabel = m_autoList[i].transform.FindChild("Unlock/Label_Upgrade");
                }

                iconEffec.gameObject.SetActive(false);
                iconLabel.gameObject.SetActive(false);
            }

            lvupSkillIndex = -1;

            Transform tf1 = lvupEffectNormal.transform.FindChild("1");
            Transform tf2 = lvupEffectNormal.transform.FindChild("2");
            Transform tf3 = lvupEffectNormal.transform.FindChild("3");
            ActiveAnimation.Recover(tf1.animation);
            ActiveAnimation.Recover(tf2.animation);
            ActiveAnimation.Recover(tf3.animation);

            tf1.GetChild(0).particleSystem.Clear(true);
            tf2.GetChild(0).particleSystem.Clear(true);
            tf3.GetChild(0).particleSystem.Clear(true);

            tf1.gameObject.SetActive(false);
            tf2.gameObject.SetActive(false);
            tf3.gameObject.SetActive(false);

            disableCollider.SetActive(false);
        }
		else//英雄UI
		{
			for (int i = 0; i < 3; ++i)
			{
				Transform itemTf = heroSkillRoot.transform.GetChild(i);
				Transform iconEffect = itemTf.FindChild("Unlock/Upgrade_Effect");
				Transform iconLabel = itemTf.FindChild("Unlock/Label_Upgrade");
				
				iconEffect.gameObject.SetActive(false);
				iconLabel.gameObject.SetActive(false);
			}
			disableCollider.SetActive(false);
			lvupSkillIndex = -1;
		}
    }

    /// <summary>
    /// Shows the upgrade effect on the slot, blocks input with disableCollider for half a second,
    /// then shows the label, refreshes the panel, unblocks input and plays a sound; both markers
    /// are hidden one second later.
    /// </summary>
    public IEnumerator LevelUpEffectNormal(int skillIndex)
    {
        disableCollider.SetActive(true);

        Transform iconEffect = null;
        Transform iconLabel = null;

        if (!isHeroSkill)
        {
            if (skillIndex == 2)
            {
                iconEffect = m_commandList[0].transform.FindChild("Unlock/Upgrade_Effect");
            }
            else
            {
                iconEffect = m_autoList[skillIndex].transform.FindChild("Unlock/Upgrade_Effect");
            }

            if (skillIndex == 2)
            {
                iconLabel = m_commandList[0].transform.FindChild("Unlock/Label_Upgrade");
            }
            else
            {
                iconLabel = m_autoList[skillIndex].transform.FindChild("Unlock/Label_Upgrade");
            }
        }
        else
        {
            Transform heroSkillTrans = heroSkillRoot.transform.GetChild(skillIndex);
            iconEffect = heroSkillTrans.FindChild("Unlock/Upgrade_Effect");
            iconLabel = heroSkillTrans.FindChild("Unlock/Label_Upgrade");
        }

        iconEffect.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        iconLabel.gameObject.SetActive(true);
        Refresh();
        disableCollider.SetActive(false);
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Shorter_victory");
        yield return new WaitForSeconds(1);

        iconLabel.gameObject.SetActive(false);
        iconEffect.gameObject.SetActive(false);
    }


    /// <summary>
    /// Returns the train panel's current attribute in unit mode, or the attribute of the current
    /// hero's unit in hero mode; null when no hero is current.
    /// </summary>
    private Tab_UnitAttribute GetUnitAttributeData()
    {
        Tab_UnitAttribute unitAttr = null;
        if (isHeroSkill)
        {
            var curHero = UIHeroPanel.Active.GetCurHero();
            if (curHero != null)
            {
                unitAttr = TableManager.GetUnitAttributeByID(curHero.UnitId);
            }
        }
        else
        {
            unitAttr = UITrainControl.Active.GetAttributeData();
        }
        return unitAttr;
    }

    /// <summary>
    /// Opens the selection panel listing troops or heroes by the current mode.
    /// </summary>
    void OnSelectArmy()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_SelectionHeroOrArmy, false, true);
        if (!isHeroSkill)
        {
            UISelectionHeroOrArmy.Active.ShowArmyList();
        }
        else
        {
            UISelectionHeroOrArmy.Active.ShowHeroList();
        }
    }

    /// <summary>
    /// Switches the hero panel to the given hero, then rebuilds this panel and checks for the
    /// tutorial.
    /// </summary>
    public void RefreshSelectHero(int heroDbSaveId)
    {
        UIHeroPanel.Active.SetCurrentHero(heroDbSaveId);
        RefreshAll();
        CheckTutorial();
    }

    #region for Tutorial
    /// <summary>
    /// Starts the hero skill upgrade tutorial only while it is pending and the hero panel's current
    /// hero has reached its skill unlock level; EndTutorial is added to the tutorial's next-step
    /// event.
    /// </summary>
    public void CheckTutorial()
    {
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.HeroSkillUpgrade))
        {
            var curHero = UIHeroPanel.Active.GetCurHero();
            Tab_DBHeroSave dbHeroDataTab = TableManager.GetDBHeroSaveByID(curHero.HeroDbSaveId);
            if (curHero.GetHeroLevel() >= dbHeroDataTab.SkillUnlockLV)
            {
                FeatureTutorial.StartTutorial(FeatureTutorial.Type.HeroSkillUpgrade);
                GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_Tutorial_Black, -1, (int)UIInfo.UI_Tutorial_Main, false, true);
                FeatureTutorial.NextStep += new Action(EndTutorial);
            }
        }
    }

    /// <summary>
    /// Marks the hero skill upgrade tutorial finished and closes the tutorial UI.
    /// </summary>
    void EndTutorial()
    {
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.HeroSkillUpgrade);
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.UI_Tutorial_Main);
    }
    #endregion
}
