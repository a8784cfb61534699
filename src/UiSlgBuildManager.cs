/*
 * Drives the building operation panel for a foothold in three modes: building a new structure from
 * a candidate list (Build), upgrading to the next level (Upgrade) and demolishing back to the
 * default building (BreakOut). OpenUI hides the operator UI, turns on one panel group and fills
 * it; each mode then schedules a short delayed pass that places 3D preview models under a shared
 * root object and repeats whenever the UI resolution changes. GetConditionText is the shared gate
 * for Build and Upgrade: it paints requirement widgets, records the last failing message and
 * decides whether the action can go ahead or only needs a currency purchase. The confirm handlers
 * then start an effect sequence on the foothold or route the player to the purchase dialogs. The
 * current mode lives in a static field, so RefreshUI and outside callers act on whatever OpenUI
 * last set, and CloseUI resets it and destroys every preview model.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using VelbeRio.Table;

/// <summary>
/// A component with a static instance pointer. All panel widgets are wired in the scene, and the
/// preview models are created at runtime and cached in private fields until
/// DestroyInstanceBuildList tears them down.
/// </summary>
public class UiSlgBuildManager : MonoBehaviour
{
    /// <summary>
    /// OpenUI ignores None, and ProcessShowUi only reacts to BreakOut, Build and Upgrade, so any
    /// other value is stored without changing the panels.
    /// </summary>
    public enum State
    {
        None,
        Build,
        Upgrade,
        BreakOut,
        USE
    }
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static UiSlgBuildManager Active = null;

    /// <summary>
    /// Static, so it is shared across instances and survives the component. It is written by OpenUI
    /// after the panel is built and cleared by CloseUI, and RefreshUI branches on it.
    /// </summary>
    private static State m_state;

    public GameObject BreakOutObj;
    public GameObject BuildObj;
    public GameObject BuildPreListObj;
    public GameObject UpgradeObj;

    // Rebuild
    public GameObject Rebuild_Warning;
    public UILabel Rebuild_Level;
    public UILabel Rebuild_Name;
    public UILabel Rebuild_TargetName;
    public UILabel Rebuild_LimitUnlock;
    public UILabel Rebuild_SelectContent;
    public UILabel Rebuild_Limit;
    public GameObject Panel_Building_Requirement;
    public UILabel Panel_Building_Description;
    public GameObject Rebuild_BuildLevelBG;
    public GameObject Rebuild_RES1;
    public GameObject Rebuild_RES2;
    public GameObject Rebuild_RES3;
    public GameObject Rebuild_BUTTON_OK;
    public GameObject Rebuild_BUTTON_NO;
    public GameObject Rebuild_BUTTON_CD;
    public GameObject Rebuild_BUTTON_CLOSE;
    public UILabel Rebuild_CD_Label;
    public UILabel Rebuild_Command_Yes;
    public UILabel Rebuild_Command_No;
    public GameObject Rebuild_ShowList;
    public UIRoot Rebuild_UIRoot;
    public GameObject Rebuild_Model;
    public UIGrid Rebuild_CD_Grid;
    public GameObject Rebuild_CD_VIP;

    // BreakOut
    public UILabel BreakOut_Level;
    public UILabel BreakOut_Name;
    public GameObject BreakOut_Model;
    public GameObject BreakOut_Model_After;
    //BreakOut无按钮
    public GameObject DemolishEffect;

    // Upgrad
    public UILabel Upgrad_CurLevel;
    public UILabel Upgrad_NextLevel;
    public UILabel Upgrad_Name;
    public GameObject Upgrad_ShowSelfMode;
    public GameObject Upgrad_ShowPreMode1;
    public UILabel Upgrad_PreLv1;
    public GameObject Upgrad_ShowPreMode2;
    public UILabel Upgrad_PreLv2;
    public GameObject Upgrad_RES1;
    public GameObject Upgrad_RES2;
    public GameObject Upgrad_RES3;
    public GameObject Upgrad_LordLvlFlag;
    public UILabel Upgrad_LordLevel;
    public UIGrid Upgrad_Tips;
    //This is Production and storage
    public GameObject Upgrad_Production;
    /// <summary>
    ///This is storage
    /// </summary>
    public GameObject Upgrad_Storage;
    public GameObject Upgrad_AllStorage1;
    public GameObject Upgrad_AllStorage2;
    public GameObject Upgrad_AllStorage3;
    public GameObject Upgrad_AllStorage4;
    /// <summary>
    /// This is ProductionBuff         
    /// </summary>
    public GameObject Upgrad_ProductionBuff;
    public GameObject Upgrad_OK;
    public GameObject Upgrad_NO;
    public GameObject Upgrad_CD;
    public UILabel Upgrad_CD_Label;
    public UIGrid Upgrad_CD_Grid;
    public GameObject Upgrad_CD_VIP;
    public UILabel Upgrade_Command_Yes;
    public UILabel Upgrade_Command_No;

    /// <summary>
    /// The X value is applied to the drag camera unchanged, while the Y value below is multiplied
    /// by the resolution ratio in ResetInstanceBuildList.
    /// </summary>
    private float InitDragCameraPosX = 4300;
    private float InitDragCameraPosY = -125;
    public GameObject Archievement_1_Panle;
    public GameObject Archievement_2_Panle;
    public GameObject Archievement_1_CheckMark;
    public GameObject Archievement_2_CheckMark;
    //Achievement
    public GameObject Achievement_1_Button;   //Achievement 1 Button
    public GameObject Achievement_2_Button;   //Achievement 2 Button
    public TweenScale Achievement_1_Button_Tween;
    public TweenScale Achievement_2_Button_Tween;
    public UILabel Archievement_1_Name;
    public UILabel Archievement_2_Name;
    public List<GameObject> Archievement_1_List;
    public List<GameObject> Archievement_2_List;

    public UIDraggableCamera DragCamera;

    /// <summary>
    /// Root object for every runtime preview model in all three modes. Each show-mode pass creates
    /// it lazily, and DestroyInstanceBuildList destroys it together with all its children.
    /// </summary>
    GameObject InstanceBuildList = null;
    /// <summary>
    /// Id of the candidate currently shown in the Build panel. It is zero until a valid entry has
    /// been selected, and OnRebuild and CheckHcBuy read it.
    /// </summary>
    int SelectRebuildId = 0;
    /// <summary>
    /// Zero-based index into rebuildList. RefreshUI adds one back because
    /// UpdateRebuildSelectContent takes a one-based string.
    /// </summary>
    int SelectRebuildIndex = 0;
    /// <summary>
    /// True while the Build panel shows the description instead of the requirement list.
    /// ShowSelectReBuildDetail toggles it.
    /// </summary>
    bool IsShowSelectDetail = false;
    /// <summary>
    /// Candidate building ids from GetRebuildItems. The list is rebuilt by InitRebuildUI and again
    /// by InitRebuildShowListUI.
    /// </summary>
    List<int> rebuildList;

    PlayerRes m_playerRes;
    PlayerInfo m_playerInfo;
    PlayerArmy m_playerArmy;
    /// <summary>
    /// Cached candidate models, kept parallel with RebuildBuildingListScale: entry i of both
    /// belongs to rebuildList[i]. Both are cleared by DestroyInstanceBuildList so the next fill
    /// creates the models again.
    /// </summary>
    List<GameObject> RebuildBuildingList = new List<GameObject>();
    /// <summary>
    /// Prefab local scale captured when each model is instantiated. It is multiplied by the screen
    /// scale every time the list is laid out, so repeated layouts do not compound the scaling.
    /// </summary>
    List<Vector3> RebuildBuildingListScale = new List<Vector3>();

    /// <summary>
    /// Achievement requirements of the row last checked by GetConditionText. Zero means no
    /// requirement. The Achievement button handlers read these.
    /// </summary>
    int m_CurAchievementId1 = 0;
    int m_CurAchievementId2 = 0;
    /// <summary>
    /// Candidate id parsed from the Build-mode parameter. InitRebuildShowListUI pre-selects the
    /// slot whose building id matches it, and zero matches nothing.
    /// </summary>
    int m_ViewFromTrainId = 0;

    /// <summary>
    /// Message from the last condition that failed in GetConditionText. Later failures overwrite
    /// earlier ones. CheckHcBuy shows it when the block cannot be bought away.
    /// </summary>
    string disableMsg = string.Empty;
    /// <summary>
    /// True only when every non-resource condition passed but resources or cooldown fell short.
    /// Here the confirm handlers open the purchase flow instead of building.
    /// </summary>
    bool needHCBuy = false;

    /// <summary>
    /// Preview models and their prefab scales, created once while the field is null and then
    /// repositioned on each layout pass.
    /// </summary>
    GameObject RebuildCurBuilding;
    Vector3 RebuildCurBuildingScale;
    GameObject BreakOutCurrentBuilding;
    GameObject BreakOutNextBuilding;
    GameObject UpgradeCurrentBuilding;
    GameObject UpgradeNextBuilding;
    GameObject UpgradePreBuilding;

    /// <summary>
    /// Caches the player data objects from the lobby network manager. The resource checks below
    /// read m_playerRes, and the prestige check reads m_playerInfo.
    /// </summary>
    void Awake()
    {
        Active = this;
        m_playerRes = LobbyNetworkManager.playerRes;
        m_playerInfo = LobbyNetworkManager.playerInfo;
        m_playerArmy = LobbyNetworkManager.playerArmy;
    }

    void Start()
    {


    }

    /// <summary>
    /// Advances the drag camera tween each frame. It is idle unless StartAutoMoveDrageCamera has
    /// reset moveTime.
    /// </summary>
    void Update()
    {
        UpdateDragCamera();
    }
    public static State GetState()
    {
        return m_state;
    }
    public static void SetState(State state)
    {
        m_state = state;
    }
    /// <summary>
    /// Does nothing for a null foothold or for None. The foothold only gates the call, because
    /// every panel reads UiSlgManager.Active.CFH instead. The state is stored after the panels are
    /// filled, so code that runs during filling still sees the previous state through GetState.
    /// </summary>
    public void OpenUI(ClientFoothold cfh, State state, string param = "")
    {
        if (cfh != null && state != State.None)
        {
            GlobalFunction.GetUIManager().SetUIActive(UIInfo.BUILDOPERATER, false, false);
            ProcessShowUi(state, param);
            m_state = state;
        }
    }
    /// <summary>
    /// The state is cleared and all preview models are destroyed and unsubscribed before the UI
    /// manager closes the window.
    /// </summary>
    public void CloseUI()
    {
        m_state = State.None;
        DestroyInstanceBuildList();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.BUILDOPERATER, true);
    }

    /// <summary>
    /// Exactly one panel group is active afterwards, and Build also turns on the candidate list
    /// root. Each case calls its own init method after the objects are active.
    /// </summary>
    public void ProcessShowUi(State state, string param)
    {
        switch (state)
        {
            case State.BreakOut:
                NGUITools.SetActive(BreakOutObj, true);
                NGUITools.SetActive(BuildObj, false);
                NGUITools.SetActive(BuildPreListObj, false);
                NGUITools.SetActive(UpgradeObj, false);
                InitBreakOut();
                break;
            case State.Build:
                NGUITools.SetActive(BreakOutObj, false);
                NGUITools.SetActive(BuildObj, true);
                NGUITools.SetActive(BuildPreListObj, true);
                NGUITools.SetActive(UpgradeObj, false);
                // Reset first so a previous call's id does not carry over. TryParse leaves zero
                // for text that is not a number.
                m_ViewFromTrainId = 0;
                if (!string.IsNullOrEmpty(param))
                {
                    int.TryParse(param, out m_ViewFromTrainId);
                }
                InitRebuildUI();
                break;
            case State.Upgrade:
                NGUITools.SetActive(BreakOutObj, false);
                NGUITools.SetActive(BuildObj, false);
                NGUITools.SetActive(BuildPreListObj, false);
                NGUITools.SetActive(UpgradeObj, true);
                InitUpgrade();
                break;
        }
    }

    /// <summary>
    /// Fills the Build panel for the foothold that UiSlgManager.Active.CFH points at. It resets the
    /// view to the requirement list, selects the first candidate, hides every list slot and
    /// schedules the delayed model layout.
    /// </summary>
    public void InitRebuildUI()
    {
        if (UiSlgManager.Active.CFH)
        {
            ClientFoothold cfh = UiSlgManager.Active.CFH;

            if (cfh != null)
            {
                Rebuild_Warning.SetActive(false);   //warning

                DemolishEffect.SetActive(false);

                Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(cfh.data.m_currentBuildId);
                Tab_BuildRelationship buildOperateData = DataTables.GetSlgBuildOperateData(cfh.data.m_currentBuildId);

                // Always opens on the requirement view, with the description panel hidden.
                IsShowSelectDetail = false;
                NGUITools.SetActive(Panel_Building_Description.transform.parent.gameObject, IsShowSelectDetail);
                NGUITools.SetActive(Panel_Building_Requirement, !IsShowSelectDetail);

                // Concatenating with the empty string turns the integer level into label text.
                Rebuild_Level.text = string.Empty + buildingBaseData.Level;
                if (buildOperateData != null)
                {
                    // Level badge and level text are only shown when this building has an upgrade
                    // target, meaning LevelUp is above zero. Without a relationship row, both keep
                    // their previous visibility.
                    NGUITools.SetActive(Rebuild_BuildLevelBG, buildOperateData.LevelUp > 0);
                    NGUITools.SetActive(Rebuild_Level.gameObject, buildOperateData.LevelUp > 0);
                }

                Rebuild_Name.text = Global.GetString(buildingBaseData.Name);
                // Must run before UpdateRebuildSelectContent, which indexes this list and returns
                // silently while it is null.
                rebuildList = UiSlgBuildManager.GetRebuildItems(cfh);
                // "1" is one-based, so it selects rebuildList[0]. An empty list leaves the
                // selection widgets untouched.
                UpdateRebuildSelectContent("1");
                // Slots are hidden at once, and the delayed pass shows and fills them about 0.1 s
                // later.
                HideRebuildShowListUI();
                DelayInitRebuildShowListUI();

                // Re-lays out the list when the resolution changes. DestroyInstanceBuildList
                // removes this handler when the panel closes.
                UIManager.ResolutionChange += DelayInitRebuildShowListUI;

                // A player counts as VIP when the highest build-cooldown privilege id is above
                // zero. This only toggles the VIP marker in the cooldown grid.
                bool isVIP = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.BuildCd) > 0;
                NGUITools.SetActive(Rebuild_CD_VIP, isVIP);
                Rebuild_CD_Grid.Reposition();
            }
        }
    }

    public void UpdateRebuildSelectContent(string indexStr)
    {
        UpdateRebuildSelectContent(indexStr, true);
    }

    /// <summary>
    /// Takes a one-based index as text, so "3" selects rebuildList[2]. int.Parse throws on text
    /// that is not a number, and an index outside the list returns before any widget changes. When
    /// showBuildUI is false, the labels refresh but the OK and NO buttons keep their visibility.
    /// </summary>
    public void UpdateRebuildSelectContent(string indexStr, bool showBuildUI)
    {
        int index = int.Parse(indexStr);
        index--;
        if (rebuildList == null || index < 0 || index >= rebuildList.Count)
        {
            return;
        }

        int id = rebuildList[index];

        Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(id);

        string text = string.Empty;
        string needLvlTxt = string.Empty;
        // Starts true and is passed by reference into GetConditionText. Its final value decides
        // the command label text and which button may appear.
        bool BuildCdOk = true;
        int curNum = 0;
        int limitNum = 0;
        // The rebuild flag routes resource widgets to the Rebuild slots and enables the class,
        // genus and special limit checks. Those checks also fill curNum and limitNum for the limit
        // label.
        bool hc = GetConditionText(id, out text, out needLvlTxt, true, UiSlgManager.Active.CFH, ref BuildCdOk, ref curNum, ref limitNum);

        Rebuild_TargetName.text = Global.GetString(buildingBaseData.Name);
        Rebuild_SelectContent.text = text;
        Rebuild_LimitUnlock.text = needLvlTxt;
        Panel_Building_Description.text = Global.GetString(buildingBaseData.TipsID);
        // The label's own localized text is the format, with curNum and limitNum filling its two
        // placeholders.
        Rebuild_Limit.text = string.Format(LabelString.GetString(Rebuild_Limit), curNum, limitNum);

        // The limit row sits two levels up in a grid. The row's visibility and the grid's X
        // position depend on the foothold's current building, not the selected candidate.
        Transform LimitTrans = Rebuild_Limit.transform.parent.parent;
        Tab_BuildingBase m_building = TableManager.GetBuildingBaseByID(UiSlgManager.Active.CFH.data.m_currentBuildId);
        List<NwArmyTroop> m_typeArmyTroopList = LobbyNetworkManager.playerArmyTroop.GetRecruitEnableArmyTroopList();
        bool isExist = false;
        foreach (var item in m_typeArmyTroopList)
        {
            Tab_UnitAttribute tab_unit = TableManager.GetUnitAttributeByID(item.m_UnitAttributeid);
            if (tab_unit.DBSaveId == buildingBaseData.DbIndex)
            {
                isExist = true;
                break;
            }
        }
        // DbIndex zero on the current building shows the limit row with the grid at x 192. Any
        // other value hides it and moves the grid to x 220. Setting repositionNow makes the grid
        // lay itself out again.
        if (m_building.DbIndex == 0)
        {
            Rebuild_Limit.transform.parent.gameObject.SetActive(true);
            LimitTrans.localPosition = new Vector3(192, LimitTrans.localPosition.y, LimitTrans.localPosition.z);
        }
        else
        {
            Rebuild_Limit.transform.parent.gameObject.SetActive(false);
            LimitTrans.localPosition = new Vector3(220, LimitTrans.localPosition.y, LimitTrans.localPosition.z);
        }
        LimitTrans.GetComponent<UIGrid>().repositionNow = true;
        // Unity's overloaded truth test skips labels that are unassigned or destroyed.
        if (Rebuild_Command_Yes)
        {
            Rebuild_Command_Yes.text = string.Empty;
            // While the cooldown is not satisfied, both command labels show the remaining build
            // cooldown as a time string in neutral white. Otherwise they show the localized
            // confirm text in gold.
            if (!BuildCdOk)
            {
                Rebuild_Command_Yes.text = GlobalFunction.GetTimeStr(GlobalFunction.GetBuildCd());
                Rebuild_Command_Yes.color = DataTables.GameConst.Color_White_Neutral;
            }
            else
            {
                Rebuild_Command_Yes.text = Global.GetString(396);
                Rebuild_Command_Yes.color = DataTables.GameConst.Color_Gloden_Positive;
            }
        }

        if (Rebuild_Command_No)
        {
            Rebuild_Command_No.text = string.Empty;
            if (!BuildCdOk)
            {
                Rebuild_Command_No.text = GlobalFunction.GetTimeStr(GlobalFunction.GetBuildCd());
                Rebuild_Command_No.color = DataTables.GameConst.Color_White_Neutral;
            }
            else
            {
                Rebuild_Command_No.text = Global.GetString(396);
                Rebuild_Command_No.color = DataTables.GameConst.Color_Gloden_Positive;
            }
        }
        if (showBuildUI)
        {
            // A true result means the build can go ahead or can be bought. Only then is the OK
            // button offered, and otherwise the NO button is. Either button appears only when the
            // cooldown check passed.
            if (hc)
            {
                NGUITools.SetActive(Rebuild_BUTTON_OK, BuildCdOk);
                NGUITools.SetActive(Rebuild_BUTTON_NO, false);
            }
            else
            {
                NGUITools.SetActive(Rebuild_BUTTON_OK, false);
                NGUITools.SetActive(Rebuild_BUTTON_NO, BuildCdOk);
            }
        }


        // Recorded only after a valid index, so RefreshUI and the confirm handlers always refer to
        // an entry that really was displayed.
        SelectRebuildId = id;
        SelectRebuildIndex = index;

        // The chosen model's own scale is reset to one and its animation stopped. The screen
        // scaling lives on the model's parent holder, so this does not undo the layout.
        if (index >= 0 && RebuildBuildingList.Count > index)
        {
            RebuildBuildingList[index].transform.localScale = Vector3.one;
            if (RebuildBuildingList[index].animation != null)
            {
                RebuildBuildingList[index].animation.Stop();
            }
        }

    }
    /// <summary>
    /// Paints the cost slots for a building id and returns whether the player can pay everything
    /// now. A positive currency cost replaces all resource costs and uses only the first slot.
    /// Otherwise each of the three resource slots appears only for a positive type and turns red
    /// when short. A positive build time then takes over the third slot for the cooldown. Missing
    /// table rows return false and leave the slots untouched.
    /// </summary>
    public bool CheckBuildResOK(int buildID, GameObject RES1, GameObject RES2, GameObject RES3)
    {
        string RedHex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Red_Negative);
        string GreenHex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive);
        string Hex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_White_Neutral);
        bool isTrue = true;
        Tab_BuildConsumption buildCdtData = DataTables.GetSlgBuildConditionData(buildID);
        if (buildCdtData == null)
        {
            return false;
        }
        Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(buildID);
        if (buildingBaseData == null)
        {
            return false;
        }
        // Currency path: the first slot shows the cost in white when affordable and in red
        // otherwise, and the other two slots are hidden. The cooldown is not checked on this path.
        if (buildCdtData.IapCost > 0)
        {
            int nowHc = LobbyNetworkManager.playerInfo.GetHc();
            if (nowHc >= buildCdtData.IapCost)
            {
                SetBuildResUI(RES1, PlayerRes.RES_TYPE.HC, buildCdtData.IapCost, Hex);
            }
            else
            {
                SetBuildResUI(RES1, PlayerRes.RES_TYPE.HC, buildCdtData.IapCost, RedHex);
                isTrue = false;
            }
            NGUITools.SetActive(RES2, false);
            NGUITools.SetActive(RES3, false);
        }
        else
        {
            // Type and amount come from three parallel columns. A type of zero or below means the
            // column is unused.
            int res1 = buildCdtData.GetResbyIndex(0);
            int res2 = buildCdtData.GetResbyIndex(1);
            int res3 = buildCdtData.GetResbyIndex(2);
            int res1Num = buildCdtData.GetQuantitybyIndex(0);
            int res2Num = buildCdtData.GetQuantitybyIndex(1);
            int res3Num = buildCdtData.GetQuantitybyIndex(2);
            if (res1 > 0)
            {
                if (m_playerRes.GetResNum((PlayerRes.RES_TYPE)res1) >= res1Num)
                {
                    SetBuildResUI(RES1, (PlayerRes.RES_TYPE)res1, res1Num, Hex);
                }
                else
                {
                    SetBuildResUI(RES1, (PlayerRes.RES_TYPE)res1, res1Num, RedHex);
                    isTrue = false;
                }
            }
            else
            {
                NGUITools.SetActive(RES1, false);
            }
            if (res2 > 0)
            {
                if (m_playerRes.GetResNum((PlayerRes.RES_TYPE)res2) >= res2Num)
                {
                    SetBuildResUI(RES2, (PlayerRes.RES_TYPE)res2, res2Num, Hex);
                }
                else
                {
                    SetBuildResUI(RES2, (PlayerRes.RES_TYPE)res2, res2Num, RedHex);
                    isTrue = false;
                }
            }
            else
            {
                NGUITools.SetActive(RES2, false);
            }
            if (res3 > 0)
            {
                if (m_playerRes.GetResNum((PlayerRes.RES_TYPE)res3) >= res3Num)
                {
                    SetBuildResUI(RES3, (PlayerRes.RES_TYPE)res3, res3Num, Hex);
                }
                else
                {
                    SetBuildResUI(RES3, (PlayerRes.RES_TYPE)res3, res3Num, RedHex);
                    isTrue = false;
                }
            }
            else
            {
                NGUITools.SetActive(RES3, false);
            }
            // The cooldown slot reuses the third resource slot and overwrites anything a third
            // resource wrote there.
            if (buildCdtData.BuildTime > 0)
            {
                bool isVIP = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.BuildCd) > 0;
                float val = 0.0f;
                bool needFix = LobbyNetworkManager.playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.BuildCd, ref val);
                // A privilege discount shrinks the build time, rounded up and never below one.
                // With BuildTime 100 and a discount of 0.25 the cooldown is 75. With a discount of
                // 1 the ceiling is 0, which Max raises to 1.
                int buildCd = Mathf.Max(1, needFix ? Mathf.CeilToInt(buildCdtData.BuildTime * (1f - val)) : buildCdtData.BuildTime);
                // Passes when the player's current cooldown pool is at least the needed value. A
                // failure here also fails the whole check.
                bool BuildCdOk = (LobbyNetworkManager.playerMisc.GetCurrentBuildCdTime() >= buildCd);
                isTrue = isTrue && BuildCdOk;
                UILabel res3label = RES3.transform.FindChild("Num").GetComponent<UILabel>();
                // Green for a VIP who can pay, white for anyone else who can pay, red when short.
                // "[-]" closes the NGUI colour tag opened by the hex prefix.
                res3label.text = (BuildCdOk ? (isVIP ? GreenHex : Hex) : RedHex) + buildCd + "[-]";
                NGUITools.SetActive(RES3, true);

                // Exactly one of the plain and VIP cooldown icons is shown.
                GameObject resIcon = RES3.transform.FindChild("Icon").gameObject;
                GameObject resVipIcon = RES3.transform.FindChild("Icon_VIP").gameObject;
                NGUITools.SetActive(resIcon, !isVIP);
                NGUITools.SetActive(resVipIcon, isVIP);
            }
            else
            {
                NGUITools.SetActive(RES3, false);
            }
        }

        // Requests a layout of the grid holding the three slots, because hidden slots change its
        // spacing.
        RES3.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        return isTrue;
    }
    /// <summary>
    /// Checks, in order, core city level, lord level, two achievements, a required building kind
    /// and level, then the class, genus and special limits for rebuilds only, and finally cost.
    /// Every failure clears the result and overwrites disableMsg, so the last failure wins. The
    /// Upgrade-only widgets change only when isRebuild is false, but the lord badge and both
    /// achievement panels are painted in either mode. It returns true when all checks pass or when
    /// only the cost failed, and needHCBuy tells those two cases apart.
    /// </summary>
    public bool GetConditionText(int id, out string text, out string needLvlTxt, bool isRebuild, ClientFoothold cfh, ref bool BuildCdOk, ref int curNum, ref int limitNum)
    {
        Tab_BuildConsumption buildCdtData = DataTables.GetSlgBuildConditionData(id);

        // Cleared before any early return, so callers always get empty strings when a table row is
        // missing.
        text = string.Empty;
        needLvlTxt = string.Empty;
        if (buildCdtData == null)
        {
            return false;
        }
        Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(id);
        if (buildingBaseData == null)
        {
            return false;
        }
        string RedHex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Red_Negative);
        string GreenHex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive);
        string Hex = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_White_Neutral);
        bool isTrue = true;

        int coreLvl = buildCdtData.CoreBuildingLV;
        int prestige = buildCdtData.Prestige;
        // Stored in fields so that later button presses know which achievements the shown row
        // requires.
        m_CurAchievementId1 = buildCdtData.GetAchievementbyIndex(0);
        m_CurAchievementId2 = buildCdtData.GetAchievementbyIndex(1);

        // The Need columns hold building kinds, which are compared against Kind in
        // CheckPreBuildAndLevel. The BuildID columns are only used to look up a display name.
        int needBuild1 = buildCdtData.GetNeedbyIndex(0);
        int needBuild2 = buildCdtData.GetNeedbyIndex(1);

        string needBuild1Name = string.Empty;
        string needBuild2Name = string.Empty;
        if (needBuild1 > 0)
        {
            needBuild1Name = Global.GetString(DataTables.GetSlgBuildBaseData(buildCdtData.GetBuildIDbyIndex(0)).Name);
        }
        if (needBuild2 > 0)
        {
            needBuild2Name = Global.GetString(DataTables.GetSlgBuildBaseData(buildCdtData.GetBuildIDbyIndex(1)).Name);
        }

        int need1Level = buildCdtData.GetLevelbyIndex(0);
        int need2Level = buildCdtData.GetLevelbyIndex(1);
        int curClass = buildingBaseData.Class;
        int curGenus = buildingBaseData.Genus;
        int curClassLimit = buildingBaseData.ClassLimit;
        int curGenusLimit = buildingBaseData.GenusLimit;
        int curKind = buildingBaseData.Kind;

        // GetCityLevel returns 0 when no city foothold is found, so any positive core level
        // requirement then fails.
        if (coreLvl > 0)
        {
            if (GetCityLevel() >= coreLvl)
            {
                // "%1" is replaced by the level wrapped in a colour tag. For example, a required
                // level 5 met by the city becomes the green hex prefix, then 5, then "[-]". Each
                // core line ends with a newline.
                text += Global.GetString(752).Replace("%1", GreenHex + coreLvl + "[-]") + "\n";
                if (!isRebuild)
                {
                    NGUITools.SetActive(Upgrad_PreLv1.transform.parent.gameObject, true);
                    Upgrad_PreLv1.text = Global.GetString(755).Replace("%1", GreenHex + coreLvl + "[-]");
                }
            }
            else
            {
                text += Global.GetString(752).Replace("%1", RedHex + coreLvl + "[-]") + "\n";
                if (!isRebuild)
                {
                    NGUITools.SetActive(Upgrad_PreLv1.transform.parent.gameObject, true);
                    Upgrad_PreLv1.text = Global.GetString(755).Replace("%1", RedHex + coreLvl + "[-]");
                }

                isTrue = false;
                disableMsg = string.Format(Global.GetString(4712), coreLvl);
            }
        }
        else
        {
            if (!isRebuild)
            {
                NGUITools.SetActive(Upgrad_PreLv1.transform.parent.gameObject, false);
            }
        }
        // The lord badge is activated whenever a prestige requirement exists, in both modes. It is
        // hidden only in Upgrade mode when there is none.
        if (prestige > 0)
        {
            Upgrad_LordLvlFlag.SetActive(true);
            UILabel Upgrad_LordLvlFlag_lv = Upgrad_LordLvlFlag.transform.FindChild("Lord/LV_Label").GetComponent<UILabel>();
            UILabel Upgrad_LordLvlFlag_rep = Upgrad_LordLvlFlag.transform.FindChild("Lord/Reputation_Label").GetComponent<UILabel>();

            Upgrad_LordLvlFlag_lv.text = prestige.ToString();
            // The badge number turns red only when the lord level is below the requirement. An
            // equal level counts as met.
            if (m_playerInfo.GetLordLevel() < prestige)
            {
                Upgrad_LordLvlFlag_lv.color = DataTables.GameConst.Color_Red_Negative;
            }
            else
            {
                Upgrad_LordLvlFlag_lv.color = DataTables.GameConst.Color_Green_Positive;
            }

            if (m_playerInfo.GetLordLevel() >= prestige)
            {

                // The prestige line is appended without a trailing newline, so the next appended
                // line continues on the same line of text.
                text += string.Format(Global.GetString(754), GreenHex + prestige + "[-]");
                if (!isRebuild)
                {
                    Upgrad_LordLevel.text = string.Format(Global.GetString(754), (GreenHex + prestige + "[-]"));
                }

            }
            else
            {

                text += string.Format(Global.GetString(754), RedHex + prestige + "[-]");
                if (!isRebuild)
                {
                    Upgrad_LordLevel.text = string.Format(Global.GetString(754), (RedHex + prestige + "[-]"));
                }
                isTrue = false;
                disableMsg = string.Format(Global.GetString(4711), prestige);
            }
        }
        else
        {
            if (!isRebuild)
            {
                Upgrad_LordLvlFlag.SetActive(false);
            }
        }
        if (m_CurAchievementId1 > 0)
        {
            // The count is decremented so star i is lit when i is below the returned count. A
            // count of 2 lights stars 0 and 1, and a count of 0 lights none.
            int starCount = UIPlayerAchievementItem.AchievementStarAchievementId(m_CurAchievementId1);

            Tab_Achievements TabAchievement = TableManager.GetAchievementsByID(m_CurAchievementId1);
            Archievement_1_Name.text = Global.GetString(TabAchievement.AchievementName);

            starCount -= 1;//star start from 0
            for (int i = 0; i < Archievement_1_List.Count; i++)
            {
                if (i <= starCount)
                {
                    Archievement_1_List[i].transform.FindChild("Star Enable").gameObject.SetActive(true);
                    Archievement_1_List[i].transform.FindChild("Star Disable").gameObject.SetActive(false);
                }
                else
                {
                    Archievement_1_List[i].transform.FindChild("Star Enable").gameObject.SetActive(false);
                    Archievement_1_List[i].transform.FindChild("Star Disable").gameObject.SetActive(true);
                }
            }
            // A finished achievement shows the check mark and disables the button's collider and
            // tween. An unfinished one keeps the button clickable and pulsing, and blocks the
            // action.
            if (PlayerAchievement.Inst.IsFinishedAchievement(m_CurAchievementId1))
            {
                Archievement_1_CheckMark.SetActive(true);
                Achievement_1_Button.collider.enabled = false;
                Achievement_1_Button_Tween.Reset();
                Achievement_1_Button_Tween.enabled = false;
            }
            else
            {
                Archievement_1_CheckMark.SetActive(false);
                Achievement_1_Button.collider.enabled = true;
                Achievement_1_Button_Tween.enabled = true;
                isTrue = false;
                disableMsg = Global.GetString(4715);
            }
            Archievement_1_Panle.SetActive(true);
        }
        else
        {
            Archievement_1_Panle.SetActive(false);
        }

        // Same handling as the first achievement, applied to the second widget set.
        if (m_CurAchievementId2 > 0)
        {
            int starCount = UIPlayerAchievementItem.AchievementStarAchievementId(m_CurAchievementId2);

            Tab_Achievements TabAchievement = TableManager.GetAchievementsByID(m_CurAchievementId2);
            Archievement_2_Name.text = Global.GetString(TabAchievement.AchievementName);

            starCount -= 1;//star start from 0
            for (int i = 0; i < Archievement_2_List.Count; i++)
            {
                if (i <= starCount)
                {
                    Archievement_2_List[i].transform.FindChild("Star Enable").gameObject.SetActive(true);
                    Archievement_2_List[i].transform.FindChild("Star Disable").gameObject.SetActive(false);
                }
                else
                {
                    Archievement_2_List[i].transform.FindChild("Star Enable").gameObject.SetActive(false);
                    Archievement_2_List[i].transform.FindChild("Star Disable").gameObject.SetActive(true);
                }
            }
            if (PlayerAchievement.Inst.IsFinishedAchievement(m_CurAchievementId2))
            {
                Archievement_2_CheckMark.SetActive(true);
                Achievement_2_Button.collider.enabled = false;
                Achievement_2_Button_Tween.Reset();
                Achievement_2_Button_Tween.enabled = false;
            }
            else
            {
                Archievement_2_CheckMark.SetActive(false);
                Achievement_2_Button.collider.enabled = true;
                Achievement_2_Button_Tween.enabled = true;
                isTrue = false;
                disableMsg = Global.GetString(4715);
            }
            Archievement_2_Panle.SetActive(true);
        }
        else
        {
            Archievement_2_Panle.SetActive(false);
        }

        // Achievement panels share a grid, so hiding one needs a relayout.
        Archievement_1_Panle.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        if (needBuild1 > 0)
        {
            // Only the first required kind is tested here. The name is green if any foothold has
            // that kind, while the level number is green only when such a building also reaches
            // the level.
            if (CheckPreBuildAndLevel(needBuild1, need1Level))
            {
                text += Global.GetString(751).Replace("%1", (CheckPreBuild(needBuild1) ? GreenHex : RedHex) + needBuild1Name + "[-]").Replace("%2", GreenHex + need1Level + "[-]") + "\n";
                if (!isRebuild)
                {
                    NGUITools.SetActive(Upgrad_PreLv2.transform.parent.gameObject, true);
                    Upgrad_PreLv2.text = Global.GetString(755).Replace("%1", GreenHex + need1Level + "[-]");

                }

            }
            else
            {

                text += Global.GetString(751).Replace("%1", (CheckPreBuild(needBuild1) ? GreenHex : RedHex) + needBuild1Name + "[-]").Replace("%2", RedHex + need1Level + "[-]") + "\n";
                if (!isRebuild)
                {
                    NGUITools.SetActive(Upgrad_PreLv2.transform.parent.gameObject, true);
                    Upgrad_PreLv2.text = Global.GetString(755).Replace("%1", RedHex + need1Level + "[-]");
                }

                isTrue = false;
                disableMsg = "pre build type1 error!";
            }


        }
        else
        {
            if (!isRebuild)
            {
                NGUITools.SetActive(Upgrad_PreLv2.transform.parent.gameObject, false);
            }
        }

        //class
        if (isRebuild)
        {
            bool startcheck = true;
            if (startcheck && curClassLimit > 0 && !GlobalFunction.CheckBuildClassLimit(curClass, curClassLimit, cfh.data.m_id, true, ref curNum, ref limitNum))
            {
                text = Global.GetString(756);
                isTrue = false;
                startcheck = false;
                disableMsg = Global.GetString(4716);
            }
            if (startcheck && curGenusLimit > 0 && !GlobalFunction.CheckBuildGenusLimit(curGenus, curGenusLimit, cfh.data.m_id, false, ref curNum, ref limitNum))
            {
                text = Global.GetString(756);
                isTrue = false;
                startcheck = false;
                disableMsg = Global.GetString(4716);
            }
            if (startcheck)
            {
                //Recruit building
                int specialLimitLevel = 0;
                int specialCurBuildingId = 0;
                // Only one of the special checks can apply, namely the one whose kind matches the
                // candidate. When the helper reports a positive level, needLvlTxt names the
                // building with specialCurBuildingId and that level. curNum and limitNum are taken
                // from this call, replacing any values from the class or genus checks.
                if (curKind == DataTables.GameConst.RecruitBuildingKind && !GlobalFunction.CheckBuildSpecialimit(8, DataTables.GameConst.RecruitBuildingKind, ref curNum, ref limitNum, ref specialLimitLevel, ref specialCurBuildingId))
                {
                    if (specialLimitLevel > 0)
                    {
                        Tab_BuildingBase lvl1BuildBase = DataTables.GetSlgBuildBaseData(specialCurBuildingId);
                        needLvlTxt = string.Format(Global.GetString(412), Global.GetString(lvl1BuildBase.Name), specialLimitLevel);
                    }
                    text = Global.GetString(756);
                    isTrue = false;
                    startcheck = false;
                    disableMsg = Global.GetString(4716);
                }
                //Mine building
                if (curKind == DataTables.GameConst.MineBuildingKind && !GlobalFunction.CheckBuildSpecialimit(9, DataTables.GameConst.MineBuildingKind, ref curNum, ref limitNum, ref specialLimitLevel, ref specialCurBuildingId))
                {
                    if (specialLimitLevel > 0)
                    {
                        Tab_BuildingBase lvl1BuildBase = DataTables.GetSlgBuildBaseData(specialCurBuildingId);
                        needLvlTxt = string.Format(Global.GetString(412), Global.GetString(lvl1BuildBase.Name), specialLimitLevel);
                    }
                    text = Global.GetString(756);
                    isTrue = false;
                    startcheck = false;
                    disableMsg = Global.GetString(4716);
                }
                //City building
                if (curKind == DataTables.GameConst.TownBuildingKind && !GlobalFunction.CheckBuildSpecialimit(10, DataTables.GameConst.TownBuildingKind, ref curNum, ref limitNum, ref specialLimitLevel, ref specialCurBuildingId))
                {
                    if (specialLimitLevel > 0)
                    {
                        Tab_BuildingBase lvl1BuildBase = DataTables.GetSlgBuildBaseData(specialCurBuildingId);
                        needLvlTxt = string.Format(Global.GetString(412), Global.GetString(lvl1BuildBase.Name), specialLimitLevel);
                    }
                    text = Global.GetString(756);
                    isTrue = false;
                    startcheck = false;
                    disableMsg = Global.GetString(4716);
                }

            }

        }

        // Cost widgets are chosen by mode, so CheckBuildResOK paints either the Rebuild or the
        // Upgrade slots.
        GameObject goTo_RES1;
        GameObject goTo_RES2;
        GameObject goTo_RES3;
        if (isRebuild)
        {
            goTo_RES1 = Rebuild_RES1;
            goTo_RES2 = Rebuild_RES2;
            goTo_RES3 = Rebuild_RES3;
        }
        else
        {
            goTo_RES1 = Upgrad_RES1;
            goTo_RES2 = Upgrad_RES2;
            goTo_RES3 = Upgrad_RES3;
        }
        // Snapshot taken before the cost check. For example, if the lord level fails and the wood
        // also falls short, wasIsTrue is false, so needHCBuy stays false and the call returns
        // false. If only the wood falls short, needHCBuy becomes true and the call returns true.
        bool wasIsTrue = isTrue;
        needHCBuy = false;
        if (!CheckBuildResOK(id, goTo_RES1, goTo_RES2, goTo_RES3))
        {
            isTrue = false;
            if (wasIsTrue)
            {
                needHCBuy = true;
            }
        }


        return (isTrue || needHCBuy);
    }

    /// <summary>
    /// Repaints the panel for the stored state. Build reselects the current index, Upgrade refills
    /// the whole panel, and BreakOut has nothing to refresh.
    /// </summary>
    public void RefreshUI(bool showBuildUI = true)
    {
        if (GetState() == State.Build)
        {
            UpdateRebuildSelectContent("" + (SelectRebuildIndex + 1), showBuildUI);
        }
        else if (GetState() == State.Upgrade)
        {
            InitUpgrade(showBuildUI);
        }
        else if (GetState() == State.BreakOut)
        {

        }
    }
    /// <summary>
    /// Sets the slot's icon from the resource type and writes the amount wrapped in the given
    /// colour tag, then shows the slot. A type outside the five cases keeps whatever sprite the
    /// icon already had. The slot must have children named "Icon" and "Num".
    /// </summary>
    public void SetBuildResUI(GameObject go, PlayerRes.RES_TYPE type, int num, string color)
    {
        UISprite Icon = go.transform.FindChild("Icon").GetComponent<UISprite>();
        UILabel Num = go.transform.FindChild("Num").GetComponent<UILabel>();
        switch (type)
        {
            case PlayerRes.RES_TYPE.GOLD:
                Icon.spriteName = "Icon_Gold";
                break;
            case PlayerRes.RES_TYPE.METAL:
                Icon.spriteName = "Icon_Metal";
                break;
            case PlayerRes.RES_TYPE.WOOD:
                Icon.spriteName = "Icon_Wood";
                break;
            case PlayerRes.RES_TYPE.STONE:
                Icon.spriteName = "Icon_Ston";
                break;
            case PlayerRes.RES_TYPE.HC:
                Icon.spriteName = "Icon_Diamond";
                break;
        }
        Num.text = color + num + "[-]";
        NGUITools.SetActive(go, true);
    }
    /// <summary>
    /// Toggles between the description and the requirement view, but only after a candidate has
    /// been selected. Switching back calls UpdateRebuildSelectContent again, which also
    /// re-evaluates the OK and NO buttons.
    /// </summary>
    public void ShowSelectReBuildDetail()
    {
        if (SelectRebuildId > 0 && SelectRebuildIndex >= 0)
        {
            IsShowSelectDetail = !IsShowSelectDetail;

            if (IsShowSelectDetail)
            {
                Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(SelectRebuildId);
                if (buildingBaseData != null)
                {
                    Panel_Building_Description.text = Global.GetString(buildingBaseData.TipsID);
                }
            }
            else
            {
                UpdateRebuildSelectContent("" + (SelectRebuildIndex + 1));
            }



            NGUITools.SetActive(Panel_Building_Description.transform.parent.gameObject, IsShowSelectDetail);
            NGUITools.SetActive(Panel_Building_Requirement, !IsShowSelectDetail);
        }
    }
    /// <summary>
    /// Hides every list slot along with its animation, tag, bar and lock markers. Each slot must
    /// contain all five child paths, because a failed FindChild returns null and the following
    /// .gameObject access throws.
    /// </summary>
    public void HideRebuildShowListUI()
    {
        int allCount = Rebuild_ShowList.transform.GetChildCount();
        for (int i = 0; i < allCount; i++)
        {
            Transform tempTrans = Rebuild_ShowList.transform.GetChild(i);
            NGUITools.SetActive(tempTrans.gameObject, false);

            GameObject shining_Anim_Go = tempTrans.FindChild("Shinning Anim").gameObject;
            GameObject boostGo = tempTrans.FindChild("CheckmarkGroup/Tag/Boost").gameObject;
            GameObject exclusiveGo = tempTrans.FindChild("CheckmarkGroup/Tag/Exclusive").gameObject;
            GameObject dwarfGo = tempTrans.FindChild("DwarfBar").gameObject;
            GameObject lockGo = tempTrans.FindChild("Lock").gameObject;

            shining_Anim_Go.SetActive(false);
            boostGo.SetActive(false);
            exclusiveGo.SetActive(false);
            dwarfGo.SetActive(false);
            lockGo.SetActive(false);
        }
    }

    /// <summary>
    /// Invoke resolves the method by name after 0.1 s, so renaming InitRebuildShowListUI breaks
    /// this call silently.
    /// </summary>
    public void DelayInitRebuildShowListUI()
    {
        Invoke("InitRebuildShowListUI", 0.1f);
    }

    /// <summary>
    /// Lays out the candidate list. Each slot up to the slot count is either filled with a model
    /// and tags for rebuildList[i] or hidden. Candidates beyond the number of slots are never
    /// shown. Then the current building's model is placed, the train-requested candidate is
    /// selected if present, and the drag camera is reset.
    /// </summary>
    public void InitRebuildShowListUI()
    {
        if (UiSlgManager.Active.CFH)
        {
            bool isShowBoost = false;
            ClientFoothold cfh = UiSlgManager.Active.CFH;

            if (InstanceBuildList == null)
            {
                InstanceBuildList = new GameObject();
            }
            InstanceBuildList.transform.position = Vector3.zero;
            InstanceBuildList.name = "InstanceBuildList";

            rebuildList = UiSlgBuildManager.GetRebuildItems(cfh);

            // cur is the number of candidates and max the number of slots. Only indexes below both
            // get a model.
            int cur = rebuildList.Count;
            int max = Rebuild_ShowList.transform.childCount;
            bool noExist = false;
            // An empty cache at the start means this pass must instantiate every candidate model.
            if (RebuildBuildingList.Count == 0)
            {
                noExist = true;
            }
            GameObject RebuildBuildingPrefab = null;
            //First Loading all
            float resolutionRatio = Global.UiNeedScale ? GlobalFunction.GetResolutionRatio() : 1;
            float curHeight = BuildPreListObj.GetComponent<UIRoot>().activeHeight;
            float realScale = 768f / curHeight;
            realScale *= resolutionRatio;

            int defaultSelectId = 0;
            UICheckbox buildingItem = null;
            for (int i = 0; i < max; i++)
            {
                Transform Content = Rebuild_ShowList.transform.GetChild(i);
                Content.collider.enabled = true;
                // Slots are stacked 175 units apart, scaled by the ratio. At ratio 1, slot 0 sits
                // at y -90 and slot 2 at y -440.
                Content.localScale = new Vector3(1.0f * resolutionRatio, 1.0f * resolutionRatio, 1.0f);

                Content.localPosition = new Vector3(90, -90 - i * 175 * resolutionRatio, 0);

                UICheckbox isChecked = Content.GetComponent<UICheckbox>();
                // Every slot starts unchecked. Slot 0 is the default pick unless a later slot
                // matches the train id, and the chosen checkbox is checked once after the loop.
                isChecked.isChecked = false;


                if (i == 0)
                {
                    buildingItem = isChecked;
                }
                if (i < cur)
                {
                    Tab_BuildingBase data = DataTables.GetSlgBuildBaseData(rebuildList[i]);

                    // With an empty starting cache, each candidate loads its prefab through the
                    // icon's resource path and caches the instance with its prefab scale.
                    if (noExist || i > RebuildBuildingList.Count)
                    {
                        Tab_SLGResouces res = TableManager.GetSLGResoucesByID(data.Icon);
                        RebuildBuildingPrefab = (GameObject)Resources.Load(res.Path);
                        GameObject NewBuild = (GameObject)Instantiate(RebuildBuildingPrefab);
                        RebuildBuildingList.Add(NewBuild);
                        RebuildBuildingListScale.Add(NewBuild.transform.localScale);
                    }
                    // A new scale holder is added under the root on each pass. The holder carries
                    // prefab scale times realScale, and the model's own scale is reset to one and
                    // placed at the slot's world position.
                    GameObject go = NGUITools.AddChild(InstanceBuildList);
                    go.name = "ParentForScale" + i.ToString("00");
                    RebuildBuildingList[i].transform.parent = go.transform;
                    go.transform.localScale = RebuildBuildingListScale[i] * realScale;
                    if (RebuildBuildingList[i].animation != null)
                    {
                        RebuildBuildingList[i].animation.Stop();
                    }
                    RebuildBuildingList[i].transform.position = Content.position;
                    RebuildBuildingList[i].transform.localScale = Vector3.one;


                    NGUITools.SetActive(Content.gameObject, true);

                    GameObject shining_Anim_Go = Content.FindChild("Shinning Anim").gameObject;
                    GameObject boostGo = Content.FindChild("CheckmarkGroup/Tag/Boost").gameObject;
                    GameObject exclusiveGo = Content.FindChild("CheckmarkGroup/Tag/Exclusive").gameObject;
                    GameObject newIconGo = Content.FindChild("New").gameObject;
                    GameObject lockGo = Content.FindChild("Lock").gameObject;
                    GameObject dwarfGo = Content.FindChild("DwarfBar").gameObject;
                    GameObject builtGo = Content.FindChild("Built").gameObject;


                    // The Built tag needs two things: the foothold's current building has a
                    // nonzero DbIndex, and some troop that can be recruited has a DBSaveId equal
                    // to this candidate's DbIndex.
                    Tab_BuildingBase TabBuilding = TableManager.GetBuildingBaseByID(UiSlgManager.Active.CFH.data.m_currentBuildId);
                    List<NwArmyTroop> m_typeArmyTroopList = LobbyNetworkManager.playerArmyTroop.GetRecruitEnableArmyTroopList();
                    bool isExist = false;
                    foreach (var item in m_typeArmyTroopList)
                    {
                        Tab_UnitAttribute tab_unit = TableManager.GetUnitAttributeByID(item.m_UnitAttributeid);
                        if (tab_unit.DBSaveId == data.DbIndex)
                        {
                            isExist = true;
                            break;
                        }
                    }

                    builtGo.SetActive(TabBuilding.DbIndex > 0 && isExist);

                    dwarfGo.SetActive(false);
                    // The New icon is suppressed whenever the Built tag is showing.
                    newIconGo.SetActive(!builtGo.activeInHierarchy && LobbyNetworkManager.playerMisc.GetBuildingIsNew(data.ID));


                    //for unlock
                    bool canUnlockBuilding = CanUnlockBuilding(data.ID);
                    bool haveAddNew = false;
                    lockGo.SetActive(canUnlockBuilding && haveAddNew);


                    // Only for candidates that are not of the city kind and whose function row has
                    // FunctionID 1001. The check looks for any linked foothold whose building is
                    // of the town kind.
                    bool isBuildNearCity = false;
                    if (data.Kind != DataTables.GameConst.CityBuildingKind)
                    {
                        Tab_NodeFunction funct = TableManager.GetNodeFunctionByID(data.OtherFunction);
                        if (funct != null && funct.FunctionID == 1001)
                        {
                            foreach (int fid in cfh.data.m_linkFT)
                            {
                                NwFoothold fhData = SlgManager.FindFhDataById(fid);

                                Tab_BuildingBase fhBuildingData = DataTables.GetSlgBuildBaseData(fhData.m_currentBuildId);

                                if (fhBuildingData.Kind == DataTables.GameConst.TownBuildingKind)
                                {
                                    isBuildNearCity = true;
                                    break;
                                }
                            }
                        }
                    }


                    // Tags are considered only while the lock marker is hidden. The near-city case
                    // wins over the kind-based Exclusive tag, and any other candidate gets no tag
                    // or shine.
                    if (!lockGo.activeSelf)
                    {
                        if (isBuildNearCity)
                        {
                            shining_Anim_Go.SetActive(true);
                            boostGo.SetActive(true);
                            exclusiveGo.SetActive(false);
                        }
                        else if (data.Kind == DataTables.GameConst.LoggingBuildingKind ||
                            data.Kind == DataTables.GameConst.MetalBuildingKind ||
                            data.Kind == DataTables.GameConst.TownBuildingKind)
                        {
                            shining_Anim_Go.SetActive(true);
                            boostGo.SetActive(false);
                            exclusiveGo.SetActive(true);
                            isShowBoost = true;
                        }
                        else
                        {
                            shining_Anim_Go.SetActive(false);
                            boostGo.SetActive(false);
                            exclusiveGo.SetActive(false);
                        }
                    }
                    else
                    {
                        shining_Anim_Go.SetActive(false);
                        boostGo.SetActive(false);
                        exclusiveGo.SetActive(false);
                    }



                    // Converted to one-based for UpdateRebuildSelectContent. If several slots
                    // matched, the last one would win.
                    if (data.ID == m_ViewFromTrainId)
                    {
                        defaultSelectId = i + 1;
                        isChecked.isChecked = true;
                        buildingItem = isChecked;
                    }

                }
                else
                {
                    NGUITools.SetActive(Content.gameObject, false);
                }
            }
            if (buildingItem != null)
            {
                buildingItem.isChecked = true;
            }
            // The current building's model is created once and reused. Like the list models, it is
            // parented under the root so that DestroyInstanceBuildList removes it.
            if (RebuildCurBuilding == null)
            {
                Tab_BuildingBase nowBuilding = DataTables.GetSlgBuildBaseData(cfh.data.m_currentBuildId);
                Tab_SLGResouces nowRes = TableManager.GetSLGResoucesByID(nowBuilding.Icon);
                RebuildBuildingPrefab = (GameObject)Resources.Load(nowRes.Path);
                GameObject nowBuild = (GameObject)Instantiate(RebuildBuildingPrefab);
                RebuildCurBuilding = nowBuild;
                RebuildCurBuildingScale = nowBuild.transform.localScale;
            }
            RebuildCurBuilding.transform.position = Rebuild_Model.transform.position;
            RebuildCurBuilding.transform.parent = InstanceBuildList.transform;
            RebuildCurBuilding.transform.localScale = RebuildCurBuildingScale * realScale;


            // Only a train-id match reselects here. Otherwise the content set by InitRebuildUI for
            // the first entry stays.
            if (defaultSelectId > 0)
            {
                UpdateRebuildSelectContent("" + defaultSelectId);
            }


            // The camera is reset after all models are placed, so the bounds constraint sees the
            // final layout. The close button is re-enabled only at this point.
            ResetInstanceBuildList();
            DragCamera.ConstrainToBounds(true);
            Rebuild_BUTTON_CLOSE.collider.enabled = true;
        }
    }

    /// <summary>
    /// Puts the drag camera back at its starting offset and stops any tween by marking it finished.
    /// With a resolution ratio of 2, the Y offset becomes -250.
    /// </summary>
    void ResetInstanceBuildList()
    {
        Vector3 pos = DragCamera.transform.localPosition;
        pos.y = InitDragCameraPosY * GlobalFunction.GetResolutionRatio();
        pos.x = InitDragCameraPosX;
        DragCamera.transform.localPosition = pos;
        moveTime = maxMoveTime;
        DragCamera.Reset();
    }

    /// <summary>
    /// The tween runs while moveTime is below maxMoveTime. Both start at 1, so nothing moves until
    /// StartAutoMoveDrageCamera resets moveTime to zero.
    /// </summary>
    float maxMoveTime = 1f;
    float moveTime = 1f;
    Vector3 moveStartV;
    Vector3 moveTargetV;
    /// <summary>
    /// Tweens the camera's world position from where it is now to pos over maxTime seconds. A
    /// maxTime of zero never moves it, because the update needs maxMoveTime to exceed moveTime.
    /// </summary>
    public void StartAutoMoveDrageCamera(Vector3 pos, float maxTime)
    {
        moveTime = 0;
        moveStartV = DragCamera.transform.position;
        moveTargetV = pos;
        maxMoveTime = maxTime;
    }
    void UpdateDragCamera()
    {
        // Linear interpolation clamped at the end. With maxTime 0.5, the camera is halfway after
        // 0.25 s and stops exactly on the target.
        if (maxMoveTime > moveTime)
        {
            moveTime += Time.deltaTime;
            if (moveTime >= maxMoveTime)
            {
                moveTime = maxMoveTime;
            }

            // Do some updates.
            DragCamera.transform.position = Vector3.Lerp(moveStartV, moveTargetV, moveTime / maxMoveTime);
        }

    }

    /// <summary>
    /// Destroying the root also destroys every model parented under it. Unity then reports the
    /// cached model fields as null, so each init pass creates them again. The list caches are
    /// cleared to match, and all three resolution handlers are unsubscribed.
    /// </summary>
    public void DestroyInstanceBuildList()
    {
        ResetInstanceBuildList();
        Destroy(InstanceBuildList);
        RebuildBuildingList.Clear();
        RebuildBuildingListScale.Clear();
        UIManager.ResolutionChange -= DelayInitRebuildShowListUI;
        UIManager.ResolutionChange -= DelayInitBreakOutShowMode;//BreakOut
        UIManager.ResolutionChange -= DelayInitUpgradeShowMode;

    }

    /// <summary>
    /// Collects the twenty RB columns of the current building's relationship row and skips ids of
    /// zero or below. A candidate with a positive DbIndex is dropped when the other footholds,
    /// excluding this one, already hold at least ClassLimit buildings of its class. For example,
    /// with ClassLimit 2 and two other footholds of that class it is excluded. Column order and
    /// duplicates are kept, and a null foothold or a missing row gives an empty list.
    /// </summary>
    public static List<int> GetRebuildItems(ClientFoothold cfh)
    {
        List<int> rebuildList = new List<int>();
        if (cfh)
        {
            Tab_BuildRelationship buildOperateData = DataTables.GetSlgBuildOperateData(cfh.data.m_currentBuildId);
            if (buildOperateData != null)
            {
                List<int> buildList = new List<int>();
                buildList.Add(buildOperateData.GetRBbyIndex(0));
                buildList.Add(buildOperateData.GetRBbyIndex(1));
                buildList.Add(buildOperateData.GetRBbyIndex(2));
                buildList.Add(buildOperateData.GetRBbyIndex(3));
                buildList.Add(buildOperateData.GetRBbyIndex(4));
                buildList.Add(buildOperateData.GetRBbyIndex(5));
                buildList.Add(buildOperateData.GetRBbyIndex(6));
                buildList.Add(buildOperateData.GetRBbyIndex(7));
                buildList.Add(buildOperateData.GetRBbyIndex(8));
                buildList.Add(buildOperateData.GetRBbyIndex(9));
                buildList.Add(buildOperateData.GetRBbyIndex(10));
                buildList.Add(buildOperateData.GetRBbyIndex(11));
                buildList.Add(buildOperateData.GetRBbyIndex(12));
                buildList.Add(buildOperateData.GetRBbyIndex(13));
                buildList.Add(buildOperateData.GetRBbyIndex(14));
                buildList.Add(buildOperateData.GetRBbyIndex(15));
                buildList.Add(buildOperateData.GetRBbyIndex(16));
                buildList.Add(buildOperateData.GetRBbyIndex(17));
                buildList.Add(buildOperateData.GetRBbyIndex(18));
                buildList.Add(buildOperateData.GetRBbyIndex(19));

                foreach (int buildId in buildList)
                {
                    if (buildId > 0)
                    {
                        bool Can = true;
                        Tab_BuildingBase BaseTabData = TableManager.GetBuildingBaseByID(buildId);
                        int curNum = 0;
                        if (BaseTabData.DbIndex > 0)
                        {
                            List<NwFoothold> fhList = SlgManager.GetFootholdList();
                            foreach (NwFoothold item in fhList)
                            {
                                if (cfh.data.m_id == item.m_id)
                                {
                                    continue;
                                }
                                Tab_BuildingBase buildingData = TableManager.GetBuildingBaseByID(item.m_currentBuildId);
                                if (buildingData.Class == BaseTabData.Class)
                                {
                                    curNum += 1;
                                }
                            }

                            if (curNum >= BaseTabData.ClassLimit)
                            {
                                Can = false;

                            }
                        }
                        if (Can)
                        {
                            rebuildList.Add(buildId);
                        }

                    }
                }
            }
        }
        return rebuildList;
    }


    /// <summary>
    /// Level of the building on the city foothold. Returns 0 when there is no active game, no such
    /// foothold or no base row.
    /// </summary>
    public int GetCityLevel()
    {
        if (SlgGame.Active)
        {
            NwFoothold fh = SlgManager.FindFhDataById(SlgGame.Active.E_cityFootholdId);
            if (fh != null)
            {

                Tab_BuildingBase building = DataTables.GetSlgBuildBaseData(fh.m_currentBuildId);

                if (building != null)
                {
                    return building.Level;

                }
            }

        }

        return 0;
    }
    /// <summary>
    /// True when any foothold holds a building of the given kind at or above the level. Null
    /// footholds and rows are skipped, and an empty list gives false.
    /// </summary>
    public bool CheckPreBuildAndLevel(int buildType, int level)
    {
        List<NwFoothold> fhList = SlgManager.GetFootholdList();
        foreach (NwFoothold item in fhList)
        {
            if (item != null)
            {
                Tab_BuildingBase building = DataTables.GetSlgBuildBaseData(item.m_currentBuildId);
                if (building != null)
                {
                    if (building.Kind == buildType && building.Level >= level)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public bool CheckPreBuild(int buildType)
    {
        List<NwFoothold> fhList = SlgManager.GetFootholdList();
        foreach (NwFoothold item in fhList)
        {
            if (item != null)
            {
                Tab_BuildingBase building = DataTables.GetSlgBuildBaseData(item.m_currentBuildId);
                if (building != null)
                {
                    if (building.Kind == buildType)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same search as CheckPreBuildAndLevel, but returns the matching foothold's id, or 0 when
    /// there is none. The confirm handlers pass it to the build effect.
    /// </summary>
    public int GetPerBuildId(int buildType, int level)
    {
        List<NwFoothold> fhList = SlgManager.GetFootholdList();
        foreach (NwFoothold item in fhList)
        {
            if (item != null)
            {
                Tab_BuildingBase building = DataTables.GetSlgBuildBaseData(item.m_currentBuildId);
                if (building != null)
                {
                    if (building.Kind == buildType && building.Level >= level)
                    {
                        return item.m_id;
                    }
                }
            }
        }

        return 0;
    }

    //BreakOut
    public void InitBreakOut()
    {
        Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(UiSlgManager.Active.CFH.data.m_currentBuildId);

        BreakOut_Level.text = string.Empty + buildingBaseData.Level;
        BreakOut_Name.text = Global.GetString(buildingBaseData.Name);
        DelayInitBreakOutShowMode();
        UIManager.ResolutionChange += DelayInitBreakOutShowMode;
    }

    public void DelayInitBreakOutShowMode()
    {
        Invoke("InitBreakOutShowMode", 0.1f);
    }

    /// <summary>
    /// Places the current building's model and the default building's model side by side. The
    /// demolish effect gets only the height factor, because the resolution ratio is multiplied in
    /// after it is scaled, while both models get both factors.
    /// </summary>
    public void InitBreakOutShowMode()
    {
        if (InstanceBuildList == null)
        {
            InstanceBuildList = new GameObject();
        }
        InstanceBuildList.transform.position = Vector3.zero;
        InstanceBuildList.name = "InstanceBuildList";
        float resolutionRatio = Global.UiNeedScale ? GlobalFunction.GetResolutionRatio() : 1;
        float curHeight = BuildPreListObj.GetComponent<UIRoot>().activeHeight;
        float realScale = 768f / curHeight;
        DemolishEffect.SetActive(true);
        // A zero vector marks "not captured yet", so the effect's original scale is read once and
        // later passes do not multiply an already scaled value.
        if (DemolishEffectScale == Vector3.zero)
        {
            DemolishEffectScale = DemolishEffect.transform.localScale;
        }
        DemolishEffect.transform.localScale = DemolishEffectScale * realScale;
        realScale *= resolutionRatio;

        if (BreakOutCurrentBuilding == null)
        {
            Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(UiSlgManager.Active.CFH.data.m_currentBuildId);
            Tab_SLGResouces res = TableManager.GetSLGResoucesByID(buildingBaseData.Icon);
            GameObject Prefab = (GameObject)Resources.Load(res.Path);
            GameObject gb = (GameObject)Instantiate(Prefab);
            BreakOutCurrentBuilding = gb;
            BreakOutCurrentBuildingScale = gb.transform.localScale;
        }
        BreakOutCurrentBuilding.transform.position = BreakOut_Model.transform.position;
        BreakOutCurrentBuilding.transform.parent = InstanceBuildList.transform;
        BreakOutCurrentBuilding.transform.localScale = BreakOutCurrentBuildingScale * realScale;

        //Next

        if (BreakOutNextBuilding == null)
        {
            Tab_BuildingBase bDefBuildingBaseData = DataTables.GetSlgBuildBaseData(UiSlgManager.Active.CFH.data.m_defaultBuildId);
            Tab_SLGResouces bDefRes = TableManager.GetSLGResoucesByID(bDefBuildingBaseData.Icon);
            GameObject bDefPrefab = (GameObject)Resources.Load(bDefRes.Path);
            GameObject bDefgb = (GameObject)Instantiate(bDefPrefab);
            BreakOutNextBuilding = bDefgb;
            BreakOutNextBuildingScale = bDefgb.transform.localScale;
        }
        BreakOutNextBuilding.transform.position = BreakOut_Model_After.transform.position;
        BreakOutNextBuilding.transform.parent = InstanceBuildList.transform;
        BreakOutNextBuilding.transform.localScale = BreakOutNextBuildingScale * realScale;
    }

    Vector3 BreakOutCurrentBuildingScale = Vector3.zero;
    Vector3 BreakOutNextBuildingScale = Vector3.zero;
    Vector3 DemolishEffectScale = Vector3.zero;

    /// <summary>
    /// Fills the Upgrade panel for the LevelUp target of the current building. It runs
    /// GetConditionText in upgrade mode, shows stat rows chosen by the building kind, sets the
    /// command labels and buttons, and schedules the model placement. The relationship row and the
    /// target row must both exist, because they are dereferenced without checks.
    /// </summary>
    public void InitUpgrade(bool showBuildUI = true)
    {
        NwFoothold nowFoothold = UiSlgManager.Active.CFH.data;
        if (nowFoothold != null)
        {
            DemolishEffect.SetActive(false);

            Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(nowFoothold.m_currentBuildId);
            Tab_BuildRelationship buildOperateData = DataTables.GetSlgBuildOperateData(nowFoothold.m_currentBuildId);
            Tab_BuildingBase buildingBaseData2 = DataTables.GetSlgBuildBaseData(buildOperateData.LevelUp);

            Upgrad_CurLevel.text = string.Format(LabelString.GetString(Upgrad_CurLevel), buildingBaseData.Level);
            Upgrad_NextLevel.text = string.Format(LabelString.GetString(Upgrad_NextLevel), buildingBaseData2.Level);

            Upgrad_Name.text = Global.GetString(buildingBaseData.Name);
            string text = string.Empty;
            string needLvlTxt = string.Empty;
            bool BuildCdOk = true;
            int curNum = 0;
            int limitNum = 0;
            bool hc = GetConditionText(buildOperateData.LevelUp, out text, out needLvlTxt, false, UiSlgManager.Active.CFH, ref BuildCdOk, ref curNum, ref limitNum);
            // Every stat row is hidden first. The kind branches below then turn on only their own
            // rows.
            Upgrad_Production.SetActive(false);
            Upgrad_Storage.SetActive(false);

            Upgrad_AllStorage1.SetActive(false);
            Upgrad_AllStorage2.SetActive(false);
            Upgrad_AllStorage3.SetActive(false);
            Upgrad_AllStorage4.SetActive(false);
            Upgrad_ProductionBuff.SetActive(false);

            // Capacity rows show the current value and the gain. The current value is asked for
            // with level 0 and foothold 0, and the next value with the target level and this
            // foothold. For example, 1000 now and 1500 next displays 1000 and 500. The third row
            // stays hidden, and the fourth is used instead.
            if (buildingBaseData.Kind == DataTables.GameConst.CityBuildingKind) //city building
            {
                int preGold = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.GOLD, 0, 0);
                int nextGold = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.GOLD, buildingBaseData2.Level, (int)nowFoothold.m_id);
                Tab_ResourcesSetting goldsetting = TableManager.GetResourcesSettingByID(1);
                int preWood = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.WOOD, 0, 0);
                int nextWood = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.WOOD, buildingBaseData2.Level, (int)nowFoothold.m_id);
                Tab_ResourcesSetting woodsetting = TableManager.GetResourcesSettingByID(3);
                int preMetal = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, 0, 0);
                int nextMetal = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.METAL, buildingBaseData2.Level, (int)nowFoothold.m_id);
                Tab_ResourcesSetting metalsetting = TableManager.GetResourcesSettingByID(4);

                Upgrad_AllStorage1.SetActive(true);
                UILabel label_NUM = Upgrad_AllStorage1.transform.FindChild("Label_NUM").GetComponent<UILabel>();
                UISprite spirte = Upgrad_AllStorage1.transform.FindChild("Spirte").GetComponent<UISprite>();

                label_NUM.text = string.Format(Global.GetString(414), preGold, nextGold - preGold);
                GlobalFunction.ChangeSpriteAtlas(spirte, goldsetting.CapacityIcon);

                Upgrad_AllStorage2.SetActive(true);
                UILabel label_NUM2 = Upgrad_AllStorage2.transform.FindChild("Label_NUM").GetComponent<UILabel>();
                UISprite spirte2 = Upgrad_AllStorage2.transform.FindChild("Spirte").GetComponent<UISprite>();

                label_NUM2.text = string.Format(Global.GetString(414), preWood, nextWood - preWood);
                GlobalFunction.ChangeSpriteAtlas(spirte2, woodsetting.CapacityIcon);

                Upgrad_AllStorage3.SetActive(false);

                Upgrad_AllStorage4.SetActive(true);
                UILabel label_NUM4 = Upgrad_AllStorage4.transform.FindChild("Label_NUM").GetComponent<UILabel>();
                UISprite spirte4 = Upgrad_AllStorage4.transform.FindChild("Spirte").GetComponent<UISprite>();

                label_NUM4.text = string.Format(Global.GetString(414), preMetal, nextMetal - preMetal);
                GlobalFunction.ChangeSpriteAtlas(spirte4, metalsetting.CapacityIcon);


            }
            else if (buildingBaseData.Kind == DataTables.GameConst.TownBuildingKind)
            {
                Upgrad_ProductionBuff.SetActive(true);
                Tab_ResourcesRevise citycenterrevise = TableManager.GetResourcesReviseByID(7);
                // Revise levels are indexed by building level minus one. A current level 3 reads
                // index 2 and a next level 4 reads index 3, and the label shows the current value
                // and the difference.
                int prelv = citycenterrevise.GetLvbyIndex(buildingBaseData.Level - 1);
                int nextlv = citycenterrevise.GetLvbyIndex(buildingBaseData2.Level - 1);

                UILabel label_NUM = Upgrad_ProductionBuff.transform.FindChild("Label_NUM").GetComponent<UILabel>();

                label_NUM.text = string.Format(Global.GetString(416), prelv, nextlv - prelv);
            }
            else if (buildingBaseData.Kind == DataTables.GameConst.RecruitBuildingKind)
            {
                // synchronize the display of recruiting with other buildings
                Upgrad_AllStorage1.SetActive(false);
                Upgrad_AllStorage2.SetActive(false);
                Upgrad_AllStorage3.SetActive(false);
            }
            else if (buildingBaseData.Kind == DataTables.GameConst.BarrackBuildingKind)
            {
                // Same capacity pattern as the city branch, using the soldier and experience
                // resources in the first two rows.
                int preSoldier = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.SOLDIER, 0, 0);
                int nextSoldier = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.SOLDIER, buildingBaseData2.Level, (int)nowFoothold.m_id);
                Tab_ResourcesSetting soldiersetting = TableManager.GetResourcesSettingByID(5);

                Upgrad_AllStorage1.SetActive(true);
                UILabel label_NUM = Upgrad_AllStorage1.transform.FindChild("Label_NUM").GetComponent<UILabel>();
                UISprite spirte = Upgrad_AllStorage1.transform.FindChild("Spirte").GetComponent<UISprite>();

                label_NUM.text = string.Format(Global.GetString(414), preSoldier, nextSoldier - preSoldier);
                GlobalFunction.ChangeSpriteAtlas(spirte, soldiersetting.CapacityIcon);

                int preExp = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.EXP, 0, 0);
                int nextExp = GlobalFunction.GetResMaxNum(LobbyNetworkManager.playerInfo.GetLordLevel(), PlayerRes.RES_TYPE.EXP, buildingBaseData2.Level, (int)nowFoothold.m_id);
                Tab_ResourcesSetting expsetting = TableManager.GetResourcesSettingByID(6);

                Upgrad_AllStorage2.SetActive(true);
                UILabel label_NUM2 = Upgrad_AllStorage2.transform.FindChild("Label_NUM").GetComponent<UILabel>();
                UISprite spirte2 = Upgrad_AllStorage2.transform.FindChild("Spirte").GetComponent<UISprite>();

                label_NUM2.text = string.Format(Global.GetString(414), preExp, nextExp - preExp);
                GlobalFunction.ChangeSpriteAtlas(spirte2, expsetting.CapacityIcon);

                Upgrad_AllStorage3.SetActive(false);
            }

            // Output rows apply to any non-city building with a function row at both levels. The
            // hourly output is parameter 2 times 3600 divided by CoolingTime. For example, 10 per
            // 60 s cooldown gives 600.
            if (buildingBaseData.Kind != DataTables.GameConst.CityBuildingKind && buildingBaseData.OtherFunction > 0)
            {
                Tab_NodeFunction preNf = TableManager.GetNodeFunctionByID(buildingBaseData.OtherFunction);
                Tab_NodeFunction nextNf = TableManager.GetNodeFunctionByID(buildingBaseData2.OtherFunction);
                if (preNf != null && nextNf != null)
                {
                    Upgrad_Production.SetActive(true);
                    Upgrad_Storage.SetActive(true);
                    int id = preNf.GetParbyIndex(0);
                    Tab_ResourcesSetting setting = TableManager.GetResourcesSettingByID(id);
                    double time = preNf.CoolingTime;
                    double nextTime = nextNf.CoolingTime;
                    double production = (preNf.GetParbyIndex(2) * 3600) / time;
                    double lvl = preNf.GetParbyIndex(3);
                    double nextProduction = (nextNf.GetParbyIndex(2) * 3600) / nextTime;
                    int nextLvl = nextNf.GetParbyIndex(3);

                    UILabel label_NUM = Upgrad_Production.transform.FindChild("Label_NUM").GetComponent<UILabel>();
                    UISprite spirte = Upgrad_Production.transform.FindChild("Spirte").GetComponent<UISprite>();
                    // Recruit and metal kinds show a daily figure, the hourly rate times 24 and
                    // floored before subtracting. All other kinds show the floored hourly rate and
                    // the floored difference.
                    if (buildingBaseData.Kind == DataTables.GameConst.RecruitBuildingKind || buildingBaseData.Kind == DataTables.GameConst.MetalBuildingKind)
                    {
                        label_NUM.text = string.Format(Global.GetString(421), (int)System.Math.Floor(production * 24), (int)System.Math.Floor(nextProduction * 24) - (int)System.Math.Floor(production * 24));
                    }
                    else
                    {
                        label_NUM.text = string.Format(Global.GetString(413), (int)System.Math.Floor(production), (int)System.Math.Floor(nextProduction - production));
                    }
                    GlobalFunction.ChangeSpriteAtlas(spirte, setting.Icon);
                    UILabel label_NUM2 = Upgrad_Storage.transform.FindChild("Label_NUM").GetComponent<UILabel>();
                    UISprite spirte2 = Upgrad_Storage.transform.FindChild("Spirte").GetComponent<UISprite>();
                    // lvl is a double and nextLvl an int, so the difference is passed to the
                    // format as a double.
                    label_NUM2.text = string.Format(Global.GetString(415), lvl, nextLvl - lvl);
                    GlobalFunction.ChangeSpriteAtlas(spirte2, setting.CapacityIcon);


                }
            }



            Upgrad_Tips.repositionNow = true;
            if (Upgrade_Command_Yes)
            {
                Upgrade_Command_Yes.text = string.Empty;
                if (!BuildCdOk)
                {
                    Upgrade_Command_Yes.color = DataTables.GameConst.Color_White_Neutral;
                    Upgrade_Command_Yes.text = GlobalFunction.GetTimeStr(GlobalFunction.GetBuildCd());
                }
                else
                {
                    Upgrade_Command_Yes.color = DataTables.GameConst.Color_Gloden_Positive;
                    Upgrade_Command_Yes.text = Global.GetString(396);
                }
            }

            if (Upgrade_Command_No)
            {
                Upgrade_Command_No.text = string.Empty;
                if (!BuildCdOk)
                {
                    Upgrade_Command_No.color = DataTables.GameConst.Color_White_Neutral;
                    Upgrade_Command_No.text = GlobalFunction.GetTimeStr(GlobalFunction.GetBuildCd());
                }
                else
                {
                    Upgrade_Command_No.color = DataTables.GameConst.Color_Gloden_Positive;
                    Upgrade_Command_No.text = Global.GetString(396);
                }
            }
            // Same button rule as the Build panel: OK when the result is true, NO otherwise, each
            // shown only while the cooldown flag holds.
            if(showBuildUI)
            {
                if (hc)
                {
                    NGUITools.SetActive(Upgrad_OK, BuildCdOk);
                    NGUITools.SetActive(Upgrad_NO, false);
                }
                else
                {
                    NGUITools.SetActive(Upgrad_OK, false);
                    NGUITools.SetActive(Upgrad_NO, BuildCdOk);
                }
            }
            

            bool isVIP = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.BuildCd) > 0;
            NGUITools.SetActive(Upgrad_CD_VIP, isVIP);
            Upgrad_CD_Grid.Reposition();


            DelayInitUpgradeShowMode();
            UIManager.ResolutionChange += DelayInitUpgradeShowMode;

        }


    }
    void DelayInitUpgradeShowMode()
    {
        Invoke("InitUpgradeShowMode", 0.1f);
    }
    /// <summary>
    /// Places the current building's model, plus the city foothold's building when the target needs
    /// a core level, plus the first required building when one is listed. Null manager or foothold
    /// skips everything. Each model is created once and cached in its field until the root is
    /// destroyed.
    /// </summary>
    public void InitUpgradeShowMode()
    {
        NwFoothold nowFoothold = null;
        if (UiSlgManager.Active != null && UiSlgManager.Active.CFH != null)
        {
            nowFoothold = UiSlgManager.Active.CFH.data;
        }
        if (nowFoothold != null)
        {
            if (InstanceBuildList == null)
            {
                InstanceBuildList = new GameObject();
            }
            InstanceBuildList.transform.position = Vector3.zero;
            InstanceBuildList.name = "InstanceBuildList";

            Tab_BuildingBase buildingBaseData = DataTables.GetSlgBuildBaseData(nowFoothold.m_currentBuildId);
            Tab_BuildRelationship buildOperateData = DataTables.GetSlgBuildOperateData(nowFoothold.m_currentBuildId);
            Tab_BuildConsumption buildCdtData = DataTables.GetSlgBuildConditionData(buildOperateData.LevelUp);


            float resolutionRatio = Global.UiNeedScale ? GlobalFunction.GetResolutionRatio() : 1;
            float curHeight = BuildPreListObj.GetComponent<UIRoot>().activeHeight;
            float realScale = 768f / curHeight;
            realScale *= resolutionRatio;

            if (UpgradeCurrentBuilding == null)
            {
                Tab_SLGResouces res = TableManager.GetSLGResoucesByID(buildingBaseData.Icon);
                GameObject Prefab = (GameObject)Resources.Load(res.Path);
                GameObject gb = (GameObject)Instantiate(Prefab);
                UpgradeCurrentBuilding = gb;
                UpgradeCurrentBuildingScale = gb.transform.localScale;
            }
            UpgradeCurrentBuilding.transform.position = Upgrad_ShowSelfMode.transform.position;
            UpgradeCurrentBuilding.transform.parent = InstanceBuildList.transform;
            UpgradeCurrentBuilding.transform.localScale = UpgradeCurrentBuildingScale * realScale;


            if (buildCdtData.CoreBuildingLV > 0)
            {
                if (UpgradeNextBuilding == null)
                {
                    NwFoothold preFoothold = SlgManager.FindFhDataById(SlgGame.Active.E_cityFootholdId);
                    Tab_BuildingBase preBuildingBaseData = DataTables.GetSlgBuildBaseData(preFoothold.m_currentBuildId);
                    Tab_SLGResouces preRes = TableManager.GetSLGResoucesByID(preBuildingBaseData.Icon);
                    GameObject Prefab = (GameObject)Resources.Load(preRes.Path);
                    GameObject gb = (GameObject)Instantiate(Prefab);
                    UpgradeNextBuilding = gb;
                    UpgradeNextBuildingScale = gb.transform.localScale;
                }
                UpgradeNextBuilding.transform.localScale = UpgradeNextBuildingScale * realScale;
                UpgradeNextBuilding.transform.position = Upgrad_ShowPreMode1.transform.position;
                UpgradeNextBuilding.transform.parent = InstanceBuildList.transform;
            }

            bool isExistBuild1 = (buildCdtData.GetBuildIDbyIndex(0) > 0);
            bool isExistBuild2 = (buildCdtData.GetBuildIDbyIndex(1) > 0);

            if (isExistBuild1)
            {
                if (UpgradePreBuilding == null)
                {
                    Tab_BuildingBase preBuildingBaseData = DataTables.GetSlgBuildBaseData(buildCdtData.GetBuildIDbyIndex(0));
                    Tab_SLGResouces preRes = TableManager.GetSLGResoucesByID(preBuildingBaseData.Icon);
                    GameObject Prefab = (GameObject)Resources.Load(preRes.Path);
                    GameObject gb = (GameObject)Instantiate(Prefab);
                    UpgradePreBuilding = gb;
                    UpgradePreBuildingScale = gb.transform.localScale;
                }
                UpgradePreBuilding.transform.localScale = UpgradePreBuildingScale * realScale;
                UpgradePreBuilding.transform.position = Upgrad_ShowPreMode2.transform.position;
                UpgradePreBuilding.transform.parent = InstanceBuildList.transform;
            }
        }


    }
    Vector3 UpgradeCurrentBuildingScale = Vector3.zero;
    Vector3 UpgradeNextBuildingScale = Vector3.zero;
    Vector3 UpgradePreBuildingScale = Vector3.zero;

    /// <summary>
    /// Handles a blocked confirm. Without a purchase case it only shows disableMsg. With one, it
    /// opens the currency shop for the shortfall when the row has a currency cost, lists each short
    /// resource with its missing amount, and, when the cooldown still lacks time, replaces that
    /// list with a single entry of type 11. It then shows the exchange dialog. For example, needing
    /// 500 wood with 300 lists wood with 200.
    /// </summary>
    void CheckHcBuy(bool isRebuild, bool justCD = false)
    {
        if (needHCBuy)
        {
            Tab_BuildConsumption buildCdtData = null;
            if (!isRebuild)
            {
                Tab_BuildRelationship buildOperateData = DataTables.GetSlgBuildOperateData(UiSlgManager.Active.CFH.data.m_currentBuildId);
                buildCdtData = DataTables.GetSlgBuildConditionData(buildOperateData.LevelUp);
            }
            else
            {
                buildCdtData = DataTables.GetSlgBuildConditionData(SelectRebuildId);
            }
            if (buildCdtData == null)
            {
                return;
            }
            if (buildCdtData.IapCost > 0)//Hc Buy
            {
                int nowHc = LobbyNetworkManager.playerInfo.GetHc();
                if (nowHc < buildCdtData.IapCost)
                {
                    UIGlobalManager.Active.ShowGotoHCShop(buildCdtData.IapCost - nowHc);
                }
            }

            bool isShowHcWarning = false;
            int res1 = buildCdtData.GetResbyIndex(0);
            int res2 = buildCdtData.GetResbyIndex(1);
            int res3 = buildCdtData.GetResbyIndex(2);
            int res1Num = buildCdtData.GetQuantitybyIndex(0);
            int res2Num = buildCdtData.GetQuantitybyIndex(1);
            int res3Num = buildCdtData.GetQuantitybyIndex(2);
            List<int> needResList = new List<int>();
            List<int> needResNumList = new List<int>();
            if (!justCD)
            {
                if (res1 > 0 && m_playerRes.GetResNum((PlayerRes.RES_TYPE)res1) < res1Num)
                {
                    isShowHcWarning = true;
                    needResList.Add(res1);
                    needResNumList.Add(res1Num - m_playerRes.GetResNum((PlayerRes.RES_TYPE)res1));
                }
                if (res2 > 0 && m_playerRes.GetResNum((PlayerRes.RES_TYPE)res2) < res2Num)
                {
                    isShowHcWarning = true;
                    needResList.Add(res2);
                    needResNumList.Add(res2Num - m_playerRes.GetResNum((PlayerRes.RES_TYPE)res2));
                }
                if (res3 > 0 && m_playerRes.GetResNum((PlayerRes.RES_TYPE)res3) < res3Num)
                {
                    isShowHcWarning = true;
                    needResList.Add(res3);
                    needResNumList.Add(res3Num - m_playerRes.GetResNum((PlayerRes.RES_TYPE)res3));
                }

            }
            if (buildCdtData.BuildTime > 0)
            {
                bool isVIP = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.BuildCd) > 0;
                float val = 0.0f;
                bool needFix = LobbyNetworkManager.playerPrivilege.CheckNeedFix(PlayerPrivilege.PrivilegeType.BuildCd, ref val);

                int buildCd = Mathf.Max(1, needFix ? Mathf.CeilToInt(buildCdtData.BuildTime * (1f - val)) : buildCdtData.BuildTime);
                // Compares the discounted build time with GetBuildCd. Only a positive remainder
                // switches the dialog to the single-entry form.
                int cdCount = buildCd - GlobalFunction.GetBuildCd();
                if (cdCount > 0)
                {

                    Tab_LordLvAttribute lordLvAttribute = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
                    // The amount is CraftsmanPower for the lord level minus GetBuildCd, not the
                    // cdCount computed above.
                    int hcNum = lordLvAttribute.CraftsmanPower - GlobalFunction.GetBuildCd();
                    needResList.Clear();
                    needResNumList.Clear();
                    needResList.Add(11);
                    needResNumList.Add(hcNum);
                }

            }
            UIGlobalManager.Active.ShowExchangeWarningDialog(needResList, needResNumList);


        }
        else
        {
            UIGlobalManager.Active.AddAndShowAlertMessage(disableMsg);
        }

    }

    /// <summary>
    /// Called from the disabled Build button. It first folds the description view back, which also
    /// refreshes the selection, then reports the block or offers the purchase.
    /// </summary>
    public void OnDisRebuild()
    {
        if (IsShowSelectDetail)
        {
            ShowSelectReBuildDetail();
        }
        CheckHcBuy(true);

    }

    public void OnDisUpgrade()
    {
        CheckHcBuy(false);
    }

    /// <summary>
    /// The first press on a candidate whose DbIndex matches a troop that can be recruited only
    /// shows the warning and returns. A press made while the warning is active goes on. The rebuild
    /// then either enters the purchase flow or starts the build effect with the foothold, target,
    /// core and prerequisite foothold ids. Outside the purchase path the UI is closed even when no
    /// candidate was selected.
    /// </summary>
    public void OnRebuild()
    {
        #region Unioned Troop  tips

        if (SelectRebuildId > 0)
        {
            Tab_BuildingBase buildbase = DataTables.GetSlgBuildBaseData(SelectRebuildId);
            List<NwArmyTroop> m_typeArmyTroopList = LobbyNetworkManager.playerArmyTroop.GetRecruitEnableArmyTroopList();
            bool isExist = false;
            foreach (var item in m_typeArmyTroopList)
            {
                Tab_UnitAttribute tab_unit = TableManager.GetUnitAttributeByID(item.m_UnitAttributeid);
                if (tab_unit.DBSaveId == buildbase.DbIndex)
                {
                    isExist = true;
                    break;
                }
            }

            if (isExist && !Rebuild_Warning.activeInHierarchy)
            {
                Rebuild_Warning.SetActive(true);
                return;
            }
        }

        #endregion

        if (needHCBuy)
        {
            CheckHcBuy(true);
        }
        else
        {
            if (SelectRebuildId > 0)
            {
                Rebuild_Warning.SetActive(false);
                Tab_BuildingBase nowBuilding = DataTables.GetSlgBuildBaseData(SelectRebuildId);
                Tab_BuildConsumption buildCdtData2 = DataTables.GetSlgBuildConditionData(SelectRebuildId);
                if (nowBuilding != null)
                {
                    int fid = UiSlgManager.Active.CFH.data.m_id;
                    int buildId = SelectRebuildId;
                    int coreId = LobbyNetworkManager.TerrCoreBuildId;
                    int preId1 = GetPerBuildId(buildCdtData2.GetNeedbyIndex(0), buildCdtData2.GetLevelbyIndex(0));
                    int preId2 = GetPerBuildId(buildCdtData2.GetNeedbyIndex(1), buildCdtData2.GetLevelbyIndex(1));
                    EffectExParam exParam = new EffectExParam();
                    exParam.fid = fid;
                    exParam.buildId = buildId;
                    exParam.coreId = coreId;
                    exParam.preId1 = preId1;
                    exParam.preId2 = preId2;
                    EffectCreater.CreateEffectSequenceObj(UiSlgManager.Active.CFH.gameObject, EffectOperater.EffectType.SLGBUILD, exParam);

                    // Records the foothold being operated on before the build UI is hidden, and
                    // flags that a build is in progress.
                    UiSlgManager.Active.OP_CFH = UiSlgManager.Active.CFH;
                    UiSlgManager.Active.HideBuildUi();
                    SlgManager.isBuilding = true;
                }

            }
            UIManager.Active.CloseUI(UIInfo.NONE, false);

        }
    }
    //Rebuild in effect operator
    public bool rebuildEffectFinished = false;
    public bool rebuildServerConfirmed = false; //收到server确认的消息
    public EffectOperater rebuildEffectOperator = null;
    public int rebuildFootholdId = 0;
    public EffectExParam rebuildExParam = null;
    public OperaterParam rebuildOperatorParam = null;
    /// <summary>
    /// Runs when the build effect completes. It fires the two mission events, applies the foothold
    /// change, switches the foothold's display mode and plays its point animation, and clears the
    /// New flag. The flag is cleared for the current building id read after ProcessFootholdChange.
    /// The operator parameter is marked only when an effect operator was assigned.
    /// </summary>
    public void RebuildEffectOperate()
    {
        if(SlgMissionManager.Active)
        {
            // 建造建筑的mission
            SlgMissionManager.Active.DelayMissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILD_FINISH,rebuildExParam.fid,1);
        }
        if (SlgMissionManager.Active)
        {
            // 建造指定类型的mission
            SlgMissionManager.Active.DelayMissionTriggerEvent(SlgMission.EventType.TUTORIAL_BUILD_FINISH_CLASS, rebuildExParam.buildId, 1.0f);
        }

        SlgManager.ProcessFootholdChange(rebuildExParam.fid, rebuildExParam.buildId);

        //Fixed to use show pointanimation
        ClientFoothold CFH = SlgGame.Active.FindFhWithID(rebuildExParam.fid);
        SlgGame.Active.ChangeCleintFootholdMode(CFH).PlayPointAnimation();
        LobbyNetworkManager.playerMisc.SetBuildingIsNew(CFH.data.m_currentBuildId, false);
        if (rebuildEffectOperator != null)
        {
            rebuildOperatorParam.isOperater = true;
        }
    }

    /// <summary>
    /// Starts the demolition effect only when the relationship row has CanRemove equal to 0. The
    /// effect target is the foothold's default building id, and nothing happens when there is no
    /// row.
    /// </summary>
    public void OnBreakOut()
    {
        if (UiSlgManager.Active.CFH != null)
        {
            Tab_BuildRelationship buildOperateData = DataTables.GetSlgBuildOperateData(UiSlgManager.Active.CFH.data.m_currentBuildId);
            if (buildOperateData != null && buildOperateData.CanRemove == 0)
            {
                EffectExParam exParam = new EffectExParam();
                exParam.fid = UiSlgManager.Active.CFH.data.m_id;
                exParam.buildId = UiSlgManager.Active.CFH.data.m_defaultBuildId;
                EffectCreater.CreateEffectSequenceObj(UiSlgManager.Active.CFH.gameObject, EffectOperater.EffectType.SLGDEMOLITION, exParam);
                UiSlgManager.Active.OP_CFH = UiSlgManager.Active.CFH;
                UiSlgManager.Active.HideBuildUi();
            }


        }
    }

    /// <summary>
    /// A pending purchase case takes priority and returns at once. Otherwise it starts the upgrade
    /// effect toward the LevelUp target, with the same prerequisite foothold lookups that OnRebuild
    /// uses.
    /// </summary>
    public void OnUpgrade()
    {
        if (needHCBuy)
        {
            CheckHcBuy(false);
            return;
        }
        if (UiSlgManager.Active.CFH != null)
        {
            Tab_BuildRelationship buildOperateData = DataTables.GetSlgBuildOperateData(UiSlgManager.Active.CFH.data.m_currentBuildId);
            if (buildOperateData != null)
            {
                Tab_BuildingBase buildingData = DataTables.GetSlgBuildBaseData(buildOperateData.LevelUp);
                Tab_BuildConsumption buildCdtData = DataTables.GetSlgBuildConditionData(buildOperateData.LevelUp);
                if (buildingData != null)
                {
                    int fid = UiSlgManager.Active.CFH.data.m_id;
                    int buildId = buildingData.ID;
                    int coreId = LobbyNetworkManager.TerrCoreBuildId;
                    int preId1 = GetPerBuildId(buildCdtData.GetNeedbyIndex(0), buildCdtData.GetLevelbyIndex(0));
                    int preId2 = GetPerBuildId(buildCdtData.GetNeedbyIndex(1), buildCdtData.GetLevelbyIndex(1));
                    EffectExParam exParam = new EffectExParam();
                    exParam.fid = fid;
                    exParam.buildId = buildId;
                    exParam.coreId = coreId;
                    exParam.preId1 = preId1;
                    exParam.preId2 = preId2;
                    EffectCreater.CreateEffectSequenceObj(UiSlgManager.Active.CFH.gameObject, EffectOperater.EffectType.SLGUPDATABUILD, exParam);

                    UiSlgManager.Active.OP_CFH = UiSlgManager.Active.CFH;
                    UiSlgManager.Active.HideBuildUi();
                }

            }


        }
    }

    //achievement
    public void Achievement1Down()
    {
        if (m_CurAchievementId1 > 0 && !PlayerAchievement.Inst.IsFinishedAchievement(m_CurAchievementId1))
        {
            List<int> SelectAchievementAchievementIdList = new List<int>();
            SelectAchievementAchievementIdList.Add(m_CurAchievementId1);
            if (!PlayerAchievement.Inst.IsFinishedAchievement(m_CurAchievementId2))
            {
                SelectAchievementAchievementIdList.Add(m_CurAchievementId2);
            }
            UIPlayerAchievement.Inst.SelectAchievementAchievementId(SelectAchievementAchievementIdList);
        }

    }
    /// <summary>
    /// Mirror of Achievement1Down, with the second requirement listed first.
    /// </summary>
    public void Achievement2Down()
    {
        if (m_CurAchievementId2 > 0 && !PlayerAchievement.Inst.IsFinishedAchievement(m_CurAchievementId2))
        {
            List<int> SelectAchievementAchievementIdList = new List<int>();
            SelectAchievementAchievementIdList.Add(m_CurAchievementId2);
            if (!PlayerAchievement.Inst.IsFinishedAchievement(m_CurAchievementId1))
            {
                SelectAchievementAchievementIdList.Add(m_CurAchievementId1);
            }
            UIPlayerAchievement.Inst.SelectAchievementAchievementId(SelectAchievementAchievementIdList);
        }

    }
    /// <summary>
    /// Returns true for every id, so the lock marker depends only on the other operand it is
    /// combined with.
    /// </summary>
    bool CanUnlockBuilding(int buildID)
    {
        return true;
    }
}
