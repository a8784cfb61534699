/*
 * Runs a unit-training screen for one troop class. InitUIData builds m_unitDataList from the
 * troop-save table and the player's army troops, sorts it, and spawns one 3D actor per entry. Each
 * frame the actor at m_currIndex is projected onto the 2D UI through the anchor cameras. Selecting
 * a unit, requesting a level-up and handling server replies all rewrite the entry at m_currIndex,
 * then refresh labels, the preview list and animations. A preview state shows a second actor for
 * later attribute rows, and a costume panel drives a smith animation and progress slider from
 * Update. InitUIData must run before anything else, since it clears actors, rebuilds the list and
 * picks the anchors that RefreshOutput parents to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

///单位训练界面
public class UITrainControl : UIControl
{
    #region inner class
    /// <summary>
    /// One entry per troop-save row of the current class. data is the attribute row in use,
    /// nextData is the row whose Id is one higher (null at the last level), and isHave mirrors the
    /// server flag m_enable == 1. actor is a model spawned by this screen; ClearActor destroys it
    /// together with build.
    /// </summary>
    public class TrainUnitData
    {
        public Tab_UnitAttribute data;
        public Tab_UnitAttribute nextData;
        public Actor actor;
        public bool isHave;
        public bool isNew;
        /// <summary>
        /// Filled only for entries the player does not own, by matching a building row's DbIndex to
        /// the troop-save Id; ViewRebuildUI does nothing while it is null.
        /// </summary>
        public Tab_BuildingBase buildingBase;
        public GameObject build;
        public int itemSacristyId;//圣物id
        public int itemSacristyCount;//圣物使用次数
        public int itemCommondId;//指挥技id
    }

    /// <summary>
    /// Serializable so the anchor lists can be filled in the inspector. GetDisplayAnchor picks an
    /// entry by classId, RefreshOutput scales distance for the 3D-to-2D projection, and m_mask is
    /// looked up lazily as the child named "Cube".
    /// </summary>
    [Serializable]
    public class Anchor
    {
        public int classId;
        public GameObject modelAnchor;
        public float distance;
        public Transform m_mask;
    }
    #endregion

    /// <summary>
    /// None is only the value before the first EnterState; Preview builds the preview actor, and
    /// Normal restores the feature button.
    /// </summary>
    public enum State
    {
        None,
        Normal,
        Preview,
    }

    /// <summary>
    /// Set by Awake and cleared by ReleaseMemory. Several methods call Active.GetAttributeData
    /// instead of this, so they need the singleton to be set.
    /// </summary>
    public static UITrainControl Active;
    public UILabel shortInfo;
    public UILabel skillpointLabel;
    public UILabel soulNumLabel;
    public List<GameObject> lvupShowList = new List<GameObject>();
    public GameObject levelUpgrade;
    public GameObject levelMax;
    public UISprite skillIcon;
    public GameObject skillEmpty;
    public WalnutUiStructure skillReminder;
    public GameObject skillEffect;
    public GameObject troopFeature;
    public GameObject featureBtn;
    public GameObject medalRoot;
    public UIMedalItem medalAnchor;
    public GameObject medalTipRoot;
    public UILabel medalTipLabel;
    public UITrainControlTypeChange trainControlTypeChange;
    public List<UISprite> unitIconList = new List<UISprite>();
    public List<UICheckbox> unitCBList = new List<UICheckbox>();//这个是viewnode上的列表(用于切换时候跳转)
    public List<UISprite> rankStars = new List<UISprite>();

    /// <summary>
    /// A position in the sorted m_unitDataList. The getters below return null or false once it
    /// reaches Count instead of throwing.
    /// </summary>
    private int m_currIndex = 0; //当前选择单位列表位置（不是单位index）
    private int m_classId;
    private List<TrainUnitData> m_unitDataList = new List<TrainUnitData>();//这里是全部的兵种（不是单类）
    
    /// <summary>
    /// Cached copy of the player's gold. LevelUp subtracts the cost locally, so later checks see
    /// the reduced amount until RefreshResInfo or InitUIData reloads it from the server data.
    /// </summary>
    public int m_gold;
    public int m_HC;
    /// <summary>
    /// While false, Update calls RefreshUnitChange every frame. ClearActor resets it to false.
    /// </summary>
    private bool m_isRespond;
    private GameObject m_currModelAnchor;
    private GameObject m_upgradeModelAnchor;
    private Actor actorPreview;
    private Camera m_camera3d;
    private State m_state;
    public List<int> m_AttributeIdList = new List<int>(); // 配置几个单位AttributeId 用于debug显示    
    /// <summary>
    /// Update replays this loop on any visible actor whose action manager has stopped playing,
    /// which is how one-shot animations such as levelup fall back to idle.
    /// </summary>
    private string m_idleActionName = Global.ActionIdleUI; //状态切换恢复循环播放的action
    private string m_levelupActionName = "levelup";
    public GameObject m_actorAnchor;
    public GameObject m_dragPanel;
    /// <summary>
    /// Indexed by list position in CreateDisplayActor and RecoverOutput, so the unit list can hold
    /// at most as many entries as this array has slots.
    /// </summary>
    public Vector3[] m_waitPosList = new Vector3[5];
    public GameObject m_buildAnchor;
    public GameObject m_upgradEffect;
    public Camera camera2D;
    public Camera cameraModel3D;
    public Camera cameraPreModel3D;
    public Transform buildPos;
    public Transform modelPos;
    public Transform preModelPos;
    private ActiveAnimation featureAnim;
    /// <summary>
    /// Stays -1 until GetDisplayAnchor finds an anchor whose classId matches. RefreshOutput indexes
    /// m_currModelAnchorList with it.
    /// </summary>
    private int m_currModelIndex = -1; //当前模型挂点索引;
    //状态刷新UI临时存储
    private int currentPreviewIndex = -1;			//当前预览的位置 
    /// <summary>
    /// Filled by BuildPreviewList with attribute Ids after the current row that share its DBSaveId
    /// and use a new prefab. currentPreviewIndex is -1 while the list is empty and 0 right after a
    /// non-empty build.
    /// </summary>
    private List<int> previewList = new List<int>();		//用于存储预览可以用的Attribute信息
    public UILabel stockNum;
    public GameObject characterAttributePanel;
    public GameObject costumePanel;
    public GameObject upgradeModelPreviewRoot;
    public GameObject costumePreviewRoot;
    public GameObject costumePreviewGO;
    /// <summary>
    /// Set by HandleBuyCostume and consumed by UpdateProgress on the next Update, so the costume UI
    /// is reset outside the network handler.
    /// </summary>
    private bool needUpdateCostumeData;
    public List<Anchor> m_currModelAnchorList = new List<Anchor>(); // 当前模型挂点列表（不受状态影响）    
    public List<Anchor> m_upgradeModelAnchorList = new List<Anchor>(); // 升级模型挂点列表（不受状态影响）
    public GameObject normalNode;
    public Animation detailBGAnim;
    public Animation detailAtrributeAnim;
    public GameObject detailAtrributeOther;
    public GameObject detailAttributeInfoBtn;
    public GameObject detailAttributeCloseBtn;
    private UISlider smithSlider;
    private ActionManagerGuider Guider;
    /// <summary>
    /// deltaTime accumulates frame time after ShowCostumePreview, and totalTime holds the forge
    /// action length that UpdateProgress divides by.
    /// </summary>
    private float deltaTime;
    private float totalTime;
    public Transform SoulStart;
    public Transform SoulEnd;
    public bool m_isNeedInit = true;//纠正显示
    public List<Tab_ActorPrefab> prefabList = new List<Tab_ActorPrefab>();
    /// <summary>
    /// Static, so it survives between openings of the screen. SetDefaultIndexByUnitId sets it and
    /// ReleaseUIData resets it to -1, which makes SetDefaultUnitIdx choose by class id instead.
    /// </summary>
    public static int DefaultIndex = -1;
    private string previewPrefab = "Art/UI_Art/UIPivot_Soul_Exchange_BlackSmith";
    /// <summary>
    /// With a single entry, PlaySoul's Random.Range(0, Length) always picks index 0.
    /// </summary>
    private string[] soulPaths = new string[] { "NGUI/Dynamic/Costume_Soul_Unseal" };

    /// <summary>
    /// Orders entries by the Order field of their troop-save rows, looking both rows up on each
    /// comparison. List.Sort is not stable, so entries with equal Order can end up in either order.
    /// </summary>
    private static int CompareFunc(TrainUnitData a, TrainUnitData b)
    {
        Tab_DBArmyTroopSave aTab = TableManager.GetDBArmyTroopSaveByID(a.data.DBSaveId);
        Tab_DBArmyTroopSave bTab = TableManager.GetDBArmyTroopSaveByID(b.data.DBSaveId);
        return aTab.Order.CompareTo(bTab.Order);
    }

    /// <summary>
    /// Puts new entries before old ones and returns 0 when both share the same flag.
    /// </summary>
    private static int CompareFuncNew(TrainUnitData a, TrainUnitData b)
    {
        if (a.isNew && !b.isNew)
        {
            return -1;
        }
        else if (!a.isNew && b.isNew)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public bool IsRespondByUI
    {
        get { return m_isRespond; }
        set { m_isRespond = value; }
    }

    public int CurrIndex
    {
        get { return m_currIndex; }
    }

    public int CurrClass
    {
        get { return m_classId; }
    }

    public override void ReleaseMemory()
    {
        Active = null;
    }

    public State GetState()
    {
        return m_state;
    }

    /// <summary>
    /// Entering Preview clears m_isPlaying on the preview actor so the next Update restarts its
    /// idle loop, then hides the feature panel and rebuilds the preview at currentPreviewIndex. Any
    /// other state shows featureBtn only while the feature panel is hidden. m_state is stored last,
    /// so code running inside this call still sees the previous state.
    /// </summary>
    public void EnterState(State state)
    {
        if (state == State.Preview)
        {
            if (actorPreview != null)
            {
                actorPreview.m_actionManager.m_isPlaying = false;//改变理论之前的还在播放的动作（技能变换和升级动作）
            }
            HideTroopFeature();
            ShowCurrentPreview();
        }
        else
        {
            if (!troopFeature.gameObject.activeSelf)
            {
                featureBtn.SetActive(true);
            }
        }
        m_state = state;
    }

    #region 跳转和创建预览
    /// <summary>
    /// Moves forward only while a later entry exists. With three entries and currentPreviewIndex 2,
    /// the check 3 &lt; 3 fails and nothing changes.
    /// </summary>
    private void ShowNextPreview()
    {
        if (currentPreviewIndex + 1 < previewList.Count)
        {
            currentPreviewIndex++;
            ShowPreview(currentPreviewIndex);
        }
    }

    private void ShowPrePreview()
    {
        if (currentPreviewIndex > 0)
        {
            currentPreviewIndex--;
            ShowPreview(currentPreviewIndex);
        }
    }

    public void ShowCurrentPreview()
    {
        ShowPreview(currentPreviewIndex);
    }

    public bool CanPreview()
    {
        return previewList.Count > 0;
    }

    /// <summary>
    /// An index outside the list, including -1 when the list is empty, creates nothing. A valid
    /// index replaces actorPreview with a model of that attribute row's prefab.
    /// </summary>
    private void ShowPreview(int _index)// 跳转到指定的下表界面
    {
        if (_index > -1 && _index < previewList.Count)
        {
            int _attributeId = previewList[_index];
            Tab_UnitAttribute _tabUnitAttriable = TableManager.GetUnitAttributeByID(_attributeId);
            if (_tabUnitAttriable != null)
            {
                CreatePreviewActor(_tabUnitAttriable);
                int level = CurrentPreviewLevel();
                if (level != 0)
                {
                }
            }
        }
        bool leftAble = previewList.Count == 0 || _index == 0 ? false : true;
        bool rightAble = previewList.Count == 0 || _index == previewList.Count - 1 ? false : true;
    }

    /// <summary>
    /// Returns 0 when no valid preview is selected or the attribute row is missing.
    /// </summary>
    public int CurrentPreviewLevel()
    {
        if (currentPreviewIndex > -1 && currentPreviewIndex < previewList.Count)
        {
            int _attributeId = previewList[currentPreviewIndex];
            Tab_UnitAttribute _tabUnitAttriable = TableManager.GetUnitAttributeByID(_attributeId);
            if (_tabUnitAttriable != null)
            {
                return _tabUnitAttriable.Level;
            }
        }
        return 0;
    }    

    /// <summary>
    /// Scans attribute Ids upward from the current Id + 1 while rows exist and share the current
    /// DBSaveId, so a gap in the Ids ends the scan. For example, with current row 10 on prefab A:
    /// 11 (A) is skipped, 12 (B) is added, 13 (B) is skipped because B is cached, 14 (C) is added,
    /// and 15 from another troop stops the loop, giving [12, 14] with currentPreviewIndex 0.
    /// </summary>
    private void BuildPreviewList()//创建预览列表（包含第一个运行预览针对的后续的兵种）
    {
        previewList.Clear();
        currentPreviewIndex = -1;
        if (m_currIndex < m_unitDataList.Count)
        {
            int _attributeId = m_unitDataList[m_currIndex].data.Id;
            Tab_UnitAttribute _curTabUnitAttriable = TableManager.GetUnitAttributeByID(_attributeId);
            if (_curTabUnitAttriable != null)
            {
                string _curPerfabName = GlobalFunction.GetMySelfPrefabName(_curTabUnitAttriable);
                List<string> prefabCache = new List<string>();
                int nextAttributeIndex = _attributeId + 1;
                while (true)
                {
                    Tab_UnitAttribute _nextTabUnitAttriable = TableManager.GetUnitAttributeByID(nextAttributeIndex);
                    if (_nextTabUnitAttriable != null && _nextTabUnitAttriable.DBSaveId == _curTabUnitAttriable.DBSaveId)
                    {
                        string _nextPerfabName = GlobalFunction.GetMySelfPrefabName(_nextTabUnitAttriable);
                        if (!_curPerfabName.Equals(_nextPerfabName) && !prefabCache.Contains(_nextPerfabName))
                        {
                            prefabCache.Add(_nextPerfabName);
                            previewList.Add(nextAttributeIndex);
                        }
                    }
                    else
                    {
                        break;
                    }
                    nextAttributeIndex++;
                }
            }
        }
        if (previewList.Count > 0)
        {
            currentPreviewIndex = 0;
        }
    }
    #endregion

    /// <summary>
    /// The order matters. ClearActor empties the list and resets m_currIndex, m_classId is set
    /// before InitTrainUnitData filters by it, and GetDisplayAnchor must run before
    /// CreateDisplayActors and RefreshOutput because RefreshOutput parents the actor to
    /// m_currModelAnchor. The final animation block indexes m_unitDataList[m_currIndex], so the
    /// class needs at least one valid entry.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        EnableCamera(true);
        ClearActor();
        RefreshResInfo();
        EnterState(State.Normal);
        base.InitUIData(fhId, dbIndex);
        // dbIndex is a troop-save Id, and its UnitSaveId becomes the class whose units the screen
        // lists.
        Tab_DBArmyTroopSave armyTroopSave = TableManager.GetDBArmyTroopSaveByID(dbIndex);
        HideTroopFeature();
        // In debug mode the rest is skipped, and Start builds the list from m_AttributeIdList
        // instead.
        if (GlobalFunction.GetUIManager().isDebug)
        {
            return; //测试场景
        }
        PreDeal();
        m_gold = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        m_HC = LobbyNetworkManager.playerInfo.GetHc();
        m_classId = armyTroopSave.UnitSaveId;

        List<NwArmyTroop> armyTroopList = LobbyNetworkManager.playerArmyTroop.GetTrainEnableArmyTroopList(m_classId);
        InitTrainUnitData(armyTroopList);
        BuildPreviewList();
        GetDisplayAnchor();
        CreateDisplayActors();
        RefreshOutput(m_currIndex, false);
        RefreshUnitChange();
        RefreshOperationIgnore(false);
        RefreshSkillSprite();
        UpdateCostumeUI();
        CloseCostume();
        NGUITools.SetActive(medalRoot, false);
        NGUITools.SetActive(medalTipRoot, false);
        NGUITools.SetActive(upgradeModelPreviewRoot, false);
        NGUITools.SetActive(costumePreviewRoot, false);
        NGUITools.SetActive(m_dragPanel, true);
        trainControlTypeChange.Init(m_classId);
        RecoverLevelUpShow();
        CloseDetailAttribute();
        // A running TroopLevelUp command slot for the current attribute switches the background
        // and plays the training start animation, queued into a loop; otherwise the idle loop
        // plays.
        if (IsTrainning())
        {
            UITrainControlBG.SwtichToTrainning();
            m_unitDataList[m_currIndex].actor.m_actionManager.Play("trainning_start");
            m_unitDataList[m_currIndex].actor.m_actionManager.PlayQueuedLoop("trainning_loop");
        }
        else
        {
            UITrainControlBG.SwitchToNormal();
            m_unitDataList[m_currIndex].actor.m_actionManager.PlayLoop(m_idleActionName);
        }
    }

    /// Refresh Skill Sprite
    public void RefreshSkillSprite()
    {
        int count = NewSkillCount();
        if (skillReminder != null)
        {
            NGUITools.SetActive(skillReminder.gameObject, false);
        }

        List<int> cmds = new List<int>();
        List<int> autos = new List<int>();
        UIUnitSkillControl.GetSkillDataByAttribute(ref cmds, ref autos, GetAttributeData());

        skillEffect.SetActive(false);
    }


    /// <summary>
    /// Returns true only when the troop is enabled, the skill is below max level, and the player
    /// holds at least the reinforce row's UseResourceNumber of its resource type. For example, a
    /// cost of 500 with exactly 500 in stock passes.
    /// </summary>
    public static bool CanLvup(int skillItemId, int troopId)
    {
        bool bResult = false;
        NwArmyTroop at = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(troopId);

        if (at.m_enable == 1 && !UIUnitSkillControl.IsSkillLvMax(skillItemId))
        {
            Tab_ReinforcedItem rit = TableManager.GetReinforcedItemByID(UIUnitSkillControl.GetReinforceId(skillItemId));
            if (LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)rit.UseResourceType) >= rit.UseResourceNumber)
                bResult = true;
        }

        return bResult;
    }

    /// <summary>
    /// Reloads the cached gold and HC values. The skill-point label uses the label's stored string
    /// as a format with SkillPoint inserted.
    /// </summary>
    public void RefreshResInfo()
    {
        m_gold = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        m_HC = LobbyNetworkManager.playerInfo.GetHc();
        skillpointLabel.text = string.Format(LabelString.GetString(skillpointLabel), LobbyNetworkManager.playerInfo.SkillPoint);
        soulNumLabel.text = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM).ToString();
    }

    /// <summary>
    /// Counts skills of the current troop's job whose PlayerSetting new flag is set. The equipped
    /// command skill has its flag cleared just before the check, so it is never counted.
    /// </summary>
    private int NewSkillCount()
    {
        int ret = 0;
        Tab_UnitAttribute tuad = GetAttributeData();
        if (tuad != null && ItemLogic.m_jobSkillMap.ContainsKey(tuad.DBSaveId))
        {
            NwArmyTroop tempTroop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(tuad.DBSaveId);
            List<SkillItem> skilllist = ItemLogic.m_jobSkillMap[tuad.DBSaveId].m_skillList;
            foreach (SkillItem iter in skilllist)
            {
                Tab_Item curitem = TableManager.GetItemByID(iter.id);
                if (curitem != null)
                {
                    if (tempTroop != null && iter.id == tempTroop.itemCommondId)
                    {
                        PlayerSetting.SetSkillIsNew(curitem.SaveID, false);
                    }
                    if (PlayerSetting.GetSkillIsNew(curitem.SaveID))
                    {
                        ret++;
                    }
                }
            }
        }
        return ret;
    }

    public NwArmyTroop GetArmyTroop()
    {
        NwArmyTroop armyTroop = null;
        Tab_UnitAttribute attriable = GetAttributeData();
        if (attriable != null)
        {
            armyTroop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(attriable.DBSaveId);
        }
        return armyTroop;
    }

    /// <summary>
    /// Returns the costume's percentage bonus rounded up, or 0 when the prefab or item row is
    /// missing or the item is not of the Explain type. For example, base 105 with fix 10 gives
    /// 10.5, which rounds up to 11; base 250 with fix 12 gives 30.
    /// </summary>
    public static float GetAttributeFixByCostume(float baseValue, int modelId, int index)
    {
        float ret = 0;
        Tab_ActorPrefab tap = TableManager.GetActorPrefabByID(modelId);
        if (tap != null)
        {
            int aScollId = tap.CostumeSkill;
            Tab_Item tab_Item = TableManager.GetItemByID(aScollId);
            if (tab_Item != null)
            {
                if (tab_Item.EquipEffectType == (int)Global.UnitSkillClassType.Explain)
                {
                    float fix = tab_Item.GetExplainParbyIndex(index);
                    ret = baseValue * fix * 1.0f / 100.0f;
                    ret = Mathf.CeilToInt(ret);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Counts the relics of the current troop's job that the unlock data still marks as new,
    /// skipping relics whose item row is missing.
    /// </summary>
    private int NewRelicCount()
    {
        int ret = 0;
        Tab_UnitAttribute attriable = GetAttributeData();
        if (attriable != null)
        {
            List<Relic> sacristyRelicList = null;
            if (ItemLogic.m_jobSacristyMap.ContainsKey(attriable.DBSaveId))
            {
                sacristyRelicList = ItemLogic.m_jobSacristyMap[attriable.DBSaveId].m_relickList;
                foreach (Relic relic in sacristyRelicList)
                {
                    Tab_Item tiRelic = TableManager.GetItemByID(relic.id);
                    if (tiRelic == null)
                        continue;
                    if (LobbyNetworkManager.playerUnlock.SacristyIsNew(tiRelic.SaveID))
                    {
                        ret++;
                    }
                }
            }

        }

        return ret;
    }	
    //刷新（训练，集训，换装）之后会调用
    public void RefreshUIData(NwArmyTroop armyTroop, bool needEffect = false)
    {
        if (m_unitDataList.Count <= m_currIndex)
        {
            return;
        }
        RefreshTrainUnitData();
        // Gives -1 when the troop belongs to another class, in which case only the general refresh
        // above takes effect.
        int _index = GetIndexByTroopId(armyTroop.m_id);
        bool isCurr = _index == m_currIndex;
        if (_index >= 0)
        {
            m_unitDataList[_index].data = TableManager.GetUnitAttributeByID((int)armyTroop.m_UnitAttributeid);
            m_unitDataList[_index].nextData = TableManager.GetUnitAttributeByID(armyTroop.m_UnitAttributeid + 1);
            m_unitDataList[_index].itemSacristyId = armyTroop.itemSacristyId;
            m_unitDataList[_index].itemSacristyCount = armyTroop.itemSacristyCount;
            m_unitDataList[_index].itemCommondId = armyTroop.itemCommondId;
            if (isCurr)
            {
                RefreshOutput(_index, false);
            }

            BuildPreviewList();
            RefreshUnitChange();
            if (isCurr && m_unitDataList[_index].actor != null)
            {
                m_unitDataList[_index].actor.m_actionManager.Play(m_levelupActionName);
                if (needEffect)
                {
                    // The effect copy is parented to the actor at its origin. Assigning
                    // transform.parent keeps world scale, so the template's local scale is
                    // restored explicitly.
                    GameObject effect = GameObject.Instantiate(m_upgradEffect) as GameObject;
                    effect.transform.parent = m_unitDataList[_index].actor.transform;
                    effect.transform.localPosition = Vector3.zero;
                    effect.transform.localScale = m_upgradEffect.transform.localScale;
                }
            }
        }
    }

    /// <summary>
    /// ClearActor destroys all models, and DefaultIndex returns to -1 so the next opening chooses
    /// its unit by class id.
    /// </summary>
    public override void ReleaseUIData()
    {
        ClearActor();
        trainControlTypeChange.isNeedInit = true;
        DefaultIndex = -1;
    }

    //通过恢复士兵立即完成进阶
    public void LevelUpHCFinished()
    {
        if (m_unitDataList.Count <= m_currIndex)
        {
            Debug.LogError("train list count is " + m_unitDataList.Count + " but m_currIndex = " + m_currIndex + " is out of array");
            return;
        }

        Tab_UnitAttribute curUnitAttribute = m_unitDataList[m_currIndex].data;

        // A Next of 0 marks the last level, which has nothing to finish.
        if (curUnitAttribute.Next == 0)
        {
            return; //没有找到当前的属性不能训练
        }

        Tab_UnitAttribute nextUnitAttribute = m_unitDataList[m_currIndex].nextData;
        if (nextUnitAttribute == null)
        {
            return; //没有找到下一个单位
        }

        CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(Global.CommandSlotType.TroopLevelUp, curUnitAttribute.Id, 0, 0, 0, string.Empty, string.Empty);

        if (commandSlot != null)
        {
            int hcNum = GlobalFunction.GetCommandSlotHCNumByTime(commandSlot.GetLeftTimeFixed(), Global.CommandSlotType.TroopLevelUp);
            if (!GlobalFunction.CheckGotoBuyHC(hcNum))
            {
                UIGlobalManager.Active.ShowHCBuy(base.gameObject, "DoHCFinishLevelup", string.Empty, hcNum);
            }
        }
    }

    /// <summary>
    /// Does not check m_currIndex, so it needs the selection to be unchanged and valid since the
    /// dialog opened. The waiting overlay hides when the command-slot reply arrives.
    /// </summary>
    public void DoHCFinishLevelup()
    {
        Tab_UnitAttribute curUnitAttribute = m_unitDataList[m_currIndex].data;

        CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(Global.CommandSlotType.TroopLevelUp, curUnitAttribute.Id, 0, 0, 0, string.Empty, string.Empty);

        if (commandSlot != null)
        {
            NetworkCommandSlot.SendCommandSlotHCFinish(commandSlot.slotIndex);
            UIGlobalManager.Active.ShowReconnectWaiting(1f);
            UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Command_Slot);
        }
    }

    //开始训练
    public void LevelUp()
    {
        if (m_unitDataList.Count <= m_currIndex)
        {
            Debug.LogError("train list count is " + m_unitDataList.Count + " but m_currIndex = " + m_currIndex + " is out of array");
            return;
        }

        Tab_UnitAttribute curUnitAttribute = m_unitDataList[m_currIndex].data;

        if (curUnitAttribute.Next == 0)
        {
            return; //没有找到当前的属性不能训练
        }

        Tab_UnitAttribute nextUnitAttribute = m_unitDataList[m_currIndex].nextData;
        if (nextUnitAttribute == null)
        {
            return; //没有找到下一个单位
        }

        CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetEmptyCommandSlot();
        if (commandSlot == null)
        {
            UIWarningPanel.Show(UIWarningPanel.ShowType.CommandSlot, string.Empty);
            return;
        }

        if (nextUnitAttribute.Exp > m_gold)
        {
            UIGlobalManager.Active.ShowExchangeWarningDialog(1, nextUnitAttribute.Exp - m_gold, string.Empty, string.Empty, null, string.Empty, string.Empty);
            return;
        }

        m_gold -= nextUnitAttribute.Exp;

        if (GlobalFunction.GetUIManager().isDebug)
        {
            // Debug mode skips the server and feeds a troop carrying only the next attribute Id
            // straight into HandleLevelUp.
            NwArmyTroop fakeTroop = new NwArmyTroop();
            fakeTroop.m_UnitAttributeid = (short)nextUnitAttribute.Id;
            HandleLevelUp(fakeTroop);
            return;
        }

        //user unlock update
        NetworkUnlock.SendUpdateUnLock(UnlockType.Soldier, curUnitAttribute.DBSaveId);
        LobbyNetworkManager.playerUnlock.SetSoldierNotNew(curUnitAttribute.DBSaveId);
        m_unitDataList[m_currIndex].isNew = false;

        LobbyNetworkManager.SendArmyTroopLevelUp(curUnitAttribute.Id);

        UIGlobalManager.Active.ShowReconnectWaiting(1f);
        UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Army_Troop_LevelUpOk);
    }

    /// <summary>
    /// Matches by DBSaveId and does not stop at the first hit, so the last matching position wins;
    /// -1 means no match.
    /// </summary>
    public int GetIndexByTroopId(int troopId)
    {
        int index = -1;

        for (int i = 0; i < m_unitDataList.Count; i++)
        {
            TrainUnitData unitData = m_unitDataList[i];

            if (unitData.data.DBSaveId == troopId)
            {
                index = i;
            }
        }

        return index;
    }

    //收到训练完毕的回应
    public void HandleLevelUp(NwArmyTroop armyTroop)
    {
        if (m_unitDataList.Count <= m_currIndex)
        {
            return;
        }

        Tab_DBArmyTroopSave dbArmyTroopSave0 = TableManager.GetDBArmyTroopSaveByID(armyTroop.m_id);
        Tab_DBArmyTroopSave dbArmyTroopSave1 = TableManager.GetDBArmyTroopSaveByID(m_unitDataList[m_currIndex].data.DBSaveId);
        if (dbArmyTroopSave0.UnitSaveId != dbArmyTroopSave1.UnitSaveId) return; //训练的兵不是当前兵种

        int index = GetIndexByTroopId(armyTroop.m_id);
        if (index >= 0)
        {
            Tab_UnitAttribute curAttribute = m_unitDataList[index].data;
            Tab_UnitAttribute nextAttribute = m_unitDataList[index].nextData;

            // Runs before RefreshUIData, so IsTrainning checks the slot against the attribute row
            // held before the update.
            Active.RefreshCurAnimBG();

            if (armyTroop.m_id == m_unitDataList[m_currIndex].data.DBSaveId)
            {
                PlayLvUpShow(nextAttribute);
                RefreshUIData(armyTroop, true);
            }
            else
            {
                NwArmyTroop armyTroopCur = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(m_unitDataList[m_currIndex].data.DBSaveId);
                RefreshUIData(armyTroop, false);
            }
        }
    }

    private void PlayLvUpShow(Tab_UnitAttribute ua)
    {
        StartCoroutine(PlayLevelUpShow(ua));
    }

    /// <summary>
    /// The first two auto skills fill the first two slots and the first command skill fills the
    /// third, so lvupShowList needs at least three objects. The slots appear 0.5 s apart: the
    /// second only when exactly two auto skills exist, the third only when a command skill exists.
    /// Each slot hides itself through LevelUpShowEnd when its animation finishes.
    /// </summary>
    private IEnumerator PlayLevelUpShow(Tab_UnitAttribute ua)
    {
        List<int> autoList = new List<int>();
        List<int> cmdList = new List<int>();
        UIUnitSkillControl.GetSkillDataByAttribute(ref autoList, ref cmdList, ua);
        GameObject lvupShowObj1 = lvupShowList[0];
        GameObject lvupShowObj2 = lvupShowList[1];
        GameObject lvupShowObj3 = lvupShowList[2];

        for (int i = 0; i < autoList.Count; i++)
        {
            if (i == 0)
                UpdateLevelUpShowObj(lvupShowObj1, autoList[0]);
            else if (i == 1)
                UpdateLevelUpShowObj(lvupShowObj2, autoList[1]);
        }
        if (cmdList.Count > 0)
        {
            UpdateLevelUpShowObj(lvupShowObj3, cmdList[0]);
        }

        lvupShowObj1.SetActive(true);
        lvupShowObj2.SetActive(false);
        lvupShowObj3.SetActive(false);

        ActiveAnimation aa1 = ActiveAnimation.Play(lvupShowObj1.animation, "Skillup_Show", AnimationOrTween.Direction.Forward);
        if (aa1 != null)
        {
            aa1.onFinished = LevelUpShowEnd;
        }

        yield return new WaitForSeconds(.5f);

        if (autoList.Count == 2)
        {
            lvupShowObj2.SetActive(true);
            ActiveAnimation aa2 = ActiveAnimation.Play(lvupShowObj2.animation, "Skillup_Show", AnimationOrTween.Direction.Forward);
            if (aa2 != null)
            {
                aa2.onFinished = LevelUpShowEnd;
            }
            yield return new WaitForSeconds(.5f);
        }

        if (cmdList.Count > 0)
        {
            lvupShowObj3.SetActive(true);
            ActiveAnimation aa3 = ActiveAnimation.Play(lvupShowObj3.animation, "Skillup_Show", AnimationOrTween.Direction.Forward);
            if (aa3 != null)
            {
                aa3.onFinished = LevelUpShowEnd;
            }
        }
    }

    /// <summary>
    /// Expects the slot to have children named "Sprite" and "Label"; the label's stored string is
    /// used as a format for the localised skill name.
    /// </summary>
    private void UpdateLevelUpShowObj(GameObject obj, int skillItemId)
    {
        UISprite skillIcon = obj.transform.FindChild("Sprite").GetComponent<UISprite>();
        UILabel skillName = obj.transform.FindChild("Label").GetComponent<UILabel>();
        Tab_Item skillItem = TableManager.GetItemByID(skillItemId);
        GlobalFunction.ChangeSpriteAtlas(skillIcon, skillItem.HaveIcon);
        skillName.text = string.Format(LabelString.GetString(skillName), Global.GetString(skillItem.Name));
    }

    private void LevelUpShowEnd(ActiveAnimation aa)
    {
        aa.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets each slot's animation and hides it, so a show cut short when the screen closed does
    /// not carry over into the next opening.
    /// </summary>
    private void RecoverLevelUpShow()
    {
        foreach (GameObject go in lvupShowList)
        {
            ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
            if (aa != null) aa.Recover();
            go.SetActive(false);
        }
    }

    private void CloseMedalReminder()
    {
        NGUITools.SetActive(medalRoot, false);
        NGUITools.SetActive(medalTipRoot, false);
    }

    public void HandleEquipItem(NwArmyTroop armyTroop)
    {
        RefreshUIData(armyTroop, false);
    }

    /// <summary>
    /// Returns the count, not the last valid index, and 0 for an empty list.
    /// </summary>
    public int GetMaxUnitIndex()
    {
        int maxIndex = 0;

        if (m_unitDataList != null)
        {
            maxIndex = m_unitDataList.Count;
        }

        return maxIndex;
    }

    //选择开始训练不同的单位
    public void ChooseTrainUnit(int index)
    {
        if (unitCBList != null && index < unitCBList.Count && index >= 0)
        {
            unitCBList[index].isChecked = true;
        }

        State state = m_state;
        EnterState(State.Normal);
        bool isPreviewAndShow = false;

        //更换当前正在预览同index的兵种
        if (index != m_currIndex)
        {
            // Runs before m_currIndex changes, so the outgoing actor is detached and returned to
            // its own wait slot.
            RecoverOutput();

            m_currIndex = index;

            BuildPreviewList();
            isPreviewAndShow = IsCurrUnitHave() && CanPreview() && state == State.Preview;
            if (isPreviewAndShow)
            {
                EnterState(State.Preview);
                GetDisplayAnchor();
                ShowCurrentPreview();
            }

            if (UIUnitRelicCharge.Active)
            {
                UIUnitRelicCharge.Active.CloseUI(string.Empty);
            }
            RefreshCurAnimBG();
        }

        // resetRotation true turns the model's pivot to 180 degrees around Y whenever the player
        // picks a unit.
        RefreshOutput(m_currIndex, true);
        RefreshUnitChange();
        RefreshSkillSprite();
        UpdateCostumeUI();
        // A costume panel that was open is reopened for the new unit only if that unit has
        // costumes; otherwise it is closed.
        if (costumePanel.activeInHierarchy && prefabList.Count > 0)
        {
            OpenCostume();
        }
        else
        {
            CloseCostume();
        }

        //若是升级状态
        if (isPreviewAndShow)
        {
            DataManager.Active.TriggerEvent(DataManager.DataEventType.TrainUnitChange, null);
            featureBtn.SetActive(false);
        }

        // The feature button is also hidden while the first object of UI 13 is active in the
        // hierarchy.
        List<GameObject> relicCanvasList = new List<GameObject>();
        UIManager.Active.GetUIObjList(13, ref relicCanvasList);
        if (relicCanvasList.Count > 0 && relicCanvasList[0].activeInHierarchy)
        {
            featureBtn.SetActive(false);
        }

        RefreshDetailAttribute();

        TrainUnitData trainUnitData = m_unitDataList[m_currIndex];
        // The unlock entry is keyed by the troop's DBSaveId as a string.
        PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Troop, trainUnitData.data.DBSaveId.ToString(), false);
    }

    /// <summary>
    /// Same logic as the end of InitUIData, used after a selection change or a level-up reply.
    /// </summary>
    public void RefreshCurAnimBG()
    {
        if (IsTrainning())
        {
            UITrainControlBG.SwtichToTrainning();
            m_unitDataList[m_currIndex].actor.m_actionManager.Play("trainning_start");
            m_unitDataList[m_currIndex].actor.m_actionManager.PlayQueuedLoop("trainning_loop");
        }
        else
        {
            UITrainControlBG.SwitchToNormal();
            m_unitDataList[m_currIndex].actor.m_actionManager.PlayLoop(m_idleActionName);
        }
    }

    // 判断是否正在训练
    public bool IsTrainning()
    {
        CommandSlot commandSlot = LobbyNetworkManager.playerCommandSlot.GetCommandSlotByParam(Global.CommandSlotType.TroopLevelUp, GetAttributeData().Id, 0, 0, 0, string.Empty, string.Empty);

        return commandSlot != null;
    }

    public List<TrainUnitData> GetAttributeDataList()
    {
        return m_unitDataList;
    }

    /// <summary>
    /// Like the accessors that follow, returns null once m_currIndex is past the end instead of
    /// throwing.
    /// </summary>
    public TrainUnitData GetTrainUnitData()
    {
        if (m_currIndex >= m_unitDataList.Count)
        {
            return null;
        }
        else
        {
            return m_unitDataList[m_currIndex];
        }
    }

    public Tab_BuildingBase GetBuildingBase()
    {
        if (m_currIndex >= m_unitDataList.Count)
        {
            return null;
        }
        else
        {
            return m_unitDataList[m_currIndex].buildingBase;
        }
    }

    /// <summary>
    /// 获取兵种类型Id，如401
    /// </summary>
    /// <returns>The troop class I.</returns>
    public int GetTroopClassID()
    {
        return m_classId;
    }

    /// <summary>
    /// Compares with the server record, not the cached isHave. A missing troop record counts as not owned.
    /// </summary>
    public bool IsCurrUnitHave()
    {
        if (m_currIndex >= m_unitDataList.Count)
        {
            return false;
        }
        else
        {
            NwArmyTroop armyTroop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(m_unitDataList[m_currIndex].data.DBSaveId);
            return armyTroop != null && armyTroop.m_enable == 1;
        }
    }

    public Tab_UnitAttribute GetAttributeData()
    {
        if (m_currIndex >= m_unitDataList.Count)
        {
            return null;
        }
        else
        {
            return m_unitDataList[m_currIndex].data;
        }
    }

    public Tab_UnitAttribute GetNextAttributeData()
    {
        if (m_currIndex >= m_unitDataList.Count)
        {
            return null;
        }
        else
        {
            return m_unitDataList[m_currIndex].nextData;
        }
    }

    /// <summary>
    /// Returns the icon of the first skill in the job's skill list whose EquipEffectType is
    /// MilitaryTechnology, or 0 when none exists or the job has no skill entry.
    /// </summary>
    private int GetCommandSkillIconID()
    {
        Tab_UnitAttribute attriable = Active.GetAttributeData();
        if (attriable != null)
        {
            if (!ItemLogic.m_jobSkillMap.ContainsKey(attriable.DBSaveId))
            {
                return 0;
            }
            List<SkillItem> skilllist = ItemLogic.m_jobSkillMap[attriable.DBSaveId].m_skillList;

            foreach (SkillItem iter in skilllist)
            {
                Tab_Item item = TableManager.GetItemByID(iter.id);
                if (item != null && item.EquipEffectType == (int)CommandIndex.MilitaryTechnology)
                {
                    return item.HaveIcon;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// An icon id of 0 leaves the sprite's previous image in place.
    /// </summary>
    private void SetSkillIcon()
    {
        if (m_currIndex < m_unitDataList.Count)
        {
            NGUITools.SetActive(skillEmpty, false);
            NGUITools.SetActive(skillIcon.gameObject, true);
            int iconId = GetCommandSkillIconID();
            if (iconId != 0)
            {
                GlobalFunction.ChangeSpriteAtlas(skillIcon, iconId);
            }
        }
    }

    /// <summary>
    /// Keeps the first instance as Active; any later instance destroys its own game object.
    /// </summary>
    private void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
        else if (Active != this)
        {
            Destroy(gameObject);
            Debug.LogError("Error! Destroyed a second UITrainControl.");
        }
    }

    /// <summary>
    /// Only the debug scene builds the screen here; in normal use InitUIData does this.
    /// </summary>
    void Start()
    {
        if (GlobalFunction.GetUIManager().isDebug)
        {
            DebugInitUIData();
            CreateDisplayActors();
            RefreshOutput(m_currIndex);
        }
    }

    /// <summary>
    /// Restarts the idle loop on every visible actor whose action has ended, and on the preview
    /// actor. RefreshUnitChange re-fires the TrainUnitChange event each frame while m_isRespond is
    /// false. RefreshPreviewAndTrain also searches the hierarchy by path every frame.
    /// </summary>
    void Update()
    {
        foreach (TrainUnitData unitData in m_unitDataList)
        {
            if (unitData.actor != null && unitData.actor.gameObject.activeSelf && !unitData.actor.m_actionManager.m_isPlaying)
            {
                unitData.actor.m_actionManager.PlayLoop(m_idleActionName);
            }
        }

        if (actorPreview != null && actorPreview.gameObject.activeSelf && !actorPreview.m_actionManager.m_isPlaying)
        {
            actorPreview.m_actionManager.PlayLoop(m_idleActionName);
        }

        if (!m_isRespond)
        {
            RefreshUnitChange();
        }

        //状态刷新界面
        RefreshPreviewAndTrain();
        UpdateProgress();
    }

    #region 单位模型
    //移除当前构建出来的实际模型
    private void ClearActor()
    {
        foreach (TrainUnitData unitData in m_unitDataList)
        {
            if (unitData.actor)
            {
                unitData.actor.DestroySelf();
                GameObject.Destroy(unitData.actor.gameObject);
                unitData.actor = null;
            }
            if (unitData.build)
            {
                GameObject.Destroy(unitData.build);
                unitData.build = null;
            }
        }
        m_unitDataList.Clear();
        m_isRespond = false;
        m_currIndex = 0;
    }

    //获取用于显示人物模型的挂点
    private bool GetDisplayAnchor()
    {
        if (m_currIndex >= m_unitDataList.Count)
        {
            return false;
        }
        if (m_currModelAnchor)
        {
            m_currModelAnchor.SetActive(false);
        }
        for (int i = 0; i < m_currModelAnchorList.Count; i++)
        {
            if (m_currModelAnchorList[i].classId == m_classId)
            {
                m_currModelAnchor = m_currModelAnchorList[i].modelAnchor;
                m_currModelIndex = i;
            }
        }
        m_currModelAnchor.SetActive(true);
        //获取之前的升级人物的anchor
        if (m_upgradeModelAnchor)
        {
            m_upgradeModelAnchor.SetActive(false);
        }
        for (int i = 0; i < m_upgradeModelAnchorList.Count; i++)
        {
            if (m_upgradeModelAnchorList[i].classId == m_classId)
            {
                m_upgradeModelAnchor = m_upgradeModelAnchorList[i].modelAnchor;
                break;
            }
        }
        m_upgradeModelAnchor.SetActive(true);
        if (m_currModelAnchor == null || m_upgradeModelAnchor == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Keeps an existing actor when its name without "(Clone)" equals the prefab now required;
    /// otherwise it destroys the actor and loads a new one from Resources under Unit.Path. New
    /// actors start at their wait slot. The portrait is refreshed every call, tinted red when the
    /// unit is not owned, so index must be valid for unitIconList too.
    /// </summary>
    private void CreateDisplayActor(TrainUnitData unitData, int index)
    {
        if (unitData == null || unitData.data == null)
        {
            return;
        }


        string prefabName = GlobalFunction.GetMySelfPrefabName(unitData.data);
        if (unitData.actor != null && !IsBelongTo(unitData.actor.name, prefabName))
        {
            unitData.actor.DestroySelf();
            GameObject.Destroy(unitData.actor.gameObject);
            unitData.actor = null;
        }
        if (unitData.actor == null)
        {
            GameObject obj = (GameObject)Resources.Load(Unit.Path + prefabName);
            if (obj == null)
            {
                Debug.LogError(prefabName + " is not exist");
                return;
            }
            GameObject _instGo = (GameObject)GameObject.Instantiate(obj);

            unitData.actor = _instGo.GetComponent<Actor>();

            if (unitData.actor == null)
            {
                Debug.LogError(obj.name + " prefab instantiate error ");
                return;
            }

            //用于3d转2d时的举例计算
            unitData.actor.CreateManagersMini();
            if (index >= 0)
            {
                unitData.actor.transform.position = m_waitPosList[index];
            }
        }
        //更新被选中兵种的状态
        Tab_ActorPrefab ap = TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(unitData.data.Id));
        // The portrait comes from the actor-prefab row chosen for this attribute row, so it
        // changes when a level-up or costume swaps the prefab.
        GlobalFunction.ChangeSpriteAtlas(unitIconList[index], ap.Portrait);
        unitIconList[index].color = unitData.isHave ? Color.white : Color.red;
    }

    private void CreateDisplayActors()
    {
        for (int i = 0; i < m_unitDataList.Count; i++)
        {
            CreateDisplayActor(m_unitDataList[i], i);
        }
    }

    /// <summary>
    /// A null row leaves the current preview actor untouched.
    /// </summary>
    private void CreatePreviewActor(Tab_UnitAttribute _tabUnitAttriable)
    {
        if (_tabUnitAttriable != null)
        {
            string _perfabName = GlobalFunction.GetMySelfPrefabName(_tabUnitAttriable);
            CreatePreviewActor(_perfabName);
        }
    }
    //获取状态是预览时的预览单位（和正常及进阶方式目前想比较没有什么优势）
    public void CreatePreviewActor(string prefabName)
    {
        if (!string.IsNullOrEmpty(prefabName))
        {
            if (actorPreview != null)
            {
                actorPreview.DestroySelf();

                GameObject.Destroy(actorPreview.gameObject);
                actorPreview = null;
            }
            if (actorPreview == null)
            {
                GameObject obj = (GameObject)Resources.Load(Unit.Path + prefabName);
                if (obj == null)
                {
                    Debug.LogError(prefabName + " preview is not exist");
                    return;
                }
                GameObject _instGo = (GameObject)GameObject.Instantiate(obj);

                actorPreview = _instGo.GetComponent<Actor>();
                if (actorPreview == null)
                {
                    Debug.LogError(obj.name + " prefab instantiate error ");
                    return;
                }
                //用于3d转2d时的举例计算
                actorPreview.CreateManagersMini();
            }
        }
    }
    #endregion

    /// <summary>
    /// 设置会记住上一次的默认选中单位
    /// </summary>
    /// <param name="unitId"></param>
    public static void SetDefaultIndexByUnitId(int unitId)
    {
        Tab_UnitAttribute attribute = TableManager.GetUnitAttributeByID(unitId);
        Tab_DBArmyTroopSave saveTable = TableManager.GetDBArmyTroopSaveByID(attribute.DBSaveId);
        List<NwArmyTroop> armyList = LobbyNetworkManager.playerArmyTroop.GetArmyTroopListByClass(saveTable.UnitSaveId);
        int newDefaultIndex = 0;

        for (int i = 0; i < armyList.Count; i++)
        {
            if (armyList[i].m_UnitAttributeid == unitId)
            {
                newDefaultIndex = i;
                break;
            }
        }

        DefaultIndex = newDefaultIndex;
    }

    #region 逻辑运行时提供的界面
    //设置训练面板状态 
    public void RefreshUnitChange()
    {
        if (DataManager.Active)
        {
            DataManager.Active.TriggerEvent(DataManager.DataEventType.TrainUnitChange, ((int)0));
        }

        Tab_UnitAttribute _unitAttribute = GetAttributeData();

        if (_unitAttribute != null)
        {
            //兵种名称
            Tab_DBArmyTroopSave _unitSave = TableManager.GetDBArmyTroopSaveByID(_unitAttribute.DBSaveId);

            shortInfo.text = Global.GetString(_unitSave.Description);
        }

        ShowRankStars();
    }
    #endregion

    /// <summary>
    /// Builds troops that carry only an attribute Id from the inspector list, for the debug scene.
    /// </summary>
    private void DebugInitUIData()
    {
        List<NwArmyTroop> armyTroopList = new List<NwArmyTroop>();
        foreach (int attributeId in m_AttributeIdList)
        {
            NwArmyTroop armyTroop = new NwArmyTroop();
            armyTroop.m_UnitAttributeid = (short)attributeId;
            armyTroopList.Add(armyTroop);
        }

        InitTrainUnitData(armyTroopList);
    }

    /// <summary>
    /// Unity appends "(Clone)" to instantiated objects, so "Knight(Clone)" matches the prefab name
    /// "Knight".
    /// </summary>
    private bool IsBelongTo(string objName, string prefabName)
    {
        string name = objName.Replace("(Clone)", string.Empty);

        if (name == prefabName)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #region 训练界面初始化
    //初始化数据
    private void InitTrainUnitData(List<NwArmyTroop> armyTroopList)
    {
        m_unitDataList.Clear();

        Dictionary<int, Tab_DBArmyTroopSave> _dbArmyTroopSaveDict = TableManager.GetDBArmyTroopSave();

        int curIndex = 0;

        //首先通过武将类型筛选存储了相应DBArmytroopSetTable数据
        //    1.获取已经存在的单位类型（这里不包含未解锁和未购买的）
        //    这只是获取了武将class下的所有单位，还没有按出门筛序
        foreach (KeyValuePair<int, Tab_DBArmyTroopSave> _dbArmyTroopSaveKey in _dbArmyTroopSaveDict)
        {
            Tab_DBArmyTroopSave _dbArmyTroopSaveById = _dbArmyTroopSaveKey.Value;

            if (_dbArmyTroopSaveById.Validity == 0)
                continue;

            //通过ArmyTroopSaveId 来做区分（同兵种对应的TroopSaveId（重复次数最多的以Id前3位为参考，DB第一字段为UnitAttribute Id））
            if (_dbArmyTroopSaveById.UnitSaveId == m_classId)
            {
                TrainUnitData trainUnitData = new TrainUnitData();
                bool isAlreadyHave = false;
                NwArmyTroop _armyTroopbyArmytroopSaveId = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(_dbArmyTroopSaveById.Id);
                if (_armyTroopbyArmytroopSaveId != null && _armyTroopbyArmytroopSaveId.m_enable == 1)
                {
                    isAlreadyHave = true;

                    trainUnitData.itemSacristyId = _armyTroopbyArmytroopSaveId.itemSacristyId;
                    trainUnitData.itemSacristyCount = _armyTroopbyArmytroopSaveId.itemSacristyCount;
                    trainUnitData.itemCommondId = _armyTroopbyArmytroopSaveId.itemCommondId;

                    InitTrainUnitDataSub(ref trainUnitData, _armyTroopbyArmytroopSaveId.m_UnitAttributeid, isAlreadyHave);
                }
                // 没有在服务器返回而采用DBSave表内的获取
                if (!isAlreadyHave)
                {
                    Dictionary<int, Tab_BuildingBase> _buildingBaseDict = TableManager.GetBuildingBase();
                    foreach (KeyValuePair<int, Tab_BuildingBase> _buildingBaseKey in _buildingBaseDict)
                    {
                        if (_buildingBaseKey.Value.DbIndex == _dbArmyTroopSaveById.Id)
                        {
                            trainUnitData.buildingBase = _buildingBaseKey.Value;
                            break;
                        }
                    }
                    InitTrainUnitDataSub(ref trainUnitData, _dbArmyTroopSaveById.UnitAttributeId, isAlreadyHave);
                }

                curIndex++;
            }//if
        }//上个循环中获取了指定兵种的拥有的和未拥有的兵种
        m_unitDataList.Sort(CompareFunc);
        SetDefaultUnitIdx();
    }//InitTrainUnitData()

    /// <summary>
    /// DefaultIndex wins when it is 0 or more, and it is not compared with the list size here.
    /// Otherwise the entry whose DBSaveId equals the class id is chosen, and failing that, entry 0.
    /// The checkbox is ticked only if the index fits unitCBList.
    /// </summary>
    private void SetDefaultUnitIdx()
    {
        m_currIndex = 0;
        if (DefaultIndex >= 0)
        {
            m_currIndex = DefaultIndex;
        }
        else
        {
            for (int i = 0; i < m_unitDataList.Count; i++)
            {
                if (m_unitDataList[i].data.DBSaveId == m_classId)
                {
                    m_currIndex = i;
                    break;
                }
            }
        }
        if (m_currIndex >= 0 && m_currIndex < unitCBList.Count)
        {
            unitCBList[m_currIndex].isChecked = true;
        }
    }

    /// <summary>
    /// Entries whose attribute row does not exist are never added, so the list can be shorter than
    /// the number of matching save rows. isNew is read from the unlock data only for owned units.
    /// </summary>
    private void InitTrainUnitDataSub(ref TrainUnitData trainData, int attributeId, bool isHave)
    {
        trainData.data = TableManager.GetUnitAttributeByID(attributeId);

        trainData.isHave = isHave;

        if (isHave)
        {
            trainData.isNew = LobbyNetworkManager.playerUnlock.SoldierIsNew(trainData.data.DBSaveId);
        }
        else
        {
            trainData.isNew = false;
        }

        if (trainData.data != null)
        {
            trainData.nextData = TableManager.GetUnitAttributeByID(attributeId + 1);

            m_unitDataList.Add(trainData);
        }
    }

    //刷新数据
    private void RefreshTrainUnitData()
    {
        for (int i = 0; i < m_unitDataList.Count; i++)
        {
            TrainUnitData trainData = m_unitDataList[i];

            if (trainData.data != null)
            {
                int dbSaveID = trainData.data.DBSaveId;

                NwArmyTroop armyTroop = LobbyNetworkManager.playerArmyTroop.GetArmyTroopById(dbSaveID);
                if (armyTroop != null)
                {
                    trainData.data = TableManager.GetUnitAttributeByID((int)armyTroop.m_UnitAttributeid);
                    trainData.isHave = armyTroop.m_enable == 1;

                    if (trainData.isHave)
                    {
                        trainData.isNew = LobbyNetworkManager.playerUnlock.SoldierIsNew(trainData.data.DBSaveId);
                    }
                    else
                    {
                        trainData.isNew = false;
                    }

                    trainData.nextData = TableManager.GetUnitAttributeByID(armyTroop.m_UnitAttributeid + 1);
                }
            }

            Tab_ActorPrefab ap = TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(trainData.data.Id));
            GlobalFunction.ChangeSpriteAtlas(unitIconList[i], ap.Portrait);
            unitIconList[i].color = trainData.isHave ? Color.white : Color.red;
        }
    }

    /// <summary>
    /// Compares the two ids with their last two digits dropped; for example, 40103 and 40199 both
    /// give 401 and match.
    /// </summary>
    private bool IsAlreadyHave(int unitIdInitLevel, int unitId)
    {
        int sideIdInitLevel = unitIdInitLevel / 100;
        int unitSideId = unitId / 100;

        if (sideIdInitLevel == unitSideId)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
	#endregion

    //主城转其他界面恢复(无视状态)
    private void RecoverOutput()
    {
        if (m_currIndex >= m_unitDataList.Count)
        {
            return;
        }
        if (m_unitDataList[m_currIndex].actor == null)
        {
            return;
        }
        TrainUnitData unitData = m_unitDataList[m_currIndex];
        unitData.actor.m_actionManager.m_isPlaying = false;
        unitData.actor.transform.parent = null;
        unitData.actor.gameObject.transform.localScale = new Vector3(1, 1, 1);
        unitData.actor.transform.position = m_waitPosList[m_currIndex];
    }

    /// <summary>
    /// 处理 切换 兵种 兵种图 出现的问题
    /// 
    /// </summary>
    void LateUpdate()
    {
        RefreshOutput(m_currIndex);
        if (m_isNeedInit)
        {
            if (m_currIndex >= m_unitDataList.Count)
            {
                return;
            }

            TrainUnitData unitData = m_unitDataList[m_currIndex];
        }
    }

    /// <summary>
    /// Works on m_currIndex and parents the actor to m_currModelAnchor, so GetDisplayAnchor must
    /// have run first. The anchor distance is divided by (768 / activeHeight) times the resolution
    /// ratio, then multiplied by the visible camera height. For example, distance 10 with
    /// activeHeight 1536 and no UI scaling gives 10 / 0.5 = 20; a rect with y 0.1 and height 0.8
    /// then gives 20 × 0.8 = 16.
    /// </summary>
    private void RefreshOutput(int index, bool resetRotation = false)
    {
        if (m_currIndex >= m_unitDataList.Count)
        {
            return;
        }

        TrainUnitData unitData = m_unitDataList[m_currIndex];

        //创建兵种显示
        CreateDisplayActor(unitData, m_currIndex);

        unitData.actor.transform.parent = m_currModelAnchor.transform;
        unitData.actor.transform.rotation = m_currModelAnchor.transform.rotation;
        unitData.actor.gameObject.transform.localScale = new Vector3(1, 1, 1);

        if (resetRotation)
        {
            unitData.actor.m_uiPivotObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        float distance = m_currModelAnchorList[m_currModelIndex].distance;

        UIRoot uiRoot = camera2D.transform.parent.GetComponent<UIRoot>();

        float ratio = Global.UiNeedScale ? GlobalFunction.GetResolutionRatio() : 1f;
        float scale = 768f / uiRoot.activeHeight;

        float unitDistance = scale * ratio;
        distance /= unitDistance;


        // rectBottom is the visible height clamped to the screen. With y 0.3 and height 0.9 the
        // sum 1.2 exceeds 1, so 1 − 0.3 = 0.7 is used.
        float rectY = cameraModel3D.rect.y > 0 ? cameraModel3D.rect.y : 0;
        float rectHeight = cameraModel3D.rect.height > 1 ? 1f : cameraModel3D.rect.height;
        float rectBottom = rectY + rectHeight > 1f ? 1f - rectY : rectHeight;

        distance *= rectBottom;

        GlobalFunction.Change3DObjInto2D(cameraModel3D, camera2D, unitData.actor.transform, modelPos.position, distance);

        // The "Cube" child is looked up once per anchor, cached, and hidden on every refresh.
        if (m_currModelAnchorList[m_currModelIndex].m_mask == null)
        {
            m_currModelAnchorList[m_currModelIndex].m_mask = m_currModelAnchor.transform.FindChild("Cube");
        }
        m_currModelAnchorList[m_currModelIndex].m_mask.gameObject.SetActive(false);


        //创建升级显示
        if (actorPreview)
        {
            actorPreview.gameObject.SetActive(true);
            actorPreview.transform.parent = m_upgradeModelAnchor.transform;
            actorPreview.transform.localScale = new Vector3(1, 1, 1);

            float preDistance = m_currModelAnchorList[m_currModelIndex].distance;
            preDistance /= unitDistance;


            float preRectY = cameraPreModel3D.rect.y > 0 ? cameraPreModel3D.rect.y : 0;
            float preRectHeight = cameraPreModel3D.rect.height > 1 ? 1f : cameraPreModel3D.rect.height;
            float preRectBottom = preRectY + preRectHeight > 1f ? 1f - preRectY : preRectHeight;

            preDistance *= preRectBottom;

            GlobalFunction.Change3DObjInto2D(cameraPreModel3D, camera2D, actorPreview.transform, preModelPos, preDistance);
        }
    }

    /// <summary>
    /// Multiplies the current scale by 0.7, so each call compounds: 1, then 0.7, then 0.49.
    /// </summary>
    private void ScaleToFit(Actor actor)
    {
        Vector3 scale = actor.transform.localScale;
        float radio = 0.7f;
        actor.transform.localScale = new Vector3(scale.x * radio, scale.y * radio, scale.z * radio);
    }

    /// <summary>
    /// Lets the unit list stop dragging when its content already fits the panel.
    /// </summary>
    private void PreDeal()
    {
        UIDraggablePanel dragPanel = m_dragPanel.GetComponent<UIDraggablePanel>();
        if (dragPanel)
            dragPanel.disableDragIfFits = true;
    }

    #region 按钮方法
    /// <summary>
    /// Turns off this screen's cameras while the skill panel is shown over it.
    /// </summary>
    public void OpenSkill()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_U0208_UnitSkillPanel, false, true);
        EnableCamera(false);
    }


    private void OpenRelic()
    {
        featureBtn.SetActive(false);
        GlobalFunction.GetUIManager().SetUIActive(13, false, true);
    }

    /// <summary>
    /// Works only for units without a server record, because only those entries receive a
    /// buildingBase.
    /// </summary>
    public void ViewRebuildUI()
    {
        Tab_BuildingBase builidngBase = GetBuildingBase();
        if (builidngBase != null && UiSlgManager.Active != null)
        {
            UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
            UiSlgManager.Active.OnButtonReBuild(string.Empty + builidngBase.ID);
        }
    }

    /// <summary>
    /// The child path, including its trailing space, must match the hierarchy name exactly, since
    /// the lookup runs from Update every frame.
    /// </summary>
    public void RefreshPreviewAndTrain()
    {
        TriggerByData trigger = gameObject.transform.FindChild("UI_Root/2D Camera/Character Attribute Panel ").GetComponent<TriggerByData>();
        trigger.TrainControlPreviewAndTrain();
    }

    /// <summary>
    /// Plays the panel's appear animation and fills the description from the current attribute
    /// row's UnitFeature string.
    /// </summary>
    public void OnTroopFeature()
    {
        featureBtn.SetActive(false);
        troopFeature.SetActive(true);
        featureAnim = ActiveAnimation.Play(troopFeature.transform.FindChild("Child").animation,
                                          "InformationPanel_Appear", AnimationOrTween.Direction.Forward);

        Tab_UnitAttribute attriable = Active.GetAttributeData();
        if (attriable != null)
        {
            UILabel featureLabel = troopFeature.transform.FindChild("Child/Feature Description").GetComponent<UILabel>();
            if (featureLabel)
            {
                featureLabel.text = Global.GetString(attriable.UnitFeature);
            }
        }
    }

    /// <summary>
    /// Ignored while the panel is animating or already hidden. When the disappear animation ends,
    /// HideTroopFeature is called by name, so that method must keep its name.
    /// </summary>
    public void CloseTroopFeature()
    {
        if (featureAnim != null && featureAnim.isPlaying || !troopFeature.gameObject.activeSelf) return;
        featureAnim = ActiveAnimation.Play(troopFeature.transform.FindChild("Child").animation,
                                            "InformationPanel_Disappear", AnimationOrTween.Direction.Forward);
        featureAnim.eventReceiver = this.gameObject;
        featureAnim.callWhenFinished = "HideTroopFeature";
    }

    public void HideTroopFeature()
    {
        troopFeature.SetActive(false);
        featureBtn.SetActive(true);
    }

    /// <summary>
    /// Resets the build state, closes UI 1 and the skill panel, then restores the general unit UI.
    /// </summary>
    private void CloseUi()
    {
        UiSlgBuildManager.SetState(UiSlgBuildManager.State.None);
        GlobalFunction.GetUIManager().CloseUI(1, true);
        GlobalFunction.GetUIManager().CloseUI(UIInfo.UI_U0208_UnitSkillPanel, true);

        UIUnitGeneral.RecoverUI();
    }
    #endregion

    /// <summary>
    /// Also forwards the flag to the background's cameras when the background instance exists.
    /// </summary>
    public void EnableCamera(bool isEnable)
    {
        camera2D.enabled = isEnable;
        cameraModel3D.enabled = isEnable;
        cameraPreModel3D.enabled = isEnable;

        if (UITrainControlBG.Active)
        {
            UITrainControlBG.Active.EnableCamera(isEnable);
        }
    }

    /// <summary>
    /// Compares CostumeAvailability as text, so a value of 10 sorts before 9 because '1' comes
    /// before '9'.
    /// </summary>
    public static int SortByRank(Tab_ActorPrefab a, Tab_ActorPrefab b)
    {
        return String.Compare(a.CostumeAvailability.ToString(), b.CostumeAvailability.ToString());
    }

    /// <summary>
    /// Collects actor prefabs with CostumeAvailability above 0 for the current troop. The soul-gem
    /// count gets a green colour prefix when at least one costume is affordable; for example, 300
    /// gems with costs of 500 and 250 turns it green.
    /// </summary>
    private void UpdateCostumeUI()
    {
        Tab_UnitAttribute attribute = GetAttributeData();

        prefabList.Clear();
        int sg = LobbyNetworkManager.playerRes.GetResNum(PlayerRes.RES_TYPE.SOUL_GEM);
        bool hasEnough = false;
        foreach (Tab_ActorPrefab ap in TableManager.GetActorPrefab().Values)
        {
            if (ap.CostumeAvailability > 0 && ap.DBSaveId == attribute.DBSaveId)
            {
                prefabList.Add(ap);
                if (ap.Cost <= sg)
                {
                    hasEnough = true;
                }
            }
        }

        prefabList.Sort(SortByRank);
        string str = (hasEnough ? GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive) : string.Empty) + sg;
        stockNum.text = str;
    }

    /// <summary>
    /// Needs prefabList to be non-empty, since it previews the first costume after sorting.
    /// </summary>
    private void OpenCostume()
    {
        Tab_ActorPrefab actorPrefab = TableManager.GetActorPrefabByID(prefabList[0].Id);
        CreatePreviewActor(actorPrefab.ActorPrefab);
        NGUITools.SetActive(featureBtn, false);

        OperateCostumeUI(true);
    }

    /// <summary>
    /// Shows the feature button again only when the feature panel is hidden.
    /// </summary>
    public void CloseCostume()
    {
        if (!troopFeature.gameObject.activeSelf)
        {
            NGUITools.SetActive(featureBtn, true);
        }
        OperateCostumeUI(false);
    }

    /// <summary>
    /// Swaps the attribute panel for the costume panel and opens or closes UI 31 along with it.
    /// </summary>
    private void OperateCostumeUI(bool open)
    {
        NGUITools.SetActive(characterAttributePanel, !open);
        NGUITools.SetActive(costumePanel, open);
        NGUITools.SetActive(upgradeModelPreviewRoot, open);


        if (open)
        {
            GlobalFunction.GetUIManager().SetUIActive(31, false, true);
        }
        else
        {
            GlobalFunction.GetUIManager().CloseUI(31, true);
        }
    }

    /// <summary>
    /// Removes the preview actor, switches to the costume preview and hides the unit list and
    /// attribute panel. It then starts the forge animation, whose length becomes the slider's total
    /// time with elapsed time reset to 0.
    /// </summary>
    public void ShowCostumePreview(UISlider exchangeProgress)
    {
        DestroyPreviewActor();
        NGUITools.SetActive(upgradeModelPreviewRoot, false);
        NGUITools.SetActiveSelf(upgradeModelPreviewRoot, true);
        NGUITools.SetActive(costumePreviewRoot, true);
        smithSlider = exchangeProgress;

        NGUITools.SetActive(m_dragPanel, false);
        NGUITools.SetActive(characterAttributePanel, false);

        totalTime = SmithPlayForge();
        deltaTime = 0;
    }

    private void DestroyPreviewActor()
    {
        if (actorPreview != null)
        {
            actorPreview.DestroySelf();

            GameObject.Destroy(actorPreview.gameObject);
            actorPreview = null;
        }
    }

    /// <summary>
    /// Defers the costume UI reset to the next Update through the flag and plays the upgrade effect
    /// if this troop is selected.
    /// </summary>
    public void HandleBuyCostume(NwArmyTroop armyTroop)
    {
        needUpdateCostumeData = true;
        RefreshUIData(armyTroop, true);
    }
    #region Rank Star
    /// <summary>
    /// Falls back to the attribute row's Prefab when the looked-up prefab row is missing. Stars
    /// below the prefab's Rank are shown, so Rank 3 with five stars shows the first three, and the
    /// parent grid is asked to reposition. The first star is read directly, so rankStars must not
    /// be empty.
    /// </summary>
    public void ShowRankStars()
    {
        Tab_UnitAttribute attribute = GetAttributeData();

        if (attribute != null)
        {
            int prefabId = GlobalFunction.GetMySelfPrefabID(attribute);
            Tab_ActorPrefab prefab = TableManager.GetActorPrefabByID(prefabId);

            if (prefab == null)
            {
                prefab = TableManager.GetActorPrefabByID(attribute.Prefab);
            }

            if (prefab != null)
            {
                for (int i = 0; i < rankStars.Count; i++)
                {
                    GlobalFunction.ChangeSpriteAtlas(rankStars[i], prefab.RankType);
                    rankStars[i].gameObject.SetActive(i < prefab.Rank);
                }

                rankStars[0].transform.parent.GetComponent<UIGrid>().repositionNow = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// Opens the achievement view only for a positive, unfinished UnlockAchievement, and turns this
    /// screen's cameras off while it is shown.
    /// </summary>
    public void ShowUnlockAchievement()
    {
        int achivementId = 0;
        Tab_DBArmyTroopSave table = TableManager.GetDBArmyTroopSaveByID(GetAttributeData().DBSaveId);
        achivementId = table.UnlockAchievement;

        if (achivementId > 0 && !PlayerAchievement.Inst.IsFinishedAchievement(achivementId))
        {
            List<int> achievementId = new List<int>();
            achievementId.Add(achivementId);
            UIPlayerAchievement.Inst.SelectAchievementAchievementId(achievementId);
            EnableCamera(false);
        }
    }

    #region DetailAttribute
    /// <summary>
    /// Starts the opening animation and refreshes the values right away, while the grid is still
    /// hidden.
    /// </summary>
    private void ShowDetailAttribute()
    {
        StartCoroutine(StartShowDetailAttribute());
        RefreshDetailAttribute();
    }

    /// <summary>
    /// Hides the normal node and buttons, plays the scale-up and move-up animations, and after 0.5
    /// s reveals the grid and close button.
    /// </summary>
    public IEnumerator StartShowDetailAttribute()
    {
        normalNode.SetActive(false);
        detailAtrributeOther.SetActive(false);
        detailAttributeCloseBtn.SetActive(false);
        detailAttributeInfoBtn.SetActive(false);

        ActiveAnimation.Play(detailBGAnim, "Frame_ScaleUp", AnimationOrTween.Direction.Forward);
        ActiveAnimation.Play(detailAtrributeAnim, "Upgrade_Attribute_MoveUp", AnimationOrTween.Direction.Forward);

        yield return new WaitForSeconds(.5f);

        detailAtrributeOther.SetActive(true);
        detailAttributeCloseBtn.SetActive(true);
    }

    private void HideDetailAttribute()
    {
        StartCoroutine(StartEndDetailAttribute());
    }

    /// <summary>
    /// Mirrors the opening: it hides the grid, plays the reverse animations and calls
    /// CloseDetailAttribute after 0.5 s.
    /// </summary>
    public IEnumerator StartEndDetailAttribute()
    {
        detailAtrributeOther.SetActive(false);
        detailAttributeCloseBtn.SetActive(false);

        ActiveAnimation.Play(detailBGAnim, "Frame_ScaleDown", AnimationOrTween.Direction.Forward);
        ActiveAnimation.Play(detailAtrributeAnim, "Upgrade_Attribute_MoveDown", AnimationOrTween.Direction.Forward);

        yield return new WaitForSeconds(.5f);

        CloseDetailAttribute();
    }

    /// <summary>
    /// Each label shows a value followed by "%". Death comes from the unit attribute row and the
    /// others from its public attribute row; a missing public row leaves the labels as they were.
    /// </summary>
    private void RefreshDetailAttribute()
    {
        Transform gridTran = detailAtrributeOther.transform.FindChild("Grid");
        Tab_PublicAttribute attri = TableManager.GetPublicAttributeByID(GetAttributeData().PublicAttribute);

        if (attri != null)
        {
            gridTran.FindChild("1_CriticalRate/Label_Num").GetComponent<UILabel>().text = attri.CritRate.ToString() + "%";
            gridTran.FindChild("2_CriticalDamage/Label_Num").GetComponent<UILabel>().text = attri.CritDamage.ToString() + "%";
            gridTran.FindChild("3_Dodge/Label_Num").GetComponent<UILabel>().text = attri.Dodge.ToString() + "%";
            gridTran.FindChild("4_DefensePhy/Label_Num").GetComponent<UILabel>().text = attri.DefPhyMelee.ToString() + "%";
            gridTran.FindChild("5_DefenseShoot/Label_Num").GetComponent<UILabel>().text = attri.DefPhyRange.ToString() + "%";
            gridTran.FindChild("6_DefenseMagic/Label_Num").GetComponent<UILabel>().text = attri.DefMagic.ToString() + "%";
            gridTran.FindChild("7_Death/Label_Num").GetComponent<UILabel>().text = GetAttributeData().Death.ToString() + "%";
            gridTran.FindChild("8_DamageResist/Label_Num").GetComponent<UILabel>().text = attri.Offset.ToString() + "%";
        }
    }

    /// <summary>
    /// Recovering the two opening animations returns them to their start, so the next open plays
    /// from the beginning.
    /// </summary>
    private void CloseDetailAttribute()
    {
        normalNode.SetActive(true);
        detailAtrributeOther.SetActive(false);
        detailAttributeCloseBtn.SetActive(false);
        detailAttributeInfoBtn.SetActive(true);

        ActiveAnimation.Recover(detailBGAnim, "Frame_ScaleUp");
        ActiveAnimation.Recover(detailAtrributeAnim, "Upgrade_Attribute_MoveUp");
    }
    #endregion

    #region Smith
    /// <summary>
    /// Caches the guider on first use and initialises its action manager whenever it is missing.
    /// </summary>
    private ActionManagerGuider GetGuider()
    {
        if (Guider == null)
        {
            Guider = costumePreviewGO.GetComponent<ActionManagerGuider>();
        }

        if (Guider.m_actionManager == null)
        {
            Guider.InitActionManager();
        }

        return Guider;
    }

    /// <summary>
    /// Removes the handler before adding it, so repeated forges do not register duplicate
    /// callbacks. Only the forge length is returned, so the slider fills during the forge and not
    /// the end action. Without a guider it returns 0.
    /// </summary>
    private float SmithPlayForge()
    {
        ActionManagerGuider guider = GetGuider();

        if (guider && guider.m_actionManager)
        {
            guider.m_actionManager.ActionOverEvent -= SmithActionOver;
            guider.m_actionManager.Play("Blacksmith_NPC_soul_forge");
            guider.m_actionManager.PlayQueued("Blacksmith_NPC_soul_end");
            guider.m_actionManager.ActionOverEvent += SmithActionOver;
            return guider.m_actionManager.GetActionLength("Blacksmith_NPC_soul_forge");
        }

        return 0;
    }

    /// <summary>
    /// The end action calls AfterPlayAction; any other finished action, including the forge, calls
    /// AfterForge.
    /// </summary>
    private void SmithActionOver(string name)
    {
        if (name.Equals("Blacksmith_NPC_soul_end"))
        {
            UIArmyTroopCostume.Active.AfterPlayAction();
        }
        else
        {
            UIArmyTroopCostume.Active.AfterForge();
        }
    }

    /// <summary>
    /// The slider shows elapsed time divided by total; for example, 1 s of a 2 s forge gives 0.5.
    /// Once elapsed time passes the total, the slider is no longer updated, and with a total of 0
    /// it is never set.
    /// </summary>
    private void UpdateProgress()
    {
        if (needUpdateCostumeData)
        {
            needUpdateCostumeData = false;
            UpdateCostumeUI();
            CloseCostume();

            NGUITools.SetActive(upgradeModelPreviewRoot, false);
            NGUITools.SetActive(costumePreviewRoot, false);
            NGUITools.SetActive(m_dragPanel, true);
        }

        if (smithSlider != null)
        {
            deltaTime += Time.deltaTime;

            if (deltaTime <= totalTime)
            {
                smithSlider.sliderValue = deltaTime / totalTime;
            }
        }
    }
    #endregion

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so 1 to 3 souls are spawned. Each
    /// starts under a random child of SoulStart and tweens, in that child's local space, to a
    /// random child of SoulEnd over the given time.
    /// </summary>
    public void PlaySoul(float time)
    {
        string path = soulPaths[UnityEngine.Random.Range(0, soulPaths.Length)];
        GameObject go = (GameObject)Resources.Load(path);
        int num = UnityEngine.Random.Range(1, 4);
        while (num > 0)
        {
            int start = UnityEngine.Random.Range(0, SoulStart.childCount);
            int end = UnityEngine.Random.Range(0, SoulEnd.childCount);
            GameObject startObj = SoulStart.GetChild(start).gameObject;
            GameObject endObj = SoulEnd.GetChild(end).gameObject;

            GameObject soul = NGUITools.AddChild(startObj, go, false);
            Vector3 pos = startObj.transform.InverseTransformPoint(endObj.transform.position);
            TweenPosition.Begin(soul, time, pos);
            num--;
        }
    }
}
