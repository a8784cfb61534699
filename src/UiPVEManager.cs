/*
 * Drives the PVE exploration HUD on top of the shared SLG base manager: resource counters, reward
 * popups, the explore-over overlay, tutorial hints and the right-hand explore buttons. InitUIData
 * prepares the screen, and Update then runs the base and local per-frame steps in a fixed order
 * every frame. Resource labels also hold animation state, because TriggerResIconAnim reads the
 * previous number back from a label's text and animates towards the value in SlgPlayerRes. Popups,
 * the tutorial mask label and the switch-army hint close or appear through Invoke calls by method
 * name, so those method names must stay as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;
using System;

public class UiPVEManager : UiSlgBaseManager
{
    /// <summary>
    /// Popup kinds for ShowExploreResultTips, numbered 1 to 3; each one selects which of m_gainRes,
    /// m_gainItem or m_gainEquip is shown.
    /// </summary>
    public enum EXPLORE_RESULT_TYPE
    {
        GAIN_RES = 1,
        GAIN_ITEM,
        GAIN_EQUIP,
    }

    public GameObject winMsg;
    public GameObject loseMsg;

    public UILabel GoldRes;
    public UILabel StoneRes;
    public UILabel WoodRes;
    public UILabel MetalRes;
    public UILabel HcRes;

    public GameObject GoldMaxRes;
    public GameObject StoneMaxRes;
    public GameObject WoodMaxRes;
    public GameObject MetalMaxRes;

    public UILabel ArmyExpRes;
    public UISlider ArmyExpResSlider;

    public UILabel MapName;

    public GameObject RetreatButton;
    public GameObject QuitOrContinueButton;

    public GameObject ExploreOver;
    private ActiveAnimation ExploreOverAnim;

    private ClientFoothold m_cfh;
    private bool m_BuildUiIsActive;
    private UILabel m_tips;
    private int m_rebuildId;

    /// <summary>
    /// At most one foothold is highlighted through this property: the old one is deselected before
    /// the new one is selected. Assigning null only clears the highlight, and assigning the same
    /// foothold deselects it and then selects it again.
    /// </summary>
    public ClientFoothold CFH
    {
        get { return m_cfh; }
        set
        {
            if (m_cfh != null)
            {
                m_cfh.SetIsSelect(false);
            }
            m_cfh = value;
            if (m_cfh != null)
            {
                m_cfh.SetIsSelect(true);
            }
        }
    }

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance; other code reaches the
    /// live PVE HUD through it.
    /// </summary>
    public static UiPVEManager Active;
    /// <summary>
    /// Ignores calls made within 0.4 s of a popup opening, because tipsPassTime is reset when a
    /// popup opens and grows in Update. It also ignores calls while the panel is already hidden.
    /// When it does close the panel, it asks SlgManager for the next resource effect, so popups
    /// follow one another.
    /// </summary>
    public void CloseExploreResultTips()
    {
        if (tipsPassTime > 0.4f && m_resultPanel.gameObject.activeSelf)
        {
            m_resultPanel.SetActive(false);
            SlgManager.DoNextResEffect();
        }
    }
    /// <summary>
    /// Shows one reward popup. All three sub-panels are hidden first so that only the one for type
    /// stays visible. The label is filled from its own format string, and a close is scheduled
    /// after 2 s, or 3 s for equipment. ei is read only for GAIN_EQUIP and must be non-null there;
    /// id and num are not used in that case.
    /// </summary>
    public void ShowExploreResultTips(EXPLORE_RESULT_TYPE type, int id, int num, EquipItem ei = null)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Reward_pop_1");
        m_resultPanel.SetActive(true);
        m_gainRes.SetActive(false);
        m_gainItem.SetActive(false);
        m_gainEquip.SetActive(false);
        UISprite uis = null;
        UILabel u = null;
        float closetime = 2.0f;
        switch (type)
        {
            case EXPLORE_RESULT_TYPE.GAIN_RES:
                m_gainRes.SetActive(true);
                Tab_ResourcesSetting tr = VelbeRio.Table.TableManager.GetResourcesSettingByID(id);
                u = m_gainRes.transform.FindChild("Label").GetComponent<UILabel>();
                u.text = string.Format(LabelString.GetString(u), Global.GetString(tr.Name), num);
                uis = m_gainRes.transform.FindChild("Sprite").GetComponent<UISprite>();
                GlobalFunction.ChangeSpriteAtlas(uis, tr.Icon);
                // Gaining lord experience also runs the level-up effect check.
                if(id == (int)PlayerRes.RES_TYPE.LORD_EXP)
                {
                    CheckShowLvupEffect();
                }
                break;
            case EXPLORE_RESULT_TYPE.GAIN_ITEM:
                m_gainItem.SetActive(true);
                Tab_Item ti = TableManager.GetItemByID(id);
                u = m_gainItem.transform.FindChild("Label").GetComponent<UILabel>();
                u.text = string.Format(LabelString.GetString(u), Global.GetString(ti.Name), num);
                uis = m_gainItem.transform.FindChild("Sprite").GetComponent<UISprite>();
                GlobalFunction.ChangeSpriteAtlas(uis, ti.HaveIcon);
                break;
            case EXPLORE_RESULT_TYPE.GAIN_EQUIP:
                closetime = 3.0f;
                m_gainEquip.SetActive(true);
                UISprite uisicon = m_gainEquip.transform.FindChild("Icon").GetComponent<UISprite>();
                UISprite uisframe = m_gainEquip.transform.FindChild("Equip_Frame/Equip_Frame").GetComponent<UISprite>();
                UILabel ul = m_gainEquip.transform.FindChild("Label").GetComponent<UILabel>();
                // The name is wrapped in the rank's NGUI colour tag and closed with [-], so only
                // the name is tinted inside the label's format string.
                string color = GlobalFunction.ColorToUIHex(UIEquipment.GetEquipColorByRank(ei.rank));
                UIEquipment.SetSpriteColorByRank(ei, uisframe);
                Tab_Item equip = TableManager.GetItemByID(ei.id);
                GlobalFunction.ChangeSpriteAtlas(uisicon, equip.HaveIcon);
                ul.text = string.Format(LabelString.GetString(ul), color + Global.GetString(equip.Name) + "[-]");
                break;
        }
        // Reset together with the Invoke so that CloseExploreResultTips measures its 0.4 s guard
        // from this popup.
        tipsPassTime = 0;
        // Invoke finds the method by its name, so renaming CloseExploreResultTips stops the
        // auto-close.
        Invoke("CloseExploreResultTips", closetime);
    }

    /// <summary>
    /// Awake runs before Start, so Active is already set before the first Update.
    /// </summary>
    void Awake()
    {
        Active = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Per-frame order is base update, hero icons, resource animations, explore-over check, command
    /// points, battle reminder, combat, then the explore-reply timeout. tipsPassTime advances last,
    /// by real frame time.
    /// </summary>
    public void Update()
    {
        UpdateCommon();
        UpdateArmyHeroIcon();
        UpdateUiResAnimation();
        UpdateExploreOver();
        UpdateCommandPoint();
        UpdateBattleReminder();
        UpdateCombat();
        CheckExplodeAnswer();
        tipsPassTime += Time.deltaTime;
    }

    /// <summary>
    /// UiSlgBaseManager.Active is pointed at this instance before base.InitUIData runs, so any base
    /// init code that reads it already gets the PVE manager.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        UiSlgBaseManager.Active = this;
        base.InitUIData(fhId, dbIndex);
        // Both tutorial overlays are hidden before the tutorial check decides which explore
        // buttons to show.
        RecovertTutorial();
        CheckTutorial();           
        VelbeRio.Table.Tab_Map m = VelbeRio.Table.TableManager.GetMapByID(SlgManager.PVE_MAP_ID);
        // The name shown comes from the template of the current PVE map, not from the map row
        // itself.
        MapName.text = Global.GetString(VelbeRio.Table.TableManager.GetMapTempletByID(m.MapTempletID).MapName);

        VelbeRio.Table.Tab_MapAtlas atlas = VelbeRio.Table.TableManager.GetMapAtlasByID(UIWorldMapManager.Active.curMapAtlasID);
        // Guild scene entry is reported only when the world map's current atlas id resolves to an
        // atlas row.
        if (atlas != null)
        {
            GuildLogic.OnEnterScene(atlas.Name);
        }

        NGUITools.SetActive(RetreatButton, true);
        m_resultPanel.SetActive(false);
        winMsg.SetActive(false);
        loseMsg.SetActive(false);
        // Refreshes counters and cap markers, then restores the progress-button state without
        // playing its animation.
        UpdateResInfo();
        InitPveBtnEnable();

        UpdateCombat();

        // On NVN maps the explore timer comes from the server's atlas info, and ExploreTime is
        // multiplied by 60, so 15 becomes 900. On other maps both fields keep whatever values they
        // had before.
        if (SlgManager.IS_NVN_MAP)
        {
            exploreStartTime = NetworkNVN.serverNvnInfo.GetMapAtlasExploreTime(SlgManager.NVN_MAP_ATLARS);
            int mapId = NetworkNVN.serverNvnInfo.GetMapAtlasMapId(SlgManager.NVN_MAP_ATLARS);
            Tab_Map map = TableManager.GetMapByID(mapId);
            exploreTotalTime = map.ExploreTime * 60;
        }

        // Clears any explore-reply wait left over from an earlier session.
        m_isNeedCheckExplodeAnswer = false;
        m_lastSendExplodeInterval = 0;
    }

    public override void InitPlayerInfo()
    {
        base.InitPlayerInfo();
        // Counters are set to "0" because TriggerResIconAnim parses the label text as its start
        // value, so the next update animates up from 0 to the real amounts.
        GoldRes.text = "0";
        StoneRes.text = "0";
        WoodRes.text = "0";
        MetalRes.text = "0";
    }

    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
    }

    /// <summary>
    /// Refreshes base data, animates every counter from its shown value to the current one, and
    /// then toggles each resource's cap marker for the lord's level.
    /// </summary>
    public override void UpdateResInfo()
    {
        base.UpdateResInfo();

        TriggerResIconAnim();

        int lordLevel = SlgPlayerInfo.GetLordLevel();
        UpdateResLableMax(GoldMaxRes, lordLevel, PlayerRes.RES_TYPE.GOLD);
        UpdateResLableMax(StoneMaxRes, lordLevel, PlayerRes.RES_TYPE.STONE);
        UpdateResLableMax(WoodMaxRes, lordLevel, PlayerRes.RES_TYPE.WOOD);
        UpdateResLableMax(MetalMaxRes, lordLevel, PlayerRes.RES_TYPE.METAL);
    }

    /// <summary>
    /// Animates one resource. The old value is parsed from its label, and the new one comes from
    /// SlgPlayerRes, or from SlgPlayerInfo for HC. The cap for the lord's level sets the label's
    /// outline colour.
    /// </summary>
    public void TriggerResIconAnim(PlayerRes.RES_TYPE type)
    {
        int oldGoldNum = ParseResTextNum(GoldRes.text);
        int oldStoneNum = ParseResTextNum(StoneRes.text);
        int oldWoodNum = ParseResTextNum(WoodRes.text);
        int oldMetalNum = ParseResTextNum(MetalRes.text);
        int oldHcNum = ParseResTextNum(HcRes.text);

        int gold = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.GOLD);
        int stone = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.STONE);
        int wood = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.WOOD);
        int metal = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.METAL);
        int exp = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.EXP);
        int lordExp = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.LORD_EXP);
        int hc = SlgPlayerInfo.GetHc();

        int lordLevel = SlgPlayerInfo.GetLordLevel();
        // Cap for the requested type at the current lord level; only the gold, stone, wood and
        // metal branches compare against it.
        int maxResNum = GlobalFunction.GetResMaxNum(lordLevel, type, 0, 0);

        if (type == PlayerRes.RES_TYPE.GOLD)
        {
            AddUiResAnimation((int)type, m_goldIcon, GoldRes, null, oldGoldNum, gold);
            // The outline switches to the warning colour above 90% of the cap. With a cap of 10000
            // the threshold is 9000, so 9500 gold is flagged and 9000 is not.
            GoldRes.effectColor = gold > maxResNum * 0.9f ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
        }

        if (type == PlayerRes.RES_TYPE.STONE)
        {
            AddUiResAnimation((int)type, m_stoneIcon, StoneRes, null, oldStoneNum, stone);
            StoneRes.effectColor = stone > maxResNum * 0.9f ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
        }

        if (type == PlayerRes.RES_TYPE.WOOD)
        {
            AddUiResAnimation((int)type, m_woodIcon, WoodRes, null, oldWoodNum, wood);
            WoodRes.effectColor = wood > maxResNum * 0.9f ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
        }

        if (type == PlayerRes.RES_TYPE.METAL)
        {
            AddUiResAnimation((int)type, m_metalIcon, MetalRes, null, oldMetalNum, metal);
            MetalRes.effectColor = metal > maxResNum * 0.9f ? DataTables.GameConst.Color_Name_Other : DataTables.GameConst.RaidMsgOutlineColor;
        }

        if(type == PlayerRes.RES_TYPE.EXP && armyExpPrivilege)
        {
        }
        
        if (type == PlayerRes.RES_TYPE.LORD_EXP)
        {
        }

        // HC only animates; its outline colour is left unchanged.
        if (type == PlayerRes.RES_TYPE.HC)
        {
            AddUiResAnimation((int)type, m_hcIcon, HcRes, null, oldHcNum, hc);
        }
    }

    /// <summary>
    /// Runs the single-type animation for all seven types in turn, then the hero experience
    /// animation.
    /// </summary>
    public void TriggerResIconAnim()
    {
        TriggerResIconAnim(PlayerRes.RES_TYPE.GOLD);
        TriggerResIconAnim(PlayerRes.RES_TYPE.STONE);
        TriggerResIconAnim(PlayerRes.RES_TYPE.WOOD);
        TriggerResIconAnim(PlayerRes.RES_TYPE.METAL);
        TriggerResIconAnim(PlayerRes.RES_TYPE.EXP);
        TriggerResIconAnim(PlayerRes.RES_TYPE.LORD_EXP);
        TriggerResIconAnim(PlayerRes.RES_TYPE.HC);

        TriggerHeroExpAnim();
    }

    /// <summary>
    /// Works like UpdateResInfo but skips the gold, stone, wood, metal and HC counter animations;
    /// only the EXP and LORD_EXP branches and the cap markers are refreshed.
    /// </summary>
    public void UpdateInfoWithoutAnim()
    {
        base.UpdateResInfo();

        int lordLevel = SlgPlayerInfo.GetLordLevel();

        TriggerResIconAnim(PlayerRes.RES_TYPE.EXP);
        TriggerResIconAnim(PlayerRes.RES_TYPE.LORD_EXP);
        UpdateResLableMax(GoldMaxRes, lordLevel, PlayerRes.RES_TYPE.GOLD);
        UpdateResLableMax(StoneMaxRes, lordLevel, PlayerRes.RES_TYPE.STONE);
        UpdateResLableMax(WoodMaxRes, lordLevel, PlayerRes.RES_TYPE.WOOD);
        UpdateResLableMax(MetalMaxRes, lordLevel, PlayerRes.RES_TYPE.METAL);
    }

    /// <summary>
    /// Retreat does not leave PVE directly; it hands control to the PVE quit UI.
    /// </summary>
    public void OnRetreat(string param)
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_PVE_Quit, false, true);
    }

    public void OnRestore(string param)
    {
        // Leaves PVE and returns to the player's own scene through SlgManager.
        SlgManager.PveToMyselfScene();
    }

    public void OnContinue(string param)
    {
        // Restores the normal exploring layout: the quit/continue choice is hidden and the retreat
        // button is shown again.
        NGUITools.SetActive(QuitOrContinueButton, false);
        NGUITools.SetActive(RetreatButton, true);
    }

    /// <summary>
    /// Lists rebuild options for the selected foothold as "name|buildId" strings, for example
    /// "&lt;name&gt;|1203". Slots 0 to 19 of the relationship row are read in order, and ids of 0
    /// or below or with no building row are skipped. The list is empty when no foothold is selected
    /// or when its build has no relationship row.
    /// </summary>
    public List<string> GetRebuildItems()
    {
        List<string> result = new List<string>();
        if (m_cfh)
        {
            Tab_BuildRelationship br = DataTables.GetSlgBuildOperateData(m_cfh.data.m_currentBuildId);
            if (br != null)
            {
                List<int> totalBuildId = new List<int> {br.GetRBbyIndex(0), br.GetRBbyIndex(1), br.GetRBbyIndex(2), br.GetRBbyIndex(3),
                br.GetRBbyIndex(4), br.GetRBbyIndex(5), br.GetRBbyIndex(6), br.GetRBbyIndex(7), br.GetRBbyIndex(8), br.GetRBbyIndex(9),
                br.GetRBbyIndex(10), br.GetRBbyIndex(11), br.GetRBbyIndex(12), br.GetRBbyIndex(13), br.GetRBbyIndex(14), br.GetRBbyIndex(15),
                br.GetRBbyIndex(16), br.GetRBbyIndex(17), br.GetRBbyIndex(18), br.GetRBbyIndex(19)};
                foreach (int bId in totalBuildId)
                {
                    if (bId > 0)
                    {
                        Tab_BuildingBase bb = DataTables.GetSlgBuildBaseData(bId);
                        if (bb != null)
                        {
                            result.Add(Global.GetString(bb.Name) + "|" + bId);
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the level of the building on the city foothold. It returns 0 when there is no active
    /// game, no such foothold or no building row.
    /// </summary>
    public int GetCityLevel()
    {
        if (SlgGame.Active)
        {
            NwFoothold cfh = SlgManager.FindFhDataById(SlgGame.Active.E_cityFootholdId);
            if (cfh != null)
            {
                Tab_BuildingBase tb = DataTables.GetSlgBuildBaseData(cfh.m_currentBuildId);
                if (tb != null)
                {
                    return tb.Level;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// True when any foothold holds a building of kind buildType at the given level or higher; for
    /// example, asking for level 3 matches a level 4 building. Null footholds and unknown build ids
    /// are skipped.
    /// </summary>
    public bool CheckPreBuildAndLevel(int buildType, int level)
    {
        List<NwFoothold> bList = SlgManager.GetFootholdList();
        foreach (NwFoothold b in bList)
        {
            if (b != null)
            {
                Tab_BuildingBase tb = DataTables.GetSlgBuildBaseData(b.m_currentBuildId);
                if (tb != null && tb.Kind == buildType && tb.Level >= level)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same search as CheckPreBuildAndLevel, but it returns the first matching foothold's m_id, or
    /// 0 when nothing matches.
    /// </summary>
    public int GetPerBuildId(int buildType, int level)
    {
        List<NwFoothold> bList = SlgManager.GetFootholdList();
        foreach (NwFoothold b in bList)
        {
            if (b != null)
            {
                Tab_BuildingBase tb = DataTables.GetSlgBuildBaseData(b.m_currentBuildId);
                if (tb != null && tb.Kind == buildType && tb.Level >= level)
                {
                    return b.m_id;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// The rebuild, breakout and level-up confirmations all do the same thing: they have SlgGame
    /// change the mode of the affected client foothold.
    /// </summary>
    public void ProcessRebuildOK(int fhId, int buildId)
    {
        ClientFoothold cfh = SlgGame.Active.FindFhWithID(fhId);
        if (cfh != null && SlgGame.Active)
        {
            SlgGame.Active.ChangeCleintFootholdMode(cfh);
        }
    }

    public void ProcessBreakoutOK(int fhId, int buildId)
    {
        ClientFoothold cfh = SlgGame.Active.FindFhWithID(fhId);
        if (cfh != null && SlgGame.Active)
        {
            SlgGame.Active.ChangeCleintFootholdMode(cfh);
        }
    }

    public void ProcessLevelUpOK(int fhId, int buildId)
    {
        ClientFoothold cfh = SlgGame.Active.FindFhWithID(fhId);
        if (cfh != null && SlgGame.Active)
        {
            SlgGame.Active.ChangeCleintFootholdMode(cfh);
        }
    }

    /// <summary>
    /// Does nothing when the overlay is already in the requested state, so repeated calls don't
    /// restart the "Over" animation. Hiding the overlay rewinds its animation with Recover.
    /// </summary>
    public void ShowExploreOver(bool isShow)
    {
        if (ExploreOver.activeInHierarchy == isShow)
        {
            return;
        }
        ExploreOver.SetActive(isShow);
        if (isShow)
        {
            ExploreOverAnim = ActiveAnimation.Play(ExploreOver.animation, "Over", AnimationOrTween.Direction.Forward);
            isOverAnimStart = true;
        }
        else if (ExploreOverAnim != null)
        {
            ExploreOverAnim.Recover();
        }
    }

    /// <summary>
    /// Once the explore-over animation stops playing, the overlay is reset and hidden and control
    /// passes to the PVE quit UI, just as in OnRetreat. Showing the overlay therefore leads to the
    /// quit screen with no further calls.
    /// </summary>
    void UpdateExploreOver()
    {
        if (ExploreOver.activeInHierarchy && ExploreOverAnim != null && !ExploreOverAnim.isPlaying)
        {
            ExploreOverAnim.Recover();
            ExploreOverAnim = null;
            ExploreOver.SetActive(false);
            GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_PVE_Quit, false, true);
        }
    }

    public void OnExplore(string param)
    {
        base.OnExplore(param);
    }

    void SetRightBtnsEnable(bool isEnable)
    {
        // Only the colliders are toggled, so the buttons stay visible but stop receiving clicks.
        ExploreProgressBtn.collider.enabled = isEnable;
        ExploreSupplyBtn.collider.enabled = isEnable;
        ExplorePackageBtn.collider.enabled = isEnable;
    }

    /// <summary>
    /// Applies the progress-button state instantly: Finish jumps the appear or disappear clip to
    /// its end. isProgressBtnShow is synced so that ShowExploreProgressBtn's early return matches
    /// what is on screen.
    /// </summary>
    public void InitPveBtnEnable()
    {
        if (BuildFunctionClass.ExploreFinished)
        {
            isProgressBtnShow = true;
            ActiveAnimation.Finish(ExploreProgressBtn.transform.parent.animation, "Button_Progress_Appear");
            SetRightBtnsEnable(true);
        }
        else
        {
            isProgressBtnShow = false;
            ActiveAnimation.Finish(ExploreProgressBtn.transform.parent.animation, "Button_Progress_Disppear");
            SetRightBtnsEnable(false);
        }
    }

    /// <summary>
    /// Tracks whether the progress buttons are shown; it starts as true and is overwritten by
    /// InitPveBtnEnable.
    /// </summary>
    bool isProgressBtnShow = true;
    /// <summary>
    /// Animated counterpart of InitPveBtnEnable; it returns at once when the state is unchanged, so
    /// a clip is never replayed for the same state.
    /// </summary>
    public void ShowExploreProgressBtn(bool isShow)
    {
        if (isProgressBtnShow == isShow)
        {
            return;
        }
        isProgressBtnShow = isShow;
        if (isShow)
        {
            ActiveAnimation.Play(ExploreProgressBtn.transform.parent.animation, "Button_Progress_Appear", AnimationOrTween.Direction.Forward);
            SetRightBtnsEnable(true);
        }
        else
        {
            ActiveAnimation.Play(ExploreProgressBtn.transform.parent.animation, "Button_Progress_Disppear", AnimationOrTween.Direction.Forward);
            SetRightBtnsEnable(false);
        }
    }

    void OpenAllyManager()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_ARMYGROUP, true, true);
    }

    /// <summary>
    /// Runs every frame from Update, but the timer advances only between SetCheckExplodeAnswer and
    /// ResetCheckExplodeAnswer. After 1.5 s without a reply it fires once and then resets itself.
    /// </summary>
    public void CheckExplodeAnswer()
    {
        if (m_isNeedCheckExplodeAnswer)
        {
            m_lastSendExplodeInterval += Time.deltaTime;
            if (m_lastSendExplodeInterval > 1.5f)
            {
                // 超過時間，開啟重新連線與斷線後重送機制
                UIGlobalManager.Active.ShowReconnectWaiting(1);
                // Registers the PVE explore-foothold reply as the message that hides the waiting
                // UI.
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_PVE_EXPLORE_FH);
                ResetCheckExplodeAnswer();
            }
        }
    }

    /// <summary>
    /// Starts the 1.5 s wait for an explore reply; calling it again restarts the wait from zero.
    /// </summary>
    public void SetCheckExplodeAnswer()
    {
        m_isNeedCheckExplodeAnswer = true;
        m_lastSendExplodeInterval = 0;
    }

    /// <summary>
    /// Stops the wait and clears the timer so that CheckExplodeAnswer stays idle.
    /// </summary>
    public void ResetCheckExplodeAnswer()
    {
        m_isNeedCheckExplodeAnswer = false;
        m_lastSendExplodeInterval = 0;
    }

    /// <summary>
    /// Shows the supply and package buttons only after the Gacha tutorial step has been passed, and
    /// returns true while that step is still pending. repositionNow makes the parent grid re-layout
    /// so the remaining buttons close any gap.
    /// </summary>
    bool CheckTutorial()
    {
        if(Tutorial.PassTutorial(Tutorial.TutorialStep.Gacha))
        {
            ExploreSupplyBtn.SetActive(true);
            ExplorePackageBtn.SetActive(true);

            ExploreSupplyBtn.transform.parent.GetComponent<UIGrid>().repositionNow = true;

            return false;
        }
        else
        {
            ExploreSupplyBtn.SetActive(false);
            ExplorePackageBtn.SetActive(false);

            ExploreSupplyBtn.transform.parent.GetComponent<UIGrid>().repositionNow = true;

            return true;
        }   
    }

    /// <summary>
    /// Hides the bottom-left controls and shows the tutorial mask at once. The text is set now, but
    /// the label appears only after 1 s, through ShowMaskLabel.
    /// </summary>
    public void ShowMask(int textid)
    {
        m_bottomLeft.SetActive(false);
        m_tutorialMask.SetActive(true);
        m_tutorialMaskLabel.text = Global.GetString(textid);
        m_tutorialMaskLabel.gameObject.SetActive(false);
        Invoke("ShowMaskLabel", 1.0f);
    }

    public GameObject m_bottom;
    public GameObject m_bottomLeft;
    public GameObject m_bottomRight;
    public GameObject m_middle;
    public GameObject m_top;
    public GameObject m_topLeft;
    public GameObject m_topRight;

    public GameObject m_tutorialMask;
    public UILabel m_tutorialMaskLabel;

    void ShowMaskLabel()
    {
        m_tutorialMaskLabel.gameObject.SetActive(true);
    }

    public GameObject m_goldIcon;
    public GameObject m_woodIcon;
    public GameObject m_stoneIcon;
    public GameObject m_metalIcon;
    public GameObject m_armyExpIcon;
    public GameObject m_hcIcon;

    public GameObject ExploreProgressBtn;
    public GameObject ExploreSupplyBtn;
    public GameObject ExplorePackageBtn;

    /// <summary>
    /// Popup root and its three sub-panels; ShowExploreResultTips keeps only one sub-panel active
    /// at a time.
    /// </summary>
    public GameObject m_resultPanel;
    public GameObject m_gainRes;
    public GameObject m_gainItem;
    public GameObject m_gainEquip;

    /// <summary>
    /// Explore timing, set only on NVN maps in InitUIData.
    /// </summary>
    private float exploreStartTime;
    private float exploreTotalTime;
    /// <summary>
    /// Seconds since the last reward popup opened; CloseExploreResultTips uses it for its 0.4 s
    /// guard.
    /// </summary>
    private float tipsPassTime;
    private bool isOverAnimStart = false;
    private float m_lastSendExplodeInterval;
    private bool m_isNeedCheckExplodeAnswer;

    /// <summary>
    /// Shows the win or lose message and reports the result for the current map atlas; nothing is
    /// sent when the atlas id is -1.
    /// </summary>
    public void ShowResultMsg(bool isWin)
    {
        winMsg.SetActive(isWin);
        loseMsg.SetActive(!isWin);
        var id = UIWorldMapManager.Active.curMapAtlasID;
        if (id != -1)
        {
            NetworkPVE.SendFinishOne(isWin, id);
        }
    }

    private void OnQuitPVE()
    {
        GlobalFunction.GetUIManager().CloseUI((int)UIInfo.UI_PVE, true);
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.UI_PVE_Quit, false, true);
    }

    /// <summary>
    /// Centres the camera on the selected army, but only when one is selected, its ArmyState is
    /// non-zero and the camera is not already moving on its own.
    /// </summary>
    private void FocusArmy()
    {
        if (SlgManager.m_selectArmy != null && SlgManager.m_selectArmy.ArmyState != 0 && !SlgCameraControl.Active.IsAutoMoving())
        {
            SlgCameraControl.Active.FocusPos(SlgManager.m_selectArmy.m_clientPlayer.transform.position, null, 0f, false);
        }
    }

    private void OpenHeroGeneral()
    {
        UIManager.Active.SetUIActive((int)UIInfo.UI_HERO_GENERAL, false, true);
    }

    private void OpenItemShop()
    {
        UIManager.Active.SetUIActive((int)UIInfo.UI_ITEM_SHOP, false, true);
    }

    public GameObject DisconnectMsg;
    public GameObject SwitchArmyTutorial;

    /// <summary>
    /// Hides both tutorial overlays at init so that neither carries over from an earlier session.
    /// </summary>
    void RecovertTutorial()
    {
        DisconnectMsg.SetActive(false);
        SwitchArmyTutorial.SetActive(false);
    }

    void StartDisconnectTutorial()
    {
        DisconnectMsg.SetActive(true);
    }

    /// <summary>
    /// Marks the disconnect tutorial as finished before hiding its message, then starts the battle
    /// reminder.
    /// </summary>
    void EndDisconnectTutorial()
    {
        FeatureTutorial.FinishTutorial(FeatureTutorial.Type.PVEDisconnect);
        DisconnectMsg.SetActive(false);
        ShowBattleReminderStart();
    }

    /// <summary>
    /// Shows the switch-army hint when the PVE feature check is false and the Gacha check is true,
    /// and hides it again after 3 s through CloseSwtichArmyTutorial.
    /// </summary>
    public void CheckShowSwtichArmyTutorial()
    {
        if (!FeatureTutorial.CheckTutorail(FeatureTutorial.Type.PVE) && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.Gacha))
        {
            SwitchArmyTutorial.SetActive(true);
            Invoke("CloseSwtichArmyTutorial", 3.0f);
        }
    }

    public void CloseSwtichArmyTutorial()
    {
        SwitchArmyTutorial.SetActive(false);
    }
}
