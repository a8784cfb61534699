/*
 * Drives one NGUI label, slider or panel from game data. Each instance is told in the inspector
 * what it shows (m_labelType) and which DataManager events it listens to. Awake subscribes Respond
 * to those events, and Start captures text templates, reads per-type formats and does a first
 * refresh. After that, each event reaches Respond, which dispatches on m_labelType to a Respond*
 * method that reads state from UIUnitControl, UITroopControl, UITrainControl, TroopInfo, Spawner
 * or the network singletons and rewrites the UI. Battle losses are added up by event handlers and
 * shown once per frame from LateUpdate, which also drives the battle timer and the command skill
 * buttons. Templates hold "%d" and "%s" placeholders that are replaced into copies on every
 * refresh, so the stored template must keep its placeholders.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using VelbeRio.Table;

public class TriggerByData : MonoBehaviour
{
    /// <summary>
    /// Chooses what this component shows, and so which branch of Start, Respond, ReadFormatInfo and
    /// LateUpdate runs for it. Unity stores the chosen member in scenes and prefabs by its integer
    /// value. Inserting a member in the middle of a block would shift every later value and
    /// silently retarget objects that were already set up, so new members can only go at the end of
    /// a block.
    /// </summary>
    public enum LabelType
    {
        None,//= 0
        UnitName,//= 1
        SkillName,//= 2
        SkillDesc,//= 3
        CurrLevel,//= 4
        CurrHitPoint,//= 5
        CurrAndMaxHp,//= 6
        CurrPower,//= 7
        CurrAndMaxPower,//= 8
        NextLevel,//= 9
        NextHitPoint,//= 10
        NextAndMaxHp,//= 11
        NextPower,//= 12
        NextAndMaxPower,//= 13
        SkillList,//= 14
        TransferUnitName,//= 15
        CurrHitPointTrans,//= 16
        CurrPowerTrans,//= 17
        HeroName,//= 18
        HeroSkillName,//= 19
        HeroSkillDesc,//= 20
        HeroCurrLevel,//= 21
        HeroCurrHitPoint,//= 22
        HeroCurrAndMaxHp,//= 23
        HeroCurrPower,//= 24
        HeroCurrAndMaxPower,//= 25
        HeroSkillList,//= 26
        HeroReputationLv,//= 27
        HeroExp,//= 28
        HeroNum,//= 29
        WarningHeroLimit,//= 30
        WarningRecruitCD,//= 31
        HeroNextLevel,//= 32
        HeroNextHitPoint,//= 33
        HeroNextAndMaxHp,//= 34
        HeroNextPower,//= 35
        HeroNextAndMaxPower,//= 36
        HeroClassSelect,//= 37
        TroopListPanel,//= 38
        TroopArmyUnit,//= 39
        TroopArmyHero,//= 40
        TroopCurrSoliderNum,//= 41
        TroopCurrCoinsNum,//= 42
        TroopCurrSoulNum,//= 43
        TroopArmyIndex,//= 44
        TroopConfirmWarning,//= 45
        TroopArmyCoinCost,//= 46
        TroopArmyMetalCost,//= 47
        TroopArmySoliderCost,//= 48
        TroopArmyUnitCurrNum,//= 49
        TroopArmyList,//= 50
        BattleMyselfPanel,//= 51
        BattleEnemyPanel,//= 52
        BattleStatusPanel,//= 53
        BattleOpponentPanel,//= 54
        BattleSpPanel,//= 55
        BattleUnit1Panel,//= 56
        BattleUnit2Panel,//= 57
        BattleTime,//= 58
        BattleCommandSkill,//= 59
        BattleOpponentMinus,//= 60
        BattleUnit1Minus,//= 61
        BattleUnit2Minus,//= 62
        BattleCommandSkill1,//= 63
        BattleCommandSkill2,//= 64
        BattleCommandSkill3,//= 65
        BattleCommandSkill4,//= 66
        UnitTrainNeedExp,//= 67,
        UnitTransNeedExp,//= 68,
        UnitCurrExp,//= 69,
        UnitAttributeUpgrade,//= 70
        /// <summary>
        /// Members from here on have no explicit value and count on from UnitAttributeUpgrade's 70.
        /// So BattleWin is 71, UnitNeedHighLvBuilding is 78, BattleResourcesIcon is 80 and
        /// RaidSearchCountDown is 82, which agrees with the 83 and 84 noted on the last two
        /// members.
        /// </summary>
        BattleWin,
        BattleDamage,
        BattleKillNum,
        BattleLoseNum,
        BattleCommandSkillCount,
        BattleCommandSkillAccuracy,
        BattleEndType,
        UnitNeedHighLvBuilding,
        BattleEndStar,
        BattleResourcesIcon, //资源变化更新图标
        BattleResourcesNum, //资源变化更新数值
        RaidSearchCountDown, //奔袭搜寻倒计时
        BattleMyselfMinus,//= 83
        BattleEnemyInfoPanel,//= 84

        /// <summary>
        /// The training panel members start a separate numbering block at 10000 and count up from
        /// there. That makes TrainPanel_HC 10020, and BattleBurst1 and BattleBurst2 become 10021
        /// and 10022. Respond sends every TrainPanel_ member to RespondTrainPanel, which switches
        /// on the member again.
        /// </summary>
        TrainPanel_CurrHp = 10000,
        TrainPanel_NextHp,
        TrainPanel_MaxHp,
        TrainPanel_AddHp,

        TrainPanel_CurrPower,
        TrainPanel_NextPower,
        TrainPanel_MaxPower,
        TrainPanel_AddPower,

        TrainPanel_CurrLevel,
        TrainPanel_NextLevel,

        TrainPanel_Desc,
        TrainPanel_Skill,
        TrainPanel_Equip,

        TrainPanel_UnitList,
        TrainPanel_Exp,
        TrainPanel_UnitName,
        TrainPanel_Features,
        TrainPanel_Portrait,
        TrainPanel_Arrow,
        TrainPanel_TrainButton,
        TrainPanel_HC,

        /// <summary>
        /// The burst members are handled only in LateUpdate, where both read the shared command
        /// skill cooldown each frame. Respond has no case for them, so any event they are
        /// subscribed to changes nothing.
        /// </summary>
        BattleBurst1,
        BattleBurst2,
    };

    /// <summary>
    /// Set per object in the inspector. Start, Respond, ReadFormatInfo and LateUpdate each switch
    /// on this value, and a member that one of those switches does not list makes that step do
    /// nothing for this object.
    /// </summary>
    public LabelType m_labelType;

    /// <summary>
    /// When m_isMultiEvent is false, Awake subscribes Respond to this one event only and ignores
    /// m_eventList.
    /// </summary>
    public DataManager.DataEventType m_eventType;//处理消息的类型
    /// <summary>
    /// When true, Awake subscribes to every entry of m_eventList instead of m_eventType. A delegate
    /// added twice is called twice, so a duplicate entry in the list makes each such event refresh
    /// this object once per copy.
    /// </summary>
    public bool m_isMultiEvent = false;//是否同时处理多个事件
    public List<DataManager.DataEventType> m_eventList = new List<DataManager.DataEventType>();
	/// <summary>
	/// Only the TrainPanel_Portrait case reads this. The portrait is placed to the left of this
	/// object's local position, by an offset taken from the width of this object's UILabel text, so
	/// the object must carry a UILabel.
	/// </summary>
	public GameObject m_unitNameAnchor;
	
    #region 战斗人死亡相关变量
    //战斗中角色死亡记数
    private int m_dieCountMyself = 0;
    /// <summary>
    /// These are deaths for the player's army slot 0 that RespondBattleUnit1Minus has added and
    /// that have not been shown yet. LateUpdateBattleUnit1Minus displays them as one batch and sets
    /// the count back to 0.
    /// </summary>
    private int m_dieCountUnit1 = 0;
    /// <summary>
    /// This is the slot 1 counterpart, added by RespondBattleUnit2Minus and shown and cleared by
    /// LateUpdateBattleUnit2Minus.
    /// </summary>
    private int m_dieCountUnit2 = 0;
    /// <summary>
    /// This holds the enemy deaths added by RespondBattleOpponentMinus. LateUpdateOpponentMinus
    /// shows the whole batch as a single "-N" label and then clears it.
    /// </summary>
    private int m_dieCountOpponent = 0;
    private int m_dieCountEnemy1 = 0;
    private int m_dieCountEnemy2 = 0;
    #endregion

    #region Label显示相关信息记录结构
    /// <summary>
    /// This is the text template for this label, holding "%d" or "%s" placeholders. Start copies it
    /// from the UILabel only while it is still empty, and OnSliderChange does the same on first
    /// use. ReadTroopArmyCostFormat and ReadUnitNeedHighLvBuildingFormat overwrite it from a child
    /// label. Every refresh replaces into a new string, so the template keeps its placeholders.
    /// </summary>
    [HideInInspector]
	public string m_format = string.Empty;
    /// <summary>
    /// ReadTroopListPanelFormat adds one entry here per checkbox of the troop choose list, in child
    /// order. Each call appends to the list and does not clear it first.
    /// </summary>
    [HideInInspector]
    public List<UnitFormat> m_troopListPanelFormat = new List<UnitFormat>();
    public UnitFormat m_troopArmyUnitFormat = new UnitFormat();
    /// <summary>
    /// ReadTroopArmyHeroFormat fills only the two recruit templates of this entry, from the
    /// "Current Recruit" and "Max Recruit" labels under "Recruit_Infor".
    /// </summary>
    public UnitFormat m_troopArmyHeroFormat = new UnitFormat();
    /// <summary>
    /// The player and the enemy readers share this one template set. A component reads only the
    /// side its m_labelType names, so the two sides never fill it on the same object.
    /// </summary>
    public BattleFormat m_battleFormat = new BattleFormat();
    public UnitPanelFormat m_unitPanelFormat = new UnitPanelFormat();
    /// <summary>
    /// ReadOpponentMinusFormat and ReadUnitMinusFormat fill this from the "Number" and "Minus
    /// Number" child labels. RespondBattleOpponentMinus and LateUpdateOpponentMinus replace "%d" in
    /// it.
    /// </summary>
    public UnitMinusFormat m_unitMinusFormat = new UnitMinusFormat();
    /// <summary>
    /// This is the player-side set, filled by ReadMyselfMinusFormat from "Number_Myself" and "Minus
    /// Number". It is read by RespondBattleMyselfMinus and LateUpdateMyselfMinus, so one object can
    /// keep the player and opponent templates apart.
    /// </summary>
    public UnitMinusFormat m_unitMyselfMinusFormat = new UnitMinusFormat();

    //战场PANEL变量
    public class UnitFormat
    {
        /// <summary>
        /// The template classes here are plain nested classes without [Serializable], so Unity
        /// neither shows nor saves their fields. Their strings exist only after a Read*Format
        /// method has copied them from labels at run time, and they stay null until then.
        /// </summary>
        public string levelFormat;
        public string nameFormat;
        public string hpFormat;
        public string powerFormat;

        /// <summary>
        /// For m_troopArmyHeroFormat, only these two recruit templates are ever set, and the level,
        /// name, hp and power fields stay null.
        /// </summary>
        public string currRecruitFormat;
        public string maxRecruitFormat;
    }

    public class BattleFormat
    {
        /// <summary>
        /// In the battle intro templates, heroName and the unit names carry "%s", and the unit
        /// numbers carry "%d", as the battle panel responders replace them. The level strings are
        /// stored too, but the responders build level text with LabelString instead of these.
        /// </summary>
        public string heroName;
        public string heroLevel;
        public string troopName;

        public string unit1Number;
        public string unit2Number;

        public string unit1Level;
        public string unit2Level;

        public string unit1Name;
        public string unit2Name;
    }

    public class UnitPanelFormat
    {
        /// <summary>
        /// Both ReadUnitPanel1Format and ReadUnitPanel2Format write this single field, so if both
        /// are called, the later call decides the template.
        /// </summary>
        public string levelFormat;
    }

    public class UnitMinusFormat
    {
        /// <summary>
        /// currNumFormat is the template for the running total, and minusNumFormat is the template
        /// for the floating "-N" label. Each gets a single number through "%d".
        /// </summary>
        public string currNumFormat;
        public string minusNumFormat;
    }
    #endregion

    //战场展示英雄
    [Serializable]
    public class BattleHeroShowPanel
    {
        /// <summary>
        /// These are the inspector-wired objects for one hero in the battle intro. The name label's
        /// starting text becomes the "%s" template, and the portrait sprite takes the hero's head
        /// icon.
        /// </summary>
        public GameObject panelObj;
        public GameObject nameObj;
        public GameObject portraitObj;
    }

    //战场展示角色
    [Serializable]
    public class BattleUnitShowPanel
    {
        /// <summary>
        /// This is one unit column of a battle intro panel. nameObj and numObj carry UILabels whose
        /// starting text serves as the template, levelObj is formatted through LabelString, and the
        /// responders always hide portraitObj.
        /// </summary>
        public GameObject panelObj;
        public GameObject nameObj;
        public GameObject levelObj;
        public GameObject iconObj;
        public GameObject numObj;
        public GameObject portraitObj;
    }

    //战场展示击杀面板
    [Serializable]
    public class BattleStatusPanel
    {
        /// <summary>
        /// These are the objects of the kill count panel. RespondBattleStatusPanel writes the
        /// Spawner death counters into both labels.
        /// </summary>
        public GameObject panelObj;

        public GameObject KilledEnemyNum;
        public GameObject KilledMyselfNum;
    }

    //战场展示角色状态面板
    [Serializable]
    public class BattleUnitPanel
    {
        /// <summary>
        /// This is one of the player's battle slot panels. numEffectAnchor parents the slash effect
        /// and the floating minus label spawned when the slot loses soldiers, and commandSkillObj
        /// holds the skill button that is built on BattleUnitChange.
        /// </summary>
        public GameObject panelObj;
        public GameObject levelObj;
        public GameObject numObj;

        public GameObject numEffectAnchor;

        public GameObject commandSkillObj;
        public GameObject skillEffectAnchor;
    }

    //敌情面板
    [Serializable]
    public class EnemyInfoPanel
    {
        /// <summary>
        /// This is one enemy scouting entry. levelObj holds a numeric level and levelBossObj the
        /// boss placeholder, and RespondEnemyInfoPanel keeps exactly one of the two active.
        /// </summary>
        public GameObject panelObj;
        public GameObject levelObj;
        public GameObject levelBossObj;
        public GameObject numObj;
        public GameObject portrait;
    }
    /// <summary>
    /// These are the player's hero and two army slot columns, read as templates by
    /// ReadBattleMyselfPanelFormat and filled by RespondBattleMyselfPanel.
    /// </summary>
    public BattleHeroShowPanel m_battleMyselfHero = new BattleHeroShowPanel();
    public BattleUnitShowPanel m_battleMyselfPanel_1 = new BattleUnitShowPanel();
    public BattleUnitShowPanel m_battleMyselfPanel_2 = new BattleUnitShowPanel();

    /// <summary>
    /// These are the enemy counterparts, read by ReadBattleEnemyPanelFormat and filled by
    /// RespondBattleEnemyPanel.
    /// </summary>
    public BattleHeroShowPanel m_battleEnemyHero = new BattleHeroShowPanel();
    public BattleUnitShowPanel m_battleEnemyPanel_1 = new BattleUnitShowPanel();
    public BattleUnitShowPanel m_battleEnemyPanel_2 = new BattleUnitShowPanel();
    public BattleStatusPanel m_battleStatusPanel = new BattleStatusPanel();
    /// <summary>
    /// These are the panels of the player's army slots 0 and 1. RespondBattleUnit1Panel and
    /// RespondBattleUnit2Panel build them, and the LateUpdate minus paths animate their numbers.
    /// </summary>
    public BattleUnitPanel m_battleUnit1Panel = new BattleUnitPanel();
    public BattleUnitPanel m_battleUnit2Panel = new BattleUnitPanel();

    //个人信息PANEL
    public EnemyInfoPanel m_enemyInfoPanel1 = new EnemyInfoPanel();
    /// <summary>
    /// The enemy info view has two entries. After RespondEnemyInfoPanel reorders the enemy units,
    /// entry 1 holds the boss whenever only one of the two units is a boss.
    /// </summary>
    public EnemyInfoPanel m_enemyInfoPanel2 = new EnemyInfoPanel();

    /// <summary>
    /// There is one flag per army slot, indexed 0 and 1. True means the ready flash plays the next
    /// time that slot's command skill becomes usable. Both start true, so the first ready state
    /// after the battle begins flashes. Each component keeps its own copy of the array.
    /// </summary>
    public bool[] m_isNeedPlaySkillEffect = { true, true };

    /// <summary>
    /// A training list entry holds the root object, which has the checkbox and the child icons, and
    /// the level label, which is shown only for open units.
    /// </summary>
    [Serializable]
    public class TrainPanelUnit
    {
        public GameObject panelObj;
        public GameObject levelObj;
    }
    /// <summary>
    /// Entry i shows element i of UITrainControl.Active.GetAttributeDataList(). Entries past the
    /// end of that list are hidden on each refresh.
    /// </summary>
    public List<TrainPanelUnit> m_TrainPanelUnitList = new List<TrainPanelUnit>();

    /// <summary>
    /// These are the objects of the training button area. enablePanel holds the "Enable", "Lock"
    /// and "TrainnING" children that TrainControlPreviewAndTrain switches between. rightPanel and
    /// upgradeModelPreviewRoot are swapped by the Normal and Preview states.
    /// </summary>
    [Serializable]
    public class TrainButton
    {
        public GameObject enablePanel;
        public GameObject previewObj1;
        public GameObject trainBtnObj;
        public GameObject needExpObj;
        public GameObject previewObj2;
        public GameObject rightPanel;
        public GameObject upgradeModelPreviewRoot;
        public GameObject currModelPreviewRoot;
        public GameObject unitNameObj;
    }

    public TrainButton m_trainButton = new TrainButton();

    #region 部队更改
    /// <summary>
    /// This is a class tab of the recruit panel. classId is the key into
    /// UITroopControl.Active.m_ChooseUnitMap, enableObj and disableObj are kept in opposite states,
    /// and newNumObj shows the count of newly unlocked units.
    /// </summary>
    [Serializable]
    public class RecruitClass
    {
        public GameObject panelObj;
        public int classId;
        public GameObject enableObj;
        public GameObject disableObj;
        public GameObject newNumObj;
    }

    /// <summary>
    /// This is one recruit list entry, filled by RefreshCurrClassUnitList. skillObj needs at least
    /// three children, one per skill slot. The parent of skillObj must contain "Portrait/Portrait",
    /// and the parent of each cost label holds its icon and frame children.
    /// </summary>
    [Serializable]
    public class RecruitUnit
    {
        public GameObject panelObj;
        public GameObject newObj;
        public GameObject skillObj;
        public GameObject levelObj;
        public GameObject nameObj;
        public GameObject hpObj;
        public GameObject powerObj;
        public GameObject goldCostObj;
        public GameObject metalCostObj;
        public GameObject soldierCostObj;
        public GameObject iconObj;
        public bool isShow = true;
    }

    /// <summary>
    /// This holds the recruit list with its class tabs and unit entries. unitDragPanel must carry
    /// the UIDraggablePanel that is reset and centred on refresh.
    /// </summary>
    [Serializable]
    public class RecruitPanel
    {
        public GameObject panelObj;
        public GameObject confirmBtn;
        public GameObject closeBtn;
        public GameObject unitDragPanel;
        public List<RecruitClass> classList = new List<RecruitClass>();
        public List<RecruitUnit> unitList = new List<RecruitUnit>();
    }

    /// <summary>
    /// These are the add, minus and dismiss controls of one army slot. RefreshAddNumPanel keeps
    /// each enable and disable pair in opposite states, and entering change-unit mode hides all of
    /// them.
    /// </summary>
    [Serializable]
    public class NumControlPanel
    {
        public GameObject panelObj;
        public GameObject addEnableObj;
        public GameObject addDisableObj;
        public GameObject dismissObj;
        public GameObject minusDisable;
        public GameObject minusEnable;
    }

    /// <summary>
    /// This is one army slot of the troop screen. Index i of m_armyUnitPanelList matches
    /// UITroopControl.Active.GetArmyUnit(i) and GetRecruitNum(i).
    /// </summary>
    [Serializable]
    public class ArmyUnitPanel
    {
        public GameObject panelObj;
        public GameObject attributeObj;
        public GameObject hpObj;
        public GameObject powerObj;
        public GameObject levelObj;
        public GameObject nameObj;
        public GameObject iconObj;
        public GameObject tipObj;
        public GameObject numObj;
        public GameObject tutorialOpenRecruitList;
        public GameObject recruitObj;
        public NumControlPanel numControlPanel = new NumControlPanel();
    }

    /// <summary>
    /// These are the confirm and cancel buttons for pending recruits. Their disabled twins are
    /// found as the siblings "Confirm_Disable" and "Cancel_Disable" under confirmAddNum's parent,
    /// so all four must share that parent.
    /// </summary>
    [Serializable]
    public class AddNumConfirmPanel
    {
        public GameObject panelObj;
        public GameObject confirmAddNum;
        public GameObject cancelAddNum;
    }

    /// <summary>
    /// This holds the label for the army hero's name, which is set on ArmyUnitChange.
    /// </summary>
    [Serializable]
    public class ArmyAttributePanel
    {
        public GameObject panelObj;
        public GameObject nameObj;
    }

    public RecruitPanel m_recruitPanel = new RecruitPanel();
    public List<ArmyUnitPanel> m_armyUnitPanelList = new List<ArmyUnitPanel>();
    public AddNumConfirmPanel m_addNumConfirmPanel = new AddNumConfirmPanel();
    public ArmyAttributePanel m_armyAttributePanel = new ArmyAttributePanel();
    #endregion
	
    /// <summary>
    /// Every subscription goes through DataManager.Active, so that instance must already exist when
    /// this Awake runs.
    /// </summary>
    void Awake()
    {
        // Subscriptions happen in Awake, before Start reads formats. An event fired in between
        // would use empty templates.
        if (!m_isMultiEvent)
        {
            AddEventRespond(m_eventType);
        }
        else
        {
            // Each listed type goes through the same AddEventRespond switch as the single case, so
            // a type the switch does not handle is dropped without any message.
            foreach (DataManager.DataEventType type in m_eventList)
            {
                AddEventRespond(type);
            }
        }
    }
    
	/// <summary>
	/// Unity runs Start only after the Awake of every object that is active at load. So by the
	/// first refresh here, the handlers of this object are subscribed, and the singletons that the
	/// Respond* methods read are expected to exist already.
	/// </summary>
	void Start ()
    {
		//记录原有的format信息
        UILabel uiLabel = GetComponent<UILabel>();
        // The label text is captured once as the template. A template already set in the inspector
        // or elsewhere is kept.
        if (uiLabel != null && m_format == string.Empty)
        {
            m_format = GetComponent<UILabel>().text;
        }
        // Formats are read before the first refresh below, which fills in the templates.
        ReadFormatInfo();

        // The first refresh passes 0 as the event parameter. Handlers that cast the parameter,
        // such as RespondSkillName, then use index 0. Types with an empty case here, such as
        // TroopListPanel, BattleMyselfPanel or TroopArmyUnitCurrNum, stay as authored until their
        // first event arrives.
        switch (m_labelType)
        {
            case LabelType.UnitName:
                RespondUnitName(0);
                break;
            case LabelType.SkillName:
                RespondSkillName(0);
                break;
            case LabelType.SkillDesc:
                RespondSkillDesc(0);
                break;

            case LabelType.CurrLevel:
                RespondCurrLevel(0);
                break;
            case LabelType.CurrHitPoint:
            // At start, CurrHitPointTrans and CurrPowerTrans always show the plain current values,
            // whatever UIUnitControl's mode is. Respond switches to the transfer variants only on
            // later events.
            case LabelType.CurrHitPointTrans:
                RespondCurrHitPoint(0);
                break;
            case LabelType.CurrAndMaxHp:
                RespondCurrAndMaxHp(0);
                break;
            case LabelType.CurrPower:
            case LabelType.CurrPowerTrans:
                RespondCurrPower(0);
                break;
            case LabelType.CurrAndMaxPower:
                RespondCurrAndMaxPower(0);
                break;

            // The first refresh of the next-level types always uses the training data. Transfer
            // values appear only through Respond, which checks UIUnitControl.Active.m_dataMode.
            case LabelType.NextLevel:
                RespondNextLevel(0);
                break;
            case LabelType.NextHitPoint:
                RespondNextHitPoint(0);
                break;
            case LabelType.NextAndMaxHp:
                RespondNextAndMaxHp(0);
                break;
            case LabelType.NextPower:
                RespondNextPower(0);
                break;
            case LabelType.NextAndMaxPower:
                RespondNextAndMaxPower(0);
                break;

            case LabelType.SkillList:
                RespondSkillList(0);
                break;
            case LabelType.TransferUnitName:
                RespondTransferUnitName(0);
                break;

            case LabelType.HeroName:
                RespondHeroName(0);
                break;
            case LabelType.HeroSkillName:
                RespondHeroSkillName(0);
                break;
            case LabelType.HeroSkillDesc:
                RespondHeroSkillDesc(0);
                break;
            case LabelType.HeroCurrLevel:
                RespondHeroCurrLevel(0);
                break;
            case LabelType.HeroCurrHitPoint:
                RespondHeroCurrHitPoint(0);
                break;
            case LabelType.HeroCurrAndMaxHp:
                RespondHeroCurrAndMaxHp(0);
                break;
            case LabelType.HeroCurrPower:
                RespondHeroCurrPower(0);
                break;
            case LabelType.HeroCurrAndMaxPower:
                RespondHeroCurrAndMaxPower(0);
                break;
            case LabelType.HeroSkillList: 
                RespondHeroSkillList(0);
                break;
            case LabelType.HeroReputationLv:
                RespondHeroReputationLv(0);
                break;
            case LabelType.HeroExp:
                RespondHeroExp(0);
                break;
            case LabelType.HeroNum:
                RespondHeroNum(0);
                break;
            case LabelType.WarningHeroLimit:
                RespondWarningHeroLimit(0);
                break;
            case LabelType.WarningRecruitCD:
                RespondWarningRecruitCD(0);
                break;

            case LabelType.HeroNextLevel:
                RespondHeroNextLevel(0);
                break;
            case LabelType.HeroNextHitPoint:
                RespondHeroNextHitPoint(0);
                break;
            case LabelType.HeroNextAndMaxHp:
                RespondHeroNextAndMaxHp(0);
                break;
            case LabelType.HeroNextPower:
                RespondHeroNextPower(0);
                break;
            case LabelType.HeroNextAndMaxPower:
                RespondHeroNextAndMaxPower(0);
                break;
            case LabelType.HeroClassSelect:
                RespondHeroClassSelect(0);
                break;

            case LabelType.TroopListPanel:
                break;
            case LabelType.TroopArmyUnit:
                break;
            case LabelType.TroopArmyHero:
                RespondTroopArmyHero(0);
                break;
            case LabelType.TroopCurrSoliderNum:
                RespondTroopCurrSoliderNum(0);
                break;
            case LabelType.TroopCurrCoinsNum:
                RespondTroopCurrCoinsNum(0);
                break;
            case LabelType.TroopCurrSoulNum:
                RespondTroopCurrSoulNum(0);
                break;
            case LabelType.TroopArmyIndex:
                RespondTroopArmyIndex(0);
                break;
            case LabelType.TroopConfirmWarning:
                RespondTroopConfirmWarning(0);
                break;
            case LabelType.TroopArmyCoinCost:
                RespondTroopArmyCoinCost(0);
                break;
            case LabelType.TroopArmyMetalCost:
                RespondTroopArmyMetalCost(0);
                break;
            case LabelType.TroopArmySoliderCost:
                RespondTroopArmySoliderCost(0);
                break;
            case LabelType.TroopArmyUnitCurrNum:
                break;
            case LabelType.TroopArmyList:
                RespondTroopArmyList(0);
                break;

            case LabelType.BattleMyselfPanel:
                break;
            case LabelType.BattleEnemyPanel:
                break;
            case LabelType.BattleStatusPanel:
                RespondBattleStatusPanel(0);
                break;
            case LabelType.BattleSpPanel:
                RespondBattleSpPanel(0);
                break;
            case LabelType.BattleUnit1Panel:
                // The first refresh acts as a BattleUnitChange so the slot panel is built from
                // data.
                RespondBattleUnit1Panel(DataManager.DataEventType.BattleUnitChange,0);
                break;
            case LabelType.BattleUnit2Panel:
                RespondBattleUnit2Panel(DataManager.DataEventType.BattleUnitChange, 0);
                break;
            case LabelType.BattleTime:
                // The battle timer's first call needs game constants, and reads the first warning
                // time.
                if (DataTables.GameConst != null)
                {
                    // WarningTimeList must have at least one element when GameConst is loaded. The
                    // displayed time itself is written every frame by LateUpdateBattleTime.
                    RespondBattleTime(DataTables.GameConst.WarningTimeList[0]);
                }
                break;
            case LabelType.BattleCommandSkill:
                // All four command skill indexes get an initial update.
                RespondBattleSkillUpdate(0);
                RespondBattleSkillUpdate(1);
                RespondBattleSkillUpdate(2);
                RespondBattleSkillUpdate(3);
                break;
            case LabelType.BattleOpponentMinus:
                RespondBattleOpponentMinus(0);
                break;
            case LabelType.BattleMyselfMinus:
                RespondBattleMyselfMinus(0);
                break;
            case LabelType.BattleUnit1Minus:
                RespondBattleUnit1Minus(0);
                break;
            case LabelType.BattleUnit2Minus:
                RespondBattleUnit2Minus(0);
                break;

            
            case LabelType.UnitTrainNeedExp:
                RespondUnitTrainNeedExp(0);
                break;
            case LabelType.UnitTransNeedExp:
                RespondUnitTransNeedExp(0);
                break;
            case LabelType.UnitCurrExp:
                RespondUnitCurrExp(0);
                break;
            case LabelType.UnitAttributeUpgrade:
                RespondUnitAttributeUpgrade(0);
                break;
            case LabelType.UnitNeedHighLvBuilding:
                RespondUnitNeedHighLvBuilding(0);
                break;
            case LabelType.BattleEnemyInfoPanel:
                RespondEnemyInfoPanel(0);
                break;
        }
	}

    /// <summary>
    /// Event types not listed here are ignored and add no handler.
    /// </summary>
    public void AddEventRespond(DataManager.DataEventType eventType)
    {
        // The switch covers only the listed DataManager events, and each case adds the same
        // Respond method to its event.
        switch (eventType)
        {
            case DataManager.DataEventType.ChooseSkillChange:
                // Every event is routed to the single Respond method, which dispatches on
                // m_labelType, not on the event.
                DataManager.Active.ChooseSkillChangeEvent += Respond;
                break;
            case DataManager.DataEventType.AttributeChange:
                DataManager.Active.AttributeChangeEvent += Respond;
                break;
            case DataManager.DataEventType.CDTimeUpdate:
                DataManager.Active.CDTimeUpdateEvent += Respond;
                break;
            case DataManager.DataEventType.UnitChange:
                DataManager.Active.UnitChangeEvent += Respond;
                break;
            case DataManager.DataEventType.ChooseArmyChange:
                DataManager.Active.ChooseArmyChangeEvent += Respond;
                break;
            case DataManager.DataEventType.ArmyUnitChange:
                DataManager.Active.ArmyUnitChangeEvent += Respond;
                break;
            case DataManager.DataEventType.CommandSkillUpdate:
                DataManager.Active.CommandSkillUpdateEvent += Respond;
                break;
            case DataManager.DataEventType.BattleUnitChange:
                DataManager.Active.BattleUnitChangeEvent += Respond;
                break;
            case DataManager.DataEventType.BattleUnit1Minus:
                DataManager.Active.BattleUnit1MinusEvent += Respond;
                break;
            case DataManager.DataEventType.BattleUnit2Minus:
                DataManager.Active.BattleUnit2MinusEvent += Respond;
                break;
            case DataManager.DataEventType.BattleOpponentMinus:
                DataManager.Active.BattleOpponentMinusEvent += Respond;
                break;
            case DataManager.DataEventType.BattleSpChange:
                DataManager.Active.BattleSpChangeEvent += Respond;
                break;
            case DataManager.DataEventType.BattleResourcesNumChange:
                DataManager.Active.BattleResourcesNumChangeEvent += Respond;
                break;
            case DataManager.DataEventType.BattleMyselfMinus:
                DataManager.Active.BattleMyselfMinusEvent += Respond;
                break;
            case DataManager.DataEventType.BattleUnitInit:
                DataManager.Active.BattleUnitInitEvent += Respond;
                break;
            // Whatever event arrives, Respond still dispatches on m_labelType, so subscribing this
            // object to an enemy minus event simply refreshes whatever this object shows whenever
            // that event fires.
            case DataManager.DataEventType.BattleEnemy1Minus:
                DataManager.Active.BattleEnemy1MinusEvent += Respond;
                break;
            case DataManager.DataEventType.BattleEnemy2Minus:
                DataManager.Active.BattleEnemy2MinusEvent += Respond;
                break;
            case DataManager.DataEventType.TrainUnitChange:
                DataManager.Active.TrainUnitChangeEvent += Respond;
                break;
            case DataManager.DataEventType.ChooseClassChange:
                DataManager.Active.ChooseClassChangeEvent += Respond;
                break;
            case DataManager.DataEventType.EnterChangeUnitPanel:
                DataManager.Active.EnterChangeUnitPanelEvent += Respond;
                break;
            case DataManager.DataEventType.UnitNumChange:
                DataManager.Active.UnitNumChangeEvent += Respond;
                break;
            case DataManager.DataEventType.QuitChangeUnitPanel:
                DataManager.Active.QuitChangeUnitPanelEvent += Respond;
                break;
            case DataManager.DataEventType.ChooseUnitChange:
                DataManager.Active.ChooseUnitChangeEvent += Respond;
                break;
            case DataManager.DataEventType.AddUnitNumSuccess:
                DataManager.Active.AddUnitNumSuccessEvent += Respond;
                break;
        }
    }

    /// <summary>
    /// Effects for losses and skills run in LateUpdate, so counts added by events during the frame
    /// are shown together.
    /// </summary>
    void LateUpdate()
    {
        // LateUpdate runs every frame while the object is active, so these paths poll battle state
        // instead of waiting for events. The battle timer and the four command skill and two burst
        // buttons are refreshed only here.
        switch (m_labelType)
        { 
            case LabelType.BattleOpponentMinus:
                LateUpdateOpponentMinus();
				break;
            case LabelType.BattleMyselfMinus:
                LateUpdateMyselfMinus();
                break;
            case LabelType.BattleUnit1Panel:
            // The unit panel types also drive the slot death display, so a panel without a
            // separate minus object still animates losses.
            case LabelType.BattleUnit1Minus:
                LateUpdateBattleUnit1Minus();
                break;
            case LabelType.BattleUnit2Panel:
            case LabelType.BattleUnit2Minus:
                LateUpdateBattleUnit2Minus();
                break;
            case LabelType.BattleCommandSkill1:
            case LabelType.BattleCommandSkill2:
            case LabelType.BattleCommandSkill3:
            case LabelType.BattleCommandSkill4:
                LateUpdateBattleSkill();
                break;
            case LabelType.BattleBurst1:
            case LabelType.BattleBurst2:
                LateUpdateBattleBurst();
                break;
            case LabelType.BattleTime:
                LateUpdateBattleTime();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 一开始读取窗口的文字模版（以便之后的数据替换）
    /// </summary>
	void ReadFormatInfo()
	{
		// Only the listed label types read extra templates here. All others rely on the m_format
		// that Start captured just before this call. The battle unit types read nothing, because
		// their panels build text with LabelString or plain numbers.
		switch (m_labelType)
		{
            case LabelType.TroopListPanel:
                break;
            case LabelType.TroopArmyHero:
                ReadTroopArmyHeroFormat();
                break;
            case LabelType.TroopArmyUnit:
                ReadTroopArmyUnitFormat();
                break;
            case LabelType.TroopArmyCoinCost:
            case LabelType.TroopArmyMetalCost:
            case LabelType.TroopArmySoliderCost:
                ReadTroopArmyCostFormat();
                break;
            case LabelType.BattleMyselfPanel:
                ReadBattleMyselfPanelFormat();
                break;
            case LabelType.BattleEnemyPanel:
                ReadBattleEnemyPanelFormat();
                break;
            case LabelType.BattleOpponentMinus:
                ReadOpponentMinusFormat();
                break;
            case LabelType.BattleMyselfMinus:
                ReadMyselfMinusFormat();
                break;
            case LabelType.BattleUnit1Panel:
                break;
            case LabelType.BattleUnit2Panel:
                break;
            case LabelType.BattleUnit1Minus:
            case LabelType.BattleUnit2Minus:
                break;
            case LabelType.UnitNeedHighLvBuilding:
                ReadUnitNeedHighLvBuildingFormat();
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Unity's GetComponentInChildren checks this object before its children, so a UILabel on this
    /// object itself would be taken first. Either way the same component is used by
    /// RespondUnitNeedHighLvBuilding, which calls GetComponentInChildren too.
    /// </summary>
    void ReadUnitNeedHighLvBuildingFormat()
    {
        // This uses the first child label, which is also the one RespondUnitNeedHighLvBuilding
        // writes to.
        m_format = transform.GetComponentInChildren<UILabel>().text;
    }

    /// <summary>
    /// This fills both opponent templates from child labels. A child without a UILabel leaves its
    /// template unchanged.
    /// </summary>
    void ReadOpponentMinusFormat()
    {
        // The children "Minus Number" and "Number" must exist, because .gameObject is read before
        // the check.
        GameObject minusNumObj = transform.FindChild("Minus Number").gameObject;
        if (minusNumObj)
        {
            UILabel uiLabel = minusNumObj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                m_unitMinusFormat.minusNumFormat = uiLabel.text;
            }
        }
        GameObject currNumObj = transform.FindChild("Number").gameObject;
        if (currNumObj)
        {
            UILabel uiLabel = currNumObj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                m_unitMinusFormat.currNumFormat = uiLabel.text;
            }
        }
    }

    /// <summary>
    /// This reads templates the same way as ReadOpponentMinusFormat, but into
    /// m_unitMyselfMinusFormat, so the player counter has its own pair of templates.
    /// </summary>
    void ReadMyselfMinusFormat()
    {
        GameObject minusNumObj = transform.FindChild("Minus Number").gameObject;
        if (minusNumObj)
        {
            UILabel uiLabel = minusNumObj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                m_unitMyselfMinusFormat.minusNumFormat = uiLabel.text;
            }
        }
        // The player's total uses the "Number_Myself" child instead of "Number".
        GameObject currNumObj = transform.FindChild("Number_Myself").gameObject;
        if (currNumObj)
        {
            UILabel uiLabel = currNumObj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                m_unitMyselfMinusFormat.currNumFormat = uiLabel.text;
            }
        }
    }

    /// <summary>
    /// This reads the same children as ReadOpponentMinusFormat and writes into the same shared
    /// m_unitMinusFormat.
    /// </summary>
    void ReadUnitMinusFormat()
    {
        GameObject minusNumObj = transform.FindChild("Minus Number").gameObject;
        if (minusNumObj)
        {
            UILabel uiLabel = minusNumObj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                m_unitMinusFormat.minusNumFormat = uiLabel.text;
            }
        }
        GameObject currNumObj = transform.FindChild("Number").gameObject;
        if (currNumObj)
        {
            UILabel uiLabel = currNumObj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                m_unitMinusFormat.currNumFormat = uiLabel.text;
            }
        }
    }

    /// <summary>
    /// This reads the "Level" label under "Panel_Level_Unit1" into m_unitPanelFormat.levelFormat,
    /// the field that ReadUnitPanel2Format also writes.
    /// </summary>
    void ReadUnitPanel1Format()
    {
        // The panel child and its "Level" child must exist.
        GameObject unitPanel1Obj = transform.FindChild("Panel_Level_Unit1").gameObject;
        GameObject levelObj = unitPanel1Obj.transform.FindChild("Level").gameObject;
        if (levelObj)
        {
            UILabel uiLabel = levelObj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                m_unitPanelFormat.levelFormat = uiLabel.text;
            }
        }
    }

    void ReadUnitPanel2Format()
    {
        GameObject unitPanel2Obj = transform.FindChild("Panel_Level_Unit2").gameObject;
        GameObject levelObj = unitPanel2Obj.transform.FindChild("Level").gameObject;
        if (levelObj)
        {
            UILabel uiLabel = levelObj.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                m_unitPanelFormat.levelFormat = uiLabel.text;
            }
        }
    }

    /// <summary>
    /// The "Cost" child's label text replaces the m_format that Start took from this object's own
    /// label, because ReadFormatInfo runs after that capture. The "Cost" child must carry a
    /// UILabel.
    /// </summary>
    void ReadTroopArmyCostFormat()
    {
        GameObject costObj = transform.FindChild("Cost").gameObject;
        if (costObj)
        {
            m_format = costObj.GetComponent<UILabel>().text;
        }
    }

    /// <summary>
    /// This needs UITroopControl.Active and its ChooseUnitList. Every checkbox must have a
    /// "Portrait" child and a "Unit Attribute 1" child, and the latter must hold "HP_Attribute",
    /// "Name" and "Power_Attribute" labels. Calling it again appends a second set of entries rather
    /// than replacing the first.
    /// </summary>
    void ReadTroopListPanelFormat()
    {
        // One format entry is added per checkbox in the choose list, in child order.
        UICheckbox[] checkboxs = UITroopControl.Active.ChooseUnitList.transform.GetComponentsInChildren<UICheckbox>();
        foreach (UICheckbox checkbox in checkboxs)
        {
            UnitFormat unitFormat = new UnitFormat();
            GameObject unit1Text = checkbox.transform.FindChild("Portrait").gameObject;
            if (unit1Text)
            {
                UILabel uiLabel = unit1Text.GetComponentInChildren<UILabel>();
                if (uiLabel)
                {
                    unitFormat.levelFormat = uiLabel.text;
                }
            }
            GameObject unit1Attr = checkbox.transform.FindChild("Unit Attribute 1").gameObject;
            if (unit1Attr)
            {
                unitFormat.hpFormat = unit1Attr.transform.FindChild("HP_Attribute").gameObject.GetComponent<UILabel>().text;
                unitFormat.nameFormat = unit1Attr.transform.FindChild("Name").gameObject.GetComponent<UILabel>().text;
                unitFormat.powerFormat = unit1Attr.transform.FindChild("Power_Attribute").gameObject.GetComponent<UILabel>().text;
            }
            m_troopListPanelFormat.Add(unitFormat);
        }
    }

    void ReadTroopArmyHeroFormat()
    {
        // The "Recruit_Infor" child and its two recruit labels must exist.
        GameObject heroRecruitText = transform.FindChild("Recruit_Infor").gameObject;
        if (heroRecruitText)
        {
            m_troopArmyHeroFormat.currRecruitFormat = heroRecruitText.transform.FindChild("Current Recruit").GetComponent<UILabel>().text;
            m_troopArmyHeroFormat.maxRecruitFormat = heroRecruitText.transform.FindChild("Max Recruit").GetComponent<UILabel>().text;
        }
    }

    void ReadTroopArmyUnitFormat()
    {
    }

    /// <summary>
    /// For BattleMyselfPanel, the hero name object and the name, number and level objects of both
    /// unit columns must be wired in the inspector with UILabels. Any unset one stops the method
    /// partway.
    /// </summary>
    void ReadBattleMyselfPanelFormat()
    {
        //Hero
        m_battleFormat.heroName = m_battleMyselfHero.nameObj.GetComponent<UILabel>().text;

        //unit1
        m_battleFormat.unit1Name = m_battleMyselfPanel_1.nameObj.GetComponent<UILabel>().text;
        // The battle templates come from the panel labels, so this has to run before the labels
        // are filled, which Start ensures.
        m_battleFormat.unit1Number = m_battleMyselfPanel_1.numObj.GetComponent<UILabel>().text;
        m_battleFormat.unit1Level = m_battleMyselfPanel_1.levelObj.GetComponent<UILabel>().text;

        //unit2
        m_battleFormat.unit2Name = m_battleMyselfPanel_2.nameObj.GetComponent<UILabel>().text;
        m_battleFormat.unit2Number = m_battleMyselfPanel_2.numObj.GetComponent<UILabel>().text;
        m_battleFormat.unit2Level = m_battleMyselfPanel_2.levelObj.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// This reads templates the same way as the player-side reader, but from the enemy panels. Both
    /// write m_battleFormat, which works because one object has only one m_labelType.
    /// </summary>
    void ReadBattleEnemyPanelFormat()
    {
        //Hero
        m_battleFormat.heroName = m_battleEnemyHero.nameObj.GetComponent<UILabel>().text;

        //unit1
        m_battleFormat.unit1Name = m_battleEnemyPanel_1.nameObj.GetComponent<UILabel>().text;
        m_battleFormat.unit1Number = m_battleEnemyPanel_1.numObj.GetComponent<UILabel>().text;
        m_battleFormat.unit1Level = m_battleEnemyPanel_1.levelObj.GetComponent<UILabel>().text;

        //unit2
        m_battleFormat.unit2Name = m_battleEnemyPanel_2.nameObj.GetComponent<UILabel>().text;
        m_battleFormat.unit2Number = m_battleEnemyPanel_2.numObj.GetComponent<UILabel>().text;
        m_battleFormat.unit2Level = m_battleEnemyPanel_2.levelObj.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// This dispatches on what this label shows. The event type is passed on only to handlers that
    /// serve several events.
    /// </summary>
    void Respond(DataManager.DataEventType eventType, object param1)
    {
        // param1 is passed on unchanged. Its meaning depends on the event that fired, and handlers
        // that cast it, such as the skill name, skill description and minus handlers, expect a
        // boxed int.
        switch (m_labelType)
        {
            //角色详细信息
            case LabelType.UnitName:
                RespondUnitName(param1);
                break;
            case LabelType.SkillName:
                RespondSkillName(param1);
                break;
            case LabelType.SkillDesc:
                RespondSkillDesc(param1);
                break;

            case LabelType.CurrLevel:
                RespondCurrLevel(param1);
                break;
            case LabelType.CurrHitPoint:
                RespondCurrHitPoint(param1);
                break;
            case LabelType.CurrAndMaxHp:
                RespondCurrAndMaxHp(param1);
                break;
            case LabelType.CurrPower:
                RespondCurrPower(param1);
                break;
            case LabelType.CurrHitPointTrans:
                // Modes other than raw and transfer leave these labels unchanged.
                if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TrainData)
                {
                    RespondCurrHitPoint(param1);
                }
                else if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TransferData)
                {
                    RespondCurrHitPointTrans(param1);
                }
                break;
            case LabelType.CurrPowerTrans:
                if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TrainData)
                {
                    RespondCurrPower(param1);
                }
                else if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TransferData)
                {
                    RespondCurrPowerTrans(param1);
                }
                break;
            case LabelType.CurrAndMaxPower:
                RespondCurrAndMaxPower(param1);
                break;

            case LabelType.NextLevel:
                // Next-level labels show the transfer target's values when the control is in
                // transfer mode.
                if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TrainData)
                {
                    RespondNextLevel(param1);
                }
                else if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TransferData)
                {
                    RespondTransLevel(param1);
                }
                break;
            case LabelType.NextHitPoint:
                if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TrainData)
                {
                    RespondNextHitPoint(param1);
                }
                else if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TransferData)
                {
                    RespondTransHitPoint(param1);
                }
                break;
            case LabelType.NextAndMaxHp:
                if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TrainData)
                {
                    RespondNextAndMaxHp(param1);
                }
                else if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TransferData)
                {
                    RespondTransAndMaxHp(param1);
                }
                break;
            case LabelType.NextPower:
                if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TrainData)
                {
                    RespondNextPower(param1);
                }
                else if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TransferData)
                {
                    RespondTransPower(param1);
                }
                break;
            case LabelType.NextAndMaxPower:
                if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TrainData)
                {
                    RespondNextAndMaxPower(param1);
                }
                else if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TransferData)
                {
                    RespondTransAndMaxPower(param1);
                }
                break;

            case LabelType.SkillList:
                RespondSkillList(param1);
                break;
            case LabelType.TransferUnitName:
                RespondTransferUnitName(param1);
                break;

            //英雄详细信息
            case LabelType.HeroName:
                RespondHeroName(param1);
                break;
            case LabelType.HeroSkillName:
                RespondHeroSkillName(param1);
                break;
            case LabelType.HeroSkillDesc:
                RespondHeroSkillDesc(param1);
                break;
            case LabelType.HeroCurrLevel:
                RespondHeroCurrLevel(param1);
                break;
            case LabelType.HeroCurrHitPoint:
                RespondHeroCurrHitPoint(param1);
                break;
            case LabelType.HeroCurrAndMaxHp:
                RespondHeroCurrAndMaxHp(param1);
                break;
            case LabelType.HeroCurrPower:
                RespondHeroCurrPower(param1);
                break;
            case LabelType.HeroCurrAndMaxPower:
                RespondHeroCurrAndMaxPower(param1);
                break;
            case LabelType.HeroSkillList:
                RespondHeroSkillList(param1);
                break;
            case LabelType.HeroReputationLv:
                RespondHeroReputationLv(param1);
                break;
            case LabelType.HeroExp:
                RespondHeroExp(param1);
                break;
            case LabelType.HeroNum:
                RespondHeroNum(param1);
                break;
            case LabelType.WarningHeroLimit:
                RespondWarningHeroLimit(param1);
                break;
            case LabelType.WarningRecruitCD:
                RespondWarningRecruitCD(param1);
                break;

            case LabelType.HeroNextLevel:
                RespondHeroNextLevel(param1);
                break;
            case LabelType.HeroNextHitPoint:
                RespondHeroNextHitPoint(param1);
                break;
            case LabelType.HeroNextAndMaxHp:
                RespondHeroNextAndMaxHp(param1);
                break;
            case LabelType.HeroNextPower:
                RespondHeroNextPower(param1);
                break;
            case LabelType.HeroNextAndMaxPower:
                RespondHeroNextAndMaxPower(param1);
                break;
            case LabelType.HeroClassSelect:
                RespondHeroClassSelect(param1);
                break;
            // The troop list, army slot and unit count handlers also receive eventType. One object
            // of these types is usually subscribed to several troop events through m_eventList,
            // and it reacts differently to each one.
            case LabelType.TroopListPanel:
                RespondTroopListPanel(eventType, param1);
                break;
            case LabelType.TroopArmyUnit:
                RespondTroopArmyUnit(eventType, param1);
                break;
            case LabelType.TroopArmyHero:
                RespondTroopArmyHero(param1);
                break;
            case LabelType.TroopCurrSoliderNum:
                RespondTroopCurrSoliderNum(param1);
                break;
            case LabelType.TroopCurrCoinsNum:
                RespondTroopCurrCoinsNum(param1);
                break;
            case LabelType.TroopCurrSoulNum:
                RespondTroopCurrSoulNum(param1);
                break;
            case LabelType.TroopArmyIndex:
                RespondTroopArmyIndex(param1);
                break;
            case LabelType.TroopConfirmWarning:
                RespondTroopConfirmWarning(param1);
                break;
            case LabelType.TroopArmyCoinCost:
                RespondTroopArmyCoinCost(param1);
                break;
            case LabelType.TroopArmyMetalCost:
                RespondTroopArmyMetalCost(param1);
                break;
            case LabelType.TroopArmySoliderCost:
                RespondTroopArmySoliderCost(param1);
                break;
            case LabelType.TroopArmyUnitCurrNum:
                RespondTroopArmyUnitCurrNum(eventType, param1);
                break;
            case LabelType.TroopArmyList:
                RespondTroopArmyList(param1);
                break;
            case LabelType.BattleMyselfPanel:
                RespondBattleMyselfPanel(param1);
                break;
            case LabelType.BattleEnemyPanel:
                RespondBattleEnemyPanel(param1);
                break;
            case LabelType.BattleStatusPanel:
                RespondBattleStatusPanel(param1);
                break;
			case LabelType.BattleSpPanel:
				RespondBattleSpPanel(param1);
				break;
            // The battle unit panels receive the event type, so a BattleUnitChange rebuilds the
            // whole panel while a minus event only adds to that slot's death counter.
            case LabelType.BattleUnit1Panel:
                RespondBattleUnit1Panel(eventType, param1);
                break;
            case LabelType.BattleUnit2Panel:
                RespondBattleUnit2Panel(eventType, param1);
                break;
            case LabelType.BattleCommandSkill:
                RespondBattleSkillUpdate(param1);
                break;
            case LabelType.BattleOpponentMinus:
                RespondBattleOpponentMinus(param1);
                break;
            case LabelType.BattleMyselfMinus:
                RespondBattleMyselfMinus(param1);
                break;
            case LabelType.BattleUnit1Minus:
                RespondBattleUnit1Minus(param1);
                break;
            case LabelType.BattleUnit2Minus:
                RespondBattleUnit2Minus(param1);
                break;
            case LabelType.UnitTrainNeedExp:
                RespondUnitTrainNeedExp(param1);
                break;
            case LabelType.UnitTransNeedExp:
                RespondUnitTransNeedExp(param1);
                break;
            case LabelType.UnitCurrExp:
                RespondUnitCurrExp(param1);
                break;
            case LabelType.UnitAttributeUpgrade:
                RespondUnitAttributeUpgrade(param1);
                break;
            case LabelType.UnitNeedHighLvBuilding:
                RespondUnitNeedHighLvBuilding(param1);
                break;
            case LabelType.BattleEnemyInfoPanel:
                RespondEnemyInfoPanel(param1);
                break;

            // Every training panel type goes to one method, which switches on m_labelType again to
            // pick the element it updates.
            case LabelType.TrainPanel_CurrHp:
            case LabelType.TrainPanel_NextHp:
            case LabelType.TrainPanel_MaxHp:
            case LabelType.TrainPanel_AddHp:

            case LabelType.TrainPanel_CurrPower:
            case LabelType.TrainPanel_NextPower:
            case LabelType.TrainPanel_MaxPower:
            case LabelType.TrainPanel_AddPower:

            case LabelType.TrainPanel_CurrLevel:
            case LabelType.TrainPanel_NextLevel:

            case LabelType.TrainPanel_Desc:
            case LabelType.TrainPanel_Skill:
            case LabelType.TrainPanel_Equip:

            case LabelType.TrainPanel_UnitList:
            case LabelType.TrainPanel_Exp:
            case LabelType.TrainPanel_UnitName:
            case LabelType.TrainPanel_Features:
            case LabelType.TrainPanel_Portrait:
            case LabelType.TrainPanel_Arrow:
            case LabelType.TrainPanel_TrainButton:
            case LabelType.TrainPanel_HC:
                RespondTrainPanel(eventType, param1);
                break;
        }
	}

    /// <summary>
    /// This fills up to two enemy info panels, with a boss placed in the first and hidden panels
    /// where slots are missing.
    /// </summary>
    void RespondEnemyInfoPanel(object param1)
    {
        TroopData enemyData = TroopInfo.GetEnemyTroopData();
        // If there is no enemy troop data, this returns before touching any panel, so both panels
        // keep their previous state.
        if (enemyData == null)
        {
            return;
        }
        // The enemy map is keyed by slot, 0 and 1. Only these two keys are read, so any further
        // slots never appear in this view.
        Unit enemyUnit1 = null;
        Unit enemyUnit2 = null;

        // Slots are looked up by key 0 and 1. Either key may be absent, and the missing one stays
        // null.
        if (enemyData.m_ArmyUnitMap.ContainsKey(0))
        {
            enemyUnit1 = enemyData.m_ArmyUnitMap[0];
        }
        if (enemyData.m_ArmyUnitMap.ContainsKey(1))
        {
            enemyUnit2 = enemyData.m_ArmyUnitMap[1];
        }

        if (enemyUnit1 == null)
        {
            // A lone unit in slot 1 is moved into the first panel, so the first enemy panel is
            // never empty while the second is filled.
            enemyUnit1 = enemyUnit2;
            enemyUnit2 = null;
        }
        else if (!enemyUnit1.IsBoss() && enemyUnit2 != null && enemyUnit2.IsBoss())
        {
            // Both slots are filled and only the second is a boss, so the two units swap and the
            // boss goes into panel 1. When both or neither are bosses, the slot order is kept.
            Unit tempUnit = enemyUnit2;
            enemyUnit2 = enemyUnit1;
            enemyUnit1 = tempUnit;
        }

        if (enemyUnit1 != null)
        {
            // The panel is activated before its children are written, so the level, number and
            // portrait must be reachable through the wired objects even if the panel was hidden.
            m_enemyInfoPanel1.panelObj.SetActive(true);

            // Exactly one of the two level objects is active: the numeric one for normal units,
            // the boss one for bosses.
            if (!enemyUnit1.IsBoss())
            {
                m_enemyInfoPanel1.levelObj.SetActive(true);
                m_enemyInfoPanel1.levelBossObj.SetActive(false);
                UILabel uiLabel = m_enemyInfoPanel1.levelObj.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = enemyUnit1.level.ToString();
                }
            }
            else
            {
                m_enemyInfoPanel1.levelObj.SetActive(false);
                m_enemyInfoPanel1.levelBossObj.SetActive(true);
                UILabel uiLabel = m_enemyInfoPanel1.levelBossObj.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    // Boss levels are hidden behind a fixed "??" on a separate label object, never
                    // shown as a number.
                    uiLabel.text = "??";
                }
            }

            UILabel uiLabelNum = m_enemyInfoPanel1.numObj.GetComponent<UILabel>();
            if (uiLabelNum != null)
            {
                // The unit's num goes into the label as plain text. No template is involved, so
                // the label's authored text is replaced completely.
                uiLabelNum.text = enemyUnit1.num.ToString();
            }

            UISprite uiSprite = m_enemyInfoPanel1.portrait.GetComponent<UISprite>();
            if (uiSprite != null)
            {
                GlobalFunction.ChangeSpriteAtlas(uiSprite, enemyUnit1.headIcon);
            }
        }
        else
        {
            m_enemyInfoPanel1.panelObj.SetActive(false);
        }

        // Panel 2 follows the same steps as panel 1. After the reordering above, it holds a unit
        // only when both enemy slots were filled.
        if (enemyUnit2 != null)
        {
            m_enemyInfoPanel2.panelObj.SetActive(true);

            if (!enemyUnit2.IsBoss())
            {
                m_enemyInfoPanel2.levelObj.SetActive(true);
                m_enemyInfoPanel2.levelBossObj.SetActive(false);
                UILabel uiLabel = m_enemyInfoPanel2.levelObj.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = enemyUnit2.level.ToString();
                }
            }
            else
            {
                m_enemyInfoPanel2.levelObj.SetActive(false);
                m_enemyInfoPanel2.levelBossObj.SetActive(true);
                UILabel uiLabel = m_enemyInfoPanel2.levelBossObj.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = "??";
                }
            }

            UILabel uiLabelNum = m_enemyInfoPanel2.numObj.GetComponent<UILabel>();
            if (uiLabelNum != null)
            {
                uiLabelNum.text = enemyUnit2.num.ToString();
            }

            UISprite uiSprite = m_enemyInfoPanel2.portrait.GetComponent<UISprite>();
            if (uiSprite != null)
            {
                GlobalFunction.ChangeSpriteAtlas(uiSprite, enemyUnit2.headIcon);
            }
        }
        else
        {
            m_enemyInfoPanel2.panelObj.SetActive(false);
        }
    }
    /// <summary>
    /// Shows a warning when the next unit level needs a higher building level, otherwise hides it.
    /// </summary>
    void RespondUnitNeedHighLvBuilding(object param1)
    {
        // This warning only applies to plain level-ups. In transfer mode it returns without
        // touching visibility, so the object keeps whatever state it already had.
        if (UIUnitControl.Active.m_dataMode != UIUnitControl.DataMode.TrainData)
        {
            return;
        }
        Tab_UnitAttribute nextAttribute = UIUnitControl.Active.GetNextAttributeData();
        // The foothold comes from UIUnitControl.Active.m_fhId, and its m_currentBuildId picks the
        // building row whose Level and Name the warning uses. That row must exist once the
        // foothold is found, because it is read without a check.
        NwFoothold nwFh = SlgManager.FindFhDataById(UIUnitControl.Active.m_fhId);
        if (nwFh != null && nextAttribute != null)
        {
            Tab_BuildingBase buildingBase = DataTables.GetSlgBuildBaseData(nwFh.m_currentBuildId);
            // Each building level allows five unit levels. A building at level 2 covers unit
            // levels up to 10, so a next level of 11 turns this warning on.
            if (nextAttribute.Level > buildingBase.Level * 5)
            {
                gameObject.SetActive(true);
                UILabel uiLabel = GetComponentInChildren<UILabel>();
                // "%s" is filled with the building name first. The "%d" placeholder is filled on
                // the next line, from the label text rather than from m_format, so both
                // substitutions end up in the label.
                uiLabel.text = m_format.Replace("%s", Global.GetString(buildingBase.Name));
                // The required building level is the band that the next unit level falls into,
                // five unit levels per building level. For example, next level 11 gives (11 - 1) /
                // 5 + 1 = 3, and next level 10 gives 2.
                uiLabel.text = uiLabel.text.Replace("%d", ((nextAttribute.Level - 1) / 5 + 1).ToString());
                // This return skips the two deactivations below, which would otherwise hide the
                // warning that was just shown.
                return;
            }
            gameObject.SetActive(false);
        }
        // This line is reached when the foothold or the next attribute is missing, and also after
        // the level check passes without a return. Either way the warning stays hidden.
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Shown while the relevant next or transfer attribute exists with a positive Id.
    /// </summary>
    void RespondUnitAttributeUpgrade(object param1)
    {
        // Modes other than training and transfer leave the object's visibility unchanged.
        if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TrainData)
        {
            Tab_UnitAttribute nextAttribute = UIUnitControl.Active.GetNextAttributeData();
            if (nextAttribute != null && nextAttribute.Id > 0)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if (UIUnitControl.Active.m_dataMode == UIUnitControl.DataMode.TransferData)
        {
            Tab_UnitAttribute transferAttribute = UIUnitControl.Active.GetTransferAttibuteData();
            if (transferAttribute != null && transferAttribute.Id > 0)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike the building warning, this runs in any mode, and it needs only a next attribute.
    /// Without one, or without a UILabel, the label keeps its previous text.
    /// </summary>
    void RespondUnitTrainNeedExp(object param1)
    {
        Tab_UnitAttribute nextAttribute = UIUnitControl.Active.GetNextAttributeData();
        if (nextAttribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string tempFormat = m_format;
                // A strictly greater requirement keeps the bracketed part, such as a colour tag.
                // An equal requirement counts as affordable and drops it.
                if (nextAttribute.Exp > UIUnitControl.Active.m_exp)
                {
                    uiLabel.text = m_format.Replace("%d", nextAttribute.Exp.ToString());
                }
                else
                {
                    // When the unit already has enough exp, the first bracketed span of the
                    // template is cut out before the number is filled in. For example, "Need
                    // [red]%d" becomes "Need %d". The template must contain both '[' and ']', with
                    // '[' first, or Remove gets a negative index or count.
                    int startIndex = tempFormat.IndexOf("[");
                    int endIndex = tempFormat.IndexOf("]");
                    // The removed count is endIndex - startIndex + 1, so both bracket characters
                    // are removed too. For "[c]" at index 4, that is 7 - 4 + 1 = 3 characters.
                    tempFormat = tempFormat.Remove(startIndex, endIndex - startIndex + 1);
                    uiLabel.text = tempFormat.Replace("%d", nextAttribute.Exp.ToString());
                }
            }
        }
    }

    /// <summary>
    /// This is the transfer counterpart of RespondUnitTrainNeedExp. The transfer attribute's Exp is
    /// compared with the same current exp, UIUnitControl.Active.m_exp.
    /// </summary>
    void RespondUnitTransNeedExp(object param1)
    {
        Tab_UnitAttribute transAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        if (transAttribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string tempFormat = m_format;
                if (transAttribute.Exp > UIUnitControl.Active.m_exp)
                {
                    uiLabel.text = m_format.Replace("%d", transAttribute.Exp.ToString());
                }
                else
                {
                    // This follows the same rule as the train-exp label: the first "[...]" span is
                    // removed once current exp meets the transfer requirement. The template needs
                    // a '[' before a ']'.
                    int startIndex = tempFormat.IndexOf("[");
                    int endIndex = tempFormat.IndexOf("]");
                    tempFormat = tempFormat.Remove(startIndex, endIndex - startIndex + 1);
                    uiLabel.text = tempFormat.Replace("%d", transAttribute.Exp.ToString());
                }
            }
        }
    }

    /// <summary>
    /// This shows UIUnitControl.Active.m_exp. Every "%d" in the template receives that same number.
    /// </summary>
    void RespondUnitCurrExp(object param1)
    {
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel)
        {
            string f = "%d";
            string text = m_format.Replace(f, UIUnitControl.Active.m_exp.ToString());
            uiLabel.text = text;
        }
    }

    /// <summary>
    /// The DisplayName of the transfer attribute is turned into text by Global.GetString before it
    /// replaces "%s". Without a transfer attribute, the label is left as it was.
    /// </summary>
    void RespondTransferUnitName(object param1)
    {
        Tab_UnitAttribute transferAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        if (transferAttribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string f = "%s";
                string text = m_format.Replace(f, Global.GetString(transferAttribute.DisplayName));
                uiLabel.text = text;
            }
        }
    }

    /// <summary>
    /// This works the same way as RespondTransferUnitName, but with the current attribute from
    /// GetAttributeData.
    /// </summary>
    void RespondUnitName(object param1)
    {
        Tab_UnitAttribute attribute = UIUnitControl.Active.GetAttributeData();
        if (attribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string f = "%s";
                string text = m_format.Replace(f, Global.GetString(attribute.DisplayName));
                uiLabel.text = text;
            }
        }
    }

    /// <summary>
    /// param1 must hold a boxed int, because unboxing to int fails for any other type. The Start
    /// call passes 0, so that first refresh shows skill 0.
    /// </summary>
    void RespondSkillName(object param1)
    {
        int index = (int)param1;
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel)
        {
            uiLabel.text = UIUnitControl.Active.GetSkillName(index);
        }
    }

    /// <summary>
    /// This takes the same int index as RespondSkillName, and UIUnitControl returns the description
    /// text for that skill.
    /// </summary>
    void RespondSkillDesc(object param1)
    {
        int index = (int)param1;
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel)
        {
            uiLabel.text = UIUnitControl.Active.GetSkillDesc(index);
        }
    }

    /// <summary>
    /// The level is written directly. No template is used here, so m_format plays no part for this
    /// label type.
    /// </summary>
    void RespondCurrLevel(object param1)
    {
        Tab_UnitAttribute attribute = UIUnitControl.Active.GetAttributeData();
        if (attribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                uiLabel.text = attribute.Level.ToString();
            }
        }
    }

    void RespondCurrHitPoint(object param1)
    {
        Tab_UnitAttribute attribute = UIUnitControl.Active.GetAttributeData();
        if (attribute != null)
        {
            UISlider uiSlider = GetComponent<UISlider>();
            if (uiSlider && attribute.HpMax != 0)
            {
                // HP fill is current over max. A zero max is skipped, so the slider keeps its old
                // value.
                uiSlider.sliderValue = (float)attribute.Hp / attribute.HpMax;
            }
        }
    }

    void RespondCurrHitPointTrans(object param1)
    {
        Tab_UnitAttribute transAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        Tab_UnitAttribute currAttribute = UIUnitControl.Active.GetAttributeData();
        if (currAttribute != null && transAttribute != null)
        {
            UISlider uiSlider = GetComponent<UISlider>();
            if (uiSlider && transAttribute.HpMax != 0)
            {
                // In transfer mode the current HP is measured against the transfer form's maximum.
                // For example, 80 against 160 gives 0.5.
                uiSlider.sliderValue = (float)currAttribute.Hp / transAttribute.HpMax;
            }
        }
    }

    void RespondCurrPower(object param1)
    {
        Tab_UnitAttribute attribute = UIUnitControl.Active.GetAttributeData();
        if (attribute != null)
        {
            UISlider uiSlider = GetComponent<UISlider>();
            if (uiSlider && attribute.PowerMax != 0)
            {
                uiSlider.sliderValue = (float)attribute.Power / attribute.PowerMax;
            }
        }
    }

    void RespondCurrPowerTrans(object param1)
    {
        Tab_UnitAttribute currAttribute = UIUnitControl.Active.GetAttributeData();
        Tab_UnitAttribute transAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        if (currAttribute != null && transAttribute != null)
        {
            UISlider uiSlider = GetComponent<UISlider>();
            if (uiSlider && transAttribute.PowerMax != 0)
            {
                // Current power is measured against the transfer form's maximum power.
                uiSlider.sliderValue = (float)currAttribute.Power / transAttribute.PowerMax;
            }
        }
    }

    /// <summary>
    /// This is the plain next-level number from GetNextAttributeData. Without a next attribute, the
    /// label keeps its previous text.
    /// </summary>
    void RespondNextLevel(object param1)
    {
        Tab_UnitAttribute nextAttribute = UIUnitControl.Active.GetNextAttributeData();
        if (nextAttribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                uiLabel.text = nextAttribute.Level.ToString();
            }
        }
    }

    /// <summary>
    /// The slider shows the next level's HP against that level's own maximum. For example, 90 out
    /// of 120 gives 0.75.
    /// </summary>
    void RespondNextHitPoint(object param1)
    {
        Tab_UnitAttribute nextAttribute = UIUnitControl.Active.GetNextAttributeData();
        if (nextAttribute != null)
        {
            UISlider uiSlider = GetComponent<UISlider>();
            if (uiSlider && nextAttribute.HpMax != 0)
            {
                uiSlider.sliderValue = (float)nextAttribute.Hp / nextAttribute.HpMax;
            }
        }
    }

    /// <summary>
    /// The slider shows the next level's power against its own maximum. For example, 30 out of 40
    /// gives 0.75, and a zero maximum leaves the slider as it was.
    /// </summary>
    void RespondNextPower(object param1)
    {
        Tab_UnitAttribute nextAttribute = UIUnitControl.Active.GetNextAttributeData();
        if (nextAttribute != null)
        {
            UISlider uiSlider = GetComponent<UISlider>();
            if (uiSlider && nextAttribute.PowerMax != 0)
            {
                uiSlider.sliderValue = (float)nextAttribute.Power / nextAttribute.PowerMax;
            }
        }
    }

    void RespondCurrAndMaxHp(object param1)
    {
        Tab_UnitAttribute attribute = UIUnitControl.Active.GetAttributeData();
        if (attribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string f = "%d";
                // The template holds two "%d" tokens. It is split just after the first one, so
                // that token gets the current value and the second gets the maximum. A plain
                // Replace would write the same number into both.
                int iIndex = m_format.IndexOf(f);
                // For "%d/%d", iIndex becomes 0 + 2 = 2, which splits the template into "%d" and
                // "/%d". The template must contain "%d"; otherwise IndexOf returns -1 and the
                // split lands at index 1.
                iIndex += f.Length;
                string beforeString = m_format.Substring(0, iIndex);
                beforeString = beforeString.Replace(f, attribute.Hp.ToString());
                string afterString = m_format.Substring(iIndex);
                afterString = afterString.Replace(f, attribute.HpMax.ToString());
                // Any further "%d" tokens after the split point would also receive the maximum.
                uiLabel.text = beforeString + afterString;
            }
        }
    }

    void RespondCurrAndMaxPower(object param1)
    {
        Tab_UnitAttribute attribute = UIUnitControl.Active.GetAttributeData();
        if (attribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string f = "%d";
                // This uses the same two-token split as the HP label: the first "%d" is current
                // power and the rest are max power.
                int iIndex = m_format.IndexOf(f);
                iIndex += f.Length;
                string beforeString = m_format.Substring(0, iIndex);
                beforeString = beforeString.Replace(f, attribute.Power.ToString());
                string afterString = m_format.Substring(iIndex);
                afterString = afterString.Replace(f, attribute.PowerMax.ToString());
                uiLabel.text = beforeString + afterString;
            }
        }
    }

    void RespondNextAndMaxHp(object param1)
    {
        Tab_UnitAttribute attribute = UIUnitControl.Active.GetNextAttributeData();
        if (attribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string f = "%d";
                // This uses the same split as the current HP label, but the values come from the
                // next-level attribute.
                int iIndex = m_format.IndexOf(f);
                iIndex += f.Length;
                string beforeString = m_format.Substring(0, iIndex);
                beforeString = beforeString.Replace(f, attribute.Hp.ToString());
                string afterString = m_format.Substring(iIndex);
                afterString = afterString.Replace(f, attribute.HpMax.ToString());
                uiLabel.text = beforeString + afterString;
            }
        }
    }

    void RespondNextAndMaxPower(object param1)
    {
        Tab_UnitAttribute attribute = UIUnitControl.Active.GetNextAttributeData();
        if (attribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string f = "%d";
                // This uses the same split: next-level power, then next-level max power.
                int iIndex = m_format.IndexOf(f);
                iIndex += f.Length;
                string beforeString = m_format.Substring(0, iIndex);
                beforeString = beforeString.Replace(f, attribute.Power.ToString());
                string afterString = m_format.Substring(iIndex);
                afterString = afterString.Replace(f, attribute.PowerMax.ToString());
                uiLabel.text = beforeString + afterString;
            }
        }
    }

    void RespondSkillList(object param1)
    {
        Tab_UnitAttribute currAttribute = UIUnitControl.Active.GetAttributeData();

        if (currAttribute == null)
        {
            return;
        }

        // Each child of this object is a skill slot, in order. With a skill count of 2 and four
        // children, children 0 and 1 are shown and children 2 and 3 are hidden.
        int childnum = transform.childCount;

        for (int i = 0; i < childnum; i++)
        {
            // Each child of this object must have its own first child as the skill icon holder.
            GameObject skillObj = transform.GetChild(i).GetChild(0).gameObject;
            if (skillObj)
            {
                // Child i shows skill i only while i is below the unit's skill count. Higher
                // children are hidden.
                if (i < UIUnitControl.Active.GetSkillNum())
                {
                    skillObj.SetActive(true);
                    UISprite[] skillIcons = skillObj.GetComponentsInChildren<UISprite>();
                    foreach (UISprite icon in skillIcons)
                    {
                        if (icon)
                        {
                            // Every UISprite under a shown slot is passed to SetSkillIcon with the
                            // same skill index i.
                            UIUnitControl.Active.SetSkillIcon(icon, i);
                        }
                    }
                }
                else
                {
                    skillObj.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// In transfer mode, the next-level number shows the transfer form's level.
    /// </summary>
    void RespondTransLevel(object param1)
    {
        Tab_UnitAttribute transferAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        if (transferAttribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                uiLabel.text = transferAttribute.Level.ToString();
            }
        }
    }

    /// <summary>
    /// The slider shows the transfer form's HP against its own maximum. For example, 150 out of 200
    /// gives 0.75.
    /// </summary>
    void RespondTransHitPoint(object param1)
    {
        Tab_UnitAttribute transferAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        if (transferAttribute != null)
        {
            UISlider uiSlider = GetComponent<UISlider>();
            if (uiSlider && transferAttribute.HpMax != 0)
            {
                uiSlider.sliderValue = (float)transferAttribute.Hp / transferAttribute.HpMax;
            }
        }
    }

    /// <summary>
    /// The template must hold "%d" twice. The first gets the transfer HP and the second gets the
    /// transfer maximum HP, as in the other current-and-maximum labels.
    /// </summary>
    void RespondTransAndMaxHp(object param1)
    {
        Tab_UnitAttribute transferAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        if (transferAttribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string f = "%d";
                // This uses the same split: transfer HP, then transfer max HP.
                int iIndex = m_format.IndexOf(f);
                iIndex += f.Length;
                string beforeString = m_format.Substring(0, iIndex);
                beforeString = beforeString.Replace(f, transferAttribute.Hp.ToString());
                string afterString = m_format.Substring(iIndex);
                afterString = afterString.Replace(f, transferAttribute.HpMax.ToString());
                uiLabel.text = beforeString + afterString;
            }
        }
    }

    /// <summary>
    /// The slider shows the transfer form's power against its own maximum power. A zero maximum
    /// leaves the slider unchanged.
    /// </summary>
    void RespondTransPower(object param1)
    {
        Tab_UnitAttribute transferAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        if (transferAttribute != null)
        {
            UISlider uiSlider = GetComponent<UISlider>();
            if (uiSlider && transferAttribute.PowerMax != 0)
            {
                uiSlider.sliderValue = (float)transferAttribute.Power / transferAttribute.PowerMax;
            }
        }
    }

    /// <summary>
    /// This is the same two-token fill as RespondTransAndMaxHp, with transfer power and maximum
    /// power.
    /// </summary>
    void RespondTransAndMaxPower(object param1)
    {
        Tab_UnitAttribute transferAttribute = UIUnitControl.Active.GetTransferAttibuteData();
        if (transferAttribute != null)
        {
            UILabel uiLabel = GetComponent<UILabel>();
            if (uiLabel)
            {
                string f = "%d";
                // This uses the same split: transfer power, then transfer max power.
                int iIndex = m_format.IndexOf(f);
                iIndex += f.Length;
                string beforeString = m_format.Substring(0, iIndex);
                beforeString = beforeString.Replace(f, transferAttribute.Power.ToString());
                string afterString = m_format.Substring(iIndex);
                afterString = afterString.Replace(f, transferAttribute.PowerMax.ToString());
                uiLabel.text = beforeString + afterString;
            }
        }
    }

    void RespondHeroName(object param1)
    {
    }

    void RespondHeroSkillName(object param1)
    {
    }

    void RespondHeroSkillDesc(object param1)
    {
    }

    void RespondHeroCurrLevel(object param1)
    {
    }

    void RespondHeroCurrHitPoint(object param1)
    {
    }

    void RespondHeroCurrAndMaxHp(object param1)
    {
    }

    void RespondHeroCurrPower(object param1)
    {
    }

    void RespondHeroCurrAndMaxPower(object param1)
    {
    }

    void RespondHeroSkillList(object param1)
    {
    }

    void RespondHeroReputationLv(object param1)
    {
    }

    void RespondHeroExp(object param1)
    {
    }

    void RespondHeroNum(object param1)
    {
    }

    /// <summary>
    /// Every "%d" is filled with Global.MaxHeroCount, so the text is the same whichever event
    /// triggered the refresh.
    /// </summary>
    void RespondWarningHeroLimit(object param1)
    {
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel)
        {
            string f = "%d";
            string text = m_format.Replace(f, Global.MaxHeroCount.ToString());
            uiLabel.text = text;
        }
    }

    void RespondWarningRecruitCD(object param1)
    {
    }

    void RespondHeroNextLevel(object param1)
    {
    }

    void RespondHeroNextHitPoint(object param1)
    {
    }

    void RespondHeroNextAndMaxHp(object param1)
    {
    }

    void RespondHeroNextPower(object param1)
    {
    }

    void RespondHeroNextAndMaxPower(object param1)
    {
    }

    void RespondHeroClassSelect(object param1)
    {
        
    }
    #region 当前兵种的列表及详细信息
    /// <summary>
    /// This fills each recruit slot from the current class's units in order, and hides slots beyond
    /// the list.
    /// </summary>
    void RefreshCurrClassUnitList(DataManager.DataEventType eventType)
    {
        // GetCurrClassUnits fills this list through ref, in the current class's order.
        // IsInArmyUnitByIndex(i) is asked with the same index i, so both must follow that order.
        List<Unit> unitList = new List<Unit>();
        UITroopControl.Active.GetCurrClassUnits(ref unitList);

        // This remembers the last checked entry whose id equals the current army unit id. The drag
        // panel is centred on it after the loop.
        Transform choosedTransform = null;
        for (int i = 0; i < m_recruitPanel.unitList.Count; ++i)
        {
            if (i < unitList.Count)
            {
                // The checked state comes from army membership by index in the current class list,
                // and the panel is visibly checked or unchecked to match.
                if (!UITroopControl.Active.IsInArmyUnitByIndex(i))
                {
                    // Besides the checkbox value, the "CheckmarkGroup" object and its "Checkmark"
                    // child are switched by hand. Both must exist under every entry.
                    m_recruitPanel.unitList[i].panelObj.GetComponent<UICheckbox>().isChecked = false;
                    m_recruitPanel.unitList[i].panelObj.transform.FindChild("CheckmarkGroup/Checkmark").gameObject.SetActive(false);
                    m_recruitPanel.unitList[i].panelObj.transform.FindChild("CheckmarkGroup").gameObject.SetActive(false);
                }
                else
                {
                    m_recruitPanel.unitList[i].panelObj.GetComponent<UICheckbox>().isChecked = true;
                    m_recruitPanel.unitList[i].panelObj.transform.FindChild("CheckmarkGroup/Checkmark").gameObject.SetActive(true);
                    m_recruitPanel.unitList[i].panelObj.transform.FindChild("CheckmarkGroup").gameObject.SetActive(true);
                    // Only a checked entry whose id matches the current army unit becomes the
                    // scroll target.
                    if (UITroopControl.Active.CurrentArmyUnitId() == unitList[i].id)
                    {
                        choosedTransform = m_recruitPanel.unitList[i].panelObj.transform;
                    }
                }

                // An entry is activated only after its checked state is set, and entries beyond
                // the unit list are deactivated in the else branch at the end.
                m_recruitPanel.unitList[i].panelObj.SetActive(true);

                UILabel levelLabel = m_recruitPanel.unitList[i].levelObj.GetComponent<UILabel>();
                if (levelLabel)
                {
                    // Global.GetString(20947) is used as a string.Format pattern with the level as
                    // its first argument. The army slot panels in RespondTroopArmyUnit use the
                    // same pattern.
                    levelLabel.text = string.Format(Global.GetString(20947), unitList[i].level.ToString());
                }

                UILabel nameLabel = m_recruitPanel.unitList[i].nameObj.GetComponent<UILabel>();
                if (nameLabel)
                {
                    nameLabel.text = GlobalFunction.GetMySelfUnitName(unitList[i].id);
                }

                UILabel hpLabel = m_recruitPanel.unitList[i].hpObj.GetComponent<UILabel>();
                if (hpLabel)
                {
                    hpLabel.text = unitList[i].hp.ToString();
                }

                UILabel powerLabel = m_recruitPanel.unitList[i].powerObj.GetComponent<UILabel>();
                if (powerLabel)
                {
                    powerLabel.text = unitList[i].power.ToString();
                }

                List<int> passiveIdList = new List<int>();
                List<int> commandIdList = new List<int>();
                // The attribute row for the unit id drives the skills, the portrait and the new
                // flag below. It must exist, because attribute.DBSaveId is read without a check.
                Tab_UnitAttribute attribute = TableManager.GetUnitAttributeByID(unitList[i].id);

                // GetSkillDataByAttribute fills the two lists through ref: passive skill ids in
                // order, and command skill ids.
                UIUnitSkillControl.GetSkillDataByAttribute(ref passiveIdList, ref commandIdList, attribute);
                
                // There are three skill slots: the first two show passive skills in order, and the
                // third shows the first command skill. Unused slots are hidden.
                for (int j = 0; j < 3; ++j)
                {
                    // skillObj needs at least three children, and each needs a "Skill" sprite and
                    // a "Label_Lv" label.
                    Transform skillTransform = m_recruitPanel.unitList[i].skillObj.transform.GetChild(j);
                    if (skillTransform != null)
                    {
                        UISprite skillIcon = skillTransform.FindChild("Skill").GetComponent<UISprite>();
                        UILabel skillLvLabel = skillTransform.FindChild("Label_Lv").GetComponent<UILabel>();
                        if (j < 2)
                        {
                            if (j < passiveIdList.Count)
                            {
                                skillTransform.gameObject.SetActive(true);
                                Tab_Item item = TableManager.GetItemByID(passiveIdList[j]);
                                GlobalFunction.ChangeSpriteAtlas(skillIcon, item.HaveIcon);
                                skillLvLabel.text = GlobalFunction.GetSkillLv(item.ID).ToString();
                            }
                            else
                            {
                                skillTransform.gameObject.SetActive(false); 
                            }
                        }
                        else
                        {
                            if (commandIdList.Count > 0)
                            {
                                skillTransform.gameObject.SetActive(true);
                                Tab_Item item = TableManager.GetItemByID(commandIdList[0]);
                                GlobalFunction.ChangeSpriteAtlas(skillIcon, item.HaveIcon);
                                skillLvLabel.text = GlobalFunction.GetSkillLv(item.ID).ToString();
                            }
                            else
                            {
                                skillTransform.gameObject.SetActive(false); 
                            }
                        }
                    }
                }

                // The portrait is found beside skillObj, under its parent at "Portrait/Portrait".
                // It shows the Portrait of the actor prefab that GetMySelfPrefabID picks for this
                // attribute.
                UISprite humanIcon = m_recruitPanel.unitList[i].skillObj.transform.parent.FindChild("Portrait/Portrait").GetComponent<UISprite>();
                GlobalFunction.ChangeSpriteAtlas(humanIcon, TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(attribute)).Portrait);

                // The new marker follows PlayerSetting's unlock-is-new flag for the troop type,
                // keyed by this attribute's DBSaveId as a string.
                m_recruitPanel.unitList[i].newObj.SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop, attribute.DBSaveId.ToString()));
                
                // The coin cost label and its "Gold" icon sibling are shown together, and only for
                // a positive coinCost. A cost of 0 hides both.
                UILabel goldCostLabel = m_recruitPanel.unitList[i].goldCostObj.GetComponent<UILabel>();
                GameObject goldCostIconObj = goldCostLabel.transform.parent.FindChild("Gold").gameObject;
                if (unitList[i].coinCost > 0)
                {
                    goldCostLabel.gameObject.SetActive(true);
                    goldCostIconObj.SetActive(true);
                    goldCostLabel.text = unitList[i].coinCost.ToString();
                }
                else
                {
                    goldCostLabel.gameObject.SetActive(false);
                    goldCostIconObj.SetActive(false);
                }
                
                UILabel metalCostLabel = m_recruitPanel.unitList[i].metalCostObj.GetComponent<UILabel>();
                GameObject metalCostIconObj = metalCostLabel.transform.parent.FindChild("Metal").gameObject;
                GameObject lockObj = metalCostLabel.transform.parent.FindChild("Frame/Frame_1").gameObject;
                GameObject unLockObj = metalCostLabel.transform.parent.FindChild("Frame/Frame_2").gameObject;
                // A positive soul cost means the unit is unlocked, so the cost shows and the lock
                // frame is swapped for the unlocked frame.
                if (unitList[i].soulCost > 0)
                {
                    metalCostLabel.gameObject.SetActive(true);
                    metalCostIconObj.SetActive(true);
                    metalCostLabel.text = unitList[i].soulCost.ToString();

                    lockObj.SetActive(false);
                    unLockObj.SetActive(true);
                }
                else
                {
                    metalCostLabel.gameObject.SetActive(false);
                    metalCostIconObj.SetActive(false);

                    lockObj.SetActive(true);
                    unLockObj.SetActive(false);
                }

                // Changing the selected unit keeps each icon's button state. Other refreshes reset
                // it to state A.
                if (eventType != DataManager.DataEventType.ChooseUnitChange)
                {
                    MutexButton mutexButton = m_recruitPanel.unitList[i].iconObj.GetComponent<MutexButton>();
                    if (mutexButton)
                    {
                        mutexButton.ChangeState(MutexButton.State.A_State);
                    }
                }
                
            }
            else
            {
                m_recruitPanel.unitList[i].panelObj.SetActive(false);
            }
        }

        // The list is centred on the chosen unit only when one is found. Otherwise the drag panel
        // keeps its position.
        if (choosedTransform != null)
        {
            // UIPlayerAchievement.CenterAchievementItem is reused to scroll the drag panel so that
            // the chosen entry comes into view.
            UIDraggablePanel draggablePanel = m_recruitPanel.unitDragPanel.GetComponent<UIDraggablePanel>();
            UIPlayerAchievement.CenterAchievementItem(choosedTransform, draggablePanel);
        }
    }

    /// <summary>
    /// Entering the change-unit panel refreshes class tabs and then the unit list. Class or unit
    /// changes refresh only the list.
    /// </summary>
    void RespondTroopListPanel(DataManager.DataEventType eventType, object param1)
    {
        // unitDragPanel must carry a UIDraggablePanel. disableDragIfFits is set on every event, so
        // dragging stays off while all entries fit inside the panel.
        UIDraggablePanel draggablePanel = m_recruitPanel.unitDragPanel.GetComponent<UIDraggablePanel>();
        
        if (draggablePanel)
        {
            draggablePanel.disableDragIfFits = true;
            // The scroll position is reset for every event except a change of unit, so picking a
            // unit does not jump the list.
            if (eventType != DataManager.DataEventType.ChooseUnitChange)
            {
                draggablePanel.ResetPosition();
            }
        }
        
        if (eventType == DataManager.DataEventType.EnterChangeUnitPanel)
        {
            // The class tabs are refreshed only on EnterChangeUnitPanel. Class and unit changes
            // leave the tabs' enabled state and new counts as they were.
            for (int i = 0; i < m_recruitPanel.classList.Count; ++i)
            {
                int idClass = m_recruitPanel.classList[i].classId;
                // A class is enabled only when it has at least one choosable unit. Disabled
                // classes also hide the new-unit counter.
                if (UITroopControl.Active.m_ChooseUnitMap.ContainsKey(idClass) && UITroopControl.Active.m_ChooseUnitMap[idClass].Count > 0)
                {
                    m_recruitPanel.classList[i].enableObj.SetActive(true);
                    m_recruitPanel.classList[i].disableObj.SetActive(false);

                    //新兵检测
                    int newCount = 0;
                    // Each unit's attribute row must exist. Its DBSaveId is the key of the
                    // new-unlock flag, the same key that RefreshCurrClassUnitList uses for the
                    // per-entry marker.
                    List<Unit> unitList = UITroopControl.Active.m_ChooseUnitMap[idClass];
                    foreach (Unit unit in unitList)
                    {
                        Tab_UnitAttribute attribute = TableManager.GetUnitAttributeByID(unit.id);
                        if (PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop,attribute.DBSaveId.ToString()))
                        {
                            ++newCount;
                        }
                    }

                    // The counter is hidden when no unit in the class is flagged as newly
                    // unlocked.
                    if (newCount <= 0)
                    {
                        m_recruitPanel.classList[i].newNumObj.SetActive(false);
                    }
                    else
                    {
                        UILabel uiLabel = m_recruitPanel.classList[i].newNumObj.GetComponent<UILabel>();
                        if (uiLabel)
                        {
                            uiLabel.text = newCount.ToString();
                            m_recruitPanel.classList[i].newNumObj.SetActive(true);
                        }
                    }
                }
                else
                {
                    m_recruitPanel.classList[i].enableObj.SetActive(false);
                    m_recruitPanel.classList[i].disableObj.SetActive(true);
                    m_recruitPanel.classList[i].newNumObj.SetActive(false);
                }

                // Exactly the tab whose classId equals m_currClass ends up checked, and every
                // other tab is unchecked explicitly.
                if (m_recruitPanel.classList[i].classId == UITroopControl.Active.m_currClass)
                {
                    m_recruitPanel.classList[i].panelObj.GetComponent<UICheckbox>().isChecked = true;
                }
                else
                {
                    m_recruitPanel.classList[i].panelObj.GetComponent<UICheckbox>().isChecked = false;
                }
            }
            RefreshCurrClassUnitList(eventType);
        }
        else if (eventType == DataManager.DataEventType.ChooseClassChange ||
                    eventType == DataManager.DataEventType.ChooseUnitChange)
        {
            RefreshCurrClassUnitList(eventType);
        }
    }

    /// <summary>
    /// This recomputes per-slot counts, minus, dismiss, confirm and add states from the actual and
    /// pending recruits.
    /// </summary>
    void RefreshAddNumPanel()
    {
        // addTotalNum sums pending recruits over the filled slots, and totalNum sums their current
        // soldiers. Empty slots add nothing and keep their controls as they were.
        int addTotalNum = 0;
        int totalNum = 0;
        for (int i = 0; i < m_armyUnitPanelList.Count; ++i)
        {
            Unit unit = UITroopControl.Active.GetArmyUnit(i);
            if (unit != null)
            {
                int addNum = UITroopControl.Active.GetRecruitNum(i);
                addTotalNum += addNum;
                totalNum += unit.num;

                // A slot with pending recruits shows the future count in green and allows minus.
                // For example, 30 + 5 shows "[00ff09]35".
                if (addNum > 0)
                {
                    UILabel uiLabel = m_armyUnitPanelList[i].numObj.GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        uiLabel.text = "[00ff09]" + (unit.num + addNum).ToString();
                    }
                    m_armyUnitPanelList[i].numControlPanel.minusEnable.SetActive(true);
                    m_armyUnitPanelList[i].numControlPanel.minusDisable.SetActive(false);
                }
                else
                {
                    UILabel uiLabel = m_armyUnitPanelList[i].numObj.GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        uiLabel.text = unit.num.ToString();
                    }
                    m_armyUnitPanelList[i].numControlPanel.minusEnable.SetActive(false);
                    m_armyUnitPanelList[i].numControlPanel.minusDisable.SetActive(true);
                }

				// Dismiss shows only for slots that already hold soldiers, whatever is pending.
				if (unit.num > 0)
				{
					m_armyUnitPanelList[i].numControlPanel.dismissObj.SetActive(true);
				}
				else
				{
					m_armyUnitPanelList[i].numControlPanel.dismissObj.SetActive(false);
				}
            }
        }

        // Confirm and cancel are offered only while at least one recruit is pending. Otherwise
        // their disabled twins are shown instead.
        if (addTotalNum > 0)
        {
            m_addNumConfirmPanel.confirmAddNum.SetActive(true);
            m_addNumConfirmPanel.cancelAddNum.SetActive(true);
            m_addNumConfirmPanel.confirmAddNum.transform.parent.FindChild("Confirm_Disable").gameObject.SetActive(false);
            m_addNumConfirmPanel.confirmAddNum.transform.parent.FindChild("Cancel_Disable").gameObject.SetActive(false);
        }
        else
        {
            m_addNumConfirmPanel.confirmAddNum.SetActive(false);
            m_addNumConfirmPanel.cancelAddNum.SetActive(false);
            m_addNumConfirmPanel.confirmAddNum.transform.parent.FindChild("Confirm_Disable").gameObject.SetActive(true);
            m_addNumConfirmPanel.confirmAddNum.transform.parent.FindChild("Cancel_Disable").gameObject.SetActive(true);
        }

        // Adding is blocked for every slot once current plus pending soldiers reach the hero's
        // soldier cap. For example, 80 + 20 against a cap of 100 disables adding.
        if (totalNum + addTotalNum >= UITroopControl.Active.GetTroopData().heroData.m_soldier)
        {
            // Adding is blocked on every panel in the list, including empty slots.
            for (int i = 0; i < m_armyUnitPanelList.Count; ++i)
            {
                m_armyUnitPanelList[i].numControlPanel.addEnableObj.SetActive(false);
                m_armyUnitPanelList[i].numControlPanel.addDisableObj.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < m_armyUnitPanelList.Count; ++i)
            {
                m_armyUnitPanelList[i].numControlPanel.addDisableObj.SetActive(false);
                m_armyUnitPanelList[i].numControlPanel.addEnableObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// This rebuilds army slot panels, or refreshes only part of them, depending on which troop
    /// event arrived.
    /// </summary>
    void RespondTroopArmyUnit(DataManager.DataEventType eventType, object param1)
    {
        // ArmyUnitChange is the full rebuild. It sets the hero name, the stats, the counts and the
        // icons of every slot, then calls RefreshAddNumPanel for the controls.
        if (eventType == DataManager.DataEventType.ArmyUnitChange)
        {
            UILabel armyNameLabel = m_armyAttributePanel.nameObj.GetComponent<UILabel>();
            if (armyNameLabel)
            {
                armyNameLabel.text = UITroopControl.Active.GetArmyHeroName();
            }

            for (int i = 0; i < m_armyUnitPanelList.Count; ++i)
            {
                // Slot i shows GetArmyUnit(i). A null unit means an empty slot, which shows the
                // tip and the recruit hint instead of stats.
                Unit unit = UITroopControl.Active.GetArmyUnit(i);
                if (unit != null)
                {
                    m_armyUnitPanelList[i].recruitObj.SetActive(true);
                    m_armyUnitPanelList[i].tipObj.SetActive(false);
                    m_armyUnitPanelList[i].tutorialOpenRecruitList.SetActive(false);

                    m_armyUnitPanelList[i].iconObj.SetActive(true);
                    m_armyUnitPanelList[i].numControlPanel.panelObj.SetActive(true);
                    m_armyUnitPanelList[i].attributeObj.SetActive(true);
                    m_armyUnitPanelList[i].levelObj.SetActive(true);
                    m_armyUnitPanelList[i].numObj.SetActive(true);
                    m_armyUnitPanelList[i].nameObj.SetActive(true);

                    UILabel levelLabel = m_armyUnitPanelList[i].levelObj.GetComponent<UILabel>();
                    if (levelLabel)
                    {
                        levelLabel.text = string.Format(Global.GetString(20947), unit.level.ToString());
                    }

                    UILabel nameLabel = m_armyUnitPanelList[i].nameObj.GetComponent<UILabel>();
                    if (nameLabel)
                    {
                        nameLabel.text = GlobalFunction.GetMySelfUnitName(unit.id);
                    }

                    // Army ids from the network are one-based, while m_indexChooseArmy is
                    // zero-based.
                    NwSlgArmy currArmy = LobbyNetworkManager.playerArmy.GetArmy(UITroopControl.Active.m_indexChooseArmy + 1);
                    // The army for the chosen index must exist. Its m_newHero supplies the STA and
                    // AP bonuses used below.
                    NwHero currHero = currArmy.m_newHero;
                    Tab_UnitAttribute unitAttribute = TableManager.GetUnitAttributeByID(unit.id);
                    // The job coefficient row is keyed by the unit's DBSaveId and gives
                    // ModifiedSTA and ModifiedAP, which are read as percentages in the formulas
                    // below.
                    Tab_JobCoefficient unitCoefficient = TableManager.GetJobCoefficientByID(unitAttribute.DBSaveId);

                    float curSTA = currHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_STA);
                    // Shown HP is the table HP plus the hero's army STA bonus scaled by the job
                    // coefficient in percent. For example, 100 + (int)(50 × 20 / 100) = 110.
                    int hp = unitAttribute.Hp + (int)(curSTA * unitCoefficient.ModifiedSTA / 100f);

                    float curAP = currHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_AP);
                    // Power uses the same formula with the AP bonus and ModifiedAP. The fractional
                    // part is truncated, not rounded.
                    int power = unitAttribute.Power + (int)(curAP * unitCoefficient.ModifiedAP / 100f);

                    UILabel hpLabel = m_armyUnitPanelList[i].hpObj.GetComponent<UILabel>();
                    if (hpLabel)
                    {
                        // HP and power are written after a colon, with no template. For example,
                        // an HP of 110 shows ":110".
                        hpLabel.text = ":" + hp;
                    }

                    UILabel powerLabel = m_armyUnitPanelList[i].powerObj.GetComponent<UILabel>();
                    if (powerLabel)
                    {
                        powerLabel.text = ":" + power;
                    }

                    UILabel numLabel = m_armyUnitPanelList[i].numObj.GetComponent<UILabel>();
                    if (numLabel)
                    {
                        numLabel.text = unit.num.ToString();
                    }
                    // The number controls are hidden while the change-unit view is open, so counts
                    // cannot be changed then.
                    if (UITroopControl.Active.m_currState != UITroopControl.UIState.ChangeUnit)
                    {
                        m_armyUnitPanelList[i].numControlPanel.panelObj.SetActive(true);
                    }
                    else
                    {
                        m_armyUnitPanelList[i].numControlPanel.panelObj.SetActive(false);
                    }

                    // The slot icon is refreshed only when an actor prefab is found. Otherwise it
                    // keeps the sprite it had before.
                    Tab_ActorPrefab actorPrefab = UITroopControl.Active.GetArmyUnitActorPrefab(i);
                    if (actorPrefab != null)
                    {
                        m_armyUnitPanelList[i].iconObj.SetActive(true);
                        UISprite uiSprite = m_armyUnitPanelList[i].iconObj.GetComponent<UISprite>();
                        GlobalFunction.ChangeSpriteAtlas(uiSprite, actorPrefab.Portrait);
                    } 
                }
                else
                {
                    m_armyUnitPanelList[i].recruitObj.SetActive(false);
                    m_armyUnitPanelList[i].tipObj.SetActive(true);

                    // The recruit hint on an empty slot shows only outside the recruit feature
                    // tutorial.
                    m_armyUnitPanelList[i].tutorialOpenRecruitList.SetActive(
                        FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.Recruit) == false);
                    m_armyUnitPanelList[i].levelObj.SetActive(false);
                    m_armyUnitPanelList[i].nameObj.SetActive(false);
                    m_armyUnitPanelList[i].attributeObj.SetActive(false);
                    m_armyUnitPanelList[i].numObj.SetActive(false);
                    m_armyUnitPanelList[i].iconObj.SetActive(false);
                    m_armyUnitPanelList[i].numControlPanel.panelObj.SetActive(false);
                }
            }

            // This runs after the loop, so the add, minus and dismiss controls reflect the slots
            // just rebuilt.
            RefreshAddNumPanel();
        }
        else if (eventType == DataManager.DataEventType.UnitNumChange)
        {
            // Count changes are ignored during change-unit mode. QuitChangeUnitPanel refreshes
            // them afterwards.
            if (UITroopControl.Active.m_currState != UITroopControl.UIState.ChangeUnit)
            {
                RefreshAddNumPanel();
            }
        }
        else if (eventType == DataManager.DataEventType.EnterChangeUnitPanel)
        {
            RefreshAddNumPanel();

            // Entering change-unit mode first refreshes the counts, then hides every add, minus
            // and dismiss control that the refresh just turned on.
            for (int i = 0; i < m_armyUnitPanelList.Count; ++i)
            {
                m_armyUnitPanelList[i].numControlPanel.addEnableObj.SetActive(false);
                m_armyUnitPanelList[i].numControlPanel.addDisableObj.SetActive(false);
                m_armyUnitPanelList[i].numControlPanel.minusEnable.SetActive(false);
                m_armyUnitPanelList[i].numControlPanel.minusDisable.SetActive(false);
				m_armyUnitPanelList[i].numControlPanel.dismissObj.SetActive(false);
            }
        }
        else if (eventType == DataManager.DataEventType.QuitChangeUnitPanel)
        {
            // Leaving change-unit mode recomputes the controls, which brings back the ones that
            // EnterChangeUnitPanel hid.
            RefreshAddNumPanel();
        }
        else if (eventType == DataManager.DataEventType.ChooseClassChange)
        {
            //刷新原有选中角色的图片
            for (int i = 0; i < m_armyUnitPanelList.Count; ++i)
            {
                // On a class change, only the icons of filled slots are refreshed. Names, stats
                // and counts stay as they are.
                Unit unit = UITroopControl.Active.GetArmyUnit(i);
                if (unit != null)
                {
                    Tab_ActorPrefab actorPrefab = UITroopControl.Active.GetArmyUnitActorPrefab(i);
                    if (actorPrefab != null)
                    {
                        m_armyUnitPanelList[i].iconObj.SetActive(true);
                        UISprite uiSprite = m_armyUnitPanelList[i].iconObj.GetComponent<UISprite>();
                        GlobalFunction.ChangeSpriteAtlas(uiSprite, actorPrefab.Portrait);
                    }
                }
            }
        }
        else if (eventType == DataManager.DataEventType.AddUnitNumSuccess)
        {
            // After a successful add, a flash is spawned next to that slot's number. param1 must
            // be a boxed int slot index for the cast below.
            GameObject temp = (GameObject)Resources.Load("NGUI/Dynamic/UI_skill_ready_flash");
            if (temp != null)
            {
                GameObject instance = (GameObject)Instantiate(temp);
                if (instance != null)
                {
                    int index = (int)param1;
                    // The flash is placed only when the slot index from the parameter is in range.
                    // Otherwise the created instance stays unparented.
                    if (m_armyUnitPanelList.Count > index)
                    {
                        instance.transform.parent = m_armyUnitPanelList[index].numObj.transform.parent;
                        Vector3 pos = m_armyUnitPanelList[index].numObj.transform.localPosition;
                        // z = -10 draws the flash in front of the number label.
                        pos.z = -10;
                        instance.transform.localPosition = pos;
                        instance.name = "UI_skill_ready_flash_AddUnitNumSuccess";
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// This shows the hero's soldier cap in "Max Recruit" and then broadcasts ArmyUnitChange.
    /// Without troop data, neither step happens.
    /// </summary>
    void RespondTroopArmyHero(object param1)
    {
        TroopData troopData = UITroopControl.Active.GetTroopData();
        if (troopData == null)
        {
            return;
        }
        HeroAttributeData heroAttribute = troopData.heroData;

        // The "Recruit_Infor" child must exist under this object, with a "Max Recruit" child
        // beneath it.
        GameObject recruitPanel = transform.FindChild("Recruit_Infor").gameObject;
        if (recruitPanel)
        {
            UILabel heroNumLabel = recruitPanel.transform.FindChild("Max Recruit").GetComponent<UILabel>();
            if (heroNumLabel != null)
            {
                heroNumLabel.text = troopData.heroData.m_soldier.ToString();
            }
        }

        // Updating the hero panel always triggers a full army unit refresh, so slot stats pick up
        // the hero's bonuses.
        DataManager.Active.TriggerEvent(DataManager.DataEventType.ArmyUnitChange, 0);
    }

    /// <summary>
    /// This copies UITroopControl.Active.m_currSoliderNum as plain text. m_format is not involved.
    /// </summary>
    void RespondTroopCurrSoliderNum( object param1)
    {
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel != null)
        {
            int coinNum = UITroopControl.Active.m_currSoliderNum;
            uiLabel.text = coinNum.ToString();
        }
    }

    /// <summary>
    /// This copies UITroopControl.Active.m_currCoinsNum as plain text.
    /// </summary>
    void RespondTroopCurrCoinsNum(object param1)
    {
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel != null)
        {
            int coinNum = UITroopControl.Active.m_currCoinsNum;
            uiLabel.text = coinNum.ToString();
        }
    }

    /// <summary>
    /// This copies UITroopControl.Active.m_currSoulNum as plain text.
    /// </summary>
    void RespondTroopCurrSoulNum(object param1)
    {
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel != null)
        {
            int soulNum = UITroopControl.Active.m_currSoulNum;
            uiLabel.text = soulNum.ToString();
        }
    }

    void RespondTroopArmyIndex(object param1)
    {
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel != null)
        {
            // The index is shown one-based, so index 0 reads "1".
            int armyIndex = UITroopControl.Active.m_indexChooseArmy + 1;
            uiLabel.text = armyIndex.ToString();
        }
    }

    /// <summary>
    /// This fills the confirm dialog with coin and soul costs and gates the yes button on soul.
    /// </summary>
    void RespondTroopConfirmWarning(object param1)
    {
        // The four objects are fetched from WalnutUiStructure by the names "coinCost",
        // "metalCost", "coinIcon" and "metalIcon", and all four are used below without a null
        // check.
        WalnutUiStructure uiStructure = GetComponent<WalnutUiStructure>();
        if (uiStructure != null)
        {
            //金币对比
            UILabel coinCostLabel = uiStructure.GetObj<UILabel>("coinCost");
            UILabel metalCostLabel = uiStructure.GetObj<UILabel>("metalCost");
            GameObject coinIconObj = uiStructure.GetObj<GameObject>("coinIcon");
            GameObject metalIconObj = uiStructure.GetObj<GameObject>("metalIcon");

            int coinCurrNum = UITroopControl.Active.m_currCoinsNum;
            // A coin cost of 0 hides the coin row, which is the parent of the coin icon.
            int coinCostNum = UITroopControl.Active.GetCoinCost();
            if (coinCostNum > 0)
            {
                coinIconObj.transform.parent.gameObject.SetActive(true);
                // The colour tag is white when the current amount covers the cost, otherwise red,
                // and the cost number is appended after it.
                coinCostLabel.text = TroopConfirmWarningString(coinCurrNum >= coinCostNum);
                coinCostLabel.text += coinCostNum.ToString();
            }
            else
            {
                coinIconObj.transform.parent.gameObject.SetActive(false);
            }

            //魂魄对比
            int soulCurrNum = UITroopControl.Active.m_currSoulNum;
            int soulCostNum = UITroopControl.Active.GetSoulCost();

            // The "Yes" and "Yes_Disable" children must both exist under this object.
            GameObject yesBtn = transform.FindChild("Yes").gameObject;
            GameObject yesDisableBtn = transform.FindChild("Yes_Disable").gameObject;
            // The confirm button depends only on soul, not coin. Exactly one of the enabled and
            // disabled versions is active.
            yesDisableBtn.SetActive(soulCurrNum < soulCostNum);
            yesBtn.SetActive(soulCurrNum >= soulCostNum);
            
            if (soulCostNum > 0)
            {
                metalIconObj.transform.parent.gameObject.SetActive(true);
                metalCostLabel.text = TroopConfirmWarningString(soulCurrNum >= soulCostNum);
                metalCostLabel.text += soulCostNum.ToString();
            }
            else
            {
                metalIconObj.transform.parent.gameObject.SetActive(false);
            }

            // The grid is repositioned because hiding a cost row changes the layout.
            coinIconObj.transform.parent.parent.GetComponent<UIGrid>().Reposition();
            // Reposition lays out the grid right away. repositionNow asks NGUI's grid to lay it
            // out again on its next update, so rows hidden in this frame end up in place either
            // way.
            coinIconObj.transform.parent.parent.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    /// <summary>
    /// Returns the neutral colour tag when enough is true and the negative red tag otherwise.
    /// </summary>
    string TroopConfirmWarningString(bool enough)
    {
        // Both colour tags are built from DataTables.GameConst on every call. The result is only a
        // prefix, and the caller appends the number after it.
        string tempRed = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Red_Negative);
        string tempWhite = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_White_Neutral);
        if (enough)
        {
            return tempWhite;
        }
        return tempRed;
    }

    /// <summary>
    /// This shows the coin cost as "-N" in the "Cost" child, with the red tag when the player has
    /// fewer coins than N. For example, 50 coins against a cost of 80 gives the red tag followed by
    /// "-80".
    /// </summary>
    public void RespondTroopArmyCoinCost(object param1)
    {
        string tempRed = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Red_Negative);
        GameObject costPanel = transform.FindChild("Cost").gameObject;
        if (costPanel)
        {
            int coinNum = UITroopControl.Active.GetCoinCost();
            if (coinNum > 0)
            {
                costPanel.SetActive(true);
                UILabel uiLabel = costPanel.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    int currCoin = UITroopControl.Active.m_currCoinsNum;
                    // A shortfall turns the cost red. A cost of zero hides the panel completely.
                    if (currCoin < coinNum)
                    {
                        uiLabel.text = tempRed + "-" + coinNum.ToString();
                    }
                    else
                    {
                        uiLabel.text = "-" + coinNum.ToString();
                    }
                }
            }
            else
            {
                costPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This is the soul counterpart. GetSoulCost is compared with m_currSoulNum, and the red tag
    /// appears only on a shortfall.
    /// </summary>
    public void RespondTroopArmyMetalCost(object param1)
    {
        GameObject costPanel = transform.FindChild("Cost").gameObject;
        if (costPanel)
        {
            int metalNum = UITroopControl.Active.GetSoulCost();
            if (metalNum > 0)
            {
                costPanel.SetActive(true);
                UILabel uiLabel = costPanel.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    string tempRed = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Red_Negative);
                    int currSoul = UITroopControl.Active.m_currSoulNum;
                    // The same red-on-shortfall rule applies, comparing soul against the soul
                    // cost.
                    if (currSoul < metalNum)
                    {
                        uiLabel.text = tempRed + "-" + metalNum.ToString();
                    }
                    else
                    {
                        uiLabel.text = "-" + metalNum.ToString();
                    }
                }
            }
            else
            {
                costPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This is the soldier counterpart. GetSoliderCost is compared with m_currSoliderNum, and a
    /// cost of 0 hides the "Cost" child.
    /// </summary>
    public void RespondTroopArmySoliderCost(object param1)
    {
        GameObject costPanel = transform.FindChild("Cost").gameObject;
        if (costPanel)
        {
            int metalNum = UITroopControl.Active.GetSoliderCost();
            if (metalNum > 0)
            {
                costPanel.SetActive(true);
                UILabel uiLabel = costPanel.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    string tempRed = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Red_Negative);
                    int currSoul = UITroopControl.Active.m_currSoliderNum;
                    // The same rule applies, comparing current soldiers against the soldier cost.
                    if (currSoul < metalNum)
                    {
                        uiLabel.text = tempRed + "-" + metalNum.ToString();
                    }
                    else
                    {
                        uiLabel.text = "-" + metalNum.ToString();
                    }
                }
            }
            else
            {
                costPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This shows the total troop count including pending recruits, switching to the overwhelm
    /// label when over the cap.
    /// </summary>
    public void RespondTroopArmyUnitCurrNum(DataManager.DataEventType eventType, object param1)
    {
        // Without a UILabel or troop data, neither this label nor the overwhelm sibling changes.
        UILabel uiLabel = GetComponent<UILabel>();
        if (uiLabel != null)
        {
            TroopData troopData = UITroopControl.Active.GetTroopData();
            if (troopData != null)
            {
                // For example, 90 soldiers with 5 and 10 pending in slots 0 and 1 show a green
                // 105. The same 90 with nothing pending show 90 in the gold-yellow tag.
                int num = troopData.GetUnitTotalNum();
                // Only recruit slots 0 and 1 are counted as pending.
                int addNum = UITroopControl.Active.GetRecruitNum(0) + UITroopControl.Active.GetRecruitNum(1);

                num += addNum;
                
                // Pending recruits turn the total green. Otherwise it uses the default gold-yellow
                // tag.
                if (addNum > 0)
                {
                    uiLabel.text = "[00ff09]" + num.ToString();
                }
                else
                {
                    uiLabel.text = "[ffd350]" + num.ToString();
                }
                
                //巨兵之殇判断
                bool isOverwhelm = (addNum == 0) && (num > troopData.heroData.m_soldier);

                // The overwhelm variant is a sibling named "Current Recruit_Overwhelm", and
                // exactly one of it and this label is active. With nothing pending and 120
                // soldiers against a cap of 100, this label hides and the sibling shows 120. While
                // recruits are pending, this label stays even above the cap.
                GameObject overwhelmObj = transform.parent.FindChild("Current Recruit_Overwhelm").gameObject;
                if (isOverwhelm)
                {
                    gameObject.SetActive(false);
                    overwhelmObj.GetComponent<UILabel>().text = num.ToString();
                    overwhelmObj.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(true);
                    overwhelmObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each checkbox index matches an army slot. Its state decides the covers, collider and
    /// portrait.
    /// </summary>
    public void RespondTroopArmyList(object param1)
    {

        // Passing true includes inactive checkboxes, so every slot is visited. Checkbox i is
        // paired with army slot i.
        UICheckbox[] groupCheckbox = GetComponentsInChildren<UICheckbox>(true);

        VelbeRio.Table.Tab_LordLvAttribute lordLvAttribute = DataTables.GetLordAttribute(LobbyNetworkManager.playerInfo.GetLordLevel());
        for (int i = 0; i < groupCheckbox.Length; i++)
        {
            bool isActionItem = false;
            bool isCurrent = false;
            bool isEmpty = false;
            bool isCurrentItem = false;
            bool isLock = false;

            //玩家拥有的队伍数
            if (i < TroopInfo.troopData.Count)
            {
                // An owned army is either the current one, which is checked and shows its
                // checkmark group, or another one, which is shown under the black cover.
                if (UITroopControl.Active.m_indexChooseArmy == i)
                {
                    isCurrent = true;
                    isCurrentItem = true;
                }
                else
                {
                    isActionItem = true;
                }
            }
            //已开启的武将位数量
            else if (GlobalFunction.GetMyHeroSlotNum() > i)
            {
                // Slots beyond the owned armies but below GetMyHeroSlotNum() are open but empty,
                // and the rest are locked. For example, 2 armies and 3 hero slots make slots 0 and
                // 1 owned, slot 2 empty, and slot 3 onward locked.
                isEmpty = true;
            }
            else
            {
                isLock = true;
            }

            NGUITools.SetActive(groupCheckbox[i].gameObject, true);
            NGUITools.SetActive(UITroopControl.Active.heroInfo, true);
            groupCheckbox[i].isChecked = isCurrentItem;
            // Empty and locked slots lose their collider, so only owned armies can be picked.
            groupCheckbox[i].GetComponent<Collider>().enabled = !(isEmpty || isLock);

            Transform blackCoverTransform = groupCheckbox[i].transform.FindChild("Black_Cover");
            if (blackCoverTransform != null)
            {
                NGUITools.SetActive(blackCoverTransform.gameObject, isActionItem);
            }
            Transform checkmarkGroupTransform = groupCheckbox[i].transform.FindChild("Checkmark_Group");
            if (checkmarkGroupTransform != null)
            {
                NGUITools.SetActive(checkmarkGroupTransform.gameObject, isCurrent);
            }
            Transform emptyTransform = groupCheckbox[i].transform.FindChild("Empty");
            if (emptyTransform != null)
            {
                NGUITools.SetActive(emptyTransform.gameObject, isEmpty);
            }
            Transform lockTransform = groupCheckbox[i].transform.FindChild("Lock");
            if (lockTransform != null)
            {
                NGUITools.SetActive(lockTransform.gameObject, isLock);

                Transform buyBtnTransfrom = lockTransform.transform.FindChild("Button_Buy");
                //未开启且需要购买
                if (isLock && buyBtnTransfrom != null)
                {
                    // The lord level is used directly as the id of the lord level table row. That
                    // row must exist, because HeroNum is read without a check.
                    int currGuideStep = LobbyNetworkManager.playerInfo.GetLordLevel();
                    Tab_LordLvAttribute tab_LordLvAttribute = TableManager.GetLordLvAttributeByID(currGuideStep);
                    // The buy button on a locked slot needs the lord level entry to allow more
                    // than one hero.
                    buyBtnTransfrom.gameObject.SetActive(tab_LordLvAttribute.HeroNum > 1);
                }
            }

            Transform tutorialTransform = groupCheckbox[i].transform.FindChild("Tutorial");
            if (tutorialTransform != null)
            {
                // The tutorial marker needs an active empty slot, at least one friend and exactly
                // one army.
                tutorialTransform.gameObject.SetActive(emptyTransform.gameObject.activeInHierarchy && 
                                                        FriendLogic.m_friendInfoList.Count > 0 &&
                                                        LobbyNetworkManager.playerArmy.GetArmyList().Count == 1);
            }

            Transform enableObj = groupCheckbox[i].transform.FindChild("Enable");
            Transform portrait = enableObj.FindChild("Portrait");
            if (enableObj != null && portrait != null)
            {
                UISprite uiSprite = portrait.gameObject.GetComponent<UISprite>();
                // Army ids are one-based, so checkbox i reads army i + 1, as RespondTroopArmyUnit
                // does.
                NwSlgArmy nwSlgArmy = LobbyNetworkManager.playerArmy.GetArmy(i + 1);
                if (nwSlgArmy != null && nwSlgArmy.m_newHero.PortraitId > 0)
                {
                    GlobalFunction.ChangeArmyLordPotrait(nwSlgArmy, uiSprite);

                    // Portraits of heroes on the ancient tower fail list are tinted red while the
                    // hero feature is open.
                    uiSprite.color = (UITroopControl.isHeroOpen && LobbyNetworkManager.playerAncientTower.failHeroList.Contains(nwSlgArmy.m_newHero.HeroDbSaveId)) ? Color.red: Color.white;

                    if (isCurrent && checkmarkGroupTransform != null)
                    {
                        Transform currentPortrait = checkmarkGroupTransform.FindChild("Enable/Portrait");
                        if (currentPortrait != null)
                        {
                            UISprite currentUiSprite = currentPortrait.gameObject.GetComponent<UISprite>();
                            if (currentUiSprite)
                            {
                                GlobalFunction.ChangeArmyLordPotrait(nwSlgArmy, currentUiSprite);
                                currentUiSprite.color = (UITroopControl.isHeroOpen && LobbyNetworkManager.playerAncientTower.failHeroList.Contains(nwSlgArmy.m_newHero.HeroDbSaveId)) ? Color.red : Color.white;
                            }
                        }
                    }
                }
                // The "Enable" part shows only for owned armies. Empty and locked slots hide it,
                // whatever portrait was set above.
                NGUITools.SetActive(enableObj.gameObject, !(isEmpty || isLock));
            }
        }
    }

    /// <summary>
    /// This receives the slider's new value, from 0 to 1. It rewrites this label with the matching
    /// soldier count, toggles UITroopControl's confirm and cancel buttons, and broadcasts
    /// ArmyUnitChange. The broadcast happens on every call except when troop data is missing.
    /// </summary>
    public void OnSliderChange(float sliderValue)
    {
        UILabel numText = GetComponent<UILabel>();
        if (numText)
        {
            TroopData troopData = UITroopControl.Active.GetTroopData();
            if (troopData == null)
            {
                return;
            }
            // The soldier count is the slider fraction of the hero's cap, truncated. For example,
            // 0.37 × 100 gives 37.
            int finalSoldierNum = (int)(sliderValue * troopData.heroData.m_soldier);
            // The template is captured on first use, so "%d" survives later rewrites of the label.
            if (m_format == string.Empty)
            {
                m_format = numText.text;
            }
            numText.text = m_format.Replace("%d", finalSoldierNum.ToString());

            // Only recruit slots 0 and 1 are summed, as in RespondTroopArmyUnitCurrNum, so the
            // buttons agree with the total shown there.
            int addNum = UITroopControl.Active.GetRecruitNum(0) + UITroopControl.Active.GetRecruitNum(1);
            if (addNum > 0)
            {
                UITroopControl.Active.ConfirmAddNum.SetActive(true);
                UITroopControl.Active.CancelAddNum.SetActive(true);
                UITroopControl.Active.ConfirmAddNumDisable.SetActive(false);
                UITroopControl.Active.CancelAddNumDisable.SetActive(false);
            }
            else
            {
                UITroopControl.Active.ConfirmAddNum.SetActive(false);
                UITroopControl.Active.CancelAddNum.SetActive(false);
                UITroopControl.Active.ConfirmAddNumDisable.SetActive(true);
                UITroopControl.Active.CancelAddNumDisable.SetActive(true);
            }
        }
        //刷新军队UI
        DataManager.Active.TriggerEvent(DataManager.DataEventType.ArmyUnitChange, 0);
    }

    //战场展示相关事件响应
    public void RespondBattleMyselfPanel(object param1)
    {
        // The hero name fills the "%s" of m_battleFormat.heroName, which
        // ReadBattleMyselfPanelFormat read in Start. A slot column is shown only when its key
        // exists and it still has soldiers.
        TroopData dataMyself = TroopInfo.GetMyselfTroopData();
        if (dataMyself == null)
        {
            return;
        }
        //Hero
        m_battleMyselfHero.nameObj.GetComponent<UILabel>().text = m_battleFormat.heroName.Replace("%s", dataMyself.heroData.m_displayName);
        UISprite headImage = m_battleMyselfHero.portraitObj.GetComponent<UISprite>();
        GlobalFunction.ChangeSpriteAtlas(headImage, dataMyself.heroData.m_headIcon);

        //行军组合
        if (dataMyself.m_ArmyUnitMap.ContainsKey(0) && dataMyself.m_ArmyUnitMap[0].num > 0)
        {
            if (m_battleMyselfPanel_1.panelObj)
            {
                NGUITools.SetActive(m_battleMyselfPanel_1.panelObj, true);
            }
            Unit currUnit_1 = dataMyself.m_ArmyUnitMap[0];
            m_battleMyselfPanel_1.nameObj.GetComponent<UILabel>().text = m_battleFormat.unit1Name.Replace("%s", GlobalFunction.GetMySelfUnitName(currUnit_1.id));

            UILabel uiLabelLevel = m_battleMyselfPanel_1.levelObj.GetComponent<UILabel>();
            // The level string comes from the label's localised text through string.Format, so the
            // label must hold a "{0}" format.
            uiLabelLevel.text = string.Format(LabelString.GetString(uiLabelLevel), currUnit_1.level.ToString());

            m_battleMyselfPanel_1.numObj.GetComponent<UILabel>().text = m_battleFormat.unit1Number.Replace("%d", currUnit_1.num.ToString());
            // The "Skill_Unit1" child is hidden on this intro panel in every case, so it must
            // exist under the panel.
            NGUITools.SetActive(m_battleMyselfPanel_1.panelObj.transform.FindChild("Skill_Unit1").gameObject, false);

            // The "Equip_Unit1" child must exist. SetBattlePanelRelicUI switches its "Enable",
            // "Empty" and "Lock" children from the unit's relic id.
            SetBattlePanelRelicUI(m_battleMyselfPanel_1.panelObj.transform.FindChild("Equip_Unit1"), currUnit_1.itemSacristyId);
        }
        else
        {
            if (m_battleMyselfPanel_1.panelObj)
            {
                NGUITools.SetActive(m_battleMyselfPanel_1.panelObj, false);
            }
        }

        if (dataMyself.m_ArmyUnitMap.ContainsKey(1) && dataMyself.m_ArmyUnitMap[1].num > 0)
        {
            if (m_battleMyselfPanel_2.panelObj)
            {
                NGUITools.SetActive(m_battleMyselfPanel_2.panelObj, true);
            }
            Unit currUnit_2 = dataMyself.m_ArmyUnitMap[1];
            m_battleMyselfPanel_2.nameObj.GetComponent<UILabel>().text = m_battleFormat.unit2Name.Replace("%s", GlobalFunction.GetMySelfUnitName(currUnit_2.id));

            UILabel uiLabelLevel = m_battleMyselfPanel_2.levelObj.GetComponent<UILabel>();
            uiLabelLevel.text = string.Format(LabelString.GetString(uiLabelLevel), currUnit_2.level.ToString());

            m_battleMyselfPanel_2.numObj.GetComponent<UILabel>().text = m_battleFormat.unit2Number.Replace("%d", currUnit_2.num.ToString());
            NGUITools.SetActive(m_battleMyselfPanel_2.panelObj.transform.FindChild("Skill_Unit2").gameObject, false);

            SetBattlePanelRelicUI(m_battleMyselfPanel_2.panelObj.transform.FindChild("Equip_Unit2"), currUnit_2.itemSacristyId);
        }
        else
        {
            if (m_battleMyselfPanel_2.panelObj)
            {
                NGUITools.SetActive(m_battleMyselfPanel_2.panelObj, false);
            }
        }
		
		//暂时不显示士兵头像
        if (m_battleMyselfPanel_1.portraitObj)
        {
            NGUITools.SetActive(m_battleMyselfPanel_1.portraitObj, false);
        }
        if (m_battleMyselfPanel_2.portraitObj)
        {
            NGUITools.SetActive(m_battleMyselfPanel_2.portraitObj, false);
        }
    }

    public void RespondBattleEnemyPanel(object param1)
    {
        TroopData dataEnemy = TroopInfo.GetEnemyTroopData();
        if (dataEnemy == null)
        {
            return;
        }

        //Enemy Hero
        m_battleEnemyHero.nameObj.GetComponent<UILabel>().color = DataTables.GameConst.Color_Skill_Rank1;
        // The enemy hero name resets to the rank 1 colour first, so leaving a boss battle does not
        // keep the rank 3 colour.
        if (BattleProcess.Active && BattleProcess.Active.IsBossBattle())
        {
			m_battleEnemyHero.nameObj.GetComponent<UILabel>().color = DataTables.GameConst.Color_Skill_Rank3;
        }
        // The display name goes through GetNameWithoutColor before it fills "%s", so the label
        // colour set just above applies to the whole name.
        m_battleEnemyHero.nameObj.GetComponent<UILabel>().text = m_battleFormat.heroName.Replace("%s", GlobalFunction.GetNameWithoutColor(dataEnemy.heroData.m_displayName));
        UISprite headImage = m_battleEnemyHero.portraitObj.GetComponent<UISprite>();
        GlobalFunction.ChangeSpriteAtlas(headImage, dataEnemy.heroData.m_headIcon);

        //Enemy Unit1
        if (dataEnemy.m_ArmyUnitMap.ContainsKey(0) && dataEnemy.m_ArmyUnitMap[0].num > 0)
        {
            if (m_battleEnemyPanel_1.panelObj)
            {
                m_battleEnemyPanel_1.panelObj.SetActive(true);
            }
            Unit currUnit_1 = dataEnemy.m_ArmyUnitMap[0];

            string unitName = string.Empty;
            unitName = GlobalFunction.GetEnemyUnitName(currUnit_1.id, currUnit_1.model);
            unitName = GlobalFunction.GetNameWithoutColor(unitName);
            // Boss unit names get the rank 3 colour tag and a closing "[-]" after the existing
            // colour is stripped.
            if (currUnit_1.IsBoss())
            {
                unitName = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Skill_Rank3) + unitName + "[-]";
            }
            m_battleEnemyPanel_1.nameObj.GetComponent<UILabel>().text = m_battleFormat.unit1Name.Replace("%s", unitName);
            
            UILabel uiLabelLevel = m_battleEnemyPanel_1.levelObj.GetComponent<UILabel>();
            if (currUnit_1.IsBoss())
            {
                // Boss levels show a red "??" through the same localised format.
                uiLabelLevel.text = string.Format(LabelString.GetString(uiLabelLevel), "[FF0000]??[-]");
            }
            else
            {
                uiLabelLevel.text = string.Format(LabelString.GetString(uiLabelLevel), currUnit_1.level.ToString());
            }

            m_battleEnemyPanel_1.numObj.GetComponent<UILabel>().text = m_battleFormat.unit1Number.Replace("%d", currUnit_1.num.ToString());
            NGUITools.SetActive(m_battleEnemyPanel_1.panelObj.transform.FindChild("Skill_Unit1").gameObject, false);

            SetBattlePanelRelicUI(m_battleEnemyPanel_1.panelObj.transform.FindChild("Equip_Unit1"), currUnit_1.itemSacristyId);
        }
        else
        {
            if (m_battleEnemyPanel_1.panelObj)
            {
                m_battleEnemyPanel_1.panelObj.SetActive(false);
            }
        }

        //Enemy Unit2
        if (dataEnemy.m_ArmyUnitMap.ContainsKey(1) && dataEnemy.m_ArmyUnitMap[1].num > 0)
        {
            if (m_battleEnemyPanel_2.panelObj)
            {
                m_battleEnemyPanel_2.panelObj.SetActive(true);
            }
            Unit currUnit_2 = dataEnemy.m_ArmyUnitMap[1];

            string unitName = string.Empty;
            unitName = GlobalFunction.GetEnemyUnitName(currUnit_2.id, currUnit_2.model);
            unitName = GlobalFunction.GetNameWithoutColor(unitName);
            if (currUnit_2.IsBoss())
            {
                unitName = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Skill_Rank3) + unitName + "[-]";
            }
            m_battleEnemyPanel_2.nameObj.GetComponent<UILabel>().text = m_battleFormat.unit2Name.Replace("%s", unitName);

            UILabel uiLabelLevel = m_battleEnemyPanel_2.levelObj.GetComponent<UILabel>();
            if (currUnit_2.IsBoss())
            {
                uiLabelLevel.text = string.Format(LabelString.GetString(uiLabelLevel), "[FF0000]??[-]");
            }
            else
            {
                uiLabelLevel.text = string.Format(LabelString.GetString(uiLabelLevel), currUnit_2.level.ToString());
            }

            m_battleEnemyPanel_2.numObj.GetComponent<UILabel>().text = m_battleFormat.unit2Number.Replace("%d", currUnit_2.num.ToString());
            NGUITools.SetActive(m_battleEnemyPanel_2.panelObj.transform.FindChild("Skill_Unit2").gameObject, false);

            SetBattlePanelRelicUI(m_battleEnemyPanel_2.panelObj.transform.FindChild("Equip_Unit2"), currUnit_2.itemSacristyId);
        }
        else
        {
            if (m_battleEnemyPanel_2.panelObj)
            {
                m_battleEnemyPanel_2.panelObj.SetActive(false);
            }
        }
		
		//暂时不显示士兵头像
        if (m_battleEnemyPanel_1.portraitObj)
        {
            m_battleEnemyPanel_1.portraitObj.SetActive(false);
        }
        if (m_battleEnemyPanel_2.portraitObj)
        {
            m_battleEnemyPanel_2.portraitObj.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the relic slot as equipped, empty or locked, and sets the icon when the item exists.
    /// </summary>
    void SetBattlePanelRelicUI(Transform root, int sacristyID)
    {
        // The relic feature is open once the lord level reaches Global.RelicLimitLevel. For
        // example, with a limit of 10 it opens at lord level 10.
        bool isRelicOpen = (LobbyNetworkManager.playerInfo.GetLordLevel() >= Global.RelicLimitLevel);
        GameObject enableObj = root.FindChild("Enable").gameObject;
        GameObject emptyObj = root.FindChild("Empty").gameObject;
        GameObject lockObj = root.FindChild("Lock").gameObject;

        // Exactly one state shows: equipped when the relic feature is open and an item is set,
        // empty when open with no item, and locked when below the lord level.
        NGUITools.SetActive(enableObj.gameObject,   isRelicOpen && sacristyID > 0);
        NGUITools.SetActive(emptyObj,               isRelicOpen && sacristyID == 0);
        NGUITools.SetActive(lockObj,                !isRelicOpen);

        // The icon is set whenever the id has an item row, whichever of the three state objects is
        // visible.
        Tab_Item item = TableManager.GetItemByID(sacristyID);
        if (item != null)
        {
            UISprite[] images = enableObj.GetComponentsInChildren<UISprite>();
            foreach (UISprite image in images)
            {
                // Only the first sprite whose name contains "equip", in any case, gets the item
                // icon.
                if (image.name.ToLower().Contains("equip"))
                {
                    GlobalFunction.ChangeSpriteAtlas(image, item.HaveIcon);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// This does nothing until a Spawner exists. After that, it copies the Spawner's two death
    /// counters into the status labels as plain numbers.
    /// </summary>
    public void RespondBattleStatusPanel(object param1)
    {
        if (Spawner.Active == null)
        {
            return;
        }

        UILabel uiLabel = m_battleStatusPanel.KilledEnemyNum.GetComponent<UILabel>();
        if (uiLabel != null)
        {
            uiLabel.text = Spawner.Active.DeadMyselfCount.IntValue.ToString();
        }
        
        UILabel uiLabel2 = m_battleStatusPanel.KilledMyselfNum.GetComponent<UILabel>();
        if (uiLabel2 != null)
        {
            uiLabel2.text = Spawner.Active.DeadEnemyCount.IntValue.ToString();
        }
    }

    /// <summary>
    /// This swaps the decoration on the slider thumb for the prefab of the given colour, at the
    /// thumb's current place.
    /// </summary>
    void ChangeToThumb(string thumbColor, GameObject killedSlider)
    {
        UISlider uiSlider = killedSlider.GetComponent<UISlider>();
        // A thumb is swapped only when its name lacks the colour. The rename in CreateThumb marks
        // the swap, so the same colour is not created again.
        if (uiSlider.thumb != null && !uiSlider.thumb.name.Contains(thumbColor))
        {
            // The old decoration is the child named "tempThumb" that CreateThumb adds, and it is
            // destroyed before the new one is made.
            Transform tempThumb = uiSlider.thumb.FindChild("tempThumb");
            if (tempThumb != null)
            {
                Destroy(tempThumb.gameObject);
            }
            CreateThumb(uiSlider, thumbColor, killedSlider, uiSlider.thumb.localPosition);
        }
    }

    void CreateThumb(UISlider currSlider, string thumbColor, GameObject killedSlider, Vector3 localPosition)
    {
        // The prefab path is "NGUI/Dynamic/UI_BalanceBar_Thumb_" followed by the colour name. If
        // there is no such prefab, nothing changes, not even the thumb's name.
        GameObject thumbTemplate = (GameObject)Resources.Load("NGUI/Dynamic/UI_BalanceBar_Thumb_" + thumbColor);
        if (thumbTemplate != null)
        {
            GameObject thumbObj = (GameObject)Instantiate(thumbTemplate);
            // Renaming the thumb records which colour it holds. It is renamed before the instance
            // check and always, since a template was found.
            currSlider.thumb.name = "NGUI/Dynamic/UI_BalanceBar_Thumb_" + thumbColor;
            thumbObj.name = "tempThumb";
            if (thumbObj)
            {
                // The new decoration is parented to the thumb with unit scale at its local origin,
                // so it moves along with the thumb.
                thumbObj.transform.parent = currSlider.thumb;
                thumbObj.transform.localScale = Vector3.one;
                thumbObj.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// This sets SP fill and places the two SP cost markers for army slots 0 and 1.
    /// </summary>
    public void RespondBattleSpPanel(object param1)
    {
        TroopData m_data = TroopInfo.GetMyselfTroopData();
        if (m_data == null)
        {
            // This logs and returns, so the slider keeps its last value.
            Debug.LogError("TroopInfo.GetMyselfTroopData() == null");
            return;
        }
        // Unity's GetComponentInChildren also checks this object itself, so the slider may sit on
        // this object or on any child.
        UISlider uiSlider = GetComponentInChildren<UISlider>();

        if (uiSlider != null)
        {
            // Dividing by a zero maximum SP is skipped, so the slider keeps its last value.
            if(TroopInfo.GetMyselfTroopData().heroData.m_spMax != 0)
            {
                // The fill is CurSp over m_spMax. For example, 30 out of 120 gives 0.25.
                uiSlider.sliderValue = (float)TroopInfo.GetMyselfTroopData().heroData.CurSp / m_data.heroData.m_spMax;
            }
            Transform Degree_1 = uiSlider.transform.FindChild("Degree_1");
            // Marker Degree_1 tracks army slot 0 and Degree_2 tracks slot 1, both for command
            // skill index 0. Both children must exist under the slider.
            SetSkillSPIcon(0, 0, Degree_1, uiSlider);

            Transform Degree_2 = uiSlider.transform.FindChild("Degree_2");
			SetSkillSPIcon(1, 0, Degree_2, uiSlider);


        }

    }

    //set icon
    void SetSkillSPIcon(int index, int indexCommandSkill, Transform degree, UISlider slider)
    {
        // SkillSP returns a cost and sets fRatio through out. That ratio is the marker's place
        // along the bar.
        bool found_tag=false;
        float fRatio;
        // The marker only shows for a positive SP cost whose ratio lies in (0, 1]. Any other ratio
        // hides it.
        if (TroopInfo.SkillSP(index, indexCommandSkill, Global.TAG_MYSELF,out fRatio) > 0 && fRatio>0 && fRatio<=1)
        {
            
            Vector3 localPos = degree.localPosition;
			// The marker is placed at fRatio times the foreground width in local x. For example, a
			// ratio of 0.5 on a 200-wide foreground puts it at x = 100.
			localPos.x = fRatio * slider.foreground.FindChild("Foreground").localScale.x;
            degree.localPosition = localPos;
            found_tag=true;
        }
        NGUITools.SetActive(degree.gameObject, found_tag);
    }

    /// <summary>
    /// This builds the player's slot 0 battle panel on unit change. Otherwise it passes minus
    /// events on.
    /// </summary>
    public void RespondBattleUnit1Panel(DataManager.DataEventType eventType, object param1)
    {
        if (eventType == DataManager.DataEventType.BattleUnitChange)
        {
            TroopData dataMyself = TroopInfo.GetMyselfTroopData();
            if (dataMyself == null)
            {
                return;
            }
            //状态变化Panel
            if (dataMyself.m_ArmyUnitMap.ContainsKey(0) && dataMyself.m_ArmyUnitMap[0].num > 0)
            {
                // This is slot 0 of the player's troop. The panel is hidden when the slot is
                // missing or has no soldiers left.
                Unit currUnit = dataMyself.m_ArmyUnitMap[0];

                m_battleUnit1Panel.panelObj.SetActive(true);
                UILabel uiLabel = m_battleUnit1Panel.levelObj.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    // The level uses the label's localised LabelString as a format, with the level
                    // filling its first argument.
                    uiLabel.text = string.Format(LabelString.GetString(uiLabel), currUnit.level.ToString());
                }

                uiLabel = m_battleUnit1Panel.numObj.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = currUnit.num.ToString();

                    // An emptied slot re-arms its skill flash and disables input on this panel
                    // under a "Disable" cover. The panel is shown only for num > 0, so this branch
                    // runs only if the count changes in between.
                    if (currUnit.num < 1)
                    {
                        m_isNeedPlaySkillEffect[0] = true;
                        // This object must carry a BoxCollider and a "Disable" child for this
                        // branch.
                        GetComponent<BoxCollider>().enabled =false;
                        transform.FindChild("Disable").gameObject.SetActive(true);
                    }
                }
                
                // A command skill needs a nonempty list whose first id is positive. Otherwise the
                // skill button hides and the no-skill label shows.
                bool hasCommandSkill = currUnit.commandSkillIdList.Count > 0 && currUnit.commandSkillIdList[0] > 0;
                if (hasCommandSkill)
                {
                    // Both the background under "CD Bar" and commandSkillObj's own "Background"
                    // receive the icon of the first command skill.
                    GameObject button = m_battleUnit1Panel.commandSkillObj.transform.FindChild("CD Bar").gameObject;
                    if (button)
                    {
                        GameObject background = button.transform.FindChild("Background").gameObject;
                        if (background)
                        {
                            GlobalFunction.SetSkillIcon(background.GetComponent<UISprite>(), currUnit.commandSkillIdList[0]);
                        }

                        GameObject background1 = m_battleUnit1Panel.commandSkillObj.transform.FindChild("Background").gameObject;
                        if (background1)
                        {
                            GlobalFunction.SetSkillIcon(background1.GetComponent<UISprite>(), currUnit.commandSkillIdList[0]);
                        }

                        UISlider ccdBarUnit1Slider_1 = button.GetComponent<UISlider>();
                        if (ccdBarUnit1Slider_1 != null)
                        {
                            // The cooldown bar starts empty whenever the unit panel is rebuilt.
                            ccdBarUnit1Slider_1.sliderValue = 0;
                        }
                    }
                }
                m_battleUnit1Panel.commandSkillObj.SetActive(hasCommandSkill);

                Transform noSkillTransform = m_battleUnit1Panel.panelObj.transform.FindChild("Label_NoActiveSkill");
                if (noSkillTransform != null)
                {
                    NGUITools.SetActive(noSkillTransform.gameObject, !hasCommandSkill);
                }

                Transform starTransform = m_battleUnit1Panel.panelObj.transform.FindChild("Star_Unit1/Star 1");
                if (starTransform != null)
                {
                    NGUITools.SetActive(starTransform.gameObject, hasCommandSkill);

                    if (hasCommandSkill)
                    {
                        // The star rank comes from the item with the unit's itemCommondId, not
                        // from commandSkillIdList.
                        Tab_Item itemT = TableManager.GetItemByID(currUnit.itemCommondId);
                        if (itemT != null)
                        {
                            int rank = itemT.Rank;
                            for (int i = 0; i < Global.SkillRankLimit; ++i)
                            {
                                Transform tempTransform = starTransform.transform.FindChild("Star" + (i + 1));
                                if (tempTransform != null)
                                {
                                    // A star shows for each index below the item rank, up to
                                    // Global.SkillRankLimit. For example, rank 2 lights Star1 and
                                    // Star2.
                                    NGUITools.SetActive(tempTransform.gameObject, i < rank);
                                }
                            }

                            //添加技能等级显示
                            UIGrid uiGrid = starTransform.GetComponentInChildren<UIGrid>();
                            if (uiGrid != null)
                            {
                                uiGrid.Reposition();
                            }
                            Transform skillLvTransform = m_battleUnit1Panel.panelObj.transform.FindChild("Skill_Unit1/Skill 1/Label_SkillLv");
                            if (skillLvTransform != null)
                            {
                                UILabel uiLabelSkillLv = skillLvTransform.GetComponent<UILabel>();
                                if (uiLabelSkillLv != null)
                                {
                                    // Global.GetString(460) is used as the format for the skill
                                    // level, the same pattern the training list uses for unit
                                    // levels.
                                    uiLabelSkillLv.text = string.Format(Global.GetString(460), GlobalFunction.GetSkillLv(currUnit.itemCommondId));
                                }
                            }

                        }
                    }
                }
            }
            else
            {
                m_battleUnit1Panel.panelObj.SetActive(false);
            }
        }
        else if (eventType == DataManager.DataEventType.BattleUnit1Minus)
        {
            // Minus events routed to this panel are passed to the slot 0 death counter.
            RespondBattleUnit1Minus(param1);
        }
    }

    /// <summary>
    /// This mirrors RespondBattleUnit1Panel for slot 1. It uses the "Star_Unit2/Star 2" and
    /// "Skill_Unit2" paths and flash index 1.
    /// </summary>
    public void RespondBattleUnit2Panel(DataManager.DataEventType eventType, object param1)
    {
        if (eventType == DataManager.DataEventType.BattleUnitChange)
        {
            TroopData dataMyself = TroopInfo.GetMyselfTroopData();
            if (dataMyself == null)
            {
                return;
            }
            //状态变化Panel
            if (dataMyself.m_ArmyUnitMap.ContainsKey(1) && dataMyself.m_ArmyUnitMap[1].num > 0)
            {
                Unit currUnit = dataMyself.m_ArmyUnitMap[1];
                m_battleUnit2Panel.panelObj.SetActive(true);
                UILabel uiLabel = m_battleUnit2Panel.levelObj.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = string.Format(LabelString.GetString(uiLabel), currUnit.level.ToString());
                }

                uiLabel = m_battleUnit2Panel.numObj.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = currUnit.num.ToString();

                    // An emptied slot 1 re-arms flash index 1 and disables input under the
                    // "Disable" cover.
                    if (currUnit.num < 1)
                    {
                        m_isNeedPlaySkillEffect[1] = true;
                        GetComponent<BoxCollider>().enabled = false;
                        transform.FindChild("Disable").gameObject.SetActive(true);
                    }
                }
                
                bool hasCommandSkill = currUnit.commandSkillIdList.Count > 0 && currUnit.commandSkillIdList[0] > 0;
                if (hasCommandSkill)
                {
                    GameObject button = m_battleUnit2Panel.commandSkillObj.transform.FindChild("CD Bar").gameObject;
                    if (button)
                    {
                        GameObject background = button.transform.FindChild("Background").gameObject;
                        if (background)
                        {
                            GlobalFunction.SetSkillIcon(background.GetComponent<UISprite>(), currUnit.commandSkillIdList[0]);
                        }

                        GameObject background2 = m_battleUnit2Panel.commandSkillObj.transform.FindChild("Background").gameObject;
                        if (background2)
                        {
                            GlobalFunction.SetSkillIcon(background2.GetComponent<UISprite>(), currUnit.commandSkillIdList[0]);
                        }

                        UISlider ccdBarUnit2Slider_1 = button.GetComponent<UISlider>();
                        if (ccdBarUnit2Slider_1 != null)
                        {
                            ccdBarUnit2Slider_1.sliderValue = 0;
                        }
                    }
                }
                m_battleUnit2Panel.commandSkillObj.SetActive(hasCommandSkill);

                Transform noSkillTransform = m_battleUnit2Panel.panelObj.transform.FindChild("Label_NoActiveSkill");
                if (noSkillTransform != null)
                {
                    NGUITools.SetActive(noSkillTransform.gameObject, !hasCommandSkill);
                }

                Transform starTransform = m_battleUnit2Panel.panelObj.transform.FindChild("Star_Unit2/Star 2");
                if (starTransform != null)
                {
                    NGUITools.SetActive(starTransform.gameObject, hasCommandSkill);

                    if (hasCommandSkill)
                    {
                        Tab_Item itemT = TableManager.GetItemByID(currUnit.itemCommondId);
                        if (itemT != null)
                        {
                            int rank = itemT.Rank;
                            for (int i = 0; i < Global.SkillRankLimit; ++i)
                            {
                                Transform tempTransform = starTransform.transform.FindChild("Star" + (i + 1));
                                if (tempTransform != null)
                                {
                                    NGUITools.SetActive(tempTransform.gameObject, i < rank);
                                }
                            }

                            //添加技能等级显示
                            UIGrid uiGrid = starTransform.GetComponentInChildren<UIGrid>();
                            if (uiGrid != null)
                            {
                                uiGrid.Reposition();
                            }
                            Transform skillLvTransform = m_battleUnit2Panel.panelObj.transform.FindChild("Skill_Unit2/Skill 1/Label_SkillLv");
                            if (skillLvTransform != null)
                            {
                                UILabel uiLabelSkillLv = skillLvTransform.GetComponent<UILabel>();
                                if (uiLabelSkillLv != null)
                                {
                                    uiLabelSkillLv.text = string.Format(Global.GetString(460), GlobalFunction.GetSkillLv(currUnit.itemCommondId));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                m_battleUnit2Panel.panelObj.SetActive(false);
            }
        }
        else if (eventType == DataManager.DataEventType.BattleUnit2Minus)
        {
            // Minus events routed to this panel are passed to the slot 1 death counter.
            RespondBattleUnit2Minus(param1);
        }
    }

    public void RespondBattleTime(float param1)
    {
    }

    /// <summary>
    /// This writes the remaining battle time and plays animName forward on the first Animation
    /// found under this object. It needs both a UILabel and a positive remaining time.
    /// </summary>
    public void ShowRemainTime(string animName)
    {
        float remainTime = BattleScene.Active.BattleRemainTime;
        // The remaining time is shown and the animation played only while time is strictly
        // positive.
        if (remainTime > 0f)
        {
            UILabel uiLabel = GetComponentInChildren<UILabel>();
            if (uiLabel != null)
            {
                // This is the same minute and second split as LateUpdateBattleTime. For example,
                // 59.9 s gives "0:59".
                int minute = (int)(remainTime) / 60;
                int second = (int)(remainTime) - minute * 60;
                string secondS = second.ToString();
                // Single-digit seconds get a leading zero, so 65 s shows as "1:05" instead of
                // "1:5".
                if (second < 10)
                {
                    secondS = "0" + secondS;
                }
                uiLabel.text = minute.ToString() + ":" + secondS;
                Animation anim = GetComponentInChildren<Animation>();
                if (anim != null)
                {
                    ActiveAnimation.Play(anim, animName, AnimationOrTween.Direction.Forward);
                }
            }
        }
    }

    /// <summary>
    /// This turns the TweenScale and TweenColor under this object on or off together. Either one
    /// may be absent.
    /// </summary>
    public void ChangeWarningTimeEffect(bool show)
    {
        TweenScale tweenScale = GetComponentInChildren<TweenScale>();
        if (tweenScale != null)
        {
            // Enabled is written only when it changes, because this is called every frame from
            // LateUpdate.
            if (tweenScale.enabled != show)
            {
                tweenScale.enabled = show;
            }
        }
        TweenColor tweenColor = GetComponentInChildren<TweenColor>();
        if (tweenColor != null)
        {
            if (tweenColor.enabled != show)
            {
                tweenColor.enabled = show;
            }
        }
    }

    public void LateUpdateBattleTime()
    {
        // Without a BattleScene, neither the text nor the warning tweens change.
        if (BattleScene.Active == null)
        {
            return;
        }
		
        float remainTime = BattleScene.Active.BattleRemainTime;
        // A remaining time of zero still shows "0:00". Only negative values leave the label
        // unchanged.
        if (remainTime >= 0)
        {
            UILabel uiLabel = GetComponentInChildren<UILabel>();
            if (uiLabel != null)
            {
                // The time is split into whole minutes and seconds after truncating. For example,
                // 125.7 s gives 2 minutes and 125 - 120 = 5 seconds, shown as "2:05".
                int minute = (int)(remainTime) / 60;
                int second = (int)(remainTime) - minute * 60;
                string secondS = second.ToString();
                if (second < 10)
                {
                    secondS = "0" + secondS;
                }
                uiLabel.text = minute.ToString() + ":" + secondS;
            }
        }


        // The warning tweens run while 10 seconds or fewer remain, including after time has run
        // out.
        ChangeWarningTimeEffect(remainTime <= 10);
    }
    
    public void RespondBattleSkillUpdate(object param1)
    {
    }

    /// <summary>
    /// This updates one command skill button: readiness, cover, the one-time flash and the shared
    /// cooldown bar.
    /// </summary>
    public void LateUpdateBattleSkill()
    {
        int indexArmy = 0;
        int indexCommandSkill = 0;
        // Buttons 1 and 2 belong to army slot 0, and buttons 3 and 4 to slot 1. Each slot has
        // command skills 0 and 1, and the pair indexes both the SP checks and
        // m_isNeedPlaySkillEffect.
        switch (m_labelType)
        { 
            case LabelType.BattleCommandSkill1:
                indexArmy = 0;
                indexCommandSkill = 0;
                break;
            case LabelType.BattleCommandSkill2:
                indexArmy = 0;
                indexCommandSkill = 1;
                break;
            case LabelType.BattleCommandSkill3:
                indexArmy = 1;
                indexCommandSkill = 0;
                break;
            case LabelType.BattleCommandSkill4:
                indexArmy = 1;
                indexCommandSkill = 1;
                break;
        }

        // SP sufficiency is checked for this slot and skill on the player's side, tagged
        // Global.TAG_MYSELF.
        bool isEnoughSp = TroopInfo.IsSpEnough(indexArmy,indexCommandSkill, Global.TAG_MYSELF);
        bool isTap = TroopInfo.IsMySpHalf(indexArmy, indexCommandSkill);
        bool isExistUnit = false;
        TroopData troopData = TroopInfo.GetMyselfTroopData();
        if (troopData != null)
        {
            if (troopData.m_ArmyUnitMap.ContainsKey(indexArmy))
            {
                if (troopData.m_ArmyUnitMap[indexArmy].num > 0)
                {
                    isExistUnit = true;
                }
            }
        }
        // The skill counts as ready only when the unit exists, the SP requirement is met and the
        // shared command skill cooldown has run out. All four command skill buttons share one
        // cooldown.
        if (isExistUnit && isEnoughSp && TroopInfo.commandSkillCD <= 0)
        {
            // Every command skill button must have a "Disable" child.
            transform.FindChild("Disable").gameObject.SetActive(false);
            // The ready flash plays once per slot. It is re-armed only in the else branch below,
            // and only while the unit still exists, so a dead unit does not flash again.
            if (m_isNeedPlaySkillEffect[indexArmy])
            {
                GameObject temp = (GameObject)Resources.Load("NGUI/Dynamic/UI_skill_ready_flash");
                // The flash is parented under "Effect_Anchor" at its local origin.
                GameObject skillEffectAnchor = transform.FindChild("Effect_Anchor").gameObject;
                if (skillEffectAnchor)
                {
                    if (temp != null)
                    {
                        GameObject instance = (GameObject)Instantiate(temp);
                        if (instance)
                        {
                            instance.SetActive(true);
                            instance.transform.parent = skillEffectAnchor.transform;
                            instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                            // The flag is cleared only after an instance is actually created. If
                            // the prefab is missing, the next frame tries again.
                            m_isNeedPlaySkillEffect[indexArmy] = false;
                        }
                    }
                }
                else
                {
                    Debug.LogError("Effect_Anchor is missing");
                }
            }
        }
        else
        {
            // If the unit exists but the skill is not ready, this re-arms the flash for the next
            // time it becomes ready. If the unit is gone, it disarms the flash.
            m_isNeedPlaySkillEffect[indexArmy] = isExistUnit;
            // Waiting only on the cooldown does not bring back the Disable cover. It is shown only
            // for missing SP or a missing unit.
            if (!isEnoughSp || !isExistUnit)
            {
                transform.FindChild("Disable").gameObject.SetActive(true);
            }
        }

        // The cooldown bar is updated every frame, whether or not the skill is ready.
        float remainCD = TroopInfo.commandSkillCD;

        GameObject ccdBarSlider = transform.FindChild("CD Bar").gameObject;
        if (ccdBarSlider)
        {
            UISlider uiSlider = ccdBarSlider.GetComponent<UISlider>();
            if (uiSlider != null)
            {
                // The bar shows the remaining fraction of the shared cooldown. For example, 3 s
                // left of 10 s gives 0.3.
                uiSlider.sliderValue = remainCD / DataTables.GameConst.publicCommandSkillCD;
                // Values at or below 0.01 snap to zero, so a tiny leftover fraction never leaves a
                // sliver of bar.
                if (uiSlider.sliderValue <= 0.01)
                {
                    uiSlider.sliderValue = 0;
                }
            }
        }
    }

    public void LateUpdateBattleBurst()
    {
        int indexBurst = 0;
        switch (m_labelType)
        { 
            case LabelType.BattleBurst1:
                indexBurst = 0;
            break;
            case LabelType.BattleBurst2:
                indexBurst = 1;
            break;
        }

        float remainCD = TroopInfo.commandSkillCD;

        GameObject ccdBarSlider = transform.FindChild("CD Bar").gameObject;
        if (ccdBarSlider)
        {
            UISlider uiSlider = ccdBarSlider.GetComponent<UISlider>();
            if (uiSlider != null)
            {
                    // Burst bars use the same shared command skill cooldown. indexBurst is worked
                    // out but does not affect the value.
                    uiSlider.sliderValue = remainCD / DataTables.GameConst.publicCommandSkillCD;
                if (uiSlider.sliderValue <= 0.01)
                {
                    uiSlider.sliderValue = 0;
                }
            }
        }
    }
    
    public void RespondBattleEnemy1Minus(DataManager.DataEventType eventType, object param1)
    {
    }

    public void RespondBattleEnemy2Minus(DataManager.DataEventType eventType, object param1)
    {
    }

    public void RespondBattleOpponentMinus(object param1)
    {
        // The parameter is added, not assigned, so several hits within one frame add up.
        // LateUpdateOpponentMinus shows the total once and resets it to 0.
        m_dieCountOpponent += (int)param1;

        // A running total of zero or less shows no hit animation. The number is still refreshed
        // here right away, because LateUpdate skips this case.
        if (m_dieCountOpponent <= 0)
        {
            //手动实现数据更新
            GameObject currNum = transform.FindChild("Number").gameObject;
            if (currNum)
            {
                UILabel uiLabel = currNum.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    // The number shown is Spawner.Active.RemainEnemy. The count passed in decides
                    // only whether an animation follows.
                    uiLabel.text = m_unitMinusFormat.currNumFormat.Replace("%d", Spawner.Active.RemainEnemy.IntValue.ToString());
                }
            }
        }
    }

    /// <summary>
    /// This shows enemy losses batched since the previous frame, then clears the batch.
    /// </summary>
    public void LateUpdateOpponentMinus()
    {
        // This runs only after at least one positive kill count has built up since the last
        // frame's display.
        if (m_dieCountOpponent <= 0)
        {
            return;
        }

        // The "Number" child shows the remaining enemies, plays its shake animation and receives
        // an "opponent_UI_slash" effect at its local origin.
        GameObject currNum = transform.FindChild("Number").gameObject;
        if (currNum)
        {
            UILabel uiLabel = currNum.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                uiLabel.text = m_unitMinusFormat.currNumFormat.Replace("%d", Spawner.Active.RemainEnemy.IntValue.ToString());
            }

            Animation tempAnim = currNum.GetComponent<Animation>();
            if (tempAnim != null)
            {
                tempAnim.Play("Opponent Number_Shaker");
            }

            GameObject temp = (GameObject)Resources.Load("Effect/Particles/opponent_UI_slash");
            if (temp != null)
            {
                GameObject instance = (GameObject)Instantiate(temp);
                if (instance)
                {
                    instance.SetActive(true);
                    instance.transform.parent = currNum.transform;
                    instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                }
            }
        }

        // The "Minus Number" child must exist here too, because .gameObject is read before the
        // null check.
        GameObject minusNumObj = transform.FindChild("Minus Number").gameObject;

        // A new floating minus label is created for every batch. It copies the scale and position
        // of the "Minus Number" child that serves as a template. If that child is absent, the
        // instance is left without a parent.
        GameObject minusTemplate = (GameObject)Resources.Load("NGUI/Dynamic/Minus Number");
        if (minusTemplate != null)
        {
            GameObject instance = (GameObject)Instantiate(minusTemplate);
            if (instance)
            {
                instance.SetActive(true);
                if (minusNumObj != null)
                {
                    instance.transform.parent = transform;
                    instance.transform.localScale = minusNumObj.transform.localScale;
                    instance.transform.localPosition = minusNumObj.transform.localPosition;
                }

                UILabel uiLabel = instance.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    // The minus format was read from the "Minus Number" child in
                    // ReadOpponentMinusFormat, which must have run during Start beforehand.
                    uiLabel.text = m_unitMinusFormat.minusNumFormat.Replace("%d", m_dieCountOpponent.ToString());
                }
            }
        }
        // The reset here makes each shown "-N" cover only the kills since the previous frame that
        // displayed one.
        m_dieCountOpponent = 0;
    }

    public void RespondBattleUnit1Minus(object param1)
    {
        // Player troop data must exist when a minus event arrives, and param1 must be a boxed int.
        if (TroopInfo.GetMyselfTroopData().m_ArmyUnitMap.ContainsKey(0))
        {
            // Deaths only count while slot 0 exists in the player's troop. Counts for a missing
            // slot are dropped, not held over.
            m_dieCountUnit1 += (int)param1;
        }
    }

    /// <summary>
    /// This shows the deaths for slot 0 batched since the previous frame: number, shake, slash and
    /// a "-N" label.
    /// </summary>
    public void LateUpdateBattleUnit1Minus()
    {
        if (m_dieCountUnit1 <= 0)
        {
            return;
        }

        // If slot 0 disappears while deaths are pending, this returns without clearing
        // m_dieCountUnit1. The count is kept and shown once the slot exists again.
        if (!TroopInfo.GetMyselfTroopData().m_ArmyUnitMap.ContainsKey(0))
        { 
            return;
        }
        
        // numObj shows the slot's remaining num after the losses, not the number lost.
        UILabel uiLabelLevel = null;
        if (m_battleUnit1Panel.numObj)
        {
            uiLabelLevel = m_battleUnit1Panel.numObj.GetComponent<UILabel>();
            if (uiLabelLevel != null)
            {
                uiLabelLevel.text = TroopInfo.GetMyselfTroopData().m_ArmyUnitMap[0].num.ToString();
            }

            Animation animation = m_battleUnit1Panel.numObj.GetComponent<Animation>();
            if (animation != null)
            {
                ActiveAnimation.Play(animation, "Unit 1 Number_Shaker", AnimationOrTween.Direction.Forward);
            }
        }
        if (m_battleUnit1Panel.numEffectAnchor)
        {
            GameObject temp = (GameObject)Resources.Load("Effect/Particles/unit_UI_slash");
            if (temp != null)
            {
                GameObject instance = (GameObject)Instantiate(temp);
                if (instance)
                {
                    instance.SetActive(true);
                    instance.transform.parent = m_battleUnit1Panel.numEffectAnchor.transform;
                    // The slash and the minus label are placed at the anchor's world position.
                    instance.transform.position = m_battleUnit1Panel.numEffectAnchor.transform.position;
                }
            }
            
            temp = (GameObject)Resources.Load("NGUI/Dynamic/Minus Number");
            if(temp != null)
            {
                GameObject instance = (GameObject)Instantiate(temp);
                if(instance)
                {
                    instance.SetActive(true);
                    instance.transform.parent = m_battleUnit1Panel.numEffectAnchor.transform;
                    instance.transform.position = m_battleUnit1Panel.numEffectAnchor.transform.position;
                    // Setting a parent keeps the world scale, so the prefab's own scale is copied
                    // back to the new local scale afterwards.
                    instance.transform.localScale = temp.transform.localScale;

                    UILabel uiLabel = instance.GetComponent<UILabel>();
                    if (uiLabel != null)
                    {
                        // The unit panels use a fixed "-%d" pattern instead of a template read
                        // from the prefab. For example, 3 deaths show as "-3".
                        string f = "-%d";
                        uiLabel.text = f.Replace("%d", m_dieCountUnit1.ToString());
                    }
                }
            }
        }
        // The reset after drawing means every death batch creates exactly one slash effect and one
        // minus label.
        m_dieCountUnit1 = 0;
    }

    /// <summary>
    /// This is the slot 1 counterpart of RespondBattleUnit1Minus. Player troop data must exist, and
    /// param1 must be a boxed int.
    /// </summary>
    public void RespondBattleUnit2Minus(object param1)
    {
        if (TroopInfo.GetMyselfTroopData().m_ArmyUnitMap.ContainsKey(1))
        {
            // Deaths only count while slot 1 exists in the player's troop.
            m_dieCountUnit2 += (int)param1;
        }
    }

    /// <summary>
    /// This mirrors LateUpdateBattleUnit1Minus for slot 1, using m_battleUnit2Panel and the "Unit 2
    /// Number_Shaker" animation.
    /// </summary>
    public void LateUpdateBattleUnit2Minus()
    {
        if (m_dieCountUnit2 <= 0)
        {
            return;
        }

        // If slot 1 is gone, this returns and keeps the pending count, as the slot 0 version does.
        if (!TroopInfo.GetMyselfTroopData().m_ArmyUnitMap.ContainsKey(1))
        {
            return;
        }
        
        UILabel uiLabelLevel = null;
        if (m_battleUnit2Panel.numObj)
        {
            uiLabelLevel = m_battleUnit2Panel.numObj.GetComponent<UILabel>();
            if (uiLabelLevel != null)
            {
                uiLabelLevel.text = TroopInfo.GetMyselfTroopData().m_ArmyUnitMap[1].num.ToString();
            }

            Animation animation = m_battleUnit2Panel.numObj.GetComponent<Animation>();
            if (animation != null)
            {
                ActiveAnimation.Play(animation, "Unit 2 Number_Shaker", AnimationOrTween.Direction.Forward);
            }
        }
        if (m_battleUnit2Panel.numEffectAnchor)
        {
            GameObject temp = (GameObject)Resources.Load("Effect/Particles/unit_UI_slash");
            if (temp != null)
            {
                GameObject instance = (GameObject)Instantiate(temp);
                if (instance)
                {
                    instance.SetActive(true);
                    instance.transform.parent = m_battleUnit2Panel.numEffectAnchor.transform;
                    instance.transform.position = m_battleUnit2Panel.numEffectAnchor.transform.position;
                }
            }

            temp = (GameObject)Resources.Load("NGUI/Dynamic/Minus Number");
            if (temp != null)
            {
                GameObject instance = (GameObject)Instantiate(temp);
                if (instance)
                {
                    instance.SetActive(true);
                    instance.transform.parent = m_battleUnit2Panel.numEffectAnchor.transform;
                    instance.transform.position = m_battleUnit2Panel.numEffectAnchor.transform.position;
                    instance.transform.localScale = temp.transform.localScale;

                    UILabel uiLabel = instance.GetComponent<UILabel>();
                    if (uiLabel != null)
                    {
                        string f = "-%d";
                        uiLabel.text = f.Replace("%d", m_dieCountUnit2.ToString());
                    }
                }
            }
        }
        
        // The reset makes the next frame create effects only for new deaths.
        m_dieCountUnit2 = 0;
    }


    public void RespondBattleMyselfMinus(object param1)
    {
        // Counts add up until LateUpdateMyselfMinus shows them. A total of zero or less refreshes
        // the troop number right away with no effect.
        m_dieCountMyself += (int)param1;

        if (m_dieCountMyself <= 0)
        {
            // The "Number_Myself" child must exist under this object.
            GameObject currNum = transform.FindChild("Number_Myself").gameObject;
            if (currNum)
            {
                UILabel uiLabel = currNum.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    int totalNum = 0;
                    // The displayed total is the sum of num over every slot in the player's army
                    // map, not a single unit.
                    foreach (KeyValuePair<int, Unit> dataPair in TroopInfo.GetMyselfTroopData().m_ArmyUnitMap)
                    {
                        totalNum += dataPair.Value.num;
                    }
                    uiLabel.text = m_unitMyselfMinusFormat.currNumFormat.Replace("%d", totalNum.ToString());
                }
            }
        }
    }

    /// <summary>
    /// This shows the player's total losses batched since the previous frame, then clears the
    /// batch.
    /// </summary>
    public void LateUpdateMyselfMinus()
    {
        // This runs only when a positive number of own deaths has built up since the last display.
        if (m_dieCountMyself <= 0)
        {
            return;
        }

        GameObject currNum = transform.FindChild("Number_Myself").gameObject;
        if (currNum)
        {
            UILabel uiLabel = currNum.GetComponent<UILabel>();
            if (uiLabel != null)
            {
                // For example, slots holding 40 and 25 soldiers show 65.
                int totalNum = 0;
                foreach (KeyValuePair<int, Unit> dataPair in TroopInfo.GetMyselfTroopData().m_ArmyUnitMap)
                {
                    totalNum += dataPair.Value.num;
                }
                uiLabel.text = m_unitMyselfMinusFormat.currNumFormat.Replace("%d", totalNum.ToString());
            }

            Animation tempAnim = currNum.GetComponent<Animation>();
            if (tempAnim != null)
            {
                tempAnim.Play("Myself Number_Shaker");
            }

            // The player's counter reuses the opponent's slash effect prefab.
            GameObject temp = (GameObject)Resources.Load("Effect/Particles/opponent_UI_slash");
            if (temp != null)
            {
                GameObject instance = (GameObject)Instantiate(temp);
                if (instance)
                {
                    instance.SetActive(true);
                    instance.transform.parent = currNum.transform;
                    instance.transform.localPosition = new Vector3(0f, 0f, 0f);
                }
            }
        }

        // The template child and the prefab for own losses are separate "Myself" objects from the
        // opponent's "Minus Number".
        GameObject minusNumObj = transform.FindChild("Minus Number Myself").gameObject;

        GameObject temp2 = (GameObject)Resources.Load("NGUI/Dynamic/Minus Number Myself");
        if (temp2 != null)
        {
            GameObject instance = (GameObject)Instantiate(temp2);
            if (instance)
            {
                instance.SetActive(true);
                if (minusNumObj != null)
                {
                    instance.transform.parent = transform;
                    instance.transform.localScale = minusNumObj.transform.localScale;
                    instance.transform.localPosition = minusNumObj.transform.localPosition;
                }

                UILabel uiLabel = instance.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = m_unitMyselfMinusFormat.minusNumFormat.Replace("%d", m_dieCountMyself.ToString());
                }
            }
        }
        // The reset ensures each batch of own deaths produces one minus label.
        m_dieCountMyself = 0;
    }

    /// <summary>
    /// index selects the costume stat, and the training panel passes 0 for HP and 1 for attack.
    /// </summary>
    public float GetAttributeFixByCostume(float baseValue, Actor.ActorAttribute actorAttribute, int index)
    {
        // The costume bonus depends on the effect model of the selected army troop, not on the
        // attribute passed in.
        int effectModelId = UITrainControl.Active.GetArmyTroop().GetMySelfEffectModelId();
        return UITrainControl.GetAttributeFixByCostume(baseValue, effectModelId, index);
    }

    /// <summary>
    /// This refreshes one training panel element according to m_labelType. The event type is not
    /// used.
    /// </summary>
    public void RespondTrainPanel(DataManager.DataEventType eventType, object param1)
    {
        // The train controller is marked as updated by UI before any field is refreshed.
        UITrainControl.Active.IsRespondByUI = true;
        switch (m_labelType)
        {
            case LabelType.TrainPanel_CurrHp:
                // Current HP: both the slider and the label include the costume bonus from
                // GetAttributeFixByCostume.
                VelbeRio.Table.Tab_UnitAttribute currHpAttribute = UITrainControl.Active.GetAttributeData();
                if (currHpAttribute != null)
                {
                    float fixValue = GetAttributeFixByCostume(currHpAttribute.Hp, Actor.ActorAttribute.MAX_HP, 0);
                    UISlider uiSlider = GetComponent<UISlider>();
                    if (uiSlider && currHpAttribute.HpMax != 0)
                    {
                        // The costume bonus is added to both the value and the maximum. For
                        // example, 50 HP out of 100 with a bonus of 20 gives 70 / 120 ≈ 0.58, not
                        // 70 / 100.
                        uiSlider.sliderValue = (currHpAttribute.Hp+fixValue) / (float)(currHpAttribute.HpMax+fixValue);
                    }

                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        string iconHex = string.Empty;
                        // The green colour tag is added only for a positive bonus. A bonus of zero
                        // or one within float epsilon shows plain text.
                        if (fixValue > float.Epsilon)
                        {
                            iconHex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive);
                        }
                        // For example, 50 HP with a bonus of 20 shows 70 after the green tag. A
                        // float sum with no fraction prints without decimals.
                        uiLabel.text = iconHex + (fixValue + currHpAttribute.Hp).ToString();
                    }
                }
                break;

            case LabelType.TrainPanel_NextHp:
                // Next HP: the slider includes the costume bonus, computed from the next level's
                // HP.
                VelbeRio.Table.Tab_UnitAttribute nextHpAttribute = UITrainControl.Active.GetNextAttributeData();
                if (nextHpAttribute != null)
                {
                    float fixValue = GetAttributeFixByCostume(nextHpAttribute.Hp, Actor.ActorAttribute.MAX_HP, 0);
                    UISlider uiSlider = GetComponent<UISlider>();
                    if (uiSlider && nextHpAttribute.HpMax != 0)
                    {
                        uiSlider.sliderValue = (nextHpAttribute.Hp + fixValue) / (float)(nextHpAttribute.HpMax + fixValue);
                    }
                    
                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        // The next-level label shows the raw table HP without the costume bonus,
                        // while the slider above includes it.
                        uiLabel.text = (nextHpAttribute.Hp).ToString();
                    }
                }
                break;
            case LabelType.TrainPanel_MaxHp:
                // For the maximum, the bonus is computed with HpMax as the base value and then
                // added to it. For example, 100 with a bonus of 20 shows 120.
                VelbeRio.Table.Tab_UnitAttribute maxHpAttribute = UITrainControl.Active.GetAttributeData();
                if (maxHpAttribute != null)
                {
                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        float fixValue = GetAttributeFixByCostume(maxHpAttribute.HpMax, Actor.ActorAttribute.MAX_HP, 0);

                        string iconHex = string.Empty;
                        if (fixValue > float.Epsilon)
                        {
                            iconHex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive);
                        }
                        uiLabel.text = iconHex + (fixValue + maxHpAttribute.HpMax).ToString();
                    }
                }
                break;
            case LabelType.TrainPanel_AddHp:
                // lastHpAttribute is the current level and currentHpAttribute the next one.
                // Without a current attribute, the object keeps its visibility.
                VelbeRio.Table.Tab_UnitAttribute lastHpAttribute = UITrainControl.Active.GetAttributeData();
                VelbeRio.Table.Tab_UnitAttribute currentHpAttribute = UITrainControl.Active.GetNextAttributeData();
                if (lastHpAttribute != null)
                {
                    if (currentHpAttribute != null && UITrainControl.Active.IsCurrUnitHave())
                    {
                        gameObject.SetActive(true);
                        UILabel uiLabel = GetComponent<UILabel>();
                        if (uiLabel)
                        {
                            // The gain is the next-level HP minus the current HP. For example, 120
                            // - 100 shows "+20". It is hidden when there is no next level or the
                            // unit is not owned.
                            uiLabel.text ="+"+ (currentHpAttribute.Hp - lastHpAttribute.Hp).ToString();
                        }
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
                break;

            case LabelType.TrainPanel_CurrPower:
                VelbeRio.Table.Tab_UnitAttribute  currPowerAttribute = UITrainControl.Active.GetAttributeData();
                if (currPowerAttribute != null)
                {
                    float fixValue = GetAttributeFixByCostume(currPowerAttribute.Power, Actor.ActorAttribute.ATTACK, 1);
                    UISlider uiSlider = GetComponent<UISlider>();
                    // This guard checks Power, not PowerMax. A zero PowerMax with a nonzero bonus
                    // still divides safely, because the bonus is in the denominator.
                    if (uiSlider && currPowerAttribute.Power != 0)
                    {
                        // This uses the same bonus-on-both-sides ratio as HP, with costume index 1
                        // for attack.
                        uiSlider.sliderValue = (currPowerAttribute.Power + fixValue) / (float)(currPowerAttribute.PowerMax + fixValue);
                    }
    
                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        string iconHex = string.Empty;
                        if (fixValue > float.Epsilon)
                        {
                            iconHex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive);
                        }
                        uiLabel.text = iconHex + (currPowerAttribute.Power+fixValue).ToString();
                    }
                }
                break;
            case LabelType.TrainPanel_NextPower:
                // Next power uses costume index 1, like current power.
                VelbeRio.Table.Tab_UnitAttribute nextPowerAttribute = UITrainControl.Active.GetNextAttributeData();
                if (nextPowerAttribute != null)
                {
                    float fixValue = GetAttributeFixByCostume(nextPowerAttribute.Power, Actor.ActorAttribute.ATTACK, 1);
                    UISlider uiSlider = GetComponent<UISlider>();
                    if (uiSlider && nextPowerAttribute.PowerMax != 0)
                    {
                        uiSlider.sliderValue = (fixValue + nextPowerAttribute.Power) / (float)(fixValue + nextPowerAttribute.PowerMax);
                    }

                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        // As with HP, the next-level power label leaves out the costume bonus.
                        uiLabel.text = nextPowerAttribute.Power.ToString();
                    }
                }
                break;
            case LabelType.TrainPanel_MaxPower:
                // For maximum power, the bonus is computed from PowerMax and added to it. For
                // example, 60 with a bonus of 6 shows 66.
                VelbeRio.Table.Tab_UnitAttribute maxPowerAttribute = UITrainControl.Active.GetAttributeData();
                if (maxPowerAttribute != null)
                {
                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        float fixValue = GetAttributeFixByCostume(maxPowerAttribute.PowerMax, Actor.ActorAttribute.ATTACK, 1);

                        string iconHex = string.Empty;
                        if (fixValue > float.Epsilon)
                        {
                            iconHex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive);
                        }
                        uiLabel.text = iconHex + (fixValue + maxPowerAttribute.PowerMax).ToString();
                    }
                }
                break;
            case LabelType.TrainPanel_AddPower:
                // This follows the same pattern as TrainPanel_AddHp. Without a current attribute,
                // the object keeps its visibility.
                VelbeRio.Table.Tab_UnitAttribute lastPowerAttribute = UITrainControl.Active.GetAttributeData();
                VelbeRio.Table.Tab_UnitAttribute currentPowerAttribute = UITrainControl.Active.GetNextAttributeData();
                if (lastPowerAttribute != null)
                {
                    if (currentPowerAttribute != null && UITrainControl.Active.IsCurrUnitHave())
                    {
                        gameObject.SetActive(true);
                        UILabel uiLabel = GetComponent<UILabel>();
                        if (uiLabel)
                        {
                            // The power gain follows the same rule: next level minus current,
                            // prefixed with "+".
                            uiLabel.text = "+" + (currentPowerAttribute.Power - lastPowerAttribute.Power).ToString();
                        }
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
                break;

            case LabelType.TrainPanel_CurrLevel:
                // This is the plain current level, with no template.
                VelbeRio.Table.Tab_UnitAttribute currLevelAttribute = UITrainControl.Active.GetAttributeData();
                if (currLevelAttribute != null)
                {
                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        uiLabel.text = currLevelAttribute.Level.ToString();
                    }
                }
                break;
            case LabelType.TrainPanel_NextLevel:
                VelbeRio.Table.Tab_UnitAttribute nextLevelAttribute = UITrainControl.Active.GetNextAttributeData();
                // The next level, its label and the levelUpgrade marker all need a next attribute
                // and an owned unit. If either is missing, all three are hidden.
                if (nextLevelAttribute != null && UITrainControl.Active.IsCurrUnitHave())
                {
                    gameObject.SetActive(true);
                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        uiLabel.text = nextLevelAttribute.Level.ToString();
                    }
                    UITrainControl.Active.levelUpgrade.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                    UITrainControl.Active.levelUpgrade.SetActive(false);
                }
                
                // Max level is marked by a missing next attribute and is independent of ownership,
                // so an unowned unit below max shows neither marker.
                UITrainControl.Active.levelMax.SetActive(nextLevelAttribute == null);

                break;
            case LabelType.TrainPanel_Desc:
                UITrainControl.Active.GetAttributeData();
                break;
            case LabelType.TrainPanel_Skill:
                // UITrainControl refreshes its own skill sprites.
                UITrainControl.Active.RefreshSkillSprite();
                break;
            case LabelType.TrainPanel_Equip:
                break;
            case LabelType.TrainPanel_UnitList:
                List<UITrainControl.TrainUnitData> attributeList = UITrainControl.Active.GetAttributeDataList();
                UIGrid unitUIGrid = null;
                // List entry i drives UI slot i, so m_TrainPanelUnitList needs at least as many
                // slots as GetAttributeDataList returns.
                for (int i = 0; i < attributeList.Count; ++i)
                {
                    // The troop save row is looked up by the attribute's DBSaveId, and the recruit
                    // check uses the attribute's Id.
                    Tab_DBArmyTroopSave armyTroop = TableManager.GetDBArmyTroopSaveByID(attributeList[i].data.DBSaveId);
                    bool haveReckrit = LobbyNetworkManager.playerArmy.HaveArmyRecriut(attributeList[i].data.Id);
                    // Only entries with a troop save record and a nonzero Validity are shown and
                    // refreshed. Entries with a record but zero Validity are hidden. Entries with
                    // no record at all are left untouched.
                    if (armyTroop != null&&armyTroop.Validity!=0)
                    { 
                        // Every shown entry needs "Recruit Icon", "Label New", "Lock Icon" and a
                        // "Background" child with "BG Disable". "Label_WaitForUnlock" is optional,
                        // but when it is present "ReminderEffect" must exist beside it.
                        NGUITools.SetActiveSelf(m_TrainPanelUnitList[i].panelObj.transform.FindChild("Recruit Icon").gameObject, haveReckrit);

                        m_TrainPanelUnitList[i].panelObj.SetActive(true);

                        // The grid is taken from the parent of the first shown entry, so all
                        // entries are expected under that one grid.
                        if (unitUIGrid == null)
                        {
                            unitUIGrid = m_TrainPanelUnitList[i].panelObj.transform.parent.GetComponent<UIGrid>();
                        }

                        //确定是否在branch中播放特效
                        bool isCanEffect = attributeList[i].buildingBase != null && LobbyNetworkManager.playerMisc.GetBuildingIsNew(attributeList[i].buildingBase.ID);

                        NwArmyTroop troop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(attributeList[i].data.DBSaveId);
                        // A unit counts as open only when its army troop exists and m_enable is
                        // exactly 1.
                        bool isOpen = troop != null && troop.m_enable == 1;

                        if (isOpen)
                        {
                            bool isNew = PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop, troop.m_id.ToString());
                            // The "New" tag needs both the unlock-is-new flag and no recruit yet.
                            // Once the unit is recruited, the tag stays hidden.
                            if (isNew && !haveReckrit)
                            {
                                m_TrainPanelUnitList[i].panelObj.transform.FindChild("Label New").gameObject.SetActive(true);
                            }
                            else
                            {
                                m_TrainPanelUnitList[i].panelObj.transform.FindChild("Label New").gameObject.SetActive(false);
                            }

                            GameObject lockObj = m_TrainPanelUnitList[i].panelObj.transform.FindChild("Lock Icon").gameObject;
                            lockObj.SetActive(false);
                            // This is Unity's legacy shortcut to the Animation component. An open
                            // unit hides the lock but still sets whether the lock animation may
                            // run.
                            if (lockObj.animation != null)
                            {
                                lockObj.animation.enabled = isCanEffect;
                            }

                            m_TrainPanelUnitList[i].levelObj.SetActive(true);
                            m_TrainPanelUnitList[i].panelObj.transform.FindChild("Background").FindChild("BG Disable").gameObject.SetActive(false);

                            Transform unitInfoTransform = m_TrainPanelUnitList[i].panelObj.transform.FindChild("Background").FindChild("Label_WaitForUnlock");
                            if (unitInfoTransform != null)
                            {
                                unitInfoTransform.gameObject.SetActive(false);
                                m_TrainPanelUnitList[i].panelObj.transform.FindChild("Background").FindChild("ReminderEffect").gameObject.SetActive(false);
                            }

                            UILabel uiLabel = m_TrainPanelUnitList[i].levelObj.GetComponent<UILabel>();
                            if (uiLabel)
                            {
                                // Global.GetString(460) formats the level, the same pattern the
                                // battle slot panels use for skill levels.
                                uiLabel.text = string.Format(Global.GetString(460), attributeList[i].data.Level);
                            }

                            

                            UICheckbox checkbox = m_TrainPanelUnitList[i].panelObj.GetComponent<UICheckbox>();
                            // Only the entry at UITrainControl.Active.CurrIndex is checked, and
                            // every other open entry is unchecked explicitly.
                            if (UITrainControl.Active.CurrIndex == i)
                            {
                                checkbox.isChecked = true;
                            }
                            else
                            {
                                checkbox.isChecked = false;
                            }
                        }
                        else
                        {
                            // A closed unit hides its level and shows the lock and the disabled
                            // background. It never shows "Label New".
                            m_TrainPanelUnitList[i].levelObj.SetActive(false);

                            GameObject lockObj = m_TrainPanelUnitList[i].panelObj.transform.FindChild("Lock Icon").gameObject;
                            lockObj.SetActive(true);
                            if (lockObj.animation != null)
                            {
                                // The lock animation is recovered before being enabled, so a
                                // replay starts from its first state.
                                ActiveAnimation.Recover(lockObj.animation);
                                lockObj.animation.enabled = isCanEffect;
                            }
                            m_TrainPanelUnitList[i].panelObj.transform.FindChild("Background").FindChild("BG Disable").gameObject.SetActive(true);
                            Transform unitInfoTransform = m_TrainPanelUnitList[i].panelObj.transform.FindChild("Background").FindChild("Label_WaitForUnlock");
                            if (unitInfoTransform != null)
                            {
                                unitInfoTransform.gameObject.SetActive(false);
                                m_TrainPanelUnitList[i].panelObj.transform.FindChild("Background").FindChild("ReminderEffect").gameObject.SetActive(false);
                            }
                            m_TrainPanelUnitList[i].panelObj.transform.FindChild("Label New").gameObject.SetActive(false);
                        }
                    }
                    else if (armyTroop != null)
                    {
                        m_TrainPanelUnitList[i].panelObj.SetActive(false);
                    }
                }
                // Slots beyond the data list are hidden, so entries left over from a longer
                // earlier list do not stay visible.
                for (int i = attributeList.Count; i < m_TrainPanelUnitList.Count; ++i)
                {
                    m_TrainPanelUnitList[i].panelObj.SetActive(false);
                }

                if (unitUIGrid != null)
                {
                    // The grid repositions once, after every slot's visibility is set.
                    unitUIGrid.repositionNow = true;
                }
                break;
            case LabelType.TrainPanel_Exp:
                UILabel uiLabelExp = GetComponent<UILabel>();
                if (uiLabelExp)
                { 
                    // This shows the GOLD resource count from LobbyNetworkManager.playerRes.
                    uiLabelExp.text = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD).ToString();
                }
                break;
            case LabelType.TrainPanel_HC:
                UILabel uiLabelHC = GetComponent<UILabel>();
                if (uiLabelHC)
                {
                    // This shows UITrainControl.Active.m_HC, which TrainControlPreviewAndTrain
                    // refreshes from GetHc.
                    uiLabelHC.text = UITrainControl.Active.m_HC.ToString();
                }
                break;
            case LabelType.TrainPanel_UnitName:
                VelbeRio.Table.Tab_UnitAttribute currNameAttribute = UITrainControl.Active.GetAttributeData();
                if (currNameAttribute != null)
                {
                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        uiLabel.text = GlobalFunction.GetMySelfUnitName(currNameAttribute);
                    }
                }
                break;
            case LabelType.TrainPanel_Features:
                VelbeRio.Table.Tab_UnitAttribute currFeaturesAttribute = UITrainControl.Active.GetAttributeData();
                if (currFeaturesAttribute != null)
                {
                    UILabel uiLabel = GetComponent<UILabel>();
                    if (uiLabel)
                    {
                        // UnitFeature is a string id, which Global.GetString resolves to text.
                        uiLabel.text = Global.GetString(currFeaturesAttribute.UnitFeature);
                    }
                }
                break;
            case LabelType.TrainPanel_Portrait:
                VelbeRio.Table.Tab_UnitAttribute currPortraitAttribute = UITrainControl.Active.GetAttributeData();
                if (currPortraitAttribute != null)
                {
                    UISprite uiSprite = GetComponent<UISprite>();
                    if (uiSprite != null)
                    {
                        GlobalFunction.ChangeSpriteAtlas(uiSprite, currPortraitAttribute.Portrait);
                    }
                }
                if (m_unitNameAnchor)
                {
                    // m_unitNameAnchor must carry a UILabel, because its text size is read without
                    // a check.
                    UILabel nameLabel = m_unitNameAnchor.GetComponent<UILabel>();
                    // The portrait is pushed left of the name anchor by 1.5 times the name's text
                    // width plus 20. For example, a width of 40 gives an offset of 80.
                    float offsetX = nameLabel.GetTextSize().x * 1.5f + 20f;

                    Vector3 tempPos = m_unitNameAnchor.transform.localPosition;
                    tempPos.x -= offsetX;
                    transform.localPosition = tempPos;
                }
                break;
            case LabelType.TrainPanel_Arrow:
                VelbeRio.Table.Tab_UnitAttribute currArrowToAttribute = UITrainControl.Active.GetNextAttributeData();
                if (currArrowToAttribute != null)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
                break;
            case LabelType.TrainPanel_TrainButton:
                // Only the Normal and Preview states change anything here. Any other state leaves
                // the button area as it is.
                if (UITrainControl.Active.GetState() == UITrainControl.State.Normal)
                {
                    m_trainButton.upgradeModelPreviewRoot.SetActive(false);
                    m_trainButton.rightPanel.SetActive(true);

                    Transform featureLockTransform = m_trainButton.rightPanel.transform.FindChild("Feature Lock");
                    Transform featureUnlockTransform = m_trainButton.rightPanel.transform.FindChild("Feature Unlock");
                    // "Feature Lock" and "Feature Unlock" must exist under rightPanel, and
                    // "Unit_Lock_Name" beside it under the same parent.
                    Transform unitNameTransform = m_trainButton.rightPanel.transform.parent.FindChild("Unit_Lock_Name");

                    //鎖定特徵
                    if (UITrainControl.Active.IsCurrUnitHave())
                    {
                        featureLockTransform.gameObject.SetActive(false);
                        featureUnlockTransform.gameObject.SetActive(true);
                        m_trainButton.unitNameObj.SetActive(true);

                        unitNameTransform.gameObject.SetActive(false);
                    }
                    else
                    {
                        unitNameTransform.gameObject.SetActive(true);

                        featureLockTransform.gameObject.SetActive(true);
                        featureUnlockTransform.gameObject.SetActive(false);
                        m_trainButton.unitNameObj.SetActive(false);

                        // This is the lock path for an unowned unit. The unlock text names the
                        // achievement from the troop save record. An unknown achievement id writes
                        // a fixed error string instead.
                        Tab_DBArmyTroopSave data = TableManager.GetDBArmyTroopSaveByID(UITrainControl.Active.GetTrainUnitData().data.DBSaveId);
                        Transform unLockTransform = featureLockTransform.FindChild("Unlock Condition/General Condition/Building Requirement");
                        // The troop save row must exist, because its UnlockAchievement is read
                        // without a check.
                        Tab_Achievements Achievementdata =TableManager.GetAchievementsByID(data.UnlockAchievement);
                        if (Achievementdata != null)
                        {
                            
                                unLockTransform.GetComponent<UILabel>().text = string.Format(LabelString.GetString(unLockTransform.gameObject),Global.GetString(Achievementdata.AchievementName));
                        }
                        else
                            unLockTransform.GetComponent<UILabel>().text ="achievement id error";
                    }
                    
                    // The train button state is worked out after the lock texts, and only in the
                    // Normal state.
                    TrainControlPreviewAndTrain();
                }
                else if (UITrainControl.Active.GetState() == UITrainControl.State.Preview)
                {
                    // In Preview, the right panel gives way to the upgrade model preview, and the
                    // train button is not refreshed.
                    m_trainButton.rightPanel.SetActive(false);
                    m_trainButton.upgradeModelPreviewRoot.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// This chooses between the training, max-level, building-locked and trainable states of the
    /// train button.
    /// </summary>
    public void TrainControlPreviewAndTrain()
    {
        // The cached gold and hard-currency values are refreshed before the gold check below uses
        // m_gold.
        UITrainControl.Active.m_gold = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        UITrainControl.Active.m_HC = LobbyNetworkManager.playerInfo.GetHc();

        // currData must not be null, because its Id is read below without a check. A null nextData
        // means the unit is at max level here.
        VelbeRio.Table.Tab_UnitAttribute currData = UITrainControl.Active.GetAttributeData();
        VelbeRio.Table.Tab_UnitAttribute nextData = UITrainControl.Active.GetNextAttributeData();
        // The paths "Enable/Duration/Label_Time" and "TrainnING/Progress/Label_Time" must exist
        // under enablePanel.
        UILabel labelTrainDuration = m_trainButton.enablePanel.transform.FindChild("Enable/Duration/Label_Time").GetComponent<UILabel>();
        UILabel labelTraining = m_trainButton.enablePanel.transform.FindChild("TrainnING/Progress/Label_Time").GetComponent<UILabel>();
        // This looks up the level-up slot for this unit's current attribute id. Finding one means
        // that unit is being trained right now.
        CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(
            Global.CommandSlotType.TroopLevelUp, currData.Id, 0, 0, 0, string.Empty, string.Empty);
        GameObject enable = m_trainButton.enablePanel.transform.FindChild("Enable").gameObject;
        GameObject disable = m_trainButton.enablePanel.transform.FindChild("Lock").gameObject;
        GameObject train = m_trainButton.enablePanel.transform.FindChild("TrainnING").gameObject;
        // "Feature LvMAX" is found two levels above enablePanel.
        GameObject featureLvMAX = m_trainButton.enablePanel.transform.parent.parent.FindChild("Feature LvMAX").gameObject;
        // The barrack foothold is found by building kind and must exist. Its current building row
        // gives the barrack level that is compared with LvupLimit.
        NwFoothold nwFh = SlgManager.GetFhViaBuildingKind(DataTables.GameConst.BarrackBuildingKind);
        Tab_BuildingBase buildingBase = TableManager.GetBuildingBaseByID(nwFh.m_currentBuildId);
        
        bool isNextUnitAttribute = (nextData == null);
        bool isCommanderSlot = commandSlot != null;
        // At max level there is no next level, so the building check counts as passed. Otherwise
        // the barrack level must reach the next level's LvupLimit.
        bool buildingEnough = isNextUnitAttribute ? true : buildingBase.Level >= nextData.LvupLimit;
		bool canTrainNow = LobbyNetworkManager.playerCommandSlot.GetEmptyCommandSlot() != null;
        // Gold counts as enough when it is at least the next level's exp cost. It is always false
        // at max level, but max level is handled earlier in the branch chain.
        bool goldEnough = nextData != null && !(UITrainControl.Active.m_gold < nextData.Exp);

        // The order of the branches matters. An active level-up slot wins over max level, which
        // wins over the building limit, which wins over gold. So a unit in training always shows
        // the timer.
        if (isCommanderSlot)
        {
            train.SetActive(true);
            enable.SetActive(false);
            disable.SetActive(false);
            featureLvMAX.SetActive(false);
            int leftSeconds = commandSlot.GetLeftTimeFixed();
            // Negative remaining time is clamped to zero, so the timer and the speed-up cost never
            // go below zero.
            leftSeconds = (leftSeconds < 0 ? 0 : leftSeconds);
            // GetCommandSlotTimeStr formats the seconds. The running timer passes true, and the
            // planned duration below passes false.
            labelTraining.text = GlobalFunction.GetCommandSlotTimeStr(leftSeconds, true);
            UILabel trainNow = train.transform.FindChild("Button_SpeedUp/HC Cost Num").GetComponent<UILabel>();

            // The speed-up cost is derived from the remaining seconds, so it shrinks as training
            // goes on.
            trainNow.text = GlobalFunction.GetCommandSlotHCNumByTime(leftSeconds, Global.CommandSlotType.TroopLevelUp).ToString();
        }
        else if (isNextUnitAttribute)
        {
            //升级至满级的时候不显示升级按钮
            train.SetActive(false);
            enable.SetActive(false);
            disable.SetActive(false);
            featureLvMAX.SetActive(true);
        }
        else if (!buildingEnough)
        {
            train.SetActive(false);
            enable.SetActive(false);
            disable.SetActive(true);
            featureLvMAX.SetActive(false);
            // Global.GetString(323) is a format filled with the required barrack level,
            // nextData.LvupLimit.
            disable.transform.FindChild("Label_Unlock/Label_Unlock").GetComponent<UILabel>().text = string.Format(Global.GetString(323), nextData.LvupLimit);
        }
        else if (!goldEnough)
        {
			train.SetActive(false);
			enable.SetActive(true);
			disable.SetActive(false);
			featureLvMAX.SetActive(false);
	        // Without enough gold, the button still shows as available, with the cost in the
	        // negative red colour. For example, 500 gold against an Exp cost of 800 shows a red
	        // 800.
	        labelTrainDuration.text = GlobalFunction.GetCommandSlotTimeStr(nextData.LvupTime,false);
	        m_trainButton.needExpObj.SetActive(true);
            UILabel uiLabel = m_trainButton.needExpObj.GetComponent<UILabel>();
            if (uiLabel)
            {
                uiLabel.color = DataTables.GameConst.Color_Red_Negative;
                uiLabel.text = nextData.Exp.ToString();
            }
		}
        else
        {
            train.SetActive(false);
            enable.SetActive(true);
            disable.SetActive(false);
            featureLvMAX.SetActive(false);
            labelTrainDuration.text = GlobalFunction.GetCommandSlotTimeStr(nextData.LvupTime, false);
            m_trainButton.needExpObj.SetActive(true);
            UILabel uiLabel = m_trainButton.needExpObj.GetComponent<UILabel>();
            if (uiLabel)
            {
                // With enough gold, the cost uses the positive colour. Gold exactly equal to Exp
                // counts as enough.
                uiLabel.color = DataTables.GameConst.Color_Gloden_Positive;
                uiLabel.text = nextData.Exp.ToString();
            }

        }
    }
}
