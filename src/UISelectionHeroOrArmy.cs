/*
 * Builds a popup that lists heroes or army troops in rows by race, lets the player pick an
 * unlocked one, and hands the pick to whichever panel is open. InitUIData plays the appear
 * animation and fills m_RaceIconList from the race-sorted troops. ShowHeroList and ShowArmyList
 * read that list for each row's race icon, so InitUIData must run before either of them. Both
 * views share one layout: a grid of m_RaceCount + 1 rows whose row 0 is hidden, and rows of
 * m_UnitCountInOneRace + 3 cells whose first two are hidden, whose third shows the race and whose
 * rest show units. Each unit cell's button gets a "lock|id" or "unlock|id" string, the form that
 * OnSwitchHero and OnSwitchArmy split on '|'.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UISelectionHeroOrArmy : UIControl
{
    public GameObject ListObj;
    public GameObject HeroObj;
    public GameObject ArmyObj;

    public UIGrid HeroGrid;
    public UIGrid ArmyGrid;

    public UIGrid HeroLineGrid;
    public UIGrid ArmyLineGrid;
    public GameObject HeroTemplete;
    public GameObject ArmyTemplete;

    public GameObject HeroRaceIconTemplete;
    public GameObject ArmyRaceIconTemplete;

    /// <summary>
    /// Three unit cells per race row. With m_RaceCount this fixes the grid at 5 × 3 = 15 units,
    /// which ShowArmyList requires exactly and ShowHeroList indexes up to.
    /// </summary>
    private int m_UnitCountInOneRace = 3;
    private int m_RaceCount = 5;

    /// <summary>
    /// Filled in race-sorted troop order after de-duplication, so row N's race icon is the Nth distinct
    /// Portrait met in the sorted troop list; fewer than m_RaceCount distinct values would make the row
    /// loop index past the end.
    /// </summary>
    private List<int> m_RaceIconList = new List<int>();

    public static UISelectionHeroOrArmy Active = null;

    void Awake()
    {
        // Each Awake overwrites the static, so Active points at the most recently awakened
        // instance; nothing in this class resets it.
        Active = this;
    }

    public override void InitUIData(Int32 fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        PlayAppearAnimation();
        InitRaceIconList();
    }

    private void InitRaceIconList()
    {
        m_RaceIconList.Clear();

        // Sorts a new list with the same comparer ShowArmyList uses, so the distinct Portraits
        // come out in the same race order as the troop rows.
        List<NwArmyTroop> armys = new List<NwArmyTroop>(LobbyNetworkManager.playerArmyTroop.GetArmyTroopList());
        armys.Sort(GlobalFunction.SortArmyTroopRaceFunc);
        for (int troopIndex = 0; troopIndex < armys.Count; troopIndex++)
        {
            Tab_UnitAttribute attribute = TableManager.GetUnitAttributeByID((int)armys[troopIndex].m_UnitAttributeid);
            // Keeps only the first occurrence of each Portrait; for example, sorted portraits 7,
            // 7, 7, 9, 9, 9 give [7, 9].
            if (!m_RaceIconList.Contains(attribute.Portrait))
            {
                m_RaceIconList.Add(attribute.Portrait);
            }
        }
    }

    /// <summary>
    /// 显示武将列表
    /// </summary>
    public void ShowHeroList()
    {
        ShowHeroObj(true);
        // Owned heroes plus table-built placeholders, sorted by race; the cell lookup below needs
        // at least 15 entries or heroes[index] throws ArgumentOutOfRangeException.
        List<NwHero> heroes = GetSortedHeroList();

        // Only tops the grid up to m_RaceCount + 1 rows and never removes any, so reopening the
        // list reuses the rows built last time.
        AddChildToGrid(HeroGrid, HeroLineGrid);

        for (int heroLineIndex = 0; heroLineIndex < HeroGrid.transform.childCount; heroLineIndex++)
        {
            GameObject heroRace = HeroGrid.transform.GetChild(heroLineIndex).gameObject;
            // Row 0 stays hidden; race rows start at child 1, so row r uses raceIndex r - 1.
            if (heroLineIndex == 0)
            {
                heroRace.SetActive(false);
            }
            else
            {
                // Zero-padded names ("01" to "05") make alphabetical order match child order.
                heroRace.name = heroLineIndex.ToString("00");
                heroRace.SetActive(true);
                UIGrid grid = heroRace.GetComponent<UIGrid>();
                AddChildToLineGrid(heroRace, HeroRaceIconTemplete, HeroTemplete);
                for (int heroIndex = 0; heroIndex < heroRace.transform.childCount; heroIndex++)
                {
                    GameObject heroHead = heroRace.transform.GetChild(heroIndex).gameObject;
                    // Cells 0 and 1 stay hidden, cell 2 is the race icon named "00", and cells 3
                    // onward hold units named "01" upward.
                    if (heroIndex == 0 || heroIndex == 1)
                    {
                        heroHead.SetActive(false);
                    }
                    else
                    {
                        heroHead.name = (heroIndex - 2).ToString("00");
                        heroHead.SetActive(true);
                        int raceIndex = heroLineIndex - 1;
                        // Units start at cell 3, so cell 3 is the race's first unit, index 0.
                        int heroAttributeIndex = heroIndex - 3;

                        if (heroIndex == 2)
                        {
                            // 种族
                            UISprite spRace = heroHead.GetComponent<UISprite>();
                            GlobalFunction.ChangeSpriteAtlas(spRace, m_RaceIconList[raceIndex]);
                        }
                        else
                        {
                            UIButtonMessage btn = heroHead.GetComponent<UIButtonMessage>();
                            WalnutUiStructure ws = heroHead.GetComponent<WalnutUiStructure>();
                            UISprite spIcon = ws.GetObj<UISprite>("icon");

                            UISprite spUsing = ws.GetObj<UISprite>("using");
                            UISprite spLock = ws.GetObj<UISprite>("lock");

                            GameObject spNew = ws.GetObj<GameObject>("new");

                            // Row-major index into the race-sorted list; for example, row 2, cell
                            // 4 gives raceIndex 1 and heroAttributeIndex 1, so index = 1 × 3 + 1 =
                            // 4.
                            int index = raceIndex * m_UnitCountInOneRace + heroAttributeIndex;
                            NwHero hero = heroes[index];

                            // The 'new' badge is keyed by unlock type Hero and the HeroDbSaveId
                            // string, the same key OnSwitchHero clears when the hero is picked.
                            spNew.SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, hero.HeroDbSaveId.ToString()));

                            Tab_DBHeroSave tabHero = TableManager.GetDBHeroSaveByID(hero.HeroDbSaveId);

                            SetHeroIcon(spIcon, hero);
                            // Lock depends on ownership, so the table-built placeholders from
                            // GetSortedHeroList come out locked and tinted red.
                            bool isLock = SetHeroLock(spLock, hero, spIcon);

                            // The lock prefix lets OnSwitchHero drop taps on locked heroes without
                            // another lookup.
                            btn.strParam = (isLock ? "lock" : "unlock") + "|" + hero.HeroDbSaveId.ToString();

                            SetHeroUsing(spUsing, hero);
                        }
                    }
                }
                // Each row is repositioned after its cells are activated, and the outer grid only
                // after every row is done.
                grid.Reposition();
            }
        }

        HeroGrid.Reposition();
    }

    /// <summary>
    /// 给武将行列添加Child至m_UnitCountInOneRace + 3个
    /// </summary>
    private void AddChildToLineGrid(GameObject childGridObj, GameObject raceIconTemplete, GameObject templete)
    {
        // Only adds children and never removes any. The race icon is just the first added child,
        // so it lands at index 2 only when the row starts with two children: then count = 3 + 3 -
        // 2 = 4, giving the icon at 2 and three unit cells at 3 to 5.
        if (childGridObj.transform.childCount < m_UnitCountInOneRace + 3)
        {
            int count = m_UnitCountInOneRace + 3 - childGridObj.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                if (i == 0)
                {
                    Vector3 vec = raceIconTemplete.transform.localScale;
                    GameObject go = NGUITools.AddChild(childGridObj, raceIconTemplete.gameObject, false);
                    // Copies the template's localScale back onto the new race icon, so it keeps
                    // the template's size.
                    go.transform.localScale = vec;
                }
                else
                {
                    NGUITools.AddChild(childGridObj, templete.gameObject, false);
                }
            }
        }
    }

    private void AddChildToGrid(UIGrid grid, UIGrid lineTemplete)
    {
        // Clones lineTemplete until the grid has m_RaceCount + 1 children; for example, 2 existing
        // rows give 6 - 2 = 4 new ones, and 6 or more rows add none.
        if (grid.transform.childCount < m_RaceCount + 1)
        {
            int count = m_RaceCount + 1 - grid.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                NGUITools.AddChild(grid.gameObject, lineTemplete.gameObject, false);
            }
        }
    }

    private void SetHeroUsing(UISprite spUsing, NwHero hero)
    {
        List<NwSlgArmy> armys = LobbyNetworkManager.playerArmy.GetArmyList();

        // A hero is in use when any army's m_newHero has the same HeroDbSaveId.
        bool isUsing = armys.Exists(s => s.m_newHero.HeroDbSaveId == hero.HeroDbSaveId);

        spUsing.gameObject.SetActive(isUsing);
    }

    /// <summary>
    /// spIcon is the lock marker and heroIcon is the portrait. Returns true when the hero is
    /// missing from the player's hero list, which also shows the marker and tints the portrait red.
    /// </summary>
    private bool SetHeroLock(UISprite spIcon, NwHero hero, UISprite heroIcon)
    {
        bool isHave = LobbyNetworkManager.playerHero.heroLists.Exists(s => s.HeroDbSaveId == hero.HeroDbSaveId);

        spIcon.gameObject.SetActive(!isHave);

        heroIcon.color = isHave ? Color.white : Color.red;

        return !isHave;
    }

    private static void SetHeroIcon(UISprite spIcon, NwHero hero)
    {
        GlobalFunction.ChangeSpriteAtlas(spIcon, hero.PortraitId);
    }

    private void ShowHeroObj(bool isShowHero)
    {
        // The two sub-panels are toggled together, so exactly one of the hero and army views is
        // shown.
        HeroObj.SetActive(isShowHero);
        ArmyObj.SetActive(!isShowHero);
    }

    private void SetArmyIcon(UISprite portrait, NwArmyTroop troop)
    {
        Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID((int)troop.m_UnitAttributeid);
        // The portrait comes from the actor prefab row that GetMySelfPrefabID picks for the unit
        // attribute, not from the attribute row itself.
        Tab_ActorPrefab prefab = TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(unitAttribute));
        GlobalFunction.ChangeSpriteAtlas(portrait, prefab.Portrait);
    }

    private void PlayAppearAnimation()
    {
        Animation ani = ListObj.GetComponent<Animation>();
        ActiveAnimation.Play(ani, "List_Appear", AnimationOrTween.Direction.Forward);
    }

    private void PlayDisppearAnimation()
    {
        Animation ani = ListObj.GetComponent<Animation>();
        ActiveAnimation.Play(ani, "List_Disappear", AnimationOrTween.Direction.Forward);
    }

    /// <summary>
    /// 显示军队列表
    /// </summary>
    public void ShowArmyList()
    {
        ShowHeroObj(false);
        List<NwArmyTroop> armys = LobbyNetworkManager.playerArmyTroop.GetArmyTroopList();
        armys.Sort(GlobalFunction.SortArmyTroopRaceFunc);

        // The troops must fill the grid exactly; any other count only logs and leaves the army
        // grid as it was.
        if (armys.Count != (m_RaceCount * m_UnitCountInOneRace))
        {
            Debug.Log("armys.Count != (m_RaceCount * m_UnitCountInOneRace)");
            return;
        }

        AddChildToGrid(ArmyGrid, ArmyLineGrid);

        for (int armyLineIndex = 0; armyLineIndex < ArmyGrid.transform.childCount; armyLineIndex++)
        {
            // Same row and cell layout as ShowHeroList; only the data source, badge key and lock
            // rule differ.
            GameObject heroRace = ArmyGrid.transform.GetChild(armyLineIndex).gameObject;
            if (armyLineIndex == 0)
            {
                heroRace.SetActive(false);
            }
            else
            {
                heroRace.name = armyLineIndex.ToString("00");
                heroRace.SetActive(true);
                UIGrid grid = heroRace.GetComponent<UIGrid>();
                AddChildToLineGrid(heroRace, ArmyRaceIconTemplete, ArmyTemplete);
                for (int troopIndex = 0; troopIndex < heroRace.transform.childCount; troopIndex++)
                {
                    GameObject heroHead = heroRace.transform.GetChild(troopIndex).gameObject;
                    if (troopIndex == 0 || troopIndex == 1)
                    {
                        heroHead.SetActive(false);
                    }
                    else
                    {
                        heroHead.name = (troopIndex - 2).ToString("00");
                        heroHead.SetActive(true);
                        int raceIndex = armyLineIndex - 1;
                        int heroAttributeIndex = troopIndex - 3;

                        if (troopIndex == 2)
                        {
                            // 种族
                            UISprite spRace = heroHead.GetComponent<UISprite>();
                            GlobalFunction.ChangeSpriteAtlas(spRace, m_RaceIconList[raceIndex]);
                        }
                        else
                        {
                            WalnutUiStructure ws = heroHead.GetComponent<WalnutUiStructure>();

                            UIButtonMessage btn = heroHead.GetComponent<UIButtonMessage>();

                            UISprite portrait = ws.GetObj<UISprite>("icon");
                            UISprite spUsing = ws.GetObj<UISprite>("using");
                            UISprite spLock = ws.GetObj<UISprite>("lock");
                            GameObject spNew = ws.GetObj<GameObject>("new");

                            int index = raceIndex * m_UnitCountInOneRace + heroAttributeIndex;
                            NwArmyTroop army = armys[index];
                            // The 'new' badge here is keyed by unlock type Troop and the troop's
                            // m_id.
                            spNew.SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop, army.m_id.ToString()));

                            SetArmyIcon(portrait, army);
                            // Unlike heroes, the troop lock comes from the troop's own m_enable
                            // flag rather than from ownership.
                            bool isLock = SetArmyLock(spLock, army, portrait);

                            btn.strParam = (isLock ? "lock" : "unlock") + "|" + army.m_id.ToString();
                            SetArmyUsing(spUsing, army);
                        }
                    }
                }
                grid.Reposition();
            }
        }

        ArmyGrid.Reposition();
    }

    private void SetArmyUsing(UISprite spLock, NwArmyTroop army)
    {
        List<NwSlgArmy> armys = LobbyNetworkManager.playerArmy.GetArmyList();

        // The parameter named spLock is the 'using' marker here. A troop counts as in use when
        // either unit slot of any army holds its m_UnitAttributeid.
        bool isUsing = armys.Exists(s => s.m_unit_1.unitId == army.m_UnitAttributeid || s.m_unit_2.unitId == army.m_UnitAttributeid);

        spLock.gameObject.SetActive(isUsing);
    }

    private bool SetArmyLock(UISprite spLock, NwArmyTroop army, UISprite armyIcon)
    {
        bool isLock = false;
        // Only m_enable == 1 unlocks; 0 or any other value shows the lock marker and a red tint.
        if (army.m_enable == 1)
        {
            // 解锁
            armyIcon.color = Color.white;
            spLock.gameObject.SetActive(false);
        }
        else
        {
            // 未解锁
            armyIcon.color = Color.red;
            spLock.gameObject.SetActive(true);
            isLock = true;
        }
        return isLock;
    }

    #region UI事件相应

    /// <summary>
    /// 点击关闭
    /// </summary>
    private void OnClose()
    {
        PlayDisppearAnimation();
        // Invoke finds CloseUi by name, so renaming that method silently stops the close. The 0.5
        // s delay lets the disappear animation play before the UI closes.
        Invoke("CloseUi", 0.5f);
    }

    /// <summary>
    /// 点击切换武将
    /// </summary>
    private void OnSwitchHero(string param)
    {
        // Expects "lock|id" or "unlock|id"; anything without '|' is logged and ignored.
        if (string.IsNullOrEmpty(param) || !param.Contains("|"))
        {
            Debug.Log("param:"+param);
            Debug.LogError("param is wrong");
            return;
        }

        // Taps on locked heroes end here with no feedback.
        bool isLock = param.Split('|')[0] == "lock";
        if (isLock)
        {
            return;
        }

        int hero_id;

        if (int.TryParse(param.Split('|')[1], out hero_id))
        {
            // Clears the 'new' badge first, so the next ShowHeroList hides it for this hero.
            PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, hero_id.ToString(), false);

            // Each panel below is checked on its own; every one that is active in the hierarchy
            // receives the hero and calls OnClose.
            if (UIHeroPanel.Active && UIHeroPanel.Active.gameObject.activeInHierarchy)
            {
                UIHeroPanel.SetDefaultHero(hero_id);

                UIHeroPanel.Active.Refresh();
                UIHeroPanel.Active.CheckShowTutorialArrow();
                OnClose();
            }

            if (UIEquipment.Active && UIEquipment.Active.gameObject.activeInHierarchy)
            {
                List<NwHero> heroes = GetSortedHeroList();
                // Searches the full list, so placeholders are found too; Find returns null when no
                // entry has this id.
                NwHero hero = heroes.Find(s => s.HeroDbSaveId == hero_id);
                UIEquipment.Active.ShowEquipmentByCurrentType(hero);
                OnClose();
            }

            if (UIHeroExp.Active && UIHeroExp.Active.gameObject.activeInHierarchy)
            {
                UIHeroExp.Active.SwitchHero(hero_id);
                OnClose();
            }

            if (UIHeroLimitAttribute.Active && UIHeroLimitAttribute.Active.gameObject.activeInHierarchy)
            {
                UIHeroLimitAttribute.Active.SwitchHero(hero_id);
                OnClose();
            }

            if (UIUnitSkillControl.Active && UIUnitSkillControl.Active.gameObject.activeInHierarchy)
            {
                UIUnitSkillControl.Active.RefreshSelectHero(hero_id);
                OnClose();
            }
        }
        else
        {
            Debug.LogError("param is wrong,not int value");
        }
    }

    private void OnSwitchArmy(string param)
    {
        if(string.IsNullOrEmpty(param))
        {
            Debug.LogError("param is null");
            return;
        }

        bool isLock = param.Split('|')[0] == "lock";
        if (isLock)
        {
            return;
        }

        int army_id;

        // Index 1 exists only when the string contains '|'.
        if (int.TryParse(param.Split('|')[1], out army_id))
        {
            // Acts only while the skill-control panel is open. The troop save row gives the unit
            // attribute, the train control is reset to that unit and troop with its camera turned
            // off, and the skill panel is re-initialised before closing.
            if (UIUnitSkillControl.Active && UIUnitSkillControl.Active.gameObject.activeInHierarchy)
            {
                Tab_DBArmyTroopSave tabArmy = TableManager.GetDBArmyTroopSaveByID(army_id);
                Tab_UnitAttribute attribute = TableManager.GetUnitAttributeByID(tabArmy.UnitAttributeId);
                UITrainControl.SetDefaultIndexByUnitId(tabArmy.UnitAttributeId);
                UITrainControl.Active.InitUIData(0, attribute.DBSaveId);
                int index = UITrainControl.Active.GetIndexByTroopId(army_id);
                UITrainControl.Active.ChooseTrainUnit(index);

                UITrainControl.Active.EnableCamera(false);

                UIUnitSkillControl.Active.InitUIData(0, 0);
                OnClose();

                // The badge cleared here is keyed by the unit attribute's DBSaveId.
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop, attribute.DBSaveId.ToString(), false);
            }
        }
        else
        {
            Debug.LogError("param is wrong,not int value");
        }
    }

    private void CloseUi()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_SelectionHeroOrArmy, true);
    }

    #endregion

    /// <summary>
    /// Example: owned ids {1, 2} and table ids {1, 2, 3} give owned heroes 1 and 2 plus a
    /// table-built hero 3, all sorted by race.
    /// </summary>
    public static List<NwHero> GetSortedHeroList()
    {
        List<NwHero> unSort = new List<NwHero>();
        foreach (NwHero hero in LobbyNetworkManager.playerHero.heroLists)
        {
            unSort.Add(hero);
        }
        // 武将
        foreach (int dbSaveId in TableManager.GetDBHeroSave().Keys)
        {
            // An owned entry wins, so each table id appears once, and it is the owned instance
            // whenever the player has one.
            if (!unSort.Exists(s => s.HeroDbSaveId == dbSaveId))
            {
                NwHero hero = new NwHero();
                hero.InitDataFromTable(dbSaveId);

                unSort.Add(hero);
            }
        }

        unSort.Sort(GlobalFunction.SortHeroRaceFunc);
        return unSort;
    }
}
