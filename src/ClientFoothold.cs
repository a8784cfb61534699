/*
 * Drives everything drawn on one map foothold: its explore progress bar and icon, the badge and
 * trigger objects above the building, its resource models, the build progress bar with a walking
 * blacksmith, and its name label. Unity calls Update and LateUpdate every frame. Update runs the
 * explore-bar state machine, the boost pulse, the construction animation and building-change
 * checks. LateUpdate turns the floating items to face the camera and refreshes their triggers.
 * Most work keys off the shared data record: m_id picks scene paths and animations, and
 * m_currentBuildId picks table rows. Awake must cache the head node before any head-positioned
 * item is placed.
 */
using System.Collections.Generic;
using VelbeRio.Table;
using UnityEngine;

public class ClientFoothold : MonoBehaviour
{
    /// <summary>
    /// Foothold record this component renders. m_id selects hard-coded scene paths and animations,
    /// m_currentBuildId keys every building-table lookup, and m_linkFT holds the ids of adjacent
    /// footholds as bytes.
    /// </summary>
    public NwFoothold data = new NwFoothold();
    public GameObject m_obj = null;
    public GameObject m_nodeObj = null;
    public GameObject m_shadow = null;
    public Color m_color = Color.red;
    public GameObject m_vipUnlockTip = null;
    public bool m_isInVipUnlocking = false;
    private GameObject m_numText = null;
    /// <summary>
    /// Awake sets this to true, so OnDrawGizmos draws its marker cube only in the editor before the
    /// object has awakened.
    /// </summary>
    private bool isRuntime = false;            //是否开始运行时
    private GameObject UiItem = null;
    private GameObject UIExploreCount = null;
    public GameObject UIExploreIcon = null;
    public GameObject UIFightState = null;
    private GameObject UIFightStateDis = null;
    private GameObject UIFightStateAni = null;
    private float curFightStateTime = 0f;
    //0:普通建筑 1：Explore 2：Barbarians 3:Boss
    private UiSlgBaseManager.ExploreIconType ExploreIconType = UiSlgBaseManager.ExploreIconType.Normal;
    /// <summary>
    /// Default threshold in seconds. SetNvNFightStateItem overwrites it, and UpdateFightStateUI
    /// fires one NvN data refresh when the accumulated fight-state time crosses it.
    /// </summary>
    private float fightStateUpdateTime = 4f;
    public bool isBoost = false;
    public bool isExploring = false;
    private UILabel m_label = null;
    /// <summary>
    /// Effect objects handed over through AddBoostEffect. RemoveBoostEffect destroys every non-null
    /// entry and then clears the list.
    /// </summary>
    List<GameObject> boostEffectList = new List<GameObject>();
    private bool m_IsSelect = false;
    private Transform m_Mesh_Node_Head = null;
    /// <summary>
    /// World offset from the foothold to its head bind node, captured once in Awake. It stays zero
    /// when no head node is found, and items placed through NodeHeadDefalutPos then sit at the
    /// foothold origin.
    /// </summary>
    private Vector3 NodeHeadDefaultFhPos = Vector3.zero;
    private GameObject m_nvnNodeStatus = null;
    /// <summary>
    /// Building id from the last UpdateBuildingChange run. Update passes isForce false, so the full
    /// refresh repeats only when m_currentBuildId changes. The initial 0 makes the first frame run
    /// for any nonzero id.
    /// </summary>
    private int lastBuildingId = 0;
    Transform m_nodeRoot = null;
    GameObject m_selectCursor = null;
    GameObject UpgradeModel = null;
    GameObject FreeChestModel = null;
    /// <summary>
    /// The four m_Res lists are parallel: one index describes one resource entry across model,
    /// function index, text and effect. Every add and remove touches all four. Index 0 is the entry
    /// that the upgrade model and selection hide and show.
    /// </summary>
    List<GameObject> m_ResModleList = new List<GameObject>();
    List<int> m_ResModleFunIndexList = new List<int>();
    List<string> m_ResTextList = new List<string>();
    List<GameObject> m_ResDisEffectList = new List<GameObject>();
    GameObject buildProgress = null;
    UILabel buildProgressTime = null;
    UISlider buildProgressBar = null;
    /// <summary>
    /// Asks the active game whether this foothold's record counts as effective. The component keeps
    /// no state of its own for this.
    /// </summary>
    public bool effective
    {
        get
        {
            return SlgGame.Active.IsEffective(data);
        }
    }
    GameObject entranceLight = null;
    GameObject transportTrigger = null;
    GameObject moveTrigger = null;
    /// <summary>
    /// Set while the move trigger plays its gather animation. It stops RemoveMoveTrigger from
    /// restarting the animation, and it tells UpdateMoveTrigger to destroy the object once playback
    /// ends.
    /// </summary>
    bool isMoveTriggerDestorying = false;
    GameObject updateTrigger = null;
    /// <summary>
    /// Makes the UpdateTrigger child lookup happen only once, even when no such child exists.
    /// </summary>
    bool needFindUpdateTrigger = true;
    public bool isShowingUpdateTrigger = false;
    GameObject cityUpgradableTrigger = null;

    GameObject bossRushTrigger = null;

    GameObject ladderTrigger = null;
    #region advanced explore progress bar
    private enum EXPLORE_PROGRESS_STATE
    {
        NONE,
        APPEAR,
        UPDATE,
        PROGRESS_FULL,
        FORCE_CHANGE,//橙->红
        CLEAR,
        IDLE,
    }
    EXPLORE_PROGRESS_STATE progressState = EXPLORE_PROGRESS_STATE.NONE;
    /// <summary>
    /// cur* fields describe the state after the change and last* fields the state before it. The
    /// bar first fills from lastCount to lastCount+1 out of lastMaxCount, then switches to the cur
    /// values if ownership changed.
    /// </summary>
    private int curCount;
    private int curMaxCount;
    private bool curIsMyForce;
    private int lastCount;
    private int lastMaxCount;
    private bool lastIsMyForce;
    private bool isChanged;
    private UISlider curSlider;
    private UISlider slider1;
    private UISlider slider2;
    private GameObject clearEffect;
    private GameObject fullEffect;
    private GameObject changeEffect;
    /// <summary>
    /// While true, HideExploreCountUI does nothing, so the bar stays visible until
    /// CloseExploreProgress runs from the scheduled Invoke.
    /// </summary>
    private bool isProgressAutoClose;

    /// <summary>
    /// Per-frame state machine for the explore progress bar. It runs APPEAR -&gt; UPDATE -&gt;
    /// PROGRESS_FULL or IDLE. A full bar then goes to FORCE_CHANGE or CLEAR, and both end in
    /// IDLE.
    /// </summary>
    void UpdateExploreBar()
    {
        switch (progressState)
        {
            case EXPLORE_PROGRESS_STATE.NONE:
                break;
            case EXPLORE_PROGRESS_STATE.APPEAR:
                #region set slider
                // slider1 serves a previous state that was not the player's force and slider2 one
                // that was. ActiveExploreCountUI makes the same choice.
                if (!lastIsMyForce)
                    curSlider = slider1;
                else
                    curSlider = slider2;

                // The appear clip restarts only when the slider was hidden. ClampForever holds its
                // last frame, so the clip time stays at or past its length, and the UPDATE state
                // depends on that to stop waiting.
                if (!curSlider.gameObject.activeInHierarchy)
                {
                    curSlider.gameObject.SetActive(true);
                    curSlider.animation.Play("ResGatherIcon_Appear");
                    curSlider.animation.wrapMode = WrapMode.ClampForever;
                }
                // The bar starts at the old ratio while the label already shows the new count. For
                // example, lastCount 2 and lastMaxCount 5 give a bar of 0.4 and the label "3/5".
                curSlider.sliderValue = ((float)lastCount) / ((float)lastMaxCount);
                string text = (lastCount + 1) + "/" + lastMaxCount;
                curSlider.transform.FindChild("Label_Complete").GetComponent<UILabel>().text = text;
                #endregion

                progressState = EXPLORE_PROGRESS_STATE.UPDATE;
                break;
            case EXPLORE_PROGRESS_STATE.UPDATE:
                // Holds the fill until the appear clip has played to its end.
                if (curSlider.animation["ResGatherIcon_Appear"].time < curSlider.animation["ResGatherIcon_Appear"].length)
                    break;
                // Target is one step past the old count. For example, lastCount 2 of 5 gives 0.6.
                float val1 = ((float)lastCount + 1) / lastMaxCount;//目标值 
                // Each frame adds 2·deltaTime/lastMaxCount, so one step of 1/lastMaxCount always
                // takes about half a second. With 5 steps, each step is 0.2 and the fill rate is
                // 0.4 per second.
                curSlider.sliderValue += 2 * Time.deltaTime / lastMaxCount;

                // Snaps to the target once within 0.01 of it, so the bar never overshoots.
                if (curSlider.sliderValue > val1 - 0.01f)
                {
                    curSlider.sliderValue = val1;
                    // The bar is full when the new count reaches the maximum, for example
                    // lastCount 4 with lastMaxCount 5.
                    if (lastCount + 1 == lastMaxCount)//满了
                    {
                        progressState = EXPLORE_PROGRESS_STATE.PROGRESS_FULL;
                    }
                    else
                    {
                        SlgManager.UpdateExploreIcon(true);
                        progressState = EXPLORE_PROGRESS_STATE.IDLE;
                    }
                }
                break;
            case EXPLORE_PROGRESS_STATE.PROGRESS_FULL:
                // A change of force with a nonzero new maximum swaps to slider2 and starts it
                // empty, labelled with the new counts, under the change sparkle. Otherwise the
                // full bar is hidden and the clear sparkle plays.
                if (curIsMyForce != lastIsMyForce && curMaxCount != 0)
                {
                    curSlider.gameObject.SetActive(false);
                    curSlider = slider2;
                    if (!curSlider.gameObject.activeInHierarchy)
                    {
                        curSlider.gameObject.SetActive(true);
                        curSlider.animation.Play("ResGatherIcon_Appear");
                        curSlider.animation.wrapMode = WrapMode.ClampForever;
                    }
                    curSlider.sliderValue = 0;
                    curSlider.transform.FindChild("Label_Complete").GetComponent<UILabel>().text = curCount + "/" + curMaxCount;
                    changeEffect.SetActive(true);
                    // Simulate(0) rewinds the particle system before Play, so the IsAlive poll in
                    // FORCE_CHANGE tracks this burst and not a leftover one.
                    changeEffect.particleSystem.Simulate(0);
                    changeEffect.particleSystem.Play();
                    progressState = EXPLORE_PROGRESS_STATE.FORCE_CHANGE;
                }
                else
                {
                    curSlider.gameObject.SetActive(false);
                    clearEffect.SetActive(true);
                    clearEffect.transform.FindChild("sparkle").gameObject.SetActive(true);
                    clearEffect.transform.FindChild("sparkle").particleSystem.Simulate(0);
                    clearEffect.transform.FindChild("sparkle").particleSystem.Play(true);
                    progressState = EXPLORE_PROGRESS_STATE.CLEAR;
                }

                break;
            case EXPLORE_PROGRESS_STATE.FORCE_CHANGE:
                // Waits for the sparkle particles to die out before hiding the effect and
                // refreshing the icon, then goes idle.
                if (!changeEffect.particleSystem.IsAlive())
                {
                    changeEffect.SetActive(false);
                    SlgManager.UpdateExploreIcon(true);
                    progressState = EXPLORE_PROGRESS_STATE.IDLE;
                }

                break;

            case EXPLORE_PROGRESS_STATE.CLEAR:
                // CLEAR ends only after the sparkle particles die out. It then hides the whole
                // count item, unless an auto-close is pending.
                if (!clearEffect.transform.FindChild("sparkle").particleSystem.IsAlive())
                {
                    clearEffect.SetActive(false);
                    clearEffect.transform.FindChild("sparkle").gameObject.SetActive(false);
                    HideExploreCountUI();
                    SlgManager.UpdateExploreIcon(true);
                    progressState = EXPLORE_PROGRESS_STATE.IDLE;
                }
                break;
            case EXPLORE_PROGRESS_STATE.IDLE:
                break;
        }
    }
    /// <summary>
    /// Hides both sliders and both effects but leaves the count item's own active state alone.
    /// </summary>
    public void HideExploreCountObjects()
    {
        slider1.gameObject.SetActive(false);
        slider2.gameObject.SetActive(false);
        clearEffect.SetActive(false);
        changeEffect.SetActive(false);
    }
    /// <summary>
    /// Builds the count item through the UI manager, places it with SetExploreCountItem and caches
    /// its sliders and effects. The change sparkle lives under slider2. This must run before any
    /// slider field is used.
    /// </summary>
    public void AddNewExploreCount()
    {
        GameObject newExploreItem = UiSlgBaseManager.Active.AddNewUiFootHoldExploreItem();
        SetExploreCountItem(newExploreItem);

        slider1 = UIExploreCount.transform.FindChild("Slider_1").GetComponent<UISlider>();
        slider2 = UIExploreCount.transform.FindChild("Slider_2").GetComponent<UISlider>();
        clearEffect = UIExploreCount.transform.FindChild("Clear").gameObject;
        changeEffect = slider2.transform.FindChild("sparkle").gameObject;

        HideExploreCountObjects();
    }

    /// <summary>
    /// Entry point for the animated bar. It creates or resets the count item, stores both snapshots
    /// and sets APPEAR, so the next Update frame starts the state machine.
    /// </summary>
    public void ActiveExploreCountAnime(bool curIsMyForce,  bool lastIsMyForce,
         int lastCount, int lastMaxCount,  int curCount,  int maxCount)
    {
        if(UIExploreCount == null)
            AddNewExploreCount();
        else
            HideExploreCountObjects();

        UIExploreCount.SetActive(true);

        //变量保存
        this.lastCount = lastCount;
        this.lastMaxCount = lastMaxCount;
        this.curCount = curCount;
        this.curMaxCount = maxCount;
        this.curIsMyForce = curIsMyForce;
        this.lastIsMyForce = lastIsMyForce;

        //动画开始
        progressState = EXPLORE_PROGRESS_STATE.APPEAR;

        //临时数据
        isChanged = false;
    }

    /// <summary>
    /// Depth-first recursion that gives the transform and every descendant the same layer.
    /// </summary>
    private void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;

        for (int i = 0; i < trans.childCount; i++)
            SetLayer(trans.GetChild(i), layer);
    }
    #endregion advanced explore progress bar
    //旧的Active方法
    public void ActiveExploreCountUI(bool IsMyForce, int Count, int MaxCount)
    {
        if (UIExploreCount == null)
            AddNewExploreCount();

        if (!IsMyForce)
        {
            curSlider = slider1;
            slider2.gameObject.SetActive(false);
        }
        else
        {
            curSlider = slider2;
            slider1.gameObject.SetActive(false);
        }

        // The root item and the appear clip are switched on only when the chosen slider is not
        // already visible.
        if (!curSlider.gameObject.activeInHierarchy)
        {
            UIExploreCount.SetActive(true);
            curSlider.gameObject.SetActive(true);
            curSlider.animation.Play("ResGatherIcon_Appear");
            curSlider.animation.wrapMode = WrapMode.ClampForever;
        }
        curSlider.transform.FindChild("Label_Complete").GetComponent<UILabel>().text = Count + "/" + MaxCount;
        curSlider.sliderValue = ((float)Count) / ((float)MaxCount);
        progressState = EXPLORE_PROGRESS_STATE.IDLE;
    }
    public GameObject GetExploreCountItem()
    {
        return UIExploreCount;
    }
    /// <summary>
    /// Respects a pending auto-close. CloseExploreProgress clears the flag before calling this, so
    /// the hide then goes through.
    /// </summary>
    public void HideExploreCountUI()
    {
        if ((UIExploreCount != null) && isProgressAutoClose == false)
            UIExploreCount.SetActive(false);
    }





	// Update is called once per frame
	void Update()
	{
        // Order per frame: visibility, explore bar, boost pulse, blacksmith, build progress,
        // building-change check (only when the id differs), then the city upgrade tip.
        CheckIsActive();
        UpdateExploreBar();
        CheckBoostAnim();
        UpdateInConstruction();
        UpdateBuildProgress();
        UpdateBuildingChange(false);

        //检查升级提示显示
        CheckShowCityUpgradable();
    }

    /// <summary>
    /// The default isForce true means outside callers always refresh. Only Update's call passes
    /// false and is skipped when the building id is unchanged.
    /// </summary>
    public void UpdateBuildingChange(bool isForce = true)
    {
        if (!isForce && (lastBuildingId == data.m_currentBuildId))
            return;

        // When no table row exists, everything is skipped but lastBuildingId is still recorded
        // below, so the same missing id is not retried every frame.
        Tab_BuildingBase buildBase = TableManager.GetBuildingBaseByID(data.m_currentBuildId);
        if (buildBase != null)
        {
            GameObject model = GetModel();
            // GetModel returns an object only on the new city map. A locked mine shows the model,
            // a VIP-locked mine hides it, and an opened mine shows it. Other kinds leave it
            // untouched.
            if (model)
            {
                if (data.m_currentBuildId == DataTables.GameConst.LockedMineBuildingId)//检查锁矿
                {
                    model.SetActive(true);
                }
                else if (data.m_currentBuildId == DataTables.GameConst.VipLockedMineBuildingId)//检查VIP锁矿
                {
                    model.SetActive(false);
                }
                else if (buildBase.Kind == DataTables.GameConst.MineBuildingKind)//检查开矿
                {
                    model.SetActive(true);
                }                
            }

            string animPath;
            string animName;
            // Only footholds with an idle-animation entry get a real path. The others leave the
            // path empty and skip the animation block.
            GetIdleAnim(out animPath, out animName);
            GameObject model1 = GameObject.Find(animPath);
            if (model1 != null && model1.animation != null)
            {
                // A locked mine stops its idle clip and shows the lock trigger. An opened mine
                // plays the idle clip and hides the lock trigger. A VIP-locked mine only stops the
                // clip.
                if (data.m_currentBuildId == DataTables.GameConst.LockedMineBuildingId)//检查锁矿
                {
                    model1.animation.Stop();

                    if (GetLockTrigger())
                    {
                        GetLockTrigger().SetActive(true);
                    }

                }
                else if (data.m_currentBuildId == DataTables.GameConst.VipLockedMineBuildingId)//检查VIP锁矿
                {
                    model1.animation.Stop();
                }
                else if (buildBase.Kind == DataTables.GameConst.MineBuildingKind)//检查开矿
                {
                    model1.animation.Play(animName);

                    if (GetLockTrigger())
                    {
                        GetLockTrigger().SetActive(false);
                    }
                }                
            }           
            
            //天空塔
            if (buildBase.Kind == DataTables.GameConst.AncientTowerBuildingKind)
            {
                GetLockTrigger().SetActive(!GlobalFunction.CheckAncientTowerUnlock());
            }
            //鼠铃之锷Boss试炼
            else if (buildBase.Kind == DataTables.GameConst.BossRushBuildingKind)
            {
                GetLockTrigger().SetActive(!GlobalFunction.CheckBossRushUnlock());
            }
            //竞技场
            else if (buildBase.Kind == DataTables.GameConst.ArenaBuildingKind)
            {
                GetLockTrigger().SetActive(!GlobalFunction.CheckLadderUnlock());
            }
            //魔塔
            else if (buildBase.Kind == DataTables.GameConst.TurretBuildingKind)
            {
                GetLockTrigger().SetActive(!GlobalFunction.CheckTurretUnlock());
            }
            //圣水
            else if (buildBase.Kind == DataTables.GameConst.CureFountainBuildingKind)
            {
                GetLockTrigger().SetActive(!GlobalFunction.CheckCureFountainUnlock());
            }
            //公会
            else if (buildBase.Kind == DataTables.GameConst.GuildBuildingKind)
            {
                int cityLevelLimit = (int)Global.GetGameConfig(Global.GameConfigType.GuildCondition, 0);
                GetLockTrigger().SetActive(true);
            }

            // A building change can flip unlock state, so both badge kinds are re-evaluated here.
            UpdateNewTrigger();
            UpdateNvNTrigger();
        }
        lastBuildingId = data.m_currentBuildId;  
    }

    /// <summary>
    /// Shows the "new" badge while the player setting still marks the matching unlock as new. For
    /// mines the flag is keyed per foothold by m_id, and for portals either the Raid or the NvN
    /// flag is enough.
    /// </summary>
    public void UpdateNewTrigger()
    {
        Tab_BuildingBase buildBase = TableManager.GetBuildingBaseByID(data.m_currentBuildId);
        //1.翻开天空塔
        if (buildBase.Kind == DataTables.GameConst.AncientTowerBuildingKind)
        {
            if (GetNewTrigger())
            {
                GetNewTrigger().SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.AncientTower));
            }
        }

        //2.翻开加农炮
        if (buildBase.Kind == DataTables.GameConst.TurretBuildingKind)
        {
            if (GetNewTrigger())
            {
                GetNewTrigger().SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Turret));
            }
        }
        
        //3.翻开圣水
        if (buildBase.Kind == DataTables.GameConst.CureFountainBuildingKind)
        {
            if (GetNewTrigger())
            {
                GetNewTrigger().SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.CureFountain));
            }
        }   
        //4.鼠铃之锷Boss试炼
        else if (buildBase.Kind == DataTables.GameConst.BossRushBuildingKind)
        {
            if (GetNewTrigger())
            {
                GetNewTrigger().SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.BossRush));
            }
        }        
        //5.开启主动传送门
        else if (buildBase.Kind == DataTables.GameConst.PortalBuildingKind)
        {
            if (GetNewTrigger())
            {
                GetNewTrigger().SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Raid) || PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.NvN));
            }
        }
        //6.开矿
        else if (buildBase.Kind == DataTables.GameConst.MineBuildingKind)
        {
            if (GetNewTrigger())
            {
                GetNewTrigger().SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.GoldMine, data.m_id.ToString()));
            }
        }
        //7.竞技场
        else if (buildBase.Kind == DataTables.GameConst.ArenaBuildingKind)
        {
            if (GetNewTrigger())
            {
                GetNewTrigger().SetActive(PlayerSetting.GetUnlockIsNew((int)UiUnlockMessage.UnlockType.Ladder));
            }
        }
    }

    /// <summary>
    /// The NvN badge appears only on portal buildings, and only when NvN is both open and unlocked.
    /// </summary>
    public void UpdateNvNTrigger()
    {
        Tab_BuildingBase buildBase = TableManager.GetBuildingBaseByID(data.m_currentBuildId);
        if (buildBase.Kind == DataTables.GameConst.PortalBuildingKind)
        {
            GameObject newTrigger = GetNVNTrigger();
            if (newTrigger != null)
            {
                newTrigger.SetActive(GlobalFunction.CheckIsNvNOpen() && GlobalFunction.CheckNvNUnlock());
            }
        }
    }

    /// <summary>
    /// Clears the "new" flag for this building's kind (per foothold for mines, both Raid and NvN
    /// for portals) and then re-runs UpdateNewTrigger so the badge hides.
    /// </summary>
    public void HideNewTrigger()
    {
        Tab_BuildingBase buildBase = TableManager.GetBuildingBaseByID(data.m_currentBuildId);
        if (buildBase != null)
        {
            //1.翻开天空塔
            if (buildBase.Kind == DataTables.GameConst.AncientTowerBuildingKind)
            {
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.AncientTower, string.Empty, false);
            }
            //3.翻开鼠铃之锷Boss试炼
            else if (buildBase.Kind == DataTables.GameConst.BossRushBuildingKind)
            {
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.BossRush, string.Empty, false);
            }
            //4.开启传送门
            else if (buildBase.Kind == DataTables.GameConst.PortalBuildingKind)
            {
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Raid, string.Empty, false);
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.NvN, string.Empty, false);
            }
            //5.开矿
            else if (buildBase.Kind == DataTables.GameConst.MineBuildingKind)
            {
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.GoldMine, this.data.m_id.ToString(), false);
            }
            //6.翻开炮塔
            else if (buildBase.Kind == DataTables.GameConst.TurretBuildingKind)
            {
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Turret, string.Empty, false);
            }
            //7.翻开圣水
            else if (buildBase.Kind == DataTables.GameConst.CureFountainBuildingKind)
            {
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.CureFountain, string.Empty, false);
            }
            //8.竞技场
            else if (buildBase.Kind == DataTables.GameConst.ArenaBuildingKind)
            {
                PlayerSetting.SetUnlockIsNew((int)UiUnlockMessage.UnlockType.Ladder, string.Empty, false);
            }

            UpdateNewTrigger();
        }
    }

    /// <summary>
    /// Finds the node root and loads the cursor lazily, once each. Every call re-parents the cursor
    /// under the root with zero offset and unit scale. Without a node root, nothing is shown.
    /// </summary>
    public void ShowCursor()
    {
        if (m_nodeRoot == null)
        {
            m_nodeRoot = transform.FindChild("Empty/Node_root");
        }

        if (m_nodeRoot)
        {
            if (m_selectCursor == null)
            {
                m_selectCursor = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Art/building_select_cursor"));

            }

            if (m_selectCursor)
            {
                m_selectCursor.transform.parent = m_nodeRoot;
                m_selectCursor.transform.localPosition = Vector3.zero;
                m_selectCursor.transform.localScale = Vector3.one;
                m_selectCursor.SetActive(true);    
            }
        }        
    }

    /// <summary>
    /// Only deactivates the cursor, so ShowCursor can reuse it.
    /// </summary>
    public void HideCursor()
    {
        if (m_selectCursor)
        {
            m_selectCursor.SetActive(false);   
        }
    }

    /// <summary>
    /// On the new city map, plays this foothold's click clip once on the scene object found by
    /// path. Otherwise it plays the scale clip on this object's own Animation.
    /// </summary>
    public void PlayPointAnimation()//建筑被点击
    {
        if (SlgManager.IsNewCityMap())
        {
            string path;
            string animName;
            GetClickAnim(out path, out animName);
            GameObject model = GameObject.Find(path);
            if (model != null && model.animation != null)
            {
                model.animation[animName].wrapMode = WrapMode.Once;
                model.animation.Play(animName);
            }
        }
        else
        {
            if (animation != null)
            {
                animation.wrapMode = WrapMode.Once;
                animation.Play(Global.AnimFootholdScale);
            }
        }
    }

    /// <summary>
    /// Maps m_id to a scene path and click clip. Ids outside the listed cases leave both strings
    /// empty.
    /// </summary>
    void GetClickAnim(out string path, out string animName)
    {
        path = "";
        animName = "";
        switch (data.m_id)
        {
            case 1: path = "Building/MainCity_Group"; animName = "Click_City"; break;
            case 2: path = "Building/Buildings_Group"; animName = "Click_Guild"; break;
            case 3: path = "Building/Buildings_Group"; animName = "Click_Library"; break;
            case 4: path = "Building/Buildings_Group"; animName = "Click_Barrack"; break;
            case 5: path = "Building/Buildings_Group"; animName = "Click_Gacha"; break;
            case 6: path = "Building/Buildings_Group"; animName = "Click_DragonTower"; break;
            case 7: path = "Building/StarGate"; animName = "Click_StarGate"; break;
            case 8: path = "Building/Buildings_Group"; animName = "Click_CityGate"; break;
            case 9: path = "Building/Buildings_Group"; animName = "Click_ArrowTower"; break;
            case 10: path = "Building/Buildings_Group"; animName = "Click_Relic"; break;
            case 11: path = "Building/GoldMine_1"; animName = "Click_GoldMine"; break;
            case 12: path = "Building/GoldMine_2"; animName = "Click_GoldMine"; break;
            case 13: path = "Building/GoldMine_3"; animName = "Click_GoldMine"; break;
            case 14: path = "Building/GoldMine_4"; animName = "Click_GoldMine"; break;
            case 15: path = "Building/GoldMine_5"; animName = "Click_GoldMine"; break;
            case 16: path = "Building/GoldMine_6"; animName = "Click_GoldMine"; break;
            case 17: path = "Building/Buildings_Group"; animName = "Click_BossRush"; break;
        }
    }

    /// <summary>
    /// Returns the building's model under the scene "Building" root on the new city map, and null
    /// otherwise. Ids without a case leave the model name empty.
    /// </summary>
    GameObject GetModel()
    {
        if (SlgManager.IsNewCityMap())
        {
            GameObject BuildingParent = GameObject.Find("Building");
            if (BuildingParent != null)
            {
                string modelName = "";
                switch (data.m_id)
                {
                    case 1: modelName = "MainCity_Group"; break;
                    case 2: modelName = "Buildings_Group"; break;
                    case 3: modelName = "Buildings_Group"; break;
                    case 4: modelName = "Buildings_Group"; break;
                    case 5: modelName = "Buildings_Group"; break;
                    case 6: modelName = "Buildings_Group"; break;
                    case 7: modelName = "StarGate"; break;
                    case 8: modelName = "Buildings_Group"; break;
                    case 9: modelName = "Buildings_Group"; break;
                    case 10: modelName = "Buildings_Group"; break;
                    case 11: modelName = "GoldMine_1"; break;
                    case 12: modelName = "GoldMine_2"; break;
                    case 13: modelName = "GoldMine_3"; break;
                    case 14: modelName = "GoldMine_4"; break;
                    case 15: modelName = "GoldMine_5"; break;
                    case 16: modelName = "GoldMine_6"; break;
                }
                return BuildingParent.transform.FindChild(modelName).gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Only ids 1, 7 and 11 to 16 have idle entries. Every other id leaves both outputs empty.
    /// </summary>
    void GetIdleAnim(out string path, out string animName)
    {
        path = "";
        animName = "";
        switch (data.m_id)
        {
            case 1: path = "Building/MainCity_Group/MainCity_Group"; animName = "YML2_CityGroup"; break;
            case 7: path = "Building/StarGate/StarGate"; animName = "Building_Star_Entrance"; break;
            case 11: path = "Building/GoldMine_1/GoldMine"; animName = "YML2_GoldMine"; break;
            case 12: path = "Building/GoldMine_2/GoldMine"; animName = "YML2_GoldMine"; break;
            case 13: path = "Building/GoldMine_3/GoldMine"; animName = "YML2_GoldMine"; break;
            case 14: path = "Building/GoldMine_4/GoldMine"; animName = "YML2_GoldMine"; break;
            case 15: path = "Building/GoldMine_5/GoldMine"; animName = "YML2_GoldMine"; break;
            case 16: path = "Building/GoldMine_6/GoldMine"; animName = "YML2_GoldMine"; break;
        }
    }

    /// <summary>
    /// Looks the child up by name on each call, twice when found, and returns null when it is
    /// absent. The two functions below follow the same pattern.
    /// </summary>
    GameObject GetLockTrigger()
    {
        if (this.transform.FindChild("LockTrigger") != null)
        {
            return this.transform.FindChild("LockTrigger").gameObject;
        }
        return null;
    }

    GameObject GetNewTrigger()
    {
        if (this.transform.FindChild("NewTrigger") != null)
        {
            return this.transform.FindChild("NewTrigger").gameObject;
        }
        return null;
    }

    GameObject GetNVNTrigger()
    {
        if (this.transform.FindChild("NvNTrigger") != null)
        {
            return this.transform.FindChild("NvNTrigger").gameObject;
        }
        return null;
    }

    /// <summary>
    /// One-shot shrink played on this object's Animation, if present.
    /// </summary>
    public void PlayAnimationAcceptFallArmy()
    {
        if (animation != null)
        {
            animation.wrapMode = WrapMode.Once;
            animation.Play(Global.AnimFootholdScaleShrink);
        }
    }

    /// <summary>
    /// Loops the empty-foothold pulse until another clip or Stop replaces it.
    /// </summary>
    public void PlayAnimationEmptyPulse()
    {
        if (animation != null)
        {
            animation.wrapMode = WrapMode.Loop;
            animation.Play(Global.AnimFootholdEmpty);
        }
    }

    /// <summary>
    /// Takes ownership of an effect the caller created; RemoveBoostEffect later destroys it.
    /// </summary>
    public void AddBoostEffect(GameObject effect)
    {
        boostEffectList.Add(effect);
    }

    /// <summary>
    /// Instantiates the upgrade notice once and places it at the first head node. It uses the
    /// foothold position when there is no bind viewer, and leaves the notice where it was
    /// instantiated when a viewer has no head node. It then registers the id with the game and
    /// hides the front resource model.
    /// </summary>
    public void AddUpgradeModel()
    {
        if (UpgradeModel == null)
            UpgradeModel = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("SlgRes/SlgResMode/UI_RES/upgrade"));

        if (UpgradeModel)
        {
            AnimationAndBindViewer av = GetComponentInChildren<AnimationAndBindViewer>();
            if (av != null)
            {
                List<GameObject> gobj = av.GetNodeListByName(Global.NodeHeadName);
                if (gobj.Count > 0)
                {
                    UpgradeModel.transform.position = gobj[0].transform.position;
                }
            }
            else
            {
                UpgradeModel.transform.position = transform.position;
            }
            
			SlgGame.Active.AddUpgradeModelId(data.m_id);
            if (m_ResModleList.Count > 0)
            {
                m_ResModleList[0].SetActive(false);
            }
        }
    }
    public GameObject GetUpgradeModel()
    {
        return UpgradeModel;
    }
    /// <summary>
    /// Destroys the notice, plays an effect sequence on the foothold, unregisters the id and shows
    /// the front resource model again. Unity's equality treats the destroyed object as null, so a
    /// later AddUpgradeModel builds a new one.
    /// </summary>
    public void DismissUpgradeModel()
    {
        if (UpgradeModel)
        {
            GameObject.Destroy(UpgradeModel);
            EffectCreater.CreateEffectSequenceObj(gameObject, 2, null);
			SlgGame.Active.RemoveUpgradeModelId(data.m_id);
            if (m_ResModleList.Count > 0)
            {
                m_ResModleList[0].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Creates the chest once, places it at the head point facing along the camera, moves it to the
    /// front UI layer and names it so it can be found by name.
    /// </summary>
    public void AddFreeChestModel()
    {
        if (FreeChestModel == null)
            FreeChestModel = (GameObject)GameObject.Instantiate(UiSlgManager.Active.gachaFreeTrigger);

        if (FreeChestModel)
        {
            FreeChestModel.transform.position = NodeHeadDefalutPos;
            FreeChestModel.transform.forward = Camera.main.transform.forward;
            SetUIItemLayer(FreeChestModel, true);
            FreeChestModel.name = "gachaFreeTrigger";
        }
    }
    public void DismissFreeChestModel()
    {
        if (FreeChestModel)
        {
            GameObject.Destroy(FreeChestModel);
        }
    }
    public GameObject GetFreeChestModel()
    {
        return FreeChestModel;
    }
	//funIndex 项目 和服务器的activeIndex保持一致，0表示没有
	public void AddResModle(int funIndex,GameObject go, string text,GameObject effect)
	{
		int value = 0;
		int.TryParse(text,out value);
		if( m_ResModleFunIndexList.Contains(funIndex) && funIndex != 0 )
		{
			int index = m_ResModleFunIndexList.IndexOf(funIndex) ;
			GameObject.Destroy(m_ResModleList[index]);
			int oldValue = 0;
			int.TryParse(m_ResTextList[index], out oldValue);
			value += oldValue;
			m_ResModleList.RemoveAt(index);
			m_ResModleFunIndexList.RemoveAt(index);
			m_ResTextList.RemoveAt(index);
			m_ResDisEffectList.RemoveAt(index);
		}
        text = value == 0 ? string.Empty : "" + value;
        m_ResModleList.Add(go);
		m_ResModleFunIndexList.Add(funIndex);
		m_ResTextList.Add(text);
		m_ResDisEffectList.Add(effect);
		//更新项目到时，产品要隐藏未完成的只显示已完成的项目
		if (UpgradeModel != null)
		{
			// Resource models added while the upgrade notice exists start hidden.
			go.SetActive(false);
		}
		//对于行军的处理于NvN一致，行军过程中不显示资源,点击建筑时行军正常显示适合请先停止
		if(m_IsSelect && SlgManager.m_selectArmy != null)
		{
			// Also hidden while this foothold is selected with an army chosen. RefreshSelect
			// re-shows index 0 on deselect.
			go.SetActive(false);
		}
	}
	/// <summary>
	/// Returns the front entry, or null, 0 and empty values when any of the four lists is empty.
	/// </summary>
	public void GetResModle(out GameObject go,out int funIndex,out string text,out GameObject effect)
	{
		go = null;
		funIndex = 0;
		text  = string.Empty;
		effect = null;
		if(m_ResModleList.Count > 0 && m_ResModleFunIndexList.Count>0 &&
            m_ResTextList.Count > 0 && m_ResDisEffectList.Count > 0)
		{
			go = m_ResModleList[0];
			funIndex = m_ResModleFunIndexList[0];
			text = m_ResTextList[0];
			effect = m_ResDisEffectList[0];
		}
	}
    /// <summary>
    /// Tests membership by object reference in the model list only.
    /// </summary>
    public bool CheckHaveResModle(GameObject go)
    {
        return m_ResModleList.Contains(go);
    }

    /// <summary>
    /// The first call instantiates the bar one unit toward the camera from the head point and
    /// caches its time label and slider. Later calls only reactivate it. The name label is
    /// refreshed because it hides while the bar is visible.
    /// </summary>
    public void ShowBuildProgress()
    {
        if (buildProgress == null)
        {
            buildProgress = (GameObject)GameObject.Instantiate(UiSlgManager.Active.BuildProgress);
            buildProgress.transform.localScale = Vector3.one;
            buildProgress.transform.position = NodeHeadDefalutPos - Camera.main.transform.forward;
            buildProgress.transform.forward = Camera.main.transform.forward;
            buildProgressTime = buildProgress.transform.Find("Normal/Label/Time").GetComponent<UILabel>();
            buildProgressBar = buildProgress.transform.Find("Normal/TimeBar/ProgressBar").GetComponent<UISlider>();
        }
        else
        {
            buildProgress.SetActive(true);
        }
        if (UiItem)
        {
            RefreshNameItem();
        }
    }

    public void HideBuildProgress()
    {
        if (buildProgress)
        {
            buildProgress.SetActive(false);
        }
        if (UiItem)
        {
            RefreshNameItem();
        }
    }

    /// <summary>
    /// Self mode only. While a command slot for this foothold is in use, it writes the remaining
    /// time and progress into a visible bar, or shows the bar first. Hiding is left to
    /// HideBuildProgress.
    /// </summary>
    public void UpdateBuildProgress()
    {
        if (SlgManager.IsInSelfMode())
        {
            CommandSlot slot = LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(data.m_id);
            if (slot != null)
            {
                if (buildProgress && buildProgress.activeInHierarchy)
                {
                    buildProgressTime.text = GlobalFunction.GetBuildLeftTimeString(slot.GetLeftTimeFixed());
                    buildProgressBar.sliderValue = slot.GetProgress();
                }
                else
                {
                    ShowBuildProgress();
                }
            }
        }
    }

    public void ShowTransportTrigger()

    {
        if (!SlgManager.IsInRaidMode())
        {
            return;
        }
    }
    /// <summary>
    /// Raid mode only. Hides the transport trigger, shows the entrance light, refreshes the name
    /// item and re-enables its first label.
    /// </summary>
    public void HideTransportTrigger()
    {
        if (!SlgManager.IsInRaidMode())
        {
            return;
        }
        if (transportTrigger)
        {
            transportTrigger.SetActive(false);
        }
        if (entranceLight)
        {
            entranceLight.SetActive(true);
        }
        if (UiItem)
        {
            RefreshNameItem();
            UILabel lableText = UiItem.GetComponentInChildren<UILabel>();
            if (lableText)
            {
                lableText.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Invoke calls by method name after 0.1 seconds, and only when a move trigger exists at call
    /// time.
    /// </summary>
    public void PlayMoveTriggerSoundDelay()
    {
        if (moveTrigger != null)
        {
            Invoke("PlayMoveTriggerSound", 0.1f);
        }
    }

    void PlayMoveTriggerSound()
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("Click_General");
    }

    public GameObject GetMoveTrigger()
    {
        return moveTrigger;
    }

    public GameObject GetUpdateTrigger()
    {
        return updateTrigger;
    }

    /// <summary>
    /// Created only once per lifetime of the object. It sits one unit toward the camera from the
    /// head point, on the front UI layer, with the destroying flag cleared.
    /// </summary>
    public void AddMoveTrigger()
    {

        if (moveTrigger == null)
        {
            moveTrigger = (GameObject)GameObject.Instantiate(UiSlgManager.Active.moveTrigger);
            moveTrigger.transform.localScale = Vector3.one;
            moveTrigger.transform.position = NodeHeadDefalutPos - Camera.main.transform.forward;
            moveTrigger.transform.forward = Camera.main.transform.forward;
            SetUIItemLayer(moveTrigger, true);
            isMoveTriggerDestorying = false;
            moveTrigger.name = "moveTrigger";
        }
    }

    /// <summary>
    /// Starts the one-shot gather clip. Destruction happens later in UpdateMoveTrigger. Until then
    /// AddMoveTrigger sees a non-null trigger and does nothing.
    /// </summary>
    public void RemoveMoveTrigger()
    {
        if (moveTrigger != null && !isMoveTriggerDestorying)
        {
            moveTrigger.transform.FindChild("MoveTrigger").animation.wrapMode = WrapMode.Once;
            moveTrigger.transform.FindChild("MoveTrigger").animation.Play("Move_Gather");
            isMoveTriggerDestorying = true;
        }
    }

    /// <summary>
    /// Runs from LateUpdate and destroys the trigger once its gather clip stops playing, then
    /// clears the field so AddMoveTrigger can create a new one.
    /// </summary>
    void UpdateMoveTrigger()
    {
        if (moveTrigger != null && isMoveTriggerDestorying)
        {
            if (!moveTrigger.transform.FindChild("MoveTrigger").animation.isPlaying)
            {
                GameObject.Destroy(moveTrigger);
                moveTrigger = null;
            }
        }
    }

    /// <summary>
    /// The child lookup runs once. After that, each LateUpdate shows the button only in self mode
    /// when the building class can upgrade, and re-applies its collider and button message so a
    /// click calls OpenArmyUI on this object.
    /// </summary>
    void UpdateUpdateTrigger()
    {
        if (updateTrigger == null && needFindUpdateTrigger)
        {
            Transform trans = transform.FindChild("UpdateTrigger");
            if (trans != null)
            {
                updateTrigger = trans.gameObject;
            }
            needFindUpdateTrigger = false;
        }
        if (updateTrigger != null)
        {
            bool isAble = false;
            Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(data.m_currentBuildId);
            if (tabBase != null)
            {
                isAble = UITrainControlTypeChange.CanUpgrade(tabBase.Class);
            }
            isAble = isAble && SlgManager.IsInSelfMode();

            NGUITools.SetActiveSelf(updateTrigger, isAble);
            NGUITools.AddWidgetCollider(updateTrigger);

            UIButtonMessage tempMess = updateTrigger.GetComponent<UIButtonMessage>();
            if (tempMess == null)
            {
                tempMess = updateTrigger.AddComponent<UIButtonMessage>();
            }
            tempMess.target = gameObject;
            tempMess.functionName = "OpenArmyUI";
            isShowingUpdateTrigger = isAble;
        }
    }

    //打开建筑升级界面
    public void OpenArmyUI()
    {
        Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(data.m_currentBuildId);

        if (tabBase != null)
        {
            UiSlgManager.Active.ShowBuildUi(this);
            SlgGame.Active.m_SlgCameraControl.FocusPos(transform.position);
            GlobalFunction.GetUIManager().SetUIActive((int)data.m_id, tabBase.DbIndex); 
        }
    }


    public GameObject GetCityUpgradableTrigger()
    {
        return cityUpgradableTrigger;
    }

    /// <summary>
    /// Created once and parented to the head node facing the camera. The name item is always
    /// refreshed afterward, since it hides while this trigger is active. Without an active
    /// UiSlgManager nothing is created or toggled.
    /// </summary>
    public void EnableCityUpgradableTrigger(bool isEnable)
    {
        if (UiSlgManager.Active)
        {
            if (cityUpgradableTrigger == null)
            {
                cityUpgradableTrigger = (GameObject)GameObject.Instantiate(UiSlgManager.Active.cityUpgradableTrigger);
                if (m_Mesh_Node_Head)
                {
                    cityUpgradableTrigger.transform.parent = m_Mesh_Node_Head;
                    cityUpgradableTrigger.transform.localPosition = Vector3.zero;
                    cityUpgradableTrigger.transform.forward = Camera.main.transform.forward;
                }
            }
            cityUpgradableTrigger.SetActive(isEnable);
        }
        RefreshNameItem();
    }

  
    /// <summary>
    /// Runs every frame for city buildings below the configured tip level. The tip is off while the
    /// build bar or the upgrade notice is active. Otherwise it compares the next level's first cost
    /// against the owned amount of that resource; for example, a cost of 500 with 800 owned shows
    /// the tip.
    /// </summary>
    public void CheckShowCityUpgradable()
    {
            //升级资源够时显示提示
            Tab_BuildingBase cityBase = TableManager.GetBuildingBaseByID(data.m_currentBuildId);
            if (cityBase != null && cityBase.Kind == DataTables.GameConst.CityBuildingKind &&
                cityBase.Level < (int)Global.GetGameConfig(Global.GameConfigType.CityUpgradTipLv, 0))
            {
                    if (buildProgress != null && buildProgress.activeInHierarchy)
                    {
                        EnableCityUpgradableTrigger(false);
                        return;
                    }

                    if (UpgradeModel != null && UpgradeModel.activeInHierarchy)
                    {
                        EnableCityUpgradableTrigger(false);
                        return;
                    }
                    else
                    {        
                        Tab_BuildRelationship buildRS = TableManager.GetBuildRelationshipByID(data.m_currentBuildId);
                        Tab_BuildingBase buildBaseData = TableManager.GetBuildingBaseByID(buildRS.LevelUp);
                        if (buildBaseData != null)
                        {
                            Tab_BuildConsumption consuminf = TableManager.GetBuildConsumptionByID(buildRS.LevelUp);
                            int cons = consuminf.GetQuantitybyIndex(0);                            
                            int gold = LobbyNetworkManager.playerRes.GetResNum((PlayerRes.RES_TYPE)consuminf.GetResbyIndex(0));

                            EnableCityUpgradableTrigger(gold >= cons);
                        }
                    }
            }        
    }

    /// <summary>
    /// Keeps the upgradable trigger facing along the camera each LateUpdate, when a main camera
    /// exists.
    /// </summary>
    void UpdateCityUpgradeableTrigger()
    {
        if (cityUpgradableTrigger != null)
        {
            if (Camera.main != null)
            {
                cityUpgradableTrigger.transform.forward = Camera.main.transform.forward;
            }
        }
    }

    public GameObject GetBossRushTrigger()
    {
        return bossRushTrigger;
    }
    /// <summary>
    /// Same lazy create-and-parent pattern as the city upgradable trigger, without the name
    /// refresh.
    /// </summary>
    public void EnableBossRushTrigger(bool isEnable)
    {
        if (UiSlgManager.Active)
        {
            if (bossRushTrigger == null)
            {
                bossRushTrigger = (GameObject)GameObject.Instantiate(UiSlgManager.Active.bossRushTrigger);
                if (m_Mesh_Node_Head)
                {
                    bossRushTrigger.transform.parent = m_Mesh_Node_Head;
                    bossRushTrigger.transform.localPosition = Vector3.zero;
                    bossRushTrigger.transform.forward = Camera.main.transform.forward;
                }
            }
            bossRushTrigger.SetActive(isEnable);            
        }
    }

    /// <summary>
    /// Shows the badge at the first unfinished boss still flagged new and stops there. When none is
    /// flagged, the badge is hidden.
    /// </summary>
    public void CheckBossRushNew()
    {
        List<Tab_BossRush> FinishBossInfo = new List<Tab_BossRush>();
        List<Tab_BossRush> UnFinishBossInfo = new List<Tab_BossRush>();
        UIBossRush.GetBossList(UnFinishBossInfo, FinishBossInfo);

        foreach (Tab_BossRush boss in UnFinishBossInfo)
        {
            if (PlayerSetting.GetBossRushIsNew(boss.ID))
            {
                EnableBossRushTrigger(true);
                return;
            }
        }
        EnableBossRushTrigger(false);
    }

    void UpdateBossRushTrigger()
    {
        if (bossRushTrigger != null)
        {
            if (Camera.main != null)
            {
                bossRushTrigger.transform.forward = Camera.main.transform.forward;
            }
        }
    }

    public GameObject GetLadderTrigger()
    {
        return ladderTrigger;
    }

    /// <summary>
    /// Parented to the "Node_arena" sibling of the head node, not to the head node itself.
    /// </summary>
    void EnableLadderTrigger(bool isEnable)
    {
        if (UiSlgManager.Active)
        {
            if (ladderTrigger == null)
            {
                ladderTrigger = (GameObject)GameObject.Instantiate(UiSlgManager.Active.ladderTrigger);
                if (m_Mesh_Node_Head)
                {
                    ladderTrigger.transform.parent = m_Mesh_Node_Head.transform.parent.FindChild("Node_arena");
                    ladderTrigger.transform.localPosition = Vector3.zero;
                    ladderTrigger.transform.forward = Camera.main.transform.forward;
                }
            }
            ladderTrigger.SetActive(isEnable);
        }
    }

    /// <summary>
    /// Self mode and arena buildings only. The rank badge shows while the rank is above zero and
    /// the ladder is unlocked, and its number is rewritten each LateUpdate.
    /// </summary>
    void UpdateLadderTrigger()
    {
        if (!SlgManager.IsInSelfMode())
        {
            return;
        }
        Tab_BuildingBase tabBase = TableManager.GetBuildingBaseByID(data.m_currentBuildId);
        if (tabBase != null && tabBase.Kind == DataTables.GameConst.ArenaBuildingKind)
        {
            if (LobbyNetworkManager.playerLadder.rank > 0 && GlobalFunction.CheckLadderUnlock())
            {
                EnableLadderTrigger(true);
                if (ladderTrigger != null)
                {
                    if (Camera.main != null)
                    {
                        ladderTrigger.transform.forward = Camera.main.transform.forward;
                        ladderTrigger.transform.FindChild("BackTrigger/Icon/Num").GetComponent<UILabel>().text = LobbyNetworkManager.playerLadder.rank.ToString();
                    }
                }
            }
            else
            {
                EnableLadderTrigger(false);
            }
        }
    }

    /// <summary>
    /// Returns this foothold's m_id when the object is one of its resource models, and 0 otherwise.
    /// </summary>
    public int GetFhIdByResModel(GameObject go)
    {
        for (int i = 0; i < m_ResModleList.Count; i++ )
        {
            if (m_ResModleList[i] == go)
            {
                return data.m_id;
            }
        }

        return 0;
    } 
    /// <summary>
    /// 移除自己相邻接的增益
    /// </summary>
    public void RemoveNearBoostEffect()
    {
        // Clears nothing directly. Each linked foothold whose owner is boosting is handed back to
        // the game for a boost re-check.
        foreach (int fhId in data.m_linkFT)
        {
            NwFoothold linkFoothold = SlgManager.FindFhDataById(fhId);
            ClientFoothold tempFoothold = linkFoothold.GetOwner();

            if (tempFoothold != null && tempFoothold.isBoost)
            {
                SlgGame.Active.CheckClientBuildIsBoost(tempFoothold);
            }
        }
    }
    /// <summary>
    /// With isBoost false, CheckBoostAnim stops the pulse on the next frame.
    /// </summary>
    public void RemoveBoostEffect()
    {
        isBoost = false;
        foreach (GameObject boostEffect in boostEffectList)
        {
            if (boostEffect != null)
            {
                GameObject.Destroy(boostEffect);
            }
        }
        boostEffectList.Clear();
    }
    /// <summary>
    /// Drops the front entry from all four lists without destroying its model.
    /// </summary>
    public void RemoveResModle()
    {
		if(m_ResModleList.Count > 0 && m_ResModleFunIndexList.Count>0 && m_ResTextList.Count>0)
        {
            m_ResModleList.RemoveAt(0);
            m_ResModleFunIndexList.RemoveAt(0);
            m_ResTextList.RemoveAt(0);
            m_ResDisEffectList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Destroys every resource model and then empties all four lists.
    /// </summary>
    public void RemoveAllResModle()
    {
        for (int i = 0; i < m_ResModleList.Count; i++)
        {
            GameObject.Destroy(m_ResModleList[i]);
        }
        m_ResModleList.Clear();
        m_ResModleFunIndexList.Clear();
        m_ResTextList.Clear();
        m_ResDisEffectList.Clear();
    }

    /// <summary>
    /// The name item shows only when neither the build bar nor the upgradable trigger is active,
    /// and either the building is a city or the foothold is selected. A missing table row hides it.
    /// </summary>
    void RefreshNameItem()
    {
        if (UiItem != null)
        {
            //建造完成后
            bool canshow = false;
            if (buildProgress == null || buildProgress.activeInHierarchy == false)
            {
                if (cityUpgradableTrigger == null || cityUpgradableTrigger.activeInHierarchy == false)
                {
                    Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(data.m_currentBuildId);
                    if (tabBase != null)
                    {
                        if (tabBase.Kind == DataTables.GameConst.CityBuildingKind)
                        {
                            canshow = true;
                        }

                        if (m_IsSelect == true)
                        {
                            canshow = true;
                        }
                    }
                }
            }

            UiItem.SetActive(canshow);
        }
    }

    /// <summary>
    /// Resets selection and binds the label. Its text is a colored level line (string 755 with %1
    /// replaced by the level) followed by the name. The level line is dropped when LevelUp is below
    /// 1 and the level is 0.
    /// </summary>
    public void SetNguiItem(GameObject item)
    {
        m_IsSelect = false;
        UiItem = item;
        if (UiItem != null)
        {
            m_label = UiItem.transform.FindChild("Name").GetComponent<UILabel>();
            RefreshNameItem();
            Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(data.m_currentBuildId);
            if (tabBase != null)
            {
                // The bracketed hex and [-] are NGUI color markup around the level line.
                m_label.text = "[FFAA00]" + Global.GetString(755).Replace("%1", "" + tabBase.Level) + "[-]\n";//主城等级提示
                //if-Relation表中LevelUp字段为-1且等级为0的情况下没有等级显示如 关卡传送门
                Tab_BuildRelationship buildRelationship = DataTables.GetSlgBuildOperateData(data.m_currentBuildId);
                if (buildRelationship != null && buildRelationship.LevelUp < 1 && tabBase.Level == 0)
                {
                    m_label.text = "";
                }

                m_label.text += Global.GetString(tabBase.Name);
            }

            if (m_Mesh_Node_Head)
            {
                if (SlgManager.IsNewCityMap())
                {
                    Vector3 scale = UiItem.transform.localScale;
                    // On the new city map the item is doubled in every axis, for example a scale
                    // of 1 becomes 2, before it is parented to the head node.
                    UiItem.transform.localScale = new Vector3(scale.x * 2f, scale.y * 2f, scale.z * 2f);
                }
                UiItem.transform.parent = m_Mesh_Node_Head;
                UiItem.transform.localPosition = Vector3.zero;
                UiItem.transform.forward = Camera.main.transform.forward;
            }
        }
        else
        {
            Debug.LogError("UiItem is null!");
        }
    }
	/// <summary>
	/// Update NGUI size when camera zoom 
	/// </summary>
    public  void UpdateNameItemAdjustCameraZoom( float value)
    {
        if (UiItem != null)
        {
             Vector3 scale = UiItem.transform.localScale;
             if (scale.x != value)
             {
                    scale.x = value;
                    scale.y = value;
                    UiItem.transform.localScale = scale;
             }
        }
    }
    /// <summary>
    /// With showName true, NGUITools.SetLayer moves the whole item hierarchy to the front UI layer.
    /// With false, only the root object takes the foothold's layer.
    /// </summary>
    void SetUIItemLayer(GameObject UiItem, bool showName)
    {
        if (showName)
        {
            NGUITools.SetLayer(UiItem, Global.LAYER_UI_FRONT);
        }
        else
        {
            UiItem.layer = gameObject.layer;
        }
    }

    /// <summary>
    /// Renames the icon with the foothold id and picks a bind object. Explore or higher types, and
    /// NvN mode, bind to the foothold. Lower types bind to the player's first army there, falling
    /// back to the foothold with an error log.
    /// </summary>
    public void SetExploreIcon(GameObject exploreIcon, UiSlgBaseManager.ExploreIconType type)
    {
        if(exploreIcon != null)
        {
            exploreIcon.name = "CFH_ExploreIcon" + data.m_id;
            
            //Search explore icon bind node.
            GameObject obj;
            if (type >= UiSlgBaseManager.ExploreIconType.Explore || SlgManager.IsInNVNMode())
            {
                obj = this.gameObject;
            }
            else
            {
                NwSlgArmy army = SlgManager.FindMySelfArmyFirstInFh(data.m_id);
                if (army != null)
                {
                    obj = army.m_clientPlayer.gameObject;
                }
                else
                {
                    obj = gameObject;
                    Debug.LogError("no army found error!!");
                }

            }

            AnimationAndBindViewer av = obj.transform.GetComponentInChildren<AnimationAndBindViewer>();
            if (av != null)
            {
                List<GameObject> gobj = new List<GameObject>();
                // Boss types try the boss mark node first. Every type falls back to the head node,
                // and to the bind object itself when it has no viewer.
                if (type == UiSlgBaseManager.ExploreIconType.Boss || type == UiSlgBaseManager.ExploreIconType.BossExplore)
                {
                    gobj = av.GetNodeListByName(Global.NodeBossMark);
                }

                if (gobj.Count == 0)
                {
                    gobj = av.GetNodeListByName(Global.NodeHeadName);
                }
                    
                if (gobj.Count > 0)
                {
                    exploreIcon.transform.parent = gobj[0].transform;
                }
            }
            else
            {
               exploreIcon.transform.parent = obj.transform;
            }

            exploreIcon.transform.localPosition = Vector3.zero;
            // The click sends "OnExplore" with the id string to the manager of the current mode.
            // In any other mode the target stays unset.
            UIButtonMessage btnMsg = exploreIcon.AddComponent<UIButtonMessage>();
            if (btnMsg)
            {
                if (SlgManager.IsInPvEMode())
                {
                    btnMsg.target = UiPVEManager.Active.gameObject;
                }
                else if (SlgManager.IsInSelfMode())
                {
                    btnMsg.target = UiSlgManager.Active.gameObject;
                }
                else if (SlgManager.IsInNVNMode())
                {
                    btnMsg.target = UiNVNManager.Active.gameObject;
                }
                btnMsg.functionName = "OnExplore";
                btnMsg.strParam = data.m_id.ToString();
            }

            UIExploreIcon = exploreIcon;
        }
    }
    public void SetExploring(bool isInExplore)
    {
        isExploring = isInExplore;
    }

    public bool GetExploring()
    {
        return isExploring;
    }

    /// <summary>
    /// Fires the icon's button message as a click. It returns false when there is no icon or no
    /// button message.
    /// </summary>
    public bool ActiveExploreButtonClick()
    {
        if (UIExploreIcon != null)
        {
            UIButtonMessage btnMsg = UIExploreIcon.GetComponent<UIButtonMessage>();
            if (btnMsg != null)
            {
                btnMsg.OnClick();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Parents the item to the foothold, turns it toward the camera and places it one unit toward
    /// the camera from the foothold position.
    /// </summary>
    public void SetExploreCountItem(GameObject exploreCountItem)
    {
        UIExploreCount = exploreCountItem;        
        UIExploreCount.transform.parent = this.transform;
        UIExploreCount.transform.forward = Camera.main.transform.forward;
        UIExploreCount.transform.position = this.transform.position - UIExploreCount.transform.forward; 
    }
    /// <summary>
    /// Destroys any previous item and resets the timer. The new item is placed at the head node, or
    /// at the foothold when there is no viewer, but is not parented, so it does not follow
    /// movement. It plays the appear clip with the disappear clip stopped.
    /// </summary>
    public void SetNvNFightStateItem(GameObject _UIFightState, float _fightStateUpdateTime)
    {
        HideFightStateUI();
        UIFightState = _UIFightState;
        Transform trans = null;
		AnimationAndBindViewer av = this.transform.GetComponentInChildren<AnimationAndBindViewer>();
        if (av != null)
        {
            List<GameObject> gobj = new List<GameObject>();
            gobj = av.GetNodeListByName(Global.NodeHeadName);
            if (gobj.Count > 0)
            {
                trans = gobj[0].transform;
            }
        }
        else
        {
            trans = this.transform;
        }
        UIFightState.transform.position = trans.position;
        UIFightState.transform.forward = Camera.main.transform.forward;
        fightStateUpdateTime = _fightStateUpdateTime;
        UIFightStateDis = UIFightState.transform.FindChild("Disappear_Anim").gameObject;
        UIFightStateAni = UIFightStateDis.transform.FindChild("MoveTrigger").gameObject;
        UIFightStateAni.animation.Play("NvN_Icon_Appear");
        UIFightStateDis.animation.Stop();
    }
    /// <summary>
    /// Re-applies the same parent, facing and offset as SetExploreCountItem every LateUpdate, so
    /// the item tracks camera rotation.
    /// </summary>
    public  void UpdateExploreProgress()
    {
        if (UIExploreCount != null && Camera.main != null)
        {
            this.UIExploreCount.transform.parent = this.transform;
            this.UIExploreCount.transform.forward = Camera.main.transform.forward;
            this.UIExploreCount.transform.position = this.transform.position - UIExploreCount.transform.forward; 
        }
    }
    /// <summary>
    /// Switches to the idle clip once the appear clip stops playing. The NvN refresh fires only on
    /// the frame the timer crosses the threshold: with threshold 4, 3.98 plus 0.03 fires, and later
    /// frames start at 4 or more and do not.
    /// </summary>
    public void UpdateFightStateUI()
    {
        if (UIFightState != null)
        {
            if (UIFightStateAni != null && !UIFightStateAni.animation.isPlaying)
            {
                UIFightStateAni.animation.Play("NvN_Icon_Idle");
            }
            float curTime = curFightStateTime;
            curFightStateTime += Time.deltaTime;
            if (curTime < fightStateUpdateTime && curFightStateTime >= fightStateUpdateTime)
            {
                SlgGame.Active.UpdateNvNData();
            }
        }
    }
    /// <summary>
    /// Resetting the timer lets the threshold crossing fire again, and the disappear clip plays on
    /// its current settings.
    /// </summary>
    public void PlayerFightStateUIDispear()
    {
        curFightStateTime = 0f;
        if (UIFightStateDis != null)
        {
            UIFightStateDis.animation.Play();
        }
    }
    public void HideFightStateUI()
    {
        curFightStateTime = 0f;
        if (UIFightState != null)
        {
            Destroy(UIFightState);
        }
    }
    /// <summary>
    /// Raid mode only. Taps the front resource model, then shows an alert for the lootable type.
    /// Treasure uses string 638 formatted with the raid item's name when that item is known, and
    /// string 650 otherwise. Other types show nothing.
    /// </summary>
    public void ShowRaidResMsg()
    {
        if (SlgManager.IsInRaidMode())
        {
            if (m_ResModleList.Count > 0)
            {
                GameObject go = m_ResModleList[0];
                Transform trans = go.transform.FindChild("Tap_Anim");
                if (trans != null && trans.animation != null)
                {
                    trans.animation.Play("ResGatherIcon_Tap");
                }
            }

            PlayerRes.RES_TYPE ResType = SlgManager.GetLootableResType(data.m_id);
            switch (ResType)
            {
                case PlayerRes.RES_TYPE.GOLD:
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(635), Color.red, DataTables.GameConst.RaidMsgOutlineColor);
                    break;
                case PlayerRes.RES_TYPE.WOOD:
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(636), Color.red, DataTables.GameConst.RaidMsgOutlineColor);
                    break;
                case PlayerRes.RES_TYPE.STONE:
                    UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(637), Color.red, DataTables.GameConst.RaidMsgOutlineColor);
                    break;
                case PlayerRes.RES_TYPE.TREASURE:
                    if (LobbyNetworkManager.raidItemId > 0)
                    {
                        Tab_Item item = TableManager.GetItemByID(LobbyNetworkManager.raidItemId);
                        if (item != null)
                        {
                            string progress = string.Format(Global.GetString(638), Global.GetString(item.Name));
                            UIGlobalManager.Active.AddAndShowAlertMessage(progress, Color.red, DataTables.GameConst.RaidMsgOutlineColor);
                        }
                    }
                    else
                    {
                        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(650), Color.red, DataTables.GameConst.RaidMsgOutlineColor);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Plays the tap clip on the explore icon's Tap_Anim child, when both the icon and the clip
    /// exist.
    /// </summary>
    public void PlayIconTapAnim()
    {
        if (this.UIExploreIcon != null)
        {
            Transform trans = UIExploreIcon.transform.FindChild("Tap_Anim");
            if (trans != null && trans.animation != null)
            {
                trans.animation.Play("ResGatherIcon_Tap");
            }
        }
    }
    /// <summary>
    /// Clears the flag and the pending close without hiding the bar.
    /// </summary>
    public void CancelAutoCloseExploreProgress()
    {
        isProgressAutoClose = false;
        CancelInvoke("CloseExploreProgress");
    }

    /// <summary>
    /// Cancelling first means repeated calls push the close three seconds past the latest call,
    /// with only one close pending.
    /// </summary>
    public void AutoCloseExploreProgress()
    {
        isProgressAutoClose = true;
        CancelInvoke("CloseExploreProgress");
        Invoke("CloseExploreProgress", 3f);
    }

    public void CloseExploreProgress()
    {
        isProgressAutoClose = false;
        HideExploreCountUI();
    }

    /// <summary>
    /// Adds the offset cached in Awake to the current foothold position, so it follows the foothold
    /// but not any later motion of the head node.
    /// </summary>
    Vector3 NodeHeadDefalutPos
    {
        get
        {
            return transform.position + NodeHeadDefaultFhPos;
        }
    }
    public Transform NodeHead
    {
        get
        {
            return m_Mesh_Node_Head;
        }
    }
    public GameObject NvnNodeStatus
    {
        //NvN状态（攻防守占领者）
        get
        {
            return m_nvnNodeStatus;
        }
        set
        {
            m_nvnNodeStatus = value;
        }
    }
    /// <summary>
    /// Marks runtime for the gizmo and caches the first head bind node and its offset. Nothing is
    /// found when there is no bind viewer or no head node.
    /// </summary>
    void Awake()
    {
        isRuntime = true;

        //查找头顶字体绑定节点
        if (m_Mesh_Node_Head == null)
        {
			AnimationAndBindViewer av = gameObject.GetComponentInChildren<AnimationAndBindViewer>();
            if (av != null)
            {
                List<GameObject> gobj = av.GetNodeListByName(Global.NodeHeadName);
                if (gobj.Count > 0)
                {
                    m_Mesh_Node_Head = gobj[0].transform;
                    NodeHeadDefaultFhPos = m_Mesh_Node_Head.transform.position - this.transform.position; 
                }
            }
        }
    }

    /// <summary>
    /// Blacksmith cycle: Ready starts the smash, and animation-end callbacks move it to
    /// BuildingRest and then Rotate. Rotate turns toward the next spot, Move walks there, and the
    /// cycle returns to Ready.
    /// </summary>
    public enum ConstructorPhase
    {
        Ready,
        BuildingSmash,
        BuildingRest,
        Rotate,
        Move,
    }
    /// <summary>
    /// Filled lazily from children named Empty/1_Smash, Empty/2_Smash and onward, stopping at the
    /// first missing number.
    /// </summary>
    List<Transform> ConstructorPostions = new List<Transform>();

    /// <summary>
    /// Last 1 with current 0 makes the first walk go to index 1, clamped to the last index.
    /// </summary>
    int LastConstructorPosition = 1;
    int CurrentConstructorPosition = 0;

    ConstructorPhase CurrentConstructorPhase = ConstructorPhase.Ready;

    GameObject Constructor = null;
    ActionManagerGuider ConstructorActionGuider = null;
    string AnimBlackSmithSmash = "Blacksmith_smash";
    string AnimBlackSmithRest = "Blacksmith_rest";
    string AnimBlackSmithMove = "Blacksmith_move";

    float moveTimer = 0f;

    public void ResetConstructor()
    {
        LastConstructorPosition = 1;
        CurrentConstructorPosition = 0;
        CurrentConstructorPhase = ConstructorPhase.Ready;
    }

    /// <summary>
    /// Self mode only. With no in-use building slot, the blacksmith is hidden and reset. Otherwise
    /// it is loaded on the first frame, which returns early, then shown, and the spots are
    /// gathered. It stays idle when the building has no spots.
    /// </summary>
    void UpdateInConstruction()
    {
        if (!SlgManager.IsInSelfMode())
        {
            return;
        }

        CommandSlot slot = LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(data.m_id);  


        if (slot == null)
        {
            if (Constructor)
            {
                Constructor.SetActive(false);
            }
            ResetConstructor();
        }
        else
        {
            if (Constructor == null)
            {
                Constructor = (GameObject)GameObject.Instantiate(Resources.Load("Art/Blacksmith_SLG"));
                ConstructorActionGuider = Constructor.GetComponent<ActionManagerGuider>();
                return;
            }

            if (!Constructor.activeSelf)
            {
                Constructor.SetActive(true);
            }

            if (ConstructorPostions.Count == 0)
            {
                Transform tfm = null;
                int postfix = 1;
                do
                {
                    tfm = transform.Find("Empty/" + postfix + "_Smash");
                    if (tfm != null)
                    {
                        ConstructorPostions.Add(tfm);
                    }
                    ++ postfix;
                }
                while(tfm != null);

                if (ConstructorPostions.Count == 0)
                {
                    return;
                }
            }
            
            switch (CurrentConstructorPhase)
            {
                case ConstructorPhase.Ready:
                    // Each Ready phase snaps to the current spot, faces the building and starts
                    // the smash. The integer overload of Random.Range excludes its maximum, so the
                    // third argument is 2 or 3.
                    Constructor.transform.position = ConstructorPostions[CurrentConstructorPosition].position;
                    Constructor.transform.LookAt(transform.position);
                    ConstructorActionGuider.m_actionManager.Play(AnimBlackSmithSmash, 1f, Random.Range(2, 4));
                    // BuildingSmash and BuildingRest do nothing per frame; the phase changes only
                    // when this callback chain fires.
                    ConstructorActionGuider.m_actionManager.ActionOverEvent += BuildSmashOver;
                    CurrentConstructorPhase = ConstructorPhase.BuildingSmash;

                    break;

                case ConstructorPhase.BuildingSmash:
                    break;

                case ConstructorPhase.BuildingRest:
                    break;

                case ConstructorPhase.Rotate:
                    
                    Vector3 targetPos = ConstructorPostions[GetNextConstructorPosition()].position;
                    Vector3 curPos = Constructor.transform.position;

                    // The turn is capped at 180 degrees per second, for example 3 degrees per
                    // frame at 60 frames per second.
                    float maxAngle = 180f * Time.deltaTime;
                    float betweenAngle = Vector3.Angle(Constructor.transform.forward, targetPos - curPos);
                    if (maxAngle > betweenAngle)
                    {
                        Constructor.transform.LookAt(targetPos);
                        // moveTimer starts at the distance divided by a speed of 1 and counts down
                        // in Move. The Lerp then runs from the current spot to the next.
                        moveTimer = Vector3.Distance(curPos, targetPos) / 1f;
                		Constructor.transform.LookAt(targetPos);
                        CurrentConstructorPhase = ConstructorPhase.Move;
                        moveTimer -= Time.deltaTime;
                        Constructor.transform.position = Vector3.Lerp(ConstructorPostions[CurrentConstructorPosition].position, ConstructorPostions[GetNextConstructorPosition()].position, (1f - moveTimer)/1f);
                    }
                    else
                    {
                        // Slerp by maxAngle/betweenAngle turns exactly the frame's cap. For
                        // example, 90 degrees remaining with a 3-degree cap uses a fraction of
                        // 1/30.
                        Constructor.transform.rotation = Quaternion.LookRotation(Vector3.Slerp(Constructor.transform.forward, targetPos - curPos, maxAngle/betweenAngle));
                    }
                    
        
                    break;

                case ConstructorPhase.Move:
                    moveTimer -= Time.deltaTime;
                    Constructor.transform.position = Vector3.Lerp(ConstructorPostions[CurrentConstructorPosition].position, ConstructorPostions[GetNextConstructorPosition()].position, (1f - moveTimer)/1f);
                    // Once the timer runs out, the spot indices shift, and Ready snaps to the new
                    // spot and smashes again.
                    if (moveTimer <= 0f)
                    {
                        moveTimer = 0f;
                        int nextPos = GetNextConstructorPosition();
                        LastConstructorPosition = CurrentConstructorPosition;
                        CurrentConstructorPosition = nextPos;

                        CurrentConstructorPhase = ConstructorPhase.Ready;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Action-over events arrive for any clip, so the name check keeps a different clip from
    /// advancing the phase. Each handler removes itself before adding the next one, so only one
    /// handler is subscribed at a time.
    /// </summary>
    void BuildSmashOver(string animName)
    {
        if (animName.Equals(AnimBlackSmithSmash))
        {
            ConstructorActionGuider.m_actionManager.ActionOverEvent -= BuildSmashOver;
            ConstructorActionGuider.m_actionManager.CrossFade(AnimBlackSmithRest);
            ConstructorActionGuider.m_actionManager.ActionOverEvent += BuildRestOver;
            CurrentConstructorPhase = ConstructorPhase.BuildingRest;
        }
    }

    /// <summary>
    /// After the rest clip, the looping move clip starts and the phase becomes Rotate.
    /// </summary>
    void BuildRestOver(string animName)
    {
        if (animName.Equals(AnimBlackSmithRest))
        {
            ConstructorActionGuider.m_actionManager.ActionOverEvent -= BuildRestOver;
            ConstructorActionGuider.m_actionManager.CrossFadeLoop(AnimBlackSmithMove);
            CurrentConstructorPhase = ConstructorPhase.Rotate;
        }
    }

    /// <summary>
    /// Ping-pong walk. At either end it returns the previous spot, clamped to the last index; in
    /// the middle it continues the same way. With 4 spots the sequence is 0, 1, 2, 3, 2, 1, 0, 1.
    /// With a single spot it always returns 0.
    /// </summary>
    int GetNextConstructorPosition()
    {
        if (CurrentConstructorPosition == 0 || CurrentConstructorPosition == ConstructorPostions.Count - 1)
        {
            return Mathf.Min(LastConstructorPosition, ConstructorPostions.Count - 1);
        }

        return CurrentConstructorPosition * 2 - LastConstructorPosition;
    }

    //是否显示
    void CheckIsActive()
    {
        // The old map only: the node object is shown exactly when both the operate flag and the
        // path flag are set.
        if (SlgManager.IsNewCityMap())
        {
            return;
        }
        
        if (data.m_operatActive && data.m_pathActive == true)
        {
            if (m_nodeObj != null && m_nodeObj.activeInHierarchy == false)
            {
                m_nodeObj.SetActive(true);
            }
        }
        else
        {
            if (m_nodeObj != null && m_nodeObj.activeInHierarchy == true)
            {
                m_nodeObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the looping pulse while boosted, unless the click scale clip or the pulse is already
    /// playing. Stop halts every clip on this Animation when an unboosted foothold is still
    /// pulsing.
    /// </summary>
    void CheckBoostAnim()
    {
        if (animation != null)
        {
            if (isBoost == true && animation.IsPlaying(Global.AnimFootholdScale) == false && animation.IsPlaying("General_Pulse") == false)
            {
                animation.wrapMode = WrapMode.Loop;
                animation.Play("General_Pulse");
            }

            if (isBoost == false && animation.IsPlaying("General_Pulse") == true)
            {
                animation.Stop();
            }
        }
    }

    /// <summary>
    /// Runs after every Update, so camera-facing and trigger refreshes use this frame's positions.
    /// </summary>
    void LateUpdate()
    {
        UpdateExploreProgress();
        UpdateFightStateUI();
        UpdateMoveTrigger();
        UpdateUpdateTrigger();
        UpdateCityUpgradeableTrigger();
        UpdateBossRushTrigger();
        UpdateLadderTrigger();
    }
    /// <summary>
    /// Matches are collected first because the list cannot be changed during the scan. Each
    /// collected value removes one occurrence, so duplicates all go: [3,5,3] with id 3 leaves [5].
    /// </summary>
    public void RemoveLinkFtWithId(int id)
    {
        List<byte> removeList = new List<byte>();
        for (int i = 0; i < data.m_linkFT.Count; i++)
        {
            if (data.m_linkFT[i] == id)
            {
                removeList.Add(data.m_linkFT[i]);
            }
        }
        foreach (byte value in removeList)
        {
            data.m_linkFT.Remove(value);
        }
    }

    /// <summary>
    /// True when any linked id equals the argument.
    /// </summary>
    public bool CheckIsLinkId(int id)
    {
        for (int i = 0; i < data.m_linkFT.Count; i++)
        {
            if (data.m_linkFT[i] == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends without a duplicate check; RemoveLinkFtWithId removes every copy.
    /// </summary>
    public void AddLinkId(byte id)
    {
        data.m_linkFT.Add(id);
    }

    void OnDrawGizmos()
    {
        if (isRuntime == false)
        {
            Gizmos.color = m_color;
            Gizmos.DrawCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
        }
    }

    /// <summary>
    /// Destroys these three objects explicitly. The explore icon in particular may be parented to
    /// an army rather than to this foothold.
    /// </summary>
    void OnDestroy()
    {
        UnityEngine.Object.Destroy(UIExploreCount);
        UnityEngine.Object.Destroy(UIExploreIcon);
        UnityEngine.Object.Destroy(moveTrigger);
    }

    GameObject bossEffect = null;
    /// <summary>
    /// The effect is created only on a first call with isShow true, at the foothold position, using
    /// the path from the table entry. Later calls just toggle it. A first call with false does
    /// nothing.
    /// </summary>
    public void SwitchBossEffect(bool isShow)
    {
        if (bossEffect == null)
        {
            if (isShow)
            {
                Tab_AnimationEffect effectData = DataTables.GetAnimationEffectData(DataTables.GameConst.PVEBossEffectId, null);
                if (effectData != null)
                {
                    bossEffect = GlobalFunction.CreateGameObjFromResource(effectData.EffectPath, transform.position, Quaternion.identity);
                }
            }
        }
        else
        {
            bossEffect.SetActive(isShow);
        }
    }
    /// <summary>
    /// Activation creates the icon through the current mode's manager, or destroys and rebuilds it
    /// when its end animation has begun or the type changed, and then records the type.
    /// Deactivation starts the end animation once.
    /// </summary>
    public void ActiveExploreIconUI(bool isActive, UiSlgBaseManager.ExploreIconType type = UiSlgBaseManager.ExploreIconType.Explore)
    {
        bool isNormalFoothold = true;
        if (isNormalFoothold && isActive)
        {
            if (UIExploreIcon == null)
            {
                GameObject exploreIcon = null;
                if (SlgManager.IsInSelfMode())
                {
                    exploreIcon = UiSlgManager.Active.AddNewUiFootHoldExploreIcon(type);
                }
                else if (SlgManager.IsInNVNMode())
                {
                    exploreIcon = UiNVNManager.Active.AddNewUiFootHoldExploreIcon(type);
                }
                else if (SlgManager.IsInPvEMode())
                {
                    exploreIcon = UiPVEManager.Active.AddNewUiFootHoldExploreIcon(type);
                }

                SetExploreIcon(exploreIcon, type);
            }
            else
            {
                DestroyAfterEndAnim endAnim = UIExploreIcon.GetComponent<DestroyAfterEndAnim>();
                if ((endAnim != null && endAnim.m_isEndAnimBegin == true) || ExploreIconType != type)
                {
                    Destroy(UIExploreIcon);
                    GameObject exploreIcon = null;
                    if (SlgManager.IsInSelfMode())
                    {
                        exploreIcon = UiSlgManager.Active.AddNewUiFootHoldExploreIcon(type);
                    }
                    else if (SlgManager.IsInNVNMode())
                    {
                        exploreIcon = UiNVNManager.Active.AddNewUiFootHoldExploreIcon(type);
                    }
                    else if (SlgManager.IsInPvEMode())
                    {
                        exploreIcon = UiPVEManager.Active.AddNewUiFootHoldExploreIcon(type);
                    }

                    SetExploreIcon(exploreIcon, type);
                }
            }
            ExploreIconType = type;
        }
        else
        {
            if (UIExploreIcon != null)
            {
                DestroyAfterEndAnim endAnim = UIExploreIcon.GetComponent<DestroyAfterEndAnim>();
                if (endAnim != null && endAnim.m_isEndAnimBegin == false)
                {
                    endAnim.PlayEndAnim();
                }
            }
        }
    }

    /// <summary>
    /// Stores the flag and re-applies all selection visuals at once.
    /// </summary>
    public void SetIsSelect(bool isSelect)
    {
        m_IsSelect = isSelect;
        RefreshSelect();
    }

    /// <summary>
    /// A selected foothold with no visible build bar refreshes its label like SetNguiItem. When a
    /// chosen army stands on another foothold, the move trigger appears and the name hides.
    /// Otherwise the trigger is removed and the name shows only in self mode. Deselecting removes
    /// the trigger and re-shows the front resource model.
    /// </summary>
    public void RefreshSelect()
    {
        if (m_IsSelect)
        {
            if (UiItem)
            {
                if (buildProgress == null || buildProgress.activeInHierarchy == false)
                {
                    RefreshNameItem();

                    Tab_BuildingBase tabBase = DataTables.GetSlgBuildBaseData(data.m_currentBuildId);
                    if (tabBase != null)
                    {
                        m_label.text = "[FFAA00]" + Global.GetString(755).Replace("%1", "" + tabBase.Level) + "[-]\n";//主城等级提示
                        //if-Relation表中LevelUp字段为-1且等级为0的情况下没有等级显示如 关卡传送门
                        Tab_BuildRelationship buildRelationship = DataTables.GetSlgBuildOperateData(data.m_currentBuildId);
                        if (buildRelationship != null && buildRelationship.LevelUp < 1 && tabBase.Level == 0)
                        {
                            m_label.text = "";
                        }

                        m_label.text += Global.GetString(tabBase.Name);
                    }

                    if (SlgManager.m_selectArmy != null && SlgManager.m_selectArmy.m_curFhId != data.m_id)
                    {
                        AddMoveTrigger();
                        UiItem.transform.FindChild("Name").gameObject.SetActive(false);
                        SetUIItemLayer(UiItem, false);
                    }
                    else
                    {
                        RemoveMoveTrigger();
                        if (SlgManager.IsInSelfMode())
                        {
                            UiItem.transform.FindChild("Name").gameObject.SetActive(true);
                            SetUIItemLayer(UiItem, true);
                        }
                        else
                        {
                            UiItem.transform.FindChild("Name").gameObject.SetActive(false);
                            SetUIItemLayer(UiItem, false);
                        }
                    }
                }
            }
        }
        else
        {
            if (UiItem)
            {
                RefreshNameItem();
            }

            RemoveMoveTrigger();
            if (m_ResModleList.Count > 0)
            {
                m_ResModleList[0].SetActive(true);
            }
        }
    }

    public GameObject GetNguiItem()
    {
        return UiItem;
    }
}
