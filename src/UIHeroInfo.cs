/*
 * Shows a profile window for one player, from one of two sources: a TempPlayerData (lord info with
 * up to three army slots) or a ServerLadderData (ladder opponent with hero grid and attack
 * controls). ShowLordInfo and ShowServerLadderInfo set the IsServerLadderInfo mode flag and the
 * matching data field, rebuild the ordered allHeros list, then fill the header. Each ends by
 * selecting a default hero, and the same path as a later tap then draws the hero model, equipment,
 * stats and skills. Every later lookup branches on the mode flag to pick its data source. In
 * ladder mode Update refreshes the attack button and countdown every frame, and the purchase
 * handlers send network requests and show a waiting overlay until the reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UIHeroInfo : UIControl
{
    /// <summary>
    /// Set to the newest instance in Awake so other code can reach the open window without a
    /// reference.
    /// </summary>
    public static UIHeroInfo Active = null;

    /// <summary>
    /// Mode flag set by the two Show methods; it chooses between m_serverLadderData and
    /// m_playerData everywhere below, and turns on the per-frame refresh in Update.
    /// </summary>
    private bool IsServerLadderInfo = false;

    public GameObject hcBuyCDWarning;
    public GameObject hcBuyCountWarning;

    public GameObject normalTitle;
    public GameObject ladderTitle;

    /// <summary>
    /// Widgets that only make sense for a real player's armies; ShowLordDetail shows them and the
    /// ladder path hides them.
    /// </summary>
    public List<GameObject> AttributeForPlayerArmy;

    public GameObject SkillNode;//技能能显示

    public GameObject ObjVipIcon;

    public UILabel lbVip;

    public UILabel lbHeroName;

    public UILabel lbGuildName;

    public UILabel lbCityLevel;

    public UISprite spHeroIcon;

    public UISprite spGuildIcon;

    public UISprite spGuildIconBg;

    public UIButtonMessage allyButton;

    public GameObject army1;

    public GameObject army2;

    public GameObject army3;

    public GameObject Lord;

    /// <summary>
    /// Hero list in display order, built by GetSortedHeroList; every heroIndex passed to the detail
    /// methods indexes into it.
    /// </summary>
    private List<NwHero> allHeros = new List<NwHero>();
    #region HERO的DETAIL相关
    public UILabel Hero_Level_Label;

    public UILabel Hero_Name_Label;

    public UISprite Hero_Icon_Sprit;

    public GameObject Equipment_Flag;

    public GameObject Equipment_Weapon;

    public GameObject Equipment_Armor;

    public GameObject Equipment_Ornament;

    public GameObject Equipment_Horn;

    public GameObject Equipment_Flag_Empty;

    public GameObject Equipment_Weapon_Empty;

    public GameObject Equipment_Armor_Empty;

    public GameObject Equipment_Ornament_Empty;

    public GameObject Equipment_Horn_Empty;

    public UISprite Equipment_Flag_Rank;

    public UISprite Equipment_Weapon_Rank;

    public UISprite Equipment_Armor_Rank;

    public UISprite Equipment_Ornament_Rank;

    public UISprite Equipment_Horn_Rank;

    public UISprite Skill_1_Icon;

    public UISprite Skill_2_Icon;

    public UILabel Skill_1_Level;

    public UILabel Skill_2_Level;

    public UISprite Skill_3_Icon;

    public UILabel Skill_3_Level;

    public UILabel PlayerArmyTotalPower;
    public UILabel PlayerladderRank;

    /// <summary>
    /// Handed to UIHeroPanel.InitHeroPrefab together with Lord whenever a hero's model is drawn.
    /// </summary>
    public List<UIHeroPanel.HeroSize> heroSizeList = new List<UIHeroPanel.HeroSize>();

    public GameObject EquipObj;

    public GameObject ArmyInfoObj;

    public GameObject LadderInfoObj;


    /// <summary>
    /// Read by UpdateLadderAttackCD to decide whether the attack controls appear at all; this class
    /// only resets it to false on release.
    /// </summary>
    public static bool canAttack;
    #endregion

    private TempPlayerData m_playerData;

    private ServerLadderData m_serverLadderData;

    /// <summary>
    /// The three army slot widgets in order, filled by InitArmyList; slot i shows the army at index
    /// i.
    /// </summary>
    private List<GameObject> m_amryObjList = new List<GameObject>();

    /// <summary>
    /// Filled by InitSkillList in the same order as m_skillLevels, so skill i uses icon i and level
    /// label i.
    /// </summary>
    private List<UISprite> m_skillIcons = new List<UISprite>();

    private List<UILabel> m_skillLevels = new List<UILabel>();

    /// <summary>
    /// Param string of the army last shown, used to ignore repeated taps on the same army; an empty
    /// string means nothing has been shown yet.
    /// </summary>
    private string m_lastParam = string.Empty;

    /// <summary>
    /// One label per attribute row; the row index is passed to UIHeroLimitAttribute as the
    /// attribute index.
    /// </summary>
    public List<UILabel> Detail_AttrList;

    void Update()
    {
        // Only ladder mode has a cooldown to count down, so the buttons are refreshed each frame
        // just there.
        if (IsServerLadderInfo)
        {
            UpdateLadderAttackCD();
        }
    }

    void Awake()
    {
        Active = this;
    }

    /// <summary>
    /// Runs when the window opens: both purchase dialogs start hidden and any hero model left from
    /// the previous showing is removed.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        hcBuyCDWarning.SetActive(false);
        hcBuyCountWarning.SetActive(false);
        DestroyHeroModel();
    }

    /// <summary>
    /// Also clears the static canAttack, so the attack controls stay hidden on the next opening
    /// until something sets it again.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();

        DestroyHeroModel();
        canAttack = false;
    }

    void Close()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.Window_HeroAttributeInfo, true);
    }

    /// <summary>
    /// Order matters: the data must be stored before InitAllHeros reads its hero list, and
    /// InitSkillList must run before ShowLordDetailForLadder, because that ends by selecting the
    /// first hero and filling the skill slots.
    /// </summary>
    public void ShowServerLadderInfo(ServerLadderData sld)
    {
        IsServerLadderInfo = true;
        m_serverLadderData = sld;
        // Clearing the last param means the first selection in this showing is never dropped as a
        // repeat.
        ClearLastArmyParma();
        InitAllHeros();
        InitSkillList();
        ArmyInfoObj.SetActive(false);
        LadderInfoObj.SetActive(true);
        ShowLordDetailForLadder(sld);
        InitTile();
    }

    /// <summary>
    /// 显示领主信息
    /// </summary>
    /// <param name="playerData">Player data.</param>
    public void ShowLordInfo(TempPlayerData playerData)
    {
        IsServerLadderInfo = false;
        m_playerData = playerData;
        ClearLastArmyParma();
        // The slot list must be filled before ShowArmyInfo walks it; allHeros must exist before
        // ShowHeroInfo looks up the default hero.
        InitArmyList();
        InitAllHeros();
        InitSkillList();
        ArmyInfoObj.SetActive(true);
        LadderInfoObj.SetActive(false);
        ShowLordDetail(playerData);
        // The returned army is the one in slot 0; without it no hero detail can be shown, so the
        // title switch below is also skipped.
        NwSlgArmy army = ShowArmyInfo(playerData);
        if (army == null)
        {
            Debug.LogError("no find default army");
            return;
        }
        // Routes through the same click handler a slot tap uses, so the default view and a tapped
        // view are built the same way.
        ShowHeroInfo(army, 0);
        InitTile();
    }

    void ShowHeroAttrebuteLimit(NwHero hero)
    {
        for (int i = 0; i < Detail_AttrList.Count; i++)
        {
            // Text 21072 gets two values per attribute, asked for with the second argument 0 and
            // 1.
            Detail_AttrList[i].text = string.Format(Global.GetString(21072),
                UIHeroLimitAttribute.GetHeroBaseValueByIndex(i, 0, hero),
                UIHeroLimitAttribute.GetHeroBaseValueByIndex(i, 1, hero)
                );
        }
    }

    void InitSkillList()
    {
        m_skillIcons.Add(Skill_1_Icon);
        m_skillIcons.Add(Skill_2_Icon);
        m_skillIcons.Add(Skill_3_Icon);
        m_skillLevels.Add(Skill_1_Level);
        m_skillLevels.Add(Skill_2_Level);
        m_skillLevels.Add(Skill_3_Level);
    }

    void InitTile()
    {
        normalTitle.SetActive(!IsServerLadderInfo);
        ladderTitle.SetActive(IsServerLadderInfo);
    }

    private void DestroyHeroModel()
    {
        // The hero model sits as Lord's first child; only that one child is destroyed, and only
        // when there is one.
        if (Lord.transform.childCount > 0)
        {
            GameObject hero = Lord.transform.GetChild(0).gameObject;
            UnityEngine.GameObject.Destroy(hero);
        }
    }

    private void ShowLordDetail(TempPlayerData playerData)
    {
        foreach (GameObject obj in AttributeForPlayerArmy)
        {
            obj.SetActive(true);
        }
        //当前领主姓名、军团等
        lbHeroName.text = playerData.Info.GetNickName();
        // The VIP icon is shown only for level 1 and above; level 0 leaves just the title text.
        int vipLevel = playerData.Privilege.GetCurrentEffectVipLevel();
        lbVip.text = GlobalFunction.GetVipTitleStr(vipLevel);
        ObjVipIcon.SetActive(vipLevel > 0);
        lbCityLevel.text = string.Format(Global.GetString(20947), playerData.Info.GetLordLevel().ToString());
        GlobalFunction.ChangeSpriteAtlas(spHeroIcon, GlobalFunction.GetLordPotraitId(playerData.Info.LordPortrait));

        // Without a guild, only the name label changes to text 996; the guild icon sprites are
        // left untouched.
        if (playerData.Guild.HasGuild())
        {
            lbGuildName.text = playerData.Guild.guildName;
            GlobalFunction.ChangeFlagIcon(spGuildIcon, spGuildIconBg, playerData.Guild.guildFlag);
        }
        else
        {
            lbGuildName.text = Global.GetString(996);
        }

        // Called last, because the button's visibility depends on the uuid just shown.
        CheckAndShowAllyButton(playerData.Info.GetUUID());
    }

    void ShowLordDetailForLadder(ServerLadderData sld)
    {
        //当前领主姓名、军团等
        foreach (GameObject obj in AttributeForPlayerArmy)
        {
            obj.SetActive(false);
        }
        lbHeroName.text = sld.playerName;
        int vipLevel = sld.vipLv;
        lbVip.text = GlobalFunction.GetVipTitleStr(vipLevel);
        ObjVipIcon.SetActive(vipLevel > 0);
        lbCityLevel.text = string.Format(Global.GetString(20947), sld.lordLv);
        GlobalFunction.ChangeSpriteAtlas(spHeroIcon, sld.GetPortraitId());

        CheckAndShowAllyButton(sld.uuid);

        // Fills the ladder panel and selects its first hero, which needs allHeros and the skill
        // lists already built.
        ShowLadderHeroInfo();
    }

    private void CheckAndShowAllyButton(string uuid)
    {
        // Compared with the logged-in player's uuid so the window never offers to ally with
        // yourself.
        bool IsSelf = LobbyNetworkManager.playerInfo.GetUUID().Equals(uuid);
        bool IsAlly = FriendLogic.IsFriend(uuid);

        // NPC ladder entries never get the button; m_serverLadderData is only read in ladder mode,
        // where it is set.
        if (IsServerLadderInfo && m_serverLadderData.isNpcData)
        {
            allyButton.gameObject.SetActive(false);
        }
        else
        {
            // Shown only to a stranger who is not already a friend, and only once the tutorial is
            // over.
            allyButton.gameObject.SetActive(!IsSelf && !IsAlly && Tutorial.TutorialFinished());
            // The button calls SendAllyRequest with the stored uuid as its argument.
            allyButton.functionName = "SendAllyRequest";
            allyButton.strParam = uuid;
        }
    }

    void SendAllyRequest(string uuid)
    {
        NetworkFriend.AddFriend(uuid);
        // Hidden right after sending so the same request cannot be sent twice from this window.
        allyButton.gameObject.SetActive(false);
    }


    /// <summary>
    /// Resets each of the three slots first (collider off, closed, unselected), then opens as many
    /// slots as there are armies. Slot 0 is selected and its army is returned as the default. For
    /// example, with two armies slots 0 and 1 open, and slot 2 shows its empty state with no
    /// collider, so it cannot be tapped. Both slots' powers are added to the total. With zero
    /// armies, or more than three, no case opens a slot and null is returned.
    /// </summary>
    NwSlgArmy ShowArmyInfo(TempPlayerData playerData)
    {
        List<NwSlgArmy> tempArmys = playerData.Army.GetArmyList();
        NwSlgArmy DeafultArmy = null;
        int TotalPoint = 0;
        for (int i = 0; i < m_amryObjList.Count; i++)
        {
            GameObject obj = m_amryObjList[i];

            WalnutUiStructure wus = obj.GetComponent<WalnutUiStructure>();
            GameObject troopObj = wus.GetObj<GameObject>("troop");
            GameObject noneObj = wus.GetObj<GameObject>("none");
            GameObject selectedbg = wus.GetObj<GameObject>("selectedbg");
            GameObject unselectedbg = wus.GetObj<GameObject>("unselectedbg");

            // The collider stays off for empty slots, so only slots holding an army react to taps.
            BoxCollider col = wus.gameObject.GetComponent<BoxCollider>();
            col.enabled = false;

            CloseArmy(troopObj, noneObj);
            UnSelectArmy(selectedbg, unselectedbg);
            NwSlgArmy tempArmy = null;
            // Power is summed only over the slots walked, so at most the first three armies count
            // towards the total.
            if (tempArmys != null && i < tempArmys.Count)
            {
                TotalPoint += tempArmys[i].GetArmyPointForShow();
            }
            switch (tempArmys.Count)
            {
                case 0:
                    // 空
                    break;
                case 1:
                    if (i == 0)
                    {
                        col.enabled = true;
                        OpenArmy(troopObj, noneObj);
                        SelectArmy(selectedbg, unselectedbg);
                        tempArmy = tempArmys[i];
                        DeafultArmy = tempArmys[i];
                        ShowArmyDetail(wus, tempArmy, i);
                    }
                    break;
                case 2:
                    if (i == 0 || i == 1)
                    {
                        col.enabled = true;
                        OpenArmy(troopObj, noneObj);
                        if (i == 0)
                        {
                            SelectArmy(selectedbg, unselectedbg);
                            DeafultArmy = tempArmys[i];
                        }
                        tempArmy = tempArmys[i];
                        ShowArmyDetail(wus, tempArmy, i);
                    }
                    break;
                case 3:
                    if (i == 0 || i == 1 || i == 2)
                    {
                        col.enabled = true;
                        OpenArmy(troopObj, noneObj);
                        if (i == 0)
                        {
                            SelectArmy(selectedbg, unselectedbg);
                            DeafultArmy = tempArmys[i];
                        }
                        tempArmy = tempArmys[i];
                        ShowArmyDetail(wus, tempArmy, i);
                    }
                    break;
                default:
                    break;
            }
        }
        PlayerArmyTotalPower.text = TotalPoint.ToString();
        // The label's own text is used as the format pattern, with the ladder rank filled in.
        PlayerladderRank.text = string.Format(LabelString.GetString(PlayerladderRank), playerData.ladderRank);
        return DeafultArmy;
    }

    /// <summary>
    /// Fills one army slot: tap param, hero portrait and level, power, and up to two unit teams.
    /// </summary>
    void ShowArmyDetail(WalnutUiStructure wus, NwSlgArmy army, int armyIndex)
    {
        GameObject team1Obj = wus.GetObj<GameObject>("team1");
        GameObject soliderNoneObj = wus.GetObj<GameObject>("soldiersNone");
        GameObject solidersObj = wus.GetObj<UIGrid>("soldiers").gameObject;
        UILabel heroLevel = wus.GetObj<UILabel>("heroLevel");

        UIButtonMessage msg = wus.gameObject.GetComponent<UIButtonMessage>();
        if (msg)
        {
            // The param is "heroDbSaveId|armyId|slotIndex"; OnClickArmy parses it back when the
            // slot is tapped.
            msg.strParam = GetSelectArmyParam(army, armyIndex);
        }
        //有英雄的时候，显示头像，第几级
        if (army.m_newHero.PortraitId > 0)
        {
            UISprite heroPortrait = wus.GetObj<UISprite>("heroportrait");
            GlobalFunction.ChangeSpriteAtlas(heroPortrait, army.m_newHero.PortraitId);
            heroLevel.text = string.Format(Global.GetString(20947), army.m_newHero.GetHeroLevel());
        }
        UILabel power = wus.GetObj<UILabel>("power");
        power.text = army.GetArmyPointForShow().ToString();

        Tab_UnitAttribute tab1 = TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
        Tab_UnitAttribute tab2 = TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
        // The soldier area switches to its "none" state only when neither unit id maps to a table
        // entry; one valid unit is enough to show it.
        if (tab1 == null && tab2 == null)
        {
            CloseSoldiers(soliderNoneObj, solidersObj);
        }
        else
        {
            OpenSoldiers(soliderNoneObj, solidersObj);
        }

        if (tab1 != null)
        {
            team1Obj.SetActive(true);
            UISprite team1portrait = wus.GetObj<UISprite>("team1portrait");
            // The unit's portrait comes from its actor prefab entry, reached via GetMySelfPrefabID
            // on the unit table row.
            Tab_ActorPrefab tap_1 = TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(tab1));
            GlobalFunction.ChangeSpriteAtlas(team1portrait, tap_1.Portrait);
            UILabel team1level = wus.GetObj<UILabel>("team1level");
            team1level.text = string.Format(Global.GetString(20947), GlobalFunction.GetUnitLevel(army.m_unit_1.unitId, army.m_unit_1.powLv));
        }
        else
        {
            team1Obj.SetActive(false);
        }

        GameObject team2Obj = wus.GetObj<GameObject>("team2");
        if (tab2 != null)
        {
            team2Obj.SetActive(true);
            UISprite team2portrait = wus.GetObj<UISprite>("team2portrait");
            Tab_ActorPrefab tap_2 = TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(tab2));
            GlobalFunction.ChangeSpriteAtlas(team2portrait, tap_2.Portrait);
            UILabel team2level = wus.GetObj<UILabel>("team2level");
            team2level.text = string.Format(Global.GetString(20947), GlobalFunction.GetUnitLevel(army.m_unit_2.unitId, army.m_unit_2.powLv));
        }
        else
        {
            team2Obj.SetActive(false);
        }

        // Teams were just switched on or off, so the grid is told to lay its children out again.
        wus.GetObj<UIGrid>("soldiers").repositionNow = true;
    }

    /// <summary>
    /// Exactly one of the pair is visible: the soldier grid when isShow is true, the "none"
    /// placeholder otherwise.
    /// </summary>
    void OpenSoldiers(GameObject soldiersNoneObj, GameObject soldiersObj, bool isShow = true)
    {
        soldiersNoneObj.SetActive(!isShow);
        soldiersObj.SetActive(isShow);
    }

    void CloseSoldiers(GameObject soldiersNoneObj, GameObject soldiersObj)
    {
        OpenSoldiers(soldiersNoneObj, soldiersObj, false);
    }
    /// <summary>
    /// Keeps the selected and unselected backgrounds mutually exclusive.
    /// </summary>
    void SelectArmy(GameObject selectedbg, GameObject unselectedbg, bool isSelect = true)
    {
        selectedbg.SetActive(isSelect);
        unselectedbg.SetActive(!isSelect);
    }

    void UnSelectArmy(GameObject selectedbg, GameObject unselectedbg)
    {
        SelectArmy(selectedbg, unselectedbg, false);
    }

    /// <summary>
    /// Shows either the troop content or the empty-slot placeholder, never both.
    /// </summary>
    void OpenArmy(GameObject troopObj, GameObject noneObj, bool isOpen = true)
    {
        troopObj.SetActive(isOpen);
        noneObj.SetActive(!isOpen);
    }

    void CloseArmy(GameObject troopObj, GameObject noneObj)
    {
        OpenArmy(troopObj, noneObj, false);
    }

    void InitArmyList()
    {
        // Cleared first so calling it again does not add the slots twice.
        m_amryObjList.Clear();
        m_amryObjList.Add(army1);
        m_amryObjList.Add(army2);
        m_amryObjList.Add(army3);
    }

    void ShowLadderHeroInfo()
    {
        WalnutUiStructure wus = LadderInfoObj.GetComponent<WalnutUiStructure>();
        UILabel power = wus.GetObj<UILabel>("power");
        UILabel rank = wus.GetObj<UILabel>("rank");
        UIGrid heros = wus.GetObj<UIGrid>("heroGrid");
        GameObject arrowSkill = wus.GetObj<GameObject>("arrowSkill");
        GameObject springSkill = wus.GetObj<GameObject>("springSkill");

        power.text = m_serverLadderData.GetPower().ToString();
        rank.text = string.Format(LabelString.GetString(rank), m_serverLadderData.rank);

        UpdateItemSkill(arrowSkill, m_serverLadderData.arrowItemId);
        UpdateItemSkill(springSkill, m_serverLadderData.springItemId);
        // Clones the grid's first child as a template, once per ladder hero, with UpdateLadderHero
        // filling each copy.
        GlobalFunction.AddCopyChild(heros.gameObject, heros.transform.GetChild(0).gameObject, m_serverLadderData.heroList, UpdateLadderHero);
        heros.repositionNow = true;
        // Checks the first entry and simulates a tap on it, so the panel opens with the first
        // ladder hero's details shown.
        heros.transform.GetChild(0).GetComponent<UICheckbox>().isChecked = true;
        OnClickLadderHero(heros.transform.GetChild(0).GetComponent<UIButtonMessage>().strParam);

        // Called once here so the buttons are right before the first Update tick.
        UpdateLadderAttackCD();
    }

    /// <summary>
    /// When attacking is allowed, shows exactly one of three states: no attacks left shows the
    /// buy-count button; a running cooldown shows the countdown and the pay-to-skip button with its
    /// HC price; otherwise the plain attack button. For example, with 2 attacks left and 90 seconds
    /// of cooldown, the second state is chosen. The no-attacks check comes first, so it wins even
    /// while a cooldown is running.
    /// </summary>
    void UpdateLadderAttackCD()
    {
        // Shows or hides the attack button, the cooldown button and the countdown together; the
        // buy-count button is not part of this switch.
        SwitchAttackBtns(canAttack);
        if (canAttack)
        {
            WalnutUiStructure wus = LadderInfoObj.GetComponent<WalnutUiStructure>();
            UILabel leftCD = wus.GetObj<UILabel>("attackCD");
            GameObject attackBtn = wus.GetObj<GameObject>("attackBtn");
            GameObject attackBtnCD = wus.GetObj<GameObject>("attackBtnCD");
            GameObject attackBuyBtn = wus.GetObj<GameObject>("attackBtnCount");

            int leftCount = LobbyNetworkManager.playerLadder.GetUpdateLeftAttackCount();

            int leftCDTime = LobbyNetworkManager.playerLadder.GetLeftCDTime();
            if (leftCount <= 0)
            {
                attackBuyBtn.SetActive(true);
                attackBtn.SetActive(false);
                attackBtnCD.SetActive(false);
                leftCD.transform.parent.gameObject.SetActive(false);
            }
            else if (leftCDTime > 0)
            {
                leftCD.transform.parent.gameObject.SetActive(true);
                leftCD.text = GlobalFunction.GetTimeStr(leftCDTime);
                attackBtn.SetActive(false);
                attackBtnCD.SetActive(true);
                attackBuyBtn.SetActive(false);
                // The price on the cooldown button is read from the ladder config each time, not
                // cached.
                attackBtnCD.transform.FindChild("Num").GetComponent<UILabel>().text = Global.GetGameConfigInt(Global.GameConfigType.LadderConfig, (int)Global.LadderConfigType.AttackCDHC).ToString();
            }
            else
            {
                leftCD.transform.parent.gameObject.SetActive(false);
                attackBtn.SetActive(true);
                attackBtnCD.SetActive(false);
                attackBuyBtn.SetActive(false);
            }
        }
    }

    void SwitchAttackBtns(bool isShow)
    {
        WalnutUiStructure wus = LadderInfoObj.GetComponent<WalnutUiStructure>();
        UILabel leftCD = wus.GetObj<UILabel>("attackCD");
        GameObject attackBtn = wus.GetObj<GameObject>("attackBtn");
        GameObject attackBtnCD = wus.GetObj<GameObject>("attackBtnCD");

        attackBtn.SetActive(isShow);
        attackBtnCD.SetActive(isShow);
        leftCD.transform.parent.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Fills a ladder item slot with the item table's icon and level; the slot needs child nodes
    /// "Icon" and "Level/Level".
    /// </summary>
    void UpdateItemSkill(GameObject go, int itemId)
    {
        Tab_Item tItem = TableManager.GetItemByID(itemId);

        UISprite icon = go.transform.FindChild("Icon").GetComponent<UISprite>();
        UILabel level = go.transform.FindChild("Level/Level").GetComponent<UILabel>();

        GlobalFunction.ChangeSpriteAtlas(icon, tItem.HaveIcon);
        level.text = string.Format(Global.GetString(20947), tItem.LV);
    }

    void UpdateLadderHero(GameObject go, NwHero hero)
    {
        WalnutUiStructure wus = go.GetComponent<WalnutUiStructure>();
        UISprite icon = wus.GetObj<UISprite>("icon");
        UILabel level = wus.GetObj<UILabel>("level");

        GlobalFunction.ChangeSpriteAtlas(icon, hero.PortraitId);
        level.text = string.Format(Global.GetString(20947), hero.GetHeroLevel());

        // Only the hero's save id is stored, with no '|' parts; OnClickLadderHero takes the first
        // split part, so "1203" is read as hero 1203.
        go.GetComponent<UIButtonMessage>().strParam = hero.HeroDbSaveId.ToString();
    }

    void OnClickLadderHero(string param)
    {
        int heroDbSaveId = int.Parse(param.Split(new char[] { '|' })[0]);

        // Heroes are matched by save id, not by grid position, because allHeros is the list the
        // detail methods index.
        int heroIndex = allHeros.FindIndex(delegate(NwHero s) { return s.HeroDbSaveId == heroDbSaveId; });

        // Same order as OnClickArmy: model, equipment, stats, then skills.
        UIHeroPanel.InitHeroPrefab(heroIndex, allHeros, heroSizeList, Lord);
        InitEquipment(heroIndex);
        InitHeroInfo(heroIndex);
        ShowSkill(heroIndex);
    }

    void OnBuyAttackCD()
    {
        // Without the VIP privilege, the VIP warning for this privilege type is shown instead of
        // any purchase.
        if (!LobbyNetworkManager.playerPrivilege.IsCanBuyLadderAttackCD())
        {
            UIWarningPanel.Show(UIWarningPanel.ShowType.Vip, ((int)PlayerPrivilege.NewPrivilegeType.LadderBuyAttackCD).ToString());
            return;
        }

        int hc = Global.GetGameConfigInt(Global.GameConfigType.LadderConfig, (int)Global.LadderConfigType.AttackCDHC);
        // When CheckGotoBuyHC returns false, the confirm dialog with the price opens; BuyCDConfirm
        // or BuyCDCancel then closes it.
        bool isEnough = GlobalFunction.CheckGotoBuyHC(hc);
        if (!isEnough)
        {
            ShowHCBuyCDWarning();
        }
    }

    void ShowHCBuyCDWarning()
    {
        hcBuyCDWarning.SetActive(true);
        int hc = Global.GetGameConfigInt(Global.GameConfigType.LadderConfig, (int)Global.LadderConfigType.AttackCDHC);
        UILabel label = hcBuyCDWarning.transform.FindChild("HC/Label_HC").GetComponent<UILabel>();
        label.text = string.Format(LabelString.GetString(label), hc);
    }

    /// <summary>
    /// Hides the dialog and sends the purchase. The waiting overlay stays until the cooldown-buy
    /// reply message arrives, which is registered to hide it.
    /// </summary>
    void BuyCDConfirm()
    {
        hcBuyCDWarning.SetActive(false);
        NetworkLadder.SendLadderBattleCDBuy();
        UIGlobalManager.Active.ShowReconnectWaiting(1);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_Battle_CD_Buy);
    }

    void BuyCDCancel()
    {
        hcBuyCDWarning.SetActive(false);
    }

    void OnBuyCount()
    {
        // A VIP level with no allowance at all gets the VIP warning for buying attack counts.
        if (LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyLadderAttackCountNum() <= 0)
        {
            UIWarningPanel.Show(UIWarningPanel.ShowType.Vip, ((int)PlayerPrivilege.NewPrivilegeType.LadderBuyAttackCount).ToString());
            return;
        }

        // Purchases still open = VIP allowance minus purchases already made; for example, an
        // allowance of 5 with 5 bought gives 0, which sends the player to the VIP HC shop.
        int btnLeftCount = LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyLadderAttackCountNum() - LobbyNetworkManager.playerLadder.GetBuyCountNum();
        if (btnLeftCount <= 0)
        {
            //打开战斗次数VIP界面 
            UIGlobalManager.Active.GoToVipHCShop();
            return;
        }
        // The cost comes from the ladder data, so it can differ between purchases.
        int hc = LobbyNetworkManager.playerLadder.GetBuyCountCostHc();
        bool isEnough = GlobalFunction.CheckGotoBuyHC(hc);
        if (!isEnough)
        {
            ShowBuyCountWarning();
        }
    }

    void ShowBuyCountWarning()
    {
        hcBuyCountWarning.SetActive(true);
        int hc = LobbyNetworkManager.playerLadder.GetBuyCountCostHc();
        UILabel label = hcBuyCountWarning.transform.FindChild("HC/Label_HC").GetComponent<UILabel>();
        label.text = string.Format(LabelString.GetString(label), hc);

        UILabel label2 = hcBuyCountWarning.transform.FindChild("Label_Descrip").GetComponent<UILabel>();
        Debug.Log(LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyLadderAttackCountNum());
        // The same remaining-purchases value as in OnBuyCount, shown in the description text.
        int leftCount = LobbyNetworkManager.playerPrivilege.GetCurVipLvCanBuyLadderAttackCountNum() - LobbyNetworkManager.playerLadder.GetBuyCountNum();
        label2.text = string.Format(LabelString.GetString(label2), leftCount);
    }

    /// <summary>
    /// Like BuyCDConfirm, but for buying attack counts and waiting on the count-buy reply.
    /// </summary>
    void BuyCountConfirm()
    {
        hcBuyCountWarning.SetActive(false);
        NetworkLadder.SendLadderBattleCountBuy();
        UIGlobalManager.Active.ShowReconnectWaiting(1);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_Battle_Count_Buy);
    }

    void BuyCountCancel()
    {
        hcBuyCountWarning.SetActive(false);
    }

    void OnAttack()
    {
        // Checked again here because the count can run out between frame refreshes; the alert uses
        // text 26269.
        if (LobbyNetworkManager.playerLadder.GetUpdateLeftAttackCount() <= 0)
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(26269));
            return;
        }

        // Sends the stored ladder entry as the opponent and blocks the UI with the waiting overlay
        // until the battle reply arrives.
        NetworkLadder.SendLadderBattle(m_serverLadderData);
        UIGlobalManager.Active.ShowReconnectWaiting(1);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Ladder_Battle);
    }

    void ClearLastArmyParma()
    {
        m_lastParam = string.Empty;
    }

    /// <summary>
    /// Expects "heroDbSaveId|armyId|slotIndex" as built by GetSelectArmyParam; for example,
    /// "1203|7|1" shows hero 1203 and highlights slot 1. A param equal to the last one is ignored
    /// before it is parsed.
    /// </summary>
    void OnClickArmy(string param)
    {
        if (ReturnWhenClickSameArmy(param))
        {
            return;
        }

        // An empty param, as GetSelectArmyParam returns for a null army, has no '|' and stops
        // here.
        if (!param.Contains("|"))
        {
            Debug.LogError("param is wrong ");
            return;
        }

        int heroDbSaveId = int.Parse(param.Split(new char[] { '|' })[0]);
        int armyId = int.Parse(param.Split(new char[] { '|' })[1]);
        int armyIndex = int.Parse(param.Split(new char[] { '|' })[2]);

        SelectArmyByIndex(armyIndex);

        // The hero is found by save id in allHeros; the resulting index drives all four detail
        // methods below.
        int heroIndex = allHeros.FindIndex(delegate (NwHero s) { return s.HeroDbSaveId == heroDbSaveId; });
        UIHeroPanel.InitHeroPrefab(heroIndex, allHeros, heroSizeList, Lord);
        InitEquipment(heroIndex);
        InitHeroInfo(heroIndex);
        ShowSkill(heroIndex);
    }


    /// <summary>
    /// 显示技能，这里是主将仅仅可以显示技能
    /// </summary>
    /// <param name="heroIndex"></param>
    void ShowSkill(int heroIndex)
    {
        // NPC ladder entries show no skills; the whole skill node is hidden.
        if (IsServerLadderInfo && m_serverLadderData.isNpcData)
        {
            SkillNode.SetActive(false);
        }
        else
        {
            SkillNode.SetActive(true);
            NwHero hero = allHeros[heroIndex];
            List<int> skillItemList = hero.GetHeroAllSkillItemList();
            // Skill i goes into icon slot i and level slot i; each icon and level comes from the
            // item table entry for that skill item.
            for(int i = 0; i < skillItemList.Count; i++)
            {
                int skillItemId = skillItemList[i];
                Tab_Item tab = TableManager.GetItemByID(skillItemId);
                UISprite skillSprite = m_skillIcons[i];
                GlobalFunction.ChangeSpriteAtlas(skillSprite, tab.HaveIcon);
                UILabel skillLevel = m_skillLevels[i];
                skillLevel.text = string.Format(Global.GetString(20947), tab.LV);
            }
        }
    }

    /// <summary>
    /// 当上次选择的和现在的一样的时候。不做任何动作
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    bool ReturnWhenClickSameArmy(string param)
    {
        // The first param after a reset is only stored. After that a param equal to the stored one
        // returns true, and a different one replaces it and returns false.
        if (m_lastParam == string.Empty)
        {
            m_lastParam = param;
        }
        else
        {
            if (m_lastParam == param)
            {
                return true;
            }
            else
            {
                m_lastParam = param;
            }
        }
        return false;
    }

    /// <summary>
    /// Highlights the slot at armyIndex and unhighlights all others.
    /// </summary>
    void SelectArmyByIndex(int armyIndex)
    {
        for (int i = 0; i < m_amryObjList.Count; i++)
        {
            GameObject obj = m_amryObjList[i];
            WalnutUiStructure wus = obj.GetComponent<WalnutUiStructure>();
            GameObject selectedbg = wus.GetObj<GameObject>("selectedbg");
            GameObject unselectedbg = wus.GetObj<GameObject>("unselectedbg");
            if (i == armyIndex)
            {                
                SelectArmy(selectedbg, unselectedbg);
            }
            else
            {
                UnSelectArmy(selectedbg, unselectedbg);
            }
        }
    }


    #region 与HeroDetail相关的函数
    /// <summary>
    /// Fills the hero header and the attribute rows for allHeros[heroIndex].
    /// </summary>
    void InitHeroInfo(int heroIndex)
    {
        NwHero hero = allHeros[heroIndex];
        Hero_Name_Label.text = hero.GetHeroName();
        Tab_UnitAttribute tab =TableManager.GetUnitAttributeByID(hero.UnitId);
        if (tab != null)
        {
            GlobalFunction.ChangeSpriteAtlas(Hero_Icon_Sprit, tab.Portrait);
        }
        else
        {
            Debug.LogError("hero.UnitId is wrong");
            return;
        }
        Hero_Level_Label.text = string.Format(Global.GetString(20947), hero.GetHeroLevel());
        ShowHeroAttrebuteLimit(hero);
    }

    /// <summary>
    /// Resets all five slots to their empty state and clears each slot's stored uuid, so a tap on
    /// an empty slot carries no item from the previous hero.
    /// </summary>
    void ClearEquipmentShow()
    {
        Equipment_Weapon.SetActive(false);
        Equipment_Weapon_Empty.SetActive(true);

        Equipment_Armor.SetActive(false);
        Equipment_Armor_Empty.SetActive(true);

        Equipment_Horn.SetActive(false);
        Equipment_Horn_Empty.SetActive(true);

        Equipment_Flag.SetActive(false);
        Equipment_Flag_Empty.SetActive(true);

        Equipment_Ornament.SetActive(false);
        Equipment_Ornament_Empty.SetActive(true);

        ClearEquipUUid(Equipment_Weapon);
        ClearEquipUUid(Equipment_Armor);
        ClearEquipUUid(Equipment_Horn);
        ClearEquipUUid(Equipment_Flag);
        ClearEquipUUid(Equipment_Ornament);

        UIHeroPanel.ClearEquipRefineShow(EquipObj);
    }

    public void InitEquipment(int heroIndex)
    {
        ClearEquipmentShow();

        NwHero hero = allHeros[heroIndex];

        // Walks every value of the equipment enum and skips MaxNum and anything after it, leaving
        // the real slots.
        foreach (Global.HeroEquipList eT in Enum.GetValues(typeof(Global.HeroEquipList)))
        {
            if (eT >= Global.HeroEquipList.MaxNum)
            {
                continue;
            }

            EquipItem item = null;
            // Ladder heroes carry their own equipment list, while a player's hero is resolved
            // against the player's equip store.
            if (IsServerLadderInfo)
            {
                item = hero.GetEquipItemByTypeFromHeroEquips(eT);
            }
            else
            {
                item = hero.GetEquipItemByTypeAndEquip(eT, m_playerData.Equip);
            }
            // A slot counts as filled only when an item exists and reports itself valid.
            bool validEquip = item != null && item.IsValid();

            switch (eT)
            {
                case Global.HeroEquipList.Weapon:
                    if (!validEquip)
                    {
                        this.Equipment_Weapon.SetActive(false);
                        // An empty slot's rank frame takes the rank-1 colour.
                        this.Equipment_Weapon_Rank.color = UIEquipment.GetEquipColorByRank(1);
                    }
                    else
                    {
                        this.Equipment_Weapon.SetActive(true);
                        SetEquipIcon(item, Equipment_Weapon);
                        UIEquipment.SetSpriteColorByRank(item, this.Equipment_Weapon_Rank);
                        SetEquipUUid(item, Equipment_Weapon);
                    }
                    break;
                case Global.HeroEquipList.Armor:
                    if (!validEquip)
                    {
                        this.Equipment_Armor.SetActive(false);
                        this.Equipment_Armor_Rank.color = UIEquipment.GetEquipColorByRank(1);
                    }
                    else
                    {
                        this.Equipment_Armor.SetActive(true);
                        SetEquipIcon(item, Equipment_Armor);
                        UIEquipment.SetSpriteColorByRank(item, this.Equipment_Armor_Rank);
                        SetEquipUUid(item, Equipment_Armor);
                    }
                    break;
                case Global.HeroEquipList.Horn:
                    if (!validEquip)
                    {
                        this.Equipment_Horn.SetActive(false);
                        this.Equipment_Horn_Rank.color = UIEquipment.GetEquipColorByRank(1);
                    }
                    else
                    {
                        this.Equipment_Horn.SetActive(true);
                        SetEquipIcon(item, Equipment_Horn);
                        UIEquipment.SetSpriteColorByRank(item, this.Equipment_Horn_Rank);
                        SetEquipUUid(item, Equipment_Horn);
                    }
                    break;
                case Global.HeroEquipList.Flag:
                    if (!validEquip)
                    {
                        this.Equipment_Flag.SetActive(false);
                        this.Equipment_Flag_Rank.color = UIEquipment.GetEquipColorByRank(1);
                    }
                    else
                    {
                        this.Equipment_Flag.SetActive(true);
                        SetEquipIcon(item, Equipment_Flag);
                        UIEquipment.SetSpriteColorByRank(item, this.Equipment_Flag_Rank);
                        SetEquipUUid(item, Equipment_Flag);
                    }
                    break;
                case Global.HeroEquipList.Ornaments:
                    if (!validEquip)
                    {
                        this.Equipment_Ornament.SetActive(false);
                        this.Equipment_Ornament_Rank.color = UIEquipment.GetEquipColorByRank(1);
                    }
                    else
                    {
                        this.Equipment_Ornament.SetActive(true);
                        SetEquipIcon(item, Equipment_Ornament);
                        UIEquipment.SetSpriteColorByRank(item, this.Equipment_Ornament_Rank);
                        SetEquipUUid(item, Equipment_Ornament);
                    }
                    break;
                default:
                    Debug.LogError("wrong type");
                    break;
            }
        }

        // Refine stars are drawn from the hero alone in ladder mode, and with the player's equip
        // store otherwise.
        if (IsServerLadderInfo)
        {
            UIHeroPanel.ShowEquipRefineStar(hero, EquipObj, null, true);
        }
        else
        {
            UIHeroPanel.ShowEquipRefineStar(hero, EquipObj, m_playerData.Equip, false);
        }
    }

    /// <summary>
    /// The uuid is stored on the button of the slot's parent, and ShowEquipment takes a uuid in the
    /// same form; without that button nothing is stored.
    /// </summary>
    private void SetEquipUUid(EquipItem equip, GameObject equipment)
    {
        UIButtonMessage bs = equipment.transform.parent.GetComponent<UIButtonMessage>();
        if (bs)
        {
            bs.strParam = equip.equipUuid;
        }
    }

    private void ClearEquipUUid(GameObject equipment)
    {
        UIButtonMessage bs = equipment.transform.parent.GetComponent<UIButtonMessage>();
        if (bs)
        {
            bs.strParam = string.Empty;
        }
    }

    /// <summary>
    /// Slot objects need an "Icon" child; its sprite comes from the item table entry for the
    /// equipment id.
    /// </summary>
    private void SetEquipIcon(EquipItem equip, GameObject equipObj)
    {
        UISprite icon = equipObj.transform.FindChild("Icon").GetComponent<UISprite>();
        Tab_Item tab = TableManager.GetItemByID(equip.id);
        GlobalFunction.ChangeSpriteAtlas(icon, tab.HaveIcon);
    }
    #endregion

    /// <summary>
    /// 按照一定的顺序来排列所有的英雄
    /// 第一顺序：配置编辑的英雄
    /// 第二顺序：未配置编辑的英雄
    /// 第三顺序：其他武将
    /// </summary>
    void InitAllHeros()
    {
        allHeros = GetSortedHeroList();
    }

    List<NwHero> GetSortedHeroList()
    {
        // Ladder mode keeps the server's hero order. Otherwise heroes in armies come first, in
        // army order, then owned heroes not in an army, then every hero in the save table not yet
        // in the list, built fresh from table data. For example, armies with heroes 5 and 2, owned
        // heroes 2, 5 and 9, and table ids 2, 5, 9 and 11 give 5, 2, 9, 11.
        List<NwHero> sortedHeros = new List<NwHero>();
        if (IsServerLadderInfo)
        {
            foreach(NwHero hero in m_serverLadderData.heroList)
            {
                sortedHeros.Add(hero);
            }
        }
        else
        {
            //添加编组的英雄
            foreach (NwSlgArmy nsa in m_playerData.Army.GetArmyList())
            {
                sortedHeros.Add(m_playerData.Hero.GetHeroByDbSaveId(nsa.m_newHero.HeroDbSaveId));
            }

            //添加没有编组，但是已经配置的
            List<NwHero> notArmyButConfigedHeros = new List<NwHero>();
            foreach (NwHero hero in m_playerData.Hero.heroLists)
            {
                // Duplicates are detected by HeroDbSaveId, so a hero already placed in an earlier
                // group is not added again.
                if (!sortedHeros.Exists(s => s.HeroDbSaveId == hero.HeroDbSaveId))
                {
                    notArmyButConfigedHeros.Add(hero);
                }
            }
            foreach (NwHero hero in notArmyButConfigedHeros)
            {
                sortedHeros.Add(hero);
            }

            //添加其他武将
            List<NwHero> otherHeros = new List<NwHero>();
            foreach (int dbSaveId in TableManager.GetDBHeroSave().Keys)
            {
                if (!sortedHeros.Exists(s => s.HeroDbSaveId == dbSaveId))
                {
                    // These heroes are not owned; their data comes only from the table row for
                    // this save id.
                    NwHero hero = new NwHero();
                    hero.InitDataFromTable(dbSaveId);
                    otherHeros.Add(hero);
                }
            }
            foreach (NwHero hero in otherHeros)
            {
                sortedHeros.Add(hero);
            }
        }

        return sortedHeros;
    }

    /// <summary>
    /// Builds the same param a tap on the slot would send, so the default army is shown through
    /// OnClickArmy.
    /// </summary>
    void ShowHeroInfo(NwSlgArmy defaultArmy, int armyIndex)
    {
        string param = GetSelectArmyParam(defaultArmy, armyIndex);
        OnClickArmy(param);
    }

    string GetSelectArmyParam(NwSlgArmy army, int armyIndex)
    {
        // A null army gives an empty param, which OnClickArmy rejects.
        if (army == null)
        {
            Debug.LogError("army is null");
            return string.Empty;
        }
        return army.m_newHero.HeroDbSaveId + "|" + army.GetArmyId() + "|" + armyIndex;
    }

    void ShowEquipment(string equipItemUuid)
    {
        // In ladder mode every ladder hero's equipment is searched and the first item with the
        // uuid is shown; otherwise the uuid is looked up in the player's equip store. When nothing
        // matches, no tip opens.
        if (IsServerLadderInfo)
        {
            foreach (NwHero hero in m_serverLadderData.heroList)
            {
                foreach (EquipItem item in hero.equipList)
                {
                    if (item.equipUuid == equipItemUuid)
                    {
                        UIEquipTips.Active.ShowEquip(item);
                        return;
                    }
                }
            }
        }
        else
        {
            EquipItem equip = m_playerData.Equip.GetEquipItemByUuid(equipItemUuid);
            if (equip != null)
            {
                UIEquipTips.Active.ShowEquip(equip);
            }
        }
    }
}
