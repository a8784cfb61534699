/*
 * Plays a full-screen cutscene when a raid boss is killed or runs away, then closes the raid-boss
 * UI and resumes the game. StartBossShow, or the debug panel in OnGUI, loads Actor prefabs through
 * TestCreateActor into a RaidBossKillInfo and starts one of two coroutines. Each coroutine first
 * calls RaidBossInit, which hides every piece and rebuilds the two models through CreateShowObj
 * and ChooseActor. The coroutines advance step by step through the shared isStepOver flag, which
 * the DoNextStep overloads set when an animation or an actor action finishes. Both shows end in
 * RaidBossKillShowOK, which is also the fallback when no show can start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

public class UIRaidBoss : UIControl
{
    /// <summary>
    /// Single live instance, set in Awake and cleared by ReleaseMemory.
    /// </summary>
    static public UIRaidBoss Inst;

    /// <summary>
    /// Sound effect names passed to the sound manager.
    /// </summary>
    public const string SN_UI_Shorter_victory = "UI_Shorter_victory";
    public const string SN_UI_Skill_Name_Appear = "UI_Skill_Name_Appear";

    /// <summary>
    /// Clip names for the ActiveAnimation roots and action names for the actor models; they are
    /// looked up by name, so they must match the assets.
    /// </summary>
    public const string AN_Motion_BG_Appear = "Motion BG_Appear";
    public const string AN_Motion_BG_Disappear = "Motion BG_Disappear";
    public const string AN_Model_Appear = "Model_Appear";
    public const string AN_Model_Disappear = "Model_Disappear";
    public const string AN_Boss_stun_show = "stun_show";
    public const string AN_Boss_die_show = "die_show";
    public const string AN_Boss_BossHP_Reduce = "BossHP_Reduce";
    public const string AN_Me_kill_show = "kill_show";
    public const string AN_Me_Me_Kill = "Me_Kill";
    public const string AN_Me_Idle = "idle";
    public const string AN_Me_win_show = "win_show";
    public const string AN_ReminderText_Appear = "ReminderText_Appear";
    public const string AN_ReminderText_Disappear = "ReminderText_Disappear";
    public const string AN_Boss_Run = "Boss_Run";
    public const string AN_Me_Run = "Me_Run";

    public GameObject UI_ReminderText_Root;
    public GameObject UI_Skip;

    /// <summary>
    /// Model wrappers for the current show; CreateShowObj destroys and replaces them on every show.
    /// </summary>
    public ActionManagerGuider Model_Boss;
    public ActionManagerGuider Model_Me;
    public GameObject Model_Boss_Killed;
    public GameObject Model_Boss_Anchor;
    public GameObject Model_Me_Anchor;
    public GameObject Model_KillFlash;

    public GameObject UI_Boss_Killed_BG;
    public GameObject UI_Boss_Killed_BG_Black;
    public GameObject UI_Boss_Killed_BG_Cover;
    public GameObject UI_Boss_Killed_BG_Motion;
    public GameObject UI_Boss_Killed_BG_Motion_texture;
    public GameObject UI_Boss_Killed_BG_Motion_Kill_BG;
    public GameObject UI_Boss_Killed_Info;
    public GameObject UI_Boss_Killed_Info_Effect_BossIconExplode;
    public GameObject UI_Boss_Killed_Info_Effect_Kill;
    public GameObject UI_Boss_Killed_Info_Boss_HP;
    public UILabel UI_Boss_Killed_ReminderText;

    /// <summary>
    /// Run-show roots; the boss and player model copies are parented under Model_Boss_Run_Boss and
    /// Model_Boss_Run_Me.
    /// </summary>
    public GameObject Model_Boss_Run;
    public GameObject Model_Boss_Run_Me;
    public GameObject Model_Boss_Run_Boss;

    public GameObject UI_Boss_Run_BG;
    public GameObject UI_Boss_Run_BG_Black;
    public GameObject UI_Boss_Run_BG_Cover;
    public GameObject UI_Boss_Run_BG_Motion;
    public GameObject UI_Boss_Run_Info;
    public GameObject UI_Boss_Run_Smoke;
    public GameObject UI_Boss_Run_BG_Motion_texture;
    public GameObject UI_Boss_Run_BG_Motion_Run_BG;
    public UILabel UI_Boss_Run_ReminderText;

    /// <summary>
    /// Set by DoNextStep and polled once per frame by the show coroutines; each step clears it
    /// before waiting.
    /// </summary>
    bool isStepOver = false;
    /// <summary>
    /// Only used by the debug panel in OnGUI; StartBossShow builds its own instance.
    /// </summary>
    RaidBossKillInfo raidBossKillInfo = new RaidBossKillInfo();
    /// <summary>
    /// Ids typed into the debug panel, kept between OnGUI calls so the text fields keep showing
    /// them.
    /// </summary>
    int myUnit1Id;
    int myUnit2Id;
    int enemyUnitId;

    public override void ReleaseMemory()
    {
        // Clearing the static lets a later instance register itself in Awake.
        Inst = null;
    }

    // Use this for initialization
    void Awake()
    {
        // The first instance registers itself; any later one destroys its own GameObject and stops
        // here, so only one copy runs the shows.
        if (Inst == null)
        {
            Inst = this;
        }

        if (Inst != this)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }

        // Passing null only resets the display to its hidden start state; no models are built yet.
        RaidBossInit(null, ShowType.None);
    }

    public override void InitUIData(int fhId, int dbIndex)
    {
        base.InitUIData(fhId, dbIndex);
        
    }

    /// <summary>
    /// Puts every show element into its start state: models, backgrounds, info and reminder text
    /// hidden, the black and cover layers on, and the skip button shown. Models are rebuilt only
    /// when info is given, and ActiveAnimation.Recover is called on the animated roots last, after
    /// any new models exist.
    /// </summary>
    void RaidBossInit(RaidBossKillInfo raidBossKillInfo, ShowType type)
    {
        NGUITools.SetActiveSelf(Model_Boss_Killed, false);
        NGUITools.SetActiveSelf(Model_KillFlash, false);

        NGUITools.SetActiveSelf(UI_Boss_Killed_BG, false);
        NGUITools.SetActiveSelf(UI_Boss_Killed_BG_Black, true);
        NGUITools.SetActiveSelf(UI_Boss_Killed_BG_Cover, true);

        NGUITools.SetActiveSelf(UI_Boss_Killed_BG_Motion_texture, false);
        NGUITools.SetActiveSelf(UI_Boss_Killed_BG_Motion_Kill_BG, false);
        NGUITools.SetActiveSelf(UI_Boss_Killed_Info, false);
        NGUITools.SetActiveSelf(UI_Boss_Killed_Info_Effect_BossIconExplode, false);
        NGUITools.SetActiveSelf(UI_Boss_Killed_Info_Effect_Kill, false);
        NGUITools.SetActiveSelf(UI_Boss_Killed_Info_Boss_HP, false);

        NGUITools.SetActiveSelf(UI_Boss_Killed_ReminderText.gameObject, false);

        NGUITools.SetActiveSelf(Model_Boss_Run, false);

        NGUITools.SetActiveSelf(UI_Boss_Run_BG, false);
        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Black, true);
        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Cover, true);
        NGUITools.SetActiveSelf(UI_Boss_Run_Info, false);

        NGUITools.SetActiveSelf(UI_Boss_Run_ReminderText.gameObject, false);

        NGUITools.SetActiveSelf(Model_Boss_Run_Me, false);

        NGUITools.SetActiveSelf(Model_Boss_Run_Boss, false);

        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Motion, false);
        NGUITools.SetActiveSelf(UI_Boss_Run_Smoke, false);

        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Motion_texture, false);
        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Motion_Run_BG, false);

        NGUITools.SetActiveSelf(UI_Skip, true);

        if (raidBossKillInfo != null)
        {
            CreateShowObj(raidBossKillInfo, type);
        }

        ActiveAnimation.Recover(UI_Boss_Killed_BG_Motion.animation);
        ActiveAnimation.Recover(UI_Boss_Run_BG_Motion.animation);

        ActiveAnimation.Recover(Model_Boss_Killed.animation);
        ActiveAnimation.Recover(Model_Boss_Run.animation);
        ActiveAnimation.Recover(Model_Boss_Run_Me.animation);
        ActiveAnimation.Recover(Model_Boss_Run_Boss.animation);
        ActiveAnimation.Recover(Model_Me_Anchor.animation);
        ActiveAnimation.Recover(UI_Boss_Killed_Info_Boss_HP.animation);
        ActiveAnimation.Recover(UI_ReminderText_Root.animation);
        ActiveAnimation.Recover(Model_Boss_Killed.animation);
        ActiveAnimation.Recover(Model_Boss_Run.animation);
        ActiveAnimation.Recover(UI_Boss_Killed_BG_Motion.animation);
    }

    /// <summary>
    /// Replaces the two show models with fresh copies of the chosen actors' mesh prefabs. Old
    /// models are destroyed first so repeated shows do not stack copies. For BossKill the copies go
    /// under the kill anchors, for BossRun under the run roots.
    /// </summary>
    void CreateShowObj(RaidBossKillInfo raidBossKillInfo, ShowType type)
    {
        if (Model_Boss != null)
        {
            UnityEngine.Object.Destroy(Model_Boss.gameObject);
            Model_Boss = null;
        }

        if (Model_Me != null)
        {
            UnityEngine.Object.Destroy(Model_Me.gameObject);
            Model_Me = null;
        }

        ChooseActor(raidBossKillInfo);

        // NGUITools.AddChild leaves the new child at unit scale, so the prefab's own local scale
        // is read first and written back after instancing.
        Vector3 scale = raidBossKillInfo.bossActor.m_meshModePrefab.transform.localScale;

        if (type == ShowType.BossKill)
        {
            Model_Boss = NGUITools.AddChild(Model_Boss_Anchor, raidBossKillInfo.bossActor.m_meshModePrefab).GetComponent<ActionManagerGuider>();
            Model_Boss.transform.localScale = scale;

            // Same scale copy for the player model, using myActor1 as settled by ChooseActor.
            scale = raidBossKillInfo.myActor1.m_meshModePrefab.transform.localScale;
            Model_Me = NGUITools.AddChild(Model_Me_Anchor, raidBossKillInfo.myActor1.m_meshModePrefab).GetComponent<ActionManagerGuider>();
            Model_Me.transform.localScale = scale;
        }
        else if (type == ShowType.BossRun)
        {
            Model_Boss = NGUITools.AddChild(Model_Boss_Run_Boss, raidBossKillInfo.bossActor.m_meshModePrefab).GetComponent<ActionManagerGuider>();
            Model_Boss.transform.localScale = scale;

            scale = raidBossKillInfo.myActor1.m_meshModePrefab.transform.localScale;
            Model_Me = NGUITools.AddChild(Model_Boss_Run_Me, raidBossKillInfo.myActor1.m_meshModePrefab).GetComponent<ActionManagerGuider>();
            Model_Me.transform.localScale = scale;
        }

        Model_Boss.m_IsShowBoss = true;
        NGUITools.SetActiveSelf(Model_Boss.gameObject, true);
        Model_Boss.InitActionManager();

        Model_Me.m_IsNeedScale = false;
        NGUITools.SetActiveSelf(Model_Me.gameObject, true);
        Model_Me.InitActionManager();
    }

    /// <summary>
    /// Settles which player actor fills myActor1, the only slot the show uses, and changes the
    /// passed info in place. When a second actor exists, a roll of 0 copies it and its id into slot
    /// 1. If slot 1 is still null afterwards, slot 2 is copied over. Example: only unit 2 loaded,
    /// so myActor1 is null and becomes unit 2's actor with its attribute id.
    /// </summary>
    void ChooseActor(RaidBossKillInfo raidBossKillInfo)
    {
        if (raidBossKillInfo.myActor2 != null)
        {
            int rand = NGUITools.RandomRange(0, 1);
            if (rand == 0)
            {
                raidBossKillInfo.myActor1 = raidBossKillInfo.myActor2;
                raidBossKillInfo.myUnitAttributeId1 = raidBossKillInfo.myUnitAttributeId2;
            }
        }

        if (raidBossKillInfo.myActor1 == null)
        {
            raidBossKillInfo.myActor1 = raidBossKillInfo.myActor2;
            raidBossKillInfo.myUnitAttributeId1 = raidBossKillInfo.myUnitAttributeId2;
        }
    }

    /// <summary>
    /// Handler for ActiveAnimation.onFinished; releases the coroutine waiting on isStepOver.
    /// </summary>
    void DoNextStep(ActiveAnimation anim)
    {
        isStepOver = true;
    }

    /// <summary>
    /// Handler for ActionOverEvent. It detaches itself from both action managers so a later action
    /// on either model cannot end a later step, then releases the waiting coroutine.
    /// </summary>
    void DoNextStep(string name)
    {
        Model_Me.m_actionManager.ActionOverEvent -= new Action<string>(DoNextStep);
        Model_Boss.m_actionManager.ActionOverEvent -= new Action<string>(DoNextStep);
        isStepOver = true;
    }

    /// <summary>
    /// Kill cutscene in phases: the background appears, the player's kill action plays, the boss's
    /// die action plays, then the reminder text runs on fixed timers before the model and
    /// background disappear. It must run as a coroutine on this component so RaidBossKillShowOK can
    /// stop it.
    /// </summary>
    public IEnumerator RaidBossKillShow(RaidBossKillInfo raidBossKillInfo)
    {
        RaidBossInit(raidBossKillInfo, ShowType.BossKill);
        //play new animation

        NGUITools.SetActiveSelf(UI_Boss_Killed_BG, true);
        NGUITools.SetActiveSelf(UI_Boss_Killed_BG_Motion_texture, true);
        NGUITools.SetActiveSelf(UI_Boss_Killed_Info, true);
        NGUITools.SetActiveSelf(UI_Boss_Killed_Info_Boss_HP, true);
        // The HP bar is prepared with its reduce clip here; that clip is played in the third
        // phase.
        ActiveAnimation.Recover(UI_Boss_Killed_Info_Boss_HP.animation, AN_Boss_BossHP_Reduce);

        ActiveAnimation aa = null;

        //⒈第一个阶段：英雄杀死BOSS
        //-------------BG--------
        aa = ActiveAnimation.Play(UI_Boss_Killed_BG_Motion.animation, AN_Motion_BG_Appear, AnimationOrTween.Direction.Forward);
        // This step waits on the background clip; ignoreTimeScale false makes the clips follow
        // Time.timeScale, which the debug slider changes.
        aa.onFinished = DoNextStep;
        aa.ignoreTimeScale = false;

        GlobalFunction.GetSoundManager().PlaySoundEffect(SN_UI_Skill_Name_Appear);

        // The flag is cleared, then the loop yields one frame at a time until DoNextStep sets it.
        isStepOver = false;
        while (!isStepOver)
        {
            yield return null;
        }

        //----------------Model-----------
        aa = ActiveAnimation.Play(Model_Boss_Killed.animation, AN_Model_Appear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        aa.ignoreTimeScale = false;

        Model_Boss.m_actionManager.PlayLoop(AN_Boss_stun_show);
        Model_Me.m_actionManager.Play(AN_Me_kill_show);
        // This phase ends when the player's kill_show action finishes, not when either anchor clip
        // does.
        Model_Me.m_actionManager.ActionOverEvent += DoNextStep;

        aa = ActiveAnimation.Play(Model_Me_Anchor.animation, AN_Me_Me_Kill, AnimationOrTween.Direction.Forward);
        aa.ignoreTimeScale = false;

        isStepOver = false;
        while (!isStepOver)
        {
            yield return null;
        }

        // Kill has landed: swap to the kill background, show the flash, and let the player idle.
        NGUITools.SetActiveSelf(UI_Boss_Killed_BG_Motion_texture, false);
        NGUITools.SetActiveSelf(UI_Boss_Killed_BG_Motion_Kill_BG, true);
        NGUITools.SetActiveSelf(Model_KillFlash, true);

        Model_Me.m_actionManager.PlayLoop(AN_Me_Idle);

        Model_Boss.m_actionManager.Play(AN_Boss_die_show);
        // Phase three waits for the boss's die action to finish.
        Model_Boss.m_actionManager.ActionOverEvent += DoNextStep;

        NGUITools.SetActiveSelf(UI_Boss_Killed_Info_Effect_Kill, true);

        aa = ActiveAnimation.Play(UI_Boss_Killed_Info_Boss_HP.animation, AN_Boss_BossHP_Reduce, AnimationOrTween.Direction.Forward);
        aa.ignoreTimeScale = false;

        isStepOver = false;
        while (!isStepOver)
        {
            yield return null;
        }

        // The boss icon bursts and the HP bar hides, then a one-second pause in scaled time before
        // the win action.
        NGUITools.SetActiveSelf(UI_Boss_Killed_Info_Effect_BossIconExplode, true);
        NGUITools.SetActiveSelf(UI_Boss_Killed_Info_Boss_HP, false);

        //-------结算-------
        yield return new WaitForSeconds(1);
        //play happy
        Model_Me.m_actionManager.Play(AN_Me_win_show);

        // The reminder root appears and stays enabled for the three-second wait below.
        aa = ActiveAnimation.Play(UI_ReminderText_Root.animation, AN_ReminderText_Appear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        aa.ignoreTimeScale = false;

        NGUITools.SetActiveSelf(UI_Boss_Killed_ReminderText.gameObject, true);
        Tab_UnitAttribute tabUnitAttribute = TableManager.GetUnitAttributeByID(raidBossKillInfo.bossUnitAttributeId);
        if (tabUnitAttribute != null)
        {
            // The lord name is specName when one was given, otherwise the local player's nickname.
            string lordName = raidBossKillInfo.specName == string.Empty ? LobbyNetworkManager.playerInfo.GetNickName() : raidBossKillInfo.specName;
            // The label's localized template receives {0} the lord name and {1} the boss's
            // localized display name.
            UI_Boss_Killed_ReminderText.text = string.Format(LabelString.GetString(UI_Boss_Killed_ReminderText.gameObject), lordName, Global.GetString(tabUnitAttribute.DisplayName));
        }
        else
        {
            // For an unknown boss id the text is not set; the id is only logged.
            Debug.Log(raidBossKillInfo.bossUnitAttributeId);
        }

        GlobalFunction.GetSoundManager().PlaySoundEffect(SN_UI_Shorter_victory);

        yield return new WaitForSeconds(3);

        aa = ActiveAnimation.Play(UI_ReminderText_Root.animation, AN_ReminderText_Disappear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        aa.ignoreTimeScale = false;

        // aa now holds the model-disappear clip, so the onFinished below waits on it rather than
        // on the reminder text.
        aa = ActiveAnimation.Play(Model_Boss_Killed.animation, AN_Model_Disappear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        aa.ignoreTimeScale = false;

        //------cover-------
        UI_Boss_Killed_BG_Black.SetActive(false);
        UI_Boss_Killed_BG_Cover.SetActive(false);

        aa.onFinished = DoNextStep;

        isStepOver = false;
        while (!isStepOver)
        {
            yield return null;
        }

        // The final wait is on the background disappearing; the skip button is hidden for this
        // last step.
        aa = ActiveAnimation.Play(UI_Boss_Killed_BG_Motion.animation, AN_Motion_BG_Disappear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        aa.onFinished = DoNextStep;

        //------cover-------
        UI_Boss_Killed_BG_Black.SetActive(false);
        UI_Boss_Killed_BG_Cover.SetActive(false);

        NGUITools.SetActiveSelf(UI_Skip, false);

        isStepOver = false;
        while (!isStepOver)
        {
            yield return null;
        }

        // The background root is hidden before handing over to the shared close path.
        NGUITools.SetActiveSelf(UI_Boss_Killed_BG, false);

        RaidBossKillShowOK();
    }

    /// <summary>
    /// Stops any running show and closes UI 41, then resumes the game.
    /// </summary>
    public void RaidBossKillShowOK()
    {
        // Can be reached while a show is running; StopAllCoroutines ends whichever show coroutine
        // this component still runs.
        StopCoroutine("RaidBossKillShow");
        StopCoroutine("RaidBossRunShow");
        StopAllCoroutines();

        UIManager m = GlobalFunction.GetUIManager();

        // Closing the raid-boss UI and entering the battle's end wait happen only when a UI
        // manager exists; SlgManager.Resume runs in every case.
        if (m != null)
        {
            m.CloseUI(UIInfo.RaidBossBattle, true);

            if (BattleProcess.Active != null)
            {
                BattleProcess.Active.EnterEndWait();
            }
        }

        SlgManager.Resume();
    }

    /// <summary>
    /// Boss escape cutscene with the same step pattern: the background appears, both models run
    /// until the boss run clip ends, a defeat reminder shows, then the model and background
    /// disappear before closing.
    /// </summary>
    public IEnumerator RaidBossRunShow(RaidBossKillInfo raidBossKillInfo)
    {
        RaidBossInit(raidBossKillInfo, ShowType.BossRun);
        //play new animation

        NGUITools.SetActiveSelf(UI_Boss_Run_BG, true);
        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Motion, true);
        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Motion_texture, true);
        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Motion_Run_BG, false);

        ActiveAnimation aa = null;

        //-------------BG--------
        aa = ActiveAnimation.Play(UI_Boss_Run_BG_Motion.animation, AN_Motion_BG_Appear, AnimationOrTween.Direction.Forward);
        aa.onFinished = DoNextStep;
        aa.ignoreTimeScale = false;

        GlobalFunction.GetSoundManager().PlaySoundEffect(SN_UI_Skill_Name_Appear);

        isStepOver = false;
        while (!isStepOver)
        {
            yield return null;
        }

        //----------------Model-----------
        ActiveAnimation.Play(Model_Boss_Run.animation, AN_Model_Appear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

        ActiveAnimation.Play(Model_Boss_Run_Me.animation, AN_Me_Run, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        // Only the boss run clip gets onFinished, so its length sets how long this step lasts.
        aa = ActiveAnimation.Play(Model_Boss_Run_Boss.animation, AN_Boss_Run, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        aa.onFinished = DoNextStep;
        aa.ignoreTimeScale = false;

        // Both actors loop Global.ActionRun for the whole step.
        Model_Boss.m_actionManager.PlayLoop(Global.ActionRun);
        Model_Me.m_actionManager.PlayLoop(Global.ActionRun);

        // The flag is cleared before the half-second wait, so a finish that arrives during that
        // wait still counts.
        isStepOver = false;

        UI_Boss_Run_Info.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        // Smoke appears half a second into the run.
        UI_Boss_Run_Smoke.SetActive(true);

        while (!isStepOver)
        {
            yield return null;
        }

        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Motion_texture, false);
        NGUITools.SetActiveSelf(UI_Boss_Run_BG_Motion_Run_BG, true);
        NGUITools.SetActiveSelf(Model_KillFlash, true);

        // The player loops the lose action and the defeat sound plays.
        Model_Me.m_actionManager.PlayLoop(Global.ActionLoseShow);
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Shorter_defeat");

        NGUITools.SetActiveSelf(UI_Boss_Run_ReminderText.gameObject, true);

        aa = ActiveAnimation.Play(UI_ReminderText_Root.animation, AN_ReminderText_Appear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

        Tab_UnitAttribute tabUnitAttribute = TableManager.GetUnitAttributeByID(raidBossKillInfo.bossUnitAttributeId);
        if (tabUnitAttribute != null)
        {
            // This template takes only {0}, the boss's localized display name.
            UI_Boss_Run_ReminderText.text = string.Format(LabelString.GetString(UI_Boss_Run_ReminderText.gameObject), Global.GetString(tabUnitAttribute.DisplayName));
        }
        else
        {
            Debug.Log(raidBossKillInfo.bossUnitAttributeId);
        }

        yield return new WaitForSeconds(3);

        aa = ActiveAnimation.Play(UI_ReminderText_Root.animation, AN_ReminderText_Disappear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

        ActiveAnimation.Play(Model_Boss_Run.animation, AN_Model_Disappear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        // aa is the reminder-text clip, because the model-disappear result is not kept, so this
        // step ends when the text clip finishes.
        aa.onFinished = DoNextStep;

        isStepOver = false;
        while (!isStepOver)
        {
            yield return null;
        }

        // Last wait is on the background disappearing; the skip button is hidden and the black and
        // cover layers are turned off.
        aa = ActiveAnimation.Play(UI_Boss_Run_BG_Motion.animation, AN_Motion_BG_Disappear, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        aa.onFinished = DoNextStep;

        UI_Boss_Run_BG_Black.SetActive(false);
        UI_Boss_Run_BG_Cover.SetActive(false);

        NGUITools.SetActiveSelf(UI_Skip, false);

        isStepOver = false;
        while (!isStepOver)
        {
            yield return null;
        }

        NGUITools.SetActiveSelf(UI_Boss_Run_BG, false);

        RaidBossKillShowOK();
    }

    /// <summary>
    /// Debug panel shown only when DebugController's raidBossDebug is on: a 0 to 1 time-scale
    /// slider, three id fields and a Start button that plays the kill show.
    /// </summary>
    void OnGUI()
    {
        if (!DebugController.Inst.raidBossDebug)
        {
            return;
        }

        Time.timeScale = GUILayout.HorizontalSlider(Time.timeScale, 0, 1, GUILayout.Width(100));

        GUILayout.BeginHorizontal();
        GUILayout.Label("My 1 id:", GUILayout.Width(50));
        string key = GUILayout.TextField(myUnit1Id.ToString(), 20);

        // The field is zeroed and then parsed; text that is not a number leaves 0, so the field
        // shows 0 on the next frame. Example: typing 12a gives 0.
        myUnit1Id = 0;
        int.TryParse(key, out myUnit1Id);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("My 2 id:", GUILayout.Width(50));
        key = GUILayout.TextField(myUnit2Id.ToString(), 20);

        myUnit2Id = 0;
        int.TryParse(key, out myUnit2Id);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Enemy id:", GUILayout.Width(50));
        key = GUILayout.TextField(enemyUnitId.ToString(), 20);

        enemyUnitId = 0;
        int.TryParse(key, out enemyUnitId);
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Start"))
        {
            raidBossKillInfo.myUnitAttributeId1 = myUnit1Id;
            raidBossKillInfo.myUnitAttributeId2 = myUnit2Id;
            raidBossKillInfo.bossUnitAttributeId = enemyUnitId;

            // Prefab id 0 means each unit's own table prefab is used.
            bool result1 = TestCreateActor(myUnit1Id, 0, out raidBossKillInfo.myActor1);
            bool result2 = TestCreateActor(myUnit2Id, 0, out raidBossKillInfo.myActor2);

            // At least one player actor and the boss must load; otherwise nothing starts.
            if (result1 || result2)
            {
                if (TestCreateActor(enemyUnitId, 0, out raidBossKillInfo.bossActor))
                {
                    StartCoroutine(RaidBossKillShow(raidBossKillInfo));
                }
            }
        }
    }

    /// <summary>
    /// Entry point for a real show. It sets the raid-boss UI state, fills a fresh info object,
    /// loads the actors with optional prefab overrides and starts the coroutine for type. If no
    /// player actor loads, the boss fails to load, or type is neither BossKill nor BossRun, it goes
    /// straight to RaidBossKillShowOK so the battle still moves on and the game resumes.
    /// </summary>
    public void StartBossShow(int unit1, int unit1Prefab, int unit2, int unit2Prefab, int unitBoss, ShowType type, string specName = "")
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.RaidBossBattle, false, true);

        RaidBossKillInfo raidBossKillInfo = new RaidBossKillInfo();

        raidBossKillInfo.myUnitAttributeId1 = unit1;
        raidBossKillInfo.myUnitAttributeId2 = unit2;
        raidBossKillInfo.bossUnitAttributeId = unitBoss;
        raidBossKillInfo.specName = specName;

        bool result1 = TestCreateActor(unit1, unit1Prefab, out raidBossKillInfo.myActor1);
        bool result2 = TestCreateActor(unit2, unit2Prefab, out raidBossKillInfo.myActor2);
        bool started = false;

        if (result1 || result2)
        {
            if (TestCreateActor(unitBoss, 0, out raidBossKillInfo.bossActor))
            {
                if (type == ShowType.BossKill)
                {
                    StartCoroutine(RaidBossKillShow(raidBossKillInfo));
                    started = true;
                }
                else if (type == ShowType.BossRun)
                {
                    StartCoroutine(RaidBossRunShow(raidBossKillInfo));
                    started = true;
                }
            }
        }

        if (!started)
        {
            RaidBossKillShowOK();
        }
    }

    /// <summary>
    /// Resolves a unit id to the Actor component on its prefab asset, loaded from Resources under
    /// Actor/. Returns false with actor null when the table row, the prefab or its Actor component
    /// is missing; only the last two cases are logged as errors.
    /// </summary>
    bool TestCreateActor(int unitId, int prefabId, out Actor actor)
    {
        actor = null;

        Tab_UnitAttribute tabUnitAttribute = TableManager.GetUnitAttributeByID(unitId);
        if (tabUnitAttribute != null)
        {
            int id = tabUnitAttribute.Prefab;
            // A positive prefabId overrides the table's prefab. Example: table Prefab 5 with
            // prefabId 0 loads prefab 5; prefabId 12 loads prefab 12.
            if (prefabId > 0)
            {
                id = prefabId;
            }
            Tab_ActorPrefab tabActorPrefab = TableManager.GetActorPrefabByID(id);
            string strPath = "Actor/" + tabActorPrefab.ActorPrefab;

            GameObject m_prefabActorRaidBoss = (GameObject)Resources.Load(strPath);
            if (m_prefabActorRaidBoss != null)
            {
                actor = m_prefabActorRaidBoss.GetComponent<Actor>();

                if (actor != null)
                {
                    return true;
                }
                else
                {
                    Debug.LogError(strPath + " actor is not exist");
                }
            }
            else
            {
                Debug.LogError(strPath + " is not exist");
            }
        }

        return false;
    }
}
