/*
 * Runs the hurt reactions of one Actor as a small state machine keyed by CurType. A caller reports
 * a hit through OnEventHurt, which checks IsValid and the Weight row of the current state, or the
 * actor's ReadyToDie flag. If the hit is accepted, ChangeHurtState closes the running reaction and
 * calls the matching Enter method. Each HurtUpdate call dispatches to a Process method that counts
 * down a timer or watches rigidbody velocity and height. DoActionOver, subscribed to the actor's
 * ActionOver event, chains start, loop, end and stand clips. Most reactions end in EnterHurtOver,
 * which restores the layer, unsubscribes, raises HurtOver and sets CurType back to None.
 */
using UnityEngine;
public class HurtManager : MonoBehaviour
{
	/// <summary>
	/// Values from Stun upward index every bool table below, so MAX_NUM is their length. None is -1
	/// and is never a valid index.
	/// </summary>
	public enum HurtType
	{
		None = -1,
		Stun = 0,
		Freeze,
		Paralyze,
		Hit,
		TinyHit,
		FreezeHit,
		KnockFlyOrBack,
		KnockFlyOrBackToDie,
		KnockUp,
		KnockUpToDie,
		Dread,
		FreezKneeHit,
		BakType6,
		BakType7,
		BakType8,
		BakType9,
		BakType10,
		MAX_NUM,
	}
	
	/// <summary>
	/// Actor whose rigidbody, transform, action manager and event manager this class drives. Start
	/// only logs when it is unassigned, and most methods use it without a null check.
	/// </summary>
	public Actor m_actor;
	//=================================
	//state weight
	//=================================
	public bool[] IsUiShowFlag = new bool[(int)HurtType.MAX_NUM];
	/// <summary>
	/// Each Weight array is the row OnEventHurt reads for one current state, indexed by the
	/// incoming type. Example: CurType is Hit and a Stun arrives; with IsValid[0] and WeightHit[0]
	/// both true, the stun replaces the hit.
	/// </summary>
	public bool[] WeightStun = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightHit = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightKnockFlyOrBack = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightKnockUp = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightFreeze = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightParalyze = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightTinyHit = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightFreezeHit = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightDreadHit = new bool[(int)HurtType.MAX_NUM];
	public bool[] WeightFreezeKneeHit = new bool[(int)HurtType.MAX_NUM];
	/// <summary>
	/// Read by CurrTypeIsAvoidDamage for the reaction now running.
	/// </summary>
	public bool[] IsAvoidDamage = new bool[(int)HurtType.MAX_NUM];
	/// <summary>
	/// Cleared by DisableAllHurtType and set per type by EnableHurtType; OnEventHurt ignores any
	/// type whose entry is false, whatever the weights say.
	/// </summary>
	public bool[] IsValid = new bool[(int)HurtType.MAX_NUM];
	//=================================
	//Hurt_Stun
	//=================================
	public string StunAction="stun";
	//==================================
	//Hurt_KnockPara
	//==================================
	public string ParalyzeAction = "stun";
	//=================================
	//Hurt_HIT
	//=================================
	public string HitAction1 = "hit1";
	public string HitAction2 = "hit2";
	/// <summary>
	/// Strength of the push away from the attacker in EnterHitState; actors tagged as a base get no
	/// push.
	/// </summary>
	public float m_hitBackForce = 200.0f;
	/// <summary>
	/// When true, Hit keeps the actor turned toward its attacker each frame and stores a look
	/// direction on entry.
	/// </summary>
	public bool m_isNeedTowordAttack = true;
	//================================
	//Hurt_TinyHIT
	//================================
	private bool m_isTinyHitNeedFaceObj = true;
	/// <summary>
	/// DoActionOver compares the name of each finished clip with these strings to pick the next
	/// clip. Start, loop, end and stand must therefore differ within one reaction.
	/// </summary>
	public string KnockFlyActionStart = "knock_fly_start";
	public string KnockFlyActionLoop = "knock_fly";
	public string KnockFlyActionEnd = "knock_fly_end";
	public string KnockFlyActionUp = "knock_fly_stand";
	/// <summary>
	/// Taken from KnockForce.downForce on entry; the knock Process methods subtract scaled copies
	/// of it to shape the fall.
	/// </summary>
	private Vector3 m_downForce = Vector3.zero;
	/// <summary>
	/// Seconds over which the knock-up fall force ramps from nothing to full. Example: after 0.25 s
	/// of falling the factor is 0.25 / 0.5 = 0.5.
	/// </summary>
	private float m_downForceMaxTime = 0.5f;
	public string KnockFlyToDieStart = "knock_fly_start";
	public string KnockFlyToDieLoop = "knock_fly";
	public string KnockFlyToDieEnd = "knock_fly_end";
	public string KnockBackActionStart = "knock_back_start";
	public string KnockBackActionLoop = "knock_back";
	public string KnockBackActionEnd = "knock_back_end";
	public string KnockBackToDieStart = "knock_back_start";
	public string KnockBackToDieLoop = "knock_back";
	public string KnockBackToDieEnd = "knock_back_end";
	public string TinyHitAction1 = "hit1";
	public string TinyHitAction2 = "hit2";
	/// <summary>
	/// Stored by FaceToAttacker and handed to Transform.LookAt by ProcessFaceTo, which takes it as
	/// a world-space point.
	/// </summary>
	private Vector3 m_lookDirection = Vector3.zero;
	/// <summary>
	/// None means no reaction is running; every other value selects a Process method and a Weight
	/// row.
	/// </summary>
	private HurtType m_curType = HurtType.None;

	//==================================
	//HurtType_FreezeHit
	//==================================
	public string FreezeHitAction = "hit1";
	public string FreezeHitKneeAction = "hit_knee";
	//=====================================
	//Hurt_KnockUpAndStand
	public string KnockUpActionStart = "knock_fly_start";
	public string KnockUpActionLoop = "knock_fly";
	public string KnockUpActionEnd = "knock_fly_end";
	public string KnockUpActionUp = "knock_fly_stand";
	public string KnockUpToDieStart = "knock_fly_start";
	public string KnockUpToDieLoop = "knock_fly";
	public string KnockUpToDieEnd = "knock_fly_end";
	
	public static int CURR_NUM = 12;
	
	public HurtType CurType
	{
		get { return m_curType; }
		set { m_curType = value; }
	}

	/// <summary>
	/// Set by callers before a KnockFlyOrBack hit. It picks fly or back both when the state is
	/// entered and on every frame after, so changing it mid-reaction switches branches.
	/// </summary>
	public bool IsKnockFly;
    /// <summary>
    /// Each loop flag is set by DoActionOver when a start clip ends and its loop begins. The
    /// Process methods check for landing or stopping only while the flag is set, and clearing it
    /// makes the end clip play only once.
    /// </summary>
    private bool m_IsKnockFlyLoop;
    private bool m_IsKnockFlyToDieLoop;
    private bool m_IsKnockBackLoop;
    private bool m_IsKnockBackToDieLoop;
	/// <summary>
	/// Seconds the actor has been falling during a knock-up; reset to zero while it rises slowly
	/// near the top of its arc.
	/// </summary>
	private float m_downForceTimer;
	/// <summary>
	/// Seconds spent on the stand clip after a knock fly; past 2 s ProcessKnockFlyOrBack ends the
	/// reaction without waiting for ActionOver.
	/// </summary>
	private float m_fixUnkownBug;
	#region MonoBehaviour functions
	
	private void Start()
	{
		if(this.m_actor == null)
		{
			Debug.LogError("HurtManager can not find Actor!!"+this.gameObject.name);	
		}
	}
	
	#endregion
	
	#region public functions
	
	/// <summary>
	/// Clears timers, loop flags and CurType without raising HurtOver or touching layer and
	/// constraints. The null checks let it run before the actor is wired up.
	/// </summary>
	public void Reset()
	{
        m_IsKnockFlyLoop = false;
        m_IsKnockFlyToDieLoop = false;
        m_IsKnockBackLoop = false;
        m_IsKnockBackToDieLoop = false;
		m_lookDirection = Vector3.zero;
		m_stunTime = 0.0f;
		m_paralyzeTime = 0.0f;
		m_freezeHitTime = 0.0f;
		m_freezeKneeHitTime = 0.0f;
		m_hitTimer = 0.0f;
        m_IsKnockUpLoop = false;
        m_IsKnockUpToDieLoop = false;
		CurType = HurtType.None;
		if (this.m_actor != null && this.m_actor.m_eventManager != null)
		{
            // Same removal that EnterHurtOver and UnRegisterEvent perform, skipped when the actor
            // or its event manager is missing.
            this.m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
		}
	}
	
	public void DisableAllHurtType()
	{
		for (int i = 0; i < IsValid.Length; ++i )
		{
			IsValid[i] = false;
		}
	}
	
	/// <summary>
	/// type must lie between Stun and BakType10; None (-1) or MAX_NUM indexes out of range and
	/// throws.
	/// </summary>
	public void EnableHurtType(HurtType type)
	{
		IsValid[(int)type]=true;
	}
	
	/// <summary>
	/// While idle it raises HurtOver with None on every call. Types without a case, such as the
	/// BakType values, do nothing here.
	/// </summary>
	public void HurtUpdate()
	{
        if (CurType == HurtType.None)
        {
            m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.HurtOver, CurType);
            return;
        }
		switch (CurType)
		{
             case HurtType.Stun: ProcessStun(); break;
			case HurtType.Hit: ProcessHit(); break;
			case HurtType.KnockFlyOrBack: ProcessKnockFlyOrBack(); break;
            case HurtType.KnockFlyOrBackToDie: ProcessKnockFlyOrBackToDie(); break;
			case HurtType.KnockUp: ProcessKnockUp(); break;
            case HurtType.KnockUpToDie: ProcessKnockUpToDie(); break;
			case HurtType.Freeze: ProcessFreeze(); break;
			case HurtType.Paralyze: ProcessParalyze(); break;
			case HurtType.TinyHit: ProcessTinyHit(); break;
			case HurtType.FreezeHit: ProcessFreezeHit();break;
			case HurtType.FreezKneeHit: ProcessFreezeKneeHit();break;
			case HurtType.Dread: ProcessDread();break;
		}
	}
	
	/// <summary>
	/// Only the airborne knock states and Freeze move the shadow, since those are the states where
	/// the body can leave its usual footing.
	/// </summary>
	public void HurtFixShadowPosition()
	{
		switch (CurType)
		{
		case HurtType.Freeze:
		case HurtType.KnockFlyOrBack:
		case HurtType.KnockFlyOrBackToDie:
		case HurtType.KnockUp:
		case HurtType.KnockUpToDie:
			this.m_actor.UpdateShadowPosition();
			break;
		}
	}
	
	public void HurtLateUpdate()
	{
		
    }
	#endregion

	#region private functions
	
	private void ProcessStun()
	{
		// Returning before the countdown holds the stun timer while the game is paused. Example: a
		// 1.5 s stun at 0.02 s per frame ends after about 75 unpaused frames.
		if (BattleScene.Active != null && BattleScene.Active.IsGamePause()) return;
		
		m_stunTime -= Time.deltaTime;
		if (m_stunTime <= 0.0f)
		{
			EnterHurtOver();
			// Zeroing after EnterHurtOver keeps a negative remainder from lingering into the next
			// stun.
			m_stunTime = 0.0f;
		}
	}
	
	private void ProcessParalyze()
	{
		if (BattleScene.Active != null && BattleScene.Active.IsGamePause()) return;
		
		m_paralyzeTime -= Time.deltaTime;
		if (m_paralyzeTime <= 0.0f)
		{
			EnterHurtOver();
			m_paralyzeTime = 0.0f;
		}
	}
	
	private void ProcessHit()
	{
		// Facing runs before the pause check, so the actor keeps turning toward its attacker even
		// while paused; base actors never turn.
		if(this.m_actor.tag != Global.TAG_BASE && this.m_actor.tag != Global.TAG_ENEMY_BASE && m_isNeedTowordAttack)
		{
			ProcessFaceToObj();
		}
		if (BattleScene.Active != null && BattleScene.Active.IsGamePause()) return;
		
		// m_hitTimer is a fallback for the clip's own ActionOver. When it runs out,
		// DoActionOver(string.Empty) falls to its default case and calls EnterHurtOver. A timer
		// already at zero on entry ends the hit on the first frame.
		if (m_hitTimer > 0.0f)
		{
			m_hitTimer -= Time.deltaTime;
			if (m_hitTimer <= 0.0f)
			{
				m_hitTimer = 0.0f;
				DoActionOver(string.Empty);
			}
		}
		else
		{
			EnterHurtOver();
		}
	}
	
	private void ProcessTinyHit()
	{
		// The facing choice comes from the TinyHitParam given on entry.
		if(m_isTinyHitNeedFaceObj)
		{
			ProcessFaceToObj();
		}
		
		if (BattleScene.Active != null && BattleScene.Active.IsGamePause()) return;
		
		if (m_hitTimer > 0.0f)
		{
			m_hitTimer -= Time.deltaTime;
			if (m_hitTimer <= 0.0f)
			{
				m_hitTimer = 0.0f;
				DoActionOver(string.Empty);
			}
		}
		else
		{
			EnterHurtOver();
		}
	}
	
	/// <summary>
	/// On expiry HurtOverFreezeHit drops the FreezeFrameEvent handler and resumes the action
	/// manager before the reaction ends.
	/// </summary>
	private void ProcessFreezeHit()
	{
		if (BattleScene.Active != null && BattleScene.Active.IsGamePause()) return;
		m_freezeHitTime -= Time.deltaTime;
		if (m_freezeHitTime <= 0.0f)
		{
			HurtOverFreezeHit();
		}
	}
	
	private void ProcessFreezeKneeHit()
	{
		if (BattleScene.Active != null && BattleScene.Active.IsGamePause()) return;
		m_freezeKneeHitTime -= Time.deltaTime;
		if (m_freezeKneeHitTime <= 0.0f)
		{
			HurtOverFreezeKneeHit();
		}
	}
	
	/// <summary>
	/// Freeze has no timer. It re-suspends actions and locks all six rigidbody axes every frame
	/// until StopFreezeState or an accepted hit replaces it.
	/// </summary>
	private void ProcessFreeze()
	{
		m_actor.m_actionManager.Suspend();
		m_actor.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
          | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	}
	
	private void ProcessKnockFlyOrBack()
	{
		ProcessFaceTo();
        if (IsKnockFly)
        {
            // Horizontal speed is measured as |x| + |z|. Example: a velocity of (3, -2, 4) gives
            // 7, still above the landing threshold of 5.
            float velocity = Mathf.Abs(m_actor.rigidbody.velocity.x) + Mathf.Abs(m_actor.rigidbody.velocity.z);

            // Landing needs the loop to be running, horizontal speed under 5 and height under 0.1.
            // The actor is then lifted to exactly 0.1 and the end clip starts; clearing the flag
            // stops this block from firing again.
            if (m_IsKnockFlyLoop && velocity < 5)
            {
                if (this.m_actor.Position.y < 0.1f)
                {
                    var pos = this.m_actor.Position;
                    pos.y = 0.1f;
                    this.m_actor.Position = pos;
                    this.m_actor.m_actionManager.Stop();
                    this.m_actor.m_actionManager.Play(KnockFlyActionEnd);
                
                    m_IsKnockFlyLoop = false;
					m_fixUnkownBug = 0.0f;
				}
			}
			
			if (m_IsKnockFlyLoop)
			{
				// Near the top of the arc (0 < vy <= 2), m_downForce times deltaTime times 5 is
				// subtracted to shorten the hang time.
				if (m_actor.rigidbody.velocity.y > 0)
				{
					if (m_actor.rigidbody.velocity.y <= 2.0f)
					{
						var downForce = m_downForce;
						this.m_actor.rigidbody.AddForce(-downForce * Time.deltaTime * 5.0f);
					}
				}
			}
			
			if (m_IsKnockFlyLoop)
			{
				if (m_actor.rigidbody.velocity.y < 0)
				{
	                // While falling, the push grows with the square root of fall speed, and its y
	                // part is capped at five times m_downForce.y. Example: with m_downForce.y = 10
	                // and vy = -36, the factor 6 would give 60, which is capped to 50.
	                var downForce = m_downForce * Mathf.Sqrt(Mathf.Abs(m_actor.rigidbody.velocity.y));
	                if (downForce.y > m_downForce.y * 5.0f)
	                {
		                downForce.y = m_downForce.y * 5.0f;
	                }
	                this.m_actor.rigidbody.AddForce(-downForce * Time.deltaTime * 1.0f);
				}
			}
			// Time is counted only while the stand clip is current; see m_fixUnkownBug.
			if(!m_IsKnockFlyLoop)
			{
				if(m_actor.m_actionManager.CurrentActionName == KnockFlyActionUp)
					{
					m_fixUnkownBug += Time.deltaTime;
					if(m_fixUnkownBug > 2)
					{
						EnterHurtOver();
					}
				}
			}
        }
        else
        {

            // Knock back ends on a much stricter stop, with horizontal speed under 0.1, and needs
            // no height check.
            float velocity = Mathf.Abs(m_actor.rigidbody.velocity.x) + Mathf.Abs(m_actor.rigidbody.velocity.z);

            if (m_IsKnockBackLoop && velocity < 0.1f)
            {
                this.m_actor.m_actionManager.Stop();
                this.m_actor.m_actionManager.Play(KnockBackActionEnd);
                m_IsKnockBackLoop = false;
            }
        }
    }
	
	/// <summary>
	/// The dying variants add no extra fall force and have no stand clip; their end clip's
	/// ActionOver closes the reaction.
	/// </summary>
	private void ProcessKnockFlyOrBackToDie()
	{
		ProcessFaceTo();
		if (IsKnockFly)
		{
            float velocity = Mathf.Abs(m_actor.rigidbody.velocity.x) + Mathf.Abs(m_actor.rigidbody.velocity.z);

            if (m_IsKnockFlyToDieLoop && velocity < 5)
            {
                if (this.m_actor.Position.y < 0.1f)
                {
                    var pos = this.m_actor.Position;
                    pos.y = 0.1f;
                    this.m_actor.Position = pos;
                    this.m_actor.m_actionManager.Stop();
                    this.m_actor.m_actionManager.Play(KnockFlyToDieEnd);
                 
                    m_IsKnockFlyToDieLoop = false;
                }
			}
		} else
		{
            float velocity = Mathf.Abs(m_actor.rigidbody.velocity.x) + Mathf.Abs(m_actor.rigidbody.velocity.z);

            if (m_IsKnockBackToDieLoop && velocity < 0.1f)
            {
                this.m_actor.m_actionManager.Stop();
                this.m_actor.m_actionManager.Play(KnockBackToDieEnd);
                m_IsKnockBackToDieLoop = false;
            }
		}
	}
	
	/// <summary>
	/// Faces the attacker object instead of the stored look direction. On landing it re-enables
	/// collisions that EnterKnockUp turned off.
	/// </summary>
	private void ProcessKnockUp()
	{
		ProcessFaceToObj();
		
        float velocity = Mathf.Abs(m_actor.rigidbody.velocity.x) + Mathf.Abs(m_actor.rigidbody.velocity.z);

        if (m_IsKnockUpLoop && velocity < 5)
        {
            if (this.m_actor.Position.y < 0.1f)
            {
                var pos = this.m_actor.Position;
                pos.y = 0.1f;
                this.m_actor.Position = pos;
                this.m_actor.m_actionManager.Stop();
                this.m_actor.m_actionManager.Play(KnockUpActionEnd);
                m_IsKnockUpLoop = false;
                m_actor.rigidbody.detectCollisions = true;
            }
        }
        // This block only resets m_downForceTimer, so the fall-force ramp starts again from zero
        // after every slow rise.
        if (m_IsKnockUpLoop)
        {
            if (m_actor.rigidbody.velocity.y > 0)
            {
                if (m_actor.rigidbody.velocity.y <= 2)
                {
                    m_downForceTimer = 0.0f;
                    var downForce = m_downForce;
                }
            }
        }
        if (m_IsKnockUpLoop)
        {
            if (m_actor.rigidbody.velocity.y < 0)
            {
				m_downForceTimer += Time.deltaTime;
                var downForce = m_downForce * Mathf.Sqrt(Mathf.Abs(m_actor.rigidbody.velocity.y));
                if (downForce.y > m_downForce.y * 5.0f)
                {
                    downForce.y = m_downForce.y * 5.0f;
                }
				// Ramp factor for the fall push. Example: 0.1 s of falling over a 0.5 s maximum
				// gives 0.2, and from 0.5 s on it stays at 1.
				float upTime = m_downForceTimer / m_downForceMaxTime;
				if(upTime > 1.0f)
				{
					upTime = 1.0f;
				}
                this.m_actor.rigidbody.AddForce(-downForce * Time.deltaTime * upTime);
            }
        }
	}
	
	/// <summary>
	/// Same landing and fall logic as ProcessKnockUp, plus the push near the top of the arc scaled
	/// by 5.
	/// </summary>
	private void ProcessKnockUpToDie()
    {
		ProcessFaceToObj();

        float velocity = Mathf.Abs(m_actor.rigidbody.velocity.x) + Mathf.Abs(m_actor.rigidbody.velocity.z);

        if (m_IsKnockUpToDieLoop && velocity < 5)
        {
            if (this.m_actor.Position.y < 0.1f)
            {
                var pos = this.m_actor.Position;
                pos.y = 0.1f;
                this.m_actor.Position = pos;
                this.m_actor.m_actionManager.Stop();
                this.m_actor.m_actionManager.Play(KnockUpToDieEnd);
                m_IsKnockUpToDieLoop = false;
                m_actor.rigidbody.detectCollisions = true;
            }
        }
        if (m_IsKnockUpToDieLoop)
        {
            if (m_actor.rigidbody.velocity.y > 0)
            {
                if (m_actor.rigidbody.velocity.y <= 2)
                {
                    m_downForceTimer = 0.0f;
                    var downForce = m_downForce;
                    this.m_actor.rigidbody.AddForce(-downForce * Time.deltaTime * 5);
                }
            }
        }
        if (m_IsKnockUpToDieLoop)
        {
            if (m_actor.rigidbody.velocity.y < 0)
            {
                m_downForceTimer += Time.deltaTime;
                var downForce = m_downForce * Mathf.Sqrt(Mathf.Abs(m_actor.rigidbody.velocity.y));
                if (downForce.y > m_downForce.y * 5.0f)
                {
                    downForce.y = m_downForce.y * 5.0f;
                }
                float upTime = m_downForceTimer / m_downForceMaxTime;
                if (upTime > 1.0f)
                {
                    upTime = 1.0f;
                }
                this.m_actor.rigidbody.AddForce(-downForce * Time.deltaTime * upTime);
            }
        }
	}
	
	/// <summary>
	/// Turns only while the attacker still exists (Unity's null test) and carries an Actor; zeroing
	/// the x angle keeps the body upright.
	/// </summary>
	private void ProcessFaceToObj()
	{
		if(m_attacker && m_attacker.GetComponent<Actor>()!= null)
		{
			m_actor.transform.LookAt(m_attacker.transform);
			var angles = m_actor.transform.eulerAngles;
			angles.x = 0.0f;
			m_actor.transform.eulerAngles = angles;
		}
	}
	
	/// <summary>
	/// Zeroing pitch after LookAt keeps the actor level when the target point is above or below it.
	/// </summary>
	private void ProcessFaceTo()
	{
		m_actor.transform.LookAt(m_lookDirection);
		var angles = m_actor.transform.eulerAngles; 
		angles.x = 0.0f;
		m_actor.transform.eulerAngles = angles;
	}
	
	/// <summary>
	/// Dread has no pause check. MoveToPoint is sent again every frame until the timer runs out.
	/// </summary>
	private void ProcessDread()
	{
		m_DreadTime -= Time.deltaTime;
		if(m_DreadTime <= 0.0f)
		{
			HurtOverDread();
		}else{
			DreadGoToBase();
		}
	}
	
	private void HurtOver()
	{
		
	}
	
	/// <summary>
	/// Used when an accepted hit cuts a knock-up short: it restores collisions and clears the loop
	/// flag before the usual ending.
	/// </summary>
	private void HurtOverUp()
	{
		m_actor.rigidbody.detectCollisions = true;
        m_IsKnockUpLoop = false;
		EnterHurtOver();
	}
	
	/// <summary>
	/// The unsubscribe here balances the subscription made in EnterFreezeHitState.
	/// </summary>
	private void HurtOverFreezeHit()
	{
		m_actor.m_eventManager.FreezeFrameEvent -= DoFreezeFrame;
		m_actor.m_actionManager.Resume();
		m_freezeHitTime = 0.0f;
		EnterHurtOver();
	}
	
	private void HurtOverFreezeKneeHit()
	{
		m_actor.m_eventManager.FreezeFrameEvent -= DoFreezeFrame;
		m_actor.m_actionManager.Resume();
		m_freezeKneeHitTime = 0.0f;
		EnterHurtOver();
	}
	
	/// <summary>
	/// After the hurt ends, the AI restarts from its configured start state, provided the actor has
	/// an AI manager.
	/// </summary>
	private void HurtOverDread()
	{
		EnterHurtOver();
		if(m_actor.m_aiManager)
		{
			m_actor.m_aiManager.ChangeState(m_actor.m_aiManager.m_aiManagerConfig.StartStateName);	
		}
	}

	/// <summary>
	/// The old reaction is closed first, so HurtOver fires for the old type before the new one
	/// begins. CurType is set before the Enter call, so DoActionOver handles any clip end under the
	/// new type.
	/// </summary>
	private void ChangeHurtState(HurtType type, object param)
	{
		switch (CurType)
		{
			case HurtType.FreezeHit: HurtOverFreezeHit(); break;
			case HurtType.FreezKneeHit: HurtOverFreezeKneeHit(); break;
			case HurtType.KnockUp: HurtOverUp(); break;
			default: EnterHurtOver(); break;
		}
		CurType = type;
		switch (type)
		{
			case HurtType.Hit:  EnterHitState(param); break;
			case HurtType.Stun: EnterStunState(param); break;
			// Airborne states move the actor to its special layer; ChangeLayerToNormal in
			// EnterHurtOver moves it back.
			case HurtType.KnockFlyOrBack: ChangeLayerToSpecial(); if (IsKnockFly) EnterKnockFly(param); else EnterKnockBack(param); break;
            case HurtType.KnockFlyOrBackToDie: ChangeLayerToSpecial(); if (IsKnockFly) EnterKnockFlyToDie(param); else EnterKnockBackToDie(param); break;
			case HurtType.KnockUp: ChangeLayerToSpecial(); EnterKnockUp(param); break;
            case HurtType.KnockUpToDie: ChangeLayerToSpecial(); EnterKnockUpToDie(param); break;
			case HurtType.Freeze: EnterFreezeState(); break;
			case HurtType.Paralyze: EnterParalyzeState(param); break;
			case HurtType.TinyHit: EnterTinyHitState(param); break;
			case HurtType.FreezeHit: EnterFreezeHitState(param); break;
			case HurtType.FreezKneeHit: EnterFreezeKneeHitState(param); break;
			case HurtType.Dread: EnterDreadState(param); break;
		}
	}

	/// <summary>
	/// Only actors tagged TAG_ENEMY or TAG_MYSELF change layer; any other tag keeps its layer.
	/// </summary>
	void ChangeLayerToSpecial()
	{
		if (m_actor.gameObject.tag == Global.TAG_ENEMY)
		{
			m_actor.gameObject.layer = Global.LAYER_ENEMY_SPECIAL;
		}
		if (m_actor.gameObject.tag == Global.TAG_MYSELF)
		{
			m_actor.gameObject.layer = Global.LAYER_MYSELF_SPECIAL;
		}
	}

	void ChangeLayerToNormal()
	{
		if (m_actor.gameObject.tag == Global.TAG_ENEMY)
		{
			m_actor.gameObject.layer = Global.LAYER_ENEMY;
		}
		if (m_actor.gameObject.tag == Global.TAG_MYSELF)
		{
			m_actor.gameObject.layer = Global.LAYER_MYSELF;
		}
	}
	
	private void EnterFreezeState()
	{
		m_actor.m_actionManager.Suspend();
        m_actor.rigidbody.constraints  = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
          | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	}
	
	/// <summary>
	/// param must be an Actor.TinyHitParam, or the cast throws. Random.Range(0, 2) on ints returns
	/// 0 or 1, so each of the two clips is picked about half the time.
	/// </summary>
	private void EnterTinyHitState(object param)
	{
		var hitParam = (Actor.TinyHitParam)param;

		int randomActionIndex = UnityEngine.Random.Range(0,2);
		bool isPlayed = false;
		m_actor.ResetAnimations();
		m_isTinyHitNeedFaceObj = hitParam.isNeedFaceObj;
		if(randomActionIndex == 0)
		{
			isPlayed = m_actor.m_actionManager.Play(HitAction1);
		}else
		{
			isPlayed = m_actor.m_actionManager.Play(HitAction2);
		}
		// A played clip gets a 2 s fallback timer on top of ActionOver; if no clip plays, the
		// reaction lasts only 0.5 s.
		if (isPlayed)
		{
			m_actor.m_eventManager.ActionOver += DoActionOver;
			m_hitTimer = 2.0f;
		}
		else
		{
            m_hitTimer = 0.5f;
		}
		m_attacker = hitParam.attack;
		// hitParam.attack must be set even when facing is off, because its position is read here
		// first.
		var directionToSelf = (m_actor.Position - m_attacker.transform.position).normalized;
		if(!m_isTinyHitNeedFaceObj)
		{
			directionToSelf = (m_actor.Position - m_actor.gameObject.transform.forward * 1.0f).normalized;
		}
		var hitForce = directionToSelf * hitParam.force;
		// Only the horizontal part is kept for facing, and FaceToAttacker receives it negated,
		// pointing back toward the attacker.
		var lookDirection = new Vector3(hitForce.x, 0, hitForce.z);
		this.m_actor.rigidbody.AddForce(hitForce);
		FaceToAttacker(-lookDirection);
	}
	
	private void EnterFreezeHitState(object param)
	{
		
		// param must be a boxed float; a boxed int or double throws on unboxing.
		m_freezeHitTime = (float)param;
		if (m_actor && m_actor.m_actionManager)
		{
			m_actor.ResetAnimations();
			m_actor.m_actionManager.Play(FreezeHitAction);
			// This subscription is removed in HurtOverFreezeHit, HurtOverFreezeKneeHit and
			// StopFreezeState. Each entry adds it once more.
			m_actor.m_eventManager.FreezeFrameEvent += this.DoFreezeFrame;
		}
	}
	
	private void EnterFreezeKneeHitState(object param)
	{
		m_freezeKneeHitTime = (float)param;
		if (m_actor && m_actor.m_actionManager)
		{
			m_actor.ResetAnimations();
			m_actor.m_actionManager.Play(FreezeHitKneeAction);
			m_actor.m_eventManager.FreezeFrameEvent += this.DoFreezeFrame;
		}
	}
	
	private void EnterDreadState(object param)
	{
		// Boxed float seconds, as for the other timed states.
		m_DreadTime = (float)param;
		DreadGoToBase();
	}
	
	/// <summary>
	/// Actors tagged TAG_MYSELF run to their own base point; all other tags run to the enemy base
	/// point.
	/// </summary>
	private void DreadGoToBase()
	{
		if(m_actor && m_actor.m_movementManager && Spawner.Active)
		{
			if(m_actor.tag == Global.TAG_MYSELF)
			{
				m_actor.m_movementManager.MoveToPoint(Spawner.Active.myselfBasePos.transform.position);	
			}else
			{
				m_actor.m_movementManager.MoveToPoint(Spawner.Active.enemyBasePos.transform.position);	
			}
		}
	}
	
	/// <summary>
	/// After the battle has ended this returns at once and keeps the old m_hitTimer; if that is
	/// zero, ProcessHit ends the hit on its next call. param is the attacking GameObject.
	/// </summary>
	private void EnterHitState(object param)
	{
		if((BattleScene.Active) && (BattleScene.Active.BattleHasEnded()))
		{
			return;
		}
		if (m_actor && m_actor.m_actionManager)
		{
			int randomActionIndex = UnityEngine.Random.Range(0,2);
			bool isPlayed = false;
			m_actor.ResetAnimations();
			if(randomActionIndex == 0)
			{
				isPlayed = m_actor.m_actionManager.Play(HitAction1);
			}else
			{
				isPlayed = m_actor.m_actionManager.Play(HitAction2);
			}
			if (isPlayed)
			{
				m_actor.m_eventManager.ActionOver += DoActionOver;
				m_hitTimer = 2.0f;
			}
			else
			{
				m_hitTimer = 0.7f;
			}
			m_attacker = (GameObject)param;
			var directionToSelf = (m_actor.Position - m_attacker.transform.position).normalized;
			var hitForce = directionToSelf * m_hitBackForce;
			var lookDirection = new Vector3(hitForce.x, 0, hitForce.z);
			// Base actors take neither the push nor the facing change.
			if(this.m_actor.tag != Global.TAG_ENEMY_BASE && this.m_actor.tag != Global.TAG_BASE)
			{
				this.m_actor.rigidbody.AddForce(hitForce);
				if(m_isNeedTowordAttack)
				{
					FaceToAttacker(-lookDirection);
				}
			}
		}
	}
	
	/// <summary>
	/// Stores only; ProcessFaceTo applies the direction on later frames.
	/// </summary>
	private void FaceToAttacker(Vector3 direction)
	{
		m_lookDirection = direction;
	}
	
	/// <summary>
	/// Paralyze ends by its timer in ProcessParalyze; the looping clip and ActionOver subscription
	/// keep the pose shown.
	/// </summary>
	private void EnterParalyzeState(object param)
	{
		m_paralyzeTime = (float)param;
		m_actor.m_actionManager.PlayLoop(ParalyzeAction, 1.0f);
		m_actor.m_eventManager.ActionOver += DoActionOver;
	}
	
	
	private void EnterStunState(object param)
	{
		m_stunTime = (float)param;
		m_actor.m_actionManager.PlayLoop(StunAction, 1.0f);
		m_actor.m_eventManager.ActionOver += DoActionOver;
	}
	
	/// <summary>
	/// Collisions stay off from here until landing in ProcessKnockUp or HurtOverUp.
	/// </summary>
	private void EnterKnockUp(object param)
	{
        m_actor.RigibodyConstaint_Freeze_Fly();
		m_actor.m_actionManager.Play(KnockUpActionStart);
		m_actor.m_eventManager.ActionOver += DoActionOver;
		var knockparam = (Actor.KnockForce)param;
		m_downForce = knockparam.downForce;
		var upForce = knockparam.upForce;
		var lookDirection = new Vector3(upForce.x, 0, upForce.z);
		ClearLastAddForce();
		m_actor.rigidbody.AddForce(upForce);
		FaceToAttacker(-lookDirection);
		m_attacker = knockparam.attack;
		m_actor.rigidbody.detectCollisions = false;
		
	}
	
	private void EnterKnockUpToDie(object param)
	{
        m_actor.RigibodyConstaint_Freeze_Fly();
        m_actor.m_actionManager.Play(KnockUpActionStart);
		m_actor.m_eventManager.ActionOver += DoActionOver;
		var knockparam = (Actor.KnockForce)param;
		m_downForce = knockparam.downForce;
		var upForce = knockparam.upForce;
		var lookDirection = new Vector3(upForce.x, 0, upForce.z);
		ClearLastAddForce();
		m_attacker = knockparam.attack;
		FaceToAttacker(-lookDirection);
		m_actor.rigidbody.detectCollisions = false;
	}
	
	private void EnterKnockFly(object param)
	{
        m_actor.RigibodyConstaint_Freeze_Fly();
        m_actor.m_actionManager.Play(KnockFlyActionStart);
		m_actor.m_eventManager.ActionOver += DoActionOver;
		var knockparam = (Actor.KnockForce)param;
		m_downForce = knockparam.downForce;
		var upForce = knockparam.upForce;
		var lookDirection = new Vector3(upForce.x, 0, upForce.z);
		ClearLastAddForce();
		m_actor.rigidbody.AddForce(upForce);
		FaceToAttacker(-lookDirection);
	}
	
	private void EnterKnockFlyToDie(object param)
	{
        m_actor.RigibodyConstaint_Freeze_Fly();
        m_actor.m_actionManager.Play(KnockFlyToDieStart);
		m_actor.m_eventManager.ActionOver += DoActionOver;
		var knockparam = (Actor.KnockForce)param;
		m_downForce = knockparam.downForce;
		var upForce = knockparam.upForce;
		var lookDirection = new Vector3(upForce.x, 0, upForce.z);
		ClearLastAddForce();
		FaceToAttacker(-lookDirection); 
	}
	
	private void EnterKnockBackToDie(object param)
	{
        m_actor.RigibodyConstaint_Freeze_Fly();
        m_actor.m_actionManager.Play(KnockBackToDieStart);
		m_actor.m_eventManager.ActionOver += DoActionOver;
		var knockparam = (Actor.KnockForce)param;
		var upForce = knockparam.upForce;
		var lookDirection = new Vector3(upForce.x, 0, upForce.z);
		ClearLastAddForce();
		FaceToAttacker(-lookDirection);
	}
	
	/// <summary>
	/// Knock back pushes with only the horizontal part of upForce, so the actor slides and does not
	/// rise.
	/// </summary>
	private void EnterKnockBack(object param)
	{
        m_actor.RigibodyConstaint_Freeze_Fly();
        m_actor.m_actionManager.Play(KnockBackActionStart);
		m_actor.m_eventManager.ActionOver += DoActionOver;
		var knockparam = (Actor.KnockForce)param;
		var upForce = knockparam.upForce;
		var lookDirection = new Vector3(upForce.x, 0, upForce.z);
		ClearLastAddForce();
		m_actor.rigidbody.AddForce(lookDirection);
		FaceToAttacker(-lookDirection);
	}

	private void ClearLastAddForce()
    {
	}
	
	
	/// <summary>
	/// The name must be a string, or the cast throws. Example for KnockUp: the start clip ends and
	/// the loop begins; after landing, ProcessKnockUp plays the end clip; the end clip leads to the
	/// stand clip, and the stand clip ends the reaction. For types without a case, any finished
	/// clip ends the reaction.
	/// </summary>
	private void DoActionOver(object name)
	{
		string param = (string)name;
		switch (CurType)
		{
            case HurtType.KnockFlyOrBack:
                // Fly and back names share one branch because IsKnockFly chose which chain
                // started.
                if (param == KnockBackActionStart)
                {
                    this.m_actor.m_actionManager.PlayLoop(this.KnockBackActionLoop);
                    m_IsKnockBackLoop = true;
                }
                else if (param == KnockBackActionEnd)
                {
                    EnterHurtOver();
                }
                else if (param == KnockFlyActionStart)
                {
                    m_actor.m_actionManager.PlayLoop(KnockFlyActionLoop);
                    m_IsKnockFlyLoop = true;
                }
                else if (param == KnockFlyActionEnd)
                {
                   m_actor.m_actionManager.Play(KnockFlyActionUp);
                }
                else if (param == KnockFlyActionUp)
                {
                    EnterHurtOver();
                }
                break;
            case HurtType.KnockFlyOrBackToDie:
                if (param == KnockBackToDieStart)
                {
                    this.m_actor.m_actionManager.PlayLoop(this.KnockBackToDieLoop);
                    m_IsKnockBackToDieLoop = true;
                }
                else if (param == KnockBackToDieEnd)
                {
                    EnterHurtOver();
                }
                else if (param == KnockFlyToDieStart)
                {
                    m_actor.m_actionManager.PlayLoop(KnockFlyToDieLoop);
                    m_IsKnockFlyToDieLoop = true;
                }
                else if (param == KnockFlyToDieEnd)
                {
                    EnterHurtOver();
                }
                break;
            case HurtType.KnockUp:
                if (param == KnockUpActionStart)
                {
                    m_actor.m_actionManager.PlayLoop(KnockUpActionLoop);
                    m_IsKnockUpLoop = true;
                }
                else if (param == KnockUpActionEnd)
                {
                    m_actor.m_actionManager.Play(KnockUpActionUp);
                }
                else if (param == KnockUpActionUp)
                {
                    EnterHurtOver();
                }
                break;
            case HurtType.KnockUpToDie:
                if (param == KnockUpToDieStart)
                {
                    m_actor.m_actionManager.PlayLoop(KnockUpActionLoop);
                    m_IsKnockUpToDieLoop = true;
                }
                else if (param == KnockUpToDieEnd)
                {
                    EnterHurtOver();
                }
                break;
            default: EnterHurtOver();
                break;
		}
	}
	
	
	
	/// <summary>
	/// Public so other code can close a reaction. HurtOver is raised before CurType is cleared, so
	/// listeners learn which reaction ended. Base actors are put back into the idle loop.
	/// </summary>
	public void EnterHurtOver()
	{
        switch (CurType)
        {
            case HurtType.KnockFlyOrBack:
            case HurtType.KnockFlyOrBackToDie:
            case HurtType.KnockUp:
            case HurtType.KnockUpToDie:
                ChangeLayerToNormal();
                break;
            case HurtType.FreezeHit:
            case HurtType.FreezKneeHit:
                break;
        }
		if (m_actor.IsBaseActor()) {
			m_actor.m_actionManager.PlayLoop (Global.ActionIdle);
		}
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
		m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.HurtOver,CurType);
		CurType = HurtType.None;
		m_actor.m_actionManager.ResumeSpecialSpeed (ActionData.Type.Hurt);
	}
	
	/// <summary>
	/// Returns true only when the reaction actually changed. Example: CurType is Hit and a KnockUp
	/// arrives with IsValid and WeightHit at that index true; ChangeHurtState runs and CleanBeHitHp
	/// is called. When idle, the default case accepts any valid type.
	/// </summary>
	public bool OnEventHurt(HurtType type, object param)
	{
		if (IsValid[(int)type])
		{
			var newType = type;
			var isforce = false;
			switch (CurType)
			{
				case HurtType.Stun: isforce=WeightStun[(int)type]; break;
				case HurtType.Hit: isforce=WeightHit[(int)type];break;
				case HurtType.KnockFlyOrBack: isforce=WeightKnockFlyOrBack[(int)type];break;
				case HurtType.Freeze: isforce=WeightFreeze[(int)type];break;
                case HurtType.KnockFlyOrBackToDie:
                case HurtType.KnockUpToDie: isforce = false; break; //never stop knock back or fly stop.
				case HurtType.Paralyze: isforce=WeightParalyze[(int)type];break;
				case HurtType.KnockUp: isforce=WeightKnockUp[(int)type];break;
				case HurtType.TinyHit: isforce=WeightTinyHit[(int)type];break;
				case HurtType.FreezeHit: isforce=WeightFreezeHit[(int)type];break;
				case HurtType.FreezKneeHit: isforce=WeightFreezeKneeHit[(int)type];break;
				case HurtType.Dread: isforce=WeightDreadHit[(int)type];break;
                default: isforce = true;break;
			}
			// A dying actor bypasses the weights but accepts only KnockFlyOrBack or KnockUp,
			// converted to their ToDie forms. Any other type is refused even when its weight
			// allows it.
			if (isforce || m_actor.ReadyToDie)
		    {
		        if (m_actor.ReadyToDie)
		        {
		            if (type == HurtType.KnockFlyOrBack)
		            {
		                newType = HurtType.KnockFlyOrBackToDie;
		            }
		            else if(type == HurtType.KnockUp)
		            {
		                newType = HurtType.KnockUpToDie;
		            }
		            else
		            {
		                return false;
		            }
		        }
		
		        ChangeHurtState(newType, param);
		        m_actor.CleanBeHitHp();
		        return true;
		    }
		}
		return false;
	}
	
	/// <summary>
	/// Clears only the three frozen states and raises no HurtOver. The three ResumeSpecialSpeed
	/// calls run whatever the current state, and the method always returns false.
	/// </summary>
	public bool StopFreezeState()
	{
		if (CurType == HurtType.Freeze || CurType == HurtType.FreezeHit || CurType == HurtType.FreezKneeHit)
		{
            UnRegisterEvent();
            m_actor.m_eventManager.FreezeFrameEvent -= DoFreezeFrame;
			CurType = HurtType.None;
            m_actor.m_actionManager.RecoverCurrAnimationSpeed();
			m_actor.RigibodyConstaint_Freeze_Normal();
		}
		m_actor.m_actionManager.ResumeSpecialSpeed (ActionData.Type.Hurt);
		m_actor.m_actionManager.ResumeSpecialSpeed (ActionData.Type.Normal);
		m_actor.m_actionManager.ResumeSpecialSpeed (ActionData.Type.Skill);
		return false;
	}
	
	/// <summary>
	/// Ends without ceremony: unlike EnterHurtOver it raises no HurtOver and leaves the layer as it
	/// is.
	/// </summary>
	public void StopCurrHurt()
	{
		UnRegisterEvent();
		CurType = HurtType.None;
		m_actor.m_actionManager.ResumeSpecialSpeed (ActionData.Type.Hurt);
	}
	
	public void UnRegisterEvent()
    {
		m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
	}
	
	/// <summary>
	/// The None check keeps -1 from being used as an index.
	/// </summary>
	public bool CurrTypeIsAvoidDamage()
	{
		if (CurType != HurtType.None)
		{
			return IsAvoidDamage[(int)CurType];
		}
		return false;
	}
	
	/// <summary>
	/// Handler for FreezeFrameEvent, added by both freeze-hit Enter methods and removed when they
	/// end.
	/// </summary>
	public void DoFreezeFrame()
	{
		m_actor.m_actionManager.Suspend ();
	}
	
	#endregion
	
	
	
	#region private values
	

	/// <summary>
	/// Seconds of stun left, counted down only while the game is not paused.
	/// </summary>
	private float m_stunTime;
	
	private float m_paralyzeTime;
	
	private float m_freezeHitTime;
	
	private float m_freezeKneeHitTime;

	/// <summary>
	/// Set by Hit, TinyHit and the KnockUp entries; ProcessFaceToObj turns the actor toward it.
	/// </summary>
	private GameObject m_attacker;

	private bool m_IsKnockUpLoop;

	private bool m_IsKnockUpToDieLoop;
	
	private float m_DreadTime;
	
	/// <summary>
	/// Fallback for Hit and TinyHit in case the clip's ActionOver never arrives.
	/// </summary>
	private float m_hitTimer;
	
	#endregion
}
