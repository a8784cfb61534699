/*
 * Runs the heads-up display for a battle map shared by several forces. Each frame, Update calls a
 * fixed series of refreshers: countdowns, resource counters, a win-streak popup, occupancy polling
 * for contested nodes, and the camera and NPC steps of the tutorial. Server state comes from
 * NetworkNVN.serverNvnInfo, player state from LobbyNetworkManager, and map timing and award levels
 * from TableManager. Gains in activity and contribution appear as an effect that flies from the
 * army's head to a HUD icon, after which the counter animates through AddUiResAnimation.
 * InitUIData must run before the per-frame refreshers depend on the force list, effect anchor and
 * streak counters. The tutorial methods form chains, each step subscribing the next to
 * FeatureTutorial.NextStep.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;


using VelbeRio.Table;
using System.IO;
using System.Text;


/// <summary>
/// HUD manager for this map mode. It overrides InitPlayerInfo, InitUIData, ReleaseUIData and
/// UpdateResInfo from UiSlgBaseManager. The base versions still run inside each override, so the
/// base HUD state is set up or torn down together with this one.
/// </summary>
public class UiNVNManager : UiSlgBaseManager
{
    /// <summary>
    /// Picks which counter TriggerResIconAnim animates. ACTIVE drives the activity label plus the
    /// level slider, and CONTRIBUTE drives the contribution label alone.
    /// </summary>
    public enum NVN_RES_TYPE
    {
        ACTIVE = 0,
        CONTRIBUTE = 1,
    }

    /// <summary>
    /// InitGuildBtn hides this button and shows guildLockBtn on every InitUIData, so the locked
    /// variant is what the player sees after entering.
    /// </summary>
    public GameObject   guildBtn;
    public GameObject   guildLockBtn;
    /// <summary>
    /// Full-screen blocker turned on by StartJudgementShow while the judgement banner plays;
    /// InitUIData switches it off again.
    /// </summary>
    public GameObject   judgementCollider;

    /// <summary>
    /// Prefab that AddHotEffect clones under a per-node child of the "IntenseEffect_Anchor" object.
    /// </summary>
    public GameObject   intenseEffect;

    /// <summary>
    /// Marker prefabs cloned by ShowNodeFightState: Battle when the owner stays the same, Lose when
    /// the player's force loses the node, Ocuppy when it takes the node.
    /// </summary>
    public GameObject   nodeFightStateUI_Battle;
    public GameObject   nodeFightStateUI_Lose;
    public GameObject   nodeFightStateUI_Ocuppy;

    public GameObject   forceRateIncreaseEffect;
    public GameObject   forceRateDecreaseEffect;

    /// <summary>
    /// One UI slot per displayed force, filled from index 0 upward by InitForceData;
    /// UpdateForceRate and RefreshForceRate index it directly with a force id.
    /// </summary>
    public List<GameObject> forceList = new List<GameObject>();

    /// <summary>
    /// Contribution counter label; Awake sets it to "0" because TriggerResIconAnim(type) parses it
    /// back as the starting value of the animation.
    /// </summary>
    public UILabel     ContrubitionRes;
    public GameObject  ContrubitionIcon;
    public GameObject  ContrubitionEffect;
    /// <summary>
    /// World position where the current contribution flight started; each frame's position in
    /// UpdateActiveAndContributeEffect is computed relative to it.
    /// </summary>
    private Vector3    contributeEffectOrigin = Vector3.zero;
    /// <summary>
    /// Before/after contribution pair recorded by SetCreditsChange; a flight starts only when
    /// newContribution is greater, and oldContribution is moved up to newContribution when the
    /// flight ends.
    /// </summary>
    private int        oldContribution = 0;
    private int        newContribution = 0;
    /// <summary>
    /// True while a contribution flight is running; CheckNeedContributeEffect then returns true at
    /// once so a second flight can't start on top of it.
    /// </summary>
    private bool       isContributeEffectStart = false;
    private float      curContributeEffectTime = 0;
    /// <summary>
    /// Holds the "sparkle" child of the instantiated effect, not the clone itself, which is why
    /// cleanup destroys transform.parent.
    /// </summary>
    private GameObject   curContributeEffect = null;

    /// <summary>
    /// Activity counter; like the contribution label, it is parsed as the start value by
    /// TriggerResIconAnim(type).
    /// </summary>
    public UILabel     ActivityRes;
    public GameObject  ActivityIcon;
    public UILabel     ActivityLvlRes;
    /// <summary>
    /// Fill ratio within the current activity level band; UpdateActivitySlider reads sliderValue to
    /// decide whether the reward button is claimable.
    /// </summary>
    public UISlider    ActivitySlider;
    public GameObject  ActivityExpObj;
    public GameObject  ActivityBtnObj;
    public GameObject  ActivityBtnObjNormal;
    public GameObject  ActivityEffect;
    private ActiveAnimation activittIconAnim;
    private Vector3    activityEffectOrigin = Vector3.zero;
    public UILabel  ActivityAddNum;
    public UILabel  ContributeAddNum;
    /// <summary>
    /// Before/after activity pair set by SetActivityChange and compared by CheckNeedActiveEffect.
    /// </summary>
    private int        oldActivity = 0;
    private int        newActivity = 0;
    private bool       isActivityEffectStart = false;
    private bool       isActivityRateEffectStart = false;
    private float      curActivityEffectTime = 0;
    private GameObject   curActivityEffect = null;
    /// <summary>
    /// Messages queued by AddActivityAward and shown by UpdateActivityAward once the player's army
    /// is no longer in an attack or result show.
    /// </summary>
    List<string> activityAwardList = new List<string>();

    /// <summary>
    /// Starting value InitUIData assigns to ocpUpdateTime, which Update then increases by deltaTime
    /// each frame.
    /// </summary>
    private const float MaxOcpUpdateTime = 1.0f;

    /// <summary>
    /// Background tints indexed by force index in InitForceData and updateNodeOccpyState; five
    /// entries, so valid indexes are 0 to 4.
    /// </summary>
    private Color[] ColorForce = new Color[]{
        new Color(201.0f/255.0f, 196.0f/255.0f, 177.0f/255.0f, 255.0f/255.0f),
        new Color(187.0f/255.0f, 62.0f/255.0f, 34.0f/255.0f, 255.0f/255.0f),
        new Color(60.0f/255.0f, 90.0f/255.0f, 30.0f/255.0f, 255.0f/255.0f),
        new Color(121.0f/255.0f, 49.0f/255.0f, 185.0f/255.0f, 255.0f/255.0f),
        new Color(78/255.0f,38/255.0f,28/255.0f,255/255.0f),
    };

    /// <summary>
    /// Local snapshot of the server map info; ChangeNodeDelay edits its owners and node counts so
    /// it can read each force's value before and after a node changes hands.
    /// </summary>
    public NwServerNvnInfo oldNVNData = new NwServerNvnInfo();

    /// <summary>
    /// Seconds since the last ranking request, advanced by UpdateTopNumDialog;
    /// CheckNeedSendTopNumDialog asks for a new ranking once it exceeds 60.
    /// </summary>
    private float lastCountTopNumTime = 0;
    /// <summary>
    /// Best (smallest) rank shown so far; the popup appears only when a better rank arrives, so the
    /// large start value lets the first real rank through.
    /// </summary>
    private int lastCountTopNum = 999999999;
    /// <summary>
    /// Ranking list from the popup that was last shown, handed to the info panel by OnTopMsgOk.
    /// </summary>
    private List<NwNvnPalmData> TopDataList;

    public GameObject MapNameNode;
    public UILabel MapName;

    /// <summary>
    /// Occupation panel; UpdateChangeTime copies the judgement countdown into its "labelTime" label
    /// while that label is active.
    /// </summary>
    public WalnutUiStructure OccupationNode;

    //@TopMessage的同时更新，整体生命周期发生更改
    public WalnutUiStructure TopMessage;

    //@ArmyName的所有死亡的处理UI
    public GameObject UIArmyName;

    // @UI上撤退相关
    public GameObject RetreatButton;
    /// <summary>
    /// Confirm buttons for leaving; OnRetreat shows them in place of RetreatButton and OnContinue
    /// swaps back.
    /// </summary>
    public GameObject QuitOrContinueButton;

    // @CD时间结束界限
    public GameObject JudegmentShow;
    /// <summary>
    /// The judgement banner stays up for jdmShowTime seconds, counted in curJdmTime by
    /// UpdateJudgementShow.
    /// </summary>
    private float jdmShowTime = 1.0f;
    private float curJdmTime = 0.0f;


    /// <summary>
    /// Shows the countdown to the next judgement; its localized format string is also reused for
    /// labelEndTime in UpdateEndTime.
    /// </summary>
    public UILabel labelTime;
    public UILabel labelEndTime;
    /// <summary>
    /// Latch so the "00:00:00" end text is written once after the war time runs out; InitUIData
    /// clears it.
    /// </summary>
    private bool isEnd = false;

    // @公会泡泡和攻防泡泡
    public GameObject UIBubble;

    /// <summary>
    /// UI camera used to turn the army head's screen position into a point in UI space, where the
    /// reward flights start.
    /// </summary>
    public Camera CameraUI;

    //@攻防时间，兵力的指示激活
    //@连胜激活泡泡
    public WalnutUiStructure StreakWus;


    //@更新连胜过程对应的状态
    public static UiNVNManager Active = null;
    /// <summary>
    /// Currently selected client foothold, kept behind CFH so the selection highlight follows it.
    /// </summary>
    private ClientFoothold m_cfh = null;

    /// <summary>
    /// Streak counters: the current count and the count before the last assignment through
    /// WinStreakTime. The popup compares the two to tell a win from a loss.
    /// </summary>
    private int m_WinStreakTime = 0;
    private int m_lastWinStreakTime = 0;
    /// <summary>
    /// Step of the streak popup run by UpdateStreakWus: 0 idle, 1 to 6 the appear, number, reward,
    /// hold, disappear and hide steps.
    /// </summary>
    private int m_StreakState = 0;
    private float m_StrakTime = 0;
    /// <summary>
    /// Phase 3 of the popup waits half of this value before switching the number, which is 1 second
    /// with the value 2.
    /// </summary>
    private float m_StrakMaxTime = 2;

    private bool m_BuildUiIsActive = false;
    private UILabel m_tips = null;
    private int m_rebuildId = 0;
    /// <summary>
    /// Seconds since the last occupancy request sent by UpdateSendNodeOccupyUpdate.
    /// </summary>
    private float m_UpdateNodeOccupyTime = 0;

    /// <summary>
    /// The setter keeps the previous count in m_lastWinStreakTime. For example, with a count of 2,
    /// assigning 3 leaves last = 2 and current = 3, which StartAttackEndProcess reads as a changed
    /// streak.
    /// </summary>
    public int WinStreakTime
    {
        get { return m_WinStreakTime; }
        set
        {
            m_lastWinStreakTime = m_WinStreakTime;
            m_WinStreakTime = value;
        }
    }

    /// <summary>
    /// Swapping the foothold deselects the old one before selecting the new one, so at most the
    /// assigned foothold stays highlighted; assigning null just clears the selection.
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
    
    // @First Init UI Need Network
    private static bool m_isFirstInit = true;
    /// <summary>
    /// Static, so it outlives any one instance. InitUIData reads it to choose between the
    /// first-entry path (streak seeding, non-immediate occupancy animation) and later entries, then
    /// sets it to false.
    /// </summary>
    public static bool FirstInitFlag
    {
        get
        {
            return m_isFirstInit;
        }
        set
        {
            m_isFirstInit = value;
        }
    }

    /// <summary>
    /// Registers this instance as the static Active; a later Awake on another instance replaces it.
    /// The labels start at "0" because later animations parse them as start values.
    /// </summary>
    private void Awake()
    {
        Active = this;
        ContrubitionRes.text = "0";
        ActivityRes.text = "0";
    }

    private void Start()
    {

    }

    public void Update()
    {
        //  Common update
        UpdateCommon();
        // Left Top update
        UpdateArmyHeroIcon();  
        // These refreshers run in this order every frame. The resource animations are advanced
        // before the fly effects finish, and UpdateActivitySlider runs after both, so it sees this
        // frame's slider value.
        UpdateCommandPoint();
        UpdateEndTime();
        UpdateActivityAward();
        UpdateChangeTime();
        UpdateBattleReminder();
        UpdateCombat();
        UpdateUiResAnimation();
        UpdateActiveAndContributeEffect();
     
        // Accumulated every frame from the MaxOcpUpdateTime seed set in InitUIData.
        ocpUpdateTime += Time.deltaTime;
        UpdateJudgementShow();
        UpdateSendNodeOccupyUpdate();

        UpdateActivitySlider();

        UpdateStreakWus();
        UpdateTopNumDialog();
        UpdateNVNTutorial();
        // Also runs every frame; it only counts time and acts inside the tutorial scene.
        AddNVNTutorialNPC();
    }

    /// <summary>
    /// Set when UpdateStreakAward delivers the reward amounts and cleared when a new reward request
    /// is sent. Phase 4 of the popup flies the reward only if it is set by then.
    /// </summary>
    private bool receiveStreakAward = false;
    private int  activeStreakChange = 0;
    private int contributeStreakChange = 0;


    /// <summary>
    /// Stores the streak reward amounts for AddStreakAward and marks them as arrived, so phase 4 of
    /// UpdateStreakWus can consume them.
    /// </summary>
    public void UpdateStreakAward(int activeChange, int contributeChange)
    {
        receiveStreakAward = true;
        activeStreakChange = activeChange;
        contributeStreakChange = contributeChange;
    }

    /// <summary>
    /// Post-attack hook. Outside the tutorial scene, a changed streak starts the popup, and landing
    /// on a multiple of three (3, 6, 9...) also requests the streak reward. Unless the
    /// activity-reward feature tutorial is running, it then starts the activity flight, and outside
    /// the tutorial scene also the contribution flight.
    /// </summary>
    public void StartAttackEndProcess()
    {
        if (m_lastWinStreakTime != m_WinStreakTime && !NVNTutorial.IsInNvNTutorialScene())
        {
            m_StreakState = 1;

            // The count must be positive, so a reset to 0 (also divisible by 3) doesn't request a
            // reward.
            if (m_WinStreakTime > 0 && m_WinStreakTime % 3 == 0)
            {
                // Cleared before sending so a stale flag from an earlier reward can't make phase 4
                // fly amounts that belong to the old request.
                receiveStreakAward = false;
                NetworkNVN.SendNvnGainWinStreakAwrad(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, SlgManager.PLAYER_FORCE_ID);
            }           
        }        
        if (!FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.NVNActivityReward))
        {
            CheckNeedActiveEffect();
            if (!NVNTutorial.IsInNvNTutorialScene())
            {
                CheckNeedContributeEffect();
            }
        }
    }


    /// <summary>
    /// Hides the ranking popup; its lastCountTopNum is kept, so only a better rank reopens it.
    /// </summary>
    public void HideTopMessage()
    {
        TopMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the popup and resets its step to idle, dropping any step in progress;
    /// StartJudgementShow uses this so the banner isn't covered.
    /// </summary>
    public void HideStrak()
    {
        StreakWus.gameObject.SetActive(false);
        m_StreakState = 0;
    }

	/// <summary>
	/// The flag is inverted: enabling the buttons hides the blocking collider. OnExplore passes
	/// false so the collider blocks the buttons while an attack is sent.
	/// </summary>
	public void EnableBRButtons(bool isEnable)
    {
        brCollider.SetActive(!isEnable);
    }

    /// <summary>
    /// Popup state machine advancing at most one step per frame. Step 1 shows the old count and
    /// plays the appear clip. Step 2 waits for the clip. Step 3 switches to the new count after 1
    /// s. Step 4 flies any arrived reward after another second. Step 5 plays the disappear clip
    /// after a further second. Step 6 hides the popup once that clip ends.
    /// </summary>
    public void UpdateStreakWus()
    {
        switch (m_StreakState)
        {
            case 0:
                {
                    //@DO Nothing... Wait
                }
                break;

            case 1:
                {
                    // @Step 1 初始化状态
                    StreakWus.gameObject.SetActive(true);
                    // A loss here means the count did not rise, such as a reset from 4 to 0, which
                    // shows the lose object and effect.
                    bool isStreakWin = m_WinStreakTime > m_lastWinStreakTime;

                    GameObject winObj = StreakWus.GetObj<GameObject>("winObj");
                    GameObject loseObj = StreakWus.GetObj<GameObject>("loseObj");
                    UILabel comboNum = StreakWus.GetObj<UILabel>("combotNum");
                    GameObject rewardObj = StreakWus.GetObj<GameObject>("reward");
                    GameObject winEffect = StreakWus.GetObj<GameObject>("winEffect");
                    GameObject loseEffect = StreakWus.GetObj<GameObject>("loseEffect");

                    winObj.SetActive(isStreakWin);
                    loseObj.SetActive(!isStreakWin);
                    rewardObj.SetActive(false);
                    winEffect.SetActive(false);
                    loseEffect.SetActive(false);

                    // The old count is shown first so the change to the new count in step 3 is
                    // visible to the player.
                    comboNum.text = "" + m_lastWinStreakTime;
                    
                    // @Initial state
                    int changeNum = m_lastWinStreakTime % 3;
                    // Step 2 waits on this clip through animation.isPlaying before starting its
                    // timer.
                    StreakWus.animation.Play("Steak_Appear");
                    m_StreakState = m_StreakState + 1;
                }
                break;

            case 2:
                {
                    // @Step 2 等初始化动画完成
                    if (StreakWus.animation.isPlaying == false)
                    {
                        // @重置时间值.
                        m_StrakTime = 0;
                        // m_StrakTime was reset above so step 3 measures its delay from the end of
                        // the appear clip.
                        m_StreakState = m_StreakState + 1;
                    }
                }
                break;

            case 3:
                {
                    m_StrakTime = m_StrakTime + Time.deltaTime;
                    // Nothing happens during the first half of m_StrakMaxTime; the number switch
                    // happens on the first frame past it.
                    if (m_StrakTime <= m_StrakMaxTime * 0.5f)
                    {
                    }
                    else
                    {
                        bool isStreakWin = m_WinStreakTime > m_lastWinStreakTime;

                        UILabel comboNum = StreakWus.GetObj<UILabel>("combotNum");
                        GameObject numAniObj = StreakWus.GetObj<GameObject>("numAniObj");
                        GameObject winEffect = StreakWus.GetObj<GameObject>("winEffect");
                        GameObject loseEffect = StreakWus.GetObj<GameObject>("loseEffect");
                        GameObject rewardObj = StreakWus.GetObj<GameObject>("reward");

                        comboNum.text = "" + m_WinStreakTime;

                        // Both effects are switched off before one of them is switched on, which
                        // lets a new activation of the chosen effect happen within this frame.
                        winEffect.SetActive(false);
                        loseEffect.SetActive(false);

                        numAniObj.SetActive(true);
                        winEffect.SetActive(isStreakWin);
                        loseEffect.SetActive(!isStreakWin);

                        ActiveAnimation.Play(numAniObj.animation, "Steak_Num", AnimationOrTween.Direction.Forward);
                        // Matches the request in StartAttackEndProcess: a win that lands on a
                        // multiple of three also shows the reward panel. The amounts written below
                        // are fixed text here, not taken from activeStreakChange.
                        if (isStreakWin && m_WinStreakTime % 3 == 0)
                        {
                            rewardObj.SetActive(true);
                            // Alpha 0 keeps the reward contents invisible until StartRewardAlpha
                            // fades them in after the appear clip ends.
                            rewardObj.transform.FindChild("Child").GetComponent<TweenAlpha>().alpha = 0.0f;
                            rewardObj.transform.FindChild("Child/Reward_1/Label").GetComponent<UILabel>().text = "60";
                            rewardObj.transform.FindChild("Child/Reward_2/Label").GetComponent<UILabel>().text = "5";

                            ActiveAnimation activeAni = ActiveAnimation.Play(rewardObj.animation, "Steak_Reward_Appear", AnimationOrTween.Direction.Forward);
                            activeAni.onFinished = StartRewardAlpha;
                        }
                        
                        // The timer restarts so step 4 counts its second from the number switch.
                        m_StrakTime = 0;
                        m_StreakState = m_StreakState + 1;
                    }
                }
                break;
            case 4:
                {
                    m_StrakTime += Time.deltaTime;

                    bool isStreakWin = m_WinStreakTime > m_lastWinStreakTime;
                    int changeNum = m_lastWinStreakTime % 3;
                    int changeTime = isStreakWin ? 1 : -changeNum;

                    if (m_StrakTime < 1.0f)
                    {
                        
                    }
                    else
                    {
                        //@Streak add the award
                        if (isStreakWin && m_WinStreakTime > 0 && (m_WinStreakTime % 3) == 0 && receiveStreakAward)
                        {                           
                            // The flight runs only if the reward reply arrived during the last
                            // second or so. For example, a win to 6 whose reply comes after this
                            // point finishes the popup without flying anything.
                            AddStreakAward();
                        }

                        m_StreakState = m_StreakState + 1;
                        m_StrakTime = 0;
                    }
                }
                break;
            case 5:
                {
                    // @Step 2 Continue Time.
                    m_StrakTime = m_StrakTime + Time.deltaTime;
                    // Holds the popup for one more second before the disappear clip starts.
                    if (m_StrakTime <= 1.0f)
                    {
                    }
                    else
                    {
                        StreakWus.animation.Play("Steak_Disappear");
                        m_StrakTime = 0;
                        m_StreakState = m_StreakState + 1;
                    }
                }
                break;

            case 6:
                {
                    // @Step 3 Wait Over Time
                    if (StreakWus.animation.isPlaying == false)
                    {
                        // Returning to step 0 leaves the popup ready for the next
                        // StartAttackEndProcess.
                        StreakWus.gameObject.SetActive(false);
                        m_StreakState = 0;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// onFinished callback of the reward appear clip; it starts the fade-in of the contents that
    /// step 3 set to alpha 0.
    /// </summary>
    void StartRewardAlpha(ActiveAnimation aa)
    {
        GameObject rewardObj = StreakWus.GetObj<GameObject>("reward");
        TweenAlpha tw = rewardObj.transform.FindChild("Child").GetComponent<TweenAlpha>();
        tw.FadeIn();
    }

    /// <summary>
    /// For each positive amount, clones the matching effect prefab under the HUD icon. It then
    /// flies the effect for 1 s from the popup icon to the HUD icon. EffectFly calls
    /// UpdateStreakActiveAward or UpdateStreakContributeAward by name on this object when the
    /// flight ends. Both ends get z = -1 so the path stays in one depth plane.
    /// </summary>
    public void AddStreakAward()
    {
        if (activeStreakChange > 0)
        {
            UISprite activeSprite = StreakWus.GetObj<UISprite>("activityIcon");
            activeStreakEffect = (GameObject)GameObject.Instantiate(ActivityEffect);
            activeStreakEffect.transform.parent = ActivityIcon.transform;
            activeStreakEffect.transform.localScale = Vector3.one;
            Vector3 from = activeSprite.transform.position;
            from.z = -1.0f;
            Vector3 to = ActivityIcon.transform.position;
            to.z = -1.0f;
            EffectFly effectFly = EffectFly.AddEffectFly(activeStreakEffect, from, to, 1.0f, EffectFly.FLY_TYPE.DIRECTION);
            effectFly.SetFinishFunction(this.gameObject, "UpdateStreakActiveAward", string.Empty, "", "");
        }

        if (contributeStreakChange > 0)
        {
            UISprite contributeSprite = StreakWus.GetObj<UISprite>("contributeIcon");
            contributeStreakEffect = (GameObject)GameObject.Instantiate(ContrubitionEffect);
            contributeStreakEffect.transform.parent = ContrubitionIcon.transform;
            contributeStreakEffect.transform.localScale = Vector3.one;
            Vector3 from = contributeSprite.transform.position;
            from.z = -1.0f;
            Vector3 to = ContrubitionIcon.transform.position;
            to.z = -1.0f;
            EffectFly effectFly = EffectFly.AddEffectFly(contributeStreakEffect, from, to, 1.0f, EffectFly.FLY_TYPE.DIRECTION);
            effectFly.SetFinishFunction(this.gameObject, "UpdateStreakContributeAward", string.Empty, "", "");
        }
    }

    /// <summary>
    /// Arrival handler for the activity reward flight: replays the counter, then shows the amount
    /// in green at full alpha. The fade tween is disabled first so a running fade doesn't keep
    /// lowering it. Any earlier scheduled fade is cancelled so the new number stays up the full 2
    /// s.
    /// </summary>
    public void UpdateStreakActiveAward()
    {          
        TriggerResIconAnim(NVN_RES_TYPE.ACTIVE);

        ActivityAddNum.color = DataTables.GameConst.Color_Green_Positive;
        ActivityAddNum.text = activeStreakChange.ToString();
        ActivityAddNum.GetComponent<TweenAlpha>().enabled = false;
        ActivityAddNum.color = new Color(ActivityAddNum.color.r, ActivityAddNum.color.g, ActivityAddNum.color.b, 1.0f);
        CancelInvoke("FadeActivityAddNum");
        Invoke("FadeActivityAddNum", 2f);
    }

    /// <summary>
    /// Contribution twin of UpdateStreakActiveAward, with the same tween reset and 2-second fade
    /// timer.
    /// </summary>
    public void UpdateStreakContributeAward()
    {
        TriggerResIconAnim(NVN_RES_TYPE.CONTRIBUTE);
        ContributeAddNum.color = DataTables.GameConst.Color_Green_Positive;
        ContributeAddNum.text = contributeStreakChange.ToString();
        ContributeAddNum.GetComponent<TweenAlpha>().enabled = false;
        ContributeAddNum.color = new Color(ContributeAddNum.color.r, ContributeAddNum.color.g, ContributeAddNum.color.b, 1.0f);
        CancelInvoke("FadeContributeAddNum");
        Invoke("FadeContributeAddNum", 2f);
    }

    /// <summary>
    /// Shows the claimable button when the slider is full and levels remain, otherwise the normal
    /// one. For example, with 5 levels and 5 already gained, a full slider still shows the normal
    /// button. The activeInHierarchy checks avoid calling SetActive again when the state already
    /// matches.
    /// </summary>
    public void UpdateActivitySlider()
    {
        if (ActivitySlider != null)
        {
            Tab_MapTemplet mapTemplet = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
            if (mapTemplet == null)
            {
                // Without a map templet there is no level table to compare against, so the buttons
                // stay as they are.
                return;
            }

            Tab_AwardLvSetting awardSetting = TableManager.GetAwardLvSettingByID(mapTemplet.ActivityGrade);
            PlayerNvnInfo playerInfo = LobbyNetworkManager.playerNvnInfo;
            int gainLv = playerInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

            if (ActivitySlider.sliderValue >= 1.0f && gainLv < awardSetting.GetLvCount())
            {
                if (!ActivityBtnObj.activeInHierarchy)
                {
                    ActivityBtnObj.SetActive(true);
                }
                if (ActivityBtnObjNormal.activeInHierarchy)
                {
                    ActivityBtnObjNormal.SetActive(false);
                }
            }
            else
            {
                if (ActivityBtnObj.activeInHierarchy)
                {
                    ActivityBtnObj.SetActive(false);
                }
                if (!ActivityBtnObjNormal.activeInHierarchy)
                {
                    ActivityBtnObjNormal.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Polls occupancy for contested nodes. Once the configured interval has passed, it picks one
    /// contested node the player cares about, at random, and requests its force occupancy. The
    /// timer resets only when a request is sent, so with no such nodes it checks again every frame.
    /// </summary>
    public void UpdateSendNodeOccupyUpdate()
    {
        m_UpdateNodeOccupyTime += Time.deltaTime;
        if (m_UpdateNodeOccupyTime > DataTables.GameConst.NVN_NodeOccupyUpdateTime)
        {
            NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
            if (serverInfo != null)
            {
                List<int> careNodeList = new List<int>();
                for (int i = 0; i < serverInfo.fightNodeList.Count; i++)
                {
                    if (SlgManager.CheckNvnFhIsMyCare(serverInfo.nodeInfoList, serverInfo.fightNodeList[i]))
                    {
                        careNodeList.Add(serverInfo.fightNodeList[i]);
                    }
                }

                if (careNodeList.Count > 0)
                {
                    // The integer Random.Range excludes its upper bound, so the index is always
                    // within careNodeList.
                    int index = UnityEngine.Random.Range(0, careNodeList.Count);
                    int nodeId = careNodeList[index];
                    NetworkNVN.SendNvnGetNodeForceOccupy(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, nodeId);
                    m_UpdateNodeOccupyTime = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Queues a message; UpdateActivityAward decides when to show it.
    /// </summary>
    public void AddActivityAward(string text)
    {
        activityAwardList.Add(text);
    }

    /// <summary>
    /// Updates the war-end countdown: remaining seconds are WarTime minutes times 60, minus the
    /// seconds since the fight began. For example, WarTime 30 with 125 s elapsed gives 1675 s,
    /// shown as "0:27:55".
    /// </summary>
    public void UpdateEndTime()
    {
        NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
        Tab_Map gameMapData = TableManager.GetMapByID(SlgManager.NVN_MAP_ID);

        if (serverInfo != null)
        {
            // In the tutorial scene, until the judgement step starts, the fight start is pinned to
            // now, so the clock stays at the full war time.
            if (NVNTutorial.IsInNvNTutorialScene() && !NVNTutorial.StartJudgement)
            {
                serverInfo.m_fighttime = (int)Global.GetCurServerTime();
            }

            int remainTime = gameMapData.WarTime * 60 - ((int)Global.GetCurServerTime() - serverInfo.m_fighttime);
            if (remainTime < 0)
            {
                if (!isEnd)
                {
                    // Once latched, the label is left at zero and this branch does nothing more
                    // until InitUIData clears isEnd.
                    isEnd = true;
                    labelEndTime.text = String.Format(LabelString.GetString(labelTime), "00:00:00");
                }
            }
            else
            {
                int hour = remainTime / 3600;
                // Minutes and seconds are zero-padded to two digits; hours are not padded.
                int minute = remainTime / 60 % 60;
                string minuteStr = minute < 10 ? "0" + minute : minute.ToString();
                int second = remainTime % 60;
                string secondStr = second < 10 ? "0" + second : second.ToString();
                labelEndTime.text = String.Format(LabelString.GetString(labelTime), hour + ":" + minuteStr + ":" + secondStr);
            }
        }
    }

    /// <summary>
    /// Queued award messages wait while the player's army is in ATTACK_SHOW or BATTLE_RESULT_SHOW
    /// so they don't cover the battle. With no active army they are shown at once, all together,
    /// and the queue is cleared.
    /// </summary>
    public void UpdateActivityAward()
    {
        NwSlgArmy army = SlgManager.FindMySelfActiveArmy();
        if (army != null)
        {
            if (army.ArmyState == NwSlgArmy.State.ATTACK_SHOW || army.ArmyState == NwSlgArmy.State.BATTLE_RESULT_SHOW)
            {
                return;
            }
        }

        if (activityAwardList.Count > 0)
        {
            for (int i = 0; i < activityAwardList.Count; i++)
            {
                UIGlobalManager.Active.AddAndShowWarningDialog(string.Empty, activityAwardList[i]);
            }
            activityAwardList.Clear();
        }
    }

    /// <summary>
    /// Destroys the clones of flights still in progress. The stored references point at the
    /// "sparkle" children, so their parents are the objects that were instantiated.
    /// </summary>
    public void ReleaseContributionAndActivityEffect()
    {
        if (curContributeEffect != null)
        {
            GameObject.Destroy(curContributeEffect.transform.parent.gameObject);
        }
        if (curActivityEffect != null)
        {
            GameObject.Destroy(curActivityEffect.transform.parent.gameObject);
        }
    }

    public override void InitPlayerInfo()
    {
        base.InitPlayerInfo();
    }

    /// <summary>
    /// Sets up the HUD on entering the map. This manager is made the shared base-manager instance
    /// before base initialization. A server fight-info request is sent, and node status is
    /// refreshed at once on re-entries but animated on the first entry. On the first entry only,
    /// the streak counters are seeded from the server's victory count. The tutorial, button and
    /// hero panels are then reset.
    /// </summary>
    public override void InitUIData(int fhId, int dbIndex)
    {
        UiSlgBaseManager.Active = this;
        base.InitUIData(fhId, dbIndex);

        Tab_Map gameMapData = TableManager.GetMapByID(SlgManager.NVN_MAP_ID);
        // The occupation panel starts hidden on every entry.
        HideOccupationPanel();
        ocpUpdateTime = MaxOcpUpdateTime;
        MapName.text = Global.GetString(TableManager.GetMapTempletByID(gameMapData.MapTempletID).MapName);

        Tab_MapAtlas mapAtlas = TableManager.GetMapAtlasByID(UIWorldMapManager.Active.curMapAtlasID);
        if (mapAtlas != null)
        {
            GuildLogic.OnEnterScene(mapAtlas.Name);
        }

        // Effect and end flags are cleared so nothing from a previous visit blocks new flights or
        // the end label.
        isContributeEffectStart = false;
        isActivityEffectStart = false;
        isActivityRateEffectStart = false;
        isEnd = false;
        ActivityAddNum.gameObject.SetActive(false);

        NGUITools.SetActive(RetreatButton, true);
        InitForceData();
        UpdateResInfo();
        NetworkNVN.SendNvnGetFightInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

        // AddHotEffect and RemoveHotEffect do nothing while this is null.
        effectNode = GameObject.Find("IntenseEffect_Anchor").transform;
        // Needimmediately is true on later entries, so occupancy bars jump to their values instead
        // of animating for 2 seconds.
        UpdateNvnFightNodeStateUI(!FirstInitFlag);
        m_UpdateNodeOccupyTime = 0.0f;

        if (FirstInitFlag)
        {
            // All three counters are set to the same value so StartAttackEndProcess sees no change
            // and the existing streak doesn't trigger a popup.
            WinStreakTime = 0;
            m_WinStreakTime = 0;
            m_lastWinStreakTime = 0;

            NwPlayerNvnInfo playerInfo = LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
            if (playerInfo != null)
            {
                WinStreakTime = playerInfo.curVictoryCount;
                m_WinStreakTime = playerInfo.curVictoryCount;
                m_lastWinStreakTime = playerInfo.curVictoryCount;
            }

            // Replays both counters from their labels to the current values; the ranking timer and
            // best rank are reset so the first ranking request waits 60 seconds.
            TriggerResIconAnim();
            lastCountTopNumTime = 0.0f;
            lastCountTopNum = 99999999;
        }
        // Cleared after the check above, so later calls take the re-entry path until something
        // sets the flag back.
        FirstInitFlag = false;

        RecoveryTutorialData();
        CheckUIHide();
        AddNVNTutorialNPC();
        SlgManager.curNvNPlayerAddTime = DataTables.GameConst.NVN_PlayerAddTime;
        EnableArmyCheckBox(true);
        judgementCollider.SetActive(false);
        CheckContributeRewardOK();
        InitGuildBtn();
        InitButtonGroup();
        RefreshButtonGuildIcon();
        InitHeroSlot();
        CloseEquipPackageFull();
        RefreshHeroPanel();
        CheckArmyRecuitUI();
        TriggerHeroExpAnim();
    }

    /// <summary>
    /// Besides base cleanup, it destroys flights in progress and clears the judgement request
    /// latch. RecoveryTutorialData also cancels every pending Invoke on this component.
    /// </summary>
    public override void ReleaseUIData()
    {
        base.ReleaseUIData();
        ReleaseContributionAndActivityEffect();
        isSendUpdate = false;
        RecoveryTutorialData();
    }

    /// <summary>
    /// Fills the force bar. For each server force index whose table entry is non-zero, it fills the
    /// next slot of forceList; leftover slots are hidden and the grid is laid out again. Slot order
    /// follows the server index order, skipping forces with no table entry.
    /// </summary>
    public void InitForceData()
    {
        NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
        Tab_MapTemplet tableInfo = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);

        int showCount = 0;
        for (int i = 0; i < serverInfo.forceNodecount.Length; i++)
        {
            int forceFlag = tableInfo.GetForcesbyIndex(i);
            if (forceFlag > 0)
            {
                Tab_NPCForce forceTab = TableManager.GetNPCForceByID(forceFlag);
                int myForceId = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

                // forceList must hold at least as many slots as there are forces with a non-zero
                // table entry.
                GameObject forceItem = forceList[showCount];
                forceItem.SetActive(true);

                GameObject selectObj = forceItem.transform.FindChild("select").gameObject;
                GameObject defaultObj = forceItem.transform.FindChild("default").gameObject;
                string forceName = Global.GetString(forceTab.Name);

                // The player's own force uses the "select" child and keeps its full name. Other
                // forces use the "default" child, and a bracketed color prefix is stripped. For
                // example, "[FF0000]Red[-]" loses "[-]" to become "[FF0000]Red", and the text
                // after ']' gives "Red".
                if (i == myForceId)
                {
                    selectObj.SetActive(true);
                    defaultObj.SetActive(false);
                    forceItem = selectObj;
                }
                else
                {
                    selectObj.SetActive(false);
                    defaultObj.SetActive(true);
                    forceItem = defaultObj;

                    string plainName = forceName.Replace("[-]", string.Empty);
                    if (plainName.Contains("]"))
                    {
                        forceName = plainName.Split(new char[] { ']' })[1];
                    }
                }

                UISprite iconBg = forceItem.transform.FindChild("Icon_BG").GetComponent<UISprite>();
                UISprite iconForce = forceItem.transform.FindChild("Icon_Force").GetComponent<UISprite>();
                UILabel labelNum = forceItem.transform.FindChild("Label_Num").GetComponent<UILabel>();
                UILabel labelChangeNum = forceItem.transform.FindChild("Label_ChangeNum").GetComponent<UILabel>();
                UILabel labelName = forceItem.transform.FindChild("Label_Name").GetComponent<UILabel>();

                labelName.text = forceName;
                labelChangeNum.gameObject.SetActive(false);
                // The tint is chosen by server force index, so that index must stay below 5.
                iconBg.color = ColorForce[i];
                GlobalFunction.ChangeSpriteAtlas(iconForce, forceTab.Icon);

                string colorPrefix = string.Empty;
                // The parent object names start with "00" for the player's own force, "1"+index
                // for other forces, and "2"+index for forces with PlayerCanUse 1. So sorting by
                // name gives own force, then others, then usable ones. The PlayerCanUse check runs
                // first: an own force with PlayerCanUse 1 gets the "2" name and none of the yellow
                // highlight.
                if (forceTab.PlayerCanUse == 1)
                {
                    forceItem.transform.parent.name = "2" + i + Global.GetString(forceTab.Name);
                }
                else if (i == myForceId)
                {
                    forceItem.transform.parent.name = "00" + Global.GetString(forceTab.Name);
                    colorPrefix = "[FFFF00]";
                    iconBg.color = new Color(75.0f/255.0f, 100.0f/255.0f, 201.0f/255.0f);
                    GlobalFunction.ChangeSpriteAtlas(iconForce, forceTab.SelectIcon);
                }
                else
                {
                    forceItem.transform.parent.name = "1" + i + Global.GetString(forceTab.Name);
                }

                // The force value is formatted with "0", which rounds it to a whole number; the
                // own force gets a yellow color prefix.
                labelNum.text = colorPrefix + NetworkNVN.serverNvnInfo.GetForceRangeValue(SlgManager.NVN_MAP_ATLARS, i).ToString("0");
                showCount++;
            }
        }

        for (int i = showCount; i < forceList.Count; i++)
        {
            forceList[i].SetActive(false);
        }

        // All slots share the parent that holds the UIGrid, so one repositionNow lays out the
        // shown items again.
        forceList[0].transform.parent.GetComponent<UIGrid>().repositionNow = true;
    }

    public void HideOccupationPanel()
    {
        OccupationNode.gameObject.SetActive(false);
    }

    public void UpdateOccupationPanel(int nodeId)
    {
    }

    public void RefreshOccupationPanel(int nodeId)
    {
    }

    public void ShowOccupationPanel(int nodeId)
    {
    }

    /// <summary>
    /// Judgement countdown. judgeCount is WarTime / JudgeCycle in integer division. The remaining
    /// time is the war time left minus the cycles still to come after the next judgement. Example:
    /// WarTime 60, JudgeCycle 20, judgement 0, 300 s elapsed gives warRemain 3300 and remain 3300 -
    /// 1200 × 2 = 900, shown as "0:15:00".
    /// </summary>
    public void UpdateChangeTime()
    {
        NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
        Tab_Map gameMapData = TableManager.GetMapByID(SlgManager.NVN_MAP_ID);

        if (serverInfo != null)
        {
            if (NVNTutorial.IsInNvNTutorialScene() && !NVNTutorial.StartJudgement)
            {
                serverInfo.m_fighttime = (int)Global.GetCurServerTime();
            }

            int passTime = (int)Global.GetCurServerTime() - serverInfo.m_fighttime;
            int judgeCount = gameMapData.WarTime / gameMapData.JudgeCycle;
            int warRemainTime = gameMapData.WarTime * 60 - passTime;
            int remainTime = warRemainTime - gameMapData.JudgeCycle * 60 * (judgeCount - serverInfo.m_judgement - 1);

            // Past the deadline with judgements still due: once at least a second has passed, the
            // refresh is requested once. In the tutorial, NVNTutorial.HandleJudgement runs
            // instead. The shown time is clamped to 0.
            if (remainTime < 0 && judgeCount > serverInfo.m_judgement)
            {
                // remainTime is an int, so below -0.5 means at least one full second past the
                // deadline.
                if (!isSendUpdate && remainTime < -0.5f)
                {
                    if (NVNTutorial.IsInNvNTutorialScene())
                    {
                        NVNTutorial.HandleJudgement();
                    }
                    else
                    {
                        NetworkNVN.SendNvnGetAllInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
                    }
                    isSendUpdate = true;
                }
                remainTime = 0;
            }
            else
            {
                // The request latch opens again only when a new cycle has positive time, or when
                // every judgement has been done.
                isSendUpdate = false;
            }

            UILabel occupationTime = OccupationNode.GetObj<UILabel>("labelTime");

            int hour = remainTime / 3600;
            int minute = remainTime / 60 % 60;
            string minuteStr = minute < 10 ? "0" + minute : minute.ToString();
            int second = remainTime % 60;
            string secondStr = second < 10 ? "0" + second : second.ToString();

            string timeText = string.Empty;
            // Zeros are shown once the war itself has ended, even if the cycle arithmetic is still
            // positive.
            if (remainTime > 0 && warRemainTime > 0)
            {
                timeText = hour + ":" + minuteStr + ":" + secondStr;
            }
            else
            {
                timeText = "00:00:00";
            }

            labelTime.text = timeText;
            if (occupationTime.gameObject.activeInHierarchy)
            {
                occupationTime.text = timeText;
            }
        }
    }

    /// <summary>
    /// Records the before/after activity for the next CheckNeedActiveEffect; no animation starts
    /// here.
    /// </summary>
    public void SetActivityChange(int oldNum, int newNum)
    {
        oldActivity = oldNum;
        newActivity = newNum;
    }

    /// <summary>
    /// Records the before/after contribution for the next CheckNeedContributeEffect.
    /// </summary>
    public void SetCreditsChange(int oldNum, int newNum)
    {
        oldContribution = oldNum;
        newContribution = newNum;
    }

    /// <summary>
    /// The level label shows the next level to reach (gainLv + 1), or "MAX" when every level in the
    /// award table has been gained. For example, with 5 levels and 2 gained it shows 3.
    /// </summary>
    public override void UpdateResInfo()
    {
        base.UpdateResInfo();

        PlayerNvnInfo playerInfo = LobbyNetworkManager.playerNvnInfo;
        int activity = playerInfo.GetActivityInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        Tab_MapTemplet mapTemplet = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
        if (mapTemplet != null)
        {
            Tab_AwardLvSetting awardSetting = TableManager.GetAwardLvSettingByID(mapTemplet.ActivityGrade);
            if (awardSetting != null)
            {
                int lvCount = awardSetting.GetLvCount();
                int gainLv = playerInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
                if (gainLv >= lvCount)
                {
                    ActivityLvlRes.text = String.Format(LabelString.GetString(ActivityLvlRes), "MAX");
                }
                else
                {
                    ActivityLvlRes.text = String.Format(LabelString.GetString(ActivityLvlRes), gainLv + 1);
                }
            }
        }
    }

    /// <summary>
    /// Moves both reward flights, each lasting 1 second. x moves linearly and y eases out along a
    /// sine curve: at half time y has covered sin(π/4) ≈ 0.71 of its offset. The target is read
    /// from the icon's current position each frame, so the flight follows a moving icon.
    /// </summary>
    private void UpdateActiveAndContributeEffect()
    {
        float flyTime = 1.0f;

        if (isContributeEffectStart && curContributeEffect)
        {
            curContributeEffectTime += Time.deltaTime;
            // Landing: the flight clone is destroyed and the counter animates from old to new,
            // showing the difference in green. oldContribution is moved up so the next flight
            // needs a further gain. A ranking request may follow, and the number fades after 2
            // seconds.
            if (curContributeEffectTime > flyTime)
            {
                curContributeEffectTime = 0.0f;
                isContributeEffectStart = false;
                GameObject.Destroy(curContributeEffect.transform.parent.gameObject);

                TriggerResIconAnim(NVN_RES_TYPE.CONTRIBUTE, oldContribution, newContribution);
                int change = newContribution - oldContribution;
                ContributeAddNum.color = DataTables.GameConst.Color_Green_Positive;
                ContributeAddNum.text = change.ToString();
                oldContribution = newContribution;
                CheckNeedSendTopNumDialog();
                Invoke("FadeContributeAddNum", 2f);
            }
            else
            {
                Vector3 offset = ContrubitionIcon.transform.position - contributeEffectOrigin;
                float speedX = offset.x / flyTime;
                float posX = contributeEffectOrigin.x + speedX * curContributeEffectTime;
                float posY = contributeEffectOrigin.y + offset.y * Mathf.Sin(Mathf.PI * 0.5f * curContributeEffectTime / flyTime);
                curContributeEffect.transform.position = new Vector3(posX, posY, curContributeEffect.transform.position.z);
            }
        }

        if (isActivityEffectStart && curActivityEffect)
        {
            curActivityEffectTime += Time.deltaTime;
            // Landing of the activity flight. change is newActivity - oldActivity, so the second
            // animation starts at the value where the first one ends.
            if (curActivityEffectTime > flyTime)
            {
                curActivityEffectTime = 0.0f;
                isActivityEffectStart = false;
                GameObject.Destroy(curActivityEffect.transform.parent.gameObject);

                string ratio = NetworkNVN.serverNvnInfo.GetForceVitalityRatio(SlgManager.NVN_MAP_ATLARS, (int)SlgManager.GetMyForcesId()).ToString("0.0");
                int change = newActivity - oldActivity;
                ActivityAddNum.gameObject.SetActive(true);
                ActivityAddNum.text = change.ToString();
                ActivityAddNum.color = DataTables.GameConst.Color_White_Neutral;
                TriggerResIconAnim(NVN_RES_TYPE.ACTIVE, oldActivity, oldActivity + change);
                isActivityRateEffectStart = false;
                ActivityAddNum.color = DataTables.GameConst.Color_Green_Positive;
                TriggerResIconAnim(NVN_RES_TYPE.ACTIVE, oldActivity + change, newActivity);
                AddUiResAnimation(1003, null, ActivityAddNum, null, change, newActivity - oldActivity, 0, null, null);
                Invoke("FadeActivityAddNum", 2f);
                // Moved up so CheckNeedActiveEffect starts another flight only after a further
                // gain.
                oldActivity = newActivity;
            }
            else
            {
                Vector3 offset = ActivityIcon.transform.position - activityEffectOrigin;
                float speedX = offset.x / flyTime;
                float posX = activityEffectOrigin.x + speedX * curActivityEffectTime;
                float posY = activityEffectOrigin.y + offset.y * Mathf.Sin(Mathf.PI * 0.5f * curActivityEffectTime / flyTime);
                curActivityEffect.transform.position = new Vector3(posX, posY, curActivityEffect.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Invoked by name 2 s after a number is shown. It turns the tween back on, since the show path
    /// disables it, and fades the label out.
    /// </summary>
    public void FadeActivityAddNum()
    {
        TweenAlpha tw = ActivityAddNum.GetComponent<TweenAlpha>();
        tw.enabled = true;
        tw.FadeOut();
    }

    public void FadeContributeAddNum()
    {
        TweenAlpha tw = ContributeAddNum.GetComponent<TweenAlpha>();
        tw.enabled = true;
        tw.FadeOut();
    }

    /// <summary>
    /// Tries to start the activity flight. It returns true when one is already running or this HUD
    /// is inactive, and false when there's no head node or no gain. It also returns true after
    /// starting a flight. The start point comes from the head's screen position, cast through the
    /// UI camera one unit along the ray.
    /// </summary>
    public bool CheckNeedActiveEffect()
    {
        NwSlgArmy army = SlgManager.FindMySelfActiveArmy();
        if (!this.gameObject.activeInHierarchy || isActivityEffectStart)
        {
            return true;
        }

        GameObject headNode = null;
        if (army != null && army.m_clientPlayer != null)
        {
            AnimationAndBindViewer viewer = army.m_clientPlayer.transform.GetComponentInChildren<AnimationAndBindViewer>();
            if (viewer != null)
            {
                headNode = viewer.GetNodeObjByName(Global.NodeHeadName);
            }
        }

        if (headNode == null)
        {
            return false;
        }

        Vector3 screenPos = Camera.main.WorldToScreenPoint(headNode.transform.position);
        Ray ray = CameraUI.ScreenPointToRay(screenPos);
        Vector3 startPos = ray.origin + ray.direction;

        if (newActivity > oldActivity)
        {
            // The clone is parented to the icon at unit scale, and then only its "sparkle" child
            // is tracked and moved by UpdateActiveAndContributeEffect.
            curActivityEffect = (GameObject)GameObject.Instantiate(ActivityEffect);
            curActivityEffect.transform.parent = ActivityIcon.transform;
            curActivityEffect.transform.localScale = Vector3.one;
            curActivityEffect.transform.position = startPos;
            curActivityEffect = curActivityEffect.transform.FindChild("sparkle").gameObject;
            isActivityEffectStart = true;
            curActivityEffectTime = 0.0f;
            activityEffectOrigin = startPos;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Contribution twin of CheckNeedActiveEffect. It looks up the head only when no contribution
    /// effect object is present, and otherwise returns false. A successful start also requests
    /// occupancy for the foothold where the army stands.
    /// </summary>
    public bool CheckNeedContributeEffect()
    {
        NwSlgArmy army = SlgManager.FindMySelfActiveArmy();
        if (!this.gameObject.activeInHierarchy || isContributeEffectStart)
        {
            return true;
        }

        GameObject headNode = null;
        if (army != null && army.m_clientPlayer != null && curContributeEffect == null)
        {
            AnimationAndBindViewer viewer = army.m_clientPlayer.transform.GetComponentInChildren<AnimationAndBindViewer>();
            if (viewer != null)
            {
                headNode = viewer.GetNodeObjByName(Global.NodeHeadName);
            }
        }

        if (headNode == null)
        {
            return false;
        }

        Vector3 screenPos = Camera.main.WorldToScreenPoint(headNode.transform.position);
        Ray ray = CameraUI.ScreenPointToRay(screenPos);
        Vector3 startPos = ray.origin + ray.direction;

        // The tutorial adds a fixed 15 on every call so a flight always has a gain to show. With
        // both values at 0, old stays 0 and new becomes 15; after that flight lands, the next call
        // goes from 15 to 30.
        if (NVNTutorial.IsInNvNTutorialScene())
        {
            if (oldContribution == 0)
            {
                oldContribution = newContribution;
            }
            newContribution = newContribution + 15;
        }

        if (newContribution > oldContribution)
        {
            curContributeEffect = (GameObject)GameObject.Instantiate(ContrubitionEffect);
            curContributeEffect.transform.parent = ContrubitionIcon.transform;
            curContributeEffect.transform.localScale = Vector3.one;
            curContributeEffect.transform.position = startPos;
            curContributeEffect = curContributeEffect.transform.FindChild("sparkle").gameObject;
            isContributeEffectStart = true;
            curContributeEffectTime = 0.0f;
            contributeEffectOrigin = startPos;

            if (army != null)
            {
                NetworkNVN.SendNvnGetNodeForceOccupy(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, army.m_curFhId);
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Replays both counters from their labels to the current server values, plus the hero
    /// experience animation.
    /// </summary>
    public void TriggerResIconAnim()
    {
        TriggerResIconAnim(NVN_RES_TYPE.ACTIVE);
        TriggerResIconAnim(NVN_RES_TYPE.CONTRIBUTE);
        TriggerHeroExpAnim();
    }

    /// <summary>
    /// Animates between given values. Activity is shifted into the current level band. Example with
    /// levels [100, 250, 450]: gainLv 0 gives band 0 to 100. gainLv 1 gives base 100 and max 250,
    /// so a value of 180 shows as 80 of 150. gainLv 3 (all gained) stays on the last band, 250 to
    /// 450.
    /// </summary>
    public void TriggerResIconAnim(NVN_RES_TYPE type, int oldNum, int curNum)
    {
        Tab_MapTemplet mapTemplet = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
        Tab_AwardLvSetting awardSetting = TableManager.GetAwardLvSettingByID(mapTemplet.ActivityGrade);

        if (type == NVN_RES_TYPE.ACTIVE)
        {
            PlayerNvnInfo playerInfo = LobbyNetworkManager.playerNvnInfo;
            int gainLv = playerInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
            int maxNum = awardSetting.GetLvbyIndex(gainLv);
            int baseNum = 0;
            if (gainLv > 0)
            {
                if (gainLv < awardSetting.GetLvCount())
                {
                    baseNum = awardSetting.GetLvbyIndex(gainLv - 1);
                }
                else
                {
                    baseNum = awardSetting.GetLvbyIndex(awardSetting.GetLvCount() - 2);
                    maxNum = awardSetting.GetLvbyIndex(awardSetting.GetLvCount() - 1);
                }
            }

            curNum -= baseNum;
            oldNum -= baseNum;
            maxNum -= baseNum;
            AddUiResAnimation(1000, ActivityIcon, ActivityRes, ActivitySlider, oldNum, curNum, maxNum, null, null);
        }
        else if (type == NVN_RES_TYPE.CONTRIBUTE)
        {
            AddUiResAnimation(1001, ContrubitionIcon, ContrubitionRes, null, oldNum, curNum, 0, null, null);
        }
    }

    /// <summary>
    /// Like the overload above, but the start values are parsed from the labels and the targets
    /// come from player info. Contribution targets the remaining credits.
    /// </summary>
    public void TriggerResIconAnim(NVN_RES_TYPE type)
    {
        int oldActivityNum = ParseResTextNum(ActivityRes.text);
        int oldContributeNum = ParseResTextNum(ContrubitionRes.text);

        PlayerNvnInfo playerInfo = LobbyNetworkManager.playerNvnInfo;
        int activity = playerInfo.GetActivityInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        int credits = LobbyNetworkManager.playerMisc.GetRemainCredits();

        Tab_MapTemplet mapTemplet = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
        Tab_AwardLvSetting awardSetting = TableManager.GetAwardLvSettingByID(mapTemplet.ActivityGrade);

        if (type == NVN_RES_TYPE.ACTIVE)
        {
            int gainLv = playerInfo.GetGainActivityLvInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
            int maxNum = awardSetting.GetLvbyIndex(gainLv);
            int baseNum = 0;
            if (gainLv > 0)
            {
                if (gainLv < awardSetting.GetLvCount())
                {
                    baseNum = awardSetting.GetLvbyIndex(gainLv - 1);
                }
                else
                {
                    baseNum = awardSetting.GetLvbyIndex(awardSetting.GetLvCount() - 2);
                    maxNum = awardSetting.GetLvbyIndex(awardSetting.GetLvCount() - 1);
                }
            }

            activity -= baseNum;
            // If the label is above the shifted value, a level was crossed and the band moved, so
            // the bar restarts from 0 instead of running backwards.
            if (oldActivityNum > activity)
            {
                oldActivityNum = 0;
            }
            maxNum -= baseNum;
            AddUiResAnimation(1000, ActivityIcon, ActivityRes, ActivitySlider, oldActivityNum, activity, maxNum, null, null);
        }
        else if (type == NVN_RES_TYPE.CONTRIBUTE)
        {
            AddUiResAnimation(1001, ContrubitionIcon, ContrubitionRes, null, oldContributeNum, credits, 0, null, null);
        }
    }

    /// <summary>
    /// Starts the judgement banner. It blocks input, plays a sound, restarts its timer, and clears
    /// the streak popup and ranking popup so they don't overlap it.
    /// </summary>
    public void StartJudgementShow()
    {
        judgementCollider.SetActive(true);
        JudegmentShow.SetActive(true);
        GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Node_Change");
        curJdmTime = 0.0f;
        HideStrak();
        HideTopMessage();
    }

    /// <summary>
    /// After jdmShowTime seconds the banner hides and SlgGame.Active.UpdateNvNData is called. The
    /// input blocker stays on until InitUIData turns it off.
    /// </summary>
    private void UpdateJudgementShow()
    {
        if (JudegmentShow.activeSelf && curJdmTime < jdmShowTime)
        {
            curJdmTime += Time.deltaTime;
            if (curJdmTime > jdmShowTime)
            {
                curJdmTime = 0.0f;
                JudegmentShow.SetActive(false);
                SlgGame.Active.UpdateNvNData();
            }
        }
    }

    /// <summary>
    /// Shows a marker over a node for 2 seconds and applies the owner change on a later frame.
    /// Battle is shown if the owner did not change, loss if the player's force lost it, and capture
    /// if the player's force took it. Changes between two other forces show no marker.
    /// </summary>
    public void ShowNodeFightState(int fhID, int oldForce, int newForce)
    {
        // Nothing happens, not even the ownership change, unless the node data exists and has a
        // client owner. When a force changes hands between two other forces, no marker is made,
        // but the change coroutine below still runs.
        NwFoothold fhData = SlgManager.FindFhDataById(fhID);
        if (fhData != null && fhData.GetOwner() != null)
        {
            GameObject stateItem = null;
            if (oldForce == newForce)
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Node_Battle");
                stateItem = GameObject.Instantiate(nodeFightStateUI_Battle) as GameObject;
            }
            else if (oldForce == (int)SlgManager.GetMyForcesId())
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Node_lose");
                stateItem = GameObject.Instantiate(nodeFightStateUI_Lose) as GameObject;
            }
            else if (newForce == (int)SlgManager.GetMyForcesId())
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect("UI_Node_occupy");
                stateItem = GameObject.Instantiate(nodeFightStateUI_Ocuppy) as GameObject;
            }

            if (stateItem != null)
            {
                fhData.GetOwner().SetNvNFightStateItem(stateItem, 2.0f);
            }
            StartCoroutine(ChangeNodeDelay(fhData.m_id, oldForce, newForce));
        }
    }

    private IEnumerator ActiveNodeFightDelay(int fhID, int oldForce, int newForce)
    {
        yield return new WaitForSeconds(1.0f);

        NwFoothold fh = SlgManager.FindFhDataById(fhID);
        SlgGame.Active.ProcessNvnFootHold();
        SlgGame.Active.UpdateNodeLineConnectByoccupy((Global.FthOwnerType)oldForce, (Global.FthOwnerType)newForce);
        SlgGame.Active.UpdateClientNodeMode(fh.GetOwner());
        fh.GetOwner().PlayPointAnimation();
    }

    private IEnumerator ChangeNodeDelay(int fhID, int oldForce, int newForce)
    {
        // WaitForSeconds(0) still yields, which moves the change to a later frame.
        yield return new WaitForSeconds(0.0f);

        // The force values are read from oldNVNData before and after moving the node's owner and
        // counts. When oldForce equals newForce, the decrement and increment cancel out and the
        // rate labels are skipped.
        NwFoothold fh = SlgManager.FindFhDataById(fhID);
        float oldRate1 = oldNVNData.GetForceValue(oldForce);
        float oldRate2 = oldNVNData.GetForceValue(newForce);

        oldNVNData.nodeInfoList[fhID].owner_forceid = newForce;
        oldNVNData.forceNodecount[oldForce]--;
        oldNVNData.forceNodecount[newForce]++;

        float curRate1 = oldNVNData.GetForceValue(oldForce);
        float curRate2 = oldNVNData.GetForceValue(newForce);

        if (oldForce != newForce)
        {
            // The winning force's label is updated before the losing force's; each starts its own
            // one-second refresh.
            UpdateForceRate(newForce, curRate2, oldRate2);
            UpdateForceRate(oldForce, curRate1, oldRate1);
        }

        SlgGame.Active.ChangeFootholdForce(fh.m_id, newForce, true);
        fh.GetOwner().PlayPointAnimation();

        // Floating text over the node shows the node value as a gain when the player's force takes
        // the node, and as a loss when it loses it.
        int myForceId = (int)SlgManager.GetMyForcesId();
        if (newForce == myForceId && oldForce != myForceId)
        {
            GlobalFunction.CreateAndShowDynamicText(fh.GetOwner().gameObject, "" + Global.NvnNodeForceValue, Global.NormalInfoType.NVN_NODE_WIN);
        }
        else if (newForce != myForceId && oldForce == myForceId)
        {
            GlobalFunction.CreateAndShowDynamicText(fh.GetOwner().gameObject, "" + Global.NvnNodeForceValue, Global.NormalInfoType.NVN_NODE_LOSE);
        }
    }

    /// <summary>
    /// Picks the change-number label under the "select" child for the player's own force and under
    /// "default" otherwise, matching the layout chosen by InitForceData.
    /// </summary>
    private string GetChangeNumPath(int forceId)
    {
        int myForceId = LobbyNetworkManager.playerNvnInfo.GetForceIdInNvnAtlas(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        if (myForceId == forceId)
        {
            return "select/Label_ChangeNum";
        }
        return "default/Label_ChangeNum";
    }

    /// <summary>
    /// Shows the signed difference on the force's change label. For example, 40 to 45 shows "+5" in
    /// green and 45 to 40 shows "-5" in red. After 1 second RefreshForceRate hides it and writes
    /// the new value.
    /// </summary>
    private void UpdateForceRate(int forceID, float newRate, float oldRate)
    {
        UILabel labelChangeNum = forceList[forceID].transform.FindChild(GetChangeNumPath(forceID)).GetComponent<UILabel>();
        labelChangeNum.gameObject.SetActive(true);

        if (newRate > oldRate)
        {
            labelChangeNum.text = "+" + (newRate - oldRate);
            labelChangeNum.color = DataTables.GameConst.Color_Green_Positive;
        }
        else if (newRate < oldRate)
        {
            labelChangeNum.text = "-" + (oldRate - newRate);
            labelChangeNum.color = DataTables.GameConst.Color_Red_Negative;
        }

        StartCoroutine(RefreshForceRate(forceID, newRate));
    }

    /// <summary>
    /// Looks up the change label again by path rather than keeping a reference, then sets the
    /// sibling "Label_Num" to the new value rounded to a whole number.
    /// </summary>
    private IEnumerator RefreshForceRate(int forceID, float newNum)
    {
        yield return new WaitForSeconds(1.0f);

        UILabel labelChangeNum = forceList[forceID].transform.FindChild(GetChangeNumPath(forceID)).GetComponent<UILabel>();
        labelChangeNum.gameObject.SetActive(false);
        UILabel labelNum = labelChangeNum.transform.parent.FindChild("Label_Num").GetComponent<UILabel>();
        labelNum.text = newNum.ToString("0");
    }

    /// <summary>
    /// Input blocker toggled by EnableBRButtons with the opposite of its argument.
    /// </summary>
    public GameObject brCollider;
    /// <summary>
    /// Flight clones for streak rewards, made by AddStreakAward; EffectFly drives their motion.
    /// </summary>
    private GameObject activeStreakEffect = null;
    private GameObject contributeStreakEffect = null;

    private float ocpUpdateTime;
    /// <summary>
    /// Latch so UpdateChangeTime sends one refresh per overdue judgement; ReleaseUIData clears it.
    /// </summary>
    public bool isSendUpdate = false;

    public GameObject ButtonGroup = null;
    public GameObject SwitchArrowLeft = null;
    public GameObject SwitchArrowRight = null;
    /// <summary>
    /// buttonGroupFlag says whether the side button group is open; buttonGroupInAnimation blocks
    /// toggles until FinishButtonGroup runs.
    /// </summary>
    private bool buttonGroupFlag = false;
    private bool buttonGroupInAnimation = false;

    public UISprite ButtonGuildBg = null;
    public UISprite ButtonGuildIcon = null;


    /// <summary>
    /// Parent of the per-node intense effects, found by name in InitUIData.
    /// </summary>
    private Transform effectNode = null;

    //	@ More Button
    public GameObject contributeRewardTip;
    public UILabel heroSlotCostNum;

    //@ Tutorial
    private UITutorialArrow ta;
    public GameObject teach1;
    public GameObject teach2;
    public GameObject teach6;

    public GameObject activeInfoBtn;
    public GameObject activeInfo2Btn;
    public GameObject chestIcon;

    public GameObject recruitBtn;
    public GameObject topBtn;
    public GameObject heroBtn;
    public GameObject packageBtn;

    /// <summary>
    /// While true, UpdateNVNTutorial keeps the camera on the tutorial enemy; EnemyBattle1 clears
    /// it.
    /// </summary>
    private bool isEnemyMove = false;
    /// <summary>
    /// Seconds spent in the tutorial scene, counted by AddNVNTutorialNPC.
    /// </summary>
    private float addNpcTime = 0;

    #region UI Interface

    public void OnTopMsgOk()
    {
        // Opens the info panel on its ranking tab, with the list and rank from the popup. It does
        // nothing while no UINVNInfoManager instance is active.
        if (UINVNInfoManager.Active)
        {
            UINVNInfoManager.Active.curSelction = UINVNInfoManager.SELECTION_TYPE.Top;
            GlobalFunction.GetUIManager().SetUIActive(1, 1, 22, false, true);
            UINVNInfoManager.Active.ShowTopFromTopDialog(this.TopDataList, this.lastCountTopNum);
            TopMessage.gameObject.SetActive(false);
        }
    }

    public void OnTopMsgCancel()
    {
        TopMessage.gameObject.SetActive(false);
    }

    public void OnRetreat(string param) //return normal City
    {
        // Retreat takes two clicks: this swaps in the confirm buttons, OnRestore leaves the scene,
        // and OnContinue puts the retreat button back.
        NGUITools.SetActive(QuitOrContinueButton, true);
        NGUITools.SetActive(RetreatButton, false);
    }

    public void OnRestore(string param)
    {
        SlgManager.NvNToMyselfScene();
    }

    public void OnContinue(string param)  //close all NvN UI and goto trun NvN interface
    {
        NGUITools.SetActive(QuitOrContinueButton, false);
        NGUITools.SetActive(RetreatButton, true);
    }

    public void OnClickInfo()
    {       
        // Opens the info panel on the activity-award tab and moves the activity-reward feature
        // tutorial to its next step.
        UINVNInfoManager.Active.curSelction = UINVNInfoManager.SELECTION_TYPE.ActiveAwards;
        GlobalFunction.GetUIManager().SetUIActive(22, false, true);

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNActivityReward, FeatureTutorial.Step.Step5);
    }

    public void OnClickContribution()
    {        
        // Opens the info panel on the settlement-award tab and moves the contribution-reward
        // feature tutorial to its next step.
        UINVNInfoManager.Active.curSelction = UINVNInfoManager.SELECTION_TYPE.SettledAwards;
        GlobalFunction.GetUIManager().SetUIActive(22, false, true);

        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNContributeReward, FeatureTutorial.Step.Step4);
    }

    public void OnClickTop()
    {
        UINVNInfoManager.Active.curSelction = UINVNInfoManager.SELECTION_TYPE.Top;
        GlobalFunction.GetUIManager().SetUIActive(22, false, true);
    }

    #endregion


    #region Logic Interface
    //


    public void ProcessRebuildOK(int fhId, int buildId)
    {
        // After a build operation on a foothold, refreshes that foothold's client model; the two
        // handlers below do the same.
        ClientFoothold cfDest = SlgGame.Active.FindFhWithID(fhId);
        if (cfDest != null)
        {
            if (SlgGame.Active)
            {
                SlgGame.Active.ChangeCleintFootholdMode(cfDest);
            }
        }
    }

    public void ProcessBreakoutOK(int fhId, int buildId)
    {
        ClientFoothold cfDest = SlgGame.Active.FindFhWithID(fhId);
        if (cfDest != null)
        {
            if (SlgGame.Active)
            {
                SlgGame.Active.ChangeCleintFootholdMode(cfDest);
            }
        }
    }

    public void ProcessLevelUpOK(int fhId, int buildId)
    {
        ClientFoothold cfDest = SlgGame.Active.FindFhWithID(fhId);
        if (cfDest != null)
        {
            if (SlgGame.Active)
            {
                SlgGame.Active.ChangeCleintFootholdMode(cfDest);
            }
        }
    }

    #endregion


    #region Main UI Interface
    //

    public void OnExplore(string param)
    {
        // param is the node id as text, and Int32.Parse throws on non-numeric input. The army
        // considered is the first of the player's armies found on that node.
        int fhID = System.Int32.Parse(param);
        NwSlgArmy army = SlgManager.FindMySelfArmyFirstInFh(fhID);
        NwFoothold fhData = SlgManager.FindFhDataById(fhID);

        Tab_Location tabLoc = TableManager.GetLocationByID(fhData.m_currentBuildId);
        Tab_NodeFunction tabFunc = TableManager.GetNodeFunctionByID(tabLoc.WarFunction);

        // Attacks only with a living army that isn't showing a battle result. Outside the
        // tutorial, the command-point check can stop it; a false result ends the method.
        if (army != null && army.ArmyState != NwSlgArmy.State.DEAD && army.ArmyState != NwSlgArmy.State.BATTLE_RESULT_SHOW)
        {
            if (!NVNTutorial.IsInNvNTutorialScene() && GlobalFunction.CheckCommandOK(Global.PVE_EXPLORE_COMMOND, true) == false)
            {
                return;
            }

            if (NVNTutorial.IsInNvNTutorialScene())
            {
                //@ Check for tutorial purpose only
                if (NVNTutorial.CheckIsInNVNTutorial(NVNTutorial.NvNTutorialStep.ACTIVE_REWARD))
                {
                    // In the tutorial, each reward step allows exploring only its own node, and
                    // moves the feature tutorial on when it does. Any other tutorial step blocks
                    // exploring.
                    if (fhID != 2)//@ Only node2 can be explored
                    {
                        return;
                    }
                    else
                    {
                        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNActivityReward, FeatureTutorial.Step.Step2);
                    }
                }
                else if (NVNTutorial.CheckIsInNVNTutorial(NVNTutorial.NvNTutorialStep.CONTRIBUTE_REWARD))
                {
                    NwPlayerNvnInfo playerInfo = LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(NVNTutorial.NVNTutorialSceneMapAtlasId, NVNTutorial.NVNTutorialSceneMapWarIndex);

                    if (fhID != 3 || playerInfo.contribution == 6)//@ Only node3 can be explored
                    {
                        return;
                    }
                    else
                    {
                        FeatureTutorial.DoNextStep(FeatureTutorial.Type.NVNContributeReward, FeatureTutorial.Step.Step2);
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Outside the tutorial, a waiting overlay stays up until the system-army creation
                // message arrives.
                UIGlobalManager.Active.ShowReconnectWaiting(1.0f);
                UIWaiting.AddHideMessage(GameMessageDefine.CMD_Lobby_S_C_Build_CreateSysArmyOk);
            }


            int warType = -1;
            if (fhData.m_currentOwnerType != army.ArmyOwnerType)
            {
                warType = (int)fhData.m_currentOwnerType;
            }
            else if (fhData.m_defaultOwnerType != army.ArmyOwnerType)
            {
                warType = (int)fhData.m_defaultOwnerType;
            }
			
			bool canUseHero = false;// @ headquater scene, only Tab_NodeFunction.FunctionID == 34 else false
			if (tabFunc.FunctionID == 34)
            { 
                canUseHero = true;
            }

            // Sends the attack with both unit counts and the skip-battle setting. The hero flag
            // comes from the node function check above.
            NetworkNVN.SendNvnAttckNode(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, fhData.m_currentBuildId, army.m_armyId, fhID, (int)army.ArmyOwnerType, SlgGame.Active.E_TempLateId, tabLoc.WarFunction, canUseHero, army.m_unit_1.unitCount, army.m_unit_2.unitCount, SlgManager.IsSkipBattle);

            // After sending, the panel, retreat button and explore icon are hidden, and the HUD
            // buttons are blocked through EnableBRButtons(false).
            HideOccupationPanel();
            NGUITools.SetActive(RetreatButton, false);
            fhData.GetOwner().ActiveExploreIconUI(false, ExploreIconType.Explore);
            army.m_clientPlayer.HideUIBackTrigger();
            UiNVNManager.Active.EnableBRButtons(false);
				
		}

        if (army == null)
        {
            // With no army on the node, the click just plays the tap animation.
            fhData.GetOwner().PlayIconTapAnim();
            this.UpdateOccupationPanel(fhID);
        }
	}

    private void OpenAllyManager()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.AllyManager, false, true);
    }

    public void OnRecruit()
    {
        HideArmyRecruit();
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.FU_TROOPCONTROL, false, true);
    }

    public void OnOpenGuild()
    {
        GlobalFunction.GetUIManager().SetUIActive(UIInfo.UI_POPUP_GUILD, false, true);
    }

    private void InitButtonGroup()
    {
        // After the tutorial ends, the group starts closed. Finishing the hide clip jumps it to
        // its end pose, and any pending finish callback is cancelled so it can't flip the arrows
        // later.
        if (NVNTutorial.IsNVNTutorialEnd())
        {
            ButtonGroup.SetActive(true);
            buttonGroupFlag = false;
            buttonGroupInAnimation = false;
            CancelInvoke("FinishButtonGroup");
            ActiveAnimation.Finish(ButtonGroup.animation, "BottonRight_Hide");
        }
        else
        {
            ButtonGroup.SetActive(false);
        }
    }


    public bool IsButtonGroupOpen()
    {
        return buttonGroupFlag;
    }

    /// <summary>
    /// Toggles the group and ignores clicks while a clip runs. FinishButtonGroup is scheduled after
    /// the clip's length to unlock it and swap the arrows. When opening, the battle reminders move
    /// up to offset 0.32 at once; when closing, they move back to 0.06 only once the clip ends.
    /// </summary>
    private void SwitchButtonGroup()
    {
        if (buttonGroupInAnimation)
        {
            return;
        }

        buttonGroupFlag = !buttonGroupFlag;
        buttonGroupInAnimation = true;

        string aniName = string.Empty;
        float wait = 0f;
        if (buttonGroupFlag)
        {
            aniName = "BottonRight_Show";          
        }
        else
        {
            aniName = "BottonRight_Hide";
        }

        ActiveAnimation.Play(ButtonGroup.animation, aniName, AnimationOrTween.Direction.Forward);
        wait = ButtonGroup.animation[aniName].length;

        CancelInvoke("FinishButtonGroup");
        Invoke("FinishButtonGroup", wait);

        if (BattleReminderStart.activeInHierarchy && buttonGroupFlag)
        {
            Vector2 offset = BattleReminderStart.GetComponent<UIAnchor>().relativeOffset;
            BattleReminderStart.GetComponent<UIAnchor>().relativeOffset = new Vector2(offset.x, 0.32f);
        }
        if (BattleReminderNewArmy.activeInHierarchy && buttonGroupFlag)
        {
            Vector2 offset = BattleReminderNewArmy.GetComponent<UIAnchor>().relativeOffset;
            BattleReminderNewArmy.GetComponent<UIAnchor>().relativeOffset = new Vector2(offset.x, 0.32f);
        }
    }

    private void FinishButtonGroup()
    {
        buttonGroupInAnimation = false;
        SwitchArrowLeft.SetActive(!buttonGroupFlag);
        SwitchArrowRight.SetActive(buttonGroupFlag);

        if (BattleReminderStart.activeInHierarchy && !buttonGroupFlag)
        {
            Vector2 offset = BattleReminderStart.GetComponent<UIAnchor>().relativeOffset;
            BattleReminderStart.GetComponent<UIAnchor>().relativeOffset = new Vector2(offset.x, 0.06f);
        }
        if (BattleReminderNewArmy.activeInHierarchy && !buttonGroupFlag)
        {
            Vector2 offset = BattleReminderNewArmy.GetComponent<UIAnchor>().relativeOffset;
            BattleReminderNewArmy.GetComponent<UIAnchor>().relativeOffset = new Vector2(offset.x, 0.06f);
        }
    }

    /// <summary>
    /// Shows the guild's flag when the player has a guild, and an empty flag otherwise.
    /// </summary>
    public void RefreshButtonGuildIcon()
    {
        string flag = string.Empty;
        if (LobbyNetworkManager.playerGuild.HasGuild())
        {
            flag = LobbyNetworkManager.serverGuildData.flag;
        }
        GlobalFunction.ChangeFlagIcon(ButtonGuildIcon, ButtonGuildBg, flag);
    }

    ///////////////////////////////   Explore reward   ////////////////////////////
    public void AddHotEffect(int id)
    {
        // Looks for the child path "<id>/<id>" under the anchor, so for id 7 that is "7/7". An
        // existing effect is switched back on; otherwise a new one is made under child "7" and
        // named "7" so the next lookup finds it.
        if (effectNode != null)
        {
            Transform find = effectNode.transform.FindChild(id + "/" + id);
            if (find != null)
            {
                find.gameObject.SetActive(true);
            }
            else
            {
                GameObject effect = (GameObject)GameObject.Instantiate(intenseEffect);
                effect.transform.parent = effectNode.transform.FindChild(id.ToString());
                effect.name = id.ToString();
                effect.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Only deactivates the effect, so AddHotEffect can reuse it later.
    /// </summary>
    public void RemoveHotEffect(int id)
    {
        if (effectNode != null)
        {
            Transform find = effectNode.transform.FindChild(id + "/" + id);
            if (find != null)
            {
                find.gameObject.SetActive(false);
            }
        }
    }

    public void ShowNvnFightNodeStateUi()
    {
        UpdateNvnFightNodeStateUI(false);
    }

    public void HideNvnFightNodeStateUi()
    {
        // Hides the status widget on every client foothold that has one.
        List<ClientFoothold> FootholdList = SlgGame.Active.FindFhList();
        for (int i = 0; i < FootholdList.Count; i++)
        {
            if (FootholdList[i].NvnNodeStatus)
            {
                FootholdList[i].NvnNodeStatus.SetActive(false);
            }
        }
    }


    public void HideNvnFightNodeStateUiDelay()
    {
        // Hides the widgets 0.1 s later through Invoke; RecoveryTutorialData's CancelInvoke would
        // drop the call if it runs first.
        Invoke("HideNvnFightNodeStateUi", 0.1f);
    }

    //@ 状态UI更新
    public void UpdateNvnFightNodeStateUI(bool Needimmediately = false)
    {
        // For each client foothold, the status widget shows only when its node is contested and
        // one the player cares about. The occupancy bar is refreshed too, except during the
        // activity-reward feature tutorial. nodeInfoList is indexed by node id.
        if (SlgGame.Active)
        {
            NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
            Tab_MapTemplet tableInfo = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);

            if (serverInfo != null && tableInfo != null)
            {
                List<ClientFoothold> FootholdList = SlgGame.Active.FindFhList();//获取据点列表
                for (int i = 0; i < FootholdList.Count; i++)
                {
                    int fhId = FootholdList[i].data.m_id;
                    NwServerNvnNodeInfo nodeInfo = serverInfo.nodeInfoList[fhId];

                    if (nodeInfo != null)
                    {
                        ClientFoothold cF = FootholdList[i];

                        if (cF != null)
                        {


                            // if Fighting
                            if (serverInfo.fightNodeList.Contains(fhId) && SlgManager.CheckNvnFhIsMyCare(serverInfo.nodeInfoList, fhId))
                            {
                                // active
                                cF.NvnNodeStatus.SetActive(true);
                                if (!FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.NVNActivityReward))
                                    updateNodeOccpyState(fhId, Needimmediately);
                            }
                            else
                            {
                                // default
                                cF.NvnNodeStatus.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Acts only on a node whose status widget is active and that is contested and cared about. It
    /// compares the player's force with the enemy force on that node. For example, enemy 30 and
    /// mine 70 give slider 0.7, with rates 30 and 70; a total of 0 shows an even 0.5 split.
    /// </summary>
    public void updateNodeOccpyState(int nodeId, bool immediatelyUpdate = false)
    {
        if (SlgGame.Active)
        {
            NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
            Tab_MapTemplet tableInfo = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);

            ClientFoothold cFh = SlgGame.Active.FindFhWithID(nodeId);

            if (cFh != null && serverInfo != null && tableInfo != null && cFh.NvnNodeStatus && cFh.NvnNodeStatus.activeInHierarchy)
            {
                // if Fighting
                if (serverInfo.fightNodeList.Contains(nodeId) && SlgManager.CheckNvnFhIsMyCare(serverInfo.nodeInfoList, nodeId))
                {           
                    int otherForceId = SlgManager.GetNvnEnmeyForceIdWithNodeId(serverInfo, nodeId);
                    int mineForceId = (int)SlgManager.GetMyForcesId();

                    int otherNum = serverInfo.nodeInfoList[nodeId].forceOccupyvalue[otherForceId];
                    int mineNum = serverInfo.nodeInfoList[nodeId].forceOccupyvalue[mineForceId];

                    int otherForceFlag = tableInfo.GetForcesbyIndex(otherForceId);
                    int mineForceFlag = tableInfo.GetForcesbyIndex(mineForceId);
                                        

                    WalnutUiStructure uiStructure = cFh.NvnNodeStatus.GetComponent<WalnutUiStructure>();

                    if (uiStructure != null)
                    {
                        float total = otherNum + mineNum;
                        float sliderValue = 0.5f;
                        int otherRate = 50;
                        int mineRate = 50;

                        if (total > 0)
                        {
                            sliderValue = (float)mineNum / total;
                            // total is a float, so this divides as floats before the result is
                            // truncated to an int percentage.
                            otherRate = (int)((otherNum / total) * 100);
                            mineRate = 100 - otherRate;
                        }                         

                        UISprite otherForce = uiStructure.GetObj<UISprite>("enemGround");
                        UISlider slider = uiStructure.GetObj<UISlider>("Slider");
                        UILabel otherOccupy = uiStructure.GetObj<UILabel>("enmeyOccupy");
                        UILabel mineOccupy = uiStructure.GetObj<UILabel>("mineOccupy");
                        UISprite otherIcon = uiStructure.GetObj<UISprite>("enemyIcon");
                        UISprite mineIcon = uiStructure.GetObj<UISprite>("mineIcon");
                        

                        otherForce.color = ColorForce[otherForceId];
                                               

                        Tab_NPCForce templet = TableManager.GetNPCForceByID(otherForceFlag);
                        if (templet != null)
                        {
                            GlobalFunction.ChangeSpriteAtlas(otherIcon, templet.Icon);
                        }                        
                        templet = TableManager.GetNPCForceByID(mineForceFlag);
                        if (templet != null)
                        {
                            GlobalFunction.ChangeSpriteAtlas(mineIcon, templet.Icon);
                        }

                        

                        NvnOccupyAni ani = cFh.NvnNodeStatus.GetComponent<NvnOccupyAni>();
                        if (ani != null)
                        {
                            // The bar animates over 2 seconds, or jumps to its value when
                            // immediatelyUpdate is true.
                            float time = 2.0f;
                            if (immediatelyUpdate)
                            {
                                time = 0.0f;
                            }
                            ani.StartAni(slider, otherOccupy, mineOccupy, sliderValue, otherNum, mineNum, time);
                            if (FeatureTutorial.CheckIsInFeatureTutorial(FeatureTutorial.Type.NVNActivityReward))
                            {
                                ActiveAnimation.Play(slider.animation, "NodeStatus_Teach", AnimationOrTween.Direction.Forward);
                            }
                        }
                    }
                }             
            }
        }

    }
    #endregion

    #region NVNTopMessage
    //@

    public void CheckNeedSendTopNumDialog()
    {
        // Allows at most one ranking request per 60 seconds of accumulated time; the timer resets
        // only when a request goes out.
        if (lastCountTopNumTime > 60)
        {
            lastCountTopNumTime = 0.0f;
            NetworkNVN.SendNvnGetForceContributePalm(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX, (int)SlgManager.GetMyForcesId());
        }
    }

    public void ShowTopNumDialog(List<NwNvnPalmData> dataList)
    {
        //@get my force palm data
        List<NwNvnPalmData> processDataList = UINVNInfoManager.ProcessDataListByForceId((int)SlgManager.GetMyForcesId(), dataList);
        // Keeps only the player's force and sorts by credits; the player's rank is their 1-based
        // position in that list.
        UINVNInfoManager.SortNvnPalmListByCredits(processDataList);

        PlayerNvnInfo playerInfo = LobbyNetworkManager.playerNvnInfo;
        int kills = playerInfo.GetEveryNvnKillArmy(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);

        int topNum = 0;
        int credit = 0;
        string myUUID = LobbyNetworkManager.playerInfo.GetUUID();
        for (int i = 0; i < processDataList.Count; ++i)
        {
            if (myUUID == processDataList[i].m_uuid)
            {
                topNum = i + 1;
                break;
            }
            else
            {
                // When the player isn't listed, the loop ends with credit holding the last entry's
                // contribution, which feeds the figure below.
                credit = processDataList[i].m_ContibuteNum;
            }
        }

        UILabel lable = TopMessage.GetObj<UILabel>("lable");
        if (topNum > 0)
        {
            lable.text = String.Format(Global.GetString(681), topNum);
        }
        else
        {
            //@not in top dialog
            topNum = 10 * (credit + 1 - kills) + UnityEngine.Random.Range(1, 10);
            // The figure shown is 10 × (credit + 1 − kills) plus a random 1 to 9, since the
            // integer Random.Range excludes 10. For example, credit 20 and kills 5 give 161 to
            // 169.
            lable.text = String.Format(Global.GetString(652), topNum);
        }

        // The label is rewritten every time, but the popup opens only for a better rank than the
        // best shown so far, and only after at least one kill.
        if (topNum < lastCountTopNum && kills > 0)
        {
            lastCountTopNum = topNum;
            this.TopDataList = dataList;
            lastCountTopNumTime = 0.0f;
            TopMessage.gameObject.SetActive(true);
            GlobalFunction.GetSoundManager().PlaySoundEffect("UI_maid_surprised");
            GlobalFunction.GetSoundManager().PlaySoundEffect("Click_Town");
        }
    }

    public void UpdateTopNumDialog()
    {
        lastCountTopNumTime = lastCountTopNumTime + Time.deltaTime;
    }

    #endregion

    #region OccupationPanel

    public void CheckContributeRewardOK()//@check if contribution reward ok
    {
        //@Get force type
        Tab_MapTemplet nvnMap = TableManager.GetMapTempletByID(SlgManager.CUR_MAP_TEMPLET);
        // Counts goods in the force's contribution shop the player can take now. Zero ids and
        // goods already gained are skipped. The remaining credits must exceed the cost and the
        // force value must exceed the requirement, both strictly.
        NwPlayerNvnInfo playInfo = LobbyNetworkManager.playerNvnInfo.GetNwPlayerNvnInfo(SlgManager.NVN_MAP_ATLARS, SlgManager.NVN_MAP_WARINDEX);
        int num = 0;
        int force = nvnMap.GetForcesbyIndex(playInfo.force);
        Tab_NPCForce forceTemplet = TableManager.GetNPCForceByID(force);
        int shopId = forceTemplet.ContributionDrop;
        Tab_ForceShop shop = TableManager.GetForceShopByID(shopId);

        int mylastcontribution = LobbyNetworkManager.playerMisc.GetRemainCredits();

        NwServerNvnInfo playServerInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
        float localforceValue = playServerInfo.GetForceValue((int)SlgManager.GetMyForcesId());

        for (int i = 0; i < shop.GetGoodsCount(); ++i)
        {
            int goodsId = shop.GetGoodsbyIndex(i);
            if (goodsId == 0)
            {
                continue;
            }
            if (playInfo.gainList.Contains(goodsId))
            {
                continue;
            }
            Tab_Goods goods = TableManager.GetGoodsByID(goodsId);
           
            if (mylastcontribution > goods.CostPoints && localforceValue > goods.NeedForcePower)
            {
                num += 1;
            }
        }
        // The badge shows the count, or is hidden when nothing is affordable.
        if (num > 0)
        {
            contributeRewardTip.SetActive(true);
            contributeRewardTip.transform.FindChild("Label").GetComponent<UILabel>().text = num.ToString();
        }
        else
        {
            contributeRewardTip.SetActive(false);
        }
    }

    private void InitGuildBtn()
    {
        guildBtn.SetActive(false);
        guildLockBtn.SetActive(true);
    }

    private void InitHeroSlot()
    {
        // The hero slot cost comes from the game config and is shown as a whole number.
        int cost = (int)(Global.GetGameConfig(Global.GameConfigType.Hero_Slot_Cost));
        heroSlotCostNum.text = String.Format("{0}",cost);
    }
    #endregion

    #region Tutorial

    #region PublicLogic

    private void FocusArmy()
    {
        if (SlgManager.m_selectArmy != null && SlgManager.m_selectArmy.ArmyState != NwSlgArmy.State.DEAD)
        {
            if (SlgCameraControl.Active.IsAutoMoving() == false)
                SlgCameraControl.Active.FocusPos(SlgManager.m_selectArmy.m_clientPlayer.transform.position);
        }
    }

    private void OpenHeroGeneral()
    {
        UIManager.Active.SetUIActive(UIInfo.Inside_HeroGeneral_Person, false, true);
    }

    #endregion

    #region TutorialController

    public void RecoveryTutorialData()
    {
        // Resets the tutorial UI. CancelInvoke() with no argument cancels every pending Invoke on
        // this component, including number fades, the button-group finish and the recruit tip
        // close.
        teach1.SetActive(false);
        teach2.SetActive(false);
        teach6.SetActive(false);

        if (ta)
            ta.DestroySelf();
        activeInfoBtn.collider.enabled = true;
        activeInfo2Btn.collider.enabled = true;
        isEnemyMove = false;

        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);

        CancelInvoke();
        Tutorial.IgnoreOperation = false;
    }

    public void CheckNvNTutorial()
    {
        // While no feature tutorial runs and the judgement step is unfinished, input is blocked
        // until the camera finishes focusing. Then FocusDelay waits 1 second and calls FocusFH.
        if (FeatureTutorial.CheckIsInFeatureTutorial())
        {
            return;
        }

        if (!NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.JUDGEMENT))
        {
            Tutorial.IgnoreOperation = true;
            SlgCameraControl.Active.FocusOver += FocusDelay;
        }
    }

    public void FocusDelay()
    {
        // The handler unsubscribes itself so it runs once per subscription.
        SlgCameraControl.Active.FocusOver -= FocusDelay;

        Invoke("FocusFH", 1.0f);
    }

    public void FocusFH()
    {
        // Starts the first unfinished tutorial step, in the order activity reward, contribution
        // reward, enemy attack, judgement. Each chain calls this again when it ends, so the steps
        // follow one another.
        if (FeatureTutorial.CheckIsInFeatureTutorial())
        {
            return;
        }

        Tutorial.IgnoreOperation = false;

        if (!NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.ACTIVE_REWARD))
        {
            // @ 2号点
            SlgCameraControl.Active.StartCombatFocus(SlgManager.FindFhDataById(2).GetOwner().transform.position);
            // The reward tutorials start only after the camera reaches the node, through
            // CheckTutorial.
            SlgCameraControl.Active.FocusOver += CheckTutorial;
        }
        else if (!NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.CONTRIBUTE_REWARD))
        {
            // @ 3号点
            SlgCameraControl.Active.StartCombatFocus(SlgManager.FindFhDataById(3).GetOwner().transform.position);
            SlgCameraControl.Active.FocusOver += CheckTutorial;
        }
        else if (!NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.ENEMY_ATTACK))
        {
            StartEnemyAttack();
        }
        else if (!NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.JUDGEMENT))
        {
            StartJudgementTutorial();
        }
    }

    public void CheckTutorial()
    {
        // Runs once per focus, then opens the matching reward tutorial unless a feature tutorial
        // took over meanwhile.
        SlgCameraControl.Active.FocusOver -= CheckTutorial;

        if (FeatureTutorial.CheckIsInFeatureTutorial())
        {
            return;
        }

        if (!NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.ACTIVE_REWARD))
        {
            StartActivityReward();
        }
        else if (!NVNTutorial.CheckNVNTutorialFinished(NVNTutorial.NvNTutorialStep.CONTRIBUTE_REWARD))
        {
            StartContributeReward();
        }
    }

    private void CheckUIHide()
    {
        // In the tutorial scene, the side buttons are hidden and the chest and info buttons lose
        // their colliders, so only tutorial steps can turn them back on.
        if (!NVNTutorial.IsInNvNTutorialScene())
        {
            RetreatButton.SetActive(true);

            recruitBtn.SetActive(true);
            topBtn.SetActive(true);
            heroBtn.SetActive(true);
            packageBtn.SetActive(true);

            chestIcon.collider.enabled = true;
            activeInfoBtn.collider.enabled = true;
            activeInfo2Btn.collider.enabled = true;
        }
        else
        {
            RetreatButton.SetActive(false);

            recruitBtn.SetActive(false);
            topBtn.SetActive(false);
            heroBtn.SetActive(false);
            packageBtn.SetActive(false);

            chestIcon.collider.enabled = false;
            activeInfoBtn.collider.enabled = false;
            activeInfo2Btn.collider.enabled = false;
        }
    }

    // @ 活跃度奖励教学
    public void StartActivityReward()
    {
        // Activity-reward chain. Each handler subscribes the next to FeatureTutorial.NextStep:
        // ClickBattle1, EnterBattle, ShowBalance, OccupyAnim, then RewardEffect and
        // RewardEffectOver through Invoke. After that come GetActivityReward and
        // EndGetActivityReward, which returns to FocusFH.
        FeatureTutorial.StartTutorial(FeatureTutorial.Type.NVNActivityReward);

        SlgGame.Active.ShowFootholdIndicator(SlgManager.FindFhDataById(2).GetOwner().NodeHead.transform.position + new Vector3(0.0f, 0.8f, 0.0f), true, false);
        GlobalFunction.GetUIManager().SetUIActive(2005, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += ClickBattle1;
    }

    public void ClickBattle1()
    {
        GlobalFunction.GetUIManager().SetUIActive(2020, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += EnterBattle;
    }

    public void EnterBattle()
    {
        SlgGame.Active.HideFootholdIndicator();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        FeatureTutorial.NextStep += ShowBalance;
    }
	
	// @assume EnterBattle Exit
    public void ShowBalance()
    {
        SlgCameraControl.Active.StartCombatFocus(SlgManager.FindFhDataById(2).GetOwner().transform.position);
        SlgGame.Active.ShowFootholdIndicator(SlgManager.FindFhDataById(2).GetOwner().transform.position + new Vector3(0.5f, -0.3f, 0.0f), true, true);
        GlobalFunction.GetUIManager().SetUIActive(2006, -1, UIInfo.EXPLORE_UI, false, true);

        ta = UITutorialArrow.Create(activeInfoBtn, this.transform);
        FeatureTutorial.NextStep += OccupyAnim;
    }

    public void OccupyAnim()
    {
        // Node 2's bar takes 2 seconds to animate, so the reward flights start after the same
        // delay.
        updateNodeOccpyState(2);
        Invoke("RewardEffect", 2.0f);
    }

    public void RewardEffect()
    {
        // Both flights are triggered directly, because StartAttackEndProcess skips the activity
        // flight while this feature tutorial runs.
        CheckNeedActiveEffect();
        CheckNeedContributeEffect();
        Invoke("RewardEffectOver", 1.0f);
    }

    public void RewardEffectOver()
    {
        // The info buttons get their colliders back only here, so the player can open the reward
        // panel only at this step.
        activeInfoBtn.collider.enabled = true;
        activeInfo2Btn.collider.enabled = true;
        GlobalFunction.GetUIManager().SetUIActive(2007, -1, UIInfo.EXPLORE_UI, false, true);
        SlgGame.Active.HideFootholdIndicator();
        teach1.SetActive(true);

        FeatureTutorial.NextStep += GetActivityReward;
    }

    public void GetActivityReward()
    {
        activeInfoBtn.collider.enabled = false;
        activeInfo2Btn.collider.enabled = false;
        teach1.SetActive(false);
        UINVNInfoManager.Active.teach1.SetActive(true);
        if (ta)
            ta.DestroySelf();

        ta = UITutorialArrow.Create(UINVNInfoManager.Active.activeRewardBtn, UINVNInfoManager.Active.transform);
        GlobalFunction.GetUIManager().SetUIActive(2021, -1, UIInfo.EXPLORE_UI, false, true);

        FeatureTutorial.NextStep += EndGetActivityReward;
    }

    public void EndGetActivityReward()
    {
        if (ta)
            ta.DestroySelf();

        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        UINVNInfoManager.Active.teach1.SetActive(false);

        // The reward is granted and the UI refreshed before the step is marked finished, so
        // FocusFH then moves on to the contribution tutorial.
        NVNTutorial.GainActiveReward();

        LobbyNetworkManager.UpdatePlayerInfoUI();
        LobbyNetworkManager.UpdatePlayerResUI();

        FeatureTutorial.EndTutorial(FeatureTutorial.Type.NVNActivityReward);
        NVNTutorial.FinishTutorial(NVNTutorial.NvNTutorialStep.ACTIVE_REWARD);

        FocusFH();
    }



    // @ 贡献奖励教学
    public void StartContributeReward()
    {
        // Contribution-reward chain: ClickBattle2, EnterBattle2, EndBattle2, then ClickChest one
        // second later. After that come ShowContribute, ExitContributeReward, ExitContribute and
        // EndContributeTutorial, which returns to FocusFH.
        FeatureTutorial.StartTutorial(FeatureTutorial.Type.NVNContributeReward);

        SlgGame.Active.ShowFootholdIndicator(SlgManager.FindFhDataById(3).GetOwner().NodeHead.transform.position + new Vector3(0.0f, 0.8f, 0.0f), true, false);
        GlobalFunction.GetUIManager().SetUIActive(2008, -1, UIInfo.EXPLORE_UI, false, true);

        FeatureTutorial.NextStep += ClickBattle2;
    }

    public void ClickBattle2()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        FeatureTutorial.NextStep += EnterBattle2;
    }

    public void EnterBattle2()
    {
        SlgGame.Active.HideFootholdIndicator();
        FeatureTutorial.NextStep += EndBattle2;
    }

    public void EndBattle2()
    {
        // After the battle, node 3's bar is refreshed and both flights are forced, as in the
        // activity chain.
        updateNodeOccpyState(3);
        CheckNeedActiveEffect();
        CheckNeedContributeEffect();
        Invoke("ClickChest", 1.0f);
    }

    public void ClickChest()
    {
        teach2.SetActive(true);
        chestIcon.collider.enabled = true;
        ta = UITutorialArrow.Create(chestIcon, this.transform);

        GlobalFunction.GetUIManager().SetUIActive(2009, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += ShowContribute;
    }

    public void ShowContribute()
    {
        if (ta)
            ta.DestroySelf();
        chestIcon.collider.enabled = false;
        teach2.SetActive(false);

        GlobalFunction.GetUIManager().SetUIActive(2010, -1, UIInfo.EXPLORE_UI, false, true);
        UINVNInfoManager.Active.teach2.SetActive(true);
        FeatureTutorial.NextStep += ExitContributeReward;
    }

    public void ShowContributeRequire()
    {
        if (ta)
            ta.DestroySelf();
        GlobalFunction.GetUIManager().SetUIActive(2011, -1, UIInfo.EXPLORE_UI, false, true);
        UINVNInfoManager.Active.teach2.SetActive(false);

        FeatureTutorial.NextStep += ExitContributeReward;
    }

    public void ExitContributeReward()
    {
        if (ta)
            ta.DestroySelf();
        UINVNInfoManager.Active.teach2.SetActive(false);
        UINVNInfoManager.Active.teach4.SetActive(true);
        
        GlobalFunction.GetUIManager().SetUIActive(2022, -1, UIInfo.EXPLORE_UI, false, true);
        UIExploreControl.Active.BtnTutorialBottom.SetActive(true);
        ta = UITutorialArrow.Create(UINVNInfoManager.Active.contributeCloseBtn1, UINVNInfoManager.Active.transform);

        // The step is marked finished before the last two close prompts, so an exit mid-way
        // doesn't repeat it.
        NVNTutorial.FinishTutorial(NVNTutorial.NvNTutorialStep.CONTRIBUTE_REWARD);
        FeatureTutorial.NextStep += ExitContribute;
    }

    public void ExitContribute()
    {
        if (ta)
            ta.DestroySelf();
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        UINVNInfoManager.Active.teach4.SetActive(false);
        UINVNInfoManager.Active.teach5.SetActive(true);
        ta = UITutorialArrow.Create(UINVNInfoManager.Active.contributeCloseBtn2, UINVNInfoManager.Active.transform);
        FeatureTutorial.NextStep += EndContributeTutorial;
    }

    public void EndContributeTutorial()
    {
        if (ta)
            ta.DestroySelf();
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.NVNContributeReward);

        UINVNInfoManager.Active.teach5.SetActive(false);

        FocusFH();
    }


    #region NvNEnemyAttackTutorial 
    private void UpdateEnemyIndicator()
    {
        //@Update Enemy indicator 
        if (NVNTutorial.NvNPlayer != null && NVNTutorial.NvNPlayer.m_clientPlayer != null && NVNTutorial.NvNPlayer.ArmyState == NwSlgArmy.State.DEAD)
        {
            SlgGame.Active.ShowFootholdIndicator(NVNTutorial.NvNPlayer.m_clientPlayer.transform.position + new Vector3(0.0f, 3, 0.0f), false, false);
        }
    }

    public void StartEnemyAttack()
    {
        // Enemy-attack chain: FocusEnemy, then CreateEnemy when the camera arrives, then
        // StartEnemyMove. EnemyBattle1 and EnemyBattle2 follow on timers, then EndEnemyTutorial
        // leads straight into the judgement tutorial.
        FeatureTutorial.StartTutorial(FeatureTutorial.Type.NVNEnemyAttack);

        GlobalFunction.GetUIManager().SetUIActive(2012, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += FocusEnemy;
    }

    public void FocusEnemy()
    {
        SlgCameraControl.Active.StartCombatFocus(SlgManager.FindFhDataById(4).GetOwner().transform.position);
        ClientFoothold fh = SlgManager.FindFhDataById(4).GetOwner();
        SlgCameraControl.Active.FocusOver += CreateEnemy;
        SlgGame.Active.ShowFootholdIndicator(fh.transform.position + new Vector3(0.0f, 1.0f, 0.0f), false, false);         
    }

    public void CreateEnemy()
    {
        SlgCameraControl.Active.FocusOver -= CreateEnemy;

        // The game is paused while the enemy is created and explained, and resumed by
        // StartEnemyMove.
        SlgManager.Pause();
        NVNTutorial.CreateEnemy();
        GlobalFunction.GetUIManager().SetUIActive(2013, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += StartEnemyMove;
    }

    public void StartEnemyMove()
    {
        SlgManager.Resume();
        SlgGame.Active.HideFootholdIndicator();
        // The camera pans to node 2 over the enemy's travel time, and the first battle prompt
        // comes 1.5 seconds later.
        SlgCameraControl.Active.FocusPos(SlgManager.FindFhDataById(2).GetOwner().transform.position, null, SlgManager.GetMoveTime(NVNTutorial.NvNPlayer));

        Invoke("EnemyBattle1", 1.5f);
    }

    private void UpdateNVNTutorial ()
    {
        // While isEnemyMove is set, the camera is snapped onto the tutorial enemy every frame with
        // zero move time.
        if (isEnemyMove)
        {
            if (NVNTutorial.NvNPlayer != null && NVNTutorial.NvNPlayer.m_clientPlayer != null)
            {
                SlgCameraControl.Active.FocusPos(NVNTutorial.NvNPlayer.m_clientPlayer.transform.position, null, 0);
            }
        }
    }

    public void EnemyBattle1()
    {
        isEnemyMove = false;
        GlobalFunction.GetUIManager().SetUIActive(2014, -1, UIInfo.EXPLORE_UI, false, true);
        Invoke("EnemyBattle2", 3.0f);
    }

    public void EnemyBattle2()
    {
        GlobalFunction.GetUIManager().SetUIActive(2015, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += EndEnemyTutorial;
    }

    public void EndEnemyTutorial()
    {
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);
        FeatureTutorial.EndTutorial(FeatureTutorial.Type.NVNEnemyAttack);
        
        NVNTutorial.FinishTutorial(NVNTutorial.NvNTutorialStep.ENEMY_ATTACK);

        StartJudgementTutorial();
    }

   #endregion


    #region NvNJudgementTutorial
    public void StartJudgementTutorial()
    {
        // Shows the judgement hint, starts the judgement feature tutorial and waits for the click
        // that calls BeginJudgement.
        teach6.SetActive(true);
        GlobalFunction.GetUIManager().SetUIActive(2016, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.StartTutorial(FeatureTutorial.Type.NVNJudgement);
        FeatureTutorial.NextStep += BeginJudgement;   
    }

    //@ 考虑的点是需要循环开始
    public void BeginJudgement()
    {
        // StartJudgement stops UpdateEndTime and UpdateChangeTime from pinning the fight start.
        // The start is moved back by one judge cycle minus 3 s, so the countdown hits zero about 3
        // s later. Example: WarTime 60 and JudgeCycle 20 give 2403 − 2400 = 3 s left.
        NVNTutorial.StartJudgement = true;
        GlobalFunction.GetUIManager().CloseUI(UIInfo.EXPLORE_UI, true);

        NwServerNvnInfo serverInfo = NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(SlgManager.NVN_MAP_ATLARS);
        Tab_Map gameMapData = TableManager.GetMapByID(SlgManager.NVN_MAP_ID);
        serverInfo.m_fighttime = (int)Global.GetCurServerTime() - gameMapData.JudgeCycle * 60 + 3;
        FeatureTutorial.NextStep += EndDialog1;
        Invoke("HideTeachUI", 3.0f);
    }

    public void HideTeachUI()
    {
        teach6.SetActive(false);
    }

    public void EndDialog1()
    {
        GlobalFunction.GetUIManager().SetUIActive(2017, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += EndDialog2;
    }

    public void EndDialog2()
    {
        GlobalFunction.GetUIManager().SetUIActive(2018, -1, UIInfo.EXPLORE_UI, false, true);
        FeatureTutorial.NextStep += EndJudgementTutorial;
    }

    public void EndJudgementTutorial()
    {       
        // Clears the judgement flag, finishes the last tutorial step and leaves for the player's
        // own scene, flagging a return to the world map.
        NVNTutorial.StartJudgement = false;

        FeatureTutorial.EndTutorial(FeatureTutorial.Type.NVNJudgement);
        NVNTutorial.FinishTutorial(NVNTutorial.NvNTutorialStep.JUDGEMENT);

        UiSlgManager.gotoWorldMap = true;
        SlgManager.NvNToMyselfScene();
    }
   #endregion
   #endregion
   #endregion

    #region Scene clean up
    
    private void AddNVNTutorialNPC()
    {
        // Only in the tutorial scene: time builds up, and once it passes 5 seconds AddNVNNpc is
        // called on each later frame.
        if (NVNTutorial.IsInNvNTutorialScene())
        {
            //@DO nothing,first add the npc
            addNpcTime = addNpcTime + Time.deltaTime;
            if (addNpcTime > 5.0f)
            {
                NetworkNVN.AddNVNNpc(0, NetworkNVN.serverNvnInfo.GetNwServerNvnInfo(NVNTutorial.NVNTutorialSceneMapAtlasId));
            }
        }

    }
    #endregion

    #region equip Update
    public GameObject equipPackageTips;
    public void CloseEquipPackageFull()
    {
        // Hides the full-equipment-bag tip on each InitUIData.
        equipPackageTips.SetActive(false);
    }

    #endregion

    #region More Button Callback
    private void OpenItemShop()
    {
        UIManager.Active.SetUIActive(UIInfo.UI_ITEM_SHOP, false, true);
    }
    #endregion

    # region ArmyRecruitUpdate
    public GameObject armyRecuitTips;
    private void CheckArmyRecuitUI()
    {
        // Shows the recruit tip with its appear clip when armies are short. A pending close from
        // HideArmyRecruit is cancelled so the tip isn't switched off right after reappearing.
        if (GlobalFunction.CheckNeedArmyNotEnoughTips() == true)
        {
            armyRecuitTips.SetActive(true);
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Appear", AnimationOrTween.Direction.Forward);
            CancelInvoke("CloseArmyRecruit");
        }
    }

    public void HideArmyRecruit()
    {
        // Plays the disappear clip and deactivates the tip 0.8 seconds later; OnRecruit calls this
        // before opening the troop panel.
        if (armyRecuitTips.activeInHierarchy)
        {
            ActiveAnimation.Play(armyRecuitTips.animation, "NvN_Icon_Disappear", AnimationOrTween.Direction.Forward);
            Invoke("CloseArmyRecruit", 0.8f);
        }
    }

    public void CloseArmyRecruit()
    {
        armyRecuitTips.SetActive(false);
    }
    #endregion
}
