/*
 * Runs one battle unit as a per-frame state machine: Update, FixedUpdate and LateUpdate branch on
 * m_state, and ChangeState suspends, resumes or subscribes the child managers as the unit moves
 * between BORN, AI, SKILL, HURT, DIE and CONTROL. Setup goes through CreateManagers, or one of the
 * lighter show and UI builds, then Init or Reset, then InitDataFromTable, InitHeroActorData or
 * InitGodActorData. Those steps instantiate manager prefabs that get a back-reference to this
 * actor, then load table stats and skill lists into the skill manager. Damage enters through
 * OnApplyDamage or OnApplyToDie and reaches ProcessTryToDie, which sets ReadyToDie; LateUpdate's
 * CheckReadyToDie then calls Die, and DestroySelf deactivates the object for the spawner pool.
 * Buffs in m_buffList add bonuses to base values through GetAttribute on every read, and for a
 * player-controlled hero CheckUserInput turns the screen stick and WASD into m_ControlHeroSpeed
 * for movement and the auto-skill combo.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle unit component: owns the per-actor state machine (BORN, AI, SKILL, HURT, DIE, CONTROL),
/// HP and buff list, and creates its child manager objects (AI, skill, action, movement, event,
/// hurt) from prefabs.
/// </summary>
public class Actor : MonoBehaviour
{
    /// <summary>
    /// Keys used by GetAttribute and GetBaseAttributeValue; buffs add a bonus per key on top of a
    /// base value.
    /// </summary>
    public enum ActorAttribute
    {
        /// <summary>
        /// NONE is 0 and the rest number on from 1 in declaration order. GetBaseAttributeValue has
        /// cases for only some of these keys and returns 0 for the others, such as MOVE_SPEED, the
        /// REDUCE_ keys, the BE_CRITICAL_ keys and the THRESHOLD_ subtypes.
        /// </summary>
        NONE = 0,
        ATTACK,
        MAX_HP,
        /// <summary>
        /// Read by the SPEED and MOVE_ACTION_SPEED properties, which add buff bonuses to the stored
        /// base speed; there is no table base for it in GetBaseAttributeValue.
        /// </summary>
        MOVE_SPEED,
        ATTACK_MELEE_DEFINE,
        ATTACK_RANGE_DEFINE,
        ATTACK_MAGIC_DEFINE,
        CRITICAL_RATIO,
        CRITICAL_DAMAGE_RATIO,
        OFFSET_RATIO,
        /// <summary>
        /// CountBufferDodgeRatio reads this key with a base of 0, so it returns only the buff
        /// bonus; GetBaseAttributeValue gives the table or hero base separately.
        /// </summary>
        DODGE_RATION,

        /// <summary>
        /// GetBaseAttributeValue returns 0 for the REDUCE_ keys, so through that path they carry no
        /// table base.
        /// </summary>
        REDUCE_MELEE_DEFINE,
        REDUCE_RANGE_DEFINE,
        REDUCE_MAGIC_DEFINE,
        REDUCE_OFFSET_RATIO,
        REDUCE_DODGE_RATION,

        BE_CRITICAL_RATIO,
        BE_CRITICAL_DAMAGE_RATIO,

        /// <summary>
        /// A fraction of max HP rather than an absolute amount: InitDataFromTable and
        /// InitHeroActorData multiply the base value by m_MaxHp to get the damage total that
        /// AddBeHitHp compares against.
        /// </summary>
        THRESHOLD,
        THRESHOLD_PHY_MELEE,
        THRESHOLD_PHY_RANGE,
        THRESHOLD_MAGIC,

        /// <summary>
        /// For non-heroes, both resist keys are the public table column divided by 100 plus the
        /// hero's army bonus; heroes read their battle stat directly.
        /// </summary>
        STUN_RESIST,
        BLOW_RESIST,
    }

    /// <summary>
    /// Update, FixedUpdate and LateUpdate each dispatch on this value, and ChangeState is the only
    /// place that runs the exit and entry steps for a state.
    /// </summary>
    public enum Actor_State
    {
        /// <summary>
        /// Every actor starts here. The first Update that passes PreUpdateCondition calls
        /// BornUpdate, which moves the actor to AI through EnterMainState.
        /// </summary>
        BORN,
        /// <summary>
        /// Covers AI-driven, idle and player-controlled play alike; AiUpdate picks between them by
        /// PlayerControl and by whether an AI manager exists.
        /// </summary>
        AI,
        /// <summary>
        /// Entered by UseSkill or UseCommandSkill after the skill manager reports SKILL_USE_OK, and
        /// left through the SkillOver handler or any other ChangeState call.
        /// </summary>
        SKILL,
        /// <summary>
        /// Entered only through GotoHurt when the hurt manager accepts a reaction; HurtOver or
        /// HurtStop returns the actor to AI, or to DIE for the knock-to-death types.
        /// </summary>
        HURT,
        /// <summary>
        /// Entered by Die; ChangeState allows this even while the game is paused, unlike every
        /// other target state.
        /// </summary>
        DIE,
        /// <summary>
        /// Entered by ControlHeroMove. ControlUpdate is empty, and FixedUpdate and LateUpdate have
        /// no CONTROL case, so in this state only the entry steps in ChangeState take effect.
        /// </summary>
        CONTROL,
    }

    /// <summary>
    /// Members 0 to 29 come in groups of five per corps, in the order Dwarf, Mage, Shadow,
    /// Gunlance, Catapult, Knight, so ClassNum equals 30.
    /// </summary>
    public enum Class
    {
        None = -1,
        Dwarf_Sword,
        Dwarf_Hammer,
        Dwarf_Axe,
        Dwarf_DualSword,
        Dwarf_DualAxeMace,
        Mage_Arcane,
        Mage_Fire,
        Mage_Ice,
        Mage_Thunder,
        Mage_Illusion,
        Shadow_Thief,
        Shadow_Assassin,
        Shadow_Ninja,
        Shadow_Killer,
        Shadow_Master,
        Gunlance_Rifle,
        Gunlance_Shotgun,
        Gunlance_Cannon,
        Gunlance_Carbine,
        Gunlance_Penetrate,
        Catapult_Stone,
        Catapult_Auto,
        Catapult_Bomb,
        Catapult_Napalm,
        Catapult_Poison,
        Knight_Assault,
        Knight_Guard,
        Knight_Black,
        Knight_Paladin,
        Knight_Blood,

        ClassNum,
    }

    /// <summary>
    /// The corps order differs from the Class groups, because Knight comes before Catapult here;
    /// CorpsNum equals 6.
    /// </summary>
    public enum Corps
    {
        None = -1,
        Dwarf,
        Mage,
        Shadow,
        Gunlance,
        Knight,
        Catapult,

        CorpsNum,
    }

    /// <summary>
    /// Set by whichever creation method built the actor: CreateManagers gives BattleModel,
    /// CreateShowManagers gives ShowModel, and CreateManagersMini and CreateManagersUIMini give
    /// UIModel. AiUpdate plays its idle fallback only for BattleModel.
    /// </summary>
    public enum ModelType
    {
        None,
        BattleModel,
        ShowModel,
        UIModel,
    }

    private Actor_State m_state = Actor_State.BORN;
    private Corps m_corps = Corps.None;
    private Class m_class = Class.None;
    /// <summary>
    /// Unit attribute table id used by GetBaseAttributeValue and UpdateSpawnerMaxHP. The AI prefab,
    /// boss, elite and aperture lookups use m_unitAttributId instead.
    /// </summary>
    private int m_id = 0;
    /// <summary>
    /// NPC level. When it is 0 or below, GetBaseAttributeValue replaces it with the table Point
    /// value and writes that back into this field.
    /// </summary>
    private int m_npcPointLv = 0;
    /// <summary>
    /// Placeholder until InitDataFromTable or InitHeroActorData loads the table value; MAX_HP adds
    /// buff bonuses on top of it.
    /// </summary>
    private float m_MaxHp = 10000;
    /// <summary>
    /// Cache of the last buff-adjusted maximum; every read of MAX_HP refreshes it.
    /// </summary>
    private float m_realMaxHP = 0;
    private float m_currentHp = 0;
    /// <summary>
    /// Set together with m_currentHp by InitHp and the ancient tower HP scaling. OnApplyDamage
    /// keeps its own local copy of the old HP and does not change this field.
    /// </summary>
    private float m_lastHp = 0;
    /// <summary>
    /// These movement and range values are only placeholders, because InitDataFormEditor overwrites
    /// each of them from the matching Editor_ field on every Init.
    /// </summary>
    private float m_speed = 3.5f;
    private float m_acceleration = 8;
    private float m_speedRatioMoveSideways = 0.7f;
    private float m_speedRatioMoveBackwards = 0.5f;
    private float m_angularSpeed = 240;
    /// <summary>
    /// Base attack from the table or hero. ATTACK adds buff bonuses on each read and stores the sum
    /// in m_realAttack.
    /// </summary>
    private float m_attack = 0;
    private float m_realAttack = 0;
    private float m_attackRadius = 5;
    private float m_attackRadiusMin = 5;
    private float m_watchRadius = 10;
    /// <summary>
    /// Infinity means a detect interval that never elapses unless the editor value sets a finite
    /// one.
    /// </summary>
    private float m_watchDetectInteval = float.PositiveInfinity;
    private float m_unwatchRadius = 15;
    private float m_unwatchDetectInteval = float.PositiveInfinity;
    private int m_normalAttackId = -1;
    /// <summary>
    /// Copied from the inspector by InitDataFormEditor. GetSpRecoverPerHit and GetSpRecoverPerBeat
    /// pass the Editor_ fields to the buffs directly.
    /// </summary>
    private float m_spRecoverPerHit = 2;
    private float m_spRecoverPerBeat = 1;
    /// <summary>
    /// Damage total that AddBeHitHp must reach to return true; it is 0 until a table or hero init
    /// runs, and at 0 any total that is not negative triggers.
    /// </summary>
    private float m_thresholdHp = 0;
    /// <summary>
    /// Running total for AddBeHitHp. It keeps the overflow after each trigger, and CleanBeHitHp
    /// clears it.
    /// </summary>
    private float m_beHitHp = 0;
    /// <summary>
    /// Seconds left on the hero command skill cooldown. UpdateCommandSkillCD counts it down every
    /// frame and clamps it at 0, and the AI hero methods cast only once it is 0 or below.
    /// </summary>
    private float m_commandSkillCD = 0;

    /// <summary>
    /// Inspector values. InitDataFormEditor copies them into the private fields, so a change here
    /// takes effect on the next Init, not at once.
    /// </summary>
    public Corps Editor_corps = Corps.None;
    public Class Editor_class = Class.None;
    public float Editor_speed = 3.5f;
    public float Editor_acceleration = 8;
    public float Editor_speedRatioMoveSideways = 0.7f;
    public float Editor_speedRatioMoveBackwards = 0.5f;
    public float Editor_angularSpeed = 240;
    public float Editor_attackRadius = 3;
    public float Editor_minAttackRadius = 3;
    public float Editor_watchRadius = 5;
    public float Editor_watchDetectInteval = float.PositiveInfinity;
    public float Editor_unwatchRadius = 10;
    public float Editor_unwatchDetectInteval = float.PositiveInfinity;
    public float Editor_spRecoverPerHit = 2;
    public float Editor_spRecoverPerBeat = 1;

    public List<Material> m_selectedMaterial = null; //准备切换的材质Id
    /// <summary>
    /// Frame in which the last knock-fly or knock-up was applied; damage arriving in that same
    /// frame skips the hurt-type damage immunity check.
    /// </summary>
    private int m_applyFlyOrUpFrame = 0;
    /// <summary>
    /// Values and attacker of the last knock that took effect. ProcessTryToDie replays the knock
    /// with them when a lethal hit lands during that knock.
    /// </summary>
    private float m_applyFlyOrUpHorizontalValue = 0;
    private float m_applyFlyOrUpVerticalValue = 0;
    private float m_applyFlyOrUpDownValue = 0;
    private Actor m_applyFlyOrUpAttacker = null;
    /// <summary>
    /// Multiplier on rigidbody skill movement. It is below 1 only while DampUpdate is running a
    /// hit-slow curve.
    /// </summary>
    private float m_dampScal = 1;
    /// <summary>
    /// True while DampUpdate is changing the skill animation speed. stopDamp resets the speed to 1
    /// only when this is set.
    /// </summary>
    private bool m_isDamp = false;
    /// <summary>
    /// Last applied damage, cut to an int by OnApplyDamage; the melee rebound trigger needs it to
    /// be above 0.
    /// </summary>
    private int m_lastHurtDamage = 0;
    [HideInInspector]
    public GameObject m_enemyMark;
    [HideInInspector]
    public bool m_isBattleActor = false;
    [HideInInspector]
    public AudioSource currentLoopAudio;

    public bool IsEmptyTarget;
    /// <summary>
    /// Placeholder target that FindAroundEnemy moves in front of this actor when the sector holds
    /// no usable enemy and the skill's AI data allows an assumed target. It must be assigned for
    /// that path.
    /// </summary>
    public Actor EmptyTargetActor;

    /// <summary>
    /// Buff group ids that AddBuffer rejects for this actor, in addition to groups made immune by
    /// current buffs through BufferCareImmuneGroupIdBuff.
    /// </summary>
    public List<int> m_InvalidBufferGroupIds = new List<int>();

    [HideInInspector]
    public float m_hero_trapezoid_a = 2.0f; //上底
    [HideInInspector]
    public float m_hero_trapezoid_b = 4.0f; //下底
    [HideInInspector]
    public float m_hero_trapezoid_h = 4.0f; //梯形高
    [HideInInspector]
    public Color m_hero_trapezoid_color = Color.red;
    [HideInInspector]
    public float m_hero_circle_r = 3.0f; //半径
    [HideInInspector]
    public Color m_hero_circle_color = Color.blue;

    [HideInInspector]
    public bool IsUiShowFlag = true;
    //酒馆专用设置大小
    [HideInInspector]
    public float m_finalScale = 1.0f;
    /// <summary>
    /// ScaleUpdate grows the uniform scale by m_speedScale per second towards m_finalScale while
    /// m_timeScale is 1 or more, shrinks it in the final second, and snaps back to 1 when the timer
    /// runs out.
    /// </summary>
    [HideInInspector]
    public float m_speedScale = 0.5f;
    [HideInInspector]
    public float m_timeScale = 10.0f;

    /// <summary>
    /// These ladder-battle capsule overrides are applied only when Start builds the foot mark
    /// inside a ladder battle.
    /// </summary>
    public Vector3 LadderCenter = Vector3.zero;
    public float LadderRadius;
    public float LadderHeight;

    [HideInInspector]
    public Vector3 m_forward = Vector3.forward;

    /// <summary>
    /// Holds Editor_class as copied by the last Init.
    /// </summary>
    public Class CLASS
    {
        get { return m_class; }
    }

    public int LAST_DAMAGE
    {
        get
        {
            return m_lastHurtDamage;
        }
        set
        {
            m_lastHurtDamage = value;
        }
    }

    /// <summary>
    /// Holds Editor_corps as copied by the last Init.
    /// </summary>
    public Corps CORPS
    {
        get { return m_corps; }
    }

    [HideInInspector]
    public int m_spawnerIndex;
    [HideInInspector]
    public int m_spawnerPoolIndex;

    [HideInInspector]
    public int m_poolIdx = 0;

    [HideInInspector]
    public GameObject m_shadow;

    [HideInInspector]
    public int m_unitModeId;
    /// <summary>
    /// Heroes read battle stats from m_myHero in GetBaseAttributeValue, get no HP bar or
    /// troop-count decrement, set the hero-died flags in ProcessTryToDie, and can run the AI
    /// command-skill picker.
    /// </summary>
    [HideInInspector]
    public bool m_isHero = false;
    /// <summary>
    /// Set by InitGodActorData. It stops AiUpdate from forcing the idle loop and excludes the actor
    /// from HP bars.
    /// </summary>
    [HideInInspector]
    public bool m_isGod = false;
    [HideInInspector]
    public int m_NetworkId = -1;
    /// <summary>
    /// Table id for the AI prefab, boss, elite and aperture lookups; it stays at -1 until it is
    /// assigned.
    /// </summary>
    [HideInInspector]
    public int m_unitAttributId = -1;
    /// <summary>
    /// Besides heroes, THRESHOLD and the defence and ratio keys read army bonuses from it for every
    /// non-hero unit, including NPCs, so it must be set before base stats are loaded.
    /// </summary>
    [HideInInspector]
    public NwHero m_myHero = null;

    /// <summary>
    /// Parallel id and level lists per skill kind; each level list must line up by index with its
    /// id list. A command list index is what PushCommandSkill and
    /// UiBattleScene.UserHeroCommandSkill receive.
    /// </summary>
    public List<int> m_AutoSkillIdList = new List<int>();
    public List<int> m_AutoSkillLvList = new List<int>();
    public List<int> m_CommandSkillIdList = new List<int>();
    public List<int> m_CommandSkillLvList = new List<int>();
    public List<int> m_PassiveSkillIdList = new List<int>();
    public List<int> m_PassiveSkillLvList = new List<int>();
    public List<int> m_costumeSkillIdList = new List<int>();
    public List<int> m_costumeSkillLvList = new List<int>();

    //全局是否启动被动技能标志
    public bool m_IsEnablePassiveSkill;

    /// <summary>
    /// One shared instance that every GetDampParam call overwrites. For a damp type other than
    /// slash or smash, it keeps whatever values it last held, which are zero at first.
    /// </summary>
    public DampParam dampParam = new DampParam();
    /// <summary>
    /// Chooses which GameConst slow curve GetDampParam loads for the hit slow.
    /// </summary>
    public GlobalConst.DampType m_weaponDamp;

    [HideInInspector]
    public float m_heroAutoSkillMinDis = 1f;
    [HideInInspector]
    public float m_heroAutoSkillMaxDis = 2f;
    [HideInInspector]
    public float m_heroAutoSkillAngleFix = 5f;
    [HideInInspector]
    public int m_heroRotateToTargetFrame = 5;

    /// <summary>
    /// Active buffs read by GetAttribute, FixByShield and all Buffer trigger methods. Entries can
    /// be null, and every loop over the list skips them.
    /// </summary>
    private List<Buffer> m_buffList = new List<Buffer>();
    /// <summary>
    /// ClearAllBuffer destroys and empties this list together with m_buffList.
    /// </summary>
    private List<Buffer> m_passivityBuffList = new List<Buffer>();

    /// <summary>
    /// Fallback AI prefab. CreateManagers uses it only when the unit table yields no AI prefab.
    /// </summary>
    public GameObject m_aiManagerPrefab = null;
    private GameObject m_aiManagerObject = null;
    [HideInInspector]
    public AiManager m_aiManager = null;

    /// <summary>
    /// Each manager follows the same pattern: a prefab set in the inspector, an instance parented
    /// under this actor, and a component that gets this actor through its m_actor field.
    /// </summary>
    public GameObject m_skillManagerPrefab = null;
    private GameObject m_skillManagerObject = null;
    [HideInInspector]
    public SkillManager m_SkillManager = null;

    public GameObject m_actionManagerPrefab = null;
    private GameObject m_actionManagerObject = null;
    [HideInInspector]
    public ActionManager m_actionManager = null;

    /// <summary>
    /// The mesh carries the AnimationAndBindViewer that buffs, HP bars, bubbles and info texts use
    /// to find nodes by name.
    /// </summary>
    public GameObject m_meshModePrefab = null;
    [HideInInspector]
    public GameObject m_meshObject = null;
    [HideInInspector]
    public AnimationAndBindViewer m_animationViewer = null;

    public GameObject m_movementManagerPrefab = null;
    private GameObject m_movementManagerObject = null;
    [HideInInspector]
    public MovementManager m_movementManager = null;

    public GameObject m_eventManagerPrefab = null;
    private GameObject m_eventManagerObject = null;
    [HideInInspector]
    public EventManager m_eventManager = null;

    public GameObject m_hurtManagerPrefab = null;
    private GameObject m_hurtManagerObject = null;
    [HideInInspector]
    public HurtManager m_hurtManager = null;

    public GameObject m_heroControlPrefab = null;
    private GameObject m_heroControlObject = null;

    /// <summary>
    /// The UI preview builds use this pivot in place of the battle mesh.
    /// </summary>
    public GameObject m_uiPivotPrefab = null;
    [HideInInspector]
    public GameObject m_uiPivotObject = null;

    public GameObject m_iconCameraPrefab = null;
    [HideInInspector]
    public GameObject m_iconCameraObj = null;
    [HideInInspector]
    public AnimationAndBindViewer m_uiPivotvBindViewer = null;

    /// <summary>
    /// Taken from this object in Start. LateUpdate copies the buffed speed into it on every
    /// unpaused frame.
    /// </summary>
    [HideInInspector]
    public NavMeshAgent m_navMeshAgent = null;
    /////////////////////

    [HideInInspector]
    public bool m_RigibodyMove = false;
    /// <summary>
    /// Straight-line skill motion: while m_RigibodyMove is set, SkillFixedUpdate moves the
    /// rigidbody along m_RigibodyMoveVector3 at this speed times m_dampScal.
    /// </summary>
    public float m_RigibodyMoveSpeed = 0.0f;
    public Vector3 m_RigibodyMoveVector3 = new Vector3(0.0f, 0.0f, 1.0f);
    /// <summary>
    /// Root-motion mode: ProcessAniOffset turns the attack_offset node's local z into body motion,
    /// and the ByForce flag chooses AddForce over MovePosition.
    /// </summary>
    public bool m_AnimtionRigibodyMove = false;
    public bool m_AnimtionRigibodyMoveByForce = false;
    /// <summary>
    /// Position at the start of the current root-motion step.
    /// </summary>
    private Vector3 m_lastAniPos = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// The attack_offset child of the mesh, looked up in Start. While it is null, SkillFixedUpdate
    /// does no root motion.
    /// </summary>
    private Transform m_AniRgbObj = null;
    /// <summary>
    /// Last z read from attack_offset. Each step moves by the difference from it, so zeroing it
    /// makes the next step move by the node's whole current z.
    /// </summary>
    private float m_moveZValue = 0.0f;
    [HideInInspector]
    public bool m_IsLookAtTarget = false;

    private Color m_flashColor = Color.black;
    /// <summary>
    /// Seconds left on the hit-slow curve. SlowAttackAnimSpeed sets it to the full curve length,
    /// and DampUpdate counts it down.
    /// </summary>
    private float m_slowRemainTime = 0.0f;
    /// <summary>
    /// When false, skill hits do not restart the slow. ChangeState turns it on again whenever the
    /// actor leaves SKILL.
    /// </summary>
    private bool m_slowRemainFlag = true;
    /// <summary>
    /// Seconds left on the hurt tint. When it reaches 0, FlashUpdate clears the colour.
    /// </summary>
    private float m_flashRemainTime = 0.0f;
    /// <summary>
    /// Set by ApplyFreeze through SetFlashColorNeedRemove and used up by RemoveFlashColor.
    /// </summary>
    private bool m_isNeedRemove = false;
    /// <summary>
    /// A level-2 flash (skill or buff colour) cannot be overwritten by a normal hit flash, because
    /// FlashActor only acts when the level is 1 or less.
    /// </summary>
    private int m_flashLevel = 0;     //优先级，1是普通击中闪光，2是被技能或buff控制的，优先级比1高
    /// <summary>
    /// Guards Start so that a pooled actor re-enabled later does not rebuild its mark or reset its
    /// NavMeshAgent.
    /// </summary>
    private bool m_isStart = false;
    [HideInInspector]
    public bool m_isFreeze = false;
    /// <summary>
    /// Refreshed by CheckBoss during Reset. UpdateHp keeps the boss bar visible, and PlaySFX passes
    /// this flag on.
    /// </summary>
    private bool m_isBoss = false;
    private bool m_isElite = false;

    [HideInInspector]
    public bool m_forceDie = false;

    /// <summary>
    /// Command skill id queued during a combo, where -1 means none is queued;
    /// AutoSkillAnimationPlayNext starts it at the next combo point.
    /// </summary>
    private int m_autoSkillCurCommondSkillId = -1;

    ///////////////////////////////////////////////////////
    //半自动操作技能状态0:其他1:可操作等下个动作2:其他的动作到过程结束
    private enum AutoSkillState
    {
        None = 0,
        /// <summary>
        /// Combo is running. Input is only recorded, and AutoSkillAnimationPlayNext acts on it at
        /// the next animation point.
        /// </summary>
        Waiting_Next,
        /// <summary>
        /// Combo is paused at a point and waiting, so SetAutoSkillIsInput acts at once in this
        /// state.
        /// </summary>
        Waiting_Over,
    }

    private AutoSkillState m_autoSkillState = AutoSkillState.None;
    /// <summary>
    /// Continue input given before the next combo point; AutoSkillContinue uses it up.
    /// </summary>
    private bool m_autoSkillHasInput = false;
    /// <summary>
    /// Set by the Action_Over handler of the combo. Once set, SetAutoSkillIsInput no longer takes
    /// the combo branches.
    /// </summary>
    private bool m_autoSkillActionOver = false;
    /////////////////////////////////////////////////////////////

    [HideInInspector]
    public ModelType m_modelType = ModelType.None;
    private int instanceId = 0;
    private Transform markRoot;
    /// <summary>
    /// Countdown for a delayed show that advances only while the game is paused. PreUpdateCondition
    /// zeroes it on any unpaused frame.
    /// </summary>
    private float m_delayPrepareTime = 0.0f;
    /// <summary>
    /// Clip that BattleShow plays; while it is empty, BattleShow does nothing.
    /// </summary>
    private string m_showAction = string.Empty;

    /// <summary>
    /// HP bar made lazily by UpdateHp. m_hpSlider comes from its children, and m_headObj is the
    /// model node it follows.
    /// </summary>
    private GameObject m_hpObject = null;
    private UISlider m_hpSlider = null;
    private Vector3 m_hpScale;
    private GameObject m_headObj;
    /// <summary>
    /// A hit keeps the HP bar visible for this many seconds. ReadyToDie shortens it to
    /// m_DeathShowHpTime.
    /// </summary>
    private float m_MaxShowHpTime = 10f;
    private float m_DeathShowHpTime = 0.5f;
    /// <summary>
    /// Counts down in every unpaused LateUpdate and is allowed to go below 0; a non-boss bar shows
    /// only while it is positive.
    /// </summary>
    private float m_ShowHpTime = 0f;

	/// <summary>
	/// While positive, PreUpdateCondition blocks the state update; the value is clamped to at most
	/// one second before it counts down.
	/// </summary>
	private float m_lagTime = 0.0f;

    public float LagTime
    {
        get
        {
            return m_lagTime;
        }
        set
        {
            m_lagTime = value;
        }
    }
    private Vector3 m_position;

    /// <summary>
    /// The setter moves the transform. Update refreshes the cached value from the transform every
    /// frame, so direct transform moves are picked up one frame later.
    /// </summary>
    public Vector3 Position
    {
        get
        {
            return m_position;
        }
        set
        {
            m_position = value;
            this.transform.position = value;
        }
    }

    /// <summary>
    /// Switches the position helpers to the boss box, and the head-node lookups for info texts and
    /// the HP bar to the dragon node name.
    /// </summary>
    public bool IsDragonBoss = false;
    /// <summary>
    /// Looked up from this object on first use. If there is none, it stays null and the lookup
    /// repeats on every call.
    /// </summary>
    private BoxCollider DragonBossBox = null;
    /// <summary>
    /// Makes IndicatorUpdate hide the skill marker on its next run, whatever the show time.
    /// </summary>
    public bool canHideIndicator = false;
    /// <summary>
    /// Time.time when the skill marker appeared; set back to -1 after it is hidden.
    /// </summary>
    public float skillIndicatorShowTime = -1;
    /// <summary>
    /// Returns a point on the front face of the boss box that lines up with the watcher's x. If
    /// that x lies outside the box, it returns the closest bounds point pulled 0.5 towards -z. With
    /// no BoxCollider it returns Position.
    /// </summary>
    public Vector3 DragonBossPosition(Vector3 watchPos)
    {
        if (DragonBossBox == null)
            DragonBossBox = gameObject.GetComponent<BoxCollider>();

        if (DragonBossBox != null)
        {
            Vector3 finalpos = this.transform.position;
            // Half a unit in front of the box centre on z, so that attackers aim just outside the
            // collider.
            finalpos.z = DragonBossBox.bounds.center.z - 0.5f;
            // The x follows the watcher, so each attacker lines up straight in front of the box
            // instead of at its centre.
            finalpos.x = watchPos.x;
            finalpos.y = Position.y;
            Vector3 boundMin = DragonBossBox.bounds.min;
            Vector3 boundMax = DragonBossBox.bounds.max;
            if (finalpos.x < boundMin.x || finalpos.x > boundMax.x)
            {
                // Example: a box from x 0 to 10 with a watcher at x 12 gives the closest bounds
                // point at x 10, with that point's own z then pulled back 0.5.
                finalpos = DragonBossBox.ClosestPointOnBounds(watchPos);
                finalpos.y = Position.y;
                finalpos.z -= 0.5f;
            }
            return finalpos;
        }
        return Position;
    }

    /// <summary>
    /// Unlike DragonBossPosition, this returns the raw closest bounds point and keeps its y and z.
    /// </summary>
    public Vector3 DragonBossShapePosition(Vector3 watchPos)
    {
        if (DragonBossBox == null)
            DragonBossBox = gameObject.GetComponent<BoxCollider>();

        if (DragonBossBox != null)
        {
            return DragonBossBox.ClosestPointOnBounds(watchPos);
        }
        return Position;
    }

	/////////////////////////////////////////////
	//-----------权力游戏添加特殊气泡对话-----------
	private float m_lastLordDialogTime = 0.0f;
	/// <summary>
	/// Set when a bubble appears so that AiBaseUpdate plays the disappear clip once after
	/// CD_BattleLord_Dialog_Dis.
	/// </summary>
	private bool m_isLordDialogNeedDisapear = false;
	private GameObject m_LordDialogObj = null;
	private UILabel m_LordDialogLab;
	private UISprite m_LordDialogBg;
	private Animation m_LordDialogAnimation;
	/// <summary>
	/// Enables the lord idles and bubbles in AiBaseUpdate for base actors, and lets BattleShow run
	/// for an actor that has neither side tag.
	/// </summary>
	public bool IsLordModle = false;
	private Vector3 m_LordDialogPos;
	//-----------权力气泡-----------
	/////////////////////////////////////////////

    private bool actionOffsetIgnoreFlag = false;

    /// <summary>
    /// Hero marker parented to the head node by CreateIndicator; it is hidden while a skill marker
    /// is shown.
    /// </summary>
    [HideInInspector]
    public GameObject heroIndicator;
    /// <summary>
    /// One skill marker per actor, made by the first CreateSkillIndicator call and reused after
    /// that.
    /// </summary>
    [HideInInspector]
    public GameObject skillIndicator;
    private int lastIndicatorSkillId = 0;

    /// <summary>
    /// Raised from OnCollisionEnter and OnCollisionExit with the other actor as the argument.
    /// </summary>
    public event System.Action<Actor> EnemyEnterCollisionEvent;
    public event System.Action<Actor> FriendEnterCollisionEvent;
    public event System.Action<Actor> EnemyExitCollisionEvent;
    public event System.Action<Actor> FriendExitCollisionEvent;

	/// <summary>
	/// The setter changes m_state without the exit and entry steps in ChangeState, so no manager is
	/// suspended or resumed.
	/// </summary>
	public Actor_State ActorState
	{
		get
		{
			return m_state;
		}
		set
		{
			m_state = value;
		}
	}

	/// <summary>
	/// Setting this does not reload table stats; only the init methods read the table by this id.
	/// </summary>
	public int ID
	{
		get { return m_id; }
		set { m_id = value; }
	}

	/// <summary>
	/// The getter calls GetAttribute every time, so the result includes current buffs and can
	/// change as buffs come and go. The setter stores only the base value.
	/// </summary>
	public float MAX_HP
	{
		get
		{
			m_realMaxHP = GetAttribute(m_MaxHp, Actor.ActorAttribute.MAX_HP);
			return m_realMaxHP;
		}
		set
		{
			m_MaxHp = value;
		}
	}

	public float HP
	{
		get { return m_currentHp; }
		set { m_currentHp = value; }
	}

    /// <summary>
    /// The result lies in 0 to 1. Example: HP 750 of MAX_HP 1000 gives 0.75, and HP 1200 after a
    /// buff loss drops the maximum to 1000 gives 1.
    /// </summary>
    public float GetHpPercent()
    {
        // Clamped because buffs can push MAX_HP down below the current HP.
        return Mathf.Clamp(HP / MAX_HP, 0f, 1f);
    }

	public float LAST_HP
	{
		get { return m_lastHp; }
		set { m_lastHp = value; }
	}

    /// <summary>
    /// Buff-adjusted every time it is read; LateUpdate copies it into the NavMeshAgent each frame.
    /// </summary>
    public float SPEED
    {
        get { return GetAttribute(m_speed, Actor.ActorAttribute.MOVE_SPEED); }
        set { m_speed = value; }
    }

    /// <summary>
    /// Buff-adjusted movement-manager action speed. Without a movement manager, as in the show and
    /// UI builds, it reads as 1.
    /// </summary>
    public float MOVE_ACTION_SPEED
    {
        get
        {
            if(m_movementManager != null)
                return GetAttribute(m_movementManager.m_moveActionSpeed, Actor.ActorAttribute.MOVE_SPEED);
            return 1;
        }
        // The setter has no null guard, unlike the getter; m_movementManager must exist before
        // this is assigned.
        set { m_movementManager.m_moveActionSpeed = value; }
    }

    public float ACCELERATION
    {
        get { return m_acceleration; }
        set { m_acceleration = value; }
    }

    public float SpeedRatioMoveSideways
    {
        get { return m_speedRatioMoveSideways; }
        set { m_speedRatioMoveSideways = value; }
    }

    public float SpeedRatioMoveBackwards
    {
        get { return m_speedRatioMoveBackwards; }
        set { m_speedRatioMoveBackwards = value; }
    }

    public float ANGULAR_SPEED
    {
        get { return m_angularSpeed; }
        set { m_angularSpeed = value; }
    }

    public float MAX_ATTACK_RADIUS
    {
        get { return m_attackRadius; }
        set { m_attackRadius = value; }
    }

    public float MIN_ATTACK_RADIUS
    {
        get { return m_attackRadiusMin; }
        set { m_attackRadiusMin = value; }
    }

	/// <summary>
	/// Like MAX_HP, this is summed again from the current buffs on every read and cached in
	/// m_realAttack.
	/// </summary>
	public float ATTACK
	{
		get 
		{
			m_realAttack = GetAttribute(m_attack, Actor.ActorAttribute.ATTACK);
			return m_realAttack; 
		}
		set { m_attack = value; }
	}

    public float WATCH_RADIUS
    {
        get { return m_watchRadius; }
        set { m_watchRadius = value; }
    }

    public float WATCH_DETECT_INTEVAL
    {
        get { return m_watchDetectInteval; }
        set { m_watchDetectInteval = value; }
    }

    public float UNWATCH_RADIUS
    {
        get { return m_unwatchRadius; }
        set { m_unwatchRadius = value; }
    }

    public float UNWATCH_DETECT_INTEVAL
    {
        get { return m_unwatchDetectInteval; }
        set { m_unwatchDetectInteval = value; }
    }

    public int NORMAL_ATTACK_ID
    {
        get { return m_normalAttackId; }
        set { m_normalAttackId = value; }
    }

    public float HeroCommandSkillCD
    {
        get { return m_commandSkillCD; }
        set { m_commandSkillCD = value; }
    }

    /// <summary>
    /// Once true, damage, skill use and buff adding treat the actor as dying. Init clears it for a
    /// pooled actor.
    /// </summary>
    private bool m_isReadyTodie = false;
    /// <summary>
    /// Setting this to true shortens the remaining HP bar time to the death display time.
    /// </summary>
    public bool ReadyToDie
    {
        get
        {
            return m_isReadyTodie;
        }
        set
        {
            m_isReadyTodie = value;
            if (value)
            {
                m_ShowHpTime = m_DeathShowHpTime;
            }
        }
    }

    /// <summary>
    /// Set by CheckReadyToDie for the knock-to-death hurt types. Die then skips the death clip and
    /// pools the actor at once.
    /// </summary>
    private bool m_isFlyOrBackToDie = false;

    private bool m_isPlayerControl;

    /// <summary>
    /// Init creates the battle managers only when this is set.
    /// </summary>
    public bool IsFlag = false;
    /// <summary>
    /// Taking control resets the AI and grabs any press already held on the left half of the
    /// screen. Releasing control re-arms the AI watch list and start state, but only in the AI
    /// state; other states pick this up later through ChangeState.
    /// </summary>
    public bool PlayerControl
    {
        get
        {
            return m_isPlayerControl;
        }
        set
        {
            m_isPlayerControl = value;
            if (m_isPlayerControl)
            {
                // The AI is reset before the player takes over; the actor's state is not changed
                // here.
                if (m_aiManager != null)
                {
                    m_aiManager.Reset();
                }
                // In AI, movement is resumed so that HeroControlUpdate can steer it through the
                // movement manager.
                if (m_state == Actor_State.AI)
                {
                    if (m_movementManager)
                        m_movementManager.Resume();

                }
                // Passes true so that a finger already held down when control starts becomes the
                // stick finger.
                PrcessPadPressed(true);
            }
            else
            {
                // Outside AI nothing is restarted now; the next ChangeState into AI resumes the AI
                // and movement managers.
                if (m_state == Actor_State.AI)
                {
                    if (m_aiManager != null)
                    {
                        // Every enemy in the scene is added to the watch list, and the AI then
                        // restarts from its config's start state.
                        m_aiManager.AddActorListToWatchList(BattleScene.Active.EnemyActors);
                        m_aiManager.ChangeState(m_aiManager.m_aiManagerConfig.StartStateName);
                        m_aiManager.Resume();
                    }

                    if (m_movementManager)
                        m_movementManager.Resume();
                }
            }
        }
    }

    public void SetActorSkillByArmy(NwSlgArmy army)
    {
    }

    /// <summary>
    /// instanceId and m_position are refreshed on every Start, even when the one-time setup below
    /// is skipped.
    /// </summary>
    public void Start()
    {
        instanceId = gameObject.GetInstanceID();

        m_position = transform.position;

        if (m_isStart)
        {
            return;
        }

        // The agent gets the current buffed values once here; LateUpdate keeps it in step after
        // that.
        if (m_navMeshAgent == null)
        {
            m_navMeshAgent = GetComponent<NavMeshAgent>();
            if (m_navMeshAgent != null)
            {
                m_navMeshAgent.speed = SPEED;
                m_navMeshAgent.angularSpeed = ANGULAR_SPEED;
                m_navMeshAgent.acceleration = ACCELERATION;
            }
        }

        // Needs the mesh to exist when Start runs; without it, no root-motion node, mark root or
        // foot mark is found.
        if (m_meshObject)
        {
            // The child named attack_offset drives root-motion style movement in ProcessAniOffset;
            // target_select is where the foot mark is anchored.
            m_AniRgbObj = m_meshObject.transform.FindChild("attack_offset");
            markRoot = m_meshObject.transform.FindChild("target_select");
            if (markRoot && m_enemyMark == null)
            {
				// The mark and the shared panel are made only inside a battle that has both a
				// spawner and a battle scene.
				if (Spawner.Active !=null && BattleScene.Active!=null)
				{
	                // The first actor to get here creates the panel, and all later actors share
	                // it.
	                if (BattleScene.Active.MarkPanel == null)
	                    BattleScene.Active.MarkPanel = Instantiate(Resources.Load("SlgRes/SlgResMode/UI_RES/UI_Panel_Mark")) as GameObject;

	                // Enemy-tagged actors get the red cursor, and every other tag gets the blue
	                // one.
	                if (tag == Global.TAG_ENEMY)
	                {
	                    m_enemyMark = Instantiate(Resources.Load("Art/red_cursor_battle") as GameObject) as GameObject;
	                }
	                else
	                {
	                    m_enemyMark = Instantiate(Resources.Load("Art/blue_cursor_battle") as GameObject) as GameObject;
	                }
	                    // The local scale is saved before reparenting and restored after, so that
	                    // the prefab's own scale survives the parent change.
	                    Vector3 tempLocalScale = m_enemyMark.transform.localScale;

	                m_enemyMark.transform.parent = markRoot;
	                m_enemyMark.transform.localPosition = Vector3.zero;
	                m_enemyMark.transform.localScale = tempLocalScale;
	                // The mark is moved under the shared mark panel; UpdateMark then follows
	                // markRoot's world position every frame.
	                m_enemyMark.transform.parent = BattleScene.Active.MarkPanel.transform;
	
	                if (m_enemyMark)
	                {
	                    m_enemyMark.SetActive(false);
	                }
					if (Spawner.Active != null && Spawner.Active.IsLadderBattle)
					{
						CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();
						if (capsuleCollider !=  null)
						{
							// Zero or empty values keep the collider's prefab settings; only
							// values that are set override them for ladder battles.
							if (LadderCenter != Vector3.zero)
								capsuleCollider.center = LadderCenter;
							if (LadderRadius != 0)
								capsuleCollider.radius = LadderRadius;
							if (LadderHeight != 0)
								capsuleCollider.height = LadderHeight;
						}
					}
				}
            }
        }

        // Set before the passive check below, so a pooled actor's later Start returns early and
        // skips it; Reset applies passives on that path instead.
        m_isStart = true;
        // Actors spawned after the fight has begun apply their passive skills here; earlier actors
        // get them through another path.
        if (BattleProcess.Active && BattleProcess.Active.IsAfterBeginFightState())
        {
            InitPassiveSkillToAcotr();
        }
    }

    public void ShowMark()
    {
        if (m_enemyMark)
        {
            m_enemyMark.SetActive(true);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        int layer = collision.collider.gameObject.layer;

        // Ground and wall hits are ignored. Only actor-to-actor contacts on the myself or enemy
        // layers raise the enemy or friend events, chosen by comparing layers.
        if (layer != Global.LAYER_GROUND && layer != Global.LAYER_WALL)
        {
            Actor target = collision.collider.GetComponent<Actor>();

            if (target)
            {
                if (layer == Global.LAYER_MYSELF || layer == Global.LAYER_ENEMY)
                {
                    // A different layer means enemy, and the same layer means friend. The special
                    // player and enemy layers are not part of this check.
                    if(gameObject.layer != layer)
                    {
                        if (EnemyEnterCollisionEvent != null)
                        {
                            EnemyEnterCollisionEvent(target);
                        }

                    }
                    else if (FriendEnterCollisionEvent != null)
                    {
                        FriendEnterCollisionEvent(target);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirror of OnCollisionEnter that raises the exit events.
    /// </summary>
    void OnCollisionExit(Collision collision)
    {
        int layer = collision.collider.gameObject.layer;

        if (layer != Global.LAYER_GROUND && layer != Global.LAYER_WALL)
        {
            Actor target = collision.collider.GetComponent<Actor>();

            if (target)
            {
                if (layer == Global.LAYER_MYSELF || layer == Global.LAYER_ENEMY)
                {
                    {
                        if (gameObject.layer != layer)
                        {
                            if (EnemyExitCollisionEvent != null)
                            {
                                EnemyExitCollisionEvent(target);
                            }
                        }
                        else if (FriendExitCollisionEvent != null)
                        {
                            FriendExitCollisionEvent(target);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reapplies the editor stats, clears death flags, the pending DestroySelf, buffs and flash,
    /// and refills HP. Managers are created only when IsFlag is set.
    /// </summary>
    public void Init()
    {
        // Editor values are applied first so that everything later in Init sees the inspector
        // stats.
        InitDataFormEditor();
        ReadyToDie = false;
        m_RigibodyMove = false;
        m_isFlyOrBackToDie = false;
        // Cancels a pooled removal still pending from the actor's previous life.
        CancelInvoke("DestroySelf");
        // Buffs are cleared before InitHp so that MAX_HP reads the unbuffed value.
        ClearAllBuffer();
        ClearFlash();
        InitHp();

        // Set directly rather than through ChangeState, so no exit steps run for whatever state
        // the pooled actor was left in.
        ActorState = Actor_State.BORN;
        if (IsFlag)
            CreateManagers();
    }

    /// <summary>
    /// Calls every manager without null checks, so CreateManagers must have run first. InitHp is
    /// called again after passives and costume skills so that buffs which change MAX_HP are
    /// included.
    /// </summary>
    public void Reset()
    {
        Init();
        m_actionManager.Reset();
        m_movementManager.Reset();
        m_SkillManager.Reset();
        m_aiManager.Reset();
        m_hurtManager.Reset();
        // Drops the Action_Over and Action_Section_Over handlers registered for this actor, so
        // none from a previous life fire again.
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Section_Over, this);
        if (BattleProcess.Active && BattleProcess.Active.IsAfterBeginFightState())
        {
            InitPassiveSkillToAcotr();
            InitCostumeSkillToActor();
        }
        InitHp();
        // Refreshes the boss and elite flags from m_unitAttributId; UpdateHp reads them for the HP
        // bar.
        CheckBoss();
        CheckElite();
    }

    /// <summary>
    /// Both reads include the current buffs, so calling this after buffs exist fills HP to the
    /// buffed maximum.
    /// </summary>
    private void InitHp()
    {
        m_currentHp = MAX_HP;
        m_lastHp = MAX_HP;
    }
    /// <summary>
    /// Scales HP by the percentage left that the player ancient tower reports. Example: 0.4 left
    /// with MAX_HP 5000 gives 2000.
    /// </summary>
    private void InitAncientTowerEnemyHeroHp()
    {
        if(SlgManager.isAncientTowerBattle)
        {
            m_currentHp = LobbyNetworkManager.playerAncientTower.GetHeroHpLeftPercent()*MAX_HP;
            m_lastHp = LobbyNetworkManager.playerAncientTower.GetHeroHpLeftPercent()*MAX_HP;
        }
    }

    /// <summary>
    /// Id and level lists are indexed together, so the level list must be at least as long as the
    /// id list.
    /// </summary>
    public void InitPassiveSkillToAcotr()
    {
        // Passives apply only after InitDataFromTable or InitHeroActorData has enabled them.
        if (m_PassiveSkillIdList != null && m_IsEnablePassiveSkill)
        {
            for (int j = 0; j < m_PassiveSkillIdList.Count; j++)
            {
                AddPassiveSkillToActor(m_PassiveSkillIdList[j], m_PassiveSkillLvList[j]);
            }
        }
    }

    /// <summary>
    /// Costume skills go through the same passive path but are not gated by m_IsEnablePassiveSkill.
    /// </summary>
    public void InitCostumeSkillToActor()
    {
        if (m_costumeSkillIdList != null)
        {
            for (int j = 0; j < m_costumeSkillIdList.Count; j++)
            {
                AddPassiveSkillToActor(m_costumeSkillIdList[j], m_costumeSkillLvList[j]);
            }
        }
    }

    /// <summary>
    /// IsPassiveSkill holds a skill behaviour id when it is greater than 0. The actor acts as both
    /// the caster and the target of its own passive.
    /// </summary>
    public void AddPassiveSkillToActor(int skillId, int skillLevel)
    {
        VelbeRio.Table.Tab_Skill skill = VelbeRio.Table.TableManager.GetSkillByID(skillId);
        if (skill != null)
        {
            if (skill.IsPassiveSkill > 0)
            {
                // The behaviour row is used without a null check, so the id in IsPassiveSkill must
                // exist in the behaviour table.
                VelbeRio.Table.Tab_SkillBehavior skillBehavior = VelbeRio.Table.TableManager.GetSkillBehaviorByID(skill.IsPassiveSkill);
                ActorData actorData = GlobalFunction.CreateActorData(this, this, skill.ID, skillLevel);
                GlobalFunction.DoSkillBehavior(this, gameObject, actorData, skillBehavior.ID, gameObject);
            }
        }
    }

    /// <summary>
    /// Minimal setup for a UI preview: no gravity, no collider, and the UI pivot serves as the mesh
    /// object. No AI, movement or hurt manager is made.
    /// </summary>
    public void CreateManagersMini()
    {
        // The rigidbody is kept but ignores gravity, and the collider is kept but disabled.
        rigidbody.useGravity = false;
        collider.enabled = false;
        m_modelType = ModelType.UIModel;
        if (m_uiPivotPrefab && m_uiPivotObject == null)
        {
            m_uiPivotObject = Instantiate(m_uiPivotPrefab) as GameObject;
            m_uiPivotObject.transform.parent = gameObject.transform;
            // The pivot takes the mesh's place, so the action manager below animates the pivot.
            m_meshObject = m_uiPivotObject;

            m_uiPivotvBindViewer = m_uiPivotObject.GetComponentInChildren<AnimationAndBindViewer>();
            m_uiPivotvBindViewer.m_actor = this;
            // The shadow is searched among the actor's own children here, while
            // CreateManagersUIMini searches the pivot.
            Transform shadowTransform = transform.FindChild("shadow");
            if (shadowTransform)
            {
                Destroy(shadowTransform.gameObject);
            }
        }

        if (m_actionManagerPrefab && m_actionManagerObject == null)
        {
            m_actionManagerObject = Instantiate(m_actionManagerPrefab) as GameObject;
            m_actionManagerObject.transform.parent = gameObject.transform;
            m_actionManager = m_actionManagerObject.GetComponent<ActionManager>();
            m_actionManager.m_actor = this;
            m_actionManager.m_meshObject = m_meshObject;
        }

        if (m_skillManagerPrefab && m_skillManagerObject == null)
        {
            m_skillManagerObject = Instantiate(m_skillManagerPrefab) as GameObject;
            m_skillManagerObject.transform.parent = gameObject.transform;
            m_SkillManager = m_skillManagerObject.GetComponent<SkillManager>();
            m_SkillManager.m_actor = this;
        }

        if (m_eventManagerPrefab && m_eventManagerObject == null)
        {
            m_eventManagerObject = Instantiate(m_eventManagerPrefab) as GameObject;
            m_eventManagerObject.transform.parent = gameObject.transform;
            m_eventManager = m_eventManagerObject.GetComponent<EventManager>();
            m_eventManager.m_actor = this;
            // The same four handlers as in CreateManagers are attached here.
            m_eventManager.BeHitEvent += FlashActor;
            m_eventManager.BeHitEvent += ActorBeHit;
			m_eventManager.SkillHit += SlowAttackAnimSpeed;

            m_eventManager.SoundPlaySFX += PlaySFX;
        }
    }

    /// <summary>
    /// Like CreateManagersUIMini's sibling above, but the rigidbody is destroyed and only the
    /// visual pivot is built. The shadow and stand board are removed, and the pivot's collider and
    /// mouse spin are disabled.
    /// </summary>
    public void CreateManagersUIMini()
    {
        // The rigidbody is removed entirely. No manager field is set, so only the visual pivot
        // exists afterwards.
        Destroy(rigidbody);
        collider.enabled = false;
        m_modelType = ModelType.UIModel;
        if (m_uiPivotPrefab && m_uiPivotObject == null)
        {
            m_uiPivotObject = Instantiate(m_uiPivotPrefab) as GameObject;
            m_uiPivotObject.transform.parent = gameObject.transform;
            m_uiPivotObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            m_uiPivotObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            m_meshObject = m_uiPivotObject;

            m_uiPivotvBindViewer = m_uiPivotObject.GetComponentInChildren<AnimationAndBindViewer>();
            // the script on UI Root node
            m_uiPivotvBindViewer.transform.parent.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

            Transform shadowTransform = m_uiPivotObject.transform.FindChild("shadow");
            if (shadowTransform)
            {
                Destroy(shadowTransform.gameObject);
            }

            Transform flyTransform = m_uiPivotObject.transform.FindChild("StandBoard");
            if (flyTransform)
            {
                Destroy(flyTransform.gameObject);
            }

            // Both components must be present on the pivot root, because they are disabled without
            // checks.
            CapsuleCollider col = m_uiPivotObject.transform.GetComponent<CapsuleCollider>();
            SpinWithMouse spin = m_uiPivotObject.transform.GetComponent<SpinWithMouse>();
            col.enabled = false;
            spin.enabled = false;
        }
    }

    /// <summary>
    /// Show model: mesh, action, event and hurt managers only, so there is no AI, movement or skill
    /// manager. Callers must not reach code that uses those.
    /// </summary>
    public void CreateShowManagers()
    {
        m_modelType = ModelType.ShowModel;
        if (m_meshModePrefab && m_meshObject == null)
        {
            // The mesh spawns at the actor's current pose before it is parented.
            m_meshObject = Instantiate(m_meshModePrefab, transform.position, transform.rotation) as GameObject;
            m_meshObject.transform.parent = gameObject.transform;
            m_animationViewer = m_meshObject.GetComponentInChildren<AnimationAndBindViewer>();
            m_animationViewer.m_actor = this;
        }

        if (m_actionManagerPrefab && m_actionManagerObject == null)
        {
            m_actionManagerObject = Instantiate(m_actionManagerPrefab) as GameObject;
            m_actionManagerObject.transform.parent = gameObject.transform;
            m_actionManager = m_actionManagerObject.GetComponent<ActionManager>();
            m_actionManager.m_actor = this;
            m_actionManager.m_meshObject = m_meshObject;
        }

        if (m_eventManagerPrefab && m_eventManagerObject == null)
        {
            m_eventManagerObject = Instantiate(m_eventManagerPrefab) as GameObject;
            m_eventManagerObject.transform.parent = gameObject.transform;
            m_eventManager = m_eventManagerObject.GetComponent<EventManager>();
            m_eventManager.m_actor = this;

            m_eventManager.BeHitEvent += FlashActor;
            m_eventManager.BeHitEvent += ActorBeHit;
			m_eventManager.SkillHit += SlowAttackAnimSpeed;
            m_eventManager.SoundPlaySFX += PlaySFX;
        }
        if (m_hurtManagerPrefab && m_hurtManagerObject == null)
        {
            m_hurtManagerObject = Instantiate(m_hurtManagerPrefab) as GameObject;
            m_hurtManagerObject.transform.parent = gameObject.transform;
            m_hurtManager = m_hurtManagerObject.GetComponent<HurtManager>();
            m_hurtManager.m_actor = this;
        }
    }

    /// <summary>
    /// A poolIdx of -1 marks a mesh that was made here rather than taken from a pool.
    /// </summary>
    public void CreateEmptyManager()
    {
        if (m_meshModePrefab && m_meshObject == null)
        {
            m_poolIdx = -1;
            m_meshObject = Instantiate(m_meshModePrefab, transform.position, transform.rotation) as GameObject;
            m_meshObject.transform.parent = gameObject.transform;
            m_animationViewer = m_meshObject.GetComponentInChildren<AnimationAndBindViewer>();
            m_animationViewer.m_actor = this;
        }
    }

    /// <summary>
    /// BattleModel setup. Each manager is made only if it is missing, so a repeated call does not
    /// duplicate it. The AI prefab from the unit table takes priority over m_aiManagerPrefab.
    /// </summary>
    public void CreateManagers()
    {
        // The model type is set first, so it reads BattleModel even when a prefab below is
        // missing.
        m_modelType = ModelType.BattleModel;

        // The table's AI prefab is loaded from Resources under the Ai folder, using the path in
        // the AI row for this unit's AIId.
        VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(m_unitAttributId);
        if (unitAttribute != null)
        {
            VelbeRio.Table.Tab_AI aiData = VelbeRio.Table.TableManager.GetAIByID(unitAttribute.AIId);
            if (aiData != null)
            {
                m_aiManagerObject = Instantiate(Resources.Load("Ai/" + aiData.AIPrefabPath)) as GameObject;
            }
        }

        if (m_aiManagerPrefab && m_aiManagerObject == null)
        {
            m_aiManagerObject = Instantiate(m_aiManagerPrefab) as GameObject;
        }

        // Parenting and the back-reference apply to whichever source made the AI object.
        if (m_aiManagerObject != null)
        {
            m_aiManagerObject.transform.parent = gameObject.transform;

            m_aiManager = m_aiManagerObject.GetComponent<AiManager>();
            m_aiManager.m_actor = this;
        }

        // The mesh is made before the action manager because the action manager is handed
        // m_meshObject.
        if (m_meshModePrefab && m_meshObject == null)
        {
            m_poolIdx = -1;
            m_meshObject = Instantiate(m_meshModePrefab, transform.position, transform.rotation) as GameObject;
            m_meshObject.transform.parent = gameObject.transform;
            m_animationViewer = m_meshObject.GetComponentInChildren<AnimationAndBindViewer>();
            m_animationViewer.m_actor = this;
        }

        if (m_actionManagerPrefab && m_actionManagerObject == null)
        {
            m_actionManagerObject = Instantiate(m_actionManagerPrefab) as GameObject;
            m_actionManagerObject.transform.parent = gameObject.transform;
            m_actionManager = m_actionManagerObject.GetComponent<ActionManager>();
            m_actionManager.m_actor = this;
            m_actionManager.m_meshObject = m_meshObject;
        }

        if (m_movementManagerPrefab && m_movementManagerObject == null)
        {
            m_movementManagerObject = Instantiate(m_movementManagerPrefab) as GameObject;
            m_movementManagerObject.transform.parent = gameObject.transform;
            m_movementManager = m_movementManagerObject.GetComponent<MovementManager>();
            m_movementManager.m_actor = this;
        }

        if (m_skillManagerPrefab && m_skillManagerObject == null)
        {
            m_skillManagerObject = Instantiate(m_skillManagerPrefab) as GameObject;
            m_skillManagerObject.transform.parent = gameObject.transform;
            m_SkillManager = m_skillManagerObject.GetComponent<SkillManager>();
            m_SkillManager.m_actor = this;
        }

        // Handlers are subscribed only when the event manager is first created; calling this again
        // does not subscribe them twice.
        if (m_eventManagerPrefab && m_eventManagerObject == null)
        {
            m_eventManagerObject = Instantiate(m_eventManagerPrefab) as GameObject;
            m_eventManagerObject.transform.parent = gameObject.transform;
            m_eventManager = m_eventManagerObject.GetComponent<EventManager>();
            m_eventManager.m_actor = this;

            m_eventManager.BeHitEvent += FlashActor;
            m_eventManager.BeHitEvent += ActorBeHit;
			m_eventManager.SkillHit += SlowAttackAnimSpeed;
            m_eventManager.SoundPlaySFX += PlaySFX;
        }

        if (m_hurtManagerPrefab && m_hurtManagerObject == null)
        {
            m_hurtManagerObject = Instantiate(m_hurtManagerPrefab) as GameObject;
            m_hurtManagerObject.transform.parent = gameObject.transform;
            m_hurtManager = m_hurtManagerObject.GetComponent<HurtManager>();
            m_hurtManager.m_actor = this;
        }

        // Set at the end of this path; UpdateHp creates HP bars only for actors built this way.
        m_isBattleActor = true;
    }

    /// <summary>
    /// 初始化龙神的数据，赋予龙神普通攻击
    /// </summary>
    public void InitGodActorData(ServerLadderData sld = null)
    {
        // The auto skill list is rebuilt from the turret's arrow item and the fountain item, while
        // the command and passive lists are passed on unchanged.
        m_isGod = true;
        m_AutoSkillIdList.Clear();
        m_AutoSkillLvList.Clear();

        int useArrowId = 0;
        // Without ladder data, the local player's city buildings supply the item ids; with it, the
        // ladder data does.
        if (sld == null)
        {
            NwFoothold turretFootHold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.TurretBuildingKind);
            if (turretFootHold != null)
            {
                useArrowId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(turretFootHold.m_id);
            }
        }
        else
        {
            useArrowId = sld.arrowItemId;
        }

        VelbeRio.Table.Tab_Item arrowItem = VelbeRio.Table.TableManager.GetItemByID(useArrowId);
        if (arrowItem != null)
        {
            // Use-effect index 0 holds the skill id and index 1 its level; a missing item row adds
            // no skill.
            int skillId = arrowItem.GetUseEffectProbyIndex(0);
            int skillLv = arrowItem.GetUseEffectProbyIndex(1);
            m_AutoSkillIdList.Add(skillId);
            m_AutoSkillLvList.Add(skillLv);
        }

        int userSpringId = 0;
        if (sld == null)
        {
            NwFoothold springFootHold = LobbyNetworkManager.playerCity.GetFootholdInfoByKind(DataTables.GameConst.CureFountainBuildingKind);
            if (springFootHold != null)
            {
                userSpringId = LobbyNetworkManager.playerMisc.GetBuildEquipItemId(springFootHold.m_id);
            }
        }
        else
        {
            userSpringId = sld.springItemId;
        }
        
        // Reuses the arrowItem variable for the fountain item.
        arrowItem = VelbeRio.Table.TableManager.GetItemByID(userSpringId);
        if (arrowItem != null)
        {
            int skillId = arrowItem.GetUseEffectProbyIndex(0);
            int skillLv = arrowItem.GetUseEffectProbyIndex(1);
            m_AutoSkillIdList.Add(skillId);
            m_AutoSkillLvList.Add(skillLv);
        }

        // m_SkillManager must already exist, so CreateManagers has to run first.
        m_SkillManager.InitSkillManager(
            m_AutoSkillIdList,
            m_CommandSkillIdList,
            m_PassiveSkillIdList,
            m_AutoSkillLvList,
            m_CommandSkillLvList,
            m_PassiveSkillLvList
            );
    }

    /// <summary>
    /// Order matters: m_id and m_npcPointLv must be set before GetBaseAttributeValue reads them,
    /// and the threshold depends on m_MaxHp. In debug mode the existing skill lists are kept.
    /// </summary>
    public void InitDataFromTable(Unit unit, bool IsDebug, NwHero hero)
    {
        m_myHero = hero;
        m_id = unit.id;
        m_npcPointLv = unit.npcPointLv;
        m_MaxHp = GetBaseAttributeValue(ActorAttribute.MAX_HP);
        m_attack = GetBaseAttributeValue(ActorAttribute.ATTACK);
        // The threshold is a fraction of max HP. Example: MaxHp 2000 with THRESHOLD 0.25 gives 500
        // accumulated damage per trigger in AddBeHitHp.
        m_thresholdHp = m_MaxHp * GetBaseAttributeValue(ActorAttribute.THRESHOLD);
        m_beHitHp = 0;

        // The lists are replaced rather than appended to, so a pooled actor does not keep the
        // previous unit's skills.
        if (!IsDebug)
        {
            m_AutoSkillIdList.Clear();
            m_AutoSkillLvList.Clear();
            m_CommandSkillIdList.Clear();
            m_CommandSkillLvList.Clear();
            m_PassiveSkillIdList.Clear();
            m_PassiveSkillLvList.Clear();
            m_costumeSkillIdList.Clear();
            m_costumeSkillLvList.Clear();

            m_AutoSkillIdList.AddRange(unit.autoSkillIdList);
            m_AutoSkillLvList.AddRange(unit.autoSkillLvList);
            m_CommandSkillIdList.AddRange(unit.commandSkillIdList);
            m_CommandSkillLvList.AddRange(unit.commandSkillLvList);
            m_PassiveSkillIdList.AddRange(unit.passiveSkillIdList);
            m_PassiveSkillLvList.AddRange(unit.passiveSkillLvList);
            m_costumeSkillIdList.AddRange(unit.costumeSkillIdList);
            m_costumeSkillLvList.AddRange(unit.costumeSkillLvList);
        }
        
        // This flag lets a later InitPassiveSkillToAcotr apply the passives loaded above.
        m_IsEnablePassiveSkill = true;

        m_SkillManager.InitSkillManager(
            m_AutoSkillIdList,
            m_CommandSkillIdList,
            m_PassiveSkillIdList,
            m_AutoSkillLvList,
            m_CommandSkillLvList,
            m_PassiveSkillLvList
            );
        // Records the unbuffed maximum before InitHp fills HP.
        UpdateSpawnerMaxHP();
        InitHp();
    }

    public void InitHeroActorData(NwHero hero)
    {
        m_myHero = hero;
        m_id = hero.UnitId;
        m_npcPointLv = hero.HeroNpcPowLv;
        m_MaxHp = GetBaseAttributeValue(ActorAttribute.MAX_HP);
        m_attack = GetBaseAttributeValue(ActorAttribute.ATTACK);
        // Ladder multipliers are applied before the threshold is computed, so the threshold grows
        // with them.
        if (Spawner.Active.IsLadderBattle)
        {
            m_MaxHp *= DataTables.GameConst.LadderHpFixedNum;
            m_attack *= DataTables.GameConst.LadderAttackFixedNum;
        }
        m_thresholdHp = m_MaxHp * GetBaseAttributeValue(ActorAttribute.THRESHOLD);

        // The hero fills the six lists by reference; the costume lists are not touched here.
        hero.GetHeroSkillList(ref m_AutoSkillIdList, ref m_AutoSkillLvList, ref m_CommandSkillIdList, ref m_CommandSkillLvList, ref m_PassiveSkillIdList, ref m_PassiveSkillLvList);

        //主角类型启动被动技能
        m_IsEnablePassiveSkill = true;

        // The local hero's first auto skill is also added as a command skill, and the command list
        // is then pushed into the AI one index at a time.
        if (ActorIsMySelf() && m_AutoSkillIdList.Count > 0)
        {
            m_CommandSkillIdList.Add(m_AutoSkillIdList[0]);
            m_CommandSkillLvList.Add(m_AutoSkillLvList[0]);
        }

        m_SkillManager.InitSkillManager(
            m_AutoSkillIdList,
            m_CommandSkillIdList,
            m_PassiveSkillIdList,
            m_AutoSkillLvList,
            m_CommandSkillLvList,
            m_PassiveSkillLvList
            );
        // Each command slot index is pushed, including the copied auto skill at the end of the
        // list for the local hero.
        for (int i = 0; i < m_CommandSkillIdList.Count; i++)
        {
            m_aiManager.PushCommandSkill(i);
        }
        UpdateSpawnerMaxHP();
        InitHp();
        // Enemy heroes in the ancient tower then start at their saved share of HP instead of full
        // HP.
        if(tag == Global.TAG_ENEMY)
        {
            InitAncientTowerEnemyHeroHp();
        }
    }

    /// <summary>
    /// Records the unbuffed max HP for the first two spawner unit slots whose attribute id matches
    /// this actor.
    /// </summary>
    private void UpdateSpawnerMaxHP()
    {
        // Tags other than enemy and myself record nothing.
        if (tag == Global.TAG_ENEMY)
        {
            // Only the first two attribute slots are tracked. A unit whose id matches both slots
            // writes both fields.
            for (int i = 0; i < 2; ++i)
            {
                if (Spawner.Active.m_enemyAttriList.Count > i)
                {
                    Spawner.UnitAtrribute unitAttri = Spawner.Active.m_enemyAttriList[i];
                    if (unitAttri.attrbuteId == m_id)
                    {
                        if (i == 0)
                        {
                            Spawner.Active.enemyUnit1MaxHpNoBuff = m_MaxHp;
                        }
                        else if (i == 1)
                        {
                            Spawner.Active.enemyUnit2MaxHpNoBuff = m_MaxHp;
                        }
                    }
                }
            }
        }
        else if (tag == Global.TAG_MYSELF)
        {
            for (int i = 0; i < 2; ++i)
            {
                if (Spawner.Active.m_myselfAttriList.Count > i)
                {
                    Spawner.UnitAtrribute unitAttri = Spawner.Active.m_myselfAttriList[i];
                    if (unitAttri.attrbuteId == m_id)
                    {
                        if (i == 0)
                        {
                            Spawner.Active.myselfUnit1MaxHpNoBuff = m_MaxHp;
                        }
                        else if (i == 1)
                        {
                            // Slot 1 on the myself side writes its own field.
                            Spawner.Active.myselfUnit2MaxHpNoBuff = m_MaxHp;
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// A plain copy of the inspector values, with no table or buff effect.
	/// </summary>
	private void InitDataFormEditor()
	{
		m_corps = Editor_corps;				
		m_class = Editor_class;
		m_speed = Editor_speed;				
		m_acceleration = Editor_acceleration;			
		m_speedRatioMoveSideways = Editor_speedRatioMoveSideways;		
		m_speedRatioMoveBackwards = Editor_speedRatioMoveBackwards;		
		m_angularSpeed = Editor_angularSpeed;			
		m_attackRadius = Editor_attackRadius;			
		m_attackRadiusMin = Editor_minAttackRadius;		
		m_watchRadius = Editor_watchRadius;				
		m_watchDetectInteval = Editor_watchDetectInteval;	
		m_unwatchRadius = Editor_unwatchRadius;			
		m_unwatchDetectInteval = Editor_unwatchDetectInteval;
		m_spRecoverPerHit = Editor_spRecoverPerHit;		
		m_spRecoverPerBeat = Editor_spRecoverPerBeat;		
	}

    /// <summary>
    /// Returns false while the game is paused or the lag timer is running. While paused, a delayed
    /// show counts down and fires BattleShow once. Unpausing cancels any delayed show that is still
    /// pending.
    /// </summary>
    public bool PreUpdateCondition()
    {
        if (BattleScene.Active && BattleScene.Active.IsGamePause())
        {
            if (m_delayPrepareTime > 0.0f)
            {
                m_delayPrepareTime -= Time.deltaTime;
                if (m_delayPrepareTime <= 0.0f)
                {
                    BattleShow();
                }
            }
            return false;
        }

        m_delayPrepareTime = 0.0f;

        if (m_lagTime > 0.0f)
        {
            if (m_lagTime > 1.0f)
            {
                m_lagTime = 1.0f;
            }
            m_lagTime -= Time.deltaTime;
            return false;
        }

        return true;
    }

    private void UpdateMark()
    {
        // Needs a main camera. The mark's forward axis points up and its up axis follows the
        // camera's view direction, so it lies flat and turns with the view.
        if (m_enemyMark && UnityEngine.Camera.main != null && markRoot != null)
        {
            Vector3 markPos = markRoot.transform.position;
            // Height is fixed at 0.23 so that the mark sits on the ground whatever height the
            // model's node is at.
            m_enemyMark.transform.position = new Vector3(markPos.x, 0.23f, markPos.z);
            m_enemyMark.transform.rotation = Quaternion.LookRotation(Vector3.up, UnityEngine.Camera.main.transform.forward);
        }
    }

    /// <summary>
    /// The hero marker is reset to world rotation zero every frame even though its parent head node
    /// moves and turns.
    /// </summary>
    private void IndicatorUpdate()
    {
        if (heroIndicator != null)
        {
            heroIndicator.transform.rotation = Quaternion.identity;
        }

        if (skillIndicator != null)
        {
            // The skill marker faces the camera, so a main camera must exist while a marker is
            // shown.
            skillIndicator.transform.rotation = UnityEngine.Camera.main.transform.rotation;
            // The indicator auto-hides CommandSkillMaxDelay seconds after it appears, or sooner
            // when canHideIndicator is set.
            if (skillIndicatorShowTime + DataTables.GameConst.CommandSkillMaxDelay < Time.time || canHideIndicator)
            {
                HideSkillIndicator();
                canHideIndicator = false;
                skillIndicatorShowTime = -1;
            }
        }
    }

    /// <summary>
    /// Flash, damp, indicator, cooldown and input run every frame, even while paused. Only the
    /// state updates are gated; HURT still updates while gated so that the hurt animation keeps
    /// playing.
    /// </summary>
    void Update()
    {

        // The cached position is refreshed first so every later step in this frame sees the
        // current transform.
        m_position = transform.position;
        FlashUpdate();
        DampUpdate();

        IndicatorUpdate();
        UpdateCommandSkillCD();
        CheckAIHeroCommandSkill();
        // Input is read before the state update so that AiUpdate's HeroControlUpdate uses this
        // frame's stick.
        CheckUserInput();

        if (!PreUpdateCondition())
        {
            if (m_state == Actor_State.HURT)
            {
                HurtUpdate();
            }
            return;
        }

        switch (m_state)
        {
            case Actor_State.BORN:
                {
                    BornUpdate();
                }
                break;
            case Actor_State.AI:
                {
                    AiUpdate();
                }
                break;
            case Actor_State.SKILL:
                {
                    SkillUpdate();
                }
                break;
            case Actor_State.HURT:
                {
                    HurtUpdate();
                }
                break;
            case Actor_State.DIE:
                {
                    DieUpdate();
                }
                break;
            case Actor_State.CONTROL:
                {
                    ControlUpdate();
                }
                break;
            default:
                break;
        }

        // The AI's command skill timer ticks only on frames that pass PreUpdateCondition.
        if (m_aiManager != null)
        {
            m_aiManager.UpdateCommandSkillTimer();
        }
    }

    /// <summary>
    /// Not gated by pause or lag: the per-state fixed updates run on every physics step.
    /// </summary>
    void FixedUpdate()
    {
        switch (m_state)
        {
            case Actor_State.BORN:
                {
                    BornFixedUpdate();
                }
                break;
            case Actor_State.AI:
                {
                    AiFixedUpdate();
                }
                break;
            case Actor_State.SKILL:
                {
                    SkillFixedUpdate();
                }
                break;
            case Actor_State.HURT:
                {
                    HurtFixedUpdate();
                }
                break;
            case Actor_State.DIE:
                {
                    DieFixedUpdate();
                }
                break;
            default:
                break;
        }

        // Runs every physics step, including after the battle ends, so that root-motion offset
        // continues and looping audio stops.
        ProcessBattleEnd();
    }

    void LateUpdate()
    {
        UpdateMark();

		// No null check on m_hurtManager; every actor that can reach the HURT state must have one.
		if(m_state == Actor_State.HURT)
		{
	        m_hurtManager.HurtFixShadowPosition();
		}

        // Death is still processed while paused, but HP bars, state late updates and NavMeshAgent
        // sync are not.
        if (BattleScene.Active && BattleScene.Active.IsGamePause())
        {
            CheckReadyToDie();
        }
        else
        {
            // The HP bar and its timer update only when the game is not paused, so the show time
            // does not drain during a pause.
            UpdateHp();

            switch (m_state)
            {
                case Actor_State.BORN:
                    {
                        BornLateUpdate();
                    }
                    break;
                case Actor_State.AI:
                    {
                        AiLateUpdate();
                    }
                    break;
                case Actor_State.SKILL:
                    {
                        SkillLateUpdate();
                    }
                    break;
                case Actor_State.HURT:
                    {
                        HurtLateUpdate();
                    }
                    break;
                case Actor_State.DIE:
                    {
                        DieLateUpdate();
                    }
                    break;
                default:
                    break;
            }

            CheckReadyToDie();

            // Keeps the agent in step with buffs that change SPEED.
            if(m_navMeshAgent != null)
            {
                m_navMeshAgent.speed = SPEED;
                m_navMeshAgent.angularSpeed = ANGULAR_SPEED;
                m_navMeshAgent.acceleration = ACCELERATION;
            }
        }
    }

    public void UpdateShadowPosition()
    {
    }

    public void ProcessBattleEnd()
    {
        if (BattleScene.Active && BattleScene.Active.BattleHasEnded())
        {
            if (m_AnimtionRigibodyMove)
            {
                ProcessAniOffset();
            }

            StopLoopSfx();
        }
    }

    /// <summary>
    /// Calling this again after the first time does nothing, because the reference is cleared.
    /// </summary>
    public void StopLoopSfx()
    {
        if (currentLoopAudio != null)
        {
            currentLoopAudio.Stop();
            currentLoopAudio = null;
        }
    }

    /// <summary>
    /// For knock-to-death types, death waits for HurtOver so that the flight can finish; otherwise
    /// death happens at once.
    /// </summary>
    public void CheckReadyToDie()
    {
        // Runs in every LateUpdate. For the knock-to-death types it only sets the flag, and
        // HurtOver calls Die when the flight ends.
        if (ReadyToDie)
        {
            if (m_hurtManager.CurType == HurtManager.HurtType.KnockFlyOrBackToDie ||
                m_hurtManager.CurType == HurtManager.HurtType.KnockUpToDie)
            {
                m_isFlyOrBackToDie = true;
            }
            else
            {
                // Die ignores repeat calls once the actor is in DIE, so calling it every frame
                // while ReadyToDie holds has no further effect.
                Die();
            }
        }
    }

    public void StartLookAtTarget()
    {
        m_IsLookAtTarget = true;
    }

    public void StopLookAtTarget()
    {
        m_IsLookAtTarget = false;
    }

    /// <summary>
    /// The vector is used as given. SkillFixedUpdate flattens each step but does not normalise it,
    /// so the vector's length scales the speed.
    /// </summary>
    public void StartRigiBodyMove(float speed, Vector3 vector3)
    {
        m_RigibodyMove = true;
        m_RigibodyMoveSpeed = speed;
        m_RigibodyMoveVector3 = vector3;
    }

    public void StopRigiBodyMove()
    {
        m_RigibodyMove = false;
    }

    /// <summary>
    /// Records the current position as the root-motion base; isClear restarts the z tracking from
    /// 0.
    /// </summary>
    public void StartAnimtionRigibodyMove(bool isForceMode, bool isClear)
    {
        m_AnimtionRigibodyMoveByForce = isForceMode;
        m_AnimtionRigibodyMove = true;
        m_lastAniPos = Position;

		if(isClear)
		{
	        m_moveZValue = 0.0f;
		}
    }

    public void ClearMoveZValue()
    {
        m_moveZValue = 0.0f;
    }

    public void StopAnimtionRigibodyMove()
    {
        m_AnimtionRigibodyMove = false;
    }

    private void BornUpdate()
    {
        // Leaves BORN on the first frame that is neither paused nor lagging.
        EnterMainState();
    }

    private void BornFixedUpdate()
    {
    }

    private void BornLateUpdate()
    {
    }

    private void AiUpdate()
    {
        // Player control takes priority over the AI manager.
        if (PlayerControl)
        {
            HeroControlUpdate();
        }
        else if (m_aiManager)
        {
            m_aiManager.AiUpdate();
        }
        else if (m_modelType == ModelType.BattleModel && m_actionManager != null)
        {
            if (!m_actionManager.IsPlaying(Global.ActionIdle) && !m_isGod )
                m_actionManager.PlayLoop(Global.ActionIdle);
        }
        // Runs for every actor, but does work only for base actors in lord mode.
        AiBaseUpdate();
    }
	/// <summary>
	/// Base means tagged as the player's or the enemy's base. Bases take exactly 1 damage per hit
	/// and get fully pinned rigidbody constraints.
	/// </summary>
	public bool IsBaseActor()
	{
		if (gameObject.tag == Global.TAG_BASE || gameObject.tag == Global.TAG_ENEMY_BASE)
		{
			return true;
		}
		return false;
	}
	private void AiBaseUpdate()
    {
		if (IsBaseActor() && IsLordModle == true)
		{
			// A new set of idles starts only when nothing is playing.
			if (!m_actionManager.m_isPlaying)
			{
				// Plays a random lord idle and then two or three queued normal idles, since
				// Random.Range(int, int) excludes its upper bound.
				int idleIndex = UnityEngine.Random.Range(0, Global.ActionLordIdle.Length);
				m_actionManager.Play(Global.ActionLordIdle[idleIndex]);
				
				int ranIdleNum = UnityEngine.Random.Range(2,4);
				m_actionManager.PlayQueuedCount(Global.ActionIdle, ranIdleNum);
			}
            //基地设定气泡CD
            m_lastLordDialogTime += Time.deltaTime;
            // Each time the cooldown passes, the timer restarts and a roll decides whether a
            // bubble appears.
            if (m_lastLordDialogTime > DataTables.GameConst.CD_BattleLord_Dialog)
            { 
               	m_lastLordDialogTime = 0.0f;
				float rate = Spawner.Active.GetMyBattleRate();
                if (gameObject.tag == Global.TAG_ENEMY_BASE)
                {
                    // The battle rate is from the player's side, so the enemy base inverts it
                    // before picking the dialog band.
                    rate = 1.0f - rate;
                }

                float rateBad = DataTables.GameConst.BattleRateBad;
			    float rateGood = DataTables.GameConst.BattleRateGood;
				bool IsShowed = false;
                // The roll is compared with the band's chance. Example: with a chance of 0.3, a
                // factor of 0.2 shows a bubble and 0.5 does not.
                float factor = UnityEngine.Random.Range(0.0f, 1.0f);
                // Bands: [0, bad) uses the bad chance, [bad, good) uses the balance chance, and
                // anything else uses the good chance.
                if (rate >= 0.0f && rate < rateBad)
                {
					if(factor < DataTables.GameConst.Rate_Dialog_Bad)
					{
						IsShowed = true;
					}
                }
                else if (rate >= rateBad && rate < rateGood)
                {
                    if (factor < DataTables.GameConst.Rate_Dialog_Balance)
                    {
                        IsShowed = true;
                    }
                }
                else
                {
                    if (factor < DataTables.GameConst.Rate_Dialog_Good)
                    {
                        IsShowed = true;
                    }
                }

				if (IsShowed == true)
				{
                    CreateBubble(false , rate);
					m_isLordDialogNeedDisapear = true;
				}
            }
            else if(m_lastLordDialogTime > DataTables.GameConst.CD_BattleLord_Dialog_Dis && m_LordDialogObj != null && m_LordDialogObj.activeInHierarchy == true && m_LordDialogAnimation != null && m_isLordDialogNeedDisapear == true)
			{
                //气泡消失
				m_lastLordDialogTime = 0.0f;
                m_LordDialogAnimation.Play("ItemBubble_Disappear");
				// The timer was reset at the fade, so the next roll waits a full cooldown from
				// now.
				m_isLordDialogNeedDisapear = false;
			}

            // Turns the bubble to face the camera every frame while it is active.
            if (UnityEngine.Camera.main != null && m_LordDialogObj != null && m_LordDialogObj.activeInHierarchy == true)
            {
                m_LordDialogObj.transform.forward = UnityEngine.Camera.main.transform.forward;
            }
        }
    }

    private void AiFixedUpdate()
    {
    }

    private void AiLateUpdate()
    {
    }

    public void AddHitSp()
    {
    }

    public void AddKillSp()
    {
    }

    /// <summary>
    /// Returns the damage actually applied. It returns 0 after the battle ends, under hurt-type
    /// immunity, or on an offset (evade) roll. Base actors always take exactly 1. isNeedAvoidDie ==
    /// 1 leaves the actor at 1 HP instead of killing it.
    /// </summary>
    public float OnApplyDamage(float damage, Actor attacker, ActorData data, int isNeedAvoidDie, float initialDamage, PublicAttribute.AttackType attackType)
    {
        if (BattleScene.Active && BattleScene.Active.BattleHasEnded())
        {
            return 0;
        }

        if (IsBaseActor())
        {
            // Damage is fixed to 1 before shields, so a shield can still absorb that single point.
            damage = 1;
        }

        if (ReadyToDie == false)
        {
            m_ShowHpTime = m_MaxShowHpTime;
        }

        if (attacker != null && attacker.gameObject != null)
        {
            // The flash happens even when the hit is avoided or offset below.
            FlashActor(attacker.gameObject);
        }

        if (m_hurtManager && m_state == Actor_State.HURT)
        {
            // A knock applied in this same frame must not make the hit that caused it immune, so
            // the avoid-damage check is skipped for it.
            if (!(m_applyFlyOrUpFrame == Time.frameCount && (m_hurtManager.CurType == HurtManager.HurtType.KnockFlyOrBack || m_hurtManager.CurType == HurtManager.HurtType.KnockUp)))
            {
                bool result = m_hurtManager.CurrTypeIsAvoidDamage();
                if (result)
                {
                    return 0;
                }
            }
        }

        // The offset is rolled per hit. Example: a rate of 0.25 avoids the damage whenever the
        // random value is below 0.25.
        float offsetRatio = PublicAttribute.GetOffsetRate(this, data);

        bool bOffset = false;
        if (offsetRatio > 0)
        {
            float r = UnityEngine.Random.Range(0.0f, 1.0f);
            if (r < offsetRatio)
            {
                // The info text is placed at the head node, or at the dragon node for a dragon
                // boss.
                GameObject go = m_animationViewer.GetNodeObjByName(IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
                int layer = Global.LAYER_MYSELF;

                if (!ActorIsMySelf())
                    layer = Global.LAYER_ENEMY;

                // Info text id 6 is the one shown when an offset happens.
                GlobalFunction.CreateAndShowBattleInfoText(go, string.Empty, 6, layer);
                bOffset = true;

                BufferOffsetTrigger(attacker);

                // data is dereferenced here and below, so callers must pass actor data.
                if (data.battleDetail != null)
					data.battleDetail.dodge++;
                return 0;
            }
        }

        // Shields absorb only when the attack data allows it.
        if (data.canShield == 1)
        {
            damage = FixByShield(damage);
        }

        // HP-change buffs see the values before and after the hit, before the avoid-death or 0
        // floor below applies.
        float lastHp = m_currentHp;

        m_currentHp -= damage;

        BufferCareHpChangeBuffer(lastHp, m_currentHp);

        // Uses the private field, so it is null unless the BattleDetail property has already been
        // read.
        if (battleDetail != null)
            battleDetail.damageReduction += (initialDamage - damage);

        // Only attacks from another layer add threat, so friendly damage does not redirect the AI.
        if (m_aiManager && data.m_layer != gameObject.layer)
        {
            m_aiManager.RefreshThreatList(damage, attacker);
        }

        // The cast cuts off fractions. Example: 0.9 damage records 0, and the melee rebound check
        // below then does not fire.
        LAST_DAMAGE = (int)damage;

        if (data.canReboundDamage == 1 && LAST_DAMAGE > 0 && attacker != null && attackType == PublicAttribute.AttackType.Melee)
        {
            BufferMeleeDamageTrigger(attacker);
        }

        // Only damage from player-tagged attackers adds to the battle damage total.
        if (attacker != null && attacker.tag == Global.TAG_MYSELF && BattleScene.Active)
        {
            BattleScene.Active.BattleDamage += damage;
        }

        // Listeners get the damage after shields, before HP is held at 1 or floored at 0.
        m_eventManager.RespondEvent(EventManager.Event_Type.ActorOnApplyDamage, damage);

        // The avoid-death hold is checked before the 0 floor, so such a hit leaves exactly 1 HP.
        if (isNeedAvoidDie == 1 && m_currentHp <= 0)
        {
            m_currentHp = 1;
        }
        if (m_currentHp <= 0)
        {
            m_currentHp = 0;
            // In the first tutorial battle the player's base stays at 0 HP without dying.
            if (!(Tutorial.IsFirstBattle() && gameObject.tag == Global.TAG_BASE))
            {
                ProcessTryToDie();
            }
        }

        // Returns the damage after shields, even when HP was held at 1 or floored at 0.
        return damage;
    }

    /// <summary>
    /// Instant kill that ignores HP, with the same ended-battle and hurt-immunity gates as damage.
    /// Bases are never killed this way.
    /// </summary>
    public void OnApplyToDie(Actor attacker, ActorData data)
    {
        if (BattleScene.Active && BattleScene.Active.BattleHasEnded())
        {
            return;
        }

        if (ReadyToDie == false)
        {
            m_ShowHpTime = m_MaxShowHpTime;
        }

        if (m_hurtManager && m_state == Actor_State.HURT)
        {
            if (!(m_applyFlyOrUpFrame == Time.frameCount && (m_hurtManager.CurType == HurtManager.HurtType.KnockFlyOrBack || m_hurtManager.CurType == HurtManager.HurtType.KnockUp)))
            {
                bool result = m_hurtManager.CurrTypeIsAvoidDamage();
                if (result)
                {
                    return;
                }
            }
        }


        // Uses the two base tags directly, the same ones IsBaseActor checks.
        if (gameObject.tag != Global.TAG_BASE && gameObject.tag != Global.TAG_ENEMY_BASE)
        {
            m_currentHp = 0;
            ProcessTryToDie();
        }
    }


    /// <summary>
    /// Heals up to the buff-adjusted MAX_HP. attacker must not be null when an event manager
    /// exists.
    /// </summary>
    public void OnApplyCure(float cure, Actor attacker)
    {
        if (m_eventManager)
        {
            m_eventManager.RespondEvent(EventManager.Event_Type.BeCure, attacker.gameObject);
        }

        m_currentHp += cure;

        // The cap uses MAX_HP at this moment. Example: HP 900 healed by 300 with a maximum of 1000
        // ends at 1000.
        if (m_currentHp > MAX_HP)
        {
            m_currentHp = MAX_HP;
        }
    }

    public bool ApplyParalyze(float paralyzeTime, Actor attacker)
    {
        // m_hurtManager is checked first because GotoHurt uses it without a check.
        if (m_hurtManager && GotoHurt(HurtManager.HurtType.Paralyze, paralyzeTime))
        {
            return true;
        }
        return false;
    }

    public bool ApplyStun(float stunTime, Actor attacker, Actor accepter)
    {
        if (m_hurtManager && GotoHurt(HurtManager.HurtType.Stun, stunTime))
        {
            // Buffs hear about the stun only when it actually took effect.
            BufferCareEntryHurtManager(Buffer.BufferHurtManagerCard.STUN, attacker);
            if (m_eventManager)
            {
                // The stun event carries the accepter's object, not the attacker's.
                m_eventManager.RespondEvent(EventManager.Event_Type.BeStun, accepter.gameObject);
            }
            return true;
        }
        return false;
    }

    public bool ApplyDread(float dreadTime, Actor attacker, Actor accepter)
    {
        if (m_hurtManager && GotoHurt(HurtManager.HurtType.Dread, dreadTime))
        {
            BufferCareEntryHurtManager(Buffer.BufferHurtManagerCard.Dread, attacker);
            if (m_eventManager)
            {
                // The dread event fires only when an attacker was given, and it carries the
                // accepter's object.
                if (attacker != null)
                {
                    m_eventManager.RespondEvent(EventManager.Event_Type.BeDread, accepter.gameObject);
                }
            }
            return true;
        }
        return false;
    }

    public void ApplyFreeze()
    {
        // Freeze takes no duration. When it takes effect, the flash colour is flagged for removal.
        if (m_hurtManager && GotoHurt(HurtManager.HurtType.Freeze, null))
        {
            SetFlashColorNeedRemove();
        }
    }

    public bool AppplyFreezeHit(float freezeTime, Actor attacker)
    {
        if (m_hurtManager && GotoHurt(HurtManager.HurtType.FreezeHit, freezeTime))
        {
            return true;
        }
        return false;
    }

    public bool AppplyFreezKneeHit(float freezeTime, Actor attacker)
    {
        if (m_hurtManager && GotoHurt(HurtManager.HurtType.FreezKneeHit, freezeTime))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Pushes away from the attacker: horizontal is scaled along the flat direction and vertical
    /// goes straight up. The parameters are kept so that a lethal hit can re-apply the knock in
    /// ProcessTryToDie.
    /// </summary>
    public void ApplyKnockFlyOrBack(float horizontalValue, float verticalValue, float downValue, Actor attacker)
    {
        if (m_hurtManager)
        {
            KnockForce force = new KnockForce();
            force.attack = attacker.gameObject;
            // Direction from the attacker to this actor. Example: with this actor at (3,0,4) from
            // the attacker and a horizontal value of 2, the push is (1.2, vertical, 1.6).
            Vector3 recoil = -(attacker.Position - Position).normalized;
            recoil = new Vector3(recoil.x * horizontalValue, verticalValue, recoil.z * horizontalValue);
            force.upForce = recoil;
            Vector3 down = new Vector3(0, downValue, 0);
            force.downForce = down;
            if (GotoHurt(HurtManager.HurtType.KnockFlyOrBack, force))
            {
                if (m_eventManager)
                {
                    m_eventManager.RespondEvent(EventManager.Event_Type.BeKnockFlyOrBack, attacker.gameObject);
                }

                // Stored only when the knock took effect, together with this frame number, for the
                // same-frame immunity skip.
                m_applyFlyOrUpFrame = Time.frameCount;
                m_applyFlyOrUpHorizontalValue = horizontalValue;
                m_applyFlyOrUpVerticalValue = verticalValue;
                m_applyFlyOrUpDownValue = downValue;
                m_applyFlyOrUpAttacker = attacker;

                BufferCareEntryHurtManager(Buffer.BufferHurtManagerCard.KnockFlyOrBack, attacker);
            }
        }
    }

    public void ApplyKnockUp(float horizontalValue, float verticalValue, float downValue, Actor attacker)
    {
        if (m_hurtManager)
        {
            KnockForce force = new KnockForce();
            force.attack = attacker.gameObject;
            Vector3 recoil = -(attacker.Position - Position).normalized;
            recoil = new Vector3(recoil.x * horizontalValue, verticalValue, recoil.z * horizontalValue);
            force.upForce = recoil;
            Vector3 down = new Vector3(0, downValue, 0);
            force.downForce = down;
            // Unlike ApplyKnockFlyOrBack, no event is raised for a knock-up.
            if (GotoHurt(HurtManager.HurtType.KnockUp, force))
            {
                m_applyFlyOrUpFrame = Time.frameCount;
                m_applyFlyOrUpHorizontalValue = horizontalValue;
                m_applyFlyOrUpVerticalValue = verticalValue;
                m_applyFlyOrUpDownValue = downValue;
                m_applyFlyOrUpAttacker = attacker;

                BufferCareEntryHurtManager(Buffer.BufferHurtManagerCard.KnockUp, attacker);
            }
        }
    }

    /// <summary>
    /// If the actor died from a knock flight, it is removed at once; otherwise removal waits for
    /// the death animation's length.
    /// </summary>
    private void Die()
    {
        if (m_state != Actor_State.DIE)
        {
            // ChangeState allows DIE while paused, so death goes ahead during a pause.
            ChangeState(Actor_State.DIE);

            if (m_isFlyOrBackToDie == true)
            {
                DestroySelf();
            }
            else
            {
                m_actionManager.Play(Global.ActionDie);
                // Removal is timed by the death clip's length.
                Invoke("DestroySelf", m_actionManager.GetActionLength(Global.ActionDie));
            }
        }
    }

    public void SkipPrepare()
    {
        m_eventManager.ActionOver -= DoActionOver;
    }

    public void SetDelayShow(float time, string action)
    {
        // Counts down only while paused, as PreUpdateCondition shows.
        m_delayPrepareTime = time;
        m_showAction = action;
    }

    /// <summary>
    /// Zeroes the root-motion tracking and skips one ProcessAniOffset step, so the next clip's
    /// starting offset does not jump the body.
    /// </summary>
    public void ResetSkillOffset()
    {
        m_moveZValue = 0.0f;
        actionOffsetIgnoreFlag = true;
    }

    public void BattleShow(string action)
    {
        m_showAction = action;
        BattleShow();
    }

    public void SetShowAction(string action)
    {
        m_showAction = action;
    }

    /// <summary>
    /// Only unit and enemy actors, plus the lord model, play show actions. Win and lose starts
    /// queue their loop clip, and prepare clips return to a looping idle.
    /// </summary>
    public void BattleShow()
    {
        if (tag == Global.TAG_MYSELF || tag == Global.TAG_ENEMY || IsLordModle == true)
        {
            if (!string.IsNullOrEmpty(m_showAction))
            {
                //if Hero use skill then win action will end by Section_Over event
                StartAnimtionRigibodyMove(m_AnimtionRigibodyMoveByForce, true);
                // A fresh root-motion base is taken first so the show clip's offset starts from
                // zero.
                m_actionManager.Play(m_showAction);
                if (m_showAction == Global.ActionWinStart)
                {
                    m_actionManager.PlayQueuedLoop(Global.ActionWinLoop);
                }
                else if (m_showAction == Global.ActionLoseStart)
                {
                    m_actionManager.PlayQueuedLoop(Global.ActionLoseLoop);
                }
                else if (m_showAction == Global.ActionPrepare1 || m_showAction == Global.ActionPrepare2)
                {
                    m_actionManager.PlayQueuedLoop(Global.ActionIdle);
                }
                
            }
        }
    }

    public void SetActionDelayShow(string action)
    {
        m_showAction = action;
        // The show plays at the next section end, and DoActionSectionOver then removes itself, so
        // it runs once.
        m_eventManager.ActionSectionOver += DoActionSectionOver;
    }

    private void DoActionOver(object param)
    {

        string action = (string)param;
        if (action == Global.ActionDie)
        {
            m_eventManager.ActionOver -= DoActionOver;
            DestroySelf();
        }
        else if (action == Global.ActionPrepare1 || action == Global.ActionPrepare2)
        {
            m_eventManager.ActionOver -= DoActionOver;
            m_actionManager.PlayLoop(Global.ActionIdle);
        }
    }

    private void DoActionSectionOver(object param)
    {
        BattleShow();
        m_eventManager.ActionSectionOver -= DoActionSectionOver;
    }

    /// <summary>
    /// Returns the actor to the spawner pool: poses are reset to frame 0, the die event fires, and
    /// the object is deactivated rather than destroyed.
    /// </summary>
    public void DestroySelf()
    {
        // Poses are rewound before idle starts so the pooled mesh is back at frame 0.
        ResetAnimations();
        m_actionManager.PlayLoop(Global.ActionIdle);
        // ActorDie fires here a second time, at removal, after the one ProcessTryToDie raised at
        // death.
        m_eventManager.RespondEvent(EventManager.Event_Type.ActorDie, this);
        HideFootMark();

        GlobalFunction.DestroyAnimEffects(this);
        if (Spawner.Active)
        {
            Spawner.Active.UnitDestroy(this);
            Spawner.Active.ResetPoolStatus(tag, m_spawnerIndex, m_spawnerPoolIndex);
        }
        // Deactivating rather than destroying keeps the object for reuse, and the m_isStart guard
        // then skips Start's one-time setup when it returns.
        gameObject.SetActive(false);
    }

    public void ResetAnimations()
    {
        // m_meshObject must exist. Each animation state is rewound and the pose is sampled in
        // turn.
        Animation meshAnimation = m_meshObject.GetComponent<Animation>();
        if (meshAnimation)
        {
            foreach (AnimationState state in meshAnimation)
            {
                state.time = 0.0f;
                meshAnimation.Sample();
            }
        }
    }
    private void SkillUpdate()
    {
        if (m_SkillManager)
        {
            m_SkillManager.SkillUpdate();
        }
    }

    private void SkillFixedUpdate()
    {
        // Facing the target also points the straight-line move at it, so the move follows the
        // target.
        if (m_IsLookAtTarget && m_aiManager && m_aiManager.CurrentSkillTarget)
        {
            Vector3 pos = m_aiManager.GetCurrentSkillTargetPostion();
            LookAtTarget(pos);
            m_RigibodyMoveVector3 = transform.forward;
        }

        if (m_RigibodyMove)
        {
            // Moves on the ground plane only; y is zeroed both on the position and on the step.
            Vector3 thisPos = rigidbody.position;
            thisPos.y = 0;
            // Example: speed 6, damp 0.5 and a 0.02 second step move 0.06 along the vector.
            Vector3 dis = m_RigibodyMoveVector3 * m_RigibodyMoveSpeed * m_dampScal * Time.fixedDeltaTime;
            dis.y = 0.0f;
            rigidbody.MovePosition(thisPos + dis);
        }
        else if (m_AnimtionRigibodyMove && m_AniRgbObj)
        {
            ProcessAniOffset();
        }
    }

    /// <summary>
    /// Turns the animated z change of attack_offset into body motion, either by force or by direct
    /// move. The sign is reversed because the offset node's local z runs against the forward
    /// direction.
    /// </summary>
    private void ProcessAniOffset()
    {
		if(actionOffsetIgnoreFlag)
		{
			actionOffsetIgnoreFlag = false;
			return;
		}
        if (m_AniRgbObj)
        {
            // Each step starts from the current position, not from the recorded base.
            m_lastAniPos = Position;
            float z = m_AniRgbObj.transform.localPosition.z;

            // Distance is the node's z change since the last step. Example: z going from 0.3 to
            // 0.5 gives 0.2.
            float distance = z - m_moveZValue;
            m_moveZValue = z;
            if (m_AnimtionRigibodyMoveByForce)
            {
                // Example: a 0.1 z change gives a force of 40 backwards along transform.forward.
                rigidbody.AddForce(-400 * transform.forward * distance);
            }
            else
            {
                // That 0.2 moves the body 0.2 against transform.forward, and y is then set to 0 to
                // keep it on the ground plane.
                Vector3 thisPos = m_lastAniPos - transform.forward * distance;
                thisPos.y = 0;
                rigidbody.MovePosition(thisPos);
            }
        }
    }

    public void ClearRigibodyAddForce()
    {
        // Removes velocity built up by the force mode of ProcessAniOffset.
        rigidbody.velocity = new Vector3(0, 0, 0);
    }

	void LookAtTarget(Vector3 targetPos)
	{
		Vector3 nowPos = Position;
		Vector3 dir = targetPos - nowPos;
        if (dir != Vector3.zero)
        {
            // The slerp factor is angular speed times the step and is not clamped: 240 at 0.02 s
            // gives 4.8, which Slerp treats as 1, so the turn is instant.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), ANGULAR_SPEED * Time.fixedDeltaTime);
            // Pitch is removed after turning, so targets above or below do not tilt the body.
            FixRotation();
        }
	}

	public void RotateTarget(Vector3 targetPos)
	{
		// Turns at once, then clears the pitch.
		transform.LookAt(targetPos);
		FixRotation();
	}

    private void SkillLateUpdate()
    {
    }

    private void HurtUpdate()
    {
        if (m_hurtManager)
        {
            m_hurtManager.HurtUpdate();
        }
    }

    private void HurtFixedUpdate()
    {
    }

    private void HurtLateUpdate()
    {
        if (m_hurtManager)
        {
            m_hurtManager.HurtLateUpdate();
        }
    }

    private void DieUpdate()
    {
    }

    private void DieFixedUpdate()
    {
    }

    private void DieLateUpdate()
    {
    }

    private void ControlUpdate()
    {
    }

    public void ChangeMaterial(int id)
    {

        // Out-of-range ids and null entries are ignored.
        if(m_selectedMaterial != null && (id >= 0) && (id < m_selectedMaterial.Count))
        {
            Material fightingMaterial = m_selectedMaterial[id];
            if (fightingMaterial != null)
            {
                SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer mesh in meshes)
                {
                    // Only the main skinned mesh named by the animation viewer gets the new
                    // material.
                    if (m_animationViewer.m_mainSkinMeshRender == mesh.gameObject)
                    {
                        mesh.renderer.material = fightingMaterial;
                    }
                }
            }
        }
    }

    public void ShowFootMark()
    {
        if (m_enemyMark)
        {
            m_enemyMark.SetActive(true);
        }
    }

    public float GetActorApertureScale()
    {
        VelbeRio.Table.Tab_UnitAttribute attr = VelbeRio.Table.TableManager.GetUnitAttributeByID(m_unitAttributId);
        if (attr != null)
        {
            // DBSaveId selects a scale per block of five ids. Ids outside 1 to 35, or a missing
            // table row, give 1.
            switch (attr.DBSaveId)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    return DataTables.GameConst.DwarfApertureScale;
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    return DataTables.GameConst.MageApertureScale;
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    return DataTables.GameConst.ShadowApertureScale;
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                    return DataTables.GameConst.GunLanceApertureScale;
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                    return DataTables.GameConst.CatapultApertureScale;
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                    return DataTables.GameConst.KnightApertureScale;
                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                    return DataTables.GameConst.DragonApertureScale;
            }
        }
        return 1f;
    }

    public void HideFootMark()
    {
        if (m_enemyMark)
        {
            m_enemyMark.SetActive(false);
        }
    }

    private void FlashUpdate()
    {
        if (m_flashRemainTime > 0.0f)
        {
            m_flashRemainTime -= Time.deltaTime;

            if (m_flashRemainTime <= 0.0f)
            {
                ClearFlash();
            }
            else
            {
                // Writes the colour into the first material of each skinned mesh every frame until
                // the timer runs out.
                SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (SkinnedMeshRenderer mesh in meshes)
                {
                    // Only materials whose shader has _AttackColor are tinted.
                    if (mesh.renderer.materials[0].HasProperty("_AttackColor"))
                    {
                        mesh.renderer.materials[0].SetColor("_AttackColor", m_flashColor);
                    }
                }
            }
        }
    }

    public void ClearFlash()
    {
        SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer mesh in meshes)
        {
            if (mesh.renderer.material.HasProperty("_AttackColor"))
            {
                mesh.renderer.material.SetColor("_AttackColor", Color.black);
            }
        }
        // Resetting the level lets ordinary hit flashes work again.
        m_flashLevel = 0;
        m_flashRemainTime = 0.0f;
    }

    private void CheckBoss()
    {
        m_isBoss = GlobalFunction.IsBoss(m_unitAttributId);
    }

    public bool IsBoss()
    {
        return m_isBoss;
    }


    private void CheckElite()
    {
        VelbeRio.Table.Tab_UnitAttribute attributeTab = VelbeRio.Table.TableManager.GetUnitAttributeByID(m_unitAttributId);
        if (attributeTab != null)
        {
            VelbeRio.Table.Tab_NpcUnitSetting npc = VelbeRio.Table.TableManager.GetNpcUnitSettingByID(attributeTab.IsNpc);
            // Elite means the NPC setting's HpBarType is 1.
            if (npc != null && npc.HpBarType == 1)
            {
                m_isElite = true;
            }
            else
            {
                m_isElite = false;
            }
        }
        else
        {
            m_isElite = false;
        }
    }

	public bool IsElite()
	{
		return m_isElite;
	}

    private void UpdateHp()
    {
        // A bar is made once, and only for battle units that are not a boss, hero, god or base;
        // those use other HUD elements.
        if (m_hpObject == null && m_isBattleActor && !IsBoss() && !m_isHero && !m_isGod && !IsBaseActor())
        {
            // Without a battle scene this returns before the timer decrement at the end.
            if (BattleScene.Active == null)
            {
                Debug.Log("BattleScene.Active == null");
                return;
            }

            if (BattleScene.Active && BattleScene.Active.HpPanel == null)
            {
                BattleScene.Active.HpPanel = Instantiate(Resources.Load("SlgRes/SlgResMode/UI_RES/UI_Panel_HP") as GameObject) as GameObject;
            }

            // The bar prefab depends on the layer: the player layers get the myself bar, and the
            // enemy layers get boss, elite or plain, first match wins.
            if ((gameObject.layer == Global.LAYER_MYSELF || gameObject.layer == Global.LAYER_MYSELF_SPECIAL))
            {
                m_hpObject = NGUITools.AddChild(BattleScene.Active.HpPanel, Resources.Load("SlgRes/SlgResMode/UI_RES/UI_HP_Myself") as GameObject, false);
            }
            else if ((gameObject.layer == Global.LAYER_ENEMY || gameObject.layer == Global.LAYER_ENEMY_SPECIAL))
            {
                if (IsBoss())
                {
                    m_hpObject = NGUITools.AddChild(BattleScene.Active.HpPanel, Resources.Load("SlgRes/SlgResMode/UI_RES/UI_HP_Boss") as GameObject, false);
                }

                if (m_hpObject == null && IsElite())
                {
                    m_hpObject = NGUITools.AddChild(BattleScene.Active.HpPanel, Resources.Load("SlgRes/SlgResMode/UI_RES/UI_HP_Elite") as GameObject, false);
                }

                if (m_hpObject == null)
                {
                    m_hpObject = NGUITools.AddChild(BattleScene.Active.HpPanel, Resources.Load("SlgRes/SlgResMode/UI_RES/UI_HP_Enemy") as GameObject, false);
                }
            }

            // Actors on any other layer get no bar, and creation is tried again on each frame.
            if(m_hpObject != null)
            {
                // The bar prefab must carry an ActorListener.
                m_hpObject.GetComponent<ActorListener>().SetActor(gameObject);
                m_hpSlider = m_hpObject.GetComponentInChildren<UISlider>();
                if (m_hpSlider && m_animationViewer)
                {
                    m_headObj = m_animationViewer.GetNodeObjByName(IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
                }
                // Elites start with their bar visible for a set time.
                if (IsElite())
                {
                    m_ShowHpTime = DataTables.GameConst.EliteHpStartShowTime;
                }
            }
            
        }

        if (m_hpSlider)
        {
			// Bosses always show the bar; other actors show it only while the bar flag allows and
			// the show timer is positive.
			if (!BattleScene.Active.BattleHasEnded() && m_headObj != null && (IsBoss() || ( BattleScene.Active == null || BattleScene.Active.IsShowHpBar ) && m_ShowHpTime > 0f))
            {
                m_hpObject.transform.rotation = UnityEngine.Camera.main.transform.rotation;

                Vector3 pos = m_headObj.transform.position;

                // Moves the bar 20% of the way from the head towards the camera so that it draws
                // in front of the model.
                m_hpObject.transform.position = pos + (UnityEngine.Camera.main.transform.position - pos) * 0.2f;

                if (!m_hpObject.activeSelf)
                {
                    m_hpObject.SetActive(true);
                }
                // Uses the buffed MAX_HP, so a max-HP buff shortens the fill for the same HP.
                m_hpSlider.sliderValue = (float)(HP / MAX_HP);
            }
            else
            {
                if (m_hpObject.activeSelf)
                {
                    m_hpObject.SetActive(false);
                }
            }
        }
        m_ShowHpTime -= Time.deltaTime;
    }

	public void HideHp()
	{
		if (m_hpObject != null)
		{
			m_hpObject.SetActive(false);
		}
		// Zeroing the timer keeps a non-boss bar hidden until the next hit restarts it.
		m_ShowHpTime = 0;
	}

    public bool ActorIsMySelf()
    {
        // Side is judged by layer here, and the special player layer counts as myself.
        return (gameObject.layer == Global.LAYER_MYSELF || gameObject.layer == Global.LAYER_MYSELF_SPECIAL);
    }

    private void DampUpdate()
    {
        // A speed buff cancels any hit slow right away.
        if (BufferCareSpeed())
        {
            m_slowRemainTime = 0;
            m_isDamp = false;
            return;
        }

		// A three-phase speed curve over downTime+lastTime+upTime: a linear drop from 1 to
		// SlowScale, a hold, then a linear rise back to 1. Example: times 0.1, 0.2, 0.1 with scale
		// 0.2 give 0.6 at 0.05 s in.
		if (m_slowRemainTime > 0)
		{
            float downTime = GetDampParam().SlowDownTime;
            float lastTime = GetDampParam().SlowLastTime;
            float upTime = GetDampParam().SlowUpTime;
            float totalTime = downTime + lastTime + upTime;
            float endScale = GetDampParam().SlowScale;

            m_slowRemainTime -= Time.deltaTime;

            // The phase is chosen by remaining time, which counts down from the total.
            if (m_slowRemainTime >= lastTime + upTime)
            {
                float curTime = totalTime - m_slowRemainTime;
                float a = (endScale - 1) / downTime;
                float b = 1.0f;
                float curScale = a * curTime + b;

                m_actionManager.SetAnimationSpeed(ActionData.Type.Skill, curScale);
				m_dampScal = curScale;
                m_isDamp = true;
            }
            else if (m_slowRemainTime < lastTime + upTime && m_slowRemainTime >= upTime)
            {
                m_actionManager.SetAnimationSpeed(ActionData.Type.Skill, endScale);
				m_dampScal = endScale;
                m_isDamp = true;
            }
            else if (m_slowRemainTime < upTime && m_slowRemainTime >= 0.0f)
            {
                float curTime = totalTime - m_slowRemainTime;
                float a = (1 - endScale) / upTime;
                // Chosen so that the curve reaches 1 exactly at totalTime: b equals 1 minus a
                // times totalTime.
                float b = 1 - a * totalTime;
                // Example: with times 0.1, 0.2 and 0.1 and a scale of 0.2, a is 8 and b is -2.2,
                // giving 0.6 at 0.35 seconds in and 1 at 0.4.
                float curScale = a * curTime + b;

                m_actionManager.SetAnimationSpeed(ActionData.Type.Skill, curScale);
				m_dampScal = curScale;
                m_isDamp = true;
            }
            else
            {
                // Reached once the timer drops below 0, which ends the slow.
                stopDamp();
            }
        }
        else
        {
            stopDamp();
        }
    }

    public void stopDamp()
    {
        // The animation speed is reset only if DampUpdate changed it.
        if (m_isDamp)
        {
            m_actionManager.SetAnimationSpeed(ActionData.Type.Skill, 1.0f);
        }
        m_dampScal = 1;
        m_isDamp = false;
    }

    public void FlashActor(object param)
    {
        // Hit flashes run only when the high-effect setting is on.
        if (GlobalFunction.IsNeedHightEffect())
        {
            if (m_flashLevel <= 1)
            {
                GameObject attack = (GameObject)param;
                // The level is not raised, so later hits keep restarting the timer.
                m_flashRemainTime = DataTables.GameConst.HitFlashTime;
                m_flashColor = DataTables.GameConst.HitFlashColor;
            }
        }
    }

    public void FlashActorWithColor(string colorName, float flashTime)
    {
        Color color = Color.black;
        // Looks up the colour field on GameConst by name through reflection; an unknown name gives
        // a null field and throws.
        color = (Color)DataTables.GameConst.GetType().GetField(colorName).GetValue(DataTables.GameConst);
        m_flashColor = color;
        m_flashRemainTime = flashTime;
        // Level 2 blocks ordinary hit flashes until ClearFlash or RemoveFlashColor resets the
        // level.
        m_flashLevel = 2;
    }

    /////////技能替换颜色通知，使普通击中时的变色失效/////////
    public bool IsNeedRemoveFlashColor()
    {
        return m_isNeedRemove;
    }

    public void RemoveFlashColor()
    {
        if (m_isNeedRemove)
        {
            // A tiny remaining time makes the next FlashUpdate clear the colour, instead of doing
            // it here.
            m_flashRemainTime = 0.001f;
            m_isNeedRemove = false;
            m_flashLevel = 0;
        }
    }

    public void SetFlashColorNeedRemove()
    {
        m_isNeedRemove = true;
    }

    public void ScaleActor(float scale)
    {
    }

    private void ActorBeHit(object param)
    {
        GameObject attack = (GameObject)param;

        // Each be-hit event asks the hurt manager for a Hit reaction, passing the attacker's
        // object.
        GotoHurt(HurtManager.HurtType.Hit, attack);
    }

    public void ActorBeTinyHit(object param, string param1, string param2)
    {
        FlashActor(param);
        TinyHitParam tinyParam = new TinyHitParam();
        tinyParam.attack = (GameObject)param;
        // A param2 of "1" means the actor does not turn to face the attacker; any other value
        // means it does.
        if (param2.Equals("1"))
        {
            tinyParam.isNeedFaceObj = false;
        }
        else
        {
            tinyParam.isNeedFaceObj = true;
        }
        // When param1 does not parse, the force is 0.
        float.TryParse(param1, out tinyParam.force); 

        GotoHurt(HurtManager.HurtType.TinyHit, tinyParam);
    }

    /// <summary>
    /// Restarts the full damp timer on each skill hit, unless it was switched off.
    /// </summary>
    public void SlowAttackAnimSpeed(object param)
    {
        if (m_slowRemainFlag)
        {
            float downTime = GetDampParam().SlowDownTime;
            float lastTime = GetDampParam().SlowLastTime;
            float upTime = GetDampParam().SlowUpTime;

            m_slowRemainTime = downTime + lastTime + upTime;
        }
    }

	public void CloseSlowAttackAnimSpeed()
	{
		m_slowRemainFlag = false;
	}

	public void OpenSlowAttackAnimSpeed()
	{
		m_slowRemainFlag = true;
	}

    public void PlaySFX(object param)
    {
		// Plays the clip as a positional sound at the actor, passing the boss flag through.
		GlobalFunction.GetSoundManager().PlaySoundEffect((string)param, Position, false, IsBoss());
    }

    public void PlaySFX2D(object param)
    {
        GlobalFunction.GetSoundManager().PlaySoundEffect((string)param);
    }

    //////////////////////////////////////SKILL////////////////////////
    public SkillManager.UseSkillResult UseCommandSkill(int id, Actor target, bool needPublicCd = true)
    {
        // Dying or hurt actors cannot start a command skill.
        if (ReadyToDie || m_state == Actor_State.HURT)
        {
            return SkillManager.UseSkillResult.SKILL_DISABLE;
        }
        SkillManager.UseSkillResult result = m_SkillManager.UseCommandSkill(id, target, needPublicCd);

        if (result == SkillManager.UseSkillResult.SKILL_USE_OK)
        {
            m_eventManager.RespondEvent(EventManager.Event_Type.ActorOnUseSkill, id);
            // Entering SKILL subscribes the SkillOver and SkillStop handlers.
            ChangeState(Actor_State.SKILL);
        }
        return result;
    }

    public SkillManager.UseSkillResult UseSkill(int id, Actor target)
    {
        // This overload always applies the public cooldown.
        return UseSkill(id, target, true);
    }

    public SkillManager.UseSkillResult UseSkill(int id, Actor target, bool isNeedPublicCd, bool ignoreCurCD = false)
    {
        if (ReadyToDie || m_state == Actor_State.HURT)
        {
            return SkillManager.UseSkillResult.SKILL_DISABLE;
        }
        SkillManager.UseSkillResult result = m_SkillManager.UseSkill(id, target, isNeedPublicCd, ignoreCurCD);

        if (result == SkillManager.UseSkillResult.SKILL_USE_OK)
        {
            m_eventManager.RespondEvent(EventManager.Event_Type.ActorOnUseSkill, id);
            ChangeState(Actor_State.SKILL);
        }
        return result;
    }

    public SkillManager.UseSkillResult CanUseSkill(int id)
    {
        // Unlike UseSkill, this check does not look at the HURT state.
        if (ReadyToDie)
        {
            return SkillManager.UseSkillResult.SKILL_DISABLE;
        }
        SkillManager.UseSkillResult result = m_SkillManager.CanUseSkill(id);
        return result;
    }

    public void StopCurActiveSkill()
    {
        m_SkillManager.StopCurrentSkill();
    }

    public int GetCurActiveSkillID()
    {
        return m_SkillManager.GetCurrentSkillId();
    }

    /// <summary>
    /// Removes both skill handlers before returning to AI, so that a late SkillStop does not run
    /// after SkillOver.
    /// </summary>
    private void SkillOver(object param)
    {
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillOver, this);
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillStop, this);

        m_animationViewer.DisactiveAllWeaponBox();
        m_animationViewer.ClearLoopEffect();
        m_animationViewer.ClearBladeTrail();
        ClearAutoSkillState();
        EnterMainState();
    }

    /// <summary>
    /// Cleans up like SkillOver but leaves the blade trail and does not change state on its own.
    /// </summary>
    private void SkillStop(object param)
    {
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillOver, this);
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.SkillStop, this);

        m_animationViewer.DisactiveAllWeaponBox();
        m_animationViewer.ClearLoopEffect();
        ClearAutoSkillState();
    }

    public void CloseAllWeaponBox()
    {
        if (m_animationViewer != null)
        {
            m_animationViewer.DisactiveAllWeaponBox();
        }
    }

    ////////////////////////HURT//////////////////////
    private bool GotoHurt(HurtManager.HurtType type, object param)
    {
        // While casting a rigid-body skill, hurt reactions other than Freeze are refused.
        if (m_state == Actor_State.SKILL)
        {
            if (m_SkillManager)
            {
                if (m_SkillManager.IsCurSkillIsRigidBody() && type != HurtManager.HurtType.Freeze)
                {
                    // skill is rigidbody not do hurt,
                    return false;
                }
            }
        }

        // BattleScene.Active is used without a null check, so any hurt needs an active battle
        // scene.
        if (BattleScene.Active.IsGamePause())
        {
            return false;
        }

        // The hurt manager decides whether the reaction takes, and only then does the state
        // change.
        if (m_hurtManager.OnEventHurt(type, param))
        {
            ChangeState(Actor_State.HURT);
            return true;
        }
        return false;
    }

    private void HurtStop(object param)
    {
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.HurtOver, this);
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.HurtStop, this);

        // After the battle ends, the actor plays its show clip instead of returning to AI.
        if (BattleScene.Active && BattleScene.Active.BattleHasEnded())
        {
            BattleShow();
            return;
        }

        EnterMainState();
    }

    /// <summary>
    /// The handlers are removed only when a transition actually happens. If EnterMainState is
    /// refused, for example while paused, the handlers stay for the next HurtOver.
    /// </summary>
    public void HurtOver(object param)
    {
        // The parameter arrives boxed as an int and is cast back to the hurt type.
        HurtManager.HurtType type = (HurtManager.HurtType)(int)param;
        if (type == HurtManager.HurtType.KnockFlyOrBackToDie ||
            type == HurtManager.HurtType.KnockUpToDie)
        {
            Die();
            m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.HurtOver, this);
            m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.HurtStop, this);
        }
        else if (BattleScene.Active && BattleScene.Active.BattleHasEnded())
        {
            BattleShow();
            m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.HurtOver, this);
            m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.HurtStop, this);
        } else if (EnterMainState())
        {
            m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.HurtOver, this);
            m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.HurtStop, this);
        }               
    }

    ////////////////////////END/////////////////////
    public bool HasDebuffType(int debuffTypeId)
    {
		return false;
    }

    /// <summary>
    /// Refused while paused, except for DIE. It first runs the exit steps of the old state, then
    /// the entry steps of the new one, and sets m_state last so that entry code still sees the old
    /// state.
    /// </summary>
    private bool ChangeState(Actor_State state)
    {
        if (BattleScene.Active && BattleScene.Active.IsGamePause() && state != Actor_State.DIE)
        {
            return false;
        }

        switch (m_state)
        {
            case Actor_State.BORN:
                {
                }
                break;
            case Actor_State.AI:
                {
                    if (m_aiManager)
                    {
                        if (state == Actor_State.DIE)
                        {
                            // Death interrupts the AI and movement outright; other exits only
                            // suspend them so that they can resume later.
                            m_aiManager.Interrput();
                        }
                        else
                        {
                            m_aiManager.Suspend();
                        }
                    }

                    if (m_movementManager)
                    {
                        if (state == Actor_State.DIE)
                        {
                            m_movementManager.Interrupt();
                        }
                        else
                        {
                            m_movementManager.Suspend();
                        }
                    }
                }
                break;
            case Actor_State.SKILL:
                {
                    // Any exit from SKILL, including into HURT or DIE, cancels the current skill
                    // and resets the hit slow and root-motion tracking.
                    m_SkillManager.StopCurrentSkill();
                    stopDamp();
					OpenSlowAttackAnimSpeed();
                    CloseAllWeaponBox();
                    ClearMoveZValue();
                }
                break;
            case Actor_State.HURT:
                {
                    if (state != Actor_State.HURT && state != Actor_State.DIE)
                    {
                    }
                }
                break;
            case Actor_State.DIE:
                {
                }
                break;
            case Actor_State.CONTROL:
                {
                    m_movementManager.Suspend();
                }
                break;
            default:
                break;
        }

        // Records the state being left, which GetActorLastState returns.
        m_lastState = m_state;

        switch (state)
        {
            case Actor_State.BORN:
                {
                }
                break;
            case Actor_State.AI:
                {
                    if (m_aiManager)
                    {
                        m_aiManager.Resume();
                    }
                    if (m_movementManager)
                    {
                        // A controlled hero with no stick input is told to idle before movement
                        // resumes, so that it does not continue an old path.
                        if (PlayerControl && m_ControlHeroSpeed == Vector2.zero)
                        {
                            m_movementManager.StayIdle(float.PositiveInfinity);
                        }
                        m_movementManager.Resume();
                    }
                    RigibodyConstaint_Freeze_Normal();
                }
                break;
            case Actor_State.SKILL:
                {
                    if (m_movementManager != null)
                    {
                        m_movementManager.Suspend();
                    }

                    if (m_eventManager != null)
                    {
                        // SkillOver and SkillStop remove these subscriptions again through
                        // RemoveObjEventFromType.
                        m_eventManager.SkillOver += SkillOver;
                        m_eventManager.SkillStop += SkillStop;
                    }

                    RigibodyConstaint_Freeze_Normal();
                }
                break;
            case Actor_State.HURT:
                {
                    if (m_movementManager)
                    {
                        // Dread lets the actor keep moving while hurt; every other hurt type stops
                        // movement.
                        if (m_hurtManager.CurType == HurtManager.HurtType.Dread)
                        {
                            m_movementManager.Resume();
                        }
                        else
                        {
                            m_movementManager.Suspend();
                        }
                    }

                    // HurtOver and HurtStop remove these subscriptions through
                    // RemoveObjEventFromType.
                    m_eventManager.HurtOver += HurtOver;
                    m_eventManager.HurtStop += HurtStop;
                }
                break;
            case Actor_State.DIE:
                {
                    RigibodyConstaint_Freeze_Normal();
                }
                break;
            case Actor_State.CONTROL:
                {
                    // CONTROL resumes movement and suspends the AI, so both managers must exist.
                    m_movementManager.Resume();
                    m_aiManager.Suspend();
                    RigibodyConstaint_Freeze_Normal();
                }
                break;
            default:
                break;
        }

        m_state = state;
        return true;
    }

    public void RigibodyConstaint_Freeze_Normal()
    {
        if (rigidbody)
        {
            // Bases are fully pinned. Other actors may slide on x and z but never leave the ground
            // or tip over.
            if (IsBaseActor())
            {
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX |
                    RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ |
                    RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            }
            else
            {
                rigidbody.constraints = RigidbodyConstraints.FreezePositionY |
                RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            }
        }
    }

    public void RigibodyConstaint_Freeze_Fly()
    {
		if (rigidbody)
		{
            if (IsBaseActor())
            {
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX |
                    RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ |
                    RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            }
            else
            {
                // Frees y so that knocked actors can leave the ground.
                rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            }
		}
    }

    public Actor_State GetActorState()
    {
        return m_state;
    }

	/// <summary>
	/// State held before the last successful ChangeState.
	/// </summary>
	private Actor_State m_lastState = Actor_State.BORN;

	public Actor_State GetActorLastState()
	{
		return m_lastState;
	}
    public void ControlHeroMove()
    {
        // A hurt actor is not pulled out into CONTROL.
        if (m_state != Actor_State.HURT)
        {
            ChangeState(Actor_State.CONTROL);
        }
    }

    public bool EnterMainState()
    {
        // Returns false when ChangeState refuses, for example while paused.
        return ChangeState(Actor_State.AI);
    }

    public void ClearAllBuffer()
    {
        foreach (Buffer b in m_buffList)
        {
            if (b != null)
            {
                b.Destroy();
            }
        }

        foreach (Buffer b in m_passivityBuffList)
        {
            if (b != null)
            {
                b.Destroy();
            }
        }

        m_buffList.Clear();
        m_passivityBuffList.Clear();
    }

    /// <summary>
    /// Returns null while dying, when the buffer row or sender is missing, when the model has no
    /// matching node, or when the group is immune. Within a group, a higher priority replaces the
    /// old buff, equal priority refreshes only when SamePriorityRefresh is 1, and lower priority is
    /// rejected.
    /// </summary>
    public Buffer AddBuffer(int bufferId, GameObject Sender, ActorData actorData)
    {
        if (ReadyToDie)
        {
            return null;
        }
        VelbeRio.Table.Tab_Buffer bufferData = DataTables.GetBufferData(bufferId);
        if (null == bufferData || null == Sender)
        {
            return null;
        }

        // The buff component attaches to the first model node named by the buff's NodeName.
        List<GameObject> nodeList = null;
        if (m_animationViewer != null)
        {
            nodeList = m_animationViewer.GetNodeListByName(bufferData.NodeName);
        }

        if (null == nodeList || nodeList.Count <= 0)
        {
            return null;
        }

        bool isInvalidBuff = false;
        for (int i = 0; i < m_InvalidBufferGroupIds.Count; ++i)
        {
            if (m_InvalidBufferGroupIds[i] == bufferData.BuffGroupID)
            {
                isInvalidBuff = true;
            }
        }
        
        isInvalidBuff = isInvalidBuff || BufferCareImmuneGroupIdBuff(bufferData.BuffGroupID);
        
        if(isInvalidBuff)
        {
            GameObject go = m_animationViewer.GetNodeObjByName(IsDragonBoss ? Global.NodeDragonNum : Global.NodeHeadName);
            int layer = Global.LAYER_MYSELF;

            if (!ActorIsMySelf())
                layer = Global.LAYER_ENEMY;

            // Info text id 5 is the one shown when a buff is blocked.
            GlobalFunction.CreateAndShowBattleInfoText(go, string.Empty, 5, layer);
            return null;
        }

        // The sender may be an actor or a bullet.
        Actor Sender_Actor = Sender.GetComponent<Actor>();
        Bullet Sender_Buller = Sender.GetComponent<Bullet>();

        // A sender that is neither an actor nor a bullet falls back to the owner in actorData, so
        // actorData must not be null in that case.
        if (Sender_Actor == null && Sender_Buller == null)
        {
            Sender_Actor = actorData.m_ownerActor;
            if (Sender_Actor == null)
            {
                return null;
            }
        }

        // Missing actor data is built from the sending actor, or taken from the bullet.
        if (actorData == null)
        {
            if (Sender_Actor != null)
            {
                actorData = GlobalFunction.CreateActorData(Sender_Actor, null, Global.INVALID_SKILL_ID, 0);
            }
            else if (Sender_Buller != null)
            {
                actorData = Sender_Buller.GetActorData();
            }
        }

        GameObject attachNode = nodeList[0];
        int groupId = bufferData.BuffGroupID;
        int priority = bufferData.Priority;

        Buffer added_Buffer = null;
        // The first existing buff with the same group decides the outcome, and no later one is
        // looked at.
        foreach (Buffer buffer in m_buffList)
        {
            if (null != buffer && buffer.BUFFER_GROUP_ID == groupId)
            {
                // Example: existing priority 1 and new priority 2 replace the old buff; existing 2
                // and new 1 are rejected.
                if (buffer.PRIORITY < bufferData.Priority)
                {
                    buffer.Destroy();
                    // Removing inside the foreach is safe only because the method returns straight
                    // away.
                    m_buffList.Remove(buffer);

                    added_Buffer = attachNode.AddComponent<Buffer>();
                    added_Buffer.InitBuffer(bufferId, this, Sender, actorData, attachNode);
                    m_buffList.Add(added_Buffer);
                    // The replacement path returns here without the HP clamp further down.
                    added_Buffer.AddBufferSuceefull();
                    return added_Buffer;
                }
                else if (buffer.PRIORITY == bufferData.Priority )
                {
                    if (bufferData.SamePriorityRefresh == 1)
                    {
                        buffer.BufferRefreshTime();
                        return buffer;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        added_Buffer = attachNode.AddComponent<Buffer>();
        added_Buffer.InitBuffer(bufferId, this, Sender, actorData, attachNode);
        m_buffList.Add(added_Buffer);
        added_Buffer.AddBufferSuceefull();

        // A newly added buff can lower MAX_HP, so HP is clamped to the new maximum.
        if (HP > MAX_HP)
        {
            HP = MAX_HP;
        }

        return added_Buffer;
    }

    public void SetBufferOverByBufferType(Buffer.BufferCareType type)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer temp = m_buffList[i];
            // The lifetime is zeroed rather than removing the buff, so it ends through its own
            // expiry.
            if (temp.GetBufferCareType() == type)
            {
                temp.ZeroBufferLifeTime();
            }
        }
    }

    public void DelBufferFromList(Buffer delBuffer)
    {
        // Removes the reference only; the component is not destroyed here.
        m_buffList.Remove(delBuffer);
    }

    public void RemoveBufferWithGroupId(int GroupId)
    {
        // Matches are collected first and removed after the loop, so the index walk is not
        // disturbed.
        List<Buffer> delList = new List<Buffer>();

        for (int i = 0; i < m_buffList.Count; ++i)
        {
            if (m_buffList[i] != null && m_buffList[i].BUFFER_GROUP_ID == GroupId)
            {
                delList.Add(m_buffList[i]);
                m_buffList[i].Destroy();
            }
        }

        for (int i = 0; i < delList.Count; i++)
        {
            m_buffList.Remove(delList[i]);
        }

        // Removing a max-HP buff can leave HP above the new maximum, hence the clamp.
        if (HP > MAX_HP)
        {
            HP = MAX_HP;
        }
    }

    public bool CheckHaveGourpIdBuffer(int GroupId)
    {
        List<Buffer> delList = new List<Buffer>();

        for (int i = 0; i < m_buffList.Count; ++i)
        {
            if (m_buffList[i] != null && m_buffList[i].BUFFER_GROUP_ID == GroupId)
            {
                return true;
            }
        }
        return false;
    }

    public void DotDetonateEffect(int groupId)
    {
        for (int i = 0; i < m_buffList.Count; i++)
        {
            Buffer buffer = m_buffList[i];

            if (buffer != null && buffer.BUFFER_GROUP_ID == groupId)
            {
                buffer.DotDetonateEffect();
            }
        }
    }


    public void RemoveBufferWithSubType(int subType)
    {
        List<Buffer> delList = new List<Buffer>();

        for (int i = 0; i < m_buffList.Count; ++i)
        {
            // The sub type is compared as an int. No HP clamp follows, unlike removal by group.
            if (m_buffList[i] != null && (int)m_buffList[i].BUFFER_SUB_TYPE == subType)
            {
                delList.Add(m_buffList[i]);
                m_buffList[i].Destroy();
            }
        }

        for (int i = 0; i < delList.Count; i++)
        {
            m_buffList.Remove(delList[i]);
        }
    }

    /// <summary>
    /// Sums each buff's bonus onto the base value. Example: base 100 with buffs giving +20 and -5
    /// returns 115.
    /// </summary>
    public float GetAttribute(float baseValue, ActorAttribute type)
    {
        float ValueExtra = 0;

        foreach (Buffer b in m_buffList)
        {
            if (b != null)
            {
                // Every buff sees the same base value, so bonuses add up rather than compound.
                ValueExtra += b.ProcessBufferCareAttribute(baseValue, type);
            }
        }

        float resultValue = baseValue + ValueExtra;

        return resultValue;
    }

    /// <summary>
    /// Buffs absorb in list order; once the damage reaches 0, the remaining shields are not used.
    /// </summary>
    public float FixByShield(float damage)
    {
        float _damage = damage;

        foreach (Buffer b in m_buffList)
        {
            if (b != null)
            {
                // Each buff receives the damage left over after the earlier ones.
                _damage = b.ProcessBufferCareShield(_damage);
                if (_damage <= 0)
                {
                    break;
                }
            }
        }

        return _damage;
    }

    public void BufferMeleeHitTrigger(Actor hitActor)
    {
        // These trigger methods call the matching handler on every non-null buff in list order;
        // the ones returning bool stop at the first buff that returns true.
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareMeleeHit(this, hitActor);
            }
        }
    }

    public void BufferMeleeDamageTrigger(Actor attackActor)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareMeleeDamage(this, attackActor);
            }
        }
    }

    public void BufferCritTrigger(Actor hitActor)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareCrit(this, hitActor);
            }
        }
    }

    public void BufferDieTrigger()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareActorDie(this);
            }
        }
    }

    public void BufferDodgeTrigger(Actor attackActor)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareActorDodge(this, attackActor);
            }
        }
    }

    public void BufferOffsetTrigger(Actor attackActor)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareActorOffset(this, attackActor);
            }
        }
    }

    public void BufferUserCommondSkillTrigger()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareActorUseCommondSkill(this);
            }
        }
    }

    public void BufferUserAutoSkillTrigger()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareActorUseAutoSkill(this);
            }
        }
    }

    public bool BufferCareAutoSkillCd(int skillId)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                if (buffer.ProcessBufferCareAutoSkillCd(skillId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void BufferCareUnitCreate(Actor createActor)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareActorCreate(createActor);
            }
        }
    }

    public void BufferCareUnitDead(Actor deadActor)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.ProcessBufferCareActorDead(deadActor);
            }
        }
    }

    public bool BufferCareImmuneGroupIdBuff(int groupId)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null && buffer.BufferCareImmuneGroupIdBuff(groupId))
            {
                return true;
            }
        }
        return false;
    }

    public void BufferCareVampire(float damage)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.BufferCareVampire(damage);
            }
        }
    }

    public void BufferCareWeaponBoxOrBulletHit(Actor hurtActor)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer temp = m_buffList[i];
            if(temp != null)
            {
                temp.BufferCareWeaponBoxOrBulletHit(hurtActor);
            }
        }
    }

    /// <summary>
    /// Only the first buff that returns true gets to set fixCostSp.
    /// </summary>
    public bool BufferCareSkillCostSp(int costSp, ref int fixCostSp)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];

            if (buffer != null && buffer.BufferCareSkillCostSp(costSp, ref fixCostSp))
            {
                return true;
            }
        }
        return false;
    }

    public void BufferCareEntryHurtManager(Buffer.BufferHurtManagerCard type, Actor AttackActor)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.BufferCareEntryHurtManager(type, AttackActor);
            }
        }
    }

    public void BufferCareAddGroupIdBuffer(int groupId, Actor sender)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.BufferCareAddGroupIdBuffer(groupId, sender);
            }
        }
    }

    public void BufferCareHpChangeBuffer(float lastHp, float curHp)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.BufferCareHpChangeBuffer(lastHp, curHp);
            }
        }
    }

    public void BufferCareDoFunction(int functionId)
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                buffer.BufferCareDoFunction(functionId);
            }
        }
    }

    public bool BufferCareSpeed()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                if (buffer.BufferCareSpeed())
                    return true;
            }
        }
        return false;
    }

    public bool BufferCareGod()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                if (buffer.IsBufferCareGod())
                    return true;
            }
        }
        return false;
    }

    public bool BufferCareVanish()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                if (buffer.IsBufferCareVanish())
                    return true;
            }
        }
        return false;
    }

    public bool BufferCareStopAutoSkillCd()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                if (buffer.IsBufferCareStopAutoSkillCDUpdate())
                    return true;
            }
        }
        return false;
    }

    public bool BufferCareDread()
    {
        for (int i = 0; i < m_buffList.Count; ++i)
        {
            Buffer buffer = m_buffList[i];
            if (buffer != null)
            {
                if (buffer.IsBufferCareDread())
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With 0 as the base, the result is only the summed buff bonus.
    /// </summary>
    public float CountBufferCriticalRatio()
    {
        //first param will not call 
        float result = GetAttribute(0.0f, ActorAttribute.CRITICAL_RATIO);
        return result;
    }

    public float CountBufferCriticalDamageRatio()
    {
        //first param will not call 
        float result = GetAttribute(0.0f, ActorAttribute.CRITICAL_DAMAGE_RATIO);

        return result;
    }

    public float CountBufferOffsetRatio()
    {
        //first param will not call 
        float result = GetAttribute(0.0f, ActorAttribute.OFFSET_RATIO);

        return result;
    }

    public float CountBufferDodgeRatio()
    {
        //first param will not call 
        float result = GetAttribute(0.0f, ActorAttribute.DODGE_RATION);

        return result;
    }

    //----------------------缩放相关--------------------------
    public void SetScale(float scale, float time)
    {
        // The timer always restarts at 10 seconds.
        m_finalScale = scale;
        m_timeScale = 10.0f;
    }

    public void ScaleUpdate()
    {
        //时间已经到达
        if (m_timeScale <= 0)
        {
            return;
        }

        m_timeScale -= Time.deltaTime;

        //最后一帧重置到原始值
        if (m_timeScale <= 0f)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            m_finalScale = 1f;
            return;
        }

        // Example: m_speedScale 0.5 and a target of 2 grow from 1 to 2 in two seconds, hold until
        // the timer drops below 1, shrink to 1.5 in the last second, and then snap back to 1.
        if (m_timeScale >= 1f)
        {
            float newScale = transform.localScale.y + m_speedScale * Time.deltaTime;

            if (newScale > m_finalScale)
            {
                newScale = m_finalScale;
            }

            transform.localScale = new Vector3(newScale, newScale, newScale);
        }
        else
        {
            float newScale = transform.localScale.y - m_speedScale * Time.deltaTime;

            if (newScale < 1f)
            {
                newScale = 1f;
            }

            transform.localScale = new Vector3(newScale, newScale, newScale);
        }
    }

    /// <summary>
    /// Does nothing if dead or mid knock-flight, so that freezing cannot stop a body in the air.
    /// Otherwise it stops movement and animation and pins the rigidbody.
    /// </summary>
    public void FreezeBegin()
    {
        switch (m_state)
        {
            case Actor_State.BORN:
                {
                }
                break;
            case Actor_State.AI:
                {
                    // Only in AI is the AI manager suspended.
                    m_aiManager.Suspend();
                }
                break;
            case Actor_State.SKILL:
                {
                }
                break;
            case Actor_State.HURT:
                {
                    if (m_hurtManager.CurType == HurtManager.HurtType.KnockFlyOrBack ||
                        m_hurtManager.CurType == HurtManager.HurtType.KnockFlyOrBackToDie)
                    {
                        return;
                    }
                }
                break;
            case Actor_State.DIE:
                {
                    return;
                }
            default:
                break;
        }

        if (m_movementManager)
        {
            m_movementManager.Suspend();
        }
        // The action manager must exist; animation pauses in every state that reaches this point.
        m_actionManager.Suspend();
        // All axes are pinned, unlike the ground constraints that ChangeState sets.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionX |
                                RigidbodyConstraints.FreezePositionZ |
                                RigidbodyConstraints.FreezePositionY |
                                RigidbodyConstraints.FreezeRotationX |
                                RigidbodyConstraints.FreezeRotationY |
                                RigidbodyConstraints.FreezeRotationZ;
        m_isFreeze = true;
    }

	/// <summary>
	/// Runs once per death and must keep this order: counters and events first, then
	/// death-triggered buffs before the buffs are cleared, then battle-end checks. A pending knock
	/// is re-applied last so that the hurt manager can switch to its to-die version.
	/// </summary>
	public void ProcessTryToDie()
	{
		// ReadyToDie guards the whole body, so a second lethal hit does nothing.
		if (!ReadyToDie)
		{
			ReadyToDie = true;

			StopLoopSfx();

			if (Spawner.Active)
			{
				Spawner.Active.CalcActorCount(tag, m_spawnerIndex);
			}
            if (tag == Global.TAG_MYSELF && m_isHero == false)
            {
                // Non-hero units take one off their troop slot count; slot 0 and any other slot
                // raise different UI events.
                TroopInfo.GetMyselfTroopData().m_ArmyUnitMap[m_spawnerIndex].num -= 1;
                // m_spawnerIndex must be present in the troop's army unit map.
                if (m_spawnerIndex == 0)
                {
                    DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleUnit1Minus, 1);
                }
                else
                {
                    DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleUnit2Minus, 1);
                }
                DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleMyselfMinus, 1);
            }
            else if (tag == Global.TAG_ENEMY && m_isHero == false)
            {
                TroopInfo.GetEnemyTroopData().m_ArmyUnitMap[m_spawnerIndex].num -= 1;
                if (m_spawnerIndex == 0)
                {
                    DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleEnemy1Minus, 1);
                }
                else
                {
                    DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleEnemy2Minus, 1);
                }
                DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleOpponentMinus, 1);
            }
			//触发角色死亡事件
			BufferDieTrigger();

			ClearAllBuffer();

			if (m_movementManager)
			{
				// The nav agent stops and no longer moves or turns the transform, so the body
				// stays where it fell.
				m_movementManager.m_navMeshAgent.Stop();

				m_movementManager.m_navMeshAgent.updatePosition = false;
				m_movementManager.m_navMeshAgent.updateRotation = false;
			}

			if (m_actionManager)
			{
				// The action manager is resumed so that the death or knock clip can play even if
				// it was suspended.
				m_actionManager.Resume();
			}

			m_eventManager.RespondEvent(EventManager.Event_Type.ActorDie, this);

            if (m_isHero)
            {
                if (tag == Global.TAG_MYSELF)
                {
                    // When the player's hero dies, the control pad is switched off.
                    Spawner.Active.MySelfHeroIsDie = true;
                    DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleMyselfMinus, 1);
                    UiBattleScene.Active.SetControlPadState(false);
                }
                else
                {
                    Spawner.Active.EnemyHeroIsDie = true;
                    DataManager.Active.TriggerEvent(DataManager.DataEventType.BattleOpponentMinus, 1);
                }
            }

            if (BattleScene.Active)
            {
                // BattleEnds receives the tag, position and hero flag, and the actor is then
                // removed from the scene's lists.
                BattleScene.Active.BattleEnds(tag, Position, m_isHero);
                BattleScene.Active.RemoveActorObj(gameObject, this);

                BattleScene.Active.CheckActorCareUnitDead(this);
            }

			// The stored knock goes through GotoHurt again.
			if (m_hurtManager.CurType == HurtManager.HurtType.KnockFlyOrBack)
			{
				ApplyKnockFlyOrBack(m_applyFlyOrUpHorizontalValue, m_applyFlyOrUpVerticalValue, m_applyFlyOrUpDownValue, m_applyFlyOrUpAttacker);
			}

			if (m_hurtManager.CurType == HurtManager.HurtType.KnockUp)
			{
				ApplyKnockUp(m_applyFlyOrUpHorizontalValue, m_applyFlyOrUpVerticalValue, m_applyFlyOrUpDownValue, m_applyFlyOrUpAttacker);
			}
		}
	}

    /// <summary>
    /// Restores the normal constraints even while paused, but resumes the managers only when the
    /// game is not paused.
    /// </summary>
    public void FreezeEnd()
    {
        if (!m_isFreeze)
        {
            return;
        }

        RigibodyConstaint_Freeze_Normal();

        m_isFreeze = false;

        if (BattleScene.Active && BattleScene.Active.IsGamePause())
        {
            return;
        }

        switch (m_state)
        {
            case Actor_State.BORN:
                {
                }
                break;
            case Actor_State.AI:
                {
                    m_aiManager.Resume();
                    m_movementManager.Resume();
                }
                break;
            case Actor_State.SKILL:
                {
                }
                break;
            case Actor_State.HURT:
                {
                }
                break;
            case Actor_State.DIE:
                {
                }
                break;
            default:
                break;
        }

        // Movement and animation resume in every state, including DIE.
        if (m_movementManager)
        {
            m_movementManager.Resume();
        }
        m_actionManager.Resume();
    }

    public DampParam GetDampParam()
    {
        switch (m_weaponDamp)
        {
            case GlobalConst.DampType.SlashDamp:
                {
                    dampParam.SlowDownTime = DataTables.GameConst.SlashSlowDownTime;
                    dampParam.SlowLastTime = DataTables.GameConst.SlashSlowLastTime;
                    dampParam.SlowScale = DataTables.GameConst.SlashSlowScale;
                    dampParam.SlowUpTime = DataTables.GameConst.SlashSlowUpTime;
                }
                break;
            case GlobalConst.DampType.SmashDamp:
                {
                    dampParam.SlowDownTime = DataTables.GameConst.SmashSlowDownTime;
                    dampParam.SlowLastTime = DataTables.GameConst.SmashSlowLastTime;
                    dampParam.SlowScale = DataTables.GameConst.SmashSlowScale;
                    dampParam.SlowUpTime = DataTables.GameConst.SmashSlowUpTime;
                }
                break;
        }

        return dampParam;
    }

    /// <summary>
    /// Adds each hit, scaled by the per-type adjust, and returns true each time the running total
    /// crosses the threshold, keeping the overflow. Example: threshold 500 with 300 and 300 returns
    /// true once and leaves 100.
    /// </summary>
    public bool AddBeHitHp(float hitHp, PublicAttribute.AttackType type)
    {
        // The type adjust scales each hit. Example: 200 with a ratio of 0.5 adds 300.
        float adjustRatio = PublicAttribute.GetThresholdAdjustRatioByType(this, type);
        m_beHitHp += hitHp * (1.0f + adjustRatio);
        if (m_beHitHp >= m_thresholdHp)
        {
            m_beHitHp -= m_thresholdHp;
            return true;
        }
        return false;
    }

    public void CleanBeHitHp()
    {
        m_beHitHp = 0;
    }

    public void FixRotation()
    {
        // Only the pitch is cleared; yaw and roll stay as they are.
        Vector3 angles = transform.eulerAngles;
        angles.x = 0.0f;
        transform.eulerAngles = angles;
    }

    //拉条消耗
    public float GetSpRecoverPerHit(float hitSp)
    {
        float result = 0;
        // Buffs see the inspector per-hit value, and their sum is added to hitSp. Example: hitSp 2
        // plus buffs giving 1 returns 3.
        foreach (Buffer b in m_buffList)
        {
            if (null != b)
            {
                result += b.ProcessBufferCareActorSpAdd(Editor_spRecoverPerHit);
            }
        }
        return hitSp + result;
    }

    public float GetSpRecoverPerBeat(float beatSp)
    {
        float result = 0;
        foreach (Buffer b in m_buffList)
        {
            if (null != b)
            {
                result += b.ProcessBufferCareActorSpAdd(Editor_spRecoverPerBeat);
            }
        }

        return beatSp + result;
    }

    public bool HasVanishBuff()
    {
        return BufferCareVanish();
    }

    public bool HasVanishBuff(Actor actor)
    {
        //同一阵营则无效
        if (actor.tag == tag)
        {
            return false;
        }

        return BufferCareVanish();
    }

    /// <summary>
    /// Up to five tries: towards the target, away from it, then three random points. It takes the
    /// first NavMesh sample farther than minDistance from here. A failed sample gives an infinite
    /// position, which the check filters out.
    /// </summary>
    public void Teleport(float walkRadius, float minDistance)
    {
        int typeIndex = 0;
        for (int i = 0; i < 5; ++i)
        {
            // Without an AI manager, no attempt is made.
            if (m_aiManager != null)
            {
                Actor target = m_aiManager.CUR_TARGET;
                Vector3 randomPoint = UnityEngine.Random.insideUnitSphere * walkRadius;
                // The first two tries go exactly walkRadius towards and then away from the target;
                // without a target, all five tries are random.
                if ((typeIndex < 2) && (target != null))
                {
                    if (typeIndex == 0)
                    {
                        randomPoint = target.transform.position - this.transform.position;
                    }
                    else if (typeIndex == 1)
                    {
                        randomPoint = this.transform.position - target.transform.position;
                    }

                    randomPoint = randomPoint.normalized;
                    randomPoint = randomPoint * walkRadius;
                }

                randomPoint = randomPoint + this.transform.position;

                // 判断最近的位置是否可达  
                NavMeshHit hit;
                // Area mask 1 limits sampling to the first NavMesh area.
                NavMesh.SamplePosition(randomPoint, out hit, walkRadius, 1);
                Vector3 newPos = hit.position;
                ++typeIndex;

                // Example: with minDistance 2, a sample 1.5 away is refused and the next try runs.
                if (newPos.x != float.PositiveInfinity && Vector3.Distance(newPos, transform.position) > minDistance)
                {
                    transform.position = newPos;
                    // Targets are dropped after teleporting so the AI picks again from the new
                    // spot.
                    m_aiManager.ClearAllTargets();
                    break;
                }
            }
        }
    }
	// 玩家基地角色呐喊
	public void PlayerLordBattleHorn()
	{
		m_actionManager.Play(Global.ActionLordBattleHorn);
        // Ladder battles get the horn clip but no opening bubble.
        if (!Spawner.Active || !Spawner.Active.IsLadderBattle)
        {
            CreateBubble(true, 0);
        }
	}
    
	public void HideBubble()
	{
		// Resets the cooldown, so the next random bubble waits a full period.
		m_lastLordDialogTime = 0.0f;
		m_isLordDialogNeedDisapear = false;
		//气泡消失
		if (m_LordDialogAnimation != null)
		{
			m_LordDialogAnimation.Play("ItemBubble_Disappear");
		}
	}

	private void CreateBubble ( bool isBenginBattle , float sliderValue )
	{
		// Made once per actor: the player base gets the myself dialog, and any other tag gets the
		// enemy one.
		if (m_LordDialogObj == null)
		{
			if (gameObject.tag == Global.TAG_BASE)
			{
				m_LordDialogObj = Instantiate(UnityEngine.Resources.Load("NGUI/Dynamic/BattleDialog_MySelf")) as GameObject;
			}
			else
			{
				m_LordDialogObj = Instantiate(UnityEngine.Resources.Load("NGUI/Dynamic/BattleDialog_Enemy")) as GameObject;
			}
            m_LordDialogLab = m_LordDialogObj.GetComponent<WalnutUiStructure>().GetObj<UILabel>("label");
            m_LordDialogBg = m_LordDialogObj.GetComponent<WalnutUiStructure>().GetObj<UISprite>("bg");
            m_LordDialogAnimation = m_LordDialogObj.transform.FindChild("Child").animation;
            m_LordDialogObj.transform.forward = UnityEngine.Camera.main.transform.forward;
		}

        // Placed at the head node once per call; AiBaseUpdate later only turns it to face the
        // camera.
        Vector3 bubblePos = m_animationViewer.GetNodeObjByName(Global.NodeHeadName).transform.position;

        m_LordDialogObj.transform.position = bubblePos;
		m_LordDialogPos = bubblePos;

		// Battle-start text comes from a SpeechBubble in the children, or a fixed string in the
		// first tutorial battle. Without a SpeechBubble, the label keeps its old text.
		if (isBenginBattle)
		{
            SpeechBubble bubble = GetComponentInChildren<SpeechBubble>();

            if (bubble != null)
            {
                if (Tutorial.IsFirstBattle())
                {
                    m_LordDialogLab.text = Global.GetString(29023);
                }
                else
                {
                    m_LordDialogLab.text = bubble.GetBattleLanguage();
                }
            }
		}
		else
		{
            // Otherwise SlgManager picks the string id from the battle rate.
            m_LordDialogLab.text = Global.GetString(SlgManager.GetBattleSceneLordBubble(sliderValue));
		}
        Vector2 labelSize = m_LordDialogLab.relativeSize;
        // Sizes the background to the label's height plus a 20-unit margin.
        m_LordDialogBg.transform.localScale = new Vector3(m_LordDialogBg.transform.localScale.x, labelSize.y * m_LordDialogLab.transform.localScale.y + 20, 1);
		m_LordDialogObj.SetActive(true);
        m_LordDialogAnimation.Play("ItemBubble_Appear");
	}

	public void CreateIndicator(bool myself)
	{
		heroIndicator = null;

		GameObject prefab = null;

		GameObject head = m_animationViewer.GetNodeObjByName(Global.NodeHeadName);

		if (myself)
		{
			// Ladder battles use the arena version of the player's hero marker.
			if(Spawner.Active.IsLadderBattle)
				prefab = Resources.Load("Art/Indicator_SelfHero_Arena") as GameObject;
			else
				prefab = Resources.Load("Art/Indicator_SelfHero") as GameObject;
		}
		else
		{
			prefab = Resources.Load("Art/Indicator_EnemyHero") as GameObject;
		}

		if (prefab != null)
		{
			heroIndicator = Instantiate(prefab) as GameObject;
			if (heroIndicator != null && head != null)
			{
				Transform modelTransform = heroIndicator.transform;
				modelTransform.parent = head.transform;

				modelTransform.localPosition = Vector3.zero;
				modelTransform.localRotation = Quaternion.identity;

				// Takes the head's layer so that the same camera draws it.
				heroIndicator.layer = head.layer;
			}
		}

	}

	/// <summary>
	/// Hides the hero marker while the skill marker is shown, reusing one skill marker instance per
	/// actor.
	/// </summary>
	public void CreateSkillIndicator(int skillId)
	{
		if (heroIndicator != null)
		{
			NGUITools.SetActiveSelf(heroIndicator, false);
		}

		GameObject skillIndicatorPrefab = null;
		// Only myself and enemy tags get a prefab; any other tag shows nothing.
		if (tag == Global.TAG_MYSELF)
		{
			skillIndicatorPrefab = Resources.Load("NGUI/Dynamic/BattleSkill_Indicator") as GameObject;
		}
		else if (tag == Global.TAG_ENEMY)
		{
			skillIndicatorPrefab = Resources.Load("NGUI/Dynamic/BattleSkill_Indicator_Enemy") as GameObject;
		}
		GameObject head = m_animationViewer.GetNodeObjByName(Global.NodeHeadName);
		VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(skillId);
		if(skillData != null && skillIndicatorPrefab != null)
		{
			if(skillIndicator == null)
				skillIndicator = Instantiate(skillIndicatorPrefab) as GameObject;
			if (skillIndicator != null && head != null)
			{
				Transform modelTransform = skillIndicator.transform;
				modelTransform.parent = head.transform;
				modelTransform.localPosition = Vector3.zero;
				modelTransform.localRotation = Quaternion.identity;
				skillIndicator.layer = head.layer;
                GlobalFunction.ChangeSpriteAtlas(modelTransform.FindChild("Child/SkillIcon").GetComponent<UISprite>(), skillData.Icon);
                // m_myHero must be set to read the skill level.
                modelTransform.FindChild("Child/Lv").GetComponent<UILabel>().text = string.Format(Global.GetString(20947), m_myHero.GetHeroSkillLevel(skillId));
                ActiveAnimation.Play(modelTransform.FindChild("Child").animation, "ItemBubble_Appear", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
				// Start time for the auto-hide in IndicatorUpdate.
				skillIndicatorShowTime = Time.time;
				canHideIndicator = false;
				GlobalFunction.ProductAnimEffectToObj(gameObject, 616);
			}
		}

	}

	public void HideSkillIndicator()
	{
        if (skillIndicator != null)
        {
            // The disappear clip disables the marker at its end rather than destroying it, so
            // CreateSkillIndicator can reuse it.
            ActiveAnimation.Play(skillIndicator.transform.FindChild("Child").animation, "ItemBubble_Disappear", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);
        }

        if (heroIndicator != null)
        {
            NGUITools.SetActiveSelf(heroIndicator, true);
        }
	}

    private BattleDetail battleDetail = null;
    public BattleDetail BattleDetail
    {
        // Looked up once from the battle scene and then cached; a null result is looked up again
        // on the next read.
        get {
            if (battleDetail == null)
            {
                battleDetail = GetBattleDetailByActor();
            }
            return battleDetail;
        }
        set{
            battleDetail = value;
        }
    }

    private BattleDetail GetBattleDetailByActor()
    {
        if (BattleScene.Active)
        {
            return BattleScene.Active.GetBattleDetailByActor(this);
        }
        return null;
    }

    public void DebugTrack(string trackInfo)
    {
    }

    /// <summary>
    /// NPC units use level-table values times a coefficient, with level capped by the limits below.
    /// Heroes read their own battle stats. Other units add the hero's army bonus, scaled by a
    /// per-job percentage. Defence and ratio columns are stored as percentages. Returns 0 for an
    /// unknown unit.
    /// </summary>
    public float GetBaseAttributeValue(ActorAttribute type)
    {
        VelbeRio.Table.Tab_UnitAttribute unitAttribute = VelbeRio.Table.TableManager.GetUnitAttributeByID(m_id);

        if (unitAttribute != null)
        {
            VelbeRio.Table.Tab_PublicAttribute publicAttribute = VelbeRio.Table.TableManager.GetPublicAttributeByID(unitAttribute.PublicAttribute);
            VelbeRio.Table.Tab_NpcUnitSetting npc = null;
            int hpNpcLv = 0;
            int powerNpcLv = 0;
            // An IsNpc value above 0 is the NPC setting id.
            if (unitAttribute.IsNpc > 0)
            {
                npc = VelbeRio.Table.TableManager.GetNpcUnitSettingByID(unitAttribute.IsNpc);
                if (m_npcPointLv <= 0)
                {
                    m_npcPointLv = unitAttribute.Point;
                }
                // Example: point level 10 with 2 extra levels and a limit of 11 gives level 11.
                hpNpcLv = m_npcPointLv + npc.HpExtraLv;
                powerNpcLv = m_npcPointLv + npc.PowerExtraLv;

                if (hpNpcLv > npc.HpLvLimit)
                {
                    hpNpcLv = npc.HpLvLimit;
                }

                if (powerNpcLv > npc.PowerLvLimit)
                {
                    powerNpcLv = npc.PowerLvLimit;
                }
            }

            switch (type)
            {
                case ActorAttribute.ATTACK:
                    {
                        if (npc != null)
                        {
                            // NPC attack is the level table value times the coefficient. Example:
                            // base 300 times 1.5 gives 450.
                            return VelbeRio.Table.TableManager.GetNpcUnitAttributeByID(powerNpcLv).BasePower * npc.PowerCoefficient;
                        }
                        else if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_Attack);
                        }
                        else
                        {
                            int job = VelbeRio.Table.TableManager.GetUnitAttributeByID(m_id).DBSaveId;
                            VelbeRio.Table.Tab_JobCoefficient jobAttribute = VelbeRio.Table.TableManager.GetJobCoefficientByID(job);
                            float ap = m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_AP);
                            float rate = jobAttribute.ModifiedAP / 100.0f;
                            // Example: Power 100, AP 50, ModifiedAP 40 gives 100 + 50 × 0.4 = 120.
                            return unitAttribute.Power + ap * rate;
                        }
                    }
                case ActorAttribute.MAX_HP:
                    {
                        if (npc != null)
                        {
                            return VelbeRio.Table.TableManager.GetNpcUnitAttributeByID(hpNpcLv).BaseHp * npc.HpCoefficient;
                        }
                        else if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_MaxHp);
                        }
                        else
                        {
                            int job = VelbeRio.Table.TableManager.GetUnitAttributeByID(m_id).DBSaveId;
                            VelbeRio.Table.Tab_JobCoefficient jobAttribute = VelbeRio.Table.TableManager.GetJobCoefficientByID(job);
                            float sta = m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_STA);
                            float rate = jobAttribute.ModifiedSTA / 100.0f;
                            // Same as attack, with STA. Example: Hp 1000, STA 200 and ModifiedSTA
                            // 50 give 1100.
                            return unitAttribute.Hp + sta * rate;
                        }
                    }
                case ActorAttribute.THRESHOLD:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_threshold);
                        }
                        else
                        {
                            // There is no NPC branch here. Example: a table value of 25 gives 0.25
                            // plus the army bonus.
                            return (publicAttribute.Threshold / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_threshold);
                        }
                    }
                case ActorAttribute.ATTACK_MELEE_DEFINE:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_DefMelee);
                        }
                        else
                        {
                            return (publicAttribute.DefPhyMelee / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefMelee);
                        }
                    }
                case ActorAttribute.ATTACK_RANGE_DEFINE:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_DefRange);
                        }
                        else
                        {
                            return (publicAttribute.DefPhyRange / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefRange);
                        }
                    }
                case ActorAttribute.ATTACK_MAGIC_DEFINE:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_DefMagic);
                        }
                        else
                        {
                            return (publicAttribute.DefMagic / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_DefMagic);
                        }
                    }
                case ActorAttribute.CRITICAL_RATIO:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_CritRate);
                        }
                        else
                        {
                            return (publicAttribute.CritRate / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_CritRate);
                        }
                    }
                case ActorAttribute.CRITICAL_DAMAGE_RATIO:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_CritDamage);
                        }
                        else
                        {
                            return (publicAttribute.CritDamage / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_CritDamage);
                        }
                    }
                case ActorAttribute.OFFSET_RATIO:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_Offset);
                        }
                        else
                        {
                            return (publicAttribute.Offset / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_Offset);
                        }
                    }
                case ActorAttribute.DODGE_RATION:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_Dodge);
                        }
                        else
                        {
                            return (publicAttribute.Dodge / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_Dodge);
                        }
                    }
                case ActorAttribute.STUN_RESIST:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_stunResist);
                        }
                        else
                        {
                            return (publicAttribute.StunResist / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_stunResist);
                        }
                    }
                case ActorAttribute.BLOW_RESIST:
                    {
                        if (m_isHero)
                        {
                            return m_myHero.GetHeroAttribute(Global.HeroAttribute.Battle_blowResist);
                        }
                        else
                        {
                            return (publicAttribute.BlowResist / 100f) + m_myHero.GetHeroAttribute(Global.HeroAttribute.ArmyFix_blowResist);
                        }
                    }
            }
        }
        return 0;
    }

    public HeroAttributeData GetHeroAttributeData()
    {
        HeroAttributeData data = null;

        // Prefers the per-hero entry at HeroIndex and falls back to the troop's single hero data.
        if (m_myHero != null)
        {
            if (tag == Global.TAG_MYSELF)
            {
                if (TroopInfo.GetMyselfTroopData().heroDataList.Count > HeroIndex)
                {
                    data = TroopInfo.GetMyselfTroopData().heroDataList[HeroIndex];
                }
            }
            else if (tag == Global.TAG_ENEMY)
            {
                if (TroopInfo.GetEnemyTroopData().heroDataList.Count > HeroIndex)
                {
                    data = TroopInfo.GetEnemyTroopData().heroDataList[HeroIndex];
                }
            }
        }

        if (data == null)
        {
            if (tag == Global.TAG_MYSELF)
            {
                data = TroopInfo.GetMyselfTroopData().heroData;
            }
            else if (tag == Global.TAG_ENEMY)
            {
                data = TroopInfo.GetEnemyTroopData().heroData;
            }
        }

        if (data == null)
        {
            Debug.Log("~~~null~~~" + name + ":" + tag);
        }

        return data;
    }
    
    [HideInInspector]
    public int HeroIndex = 0;  //主角编号 0 前排 1 后排

    public bool AICommandSkill = false; //0未开启1开启

    /// <summary>
    /// Seconds since the last AI skill choice; aiUpdateTime is the one-second period.
    /// </summary>
    private float aiCurUpdateTime = 0;
    private float aiUpdateTime = 1;

    /// <summary>
    /// Index chosen by NomarlAi; -1 means a new one must be picked.
    /// </summary>
    private int curRandSkillIndex = -1;

    /// <summary>
    /// Once a second, an AI-driven hero chooses its command skill. With no avoid skills it uses a
    /// random one; with only avoid skills it fires one only when an enemy is near; a mix is handled
    /// by SelectSkillWithAvoid.
    /// </summary>
    private void CheckAIHeroCommandSkill()
    {
        // BattleScene.Active must exist, and nothing runs once the battle timer reaches 0.
        if (m_isHero && AICommandSkill &&
            BattleScene.Active.BattleRemainTime > 0
        )
        {
            aiCurUpdateTime += Time.deltaTime;
            if (aiCurUpdateTime > aiUpdateTime)
            {
                aiCurUpdateTime = 0;
                if (!IsHaveAvoidSkill())
                {
                    NomarlAi();
                }
                else if (IsOnlyHaveAvoidSkill())
                {
                    SelectSkillOnlyAvoid();
                }
                else
                {
                    SelectSkillWithAvoid();
                }
            }
        }

    }

    public void SelectSkillWithAvoid()
    {
        if (HeroCommandSkillCD <= 0)
        {
            // FindHighSpSkill returns a skill id rather than an index.
            int find_index = FindHighSpSkill();
            int skillId = find_index;

            VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(skillId);
            if (skillData != null)
            {
                float curSp = GetHeroAttributeData().CurSp;
                // The highest-cost skill gates the choice: nothing is cast until there is enough
                // SP for it.
                if (skillData.Cost <= curSp)
                {
                    int tempSkillIndex = 0;
                    // Near an enemy, the first avoid skill is used if SP covers it; otherwise a
                    // random non-avoid skill is used.
                    if (IsEnemyNear())
                    {
                        int find_avoid_skill = FindAvoidSkillIndex();
                        skillData = VelbeRio.Table.TableManager.GetSkillByID(m_CommandSkillIdList[find_avoid_skill]);
                        if (skillData != null)
                        {
                            curSp = GetHeroAttributeData().CurSp;
                            if (skillData.Cost <= curSp)
                            {
                                tempSkillIndex = find_avoid_skill;
                                
                                UiBattleScene.UserHeroCommandSkill(this, tempSkillIndex);
                            }
                        }
                    }
                    else
                    {
                        int noAvoidSkillIndex = FindNoAvoidSkillIndex();
                         UiBattleScene.UserHeroCommandSkill(this, noAvoidSkillIndex);
                    }
                }
            }
        }
    }

    public void SelectSkillOnlyAvoid()
    {
        if (IsEnemyNear() && HeroCommandSkillCD <= 0)
        {
            // Any command skill may be picked, since all are avoid skills on this path.
            int find_index = FindRandomSkillIndex();
            int skillId = m_CommandSkillIdList[find_index];
            VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(skillId);
            if (skillData != null)
            {
                float curSp = GetHeroAttributeData().CurSp;
                if (skillData.Cost <= curSp)
                {
                    int tempSkillIndex = find_index;
   					
                    UiBattleScene.UserHeroCommandSkill(this, tempSkillIndex);
                }
            }
        }
    }

    public void NomarlAi()
    {
        if (m_CommandSkillIdList.Count > 0)
        {
            if (curRandSkillIndex == -1)
            {
                curRandSkillIndex = FindRandomSkillIndex();
            }
            // The random pick is kept until it is cast, so the AI waits for SP for that skill
            // rather than switching.
            if (HeroCommandSkillCD <= 0)
            {
                int skillId = m_CommandSkillIdList[curRandSkillIndex];
                VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(skillId);
                if (skillData != null)
                {
                    float curSp = GetHeroAttributeData().CurSp;
                    if (skillData.Cost <= curSp)
                    {
                        UiBattleScene.UserHeroCommandSkill(this, curRandSkillIndex);

                        curRandSkillIndex = -1;
                    }
                }
            }
        }
    }

    public bool IsAvoidSkill(VelbeRio.Table.Tab_Skill skill)
    {
        if (skill != null)
        {
            VelbeRio.Table.Tab_AIData skillAIData = VelbeRio.Table.TableManager.GetAIDataByID(skill.AIData);
            if (skillAIData != null)
            {
                // Tactical types 4 and 5 count as avoid skills.
                if (skillAIData.TacticalType == 4 || skillAIData.TacticalType == 5)
                { 
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsHaveAvoidSkill()
    {
        for (int j = 0; j < m_CommandSkillIdList.Count; j++)
        {
            int id = m_CommandSkillIdList[j];
            VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(id);
            if (IsAvoidSkill(skillData))
            {
                return true;
            }
        }

        return false;
    }

    public bool IsOnlyHaveAvoidSkill()
    {
        // An empty list counts as only avoid skills. CheckAIHeroCommandSkill does not reach this
        // with an empty list, because IsHaveAvoidSkill is false then.
        for (int j = 0; j < m_CommandSkillIdList.Count; j++)
        {
            int id = m_CommandSkillIdList[j];
            VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(id);
            if (!IsAvoidSkill(skillData))
            {
                return false;
            }
        }

        return true;
    }

    public int FindHighSpSkill()
    {
        // Returns the id with the strictly highest cost, the first one winning ties, or 0 if none
        // costs more than 0. Every id must have a table row.
        int retSkillId = 0;
        int maxSp = 0;
        for (int j = 0; j < m_CommandSkillIdList.Count; j++)
        {
            int id = m_CommandSkillIdList[j];
            VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(id);
            if (skillData.Cost > maxSp)
            {
                retSkillId = id;
                maxSp = skillData.Cost;
            }
        }

        return retSkillId;
    }

    public int FindAvoidSkillIndex()
    {
        // Index of the first avoid skill, or 0 if there is none.
        int retSkillIndex = 0;
        for (int j = 0; j < m_CommandSkillIdList.Count; j++)
        {
            int id = m_CommandSkillIdList[j];
            VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(id);
            if (IsAvoidSkill(skillData))
            {
                retSkillIndex = j;
                break;
            }
        }

        return retSkillIndex;
    }

    public int FindNoAvoidSkillIndex()
    {
        List<int> noAvoidIndexList = new List<int>();
        for (int j = 0; j < m_CommandSkillIdList.Count; j++)
        {
            int id = m_CommandSkillIdList[j];
            VelbeRio.Table.Tab_Skill skillData = VelbeRio.Table.TableManager.GetSkillByID(id);
            if (!IsAvoidSkill(skillData))
            {
                noAvoidIndexList.Add(j);
            }
        }

        // Assumes at least one non-avoid skill exists; an empty list would index out of range.
        int randomIndex = UnityEngine.Random.Range(0, noAvoidIndexList.Count);

        return noAvoidIndexList[randomIndex];
    }

    public int FindRandomSkillIndex()
    {
        // The upper bound is excluded, so the result is a valid index when the list is not empty.
        int randomIndex = UnityEngine.Random.Range(0, m_CommandSkillIdList.Count);

        return randomIndex;
    }

    public bool IsEnemyNear()
    {
        List<Actor> ActorList = new List<Actor>();
        // Copies the scene list. Tags other than myself and enemy check an empty list and return
        // false.
        if (tag == Global.TAG_MYSELF)
        {
            ActorList = new List<Actor>(BattleScene.Active.EnemyActors);
        }
        else if (tag == Global.TAG_ENEMY)
        {
            ActorList = new List<Actor>(BattleScene.Active.MyselfActors);
        }

        for (int j = 0; j < ActorList.Count; j++)
        {
            // Fixed radius: any opponent within 5 units counts as near.
            if (Vector3.Distance(Position, ActorList[j].Position) < 5)
                return true;
        }
        return false;
    }

    private void UpdateCommandSkillCD()
    {
        if (HeroCommandSkillCD > 0)
        {
            HeroCommandSkillCD -= Time.deltaTime;
        }

        // Example: 0.5 left and a 0.7 second frame give -0.2, which is clamped to 0.
        HeroCommandSkillCD = HeroCommandSkillCD < 0 ? 0 : HeroCommandSkillCD;
    }
    public Vector2 CountMousePointInUiPos(Vector2 MousePoint, Vector3 cameraScale)
    {
        // Uses the stored press position, not the argument, as the offset from screen centre in UI
        // units.
        float diffX = m_mousePressPos.x - Screen.width / 2;
        float diffY = m_mousePressPos.y - Screen.height / 2;
        // Example: a press at (300, 200) on a 1280 by 720 screen with scale (2, 2) gives (-170,
        // -80).
        diffX /= cameraScale.x;
        diffY /= cameraScale.y;

        Vector2 retV = new Vector2(diffX, diffY);

        return retV;
    }

    private int ProcessInputIdx()
    {
        // On mobile the stored value is a finger id, turned back into a touch index on each call;
        // elsewhere it is the input index.
        return GlobalFunction.CheckPlatformIsMobile() ? GameInput.FindTouchIndexWithFingerId(m_onPressedIdx) : m_onPressedIdx;
    }

    private void PrcessPadPressed(bool needCheckOnHold)
    {
        int inputCnt = GameInput.GetInputCount();

        for (int i = 0; i < inputCnt; ++i)
        {
            // When several inputs qualify, the last one in the loop wins.
            if (GameInput.OnPressed(i) || (needCheckOnHold && GameInput.OnHeld(i)))
            {
                Vector2 mousePoint = GameInput.GetMousePoint(i);

                //等待用户点击可行域
                if (mousePoint.x <= Screen.width / 2)
                {
                    if (GlobalFunction.CheckPlatformIsMobile())
                    {
                        m_onPressedIdx = Input.GetTouch(i).fingerId;
                    }
                    else
                    {
                        m_onPressedIdx = i;
                    }

                    m_mousePressPos = mousePoint;
                    m_mouseUiPos = Vector2.zero;

                    Vector3 cameraScale = UiBattleScene.Active.GetCameraScale();
                    m_mouseUiPos = CountMousePointInUiPos(m_mousePressPos, cameraScale);
                }
            }
        }
    }

    private Vector2 m_mousePressPos = Vector2.zero;
    private Vector2 m_mouseUiPos = Vector2.zero;
    private int m_onPressedIdx = -1;     //按下的是第几根手指
    /// <summary>
    /// Stick radius in screen pixels before camera scaling.
    /// </summary>
    private float m_MaxDistance = 100f;

    private bool m_keyIsDown_A;
    private bool m_keyIsDown_D;
    private bool m_keyIsDown_W;
    private bool m_keyIsDown_S;

    /// <summary>
    /// Rebuilds the movement vector from scratch each frame, combining the stick on the left half
    /// of the screen with WASD and normalising the result. Moving while an auto skill waits for
    /// input cancels that skill.
    /// </summary>
    private bool CheckUserInput()
    {
        m_ControlHeroSpeed = Vector2.zero;

        if (!PlayerControl)
            return false;

        ////////////////////////////
        // 鼠标第一次按下时
        if (!GlobalFunction.IsInNguiArea() && m_onPressedIdx < 0)
        {
			PrcessPadPressed(true);
        }

        if (m_onPressedIdx >= 0 && GameInput.OnHeld(ProcessInputIdx()))
        {
            Vector2 mousePoint = GameInput.GetMousePoint(ProcessInputIdx());

            // The stick vector is the drag from the press point, and only its direction is kept.
            Vector2 distance = mousePoint - m_mousePressPos;

            float zeroArea = 1;
            Vector2 ControlHeroSpeed = distance.normalized;
            // Comparing squared lengths against 1 squared avoids a square root.
            float magnitude = distance.sqrMagnitude;

            // Drags of one pixel or less count as no input.
            if (magnitude > zeroArea * zeroArea)
            {
                m_ControlHeroSpeed = ControlHeroSpeed;
            }

            //test  强制鼠标点击位置更新
            Vector3 cameraScale = UiBattleScene.Active.GetCameraScale();
            float getmax = Mathf.Abs(Vector2.Distance(mousePoint, m_mousePressPos));

            // The stick origin jumps to the finger when it is dragged past the maximum radius,
            // scaled by the camera.
            if (getmax > m_MaxDistance * cameraScale.x)
            {
                m_mousePressPos = mousePoint;
            }

            Vector2 mouseUiPos = CountMousePointInUiPos(m_mousePressPos, cameraScale);

            if (Vector2.Distance(m_mouseUiPos, mouseUiPos) > 0.5)
            {
                // The UI knob eases towards the origin at five times the gap per second and snaps
                // once within 0.5.
                m_mouseUiPos += (mouseUiPos - m_mouseUiPos) * 5 * Time.deltaTime;
            }
            else
            {
                m_mouseUiPos = mouseUiPos;
            }

            {
                FeatureTutorial.DoNextStep(FeatureTutorial.Type.BattleControlPad, FeatureTutorial.Step.Step1);
            }
        }

        // Releasing the finger frees the stick for the next press.
        if (m_onPressedIdx >= 0 && GameInput.OnReleased(ProcessInputIdx()))
        {
            m_onPressedIdx = -1;
        }

        if (m_onPressedIdx >= 0)
        {
        }
        else
        {
            // While no finger is down, the pad UI is told to recover on every frame.
            UiBattleScene.Active.RecoverControlPad();
        }

        // Keys add to the stick. Example: stick (0.6, 0.8) plus W gives (0.6, 1.8), which
        // normalises to about (0.32, 0.95); A and D together cancel.
        if (Input.GetKey(KeyCode.A))
        {
            m_ControlHeroSpeed.x -= 1;
        }

        if (Input.GetKey(KeyCode.D))
        {
            m_ControlHeroSpeed.x += 1;
        }

        if (Input.GetKey(KeyCode.W))
        {
            m_ControlHeroSpeed.y += 1;
        }

        if (Input.GetKey(KeyCode.S))
        {
            m_ControlHeroSpeed.y -= 1;
        }

        m_ControlHeroSpeed = m_ControlHeroSpeed.normalized;
		#region autoSkill 操作
        // The combo is cancelled only while it waits for input at a pause point.
        if (IsAutoSkillWaitInput() && m_ControlHeroSpeed != Vector2.zero)
        {
			StopCurActiveSkill();
            SkillOver(string.Empty);
        }

		#endregion
        if (m_ControlHeroSpeed == Vector2.zero)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Normalised stick-plus-keys direction for this frame, where zero means no input.
    /// </summary>
    private Vector2 m_ControlHeroSpeed = Vector3.zero;

    public void HeroControlUpdate()
    {
        if (!ReadyToDie)
        {
            if (m_ControlHeroSpeed == Vector2.zero)
            {
                // With no input, the hero is held in idle with no time limit.
                m_movementManager.StayIdle(float.PositiveInfinity);
            }
            else
            {
                Vector3 roleForward = new Vector3(m_ControlHeroSpeed.x, 0, m_ControlHeroSpeed.y);
                // Stick directions are relative to the camera, flattened to the ground.
                Vector3 finalDirect = CameraControl.Active.transform.TransformDirection(roleForward);
				finalDirect.y = 0;
                bool result = m_movementManager.MoveAlongDirection(finalDirect, Space.World, 0.2f);
            }
        }
    }
    /////////////////////////////////////////////////////////////////
    public void StartAutoSkillState()
    {
        // Only player-controlled actors run the combo.
        if (PlayerControl)
        {
            m_autoSkillState = AutoSkillState.Waiting_Next;
            m_autoSkillCurCommondSkillId = -1;
            m_autoSkillHasInput = false;
            m_autoSkillActionOver = false;
            // Old handlers are removed first, so each combo has one of each handler.
            m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Animation_PlayNext, this);
            m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
            m_eventManager.AnimationPlayNextEvent += AutoSkillAnimationPlayNext;
            m_eventManager.ActionOver += AutoSkillActionOver;
        }
    }

    public void ClearAutoSkillState()
    {
        m_autoSkillState = AutoSkillState.None;
        m_autoSkillCurCommondSkillId = -1;
        m_autoSkillHasInput = false;
        m_autoSkillActionOver = false;
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Animation_PlayNext, this);
        m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
    }

    public void SetAutoSkillIsInput(int commondId)
    {
        if (PlayerControl)
        {
            if (m_state == Actor_State.SKILL && !m_autoSkillActionOver)
            {
                if (m_autoSkillState == AutoSkillState.Waiting_Next)
                {
                    // Command id 2 means continue the combo; any other id is a command skill
                    // queued to cut in at the next animation point.
                    if (commondId != 2)
                    {
                        m_autoSkillCurCommondSkillId = commondId;
                    }
                    else
                    {
                        m_autoSkillHasInput = true;
                    }
                }
                else if (m_autoSkillState == AutoSkillState.Waiting_Over)
                {
                    // In Waiting_Over, another skill cuts in now. Id 2 continues if clips remain;
                    // otherwise the skill ends and id 2 is sent to the UI.
                    if (commondId != 2)
                    {
                        StopCurActiveSkill();
                        SkillOver(string.Empty);
                        UiBattleScene.Active.UseSkill(commondId.ToString());
						HideSkillIndicator();
                    }
                    else if (!m_actionManager.IsEndAniClip())
                    {
                        AutoSkillContinue();
                        m_actionManager.PlayNext();
                    }
                    else
                    {
                        StopCurActiveSkill();
                        SkillOver(string.Empty);
                        UiBattleScene.Active.UseSkill(commondId.ToString());
                    }
                }
            }
            else if (commondId != 2 )
            {
                StopCurActiveSkill();
                SkillOver(string.Empty);
				UiBattleScene.Active.UseSkill(commondId.ToString());
				HideSkillIndicator();
            }
        }
    }

    public bool IsAutoSkillWaitInput()
    {
        if (PlayerControl && m_state == Actor_State.SKILL && CheckCurSkillIsAutoSkill() && m_autoSkillState == AutoSkillState.Waiting_Over)
        {
            return true;
        }
        return false;
    }

    public bool CheckCurSkillIsAutoSkill()
    {
        int curId = m_SkillManager.GetCurrentSkillId();

        // Only the first auto skill counts as the combo skill.
        if (m_AutoSkillIdList.Count > 0 && m_AutoSkillIdList[0] == curId)
        {
            return true;
        }

        return false;
    }

    public bool CheckCurSkillIsCommondSkill()
    {
        int curId = m_SkillManager.GetCurrentSkillId();

        foreach (int id in m_CommandSkillIdList)
        {
            // Leaves out the auto skill that InitHeroActorData copies into the command list.
            // m_AutoSkillIdList must not be empty when the command list has entries.
            if (curId == id && curId != m_AutoSkillIdList[0])
            {
                return true;
            }
        }

        return false;
    }

    private void AutoSkillActionOver(object param)
    {
        m_autoSkillActionOver = true;
    }

    /// <summary>
    /// At each combo point: a queued skill cuts in; input given in advance continues the combo;
    /// movement cancels it; otherwise the actor waits for input.
    /// </summary>
    private void AutoSkillAnimationPlayNext()
    {
        if (PlayerControl && m_state == Actor_State.SKILL && CheckCurSkillIsAutoSkill() && m_autoSkillState == AutoSkillState.Waiting_Next)
        {
            if (m_autoSkillCurCommondSkillId >= 0)
            {
                // The id is copied first because SkillOver clears it through ClearAutoSkillState.
                int tempId = m_autoSkillCurCommondSkillId;
                StopCurActiveSkill();
                SkillOver(string.Empty);
                UiBattleScene.Active.UseSkill(tempId.ToString());
				HideSkillIndicator();
            }
            else if (!m_actionManager.IsEndAniClip())
            {
                if (!m_autoSkillHasInput)
                {
                    if (m_ControlHeroSpeed != Vector2.zero)
                    {
                        StopCurActiveSkill();
                        SkillOver(string.Empty);
                    }
                    else
                    {
                        m_autoSkillState = AutoSkillState.Waiting_Over;
                    }
                }
                else
                {
                    AutoSkillContinue();
                }
            }
            else
            {
                m_autoSkillState = AutoSkillState.Waiting_Over;
            }
        }
    }

    private void AutoSkillContinue()
    {
        // The continue input is used up here.
        m_autoSkillHasInput = false;
        if (m_ControlHeroSpeed != Vector2.zero)
        {
            // With a stick direction, the next hit targets the best enemy in that direction.
            m_aiManager.CurrentSkillTarget = FindAroundEnemy(m_SkillManager.GetCurrentSkillId(), m_ControlHeroSpeed);
            m_SkillManager.ChangeCurrentSkillTarget(m_aiManager.CurrentSkillTarget);
        }

        // When no enemy is found, the actor turns towards the stick direction instead.
        if (m_aiManager.CurrentSkillTarget == null && m_ControlHeroSpeed != Vector2.zero)
        {
            Vector3 roleForward = new Vector3(m_ControlHeroSpeed.x, 0, m_ControlHeroSpeed.y);
            Vector3 finalDirect = CameraControl.Active.transform.TransformDirection(roleForward);
            finalDirect.y = 0;
            RotateTarget(Position + finalDirect);
        }
        m_autoSkillState = AutoSkillState.Waiting_Next;
    }

    ////////////// auto Search Target /////////////
    public Actor FindAroundEnemy(int skillId, Vector3 inputDirect)
    {
        VelbeRio.Table.Tab_Skill skillTB = VelbeRio.Table.TableManager.GetSkillByID(skillId);
        if (skillTB != null)
        {
            VelbeRio.Table.Tab_AIData tabAIData = VelbeRio.Table.TableManager.GetAIDataByID(skillTB.AIData);

            if (tabAIData != null)
            {
                // ControlAngle is the full sector, and half of it is passed as the angle on each
                // side.
                int angle = tabAIData.ControlAngle;
                int distance = tabAIData.ControlRadius;

                // Only the enemy layer is searched, whatever this actor's own side.
                List<Actor> enemyList = GlobalFunction.FindShapeSector(gameObject,
                    Position, distance, 2, angle / 2, (1 << Global.LAYER_ENEMY), inputDirect);

                // Visible heroes in the sector are preferred over all other enemies.
                foreach (var enemy in enemyList)
                {
                    if (enemy.m_isHero && !enemy.HasVanishBuff(this))
                    {
                        return enemy;
                    }
                }

                // Otherwise the enemy closest in angle to the input wins. Example: an enemy 10
                // degrees off beats one 30 degrees off.
                float minAngle = 360;
                Actor target = null;
                foreach (var enemy in enemyList)
                {
                    Vector3 diff = enemy.Position - Position;
                    float tempAngle = Vector3.Angle(inputDirect, diff);
                    if (tempAngle < minAngle && !enemy.HasVanishBuff(this))
                    {
                        minAngle = tempAngle;
                        target = enemy;
                    }
                }

                if (target == null && tabAIData.ControlAssumeTarget == 1)
                {
                    // The assumed target goes MaxDistance ahead along the actor's facing, not
                    // along the input direction.
                    EmptyTargetActor.transform.position = Position + this.transform.forward * tabAIData.MaxDistance;
					EmptyTargetActor.Position = EmptyTargetActor.transform.position;
                    target = EmptyTargetActor;
                }

                return target;
            }
        }
        return null;
    }

    /////////////////////////////////////////////////////////////////
    public class DampParam
    {
        public float SlowDownTime; //减速降到缓慢时用的时间
        public float SlowScale; //缓慢时的系数
        public float SlowLastTime; //缓慢时的持续时间
        public float SlowUpTime; //从缓慢加速的时间
    }

    public class KnockForce
    {
        /// <summary>
        /// upForce is the launch vector built from the horizontal and vertical values, and
        /// downForce is the straight-down value.
        /// </summary>
        public Vector3 upForce;
        public Vector3 downForce;
        public GameObject attack;
    }

    public class TinyHitParam
    {
        public GameObject attack;
        public float force;
        public bool isNeedFaceObj = true;
    }
}
