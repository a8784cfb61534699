/*
 * Runs the troop editing screen. It picks an army, fills its two unit slots from recruitable troop
 * types grouped by class, and sets pending recruit counts per slot. It also dismisses or replaces
 * slot units, swaps the slot order, changes the army's hero and shows army stats. UpdateUI
 * rebuilds the class unit lists, the resource snapshot and TroopInfo.troopData from the network
 * player data. Most other methods read that snapshot through m_indexChooseArmy, so it must be
 * built before slot, cost or preview queries. Changes go to the server as messages and RefreshUI
 * rebuilds the view afterwards. EnterState decides which unit icon actors stay shown, and the
 * tutorial methods chain handlers onto FeatureTutorial steps.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;
using System.Linq;
using System;

/// <summary>
/// The static Active points at the live instance. The static fields DefaultSelectIndex,
/// CurEnemyRaceID, isHeroOpen and selArmyId let other screens set requests before this one opens,
/// and ReleaseUIData resets them.
/// </summary>
public class UITroopControl : UIControl
{
    /// <summary>
    /// Of these states, only ChangeUnit has begin and end handling. DismissWarning and
    /// ReplaceTroopWarning decide which request ConfirmDismiss sends, and the rest are only stored
    /// in m_currState.
    /// </summary>
    public enum UIState
    {
        None = 0,
        Normal = 1,
        ChangeUnit = 2,             //预备替换部队
        AfterChooseUnit = 3,        //选择兵种后
        AddUnitNum = 4,             //增补兵种数量
        ExceededMaxLimit = 5,       //超过兵团总数上限
        RecruitCostWarning = 6,     //招募兵种成本不够
        DismissWarning = 7,         //遣散部队警告
        ReplaceTroopWarning = 8,    //替换部队警告
    }

    /// <summary>
    /// Changed only through EnterState, except ReleaseUIData, which sets None directly without
    /// running EndState.
    /// </summary>
    public UIState m_currState = UIState.Normal;
    /// <summary>
    /// 0-based index of the chosen army. GetArmy is always called with this plus one, while
    /// TroopInfo.troopData and the camera map key use it as is.
    /// </summary>
    [HideInInspector]
    public int m_indexChooseArmy = 0;
    /// <summary>
    /// Slot being changed, dismissed or replaced. Only 0 and 1 map to a portrait in ChangeUnit and
    /// RecoverPortrait, and callers reset it to 0 after each flow ends.
    /// </summary>
    [HideInInspector]
    public int m_indexChangeUnit = 0;
    /// <summary>
    /// Position of the picked unit in the current class list, or -1 for none. It is only meaningful
    /// together with m_currClass, so ChooseClass resets it.
    /// </summary>
    [HideInInspector]
    public int m_indexChooseUnit = -1;

    public GameObject heroPanel;                                //选择英雄面板
    public List<UILabel> heroAttributeList = new List<UILabel>();
    public GameObject armyInfoPanel;                            //部队属性面板
    public GameObject armyInfoBtn;
    public UILabel armyInfoLabel;
    public Animation armyInfoAnim;
    public List<UICheckbox> armyCheckboxList = new List<UICheckbox>();
    public GameObject RecruitSlider1;
    public GameObject RecruitSlider2;
    public GameObject ConfirmAddNum;
    public GameObject ConfirmAddNumDisable;
    public GameObject CancelAddNum;
    public GameObject CancelAddNumDisable;
    public GameObject ChooseUnitList;
    public GameObject ArmyUnitPortrait1;
    public GameObject ArmyUnitPortrait2;
    public GameObject ConfirmWarning;
    public GameObject DismissWarning;
    public GameObject ExceedWarning;
    public GameObject BlackCover;
    public UIPanel listPanel;
    public UILabel heroSPLabel;         //英雄编队体力值属性
    public UILabel armyPointLabel;      //部队能量属性
    /// <summary>
    /// Indexed by a unit's position in the current class list when RefreshUnitIconRender redirects
    /// an army unit's icon camera.
    /// </summary>
    public RenderTexture[] ChooseUnitIconTexture = new RenderTexture[5];
    /// <summary>
    /// Indexed by army slot, 0 or 1, as the fallback render target for a slot unit's icon camera.
    /// </summary>
    public RenderTexture[] ArmyUnitIconTexture = new RenderTexture[6];
    /// <summary>
    /// Its m_armyUnitPanelList is walked in slot order, so panel i belongs to slot i in
    /// CloseChooseUnit.
    /// </summary>
    public TriggerByData unitTriggerByData;

    public GameObject heroInfo;
    public GameObject[] ArmySelectors;              //部队选择栏

    /// <summary>
    /// These three counts are a snapshot taken in UpdateUI, and ConfirmRecruit compares costs
    /// against them rather than asking for live values.
    /// </summary>
    public int m_currSoliderNum = 0;                //招募前-士兵现有数量
    public int m_currCoinsNum = 0;                  //招募前-资金
    public int m_currSoulNum = 0;                   //招募前-灵魂之源
    public UILabel dismissSoldier;//遣散--士兵
    public UILabel dismissCoin;//遣散--资金
    public UILabel dismissMetal;//遣散--金属
    public int m_currClass = 0;     //当前选择的兵种类型
    public int m_currUnit;

    public List<Unit> m_ChooseUnitList = new List<Unit>();                    //兵种选择列表
    /// <summary>
    /// Update restarts the idle loop of each live actor here, and RefreshActorMap drops entries
    /// whose actor has become null.
    /// </summary>
    public Dictionary<string, Actor> m_iconActorMap = new Dictionary<string, Actor>();        //<iconPrefab, actor>兵种选择列表，和队伍当前兵种对应的列表
    /// <summary>
    /// Keys pack army index and slot as armyIndex * 2 + slot. UpdateUI clears the map on every
    /// rebuild.
    /// </summary>
    public Dictionary<int, GameObject> m_armyUnitCameraMap = new Dictionary<int, GameObject>();   //部队兵种actor相机

    /// <summary>
    /// The order of this list decides which class opens by default, both in UpdateUI and in
    /// ChangeUnit, and every id in it gets a key in m_ChooseUnitMap.
    /// </summary>
    public List<int> m_classList = new List<int>();
    /// <summary>
    /// Rebuilt by UpdateUI with one list per class id in m_classList, holding recruitable units in
    /// race-sorted order.
    /// </summary>
    public Dictionary<int, List<Unit>> m_ChooseUnitMap = new Dictionary<int, List<Unit>>();        //兵种选择列表
    /// <summary>
    /// Count of units still flagged new per class. It is rebuilt by UpdateUI and decremented by
    /// UnitBeChoose.
    /// </summary>
    public Dictionary<int, int> m_newNumMap = new Dictionary<int, int>();
    /// <summary>
    /// One pending count per slot, sized from MaxArmyUnitNum when the instance is created.
    /// GetLackNum, AddNum and CheckRecruitNumOK read slots 0 and 1 directly.
    /// </summary>
    private int[] m_addRecruitNum = new int[MaxArmyUnitNum];        //即将增补的士兵个数
    private string m_idleActionName = Global.ActionIdleUI;
    public GameObject unitCurrentNum1;
    public GameObject unitCurrentNum2;
    /// <summary>
    /// Set by StartChangePostion and cleared by the first RefreshUI that runs while the screen is
    /// active, which then swaps the pending counts.
    /// </summary>
    private bool isChangingPos = false;

    public GameObject armyList;

    public GameObject unitPanel1;
    public GameObject unitPanel2;

    public GameObject BGCollider;

    public UICheckbox formation1;
    public UICheckbox formation2;

    /// <summary>
    /// Captured in Awake so the z offset applied during a slot swap can be undone exactly.
    /// </summary>
    private Vector3 BGColliderPos;

    private ActiveAnimation unitPanelAnim1;
    private ActiveAnimation unitPanelAnim2;

    /// <summary>
    /// Slots that received recruits in the last ConfirmRecruit. ShowAddArmyNumStar consumes the
    /// list, and InitUIData and ReleaseUIData clear it.
    /// </summary>
    private List<int> AddArmyNumList = new List<int>();

    public static UITroopControl Active;

    /// <summary>
    /// 1-based army id for the hero picker. It can be one past the last army, which
    /// GetReplaceHeroListByRace treats as a new army.
    /// </summary>
    private int curReplaceArmyId = 0;
    /// <summary>
    /// Race id whose heroes fill the hero grid. Set by OnSelHeroType from a race button's string
    /// parameter.
    /// </summary>
    private int curSelHeroType = 0;
    /// <summary>
    /// Set by ConfirmHero and consumed once by CheckIsHeroUpdate.
    /// </summary>
    private bool isHeroUpdate = false;

    /// <summary>
    /// Also marks hero items as defeated in UpdateHeroItem while set. ReleaseUIData clears it.
    /// </summary>
    public static bool isHeroOpen = false;
    /// <summary>
    /// 1-based army id for the hero picker request. Only values above 0 trigger ProcessHeroOpen.
    /// </summary>
    private static int selArmyId = 0;
    /// <summary>
    /// Compared with each hero race to show the good or bad relation labels in the hero picker.
    /// ReleaseUIData resets it to 0.
    /// </summary>
    public static int CurEnemyRaceID = 0;
    /// <summary>
    /// Static and read when m_addRecruitNum is sized. The slot loops and range checks use it, while
    /// other code assumes exactly two slots.
    /// </summary>
    public static int MaxArmyUnitNum = 2;       //队伍兵种种类上限
    /// <summary>
    /// Army index to select on the next open. InitDefaultSelect and ReleaseUIData set it back to
    /// -1.
    /// </summary>
    public static int DefaultSelectIndex = -1;
    /// <summary>
    /// Holds an ArmyInfoIconIndex value that says which slot the army info panel describes.
    /// </summary>
    private int curSelArmyInfoIndex = 0;

    public GameObject selectBlank;
    public GameObject selectClass;
    public GameObject selectJob;
    public GameObject selAddNumBtn;
    public GameObject selConfirmBtn;
    public GameObject selConfirmBtn2;
    public GameObject selCloseBtn;
    public GameObject editNum1;
    public GameObject editNum2;
    public GameObject editNum3;
    public GameObject editNum4;
    public GameObject mageBtn;
    public GameObject mageJobBtn;

    public GameObject addNumBtn;
    public GameObject confirmBtn;
    public GameObject confirmBtn2;
    public GameObject cancelBtn;
    public GameObject closeBtn;
    public GameObject tutorialOld;
    public GameObject dismiss1;
    public GameObject dismiss2;
    public GameObject changePostionBtn;
    public GameObject changePostionBtnArrow;

    /// <summary>
    /// Current tutorial arrow. The tutorial steps destroy it before creating the next one where
    /// they check it.
    /// </summary>
    private UITutorialArrow ta;

    void Awake()
    {
        // Only one instance may be the static Active; a second is destroyed, and ReleaseMemory
        // clears Active so a later instance can take over.
        if (Active == null)
        {
            Active = this;
        }
        else if (Active != this)
        {
            Destroy(gameObject);
            Debug.LogError("Error! Destroyed a second UIHeroControl.");
        }

        // Stored after the Active check, so a duplicate that is being destroyed also reads its
        // collider once.
        BGColliderPos = BGCollider.transform.localPosition;
    }

    public override void ReleaseMemory()
    {
        Active = null;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Entries whose actor reads as null are gathered first and removed in a second pass, because
    /// removing keys from a Dictionary while enumerating it throws.
    /// </summary>
    void RefreshActorMap()
    {
        List<string> keyList = new List<string>();

        foreach (KeyValuePair<string, Actor> pair in m_iconActorMap)
        {
            if (pair.Value == null)
            {
                keyList.Add(pair.Key);
            }
        }

        for (int i = 0; i < keyList.Count; ++i)
        {
            m_iconActorMap.Remove(keyList[i]);
        }
    }

    /// <summary>
    /// Linear search of the current class list by unit id. Returns -1 when m_currClass is 0 or
    /// below or the id is absent. A positive m_currClass must already be a key of m_ChooseUnitMap.
    /// </summary>
    public int GetIndex(int id)
    {
        if (m_currClass > 0)
        {
            for (int i = 0; i < m_ChooseUnitMap[m_currClass].Count; ++i)
            {
                if (m_ChooseUnitMap[m_currClass][i].id == id)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Order of steps: hide the dialogs and the army info panel, put the collider back, clear
    /// pending counts, rebuild the snapshot, select an army, reset tutorial widgets, then serve a
    /// pending hero picker request.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        isHeroUpdate = false;
        AddArmyNumList.Clear();

        ConfirmWarning.SetActive(false);
        DismissWarning.SetActive(false);
        ExceedWarning.SetActive(false);
        heroPanel.SetActive(false);

        // Calling the finish handler directly hides the info panel without playing the close
        // animation, and passes null because the handler ignores its argument.
        CloseArmyInfoFinished(null);

        BGCollider.transform.localPosition = BGColliderPos;

        // CleanAddNum also recomputes the preview labels, so the army at the current
        // m_indexChooseArmy must exist in the network data at this point.
        CleanAddNum();
        ChooseUnitList.SetActive(false);

        // This builds the snapshot for the current m_indexChooseArmy. If InitDefaultSelect then
        // picks an army, ChooseArmy rebuilds it again for that index, unless the screen object is
        // inactive and RefreshUI returns early.
        UpdateUI();
        DataManager.Active.TriggerEvent(DataManager.DataEventType.UnitNumChange, 0);

        InitDefaultSelect();

        RefreshOperationIgnore(false);

        RecoverTutorialData();

        // Runs last so that its ChooseArmy and hero panel opening act on a fully built screen and
        // are not undone by the earlier steps.
        ProcessHeroOpen();
    }

    public void InitDefaultSelect()
    {
        // Priority is an explicit DefaultSelectIndex, then the army selected on the map. Failing
        // both, only the event for index 0 fires and m_indexChooseArmy keeps its value.
        if (DefaultSelectIndex >= 0)
        {
            Active.ChooseArmy(DefaultSelectIndex);
            DataManager.Active.TriggerEvent(DataManager.DataEventType.ChooseArmyChange, DefaultSelectIndex);
        }
        else
        {
            if (SlgManager.m_selectArmy != null)
            {
                // m_armyId is 1-based and the selection index 0-based.
                Active.ChooseArmy(SlgManager.m_selectArmy.m_armyId - 1);
                DataManager.Active.TriggerEvent(DataManager.DataEventType.ChooseArmyChange, SlgManager.m_selectArmy.m_armyId - 1);
            }
            else
            {
                DataManager.Active.TriggerEvent(DataManager.DataEventType.ChooseArmyChange, 0);
            }
        }

        // The requested default is used once and reset, so the next opening falls back to the
        // selected map army.
        DefaultSelectIndex = -1;
    }

    public override void ReleaseUIData()
    {
        // CleanAddNum runs before the indices are reset, so its preview recompute still reads the
        // army that was open.
        CleanAddNum();
        BlackCover.SetActive(false);
        RecoverPortrait();
        AddArmyNumList.Clear();
        DefaultSelectIndex = -1;
        CurEnemyRaceID = 0;
        m_indexChooseArmy = 0;
        m_indexChangeUnit = 0;
        m_indexChooseUnit = -1;
        m_currState = UIState.None;
        isHeroOpen = false;
        selArmyId = 0;

        // Only units of the current class have their camera stopped here; units of classes left
        // earlier went through ExitClass when the class changed.
        if (m_ChooseUnitMap.ContainsKey(m_currClass))
        {
            foreach (Unit unit in m_ChooseUnitMap[m_currClass])
            {
                unit.StopCameraRender();
            }
        }

        // Actors are hidden rather than destroyed, and their playing flag is cleared so Update
        // restarts the idle loop when they show again.
        foreach (KeyValuePair<string, Actor> pair in m_iconActorMap)
        {
            if (pair.Value != null)
            {
                if (pair.Value.gameObject != null)
                {
                    pair.Value.gameObject.SetActive(false);
                    pair.Value.m_actionManager.m_isPlaying = false;
                }
            }
        }

        // Any success flash left under the two count widgets from an earlier recruit is removed
        // before the screen closes.
        RemoveFlash(unitCurrentNum1);
        RemoveFlash(unitCurrentNum2);
    }
    /// <summary>
    /// Looks only for a direct child with this exact name and destroys its object. Nothing happens
    /// when no such child exists.
    /// </summary>
    public void RemoveFlash(GameObject go)
    {
        var t = go.transform.FindChild("UI_skill_ready_flash_AddUnitNumSuccess");
        if(t != null)
        {
            Destroy(t.gameObject);
        }
    }
    /// <summary>
    /// Fires one AddUnitNumSuccess event per slot that ConfirmRecruit recorded, then empties the
    /// list so the effect plays once per recruit.
    /// </summary>
    public void ShowAddArmyNumStar()
    {
        foreach (var index in AddArmyNumList)
        {
            DataManager.Active.TriggerEvent(DataManager.DataEventType.AddUnitNumSuccess, index);
        }
        AddArmyNumList.Clear();
    }

    public void RefreshUI()
    {
        // An inactive screen skips the rebuild, and a pending swap then stays flagged until a
        // refresh runs while the screen is active.
        if (!gameObject.activeSelf)
        {
            return;
        }

        UpdateUI();
        // Runs when the server refresh arrives after ChangePosition; the swap flag is cleared
        // first so a second refresh does not swap the counts back.
        if (isChangingPos)
        {
            isChangingPos = false;
            BGCollider.transform.localPosition = BGColliderPos;
            // A position swap moves slot 0's units to slot 1 on the server, so the pending recruit
            // counts are swapped too, keeping each count with its unit type.
            var temp = m_addRecruitNum[0];
            m_addRecruitNum[0] = m_addRecruitNum[1];
            m_addRecruitNum[1] = temp;
            UpdateArmyPointAndSP();
            ActiveAnimation.Recover(unitPanel1.animation);
            ActiveAnimation.Recover(unitPanel2.animation);
            // Re-checking the first formation checkbox undoes the formation2 check made when the
            // swap began.
            unitPanel1.transform.FindChild("Formation_unit1").GetComponent<UICheckbox>().isChecked = true;
        }

        // Fired after the rebuild and the swap handling, so listeners read the final counts.
        DataManager.Active.TriggerEvent(DataManager.DataEventType.UnitNumChange, 0);
    }

    /// <summary>
    /// Writes six hero values into heroAttributeList, whose positions follow
    /// GlobalFunction.AllHeroAttribute, each rounded to a whole number. The chosen army must exist.
    /// </summary>
    public void RefreshHeroAttribute()
    {
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        NwHero hero = army.m_newHero;
        heroAttributeList[(int)GlobalFunction.AllHeroAttribute.level].text = hero.GetHeroLevel().ToString("0");
        heroAttributeList[(int)GlobalFunction.AllHeroAttribute.equipmentCount].text = hero.CountEquipAllPoint().ToString("0");
        heroAttributeList[(int)GlobalFunction.AllHeroAttribute.attackPower].text = hero.GetHeroAttribute(Global.HeroAttribute.Battle_Attack).ToString("0");
        heroAttributeList[(int)GlobalFunction.AllHeroAttribute.armyAttackPower].text = hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_AP).ToString("0");
        heroAttributeList[(int)GlobalFunction.AllHeroAttribute.lifeValue].text = hero.GetHeroAttribute(Global.HeroAttribute.Battle_MaxHp).ToString("0");
        heroAttributeList[(int)GlobalFunction.AllHeroAttribute.armyLifeValue].text = hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_STA).ToString("0");
    }

    /// <summary>
    /// Returns the literal text "null" rather than a null reference when the chosen army is
    /// missing; GetArmyHeroName does the same.
    /// </summary>
    public string GetArmyName()
    {
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        if (army != null)
        {
            return army.GetArmyName();
        }
        else
        { 
            return "null";
        }
    }

    public string GetArmyHeroName()
    {
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        if (army != null)
        {
            return army.m_newHero.GetHeroName();
        }
        else
        {
            return "null";
        }
    }

    /// <summary>
    /// Looks up friend data by the army's uuid. Unlike the name getters it returns a real null when
    /// the army is missing.
    /// </summary>
    public FriendInfo GetFriendInfo()
    {
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        if (army != null)
        {
            return FriendLogic.GetFriendInfoByUuid(army.m_uuid);
        }
        return null;
    }

    /// <summary>
    /// Starts a class at 1 on its first new unit and increments after that. UpdateUI clears the map
    /// before counting.
    /// </summary>
    private void AddNewNum(int classId)
    {
        if (m_newNumMap.ContainsKey(classId))
        {
            ++m_newNumMap[classId];
        }
        else
        {
            m_newNumMap[classId] = 1;
        }
    }

    /// <summary>
    /// A class with no new units has no key, so it is logged as an error and 0 is returned.
    /// </summary>
    public int GetNewNum(int classId)
    {
        if (m_newNumMap.ContainsKey(classId))
        {
            return m_newNumMap[classId];
        }
        else
        {
            Debug.LogError("GetNewNum() classId = " + classId + " is not exist");
        }

        return 0;
    }

    private void UpdateUI()
    {
        RefreshActorMap();

        // Resource amounts are read here once per rebuild and later compared against costs in
        // ConfirmRecruit.
        m_currSoulNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM);
        m_currCoinsNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        m_currSoliderNum = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOLDIER);

        // Lists are cleared and dropped, then every class id gets a fresh empty list, so a class
        // with no troops still has a key and lookups by m_currClass do not throw.
        foreach (KeyValuePair<int, List<Unit>> pair in m_ChooseUnitMap)
        {
            pair.Value.Clear();
        }
        m_ChooseUnitMap.Clear();
        m_newNumMap.Clear();

        foreach (int classId in m_classList)
        {
            m_ChooseUnitMap[classId] = new List<Unit>();
        }

        // Only recruitable troop types are listed, sorted with
        // GlobalFunction.SortArmyTroopRaceFunc, so each class list keeps that race order.
        List<NwArmyTroop> armyTroopList = LobbyNetworkManager.playerArmyTroop.GetRecruitEnableArmyTroopList();
        armyTroopList.Sort(GlobalFunction.SortArmyTroopRaceFunc);

        foreach (NwArmyTroop info in armyTroopList)
        {
            // Each list entry is a new Unit built from the troop's attribute id and troop id, and
            // its isNew flag feeds the per-class new count.
            Unit unit = new Unit();
            unit.Init((int)info.m_UnitAttributeid, (int)info.m_troopId, null);

            if (unit.isNew)
            {
                AddNewNum(unit.troopClass);
            }

            // A troop whose class is not in m_classList has no list, so it is logged and left out,
            // though it was already counted as new above.
            if (m_ChooseUnitMap.ContainsKey(unit.troopClass))
            {
                m_ChooseUnitMap[unit.troopClass].Add(unit);
            }
            else
            {
                Debug.LogError(unit.id + "the armyTroop's classId=" + unit.troopClass + " not exist in UITroopControl classList");
            }
        }

        // m_currClass becomes the first class in m_classList that has units; if none has any, it
        // keeps its old value.
        foreach (int classId in m_classList)
        {
            if (m_ChooseUnitMap.ContainsKey(classId) && m_ChooseUnitMap[classId].Count > 0)
            {
                m_currClass = classId;
                break;
            }
        }

        // TroopInfo.troopData is rebuilt in army list order, so m_indexChooseArmy indexes it the
        // same way as GetArmy(m_indexChooseArmy + 1).
        TroopInfo.troopData.Clear();
        m_armyUnitCameraMap.Clear();
        int index = 0;
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        foreach (NwSlgArmy info in LobbyNetworkManager.playerArmy.GetArmyList())
        {
            // For each army the hero's max SP and leadership, used as the soldier cap, are copied.
            // Each slot with a positive unit id becomes a Unit under key 0 or 1. An empty slot
            // leaves its key absent, which is how later code detects it.
            TroopData troopData = new TroopData();
            troopData.heroData.m_displayName = info.m_newHero.GetHeroName();
            troopData.heroData.m_spMax = info.m_newHero.GetHeroAttribute(Global.HeroAttribute.MaxSp);
            troopData.heroData.m_soldier = (int)info.m_newHero.GetHeroAttribute(Global.HeroAttribute.LeaderShip);
            troopData.m_ArmyUnitMap.Clear();
            if (info.m_unit_1.unitId > 0)
            {
                Unit unit = new Unit();
                // Slot units are built with troop id 0 and get num from the army's current count
                // of that unit.
                unit.Init(info.m_unit_1.unitId, 0, null, false);
                unit.num = info.m_unit_1.unitCount;
                troopData.m_ArmyUnitMap[0] = unit;
            }
            if (info.m_unit_2.unitId > 0)
            {
                Unit unit = new Unit();
                unit.Init(info.m_unit_2.unitId, 0, null, false);
                unit.num = info.m_unit_2.unitCount;
                troopData.m_ArmyUnitMap[1] = unit;
            }
            TroopInfo.troopData.Add(troopData);
            index++;
        }

        VelbeRio.Table.Tab_LordLvAttribute lordAttribute;
        int lordLv = LobbyNetworkManager.playerInfo.GetLordLevel();
        lordAttribute = DataTables.GetLordAttribute(lordLv);
        // One hero slot is assumed unless a lord attribute row exists for the lord level, in which
        // case GlobalFunction.GetMyHeroSlotNum gives the count.
        int maxHeroNum = 1;
        if (lordAttribute != null)
        {
            maxHeroNum = GlobalFunction.GetMyHeroSlotNum();
        }

        // With 3 hero slots and 4 armies, selectors 0 to 3 stay shown and the rest hide.
        int armyNum = LobbyNetworkManager.playerArmy.GetArmyNum();

        for (int i = 0; i < ArmySelectors.Length; ++i)
        {
            // A selector is hidden only when its index is beyond both the hero slot count and the
            // existing army count, so an army beyond the slot count still stays reachable.
            if (i >= maxHeroNum && i >= armyNum)
            {
                ArmySelectors[i].SetActive(false);
            }
            else
            {
                ArmySelectors[i].SetActive(true);
            }
        }

        // The preview is recomputed from the new snapshot before ArmyUnitChange listeners run.
        UpdateArmyPointAndSP();

        DataManager.Active.TriggerEvent(DataManager.DataEventType.ArmyUnitChange, 0);

        // Both calls use the 1-based id, and RefreshHeroReplace indexes armyCheckboxList with that
        // id minus one.
        RefreshHeroAttribute();
        RefreshHeroReplace(m_indexChooseArmy + 1);

        RefreshArmyInfoBtn();
    }

    private void UpdateArmyPointAndSP()
    {
        // The chosen army must exist, because its copy below has no null check.
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        int originalPoint = army.GetArmyPointForShow();

        //当前部队面点计算
        NwSlgArmy tempArmy = new NwSlgArmy();
        // The army is round-tripped through its SFS form to get a separate copy, so the pending
        // recruits are added to the preview and never to the live army.
        tempArmy.FromSFSObject(army.ToSFSObject());

        // Pending recruits and the SP label only apply when the snapshot holds the chosen army.
        // Otherwise the point label shows the army unchanged.
        if (m_indexChooseArmy < TroopInfo.troopData.Count)
        {
            // With 30 units in slot 0 and 10 pending, the copy counts 40 and the label shows its
            // point value, while the live army keeps 30.
            if (GetRecruitNum(0) > 0)
            {
                tempArmy.m_unit_1.unitCount += GetRecruitNum(0);
            }
            if (GetRecruitNum(1) > 0)
            {
                tempArmy.m_unit_2.unitCount += GetRecruitNum(1);
            }

            // The SP label shows the hero's max SP from the snapshot, not a current value.
            float spValue = TroopInfo.troopData[m_indexChooseArmy].heroData.m_spMax;
            heroSPLabel.text = spValue.ToString();
        }
        armyPointLabel.text = tempArmy.GetArmyPointForShow().ToString();
    }



    void Update()
    {
        // UpdateState has an empty body, so each frame only the idle loop upkeep below has an
        // effect.
        UpdateState(m_currState);

        foreach (KeyValuePair<string, Actor> pair in m_iconActorMap)
        {
            Actor actor = pair.Value;
            if (actor == null)
            {
                continue;
            }
            // A hidden actor has its playing flag cleared so the idle loop restarts once it is
            // shown again.
            if (!actor.gameObject.activeSelf)
            {
                actor.m_actionManager.m_isPlaying = false;
                continue;
            }
            // The idle loop is restarted only when high effects are on, so low-effect settings
            // leave actors still.
            if (actor.m_actionManager.m_isPlaying == false && GlobalFunction.IsNeedHightEffect())
            {
                actor.m_actionManager.PlayLoop(m_idleActionName);
            }
        }
    }

    public void GetCurrClassUnits(ref List<Unit> unitList)
    {
        unitList.Clear();

        if (m_ChooseUnitMap.ContainsKey(m_currClass))
        {
            // The caller's list is cleared and filled with the class units, so the caller never
            // holds the shared class list itself.
            unitList.AddRange(m_ChooseUnitMap[m_currClass]);
        }
    }

    /// <summary>
    /// EndState for the old state always runs before BeginState for the new one, even when both are
    /// the same. Re-entering ChangeUnit therefore hides the non-army icons and shows them all
    /// again.
    /// </summary>
    public void EnterState(UIState state)
    {
        EndState(m_currState);
        m_currState = state;
        BeginState(m_currState);
    }

    public void BeginState(UIState state)
    {
        switch (state)
        {
            case UIState.Normal:
                break;
            // Entering ChangeUnit shows the icon actor of every unit in the current class so the
            // chooser list can render them.
            case UIState.ChangeUnit:
                if (m_ChooseUnitMap.ContainsKey(m_currClass))
                {
                    for (int i = 0; i < m_ChooseUnitMap[m_currClass].Count; ++i)
                    {
                        Unit unit = m_ChooseUnitMap[m_currClass][i];
                        if (unit != null && unit.iconActor != null)
                        {
                            unit.iconActor.gameObject.SetActive(true);
                        }
                    }
                }
                break;
        }
    }

    public void UpdateState(UIState state)
    {
    }

    public void EndState(UIState state)
    {
        switch (state)
        {
            case UIState.Normal:
                break;
            // Only the class that is current when the state ends is hidden here. A class left
            // earlier through ChooseClass only had its cameras stopped.
            case UIState.ChangeUnit:
                if (m_ChooseUnitMap.ContainsKey(m_currClass))
                {
                    for (int i = 0; i < m_ChooseUnitMap[m_currClass].Count; ++i)
                    {
                        Unit unit = m_ChooseUnitMap[m_currClass][i];
                        // Icon actors for units placed in the army stay active when the chooser
                        // closes, since the army portrait still shows them.
                        if (unit != null && unit.iconActor != null && !IsInArmyUnit(unit.id))
                        {
                            unit.iconActor.gameObject.SetActive(false);
                            unit.iconActor.m_actionManager.m_isPlaying = false;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Pending counts are cleared before the index changes, so CleanAddNum's preview still uses the
    /// previous army. RefreshUI then rebuilds for the new one.
    /// </summary>
    public void ChooseArmy(int index)
    {
        EnterState(UIState.Normal);

        CleanAddNum();
        m_indexChooseArmy = index;
        RefreshUI();
    }

    public void ChangeUnit(int index)
    {
        EnterState(UIState.ChangeUnit);

        m_indexChangeUnit = index;
        GameObject bgObj = null;
        // The index must be 0 or 1, the two slots that have a portrait, because the tween lookups
        // below use bgObj without a null check.
        if (m_indexChangeUnit == 0)
        {
            bgObj = ArmyUnitPortrait1;
        }
        else if (m_indexChangeUnit == 1)
        {
            bgObj = ArmyUnitPortrait2;
        }
        // Enabling the tweens animates the chosen slot portrait while the chooser is open.
        // RecoverPortrait disables them and resets the rotation.
        TweenScale tweenScale = bgObj.GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            tweenScale.enabled = true;
        }
        TweenRotation tweenRotation = bgObj.GetComponent<TweenRotation>();
        if (tweenRotation != null)
        {
            tweenRotation.enabled = true;
        }

        // 展开上次选择的兵种类型或第一种兵种类型
        Unit armyUnit = GetArmyUnit();
        // GetArmyUnit reads slot m_indexChangeUnit, set above, so the class that opens is that of
        // the unit already in the slot. A class of 0 means a table lookup failed.
        if (armyUnit != null && GetUnitClass(armyUnit.id) > 0)
        {
            ChooseClass(GetUnitClass(armyUnit.id));
            DataManager.Active.TriggerEvent(DataManager.DataEventType.ChooseClassChange, 0);
        }
        else
        {
            // For an empty slot, or a class lookup of 0, the first class in m_classList with units
            // opens, matching the default UpdateUI picks.
            foreach (int classId in m_classList)
            {
                if (m_ChooseUnitMap.ContainsKey(classId) && m_ChooseUnitMap[classId].Count > 0)
                {
                    ChooseClass(classId);
                    DataManager.Active.TriggerEvent(DataManager.DataEventType.ChooseClassChange, 0);
                    break;
                }
            }
        }


        // The tutorial prompts that open the recruit list are hidden for every slot while the
        // chooser is open. CloseChooseUnit shows them again for empty slots.
        foreach (TriggerByData.ArmyUnitPanel panel in unitTriggerByData.m_armyUnitPanelList)
        {
            GameObject go = panel.tutorialOpenRecruitList;
            if (go != null)
            {
                NGUITools.SetActive(go, false);
            }
        }
        NGUITools.SetActive(heroInfo, false);
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.Recruit, FeatureTutorial.Step.Step2);
    }

    /// <summary>
    /// Maps a unit attribute id to its class in two table steps: the unit attribute row, then its
    /// DB save row's UnitSaveId. Returns 0 when either row is missing.
    /// </summary>
    private int GetUnitClass(int id)
    {
        int unitClass = 0;
        VelbeRio.Table.Tab_UnitAttribute unit = VelbeRio.Table.TableManager.GetUnitAttributeByID(id);
        if (unit != null)
        {
            VelbeRio.Table.Tab_DBArmyTroopSave tab = VelbeRio.Table.TableManager.GetDBArmyTroopSaveByID(unit.DBSaveId);
            if (tab != null)
            {
                unitClass = tab.UnitSaveId;
            }
        }

        return unitClass;
    }

    public void ChooseUnit(int index)
    {
        // Picking the unit that is already selected deselects it; an index past the end of the
        // class list keeps the previous selection.
        if (m_indexChooseUnit >= 0 && m_indexChooseUnit == index)
        {
            m_indexChooseUnit = -1;
        }
        else
        {
            if (index < m_ChooseUnitMap[m_currClass].Count)
            {
                m_indexChooseUnit = index;
            }
        }
        // A valid pick clears the unit's new mark in PlayerSetting, keyed by its DB save id as a
        // string. UnitBeChoose separately clears the in-memory flag, the class count and the
        // unlock state.
        if (m_indexChooseUnit >= 0)
        {
            int test = m_ChooseUnitMap[m_currClass][m_indexChooseUnit].id;

            VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(test);
            PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop, unitAttribute.DBSaveId.ToString(), false);
        }

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.Recruit, FeatureTutorial.Step.Step3);
    }

    /// <summary>
    /// ExitClass runs first while m_currClass still names the old class. The pick is reset because
    /// its index pointed into the old list.
    /// </summary>
    public void ChooseClass(int classId)
    {
        ExitClass(m_currClass);
        m_currClass = classId;
        m_indexChooseUnit = -1;
        EnterClass(m_currClass);
    }

    private void ExitClass(int classId)
    {
        // The loop uses m_currClass rather than the argument; ChooseClass calls it before
        // m_currClass changes, so the class being left is the one walked.
        foreach (Unit unit in m_ChooseUnitMap[m_currClass])
        {
            bool isInArmyUnit = IsInArmyUnit(unit.id);
            // Units that are also in the army keep their camera running, because the army portrait
            // still needs their render.
            if (!isInArmyUnit)
            {
                unit.StopCameraRender();
            }
        }
    }

    /// <summary>
    /// Entering a class only redirects the army unit icon cameras, because the texture each one
    /// uses depends on whether its unit is in the new class list.
    /// </summary>
    private void EnterClass(int classId)
    {
        RefreshUnitIconRender();
    }

    /// <summary>
    /// Render targets are reassigned whenever the application gains or loses focus, and again on
    /// pause changes below.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        RefreshUnitIconRender();
    }

    void OnApplicationPause(bool pause)
    {
        RefreshUnitIconRender();
    }

    private void RefreshUnitIconRender()
    {
        TroopData army = GetTroopData();
        if (army != null)
        {
            // Keys are slot indices 0 and 1; a map holding only slot 1 has a Count of 1, so that
            // slot is not visited by this loop.
            for (int index = 0; index < army.m_ArmyUnitMap.Count; ++index)
            {
                bool changed = false;
                if (!army.m_ArmyUnitMap.ContainsKey(index))
                {
                    continue;
                }

                Unit unit = army.m_ArmyUnitMap[index];
                if (unit != null && unit.iconActor != null)
                {
                    Camera iconCamera = unit.iconActor.m_iconCameraObj.GetComponent<Camera>();
                    // m_currClass must be a key of m_ChooseUnitMap here. If slot 0 holds the unit
                    // at position 2 of the class list and high effects are on, its camera renders
                    // into ChooseUnitIconTexture[2]; with low effects it renders into
                    // ArmyUnitIconTexture[0].
                    for (int i = 0; i < m_ChooseUnitMap[m_currClass].Count; ++i)
                    {
                        Unit tempForCheck = m_ChooseUnitMap[m_currClass][i];
                        if (unit.id == tempForCheck.id)
                        {
                            // With high effects, a unit that is also in the class list renders
                            // into its list slot texture; otherwise it renders into its army slot
                            // texture.
                            if (GlobalFunction.IsNeedHightEffect())
                            {
                                GlobalFunction.SetRenderTexture(iconCamera, ChooseUnitIconTexture[i]);
                                changed = true;
                            }
                            else
                            {
                                GlobalFunction.SetRenderTexture(iconCamera, ArmyUnitIconTexture[index]);
                            }
                            break;
                        }
                    }
                    if (!changed && GlobalFunction.IsNeedHightEffect())
                    {
                        GlobalFunction.SetRenderTexture(iconCamera, ArmyUnitIconTexture[index]);
                    }
                }
            }
        }

        // Toggling the panel off and on makes NGUI rebuild it so the new render targets show.
        listPanel.gameObject.SetActive(false);
        listPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the icon path from the icon table, or the literal text "null" when no row exists.
    /// </summary>
    public string GetIcon(int iconId)
    {
        var temp = VelbeRio.Table.TableManager.GetIconByID(iconId);
        if (temp != null)
        {
            return temp.IconPath;
        }
        return "null";
    }

    /// <summary>
    /// A missing skill row leaves the sprite as it was.
    /// </summary>
    public void SetSkillIcon(UISprite sprite, int skillId)
    {
        var tabSkill = VelbeRio.Table.TableManager.GetSkillByID(skillId);
        if (tabSkill != null)
        {
            GlobalFunction.ChangeSpriteAtlas(sprite, tabSkill.Icon);
        }
    }

    /// <summary>
    /// Compares the id against both slots of the chosen army in the snapshot. GetTroopData must
    /// return an army, since the map is read without a null check.
    /// </summary>
    public bool IsInArmyUnit(int id)
    {
        TroopData army = GetTroopData();
        foreach (KeyValuePair<int, Unit> pair in army.m_ArmyUnitMap)
        {
            if (pair.Value != null && pair.Value.id == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// m_indexChooseUnit must be a valid position in the current class list.
    /// </summary>
    public bool IsInArmyUnit()
    {
        return IsInArmyUnit(m_ChooseUnitMap[m_currClass][m_indexChooseUnit].id);
    }

    /// <summary>
    /// Returns 0 when slot m_indexChangeUnit of the chosen army is empty.
    /// </summary>
    public int CurrentArmyUnitId()
    {
        int currentArmyUnitId = 0;
        var armyUnit = GetArmyUnit();
        if (armyUnit != null)
        {
            currentArmyUnitId = armyUnit.id;
        }
        return currentArmyUnitId;
    }

    /// <summary>
    /// Lets list items ask about their own position, without needing a pick.
    /// </summary>
    public bool IsInArmyUnitByIndex(int index)
    {
        return IsInArmyUnit(m_ChooseUnitMap[m_currClass][index].id);
    }

    public void ConfirmChooseUnit()
    {
        TroopData troopData = GetTroopData();

        // Proceeds only for a valid pick that is not already in this army. Any other case closes
        // back to Normal with the portrait reset.
        if (m_indexChooseUnit >= 0 &&
            m_indexChooseUnit < m_ChooseUnitMap[m_currClass].Count &&
            !IsInArmyUnit())
        {
            // A slot that already holds troops goes through the replace warning first; an empty
            // slot is changed at once.
            if (troopData.GetUnitNum(m_indexChangeUnit) > 0)
            {
                // The replace path leaves m_indexChooseUnit and m_currClass set for
                // ConfirmDismiss. It also clears the unit's new flag now through UnitBeChoose,
                // before the player confirms.
                ReplaceArmy(m_indexChangeUnit);
                RecoverPortrait();
                UnitBeChoose();
            }
            else
            {
                EnterState(UIState.AfterChooseUnit);
                // Army ids on the server are 1-based, so the 0-based selection index is sent plus
                // one; the same offset is used for every GetArmy call here.
                LobbyNetworkManager.SendArmyAttributeIdChange(
                    m_indexChooseArmy + 1, m_indexChangeUnit,
                    m_ChooseUnitMap[m_currClass][m_indexChooseUnit].id,
                    m_ChooseUnitMap[m_currClass][m_indexChooseUnit].troopClass);

                // The waiting overlay stays up until an army update message arrives.
                UIGlobalManager.Active.ShowReconnectWaiting(1f);
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Army_Update);

                RecoverPortrait();
                UnitBeChoose();
                // Reset only after UnitBeChoose, which still reads m_indexChooseUnit to clear the
                // new flag.
                m_indexChangeUnit = 0;
                m_indexChooseUnit = -1;
            }
        }
        else
        {
            RecoverPortrait();
            EnterState(UIState.Normal);
        }
    }

    public void UnitBeChoose()
    {
        // m_indexChooseUnit must be valid here, which is why callers reset it only after this
        // call.
        bool isNew = m_ChooseUnitMap[m_currClass][m_indexChooseUnit].isNew;

        if (isNew)
        {
            // The per-class count of new unit types drops by one together with clearing the unit's
            // flag, so class badges stay in step with the units.
            --m_newNumMap[m_currClass];
            m_ChooseUnitMap[m_currClass][m_indexChooseUnit].isNew = false;

            int unitAttributeId = m_ChooseUnitMap[m_currClass][m_indexChooseUnit].id;

            VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(unitAttributeId);

            // The server unlock message and playerUnlock are both keyed by the DB save id rather
            // than the unit attribute id.
            if (unitAttribute != null)
            {
                NetworkUnlock.SendUpdateUnLock(UnlockType.Soldier, unitAttribute.DBSaveId);
                LobbyNetworkManager.playerUnlock.SetSoldierNotNew(unitAttribute.DBSaveId);
            }
        }
    }

    public void CloseChooseUnit()
    {
        EnterState(UIState.Normal);
        RecoverPortrait();
        m_indexChangeUnit = 0;
        m_indexChooseUnit = -1;
        NGUITools.SetActive(heroInfo, true);

        // Each slot's recruit-list prompt shows only when the slot is empty and the recruit
        // tutorial is not running.
        for (int i = 0; i < unitTriggerByData.m_armyUnitPanelList.Count; ++i)
        {
            TriggerByData.ArmyUnitPanel panel = unitTriggerByData.m_armyUnitPanelList[i];
            GameObject go = panel.tutorialOpenRecruitList;
            Unit unit = GetArmyUnit(i);
            NGUITools.SetActive(go, unit == null && !FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.Recruit));
        }
    }

    /// <summary>
    /// Only resets the portrait; no unit data is copied here.
    /// </summary>
    public void CopyFromPanelToArmyUnit()
    {
        RecoverPortrait();
    }

    /// <summary>
    /// Stops the tweens ChangeUnit started on slot m_indexChangeUnit's portrait and zeroes its
    /// world rotation. Callers run it before setting m_indexChangeUnit back to 0 so the right
    /// portrait is reset.
    /// </summary>
    public void RecoverPortrait()
    {
        GameObject bgObj = null;
        if (m_indexChangeUnit == 0)
        {
            bgObj = ArmyUnitPortrait1;
        }
        else if (m_indexChangeUnit == 1)
        {
            bgObj = ArmyUnitPortrait2;
        }
        TweenScale tweenScale = bgObj.GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            tweenScale.enabled = false;
        }
        TweenRotation tweenRotation = bgObj.GetComponent<TweenRotation>();
        if (tweenRotation != null)
        {
            tweenRotation.enabled = false;
        }

        bgObj.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Returns the snapshot Unit in the given slot of the chosen army, or null when the army or the
    /// slot is missing.
    /// </summary>
    public Unit GetArmyUnit(int index)
    {
        TroopData troopData = GetTroopData();
        // 兵种等于null就有可能为null
        if (troopData != null && troopData.m_ArmyUnitMap.ContainsKey(index))
        {
            return TroopInfo.troopData[m_indexChooseArmy].m_ArmyUnitMap[index];
        }
        else
        { return null; }
    }

    public Unit GetArmyUnit()
    {
        TroopData troopData = GetTroopData();
        if (troopData != null && troopData.m_ArmyUnitMap.ContainsKey(m_indexChangeUnit))
        {
            return troopData.m_ArmyUnitMap[m_indexChangeUnit];
        }

        return null;
    }

    /// <summary>
    /// Only the upper bound is checked, so m_indexChooseArmy is expected to be zero or more.
    /// </summary>
    public TroopData GetTroopData()
    {
        if (m_indexChooseArmy < TroopInfo.troopData.Count)
        {
            return TroopInfo.troopData[m_indexChooseArmy];
        }

        return null;
    }

    /// <summary>
    /// Room left under the hero's leadership after existing troops and both pending counts:
    /// leadership 100, 70 troops and 10 plus 5 pending leave 15.
    /// </summary>
    public int GetLackNum()
    {
        // Negative when the army already holds more troops than the hero's leadership allows, for
        // example after a hero change to a lower leadership.
        return GetTroopData().heroData.m_soldier - (GetTroopData().GetUnitTotalNum() + m_addRecruitNum[0] + m_addRecruitNum[1]);
    }

    public void AddNum(int index)
    {
        // Slot indices at or past MaxArmyUnitNum are ignored, so the pending array is never
        // indexed out of range.
        if (index < MaxArmyUnitNum)
        {
            ++m_addRecruitNum[index];
            // The ">=" check also fires on exactly reaching the cap, so the tutorial step advances
            // as soon as the army is full, not only on overshoot.
            if (GetTroopData().GetUnitTotalNum() + m_addRecruitNum[0] + m_addRecruitNum[1] >= GetTroopData().heroData.m_soldier)
            {
                // Clamp the slot so hero leadership is never exceeded: with leadership 100, 60
                // troops already in the army and 15 pending in the other slot, this slot is set to
                // 100 - 60 - 15 = 25.
                m_addRecruitNum[index] = GetTroopData().heroData.m_soldier - GetTroopData().GetUnitTotalNum() - m_addRecruitNum[1 - index];
                // 满以后就不让加了
                FeatureTutorial.DoNextStep(FeatureTutorial.Type.Recruit, FeatureTutorial.Step.Step4);
            }
            // Preview labels are recomputed after every increment, whether or not it was clamped.
            UpdateArmyPointAndSP();
        }
    }

    private bool CheckRecruitNumOK()
    {
        // True once troops plus pending recruits reach at least 50; the threshold is fixed here
        // and does not depend on the hero.
        return GetTroopData().GetUnitTotalNum() + m_addRecruitNum[0] + m_addRecruitNum[1] >= 50;
    }

    public void MinuNum(int index)
    {
        if (index < MaxArmyUnitNum)
        {
            --m_addRecruitNum[index];
            // Pending counts never drop below zero.
            if (m_addRecruitNum[index] < 0)
            {
                m_addRecruitNum[index] = 0;
            }
            UpdateArmyPointAndSP();
        }
    }

    /// <summary>
    /// Zeroes every slot's pending count and refreshes the preview, which needs the chosen army to
    /// exist in the network data.
    /// </summary>
    public void CleanAddNum()
    {
        for (int i = 0; i < MaxArmyUnitNum; ++i)
        {
            m_addRecruitNum[i] = 0;
        }
        UpdateArmyPointAndSP();
    }

    public bool IsOutOfMaxRecruitNum()
    {
        TroopData troopData = GetTroopData();
        // Leadership 100, 80 troops and 25 pending give 105, so this returns true and the exceed
        // warning shows instead of the confirm dialog.
        int unitTotalNumSrc = troopData.GetUnitTotalNum();
        int unitTotalNumAdd = GetRecruitNum(0) + GetRecruitNum(1);
        unitTotalNumSrc += unitTotalNumAdd;
        // Strictly greater: filling exactly to the hero's leadership is allowed and shows the
        // normal confirm dialog.
        if (unitTotalNumSrc > troopData.heroData.m_soldier)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only opens one of the two dialogs and advances the tutorial; no request is sent here.
    /// </summary>
    public void AddUnitNumConfirm()
    {
        if (IsOutOfMaxRecruitNum())
        {
            ExceedWarning.SetActive(true);
        }
        else
        {
            ConfirmWarning.SetActive(true);
        }

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.Recruit, FeatureTutorial.Step.Step5);
    }

    /// <summary>
    /// A slot index at or past MaxArmyUnitNum reads as 0 pending.
    /// </summary>
    public int GetRecruitNum(int index)
    {
        if (index < MaxArmyUnitNum)
        {
            return m_addRecruitNum[index];
        }
        return 0;
    }

    public int GetSoliderCost()
    {
        int num = 0;
        if (m_indexChooseArmy < TroopInfo.troopData.Count)
        {
            foreach (KeyValuePair<int, Unit> pair in TroopInfo.troopData[m_indexChooseArmy].m_ArmyUnitMap)
            {
                Unit unit = pair.Value;
                if (unit != null)
                {
                    // Cost is per-unit soldier cost times pending count per slot: two slots
                    // costing 3 and 5 with 10 and 4 pending give 3*10 + 5*4 = 50.
                    num += unit.soldierCost * GetRecruitNum(pair.Key);
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Same per-slot sum as GetSoliderCost, using each unit's soulCost.
    /// </summary>
    public int GetSoulCost()
    {
        int num = 0;
        if (m_indexChooseArmy < TroopInfo.troopData.Count)
        {
            foreach (KeyValuePair<int, Unit> pair in TroopInfo.troopData[m_indexChooseArmy].m_ArmyUnitMap)
            {
                Unit unit = pair.Value;
                if (unit != null)
                {
                    num += unit.soulCost * GetRecruitNum(pair.Key);
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Same per-slot sum as GetSoliderCost, using each unit's coinCost.
    /// </summary>
    public int GetCoinCost()
    {
        int num = 0;
        if (m_indexChooseArmy < TroopInfo.troopData.Count)
        {
            foreach (KeyValuePair<int, Unit> pair in TroopInfo.troopData[m_indexChooseArmy].m_ArmyUnitMap)
            {
                Unit unit = pair.Value;
                if (unit != null)
                {
                    num += unit.coinCost * GetRecruitNum(pair.Key);
                }
            }
        }
        return num;
    }

    //兵力补足确认
    public void ConfirmRecruit()
    {
        // Costs come from the pending counts and are compared with the snapshot from the last
        // UpdateUI, so spending since then is not seen here.
        int coinsCost = GetCoinCost();
        int soliderCost = GetSoliderCost();
        int soulCost = GetSoulCost();

        List<int> shortList = new List<int>();
        List<int> lackList = new List<int>();
        // Resource codes passed to the exchange dialog stand for gold, soldiers and gems in that
        // order of checks; shortList and lackList stay index-aligned, one lacking amount per code.
        if (m_currCoinsNum < coinsCost)
        {
            shortList.Add(1);
            lackList.Add(coinsCost - m_currCoinsNum);
        }
        if (m_currSoliderNum < soliderCost)
        {
            shortList.Add(5);
            lackList.Add(soliderCost - m_currSoliderNum);
        }
        if (m_currSoulNum < soulCost)
        {
            shortList.Add(4);
            lackList.Add(soulCost - m_currSoulNum);
        }

        // Any shortage opens the exchange dialog with a callback named CancelRecruit on this
        // object, and no recruit request is sent.
        if (shortList.Count > 0)
        {
            UIGlobalManager.Active.ShowExchangeWarningDialog(shortList, lackList,
                string.Empty, string.Empty,
                gameObject, "CancelRecruit", string.Empty);
        }
        //资源够了
        else if (m_currCoinsNum >= coinsCost &&
            m_currSoliderNum >= soliderCost &&
            m_currSoulNum >= soulCost)
        {
            // Reached only when no shortage was found. The list of grown slots is rebuilt for this
            // send.
            AddArmyNumList.Clear();
            for (int index = 0; index < MaxArmyUnitNum; ++index)
            {
                int addNum = GetRecruitNum(index);
                // A request is sent for every slot, including slots with zero to add.
                LobbyNetworkManager.SendArmyAddNum(m_indexChooseArmy + 1, index, addNum);

                // Each send registers a wait that the next army update message hides.
                UIGlobalManager.Active.ShowReconnectWaiting(0f);
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Army_Update);

                // Only slots that really grew are remembered, so ShowAddArmyNumStar plays the
                // success effect just for them.
                if (addNum > 0)
                {
                    AddArmyNumList.Add(index);
                }

                // Pending counts are reset at once, before the server answers, so a repeated press
                // cannot resend the same recruits.
                m_addRecruitNum[index] = 0;
            }

            ConfirmWarning.SetActive(false);
            GlobalFunction.GetSoundManager().PlaySoundEffect("Click_Barrack");

            // The map army arrow is hidden only when the current map is not the new city map.
            if (!SlgManager.IsNewCityMap())
            {
                UiSlgBaseManager.Active.ShowArmyUIArrow(false);
            }
        }
        // The tutorial step advances whether the recruit was sent or a shortage was shown.
        FeatureTutorial.DoNextStep(FeatureTutorial.Type.Recruit, FeatureTutorial.Step.Step6);
    }

    public void CancelRecruit()
    {
        ConfirmWarning.SetActive(false);
    }

    public void CloseExceedWarning()
    {
        ExceedWarning.SetActive(false);
    }

    /// <summary>
    /// ReplaceArmy and DismissArmy share one warning dialog. Only the state they enter tells
    /// ConfirmDismiss which request to send.
    /// </summary>
    public void ReplaceArmy(int index)
    {
        EnterState(UIState.ReplaceTroopWarning);

        m_indexChangeUnit = index;

        ShowDismissWarning(index);
    }

    public void DismissArmy(int index)
    {
        EnterState(UIState.DismissWarning);

        m_indexChangeUnit = index;

        ShowDismissWarning(index);
    }

    private void ShowDismissWarning(int index)
    {
        DismissWarning.SetActive(true);
        // The slot must hold a unit and its attribute row must exist, since both are used without
        // null checks.
        Unit unit = GetArmyUnit(index);
        VelbeRio.Table.Tab_UnitAttribute troopAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(unit.id);
        // Refund is unit gold cost times unit count times the dismiss ratio from game config,
        // truncated: cost 20, 15 units and ratio 0.5 give 150.
        int coin = (int)(troopAttribute.Coin * unit.num * Global.GetGameConfig(Global.GameConfigType.ArmyDismiss_Coin_Ratio));
        int metal = (int)(troopAttribute.Soul * unit.num * Global.GetGameConfig(Global.GameConfigType.ArmyDismiss_Soul_Ratio));
        dismissCoin.text = coin.ToString();
        dismissMetal.text = metal.ToString();

        // Zero refunds hide their row, and the grid is repositioned so the remaining rows close
        // the gap.
        dismissCoin.transform.parent.gameObject.SetActive(coin != 0);
        dismissMetal.transform.parent.gameObject.SetActive(metal != 0);
        dismissCoin.transform.parent.parent.GetComponent<UIGrid>().Reposition();
        // Reposition lays the grid out at once, and repositionNow asks NGUI for another layout on
        // the grid's next update, covering rows whose activity just changed.
        dismissCoin.transform.parent.parent.GetComponent<UIGrid>().repositionNow = true;
    }

    public void ConfirmDismiss()
    {
        switch (m_currState)
        {
            case UIState.DismissWarning:
                // Sends the 1-based army id and the slot, then returns to Normal without waiting
                // for a reply.
                LobbyNetworkManager.SendDismissArmy(m_indexChooseArmy + 1, m_indexChangeUnit);
                EnterState(UIState.Normal);
                break;
            case UIState.ReplaceTroopWarning:
                // Uses m_indexChooseUnit and m_currClass as they were left when ReplaceArmy was
                // entered from ConfirmChooseUnit; both must still be unchanged when this runs.
                LobbyNetworkManager.SendArmyAttributeIdChange(
                    m_indexChooseArmy + 1, m_indexChangeUnit,
                     m_ChooseUnitMap[m_currClass][m_indexChooseUnit].id,
                     m_ChooseUnitMap[m_currClass][m_indexChooseUnit].troopClass);

                // RecoverPortrait runs before m_indexChangeUnit is zeroed so that the replaced
                // slot's portrait is the one reset.
                RecoverPortrait();
                m_indexChangeUnit = 0;
                m_indexChooseUnit = -1;
                EnterState(UIState.AfterChooseUnit);
                break;
            default:
                break;
        }
        // The dialog is hidden in every state, including the default case where nothing was sent.
        DismissWarning.SetActive(false);
    }

    /// <summary>
    /// Cancelling a replace stops the portrait tweens. The pick index is left as it was, and both
    /// cases return to Normal.
    /// </summary>
    public void CancelDismiss()
    {
        switch (m_currState)
        {
            case UIState.DismissWarning:
                break;
            case UIState.ReplaceTroopWarning:
                RecoverPortrait();
                break;
        }

        EnterState(UIState.Normal);

        DismissWarning.SetActive(false);
    }

    /// <summary>
    /// Closes this dialog, resets the build state and restores the other screens before advancing
    /// the tutorial.
    /// </summary>
    public void GoToMap()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.DialogTroop);
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);

        UIUnitGeneral.RecoverUI();
        UIAncientTower.RecoveryUI();
        UIHeroGeneral.RecoveryUI();
        UIBossRush.RecoveryUI();
        // 星际入侵先默认对应repair的UI操作
        UIExtraEnemy.EnableCamera(true);

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.Recruit, FeatureTutorial.Step.Step8);
    }

    public Texture GetArmyUnitTexture(int indexUnit)
    {
        TroopData troopData = GetTroopData();
        if (troopData == null)
        { return null; }

        if (!troopData.m_ArmyUnitMap.ContainsKey(indexUnit))
        { return null; }

        // Camera map keys pack army and slot as armyIndex * 2 + slot, assuming two slots per army.
        int index = m_indexChooseArmy * 2 + indexUnit;
        if (!m_armyUnitCameraMap.ContainsKey(index))
        {
            return null;
        }
        // Returns whatever target texture that camera has, or null when the object carries no
        // Camera.
        Camera armyUnitCamera = m_armyUnitCameraMap[index].GetComponent<Camera>();
        if (armyUnitCamera != null)
        {
            Texture texture = armyUnitCamera.targetTexture;
            return texture;
        }
        return null;
    }

    /// <summary>
    /// Resolves the actor prefab row through GlobalFunction.GetMySelfPrefabID from the slot unit's
    /// id, or returns null for a missing army or slot.
    /// </summary>
    public VelbeRio.Table.Tab_ActorPrefab GetArmyUnitActorPrefab(int indexUnit)
    {
        TroopData troopData = GetTroopData();
        if (troopData == null)
        { return null; }

        if (!troopData.m_ArmyUnitMap.ContainsKey(indexUnit))
        { return null; }

        Unit unit = troopData.m_ArmyUnitMap[indexUnit];
        return VelbeRio.Table.TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(unit.id));
    }

    /// <summary>
    /// The list flag is set before the UI manager call so it is already in place when that screen
    /// reads it.
    /// </summary>
    private void OpenAllyManager()
    {
        UiAllyManager.Active.OpenAllyListImmediately = true;
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.AllyManager, false);
    }

    /// <summary>
    /// 开始调整阵型顺序
    /// </summary>
    public void StartChangePostion()
    {
        // A second press during a swap is ignored, so the animations and the server message are
        // never doubled.
        if (isChangingPos) return;
        formation2.isChecked = true;
        // The background collider is pushed back 100 units in z while the panels animate, and is
        // restored in RefreshUI and InitUIData.
        BGCollider.transform.localPosition = BGColliderPos - new Vector3(0, 0, 100);
        isChangingPos = true;
        unitPanelAnim1 = ActiveAnimation.Play(unitPanel1.animation, AnimationOrTween.Direction.Forward);
        unitPanelAnim2 = ActiveAnimation.Play(unitPanel2.animation, AnimationOrTween.Direction.Forward);
        // Only the second panel's animation end sends the swap request, so the message goes out
        // once per swap, not once per panel.
        unitPanelAnim2.onFinished = ChangePosition;
    }
    /// <summary>
    /// 调整阵型位置并发送服务器信息
    /// </summary>
    public void ChangePosition(ActiveAnimation aa)
    {
        ISFSObject sfsObject = SFSObject.NewInstance();
        sfsObject.PutByte("armyId", (byte)(m_indexChooseArmy + 1));
        LobbyNetworkManager.SendSfsMessage(GameMessageDefine.CMD_Client_C_S_Army_ChangePos, sfsObject);

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.Recruit, FeatureTutorial.Step.Step7);
    }

    private void BuyHeroSlot()
    {
        UIGlobalManager.Active.BuyHeroSlot();
    }

    public void RefreshArmyList()
    {
        armyList.GetComponent<TriggerByData>().RespondTroopArmyList(null);
    }

    private void ConfirmDisable()
    {
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(292));
    }

    #region 选择英雄
    /// <summary>
    /// Static, so it can be set before this screen opens. ProcessHeroOpen acts on it during
    /// InitUIData, and ReleaseUIData clears both values.
    /// </summary>
    public static void SetAncientTowerHeroOpen(int _selArmyId)
    {
        isHeroOpen = true;
        selArmyId = _selArmyId;
    }

    private void ProcessHeroOpen()
    {
        // Set from outside by SetAncientTowerHeroOpen before the screen opens; it opens the hero
        // picker straight away for that army.
        if (isHeroOpen && selArmyId > 0)
        {
            Active.ChooseArmy(selArmyId - 1);
            DataManager.Active.TriggerEvent(DataManager.DataEventType.ChooseArmyChange, selArmyId - 1);
            ReplaceHero(selArmyId.ToString());
        }
    }

    /// <summary>
    /// armyId is 1-based, and armyCheckboxList must have an entry at armyId - 1.
    /// </summary>
    private void RefreshHeroReplace(int armyId)
    {
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(armyId);
        if (army != null)
        {
            var t = armyCheckboxList[armyId - 1];
            // The change mark shows only if the player owns some hero other than this army's
            // current one.
            var isDisplay = LobbyNetworkManager.playerHero.heroLists.Exists(s => s.HeroDbSaveId != army.m_newHero.HeroDbSaveId);
            t.transform.FindChild("Checkmark_Group/ChangeMark").gameObject.SetActive(isDisplay);
            // The Enable child's collider follows the mark, so the change button can only be
            // pressed when another hero exists.
            t.transform.FindChild("Checkmark_Group/Enable").collider.enabled = isDisplay;
        }
    }

    /// <summary>
    /// The slot index arrives as a string from a button message and selects which unlock level the
    /// alert text shows.
    /// </summary>
    private void OnLockHeroSlot(string index)
    {
        var slotId = int.Parse(index);
        UIGlobalManager.Active.AddAndShowAlertMessage(String.Format(Global.GetString(420), GlobalFunction.GetMyHeroSlotUnlockLv(slotId)));
    }

    private void ReplaceHero(string index)
    {
        var tempArmyId = int.Parse(index);
        // With 3 armies, any requested id of 4 or more becomes 4.
        var allArmyNum = LobbyNetworkManager.playerArmy.GetArmyList().Count;
        // An id past the last army is clamped to one past the end, meaning a new army;
        // GetReplaceHeroListByRace then finds no current army for it.
        if (tempArmyId > allArmyNum)
        {
            tempArmyId = allArmyNum + 1;
        }
        curReplaceArmyId = tempArmyId;
        heroPanel.SetActive(true);
        InitHeroPanel();
    }

    #region 替换英雄面板
    /// <summary>
    /// Clears the pending hero update flag, then selects the default race and fills the hero grid.
    /// </summary>
    private void InitHeroPanel()
    {
        isHeroUpdate = false;
        RefreshHeroType(true);
        RefreshHeroItem();
    }

    /// <summary>
    /// For an existing army led by hero 12, every hero of the race except 12 is offered, including
    /// heroes leading other armies.
    /// </summary>
    private List<NwHero> GetReplaceHeroListByRace(int raceId)
    {
        var temp = new List<NwHero>();
        temp = LobbyNetworkManager.playerHero.GetHeroListByRace(raceId);
        var curArmyId = this.curReplaceArmyId;
        var curArmy = LobbyNetworkManager.playerArmy.GetArmy(curArmyId);
        var removeHeroId = new List<int>();
        foreach (var hero in temp)
        {
            // temp0 is the army this hero already leads, if any.
            var temp0 = LobbyNetworkManager.playerArmy.GetArmyList().Find(s => s.m_newHero.HeroDbSaveId == hero.HeroDbSaveId);
            // For a new army, heroes already leading any army are left out; for an existing army
            // only its own current hero is left out.
            if (curArmy == null && temp0 != null)
            {
                removeHeroId.Add(hero.HeroDbSaveId);
            }
            else if (curArmy != null && curArmy.m_newHero.HeroDbSaveId == hero.HeroDbSaveId)
            {
                removeHeroId.Add(hero.HeroDbSaveId);
            }
        }
        // Removal is done after the loop because the list cannot be changed during foreach.
        temp.RemoveAll(s => removeHeroId.Contains(s.HeroDbSaveId));
        return temp;
    }

    private void RefreshHeroType(bool isInit)
    {
        var heroPanelUi = heroPanel.GetComponent<WalnutUiStructure>();
        var dwarfGo = heroPanelUi.GetObj<UIButtonMessage>("dwarf");
        var mageGo = heroPanelUi.GetObj<UIButtonMessage>("mage");
        var shadowGo = heroPanelUi.GetObj<UIButtonMessage>("shadow");
        var gunlanceGo = heroPanelUi.GetObj<UIButtonMessage>("gunlance");
        var knightGo = heroPanelUi.GetObj<UIButtonMessage>("knight");
        var heroGirdGo = heroPanelUi.GetObj<GameObject>("heroGird");
        UICheckbox curCheckBox = null;
        // Each race button's strParam holds its race id. Every button is refreshed even after a
        // default has been found.
        if (UpdateHeroTypeItem(dwarfGo.gameObject, dwarfGo.strParam))
        {
            curCheckBox = dwarfGo.GetComponent<UICheckbox>();
        }
        // The first hero race in this fixed order that has a candidate becomes the default
        // selection on init.
        if (UpdateHeroTypeItem(mageGo.gameObject, mageGo.strParam) && curCheckBox == null)
        {
            curCheckBox = mageGo.GetComponent<UICheckbox>();
        }
        if (UpdateHeroTypeItem(shadowGo.gameObject, shadowGo.strParam) && curCheckBox == null)
        {
            curCheckBox = shadowGo.GetComponent<UICheckbox>();
        }
        if (UpdateHeroTypeItem(gunlanceGo.gameObject, gunlanceGo.strParam) && curCheckBox == null)
        {
            curCheckBox = gunlanceGo.GetComponent<UICheckbox>();
        }
        if (UpdateHeroTypeItem(knightGo.gameObject, knightGo.strParam) && curCheckBox == null)
        {
            curCheckBox = knightGo.GetComponent<UICheckbox>();
        }
        // When not initialising, or when no race has candidates, the grid is refilled for the race
        // already selected.
        if (isInit && curCheckBox != null)
        {
            curCheckBox.isChecked = true;
            OnSelHeroType(curCheckBox.GetComponent<UIButtonMessage>().strParam);
        }
        else
        {
            RefreshHeroItem();
        }
        // New counts are set after UpdateHeroTypeItem, which hides each New mark first, so the
        // final mark reflects the count.
        UpdateHeroTypeNew(dwarfGo);
        UpdateHeroTypeNew(mageGo);
        UpdateHeroTypeNew(shadowGo);
        UpdateHeroTypeNew(gunlanceGo);
        UpdateHeroTypeNew(knightGo);
    }

    /// <summary>
    /// Counts candidate heroes of this race still flagged new in PlayerSetting. The label shows the
    /// count and hides at zero.
    /// </summary>
    private void UpdateHeroTypeNew(UIButtonMessage go)
    {
        var raceID = int.Parse(go.strParam);
        var heroList = GetReplaceHeroListByRace(raceID);
        int newCount = 0;

        foreach (var hero in heroList)
        {
            if (PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, hero.HeroDbSaveId.ToString()))
            {
                newCount++;
            }
        }
        go.transform.FindChild("New").gameObject.SetActive(newCount > 0);
        go.transform.FindChild("New").GetComponent<UILabel>().text = newCount.ToString();
    }

    private bool UpdateHeroTypeItem(GameObject go, string typeId)
    {
        var typeIdInt = int.Parse(typeId);
        return UpdateHeroTypeItem(go, typeIdInt);
    }

    private bool UpdateHeroTypeItem(GameObject go, int typeId)
    {
        var enableUi = go.transform.FindChild("Enable");
        var disableUi = go.transform.FindChild("Disable");
        var newUi = go.transform.FindChild("New");
        // The variable names are crossed with the child paths: "bad" holds Label_Good and shows on
        // a GOOD relation, so what is shown is right despite the names.
        var bad = go.transform.FindChild("Suggestion/Label_Good").gameObject;
        var good = go.transform.FindChild("Suggestion/Label_Bad").gameObject;
        // The relation compares this hero race with CurEnemyRaceID. A relation that is neither
        // good nor bad hides both labels.
        var releation = GlobalFunction.GetHeroReleation(typeId, CurEnemyRaceID);
        bad.SetActive(releation == Global.HeroRelation.GOOD);
        good.SetActive(releation == Global.HeroRelation.BAD);
        newUi.gameObject.SetActive(false);
        // A race without candidates shows its Disable child. The return value drives the default
        // race choice in RefreshHeroType.
        bool flag = GetReplaceHeroListByRace(typeId).Count > 0;
        if (flag)
        {
            enableUi.gameObject.SetActive(true);
            disableUi.gameObject.SetActive(false);
        }
        else
        {
            enableUi.gameObject.SetActive(false);
            disableUi.gameObject.SetActive(true);
        }
        return flag;
    }

    /// <summary>
    /// GlobalFunction.AddCopyChild gets the grid's first child as the template, the hero list, and
    /// UpdateHeroItem as the per-item callback. The grid is then laid out and the scroll panel
    /// reset.
    /// </summary>
    private void RefreshHeroItem()
    {
        var heroList = GetReplaceHeroListByRace(curSelHeroType);
        var heroPanelUi = heroPanel.GetComponent<WalnutUiStructure>();
        var heroGirdGo = heroPanelUi.GetObj<GameObject>("heroGird");
        GlobalFunction.AddCopyChild<NwHero>(heroGirdGo, heroGirdGo.transform.GetChild(0).gameObject, heroList, UpdateHeroItem);
        heroGirdGo.GetComponent<UIGrid>().Reposition();
        heroGirdGo.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    private void UpdateHeroItem(GameObject go, NwHero hero)
    {
        var go0 = go.GetComponent<WalnutUiStructure>();
        var portraitLabel = go0.GetObj<UISprite>("portrait");
        var nameLabel = go0.GetObj<UILabel>("name");
        var levelLabel = go0.GetObj<UILabel>("level");
        var using0 = go0.GetObj<GameObject>("using");
        var defeatLabel = go0.GetObj<GameObject>("defeat");
        var newLabel = go0.GetObj<GameObject>("new");
        var equipPointLabel = go0.GetObj<UILabel>("equipPoint");
        var leadShipLabel = go0.GetObj<UILabel>("leadShip");
        var battlePointLabel = go0.GetObj<UILabel>("battlePoint");
        var survivePointLabel = go0.GetObj<UILabel>("survivePoint");
        var troopBattlePointLabel = go0.GetObj<UILabel>("troopBattlePoint");
        var troopSurvivePointLabel = go0.GetObj<UILabel>("troopSurvivePoint");
        equipPointLabel.text = Global.GetString(20927) + ":" + hero.CountEquipAllPoint().ToString("0");
        leadShipLabel.text = Global.GetString(20912) + ":" + hero.GetHeroAttribute(Global.HeroAttribute.LeaderShip).ToString("0");
        battlePointLabel.text = Global.GetString(20923) + ":" + hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.Combat).ToString("0");
        survivePointLabel.text = Global.GetString(20924) + ":" + hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.Survival).ToString("0");
        troopBattlePointLabel.text = Global.GetString(20925) + ":" + hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Combat).ToString("0");
        troopSurvivePointLabel.text = Global.GetString(20926) + ":" + hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Survival).ToString("0");

        // The using mark shows on a hero that already leads any army.
        var temp0 = LobbyNetworkManager.playerArmy.GetArmyList().Find(s => s.m_newHero.HeroDbSaveId == hero.HeroDbSaveId);
        using0.SetActive(temp0 != null);
        GlobalFunction.ChangeSpriteAtlas(portraitLabel, hero.PortraitId);
        nameLabel.text = hero.GetHeroName();
        levelLabel.text = String.Format(Global.GetString(20947), hero.GetHeroLevel());
        // The item's button message carries the hero's DB save id as its string parameter, the
        // form ConfirmHero parses.
        go0.GetComponent<UIButtonMessage>().strParam = hero.HeroDbSaveId.ToString();
        // Defeat marking applies only while the picker was opened through SetAncientTowerHeroOpen.
        // Such heroes also get a red portrait tint.
        var isFail = isHeroOpen && LobbyNetworkManager.playerAncientTower.failHeroList.Contains(hero.HeroDbSaveId);
        defeatLabel.SetActive(isFail);
        portraitLabel.color = isFail ? Color.red : Color.white;
        newLabel.SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, hero.HeroDbSaveId.ToString()));
    }

    /// <summary>
    /// The race id arrives as a string from the race button and replaces the grid contents.
    /// </summary>
    private void OnSelHeroType(string heroType)
    {
        curSelHeroType = int.Parse(heroType);
        RefreshHeroItem();
    }

    /// <summary>
    /// A race without candidates only shows an alert and keeps the current selection.
    /// </summary>
    private void OnSelDiableHeroType(string heroType)
    {
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(21061));
    }

    /// <summary>
    /// Sends the hero change for curReplaceArmyId, which may be one past the last army, and sets
    /// isHeroUpdate so that CheckIsHeroUpdate finishes the flow later.
    /// </summary>
    private void ConfirmHero(string heroId)
    {
        var tempHeroId = int.Parse(heroId);
        LobbyNetworkManager.SendArmyHeroChange(curReplaceArmyId,tempHeroId);
        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Army_Update);
        isHeroUpdate = true;
        PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Hero, tempHeroId.ToString(), false);
    }

    public bool CheckIsHeroUpdate()
    {
        if (isHeroUpdate)
        {
            isHeroUpdate = false;
            // Runs once after a hero change was sent; the flag is consumed so later calls return
            // false until the next ConfirmHero.
            armyCheckboxList[curReplaceArmyId - 1].isChecked = true;
            Active.ChooseArmy(curReplaceArmyId - 1);
            DataManager.Active.TriggerEvent(DataManager.DataEventType.ChooseArmyChange, curReplaceArmyId - 1);
            CloseHeroPanel();
            return true;
        }
        return false;
    }

    private void CloseHeroPanel()
    {
        heroPanel.SetActive(false);
    }
    #endregion

    #region 查看部队属性
    /// <summary>
    /// The info button shows when either slot has a unit, and the label switches between two text
    /// ids on the same test.
    /// </summary>
    private void RefreshArmyInfoBtn()
    {
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        if (army != null)
        {
            bool isDisplay = false;
            if (army.m_unit_1.unitId > 0)
            {
                isDisplay = true;
            }
            else if (army.m_unit_2.unitId > 0)
            {
                isDisplay = true;
            }
            armyInfoBtn.SetActive(isDisplay);
            armyInfoLabel.text = isDisplay ? Global.GetString(21073) : Global.GetString(21076);
        }
    }

    private void ShowArmyInfo()
    {
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        if (army != null)
        {
            bool isDisplay = false;
            // Info starts on the first filled slot, so slot 2 is chosen only when slot 1 is empty.
            if (army.m_unit_1.unitId > 0)
            {
                isDisplay = true;
                curSelArmyInfoIndex = (int)ArmyInfoIconIndex.Unit1;
            }
            else if (army.m_unit_2.unitId > 0)
            {
                isDisplay = true;
                curSelArmyInfoIndex = (int)ArmyInfoIconIndex.Unit2;
            }
            if (isDisplay)
            {
                armyInfoPanel.SetActive(true);
                var appearAnim = ActiveAnimation.Play(armyInfoAnim, "ArmyAttributeAppear", AnimationOrTween.Direction.Forward);
                RefreshArmyAttribute();
            }
        }
    }

    /// <summary>
    /// The index arrives as a string and must match an ArmyInfoIconIndex value, or no stats are
    /// recomputed.
    /// </summary>
    private void OnSelArmyUnitInfo(string unitIndex)
    {
        var tempIndex = int.Parse(unitIndex);
        curSelArmyInfoIndex = tempIndex;
        RefreshArmyAttribute();
    }

    private void RefreshArmyAttribute()
    {
        NwSlgArmy army = LobbyNetworkManager.playerArmy.GetArmy(m_indexChooseArmy + 1);
        if (army != null)
        {
            var armyInfoPanelUi = this.armyInfoPanel.GetComponent<WalnutUiStructure>();
            var armyUnit1Go = armyInfoPanelUi.GetObj<GameObject>("unit1");
            var armyUnit2Go = armyInfoPanelUi.GetObj<GameObject>("unit2");
            // Empty slots have their icons hidden, and the grid is asked to lay out again.
            UpdateArmyInfoIcon(armyUnit1Go, army.m_unit_1);
            UpdateArmyInfoIcon(armyUnit2Go, army.m_unit_2);
            armyUnit2Go.transform.parent.GetComponent<UIGrid>().repositionNow = true;
            int armyUnitId = 0;
            // A selection that points to an empty slot leaves armyUnitId at 0, and the stat labels
            // keep their previous text.
            if (curSelArmyInfoIndex == (int)ArmyInfoIconIndex.Unit1)
            {
                armyUnit1Go.GetComponent<UICheckbox>().isChecked = true;
                armyUnitId = army.m_unit_1.unitId;
            }
            else if (curSelArmyInfoIndex == (int)ArmyInfoIconIndex.Unit2)
            {
                armyUnit2Go.GetComponent<UICheckbox>().isChecked = true;
                armyUnitId = army.m_unit_2.unitId;
            }
            //计算属性
            if (armyUnitId != 0)
            {
                NwHero hero = army.m_newHero;
                VelbeRio.Table.Tab_UnitAttribute unit = TableManager.GetUnitAttributeByID(armyUnitId);
                var hpLabel = armyInfoPanelUi.GetObj<UILabel>("hp");
                var attackLabel = armyInfoPanelUi.GetObj<UILabel>("attack");
                var armyPowerLabel = armyInfoPanelUi.GetObj<UILabel>("armyPower");
                var armySuriveLabel = armyInfoPanelUi.GetObj<UILabel>("armysurive");
                var attribute1Label = armyInfoPanelUi.GetObj<UILabel>("attribute1");
                var attribute2Label = armyInfoPanelUi.GetObj<UILabel>("attribute2");
                var attribute3Label = armyInfoPanelUi.GetObj<UILabel>("attribute3");
                var attribute4Label = armyInfoPanelUi.GetObj<UILabel>("attribute4");
                var attribute5Label = armyInfoPanelUi.GetObj<UILabel>("attribute5");
                var attribute6Label = armyInfoPanelUi.GetObj<UILabel>("attribute6");
                var attribute7Label = armyInfoPanelUi.GetObj<UILabel>("attribute7");
                var attribute8Label = armyInfoPanelUi.GetObj<UILabel>("attribute8");
                // The job coefficient row is looked up by the unit's DB save id and gives the
                // percent weights for the hero's army STA and AP bonuses.
                VelbeRio.Table.Tab_JobCoefficient jobCoefficient = TableManager.GetJobCoefficientByID(unit.DBSaveId);
                float tempSta = hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_STA);
                // Army stat = unit base + hero army bonus * job coefficient percent: HP 200, STA
                // bonus 50 and coefficient 80 give 200 + 50 * 0.8 = 240.
                float tempHp = unit.Hp + tempSta * jobCoefficient.ModifiedSTA / 100f;
                FormatArmyInfoLabel(hpLabel, string.Empty, unit.Hp, tempHp, false);
                float tempAp = hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_AP);
                float tempAttack = unit.Power + tempAp * jobCoefficient.ModifiedAP / 100f;
                FormatArmyInfoLabel(attackLabel, string.Empty, unit.Power, tempAttack, false);
                hero.GetHeroCompositeAttribute(Global.HeroCompositeAttribute.ArmyFix_Survival);
                VelbeRio.Table.Tab_PublicAttribute tempPublicAttribute = TableManager.GetPublicAttributeByID(unit.PublicAttribute);
                float tempBaseCritRate = tempPublicAttribute.CritRate;
                // Hero bonuses are fractions and table values are percents, so the bonus is scaled
                // by 100 before adding: a 0.05 bonus turns 10 into 15.
                float tempCritRate = tempPublicAttribute.CritRate + hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_CritRate) * 100;
                // Each of the eight stats shows the table base and the hero gain as percents.
                FormatArmyInfoLabel(attribute1Label, LabelString.GetString(attribute1Label), tempBaseCritRate, tempCritRate, true);
                float tempBaseCritDamage = tempPublicAttribute.CritDamage;
                float tempCritDamage = tempPublicAttribute.CritDamage + hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_CritDamage) * 100;
                FormatArmyInfoLabel(attribute2Label, LabelString.GetString(attribute2Label), tempBaseCritDamage, tempCritDamage, true);
                float tempBaseDodge = tempPublicAttribute.Dodge;
                float tempDodge = tempPublicAttribute.Dodge + hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_Dodge) * 100;
                FormatArmyInfoLabel(attribute3Label, LabelString.GetString(attribute3Label), tempBaseDodge, tempDodge, true);
                float tempBaseDeath = unit.Death;
                float tempDeath = unit.Death + hero.GetHeroAttribute(Global.HeroAttribute.ArmyDeathRate) * 100;
                FormatArmyInfoLabel(attribute4Label, LabelString.GetString(attribute4Label), tempBaseDeath, tempDeath, true);
                float tempBaseOffset = tempPublicAttribute.Offset;
                float tempOffset = tempPublicAttribute.Offset + hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_Offset) * 100;
                FormatArmyInfoLabel(attribute5Label, LabelString.GetString(attribute5Label), tempBaseOffset, tempOffset, true);
                float tempBaseDefPhyMelee = tempPublicAttribute.DefPhyMelee;
                float tempDefMelee = tempPublicAttribute.DefPhyMelee + hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefMelee) * 100;
                FormatArmyInfoLabel(attribute6Label, LabelString.GetString(attribute6Label), tempBaseDefPhyMelee, tempDefMelee, true);
                float tempBaseDefPhyRange = tempPublicAttribute.DefPhyRange;
                float tempDefRange = tempPublicAttribute.DefPhyRange + hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefRange) * 100;
                FormatArmyInfoLabel(attribute7Label, LabelString.GetString(attribute7Label), tempBaseDefPhyRange, tempDefRange, true);
                float tempBaseDefMagic = tempPublicAttribute.DefMagic;
                float tempDefMagic = tempPublicAttribute.DefMagic + hero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefMagic) * 100;
                FormatArmyInfoLabel(attribute8Label, LabelString.GetString(attribute8Label), tempBaseDefMagic, tempDefMagic, true);
                // The table percents are divided by 100 again to get the fractions
                // CountGeneralPower takes.
                int capTempPower = (int)GlobalFunction.CountGeneralPower(unit.Hp, tempBaseCritRate / 100, tempBaseCritDamage / 100);
                int atTempPower = (int)GlobalFunction.CountGeneralPower(tempHp, tempCritRate / 100, tempCritDamage / 100);
                // Power and survival are computed twice, from base and boosted values, so the
                // label shows the gain.
                FormatArmyInfoLabel(armyPowerLabel, LabelString.GetString(armyPowerLabel), capTempPower, atTempPower, false);
                int cnTempSurvive = (int)GlobalFunction.CountGeneralSurvive((float)tempBaseDodge / 100f, (float)tempBaseOffset / 100f, unit.Hp, (float)tempBaseDefPhyMelee / 100f, (float)tempBaseDefPhyRange / 100f, (float)tempBaseDefMagic / 100f);
                int atTempSurvive = (int)GlobalFunction.CountGeneralSurvive((float)tempDodge / 100f, (float)tempOffset / 100f, tempHp, (float)tempDefMelee / 100f, (float)tempDefRange / 100f, (float)tempDefMagic / 100f);
                FormatArmyInfoLabel(armySuriveLabel, LabelString.GetString(armySuriveLabel), cnTempSurvive, atTempSurvive, false);
            }
        }
    }

    /// <summary>
    /// The level text comes from the unit table and the portrait from the actor prefab row. A slot
    /// with no unit hides its icon.
    /// </summary>
    private void UpdateArmyInfoIcon(GameObject go, NwSlgArmyUnit unit)
    {
        if (unit.unitId > 0)
        {
            go.SetActive(true);
            VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(unit.unitId);
            UISprite portriat = go.transform.FindChild("Portrait").GetComponent<UISprite>();
            UILabel lvLable = go.transform.FindChild("Label").GetComponent<UILabel>();
            VelbeRio.Table.Tab_ActorPrefab actorPrefab = VelbeRio.Table.TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(unit.unitId));
            lvLable.text = String.Format(Global.GetString(20947), unitAttribute.Level);
            GlobalFunction.ChangeSpriteAtlas(portriat, actorPrefab.Portrait);
        }
        else
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Title "Crit", base 10, current 15, percent: the text is "Crit: 10% + [69ff69]5%[-]", where
    /// the bracket codes are NGUI colour markup.
    /// </summary>
    private void FormatArmyInfoLabel(UILabel label, string title, float baseNum, float curNum, bool isPercent)
    {
        if (title != string.Empty)
        {
            title = title + ":";
        }
        string levelUpDesc = isPercent ? title + " {0}% + [69ff69]{1}%[-]" : title + " {0} + [69ff69]{1}[-]";
        string baseDesc = isPercent ? title + " {0}%" : title + " {0}";
        // Only a positive gain is shown as a green addition; an equal or lower value prints just
        // the base, rounded to whole numbers.
        if (curNum > baseNum)
        {
            label.text = String.Format(levelUpDesc, baseNum.ToString("0"), (curNum - baseNum).ToString("0"));
        }
        else
        {
            label.text = String.Format(baseDesc, baseNum.ToString("0"));
        }
    }

    /// <summary>
    /// The panel is hidden only when the disappear animation finishes, through
    /// CloseArmyInfoFinished.
    /// </summary>
    private void CloseArmyInfo()
    {
        var activeAnimation = ActiveAnimation.Play(armyInfoAnim, "ArmyAttributeDisappear", AnimationOrTween.Direction.Forward);
        if (activeAnimation != null)
        {
            activeAnimation.onFinished = CloseArmyInfoFinished;
        }
    }

    /// <summary>
    /// Also called directly by InitUIData with null, so it must not use its argument.
    /// </summary>
    private void CloseArmyInfoFinished(ActiveAnimation aa)
    {
        ActiveAnimation.Finish(armyInfoAnim, "ArmyAttributeDisappear");
        armyInfoPanel.SetActive(false);
    }

    #endregion
    #endregion

    /// <summary>
    /// Only warns when existing troops exceed the hero's leadership and changes nothing.
    /// </summary>
    private void EditNumDisable()
    {
        var temp = Active.GetTroopData();
        if (temp != null)
        {
            var troopNum = temp.GetUnitTotalNum();
            var stdNum = temp.heroData.m_soldier;
            if (troopNum > stdNum)
            {
                UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(21078));
            }
        }
    }

    #region 部队编辑引导
    /// <summary>
    /// Puts every tutorial highlight and blocked button back to normal and destroys any arrow.
    /// InitUIData runs it on each open.
    /// </summary>
    public void RecoverTutorialData()
    {
        changePostionBtnArrow.SetActive(false);
        selectBlank.SetActive(false);
        selectClass.SetActive(false);
        selectJob.SetActive(false);
        selAddNumBtn.SetActive(false);
        selConfirmBtn.SetActive(false);
        selConfirmBtn2.SetActive(false);
        selCloseBtn.SetActive(false);
        HideEditNum();
        dismiss1.collider.enabled = true;
        dismiss2.collider.enabled = true;
        closeBtn.collider.enabled = true;
        cancelBtn.collider.enabled = true;
        if (ta)
        {
            ta.DestroySelf();
        }
    }

    public void ShowEditNum()
    {
        // Each tutorial step adds the handler for the next one to FeatureTutorial.NextStep in a
        // chain: EditNumOK, then ConfirmEditNumOK, then EndRecruit2.
        FeatureTutorial.NextStep += EditNumOK;
        FeatureTutorial.confirmOPEnable = false;
        SetEditNum();
    }

    private void SetEditNum()
    {
        DisplayEditNum();
        // Dismiss, close and cancel are blocked while the tutorial waits for a count to be set,
        // and reopened at the confirm step or by RecoverTutorialData.
        dismiss1.collider.enabled = false;
        dismiss2.collider.enabled = false;
        closeBtn.collider.enabled = false;
        cancelBtn.collider.enabled = false;
        selConfirmBtn.SetActive(false);
    }

    /// <summary>
    /// Moves the highlight from the first confirm button to the second and points a new arrow at
    /// confirmBtn2.
    /// </summary>
    public void EditNumOK()
    {
        FeatureTutorial.NextStep += ConfirmEditNumOK;
        selConfirmBtn.SetActive(false);
        selConfirmBtn2.SetActive(true);
        ta = UITutorialArrow.Create(confirmBtn2, confirmBtn2.transform);
    }

    /// <summary>
    /// Reopens close and cancel and lets confirm run again. The dismiss buttons stay blocked until
    /// RecoverTutorialData.
    /// </summary>
    public void ConfirmEditNumOK()
    {
        FeatureTutorial.NextStep += EndRecruit2;
        selConfirmBtn2.SetActive(false);
        selCloseBtn.SetActive(true);
        closeBtn.collider.enabled = true;
        cancelBtn.collider.enabled = true;
        FeatureTutorial.confirmOPEnable = true;
        if (ta)
        {
            ta.DestroySelf();
        }
        ta = UITutorialArrow.Create(closeBtn, closeBtn.transform);
    }

    /// <summary>
    /// Last step of the chain. It removes the close highlight and the arrow, and registers no
    /// further handler.
    /// </summary>
    public void EndRecruit2()
    {
        selCloseBtn.SetActive(false);
        if (ta)
        {
            ta.DestroySelf();
        }
    }

    /// <summary>
    /// Hides all four count highlights, while DisplayEditNum shows the first three.
    /// </summary>
    private void HideEditNum()
    {
        editNum1.SetActive(false);
        editNum2.SetActive(false);
        editNum3.SetActive(false);
        editNum4.SetActive(false);
    }

    private void DisplayEditNum()
    {
        editNum1.SetActive(true);
        editNum2.SetActive(true);
        editNum3.SetActive(true);
    }

    /// <summary>
    /// Ends the count highlights and shows the confirm highlight that SetEditNum hid.
    /// </summary>
    private void SetEditNumOK()
    {
        HideEditNum();
        selConfirmBtn.SetActive(true);
    }
    #endregion
}
