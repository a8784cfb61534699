/*
 * Drives the SLG battle screen's interface: the row of army slots, the command-point and lord-exp
 * counters, battle reminders, the raid combat overlay, and the hero panel with its level-up
 * display. Other code reaches the instance through the static Active field, which ReleaseMemory
 * clears. InitUIData resets the screen's state and redraws the panels. The Update* methods step
 * their timers and counter animations by Time.deltaTime, so they keep time only when called every
 * frame. Army slots in UIArmyList and entries of LobbyNetworkManager.hurtUnitStates are both
 * indexed by army id minus one. Counter animations are queued by AddUiResAnimation and advanced by
 * UpdateUiResAnimation, which reads numbers back from label text through ParseResTextNum, so the
 * label formats written here must stay parseable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;
using Object = UnityEngine.Object;

public class UiSlgBaseManager : UIControl
{
    public static UiSlgBaseManager Active;

    /// <summary>
    /// Backing field for SlgPlayerRes. It starts null and is filled from the lobby on the first
    /// read, or set directly.
    /// </summary>
    private PlayerRes m_playerRes;

    public PlayerRes SlgPlayerRes
    {
        get
        {
            // When nothing has been assigned, this falls back to the lobby's shared data.
            if (m_playerRes == null)
            {
                m_playerRes = LobbyNetworkManager.playerRes;
            }

            return m_playerRes;
        }

        // Assigning null makes the next read fall back to LobbyNetworkManager.playerRes again.
        set { m_playerRes = value; }
    }

    /// <summary>
    /// Backing field for SlgPlayerInfo, filled the same lazy way as m_playerRes.
    /// </summary>
    private PlayerInfo m_playerInfo;

    public PlayerInfo SlgPlayerInfo
    {
        get
        {
            // A null field is filled from LobbyNetworkManager.playerInfo on first read, so
            // assigning null re-links it to the lobby data.
            if (m_playerInfo == null)
            {
                m_playerInfo = LobbyNetworkManager.playerInfo;
            }

            return m_playerInfo;
        }
        set { m_playerInfo = value; }
    }

    public GameObject HeroLvupInfo; //战力升级显示；
    public GameObject HeroLvupEffect; //战力升级特效；
    public GameObject changeHeroBtn; // 英雄切换按钮
    public GameObject emptyHero; // 空的英雄
    public GameObject enableHero; // 有英雄
    /// <summary>
    /// One portrait sprite with several writers: InitPlayerInfo puts the lord head icon here in
    /// self mode, RefreshHeroPanel puts the selected hero's portrait here, and UpdateArmyHeroIcon
    /// tints it red or white.
    /// </summary>
    public UISprite UIPortrait;
    /// <summary>
    /// HeroExp and HeroLevel are written as "exp / cap" and a plain level number, and
    /// TriggerHeroExpAnim and the level-step animation later read them back with ParseResTextNum,
    /// so both must keep a leading number.
    /// </summary>
    public UILabel HeroExp;
    public UISprite HeroExpIcon;
    public UISlider HeroSlider;
    public UILabel HeroLevel;
    public UILabel HeroExpPercent;
    public UILabel HeroPower; // 英雄战力
    public GameObject UICrashBattle;
    public GameObject LBFrameAnim;
    public GameObject LordLvupEffect;
    public GameObject GameAnchor;
    public UILabel Reputation;
    /// <summary>
    /// CommandPoint and CommandPointSlider are drawn by UpdateCommandPoint only when the point
    /// value or the cap differs from the last drawn pair.
    /// </summary>
    public UILabel CommandPoint;
    public UISlider CommandPointSlider;
    public UILabel CommandResumTime;
    public UILabel CommandResumNum;
    public GameObject GameUIBriefCombatItem;
    public GameObject GameUIArmyItem;
    public GameObject GameUIFootholdItem;
    public GameObject ArmyListUiObj;
    /// <summary>
    /// Army slots in army id order: slot i belongs to army id i + 1. Callers index this list with
    /// m_armyId - 1, so it needs a slot for every army id in use, and several methods reach the
    /// shared grid through the parent of slot 0.
    /// </summary>
    public List<UICheckbox> UIArmyList;

    /// <summary>
    /// Backing field for ArmyUiPulseFlag. UpdateArmyUi_Op1 reads it to decide whether a routed
    /// slot's TweenScale pulse runs.
    /// </summary>
    private bool armyUiPulseFlag = false;

    /// <summary>
    /// Single effect instances, created lazily in UpdateArmyUi_Op2 and UpdateArmyRecoveryBySelect
    /// and destroyed in ReleaseUIData.
    /// </summary>
    private GameObject longEffect;
    private GameObject shortEffect;

    /// <summary>
    /// Running counter animations, one entry per type. The remove list is scratch space that
    /// UpdateUiResAnimation fills during its loop and empties afterwards.
    /// </summary>
    public List<UiResAnimation> m_UiResAniList = new List<UiResAnimation>();
    public List<UiResAnimation> m_RemoveUiResAniList = new List<UiResAnimation>();

    private GameObject tempAc;

    /// <summary>
    /// Debounce flag shared by OnSelectArmy and ChangeArmyById. Set for 0.3 s after a click; while
    /// set, both ignore input and UpdateArmyUi_Op2 turns off slot colliders.
    /// </summary>
    private bool m_armySelectDisable = false;

    /// <summary>
    /// -1 is never a real point count or cap, so the first UpdateCommandPoint call always draws.
    /// </summary>
    private int lastCommandPoint = -1;
    private int lastCommandMaxPoint = -1;
    /// <summary>
    /// Resources paths for the recovery effects. Resources.Load with these paths feeds
    /// NGUITools.AddChild.
    /// </summary>
    private string recoveryLongEffectPath = "NGUI/Dynamic/UI_Injuried_Recover_Long";
    private string recoveryShortEffectPath = "NGUI/Dynamic/UI_Injuried_Recover_Short";

    /// <summary>
    /// Deactivates whatever object tempAc holds.
    /// </summary>
    private void ActiveDelay()
    {
        tempAc.SetActive(false);
    }

    /// <summary>
    /// Clearing the static handle makes every Active check in this class fail, so hero refreshes
    /// routed through Active stop until a new handle is set.
    /// </summary>
    public override void ReleaseMemory()
    {
        Active = null;
    }

    /// <summary>
    /// Base setup runs first. The debounce flag is then cleared before any slot is drawn, so a
    /// click lock left over from a previous screen cannot block selection or leave colliders
    /// disabled.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);

        m_armySelectDisable = false;
        InitPrivilegeUIData();

        // Animations queued on an earlier screen are dropped, so they cannot keep writing into
        // labels after the screen is rebuilt.
        m_UiResAniList.Clear();
        m_RemoveUiResAniList.Clear();

        // The data is reset from the lobby on every init, so values assigned earlier do not carry
        // over.
        SlgPlayerRes = LobbyNetworkManager.playerRes;
        SlgPlayerInfo = LobbyNetworkManager.playerInfo;

        // Slots are drawn after the player data is reset, because ShowArmyUi reads the army list
        // and the hero slot count.
        ShowArmyUi();

        // With SkipBattle set, the player name, portrait and lord-exp labels keep whatever they
        // showed before.
        if (!m_skipBattle)
        {
            InitPlayerInfo();
        }

        // Any start reminder prepared by a Set* call is discarded, so the next
        // ShowBattleReminderStart falls back to the default text.
        ClearBattleReminderStartObj();
        // Hiding the raid overlay also resets its UiStateMemory.
        SwitchRaidCombat(false);

        if (!SlgManager.IsNewCityMap())
        {
            // Old VIP no-injury badges are hidden when the screen opens.
            foreach (UICheckbox army in UIArmyList)
            {
                Transform t = army.transform.FindChild("VIP_Buff_NoInjuried");
                if (t != null)
                {
                    NGUITools.SetActive(t.gameObject, false);
                }
            }

            // Passing true turns off the collider on the slots' shared parent.
            EnableArmyCheckBox(true);
        }

        UIPopupMsgManager.CheckPopupShow();
        HideAllArmyBackTrigger();

        if (!SlgManager.IsNewCityMap())
        {
            // The Default/Arrow marker on each slot is shown only in PvE before the Gacha tutorial
            // step is passed, the same rule UpdateArmyUi_Op2 applies per slot.
            ShowArmyUIArrow(SlgManager.IsInPvEMode() && !Tutorial.PassTutorial(Tutorial.TutorialStep.Gacha));
        }

        // Plays the appear animation only if the frame is already active in the hierarchy;
        // otherwise nothing happens.
        ShowLBFrame(true);
        ShowCrashBattle(false, false);

        // InitHeroData takes a level snapshot of the selected hero before refreshing the panels,
        // so CheckShowLvupEffect has a level to compare with.
        if (SlgManager.IsInPvEMode())
        {
            InitHeroData();
        }

        // In PvE this hides both level-up objects, so a show still running from a previous screen
        // does not stay visible.
        RecoverHeroLvUp();
    }

    /// <summary>
    /// After Destroy the fields are not reset, but Unity compares a destroyed object as equal to
    /// null, so the next lazy null check creates a fresh effect.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();

        // Setting None through the property starts no reminder lifetime.
        CurrentBattleReminderType = BattleReminderType.None;

        if (longEffect != null)
        {
            Destroy(longEffect);
        }

        if (shortEffect != null)
        {
            Destroy(shortEffect);
        }
    }

    /// <summary>
    /// Reads the lobby's player info directly rather than SlgPlayerInfo.
    /// </summary>
    public void UpdateCommandPoint()
    {
        int Point = LobbyNetworkManager.playerInfo.CommandPoint;
        // The lord level entry is only checked for presence; it decides between a ratio bar and a
        // full bar.
        Tab_LordLvAttribute attr = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
        int maxPoint = GlobalFunction.GetMaxCommandPoint();
        // The label and bar are only redrawn when the points or the cap change. The -1 starting
        // values force the first draw.
        if (lastCommandPoint != Point || lastCommandMaxPoint != maxPoint)
        {
            // The label text comes from the static helper, which reads the same lobby values
            // again.
            UpdateCommandPointLabel(CommandPoint);
            if (attr != null)
            {
                // With no lord level entry the bar is shown full. Otherwise it shows the ratio,
                // for example 30 of 120 gives 0.25.
                CommandPointSlider.sliderValue = (float) Point/maxPoint;
            }
            else
            {
                CommandPointSlider.sliderValue = 1;
            }

            // Both values are remembered so later calls with unchanged numbers skip the redraw.
            lastCommandPoint = Point;
            lastCommandMaxPoint = maxPoint;
        }
    }

    /// <summary>
    /// Static so it can fill any label. With a lord level entry the text is "points / cap", for
    /// example "45 / 120". At or above the cap the points get an NGUI colour tag that [-] closes,
    /// as in "[ff8d35]120[-] / 120".
    /// </summary>
    public static void UpdateCommandPointLabel(UILabel label)
    {
        int Point = LobbyNetworkManager.playerInfo.CommandPoint;
        Tab_LordLvAttribute attr = TableManager.GetLordLvAttributeByID(LobbyNetworkManager.playerInfo.GetLordLevel());
        int maxPoint = GlobalFunction.GetMaxCommandPoint();

        if (attr != null)
        {
            // At or above the cap, the current points are coloured.
            if (Point >= maxPoint)
            {
                label.text = "[ff8d35]" + Point + "[-] / " + maxPoint;
            }
            else
            {
                label.text = "" + Point + " / " + maxPoint;
            }

            
        }
        else
        {
            // With no lord level entry only the bare point count is shown, with no cap.
            label.text = "" + Point;
        }
    }

    
    /// <summary>
    /// Currently only refreshes the reorganize countdown labels on the army slots.
    /// </summary>
    public void UpdateCommon()
    {
        UpdateArmyReorganizeUi();
    }


    /***
     * Army UI
     ***/
    public void EnableArmyCheckBox(bool enable)
    {
        // The collider sits on the parent of the first slot, shared by all slots. It is turned off
        // when the boxes are enabled and on when they are disabled. New city maps leave it
        // untouched.
        if (!SlgManager.IsNewCityMap())
        {
            UIArmyList[0].transform.parent.collider.enabled = !enable;
        }
    }

    public void ResetFootholdUiItem()
    {
    }

    /// <summary>
    /// Clones the foothold item prefab, names it "CFH_" plus the foothold id, for example "CFH_12",
    /// and hands it to the foothold with SetNguiItem. A null foothold gives null and creates
    /// nothing.
    /// </summary>
    public GameObject AddNewUiFootHoldItem(ClientFoothold cfh)
    {
        if (cfh != null)
        {
            GameObject go = (GameObject) Instantiate(GameUIFootholdItem);
            go.name = "CFH_" + cfh.data.m_id;
            cfh.SetNguiItem(go);
            return go;
        }

        return null;
    }

    /// <summary>
    /// The clone is named from the player name followed by the army id, for example a player "Bob"
    /// with army 2 gives "Bob2". It is not parented or registered here; the caller places it.
    /// </summary>
    public GameObject AddNewUiArmyItem(ClientArmyData army)
    {
        if (army != null)
        {
            GameObject go = (GameObject) Instantiate(GameUIArmyItem);
            go.name = army.playerData.PlayerName + army.playerData.GetArmyId();
            return go;
        }

        return null;
    }

    /// <summary>
    /// The army argument is not used. It returns null when no prefab is assigned, so callers must
    /// handle a missing item.
    /// </summary>
    public GameObject AddUiBriefCombat(ClientArmyData army)
    {
        if (GameUIBriefCombatItem)
        {
            GameObject go = (GameObject) Instantiate(GameUIBriefCombatItem);
            return go;
        }

        return null;
    }

    public void ResetArmyUiItem()
    {
    }

    public void OnExplore(string param)
    {
        // The explore icon of a foothold: my army on that foothold explores it when the command
        // points allow.
        int fhID = System.Int32.Parse(param);
        // Int32.Parse throws on text that is not a number, so param must be the foothold id as
        // digits.
        NwSlgArmy army = SlgManager.FindMySelfArmyFirstInFh(fhID);
        // Exploring starts only when an army of mine stands on that foothold and the command check
        // passes; otherwise the click does nothing.
        if (army != null && GlobalFunction.CheckCommandOK(Global.PVE_EXPLORE_COMMOND, true))
        {
            SlgManager.ChangeToExplore(army, SlgManager.FindFhDataById(fhID));
        }
    }

    /// <summary>
    /// Every guard returns before the debounce flag is set, so a rejected click does not lock
    /// selection for 0.3 s.
    /// </summary>
    public void OnSelectArmy(string param)
    {
        if (UiSlgManager.Active && UiSlgManager.Active.NeedTutorialArmyUIDisable())
        {
            return;
        }

        if (m_armySelectDisable)
        {
            return;
        }

        if (SlgManager.IsInRaidMode() && SlgManager.IsPaused)
        {
            return;
        }

        if (SlgManager.IsGameInExploreing())
        {
            return;
        }

        if (SlgManager.IsNewCityMap())
        {
            return;
        }
        // The lock is taken before the army lookup, so even a click that ends in the troop menu or
        // a refocus blocks further clicks for 0.3 s.
        m_armySelectDisable = true;
        // This debounces selection. Further clicks and switches are ignored for 0.3 s, until
        // ResetArmySelect clears the flag and refreshes the army UI.
        Invoke("ResetArmySelect", 0.3f);

        // param is the 1-based army id as text. Int32.Parse throws on anything else.
        int armyId = int.Parse(param);
        // The army is looked up among my own forces. The self and NVN branch below reads it
        // without a null check, so param must name an existing army.
        NwSlgArmy army = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), armyId);

        if (SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
        {
            // In self and NVN modes, clicking a routed army drops its selection and opens the
            // troop menu on that slot instead of selecting it.
            if ((army.HasRout || army.ArmyState == NwSlgArmy.State.ROUT))
            {
                if (army == SlgManager.m_selectArmy)
                {
                    // A routed army that is currently selected is deselected before the troop menu
                    // opens.
                    SlgGame.Active.CancelSelectArmy(false);
                }

                // Army ids are 1-based, while slot and menu indices are 0-based.
                UITroopControl.DefaultSelectIndex = armyId - 1;
                // The troop menu opens with DefaultSelectIndex already set, so it starts on this
                // army's slot.
                GlobalFunction.GetUIManager().SetUIActive(UIInfo.Troop, false);
                return;
            }
        }

        // When armies cannot be disposed, clicking only refocuses the army that is already
        // selected.
        if (SlgManager.Operation == SlgManager.OperationType.ArmyOnly && !SlgGame.Active.CanDisposeArmy())
        {
            if (army == SlgManager.m_selectArmy)
            {
                FocusArmy(army);
            }

            return;
        }

        // Without a running game the selection is not processed and no slot is redrawn, but the
        // NvN tutorial check below still runs.
        if (SlgGame.Active)
        {
            // Only a non-null result is drawn, and the slot comes from the returned army's own id.
            NwSlgArmy select = SlgGame.Active.ProcessSelectArmy(armyId);

            if (select != null)
            {
                // The returned army's id picks its UI slot, so id 1 maps to UIArmyList[0].
                UpdateArmyUi(UIArmyList[select.m_armyId - 1], select);
                // The hurt badge check runs after the slot is redrawn, so the badge sits on the
                // freshly drawn slot.
                PlayLoseHurtEffect(UIArmyList[select.m_armyId - 1],select);

                // In PvE and NVN the hero exp labels are rewritten for the new selection through
                // the static Active instance.
                if (SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode())
                {
                    if (Active)
                    {
                        Active.InitHeroExp();
                    }
                }

            }
        }

        // Reached by every path that did not return early, so the tutorial can react to the click.
        if (UiNVNManager.Active && NVNTutorial.IsInNvNTutorialScene())
        {
            UiNVNManager.Active.CheckNvNTutorial();
        }
    }

    /// <summary>
    /// The camera is moved only when it is not already auto-moving. The build UI is hidden in self
    /// mode either way.
    /// </summary>
    public void FocusArmy(NwSlgArmy a)
    {
        if (Tutorial.IsFirstBattle() || NVNTutorial.IsInNvNTutorialScene())
        {
            return;
        }

        if (!SlgCameraControl.Active.IsAutoMoving())
        {
            SlgCameraControl.Active.FocusPos(a.m_clientPlayer.transform.position);
            if (!SlgManager.IsInRaidMode())
            {
                // The handler unsubscribes itself in AddArmyBackTrigger, so each focus adds the
                // back trigger only once.
                SlgCameraControl.Active.FocusOver += AddArmyBackTrigger;
            }
        }

        // Self mode hides the build UI even when the camera did not move.
        if (SlgManager.IsInSelfMode())
        {
            UiSlgManager.Active.HideBuildUi();
        }
    }

    /// <summary>
    /// Runs once per subscription: it unsubscribes itself first. It uses whichever army is selected
    /// when the focus ends, not the army passed to FocusArmy, so a selection must still exist then.
    /// </summary>
    public void AddArmyBackTrigger()
    {
        SlgCameraControl.Active.FocusOver -= AddArmyBackTrigger;
        SlgManager.m_selectArmy.m_clientPlayer.SetUIBackTrigger();
    }

    /// <summary>
    /// Hides both back-order markers inside each slot's Selected child. Slots missing either child
    /// are skipped.
    /// </summary>
    private void HideAllArmyBackTrigger()
    {
        if (SlgManager.IsNewCityMap())
        {
			return;
        }

        foreach (UICheckbox army in UIArmyList)
        {
            Transform back = army.transform.FindChild("Selected/BackOrder");
            Transform backSpecial = army.transform.FindChild("Selected/BackOrder_Special");
            if (back != null)
            {
                back.gameObject.SetActive(false);
            }

            if (backSpecial != null)
            {
                backSpecial.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// With no selected army nothing happens. Otherwise the army's client player is sent home and
    /// the path arrows are replaced by the line view.
    /// </summary>
    public void ArmyBackToBase()
    {
        if (SlgManager.m_selectArmy != null)
        {
            SlgManager.m_selectArmy.m_clientPlayer.BackToBase();
            if (SlgGame.Active != null)
            {
                SlgGame.Active.HideAllArrowAndShowLine();
            }
        }
    }

    /// <summary>
    /// Clones the GameArmyRender prefab assigned below. The caller owns and places the clone.
    /// </summary>
    public GameObject CreateArmyPathRender()
    {
        GameObject go = (GameObject) Instantiate(GameArmyRender);
        return go;
    }

    public GameObject GameArmyRender;

    /// <summary>
    /// Clones the GameArmyArrowhead prefab in the same way.
    /// </summary>
    public GameObject CreateArmyArrowhead()
    {
        GameObject go = (GameObject) Instantiate(GameArmyArrowhead);
        return go;
    }

    public GameObject GameArmyArrowhead;

    /// <summary>
    /// Read by UpdateArmyUi_Op1 and UpdateArmyUi_Op2 for routed slots. Setting it does not redraw;
    /// the next UpdateArmyUi call applies it.
    /// </summary>
    public bool ArmyUiPulseFlag
    {
        get { return armyUiPulseFlag; }

        set { armyUiPulseFlag = value; }
    }

    /// <summary>
    /// Draws the whole slot row in two passes: first the slots that hold one of my armies, then
    /// every slot without one.
    /// </summary>
    public void ShowArmyUi()
    {
        if (SlgGame.Active && SlgManager.IsNewCityMap())
        {
            return;
        }

        {
            // This inner check also catches new city maps when SlgGame.Active is missing, so such
            // maps never draw slots.
            if (SlgManager.IsNewCityMap())
            {
                return;
            }
            // The list root is activated first. UpdateArmyReorganizeUi skips its work while the
            // root is inactive in the hierarchy.
            ArmyListUiObj.SetActive(true);

            // indexList records which slots the first pass filled, so the second pass handles only
            // empty slots.
            List<NwSlgArmy> armyList = SlgManager.GetArmyList();
            List<int> indexList = new List<int>();

            for (int i = 0; i < armyList.Count; ++i)
            {
                // An army counts as mine when its player name equals my own name.
                if (armyList[i].PlayerName == SlgManager.GetMySelfName())
                {
                    // Army ids are 1-based, and index is that id's slot in UIArmyList.
                    int index = armyList[i].m_armyId - 1;
                    indexList.Add(index);

                    if (index < UIArmyList.Count)
                    {
                        UIArmyList[index].gameObject.SetActive(true);
                        UpdateArmyUi(UIArmyList[index], armyList[i]);
                    }

                    UIArmyList[index].IsArmyUiCheckBox = true;

                    // An occupied slot never shows the lock or the lead prompt.
                    Transform lockTransform = UIArmyList[index].transform.FindChild("Locked");
                    if (lockTransform != null)
                    {
                        lockTransform.gameObject.SetActive(false);
                    }

                    Transform lead = UIArmyList[index].transform.FindChild("Lead");
                    if (lead != null)
                    {
                        lead.gameObject.SetActive(false);
                    }
                }
            }

            // Slots without an army of mine are handled here. In self mode, slots under the hero
            // slot count show the lead prompt. Slots past the count show a lock when more than one
            // slot is owned, and are hidden otherwise. In other modes they are hidden.
            for (int i = 0; i < UIArmyList.Count; ++i)
            {
                if (!indexList.Contains(i))
                {
                    if (SlgManager.IsInSelfMode())
                    {
                        Transform lead = UIArmyList[i].transform.FindChild("Lead");
                        Transform lockTransform = UIArmyList[i].transform.FindChild("Locked");

                        // The hero slot count is read again for each empty slot.
                        int heroSlot = GlobalFunction.GetMyHeroSlotNum();
                        // For example, with 2 hero slots, index 0 and index 1 show Lead and index
                        // 2 shows Locked.
                        if (heroSlot > i)
                        {
                            UIArmyList[i].gameObject.SetActive(true);

                            // Default and Selected are looked up and used directly, so every slot
                            // must have both children. Hiding them leaves only the lead or lock
                            // marker visible.
                            UIArmyList[i].transform.FindChild("Default").gameObject.SetActive(false);
                            UIArmyList[i].transform.FindChild("Selected").gameObject.SetActive(false);

                            if (lead != null)
                            {
                                lead.gameObject.SetActive(true);
                            }

                            if (lockTransform != null)
                            {
                                lockTransform.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (heroSlot > 1)
                            {
                                UIArmyList[i].gameObject.SetActive(true);

                                UIArmyList[i].transform.FindChild("Default").gameObject.SetActive(false);
                                UIArmyList[i].transform.FindChild("Selected").gameObject.SetActive(false);

                                if (lead != null)
                                {
                                    lead.gameObject.SetActive(false);
                                }

                                if (lockTransform != null)
                                {
                                    lockTransform.gameObject.SetActive(true);
                                }
                            }
                            else
                            {
                                UIArmyList[i].gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        UIArmyList[i].gameObject.SetActive(false);
                    }
                }
            }

            // The grid is asked to lay out again next update, because slots were just shown or
            // hidden.
            UIArmyList[0].transform.parent.GetComponent<UIGrid>().repositionNow = true;
        }
    }

	/// <summary>
	/// Runs nothing on new city maps. Otherwise it attaches at most one short effect, as a child of
	/// the slot of the first qualifying army.
	/// </summary>
	public void UpdateArmyRecoveryBySelect()
	{
		if (SlgManager.IsNewCityMap())
        {
            return;
        }

		foreach (NwSlgArmy a in SlgManager.GetArmyList())
        {
            // Only one short recovery effect is created, on the first own army with injured
            // troops. It is kept until ReleaseUIData.
            if (shortEffect == null && a.PlayerName == SlgManager.GetMySelfName()
                    && (a.m_unit_1.hurtCount + a.m_unit_2.hurtCount) > 0)
            {
                // The prefab is loaded from Resources, and NGUITools.AddChild below makes the
                // instance under the slot.
                GameObject effect = (GameObject)Resources.Load(recoveryShortEffectPath);
                shortEffect = NGUITools.AddChild(UIArmyList[a.m_armyId - 1].gameObject, effect, false);
                break;
            }
        }
	}

    /// <summary>
    /// Only rewrites countdown text. Visibility of the Recovery group is set by UpdateArmyUi_Op2,
    /// so a label only shows the countdown once that method has shown it for a reorganizing army.
    /// </summary>
    public void UpdateArmyReorganizeUi()
    {
		if (SlgManager.IsNewCityMap())
		{
			return;
		}

        // While the slot row is hidden, for example after HideArmyUi, no text is updated.
        if (!ArmyListUiObj.activeInHierarchy)
        {
            return;
        }

        List<NwSlgArmy> armyList = SlgManager.GetArmyList();
        // index is recomputed for every army of mine; -1 is only a starting value.
        int index = -1;

        for (int i = 0; i < armyList.Count; ++i)
        {
            if (armyList[i].PlayerName == SlgManager.GetMySelfName())
            {
                index = armyList[i].m_armyId - 1;
                // Army ids outside the slot range are skipped rather than indexed.
                if (index < UIArmyList.Count && index >= 0)
                {
					Transform recovery = UIArmyList[index].transform.FindChild("Default/Recovery");
                    if (recovery)
                    {
                        UILabel recoveryLabel =
							recovery.FindChild("Recovery_label").GetComponent<UILabel>();
						if (recoveryLabel != null && armyList[i].ArmyState == NwSlgArmy.State.REORGANIZE)
                        {
							// The remaining reorganize time is shown with its fraction truncated.
							recoveryLabel.text = ((int)armyList[i].logicTime).ToString();
						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the slot drawing style from the operation type. For any other type the slot is left as
    /// it was, but the hero refresh below still runs.
    /// </summary>
    public void UpdateArmyUi(UICheckbox armyUiObj, NwSlgArmy army)
    {
        if(SlgManager.Operation == SlgManager.OperationType.ArmyAndBuilding){
            UpdateArmyUi_Op1(armyUiObj, army);
        }else if(SlgManager.Operation == SlgManager.OperationType.ArmyOnly){
            UpdateArmyUi_Op2(armyUiObj, army);
        }

        // In PvE and NVN the hero panel is refreshed through the static Active instance after the
        // slot is drawn.
        if (SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode())
        {
            if (Active)
            {
                Active.RefreshHero();
            }
        }
    }

    /// <summary>
    /// Slot drawing for the ArmyAndBuilding mode. Its child paths are looked up and used directly,
    /// so the slot prefab must contain all of them except the rout images.
    /// </summary>
    public void UpdateArmyUi_Op1(UICheckbox armyUiObj, NwSlgArmy army)
    {
        Transform selectedPanel = armyUiObj.transform.FindChild("Selected/Army_Info");
        UICheckbox checkBox = armyUiObj.transform.GetComponent<UICheckbox>();
        // Slots without Default/Rout are checked for a Rout_defeated child instead. Either may be
        // missing.
        Transform defeatedImage = armyUiObj.transform.FindChild("Default/Rout");
        if (defeatedImage == null)
        {
            defeatedImage = armyUiObj.transform.FindChild("Rout_defeated");

        }
        Transform normalImage = armyUiObj.transform.FindChild("Selected");
        Transform defaultImage = armyUiObj.transform.FindChild("Default");
        // The TweenScale on the Default image drives the pulse that ArmyUiPulseFlag controls.
        TweenScale ts = defaultImage.GetComponent<TweenScale>();
        Transform disableImage = armyUiObj.transform.FindChild("Default/Disable");    
        Transform replaceArrow = armyUiObj.transform.FindChild("Default/Arrow");

        Transform ui1 = selectedPanel.FindChild("Grid/Panel_1");
        Transform ui2 = selectedPanel.FindChild("Grid/Panel_2");
        UIGrid grid = selectedPanel.FindChild("Grid").GetComponent<UIGrid>();
        UILabel heroNameLabel = selectedPanel.FindChild("Label_Hero_Name").GetComponent<UILabel>();

        UILabel hroop1Num = ui1.FindChild("Num_1").GetComponent<UILabel>();
        UILabel hroop2Num = ui2.FindChild("Num_2").GetComponent<UILabel>();

        UISprite heroTroop1Icon = ui1.FindChild("Icon_1").GetComponent<UISprite>();
        UISprite heroTroop2Icon = ui2.FindChild("Icon_2").GetComponent<UISprite>();

        UISprite UIPortrait = armyUiObj.transform.FindChild("Selected/Protrait/Icon_Hero").GetComponent<UISprite>();
        UISprite UIPortraitNormal = armyUiObj.transform.FindChild("Default/Icon_Hero_Normal").GetComponent<UISprite>();

        GameObject heroFlag1Normal = ui1.FindChild("Hero1 Flag BG Normal").gameObject;
        GameObject heroFlag1Injuried = ui1.FindChild("Hero1 Flag BG Injuried").gameObject;
        UILabel injuriedNum1 = ui1.FindChild("Injuried Num_1").GetComponent<UILabel>();

        GameObject heroFlag2Normal = ui2.FindChild("Hero2 Flag BG Normal").gameObject;
        GameObject heroFlag2Injuried = ui2.FindChild("Hero2 Flag BG Injuried").gameObject;
        UILabel injuriedNum2 = ui2.FindChild("Injuried Num_2").GetComponent<UILabel>();

        // The army name goes on the Selected panel.
        heroNameLabel.text = army.GetArmyName();

        // Both the selected and the default portrait get the army's lord portrait, so the slot
        // looks right in either state.
        GlobalFunction.ChangeArmyLordPotrait(army, UIPortrait);
        GlobalFunction.ChangeArmyLordPotrait(army, UIPortraitNormal);

        // A troop panel is shown only for a real unit that has healthy or injured soldiers.
        if (army.m_unit_1.unitId > 0 && (army.m_unit_1.unitCount + army.m_unit_1.hurtCount) > 0)
        {
            ui1.gameObject.SetActive(true);
            // In this mode the troop count is unitCount as is, with no injured soldiers taken off,
            // unlike UpdateArmyUi_Op2.
            hroop1Num.text = "" + army.m_unit_1.unitCount;

            if (army.m_unit_1.hurtCount > 0)
            {
                heroFlag1Normal.SetActive(false);
                heroFlag1Injuried.SetActive(true);

                // The injured count is formatted into localized string 199.
                injuriedNum1.text = string.Format(Global.GetString(199), army.m_unit_1.hurtCount);
                injuriedNum1.gameObject.SetActive(true);
            }
            else
            {
                heroFlag1Normal.SetActive(true);
                heroFlag1Injuried.SetActive(false);

                injuriedNum1.gameObject.SetActive(false);
            }

            // When the unit has no table entry, the icon keeps whatever sprite it had.
            var tab = TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
            if (tab != null)
            {
                GlobalFunction.ChangeSpriteAtlas(heroTroop1Icon, tab.Portrait);
            }
        }
        else
        {
            ui1.gameObject.SetActive(false);
        }

        if (army.m_unit_2.unitId > 0 && (army.m_unit_2.unitCount + army.m_unit_2.hurtCount) > 0)
        {
            ui2.gameObject.SetActive(true);
            hroop2Num.text = "" + army.m_unit_2.unitCount;

            if (army.m_unit_2.hurtCount > 0)
            {
                heroFlag2Normal.SetActive(false);
                heroFlag2Injuried.SetActive(true);
                injuriedNum2.text = string.Format(Global.GetString(199), army.m_unit_2.hurtCount);
                injuriedNum2.gameObject.SetActive(true);
            }
            else
            {
                heroFlag2Normal.SetActive(true);
                heroFlag2Injuried.SetActive(false);
                injuriedNum2.text = string.Empty;
                injuriedNum2.gameObject.SetActive(false);
            }

            var tab = TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
            if (tab != null)
            {
                GlobalFunction.ChangeSpriteAtlas(heroTroop2Icon, tab.Portrait);
            }
        }
        else
        {
            ui2.gameObject.SetActive(false);
        }

        // A routed army cannot be checked. Its slot shows the disable and replace markers, and
        // pulses only while ArmyUiPulseFlag is set.
        if (army.HasRout || army.ArmyState == NwSlgArmy.State.ROUT)
        {
            // A disabled checkbox cannot be toggled, so a routed army cannot be selected through
            // its slot.
            checkBox.enabled = false;
            normalImage.gameObject.SetActive(false);
            defaultImage.gameObject.SetActive(true);

            // The disable overlay and the replace arrow are both shown on a routed slot.
            NGUITools.SetActive(disableImage.gameObject, true);
            NGUITools.SetActive(replaceArrow.gameObject, true);

            if (ArmyUiPulseFlag)
            {
                ts.enabled = true;
            }
            else
            {
                ts.enabled = false;
            }
        }
        else
        {
            // For a live army only the routed markers and the pulse are turned off. The Selected
            // and Default images are left as they were.
            checkBox.enabled = true;
            disableImage.gameObject.SetActive(false);
            replaceArrow.gameObject.SetActive(false);
            ts.enabled = false;
        }

        // The defeated image is hidden in every case.
        if (defeatedImage != null)
        {
            defeatedImage.gameObject.SetActive(false);
        }

        // Troop panels may have been shown or hidden above, so the grid is laid out again at once.
        grid.Reposition();
    }

    /// <summary>
    /// Toggles the Default/Arrow child of every slot. The slot drawing methods also write this
    /// arrow, so a later redraw can override it.
    /// </summary>
    public void ShowArmyUIArrow(bool isShow)
    {
        foreach (UICheckbox army in UIArmyList)
        {
            Transform back = army.transform.FindChild("Default/Arrow");
            if (back)
            {
                back.gameObject.SetActive(isShow);
            }
        }
    }

    /// <summary>
    /// Slot drawing for the ArmyOnly mode. Visual state is collected in hasReplaceTimer and
    /// hasDisableFlag through the branches and applied to the disable image at the end.
    /// </summary>
    public void UpdateArmyUi_Op2(UICheckbox armyUiObj, NwSlgArmy army)
    {
        Transform selectedPanel = armyUiObj.transform.FindChild("Selected/Army_Info");
        UICheckbox checkBox = armyUiObj.transform.GetComponent<UICheckbox>();
        Transform defeatedImage = armyUiObj.transform.FindChild("Default/Rout");
        Transform defaultImage = armyUiObj.transform.FindChild("Default");
        // True when the slot's pulse runs. Selected slots always end with false.
        bool hasReplaceTimer = false;
        TweenScale ts = defaultImage.GetComponent<TweenScale>();
        Transform disableImage = armyUiObj.transform.FindChild("Default/Disable");
        // True when the slot should end with its disable image shown.
        bool hasDisableFlag = false;

        // The recruit label is a child of Disable, so it is only seen when the disable image is
        // visible.
        Transform recruitImage = armyUiObj.transform.FindChild("Default/Disable/Label_Recruit");

        Transform replaceArrow = armyUiObj.transform.FindChild("Default/Arrow");

        Transform recovery = armyUiObj.transform.FindChild("Default/Recovery");
        // Recovery_label is looked up and used directly, so the slot prefab must contain it.
        UILabel recoveryLabel =
            armyUiObj.transform.FindChild("Default/Recovery/Recovery_label").GetComponent<UILabel>();

        Transform normalImage = armyUiObj.transform.FindChild("Selected");
        // Selected/Disable is an optional child, hidden below when present.
        Transform selectedDisableImage = armyUiObj.transform.FindChild("Selected/Disable");

        Transform ui1 = selectedPanel.FindChild("Grid/Panel_1");
        Transform ui2 = selectedPanel.FindChild("Grid/Panel_2");
        UIGrid grid = selectedPanel.FindChild("Grid").GetComponent<UIGrid>();
        UILabel heroNameLabel = selectedPanel.FindChild("Label_Hero_Name").GetComponent<UILabel>();

        UILabel hroop1Num = ui1.FindChild("Num_1").GetComponent<UILabel>();
        UILabel hroop2Num = ui2.FindChild("Num_2").GetComponent<UILabel>();

        UISprite heroTroop1Icon = ui1.FindChild("Icon_1").GetComponent<UISprite>();
        UISprite heroTroop2Icon = ui2.FindChild("Icon_2").GetComponent<UISprite>();

        UISprite UIPortrait = armyUiObj.transform.FindChild("Selected/Protrait/Icon_Hero").GetComponent<UISprite>();

        UISprite UIPortraitNormal = armyUiObj.transform.FindChild("Default/Icon_Hero_Normal").GetComponent<UISprite>();

        GameObject heroFlag1Normal = ui1.FindChild("Hero1 Flag BG Normal").gameObject;
        GameObject heroFlag1Injuried = ui1.FindChild("Hero1 Flag BG Injuried").gameObject;
        UILabel injuriedNum1 = ui1.FindChild("Injuried Num_1").GetComponent<UILabel>();

        GameObject heroFlag2Normal = ui2.FindChild("Hero2 Flag BG Normal").gameObject;
        GameObject heroFlag2Injuried = ui2.FindChild("Hero2 Flag BG Injuried").gameObject;
        UILabel injuriedNum2 = ui2.FindChild("Injuried Num_2").GetComponent<UILabel>();

        heroNameLabel.text = army.GetArmyName();

        GlobalFunction.ChangeArmyLordPotrait(army, UIPortrait);
        GlobalFunction.ChangeArmyLordPotrait(army, UIPortraitNormal);

        // With the hurt-resume privilege, the troops shown exclude the injured count that the
        // privilege will restore.
        bool hasResumPrivilege = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(
            PlayerPrivilege.PrivilegeType.ArmyHurtResume) > 0;

        // The hurt state is kept per army slot, indexed by army id minus 1. It only affects the
        // display in PvE and raid modes.
        bool needRecovery =
            (LobbyNetworkManager.hurtUnitStates[army.GetArmyId() - 1] != Global.HurtUnitState.None) &&
            (SlgManager.IsInPvEMode() || SlgManager.IsInRaidMode());

        // Same rule as InitUIData's arrow call: the arrow shows only in PvE before the Gacha
        // tutorial step is passed.
        if (replaceArrow)
        {
            replaceArrow.gameObject.SetActive(SlgManager.IsInPvEMode() && !Tutorial.PassTutorial(Tutorial.TutorialStep.Gacha));
        }

        if (army.m_unit_1.unitId > 0 && (army.m_unit_1.unitCount + army.m_unit_1.hurtCount) > 0)
        {
            ui1.gameObject.SetActive(true);

            // With the privilege and a pending recovery, the VIP hurt count is shown. Without the
            // privilege, the plain hurt count is always shown.
            int tmpHurtCount1 = needRecovery ? army.m_unit_1.hurtVipCount : army.m_unit_1.hurtCount;
            tmpHurtCount1 = hasResumPrivilege ? tmpHurtCount1 : army.m_unit_1.hurtCount;
            // For example, with unitCount 100 and a hurt count of 20 under the privilege, the
            // label shows 80 and the injured flag shows 20.
            int tmpCount1 = hasResumPrivilege && tmpHurtCount1 > 0
                ? army.m_unit_1.unitCount - tmpHurtCount1
                : army.m_unit_1.unitCount;
            // The label holds the plain number with no cap.
            hroop1Num.text = "" + tmpCount1;

            if (tmpHurtCount1 > 0)
            {
                heroFlag1Normal.SetActive(false);
                heroFlag1Injuried.SetActive(true);

                // The injured count is formatted into localized string 199, as in
                // UpdateArmyUi_Op1.
                injuriedNum1.text = string.Format(Global.GetString(199), tmpHurtCount1);
                injuriedNum1.gameObject.SetActive(true);
            }
            else
            {
                heroFlag1Normal.SetActive(true);
                heroFlag1Injuried.SetActive(false);
                injuriedNum1.gameObject.SetActive(false);
            }

            var tab = TableManager.GetUnitAttributeByID(army.m_unit_1.unitId);
            if (tab != null)
            {
                GlobalFunction.ChangeSpriteAtlas(heroTroop1Icon, tab.Portrait);
            }
        }
        else
        {
            ui1.gameObject.SetActive(false);
        }

        if (army.m_unit_2.unitId > 0 && (army.m_unit_2.unitCount + army.m_unit_2.hurtCount) > 0)
        {
            ui2.gameObject.SetActive(true);

            // Unit 2 follows the same rules as unit 1. For example, with the privilege, a pending
            // recovery, hurtVipCount 5, hurtCount 12 and unitCount 50, the label shows 45 and the
            // injured flag shows 5.
            int tmpHurtCount2 = needRecovery ? army.m_unit_2.hurtVipCount : army.m_unit_2.hurtCount;
            tmpHurtCount2 = hasResumPrivilege ? tmpHurtCount2 : army.m_unit_2.hurtCount;
            int tmpCount2 = hasResumPrivilege && tmpHurtCount2 > 0
                ? army.m_unit_2.unitCount - tmpHurtCount2
                : army.m_unit_2.unitCount;

            hroop2Num.text = "" + tmpCount2;

            if (tmpHurtCount2 > 0)
            {
                heroFlag2Normal.SetActive(false);
                heroFlag2Injuried.SetActive(true);
                injuriedNum2.text = string.Format(Global.GetString(199), tmpHurtCount2);
                injuriedNum2.gameObject.SetActive(true);
            }
            else
            {
                heroFlag2Normal.SetActive(true);
                heroFlag2Injuried.SetActive(false);
                injuriedNum2.text = string.Empty;
                injuriedNum2.gameObject.SetActive(false);
            }

            var tab = TableManager.GetUnitAttributeByID(army.m_unit_2.unitId);
            if (tab != null)
            {
                GlobalFunction.ChangeSpriteAtlas(heroTroop2Icon, tab.Portrait);
            }
        }
        else
        {
            ui2.gameObject.SetActive(false);
        }

        //Disnable image in common case...
        if (selectedDisableImage != null)
        {
            selectedDisableImage.gameObject.SetActive(false);
        }

        // While armies cannot be disposed, the selected army keeps its selected look and stays
        // clickable.
        if (SlgGame.Active && !SlgGame.Active.CanDisposeArmy() && army == SlgManager.m_selectArmy)
        {
            hasReplaceTimer = false;

            if (normalImage != null)
            {
                normalImage.gameObject.SetActive(true);
            }

            // The collider sits on the slot root, so this keeps the slot clickable even while its
            // checkbox state is fixed.
            armyUiObj.transform.collider.enabled = true;
        }
        else
        {
            // Routed armies take this branch first, ahead of the result and reorganize states.
            if (army.HasRout || army.ArmyState == NwSlgArmy.State.ROUT)
            {
                if (defaultImage != null)
                {
                    defaultImage.gameObject.SetActive(true);
                }

                // The checkbox is disabled but the collider is enabled again at the end of this
                // branch, so the slot still receives clicks.
                checkBox.enabled = false;

                if (normalImage != null)
                {
                    normalImage.gameObject.SetActive(false);
                }

                if (defeatedImage != null)
                {
                    defeatedImage.gameObject.SetActive(false);
                }

                if (disableImage != null)
                {
                    // Only recorded here. The disable image is shown at the end, together with the
                    // recruit label under it.
                    hasDisableFlag = true;
                }

                if (recruitImage != null)
                {
                    // The recruit label shows in self and NVN modes, where OnSelectArmy opens the
                    // troop menu for a routed army.
                    if (SlgManager.IsInSelfMode() || SlgManager.IsInNVNMode())
                    {
                        recruitImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        recruitImage.gameObject.SetActive(false);
                    }
                }

                if (ArmyUiPulseFlag)
                {
                    ts.enabled = true;
                    hasReplaceTimer = true;
                }
                else
                {
                    ts.enabled = false;
                    hasReplaceTimer = false;
                }

                armyUiObj.transform.collider.enabled = true;
            }
            else if (army.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW)
            {
                // While the battle result shows, the slot displays the recovery group without its
                // countdown label and ignores clicks.
                if (defaultImage != null)
                {
                    defaultImage.gameObject.SetActive(true);
                }

                if (defeatedImage != null)
                {
                    defeatedImage.gameObject.SetActive(false);
                }

                if (recovery != null)
                {
                    recovery.gameObject.SetActive(true);
                }
                if (recoveryLabel != null)
                {
                    recoveryLabel.gameObject.SetActive(false);
                }

                if (disableImage != null)
                {
                    hasDisableFlag = false;
                }

                if (normalImage != null)
                {
                    normalImage.gameObject.SetActive(false);
                }

                // The slot ignores clicks while the result is on screen.
                armyUiObj.transform.collider.enabled = false;

				// There is only one long recovery effect at a time, shared by every slot.
				// ReleaseUIData destroys it.
				if (longEffect == null)
                {
                    GameObject effect = (GameObject)Resources.Load(recoveryLongEffectPath);
                    // The effect is parented to Default, the parent of Recovery.
                    longEffect = NGUITools.AddChild(recovery.transform.parent.gameObject, effect, false);
				}
            }
            else if (army.ArmyState == NwSlgArmy.State.REORGANIZE)
            {
                // A reorganizing slot shows the recovery group with its label, which
                // UpdateArmyReorganizeUi fills with the remaining time.
                if (defaultImage != null)
                {
                    defaultImage.gameObject.SetActive(true);
                }

                if (defeatedImage != null)
                {
                    defeatedImage.gameObject.SetActive(false);
                }

                if (recovery != null)
                {
                    recovery.gameObject.SetActive(true);
                }

                if (recoveryLabel != null)
                {
                    recoveryLabel.gameObject.SetActive(true);
                }

                if (disableImage != null)
                {
                    hasDisableFlag = false;
                }

                if (normalImage != null)
                {
                    normalImage.gameObject.SetActive(false);
                }

                // A reorganizing slot cannot be clicked.
                armyUiObj.transform.collider.enabled = false;

				if (longEffect == null)
                {
                    GameObject go = (GameObject)Resources.Load(recoveryLongEffectPath);
                    longEffect = NGUITools.AddChild(recovery.transform.parent.gameObject, go, false);
                }
            }
            else
            {
                // Here armies cannot be disposed and this army is not the selected one, since the
                // selected case was handled at the top. Its slot is greyed and unclickable.
                if (SlgGame.Active && !SlgGame.Active.CanDisposeArmy())
                {
                    if (defaultImage != null)
                    {
                        defaultImage.gameObject.SetActive(true);
                    }

                    if (defeatedImage != null)
                    {
                        defeatedImage.gameObject.SetActive(false);
                    }

                    if (recovery != null)
                    {
                        recovery.gameObject.SetActive(false);
                    }
                    if (recoveryLabel != null)
                    {
                        recoveryLabel.gameObject.SetActive(false);
                    }

                    if (disableImage != null)
                    {
                        hasDisableFlag = true;
                    }

                    if (recruitImage != null)
                    {
                        recruitImage.gameObject.SetActive(false);
                    }

                    armyUiObj.transform.collider.enabled = false;
                }
                else
                {
                    // Armies can be disposed. Other armies get the plain default look. The
                    // selected army gets the Selected look, and its Default image is left as it
                    // was.
                    if (army != SlgManager.m_selectArmy)
                    {
                        if (defaultImage != null)
                        {
                            defaultImage.gameObject.SetActive(true);
                        }

                        if (normalImage != null)
                        {
                            normalImage.gameObject.SetActive(false);
                        }

                        if (defeatedImage != null)
                        {
                            defeatedImage.gameObject.SetActive(false);
                        }

                        if (recovery != null)
                        {
                            recovery.gameObject.SetActive(false);
                        }
                        if (recoveryLabel != null)
                        {
                            recoveryLabel.gameObject.SetActive(false);
                        }

                        if (disableImage != null)
                        {
                            hasDisableFlag = false;
                        }
                    }
                    else
                    {
                        hasReplaceTimer = false;

                        if (normalImage != null)
                        {
                            normalImage.gameObject.SetActive(true);
                        }
                    }

                    // Every disposable army's slot stays clickable.
                    armyUiObj.transform.collider.enabled = true;
                }
            }
        }

        // The pulse tween runs only for other armies that can take a command: not selected, not
        // routed and not reorganizing. It never runs in the first battle.
        if (Tutorial.IsFirstBattle())
        {
            // During the first battle no slot pulses, whatever the state.
            ts.enabled = false;
            hasReplaceTimer = false;
        }
        else if (SlgGame.Active != null && SlgGame.Active.CanDisposeArmy() && 
            army != SlgManager.m_selectArmy && 
            army.ArmyState != NwSlgArmy.State.ROUT && 
            !army.HasRout &&
            army.ArmyState != NwSlgArmy.State.REORGANIZE)
        {
            ts.enabled = true;
            hasReplaceTimer = true;
        }
        else
        {
            ts.enabled = false;
            hasReplaceTimer = false;
        }


        // Input is blocked here whatever state was set above, during tutorials, the selection
        // debounce, or a paused raid.
        if (Tutorial.IgnoreArmyUi || m_armySelectDisable || (SlgManager.IsInRaidMode() && SlgManager.IsPaused))
        {
            // This can only turn the collider off, never on.
            armyUiObj.transform.collider.enabled = false;
        }

        // The selected army never gets the replace pulse.
        if (army == SlgManager.m_selectArmy)
        {
            hasReplaceTimer = false;
        }

        // The disable image is only switched on when one of the flags asks for it. This code does
        // not switch it off here.
        if (hasReplaceTimer)
        {
            // When the pulse runs, hasDisableFlag is always false, because the pulse case needs
            // CanDisposeArmy and excludes routed slots, the two branches that set it. So this line
            // hides the disable image on pulsing slots.
            disableImage.gameObject.SetActive(hasDisableFlag);
        }

        // Shows the disable image for routed slots and for slots greyed because armies cannot be
        // disposed.
        if (hasDisableFlag)
        {
            disableImage.gameObject.SetActive(hasDisableFlag);
        }

        // The grid is laid out again after the troop panels change.
        grid.Reposition();
    }

    /// <summary>
    /// Hides the slot row. UpdateArmyReorganizeUi stops updating while it is hidden, and ShowArmyUi
    /// activates it again.
    /// </summary>
    public void HideArmyUi()
    {
        ArmyListUiObj.SetActive(false);
    }

    /// <summary>
    /// id is the 1-based army id. Ids outside the slot range and new city maps are ignored.
    /// </summary>
    public void SetArmyCheckList(int id, bool checkMark)
    {
        if (SlgManager.IsNewCityMap())
        {
            return;
        }
        
        // For example, id 1 addresses UIArmyList[0].
        int index = id - 1;
        if (index >= 0 && index < UIArmyList.Count)
        {
            foreach (UICheckbox army in UIArmyList)
            {
                army.optionCanBeNone = true;
            }

            // Radio-style checkboxes normally refuse to be unchecked. optionCanBeNone is opened
            // for every box around the change and closed afterwards.
            if (UIArmyList[index].isChecked != checkMark)
            {
                UIArmyList[index].isChecked = checkMark;
            }

            // startsChecked is set too, so a re-enable of the box keeps this state.
            UIArmyList[index].startsChecked = checkMark;

            foreach (UICheckbox army in UIArmyList)
            {
                army.optionCanBeNone = false;
            }
        }
    }
    

    /***
     * Common UI
     * ***/

    public UILabel PlayerName;
    /// <summary>
    /// RandLevelRes is not written anywhere in this class.
    /// </summary>
    public UILabel RandLevelRes;
    /// <summary>
    /// RandRes holds the lord exp as "exp / cap", written by InitPlayerInfo.
    /// </summary>
    public UILabel RandRes;
    /// <summary>
    /// RandSlider is only written here when the lord exp cap is not positive, and then set to 0.
    /// </summary>
    public UISlider RandSlider;
    /// <summary>
    /// The entry last handled by ProcessUiResAniForLordLevel. LordLvUpAnimationOver reads it, so
    /// that method must run at least once first.
    /// </summary>
    private UiResAnimation lordUiResAnim;
    public GameObject GameResDisEffect;

    /// <summary>
    /// Queues a counter animation from now to target, drawn as "value / max" when max is positive.
    /// type keys the entry: a resource type value or HeroResType. HeroLevel turns on level-by-level
    /// stepping, and percentLabel gets a percent text.
    /// </summary>
    public void AddUiResAnimation(int type, GameObject icon, UILabel lable, UISlider slider,
        int now, int target, int max = 0, UILabel HeroLevel = null, UILabel percentLabel = null)
    {
        // An unchanged value is normally written straight to the label. An entry with a level
        // label still animates, because a level-up can leave the raw exp equal while the level
        // changes.
        if (now != target || HeroLevel != null)
        {
            // An entry of the same type is reused when one is running, otherwise a new one is
            // created below.
            UiResAnimation tmpUiResAni = null;

            for (int i = 0; i < m_UiResAniList.Count; i++)
            {
                // There is one running entry per resource type. A request for the same target is
                // ignored; otherwise the existing entry is reset and restarted from now.
                if (m_UiResAniList[i].type == type)
                {
                    if (m_UiResAniList[i].target == target)
                    {
                        return;
                    }

                    tmpUiResAni = m_UiResAniList[i];

                    break;
                }
            }

            // No running entry of this type, so a new one is made.
            if (tmpUiResAni == null)
            {
                tmpUiResAni = new UiResAnimation();
            }

            tmpUiResAni.type = type;
            tmpUiResAni.icon = icon;
            tmpUiResAni.lable = lable;
            tmpUiResAni.percentLabel = percentLabel;
            tmpUiResAni.slider = slider;
            tmpUiResAni.old = now;
            tmpUiResAni.target = target;
            tmpUiResAni.max = max;
            tmpUiResAni.heroLevel = HeroLevel;
            // Resetting time to 0 restarts the Lerp from the new old value.
            tmpUiResAni.time = 0;

            if (tmpUiResAni.heroLevel != null)
            {
                // Hero-level entries have max and target replaced from the hero's level table, so
                // the counter first runs toward the cap of the level the label shows.
                InitUiResAniForHeroLevel(tmpUiResAni);
            }

            if (tmpUiResAni.icon != null)
            {
				// The icon needs an Animation component with the Resource_Gather_Pulsing clip.
				ActiveAnimation.Play(tmpUiResAni.icon.animation, "Resource_Gather_Pulsing", AnimationOrTween.Direction.Forward);
            }

            m_UiResAniList.Add(tmpUiResAni);
        }
        else
        {
            // This draws the value as "now / max" or just now when max is not positive.
            if (max > 0)
            {
                lable.text = now.ToString() + " / " + max;
            }
            else
            {
                lable.text = now.ToString();
            }

            // The colour tag is added after the text is written, because ChangeLabelColor puts it
            // in front of the existing text.
            ChangeLabelColor((PlayerRes.RES_TYPE) type, lable);

            // The slider is only set for a positive cap.
            if (slider != null && max > 0)
            {
                float value = (float) now/max;
                slider.sliderValue = value;
            }
        }
    }

    /// <summary>
    /// Only command points, lord exp and army exp can turn green, and only when the matching VIP
    /// privilege is held. Other types leave the label unchanged.
    /// </summary>
    public void ChangeLabelColor(PlayerRes.RES_TYPE type, UILabel label)
    {
        // The green colour tag is built from GameConst on every call, even when it is not used.
        string color = GlobalFunction.ColorToUIHex(DataTables.GameConst.Color_Green_Positive);

        bool vip = false;
        switch (type)
        {
            case PlayerRes.RES_TYPE.COMMOND_POINT:
                vip = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(
                    PlayerPrivilege.PrivilegeType.CommondLimit) > 0;
                break;
            case PlayerRes.RES_TYPE.LORD_EXP:
                vip = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(
                    PlayerPrivilege.PrivilegeType.LordExp) > 0;
                break;
            case PlayerRes.RES_TYPE.EXP:
                vip = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(
                    PlayerPrivilege.PrivilegeType.ArmyExp) > 0;
                break;
        }
        // The colour tag is put in front of the text that was already written.
        if (vip)
        {
            label.text = color + label.text;
        }
    }

    /// <summary>
    /// Returns the unit entry whose Level matches, or null when the chain ends first. The hero's
    /// save entry is read without a null check, so HeroDbSaveId must exist in the table.
    /// </summary>
    private Tab_UnitAttribute GetHeroUnitAttributeByLevel(NwHero hero, int level)
    {
        Tab_UnitAttribute tmpTab = null;
        Tab_DBHeroSave dbHero = VelbeRio.Table.TableManager.GetDBHeroSaveByID(hero.HeroDbSaveId);
        // This walks the unit chain through Next, starting at the hero's job unit, until an entry
        // with the requested level is found.
        tmpTab = VelbeRio.Table.TableManager.GetUnitAttributeByID(dbHero.JobUnitIndex);
        while (tmpTab != null)
        {
            if (tmpTab.Level == level)
            {
                return tmpTab;
            }

            tmpTab = VelbeRio.Table.TableManager.GetUnitAttributeByID(tmpTab.Next);
        }

        // When the loop ends, tmpTab is null.
        return tmpTab;
    }

    /// <summary>
    /// With no selected army the entry keeps the max and target it was given.
    /// </summary>
    public void InitUiResAniForHeroLevel(UiResAnimation uiResAnim)
    {
        if (SlgManager.m_selectArmy != null)
        {
            // The starting level is read back from the label text, so HeroLevel must hold a plain
            // number here.
            int old = ParseResTextNum(uiResAnim.heroLevel.text);
            // For example, a label showing 3 with the hero at level 5 fills toward the cap of
            // level 3. A label showing 5 with the hero at level 5 runs toward the hero's current
            // exp.
            int curHeroLv = SlgManager.m_selectArmy.m_newHero.GetHeroLevel();
            // When the label is behind the hero's real level, the bar first fills to the cap of
            // the level shown. ProcessUiResAniForLordLevel then steps one level at a time.
            if (old < curHeroLv)
            {
                // This assumes the hero's level chain has an entry for the shown level.
                // GetHeroUnitAttributeByLevel returns null when the chain runs out.
                uiResAnim.max = GetHeroUnitAttributeByLevel(SlgManager.m_selectArmy.m_newHero, old).Exp;
                uiResAnim.target = uiResAnim.max;
            }
            else
            {
                uiResAnim.max = GetHeroUnitAttributeByLevel(SlgManager.m_selectArmy.m_newHero, old).Exp;
                uiResAnim.target = SlgManager.m_selectArmy.m_newHero.Exp;
            }

            
        }

    }

    /// <summary>
    /// Returns true when the label already shows the hero's real level or no army is selected, so
    /// the caller may remove the entry. Returns false after restarting the entry for the next
    /// level.
    /// </summary>
    public bool ProcessUiResAniForLordLevel(UiResAnimation uiResAnim)
    {
        if (SlgManager.m_selectArmy != null)
        {
            // The entry is remembered for LordLvUpAnimationOver.
            lordUiResAnim = uiResAnim;

            // The shown level is read back from the label text.
            int old = ParseResTextNum(uiResAnim.heroLevel.text);
            int curHeroLv = SlgManager.m_selectArmy.m_newHero.GetHeroLevel();
            // Each call advances the shown level by one. The last level aims at the real exp, and
            // every level before it fills to its cap. For example, going from level 3 to level 5
            // with 40 exp animates: fill 3 to its cap, fill 4 to its cap, then 5 up to 40.
            if (old < curHeroLv)
            {
                // The level label is advanced by exactly one step per call.
                uiResAnim.heroLevel.text = "" + (ParseResTextNum(uiResAnim.heroLevel.text) + 1);

                old += 1;
                uiResAnim.max = GetHeroUnitAttributeByLevel(SlgManager.m_selectArmy.m_newHero, old).Exp;
                if (old == curHeroLv)
                {
                    uiResAnim.target = SlgManager.m_selectArmy.m_newHero.Exp;
                }
                else
                {
                    uiResAnim.target = uiResAnim.max;
                }

                // The next pass starts from an empty bar.
                lordUiResAnim.old = 0;
                lordUiResAnim.time = 0;
                return false;
            }

            // The label has caught up with the hero's level, so the animation is finished.
            return true;
        }

        return true;
    }

    /// <summary>
    /// Steps the remembered entry one lord level at a time, the same way
    /// ProcessUiResAniForLordLevel steps hero levels, but with caps from GetResMaxNum and the
    /// player's lord exp as the final target.
    /// </summary>
    public void LordLvUpAnimationOver()
    {
        // Play(true) also plays the particle systems on child objects.
        LordLvupEffect.particleSystem.Play(true);
        
        // The label must still hold a plain level number.
        int old = ParseResTextNum(lordUiResAnim.heroLevel.text);
        int curLordLv = SlgPlayerInfo.GetLordLevel();

        // The level label moves up one step before the new cap is taken.
        lordUiResAnim.heroLevel.text = "" + (ParseResTextNum(lordUiResAnim.heroLevel.text) + 1);

        old += 1;
        // The lord cap is taken per level from GetResMaxNum. The final level aims at the current
        // lord exp, and earlier levels fill completely.
        lordUiResAnim.max = GlobalFunction.GetResMaxNum(old, PlayerRes.RES_TYPE.LORD_EXP);
        if (old == curLordLv)
        {
            lordUiResAnim.target = SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.LORD_EXP);
        }
        else
        {
            lordUiResAnim.target = lordUiResAnim.max;
        }

        lordUiResAnim.old = 0;
        lordUiResAnim.time = 0;
    }

    /// <summary>
    /// Each call moves every entry forward by Time.deltaTime and rewrites its label, slider and
    /// percent, then removes entries that reached their target.
    /// </summary>
    public void UpdateUiResAnimation()
    {
        // While the loading UI is up, time is not added, so animations resume where they stopped.
        if(UiLoading.isLoadingUI)
            return;
        
        UiResAnimation uiResAnim = null;

        for (int i = 0; i < m_UiResAniList.Count; i++)
        {
            uiResAnim = m_UiResAniList[i];
            uiResAnim.time += Time.deltaTime;

            // Mathf.Lerp clamps its fraction to 0..1, so once time reaches SlgResIconAnimTime the
            // value lands exactly on target and stays there. The int cast truncates. For example,
            // with old 100, target 200 and half the animation time gone, it shows 150.
            int curR = (int) Mathf.Lerp(uiResAnim.old, uiResAnim.target, uiResAnim.time/DataTables.GameConst.SlgResIconAnimTime);

            // The label text is rebuilt from scratch each step, so any earlier colour tag is
            // replaced.
            if (uiResAnim.max > 0)
            {
                uiResAnim.lable.text = curR.ToString() + " / " + uiResAnim.max;
            }
            else
            {
                uiResAnim.lable.text = curR.ToString();
            }
            // The colour tag goes in front of the fresh text.
            ChangeLabelColor((PlayerRes.RES_TYPE) uiResAnim.type, uiResAnim.lable);

            if (uiResAnim.slider != null)
            {
                // For command points, a negative max is shown as string 296 with a full bar, so it
                // never divides by a negative cap.
                if (uiResAnim.type == (int) PlayerRes.RES_TYPE.COMMOND_POINT && uiResAnim.max < 0)
                {
                    uiResAnim.lable.text = Global.GetString(296);
                    uiResAnim.slider.sliderValue = 1;
                }
                else
                {
                    // When max is 0 this division gives infinity or NaN, so callers pass a
                    // positive max whenever a slider is given.
                    float value = (float) curR/uiResAnim.max;
                    uiResAnim.slider.sliderValue = value;
                }
            }

            // The percent text is only written when the cap is positive. For example, 30 of 120
            // gives "25%".
            if (uiResAnim.max > 0 && uiResAnim.percentLabel != null)
            {
                uiResAnim.percentLabel.text = ((float)curR / uiResAnim.max * 100f).ToString("0.#") + "%";
            }

            // This completion check depends on the Lerp clamp above. An entry finishes only on the
            // frame its shown value equals target.
            if (curR == uiResAnim.target)
            {
                if (uiResAnim.heroLevel != null)
                {
                    // A hero-level entry is not removed while levels remain to animate.
                    // ProcessUiResAniForLordLevel then restarts it from 0 toward the next level's
                    // cap and returns false.
                    if (ProcessUiResAniForLordLevel(uiResAnim))
                    {
                        m_RemoveUiResAniList.Add(uiResAnim);
                    }
                }
                else
                {
                    m_RemoveUiResAniList.Add(uiResAnim);
                }
            }
        }

        // Finished entries are collected during the loop and removed afterwards, so m_UiResAniList
        // is never changed while it is being indexed.
        if (m_RemoveUiResAniList.Count > 0)
        {
            // Remove takes out the first occurrence of each finished entry.
            foreach (UiResAnimation uiResAni in m_RemoveUiResAniList)
            {
                m_UiResAniList.Remove(uiResAni);
            }

            // The scratch list is emptied for the next call.
            m_RemoveUiResAniList.Clear();
        }
    }

    /// <summary>
    /// Virtual, so derived screens can replace or extend what is drawn.
    /// </summary>
    public virtual void InitPlayerInfo()
    {
        if (PlayerName)
        {
            PlayerName.text = "" + SlgPlayerInfo.GetNickName();
        }

        // The lord level picks the exp cap shown below.
        int lordLevel = SlgPlayerInfo.GetLordLevel();


        // Self mode shows the lord head icon. PvE and NVN show the selected hero's portrait, and
        // with no selection the portrait keeps its old sprite.
        if (UIPortrait != null)
        {
            if (SlgManager.IsInSelfMode())
            {
                GlobalFunction.ChangeSpriteAtlas(UIPortrait, SlgManager.GetMySelfHeadIcon());
            }
            else if (SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode())
            {
                if (SlgManager.m_selectArmy != null)
                {
                    GlobalFunction.ChangeSpriteAtlas(UIPortrait, SlgManager.m_selectArmy.m_newHero.PortraitId);
                }
            }
        }

        if (RandRes != null)
        {
            // For example, 350 exp with a cap of 1000 reads "350 / 1000". Without a positive cap
            // only the number is shown.
            RandRes.text = "" + SlgPlayerRes.GetResNum(PlayerRes.RES_TYPE.LORD_EXP);

            int max = GlobalFunction.GetResMaxNum(lordLevel, PlayerRes.RES_TYPE.LORD_EXP);
            if (max > 0)
            {
                RandRes.text += " / " + max;
            }
            else
            {
                // With a positive cap the slider is not touched here.
                RandSlider.sliderValue = 0;
            }

            ChangeLabelColor(PlayerRes.RES_TYPE.LORD_EXP, RandRes);
        }
    }

    /// <summary>
    /// Virtual. Swaps between the VIP label with its icon and the no-VIP label. Both siblings must
    /// exist next to Reputation, or nothing changes.
    /// </summary>
    public virtual void UpdateResInfo()
    {
        if (Reputation)
        {
            // A level above 0 counts as VIP.
            int vip = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            Transform noVip = Reputation.transform.parent.FindChild("Label_noVIP");
            Transform vipIcon = Reputation.transform.parent.FindChild("VIP_Icon");
            if (noVip != null && vipIcon != null)
            {
                if (vip > 0)
                {
                    Reputation.text = GlobalFunction.GetVipLevelStr(vip);

                    noVip.gameObject.SetActive(false);
                    Reputation.gameObject.SetActive(true);
                    vipIcon.gameObject.SetActive(true);
                }
                else
                {
                    noVip.GetComponent<UILabel>().text = GlobalFunction.GetVipLevelStr(vip);
                    noVip.gameObject.SetActive(true);
                    Reputation.gameObject.SetActive(false);
                    vipIcon.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Both wrappers run the same UpdateResInfo, so derived overrides apply to either entry point.
    /// </summary>
    public void ProcessUpdateResInfo()
    {
        UpdateResInfo();
    }

    public void ProcessUpdatePlayerInfo()
    {
        UpdateResInfo();
    }

    /// <summary>
    /// Spawns the resource model for a foothold and returns it, or returns null when nothing is
    /// spawned: in a frozen tutorial scene, on a new city map when the foothold's building slot is
    /// in use, or when the foothold, table entries or prefab are missing.
    /// </summary>
    public virtual GameObject ProcessProductResModle(int fhId, string text, PlayerRes.RES_TYPE type, int funIndex)
    {
        if (Tutorial.InLimitedFrozenScene())
        {
            return null;
        }

        // On new city maps a foothold with a building command slot in use gets no model.
        if (SlgManager.IsNewCityMap())
        {
            var inUsedSlot = LobbyNetworkManager.playerCommandSlot.GetInUsedBuildingCommandSlot(fhId);
            if (inUsedSlot != null)
            {
                return null;
            }
        }


        // Without a running game there is no foothold to attach to, so it returns null.
        if (SlgGame.Active)
        {
            ClientFoothold tmpFh = SlgGame.Active.FindFhWithID(fhId);
            if (tmpFh != null)
            {
                // The resource setting is keyed by the resource type's integer value.
                Tab_ResourcesSetting tmpRes = DataTables.GetResourcesSetting((int) type);
                if (tmpRes != null)
                {
                    Tab_SLGResouces tmpModle = VelbeRio.Table.TableManager.GetSLGResoucesByID(tmpRes.Model);
                    if (tmpModle != null)
                    {
                        // A missing prefab is logged and gives null.
                        GameObject tmpGo = (GameObject) Resources.Load(tmpModle.Path);
                        if (tmpGo == null)
                        {
                            Debug.LogError("Cannot find res: " + tmpModle.Path);
                            return null;
                        }

                        GameObject go = (GameObject) Instantiate(tmpGo);
                        // The effect is optional and passed as the loaded prefab, not an instance.
                        Tab_SLGResouces tmpEffectModle = VelbeRio.Table.TableManager.GetSLGResoucesByID(tmpRes.Effect);
                        GameObject effectGo = null;
                        if (tmpEffectModle != null)
                        {
                            effectGo = (GameObject) Resources.Load(tmpEffectModle.Path);
                        }

                        // The foothold receives the model, its text and the effect prefab under
                        // funIndex.
                        tmpFh.AddResModle(funIndex, go, text, effectGo);

                        AnimationAndBindViewer tmpBind =
                            tmpFh.gameObject.transform.GetComponentInChildren<AnimationAndBindViewer>();
                        if (tmpBind != null)
                        {
                            // The model is placed at the foothold's head node when one exists. It
                            // stays at its spawn spot when the viewer has no such node, and goes
                            // to the foothold position when there is no viewer.
                            List<GameObject> tmpGoList = tmpBind.GetNodeListByName(Global.NodeHeadName);

                            if (tmpGoList.Count > 0)
                            {
                                go.transform.position = tmpGoList[0].transform.position;
                            }
                        }
                        else
                        {
                            go.transform.position = tmpFh.transform.position;
                        }

                        return go;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Plays the optional effect at the model's position and removes the model. A null model does
    /// nothing, and the effect instance is not destroyed here.
    /// </summary>
    public void DisappearResModle(GameObject go, GameObject effectPrefab)
    {
        if (go != null)
        {
            if (effectPrefab)
            {
                // The effect is placed where the model stands when this is called.
                GameObject particle = (GameObject) Instantiate(effectPrefab);
                particle.transform.position = go.transform.position;
            }

            // Models with an end animation remove themselves; others are destroyed at once.
            DestroyAfterEndAnim des = go.GetComponent<DestroyAfterEndAnim>();

            if (des != null)
            {
                des.PlayEndAnim();
            }
            else
            {
                Destroy(go);
            }
        }
    }

    /// <summary>
    /// Shows floating gain text over the foothold. Missing games or footholds are ignored.
    /// </summary>
    public void ProcessProductDyResText(int fhId, string text)
    {
        if (SlgGame.Active)
        {
            ClientFoothold tmpFh = SlgGame.Active.FindFhWithID(fhId);
            if (tmpFh != null)
            {
                GlobalFunction.CreateAndShowDynamicText(tmpFh.gameObject, text,
                    Global.NormalInfoType.GAIN_RES);
            }
        }
    }

    /// <summary>
    /// This pulls the leading number from label text. "45 / 100" gives 45 and "[ff8d35]45" gives
    /// 45. Text that does not parse gives 0.
    /// </summary>
    public int ParseResTextNum(string num)
    {
        // For example, "45 / 100" is cut at the first space to "45".
        if (num.Contains("/"))
        {
            // The cut is at the first space, so this expects the " / " form that this class
            // writes.
            num = num.Substring(0, num.IndexOf(" "));
        }

        // Only the text after the first "]" is kept, dropping a leading colour tag.
        if (num.Contains("]"))
        {
            num = num.Substring(num.IndexOf("]") + 1);
        }

        // TryParse leaves 0 when the text is not a number.
        int ret = 0;
        Int32.TryParse(num, out ret);
        return ret;
    }

    /// <summary>
    /// Writes the same cap text into every label under go: the resource number of the given lord
    /// level, formatted into localized string 316.
    /// </summary>
    public void UpdateResLableMax(GameObject go, int lordLevel, PlayerRes.RES_TYPE resType)
    {
        // Every UILabel in go's children gets the same text.
        UILabel[] tmpLb = go.GetComponentsInChildren<UILabel>();

        if (tmpLb != null)
        {
            // With no entry for this lord level the labels are left unchanged.
            Tab_LordLvAttribute lord = VelbeRio.Table.TableManager.GetLordLvAttributeByID(lordLevel);

            if (lord != null)
            {
                // Resource types are 1-based, and the lord table indices are 0-based.
                int index = ((int) resType - 1); // index 由资源类型对应

                for (int a = 0; a < tmpLb.Length; a++)
                {
                    // The range check is the same for every label, so either all labels are
                    // written or none.
                    if (index >= 0 && index < lord.GetResNumCount())
                    {
                        int n = lord.GetResNumbyIndex(index);
                        tmpLb[a].text = string.Format(Global.GetString(316), n.ToString());
                    }
                }
            }
        }
    }

    /***
    * For Lord Exploration
    * ***/
    public enum ExploreIconType
    {
        /// <summary>
        /// The enum order is the index into GameUIFhExploreIcons, so inserting a member shifts the
        /// prefab of every later member.
        /// </summary>
        Explore,
        Unknown,
        Boss,
        BossExplore,
        NvNHot,
        ExploreGray, Normal, Treasure
    };

    /// <summary>
    /// One prefab per ExploreIconType value, in enum order.
    /// </summary>
    public GameObject[] GameUIFhExploreIcons;
    public GameObject GameUIFhExploreItem;
    public GameObject GameUIFhExploreIcon;
    public GameObject GameUIFhExploreIconSmall;

    /// <summary>
    /// Every explore item gets the fixed name "CFH_Explore".
    /// </summary>
    public GameObject AddNewUiFootHoldExploreItem()
    {
        GameObject go = (GameObject) Instantiate(GameUIFhExploreItem);
        go.name = "CFH_" + "Explore";
        return go;
    }

    /// <summary>
    /// Returns null when the array is too short or the entry is empty.
    /// </summary>
    public GameObject AddNewUiFootHoldExploreIcon(ExploreIconType type)
    {
        GameObject go = null;

        // The prefab array is indexed by the enum value. A short array or an empty entry gives
        // null.
        if (GameUIFhExploreIcons.Length > (int) type && GameUIFhExploreIcons[(int) type] != null)
        {
            go = (GameObject) Instantiate(GameUIFhExploreIcons[(int) type]);
        }

        return go;
    }


    //****** Battle Reminder....
    public enum BattleReminderType
    {
        /// <summary>
        /// Start is used for the start, lose and new-army reminders, as ShowBattleReminder sets it.
        /// Win and AllWipeOut get a timed lifetime.
        /// </summary>
        None,
        Start,
        Win,
        AllWipeOut
    }

    /// <summary>
    /// Root of the reminder group. It stays active while its children are switched.
    /// </summary>
    public GameObject BattleReminder;
    public GameObject BattleReminderStart;
    public GameObject BattleReminderWin;
    public GameObject BattleReminderLose;
    public GameObject BattleReminderNewArmy;
    /// <summary>
    /// Seconds left before UpdateBattleReminder hides a Win or AllWipeOut reminder. 0 means no
    /// countdown.
    /// </summary>
    private float BattleReminderTimer;

    /// <summary>
    /// Backing field for CurrentBattleReminderType.
    /// </summary>
    private BattleReminderType m_currentBattleReminderType = BattleReminderType.None;

    public BattleReminderType CurrentBattleReminderType
    {
        get { return m_currentBattleReminderType; }
        set
        {
            m_currentBattleReminderType = value;
            // Only Win and AllWipeOut start a lifetime. UpdateBattleReminder counts it down and
            // then hides the reminder.
            if (m_currentBattleReminderType == BattleReminderType.Win ||
                m_currentBattleReminderType == BattleReminderType.AllWipeOut)
            {
                BattleReminderTimer = DataTables.GameConst.BattleReminderLifeTime;
            }
        }
    }

    /// <summary>
    /// Ends the current reminder, either when its timer runs out or when called directly.
    /// </summary>
    public void HideBattleReminder()
    {
        // Dismissing an all-wiped-out reminder in raid mode ends the raid as an attacker army-out.
        if (CurrentBattleReminderType == BattleReminderType.AllWipeOut)
        {
            if (SlgManager.IsInRaidMode())
            {
                SlgGame.Active.HandleRaidEnd(SlgGame.RaidEndType.AttackerArmyOut);
            }
        }
        // The type is reset after the raid end is handled, so the check above still sees
        // AllWipeOut.
        CurrentBattleReminderType = BattleReminderType.None;

        // Hides every reminder child while keeping the root active.
        HideBattleReminderUI();
    }
    /// <summary>
    /// The root is set active and each assigned reminder child is hidden.
    /// </summary>
    public void HideBattleReminderUI()
    {
        if (BattleReminder)
        {
            BattleReminder.SetActive(true);
        }
        if (BattleReminderStart)
        {
            BattleReminderStart.SetActive(false);
        }
        if (BattleReminderWin)
        {
            BattleReminderWin.SetActive(false);
        }
        if (BattleReminderLose)
        {
            BattleReminderLose.SetActive(false);
        }
        if (BattleReminderNewArmy)
        {
            BattleReminderNewArmy.SetActive(false);
        }
    }

    /// <summary>
    /// StartObj and StartText are the pending start reminder set by the Set* methods. The Last*
    /// pair keeps the one most recently shown, for ShowBattleReminderLastStart.
    /// </summary>
    private GameObject StartObj;
    private string StartText;
    private GameObject LastStartObj;
    private string LastStartText;
    /// <summary>
    /// Shows the pending start reminder, or the default one, and records it as the last shown.
    /// </summary>
    public void ShowBattleReminderStart()
    {
        // With no pending Set* call, the default start reminder and text 422 are used.
        if (StartObj == null)
        {
            StartObj = BattleReminderStart;
            StartText = Global.GetString(422);
        }

        // Showing the start or new-army object sets the reminder type to Start.
        ShowBattleReminder(StartObj);
        if (StartObj)
        {
            UILabel label = StartObj.GetComponentInChildren<UILabel>();
            if (label)
            {
                label.text = StartText;
            }
        }
        // The shown reminder is kept for ShowBattleReminderLastStart. The pending one is cleared,
        // so the next start falls back to the default.
        LastStartObj = StartObj;
        LastStartText = StartText;
        // The pending reminder is cleared after it is shown.
        ClearBattleReminderStartObj();
    }

    private void ClearBattleReminderStartObj()
    {
        StartObj = null;
        StartText = string.Empty;
    }

    /// <summary>
    /// Shows the last start reminder again with its text. Before any start reminder has been shown
    /// LastStartObj is null, so every reminder child is hidden instead.
    /// </summary>
    public void ShowBattleReminderLastStart()
    {
        // The reminder type becomes Start as ShowBattleReminder activates the object.
        ShowBattleReminder(LastStartObj);
        if (LastStartObj)
        {
            UILabel label = LastStartObj.GetComponentInChildren<UILabel>();
            if (label)
            {
                label.text = LastStartText;
            }
        }
    }

    /// <summary>
    /// Localized string 424 is formatted with the name.
    /// </summary>
    public void ShowBattleReminderWinWipeOut(string name)
    {
        ShowBattleReminderWin();
        if (BattleReminderWin)
        {
            UILabel label = BattleReminderWin.GetComponentInChildren<UILabel>();
            if (label)
            {
                label.text = string.Format(Global.GetString(424), name);
            }
        }
    }

    /// <summary>
    /// Localized string 423 is formatted with the name and the minutes text.
    /// </summary>
    public void ShowBattleReminderWinDefeat(string name, string mins)
    {
        ShowBattleReminderWin();
        if (BattleReminderWin)
        {
            UILabel label = BattleReminderWin.GetComponentInChildren<UILabel>();
            if (label)
            {
                label.text = string.Format(Global.GetString(423), name, mins);
            }
        }
    }

    /// <summary>
    /// Showing the win object sets the type to Win, which starts the lifetime countdown.
    /// </summary>
    public void ShowBattleReminderWin()
    {
        ShowBattleReminder(BattleReminderWin);
    }

    /// <summary>
    /// The Set* methods only prepare the new-army reminder and its text. Nothing is shown until the
    /// next ShowBattleReminderStart.
    /// </summary>
    public void SetBattleReminderStartWipeOutBySomeone(string name)
    {
        StartObj = BattleReminderNewArmy;
        StartText = string.Format(Global.GetString(427), name);
    }

    /// <summary>
    /// Uses localized string 428 with no name.
    /// </summary>
    public void SetBattleReminderStartWipeOut()
    {
        StartObj = BattleReminderNewArmy;
        StartText = Global.GetString(428);
    }

    /// <summary>
    /// Formats localized string 425 with the name.
    /// </summary>
    public void SetBattleReminderStartDefeatBySomeone(string name)
    {
        StartObj = BattleReminderNewArmy;
        StartText = string.Format(Global.GetString(425), name);
    }

    /// <summary>
    /// Uses localized string 426 with no name.
    /// </summary>
    public void SetBattleReminderStartDefeat()
    {
        StartObj = BattleReminderNewArmy;
        StartText = Global.GetString(426);
    }

    /// <summary>
    /// Shows the lose reminder with localized string 429 and gives it the AllWipeOut type. Nothing
    /// happens to the type if the lose object is not assigned.
    /// </summary>
    public void ShowBattleReminderLoseAllWipeOut()
    {
        ShowBattleReminder(BattleReminderLose);
        if (BattleReminderLose)
        {
            UILabel label = BattleReminderLose.GetComponentInChildren<UILabel>();
            if (label)
            {
                label.text = Global.GetString(429);
            }
            // This must come after ShowBattleReminder, which sets the type to Start for the lose
            // object. The later assignment starts the countdown and makes HideBattleReminder end a
            // raid.
            CurrentBattleReminderType = BattleReminderType.AllWipeOut;
        }
    }

    /// <summary>
    /// Activates the root and shows only the child equal to go. A null go hides every child and
    /// leaves the type unchanged.
    /// </summary>
    private void ShowBattleReminder(GameObject go)
    {
        if (BattleReminder)
        {
            BattleReminder.SetActive(true);
        }
        if (BattleReminderStart)
        {
            // Each child is active only when it is the object asked for.
            bool active = go == BattleReminderStart;
            if (active)
            {
                CurrentBattleReminderType = BattleReminderType.Start;
            }
            BattleReminderStart.SetActive(active);

            // In NVN mode, the reminder's vertical anchor offset depends on whether the NVN button
            // group is open.
            if (active && SlgManager.IsInNVNMode() && UiNVNManager.Active)
            {
                // Only the vertical offset changes: 0.32 with the NVN button group open and 0.06
                // otherwise. The horizontal offset is kept.
                Vector2 vec = BattleReminderStart.GetComponent<UIAnchor>().relativeOffset;
                if (UiNVNManager.Active.IsButtonGroupOpen())
                {
                    BattleReminderStart.GetComponent<UIAnchor>().relativeOffset = new Vector2(vec.x, 0.32f);
                }
                else

                {
                    BattleReminderStart.GetComponent<UIAnchor>().relativeOffset = new Vector2(vec.x, 0.06f);
                }       
            }
        }
        // The win reminder sets the type to Win, which starts its timer through the property.
        if (BattleReminderWin)
        {
            bool active = go == BattleReminderWin;
            if (active)
            {
                CurrentBattleReminderType = BattleReminderType.Win;
            }
            BattleReminderWin.SetActive(active);
        }
        if (BattleReminderLose)
        {
            bool active = go == BattleReminderLose;
            if (active)
            {
                CurrentBattleReminderType = BattleReminderType.Start;
            }
            BattleReminderLose.SetActive(active);
        }
        if (BattleReminderNewArmy)
        {
            bool active = go == BattleReminderNewArmy;
            if (active)
            {
                CurrentBattleReminderType = BattleReminderType.Start;
            }
            BattleReminderNewArmy.SetActive(active);

            if (active && SlgManager.IsInNVNMode() && UiNVNManager.Active)
            {
                Vector2 vec = BattleReminderNewArmy.GetComponent<UIAnchor>().relativeOffset;
                if (UiNVNManager.Active.IsButtonGroupOpen())
                {
                    BattleReminderNewArmy.GetComponent<UIAnchor>().relativeOffset = new Vector2(vec.x, 0.32f);
                }
                else

                {
                    BattleReminderNewArmy.GetComponent<UIAnchor>().relativeOffset = new Vector2(vec.x, 0.06f);
                }       
            }
        }
    }

    /// <summary>
    /// Each call takes Time.deltaTime off the timer. When it reaches 0 the timer is clamped to 0
    /// and the reminder is hidden once.
    /// </summary>
    public void UpdateBattleReminder()
    {
        if (BattleReminderTimer > 0)
        {
            // For example, with a 3 s lifetime the reminder is hidden on the first call after 3 s
            // have passed.
            BattleReminderTimer -= Time.deltaTime;
            if (BattleReminderTimer <= 0)
            {
                BattleReminderTimer = 0;
                HideBattleReminder();
            }
        }
    }

    /// <summary>
    /// A frame that is inactive in the hierarchy gets no animation, so nothing is queued for later.
    /// </summary>
    public void ShowLBFrame(bool isShow)
    {
        // Checked before either clip plays.
        if (!LBFrameAnim.activeInHierarchy)
        {
            return;
        }

        if (isShow)
        {
            ActiveAnimation.Play(LBFrameAnim.animation, "BottomLeftPanel_Appear", AnimationOrTween.Direction.Forward);
        }
        else
        {
            ActiveAnimation.Play(LBFrameAnim.animation, "BottomLeftPanel_DisAppear", AnimationOrTween.Direction.Forward);
        }
    }

    /***
     * Raid Panel...
     * **/
    public GameObject m_raidCombatObject;

    /// <summary>
    /// Opens or closes the raid combat overlay. Opening also fills both fighters' names and VIP
    /// badges and hides the bottom-left frame.
    /// </summary>
    public void SwitchRaidCombat(bool b)
    {
        if (!b)
        {
            // Hiding the overlay resets the UI state it remembers, so the next raid starts fresh.
            UiStateMemory uism = m_raidCombatObject.GetComponent<UiStateMemory>();
            if (uism)
            {
                uism.Reset();
            }
        }
        else
        {
            // Opening calls RefreshOperationIgnore(true) and clears the foothold selection, so
            // SlgGame.Active must exist whenever b is true.
            RefreshOperationIgnore(true);
            SlgGame.Active.CancelSelectFoothold();
        }

        // The overlay is switched after the reset or preparation above.
        m_raidCombatObject.SetActive(b);

        // Names and VIP badges are filled only when both sides of the fight are known.
        if (b && SlgManager.Attacker != null && SlgManager.BeAttacker != null)
        {
            // These paths are read inside the overlay. The VIP objects below are used without null
            // checks, so they must exist.
            Transform A = m_raidCombatObject.transform.FindChild("Combat/Grid_A/2_PlayerALabel");
            Transform B = m_raidCombatObject.transform.FindChild("Combat/Grid_B/2_PlayerBLabel");
            Transform BOSS = m_raidCombatObject.transform.FindChild("Combat/Grid_BOSS/BossName");

            UIGrid gridA = m_raidCombatObject.transform.FindChild("Combat/Grid_A").GetComponent<UIGrid>();
            UIGrid gridB = m_raidCombatObject.transform.FindChild("Combat/Grid_B").GetComponent<UIGrid>();
            Transform vipObjectA = m_raidCombatObject.transform.FindChild("Combat/Grid_A/1_VIP_A");
            Transform vipObjectB = m_raidCombatObject.transform.FindChild("Combat/Grid_B/1_VIP_B");

            Transform vipCrownA = vipObjectA.FindChild("Crown");
            Transform vipCrownB = vipObjectB.FindChild("Crown");

            UILabel vipLevelA = vipObjectA.FindChild("PlayerAVIP").GetComponent<UILabel>();
            UILabel vipLevelB = vipObjectB.FindChild("PlayerBVIP").GetComponent<UILabel>();

            NwSlgArmy Red = SlgManager.Attacker.ArmyOwnerType == SlgManager.GetMyForcesId()
                ? SlgManager.Attacker
                : SlgManager.BeAttacker;
            NwSlgArmy Blue = SlgManager.BeAttacker.ArmyOwnerType == SlgManager.GetMyForcesId()
                ? SlgManager.Attacker
                : SlgManager.BeAttacker;

            if (A)
            {
                // A special UI name wins when it is not empty. Otherwise the army name is shown
                // with its colour tags stripped.
                if (Red.m_clientPlayer.GetSpeUIarmyName() != string.Empty)
                {
                    A.GetComponent<UILabel>().text = Red.m_clientPlayer.GetSpeUIarmyName();
                }
                else
                {
                    A.GetComponent<UILabel>().text = GlobalFunction.GetNameWithoutColor(Red.GetArmyName());
                }
            }
            if (B)
            {
                if (Blue.m_clientPlayer.GetSpeUIarmyName() != string.Empty)
                {
                    B.GetComponent<UILabel>().text = Blue.m_clientPlayer.GetSpeUIarmyName();
                }
                else
                {
                    B.GetComponent<UILabel>().text = GlobalFunction.GetNameWithoutColor(Blue.GetArmyName());
                }
            }

            // Hide dynamic army name
            Red.m_clientPlayer.HideArmyName();
            Blue.m_clientPlayer.HideArmyName();

            // A side with a boss shows the boss name row instead of the B label.
            if (Blue.HasBoss() && BOSS != null)
            {
                // The B label is hidden while the boss row is shown.
                B.gameObject.SetActive(false);
                BOSS.parent.gameObject.SetActive(true);
                BOSS.GetComponent<UILabel>().text = GlobalFunction.GetNameWithoutColor(Blue.GetArmyName());
            }
            else
            {
                B.gameObject.SetActive(true);
                if (BOSS != null)
                {
                    BOSS.parent.gameObject.SetActive(false);
                }
            }


            // Red's VIP level starts from the stored m_ShadowVipLv.
            int vipLv = Red.m_ShadowVipLv;
            // When an army's name equals its player name, the live VIP level is used instead of
            // the stored m_ShadowVipLv.
            if (Red.GetArmyName() == Red.PlayerName)
            {
                vipLv = LobbyNetworkManager.playerPrivilege.GetCurrentEffectVipLevel();
            }

            // The crown shows only for a VIP level above 0.
            vipLevelA.text = GlobalFunction.GetVipTitleStr(vipLv);
            if (vipLv > 0)
            {
                vipCrownA.gameObject.SetActive(true);
            }
            else
            {
                vipCrownA.gameObject.SetActive(false);
            }

            // Self and PvE hide the opponent's badge. Raid and NVN show it from the stored
            // m_ShadowVipLv.
            if (SlgManager.IsInSelfMode() || SlgManager.IsInPvEMode())
            {
                vipObjectB.gameObject.SetActive(false);
            }
            else if (SlgManager.IsInRaidMode())
            {
                vipObjectB.gameObject.SetActive(true);

                int lv = Blue.m_ShadowVipLv;
                vipLevelB.text = GlobalFunction.GetVipTitleStr(lv);
                if (lv > 0)
                {
                    vipCrownB.gameObject.SetActive(true);
                }
                else
                {
                    vipCrownB.gameObject.SetActive(false);
                }
            }
            else if (SlgManager.IsInNVNMode())
            {
                vipObjectB.gameObject.SetActive(true);

                // NPC armies in NVN mode show no VIP badge.
                if (GlobalFunction.CheckArmyIsNpc(Blue))
                {
                    vipObjectB.gameObject.SetActive(false);
                }
                else
                {
                    int lv = Blue.m_ShadowVipLv;
                    vipLevelB.text = GlobalFunction.GetVipTitleStr(lv);
                    if (lv > 0)
                    {
                        vipCrownB.gameObject.SetActive(true);
                    }
                    else
                    {
                        vipCrownB.gameObject.SetActive(false);
                    }
                }
            }

            //force UI Refresh...
            gridA.repositionNow = true;
            gridB.repositionNow = true;

            // HideNvnFightNodeStateUi
            if (SlgManager.IsInNVNMode() && UiNVNManager.Active)
            {
                UiNVNManager.Active.HideNvnFightNodeStateUi();
            }

            // The bottom-left frame plays its hide animation while the overlay is open.
            ShowLBFrame(false);
        }
    }

    /// <summary>
    /// Prefab for the brief combat result panel. It must carry a BattleResult component.
    /// </summary>
    public GameObject briefCombatResultPrefab;
    /// <summary>
    /// The single result panel, kept between InstantiateBriefCombatResult calls.
    /// </summary>
    private BattleResult battleResult;

    public BattleResult InstantiateBriefCombatResult()
    {
        // The result panel is created once and reused until DestroyBriefCombatResult.
        if (battleResult == null)
        {
            // If the prefab has no BattleResult component the field stays null, and the next call
            // clones the prefab again.
            GameObject go = (GameObject) Instantiate(briefCombatResultPrefab);
            if (go)
            {
                battleResult = go.GetComponent<BattleResult>();
            }
        }

        return battleResult;
    }

    public BattleResult GetBriefCombatResult()
    {
        return battleResult;
    }

    /// <summary>
    /// The field is not reset. Once Unity has destroyed the object it compares equal to null, and
    /// InstantiateBriefCombatResult then creates a fresh panel.
    /// </summary>
    public void DestroyBriefCombatResult()
    {
        if (battleResult != null)
        {
            Destroy(battleResult.gameObject);
        }
    }

    /// <summary>
    /// Backing field for SkipBattle. InitUIData skips InitPlayerInfo when it is set, and
    /// UpdateCombat starts the brief battle timer.
    /// </summary>
    private bool m_skipBattle;

    public bool SkipBattle
    {
        get { return m_skipBattle; }
        set { m_skipBattle = value; }
    }

    /// <summary>
    /// When set, opening the overlay also shows the crash banner, using the win flag of
    /// BattleResult.Active.
    /// </summary>
    public bool CrashBattle;

    /// <summary>
    /// Starts the combat timer chain that UpdateCombat runs. A time of 0 or less starts nothing.
    /// </summary>
    public virtual void ShowCombat(float time)
    {
        m_combatCameraTimer = time;
    }


    /// <summary>
    /// Timers of the chain. Each counts down only while positive and is clamped to 0 when it fires.
    /// </summary>
    private float m_combatCameraTimer;
    private float m_combatAnimationTimer;
    private float m_switchSceneTimer;
    private float m_briefBattleTimer;


    public void UpdateCombat()
    {
        // This is a timer chain. The camera delay opens the raid overlay. After 0.1 s the attack
        // show plays. When skipping, 2 s later the overlay closes and the brief battle starts.
        if (m_combatCameraTimer > 0)
        {
            // Time.deltaTime is taken off each call, so the chain only advances while this is
            // called.
            m_combatCameraTimer -= Time.deltaTime;
            if (m_combatCameraTimer <= 0)
            {
                m_combatCameraTimer = 0;
                SwitchRaidCombat(true);
                // The attack show waits one short tick after the overlay is switched on.
                m_combatAnimationTimer = 0.1f;

                // The crash banner shows only when CrashBattle is set and both a result and the
                // banner object exist.
                if (CrashBattle && BattleResult.Active && UICrashBattle)
                {
                    ShowCrashBattle(true, BattleResult.Active.m_isWin);
                }
            }
        }
        // This timer can fire in the same call that set it only if the frame took longer than 0.1
        // s.
        if (m_combatAnimationTimer > 0)
        {
            m_combatAnimationTimer -= Time.deltaTime;
            if (m_combatAnimationTimer <= 0)
            {
                m_combatAnimationTimer = 0;

                // Raids need both sides known. Other modes use the attacker's m_Enemy.
                if (SlgManager.IsInRaidMode())
                {
                    if (SlgManager.Attacker != null && SlgManager.BeAttacker != null)
                    {
                        // In a raid, the attack show is played from the side that is mine.
                        if (SlgManager.Attacker.m_isMyself)
                        {
                            SlgManager.Attacker.m_clientPlayer.PlayAttackShowBack(SlgManager.BeAttacker.m_clientPlayer,
                                SlgManager.Attacker.m_clientPlayer.transform.position);
                        }
                        else
                        {
                            SlgManager.BeAttacker.m_clientPlayer.PlayAttackShowBack(SlgManager.Attacker.m_clientPlayer,
                                SlgManager.BeAttacker.m_clientPlayer.transform.position);
                        }

                        if (SkipBattle)
                        {
                            // The brief battle starts 2 s after the attack show, and only when
                            // skipping.
                            m_briefBattleTimer = 2.0f;
                        }
                    }
                }
                else
                {
                    // Outside raids the attack show always plays from the attacker's side.
                    if (SlgManager.Attacker != null && SlgManager.Attacker.m_Enemy != null)
                    {
                        SlgManager.Attacker.m_clientPlayer.PlayAttackShowBack(SlgManager.Attacker.m_Enemy.m_clientPlayer,
                            SlgManager.Attacker.m_clientPlayer.transform.position);

                        if (SkipBattle)
                        {
                            m_briefBattleTimer = 2.0f;
                        }
                    }
                }
            }
        }
        
        // The last step closes the overlay before the skip moves start.
        if (m_briefBattleTimer > 0)
        {
            m_briefBattleTimer -= Time.deltaTime;
            if (m_briefBattleTimer <= 0)
            {
                m_briefBattleTimer = 0;
                SwitchRaidCombat(false);

                // Both armies then skip-move over 0.5 s.
                StartBriefBattle();
            }
        }
    }

    /// <summary>
    /// Loads the battle scene for the attacker's current foothold. It needs SlgManager.Attacker to
    /// be set.
    /// </summary>
    private void GotoBattleScene()
    {
        SlgManager.GotoBattleScene(SlgManager.Attacker.m_curFhId);
    }

    /// <summary>
    /// Starts the skip move on the attacker and, when present, on its enemy, both with the same 0.5
    /// s duration so they arrive together.
    /// </summary>
    private void StartBriefBattle()
    {
        if (SlgManager.Attacker != null)
        {
            float time = 0.5f;
            SlgManager.Attacker.m_clientPlayer.StartSkipMove(time);
            if (SlgManager.Attacker.m_Enemy != null)
            {
                SlgManager.Attacker.m_Enemy.m_clientPlayer.StartSkipMove(time);
            }
        }
    }

    /***
     * VIP Privilege Icon
     * ***/

    public GameObject commandPoint;
    /// <summary>
    /// commandPoint and armyExp are the plain icons paired with commandPointVip and armyExpVip.
    /// lordExpVip has no plain twin here.
    /// </summary>
    public GameObject armyExp;
    public GameObject lordExpVip;
    public GameObject commandPointVip;
    public GameObject armyExpVip;
    /// <summary>
    /// Privilege flags cached by InitPrivilegeUIData. They are only updated when the matching VIP
    /// object is assigned.
    /// </summary>
    protected bool lordExpPrivilege;
    protected bool commandPointPrivilege;
    protected bool armyExpPrivilege;

    /// <summary>
    /// The hurt state whose badge is playing. AfertHurtEffect resets it to None.
    /// </summary>
    private Global.HurtUnitState currentPlayState = Global.HurtUnitState.None;
    /// <summary>
    /// The no-injury badge currently shown. Any new badge first hides the previous one.
    /// </summary>
    private GameObject currentPlayObject;

    /// <summary>
    /// Each block runs only when its VIP object is assigned, and shows either the plain or the VIP
    /// icon of each pair.
    /// </summary>
    public void InitPrivilegeUIData()
    {
        if (lordExpVip != null)
        {
            lordExpPrivilege = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(
                PlayerPrivilege.PrivilegeType.LordExp) > 0;

            NGUITools.SetActive(lordExpVip, lordExpPrivilege);
        }

        if (commandPointVip != null)
        {
            commandPointPrivilege = (LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(
                PlayerPrivilege.PrivilegeType.CommondLimit) > 0);
            // Exactly one icon of the pair is active afterwards.
            NGUITools.SetActive(commandPoint, (!commandPointPrivilege));
            NGUITools.SetActive(commandPointVip, commandPointPrivilege);
        }

        if (armyExpVip != null)
        {
            armyExpPrivilege = LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(
                PlayerPrivilege.PrivilegeType.ArmyExp) > 0;
            NGUITools.SetActive(armyExp, (!armyExpPrivilege));
            NGUITools.SetActive(armyExpVip, armyExpPrivilege);
        }
    }

    /// <summary>
    /// Shows the badge when the selected army's slot recorded a win.
    /// </summary>
    public void PlayWinHurtEffect()
    {
        PlayerHurtBase(Global.HurtUnitState.Win);
    }

    /// <summary>
    /// Shows the badge when the selected army's slot recorded a trap.
    /// </summary>
    public void PlayTrapHurtEffect()
    {
        PlayerHurtBase(Global.HurtUnitState.Trap);
    }

    /// <summary>
    /// Shows the no-injury badge on the selected army's slot and schedules the state clear after
    /// 1.7 s.
    /// </summary>
    private void PlayerHurtBase(Global.HurtUnitState state)
    {
        if (SlgManager.IsNewCityMap())
        {
            return;
        }

        // This runs only with the hurt-resume privilege and when the selected army's stored hurt
        // state matches the given state.
        if (LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.ArmyHurtResume) > 0)
        {
            // The previous badge is hidden whether or not a new one is shown.
            if (currentPlayObject != null)
            {
                NGUITools.SetActive(currentPlayObject, false);
                currentPlayObject = null;
            }

            if (SlgManager.m_selectArmy != null &&
                LobbyNetworkManager.hurtUnitStates[SlgManager.m_selectArmy.m_armyId - 1] == state)
            {
                ShowArmyAutoResumeEffect();

                currentPlayState = state;

                // The slots are redrawn while the hurt state is still set, so UpdateArmyUi_Op2 can
                // use the VIP hurt counts.
                ShowArmyUi();

                // After 1.7 s, AfertHurtEffect clears the hurt state and redraws the slots.
                Invoke("AfertHurtEffect", 1.7f);

                // The slot comes from the selected army's id, so that id must have a slot.
                UICheckbox armyUiObj = UIArmyList[SlgManager.m_selectArmy.m_armyId - 1];
                if (armyUiObj != null)
                {
                    Transform t = armyUiObj.transform.FindChild("VIP_Buff_NoInjuried");

                    if (t != null)
                    {
                        NGUITools.SetActive(t.gameObject, true);
                        currentPlayObject = t.gameObject;
                        // The slot is recorded only when the badge child exists. Otherwise
                        // AfertHurtEffect just redraws and leaves the state stored.
                        currentLoseStateId = SlgManager.m_selectArmy.m_armyId - 1;
                    }
                }
            }
        }
    }

    public void ShowArmyAutoResumeEffect()
    {
    }

    /// <summary>
    /// Index into hurtUnitStates of the slot whose state AfertHurtEffect clears. -1 means none.
    /// </summary>
    private int currentLoseStateId = -1;

    /// <summary>
    /// Called through Invoke by its name, so the string in the Invoke calls must match this method
    /// name.
    /// </summary>
    private void AfertHurtEffect()
    {
        currentPlayState = Global.HurtUnitState.None;
        // currentLoseStateId is -1 when no slot is pending, so the bounds check skips the clear.
        if (currentLoseStateId >= 0 && currentLoseStateId < LobbyNetworkManager.hurtUnitStates.Length)
        {
            LobbyNetworkManager.hurtUnitStates[currentLoseStateId] = Global.HurtUnitState.None;
            currentLoseStateId = -1;
        }
        // The redraw runs after the state is cleared, so the slots show plain counts again.
        ShowArmyUi();
    }

    /// <summary>
    /// Shows the badge for a PvE loss on the given army's slot. It works for any army, not only the
    /// selected one.
    /// </summary>
    public void PlayLoseHurtEffect(UICheckbox armyUiObj, NwSlgArmy army)
    {
        if (LobbyNetworkManager.playerPrivilege.FindTheMaxPrivilegeId(PlayerPrivilege.PrivilegeType.ArmyHurtResume) > 0)
        {
            if (currentPlayObject != null)
            {
                NGUITools.SetActive(currentPlayObject, false);
                currentPlayObject = null;
            }

            // The no-injury badge is shown when this army's slot recorded a PvE loss.
            if (LobbyNetworkManager.hurtUnitStates[army.GetArmyId() - 1] == Global.HurtUnitState.PveLose)
            {
                // The slots are redrawn while the PvE loss state is still set.
                ShowArmyUi();

                Invoke("AfertHurtEffect", 1.7f);

                // Recorded before the badge lookup, so the state is cleared even when the slot has
                // no badge child.
                currentLoseStateId = army.GetArmyId() - 1;

                Transform t = armyUiObj.transform.FindChild("VIP_Buff_NoInjuried");

                if (t != null)
                {
                    NGUITools.SetActive(t.gameObject, true);
                    currentPlayObject = t.gameObject;
                }
            }
        }
    }

    /// <summary>
    /// Energy Recover Time
    /// </summary>
    public GameObject energyRecoverTime;
    /// <summary>
    /// Label intended for the recovery time text. It is not written in this class.
    /// </summary>
    public UILabel energyRecoverTimeLabel;
    /// <summary>
    /// True during the 5 s window that ShowEnergyRecover opens.
    /// </summary>
    private bool isShowingEnergyRecover;

    /// <summary>
    /// For example, with a cap of 10: 2 points shows the timer, 8 points hides it unless the window
    /// is open, and 3 points at a cap of 3 changes nothing.
    /// </summary>
    public void UpdateEnergyRecover()
    {
        // The recovery timer hides above 3 points unless the 5 s display window is open. It shows
        // when points are below the cap. Otherwise its state is left unchanged.
        if (LobbyNetworkManager.playerInfo.CommandPoint > 3 && !isShowingEnergyRecover)
        {
            NGUITools.SetActive(energyRecoverTime, false);
        }
        else
        {
            if (LobbyNetworkManager.playerInfo.CommandPoint < GlobalFunction.GetMaxCommandPoint())
            {
                NGUITools.SetActive(energyRecoverTime, true);
            }
        }
    }

    /// <summary>
    /// Opens a 5 s window during which UpdateEnergyRecover does not hide the timer.
    /// </summary>
    public void ShowEnergyRecover()
    {
        if (!isShowingEnergyRecover)
        {
            isShowingEnergyRecover = true;
            // Repeated calls inside the window do not extend it.
            Invoke("HideEnergyRecover", 5.0f);
        }
    }

    /// <summary>
    /// Called through Invoke by name to close the window.
    /// </summary>
    public void HideEnergyRecover()
    {
        isShowingEnergyRecover = false;
    }

    /// <summary>
    /// Crash battle!
    /// </summary>
    public void ShowCrashBattle(bool isShow, bool isWin)
    {
        // A win shows Label_EnemyWeak and a loss shows Label_MyselfWeak. The new-hero label, when
        // present, is always hidden.
        if (isShow)
        {
            UICrashBattle.SetActive(true);
            GameObject label01 = UICrashBattle.transform.FindChild("Label_EnemyWeak").gameObject;
            GameObject label02 = UICrashBattle.transform.FindChild("Label_MyselfWeak").gameObject;

			Transform trLabel03 = UICrashBattle.transform.FindChild("Label_NewHeroAppear");

            label01.SetActive(isWin);
            label02.SetActive(!isWin);
			if (trLabel03)
			{
                trLabel03.gameObject.SetActive(false);
			}
        }
        else
        {
            UICrashBattle.SetActive(false);
        }
    }
	
	/// <summary>
	/// Reuses the crash panel with both crash labels hidden and only the new-hero label shown.
	/// </summary>
	public void ShowNewHeroAppear()
	{
		UICrashBattle.SetActive(true);
        GameObject label01 = UICrashBattle.transform.FindChild("Label_EnemyWeak").gameObject;
        GameObject label02 = UICrashBattle.transform.FindChild("Label_MyselfWeak").gameObject;
        Transform trLabel03 = UICrashBattle.transform.FindChild("Label_NewHeroAppear");

        label01.SetActive(false);
        label02.SetActive(false);
		
		if (trLabel03)
		{
            trLabel03.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Hides the whole crash panel, including any crash labels.
	/// </summary>
	public void HideNewHeroAppear()
	{
        UICrashBattle.SetActive(false);
	}
	

    /// <summary>
    /// Hero Info..
    /// </summary>
    private HeroLvData lastHeroLvData;
    /// <summary>
    /// Type key of the hero exp animation in m_UiResAniList, so hero exp has its own entry apart
    /// from the resource types.
    /// </summary>
    private static int HeroResType = 1004;

    /// <summary>
    /// Forwards to the global manager, except in the NvN tutorial scene.
    /// </summary>
    private void BuyHeroSlot()
    {
        if (NVNTutorial.IsInNvNTutorialScene()) // Tutorial lock...
        {
            return;
        }

        UIGlobalManager.Active.BuyHeroSlot();
    }

    /// <summary>
    /// Hero related..
    /// </summary>
    private void OnHeroLead()
    {
        if (NVNTutorial.IsInNvNTutorialScene()) // Tutorial lock...
        {
            return;
        }

        // The flag is set before the Ally UI opens, so that UI sees it when it starts.
        UiAllyManager.Active.OpenAllyListImmediately = true;
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.Ally, false);
    }

    //Init..
    private void InitHeroData()
    {
        // The level snapshot is taken before the panels refresh.
        InitHeroLvData();
        RefreshHero();
    }

    /// <summary>
    /// Snapshots the selected hero's level and stats for the level-up comparison, or clears it when
    /// no army is selected.
    /// </summary>
    private void InitHeroLvData()
    {
        if (SlgManager.m_selectArmy != null)
        {
            lastHeroLvData = new HeroLvData(SlgManager.m_selectArmy.m_newHero);
        }
        else
        {
            lastHeroLvData = null;
        }
    }

    /// <summary>
    /// The bottom-left frame is updated before the hero panel.
    /// </summary>
    public void RefreshHero()
    {
        RefreshArmyInfo();
        RefreshHeroPanel();
    }

    /// <summary>
    /// The bottom-left frame shows only while no army is selected.
    /// </summary>
    public void RefreshArmyInfo()
    {
        if (SlgManager.m_selectArmy == null)
        {
            LBFrameAnim.SetActive(true);
        }
        else
        {
            LBFrameAnim.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the empty panel with no selection, or the hero panel with both troops, portrait,
    /// change button and icon state. NVN mode also needs UiNVNManager.Active for its chest and top
    /// buttons.
    /// </summary>
    public void RefreshHeroPanel()
    {
        if (SlgManager.m_selectArmy == null)
        {
            emptyHero.SetActive(true);
            enableHero.SetActive(false);

            // In NVN the chest and top buttons hide together with the hero panel.
            if (SlgManager.IsInNVNMode())
            {
                UiNVNManager.Active.chestIcon.SetActive(false);
                UiNVNManager.Active.topBtn.SetActive(false);
            }
        }
        else
        {
            emptyHero.SetActive(false);
            enableHero.SetActive(true);

            // These children must exist under enableHero, because they are used directly.
            GameObject noArmy = enableHero.transform.FindChild("Army/Label_NoArmy").gameObject;
            GameObject troop1 = enableHero.transform.FindChild("Army/Troop/Troop_1").gameObject;
            GameObject troop2 = enableHero.transform.FindChild("Army/Troop/Troop_2").gameObject;

            UpdateArmyTroop(SlgManager.m_selectArmy.m_unit_1, troop1);
            UpdateArmyTroop(SlgManager.m_selectArmy.m_unit_2, troop2);

            // The no-army label shows only when neither unit slot holds a unit.
            if (SlgManager.m_selectArmy.m_unit_1.unitId > 0 || SlgManager.m_selectArmy.m_unit_2.unitId > 0)
            {
                noArmy.SetActive(false);
            }
            else
            {
                noArmy.SetActive(true);
            }

            // The troop grid is laid out again after the troops are shown or hidden.
            enableHero.transform.FindChild("Army/Troop").GetComponent<UIGrid>().Reposition();

            // The shared portrait gets the selected hero's portrait.
            GlobalFunction.ChangeSpriteAtlas(UIPortrait, SlgManager.m_selectArmy.m_newHero.PortraitId);
            RefreshChangeArmyBtn();

            if (SlgManager.IsInNVNMode())
            {
                UiNVNManager.Active.chestIcon.SetActive(true);
                UiNVNManager.Active.topBtn.SetActive(!NVNTutorial.IsInNvNTutorialScene());
            }

            UpdateArmyHeroIcon();
        }
    }

    public void RefreshChangeArmyBtn()
    {
        // The change button shows only when another army qualifies, and never in the NVN tutorial.
        bool active = GetChangeArmyList().Count > 0 &&
                      !NVNTutorial.IsInNvNTutorialScene();
        changeHeroBtn.SetActive(active);
    }

    /// <summary>
    /// Writes the hero's level, exp and power in formats ParseResTextNum can read back, then
    /// refreshes the level snapshot.
    /// </summary>
    public void InitHeroExp()
    {
        if (SlgManager.m_selectArmy != null)
        {
            // HeroLevel holds only the level number.
            HeroLevel.text = "" + SlgManager.m_selectArmy.m_newHero.GetHeroLevel();

            Tab_UnitAttribute tmpTab = VelbeRio.Table.TableManager.GetUnitAttributeByID(SlgManager.m_selectArmy.m_newHero.UnitId);
            // At max level, string 296 is shown and the bar is full, with no division by the level
            // cap.
            if (SlgManager.m_selectArmy.m_newHero.CheckHeroCurLvIsMax())
            {
                HeroExp.text = Global.GetString(296);

                float value = 1;
                HeroExpPercent.text = Global.GetString(296);
                HeroSlider.sliderValue = value;
            }
            else
            {
                // For example, "50 / 200". The unit entry must exist here.
                HeroExp.text = SlgManager.m_selectArmy.m_newHero.Exp + " / " + tmpTab.Exp;

                // The level cap comes from the hero's current unit entry. For example, 50 of 200
                // exp gives 25%.
                float value = (float) SlgManager.m_selectArmy.m_newHero.Exp/tmpTab.Exp;
                HeroExpPercent.text = (value * 100).ToString("0.#") + "%";
                HeroSlider.sliderValue = value;
            }

            // Power is drawn from the army's display value.
            HeroPower.text = SlgManager.m_selectArmy.GetArmyPointForShow().ToString();
        }

        // Runs even with no selection, which sets the snapshot to null.
        InitHeroLvData();
    }

    /// <summary>
    /// Shows a troop's count, level and portrait, or hides it when the unit id is not positive. The
    /// unit must have a table entry, because it is read without a null check.
    /// </summary>
    private void UpdateArmyTroop(NwSlgArmyUnit unit, GameObject go)
    {
        if (unit.unitId > 0)
        {
            go.SetActive(true);
            Tab_UnitAttribute tab = VelbeRio.Table.TableManager.GetUnitAttributeByID(unit.unitId);

            go.transform.FindChild("num").GetComponent<UILabel>().text = "" + unit.unitCount;
            // The level is formatted into localized string 20947.
            go.transform.FindChild("level").GetComponent<UILabel>().text = string.Format(Global.GetString(20947), tab.Level);


            UISprite tmpSprite = go.transform.FindChild("portrait").GetComponent<UISprite>();
            // The portrait comes from the actor prefab that GetMySelfPrefabID picks for this unit.
            GlobalFunction.ChangeSpriteAtlas(tmpSprite,
                VelbeRio.Table.TableManager.GetActorPrefabByID(GlobalFunction.GetMySelfPrefabID(tab)).Portrait);
        }
        else
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Animates hero exp from what the labels show now to the hero's current values. For example,
    /// labels "40 / 200" and "3" with the hero now at level 4 and 10 exp queue a level-stepping
    /// animation.
    /// </summary>
    public void TriggerHeroExpAnim()
    {
        if (SlgManager.m_selectArmy != null)
        {
            // The old values are read back from the label text.
            int oldExp = ParseResTextNum(HeroExp.text);
            int oldLevel = ParseResTextNum(HeroLevel.text);
            int newExp = SlgManager.m_selectArmy.m_newHero.Exp;
            int newLevel = SlgManager.m_selectArmy.m_newHero.GetHeroLevel();

            // Nothing is queued when both the shown exp and the shown level already match.
            if (oldExp != newExp ||
                oldLevel != newLevel)
            {
                VelbeRio.Table.Tab_UnitAttribute tmpTab =
                    VelbeRio.Table.TableManager.GetUnitAttributeByID(
                        SlgManager.m_selectArmy.m_newHero.UnitId);
                // The cap of the current unit entry is passed on. InitUiResAniForHeroLevel can
                // replace it.
                int tmpResMaxNum = tmpTab.Exp;

                // HeroLevel is passed, so the entry steps through levels.
                AddUiResAnimation((int) HeroResType, HeroExpIcon.gameObject, HeroExp,
                    HeroSlider, oldExp, newExp, tmpResMaxNum, HeroLevel, HeroExpPercent);
            }
        }
    }


    /// <summary>
    /// A null army never qualifies.
    /// </summary>
    private bool CanChangeArmy(NwSlgArmy army)
    {
        if (army == null)
        {
            return false;
        }
        // With no army selected, any existing army counts. Otherwise the army needs a different id
        // and must not be in rout.
        if (SlgManager.m_selectArmy == null || (army.m_armyId != SlgManager.m_selectArmy.m_armyId &&
            !army.IsInRout()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Collects my armies that qualify. RefreshChangeArmyBtn shows the change button only when this
    /// list is not empty.
    /// </summary>
    private List<NwSlgArmy> GetChangeArmyList()
    {
        List<NwSlgArmy> ret = new List<NwSlgArmy>();
        // Only armies of mine are considered.
        foreach (NwSlgArmy army in SlgManager.FindMySelfArmy())
        {
            if (CanChangeArmy(army))
            {
                ret.Add(army);
            }
        }

        return ret;
    }


    /// <summary>
    /// Switches to the next usable army after the current one. It does nothing when no army is
    /// selected or none qualifies.
    /// </summary>
    private void ChangeArmy()
    {
        if (SlgManager.m_selectArmy != null)
        {
            // The search starts after the current army's id.
            NwSlgArmy newArmy = GetChangeArmy(SlgManager.m_selectArmy.m_armyId);
            if (newArmy != null)
            {
                ChangeArmyById(newArmy.m_armyId);
            }
        }
    }

    /// <summary>
    /// Returns the next army after curArmyId that qualifies for a switch, or null when switching is
    /// not possible.
    /// </summary>
    private NwSlgArmy GetChangeArmy(int curArmyId)
    {
        // An empty list means no switch.
        List<NwSlgArmy> armyList = GetChangeArmyList();

        bool canSwitchArmy = armyList.Count > 0;
        NwSlgArmy tmpArmy = SlgManager.m_selectArmy;

        if (canSwitchArmy && tmpArmy != null)
        {
            // Switching is refused while the current army is reorganizing, exploring, showing an
            // attack or battle result, or on standby, and until exploration is finished.
            canSwitchArmy = (tmpArmy.ArmyState != NwSlgArmy.State.REORGANIZE &&
                            tmpArmy.ArmyState != NwSlgArmy.State.EXPLORE &&

                            tmpArmy.ArmyState != NwSlgArmy.State.ATTACK_SHOW &&
                            tmpArmy.ArmyState != NwSlgArmy.State.BATTLE_RESULT_SHOW &&

                            tmpArmy.ArmyState != NwSlgArmy.State.STANDBY &&
                            
                            BuildFunctionClass.ExploreFinished);
        }

        if (canSwitchArmy && tmpArmy != null)
        {
            // The current foothold's owner is checked next.
            NwFoothold tmpFh = SlgManager.FindFhDataById(tmpArmy.m_curFhId);
            if (tmpFh != null)
            {
                if (tmpFh.GetOwner() != null)
                {
                    // Switching is also refused while the owner of the current foothold is
                    // exploring.
                    canSwitchArmy = !tmpFh.GetOwner().isExploring;
                }
            }
        }

        if (canSwitchArmy)
        {
            NwSlgArmy tmpArmy2 = null;
            int tmpArmyNum = curArmyId;
            int find = 0;
            // This looks for the next usable army after curArmyId, wrapping through ids 1..3, with
            // at most three tries. From id 3 it tries 1, then 2, then 3. If none qualifies it
            // returns null.
            while (tmpArmy2 == null && find < 3)
            {
                find++;
                tmpArmyNum++;
                if (tmpArmyNum > 3)
                {
                    tmpArmyNum = 1;
                }

                // The army is looked up a second time when it qualifies.
                if (CanChangeArmy(SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), tmpArmyNum)))
                {
                    tmpArmy2 = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), tmpArmyNum);
                }
            }

            return tmpArmy2;
        }

        return null;
    }

    /// <summary>
    /// The guards are the same ones OnSelectArmy uses.
    /// </summary>
    private void ChangeArmyById(int newArmyId)
    {
        if (UiSlgManager.Active && UiSlgManager.Active.NeedTutorialArmyUIDisable())
        {
            return;
        }

        if (m_armySelectDisable)
        {
            return;
        }

        if (SlgManager.IsInRaidMode() && SlgManager.IsPaused)
        {
            return;
        }

        if (SlgManager.IsGameInExploreing())
        {
            return;
        }

        if (SlgManager.IsNewCityMap())
        {
            return;
        }

        // Only PvE and NVN switch armies, and only with the static Active instance set.
        if (SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode())
        {
            if (Active)
            {
                // Same 0.3 s debounce as OnSelectArmy.
                m_armySelectDisable = true;
                Invoke("ResetArmySelect", 0.3f);

                // A standby army is not swapped. The new army takes over the old one's foothold,
                // and the old selection is cancelled first.
                if (SlgGame.Active && SlgManager.m_selectArmy != null &&
                    SlgManager.m_selectArmy.ArmyState != NwSlgArmy.State.STANDBY)
                {
                    NwSlgArmy newArmy = SlgManager.FindArmyDataById(SlgManager.GetMyForcesId(), newArmyId);

                    int curFhId = SlgManager.m_selectArmy.m_curFhId;
                    // The foothold id is read before CancelSelectArmy, because the new army is
                    // dispatched to that same foothold.
                    SlgGame.Active.CancelSelectArmy(true);

                    SetNewArmyInFh(newArmy, curFhId);
                    
                    if (UiPVEManager.Active)
                    {
                        UiPVEManager.Active.CloseSwtichArmyTutorial();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The order matters: the army is selected first, then sent to the foothold, then the slots and
    /// hero exp are redrawn. newArmy must not be null.
    /// </summary>
    public void SetNewArmyInFh(NwSlgArmy newArmy, int fhId)
    {
        // The selection is set on the army's client player.
        SlgGame.Active.SetSelectArmy(newArmy.m_clientPlayer);
        SlgGame.Active.DispathArmyByFhId(newArmy, fhId);

        // Redraws the slots with the new selection.
        ShowArmyUi();
        InitHeroExp();
    }

    /// <summary>
    /// Picks the next usable army after curAmryId, puts it on fhId and shows the new-hero banner
    /// for 2 s. When none qualifies nothing happens.
    /// </summary>
    public void SetReplaceArmyInFh(int fhId, int curAmryId)
    {
        NwSlgArmy newArmy = GetChangeArmy(curAmryId);
        if (newArmy != null)
        {
            SetNewArmyInFh(newArmy, fhId);
			
			// The banner is hidden by name through Invoke after 2 s.
			ShowNewHeroAppear();	
			Invoke("HideNewHeroAppear",2.0f);
        }
    }
    
    /// <summary>
    /// Called through Invoke by name 0.3 s after a click. It clears the debounce and has the lobby
    /// refresh the army UI.
    /// </summary>
    private void ResetArmySelect()
    {
        m_armySelectDisable = false;
        if (SlgGame.Active)
        {
            // The army UI refresh is requested only while a game is running.
            LobbyNetworkManager.UpdatePlayerArmyUI();
        }
    }


    /// <summary>
    /// lv up
    /// </summary>
    public void CheckShowLvupEffect()
    {
        // lastHeroLvData must already be set, as InitHeroData and InitHeroExp do.
        if (SlgManager.IsInPvEMode() && SlgManager.m_selectArmy != null &&
            lastHeroLvData.lv < SlgManager.m_selectArmy.m_newHero.GetHeroLevel())
        {
            // Two effects are attached to the hero's player object before the panel coroutine
            // starts.
            GlobalFunction.ProductAnimEffectToObj(SlgManager.m_selectArmy.m_clientPlayer.gameObject, 6033);
            GlobalFunction.ProductAnimEffectToObj(SlgManager.m_selectArmy.m_clientPlayer.gameObject, 6034);

            // The coroutine runs on this component and stops if the component is disabled.
            StartCoroutine(StartHeroLvUpShow());
        }
    }

    /// <summary>
    /// Snapshot of a hero's level and the unit table stats compared in the level-up panel.
    /// </summary>
    private class HeroLvData
    {
        public int lv;
        public int power;
        public int hp;
        public int leadShip;
        public int maxSp;

        /// <summary>
        /// Empty constructor used together with Copy.
        /// </summary>
        public HeroLvData()
        {
        }

        /// <summary>
        /// The hero's unit must have a table entry.
        /// </summary>
        public HeroLvData(NwHero hero)
        {
            lv = hero.GetHeroLevel();
            VelbeRio.Table.Tab_UnitAttribute tmpTab = VelbeRio.Table.TableManager.GetUnitAttributeByID(hero.UnitId);
            power = tmpTab.Power;
            hp = tmpTab.Hp;
            leadShip = tmpTab.LeadShip;
            maxSp = tmpTab.MaxSP;
        }

        /// <summary>
        /// Overwrites this instance with hld's values and returns it, so it can be chained after
        /// new.
        /// </summary>
        public HeroLvData Copy(HeroLvData hld)
        {
            lv = hld.lv;
            power = hld.power;
            hp = hld.hp;
            leadShip = hld.leadShip;
            maxSp = hld.maxSp;

            return this;
        }
    }

    /// <summary>
    /// 战力升级动画显示
    /// </summary>
    private IEnumerator StartHeroLvUpShow()
    {
        // The effect is shown first and the info panel stays hidden until after the wait.
        HeroLvupInfo.SetActive(false);
        HeroLvupEffect.SetActive(true);

        // The old values are copied before the 2 s wait, because InitHeroExp can replace
        // lastHeroLvData during the coroutine.
        HeroLvData oldHld = new HeroLvData().Copy(lastHeroLvData);
        // The new values come from the hero as it is now.
        HeroLvData hld = new HeroLvData(SlgManager.m_selectArmy.m_newHero);

        // Alpha is set to 1 with the tween off, so the effect stays opaque during the wait.
        HeroLvupEffect.GetComponent<TweenAlpha>().alpha = 1;
        HeroLvupEffect.GetComponent<TweenAlpha>().enabled = false;

        yield return new WaitForSeconds(2.0f);

        // The fade starts once the wait is over.
        HeroLvupEffect.GetComponent<TweenAlpha>().enabled = true;

        HeroLvupInfo.SetActive(true);
        // The info panel's animation is reset before the texts are filled.
        ActiveAnimation.Recover(HeroLvupInfo.animation);

        // Both level texts use localized string 20947.
        HeroLvupInfo.transform.FindChild("Other/Label_PreviousLv").GetComponent<UILabel>().text
            = string.Format(Global.GetString(20947), oldHld.lv);
        HeroLvupInfo.transform.FindChild("Other/Label_NextLv").GetComponent<UILabel>().text
            = string.Format(Global.GetString(20947), hld.lv);

        // Each row formats localized string 21072 with a stat name and the gain. For example,
        // power from 120 to 150 shows 30.
        HeroLvupInfo.transform.FindChild("List/1").GetComponent<UILabel>().text
            = string.Format(Global.GetString(21072), Global.GetString(20911), (hld.power - oldHld.power));
        HeroLvupInfo.transform.FindChild("List/2").GetComponent<UILabel>().text
            = string.Format(Global.GetString(21072), Global.GetString(20910), (hld.hp - oldHld.hp));
        HeroLvupInfo.transform.FindChild("List/3").GetComponent<UILabel>().text
            = string.Format(Global.GetString(21072), Global.GetString(20912), (hld.leadShip - oldHld.leadShip));
        HeroLvupInfo.transform.FindChild("List/4").GetComponent<UILabel>().text
            = string.Format(Global.GetString(21072), Global.GetString(20913), (hld.maxSp - oldHld.maxSp));
        // Only stats that went up are listed.
        HeroLvupInfo.transform.FindChild("List/1").gameObject.SetActive((hld.power - oldHld.power) > 0);
        HeroLvupInfo.transform.FindChild("List/2").gameObject.SetActive((hld.hp - oldHld.hp) > 0);
        HeroLvupInfo.transform.FindChild("List/3").gameObject.SetActive((hld.leadShip - oldHld.leadShip) > 0);
        HeroLvupInfo.transform.FindChild("List/4").gameObject.SetActive((hld.maxSp - oldHld.maxSp) > 0);

        // The panel stays up for 4 s before its disappear clip plays.
        yield return new WaitForSeconds(4.0f);

        ActiveAnimation.Play(HeroLvupInfo.animation, "LvUp_Disappear", AnimationOrTween.Direction.Forward);

        // The wait matches the length of the disappear clip before the panel is reset.
        yield return new WaitForSeconds(HeroLvupInfo.animation["LvUp_Disappear"].length);

        // Both level-up objects are hidden at the end.
        RecoverHeroLvUp();
    }

    //特殊情况下召唤兵、英雄动画没播完，出世界要理一下状态
    private void RecoverHeroLvUp()
    {
        // Outside PvE nothing is hidden.
        if (SlgManager.IsInPvEMode())
        {
            HeroLvupInfo.SetActive(false);
            HeroLvupEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Update army hero icon
    /// </summary>
    public void UpdateArmyHeroIcon()  
    {
        // Only PvE and NVN with a selected army are handled. Otherwise the portrait keeps its
        // tint.
        if(SlgManager.IsInPvEMode() || SlgManager.IsInNVNMode()){
            if(SlgManager.m_selectArmy != null){
                // A reorganizing army shows its countdown. A routed army in PvE gets a red
                // portrait.
                if(SlgManager.m_selectArmy.ArmyState == NwSlgArmy.State.REORGANIZE)
                {
                    // The countdown group is shown for a reorganizing army.
                    enableHero.transform.FindChild("Recovery").gameObject.SetActive(true);
                    // CeilToInt shows 0.2 s left as 1. A negative value is shown as 0.
                    int seconds = (int)Mathf.CeilToInt(SlgManager.m_selectArmy.logicTime);
                    int showSeconds = seconds < 0? 0: seconds;
                    enableHero.transform.FindChild("Recovery/Recovery_label").GetComponent<UILabel>().text = showSeconds.ToString();
                    UIPortrait.color = Color.white;
                }
                else if(SlgManager.m_selectArmy.IsInRout() && SlgManager.IsInPvEMode())
                {
                    // A routed army in PvE hides the countdown and tints the portrait red.
                    enableHero.transform.FindChild("Recovery").gameObject.SetActive(false);
                    UIPortrait.color = Color.red;
                }
                else
                {
                    enableHero.transform.FindChild("Recovery").gameObject.SetActive(false);
                    UIPortrait.color = Color.white;
                }
            }
        }
    }
}
