/*
 * Runs one battle scene as a chain of phases: loading, the opening camera, the lord horn
 * animation, the fight itself, full-screen skill and soul showcases, the end camera move, the
 * slow-motion wait, the win or lose pose, and the result screen. Update advances the current
 * phase's timer or polls its animation. EnterState runs EndState on the old phase before
 * BeginState on the new one, so each phase's cleanup and setup stay paired. Camera animation
 * callbacks only queue the next phase in m_nextState, which LateUpdate then applies. A showcase
 * runs a nested substate machine over UI objects cached in m_skillShowObjMap and drops back to
 * BeginFight through ResumeState. Time.timeScale is shared state: it is saved in m_oldTimeScale
 * while the end phases slow it down, and it is restored when those phases exit or the component is
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelbeRio.Table;

/// <summary>
/// Awake publishes the single live instance through the static Active handle, and ReleaseMemory
/// clears it. Other battle code drives this class through EnterState, EnterEndCameraMove,
/// EnterShowSoul, CameraAnimationOver and PlayShake.
/// </summary>
public class BattleProcess : UIControl
{
    /// <summary>
    /// 战斗过程状态
    /// </summary>
    public enum BattleState
    {
        None,                   // 无状态
        LoadScene,              // 加载场景
        AfterLoadScene,         // 加载场景结束
        BeginLordAni,           // 军团长动画
        /// <summary>
        /// IsAfterBeginFightState compares enum ordinals, so every member declared from here down
        /// counts as after the opening, including ShowSoul and EndBossShow. Inserting a new member
        /// above this one changes that test.
        /// </summary>
        BeginFight,             // 战斗开始状态
        ShowSkill,              // 展示技能状态(玩家)
        ShowSkillOpponent,      // 展示技能状态(对手)
        EndCameraMove,          // 结束摄像机拉近
        EndWaiting,             // 战斗结束，等待状态
        EndShow,                // 战斗结束，胜利&失败状态
        ShowResult,             // 战斗结果界面展示，状态完成
        ShowSoul,               // 展示特效
        EndBossShow,            // 击杀boss特动
    }

    /// <summary>
    /// 技能展示子状态
    /// </summary>
    public enum ShowSkillSubState
    {
        /// <summary>
        /// The skill route runs BGAppear, PlayAction, SkillNameAppear (invoked one second later),
        /// SkillStarAppear, SkillNameDisappear, BGDisppear and then None. The soul route runs
        /// BGAppear, PlayAction, SoulNameAppear (half a second later), SoulNameDisapper, BGDisppear
        /// and then None. If PlayAction fails, it jumps to ActorDisappear and then BGDisppear.
        /// </summary>
        None,
        SkillNameAppear,
        SkillShowFlash,
        SkillStarAppear,
        SkillStarDisAppear,
        SkillNameDisappear,
        BGAppear,
        PlayAction,
        ActorDisappear,
        BGDisppear,
        SoulNameAppear,
        SoulNameDisapper,
    }

    /// <summary>
    /// 外部调用
    /// </summary>
    public static BattleProcess Active;

    /// <summary>
    /// 场景摄像机相关
    /// </summary>
    public GameObject AttackCamera;
    /// <summary>
    /// SwitchCamera keeps exactly one of AttackCamera, AttackShowCamera, BeAttackShowCamera,
    /// FollowCamera and StartCamera active, and all five must be assigned in the inspector.
    /// </summary>
    public GameObject AttackShowCamera;     // 进攻动画展示摄像机
    public GameObject BeAttackShowCamera;   // 被进攻动画展示摄像机
    public GameObject StartCamera;          // 战斗开始摄像机
    public GameObject FollowCamera;         // 军团长跟随摄像机
    /// <summary>
    /// This field is non-null while a shake is running. PlayShake refuses to start a second shake
    /// until LateUpdate has seen this effect's animation stop and destroyed it.
    /// </summary>
    private GameObject ShakeEffect;         // 受击震动特效
    /// <summary>
    /// This is the parent of StartCamera, taken in Awake. It is the home parent both for the shake
    /// effect and for AttackCamera once a shake ends.
    /// </summary>
    private GameObject CameraGroupObj;

    /// <summary>
    /// UI相关
    /// </summary>
    [HideInInspector]
    public GameObject UI_HUD;
    /// <summary>
    /// Start looks this up as the "Debug" child of the battle UI camera and shows it.
    /// AfterLoadScene hides it again.
    /// </summary>
    [HideInInspector]
    public GameObject UI_Debug;
    public GameObject UI_SkillShowPoint;
    /// <summary>
    /// Start looks this up as the "Fight" child of the battle UI camera and hides it. BeginFight
    /// shows it with a label chosen by whether the opposing side has a boss.
    /// </summary>
    [HideInInspector]
    public GameObject UI_Fight;             // 战斗开始时的文字展示

    /// <summary>
    /// 军团磨叨的发声特效和文字提示阶段
    /// 1.初始值未开始，其值为1时，开始军团啵叨发声特效和文字提示
    /// 2.开始发声特效和文字后其值为2
    /// 3.设置为2是为了避免UPdate重复进入Case语句
    /// </summary>
    private int lordBeginBattleAniState = 0;
    /// <summary>
    /// 技能展示星级显示
    /// </summary>
    private ActiveAnimation m_SkillShowStarAnimation;

    /// <summary>
    /// 状态相关
    /// </summary>
    [HideInInspector]
    public BattleState m_currState;
    /// <summary>
    /// Deferred phase request. CameraAnimationOver writes it and LateUpdate enters it and resets it
    /// to None, so the switch happens after the frame's Update rather than from inside the
    /// callback.
    /// </summary>
    public BattleState m_nextState;
    [HideInInspector]
    public ShowSkillSubState m_currSubState;
    [HideInInspector]
    public float m_loadingTime;             // 加载时间计时器
    /// <summary>
    /// Holds the time scale saved before the end-of-battle slow motion. Zero means nothing is
    /// saved: exit code restores the saved value when it is positive and otherwise sets full speed
    /// 1.
    /// </summary>
    private float m_oldTimeScale;
    [HideInInspector]
    public float m_endWaitingTimer;         // 结束等待计时器
    /// <summary>
    /// Set in BeginState(EndShow) to 2.5 seconds when the enemy hero is a dragon boss, and
    /// otherwise from the game constant table.
    /// </summary>
    private float m_endShowTimer;           // 结束展示计时器
    /// <summary>
    /// Copied from m_resultLastTime when ShowResult begins. The result UI opens when it reaches
    /// zero.
    /// </summary>
    private float m_resultTimer;            // 结果状态计时器
    /// <summary>
    /// The actor index, m_currentItemId and m_unitAttriId are stored by EnterShowSoul.
    /// m_currentItemId also supplies the skill level, the soul description and the passive skill
    /// granted when the soul showcase ends.
    /// </summary>
    private int m_indexActor;                // 展示技能：调用动画的索引
    private int m_currentItemId;            // 展示Soul：调用特效的Item表id
    private int m_unitAttriId;              // 展示Soul：调用特效的unitAttributeid
    [HideInInspector]
    public GameObject m_currShowCamera;     // 当前技能展示的摄像机
    /// <summary>
    /// Holds the skill rank read when the stars appear. It caps how many of the three star slots
    /// are shown: rank 2 shows slots 1 and 2, and rank 5 still shows only three.
    /// </summary>
    private int starNum;
    /// <summary>
    /// PlayAction resets this to false, and RemoveShowModel sets it to true when the showcase model
    /// is destroyed.
    /// </summary>
    private bool isActionOver;
    private UITutorialArrow ta;
    /// <summary>
    /// Upper bound, in seconds, of the random delay before a lord model plays its prepare action in
    /// DoBaseBeginShow.
    /// </summary>
    public float m_maxRandomTime = 1.0f;
    /// <summary>
    /// The time scale applied during the end camera move and the end wait, except when a boss
    /// battle is won.
    /// </summary>
    public float m_endTimeScale = 0.2f;
    [HideInInspector]
    public Vector3 m_cameraTargetPos = Vector3.zero;
    /// <summary>
    /// Copied into m_resultTimer each time ShowResult begins.
    /// </summary>
    public float m_resultLastTime = 1.0f;                             // 结果界面等待时间长度
    /// <summary>
    /// 缓冲池
    /// </summary>
    private List<Camera> cacheCameraList = new List<Camera>();
    /// <summary>
    /// The camera, render texture and actor caches are parallel lists. RefeshIconRender pairs entry
    /// i of each, so all three must keep the same length and order.
    /// </summary>
    private List<RenderTexture> cacheRenderTextureList = new List<RenderTexture>();
    private List<Actor> cacheActorList = new List<Actor>();

    /// <summary>
    ///  当前展示技能/Soul id
    /// </summary>
    private int m_currShowSkillId = Global.INVALID_SKILL_ID;

    /// <summary>
    /// 通过Arm位置找到对应的Actor
    /// </summary>
    public Dictionary<int, Actor> m_actorMapMyself = new Dictionary<int, Actor>();
    public Dictionary<int, Actor> m_actorMapEnemy = new Dictionary<int, Actor>();
    public Dictionary<int, Actor> m_actorIconMapMyself = new Dictionary<int, Actor>();
    public Dictionary<int, Actor> m_actorIconMapEnemy = new Dictionary<int, Actor>();

    /// <summary>
    /// 顺序展示技能所需资源
    /// </summary>
    [HideInInspector]
    private Dictionary<string, GameObject> m_skillShowObjMap = new Dictionary<string, GameObject>();
    public Dictionary<string, Camera> m_cameraMap = new Dictionary<string, Camera>();

    // Resource图片加载路径
    static string Path = "Actor/";

    #region 初始化

    /// <summary>
    /// Drops the static handle so that code going through BattleProcess.Active no longer reaches
    /// this instance.
    /// </summary>
    public override void ReleaseMemory() // 释放内存
    {
        Active = null;
    }

    #endregion

    #region 状态

    public bool IsShowSkillState()
    {
        return m_currState == BattleState.ShowSkill;
    }

    public bool IsShowOpponentSkillState()
    {
        return m_currState == BattleState.ShowSkillOpponent;
    }

    public bool IsShowSoulState()
    {
        return m_currState == BattleState.ShowSoul;
    }

    /// <summary>
    /// Cleanup of the old phase, such as restoring the time scale or resuming the game, happens
    /// before the new phase's setup. Entering the current phase again runs both its EndState and
    /// its BeginState.
    /// </summary>
    public void EnterState(BattleState state)
    {
        EndState(m_currState);
        m_currState = state;
        BeginState(m_currState);
    }

    /// <summary>
    /// Runs the old phase's EndState but skips BeginState for the target. A showcase uses this to
    /// return to BeginFight without repeating the camera switch, the unit creation and the data
    /// events.
    /// </summary>
    public void ResumeState(BattleState state)
    {
        EndState(m_currState);
        m_currState = state;
    }

    /// <summary>
    /// 是否是开场动画播放之后的状态，一直到战斗场景关闭。
    /// </summary>
    public bool IsAfterBeginFightState()
    {
        // This is an ordinal comparison on the enum, so it depends on the declaration order of
        // BattleState.
        if (m_currState >= BattleState.BeginFight)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each camera is enabled only when it is the one passed in. Passing null, or any other object,
    /// turns all five off.
    /// </summary>
    private void SwitchCamera(GameObject showCamera)
    {
        AttackCamera.SetActive(showCamera == AttackCamera);
        AttackShowCamera.SetActive(showCamera == AttackShowCamera);
        BeAttackShowCamera.SetActive(showCamera == BeAttackShowCamera);
        FollowCamera.SetActive(showCamera == FollowCamera);
        StartCamera.SetActive(showCamera == StartCamera);
    }

    public void BeginState(BattleState state)
    {
        switch (state)
        {
            // The game stays paused from loading until PlayBenginBattleAni resumes it after the
            // horn delay.
            case BattleState.LoadScene:
                Spawner.Active.BeginBattle();
                BattleScene.Active.GamePause();
                UiBattleScene.Active.InitUI();
                break;
            // When the "Start Camera" clip ends, CameraAnimationOver queues BeginLordAni.
            case BattleState.AfterLoadScene:
                UI_HUD.SetActive(false);
                UI_Debug.SetActive(false);
                SwitchCamera(StartCamera);
                Animation animation = StartCamera.GetComponent<Animation>();
                if (animation != null)
                {
                    animation.Play("Start Camera");
                }
                break;

            // Setting the stage flag to 1 makes the next Update play the lord horn once and then
            // move the flag to 2.
            case BattleState.BeginLordAni:
                NGUITools.SetActiveSelf(UiBattleScene.Active.skipGo, false);
                SetShowIconObj(Global.TAG_ENEMY, false);
                SetShowIconObj(Global.TAG_MYSELF, false);
                SwitchCamera(FollowCamera);
                lordBeginBattleAniState = 1;
                break;
            // The tutorial arrow is cleared first. The HUD appears 0.4 seconds later and the
            // tutorial check runs 1.6 seconds later, and both delays count in scaled time because
            // they use Invoke.
            case BattleState.BeginFight:
                RecoveryTutorialData();         //恢复上一次的属性
                SetShowIconObj(Global.TAG_ENEMY, false);
                SetShowIconObj(Global.TAG_MYSELF, true);
                SwitchCamera(AttackCamera);
                if (Spawner.Active)
                {
                    Spawner.Active.InitBattleTime();
                }
                // Each battle data event fires once with argument 0 before the non-boss units are
                // created.
                DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleUnitChange, 0);
                DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleOpponentMinus, 0);
                DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleMyselfMinus, 0);
                DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleUnit1Minus, 0);
                DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleUnit2Minus, 0);
                DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleSpChange, 0);
                Spawner.Active.StartCreateNonBossUnits();    // 创建非Boss单位
                Invoke("ShowHud", 0.4f);
                Invoke("CheckTutorial", 1.6f);
                UI_Fight.SetActive(true);
                var uiLabelStart = UI_Fight.GetComponentInChildren<UILabel>();
                if (uiLabelStart != null)
                {
                    // Picks string 188 when the side facing the player has a boss, and 190
                    // otherwise. For example, if the player attacks a defender that has a boss,
                    // the first test holds; if the enemy attacks and the attacker has a boss, the
                    // second test holds. When either side is missing, 190 is used.
                    if (SlgManager.Attacker != null && SlgManager.BeAttacker != null && 
                        ((SlgManager.Attacker.m_isMyself && SlgManager.BeAttacker.HasBoss()) || (!SlgManager.Attacker.m_isMyself && SlgManager.Attacker.HasBoss())))
                    {
                        uiLabelStart.text = Global.GetString(188);
                    }
                    else
                    {
                        uiLabelStart.text = Global.GetString(190);
                    }
                }
                break;
            // EnterState has already stored the new phase, and InitShowSkillObjs relies on that
            // because it branches on m_currState to choose the player, opponent or soul UI root.
            case BattleState.ShowSkill:
            case BattleState.ShowSkillOpponent:
            case BattleState.ShowSoul:
                InitShowSkillObjs();
                EnterSubState_ShowSkill(ShowSkillSubState.BGAppear);
                BattleScene.Active.GamePause();
                break;
            // Saves the current time scale and then chooses one of three cases. A won dragon-boss
            // battle keeps its speed, a won raid-boss battle keeps its speed, and any other ending
            // is slowed to m_endTimeScale. For example, a lost boss battle at scale 1 drops to 0.2
            // with the defaults.
            case BattleState.EndCameraMove:
                {
                    CameraControl.Active.IgnoreControl = true;
                    // This wait is counted down in real seconds once EndWaiting begins.
                    m_endWaitingTimer = DataTables.GameConst.BattleEndWaitingLastTime;
                    m_oldTimeScale = Time.timeScale;

                    if (IsDragonBoss() && BattleScene.Active.m_isWin)
                    {
                    }
                    else if (!IsBossBattle() || !BattleScene.Active.m_isWin)
                    {
                        Time.timeScale = m_endTimeScale;
                    }
                }
                break;
            case BattleState.EndBossShow:
                {
                    RaidBossKillShow();
                }
                break;
            // On arrival from EndCameraMove, that phase's EndState has already restored speed and
            // zeroed m_oldTimeScale. A won boss fight then runs at full speed. Any other fight
            // with nothing saved stores the current scale and slows down again. A nonzero saved
            // value takes the last branch and goes back to 1.
            case BattleState.EndWaiting:
                {
                    if (IsDragonBoss() && BattleScene.Active.m_isWin)
                    {                        
                        m_oldTimeScale = 0;
                        Time.timeScale = 1f;
                    }
                    else
                    {
                        if (m_oldTimeScale == 0 && IsBossBattle() && BattleScene.Active.m_isWin)
                        {
                            m_oldTimeScale = 0;
                            Time.timeScale = 1f;
                        }
                        else
                        {
                            if (m_oldTimeScale == 0)
                            {
                                m_oldTimeScale = Time.timeScale;
                                Time.timeScale = m_endTimeScale;
                            }
                            else
                            {
                                m_oldTimeScale = 0;
                                Time.timeScale = 1f;
                            }
                        }
                    } 
                }
                break;
            // The win or lose pose holds for a fixed 2.5 seconds against a dragon boss, and for
            // the table's duration otherwise.
            case BattleState.EndShow:         
                {
                    if (Spawner.Active && Spawner.Active.enemyHeroActor != null && Spawner.Active.enemyHeroActor.IsDragonBoss)
                    {
                        m_endShowTimer = 2.5f;
                    }
                    else
                    {
                        m_endShowTimer = DataTables.GameConst.BattleEndShowLastTime;  // 暂停用于展示胜利或失败 
                    }
                }    
                break;
            // The game is paused for the result countdown, and every battle tutorial is closed
            // out.
            case BattleState.ShowResult:
                BattleScene.Active.GamePause();
                m_resultTimer = m_resultLastTime;
                EndBattleTutorial();
                break;
        }
    }

    /// <summary>
    /// True only when the defending side is the enemy and reports a raid boss.
    /// </summary>
    public bool IsBossBattle()
    {
        return SlgManager.BeAttacker != null && !SlgManager.BeAttacker.m_isMyself && SlgManager.BeAttacker.HasBossForRaidBoss();
    }

    public bool IsDragonBoss()
    {
        if (Spawner.Active && Spawner.Active.enemyHeroActor != null && Spawner.Active.enemyHeroActor.IsDragonBoss)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds the data for the raid boss kill sequence after hiding the raid boss battle UI. The
    /// player's unit slots 0 and 1 come from the spawner, and the boss comes from the first enemy
    /// slot whose attribute id is a boss, checking only slots 0 and 1.
    /// </summary>
    private void RaidBossKillShow()
    {
        GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.RaidBossBattle, false, true);
        RaidBossKillInfo info = new RaidBossKillInfo();
        TroopData troopData = TroopInfo.GetMyselfTroopData();

        bool hasUnit1 = false;
        bool hasUnit2 = false;
        if (Spawner.Active.m_myselfAttriList.Count > 0 && Spawner.Active.m_myselfPrefabs[0] != null)
        {
            hasUnit1 = troopData.m_ArmyUnitMap.ContainsKey(0) && troopData.m_ArmyUnitMap[0].num > 0;
            info.myUnitAttributeId1 = Spawner.Active.m_myselfAttriList[0].attrbuteId;
            info.myActor1 = Spawner.Active.m_myselfPrefabs[0].GetComponent<Actor>();
        }

        if (Spawner.Active.m_myselfAttriList.Count > 1 && Spawner.Active.m_myselfPrefabs.Count > 1 && Spawner.Active.m_myselfPrefabs[1] != null)
        {
            info.myUnitAttributeId2 = Spawner.Active.m_myselfAttriList[1].attrbuteId;
            info.myActor2 = Spawner.Active.m_myselfPrefabs[1].GetComponent<Actor>();
            hasUnit2 = troopData.m_ArmyUnitMap.ContainsKey(1) && troopData.m_ArmyUnitMap[1].num > 0;
        }

        // When exactly one of the two slots still has troops, the other slot is cleared. For
        // example, if slot 0 has 0 troops and slot 1 has 5, only myUnitAttributeId2 and myActor2
        // stay set. When neither slot has troops, both stay as filled.
        if (hasUnit1)
        {
            if (!hasUnit2)
            {
                info.myUnitAttributeId2 = 0;
                info.myActor2 = null;
            }            
        }
        else
        {
            if (hasUnit2)
            {
                info.myUnitAttributeId1 = 0;
                info.myActor1 = null;
            }            
        }

        if (Spawner.Active.m_enemyAttriList.Count > 0)
        {
            info.bossUnitAttributeId = Spawner.Active.m_enemyAttriList[0].attrbuteId;
            info.bossActor = Spawner.Active.m_enemyPrefabs[0].GetComponent<Actor>();

            // 这儿可能不是boss
            if (!GlobalFunction.IsBoss(info.bossUnitAttributeId))
            {
                if (Spawner.Active.m_enemyAttriList.Count > 1 && Spawner.Active.m_enemyPrefabs.Count > 1 && Spawner.Active.m_enemyPrefabs[1] != null)
                {
                    info.bossUnitAttributeId = Spawner.Active.m_enemyAttriList[1].attrbuteId;
                    info.bossActor = Spawner.Active.m_enemyPrefabs[1].GetComponent<Actor>();
                }
            }            
        }

        // The coroutine is started on this component, so deactivating this object stops the
        // sequence.
        StartCoroutine(UIRaidBoss.Inst.RaidBossKillShow(info));
    }

    public void EnterEndWait()
    {
        EnterState(BattleState.EndWaiting);
    }

    /// <summary>
    /// Invoked by name from BeginFight, so renaming it breaks that call. It also resets the time
    /// label's tweens through InitTimeEffect.
    /// </summary>
    public void ShowHud()
    {
        UI_HUD.SetActive(true);
        DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleSpChange, 0);
        InitTimeEffect();
    }

    /// <summary>
    /// Pairs with BeginState. Only the phases that change shared state undo anything here.
    /// </summary>
    public void EndState(BattleState state)
    {
        switch (state)
        {
            case BattleState.AfterLoadScene:
                break;
            case BattleState.BeginLordAni:
                // Applies the player-control or auto mode to the spawner as the lord animation
                // ends, whether that happens through the queued BeginFight or through SkipPrepare
                // re-entering the phase.
                Spawner.Active.SwitchBattleMode(BattleScene.Active.IsPlayerControl);
                break;
            case BattleState.BeginFight:
                break;
            // Leaving a player or opponent skill showcase restarts the command skill delay at its
            // table maximum and resumes the game. A soul showcase only resumes.
            case BattleState.ShowSkill:
            case BattleState.ShowSkillOpponent:
                Spawner.Active.CommandSkillTimer = DataTables.GameConst.CommandSkillMaxDelay;
                Spawner.Active.CommandSkillTimerUpdate = true;
                BattleScene.Active.GameResume();
                break;
            case BattleState.ShowSoul:
                BattleScene.Active.GameResume();
                break;
            // Restores the saved speed, or 1 if nothing was saved, and hands camera control back.
            case BattleState.EndCameraMove:
                Time.timeScale = (m_oldTimeScale > 0) ? m_oldTimeScale : 1;
                m_oldTimeScale = 0;
                CameraControl.Active.IgnoreControl = false;
                break;
            case BattleState.EndWaiting:
                Time.timeScale = (m_oldTimeScale > 0) ? m_oldTimeScale : 1;
                m_oldTimeScale = 0;
                break;
            case BattleState.ShowResult:
                break;

        }
    }

    #endregion

    #region MonoBehaviour运行函数

    /// <summary>
    /// StartCamera must be assigned and must have a parent, otherwise CameraGroupObj cannot be
    /// read.
    /// </summary>
    private void Awake()
    {
        Active = this;
        CameraGroupObj = StartCamera.transform.parent.gameObject;
    }

    /// <summary>
    /// For each battle UI object, this shows either the ladder root or the normal root as UI_HUD,
    /// hides the other root, and finds the "Fight" and "Debug" children under its "Camera" child.
    /// With several UI objects, each one overwrites these fields and the last one wins.
    /// </summary>
    private void Start()
    {
        List<GameObject> uiObjList = new List<GameObject>();
        GlobalFunction.GetUIManager().GetUIObjList((int)UIInfo.Battle, ref uiObjList);
        foreach (GameObject ui in uiObjList)
        {
            GameObject camera = ui.transform.FindChild("Camera").gameObject;
            if (!camera)
                continue;

            Transform trans = null;
            if (Spawner.Active.IsLadderBattle)
            {
                UiBattleScene.Active.normalRoot.SetActive(false);
                trans = UiBattleScene.Active.ladderRoot.transform;
            }
            else
            {
                UiBattleScene.Active.ladderRoot.SetActive(false);
                trans = UiBattleScene.Active.normalRoot.transform;
            }
            if (trans)
            {
                UI_HUD = trans.gameObject;
                UI_HUD.SetActive(false);
            }
            trans = null;

            trans = camera.transform.FindChild("Fight");
            if (trans != null)
            {
                UI_Fight = trans.gameObject;
                UI_Fight.SetActive(false);
            }
            trans = null;

            trans = camera.transform.FindChild("Debug");
            if (trans)
            {
                UI_Debug = trans.gameObject;
                UI_Debug.SetActive(true);
            }
            trans = null;
        }

        m_loadingTime = 0.5f;
    }

    private void Update()
    {
        switch (m_currState)
        {
            case BattleState.LoadScene:
                m_loadingTime -= Time.deltaTime;
                if (m_loadingTime <= 0)
                {
                    EnterState(BattleState.AfterLoadScene);
                }
                break;
            case BattleState.AfterLoadScene:
            case BattleState.BeginFight:
                // TroopInfo.commandSkillCD is shared static state. It only counts down in
                // AfterLoadScene, BeginFight and BeginLordAni, so it pauses during showcases and
                // the end phases.
                TroopInfo.commandSkillCD -= Time.deltaTime;
                break;
            case BattleState.BeginLordAni:
                TroopInfo.commandSkillCD -= Time.deltaTime;
                switch (lordBeginBattleAniState)
                {
                    case 1:
                        // Runs once per lord animation because the flag moves to 2. The horn plays
                        // on each of the player's hero actors, and the rest of their units queue
                        // idle. PlayBenginBattleAni follows after the table delay in scaled time.
                        foreach (Actor actor in Spawner.Active.myselfHeroActorList)
                        {
                            actor.PlayerLordBattleHorn();
                            actor.m_actionManager.PlayQueued("idle");   //军团磨叨时播放其他士兵的idle动作
                        }

                        Invoke("PlayBenginBattleAni", DataTables.GameConst.BattleLord_Play_Sound_Delay);
                        lordBeginBattleAniState = 2;
                        break;
                    default:
                        break;
                }
                break;
            case BattleState.ShowSkill:
            case BattleState.ShowSkillOpponent:
                UpdateSubState_ShowSkill(m_currSubState);
                break;
            case BattleState.ShowSoul:
                UpdateSubState_ShowSoul(m_currSubState);
                break;
            // Dividing by the time scale keeps the glide speed in real time under slow motion. For
            // example, with speed 10, scale 0.2 and a scaled frame of 0.0033 s, the step is 10 /
            // 0.2 × 0.0033 ≈ 0.17. The lerp fraction moveDis/distance moves exactly that far
            // toward the target.
            case BattleState.EndCameraMove:
                {
                    Vector3 cameraPos = CameraControl.Active.transform.position;
                    float distance = Vector3.Distance(cameraPos, m_cameraTargetPos);
                    float moveDis = DataTables.GameConst.BattleEndCameraSpeed / Time.timeScale * Time.deltaTime;
                    if (moveDis > distance)
                    {
                        CameraControl.Active.transform.position = m_cameraTargetPos;
                        EnterState(IsBossBattle() && BattleScene.Active.m_isWin ? BattleState.EndBossShow : BattleState.EndWaiting);
                    }
                    else
                    {
                        CameraControl.Active.UpdatePosition(Vector3.Lerp(cameraPos, m_cameraTargetPos, moveDis / distance));
                    }
                }
                break;
            case BattleState.EndWaiting:
                // Dividing by the time scale turns scaled frames into real seconds. At scale 0.2,
                // a real 1/60 s frame gives a deltaTime of about 0.0033, which divided by 0.2
                // removes 0.0167 from the timer.
                m_endWaitingTimer -= (Time.deltaTime / Time.timeScale);
                if (m_endWaitingTimer <= 0)
                {
                    m_endWaitingTimer = 0;
                    // Zeroing m_oldTimeScale here means the EndState(EndWaiting) run inside
                    // EnterState finds nothing saved and sets the time scale to 1.
                    Time.timeScale = (m_oldTimeScale > 0) ? m_oldTimeScale : 1;
                    m_oldTimeScale = 0;
                    EnterState(BattleState.EndShow);
                }
                break;
            case BattleState.EndShow:
                // The countdown only runs while the timer is positive, so a timer that starts at
                // zero or below never leads to ShowResult.
                if (m_endShowTimer > 0)
                {
                    m_endShowTimer = m_endShowTimer - Time.deltaTime;
                    if (m_endShowTimer <= 0)
                    {
                        m_endShowTimer = 0;
                        EnterState(BattleState.ShowResult);
                    }
                }
                break;
            case BattleState.ShowResult:
                if (m_resultTimer > 0)
                {
                    m_resultTimer -= Time.deltaTime;
                    if (m_resultTimer <= 0)
                    {
                        // In the first battle, the game moves to the territory tutorial instead of
                        // opening the result UI. The timer is then left below zero, so this branch
                        // does not repeat.
                        if (Tutorial.IsFirstBattle())
                        {
                            Tutorial.EnterTerritory();
                        }
                        else
                        {
                            m_resultTimer = 0;
                            GlobalFunction.GetUIManager().SetUIActive((int)UIInfo.BattleResult, true);
                            // Victory or failure music plays only outside raid mode.
                            if (!SlgManager.IsInRaidMode())
                            {
                                if (BattleScene.Active.m_isWin)
                                {
                                    GlobalFunction.GetSoundManager().PlayBGM("Victory");
                                }
                                else
                                {
                                    GlobalFunction.GetSoundManager().PlayBGM("Failure");
                                }
                            }
                        }
                    }
                }
                break;
        }
    }

    private void LateUpdate()
    {
        // Applying the queued phase here means a request made during this frame's Update or
        // animation callbacks takes effect before the next Update.
        if (m_nextState != BattleState.None)
        {
            EnterState(m_nextState);
            m_nextState = BattleState.None;
        }

        // When the shake animation finishes, AttackCamera is returned to the camera group before
        // the shake object is destroyed. This also clears ShakeEffect, which lets PlayShake start
        // a new shake.
        if (ShakeEffect != null)
        {
            if (!ShakeEffect.animation.isPlaying)
            {
                AttackCamera.transform.parent = CameraGroupObj.transform;
                Destroy(ShakeEffect);
            }
        }
    }

    #endregion

    #region PublicApi

    /// <summary>
    /// "Start Camera" leads to the lord animation and "Follow Camera" leads to the fight. Any other
    /// clip name is ignored.
    /// </summary>
    public void CameraAnimationOver(string animName)
    {
        if (animName == "Start Camera")
        {
            m_nextState = BattleState.BeginLordAni;
        }
        else if (animName == "Follow Camera")
        {
            m_nextState = BattleState.BeginFight;
        }
    }

    /// <summary>
    /// 一键战斗：跳过准备阶段
    /// </summary>
    public void SkipPrepare()
    {
        // Entering BeginLordAni sets the horn flag to 1. Setting it to 2 afterwards keeps Update
        // from playing the horn, because PlayBenginBattleAni is called directly here.
        EnterState(BattleState.BeginLordAni);
        foreach (Actor actor in BattleScene.Active.MyselfActors)
        {
            actor.SkipPrepare();
        }

        foreach (Actor actor in BattleScene.Active.EnemyActors)
        {
            actor.SkipPrepare();
        }

        lordBeginBattleAniState = 2;
        PlayBenginBattleAni();
    }

    /// <summary>
    /// 计算摄像机战斗结束位置
    /// </summary>
    private void CalcCameraTargetPosition(Vector3 pos)
    {
        // Steps back along the camera's forward vector from pos until the camera is back at its
        // initial height. For example, with forward.y = -0.5, an initial y of 20 and pos.y of 0,
        // dis = |20 / -0.5| = 40, and pos - forward × 40 has y = 20. A forward.y of 0 would divide
        // by zero.
        Vector3 initCameraPos = CameraControl.Active.m_InitCameroPos;
        float dis = Mathf.Abs((initCameraPos.y - pos.y) / CameraControl.Active.transform.forward.y);
        m_cameraTargetPos = pos - CameraControl.Active.transform.forward * dis;
    }

    /// <summary>
    /// 进入摄像机战斗结束状态
    /// </summary>
    public void EnterEndCameraMove(Vector3 pos)
    {
        // BeginState for this phase does not read the target, and the first Update that moves the
        // camera runs after CalcCameraTargetPosition, so this order is enough.
        EnterState(BattleState.EndCameraMove);
        CalcCameraTargetPosition(pos);
    }

    public void EnterShowSkill(int index, int indexCommand, TeamFlag teamFlag, int skillId = 0, int itemCommandId = 0)
    {
    }

    /// <summary>
    /// Requests are dropped once the battle has ended or when the item id is unknown. The item's
    /// first equip effect value is used as the skill id shown.
    /// </summary>
    public void EnterShowSoul(int index, int itemCommandId, int unitAttriId)
    {
        if (BattleScene.Active.BattleHasEnded())
        {
            return;
        }

        Tab_Item item = TableManager.GetItemByID(itemCommandId);
        if (item != null)
        {
            m_indexActor = index;
            m_currShowSkillId = item.GetEquipEffectProbyIndex(0);
            m_currentItemId = itemCommandId;
            m_unitAttriId = unitAttriId;
            EnterState(BattleState.ShowSoul);
        }
    }

    /// <summary>
    /// Caches the children of the showcase root chosen by the current phase and hides all of them
    /// except the root. The player and opponent roots provide name, star and level objects. The
    /// soul root instead provides the soul name, flash, description and collider. Keys from earlier
    /// showcases stay in the map.
    /// </summary>
    public void InitShowSkillObjs()
    {
        if (m_currState == BattleState.ShowSkill)
        {
            m_skillShowObjMap["SkillShow"] = UI_HUD.transform.FindChild("Skill Show").gameObject;
            m_skillShowObjMap["SkillShow"].SetActive(true);

            // Black BG
            m_skillShowObjMap["BlackBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Black BG").gameObject;
            m_skillShowObjMap["BlackBG"].SetActive(false);

            // Motion BG
            m_skillShowObjMap["MotionBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Motion BG").gameObject;
            m_skillShowObjMap["MotionBG"].SetActive(false);

            // Render BG
            m_skillShowObjMap["RenderBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Render BG").gameObject;
            m_skillShowObjMap["RenderBG"].SetActive(false);

            // Skill_Name
            m_skillShowObjMap["SkillName"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Skill Name").gameObject;
            m_skillShowObjMap["SkillName"].SetActive(false);

            // Skill_Star
            m_skillShowObjMap["SkillStar"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Skill_Star").gameObject;
            m_skillShowObjMap["SkillStar"].SetActive(false);

            // Skill_Level
            m_skillShowObjMap["SkillLevel"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Skill_Level").gameObject;
            m_skillShowObjMap["SkillLevel"].SetActive(false);
        }
        else if (m_currState == BattleState.ShowSkillOpponent)
        {
            m_skillShowObjMap["SkillShow"] = UI_HUD.transform.FindChild("Skill Show_Opponent").gameObject;
            m_skillShowObjMap["SkillShow"].SetActive(true);

            // Black BG
            m_skillShowObjMap["BlackBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Black BG").gameObject;
            m_skillShowObjMap["BlackBG"].SetActive(false);

            // Motion BG
            m_skillShowObjMap["MotionBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Motion BG").gameObject;
            m_skillShowObjMap["MotionBG"].SetActive(false);

            // Render BG
            m_skillShowObjMap["RenderBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Render BG").gameObject;
            m_skillShowObjMap["RenderBG"].SetActive(false);

            // Skill_Name
            m_skillShowObjMap["SkillName"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Skill Name").gameObject;
            m_skillShowObjMap["SkillName"].SetActive(false);

            // Skill_Star
            m_skillShowObjMap["SkillStar"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Skill_Star").gameObject;
            m_skillShowObjMap["SkillStar"].SetActive(false);

            // Skill_Level
            m_skillShowObjMap["SkillLevel"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Skill_Level").gameObject;
            m_skillShowObjMap["SkillLevel"].SetActive(false);
        }
        else if (m_currState == BattleState.ShowSoul)
        {
            m_skillShowObjMap["SkillShow"] = UI_HUD.transform.FindChild("Soul Show").gameObject;
            m_skillShowObjMap["SkillShow"].SetActive(true);

            // Black BG
            m_skillShowObjMap["BlackBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Black BG").gameObject;
            m_skillShowObjMap["BlackBG"].SetActive(false);

            // Motion BG
            m_skillShowObjMap["MotionBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Motion BG").gameObject;
            m_skillShowObjMap["MotionBG"].SetActive(false);

            // Render BG
            m_skillShowObjMap["RenderBG"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Render BG").gameObject;
            m_skillShowObjMap["RenderBG"].SetActive(false);

            // Soul Name
            m_skillShowObjMap["SoulName"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Soul Name").gameObject;
            m_skillShowObjMap["SoulName"].SetActive(false);

            // Show Flash
            m_skillShowObjMap["ShowFlash"] = m_skillShowObjMap["SkillShow"].transform.FindChild("skill_show_flash").gameObject;
            m_skillShowObjMap["ShowFlash"].SetActive(false);

            // Soul Description
            m_skillShowObjMap["SoulDescription"] = m_skillShowObjMap["SkillShow"].transform.FindChild("Soul Description").gameObject;
            m_skillShowObjMap["SoulDescription"].SetActive(false);

            // Collider
            m_skillShowObjMap["BGCollider"] = m_skillShowObjMap["SkillShow"].transform.FindChild("BG_Collider").gameObject;
            m_skillShowObjMap["BGCollider"].SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing until a showcase has cached its root object.
    /// </summary>
    public void HideShowSkillObjs()
    {
        if (m_skillShowObjMap.ContainsKey("SkillShow"))
        {
            m_skillShowObjMap["SkillShow"].SetActive(false);
        }
    }

    // Skill_Name_Appear
    public void PlaySkillNameAppear()
    {
        // The skill name comes from the skill table row for m_currShowSkillId, so that row must
        // exist.
        m_skillShowObjMap["SkillName"].SetActive(true);
        m_skillShowObjMap["SkillName"].GetComponent<UILabel>().text = Global.GetString(TableManager.GetSkillByID(m_currShowSkillId).SkillName);

        // The level label appears only for a positive level. When the item gives 0, the fallback
        // GetSkillLevelByUnitAttribute also returns 0, so the label stays hidden.
        int skillLevel = GlobalFunction.GetSkillLv(m_currentItemId);
        if (skillLevel == 0)
        {
            skillLevel = GetSkillLevelByUnitAttribute();
        }
        if (skillLevel > 0)
        {
            m_skillShowObjMap["SkillLevel"].SetActive(true);
            m_skillShowObjMap["SkillLevel"].GetComponent<UILabel>().text = string.Format(Global.GetString(460), skillLevel);
        }

        Animation skillStarAnimation = m_skillShowObjMap["SkillStar"].GetComponent<Animation>();
        string skillStarAnimationName = string.Empty;
        // Only the player and opponent phases choose a star animation name. In any other phase the
        // name stays empty, which skips the star group and the rank colouring.
        if (m_currState == BattleState.ShowSkill)
        {
            m_skillShowObjMap["SkillName"].GetComponent<Animation>().Play("Skill Name_Appear");
            if (skillLevel > 0)
            {
                m_skillShowObjMap["SkillLevel"].GetComponent<Animation>().Play("Skill_Level_Appear");
            }
            skillStarAnimationName = "Skill_StarGroup_Appear";
        }
        else if (m_currState == BattleState.ShowSkillOpponent)
        {
            m_skillShowObjMap["SkillName"].GetComponent<Animation>().Play("Skill Name_Appear_Opponent");
            if (skillLevel > 0)
            {
                m_skillShowObjMap["SkillLevel"].GetComponent<Animation>().Play("Skill_Level_Opponent_Appear");
            }
            skillStarAnimationName = "Skill_StarGroup_Appear_opponent";
        }
        if (!string.IsNullOrEmpty(skillStarAnimationName))
        {
            ActiveAnimation.Play(skillStarAnimation, skillStarAnimationName, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
            int rank = TableManager.GetSkillByID(m_currShowSkillId).SkillRank;
            GlobalFunction.ChangeSkillNameColor(m_skillShowObjMap["SkillName"].GetComponent<UILabel>(), rank);
        }
    }

    public int GetSkillLevelByUnitAttribute()
    {
        return 0;
    }

    /// <summary>
    /// Polled every frame while in SkillNameAppear. It becomes true once the name clip stops, which
    /// moves the showcase on to the stars.
    /// </summary>
    public bool IsEndSkillNameAppear()
    {
        bool skillStarAppear = !m_skillShowObjMap["SkillName"].GetComponent<Animation>().isPlaying; 
        return skillStarAppear;
    }

    // Skill_Star_Appear
    public void PlayerSkillStarAppear()
    {
        StartCoroutine(PlayerSkillStarSingleAppear());
    }

    /// <summary>
    /// Lights the star slots "1/Enable" through "3/Enable" for the skill rank, staggered by 0.1
    /// seconds, and hides the slots above the rank. It waits for the last lit star's clip to
    /// finish, pauses another 0.5 seconds, and then moves to SkillNameDisappear. With rank 0, no
    /// star lights and only the pause remains.
    /// </summary>
    public IEnumerator PlayerSkillStarSingleAppear()
    {
        m_skillShowObjMap["SkillStar"].SetActive(true);
        starNum = TableManager.GetSkillByID(m_currShowSkillId).SkillRank;
        GameObject lastStar = null;
        string starAnimationPrefix = string.Empty;
        if (m_currState == BattleState.ShowSkill)
        {
            starAnimationPrefix = "Skill_Star_Appear_";
        }
        else
        {
            starAnimationPrefix = "Skill_Star_Opponent_Appear_";
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject go = m_skillShowObjMap["SkillStar"].transform.FindChild((i + 1) + "/Enable").gameObject;
            go.SetActive(i < starNum);
            go.transform.FindChild("Trail").gameObject.SetActive(i < starNum);
            if (i < starNum)
            {
                go.animation.Play(starAnimationPrefix + (i + 1).ToString());
                lastStar = go;
                yield return new WaitForSeconds(0.1f);
            }
        }
        if (lastStar != null)
        {
            while (lastStar.animation.isPlaying)
            {
                yield return null;
            }
        }
        //停顿0.5秒
        yield return new WaitForSeconds(0.5f);
        ShowSkillNameDisAppera();
    }

    public bool IsEndSkillStarAppear()
    {
        return starNum <= 0;
    }

    // Skill_Name_Disappear
    public void PlaySkillNameDisappear()
    {
        Animation skillStarAnimation = m_skillShowObjMap["SkillStar"].GetComponent<Animation>();
        // The opponent phase uses mirrored clip names. In a soul showcase neither branch runs.
        if (m_currState == BattleState.ShowSkill)
        {
            m_skillShowObjMap["SkillName"].GetComponent<Animation>().Play("Skill Name_Disappear");
            m_skillShowObjMap["SkillLevel"].GetComponent<Animation>().Play("Skill_Level_Disappear");
            ActiveAnimation.Play(skillStarAnimation, "Skill_StarGroup_Disappear", AnimationOrTween.Direction.Forward);
        }
        else if (m_currState == BattleState.ShowSkillOpponent)
        {
            m_skillShowObjMap["SkillName"].GetComponent<Animation>().Play("Skill Name_Disappear_Opponent");
            m_skillShowObjMap["SkillLevel"].GetComponent<Animation>().Play("Skill_Level_Opponent_Disappear");
            ActiveAnimation.Play(skillStarAnimation, "Skill_StarGroup_Disappear_opponent", AnimationOrTween.Direction.Forward);
        }
    }

    /// <summary>
    /// Polled from SkillNameDisappear. The background starts disappearing once the name clip has
    /// stopped.
    /// </summary>
    public bool IsEndSkillNameDisappear()
    {
        bool skillNameDisappear = m_skillShowObjMap["SkillName"].GetComponent<Animation>().isPlaying;
        return !skillNameDisappear;
    }

    // BG Appear
    public void PlayBGAppear()
    {
        // Motion BG
        m_skillShowObjMap["MotionBG"].SetActive(true);
        m_skillShowObjMap["MotionBG"].GetComponent<Animation>().Play("Motion BG_Appear");

        // Black BG
        m_skillShowObjMap["BlackBG"].SetActive(true);
        if (m_currState == BattleState.ShowSoul)
        {
            m_skillShowObjMap["BGCollider"].SetActive(true);
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject go = m_skillShowObjMap["SkillStar"].transform.FindChild((i + 1) + "/Enable").gameObject;
                go.SetActive(false);
                go.transform.FindChild("Trail").gameObject.SetActive(false);
                go.GetComponent<UIAutoPlayParticle>().particleSystem.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shared by both routes: the skill and soul updates advance to PlayAction once the motion
    /// background's clip stops.
    /// </summary>
    public bool IsEndBGAppear()
    {
        return !m_skillShowObjMap["MotionBG"].GetComponent<Animation>().isPlaying;
    }

    // Play Action
    public void PlayAction()
    {
        // Render BG
        m_skillShowObjMap["RenderBG"].SetActive(true);
        // Any missing link in the chain skips straight to ActorDisappear: the skill row, its
        // camera effect row, the prefab under "Effect/", or its instance. A soul showcase looks up
        // the skill row with the id taken from the item's equip effect.
        if (m_currState == BattleState.ShowSkill || m_currState == BattleState.ShowSoul)
        {
            m_skillShowObjMap["RenderBG"].GetComponent<Animation>().Play("Render BG_Appear");
        }
        else if (m_currState == BattleState.ShowSkillOpponent)
        {
            m_skillShowObjMap["RenderBG"].GetComponent<Animation>().Play("Render BG_Appear_Opponent");
        }

        Tab_Skill skill = TableManager.GetSkillByID(m_currShowSkillId);
        if (skill == null)
        {
            EnterSubState_ShowSkill(ShowSkillSubState.ActorDisappear);
            return;
        }

        Tab_CameraEffect effect = DataTables.GetCameraEffectData(skill.ShowCamera);
        if (effect == null)
        {
            EnterSubState_ShowSkill(ShowSkillSubState.ActorDisappear);
            return;
        }

        GameObject effectCamera = Resources.Load("Effect/" + effect.CameraPath) as GameObject;
        if (effectCamera == null)
        {
            EnterSubState_ShowSkill(ShowSkillSubState.ActorDisappear);
            return;
        }

        m_currShowCamera = Instantiate(effectCamera) as GameObject;
        if (m_currShowCamera == null)
        {
            EnterSubState_ShowSkill(ShowSkillSubState.ActorDisappear);
            return;
        }

        Tab_SkillAction action = DataTables.GetSkillActionData(skill.ShowAnimClip);
        // Unlike the earlier checks, this one does not return, so isActionOver is still reset
        // after the jump to ActorDisappear.
        if (action == null)
        {
            EnterSubState_ShowSkill(ShowSkillSubState.ActorDisappear);
        }
        isActionOver = false;
    }

    /// <summary>
    /// Called when the star coroutine finishes, after its 0.5 second pause.
    /// </summary>
    public void ShowSkillNameDisAppera()
    {
        EnterSubState_ShowSkill(ShowSkillSubState.SkillNameDisappear);
    }

    // End
    public void EndShow()
    {
        BattleScene.Active.GamePause();
        string actionWin = Global.ActionWinStart;
        string actionLose = Global.ActionLoseStart;
        if (!BattleScene.Active.m_isWin)
        {
            actionWin = Global.ActionLoseStart;
            actionLose = Global.ActionWinStart;
        }

        foreach (Actor actor in BattleScene.Active.MyselfActors)
        {
            actor.HideHp();
            if (!actor.ReadyToDie && actor.ActorState != Actor.Actor_State.DIE)
            {
                if (actor.ActorState == Actor.Actor_State.HURT)
                {
                    actor.SetShowAction(actionWin);
                }
                else
                {
                    if (actor.m_actionManager.m_isPlaying && actor.m_actionManager.CurrentActionName != Global.ActionIdle)
                    {
                        actor.SetActionDelayShow(actionWin);
                    }
                    else
                    {
                        actor.BattleShow(actionWin);
                    }
                }
            }
            actor.stopDamp();
            actor.ClearFlash();
            actor.FreezeEnd();
        }
        DoBaseEndShow(Spawner.Active.myselfBase, actionWin);

        foreach (Actor actor in BattleScene.Active.EnemyActors)
        {
            actor.HideHp();
            if (!actor.ReadyToDie && actor.ActorState != Actor.Actor_State.DIE)
            {
                if (actor.ActorState == Actor.Actor_State.HURT)
                {
                    actor.SetShowAction(actionLose);
                }
                else
                {
                    if (actor.m_actionManager.m_isPlaying && actor.m_actionManager.CurrentActionName != Global.ActionIdle)
                    {
                        actor.SetActionDelayShow(actionLose);
                    }
                    else
                    {
                        actor.BattleShow(actionLose);
                    }
                }
            }
            actor.stopDamp();
            actor.ClearFlash();
            actor.FreezeEnd();
        }
        DoBaseEndShow(Spawner.Active.enemyBase, actionLose);
    }

    // Callback
    private bool IsActionOver()
    {
        return isActionOver;
    }

    /// <summary>
    /// Marks the showcase action as over and destroys the camera effect instance. It runs as the
    /// BGDisppear substate ends.
    /// </summary>
    public void RemoveShowModel()
    {
        isActionOver = true;
        Object.Destroy(m_currShowCamera);
    }

    // Actor_Disappear
    public void PlayActorDisappear()
    {
        // Plays the render background's exit clip on the side matching the phase.
        // IsEndActorDisappear later polls that same clip.
        if (m_currState == BattleState.ShowSkill || m_currState == BattleState.ShowSoul)
        {
            m_skillShowObjMap["RenderBG"].GetComponent<Animation>().Play("Render BG_Disappear");
        }
        else if (m_currState == BattleState.ShowSkillOpponent)
        {
            m_skillShowObjMap["RenderBG"].GetComponent<Animation>().Play("Render BG_Disappear_Opponent");
        }
    }

    public bool IsEndActorDisappear()
    {
        return !m_skillShowObjMap["RenderBG"].GetComponent<Animation>().isPlaying;
    }

    // BG_Disappear
    public void PlayBGDisappear()
    {
        // The motion background starts its exit clip while the black background hides immediately.
        m_skillShowObjMap["MotionBG"].GetComponent<Animation>().Play("Motion BG_Disappear");
        m_skillShowObjMap["BlackBG"].SetActive(false);
        if (m_currState == BattleState.ShowSoul)
        {
            m_skillShowObjMap["BGCollider"].SetActive(false);
            // When a soul showcase ends, every one of the player's actors whose unit attribute id
            // matches the shown unit receives the item's passive skill, built from equip effect
            // values 0 and 1.
            foreach (Actor actor in BattleScene.Active.MyselfActors)
            {
                if (m_unitAttriId == actor.m_unitAttributId)
                {
                    Tab_Item item = TableManager.GetItemByID(m_currentItemId);
                    if (item != null)
                    {
                        actor.AddPassiveSkillToActor(item.GetEquipEffectProbyIndex(0), item.GetEquipEffectProbyIndex(1));
                    }
                }
            }
        }
    }

    public bool IsEndBGDisappear()
    {
        return !m_skillShowObjMap["MotionBG"].GetComponent<Animation>().isPlaying;
    }
    #endregion

    #region ShowSkill agency

    /// <summary>
    /// Runs the old substate's cleanup before the new one's setup, which mirrors EnterState.
    /// </summary>
    public void EnterSubState_ShowSkill(ShowSkillSubState state)
    {
        EndSubState_ShowSkill(m_currSubState);
        m_currSubState = state;
        BeginSubState_ShowSkill(m_currSubState);
    }

    public void BeginSubState_ShowSkill(ShowSkillSubState state)
    {
        switch (state)
        {
            case ShowSkillSubState.BGAppear:
                PlayBGAppear();
                break;
            case ShowSkillSubState.SkillNameAppear:
                PlaySkillNameAppear();
                break;
            case ShowSkillSubState.SkillStarAppear:
                PlayerSkillStarAppear();
                break;
            case ShowSkillSubState.SkillNameDisappear:
                // The skill name exit also starts the render background exit, so the actor view
                // closes alongside the name.
                PlaySkillNameDisappear();
                PlayActorDisappear();
                break;
            case ShowSkillSubState.PlayAction:
                PlayAction();
                break;
            case ShowSkillSubState.ActorDisappear:
                PlayActorDisappear();
                break;
            case ShowSkillSubState.BGDisppear:
                PlayBGDisappear();
                break;
            case ShowSkillSubState.SoulNameAppear:
                PlaySoulNameAppear();
                break;
            // The soul route closes the render background on entering this substate.
            // PlaySoulNameDisappear has already started the name and description exit clips.
            case ShowSkillSubState.SoulNameDisapper:
                PlayActorDisappear();
                break;
        }
    }

    public void EndSubState_ShowSkill(ShowSkillSubState state)
    {
        switch (state)
        {
            case ShowSkillSubState.SkillNameAppear:
                break;
            case ShowSkillSubState.SkillNameDisappear:
                // Hides the name, level and render background once their exit clips have finished.
                m_skillShowObjMap["SkillName"].SetActive(false);
                m_skillShowObjMap["SkillLevel"].SetActive(false);
                m_skillShowObjMap["RenderBG"].SetActive(false);
                break;
            case ShowSkillSubState.BGAppear:
                break;
            case ShowSkillSubState.PlayAction:
                break;
            case ShowSkillSubState.ActorDisappear:
                m_skillShowObjMap["RenderBG"].SetActive(false);
                break;
            case ShowSkillSubState.BGDisppear:
                // This ends every showcase. The model is destroyed and ResumeState returns to
                // BeginFight, whose EndState call resumes the game for the showcase phase.
                m_skillShowObjMap["MotionBG"].SetActive(false);
                RemoveShowModel();
                ResumeState(BattleState.BeginFight);
                break;
            case ShowSkillSubState.SoulNameAppear:
                m_skillShowObjMap["ShowFlash"].SetActive(false);
                break;
            case ShowSkillSubState.SoulNameDisapper:
                m_skillShowObjMap["SoulName"].SetActive(false);
                m_skillShowObjMap["SoulDescription"].SetActive(false);
                m_skillShowObjMap["RenderBG"].SetActive(false);
                break;
        }
    }

    /// <summary>
    /// PlayAction and SkillStarAppear do nothing per frame, because the Invoke call, the star
    /// coroutine, or a PlayAction failure moves the showcase on.
    /// </summary>
    public void UpdateSubState_ShowSkill(ShowSkillSubState state)
    {
        switch (state)
        {
            case ShowSkillSubState.BGAppear:
                if (IsEndBGAppear())
                {
                    EnterSubState_ShowSkill(ShowSkillSubState.PlayAction);
                    // The name appears one second after the action starts, in scaled time.
                    Invoke("SkillNameAppear", 1f);
                }
                break;
            case ShowSkillSubState.SkillNameAppear:
                if (IsEndSkillNameAppear())
                {
                    EnterSubState_ShowSkill(ShowSkillSubState.SkillStarAppear);
                }
                break;
            case ShowSkillSubState.SkillStarAppear:
                break;
            case ShowSkillSubState.SkillNameDisappear:
                if (IsEndSkillNameDisappear())
                {
                    EnterSubState_ShowSkill(ShowSkillSubState.BGDisppear);
                }
                break;
            case ShowSkillSubState.PlayAction:
                break;
            case ShowSkillSubState.ActorDisappear:
                if (IsEndActorDisappear())
                {
                    EnterSubState_ShowSkill(ShowSkillSubState.BGDisppear);
                }
                break;
            case ShowSkillSubState.BGDisppear:
                if (IsEndBGDisappear())
                {
                    EnterSubState_ShowSkill(ShowSkillSubState.None);
                }
                break;
        }
    }

    /// <summary>
    /// Invoked by name from UpdateSubState_ShowSkill, so renaming it breaks that call.
    /// </summary>
    private void SkillNameAppear()
    {
        EnterSubState_ShowSkill(ShowSkillSubState.SkillNameAppear);
    }

    /// <summary>
    /// Invoked by name from UpdateSubState_ShowSoul, so renaming it breaks that call.
    /// </summary>
    private void SoulNameAppear()
    {
        EnterSubState_ShowSkill(ShowSkillSubState.SoulNameAppear);
    }
    #endregion

    #region ShowSoul agency

    /// <summary>
    /// Same shape as the skill update, but it waits half a second before the soul name appears. The
    /// coroutine and Invoke calls, not this update, carry SoulNameAppear forward.
    /// </summary>
    public void UpdateSubState_ShowSoul(ShowSkillSubState state)
    {
        switch (state)
        {
            case ShowSkillSubState.BGAppear:
                if (IsEndBGAppear())
                {
                    EnterSubState_ShowSkill(ShowSkillSubState.PlayAction);
                    Invoke("SoulNameAppear", 0.5f);
                }
                break;
            case ShowSkillSubState.SoulNameAppear:
                break;
            case ShowSkillSubState.SoulNameDisapper:
                if (IsEndSoulNameDisappear())
                {
                    EnterSubState_ShowSkill(ShowSkillSubState.BGDisppear);
                }
                break;
            case ShowSkillSubState.PlayAction:
                break;
            case ShowSkillSubState.ActorDisappear:
                break;
            case ShowSkillSubState.BGDisppear:
                if (IsEndBGDisappear())
                {
                    EnterSubState_ShowSkill(ShowSkillSubState.None);
                }
                break;
        }
    }

    public void PlaySoulNameAppear()
    {
        m_skillShowObjMap["SoulName"].SetActive(true);
        // The name text is taken from LabelString for the label object, not from the item.
        m_skillShowObjMap["SoulName"].GetComponent<UILabel>().text = LabelString.GetString(m_skillShowObjMap["SoulName"]);
        m_skillShowObjMap["SoulName"].GetComponent<Animation>().Play("Soul Name_Appear");
        StartCoroutine(PlayerSoulNameIE());
    }

    /// <summary>
    /// Waits for the soul name clip, then plays the flash particles until they stop. It then fills
    /// the description by formatting the item's explain string with its first two explain
    /// parameters into {0} and {1}. The exit starts one second later.
    /// </summary>
    public IEnumerator PlayerSoulNameIE()
    {
        Animation ani = m_skillShowObjMap["SoulName"].GetComponent<Animation>();
        while (ani.isPlaying)
        {
            yield return null;
        }
        m_skillShowObjMap["ShowFlash"].SetActive(true);
        ParticleSystem flush = m_skillShowObjMap["ShowFlash"].GetComponent<ParticleSystem>();
        flush.Play();
        while (flush.isPlaying)
        {
            yield return null;
        }
        m_skillShowObjMap["SoulDescription"].SetActive(true);
        Tab_Item item = TableManager.GetItemByID(m_currentItemId);
        if (item != null)
        {
            string desc = Global.GetString(item.Explain);
            float par0 = item.GetExplainParbyIndex(0);
            float par1 = item.GetExplainParbyIndex(1);
            m_skillShowObjMap["SoulDescription"].GetComponent<UILabel>().text = string.Format(desc, par0, par1);
        }
        m_skillShowObjMap["SoulDescription"].GetComponent<Animation>().Play("Soul Desc_Appear");
        // Invoked by name, so renaming PlaySoulNameDisappear breaks this call.
        Invoke("PlaySoulNameDisappear", 1);
    }

    public bool IsEndSoulNameAppear()
    {
        bool soulName = !m_skillShowObjMap["SoulName"].GetComponent<Animation>().isPlaying;
        bool soulDescription = !m_skillShowObjMap["SoulDescription"].GetComponent<Animation>().isPlaying;
        return soulName && soulDescription;
    }

    /// <summary>
    /// Starts both exit clips before switching substate, so the RenderBG exit started by that
    /// switch runs alongside them.
    /// </summary>
    public void PlaySoulNameDisappear()
    {
        m_skillShowObjMap["SoulName"].GetComponent<Animation>().Play("Soul Name_Disappear");
        m_skillShowObjMap["SoulDescription"].GetComponent<Animation>().Play("Soul Desc_Disappear");
        EnterSubState_ShowSkill(ShowSkillSubState.SoulNameDisapper);
    }

    /// <summary>
    /// The background exit waits until the name and description clips have stopped and the flash
    /// particles have fully stopped.
    /// </summary>
    public bool IsEndSoulNameDisappear()
    {
        bool soulName = !m_skillShowObjMap["SoulName"].GetComponent<Animation>().isPlaying;
        bool soulDescription = !m_skillShowObjMap["SoulDescription"].GetComponent<Animation>().isPlaying;
        bool soulFlash = m_skillShowObjMap["ShowFlash"].GetComponent<ParticleSystem>().isStopped;
        return soulName && soulDescription && soulFlash;
    }

    #endregion

    #region 渲染优化 渲染画面
    //切换屏幕焦点事件
    private void OnApplicationFocus(bool focus)
    {
        // Any focus change or pause event, in either direction, re-applies the cached icon render
        // textures when high effects are off.
        if (!GlobalFunction.IsNeedHightEffect())
        {
            RefeshIconRender();
        }
    }
    //暂停应用事件
    private void OnApplicationPause(bool pause)
    {
        if (!GlobalFunction.IsNeedHightEffect())
        {
            RefeshIconRender();
        }
    }

    public void RefeshIconRender()
    {
        // Walks the three parallel caches by index using the camera list's count, so the other two
        // lists need at least as many entries.
        for (int i = 0; i < cacheCameraList.Count; i++)
        {
            GlobalFunction.SetRenderTexture(cacheCameraList[i], cacheRenderTextureList[i], 0.5f, cacheActorList[i].m_actionManager);
        }
    }
    #endregion

    public void CreateStage()
    {
    }

    public void SetShowIconObj(string tag, bool isVisible)
    {

    }

    public void InitTimeEffect()
    {
        // Without a "Time" child under the HUD, nothing is reset.
        Transform timeTransform = UI_HUD.transform.FindChild("Time");
        if (timeTransform == null)
        {
            return;
        }
        UILabel label = timeTransform.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            // Puts the label back at its tween's start scale and in white, and stops both tweens.
            TweenScale tweenScale = label.GetComponent<TweenScale>();
            if (tweenScale != null)
            {
                label.transform.localScale = tweenScale.from;
                tweenScale.enabled = false;
            }
            TweenColor tweenColor = label.GetComponent<TweenColor>();
            if (tweenColor != null)
            {
                label.color = Color.white;
                tweenColor.enabled = false;
            }
        }
    }

    /// <summary>
    /// Invoked by name from BeginFight. It starts at most one tutorial per call, in priority order:
    /// the core battle tutorial; then, once the achievement read from the game config is finished,
    /// the control-button tutorial (not under player control), or the control-pad or attack-button
    /// tutorial (under player control); then the turret tutorial; and finally the mana potion
    /// tutorial check.
    /// </summary>
    public void CheckTutorial()
    {
        if (FeatureTutorial.CheckTutorail(FeatureTutorial.Type.Battle))
        {
            BeginTutorial();
        }
        else
        {
            bool isOpen = PlayerAchievement.Inst.IsFinishedAchievement(Global.GetGameConfigInt(Global.GameConfigType.UnlockAchievement, 4));
            if (isOpen && !BattleScene.Active.IsPlayerControl && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleControlBtn))
            {
                CheckBattleControlBtnTutorial();
            }
            else if (isOpen && BattleScene.Active.IsPlayerControl && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleControlPad))
            {
                CheckBattleControlPadTutorial();
            }
            else if (isOpen && BattleScene.Active.IsPlayerControl && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.BattleAttackBtn))
            {
                CheckBattleAttackTutorial();
            }
            else if (GlobalFunction.CheckTurretUnlock() && FeatureTutorial.CheckTutorail(FeatureTutorial.Type.Turret))
            {
                CheckLeftBtnsTutorial();
            }
            else
            {
                CheckMpPotionTutorial();
            }
        }
    }

    /// <summary>
    /// 开始教学：士气
    /// </summary>
    public void BeginTutorial()
    {
        // The steps are chained through FeatureTutorial.NextStep. The first step's handler
        // subscribes MoraleTutorialEnd before showing its dialog, so the following step ends the
        // tutorial and shows the balance dialog.
        FeatureTutorial.StartTutorial(FeatureTutorial.Type.Battle);
        FeatureTutorial.NextStep += MoraleTutorial;
        FeatureTutorial.DoNextStep();
    }

    public void MoraleTutorial()
    {
        FeatureTutorial.NextStep += MoraleTutorialEnd;
        UiBattleScene.Active.ShowMoraleTutorialDialog();
    }

    public void MoraleTutorialEnd()
    {
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.Battle);
        UiBattleScene.Active.ShowBalanceTutorialDialog();
    }

    /// <summary>
    /// Removes the tutorial arrow, if one exists. This runs at the start of the fight and when the
    /// result is shown.
    /// </summary>
    public void RecoveryTutorialData()
    {
        if (ta)
        {
            ta.DestroySelf();
        }
    }

    public void EndBattleTutorial()
    {
        // Closes every battle tutorial that this class may have started.
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.Battle);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleControlBtn);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleControlPad);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.BattleAttackBtn);
        RecoveryTutorialData();
    }

    public void CheckBattleControlBtnTutorial()
    {
        if (UiBattleScene.Active)
        {
            UiBattleScene.Active.CheckControlBtnTutorial();
        }
    }

    public void CheckBattleControlPadTutorial()
    {
        if (UiBattleScene.Active)
        {
            UiBattleScene.Active.CheckPlayerControlTutorial();
        }
    }

    public void CheckBattleAttackTutorial()
    {
        if (UiBattleScene.Active)
        {
            UiBattleScene.Active.CheckAttackBtnTutorial();
        }
    }

    public void CheckLeftBtnsTutorial()
    {               
        if (UiBattleScene.Active)
        {
            UiBattleScene.Active.CheckLeftBtnsTutorial();
        }
    }

    public void CheckMpPotionTutorial()
    {
        if (UiBattleScene.Active)
        {
            UiBattleScene.Active.CheckStartMpPotionTutorial();
        }
    }

    /// <summary>
    /// A lord model waits a random delay between 0 and m_maxRandomTime seconds, then plays one of
    /// two prepare actions. Random.Range with integers excludes the upper bound, so index is 0 or
    /// 1. Any other actor with an action manager loops idle.
    /// </summary>
    public void DoBaseBeginShow(GameObject baseObj)
    {
        Actor lordActor = baseObj.GetComponent<Actor>();
        if (lordActor != null && lordActor.IsLordModle)
        {
            float random = UnityEngine.Random.Range(0, m_maxRandomTime);
            int index = UnityEngine.Random.Range(0, 2);
            string action = Global.ActionPrepare1;
            if (index == 0)
            {
                action = Global.ActionPrepare1;
            }
            else if (index == 1)
            {
                action = Global.ActionPrepare2;
            }
            lordActor.SetDelayShow(random, action);
        }
        else if (lordActor != null && lordActor.m_actionManager != null)
        {
            lordActor.m_actionManager.PlayLoop(Global.ActionIdle);
        }
    }

    /// <summary>
    /// Only lord models get the closing action, and it is queued until their current action ends.
    /// </summary>
    public void DoBaseEndShow(GameObject baseObj, string action)
    {
        Actor lordActor = baseObj.GetComponent<Actor>();
        if (lordActor != null && lordActor.IsLordModle)
        {
            lordActor.SetActionDelayShow(action);
        }
    }

    /// <summary>
    /// Invoked by name after the horn delay, and called directly by SkipPrepare. It resumes the
    /// game, gives the player's heroes indicators, and plays the follow-camera clip, whose end
    /// queues BeginFight. In non-ladder battles, enemy heroes also get indicators, except dragon
    /// bosses.
    /// </summary>
    public void PlayBenginBattleAni()
    {
        SoundManager.Active.PlaySoundEffect("Battle_Horn");
        BattleScene.Active.GameResume();
        FollowCamera.SetActive(true);

        foreach(Actor actor in Spawner.Active.myselfHeroActorList)
        {
            actor.HideBubble();
            actor.CreateIndicator(true);
        }

        Animation animation = FollowCamera.GetComponent<Animation>();
        if (animation != null)
        {
            animation.Play("Follow Camera");
        }
        BattleScene.Active.InitAllPassiveSkill();

        Actor enemyActor = Spawner.Active.enemyHeroActor;
        if (!Spawner.Active.IsLadderBattle)
        {
            foreach (Actor actor in Spawner.Active.enemyHeroActorList)
            {
                if (actor != null && !actor.IsDragonBoss)
                {
                    actor.CreateIndicator(false);
                }
            }
        }
    }
    //震动
    public void PlayShake(int id)
    {
        // Only one shake runs at a time. The prefab comes from a single camera-effect table row.
        // AttackCamera is parented under the new instance so that the instance's animation moves
        // it, and LateUpdate undoes this.
        if (ShakeEffect != null)
            return;
        Tab_CameraEffect data = TableManager.GetCameraEffectByID(2001);
        if (data != null)
        {
            ShakeEffect = Instantiate(Resources.Load("Effect/" + data.CameraPath)) as GameObject;
            ShakeEffect.transform.parent = CameraGroupObj.transform;
            AttackCamera.transform.parent = ShakeEffect.transform;
        }
    }

    #region MonoBehaviour运行函数
    void OnDisable()
    {
        // The tutorial arrow is removed and the time scale forced back to 1, so the end-of-battle
        // slow motion does not outlast this object.
        if (ta)
        {
            ta.DestroySelf();
        }
        UnityEngine.Time.timeScale = 1;
    }
    #endregion
}
