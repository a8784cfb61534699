/*
 * Drives one actor's movement as a state machine on top of a Unity NavMeshAgent, with a looping
 * animation for each movement. Each public command (point, direction, object, base, strafing,
 * circling, rotating, distance keeping, target locking, actions, idling) switches state through
 * SetMovement. SetMovement ends whatever was running, then the command configures the agent's
 * destination, speed, stopping distance and update flags and starts an animation through Play.
 * Update then advances the current state every frame: it counts timers down, re-paths on
 * intervals, checks for arrival and calls End. End and Interrupt both go through EndMovement,
 * which restores the saved agent settings, clears the path and sets None, and then each raises a
 * Completed or Interrupted event on the actor's event manager. Start needs m_actor already
 * assigned, because it takes the agent from it and enters an endless Idle.
 */
using UnityEngine;


public class MovementManager : MonoBehaviour {

	/// <summary>
	/// None means no movement is active. Update has no case for None, so the actor stays still
	/// until another command arrives.
	/// </summary>
	public enum Movement {
		None,
		Idle,
		MoveToPoint,
		MoveAlongDirection,
		MoveToObject,
		MoveForward,
		MoveBackward,
		MoveLeftSide,
		MoveRightSide,
		Rotate,
		RotateTo,
		AdjustDistance,
		KeepDistance,
		LockTarget,
		DoAction,
		MoveRound,
		MoveToBase,
	}

	[HideInInspector]
	public Actor m_actor;
	[HideInInspector]
	public NavMeshAgent m_navMeshAgent;
	[HideInInspector]
	public float m_moveActionSpeed = 1f;

	/// <summary>
	/// The current state. Only SetMovement and EndMovement write it, and commands that are ignored
	/// leave it unchanged.
	/// </summary>
	private Movement m_movement = Movement.Idle;
	/// <summary>
	/// While this is true, Update returns at once, so every timer and re-path in the current state
	/// is frozen.
	/// </summary>
	private bool m_isSuspended = false;

	/// <summary>
	/// Range in seconds for the idle interval timer, which is redrawn at random whenever it runs
	/// out. StayIdle can replace these defaults.
	/// </summary>
	private float m_breathIntevalMin = 5f;
	private float m_breathIntevalMax = 8f;
	/// <summary>
	/// Countdown shared by several states: the duration in Idle, KeepDistance, LockTarget and
	/// MoveRound, the travel time in the straight moves, and the turn time in Rotate.
	/// </summary>
	private float m_timer = 0f;

	//MoveToObject
	private GameObject m_target = null;
	private Actor m_targetActor = null;
	/// <summary>
	/// Distance beyond which MoveToBase heads along the actor's own forward direction instead of
	/// straight at the base.
	/// </summary>
	private float m_forwardDistance = 0f;

	//MoveBackward MoveLeftSide MoveRightSide and so on
	private float m_speedOld = 0f;
	/// <summary>
	/// Set only when a state is entered from a different state. Repeating the same command
	/// therefore keeps the first saved value, and EndMovement restores that value.
	/// </summary>
	private float m_stoppingDistanceOld = 0f;

	//MoveToObject Or Repath after a time interval or KeepDistance
	private float m_inteval = 0f;
	/// <summary>
	/// Counts down towards zero in most states. MoveRound counts it up instead and resets it to 0
	/// each time it reaches m_inteval.
	/// </summary>
	private float m_intevalTimer = 0f;

	//KeepDistance
	private float m_distanceMin = 0f;
	private float m_distanceMax = 0f;

	//MoveToObject
	private Space m_space;
	private float m_radius = 0f;
	/// <summary>
	/// Reused per state: the offset angle in MoveToObject, the circling step in MoveRound, the
	/// signed turn in Rotate and the stop tolerance in RotateTo.
	/// </summary>
	private float m_angle = 0f;

	private Vector3 m_toDirection = Vector3.zero;

	private string m_actionName = null;

	private bool m_isFaceTarget = false;

	/// <summary>
	/// For a dragon boss, asks the target for a position computed from this actor's own position
	/// instead of using its plain Position. Update and LookAtTarget use this for every tracked
	/// target.
	/// </summary>
	Vector3 GetTargetPos() {
		if (m_targetActor.IsDragonBoss) {
			return m_targetActor.DragonBossPosition(m_actor.Position);
		} else {
			return m_targetActor.Position;
		}
	}

	/* 
	 * Real time movement
	 * Right and left are based on the set-up of the character structure in the model
	 * Behind, Front, Left, Right are based on the actor's own orientations
	 */

	//Move to a place.
	public void MoveToPoint(Vector3 pos) {
		// Uses no offset and keeps the agent's current stopping distance.
		MoveToPoint(pos, 0, 0, m_navMeshAgent.stoppingDistance );
	}
	public void MoveToPoint(Vector3 pos, float stoppingDistance) {
		MoveToPoint(pos, 0, 0, stoppingDistance);
	}

	//Move to a place.
	public void MoveToPoint(Vector3 pos, float radius, float angle, float stoppingDistance) {
		if (m_navMeshAgent == null) {
			return;
		}

		// SetMovement runs first because ending a previous MoveTo state restores its saved
		// stopping distance. The value captured here is then the restored one, not a temporary
		// one.
		if (SetMovement(Movement.MoveToPoint)) {
			m_stoppingDistanceOld = m_navMeshAgent.stoppingDistance;
		}
		m_navMeshAgent.stoppingDistance = stoppingDistance;
		m_navMeshAgent.updatePosition = true;
		m_navMeshAgent.updateRotation = true;
		// Offset in world XZ: radius 2 at angle 0 gives (0,0,2), and at 90 gives (2,0,0). A radius
		// of 0 gives no offset.
		Vector3 offset = new Vector3 (radius * Mathf.Sin (angle*Mathf.Deg2Rad), 0, radius * Mathf.Cos (angle*Mathf.Deg2Rad));
		m_navMeshAgent.SetDestination (pos + offset);
		Play (Global.ActionMove);
	}

	//Move along a direction.
	public bool MoveAlongDirection(Vector3 direction, Space space, float time) {
		if (m_navMeshAgent == null) {
			return false;
		}
		if (space == Space.Self) {
			direction = m_actor.transform.TransformDirection (direction); //transform this direction from local space to world space
		}
		// The distance covered is time multiplied by speed. For example, time 2 at speed 3.5 puts
		// the destination 7 units away along the normalized direction.
		Vector3 dest = m_actor.Position + direction.normalized * time * m_navMeshAgent.speed;
		NavMeshPath path = new NavMeshPath();
		// If no path can be computed, the method returns false before changing state, so the
		// current movement keeps running.
		if ( ! m_navMeshAgent.CalculatePath( dest, path)) return false;

		SetMovement (Movement.MoveAlongDirection);
		m_navMeshAgent.updatePosition = true;
		m_navMeshAgent.updateRotation = true;
		m_navMeshAgent.SetDestination (dest);
		Play (Global.ActionMove);
		return true;
	}

	//Move to any object.
	public void MoveToObject(GameObject go, float repathInteval, float stoppingDistance) {
		MoveToObject (go, repathInteval, stoppingDistance, Space.World, 0,0);//without offset
	}

	//Move to any object with an offset.
	public void MoveToObject(GameObject go, float repathInteval, float stoppingDistance, Space space, float radius, float angle) {
		if (m_navMeshAgent == null) {
			return;
		}

		if (go) {

			if (m_actor.IsDragonBoss) {
				Debug.Log ("Why To Here!!!!????");
			}

			// Saves the stopping distance only when entering from another state, as in
			// MoveToPoint.
			if (SetMovement(Movement.MoveToObject)) {
				m_stoppingDistanceOld = m_navMeshAgent.stoppingDistance;
			}
			m_navMeshAgent.stoppingDistance = stoppingDistance;
			m_intevalTimer =  repathInteval;
			m_inteval = repathInteval;
			m_target = go;
			m_targetActor = go.GetComponent<Actor>();
			m_navMeshAgent.updatePosition = true;
			m_navMeshAgent.updateRotation = true;
			m_space = space;
			m_radius = radius;
			m_angle = angle;
			Vector3 offset = Vector3.zero;
			// Self space rotates the same offset by the target's orientation, so the angle is
			// measured from the target's facing. World space measures it from the world Z axis.
			if (m_radius > 0) {
				if (m_space == Space.World) {
					offset = new Vector3 (m_radius * Mathf.Sin (m_angle * Mathf.Deg2Rad), 0, 
					                     m_radius * Mathf.Cos (m_angle * Mathf.Deg2Rad));
				} else if (m_space == Space.Self) {
					offset = m_target.transform.TransformDirection (new Vector3 (m_radius * Mathf.Sin (m_angle * Mathf.Deg2Rad), 0, 
				                                                        		 m_radius * Mathf.Cos (m_angle * Mathf.Deg2Rad)));
				}
			}
			// The first destination uses the object's transform position. Later re-paths in Update
			// use GetTargetPos.
			m_navMeshAgent.SetDestination ( go.transform.position + offset);
			Play(Global.ActionMove);
		} else {
			Debug.LogError("Error! Trying to move to a null object!");
		}
	}

	//Move to any base position.
	public void MoveToBase(GameObject go, float repathInteval, float stoppingDistance, float forwardDistance) {
		if (m_navMeshAgent == null) {
			return;
		}
		
		if (go) {
			if (SetMovement(Movement.MoveToBase)) {
				m_stoppingDistanceOld = m_navMeshAgent.stoppingDistance;
			}
			m_navMeshAgent.stoppingDistance = stoppingDistance;
			m_intevalTimer =  repathInteval;
			m_inteval = repathInteval;
			m_target = go;
			m_targetActor = go.GetComponent<Actor>();
			m_forwardDistance = forwardDistance;
			m_navMeshAgent.updatePosition = true;
			m_navMeshAgent.updateRotation = true;
			Vector3 myPosition = m_actor.Position;
			Vector3 goPosition = go.transform.position;
			Vector3 destination = goPosition;
			// When the base is farther away than m_forwardDistance, the destination is m_forward
			// scaled by the length of the base direction's projection onto it. A base 10 away at
			// 60° off forward gives 10·cos60 = 5 times m_forward. Past 90° the cosine is negative
			// and the point lies behind.
			if ((goPosition - myPosition).sqrMagnitude > m_forwardDistance * m_forwardDistance) {
				Vector3 toDir = goPosition - myPosition;
				destination = myPosition + m_actor.m_forward * toDir.magnitude 
					* Mathf.Cos (Vector3.Angle (toDir, m_actor.m_forward) * Mathf.Deg2Rad);
			}
			m_navMeshAgent.SetDestination (destination);
			Play(Global.ActionMove);
		} else {
			Debug.LogError("Error! Trying to move to a null Base!");
		}
	}

	//Move forward continuously.
	public void MoveForward(float time) {
		if (m_navMeshAgent == null) {
			return;
		}

		// Does not save or scale the agent speed, so EndMovement leaves the speed unchanged for
		// this state.
		SetMovement (Movement.MoveForward);
		m_timer = time;
		Vector3 dest = m_actor.Position + m_actor.transform.forward * time * m_navMeshAgent.speed;
		m_navMeshAgent.updatePosition = true;
		m_navMeshAgent.updateRotation = true;
		m_navMeshAgent.SetDestination (dest);
		Play (Global.ActionMove);
	}

	//Move backward continuously. You may adjust the distance to the focus actor since the movement component only assists you to do some backward movements in short time.
	public void MoveBackward(float time) {
		MoveBackward (null, time);
	}
	public void MoveBackward(Actor actor, float time) {
		if (m_navMeshAgent == null) {
			return;
		}

		// The speed is saved only on entry, so repeated calls keep multiplying the original speed
		// rather than an already reduced one.
		if (SetMovement(Movement.MoveBackward)) {
			m_speedOld = m_navMeshAgent.speed;
		}
		// The ratio is applied to the saved agent speed. EndMovement puts back m_speedOld.
		m_navMeshAgent.speed = m_speedOld * m_actor.SpeedRatioMoveBackwards;
		m_timer = time;
		if (actor != null) {
			m_target = actor.gameObject;
			m_targetActor = actor;
		} else {
			m_target = null; 
			m_targetActor = null;
		}
		// The destination uses the reduced speed, so time still matches the travel duration.
		Vector3 dest = m_actor.Position - m_actor.transform.forward * time * m_navMeshAgent.speed;
		m_navMeshAgent.updatePosition = true;
		// Agent rotation stays off so the actor keeps its facing while backing up. When a target
		// is given, Update turns the actor towards it.
		m_navMeshAgent.updateRotation = false;
		m_navMeshAgent.SetDestination (dest);
		Play (Global.ActionMoveBack);
	}
	
	public void MoveLeftSide(float time) {
		MoveLeftSide (null, time);
	}
	public void MoveLeftSide(Actor actor, float time) {
		if (m_navMeshAgent == null) {
			return;
		}

		if (SetMovement(Movement.MoveLeftSide)) {
			m_speedOld = m_navMeshAgent.speed;
		}

		// Both sideways moves use the same ratio on the saved speed, and EndMovement restores that
		// speed.
		m_navMeshAgent.speed = m_speedOld * m_actor.Editor_speedRatioMoveSideways ;
		m_timer = time;
		if (actor != null) {
			m_target = actor.gameObject;
			m_targetActor = actor;
		} else{ 
			m_target = null;
			m_targetActor = null;
		}
		// Left is the negative of the transform's right axis. MoveRightSide uses the positive
		// axis.
		Vector3 dest = m_actor.Position - m_actor.transform.right * time * m_navMeshAgent.speed;
		m_navMeshAgent.updatePosition = true;
		m_navMeshAgent.updateRotation = false;
		m_navMeshAgent.SetDestination (dest);
		Play (Global.ActionMoveLeft);
	}

	public void MoveRightSide(float time) {
		MoveRightSide (null, time);
	}
	public void MoveRightSide(Actor actor, float time) {
		if (m_navMeshAgent == null) {
			return;
		}

		if (SetMovement(Movement.MoveRightSide)) {
			m_speedOld = m_navMeshAgent.speed;
		}
		m_navMeshAgent.speed = m_speedOld * m_actor.Editor_speedRatioMoveSideways ;
		m_timer = time;
		if (actor != null) {
			m_target = actor.gameObject;
			m_targetActor = actor;
		} else { 
			m_target = null;
			m_targetActor = null;
		}
		Vector3 dest = m_actor.Position + m_actor.transform.right * time * m_navMeshAgent.speed;
		m_navMeshAgent.updatePosition = true;
		m_navMeshAgent.updateRotation = false;
		m_navMeshAgent.SetDestination (dest);
		Play (Global.ActionMoveRight);
	}
	
	//Move around a target.
	public void MoveRound(GameObject go, bool isMoveRoundLeftSide, float minDis, float maxDis, float inteval, float duration, bool isFaceTarget, float speed) {
		if (m_navMeshAgent == null) {
			return;
		}

		if (go) {
			// Saves the speed on entry, then scales the live agent speed by the given factor.
			// EndMovement puts back the saved speed.
			if (SetMovement(Movement.MoveRound)) {
				m_speedOld = m_navMeshAgent.speed;
			}
			m_navMeshAgent.speed *= speed;

			// True means first approach the ring at the middle distance. Update switches to
			// circling once the actor is near the ring.
			m_isAdjustingDistance = true;
			m_target = go;
			m_targetActor = go.GetComponent<Actor>();
			m_inteval = inteval;
			m_intevalTimer = 0;
			m_timer = duration;
			m_distanceMin = minDis;
			m_distanceMax = maxDis;
			m_isFaceTarget = isFaceTarget;
			// Each circling step rotates the actor's bearing from the target by this many degrees
			// about Y. The sign picks the direction around the target.
			if (isMoveRoundLeftSide) {
				m_angle = 30;
			} else {
				m_angle = -30;	
			}
			m_navMeshAgent.updatePosition = true;
			m_navMeshAgent.updateRotation = true;
			Vector3 targetPos = GetTargetPos ();
			Vector3 myPos = m_actor.Position;
			// Heads for the point on the actor's current bearing from the target at the middle of
			// the band. For example, min 4 and max 8 place it 6 units from the target.
			m_navMeshAgent.SetDestination (targetPos + (myPos - targetPos).normalized * (m_distanceMax*0.5f+m_distanceMin*0.5f) );
			Play (Global.ActionMove, speed);
		} else {
			Debug.LogError("Error! Trying to move round with a null object!");
		}
	}

	public void SendStayIdle(float duration) {

	}

	//Rotate around the Actor's Y-axis. 
	public void Rotate(float angle) {
		if (m_navMeshAgent == null) {
			return;
		}
		SetMovement (Movement.Rotate);
		m_navMeshAgent.updatePosition = false;
		m_navMeshAgent.updateRotation = false;
		// Turn time is the angle divided by the angular speed. For example, 90° at 120°/s gives
		// 0.75 s, during which Update spins at full angular speed.
		m_timer = Mathf.Abs(angle / m_navMeshAgent.angularSpeed);
		m_angle = angle;
		Play (Global.ActionMove);
	}

	//Rotate around and look at the object.
	public void RotateTo(GameObject go, float angle) {
		if (m_navMeshAgent == null) {
			return;
		}

		if (go) {
			SetMovement(Movement.RotateTo);
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
			m_target = go;
			m_targetActor = go.GetComponent<Actor>();
			m_angle = angle;
			// Actors whose GameObject name contains "Mage" play idle while turning. All others
			// play the move animation.
			if ((m_actor.gameObject).name.Contains("Mage")) {
				Play(Global.ActionIdle);
			}else {
				Play (Global.ActionMove);
			}
		}
	}

	/// <summary>
	/// Shared by MoveRound, KeepDistance and AdjustDistance to tell whether the agent is currently
	/// walking to a correction point.
	/// </summary>
	bool m_isAdjustingDistance = false;
	//Adjust distance from the target to the box distance by moing left,right,forward or backwards.
	public void AdjustDistance(GameObject go, float minDis, float maxDis, float inteval) {
		if (m_navMeshAgent == null) {
			return;
		}

		if (go) {
			SetMovement(Movement.AdjustDistance);
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
			m_target = go;
			m_targetActor = go.GetComponent<Actor>();
			m_inteval = inteval;
			// A zero interval timer makes Update check the distance on the first frame.
			m_intevalTimer = 0;
			m_distanceMin = minDis;
			m_distanceMax = maxDis;
			if (m_distanceMax < m_distanceMin) {
				Debug.LogError("Adjust distance error! Max distance is less than min distance.");
			}
			m_isAdjustingDistance = false;
			// Update allows at most two retreats when too close. Once both are used and the next
			// check comes due, the state ends.
			m_adjustingDistanceCounter = 2;
			Play(Global.ActionIdle);
		} else {
			Debug.LogError("Error! Trying to keep distance with a null object!");
		}
	}

	private int m_adjustingDistanceCounter;

	//If the distance is out of the box distance, adjust it.
	public void KeepDistance(GameObject go, float minDis, float maxDis, float inteval, float duration) {
		if (m_navMeshAgent == null) {
			return;
		}

		if (go) {
			SetMovement(Movement.KeepDistance);
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
			m_target = go;
			m_targetActor = go.GetComponent<Actor>();
			m_timer = duration;
			m_inteval = inteval;
			// Works like AdjustDistance but never finishes on its own when the distance is fine.
			// It runs until the duration expires or the target is gone.
			m_intevalTimer = 0;
			m_distanceMin = minDis;
			m_distanceMax = maxDis;
			m_isAdjustingDistance = false;
			Play(Global.ActionIdle);
		} else {
			Debug.LogError("Error! Trying to keep distance with a null object!");
		}
	}

	//You cannot move, but always face a target, no matter how it moves.
	public void LockTarget(GameObject go, float inteval, float duration) {
		if (m_navMeshAgent == null) {
			return;
		}

		if (go) {
			SetMovement(Movement.LockTarget);
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
			m_target = go;
			m_targetActor = go.GetComponent<Actor>();
			m_timer = duration;
			m_inteval = inteval;
			m_intevalTimer = 0;
			Play(Global.ActionIdle);
		} else {
			Debug.LogError("Error! Trying to lock a null object!");
		}
	}

	//do action by repeating, and finish when do action completed.
	public void DoAction(string name, int count, float speed) {
		if (m_navMeshAgent == null) {
			return;
		}
		// Calling DoAction again while an action is already running is ignored, so the first
		// action and its subscription stay in place.
		if ( ! SetMovement(Movement.DoAction)) {
			return;
		}

		m_actionName = name;
		m_actor.m_actionManager.Play(name, speed, count);
		// The state ends only through DoActionOver or an interrupt. Update's DoAction case does
		// nothing.
		m_actor.m_eventManager.ActionOver += DoActionOver;
	}

	void DoActionOver(object name) {
		// Only the matching action name ends the state. Other actions finishing are ignored.
		if ((string)name == m_actionName) {
			End();
		}
	}

	/*
	 * State control
	 */

	public Movement GetMovement() {
		return m_movement;
	}

	/// <summary>
	/// Re-entering the current state returns false without ending it. Callers use the return value
	/// to decide whether to save the speed or stopping distance.
	/// </summary>
	private bool SetMovement(Movement movement) {
		if (m_movement == movement) {
			return false;
		}
		// Every state except Idle halts the agent's current path first. Each command then sets a
		// new destination if it needs one.
		if (movement != Movement.Idle) {
			m_navMeshAgent.Stop ();
		}
		// Ending here raises Movement_Completed for the replaced state, not Interrupted.
		if (m_movement != Movement.None) {
			End ();
		}
		m_movement = movement;
		return true;
	}
	
	void Start () {
		// m_actor must already be assigned, because the agent reference is copied from it.
		m_navMeshAgent = m_actor.m_navMeshAgent;

		// An infinite duration means the Idle countdown never reaches zero.
		StayIdle (float.PositiveInfinity);

		// Friend collisions are recorded here and turned into sidesteps by
		// HandleCollisionActorOver.
		m_actor.FriendEnterCollisionEvent += SetCollisionActor;
		m_actor.FriendExitCollisionEvent += ResetCollisionActor;
	}

	void OnDisable () {
	}

	void Update () {
		if (m_isSuspended) {
			return;
		}

		switch (m_movement) {
		case Movement.Idle:
			// Idle ends only when its duration expires. Meanwhile the interval timer is redrawn
			// from the idle range each time it runs out.
			m_timer -= Time.deltaTime;
			if (m_timer < 0) {
				End();
			} else {
				m_intevalTimer -= Time.deltaTime;
				if (m_intevalTimer < 0) {
					m_intevalTimer = Random.Range(m_breathIntevalMin, m_breathIntevalMax);
				}
			}
			break;
		case Movement.MoveToPoint:
			// Arrival is measured against the agent's destination, including any offset, using
			// squared distances to avoid a square root.
			if ((m_navMeshAgent.destination - m_actor.Position).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance) {
				End();
			}
			break;
		case Movement.MoveAlongDirection:
			m_timer -= Time.deltaTime;
			// Ends on arrival or when the timer runs out, whichever comes first.
			if ( (m_navMeshAgent.destination - m_actor.Position).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance 
			    || m_timer<=0) {
				End();
			}
			break;
		case Movement.MoveToObject: 
			// The interval timer keeps counting down during a sidestep, so a re-path can happen as
			// soon as the sidestep ends.
			m_intevalTimer -= Time.deltaTime;
			if ((m_navMeshAgent.destination - m_actor.Position).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance) {
				End();
			}else if(HandleCollisionActorOver() && m_intevalTimer <= 0) {
				if (m_target) {
					m_intevalTimer = m_inteval;
					Vector3 offset = Vector3.zero;
					if (m_space == Space.World) {
						offset = new Vector3 (m_radius * Mathf.Sin (m_angle * Mathf.Deg2Rad), 0, 
						                      m_radius * Mathf.Cos (m_angle * Mathf.Deg2Rad));
					} else {
						offset = m_target.transform.TransformDirection (new Vector3 (m_radius * Mathf.Sin (m_angle * Mathf.Deg2Rad), 0, 
						                                                              m_radius * Mathf.Cos (m_angle * Mathf.Deg2Rad)));
					}
					m_navMeshAgent.SetDestination (GetTargetPos () + offset);
					Play(Global.ActionMove);
				}else{
					End();
				}
			}
			break;
		case Movement.MoveToBase:
			m_intevalTimer -= Time.deltaTime;
			Vector3 myPosition = m_actor.Position;
			// Ends if the base object has been destroyed. Unity's overloaded bool test treats a
			// destroyed object as false.
			if (!m_target) {
				End();
				break;
			}
			Vector3 destination = GetTargetPos();
			// Arrival is measured to the base itself rather than to the agent's projected
			// destination.
			if ((destination - myPosition).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance) {
				End();
			} else if (m_intevalTimer <= 0) {
				if (m_target) {
					m_intevalTimer = m_inteval;
					Vector3 dest = destination;
					// Uses the same forward projection as MoveToBase while still farther away than
					// m_forwardDistance. Closer than that, it heads straight at the base.
					if ((destination - myPosition).sqrMagnitude > m_forwardDistance * m_forwardDistance) {
						Vector3 toDir = destination - myPosition;
						dest = myPosition + m_actor.m_forward * toDir.magnitude 
							* Mathf.Cos (Vector3.Angle (toDir, m_actor.m_forward) * Mathf.Deg2Rad);
					}
					m_navMeshAgent.SetDestination (dest);
					Play(Global.ActionMove);
				} else {
					End();
				}
			}
			break;
		case Movement.MoveForward:
			m_timer -= Time.deltaTime;
			if ( (m_navMeshAgent.destination - m_actor.Position).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance 
			    ||m_timer<=0) {
				End();
			}
			break;
		case Movement.MoveBackward:
		case Movement.MoveLeftSide:
		case Movement.MoveRightSide:
			m_timer -= Time.deltaTime;
			if ((m_navMeshAgent.destination - m_actor.Position).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance
			    || m_timer <= 0) {
				End();
			} 
			// Keeps the actor turned towards the given target while it strafes or backs up.
			if (m_target != null) {
				LookAtTarget();
			}
			break;
		case Movement.Rotate:
			// A positive m_angle turns by negative degrees about Y and a negative one by positive
			// degrees, at full angular speed until the timer ends.
			m_actor.transform.Rotate(0, m_navMeshAgent.angularSpeed * Time.deltaTime * (m_angle > 0 ? -1 : 1), 0);
			m_timer -= Time.deltaTime;
			if (m_timer <= 0) {
				End();
			}
			break;
		case Movement.RotateTo:
			if (m_target) {
				Vector3 targetPos = GetTargetPos ();
				Vector3 myPos = m_actor.Position;

				// f is this frame's allowed turn in degrees and d is the remaining angle to the
				// target.
				float f = m_navMeshAgent.angularSpeed * Time.deltaTime;
				float d = Vector3.Angle(m_actor.transform.forward, targetPos - myPos);
				if (f > d) {
					m_actor.transform.LookAt (targetPos);
					End ();
				}else {
					// Slerp by the fraction f/d turns roughly f degrees towards the target. For
					// example, 120°/s at 0.02 s gives f 2.4, and with d at 60 the fraction is
					// 0.04.
					m_actor.transform.rotation = Quaternion.LookRotation(Vector3.Slerp(m_actor.transform.forward, targetPos - myPos, f/d));
					// m_angle serves as a tolerance, so the state ends once the remaining angle is
					// within it.
					if (d <= m_angle) {
						End ();
					}
				}
				m_actor.FixRotation ();
			}else{
				End();
			}
			break;
		case Movement.KeepDistance:
			m_timer -= Time.deltaTime;
			// Ends when the duration expires or the target is destroyed. The next block checks the
			// same conditions so it skips the ended state.
			if (m_timer <= 0 || !m_target) {
				End();
			}
			if (m_timer > 0 && m_target) {
				m_intevalTimer -= Time.deltaTime;
				// Clamping to exactly 0 lets the equality test below act as the "interval due"
				// signal.
				if (m_intevalTimer <= 0) {
					m_intevalTimer = 0;
				}
				if (m_isAdjustingDistance == false) {
					Vector3 targetPos = GetTargetPos ();
					Vector3 myPos = m_actor.Position;
					if (m_intevalTimer == 0) {
						float distanceSqrt = (myPos - targetPos).sqrMagnitude;
						if (distanceSqrt <= m_distanceMin*m_distanceMin) {
							// Too close and too far both head for the middle of the band along the
							// current bearing from the target.
							Vector3 dest = targetPos + (myPos-targetPos).normalized*(m_distanceMax*0.5f+m_distanceMin*0.5f);
							m_navMeshAgent.updatePosition = true;
							m_navMeshAgent.updateRotation = true;
							m_navMeshAgent.SetDestination (dest);
							Play(Global.ActionMove);
							m_intevalTimer = m_inteval;
							m_isAdjustingDistance = true;
						} else if (distanceSqrt >= m_distanceMax*m_distanceMax) {
							Vector3 dest = targetPos + (myPos-targetPos).normalized*(m_distanceMax*0.5f+m_distanceMin*0.5f);
							m_navMeshAgent.updatePosition = true;
							m_navMeshAgent.updateRotation = true;
							m_navMeshAgent.SetDestination (dest);
							Play(Global.ActionMove);
							m_intevalTimer = m_inteval;
							m_isAdjustingDistance = true;
						}
					}
					// When no correction started, the agent stops driving the transform and the
					// actor just turns towards the target.
					if (m_isAdjustingDistance == false) {
						m_navMeshAgent.updatePosition = false;
						m_navMeshAgent.updateRotation = false;
						LookAtTarget();
					}
				}else if ((m_navMeshAgent.destination - m_actor.Position).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance) {
					// Arrival at the correction point returns to idle, so the band is checked
					// again on the next due interval.
					m_isAdjustingDistance = false;
					Play(Global.ActionIdle);
				}
			}
			break;
		case Movement.AdjustDistance:
			m_intevalTimer -= Time.deltaTime;
			if (m_intevalTimer <= 0) {
				m_intevalTimer = 0;
			}
			// Also ends when the target has no Actor component.
			if (m_target == null || m_targetActor == null) {
				End();
			} else if (m_target) {
				if (m_isAdjustingDistance == false) {
					Vector3 targetPos = GetTargetPos ();
					Vector3 myPos = m_actor.Position;
					if (m_intevalTimer == 0) {
						if (m_adjustingDistanceCounter <= 0) {
							End ();
							break;
						}
						float distanceSqrt = (myPos - targetPos).sqrMagnitude;
						// The correction point sits at the band's middle along the bearing from
						// the target. For example, with a band of 4–8 it sits 6 units out.
						Vector3 dest = targetPos + (myPos-targetPos).normalized*(m_distanceMax*0.5f+m_distanceMin*0.5f);
						// An angle above 90° between the direction to the target and the direction
						// to the destination means moving away, so the back-move animation plays.
						float angle = Vector3.Angle(targetPos - myPos, dest - myPos);
						if (distanceSqrt <= m_distanceMin*m_distanceMin) {
							m_adjustingDistanceCounter--;
							NavMeshPath path = new NavMeshPath();
							if ( m_navMeshAgent.CalculatePath( dest, path)) {
								m_navMeshAgent.updatePosition = true;
								// When retreating, agent rotation stays off and the actor is
								// pointed at the target, so it backs away while still facing it.
								m_navMeshAgent.updateRotation = false;
								m_navMeshAgent.SetDestination (dest);
								m_actor.transform.LookAt (targetPos);
								if (angle > 90) {
									Play (Global.ActionMoveBack);
								} else {
									Play(Global.ActionMove);
								}
								m_intevalTimer = m_inteval;
								m_isAdjustingDistance = true;
							} else {
								End();			 
							}
						} else if (distanceSqrt >= m_distanceMax*m_distanceMax) {
							NavMeshPath path = new NavMeshPath();
							if ( m_navMeshAgent.CalculatePath( dest, path)) {
								m_navMeshAgent.updatePosition = true;
								m_navMeshAgent.updateRotation = true;
								m_navMeshAgent.SetDestination (dest);
								if (angle > 90) {
									Play (Global.ActionMoveBack);
								}else {
									Play(Global.ActionMove);

								}
								m_intevalTimer = m_inteval;
								m_isAdjustingDistance = true;
							}else {
								End();
							}
						}else {
							// Already inside the band when the check is due, so the adjustment is
							// finished.
							End();
						}
					}
				}else {
					Vector3 targetPos = GetTargetPos ();
					Vector3 myPos = m_actor.Position;
					// While walking, the state ends as soon as the distance falls inside the band
					// or the agent arrives, whichever happens first.
					if ((targetPos - myPos).sqrMagnitude <= m_distanceMax*m_distanceMax && (targetPos - myPos).sqrMagnitude >= m_distanceMin*m_distanceMin 
					    || (m_navMeshAgent.destination - myPos).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance) {
						End();		
					}else if (HandleCollisionActorOver()) {
						LookAtTarget ();
					}
				}
			}else{
				End();
			}
			break;
		case Movement.LockTarget: 
			m_timer -= Time.deltaTime;
			if (m_timer <= 0) {
				End();
			} else if (m_target) {
				LookAtTarget ();
			} else {
				End();
			}
			break;
		case Movement.DoAction:
			break;
		case Movement.MoveRound:
			m_timer -= Time.deltaTime;
			if (m_timer <= 0) {
				End();
			}else {
				// Here the interval timer counts up and drops back to 0 at each interval. A value
				// of 0 marks a due tick.
				m_intevalTimer += Time.deltaTime;
				if (m_intevalTimer >= m_inteval) {
					m_intevalTimer = 0;
				}
				if (m_target == null) {
					End();
				}else {
					if (m_isAdjustingDistance) {
						Vector3 targetPos = GetTargetPos ();
						Vector3 myPos = m_actor.Position;
						float distanceSqrt = (myPos - targetPos).sqrMagnitude;
						// The approach counts as done within the stopping distance of the band's
						// middle radius. For example, a middle of 6 and stopping distance 0.5 give
						// 5.5–6.5.
						float max = m_distanceMax*0.5f+m_distanceMin*0.5f + m_navMeshAgent.stoppingDistance;
						float min = m_distanceMax*0.5f+m_distanceMin*0.5f - m_navMeshAgent.stoppingDistance;
						if (distanceSqrt <= max*max && distanceSqrt >= min*min ) {
							m_isAdjustingDistance = false;
							// When facing the target is requested, agent rotation is turned off so
							// that LookAtTarget alone sets the facing while circling.
							if (m_isFaceTarget) {
								m_navMeshAgent.updateRotation = false;
							}
							m_intevalTimer = m_inteval;
						}else if (m_intevalTimer == 0) {
							Vector3 dest = targetPos + (myPos-targetPos).normalized*(m_distanceMax*0.5f+m_distanceMin*0.5f);
							m_navMeshAgent.SetDestination (dest);
						}
					}else {
						Vector3 targetPos = GetTargetPos ();
						Vector3 myPos = m_actor.Position;
						float distanceSqrt = (targetPos - myPos).sqrMagnitude;
						// Drifting outside the band switches back to the approach mode and gives
						// agent rotation back to the agent.
						if (distanceSqrt > m_distanceMax*m_distanceMax ||
						    distanceSqrt < m_distanceMin*m_distanceMin ) {
							m_isAdjustingDistance = true;
							m_navMeshAgent.updateRotation = true;
							m_intevalTimer = m_inteval;
						}else {
							if ((m_navMeshAgent.destination - m_actor.Position).sqrMagnitude <= m_navMeshAgent.stoppingDistance * m_navMeshAgent.stoppingDistance || m_intevalTimer == 0) {
								// The next waypoint rotates the bearing from the target by m_angle
								// and sits at the middle radius. With a middle of 6 and 30° steps,
								// consecutive points are about 3.1 units apart.
								Vector3 dest = targetPos + (Quaternion.Euler(0, m_angle, 0) * (myPos-targetPos)).normalized*(m_distanceMax*0.5f+m_distanceMin*0.5f);
								m_navMeshAgent.SetDestination (dest);
							}
							LookAtTarget();
						}
					}

				}						
			}
			break;
		}
	}
	
	/// <summary>
	/// Turns towards the target by at most angularSpeed·deltaTime degrees per frame, and snaps
	/// exactly onto it when the remaining angle is smaller.
	/// </summary>
	private void LookAtTarget() {
		Vector3 targetPos = GetTargetPos ();
		Vector3 myPos = m_actor.Position;
		float f = m_navMeshAgent.angularSpeed * Time.deltaTime;
		float d = Vector3.Angle(m_actor.transform.forward, targetPos - myPos);
		if (d <= f) {
			m_actor.transform.LookAt (targetPos);
		}else {
			m_actor.transform.rotation = Quaternion.LookRotation(Vector3.Slerp(m_actor.transform.forward, targetPos - myPos, f/d));
		}
		m_actor.FixRotation ();
	}

	/// <summary>
	/// ActionOver handler: once the breath action finishes, it loops the idle animation and
	/// unsubscribes itself.
	/// </summary>
	private void PlayIdle(object name) {
		if ((string)name == Global.ActionBreath) {
			m_actor.m_actionManager.PlayLoop(Global.ActionIdle);
			m_actor.m_eventManager.ActionOver -= PlayIdle;
		}
	}

	/* 
	 * State control
	 */
	public bool IsSuspend() {
		return m_isSuspended;
	}

	/// <summary>
	/// Freezes the agent and Update. The state itself is kept, so Resume can continue it.
	/// </summary>
	public void Suspend() {
		if ( ! m_isSuspended) {
			m_isSuspended = true;
			if (m_navMeshAgent != null && m_navMeshAgent.gameObject.activeInHierarchy ) {
				m_navMeshAgent.Stop();
				m_navMeshAgent.updatePosition = false;
				m_navMeshAgent.updateRotation = false;
			}
			// Clearing the Play cache forces the next Play call to restart an animation, even when
			// it is the same one as before.
			m_lastSpeed = 0;
			m_lastAction = string.Empty;
			if ((bool)m_actor && (bool)m_actor.m_eventManager) {
				m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Movement_Suspended, m_movement);
			}
			// Time-bound and distance states are interrupted and raise Movement_Interrupted. The
			// MoveTo, RotateTo, LockTarget and MoveRound states stay as they are for Resume.
			switch(m_movement) {
			case Movement.Idle:
				m_actor.m_eventManager.RemoveObjEventFromType(EventManager.Event_Type.Action_Over, this);
				break;
			case Movement.MoveForward:
			case Movement.MoveBackward:
			case Movement.MoveLeftSide:
			case Movement.MoveRightSide:
			case Movement.Rotate:	
			case Movement.AdjustDistance:
			case Movement.KeepDistance:
			case Movement.DoAction:
				Interrupt();
				break;
			default:
				break;
			}
		}
	}

	public void Resume() {
		// Base actors return here and stay suspended.
		if (m_actor != null && (m_actor.IsBaseActor())) {
			return;
		}

		if (m_isSuspended) {
			m_isSuspended = false;
			// For a dragon boss the agent is not resumed and no Resumed event is raised. The
			// animation below still plays.
			if (!m_actor.IsDragonBoss) {
				if (m_navMeshAgent && m_navMeshAgent.gameObject.activeInHierarchy ) {
					m_navMeshAgent.Resume();
					m_navMeshAgent.updatePosition = true;
					m_navMeshAgent.updateRotation = true;
				}
				if ((bool)m_actor && (bool)m_actor.m_eventManager) {
					m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Movement_Resumed, m_movement);
				}
			}
			// Replays the animation that matches the kept state, because Suspend cleared the Play
			// cache.
			switch(m_movement) {
			case Movement.Idle:
			case Movement.RotateTo:	
			case Movement.LockTarget:
				Play(Global.ActionIdle);
				break;
			case Movement.MoveToPoint:
			case Movement.MoveAlongDirection:
			case Movement.MoveToObject:
			case Movement.MoveRound:
			case Movement.MoveToBase:
				Play (Global.ActionMove);
				break;
			default:
				break;
			}
		}
	}

	/*
	 * Stop
	 */

	//Interrupt the current movement.
	public void Interrupt() {
		// The state is captured before EndMovement sets it to None, so listeners learn which
		// movement stopped.
		Movement prevMovement = m_movement;
		EndMovement();
		if ((bool)m_actor && (bool)m_actor.m_eventManager) {
			m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Movement_Interrupted, prevMovement);
		}
	}
	//End normally.
	private void End() {
		// Same steps as Interrupt, but it reports Movement_Completed.
		Movement prevMovement = m_movement;
		EndMovement();
		if ((bool)m_actor && (bool)m_actor.m_eventManager) {
			m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Movement_Completed, prevMovement);
		}
	}
	//Stop normally.
	private void EndMovement() {
		// Restores only the setting that the ending state changed, clears the path and leaves the
		// state at None.
		if (m_navMeshAgent) {
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
		}
		if (m_movement == Movement.MoveToPoint || m_movement == Movement.MoveToObject || m_movement == Movement.MoveToBase) {
			m_navMeshAgent.stoppingDistance = m_stoppingDistanceOld;
		}
		if (m_movement == Movement.MoveBackward || m_movement == Movement.MoveLeftSide || m_movement == Movement.MoveRightSide
		    || m_movement == Movement.MoveRound) {
			m_navMeshAgent.speed = m_speedOld;
		}
		if (m_movement == Movement.DoAction && (bool)m_actor && (bool)m_actor.m_eventManager) {
			m_actor.m_eventManager.ActionOver -= DoActionOver;
		}
		// ResetPath drops the destination, so a later Resume on the agent has no path to continue.
		Stop();
		m_movement = Movement.None;
	}

	//Clears a few private variables
	public void Reset() {
		// Ends without raising any event and clears suspension and the Play cache.
		EndMovement();
		m_isSuspended = false;
		m_lastAction = string.Empty;
		m_lastSpeed = 0;
	}

	//stop the nav agent. cannot be resumed
	private void Stop() {
		if (m_navMeshAgent) {
			m_navMeshAgent.ResetPath();
		}
	}

	/// <summary>
	/// A pending friend collision and the remaining time of the sidestep it started.
	/// </summary>
	private Actor CollisionActor = null;
	private float CollisionTimer = 0;
	private float CollisionAngle = 0;
	/// <summary>
	/// Length in units of each collision sidestep.
	/// </summary>
	private float MaxAdjustDistance = 3f;
	private void SetCollisionActor(Actor actor) {
		CollisionActor = actor;
	}

	private void ResetCollisionActor(Actor actor) {
		CollisionActor = null;
	}

	/// <summary>
	/// Returns true only when no collision is pending and no sidestep is running. Callers skip
	/// their own steering while it returns false.
	/// </summary>
	private bool HandleCollisionActorOver() {
		if (CollisionActor != null && CollisionTimer == 0) {
			// If the other actor lies more than 90° from the right axis, it is on the left, so
			// +30° steers the forward direction rightward, away from it. Otherwise the sidestep
			// turns −30°.
			if (Vector3.Angle (m_actor.transform.right, CollisionActor.transform.position - m_actor.transform.position) > 90) {
				CollisionAngle = 30f;
			} else {
				CollisionAngle = -30f;
			}
			Vector3 dest = m_actor.transform.position + Quaternion.Euler (0, CollisionAngle, 0) * m_actor.transform.forward * MaxAdjustDistance;
			m_navMeshAgent.SetDestination (dest);
			// Sidestep time is its length divided by speed. For example, 3 units at 3.5 gives
			// about 0.86 s.
			CollisionTimer = MaxAdjustDistance / m_navMeshAgent.speed;
			CollisionActor = null;
		} else if (CollisionTimer > 0) {
			CollisionTimer -= Time.deltaTime;
			if (CollisionTimer <= 0 || m_navMeshAgent.path == null) {
				CollisionTimer = 0;
				// When the sidestep ends during MoveToObject, the repath timer is zeroed so the
				// chase re-paths right away.
				if (m_movement == Movement.MoveToObject) {
					m_intevalTimer = 0;
				}
			}
		} else {
			return true;
		}
		return false;
	}

	string m_lastAction = string.Empty;
	float m_lastSpeed = 0;
	private void Play(string action) {
		Play(action, m_moveActionSpeed);
	}

	private void Play(string action, float speed) {
		// Skips the call when the same action at the same speed is already playing, so repeated
		// commands or ticks don't restart the crossfade.
		if ( ! m_lastAction.Equals(action) || m_lastSpeed != speed) {
			m_actor.m_actionManager.CrossFadeLoop(action, speed);
			m_lastAction = action;
			m_lastSpeed = speed;
		}
	}
	
	public void StayIdle(float duration) {
		StayIdle (m_breathIntevalMin, m_breathIntevalMax, duration);
	}

	public void StayIdle(float breathIntevalMin, float breathIntevalMax, float duration) {
		m_breathIntevalMin = breathIntevalMin;
		m_breathIntevalMax = breathIntevalMax;
		m_timer = duration;
		if (m_navMeshAgent != null) {
			m_navMeshAgent.updatePosition = false;
			m_navMeshAgent.updateRotation = false;
		}
		// Timers are set before SetMovement, so calling this while already idle still refreshes
		// the duration even though the state does not change.
		m_intevalTimer = Random.Range(m_breathIntevalMin, m_breathIntevalMax);
		SetMovement (Movement.Idle);
		Play (Global.ActionIdle);
	}
}
