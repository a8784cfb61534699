using System;
using System.Collections.Generic;
using VelbeRio.Table;
using UnityEngine;

public class UILvUpManager : UIControl
{
    public enum SHOW_TYPE
    {
        LORD_LV_UP,
        CITY_LV_UP,
        ACHIEVEMENT,
        SPECIAL,
    }

    /// <summary>
    /// UnlockFunction values from the message tables are cast to this enum in HandleNewContent and
    /// ShowNewContent; ShowNewContent also tests the literals 6 and 10 for BUILDING_ARMY and
    /// BUILDING_NORMAL, so those two values cannot change on their own.
    /// </summary>
    public enum UNLOCK_TYPE
    {
        NONE = 0,       //无
        FRIEND = 1,     //好友系统
        RELIC = 2,      //遗迹系统
        SKILL_LOTTERY = 3,  //技能抽卡系统
        ACCOUNT_BINDING = 4,    //账号绑定系统
        NVN = 5,        //城内战系统
        BUILDING_ARMY = 6,              //军事建筑系统
        SKIP = 7,       //Skip System
        MISSION = 8,    //成就任务
        NEW_HERO = 9,   //新将领解锁
        BUILDING_NORMAL = 10,           //普通建筑系统
        GUILD = 11,		//公会(军团）
        PORTAL_BTN = 12, //地图模式开启
    }

    /// <summary>
    /// Banner for an ordinary lord level-up; level 2 uses firstLordLvup instead.
    /// </summary>
    public GameObject lordLvUpNode;
    //lordLvUpNode
    public UILabel lordLvl;
    public UILabel lordMsg;
    //cityLvUpNode
    public GameObject cityLvUpNode;
    /// <summary>
    /// cityLvUp carries the appear animation replayed for every later page (city banner, unlock
    /// message, craftsman bonus); HandleNewContent hides others before each icon flight.
    /// </summary>
    public GameObject cityLvUp;
    public GameObject others;
    //   1.lvup/others
    public GameObject cityLvUpMsg;
    public UILabel cityLvUpMsgLabel;

    //   2.newMsg/others
    public GameObject newMsg;
    public UILabel newMsgLabel;

    //   3.craftsmanMsg/others
    public GameObject craftsmanMsg;

    /// <summary>
    /// modelAnchor is a UIGrid of slots 1 to 3 and is repositioned after each change; modelArrow is
    /// shown only when two models are displayed; model3dAnchor2 parents the actor for slot 2;
    /// modelSmith is the craftsman model that FixedUpdate keeps aligned.
    /// </summary>
    public GameObject modelAnchor;
    public GameObject modelSmith;
    public GameObject modelAnchor1;
    public GameObject modelAnchor2;
    public GameObject modelAnchor3;
    public GameObject model3dAnchor2;
    public GameObject modelArrow;
    public GameObject modelCraftsmanAnchor;

    public GameObject btnConfirm;

    /// <summary>
    /// The ten icons with a recorded position are moved by the fly effects and put back by
    /// RepostionIcon; iconCraftsman is only shown with a "+N" label.
    /// </summary>
    public GameObject iconEmail;
    public GameObject iconFriends;
    public GameObject iconNVN;
    public GameObject iconGuild;
    public GameObject iconRelic;
    public GameObject iconSkill;
    public GameObject iconMission;
    public GameObject iconSkip;
    public GameObject iconHero;
    public GameObject iconPortal;
    public GameObject iconCraftsman;
    /// <summary>
    /// 2D camera that Change3DObjInto2D projects the actor and craftsman models onto.
    /// </summary>
    public Camera camera2d;

    /// <summary>
    /// Placement per unit class for the slot-2 actor, matched by classID against the unit's save id
    /// in CreateActorModel.
    /// </summary>
    public List<UnitConfig> unitConfig = new List<UnitConfig>();

    //首次升级
    public WalnutUiStructure firstLordLvup;

    /// <summary>
    /// Inspector-editable position, rotation and scale for one unit class shown in slot 2.
    /// </summary>
    [Serializable]
    public class UnitConfig
    {
        public int classID;
        public float unitScale;
        public float unitPx;
        public float unitPy;
        public float unitPz;
        public float unitRx;
        public float unitRy;
        public float unitRz;
    }

    public static UILvUpManager Active = null;


    /// <summary>
    /// Instantiated models for slots 1, 2 and 3; each Create call destroys the slot's previous
    /// model before filling it again.
    /// </summary>
    private GameObject model1;
    private GameObject model2;
    private GameObject model3;

    /// <summary>
    /// Set when the matched message row has UnlockInfor above zero; it makes the next confirm show
    /// the unlock page, and ShowNewContent clears it so the press after that handles the unlock.
    /// </summary>
    private bool haveNewContent = false;
    /// <summary>
    /// Level just reached, kept because ShowUI overwrites param with a message index;
    /// CheckCraftsman compares this level with the one below it.
    /// </summary>
    private int lordLv = 0;
    /// <summary>
    /// Keeps the craftsman bonus page to at most one showing per entry; ShowUI resets it.
    /// </summary>
    private bool craftsmanChecked = false;

    private SHOW_TYPE showType;
    /// <summary>
    /// Starts as the value given to InitUIData (a level for LORD_LV_UP and CITY_LV_UP, a message ID
    /// otherwise), but ShowUI replaces the level with the matched CityLvUpMessage index, or 0 when
    /// no row matches; OnConfirm and CheckHaveNextUnlock read it in that second sense.
    /// </summary>
    private int param = 0;

    /// <summary>
    /// Layout positions of the flying icons, captured once in Awake.
    /// </summary>
    private Vector3 emailPos;
    private Vector3 friendPos;
    private Vector3 nvnPos;
    private Vector3 guildPos;
    private Vector3 relicPos;
    private Vector3 skillPos;
    private Vector3 missionPos;
    private Vector3 skipPos;
    private Vector3 heroPos;
    private Vector3 portalPos;

    /// <summary>
    /// Pending entries; the head is the one on screen, CloseUI removes it and starts the next, and
    /// ReleaseUIData empties it.
    /// </summary>
    List<TypeParam> todoList = new List<TypeParam>();

    class TypeParam
    {
        public int type;
        public int param;
        public TypeParam(int _type, int _param)
        {
            type = _type;
            param = _param;
        }
    }

    /// <summary>
    /// Registers the instance and snapshots icon positions before any flight can move them.
    /// </summary>
    void Awake()
    {
        Active = this;
        RecordIconPostion();
    }

    public override void ReleaseMemory()
    {
        Active = null;
    }

    public static void ShowLvUpMsg(SHOW_TYPE showType, int param, bool inSequence = true)
    {
        foreach (TypeParam t in Active.todoList)
        {
            if (t.type == (int)showType && t.param == param)
            {
                Debug.Log("already contains");
                return;
            }
        }

        UIShowSequenceStruct showStucture = new UIShowSequenceStruct();
        showStucture.id = 32;
        showStucture.param.Add(showType);
        showStucture.param.Add(param);
        showStucture.type = UIShowSequenceType.UnlockMessage;
        UIShowSequence.AddNewUI(showStucture);

        if (!inSequence && !Active.gameObject.activeSelf)
        {
            GlobalFunction.GetUIManager().SetUIActive((int)showType, param, 32, false);
        }
        else
        {
            Active.todoList.Add(new TypeParam((int)showType, param));
        }
    }

    /// <summary>
    /// Called for each entry, including by CloseUI for the next queued one. Icon positions are
    /// restored first because earlier flights leave icons displaced.
    /// </summary>
    public override void InitUIData(int _showType, int _param)
    {
        RepostionIcon();

        base.InitUIData(_showType, param);
        showType = (SHOW_TYPE)_showType;
        this.param = _param;
        ShowUI();
    }

    /// <summary>
    /// Called only from Awake, so the stored positions are the panel's initial layout.
    /// </summary>
    void RecordIconPostion()
    {
        emailPos = iconEmail.transform.localPosition;
        friendPos = iconFriends.transform.localPosition;
        nvnPos = iconNVN.transform.localPosition;
        guildPos = iconGuild.transform.localPosition;
        relicPos = iconRelic.transform.localPosition;
        skillPos = iconSkill.transform.localPosition;
        missionPos = iconMission.transform.localPosition;
        skipPos = iconSkip.transform.localPosition;
        heroPos = iconHero.transform.localPosition;
        portalPos = iconPortal.transform.localPosition;
    }

    /// <summary>
    /// Undoes any displacement from earlier flights, in addition to the RecoverPos calls in the fly
    /// end handlers.
    /// </summary>
    void RepostionIcon()
    {
        iconEmail.transform.localPosition = emailPos;
        iconFriends.transform.localPosition = friendPos;
        iconNVN.transform.localPosition = nvnPos;
        iconGuild.transform.localPosition = guildPos;
        iconRelic.transform.localPosition = relicPos;
        iconSkill.transform.localPosition = skillPos;
        iconMission.transform.localPosition = missionPos;
        iconSkip.transform.localPosition = skipPos;
        iconHero.transform.localPosition = heroPos;
        iconPortal.transform.localPosition = portalPos;
    }

    /// <summary>
    /// Lays out the panel for the current showType and param. Lord and city level-ups look up the
    /// CityLvUpMessage row for the level and swap param to that row's index; achievement and
    /// special entries go straight to the unlock page. City, achievement and special layouts hide
    /// btnConfirm until the appear animation calls ShowConfirm.
    /// </summary>
    void ShowUI()
    {
        // Per-entry state is reset here because the same panel is reused for every queued entry.
        lordLv = 0;
        craftsmanChecked = false;

        others.SetActive(true);
        modelCraftsmanAnchor.SetActive(false);

        if (showType == SHOW_TYPE.LORD_LV_UP)
        {
            lordLv = param;

            // Level 2 plays its own animated first-level sequence instead of the normal banner.
            if (param == 2)
            {
                ShowFirstLordLvup();
            }
            else
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect("Click_Town");
                GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_2");
                // 城主升级
                lordLvUpNode.SetActive(true);
                cityLvUpNode.SetActive(false);
                firstLordLvup.gameObject.SetActive(false);

                Tab_CityLvUpMessage msg = null;

                Dictionary<int, Tab_CityLvUpMessage> data = TableManager.GetCityLvUpMessage();
                foreach (Tab_CityLvUpMessage item in data.Values)
                {
                    // While Global.IsNeedCloseBindAccount is true, the row with Index 7 is sent
                    // through NetworkUnlock.SendUpdateUnLock and never chosen, even if its level
                    // matches.
                    if (item.Index == 7 && Global.IsNeedCloseBindAccount())
                    {
                        NetworkUnlock.SendUpdateUnLock(UnlockType.Other, item.Index);
                    }
                    else
                    {
                        // CityOrLord 1 marks lord rows; the first match in the table's enumeration
                        // order is taken.
                        if (item.CityOrLord == 1 && param == item.Level)
                        {
                            msg = item;
                            break;
                        }
                    }
                }

                ActiveAnimation aa = ActiveAnimation.Play(lordLvUpNode.animation, "LordLvUp_Appear", AnimationOrTween.Direction.Forward);

                lordLvl.text = param.ToString();
                // The localized template receives the level for both placeholders.
                lordMsg.text = string.Format(LabelString.GetString(lordMsg), param, param);

                // From here param holds the message row index, not the level; reaching lord level
                // 5 with a matching row of Index 12 leaves lordLv at 5 and param at 12.
                if (msg != null)
                {
                    haveNewContent = msg.UnlockInfor > 0;
                    param = msg.Index;
                }
                else
                {
                    param = 0;
                }

                // Unlock icons stay hidden until ShowNewContent reveals the one for the row.
                HideIcons();
            }
        }
        else if (showType == SHOW_TYPE.CITY_LV_UP)
        {
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_maid_surprised");
            //城池升级
            lordLvUpNode.SetActive(false);
            firstLordLvup.gameObject.SetActive(false);
            cityLvUpNode.SetActive(true);
            // The finish callback is looked up by name, so "ShowConfirm" must match the public
            // method of that name.
            ActiveAnimation aa = ActiveAnimation.Play(cityLvUp.animation, "CityLvUp_Appear", AnimationOrTween.Direction.Forward);
            aa.eventReceiver = gameObject;
            aa.callWhenFinished = "ShowConfirm";

            Tab_CityLvUpMessage msg = null;

            Dictionary<int, Tab_CityLvUpMessage> data = TableManager.GetCityLvUpMessage();
            foreach (Tab_CityLvUpMessage item in data.Values)
            {
                if (item.CityOrLord == 0 && param == item.Level)
                {
                    msg = item;
                    break;
                }
            }

            cityLvUpMsg.SetActive(true);
            newMsg.SetActive(false);
            craftsmanMsg.SetActive(false);

            cityLvUpMsgLabel.text = string.Format(LabelString.GetString(cityLvUpMsgLabel), param);
            btnConfirm.SetActive(false);

            modelAnchor.SetActive(true);
            int modelID1 = 0;
            // Walks every foothold and keeps the last one whose building kind is the city building
            // kind; modelID1 stays 0 when none matches.
            List<NwFoothold> lstFh = LobbyNetworkManager.playerCity.GetFootholdList();
            foreach (NwFoothold item in lstFh)
            {
                Tab_BuildingBase buildTable = DataTables.GetSlgBuildBaseData(item.m_currentBuildId);
                if (buildTable != null && buildTable.Kind == DataTables.GameConst.CityBuildingKind)
                {
                    modelID1 = buildTable.ID;
                }
            }

            CreateBuildModel(ref model1, modelAnchor1.transform.FindChild("ModelAnchor").gameObject, modelID1);
            modelAnchor2.SetActive(false);
            modelAnchor3.SetActive(false);
            // UIGrid re-lays its children after slots 2 and 3 are switched off.
            modelAnchor.GetComponent<UIGrid>().repositionNow = true;

            // Same index swap as the lord branch; param 0 means no unlock row for this city level.
            if (msg != null)
            {
                haveNewContent = msg.UnlockInfor > 0;
                param = msg.Index;
            }
            else
            {
                param = 0;
            }

            HideIcons();
        }
        else if (showType == SHOW_TYPE.ACHIEVEMENT)
        {
            lordLvUpNode.SetActive(false);
            firstLordLvup.gameObject.SetActive(false);
            cityLvUpNode.SetActive(true);
            ActiveAnimation aa = ActiveAnimation.Play(cityLvUp.animation, "CityLvUp_Appear", AnimationOrTween.Direction.Forward);
            aa.eventReceiver = gameObject;
            aa.callWhenFinished = "ShowConfirm";

            // For ACHIEVEMENT, param is the achievement message ID itself and is not remapped.
            Tab_AchievementMessage msg = TableManager.GetAchievementMessageByID(param);

            btnConfirm.SetActive(false);

            HideIcons();

            modelAnchor.SetActive(false);
            cityLvUpMsg.SetActive(false);
            newMsg.SetActive(true);
            ShowNewContent(msg);
        }
        else if (showType == SHOW_TYPE.SPECIAL)
        {
            lordLvUpNode.SetActive(false);
            firstLordLvup.gameObject.SetActive(false);
            cityLvUpNode.SetActive(true);
            ActiveAnimation aa = ActiveAnimation.Play(cityLvUp.animation, "CityLvUp_Appear", AnimationOrTween.Direction.Forward);
            aa.eventReceiver = gameObject;
            aa.callWhenFinished = "ShowConfirm";

            // For SPECIAL, param is already a CityLvUpMessage ID.
            Tab_CityLvUpMessage msg = TableManager.GetCityLvUpMessageByID(param);

            btnConfirm.SetActive(false);

            HideIcons();

            modelAnchor.SetActive(false);
            cityLvUpMsg.SetActive(false);
            newMsg.SetActive(true);
            ShowNewContent(msg);
        }
    }

    /// <summary>
    /// First lord level-up: shows the dedicated panel and starts a chain Appear, ShowFirstLvupAnim,
    /// ChangeLv, ShowFirstLvupTutorial, ShowFirstLvupConfirm, each step named in the previous
    /// step's callWhenFinished. The panel's own confirm button and tutorial label stay hidden until
    /// the chain reaches them.
    /// </summary>
    private void ShowFirstLordLvup()
    {
        lordLvUpNode.SetActive(false);
        firstLordLvup.gameObject.SetActive(true);
        cityLvUpNode.SetActive(false);

        var label = firstLordLvup.GetObj<UILabel>("LvupLabel");
        // This local btnConfirm shadows the field; it is the first-level panel's own button.
        var btnConfirm = firstLordLvup.GetObj<GameObject>("BtnConfirm");
        var label2 = firstLordLvup.GetObj<GameObject>("TutorialLabel");
        btnConfirm.SetActive(false);
        label2.SetActive(false);
        // param is still the level here; it is cleared only after the label is formatted.
        label.text = string.Format(LabelString.GetString(label), param);

        ActiveAnimation aa = ActiveAnimation.Play(firstLordLvup.animation, "LordLvUp_Appear", AnimationOrTween.Direction.Forward);
        aa.eventReceiver = gameObject;
        aa.callWhenFinished = "ShowFirstLvupAnim";

        // param 0 is what OnConfirm and CheckHaveNextUnlock look up for this entry, while lordLv
        // keeps the level for CheckCraftsman.
        this.param = 0;
    }

    /// <summary>
    /// Animation callback: fills the experience bar and pulses the fame icon together; only the
    /// bar's animation carries the callback onward.
    /// </summary>
    public void ShowFirstLvupAnim()
    {
        var exp = firstLordLvup.GetObj<GameObject>("ExpAnim");
        var icon = firstLordLvup.GetObj<GameObject>("ExpIconAnim");
        ActiveAnimation aa = ActiveAnimation.Play(exp.animation, "1stLordLvUp_EXPBar_Fill", AnimationOrTween.Direction.Forward);
        ActiveAnimation.Play(icon.animation, "1stLordLvUp_FameIcon_Pulse", AnimationOrTween.Direction.Forward);
        aa.eventReceiver = gameObject;
        aa.callWhenFinished = "ChangeLv";
    }

    /// <summary>
    /// Forces the bar animation to its end before playing the level change.
    /// </summary>
    public void ChangeLv()
    {
        var exp = firstLordLvup.GetObj<GameObject>("ExpAnim");
        ActiveAnimation.Finish(exp.animation);

        var changeLv = firstLordLvup.GetObj<GameObject>("ChangeLvAnim");
        ActiveAnimation aa = ActiveAnimation.Play(changeLv.animation, "1stLordLvUp_FameLv_1To2", AnimationOrTween.Direction.Forward);
        aa.eventReceiver = gameObject;
        aa.callWhenFinished = "ShowFirstLvupTutorial";
    }

    /// <summary>
    /// Shows the tutorial label, then schedules the confirm button through Invoke with zero delay
    /// instead of calling it inline.
    /// </summary>
    public void ShowFirstLvupTutorial()
    {
        var tu = firstLordLvup.GetObj<GameObject>("TutorialLabel");
        tu.SetActive(true);

        Invoke("ShowFirstLvupConfirm", 0);
    }

    public void ShowFirstLvupConfirm()
    {
        var btnConfirm = firstLordLvup.GetObj<GameObject>("BtnConfirm");
        btnConfirm.SetActive(true);
    }

    /// <summary>
    /// Hides every unlock icon, including the craftsman one, so that only an icon switched on
    /// afterwards is visible.
    /// </summary>
    void HideIcons()
    {
        iconEmail.SetActive(false);
        iconFriends.SetActive(false);
        iconNVN.SetActive(false);
        iconGuild.SetActive(false);
        iconRelic.SetActive(false);
        iconSkill.SetActive(false);
        iconSkip.SetActive(false);
        iconHero.SetActive(false);
        iconMission.SetActive(false);
        iconCraftsman.SetActive(false);
        iconPortal.SetActive(false);
    }

    /// <summary>
    /// Callback for each CityLvUp_Appear animation; reveals the shared confirm button.
    /// </summary>
    public void ShowConfirm()
    {
        btnConfirm.SetActive(true);
    }

    /// <summary>
    /// Advances the current entry one page per press. City and lord entries go banner, then for
    /// lords a one-time craftsman page, then the unlock message if haveNewContent, then
    /// HandleNewContent; with no message row the entry closes. Achievement and special entries
    /// already show their message, so the press reports and handles the unlock.
    /// </summary>
    public void OnConfirm()
    {
        if (showType == SHOW_TYPE.CITY_LV_UP)
        {
            // param is the row index set by ShowUI or CheckHaveNextUnlock.
            Tab_CityLvUpMessage msg = TableManager.GetCityLvUpMessageByID(param);
            // ShowNewContent clears haveNewContent, so a city row with UnlockInfor 3 needs two
            // presses: the first swaps the banner for the message, the second reaches
            // HandleNewContent.
            if (haveNewContent && msg != null)
            {
                cityLvUpNode.SetActive(true);
                newMsg.SetActive(true);
                others.SetActive(true);
                ActiveAnimation aa = ActiveAnimation.Play(cityLvUp.animation, "CityLvUp_Appear", AnimationOrTween.Direction.Forward);
                aa.eventReceiver = gameObject;
                aa.callWhenFinished = "ShowConfirm";
                ShowNewContent(msg);
            }
            else if (msg != null)
            {
                HandleNewContent(msg.UnlockFunction);
            }
            else
            {
                CloseUI();
            }
        }
        else if (showType == SHOW_TYPE.ACHIEVEMENT)
        {
            // The achievement unlock is reported before the icon flight starts.
            NetworkUnlock.SendUpdateUnLock(UnlockType.Achievement, param);
            Tab_AchievementMessage msg = TableManager.GetAchievementMessageByID(param);
            HandleNewContent(msg.UnlockFunction);
        }
        else if (showType == SHOW_TYPE.LORD_LV_UP)
        {
            // On the press where the craftsman page appears this returns, ending the press; the
            // next press continues below.
            if (CheckCraftsman())
            {
                return;
            }

            Tab_CityLvUpMessage msg = TableManager.GetCityLvUpMessageByID(param);
            if (haveNewContent && msg != null)
            {
                // Lord unlocks are reported when their message is shown, not when the flight ends.
                NetworkUnlock.SendUpdateUnLock(UnlockType.Other, param);
                ShowNewContent(msg);
                ActiveAnimation aa = ActiveAnimation.Play(cityLvUp.animation, "CityLvUp_Appear", AnimationOrTween.Direction.Forward);
                aa.eventReceiver = gameObject;
                aa.callWhenFinished = "ShowConfirm";
            }
            else if (msg != null)
            {
                HandleNewContent(msg.UnlockFunction);
            }
            else
            {
                CloseUI();
            }
        }
        else if (showType == SHOW_TYPE.SPECIAL)
        {
            // Special entries report and act on the unlock in the same press.
            Tab_CityLvUpMessage msg = TableManager.GetCityLvUpMessageByID(param);
            NetworkUnlock.SendUpdateUnLock(UnlockType.Other, param);
            HandleNewContent(msg.UnlockFunction);
        }
    }

    /// <summary>
    /// Plays the first-level panel's exit animation and continues in OnConfirm, named in the
    /// callback, when it ends.
    /// </summary>
    public void OnFirstLordConfirm()
    {
        ActiveAnimation aa2 = ActiveAnimation.Play(firstLordLvup.animation, "LordLvUp_Disappear", AnimationOrTween.Direction.Forward);
        aa2.eventReceiver = gameObject;
        aa2.callWhenFinished = "OnConfirm";
    }

    /// <summary>
    /// Same exit-then-OnConfirm step for the regular lord banner.
    /// </summary>
    public void OnLordConfirm()
    {
        ActiveAnimation aa2 = ActiveAnimation.Play(lordLvUpNode.animation, "LordLvUp_Disappear", AnimationOrTween.Direction.Forward);
        aa2.eventReceiver = gameObject;
        aa2.callWhenFinished = "OnConfirm";
    }

    /// <summary>
    /// Turns an unlock function into its closing action. Most functions hide the rest of the panel
    /// and fly the icon that ShowNewContent revealed, and each fly's end handler calls CloseUI.
    /// NONE, the two building kinds and unknown values close at once. NVN and GUILD first move the
    /// world camera to the target building and start the flight from the camera's FocusOver event.
    /// </summary>
    void HandleNewContent(int UnlockFunction)
    {
        switch ((UNLOCK_TYPE)UnlockFunction)
        {
            case UNLOCK_TYPE.NONE://直接关闭
                {
                    CloseUI();
                    break;
                }
            case UNLOCK_TYPE.FRIEND://好友系统
                {
                    others.SetActive(false);
                    PlayOhterFly(iconFriends);
                    break;
                }
            case UNLOCK_TYPE.RELIC://遗迹系统
                {
                    others.SetActive(false);
                    PlayOhterFly(iconRelic);
                    break;
                }
            case UNLOCK_TYPE.SKILL_LOTTERY://技能抽卡系统
                {
                    others.SetActive(false);
                    PlayOhterFly(iconSkill);
                    break;
                }
            case UNLOCK_TYPE.ACCOUNT_BINDING://账号绑定系统
                {
                    others.SetActive(false);
                    PlayOhterFly(iconEmail);
                    break;
                }
            // The flight target is the first foothold whose building kind is the portal kind.
            case UNLOCK_TYPE.NVN://城内战系统
                {
                    others.SetActive(false);
                    NwFoothold pfh = null;
                    var lst = SlgManager.GetFhData();
                    foreach (NwFoothold item in lst)
                    {
                        Tab_BuildingBase data = TableManager.GetBuildingBaseByID(item.m_currentBuildId);
                        if (data.Kind == DataTables.GameConst.PortalBuildingKind)
                        {
                            pfh = item;
                            break;
                        }
                    }

                    SlgCameraControl.Active.FocusPos(pfh.GetOwner().transform.position, null, 1, false);
                    // PlayNvNFly runs once the camera focus finishes, so the icon flies to where
                    // the portal sits on screen after the move.
                    SlgCameraControl.Active.FocusOver += PlayNvNFly;
                    UiSlgManager.Active.HideBuildUi();
                    break;
                }
            case UNLOCK_TYPE.GUILD://公会(军团）
                {
                    others.SetActive(false);
                    GameObject guildObj = SlgGame.Active.GetGuildObj();
                    SlgCameraControl.Active.FocusPos(guildObj.transform.position, null, 1, false);
                    SlgCameraControl.Active.FocusOver += PlayGuildFly;
                    UiSlgManager.Active.HideBuildUi();
                }
                break;
            case UNLOCK_TYPE.BUILDING_ARMY://军事建筑系统
                {
                    CloseUI();
                    break;
                }
            case UNLOCK_TYPE.MISSION://成就任务
                {
                    others.SetActive(false);
                    PlayMissionFly();
                    break;
                }
            case UNLOCK_TYPE.SKIP://Skip System
                {
                    others.SetActive(false);
                    PlaySkipFly();
                    break;
                }
            case UNLOCK_TYPE.NEW_HERO://新将领解锁
                {
                    others.SetActive(false);
                    PlayHeroFly();
                    break;
                }
            case UNLOCK_TYPE.BUILDING_NORMAL://普通建筑系统
                {
                    CloseUI();
                    break;
                }
            case UNLOCK_TYPE.PORTAL_BTN://地图模式开启
                {
                    others.SetActive(false);
                    PlayPortalFly();
                    break;
                }

            default:
                {
                    CloseUI();
                    break;
                }
        }
    }

    /// <summary>
    /// Builds the unlock message page from table fields: a localized template with up to two
    /// localized arguments, up to two preview models, and the icon for the unlock function. Reached
    /// from ShowUI, OnConfirm and CheckHaveNextUnlock.
    /// </summary>
    void ShowNewContent(int unlockInfor, int str1, int str2, int modelID1, int modelID2, int unlockFunction)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_maid_surprised");
        // Clearing the flag makes the next OnConfirm handle the unlock instead of showing this
        // page again.
        haveNewContent = false;
        cityLvUpMsg.SetActive(false);
        cityLvUpNode.SetActive(true);
        newMsg.SetActive(true);
        craftsmanMsg.SetActive(false);

        others.SetActive(true);

        // A string ID of 0 or less means the argument is absent; str2 is only used together with
        // str1.
        if (str2 > 0)
        {
            newMsgLabel.text = string.Format(Global.GetString(unlockInfor), Global.GetString(str1), Global.GetString(str2));
        }
        else if (str1 > 0)
        {
            newMsgLabel.text = string.Format(Global.GetString(unlockInfor), Global.GetString(str1));
        }
        else
        {
            newMsgLabel.text = string.Format(Global.GetString(unlockInfor));
        }

        modelAnchor.SetActive(true);
        modelCraftsmanAnchor.SetActive(false);
        int id1 = modelID1;
        int id2 = modelID2;
        // Two models: slot 1 always gets building id1; slot 2 gets an actor for BUILDING_ARMY (6),
        // or slot 3 gets a building for BUILDING_NORMAL (10).
        if (id1 > 0 && id2 > 0)
        {
            modelAnchor.SetActive(true);
            modelArrow.SetActive(true);
            CreateBuildModel(ref model1, modelAnchor1.transform.FindChild("ModelAnchor").gameObject, id1);

            if (unlockFunction == 6)
            {
                modelAnchor2.SetActive(true);
                modelAnchor3.SetActive(false);
                CreateActorModel(ref model2, model3dAnchor2, id2, modelAnchor2.transform.FindChild("ModelAnchor/FixedAnchor"));
            }
            else if (unlockFunction == 10)
            {
                modelAnchor2.SetActive(false);
                modelAnchor3.SetActive(true);
                CreateBuildModel(ref model3, modelAnchor3.transform.FindChild("ModelAnchor").gameObject, id2);
            }
        }
        else if (id1 == 0 && id2 == 0)
        {
            // No models: the whole model row and the arrow are hidden.
            modelAnchor.SetActive(false);
            modelArrow.SetActive(false);
        }
        else if (id1 > 0)
        {
            // One model: only slot 1, with no arrow.
            modelAnchor.SetActive(true);
            modelAnchor2.SetActive(false);
            modelAnchor3.SetActive(false);
            modelArrow.SetActive(false);
            CreateBuildModel(ref model1, modelAnchor1.transform.FindChild("ModelAnchor").gameObject, id1);
        }

        modelAnchor.GetComponent<UIGrid>().repositionNow = true;

        HideIcons();

        // Reveals the icon that HandleNewContent will later fly; building unlocks get no icon and
        // instead flag building id1 as new and refresh the pulse markers.
        switch ((UNLOCK_TYPE)unlockFunction)
        {
            case UNLOCK_TYPE.NONE://直接关闭
                break;
            case UNLOCK_TYPE.FRIEND://好友系统
                iconFriends.SetActive(true);
                break;
            case UNLOCK_TYPE.RELIC://遗迹系统
                iconRelic.SetActive(true);
                break;
            case UNLOCK_TYPE.SKILL_LOTTERY://技能抽卡系统
                iconSkill.SetActive(true);
                break;
            case UNLOCK_TYPE.ACCOUNT_BINDING://账号绑定系统
                iconEmail.SetActive(true);
                break;
            case UNLOCK_TYPE.NVN://城内战系统
                iconNVN.SetActive(true);
                break;
            case UNLOCK_TYPE.GUILD: // 公会（军团）
                iconGuild.SetActive(true);
                break;
            case UNLOCK_TYPE.BUILDING_ARMY://军事建筑系统
                LobbyNetworkManager.playerMisc.SetBuildingIsNew(id1, true);
                SlgGame.Active.RefreshAllPlayPulse();
                break;
            case UNLOCK_TYPE.MISSION://成就任务
                iconMission.SetActive(true);
                break;
            case UNLOCK_TYPE.SKIP://Skip System
                iconSkip.SetActive(true);
                break;
            case UNLOCK_TYPE.NEW_HERO://新将领解锁
                iconHero.SetActive(true);
                break;
            case UNLOCK_TYPE.BUILDING_NORMAL://普通建筑系统
                LobbyNetworkManager.playerMisc.SetBuildingIsNew(id1, true);
                SlgGame.Active.RefreshAllPlayPulse();
                break;
            case UNLOCK_TYPE.PORTAL_BTN://地图模式开启
                iconPortal.SetActive(true);
                break;
        }

    }

    /// <summary>
    /// Adapts a city or lord message row: entries 0 and 1 of its string and model lists become the
    /// two arguments and the two models.
    /// </summary>
    void ShowNewContent(Tab_CityLvUpMessage clum)
    {
        ShowNewContent(clum.UnlockInfor, clum.GetStringbyIndex(0), clum.GetStringbyIndex(1), clum.GetModelbyIndex(0)
                       , clum.GetModelbyIndex(1), clum.UnlockFunction);
    }

    /// <summary>
    /// Same adaptation for an achievement row.
    /// </summary>
    void ShowNewContent(Tab_AchievementMessage am)
    {
        ShowNewContent(am.UnlockInfor, am.GetStringbyIndex(0), am.GetStringbyIndex(1), am.GetModelbyIndex(0)
                       , am.GetModelbyIndex(1), am.UnlockFunction);
    }

    /// <summary>
    /// Craftsman bonus page shown between the lord banner and its unlock message; upNum is the
    /// power increase, so 2 gives the label "+2". The smith model replaces the model row and
    /// FixedUpdate keeps it aligned.
    /// </summary>
    void ShowCraftsmanLvup(int upNum)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_maid_surprised");
        cityLvUpMsg.SetActive(false);
        cityLvUpNode.SetActive(true);
        newMsg.SetActive(false);
        craftsmanMsg.SetActive(true);

        others.SetActive(true);

        modelCraftsmanAnchor.SetActive(true);
        modelAnchor.SetActive(false);

        HideIcons();

        iconCraftsman.SetActive(true);
        iconCraftsman.transform.FindChild("Label").GetComponent<UILabel>().text = "+" + upNum;

        ActiveAnimation aa = ActiveAnimation.Play(cityLvUp.animation, "CityLvUp_Appear", AnimationOrTween.Direction.Forward);
        aa.eventReceiver = gameObject;
        aa.callWhenFinished = "ShowConfirm";
    }

    /// <summary>
    /// Each Play*Fly method projects its target to the screen with the camera that renders it,
    /// casts a ray from this panel's "2D Camera" through that screen point and takes the point one
    /// unit along it, with z set to the icon's own z so the icon moves in its plane.
    /// needDestroySelf is set false; the end handler later fetches the EffectFly from the icon to
    /// call RecoverPos.
    /// </summary>
    public void PlayFriendFly()
    {
        // HUD buttons belong to UiSlgManager and are projected with its "Camera" child.
        var pos = UiSlgManager.Active.transform.FindChild("Camera").camera.WorldToScreenPoint(UiSlgManager.Active.cityButton.transform.position);
        var ray = transform.FindChild("2D Camera").camera.ScreenPointToRay(pos);
        Vector3 targetPos = ray.origin + ray.direction;
        targetPos.z = iconFriends.transform.position.z;
        EffectFly ef = EffectFly.AddEffectFly(iconFriends, iconFriends.transform.position, targetPos, 1.5f, EffectFly.FLY_TYPE.DIRECTION);
        ef.SetFinishFunction(gameObject, "FriendFlyEnd");
        ef.needDestroySelf = false;
    }

    /// <summary>
    /// Flies the hero icon toward the city button, ending in HeroFlyEnd.
    /// </summary>
    public void PlayHeroFly()
    {
        var pos = UiSlgManager.Active.transform.FindChild("Camera").camera.WorldToScreenPoint(UiSlgManager.Active.cityButton.transform.position);
        var ray = transform.FindChild("2D Camera").camera.ScreenPointToRay(pos);
        Vector3 targetPos = ray.origin + ray.direction;
        targetPos.z = iconHero.transform.position.z;
        EffectFly ef = EffectFly.AddEffectFly(iconHero, iconHero.transform.position, targetPos, 1.5f, EffectFly.FLY_TYPE.DIRECTION);
        ef.SetFinishFunction(gameObject, "HeroFlyEnd");
        ef.needDestroySelf = false;
    }

    public void PlaySkipFly()
    {
    }

    /// <summary>
    /// Flies the mission icon to the achievement button, ending in MissionFlyEnd.
    /// </summary>
    public void PlayMissionFly()
    {
        var pos = UiSlgManager.Active.transform.FindChild("Camera").camera.WorldToScreenPoint(UiSlgManager.Active.achievementButton.transform.position);
        var ray = transform.FindChild("2D Camera").camera.ScreenPointToRay(pos);
        Vector3 targetPos = ray.origin + ray.direction;
        targetPos.z = iconMission.transform.position.z;
        EffectFly ef = EffectFly.AddEffectFly(iconMission, iconMission.transform.position, targetPos, 1.5f, EffectFly.FLY_TYPE.DIRECTION);
        ef.SetFinishFunction(gameObject, "MissionFlyEnd");
        ef.needDestroySelf = false;
    }

    /// <summary>
    /// FocusOver handler: finds the portal foothold again after the camera move and flies the NVN
    /// icon to it.
    /// </summary>
    public void PlayNvNFly()
    {
        NwFoothold pfh = null;
        var lst = SlgManager.GetFhData();
        foreach (NwFoothold item in lst)
        {
            Tab_BuildingBase data = TableManager.GetBuildingBaseByID(item.m_currentBuildId);
            if (data.Kind == DataTables.GameConst.PortalBuildingKind)
            {
                pfh = item;
                break;
            }
        }

        // World objects are projected with Camera.main rather than the HUD camera, and the flight
        // lasts 0.8 instead of 1.5.
        var pos = Camera.main.WorldToScreenPoint(pfh.GetOwner().transform.position);
        var ray = transform.FindChild("2D Camera").camera.ScreenPointToRay(pos);
        Vector3 targetPos = ray.origin + ray.direction;
        targetPos.z = iconNVN.transform.position.z;
        EffectFly ef = EffectFly.AddEffectFly(iconNVN, iconNVN.transform.position, targetPos, 0.8f, EffectFly.FLY_TYPE.DIRECTION);
        ef.SetFinishFunction(gameObject, "NvNFlyEnd");
        ef.needDestroySelf = false;
    }

    /// <summary>
    /// FocusOver handler for the guild: flies the guild icon to the guild object's screen position.
    /// </summary>
    public void PlayGuildFly()
    {
        GameObject guildObj = SlgGame.Active.GetGuildObj();

        var pos = Camera.main.WorldToScreenPoint(guildObj.transform.position);
        var ray = transform.FindChild("2D Camera").camera.ScreenPointToRay(pos);
        Vector3 targetPos = ray.origin + ray.direction;
        targetPos.z = iconGuild.transform.position.z;
        EffectFly ef = EffectFly.AddEffectFly(iconGuild, iconGuild.transform.position, targetPos, 0.8f, EffectFly.FLY_TYPE.DIRECTION);
        ef.SetFinishFunction(gameObject, "GuildFlyEnd");
        ef.needDestroySelf = false;
    }

    /// <summary>
    /// Flies the portal icon to the portal button, ending in PortalFlyEnd.
    /// </summary>
    public void PlayPortalFly()
    {
        var pos = UiSlgManager.Active.transform.FindChild("Camera").camera.WorldToScreenPoint(UiSlgManager.Active.portalButton.transform.position);
        var ray = transform.FindChild("2D Camera").camera.ScreenPointToRay(pos);
        Vector3 targetPos = ray.origin + ray.direction;
        targetPos.z = iconPortal.transform.position.z;
        EffectFly ef = EffectFly.AddEffectFly(iconPortal, iconPortal.transform.position, targetPos, 1.5f, EffectFly.FLY_TYPE.DIRECTION);
        ef.SetFinishFunction(gameObject, "PortalFlyEnd");
        ef.needDestroySelf = false;
    }

    /// <summary>
    /// Shared flight for the friend, relic, skill and account-binding icons toward the city button;
    /// all end in OtherFlyEnd.
    /// </summary>
    public void PlayOhterFly(GameObject go)
    {
        // Activates the icon so it is visible even if ShowNewContent did not switch it on.
        go.SetActive(true);

        var pos = UiSlgManager.Active.transform.FindChild("Camera").camera.WorldToScreenPoint(UiSlgManager.Active.cityButton.transform.position);
        var ray = transform.FindChild("2D Camera").camera.ScreenPointToRay(pos);
        Vector3 targetPos = ray.origin + ray.direction;
        targetPos.z = go.transform.position.z;
        EffectFly ef = EffectFly.AddEffectFly(go, go.transform.position, targetPos, 1.5f, EffectFly.FLY_TYPE.DIRECTION);
        ef.SetFinishFunction(gameObject, "OtherFlyEnd");
        ef.needDestroySelf = false;
    }

    /// <summary>
    /// The end handlers close the entry first, then return the icon to its start and hide it.
    /// </summary>
    public void FriendFlyEnd()
    {
        CloseUI();
        iconFriends.GetComponent<EffectFly>().RecoverPos();
        iconFriends.SetActive(false);
    }

    public void MissionFlyEnd()
    {
        CloseUI();
        // The achievement button is switched on when the mission icon lands, and the tutorial is
        // told the quest unlocked along with the current tutorial step.
        UiSlgManager.Active.achievementButton.SetActive(true);
        iconMission.GetComponent<EffectFly>().RecoverPos();
        iconMission.SetActive(false);
        Tutorial.TutorialStep tps = LobbyNetworkManager.playerMisc.TutorialProgress;

        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_QUEST_UNLOCKED, tps);
        }
    }

    public void SkipFlyEnd()
    {
        CloseUI();
        iconSkip.GetComponent<EffectFly>().RecoverPos();
        iconSkip.SetActive(false);
    }

    public void HeroFlyEnd()
    {
        CloseUI();
        // Pulses the portal button with the city-button pulse clip once the hero icon lands.
        ActiveAnimation.Play(UiSlgManager.Active.portalButton.animation, "CityButton_Pulse", AnimationOrTween.Direction.Forward);
        iconHero.GetComponent<EffectFly>().RecoverPos();
        iconHero.SetActive(false);
    }

    /// <summary>
    /// After closing, reopens the build UI on the portal foothold that the camera moved to.
    /// </summary>
    public void NvNFlyEnd()
    {
        CloseUI();
        NwFoothold pfh = null;
        var lst = SlgManager.GetFhData();
        foreach (NwFoothold item in lst)
        {
            Tab_BuildingBase data = TableManager.GetBuildingBaseByID(item.m_currentBuildId);
            if (data.Kind == DataTables.GameConst.PortalBuildingKind)
            {
                pfh = item;
                break;
            }
        }

        UiSlgManager.Active.ShowBuildUi(pfh.GetOwner());
        iconNVN.GetComponent<EffectFly>().RecoverPos();
        iconNVN.SetActive(false);
    }

    public void GuildFlyEnd()
    {
        CloseUI();

        iconGuild.GetComponent<EffectFly>().RecoverPos();
        iconGuild.SetActive(false);

        // The guild flag is refreshed once the guild icon lands.
        SlgGame.Active.UpdateGuildFlag();
    }

    public void PortalFlyEnd()
    {
        CloseUI();

        // The tutorial is told the expedition unlocked, then the portal button is initialized and
        // its effect played.
        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_EXPEDITION_UNLOCKED, null);
        }

        UiSlgManager.Active.InitPortalButton();
        UiSlgManager.Active.PlayPotralEffect();
        iconPortal.GetComponent<EffectFly>().RecoverPos();
        iconPortal.SetActive(false);
    }

    /// <summary>
    /// End handler for PlayOhterFly. Each of the four shared icons that is active and carries an
    /// EffectFly is put back and hidden; the GetComponent check skips icons without one.
    /// </summary>
    public void OtherFlyEnd()
    {
        ActiveAnimation.Play(UiSlgManager.Active.cityButton.animation, "CityButton_Pulse", AnimationOrTween.Direction.Forward);
        GlobalFunction.GetSoundManager().PlaySoundEffect("Click_General");
        if (iconEmail.activeSelf && iconEmail.GetComponent<EffectFly>() != null)
        {
            iconEmail.GetComponent<EffectFly>().RecoverPos();
            iconEmail.SetActive(false);
        }
        if (iconRelic.activeSelf && iconRelic.GetComponent<EffectFly>() != null)
        {
            iconRelic.GetComponent<EffectFly>().RecoverPos();
            iconRelic.SetActive(false);
        }
        if (iconSkill.activeSelf && iconSkill.GetComponent<EffectFly>() != null)
        {
            iconSkill.GetComponent<EffectFly>().RecoverPos();
            iconSkill.SetActive(false);
        }
        if (iconFriends.activeSelf && iconFriends.GetComponent<EffectFly>() != null)
        {
            iconFriends.GetComponent<EffectFly>().RecoverPos();
            iconFriends.SetActive(false);
        }
        // CloseUI comes last here, unlike in the other end handlers.
        CloseUI();
    }

    public void CloseUI()
    {
        if (CheckHaveNextUnlock())
        {
            return;
        }

        todoList.RemoveAt(0);
        if (todoList.Count > 0)
        {
            InitUIData(todoList[0].type, todoList[0].param);
        }
        else
        {
            GlobalFunction.GetUIManager().CloseUI(32);
        }

        // When a next entry was started above, showType already holds that entry's type here.
        if (SlgMissionManager.Active)
        {
            SlgMissionManager.Active.MissionTriggerEvent(SlgMission.EventType.TUTORIAL_CLOSE_UI_LV_UP, (int)showType);
        }

        UIShowSequence.CloseUI(32);
    }

    /// <summary>
    /// Reports whether an entry's unlock is already recorded for the player. Lord entries count as
    /// shown when no lord row exists for the level or that row's index is unlocked; city and
    /// special entries test param directly, achievements the achievement unlock list.
    /// </summary>
    public bool CheckIsShowed(int _showType, int _param)
    {
        bool showed = false;
        switch ((SHOW_TYPE)_showType)
        {
            case SHOW_TYPE.LORD_LV_UP:
                Tab_CityLvUpMessage msg = null;
                Dictionary<int, Tab_CityLvUpMessage> data = TableManager.GetCityLvUpMessage();
                foreach (Tab_CityLvUpMessage item in data.Values)
                {
                    if (item.CityOrLord == 1 && _param == item.Level)
                    {
                        msg = item;
                        break;
                    }
                }
                showed = msg == null || LobbyNetworkManager.playerUnlock.CityUnlock(msg.Index);
                break;
            case SHOW_TYPE.CITY_LV_UP:
            case SHOW_TYPE.SPECIAL:
                showed = LobbyNetworkManager.playerUnlock.CityUnlock(_param);
                break;
            case SHOW_TYPE.ACHIEVEMENT:
                showed = LobbyNetworkManager.playerUnlock.AchievementUnlock(_param);
                break;
        }

        if (showed)
        {
            Debug.Log(((SHOW_TYPE)_showType) + "-" + _param + ":is showed.");
        }
        return showed;
    }

    /// <summary>
    /// Gives the craftsman page its one chance per lord entry by comparing CraftsmanPower at lordLv
    /// and lordLv - 1: power 3 at level 4 and 5 at level 5 shows "+2" and returns true. Equal or
    /// lower power returns false, and the flag still blocks later checks.
    /// </summary>
    bool CheckCraftsman()
    {
        if (showType == SHOW_TYPE.LORD_LV_UP && !craftsmanChecked)
        {
            craftsmanChecked = true;
            Tab_LordLvAttribute newData = TableManager.GetLordLvAttributeByID(lordLv);
            Tab_LordLvAttribute prevData = TableManager.GetLordLvAttributeByID(lordLv - 1);
            if (newData.CraftsmanPower > prevData.CraftsmanPower)
            {
                int upNum = newData.CraftsmanPower - prevData.CraftsmanPower;
                ShowCraftsmanLvup(upNum);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks for another unlock row with the same Level and CityOrLord and a larger Index than the
    /// one in param. The first found in enumeration order is taken, which need not be the next
    /// index; param moves to it and its page is shown. With rows 12 and 13 for city level 5,
    /// closing 12 shows 13, and closing 13 finds none and returns false.
    /// </summary>
    bool CheckHaveNextUnlock()
    {
        if (showType == SHOW_TYPE.CITY_LV_UP || showType == SHOW_TYPE.LORD_LV_UP)
        {
            Tab_CityLvUpMessage msg = TableManager.GetCityLvUpMessageByID(param);
            if (msg != null)
            {
                Dictionary<int, Tab_CityLvUpMessage> data = TableManager.GetCityLvUpMessage();

                foreach (Tab_CityLvUpMessage item in data.Values)
                {
                    // Same Index 7 handling as in ShowUI; the report is sent again on each pass.
                    if (item.Index == 7 && Global.IsNeedCloseBindAccount())
                    {
                        NetworkUnlock.SendUpdateUnLock(UnlockType.Other, item.Index);
                    }
                    else
                    {
                        if (item.Level == msg.Level && item.CityOrLord == msg.CityOrLord && item.Index > msg.Index)
                        {
                            param = item.Index;

                            // Lord unlocks are reported as they are shown, matching OnConfirm.
                            if (showType == SHOW_TYPE.LORD_LV_UP)
                            {
                                NetworkUnlock.SendUpdateUnLock(UnlockType.Other, param);
                            }
                            ShowNewContent(item);
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Drops every pending entry when the window's data is released.
    /// </summary>
    public override void ReleaseUIData()
    {
        todoList.Clear();
        base.ReleaseUIData();
    }

    /// <summary>
    /// Builds the actor preview for slot 2. The unit's save row selects a UnitConfig, whose
    /// position is applied to anchor2D before Change3DObjInto2D places the model; then its scale
    /// and rotation are applied, and the model takes the parent's layer and plays the UI idle loop.
    /// </summary>
    private void CreateActorModel(ref GameObject go, GameObject parent, int unitID, Transform anchor2D)
    {
        // Destroys the previous slot model; the ref parameter then receives the new one.
        GameObject.Destroy(go);

        Tab_UnitAttribute data = TableManager.GetUnitAttributeByID(unitID);
        Tab_DBArmyTroopSave dbData = TableManager.GetDBArmyTroopSaveByID(data.DBSaveId);
        UnitConfig uc = null;
        foreach (var item in unitConfig)
        {
            if (item.classID == dbData.UnitSaveId)
            {
                uc = item;
                break;
            }
        }

        Actor actor = null;
        // The prefab path is Unit.Path plus the name GetMySelfPrefabName gives for this unit.
        GameObject prefab = (GameObject)Resources.Load(Unit.Path + GlobalFunction.GetMySelfPrefabName(data));
        go = (GameObject)Instantiate(prefab);
        actor = go.GetComponent<Actor>();
        actor.CreateManagersUIMini();
        ActionManagerGuider am = actor.transform.GetComponentInChildren<ActionManagerGuider>();
        am.InitActionManager();
        go.transform.parent = parent.transform;

        anchor2D.transform.localPosition = new Vector3(uc.unitPx, uc.unitPy, uc.unitPz);
        // The camera on parent's parent renders the 3D model; FixedUpdate repeats this projection
        // while the model is visible.
        GlobalFunction.Change3DObjInto2D(parent.transform.parent.camera, camera2d, go.transform, anchor2D, 1.5f);

        go.transform.localScale = Vector3.one * uc.unitScale;
        go.transform.localEulerAngles = new Vector3(uc.unitRx, uc.unitRy, uc.unitRz);
        go.transform.localPosition = Vector3.zero;
        NGUITools.SetLayer(go, parent.layer);
        am.m_actionManager.PlayLoop(Global.ActionIdleUI);
    }

    /// <summary>
    /// Instantiates building buildID's resource prefab in a slot, scaled for the UI's active
    /// height: scale = 768 / activeHeight, times the resolution ratio when Global.UiNeedScale is
    /// set. An active height of 640 with ratio 1 gives 1.2, so the prefab's scale is multiplied by
    /// 1.2; at 768 it stays unchanged.
    /// </summary>
    private void CreateBuildModel(ref GameObject go, GameObject parent, int buildID)
    {
        GameObject.Destroy(go);

        Tab_BuildingBase data = DataTables.GetSlgBuildBaseData(buildID);
        Tab_SLGResouces resourceData = TableManager.GetSLGResoucesByID(data.Icon);
        GameObject prefab = (GameObject)Resources.Load(resourceData.Path);
        go = (GameObject)Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        float ratio = Global.UiNeedScale ? GlobalFunction.GetResolutionRatio() : 1;
        float curHeight = GetComponent<UIRoot>().activeHeight;
        float scale = 768f / curHeight;
        scale *= ratio;
        go.transform.localScale = prefab.transform.localScale * scale;
    }

    /// <summary>
    /// Re-projects the slot-2 actor and the craftsman model onto their 2D anchors each physics step
    /// while they are visible, keeping them on their anchors as those move.
    /// </summary>
    void FixedUpdate()
    {
        if (model2 != null && model2.activeInHierarchy)
        {
            GlobalFunction.Change3DObjInto2D(model3dAnchor2.transform.parent.camera, camera2d, model2.transform, modelAnchor2.transform.FindChild("ModelAnchor"), 1.5f);
        }

        // The camera two levels above modelSmith renders it; the target anchor is
        // Model_1/ModelAnchor under the craftsman anchor.
        if (modelSmith.activeInHierarchy)
        {
            GlobalFunction.Change3DObjInto2D(modelSmith.transform.parent.parent.camera, camera2d, modelSmith.transform, modelCraftsmanAnchor.transform.FindChild("Model_1/ModelAnchor"), 1.5f);
        }
    }
}
