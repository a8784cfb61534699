/*
 * Drives a hero roster screen with two parts: three army slots at the top and a scrollable grid of
 * every hero, owned or not. InitUIData resets tutorial leftovers and the sort mode, selects army
 * 1, then Refresh builds the sorted list (GetSortedHeroList) and fills the grid through
 * RefreshHeroItem, which calls UpdateHeroItem for each hero. While the grid fills, UpdateHeroItem
 * also picks the lowest-level owned hero for the experience potion tutorial.
 * CheckExpPotionTutorial and the ResetHeroCamera coroutine rely on that pick, so they must run
 * after the refresh. The sort mode is static and shared with the static list builder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelbeRio.Table;

//
//英雄管理
//

public class UIHeroGeneral : UIControl
{
	/// <summary>
	/// Chooses which unlock widget unowned heroes show: achievement progress or a premium-currency
	/// buy button. RefeshTips and UpdateHeroItem both read it.
	/// </summary>
	public enum ShowHeroMode
	{
		Hero_Achievement,
		Hero_VipBuy,
	}

	/// <summary>
	/// Order of the hero grid. Both modes put heroes already assigned to an army ahead of the rest,
	/// but Race then re-sorts the whole list.
	/// </summary>
	enum SortType
	{
		Unlock,
		Race,
	}

	/// <summary>
	/// Set in Awake so static callers such as RecoveryUI can reach the open screen. It stays
	/// pointing at the last instance that woke.
	/// </summary>
	public static UIHeroGeneral Active = null;

	public Camera cameraUIMain;
	public Camera cameraUIHeroItem;
	
	public GameObject army1;
	public GameObject army2;
	public GameObject army3;

	public GameObject army1CheckMark;
	public GameObject army2CheckMark;
	public GameObject army3CheckMark;

	public UIGrid heroItemGrid;

    public UILabel unlockNum;
    public GameObject switchSortBtn;

	ShowHeroMode showHeroMode;
	/// <summary>
	/// Static, so the sort choice is shared with the static GetSortedHeroList. InitUIData resets it
	/// to Unlock on every open.
	/// </summary>
	static SortType curSortType;
	/// <summary>
	/// Army number, 1 to 3, that ReplaceArmyHero changes and UpdateHeroItem reads.
	/// </summary>
	int curSelArmyId;
	/// <summary>
	/// HeroDbSaveId the grid should scroll to when it opens. Zero means no scroll;
	/// CheckExpPotionTutorial sets it.
	/// </summary>
	int DefaultHeroDbsaveId;
	/// <summary>
	/// Tutorial arrow made by CheckExpPotionTutorial and destroyed by EndExpPotionTutorial or
	/// RecoverTutorialDatas.
	/// </summary>
	UITutorialArrow ta;

    //第一页装备强化引导
    public GameObject EquipTutorialHeroItem;
    public GameObject EquipTutorialHeroItemArrow;

    //第一页经验药剂引导用
    private int ExpPotionTutorialHeroID = 0;

	/// <summary>
	/// Order the grid shows. It is rebuilt whenever the army or sort changes, and RefeshTips
	/// compares its size with the owned count.
	/// </summary>
	List<NwHero> curHeroList = new List<NwHero>();

    //未解锁武将描述文字
    public GameObject tip_normal;
    public GameObject tip_vip;
    public GameObject tip_vip_buy;
    public GameObject tip_vip_achievement;

    private GameObject ExpPotionTutorialHeroItem;
    private GameObject ExpPotionTutorialHeroItemArrow;

	void Awake()
	{
		Active = this;
	}

	/// <summary>
	/// The order matters: Refresh must fill the grid before CheckExpPotionTutorial reads the
	/// tutorial hero it picked. The coroutine starts last so it sees any DefaultHeroDbsaveId that
	/// the check set.
	/// </summary>
	public override void InitUIData(int fhId, int dbIndex)
	{
		base.InitUIData(fhId, dbIndex);

	    // Component fields survive between openings, so arrows and the tutorial arrow left from an
	    // earlier visit are cleared first.
	    RecoverTutorialDatas();

        DefaultHeroDbsaveId = 0;

		showHeroMode = ShowHeroMode.Hero_Achievement;

		SetDefaultSort();

		OnSelArmy("1");
		Refresh();

		EnableCamera(true);

        CheckExpPotionTutorial();

		StartCoroutine(ResetHeroCamera());

        UIBlackBG.Show();
	}

	void SetDefaultSort()
	{
		curSortType = SortType.Unlock;
	}

    /// <summary>
    /// If the list holds more heroes than the player owns, some are locked and the VIP tips show;
    /// otherwise the plain tip shows. For example, 12 owned of 20 listed shows the VIP tips. The
    /// tip shown is the one for the other mode, so it works as a switch.
    /// </summary>
    public void RefeshTips()
    {
        bool result = LobbyNetworkManager.playerHero.heroLists.Count >= curHeroList.Count;
        if(!result)
        {
            tip_normal.SetActive(false);
            tip_vip.SetActive(true);
            switch (showHeroMode)
            {
                case ShowHeroMode.Hero_Achievement:
                    tip_vip_buy.SetActive(true);
                    tip_vip_achievement.SetActive(false);
                    break;
                case ShowHeroMode.Hero_VipBuy:
                    tip_vip_buy.SetActive(false);
                    tip_vip_achievement.SetActive(true);
                    break;
                default:
                    tip_vip_buy.SetActive(false);
                    tip_vip_achievement.SetActive(true);
                    break;
            }
        }
        else
        {
            tip_normal.SetActive(true);
            tip_vip.SetActive(false);
        }
    }
    /// <summary>
    /// Switches locked heroes to the buy widget and flips the tips to match. Only the grid is
    /// rebuilt; the list order stays the same.
    /// </summary>
    public void OnChangeShowHeroModeToVipBuy()
    {
        tip_vip_buy.SetActive(false);
        tip_vip_achievement.SetActive(true);

        showHeroMode = ShowHeroMode.Hero_VipBuy;
        RefreshHeroItem();
    }
    /// <summary>
    /// The param is the hero's HeroDbSaveId as a string, taken from the buy button's strParam set
    /// in UpdateHeroItem. A missing table row does nothing. If CheckGotoBuyHC returns false, a
    /// currency confirmation opens and calls OnVipBuyHeroConfirm back with the same param.
    /// </summary>
    public void OnVipBuyHero(string param)
    {
        if (!LobbyNetworkManager.playerPrivilege.IsCanUnlockHero())
        {
            UIWarningPanel.Show(UIWarningPanel.ShowType.Vip, 10.ToString());
            return;
        }
        int index = int.Parse(param);
        var dbsave = TableManager.GetDBHeroSaveByID(index);
        if (dbsave != null)
        {
            int needHC = dbsave.VipUnlockCost;

            if (!GlobalFunction.CheckGotoBuyHC(needHC))
            {
                UIGlobalManager.Active.ShowHCBuy(gameObject, "OnVipBuyHeroConfirm", param, needHC);
            }
        }
    }
    /// <summary>
    /// Runs as the confirmation callback and sends the purchase for the parsed HeroDbSaveId; the
    /// screen waits for the server to update.
    /// </summary>
    public void OnVipBuyHeroConfirm(string param)
    {
        int index = int.Parse(param);
        NetworkShop.SendVipBuyHeroOrArmy(1, index);
    }
    public void OnChangeShowHeroModeToAchievement()
    {
        tip_vip_buy.SetActive(true);
        tip_vip_achievement.SetActive(false);

        showHeroMode = ShowHeroMode.Hero_Achievement;
        RefreshHeroItem();
    }

	/// <summary>
	/// Takes the army number as a string, as button messages pass it. Only ids 1 to 3 tick a
	/// checkbox, but any parsed value is stored and the grid is still rebuilt.
	/// </summary>
	void OnSelArmy(string armyid)
	{
		curSelArmyId = int.Parse(armyid);

		if(curSelArmyId == 1)
		{
			army1.GetComponent<UICheckbox>().isChecked = true;
		}
		else if(curSelArmyId == 2)
		{
			army2.GetComponent<UICheckbox>().isChecked = true;
		}
		else if(curSelArmyId == 3)
		{
			army3.GetComponent<UICheckbox>().isChecked = true;
		}

		curHeroList = GetSortedHeroList();
		RefreshHeroItem();
	}

	/// <summary>
	/// Rebuilds the list before the tips and the label, because both compare the owned count with
	/// curHeroList.Count.
	/// </summary>
	public void Refresh()
	{
		curHeroList = GetSortedHeroList();

        RefeshTips();

		RefreshArmy();
		RefreshHeroItem();

        //已解锁武将显示
        unlockNum.text = string.Format(LabelString.GetString(unlockNum), LobbyNetworkManager.playerHero.heroLists.Count, curHeroList.Count);
	}

	/// <summary>
	/// Each slot gets both its main panel and its check-mark panel updated from the same army data.
	/// A null army shows as empty or locked.
	/// </summary>
	public void RefreshArmy()
	{
		UpdateArmy(army1, LobbyNetworkManager.playerArmy.GetArmy(1),1);
		UpdateArmy(army2, LobbyNetworkManager.playerArmy.GetArmy(2),2);
		UpdateArmy(army3, LobbyNetworkManager.playerArmy.GetArmy(3),3);

		UpdateArmyCheckMark(army1CheckMark, LobbyNetworkManager.playerArmy.GetArmy(1),1);
		UpdateArmyCheckMark(army2CheckMark, LobbyNetworkManager.playerArmy.GetArmy(2),2);
		UpdateArmyCheckMark(army3CheckMark, LobbyNetworkManager.playerArmy.GetArmy(3),3);
	}
	/// <summary>
	/// Shows one of three states. If a hero is assigned, it shows the Alive portrait. If not and
	/// GetMyHeroSlotNum is at least index, the slot shows Empty. Otherwise it shows Lock with the
	/// unlock level; with 2 slots open, index 3 is locked. The Empty and Lock children are
	/// optional, but Using, Alive and Death must exist.
	/// </summary>
	void UpdateArmy(GameObject armyObj, NwSlgArmy army, int index)
	{
		Transform usingHero = armyObj.transform.FindChild("Using");
		Transform emptyHero = armyObj.transform.FindChild("Empty");
		Transform lockSlot = armyObj.transform.FindChild("Lock");

		Transform alive = usingHero.transform.FindChild("Alive");
		Transform destroy = usingHero.transform.FindChild("Death");

		if(army != null && army.m_newHero != null)
		{
			usingHero.gameObject.SetActive(true);
			if(emptyHero)
			{
				emptyHero.gameObject.SetActive(false);
			}
			if(lockSlot)
			{
				lockSlot.gameObject.SetActive(false);
			}

			var usingPortrait = alive.transform.FindChild("Portrait").GetComponent<UISprite>();
			var selectPortrait = alive.transform.FindChild("Portrait").GetComponent<UISprite>();

			GlobalFunction.ChangeSpriteAtlas(usingPortrait, army.m_newHero.PortraitId);
			GlobalFunction.ChangeSpriteAtlas(selectPortrait, army.m_newHero.PortraitId);

			alive.gameObject.SetActive(true);
			destroy.gameObject.SetActive(false);
		}
		else
		{
			usingHero.gameObject.SetActive(false);
			if(GlobalFunction.GetMyHeroSlotNum() >= index)
			{
				if(emptyHero)
				{
					emptyHero.gameObject.SetActive(true);
				}
				if(lockSlot)
				{
					lockSlot.gameObject.SetActive(false);
				}
			}
			else
			{
				if(emptyHero)
				{
					emptyHero.gameObject.SetActive(false);
				}
				if(lockSlot)
				{
					lockSlot.gameObject.SetActive(true);
					lockSlot.FindChild("Label_Lv").GetComponent<UILabel>().text = string.Format(Global.GetString(20947), GlobalFunction.GetMyHeroSlotUnlockLv(index));
				}
			}
		}
	}

	/// <summary>
	/// Like UpdateArmy but with no lock state: the mark shows either the assigned hero's portrait
	/// or the optional Empty child.
	/// </summary>
	void UpdateArmyCheckMark(GameObject armyObj, NwSlgArmy army, int index)
	{
		Transform emptyHero = armyObj.transform.FindChild("Empty");

		Transform alive = armyObj.transform.FindChild("Alive");
		Transform destroy = armyObj.transform.FindChild("Death");

		if(army != null && army.m_newHero != null)
		{
			if(emptyHero)
			{
				emptyHero.gameObject.SetActive(false);
			}
			alive.gameObject.SetActive(true);
			destroy.gameObject.SetActive(false);

			var usingPortrait = alive.transform.FindChild("Portrait").GetComponent<UISprite>();
			var selectPortrait = alive.transform.FindChild("Portrait").GetComponent<UISprite>();

			GlobalFunction.ChangeSpriteAtlas(usingPortrait, army.m_newHero.PortraitId);
			GlobalFunction.ChangeSpriteAtlas(selectPortrait, army.m_newHero.PortraitId);
		}
		else
		{
			if(emptyHero)
			{
				emptyHero.gameObject.SetActive(true);
			}
			alive.gameObject.SetActive(false);
			destroy.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the full roster. Heroes assigned to armies come first, looked up by HeroDbSaveId.
	/// Then come owned heroes not yet listed, and then a placeholder NwHero for each table entry
	/// still missing. The Exists check on HeroDbSaveId keeps each id to a single entry. Unlock mode
	/// sorts only within the owned and unowned groups, so army heroes stay at the front.
	/// </summary>
	public static List<NwHero> GetSortedHeroList()
	{
		List<NwHero> sortedList = new List<NwHero>();

		foreach(var army in LobbyNetworkManager.playerArmy.GetArmyList())
		{
			// Each army is expected to hold a hero here; the result of GetHeroByDbSaveId is added
			// as returned.
			sortedList.Add(LobbyNetworkManager.playerHero.GetHeroByDbSaveId(army.m_newHero.HeroDbSaveId));
		}

		if(curSortType == SortType.Unlock)
		{
			List<NwHero> ownedList = new List<NwHero>();
			foreach (var data in LobbyNetworkManager.playerHero.heroLists)
			{
				var hero = data;
				if(!sortedList.Exists(s=>s.HeroDbSaveId == hero.HeroDbSaveId))
				{
					ownedList.Add(hero);
				}
			}

            ownedList.Sort(GlobalFunction.SortHeroUnlockFunc);

			foreach(var owned in ownedList)
			{
				sortedList.Add(owned);
			}
			
			List<NwHero> unownedList = new List<NwHero>();
			// Every HeroDbSaveId in the table that the player has not got becomes a placeholder
			// filled from table data, so locked heroes appear in the grid.
			foreach(var dbsaveId in TableManager.GetDBHeroSave().Keys)
			{
				if(!sortedList.Exists(s=>s.HeroDbSaveId == dbsaveId))
				{
					NwHero unowned = new NwHero();
					unowned.InitDataFromTable(dbsaveId);
					unownedList.Add(unowned);
				}
			}

            unownedList.Sort(GlobalFunction.SortHeroUnlockFunc);

			foreach(var unowned in unownedList)
			{
				sortedList.Add(unowned);
			}
		}
		else if(curSortType == SortType.Race)
		{
			foreach (var data in LobbyNetworkManager.playerHero.heroLists)
			{
				var hero = data;
				if(!sortedList.Exists(s=>s.HeroDbSaveId == hero.HeroDbSaveId))
				{
					sortedList.Add(hero);
				}
			}
			
			foreach(var dbsaveId in TableManager.GetDBHeroSave().Keys)
			{
				if(!sortedList.Exists(s=>s.HeroDbSaveId == dbsaveId))
				{
					NwHero unowned = new NwHero();
					unowned.InitDataFromTable(dbsaveId);
					sortedList.Add(unowned);
				}
			}
		
			// Race mode sorts the whole list at once, so army heroes lose their front position.
			sortedList.Sort(GlobalFunction.SortHeroRaceFunc);
		}

		return sortedList;
	}

	/// <summary>
	/// The tutorial pick is reset here because UpdateHeroItem chooses it again while the grid is
	/// refilled. The first grid child is the template that AddCopyChild copies for each hero.
	/// </summary>
	public void RefreshHeroItem()
	{
        ExpPotionTutorialHeroID = 0;

		GlobalFunction.AddCopyChild<NwHero>(heroItemGrid.gameObject, heroItemGrid.transform.GetChild(0).gameObject, curHeroList, UpdateHeroItem);
	    heroItemGrid.Reposition();
	}

	/// <summary>
	/// Waits one frame, then resets the scroll camera to y 100 and clamps it to the grid bounds. If
	/// a default hero is set, it scrolls down by that hero's row.
	/// </summary>
	IEnumerator ResetHeroCamera()
	{
		yield return null;
		
		UIDraggableCamera dragCmr = cameraUIHeroItem.GetComponent<UIDraggableCamera>();
		dragCmr.transform.localPosition = new Vector3(dragCmr.transform.localPosition.x, 100.0f, dragCmr.transform.localPosition.z);
		dragCmr.ConstrainToBounds(true);

		if(DefaultHeroDbsaveId > 0)
		{
            //1排2个
			var index = curHeroList.FindIndex(s=>s.HeroDbSaveId == DefaultHeroDbsaveId)/2;
			float defaultCenter = heroItemGrid.cellHeight * index;
			var parentTransformScale = 0.9f;
			var height = -defaultCenter * parentTransformScale;

			dragCmr.transform.localPosition += new Vector3(0,height,0);
		}
	}

    /// <summary>
    /// Fills one grid item. The shared parts are skills, equipment, stats and reminders. Owned
    /// heroes get a normal look, their army troops and a chance at the tutorial pick. Unowned
    /// heroes are tinted red and show achievement progress or a buy button. The button's strParam
    /// carries the HeroDbSaveId so click handlers such as OpenHero get the hero.
    /// </summary>
    void UpdateHeroItem(GameObject go, NwHero hero)
    {
        var script = go.GetComponent<WalnutUiStructure>();
        script.GetComponent<UIButtonMessage>().strParam = hero.HeroDbSaveId.ToString();
        var tutorialArrow = script.GetObj<GameObject>("tutorial");
		
        UISprite portrait = script.GetObj<UISprite>("Portrait");

        UILabel label = script.GetObj<UILabel>("name");
        UISprite icon = script.GetObj<UISprite>("icon");
        UILabel level = script.GetObj<UILabel>("level");
        GameObject usingHero = script.GetObj<GameObject>("using");
        GameObject unlock = script.GetObj<GameObject>("unlock");
        UILabel unlocklabel = script.GetObj<UILabel>("unlocklabel");
        GameObject dead = script.GetObj<GameObject>("dead");
        GameObject newHero = script.GetObj<GameObject>("new");
        GameObject spareHero = script.GetObj<GameObject>("spare");

        GameObject troopgo1 = script.GetObj<GameObject>("troop1");
        GameObject troopgo2 = script.GetObj<GameObject>("troop2");

        GameObject achievement = script.GetObj<GameObject>("achievement");

        //兵种上限人数
        UILabel attrLimitCount = script.GetObj<UILabel>("attrLimitCount");

        UISprite skillIcon1 = script.GetObj<UISprite>("skillIcon1");
        UILabel skillLv1 = script.GetObj<UILabel>("skillLv1");
        UISprite skillIcon2 = script.GetObj<UISprite>("skillIcon2");
        UILabel skillLv2 = script.GetObj<UILabel>("skillLv2");
        UISprite skillIcon3 = script.GetObj<UISprite>("skillIcon3");
        UILabel skillLv3 = script.GetObj<UILabel>("skillLv3");

        GameObject equipWeapon = script.GetObj<GameObject>("equipWeapon");
        GameObject equipArmor = script.GetObj<GameObject>("equipArmor");
        GameObject equipHorn = script.GetObj<GameObject>("equipHorn");
        GameObject equipFlag = script.GetObj<GameObject>("equipFlag");
        GameObject equipOrnaments = script.GetObj<GameObject>("equipOrnaments");

        // Indexes 0 to 2 are read directly, so the list must hold at least three skill items.
        List<int> skillList = hero.GetHeroAllSkillItemList();
        UpdateSkillIcon(skillList[0], skillIcon1, skillLv1);
        UpdateSkillIcon(skillList[1], skillIcon2, skillLv2);
        UpdateSkillIcon(skillList[2], skillIcon3, skillLv3);

        UpdateEquip(equipWeapon, hero, Global.HeroEquipList.Weapon);
        UpdateEquip(equipArmor, hero, Global.HeroEquipList.Armor);
        UpdateEquip(equipHorn, hero, Global.HeroEquipList.Horn);
        UpdateEquip(equipFlag, hero, Global.HeroEquipList.Flag);
        UpdateEquip(equipOrnaments, hero, Global.HeroEquipList.Ornaments);

        // Only the hero with HeroDbSaveId 10 gets the equip tutorial references. Its item cannot
        // drag the grid while the WeaponEquip feature tutorial runs.
        tutorialArrow.SetActive(false);
        if (hero.HeroDbSaveId == 10)
        {
            EquipTutorialHeroItemArrow = tutorialArrow;
            EquipTutorialHeroItem = go;
            EquipTutorialHeroItem.GetComponent<UIDragCamera>().enabled = !FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.WeaponEquip);
        }

        GlobalFunction.ChangeSpriteAtlas(portrait, hero.PortraitId);
        label.text = hero.GetHeroName();
        level.text = string.Format(Global.GetString(20947), hero.GetHeroLevel());

        VelbeRio.Table.Tab_UnitAttribute unitdb = VelbeRio.Table.TableManager.GetUnitAttributeByID(hero.UnitId);
        GlobalFunction.ChangeSpriteAtlas(icon, unitdb.Portrait);

        UILabel equipPoint = script.GetObj<UILabel>("equipPoint");
        UILabel battlePoint = script.GetObj<UILabel>("battlePoint");
        UILabel survivePoint = script.GetObj<UILabel>("survivePoint");
        GameObject tip = script.GetObj<GameObject>("tip");

        bool showTip = false;
        // Shows the item's tip if any one equipment slot from Weapon up to MaxNum needs a wear
        // reminder; the loop stops at the first hit.
        for (Global.HeroEquipList i = Global.HeroEquipList.Weapon; i < Global.HeroEquipList.MaxNum; ++i)
        {
            if (GlobalFunction.CheckNeedShowWearEquipReminderByType(hero, i))
            {
                showTip = true;
                break;
            }
        }
        tip.SetActive(showTip);

        newHero.SetActive(PlayerSetting.GetUnlockIsNew((int)BagSubType.Hero, hero.HeroDbSaveId.ToString()));

        equipPoint.text = Global.GetString(20927) + ":" + hero.CountEquipAllPoint().ToString("0");
        battlePoint.text = Global.GetString(20911) + ":" + hero.GetHeroAttribute(Global.HeroAttribute.Battle_Attack).ToString("0");
        survivePoint.text = Global.GetString(20910) + ":" + hero.GetHeroAttribute(Global.HeroAttribute.Battle_MaxHp).ToString("0");

        attrLimitCount.text = string.Format(Global.GetString(21050), hero.GetLimitCount());

        dead.SetActive(false);

        NwSlgArmy selectArmy = LobbyNetworkManager.playerArmy.GetArmy(curSelArmyId);
        // The army, if any, that already uses this hero. Its troops are shown on the item.
        NwSlgArmy usedArmy = LobbyNetworkManager.playerArmy.GetArmyList().Find(s => s.m_newHero.HeroDbSaveId == hero.HeroDbSaveId);

        // Ownership is decided by the player's hero list, not by the item, because the list mixes
        // owned heroes with table placeholders.
        if (LobbyNetworkManager.playerHero.heroLists.Exists(s => s.HeroDbSaveId == hero.HeroDbSaveId))
        {
            //第一页经验药剂引导
            if (ExpPotionTutorialHeroID == 0)
            {
                ExpPotionTutorialHeroItem = go;
                ExpPotionTutorialHeroID = hero.HeroDbSaveId;
                ExpPotionTutorialHeroItemArrow = tutorialArrow;
            }
            else if (ExpPotionTutorialHeroID > 0)
            {
                var db = LobbyNetworkManager.playerHero.GetHeroByDbSaveId(ExpPotionTutorialHeroID);
                var lv = db.GetHeroLevel();

                if (hero.GetHeroLevel() < lv)
                {
                    ExpPotionTutorialHeroItem = go;
                    ExpPotionTutorialHeroID = hero.HeroDbSaveId;
                    ExpPotionTutorialHeroItemArrow = tutorialArrow;
                }
            }

            portrait.color = Color.white;
			icon.color = Color.white;
            level.transform.parent.gameObject.SetActive(true);
            unlock.SetActive(false);
            achievement.SetActive(false);
            if (usedArmy != null)
            {
                usingHero.SetActive(true);
                spareHero.SetActive(true);

                UpdateArmyTroop(troopgo1, usedArmy.m_unit_1);
                UpdateArmyTroop(troopgo2, usedArmy.m_unit_2);
            }
            else
            {
                usingHero.SetActive(false);
                spareHero.SetActive(true);
            }
        }
        else
        {
            portrait.color = Color.red;
            icon.color = Color.red;
            level.transform.parent.gameObject.SetActive(false);
            unlock.SetActive(true);
            usingHero.SetActive(false);
            spareHero.SetActive(false);

            VelbeRio.Table.Tab_ActorPrefab prefab = VelbeRio.Table.TableManager.GetActorPrefabByID(hero.PerfabId);
            // The hero's prefab row names the achievement that unlocks it. Both table rows are
            // used without a null check.
            VelbeRio.Table.Tab_Achievements tabAch = VelbeRio.Table.TableManager.GetAchievementsByID(prefab.UnlockAchievement);

            unlocklabel.text = string.Format(LabelString.GetString(unlocklabel), Global.GetString(tabAch.AchievementName));

            achievement.SetActive(true);
            UISlider processBar = script.GetObj<UISlider>("processBar");
            UILabel processBarLabel = script.GetObj<UILabel>("processBarLabel");
            UILabel achievementLabel = script.GetObj<UILabel>("achievementLabel");

            float value;
            string valueText = string.Empty;
            string desc = UIPlayerAchievementItem.GetDescAndValue(tabAch, out value, out valueText);
            achievementLabel.text = desc;
            processBar.sliderValue = value;
            processBarLabel.text = valueText;

            GameObject unlock_achievement = script.GetObj<GameObject>("unlock_achievement");
            GameObject unlock_buy = script.GetObj<GameObject>("unlock_buy");

            UIButtonMessage unlock_buyBtn = script.GetObj<UIButtonMessage>("unlock_buyBtn");
            UILabel unlock_buyHc = script.GetObj<UILabel>("unlock_buyHc");

            // Any mode other than Hero_Achievement shows the buy widget.
            if (showHeroMode == ShowHeroMode.Hero_Achievement)
            {
                unlock_achievement.SetActive(true);
                unlock_buy.SetActive(false);
            }
            else
            {
                unlock_achievement.SetActive(false);
                unlock_buy.SetActive(true);
            }
            unlock_buyBtn.strParam = "" + hero.HeroDbSaveId;
            VelbeRio.Table.Tab_DBHeroSave tabSave = VelbeRio.Table.TableManager.GetDBHeroSaveByID(hero.HeroDbSaveId);
            if (tabSave != null)
            {
                unlock_buyHc.text = "" + tabSave.VipUnlockCost;
            }
        }
    }

    /// <summary>
    /// An item id missing from the table leaves the icon and level label as they were in the reused
    /// grid item.
    /// </summary>
    void UpdateSkillIcon(int itemId, UISprite icon, UILabel lvLabel)
    {
        var itemDb = VelbeRio.Table.TableManager.GetItemByID(itemId);

        if (itemDb != null)
        {
            GlobalFunction.ChangeSpriteAtlas(icon, itemDb.HaveIcon);

            lvLabel.text = itemDb.LV.ToString();
        }
    }

    /// <summary>
    /// An empty slot shows the empty icon, a rank 1 frame colour and a plus sign when a wearable
    /// item exists. A filled slot shows the item icon and a frame coloured by its rank. The
    /// reminder tip is set either way.
    /// </summary>
    void UpdateEquip(GameObject equipObj, NwHero hero, Global.HeroEquipList type)
    {
        var equip = hero.GetEquipItemByType(type);
        bool iequipted = equip != null && equip.IsValid();
        var icon = equipObj.transform.FindChild("Icon").gameObject;
        var iconEmpty = equipObj.transform.FindChild("Icon_Empty").gameObject;

        var iconPic = equipObj.transform.FindChild("Icon").GetComponent<UISprite>();
        var iconFrame = equipObj.transform.FindChild("Frame/Frame").GetComponent<UISprite>();

        var plus = equipObj.transform.FindChild("Plus").gameObject;
        var tip = equipObj.transform.FindChild("Tip").gameObject;

        if (!iequipted)
        {
            icon.SetActive(false);
            iconEmpty.SetActive(true);

            iconFrame.color = UIEquipment.GetEquipColorByRank(1);
            plus.SetActive(GlobalFunction.CheckNeedShowWearEquipTipByType(hero, type));
        }
        else
        {
            icon.SetActive(true);
            iconEmpty.SetActive(false);

            var itemDb = VelbeRio.Table.TableManager.GetItemByID(equip.id);
            GlobalFunction.ChangeSpriteAtlas(iconPic, itemDb.HaveIcon);

            UIEquipment.SetSpriteColorByRank(equip, iconFrame);
            plus.SetActive(false);
        }

        tip.SetActive(GlobalFunction.CheckNeedShowWearEquipReminderByType(hero, type));
    }

    /// <summary>
    /// A unitId above zero means the troop slot is filled. The icon comes from the actor prefab
    /// that GetMySelfPrefabID picks for that unit.
    /// </summary>
    void UpdateArmyTroop(GameObject go, NwSlgArmyUnit unit)
    {
        GameObject emptyTroop = go.transform.FindChild("Empty").gameObject;
        GameObject fullTroop = go.transform.FindChild("Full").gameObject;

        if (unit.unitId > 0)
        {
            fullTroop.SetActive(true);
            emptyTroop.SetActive(false);

            UISprite Icon = fullTroop.transform.FindChild("Icon").GetComponent<UISprite>();
            UILabel lvLabel = fullTroop.transform.FindChild("LV/Label").GetComponent<UILabel>();
            UILabel Label_Num = fullTroop.transform.FindChild("Label_Num").GetComponent<UILabel>();

            VelbeRio.Table.Tab_UnitAttribute db = VelbeRio.Table.TableManager.GetUnitAttributeByID(unit.unitId);

            int nPerfabId = GlobalFunction.GetMySelfPrefabID(db);
            VelbeRio.Table.Tab_ActorPrefab TabActorPrefab = VelbeRio.Table.TableManager.GetActorPrefabByID(nPerfabId);
            GlobalFunction.ChangeSpriteAtlas(Icon, TabActorPrefab.Portrait);
            lvLabel.text = string.Format(Global.GetString(20947), db.Level);
            Label_Num.text = unit.unitCount.ToString();
        }
        else
        {
            fullTroop.SetActive(false);
            emptyTroop.SetActive(true);
        }
    }

    /// <summary>
    /// Asks the server to put the hero into the selected army. The waiting overlay stays until the
    /// army update message arrives, and the screen refreshes from that update.
    /// </summary>
    void ReplaceArmyHero(string heroId)
    {
        Debug.Log(curSelArmyId);
        int index = int.Parse(heroId);
        LobbyNetworkManager.SendArmyHeroChange(curSelArmyId, index);

        UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Army_Update);
    }

    /// <summary>
    /// Static entry for other screens to turn this screen's cameras back on after they close. It
    /// does nothing when no instance has woken.
    /// </summary>
    public static void RecoveryUI()
    {
        if (Active)
        {
            Active.EnableCamera(true);
        }
    }

    /// <summary>
    /// Both cameras are turned off while another panel is open from here (recruit or hero detail)
    /// and turned back on through RecoveryUI.
    /// </summary>
    public void EnableCamera(bool isEnable)
    {
        cameraUIMain.enabled = isEnable;
        cameraUIHeroItem.enabled = isEnable;
    }

    void OpenRecruit()
    {
        EnableCamera(false);
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.Inside_Recruit, false, true);
    }

	/// <summary>
	/// Clears the hero's "new" mark, sets it as the detail panel's default and opens that panel. It
	/// then moves both feature tutorials on.
	/// </summary>
	public void OpenHero(string heroId)
	{
		PlayerSetting.SetUnlockIsNew((int)BagSubType.Hero, heroId, false);

		int index = int.Parse(heroId);
		UIHeroPanel.SetDefaultHero(index);
		UIManager.Active.SetUIActive(UIInfo.UI_HeroPanel, false, true);
		EnableCamera(false);

        //触发武器强化引导教学
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.WeaponEquip, FeatureTutorial.Step.Step2);

        //触发经验药剂引导教学
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.ExpPotionGuide, FeatureTutorial.Step.Step1);
	}

    //需要等级的格子锁定了，提示
    void OnLockSlot(string index)
    {
        int pos = int.Parse(index);
        UIGlobalManager.Active.AddAndShowAlertMessage(string.Format(Global.GetString(420), GlobalFunction.GetMyHeroSlotUnlockLv(pos)));
    }

    /// <summary>
    /// Toggles between the two sort modes, rebuilds the grid and shows a message for the new mode.
    /// </summary>
    void SwitchSort()
    {
        if (curSortType == SortType.Unlock)
        {
            SetSort(SortType.Race);
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(24215));
        }
        else
        {
            SetSort(SortType.Unlock);
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(24214));
        }
    }

    /// <summary>
    /// The sort is static, so the choice persists until InitUIData resets it on the next open.
    /// </summary>
    void SetSort(SortType type)
    {
        curSortType = type;
        curHeroList = GetSortedHeroList();
        RefreshHeroItem();
    }

    /// <summary>
    /// Closes this screen and restores the screens that may sit beneath it. The main tutorial
    /// continues only once the EquipEnhance step has passed.
    /// </summary>
    public void CloseUI()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.Inside_HeroGeneral_Person, true);
        UIAncientTower.RecoveryUI();
        UIBossRush.RecoveryUI();

        UIExtraEnemy.EnableCamera(true);
        if (Tutorial.PassTutorial(Tutorial.TutorialStep.EquipEnhance))
        {
            //装备强化结束后继续新手引导
            Tutorial.CheckTutorialProgress();
        }
    }

    public override void ReleaseMemory()
    {
        base.ReleaseMemory();
    }

    /// <summary>
    /// Clears the tutorial pick and closes the black background that InitUIData opened.
    /// </summary>
    public override void ReleaseUIData()
    {
        ExpPotionTutorialHeroID = 0;
        base.ReleaseUIData();
        UIBlackBG.Close();
    }

    void RecoverTutorialDatas()
    {
        if (EquipTutorialHeroItemArrow)
        {
            EquipTutorialHeroItemArrow.SetActive(false);
        }

        if (ExpPotionTutorialHeroItemArrow)
        {
            ExpPotionTutorialHeroItemArrow.SetActive(false);
        }

        if (ta != null)
        {
            ta.DestroySelf();
        }
    }

    /// <summary>
    /// Starts the experience potion tutorial once the main tutorial is done, the feature is due and
    /// at least three heroes are owned. With three owned, the refresh has already picked
    /// ExpPotionTutorialHeroItem. It sets the grid to scroll to that hero, shows its arrow and
    /// guide, and ends the tutorial on FeatureTutorial.NextStep.
    /// </summary>
    public void CheckExpPotionTutorial()
    {
        bool isFinished = Tutorial.TutorialFinished() && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.ExpPotionGuide) && LobbyNetworkManager.playerHero.heroLists.Count >= 3;
        if (isFinished)
        {
            FeatureTutorial.StartTutorial(FeatureTutorial.Type.ExpPotionGuide);
            DefaultHeroDbsaveId = ExpPotionTutorialHeroID;
            ExpPotionTutorialHeroItemArrow.SetActive(true);
            GlobalFunction.GetUIManager().SetUIActive(UIInfo.Inside_ExpPotion_Guide_new, false, true);
            ta = UITutorialArrow.Create(ExpPotionTutorialHeroItem, ExpPotionTutorialHeroItem.transform.parent);

            FeatureTutorial.NextStep += EndExpPotionTutorial;
        }
    }

    /// <summary>
    /// Removes the arrow and guide that CheckExpPotionTutorial showed and marks the feature
    /// tutorial as ended.
    /// </summary>
    void EndExpPotionTutorial()
    {
        if (ta != null)
            ta.DestroySelf();

        ExpPotionTutorialHeroItemArrow.SetActive(false);
        GlobalFunction.GetUIManager().CloseUI(UIInfo.Inside_ExpPotion_Guide, true);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.ExpPotionGuide);
    }
}
