/*
 * Client-side view of one army on the strategy map. It wraps the army record `playerData` and
 * loads the army's model from table-driven prefab paths. It attaches world-space UI (name label,
 * progress bar, brief-combat bar, back-to-base button, speech bubble) and drives per-frame
 * behaviour from `playerData.ArmyState`. `Op*` methods are called when the army enters a state:
 * they snap position, arm timers and start animations, and `Update` dispatches to the matching
 * `Update*` method each frame unless `SlgManager` is paused. Animation requests go through the
 * `Play` overloads to the mesh's action manager. Completions arrive on `ActionOverEvent`, whose
 * handlers unsubscribe themselves and move the battle sequence on. Battle staging, win/loss
 * move-backs, knocks, falls and the raid `ShowEnds` flag all share fields set on this component,
 * so their call order matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

//客户端存储的部队数据
public class ClientArmyData : MonoBehaviour
{
    /// <summary>
    /// Resource path of the prefab the current mesh came from. `CreateMesh` compares against it to
    /// skip reloading. It stays empty until the first `CreateMesh` call.
    /// </summary>
    private string m_meshPath = string.Empty;
    /// <summary>
    /// Army record this view mirrors. Almost every method dereferences it without a null check, so
    /// it must be assigned before `Start` or any `Op*`/`Update` call runs.
    /// </summary>
    public NwSlgArmy playerData = null;
    //部队状态，对战中为当前状态，对战后为记录的状态
    public NwSlgArmy.State m_lastState = NwSlgArmy.State.IDLE;
    /// <summary>
    /// Elapsed and total seconds of the current movement leg. `UpdateMove` uses `moveCurTime /
    /// moveMaxTime` as the lerp fraction, e.g. 0.5 s into a 2 s leg gives 0.25.
    /// </summary>
    private float moveCurTime = 0f;
    private float moveMaxTime = 0f;
    public SlgArmyAi ArmyAi = null;
    /// <summary>
    /// Remaining route as foothold ids, with the head being the next step. The setters store the
    /// caller's list object itself, so `RemoveAt` and `Clear` here also change that caller's list.
    /// </summary>
    private List<int> m_pathList;
    /// <summary>
    /// Start and end points of the current leg, captured by `OpMove` and interpolated by
    /// `UpdateMove`.
    /// </summary>
    private Vector3 moveStartV = Vector3.zero;
    private Vector3 moveTargetV = Vector3.zero;

    /// <summary>
    /// Progress widget for occupy and explore timers. Its slider is cached in `m_slider` by
    /// `SetNguiItem`.
    /// </summary>
    private GameObject UiItem = null;
    private GameObject UIArmyName = null;
    private UISlider m_slider = null;
    /// <summary>
    /// Bar shown during the short fight after a skip-move. `UpdateAttackShow` fills its cached
    /// slider `m_sliderBriefCombat`.
    /// </summary>
    private GameObject UiBriefCombat = null;
    private UISlider m_sliderBriefCombat = null;
    private LineRenderer m_pathRender = null;
    private GameObject m_arrowHead = null;
    /// <summary>
    /// Selection cursor instantiated under the mesh's `target_select` child. `UpdateSelectObj`
    /// re-orients it every `LateUpdate`.
    /// </summary>
    private GameObject m_selectObj;
    /// <summary>
    /// `SetActive(true)` restores the path line and arrowhead only while this is true.
    /// `ClosePathTips` clears it.
    /// </summary>
    private bool m_isDrawingPath = false;
    private GameObject m_mesh = null;
    private GameObject m_oldMesh = null;
    /// <summary>
    /// Component found on the instantiated mesh and the gateway to its action manager. It stays
    /// null until `CreateMesh` loads a prefab; until then `Play` only logs a warning and the
    /// length/playing queries return 0 or false.
    /// </summary>
    private ActionManagerGuider m_guider = null;
    /// <summary>
    /// When non-empty, `SetUIArmyName` shows this text instead of the army's own name.
    /// </summary>
    private string specName = string.Empty;
    public bool IsThief = false;
    public int ArmyModeId;
    /// <summary>
    /// Foothold id used to ask which resource this carrier holds, and as the destination of the
    /// flying resource model in `OpRob`.
    /// </summary>
    public byte ThiefEmergeFhId = 0;
    public GameObject ThiefResModel;
    public GameObject ThiefResEffect;
    /// <summary>
    /// Overwritten by `GetMeshPath` for thieves and read by `OpRob` to pick the resource model that
    /// flies off.
    /// </summary>
    public PlayerRes.RES_TYPE ThiefResType = PlayerRes.RES_TYPE.GOLD;
    /// <summary>
    /// Cached bind node that the thief's resource model follows. `UpdateResModel` looks it up once,
    /// when first needed.
    /// </summary>
    private Transform ThiefResTrans;
    private GameObject ThiefBubble;
    private int    m_lastResumeHurtNum = 0;
    public  int RESUME_HURT_NUM { get { return m_lastResumeHurtNum; } set { m_lastResumeHurtNum = value; } }
    public bool IsNvNPlayer = false;
    public bool IsEEFPlayer = false;
    public NwNvnBattleInfo nvnBattleInfo;
    public short nvnEnemyUnitId = 0;
    public int targetFhID = 0;
    public bool isExtraEnemy = false;
    public int extraEnemyPrefabId = 0;
    private GameObject UIBubble = null;
    private GameObject UIBackTrigger = null;
    /// <summary>
    /// While true, `Update` copies the current position into `playerData.m_lastPos` every frame.
    /// `OpAttack` and `OpAttackShow` turn it off so battle staging positions are not recorded.
    /// `SetOldPos` and `ShowEndsExecute` turn it back on.
    /// </summary>
    private bool m_recordPos = true;
    /// <summary>
    /// Set while a defeat animation plays. `SetUIArmyName` returns early on it, so a delayed name
    /// setup cannot re-show the label mid-defeat. `KneeOver`, `KnockOver` and `FallOver` clear it.
    /// </summary>
    private bool m_IsPlayLose = false;

    // Use this for initialization
    void Start()
    {
        // Seeds the remembered state from the army's state at the moment the component starts.
        m_lastState = playerData.ArmyState;
    }

    public void ShowMesh()
    {
        // Assumes `CreateMesh` has already produced a mesh.
        m_mesh.SetActive(true);
    }

    public void HideMesh()
    {
        m_mesh.SetActive(false);
    }

    public void CreateMesh(bool updateExploreIcon = false)
    {
        // `GetMeshPath` also resets `ArmyModeId` and may update `playerData.ModleLevel` and
        // `islordModle`, so these side effects happen even when `CreateMesh` returns early below.
        string meshPath = GetMeshPath();
        // Once a path has been recorded, an empty or unchanged path keeps the current mesh. With
        // `m_meshPath` "Art/Art_X", a new path "" or "Art/Art_X" returns here, while "Art/Art_Y"
        // continues. On the first call `m_meshPath` is empty, so this check never stops it.
        if ((String.IsNullOrEmpty(meshPath) || m_meshPath == meshPath) && !String.IsNullOrEmpty(m_meshPath))
        {
            return;
        }
        // An army that already has a mesh keeps it while both unit slots hold zero troops.
        if (m_mesh != null && !String.IsNullOrEmpty(m_meshPath) && playerData.m_unit_1.unitCount == 0 && playerData.m_unit_2.unitCount == 0)
        {
            return;
        }
        // `Resources.Load` returns null when nothing exists at the path. In that case the old mesh
        // survives, but `m_meshPath` is still updated below, so the next call with the same path
        // returns at the first check.
        GameObject prefab = (GameObject)Resources.Load(meshPath);
        // The old mesh is destroyed only once a replacement prefab is in hand, so a failed load
        // never leaves the army without a model.
        if(m_mesh && prefab != null)
        {
            m_oldMesh = m_mesh;
            UnityEngine.Object.Destroy(m_oldMesh);
        }

        m_meshPath = meshPath;
        if (prefab != null)
        {
            // The mesh is spawned at the army's pose and parented further down so it moves with
            // the army.
            m_mesh = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
            m_guider = m_mesh.GetComponent<ActionManagerGuider>();
            // Boss flag, owning force and whether the army belongs to the local player are pushed
            // into the guider before its action manager is initialised.
            m_guider.m_IsSlgBoss = playerData.HasBoss();
            m_guider.m_forceId = playerData.ArmyOwnerType;
            m_guider.isMyselfArmy = playerData.PlayerName == SlgManager.GetMySelfName();
            if (m_guider != null)
            {
                m_guider.InitActionManager();
            }
            if (m_mesh != null)
            {
                if (m_guider != null && m_guider.m_BuleManMaterial != null && m_guider.m_RedManMaterial != null)
                {
                    //蓝色为自己
                    //红色敌人
                    if(playerData.ArmyOwnerType == SlgManager.GetMyForcesId())
                    {
                        // The local force gets the blue man and house materials and every other
                        // force gets red. Materials are swapped only when both man materials are
                        // assigned on the guider.
                        GlobalFunction.ChangeMeshMaterial(m_guider.m_ManMesh, m_guider.m_BuleManMaterial);
                        GlobalFunction.ChangeMeshMaterial(m_guider.m_HouseMesh, m_guider.m_BuleHouseMaterial);
                    }
                    else
                    {
                        GlobalFunction.ChangeMeshMaterial(m_guider.m_ManMesh, m_guider.m_RedManMaterial);
                        GlobalFunction.ChangeMeshMaterial(m_guider.m_HouseMesh, m_guider.m_RedHouseMaterial);
                    }
                }
                // Parenting happens after the material swap, and before the cursor is looked up
                // under the mesh's `target_select` child.
                m_mesh.transform.parent = transform;

                // Carrier thieves get neither a selection cursor nor a name label.
                if(!IsThief)
                {
                    if (playerData.PlayerName == SlgManager.GetMySelfName())
                    {
                        //创建自己的GUI——引导箭头
                        GameObject playerCursorPrefab = (GameObject)Instantiate(Resources.Load(SlgGame.ResPlayerCursor), transform.position, transform.rotation);
                        // The cursor sits under `target_select` at unit scale, lifted 0.1 so it
                        // draws just above the ground plane.
                        playerCursorPrefab.transform.parent = m_mesh.transform.FindChild("target_select");
                        playerCursorPrefab.transform.localScale = Vector3.one;
                        playerCursorPrefab.transform.localPosition = new Vector3(0, 0.1f, 0);
                        m_selectObj = playerCursorPrefab;
                    }
                    else
                    {
                        GameObject enemyCursorPrefab = (GameObject)Instantiate(Resources.Load(SlgGame.ResEnemyCursor), transform.position, transform.rotation);
                        enemyCursorPrefab.transform.parent = m_mesh.transform.FindChild("target_select");
                        enemyCursorPrefab.transform.localScale = Vector3.one;
                        enemyCursorPrefab.transform.localPosition = new Vector3(0, 0.1f, 0);
                        m_selectObj = enemyCursorPrefab;
                    }

                    // The name label is built 0.1 s later, by name through `Invoke`.
                    // `HideArmyName` cancels this pending call.
                    Invoke("SetUIArmyName", 0.1f);
                    if (updateExploreIcon)
                    {
                        // The explore icon refresh is deferred 0.2 s, after the name label has
                        // been set up.
                        Invoke("UpdateExploreIcon", 0.2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called only through `Invoke` by name from `CreateMesh`.
    /// </summary>
    void UpdateExploreIcon()
    {
        SlgManager.UpdateExploreIcon(true);
    }

    private string GetMeshPath()
    {
        string meshPath = string.Empty;
        // Reset first so that only the hero branch can leave a non-zero id. The value is copied
        // into `playerData.ModleLevel` at the end.
        ArmyModeId = 0;

        if (isExtraEnemy)
        {
            // Extra enemies take their prefab name from the actor prefab table. If the id has no
            // row, only the "Art/Art_" prefix is returned.
            meshPath = "Art/Art_";
            Tab_ActorPrefab prefab = TableManager.GetActorPrefabByID(extraEnemyPrefabId);
            if (prefab != null)
            {
                meshPath += prefab.ActorPrefab;
            }
        }
        else
        {
            // Carriers return early with a fixed path per lootable resource type, with gold as the
            // fallback for unlisted types. They skip the `ModleLevel` update at the end, and the
            // chosen type is kept for `OpRob`.
            if (IsThief)
            {
                PlayerRes.RES_TYPE type = SlgManager.GetLootableResType(ThiefEmergeFhId);
                ThiefResType = type;
                switch (type)
                {
                    case PlayerRes.RES_TYPE.GOLD:
                        {
                            return "Art/Art_NPC_Carrier_Gold";
                        }
                    case PlayerRes.RES_TYPE.WOOD:
                        {
                            return "Art/Art_NPC_Carrier_Wood";
                        }
                    case PlayerRes.RES_TYPE.STONE:
                        {
                            return "Art/Art_NPC_Carrier_Stone";
                        }
                    case PlayerRes.RES_TYPE.TREASURE:
                        {
                            return "Art/Art_NPC_Carrier_Chest";
                        }
                }
                return "Art/Art_NPC_Carrier_Gold";
            }

            int  vipLv = 0;
            bool isNpc = false;
            bool byself = playerData.PlayerName == SlgManager.GetMySelfName();
            isNpc = playerData.IsNpcArmy();
            if (byself)
            {
                if(playerData.GetArmyName() == playerData.PlayerName)
                {
                    vipLv = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
                }
                else
                {
                    vipLv = playerData.m_ShadowVipLv;
                }
                if (Tutorial.IsFirstBattle())
                {
                    vipLv = 4;
                }
            }
            else
            {
                //攻城模式
                if (SlgManager.IsInRaidMode())
                {
                    vipLv = playerData.m_ShadowVipLv;
                }
                else if (SlgManager.IsInNVNMode())
                {
                    vipLv = playerData.m_ShadowVipLv;
                }
            }

            int model = 0;
            // The displayed model follows the army's main unit. `model` receives the variant
            // number stored on the matching slot.
            Tab_UnitAttribute unitData = GetMeshUnitData(out model);
            if (unitData != null)
            {
                meshPath = "Art/Art_";
                // NPC armies build the name from the enemy prefab helper. Player armies use their
                // hero's prefab id in the actor prefab table.
                if (isNpc)
                {
                    meshPath += GlobalFunction.GetEnemyPrefabName(model, unitData);
                }
                else
                {
                    ArmyModeId = playerData.m_newHero.PerfabId;

                    // A hero with no prefab id returns just the "Art/Art_" prefix and leaves
                    // `playerData.ModleLevel` and `islordModle` untouched.
                    if (ArmyModeId == 0)
                    {
                        Debug.Log("playerData.m_newHero.PerfabId:" + playerData.m_newHero.PerfabId);
                        return meshPath;
                    }

                    Tab_ActorPrefab prefab = TableManager.GetActorPrefabByID(ArmyModeId);
                    if (prefab != null)
                    {
                        meshPath += prefab.ActorPrefab;
                    }
                }
            }
        }

        // The lord-model flag is true only for non-extra-enemy armies with a positive hero prefab
        // id. For example, `PerfabId` 12 gives `ModleLevel` 12 and `islordModle` true, while an
        // NPC army gives 0 and false.
        playerData.ModleLevel = ArmyModeId;

        if (!isExtraEnemy && playerData.ModleLevel > 0)
        {
            playerData.islordModle = true;
        }
        else
        {
            playerData.islordModle = false;
        }

        return meshPath;
    }

    //获取当前要显示模型的兵种静态数据
    public Tab_UnitAttribute GetMeshUnitData(out int model)
    {
        // During the first tutorial battle, slot 1 always decides the model. Otherwise the main
        // unit id picks the slot. If the table has no row, or the id matches neither slot, `model`
        // stays 0, and a missing row returns null.
        if (Tutorial.IsFirstBattle())
        {
            Tab_UnitAttribute unitData = TableManager.GetUnitAttributeByID(playerData.m_unit_1.unitId);
            model = playerData.m_unit_1.model;
            return unitData;
        }

        model = 0;
        //查看队伍中第一个不为0的兵
        int unitId = GlobalFunction.GetMainUnitIDInArmy(playerData);
        Tab_UnitAttribute backData = TableManager.GetUnitAttributeByID(unitId);
        if (backData != null)
        {
            if (unitId == playerData.m_unit_1.unitId)
            {
                {
                    model = playerData.m_unit_1.model;
                }
            }
            else if (unitId == playerData.m_unit_2.unitId)
            {
                {
                    model = playerData.m_unit_2.model;
                }

            }
        }
        return backData;
    }

    public void ActiveSelectCursor( bool isActive )
    {
        //只查找部队模型下的子节点，避免影响UI的target_select
        if (m_mesh != null)
        {
            // Toggles the whole `target_select` node, and with it the cursor created in
            // `CreateMesh`.
            Transform target_select = m_mesh.transform.FindChild("target_select");
            if( target_select != null )
            {
                target_select.gameObject.SetActive(isActive);
            }
        }
    }

    public void SwitchSelect(bool swit)
    {
        // Deselecting also hides the back-to-base button, so it never lingers on an unselected
        // army.
        if (!swit)
        {
            HideUIBackTrigger();
        }
        ActiveSelectCursor(swit);
        if (swit)
        {
            if (playerData.ArmyState == NwSlgArmy.State.REFIT || playerData.ArmyState == NwSlgArmy.State.DEPLOY || playerData.ArmyState == NwSlgArmy.State.REFIT || playerData.ArmyState == NwSlgArmy.State.TACTICS)
            {
                // The select action clamps on its last frame until the queued idle cross-fade
                // takes over. This happens only for armies standing in refit, deploy or tactics
                // states.
                Play(Global.ActionSelectSlg, WrapMode.ClampForever);
                CrossFade(Global.ActionIdle, WrapMode.Loop, true);
            }
        }
        if (SlgManager.IsInSelfMode() )
        {
            // In self mode the selection panel on `UiSlgManager.Active.CFH` is refreshed after
            // every select change, whether the army is being selected or deselected.
            if (UiSlgManager.Active != null && UiSlgManager.Active.CFH != null)
            {
                UiSlgManager.Active.CFH.RefreshSelect();
            }
        }
    }

    public void SetPosition(Vector3 pos)
    {
        this.transform.position = pos;
    }
    public void ShowProgress()
    {
        if (UiItem)
        {
            UiItem.SetActive(true);
        }
    }

    public void HideProgress()
    {
        if (UiItem)
        {
            UiItem.SetActive(false);
        }
    }
    public GameObject GetNguiItem()
    {
        return UiItem;
    }

    public void SetNguiItem(GameObject item)
    {
        // The item is parented to the army only when a mesh exists, its slider is cached, and it
        // starts hidden until `OpOccupy` or `OpExplore` shows it.
        UiItem = item;
        if (UiItem != null)
        {
            if(m_mesh != null)
            {
                UiItem.transform.parent = this.transform;
            }
            m_slider = UiItem.transform.GetComponentInChildren<UISlider>();
            HideProgress();
        }
    }

    public void ShowUiBriefCombat()
    {
        if (UiBriefCombat)
        {
            UiBriefCombat.SetActive(true);
        }
    }

    public void HideUiBriefCombat()
    {
        if (UiBriefCombat)
        {
            UiBriefCombat.SetActive(false);
        }
    }
    public GameObject GetUiBriefCombat()
    {
        return UiBriefCombat;
    }

    public void SetUiBriefCombat(GameObject item)
    {
        // Unlike the progress item, this bar is always parented to the army. It starts hidden
        // until `UpdateAttackShow` begins a brief combat.
        UiBriefCombat = item;
        if (UiBriefCombat != null)
        {
            UiBriefCombat.transform.parent = this.transform;
            m_sliderBriefCombat = UiBriefCombat.transform.GetComponentInChildren<UISlider>();
            HideUiBriefCombat();
        }
    }

    public void SetSpecUIarmyName(string nameStr)
    {
        specName = nameStr;
    }

    public string GetSpeUIarmyName()
    {
        return specName;
    }

    public void SetUIArmyName()
    {
        // Skipped during a defeat animation. A defeat handler later calls `ShowArmyName` on
        // whatever label already exists.
        if (m_IsPlayLose)
        {
            return;
        }

        // The label is instantiated once and reused on later calls.
        if (UIArmyName == null)
        {
            GameObject TempUIArmyName = (GameObject)Instantiate(Resources.Load("SlgRes/SlgResMode/UI_RES/UI_ArmyName"));
            UIArmyName = TempUIArmyName;
        }

        // The label is attached to the first head node found on the mesh's bind viewer, at zero
        // local offset. Without a bind viewer or head node it keeps its current parent.
        AnimationAndBindViewer bind = gameObject.transform.GetComponentInChildren<AnimationAndBindViewer>();

        if (bind != null)
        {
            List<GameObject> nodeHead = bind.GetNodeListByName(Global.NodeHeadName);
            if (nodeHead.Count > 0)
            {
                UIArmyName.name = "UIArmyName";
                UIArmyName.transform.parent = nodeHead[0].transform;
                UIArmyName.transform.localPosition = Vector3.zero;
            }
        }

        // The prefab must contain a child named "Label" carrying a label component. Colour codes
        // are stripped from the text so that the tint set below decides the colour.
        UILabel label = UIArmyName.transform.FindChild("Label").GetComponent<UILabel>();
        if (specName != String.Empty)
        {
            label.text = GlobalFunction.GetNameWithoutColor(specName);
        }
        else
        {
            label.text = GlobalFunction.GetNameWithoutColor(playerData.GetArmyName());
        }

        // In self, PvE and raid modes, the local player's army gets the own colour, an EEF army on
        // the local force gets the own-side colour, and everything else gets the other colour. In
        // NvN, every army on the local force gets the own-side colour. In other modes the prefab
        // colour is kept.
        if (SlgManager.IsInSelfMode() || SlgManager.IsInPvEMode() || SlgManager.IsInRaidMode())
        {
            if (playerData.PlayerName == SlgManager.GetMySelfName())
            {
                label.color = DataTables.GameConst.Color_Name_Myself;
            }
            else if (playerData.m_clientPlayer.IsEEFPlayer && playerData.ArmyOwnerType == SlgManager.GetMyForcesId())
            {
                label.color = DataTables.GameConst.Color_Name_NvNMySide;
            }
            else
            {
                label.color = DataTables.GameConst.Color_Name_Other;
            }
        }
        else if (SlgManager.IsInNVNMode())
        {
            if (playerData.PlayerName == SlgManager.GetMySelfName())
            {
                label.color = DataTables.GameConst.Color_Name_Myself;
            }
            else if (playerData.ArmyOwnerType == SlgManager.GetMyForcesId())
            {
                label.color = DataTables.GameConst.Color_Name_NvNMySide;
            }
            else
            {
                label.color = DataTables.GameConst.Color_Name_Other;
            }
        }
        // Faces the label to the camera and activates it straight away, without waiting for the
        // next `LateUpdate`.
        UpdateUIArmyName();
        ShowArmyName();
    }

    public void FindUIArmyName()
    {
        AnimationAndBindViewer bind = gameObject.transform.GetComponentInChildren<AnimationAndBindViewer>();
        // Recovers the reference to a label already sitting under the head node, found by the
        // "UIArmyName" name that `SetUIArmyName` gives it. It runs only while no label is held.
        if (bind && UIArmyName == null)
        {
            GameObject nodeHead = bind.GetNodeObjByName(Global.NodeHeadName);
            if (nodeHead)
            {
                var found = nodeHead.transform.FindChild("UIArmyName");
                if (found)
                {
                    UIArmyName = found.gameObject;
                }
            }
        }
    }

    public bool CheckUIBackTrigger(GameObject go)
    {
        // True only when `go` is the button currently held as this army's back trigger.
        if (UIBackTrigger != null)
        {
            return go == UIBackTrigger;
        }
        return false;
    }

    public void SetUIBackTrigger()
    {
        // Does nothing on the new city map.
        if (SlgManager.IsNewCityMap())
        {
            return;
        }
        if (playerData.GetHurtArmyNum() > 0)
        {
            // Army list entries are indexed by the 1-based army id, so army 1 uses entry 0. Armies
            // with hurt troops get the special back-order button.
            UIBackTrigger = UiSlgBaseManager.Active.UIArmyList[playerData.m_armyId - 1].transform.FindChild("Selected/BackOrder_Special").gameObject;
        }
        else
        {
            UIBackTrigger = UiSlgBaseManager.Active.UIArmyList[playerData.m_armyId - 1].transform.FindChild("Selected/BackOrder").gameObject;
        }
        // An already visible button returns before the sound, so repeated calls do not replay it.
        if (UIBackTrigger.activeInHierarchy)
        {
            return;
        }

        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Bubble");
        UIBackTrigger.SetActive(true);
    }

    public void HideUIBackTrigger()
    {
        if (UIBackTrigger != null)
        {
            UIBackTrigger.SetActive(false);
        }
    }

    void UpdateUIBackTrigger()
    {
        if (UIBackTrigger != null)
        {
            if (UIBackTrigger.activeInHierarchy)
            {
                // Billboards the button and nudges it 0.1 toward the camera along its reversed
                // forward axis.
                UIBackTrigger.transform.forward = Camera.main.transform.forward;
                UIBackTrigger.transform.localPosition = Vector3.zero - UIBackTrigger.transform.forward * 0.1f;
            }
        }
    }

    public void BackToBase()
    {
        // Returning to base is unavailable on the new city map.
        if (SlgManager.IsNewCityMap())
        {
            return;
        }
        // The foothold is looked up before `ChangeToIdle`, and the NvN attack icon refresh below
        // uses that earlier lookup.
        NwFoothold entrance = SlgManager.FindFhDataById(playerData.m_curFhId);
        UiSlgBaseManager.Active.UpdateArmyRecoveryBySelect();
        // Spawns effect 6017 at the army's current position before it is reset.
        GlobalFunction.ProductAnimEffectOnPostion(this.transform.position, 6017);
        SlgGame.Active.CancelSelectArmy(false);
        ClearMovePath();
        SlgManager.ChangeToIdle(playerData);
        UiSlgBaseManager.Active.UpdateArmyUi(UiSlgBaseManager.Active.UIArmyList[playerData.m_armyId - 1], playerData);
        SlgGame.Active.CheckArmyIndicator();
        if (!SlgManager.IsInNVNMode())
        {
            SlgManager.UpdateExploreIcon(true);
        }
        else
        {
            if (entrance != null)
            {
                SlgManager.UpdateNvNAttackIcon(entrance);
            }
        }
        HideUIBackTrigger();
        // Starts the return sequence: `FocusSelfEntrance` runs 0.5 s later and moves the camera.
        // `FocusEntranOver` plays the entrance animation and, 0.5 s later, `BackToBaseOver`
        // resumes the manager. Until then the pause below also stops `Update` from dispatching
        // state updates.
        Invoke("FocusSelfEntrance", 0.5f);
        SlgManager.Pause();
        UiSlgBaseManager.Active.EnableArmyCheckBox(false);
    }

    public void FocusSelfEntrance()
    {
        // The entrance belongs to the army's owning force, not necessarily the local force.
        var myForcesId = playerData.ArmyOwnerType;
        NwFoothold entranceFh = SlgManager.GetEntranceFh(myForcesId);
        if (entranceFh != null)
        {
            SlgCameraControl.Active.FocusPos(entranceFh.GetOwner().transform.position);
            SlgCameraControl.Active.FocusOver += FocusEntranOver;
        }
    }

    public void FocusEntranOver()
    {
        // Unsubscribes first, so one camera focus triggers this handler only once.
        SlgCameraControl.Active.FocusOver -= FocusEntranOver;
        var myForcesId = playerData.ArmyOwnerType;
        NwFoothold entranceFh = SlgManager.GetEntranceFh(myForcesId);
        if (entranceFh != null)
        {
            entranceFh.GetOwner().animation.Play(Global.AnimFootholdScale);
        }

        // Resumes the game and re-enables army check boxes 0.5 s after the entrance animation
        // starts.
        Invoke("BackToBaseOver", 0.5f);
    }

    public void BackToBaseOver()
    {
        SlgManager.Resume();
        UiSlgBaseManager.Active.EnableArmyCheckBox(true);
    }

    #region bubble UI
    public void SetUIBubble(string msg)
    {
        // The bubble is created from the NvN UI template on first use and attached to the first
        // head node. A message arriving while the bubble is still visible is dropped.
        if (UIBubble == null)
        {
            GameObject TempUIArmyName = (GameObject)Instantiate(UiNVNManager.Active.UIBubble);
            UIBubble = TempUIArmyName;
            AnimationAndBindViewer bind = transform.GetComponentInChildren<AnimationAndBindViewer>();
            List<GameObject> nodeHead = bind.GetNodeListByName(Global.NodeHeadName);
            UIBubble.transform.parent = nodeHead[0].transform;
            UIBubble.transform.localPosition = Vector3.zero;
        }
        else
        {
            if (UIBubble.activeInHierarchy)
            {
                return;
            }
        }

        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Bubble");
        UIBubble.SetActive(true);

        UILabel label = UIBubble.GetComponent<WalnutUiStructure>().GetObj<UILabel>("label");
        label.text = msg;
        // Positions the bubble against the main camera and hides its arrow child.
        UIExploreControl.UpdateUIBubble(UIBubble, Camera.main);
        GameObject arrow = UIBubble.transform.FindChild("Child/Arrow").gameObject;
        arrow.SetActive( false );
        // Cancelling first restarts the 2 s hide timer, so an earlier timer cannot close the new
        // message early.
        CancelInvoke("HideUIBubble");
        Invoke("HideUIBubble", 2);
    }

    public void HideUIBubble()
    {
        if (UIBubble != null)
        {
            UIBubble.SetActive(false);
        }
    }

    void UpdateUIBubble()
    {
        if (UIBubble != null)
        {
            // Repositions the bubble against the camera each `LateUpdate` while it is visible.
            if (UIBubble.activeInHierarchy && Camera.main != null)
            {
                UIExploreControl.UpdateUIBubble(UIBubble, Camera.main);
            }
        }
    }
    #endregion

    public void EnableSfx(bool isEnable)
    {
        // Turns sound effects of the mesh's animations on or off. It has no effect before a mesh
        // exists.
        if ( m_guider != null )
            m_guider.m_actionManager.aniBindViewer.m_isPlaySFX = isEnable;
    }

    public void SetPathRender(GameObject render)
    {
        // Caches the line renderer, parents it to the army and starts it hidden.
        m_pathRender = render.GetComponent<LineRenderer>();
        m_pathRender.gameObject.transform.parent = this.transform;
        SetPathRenderActive(false);
    }

    public void SetPathRenderActive( bool b )
    {
        // Thieves and armies not on the local force never show a path line, whatever is requested.
        if (IsThief || playerData.ArmyOwnerType != SlgManager.GetMyForcesId())
        {
            b = false;
        }
        if (m_pathRender != null)
        {
            m_pathRender.enabled = b;
        }
    }

    public LineRenderer GetPathRender()
    {
        return m_pathRender;
    }

    public void SetArmyArrowHead(GameObject arrowhead)
    {
        // The arrowhead is stored but not parented, and starts hidden.
        m_arrowHead = arrowhead;
        SetArrowActive(false);
    }

    public void SetArrowActive(bool b)
    {
        // The same override as for the path line: only non-thief armies of the local force may
        // show the arrowhead.
        if (IsThief || playerData.ArmyOwnerType != SlgManager.GetMyForcesId())
        {
            b = false;
        }
        if (m_arrowHead != null)
        {
            m_arrowHead.SetActive(b);
        }
    }

    public GameObject GetArrowHead()
    {
        return m_arrowHead;
    }

    public void SetActive( bool b )
    {
        // The thief resource model is toggled together with the army because it is a separate
        // object.
        gameObject.SetActive(b);
        if (ThiefResModel)
        {
            ThiefResModel.SetActive(b);
        }
        if( b )
        {
            // On show, the path line and arrowhead come back only if a path was being drawn.
            if (m_isDrawingPath == true)
            {
                SetPathRenderActive(b);
                SetArrowActive( b );
            }
            // Restarting animations in SHOW would re-run the win or knock sequence and subscribe
            // its handlers again, so that state is left alone.
            if (playerData.ArmyState != NwSlgArmy.State.SHOW)
            {
                StartPlayAnimation();
            }
        }
        else
        {
            // On hide, the progress item, path line and arrowhead are all turned off.
            if (UiItem)
            {
                UiItem.SetActive(b);
            }
            SetPathRenderActive(b);
            SetArrowActive( b );
        }
    }

    public void SetDontDestroy()
    {
        // The path renderer, arrowhead and thief model are marked as well, so these extras persist
        // across scene loads together with the army.
        GameObject.DontDestroyOnLoad(gameObject);
        if(m_pathRender)
        {
            GameObject.DontDestroyOnLoad(m_pathRender.gameObject);
        }
        if(m_arrowHead)
        {
            GameObject.DontDestroyOnLoad(m_arrowHead);
        }
        if(ThiefResModel)
        {
            GameObject.DontDestroyOnLoad(ThiefResModel);
        }
    }

    public void DestroySelf()
    {
        // Only the reference to the back button is dropped. The button belongs to the army list UI
        // and is not deactivated here.
        if(UIBackTrigger != null)
        {
            Debug.Log(name + ":" + playerData.PlayerName);
            UIBackTrigger = null;
        }
        // The separately held arrowhead and thief model are destroyed alongside the army object.
        GameObject.Destroy(gameObject);
        if(m_pathRender) { 
            GameObject.Destroy(m_pathRender.gameObject);
        }
        if(m_arrowHead) { 
            GameObject.Destroy(m_arrowHead);
        }
        if(ThiefResModel)
        {
            GameObject.Destroy(ThiefResModel);
        }
    }

    private void StopRecordPos()
    {
        m_recordPos = false;
    }

    public void SetOldPos()
    {
        // Returns to the last recorded position and restarts recording.
        this.SetPosition(playerData.m_lastPos);
        m_recordPos = true;
    }

    void UpdateSelectObj()
    {
        if (m_selectObj)
        {
            // `LookRotation(up, camera forward)` points the cursor's forward axis straight up and
            // turns its up axis toward the view direction, so it lies flat and stays aligned with
            // the screen.
            m_selectObj.transform.rotation = Quaternion.LookRotation(Vector3.up, Camera.main.transform.forward);
        }
    }

    /// <summary>
    /// Set by `ShowEnds` in raid mode and consumed once at the start of the next `Update`, so
    /// `ShowEndsExecute` runs from the frame loop rather than inside the animation or camera
    /// callback that asked for it.
    /// </summary>
    bool showEnds = false;
    // Update is called once per frame
    void Update()
    {
        if (showEnds)
        {
            showEnds = false;
            ShowEndsExecute();
            if (SlgGame.Active)
            {
                SlgGame.Active.HideAllArrowAndShowLine();
            }
        }

        // The arrive timer is advanced before the pause check, so a carrier still vanishes while
        // the manager is paused.
        if (playerData.ArmyState == NwSlgArmy.State.ARRIVE)
        {
            UpdateArrive();
        }

        // Position is recorded before any early return, so `m_lastPos` stays current while paused
        // too.
        if (m_recordPos)
        {
            playerData.m_lastPos = transform.position;
        }
        // The occupy progress bar keeps facing the camera even while paused.
        if (playerData.ArmyState == NwSlgArmy.State.OCCUPY)
        {
            CorrectUiItemTransform();
        }
        // While paused, only the show, result-show and attack-show animations advance. State
        // updates, path tips and the thief model are skipped.
        if (SlgManager.IsPaused)
        {
            if (playerData.ArmyState == NwSlgArmy.State.SHOW || playerData.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW)
            {
                UpdateShow();
            }
            if (playerData.ArmyState == NwSlgArmy.State.ATTACK)
            {
                UpdateAttackShow();
            }
            return;
        }

        // Result showing and reorganising animate their move-back and return before the state
        // switch, path tips and thief model updates.
        if (playerData.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW || playerData.ArmyState == NwSlgArmy.State.REORGANIZE)
        {
            UpdateShow();
            return;
        }

        switch (playerData.ArmyState)
        {
            case NwSlgArmy.State.MOVE:
                UpdateMove();
                break;
            case NwSlgArmy.State.REFIT:
                UpdateRefit();
                break;
            case NwSlgArmy.State.IDLE:
                UpdateIdle();
                break;
            case NwSlgArmy.State.OCCUPY:
                UpdateOccupy();
                break;
            case NwSlgArmy.State.DEPLOY:
                UpdateDeploy();
                break;
            case NwSlgArmy.State.TACTICS:
                UpdateTactics();
                break;
            case NwSlgArmy.State.ATTACK:
                UpdateAttack();
                break;
            case NwSlgArmy.State.REORGANIZE_OR_ROUT:
                UpdateReorganizeOrRout();
                break;
            case NwSlgArmy.State.REORGANIZE:
                UpdateReorganize();
                break;
            case NwSlgArmy.State.ROUT:
                UpdateRout();
                break;
            case NwSlgArmy.State.EXPLORE:
                UpdateExplore();
                break;
            case NwSlgArmy.State.ROB:
                UpdateRob();
                break;
            case NwSlgArmy.State.ATTACK_SHOW:
                UpdateAttackShow();
                break;
            default: break;
        }


        // Path tips and the thief model follow only on frames that reach the state switch.
        UpdatePathTips();
        UpdateResModel();
    }

    void LateUpdate()
    {
        // Billboards run after every `Update` has moved the armies, so they face the camera on the
        // current frame.
        UpdateUIArmyName();
        UpdateUIBubble();
        UpdateSelectObj();
    }

    void UpdateResModel()
    {
        // The resource model sticks to the mesh's "Node_Resource_Bubble" node. It is re-shown only
        // while no thief bubble is attached, because `SetThiefBubble` hides it while a bubble is
        // up.
        if (ThiefResModel && m_mesh)
        {
            if (ThiefResTrans == null)
            {
                ThiefResTrans = m_mesh.GetComponent<AnimationAndBindViewer>().GetNodeObjByName("Node_Resource_Bubble").transform;
            }
            if (ThiefResTrans)
            {
                ThiefResModel.transform.position = ThiefResTrans.position;
            }
            if (!ThiefResModel.activeSelf && ThiefBubble == null)
            {
                ThiefResModel.SetActive(true);
            }
        }
    }

    public void SetThiefBubble(GameObject go)
    {
        // Replaces and destroys the previous bubble. Passing null clears it, and `UpdateResModel`
        // then re-shows the resource model on the next frame.
        GameObject old = ThiefBubble;
        ThiefBubble = go;
        if (old != null)
        {
            GameObject.Destroy(old);
        }
        if (go && ThiefResModel)
        {
            ThiefResModel.SetActive(false);
        }
    }

    void UpdateThiefBubble()
    {
        if (ThiefBubble)
        {
            ThiefBubble.transform.LookAt(Camera.main.transform);
        }
    }

    public void UpdatePathTips()
    {
        // With no steps left and the army not idle, the local player's army clears its route once
        // it is within 0.1 of the arrowhead, and the map swaps arrows back to lines.
        if (m_pathList == null || m_pathList.Count == 0)
        {
            if (playerData.ArmyState != NwSlgArmy.State.IDLE)
            {
                if (m_arrowHead != null)
                {
                    if (playerData.GetArmyType() == (int)Global.ArmyType.MySelf)   //我的部队行动
                    {
                        float dis = Vector3.Distance(m_arrowHead.transform.position, playerData.m_clientPlayer.transform.position);
                        if (dis <= 0.1f && SlgGame.Active != null)
                        {
                            ClearMovePath();
                            SlgGame.Active.HideAllArrowAndShowLine();
                        }
                    }
                }
            }
        }
    }

    public void OpenPathTips()
    {
    }

    public void OpenPathArrowTips()
    {
        if (m_pathList != null && m_pathList.Count > 0 && m_pathRender != null && m_arrowHead != null &&
            m_pathList != null && m_pathList.Count > 0 &&  playerData != null)
        {
            // The list starts with the current foothold, then the remaining route: at foothold 5
            // with path [8, 12] it becomes [5, 8, 12].
            List<int> normalList = new List<int>();
            normalList.Add(playerData.m_curFhId);
            normalList.AddRange(m_pathList);
            // The arrowhead shows only when the remembered state is not idle, and only for armies
            // `SetArrowActive` allows.
            if (m_lastState != NwSlgArmy.State.IDLE)
            {
                SetArrowActive(true);
            }
            else
            {
                SetArrowActive(false);
            }

            if (normalList.Count > 0)
            {
                // The arrowhead is placed on the route's last foothold, 12 in the example above.
                NwFoothold nextFoot = SlgManager.FindFhDataById(normalList[normalList.Count - 1]);
                if (nextFoot != null)
                {
                    ClientFoothold nextClientFoot = nextFoot.GetOwner();
                    if (nextClientFoot != null)
                    {
                        m_arrowHead.transform.position = nextClientFoot.transform.position;
                    }
                }
            }
            if (playerData.GetArmyType() == (int)Global.ArmyType.MySelf)             //我的部队行动
            {
                if (SlgGame.Active == null)
                {
                    Debug.LogWarning("SlgGame.Active is null. arrow not show");
                    return;
                }
                // For the local player's army, the map first resets all lines and then draws
                // arrows along the list in place of lines.
                SlgGame.Active.ResetAllLineShowOrHide(true);
                SlgGame.Active.ShowArrowReplaceLine(normalList);
            }
        }
    }

    public void ClosePathTips()
    {
        // Clears the drawing flag so that a later `SetActive(true)` does not bring the path back.
        m_isDrawingPath = false;
        SetPathRenderActive(false);
        SetArrowActive( false );
    }

    public void OpMove(Vector3 pos,float moveTime)
    {
        // The logic timer is reset when the army has no previous foothold id.
        if (playerData.m_lastFhId <= 0)
        {
            playerData.logicTime = 0f;
        }
        moveStartV = transform.position;
        moveTargetV = pos;
        // Turning toward the target is skipped when the remembered state is idle, except for
        // thieves.
        if (m_lastState != NwSlgArmy.State.IDLE || IsThief)
        {
            transform.LookAt(moveTargetV);
        }
        // A zero `moveTime` makes the fraction in `UpdateMove` infinite after the first frame, and
        // `Lerp` clamps that to 1, so the army snaps to the target.
        moveMaxTime = moveTime;
        moveCurTime = 0f;
        SetRenderActive( true );
        // Drops the path head, which is the foothold this leg walks to.
        RemoveCurrMovePath();
        StartPlayAnimation();
    }

    void SetRenderActive( bool value ) { }

    #region movepath
    public void SetMovePath(List<int> findPath)
    {
        // Stores the caller's list and opens the path tips.
        m_pathList = findPath;
        OpenPathTips();
    }

    //部队移动路线明显显示只显示上一级
    public void SetMovePathArrow(List<int> findPath)
    {
        // Stores the caller's list and draws the route as arrows. The existing comment says only
        // the previous level is shown.
        m_pathList = findPath;
        OpenPathArrowTips();
    }

    public List<int> GetMovePath()
    {
        return m_pathList;
    }

    public bool IsHaveMovePath()
    {
        if (m_pathList != null && m_pathList.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ClearMovePath()
    {
        // Empties the shared list object itself and hides the path visuals.
        if (m_pathList != null)
        {
            m_pathList.Clear();
        }
        ClosePathTips();
    }

    //返回 小于等于0 是认为无路可走
    public int GetNextMovePath()
    {
        // Returns the head foothold id without removing it, or 0 when there is no route.
        int nextId = 0;
        if (m_pathList != null && m_pathList.Count > 0)
        {
            nextId = m_pathList[0];
        }
        return nextId;
    }

    public void TrimCurrentMovePath()
    {
        if (m_pathList != null && m_pathList.Count > 0)
        {
            // Drops the head only when the army already stands on it: at foothold 5, path [5, 8]
            // becomes [8].
            if (m_pathList[0] == playerData.m_curFhId) { RemoveCurrMovePath(); }
        }
    }

    public void RemoveCurrMovePath()
    {
        // Does nothing on an empty or missing list.
        if (m_pathList != null && m_pathList.Count > 0)
        {
            m_pathList.RemoveAt(0);
        }
    }
    #endregion

    void HideArrowWhenPlayerOver()
    {
        if (SlgGame.Active == null)
        {
            return;
        }
        // Finds the arrow nearest the army, hides its renderer and enables the first non-arrow
        // renderer within 0.1 of that arrow's parent, searching under the grandparent. The
        // distance itself is the dictionary key.
        List<GameObject> arrowOrdered = SlgGame.Active.GetArrowTotalOrdered();//得到双向链表A->B的arrow0,1,T
        Vector3 playerPos = transform.position;
        //arrow基于playerPos排序
        Dictionary<float, GameObject> dict = new Dictionary<float, GameObject>();
        for (int i = 0; i < arrowOrdered.Count; i++)
        {
            float distance = Vector3.Distance(arrowOrdered[i].transform.position, playerPos);
            dict.Add(distance, arrowOrdered[i]);
        }

        if (dict.Count == 0)
        {
            Debug.Log("no find arrow");
            return;
        }
        //相对位置排序
        List<KeyValuePair<float, GameObject>> list = DictionaryToListAndSortByKey(dict);

        KeyValuePair<float, GameObject> tmp = list[0];
        GameObject targetArrowOrLine = tmp.Value;

        Transform arrowOrLineParent = targetArrowOrLine.transform.parent;
        Renderer[] renders = arrowOrLineParent.parent.GetComponentsInChildren<Renderer>();

        List<Renderer> targetLineRender = new List<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            if (!renders[i].name.Equals("Node_Line_Arrow(Clone)"))
            {//and distance < 0.1f
                float distance = Vector3.Distance(renders[i].transform.position, arrowOrLineParent.transform.position);
                if (distance <= 0.1f)
                {
                    targetLineRender.Add(renders[i]);
                }
            }
        }

        if (targetLineRender.Count == 0)
        {
            Debug.Log("No find render");
            return;
        }

        targetArrowOrLine.renderer.enabled = false;

        targetLineRender[0].enabled = true;
    }

    void HideArrowWhenPlayerOverNew()
    {
        if (SlgGame.Active == null)
        {
            return;
        }
        // Called every move frame for the local player's army. It turns the arrow the army has
        // reached back into line segments.
        List<GameObject> arrowOrdered = SlgGame.Active.GetArrowTotalOrdered();//得到双向链表A->B的arrow0,1,T
        Vector3 playerPos = transform.position;
        //arrow基于playerPos排序
        Dictionary<float, GameObject> dict = new Dictionary<float, GameObject>();
        for (int i = 0; i < arrowOrdered.Count; i++)
        {
            float distance = Vector3.Distance(arrowOrdered[i].transform.position, playerPos);
            // Equal distances would collide as dictionary keys, so the later arrow is nudged by
            // 0.000001 before being added.
            if (dict.ContainsKey(distance))
            {
                distance += 0.000001f;
            }
            dict.Add(distance, arrowOrdered[i]);
        }

        if (dict.Count == 0)
        {
            Debug.Log("no find arrow");
            return;
        }
        //相对位置排序
        List<KeyValuePair<float, GameObject>> list = DictionaryToListAndSortByKey(dict);

        // After sorting by ascending distance, index 0 is the arrow nearest the army.
        KeyValuePair<float, GameObject> tmp = list[0];
        GameObject targetArrowOrLine = tmp.Value;

        Transform arrowOrLineParent = targetArrowOrLine.transform.parent;
        Renderer[] renders = arrowOrLineParent.parent.GetComponentsInChildren<Renderer>();

        List<Transform> targetLineList = new List<Transform>();
        Transform arrowParent = arrowOrLineParent.parent;
        int num = 0;
        bool isNext = false;
        List<Transform> lineList = new List<Transform>();
        // Children named "Child" hold the arrows in route order. `num` counts those before the one
        // whose first child lies within 0.1 of the target arrow, and `isNext` stops the count once
        // it is found. Every other child is collected in order as a line segment.
        foreach (Transform childParent in arrowParent)
        {
            if (childParent.name.Equals("Child"))
            {
                if (childParent.childCount == 0)
                {
                    Debug.LogError("no find arrow!");
                    return;
                }
                Transform tempArrowInFoothold = childParent.GetChild(0);
                if (Vector3.Distance(tempArrowInFoothold.position, targetArrowOrLine.transform.position) < 0.1f)
                {
                    isNext = true;
                }
                if (isNext == false)
                {
                    num += 1;
                }
            }
            else
            {
                lineList.Add(childParent);
            }
        }
        switch (num)
        {
            case 0:
                targetLineList.Add(lineList[num]);
                break;
            case 1:
                targetLineList.Add(lineList[num]);
                targetLineList.Add(lineList[num + 1]);
                break;
            case 2:
                targetLineList.Add(lineList[num + 1]);
                break;
            default:
                Debug.LogError("the number of arrow is wrong!");
                return;
        }
        if (targetLineList.Count == 0)
        {
            Debug.Log("No find line");
            return;
        }
        targetArrowOrLine.renderer.enabled = false;
        for (int i = 0; i < targetLineList.Count; i++)
        {
            targetLineList[i].renderer.enabled = true;
        }
    }

    //根据Key值,从小到大 排序Dictionary
    private static List<KeyValuePair<float, GameObject>> DictionaryToListAndSortByKey(Dictionary<float, GameObject> dict)
    {
        // Copies the pairs and sorts them by ascending key, so the first element has the smallest
        // distance.
        List<KeyValuePair<float, GameObject>> list = new List<KeyValuePair<float, GameObject>>(dict);
        list.Sort(KeyValuePairCompare);

        return list;
    }

    // KeyValuePair比较
    private static int KeyValuePairCompare(KeyValuePair<float, GameObject> v1, KeyValuePair<float, GameObject> v2)
    {
        // Orders by the float key alone, ascending.
        return v1.Key.CompareTo(v2.Key);
    }

    public bool NeedPauseMove()
    {
        // True only for an EEF army in the idle state while an extra enemy is in battle.
        if (IsEEFPlayer && playerData.ArmyState == NwSlgArmy.State.IDLE && SlgManager.IsExtraEnemyInBattle())
        {
            return true;
        }
        return false;
    }

    public void UpdateMove()
    {
        if (NeedPauseMove())
        {
            return;
        }

        // Linear interpolation by elapsed fraction. From (0,0,0) to (4,0,0) over 2 s, the army is
        // at (1,0,0) after 0.5 s. `Lerp` clamps the fraction, so overshooting frames stay on the
        // target.
        moveCurTime += Time.deltaTime;
        SetPosition(Vector3.Lerp(moveStartV, moveTargetV, moveCurTime / moveMaxTime));// linear method

        if (IsThief)
        {
            // The move loop is started only when not already playing, so it is not restarted every
            // frame.
            if (m_guider != null && !m_guider.m_actionManager.IsPlaying(Global.ActionCarrierMoveSlg))
            {
                Play(Global.ActionCarrierMoveSlg, WrapMode.Loop, false, false, false);
            }
        }
        else
        {
            if (m_guider != null && !m_guider.m_actionManager.IsPlaying(Global.ActionSlgMove))
            {
                Play(Global.ActionSlgMove, WrapMode.Loop, false, false, false);
            }
        }
        if (playerData.GetArmyType() == (int)Global.ArmyType.MySelf)   //部队行动
        {
            HideArrowWhenPlayerOverNew();
        }
    }

    public void OpRefit(float waitTime, Vector3 pos, bool setPos = true)
    {
        // Snaps to `pos` unless the caller keeps the current position, then starts the refit
        // animation and enables sound effects.
        if (setPos)
        {
            SetPosition(pos);
        }
        StartPlayAnimation();
        EnableSfx(true);
    }

    public void UpdateRefit()
    {

    }

    public void OpIdle()
    {
        // The map positions the army for idle before the idle animation starts.
        SlgGame.Active.ResetArmyPosition(playerData);
        StartPlayAnimation();
    }

    public void UpdateIdle()
    {

    }

    float m_totalTime;
    public void OpOccupy(float totalTime)
    {
        StartPlayAnimation();
        // Stored as the denominator of the progress bar. The bar is shown only for a positive
        // total, and `UpdateOccupy` runs only while the bar is visible, so a zero total is never
        // divided by.
        m_totalTime = totalTime;
        if (m_totalTime > 0)
        {
            ShowProgress();
        }
    }

    public void UpdateOccupy()
    {
        if (m_slider != null && UiItem && UiItem.activeInHierarchy)
        {
            // The bar value is 1 minus the logic time share: logic time 3 of a 10 s total gives
            // 0.7.
            m_slider.sliderValue = 1 - playerData.logicTime / m_totalTime;
        }
    }

    void CorrectUiItemTransform()
    {
        if (UiItem && UiItem.activeInHierarchy)
        {
            // Billboards the item and places it one unit from the army toward the camera.
            UiItem.transform.forward = Camera.main.transform.forward;
            UiItem.transform.position = transform.position - UiItem.transform.forward;
        }
    }

    public void OpExplore(float totalTime)
    {
        StartPlayAnimation();
        m_totalTime = totalTime;

        if (m_totalTime > 0)
        {
            ShowProgress();
        }
    }

    public void UpdateExplore()
    {
        // Same bar formula as occupy. It also re-parents and billboards the item each frame.
        if (m_slider != null && UiItem && UiItem.activeInHierarchy)
        {
            m_slider.sliderValue = 1 - playerData.logicTime / m_totalTime;
            UiItem.transform.parent = this.transform;
            UiItem.transform.forward = Camera.main.transform.forward;
            UiItem.transform.position = transform.position - UiItem.transform.forward;
        }
    }

    public void UpdateUIArmyName()
    {
        // Keeps the name label facing the camera each `LateUpdate`.
        if ((UIArmyName != null) && (Camera.main != null))
        {
            UIArmyName.transform.forward = Camera.main.transform.forward;
        }
    }

    public void OpDeploy(float waitTime)
    {
        StartPlayAnimation();
    }

    public void UpdateDeploy()
    {

    }

    public void OpTactics()
    {
        StartPlayAnimation();
    }

    public void UpdateTactics()
    {

    }


    public void OpAttack(float waitTime,bool isInTactics, Vector3 pos, Vector3 targetPos)
    {
        // Snaps to the attack spot and faces the target. Position recording stops so the staging
        // does not overwrite `m_lastPos`.
        SetRenderActive(true);
        SetPosition(pos);      
        transform.LookAt(targetPos);
        StopRecordPos();
        StartPlayAnimation();
    }

    public void PlayBattleAnim()
    {

        // The battle action plays once with idle queued behind it.
        Play(Global.ActionBattleSlg, WrapMode.Once);
        Play(Global.ActionIdle, WrapMode.Loop, true);
    }

    public void UpdateAttack()
    {

    }

    public void OpReorganizeOrRout()
    {
        // Snaps to the current foothold and plays its point animation, then starts the knock
        // without delay.
        NwFoothold entrance = SlgManager.FindFhDataById( playerData.m_curFhId );
        if (entrance != null)
        {
            if( entrance.GetOwner() != null )
            {
                SetPosition(entrance.GetOwner().transform.position);
                entrance.GetOwner().PlayPointAnimation();
            }
        }
        PlayKnock(false);
    }

    public void UpdateReorganizeOrRout()
    {

    }

    public void OpReorganize()
    {
        StartPlayAnimation();
    }

    public void UpdateReorganize()
    {

    }

    public void OpRout()
    {
        SlgGame.Active.ResetArmyPosition(playerData);
        StartPlayAnimation();
    }

    public void UpdateRout()
    {

    }

    /// <summary>
    /// Move-back timers count down from 0.5 s after a win or a loss. A positive value means that
    /// move-back is in progress and is advanced by `UpdateShow`.
    /// </summary>
    public bool isShowWin = false;
    public float winMoveBackTimer = 0;
    float winMoveBackMaxTime = 0.5f;
    Vector3 winMoveStartPos;
    public float lossMoveBackTimer = 0;
    float lossMoveBackMaxTime = 0.5f;
    Vector3 lossMoveStartPos;

    public void OpShow(bool win, float time = 0f)//状态机接收消息
    {
        // Only raid mode records the outcome and starts the SHOW animation here. Other modes do
        // nothing in this method.
        if (SlgManager.IsInRaidMode())
        {
            isShowWin = win;
            StartPlayAnimation();
        }
    }

    public void UpdateShow()
    {
        // Each move-back runs only while its timer is positive, so usually only one of them acts.
        DoWinMove();
        DoLossMove();
    }

    void DoWinMove()
    {
        if (winMoveBackTimer > 0)
        {
            winMoveBackTimer -= Time.deltaTime;
            // Outside raid, the destination is refreshed every frame to the current foothold's
            // position. Raid keeps the recorded `m_lastPos`.
            if (!SlgManager.IsInRaidMode())
            {
                NwFoothold tempFh = SlgManager.FindFhDataById(playerData.m_curFhId);
                if (tempFh != null && tempFh.GetOwner() != null)
                {
                    playerData.m_lastPos = tempFh.GetOwner().transform.position;
                }
            }
            // The fraction rises from 0 to 1 as the timer falls: a timer of 0.4 out of 0.5 gives
            // 0.2. A final frame that drives the timer below 0 is clamped onto the destination.
            SetPosition(Vector3.Lerp(winMoveStartPos, playerData.m_lastPos, (winMoveBackMaxTime - winMoveBackTimer) / winMoveBackMaxTime));
            if (winMoveBackTimer <= 0)
            {
                if (SlgManager.IsInNVNMode() && !playerData.m_clientPlayer.IsNvNPlayer)
                {
                    SlgGame.Active.CheckUpdateNvN();
                }

                winMoveBackTimer = 0;
                // The result show ends here: the lock ChangeToBattleResultShow set for it is released.
                if (!IsNvNPlayer && !IsEEFPlayer && !SlgManager.IsInRaidMode())
                {
                    Tutorial.IgnoreOperation = false;
                }
                // Extra enemies and the local player's own army go back to refit on their current
                // foothold.
                if (playerData.m_clientPlayer.isExtraEnemy)
                {
                    SlgManager.ChangeToRefit(playerData, SlgManager.FindFhDataById(playerData.m_curFhId));
                }
                else if (playerData.IsMySelf())
                {
                   SlgManager.ChangeToRefit(playerData, SlgManager.FindFhDataById(playerData.m_curFhId));
                }

                // In a crash battle where this army beat the local player, the loser plays the
                // knee action in NvN or the knock action in PvE.
                if (UiSlgBaseManager.Active.CrashBattle)
                {
                    if (playerData.m_Enemy.PlayerName == SlgManager.GetMySelfName())
                    {
                        if (SlgManager.IsInNVNMode())
                        {
                            playerData.m_Enemy.m_clientPlayer.KneeOver(Global.ActionKneeSlg);
                        }
                        else if (SlgManager.IsInPvEMode())
                        {
                            playerData.m_Enemy.m_clientPlayer.KnockOver(Global.ActionKnockSlg);
                        }
                    }
                }
                Play(Global.ActionIdle, WrapMode.Loop);

                if (SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
                {
                    // hurtUnitStates is indexed by the 1-based id of the army that fought.
                    if (playerData.PlayerName == SlgManager.GetMySelfName() && LobbyNetworkManager.hurtUnitStates[playerData.m_armyId - 1] == Global.HurtUnitState.Win)
                    {
                        // The auto-resume effect plays once per win: the entry is reset to `None`
                        // right after.
                        UiSlgBaseManager.Active.ShowArmyAutoResumeEffect();
                        LobbyNetworkManager.hurtUnitStates[playerData.m_armyId - 1] = Global.HurtUnitState.None;
                    }
                }

                if (NVNTutorial.IsInNvNTutorialScene())
                {
                    if (playerData.PlayerName == SlgManager.GetMySelfName())
                    {
                        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNActivityReward,FeatureTutorial.Step.Step3);
                        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNContributeReward, FeatureTutorial.Step.Step3);
                    }
                }

                // An army that beat the local player in NvN or PvE removes itself once its
                // move-back ends.
                if (playerData.m_Enemy.IsMySelf())
                {
                    if (SlgManager.IsInNVNMode() || SlgManager.IsInPvEMode())
                    {
                        SlgManager.DestroyNvNPlayer(playerData.m_clientPlayer);
                    }
                }
            }
        }

    }

    void DoLossMove()
    {
        if (lossMoveBackTimer > 0)
        {
            lossMoveBackTimer -= Time.deltaTime;
            // Unlike the win move, the destination is always refreshed to the current foothold,
            // raid mode included.
            NwFoothold tempFh = SlgManager.FindFhDataById(playerData.m_curFhId);
            if (tempFh != null && tempFh.GetOwner() != null)
            {
                playerData.m_lastPos = tempFh.GetOwner().transform.position;
            }
            SetPosition(Vector3.Lerp(lossMoveStartPos, playerData.m_lastPos, (lossMoveBackMaxTime - lossMoveBackTimer) / lossMoveBackMaxTime));
            if (lossMoveBackTimer <= 0)
            {
                if (SlgManager.IsInNVNMode() && !playerData.m_clientPlayer.IsNvNPlayer)
                {
                    SlgGame.Active.CheckUpdateNvN();
                }

                lossMoveBackTimer = 0;

                // No state change happens here. `KneeOver` already started post-performance before
                // the loss move began.
                Play(Global.ActionIdle, WrapMode.Loop);

                if (NVNTutorial.IsInNvNTutorialScene())
                {
                    if (playerData.PlayerName == SlgManager.GetMySelfName())
                    {
                        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNActivityReward, FeatureTutorial.Step.Step3);
                        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNContributeReward, FeatureTutorial.Step.Step3);
                    }
                }
            }
        }
    }

    public void PlayWinOver(bool isNeedDelay)
    {
        // The delayed variant plays idle once and runs `DoPlayWinOver` through a zero-delay
        // `Invoke`, which lands on a later frame.
        if (isNeedDelay)
        {
            Play(Global.ActionIdle, WrapMode.Once);
            Invoke("DoPlayWinOver", 0);
        }
        else
        {
            DoPlayWinOver();
        }
    }

    void DoPlayWinOver()
    {
        ShowArmyName();
        // Sequence: rob action once, then `ShowWinOver` at its end, then `StartWinMove`, then
        // `DoWinMove` in `UpdateShow`. This needs a mesh and guider.
        Play(Global.ActionRobSlg, WrapMode.Once);
        m_guider.m_actionManager.ActionOverEvent += ShowWinOver;
        CheckNvnStrakProcess();
    }

    public void CheckNvnStrakProcess()
    {
        //NVN连胜计数
        if (SlgManager.IsInNVNMode())
        {
            // In NvN mode, only armies that are not NvN players start the end-of-attack process.
            if (UiNVNManager.Active != null && !IsNvNPlayer)
            {
                UiNVNManager.Active.StartAttackEndProcess();
            }
        }
    }

    void ShowWinOver(string name)
    {
        // Other actions ending are ignored, and the handler stays subscribed until the rob action
        // ends.
        if (name.Equals(Global.ActionRobSlg))
        {
            m_guider.m_actionManager.ActionOverEvent -= ShowWinOver;
            StartWinMove();
        }
    }

    public void StartWinMove()
    {
        // Arming the timer is what starts `DoWinMove`. The start point is the current, staged
        // position.
        winMoveBackTimer = winMoveBackMaxTime;
        winMoveStartPos = transform.position;
        Play(Global.ActionMove, WrapMode.Loop);
    }

    public void StartLossMove()
    {
        lossMoveBackTimer = lossMoveBackMaxTime;
        lossMoveStartPos = transform.position;
        Play(Global.ActionMove, WrapMode.Loop);
    }
    public void PlayKnock(bool isNeedDelay)
    {
        // The cursor is hidden before any defeat animation. The delayed variant plays idle and
        // runs `DoPlayKonck` on a later frame.
        ActiveSelectCursor(false);
        if (isNeedDelay)
        {
            Play(Global.ActionIdle, WrapMode.Loop);
            Invoke("DoPlayKonck", 0);
        }
        else
        {
            DoPlayKonck();
        }
    }

    public void PlayCrashKnock()
    {
        ActiveSelectCursor(false);
        //处理部队是否撤退
        if (!playerData.HasRout && playerData.IsArmyVeryLittle())
        {
            playerData.HasRout = true;
        }

        // Effect sequence 213 plays, and `CrashKnockOver` waits for the knock action to end. The
        // name stays hidden and `m_IsPlayLose` blocks its deferred setup.
        EffectCreater.CreateEffectSequenceObj(gameObject, 213);
        m_guider.m_actionManager.ActionOverEvent += CrashKnockOver;
        HideArmyName();
        m_IsPlayLose = true;
    }

    public void PlayNVNCrashKnock()
    {
        ActiveSelectCursor(false);
        // Effect sequence 215 plays, and `NvNCrashKnockOver` waits for the knee action. Nothing
        // clears `m_IsPlayLose` on that path.
        EffectCreater.CreateEffectSequenceObj(gameObject, 215);
        m_guider.m_actionManager.ActionOverEvent += NvNCrashKnockOver;
        HideArmyName();
        m_IsPlayLose = true;
    }

    void DoPlayKonck()
    {
        // A small enough army is marked routed once, and that mark decides the branch below.
        if (!playerData.HasRout && playerData.IsArmyVeryLittle())
        {
            playerData.HasRout = true;
        }

        CheckNvnStrakProcess();

        // The local player's routed army plays effect 210 and waits for the knock. If it is not
        // routed, it plays effect 215, waits for the knee and switches to reorganize at once.
        // Other armies always take the knock path.
        if (IsMySelf())
        {
            if (playerData.HasRout)
            {
                EffectCreater.CreateEffectSequenceObj(gameObject, 210);
                m_guider.m_actionManager.ActionOverEvent += KnockOver;
                HideArmyName();
                m_IsPlayLose = true;
            }
            else
            {
                EffectCreater.CreateEffectSequenceObj(gameObject, 215);
                m_guider.m_actionManager.ActionOverEvent += KneeOver;
                HideArmyName();
                m_IsPlayLose = true;
                SlgManager.ChangeToReorganize(playerData);
            }
        }
        else
        {
            EffectCreater.CreateEffectSequenceObj(gameObject, 210);
            m_guider.m_actionManager.ActionOverEvent += KnockOver;
            HideArmyName();
            m_IsPlayLose = true;
        }
    }

    public void StartFocusEntrance()
    {
        // Focuses the camera on the local force's entrance. `FocusOver` then starts the fall.
        var myForcesId = SlgManager.GetMyForcesId();
        SlgGame.Active.FocusEntrance(myForcesId);
        SlgCameraControl.Active.FocusOver += FocusOver;
    }

    void CrashKnockOver(string name)
    {
        // Whichever side is the local player checks for the battle result, then this army goes
        // idle.
        if (name.Equals(Global.ActionKnockSlg))
        {
            m_guider.m_actionManager.ActionOverEvent -= CrashKnockOver;
            if (playerData.PlayerName == SlgManager.GetMySelfName())
            {
                CheckShowBattleResult();
            }
            else
            {
                if (playerData.m_Enemy.PlayerName == SlgManager.GetMySelfName())
                {
                    playerData.m_Enemy.m_clientPlayer.CheckShowBattleResult();
                }
            }

            OpIdle();
        }
    }

    void NvNCrashKnockOver(string name)
    {
        // Only the local player's army checks the battle result after the knee action.
        if (name.Equals(Global.ActionKneeSlg))
        {
            m_guider.m_actionManager.ActionOverEvent -= NvNCrashKnockOver;
            if (playerData.IsMySelf())
            {
                CheckShowBattleResult();
            }
        }
    }

    public void KneeOver(string name)
    {
        // Reacts only to the knee action on the local player's army. In NvN and PvE the enemy view
        // is removed and the army walks back with the loss move.
        if (name.Equals(Global.ActionKneeSlg) && IsMySelf())
        {
            m_IsPlayLose = false;
            m_guider.m_actionManager.ActionOverEvent -= KneeOver;
            if (SlgManager.IsInNVNMode() || SlgManager.IsInPvEMode())
            {
                ShowArmyName();
                if (playerData.m_Enemy != null && playerData.m_Enemy.m_clientPlayer != null)
                {
                    SlgManager.DestroyNvNPlayer(playerData.m_Enemy.m_clientPlayer);
                }
                StartLossMove();
                SlgManager.ExecutePostPerformance();
            }
        }
    }

    public void KnockOver(string name)
    {
        // Branches on who lost: an extra enemy either falls to a random foothold or is destroyed.
        // The local player's army refits or removes its enemy and then routs. Any other army is
        // removed from the map.
        if (name.Equals(Global.ActionKnockSlg))
        {
            m_IsPlayLose = false;
            m_guider.m_actionManager.ActionOverEvent -= KnockOver;
            bool isFalled = false;
            if (SlgManager.IsInNVNMode() || SlgManager.IsInPvEMode() || SlgManager.IsInSelfMode())
            {
                if (isExtraEnemy)
                {
                    ServerExtraEnemy myselfEnemy = NetworkExtraEnemy.GetMyselfExtraEnemy();
                    // A valid record for the local player's extra enemy makes this army fall again
                    // instead of being destroyed.
                    if (myselfEnemy != null && myselfEnemy.valid > 0)
                    {
                        StartExtraEnemyFall(SlgManager.GetRandomExtraEnemyFhId());
                    }
                    else
                    {
                        DestroySelf();
                        SlgManager.UpdateAllEEFriendTarget();
                    }
                }
                else if (playerData.IsMySelf())
                {
                    ShowArmyName();
                    if (playerData.m_Enemy != null)
                    {
                        if (playerData.m_Enemy.m_clientPlayer.isExtraEnemy)
                        {
                            SlgManager.ChangeToRefit(playerData.m_Enemy, SlgManager.FindFhDataById(playerData.m_Enemy.m_curFhId));
                        }
                        else
                        {
                            SlgManager.DestroyNvNPlayer(playerData.m_Enemy.m_clientPlayer);
                        }
                    }
                    {
                        // Foothold and army id are captured before the rout state change and used
                        // after it, to assign a replacement army unless all the local player's
                        // armies have routed.
                        int curFh = playerData.m_curFhId;
                        int armyId = playerData.m_armyId;
                        SlgManager.ChangeToRout(playerData);
                        if (!SlgGame.Active || !SlgGame.Active.CheckMyArmiesAllRout())
                        {
                            UiSlgBaseManager.Active.SetReplaceArmyInFh(curFh, armyId);
                        }
                    }
                    if (!IsNvNPlayer && !IsEEFPlayer)
                    {
                        SlgManager.ExecutePostPerformance();
                    }
                }
                else
                {
                    if (!IsNvNPlayer && !IsEEFPlayer)
                    {
                        SlgManager.ExecutePostPerformance();
                    }
                    // The enemy's view is removed here only when that enemy is neither the local
                    // player nor an EEF army.
                    if (playerData.m_Enemy.PlayerName != SlgManager.GetMySelfName() && !playerData.m_clientPlayer.IsEEFPlayer)
                    {
                        SlgManager.DestroyNvNPlayer(playerData.m_Enemy.m_clientPlayer);
                    }

                    // EEF armies and other armies are removed through different manager calls.
                    if (playerData.m_clientPlayer.IsEEFPlayer)
                    {
                        SlgManager.DestroyEEFrined(this);
                    }
                    else
                    {
                        SlgManager.DestroyNvNPlayer(this);
                    }
                }
            }
            if (!isFalled)
            {
                PlayHurtEffect(playerData.PlayerName == SlgManager.GetMySelfName());
            }
        }
    }

    void StartExtraEnemyFall(byte fhId)
    {
        // Nothing happens if the foothold is unknown, and in that case no handler is subscribed.
        NwFoothold fh = SlgManager.FindFhDataById(fhId);
        if (fh != null && fh.GetOwner() != null)
        {
            playerData.m_curFhId = fhId;
            SetPosition(fh.GetOwner().transform.position);
            // The fall uses yaw 0 and effect sequence 214, and `ExtraEnemyFallOver` waits for the
            // fall-landing action.
            FaceDownwards();
            EffectCreater.CreateEffectSequenceObj(gameObject, 214);
            m_guider.m_actionManager.ActionOverEvent += ExtraEnemyFallOver;
        }
    }

    void ExtraEnemyFallOver(string name)
    {
        if (name == Global.ActionFallLandSlg)
        {
            // After landing, the extra enemy refits on its new foothold and becomes selectable
            // again.
            m_guider.m_actionManager.ActionOverEvent -= ExtraEnemyFallOver;
            SlgManager.ChangeToRefit(playerData, SlgManager.FindFhDataById(playerData.m_curFhId));
            ShowArmyName();
            ActiveSelectCursor(true);

            // A non-EEF enemy resumes moving if it was on the move. An EEF enemy is looked up in
            // the history by player name: a match is removed, its enemy refits and then moves
            // toward this army's foothold with its lose flag set from the entry, and no match
            // destroys that EEF army.
            if (!playerData.m_Enemy.m_clientPlayer.IsEEFPlayer)
            {
                SlgManager.ExecutePostPerformance();
                if (playerData.m_Enemy.isMoving)
                {
                    SlgManager.ChangeToMove(playerData.m_Enemy, SlgManager.FindFhDataById(playerData.m_Enemy.m_curFhId));
                }
            }
            else
            {
                ServerExtraEnemyHistory hisItem = null;
                foreach (ServerExtraEnemyHistory item in SlgManager.m_eeHistory)
                {
                    if (item.playerName == playerData.m_Enemy.PlayerName)
                    {
                        hisItem = item;
                        break;
                    }
                }
                if (hisItem != null)
                {
                    SlgManager.m_eeHistory.Remove(hisItem);
                    playerData.m_Enemy.m_clientPlayer.targetFhID = playerData.m_curFhId;
                    NwFoothold v_fh = SlgManager.FindFhDataById(playerData.m_curFhId);
                    SlgManager.ChangeToRefit(playerData.m_Enemy, SlgManager.FindFhDataById(playerData.m_Enemy.m_curFhId));
                    SlgManager.ProcessPlayerMove(playerData.m_Enemy, v_fh);
                    playerData.m_Enemy.isBattleLose = !hisItem.isPlayerWin;
                }
                else
                {
                    SlgManager.DestroyEEFrined(playerData.m_Enemy.m_clientPlayer);
                }
            }

            SlgManager.UpdateAllEEFriendTarget();
        }
    }

    void FocusOver()
    {
        // The fall starts only once the camera has reached the entrance.
        SlgCameraControl.Active.FocusOver -= FocusOver;
        StartFall();
    }


    void PlayHurtEffect(bool myself)
    {
        // The PvE win hurt effect plays only in PvE or raid modes, for an army not owned by the
        // local player, and only while the PvE UI is active.
        if(SlgManager.IsInPvEMode() || SlgManager.IsInRaidMode())
        {
            if(!myself)
            {
                if(UiPVEManager.Active != null && UiPVEManager.Active.gameObject.activeInHierarchy)
                {
                    UiPVEManager.Active.PlayWinHurtEffect();
                }
            }
        }
    }

    void RaidEnemyFallOver(string name){
        // Unlike `FallOver`, no action name is checked, so the first action to end after
        // subscribing triggers it.
        m_guider.m_actionManager.ActionOverEvent -= RaidEnemyFallOver;
        PlayHurtEffect(playerData.PlayerName == SlgManager.GetMySelfName());
        SlgGame.Active.ResetArmyPosition(playerData);
        ShowEnds();
    }

    void FallOver(string name)
    {
        // Reacts only to the fall action. Reminders come first, then the mode decides the
        // follow-up.
        if (name.Equals(Global.ActionFallSlg))
        {
            m_guider.m_actionManager.ActionOverEvent -= FallOver;
            m_IsPlayLose = false;
            PlayHurtEffect(playerData.PlayerName == SlgManager.GetMySelfName());
            if (playerData.PlayerName != SlgManager.GetMySelfName())
            {
                if (!SlgManager.IsInNVNMode() && !SlgManager.IsInRaidMode())
                {
                    if(UiSlgBaseManager.Active)
                    {
                        // The reorganise time is rounded for display: 12.6 s shows as "13".
                        UiSlgBaseManager.Active.ShowBattleReminderWinDefeat(playerData.PlayerName, Mathf.RoundToInt(SlgManager.GetEnemyReoganizeTime()).ToString());
                    }
                }
            }
            else
            {
                if (SlgManager.IsInRaidMode())
                {
                    string attackerName = string.Empty;
                    // In raid mode the reminder names the other side of the current attacker pair.
                    if (playerData == SlgManager.Attacker)
                    {
                        attackerName = SlgManager.BeAttacker.PlayerName;
                    }
                    else if (playerData == SlgManager.BeAttacker)
                    {
                        attackerName = SlgManager.Attacker.PlayerName;
                    }
                    if(UiSlgBaseManager.Active)
                    {
                        UiSlgBaseManager.Active.SetBattleReminderStartDefeatBySomeone(attackerName);
                    }
                    SlgManager.CheckArmyLoss();
                }
                else if (SlgManager.IsInPvEMode() || SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
                {
                    if (UiSlgBaseManager.Active)
                    {
                        UiSlgBaseManager.Active.SetBattleReminderStartDefeat();
                    }
                }
            }

            if (SlgManager.IsInRaidMode())
            {
                if (playerData.PlayerName != SlgManager.GetMySelfName())
                {
                    NwSlgArmy otherArmy = null;
                    if (playerData == SlgManager.Attacker)
                    {
                        otherArmy = SlgManager.BeAttacker;
                    }
                    else if (playerData == SlgManager.BeAttacker)
                    {
                        otherArmy = SlgManager.Attacker;
                    }
                    // When the local player's raid opponent falls, the camera moves to the other
                    // army's last position after a 1 s delay, and `FocusBackOver` then flags
                    // `ShowEnds`. When it is the local player's army, `ShowEnds` is flagged
                    // directly.
                    SlgCameraControl.Active.DelayFocusPos(otherArmy.m_lastPos, 1f);
                    SlgCameraControl.Active.FocusOver += FocusBackOver;
                    SlgGame.Active.ResetArmyPosition(playerData);
                }
                else
                {
                    ShowEnds();
                }
            }
            else if (SlgManager.IsInNVNMode() || SlgManager.IsInPvEMode() || SlgManager.IsInSelfMode())
            {
                // In NvN, PvE and self modes an extra-enemy opponent goes back to refit, other
                // opponents are removed, and this army starts reorganising.
                if (playerData.m_Enemy.m_clientPlayer.isExtraEnemy)
                {
                    SlgManager.ChangeToRefit(playerData.m_Enemy, SlgManager.FindFhDataById(playerData.m_Enemy.m_curFhId));
                }
                else
                {
                    if (playerData.m_Enemy != null && playerData.m_Enemy.m_clientPlayer != null)
                    {
                        SlgManager.DestroyNvNPlayer(playerData.m_Enemy.m_clientPlayer);
                    }
                }
                SlgManager.ChangeToReorganize(playerData);
                if (!IsNvNPlayer && !IsEEFPlayer)
                {
                    SlgManager.ExecutePostPerformance();
                }
            }
            ShowArmyName();
        }
    }

    public void ShowArmyName()
    {
        if(UIArmyName)
        {
            // Re-shows an existing label without rebuilding it.
            UIArmyName.SetActive(true);
        }
    }

    public void HideArmyName()
    {
        // Cancelling the pending `SetUIArmyName` stops a delayed setup from re-showing the label
        // after it has been hidden.
        CancelInvoke("SetUIArmyName");
        if(UIArmyName)
        {
            UIArmyName.SetActive(false);
        }
    }

    void FocusBackOver()
    {
        // Unsubscribes before flagging `ShowEnds`, so one camera focus triggers it only once.
        SlgCameraControl.Active.FocusOver -= FocusBackOver;
        ShowEnds();
    }

    void StartFall(bool raidEnemy = false)
    {
        // The fall happens at the owning force's entrance, with yaw reset, effect 211 on the army
        // and effect 212 on the entrance. Without an entrance nothing is subscribed.
        NwFoothold entrance = SlgManager.GetEntranceFh(playerData.ArmyOwnerType);
        if (entrance != null && entrance.GetOwner() != null)
        {
            SetPosition(entrance.GetOwner().transform.position);
            FaceDownwards();

            EffectCreater.CreateEffectSequenceObj(gameObject, 211);
            EffectCreater.CreateEffectSequenceObj(entrance.GetOwner().gameObject, 212, null, false);

            if (raidEnemy)
            {
                m_guider.m_actionManager.ActionOverEvent += RaidEnemyFallOver;
            }
            else
            {
                m_guider.m_actionManager.ActionOverEvent += FallOver;
            }
        }
    }

    void ShowEnds()
    {
        // Outside raid mode the end-of-show step is skipped. In raid mode it is deferred to the
        // next `Update`.
        if (!SlgManager.IsInRaidMode())
        {
            return;
        }

        showEnds = true;
    }

    void ShowEndsExecute()
    {
        // Position recording resumes once the raid show has ended.
        m_recordPos = true;
        if (isShowWin)                                        //胜利
        {
            if (SlgManager.IsInRaidMode())
            {
                SlgManager.SwitchOtherArmy(true);
            }
            //如果不是最后一场战斗
            if (!SlgManager.CheckNextBattle(playerData))
            {
                SlgManager.Resume();
                if (playerData.isMoving)
                {
                    SlgManager.ChangeToMove(playerData, SlgManager.FindFhDataById(playerData.m_curFhId));
                }
                else
                {
                    SlgManager.ChangeToRefit(playerData, SlgManager.FindFhDataById(playerData.m_curFhId));
                }
                SlgManager.ClearAttacker();
                SlgManager.InitRaidLoot();
                if (UIChannelManager.CheckCanShowUI(Application.loadedLevelName))
                {
                    UIChannelManager.Active.ShowUI(UIChannelManager.ShowType.Short);
                }
            }
        }
        else                                                    //失败
        {
            // A losing army flags `ShowEnds` on its opponent too, so both sides finish on their
            // next `Update`.
            if (playerData == SlgManager.Attacker)
            {
                SlgManager.BeAttacker.m_clientPlayer.ShowEnds();
            }
            else if (playerData == SlgManager.BeAttacker)
            {
                SlgManager.Attacker.m_clientPlayer.ShowEnds();
            }

            // A routed loser also checks whether the whole raid enemy force has now routed.
            if (playerData.HasRout)
            {
                SlgManager.ChangeToRout(playerData);
                RaidEnemyAllRout();
            }
            else
            {
                SlgManager.ChangeToReorganize(playerData);
            }
            SlgGame.Active.ProcessArmyIdle();
            ClosePathTips();
            // In army-only operation the camera returns to the local force's entrance after a
            // local-force loss.
            if (SlgManager.Operation == SlgManager.OperationType.ArmyOnly && playerData.ArmyOwnerType == SlgManager.GetMyForcesId())
            {
                SlgGame.Active.FocusEntrance(SlgManager.GetMyForcesId());
            }
        }
    }

    //攻城时敌方部队全部溃败，所有据点归我方
    public void RaidEnemyAllRout()
    {
        // Runs at most once per raid, guarded by the manager flag, and only for an army of the
        // raid enemy force whose armies have all routed.
        if (SlgManager.RaidEnemyAllRout)
        {
            return;
        }
        if (playerData.ArmyOwnerType != SlgManager.GetRaidEnemyForcesId() || !SlgGame.Active.CheckArmiesAllRout(playerData.ArmyOwnerType) || !SlgManager.IsInRaidMode())
        {
            return;
        }

        SlgManager.RaidEnemyAllRout = true;
        var myForcesId = SlgManager.GetMyForcesId();
        for (int i = 0; i < SlgManager.GetFhData().Count; i++)
        {
            NwFoothold fh = SlgManager.GetFhData()[i];
            Tab_BattleAttribute battleAttr = DataTables.GetSlgBuildBattleAttributeData(fh.m_currentBuildId);
            // Footholds whose build entrance equals the local force id lose their local thieves
            // and hide the transport trigger.
            if (battleAttr != null && battleAttr.Entrance == (int)myForcesId)
            {
                List<NwSlgArmy> thieves = SlgManager.FindSelfThiefWithFhId(fh.m_id, myForcesId);
                for (int j = 0; j < thieves.Count; j++)
                {
                    SlgManager.DestroyThief(thieves[j].m_clientPlayer, true);
                }
                fh.GetOwner().HideTransportTrigger();
            }
            // Every foothold, entrance or not, is handed to the local force, both in the enemy
            // city data and on the foothold itself.
            LobbyNetworkManager.enemyPlayerCity.ChangeNodeOwnerTypeWithId(myForcesId, fh.m_id);
            fh.m_currentOwnerType = myForcesId;
        }

        // Connection lines and node models are refreshed only after all owners have changed, so
        // they see the final ownership.
        SlgGame.Active.UpdateNodeLineConnectByoccupy(myForcesId, SlgManager.GetRaidEnemyForcesId());
        for (int i = 0; i < SlgManager.GetFhData().Count; i++)
        {
            SlgGame.Active.UpdateClientNodeMode(SlgManager.GetFhData()[i].GetOwner());
        }
        SlgGame.Active.HideRaidEnemyEntranceEffect();
        UIGlobalManager.Active.AddAndShowAlertMessage(Global.GetString(24004), Color.green);
    }

    public void OpRob()
    {
        // A carrier plays effect 209, schedules the resource model at its emerge foothold, and
        // sends the resource piece chosen by `ThiefResType` flying from itself over the foothold's
        // head node to the foothold. Unlisted types load nothing.
        if (playerData.m_clientPlayer.IsThief)
        {
            EffectCreater.CreateEffectSequenceObj(gameObject, 209);
            SlgManager.DelayAddRaidResModel(ThiefEmergeFhId);

            GameObject resourceModel = null;
            string sResDir = "SlgRes/SlgResMode/MODE_RES/";
            switch (ThiefResType)
            {
                case PlayerRes.RES_TYPE.GOLD:
                    resourceModel = (GameObject)Resources.Load(sResDir + "gold_model");
                    break;
                case PlayerRes.RES_TYPE.WOOD:
                    resourceModel = (GameObject)Resources.Load(sResDir + "wood_model");
                    break;
                case PlayerRes.RES_TYPE.STONE:
                    resourceModel = (GameObject)Resources.Load(sResDir + "stone_model");
                    break;
                case PlayerRes.RES_TYPE.TREASURE:
                    resourceModel = (GameObject)Resources.Load(sResDir + "chest_model");
                    break;
            }
            if(resourceModel)
            {
                GameObject target = (GameObject) Instantiate(resourceModel);
                FlyToTarget fly = target.GetComponent<FlyToTarget>();
                if(fly)
                {
                    NwFoothold resFh = SlgManager.FindFhDataById(ThiefEmergeFhId);
                    if(resFh != null && resFh.GetOwner() != null)
                    {
                        fly.SetPositions(transform.position, resFh.GetOwner().NodeHead.position, resFh.GetOwner().transform.position);
                    }
                }
            }
        }

        // A stationary army snaps onto its current foothold before the rob animation.
        if(!playerData.isMoving)
        {
            NwFoothold NwResFh = SlgManager.FindFhDataById(playerData.m_curFhId);
            if (NwResFh != null)
            {
                if (NwResFh.GetOwner() != null)
                {
                    SetPosition(NwResFh.GetOwner().transform.position);
                }
            }
        }
        StartPlayAnimation();
    }

    public void UpdateRob()
    {

    }

    public float m_timeCacheForRob = 0f;
    float m_arriveTimer = 0f;

    public void OpArrive()
    {
        // In ARRIVE, `StartPlayAnimation` arms a 2 s timer for carriers. `UpdateArrive` counts it
        // down and `ThiefVanish` removes the carrier.
        StartPlayAnimation();
    }

    public void UpdateArrive()
    {
        if(m_arriveTimer > 0)
        {
            m_arriveTimer -= Time.deltaTime;
            if(m_arriveTimer <= 0)
            {
                ThiefVanish();
            }
        }
    }

    #region 战斗挂机快速跳跃
    /// <summary>
    /// Brief combat after a skip move: the skip-move timer runs first, then a 1 s bar, and the
    /// result is shown only once both the bar and the server's result are done.
    /// </summary>
    float combatSkipMoveTimer = 0;
    Vector3 combatSkipMoveStartPos;
    float briefCombatTime = 1f;
    float briefCombatTimer = 0;
    bool hasCombatResult = false;
    bool hasStartBriefCombat = false;
    bool hasSendBriefCombatMsg = false;

    public void OpAttackShow()
    {
        // Resets the brief combat flags so a new attack show waits for a fresh result.
        StopRecordPos();
        hasStartBriefCombat = false;
        hasCombatResult = false;
    }

    public void StartSkipMove(float t)
    {
        // Records where the skip move began so `FlashBackFromBriefCombat` can return there.
        combatSkipMoveTimer = t;
        combatSkipMoveStartPos = transform.position;
    }

    public void FlashBackFromBriefCombat()
    {
        SetPosition(combatSkipMoveStartPos);
    }

    void UpdateAttackShow()
    {
        if (combatSkipMoveTimer > 0)
        {
            combatSkipMoveTimer -= Time.deltaTime;
            if (combatSkipMoveTimer <= 0)
            {
                // Only the local player's army with a brief-combat bar starts the bar, and not in
                // crash battles. Every expiry resets the sent flag so the result request goes out
                // again.
                if (playerData.PlayerName == SlgManager.GetMySelfName() && UiBriefCombat)
                {
                    if (!UiSlgBaseManager.Active.CrashBattle)
                    {
                        hasStartBriefCombat = true;
                        briefCombatTimer = briefCombatTime;
                        ShowUiBriefCombat();
                    }
                    hasSendBriefCombatMsg = false;
                }
                combatSkipMoveTimer = 0;
            }
        }

        if(briefCombatTimer > 0)
        {
            briefCombatTimer -= Time.deltaTime;
            // The bar fills as the timer falls: 0.25 s left of 1 s shows 0.75.
            m_sliderBriefCombat.sliderValue = 1 - briefCombatTimer / briefCombatTime;
            UiBriefCombat.transform.forward = Camera.main.transform.forward;
            UiBriefCombat.transform.position = transform.position - UiBriefCombat.transform.forward;
            if(briefCombatTimer <= 0)
            {
                briefCombatTimer = 0;
                CheckShowBattleResult();
            }
        }
    }

    void CheckShowBattleResult()
    {
        // The result request is sent once per brief combat.
        if(!hasSendBriefCombatMsg)
        {
            LobbyNetworkManager.SendCatchBriefCombatResult();
            hasSendBriefCombatMsg = true;
        }
        
        // The result is shown only if it already arrived. Otherwise `BriefCombatResultArrive`
        // shows it later.
        if(hasCombatResult)
        {
            ShowBattleResult();
        }
    }
    #endregion

    public void BriefCombatResultArrive()
    {
        if (!UiSlgBaseManager.Active.CrashBattle)
        {
            // While the bar is still running, or before it has started, the arrival is only
            // recorded. For example, a result arriving with 0.4 s left sets the flag, and the
            // bar's end then shows it. Crash battles show the result at once.
            if (briefCombatTimer > 0 || (!hasStartBriefCombat))
            {
                hasCombatResult = true;
                return;
            }
        }
        ShowBattleResult();
    }

    public void ShowBattleResult()
	{
		// Hides the bar and the raid combat view, opens the combat UI and ends the battle staging.
		HideUiBriefCombat();
        if (UiSlgBaseManager.Active != null)
        {
            UiSlgBaseManager.Active.SwitchRaidCombat(false);
        }
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.COMBAT, true);

        EndSkipAction();
    }


    public void OpNvNArrive()
    {
        StartPlayAnimation();
    }

    void ThiefVanish()
    {
        // Clears the timer before the manager destroys the carrier.
        m_arriveTimer = 0f;
        SlgManager.DestroyThief(this);
    }

    public bool IsMySelf()    //根据是否指定了AI名字判定是否为自己
    {
        return playerData.IsMySelf();
    }


    void BornOver()
    {
        // Acts only while the born action is current. The dispatch-end mission event fires at once
        // for the local force and after 1 s for enemies.
        if (m_guider.m_actionManager.CurrentActionName == Global.ActionBornSlg)
        {
            if (SlgMissionManager.Active)
            {
                Tutorial.TutorialStep step = LobbyNetworkManager.playerMisc.TutorialProgress;
                if (playerData.ArmyOwnerType == SlgManager.GetMyForcesId())
                {
                    SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_ARMY_DISPATCH_END, step);
                }
                else
                {
                    Invoke("EnemyTriggerDispatchEndEvent", 1f);
                }
            }

            // 动作播放结束需要设置的事件
            if (ActionFinishEventFlag)
            {
                ActionFinishEventFlag = false;
                SetAiMovingAvailable(true);
            }
        }
    }

    void EnemyTriggerDispatchEndEvent()
    {
        Tutorial.TutorialStep step = LobbyNetworkManager.playerMisc.TutorialProgress;
        SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_RAID_ENEMY_DISPATCH_END, step);
    }


    #region 动作播放结束设置
    bool m_actionFinishEventFlag = false;
    public bool ActionFinishEventFlag
    {
        get { return m_actionFinishEventFlag; }
        set { m_actionFinishEventFlag = value; }
    }

    GameObject ActionFinishGameObject = null;
    string ActionFinishFunction = string.Empty;
    public void SetActionFinishEvent(GameObject go, string function, float time)
    {
        // Hands the target object and method name to the action manager. The flag is set only when
        // a manager exists.
        if (m_guider != null && m_guider.m_actionManager != null)
        {
            m_guider.m_actionManager.finishEventObject = go;
            m_guider.m_actionManager.finishEventFunction = function;
            ActionFinishEventFlag = true;
        }
    }

    void SendActionFinishMessage()
    {
        // Sends the message to the stored target if there is one, then clears both fields.
        if (ActionFinishGameObject)
            ActionFinishGameObject.SendMessage(ActionFinishFunction);

        ActionFinishGameObject = null;
        ActionFinishFunction = string.Empty;
    }
    #endregion

    #region ActionManager
    public void Play(string str, WrapMode wrapmode)
    {
        // Short form: not queued, no cross-fade, and skipped if the action is already playing.
        Play(str, wrapmode, false, false);
    }

    public void CrossFade(string str, WrapMode wrapmode, bool isQueued)
    {
        // Same as `Play`, but with cross-fade.
        Play(str, wrapmode, isQueued, true);
    }

    public void Play(string str, WrapMode wrapmode, bool isQueued)
    {
        Play(str, wrapmode, isQueued, false);
    }

    public void Play(string str, WrapMode wrapmode, bool isQueued, bool isCrossFade)
    {
        Play(str, wrapmode, isQueued, isCrossFade, true);
    }

    public void Play(string str, WrapMode wrapmode, bool isQueued, bool isCrossFade, bool checkPlaying)
    {
        // With `checkPlaying` true, an action that is already playing is not restarted. Without a
        // mesh only a warning is logged.
        if (m_guider != null && m_guider.m_actionManager != null)
        {
            if (!checkPlaying || !m_guider.m_actionManager.IsPlaying(str))
                m_guider.m_actionManager.Play(str, isQueued, wrapmode, isCrossFade);
        }
        else
        {
            Debug.LogWarning("Error! No mesh for army!");
        }
    }

    public float GetActionLength(string str)
    {
        // Returns 0 when there is no mesh or action manager.
        if (m_guider != null && m_guider.m_actionManager != null)
        {
            return m_guider.m_actionManager.GetActionLength(str);
        }

        return 0f;
    }

    public bool IsPlaying(string str)
    {
        if (m_guider != null && m_guider.m_actionManager != null)
        {
            return m_guider.m_actionManager.IsPlaying(str);
        }
        return false;
    }
    public bool IsPlaying()
    {
        if (m_guider != null && m_guider.m_actionManager != null)
        {
            return m_guider.m_actionManager.m_isPlaying;
        }

        return false;
    }

    public void Stop()
    {
        if (m_guider != null && m_guider.m_actionManager != null)
        {
            m_guider.m_actionManager.Stop();
        }
    }

    public void SetAiMovingAvailable(bool b)
    {
        if (ArmyAi)
        {
            ArmyAi.MovingAvailable = b;
        }
    }
    #endregion

    public void StartPlayAnimation()
    {
        // Maps the current army state to its animation and is called by each `Op*` on entry.
        // Carriers use their own carrier actions.
        switch (playerData.ArmyState)
        {
            case NwSlgArmy.State.MOVE:
                if(IsThief)
                {
                    Play(Global.ActionCarrierMoveSlg, WrapMode.Loop);
                }
                else
                {
                    if (!IsPlaying(Global.ActionSlgMove))
                    {
                        Play(Global.ActionSlgMove, WrapMode.Loop);
                    }
                }
                break;
            case NwSlgArmy.State.IDLE:
                if(IsThief)
                {
                    Play(Global.ActionCarrierIdleSlg, WrapMode.Loop);
                }
                else
                {
                    Play(Global.ActionIdle, WrapMode.Loop);
                }
                break;
            case NwSlgArmy.State.ATTACK:
                if(IsThief)
                {
                    Play(Global.ActionCarrierIdleSlg, WrapMode.Loop);
                }
                else
                {
                    Play(Global.ActionIdle, WrapMode.Loop);
                }
                break;
            case NwSlgArmy.State.ATTACK_SHOW:
                // In attack show, the move loop plays while the skip move is running, otherwise
                // idle.
                if (combatSkipMoveTimer > 0)
                {
                    Play(Global.ActionSlgMove, WrapMode.Loop);
                }
                else
                {
                    Play(Global.ActionIdle, WrapMode.Loop);
                }
                break;
            case NwSlgArmy.State.DEPLOY:
                if(IsThief)
                {
                    Play(Global.ActionCarrierIdleSlg, WrapMode.Loop);
                }
                else
                {
                    // With a route still pending, the current animation is left alone so the
                    // upcoming move is not interrupted.
                    if (IsHaveMovePath())
                    {
                        break;
                    }
                    // `loop` is passed as the `isQueued` argument: idle is queued behind a move,
                    // win, occupy or explore action so that action finishes first.
                    bool loop = true;
                    if( IsPlaying( Global.ActionSlgMove ) || IsPlaying( Global.ActionMove ) || IsPlaying( Global.ActionWinSlg ) || 
                       IsPlaying( Global.ActionOccupySlg ) || IsPlaying( Global.ActionExploreSlg ) )
                    {
                        loop = false;
                    }
                    Play(Global.ActionIdle, WrapMode.Loop, loop);
                }
                break;
            case NwSlgArmy.State.OCCUPY:
                // The occupy action plays only while logic time is positive.
                if (playerData.logicTime > 0)
                {
                    Play(Global.ActionOccupySlg, WrapMode.Loop);
                }
                break;
            case NwSlgArmy.State.REFIT:
                bool loop1 = true;
                // A carrier's idle is not queued while it is moving or nothing plays. It idles on
                // a foothold owned by its force; elsewhere it plays rest 1 once with rest 2 queued
                // as a loop.
                if (IsThief)
                {
                    if (IsPlaying(Global.ActionCarrierMoveSlg) || !IsPlaying())
                    {
                        loop1 = false;
                    }
                    NwFoothold useFh = SlgManager.FindFhDataById(playerData.m_curFhId);
                    if (useFh != null && useFh.m_currentOwnerType == playerData.ArmyOwnerType)
                    {
                        Play(Global.ActionCarrierIdleSlg, WrapMode.Loop, loop1);
                    }
                    else
                    {
                        Play(Global.ActionCarrierRest1Slg, WrapMode.Once, loop1);
                        Play(Global.ActionCarrierRest2Slg, WrapMode.Loop, true);
                    }
                }
                else
                {
                    if (IsHaveMovePath())
                    {
                        break;
                    }
                    // Refit idle is queued except after a move or win action, or when nothing is
                    // playing.
                    if ( IsPlaying( Global.ActionSlgMove ) || IsPlaying( Global.ActionMove ) || IsPlaying( Global.ActionWinSlg ) || !IsPlaying() )
                    {
                        loop1 = false;
                    }
                    Play( Global.ActionIdle, WrapMode.Loop, loop1 );
                }
                break;
            case NwSlgArmy.State.TACTICS:
                if(IsThief)
                {
                    Play(Global.ActionCarrierIdleSlg, WrapMode.Loop);
                }
                else
                {
                    if (IsHaveMovePath())
                    {
                        break;
                    }
                    Play(Global.ActionIdle, WrapMode.Loop);
                }
                break;
            case NwSlgArmy.State.REORGANIZE_OR_ROUT:
                break;
            case NwSlgArmy.State.REORGANIZE:
                if (IsThief)
                {
                    Play(Global.ActionCarrierIdleSlg, WrapMode.Loop);
                }
                else
                {
                    Play(Global.ActionIdle, WrapMode.Loop);
                }
                break;
            case NwSlgArmy.State.ROUT:
                if (IsThief)
                {
                    Play(Global.ActionCarrierIdleSlg, WrapMode.Loop);
                }
                else
                {
                    Play(Global.ActionIdle, WrapMode.Loop);
                }
                break;
            case NwSlgArmy.State.SHOW:
                // A win plays the rob-and-move-back sequence, or just the move-back in crash
                // battles. A loss plays the knock except in crash battles.
                if (isShowWin)
                {
                    if (!UiSlgBaseManager.Active.CrashBattle)
                    {
                        PlayWinOver(true);
                    }
                    else
                    {
                        StartWinMove();
                    }
                }
                else
                {
                    if (!UiSlgBaseManager.Active.CrashBattle)
                    {
                        PlayKnock(true);
                    }
                }
                break;
            case NwSlgArmy.State.EXPLORE:
                Play(Global.ActionExploreSlg, WrapMode.Loop);
                break;
            case NwSlgArmy.State.ROB:
                if(IsThief)
                {
                    // A robbing carrier queues its idle unless the carrier move is playing.
                    bool gold = true;
                    if(m_guider.m_actionManager.IsPlaying(Global.ActionCarrierMoveSlg))
                    {
                        gold = false;
                    }
                    Play(Global.ActionCarrierIdleSlg, WrapMode.Loop, gold);
                }
                else
                {
                    Play(Global.ActionRobSlg, WrapMode.Once);
                    Play(Global.ActionIdle, WrapMode.Loop, true);
                }
                break;
            case NwSlgArmy.State.ARRIVE:
                if(IsThief)
                {
                    // The arrive action plays once, and the carrier vanishes after 2 s.
                    Play(Global.ActionCarrierArriveSlg, WrapMode.Once);
                    m_arriveTimer = 2f;
                }
                break;
        }

    }

    public void FaceDownwards()
    {
        // Keeps pitch and roll and sets yaw to 0.
        Vector3 originalEuler = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Euler(new Vector3(originalEuler.x, 0f, originalEuler.z));
    }

    public void FaceBornEuler()
    {
        Vector3 originalEuler = transform.rotation.eulerAngles;
        // Keeps pitch and roll and sets yaw to -30 degrees.
        transform.rotation = Quaternion.Euler(new Vector3(originalEuler.x, -30f, originalEuler.z));
    }

    public void KeepHorizontal()
    {
        Vector3 originalEuler = transform.rotation.eulerAngles;
        // Keeps yaw and roll and sets pitch to 0.
        transform.rotation = Quaternion.Euler(new Vector3(0f, originalEuler.y, originalEuler.z));
    }

    //根据主部队动画规格，调节节点模型规格
    string GetShowNodeName(NwSlgArmy army)
    {
        // NPC main units pick a numbered node by their troop save type. Heroes use "LORD".
        Tab_UnitAttribute unit = TableManager.GetUnitAttributeByID(GlobalFunction.GetMainUnitIDInArmy(army));
        int type = TableManager.GetDBArmyTroopSaveByID(unit.DBSaveId).UnitSaveId;
        //播放对应的动画
        string nodeName = string.Empty;

        if (unit.IsNpc != 0)
        {
            //播放NPC对应的动画
            switch (type)
            {
                case (int)Global.TROOP_TYPE.DWARF:
                    nodeName = "20_Dwarf";   //射手
                    break;
                case (int)Global.TROOP_TYPE.MAGE:
                    nodeName = "21_Mage";    //法师    
                    break;
                case (int)Global.TROOP_TYPE.SHADOW:
                    nodeName = "22_Shadow";  //刺客
                    break;
                case (int)Global.TROOP_TYPE.GUNLANCE:
                    nodeName = "23_Gunlance";//龙骑
                    break;
                case (int)Global.TROOP_TYPE.KNIGHT:
                    nodeName = "24_Knight";  //骑士
                    break;
                case (int)Global.TROOP_TYPE.CATAPULT:
                    nodeName = "25_Catapult";//攻城
                    break;
            }
        }
        else
        {
            //播放Hero对应的动画
            nodeName = "LORD";
        }
        return nodeName;
    }

    GameObject node;
    GameObject leftNode;
    GameObject rightNode;
    ClientArmyData rightArmy;

    //播放战斗动画
    public void PlayAttackShowBack(ClientArmyData _rightArmy, Vector3 attackPos)
    {

        // Stages the battle: node 5100 is spawned at `attackPos` and turned toward the camera on
        // the horizontal plane. Both armies are parented to the Left and Right child nodes that
        // match their troop type, zeroed and turned to face each other. The backward clips then
        // play, and the assault is scheduled after the "Left_Backward" clip's length.
        EnableSfx(true);
        _rightArmy.EnableSfx(true);

        HideArmyName();
        _rightArmy.HideArmyName();

        rightArmy = _rightArmy;

        node = GlobalFunction.ProductAnimEffectToObj(gameObject, 5100);
        node.transform.position = attackPos;
        Vector3 look = Camera.main.transform.position;
        look.y = node.transform.position.y;
        node.transform.LookAt(look);

        //关联节点
        leftNode = node.transform.FindChild("Left/" + GetShowNodeName(playerData)).gameObject;
        rightNode = node.transform.FindChild("Right/" + GetShowNodeName(rightArmy.playerData)).gameObject;

        transform.parent = leftNode.transform;
        rightArmy.transform.parent = rightNode.transform;

        transform.localPosition = Vector3.zero;
        rightArmy.transform.localPosition = Vector3.zero;

        //朝向敌人
        transform.LookAt(rightArmy.transform.position);
        rightArmy.transform.LookAt(transform.position);


        Play(Global.ActionMoveBack, WrapMode.Once);
        rightArmy.Play(Global.ActionMoveBack, WrapMode.Once);

        leftNode.transform.parent.animation.Play("Left_Backward");
        rightNode.transform.parent.animation.Play("Right_Backward");

        leftNode.transform.parent.animation.wrapMode = WrapMode.Once;
        rightNode.transform.parent.animation.wrapMode = WrapMode.Once;

        Invoke("PlayAttackShowAssault", leftNode.transform.parent.animation["Left_Backward"].length);
    }
    
    public void PlayAttackShowAssault()
    {        
        // Returns if the staging has been torn down or the opponent has gone before the scheduled
        // call.
        if( node == null || rightArmy == null)
        {
            return;
        }

        Play(Global.ActionCombatShow, WrapMode.Once);
        rightArmy.Play(Global.ActionCombatShow, WrapMode.Once);

        leftNode.animation.Play();
        rightNode.animation.Play();
        leftNode.animation.wrapMode = WrapMode.Once;
        rightNode.animation.wrapMode = WrapMode.Once;

        // Crash battles show the crush effect at 1.0 s and the knock at 1.267 s. Skip battles show
        // the attack effect at 1.0 s and start the looping combat through the action finish event.
        // Normal battles load the battle scene at 1.267 s.
        if (UiSlgBaseManager.Active.CrashBattle)
        {
            Invoke("PlayCrashEffect", 1.0f);
            Invoke("PlayBattleCrashAction", 1.267f);
        }
        else
        {
            if (UiSlgBaseManager.Active.SkipBattle)
            {
                Invoke("PlayAttackEffect", 1.0f);
                SetActionFinishEvent(gameObject, "PlayBattleSkipAction", GetActionLength(Global.ActionCombatShow));
            }
            else
            {
                Invoke("PlayAttackEffect", 1.0f);
                Invoke("GotoBattleScene", 1.267f);
            }
        }
    }

    public void PlayAttackEffect()
    {
        // Returns if the staging has been torn down before this delayed call.
        if (node == null || rightArmy == null)
        {
            return;
        }
        node.transform.FindChild("Effect/Visual").gameObject.SetActive(true);
    }

    public void PlayCrashEffect()
    {
        if (node == null || rightArmy == null)
        {
            return;
        }
        node.transform.FindChild("Effect/Visual_crush").gameObject.SetActive(true);
    }

    public void PlayBattleSkipAction()
    {
        if (node == null || rightArmy == null)
        {
            return;
        }
        node.transform.FindChild("Effect/Crash").gameObject.SetActive(true);
        node.transform.FindChild("Effect/Smoke").gameObject.SetActive(true);
        
        Play(Global.ActionCombat, WrapMode.Loop);
        rightArmy.Play(Global.ActionCombat, WrapMode.Loop);
    }

    public void PlayBattleCrashAction()
    {
        // On a win the opponent plays the crash knock. On a loss this army plays the NvN or PvE
        // variant for the current mode.
        node.transform.FindChild("Effect/Crush").gameObject.SetActive(true);
        if (BattleResult.Active && BattleResult.Active.m_isWin)
        {
            Play(Global.ActionIdle, WrapMode.Loop);
            rightArmy.PlayCrashKnock();

        }
        else
        {
            rightArmy.Play(Global.ActionIdle, WrapMode.Loop);
            if (SlgManager.IsInNVNMode())
            {
                PlayNVNCrashKnock();
            }
            else if (SlgManager.IsInPvEMode())
            {
                PlayCrashKnock();
            }
        }
    }

    public void EndSkipAction()
    {
        // Called from `ShowBattleResult`: both armies idle, the camera returns to the node's
        // position and the staging is removed.
        if (node == null || rightArmy == null)
        {
            return;
        }
        Play(Global.ActionIdle, WrapMode.Loop);
        rightArmy.Play(Global.ActionIdle, WrapMode.Loop);
        SlgCameraControl.Active.StartDefaultFocus( node.transform.position );
        DestroyBattleNode();
    }

    public void GotoBattleScene()
    {
        // The staging is removed before switching to the battle scene, using the attacker's
        // foothold.
        DestroyBattleNode();
        SlgManager.GotoBattleScene(SlgManager.Attacker.m_curFhId);
    }

    void DestroyBattleNode()
    {
        // Both armies are unparented before the node is destroyed, because destroying a parent
        // object also destroys its children.
        transform.parent = null;
        if (rightArmy != null)
        { rightArmy.transform.parent = null; }
        if (node != null)
        {
            GameObject.Destroy(node);
        }
    }

}
